/*
 * Runs a three-page Windows Forms wizard that records a history job against one piece of
 * equipment. The header page collects equipment, job title, execution date and performers into the
 * first row of dtJob. Moving forward from the description page builds a cJob from that row. Finish
 * saves the job and commits the connection. Equipment comes from a value-list dialog opened by the
 * button or by F9, and its node code goes into the same row. The details checkbox on the last page
 * can then open the saved job through a Get_Dialog event.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.ComponentModel;


using System.Windows.Forms;
using JTDBConn;
using JTWin32;
using JTLib;
using Microsoft.Win32;
using WELDEBEX;
using LanmeVia.Controls;
using JTUserMessage;

namespace SeldaNex
{
    public class cHistoryWizard : SeldaNex.cJTRibbonFormWindow
    {

        /// <summary>
        /// Filled through the out parameter of the cJob constructor, then read in Finish when the
        /// user asks to see the job details.
        /// </summary>
        private DataSet dsSavedJob;
        /// <summary>
        /// Starts as the one-row input table built in the constructor and is replaced by the job's
        /// t24jobb_historikk table once newJob exists, so later writes to row 0 go to the job's own
        /// data.
        /// </summary>
        private DataTable dtJob;
        private cDBConn conn;
        /// <summary>
        /// Stays null until the user first moves forward from the description page; the null check
        /// there keeps Back followed by Next from building a second job.
        /// </summary>
        private cJob newJob;
        private cJTCheckedComboBoxEdit chkcombo_utfort;
        private Wizard historyWizard;
        private WizardPage pageAddHeaderInfo;

        private cJTLabel label4;
        private cJTTextEdit tb_WOname;
        private cJTLabel label5;
        private WizardPage pageAddDesc;
        private cJTLabel label1;
        private cJTDateEdit dtp_ExeDate;
  
        private cJTLabel label3;
        private cJTTextEdit tb_Eq;
        private cJTButton button3;
         private WizardPage pageComplete;
        private DevExpress.XtraEditors.CheckEdit cb_details;
        private cJTMemoEdit tb_kvittertTekst;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// InitializeRibbonForm runs before InitializeComponent, and conn is set before
        /// InitializeComponent because chkcombo_utfort is built there with this.conn. dtJob gets a
        /// single empty row that collects the wizard's input until the job is created.
        /// </summary>
        public cHistoryWizard(cDBConn activeconn)
        {
            InitializeRibbonForm("LOVSTD");
            conn = activeconn;
            InitializeComponent();
            dtJob = new DataTable();
            dtJob.Columns.Add("objid");
            dtJob.Columns.Add("navn");
            dtJob.Columns.Add("pabegynt_dato");
            dtJob.Columns.Add("utfor_id");
            dtJob.Columns.Add("kvittert_tekst");
            dtJob.Rows.Add(dtJob.NewRow());
            Text = cJTApplicationText.GetUserMessage("WizardHistory");
            AddRibbon();
        }


        private void historyWizard_AfterSwitchPages(object sender, Wizard.AfterSwitchPagesEventArgs e)
        {
            // e.NewIndex indexes Pages, whose order is header, description, complete, as set in
            // InitializeComponent.
            WizardPage newPage = historyWizard.Pages[e.NewIndex];

            // Last page: the history job has been created, no way back
            if (newPage == this.pageComplete)
            {
                historyWizard.BackEnabled = false;
             }

        }

        private void historyWizard_BeforeSwitchPages(object sender, Wizard.BeforeSwitchPagesEventArgs e)
        {
            WizardPage oldPage = historyWizard.Pages[e.OldIndex];

            // Header page: get the core details unless the user clicked Prev
            if (oldPage == this.pageAddHeaderInfo && e.NewIndex > e.OldIndex)
            {
                // Equipment comes only from the value list, because tb_Eq is read-only.
                if( tb_Eq.Text  == string.Empty )
                {
                  JTUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("WIZHISTCHOOSEEQ"));
                    e.Cancel = true;
                }
                else
                    if (tb_WOname.Text == string.Empty)
                    {
                        JTUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("WIZHISTJOBTITLE"));
                        e.Cancel = true;
                    }
                    else
                    {
                        // Each forward move from this page writes these values again to row 0 of
                        // whatever table dtJob holds at that moment.
                        dtJob.Rows[0]["navn"] = tb_WOname.Text;
                        dtJob.Rows[0]["pabegynt_dato"] = dtp_ExeDate.EditValue;
                        dtJob.Rows[0]["utfor_id"] = chkcombo_utfort.EditValue;
                    }
            }
            else if (oldPage == this.pageAddDesc && e.NewIndex > e.OldIndex)
            {
                // Whitespace-only text is not stored.
                if (tb_kvittertTekst.Text.Trim().Length > 0)
                {
                    dtJob.Rows[0]["kvittert_tekst"] = tb_kvittertTekst.Text;
                }

                // create the history job
                if (newJob == null)
                {
                    // Nothing is committed here. Save and Commit happen only in Finish.
                    newJob = new cJob(conn, dtJob.Rows[0], out dsSavedJob, "H", "");
                    // From here on, dtJob no longer holds the input row, so both the header page
                    // and the equipment picker write into the job's own table.
                    dtJob = null;
                    dtJob = newJob.DSObject.Tables["t24jobb_historikk"];

                }
            }
        }

        private void historyWizard_Cancel(object sender, CancelEventArgs e)
        {
            // The wizard's Cancel only sets the form result; Save and Commit are not reached on
            // this path.
            DialogResult = DialogResult.Cancel;
        }

        private void tb_Eq_KeyDown(object sender, KeyEventArgs e)
        {
            // tb_Eq is read-only, so F9 gives keyboard access to the same equipment picker as the
            // button.
            if (e.KeyCode == Keys.F9)
                button3_Click(sender, e);
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // Stays null if the dialog is cancelled, so no equipment is set.
            System.Collections.ArrayList selList =null;

            // When ExternalEquip is set to "TekOk", equipment is picked in a separate dialog
            // instead of the standard folder value list.
            if (JTLib.cStartData.GetJTParameter("ExternalEquip") == "TekOk") 
            {
                TekOkLOV equipNode = new TekOkLOV(conn);
                if (equipNode.ShowDialog() == DialogResult.OK)
                {
                    selList = equipNode.ChosenNodes;
                }
            } 
            else
            {
                selList = cWinFunctions.ShowLOV(conn, "", "FOLDER_U");
            }
            // When the TekOk dialog is closed without OK, or the value list returns null, dtJob
            // and tb_Eq stay as they were.
            if (selList != null)
            {
                // Only the first chosen node is used.
                cNodeType equipNode = (cNodeType)selList[0];

                // Writes to row 0 of dtJob. This is the pre-creation row only while newJob has not
                // been created yet.
                dtJob.Rows[0]["objid"] = equipNode.NodeCode;
                // tb_Eq shows the equipment name, while the node code itself is stored in objid;
                // the header-page check only tests that this text is not empty.
                tb_Eq.Text = cCommonSQL.EquipmentName(conn, equipNode.NodeCode, false);
            }
        }

        private void historyWizard_Finish(object sender, EventArgs e)
        {
            if (newJob != null)
            {
                // Save and commit happen only if the wizard reached the description page and
                // created the job.
                newJob.Save();
                // Commit follows Save, so the saved job reaches the database only here, after the
                // last page.
                conn.Commit();
                cObjectForm.CheckAutoSendEMail(newJob);
            }

          
            if (cb_details.Checked)
            {
                // Opens the new job from dsSavedJob, which is assigned only when the job is
                // created.
                WELDEBEX.cNodeType node = new cNodeType(conn, dsSavedJob.Tables[0].Rows[0], dsSavedJob.Tables[0].TableName);

                // PerformEvent takes a list of nodes, so the single job node is wrapped in an
                // ArrayList.
                cJTEvent jtevent = new cJTEvent(conn);
                ArrayList nodes = new ArrayList();
                nodes.Add(node);
                jtevent.PerformEvent("Get_Dialog", nodes);
            }
            
           
        }

    

        #region Windows Form Designer generated code
        /// <summary>
        /// Only the components container is disposed here; the base form handles the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
               
            }
            base.Dispose(disposing);
        }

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
            this.chkcombo_utfort = new SeldaNex.cJTCheckedComboBoxEdit(this.conn, "select person_t, person_t from t146person where firma_k = 'INTERN' and status = 'A' and utfor = 'J' order by 1");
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
            this.historyWizard.Size = new System.Drawing.Size(444, 370);
            this.historyWizard.TabIndex = 0;
            this.historyWizard.Finish += new System.EventHandler(this.historyWizard_Finish);
            this.historyWizard.BeforeSwitchPages += new LanmeVia.Controls.Wizard.BeforeSwitchPagesEventHandler(this.historyWizard_BeforeSwitchPages);
            this.historyWizard.AfterSwitchPages += new LanmeVia.Controls.Wizard.AfterSwitchPagesEventHandler(this.historyWizard_AfterSwitchPages);
            this.historyWizard.Cancel += new System.ComponentModel.CancelEventHandler(this.historyWizard_Cancel);
            // 
            // pageAddDesc
            // 
            this.pageAddDesc.Controls.Add(this.tb_kvittertTekst);
            this.pageAddDesc.Description = JTLib.cJTApplicationText.GetUserMessage("INPWORK");
            this.pageAddDesc.Location = new System.Drawing.Point(0, 0);
            this.pageAddDesc.Name = "pageAddDesc";
            this.pageAddDesc.Size = new System.Drawing.Size(444, 341);
            this.pageAddDesc.TabIndex = 11;
            this.pageAddDesc.Title = JTLib.cJTApplicationText.GetUserMessage("DESCWO2");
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
            this.pageAddHeaderInfo.Controls.Add(this.chkcombo_utfort);
            this.pageAddHeaderInfo.Controls.Add(this.label5);
            this.pageAddHeaderInfo.Controls.Add(this.tb_WOname);
            this.pageAddHeaderInfo.Controls.Add(this.label4);
            this.pageAddHeaderInfo.Description = JTLib.cJTApplicationText.GetUserMessage("DETWORK");
            this.pageAddHeaderInfo.Location = new System.Drawing.Point(0, 0);
            this.pageAddHeaderInfo.Name = "pageAddHeaderInfo";
            this.pageAddHeaderInfo.Size = new System.Drawing.Size(444, 341);
            this.pageAddHeaderInfo.TabIndex = 10;
            this.pageAddHeaderInfo.Title = JTLib.cJTApplicationText.GetUserMessage("REGWORK");
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(402, 201);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(25, 20);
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
            this.label3.Size = new System.Drawing.Size(290, 13);
            this.label3.TabIndex = 16;
            this.label3.Text = JTLib.cJTApplicationText.GetUserMessage("CHOOSEEQUIP");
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
            this.label1.Text = JTLib.cJTApplicationText.GetUserMessage("EXECDATE");
            // 
            // chkcombo_utfort
            // 
            this.chkcombo_utfort.Location = new System.Drawing.Point(32, 149);
            this.chkcombo_utfort.Name = "tb_name";
            this.chkcombo_utfort.Size = new System.Drawing.Size(245, 20);
            this.chkcombo_utfort.TabIndex = 13;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(30, 132);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(51, 50);
            this.label5.TabIndex = 12;
            this.label5.Text = JTLib.cJTApplicationText.GetUserMessage("EXECBY");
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
            this.label4.Size = new System.Drawing.Size(90, 13);
            this.label4.TabIndex = 10;
            this.label4.Text = JTLib.cJTApplicationText.GetUserMessage("JOBNAME");
            // 
            // pageComplete
            // 
            this.pageComplete.Controls.Add(this.cb_details);
            this.pageComplete.Location = new System.Drawing.Point(0, 0);
            this.pageComplete.Name = "pageComplete";
            this.pageComplete.Size = new System.Drawing.Size(444, 341);
            this.pageComplete.Style = LanmeVia.Controls.WizardPageStyle.Finish;
            this.pageComplete.TabIndex = 12;
            this.pageComplete.Title = JTLib.cJTApplicationText.GetUserMessage("HISTCREATED");
            // 
            // cb_details
            // 
            this.cb_details.AutoSize = true;
            this.cb_details.Location = new System.Drawing.Point(201, 208);
            this.cb_details.Name = "cb_details";
            this.cb_details.TabIndex = 1;
            this.cb_details.Text = JTLib.cJTApplicationText.GetUserMessage("WODET");
            // 
            // cHistoryWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(444, 370);
            this.Controls.Add(this.historyWizard);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "cHistoryWizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = JTLib.cJTApplicationText.GetUserMessage("EXECWORK");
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
