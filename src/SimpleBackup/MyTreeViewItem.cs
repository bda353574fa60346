using System;
using System.Security;
using System.Windows.Controls;
using System.Xml;

namespace SystemMonitorII.SimpleBackup
{
/// <summary>
/// Tree node that tracks a backup selection: its own check, its path, and how many checked items
/// lie below it.
/// </summary>
public class MyTreeViewItem: TreeViewItem
{
	public MyTreeViewItem()
	{
	}

	#region Declarations
	// Privatni promena vlastnosti
	// Cesta k obsahu
	string cesta;

	// Velikost predmetu
	long velikost;
	
	// Pocet zaskrtnutych k vyberu deti pro zalohovani 
	int pocetZaskrtutychDeti;
	
	// Jestli je zaskrtnuti
	bool isChecked;
	
	// Jestli je to soubor
	bool isFile;
	
	// Posledni zmena souboru/adresare
	DateTime posledniZmena;
	

	string crc = "";
	
	string barva ="Black";
	
	XmlNode xmlUzel;
    #endregion

	#region Methods

	// Spocitani zaskrtnutych deti
	public void SpocitejZaskrtleDeti()
	{
		try
		{
			// Sums checked children plus their own stored counts, so each child's count must
			// already be up to date.
			this.PocetZaskrtutychDeti = 0;
			
			foreach (MyTreeViewItem polozkaItem in this.Items)
			{
				// Pokud jsou zaskrtnute
				if (polozkaItem.IsChecked)
				{
					this.PocetZaskrtutychDeti += 1;
				}
				
				// Pricatne se i pocet zaskrtnutych deti tychto deti :)
				this.PocetZaskrtutychDeti += polozkaItem.PocetZaskrtutychDeti;
			}
			
		}
		catch
		{
		}
		
		
		// Proslednim i rodice
		try
		{
			// Walks upward to the root; the cast fails at the top or under a non-MyTreeViewItem
			// parent, and the catch ends the walk.
			MyTreeViewItem TViewRodice = (MyTreeViewItem)this.Parent;
			TViewRodice.SpocitejZaskrtleDeti();
		}
		catch
		{
		}
	}

	// Pokud dam zaskrtnuti
	public void Checked(object sender)
	{
		try
		{
			// Pro puvodni polozku call
			this.IsChecked = true;
			
			foreach (MyTreeViewItem polozkaItem in this.Items)
			{	
				// Only the attached property of the children is set; their IsChecked field is left
				// unchanged by this loop.
				MyTreeViewItemProperty.SetIsChecked(polozkaItem, true);
			}
		}
		catch
		{
		}
	}

		// Pokud dam nezaskrtnuti
	public void Unchecked(object sender)
	{
		try
		{
			
			// Pro puvodni polozku call
			this.IsChecked = false;
			
			// Zjistim jestli je vsechno v adresari zaskrtle
			bool vse_zaskrtlo = true;
			// Children are cleared only when all of them were checked; a partial selection below
			// is kept.
			foreach (MyTreeViewItem polozkaItem in this.Items)
			{
				if (!polozkaItem.IsChecked)
				{	
					// Nastavim false
					vse_zaskrtlo = false;
					break;
				}
			}
			
			// Odskrtnu vse pokud bylo vse v adresari zaskrtle
			if (vse_zaskrtlo)
			{
				foreach (MyTreeViewItem polozkaItem in this.Items)
				{
					MyTreeViewItemProperty.SetIsChecked(polozkaItem, false);
				}
			}

			// Proslednim i tomuto rodici
			try
			{
				// Unchecking a child always clears the parent's check mark.
				MyTreeViewItem TViewRodice = (MyTreeViewItem)this.Parent;
				MyTreeViewItemProperty.SetIsChecked(TViewRodice, false);
			}
			catch
			{
			}
		}
		catch
		{
		}
		
	}
	

	// Zapise jeden uzel do XML doc
	public void ZapisUzelDoXML(System.IO.StreamWriter sw,bool podrobnosti)
	{
		// Writes nothing for an unchecked node with no checked items below it; a checked folder is
		// written without children because it stands for its whole content.
		if (this.isFile & this.isChecked)
		{
			// Jsem soubor, zapisu i jeho priponu
			System.IO.FileInfo soubor = new System.IO.FileInfo(this.Cesta);
			
			// Header, path and extension are escaped, so quotes or ampersands in a name keep the
			// XML well formed.
			sw.WriteLine("<File  Name=\"" + SecurityElement.Escape(this.Header.ToString()) + "\" Path=\"" + SecurityElement.Escape(this.Cesta) + "\" Type=\"" + SecurityElement.Escape(soubor.Extension) + "\" IsFile=\"" + this.isFile.ToString() +  "\" IsChecked=\"" + this.isChecked.ToString() + "\" Color=\"" + this.Barva +
			             "\"/>");
		}
		else if (this.IsChecked)
		{
			// Je zaskrtle
			sw.WriteLine("<Folder  Name=\"" + SecurityElement.Escape(this.Header.ToString()) + "\" Path=\"" + SecurityElement.Escape(this.Cesta) + "\" Color=\"" + this.Barva +"\" IsFile=\"" + this.isFile.ToString() +  "\" IsChecked=\"" + this.isChecked.ToString() + "\">");
			sw.WriteLine("</Folder>");
		}
		else if (this.PocetZaskrtutychDeti > 0 )
		{
			sw.WriteLine("<Folder  Name=\"" + SecurityElement.Escape(this.Header.ToString()) + "\" Path=\"" + SecurityElement.Escape(this.Cesta) + "\" Color=\"" + this.Barva +"\" IsFile=\"" + this.isFile.ToString() +  "\" IsChecked=\"" + this.isChecked.ToString() + "\">");

			// Recursion relies on PocetZaskrtutychDeti having been recounted first, or checked
			// files deep inside are skipped.
			foreach (MyTreeViewItem potomek in this.Items)
			{
                // Rekurzivne pridam deti
                potomek.ZapisUzelDoXML(sw, podrobnosti);
			}

            sw.WriteLine("</Folder>");
		}
	}

    // optimalizuje
	public void Optimalizuj()
	{
		// Any exception in a branch stops the walk of the remaining siblings silently.
		try
		{
			// Prohledam sve zaskrtle 
			foreach (MyTreeViewItem polozka in this.Items)
			{
				// Projdu deti
				if (polozka.Items.Count == 0 & polozka.isChecked)
				{
					// V kofiguraci je vse na doly - optimalizuji
					try
					{
						this.SpocitejZaskrtleDeti();
					}
					catch
					{
					}
				}
				
				// Rekusivni projdu deti
				if (polozka.Items.Count > 0)
				{
					polozka.Optimalizuj();
				}
			}
		}
		catch
		{
		}
	}

	// Sbali vsechno v soborach
	public void CollapseAll()
	{
		this.IsExpanded = false;
		
		foreach (MyTreeViewItem polozka in this.Items)
		{
			polozka.CollapseAll();
		}
	}

	// Roztahne vsechno v soborach
	public void ExpandAll()
	{
		this.IsExpanded = true;
		
		foreach (MyTreeViewItem polozka in this.Items)
		{
			polozka.ExpandAll();
		}
	}

    #endregion

    #region Properties
	// Pocet zaskrtnutych deti
	public int PocetZaskrtutychDeti
	{
		get { return pocetZaskrtutychDeti; }
		set { pocetZaskrtutychDeti = value; }
	}

    public bool IsChecked
	{
		get { return isChecked; }
		set { isChecked = value; }
	}
	
	// Cesta k zadane Slozce
	public string Cesta
	{
		get { return cesta; }
		set { cesta = value; }
	}

    public bool IsFile
	{
		get { return isFile; }
		set { isFile = value; }
	}

    public string Barva
	{
		get { return barva; }
		set { barva = value; }
	}

    public string CRC
	{
		get { return crc; }
		set { crc = value; }
	}

    public long Velikost
	{
		get { return velikost; }
		set { velikost = value; }
	}
	
	public DateTime PosledniZmena
	{
		get { return posledniZmena; }
		set { posledniZmena = value; }
	}

    public XmlNode XmlUzel
	{
		get { return xmlUzel; }
		set { xmlUzel = value; }
	}
    #endregion
	
}
}
