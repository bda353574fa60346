/*
 * Plain data holders for the backup code. SYNCH_DATA describes one file to restore, and ObnovZPC
 * fills it from XML attributes. The EventArgs subclasses carry text, directory-comparison results
 * or a backup list entry to event handlers. Every member is a private field behind a get/set
 * property with no checks, so any value, including a null string, can be stored.
 */
using System;

namespace SystemMonitorII.SimpleBackup
{
    /// <summary>
    /// One file entry of a restore. ObnovZPC reads Cesta, Velikost, IdData, Crc and both times from
    /// it, and sets IdUzivatel and Status to 0.
    /// </summary>
    public class SYNCH_DATA
	{
		private DateTime casVytvoreni;
		private DateTime casZmeny;
		
        private int idUzivatel;
        /// <summary>
        /// Full target path of the file. ObnovZPC may replace its leading characters before writing
        /// the file there.
        /// </summary>
        private string cesta;
        private int status;
        private string typ;
        private string jmeno;
        /// <summary>
        /// Length in bytes. It is added to the restore's byte total, and a value of 0 makes
        /// ObnovZPC create an empty file instead of reading the archive.
        /// </summary>
        private long velikost;
        /// <summary>
        /// Compared as text with the MD5 checksum of the restored file, and a mismatch undoes that
        /// file's restore.
        /// </summary>
        private string crc;
        /// <summary>
        /// Names the archive part to read; for example, IdData 42 reads part /42.dat.
        /// </summary>
        private long idData;
		private Boolean error;
		private string machineName;

  
        public string MachineName
        {
            get { return machineName; }
            set { machineName = value; }
        }

		
		public Boolean Error
        {
            get { return error; }
            set { error = value; }
        }
		
		public int IdUzivatel
        {
            get { return idUzivatel; }
            set { idUzivatel = value; }
        }

        public string Cesta
        {
            get { return cesta; }
            set { cesta = value; }
        }
		
		 public int Status
        {
            get { return status; }
            set { status = value; }
        }

        public string Typ
        {
            get { return typ; }
            set { typ = value; }
        }
		

        public string Jmeno
        {
            get { return jmeno; }
            set { jmeno = value; }
        }
		
		public long Velikost
        {
            get { return velikost; }
            set { velikost = value; }
        }
		
		 public string Crc
        {
            get { return crc; }
            set { crc = value; }
        }
		
		public long IdData
        {
            get { return idData; }
            set { idData = value; }
        }
		
		public DateTime CasVytvoreni
        {
            get { return casVytvoreni; }
            set { casVytvoreni = value; }
        }
		
		public DateTime CasZmeny
		{
			get { return casZmeny; }
			set { casZmeny = value; }
			}
		}
		
		
    public class ZalohaSestavaEventArgs : EventArgs
    {
        /// <summary>
        /// Starts as an empty instance rather than null, so Data can be read without being set
        /// first.
        /// </summary>
        private SeznamZalohDataType data = new SeznamZalohDataType();

        public SeznamZalohDataType Data
        {
            get { return data; }
            set { data = value; }
        }
    }
	

    public class TextEventArgs : EventArgs
    {
        private string text = "";

        public string Text
        {
            get { return text; }
            set { text = value; }
        }
    }


    public class PorovnejAdresareEventArgs : EventArgs
    {
        private string rozdil = "";
        private string log = "";
        private string smazane = "";



        private int procent = 0;

        public string Log
        {
            get { return log; }
            set { log = value; }
        }

        public string Rozdil
        {
            get { return rozdil; }
            set { rozdil = value; }
        }


        public string Smazane
        {
            get { return smazane; }
            set { smazane = value; }
        }

        public int Procent
        {
            get { return procent; }
            set { procent = value; }
        }
  
    }
    
    public class SeznamZalohDataType

    {
		
        private DateTime datumZalohy;
        private decimal cisloZalohy;

        public DateTime DatumZalohy
        {
            get { return datumZalohy; }
            set { datumZalohy = value; }
        }

        public decimal CisloZalohy
        {
            get { return cisloZalohy; }
            set { cisloZalohy = value; }
        }
    }
}
