/*
 * Window that shows the progress of a local backup or restore. ZalohaNaDisk or ObnoveniZDisku
 * creates the worker, subscribes the four Posli handlers to its events and starts it. The handlers
 * can be called from worker or timer threads, so each one re-invokes itself through the Dispatcher
 * before it touches any control. PosliProcenta turns the byte counters into MB figures, a speed
 * and a percentage, and switches to a closing state when Konec arrives. The cancel button stops
 * whichever worker exists, and closing the window clears Nastaveni.BeziZaloha.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Xml;


namespace SystemMonitorII.SimpleBackup
{
    /// <summary>
    /// Interaction logic for Progress.xaml
    /// </summary>
    public partial class Progress : Window
    {
        ZalohujNaPC zp;
        ObnovZPC op;
        bool viditenost = true;
        /// <summary>
        /// Tracks whether progressBarPomocny is shown, so its Visibility changes only when the
        /// state changes.
        /// </summary>
        Boolean pomocny = false;
        /// <summary>
        /// DataPassed from the previous progress event, used to work out the bytes moved since
        /// then.
        /// </summary>
        long dataPassedHistory = 0;

        /// <summary>
        /// With Viditelnost false the window is created hidden and Show is not called.
        /// </summary>
        public Progress(bool Viditelnost)
        {
            InitializeComponent();
            viditenost = Viditelnost;
            this.ProgressButtonLog.Content = "Show Log";
            if (Viditelnost)
            {
                Visibility = Visibility.Visible;
                this.Show();
            }
            else
            {
                Visibility = Visibility.Hidden;
            }
        }
        
		
		public void ObnoveniZDisku(XmlDocument xmlD, string Cesta, string NovaCesta, int DelkaNahrady)
        {
            op = new ObnovZPC();
            op.PosliProcenta += new Komunikace.InformaceProcenta(PosliProcenta);
            op.PosliText += new Komunikace.InformaceText(PosliText);
            op.PosliDetailText += new Komunikace.InformaceDetailText(PosliDetailText);
            op.PosliLog += new Komunikace.InformaceLogText(PosliLog);
            // The handlers are attached before Obnov because Obnov sends its first messages
            // synchronously, before the worker starts.
            op.Obnov(xmlD, Cesta, NovaCesta, DelkaNahrady);
        }


        public void ZalohaNaDisk()
        {
            zp = new ZalohujNaPC();
            zp.PosliProcenta += new Komunikace.InformaceProcenta(PosliProcenta);
            zp.PosliText += new Komunikace.InformaceText(PosliText);
            zp.PosliDetailText += new Komunikace.InformaceDetailText(PosliDetailText);
            zp.PosliLog += new Komunikace.InformaceLogText(PosliLog);
            zp.Zalohuj();
        }


        void PosliText(object sender, TextEventArgs e)
        {
            // Dispatcher.Invoke is synchronous, so the calling thread waits until the label has
            // been updated.
            if (this.ProgressLabelAkce.Dispatcher.CheckAccess())
            {
                ProgressLabelAkce.Text = e.Text;
            }
            else
            {
                Komunikace.InformaceText d = new Komunikace.InformaceText(PosliText);
                ProgressLabelAkce.Dispatcher.Invoke(d, new object[] { sender, e });
            }
        }
        void PosliDetailText(object sender, TextEventArgs e)
        {
            if (this.ProgressLabelPodrobnosti.Dispatcher.CheckAccess())
            {
                ProgressLabelPodrobnosti.Text = e.Text;
            }
            else
            {
                Komunikace.InformaceDetailText d = new Komunikace.InformaceDetailText(PosliDetailText);
                ProgressLabelPodrobnosti.Dispatcher.Invoke(d, new object[] { sender, e });
            }
        }
        void PosliLog(object sender, TextEventArgs e)
        {
            if (this.ProgressRichTextBox.Dispatcher.CheckAccess())
            {
                // Each log line is prefixed with the local time and ends with a carriage return.
                this.ProgressRichTextBox.AppendText(DateTime.Now.ToString() + " " + e.Text + "\r");
            }
            else
            {
                Komunikace.InformaceLogText d = new Komunikace.InformaceLogText(PosliLog);
                ProgressRichTextBox.Dispatcher.Invoke(d, new object[] { sender, e });
            }
        }

        void PosliProcenta(object sender, ProcentaEventArgs e)
        {
            if (this.Dispatcher.CheckAccess())
            {
                try
                {
                    
                    if (!e.Konec)
                    {
                        try
                        {
                            ProgressLabelDataFlow.Content = "Data: " + Math.Round((double)e.DataPassed / (1024 * 1024), 2).ToString() + " / " + Math.Round((double)e.DataTotal / (1024 * 1024), 2).ToString() + " MB";
							// Bytes since the last event, in whole KB, doubled because events come
							// every 500 ms. For example, 600000 bytes gives 585 KB, so 1170 kB/s,
							// which is at least 1024 and is therefore shown as 1.14 MB/s.
							long present= 2* ((e.DataPassed - dataPassedHistory) / 1024);
							// A delta of zero leaves the previous speed text in place.
							if (present!=0)
							  {
                              	if (present < 1024)
                              	{
							  		ProgressLabelDataSpeed.Content = "Speed: "+ present.ToString()+" kB/s";
							  	}
							  	else
							  	{
							    	ProgressLabelDataSpeed.Content = "Speed: "+ Math.Round((double)present/1024, 2).ToString()+" MB/s";
							  	}
							  }
                            
								

                        }
                        catch { }
                        // Set outside the try, so the next delta is measured from this event even
                        // if a label update failed.
                        dataPassedHistory = e.DataPassed;

                        try
                        {
                            // Percentage rounded to two decimals; ValueChanged then copies it into
                            // ProgressLabelProcent.
                            ProgressProgressBar.Value = Math.Round(((((double)e.DataPassed) / ((double)e.DataTotal)) * 100), 2);
                        }
                        catch { }

                        // A positive ProcentaPomocna shows the second bar, and 0 or less hides it
                        // again.
                        if (e.ProcentaPomocna > 0)
                        {
                            if (!pomocny)
                            {
                                pomocny = true;
                                progressBarPomocny.Visibility=Visibility.Visible;
                            }
                            progressBarPomocny.Value = e.ProcentaPomocna;
                        }
                        else if (pomocny)
                        {
                            pomocny = false;
                            progressBarPomocny.Visibility = Visibility.Hidden;
                        }
                    }
                    else
                    {
                        // On the final event the bar is set straight to its maximum, and the
                        // cancel button becomes Close.
                        ProgressProgressBar.Value = ProgressProgressBar.Maximum;
                        ProgressLabelDataFlow.Content = "Data: " + Math.Round((double)e.DataPassed / (1024 * 1024), 2).ToString() + " / " + Math.Round((double)e.DataTotal / (1024 * 1024), 2).ToString() + " MB";
                        ProgressButtonStorno.Content="Close";
                    }
                }
                catch { }
            }
            else
            {
                Komunikace.InformaceProcenta d = new Komunikace.InformaceProcenta(PosliProcenta);
                this.Dispatcher.Invoke(d, new object[] { sender, e });
            }
        }

        private void ProgressProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                ProgressLabelProcent.Content = ProgressProgressBar.Value.ToString() + " %";
            }
            catch { }
        }

        private void ProgressButtonStorno_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A worker that was never created is null, so its Storno call throws and the catch
                // skips it; each try handles one worker on its own. After the job has ended Storno
                // still returns true, so the same button closes the window.
                if (zp.Storno()) this.Close();
            }
            catch { }
            try
            {
                if (op.Storno()) this.Close();
            }
            catch { }
        }

        private void ProgressButtonLog_Click(object sender, RoutedEventArgs e)
        {
            // Height 0 marks the hidden state, and showing the log sets a fixed height of 272.
            if (ProgressRichTextBox.Height == 0)
            {
                ProgressRichTextBox.Visibility = Visibility.Visible;
                ProgressRichTextBox.Height = 272;
                ProgressButtonLog.Content = "Hide Log";
            }
            else
            {
                ProgressRichTextBox.Visibility = Visibility.Collapsed;
                ProgressRichTextBox.Height = 0;
                ProgressButtonLog.Content = "Show Log";
            }

        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs on every close, whether after Storno, from the Close button or from the window
            // frame.
            Nastaveni.BeziZaloha = false;
        }
    }
}
