using System;
using System.Windows;
using System.Windows.Controls;
using SystemMonitorII.AMD;

namespace SystemMonitorII
{
    /// <summary>
    /// Interakční logika pro ControlGPU_AMD.xaml
    /// </summary>
    public partial class ControlGPU_AMD : UserControl
    {
        /// <summary>
        /// Own ADL wrapper; its worker thread reads the card and hands each reading to Obnov.
        /// </summary>
        private AMD_ADL_5 adl = new AMD_ADL_5();

        public ControlGPU_AMD(OknoZobrazeni sender, int adapterIndex)
        {
            // ukonceni vlakna pri zavreni panelu
            sender.PosliDelegataUkonceni += Ukonci;
            InitializeComponent();
            //Barvy
            this.labelNapisGPU.Foreground = Nastaveni.BarvaTextu;
            this.labelLoad.Foreground = Nastaveni.BarvaTextu;
            this.labelLoadProcent.Foreground = Nastaveni.BarvaTextu;
            this.labelProcentoZnak.Foreground = Nastaveni.BarvaTextu;
            this.labelFrequency.Foreground = Nastaveni.BarvaTextu;
            this.labelFrequencyValue.Foreground = Nastaveni.BarvaTextu;
            this.labelFanSpeed.Foreground = Nastaveni.BarvaTextu;
            this.labelFanSpeedValue.Foreground = Nastaveni.BarvaTextu;
            this.labelTemperature.Foreground = Nastaveni.BarvaTextu;
            this.labelTemperatureValue.Foreground = Nastaveni.BarvaTextu;
            this.progressBarUkazatel.Background = Nastaveni.BarvaProgressbaruPozadi;
            this.progressBarUkazatel.Foreground = Nastaveni.BarvaProgressbaruNormal;

            // InicializujADL sets Action, which keeps the worker's loop running
            adl.InicializujADL();
            adl.PosliDelegata += Obnov;
            adl.StartStatus5Threaded(adapterIndex);
        }

        /// <summary>
        /// Called from the ADL worker thread; off the UI thread it re-enters itself through
        /// Dispatcher.Invoke. A null status means the read failed.
        /// </summary>
        public void Obnov(AMD_ADL_5_Overdrive5Status status)
        {
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    if (status == null)
                    {
                        labelLoadProcent.Content = "??";
                        labelFrequencyValue.Content = "??";
                        labelFanSpeedValue.Content = "??";
                        labelTemperatureValue.Content = "??";
                        return;
                    }
                    //update progressbaru
                    this.progressBarUkazatel.Value = Math.Max(status.GpuUtilization, 0);
                    labelLoadProcent.Content = Hodnota(status.GpuUtilization, "");
                    //nastaveni barvy
                    if (status.GpuUtilization > Nastaveni.KritickaHranice)
                    {
                        progressBarUkazatel.Foreground = Nastaveni.BarvaProgressbaruCritical;
                    }
                    else
                    {
                        progressBarUkazatel.Foreground = Nastaveni.BarvaProgressbaruNormal;
                    }
                    labelFrequencyValue.Content = Hodnota(status.GpuFrequency, " MHz");
                    labelFanSpeedValue.Content = Hodnota(status.FanSpeed, (status.FanSpeedType == ATI.ADL.ADL.ADL_DL_FANCTRL_SPEED_TYPE_RPM) ? " RPM" : " %");
                    labelTemperatureValue.Content = Hodnota(status.Temperature, " °C");

                    //BENCHMARK
                    if (BenchmarkClass.Action)
                    {
                        // The worker reuses one status object, so a copy is stored.
                        AMD_ADL_5_Overdrive5Status kopie = new AMD_ADL_5_Overdrive5Status();
                        kopie.Temperature = status.Temperature;
                        kopie.GpuFrequency = status.GpuFrequency;
                        kopie.MemFrequency = status.MemFrequency;
                        kopie.GpuUtilization = status.GpuUtilization;
                        kopie.Voltage = status.Voltage;
                        kopie.FanSpeed = status.FanSpeed;
                        kopie.FanSpeedType = status.FanSpeedType;
                        BenchmarkClass.GpuBenchmarkAdd(kopie);
                    }
                }
                catch { }
            }
            else
            {
                // toto se vykoná v jiném vlákně, musíme
                // zavolat tuto metodu přes Dispatcher.Invoke
                AMD_ADL_5.Delegat d = new AMD_ADL_5.Delegat(this.Obnov);
                this.Dispatcher.Invoke(d, status);
            }
        }

        /// <summary>
        /// A reading of -1 is not known and shows as "??".
        /// </summary>
        private string Hodnota(int hodnota, string jednotka)
        {
            if (hodnota == -1)
                return "??";
            return hodnota + jednotka;
        }

        /// <summary>
        /// The panel is closing: the worker ends after its current pass.
        /// </summary>
        private void Ukonci()
        {
            adl.Action = false;
        }

        private void UserControl_MouseRightButtonDown(object sender, EventArgs e)
        {
            ContextMenu m = (ContextMenu)FindResource("GPUControlMenu");
            m.IsOpen = true;
        }

        private void MenuItem_Click_AutomaticMode(object sender, RoutedEventArgs e)
        {
            // the worker reads this on every pass
            Nastaveni.CitacGPU_AMD_AutomaticMode = true;
        }

        private void MenuItem_Click_DefaultSpeed(object sender, RoutedEventArgs e)
        {
            // 0 hands the fan back to the driver
            NastavOtacky(0);
        }

        private void MenuItem_Click_SilentSpeed(object sender, RoutedEventArgs e)
        {
            NastavOtacky(25);
        }

        private void MenuItem_Click_OptimizedSpeed(object sender, RoutedEventArgs e)
        {
            NastavOtacky(50);
        }

        private void MenuItem_Click_GameModeSpeed(object sender, RoutedEventArgs e)
        {
            NastavOtacky(75);
        }

        private void MenuItem_Click_MaximumSpeed(object sender, RoutedEventArgs e)
        {
            NastavOtacky(100);
        }

        /// <summary>
        /// A manual speed turns automatic mode off, or the worker would overwrite it on its next
        /// pass.
        /// </summary>
        private void NastavOtacky(int procent)
        {
            Nastaveni.CitacGPU_AMD_AutomaticMode = false;
            adl.NastavOtackyProcentThreaded(procent);
        }
    }
}
