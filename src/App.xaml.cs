using System;
using System.Threading;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace SystemMonitorII
{
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            foreach (string value in e.Args)
            {
                // A substring test, so any argument containing these words, such as "nobackup",
                // also matches.
                if (value.Contains("restore") || value.Contains("backup"))
                {
                    // nastaví, že se nemá vytvořit hlavní okno pro SMII
                    Nastaveni.StartHidden = true;
                    // MainWindow then never loads the settings, so the backup window gets the
                    // exe's folder and the saved settings here, before it is created.
                    Nastaveni.CestaSpustenehoSouboru = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                    new NastaveniXML().NactiNastaveni();
                    // v novém threadu spustíme další okno, které vybere další akci podle argumentu z příkazové řádky
                    try
                    {
                        // The backup window gets its own STA thread and dispatcher so it runs
                        // apart from the main window's UI thread.
                        Thread threadNewWindow = new Thread(() =>
                        {
                            SimpleBackup.HlavniOkno ho = new SimpleBackup.HlavniOkno();
                            // Ending this dispatcher when the window closes lets Dispatcher.Run
                            // return and the thread finish; the hidden main window would keep the
                            // process alive, so the application is ended on its own thread too.
                            ho.Closed += (sender1, e1) => ho.Dispatcher.InvokeShutdown();
                            ho.Closed += (sender1, e1) => this.Dispatcher.BeginInvoke(new Action(() => this.Shutdown()));
                            ho.Show();
                            System.Windows.Threading.Dispatcher.Run();
                        });
                        threadNewWindow.SetApartmentState(ApartmentState.STA);
                        // A background thread does not keep the process alive once the main
                        // application exits.
                        threadNewWindow.IsBackground = true;
                        threadNewWindow.Start();
                    }
                    catch { }
                }
            }
            // Still runs with StartupUri set, so Nastaveni.StartHidden must be honoured by the
            // main window itself.
            base.OnStartup(e);
        }
    }
}
