/*
 * Saves and loads program settings as an XML file at Nastaveni.CestaSpustenehoSouboru joined with
 * Nastaveni.KonfiguracniSoubor, reading and writing static members of Nastaveni. UlozNastaveni
 * builds a new document with the root Settings and the sections Program, PerformanceCounters,
 * SimpleBackup, NetworkAdaptersSimple, HddSimple and HddActivity, then writes it to that path.
 * NactiNastaveni reads the same element paths back into Nastaveni. Both methods format and parse
 * numbers with the current culture. Each method reports a failure by returning false instead of
 * throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;

namespace SystemMonitorII
{
    /// <summary>
    /// Třída pro uložení a načtení konfiguračního xml souboru.
    /// </summary>
    public class NastaveniXML
    {
        /// <summary>
        /// Uloží konfigurační xml soubor programu, pokud takový existuje, nahradí jej.
        /// </summary>
        /// <returns>Vrací true pokud se soubor uložil, false pokud došlo k chybě.</returns>
        public bool UlozNastaveni()
        {
            // deklarace xml souboru
            XmlDocument xmlSouborVystup;
            
            // deklarace uzlů
            XmlNode uzelElement2, uzelElementNull, uzelElement3, uzelElement4, uzelElement5, uzelElement6, uzelElement7;
            // The outer try turns any exception in building, writing or saving into a false
            // result, so the caller gets no detail of what failed. A failure to delete the old
            // file is swallowed on its own, so saving still goes on.
            try
            {
                // zkusí smazat staré nastavení pokud existuje
                try { if (File.Exists(Nastaveni.CestaSpustenehoSouboru + '\\' + Nastaveni.KonfiguracniSoubor)) File.Delete(Nastaveni.CestaSpustenehoSouboru + '\\' + Nastaveni.KonfiguracniSoubor); }
                catch { }

                // The path joins the folder and the file name with a backslash. OpenOrCreate
                // creates the file when the delete above removed it. The using blocks dispose the
                // writer and the stream, which flushes the XML, before the method returns.
                using (FileStream myFS = new FileStream(Nastaveni.CestaSpustenehoSouboru + '\\' + Nastaveni.KonfiguracniSoubor, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                    using (XmlTextWriter w = new XmlTextWriter(myFS, System.Text.Encoding.UTF8))
                    {
                        // The whole document is built in memory and written only by Save at the
                        // end, after every value has been read from Nastaveni.
                        xmlSouborVystup = new XmlDocument();

                        // zapíšeme hlavičku
                        xmlSouborVystup.AppendChild(xmlSouborVystup.CreateXmlDeclaration("1.0", "UTF-8", null));
                        // přidáme root název uzlu "Settings"
                        xmlSouborVystup.AppendChild(xmlSouborVystup.CreateElement("Settings"));
                        // uzel Settings
                        uzelElementNull = xmlSouborVystup.SelectSingleNode("//Settings");
                        // přidáme uzel Program
                        uzelElementNull.AppendChild(xmlSouborVystup.CreateElement("Program"));
                        // uzel Program
                        uzelElement2 = uzelElementNull.SelectSingleNode("//Program");

                        // vložíme pozici X, Y, nastavení průhledností
                        XmlNode nX = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "X", null);
                        // Each value becomes the text of its own child element, formatted with
                        // ToString under the current culture. For example, a bool is stored as
                        // True or False, which bool.Parse in NactiNastaveni accepts.
                        nX.InnerText = Nastaveni.PoziceX.ToString();
                        uzelElement2.AppendChild(nX);
                        XmlNode nY = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "Y", null);
                        nY.InnerText = Nastaveni.PoziceY.ToString();
                        uzelElement2.AppendChild(nY);
                        XmlNode nTP = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "Transparency", null);
                        // NactiNastaveni reads the transparency back with double.Parse, so its
                        // decimal separator follows the current culture. For example, 0.85 is
                        // written as 0,85 under a Czech locale and is parsed back under that same
                        // locale.
                        nTP.InnerText = Nastaveni.PruhlednostPozadi.ToString();
                        uzelElement2.AppendChild(nTP);
                        XmlNode nTPJP = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "BackgroundTransparencyOnly", null);
                        nTPJP.InnerText = Nastaveni.PruhlednostJenPozadi.ToString();
                        uzelElement2.AppendChild(nTPJP);
                        // barva textu
                        XmlNode nP = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "TextColor", null);
                        // The text color is stored as the string in Pismo without conversion and
                        // is read back the same way.
                        nP.InnerText = Nastaveni.Pismo;
                        uzelElement2.AppendChild(nP);
                        // barva pozadí
                        XmlNode nBP = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "BackgroundColor", null);
                        // The background color is written with ToString and read back with
                        // int.Parse, so the file holds the integer's decimal digits. For example,
                        // a value of 255 is written as 255.
                        nBP.InnerText = Nastaveni.BarvaPozadiHexa.ToString();
                        uzelElement2.AppendChild(nBP);
                        // start locked
                        XmlNode nSL = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "StartLocked", null);
                        nSL.InnerText = Nastaveni.StartLocked.ToString();
                        uzelElement2.AppendChild(nSL);
                        // net name or description
                        XmlNode nNN = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "NetNameOrDescription", null);
                        nNN.InnerText = Nastaveni.NetNameOrDescription.ToString();
                        uzelElement2.AppendChild(nNN);
                        // GPU AMD index
                        XmlNode nGAI = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "GpuAmdIndex", null);
                        // NactiNastaveni reads both GPU AMD settings inside their own try blocks,
                        // so a file without them still loads and the current values stay.
                        nGAI.InnerText = Nastaveni.CitacGPU_AMD_MonitoredIndex.ToString();
                        uzelElement2.AppendChild(nGAI);
                        // GPU AMD auto
                        XmlNode nGAA = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "GpuAmdAutomaticMode", null);
                        nGAA.InnerText = Nastaveni.CitacGPU_AMD_AutomaticMode.ToString();
                        uzelElement2.AppendChild(nGAA);


                        // přidáme uzel PerformanceCounters
                        uzelElementNull.AppendChild(xmlSouborVystup.CreateElement("PerformanceCounters"));
                        // The // XPath searches the whole document from the root, so it finds the
                        // element just appended because the document holds one PerformanceCounters
                        // element. The same holds for the other sections.
                        uzelElement3 = uzelElementNull.SelectSingleNode("//PerformanceCounters");

                        // vložíme nastavení modulů
                        XmlNode xnPCN = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "PCName", null);
                        // Each module flag below is a bool written as True or False.
                        // NactiNastaveni treats all of them as required except
                        // HideDisconnectedHdd, GPU and Benchmark.
                        xnPCN.InnerText = Nastaveni.CitacJmenoPC.ToString();
                        uzelElement3.AppendChild(xnPCN);
                        XmlNode nPUT = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "PowerUpTime", null);
                        nPUT.InnerText = Nastaveni.CitacPowerUptime.ToString();
                        uzelElement3.AppendChild(nPUT);
                        XmlNode nC_U = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "CpuUsage", null);
                        nC_U.InnerText = Nastaveni.CitacCpuUsage.ToString();
                        uzelElement3.AppendChild(nC_U);
                        XmlNode nCpuTF = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "CpuFrequencyTotal", null);
                        nCpuTF.InnerText = Nastaveni.CitacCpuFrequencyTotal.ToString();
                        uzelElement3.AppendChild(nCpuTF);
                        XmlNode nM = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "Memory", null);
                        nM.InnerText = Nastaveni.CitacMemory.ToString();
                        uzelElement3.AppendChild(nM);
                        // Reusing nM is sound because each CreateNode returns a new node, and that
                        // node stays in the tree after AppendChild.
                        nM = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "HddUsageSimple", null);
                        nM.InnerText = Nastaveni.CitacHddUsageSimple.ToString();
                        uzelElement3.AppendChild(nM);
                        nM = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "HddActivityCounter", null);
                        nM.InnerText = Nastaveni.CitacHddActivity.ToString();
                        uzelElement3.AppendChild(nM);
                        // skrývat odpojené hdd
                        XmlNode nHHD = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "HideDisconnectedHdd", null);
                        nHHD.InnerText = Nastaveni.CitacHDDhideDisconnected.ToString();
                        uzelElement3.AppendChild(nHHD);
                        // Lan Simple
                        nM = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "LanSimple", null);
                        nM.InnerText = Nastaveni.CitacLanSimple.ToString();
                        uzelElement3.AppendChild(nM);
                        // Battery
                        nM = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "Battery", null);
                        nM.InnerText = Nastaveni.CitacBattery.ToString();
                        uzelElement3.AppendChild(nM);
                        // simple backup module
                        nM = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "SimpleBackupModule", null);
                        nM.InnerText = Nastaveni.CitacSimpleBackup.ToString();
                        uzelElement3.AppendChild(nM);
                        // gpu
                        nM = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "GPU", null);
                        nM.InnerText = Nastaveni.CitacGPU.ToString();
                        uzelElement3.AppendChild(nM);
                        // benchmark
                        nM = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "Benchmark", null);
                        nM.InnerText = Nastaveni.ControlBenchmark.ToString();
                        uzelElement3.AppendChild(nM);
                       

                        // přidáme uzel SimpleBackup
                        uzelElementNull.AppendChild(xmlSouborVystup.CreateElement("SimpleBackup"));
                        uzelElement4 = uzelElementNull.SelectSingleNode("//SimpleBackup");
                        // vložíme do SimpleBackup
                        XmlNode nSBapac = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "AutoBackup", null);
                        nSBapac.InnerText = Nastaveni.SBplanovaneZalohovaniAktivace.ToString();
                        uzelElement4.AppendChild(nSBapac);
                        XmlNode nSBCS = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "ChunkSize", null);
                        // ChunkSize is an integer that is read back with int.Parse. Neither method
                        // checks its range.
                        nSBCS.InnerText = Nastaveni.SBchunkSize.ToString();
                        uzelElement4.AppendChild(nSBCS);
                        XmlNode nSBP = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "Path", null);
                        // Paths are stored as element text. XmlDocument escapes characters such as
                        // & and < when saving and unescapes them again on load.
                        nSBP.InnerText = Nastaveni.SBlocalCesta;
                        uzelElement4.AppendChild(nSBP);
                        // cesta 2
                        XmlNode nSBP2 = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "ReplicationPath", null);
                        nSBP2.InnerText = Nastaveni.SBlocalCesta2;
                        uzelElement4.AppendChild(nSBP2);
                        XmlNode nSBA = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "AutoBackup", null);
                        nSBA.InnerText = Nastaveni.SBplanovaneZalohovaniAktivace.ToString();
                        uzelElement4.AppendChild(nSBA);
                        XmlNode nSBNM = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "Name", null);
                        nSBNM.InnerText = Nastaveni.SBlocalNazev;
                        uzelElement4.AppendChild(nSBNM);
                        XmlNode nSBH = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "Hour", null);
                        // The hour and minute of the scheduled backup are stored as separate
                        // integers with no range check, so a value such as 24 or 60 would be saved
                        // and loaded as is.
                        nSBH.InnerText = Nastaveni.SBplanovaniHodiny.ToString();
                        uzelElement4.AppendChild(nSBH);
                        XmlNode nSBMin = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "Minute", null);
                        nSBMin.InnerText = Nastaveni.SBplanovaniMinuty.ToString();
                        uzelElement4.AppendChild(nSBMin);
                        XmlNode nSBr = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "Replication", null);
                        nSBr.InnerText = Nastaveni.SBreplikace.ToString();
                        uzelElement4.AppendChild(nSBr);
                        XmlNode nSBs = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "KeepHistory", null);
                        nSBs.InnerText = Nastaveni.SBzachovavatStareVerze.ToString();
                        uzelElement4.AppendChild(nSBs);


                        // přidáme uzel NetworkAdaptersSimple
                        uzelElementNull.AppendChild(xmlSouborVystup.CreateElement("NetworkAdaptersSimple"));
                        // The three list sections hold one element per checked item. After a load,
                        // each list therefore contains only the entries that were checked at save
                        // time.
                        uzelElement5 = uzelElementNull.SelectSingleNode("//NetworkAdaptersSimple");
                        // zapíšeme celý list adaptérů
                        foreach (MyCheckedListItem prvek in Nastaveni.CitacLanAdapterySimple)
                        {
                            // Only items whose IsChecked equals true are written. An empty list,
                            // or one with every item unchecked, gives an empty section element.
                            if (prvek.IsChecked == true)
                            {
                                XmlNode xn = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "Adapter", null);
                                // Only Content, the item's text, is stored; no other state of the
                                // item is written.
                                xn.InnerText = prvek.Content;
                                uzelElement5.AppendChild(xn);
                            }
                        }


                        // přidáme uzel HddSimple
                        uzelElementNull.AppendChild(xmlSouborVystup.CreateElement("HddSimple"));
                        // CitacHddDisky and CitacHddDiskyActivity both use Disk elements and are
                        // told apart only by their parent section.
                        uzelElement6 = uzelElementNull.SelectSingleNode("//HddSimple");
                        // zapíšeme celý list hdd disků
                        foreach (MyCheckedListItem prvek in Nastaveni.CitacHddDisky)
                        {
                            if (prvek.IsChecked == true)
                            {
                                XmlNode xn = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "Disk", null);
                                xn.InnerText = prvek.Content;
                                uzelElement6.AppendChild(xn);
                            }
                        }


                        // přidáme uzel HddActivity
                        uzelElementNull.AppendChild(xmlSouborVystup.CreateElement("HddActivity"));
                        uzelElement7 = uzelElementNull.SelectSingleNode("//HddActivity");
                        // zapíšeme celý list hdd disků
                        foreach (MyCheckedListItem prvek in Nastaveni.CitacHddDiskyActivity)
                        {
                            if (prvek.IsChecked == true)
                            {
                                XmlNode xn = xmlSouborVystup.CreateNode(System.Xml.XmlNodeType.Element, "Disk", null);
                                xn.InnerText = prvek.Content;
                                uzelElement7.AppendChild(xn);
                            }
                        }
                        // Save writes the declaration and all sections through the UTF-8 writer,
                        // which matches the encoding named in the declaration.
                        xmlSouborVystup.Save(w);
                    }
                // This line is reached only after the using blocks have disposed the writer and
                // the stream, so an error while flushing to disk still ends in false.
                return true;
            }
            catch
            { return false; }
        }

        /// <summary>
        /// Načte konfigurační xml soubor programu, pokud takový existuje.
        /// </summary>
        /// <returns>Vrací true pokud se nastavení načetlo, false pokud došlo k chybě.</returns>
        public bool NactiNastaveni()
        {
            // nejdříve načteme XML soubor
            // deklarace xml souboru
            XmlDocument xmlSouborVstup;
            
            // Any exception below ends the load with false. The causes are a missing file,
            // malformed XML, a missing required element (SelectSingleNode returns null and
            // InnerText throws) or text that fails to parse. Values assigned before the failing
            // one stay in Nastaveni, so a failed load can leave the settings partly updated.
            try
            {
                xmlSouborVstup = new XmlDocument();
                // FileMode.Open throws when the file does not exist, for example before any save
                // has created it. That gives false and leaves every setting at its current value.
                using (FileStream myFS = new FileStream(Nastaveni.CestaSpustenehoSouboru + '\\' + Nastaveni.KonfiguracniSoubor, FileMode.Open, FileAccess.Read))
                    using (XmlTextReader r = new XmlTextReader(myFS))
                    {
                        // With DTD processing prohibited, a DOCTYPE in the file raises an
                        // exception, which the catch turns into false. The null resolver keeps the
                        // reader from fetching any external resource.
                        r.DtdProcessing = DtdProcessing.Prohibit;
                        r.XmlResolver = null;
                        xmlSouborVstup.Load(r);
                    }

                // InnerText je text uvnitř uzlu
                Nastaveni.PoziceX = int.Parse(xmlSouborVstup.SelectSingleNode("Settings/Program/X").InnerText);
                // Paths such as Settings/Program/Y are relative to the document node, so they
                // match the root that UlozNastaveni writes. int.Parse uses the current culture, as
                // the ToString in the writer did.
                Nastaveni.PoziceY = int.Parse(xmlSouborVstup.SelectSingleNode("Settings/Program/Y").InnerText);
                Nastaveni.PruhlednostPozadi = double.Parse(xmlSouborVstup.SelectSingleNode("Settings/Program/Transparency").InnerText);
                // bool.Parse ignores case and surrounding white space, so True, true and False all
                // parse; any other text throws.
                Nastaveni.PruhlednostJenPozadi = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/Program/BackgroundTransparencyOnly").InnerText);
                Nastaveni.Pismo = xmlSouborVstup.SelectSingleNode("Settings/Program/TextColor").InnerText;
                Nastaveni.StartLocked = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/Program/StartLocked").InnerText);
                Nastaveni.NetNameOrDescription = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/Program/NetNameOrDescription").InnerText);
                // Settings inside their own try blocks are optional. When the element is missing
                // or its text fails to parse, the exception is swallowed and the value already in
                // Nastaveni is kept.
                try
                {
                    Nastaveni.CitacGPU_AMD_MonitoredIndex = int.Parse(xmlSouborVstup.SelectSingleNode("Settings/Program/GpuAmdIndex").InnerText);
                }
                catch { }
                try
                {
                    Nastaveni.CitacGPU_AMD_AutomaticMode = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/Program/GpuAmdAutomaticMode").InnerText);
                }
                catch { }
                // BackgroundColor is optional too: an absent or invalid element leaves the current
                // color unchanged.
                try
                { Nastaveni.BarvaPozadiHexa = int.Parse(xmlSouborVstup.SelectSingleNode("Settings/Program/BackgroundColor").InnerText); }
                catch { }

                // SimpleBackup
                Nastaveni.SBplanovaneZalohovaniAktivace = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/SimpleBackup/AutoBackup").InnerText);
                // The SimpleBackup values are required. The order of reading does not change the
                // result, because every path starts from the root.
                Nastaveni.SBchunkSize = int.Parse(xmlSouborVstup.SelectSingleNode("Settings/SimpleBackup/ChunkSize").InnerText);
                Nastaveni.SBlocalCesta = xmlSouborVstup.SelectSingleNode("Settings/SimpleBackup/Path").InnerText;
                Nastaveni.SBlocalCesta2 = xmlSouborVstup.SelectSingleNode("Settings/SimpleBackup/ReplicationPath").InnerText;
                Nastaveni.SBlocalNazev = xmlSouborVstup.SelectSingleNode("Settings/SimpleBackup/Name").InnerText;
                Nastaveni.SBplanovaniHodiny = int.Parse(xmlSouborVstup.SelectSingleNode("Settings/SimpleBackup/Hour").InnerText);
                Nastaveni.SBplanovaniMinuty = int.Parse(xmlSouborVstup.SelectSingleNode("Settings/SimpleBackup/Minute").InnerText);
                Nastaveni.SBreplikace = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/SimpleBackup/Replication").InnerText);
                Nastaveni.SBzachovavatStareVerze = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/SimpleBackup/KeepHistory").InnerText);

                // Moduly
                Nastaveni.CitacJmenoPC = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/PerformanceCounters/PCName").InnerText);
                Nastaveni.CitacPowerUptime = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/PerformanceCounters/PowerUpTime").InnerText);
                Nastaveni.CitacCpuUsage = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/PerformanceCounters/CpuUsage").InnerText);
                Nastaveni.CitacCpuFrequencyTotal = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/PerformanceCounters/CpuFrequencyTotal").InnerText);
                Nastaveni.CitacMemory = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/PerformanceCounters/Memory").InnerText);
                Nastaveni.CitacHddUsageSimple = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/PerformanceCounters/HddUsageSimple").InnerText);
                Nastaveni.CitacHddActivity = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/PerformanceCounters/HddActivityCounter").InnerText);
                Nastaveni.CitacLanSimple = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/PerformanceCounters/LanSimple").InnerText);
                Nastaveni.CitacBattery = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/PerformanceCounters/Battery").InnerText);
                Nastaveni.CitacSimpleBackup = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/PerformanceCounters/SimpleBackupModule").InnerText);
                // gpu
                try
                {
                    // GPU and Benchmark share one try block, so if GPU is missing or invalid,
                    // Benchmark is not read either, even when it is present.
                    Nastaveni.CitacGPU = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/PerformanceCounters/GPU").InnerText);
                    Nastaveni.ControlBenchmark = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/PerformanceCounters/Benchmark").InnerText);
                }
                catch { }

                // odpojené hdd
                try { Nastaveni.CitacHDDhideDisconnected = bool.Parse(xmlSouborVstup.SelectSingleNode("Settings/PerformanceCounters/HideDisconnectedHdd").InnerText); }
                catch { }

                // Nastaveni.CitacLanAdapterySimple - smazat, přidat 
                Nastaveni.CitacLanAdapterySimple.RemoveRange(0, Nastaveni.CitacLanAdapterySimple.Count);
                // The list is cleared only after every required value above has loaded, so a
                // failed load leaves it unchanged. SelectNodes returns an empty set when the
                // section is absent, so a file without it empties the list without an error.
                foreach (XmlNode xn in xmlSouborVstup.SelectNodes("Settings/NetworkAdaptersSimple/Adapter"))
                {
                    // Every loaded item is marked checked, which matches UlozNastaveni writing
                    // only checked items. Each element becomes one item in file order, so a
                    // duplicate in the file becomes a duplicate item.
                    Nastaveni.CitacLanAdapterySimple.Add(new MyCheckedListItem(xn.InnerText, true));
                }

                // The HddSimple disks follow the same clear-and-refill pattern as the adapters.
                Nastaveni.CitacHddDisky.RemoveRange(0, Nastaveni.CitacHddDisky.Count);
                foreach (XmlNode xn in xmlSouborVstup.SelectNodes("Settings/HddSimple/Disk"))
                {
                    Nastaveni.CitacHddDisky.Add(new MyCheckedListItem(xn.InnerText, true));
                }

                Nastaveni.CitacHddDiskyActivity.RemoveRange(0, Nastaveni.CitacHddDiskyActivity.Count);
                // Disk elements are looked up under HddActivity only, so the same disk name may
                // appear both here and in HddSimple.
                foreach (XmlNode xn in xmlSouborVstup.SelectNodes("Settings/HddActivity/Disk"))
                {
                    Nastaveni.CitacHddDiskyActivity.Add(new MyCheckedListItem(xn.InnerText, true));
                }
                // True means the file was read and every required value parsed. Any optional value
                // that failed was kept at its previous value without notice.
                return true;
            }
            catch
            { return false; }
        }
    }
}
