/*
 * A WPF up/down number control whose value lives only in the text box text. Value parses that
 * text, and the buttons add or subtract Step, clamp the result to Minimum and Maximum, write it
 * back and raise PosliDelegataZmeny with the new number. SetValue writes the text directly, with
 * no clamping and no event.
 */
using System.Windows;
using System.Windows.Controls;


namespace SystemMonitorII.SimpleBackup
{
    /// <summary>
    /// Interaction logic for MyLittleNumericUpDown.xaml
    /// </summary>
    public partial class MyLittleNumericUpDown : UserControl
    {
    	public MyLittleNumericUpDown()
    	{
    		InitializeComponent();
    	}
    	
    	#region Declarations
        /// <summary>
        /// The defaults give a range of 0 to 1000 with a step of 1.
        /// </summary>
        private int minimum;
        private int maximum = 1000;
        private int step = 1;

        public delegate void DelegatZmeny(int value);
        public event DelegatZmeny PosliDelegataZmeny;

    	#endregion
    	
        #region Properties
    	public int Minimum
    	{
    		get
    		{ 
    			return minimum; 
    		}
    		set
    		{
    			minimum = value;
    		}
    	}
    	
    	public int Maximum
    	{
    		get
    		{ 
    			return maximum; 
    		}
    		set
    		{
    			maximum = value;
    		}
    	}
    	
    	public int Step
    	{
    		get
    		{ 
    			return step; 
    		}
    		set
    		{
    			step = value;
    		}
    	}
    	#endregion

        #region Methods
    	public void SetValue(int Hodnota)
    	{
            textBoxHodnota.Text = Hodnota.ToString();
    	}

        /// <summary>
        /// Text that int.Parse rejects, such as empty or non-numeric text, reads as 0, so a click
        /// then steps from 0.
        /// </summary>
        public int Value()
        {
            try
            {
                return int.Parse(textBoxHodnota.Text);
            }
            catch
            {
                return 0;
            }
        }

        #endregion
    	
        #region Events

        public void InformujDelegataZmeny(int value)
        {
            if (this.PosliDelegataZmeny != null)
            {
                this.PosliDelegataZmeny(value);
            }
        }

        /// <summary>
        /// Maximum is checked before minimum, so if Minimum is set above Maximum the result ends at
        /// Minimum. With the defaults, 1000 plus 1 gives 1001, which is clamped to 1000, and
        /// listeners still receive 1000.
        /// </summary>
        private void buttonUp_Click(object sender, RoutedEventArgs e)
    	{
            int Hodnota = Value();

            Hodnota += step;
            if (Hodnota > maximum)
                Hodnota = maximum;
            if (Hodnota < minimum)
                Hodnota = minimum;

            textBoxHodnota.Text = Hodnota.ToString();

            this.InformujDelegataZmeny(Hodnota);
    	}
    	
    	/// <summary>
    	/// With the defaults, 0 minus 1 gives -1, and the minimum check raises it back to 0.
    	/// </summary>
    	private void buttonDown_Click(object sender, RoutedEventArgs e)
    	{
            int Hodnota = Value();

            Hodnota -= step;
            if (Hodnota > maximum)
                Hodnota = maximum;
            if (Hodnota < minimum)
                Hodnota = minimum;

            textBoxHodnota.Text = Hodnota.ToString();

            this.InformujDelegataZmeny(Hodnota);
    	}
        #endregion
    }
}
