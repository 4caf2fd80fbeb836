using System;
using System.Collections;
using System.Windows.Forms;

using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using DevExpress.XtraTreeList.Nodes;

namespace SeldaNex
{
    /// <summary>
    /// Window of the tree event "CopyAnalysis": lists the chosen analyses, all ticked, and copies
    /// every ticked one as a new analysis (revision 0) on the same equipment and under the same
    /// parent, with its details, risks, decisions and job specifications
    /// (WELDEBEX.cAnalysis.CopyAnalysis). The copy button or Copy in the ribbon copies and closes
    /// the window with OK; a failed copy shows its message and copies no further. Cancel closes it
    /// without copying.
    /// </summary>
    public class cCopyAnalysisWindow : cJTRibbonFormWindow
    {
        private cDBConn formactiveconn;
        private string s_copyevent;
        private cJTTreeList ctl_tree;
        private cJTButton btn_copy;
        private cJTButton btn_cancel;

        public cCopyAnalysisWindow(cDBConn conn, string s_event, ArrayList al_nodes)
        {
            try
            {
                formactiveconn = conn;
                s_copyevent = s_event;
                InitializeRibbonForm("LOVSTD");
                jtribbonclicked += new EventHandler(cCopyAnalysisWindow_jtribbonclicked);

                // The analyses, each ticked; the COPYRCM list shows level code and text.
                ctl_tree = new cJTTreeList();
                ctl_tree.Name = "ctl_tree";
                ctl_tree.Dock = DockStyle.Fill;
                ctl_tree.JTImageList = new cJTImageList();
                foreach (cNodeType node in al_nodes)
                {
                    ctl_tree.AddStartNodeToJTTreeList(node, true, "COPYRCM");
                }
                Controls.Add(ctl_tree);

                cJTPanelControl pnlBot = new cJTPanelControl();
                pnlBot.Height = 45;
                pnlBot.Dock = DockStyle.Top;
                Controls.Add(pnlBot);

                btn_copy = new cJTButton();
                btn_copy.Location = new System.Drawing.Point(10, 10);
                btn_copy.Size = new System.Drawing.Size(200, 25);
                btn_copy.Text = cJTApplicationText.GetMenuText("MCopy");
                btn_copy.Click += new EventHandler(btn_copy_Click);
                pnlBot.Controls.Add(btn_copy);

                btn_cancel = new cJTButton();
                btn_cancel.Location = new System.Drawing.Point(550, 10);
                btn_cancel.Size = new System.Drawing.Size(100, 25);
                btn_cancel.Text = cJTApplicationText.GetUserMessage("MCancel");
                btn_cancel.Click += new EventHandler(btn_cancel_Click);
                pnlBot.Controls.Add(btn_cancel);

                Size = new System.Drawing.Size(700, 500);
                AddRibbon();
            }
            catch (cDBException ex)
            {
                cUserMessage.ShowMessage(ex.JTMessage);
                this.DialogResult = DialogResult.Cancel;
                this.Dispose();
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
                this.DialogResult = DialogResult.Cancel;
                this.Dispose();
            }
        }

        /// <summary>Copies the ticked analyses; true when all of them were copied.</summary>
        private bool CopyAnalyses()
        {
            foreach (TreeListNode node in ctl_tree.Nodes)
            {
                if (node.Checked && node.Tag is cNodeType)
                {
                    cAnalysis analysis = new cAnalysis(formactiveconn, ((cNodeType)node.Tag).NodeCode);
                    string s_result = analysis.CopyAnalysis(null, null);
                    analysis.Dispose();
                    if (s_result != "OK")
                    {
                        cUserMessage.ShowMessage(s_result);
                        return false;
                    }
                }
            }
            return true;
        }

        private void btn_copy_Click(object sender, EventArgs e)
        {
            if (CopyAnalyses())
            {
                this.DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        private void cCopyAnalysisWindow_jtribbonclicked(object sender, EventArgs e)
        {
            if (((cJTEventArgs)e).EventType == "Copy")
            {
                btn_copy_Click(sender, e);
            }
        }
    }
}
