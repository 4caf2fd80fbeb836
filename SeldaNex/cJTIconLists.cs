/*
 * Keeps three process-wide icon caches, for tree nodes, small menu items and 32x32 menu items,
 * each an ImageList paired with a Hashtable that maps an alias to that image's position in the
 * list. Images come from LanviZo.cLanviZo.GetJTImage. The tree and large lists are filled with a
 * fixed set on first access, while the small menu list starts empty. The Get...IconIndex methods
 * return the cached position for an alias, or append the image through AddImage on a miss. All
 * state is static, so every caller shares the same lists and positions.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace SeldaNex
{
	public class cJTIconLists
	{
		/// <summary>
		/// Table value for one cached image: its position in the paired ImageList and the alias it
		/// was stored under.
		/// </summary>
		private struct IconNames
		{
			public int Indeks;
			public string Alias;
		}
		
		/// <summary>
		/// Each ImageList below is paired with the Hashtable after it, and the Indeks values in the
		/// table must equal the image positions in the list.
		/// </summary>
		static ImageList treeicons;
		static Hashtable treeico_list;

		static ImageList menuicons;
		static Hashtable menuico_list;

		static ImageList largemenuicons;
		static Hashtable largemenuicons_list;


		/// <summary>
		/// Appends the image named s_image to the list chosen by s_list: "Tree", "Menu", or any
		/// other text for the large menu list. Returns the new position, or -1 when GetJTImage
		/// gives null or any step throws. A Hashtable.Add on an alias already present throws
		/// ArgumentException, so it also ends in -1.
		/// </summary>
		static int AddImage(string s_image, string s_list)
		{
			int rc = -1;
			try
			{
				Image img = LanviZo.cLanviZo.GetJTImage(s_image);
				if (img != null)
				{
					IconNames icon_name = new IconNames();
					if (s_list == "Tree")
					{
						// The count before the add is the index the image will take; with the 18
						// fixed tree images loaded, the next one lands at 18.
						rc = treeicons.Images.Count;
					}
					else if (s_list == "Menu")
					{
						rc = menuicons.Images.Count;
					}
					else 
					{
						rc = largemenuicons.Images.Count;
					}
					icon_name.Indeks = rc;
					icon_name.Alias = s_image;

					if (s_list == "Tree")
					{
						treeico_list.Add(icon_name.Alias, icon_name);
						treeicons.Images.Add(img);
					}
					else if (s_list == "Menu")
					{
						menuico_list.Add(icon_name.Alias, icon_name);
						menuicons.Images.Add(img);
					}
					else
					{	
						largemenuicons_list.Add(icon_name.Alias, icon_name);
						largemenuicons.Images.Add(img);
					}
				}
			}
			catch 
			{
				rc = -1;
			}

			return rc;
		}




		/// <summary>
		/// Replaces the tree list and table with a fresh pair holding 18 fixed images at positions
		/// 0 to 17. Each Indeks is written by hand, so it must match the order of the Images.Add
		/// calls; inserting an entry in the middle means renumbering every entry after it.
		/// </summary>
		public static void LoadTreeIcons()
		{
			treeicons = new ImageList();
			treeico_list = new Hashtable();
			
			IconNames icon_name = new IconNames();
			icon_name.Indeks = 0;
			icon_name.Alias = "YellowF";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("YellowF"));

			icon_name = new IconNames();
			icon_name.Indeks = 1;
			icon_name.Alias = "YellowFO";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("YellowFO"));
			
			icon_name = new IconNames();
			icon_name.Indeks = 2;
			icon_name.Alias = "BlueF";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("BlueF"));

			icon_name = new IconNames();
			icon_name.Indeks = 3;
			icon_name.Alias = "BlueFO";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("BlueFO"));		

			icon_name = new IconNames();
			icon_name.Indeks = 4;
			icon_name.Alias = "JPEGFile";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("JPEGFile"));

			icon_name = new IconNames();
			icon_name.Indeks = 5;
			icon_name.Alias = "ImageSerieF_big";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("ImageSerieF_big"));


			icon_name = new IconNames();
			icon_name.Indeks = 6;
			icon_name.Alias = "Document";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("Document"));

			icon_name = new IconNames();
			icon_name.Indeks = 7;
			icon_name.Alias = "SortDown";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("SortDown"));

			icon_name = new IconNames();
			icon_name.Indeks = 8;
			icon_name.Alias = "SortUp";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("SortUp"));


			icon_name = new IconNames();
			icon_name.Indeks = 9;
			icon_name.Alias = "Forfalt";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("Forfalt"));

			icon_name = new IconNames();
			icon_name.Indeks = 10;
			icon_name.Alias = "Pågående";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("Pågående"));

			icon_name = new IconNames();
			icon_name.Indeks = 11;
			icon_name.Alias = "Planlagt";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("Planlagt"));

			icon_name = new IconNames();
			icon_name.Indeks = 12;
			icon_name.Alias = "IkkeUtf";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("IkkeUtf"));

			icon_name = new IconNames();
			icon_name.Indeks = 13;
			icon_name.Alias = "Utført";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("Utført"));
			
			icon_name = new IconNames();
			icon_name.Indeks = 14;
			icon_name.Alias = "Kalender";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("Kalender"));

			icon_name = new IconNames();
			icon_name.Indeks = 15;
			icon_name.Alias = "Ordre";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("Ordre"));

			icon_name = new IconNames();
			icon_name.Indeks = 16;
			icon_name.Alias = "PinkF";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("PinkF"));

			icon_name = new IconNames();
			icon_name.Indeks = 17;
			icon_name.Alias = "PinkFO";
			treeico_list.Add(icon_name.Alias, icon_name);
			treeicons.Images.Add(LanviZo.cLanviZo.GetJTImage("PinkFO"));
		}

		public static System.Drawing.Icon getFormIcon()
		{			
			// JTMedia builds get their own form icon; every other app type uses the DravoRia icon.
			if (JTLib.cStartData.JTAppType == "JTMedia")
				return LanviZo.cLanviZo.GetJTIcon("JTImageDBSmallForm"); 
			else
				return LanviZo.cLanviZo.GetJTIcon("DravoRia"); 
		}

		/// <summary>
		/// Loads the fixed tree set on first read, so callers that never went through
		/// GetTreeIconIndex still get a filled list.
		/// </summary>
		public static ImageList TreeIcons
		{
			get
			{	
				if (treeicons == null)
				{
					LoadTreeIcons();
				}
				return treeicons;
			}

		}

		/// <summary>
		/// Creates an empty 32-bit colour list on first read; entries appear only as
		/// GetMenuIconIndex is asked for new aliases.
		/// </summary>
		public static ImageList MenuIcons
		{
			get
			{	
				if (menuicons == null)
				{
					menuicons = new ImageList();

					menuicons.ColorDepth = ColorDepth.Depth32Bit;
					menuico_list = new Hashtable();
				}
				return menuicons;
			}

		}

		/// <summary>
		/// Loads the 15 fixed large images on first read, but only while largemenuicons is still
		/// null.
		/// </summary>
		public static ImageList LargeMenuIcons
		{
			get
			{	
				if (largemenuicons == null)
				{
					LoadLargeMenuIcons();
				}
				return largemenuicons;
			}

		}


		/// <summary>
		/// Builds the 32x32 list with positions 0 to 14. Reusing one IconNames variable works
		/// because Hashtable.Add boxes a copy of the struct, so later changes to icon_name do not
		/// reach entries already stored.
		/// </summary>
		private static void  LoadLargeMenuIcons()
		{
			largemenuicons = new ImageList();

			largemenuicons.ColorDepth = ColorDepth.Depth32Bit;
			// ImageList scales every added image to this size.
			largemenuicons.ImageSize = new Size(32, 32);
			largemenuicons_list = new Hashtable();

			IconNames icon_name = new IconNames();
			icon_name.Indeks = 0;
			icon_name.Alias = "SaveLarge";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("SaveLarge"));

			icon_name.Indeks = 1;
			icon_name.Alias = "DeleteLarge";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("DeleteLarge"));

			icon_name.Indeks = 2;
			icon_name.Alias = "HomeLarge";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("HomeLarge"));

			icon_name.Indeks = 3;
			icon_name.Alias = "SearchLarge";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("SearchLarge"));

			icon_name.Indeks = 4;
			icon_name.Alias = "JT7ImageSmall";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("JT7ImageSmall"));

			icon_name.Indeks = 5;
			icon_name.Alias = "HelpLarge";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("HelpLarge"));

			
			icon_name.Indeks = 6;
			icon_name.Alias = "PrintLarge";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("PrintLarge"));

			icon_name.Indeks = 7;
			icon_name.Alias = "GenJobPlanLarge";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("GenJobPlanLarge"));

			icon_name.Indeks = 8;
			icon_name.Alias = "RefreshLarge";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("RefreshLarge"));

			icon_name.Indeks = 9;
			icon_name.Alias = "LinkLarge";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("LinkLarge"));

			icon_name.Indeks = 10;
			icon_name.Alias = "CancelLarge";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("CancelLarge"));

			icon_name.Indeks = 11;
			icon_name.Alias = "ExportLarge";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("ExportLarge"));

			icon_name.Indeks = 12;
			icon_name.Alias = "ViewRevLarge";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("ViewRevLarge"));

			icon_name.Indeks = 13;
			icon_name.Alias = "ExcelLarge";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("ExcelLarge"));

			icon_name.Indeks = 14;
			icon_name.Alias = "MyPageConfigLarge";
			largemenuicons_list.Add(icon_name.Alias, icon_name);
			largemenuicons.Images.Add(LanviZo.cLanviZo.GetJTImage("MyPageConfigLarge"));

		}

		/// <summary>
		/// Returns the tree position for s_alias. It loads the fixed set first when the table is
		/// missing and appends the image for an unknown alias. For example, "Kalender" gives 14,
		/// and the first new alias gives 18. It returns -1 when the image cannot be found, and 0
		/// when an exception escapes, such as a null alias reaching ContainsKey.
		/// </summary>
		public static int GetTreeIconIndex(string s_alias)
		{
			int rc = 0;
			try
			{
				if (treeico_list == null)
				{
					LoadTreeIcons();
				}
			
				if (treeico_list.ContainsKey(s_alias))
				{
					rc = ((IconNames)treeico_list[s_alias]).Indeks;
				}
				else
				{
					rc = AddImage(s_alias, "Tree");
				}
			}
			catch
			{
				rc = 0;
			}
			return rc;
		}

		/// <summary>
		/// Same lookup for the small menu list, creating an empty list and table itself when the
		/// table is missing.
		/// </summary>
		public static int GetMenuIconIndex(string s_alias)
		{
			int rc = 0;
			try
			{
				if (menuico_list == null)
				{
					menuicons = new ImageList();
					menuico_list = new Hashtable();
				}
			
				if (menuico_list.ContainsKey(s_alias))
				{
					rc = ((IconNames)menuico_list[s_alias]).Indeks;
				}
				else
				{
					rc = AddImage(s_alias, "Menu");
				}
			}
			catch
			{
				rc = 0;
			}
			return rc;
		}

		/// <summary>
		/// Same lookup for the 32x32 list, but errors give -1 instead of 0. When the table is
		/// missing, it creates an empty list. That leaves largemenuicons non-null, so a later
		/// LargeMenuIcons read skips the 15 fixed images; read LargeMenuIcons first when those
		/// aliases are needed.
		/// </summary>
		public static int GetLargeMenuIconIndex(string s_alias)
		{
			int rc = 0;
			try
			{
				if (largemenuicons_list == null)
				{
					largemenuicons = new ImageList();
					largemenuicons.ImageSize = new Size(32, 32);
					largemenuicons.ColorDepth = ColorDepth.Depth32Bit;
					largemenuicons_list = new Hashtable();
				}
			
				if (largemenuicons_list.ContainsKey(s_alias))
				{
					rc = ((IconNames)largemenuicons_list[s_alias]).Indeks;
				}
				else
				{
					rc = AddImage(s_alias, "LargeMenu");
				}
			}
			catch
			{
				rc = -1;
			}
			return rc;
		}


	}
}
