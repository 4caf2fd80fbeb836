/*
 * Ribbon window that hosts a cJTRTFForm filling the window to edit rich text. Confirming the
 * dialog saves through that form, and the edited text is read back through RTFEditText.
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
using JTUserMessage;

namespace SeldaNex 
{
    public class cJTRTFEditor : cJTRibbonFormWindow
    {
        cJTRTFForm editor;
        #region Properties
        public string RTFEditText
        {
            get { return editor.RTFEditText; }
        }
        #endregion
        /// <summary>
        /// Text-only use: the global active connection with no source control, data object or
        /// field, so the inner form's Save returns false.
        /// </summary>
        public cJTRTFEditor(string s_rtftext)
            : this(null, cActiveConn.ActiveConn, null, null, null, s_rtftext)
        {
        }
        public cJTRTFEditor(object fromobj, cDBConn conn, cObject dbval, string s_tab, string s_fie, string s_rtftext)
        {
            InitializeRibbonForm("EDITOR");
            editor = new cJTRTFForm(fromobj, conn, dbval, s_fie, s_rtftext);
            // cJTRTFForm disposes itself when its setup fails, and this window then closes itself
            // as soon as it loads.
            if (editor.IsDisposed)
            {
                this.Load += delegate { this.Close(); };
                return;
            }
            editor.Dock = DockStyle.Fill;
            this.Controls.Add(editor);
            this.jtdialogenter += new EventHandler(cJTRTFEditor_jtdialogenter);
            AddRibbon();
            // Width is the form width plus 20; height is the form height plus 25, the ribbon
            // height and 200. For example, 600 + 25 + 100 + 200 = 925 with a 100-pixel ribbon. The
            // window then opens maximized.
            this.Size = new System.Drawing.Size(editor.FormWidth + 20, editor.FormHeight + 25 + Ribbon.Height + 200);
            this.WindowState = FormWindowState.Maximized;
        }
        private void cJTRTFEditor_jtdialogenter(object sender, EventArgs e)
        {
            editor.Save();
            this.DialogResult = DialogResult.OK;
        }
    }
}
