/*
 * A panel for one network interface, showing download and upload rates from a MonitorSit created
 * for the instance name. The header shows either the adapter name from the monitor or the raw
 * instance string, depending on NetNameOrDescription, shortened by zkratNazev. Obnov, subscribed
 * to the window's PosliDelegata, formats each rate as kB/s below 1024 and as MB/s from 1024 up. It
 * marshals to the UI thread when called from elsewhere. Any exception during setup is shown in a
 * message box.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace SystemMonitorII
{
    public partial class ControlLAN : UserControl
    {
        /// <summary>
        /// If the MonitorSit constructor throws, this stays null. Every later Obnov then fails
        /// inside its empty catch, and the value labels are not updated.
        /// </summary>
        private MonitorSit ms;

        /// <summary>
        /// Holds the last rates read, which the formatting treats as kB/s.
        /// </summary>
        private int download;
        private int upload;
        


        /// <summary>
        /// Instance names the network interface this panel watches; poradi is not used.
        /// </summary>
        public ControlLAN(OknoZobrazeni sender,string Instance,int poradi)
        {
            // Přiřadíme spravnou metodu delegatovi
            // abychom jej později mohli správně vyvolat
            sender.PosliDelegata += Obnov;

            this.InitializeComponent();
            // The colours and header are set inside this try, so a failing MonitorSit also skips
            // them.
            try
            {
                ms = new MonitorSit(Instance);
                // nastavení barev
                this.labelDownload.Foreground = Nastaveni.BarvaTextu;
                this.labelDownloadValue.Foreground = Nastaveni.BarvaDownload;
                this.labelNapisLAN.Foreground = Nastaveni.BarvaTextu;
                this.labelUpload.Foreground = Nastaveni.BarvaTextu;
                this.labelUploadValue.Foreground = Nastaveni.BarvaUpload;
                //nastavení labelu s názvem interfacu
                string nazev ="";
                // true selects the adapter name reported by the monitor; false selects the
                // instance string.
                if (Nastaveni.NetNameOrDescription == true)
                {
                    nazev  = ms.VratJmenoAdapteru();
                }
                else
                {
                    nazev = Instance;
                }
                labelNapisLAN.Content = zkratNazev(nazev);
            }
            catch (Exception a)
            {
                MessageBox.Show(a.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Cuts a name at a word boundary within its first 20 characters. For example, "Local Area
        /// Connection Number 2" is cut to "Local Area Connectio", and its last space at index 10
        /// leaves "Local Area".
        /// </summary>
        private string zkratNazev(string vstup)
        {
            // Length 20 or less is returned unchanged.
            if (vstup.Length <21)
                return vstup;
            string novy = vstup.Substring(0, 20);
            int mezera = novy.LastIndexOf(" ");
            // A result below 1 covers both no space (-1) and a space at index 0, where cutting
            // would give an empty string; in those cases the plain 20-character cut is kept.
            if (mezera < 1)
                return novy;
           return novy.Substring(0, mezera);
            
        } 
        public void Obnov()
        {
            if (this.Dispatcher.CheckAccess())
            {
                //výpocet a update u labelu
                try
                {

                    // update nastaveni
                    this.download = ms.RychlostDownload();
                    this.upload = ms.RychlostUpload();
                    // Examples: 1023 stays "1023 kB/s", and 2560 becomes 2560 / 1024 = "2.5 MB/s";
                    // upload follows the same rule.
                    if (download < 1024)
                    {
                        labelDownloadValue.Content = this.download + " kB/s";
                    }
                    else
                    {
                        labelDownloadValue.Content = (System.Math.Round((double)this.download / 1024.0, 2).ToString() + " MB/s");
                    }
                    if (upload < 1024)
                    {
                        labelUploadValue.Content = this.upload + " kB/s";
                    }
                    else
                    {
                        labelUploadValue.Content = (System.Math.Round((double)this.upload / 1024.0, 2).ToString() + " MB/s");
                    }
                }
                catch { }
            }
            else
            {
                // toto se vykoná v jiném vlákně, musíme
                // zavolat tuto metodu přes Delegata
                OknoZobrazeni.Delegat d = new OknoZobrazeni.Delegat(this.Obnov);
                // Invoke blocks until Obnov has run on the UI thread.
                this.Dispatcher.Invoke(d);
            }
        }
    }

}
