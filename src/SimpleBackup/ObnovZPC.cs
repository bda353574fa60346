/*
 * Restores files from a local backup archive on a worker thread. Obnov stores the XML description,
 * the archive path and an optional path rewrite, then starts ObnovVlakno. ObnovVlakno flattens the
 * XML into SYNCH_DATA entries, rewrites their paths if asked, and extracts each entry from the
 * package with obnovSouboryZPC. Status and log text go out through the Informuj methods from
 * Komunikace. A 500 ms timer reports the byte counters while extraction runs. Storno sets the stop
 * flag and aborts the worker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Xml;
using System.Threading;
using System.IO;


namespace SystemMonitorII.SimpleBackup
{
    public class ObnovZPC : Komunikace
    {
        /// <summary>
        /// Backup description that nactiSynchDataZxml reads; each call to Obnov replaces it.
        /// </summary>
        XmlDocument xmlD = new XmlDocument();
        private string cesta = "";
        private string novaCesta = "";
        private bool informujOK = true;
        /// <summary>
        /// Per-file success and failure counts. They are only ever incremented, so a second Obnov
        /// on the same instance adds to the counts of the first run.
        /// </summary>
        private int zdarene = 0;
        private int nezdarene = 0;
        /// <summary>
        /// Number of leading characters of each stored path that novaCesta replaces; 0 turns the
        /// rewrite off.
        /// </summary>
        private int delkaNahrady = 0;
        private TimerCallback tc;
        /// <summary>
        /// Calls casovacTick on a thread-pool thread while obnovSouboryZPC runs.
        /// </summary>
        private System.Threading.Timer casovac;

        /// <param name="Cesta">cesta k souboru</param>
        /// <param name="NovaCesta">nová cesta, která se dosadí za začátek původní cesty</param>
        /// <param name="DelkaNahrady">Délka nahrady, že když to nadezene nova cesta > 0, tak se za cestu nahradí nova cesta</param>
        public bool Obnov(XmlDocument xmlDokument, string Cesta, string NovaCesta, int DelkaNahrady)
        {
            // The arguments go into fields because the thread started below takes no parameters.
            // Obnov returns true at once and does not wait for or check the restore.
            xmlD = xmlDokument;
            cesta = Cesta;
            novaCesta = NovaCesta;
			delkaNahrady = DelkaNahrady;

            InformujText("Running recovery procedure from a local storage");
            InformujLogText("Running recovery procedure from a local storage");

            // The same pracovniVlakno that Storno checks and aborts.
            pracovniVlakno = new Thread(new ThreadStart(this.ObnovVlakno));
            pracovniVlakno.Start();
            return true;
        }


        private void ObnovVlakno()
        {
		   					
            List<SYNCH_DATA> soubory = nactiSynchDataZxml();
            if (delkaNahrady > 0 & novaCesta != "")  //když to nadezene nova cesta, tak se za cestu nahradí nova cesta
            {
                foreach (SYNCH_DATA ss in soubory)
                {
                    ss.Cesta = novaCesta + ss.Cesta.Substring(delkaNahrady, ss.Cesta.Length - delkaNahrady);
                }
            }
            // The returned failure count is shown below, while zdarene is read from the field that
            // obnovSouboryZPC updated.
            int nevradily = obnovSouboryZPC(soubory);

            InformujText("Recovery was completed");
            InformujDetailText("Recovered files count: " + zdarene.ToString() + " successfully / "+ nevradily.ToString()+" unsuccessfully");

            InformujLogText("Recovered files count: " + zdarene.ToString() + " successfully / "+ nevradily.ToString()+" unsuccessfully");
        }


        /// <summary>
        /// Extracts every entry from the package at cesta and returns the number of failures. If
        /// the archive itself cannot be opened or read, every entry counts as failed.
        /// </summary>
        private int obnovSouboryZPC(List<SYNCH_DATA> sestavaKobnoveni)
        {
            InformujText("File recovery in progress");
            try
            {
                foreach (SYNCH_DATA ss in sestavaKobnoveni)
                {
                    // Total expected bytes for the progress reports; zero-size entries add
                    // nothing.
                    dataTotal += ss.Velikost;
                }
				
				tc = new TimerCallback(casovacTick);
                // Due time 0 and period 500 ms: the first report comes at once, then twice a
                // second. Progress relies on this rate when it turns the byte delta into a speed.
                casovac = new System.Threading.Timer(tc, null, 0, 500);
                // Opened read-only and kept open for the whole loop, so each entry only has to
                // look up its part.
                using (System.IO.Packaging.Package package = System.IO.Packaging.Package.Open(cesta, FileMode.Open, FileAccess.Read))
                {
                    foreach (SYNCH_DATA ss in sestavaKobnoveni)
                    {
                        // Stays true while the existing file has not been moved aside.
                        bool puvodniNaMiste = File.Exists(ss.Cesta);
                        try
                        {
                            string upravenaCesta = System.IO.Path.GetDirectoryName(ss.Cesta);
                            if (!Directory.Exists(upravenaCesta))
                            {
                                Directory.CreateDirectory(upravenaCesta);
                            }
                            // The existing file is renamed to ".tmp" rather than overwritten, so
                            // it can be put back if the restore or the checksum fails. A leftover
                            // ".tmp" from an earlier run makes File.Move throw, and that file is
                            // then counted as failed and left as it is.
                            if (File.Exists(ss.Cesta))
                            {
                                File.Move(ss.Cesta, ss.Cesta + ".tmp");
                                puvodniNaMiste = false;
                            }
                            if (ss.Velikost > 0)
                            {
                                // A missing part makes GetPart throw, and the per-file catch below
                                // handles it.
                                System.IO.Packaging.PackagePart part = package.GetPart(System.IO.Packaging.PackUriHelper.CreatePartUri(new Uri(ss.IdData.ToString() + ".dat", UriKind.Relative)));
                                InformujDetailText("Decompressing the file " + ss.Jmeno);
                                using (FileStream destStream = File.Create(ss.Cesta))
                                {
                                    using (Stream srcStream = part.GetStream())
                                    {
                                        // Copies in chunks of Nastaveni.SBchunkSize and adds each
                                        // chunk to dataPassed, so the timer can report progress in
                                        // the middle of a file.
                                        byte[] buffer = new byte[Nastaveni.SBchunkSize];
                                        int read = 0;
                                        while ((read = srcStream.Read(buffer, 0, buffer.Length)) > 0)
                                        {
                                            destStream.Write(buffer, 0, read);
                                            dataPassed += read;
                                        }
                                        destStream.Flush();
                                        destStream.Close();
                                    }
                                }
                                // The checksum is taken from the file as written to disk, not from
                                // the archive stream.
                                if (KontrolniSoucet.MD5CheckSumm2(ss.Cesta) == ss.Crc)
                                {
                                    zdarene++;
                                    File.SetCreationTime(ss.Cesta, ss.CasVytvoreni);
                                    File.SetLastWriteTime(ss.Cesta, ss.CasZmeny);
                                    if (File.Exists(ss.Cesta + ".tmp"))
                                    {
                                        File.Delete(ss.Cesta + ".tmp");
                                    }
                                }
                                else
                                {
                                    // On a mismatch the new file is removed, and the original that
                                    // was moved aside, if any, is put back.
                                    InformujLogText("Invalid CRC " + ss.Cesta);
                                    if (File.Exists(ss.Cesta))
                                    {
                                        File.Delete(ss.Cesta);
                                    }
                                    if (File.Exists(ss.Cesta + ".tmp"))
                                    {
                                        File.Move(ss.Cesta + ".tmp", ss.Cesta);
                                    }
                                    nezdarene++;
                                }
                            }
                            else
                            {
                                // Zero-length entries have no part to read. CreateNew succeeds
                                // because any existing file has just been moved to .tmp.
                                using (FileStream destStream = new FileStream(ss.Cesta, FileMode.CreateNew, FileAccess.Write))
                                {
                                    destStream.Write(new byte[0], 0, 0);
                                    destStream.Flush();
                                    destStream.Close();
                                }
                                File.SetCreationTime(ss.Cesta, ss.CasVytvoreni);
                                File.SetLastWriteTime(ss.Cesta, ss.CasZmeny);
                                zdarene++;
                                if (File.Exists(ss.Cesta + ".tmp"))
                                {
                                    File.Delete(ss.Cesta + ".tmp");
                                }
                            }
                        }
                        catch
                        {
                            InformujLogText("Failed to restore file " + ss.Cesta);
					
                            // An existing file that was never moved aside is the user's current
                            // data, so neither it nor an older ".tmp" replaces anything.
                            if (File.Exists(ss.Cesta) && !puvodniNaMiste)
                            {
                                File.Delete(ss.Cesta);
                            }
                            if (File.Exists(ss.Cesta + ".tmp") && !puvodniNaMiste)
                            {
                                File.Move(ss.Cesta + ".tmp", ss.Cesta);
                            }
                            nezdarene++;
                        }
                    }
                }
                casovac.Dispose();
            }
            catch
            {
                // This point is reached when the archive cannot be opened or read as a whole.
                // Every file is then reported as failed, and the timer is stopped here too.
                casovac.Dispose();
                InformujLogText("A fatal error when restoring files occured. The archive is probably corrupted");
                return sestavaKobnoveni.Count;   //sestava se nepovedla rozzipovat a vse je chybou
            } 
            // The counters are forced to their totals and konec is set, so the final
            // InformujProcenta reports a finished job even when some files failed.
            dataPassed=dataTotal;
            filesPassed=filesTotal;
            konec = true;
            InformujProcenta();
            return nezdarene;
        }



        /// <summary>
        /// Flattens the backup XML into a list of file entries, handing folder nodes (IsFile
        /// "False") to SynchZXMLrekurze. Any exception stops the scan, and the entries gathered so
        /// far are returned.
        /// </summary>
        private List<SYNCH_DATA> nactiSynchDataZxml()
        {
            List<SYNCH_DATA> navrat = new List<SYNCH_DATA>();
            try
            {
                // ChildNodes[1] is the document's second child node, for example the root element
                // after an XML declaration; its children are the top-level entries.
                foreach (XmlNode obnoveni in xmlD.ChildNodes[1].ChildNodes)
                {
					
                    if (obnoveni.Attributes.GetNamedItem("IsFile").Value == "False")
                    {
                        SynchZXMLrekurze(navrat, obnoveni);
                    }


                    else
                    {
                        XmlNode uo;

                        // A file node with children takes its attributes from a clone of its last
                        // child; a node without children carries them itself.
                        if (obnoveni.ChildNodes.Count > 0)
                        {
                            uo = obnoveni.LastChild.Clone();
                        }
                        else
                        {
                            uo = obnoveni;
                        }
                        SYNCH_DATA prirus = new SYNCH_DATA();

                        prirus.IdUzivatel = 0;
                        prirus.Jmeno = uo.Attributes.GetNamedItem("Name").Value;
                        prirus.Cesta = uo.Attributes.GetNamedItem("Path").Value;
                        prirus.Crc = uo.Attributes.GetNamedItem("CRC").Value;
                        // Attribute names must match the XML exactly, including "Lenght". If an
                        // attribute is missing, reading .Value throws, which ends the scan.
                        prirus.Velikost = long.Parse(uo.Attributes.GetNamedItem("Lenght").Value);
                        prirus.Typ = uo.Attributes.GetNamedItem("Type").Value;
                        prirus.IdData = long.Parse(uo.Attributes.GetNamedItem("ID").Value);
                        prirus.Status = 0;
                        prirus.CasVytvoreni = DateTime.Parse(uo.Attributes.GetNamedItem("CreationTime").Value);
                        prirus.CasZmeny = DateTime.Parse(uo.Attributes.GetNamedItem("LastWriteTime").Value);
                        navrat.Add(prirus);
                    }
                }
            }
            catch
            {
            }
            return navrat;
        }



        /// <summary>
        /// Applies the same mapping as nactiSynchDataZxml to one folder node and recurses into
        /// subfolders. Its own catch means a bad entry ends only this folder's scan, and the caller
        /// then goes on with the next sibling.
        /// </summary>
        private void SynchZXMLrekurze(List<SYNCH_DATA> navrat, XmlNode xmlD)
        {
            try
            {
                foreach (XmlNode y in xmlD.ChildNodes)
                {
                    if (y.Attributes.GetNamedItem("IsFile").Value == "False")
                    {
                        SynchZXMLrekurze(navrat, y);
                    }
                    else
                    {
                        XmlNode uo;

                        if (y.ChildNodes.Count > 0)
                        {
                            uo = y.LastChild.Clone();
                        }
                        else
                        {
                            uo = y;
                        }

                        SYNCH_DATA prirus = new SYNCH_DATA();

                        prirus.IdUzivatel = 0;
                        prirus.Jmeno = uo.Attributes.GetNamedItem("Name").Value;
                        prirus.Cesta = uo.Attributes.GetNamedItem("Path").Value;
                        prirus.Crc = uo.Attributes.GetNamedItem("CRC").Value;
                        prirus.Velikost = long.Parse(uo.Attributes.GetNamedItem("Lenght").Value);
                        prirus.Typ = uo.Attributes.GetNamedItem("Type").Value;
                        prirus.IdData = long.Parse(uo.Attributes.GetNamedItem("ID").Value);
                        prirus.Status = 0;
                        prirus.CasVytvoreni = DateTime.Parse(uo.Attributes.GetNamedItem("CreationTime").Value);
                        prirus.CasZmeny = DateTime.Parse(uo.Attributes.GetNamedItem("LastWriteTime").Value);
                   
                        navrat.Add(prirus);
                    }

                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Runs on a pool thread, so the handlers it triggers have to marshal to their own UI
        /// thread, as Progress does.
        /// </summary>
        private void casovacTick(object obj)
        {
            if (informujOK) InformujProcenta();
        }

        /// <summary>
        /// Sets the stop flag and aborts the worker if it is still alive. Returns false only if one
        /// of those steps throws.
        /// </summary>
        public Boolean Storno()
        {
            try
            {
                stop = true;
                if (pracovniVlakno.IsAlive) 
                {
                    pracovniVlakno.Abort();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
