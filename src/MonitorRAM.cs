/*
 * Reports physical memory in megabytes. The total is read once from ComputerInfo at construction.
 * Used memory is that total minus the "Available Bytes" counter. Both readers return 0 when a read
 * throws.
 */
using System;
using Microsoft.VisualBasic.Devices;
using System.Diagnostics;

namespace SystemMonitorII
{
    public class MonitorRAM
    {
        private PerformanceCounter CitacVolnaRAM = new PerformanceCounter("Memory", "Available Bytes");
        private int kapacitaPameti;

        public MonitorRAM()
        {
            try
            {
                ComputerInfo ci = new ComputerInfo();
                // Dividing by 1048576 (1024 × 1024) converts bytes to MB; for example,
                // 8,589,934,592 bytes gives 8192 MB. If this fails, capacity stays 0 and
                // VyuzitiRAM's division by zero falls to its catch.
                this.KapacitaPameti = Convert.ToInt32(ci.TotalPhysicalMemory / 1048576); //převod na MB
            }
            catch { }
        }

        public int PouzitaRAM()
        {
            try
            {
                return (this.kapacitaPameti - Convert.ToInt32(this.CitacVolnaRAM.NextValue() / 1048576));
            }
            catch { return 0; }
        }

        public int VyuzitiRAM()
        {
            try
            {
                // Integer percentage; for example, 3072 MB used of 8192 gives 307200 / 8192 = 37.
                return Convert.ToInt32(100 * this.PouzitaRAM() / this.kapacitaPameti);
            }
            catch 
            {
                return 0;
            }
        }

        public int KapacitaPameti
        {
            get { return this.kapacitaPameti; }
            set { this.kapacitaPameti = value; }
        }

    }
}
