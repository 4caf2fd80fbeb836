/*
 * Collects a non-conformance over three pages and saves it through a cDefect object when moving
 * forward from the description page. The first page copies title, date and registering user into
 * fields, and the equipment picker sets s_objectid. Leaving the description page reuses the same
 * cDefect, filling row 0 of t119feil from those fields before saving. Finish then builds a DEFECT
 * node from the same equipment code and type and sends it as a "Get" event, if the details box is
 * ticked.
 */
namespace SeldaNex
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using global::JTDBConn;
    using LanviZo;
    using JTLib;
    using WELDEBEX;
    using JTUserMessage;

    /// <summary>
    /// Three-step wizard: header info, description, then a finish page that can open the new
    /// non-conformance.
    /// </summary>
    public class cNonConfWizard : cJTRibbonFormWindow
    {
        private cDBConn conn;
        /// <summary>
        /// Node code of the chosen equipment, set only by the picker; it becomes the parent in
        /// NewObject and the NodeCode on Finish.
        /// </summary>
        private string s_objectid;
        private string s_name;
        private DateTime d_reg_date;
        private string s_reg_by;
        private string s_def_text;
        /// <summary>
        /// Category of the record; it is written as DefType, passed to NewObject and used as
        /// ObjectCategory on Finish.
        /// </summary>
        private string s_type;
        /// <summary>
        /// Stays null until the first forward move off the description page, then is kept so later
        /// passes save the same object again.
        /// </summary>
        private cDefect jtdefect;
        private LanmeVia.Controls.Wizard historyWizard;
        private LanmeVia.Controls.WizardPage pageAddHeaderInfo;
        private cJTLabel label4;
        private cJTTextEdit tb_WOname;
        private cJTLabel label5;
        private cJTLabel label1;
        private cJTDateEdit dtp_ExeDate;
        private cJTLabel label3;
        private cJTTextEdit tb_Eq;
        private cJTButton button3;
        private LanmeVia.Controls.WizardPage pageAddDesc;
        private LanmeVia.Controls.WizardPage pageComplete;
        private CheckEdit cb_details;
        private cJTMemoEdit tb_kvittertTekst;
        private cJTMRUEdit mru_utfort;

        /// <summary>
        /// The single-argument form creates non-conformances of type "A".
        /// </summary>
        public cNonConfWizard(cDBConn activeconn)
            : this(activeconn, "A")
        {
        }

        private System.ComponentModel.IContainer components = null;

        public cNonConfWizard(cDBConn activeconn, string s_t)
        {
            InitializeRibbonForm("LOVSTD");
            this.s_type = s_t;
            // The connection must be set before InitializeComponent, which builds the MRU user
            // list with it.
            this.conn = activeconn;
            this.InitializeComponent();
            // Replaces the title that InitializeComponent sets, using the same message key.
            this.Text = JTLib.cJTApplicationText.GetUserMessage("NEWNC");
            this.AddRibbon();
        }

        private void historyWizard_BeforeSwitchPages(object sender, LanmeVia.Controls.Wizard.BeforeSwitchPagesEventArgs e)
        {
            // The page being left decides which check runs; NewIndex against OldIndex tells the
            // direction.
            LanmeVia.Controls.WizardPage pagePrevious = ((LanmeVia.Controls.Wizard)sender).Pages[e.OldIndex];

            // Only forward moves are checked. Going back from a page never validates or saves.
            if (pagePrevious == this.pageAddHeaderInfo && e.NewIndex > e.OldIndex)
            {
                // The equipment box is read-only and filled together with s_objectid by the
                // picker, so a non-empty box means an equipment code was chosen. Equipment is
                // checked before the title, so at most one message shows.
                if (this.tb_Eq.Text == string.Empty)
                {
                    cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("WIZHISTCHOOSEEQ"));
                    // Cancelling keeps the user on the first page, and no values are copied.
                    e.Cancel = true;
                }
                else if (this.tb_WOname.Text == string.Empty)
                {
                    cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("WIZHISTJOBTITLE"));
                    e.Cancel = true;
                }
                else
                {
                    this.s_name = this.tb_WOname.Text;
                    // Values are copied from the controls when leaving the first page, and the
                    // save later uses these copies.
                    this.d_reg_date = Convert.ToDateTime(this.dtp_ExeDate.EditValue);
                    // An empty MRU selection gives an empty string here, which is saved as sign.
                    this.s_reg_by = Convert.ToString(this.mru_utfort.EditValue);
                }
            }
            else if (pagePrevious == this.pageAddDesc && e.NewIndex > e.OldIndex)
            {
                // Whitespace-only text is not copied, so the earlier value of s_def_text is kept,
                // which is null the first time.
                if (this.tb_kvittertTekst.Text.Trim().Length > 0)
                {
                    this.s_def_text = this.tb_kvittertTekst.Text;
                }

                // The record is saved when leaving the description page, not on Finish. Going back
                // and forward again saves the same record again.
                if (this.jtdefect == null)
                {
                    // Created only once, so going back and forward again does not make a second
                    // record.
                    this.jtdefect = new cDefect(this.conn);
                    this.jtdefect.DefType = this.s_type;
                    this.jtdefect.NewObject(this.s_objectid, this.s_type, null);
                }

                cDefect jtobj = this.jtdefect;
                // NewObject is expected to leave exactly one new row in t119feil. These writes
                // target row 0.
                jtobj.DSObject.Tables["t119feil"].Rows[0]["navn"] = this.s_name;
                jtobj.DSObject.Tables["t119feil"].Rows[0]["dato"] = this.d_reg_date;
                jtobj.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = this.s_def_text;
                jtobj.DSObject.Tables["t119feil"].Rows[0]["sign"] = this.s_reg_by;
                // Any save failure comes from cDefect; the page switch is not cancelled here.
                jtobj.Save();
            }
        }

        private void historyWizard_Cancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing this way leaves in place any record already saved when leaving the
            // description page.
            this.DialogResult = DialogResult.Cancel;
        }

        private void tb_Eq_KeyDown(object sender, KeyEventArgs e)
        {
            // F9 is the only key handled; other keys are ignored.
            if (e.KeyCode == Keys.F9)
            {
                // F9 in the read-only equipment box opens the same picker as the button.
                this.button3_Click(sender, e);
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            {
                System.Collections.ArrayList alist_node = cWinFunctions.ShowLOV(this.conn, string.Empty, "FOLDER_U"); 
                if (alist_node != null)
                {
                    // Only the first picked node is used. A null list leaves the previous choice
                    // intact.
                    cNodeType node = (cNodeType)alist_node[0];

                    this.s_objectid = node.NodeCode;
                    // The box shows the node name while the code is kept in s_objectid.
                    this.tb_Eq.Text = node.NodeName;
                }
            }
        }

        private void historyWizard_Finish(object sender, EventArgs e)
        {
            // Unticked, Finish does nothing further, since the record was saved on the earlier
            // page switch.
            if (this.cb_details.Checked == true)
            {
                // This builds a DEFECT node keyed by the equipment code and type, and passes it to
                // the event dispatcher as a "Get" request.
                cNodeType node = new cNodeType();
                node.NodeCode = this.s_objectid;
                node.ObjectCategory = this.s_type;
                node.NodeType = "DEFECT";

                cJTEvent jtevent = new cJTEvent(conn);
                System.Collections.ArrayList temparray = new System.Collections.ArrayList();
                temparray.Add(node);
                // The event receives a one-item list holding the DEFECT node.
                jtevent.PerformEvent("Get", temparray);
            }
         }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cHistoryWizard));
            this.historyWizard = new LanmeVia.Controls.Wizard();
            this.pageAddDesc = new LanmeVia.Controls.WizardPage();
            this.tb_kvittertTekst = new SeldaNex.cJTMemoEdit();
            this.pageAddHeaderInfo = new LanmeVia.Controls.WizardPage();
            this.button3 = new SeldaNex.cJTButton();
            this.tb_Eq = new SeldaNex.cJTTextEdit();
            this.label3 = new SeldaNex.cJTLabel();
            this.dtp_ExeDate = new SeldaNex.cJTDateEdit();
            this.label1 = new SeldaNex.cJTLabel();
            this.label5 = new SeldaNex.cJTLabel();
            this.tb_WOname = new SeldaNex.cJTTextEdit();
            this.label4 = new SeldaNex.cJTLabel();
            this.pageComplete = new LanmeVia.Controls.WizardPage();
            this.cb_details = new DevExpress.XtraEditors.CheckEdit();
            mru_utfort = new cJTMRUEdit(conn, "select navn from t11bruker order by 1");
            this.historyWizard.SuspendLayout();
            this.pageAddDesc.SuspendLayout();
            this.pageAddHeaderInfo.SuspendLayout();
            this.pageComplete.SuspendLayout();
            this.SuspendLayout();
            // 
            // historyWizard
            // 
            this.historyWizard.Controls.Add(this.pageAddDesc);
            this.historyWizard.Controls.Add(this.pageComplete);
            this.historyWizard.Controls.Add(this.pageAddHeaderInfo);
            this.historyWizard.HeaderImage = LanviZo.cLanviZo.GetJTImage("isyJTSmall");
            this.historyWizard.Location = new System.Drawing.Point(0, 0);
            this.historyWizard.Name = "historyWizard";
            this.historyWizard.Pages.AddRange(new LanmeVia.Controls.WizardPage[] {
            this.pageAddHeaderInfo,
            this.pageAddDesc,
            this.pageComplete});
            this.historyWizard.Size = new System.Drawing.Size(444, 300);
            this.historyWizard.TabIndex = 0;
            this.historyWizard.Finish += new System.EventHandler(this.historyWizard_Finish);
            this.historyWizard.BeforeSwitchPages += new LanmeVia.Controls.Wizard.BeforeSwitchPagesEventHandler(this.historyWizard_BeforeSwitchPages);
            this.historyWizard.Cancel += new System.ComponentModel.CancelEventHandler(this.historyWizard_Cancel);
            // 
            // pageAddDesc
            // 
            this.pageAddDesc.Controls.Add(this.tb_kvittertTekst);
            this.pageAddDesc.Description = JTLib.cJTApplicationText.GetUserMessage("LabelNCWizard");
            this.pageAddDesc.Location = new System.Drawing.Point(0, 0);
            this.pageAddDesc.Name = "pageAddDesc";
            this.pageAddDesc.Size = new System.Drawing.Size(444, 252);
            this.pageAddDesc.TabIndex = 11;
            this.pageAddDesc.Title = JTLib.cJTApplicationText.GetUserMessage("LabelNCDesc");
            // 
            // tb_kvittertTekst
            // 
            this.tb_kvittertTekst.Location = new System.Drawing.Point(13, 71);
            this.tb_kvittertTekst.Name = "tb_kvittertTekst";
            this.tb_kvittertTekst.Size = new System.Drawing.Size(421, 169);
            this.tb_kvittertTekst.TabIndex = 0;
            // 
            // pageAddHeaderInfo
            // 
            this.pageAddHeaderInfo.Controls.Add(this.button3);
            this.pageAddHeaderInfo.Controls.Add(this.tb_Eq);
            this.pageAddHeaderInfo.Controls.Add(this.label3);
            this.pageAddHeaderInfo.Controls.Add(this.dtp_ExeDate);
            this.pageAddHeaderInfo.Controls.Add(this.label1);
            this.pageAddHeaderInfo.Controls.Add(this.mru_utfort);
            this.pageAddHeaderInfo.Controls.Add(this.label5);
            this.pageAddHeaderInfo.Controls.Add(this.tb_WOname);
            this.pageAddHeaderInfo.Controls.Add(this.label4);
            this.pageAddHeaderInfo.Description = JTLib.cJTApplicationText.GetUserMessage("LabelNCCreate");
            this.pageAddHeaderInfo.Location = new System.Drawing.Point(0, 0);
            this.pageAddHeaderInfo.Name = "pageAddHeaderInfo";
            this.pageAddHeaderInfo.Size = new System.Drawing.Size(444, 252);
            this.pageAddHeaderInfo.TabIndex = 10;
            this.pageAddHeaderInfo.Title = JTLib.cJTApplicationText.GetUserMessage("LabelNCNew");
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(402, 201);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(16, 20);
            this.button3.TabIndex = 18;
            this.button3.Image = LanviZo.cLanviZo.GetJTImage("LOV");
            this.button3.ToolTipTxt("ToolTipLOV");
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // tb_Eq
            // 
            this.tb_Eq.Location = new System.Drawing.Point(32, 202);
            this.tb_Eq.Name = "tb_Eq";
            this.tb_Eq.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_Eq_KeyDown);
            this.tb_Eq.Properties.ReadOnly = true;
            this.tb_Eq.ToolTipTxt(JTLib.cJTApplicationText.GetUserMessage("LOVDEF"), true);
            this.tb_Eq.Size = new System.Drawing.Size(368, 20);
            this.tb_Eq.TabIndex = 17;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(30, 186);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(168, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = JTLib.cJTApplicationText.GetUserMessage("CHOOSEEQUIPNC");
            // 
            // dtp_ExeDate
            // 
            this.dtp_ExeDate.Location = new System.Drawing.Point(284, 149);
            this.dtp_ExeDate.Name = "dtp_ExeDate";
            this.dtp_ExeDate.Size = new System.Drawing.Size(133, 20);
            this.dtp_ExeDate.TabIndex = 15;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(281, 132);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 14;
            this.label1.Text = JTLib.cJTApplicationText.GetUserMessage("REGDATEFDEF");
            // 
            // tb_name
            // 
            this.mru_utfort.Location = new System.Drawing.Point(32, 149);
            this.mru_utfort.Name = "tb_name";
            this.mru_utfort.Size = new System.Drawing.Size(245, 20);
            this.mru_utfort.TabIndex = 13;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(30, 132);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(51, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = JTLib.cJTApplicationText.GetUserMessage("REGBYDEF");
            // 
            // tb_WOname
            // 
            this.tb_WOname.Location = new System.Drawing.Point(32, 98);
            this.tb_WOname.Name = "tb_WOname";
            this.tb_WOname.Size = new System.Drawing.Size(384, 20);
            this.tb_WOname.TabIndex = 11;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(29, 81);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(40, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = JTLib.cJTApplicationText.GetUserMessage("DESC") + ":";
            // 
            // pageComplete
            // 
            this.pageComplete.Controls.Add(this.cb_details);
            this.pageComplete.Location = new System.Drawing.Point(0, 0);
            this.pageComplete.Name = "pageComplete";
            this.pageComplete.Size = new System.Drawing.Size(444, 252);
            this.pageComplete.Style = LanmeVia.Controls.WizardPageStyle.Finish;
            this.pageComplete.TabIndex = 12;
            this.pageComplete.Title = JTLib.cJTApplicationText.GetUserMessage("NCCREATED");
            // 
            // cb_details
            // 
            this.cb_details.AutoSize = true;
            this.cb_details.Location = new System.Drawing.Point(201, 208);
            this.cb_details.Name = "cb_details";
            this.cb_details.TabIndex = 1;
            this.cb_details.Text = JTLib.cJTApplicationText.GetUserMessage("SHOWDETNC");
            // 
            // cNonConfWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 300);
            this.Controls.Add(this.historyWizard);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "cHistoryWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = cJTApplicationText.GetUserMessage("NEWNC");
            this.historyWizard.ResumeLayout(false);
            this.pageAddDesc.ResumeLayout(false);
            this.pageAddDesc.PerformLayout();
            this.pageAddHeaderInfo.ResumeLayout(false);
            this.pageAddHeaderInfo.PerformLayout();
            this.pageComplete.ResumeLayout(false);
            this.pageComplete.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
