/*
 * A WPF combo box entry that also carries a decimal Id and a path string Cesta, which starts empty
 * rather than null.
 */
namespace SystemMonitorII.SimpleBackup
{
	public class MyComboBoxItem : System.Windows.Controls.ComboBoxItem
	{
		public MyComboBoxItem()
		{
		}
		
		#region Declarations
		private decimal id;
		
		public decimal Id
		{
			get{ return id; }
			set{ id = value;}
		}
		
		private string cesta = "";


		public string Cesta {
			get {
				return cesta;
			}
			set {
				cesta = value;
			}
		}

		#endregion


	}
}
