/*
 * Shows an image loaded from the database in a zoomed PictureBox on a panel, sized from the tree
 * splitter position. For the "UserImage" type, the constructor loads the current user image when
 * one is set and media select privilege is granted. A context menu then lets the user pick a new
 * image from a value list or clear it. UpdateImage creates the picture box on first use through
 * AddPictureBox, then sizes the box and panel to the image's aspect ratio.
 */
using System.Windows.Forms;

namespace SeldaNex
{
    public class cJTImageView : cJTPanelControl
    {

        private string s_imageviewtype = "";
        private PictureBox pic_home = null;

        /// <summary>
        /// Builds the box only once; later calls do nothing. Menu items are told apart by their Tag
        /// strings, which ContextMenuStrip_ItemClicked compares.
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
                    ToolStripMenuItem s1 = new ToolStripMenuItem(JTLib.cJTApplicationText.GetUserMessage("TBMChangeUserImage"));
                    s1.Tag = "AddPersonalImage";
                    pic_home.ContextMenuStrip.Items.Add(s1);
                    s1 = null;
                    s1 = new ToolStripMenuItem(JTLib.cJTApplicationText.GetUserMessage("TBMRemoveUserImage"));
                    s1.Tag = "RemovePersonalImage";
                    pic_home.ContextMenuStrip.Items.Add(s1);
                    pic_home.ContextMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(ContextMenuStrip_ItemClicked);
                }

                pic_home.SizeMode = PictureBoxSizeMode.Zoom;
                // With Fill docking, the panel's layout sizes the box, so the position and size
                // set by hand can be replaced by the panel's own size.
                pic_home.Dock = DockStyle.Fill;
                this.Controls.Add(pic_home);
            }
        }

        private void UpdateImage(string s_imageid)
        {
            System.Drawing.Image img = null;
            img = JTLib.cImages.GetImageFromDB(JTDBConn.cActiveConn.ActiveConn, s_imageid);
            if (img != null)
            {
                // f is height over width. With SplitPosTree 233, H and W are 200: a 600 wide, 300
                // tall image gives f 0.5, so 100 by 200. A 300 wide, 600 tall image gives 400 for
                // the height, which is clamped to 200, giving a width of 100.
                float f = (float)img.Height / (float)img.Width;
                int W = QuadaNix.cJTWinLayout.SplitPosTree -33;
                int H = QuadaNix.cJTWinLayout.SplitPosTree -33;
                int imgH = (int)(H * f);
                int imgW = H;
                if (imgH > W)
                {
                    imgH = W;
                    imgW = (int)(imgH/f);
                }

                if (pic_home == null)
                {
                    AddPictureBox(imgH, imgW);
                }

                pic_home.Left = 3;
                pic_home.Top = 3;
                pic_home.Height = imgH;
                pic_home.Width = imgW;
                pic_home.Image = img;
                this.Height = imgH;
                this.Width = imgW;
            }
        }

        public void AddPersonelImage()
        {
            try
            {
                System.Collections.ArrayList a_parents = SeldaNex.cWinFunctions.ShowLOV(
                    JTDBConn.cActiveConn.ActiveConn,
                    "", 
                    "JTMediaS");
                if (a_parents != null && a_parents.Count > 0)
                {
                    // Only the first selected entry is used, and its NodeImage becomes the stored
                    // user image id.
                    JTLib.cStartData.UserImage = ((WELDEBEX.cNodeType)a_parents[0]).NodeImage.ToString();
                    UpdateImage(JTLib.cStartData.UserImage);
                }
            }
            catch (JTDBConn.cDBException myException)
            {
                JTUserMessage.cUserMessage.ShowMessage(myException.JTMessage);
            }
        }

        public cJTImageView(string s_imagetype)
        {
            s_imageviewtype = s_imagetype;

            if (s_imageviewtype == "UserImage")
            {
                // "0" means no image, the same value that removal stores.
                if (JTLib.cStartData.UserImage != null && JTLib.cStartData.UserImage.Length > 0 &&
                    JTLib.cStartData.UserImage != "0" &&
                    JTLib.cStartData.CheckSelectPriv("media"))
                {
                    UpdateImage(JTLib.cStartData.UserImage);
                }
            }
            // pic_home is set here only if an image was found; the panel height is then the image
            // height plus 40.
            if (pic_home != null)
            {
                this.Height = pic_home.Height + 40;
            }
        }
        private void ContextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Any item other than removal opens the picker; removal leaves the panel size
            // unchanged.
            if (e.ClickedItem.Tag.ToString() == "RemovePersonalImage")
            {
                JTLib.cStartData.UserImage = "0";
                pic_home.Image = null;
            }
            else
            {
                AddPersonelImage();
            }
        }
    }
}
