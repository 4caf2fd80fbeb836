namespace QuadaNix.Skjermbildekomponenter
{
    partial class FacilitiesView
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
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.xtraScrollableControl1 = new DevExpress.XtraEditors.XtraScrollableControl();
            this.facilLabelColumn1 = new DevExpress.XtraEditors.LabelControl();
            this.commentLabelColumn1 = new DevExpress.XtraEditors.LabelControl();
            this.commentLabelColumn2 = new DevExpress.XtraEditors.LabelControl();
            this.facilLabelColumn2 = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            this.xtraScrollableControl1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.xtraScrollableControl1);
            this.groupControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl1.Location = new System.Drawing.Point(0, 0);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(836, 316);
            this.groupControl1.TabIndex = 0;
            // 
            // xtraScrollableControl1
            // 
            this.xtraScrollableControl1.Controls.Add(this.commentLabelColumn2);
            this.xtraScrollableControl1.Controls.Add(this.facilLabelColumn2);
            this.xtraScrollableControl1.Controls.Add(this.commentLabelColumn1);
            this.xtraScrollableControl1.Controls.Add(this.facilLabelColumn1);
            this.xtraScrollableControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraScrollableControl1.Location = new System.Drawing.Point(2, 20);
            this.xtraScrollableControl1.Name = "xtraScrollableControl1";
            this.xtraScrollableControl1.Size = new System.Drawing.Size(832, 294);
            this.xtraScrollableControl1.TabIndex = 0;
            // 
            // facilLabelColumn1
            // 
            this.facilLabelColumn1.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.facilLabelColumn1.Appearance.Options.UseFont = true;
            this.facilLabelColumn1.Location = new System.Drawing.Point(10, 10);
            this.facilLabelColumn1.Name = "facilLabelColumn1";
            this.facilLabelColumn1.Size = new System.Drawing.Size(50, 16);
            this.facilLabelColumn1.TabIndex = 0;
            this.facilLabelColumn1.Text = "Fasilitet";
            // 
            // commentLabelColumn1
            // 
            this.commentLabelColumn1.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.commentLabelColumn1.Appearance.Options.UseFont = true;
            this.commentLabelColumn1.Location = new System.Drawing.Point(170, 10);
            this.commentLabelColumn1.Name = "commentLabelColumn1";
            this.commentLabelColumn1.Size = new System.Drawing.Size(74, 16);
            this.commentLabelColumn1.TabIndex = 1;
            this.commentLabelColumn1.Text = "Kommentar";
            // 
            // commentLabelColumn2
            // 
            this.commentLabelColumn2.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.commentLabelColumn2.Appearance.Options.UseFont = true;
            this.commentLabelColumn2.Location = new System.Drawing.Point(551, 10);
            this.commentLabelColumn2.Name = "commentLabelColumn2";
            this.commentLabelColumn2.Size = new System.Drawing.Size(74, 16);
            this.commentLabelColumn2.TabIndex = 3;
            this.commentLabelColumn2.Text = "Kommentar";
            // 
            // facilLabelColumn2
            // 
            this.facilLabelColumn2.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.facilLabelColumn2.Appearance.Options.UseFont = true;
            this.facilLabelColumn2.Location = new System.Drawing.Point(391, 10);
            this.facilLabelColumn2.Name = "facilLabelColumn2";
            this.facilLabelColumn2.Size = new System.Drawing.Size(50, 16);
            this.facilLabelColumn2.TabIndex = 2;
            this.facilLabelColumn2.Text = "Fasilitet";
            // 
            // FacilitiesView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl1);
            this.Name = "FacilitiesView";
            this.Size = new System.Drawing.Size(836, 316);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            this.xtraScrollableControl1.ResumeLayout(false);
            this.xtraScrollableControl1.PerformLayout();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.XtraScrollableControl xtraScrollableControl1;
        private DevExpress.XtraEditors.LabelControl commentLabelColumn2;
        private DevExpress.XtraEditors.LabelControl facilLabelColumn2;
        private DevExpress.XtraEditors.LabelControl commentLabelColumn1;
        private DevExpress.XtraEditors.LabelControl facilLabelColumn1;
    }
}
