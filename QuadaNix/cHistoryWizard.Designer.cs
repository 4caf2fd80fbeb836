using SeldaNex;
namespace QuadaNix
{
    partial class cHistoryWizard
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.dtp_ExeDate = new QuadaNix.cJTDateEdit();
            this.label1 = new SeldaNex.cJTLabel();
            this.label5 = new SeldaNex.cJTLabel();
            this.tb_WOname = new SeldaNex.cJTTextEdit();
            this.label4 = new SeldaNex.cJTLabel();
            this.pageComplete = new LanmeVia.Controls.WizardPage();
            this.cb_details = new DevExpress.XtraEditors.CheckEdit();
            this.chkcombo_utfort = new QuadaNix.cJTCheckedComboBoxEdit(conn,"select person_t, person_t from t146person where firma_k = 'INTERN' and status = 'A' and utfor = \'J\' order by 1");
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
            this.historyWizard.HeaderImage = global::WelriLix.cFDVImageRes.GetJTImage("isyJTSmall");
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
            this.pageAddDesc.Description = global::FDVLib.cJTApplicationText.GetUserMessage("INPWORK");
            this.pageAddDesc.Location = new System.Drawing.Point(0, 0);
            this.pageAddDesc.Name = "pageAddDesc";
            this.pageAddDesc.Size = new System.Drawing.Size(444, 341);
            this.pageAddDesc.TabIndex = 11;
            this.pageAddDesc.Title = global::FDVLib.cJTApplicationText.GetUserMessage("DESCWO2");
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
            this.pageAddHeaderInfo.Description = global::FDVLib.cJTApplicationText.GetUserMessage("DETWORK");
            this.pageAddHeaderInfo.Location = new System.Drawing.Point(0, 0);
            this.pageAddHeaderInfo.Name = "pageAddHeaderInfo";
            this.pageAddHeaderInfo.Size = new System.Drawing.Size(444, 341);
            this.pageAddHeaderInfo.TabIndex = 10;
            this.pageAddHeaderInfo.Title = global::FDVLib.cJTApplicationText.GetUserMessage("REGWORK");
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(402, 201);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(25, 20);
            this.button3.TabIndex = 18;
            this.button3.Image = WelriLix.cFDVImageRes.GetJTImage("LOV");
            this.button3.ToolTipTxt("ToolTipLOV");
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // tb_Eq
            // 
            this.tb_Eq.Location = new System.Drawing.Point(32, 202);
            this.tb_Eq.Name = "tb_Eq";
            this.tb_Eq.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tb_Eq_KeyDown);
            this.tb_Eq.Properties.ReadOnly = true;
            this.tb_Eq.ToolTipTxt(FDVLib.cJTApplicationText.GetUserMessage("LOVDEF"), true);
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
            this.label3.Text = global::FDVLib.cJTApplicationText.GetUserMessage("CHOOSEEQUIP");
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
            this.label1.Text = global::FDVLib.cJTApplicationText.GetUserMessage("EXECDATE");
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
            this.label5.Text = global::FDVLib.cJTApplicationText.GetUserMessage("EXECBY");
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
            this.label4.Text = global::FDVLib.cJTApplicationText.GetUserMessage("JOBNAME");
            // 
            // pageComplete
            // 
            this.pageComplete.Controls.Add(this.cb_details);
            this.pageComplete.Location = new System.Drawing.Point(0, 0);
            this.pageComplete.Name = "pageComplete";
            this.pageComplete.Size = new System.Drawing.Size(444, 341);
            this.pageComplete.Style = LanmeVia.Controls.WizardPageStyle.Finish;
            this.pageComplete.TabIndex = 12;
            this.pageComplete.Title = global::FDVLib.cJTApplicationText.GetUserMessage("HISTCREATED");
            // 
            // cb_details
            // 
            this.cb_details.AutoSize = true;
            this.cb_details.Location = new System.Drawing.Point(201, 208);
            this.cb_details.Name = "cb_details";
            this.cb_details.TabIndex = 1;
            this.cb_details.Text = global::FDVLib.cJTApplicationText.GetUserMessage("WODET");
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
            this.Text = global::FDVLib.cJTApplicationText.GetUserMessage("EXECWORK");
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
        private DevExpress.XtraEditors.CheckEdit cb_details;
        private cJTMemoEdit tb_kvittertTekst;
        private cJTCheckedComboBoxEdit chkcombo_utfort;
    }
}
