namespace QuadaNix
{
    partial class EnterPassWord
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
            this.txb_newpwd1 = new DevExpress.XtraEditors.TextEdit();
            this.lab_newpwd1 = new DevExpress.XtraEditors.LabelControl();
            this.txb_newpwd2 = new DevExpress.XtraEditors.TextEdit();
            this.lab_newpwd2 = new DevExpress.XtraEditors.LabelControl();
            this.btn_ok = new DevExpress.XtraEditors.SimpleButton();
            this.btn_cancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.txb_newpwd1.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_newpwd2.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // txb_newpwd1
            // 
            this.txb_newpwd1.Location = new System.Drawing.Point(149, 12);
            this.txb_newpwd1.Name = "txb_newpwd1";
            this.txb_newpwd1.Properties.PasswordChar = '*';
            this.txb_newpwd1.Size = new System.Drawing.Size(183, 20);
            this.txb_newpwd1.TabIndex = 3;
            // 
            // lab_newpwd1
            // 
            this.lab_newpwd1.Location = new System.Drawing.Point(14, 15);
            this.lab_newpwd1.Name = "lab_newpwd1";
            this.lab_newpwd1.Size = new System.Drawing.Size(63, 13);
            this.lab_newpwd1.TabIndex = 2;
            this.lab_newpwd1.Text = "labelControl2";
            // 
            // txb_newpwd2
            // 
            this.txb_newpwd2.Location = new System.Drawing.Point(149, 48);
            this.txb_newpwd2.Name = "txb_newpwd2";
            this.txb_newpwd2.Properties.PasswordChar = '*';
            this.txb_newpwd2.Size = new System.Drawing.Size(183, 20);
            this.txb_newpwd2.TabIndex = 5;
            // 
            // lab_newpwd2
            // 
            this.lab_newpwd2.Location = new System.Drawing.Point(14, 51);
            this.lab_newpwd2.Name = "lab_newpwd2";
            this.lab_newpwd2.Size = new System.Drawing.Size(63, 13);
            this.lab_newpwd2.TabIndex = 4;
            this.lab_newpwd2.Text = "labelControl3";
            // 
            // btn_ok
            // 
            this.btn_ok.Location = new System.Drawing.Point(149, 88);
            this.btn_ok.Name = "btn_ok";
            this.btn_ok.Size = new System.Drawing.Size(75, 23);
            this.btn_ok.TabIndex = 6;
            this.btn_ok.Text = "simpleButton1";
            this.btn_ok.Click += new System.EventHandler(this.btn_ok_Click);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Location = new System.Drawing.Point(257, 88);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_cancel.TabIndex = 7;
            this.btn_cancel.Text = "simpleButton2";
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // EnterPassWord
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(360, 133);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btn_ok);
            this.Controls.Add(this.txb_newpwd2);
            this.Controls.Add(this.lab_newpwd2);
            this.Controls.Add(this.txb_newpwd1);
            this.Controls.Add(this.lab_newpwd1);
            this.Name = "EnterPassWord";
            this.Text = "cJTChgPwd";
            ((System.ComponentModel.ISupportInitialize)(this.txb_newpwd1.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_newpwd2.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.TextEdit txb_newpwd1;
        private DevExpress.XtraEditors.LabelControl lab_newpwd1;
        private DevExpress.XtraEditors.TextEdit txb_newpwd2;
        private DevExpress.XtraEditors.LabelControl lab_newpwd2;
        private DevExpress.XtraEditors.SimpleButton btn_ok;
        private DevExpress.XtraEditors.SimpleButton btn_cancel;
    }
}
