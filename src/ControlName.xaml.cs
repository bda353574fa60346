/*
 * Shows the computer's name from Environment.MachineName in the Nastaveni text colour. There is no
 * refresh method, so the name is set once at construction.
 */
using System;
using System.Windows.Controls;

namespace SystemMonitorII
{
    /// <summary>
    /// Interakční logika pro ControlName.xaml
    /// </summary>
    public partial class ControlName : UserControl
    {
        public ControlName()
        {
            InitializeComponent();
           
            //výpis
            try
            {
                this.labelNazevPC.Foreground = Nastaveni.BarvaTextu;
                labelNazevPC.Content = Environment.MachineName;
            }catch
            {
                
            }
         
        }        
    }
}
