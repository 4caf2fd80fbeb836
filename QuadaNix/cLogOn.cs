/*
 * A logon dialog that collects a user name, password and database alias, prefilling the name and
 * alias from the shared FDVLib.cStartData values when it is built. The user confirms with the OK
 * button or with Enter, or cancels with the Cancel button. Each of these sets DialogResult and
 * closes the form, and the caller then reads Username, Password and Database. The configure link
 * opens a separate settings form and, if that form returns OK, reloads all three fields from
 * cStartData. Only the OK button writes the save checkbox back to cStartData.SaveLogon.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraBars;

using FDVSQL;
using FDVLib;
using SeldaNex;

namespace QuadaNix
{
    public class cLogOnNew : QuadaNix.cJTRibbonFormWindow
    {
        #region controls
        private cJTTextEdit txbUsername;
        private cJTLabel labUsername;
        private cJTLabel labPassword;
        private cJTTextEdit txbPassword;
        private cJTLabel labDatabase;
        private cJTTextEdit txbDatabase;
        private cJTButton btnOK;
        private cJTButton btnCancel;
        private cJTCheckEdit chb_save;
        private cJTLinkLabel link_configure;
        /// <summary>
        /// Holds designer-created components and is released in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        #endregion

        #region properties
        public string Username
        {
            // Always returned upper-cased, whatever case was typed.
            get { return txbUsername.Text.ToUpper(); }
        }
        public string Password
        {
            get { return txbPassword.Text; }
        }
        public string Database
        {
            get { return txbDatabase.Text; }
        }
        public string DBProvider
        {
            // Always empty; the dialog offers no provider choice.
            get { return ""; }
        }
        public string DBDescription
        {
            // Empty: the dialog keeps no list of described databases, so the alias stands.
            get { return ""; }
        }
        public bool UseOsAuthentication
        {
            // The dialog offers no choice of its own: the configured one (OsAuthent) stands.
            get { return FDVLib.cStartData.UseOsAuthentication; }
        }
        #endregion

        /// <summary>
        /// The description of a database alias; empty where none is held (cStartData.JTDBDescription then shows the alias).
        /// </summary>
        public static string GetDBDescription(string s_dbname)
        {
            return "";
        }

        /// <summary>
        /// The base ribbon is set up with "LOVSTD" before the controls are created, and AddRibbon
        /// runs last, after the fields have been prefilled.
        /// </summary>
        public cLogOnNew()
        {
            InitializeRibbonForm("LOVSTD");

            InitializeComponent();

            this.Tag = "JTDialog";
            jtdialogenter += new EventHandler(cLogOn_jtdialogenter);

            // Saved values prefill only when non-empty, so the fields otherwise stay blank.
            if (FDVLib.cStartData.JTDBName != null && FDVLib.cStartData.JTDBName.Length > 0) { txbDatabase.Text = FDVLib.cStartData.JTDBName; }
            if (FDVLib.cStartData.JTUser != null && FDVLib.cStartData.JTUser.Length > 0) { txbUsername.Text = FDVLib.cStartData.JTUser; }

            AddRibbon();
        }

        /// <summary>
        /// The event arguments must be cJTEventArgs, because the cast throws for any other type.
        /// Events other than "Return" are ignored.
        /// </summary>
        private void cLogOn_jtdialogenter(object sender, EventArgs e)
        {
            // Enter is ignored until both user name and password have text.
            if (((cJTEventArgs)e).EventType == "Return" && txbUsername.Text.Length > 0 && txbPassword.Text.Length > 0)
            {
                // Enter while Cancel has focus cancels rather than confirming.
                if (ActiveControl == btnCancel) DialogResult = DialogResult.Cancel;
                else DialogResult = DialogResult.OK;

                Close();
            }
        }
        /// <summary>
        /// Follows the standard dispose pattern. Managed components are released only when
        /// disposing is true, and the base is always called.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code
        /// <summary>
        /// Label and button captions are looked up by key through GetApplicationText. The form
        /// caption is fixed text.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.txbUsername = new SeldaNex.cJTTextEdit();
            this.labUsername = new SeldaNex.cJTLabel();
            this.labPassword = new SeldaNex.cJTLabel();
            this.txbPassword = new SeldaNex.cJTTextEdit();
            this.labDatabase = new SeldaNex.cJTLabel();
            this.txbDatabase = new SeldaNex.cJTTextEdit();
            this.link_configure = new SeldaNex.cJTLinkLabel();
            this.chb_save = new SeldaNex.cJTCheckEdit();
            this.btnOK = new SeldaNex.cJTButton();
            this.btnCancel = new SeldaNex.cJTButton();
            ((System.ComponentModel.ISupportInitialize)(this.txbUsername.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txbPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txbDatabase.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // txbUsername
            // 
            this.txbUsername.Location = new System.Drawing.Point(110, 78);
            this.txbUsername.Name = "txbUsername";
            this.txbUsername.Size = new System.Drawing.Size(192, 20);
            this.txbUsername.TabIndex = 0;
            // 
            // labUsername
            // 
            this.labUsername.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labUsername.Location = new System.Drawing.Point(35, 78);
            this.labUsername.Name = "labUsername";
            this.labUsername.Size = new System.Drawing.Size(69, 13);
            this.labUsername.Text = FDVLib.cJTApplicationText.GetApplicationText("LOGONUSERNAME");
            // 
            // labPassword
            // 
            this.labPassword.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labPassword.Location = new System.Drawing.Point(35, 106);
            this.labPassword.Name = "labPassword";
            this.labPassword.Size = new System.Drawing.Size(69, 13);
            this.labPassword.Text = FDVLib.cJTApplicationText.GetApplicationText("LOGONPASSWORD");
            // 
            // txbPassword
            // 
            this.txbPassword.Location = new System.Drawing.Point(110, 105);
            this.txbPassword.Name = "txbPassword";
            this.txbPassword.Properties.PasswordChar = '*';
            this.txbPassword.Size = new System.Drawing.Size(192, 20);
            this.txbPassword.TabIndex = 1;
            // 
            // labDatabase
            // 
            this.labDatabase.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labDatabase.Location = new System.Drawing.Point(35, 134);
            this.labDatabase.Name = "labDatabase";
            this.labDatabase.Size = new System.Drawing.Size(69, 13);
            this.labDatabase.Text = FDVLib.cJTApplicationText.GetApplicationText("LOGONDATABASE");
            // 
            // txbDatabase
            // 
            this.txbDatabase.Location = new System.Drawing.Point(110, 133);
            this.txbDatabase.Name = "txbDatabase";
            this.txbDatabase.Size = new System.Drawing.Size(192, 20);
            this.txbDatabase.TabIndex = 3;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(176, 170);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(60, 29);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = FDVLib.cJTApplicationText.GetApplicationText("OK");
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(242, 170);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 29);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = FDVLib.cJTApplicationText.GetApplicationText("CANCEL");
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // link_configure
            // 
            this.link_configure.Location = new System.Drawing.Point(270, 210);
            this.link_configure.Click += new System.EventHandler(this.link_configure_Click);
            this.link_configure.Name = "link_configure";
            this.link_configure.Size = new System.Drawing.Size(100, 13);
            this.link_configure.Font = new System.Drawing.Font("Tahoma", 7);
            this.link_configure.Text = FDVLib.cJTApplicationText.GetApplicationText("CONFIGURE");
            // 
            // chb_save
            // 
            this.chb_save.TabIndex = 6;
            this.chb_save.Location = new System.Drawing.Point(270, 210);
            this.chb_save.Text = "";
            cJTLabel label = new cJTLabel();
            label.Location = new System.Drawing.Point(35, 210);
            label.Text = FDVLib.cJTApplicationText.GetApplicationText("SAVECRED");
            label.Width = 234;
            //
            // cLogon
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(347, 252);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.labDatabase);
            this.Controls.Add(this.txbDatabase);
            this.Controls.Add(this.labPassword);
            this.Controls.Add(this.txbPassword);
            this.Controls.Add(this.labUsername);
            this.Controls.Add(this.txbUsername);
            this.Controls.Add(this.link_configure);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "cLogOn";
            this.Text = "ISY Eiendom";
            ((System.ComponentModel.ISupportInitialize)(this.txbUsername.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txbPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txbDatabase.Properties)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion


        /// <summary>
        /// Shows the settings form modally, passing null, and refreshes the fields only when it
        /// returns OK.
        /// </summary>
        private void link_configure_Click(object sender, EventArgs e)
        {
            cJTIniConfigForm form = new cJTIniConfigForm(null);
            form.ShowDialog();
            if (form.DialogResult == System.Windows.Forms.DialogResult.OK)
            {
                // Unlike the constructor, these overwrite the fields even when the saved values
                // are empty, and also fill in the password.
                txbDatabase.EditValue = FDVLib.cStartData.JTDBName;
                txbUsername.EditValue = FDVLib.cStartData.JTUser;
                txbPassword.EditValue = FDVLib.cStartData.JTPwd;
            }
            // A form shown with ShowDialog is not disposed on close, so it is released here after
            // reading its result.
            form.Dispose();
        }

        /// <summary>
        /// Sets OK and closes the form. The values are then read through the properties above.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only the OK button records the checkbox; confirming with Enter leaves SaveLogon
            // unchanged.
            if (chb_save != null)
                FDVLib.cStartData.SaveLogon = chb_save.Checked;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Leaves cStartData untouched, including SaveLogon.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }

}
