using System;

namespace SystemMonitorII.SimpleBackup
{
	/// <summary>
	/// Shared state between the worker thread and the screen; the worker writes the counters and
	/// raises the events, and the main side sets stop.
	/// </summary>
	public class Komunikace
	{
		/// <summary>
		/// Komunikace mezi vlakny
		/// </summary>
		public Komunikace()
		{
		}

        //Kontorulni soucty a velikost upravena na public protoze s ni pracuji
        public int PocetSouboruCount = 0;	// Celkovy pocet souboru
        public long dataPassed = 0;			// Kolik dat uz prenanseno
        public long dataTotal = 0;			// Celkove veliksot dat k prenesni
        public int filesTotal = 0;			// celkovy pocet souboru
        public int filesPassed = 0;			// pocet souboru prenesenych
        public bool konec = false;			// Move DONE

        /// <summary>
        /// Set by the main side to ask the worker to end; nothing here reads it, so the worker has
        /// to poll it.
        /// </summary>
        public bool stop = false;			// tuhle promenou nastavi main

        // Pracovni vlakno
        public System.Threading.Thread pracovniVlakno;			
                        
        /// <summary>
        /// Chybova hlaska
        /// </summary>
        /// <param name="m"></param>
        /// <param name="e"></param>
        public delegate void ChybovaZprava(Komunikace m, ChybovaZpravaEventArgs e);

        public event ChybovaZprava PosliChybovouZpravu;

        public void InformujChybovaZprava(bool zprava)
        {
            // Each Informuj method does nothing when no handler is attached; handlers run on the
            // calling thread, so a screen handler called from the worker must marshal to the UI
            // thread itself.
            if (this.PosliChybovouZpravu != null)
                {
                ChybovaZpravaEventArgs e = new ChybovaZpravaEventArgs();
                e.Chyba = zprava;
                this.PosliChybovouZpravu(this, e);
            }
        }

        /// <summary>
        /// Posila text do GUI
        /// </summary>
        /// <param name="m"></param>
        /// <param name="e"></param>
        public delegate void InformaceText(Komunikace m, TextEventArgs e);

        public event InformaceText PosliText;

        public void InformujText(string text)
        {
            if (this.PosliText != null)
            {
                TextEventArgs e = new TextEventArgs();
                e.Text = text;
                this.PosliText(this, e);
            }
        }

        /// <summary>
        /// Posila detail text do GUI
        /// </summary>
        /// <param name="m"></param>
        /// <param name="e"></param>
        public delegate void InformaceDetailText(Komunikace m, TextEventArgs e);

        public event InformaceDetailText PosliDetailText;

        public void InformujDetailText(string detailText)
        {
            if (this.PosliDetailText != null)
            {
                TextEventArgs e = new TextEventArgs();
                e.Text = detailText;
                this.PosliDetailText(this, e);
            }
        }

        /// <summary>
        /// Posila log do GUI
        /// </summary>
        /// <param name="m"></param>
        /// <param name="e"></param>
        public delegate void InformaceLogText(Komunikace m, TextEventArgs e);

        public event InformaceLogText PosliLog;

        public void InformujLogText(string textLog)
        {
            if (this.PosliLog != null)
            {
                TextEventArgs e = new TextEventArgs();
                e.Text = textLog;
                this.PosliLog(this, e);
            }
        }

        /// <summary>
        /// Posila procenta o prenosu do GUI
        /// </summary>
        /// <param name="m"></param>
        /// <param name="e"></param>
        public delegate void InformaceProcenta(Komunikace m, ProcentaEventArgs e);

        public event InformaceProcenta PosliProcenta;

        /// <summary>
        /// Sends a snapshot of the counters; PomocneProcent is truncated toward zero, so 99.9
        /// arrives as 99.
        /// </summary>
        public void InformujProcenta()
        {
            if (this.PosliProcenta != null)
            {
                ProcentaEventArgs e = new ProcentaEventArgs();
                e.FilePassed = this.filesPassed;
                e.FileTotal = this.filesTotal;
                e.DataPassed = this.dataPassed;
                e.DataTotal = this.dataTotal;
                e.ProcentaPomocna = (int)this.PomocneProcent;
                e.Konec = this.konec;
                this.PosliProcenta(this, e);
            }
        }

        /// <summary>
        /// Separate from konec and stop; nothing in this class reads or sets it.
        /// </summary>
        public bool Action = false;

        public double PomocneProcent;
        public double PomocneKrok;
	}
}
