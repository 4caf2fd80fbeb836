namespace QuadaNix
{
    partial class cJTTestForm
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
            this.simpleButton4 = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit1 = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton5 = new DevExpress.XtraEditors.SimpleButton();
            this.groupControl1 = new DevExpress.XtraEditors.GroupControl();
            this.simpleButton16 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton17 = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit7 = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton14 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton15 = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit6 = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton12 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton13 = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit5 = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton11 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton9 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton10 = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit4 = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton8 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton6 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton7 = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit3 = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton3 = new DevExpress.XtraEditors.SimpleButton();
            this.textEdit2 = new DevExpress.XtraEditors.TextEdit();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).BeginInit();
            this.groupControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit7.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit6.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit5.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit4.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit3.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // simpleButton4
            // 
            this.simpleButton4.Location = new System.Drawing.Point(24, 37);
            this.simpleButton4.Name = "simpleButton4";
            this.simpleButton4.Size = new System.Drawing.Size(115, 26);
            this.simpleButton4.TabIndex = 3;
            this.simpleButton4.Text = "Testcase1";
            this.simpleButton4.Click += new System.EventHandler(this.simpleButton4_Click);
            // 
            // textEdit1
            // 
            this.textEdit1.Location = new System.Drawing.Point(24, 69);
            this.textEdit1.Name = "textEdit1";
            this.textEdit1.Size = new System.Drawing.Size(115, 20);
            this.textEdit1.TabIndex = 4;
            // 
            // simpleButton5
            // 
            this.simpleButton5.Location = new System.Drawing.Point(24, 95);
            this.simpleButton5.Name = "simpleButton5";
            this.simpleButton5.Size = new System.Drawing.Size(115, 27);
            this.simpleButton5.TabIndex = 5;
            this.simpleButton5.Text = "Slett testfakturering";
            this.simpleButton5.Click += new System.EventHandler(this.simpleButton5_Click);
            // 
            // groupControl1
            // 
            this.groupControl1.Controls.Add(this.simpleButton16);
            this.groupControl1.Controls.Add(this.simpleButton17);
            this.groupControl1.Controls.Add(this.textEdit7);
            this.groupControl1.Controls.Add(this.simpleButton14);
            this.groupControl1.Controls.Add(this.simpleButton15);
            this.groupControl1.Controls.Add(this.textEdit6);
            this.groupControl1.Controls.Add(this.simpleButton12);
            this.groupControl1.Controls.Add(this.simpleButton13);
            this.groupControl1.Controls.Add(this.textEdit5);
            this.groupControl1.Controls.Add(this.simpleButton11);
            this.groupControl1.Controls.Add(this.simpleButton9);
            this.groupControl1.Controls.Add(this.simpleButton10);
            this.groupControl1.Controls.Add(this.textEdit4);
            this.groupControl1.Controls.Add(this.simpleButton8);
            this.groupControl1.Controls.Add(this.simpleButton6);
            this.groupControl1.Controls.Add(this.simpleButton7);
            this.groupControl1.Controls.Add(this.textEdit3);
            this.groupControl1.Controls.Add(this.simpleButton2);
            this.groupControl1.Controls.Add(this.simpleButton3);
            this.groupControl1.Controls.Add(this.textEdit2);
            this.groupControl1.Controls.Add(this.simpleButton1);
            this.groupControl1.Controls.Add(this.simpleButton4);
            this.groupControl1.Controls.Add(this.simpleButton5);
            this.groupControl1.Controls.Add(this.textEdit1);
            this.groupControl1.Location = new System.Drawing.Point(12, 12);
            this.groupControl1.Name = "groupControl1";
            this.groupControl1.Size = new System.Drawing.Size(1123, 194);
            this.groupControl1.TabIndex = 6;
            this.groupControl1.Text = "Test av fakturering";
            // 
            // simpleButton16
            // 
            this.simpleButton16.Location = new System.Drawing.Point(866, 37);
            this.simpleButton16.Name = "simpleButton16";
            this.simpleButton16.Size = new System.Drawing.Size(115, 26);
            this.simpleButton16.TabIndex = 24;
            this.simpleButton16.Text = "Testcase7";
            this.simpleButton16.Click += new System.EventHandler(this.simpleButton16_Click);
            // 
            // simpleButton17
            // 
            this.simpleButton17.Location = new System.Drawing.Point(866, 95);
            this.simpleButton17.Name = "simpleButton17";
            this.simpleButton17.Size = new System.Drawing.Size(115, 27);
            this.simpleButton17.TabIndex = 26;
            this.simpleButton17.Text = "Slett testfakturering";
            this.simpleButton17.Click += new System.EventHandler(this.simpleButton17_Click);
            // 
            // textEdit7
            // 
            this.textEdit7.Location = new System.Drawing.Point(866, 69);
            this.textEdit7.Name = "textEdit7";
            this.textEdit7.Size = new System.Drawing.Size(115, 20);
            this.textEdit7.TabIndex = 25;
            // 
            // simpleButton14
            // 
            this.simpleButton14.Location = new System.Drawing.Point(725, 37);
            this.simpleButton14.Name = "simpleButton14";
            this.simpleButton14.Size = new System.Drawing.Size(115, 26);
            this.simpleButton14.TabIndex = 21;
            this.simpleButton14.Text = "Testcase6";
            this.simpleButton14.Click += new System.EventHandler(this.simpleButton14_Click);
            // 
            // simpleButton15
            // 
            this.simpleButton15.Location = new System.Drawing.Point(725, 95);
            this.simpleButton15.Name = "simpleButton15";
            this.simpleButton15.Size = new System.Drawing.Size(115, 27);
            this.simpleButton15.TabIndex = 23;
            this.simpleButton15.Text = "Slett testfakturering";
            this.simpleButton15.Click += new System.EventHandler(this.simpleButton15_Click);
            // 
            // textEdit6
            // 
            this.textEdit6.Location = new System.Drawing.Point(725, 69);
            this.textEdit6.Name = "textEdit6";
            this.textEdit6.Size = new System.Drawing.Size(115, 20);
            this.textEdit6.TabIndex = 22;
            // 
            // simpleButton12
            // 
            this.simpleButton12.Location = new System.Drawing.Point(587, 37);
            this.simpleButton12.Name = "simpleButton12";
            this.simpleButton12.Size = new System.Drawing.Size(115, 26);
            this.simpleButton12.TabIndex = 18;
            this.simpleButton12.Text = "Testcase5";
            this.simpleButton12.Click += new System.EventHandler(this.simpleButton12_Click);
            // 
            // simpleButton13
            // 
            this.simpleButton13.Location = new System.Drawing.Point(587, 95);
            this.simpleButton13.Name = "simpleButton13";
            this.simpleButton13.Size = new System.Drawing.Size(115, 27);
            this.simpleButton13.TabIndex = 20;
            this.simpleButton13.Text = "Slett testfakturering";
            this.simpleButton13.Click += new System.EventHandler(this.simpleButton13_Click);
            // 
            // textEdit5
            // 
            this.textEdit5.Location = new System.Drawing.Point(587, 69);
            this.textEdit5.Name = "textEdit5";
            this.textEdit5.Size = new System.Drawing.Size(115, 20);
            this.textEdit5.TabIndex = 19;
            // 
            // simpleButton11
            // 
            this.simpleButton11.Location = new System.Drawing.Point(308, 162);
            this.simpleButton11.Name = "simpleButton11";
            this.simpleButton11.Size = new System.Drawing.Size(161, 26);
            this.simpleButton11.TabIndex = 17;
            this.simpleButton11.Text = "Test alle";
            this.simpleButton11.Click += new System.EventHandler(this.simpleButton11_Click);
            // 
            // simpleButton9
            // 
            this.simpleButton9.Location = new System.Drawing.Point(447, 37);
            this.simpleButton9.Name = "simpleButton9";
            this.simpleButton9.Size = new System.Drawing.Size(115, 26);
            this.simpleButton9.TabIndex = 14;
            this.simpleButton9.Text = "Testcase4";
            this.simpleButton9.Click += new System.EventHandler(this.simpleButton9_Click);
            // 
            // simpleButton10
            // 
            this.simpleButton10.Location = new System.Drawing.Point(447, 95);
            this.simpleButton10.Name = "simpleButton10";
            this.simpleButton10.Size = new System.Drawing.Size(115, 27);
            this.simpleButton10.TabIndex = 16;
            this.simpleButton10.Text = "Slett testfakturering";
            this.simpleButton10.Click += new System.EventHandler(this.simpleButton10_Click);
            // 
            // textEdit4
            // 
            this.textEdit4.Location = new System.Drawing.Point(447, 69);
            this.textEdit4.Name = "textEdit4";
            this.textEdit4.Size = new System.Drawing.Size(115, 20);
            this.textEdit4.TabIndex = 15;
            // 
            // simpleButton8
            // 
            this.simpleButton8.Location = new System.Drawing.Point(575, 162);
            this.simpleButton8.Name = "simpleButton8";
            this.simpleButton8.Size = new System.Drawing.Size(156, 27);
            this.simpleButton8.TabIndex = 13;
            this.simpleButton8.Text = "Slett alle testfaktureringer";
            this.simpleButton8.Click += new System.EventHandler(this.simpleButton8_Click);
            // 
            // simpleButton6
            // 
            this.simpleButton6.Location = new System.Drawing.Point(308, 37);
            this.simpleButton6.Name = "simpleButton6";
            this.simpleButton6.Size = new System.Drawing.Size(115, 26);
            this.simpleButton6.TabIndex = 10;
            this.simpleButton6.Text = "Testcase3";
            this.simpleButton6.Click += new System.EventHandler(this.simpleButton6_Click);
            // 
            // simpleButton7
            // 
            this.simpleButton7.Location = new System.Drawing.Point(308, 95);
            this.simpleButton7.Name = "simpleButton7";
            this.simpleButton7.Size = new System.Drawing.Size(115, 27);
            this.simpleButton7.TabIndex = 12;
            this.simpleButton7.Text = "Slett testfakturering";
            this.simpleButton7.Click += new System.EventHandler(this.simpleButton7_Click);
            // 
            // textEdit3
            // 
            this.textEdit3.Location = new System.Drawing.Point(308, 69);
            this.textEdit3.Name = "textEdit3";
            this.textEdit3.Size = new System.Drawing.Size(115, 20);
            this.textEdit3.TabIndex = 11;
            // 
            // simpleButton2
            // 
            this.simpleButton2.Location = new System.Drawing.Point(165, 37);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(115, 26);
            this.simpleButton2.TabIndex = 7;
            this.simpleButton2.Text = "Testcase2";
            this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click_1);
            // 
            // simpleButton3
            // 
            this.simpleButton3.Location = new System.Drawing.Point(165, 95);
            this.simpleButton3.Name = "simpleButton3";
            this.simpleButton3.Size = new System.Drawing.Size(115, 27);
            this.simpleButton3.TabIndex = 9;
            this.simpleButton3.Text = "Slett testfakturering";
            this.simpleButton3.Click += new System.EventHandler(this.simpleButton3_Click_1);
            // 
            // textEdit2
            // 
            this.textEdit2.Location = new System.Drawing.Point(165, 69);
            this.textEdit2.Name = "textEdit2";
            this.textEdit2.Size = new System.Drawing.Size(115, 20);
            this.textEdit2.TabIndex = 8;
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new System.Drawing.Point(24, 163);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(161, 26);
            this.simpleButton1.TabIndex = 6;
            this.simpleButton1.Text = "Vis oversikt over testdata";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click_1);
            // 
            // cJTTestForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1323, 572);
            this.Controls.Add(this.groupControl1);
            this.Name = "cJTTestForm";
            this.Text = "cJTTestForm";
            ((System.ComponentModel.ISupportInitialize)(this.textEdit1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl1)).EndInit();
            this.groupControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textEdit7.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit6.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit5.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit4.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit3.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textEdit2.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraGrid.GridControl det_grid;
        private DevExpress.XtraEditors.CheckEdit monday;
        private DevExpress.XtraEditors.CheckEdit tuesday;
        private DevExpress.XtraEditors.CheckEdit wednesday;
        private DevExpress.XtraEditors.CheckEdit thursday;
        private DevExpress.XtraEditors.CheckEdit friday;
        private DevExpress.XtraEditors.CheckEdit saturday;
        private DevExpress.XtraEditors.CheckEdit sunday;
        private DevExpress.XtraEditors.TextEdit txb_ukeimnd;
        private DevExpress.XtraEditors.TextEdit txb_mnd;
        private DevExpress.XtraEditors.TextEdit txb_dagnr;
        private DevExpress.XtraEditors.TextEdit txb_perioditet;
        private DevExpress.XtraEditors.TextEdit txb_type;
        private DevExpress.XtraEditors.SimpleButton simpleButton4;
        private DevExpress.XtraEditors.TextEdit textEdit1;
        private DevExpress.XtraEditors.SimpleButton simpleButton5;
        private DevExpress.XtraEditors.GroupControl groupControl1;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;
        private DevExpress.XtraEditors.SimpleButton simpleButton3;
        private DevExpress.XtraEditors.TextEdit textEdit2;
        private DevExpress.XtraEditors.SimpleButton simpleButton6;
        private DevExpress.XtraEditors.SimpleButton simpleButton7;
        private DevExpress.XtraEditors.TextEdit textEdit3;
        private DevExpress.XtraEditors.SimpleButton simpleButton8;
        private DevExpress.XtraEditors.SimpleButton simpleButton9;
        private DevExpress.XtraEditors.SimpleButton simpleButton10;
        private DevExpress.XtraEditors.TextEdit textEdit4;
        private DevExpress.XtraEditors.SimpleButton simpleButton11;
        private DevExpress.XtraEditors.SimpleButton simpleButton12;
        private DevExpress.XtraEditors.SimpleButton simpleButton13;
        private DevExpress.XtraEditors.TextEdit textEdit5;
        private DevExpress.XtraEditors.SimpleButton simpleButton14;
        private DevExpress.XtraEditors.SimpleButton simpleButton15;
        private DevExpress.XtraEditors.TextEdit textEdit6;
        private DevExpress.XtraEditors.SimpleButton simpleButton16;
        private DevExpress.XtraEditors.SimpleButton simpleButton17;
        private DevExpress.XtraEditors.TextEdit textEdit7;
    }
}
