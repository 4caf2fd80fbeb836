/*
 * Lets the current Windows user pick a database from the DataSet's databaser table and enter
 * connection settings, which are kept in a per-user settings file with every line encrypted
 * through cStartData. The constructor stores the DataSet, builds the controls bound to that table,
 * hooks selection changes and then fills the controls from the file. On first paint the rows are
 * laid out, and the credential rows are hidden for databases that use OS authentication. Save
 * rewrites the file, reloads the shared start data and raises jtiniconfigclose. Cancel raises the
 * same event without writing anything.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Security.Principal;
using System.Windows.Forms;
using FDVLib;

namespace QuadaNix
{
    /// <summary>
    /// User control that loads and saves the per-user settings file; the "databaser" table of the
    /// passed DataSet supplies the selectable databases and must have id, db, provider and osautent
    /// columns.
    /// </summary>
    public class cJTIniConfig : DevExpress.XtraEditors.XtraUserControl
    {
        #region Constructor
        /// <summary>
        /// True until the first paint has applied the layout; cJTIniConfig_Paint clears it.
        /// </summary>
        bool b_init = true;
        /// <summary>
        /// Supplied by the constructor; the lookup's data source and every row search below read
        /// its databaser table.
        /// </summary>
        DataSet ds = null;
        /// <summary>
        /// Connection values copied from the selected row or the text boxes while saving; dbprov
        /// and useos are also filled from the file so a save can write them back.
        /// </summary>
        String dbadr;
        String dbuser;
        String dbpwd;
        String dbprov;
        String useos;

        /// <summary>
        /// Raised by both save and cancel; the host decides what closing means.
        /// </summary>
        public event EventHandler jtiniconfigclose = null;

        /// <summary>
        /// Returns the selected row id as text, or an empty string when nothing is selected or the
        /// value matches no row.
        /// </summary>
        public String ChosenDB
        {
            get
            {
                if (le_database.EditValue != null)
                {
                    // Compares text forms because EditValue may hold the Int32 set by ReadIniFile
                    // or the value the lookup produced, so both match the row id.
                    foreach (DataRow row in ds.Tables["databaser"].Rows)
                    {
                        if (row["id"].ToString() == le_database.EditValue.ToString())
                        {
                            return row["id"].ToString();
                        }
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Fixed vertical layout; username and password rows are shown only when the chosen
        /// database does not use operating-system authentication.
        /// </summary>
        private void AdjustPositions(Boolean showuser)
        {
            // Positions are fixed, so hidden credential rows still keep their space: the temp path
            // stays at 170 either way.
            le_database.Top = 80;
            labeldatabase.Top = 80;
            if (showuser)
            {
                this.txb_username.Visible = true;
                this.txb_password.Visible = true;
                this.labelusername.Visible = true;
                this.labelpassword.Visible = true;
                this.txb_username.Top = 110;
                this.labelusername.Top = 110;
                this.txb_password.Top = 140;
                this.labelpassword.Top = 140;
            }
            else
            {
                this.txb_username.Visible = false;
                this.txb_password.Visible = false;
                this.labelusername.Visible = false;
                this.labelpassword.Visible = false;
            }
            this.txb_temppath.Top = 170;
            this.labeltemppath.Top = 170;
            this.labelsavechoice.Top = 10;
            // Replaces the designer's 210; InitializeComponent calls this method after placing its
            // controls, so 240 is the position in effect.
            this.radio_logontype.Top = 240;
        }

        public cJTIniConfig(DataSet ds_in)
        {
            // Must be set before InitializeComponent, which binds the lookup to
            // ds.Tables["databaser"].
            ds = ds_in;
            InitializeComponent();
            this.le_database.EditValueChanged += new EventHandler(le_database_EditValueChanged);
            // Must run after InitializeComponent and after the EditValueChanged hook, so restoring
            // the saved database also toggles the credential fields.
            ReadIniFile();
            this.Paint += new PaintEventHandler(cJTIniConfig_Paint);
        }

        /// <summary>
        /// Layout is applied once on first paint, then the flag stops it from resetting positions
        /// on every repaint.
        /// </summary>
        void cJTIniConfig_Paint(object sender, PaintEventArgs e)
        {
            if (b_init)
            {
                AdjustPositions(true);
                // AdjustPositions(true) has just shown every row, so the current selection is
                // re-checked to hide credentials again when they are not needed.
                le_database_EditValueChanged(le_database, EventArgs.Empty);
                b_init = false;
            }
        }

        void le_database_EditValueChanged(object sender, EventArgs e)
        {
            if (ds != null && le_database.EditValue != null)
            {
                // The first row whose id matches decides the layout; when no row matches, the
                // layout is left as it was.
                foreach (DataRow row in ds.Tables["databaser"].Rows)
                {
                    if (row["id"].ToString() == le_database.EditValue.ToString())
                    {
                        // "J" in osautent means OS authentication, so credential fields are hidden
                        // for that database.
                        AdjustPositions(row["osautent"].ToString() != "J");
                        break;
                    }
                }
            }
        }

        #region ReadIniFile
        public void ReadIniFile()
        {
            String uname = WindowsIdentity.GetCurrent().Name;
            if (uname.IndexOf("\\") > -1)
                uname = uname.Substring(uname.IndexOf("\\") + 1);
            // The file name contains the account name without its domain, e.g. "DOMAIN\jdoe" gives
            // "DravoRiajdoe.ini", so each Windows user gets a separate file.
            String ininame = cStartData.GetIniFilePath() + "\\DravoRia" + uname + ".ini";

            // When the file is missing, the controls keep their designer defaults and dbprov and
            // useos stay null.
            if (File.Exists(ininame))
            {
                using (StreamReader inifile = File.OpenText(ininame))
                {
                    String sIn = "";
                    while ((sIn = inifile.ReadLine()) != null)
                    {
                        // Every line is decrypted on its own, matching the one-line-per-setting
                        // encryption done when saving.
                        sIn = cStartData.DeCryptate(sIn);

                        // Lines are "Key=value"; the value starts one character past the key
                        // length to skip the '='. Unknown keys are ignored, and a later duplicate
                        // key overwrites an earlier one.
                        if (sIn.Length > 5 && sIn.Substring(0, 5) == "Logon")
                        {
                            String logontype = sIn.Substring(6);
                            this.radio_logontype.EditValue = logontype;
                        }
                        else if (sIn.Length > 8 && sIn.Substring(0, 8) == "Username")
                        {
                            // Stored user names are upper-cased on load, so the next save writes
                            // the upper-case form.
                            String user = sIn.Substring(9).ToUpper();
                            this.txb_username.EditValue = user;
                        }
                        else if (sIn.Length > 8 && sIn.Substring(0, 8) == "Password")
                        {
                            String password = sIn.Substring(9);
                            this.txb_password.EditValue = password;
                        }
                        else if (sIn.Length > 13 && sIn.Substring(0, 13) == "DatabaseAlias")
                        {
                            String databasealias = sIn.Substring(14);

                            if (ds != null)
                            {
                                foreach (DataRow dbrow in ds.Tables["databaser"].Rows)
                                {
                                    // Matches on the db alias rather than the id, and the first
                                    // matching row wins; an alias with no matching row leaves the
                                    // selection empty.
                                    if (dbrow["db"].ToString() == databasealias)
                                    {
                                        // Converted to Int32 to match the lookup's id ValueMember;
                                        // setting it raises EditValueChanged, which updates the
                                        // credential rows.
                                        this.le_database.EditValue = Convert.ToInt32(dbrow["id"]);
                                        break;
                                    }
                                }
                            }
                        }
                        else if (sIn.Length > 9 && sIn.Substring(0, 10) == "JTTempPath")
                        {
                            String JTTempPath = sIn.Substring(11);
                            this.txb_temppath.EditValue = JTTempPath;
                        }
                        else if (sIn.Length > 9 && sIn.Substring(0, 10) == "DBProvider")
                        {
                            String dbProvider = sIn.Substring(11);
                            // Provider and authentication values from the file go only into
                            // fields, not controls; btn_save reuses them when the selected id is
                            // not in the table.
                            dbprov = dbProvider;
                        }
                        else if (sIn.Length > 8 && sIn.Substring(0, 9) == "OsAuthent")
                        {
                            String usedOS = sIn.Substring(10);
                            useos = usedOS;
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        private void btn_save_Click(object sender, EventArgs e)
        {
            // Must build the same path as ReadIniFile, or the saved settings would not be found on
            // the next load.
            String uname = WindowsIdentity.GetCurrent().Name;
            if (uname.IndexOf("\\") > -1)
                uname = uname.Substring(uname.IndexOf("\\") + 1);
            String ininamefolder = cStartData.GetIniFilePath();
            String ininame = ininamefolder + "\\DravoRia" + uname + ".ini";
            // Creates the folder so the first save works when it does not exist yet.
            if (!Directory.Exists(ininamefolder))
                Directory.CreateDirectory(ininamefolder);
            // Overwrites the whole file; settings whose controls are null are simply left out of
            // it.
            StreamWriter sw = new StreamWriter(ininame);

            if (this.radio_logontype.EditValue != null)
            {
                sw.WriteLine(cStartData.Cryptate("Logon=" + this.radio_logontype.EditValue.ToString()));
            }

            if (this.txb_username.EditValue != null)
            {
                // Kept in fields as well as written, as the database values are below.
                this.dbuser = this.txb_username.EditValue.ToString();
                sw.WriteLine(cStartData.Cryptate("Username=" + dbuser));
            }
            if (this.txb_password.EditValue != null)
            {
                this.dbpwd = this.txb_password.EditValue.ToString();
                sw.WriteLine(cStartData.Cryptate("Password=" + dbpwd));
            }
            if (this.le_database.EditValue != null)
            {
                Boolean b_found = false;
                foreach (DataRow row in ds.Tables["databaser"].Rows)
                {
                    if (row["id"].ToString() == this.le_database.EditValue.ToString())
                    {
                        // The db column is written as the alias, which ReadIniFile later looks up
                        // in the same column.
                        this.dbadr = row["db"].ToString();
                        this.dbprov = row["provider"].ToString();
                        // An empty osautent is stored as "N" so the reader always finds a value.
                        this.useos = row["osautent"].ToString().Length == 0 ? "N" : row["osautent"].ToString();
                        sw.WriteLine(cStartData.Cryptate("DatabaseAlias=" + dbadr));
                        sw.WriteLine(cStartData.Cryptate("DBProvider=" + dbprov));
                        sw.WriteLine(cStartData.Cryptate("OsAuthent=" + useos));
                        b_found = true;
                        break;
                    }
                }
                // When the selected id is not in the table, provider and authentication values
                // loaded from the file are kept; both must be non-null here or Length throws.
                if (!b_found)
                {
                    if (dbprov.Length > 0)
                        sw.WriteLine(cStartData.Cryptate("DBProvider=" + dbprov));
                    if (useos.Length > 0)
                        sw.WriteLine(cStartData.Cryptate("OsAuthent=" + useos));
                }
            }

            if (this.txb_temppath.EditValue != null)
            {
                sw.WriteLine(cStartData.Cryptate("JTTempPath=" + this.txb_temppath.EditValue.ToString()));
            }

            // Closing flushes and releases the file before cStartData.ReadIniFile reads it, so the
            // reload sees the new content.
            sw.Close();

            // Reloads the shared start data so the new settings take effect before the close event
            // fires.
            cStartData.ReadIniFile();

            // Save and cancel both raise the same close event; the listener cannot tell them
            // apart.
            if (jtiniconfigclose != null)
                jtiniconfigclose(this, new EventArgs());

        }

        /// <summary>
        /// Leaves the file untouched; edits made in the controls are not written.
        /// </summary>
        private void btn_cancel_Click(object sender, EventArgs e)
        {
            if (jtiniconfigclose != null)
                jtiniconfigclose(this, new EventArgs());
        }

        #region Components

        /// <summary>
        /// Cleans up any resources being used.
        /// </summary>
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
            this.labelusername = new DevExpress.XtraEditors.LabelControl();
            this.txb_username = new DevExpress.XtraEditors.TextEdit();
            this.txb_password = new DevExpress.XtraEditors.TextEdit();
            this.labelpassword = new DevExpress.XtraEditors.LabelControl();
            this.labeldatabase = new DevExpress.XtraEditors.LabelControl();
            this.txb_temppath = new DevExpress.XtraEditors.TextEdit();
            this.labeltemppath = new DevExpress.XtraEditors.LabelControl();
            this.labelsavechoice = new DevExpress.XtraEditors.LabelControl();
            this.radio_logontype = new DevExpress.XtraEditors.RadioGroup();
            this.btn_cancel = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.txb_username.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_password.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_temppath.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radio_logontype.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_save
            // 
            this.btn_save.Location = new System.Drawing.Point(170, 330);
            this.btn_save.Name = "btn_save";
            this.btn_save.Size = new System.Drawing.Size(70, 23);
            this.btn_save.TabIndex = 30;
            this.btn_save.Text = "Save";
            this.btn_save.Click += new System.EventHandler(this.btn_save_Click);
            // 
            // labelusername
            // 
            this.labelusername.Location = new System.Drawing.Point(10, 110);
            this.labelusername.Name = "labelusername";
            this.labelusername.Size = new System.Drawing.Size(52, 13);
            this.labelusername.Text = "Username:";
            // 
            // txb_username
            // 
            this.txb_username.Location = new System.Drawing.Point(170, 110);
            this.txb_username.Name = "txb_username";
            this.txb_username.Size = new System.Drawing.Size(200, 20);
            this.txb_username.TabIndex = 10;
            // 
            // txb_password
            // 
            this.txb_password.Location = new System.Drawing.Point(170, 140);
            this.txb_password.Name = "txb_password";
            this.txb_password.Properties.PasswordChar = '*';
            this.txb_password.Size = new System.Drawing.Size(200, 20);
            this.txb_password.TabIndex = 11;
            // 
            // labelpassword
            // 
            this.labelpassword.Location = new System.Drawing.Point(10, 140);
            this.labelpassword.Name = "labelpassword";
            this.labelpassword.Size = new System.Drawing.Size(50, 13);
            this.labelpassword.Text = "Password:";
            // 
            // le_database
            // 
            this.le_database = new DevExpress.XtraEditors.LookUpEdit();
            this.le_database.Properties.NullText = "";
            this.le_database.Properties.DisplayMember = "navn";
            this.le_database.Properties.ValueMember = "id";
            this.le_database.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("navn", 100, ""));
            this.le_database.Properties.DataSource = ds.Tables["databaser"];
            this.le_database.Location = new System.Drawing.Point(170, 80);
            this.le_database.Width = 200;
            this.le_database.TabIndex = 1;
            this.Controls.Add(this.le_database);
            // 
            // labeldatabase
            // 
            this.labeldatabase.Location = new System.Drawing.Point(10, 80);
            this.labeldatabase.Name = "labeldatabase";
            this.labeldatabase.Size = new System.Drawing.Size(50, 13);
            this.labeldatabase.TabIndex = 5;
            this.labeldatabase.Text = "Database:";
            // 
            // txb_temppath
            // 
            this.txb_temppath.Location = new System.Drawing.Point(170, 170);
            this.txb_temppath.Name = "txb_temppath";
            this.txb_temppath.Size = new System.Drawing.Size(200, 20);
            this.txb_temppath.TabIndex = 20;
            // 
            // labeltemppath
            // 
            this.labeltemppath.Location = new System.Drawing.Point(10, 170);
            this.labeltemppath.Name = "labeltemppath";
            this.labeltemppath.Size = new System.Drawing.Size(118, 13);
            this.labeltemppath.Text = "Path for temporary files:";
            // 
            // labelsavechoice
            // 
            this.labelsavechoice.Appearance.Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelsavechoice.Appearance.Options.UseFont = true;
            this.labelsavechoice.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            this.labelsavechoice.Location = new System.Drawing.Point(10, 10);
            this.labelsavechoice.Name = "labelsavechoice";
            this.labelsavechoice.Size = new System.Drawing.Size(360, 40);
            this.labelsavechoice.TabIndex = 22;
            this.labelsavechoice.Text = "Enter data for database communication. The data is saved locally on the client.";
            // 
            // radio_logontype
            // 
            this.radio_logontype.Location = new System.Drawing.Point(10, 210);
            this.radio_logontype.Name = "radio_logontype";
            this.radio_logontype.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.RadioGroupItem[] {
            new DevExpress.XtraEditors.Controls.RadioGroupItem("Yes", "Always log on manually"),
            new DevExpress.XtraEditors.Controls.RadioGroupItem("No", "Use saved log on data")});
            this.radio_logontype.Size = new System.Drawing.Size(360, 60);
            this.radio_logontype.TabIndex = 18;
            // 
            // btn_cancel
            // 
            this.btn_cancel.Location = new System.Drawing.Point(300, 330);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(70, 23);
            this.btn_cancel.TabIndex = 35;
            this.btn_cancel.Text = "Cancel";
            this.btn_cancel.Click += new System.EventHandler(this.btn_cancel_Click);
            // 
            // cJTIniConfig
            // 
            this.AdjustPositions(true);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.radio_logontype);
            this.Controls.Add(this.labelsavechoice);
            this.Controls.Add(this.txb_temppath);
            this.Controls.Add(this.labeltemppath);
            this.Controls.Add(this.labeldatabase);
            this.Controls.Add(this.txb_password);
            this.Controls.Add(this.labelpassword);
            this.Controls.Add(this.txb_username);
            this.Controls.Add(this.labelusername);
            this.Controls.Add(this.btn_save);
            this.Name = "cJTIniConfig";
            this.Size = new System.Drawing.Size(470, 375);
            ((System.ComponentModel.ISupportInitialize)(this.txb_username.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_password.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txb_temppath.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radio_logontype.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
        private IContainer components;
        private DevExpress.XtraEditors.SimpleButton btn_save;
        private DevExpress.XtraEditors.LabelControl labelusername;
        private DevExpress.XtraEditors.TextEdit txb_username;
        private DevExpress.XtraEditors.TextEdit txb_password;
        private DevExpress.XtraEditors.LabelControl labelpassword;
        /// <summary>
        /// Bound to the databaser table: it shows the navn column and yields the id column, so that
        /// table also needs a navn column.
        /// </summary>
        private DevExpress.XtraEditors.LookUpEdit le_database;
        private DevExpress.XtraEditors.LabelControl labeldatabase;
        private DevExpress.XtraEditors.TextEdit txb_temppath;
        private DevExpress.XtraEditors.LabelControl labeltemppath;
        private DevExpress.XtraEditors.LabelControl labelsavechoice;
        /// <summary>
        /// Item values "Yes" and "No" are what the Logon line stores and restores.
        /// </summary>
        private DevExpress.XtraEditors.RadioGroup radio_logontype;
        private DevExpress.XtraEditors.SimpleButton btn_cancel;
    }
}
