namespace RentalModule.View
{
    partial class RentalSearchControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RentalSearchControl));
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.searchText = new DevExpress.XtraEditors.TextEdit();
            this.SearchProBtn = new DevExpress.XtraEditors.SimpleButton();
            this.advProp = new DevExpress.XtraEditors.HyperLinkEdit();
            this.advContr = new DevExpress.XtraEditors.HyperLinkEdit();
            this.searchContracts = new DevExpress.XtraEditors.SimpleButton();
            this.advInvToBe = new DevExpress.XtraEditors.HyperLinkEdit();
            this.searchInvoiceTobe = new DevExpress.XtraEditors.SimpleButton();
            this.advInvoiced = new DevExpress.XtraEditors.HyperLinkEdit();
            this.searchInvoiced = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.searchText.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.advProp.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.advContr.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.advInvToBe.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.advInvoiced.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl1.Location = new System.Drawing.Point(31, 15);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(82, 19);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Søketekst";
            // 
            // searchText
            // 
            this.searchText.Location = new System.Drawing.Point(31, 40);
            this.searchText.Name = "searchText";
            this.searchText.Size = new System.Drawing.Size(262, 20);
            this.searchText.TabIndex = 1;
            // 
            // SearchProBtn
            // 
            this.SearchProBtn.Image = ((System.Drawing.Image)(resources.GetObject("SearchProBtn.Image")));
            this.SearchProBtn.Location = new System.Drawing.Point(31, 66);
            this.SearchProBtn.Name = "SearchProBtn";
            this.SearchProBtn.Size = new System.Drawing.Size(258, 30);
            this.SearchProBtn.TabIndex = 2;
            this.SearchProBtn.Text = "Søk etter eiendommer";
            this.SearchProBtn.Click += new System.EventHandler(this.SearchProBtn_Click);
            // 
            // advProp
            // 
            this.advProp.EditValue = "Avansert søk";
            this.advProp.Location = new System.Drawing.Point(295, 72);
            this.advProp.Name = "advProp";
            this.advProp.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.advProp.Properties.Appearance.Options.UseBackColor = true;
            this.advProp.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.advProp.Properties.ReadOnly = true;
            this.advProp.Size = new System.Drawing.Size(100, 18);
            this.advProp.TabIndex = 3;
            this.advProp.Click += new System.EventHandler(this.hyperLinkEdit1_Click);
            // 
            // advContr
            // 
            this.advContr.EditValue = "Avansert søk";
            this.advContr.Location = new System.Drawing.Point(295, 109);
            this.advContr.Name = "advContr";
            this.advContr.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.advContr.Properties.Appearance.Options.UseBackColor = true;
            this.advContr.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.advContr.Properties.ReadOnly = true;
            this.advContr.Size = new System.Drawing.Size(100, 18);
            this.advContr.TabIndex = 5;
            this.advContr.Click += new System.EventHandler(this.hyperLinkEdit2_Click);
            // 
            // searchContracts
            // 
            this.searchContracts.Image = ((System.Drawing.Image)(resources.GetObject("searchContracts.Image")));
            this.searchContracts.Location = new System.Drawing.Point(31, 102);
            this.searchContracts.Name = "searchContracts";
            this.searchContracts.Size = new System.Drawing.Size(258, 31);
            this.searchContracts.TabIndex = 4;
            this.searchContracts.Text = "Søk etter kontrakter";
            this.searchContracts.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // advInvToBe
            // 
            this.advInvToBe.EditValue = "Avansert søk";
            this.advInvToBe.Location = new System.Drawing.Point(295, 146);
            this.advInvToBe.Name = "advInvToBe";
            this.advInvToBe.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.advInvToBe.Properties.Appearance.Options.UseBackColor = true;
            this.advInvToBe.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.advInvToBe.Properties.ReadOnly = true;
            this.advInvToBe.Size = new System.Drawing.Size(100, 18);
            this.advInvToBe.TabIndex = 7;
            this.advInvToBe.Click += new System.EventHandler(this.hyperLinkEdit3_Click);
            // 
            // searchInvoiceTobe
            // 
            this.searchInvoiceTobe.Image = ((System.Drawing.Image)(resources.GetObject("searchInvoiceTobe.Image")));
            this.searchInvoiceTobe.Location = new System.Drawing.Point(31, 139);
            this.searchInvoiceTobe.Name = "searchInvoiceTobe";
            this.searchInvoiceTobe.Size = new System.Drawing.Size(258, 31);
            this.searchInvoiceTobe.TabIndex = 6;
            this.searchInvoiceTobe.Text = "Søk etter fakturagrunnlag - ikke bokførte";
            this.searchInvoiceTobe.Click += new System.EventHandler(this.simpleButton2_Click);
            // 
            // advInvoiced
            // 
            this.advInvoiced.EditValue = "Avansert søk";
            this.advInvoiced.Location = new System.Drawing.Point(295, 185);
            this.advInvoiced.Name = "advInvoiced";
            this.advInvoiced.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.advInvoiced.Properties.Appearance.Options.UseBackColor = true;
            this.advInvoiced.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.advInvoiced.Properties.ReadOnly = true;
            this.advInvoiced.Size = new System.Drawing.Size(100, 18);
            this.advInvoiced.TabIndex = 9;
            this.advInvoiced.Visible = false;
            // 
            // searchInvoiced
            // 
            this.searchInvoiced.Image = ((System.Drawing.Image)(resources.GetObject("searchInvoiced.Image")));
            this.searchInvoiced.Location = new System.Drawing.Point(31, 176);
            this.searchInvoiced.Name = "searchInvoiced";
            this.searchInvoiced.Size = new System.Drawing.Size(258, 35);
            this.searchInvoiced.TabIndex = 8;
            this.searchInvoiced.Text = "Søk etter fakturagrunnlag - bokførte";
            this.searchInvoiced.Click += new System.EventHandler(this.simpleButton3_Click);
            // 
            // RentalSearchControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.advInvoiced);
            this.Controls.Add(this.searchInvoiced);
            this.Controls.Add(this.advInvToBe);
            this.Controls.Add(this.searchInvoiceTobe);
            this.Controls.Add(this.advContr);
            this.Controls.Add(this.searchContracts);
            this.Controls.Add(this.advProp);
            this.Controls.Add(this.SearchProBtn);
            this.Controls.Add(this.searchText);
            this.Controls.Add(this.labelControl1);
            this.Name = "RentalSearchControl";
            this.Size = new System.Drawing.Size(407, 238);
            ((System.ComponentModel.ISupportInitialize)(this.searchText.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.advProp.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.advContr.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.advInvToBe.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.advInvoiced.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit searchText;
        private DevExpress.XtraEditors.SimpleButton SearchProBtn;
        private DevExpress.XtraEditors.HyperLinkEdit advProp;
        private DevExpress.XtraEditors.HyperLinkEdit advContr;
        private DevExpress.XtraEditors.SimpleButton searchContracts;
        private DevExpress.XtraEditors.HyperLinkEdit advInvToBe;
        private DevExpress.XtraEditors.SimpleButton searchInvoiceTobe;
        private DevExpress.XtraEditors.HyperLinkEdit advInvoiced;
        private DevExpress.XtraEditors.SimpleButton searchInvoiced;

    }
}
