/*
 * The main WPF window is kept hidden and acts as the host. Its constructor records the
 * executable's folder in Nastaveni and, unless StartHidden is set, calls Startuj. Startuj loads
 * the settings, picks the AMD GPU to monitor, opens the OknoZobrazeni display panel and puts an
 * icon in the tray. Clicking the tray icon opens the "KontextoveMenu" resource. Its handlers lock
 * or unlock the panel, reopen the settings, move the panel to the screen origin, start a backup
 * window on its own thread, or exit. Nastaveni is static state shared by these handlers.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows;
using System.IO;
using System.Threading;
using SystemMonitorII.AMD;

namespace SystemMonitorII
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Stays null until Startuj reaches the tray icon setup.
        /// </summary>
        private NotifyIcon informacniIkona = null;
        /// <summary>
        /// The display panel. MenuNastaveni replaces it after a settings change, and MenuUkoncit
        /// closes it on exit.
        /// </summary>
        private OknoZobrazeni oz = null;
        public MainWindow()
        {
            InitializeComponent();
            // Set first in the constructor, so it is already in place when Startuj runs.
            Nastaveni.CestaSpustenehoSouboru = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // When StartHidden is true, only the window is hidden; the panel and tray icon are not
            // created until something calls the public Startuj.
            if (Nastaveni.StartHidden == false)
                Startuj();
            else
                this.Hide();
        }

        public void Startuj()
        {
            try
            {
                NastaveniXML nxml = new NastaveniXML();
                // A failed settings load leads to the Installer dialog. The AMD scan runs only
                // when the settings loaded, so after a successful install the panel opens without
                // a GPU selection.
                if (!nxml.NactiNastaveni())
                {
                    Installer i = new Installer();
                    i.ShowDialog();
                    // When the installer is dismissed without acting, the window closes and
                    // nothing below is built, so the application ends.
                    if(!i.Action)
                    {
                        this.Close();
                        return;
                    }
                }
                else
                {
                    //skenování přítomnosti AMD Radeon karet                   
                    AMD_ADL_5 ADL = new AMD_ADL_5();
                    ADL.InicializujADL();
                    // The GPU list is filled only when ADL initialised and reported adapters.
                    // VratUnikatniAdaptery may still return an empty list, which is checked next.
                    if ((ADL.Action == true) && (ADL.Adaptery.Count > 0))
                    {
                        Nastaveni.CitacGPU_AMD_List = ADL.VratUnikatniAdaptery();
                        if (Nastaveni.CitacGPU_AMD_List.Count > 0)
                        {
                            try
                            {
                                // Restores the saved choice by checking the item whose GpuIndex
                                // equals CitacGPU_AMD_MonitoredIndex. Example: saved index 2 with
                                // items 0 and 1 finds no match, so the first item is checked and
                                // the saved index is set to 0.
                                MyCheckedGPUListItem selectedItem = Nastaveni.CitacGPU_AMD_List.Where(x => x.GpuIndex == Nastaveni.CitacGPU_AMD_MonitoredIndex).FirstOrDefault();
                                if (selectedItem != null)
                                {
                                    selectedItem.IsChecked = true;

                                }
                                else  
                                {
                                    Nastaveni.CitacGPU_AMD_List[0].IsChecked = true;
                                    Nastaveni.CitacGPU_AMD_MonitoredIndex = 0;
                                }
                            }
                            catch
                            {
                                // Any exception during selection also checks the first item; the
                                // list is known to be non-empty at this point.
                                Nastaveni.CitacGPU_AMD_List[0].IsChecked = true;
                                Nastaveni.CitacGPU_AMD_MonitoredIndex = 0;
                            }                            
                        }
                    }
                }
                // Steps run in order: show the panel, hide this window, then show the tray icon.
                // An exception part way shows its message and leaves the later steps undone.
                oz = new OknoZobrazeni();
                oz.Show();
                this.Hide();
                informacniIkona = new NotifyIcon();
                informacniIkona.Text = "SystemMonitorII v3.0";
                informacniIkona.Icon = Properties.Resources.ikona;
                informacniIkona.Click += new EventHandler(informacniIkona_Click);                
                informacniIkona.Visible = true;                
                
            }
            catch (Exception e)
            {
                System.Windows.MessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                
            }
        }

        private void informacniIkona_Click(object sender, EventArgs e)
        {
            // Item 0 of the menu is the lock entry. Its header is refreshed from ZamekZobrazeni
            // each time, so it reflects the current lock state before the menu opens.
            System.Windows.Controls.ContextMenu cm = (System.Windows.Controls.ContextMenu)this.FindResource("KontextoveMenu");
            System.Windows.Controls.MenuItem mi = (System.Windows.Controls.MenuItem)cm.Items[0];
            if (Nastaveni.ZamekZobrazeni) mi.Header = "Unlock Panel";
            else mi.Header = "Lock Panel";
            cm.IsOpen = true;
        }

        private void MenuUkoncit(object sender, RoutedEventArgs e)
        {
            
            try
            {
                // Closes the panel, disposes the tray icon so it leaves the notification area,
                // then closes this window. An exception at any step silently skips the rest.
                if (oz != null) 
                    oz.Close();
                informacniIkona.Dispose();
                this.Close();
            }
            catch 
            {
                return;
            }
        }

        private void MenuNastaveni(object sender, RoutedEventArgs e)
        {
            try
            {
                OknoNastaveni onast = new OknoNastaveni();
                onast.ShowDialog();
                // The panel is rebuilt from scratch only when the dialog reports Action; otherwise
                // the existing panel stays as it is.
                if (onast.Action == true)
                {
                    if (oz != null)
                    {
                        oz.Close();
                        oz = null;
                    }
                    oz = new OknoZobrazeni();
                    oz.Show();
                }
            }
            catch 
            {
                return;
            }
        }

        private void MenuUzamkni(object sender, RoutedEventArgs e)
        {
            try
            {
                // Flips the shared lock flag and sets the clicked item's header to the action that
                // is now available.
                if (Nastaveni.ZamekZobrazeni)
                {
                    Nastaveni.ZamekZobrazeni = false;
                    ((System.Windows.Controls.MenuItem)sender).Header = "Lock Panel";
                }
                else
                {
                    Nastaveni.ZamekZobrazeni = true;
                    ((System.Windows.Controls.MenuItem)sender).Header = "Unlock Panel";
                }
            }
            catch 
            {
                return;
            }
        }

        private void MenuRecall(object sender, RoutedEventArgs e)
        {
            try
            {
                // Moves the panel to screen coordinates (0,0). If oz is null, the exception is
                // swallowed.
                oz.Left = 0;
                oz.Top = 0;
            }
            catch 
            {
                return;
            }
        }

        private void BackupRecovery(object sender, RoutedEventArgs e)
        {
            try
            {
                // The backup window gets its own STA thread with its own dispatcher loop, because
                // WPF windows need an STA thread. Dispatcher.Run blocks until the Closed handler
                // calls InvokeShutdown. IsBackground keeps this thread from holding the process
                // open.
                Thread t = new Thread(() =>
                {
                    SimpleBackup.HlavniOkno sb = new SimpleBackup.HlavniOkno();
                    sb.Closed += (sender1, e1) => sb.Dispatcher.InvokeShutdown();
                    sb.Show();
                    System.Windows.Threading.Dispatcher.Run();
                });
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
            }
            catch
            {
                return;
            }
        }

        private void buttonCLoseApp_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
