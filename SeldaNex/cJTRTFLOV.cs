/*
 * Ribbon window for picking a text from a text archive. It hosts a cTextArchiveForm for the
 * "KODE_TA" category with an empty node name. When the dialog is confirmed, it copies that form's
 * rich text into RTFText.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;

using WELDEBEX;
using JTDBConn;
using JTLib;

namespace SeldaNex
{
    public class cJTRTFLOV : cJTRibbonFormWindow
    {
        string s_rtftext;
        SeldaNex.cTextArchiveForm ctl_form;
        #region Properties
        /// <summary>
        /// Stays null until the dialog is confirmed.
        /// </summary>
        public string RTFText
        {
            get { return s_rtftext; }
        }
        #endregion
        public cJTRTFLOV(cDBConn conn)
        {
            InitializeRibbonForm("LOV");
            cNodeType jtnode = new cNodeType();
            jtnode.ObjectCatType = "KODE_TA";
            jtnode.NodeName = "";
            ctl_form = new cTextArchiveForm(conn, jtnode, "Arbeidsbeskrivelser");
            ctl_form.Dock = DockStyle.Fill;
            this.Controls.Add(ctl_form);
            this.jtdialogenter += new EventHandler(cJTRTFEditor_jtdialogenter);
            AddRibbon();
            // Sized like cJTRTFEditor: form width plus 20, and form height plus 25, the ribbon
            // height and 200.
            this.Size = new System.Drawing.Size(ctl_form.FormWidth + 20, ctl_form.FormHeight + 25 + Ribbon.Height + 200);
        }
        private void cJTRTFEditor_jtdialogenter(object sender, EventArgs e)
        {
            // On a modal form, setting DialogResult closes it only after this handler returns, so
            // the text is still copied.
            this.DialogResult = DialogResult.OK;
            s_rtftext = ctl_form.RTFTextBox.RTFText;
        }
    }
}
