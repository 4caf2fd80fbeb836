/*
 * Builds a WinForms status strip docked at the bottom with three labels in this order: user info,
 * error info and connection info. The error label springs to take the free width, which pushes the
 * connection label to the right edge. The connection label shows "user/database" from cStartData
 * with the DBAccess image from the bar's own image list. UserInfo is write-only and sets the user
 * label text.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using JTDBConn;
using WELDEBEX;
using JTLib;
using JTReports;
using JTUserMessage;

namespace SeldaNex
{
    public class cJTStatusBar : StatusStrip
    {
         private ToolStripStatusLabel tst_conn_info;
         private ToolStripStatusLabel tst_user_info;
         private ToolStripStatusLabel tst_error_info;
         private ImageList imgl_status;

         public string UserInfo
         {
             set { tst_user_info.Text = value; }
         }
         public cJTStatusBar()
            : base()
        {
            this.Dock = DockStyle.Bottom;
            imgl_status = new ImageList();
            // The bar owns this image list, and labels refer to its images by index.
            this.ImageList = imgl_status ;

            tst_conn_info = new ToolStripStatusLabel();
            tst_user_info = new ToolStripStatusLabel();
            tst_error_info = new ToolStripStatusLabel();

            Items.AddRange(new ToolStripItem[] { tst_user_info, tst_error_info, tst_conn_info });
            tst_user_info.BackColor = SystemColors.Control;
            tst_user_info.Name = "tst_user_info";

            tst_user_info.BorderSides = ToolStripStatusLabelBorderSides.Right;

            tst_error_info.BackColor = SystemColors.Control;
            tst_error_info.Name = "tst_error_info";
            tst_error_info.BorderSides = ToolStripStatusLabelBorderSides.Right;
            // Spring makes this label absorb the remaining width between the user and connection
            // labels.
            tst_error_info.Spring = true;

            tst_conn_info.BackColor = SystemColors.Control;
            tst_conn_info.Name = "tst_conn_info";
            tst_conn_info.Text = cStartData.JTUser + "/" + cStartData.JTDBName;
            tst_conn_info.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            tst_conn_info.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            imgl_status.Images.Add(LanviZo.cLanviZo.GetJTImage("DBAccess"));
            // Index 0 is the DBAccess image, the only image added to the list.
            tst_conn_info.ImageIndex = 0;

        }
    }
}
