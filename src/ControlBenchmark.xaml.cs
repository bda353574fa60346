/*
 * Runs a benchmark recorder for CPU, GPU and RAM values, starting a recording as soon as the
 * control is built. A right-click menu starts, stops or views the recording, and an indicator
 * rectangle shows the recording state. All recording state is static on BenchmarkClass (the three
 * collections, the Action flag and CasZastaveni), so other code sees the same state.
 */
using System;
using System.Windows.Controls;
using System.Windows;

namespace SystemMonitorII
{
    public partial class ControlBenchmark : UserControl
    {
        public ControlBenchmark(Object sender)
        {
            InitializeComponent();

            // Any exception from initialization or the first start is swallowed, so the control
            // still shows even if recording did not begin.
            try
            {
                BenchmarkClass.Initialize();
                labelNapisBenchmark.Foreground = Nastaveni.BarvaTextu;
                // Null sender and args are fine because the handler reads neither.
                MenuItem_Click_StartRecording(null, null);
            }
            catch{}
        }

        private void ControlServer_PosliDelegataUkonceni()
        {
            // On the UI thread nothing is done; from another thread the method re-invokes itself
            // synchronously through the Dispatcher, where this check then passes.
            if (this.Dispatcher.CheckAccess())
            {}
            else
            {
                OknoZobrazeni.DelegatUkonceni prevod = new OknoZobrazeni.DelegatUkonceni(ControlServer_PosliDelegataUkonceni);
                this.Dispatcher.Invoke(prevod);
            }
        }

        private void UserControl_MouseRightButtonDown(object sender, EventArgs e)
        {
            // The BenchmarkMenu resource must hold MenuItems at indexes 0, 1 and 2, or the
            // indexing or casts throw.
            ContextMenu m = (ContextMenu)FindResource("BenchmarkMenu");
            MenuItem start = (MenuItem)m.Items[0];
            start.Header = "Start Status Recording";
            MenuItem stop = (MenuItem)m.Items[1];
            stop.Header = "Stop Status Recording";
            MenuItem view = (MenuItem)m.Items[2];
            view.Header = "View Recorded Value";

            // Exactly one of start and stop is enabled, following Action.
            if (BenchmarkClass.Action)
            {
                start.IsEnabled = false;
                stop.IsEnabled = true;
            }
            else
            {
                start.IsEnabled = true;
                stop.IsEnabled = false;
            }
            m.IsOpen = true;
        }

        private void MenuItem_Click_StartRecording(object sender, RoutedEventArgs e)
        {
            // Each start drops all earlier samples before reinitializing.
            BenchmarkClass.CpuUsageBenchmark.Clear();
            BenchmarkClass.GpuBenchmark.Clear();
            BenchmarkClass.RamBenchmark.Clear();
            BenchmarkClass.Initialize();
            BenchmarkClass.Action = true;
            rectangleUkazatel.Fill = Nastaveni.BarvaProgressbaruNormal;
        }

        private void MenuItem_Click_StopRecording(object sender, RoutedEventArgs e)
        {
            BenchmarkClass.Action = false;
            BenchmarkClass.CasZastaveni = DateTime.Now;
            rectangleUkazatel.Fill = Nastaveni.BarvaProgressbaruCritical;
        }

        private void MenuItem_Click_ViewRecording(object sender, RoutedEventArgs e)
        {
            GrafyHodnotHW graf = new GrafyHodnotHW();
            graf.Show();
        }
    }
}
