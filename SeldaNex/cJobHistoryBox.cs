/*
 * Shows a given text in a modal, read-only memo window sized 500 by 400 and centred on its parent.
 */
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;

using DevExpress.XtraEditors;

using JTDBConn;

using WELDEBEX;
using JTLib;

namespace SeldaNex
{
    public class cJobHistoryBox : cJTRibbonFormWindow
    {
        public cJobHistoryBox(string s_text)
        {
            InitializeRibbonForm("LOVSTD");
            ClientSize = new Size(500, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            
            cJTMemoEdit ceMem = new cJTMemoEdit();
            ceMem.Properties.ReadOnly = true;
            // Read-only but enabled, so the text can be focused and scrolled but not changed.
            ceMem.Enabled = true;

            ceMem.Padding = new Padding(10);
            ceMem.Dock = System.Windows.Forms.DockStyle.Fill;
            ceMem.EditValue = s_text;

            this.Controls.Add(ceMem);

            AddRibbon();
            // ShowDialog runs inside the constructor, so creating the object displays the text at
            // once and returns only after the window is closed.
            ShowDialog();
        }
    }
}
