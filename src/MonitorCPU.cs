/*
 * Wraps Windows performance counters for total and per-core processor load and for core frequency.
 * When the OS major version is not 5, the constructor uses the "Processor Information" category
 * with "0,N" instance names. Otherwise it uses the older "Processor" category, where no frequency
 * counter is created. Every reader returns 0 when the counter call throws.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;


namespace SystemMonitorII
{
    public class MonitorCPU
    {
        private PerformanceCounter FrekvenceJadra = null;
        private PerformanceCounter VyuzitiCelehoCpu = null;
        /// <summary>
        /// Read once at construction. One counter is built for each index from 0 to count-1, so
        /// setting PocetJader later adds or removes no counters.
        /// </summary>
        private int pocetJader = Environment.ProcessorCount;
        private List<PerformanceCounter> VyuzitiJader = new List<PerformanceCounter>();
            
        public MonitorCPU()
        {
            if (Environment.OSVersion.Version.Major != 5)
            {
                this.VyuzitiCelehoCpu = new PerformanceCounter("Processor Information", "% Processor Time");
                for (int i = 0; i < pocetJader; i++)
                {
                    PerformanceCounter citac = new PerformanceCounter("Processor Information", "% Processor Time");
                    // "0,i" names processor i within group 0.
                    citac.InstanceName = "0," + i;
                    this.VyuzitiJader.Add(citac); 
                }
                this.FrekvenceJadra = new PerformanceCounter("Processor Information", "Processor Frequency");
                this.VyuzitiCelehoCpu.InstanceName = "0,_Total";
            }
            else //win xp, earlier is not supported by clock
            {
                this.VyuzitiCelehoCpu = new PerformanceCounter("Processor", "% Processor Time");
                for (int i = 0; i < pocetJader; i++)
                {
                    PerformanceCounter citac = new PerformanceCounter("Processor", "% Processor Time");
                    citac.InstanceName = i.ToString();
                    this.VyuzitiJader.Add(citac);
                }
                this.VyuzitiCelehoCpu.InstanceName = "_Total";
            }

        }

        public int VyuzitiCPU(int Jadro)
        {
            try
            {
                // A rate counter's first NextValue returns 0, so the first reading after
                // construction is 0. An index outside the list also returns 0.
                return (int)this.VyuzitiJader[Jadro].NextValue();
            }
            catch 
            {
                return 0;
            }
        }

        public int VyuzitiCPU()
        {
            try
            {
                return (int)this.VyuzitiCelehoCpu.NextValue();
            }
            catch 
            {
                return 0;
            }
        }

        public int FrekvenceCPU(int Jadro)
        {
            try
            {
                // A single counter is retargeted on each call by changing its InstanceName; for
                // example, Jadro 3 gives "0,3". On version 5 systems the counter is null, so the
                // catch returns 0.
                this.FrekvenceJadra.InstanceName = "0," + Jadro.ToString();
                return (int)FrekvenceJadra.NextValue();
            }
            catch 
            {
                return 0;
            }
        }

        public int FrekvenceCPU()
        {
            try
            {
                // Core 0's frequency stands in for the whole CPU.
                this.FrekvenceJadra.InstanceName = "0,0";
                return (int)FrekvenceJadra.NextValue();
            }
            catch 
            {
                return 0;
            }
        }

        public int PocetJader
        {
            get { return this.pocetJader; }
            set { this.pocetJader = value; }
        }     
    }
}
