/*
 * A WPF time box that holds an hours:minutes string and steps it by quarter hours. Each button
 * click reads the hours and minutes back from the text, moves the minutes by 15 with a carry into
 * the hours, writes a zero-padded HH:MM string and raises PosliCas with the stored values.
 * NastavHodiny sets both the fields and the text, raises no event, and does not zero-pad.
 */
using System;
using System.Windows;
using System.Windows.Controls;


namespace SystemMonitorII.SimpleBackup
{
    /// <summary>
    /// Interaction logic for MyTimePicker.xaml
    /// </summary>
    public partial class MyTimePicker : UserControl
    {
    	public MyTimePicker()
    	{
    		InitializeComponent();
    	}
    	
    	#region Declarations
        /// <summary>
        /// These hold the last values written by the buttons or NastavHodiny, and InformujCas reads
        /// them instead of the text.
        /// </summary>
        int hodiny = 0;
        int minuty = 0;
        #endregion

        #region Events

        public delegate void InformaceCas(MyTimePicker m, CasEventArgs e);

        public event InformaceCas PosliCas;

        public void InformujCas()
        {
            if (this.PosliCas != null)
            {
                // Minutes are passed as the first argument and hours as the second.
                CasEventArgs e = new CasEventArgs(this.minuty, this.hodiny);
                this.PosliCas(this, e);
            }
        }

    	#endregion

        #region Methods

        /// <summary>
        /// The text is split on colons with empty parts dropped, and a missing or non-numeric first
        /// part gives 0.
        /// </summary>
        public int Hodiny()
        {
            // Hodiny
            string[] casy = textBoxCas.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                return (int.Parse(casy[0]));
            }
            catch
            {
                // Chyba vracim nulu
                return 0;
            }
            

        }
        

        /// <summary>
        /// Text with only one part, such as "9", has no second element, so the minutes read as 0.
        /// </summary>
        public int Minuty()
        {
            // Minuty
            string[] casy = textBoxCas.Text.Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                return (int.Parse(casy[1]));
            }
            catch
            {
                // Chyba vracim nulu
                return 0;
            }

        }



		public void NastavHodiny(int Hodin,int Minut)
		{
			this.hodiny = Hodin;
			this.minuty = Minut;
			this.textBoxCas.Text = Hodin.ToString() + ":" + Minut.ToString();
		}
        #endregion
    	
        #region Buttons
        /// <summary>
        /// For example, 10:45 gives 60 minutes, which resets to 0 and carries one hour, so it shows
        /// 11:00. From 23:45 the hour reaches 24 and wraps to 00:00.
        /// </summary>
        private void buttonUp_Click(object sender, RoutedEventArgs e)
		{
			this.hodiny = this.Hodiny();
			this.minuty = this.Minuty();
			string stringHodin = "";

			this.minuty += 15;
			if (this.minuty > 59)
			{
				this.minuty = 0;
				this.hodiny++;
			}
			
			if (this.hodiny > 23 | this.hodiny < 0 )
			{
				this.hodiny = 0;
				stringHodin = "00:";
			}
			else
			{
				
				if (this.hodiny < 10)
					stringHodin = "0" + this.hodiny.ToString() + ":";
				else
					stringHodin = this.hodiny.ToString() + ":";
			}
			
			if (this.minuty < 10)
				stringHodin = stringHodin + "0" + this.minuty.ToString();
			else
				stringHodin  += this.minuty.ToString();
			
			this.textBoxCas.Text = stringHodin;
			
			// Dam vedet ze se zmenil cas
			this.InformujCas();
		}
		
		/// <summary>
		/// For example, 10:00 gives -15 minutes with hours above 0, so it shows 09:45. From 00:10
		/// the hours are below 1, so both parts become 0 and it shows 00:00.
		/// </summary>
		private void buttonDown_Click(object sender, RoutedEventArgs e)
		{
			this.hodiny = this.Hodiny();
			this.minuty = this.Minuty();
			string stringHodin ="";
			
			this.minuty -= 15;
			if (this.minuty < 0 & this.hodiny > 0 )
			{
				this.minuty = 45;
				this.hodiny--;
			}
			else if (this.minuty < 0 & this.hodiny < 1 )
			{
				this.hodiny = 0;
				this.minuty = 0;
			}
			
			if (this.hodiny > 23 | this.hodiny < 0 )
			{
				this.hodiny = 0;
				stringHodin = "00:";
			}
			else
			{
				
				if (this.hodiny < 10)
					stringHodin = "0" + this.hodiny.ToString() +":";
				else
					stringHodin = this.hodiny.ToString() + ":";
			}
			
			if (this.minuty < 10)
				stringHodin = stringHodin + "0" + this.minuty.ToString();
			else
				stringHodin += this.minuty.ToString();
			
			this.textBoxCas.Text = stringHodin;
			
			// Dam vedet ze se zmenil cas
			this.InformujCas();
		}
        #endregion


    }
}
