/*
 * Checks KontrolniSoucet's MD5 digest and size against a temp file and raw bytes, then runs
 * ObnovZPC's restore on a hand-built index and an empty archive. The restore runs on its own
 * worker thread and reports through PosliLog, so the helper joins that thread before reading the
 * last message. Each test works in a fresh temp path and deletes it afterwards.
 */
using System;
using System.IO;
using System.IO.Packaging;
using System.Text;
using System.Xml;
using SystemMonitorII.SimpleBackup;
using Xunit;

namespace SystemMonitorII.Tests
{
    public class KontrolniSoucetTests
    {
        /// <summary>
        /// The expected digest of the three ASCII bytes "abc", written as uppercase hex with no
        /// separators.
        /// </summary>
        private const string DigestAbc = "900150983CD24FB0D6963F7D28E17F72";

        [Fact]
        public void FileAndBytesGiveTheKnownMd5AndSize()
        {
            string cesta = Path.GetTempFileName();
            try
            {
                File.WriteAllText(cesta, "abc");
                // The path and byte-array overloads must agree, and the file holds exactly the
                // three bytes written.
                Assert.Equal(DigestAbc, KontrolniSoucet.MD5CheckSumm2(cesta));
                Assert.Equal(DigestAbc, KontrolniSoucet.MD5CheckSumm2(Encoding.ASCII.GetBytes("abc")));
                Assert.Equal(3, KontrolniSoucet.Velikost(cesta));
            }
            finally
            {
                File.Delete(cesta);
            }
        }

        [Fact]
        public void MissingFileGivesEmptySumAndZeroSize()
        {
            string cesta = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // A missing file gives an empty sum and a size of 0 instead of an exception.
            Assert.Equal("", KontrolniSoucet.MD5CheckSumm2(cesta));
            Assert.Equal(0, KontrolniSoucet.Velikost(cesta));
        }
    }

    public class ObnovZPCTests
    {
        // Restores one zero-length entry for a.txt in a fresh folder, from an empty archive, with
        // the given files already there; returns the folder.
        private static string Obnov(string puvodni, string staryTmp)
        {
            string slozka = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(slozka);
            string cesta = Path.Combine(slozka, "a.txt");
            if (puvodni != null) File.WriteAllText(cesta, puvodni);
            if (staryTmp != null) File.WriteAllText(cesta + ".tmp", staryTmp);
            string archiv = Path.Combine(slozka, "zaloha.zip");
            // Creating and disposing the package leaves a valid, empty zip file on disk for the
            // restore to open.
            using (Package.Open(archiv, FileMode.Create)) { }

            XmlDocument index = new XmlDocument();
            XmlElement koren = (XmlElement)index.AppendChild(index.CreateElement("PC"));
            // The XML declaration must come before the root, so it is inserted ahead of it rather
            // than appended.
            index.InsertBefore(index.CreateXmlDeclaration("1.0", null, null), koren);
            XmlElement soubor = index.CreateElement("File");
            string cas = DateTime.Now.ToString();
            // The attribute names must match what the restore looks up, exactly as written; Lenght
            // "0" selects the zero-length path the comment below relies on.
            string[,] atributy = { { "IsFile", "True" }, { "Name", "a.txt" }, { "Path", cesta }, { "CRC", "" }, { "Lenght", "0" },
                { "Type", ".txt" }, { "ID", "0" }, { "CreationTime", cas }, { "LastWriteTime", cas } };
            for (int i = 0; i < atributy.GetLength(0); i++) soubor.SetAttribute(atributy[i, 0], atributy[i, 1]);
            koren.AppendChild(soubor);

            // Under Mono, Nastaveni cannot load (its brushes need WPF). Touching it once here makes
            // Mono record that, so the restore method, whose zero-length path never reads it, still
            // compiles on the worker instead of ending it.
            try { GC.KeepAlive(Nastaveni.SBchunkSize); } catch (Exception) { }

            string posledni = null;
            ObnovZPC obnova = new ObnovZPC();
            // The handler keeps only the latest message, which after the join is the final
            // summary.
            obnova.PosliLog += (m, e) => posledni = e.Text;
            obnova.Obnov(index, archiv, "", 0);
            // The restore runs on pracovniVlakno; without Join the assertion could run before the
            // restore finishes.
            obnova.pracovniVlakno.Join();
            Assert.StartsWith("Recovered files count", posledni);
            return slozka;
        }

        [Fact]
        public void EmptyFileReplacesTheOldOneAndLeavesNoTmp()
        {
            // The old content is overwritten by the empty entry, and no temporary copy is left
            // behind.
            string slozka = Obnov("stará data", null);
            Assert.Equal("", File.ReadAllText(Path.Combine(slozka, "a.txt")));
            Assert.False(File.Exists(Path.Combine(slozka, "a.txt.tmp")));
            Directory.Delete(slozka, true);
        }

        [Fact]
        public void LeftoverTmpNeverReplacesTheCurrentFile()
        {
            // With a leftover a.txt.tmp holding older data, a.txt still keeps its current content
            // after the restore.
            string slozka = Obnov("současná data", "stará data");
            Assert.Equal("současná data", File.ReadAllText(Path.Combine(slozka, "a.txt")));
            Directory.Delete(slozka, true);
        }
    }
}
