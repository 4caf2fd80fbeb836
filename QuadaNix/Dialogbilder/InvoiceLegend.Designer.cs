namespace QuadaNix.Dialogbilder
{
    partial class InvoiceLegend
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
            this.invoiceErrorLabel = new DevExpress.XtraEditors.LabelControl();
            this.invoiceDeviationLabel = new DevExpress.XtraEditors.LabelControl();
            this.invoiceRegulationLabel = new DevExpress.XtraEditors.LabelControl();
            this.invoiceErrorColor = new DevExpress.XtraEditors.XtraUserControl();
            this.invoiceDeviationColor = new DevExpress.XtraEditors.XtraUserControl();
            this.invoiceRegulationColor = new DevExpress.XtraEditors.XtraUserControl();
            this.invoiceLegendGroupControl = new DevExpress.XtraEditors.GroupControl();
            ((System.ComponentModel.ISupportInitialize)(this.invoiceLegendGroupControl)).BeginInit();
            this.invoiceLegendGroupControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // invoiceErrorLabel
            // 
            this.invoiceErrorLabel.Location = new System.Drawing.Point(80, 31);
            this.invoiceErrorLabel.Name = "invoiceErrorLabel";
            this.invoiceErrorLabel.Size = new System.Drawing.Size(110, 13);
            this.invoiceErrorLabel.TabIndex = 0;
            this.invoiceErrorLabel.Text = "Invoice contains errors";
            // 
            // invoiceDeviationLabel
            // 
            this.invoiceDeviationLabel.Location = new System.Drawing.Point(80, 51);
            this.invoiceDeviationLabel.Name = "invoiceDeviationLabel";
            this.invoiceDeviationLabel.Size = new System.Drawing.Size(228, 13);
            this.invoiceDeviationLabel.TabIndex = 0;
            this.invoiceDeviationLabel.Text = "Invoice contains deviations from previous billing";
            // 
            // invoiceRegulationLabel
            // 
            this.invoiceRegulationLabel.Location = new System.Drawing.Point(80, 71);
            this.invoiceRegulationLabel.Name = "invoiceRegulationLabel";
            this.invoiceRegulationLabel.Size = new System.Drawing.Size(226, 13);
            this.invoiceRegulationLabel.TabIndex = 0;
            this.invoiceRegulationLabel.Text = "Invoice (amount) is regulated according to plan";
            // 
            // invoiceErrorColor
            // 
            this.invoiceErrorColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.invoiceErrorColor.Location = new System.Drawing.Point(10, 30);
            this.invoiceErrorColor.Name = "invoiceErrorColor";
            this.invoiceErrorColor.Size = new System.Drawing.Size(60, 15);
            this.invoiceErrorColor.TabIndex = 1;
            // 
            // invoiceDeviationColor
            // 
            this.invoiceDeviationColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.invoiceDeviationColor.Location = new System.Drawing.Point(10, 50);
            this.invoiceDeviationColor.Name = "invoiceDeviationColor";
            this.invoiceDeviationColor.Size = new System.Drawing.Size(60, 15);
            this.invoiceDeviationColor.TabIndex = 1;
            // 
            // invoiceRegulationColor
            // 
            this.invoiceRegulationColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.invoiceRegulationColor.Location = new System.Drawing.Point(10, 70);
            this.invoiceRegulationColor.Name = "invoiceRegulationColor";
            this.invoiceRegulationColor.Size = new System.Drawing.Size(60, 15);
            this.invoiceRegulationColor.TabIndex = 1;
            // 
            // invoiceLegendGroupControl
            // 
            this.invoiceLegendGroupControl.Controls.Add(this.invoiceDeviationColor);
            this.invoiceLegendGroupControl.Controls.Add(this.invoiceRegulationColor);
            this.invoiceLegendGroupControl.Controls.Add(this.invoiceErrorLabel);
            this.invoiceLegendGroupControl.Controls.Add(this.invoiceDeviationLabel);
            this.invoiceLegendGroupControl.Controls.Add(this.invoiceErrorColor);
            this.invoiceLegendGroupControl.Controls.Add(this.invoiceRegulationLabel);
            this.invoiceLegendGroupControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.invoiceLegendGroupControl.Location = new System.Drawing.Point(0, 0);
            this.invoiceLegendGroupControl.Name = "invoiceLegendGroupControl";
            this.invoiceLegendGroupControl.Size = new System.Drawing.Size(320, 95);
            this.invoiceLegendGroupControl.TabIndex = 2;
            this.invoiceLegendGroupControl.Text = "Invoice legend";
            // 
            // InvoiceLegend
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.invoiceLegendGroupControl);
            this.Name = "InvoiceLegend";
            this.Size = new System.Drawing.Size(320, 95);
            ((System.ComponentModel.ISupportInitialize)(this.invoiceLegendGroupControl)).EndInit();
            this.invoiceLegendGroupControl.ResumeLayout(false);
            this.invoiceLegendGroupControl.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private DevExpress.XtraEditors.LabelControl invoiceErrorLabel;
        private DevExpress.XtraEditors.LabelControl invoiceDeviationLabel;
        private DevExpress.XtraEditors.LabelControl invoiceRegulationLabel;
        private DevExpress.XtraEditors.XtraUserControl invoiceErrorColor;
        private DevExpress.XtraEditors.XtraUserControl invoiceDeviationColor;
        private DevExpress.XtraEditors.XtraUserControl invoiceRegulationColor;
        private DevExpress.XtraEditors.GroupControl invoiceLegendGroupControl;
    }
}
