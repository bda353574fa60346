using System;
using System.Collections.Generic;
using System.Linq;
using SystemMonitorII.AMD;

namespace SystemMonitorII
{
    /// <summary>
    /// Třída drží statické hodnoty zpracovaného bechmarku
    /// </summary>
    public static class BenchmarkClass
    {
        /// <summary>
        /// Akce, zda se má benchmark vypisovat
        /// </summary>
        public static bool Action
        {
            get { return action; }
            set { action = value; }
        }

        /// <summary>
        /// Zpracovaný benchmark GPU
        /// </summary>
        public static List<AMD_ADL_5_Overdrive5Status> GpuBenchmark
        {
            get { return gpuBenchmark; }
            set { gpuBenchmark = value; }
        }

        /// <summary>
        /// Zpracovaný benchmark RAM
        /// </summary>
        public static List<int> RamBenchmark
        {
            get { return ramBenchmark; }
            set { ramBenchmark = value; }
        }

        /// <summary>
        /// Zpracovaný benchmark Cpu
        /// </summary>
        public static List<List<int>> CpuUsageBenchmark
        {
            get { return cpuUsageBenchmark; }
            set { cpuUsageBenchmark = value; }
        }

        /// <summary>
        /// Čas zastavení
        /// </summary>
        public static DateTime CasZastaveni
        {
            get { return casZastaveni; }
            set { casZastaveni = value; }
        }

        /// <summary>
        /// Inicializuj před benchmarkem
        /// </summary>
        /// <returns>true=ok; false=kritická chyba</returns>
        public static bool Initialize()
        {
            bool uspech = false;
            try
            {
                // The outer list is the lock object for all CPU work, so the CpuUsageBenchmark
                // setter must not swap in a new list while other threads still lock the old one.
                lock(cpuUsageBenchmark)
                {
                    // Rebuilds only when there are fewer lists than logical processors; a rebuild
                    // clears every core's history, while a list already big enough is kept with
                    // its samples.
                    if(cpuUsageBenchmark.Count < Environment.ProcessorCount)
                    {
                        cpuUsageBenchmark.Clear();
                        for(int i=0; i<Environment.ProcessorCount; ++i)
                            cpuUsageBenchmark.Add(new List<int>());
                    }
                    // The flag stays false only when an exception is swallowed.
                    uspech = true;
                }
            }
            catch
            {
            }
            return uspech;
        }

        /// <summary>
        /// Přidání záznamu o benchmarku procesoru
        /// </summary>
        /// <param name="status">Stav vytížení</param>
        /// <param name="core">Jádro procesoru</param>
        /// <returns>true=ok; false=kritická chyba</returns>
        public static bool CpuUsageBenchmarkAdd(int status, int core)
        {
            bool uspech = false;
            try
            {
                lock (cpuUsageBenchmark)
                {
                    // The core index must lie in 0..ProcessorCount-1 and Initialize must run
                    // first; otherwise the indexer throws, the catch swallows it and the method
                    // returns false.
                    cpuUsageBenchmark[core].Add(status);
                    // Keeps at most delkaZaznamu (2048) samples per core by dropping the oldest;
                    // RemoveAt(0) shifts the whole list, so each add past the cap costs about 2048
                    // moves.
                    if (cpuUsageBenchmark[core].Count > delkaZaznamu)
                        cpuUsageBenchmark[core].RemoveAt(0);
                    uspech = true;
                }
            }
            catch
            {
            }
            return uspech;
        }

        /// <summary>
        /// Vrácení zpracovaného benchmarku CPU
        /// </summary>
        /// <returns>Statistiku CPU</returns>
        public static List<List<int>> CpuUsageBenchmarkGet()
        {
            try
            {
                List<List<int>> kopie;
                lock (cpuUsageBenchmark)
                {
                    // Copies each core's list inside the lock so the caller can iterate freely
                    // while sampling threads keep adding.
                    kopie = new List<List<int>>();
                    foreach (var jadro in cpuUsageBenchmark)
                        kopie.Add(jadro.ToList());
                }
                return kopie;
            }
            catch
            {
            }
            // Null is returned only when copying failed; callers must test for it.
            return null;
        }

        /// <summary>
        /// Přidání záznamu o benchmarku RAM
        /// </summary>
        /// <param name="status">Stavu využití RAM</param>
        /// <returns>true=ok; false=kritická chyba</returns>
        public static bool RamBenchmarkAdd(int status)
        {
            bool uspech = false;
            try
            {
                lock (ramBenchmark)
                {
                    // Same rolling window as the CPU lists: once 2048 values are stored, sample
                    // 2049 pushes out the first.
                    ramBenchmark.Add(status);
                    if (ramBenchmark.Count > delkaZaznamu)
                        ramBenchmark.RemoveAt(0);
                    uspech = true;
                }
            }
            catch
            {
            }
            return uspech;
        }

        /// <summary>
        /// Vrátí benchmark ram
        /// </summary>
        /// <returns>statistiku RAM</returns>
        public static List<int> RamBenchmarkGet()
        {
            try
            {
                List<int> vysledek;
                lock (ramBenchmark)
                {
                    // Returns a snapshot copy, so later adds do not change the list the caller
                    // holds.
                    vysledek = ramBenchmark.ToList();
                }
                return vysledek;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Přidání záznamu o benchmarku GPU
        /// </summary>
        /// <param name="status">Stav GPU</param>
        /// <returns>true=ok; false=kritická chyba</returns>
        public static bool GpuBenchmarkAdd(AMD.AMD_ADL_5_Overdrive5Status status)
        {
            bool uspech = false;
            try
            {
                lock (gpuBenchmark)
                {
                    // Stores the status object by reference, so the caller must not reuse and
                    // change the same instance for later readings.
                    gpuBenchmark.Add(status);
                    if (gpuBenchmark.Count > delkaZaznamu)
                        gpuBenchmark.RemoveAt(0);
                    uspech = true;
                }
            }
            catch
            {
            }
            return uspech;
        }

        /// <summary>
        /// Vrátí benchmark GPU
        /// </summary>
        /// <returns>statistiku GPU</returns>
        public static List<AMD_ADL_5_Overdrive5Status> GpuBenchmarkGet()
        {
            try
            {
                List<AMD_ADL_5_Overdrive5Status> vysledek;
                lock (gpuBenchmark)
                {
                    // Copies only the list; the status objects inside are shared with the stored
                    // history.
                    vysledek = gpuBenchmark.ToList();
                }
                return vysledek;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Akce, zda se má benchmark vypisovat
        /// </summary>
        private static bool action = false;

        /// <summary>
        /// Času zastavení
        /// </summary>
        private static DateTime casZastaveni = DateTime.Now;

        /// <summary>
        /// Délka záznamů
        /// </summary>
        private static int delkaZaznamu = 2048;

        /// <summary>
        /// Benchmark GPU
        /// </summary>
        private static List<AMD.AMD_ADL_5_Overdrive5Status> gpuBenchmark = new List<AMD.AMD_ADL_5_Overdrive5Status>();

        /// <summary>
        /// Benchmark RAM
        /// </summary>
        private static List<int> ramBenchmark = new List<int>();

        /// <summary>
        /// Benchmark CPU
        /// </summary>
        private static List<List<int>> cpuUsageBenchmark = new List<List<int>>();
    }
}
