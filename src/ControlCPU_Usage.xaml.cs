/*
 * Shows one ControlCPU_Usage_One row per CPU core and refreshes every row whenever the owning
 * OknoZobrazeni raises PosliDelegata, reading each core's usage from one shared MonitorCPU.
 */
#region References

using System.Windows;
using System.Windows.Controls;

#endregion

namespace SystemMonitorII
{
    /// <summary>
    /// Interaction logic for ControlCPU_Usage.xaml
    /// </summary>
    public partial class ControlCPU_Usage : UserControl
    {
        private MonitorCPU mc = new MonitorCPU();

        public ControlCPU_Usage(OknoZobrazeni sender)
        {
            sender.PosliDelegata += new OknoZobrazeni.Delegat(this.Obnov);
            InitializeComponent();
            labelNapisCPUUsage.Foreground = Nastaveni.BarvaTextu;
            try
            {
                // One row is made per core, numbered from zero; if reading the core count throws,
                // the panel keeps the rows created so far.
                for (int i = 0; i < mc.PocetJader; i++)
                {
                    ControlCPU_Usage_One ctrl = new ControlCPU_Usage_One(i);
                    Panel.Children.Add(ctrl);
                }
            }
            catch
            {
                
            }
        }

        public void Obnov()
        {
            // PosliDelegata may be raised off the UI thread, so Obnov then calls itself again
            // synchronously through Dispatcher.Invoke and touches the rows only on their own
            // thread.
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    foreach (ControlCPU_Usage_One ctrl in Panel.Children)
                    {
                        ctrl.Obnov(mc.VyuzitiCPU(ctrl.CisloJadra));
                    }
                }
                catch
                {

                }
            }
            else
            {
                OknoZobrazeni.Delegat del = new OknoZobrazeni.Delegat(Obnov);
                this.Dispatcher.Invoke(del);
            }
        }
    }
}
