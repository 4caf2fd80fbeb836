/*
 * Holds one tree icon cache per instance: an ImageList and a Hashtable that maps each alias to its
 * position in that list. The constructor gives an empty 32-bit pair. LoadTreeIcons adds 18 fixed
 * images, FetchIconFromdb adds a customer image read from the database, and the other methods
 * append images from LanviZo.cLanviZo.GetJTImage on demand. Every index returned refers to the
 * list exposed by JTImageList.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace SeldaNex
{
	public class cJTImageList
	{
		private struct IconNames
		{
			public int Indeks;
			public string Alias;
		}
		
		ImageList treeicons;
		Hashtable treeico_list;

		/// <summary>
		/// Returns the list position of the customer image stored under the alias "CustIcon",
		/// reading it once through conn.ReadBlob and reusing the cached entry on later calls. It
		/// gives -1 when ReadBlob reports anything other than "OK" or when an exception is
		/// swallowed below. A null stream instead caches the "YellowF" image as CustIcon.
		/// </summary>
		public int FetchIconFromdb(JTDBConn.cDBConn conn)
		{
			string rc = "OK";

			int retur = -1;

			try
			{
				if (treeico_list.ContainsKey("CustIcon"))
				{
					retur = ((IconNames)treeico_list["CustIcon"]).Indeks;
				}
				else
				{
					System.IO.MemoryStream img_stream = null;

					// The query takes the firmaikon blob of the jt_kunde row whose pos is '1', and
					// dbms_lob.getlength excludes rows where that blob is empty.
					rc = conn.ReadBlob("select firmaikon from jt_kunde where dbms_lob.getlength(firmaikon) > 0 and pos = '1'", ref img_stream);

					if (rc == "OK")
					{
						System.Drawing.Image img = null;
						if (img_stream != null)
						{
							System.Drawing.Bitmap bmap = new Bitmap(img_stream);
							img = bmap;
							img_stream.Close();
							if (img == null)
							{
								img = LanviZo.cLanviZo.GetJTImage("YellowF");
							}
						}
						else
						{
							img = LanviZo.cLanviZo.GetJTImage("YellowF");
						}
						if (img != null)
						{
							IconNames icon_name = new IconNames();
							// The count before the add is the index the image will take.
							retur = treeicons.Images.Count;
							icon_name.Indeks = retur;
							icon_name.Alias = "CustIcon";
							treeico_list.Add(icon_name.Alias, icon_name);
							treeicons.Images.Add(img);
						}
					}
				}
			}


			catch (Exception )
			{
			}

			return retur;
		}


		/// <summary>
		/// Appends the named image at the end of the list and returns its position. Returns -1 when
		/// the image is not found or the add throws, for example on an alias already in the table.
		/// </summary>
		public int AddImage(string s_image)
		{
			int rc = -1;
			try
			{
				Image img = LanviZo.cLanviZo.GetJTImage(s_image);
				if (img != null)
				{
					IconNames icon_name = new IconNames();

					rc = treeicons.Images.Count;
					icon_name.Indeks = rc;
					icon_name.Alias = s_image;

					treeico_list.Add(icon_name.Alias, icon_name);
					treeicons.Images.Add(img);
				}
			}
			catch 
			{
				rc = -1;
			}

			return rc;
		}

		/// <summary>
		/// Like AddImage, but on -1 it stores a "YellowF" copy under the requested alias, so later
		/// GetImageListIndex calls for that alias hit the table instead of retrying the lookup.
		/// Returns -1 only if that fallback also fails.
		/// </summary>
		public int AddImageOrDefault(string s_image)
		{
			int rc = AddImage(s_image);

			if (rc == -1)
			{	
				try
				{
					Image img = LanviZo.cLanviZo.GetJTImage("YellowF");
					if (img != null)
					{
						IconNames icon_name = new IconNames();
	
						rc = treeicons.Images.Count;
						icon_name.Indeks = rc;
						icon_name.Alias = s_image;
	
						treeico_list.Add(icon_name.Alias, icon_name);
						treeicons.Images.Add(img);
					}
				}
				catch 
				{
					rc = -1;
				}

				return rc;
			}
			else
			{
				return rc;
			}
		}

		/// <summary>
		/// Adds 18 fixed images at hand-written positions 0 to 17, which only hold when the list is
		/// still empty. Call it right after construction and only once, since a second call throws
		/// on the first duplicate alias.
		/// </summary>
		public void LoadTreeIcons()
		{
			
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


		public ImageList JTImageList
		{
			get
			{
				return treeicons;
			}

		}




		/// <summary>
		/// Returns the cached position for s_alias or appends its image. A result of -1 means the
		/// image was not found, and 0 means an exception, such as a null alias.
		/// </summary>
		public int GetImageListIndex(string s_alias)
		{
			int rc = 0;
			try
			{
				if (treeico_list.ContainsKey(s_alias))
				{
					rc = ((IconNames)treeico_list[s_alias]).Indeks;
				}
				else
				{
					rc = AddImage(s_alias);
				}
			}
			catch
			{
				rc = 0;
			}
			return rc;
		}


		/// <summary>
		/// Creates the empty 32-bit colour list and its table; nothing is preloaded until
		/// LoadTreeIcons runs.
		/// </summary>
		public cJTImageList()
		{
			treeicons = new ImageList();
			treeicons.ColorDepth = ColorDepth.Depth32Bit;
			treeico_list = new Hashtable();
		}
	}
}
