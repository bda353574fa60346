/*
 * Runs a first-start setup wizard. The constructor probes GPUs through AMD_ADL_5, lists drives and
 * network adapters into shared Nastaveni lists, applies default checkbox states and fills the
 * licence text; an exception anywhere in that setup leads to a performance counter rebuild and an
 * Administrator prompt. buttonPrev_Click and buttonNext_Click move between tab pages through the
 * cisloPanelu index, skipping index 3 when no GPU was detected and holding Next disabled on index
 * 1 until the licence box is checked. Most other handlers copy one control's value into a
 * Nastaveni setting as it changes. Finish writes or removes the Run registry value, saves settings
 * through NastaveniXML and sets Action to true before closing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Media;
using System.Diagnostics;
using Microsoft.Win32;
using SystemMonitorII.AMD;


namespace SystemMonitorII
{
    /// <summary>
    /// Installer class, used for calculate all staff, that the application needs for working before first start.
    /// <seealso cref="Nastaveni"/>
    /// </summary>
    public partial class Installer : System.Windows.Window
    {
        /// <summary>
        /// Becomes true only on the Finish path of buttonNext_Click, after settings are saved, so a
        /// caller can tell a completed wizard from one closed by Cancel or the window frame.
        /// </summary>
        private bool action;

        public bool Action
        {
            get { return action; }
            set { action = value; }
        }
        /// <summary>
        /// Index of the tab page currently shown; the navigation handlers keep it in step with
        /// tabControlSlideShow and use it to decide when Next becomes Finish and when Prev is
        /// disabled.
        /// </summary>
        private int cisloPanelu = 0;

        private List<string> skiny = new List<string> {"MetalicGreen", "MetalicBlue", "TransparentGreen", "TransparentBlue"};
        /// <summary>
        /// Choices for the text colour combo box; the constructor selects the first entry, which
        /// fires comboBoxTextColor_SelectionChanged and stores it in Nastaveni.Pismo.
        /// </summary>
        private List<string> pisma = new List<string> { "White", "Black"};
        private List<string> pozadi = new List<string> { 
                          "#c7dbf2", "#f7d8e8", "#e7e7e7", "#efabcd", "#d7c6d9", 
                          "#87c879", "#d1e39b", "#fecb7a", "#dc6c60", "#86d2da", 
                          "#d8eafe", "#b5bbb9", "#faed8e", "#7c9bd0", "#b69cca",
                          "#F3B200", "#77B900", "#2572EB", "#AD103C", "#632F00",
                          "#B01E00", "#C1004F", "#7200AC", "#4617B4", "#006AC1",
                          "#008287", "#199900", "#00C13F", "#FF981D", "#FF2E12",
                          "#FF1D77", "#AA40FF", "#1FAEFF", "#56C5FF", "#00D8CC",
                          "#91D100", "#E1B700", "#FF76BC", "#00A3A3", "#FE7C22",
                          "#FFFFFF", "#C0C0C0", "#808080", "#000000"};
        



        public Installer()
        {
            // Every setup step sits in one try, so an exception in any of them skips the rest of
            // the setup, including the licence text and the default checkbox states, and falls
            // through to the catch below.
            try
            {
                InitializeComponent();

                #region GPU

                // Init AMD ADL for AMD GPU
                AMD_ADL_5 amd5 = new AMD_ADL_5();
                amd5.InicializujADL();
                // GPU monitoring is offered only when ADL initialisation reported success and at
                // least one adapter was found; otherwise the GPU controls and tab are disabled and
                // CitacGPU is forced off.
                if (amd5.Action != false && amd5.Adaptery.Count > 0)
                {
                 
                    Nastaveni.CitacGPU_AMD_List = amd5.VratUnikatniAdaptery();
                    if (Nastaveni.CitacGPU_AMD_List.Count > 0)
                    {
                        // The first unique adapter is pre-selected and monitored index 0 is
                        // stored, so a usable GPU choice exists even if the user never opens the
                        // GPU page.
                        Nastaveni.CitacGPU_AMD_List[0].IsChecked = true;
                        Nastaveni.CitacGPU_AMD_MonitoredIndex = 0;
                    }
                    listBoxGPU_AMD.ItemsSource = Nastaveni.CitacGPU_AMD_List;
                    // Setting IsChecked here raises checkBoxGPU_AMD_Checked when the value
                    // changes, which turns on CitacGPU and enables the dependent GPU controls.
                    checkBoxGPU_AMD.IsChecked = true;
                }
                else 
                {
                    checkBoxGPU_AMD.Content += " (No Device Detected)";
                    checkBoxGPU_AMD.IsEnabled = false;
                    // A disabled checkBoxGPU_AMD is also the signal the navigation handlers use to
                    // skip tab index 3.
                    tabItemGPU.IsTabStop = false;
                    checkBoxGPU_AMD_AutomaticMode.IsEnabled = false;
                    tabItemGPU.IsEnabled = false;
                    Nastaveni.CitacGPU = false;
                }


                #endregion

                comboBoxTextColor.ItemsSource = this.pisma;

                comboBoxTextColor.SelectedItem = (comboBoxTextColor.Items[0]);

                // BarvaPozadiHexa holds a packed ARGB int, as stored by buttonHex_Click; for
                // example 0x80FF0000 unpacks to A=128, R=255, G=0, B=0. The bytes are copied into
                // a WPF Color because the rectangle needs a WPF brush, not a System.Drawing
                // colour.
                System.Drawing.Color barvaPozadi = System.Drawing.Color.FromArgb(Nastaveni.BarvaPozadiHexa);
                rectanglePickedColor.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(barvaPozadi.A, barvaPozadi.R, barvaPozadi.G, barvaPozadi.B));

                #region Disky

                // This MonitorHDD instance is used only to enumerate drives for the lists below.
                MonitorHDD mhdd = new MonitorHDD("");
                String[] diskyList = mhdd.VratDisky().ToArray();
                foreach (String disk in diskyList)
                {
                    // Each drive is offered twice, once for space usage and once for activity, and
                    // each list removes duplicates on its own.
                    zjistiDiskySimple(disk);
                    zjistiDiskyActivity(disk);
                }
                // The lists are sorted by Content after all items are added, so the list boxes
                // show drives in alphabetical order whatever order enumeration returned them in.
                Nastaveni.CitacHddDisky.Sort((x, y) => string.Compare(x.Content, y.Content));
                Nastaveni.CitacHddDiskyActivity.Sort((x, y) => string.Compare(x.Content, y.Content));

                listBoxHDUS.ItemsSource = Nastaveni.CitacHddDisky;
                listBoxHDA.ItemsSource = Nastaveni.CitacHddDiskyActivity;



                #endregion

                #region Sítě

                MonitorSit msitko = new MonitorSit("");
                String[] adaptery = msitko.VratAdaptery().ToArray();
                foreach (string adapter in adaptery)
	            {
                    // Duplicate adapter names from enumeration end up as a single unchecked item.
                    zjistiAdapterySimple(adapter);
	            } 
                Nastaveni.CitacLanAdapterySimple.Sort((x, y) => string.Compare(x.Content, y.Content));
                listBoxNIS.ItemsSource = Nastaveni.CitacLanAdapterySimple;

                #endregion


                // Setting IsChecked raises the matching Checked or Unchecked handler only when the
                // value actually changes, and those handlers write the Nastaveni flags; the
                // defaults therefore reach the settings through the same path as user clicks.
                checkBoxBaterie.IsChecked = false; 
                checkBoxDriveActivity.IsChecked = true;
                checkBoxDriveUsageSimple.IsChecked = true;
                checkBoxFrekvenceProcesoruTotal.IsChecked = true;
                checkBoxNazevPC.IsChecked = true;
                checkBoxNetworkInterfaceSimple.IsChecked = true;
                checkBoxPamet.IsChecked = true;
                checkBoxVyuzitiProcesoru.IsChecked = true;
                checkBoxBackgroundOnly.IsChecked = true;
                checkBoxStartup.IsChecked = true;

                // Licence
                richTextBoxLicence.AppendText("END-USER LICENSE AGREEMENT FOR System Monitor II. IMPORTANT, PLEASE READ THE TERMS AND CONDITIONS OF THIS LICENSE AGREEMENT CAREFULLY BEFORE CONTINUING WITH THIS PROGRAM INSTALL: Northwind Tools End-User License Agreement (\"EULA\") is a legal agreement between you (either an individual or a single entity) and Northwind Tools. For the Northwind Tools software product(s) identified above which may include associated software components, media, printed materials, and \"online\" or electronic documentation (\"SOFTWARE PRODUCT\"). By installing, copying, or otherwise using the SOFTWARE PRODUCT, you agree to be bound by the terms of this EULA. This license agreement represents the entire agreement concerning the program between you and Northwind Tools, (referred to as \"licenser\"), and it supersedes any prior proposal, representation, or understanding between the parties. If you do not agree to the terms of this EULA, do not install or use the SOFTWARE PRODUCT.\r \n");
                richTextBoxLicence.AppendText("The SOFTWARE PRODUCT is protected by copyright laws and international copyright treaties, as well as other intellectual property laws and treaties. The SOFTWARE PRODUCT is licensed, not sold.\r \n");
                richTextBoxLicence.AppendText("1. GRANT OF LICENSE.\r");
                richTextBoxLicence.AppendText("The SOFTWARE PRODUCT is licensed as follows: \r");
                richTextBoxLicence.AppendText("(a) Installation and Use.\r");
                richTextBoxLicence.AppendText("Northwind Tools grants you the right to install and use copies of the SOFTWARE PRODUCT on your computer running a validly licensed copy of the operating system for which the SOFTWARE PRODUCT was designed [Windows Vista and Windows 7 with Microsoft .NET Framework 4.0 installed].\r");
                richTextBoxLicence.AppendText("(b) Backup Copies.\r");
                richTextBoxLicence.AppendText("You may also make copies of the SOFTWARE PRODUCT as may be necessary for backup and archival purposes.\r\n");
                richTextBoxLicence.AppendText("2. DESCRIPTION OF OTHER RIGHTS AND LIMITATIONS.\r");
                richTextBoxLicence.AppendText("(a) Maintenance of Copyright Notices.\r");
                richTextBoxLicence.AppendText("You must not remove or alter any copyright notices on any and all copies of the SOFTWARE PRODUCT.\r");
                richTextBoxLicence.AppendText("(b) Distribution.\r");
                richTextBoxLicence.AppendText("You may not distribute registered copies of the SOFTWARE PRODUCT to third parties. Evaluation and free versions available for download from Northwind Tools's websites may be freely distributed.\r");
                richTextBoxLicence.AppendText("(c) Prohibition on Reverse Engineering, Decompilation, and Disassembly.\r");
                richTextBoxLicence.AppendText("You may not reverse engineer, decompile, or disassemble the SOFTWARE PRODUCT, except and only to the extent that such activity is expressly permitted by applicable law notwithstanding this limitation.\r");
                richTextBoxLicence.AppendText("(d) Rental.\r");
                richTextBoxLicence.AppendText("You may not rent, lease, or lend the SOFTWARE PRODUCT.\r");
                richTextBoxLicence.AppendText("(e) Support Services.\r");
                richTextBoxLicence.AppendText("Northwind Tools may provide you with support services related to the SOFTWARE PRODUCT (\"Support Services\"). Any supplemental software code provided to you as part of the Support Services shall be considered part of the SOFTWARE PRODUCT and subject to the terms and conditions of this EULA.\r");
                richTextBoxLicence.AppendText("(f) Compliance with Applicable Laws.\r");
                richTextBoxLicence.AppendText("You must comply with all applicable laws regarding use of the SOFTWARE PRODUCT.\r\n");
                richTextBoxLicence.AppendText("3. TERMINATION \r");
                richTextBoxLicence.AppendText("Without prejudice to any other rights, Northwind Tools may terminate this EULA if you fail to comply with the terms and conditions of this EULA. In such event, you must destroy all copies of the SOFTWARE PRODUCT in your possession.\r\n");
                richTextBoxLicence.AppendText("4. COPYRIGHT\r");
                richTextBoxLicence.AppendText("All title, including but not limited to copyrights, in and to the SOFTWARE PRODUCT and any copies thereof are owned by Northwind Tools or its suppliers. All title and intellectual property rights in and to the content which may be accessed through use of the SOFTWARE PRODUCT is the property of the respective content owner and may be protected by applicable copyright or other intellectual property laws and treaties. This EULA grants you no rights to use such content. All rights not expressly granted are reserved by Northwind Tools.\r\n");
                richTextBoxLicence.AppendText("5. NO WARRANTIES\r");
                richTextBoxLicence.AppendText("Northwind Tools expressly disclaims any warranty for the SOFTWARE PRODUCT. The SOFTWARE PRODUCT is provided 'As Is' without any express or implied warranty of any kind, including but not limited to any warranties of merchantability, noninfringement, or fitness of a particular purpose. Northwind Tools does not warrant or assume responsibility for the accuracy or completeness of any information, text, graphics, links or other items contained within the SOFTWARE PRODUCT. Northwind Tools makes no warranties respecting any harm that may be caused by the transmission of a computer virus, worm, time bomb, logic bomb, or other such computer program. Northwind Tools further expressly disclaims any warranty or representation to Authorized Users or to any third party.\r\n");
                richTextBoxLicence.AppendText("6. LIMITATION OF LIABILITY\r");
                richTextBoxLicence.AppendText("In no event shall Northwind Tools be liable for any damages (including, without limitation, lost profits, business interruption, or lost information) rising out of 'Authorized Users' use of or inability to use the SOFTWARE PRODUCT, even if Northwind Tools has been advised of the possibility of such damages. In no event will Northwind Tools be liable for loss of data or for indirect, special, incidental, consequential (including lost profit), or other damages based in contract, tort or otherwise. Northwind Tools shall have no liability with respect to the content of the SOFTWARE PRODUCT or any part thereof, including but not limited to errors or omissions contained therein, libel, infringements of rights of publicity, privacy, trademark rights, business interruption, personal injury, loss of privacy, moral rights or the disclosure of confidential information.\r\n");

                // The wizard starts on the first page, matching the initial cisloPanelu of 0.
                tabControlSlideShow.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                try
                {
                    // lodctr /r is the Windows tool that rebuilds performance counter settings; if
                    // it starts, the user is only asked to rerun with Administrator rights and the
                    // original exception message is not shown.
                    Process.Start("lodctr", "/r");
                    System.Windows.MessageBox.Show("Please re-run this application with Administrator rights.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
                    
                }
                catch
                {
                    // Reached when lodctr itself cannot be started; the original setup exception
                    // message is shown together with manual steps.
                    System.Windows.MessageBox.Show(ex.Message + " Try to run console with Administrator rights and type lodctr /r and then please restart this application.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
        }

        /// <summary>
        /// Function for detecting and filling top network port in Settings.CitacAdapterySimple
        /// </summary>
        /// <param name="s">Network adapter name</param>
        /// <seealso cref="MonitorSit"/>
        private void zjistiAdapterySimple(String s)
        {

            try
            {
                // Linear scan by Content; an adapter already present in the shared list keeps its
                // existing item and checked state, and a new one is added unchecked.
                Boolean b = false;
                foreach (MyCheckedListItem m in Nastaveni.CitacLanAdapterySimple)
                {
                    if (m.Content == s)
                    {
                        b = true;
                        break;
                    }
                }
                if (b == false)
                {
                    Nastaveni.CitacLanAdapterySimple.Add(new MyCheckedListItem(s, false));
                }
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Function for detecting hard drive space in Settings.CitacHddDisky
        /// </summary>
        /// <param name="di">Hard drive name</param>
        /// <seealso cref="MonitorHDD"/>
        private void zjistiDiskySimple(String di)
        {

            try
            {
                // Same duplicate check as zjistiAdapterySimple, applied to the drive space list;
                // existing items keep their checked state.
                Boolean b = false;
                foreach (MyCheckedListItem m in Nastaveni.CitacHddDisky)
                {
                    if (m.Content == di)
                    {
                        b = true;
                        break;
                    }
                }
                if (b == false)
                {
                    Nastaveni.CitacHddDisky.Add(new MyCheckedListItem(di, false));
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Function for detecting hard drive space in Settings.CitacHddDiskyActivity
        /// </summary>
        /// <param name="di">Hard drive name</param>
        /// <seealso cref="MonitorHDD"/>
        private void zjistiDiskyActivity(String di)
        {

            try
            {
                // Same duplicate check for the drive activity list, which is kept separately from
                // CitacHddDisky so each can be ticked independently.
                Boolean b = false;
                foreach (MyCheckedListItem m in Nastaveni.CitacHddDiskyActivity)
                {
                    if (m.Content == di)
                    {
                        b = true;
                        break;
                    }
                }
                if (b == false)
                {
                    Nastaveni.CitacHddDiskyActivity.Add(new MyCheckedListItem(di, false));
                }
            }
            catch
            {
            }
        }

        private void buttonPrev_Click(object sender, RoutedEventArgs e)
        {

            // From page 1 the wizard returns to page 0, where there is nothing further back, so
            // Prev is disabled and Next re-enabled in case the licence page had disabled it.
            if (cisloPanelu == 1)
            {
                cisloPanelu = 0;
                tabControlSlideShow.SelectedItem = tabControlSlideShow.Items.GetItemAt(cisloPanelu);
                buttonPrev.IsEnabled = false;
                buttonNext.IsEnabled = true;
            }
            else
            {
                if (cisloPanelu > 1)
                {
                    cisloPanelu--;
                    // Mirrors the forward skip: with GPU detection disabled, stepping back from 4
                    // lands on 3 and is decremented again to 2. At page 0 nothing moves.
                    if (checkBoxGPU_AMD.IsEnabled == false && cisloPanelu == 3)
                    {
                        cisloPanelu--;
                    }
                    tabControlSlideShow.SelectedItem = tabControlSlideShow.Items.GetItemAt(cisloPanelu);
                }
            }

            // Any step back leaves the last page, so the Finish label is reset to Next.
            buttonNext.Content = "Next";
        }

        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            // The button's caption doubles as the wizard state: it reads Finish only after
            // buttonNext_Click reached the last tab index.
            if (buttonNext.Content.ToString() == "Finish")
            {
                RegistryKey registryKey;
                try
                {
                    // Values under this HKCU Run key are launched when the user logs on.
                    // OpenSubKey returns null if the key is missing, and the following calls then
                    // throw into the catch below.
                    registryKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                    // IsChecked is a nullable bool, so comparing with true treats null as
                    // unchecked.
                    if (checkBoxStartup.IsChecked == true && checkBoxStartup.IsChecked != null)
                    {
                        registryKey.SetValue("SystemMonitorII", System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName.Replace(".vshost", ""));
                    }
                    else
                    {
                        // When startup is not wanted, an existing value is removed; checking first
                        // avoids DeleteValue throwing on a missing name.
                        if (registryKey.GetValue("SystemMonitorII") != null)
                        {
                            registryKey.DeleteValue("SystemMonitorII");
                        }
                    }
                    registryKey.Close();
                }
                catch
                {
                    System.Windows.MessageBox.Show("Unable to create startup shortcut. Please delete xml congiguration file and re-run this application with root privileges.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
                // Settings are saved even when the registry step failed, since this follows the
                // catch.
                NastaveniXML xml = new NastaveniXML();
                xml.UlozNastaveni();
                this.action = true;
                this.Close();
            }
            else
            {
                // Moves forward only while a later tab exists; on the last tab the caption is
                // already Finish and the branch above runs instead.
                if (cisloPanelu < tabControlSlideShow.Items.Count - 1)
                {
                    cisloPanelu++;
                    // With no GPU detected, index 3 is stepped over; for example, with five tabs,
                    // Next from 2 goes straight to 4 and the caption turns to Finish.
                    if (checkBoxGPU_AMD.IsEnabled == false && cisloPanelu == 3)
                    {
                        cisloPanelu++;
                    }
                    
                    if (cisloPanelu == tabControlSlideShow.Items.Count - 1)
                    {
                        buttonNext.Content = "Finish";
                    }
                    // Page 1 holds the licence; Next stays disabled there until
                    // checkBoxEULA_Checked re-enables it.
                    if (cisloPanelu == 1 && checkBoxEULA.IsChecked == false && checkBoxEULA.IsChecked != null)
                    {
                        buttonNext.IsEnabled = false;
                    }

                    tabControlSlideShow.SelectedItem = tabControlSlideShow.Items.GetItemAt(cisloPanelu);
                    buttonPrev.IsEnabled = true;
                }
            }
        }
        /// <summary>
        /// Together with the Unchecked handler this keeps Next enabled only while the licence box
        /// is ticked.
        /// </summary>
        private void checkBoxEULA_Checked(object sender, RoutedEventArgs e)
        {
            buttonNext.IsEnabled = true;
        }

        private void checkBoxEULA_Unchecked(object sender, RoutedEventArgs e)
        {
            buttonNext.IsEnabled = false;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes without saving and without setting action, so Action stays false.
            this.Close();
        }

        /// <summary>
        /// This and the following Checked and Unchecked pairs each mirror one checkbox into one
        /// Nastaveni flag, so the flag always follows the box's last change.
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

        /// <summary>
        /// The transparency setting follows the slider value on every change, with no rounding or
        /// clamping here.
        /// </summary>
        private void sliderTransparency_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Nastaveni.PruhlednostPozadi = this.sliderTransparency.Value;
        }
        private void checkBoxBackgroundOnly_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.PruhlednostJenPozadi = true;
        }

        private void checkBoxBackgroundOnly_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.PruhlednostJenPozadi = false;
        }
        private void checkBoxLock_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.StartLocked = true;
        }

        private void checkBoxLock_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.StartLocked = false;
        }

        private void comboBoxTextColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedItem can be null when the selection is cleared; ToString then throws,
                // the catch ignores it and Pismo keeps its previous value.
                Nastaveni.Pismo = comboBoxTextColor.SelectedItem.ToString();
            }
            catch { }
        }
        private void checkBoxPowerUpTime_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacPowerUptime = true;
        }

        private void checkBoxPowerUpTime_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacPowerUptime = false;
        }

        private void checkBoxSimpleBackup_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacSimpleBackup = false;
        }

        private void checkBoxSimpleBackup_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacSimpleBackup = true;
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

        /// <summary>
        /// Besides setting CitacGPU, this enables every GPU-related control; the Unchecked handler
        /// disables the same set, so both must be updated together when a control is added.
        /// </summary>
        private void checkBoxGPU_AMD_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacGPU = true;

            labelGPUs.IsEnabled = true;
            labelGPUsDescription.IsEnabled = true;
            listBoxGPU_AMD.IsEnabled = true;
            labelGPUsAMD.IsEnabled = true;
            checkBoxGPU_AMD_AutomaticMode.IsEnabled = true;
        }

        private void checkBoxGPU_AMD_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacGPU = false;

            labelGPUs.IsEnabled = false;
            labelGPUsDescription.IsEnabled = false;
            listBoxGPU_AMD.IsEnabled = false;
            labelGPUsAMD.IsEnabled = false;
            checkBoxGPU_AMD_AutomaticMode.IsEnabled = false;
        }

        private void checkBoxGPU_AMD_AutomaticMode_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacGPU_AMD_AutomaticMode = true;
        }

        private void checkBoxGPU_AMD_AutomaticMode_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.CitacGPU_AMD_AutomaticMode = false;
        }

        private void radioButtonGPU_AMD_checked(object sender, RoutedEventArgs e)
        { 
                // Stores the GpuIndex of the first item marked checked; if none is checked or an
                // exception occurs, CitacGPU_AMD_MonitoredIndex keeps its previous value.
                try
                {
                    foreach (MyCheckedGPUListItem m in Nastaveni.CitacGPU_AMD_List)
                    {
                        if (m.IsChecked == true)
                        {
                            Nastaveni.CitacGPU_AMD_MonitoredIndex = m.GpuIndex;
                            break;
                        }
                    }
                }
                catch
                {
                }     
        }

        private void checkBoxBenchmark_Unchecked(object sender, RoutedEventArgs e)
        {
            Nastaveni.ControlBenchmark = false;
        }

        private void checkBoxBenchmark_Checked(object sender, RoutedEventArgs e)
        {
            Nastaveni.ControlBenchmark = true;
        }

        private void buttonHex_Click(object sender, RoutedEventArgs e)
        {
            // Uses the Windows Forms colour dialog; when the user cancels, neither the setting nor
            // the preview changes.
            ColorDialog cd = new ColorDialog();
            if (cd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    System.Drawing.Color barva = cd.Color;

                    // ToArgb packs the colour into the same int format the constructor unpacks
                    // with FromArgb, so the preview and the saved value stay consistent.
                    Nastaveni.BarvaPozadiHexa = barva.ToArgb();

                    rectanglePickedColor.Fill = new SolidColorBrush(System.Windows.Media.Color.FromArgb(cd.Color.A, cd.Color.R, cd.Color.G, cd.Color.B));
                }
                catch
                {
                }
            }

        }

    }
}
