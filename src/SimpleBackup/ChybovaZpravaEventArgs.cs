namespace SystemMonitorII.SimpleBackup
{
    /// <summary>
    /// Eventarguments používané pro událost konfiguraci používanou pro Windows Forms
    /// </summary>
    public class ChybovaZpravaEventArgs
    {
        private bool chyba;

        /// <summary>
        /// This defaults to false. The class does not derive from EventArgs.
        /// </summary>
        public bool Chyba
        {
            get { return chyba; }
            set { chyba = value; }
        }
        
    }
}
