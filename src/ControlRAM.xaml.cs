/*
 * A memory panel. The total capacity is set once at construction. On each PosliDelegata firing,
 * Obnov updates the usage percentage on a progress bar and a label, along with the used megabytes.
 * While BenchmarkClass.Action is set, each refresh also passes a used-memory reading to
 * BenchmarkClass.RamBenchmarkAdd. Calls from other threads are re-run on the UI thread through the
 * Dispatcher.
 */
using System.Windows;
using System.Windows.Controls;

namespace SystemMonitorII
{
    /// <summary>
    /// Interakční logika pro ControlRAM.xaml
    /// </summary>
    public partial class ControlRAM : UserControl
    {
        /// <summary>
        /// The field initializer runs before the constructor body, so KapacitaPameti can be read
        /// there.
        /// </summary>
        private MonitorRAM mr = new MonitorRAM();

        public ControlRAM(OknoZobrazeni sender)
        {
            sender.PosliDelegata += Obnov;
            InitializeComponent();
            //nastavení barev
            this.labelNapisMemory.Foreground = Nastaveni.BarvaTextu;
            this.labelProcento.Foreground = Nastaveni.BarvaTextu;
            this.labelProcentoZnak.Foreground = Nastaveni.BarvaTextu;
            this.labelRAM.Foreground = Nastaveni.BarvaTextu;
            this.labelTotal.Foreground = Nastaveni.BarvaTextu;
            this.labelTotalValue.Foreground = Nastaveni.BarvaTextu;
            this.labelTotalValue.Content = "Connecting";
            this.labelUsedValue.Content = "Connecting"; 
            this.labelUsed.Foreground = Nastaveni.BarvaTextu;
            this.labelUsedValue.Foreground = Nastaveni.BarvaTextu;
            this.progressBarUkazatel.Background = Nastaveni.BarvaProgressbaruPozadi;
          
            // The total overwrites the earlier "Connecting" text. The used value and the
            // percentage keep their placeholders until the first Obnov.
            labelTotalValue.Content = mr.KapacitaPameti + " MB";
            labelUsedValue.Content = "Connecting";
            labelProcento.Content = "???";            
        }
        public void Obnov()
        {
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    // nastavení progresbaru
                    this.progressBarUkazatel.Value = mr.VyuzitiRAM();
                    // The label shows the bar's coerced Value.
                    labelProcento.Content = progressBarUkazatel.Value;
                    labelUsedValue.Content = mr.PouzitaRAM() + " MB";

                    //BENCHMARK
                    if (BenchmarkClass.Action)
                    {
                        // PouzitaRAM is called again here, so the benchmark receives a separate
                        // reading that may differ from the one just displayed.
                        BenchmarkClass.RamBenchmarkAdd(mr.PouzitaRAM());
                    }


                }
                catch { }
            }
            else
            {
                // toto se vykoná v jiném vlákně, musíme
                // zavolat tuto metodu přes Delegata
                OknoZobrazeni.Delegat d = new OknoZobrazeni.Delegat(this.Obnov);
                // Invoke runs Obnov synchronously on the UI thread.
                this.Dispatcher.Invoke(d);
            }
        }
    }
}
