namespace RentalModule.View
{
    partial class AllInvoicesList
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.invoiceList1 = new RentalModule.View.InvoiceList(true, true, true);
            this.SuspendLayout();
            // 
            // invoiceList1
            // 
            this.invoiceList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.invoiceList1.Location = new System.Drawing.Point(0, 0);
            this.invoiceList1.Name = "invoiceList1";
            this.invoiceList1.Size = new System.Drawing.Size(1230, 742);
            this.invoiceList1.TabIndex = 0;
            // 
            // AllInvoicesList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1230, 742);
            this.Controls.Add(this.invoiceList1);
            this.Name = "AllInvoicesList";
            this.Text = "AllInvoicesList";
            this.ResumeLayout(false);
        }

        private InvoiceList invoiceList1;
    }
}
