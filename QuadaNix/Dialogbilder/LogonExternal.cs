/*
 * Modal logon dialog that gathers a user name, password and database name in three text editors. A
 * caller shows it with ShowDialog. The OK and Avbryt buttons set DialogResult, which closes the
 * form. The caller then reads the three read-only string properties, each built from its editor's
 * EditValue.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace QuadaNix.Dialogbilder
{
    public class LogonExternal : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.TextEdit brukernavn;
        private DevExpress.XtraEditors.TextEdit passord;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.TextEdit database;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.SimpleButton simpleButton1;
        private DevExpress.XtraEditors.SimpleButton simpleButton2;

        /// <summary>
        /// Returns "" instead of null when the editor is empty. The same holds for Passord and
        /// Database.
        /// </summary>
        public string Brukernavn
        {
            get
            {
                if (this.brukernavn.EditValue == null)
                {
                    return "";
                }
                // EditValue is typed as object, so the returned text comes from the value's
                // ToString.
                return this.brukernavn.EditValue.ToString();
            }
        }

        public string Passord
        {
            get
            {
                if (this.passord.EditValue == null)
                {
                    return "";
                }
                return this.passord.EditValue.ToString();
            }
        }
        public string Database
        {
            get
            {
                if (this.database.EditValue == null)
                {
                    return "";
                }
                return this.database.EditValue.ToString();
            }
        }

        /// <summary>
        /// The designer gives all three editors starting values. An untouched dialog returns those.
        /// </summary>
        public LogonExternal()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No input is checked here. Callers read the properties after ShowDialog returns OK.
        /// </summary>
        private void simpleButton1_Click(object sender, EventArgs e)
        {
            // Assigning DialogResult on a form shown with ShowDialog closes it and makes
            // ShowDialog return this value.
            this.DialogResult = DialogResult.OK;
        }

        private void simpleButton2_Click(object sender, EventArgs e)
        {
            // Same mechanism as OK, so ShowDialog returns Cancel for the Avbryt button.
            this.DialogResult = DialogResult.Cancel;
        }

        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so this branch runs only if other code
            // sets it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates all eight controls and wires both Click handlers. PasswordChar on the password
        /// editor only masks what is shown, so Passord still returns the typed text. BeginInit and
        /// EndInit bracket the editors' Properties setup so it is applied as one batch.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.brukernavn = new DevExpress.XtraEditors.TextEdit();
            this.passord = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.database = new DevExpress.XtraEditors.TextEdit();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
            this.simpleButton2 = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.brukernavn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.passord.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.database.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(21, 21);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(69, 16);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Brukernavn:";
            // 
            // brukernavn
            // 
            this.brukernavn.EditValue = "demouser";
            this.brukernavn.Location = new System.Drawing.Point(128, 18);
            this.brukernavn.Name = "brukernavn";
            this.brukernavn.Size = new System.Drawing.Size(100, 22);
            this.brukernavn.TabIndex = 1;
            // 
            // passord
            // 
            this.passord.EditValue = "<password>";
            this.passord.Properties.PasswordChar = '*';
            this.passord.Location = new System.Drawing.Point(128, 46);
            this.passord.Name = "passord";
            this.passord.Size = new System.Drawing.Size(100, 22);
            this.passord.TabIndex = 3;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(21, 49);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(50, 16);
            this.labelControl2.TabIndex = 2;
            this.labelControl2.Text = "Passord:";
            // 
            // database
            // 
            this.database.EditValue = "demodb";
            this.database.Location = new System.Drawing.Point(128, 74);
            this.database.Name = "database";
            this.database.Size = new System.Drawing.Size(100, 22);
            this.database.TabIndex = 5;
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(21, 77);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(58, 16);
            this.labelControl3.TabIndex = 4;
            this.labelControl3.Text = "Database:";
            // 
            // simpleButton1
            // 
            this.simpleButton1.Location = new System.Drawing.Point(21, 113);
            this.simpleButton1.Name = "simpleButton1";
            this.simpleButton1.Size = new System.Drawing.Size(75, 23);
            this.simpleButton1.TabIndex = 6;
            this.simpleButton1.Text = "OK";
            this.simpleButton1.Click += new System.EventHandler(this.simpleButton1_Click);
            // 
            // simpleButton2
            // 
            this.simpleButton2.Location = new System.Drawing.Point(128, 113);
            this.simpleButton2.Name = "simpleButton2";
            this.simpleButton2.Size = new System.Drawing.Size(75, 23);
            this.simpleButton2.TabIndex = 7;
            this.simpleButton2.Text = "Avbryt";
            this.simpleButton2.Click += new System.EventHandler(this.simpleButton2_Click);
            // 
            // LogonExternal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(312, 157);
            this.Controls.Add(this.simpleButton2);
            this.Controls.Add(this.simpleButton1);
            this.Controls.Add(this.database);
            this.Controls.Add(this.labelControl3);
            this.Controls.Add(this.passord);
            this.Controls.Add(this.labelControl2);
            this.Controls.Add(this.brukernavn);
            this.Controls.Add(this.labelControl1);
            this.Name = "LogonExternal";
            this.Text = "LogonExternal";
            ((System.ComponentModel.ISupportInitialize)(this.brukernavn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.passord.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.database.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
