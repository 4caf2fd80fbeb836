namespace QuadaNix.Dialogbilder
{
    partial class SendDocumentToEphorte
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendDocumentToEphorte));
            this.lblCaseNumber = new DevExpress.XtraEditors.LabelControl();
            this.lblCaseTitle = new DevExpress.XtraEditors.LabelControl();
            this.txtCaseNumber = new DevExpress.XtraEditors.TextEdit();
            this.txtCaseTitle = new DevExpress.XtraEditors.TextEdit();
            this.chkDocumentSent = new DevExpress.XtraEditors.CheckEdit();
            this.rdoCaseOptions = new DevExpress.XtraEditors.RadioGroup();
            this.btnGetCaseNum = new DevExpress.XtraEditors.SimpleButton();
            this.btnPreviewDoc = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.lblEphorteMsg = new DevExpress.XtraEditors.LabelControl();
            this.mmoEphorteMsg = new DevExpress.XtraEditors.MemoEdit();
            this.lblDocCategory = new DevExpress.XtraEditors.LabelControl();
            this.rdoDocCategory = new DevExpress.XtraEditors.RadioGroup();
            ((System.ComponentModel.ISupportInitialize)(this.txtCaseNumber.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCaseTitle.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDocumentSent.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdoCaseOptions.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mmoEphorteMsg.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdoDocCategory.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // lblCaseNumber
            // 
            this.lblCaseNumber.Location = new System.Drawing.Point(20, 23);
            this.lblCaseNumber.Name = "lblCaseNumber";
            this.lblCaseNumber.Size = new System.Drawing.Size(82, 13);
            this.lblCaseNumber.TabIndex = 0;
            this.lblCaseNumber.Text = "Saksnr i ephorte:";
            // 
            // lblCaseTitle
            // 
            this.lblCaseTitle.Location = new System.Drawing.Point(20, 67);
            this.lblCaseTitle.Name = "lblCaseTitle";
            this.lblCaseTitle.Size = new System.Drawing.Size(94, 13);
            this.lblCaseTitle.TabIndex = 1;
            this.lblCaseTitle.Text = "Sakstittel i ephorte:";
            // 
            // txtCaseNumber
            // 
            this.txtCaseNumber.Location = new System.Drawing.Point(138, 20);
            this.txtCaseNumber.Name = "txtCaseNumber";
            this.txtCaseNumber.Properties.ReadOnly = true;
            this.txtCaseNumber.Size = new System.Drawing.Size(136, 20);
            this.txtCaseNumber.TabIndex = 2;
            // 
            // txtCaseTitle
            // 
            this.txtCaseTitle.Location = new System.Drawing.Point(138, 64);
            this.txtCaseTitle.Name = "txtCaseTitle";
            this.txtCaseTitle.Properties.ReadOnly = true;
            this.txtCaseTitle.Size = new System.Drawing.Size(136, 20);
            this.txtCaseTitle.TabIndex = 3;
            // 
            // chkDocumentSent
            // 
            this.chkDocumentSent.Location = new System.Drawing.Point(18, 187);
            this.chkDocumentSent.Name = "chkDocumentSent";
            this.chkDocumentSent.Properties.Caption = "Dokument er oversendt:";
            this.chkDocumentSent.Properties.GlyphAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.chkDocumentSent.Size = new System.Drawing.Size(159, 19);
            this.chkDocumentSent.TabIndex = 4;
            // 
            // rdoCaseOptions
            // 
            this.rdoCaseOptions.Location = new System.Drawing.Point(326, 52);
            this.rdoCaseOptions.Name = "rdoCaseOptions";
            this.rdoCaseOptions.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rdoCaseOptions.Properties.Appearance.Options.UseBackColor = true;
            this.rdoCaseOptions.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rdoCaseOptions.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("man", "Angi saksnr manuelt"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("auto", "Opprett ny sak i ephorte")});
            this.rdoCaseOptions.Size = new System.Drawing.Size(165, 78);
            this.rdoCaseOptions.TabIndex = 5;
            this.rdoCaseOptions.SelectedIndexChanged += new System.EventHandler(this.rdoCaseOptions_SelectedIndexChanged);
            // 
            // btnGetCaseNum
            // 
            this.btnGetCaseNum.Location = new System.Drawing.Point(326, 18);
            this.btnGetCaseNum.Name = "btnGetCaseNum";
            this.btnGetCaseNum.Size = new System.Drawing.Size(165, 23);
            this.btnGetCaseNum.TabIndex = 6;
            this.btnGetCaseNum.Text = "Hent saksnummer";
            this.btnGetCaseNum.Click += new System.EventHandler(this.btnGetCaseNum_Click);
            // 
            // btnPreviewDoc
            // 
            this.btnPreviewDoc.Location = new System.Drawing.Point(326, 185);
            this.btnPreviewDoc.Name = "btnPreviewDoc";
            this.btnPreviewDoc.Size = new System.Drawing.Size(165, 23);
            this.btnPreviewDoc.TabIndex = 7;
            this.btnPreviewDoc.Text = "Forhåndsvis dokument";
            this.btnPreviewDoc.Click += new System.EventHandler(this.btnPreviewDoc_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(138, 233);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(165, 23);
            this.btnOk.TabIndex = 8;
            this.btnOk.Text = "Bekreft oversendelse";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click_1);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(326, 233);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(165, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Avbryt";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click_1);
            // 
            // lblEphorteMsg
            // 
            this.lblEphorteMsg.Location = new System.Drawing.Point(22, 278);
            this.lblEphorteMsg.Name = "lblEphorteMsg";
            this.lblEphorteMsg.Size = new System.Drawing.Size(98, 13);
            this.lblEphorteMsg.TabIndex = 10;
            this.lblEphorteMsg.Text = "Melding fra ephorte:";
            // 
            // mmoEphorteMsg
            // 
            this.mmoEphorteMsg.Location = new System.Drawing.Point(138, 278);
            this.mmoEphorteMsg.Name = "mmoEphorteMsg";
            this.mmoEphorteMsg.Properties.ReadOnly = true;
            this.mmoEphorteMsg.Size = new System.Drawing.Size(353, 75);
            this.mmoEphorteMsg.TabIndex = 11;
            // 
            // lblDocCategory
            // 
            this.lblDocCategory.Location = new System.Drawing.Point(20, 148);
            this.lblDocCategory.Name = "lblDocCategory";
            this.lblDocCategory.Size = new System.Drawing.Size(91, 13);
            this.lblDocCategory.TabIndex = 12;
            this.lblDocCategory.Text = "Dokumentkategori:";
            // 
            // rdoDocCategory
            // 
            this.rdoDocCategory.Location = new System.Drawing.Point(138, 142);
            this.rdoDocCategory.Name = "rdoDocCategory";
            this.rdoDocCategory.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.rdoDocCategory.Properties.Appearance.Options.UseBackColor = true;
            this.rdoDocCategory.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.rdoDocCategory.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("VB", "Varselbrev"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("RB", "Reguleringsbrev"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("KO", "Kontrakt")});
            this.rdoDocCategory.Size = new System.Drawing.Size(353, 25);
            this.rdoDocCategory.TabIndex = 13;
            // 
            // SendDocumentToEphorte
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(509, 371);
            this.Controls.Add(this.rdoDocCategory);
            this.Controls.Add(this.lblDocCategory);
            this.Controls.Add(this.mmoEphorteMsg);
            this.Controls.Add(this.lblEphorteMsg);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnPreviewDoc);
            this.Controls.Add(this.btnGetCaseNum);
            this.Controls.Add(this.rdoCaseOptions);
            this.Controls.Add(this.chkDocumentSent);
            this.Controls.Add(this.txtCaseTitle);
            this.Controls.Add(this.txtCaseNumber);
            this.Controls.Add(this.lblCaseTitle);
            this.Controls.Add(this.lblCaseNumber);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SendDocumentToEphorte";
            this.Text = "Send dokument til ephorte";
            ((System.ComponentModel.ISupportInitialize)(this.txtCaseNumber.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCaseTitle.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkDocumentSent.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdoCaseOptions.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mmoEphorteMsg.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rdoDocCategory.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl lblCaseNumber;
        private DevExpress.XtraEditors.LabelControl lblCaseTitle;
        private DevExpress.XtraEditors.TextEdit txtCaseNumber;
        private DevExpress.XtraEditors.TextEdit txtCaseTitle;
        private DevExpress.XtraEditors.CheckEdit chkDocumentSent;
        private DevExpress.XtraEditors.RadioGroup rdoCaseOptions;
        private DevExpress.XtraEditors.SimpleButton btnGetCaseNum;
        private DevExpress.XtraEditors.SimpleButton btnPreviewDoc;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.LabelControl lblEphorteMsg;
        private DevExpress.XtraEditors.MemoEdit mmoEphorteMsg;
        private DevExpress.XtraEditors.RadioGroup rdoDocCategory;
    }
}
