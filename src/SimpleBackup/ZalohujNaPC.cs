/*
 * Backs up the files chosen in an XML selection file into a ZIP package on a local path, writes an
 * XML index beside it and can copy both to a second path. Zalohuj only starts ZalohujVlakno on a
 * worker thread. That thread lists the files through SynchZXML, which takes its step size from the
 * counting pass in SynchZXMLPocet, then Komprimuj stores each file as a numbered part and
 * VytvorBodObnoveni maps those numbers to paths. The path fields set at the start of a run are
 * read by the later steps. Progress lives in PomocneProcent on a 0–1000 scale and is pushed out by
 * a 500 ms timer, and Storno aborts the worker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.IO.Packaging;

namespace SystemMonitorII.SimpleBackup
{
    /// <summary>
    /// Třída zajiští zálohování dat na místní uloziš (NAS, USB, lokální disk).
    /// </summary>
    public class ZalohujNaPC: Komunikace
    {
        #region Lokální proměnné
        /// <summary>
        /// Uchová název aktuáního balíčku
        /// </summary>
        string nazevZalohy = "";
        /// <summary>
        /// Uchovává cestu XML souborů (primární)
        /// </summary>
        string xmlFile = "";
        /// <summary>
        /// Uchovává cestu ZIP souborů (primární)
        /// </summary>
        string zipFile = "";
        /// <summary>
        /// Uchovává cestu XML souborů (sekundární)
        /// </summary>
        string xmlFileBackup = "";
        /// <summary>
        /// Uchovává cestu ZIP souborů (sekundární)
        /// </summary>
        string zipFileBackup = "";
        #endregion
        #region Metody
        /// <summary>
        /// Metoda zajistí asynchroní zálohování dat na místní disk
        /// (NAS) v adresářích definovaných v nastavení.
        /// </summary>
        /// <returns>Vrací true v případě, že se operace povedla dokončit</returns>
        public bool Zalohuj()
        {
            // Returns true as soon as the worker is started; the real outcome arrives later
            // through the Informuj calls, the error flag and konec, never through this value.
            InformujText("Running file backup procedure to local storage");
            InformujLogText("Running file backup procedure to local storage");

            //VLÁKNOVÁNÍ
            pracovniVlakno = new System.Threading.Thread(ZalohujVlakno);
            // Storno aborts whichever thread this field last received.
            pracovniVlakno.Start();

            return true;
        }
        /// <summary>
        /// Pomocná metoda pro zajiští vláknového zpracování zálohování
        /// </summary>
        void ZalohujVlakno()
        {
            // Declared outside the try so that a failed run stops it too.
            System.Threading.Timer t = null;
            // Anything thrown outside the inner catches, such as a missing selection file or a bad
            // path, ends in the catch below, which reports the run as failed and still sets konec.
            try
            {
                nazevZalohy = Nastaveni.SBlocalNazev; //načteme název ze stastavení
                // Without history the name is fixed, so each run deletes and replaces the previous
                // backup files. With history the date prefix has no zero padding, and two runs on
                // the same day share a name, so the later run replaces the earlier one.
                if (Nastaveni.SBzachovavatStareVerze)//generuje název v případě, že je udržovaní historie zapnuto.
                {
                    nazevZalohy = DateTime.Now.Year.ToString() + "-" + DateTime.Now.Month.ToString() + "-" + DateTime.Now.Day.ToString() + "_" + Nastaveni.SBlocalNazev;
                }
                // The primary and secondary files share one base name; the secondary pair is only
                // touched during replication.
                xmlFile = Nastaveni.SBlocalCesta + @"\" + nazevZalohy + ".xml";
                zipFile = Nastaveni.SBlocalCesta + @"\" + nazevZalohy + ".zip";
                xmlFileBackup = Nastaveni.SBlocalCesta2 + @"\" + nazevZalohy + ".xml";
                zipFileBackup = Nastaveni.SBlocalCesta2 + @"\" + nazevZalohy + ".zip";

                InformujText("Loading files for synchronization");
                InformujLogText("Loading files for synchronization");
                XmlDocument doc = new XmlDocument();
                // The selection file is looked up next to the executable, so
                // CestaSpustenehoSouboru must already be set; a missing or malformed file throws
                // here, before the timer exists.
                doc.Load(Nastaveni.CestaSpustenehoSouboru + "\\" + Nastaveni.SBkonfiguraceZalohy);//načteme XML soubor, který určuje jaké soubory zálohovat
                System.Threading.TimerCallback tcb = new System.Threading.TimerCallback(casovacTick);
                // Fires at once and then every 500 ms to push progress to the GUI while the lists
                // are built and compressed; it is disposed on both paths.
                t = new System.Threading.Timer(tcb, null, 0, 500);
                // Listing reads the size, the times and a checksum of each file, which is why the
                // timer is already running; SynchZXML leaves progress at zero when it returns.
                List<SYNCH_DATA> clientObjekty = this.SynchZXML(doc);//získáme z XML jaké soubory máme zálohovat
                InformujLogText("Files to compress: " + clientObjekty.Count);

                InformujText("Compressing data");
                // Replication runs only when compression returned true; a false result still
                // reaches "complete" handling below without the success text, flagged as an error.
                bool zkomprimovano = Komprimuj(clientObjekty);
                if (zkomprimovano) //provedeme kompresi do ZIP archivu
                {
                    #region Replikace -> kopírování
                    // A missing secondary folder skips replication without any message, and the
                    // run still counts as successful.
                    if (Nastaveni.SBreplikace && Directory.Exists(Nastaveni.SBlocalCesta2))
                    {
                        try
                        {
                            InformujText("Backup replication");
                            InformujLogText("Backup replication");
                            // The old copies are removed first because the destination streams
                            // below open with OpenOrCreate, which does not truncate; a new file
                            // shorter than the old one would otherwise keep the old file's
                            // trailing bytes.
                            if (File.Exists(xmlFileBackup))
                                File.Delete(xmlFileBackup);

                            if (File.Exists(zipFileBackup))
                                File.Delete(zipFileBackup);

                            // The sizes come from the primary files just written, so both copies
                            // share one progress run.
                            FileInfo zip = new FileInfo(zipFile);
                            FileInfo xml = new FileInfo(xmlFile);
                            Int64 celkDoKopie = zip.Length + xml.Length;
                            // Progress is on a 0–1000 scale, one step per chunk; e.g. 10 MB total
                            // with 1 MB chunks gives 1000/10 = 100 per chunk. The division is in
                            // floating point, so a total below one chunk still gives a finite step.
                            double procAdd = Math.Round((1000.0 / (celkDoKopie / (double)Nastaveni.SBchunkSize)), 10);
                            // Progress is reset so that replication shows its own run from 0 to
                            // 1000, separate from the index step.
                            PomocneProcent = 0.0;

                            // The index is copied before the archive. Each chunk read adds
                            // procAdd, so a partial last chunk still counts as a full step and the
                            // sum can drift from 1000, which is why it is set to 1000 after both
                            // copies.
                            using (FileStream source = new FileStream(xmlFile, FileMode.Open, FileAccess.Read))
                            {
                                using (FileStream destination = new FileStream(xmlFileBackup, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                                {
                                    // The buffer has to match the chunk size used for procAdd, or
                                    // the steps no longer add up to about 1000.
                                    byte[] buffer = new byte[Nastaveni.SBchunkSize];
                                    int bytesRead;
                                    while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0)
                                    {
                                        destination.Write(buffer, 0, bytesRead);
                                        PomocneProcent += procAdd;
                                    }
                                    destination.Flush();
                                    InformujLogText("Restore point successfully replicated");
                                }
                            }

                            using (FileStream source = new FileStream(zipFile, FileMode.Open, FileAccess.Read))
                            {
                                using (FileStream destination = new FileStream(zipFileBackup, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                                {
                                    byte[] buffer = new byte[Nastaveni.SBchunkSize];
                                    int bytesRead;
                                    while ((bytesRead = source.Read(buffer, 0, buffer.Length)) > 0)
                                    {
                                        destination.Write(buffer, 0, bytesRead);
                                        PomocneProcent += procAdd;
                                    }
                                    destination.Flush();
                                    InformujLogText("Backup successfully replicated");
                                }
                            }

                            PomocneProcent = 1000.0;
                            InformujProcenta();
                        }
                        catch
                        {
                            // A copy failure, such as a locked file on the second path, is only
                            // logged. zkomprimovano stays true, so the run ends without the error
                            // flag and may leave a partial secondary copy.
                            InformujDetailText("Replication failed");
                            InformujLogText("Replication failed");
                        }
                    }
                    #endregion 
                    // This message is shown only after successful compression, whether or not
                    // replication ran or succeeded.
                    InformujText("Backup complete");
                }
                // The periodic reports are stopped before konec is set and the last progress is
                // sent.
                t.Dispose();
                // The error flag is the inverse of the compression result, so a false from
                // Komprimuj, including one caused by a failed index, marks the run as failed.
                InformujChybovaZprava(!zkomprimovano);
                konec = true;
                InformujProcenta();
            }
            catch (Exception ex)
            {
                // t is still null when the failure came before the timer was created, for example
                // while loading the selection file.
                if (t != null)
                {
                    t.Dispose();
                }
                // Failure is reported in the same order as a normal end (error flag, then konec,
                // then progress), followed by the message text.
                InformujChybovaZprava(true);
                konec = true;
                InformujProcenta();
                InformujText("Backup failed - " + ex.Message);
                InformujLogText("Backup failed - " + ex.Message);
                // Clears the detail line, which may still show the last file path.
                InformujDetailText("");
            }
        }
        /// <summary>
        /// Metoda na základě vstupních dat provede vlastní kompresní operaci spakování dat a zajiští jejich připravu na dalí operace.
        /// </summary>
        /// <param name="vstup">Seznam souborů ke zpracování</param>
        /// <returns>Vrací true v případě, úspěšného zpracování, jinak false.</returns>
        bool Komprimuj(List<SYNCH_DATA> vstup)
        {
            // navrat collects the files that will appear in the index: every compressed file plus
            // every zero-length one. Files that fail to open or read are left out.
            List<SYNCH_DATA> navrat = new List<SYNCH_DATA>();

            // Both primary files are deleted before the archive opens, because Package.Open with
            // OpenOrCreate would otherwise open the previous archive, which already holds parts
            // with the same numbered names.
            InformujLogText("Removing the old backup");
            InformujDetailText("Removing the old backup");
            //Odstraníme původní soubory synchronizace pokud existuji
            if (File.Exists(xmlFile))
                File.Delete(xmlFile);
            if (File.Exists(zipFile))
                File.Delete(zipFile);

            foreach (SYNCH_DATA sd in vstup)
            {
                // dataTotal and filesTotal cover every listed file, including empty ones and ones
                // that later fail; dataTotal is added to here, not reset.
                dataTotal += sd.Velikost;
            }
            filesTotal = vstup.Count();

            InformujLogText("Compressing data");
            try
            {
                //zahájíme kompresi dat
                using (Package package = Package.Open(zipFile, FileMode.OpenOrCreate, FileAccess.ReadWrite))
                {
                    // i is the position in the input list, not a count of stored parts, and it
                    // also advances for empty and failed files. With three files where the second
                    // is empty, the archive holds 0.dat and 2.dat, and the empty file's index
                    // entry has ID 1 with no part.
                    Int64 i = 0;
                    //v cyklu přes všechny vybrané soubory
                    foreach (SYNCH_DATA sd in vstup)
                    {
                        // The ID is assigned before the copy is tried, so a failed file also gets
                        // one but is not passed on to the index.
                        sd.IdData = i;//přenastavíme ID souboru v seznamu přístupné po úspěšné kompresi
                        // A zero-length file gets no part; only its index entry records it.
                        if (sd.Velikost > 0)//pokud není soubor empty
                        {
                            InformujDetailText(sd.Cesta);
                            // Each part is named only by the list position plus .dat, with an
                            // empty content type and maximum compression, so the original name and
                            // path exist only in the index. A file that cannot be opened or read
                            // is logged and skipped, and the loop goes on.
                            try
                            {
                                //otevřeme soubor ke čtení
                                using (FileStream fs = new FileStream(sd.Cesta, FileMode.Open, FileAccess.Read))
                                {
                                    //vytvořím URI - jméno souboru v archivu
                                    Uri partUriFile = PackUriHelper.CreatePartUri(new Uri(i.ToString() + ".dat", UriKind.Relative));
                                    //dle URI vytvořím místo pro soubor v archivu
                                    PackagePart PackagePartFiles = package.CreatePart(partUriFile, "", CompressionOption.Maximum);
                                    //informace o umístění v archivu zapíšu
                                    using (Stream destination = PackagePartFiles.GetStream())
                                    {
                                        //nastavení kompresní úrovně
                                        byte[] buffer = new byte[Nastaveni.SBchunkSize];
                                        // Copies in SBchunkSize chunks; dataPassed counts the
                                        // uncompressed bytes read from the source, the same unit
                                        // as dataTotal.
                                        int bytesRead = 0;
                                        while ((bytesRead = fs.Read(buffer, 0, buffer.Length)) > 0)
                                        {
                                            destination.Write(buffer, 0, bytesRead);
                                            dataPassed += bytesRead;
                                        }
                                    }
                                }
                                // The file is added only after its part stream has closed without
                                // error.
                                navrat.Add(sd);

                            }
                            catch (Exception ex)
                            {
                                // A part that failed partway can remain in the package while its
                                // file is missing from the index.
                                InformujLogText("¨Data compression failed - " + ex.Message);
                            }
                        }
                        else
                        {
                            navrat.Add(sd);
                        }
                        i++;
                    }
                }
                InformujDetailText("Creating a restore point");
                InformujLogText("Creating a restore point");
                // The index is built only after the package is closed; without it the archive
                // cannot be restored, so a failed index fails the backup.
                if (!VytvorBodObnoveni(navrat))
                {
                    // The ZIP stays on disk when the index fails, but the run is reported as
                    // failed.
                    return false;
                }
                InformujProcenta();
                InformujLogText("Backup complete");
                // The successful count includes the empty files; the unsuccessful count is the
                // number of listed files that were left out.
                InformujDetailText("successfully " + navrat.Count + ", unsuccessfully " + (vstup.Count - navrat.Count).ToString());
                InformujLogText("successfully " + navrat.Count + ", unsuccessfully " + (vstup.Count - navrat.Count).ToString());

                return true;

            }
            catch (Exception ex)
            {
                // Reached when the package itself cannot be opened or written, for example when
                // the backup folder is missing; the caller then sets the error flag.
                InformujText("Backup failed - " + ex.Message);
                InformujLogText("Backup failed - " + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Metoda provede vytvoření bodu obnovy (vstup představuje seznam úspěšně zkomprimovaných souborů)
        /// </summary>
        /// <param name="vstupni_data">Seznam souborů nacházejícící se v ZIP archivu</param>
        /// <returns>Vrací true při úspěšném vytvoření bodu obnovy nebo false</returns>
        bool VytvorBodObnoveni(List<SYNCH_DATA> vstupni_data)
        {
            // Builds the index as a tree under a root element named after the machine: one Folder
            // element per path level, each with the cumulative Path, and one File element with
            // nine attributes per stored file, whose ID names its ID.dat part. An empty skeleton
            // is written and reloaded first so that the saved document keeps the declaration
            // written there.
            try
            {
                //proměnné
                string path = xmlFile;

                //Pokud soubor neexistuje, vytvoříme ho
                StreamWriter sw = new StreamWriter(path);
                // The header names the system ANSI code page, and doc.Save below writes the index in
                // the encoding it declares, so non-ASCII paths must round-trip through that.
                sw.WriteLine("<?xml version=\"1.0\" encoding=\"" + System.Text.Encoding.Default.WebName + "\"?>");
                // The root element is named after the machine, encoded as an XML name so that a
                // name such as one beginning with a digit still loads below.
                sw.WriteLine("<" + XmlConvert.EncodeName(Environment.MachineName) + ">");
                // The root closes at once; all content is added through the DOM below.
                sw.WriteLine("</" + XmlConvert.EncodeName(Environment.MachineName) + ">");
                sw.Flush();
                sw.Close();

                XmlDocument doc = new XmlDocument();
                doc.Load(path);

                // Paths are split on backslashes only.
                string[] separator = { "\\" };

                // There is one step per file, 1000 divided by the count and rounded to three
                // places, so three files give 333.333 each. An empty list adds no steps because
                // the loop body never runs.
                double krok = Math.Round((1000.0 / vstupni_data.Count), 3);
                foreach (SYNCH_DATA sd in vstupni_data)
                {
                    // For C:\Data\a.txt this gives C:\Data, the Path of the Folder that would hold
                    // the file.
                    String m_str = new FileInfo(sd.Cesta).DirectoryName;
                    //nalezneme konkrétní složku
                    XmlNode node = doc.SelectSingleNode("//Folder[@Path=" + XPathLiteral(m_str) + "]");
                    // This is the fast path: a Folder with exactly this path already exists
                    // somewhere in the document from an earlier file in the same directory, so the
                    // File element is appended to it directly.
                    if (node != null)
                    {
                        // The attribute names, including Lenght, are written as they stand, and
                        // the two times use DateTime.ToString(), so they follow the current
                        // culture's format.
                        XmlNode atrNode = doc.CreateNode(XmlNodeType.Element, "File", null);
                        XmlAttribute xmlaIsFile = doc.CreateAttribute("IsFile");
                        xmlaIsFile.Value = "True";
                        atrNode.Attributes.Append(xmlaIsFile);
                        XmlAttribute xmlaPath = doc.CreateAttribute("Path");
                        xmlaPath.Value = sd.Cesta;
                        atrNode.Attributes.Append(xmlaPath);
                        XmlAttribute xmlaName = doc.CreateAttribute("Name");
                        xmlaName.Value = sd.Jmeno;
                        atrNode.Attributes.Append(xmlaName);
                        XmlAttribute xmlaType = doc.CreateAttribute("Type");
                        xmlaType.Value = sd.Typ;
                        atrNode.Attributes.Append(xmlaType);
                        XmlAttribute xmlaLenght = doc.CreateAttribute("Lenght");
                        xmlaLenght.Value = sd.Velikost.ToString();
                        atrNode.Attributes.Append(xmlaLenght);
                        XmlAttribute xmlaCRC = doc.CreateAttribute("CRC");
                        xmlaCRC.Value = sd.Crc;
                        atrNode.Attributes.Append(xmlaCRC);
                        XmlAttribute xmlaId = doc.CreateAttribute("ID");
                        xmlaId.Value = sd.IdData.ToString();
                        atrNode.Attributes.Append(xmlaId);
                        XmlAttribute xmlaCas = doc.CreateAttribute("CreationTime");
                        xmlaCas.Value = sd.CasVytvoreni.ToString();
                        atrNode.Attributes.Append(xmlaCas);
                        XmlAttribute xmlaCasL = doc.CreateAttribute("LastWriteTime");
                        xmlaCasL.Value = sd.CasZmeny.ToString();
                        atrNode.Attributes.Append(xmlaCasL);
                        node.AppendChild(atrNode);
                    }
                    else
                    {
                        // The slow path builds the folder chain from the top. Empty pieces are
                        // dropped, so C:\Data\a.txt gives C:, Data and a.txt, and \\host\share\f
                        // gives host, share and f; the first piece becomes the top Folder's Path
                        // and Name.
                        String m_string = sd.Cesta;
                        string[] split = m_string.Split(separator, StringSplitOptions.RemoveEmptyEntries);
                        String m_pom = split[0];
                        // The encoded machine name, used as a relative XPath from the document,
                        // selects the root element, under which the top folders go.
                        XmlNode vysledek = doc.SelectSingleNode(XmlConvert.EncodeName(Environment.MachineName));
                        try
                        {
                            // The top Folder is created once per document, and the select after it
                            // finds that Folder whether it was just added or already there.
                            if (doc.SelectNodes("//Folder[@Path=" + XPathLiteral(m_pom) + "]").Count == 0)
                            {
                                XmlNode atrNode = doc.CreateNode(XmlNodeType.Element, "Folder", null);
                                XmlAttribute xmlaIsFile = doc.CreateAttribute("IsFile");
                                xmlaIsFile.Value = "False";
                                atrNode.Attributes.Append(xmlaIsFile);
                                XmlAttribute xmlaPath = doc.CreateAttribute("Path");
                                xmlaPath.Value = m_pom;
                                atrNode.Attributes.Append(xmlaPath);
                                XmlAttribute xmlaName = doc.CreateAttribute("Name");
                                xmlaName.Value = split[0];
                                atrNode.Attributes.Append(xmlaName);
                                vysledek.AppendChild(atrNode);
                            }
                            // If anything in this block throws, vysledek stays the root element
                            // and the chain below is built directly under it.
                            vysledek = doc.SelectNodes("//Folder[@Path=" + XPathLiteral(m_pom) + "]")[0];
                        }
                        catch
                        {
                        }
                        try
                        {
                            // For C:\Data\Sub\a.txt, i = 1 makes Folder C:\Data, i = 2 makes
                            // Folder C:\Data\Sub and i = 3 adds the File under it; m_pom grows by
                            // one segment per step.
                            for (int i = 1; i < split.Length; i++)
                            {
                                m_pom += "\\" + split[i];
                                // Only the last segment is the file, so a folder with the same name
                                // as the file stays a folder.
                                if (i == split.Length - 1)
                                {
                                    // The query starts with //, so it searches the whole document,
                                    // not only vysledek; a File with this path anywhere prevents a
                                    // second entry.
                                    if (vysledek.SelectNodes("//File[@Path=" + XPathLiteral(m_pom) + "]").Count == 0)
                                    {
                                        XmlNode atrNode = doc.CreateNode(XmlNodeType.Element, "File", null);
                                        XmlAttribute xmlaIsFile = doc.CreateAttribute("IsFile");
                                        xmlaIsFile.Value = "True";
                                        atrNode.Attributes.Append(xmlaIsFile);
                                        XmlAttribute xmlaPath = doc.CreateAttribute("Path");
                                        xmlaPath.Value = sd.Cesta;
                                        atrNode.Attributes.Append(xmlaPath);
                                        XmlAttribute xmlaName = doc.CreateAttribute("Name");
                                        xmlaName.Value = sd.Jmeno;
                                        atrNode.Attributes.Append(xmlaName);
                                        XmlAttribute xmlaType = doc.CreateAttribute("Type");
                                        xmlaType.Value = sd.Typ;
                                        atrNode.Attributes.Append(xmlaType);
                                        XmlAttribute xmlaLenght = doc.CreateAttribute("Lenght");
                                        xmlaLenght.Value = sd.Velikost.ToString();
                                        atrNode.Attributes.Append(xmlaLenght);
                                        XmlAttribute xmlaCRC = doc.CreateAttribute("CRC");
                                        xmlaCRC.Value = sd.Crc;
                                        atrNode.Attributes.Append(xmlaCRC);
                                        XmlAttribute xmlaId = doc.CreateAttribute("ID");
                                        xmlaId.Value = sd.IdData.ToString();
                                        atrNode.Attributes.Append(xmlaId);
                                        XmlAttribute xmlaCas = doc.CreateAttribute("CreationTime");
                                        xmlaCas.Value = sd.CasVytvoreni.ToString();
                                        atrNode.Attributes.Append(xmlaCas);
                                        XmlAttribute xmlaCasL = doc.CreateAttribute("LastWriteTime");
                                        xmlaCasL.Value = sd.CasZmeny.ToString();
                                        atrNode.Attributes.Append(xmlaCasL);
                                        vysledek.AppendChild(atrNode);
                                    }

                                    // After adding the file no Folder matches, so [0] gives null;
                                    // this is the last segment, so nothing uses it after.
                                    vysledek = vysledek.SelectNodes("//Folder[@Path=" + XPathLiteral(m_pom) + "]")[0];
                                }
                                else
                                {
                                    // This is the same whole-document check for folders, and [0]
                                    // then picks the first Folder with this path, either the one
                                    // just made or an existing one.
                                    if (vysledek.SelectNodes("//Folder[@Path=" + XPathLiteral(m_pom) + "]").Count == 0)
                                    {
                                        XmlNode atrNode = doc.CreateNode(XmlNodeType.Element, "Folder", null);
                                        XmlAttribute xmlaIsFile = doc.CreateAttribute("IsFile");
                                        xmlaIsFile.Value = "False";
                                        atrNode.Attributes.Append(xmlaIsFile);
                                        XmlAttribute xmlaPath = doc.CreateAttribute("Path");
                                        xmlaPath.Value = m_pom;
                                        atrNode.Attributes.Append(xmlaPath);
                                        XmlAttribute xmlaName = doc.CreateAttribute("Name");
                                        xmlaName.Value = split[i];
                                        atrNode.Attributes.Append(xmlaName);
                                        vysledek.AppendChild(atrNode);
                                    }
                                    vysledek = vysledek.SelectNodes("//Folder[@Path=" + XPathLiteral(m_pom) + "]")[0];
                                }
                            }
                        }
                        catch
                        {
                            // A failure here leaves the file missing from the index or only partly
                            // placed, but the index is still saved and the step counts as
                            // successful.
                            InformujLogText("Failed to create path " + sd.Cesta);
                        }
                    }
                    // Progress advances once per file, whichever path placed it.
                    PomocneProcent += krok;
                }
                // Any failure here or earlier in this method returns false, which fails the whole
                // backup.
                doc.Save(path);
                return true;
            }
            catch 
            {
                InformujLogText("Failed to create restore point");
                return false;
            }
           
        }
        #region Pomocné metody - příprava dat pro server
        /// <summary>
        /// Vstupní metoda konvertující SMI soubor (XML) na seznam pro další zpracování
        /// </summary>
        /// <param name="xmlD">SMI soubor jako XML</param>
        /// <returns>Vrací seznam souborů, které mají být zálohovány</returns>
        List<SYNCH_DATA> SynchZXML(XmlDocument xmlD)
        {
            // navrat receives files in walk order, and duplicates are not removed.
            List<SYNCH_DATA> navrat = new List<SYNCH_DATA>();
            // The step is 1000 divided by the count from SynchZXMLPocet, which applies the same
            // three rules, so one step per listed or failed file brings progress to about 1000;
            // 250 files give 4 each.
            PomocneKrok = (1000.0 / SynchZXMLPocet(xmlD));
            try
            {
                // ChildNodes[1] expects the document to start with a declaration or another node
                // before the root element; the walk begins at the root's children.
                foreach (XmlNode disky in xmlD.ChildNodes[1].ChildNodes)
                {
                    // A node's children are walked before the node itself, so nested selections
                    // come earlier in the list.
                    if (disky.ChildNodes.Count > 0)
                    {
                        SynchZXMLrekurze(navrat, disky);
                    }
                    // A folder node needs IsChecked only when IsFile is False, because && stops
                    // otherwise. A top-level node missing IsFile throws, and the outer catch ends
                    // the whole walk while keeping the files listed so far.
                    if (disky.Attributes.GetNamedItem("IsFile").Value == "False" && disky.Attributes.GetNamedItem("IsChecked").Value == "True")
                    {
                        SynchAdresarRekurze(navrat, disky.Attributes.GetNamedItem("Path").Value);
                    }
                    if (disky.Attributes.GetNamedItem("IsFile").Value == "True")
                    {
                        try
                        {
                            SYNCH_DATA sd = new SYNCH_DATA();
                            sd.IdUzivatel = 0;
                            sd.Jmeno = disky.Attributes.GetNamedItem("Name").Value;
                            sd.Cesta = disky.Attributes.GetNamedItem("Path").Value;
                            // The times, size and checksum are all read from disk here; a missing
                            // or unreadable file throws into the catch below and is left out.
                            sd.CasZmeny = System.IO.File.GetLastWriteTime(sd.Cesta);
                            sd.CasVytvoreni = File.GetCreationTime(sd.Cesta);
                            InformujDetailText("Analysing file " + sd.Jmeno);
                            sd.Velikost = KontrolniSoucet.Velikost(sd.Cesta);
                            // Only non-empty files get a checksum from
                            // KontrolniSoucet.MD5CheckSumm2; empty ones carry an empty CRC.
                            if (sd.Velikost > 0)
                            {
                                sd.Crc = KontrolniSoucet.MD5CheckSumm2(sd.Cesta);
                            }
                            else
                            {
                                //pokud se jedná o empty soubor
                                sd.Crc = "";
                            }
                            sd.Typ = disky.Attributes.GetNamedItem("Type").Value;
                            sd.Status = 1;
                            // IdData is a placeholder that Komprimuj replaces with the list
                            // position.
                            sd.IdData = 0;
                            navrat.Add(sd);
                        }
                        catch (Exception ex)
                        {
                            InformujLogText("Failed to load restore point - " + ex.Message);
                        }
                        // The step is added even when the file failed, which matches the counting
                        // pass.
                        PomocneProcent += PomocneKrok;
                    }
                }
            }
            catch (Exception ex)
            {
                InformujLogText("Failed to create restore point - " + ex.Message);
            }
            // The step and the progress are reset, so the compression phase starts from zero and
            // the index step later counts up again.
            PomocneKrok = 0;
            PomocneProcent =0;
            InformujProcenta();
            return navrat;
        }
        /// <summary>
        /// Pomocná rekurzivní metoda vyhledávající adresáře v souborovém systému
        /// </summary>
        /// <param name="navrat">List, kam se vrací výsledek</param>
        /// <param name="cesta">Aktuální cesta k prohledávání</param>
        void SynchAdresarRekurze(List<SYNCH_DATA> navrat, string cesta)
        {
            // Works depth first, listing all subdirectories before the files of this directory. A
            // directory that cannot be read is logged and skipped along with any of its files not
            // yet listed, while entries already added stay.
            try
            {
                foreach (string d in Directory.GetDirectories(cesta))
                {
                    SynchAdresarRekurze(navrat, d);
                }
                foreach (string f in Directory.GetFiles(cesta))
                {
                    try
                    {
                        FileInfo fi = new FileInfo(f);
                        SYNCH_DATA sd = new SYNCH_DATA();
                        sd.IdUzivatel = 0;
                        sd.Jmeno = fi.Name;
                        sd.Cesta = f;
                        sd.CasZmeny = System.IO.File.GetLastWriteTime(sd.Cesta);
                        sd.CasVytvoreni = File.GetCreationTime(sd.Cesta);
                        InformujDetailText("Analysing file " + sd.Jmeno);
                        sd.Velikost = KontrolniSoucet.Velikost(sd.Cesta);
                        if (sd.Velikost > 0)
                        {
                            sd.Crc = KontrolniSoucet.MD5CheckSumm2(sd.Cesta);
                        }
                        else
                        {
                            //pokud se jedná o empty soubor
                            sd.Crc = "";
                        }
                        // Here the type is the extension with its dot, such as .txt, while
                        // selection nodes take it from their Type attribute.
                        sd.Typ = fi.Extension;
                        sd.Status = 1;
                        sd.IdData = 0;
                        navrat.Add(sd);
                    }
                    catch
                    {
                        // The message names the file, and progress still moves on below.
                        InformujLogText("Unable to read file " + f);
                    }
                    PomocneProcent += PomocneKrok;
                }
            }
            catch (Exception err)
            {
                InformujLogText("Error reading the file system - " + err.Message);
            }
        }
        /// <summary>
        /// Pomocná rekurzivní metoda procházejícící XML souborem určujícím, která data chceme zálohovat 
        /// </summary>
        /// <param name="navrat">List, kam se vrací výsledek</param>
        /// <param name="xmlD">Pokračovaní XML souboru</param>
        void SynchZXMLrekurze(List<SYNCH_DATA> navrat, XmlNode xmlD)
        {
            // Applies the same three rules as the top level of SynchZXML. A node missing an
            // attribute stops only this node's list of children, caught here, and the walk
            // continues in the parent.
            try
            {
                foreach (XmlNode disky in xmlD.ChildNodes)
                {
                    if (disky.ChildNodes.Count > 0)
                    {
                        SynchZXMLrekurze(navrat, disky);
                    }
                    if (disky.Attributes.GetNamedItem("IsFile").Value == "False" && disky.Attributes.GetNamedItem("IsChecked").Value == "True")
                    {
                        this.SynchAdresarRekurze(navrat, disky.Attributes.GetNamedItem("Path").Value);
                    }
                    if (disky.Attributes.GetNamedItem("IsFile").Value == "True")
                    {
                        try
                        {
                            SYNCH_DATA sd = new SYNCH_DATA();
                            sd.IdUzivatel = 0;
                            sd.Jmeno = disky.Attributes.GetNamedItem("Name").Value;
                            sd.Cesta = disky.Attributes.GetNamedItem("Path").Value;
                            sd.CasZmeny = System.IO.File.GetLastWriteTime(sd.Cesta);
                            sd.CasVytvoreni = File.GetCreationTime(sd.Cesta);
                            InformujDetailText("Analysing file " + sd.Jmeno);
                            sd.Velikost = KontrolniSoucet.Velikost(sd.Cesta);
                            if (sd.Velikost > 0)
                            {
                                sd.Crc = KontrolniSoucet.MD5CheckSumm2(sd.Cesta);
                            }
                            else
                            {
                                //pokud se jedná o empty soubor
                                sd.Crc = "";
                            }
                            sd.Typ = disky.Attributes.GetNamedItem("Type").Value;
                            sd.Status = 1;
                            sd.IdData = 0;
                            navrat.Add(sd);
                        }
                        catch
                        {
                            InformujLogText("Unable to read file " + disky.Attributes.GetNamedItem("Path").Value);
                        }
                        PomocneProcent += PomocneKrok;
                    }
                }
            }
            catch (Exception err)
            {
                InformujLogText("Error reading the file system - " + err.Message);
            }

        }
        #endregion
        #region Pomocné metody
        /// <summary>
        /// Pomocná metoda vypočítávající kolik souborů k aktuálnímu komprimování
        /// </summary>
        /// <param name="xmlD">XML soubor</param>
        int SynchZXMLPocet(XmlDocument xmlD)
        {
            // Counts with the same three rules as the listing pass but without opening any file,
            // so PomocneKrok matches the number of progress steps; the count is held in the shared
            // PocetSouboruCount, which is reset here.
            PocetSouboruCount = 0;
            
            try
            {
                foreach (XmlNode disky in xmlD.ChildNodes[1].ChildNodes)
                {
                    if (disky.ChildNodes.Count > 0)
                    {
                        SynchZXMLrekurzePocet(disky);
                    }
                    if (disky.Attributes.GetNamedItem("IsFile").Value == "False" && disky.Attributes.GetNamedItem("IsChecked").Value == "True")
                    {
                        SynchAdresarRekurzePocet(disky.Attributes.GetNamedItem("Path").Value);
                    }
                    if (disky.Attributes.GetNamedItem("IsFile").Value == "True")
                    {
                        PocetSouboruCount++;
                    }
                }
            }
            catch
            {

            }
            // A failure returns the count reached so far.
            return PocetSouboruCount;
           
        }
        /// <summary>
        /// Rekurzivní pomocná metoda vypočítavající kolik se zkomprimuje souborů
        /// </summary>
        /// <param name="cesta">Cesta aktuálního adresáře</param>
        void SynchAdresarRekurzePocet(string cesta)
        {
            // Counts every file below the path without filtering; an unreadable directory is
            // logged and its remaining files go uncounted.
            try
            {
                foreach (string d in Directory.GetDirectories(cesta))
                {
                    SynchAdresarRekurzePocet(d);
                }
                foreach (string f in Directory.GetFiles(cesta))
                {
                    PocetSouboruCount++;
                }
            }
            catch(Exception err)
            {
                InformujLogText("Error reading the file system - " + err.Message);
            }
        }
        /// <summary>
        /// Rekurzivní pomocná metoda procházející XML obsahující informace o komprimování dat a zjišťující kolik souborů bude zkomprimováno
        /// </summary>
        /// <param name="xmlD">Pokračování XML souboru</param>
        void SynchZXMLrekurzePocet(XmlNode xmlD)
        {
            // Mirrors SynchZXMLrekurze, with counting in place of listing.
            try
            {
                foreach (XmlNode disky in xmlD.ChildNodes)
                {
                    if (disky.ChildNodes.Count > 0)
                    {
                        SynchZXMLrekurzePocet(disky);
                    }
                    if (disky.Attributes.GetNamedItem("IsFile").Value == "False" && disky.Attributes.GetNamedItem("IsChecked").Value == "True")
                    {
                        SynchAdresarRekurzePocet(disky.Attributes.GetNamedItem("Path").Value);
                    }
                    if (disky.Attributes.GetNamedItem("IsFile").Value == "True")
                    {
                        PocetSouboruCount++;
                    }
                }
            }
            catch (Exception err)
            {
                InformujLogText("Error reading the file system - " + err.Message);
            }
        }
        /// <summary>
        /// Pomocná metoda vytvoří literál pro XPath dotaz z libovolného textu
        /// </summary>
        /// <param name="hodnota">Text, který se má porovnávat</param>
        static string XPathLiteral(string hodnota)
        {
            // XPath 1.0 string literals have no escape, so the value is quoted with whichever
            // quote it lacks; if it holds both, it is split at apostrophes and joined by concat.
            // O'Neil "x" becomes concat('O',"'",'Neil "x"'), and null gives the empty literal.
            if (hodnota == null)
                return "''";
            if (!hodnota.Contains("'"))
                return "'" + hodnota + "'";
            if (!hodnota.Contains("\""))
                return "\"" + hodnota + "\"";
            return "concat('" + hodnota.Replace("'", "',\"'\",'") + "')";
        }
        #endregion
        #region Průběh operace zevnitř třídy
        /// <summary>
        /// Metoda je volaná každých 500ms pro utvoření průběhu aktivity semaforem na GUI
        /// </summary>
        /// <param name="obj">vstupní neovliňovaná hodnota</param>
        void casovacTick(object obj)
        {
            // Runs on a thread-pool thread every 500 ms, alongside the worker, and only
            // republishes the current progress.
            InformujProcenta();
        }
        #endregion
        /// <summary>
        /// Metoda zajistí zastavení aktuální operace
        /// </summary>
        public bool Storno()
        {
            // stop is set before the abort. If Storno is called before any Zalohuj, pracovniVlakno
            // is null, the access throws and this returns false.
            try
            {
                stop = true;
                if (pracovniVlakno.IsAlive)
                {
                    pracovniVlakno.Abort();
                }
                // True means the stop was requested, not that the worker has finished.
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion
    }
}
