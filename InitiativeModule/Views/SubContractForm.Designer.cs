namespace InitiativeModule.Views
{
    partial class SubContractForm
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.deliveryNameLabel = new System.Windows.Forms.Label();
            this.deliveryNameTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.subContractBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.subContractIdLabel = new System.Windows.Forms.Label();
            this.subContractNumberTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.descriptionMemoEdit = new DevExpress.XtraEditors.MemoEdit();
            this.signedDateLabel = new System.Windows.Forms.Label();
            this.signedDateDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.agreedSumLabel = new System.Windows.Forms.Label();
            this.contractedSumTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.addedWorkDaysLabel = new System.Windows.Forms.Label();
            this.addedWorkDaysTextEdit = new DevExpress.XtraEditors.TextEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.procurementBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.deliveryNameTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.subContractBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.subContractNumberTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionMemoEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.signedDateDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.signedDateDateEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractedSumTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.addedWorkDaysTextEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.procurementBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // deliveryNameLabel
            // 
            this.deliveryNameLabel.AutoSize = true;
            this.deliveryNameLabel.Location = new System.Drawing.Point(12, 53);
            this.deliveryNameLabel.Name = "deliveryNameLabel";
            this.deliveryNameLabel.Size = new System.Drawing.Size(92, 13);
            this.deliveryNameLabel.TabIndex = 0;
            this.deliveryNameLabel.Text = "Anskaffelsesnavn";
            // 
            // deliveryNameTextEdit
            // 
            this.deliveryNameTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.subContractBindingSource, "ParentContract.Name", true));
            this.deliveryNameTextEdit.Enabled = false;
            this.deliveryNameTextEdit.Location = new System.Drawing.Point(176, 50);
            this.deliveryNameTextEdit.Name = "deliveryNameTextEdit";
            this.deliveryNameTextEdit.Size = new System.Drawing.Size(207, 20);
            this.deliveryNameTextEdit.TabIndex = 1;
            // 
            // subContractBindingSource
            // 
            this.subContractBindingSource.DataSource = typeof(InitiativeModule.Models.SubContract);
            // 
            // subContractIdLabel
            // 
            this.subContractIdLabel.AutoSize = true;
            this.subContractIdLabel.Location = new System.Drawing.Point(13, 82);
            this.subContractIdLabel.Name = "subContractIdLabel";
            this.subContractIdLabel.Size = new System.Drawing.Size(99, 13);
            this.subContractIdLabel.TabIndex = 2;
            this.subContractIdLabel.Text = "Endringsmeldingsnr";
            // 
            // subContractNumberTextEdit
            // 
            this.subContractNumberTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.subContractBindingSource, "SubContractNumber", true));
            this.subContractNumberTextEdit.Location = new System.Drawing.Point(176, 79);
            this.subContractNumberTextEdit.Name = "subContractNumberTextEdit";
            this.subContractNumberTextEdit.Size = new System.Drawing.Size(207, 20);
            this.subContractNumberTextEdit.TabIndex = 3;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.AutoSize = true;
            this.descriptionLabel.Location = new System.Drawing.Point(12, 108);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(60, 13);
            this.descriptionLabel.TabIndex = 4;
            this.descriptionLabel.Text = "Beskrivelse";
            // 
            // descriptionMemoEdit
            // 
            this.descriptionMemoEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.subContractBindingSource, "Description", true));
            this.descriptionMemoEdit.Location = new System.Drawing.Point(176, 107);
            this.descriptionMemoEdit.Name = "descriptionMemoEdit";
            this.descriptionMemoEdit.Size = new System.Drawing.Size(281, 70);
            this.descriptionMemoEdit.TabIndex = 5;
            // 
            // signedDateLabel
            // 
            this.signedDateLabel.AutoSize = true;
            this.signedDateLabel.Location = new System.Drawing.Point(13, 192);
            this.signedDateLabel.Name = "signedDateLabel";
            this.signedDateLabel.Size = new System.Drawing.Size(100, 13);
            this.signedDateLabel.TabIndex = 6;
            this.signedDateLabel.Text = "Avtale inngått dato";
            // 
            // signedDateDateEdit
            // 
            this.signedDateDateEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.subContractBindingSource, "DateOfSigning", true));
            this.signedDateDateEdit.EditValue = null;
            this.signedDateDateEdit.Location = new System.Drawing.Point(176, 189);
            this.signedDateDateEdit.Name = "signedDateDateEdit";
            this.signedDateDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.signedDateDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.signedDateDateEdit.Size = new System.Drawing.Size(207, 20);
            this.signedDateDateEdit.TabIndex = 7;
            // 
            // agreedSumLabel
            // 
            this.agreedSumLabel.AutoSize = true;
            this.agreedSumLabel.Location = new System.Drawing.Point(13, 218);
            this.agreedSumLabel.Name = "agreedSumLabel";
            this.agreedSumLabel.Size = new System.Drawing.Size(65, 13);
            this.agreedSumLabel.TabIndex = 8;
            this.agreedSumLabel.Text = "Avtalt beløp";
            // 
            // contractedSumTextEdit
            // 
            this.contractedSumTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.subContractBindingSource, "ContractedSum", true));
            this.contractedSumTextEdit.Location = new System.Drawing.Point(176, 215);
            this.contractedSumTextEdit.Name = "contractedSumTextEdit";
            this.contractedSumTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.contractedSumTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.contractedSumTextEdit.Properties.DisplayFormat.FormatString = "n";
            this.contractedSumTextEdit.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.contractedSumTextEdit.Properties.Mask.EditMask = "n2";
            this.contractedSumTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.contractedSumTextEdit.Size = new System.Drawing.Size(207, 20);
            this.contractedSumTextEdit.TabIndex = 9;
            // 
            // addedWorkDaysLabel
            // 
            this.addedWorkDaysLabel.AutoSize = true;
            this.addedWorkDaysLabel.Location = new System.Drawing.Point(12, 244);
            this.addedWorkDaysLabel.Name = "addedWorkDaysLabel";
            this.addedWorkDaysLabel.Size = new System.Drawing.Size(139, 13);
            this.addedWorkDaysLabel.TabIndex = 11;
            this.addedWorkDaysLabel.Text = "Antall virkedager utsettelse";
            // 
            // addedWorkDaysTextEdit
            // 
            this.addedWorkDaysTextEdit.DataBindings.Add(new System.Windows.Forms.Binding("EditValue", this.subContractBindingSource, "AddedWorkDays", true));
            this.addedWorkDaysTextEdit.Location = new System.Drawing.Point(176, 241);
            this.addedWorkDaysTextEdit.Name = "addedWorkDaysTextEdit";
            this.addedWorkDaysTextEdit.Properties.Appearance.Options.UseTextOptions = true;
            this.addedWorkDaysTextEdit.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.addedWorkDaysTextEdit.Properties.Mask.EditMask = "n0";
            this.addedWorkDaysTextEdit.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.Numeric;
            this.addedWorkDaysTextEdit.Size = new System.Drawing.Size(75, 20);
            this.addedWorkDaysTextEdit.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(389, 218);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 13);
            this.label1.TabIndex = 15;
            this.label1.Text = "inkl mva";
            // 
            // procurementBindingSource
            // 
            this.procurementBindingSource.DataSource = typeof(InitiativeModule.Models.Procurement);
            // 
            // SubContractForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(493, 311);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.addedWorkDaysTextEdit);
            this.Controls.Add(this.addedWorkDaysLabel);
            this.Controls.Add(this.contractedSumTextEdit);
            this.Controls.Add(this.agreedSumLabel);
            this.Controls.Add(this.signedDateDateEdit);
            this.Controls.Add(this.signedDateLabel);
            this.Controls.Add(this.descriptionMemoEdit);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.subContractNumberTextEdit);
            this.Controls.Add(this.subContractIdLabel);
            this.Controls.Add(this.deliveryNameTextEdit);
            this.Controls.Add(this.deliveryNameLabel);
            this.Name = "SubContractForm";
            this.Text = "Endringsmelding";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SubContractForm_FormClosing);
            this.Load += new System.EventHandler(this.SubContractForm_Load);
            this.Controls.SetChildIndex(this.deliveryNameLabel, 0);
            this.Controls.SetChildIndex(this.deliveryNameTextEdit, 0);
            this.Controls.SetChildIndex(this.subContractIdLabel, 0);
            this.Controls.SetChildIndex(this.subContractNumberTextEdit, 0);
            this.Controls.SetChildIndex(this.descriptionLabel, 0);
            this.Controls.SetChildIndex(this.descriptionMemoEdit, 0);
            this.Controls.SetChildIndex(this.signedDateLabel, 0);
            this.Controls.SetChildIndex(this.signedDateDateEdit, 0);
            this.Controls.SetChildIndex(this.agreedSumLabel, 0);
            this.Controls.SetChildIndex(this.contractedSumTextEdit, 0);
            this.Controls.SetChildIndex(this.addedWorkDaysLabel, 0);
            this.Controls.SetChildIndex(this.addedWorkDaysTextEdit, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            ((System.ComponentModel.ISupportInitialize)(this.deliveryNameTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.subContractBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.subContractNumberTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.descriptionMemoEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.signedDateDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.signedDateDateEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.contractedSumTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.addedWorkDaysTextEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.procurementBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Label deliveryNameLabel;
        private DevExpress.XtraEditors.TextEdit deliveryNameTextEdit;
        private System.Windows.Forms.Label subContractIdLabel;
        private DevExpress.XtraEditors.TextEdit subContractNumberTextEdit;
        private System.Windows.Forms.Label descriptionLabel;
        private DevExpress.XtraEditors.MemoEdit descriptionMemoEdit;
        private System.Windows.Forms.Label signedDateLabel;
        private DevExpress.XtraEditors.DateEdit signedDateDateEdit;
        private System.Windows.Forms.Label agreedSumLabel;
        private DevExpress.XtraEditors.TextEdit contractedSumTextEdit;
        private System.Windows.Forms.Label addedWorkDaysLabel;
        private DevExpress.XtraEditors.TextEdit addedWorkDaysTextEdit;
        private System.Windows.Forms.BindingSource procurementBindingSource;
        private System.Windows.Forms.BindingSource subContractBindingSource;
        private System.Windows.Forms.Label label1;
    }
}
