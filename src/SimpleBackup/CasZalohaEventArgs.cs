using System;

namespace SystemMonitorII.SimpleBackup
{
    /// <summary>
    /// Eventarguments pro event zajišťující časovou kontrolu budíků
    /// </summary>
    public class CasZalohaEventArgs : EventArgs
    {
        // proměnné uložené v této třídě, uchovávají argumenty předávané událostí
        private int cisloZalohy;


        /// <summary>
        /// There is no constructor, so this stays 0 until it is set explicitly.
        /// </summary>
        public int CisloZalohy
        {
            get { return cisloZalohy; }
            set { cisloZalohy = value; }
        }

    }
}
