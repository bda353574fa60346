using System;
using System.Windows;
using System.Windows.Controls;

namespace SystemMonitorII
{
    /// <summary>
    /// Control se zobrazuje na hlavní stránce, má na starosti obsluhu času chodu systému
    /// </summary>
    public partial class ControlTime : UserControl
    {
        /// <summary>
        /// Konstruktor nastavuje barvy
        /// </summary>
        /// <param name="sender">objekt okna zobrazení</param>
        public ControlTime(OknoZobrazeni sender)
        {
            // Subscribes before InitializeComponent; a tick that arrives before the labels exist
            // throws inside Obnov and is swallowed there.
            sender.PosliDelegata += this.Obnov;
            InitializeComponent();
            this.labelNapisTime.Foreground = Nastaveni.BarvaTextu;
            this.labelNapisTimeValue.Foreground = Nastaveni.BarvaTextu;
        }

        /// <summary>
        /// Obsluha času pro zobrazení
        /// </summary>
        private void Obnov()
        {
            // Updates from timer threads are passed to the UI thread through Dispatcher.Invoke,
            // which blocks the caller until the update ends.
            if (this.CheckAccess())
            {
                try
                {
                    cas = ms.VratCasChoduSystemu();
                    // Only whole days, hours, minutes and seconds are shown; for example 1 day
                    // 2:03:04.5 shows as "1 d, 2 h, 3 m, 4 s".
                    labelNapisTimeValue.Content = cas.Days + " d, " + cas.Hours + " h, " + cas.Minutes + " m, " + cas.Seconds + " s";
                }
                catch
                {
                }
            }
            else
            {
                OknoZobrazeni.Delegat d = new OknoZobrazeni.Delegat(this.Obnov);
                this.Dispatcher.Invoke(d);
            }
        }

        /// <summary>
        /// Instance monitorovací třídy
        /// </summary>
        private MonitorSYS ms = new MonitorSYS();

        /// <summary>
        /// Objekt času uchování
        /// </summary>
        private TimeSpan cas;
    }
}
