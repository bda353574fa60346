/*
 * Reports activity and capacity for one logical disk named by a letter such as "C:". Capacity
 * comes from a DriveInfo. Activity comes from LogicalDisk performance counters, which the caller
 * creates with InicializujCitaceAktivity or InicializujCitaceAktivityReadWrite before reading.
 * Every reader returns -1 when the drive is not ready or a read throws. On a throw it also
 * rebuilds the matching counter or DriveInfo, so a later call can recover. VratDisky lists the
 * LogicalDisk counter instances except the totals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.IO;

namespace SystemMonitorII
{
    public class MonitorHDD
    {
        private PerformanceCounter AktivitaDisku;
        private PerformanceCounter AktivitaDiskuRead;
        private PerformanceCounter AktivitaDiskuWrite;
        private DriveInfo InformaceDisku;
        /// <summary>
        /// Must use the "X:" form, because it serves as the counter instance name and is compared
        /// with the first two characters of DriveInfo.Name. Changing it through PismenoDisku
        /// rebuilds nothing until an Inicializuj method runs.
        /// </summary>
        private string pismenoDisku = "C:";

        public string PismenoDisku
        {
            get { return this.pismenoDisku; }
            set { this.pismenoDisku = value; }
        }
       


        public MonitorHDD(string PismenoHDD)
        {
            this.pismenoDisku = PismenoHDD;
            try
            {
                // An invalid letter leaves InformaceDisku null. Readers then throw, return -1 and
                // try to create it again.
                this.InformaceDisku = new DriveInfo(pismenoDisku);
            }
            catch { }
        }

        //new method for multiple hdd monitoring
        public List<string> VratDisky()
        {
            List<string> Disky = new List<string>();
            try
            {
                PerformanceCounterCategory cat = new PerformanceCounterCategory("LogicalDisk");
                foreach (var x in cat.GetInstanceNames())
                {
                    // Filtering out the aggregate instances leaves names such as "C:" and "D:".
                    if ((x != "Total") && (x != "_Total"))
                    {
                        Disky.Add(x);
                    }
                }
            }
            catch { }
            return Disky;
        }

        public bool InicializujCitaceKapacity()
        {
            try
            {
                this.InformaceDisku = new DriveInfo(pismenoDisku);
                return true;
            }
            catch 
            {
                return false;
            }
        }

        public bool InicializujCitaceAktivity()
        {
            try
            {
                // VratAktivitu divides this bytes-per-second value by 1024, so it reports KB/s.
                this.AktivitaDisku = new PerformanceCounter("LogicalDisk", "Disk Bytes/sec");
                this.AktivitaDisku.InstanceName = this.pismenoDisku;
                return true;
            }catch 
            {
                return false;
            }
        }

        public bool InicializujCitaceAktivityReadWrite()
        {
            try
            {
                DriveInfo[] allDrives = DriveInfo.GetDrives();

                // The counters are built only when a mounted drive's name starts with this letter;
                // for example, Name "D:\" gives "D:". Otherwise the method returns false and the
                // counters stay unset.
                if (allDrives.Where(x => x.Name.Substring(0, 2) == PismenoDisku).Count() > 0)
                {
                    this.AktivitaDiskuRead = new PerformanceCounter("LogicalDisk", "Disk Read Bytes/sec");
                    this.AktivitaDiskuRead.InstanceName = this.pismenoDisku;
                    this.AktivitaDiskuWrite = new PerformanceCounter("LogicalDisk", "Disk Write Bytes/sec");
                    AktivitaDiskuWrite.InstanceName = this.pismenoDisku;
                    return true;
                }
                else return false;
            }
            catch 
            {
                return false;
            }
        }

        public int VratAktivitu()
        {
            try
            {
                if (InformaceDisku.IsReady == true)
                {
                    // Example: 2,097,152 B/s / 1024 = 2048 KB/s.
                    float aktivita = (AktivitaDisku.NextValue() / 1024);
                    return (int)aktivita;
                }
                return -1;
            }
            catch
            {
                // An exception here, such as a counter not yet created or a removed drive,
                // recreates the counter for the next call.
                InicializujCitaceAktivity();
                return -1;
            }
        }

        public int VratAktivituRead()
        {
            try
            {
                if (InformaceDisku.IsReady == true)
                {
                    float aktivita = (AktivitaDiskuRead.NextValue() / 1024);
                    return (int)aktivita;
                }
                return -1;
            }
            catch
            {
                InicializujCitaceAktivityReadWrite();
                return -1;
            }
        }

        public int VratAktivituWrite()
        {
            try
            {
                if (InformaceDisku.IsReady == true)
                {
                    float aktivita = (AktivitaDiskuWrite.NextValue() / 1024);
                    return (int)aktivita;
                }
                return -1;
            }
            catch
            {
                InicializujCitaceAktivityReadWrite();
                return -1;
            }
        }

        public long MistaZaplneno()
        {
            try
            {
                if (InformaceDisku.IsReady == true)
                {
                    // TotalFreeSpace counts all free space on the volume, including space outside
                    // the current user's quota.
                    long zaplneno = InformaceDisku.TotalSize - InformaceDisku.TotalFreeSpace;
                    return zaplneno;
                }
                return -1;
            }
            catch 
            {
                InicializujCitaceKapacity();
                return -1;
            }
        }


        public long MistaVolneho()
        {
            try
            {
                if (InformaceDisku.IsReady == true)
                {
                    long volneho = InformaceDisku.TotalFreeSpace;
                    return volneho;
                }
                return -1;
            }
            catch
            {
                InicializujCitaceKapacity();
                return -1;
            }
        }

        public long MistaCelkem()
        {            
            try
            {
                if (InformaceDisku.IsReady == true)
                {
                    long celkovaKapacita = this.InformaceDisku.TotalSize;
                    return celkovaKapacita;
                }
                return -1;
            }
            catch 
            {
                InicializujCitaceKapacity();
                return -1;
            }
        }

        public int MistaProcent()
        {
            int procentZaplneno = 0;
            try
            {
                if (InformaceDisku.IsReady == true)
                {
                    // Unlike MistaZaplneno, this uses AvailableFreeSpace, so a user quota raises
                    // the result. Integer division truncates the free share, which rounds the used
                    // share up. For example, 335 free of 1000 gives 33500 / 1000 = 33, then 100 -
                    // 33 = 67. A total size of 0 throws and returns -1.
                    procentZaplneno = Convert.ToInt32(100 - ((100 * InformaceDisku.AvailableFreeSpace) / (InformaceDisku.TotalSize)));
                    return procentZaplneno;
                }
                return -1;
            }
            catch 
            {
                InicializujCitaceKapacity();
                return -1;
            }
        }

    }
}
