/*
 * Shows battery charge as a progress bar and a percentage, plus the charge status and either the
 * remaining time or "Power Line" when NapajenoZeSite returns true. The constructor subscribes
 * Obnov to the owning window's PosliDelegata and applies colours from Nastaveni. Each time that
 * delegate fires, Obnov reads the MonitorBaterie held in mb and redraws. Calls that arrive on
 * another thread are re-run on the UI thread through the Dispatcher.
 */
using System.Windows;
using System.Windows.Controls;

namespace SystemMonitorII
{
    /// <summary>
    /// Interakční logika pro ControlBattery.xaml
    /// </summary>
    public partial class ControlBattery : UserControl
    {
        /// <summary>
        /// One monitor per panel, created with the control and queried on every refresh.
        /// </summary>
        MonitorBaterie mb = new MonitorBaterie();
        public ControlBattery(OknoZobrazeni sender)
        {
            // From here on, each firing of the window's PosliDelegata refreshes this panel.
            sender.PosliDelegata += Obnov;
            InitializeComponent();
            //Barvy
            this.labelNapisBattery.Foreground = Nastaveni.BarvaTextu;
            this.labelProcent.Foreground = Nastaveni.BarvaTextu;
            this.labelProcentoZnak.Foreground = Nastaveni.BarvaTextu;
            this.labelCharge.Foreground = Nastaveni.BarvaTextu;
            this.labelNapisStatus.Foreground = Nastaveni.BarvaTextu;
            this.labelSupplyValue.Foreground = Nastaveni.BarvaTextu;
            this.progressBarUkazatel.Background = Nastaveni.BarvaProgressbaruPozadi;
        }

        public void Obnov()
        {
            // CheckAccess is true only on the thread that owns this control; on any other thread
            // the else branch marshals the call.
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    //udpate progressbaru
                    this.progressBarUkazatel.Value = mb.NabitoProcent();
                    // The label shows the bar's Value, not the raw reading, so it matches what the
                    // bar shows after WPF clamps the value to Minimum and Maximum.
                    labelProcent.Content = progressBarUkazatel.Value;
                    //nastaveni barvy
                    if (progressBarUkazatel.Value < Nastaveni.KritickaHraniceBaterie)
                    {
                        
                        // The test is strictly below the threshold: with a threshold of 20, a
                        // value of 19 gets the critical brush and a value of 20 the normal one.
                        progressBarUkazatel.Foreground= Nastaveni.BarvaProgressbaruCritical;
                    }
                    else
                    {
                        
                        progressBarUkazatel.Foreground = Nastaveni.BarvaProgressbaruNormal;
                    }                   
                    //vykresleni
                    if (mb.NapajenoZeSite())
                    {
                        // The status text is set the same way in both branches; only the supply
                        // label differs.
                        labelCharge.Content =  mb.ChargeStatus();
                        labelSupplyValue.Content = "Power Line";
                    }
                    else
                    {
                        labelCharge.Content = mb.ChargeStatus();
                        labelSupplyValue.Content = mb.ZbyvajiciCas();
                    }
                    

                }catch
                {
                    // An exception from the monitor puts placeholder texts in the labels, while
                    // the bar keeps whatever value and colour were last assigned.
                    labelProcent.Content = "??";
                    labelCharge.Content = "Connecting";
                    labelSupplyValue.Content = "Connecting";
                }

               
            }
            else
            {
                // toto se vykoná v jiném vlákně, musíme
                // zavolat tuto metodu přes Dispatcher.Invoke
                OknoZobrazeni.Delegat d = new OknoZobrazeni.Delegat(this.Obnov);
                // Invoke blocks the calling thread until Obnov has run on the UI thread, where it
                // takes the first branch.
                this.Dispatcher.Invoke(d);
            }
        }
    }
}
