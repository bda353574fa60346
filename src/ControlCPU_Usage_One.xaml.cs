/*
 * Shows one core's usage as a number and a progress bar, colored from Nastaveni, and passes each
 * value to BenchmarkClass while its Action flag is set.
 */
#region References

using System.Text;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace SystemMonitorII
{
    /// <summary>
    /// Interaction logic for ControlCPU_Usage_One.xaml
    /// </summary>
    public partial class ControlCPU_Usage_One : UserControl
    {
        private int cisloJadra;

        public ControlCPU_Usage_One(int CisloJadraCPU)
        {
            InitializeComponent();
            this.labelJadro.Foreground = Nastaveni.BarvaTextu;
            this.labelProcent.Foreground = Nastaveni.BarvaTextu;
            this.labelProcentoZnak.Foreground = Nastaveni.BarvaTextu;
            this.progressBarUkazatel.Background = Nastaveni.BarvaProgressbaruPozadi;
            cisloJadra = CisloJadraCPU;
            // For core index 0 the label reads Core0:, so numbering starts at zero as passed in.
            this.labelJadro.Content = new StringBuilder().Append("Core").Append(cisloJadra).Append(":").ToString();
        }

        public void Obnov(int Procent)
        {
            try
            {
                // ControlCPU_Usage.Obnov calls this on the UI thread; a value is recorded for the
                // benchmark only when Action is true at that moment, tagged with this core's
                // number.
                this.labelProcent.Content = Procent;
                this.progressBarUkazatel.Value = Procent;
                if (BenchmarkClass.Action)
                {
                    BenchmarkClass.CpuUsageBenchmarkAdd(Procent, cisloJadra);
                }
            }
            catch
            {
            }
          
        }

        /// <summary>
        /// Changing CisloJadra changes which core the parent reads on the next refresh, but not the
        /// label.
        /// </summary>
        public int CisloJadra
        {
            get { return cisloJadra; }
            set { cisloJadra = value; }
        }
    }
}
