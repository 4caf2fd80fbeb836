/*
 * Shows the current user's picture in a panel, loading it from the database by image id and
 * scaling it to fit a square bound taken from the tree splitter position. For the "UserImage"
 * type, the constructor loads the stored image when an id is set and media select privilege is
 * held. It creates the PictureBox only on first load, with a context menu that either picks a new
 * image through a list-of-values dialog or clears it by storing "0" as the shared user image id.
 */
using System.Drawing;
using System.Collections;
using System.Windows.Forms;

using CommonLibraries.DatabaseManager;


using FDVLib;
using GalbeLor;

using FDVUserMessage;

using FDVSQL;

namespace QuadaNix
{
	public class cJTImageView : cJTPanelControl
	{
		string s_imageviewtype;

		private PictureBox pic_home;

		/// <summary>
		/// Runs only when no box exists, so the menu handler is attached once.
		/// </summary>
		private void AddPictureBox(int i_h, int i_w)
		{

			if (pic_home == null)
			{


				pic_home = new PictureBox();

				pic_home.Left = 0;
				pic_home.Top = 0;
				pic_home.Height = i_h;
				pic_home.Width = i_w;

				if (s_imageviewtype == "UserImage")
				{
					pic_home.ContextMenuStrip = new ContextMenuStrip();

					ToolStripMenuItem tmp_item = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("TBMChangeUserImage"));
					tmp_item.Tag = "AddPersonalImage";
					pic_home.ContextMenuStrip.Items.Add(tmp_item);
					tmp_item = null;
					tmp_item = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("TBMRemoveUserImage"));
					tmp_item.Tag = "RemovePersonalImage";
					pic_home.ContextMenuStrip.Items.Add(tmp_item);

					pic_home.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);

				}


				pic_home.SizeMode = PictureBoxSizeMode.Zoom;
				pic_home.Dock = DockStyle.Fill;
				this.Controls.Add(pic_home);
			}
		}

		private void UpdateImage(string s_imageid)
		{
			Image tmp_image = null;

			tmp_image = cImages.GetImageFromDB(ActiveDatabase.DatabaseHandler, s_imageid);

			if (tmp_image != null)
			{
				// Height over width, e.g. 400x200 gives 0.5; with SplitPosTree 233 the bound is
				// 200, giving 200 wide and 100 high.
				float ratiowdh = (float)tmp_image.Height / (float)tmp_image.Width;

				int i_maxh;
				int i_maxw;

				int i_h;
				int i_w;

				i_maxh = cJTWinLayout.SplitPosTree - 33;
				i_maxw = cJTWinLayout.SplitPosTree - 33;

				i_h = (int)(i_maxw * ratiowdh);
				i_w = i_maxw;

				// Tall images exceed the bound, e.g. ratio 2 first gives 400 high, so height drops
				// to 200 and width to 100.
				if (i_h > i_maxh)
				{
					i_h = i_maxh;
					i_w = (int)(i_h / ratiowdh);
				}

				if (pic_home == null)
				{
					AddPictureBox(i_h, i_w);
				}

				pic_home.Left = 3;
				pic_home.Top = 3;
				pic_home.Height = i_h;
				pic_home.Width = i_w;

				pic_home.Image = tmp_image;

				this.Height = i_h;
				this.Width = i_w;
			}

		}


		public void AddPersonelImage()
		{
			try
			{
				ArrayList tmp_list = cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler, "", "JTMediaS");
				if (tmp_list != null && tmp_list.Count > 0)
				{
					// Only the first selected entry is used.
					cStartData.UserImage = ((cNodeType)tmp_list[0]).NodeImage.ToString();
					UpdateImage(cStartData.UserImage);
				}
			}
			catch (DatabaseException dbex)
			{
				cUserMessage.ShowMessage(dbex.DatabaseMessage);
			}
		}

		public cJTImageView(string s_imagetype)
		{
			s_imageviewtype = s_imagetype;
			if (s_imageviewtype == "UserImage")
			{
				if (cStartData.UserImage != null && cStartData.UserImage.Length > 0 && cStartData.UserImage != "0" && cStartData.CheckSelectPriv("media"))
				{
					UpdateImage(cStartData.UserImage);					
				}
			}

			// Adds 40 only when an image was loaded; otherwise the height is left unchanged.
			if (pic_home != null)
			{
				this.Height = pic_home.Height + 40;
			}

		}

		void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
		{
			// Tags, not the localized captions, tell the items apart; any item other than removal
			// opens the picker.
			if (e.ClickedItem.Tag.ToString() == "RemovePersonalImage")
			{
				cStartData.UserImage = "0";
				pic_home.Image = null;

			}
			else
			{
				AddPersonelImage();
			}


		}
	}
}
