/*
 * A WPF list box entry that carries a path string Cesta, empty rather than null by default, and an
 * IsFile flag, false by default.
 */
namespace SystemMonitorII.SimpleBackup
{
	public class MyListViewItem : System.Windows.Controls.ListBoxItem
	{
		public MyListViewItem()
		{
		}
		
		#region Declarations
		private bool isFile;
		
		private string cesta = "";

		public string Cesta {
			get {
				return cesta;
			}
			set {
				cesta = value;
			}
		}

		public bool IsFile {
			get {
				return isFile;
			}
			set {
				isFile = value;
			}
		}

		#endregion
	}
}
