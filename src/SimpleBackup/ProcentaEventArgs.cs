/*
 * Progress snapshot handed to progress handlers: byte and file counters, an extra percentage and
 * an end flag. Progress.PosliProcenta reads DataPassed and DataTotal for the main bar and the
 * speed, ProcentaPomocna for the second bar, and Konec to finish.
 */
using System;

namespace SystemMonitorII.SimpleBackup
{
    public class ProcentaEventArgs : EventArgs
    {
        private long dataTotal = 0;
        private long dataPassed = 0;

        private int fileTotal = 0;
        private int filePassed = 0;

        private int procentaPomocna = 0;
        /// <summary>
        /// When true, the receiver treats the job as finished and shows a full bar instead of
        /// computing a ratio.
        /// </summary>
        private bool konec = false;
        private bool pomocne = false;

        public Boolean Konec
        {
            get { return konec; }
            set { konec = value; }
        }

        public int ProcentaPomocna
        {
            get { return procentaPomocna; }
            set { procentaPomocna = value; }
        }

        public Boolean Pomocne
        {
            get { return pomocne; }
            set { pomocne = value; }
        }
        
        public int FilePassed
        {
            get { return filePassed; }
            set { filePassed = value; }
        }

        public int FileTotal
        {
            get { return fileTotal; }
            set { fileTotal = value; }
        }
        
        public long DataPassed
        {
            get { return dataPassed; }
            set { dataPassed = value; }
        }

        public long DataTotal
        {
            get { return dataTotal; }
            set { dataTotal = value; }
        }
    }
}
