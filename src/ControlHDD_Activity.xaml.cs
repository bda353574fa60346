using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;

namespace SystemMonitorII
{
    /// <summary>
    /// Interakční logika pro ControlHDD_Activity.xaml
    /// </summary>
    public partial class ControlHDD_Activity : UserControl
    {
        /// <summary>
        /// Builds one activity child per checked disk, in list order.
        /// </summary>
        public ControlHDD_Activity(OknoZobrazeni sender, List<MyCheckedListItem> seznamDisku)
        {
            // Přiřadíme spravnou metodu delegatovi
            // abychom jej později mohli správně vyvolat
            sender.PosliDelegata += Obnov;

            InitializeComponent();
            //nastaveni barev
            this.labelNapisHDDActivity.Foreground = Nastaveni.BarvaTextu;

            // A failure while adding stops the loop quietly, with only earlier disks shown.
            try
            {
                //vytvoreni controlu pro kazdy disk
                foreach (MyCheckedListItem one in seznamDisku)
                {
                    if (one.IsChecked == true)
                    {
                        ControlHDD_Activity_One uk = new ControlHDD_Activity_One(one.Content);
                        PanelOfOne.Children.Add(uk);
                    }
                }
            }
            catch
            {
            }

        }
        /// <summary>
        /// Refreshes the children on the UI thread; from another thread it is sent through
        /// Dispatcher.Invoke.
        /// </summary>
        public void Obnov()
        {
            if (this.Dispatcher.CheckAccess())
            {
                try
                {

                    //update vsech jednotlivých controlu
                    foreach (ControlHDD_Activity_One one in PanelOfOne.Children)
                    {
                        // An exception from one child skips the remaining ones for this refresh.
                        one.Obnov();
                    }
                }
                catch { }
            }
            else
            {
                // toto se vykoná v jiném vlákně, musíme
                // zavolat tuto metodu přes Dispatcher.Invoke
                OknoZobrazeni.Delegat d = new OknoZobrazeni.Delegat(this.Obnov);
                this.Dispatcher.Invoke(d);
            }
        }
    }
}
