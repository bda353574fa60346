using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Diagnostics;

namespace SystemMonitorII
{
    /// <summary>
    /// Třída pro monitoring systémových informací.
    /// </summary>
    public class MonitorSYS
    {
        #region Private fields and properties
        /// <summary>
        /// Performance monitor "doby zapnutí systému".
        /// </summary>
        private PerformanceCounter systemPowerUp;
        #endregion Private fields and properties

        #region VÝČTY PROCESŮ
        /// <summary>
        /// Konstruktor třídy MonitorSYS.
        /// </summary>
        public MonitorSYS()
        {
            // A failure here is swallowed: systemPowerUp stays null, and VratCasChoduSystemu then
            // reports zero instead of throwing.
            InicializujCasChoduSystemu();
        }

        /// <summary>
        /// Vrátí seznam procesů.
        /// </summary>
        /// <returns>Vrátí seznam procesů pod sebou, formátovaný pro znakový typ písma.</returns>
        public static string vratProcesy()
        {
            StringBuilder envInfos = new StringBuilder();
            envInfos.Append("Process List:" + Environment.NewLine);
            try
            {
                // Sorted by name with string.CompareTo, which is culture-sensitive, so the order
                // can differ between machines.
                List<Process> seznamProcesu = Process.GetProcesses().ToList();
                seznamProcesu.Sort(delegate(Process x, Process y) { return x.ProcessName.CompareTo(y.ProcessName); });
                string vyuziPameti;
                foreach (Process proces in seznamProcesu)
                {
                    // Per-process try: a process that exits or denies access while being read is
                    // skipped without dropping the rest of the list.
                    try
                    {
                        long v = proces.WorkingSet64;
                        // Above 1048575 bytes the value is shown in MB, otherwise in kB. For
                        // example, 5242880 gives "5" MB and 2048 gives "2" kB. Columns are padded
                        // for a fixed-width font.
                        if (v > 1048575) vyuziPameti = (Math.Round((v / 1048576.0), 2).ToString()).PadRight(10) + "MB";
                        else vyuziPameti = (Math.Round((v / 1024.0), 2).ToString()).PadRight(10) + "kB";
                        // Each row, the header too, ends with a line break, so the processes
                        // stand one under another.
                        envInfos.Append(proces.ProcessName.PadRight(30) + proces.Id.ToString().PadRight(10) + proces.Threads.Count.ToString().PadRight(10) + proces.Responding.ToString().PadRight(13) + vyuziPameti + Environment.NewLine);
                    }
                    catch { }
                    proces.Dispose();
                }
            }
            catch { }
            return envInfos.ToString();
        }
        #endregion

        #region ČAS ZAPNUTÍ SYSTÉMU
        /// <summary>
        /// Vrátí absolutní čas zapnutý od posledního startu systému.
        /// </summary>
        /// <returns>Vrátí absolutní čas zapnutý od posledního startu systému.</returns>
        public TimeSpan VratCasChoduSystemu()
        {
            try
            {
                // The uptime counter reports seconds since boot. If it is null or fails, a zero
                // TimeSpan is returned.
                return TimeSpan.FromSeconds(systemPowerUp.NextValue());
            }
            catch
            {
                return TimeSpan.FromSeconds(0);
            }
        }
        /// <summary>
        /// Inicializace čítače doby zapnutí systému.
        /// </summary>
        /// <returns>Vrací výsledek inicializace. True, pokud je inicializace OK, false pokud chyba.</returns>
        private bool InicializujCasChoduSystemu()
        {
            try
            {
                systemPowerUp = new PerformanceCounter("System", "System Up Time");
                // The counter's first sample reads 0, so it is taken here and the first
                // VratCasChoduSystemu already gets the real uptime.
                systemPowerUp.NextValue();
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
