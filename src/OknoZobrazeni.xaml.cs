/*
 * Builds and drives the floating monitoring window. The constructor turns the static Nastaveni
 * values into brushes, opacity and position. It then adds one control per enabled setting to a
 * stack panel, guarding each one so a failing control only shows an error box. Most controls
 * receive the window itself, and a System.Threading.Timer created last raises PosliDelegata every
 * CasovyInterval milliseconds. Moving the window writes its position back to Nastaveni and saves
 * it through NastaveniXML, and closing disposes the timer and raises PosliDelegataUkonceni.
 */
using System;
using System.Threading;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;
using System.Linq;

namespace SystemMonitorII
{
    /// <summary>
    /// Interaction logic for OknoZobrazeni.xaml
    /// </summary>
    public partial class OknoZobrazeni : Window
    {

        /// <summary>
        /// Kept in fields so the timer and its callback stay referenced for the window's lifetime;
        /// an unreferenced System.Threading.Timer can be collected and stop firing, and
        /// Window_Closing needs this reference to dispose it.
        /// </summary>
        private TimerCallback tc;
        private Timer casovac;
        public delegate void Delegat();

        public delegate void DelegatUkonceni();

        /// <summary>
        /// Raised once per timer tick through InformujDelegata; with no subscribers a tick does
        /// nothing.
        /// </summary>
        public event Delegat PosliDelegata;
        
        /// <summary>
        /// This is called from the timer's thread-pool thread, so handlers run off the UI thread
        /// and must use the Dispatcher to touch WPF elements. The delegate is read once, so a
        /// handler removed on the UI thread meanwhile cannot leave it null between test and call.
        /// </summary>
        public void InformujDelegata()
        {
            Delegat d = this.PosliDelegata;
            if(d != null)
            {
                d();
            }
        }

        /// <summary>
        /// Raised once from Window_Closing, after the timer has been disposed.
        /// </summary>
        public event DelegatUkonceni PosliDelegataUkonceni;

        public void InformujDelegataUkonceni()
        {
            if (this.PosliDelegataUkonceni != null)
            {
              PosliDelegataUkonceni();
            }
        }
        
        public OknoZobrazeni()
        {
            // Text colour follows Pismo, and the download and upload brushes then copy it,
            // overwriting whatever they held before.
            if (Nastaveni.Pismo == "White")
            {
                Nastaveni.BarvaTextu = Brushes.White;
            }
            else
            {
                Nastaveni.BarvaTextu = Brushes.Black;
            }
            Nastaveni.BarvaDownload = Nastaveni.BarvaTextu;
            Nastaveni.BarvaUpload = Nastaveni.BarvaTextu;

            Nastaveni.BarvaProgressbaruNormal = Brushes.SeaGreen;
            Nastaveni.BarvaProgressbaruCritical = Brushes.IndianRed;
            Nastaveni.BarvaProgressbaruPozadi = Brushes.LightGray;
            
            // The background brush is built before InitializeComponent but applied after it.
            // Example: BarvaPozadiHexa -16777216 unpacks to A 255 and R, G, B 0; with
            // PruhlednostJenPozadi true the brush gets Opacity 0.8, so only the black backdrop is
            // 80 percent opaque. The colour is copied channel by channel because
            // System.Drawing.Color and WPF's Color are different types.
            try
            {
                System.Drawing.Color barva = System.Drawing.Color.FromArgb(Nastaveni.BarvaPozadiHexa);
                SolidColorBrush scb = new SolidColorBrush(Color.FromArgb(barva.A,barva.R,barva.G,barva.B));
                if (Nastaveni.PruhlednostJenPozadi) { scb.Opacity = Nastaveni.PruhlednostPozadi; }
                Nastaveni.PozadiOkna = scb;
            }
            catch
            {
                // Any failure leaves a transparent brush rather than null, so the assignment to
                // Background below always has a brush.
                Nastaveni.PozadiOkna = Brushes.Transparent;
            }

            // RamOkna and stackPanelPanelZobrazeni are usable only after InitializeComponent,
            // which is why every use of them comes after this call.
            InitializeComponent();
            this.RamOkna.MouseLeftButtonDown += RamOkna_MouseLeftButtonDown;

            this.Background = Nastaveni.PozadiOkna;
            Left = Nastaveni.PoziceX;
            Top = Nastaveni.PoziceY;

            // The lock state is reset from StartLocked on each construction, so unlocking one
            // window is not carried over to the next.
            Nastaveni.ZamekZobrazeni = Nastaveni.StartLocked;

            // Controls are added in this fixed order, which becomes their top-to-bottom order in
            // the panel. Each has its own try, so an exception from one constructor shows a
            // message box and the remaining controls are still added.
            if (Nastaveni.CitacJmenoPC)
            {
                try
                {
                    this.stackPanelPanelZobrazeni.Children.Add(new ControlName());
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message,"Error",MessageBoxButton.OK,MessageBoxImage.Error);
                }
            }

            if (Nastaveni.CitacPowerUptime)
            {
                try
                {
                    this.stackPanelPanelZobrazeni.Children.Add(new ControlTime(this));
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            if (Nastaveni.CitacCpuUsage)
            {
                try
                {
                    this.stackPanelPanelZobrazeni.Children.Add(new ControlCPU_Usage(this));
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            // When the OS major version is 5, this control is skipped without any message.
            if (Nastaveni.CitacCpuFrequencyTotal && System.Environment.OSVersion.Version.Major != 5) // majorVer 5 == XP
            {
                try
                {
                    this.stackPanelPanelZobrazeni.Children.Add(new ControlCPU_Freq_All(this));
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            if (Nastaveni.CitacMemory)
            {
                try
                {
                    this.stackPanelPanelZobrazeni.Children.Add(new ControlRAM(this));
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            // The outer try also covers the condition itself, so an exception raised there, such
            // as from a null CitacGPU_AMD_List, is reported instead of ending construction.
            try
            {
                if (Nastaveni.CitacGPU && Nastaveni.CitacGPU_AMD_List.Count > 0 && Nastaveni.CitacGPU_AMD_MonitoredIndex > -1)
                {
                    try
                    {
                        this.stackPanelPanelZobrazeni.Children.Add(new ControlGPU_AMD(this, Nastaveni.CitacGPU_AMD_MonitoredIndex));
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                
            }
            catch(Exception exc)
            {
                MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }

            if (Nastaveni.CitacHddUsageSimple)
            {
                // The control is built only when at least one disk is checked, but it receives the
                // whole list, unchecked entries included.
                if (Nastaveni.CitacHddDisky.Where(x => x.IsChecked == true).Count() > 0)
                {
                    try
                    {
                        this.stackPanelPanelZobrazeni.Children.Add(new ControlHDD_Usage(this, Nastaveni.CitacHddDisky));
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }

            if (Nastaveni.CitacHddActivity)
            {
                if (Nastaveni.CitacHddDiskyActivity.Where(x => x.IsChecked == true).Count() > 0)
                {
                    try
                    {
                        this.stackPanelPanelZobrazeni.Children.Add(new ControlHDD_Activity(this, Nastaveni.CitacHddDiskyActivity));
                    }
                    catch (Exception exc)
                    {
                        MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }

            // Creates one control per checked adapter, with lajnQueue counting only checked items.
            // Example: adapters A checked, B unchecked, C checked give A index 0 and C index 1.
            // Because a single try surrounds the loop, an exception stops the remaining adapters
            // while those already added stay.
            if (Nastaveni.CitacLanSimple && Nastaveni.CitacLanAdapterySimple.Count > 0)
            {
                try
                {
                    int lajnQueue = 0;
                    foreach (MyCheckedListItem item in Nastaveni.CitacLanAdapterySimple)
                    {
                        if (item.IsChecked)
                        {
                            this.stackPanelPanelZobrazeni.Children.Add(new ControlLAN(this, item.Content, lajnQueue));
                            lajnQueue++;
                        }
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            if (Nastaveni.CitacBattery)
            {
                try
                {
                    this.stackPanelPanelZobrazeni.Children.Add(new ControlBattery(this));
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            if (Nastaveni.CitacSimpleBackup)
            {
                try
                {
                    this.stackPanelPanelZobrazeni.Children.Add(new ControlSimpleBackup());
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            if (Nastaveni.ControlBenchmark)
            {
                try
                {
                    this.stackPanelPanelZobrazeni.Children.Add(new ControlBenchmark(this));
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            // Whole-window opacity, the other branch of PruhlednostJenPozadi: text and bars fade
            // as well, while the background brush keeps its own full opacity.
            if (Nastaveni.PruhlednostJenPozadi == false)
            {
                try
                {
                    this.Opacity = Nastaveni.PruhlednostPozadi;
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            tc = new TimerCallback(CasovacTick);
            // Created last, after every control has been added. A dueTime of 0 fires the first
            // tick at once, then every CasovyInterval milliseconds; the value is read only here,
            // so later changes do not affect this timer.
            casovac = new Timer(tc, null, 0, Nastaveni.CasovyInterval);
        }

        private void RamOkna_MouseLeftButtonDown(Object sender, MouseButtonEventArgs e)
		{
            try
            {
                // Dragging happens only while unlocked, and any exception from DragMove is shown
                // in a message box rather than propagated.
                if (Nastaveni.ZamekZobrazeni == false)
                {
                    this.DragMove();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
		}

        /// <summary>
        /// Ignores its state argument, which the constructor passes as null.
        /// </summary>
        private void CasovacTick(object obj)
        {
            InformujDelegata();
        }

        private void Window_LocationChanged(object sender, EventArgs e)
        {
            try
            {
                // The casts truncate, so Left 1000.7 is stored as 1000. The settings file is
                // rewritten on every location change, so a drag saves it repeatedly, and any
                // failure is swallowed without notice.
                Nastaveni.PoziceX = (int)this.Left;
                Nastaveni.PoziceY = (int)this.Top;

                //ukladani nasteveni
                NastaveniXML ukladani = new NastaveniXML();
                ukladani.UlozNastaveni();
            }
            catch { }
        }


        /// <summary>
        /// This stops the timer and notifies listeners; closing is never cancelled here.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Disposing first stops new ticks from starting, though a tick callback already in
            // progress may still be running while PosliDelegataUkonceni is raised.
            casovac.Dispose();
            InformujDelegataUkonceni();
        }
    }
}
