/*
 * Builds a lazily filled tree of the user's desktop, documents folder and every logical drive with
 * a nonzero size, and restores its tick state at startup from a saved XML configuration, which is
 * written back before each backup. Backup and restore each run in a Progress window on a new STA
 * thread with its own dispatcher. A backup set is chosen as a .zip and a .xml listing that share a
 * base name. The listing fills a second tree whose items keep their XmlNode, so expansion and
 * restore work from the listing rather than from disk. The zip path stays in
 * textBoxSestavaKObnoveni, and later handlers get the base name back by cutting its last four
 * characters.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Xml;
using System.IO;
using System.Threading;

namespace SystemMonitorII.SimpleBackup
{
    public partial class HlavniOkno : Window
    {
        /// <summary>
        /// Assigned only in NactiTreeViewServerZXML, to the listing whose nodes the backup tree
        /// items reference through XmlUzel; nothing else in this window reads it.
        /// </summary>
        private XmlDocument doc;

        /// <summary>
        /// Root items are built before the saved configuration is loaded, because
        /// NactiTreeViewPCZXML matches XML nodes against existing root headers. If the
        /// configuration file is missing, every root stays unticked.
        /// </summary>
        public HlavniOkno()
        {
            this.InitializeComponent();
            InicializujTreeViewPC();
            // This is the same path buttonZalohujPC_Click saves to, so the tick state written
            // before a backup is the one read back at the next start.
            if (File.Exists(Nastaveni.CestaSpustenehoSouboru + "\\" + Nastaveni.SBkonfiguraceZalohy))
            {
                NactiTreeViewPCZXML(Nastaveni.CestaSpustenehoSouboru + "\\" + Nastaveni.SBkonfiguraceZalohy);
            }
        }

        /// <summary>
        /// Clears the tree and adds the desktop, the documents folder and the drives as roots, each
        /// unticked and with no children. Children are added only when an item is expanded. Each
        /// root has its own try, so one that fails is skipped and the rest are still added. The
        /// method returns false only if clearing the tree or enumerating the drives throws.
        /// </summary>
        public bool InicializujTreeViewPC()
        {
            try
            {
                treeViewPC.Items.Clear();

                try
                {
                    //přidat plochu uživatele
                    MyTreeViewItem mtviPlocha = new MyTreeViewItem();
                    // The header is the last path segment, so a desktop at "C:\Users\A\Desktop"
                    // shows as "Desktop". The saved configuration finds roots by this header, and
                    // Cesta is the full path that expansion lists.
                    mtviPlocha.Header = new DirectoryInfo(Path.GetFullPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop))).Name;
                    mtviPlocha.Cesta = Path.GetFullPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop));
                    mtviPlocha.IsFile = false;
                    mtviPlocha.FontWeight = FontWeights.Normal;
                    mtviPlocha.Expanded += new RoutedEventHandler(MyTreeViewItemExpanded);
                    mtviPlocha.IsChecked = false;
                    // The item's IsChecked and the attached MyTreeViewItemProperty value are set
                    // together here and wherever else this window sets a tick, so the two stay
                    // equal.
                    MyTreeViewItemProperty.SetIsChecked(mtviPlocha, mtviPlocha.IsChecked);

                    //menší ikona
                    MyTreeViewItemProperty.SetImageName(mtviPlocha, "/SystemMonitorII;component/Images/desktop.png");

                    //přidám
                    treeViewPC.Items.Add(mtviPlocha);
                }
                catch { }

                // SpecialFolder.Personal is the user's Documents folder. It is built the same way
                // as the desktop root.
                try
                {
                    //přidat soubory uživatele
                    MyTreeViewItem mtviDokumenty = new MyTreeViewItem();
                    mtviDokumenty.Header = new DirectoryInfo(Path.GetFullPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal))).Name;
                    mtviDokumenty.Cesta = Path.GetFullPath(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
                    mtviDokumenty.IsFile = false;
                    mtviDokumenty.FontWeight = FontWeights.Normal;
                    mtviDokumenty.Expanded += new RoutedEventHandler(MyTreeViewItemExpanded);
                    mtviDokumenty.IsChecked = false;
                    MyTreeViewItemProperty.SetIsChecked(mtviDokumenty, mtviDokumenty.IsChecked);

                    //menší ikona
                    MyTreeViewItemProperty.SetImageName(mtviDokumenty, "/SystemMonitorII;component/Images/documents.png");

                    //přidám
                    treeViewPC.Items.Add(mtviDokumenty);
                }
                catch { }

                //získá a zapíše všechny disky
                foreach (string disk in Directory.GetLogicalDrives())
                {
                    // DriveInfo.TotalSize throws for a drive that is not ready, such as an empty
                    // optical drive, and the catch drops only that drive.
                    try
                    {
                        // DriveInfo accepts the bare drive letter, so "C:\" becomes "C".
                        DriveInfo di = new DriveInfo(disk.Substring(0, 1));
                        if (di.TotalSize > 0)
                        {
                            //vytoří se root pro celý koren jednoho disku
                            MyTreeViewItem mtviRoot = new MyTreeViewItem();

                            //zapíše do rootu jeho hlavičku jméno disku
                            mtviRoot.Header = disk;
                            // For drives the header and Cesta are both the raw string, such as
                            // "C:\", and that is the name the saved configuration is matched
                            // against.
                            mtviRoot.Cesta = disk;
                            mtviRoot.IsFile = false;
                            mtviRoot.FontWeight = FontWeights.Normal;
                            mtviRoot.Expanded += new RoutedEventHandler(MyTreeViewItemExpanded);
                            mtviRoot.IsChecked = false;
                            MyTreeViewItemProperty.SetIsChecked(mtviRoot, mtviRoot.IsChecked);

                            //menší ikona
                            MyTreeViewItemProperty.SetImageName(mtviRoot, "/SystemMonitorII;component/Images/drive.png");

                            //přidám
                            treeViewPC.Items.Add(mtviRoot);
                        }
                    }
                    catch { }
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Fills an item from disk the first time it is expanded: subfolders first, then files.
        /// Names starting with "$" are skipped. Each child copies the parent's tick, so ticking a
        /// folder before opening it carries the tick down. TreeViewItem.Expanded bubbles, so this
        /// handler also runs for each ancestor of an expanded item. The Items.Count guard makes
        /// those calls, and any repeat expansion, do nothing. An IO error such as denied access
        /// ends the listing and keeps the children added so far.
        /// </summary>
        public void MyTreeViewItemExpanded(object sender, RoutedEventArgs e)
        {
            MyTreeViewItem mtviRodic = (MyTreeViewItem)sender;
            if (mtviRodic.Items.Count == 0)
            {
                try
                {
                    //zapsání složek pro udaný prvek
                    foreach (string slozka in Directory.GetDirectories(mtviRodic.Cesta))
                    {
                        // Takes the text after the last backslash, so "C:\Data\Photos" gives
                        // "Photos". With no backslash, LastIndexOf gives -1 and the whole string
                        // is kept.
                        string slozkaNazev = slozka.Substring(slozka.LastIndexOf("\\") + 1);

                        if (slozkaNazev.Substring(0, 1) != "$") //položky začínající znakem $ se nezobrazují
                        {
                            MyTreeViewItem mtviSlozkaChild = new MyTreeViewItem();

                            //parametry podsložky
                            mtviSlozkaChild.Header = slozkaNazev;
                            mtviSlozkaChild.Cesta = slozka;
                            mtviSlozkaChild.IsFile = false;
                            mtviSlozkaChild.FontWeight = FontWeights.Normal;
                            mtviSlozkaChild.Expanded += new RoutedEventHandler(MyTreeViewItemExpanded);
                            // Inheriting the parent's tick keeps a ticked folder's newly listed
                            // contents ticked too.
                            mtviSlozkaChild.IsChecked = mtviRodic.IsChecked;
                            MyTreeViewItemProperty.SetIsChecked(mtviSlozkaChild, mtviSlozkaChild.IsChecked);

                            //menší ikona pro složky
                            MyTreeViewItemProperty.SetImageName(mtviSlozkaChild, "/SystemMonitorII;component/Images/folder.png");

                            //přidám do jeho rodiče
                            mtviRodic.Items.Add(mtviSlozkaChild);
                        }
                    }

                    //zapsání souboru pro udaný prvek
                    foreach (string soubor in Directory.GetFiles(mtviRodic.Cesta))
                    {
                        // Same as the folder loop, but the children are marked IsFile so the tree
                        // and the saved XML can tell files from folders.
                        string slozkaNazev = soubor.Substring(soubor.LastIndexOf("\\") + 1);

                        if (slozkaNazev.Substring(0, 1) != "$") //položky začínající znakem $ se nezobrazují
                        {
                            MyTreeViewItem mtviSouborChild = new MyTreeViewItem();

                            //parametry souboru
                            mtviSouborChild.Header = slozkaNazev;
                            mtviSouborChild.Cesta = soubor;
                            mtviSouborChild.IsFile = true;
                            mtviSouborChild.FontWeight = FontWeights.Normal;
                            mtviSouborChild.Expanded += new RoutedEventHandler(MyTreeViewItemExpanded);
                            mtviSouborChild.IsChecked = mtviRodic.IsChecked;
                            MyTreeViewItemProperty.SetIsChecked(mtviSouborChild, mtviSouborChild.IsChecked);

                            //menší ikona pro soubory
                            MyTreeViewItemProperty.SetImageName(mtviSouborChild, "/SystemMonitorII;component/Images/file.png");

                            //přidám do jeho rodiče
                            mtviRodic.Items.Add(mtviSouborChild);
                        }
                    }

                    // When an item holds exactly one child, that child is filled and opened at
                    // once. This repeats down the tree, so a chain of single-child folders opens
                    // with one click. A failure in the nested call only stops the chain.
                    if (mtviRodic.Items.Count == 1)
                    {
                        try
                        {
                            MyTreeViewItemExpanded(mtviRodic.Items[0], null);
                            ((MyTreeViewItem)mtviRodic.Items[0]).IsExpanded = true;
                        }
                        catch { }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Handles the item's CheckBox, whose Tag holds its MyTreeViewItem. The tick work itself is
        /// done by that item's Checked method.
        /// </summary>
        public void MyTreeViewItemChecked(object sender, RoutedEventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            MyTreeViewItem mtviRodic = (MyTreeViewItem)cb.Tag;
            mtviRodic.Checked(sender);
        }

        /// <summary>
        /// Counterpart of MyTreeViewItemChecked. Any exception from the cast or from the item's
        /// Unchecked method is swallowed.
        /// </summary>
        public void MyTreeViewItemUnchecked(object sender, RoutedEventArgs e)
        {
            try
            {
                CheckBox cb = (CheckBox)sender;
                MyTreeViewItem mtviRodic = (MyTreeViewItem)cb.Tag;
                mtviRodic.Unchecked(sender);
            }
            catch { }
        }

        /// <summary>
        /// Restores ticks and text colours from the saved configuration. Each top-level XML node is
        /// matched by its Name attribute to a root header. A ticked node ticks the whole root;
        /// otherwise XMLtoTreeSynchronizace walks down to find ticked descendants. After the first
        /// matching root the search stops, so with duplicate headers only the first root gets the
        /// state. Any error ends the load silently and keeps what was applied so far.
        /// </summary>
        public void NactiTreeViewPCZXML(string cesta)
        {
            try
            {
                XmlDocument xmlD = new XmlDocument();
                // With no resolver, the document fetches no external resources it might reference,
                // such as a DTD.
                xmlD.XmlResolver = null;
                xmlD.Load(cesta);

                // Index 1 is the root element, after the XML declaration that UlozTreeViewDoXML
                // writes as node 0. A file without that declaration yields no element here, and
                // the whole load ends in the catch.
                foreach (XmlNode xmlN in xmlD.ChildNodes[1].ChildNodes)
                {
                    foreach (MyTreeViewItem mtvi in treeViewPC.Items)
                    {
                        if (mtvi.Header.ToString() == xmlN.Attributes.GetNamedItem("Name").Value)
                        {
                            try
                            {
                                BrushConverter bc = new BrushConverter();
                                // BrushConverter accepts forms such as "#FF0000" or "Red". A
                                // missing or unparseable Color throws, and only the colour is
                                // skipped.
                                SolidColorBrush stb = bc.ConvertFromString(xmlN.Attributes.GetNamedItem("Color").Value) as SolidColorBrush;
                                MyTreeViewItemProperty.SetTextColor(mtvi, stb);
                            }
                            catch { }

                            // Unlike Color, a missing IsChecked attribute throws to the outer
                            // catch and ends the load for all remaining nodes.
                            if (xmlN.Attributes.GetNamedItem("IsChecked").Value == "True")
                            {
                                MyTreeViewItemProperty.SetIsChecked(mtvi, true);
                                mtvi.IsChecked = true;
                            }
                            else
                            {
                                // An unticked node may still have ticked descendants, so its
                                // subtree is searched.
                                XMLtoTreeSynchronizace(xmlN, mtvi);
                            }
                            break;
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Recursively applies one XML node's children to a tree item. If the item is still empty,
        /// setting IsExpanded raises Expanded, and MyTreeViewItemExpanded fills it from disk before
        /// the loop matches children by header. Entries no longer on disk match nothing and are
        /// skipped. Each level has its own catch, so an error in one subtree does not stop the
        /// parent's loop. For example, C:\ → Data (unticked) → Photos (ticked) lists C:\, opens
        /// Data, then ticks Photos.
        /// </summary>
        public void XMLtoTreeSynchronizace(XmlNode xmlN, MyTreeViewItem mtvi)
        {
            try
            {
                if (xmlN.ChildNodes.Count > 0)
                {
                    // An item already filled, by the user or by the single-child auto-expansion,
                    // is matched as it is, without being listed again.
                    if (mtvi.Items.Count == 0)
                    {
                        mtvi.IsExpanded = true;
                    }

                    foreach (XmlNode xmlSUB in xmlN.ChildNodes)
                    {
                        foreach (MyTreeViewItem mtviSUB in mtvi.Items)
                        {
                            if (mtviSUB.Header.ToString() == xmlSUB.Attributes.GetNamedItem("Name").Value)
                            {
                                try
                                {
                                    BrushConverter bc = new BrushConverter();
                                    SolidColorBrush stb = bc.ConvertFromString(xmlSUB.Attributes.GetNamedItem("Color").Value) as SolidColorBrush;
                                    MyTreeViewItemProperty.SetTextColor(mtviSUB, stb);
                                }
                                catch { }

                                if (xmlSUB.Attributes.GetNamedItem("IsChecked").Value == "True")
                                {
                                    MyTreeViewItemProperty.SetIsChecked(mtviSUB, true);
                                    mtviSUB.IsChecked = true;

                                    // IsFile is restored only for ticked nodes. For unticked nodes
                                    // it keeps the value given when the item was listed from disk.
                                    if (xmlSUB.Attributes.GetNamedItem("IsFile").Value == "True")
                                    {
                                        mtviSUB.IsFile = true;
                                    }
                                    else
                                    {
                                        mtviSUB.IsFile = false;
                                    }
                                }
                                else
                                {
                                    XMLtoTreeSynchronizace(xmlSUB, mtviSUB);
                                }
                                break;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Writes the tick state as XML under a root named after the computer. The root name comes
        /// from MachineName, encoded as an XML name, so a name such as one beginning with a digit
        /// still loads back. Returns false if any write fails.
        /// </summary>
        private bool UlozTreeViewDoXML(string cesta)
        {
            try
            {
                // FileMode.Create truncates an existing configuration, so nodes that are no longer
                // written disappear from the file.
                using (FileStream fs = new FileStream(cesta, FileMode.Create, FileAccess.Write))
                {
                    using (StreamWriter sw = new StreamWriter(fs, System.Text.Encoding.UTF8))
                    {
                        try
                        {
                            // This declaration makes the root element node 1 when
                            // NactiTreeViewPCZXML reads the file back.
                            sw.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                            sw.WriteLine("<" + XmlConvert.EncodeName(System.Environment.MachineName) + ">");

                            foreach (MyTreeViewItem mtvi in treeViewPC.Items)
                            {
                                mtvi.Optimalizuj();
                                mtvi.ZapisUzelDoXML(sw, true);
                            }

                            // The end tag is encoded the same way as the start tag, so the two
                            // always match.
                            sw.WriteLine("</" + XmlConvert.EncodeName(System.Environment.MachineName) + ">");
                            sw.Flush();
                            sw.Close();
                        }
                        catch
                        {
                            // Returning from inside the using blocks still disposes the writer and
                            // the stream.
                            return false;
                        }
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The configuration is written before the thread starts, so the file reflects the current
        /// ticks by the time ZalohaNaDisk runs. The save result is ignored, so the backup starts
        /// even if writing fails.
        /// </summary>
        private void buttonZalohujPC_Click(object sender, RoutedEventArgs e)
        {
            UlozTreeViewDoXML(Nastaveni.CestaSpustenehoSouboru + "\\" + Nastaveni.SBkonfiguraceZalohy);

            // The Progress window lives on its own thread. ZalohaNaDisk is called first, then
            // Dispatcher.Run pumps that window's messages until its Closed handler calls
            // InvokeShutdown, which lets the thread end.
            Thread nt = new Thread(delegate()
            {
                Progress okno = new Progress(true);
                okno.Closed += delegate(object sender1, EventArgs e1)
                {
                    okno.Dispatcher.InvokeShutdown(); // ukončit vlákno
                };
                okno.ZalohaNaDisk();
                System.Windows.Threading.Dispatcher.Run(); // aktivovat dispozitor nového okna
            });
            // WPF windows need an STA thread, and the apartment state must be set before Start. As
            // a background thread it does not keep the process alive once the main window's thread
            // ends.
            nt.SetApartmentState(ApartmentState.STA); // nastavit STA apartmen stav pro použití s okny
            nt.IsBackground = true;
            nt.Start(); // spustit vlákno nového solo okna
        }

        private void treeViewZaloha_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
        }

        /// <summary>
        /// The dialog's result is not checked. Cancelling leaves FileName empty, and nothing
        /// happens. Either file of a set can be picked, because the last four characters are cut
        /// and both extensions are tried: "D:\Backups\set1.zip" gives "D:\Backups\set1". A set is
        /// opened only when both files exist. A name too short to cut throws and is ignored by the
        /// catch.
        /// </summary>
        private void buttonOtevriSouborZalohy_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.InitialDirectory = Nastaveni.SBlocalCesta;
            ofd.ShowDialog();

            if (!String.IsNullOrEmpty(ofd.FileName))
            {
                try
                {
                    string zkracenaCesta = ofd.FileName.Substring(0, ofd.FileName.Length - 4);
                    if (File.Exists(zkracenaCesta + ".zip") & File.Exists(zkracenaCesta + ".xml"))
                    {
                        // The text box becomes the shared record of the open set. Restore, save
                        // and delete all derive the .zip and .xml paths from it.
                        textBoxSestavaKObnoveni.Text = zkracenaCesta + ".zip";

                        XmlDocument xmlD = new XmlDocument();
                        xmlD.XmlResolver = null;
                        xmlD.Load(zkracenaCesta + ".xml");

                        // Clearing first keeps a newly opened set from mixing with the items of
                        // the previous one.
                        treeViewZaloha.Items.Clear();

                        NactiTreeViewServerZXML(xmlD);

                        buttonZalohaObnovVse.IsEnabled = true;
                        buttonZalohaObnovOznacene.IsEnabled = true;
                        buttonUlozOznaceneJako.IsEnabled = true;
                        buttonOdstranZalohuZeServeru.IsEnabled = true;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Turns each child of the listing's root element into a root item of the backup tree and
        /// stores its node in XmlUzel. Deeper levels are created only on expansion. Files also get
        /// their CRC and size. Boolean.Parse accepts "True" or "False" in any case. Any other
        /// value, or a missing attribute, throws and stops filling, leaving the roots already
        /// added.
        /// </summary>
        public void NactiTreeViewServerZXML(XmlDocument docXML)
        {
            doc = docXML;
            try
            {
                MyTreeViewItem mtviRoot;
                foreach (XmlNode xmlN in doc.ChildNodes[1].ChildNodes)
                {
                    mtviRoot = new MyTreeViewItem();
                    mtviRoot.Expanded += new RoutedEventHandler(MyTreeViewItemServerExpanded);

                    mtviRoot.Header = xmlN.Attributes.GetNamedItem("Name").Value;
                    mtviRoot.Cesta = xmlN.Attributes.GetNamedItem("Path").Value;
                    mtviRoot.IsFile = Boolean.Parse(xmlN.Attributes.GetNamedItem("IsFile").Value);
                    mtviRoot.XmlUzel = xmlN;

                    if (mtviRoot.IsFile)
                    {
                        mtviRoot.CRC = xmlN.Attributes.GetNamedItem("CRC").Value;
                        // Reads the attribute spelled Lenght, which must match the name in the
                        // backup listing.
                        mtviRoot.Velikost = long.Parse(xmlN.Attributes.GetNamedItem("Lenght").Value);
                        MyTreeViewItemProperty.SetImageName(mtviRoot, "/SystemMonitorII;component/Images/File.png");
                    }
                    else
                    {
                        MyTreeViewItemProperty.SetImageName(mtviRoot, "/SystemMonitorII;component/Images/Folder.png");
                    }

                    treeViewZaloha.Items.Add(mtviRoot);
                }
            }
            catch { }
        }

        /// <summary>
        /// Lazy filling like MyTreeViewItemExpanded, but children come from the item's XmlUzel
        /// instead of the disk, and no "$" filter is applied. The same Items.Count guard keeps
        /// bubbled and repeated expansions from adding duplicates.
        /// </summary>
        public void MyTreeViewItemServerExpanded(object sender, RoutedEventArgs e)
        {
            MyTreeViewItem mtviRodic = (MyTreeViewItem)sender;
            if (mtviRodic.Items.Count == 0)
            {
                try
                {
                    //zapsání potomků pro udaný prvek
                    XmlNode xmlN = mtviRodic.XmlUzel;

                    foreach (XmlNode xN in xmlN.ChildNodes)
                    {
                        MyTreeViewItem mtviPotomek = new MyTreeViewItem();
                        mtviPotomek.Expanded += new RoutedEventHandler(MyTreeViewItemServerExpanded);

                        //parametry potomka
                        mtviPotomek.Header = xN.Attributes.GetNamedItem("Name").Value;
                        mtviPotomek.Cesta = xN.Attributes.GetNamedItem("Path").Value;
                        mtviPotomek.IsFile = Boolean.Parse(xN.Attributes.GetNamedItem("IsFile").Value);
                        mtviPotomek.XmlUzel = xN;

                        //menší ikona pro soubory a složky
                        if (mtviPotomek.IsFile)
                        {
                            mtviPotomek.CRC = xN.Attributes.GetNamedItem("CRC").Value;
                            mtviPotomek.Velikost = long.Parse(xN.Attributes.GetNamedItem("Lenght").Value);
                            MyTreeViewItemProperty.SetImageName(mtviPotomek, "/SystemMonitorII;component/Images/File.png");
                        }
                        else
                        {
                            MyTreeViewItemProperty.SetImageName(mtviPotomek, "/SystemMonitorII;component/Images/Folder.png");
                        }

                        //přidám do jeho rodiče
                        mtviRodic.Items.Add(mtviPotomek);
                    }

                    // A single child is opened straight away, as in the disk tree, so single-entry
                    // chains in the listing unfold in one step.
                    if (mtviRodic.Items.Count == 1)
                    {
                        try
                        {
                            MyTreeViewItemServerExpanded(mtviRodic.Items[0], null);
                            ((MyTreeViewItem)mtviRodic.Items[0]).IsExpanded = true;
                        }
                        catch { }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Needs a Yes and an open set. The listing is reloaded from the .xml on disk, and the
        /// whole document is passed with an empty target folder and 0. The single-file save passes
        /// the same two values; only the folder save passes a target and a cut index. Errors
        /// loading the listing are shown here, while anything thrown on the new thread is not
        /// caught by this handler.
        /// </summary>
        private void buttonZalohaObnovVse_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult mbr = MessageBox.Show("Are You Sure to Restore Backup?", "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (mbr == MessageBoxResult.Yes && !String.IsNullOrEmpty(textBoxSestavaKObnoveni.Text))
            {
                try
                {
                    XmlDocument xmlD = new XmlDocument();
                    xmlD.XmlResolver = null;
                    xmlD.Load(textBoxSestavaKObnoveni.Text.Substring(0, textBoxSestavaKObnoveni.Text.Length - 4) + ".xml");

                    // The base name is cut once on the UI thread and captured by the thread's
                    // delegate.
                    string subStr = textBoxSestavaKObnoveni.Text.Substring(0, textBoxSestavaKObnoveni.Text.Length - 4);
                    Thread nt = new Thread(delegate()
                    {
                        Progress okno = new Progress(true);
                        okno.Closed += delegate(object sender1, EventArgs e1)
                        {
                            okno.Dispatcher.InvokeShutdown(); // ukončit vlákno
                        };
                        okno.ObnoveniZDisku(xmlD, subStr + ".zip", "", 0);
                        System.Windows.Threading.Dispatcher.Run(); // aktivovat dispozitor nového okna
                    });
                    nt.SetApartmentState(ApartmentState.STA); // nastavit STA apartmen stav pro použití s okny
                    nt.IsBackground = true;
                    nt.Start(); // spustit vlákno nového solo okna
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        /// <summary>
        /// Deletes whichever of the set's .zip and .xml exist, then disables the set's buttons and
        /// clears the text box and tree until another set is opened. With an empty text box the
        /// Substring throws, and the failure message is shown.
        /// </summary>
        private void buttonOdstranZalohuZeServeru_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult mbr = MessageBox.Show("Are You Sure to Delete Backup?", "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (mbr == MessageBoxResult.Yes)
            {
                try
                {
                    if (File.Exists(textBoxSestavaKObnoveni.Text.Substring(0, textBoxSestavaKObnoveni.Text.Length - 4) + ".zip"))
                    {
                        File.Delete(textBoxSestavaKObnoveni.Text.Substring(0, textBoxSestavaKObnoveni.Text.Length - 4) + ".zip");
                    }
                    if (File.Exists(textBoxSestavaKObnoveni.Text.Substring(0, textBoxSestavaKObnoveni.Text.Length - 4) + ".xml"))
                    {
                        File.Delete(textBoxSestavaKObnoveni.Text.Substring(0, textBoxSestavaKObnoveni.Text.Length - 4) + ".xml");
                    }

                    buttonZalohaObnovVse.IsEnabled = false;
                    buttonZalohaObnovOznacene.IsEnabled = false;
                    buttonUlozOznaceneJako.IsEnabled = false;
                    buttonOdstranZalohuZeServeru.IsEnabled = false;

                    textBoxSestavaKObnoveni.Text = "";
                    treeViewZaloha.Items.Clear();

                    MessageBox.Show("Backup has been successfully deleted", "Information", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                catch
                {
                    MessageBox.Show("Failed to delete backup", "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        /// <summary>
        /// Restores only the selected subtree. The selected node's OuterXml is parsed into a new
        /// document under a &lt;Default&gt; root, so the document element sits after the
        /// declaration as in a full listing. ObnoveniZDisku receives the same shape with only that
        /// branch. Nothing happens unless an item is selected.
        /// </summary>
        private void buttonZalohaObnovOznacene_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult mbr = MessageBox.Show("Are You Sure to Restore Backup?", "Confirmation", MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (mbr == MessageBoxResult.Yes && treeViewZaloha.SelectedItem != null)
            {
                try
                {
                    XmlDocument xmlD = new XmlDocument();
                    xmlD.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><Default></Default>");

                    MyTreeViewItem item = (MyTreeViewItem)treeViewZaloha.SelectedItem;
                    XmlNode xmlN = xmlD.SelectSingleNode("Default");
                    // Assigning InnerXml parses new nodes, so the listing that the tree items
                    // reference is not altered.
                    xmlN.InnerXml = item.XmlUzel.OuterXml;

                    string subStr = textBoxSestavaKObnoveni.Text.Substring(0, textBoxSestavaKObnoveni.Text.Length - 4);
                    Thread nt = new Thread(delegate()
                    {
                        Progress okno = new Progress(true);
                        okno.Closed += delegate(object sender1, EventArgs e1)
                        {
                            okno.Dispatcher.InvokeShutdown(); // ukončit vlákno
                        };
                        okno.ObnoveniZDisku(xmlD, subStr + ".zip", "", 0);
                        System.Windows.Threading.Dispatcher.Run(); // aktivovat dispozitor nového okna
                    });
                    nt.SetApartmentState(ApartmentState.STA); // nastavit STA apartmen stav pro použití s okny
                    nt.IsBackground = true;
                    nt.Start(); // spustit vlákno nového solo okna
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        /// <summary>
        /// Restores the selected item to a place the user chooses. A file gets a save dialog and a
        /// rewritten Path. A folder gets a target folder plus the cut index that ObnoveniZDisku
        /// uses to rebuild each path under it.
        /// </summary>
        private void buttonUlozOznaceneJako_Click(object sender, RoutedEventArgs e)
        {
            if (treeViewZaloha.SelectedItem != null && ((MyTreeViewItem)treeViewZaloha.SelectedItem).IsFile) // jedná se o obnovu jednoho souboru
            {
                try
                {
                    XmlDocument xmlD = new XmlDocument();
                    xmlD.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><Default></Default>");

                    MyTreeViewItem item = (MyTreeViewItem)treeViewZaloha.SelectedItem;
                    XmlNode xmlN = xmlD.SelectSingleNode("Default");
                    xmlN.InnerXml = item.XmlUzel.OuterXml;

                    System.Windows.Forms.SaveFileDialog sfd = new System.Windows.Forms.SaveFileDialog();
                    // The copied node is looked up by element name File. If the selected file's
                    // element is named otherwise, the lookup is null, and the resulting exception
                    // is shown in the message box.
                    xmlN = xmlN.SelectSingleNode("File");
                    sfd.FileName = xmlN.Attributes.GetNamedItem("Name").Value;
                    System.Windows.Forms.DialogResult vysledek = sfd.ShowDialog();

                    if (vysledek == System.Windows.Forms.DialogResult.OK && !String.IsNullOrEmpty(sfd.FileName))
                    {
                        // Only the copy's Path is changed to the chosen file, so the restore
                        // writes there while the open listing keeps its stored path.
                        xmlN.Attributes.GetNamedItem("Path").Value = sfd.FileName;

                        XmlDocument xmlDoc = xmlD;
                        string cesta = textBoxSestavaKObnoveni.Text.Substring(0, textBoxSestavaKObnoveni.Text.Length - 4) + ".zip";
                        Thread nt = new Thread(delegate()
                        {
                            Progress okno = new Progress(true);
                            okno.Closed += delegate(object sender1, EventArgs e1)
                            {
                                okno.Dispatcher.InvokeShutdown(); // ukončit vlákno
                            };
                            okno.ObnoveniZDisku(xmlDoc, cesta, "", 0);
                            System.Windows.Threading.Dispatcher.Run(); // aktivovat dispozitor nového okna
                        });
                        nt.SetApartmentState(ApartmentState.STA); // nastavit STA apartmen stav pro použití s okny
                        nt.IsBackground = true;
                        nt.Start(); // spustit vlákno nového solo okna
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            else if (treeViewZaloha.SelectedItem != null && !((MyTreeViewItem)treeViewZaloha.SelectedItem).IsFile) // jedná se o obnovu jedné složky se soubory
            {
                try
                {
                    XmlDocument xmlD = new XmlDocument();
                    xmlD.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><Default></Default>");

                    MyTreeViewItem item = (MyTreeViewItem)treeViewZaloha.SelectedItem;
                    XmlNode xmlN = xmlD.SelectSingleNode("Default");
                    xmlN.InnerXml = item.XmlUzel.OuterXml;

                    // Index of the last backslash in the selected folder's stored path; passed
                    // with the chosen target folder to ObnoveniZDisku, so each restored path is
                    // built from the target folder plus the part of the stored path from this
                    // index on. For a stored path "C:\Data\Photos" the index is 7, leaving
                    // "\Photos". A drive path such as "C:" has no backslash, so its whole length
                    // is replaced.
                    string cestaSlozky = xmlN.ChildNodes[0].Attributes.GetNamedItem("Path").Value;
                    int delkaCesty = cestaSlozky.LastIndexOf("\\");
                    if (delkaCesty < 0) { delkaCesty = cestaSlozky.Length; }

                    System.Windows.Forms.FolderBrowserDialog fbd = new System.Windows.Forms.FolderBrowserDialog();
                    
                    // The dialog's result is not checked. Cancelling leaves SelectedPath empty, so
                    // no restore starts.
                    fbd.ShowDialog();

                    if (!String.IsNullOrEmpty(fbd.SelectedPath))
                    {
                        XmlDocument xmlDoc = xmlD;
                        string cesta = textBoxSestavaKObnoveni.Text.Substring(0, textBoxSestavaKObnoveni.Text.Length - 4) + ".zip";
                        Thread nt = new Thread(delegate()
                        {
                            Progress okno = new Progress(true);
                            okno.Closed += delegate(object sender1, EventArgs e1)
                            {
                                okno.Dispatcher.InvokeShutdown(); // ukončit vlákno
                            };
                            // The chosen folder and delkaCesty are read by the new thread after
                            // the dialog has closed, and they tell ObnoveniZDisku where to rebuild
                            // each stored path.
                            okno.ObnoveniZDisku(xmlDoc, cesta, fbd.SelectedPath, delkaCesty);
                            System.Windows.Threading.Dispatcher.Run(); // aktivovat dispozitor nového okna
                        });
                        nt.SetApartmentState(ApartmentState.STA); // nastavit STA apartmen stav pro použití s okny
                        nt.IsBackground = true;
                        nt.Start(); // spustit vlákno nového solo okna
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
        }


    }
}
