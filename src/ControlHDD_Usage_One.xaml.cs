/*
 * One row of the disk usage panel, showing the percentage that MistaProcent returns for one disk
 * letter on a progress bar and a label. A result of -1 collapses the row when
 * CitacHDDhideDisconnected is set; otherwise it zeroes the bar and shows "??". Any other result
 * makes the row visible and displays the value.
 */
using System.Windows;
using System.Windows.Controls;

namespace SystemMonitorII
{
    /// <summary>
    /// Interakční logika pro ControlHDD_Usage_One.xaml
    /// </summary>
    public partial class ControlHDD_Usage_One : UserControl
    {
        private MonitorHDD mh;
        /// <summary>
        /// Holds the last reading, where -1 marks a disk that returned no value.
        /// </summary>
        private int procent;
        
        
      
        public ControlHDD_Usage_One(string PismenoDisku)
        {
           
            InitializeComponent();
            //nastaveni barev
            this.labelDisk.Foreground = Nastaveni.BarvaTextu;
            this.labelProcent.Foreground = Nastaveni.BarvaTextu;
            this.labelProcentoZnak.Foreground = Nastaveni.BarvaTextu;
            this.progressBarUkazatel.Background = Nastaveni.BarvaProgressbaruPozadi;
          
            //nastavení Labelu     
            labelDisk.Content = "Disk " + PismenoDisku;
            //tvorba classy na monitorovani
            mh = new MonitorHDD(PismenoDisku);
        }
        /// <summary>
        /// There is no Dispatcher check here, so this must run on the UI thread.
        /// ControlHDD_Usage.Obnov calls it only after its own CheckAccess succeeds.
        /// </summary>
        public void Obnov()
        {
            try
            {
                //výpocet a update u progressbaru    
                this.procent = mh.MistaProcent();
                if (procent == -1)//pokud je vraceno -1 je patrně odpojena
                {
                    if (Nastaveni.CitacHDDhideDisconnected == true && (this.Visibility != Visibility.Collapsed))
                    {
                        this.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // This runs when hiding is off or the row is already collapsed.
                        this.progressBarUkazatel.Value = 0;
                        labelProcent.Content = "??";
                    }
                }
                else
                {
                    if (this.Visibility != Visibility.Visible)
                    {
                        this.Visibility = Visibility.Visible;
                    }

                    this.progressBarUkazatel.Value = procent;

                    // The label shows the bar's Value, which WPF coerces into the bar's range.
                    this.labelProcent.Content = progressBarUkazatel.Value;
                }

            }
            catch {
                
            }
        }
    }
}
