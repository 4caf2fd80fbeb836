/*
 * Maintains database jobs from a form whose detail panel holds a job grid plus read-only text and
 * date edits showing live job information. The constructor loads a new or existing record and then
 * builds the panel, where SetDetPanel caches controls by name and hooks the grid's row-change and
 * button events. Moving through the grid pulls the selected row's job info through cDBJobs into
 * the edits. The grid's buttons run, start or stop jobs and then refresh the edits. Save posts
 * grid and binding edits before saving inside a transaction on the shared form connection.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Controls;
using JTLib;
using JTDBConn;
using WELDEBEX;
using JTUserMessage;
using QuadaNix;


namespace SeldaNex
{
    /// <summary>
    /// Klass for vedlikehold av databasesjobber
    /// </summary>
    public class cDBJobsForm : cForm
    {
        /// <summary>
        /// Set only if the panel holds a list grid named DBJOBS; its button and row-change events
        /// drive every job action.
        /// </summary>
        private cJTDetailGridControl grid_jobs;
        /// <summary>
        /// These text and date edits are found by control name in SetDetPanel and made read-only.
        /// Any that the panel does not contain stays null, which is why SetAllEdits and
        /// CleanAllEdits test each one before use.
        /// </summary>
        private cJTTextEdit txt_failures;
        private cJTTextEdit txt_next_sec;
        private cJTTextEdit txt_log_user;
        private cJTTextEdit txt_last_sec;
        private cJTTextEdit txt_interval;
        private cJTTextEdit txt_job;
        private cJTTextEdit txt_what;
        private cJTDateEdit date_last_date;
        private cJTDateEdit date_next_date;

        /// <summary>
        /// Konstruktør
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="jtnode"></param>
        /// <param name="s_cat"></param>
        /// <param name="s_event"></param>
        public cDBJobsForm(cDBConn conn, cNodeType jtnode, String s_cat, String s_event)
            : base(conn, jtnode, s_cat, s_event)
        {
            try
            {
                // The first three characters of the event pick the load path. An event shorter
                // than three characters makes Substring throw, and that lands in the general
                // catch, which shows the message and disposes the form. Any other prefix loads
                // nothing but still builds the panel.
                s_db_event = s_event;
                /*
                 * Kalle aktuell hoveddatametode.
                 */
                if (s_db_event.Substring(0, 3) == "New")
                {
                    //Ny post
                    NewData(FormCategory, FormObjectID);
                }
                else if (s_db_event.Substring(0, 3) == "Get")
                {
                    //Eksisterende post
                    if (FormObjectID != null && FormObjectID.Length > 0)
                    {
                        // An existing record needs a non-empty object id and a successful load;
                        // both failures raise the same DataNotFound marker, which the catch below
                        // turns into a silent dispose.
                        if (!GetData("KODER"))
                        {
                            throw new Exception("DataNotFound");
                        }
                    }
                    else
                    {
                        throw new Exception("DataNotFound");
                    }
                }

                if (!SetDetPanel())
                {
                    this.Dispose();
                }
            }
            catch (cDBException db)
            {
                // Database errors only show their message here; the form is not disposed on this
                // path.
                cUserMessage.ShowMessage(db.JTMessage);
            }
            catch (Exception exc)
            {
                // Known marker messages close the form without a message box; FileNotFound also
                // rolls back the form connection first. Any other message is shown before
                // disposing.
                if (exc.Message == "FileNotFound")
                {
                    formactiveconn.Rollback();
                    this.Dispose();
                }
                else if (exc.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (exc.Message == "NoPrivilegies")
                {
                    this.Dispose();
                }
                else if (exc.Message == "NotValidEvent")
                {
                    this.Dispose();
                }
                else
                {
                    cUserMessage.ShowMessage(exc.Message);
                    this.Dispose();
                }
            }
        }

		/// <summary>
        /// Sette opp detaljpanelet
		/// </summary>
        protected override bool SetDetPanel()
        {
            // The base call creates pan_detpanel. All lookups below only run if it reports
            // success.
            Boolean b_ret = base.SetDetPanel();

            if (b_ret)
            {
                base.Controls.Add(pan_detpanel);

                // Each control is matched on its Name; if two share a name, the later one in the
                // list is the one cached.
                if (pan_detpanel.TextControlsVal != null)
                {
                    for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                    {
                        if (((Control)pan_detpanel.TextControlsVal[i]).Name == "FAILURES")
                        {
                            txt_failures = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                            txt_failures.Properties.ReadOnly = true;
                        }
                        if (((Control)pan_detpanel.TextControlsVal[i]).Name == "NEXT_SEC")
                        {
                            txt_next_sec = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                            txt_next_sec.Properties.ReadOnly = true;
                        }
                        if (((Control)pan_detpanel.TextControlsVal[i]).Name == "LOG_USER")
                        {
                            txt_log_user = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                            txt_log_user.Properties.ReadOnly = true;
                        }
                        if (((Control)pan_detpanel.TextControlsVal[i]).Name == "LAST_SEC")
                        {
                            txt_last_sec = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                            txt_last_sec.Properties.ReadOnly = true;
                        }
                        if (((Control)pan_detpanel.TextControlsVal[i]).Name == "INTERVAL")
                        {
                            txt_interval = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                            txt_interval.Properties.ReadOnly = true;
                        }
                        if (((Control)pan_detpanel.TextControlsVal[i]).Name == "JOB")
                        {
                            txt_job = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                            txt_job.Properties.ReadOnly = true;
                        }
                        if (((Control)pan_detpanel.TextControlsVal[i]).Name == "WHAT")
                        {
                            txt_what = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                            txt_what.Properties.ReadOnly = true;
                        }
                    }
                }
                if (pan_detpanel.DateEdits != null)
                {
                    for (int i = 0; i < pan_detpanel.DateEdits.Count; i++)
                    {
                        if (((Control)pan_detpanel.DateEdits[i]).Name == "LAST_DATE")
                        {
                            date_last_date = (cJTDateEdit)pan_detpanel.DateEdits[i];
                            date_last_date.Properties.ReadOnly = true;
                        }
                        if (((Control)pan_detpanel.DateEdits[i]).Name == "NEXT_DATE")
                        {
                            date_next_date = (cJTDateEdit)pan_detpanel.DateEdits[i];
                            date_next_date.Properties.ReadOnly = true;
                        }
                    }
                }
                if (pan_detpanel.ListGrids != null)
                {
                    for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        if (((Control)pan_detpanel.ListGrids[i]).Name == "DBJOBS")
                        {
                            grid_jobs = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            // Wiring the events here means the handlers exist only once the DBJOBS
                            // grid has been found, so grid_jobs is non-null whenever they run.
                            grid_jobs.jtbuttoneditclicked += new EventHandler(grid_jobs_jtbuttoneditclicked);
                            grid_jobs.jtgridrowchanged += new EventHandler(grid_jobs_jtgridrowchanged);
                        }
                    }
                }

            }

            // SetFields runs in Get mode whether or not the base setup succeeded.
            if (s_formmode == "Get")
            {
                SetFields();
            }

            return b_ret;
        }

        private void grid_jobs_jtgridrowchanged(object sender, EventArgs e)
        {
            try
            {
                // Reads the focused row and looks up that job's current state by its db_jobb
                // value; the result table feeds SetAllEdits.
                int i_row_handle = ((ColumnView)grid_jobs.MainView).FocusedRowHandle;
                DataRow dr_tmp = ((ColumnView)grid_jobs.MainView).GetDataRow(i_row_handle);

                if (dr_tmp != null)
                {
                    String s_dbjobid = dr_tmp["db_jobb"].ToString();
                    DataTable dbjobs = cDBJobs.GetDBJobInfo(formactiveconn, s_dbjobid);

                    SetAllEdits(dbjobs);
                }
                else
                {
                    // With no focused data row, an empty table makes SetAllEdits fall through to
                    // CleanAllEdits, blanking every edit.
                    SetAllEdits(new DataTable());
                }
            }
            catch
            {
            }
        }

        private void SetAllEdits(DataTable dt)
        {
            try
            {
                // Only the first row of the job info is shown; columns are read by fixed
                // lower-case names, and a missing column throws into the empty catch, leaving
                // later edits unchanged.
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];

                    if (txt_failures != null)
                    {
                        txt_failures.EditValue = dr["failures"];
                    }
                    if (txt_next_sec != null)
                    {
                        txt_next_sec.EditValue = dr["next_sec"];
                    }
                    if (txt_log_user != null)
                    {
                        txt_log_user.EditValue = dr["log_user"];
                    }
                    if (txt_last_sec != null)
                    {
                        txt_last_sec.EditValue = dr["last_sec"];
                    }
                    if (txt_interval != null)
                    {
                        txt_interval.EditValue = dr["interval"];
                    }
                    if (txt_job != null)
                    {
                        txt_job.EditValue = dr["job"];
                    }
                    if (txt_what != null)
                    {
                        txt_what.EditValue = dr["what"];
                    }
                    if (date_last_date != null)
                    {
                        date_last_date.EditValue = dr["last_date"];
                    }
                    if (date_next_date != null)
                    {
                        date_next_date.EditValue = dr["next_date"];
                    }
                }
                else
                {
                    // An empty result means no job info, so the edits are cleared rather than
                    // keeping the previous row's values.
                    CleanAllEdits();
                }
            }
            catch
            {
            }
        }

        private void CleanAllEdits()
        {
            try
            {
                if (txt_failures != null)
                {
                    txt_failures.EditValue = null;
                }
                if (txt_next_sec != null)
                {
                    txt_next_sec.EditValue = null;
                }
                if (txt_log_user != null)
                {
                    txt_log_user.EditValue = null;
                }
                if (txt_last_sec != null)
                {
                    txt_last_sec.EditValue = null;
                }
                if (txt_interval != null)
                {
                    txt_interval.EditValue = null;
                }
                if (txt_job != null)
                {
                    txt_job.EditValue = null;
                }
                if (txt_what != null)
                {
                    txt_what.EditValue = null;
                }
                if (date_last_date != null)
                {
                    date_last_date.EditValue = null;
                }
                if (date_next_date != null)
                {
                    date_next_date.EditValue = null;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// The clicked button's Tag carries a cControl whose ControlValidate string selects the
        /// action. Buttons without a Tag do nothing and do not refresh the edits.
        /// </summary>
        private void grid_jobs_jtbuttoneditclicked(object sender, EventArgs e)
        {
            try
            {
                if (((ButtonPressedEventArgs)e).Button.Tag != null)
                {
                    cControl col = (cControl)((ButtonPressedEventArgs)e).Button.Tag;
                    if (col.ControlValidate == "RunCommand")
                    {
                        int i_row_handle = ((ColumnView)grid_jobs.MainView).FocusedRowHandle;
                        DataRow dr_tmp = ((ColumnView)grid_jobs.MainView).GetDataRow(i_row_handle);
                        String s_typedatyp = dr_tmp["jobbtype"].ToString();

                        // Only rows of job type M can be run directly. The kommando text goes to
                        // RunJob, and any result other than OK is raised as a database error and
                        // shown by the catch below.
                        if (s_typedatyp == "M")
                        {
                            String s_exec = dr_tmp["kommando"].ToString();

                            String s_ret = cDBJobs.RunJob(formactiveconn, s_exec);

                            if (s_ret != "OK")
                            {
                                throw new cDBException(s_ret);
                            }
                        }
                        else
                        {
                            throw new Exception(cJTApplicationText.GetUserMessage("CANONLYRUNMANUALJOBS"));
                        }
                    }
                    else if (col.ControlValidate == "StartDBJob")
                    {
                        int i_row_handle = ((ColumnView)grid_jobs.MainView).FocusedRowHandle;
                        DataRow dr_tmp = ((ColumnView)grid_jobs.MainView).GetDataRow(i_row_handle);
                        String s_typedatyp = dr_tmp["jobbtype"].ToString();

                        // Only type A jobs can be started.
                        if (s_typedatyp == "A")
                        {
                            // A row whose job id is still running on the database is left as it is.
                            if (dr_tmp["db_jobb"] != DBNull.Value && cDBJobs.GetDBJobInfo(formactiveconn, dr_tmp["db_jobb"].ToString()).Rows.Count > 0)
                            {
                                return;
                            }
                            String s_status = dr_tmp["status"].ToString();
                            String s_next_date = "";
                            String s_interval = "";
                            String s_exec = dr_tmp["kommando"].ToString();

                            try
                            {
                                // A DBNull neste_tid makes the cast throw, and the empty catch
                                // leaves both s_next_date and s_interval as empty strings. For
                                // example, a row with no next time skips StartJob and reports
                                // NOTNEXTDATE.
                                DateTime dt_date = (DateTime)dr_tmp["neste_tid"];
                                s_next_date = ((cDBJobs)dbval_object).DateToString(dt_date);
                                s_interval = dr_tmp["intervall"].ToString();
                            }
                            catch { }

                            if (s_next_date.Length > 0)
                            {
                                Int32 i_dbjobid = -1;
                                // StartJob returns the new database job id through the ref
                                // argument; -1 is only its starting value.
                                String s_ret = cDBJobs.StartJob(formactiveconn, ref i_dbjobid, s_exec, s_next_date, s_interval);

                                if (s_ret != "OK")
                                {
                                    throw new cDBException(s_ret);
                                }
                                else
                                {
                                    // After a successful start the row records the new job id and
                                    // status Startet. dbval_object.Save writes this directly,
                                    // without the BeginTransaction used in Save.
                                    dr_tmp["db_jobb"] = i_dbjobid;
                                    dr_tmp["status"] = "Startet";

                                    dbval_object.Save();
                                }
                            }
                            else
                            {
                                throw new Exception(cJTApplicationText.GetUserMessage("NOTNEXTDATE"));
                            }
                        }
                        else
                        {
                            throw new Exception(cJTApplicationText.GetUserMessage("CANONLYSTARTAUTJOBS"));
                        }
                    }
                    else if (col.ControlValidate == "StopDBJob")
                    {
                        int i_row_handle = ((ColumnView)grid_jobs.MainView).FocusedRowHandle;
                        DataRow dr_tmp = ((ColumnView)grid_jobs.MainView).GetDataRow(i_row_handle);
                        String s_typedatyp = dr_tmp["jobbtype"].ToString();

                        if (s_typedatyp == "A")
                        {
                            // Convert.ToInt32 throws on a DBNull db_jobb, so stopping a row that
                            // never started ends in the general catch with that exception's
                            // message.
                            Int32 i_dbjobid = Convert.ToInt32(dr_tmp["db_jobb"]);

                            DataTable dbjobs = cDBJobs.GetDBJobInfo(formactiveconn, i_dbjobid.ToString());

                            if (dbjobs.Rows.Count > 0)
                            {
                                // Only the user who owns the job, compared case-insensitively with
                                // the current user, may stop it. For other users OTHERUSERDBJOB is
                                // shown.
                                if (dbjobs.Rows[0]["log_user"].ToString().ToUpper() == cStartData.JTUser.ToUpper())
                                {
                                    String s_ret = cDBJobs.StopJob(formactiveconn, i_dbjobid);

                                    if (s_ret != "OK")
                                    {
                                        throw new cDBException(s_ret);
                                    }
                                    else
                                    {
                                        // On a successful stop the row's job id is cleared and its
                                        // status set to Stoppet, then saved directly as in the
                                        // start branch.
                                        dr_tmp["db_jobb"] = DBNull.Value;
                                        dr_tmp["status"] = "Stoppet";

                                        dbval_object.Save();
                                    }
                                }
                                else
                                {
                                    throw new Exception(cJTApplicationText.GetUserMessage("OTHERUSERDBJOB"));
                                }
                            }
                            else
                            {
                                throw new Exception(cJTApplicationText.GetUserMessage("DBJOBNOTSTARTED"));
                            }
                        }
                        else
                        {
                            // Non-automatic rows reuse the CANONLYSTARTAUTJOBS message for stop as
                            // well.
                            throw new Exception(cJTApplicationText.GetUserMessage("CANONLYSTARTAUTJOBS"));
                        }
                    }

                    // Reached after any successful action, and after a Tag with an unrecognised
                    // ControlValidate. It reloads the focused row's job info so the edits reflect
                    // the new state.
                    grid_jobs_jtgridrowchanged(this, new EventArgs());
                }
            }
            catch (cDBException db)
            {
                cUserMessage.ShowMessage(db.JTMessage);
            }
            catch(Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Sette tilganger
        /// </summary>
        private void SetFields()
        {
            // Users other than the database owner, compared case-insensitively, get a read-only
            // job grid. This assumes grid_jobs was found in SetDetPanel.
            if (cStartData.JTUser.ToUpper() != cStartData.DBOwner.ToUpper())
            {
                grid_jobs.SetReadOnly();
            }
        }

        /// <summary>
        /// Legge inn / oppdatere informasjon i tabellene
        /// </summary>
        /// <returns>true = OK, false= Feil i en eller annen form</returns>
        public override Boolean Save()
        {
            Boolean b_retur = true;
            String s_ret = "OK";
            Boolean b_intrans = false;

            try
            {
                // Requires update privilege on koder. The transaction is opened only here, and
                // b_intrans records it so the general catch rolls back only a transaction that was
                // actually begun.
                if (cStartData.CheckUpdatePriv("koder"))
                {
                    formactiveconn.BeginTransaction();
                    b_intrans = true;
                    // PostData must run before dbval_object.Save so that pending grid and binding
                    // edits are in FormDataSet when it is written.
                    PostData();
                    s_ret = dbval_object.Save();
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    b_retur = false;
                }

                if (s_ret != "OK")
                {
                    formactiveconn.Rollback();
                    b_retur = false;
                    cUserMessage.ShowMessage(s_ret);
                }
                else
                {
                    formactiveconn.Commit();
                    b_intrans = false;
                    // After a commit the edits are reloaded from the database for the focused row.
                    grid_jobs_jtgridrowchanged(this, new EventArgs());
                }
            }
            catch (cDBException db)
            {
                // A database error rolls back whether or not a transaction was opened, unlike the
                // general catch below.
                formactiveconn.Rollback();
                b_retur = false;
                cUserMessage.ShowMessage(db.JTMessage);
            }
            catch (Exception exc)
            {
                if (b_intrans)
                {
                    formactiveconn.Rollback();
                }
                b_retur = false;
                cUserMessage.ExceptionHandling(exc);
            }

            return b_retur;
        }

        /// <summary>
        /// Fikse postingen
        /// </summary>
        private void PostData()
        {
            String s_tablename;

            // Flushes uncommitted edits held in each list grid's editors into their data rows.
            for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
            {
                ((cJTDetailGridControl)pan_detpanel.ListGrids[i]).PostDataChanges();
            }

            for (int i = 0; i < FormDataSet.Tables.Count; i++)
            {
                // Ends the current edit on each table's binding manager so that values still held
                // by bound controls are pushed into the rows.
                s_tablename = FormDataSet.Tables[i].TableName.ToString();
                BindingContext[FormDataSet, s_tablename].EndCurrentEdit();
            }
        }
    }
}
