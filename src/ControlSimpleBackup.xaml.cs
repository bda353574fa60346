/*
 * Runs the SimpleBackup control. A one-minute timer compares the clock with the scheduled hour and
 * minute from Nastaveni and starts a backup once during a matching minute. Context menu items
 * start a backup at once, open the settings window, or switch scheduling on and off. Each backup
 * and the settings window run on their own background STA thread with a private dispatcher loop
 * that ends when the window closes. The isActive flag gates scheduled backups and picks the
 * indicator colour, while zaloha and the shared Nastaveni.BeziZaloha flag stop a backup from being
 * started twice.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Threading;
using System.Windows.Threading;
using SystemMonitorII.SimpleBackup;

namespace SystemMonitorII
{
    /// <summary>
    /// Control obsluhy SimpleBackupu v Systém Monitor II
    /// </summary>
    public partial class ControlSimpleBackup : UserControl
    {
        /// <summary>
        /// Callback pro časovač
        /// </summary>
        private TimerCallback tc;

        /// <summary>
        /// Časovač SimpleBackupu
        /// </summary>
        private Timer casovac;

        /// <summary>
        /// Bylo provedeno zálohování
        /// </summary>
        private bool zaloha = false;

        /// <summary>
        /// Status zda se má spouštět od daného intervalu
        /// </summary>
        private bool isActive = false;

        /// <summary>
        /// Událost delegáta
        /// </summary>
        public event Delegat PosliDelegata;

        /// <summary>
        /// Informování delegáta
        /// </summary>
        public void InformujDelegata()
        {
            // Raises PosliDelegata only when at least one handler is subscribed; with none, the
            // call does nothing.
            if (PosliDelegata != null)
                PosliDelegata();
        }

        /// <summary>
        /// Delegát control
        /// </summary>
        public delegate void Delegat();

        /// <summary>
        /// Konstruktor tohoto controlu
        /// </summary>
        public ControlSimpleBackup()
        {
            InitializeComponent();
            this.labelNapisSimpleBackup.Foreground = Nastaveni.BarvaTextu;
            if (Nastaveni.SBplanovaneZalohovaniAktivace)
            {
                tc = new TimerCallback(CasovacTick);
                // Due time 0 runs CasovacTick at once and then every 60000 ms (one minute) on a
                // thread-pool thread, so the schedule is checked once per minute.
                casovac = new Timer(tc, null, 0, 60000);
                rectangleUkazatel.Fill = Nastaveni.BarvaProgressbaruNormal;
                isActive = true;
            }
            else
                rectangleUkazatel.Fill = Nastaveni.BarvaProgressbaruCritical;
        }

        /// <summary>
        /// Obnoví hlavní okno
        /// </summary>
        public void Obnov()
        {
            // Called from another thread, the else branch re-enters Obnov through
            // Dispatcher.Invoke, which waits until the UI thread has run it.
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    Thread progress = new Thread(() =>
                    {
                        SimpleBackup.Progress pg = new SimpleBackup.Progress(true);
                        pg.ZalohaNaDisk();
                        pg.Closed += (sender1, e1) =>
                            pg.Dispatcher.InvokeShutdown();
                        // Dispatcher.Run blocks this thread in a message loop for the Progress
                        // window; the Closed handler shuts that loop down so the thread can
                        // finish.
                        System.Windows.Threading.Dispatcher.Run();
                    });
                    // WPF windows need an STA thread, and IsBackground stops this thread from
                    // keeping the process alive on exit.
                    progress.SetApartmentState(ApartmentState.STA);
                    progress.IsBackground = true;
                    progress.Start();
                }
                catch
                {
                }
            }
            else
            {
                Delegat d = new Delegat(this.Obnov);
                this.Dispatcher.Invoke(d);
            }
        }

        #region Časová odezva

        /// <summary>
        /// Obsluha časovače
        /// </summary>
        /// <param name="obj">Objekt času</param>
        public void CasovacTick(object obj)
        {
            try
            {
                int minuty, hodiny;
                minuty = System.DateTime.Now.Minute;
                hodiny = System.DateTime.Now.Hour;
                // Example: with 14:30 scheduled, the tick at 14:30 backs up and sets zaloha, so a
                // second tick still inside 14:30 is skipped. The first tick at 14:31 sees a
                // different minute and clears zaloha, so the next 14:30 runs again.
                if (isActive && hodiny == Nastaveni.SBplanovaniHodiny && minuty == Nastaveni.SBplanovaniMinuty && !zaloha)
                    Zalohuj();
                else if (minuty != Nastaveni.SBplanovaniMinuty)
                    zaloha = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Zálohuje manuálně
        /// </summary>
        private void Zalohuj()
        {
            // zaloha is set even when a backup is already running, so the timer does not retry
            // within the same minute.
            zaloha = true;
            try
            {
                if (!Nastaveni.BeziZaloha)
                {
                    // The shared flag is set before the thread starts, so any call that arrives in
                    // the meantime skips the backup.
                    Nastaveni.BeziZaloha = true;
                    Thread progress = new Thread(() =>
                    {
                        SimpleBackup.Progress pg = new SimpleBackup.Progress(true);
                        pg.ZalohaNaDisk();
                        pg.Closed += (sender1, e1) =>
                            pg.Dispatcher.InvokeShutdown();
                        System.Windows.Threading.Dispatcher.Run();
                    });
                    progress.SetApartmentState(ApartmentState.STA);
                    progress.IsBackground = true;
                    progress.Start();
                }
            }
            catch
            {
            }
        }
        #endregion

        #region Obsluha Context menu

        /// <summary>
        /// Akce spuštění kontextového menu
        /// </summary>
        /// <param name="sender">Objekt odesílatel</param>
        /// <param name="e">Argument události</param>
        private void UserControl_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            ContextMenu context = (ContextMenu)this.FindResource("SimpleBackupMenu");
            context.IsOpen = true;
        }

        /// <summary>
        /// Volba menu Nastavení
        /// </summary>
        /// <param name="sender">Objekt odesílatel</param>
        /// <param name="e">Argument události</param>
        private void SBMenuSettings(object sender, RoutedEventArgs e)
        {
            Thread progress = new Thread(() =>
            {
                // The settings window gets its own STA thread and dispatcher and runs apart from
                // this control's UI thread. Closing the window shuts that dispatcher down and ends
                // the thread.
                HlavniOkno ho = new HlavniOkno();
                ho.Closed += (sender1, e1) =>
                    ho.Dispatcher.InvokeShutdown();
                ho.Show();
                System.Windows.Threading.Dispatcher.Run();
            });
            progress.SetApartmentState(ApartmentState.STA);
            progress.IsBackground = true;
            progress.Start();
        }

        /// <summary>
        /// Zálohuj ihned
        /// </summary>
        /// <param name="sender">Objekt odesílatel</param>
        /// <param name="e">Argument události</param>
        private void SBMenuBackupNow(object sender, RoutedEventArgs e)
        {
            Zalohuj();
        }

        /// <summary>
        /// Funguj od daného času
        /// </summary>
        /// <param name="sender">Objekt odesílatel</param>
        /// <param name="e">Argument události</param>
        private void SBMenuPlay(object sender, RoutedEventArgs e)
        {
            // A timer is created only when none exists, so pressing Play again does not add a
            // second timer.
            if (tc == null && casovac == null)
            {
                tc = new TimerCallback(CasovacTick);
                casovac = new Timer(tc, null, 0, 60000);
            }
            rectangleUkazatel.Fill = Nastaveni.BarvaProgressbaruNormal;
            isActive = true;
        }

        /// <summary>
        /// Nefunguj od daného času
        /// </summary>
        /// <param name="sender">Objekt odesílatel</param>
        /// <param name="e">Argument události</param>
        private void SBMenuStop(object sender, RoutedEventArgs e)
        {
            // The timer keeps running, but with isActive false CasovacTick skips backups and still
            // clears zaloha when the minute changes.
            isActive = false;
            rectangleUkazatel.Fill = Nastaveni.BarvaProgressbaruCritical;
        }
        #endregion

        /// <summary>
        /// Obsluha otevření simpleBackupu pomocí dvojkliku
        /// </summary>
        /// <param name="sender">Odesílatel</param>
        /// <param name="e">Argument události</param>
        private void UserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-click opens the same settings window as the menu item; the null sender and
            // arguments are never read by SBMenuSettings.
            SBMenuSettings(null, null);
        }
    }
}
