/*
 * Shows a logon dialog that collects a user name, password and database name and hands them to the
 * caller through read-only properties once it closes. The constructor pre-fills the database and
 * user fields from the shared cStartData values. Enter is handled through the base form's
 * jtdialogenter event. The configure link edits the settings in a separate dialog and then reloads
 * the fields from cStartData. The OK button also writes the save-credentials choice back to
 * cStartData.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraLayout;
using JTLib;
using WELDEBEX;
using JTWin32;
using JTDBConn;
using System.Windows.Forms;

namespace SeldaNex
{
    /// <summary>
    /// Summary description for cLogOn.
    /// </summary>
    public class cLogOn : cJTRibbonFormWindow
    {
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


        // Fields
        private System.ComponentModel.IContainer components;

        // Properties

        /// <summary>
        /// Gets the name of user
        /// </summary>
        public string Username
        {
            // The user name is always returned in upper case, so "smith" typed by the user comes
            // back as "SMITH". Password and Database return the text exactly as entered.
            get { return txbUsername.Text.ToUpper(); }
        }

        /// <summary>
        /// Gets the user's password.
        /// </summary>
        public string Password
        {
            get { return txbPassword.Text; }
        }

        // get database 
        public string Database
        {
            get { return txbDatabase.Text; }
        }

        /// <summary>
        /// Initializes the logon dialog
        /// </summary>
        public cLogOn()
        {
            InitializeRibbonForm("LOVSTD");
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            Tag = "JTDialog"; 
            jtdialogenter += new EventHandler(cLogOn_jtdialogenter);

            // Each field is only pre-filled when its start value is non-null and non-empty. The
            // password is never pre-filled here.
            if (cStartData.JTDBName != null && cStartData.JTDBName.Length > 0)
            {
                this.txbDatabase.Text = cStartData.JTDBName;
            }
            if (cStartData.JTUser != null && cStartData.JTUser.Length > 0)
            {
                this.txbUsername.Text = cStartData.JTUser;
            }

            AddRibbon();
        }

        private void cLogOn_jtdialogenter(object sender, EventArgs e)
        {
            // The cast assumes the base form raises this event with cJTEventArgs. Any event type
            // other than "Return" is ignored.
            if (((cJTEventArgs)e).EventType == "Return")
            {
                // Enter does nothing while the user name or password is empty. The database field
                // is not checked, so Enter can close the dialog with an empty database.
                if (this.txbUsername.Text.Length > 0 && this.txbPassword.Text.Length > 0)
                {
                    // Pressing Enter while the Cancel button has focus closes with Cancel instead
                    // of OK.
                    if (ActiveControl == btnCancel)
                        DialogResult = DialogResult.Cancel;
                    else
                        DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            txbUsername = new cJTTextEdit();
            labUsername = new cJTLabel();
            labPassword = new cJTLabel();
            txbPassword = new cJTTextEdit();
            labDatabase = new cJTLabel();
            txbDatabase = new cJTTextEdit();
            this.link_configure = new cJTLinkLabel();
            this.chb_save = new cJTCheckEdit() ;
            btnOK = new cJTButton();
            btnCancel = new cJTButton();

            ((System.ComponentModel.ISupportInitialize)(this.txbUsername.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txbPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txbDatabase.Properties)).BeginInit();
            this.SuspendLayout();

            this.txbUsername.Location = new System.Drawing.Point(110, 78);
            this.txbUsername.Name = "txbUsername";
            this.txbUsername.Size = new Size(192, 20);
            this.txbUsername.TabIndex = 0;

            this.labUsername.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labUsername.Location = new System.Drawing.Point(35, 78);
            this.labUsername.Name = "labUsername";
            this.labUsername.Size = new Size(69, 13);
            this.labUsername.Text = cJTApplicationText.GetJTText("LOGONUSERNAME");
            
            this.labPassword.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labPassword.Location = new System.Drawing.Point(35, 106);
            this.labPassword.Name = "labPassword";
            this.labPassword.Size = new Size(69, 13);
            this.labPassword.Text = cJTApplicationText.GetJTText("LOGONPASSWORD");

            this.txbPassword.Location = new System.Drawing.Point(110, 105);
            this.txbPassword.Name = "txbPassword";
            this.txbPassword.Properties.PasswordChar = '*'; 
            this.txbPassword.Size = new Size(192, 20);
            this.txbPassword.TabIndex = 1; 

            this.labDatabase.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labDatabase.Location = new System.Drawing.Point(35, 134);
            this.labDatabase.Name = "labDatabase";
            this.labDatabase.Size = new Size(69, 13);
            this.labDatabase.Text = cJTApplicationText.GetJTText("LOGONDATABASE");

            this.txbDatabase.Location = new System.Drawing.Point(110, 133);
            this.txbDatabase.Name = "txbDatabase";
            this.txbDatabase.Size = new Size(192, 20);
            this.txbDatabase.TabIndex = 3; 

            this.btnOK.Location = new System.Drawing.Point(176, 170);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(60, 29);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = cJTApplicationText.GetJTText("OK");
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);

            this.btnCancel.Location = new System.Drawing.Point(242, 170);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 29);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = cJTApplicationText.GetJTText("CANCEL");
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);

            this.link_configure.Location = new System.Drawing.Point(270, 210); 
            this.link_configure.Click += new System.EventHandler(this.link_configure_Click);
            this.link_configure.Name = "link_configure";
            this.link_configure.Size = new System.Drawing.Size(100, 13);
            this.link_configure.Font = new System.Drawing.Font("Tahoma", 7f);
            this.link_configure.Text = cJTApplicationText.GetJTText("CONFIGURE");

            this.chb_save.TabIndex = 6; 
            this.chb_save.Location = new System.Drawing.Point(270, 210);
            this.chb_save.Text = "";

            cJTLabel labSaveLogOn = new cJTLabel();
            labSaveLogOn.Location = new System.Drawing.Point(35, 210);
            labSaveLogOn.Text = cJTApplicationText.GetJTText("SAVECRED");
            labSaveLogOn.Width = 234; 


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
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "cLogOn";
            this.Text= "ISY FDV"; 

            ((System.ComponentModel.ISupportInitialize)(this.txbUsername.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txbPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txbDatabase.Properties)).EndInit();
            
            this.ResumeLayout(false);
        }

        #endregion

        #region SEventHandlers
        private void link_configure_Click(object sender, EventArgs e)
        {
            cJTIniConfigForm _jindiForm = new cJTIniConfigForm();
            _jindiForm.ShowDialog();

            // The fields are refreshed only when the configuration dialog returns OK. Unlike the
            // constructor, this also fills in the password from cStartData.JTPwd.
            if (_jindiForm.DialogResult == DialogResult.OK)
            {
                this.txbDatabase.EditValue = cStartData.JTDBName;
                this.txbUsername.EditValue = cStartData.JTUser;
                this.txbPassword.EditValue = cStartData.JTPwd;
            }
            // Dispose is called explicitly because a form shown with ShowDialog is not disposed
            // when it closes.
            _jindiForm.Dispose();
            _jindiForm = null;

        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (chb_save != null)
            {
                // The save choice is stored in cStartData before closing, so it is set by the time
                // the caller sees the OK result. The Enter path and Cancel leave SaveLogon
                // unchanged.
                cStartData.SaveLogon = chb_save.Checked;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion

    }
}
