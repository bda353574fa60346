/*
 * Compares MonitorHDD's disk figures with DriveInfo, checks MonitorSit's adapter names and
 * MonitorSYS's process list, and round-trips data through Sifrovani. The paths "/" and "lo" assume
 * a Unix-style file system and a loopback adapter. Each failure path is pinned to its marker
 * value: -1, "Not available" or null.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SystemMonitorII.Tests
{
    public class MonitorHDDTests
    {
        [Fact]
        public void RootGivesPercentTotalAndFreeAsDriveInfo()
        {
            // Both read the root, so the totals must match exactly.
            MonitorHDD mhdd = new MonitorHDD("/");
            DriveInfo di = new DriveInfo("/");

            Assert.Equal(di.TotalSize, mhdd.MistaCelkem());
            // Free space moves while other programs write, so it agrees within 256 MB.
            long odchylka = 256L << 20;
            long zaplneno = di.TotalSize - di.TotalFreeSpace;
            Assert.InRange(mhdd.MistaVolneho(), di.TotalFreeSpace - odchylka, di.TotalFreeSpace + odchylka);
            Assert.InRange(mhdd.MistaZaplneno(), zaplneno - odchylka, zaplneno + odchylka);
            // The expected percent uses AvailableFreeSpace: 1000 total and 250 available gives 100
            // - 25 = 75. Integer division truncates, hence the one-point tolerance.
            int procent = Convert.ToInt32(100 - ((100 * di.AvailableFreeSpace) / di.TotalSize));
            Assert.InRange(mhdd.MistaProcent(), procent - 1, procent + 1);
        }

        [Fact]
        public void MissingDriveGivesMinusOne()
        {
            // Q: names no drive here, so every figure falls back to -1.
            MonitorHDD mhdd = new MonitorHDD("Q:");
            Assert.Equal(-1, mhdd.MistaCelkem());
            Assert.Equal(-1, mhdd.MistaVolneho());
            Assert.Equal(-1, mhdd.MistaZaplneno());
            Assert.Equal(-1, mhdd.MistaProcent());
        }
    }

    public class MonitorSitTests
    {
        [Fact]
        public void ListsLoopbackAndNamesIt()
        {
            // An empty adapter name still lists all adapters, and a real name is returned as
            // given.
            Assert.Contains("lo", new MonitorSit("").VratAdaptery());
            Assert.Equal("lo", new MonitorSit("lo").VratJmenoAdapteru());
        }

        [Fact]
        public void UnknownAdapterIsNotAvailable()
        {
            Assert.Equal("Not available", new MonitorSit("no-such-adapter").VratJmenoAdapteru());
        }
    }

    public class MonitorSYSTests
    {
        [Fact]
        public void ProcessListHoldsThisProcess()
        {
            Process ja = Process.GetCurrentProcess();
            string seznam = MonitorSYS.vratProcesy();
            Assert.StartsWith("Process List:", seznam);
            // The name padded to 30 characters and the id padded to 10 are the fixed columns the
            // list must use.
            Assert.Contains(ja.ProcessName.PadRight(30) + ja.Id.ToString().PadRight(10), seznam);
        }
    }

    public class SifrovaniTests
    {
        /// <summary>
        /// 24 ASCII characters, so exactly 24 UTF-8 bytes.
        /// </summary>
        private const string Klic = "123456789012345678901234";
        private const string Heslo = "abcdefgh";

        [Fact]
        public void DecryptsWhatItEncrypted()
        {
            byte[] data = System.Text.Encoding.UTF8.GetBytes("Zálohovaná data");
            byte[] zasifrovano = Sifrovani.zasifrujStatic(data, Klic, Heslo);
            // The ciphertext must differ from the input, and the static and instance forms both
            // invert their own output.
            Assert.NotEqual(data, zasifrovano);
            Assert.Equal(data, Sifrovani.desifrujStatic(zasifrovano, Klic, Heslo));
            Assert.Equal(data, new Sifrovani().desifruj(new Sifrovani().zasifruj(data, Klic, Heslo), Klic, Heslo));
        }

        [Fact]
        public void KeyThatIsNot24BytesGivesNull()
        {
            byte[] data = { 1, 2, 3 };
            // A short key gives null from both the static and instance forms instead of throwing.
            Assert.Null(Sifrovani.zasifrujStatic(data, "kratky", Heslo));
            Assert.Null(new Sifrovani().zasifruj(data, "kratky", Heslo));
            // 24 characters, but "é" takes two bytes in UTF-8.
            Assert.Null(Sifrovani.zasifrujStatic(data, "12345678901234567890123é", Heslo));
        }
    }
}
