using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace SystemMonitorII
{
    /// <summary>
    /// Interakční logika pro ControlHDD_Usage.xaml
    /// </summary>
    public partial class ControlHDD_Usage : UserControl
    {
     

        /// <summary>
        /// Creates one child panel per checked disk; unchecked entries get no panel.
        /// </summary>
        public ControlHDD_Usage(OknoZobrazeni sender, List<MyCheckedListItem> seznamDisku)
        {
            // Přiřadíme spravnou metodu delegatovi
            // abychom jej později mohli správně vyvolat
            sender.PosliDelegata += Obnov;

            InitializeComponent();
            //nastaveni barev
            this.labelNapisHDDUsage.Foreground = Nastaveni.BarvaTextu;
            this.labelNapisHDDUsage.Content = "HDD Usage";


            // An exception partway through leaves only the disks added so far and is not reported.
            try
            {
                //vytvoreni controlu pro kazdy disk                
                foreach (MyCheckedListItem one in seznamDisku)
                {
                    if (one.IsChecked == true)
                    {
                        ControlHDD_Usage_One uk = new ControlHDD_Usage_One(one.Content);
                        PanelOfOne.Children.Add(uk);
                    }
                }
            }
            catch { }
            
        }
        /// <summary>
        /// Refreshes every child on the UI thread; the children themselves do no thread switch.
        /// </summary>
        public void Obnov()
        {
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    
                    //update vsech jednotlivých controlu
                    foreach (ControlHDD_Usage_One one in PanelOfOne.Children)
                    {
                        // An exception in one child stops the loop, so later disks miss this
                        // refresh.
                        one.Obnov();
                    }
                }
                catch { }
            }
            else
            {
                // toto se vykoná v jiném vlákně, musíme
                // zavolat tuto metodu přes Delegata
                OknoZobrazeni.Delegat d = new OknoZobrazeni.Delegat(this.Obnov);
                this.Dispatcher.Invoke(d);
            }
        }
    }
}
