using System;
using System.Collections.Generic;
using System.Linq;
using SystemMonitorII.AMD;

namespace SystemMonitorII
{
    /// <summary>
    /// Třída drží instanci zpracovaného bechmarku
    /// </summary>
    public class BenchmarkClassInstance
    {
        /// <summary>
        /// Akce, zda se má benchmark vypisovat
        /// </summary>
        public bool Action
        {
            get { return action; }
            set { action = value; }
        }

        /// <summary>
        /// Zpracovaný benchmark GPU
        /// </summary>
        public List<AMD_ADL_5_Overdrive5Status> GpuBenchmark
        {
            get { return gpuBenchmark; }
            set { gpuBenchmark = value; }
        }

        /// <summary>
        /// Zpracovaný benchmark RAM
        /// </summary>
        public List<int> RamBenchmark
        {
            get { return ramBenchmark; }
            set { ramBenchmark = value; }
        }

        /// <summary>
        /// Zpracovaný benchmark Cpu
        /// </summary>
        public List<List<int>> CpuUsageBenchmark
        {
            get { return cpuUsageBenchmark; }
            set { cpuUsageBenchmark = value; }
        }

        /// <summary>
        /// Čas zastavení
        /// </summary>
        public DateTime CasZastaveni
        {
            get { return casZastaveni; }
            set { casZastaveni = value; }
        }

        /// <summary>
        /// Inicializuj před benchmarkem
        /// </summary>
        /// <returns>true=ok; false=kritická chyba</returns>
        public bool Initialize()
        {
            // Same logic as BenchmarkClass, but the history is held per instance, so each instance
            // keeps its own separate 2048-sample windows.
            bool uspech = false;
            try
            {
                // The list itself is the lock object, so replacing it through CpuUsageBenchmark
                // while sampling runs lets two threads lock different lists.
                lock(cpuUsageBenchmark)
                {
                    // A rebuild happens only when the list is too short and it clears every core's
                    // data; a long-enough list is kept as is.
                    if(cpuUsageBenchmark.Count < Environment.ProcessorCount)
                    {
                        cpuUsageBenchmark.Clear();
                        for(int i=0; i<Environment.ProcessorCount; ++i)
                            cpuUsageBenchmark.Add(new List<int>());
                    }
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
        public bool CpuUsageBenchmarkAdd(int status, int core)
        {
            bool uspech = false;
            try
            {
                lock (cpuUsageBenchmark)
                {
                    // Initialize must be called first and core must be below ProcessorCount; a bad
                    // index makes the method return false instead of throwing.
                    cpuUsageBenchmark[core].Add(status);
                    // Trims the oldest sample once a core passes 2048, keeping a fixed-length
                    // window.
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
        public List<List<int>> CpuUsageBenchmarkGet()
        {
            try
            {
                List<List<int>> kopie;
                lock (cpuUsageBenchmark)
                {
                    // Deep-copies each core's list inside the lock so the caller holds a stable
                    // snapshot.
                    kopie = new List<List<int>>();
                    foreach (var jadro in cpuUsageBenchmark)
                        kopie.Add(jadro.ToList());
                }
                return kopie;
            }
            catch
            {
            }
            return null;
        }

        /// <summary>
        /// Přidání záznamu o benchmarku RAM
        /// </summary>
        /// <param name="status">Stavu využití RAM</param>
        /// <returns>true=ok; false=kritická chyba</returns>
        public bool RamBenchmarkAdd(int status)
        {
            bool uspech = false;
            try
            {
                lock (ramBenchmark)
                {
                    // Rolling window: the count never stays above 2048 after this method returns.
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
        public List<int> RamBenchmarkGet()
        {
            try
            {
                List<int> vysledek;
                lock (ramBenchmark)
                {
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
        public bool GpuBenchmarkAdd(AMD.AMD_ADL_5_Overdrive5Status status)
        {
            bool uspech = false;
            try
            {
                lock (gpuBenchmark)
                {
                    // The status is stored by reference; changing it later changes the stored
                    // history too.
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
        public List<AMD_ADL_5_Overdrive5Status> GpuBenchmarkGet()
        {
            try
            {
                List<AMD_ADL_5_Overdrive5Status> vysledek;
                lock (gpuBenchmark)
                {
                    // Shallow copy: the list is new but the status objects are shared.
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
        private bool action = false;

        /// <summary>
        /// Času zastavení
        /// </summary>
        private DateTime casZastaveni = DateTime.Now;

        /// <summary>
        /// Délka záznamů
        /// </summary>
        private int delkaZaznamu = 2048;

        /// <summary>
        /// Benchmark GPU
        /// </summary>
        private List<AMD.AMD_ADL_5_Overdrive5Status> gpuBenchmark = new List<AMD.AMD_ADL_5_Overdrive5Status>();

        /// <summary>
        /// Benchmark RAM
        /// </summary>
        private List<int> ramBenchmark = new List<int>();

        /// <summary>
        /// Benchmark CPU
        /// </summary>
        private List<List<int>> cpuUsageBenchmark = new List<List<int>>();
    }
}
