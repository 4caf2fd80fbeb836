namespace RentalModule.View
{
    partial class AllContractsView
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
            this.contractList1 = new RentalModule.View.ContractList();
            this.SuspendLayout();
            // 
            // contractList1
            // 
            this.contractList1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contractList1.Location = new System.Drawing.Point(0, 0);
            this.contractList1.Name = "contractList1";
            this.contractList1.Size = new System.Drawing.Size(1132, 611);
            this.contractList1.TabIndex = 0;
            // 
            // AllContractsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1132, 611);
            this.Controls.Add(this.contractList1);
            this.Name = "AllContractsView";
            this.Text = "Kontrakter";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AllContractsView_FormClosing);
            this.ResumeLayout(false);
        }

        private ContractList contractList1;
    }
}
