/*
 * Defines two forms built on the shared base form, each of which loads its data, then locates its
 * controls by Name in the detail panel the base class builds and attaches handlers to them. Both
 * constructors pick New or Get from the first three characters of the event string and then call
 * SetDetPanel. On exceptions with known messages, or on other general exceptions, they dispose the
 * form; on a DatabaseException they only show its message. cDBJobsForm lists database jobs and
 * fills read-only edits with live job information for the focused row. Grid buttons run manual
 * jobs and start or stop automatic ones, and Save writes the rows in a transaction.
 * cMaleDSchemaForm wires a nested button grid whose event column cannot be set to open a form
 * while a curve is chosen, or to open a curve while a form is chosen.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraReports.UI;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using FDVSQL;
using System.Data;
using FDVLib;
using FDVUserMessage;
using System.Collections;
using CommonLibraries.DatabaseManager;
using SeldaNex;


namespace QuadaNix
{
    /// <summary>
    /// Form for database job rows: a DBJOBS grid plus read-only text and date edits showing the job
    /// as the database currently reports it for the focused row.
    /// </summary>
    public class cDBJobsForm : cForm
    {
       #region private_components
       /// <summary>
       /// Assigned in SetDetPanel from the panel grid named DBJOBS; its focused row drives both the
       /// detail edits and the button actions.
       /// </summary>
       private QuadaNix.cJTDetailGridControl grid_jobs;

       //Textedits
       private SeldaNex.cJTTextEdit txt_failures;
       /// <summary>
       /// Each edit is found by Name in SetDetPanel and stays null if the panel has no control of
       /// that name, which is why SetAllEdits and CleanAllEdits check every one before use.
       /// </summary>
       private SeldaNex.cJTTextEdit txt_next_sec;
       private SeldaNex.cJTTextEdit txt_log_user;
       private SeldaNex.cJTTextEdit txt_last_sec;
       private SeldaNex.cJTTextEdit txt_interval;
       private SeldaNex.cJTTextEdit txt_job;
       private SeldaNex.cJTTextEdit txt_what;
       //Dateedits
       private QuadaNix.cJTDateEdit date_last_date;
       /// <summary>
       /// Like the text edits, filled from the job information table and never edited by the user.
       /// </summary>
       private QuadaNix.cJTDateEdit date_next_date;
        #endregion private_components
       
       #region public_components
       #endregion public_components

       /// <summary>
       /// Loads data for the requested event before building the panel, so SetDetPanel can rely on
       /// s_formmode and the loaded data set.
       /// </summary>
       public cDBJobsForm(DatabaseHandler conn,FDVSQL.cNodeType jtnode, string s_cat, string s_event)
           			: base(conn,jtnode, s_cat, s_event)                
       {
           				try
           				{
               				s_db_event = s_event;
               				// Substring(0,3) throws on an event shorter than three characters;
               				// that exception lands in the general catch below, which shows its
               				// message and disposes the form.
               				if (s_db_event.Substring(0,3) == "New")
               				{
                   				NewData(FormCategory, FormObjectID);
               				}
               				else if (s_db_event.Substring(0,3) == "Get")
               				{
                   				// Get mode needs a non-empty object id; without one the form goes
                   				// straight to the DataNotFound path.
                   				if (FormObjectID != null && FormObjectID.Length > 0)
                   				{ 
                       				// GetData returning false means no record was found for the
                       				// id, and the form is disposed through the catch below.
                       				if(!GetData("KODER"))
                                   {
                                       throw new System.Exception("DataNotFound");                          
                                   }
                   				}
                   				else
                   				{
                       				throw new System.Exception("DataNotFound");                          
                   				}
               				}

               				// A false result from SetDetPanel means the base panel could not be
               				// built, so the form is disposed without showing a message.
               				if(!SetDetPanel())
               				{
                   				this.Dispose();
               				}               
           				}
           				catch(DatabaseException dbe)
           				{
               				// Database errors are only reported here; the form is not disposed on
               				// this path.
               				cUserMessage.ShowMessage(dbe.DatabaseMessage);
           				}
           				catch(Exception e)
           				{
               				// Known failures are recognised by their exact message text, so a
               				// thrown message must match these strings character for character to
               				// get the silent-dispose behaviour.
               				if (e.Message == "FileNotFound")
               				{
                   				// Only FileNotFound rolls back the active connection before
                   				// disposing.
                   				formactiveconn.Rollback();
                   				this.Dispose();
               				}
               				else if (e.Message == "DataNotFound")
               				{    
                   				this.Dispose();
               				}
               				else if (e.Message == "NoPrivilegies")
               				{        
                   				this.Dispose();
               				}
               				else if (e.Message == "NotValidEvent")
               				{
                   				this.Dispose();
               				}
               				else
               				{
                   				// Any other message, including localized ones, is shown to the
                   				// user before the form is disposed.
                   				cUserMessage.ShowMessage(e.Message);
                   				this.Dispose();
               				}
           				}
       }

       #region protected_members
       /// <summary>
       /// Runs the base panel setup and, when it succeeds, makes the job fields read-only and hooks
       /// the job grid; the Get-mode field rules are applied whether or not the base setup
       /// succeeded.
       /// </summary>
       protected override bool SetDetPanel()
       {
           				bool b_ok2;
           				b_ok2 = base.SetDetPanel();

           				if (b_ok2)
           				{
               				// The detail panel built by the base class is only shown once it is
               				// added to this form's controls.
               				this.Controls.Add(this.pan_detpanel);

               				// Every text control is tested against every name, and the match is on
               				// the exact, case-sensitive control Name; a control matching none of
               				// the names is left editable.
               				if (pan_detpanel.TextControlsVal != null)
               				{
                   				for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                   				{
                       				if ((pan_detpanel.TextControlsVal[i] as Control).Name == "FAILURES")
                       				{
                           				txt_failures = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                           				// These edits only mirror database job state, so the user
                           				// cannot type into them.
                           				txt_failures.Properties.ReadOnly = true;
                       				}
                       				if ((pan_detpanel.TextControlsVal[i] as Control).Name == "NEXT_SEC")
                       				{
                           				txt_next_sec = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                           				txt_next_sec.Properties.ReadOnly = true;
                       				}
                       				if ((pan_detpanel.TextControlsVal[i] as Control).Name == "LOG_USER")
                       				{
                           				txt_log_user = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                           				txt_log_user.Properties.ReadOnly = true;
                       				}
                       				if ((pan_detpanel.TextControlsVal[i] as Control).Name == "LAST_SEC")
                       				{
                           				txt_last_sec = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                           				txt_last_sec.Properties.ReadOnly = true;
                       				}
                       				if ((pan_detpanel.TextControlsVal[i] as Control).Name == "INTERVAL")
                       				{
                           				txt_interval = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                           				txt_interval.Properties.ReadOnly = true;
                       				}
                       				if ((pan_detpanel.TextControlsVal[i] as Control).Name == "JOB")
                       				{
                           				txt_job = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                           				txt_job.Properties.ReadOnly = true;
                       				}
                       				if ((pan_detpanel.TextControlsVal[i] as Control).Name == "WHAT")
                       				{
                           				txt_what = (cJTTextEdit)pan_detpanel.TextControlsVal[i];
                           				txt_what.Properties.ReadOnly = true;
                       				}


                   				}
               				}
               				// The date edits are matched by Name and made read-only in the same
               				// way as the text controls.
               				if (pan_detpanel.DateEdits != null)
               				{
                   				for (int i = 0; i < pan_detpanel.DateEdits.Count; i++)
                   				{
                       				if ((pan_detpanel.DateEdits[i] as Control).Name == "LAST_DATE")
                       				{
                           				date_last_date = (cJTDateEdit)pan_detpanel.DateEdits[i];
                           				date_last_date.Properties.ReadOnly = true;
                       				}
                       				if ((pan_detpanel.DateEdits[i] as Control).Name == "NEXT_DATE")
                       				{
                           				date_next_date = (cJTDateEdit)pan_detpanel.DateEdits[i];
                           				date_next_date.Properties.ReadOnly = true;
                       				}
                   				}
               				}
               				// Only the grid named DBJOBS gets handlers; button clicks and row
               				// changes in any other grid are not handled by this form.
               				if (pan_detpanel.ListGrids != null)
               				{
                   				for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                   				{
                       				if ((pan_detpanel.ListGrids[i] as Control).Name == "DBJOBS")
                       				{
                           				grid_jobs = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                           				// Button clicks carry ButtonPressedEventArgs, which
                           				// grid_jobs_jtbuttoneditclicked casts to.
                           				grid_jobs.jtbuttoneditclicked += new EventHandler(grid_jobs_jtbuttoneditclicked);
                           				grid_jobs.jtgridrowchanged += new EventHandler(grid_jobs_jtgridrowchanged);
                       				}
                   				}
               				}
           				}

           				// In Get mode, SetFields may make the grid read-only, depending on who is
           				// logged in.
           				if (s_formmode == "Get")
           				{
               				SetFields();
           				}

           				return b_ok2;
       }

       /// <summary>
       /// Refreshes the detail edits from the database for the focused grid row; also called
       /// directly after button actions and after Save so the edits show the job's new state.
       /// </summary>
       private void grid_jobs_jtgridrowchanged(object sender, EventArgs e)
       {
           try
           {
               // The focused row handle is read at call time, so the sender and event arguments
               // are not used.
               int i_row = ((ColumnView)grid_jobs.MainView).FocusedRowHandle;
               DataRow dr = ((ColumnView)grid_jobs.MainView).GetDataRow(i_row);
               if (dr != null)
               {
                   // db_jobb holds the database-side job id; a DBNull value becomes an empty
                   // string, and the lookup for it fills the edits only if it returns a row.
                   string s_jobid = dr["db_jobb"].ToString();
                   DataTable dt = cDBJobs.GetDBJobInfo(formactiveconn, s_jobid);
                   SetAllEdits(dt);
               }
               else
               {
                   // With no focused data row, an empty table makes SetAllEdits clear every edit.
                   SetAllEdits(new DataTable());
               }
           }
           catch
           {
           
           }
       }

       /// <summary>
       /// Copies the first row of a job information table into whichever edits were found; an empty
       /// table clears them instead.
       /// </summary>
       private void SetAllEdits(DataTable dt)
       { 
            try
            {
                if (dt.Rows.Count > 0)
                {
                    // Only the first row is shown, so a lookup that returns several rows displays
                    // just one job.
                    DataRow dr = dt.Rows[0];
                    // An edit is null when the panel had no control with its Name, and that field
                    // is then skipped.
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
                   CleanAllEdits();
                }
            }
            catch
            {
            }
 
       }

       /// <summary>
       /// Sets every found edit to null, used when there is no focused row or the lookup returned
       /// no rows.
       /// </summary>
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
       /// Handles the DBJOBS grid buttons, choosing the action from the ControlValidate of the
       /// cControl stored in the pressed button's Tag. Errors are reported as messages, and on
       /// success the detail edits are refreshed.
       /// </summary>
       private void grid_jobs_jtbuttoneditclicked(object sender, EventArgs e)
       {
           try
           {
               // A button without a Tag does nothing, and no refresh follows.
               if (((ButtonPressedEventArgs)e).Button.Tag  != null)
               {
                   cControl fld = (cControl)((ButtonPressedEventArgs)e).Button.Tag;
                   // RunCommand runs the row's command immediately and is allowed only for manual
                   // jobs (jobbtype M).
                   if (fld.ControlValidate == "RunCommand")
                   {
                       int i_row = ((ColumnView)grid_jobs.MainView).FocusedRowHandle;
                       DataRow dr = ((ColumnView)grid_jobs.MainView).GetDataRow(i_row);

                       if (dr["jobbtype"].ToString() == "M")
                       {
                           string s_command = dr["kommando"].ToString();
                           // RunJob reports success as the string OK; any other return value is
                           // treated as the database error text.
                           string s_res = cDBJobs.RunJob(formactiveconn,s_command);
                           if (s_res != "OK")
                           {
                               throw new DatabaseException(s_res);
                           }
                       }
                       else
                       {
                           // Thrown as a general exception so the catch at the end shows the
                           // localized text.
                           throw new System.Exception(cJTApplicationText.GetUserMessage("CANONLYRUNMANUALJOBS"));
                       }


                   }
                   else if (fld.ControlValidate == "StartDBJob")
                   {
                       // StartDBJob schedules the row's command as an automatic job (jobbtype A),
                       // starting at neste_tid and repeating at intervall.
                       int i_row = ((ColumnView)grid_jobs.MainView).FocusedRowHandle;
                       DataRow dr = ((ColumnView)grid_jobs.MainView).GetDataRow(i_row);
                       if (dr["jobbtype"].ToString() == "A")
                       {
                           // A row whose job id is still running on the database is left as it is.
                           if (dr["db_jobb"] != System.DBNull.Value && cDBJobs.GetDBJobInfo(formactiveconn, dr["db_jobb"].ToString()).Rows.Count > 0)
                           {
                               return;
                           }
                           dr["status"].ToString();
                           string s_start = "";
                           string s_interval = "";
                           DateTime d_start;
                           // The command text is read outside the try below, so it is kept even
                           // when the start time cannot be read.
                           string s_command = dr["kommando"].ToString();
                           // If neste_tid is DBNull or not a DateTime, the cast throws and is
                           // ignored here; s_start then stays empty and leads to the NOTNEXTDATE
                           // message.
                           try
                           {
                               d_start = (DateTime)dr["neste_tid"];
                               // The start time is formatted by the form's data object viewed as
                               // cDBJobs.
                               s_start = ((cDBJobs)dbval_object).DateToString(d_start);
                               s_interval = dr["intervall"].ToString();
                           }
                           catch
                           {
                           }
                           if (s_start.Length > 0)
                           {
                               int i_dbjobid = -1;
                               // StartJob returns the new database job id through the ref
                               // parameter, which starts at -1.
                               string s_res = cDBJobs.StartJob(formactiveconn,ref  i_dbjobid, s_command, s_start, s_interval);
                               if (s_res != "OK")
                               {
                                   throw new DatabaseException(s_res);
                               }
                               else
                               {
                                   // Stores the job id and status in the row and saves at once, so
                                   // the grid row records which database job it started.
                                   dr["db_jobb"] = i_dbjobid;
                                   dr["status"] = "Startet";
                                  dbval_object.Save();
                               }
                           
                           }
                           else
                           { 
                               throw new System.Exception(cJTApplicationText.GetUserMessage("NOTNEXTDATE"));
                           }
                       }
                       else
                       {
                           throw new System.Exception(cJTApplicationText.GetUserMessage("CANONLYSTARTAUTJOBS"));
                       }
                   }
                   else if (fld.ControlValidate == "StopDBJob")
                   {
                       // StopDBJob ends a running automatic job, but only one whose owner on the
                       // database matches the logged-in user.
                       int i_row = ((ColumnView)grid_jobs.MainView).FocusedRowHandle;
                       DataRow dr = ((ColumnView)grid_jobs.MainView).GetDataRow(i_row);
                       if (dr["jobbtype"].ToString() == "A")
                       {
                           // A row with no job id makes this conversion throw, and the catch at
                           // the end shows that exception's message.
                           int i_db_jobb = Convert.ToInt32(dr["db_jobb"]);
                           DataTable dt = cDBJobs.GetDBJobInfo(formactiveconn, i_db_jobb.ToString());
                           // No row from the lookup means the database does not know the job,
                           // which is reported as DBJOBNOTSTARTED.
                           if (dt.Rows.Count > 0)
                           {
                               // The job's log user is compared with the logged-in user ignoring
                               // case, so the user name SCOTT matches a log user of scott.
                               if (dt.Rows[0]["log_user"].ToString().ToUpper() == cStartData.JTUser.ToUpper())
                               {
                                   string s_res = cDBJobs.StopJob(formactiveconn,i_db_jobb);
                                   if (s_res != "OK")
                                   {
                                       throw new DatabaseException(s_res);
                                   }
                                   else
                                   {
                                       // Clearing db_jobb marks the row as having no running job,
                                       // which StartDBJob checks before starting again.
                                       dr["db_jobb"] = System.DBNull.Value;
                                       dr["status"] = "Stoppet";
                                       dbval_object.Save();
                                   }
                               }
                               else
                               {
                                   throw new System.Exception(cJTApplicationText.GetUserMessage("OTHERUSERDBJOB"));
                               }
                           }
                           else
                           {
                               throw new System.Exception(cJTApplicationText.GetUserMessage("DBJOBNOTSTARTED"));
                           }
      
                       }
                       else
                       {
                           throw new System.Exception(cJTApplicationText.GetUserMessage("CANONLYSTARTAUTJOBS"));
                       }
                   }

                   // Refetches the job information so the read-only edits reflect the action just
                   // taken.
                   grid_jobs_jtgridrowchanged(this, new System.EventArgs());

               }



           }
           catch (DatabaseException dbe)
           {
               cUserMessage.ShowMessage(dbe.DatabaseMessage);
           }
           catch (Exception ex)
           {
               cUserMessage.ShowMessage(ex.Message);
           }


       }

       /// <summary>
       /// The check against the database owner ignores case on both names.
       /// </summary>
       private void SetFields()
       {
           //
           // Hvis det ikke logget inn som eier, så skal grunnlagsdataene være skrivebeskyttet
           //
           if (cStartData.JTUser.ToUpper() != cStartData.DBOwner.ToUpper())
           {
               grid_jobs.SetReadOnly();
           }

       }


       /// <summary>
       /// Saves the form's data inside one transaction after posting pending grid and binding
       /// edits; returns false when the user lacks update privilege on koder or when the save
       /// fails.
       /// </summary>
       public override bool Save()
       {
           bool b_ok2 = true;
           string s_dbreturn = "OK";

           try
           {
               // The privilege check runs before the transaction is opened, so a refused user
               // never starts one.
               if (cStartData.CheckUpdatePriv("koder"))
               {
                   formactiveconn.BeginTransaction();
                   // Pending edits must be posted before Save, or values still sitting in the grid
                   // editors or binding managers would not reach the data set.
                   this.PostData();
                   // Save reports success as OK; any other string is its error message.
                   s_dbreturn = dbval_object.Save();
               }
               else
               {
                   //
                   // Ikke privilegier
                   //
                   cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("NOTPRIV"));
                   b_ok2 = false;
               }

               if (s_dbreturn != "OK")
               {
                   formactiveconn.Rollback();
                   b_ok2 = false;
                   cUserMessage.ShowMessage(s_dbreturn);
               }
               else
               {
                   // After commit, the row-changed handler reloads the live job information for
                   // the focused row.
                   formactiveconn.Commit();
                   grid_jobs_jtgridrowchanged(this, new System.EventArgs());

               }

           }
           catch (DatabaseException dbe)
           {
               // Database errors roll back here. Other exceptions roll back too (Rollback does
               // nothing without an open transaction) and go to the general handler; the method
               // returns false in both cases.
               formactiveconn.Rollback();
               b_ok2 = false;
               cUserMessage.ShowMessage(dbe.DatabaseMessage);
           }
           catch (Exception e)
           {
               formactiveconn.Rollback();
               b_ok2 = false;
               cUserMessage.ExceptionHandling(e);
           }

           return b_ok2;
       }

       /// <summary>
       /// Pushes pending edits into FormDataSet: first every list grid's unposted changes, then the
       /// current edit of each table's binding manager.
       /// </summary>
       private void PostData()
       {
           string currTableName;
           for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
           {
               (pan_detpanel.ListGrids[i] as cJTDetailGridControl).PostDataChanges();
           }

           for (int i = 0; i < FormDataSet.Tables.Count; i++)
           {
               currTableName = FormDataSet.Tables[i].TableName.ToString();
               // EndCurrentEdit commits the binding's current row edit to its DataTable so Save
               // sees it.
               this.BindingContext[FormDataSet, currTableName].EndCurrentEdit();
           }
       }



        #endregion protected_members
    }

    /// <summary>
    /// Class for master-detail forms based on one table 
    /// E.g. for field tables
    /// </summary>
    public class cMaleDSchemaForm : cForm
    {
        #region private_components

        // Subpanels in detpanel
        private cJTDetailGridControl grid_skjema_btn;
        /// <summary>
        /// Lives inside the detail panel of the SKJEMA_BTN grid rather than the form's own panel;
        /// stays null if either grid is missing.
        /// </summary>
        private cJTDetailGridControl grid_knapper;
        


        #endregion private_components

        private string s_objectid;
        
        #region public_components

        public string Objectid
        {
            get { return s_objectid; }
            set { s_objectid = value; }
        }


        #endregion public_components

        /// <summary>
        /// One datatable; no "Ajourstand" field
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="jtnode"></param>
        /// <param name="s_cat"></param>
        /// <param name="s_event"></param>
        public cMaleDSchemaForm(DatabaseHandler conn, FDVSQL.cNodeType jtnode, string s_cat, string s_event)
            : base(conn, jtnode, s_cat, s_event)
        {
            // Unlike cDBJobsForm, each mode checks a privilege on maledata before loading
            // anything.
            try
            {
                s_db_event = s_event;
                if (s_db_event.Substring(0, 3) == "New")
                {
                    if (cStartData.CheckUpdatePriv("maledata"))
                    {
                        NewData(FormCategory, FormObjectID);
                    }
                    else
                    {           
                        // The localized text does not match any of the known messages in the catch
                        // below, so it is shown to the user and the form is disposed.
                        throw new System.Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }
                else if (s_db_event.Substring(0, 3) == "Get")
                {
                    // Get mode needs select privilege; a missing or empty object id is handled as
                    // DataNotFound.
                    if (cStartData.CheckSelectPriv("maledata"))
                    {
                        if (FormObjectID != null && FormObjectID.Length > 0)
                        {
                            if (!GetData("KODER"))
                            {
                                throw new System.Exception("DataNotFound");
                            }
                        }
                        else
                        {
                            throw new System.Exception("DataNotFound");
                        }
                    }
                    else
                    {   
                        throw new System.Exception(cJTApplicationText.GetUserMessage("NOTPRIV"));
                    }
                }

                if (!SetDetPanel())
                {
                    this.Dispose();
                }
                

            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception e)
            {
                // Same message-based handling as in cDBJobsForm: known messages dispose silently,
                // FileNotFound also rolls back, and anything else is shown before disposing.
                if (e.Message == "FileNotFound")
                {
                    formactiveconn.Rollback();
                    this.Dispose();
                }
                else if (e.Message == "DataNotFound")
                {
                    this.Dispose();
                }
                else if (e.Message == "NoPrivilegies")
                {
                    this.Dispose();
                }
                else if (e.Message == "NotValidEvent")
                {
                    this.Dispose();
                }
                else
                {
                    cUserMessage.ShowMessage(e.Message);
                    this.Dispose();
                }
            }

        }

        #region protected_members

        /// <summary>
        /// Builds the base panel and then finds the KNAPPER grid nested in the SKJEMA_BTN grid's
        /// own detail panel, wiring its validation handlers.
        /// </summary>
        protected override bool SetDetPanel()
        {

            bool b_ok2;
            b_ok2 = base.SetDetPanel();

            if (b_ok2)
            {
                // The panel must be added to the form's controls to be shown.
                this.Controls.Add(this.pan_detpanel);
                ArrayList l_test = pan_detpanel.TextControlsVal;

                if (pan_detpanel.ListGrids != null)
                {
                    for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                    {
                        // The group panel of SKJEMA_BTN is switched on so users can group its rows
                        // by column.
                        if ((pan_detpanel.ListGrids[i] as Control).Name == "SKJEMA_BTN")
                        {
                            grid_skjema_btn = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                            ((GridView)grid_skjema_btn.MainView).OptionsView.ShowGroupPanel = true;
                            // The button grid is not a direct child of this form's panel but lives
                            // in the detail panel of the SKJEMA_BTN grid, so it is searched for
                            // there.
                            cDetPanel l_detpanel = grid_skjema_btn.GridControlDetPanel;
                            if (l_detpanel != null)
                            {
                                if (l_detpanel.ListGrids != null)
                                {
                                    for (int j = 0; j < l_detpanel.ListGrids.Count; j++)
                                    {
                                        if ((l_detpanel.ListGrids[j] as Control).Name == "KNAPPER")
                                        {
                                            grid_knapper = (cJTDetailGridControl)l_detpanel.ListGrids[j];
                                            // The nested grid is given the form's data object so
                                            // its edits go to the same data the form saves.
                                            grid_knapper.DBValObject = dbval_object;
                                            // Column-enter warns about conflicting targets, and
                                            // cell validation blocks conflicting event values.
                                            grid_knapper.jtgridcolumnenter += new EventHandler(grid_knapper_jtgridcolumnenter);
                                            grid_knapper.jtgridcellvalidating += new EventHandler(grid_knapper_jtgridcellvalidating);

                                        }
                                    }

                                }
                            }
                        }
                    }
                }

            }
            if (s_formmode == "Get")
            {
                SetFields();
            }
            return b_ok2;
        }

        /// <summary>
        /// Validates edits to the HENDELSE column of a button row so that an event of C (open
        /// curve) and a chosen form, or an event of S (open form) and a chosen curve, cannot
        /// coexist.
        /// </summary>
        private void grid_knapper_jtgridcellvalidating(object sender, EventArgs e)
        {
            // The generic EventArgs is expected to be the editor validation arguments, whose
            // Value, Valid and ErrorText are changed below.
            DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs args = (DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs)e;        
            // The focused column is identified through the field name of the cControl stored in
            // its Tag, compared without regard to case.
            if (((cControl)((GridView)grid_knapper.MainView).FocusedColumn.Tag).FieldName.ToUpper() == "HENDELSE")
            {
                DataRow row = ((GridView)grid_knapper.MainView).GetDataRow(((GridView)grid_knapper.MainView).FocusedRowHandle);
                // A DBNull form or curve id becomes an empty string, so only an id with non-blank
                // text counts as chosen.
                string s_event = args.Value.ToString();
                string s_skjema = row["open_skjemaid"].ToString();
                string s_kurve = row["open_kurveid"].ToString();

                // Example: a row with open_skjemaid set to 12 and the new value C is rejected; the
                // value is set back to S and the error text is shown.
                if (s_event == "C" && s_skjema != null && s_skjema.Trim() != string.Empty)
                {
                    args.Value = "S";
                    args.Valid = false;
                    args.ErrorText = "Man kan ikke sette hendelse til åpne kurve når et skjema er valgt";
                 
                }

                // The reverse case: choosing S while open_kurveid holds a non-blank id is
                // rejected, and the value is set back to C.
                if (s_event == "S" && s_kurve != null && s_kurve.Trim() != string.Empty)
                {
                    args.Value = "C";
                    args.Valid = false;
                    args.ErrorText = "Man kan ikke sette hendelse til åpne skjema når en kurve er valgt";
                }


            }
           
        }

        /// <summary>
        /// Warns when the user enters the form-id or curve-id column of a button row whose event
        /// points at the other kind of target; it shows a message and does not stop the column from
        /// being entered.
        /// </summary>
        private void grid_knapper_jtgridcolumnenter(object sender, EventArgs e)
        {
            cControl fld = (cControl)((GridView)grid_knapper.MainView).FocusedColumn.Tag;
            DataRow row = ((GridView)grid_knapper.MainView).GetDataRow(((GridView)grid_knapper.MainView).FocusedRowHandle);
            
            // Field names are compared in upper case, so any casing of the Tag's field name
            // matches.
            if (fld.FieldName.ToUpper() == "OPEN_SKJEMAID")
            {
                // An event of C means the button opens a curve, so attaching a form conflicts with
                // it.
                if (row["HENDELSE"].ToString().ToUpper() == "C")
                {
                    cUserMessage.ShowMessage("Hendelse er satt til å åpne kurve og man kan derfor ikke knytte til skjema");
                    return;
                }

            }
            else if (fld.FieldName.ToUpper() == "OPEN_KURVEID")
            {
                // An event of S means the button opens a form, so attaching a curve conflicts with
                // it.
                if (row["HENDELSE"].ToString().ToUpper() == "S")
                {
                    cUserMessage.ShowMessage("Hendelse er satt til å åpne skjema og man kan derfor ikke knytte til kurve");
                    return;
                }


            }

        }

        /// <summary>
        /// Called from SetDetPanel in Get mode; with an empty body, Get mode applies no extra field
        /// rules on this form.
        /// </summary>
        private void SetFields()
        {
           

        }

  


        #endregion protected_members

    }

}
