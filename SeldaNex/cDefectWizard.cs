/*
 * Registers a defect on a chosen piece of equipment through a three-page wizard: header details, a
 * description, then a finish page. The header fields and the equipment choice are copied into
 * fields as the user moves forward. The defect is saved on each forward move from the description
 * page. The first such move creates the defect object. Later passes reuse it, so going back and
 * forward again rewrites the same record and does not add a second one. On finish, the saved
 * defect can be opened through an application event.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanmeVia.Controls;
using DevExpress.XtraEditors;
using JTUserMessage;
using LanviZo;
using JTLib;
using JTDBConn;
using WELDEBEX;
using JTWin32;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.LookAndFeel;
using System.Collections.Generic;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Wizard that registers a defect on one piece of equipment. s_type is the defect category; the
    /// one-argument constructor passes "F".
    /// </summary>
    public class cDefectWizard : cJTRibbonFormWindow
    {
        private cDBConn conn;
        /// <summary>
        /// Set only by button3_Click from the chosen node's NodeCode, and null until equipment is
        /// picked.
        /// </summary>
        private string s_objectid;
        private string s_name;
        private DateTime d_reg_date;
        private string s_reg_by;
        private string s_def_text;
        private string s_type;
        /// <summary>
        /// Stays null until the first forward move from the description page, then lives for the
        /// rest of the wizard.
        /// </summary>
        private cDefect defObj;
        /// <summary>
        /// The equipment id used at the last save, compared with s_objectid to notice that the user
        /// picked other equipment afterwards.
        /// </summary>
        private string s_defparent;
        private Wizard historyWizard;
        private WizardPage pageAddHeaderInfo;
        private cJTLabel label4;
        private cJTTextEdit tb_WOname;
        private cJTLabel label5;
        private cJTLabel label1;
        private cJTDateEdit dtp_ExeDate;
        private cJTLabel label3;
        private cJTTextEdit tb_Eq;
        private cJTButton button3;
        private WizardPage pageAddDesc;
        private WizardPage pageComplete;
        private CheckEdit cb_details;
        private cJTMemoEdit tb_kvittertTekst;
        private cJTMRUEdit mru_utfort;
        private System.ComponentModel.IContainer components = null;

        public cDefectWizard(cDBConn activeconn):this(activeconn, "F")
        {
        }

        /// <summary>
        /// InitializeComponent runs after conn is set because it builds the MRU editor with this
        /// connection.
        /// </summary>
        public cDefectWizard(cDBConn activeconn, string s_t)
        {
            InitializeRibbonForm("LOVSTD");
            s_type = s_t;
            conn =  activeconn;
            InitializeComponent();
            this.Text = cJTApplicationText.GetUserMessage("REGDEFECT");
            AddRibbon();
        }

        private void historyWizard_BeforeSwitchPages(object sender, Wizard.BeforeSwitchPagesEventArgs e)
        {
            // Checks and the save run while the wizard leaves a page, before the next page shows.
            // Setting e.Cancel keeps the user on the current page.
            WizardPage currentPage = historyWizard.Pages[e.OldIndex];
            // Validation applies only when moving forward from the header page, so going back is
            // never blocked.
            if (currentPage == pageAddHeaderInfo && e.NewIndex > e.OldIndex)
            {
                // tb_Eq is read-only and is filled only by the LOV in button3_Click, so empty text
                // means no equipment is chosen yet.
                if (tb_Eq.Text == String.Empty)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("WIZHISTCHOOSEEQ"));
                    e.Cancel = true;
                }
                else if (tb_WOname.Text == String.Empty)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("WIZHISTJOBTITLE"));
                    e.Cancel = true;
                }
                else
                {
                    s_name = tb_WOname.Text;
                    // Convert.ToDateTime turns a null EditValue into DateTime.MinValue, so an
                    // empty date is saved as that value.
                    d_reg_date = Convert.ToDateTime(dtp_ExeDate.EditValue);
                    // Gives an empty string if the MRU editor has no value, because EditValue is null then.
                    s_reg_by = Convert.ToString(mru_utfort.EditValue);
                }

            }
            else if (currentPage == pageAddDesc && e.NewIndex > e.OldIndex)
            {
                // Whitespace-only text is not stored, so s_def_text keeps its earlier value, which
                // is null on the first pass.
                if (tb_kvittertTekst.Text.Trim().Length > 0)
                {
                    s_def_text = tb_kvittertTekst.Text;
                }
                // A worked case: the user goes forward to the finish page, goes back to the header
                // page, picks equipment B in place of A, then goes forward twice. s_defparent is A
                // and the row still holds A, so the row is moved to B. A row id that no longer
                // matches s_defparent is left unchanged.
                if (defObj == null)
                {
                    defObj = new cDefect(conn);
                    defObj.DefType = s_type;
                    // NewObject must run before the row assignments below, because they write into row
                    // 0 of t119feil.
                    defObj.NewObject(s_objectid, s_type, null);
                }
                else if (s_defparent != s_objectid && defObj.DSObject.Tables["t119feil"].Rows[0]["objid"].ToString() == s_defparent)
                {
                    // The equipment was chosen again after the defect was saved, so the defect follows it.
                    defObj.DSObject.Tables["t119feil"].Rows[0]["objid"] = s_objectid;
                }
                // Recorded after any move, so the next pass compares against the equipment this
                // save used.
                s_defparent = s_objectid;
                defObj.DSObject.Tables["t119feil"].Rows[0]["navn"] = s_name;
                defObj.DSObject.Tables["t119feil"].Rows[0]["dato"] = d_reg_date;
                defObj.DSObject.Tables["t119feil"].Rows[0]["feiltekst"] = s_def_text;
                defObj.DSObject.Tables["t119feil"].Rows[0]["sign"] = s_reg_by;
                // Runs on every forward pass, so edits made after going back are written to the
                // same defect.
                defObj.Save();
            }

        }

        private void historyWizard_Cancel(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // On a form shown with ShowDialog, setting DialogResult also closes it.
            this.DialogResult = DialogResult.Cancel;
        }

        private void tb_Eq_KeyDown(object sender, KeyEventArgs e)
        {
            // The equipment box is read-only, so F9 gives a keyboard path to the same picker as
            // the button.
            if (e.KeyCode == Keys.F9)
            {
                button3_Click(sender, e);
            }
        }

        private void button3_Click(object sender, EventArgs e)
        {
            ArrayList choosenList = null;
            // TekOk equipment needs its own dialog. Cancelling either dialog leaves choosenList
            // null and keeps the previous selection.
            if (cStartData.GetJTParameter("ExternalEquip") == "TekOk")
            {
                TekOkLOV tekokLOV = new TekOkLOV(conn);
                if (tekokLOV.ShowDialog() == DialogResult.OK)
                    choosenList = tekokLOV.ChosenNodes;
            }
            else
            {
                choosenList = cWinFunctions.ShowLOV(conn, "", "FOLDER_U");
            }

            if (choosenList != null)
            {
                // Only the first chosen node is used.
                cNodeType nt = (cNodeType)choosenList[0];
                // NodeCode is the id the defect is saved against, while NodeName is only shown to
                // the user.
                s_objectid = nt.NodeCode;
                tb_Eq.Text = nt.NodeName;
            }
        }

        private void historyWizard_Finish(object sender, EventArgs e)
        {
            // Opens the saved defect through the "Get" event. The node is keyed by the equipment
            // id and the defect type.
            if (cb_details.Checked)
            {
                cNodeType nt = new cNodeType();
                nt.NodeCode = s_objectid;
                nt.ObjectCategory = s_type;
                nt.NodeType = "DEFECT";
                cJTEvent jtev = new cJTEvent(conn);
                ArrayList arg = new ArrayList();
                arg.Add(nt);
                jtev.PerformEvent("Get", arg);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Pages.AddRange sets the page order (header, description, finish). BeforeSwitchPages
        /// relies on that order when it compares page indexes to detect forward moves. The MRU
        /// editor is built here with conn, so conn must already be set.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cHistoryWizard));
            this.historyWizard = new Wizard();
            this.pageAddDesc = new WizardPage();
            this.tb_kvittertTekst = new cJTMemoEdit();
            this.pageAddHeaderInfo = new WizardPage();
            this.button3 = new cJTButton();
            this.tb_Eq = new cJTTextEdit();
            this.label3 = new cJTLabel();
            this.dtp_ExeDate = new cJTDateEdit();
            this.label1 = new cJTLabel();
            this.label5 = new cJTLabel();
            this.tb_WOname = new cJTTextEdit();
            this.label4 = new cJTLabel();
            this.pageComplete = new WizardPage();
            this.cb_details = new CheckEdit();
            this.mru_utfort = new cJTMRUEdit(conn, "select navn from t11bruker order by 1");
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
            this.historyWizard.HeaderImage = cLanviZo.GetJTImage("isyJTSmall");
            this.historyWizard.Location = new System.Drawing.Point(0, 0);
            this.historyWizard.Name = "historyWizard";
            this.historyWizard.Pages.AddRange(new WizardPage[] {
                this.pageAddHeaderInfo,
                this.pageAddDesc,
                this.pageComplete});
            this.historyWizard.Size = new System.Drawing.Size(444, 300);
            this.historyWizard.TabIndex = 0;
            this.historyWizard.Finish += new System.EventHandler(this.historyWizard_Finish);
            this.historyWizard.BeforeSwitchPages += new Wizard.BeforeSwitchPagesEventHandler(this.historyWizard_BeforeSwitchPages);
            this.historyWizard.Cancel += new System.ComponentModel.CancelEventHandler(this.historyWizard_Cancel);
            // 
            // pageAddDesc
            // 
            this.pageAddDesc.Controls.Add(this.tb_kvittertTekst);
            this.pageAddDesc.Description = cJTApplicationText.GetUserMessage("DESCDEF");
            this.pageAddDesc.Location = new System.Drawing.Point(0, 0);
            this.pageAddDesc.Name = "pageAddDesc";
            this.pageAddDesc.Size = new System.Drawing.Size(444, 252);
            this.pageAddDesc.TabIndex = 11;
            this.pageAddDesc.Title = "Feilbeskrivelse";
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
            this.pageAddHeaderInfo.Description = cJTApplicationText.GetUserMessage("DETDEF");
            this.pageAddHeaderInfo.Location = new System.Drawing.Point(0, 0);
            this.pageAddHeaderInfo.Name = "pageAddHeaderInfo";
            this.pageAddHeaderInfo.Size = new System.Drawing.Size(444, 252);
            this.pageAddHeaderInfo.TabIndex = 10;
            this.pageAddHeaderInfo.Title = cJTApplicationText.GetUserMessage("DEFREG");
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(402, 201);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(16, 20);
            this.button3.TabIndex = 18;
            this.button3.Image = cLanviZo.GetJTImage("LOV");
            this.button3.ToolTipTxt("ToolTipLOV");
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // tb_Eq
            // 
            this.tb_Eq.Location = new System.Drawing.Point(32, 202);
            this.tb_Eq.Name = "tb_Eq";
            this.tb_Eq.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_Eq_KeyDown);
            this.tb_Eq.Properties.ReadOnly = true;
            this.tb_Eq.ToolTipTxt(cJTApplicationText.GetUserMessage("LOVDEF"), true);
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
            this.label3.Text = cJTApplicationText.GetUserMessage("EQFORDEF");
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
            this.label1.Text = cJTApplicationText.GetUserMessage("REGDATEFDEF");
            // 
            // mru_utfort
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
            this.label5.Text = cJTApplicationText.GetUserMessage("REGBYDEF");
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
            this.label4.Text = cJTApplicationText.GetUserMessage("DESC") + ":";
            // 
            // pageComplete
            // 
            this.pageComplete.Controls.Add(this.cb_details);
            this.pageComplete.Location = new System.Drawing.Point(0, 0);
            this.pageComplete.Name = "pageComplete";
            this.pageComplete.Size = new System.Drawing.Size(444, 252);
            this.pageComplete.Style = WizardPageStyle.Finish;
            this.pageComplete.TabIndex = 12;
            this.pageComplete.Title = cJTApplicationText.GetUserMessage("DEFCREATED");
            // 
            // cb_details
            // 
            this.cb_details.AutoSize = true;
            this.cb_details.Location = new System.Drawing.Point(201, 208);
            this.cb_details.Name = "cb_details";
            this.cb_details.TabIndex = 1;
            this.cb_details.Text = cJTApplicationText.GetUserMessage("SHOWDEFDEF");
            // 
            // cHistoryWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 400);
            this.Controls.Add(this.historyWizard);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "cHistoryWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = cJTApplicationText.GetUserMessage("REGDEFECT");
            this.historyWizard.ResumeLayout(false);
            this.pageAddDesc.ResumeLayout(false);
            this.pageAddDesc.PerformLayout();
            this.pageAddHeaderInfo.ResumeLayout(false);
            this.pageAddHeaderInfo.PerformLayout();
            this.pageComplete.ResumeLayout(false);
            this.pageComplete.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
