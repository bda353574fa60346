/*
 * Monitors one network adapter, identified by its NetworkInterface description. The constructor
 * turns the description into a "Network Interface" counter instance name, using the same character
 * substitutions VratAdaptery uses for matching. NastavInstanceName binds both throughput counters
 * to that name and looks up the matching NetworkInterface for IP, speed and status. The other
 * readers return fallbacks until it has run; the throughput readers call it again after a failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Diagnostics;

namespace SystemMonitorII
{
    public class MonitorSit
    {
        private PerformanceCounter NetworkUp = new PerformanceCounter("Network Interface", "Bytes Sent/sec");
        /// <summary>
        /// Both counters are created without an instance and cannot be read until
        /// NastavInstanceName assigns one.
        /// </summary>
        private PerformanceCounter NetworkDown = new PerformanceCounter("Network Interface", "Bytes Received/sec");
        private NetworkInterface NetworkCard = null;   
        private string instanceName = "";
        private string adapterName = "";


        public MonitorSit(string niDescription)
        {
            // adapterName keeps the original text for matching NetworkInterface.Description, while
            // instanceName receives the substitutions. For example, "Intel(R) Ethernet #2" becomes
            // "Intel[R] Ethernet _2".
            this.instanceName = niDescription;
            this.adapterName = niDescription;
            this.instanceName = instanceName.Replace("\\", "_");
            this.instanceName = instanceName.Replace("/", "_");
            this.instanceName = instanceName.Replace("(", "[");
            this.instanceName = instanceName.Replace(")", "]");
            this.instanceName = instanceName.Replace("#", "_");
        }

        /// <summary>
        /// Leaves both names empty; suited to calling only the listing methods.
        /// </summary>
        public MonitorSit ()
        { }

        //new method for multiple adapter detection
        public List<string> VratAdaptery()
        {
            List<string> Adaptery = new List<string>();
            try
            {
                
                PerformanceCounterCategory cat = new PerformanceCounterCategory("Network Interface");
                string[] specInstanceJmena = cat.GetInstanceNames();
                
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    string niDescription = nic.Description;
                    // These substitutions must stay identical to the constructor's, so a listed
                    // description maps back to the same counter instance.
                    niDescription = niDescription.Replace("\\", "_");
                    niDescription = niDescription.Replace("/", "_");
                    niDescription = niDescription.Replace("(", "[");
                    niDescription = niDescription.Replace(")", "]");
                    niDescription = niDescription.Replace("#", "_");
 
                    // An adapter is listed only when a counter instance matches exactly. The
                    // unmodified description is added, because the constructor expects that form.
                    string Vysledek = specInstanceJmena.Where(x => x.Equals(niDescription)).FirstOrDefault();
                    if (!string.IsNullOrEmpty(Vysledek))
                    {
                        Adaptery.Add(nic.Description);
                    }
                }
                
                return Adaptery;
            }
            catch 
            {

                return Adaptery;
            }
        }

        public List<string> VratAdapteryOld()
        {
            List<string> Adaptery = new List<string>();
            try
            {

                PerformanceCounterCategory cat = new PerformanceCounterCategory("Network Interface");
                foreach (var x in cat.GetInstanceNames())
                {
                    // Drops instances whose first six characters are "isatap". A name shorter than
                    // six characters throws, and the catch returns the names gathered so far.
                    if (x.Substring(0, 6) != "isatap")
                    {
                        Adaptery.Add(x);
                    }
                }
                return Adaptery;
            }
            catch
            {
                return Adaptery;
            }
        }


        public bool NastavInstanceName()
        {
            try
            {
                this.NetworkUp.InstanceName = this.instanceName;
                this.NetworkDown.InstanceName = this.instanceName;
                
                NetworkInterface[] nis = NetworkInterface.GetAllNetworkInterfaces();                

                // The first interface whose description equals adapterName, or null if none does;
                // with null, the IP, speed and status readers return their fallbacks.
                NetworkCard = nis.Where(x => x.Description.ToString().Equals(adapterName)).FirstOrDefault();
               
                return true;
            }
            catch 
            {
                return false;
            }
        }

        public IPAdresa VratIP()
        {
            IPAdresa Adresy = new IPAdresa();

            try
            {
                     

                // Keeps the last non-loopback address seen for each family; with several IPv6
                // addresses, only the last one remains. A null NetworkCard returns an empty
                // IPAdresa.
                foreach (System.Net.NetworkInformation.IPAddressInformation ip in this.NetworkCard.GetIPProperties().UnicastAddresses)
                {
                    if (!System.Net.IPAddress.IsLoopback(ip.Address))
                    {
                        if (ip.Address.AddressFamily.ToString() == "InterNetworkV6")
                            Adresy.IPv6 = ip.Address.ToString();
                        else if (ip.Address.AddressFamily.ToString() == "InterNetwork")
                            Adresy.IPv4 = ip.Address.ToString();                    
                    }
                }
            }
            catch { }
            return Adresy;
            
        }

        public string VratJmenoAdapteru()
        {
            try
            {
                // Rebinds the counters and looks up the adapter again on every call, so it also
                // refreshes NetworkCard.
                this.NastavInstanceName();
                return this.NetworkCard.Name;
            }
            catch 
            {
                return "Not available";
            }
        }

        public long VratRychlostAdapteru()
        {
            try
            {
                // NetworkInterface.Speed is in bits per second.
                return this.NetworkCard.Speed;
            }
            catch 
            {
                return 0;
            }
        }

        public string VratOperacniStatus()
        {
            try
            {
                return this.NetworkCard.OperationalStatus.ToString();
            }
            catch 
            {
                return "Not available";
            }
        }

        public int RychlostDownload()
        {
            try
            {
                // The cast applies before the division; for example, 5000.7 B/s becomes 5000, then
                // 5000 / 1024 = 4 KB/s.
                return (int)this.NetworkDown.NextValue() / 1024;
            }
            catch 
            {
                // Rebinding after a failure lets a returning adapter resume being read on the next
                // call.
                this.NastavInstanceName();
                return 0;
            }
        }

        public int RychlostUpload()
        {
            try
            {
                return (int)this.NetworkUp.NextValue() / 1024;
            }
            catch 
            {
                this.NastavInstanceName();
                return 0;
            }
        }
    }
}
