namespace RentalModule.View
{
    partial class AllAreasView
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
            this.areasView1 = new RentalModule.View.AreasView();
            this.SuspendLayout();
            // 
            // areasView1
            // 
            this.areasView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.areasView1.Location = new System.Drawing.Point(0, 0);
            this.areasView1.Name = "areasView1";
            this.areasView1.Size = new System.Drawing.Size(951, 505);
            this.areasView1.TabIndex = 0;
            // 
            // AllAreasView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(951, 505);
            this.Controls.Add(this.areasView1);
            this.Name = "AllAreasView";
            this.Text = "Arealer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AllAreasView_FormClosing);
            this.ResumeLayout(false);
        }

        private AreasView areasView1;
    }
}
