/*
 * Builds a small dialog entirely in code that shows three counts, each next to a coloured icon,
 * with OK and Cancel buttons. Each button only sets DialogResult, so a caller that opens the form
 * with ShowDialog gets OK or Cancel back when the form closes.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.ViewInfo;
using DevExpress.XtraBars.Ribbon;

using JTLib;
using JTUserMessage;


namespace SeldaNex
{
    public class cPreCopyForm : cJTRibbonFormWindow
    {
        /// <summary>
        /// The rows are laid out by hand at label tops 30, 60 and 90, with a 20x20 icon for each
        /// row placed 5 pixels higher (25, 55, 85) at the left edge.
        /// </summary>
        public cPreCopyForm(int i_eqnew, int i_eqow, int i_annew, int i_anow)
        {
            InitializeRibbonForm("LOVSTD");

            cJTPanelControl any = new cJTPanelControl();
            any.Height = 360;
            // Dock Fill sizes the panel to the form's client area, so this panel fills the 300x250
            // client size set below.
            any.Dock = DockStyle.Fill;
            Controls.Add(any);

            cJTLabel anl = new cJTLabel();
            anl.Location = new Point(50, 30);
            anl.Size = new Size(200, 30);
            // The label text is the count followed by a space and a localized message looked up by
            // key, so a count of 5 shows as "5 " plus that message.
            anl.Text = i_eqnew.ToString() + " " + cJTApplicationText.GetUserMessage("EQCOPYNEW");
            any.Controls.Add(anl);

            PictureEdit pe = new PictureEdit();
            pe.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pe.Location = new Point(10, 25);
            pe.Size = new Size(20, 20);
            pe.Image = LanviZo.cLanviZo.GetJTImage("GreenF");
            any.Controls.Add(pe);

            // The previous label is already held by the panel's Controls collection, so reusing
            // the variable leaves it on screen.
            anl = null;
            anl = new cJTLabel();
            anl.Location = new Point(50, 60);
            anl.Size = new Size(200, 30);
            anl.Text = i_annew.ToString() + " " + cJTApplicationText.GetUserMessage("ANCOPYNEW");
            any.Controls.Add(anl);

            pe = null;
            pe = new PictureEdit();
            pe.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pe.Location = new Point(10, 55);
            pe.Size = new Size(20, 20);
            pe.Image = LanviZo.cLanviZo.GetJTImage("OrangeF");
            any.Controls.Add(pe);

            anl = null;
            anl = new cJTLabel();
            anl.Location = new Point(50, 90);
            anl.Size = new Size(200, 30);
            anl.Text = i_anow.ToString() + " " + cJTApplicationText.GetUserMessage("ANCOPYOW");
            any.Controls.Add(anl);

            pe = null;
            pe = new PictureEdit();
            pe.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Stretch;
            pe.Location = new Point(10, 85);
            pe.Size = new Size(20, 20);
            pe.Image = LanviZo.cLanviZo.GetJTImage("PinkF");
            any.Controls.Add(pe);

            // The buttons sit at y 120, just below the third row, which starts at 90 and is 30
            // pixels tall.
            cJTButton anb1 = new cJTButton();
            anb1.Location = new Point(10, 120);
            anb1.Size = new Size(100, 25);
            anb1.Text = cJTApplicationText.GetUserMessage("BtnOK");
            anb1.Click += btn_copy_Click;
            any.Controls.Add(anb1);

            cJTButton anb2 = new cJTButton();
            anb2.Location = new Point(120, 120);
            anb2.Size = new Size(100, 25);
            anb2.Text = cJTApplicationText.GetUserMessage("MCancel");
            anb2.Click += btn_cancel_Click;
            any.Controls.Add(anb2);

            ClientSize = new Size(300, 250);
            StartPosition = FormStartPosition.CenterScreen;

            AddRibbon();
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            // When the form is shown with ShowDialog, setting DialogResult closes it and returns
            // Cancel to the caller.
            DialogResult = DialogResult.Cancel;
        }

         private void btn_copy_Click(object sender, EventArgs e)
        {
            // Setting OK here closes a form shown with ShowDialog and returns OK to the caller.
            DialogResult = DialogResult.OK;
        }
    }
}
