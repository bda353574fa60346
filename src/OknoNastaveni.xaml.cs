/*
 * Loads the current values from the static Nastaveni store into this settings window and merges
 * the disks and network adapters reported by MonitorHDD and MonitorSit into the stored checked
 * lists. After that, each control's event handler writes its change straight back into Nastaveni.
 * Within this window, settings are written to XML only by the OK button and by a change from the
 * backup time picker. Closing any other way does not restore earlier values, because the window
 * keeps no copy of them. The Simple Backup controls are enabled or disabled as one block following
 * CitacSimpleBackup. Two registry buttons add or remove a per-user Run entry for the running
 * executable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Drawing;
using SystemMonitorII.SimpleBackup;
using System.Threading;
using System.Windows.Threading;

namespace SystemMonitorII
{
    /// <summary>
    /// Interaction logic for OknoNastaveni.xaml
    /// </summary>
    public partial class OknoNastaveni : Window
    {
        /// <summary>
        /// Backing field for Action; it stays false unless buttonOK_Click runs to completion.
        /// </summary>
        bool action;
        /// <summary>
        /// Reads true only when the window was closed through OK after a successful save. Any other
        /// close leaves it false, which lets whoever opened the window tell the two apart.
        /// </summary>
        public bool Action
        {
            get { return action; }
            set {action=value;}
        }
        /// <summary>
        /// These are the only choices offered for text colour. The combo selects Nastaveni.Pismo by
        /// equality, so a stored value that matches neither string leaves nothing selected.
        /// </summary>
        List<String> pisma = new List<String> { "White", "Black"};

        public OknoNastaveni()
        {
            // The transparency is captured before InitializeComponent because the slider's
            // ValueChanged handler writes back to Nastaveni.PruhlednostPozadi. Any value change
            // raised while the XAML loads could otherwise replace the stored value before it is
            // shown.
            double pp = Nastaveni.PruhlednostPozadi;
            InitializeComponent();

            // The licence is appended paragraph by paragraph. Trailing \r\n or \r\n\n sequences
            // provide the line and paragraph breaks in the rich text box.
            richTextBoxLicence.AppendText("END-USER LICENSE AGREEMENT FOR System Monitor II. IMPORTANT, PLEASE READ THE TERMS AND CONDITIONS OF THIS LICENSE AGREEMENT CAREFULLY BEFORE CONTINUING WITH THIS PROGRAM INSTALL: Example Author End-User License Agreement (\"EULA\") is a legal agreement between you (either an individual or a single entity) and Example Author. For the Example Author software product(s) identified above which may include associated software components, media, printed materials, and \"online\" or electronic documentation (\"SOFTWARE PRODUCT\"). By installing, copying, or otherwise using the SOFTWARE PRODUCT, you agree to be bound by the terms of this EULA. This license agreement represents the entire agreement concerning the program between you and Example Author, (referred to as \"licenser\"), and it supersedes any prior proposal, representation, or understanding between the parties. If you do not agree to the terms of this EULA, do not install or use the SOFTWARE PRODUCT.\r\n \n");
            richTextBoxLicence.AppendText("The SOFTWARE PRODUCT is protected by copyright laws and international copyright treaties, as well as other intellectual property laws and treaties. The SOFTWARE PRODUCT is licensed, not sold.\r\n \n");
            richTextBoxLicence.AppendText("1. GRANT OF LICENSE.\r\n");
            richTextBoxLicence.AppendText("The SOFTWARE PRODUCT is licensed as follows: \r\n");
            richTextBoxLicence.AppendText("(a) Installation and Use.\r\n");
            richTextBoxLicence.AppendText("Example Author grants you the right to install and use copies of the SOFTWARE PRODUCT on your computer running a validly licensed copy of the operating system for which the SOFTWARE PRODUCT was designed [Windows Vista and Windows 7 with Microsoft .NET Framework 4.0 installed].\r\n");
            richTextBoxLicence.AppendText("(b) Backup Copies.\r\n");
            richTextBoxLicence.AppendText("You may also make copies of the SOFTWARE PRODUCT as may be necessary for backup and archival purposes.\r\n\n");
            richTextBoxLicence.AppendText("2. DESCRIPTION OF OTHER RIGHTS AND LIMITATIONS.\r\n");
            richTextBoxLicence.AppendText("(a) Maintenance of Copyright Notices.\r\n");
            richTextBoxLicence.AppendText("You must not remove or alter any copyright notices on any and all copies of the SOFTWARE PRODUCT.\r\n");
            richTextBoxLicence.AppendText("(b) Distribution.\r\n");
            richTextBoxLicence.AppendText("You may not distribute registered copies of the SOFTWARE PRODUCT to third parties. Evaluation and free versions available for download from Example Author's websites may be freely distributed.\r\n");
            richTextBoxLicence.AppendText("(c) Prohibition on Reverse Engineering, Decompilation, and Disassembly.\r\n");
            richTextBoxLicence.AppendText("You may not reverse engineer, decompile, or disassemble the SOFTWARE PRODUCT, except and only to the extent that such activity is expressly permitted by applicable law notwithstanding this limitation.\r\n");
            richTextBoxLicence.AppendText("(d) Rental.\r\n");
            richTextBoxLicence.AppendText("You may not rent, lease, or lend the SOFTWARE PRODUCT.\r\n");
            richTextBoxLicence.AppendText("(e) Support Services.\r\n");
            richTextBoxLicence.AppendText("Example Author may provide you with support services related to the SOFTWARE PRODUCT (\"Support Services\"). Any supplemental software code provided to you as part of the Support Services shall be considered part of the SOFTWARE PRODUCT and subject to the terms and conditions of this EULA.\r\n");
            richTextBoxLicence.AppendText("(f) Compliance with Applicable Laws.\r\n");
            richTextBoxLicence.AppendText("You must comply with all applicable laws regarding use of the SOFTWARE PRODUCT.\r\n\n");
            richTextBoxLicence.AppendText("3. TERMINATION \r\n");
            richTextBoxLicence.AppendText("Without prejudice to any other rights, Example Author may terminate this EULA if you fail to comply with the terms and conditions of this EULA. In such event, you must destroy all copies of the SOFTWARE PRODUCT in your possession.\r\n\n");
            richTextBoxLicence.AppendText("4. COPYRIGHT\r\n");
            richTextBoxLicence.AppendText("All title, including but not limited to copyrights, in and to the SOFTWARE PRODUCT and any copies thereof are owned by Example Author or its suppliers. All title and intellectual property rights in and to the content which may be accessed through use of the SOFTWARE PRODUCT is the property of the respective content owner and may be protected by applicable copyright or other intellectual property laws and treaties. This EULA grants you no rights to use such content. All rights not expressly granted are reserved by Example Author.\r\n\n");
            richTextBoxLicence.AppendText("5. NO WARRANTIES\r\n");
            richTextBoxLicence.AppendText("Example Author expressly disclaims any warranty for the SOFTWARE PRODUCT. The SOFTWARE PRODUCT is provided 'As Is' without any express or implied warranty of any kind, including but not limited to any warranties of merchantability, noninfringement, or fitness of a particular purpose. Example Author does not warrant or assume responsibility for the accuracy or completeness of any information, text, graphics, links or other items contained within the SOFTWARE PRODUCT. Example Author makes no warranties respecting any harm that may be caused by the transmission of a computer virus, worm, time bomb, logic bomb, or other such computer program. Example Author further expressly disclaims any warranty or representation to Authorized Users or to any third party.\r\n\n");
            richTextBoxLicence.AppendText("6. LIMITATION OF LIABILITY\r\n");
            richTextBoxLicence.AppendText("In no event shall Example Author be liable for any damages (including, without limitation, lost profits, business interruption, or lost information) rising out of 'Authorized Users' use of or inability to use the SOFTWARE PRODUCT, even if Example Author has been advised of the possibility of such damages. In no event will Example Author be liable for loss of data or for indirect, special, incidental, consequential (including lost profit), or other damages based in contract, tort or otherwise. Example Author shall have no liability with respect to the content of the SOFTWARE PRODUCT or any part thereof, including but not limited to errors or omissions contained therein, libel, infringements of rights of publicity, privacy, trademark rights, business interruption, personal injury, loss of privacy, moral rights or the disclosure of confidential information.\r\n\n");
            
            try
            {
                // BarvaPozadiHexa holds a packed 32-bit ARGB value, as produced by Color.ToArgb in
                // buttonCustomBackgroun_Click. For example, 0xFF336699 splits into A 255, R 51, G
                // 102, B 153. Any exception is swallowed, and the rectangle keeps its XAML fill.
                System.Drawing.Color c = System.Drawing.Color.FromArgb(Nastaveni.BarvaPozadiHexa);
                rectanglePickedColor.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B));
            }
            catch
            {

            }
          
            comboBoxTextColor.ItemsSource = pisma;
            // If Pismo is null or not one of the strings in pisma, the combo shows no selection.
            comboBoxTextColor.SelectedItem = Nastaveni.Pismo;

            
            // Assigning the value raises ValueChanged, whose handler writes pp back into Nastaveni
            // unchanged.
            sliderTransparency.Value = pp;
            checkBoxBackgroundOnly.IsChecked = Nastaveni.PruhlednostJenPozadi;

            MonitorHDD MonitorHDDdetail = new MonitorHDD("");
            // Each reported disk name is merged into both the usage list and the activity list.
            // Existing entries keep their checked state, and new ones start unchecked. Entries for
            // disks that are no longer reported are never removed here.
            foreach (string x in MonitorHDDdetail.VratDisky())
	        {
                zjistiDiskySimple(x);
                zjistiDiskyActivity(x);
	        }

            //sort simple disk
            Nastaveni.CitacHddDisky.Sort(delegate(MyCheckedListItem x, MyCheckedListItem y)
            {
                // String.Compare with two arguments is culture-sensitive and sorts null before any
                // string. The sort reorders the shared list in place before it is bound, so the
                // list box shows it in this order.
                return String.Compare(x.Content, y.Content);
            });

            //sort activity disk
            Nastaveni.CitacHddDiskyActivity.Sort(delegate(MyCheckedListItem x, MyCheckedListItem y)
            {
                return String.Compare(x.Content, y.Content);
            });


            // The list boxes are bound to the shared Nastaveni lists themselves, not to copies, so
            // item objects edited through them are the stored ones.
            listBoxHDUS.ItemsSource = Nastaveni.CitacHddDisky;
            listBoxHDA.ItemsSource = Nastaveni.CitacHddDiskyActivity;

            // plocha připojení k internetu
            MonitorSit MonitorSite = new MonitorSit("");
            // Adapters are merged the same way as disks: new names are added unchecked, and stale
            // names stay.
            foreach (string x in MonitorSite.VratAdaptery())
            {
                zjistiAdapterySimple(x);
            }

            // This uses the same culture-sensitive name ordering as the disk lists.
            Nastaveni.CitacLanAdapterySimple.Sort(delegate(MyCheckedListItem x, MyCheckedListItem y)
            {
                return String.Compare(x.Content, y.Content);
            });

            listBoxNIS.ItemsSource = Nastaveni.CitacLanAdapterySimple;

            // The GPU list is shown as stored; no detection or merging happens here.
            listBoxGPU_AMD.ItemsSource = Nastaveni.CitacGPU_AMD_List;
            checkBoxGPU_AMD.IsChecked = Nastaveni.CitacGPU; 

            groupBoxGPU_AMD.IsEnabled = Nastaveni.CitacGPU;

            // With an empty GPU list, the feature is forced off and locked. Clearing IsChecked
            // raises Unchecked if the box was checked, so the stored GPU flag may change here
            // without user action.
            if (Nastaveni.CitacGPU_AMD_List.Count < 1)
            {
                checkBoxGPU_AMD.IsChecked = false;
                groupBoxGPU_AMD.IsEnabled = false;
                checkBoxGPU_AMD.IsEnabled = false;
            }

            //nastavi zaskrtnuti vsech moznosti
            checkBoxBaterie.IsChecked = Nastaveni.CitacBattery;
            // Setting IsChecked raises Checked or Unchecked only when the value actually changes.
            // These assignments therefore at most write the same stored value back through the
            // handlers.
            checkBoxDriveActivity.IsChecked = Nastaveni.CitacHddActivity;
            checkBoxDriveUsageSimple.IsChecked = Nastaveni.CitacHddUsageSimple;
            checkBoxHideDisconnected.IsChecked = Nastaveni.CitacHDDhideDisconnected;
            checkBoxFrekvenceProcesoruTotal.IsChecked = Nastaveni.CitacCpuFrequencyTotal;
            checkBoxNazevPC.IsChecked = Nastaveni.CitacJmenoPC;
            checkBoxNetworkInterfaceSimple.IsChecked = Nastaveni.CitacLanSimple;
            checkBoxPamet.IsChecked = Nastaveni.CitacMemory;
            checkBoxVyuzitiProcesoru.IsChecked = Nastaveni.CitacCpuUsage;
            checkBoxPowerUpTime.IsChecked = Nastaveni.CitacPowerUptime;
            checkBoxLock.IsChecked = Nastaveni.StartLocked;
            checkBoxSimpleBackup.IsChecked = Nastaveni.CitacSimpleBackup;
            checkBoxNameOrDesc.IsChecked = Nastaveni.NetNameOrDescription;
            checkBoxBenchmark.IsChecked = Nastaveni.ControlBenchmark;

            // backup
            textBoxSBZalohovaniNazev.Text = Nastaveni.SBlocalNazev;
            // Text assignments raise TextChanged, which copies the same text back into Nastaveni.
            textBoxZalohovaniCesta.Text = Nastaveni.SBlocalCesta;
            textBoxSBZalohovaniCesta2.Text = Nastaveni.SBlocalCesta2;
            checkBoxSBReplikace.IsChecked = Nastaveni.SBreplikace;
            checkBoxSBZalohovaniAktivace.IsChecked = Nastaveni.SBplanovaneZalohovaniAktivace;
            // The PosliCas subscription is added only at the end of the constructor, so any
            // PosliCas raised by this initial call reaches no handler from this window and
            // triggers no save.
            myTimePickerZalohovaniCas.NastavHodiny(Nastaveni.SBplanovaniHodiny, Nastaveni.SBplanovaniMinuty);
            checkBoxSBStareZalohy.IsChecked = Nastaveni.SBzachovavatStareVerze;
            // Only a chunk size of exactly 4096 shows as checked. The Unchecked handler writes
            // 524288, so any other stored size, for example 65536, is replaced by 524288 once the
            // box is toggled on and off.
            if (Nastaveni.SBchunkSize == 4096)   // velikost chunku
            {
                checkBoxSBOldHDD.IsChecked = true;
            }
            else
            {
                checkBoxSBOldHDD.IsChecked = false;
            }

            // The same six controls are switched in checkBoxSimpleBackup_Checked and
            // checkBoxSimpleBackup_Unchecked, so a control added to the block must be added in all
            // three places.
            if (Nastaveni.CitacSimpleBackup)
            {
                this.groupBoxSBAutomatic.IsEnabled = true;
                this.groupBoxSBName.IsEnabled = true;
                this.groupBoxSBOther.IsEnabled = true;
                this.groupBoxSBPath.IsEnabled = true;
                this.groupBoxSBRPath.IsEnabled = true;
                this.buttonSBShowWindow.IsEnabled = true;
            }
            else
            {
                this.groupBoxSBAutomatic.IsEnabled = false;
                this.groupBoxSBName.IsEnabled = false;
                this.groupBoxSBOther.IsEnabled = false;
                this.groupBoxSBPath.IsEnabled = false;
                this.groupBoxSBRPath.IsEnabled = false;
                this.buttonSBShowWindow.IsEnabled = false;
            }

            checkBoxGPU_AMD_AutomaticMode.IsChecked = Nastaveni.CitacGPU_AMD_AutomaticMode;

            // zmena popisku checkboxu pokud neni detekovano zadne gpu
            if (!checkBoxGPU_AMD.IsEnabled)
            {
                // This runs only when the GPU checkbox was disabled above, which in this
                // constructor happens only for an empty GPU list.
                checkBoxGPU_AMD.Content = "Graphics Adapters (No Device Detected)";    
            }

            // Registrovani eventu zmeny ve SBtimePicker
            myTimePickerZalohovaniCas.PosliCas += new MyTimePicker.InformaceCas(myTimePickerZalohovaniCas_PosliCas);
        }





        #region Funkcie
        /// <summary>
        /// Adds the adapter name unchecked unless an item with the same Content already exists. The
        /// match uses case-sensitive string equality and a linear scan. Any exception is swallowed,
        /// in which case nothing is added.
        /// </summary>
        void zjistiAdapterySimple(String s)
        {
            try
            {
                bool kontrola = false;
                foreach (MyCheckedListItem nds in Nastaveni.CitacLanAdapterySimple)
                {
                    if (nds.Content == s)
                    {
                        kontrola = true;
                        break;
                    }
                }
                if (kontrola == false)
                {
                    Nastaveni.CitacLanAdapterySimple.Add(new MyCheckedListItem(s,false));
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// This works like zjistiAdapterySimple, but for the drive usage list.
        /// </summary>
        void zjistiDiskySimple(String di)
        {
            try
            {
                bool kontrola = false;
                foreach (MyCheckedListItem nds in Nastaveni.CitacHddDisky)
                {
                    if (nds.Content == di)
                    {
                        kontrola = true;
                        break;
                    }
                }
                if (kontrola == false)
                {
                    Nastaveni.CitacHddDisky.Add(new MyCheckedListItem(di,false));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// This is kept separate from the usage list, so a disk can be checked in one list and
        /// unchecked in the other.
        /// </summary>
        void zjistiDiskyActivity(String di)
        {
            try
            {
                bool kontrola = false;
                foreach (MyCheckedListItem nds in Nastaveni.CitacHddDiskyActivity)
                {
                    if (nds.Content == di)
                    {
                        kontrola = true;
                        break;
                    }
                }
                if (kontrola == false)
                {
                    Nastaveni.CitacHddDiskyActivity.Add(new MyCheckedListItem(di,false));
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// The save runs before action is set and before the window closes. If UlozNastaveni
        /// throws, the exception propagates, Action stays false and the window stays open.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            NastaveniXML xml = new NastaveniXML();
            xml.UlozNastaveni();
            action = true;
            Close();
        }


        private void buttonSBShowWindow_Click(object sender, RoutedEventArgs e)
        {
            // ## spousti okno ze SB v novem threadu ##
            System.Threading.Thread t = new System.Threading.Thread(() =>
            {
                SimpleBackup.HlavniOkno hl = new SimpleBackup.HlavniOkno();
                hl.Closed += (sender1, e1) => {
                    hl.Dispatcher.InvokeShutdown();
                };
                hl.Show();
                System.Windows.Threading.Dispatcher.Run();
            });
            t.SetApartmentState(System.Threading.ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
        }



        /// <summary>
        /// Each Checked/Unchecked pair below copies its box's state into Nastaveni immediately. The
        /// XML file is written only by OK or by the time picker.
        /// </summary>
        private void checkBoxNazevPC_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacJmenoPC = true;
        }
        private void checkBoxNazevPC_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacJmenoPC = false;
        }

        private void checkBoxVyuzitiProcesoru_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacCpuUsage = true;
        }
        private void checkBoxVyuzitiProcesoru_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacCpuUsage = false;
        }

        private void checkBoxFrekvenceProcesoruTotal_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacCpuFrequencyTotal = true;
        }
        private void checkBoxFrekvenceProcesoruTotal_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacCpuFrequencyTotal = false;
        }

        private void checkBoxPamet_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacMemory = true;
        }
        private void checkBoxPamet_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacMemory = false;
        }

        private void checkBoxDriveActivity_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacHddActivity = true;
        }
        private void checkBoxDriveActivity_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacHddActivity = false;
        }

        private void checkBoxDriveUsageSimple_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacHddUsageSimple = true;
        }
        private void checkBoxDriveUsageSimple_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacHddUsageSimple = false;
        }

        /// <summary>
        /// Checking the detailed option unchecks the simple one, so both are not checked together.
        /// No handler here restores the simple option when the detailed one is cleared.
        /// </summary>
        private void checkBoxDriveUsageDetailed_Checked(object sender, RoutedEventArgs e)
        {
            checkBoxDriveUsageSimple.IsChecked = false;
        }

        private void checkBoxNetworkInterfaceSimple_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacLanSimple = true;
        }
        private void checkBoxNetworkInterfaceSimple_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacLanSimple = false;
        }

        private void checkBoxBaterie_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacBattery = true;
        }
        private void checkBoxBaterie_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacBattery = false;
        }

        private void sliderTransparency_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The slider value is stored as is, without rounding.
            Nastaveni.PruhlednostPozadi = sliderTransparency.Value;
        }
        private void checkBoxBackgroundOnly_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.PruhlednostJenPozadi = true;
        }
        private void checkBoxBackgroundOnly_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.PruhlednostJenPozadi = false;
        }

        private void checkBoxPowerUpTime_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacPowerUptime = true;
        }
        private void checkBoxPowerUpTime_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacPowerUptime = false;
        }

        private void checkBoxLock_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.StartLocked = true;
        }
        private void checkBoxLock_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.StartLocked = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void comboBoxTextColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedItem is null when the selection is cleared. ToString then throws, the
                // exception is swallowed, and Pismo keeps its previous value.
                Nastaveni.Pismo = comboBoxTextColor.SelectedItem.ToString();
            }
            catch
            {
            }
        }

        private void textBoxSBZalohovaniNazev_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This fires on every keystroke, so Nastaveni always holds the current text.
            Nastaveni.SBlocalNazev = textBoxSBZalohovaniNazev.Text;
        }

        private void buttonZalohovaniProchazet_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.FolderBrowserDialog saveFileDialog = new System.Windows.Forms.FolderBrowserDialog();
                // The dialog opens at the current path only if that directory exists.
                if (textBoxZalohovaniCesta.Text != "" && System.IO.Directory.Exists(textBoxZalohovaniCesta.Text))
                {
                    saveFileDialog.SelectedPath = textBoxZalohovaniCesta.Text;
                }

                // The dialog result is not checked. On Cancel, SelectedPath still holds the preset
                // path or is empty, so the text box is either rewritten with the same path or left
                // unchanged.
                saveFileDialog.ShowDialog();
                if (saveFileDialog.SelectedPath != "")
                {
                    // Setting Text raises TextChanged, which stores the path in
                    // Nastaveni.SBlocalCesta.
                    textBoxZalohovaniCesta.Text = saveFileDialog.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void textBoxZalohovaniCesta_TextChanged(object sender, TextChangedEventArgs e)
        {
            Nastaveni.SBlocalCesta = textBoxZalohovaniCesta.Text;
        }

        private void buttonSBCesta2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.FolderBrowserDialog saveFileDialog = new System.Windows.Forms.FolderBrowserDialog();
                if (!String.IsNullOrEmpty(textBoxSBZalohovaniCesta2.Text) && System.IO.Directory.Exists(textBoxSBZalohovaniCesta2.Text))
                {
                    saveFileDialog.SelectedPath = textBoxSBZalohovaniCesta2.Text;
                }

                saveFileDialog.ShowDialog();
                // Unlike the first path button, this one also requires the chosen directory to
                // exist before taking it.
                if (!String.IsNullOrEmpty(saveFileDialog.SelectedPath) && System.IO.Directory.Exists(saveFileDialog.SelectedPath))
                {
                    textBoxSBZalohovaniCesta2.Text = saveFileDialog.SelectedPath;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void textBoxSBZalohovaniCesta2_TextChanged(object sender, TextChangedEventArgs e)
        {
            // This stores the second backup path on every edit, in the same way as the first path.
            Nastaveni.SBlocalCesta2 = textBoxSBZalohovaniCesta2.Text;
        }

        private void checkBoxSBReplikace_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.SBreplikace = true;
        }

        private void checkBoxSBReplikace_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.SBreplikace = false;
        }

        private void checkBoxSBZalohovaniAktivace_Unchecked(object sender, RoutedEventArgs e)
        {
            // The time picker is usable only while scheduled backup is active.
            this.myTimePickerZalohovaniCas.IsEnabled = false;
            Nastaveni.SBplanovaneZalohovaniAktivace = false;
        }

        private void checkBoxSBZalohovaniAktivace_Checked(object sender, RoutedEventArgs e)
        {
            this.myTimePickerZalohovaniCas.IsEnabled = true;
            Nastaveni.SBplanovaneZalohovaniAktivace = true;
        }

        private void myTimePickerZalohovaniCas_PosliCas(MyTimePicker m, CasEventArgs e)
        {

            // PosliCas may be raised off the UI thread. In that case the handler re-invokes itself
            // synchronously through the window's dispatcher, so the second pass runs on the UI
            // thread and takes this branch.
            if (this.Dispatcher.CheckAccess()) // <- we're on the correct thread
            {
                try
                {
                    Nastaveni.SBplanovaniHodiny = e.Hodina;
                    Nastaveni.SBplanovaniMinuty = e.Minuta;
                    NastaveniXML xml = new NastaveniXML();
                    // This writes the whole configuration, so every other change made in this
                    // window so far is saved too, even if the window is later closed without OK.
                    xml.UlozNastaveni();
                }
                catch (Exception d)
                {
                    MessageBox.Show(d.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                MyTimePicker.InformaceCas serv = new MyTimePicker.InformaceCas(this.myTimePickerZalohovaniCas_PosliCas);
                this.Dispatcher.Invoke(serv, new object[] { m, e });
            }           
        }

        private void checkBoxSBStareZalohy_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.SBzachovavatStareVerze = true;
        }

        private void checkBoxSBStareZalohy_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.SBzachovavatStareVerze = false;
        }

        private void checkBoxSBOldHDD_Checked(object sender, RoutedEventArgs e)
        {
            // 4096 bytes is 4 KiB. This is the value that the constructor maps back to a checked
            // box.
            Nastaveni.SBchunkSize = 4096;
        }

        private void checkBoxSBOldHDD_Unchecked(object sender, RoutedEventArgs e)
        {
            // 524288 bytes is 512 KiB. Any size other than 4096 shows unchecked when the window
            // next opens.
            Nastaveni.SBchunkSize = 524288;
        }

        private void checkBoxSimpleBackup_Checked(object sender, RoutedEventArgs e)
        {
            // This enables the same backup controls as the constructor does when CitacSimpleBackup
            // is true.
            Nastaveni.CitacSimpleBackup = true;

            this.groupBoxSBAutomatic.IsEnabled = true;
            this.groupBoxSBName.IsEnabled = true;
            this.groupBoxSBOther.IsEnabled = true;
            this.groupBoxSBPath.IsEnabled = true;
            this.groupBoxSBRPath.IsEnabled = true;
            this.buttonSBShowWindow.IsEnabled = true;
        }

        private void checkBoxSimpleBackup_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacSimpleBackup = false;

            this.groupBoxSBAutomatic.IsEnabled = false;
            this.groupBoxSBName.IsEnabled = false;
            this.groupBoxSBOther.IsEnabled = false;
            this.groupBoxSBPath.IsEnabled = false;
            this.groupBoxSBRPath.IsEnabled = false;
            this.buttonSBShowWindow.IsEnabled = false;
        }

        private void checkBoxNameOrDesc_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.NetNameOrDescription = true;
        }

        private void checkBoxNameOrDesc_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.NetNameOrDescription = false;
        }

        private void checkBoxHideDisconnected_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacHDDhideDisconnected = true;
        }

        private void checkBoxHideDisconnected_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacHDDhideDisconnected = false;
        }

        private void checkBoxGPU_AMD_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacGPU = true;
            // The GPU list and its options can be edited only while GPU monitoring is on.
            this.groupBoxGPU_AMD.IsEnabled = true;
        }

        private void checkBoxGPU_AMD_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacGPU = false;
            this.groupBoxGPU_AMD.IsEnabled = false;
        }

        /// <summary>
        /// Scans the GPU list in order and stores the GpuIndex of the first checked item. If no
        /// item is checked, the monitored index keeps its previous value. Exceptions are swallowed.
        /// </summary>
        private void radioButtonGPU_AMD_checked(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (MyCheckedGPUListItem item in Nastaveni.CitacGPU_AMD_List)
                {
                    if (item.IsChecked)
                    {
                        Nastaveni.CitacGPU_AMD_MonitoredIndex = item.GpuIndex;
                        break;
                    }
                }
            }
            catch
            {

            }
        }

        private void checkBoxGPU_AMD_AutomaticMode_Checked(object sender, RoutedEventArgs e)
        {
            // This stores only the flag; this window does not change the list or the monitored
            // index here.
            Nastaveni.CitacGPU_AMD_AutomaticMode = true;
        }

        private void checkBoxGPU_AMD_AutomaticMode_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacGPU_AMD_AutomaticMode = false;
        }
    

        private void checkBoxBenchmark_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.ControlBenchmark = false;
        }

        private void checkBoxBenchmark_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.ControlBenchmark = true;
        }

        private void buttonStartup_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // OpenSubKey returns null when the key cannot be opened, and the following
                // SetValue then throws into the catch.
                Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                // The stored command is the running module's full path with ".vshost" removed,
                // which yields the real executable name when running under the Visual Studio
                // hosting process. Clicking again overwrites the same value name.
                rk.SetValue("SystemMonitorII", System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName.Replace(".vshost", ""));
                rk.Close();
                MessageBox.Show("Settings successfully applied.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch
            {
                MessageBox.Show("Unable to create startup shortcut. Please delete xml congiguration file and re-run this application with root privileges.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void buttonStartdown_Click(object sender, RoutedEventArgs e)
        {
           
            try
            {
                using (Microsoft.Win32.RegistryKey rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true))
                {
                    // DeleteValue throws ArgumentException when the value does not exist, so
                    // clicking this with no startup entry shows the error message.
                    rk.DeleteValue("SystemMonitorII");
                }
                MessageBox.Show("Settings successfully applied.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            catch
            {
                MessageBox.Show("Unable to create startup shortcut. Please delete xml congiguration file and re-run this application with root privileges.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private void buttonCustomBackgroun_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.ColorDialog cd = new System.Windows.Forms.ColorDialog();
            // A colour is stored only when the dialog returns OK; Cancel changes nothing.
            if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    System.Drawing.Color c = cd.Color;
                    // ToArgb packs the four bytes into a signed int. For example, opaque red
                    // becomes 0xFFFF0000, stored as -65536. The constructor unpacks it with
                    // Color.FromArgb.
                    Nastaveni.BarvaPozadiHexa = c.ToArgb();

                    rectanglePickedColor.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(cd.Color.A, cd.Color.R, cd.Color.G, cd.Color.B));
                }
                catch
                {

                }
            }
        }
        #endregion
    }
}
