/*
 * Three ribbon forms follow one pattern: each builds its controls in code and reacts to button
 * clicks. Two of them let the user pick a stored procedure from a lookup and run it on a
 * connection passed into the constructor. Any result other than "OK" is shown to the user as a
 * message. The third, cISYDravoRiaDBUpdateForm, takes a user, password and database name and opens
 * a cJTDBUpdate on them. It then adds more controls depending on whether CheckNewDB reports an
 * existing database or a new one. Its create/update button runs RunUpdate, normally on a
 * BackgroundWorker behind a modal wait dialog, and closes the form once the update returns "OK".
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;

using JTWin32;
using JTLib;
using JTDBConn;
using WELDEBEX;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Screen that runs one chosen procedure from a fixed list on the connection handed in. Unlike
    /// cISYDravoRiaGenKPI, the choices are written into the lookup below, not read from the
    /// database.
    /// </summary>
    public class cISYDravoRiaGenCustomerSpecific : cJTRibbonFormWindow
    {
        cJTPanelControl pan;

        SimpleButton btnconnect;
        /// <summary>
        /// Holds the procedure name that btnconnect_Click passes to GenerateKPI; a null or empty
        /// value means nothing is run.
        /// </summary>
        cJTLookUpEdit com_kpi;

        /// <summary>
        /// Belongs to the caller: it is used for the lookup and for the procedure call, and it is
        /// never disposed by this form.
        /// </summary>
        cDBConn activeconn = null;

        /// <summary>
        /// activeconn must be set before ViewUpdateForm, because the lookup built there is
        /// constructed with it. InitializeRibbonForm runs before the panel is built and AddRibbon
        /// after it.
        /// </summary>
        public cISYDravoRiaGenCustomerSpecific(cDBConn conn): base()
        {
            activeconn = conn;
            InitializeRibbonForm("");
            ViewUpdateForm();
            AddRibbon();
        }

        private void ViewUpdateForm()
        {
            this.SuspendLayout();

            pan = new cJTPanelControl();
            pan.Dock = System.Windows.Forms.DockStyle.Fill;

            cJTLabel l_lab1 = new cJTLabel();
            l_lab1.Location = new System.Drawing.Point(10, 30);
            l_lab1.Size = new System.Drawing.Size(130, 30);
            l_lab1.Text = cJTApplicationText.GetMenuText("LabKPIProc") + ":";
            pan.Controls.Add(l_lab1);
            l_lab1 = null;

            // The string has two comma-separated parts, each with three semicolon-separated
            // entries. The first part holds the procedure names and the second holds display
            // texts.
            com_kpi = new cJTLookUpEdit(activeconn, "VALUES=jt_mibedex.generer_bestillingsvarsel;jt_mibedex.generer_feilvarsel;jt_mibedex.generer_anmodning,Bestillingsvarsler;Feiljobbvarsler;Anmodning");
            com_kpi.Location = new System.Drawing.Point(150, 30);
            com_kpi.Size = new System.Drawing.Size(250, 30);
            pan.Controls.Add(com_kpi);

            btnconnect = new SimpleButton();
            btnconnect.Location = new System.Drawing.Point(150, 120);
            btnconnect.Size = new System.Drawing.Size(250, 22);
            btnconnect.Text = cJTApplicationText.GetMenuText("TBMGenMIBEDEX");
            btnconnect.Click += new System.EventHandler(this.btnconnect_Click);
            pan.Controls.Add(btnconnect);

            this.Controls.Add(pan);
            this.ClientSize = new System.Drawing.Size(1000, 800);

            this.Name = "cISYDravoRiaDBUpdateForm";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A null or empty selection does nothing, and no message tells the user why.
        /// </summary>
        void btnconnect_Click(object sender, System.EventArgs e)
        {
            if (com_kpi.EditValue != null && com_kpi.EditValue.ToString().Length > 0)
            {
                GenerateKPI(com_kpi.EditValue.ToString());
            }
        }

        /// <summary>
        /// Runs s_proc on activeconn as a stored procedure, with no parameters added here. A return
        /// text that is not exactly "OK" is thrown as cDBException and caught at once, so its
        /// JTMessage is shown. Any other exception goes to cUserMessage.ExceptionHandling. Nothing
        /// reaches the caller, because the method returns void whether the call worked or not.
        /// </summary>
        public void GenerateKPI(string s_proc)
        {
            string s_retval = "OK";
            try
            {
                // i_affectedrows is filled by reference but never read afterwards.
                int i_affectedrows = 0;
                activeconn.NewStoredProcedureCommand(s_proc);
                s_retval = activeconn.ExecuteStoredProcedureSQL(ref i_affectedrows);
                
                if (s_retval != "OK")
                {
                    throw new cDBException(s_retval);
                }
            }
            catch (cDBException he)
            {
                cUserMessage.ShowMessage(he.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(cISYDravoRiaGenCustomerSpecific));
            this.SuspendLayout();
            // 
            // cISYDravoRiaGenCustomerSpecific
            // 
            this.ClientSize = new System.Drawing.Size(292, 299);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "cISYDravoRiaGenCustomerSpecific";
            this.ResumeLayout(false);

        }
    }


    /// <summary>
    /// Works like cISYDravoRiaGenCustomerSpecific, except that the procedures offered are read from
    /// the database when the form is built.
    /// </summary>
    public class cISYDravoRiaGenKPI : cJTRibbonFormWindow
    {
        cJTPanelControl pan;

        SimpleButton btnconnect;
        cJTLookUpEdit com_kpi;

        cDBConn activeconn = null;        

        public cISYDravoRiaGenKPI(cDBConn conn): base()
        {
            // Set before ViewUpdateForm, because the lookup query there runs through this
            // connection.
            activeconn = conn;
            InitializeRibbonForm("");
            ViewUpdateForm();
            AddRibbon();
        }

        private void ViewUpdateForm()
        {
            this.SuspendLayout();

            pan = new cJTPanelControl();
            pan.Dock = System.Windows.Forms.DockStyle.Fill;

            cJTLabel l_lab1 = new cJTLabel();
            l_lab1.Location = new System.Drawing.Point(10, 30);
            l_lab1.Size = new System.Drawing.Size(130, 30);
            l_lab1.Text = cJTApplicationText.GetMenuText("LabKPIProc") + ":";
            pan.Controls.Add(l_lab1);
            l_lab1 = null;

            // The lookup reads the procedure names plus one description column whose name is
            // "beskrivelse_" followed by cStartData.LangSuffix, so the text shown follows the
            // current language setting. That column must exist in jtmaltallstyper for the query to
            // succeed.
            com_kpi = new cJTLookUpEdit(activeconn, "select prosedyrenavn, beskrivelse_" + cStartData.LangSuffix + " from jtmaltallstyper");
            com_kpi.Location = new System.Drawing.Point(150, 30);
            com_kpi.Size = new System.Drawing.Size(250, 30);
            pan.Controls.Add(com_kpi);

            btnconnect = new SimpleButton();
            btnconnect.Location = new System.Drawing.Point(150, 120);
            btnconnect.Size = new System.Drawing.Size(250, 22);
            btnconnect.Text = cJTApplicationText.GetMenuText("TBMGenKPI");
            btnconnect.Click += new System.EventHandler(this.btnconnect_Click);
            pan.Controls.Add(btnconnect);

            this.Controls.Add(pan);
            this.ClientSize = new System.Drawing.Size(1000, 800);

            this.Name = "cISYDravoRiaDBUpdateForm";
            this.ResumeLayout(false);
        }

        void btnconnect_Click(object sender, System.EventArgs e)
        {
            // Empty or null selections are ignored silently, as in the other procedure form.
            if (com_kpi.EditValue != null && com_kpi.EditValue.ToString().Length > 0)
            {
                GenerateKPI(com_kpi.EditValue.ToString());
            }
        }

        /// <summary>
        /// Same flow as cISYDravoRiaGenCustomerSpecific.GenerateKPI: a non-"OK" return becomes a
        /// cDBException and is shown to the user.
        /// </summary>
        public void GenerateKPI(string s_proc)
        {
            string s_retval = "OK";
            try
            {
                int i_affectedrows = 0;
                activeconn.NewStoredProcedureCommand(s_proc);
                s_retval = activeconn.ExecuteStoredProcedureSQL(ref i_affectedrows);

                if (s_retval != "OK")
                {
                    throw new cDBException(s_retval);
                }
            }
            catch (cDBException he)
            {
                cUserMessage.ShowMessage(he.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
        }
    }

    /// <summary>
    /// A connect-then-act screen for creating or updating a database. State passes between handlers
    /// through fields: btnconnect_Click sets upd and every later handler tests it. b_newdb chooses
    /// which branch RunUpdate takes, and b_updated carries the worker's result back to
    /// btnupd_Click.
    /// </summary>
    public class cISYDravoRiaDBUpdateForm : cJTRibbonFormWindow
    {
        private DevExpress.XtraEditors.SimpleButton btnconnect;

        /// <summary>
        /// Created in btnupd_Click just before ShowDialog and closed again from
        /// bgw_RunWorkerCompleted.
        /// </summary>
        private WaitInstall waitform;

        private DevExpress.XtraEditors.TextEdit dbuser;
        private DevExpress.XtraEditors.TextEdit dbpass;
        private DevExpress.XtraEditors.TextEdit db;
        /// <summary>
        /// Only created for an existing database; btn_Click reads its text as the target path.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit filename;

        /// <summary>
        /// The four customer fields are only created for a new database, and RunUpdate requires all
        /// of them to be non-empty.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit kundenr;
        private DevExpress.XtraEditors.TextEdit lisensid;
        private DevExpress.XtraEditors.TextEdit antlis;
        private DevExpress.XtraEditors.TextEdit kundenavn;

        /// <summary>
        /// The three option checkboxes are only created for one Windows account and OS user
        /// combination. Otherwise they stay null and RunUpdate treats all three options as on.
        /// </summary>
        private DevExpress.XtraEditors.CheckEdit upd_config;
        private DevExpress.XtraEditors.CheckEdit upd_db;
        private DevExpress.XtraEditors.CheckEdit upd_seq;

        private cJTPanelControl pan;

        /// <summary>
        /// Null until a connect passes the status check, and disposed and cleared again when a
        /// later check fails.
        /// </summary>
        private cJTDBUpdate upd;

        // The update job, which stands in both versions, is FDVSQL's, the fullest (it also runs
        // InitiativeModule, ISYFakt, db_functions and leacodes_util), on the database upd connected to.
        private string RunJob(bool b_new, string s_kundenr, string s_lisens, string s_antlis, string s_kundenavn, string s_setuptype, bool b_updc, bool b_upddb, bool b_updseq)
        {
            // The job is built from the current text of the user, password and database fields,
            // with the user upper-cased as in btnconnect_Click; upd itself is not passed in. The
            // finally block disposes the job whether UpdateISYDravoRiaDBFromRes returns or throws,
            // and its string is handed back unchanged for the caller to test against "OK".
            FDVSQL.cJTDBUpdate job = new FDVSQL.cJTDBUpdate(dbuser.EditValue.ToString().ToUpper(), dbpass.EditValue.ToString(), db.EditValue.ToString());
            try { return job.UpdateISYDravoRiaDBFromRes(b_new, s_kundenr, s_lisens, s_antlis, s_kundenavn, s_setuptype, b_updc, b_upddb, b_updseq, false, false); }
            finally { job.Dispose(); }
        }

        /// <summary>
        /// Never reassigned in this class, so btnupd_Click always takes the BackgroundWorker path.
        /// </summary>
        bool b_usebk = true;
        /// <summary>
        /// Set by btnconnect_Click from CheckNewDB: false when it returns "OK", true for any other
        /// result.
        /// </summary>
        bool b_newdb = false;
        /// <summary>
        /// Written on the worker thread by bgw_DoWork and read only after ShowDialog returns.
        /// </summary>
        bool b_updated = false;

        public cISYDravoRiaDBUpdateForm():
            this("Update")
        {
        }

        /// <summary>
        /// Only "Update" builds the controls; any other s_type leaves a form with just the ribbon.
        /// The size set afterwards replaces the 1000x800 client size from ViewUpdateForm, so the
        /// window opens at 450 by 250.
        /// </summary>
        public cISYDravoRiaDBUpdateForm(string s_type)
            : base()
        {
            InitializeRibbonForm("DBUpdate");

            if (s_type == "Update")
            {
                ViewUpdateForm();
            }
            
            AddRibbon();
            this.Size = new Size(450, 250);
        }

        private void ViewUpdateForm()
        {
            this.SuspendLayout();

            pan = new cJTPanelControl();
            pan.Dock = System.Windows.Forms.DockStyle.Fill;

            cJTLabel l_lab1 = new cJTLabel();
            l_lab1.Location = new System.Drawing.Point(10, 30);
            l_lab1.Size = new System.Drawing.Size(130, 30);
            l_lab1.Text = cJTApplicationText.GetJTText("LabelSystemUser") + ":";
            pan.Controls.Add(l_lab1);
            l_lab1 = null;

            dbuser = new TextEdit();
            dbuser.Location = new System.Drawing.Point(150, 30);
            dbuser.Size = new System.Drawing.Size(250, 30);
            // When cStartData.DBOwner is known, the user field is filled in upper case and locked,
            // so the connect step can only target that owner.
            if (cStartData.DBOwner != null && cStartData.DBOwner.Length > 0)
            {
                dbuser.EditValue = cStartData.DBOwner.ToUpper();
                dbuser.Properties.ReadOnly = true;
            }
            pan.Controls.Add(dbuser);
            
            cJTLabel l_lab2 = new cJTLabel();
            l_lab2.Location = new System.Drawing.Point(10, 60);
            l_lab2.Size = new System.Drawing.Size(130, 30);
            l_lab2.Text = cJTApplicationText.GetJTText("LabelPassword") + ":";
            pan.Controls.Add(l_lab2);

            dbpass = new TextEdit();
            dbpass.Location = new System.Drawing.Point(150, 60);
            dbpass.Size = new System.Drawing.Size(250, 30);
            dbpass.Properties.PasswordChar = '*';
            pan.Controls.Add(dbpass);

            cJTLabel l_lab3 = new cJTLabel();
            l_lab3.Location = new System.Drawing.Point(10, 90);
            l_lab3.Size = new System.Drawing.Size(130, 30);
            l_lab3.Text = cJTApplicationText.GetJTText("LabelDatabase") + ":";
            pan.Controls.Add(l_lab3);

            db = new TextEdit();
            db.Location = new System.Drawing.Point(150, 90);
            db.Size = new System.Drawing.Size(250, 30);
            pan.Controls.Add(db);

            // For MSAccess the password row is hidden and given a non-empty value, so the
            // three-field check in btnconnect_Click passes without input. The database name comes
            // from cStartData.JTDBName.
            if (cStartData.DBProvider == "MSAccess")
            {
                l_lab2.Visible = false;
                dbpass.Visible = false;
                dbpass.EditValue = "Dummy";
                db.EditValue = cStartData.JTDBName;
            }

            btnconnect = new SimpleButton();
            btnconnect.Location = new System.Drawing.Point(150, 120);
            btnconnect.Size = new System.Drawing.Size(250, 22);
            btnconnect.Text = cJTApplicationText.GetJTText("BtnConnect");
            btnconnect.Click += new System.EventHandler(this.btnconnect_Click);
            pan.Controls.Add(btnconnect);

            this.Controls.Add(pan);
            this.ClientSize = new System.Drawing.Size(1000, 800);

            this.Name = "cISYDravoRiaDBUpdateForm";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Checks the input, opens upd, then lays out the second stage of the form; the connect
        /// button is hidden on success, so this stage is normally built once. Layout follows
        /// i_ypos. For an existing database it starts at 150 and grows by 30 per checkbox: with all
        /// three, the update button sits at 240, the other controls at 270, 300 and 330, and the
        /// height becomes 450. Without checkboxes the height becomes 360. For a new database i_ypos
        /// is 270, giving a height of 390.
        /// </summary>
        void btnconnect_Click(object sender, System.EventArgs e)
        {
            bool b_usebackupshare = true;
            // Only for one Windows account: the Oracle v$instance view is read. If both host and
            // instance match the listed names, the flag is cleared and the create/update button is
            // left out further down. Any failure of the query is swallowed and the flag stays
            // true.
            if (System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToLower().Contains("fendarenad"))
            {
                try
                {
                    System.Data.DataTable dt = JTLib.HelpClasses.GetDataTable("select * from  v$instance");
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        if ((dt.Rows[0]["host_name"].ToString().ToUpper() == "DEVDBSERVER.EXAMPLE")
                            && (dt.Rows[0]["instance_name"].ToString().ToUpper() == "ISYJOBT"
                            || dt.Rows[0]["instance_name"].ToString().ToUpper() == "ISYJT"))
                        {
                            b_usebackupshare = false; //Skal ikke gjennomføre backup på deling på server currently used as Evn:VisningProd
                        }
                    }
                }
                catch
                {
                }
            }

            // All three fields must be non-empty; otherwise only MISSINGDATA is shown and upd is
            // left unchanged.
            if (dbuser.EditValue != null
                && dbuser.EditValue.ToString().Length > 0
                && dbpass.EditValue != null
                && dbpass.EditValue.ToString().Length > 0
                && db.EditValue != null
                && db.EditValue.ToString().Length > 0)
            {
                upd = new cJTDBUpdate(dbuser.EditValue.ToString().ToUpper(), dbpass.EditValue.ToString(), db.EditValue.ToString());

                int i_ypos = 0;
                // DBStatus must be "OK" and the owner check must pass before any new control is
                // added.
                if(upd.DBStatus == "OK")
                {
                    if (upd.CheckValidDBOwner(dbuser.EditValue.ToString()))
                    {
                        cJTLabel l_lab1;

                        // A CheckNewDB result of "OK" means an existing database; any other result
                        // takes the new-database branch.
                        if (upd.CheckNewDB() == "OK")
                        {
                            b_newdb = false;

                            if (btnconnect.Visible)
                            {
                                btnconnect.Visible = false;
                            }

                            i_ypos = 150;
                            if (System.Security.Principal.WindowsIdentity.GetCurrent().Name.ToLower().Contains("bs.milalio") && cStartData.JTOSUser.ToUpper() == "DEVUSER")
                            {
                                // Each checkbox is guarded by a null check so it is only added
                                // once, and each starts checked.
                                if (upd_config == null)
                                {
                                    l_lab1 = new cJTLabel();
                                    l_lab1.Location = new System.Drawing.Point(200, i_ypos);
                                    l_lab1.Text = cJTApplicationText.GetJTText("LabelUpdateConfDesc") + ":";
                                    l_lab1.Width = 300;
                                    pan.Controls.Add(l_lab1);
                                    l_lab1 = null;

                                    upd_config = new CheckEdit();
                                    upd_config.Text = "";
                                    upd_config.Location = new System.Drawing.Point(150, i_ypos);
                                    upd_config.Checked = true;
                                    pan.Controls.Add(upd_config);
                                    i_ypos += 30;
                                }

                                if (upd_db == null)
                                {
                                    l_lab1 = new cJTLabel();
                                    l_lab1.Location = new System.Drawing.Point(200, i_ypos);
                                    l_lab1.Text = cJTApplicationText.GetJTText("LabelUpdateDBDesc") + ":";
                                    l_lab1.Width = 300;
                                    pan.Controls.Add(l_lab1);
                                    l_lab1 = null;

                                    upd_db = new CheckEdit();
                                    upd_db.Text = "";
                                    upd_db.Location = new System.Drawing.Point(150, i_ypos);
                                    upd_db.Checked = true;
                                    pan.Controls.Add(upd_db);
                                    i_ypos += 30;
                                }

                                if (upd_seq == null)
                                {
                                    l_lab1 = new cJTLabel();
                                    l_lab1.Location = new System.Drawing.Point(200, i_ypos);
                                    l_lab1.Text = cJTApplicationText.GetJTText("LabelUpdSeqDBDesc") + ":";
                                    l_lab1.Width = 300;
                                    pan.Controls.Add(l_lab1);
                                    l_lab1 = null;

                                    upd_seq = new CheckEdit();
                                    upd_seq.Text = "";
                                    upd_seq.Location = new System.Drawing.Point(150, i_ypos);
                                    upd_seq.Checked = true;
                                    pan.Controls.Add(upd_seq);
                                    i_ypos += 30;
                                }
                            }
                        }
                        else
                        {
                            b_newdb = true;
                            // The customer fields are only created while all of them are still
                            // null.
                            if (kundenr == null && lisensid == null && kundenavn == null)
                            {
                                btnconnect.Visible = false;

                                l_lab1 = new cJTLabel();
                                l_lab1.Location = new System.Drawing.Point(10, 120);
                                l_lab1.Size = new System.Drawing.Size(130, 30);
                                l_lab1.Text = cJTApplicationText.GetJTText("LabelCustNo") + ":";
                                pan.Controls.Add(l_lab1);
                                l_lab1 = null;

                                kundenr = new TextEdit();
                                kundenr.Location = new System.Drawing.Point(150, 120);
                                kundenr.Size = new System.Drawing.Size(250, 30);
                                pan.Controls.Add(kundenr);

                                l_lab1 = new cJTLabel();
                                l_lab1.Location = new System.Drawing.Point(10, 150);
                                l_lab1.Size = new System.Drawing.Size(130, 30);
                                l_lab1.Text = cJTApplicationText.GetJTText("LabelLicense") + ":";
                                pan.Controls.Add(l_lab1);
                                l_lab1 = null;

                                lisensid = new TextEdit();
                                lisensid.Location = new System.Drawing.Point(150, 150);
                                lisensid.Size = new System.Drawing.Size(250, 30);
                                pan.Controls.Add(lisensid);

                                l_lab1 = new cJTLabel();
                                l_lab1.Location = new System.Drawing.Point(10, 180);
                                l_lab1.Size = new System.Drawing.Size(130, 30);
                                l_lab1.Text = cJTApplicationText.GetJTText("LabelAntLis") + ":";
                                pan.Controls.Add(l_lab1);
                                l_lab1 = null;

                                antlis = new TextEdit();
                                antlis.Location = new System.Drawing.Point(150, 180);
                                antlis.Size = new System.Drawing.Size(250, 30);
                                pan.Controls.Add(antlis);

                                l_lab1 = new cJTLabel();
                                l_lab1.Location = new System.Drawing.Point(10, 210);
                                l_lab1.Size = new System.Drawing.Size(130, 30);
                                l_lab1.Text = cJTApplicationText.GetJTText("LabelOrgName") + ":";
                                pan.Controls.Add(l_lab1);
                                l_lab1 = null;

                                kundenavn = new TextEdit();
                                kundenavn.Location = new System.Drawing.Point(150, 210);
                                kundenavn.Size = new System.Drawing.Size(250, 30);
                                pan.Controls.Add(kundenavn);
                                i_ypos = 270;
                            }
                        }
                        // The create/update button is skipped when the check at the top cleared
                        // b_usebackupshare. Its text follows b_newdb, and both texts lead to
                        // btnupd_Click.
                        if (b_usebackupshare)
                        {
                            SimpleButton btnbk = new SimpleButton();
                            btnbk.Location = new System.Drawing.Point(150, i_ypos);
                            btnbk.Size = new System.Drawing.Size(250, 22);
                            if (b_newdb)
                            {
                                btnbk.Text = cJTApplicationText.GetJTText("BtnCreateDB");
                            }
                            else
                            {
                                btnbk.Text = cJTApplicationText.GetJTText("BtnUpdateDB");
                            }
                            btnbk.Click += new System.EventHandler(this.btnupd_Click);
                            pan.Controls.Add(btnbk);
                        }

                        // Only an existing database gets the write-definition button, the file
                        // path prefilled with cStartData.JTTempPath, and the compare button.
                        if (!b_newdb)
                        {
                            SimpleButton btngetscript = new SimpleButton();
                            btngetscript.Location = new System.Drawing.Point(150, i_ypos + 30);
                            btngetscript.Size = new System.Drawing.Size(250, 22);
                            btngetscript.Text = cJTApplicationText.GetJTText("BtnWriteDef");
                            btngetscript.Click += new System.EventHandler(this.btn_Click);
                            pan.Controls.Add(btngetscript);

                            cJTLabel l_lab2 = new cJTLabel();
                            l_lab2.Location = new System.Drawing.Point(10, i_ypos + 60);
                            l_lab2.Size = new System.Drawing.Size(130, 30);
                            l_lab2.Text = cJTApplicationText.GetJTText("LabelFileName");
                            pan.Controls.Add(l_lab2);
                            l_lab2 = null;

                            filename = new TextEdit();
                            filename.Location = new System.Drawing.Point(150, i_ypos + 60);
                            filename.Size = new System.Drawing.Size(250, 30);
                            filename.EditValue = cStartData.JTTempPath;
                            pan.Controls.Add(filename);

                            SimpleButton btnchk = new SimpleButton();
                            btnchk.Location = new System.Drawing.Point(150, i_ypos + 90);
                            btnchk.Size = new System.Drawing.Size(250, 22);
                            btnchk.Text = cJTApplicationText.GetJTText("BtnCheckDB");
                            btnchk.Click += new System.EventHandler(this.btnchk_Click);
                            pan.Controls.Add(btnchk);

                            this.Height = i_ypos + 210;
                        }
                        else
                        {
                            this.Height = i_ypos + 120;
                        }
                    }
                    else
                    {
                        // upd is disposed and set to null, so later handlers treat the form as not
                        // connected.
                        upd.Dispose();
                        upd = null;
                        MessageBox.Show(cJTApplicationText.GetJTText("NOTVALIDSYSPWD"));  //Not valid System password
                    }
                }
                else
                {
                    upd.Dispose();
                    upd = null;
                    MessageBox.Show(cJTApplicationText.GetJTText("NOTSYSTEMOWNER")); //Not SystemOwner
                }
            }
            else
            {
                MessageBox.Show(cJTApplicationText.GetJTText("MISSINGDATA"));  //Missing data
            }
        }

        /// <summary>
        /// Only reports "Error" when upd is null; with a connection it does nothing.
        /// </summary>
        void btnruncode_Click(object sender, System.EventArgs e)
        {
            if (upd != null)
            {
            }
            else
            {
                MessageBox.Show("Error");
            }
        }

        void btnchk_Click(object sender, System.EventArgs e)
        {
            // Needs a connection from btnconnect_Click; without one, only a plain error box
            // appears.
            if (upd != null)
            {
                upd.CompareDatabases();
            }
            else
            {
                MessageBox.Show("Error");
            }
        }
        
        /// <summary>
        /// RunWorkerAsync is called before waitform is assigned, yet bgw_RunWorkerCompleted never
        /// sees it null. The worker was started on the UI thread, so its completion event is posted
        /// back to that thread and runs only when ShowDialog's message loop pumps it, after
        /// waitform is set. ShowDialog blocks until that close. The form disposes upd and closes
        /// only when b_updated is true. Otherwise it stays open with upd still connected, so the
        /// user can try again.
        /// </summary>
        void btnupd_Click(object sender, System.EventArgs e)
        {
            if (b_usebk)
            {
                b_updated = false;
                BackgroundWorker backgroundWorker1 = new BackgroundWorker();
                backgroundWorker1.DoWork += new DoWorkEventHandler(bgw_DoWork);
                backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
                backgroundWorker1.RunWorkerAsync();

                waitform = new WaitInstall("Installing ISY DravoRia database");
                waitform.ShowDialog();
                if (b_updated)
                {
                    cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetJTText("DBUPDATED"));
                    upd.Dispose();
                    this.Close();
                }
            }
            else
            {
                // The synchronous path handles the outcome the same way, only without the wait
                // dialog.
                if (RunUpdate())
                {
                    cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetJTText("DBUPDATED"));
                    upd.Dispose();
                    this.Close();
                }
            }
        }

        void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            waitform.Close();
        }

        void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread; the result is stored for btnupd_Click to read after
            // the dialog closes.
            b_updated = RunUpdate();
        }

        /// <summary>
        /// Returns true only when RunJob reports "OK". A non-"OK" result becomes cDBException and
        /// is shown through JTMessage, and any other exception shows its Message. Both leave the
        /// result false, and so does a missing upd, which shows CONNECTDB.
        /// </summary>
        private bool RunUpdate()
        {
            bool b_retval = false;

            try
            {
                if (upd != null)
                {
                    if (!b_newdb)
                    {
                        // Options default to true wherever a checkbox was never created, so
                        // without checkboxes config, database and sequence updates all run.
                        bool b_config = true;
                        bool b_db = true;
                        bool b_seq = true;

                        if (upd_config != null)
                        {
                            b_config = upd_config.Checked;
                        }
                        if (upd_db != null)
                        {
                            b_db = upd_db.Checked;
                        }
                        if (upd_seq != null)
                        {
                            b_seq = upd_seq.Checked;
                        }

                        // The existing-database call passes no customer data and no setup type.
                        string s_retval = RunJob(false, null, null, null, null, null, b_config, b_db, b_seq);

                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }
                    }
                    else
                    {
                        // All four customer fields must exist and be non-empty. If any is missing,
                        // MISSINGDATA is shown and false is returned directly, without an
                        // exception.
                        if (kundenr != null && kundenr.EditValue != null && kundenr.EditValue.ToString().Length > 0
                             && lisensid != null && lisensid.EditValue != null && lisensid.EditValue.ToString().Length > 0
                             && antlis != null && antlis.EditValue != null && antlis.EditValue.ToString().Length > 0
                             && kundenavn != null && kundenavn.EditValue != null && kundenavn.EditValue.ToString().Length > 0)
                        {
                            // A new database is created with setup type "STD", config and database
                            // updates on, and sequence update off.
                            string s_retval = RunJob(true, kundenr.EditValue.ToString(), lisensid.EditValue.ToString(), antlis.EditValue.ToString(), kundenavn.EditValue.ToString(), "STD", true, true, false);

                            if (s_retval != "OK")
                            {
                                throw new cDBException(s_retval);
                            }
                        }
                        else
                        {
                            MessageBox.Show(cJTApplicationText.GetJTText("MISSINGDATA"));
                            return false;
                        }
                    }
                    b_retval = true;
                }
                else
                {
                    MessageBox.Show(cJTApplicationText.GetJTText("CONNECTDB"));
                }
            }
            catch (cDBException he)
            {
                cUserMessage.ShowMessage(he.JTMessage);
            }
            catch (Exception x)
            {
                cUserMessage.ShowMessage(x.Message);
            }

            return b_retval;
        }

        /// <summary>
        /// Writes the definition of the connected database to the path in filename; an empty path
        /// shows PATHMISSING instead.
        /// </summary>
        private void btn_Click(object sender, System.EventArgs e)
        {
            if (upd != null)
            {
                if (filename.EditValue.ToString().Length > 0)
                {
                    upd.WriteDBDefToXML(filename.EditValue.ToString());
                    cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetJTText("DBDEFTOFILECOMPLETE"));
                }
                else
                {
                    MessageBox.Show(cJTApplicationText.GetJTText("PATHMISSING"));
                }
            }
            else
            {
                MessageBox.Show(cJTApplicationText.GetJTText("CONNECTDB"));
            }
        }

        /// <summary>
        /// Disposes upd when it is set, before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (upd != null)
            {
                upd.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
