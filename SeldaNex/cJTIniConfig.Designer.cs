namespace SeldaNex
{
    partial class cJTIniConfig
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
            this.btn_save = new DevExpress.XtraEditors.SimpleButton();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.txb_username = new DevExpress.XtraEditors.TextEdit();
            this.txb_password = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.txb_database = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.txb_temppath = new DevExpress.XtraEditors.TextEdit();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl8 = new DevExpress.XtraEditors.LabelControl();
            this.radio_logontype = new DevExpress.XtraEditors.RadioGroup();
            this.btn_cancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.txb_username.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_database.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_temppath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radio_logontype.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_save
            // 
            this.btn_save.Location = new System.Drawing.Point(170, 330);
            this.btn_save.Name = "btn_save";
            this.btn_save.Size = new System.Drawing.Size(70, 23);
            this.btn_save.TabIndex = 0;
            this.btn_save.Text = "Save";
            this.btn_save.Click += new System.EventHandler(this.btn_save_Click);
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(10, 85);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(52, 13);
            this.labelControl1.TabIndex = 1;
            this.labelControl1.Text = "Username:";
            // 
            // txb_username
            // 
            this.txb_username.Location = new System.Drawing.Point(171, 85);
            this.txb_username.Name = "txb_username";
            this.txb_username.Size = new System.Drawing.Size(200, 20);
            this.txb_username.TabIndex = 2;
            // 
            // txb_password
            // 
            this.txb_password.Location = new System.Drawing.Point(171, 115);
            this.txb_password.Name = "txb_password";
            this.txb_password.Properties.PasswordChar = '*';
            this.txb_password.Size = new System.Drawing.Size(200, 20);
            this.txb_password.TabIndex = 4;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(10, 115);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(50, 13);
            this.labelControl2.TabIndex = 3;
            this.labelControl2.Text = "Password:";
            // 
            // txb_database
            // 
            this.txb_database.Location = new System.Drawing.Point(171, 145);
            this.txb_database.Name = "txb_database";
            this.txb_database.Size = new System.Drawing.Size(200, 20);
            this.txb_database.TabIndex = 6;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(10, 145);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(50, 13);
            this.labelControl3.TabIndex = 5;
            this.labelControl3.Text = "Database:";
            // 
            // txb_temppath
            // 
            this.txb_temppath.Location = new System.Drawing.Point(171, 175);
            this.txb_temppath.Name = "txb_temppath";
            this.txb_temppath.Size = new System.Drawing.Size(200, 20);
            this.txb_temppath.TabIndex = 8;
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(10, 175);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(118, 13);
            this.labelControl4.TabIndex = 7;
            this.labelControl4.Text = "Path for temporary files:";
            // 
            // labelControl8
            // 
            this.labelControl8.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelControl8.Appearance.Options.UseFont = true;
            this.labelControl8.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelControl8.Location = new System.Drawing.Point(10, 10);
            this.labelControl8.Name = "labelControl8";
            this.labelControl8.Size = new System.Drawing.Size(361, 38);
            this.labelControl8.TabIndex = 17;
            this.labelControl8.Text = "Enter data for database communication. The data is saved locally on the client.";
            // 
            // radio_logontype
            // 
            this.radio_logontype.Location = new System.Drawing.Point(12, 210);
            this.radio_logontype.Name = "radio_logontype";
            this.radio_logontype.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("Yes", "Always log on manually"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("No", "Use saved log on data"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("OS", "Use OS-user (Requires OS-use in database)")});
            this.radio_logontype.Size = new System.Drawing.Size(359, 96);
            this.radio_logontype.TabIndex = 18;
            // 
            // btn_cancel
            // 
            this.btn_cancel.Location = new System.Drawing.Point(300, 330);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(70, 23);
            this.btn_cancel.TabIndex = 19;
            this.btn_cancel.Text = "Cancel";
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // cJTIniConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.radio_logontype);
            this.Controls.Add(this.labelControl8);
            this.Controls.Add(this.txb_temppath);
            this.Controls.Add(this.labelControl4);
            this.Controls.Add(this.txb_database);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.txb_password);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.txb_username);
            this.Controls.Add(this.labelControl1);
            this.Controls.Add(this.btn_save);
            this.Name = "cJTIniConfig";
            this.Size = new System.Drawing.Size(430, 375);
            ((System.ComponentModel.ISupportInitialize)(this.txb_username.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_database.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_temppath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radio_logontype.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton btn_save;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit txb_username;
        private DevExpress.XtraEditors.TextEdit txb_password;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit txb_database;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.TextEdit txb_temppath;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl8;
        private DevExpress.XtraEditors.RadioGroup radio_logontype;
        private DevExpress.XtraEditors.SimpleButton btn_cancel;
    }
}
