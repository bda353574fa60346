using System;

namespace SystemMonitorII.SimpleBackup
{
    /// <summary>
    /// Eventarguments pro event vyvolávající metodu provádějící konfiguraci zálohování pro Windows Forms 
    /// </summary>
    public class CasEventArgs : EventArgs
    {
        // proměnné uložené v této třídě, uchovávají argumenty předávané událostí
        private int hodina;
        private int minuta;

        public int Hodina
        {
            get { return hodina; }
            set { hodina = value; }
        }

        public int Minuta
        {
            get { return minuta; }
            set { minuta = value; }
        }

        /// <summary>
        /// The minute comes before the hour, so swapped arguments still compile. Neither value is
        /// range-checked.
        /// </summary>
        public CasEventArgs(int Minuta, int Hodina)
        {
            // Konstruktor přiřazující jednotlivým relevantním proměnným argumenty
            hodina = Hodina;
            minuta = Minuta;
        }

    }
}
