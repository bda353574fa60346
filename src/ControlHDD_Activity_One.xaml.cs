/*
 * One row of the disk activity panel, showing the transfer rate of one disk letter in kB/s or
 * MB/s. The parent panel calls Obnov on each refresh, and each call asks a MonitorHDD for the
 * activity. When VratAktivitu returns -1, the row either collapses (if CitacHDDhideDisconnected is
 * set) or shows "Connecting". A valid reading makes the row visible again.
 */
using System.Windows;
using System.Windows.Controls;

namespace SystemMonitorII
{
    /// <summary>
    /// Interakční logika pro ControlHDD_Activity_One.xaml
    /// </summary>
    public partial class ControlHDD_Activity_One : UserControl
    {
        /// <summary>
        /// Created in the constructor for the given disk letter.
        /// </summary>
        private MonitorHDD mh;
        private int hodnota;
        public ControlHDD_Activity_One(string PismenoDisku)
        {
            
            InitializeComponent();

            //nastaveni barev
            this.labelActivity.Foreground = Nastaveni.BarvaTextu;
            this.labelDisk.Foreground = Nastaveni.BarvaTextu;
            //nastavení Labelu     
            labelDisk.Content = "Disk " + PismenoDisku;
            // This placeholder stays until the first valid reading.
            this.labelActivity.Content = "Connecting";
            //tvorba classy na monitorovani
            mh = new MonitorHDD(PismenoDisku);
        }
        public void Obnov()
        {
            if (this.Dispatcher.CheckAccess())
            {
                try{                    
                    //update progressbaru                    
                    this.hodnota = mh.VratAktivitu();
                    // The code treats -1 as no data for this disk.
                    if (hodnota == -1)
                    {
                        // If hiding is off, or the row is already collapsed, the label is set to
                        // "Connecting" instead.
                        if (Nastaveni.CitacHDDhideDisconnected == true && (this.Visibility != Visibility.Collapsed))
                        {                            
                            this.Visibility = Visibility.Collapsed;
                        }
                        else
                            labelActivity.Content = "Connecting";
                    }
                    else
                    {
                        if (this.Visibility != Visibility.Visible)
                            this.Visibility = Visibility.Visible;
                        // Values below 1024 are shown as kB/s. From 1024 up, the value is divided
                        // by 1024 and rounded to two decimals, so 1536 gives 1.5 MB/s, using the
                        // current culture's decimal separator.
                        if (hodnota < (1024))
                        {
                            labelActivity.Content = (hodnota + " kB/s");
                        }
                        else
                        {
                            labelActivity.Content = (System.Math.Round(((double)this.hodnota / (1024.0)), 2).ToString() + " MB/s");
                        }
                    }
                }catch
                {

                }
            }
            else
            {
                // toto se vykoná v jiném vlákně, musíme
                // zavolat tuto metodu přes Dispatcher.Invoke
                OknoZobrazeni.Delegat d = new OknoZobrazeni.Delegat(this.Obnov);
                // Invoke runs Obnov synchronously on the UI thread.
                this.Dispatcher.Invoke(d);
            }
        }
    }
}
