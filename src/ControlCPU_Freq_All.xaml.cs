/*
 * Shows the current CPU frequency in MHz as a number and as a progress bar whose scale grows to
 * the highest value seen. The bar turns to the critical colour above a threshold of
 * KritickaHranice percent of the bar's Maximum, and that threshold is recomputed whenever Maximum
 * rises. Obnov, subscribed to the window's PosliDelegata, reads MonitorCPU and updates the range,
 * colour, bar and label. When called from another thread, it marshals itself to the UI thread.
 */
using System.Windows;
using System.Windows.Controls;

namespace SystemMonitorII
{
    /// <summary>
    /// Interakční logika pro ControlCPU_Freq_All.xaml
    /// </summary>
    public partial class ControlCPU_Freq_All : UserControl
    {
        private MonitorCPU mc = new MonitorCPU();
        /// <summary>
        /// An MHz limit derived from Maximum, so it must be recomputed whenever Maximum changes.
        /// </summary>
        private int treshold;
        private int MHz;
  
        
        public ControlCPU_Freq_All(OknoZobrazeni sender)
        {
            // Přiřadíme spravnou metodu delegatovi
            // abychom jej později mohli správně vyvolat
            sender.PosliDelegata += Obnov;

            InitializeComponent();
            //Barvy            
            this.labelMhz.Foreground = Nastaveni.BarvaTextu;
            this.labelProcentoZnak.Foreground = Nastaveni.BarvaTextu;
            this.labelNapisCPUFreq.Foreground = Nastaveni.BarvaTextu;
            this.progressBarUkazatel.Background = Nastaveni.BarvaProgressbaruPozadi;
            // This is the colour until the first refresh. For the threshold below, a Maximum of
            // 3000 and a KritickaHranice of 80 give 3000 * 0.8 = 2400.
            this.progressBarUkazatel.Foreground = Nastaveni.BarvaProgressbaruNormal;
            // nastavení tresholdu
            this.treshold = (int)(this.progressBarUkazatel.Maximum * (Nastaveni.KritickaHranice / 100.0));
        }
        public void Obnov()
        {
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    //výpocet a update u progressbaru
                    this.MHz = mc.FrekvenceCPU();
                    if (this.MHz > progressBarUkazatel.Maximum)
                    {
                        // A reading above Maximum raises Maximum to that reading, so the scale
                        // never shrinks. For example, with Maximum 3000, a reading of 3600 sets
                        // Maximum to 3600 and, at 80 %, the threshold to 2880. The reading then
                        // exceeds the new threshold whenever KritickaHranice is below 100, so the
                        // critical brush is set directly.
                        this.progressBarUkazatel.Maximum = MHz;
                        treshold = (int)(progressBarUkazatel.Maximum * (Nastaveni.KritickaHranice / 100.0));
                        this.progressBarUkazatel.Foreground = Nastaveni.BarvaProgressbaruCritical;
                    }
                    else if (MHz > treshold)
                    {
                        //musíme obnovit i barvu
                        this.progressBarUkazatel.Foreground = Nastaveni.BarvaProgressbaruCritical;                        
                    }
                    else
                    {
                        // In this branch MHz is at or below the threshold; a reading under Minimum
                        // lowers Minimum so the bar can still show it.
                        if (this.MHz < progressBarUkazatel.Minimum)
                            progressBarUkazatel.Minimum = MHz;
                        this.progressBarUkazatel.Foreground =Nastaveni.BarvaProgressbaruNormal;
                    }
                    // Value is assigned after any range change, so WPF coerces it against the new
                    // limits rather than the old ones.
                    this.progressBarUkazatel.Value = MHz;

                    // The label shows the raw reading.
                    this.labelMhz.Content = MHz;
                }
                catch { }
            }
            else
            {
                // toto se vykoná v jiném vlákně, musíme
                // zavolat tuto metodu přes Delegata
                OknoZobrazeni.Delegat d = new OknoZobrazeni.Delegat(this.Obnov);
                this.Dispatcher.Invoke(d);
            }
        }
    }
}
