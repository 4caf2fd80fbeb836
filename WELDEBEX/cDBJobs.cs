/*
 * Keeps an in-memory copy of the t184db_jobber job list and the db_job_status log, and writes
 * job-list edits back while keeping the matching dba_jobs scheduler entries in step. The
 * constructor builds the empty tables, GetData fills them, and callers edit rows and then call
 * Save. Save turns modified, added and deleted rows into update, insert and delete commands on the
 * shared activeconn. When a modified row's next time or interval changes, Save first calls the
 * db_jobber SETNEXT or SETINTERVAL procedure for its db_jobb, and it refuses to delete rows whose
 * db_jobb still exists in dba_jobs. The static methods run, start and stop jobs through db_jobber
 * procedures on a given connection, and each returns "OK" or an error text instead of throwing.
 */
using System;
using System.Data;
using System.Globalization;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{// Class for handeling database jobs
    public class cDBJobs : cObject
    {
        /// <summary>
        /// Lists the same eight columns, in the same order, as t184db_jobber_DataSet and the insert
        /// and update commands below.
        /// </summary>
        public const string sel_t184db_jobber = "select jobbid, navn, neste_tid, intervall, db_jobb, kommando, status, jobbtype from t184db_jobber";
        /// <summary>
        /// Sorted newest first, so row 0 of the loaded db_job_status table is the latest entry.
        /// </summary>
        public const string sel_db_job_status = "select kategori, dato, tekst from db_job_status order by dato desc";
        /// <summary>
        /// Has no where clause; GetDBJobInfo appends "where job = n" to look up a single scheduler
        /// job.
        /// </summary>
        public const string sel_dba_jobs = "select failures, next_sec, log_user, last_sec, interval, job, what, last_date, next_date from dba_jobs";

        public string Select_t184db_jobber { get { return sel_t184db_jobber; } }

        /// <summary>
        /// Only builds the empty tables; rows come from a later GetData call.
        /// </summary>
        public cDBJobs(cDBConn conn)
        {// Constructor
            activeconn = conn;
            CreateDataSet();
        }

        /// <summary>
        /// Binds the single placeholder through NewParameterOld. Exceptions while building the
        /// command are swallowed here, and Save checks only the result of DeleteFromTable.
        /// </summary>
        private void Set_t184db_jobber_DeleteCommand()
        {
            try
            {
                string s_delete_sql = "delete from t184db_jobber where jobbid = ?";
                activeconn.NewDeleteCommand(s_delete_sql);
                activeconn.NewParameterOld("Delete", "jobbid", "int", 0);
            }
            catch (Exception)
            { // intentional inaction
            }
        }
        /// <summary>
        /// Eight placeholders and eight parameters, added in the column order of sel_t184db_jobber.
        /// </summary>
        private void Set_t184db_jobber_InsertCommand()
        {// Defines the insert command
            try
            {
                string s_insert_sql =
                    "insert into t184db_jobber (jobbid, navn, neste_tid, intervall, db_jobb, kommando, status, jobbtype) values (?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_insert_sql);
                activeconn.NewParameter("Insert", "jobbid", "int", 0);
                activeconn.NewParameter("Insert", "navn", "varchar2", 255);
                activeconn.NewParameter("Insert", "neste_tid", "date", 70);
                activeconn.NewParameter("Insert", "intervall", "varchar2", 30);
                activeconn.NewParameter("Insert", "db_jobb", "int", 0);
                activeconn.NewParameter("Insert", "kommando", "varchar2", 255);
                activeconn.NewParameter("Insert", "status", "varchar2", 30);
                activeconn.NewParameter("Insert", "jobbtype", "varchar2", 1);
            }
            catch (Exception)
            {// intentional inaction
            }
        }
        /// <summary>
        /// Nine placeholders. jobbid is bound twice, through NewParameterNew for the set list and
        /// through NewParameterOld for the where clause, in the same order as the placeholders.
        /// </summary>
        private void Set_t184db_jobber_UpdateCommand()
        {// Defines the update command
            try
            {
                string s_update_sql =
                    "Update t184db_jobber set jobbid = ?, navn = ?, neste_tid = ?, intervall = ?, db_jobb = ?, kommando = ?, status = ?, jobbtype = ? where jobbid = ?";
                activeconn.NewUpdateCommand(s_update_sql);
                activeconn.NewParameterNew("Update", "jobbid", "int", 0);
                activeconn.NewParameter("Update", "navn", "varchar2", 255);
                activeconn.NewParameter("Update", "neste_tid", "date", 70);
                activeconn.NewParameter("Update", "intervall", "varchar2", 30);
                activeconn.NewParameter("Update", "db_jobb", "int", 0);
                activeconn.NewParameter("Update", "kommando", "varchar2", 255);
                activeconn.NewParameter("Update", "status", "varchar2", 30);
                activeconn.NewParameter("Update", "jobbtype", "varchar2", 1);
                activeconn.NewParameterOld("Update", "jobbid", "int", 0);
            }
            catch (Exception)
            {// intentional inaction
            }
        }

        /// <summary>
        /// neste_tid is read back by a DateTime cast in Save, so its column type cannot change
        /// without changing that cast as well.
        /// </summary>
        private void t184db_jobber_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dt = new DataTable(s_tablename);
                dt.Columns.Add(new DataColumn("jobbid", typeof(int)));
                dt.Columns.Add(new DataColumn("navn", typeof(string)));
                dt.Columns.Add(new DataColumn("neste_tid", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("intervall", typeof(string)));
                dt.Columns.Add(new DataColumn("db_jobb", typeof(int)));
                dt.Columns.Add(new DataColumn("kommando", typeof(string)));
                dt.Columns.Add(new DataColumn("status", typeof(string)));
                dt.Columns.Add(new DataColumn("jobbtype", typeof(string)));
                ds_object.Tables.Add(dt);
            }
            catch (Exception)
            {// intentional inaction
            }
        }

        /// <summary>
        /// Holds the status log, which this class loads but never writes back; Save handles only
        /// t184db_jobber.
        /// </summary>
        private void db_job_status_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dt = new DataTable(s_tablename);
                dt.Columns.Add(new DataColumn("kategori", typeof(string)));
                dt.Columns.Add(new DataColumn("dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("tekst", typeof(string)));
                ds_object.Tables.Add(dt);
            }
            catch (Exception)
            {// intentional inaction
            }
        }

        protected override void CreateDataSet()
        {// Define the DataSet
            try
            {
                // A new DataSet replaces any earlier one, so calling this again drops loaded rows
                // and pending changes.
                ds_object = new DataSet();
                t184db_jobber_DataSet(ref ds_object, "t184db_jobber");
                db_job_status_DataSet(ref ds_object, "db_job_status");
            }
            catch (Exception)
            {
                ds_object = null;
            }
        }

        /// <summary>
        /// Each row with jobbtype "A" whose status is not "Startet" gets a next time 15 minutes
        /// from now and status "Startet", and is then saved at once. For rows that were already
        /// stored (state Modified), the changed neste_tid also makes Save call SETNEXT when their
        /// db_jobb is found in dba_jobs.
        /// </summary>
        public void StartAutoJobs()
        {
            foreach (DataRow dr in ds_object.Tables["t184db_jobber"].Rows)
            {
                if (dr["jobbtype"].ToString() == "A" && dr["status"].ToString() != "Startet")
                {
                    // DateTime.Now is local time, and Save passes it on through DateToString
                    // unchanged.
                    dr["neste_tid"] = DateTime.Now.AddMinutes(15);
                    dr["status"] = "Startet";
                }
            }
            Save();
        }

        /// <summary>
        /// Loads the job list first and the status log second; if the first load fails, the second
        /// is not tried. Errors are shown to the user through cUserMessage rather than returned.
        /// </summary>
        public override void GetData(string s_nodecode)
        {// Fetch some data from the database
            string s_errmessage = "OK";
            try
            {
                s_errmessage = activeconn.GetDataSet(ref ds_object, "t184db_jobber", sel_t184db_jobber);
                if (s_errmessage != "OK")
                {
                    throw new cDBException(s_errmessage);
                }

                s_errmessage = activeconn.GetDataSet(ref ds_object, "db_job_status", sel_db_job_status);
                if (s_errmessage != "OK")
                {
                    throw new cDBException(s_errmessage);
                }
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }
    
        /// <summary>
        /// Formats as day.month.year-hour:minute with no zero padding and no seconds. For example,
        /// day 5, month 3, hour 9 and minute 7 come out as 5.3., then the year, then -9:7. This
        /// text is what AlterJobNextDate sends as neste_dato.
        /// </summary>
        public string DateToString(DateTime date)
        {
            string s_date = "";
            try
            {
                s_date = date.Day + "." + date.Month + "." + date.Year + "-" + date.Hour + ":" + date.Minute;

            }
            catch { }
            return s_date;
        }
        /// <summary>
        /// Writes t184db_jobber changes in three passes: modified, then added, then deleted. It
        /// returns "OK" or the first error text. An error skips every pass after it, and no
        /// exception leaves the method.
        /// </summary>
        public override string Save()
        {// Save changes to database
            string s_errmessage = "OK";
            try
            {
                // HasChanges looks at the whole DataSet, but only t184db_jobber rows are handled.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    DataTable dt = ds_object.Tables["t184db_jobber"];
                    foreach (DataRow row in dt.Rows)
                    {
                        if (row.RowState == DataRowState.Modified)
                        {
                            // Original and Current versions both exist on Modified rows.
                            // object.Equals compares the boxed values, so a row whose time was
                            // edited back to its old value is not sent to the scheduler.
                            if (!object.Equals(row["neste_tid", DataRowVersion.Original], row["neste_tid", DataRowVersion.Current]))
                            {
                                // db_jobb links the row to a dba_jobs entry. A row whose db_jobb
                                // is not found there gets only the table update.
                                int i_jobbid = cFunctions.ObjectIdToInt(row["db_jobb"]);
                                DataTable dbjobinfo = GetDBJobInfo(activeconn, i_jobbid.ToString());
                                if (dbjobinfo.Rows.Count > 0)
                                {// time to alter job info in database
                                    string newdate = DateToString((DateTime)row["neste_tid"]);
                                    s_errmessage = AlterJobNextDate(i_jobbid, newdate);
                                    if (s_errmessage != "OK")
                                    {
                                        throw new cDBException(s_errmessage);
                                    }
                                }
                            }
                            // Interval changes go through SETINTERVAL in the same way. A row with
                            // both changes makes two procedure calls, time first.
                            if (!object.Equals(row["intervall", DataRowVersion.Original], row["intervall", DataRowVersion.Current]))
                            {
                                int i_jobbid = cFunctions.ObjectIdToInt(row["db_jobb"]);
                                DataTable dbjobinfo = GetDBJobInfo(activeconn, i_jobbid.ToString());
                                if (dbjobinfo.Rows.Count > 0)
                                {// time to alter job info in database
                                    string interval = row["intervall"].ToString();
                                    s_errmessage = AlterJobInterval(i_jobbid, interval);
                                    if (s_errmessage != "OK")
                                    {
                                        throw new cDBException(s_errmessage);
                                    }
                                }
                            }
                        }
                    }
                    // The scheduler calls above are already made by the time UpdateTable runs, so
                    // an error reported here comes after them.
                    EndRowEdit(ref dt, DataRowState.Modified);
                    Set_t184db_jobber_UpdateCommand();
                    s_errmessage = activeconn.UpdateTable(ref dt);
                    if (s_errmessage != "OK")
                    {
                        throw new cDBException(s_errmessage);
                    }
                }
                // Added rows get their jobbid in EndRowEdit before the insert command is built; no
                // scheduler call is made for them.
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    DataTable dt = ds_object.Tables["t184db_jobber"];
                    EndRowEdit(ref dt, DataRowState.Added);
                    Set_t184db_jobber_InsertCommand();
                    s_errmessage = activeconn.InsertIntoTable(ref dt);
                    if (s_errmessage != "OK")
                    {
                        throw new cDBException(s_errmessage);
                    }
                }
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    DataTable dt = ds_object.Tables["t184db_jobber"];
                    foreach (DataRow row in dt.Rows)
                    {
                        if (row.RowState == DataRowState.Deleted)
                        {
                            // A Deleted row keeps only its Original version, and reading the
                            // Current one would throw, so db_jobb is taken from Original.
                            int i_jobbid = cFunctions.ObjectIdToInt(row["db_jobb", DataRowVersion.Original]);
                            // The three-argument overload is used so that a failed lookup stops
                            // the delete instead of passing as "no such job".
                            DataTable dbjobinfo = GetDBJobInfo(activeconn, i_jobbid.ToString(CultureInfo.InvariantCulture), out s_errmessage);
                            if (s_errmessage != "OK")
                            {
                                throw new cDBException(s_errmessage);
                            }
                            // If any deleted row's db_jobb still exists in dba_jobs, none of the
                            // deleted rows are removed, and the user gets the DBJOBRUNNING text.
                            if (dbjobinfo.Rows.Count > 0)
                            {
                                throw new cDBException(cJTApplicationText.GetUserMessage("DBJOBRUNNING"));
                            }
                        }
                    }
                    Set_t184db_jobber_DeleteCommand();
                    s_errmessage = activeconn.DeleteFromTable(ref dt);
                    if (s_errmessage != "OK")
                    {
                        throw new cDBException(s_errmessage);
                    }
                }
            }
            catch (cDBException e)
            {
                s_errmessage = e.JTMessage;
            }
            catch (Exception e)
            {
                s_errmessage = e.Message;
            }
            finally
            { }
            return s_errmessage;
        }

        /// <summary>
        /// Calls EndEdit on each row in the given state; for Added rows, it also gives rows with
        /// jobbid 0 a new id. Exceptions end the loop and are not passed back to Save.
        /// </summary>
        private void EndRowEdit(ref DataTable dt, DataRowState dr_state)
        {
            string s_errmessage = "OK";

            try
            {
                DataRow dr;
                int i_lastid = -1;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dr = dt.Rows[i];
                    if (dr.RowState == dr_state)
                    {
                        if (dr_state == DataRowState.Added)
                        {
                            int iObjId = cFunctions.ObjectIdToInt(dr["jobbid"]);
                            if (iObjId == 0)
                            {
                                // Only new rows with no jobbid get one, and each call reads the
                                // current maximum from the database; within one batch each new
                                // value is kept above the one given before it.
                                s_errmessage = GetNextJobbID(ref iObjId);
                                if (s_errmessage != "OK")
                                {
                                    throw new cDBException(s_errmessage);
                                }
                                // Example: if the table's largest jobbid is 7 and two new rows
                                // have 0, both reads return 8. The first row gets 8, and the
                                // second, being no higher than 8, gets 9. With an empty table both
                                // reads give 0, so the rows get 0 and 1.
                                if (iObjId <= i_lastid)
                                    iObjId = i_lastid + 1;
                                i_lastid = iObjId;
                            }
                            dr["jobbid"] = iObjId;
                        }
                        dr.EndEdit();
                    }
                }
            }
            catch
            { }
        }

        private string GetNextJobbID(ref int iObjid)
        {// Returns the next free jobbid value
            string s_errmessage = "OK";
            try
            {
                // nvl turns the null max of an empty table into 0, so ids start at 0.
                string sql = "select nvl(max(jobbid)+1,0) from t184db_jobber";
                s_errmessage = activeconn.GetInteger(sql, ref iObjid);
                if (s_errmessage != "OK")
                {
                    throw new cDBException(s_errmessage);
                }
            }
            catch (cDBException e)
            {
                s_errmessage = e.JTMessage;
            }
            return s_errmessage;
        }

        /// <summary>
        /// Exceptions from the three-argument overload are swallowed and give an empty table, so
        /// callers can only tell whether a job was found.
        /// </summary>
        public static DataTable GetDBJobInfo(cDBConn activeconn, string s_dbjob)
        {
            DataTable dt = new DataTable();
            try
            {
                string s_status;
                dt = GetDBJobInfo(activeconn, s_dbjob, out s_status);
            }
            catch
            {
            }
            return dt;
        }

        /// <summary>
        /// As GetDBJobInfo(activeconn, s_dbjob), but s_status gives the query's result ("OK" on
        /// success, and also when no query is made), so a failed query can be told apart from a
        /// job that does not exist. Exceptions are not caught here.
        /// </summary>
        public static DataTable GetDBJobInfo(cDBConn activeconn, string s_dbjob, out string s_status)
        {
            s_status = "OK";
            DataTable dt = new DataTable();
            int i_dbjob;
            // Only a value that parses as an int is used, and the query gets the parsed number
            // back as invariant text: "12" gives "... where job = 12". An empty or non-numeric
            // string returns an empty table.
            if (s_dbjob.Length > 0 && int.TryParse(s_dbjob, NumberStyles.Integer, CultureInfo.InvariantCulture, out i_dbjob))
            {
                string sql = sel_dba_jobs + " where job = " + i_dbjob.ToString(CultureInfo.InvariantCulture);
                s_status = activeconn.GetDataTable(ref dt, sql);
                if (s_status != "OK")
                {
                    // A failed query also gives an empty table, and callers of the two-argument
                    // overload read that as "no such job".
                    dt = new DataTable();
                }
            }
            return dt;
        }

        /// <summary>
        /// Runs db_jobber.RUNJOB with the command text. Success needs both the call to return "OK"
        /// and the procedure's error out parameter to read "OK". Any failure comes back as text,
        /// never as an exception.
        /// </summary>
        public static string RunJob(cDBConn conn, string s_kommando)
        {
            string s_errmessage = "OK";
            try
            {
                int i_recs = 0;
                conn.NewStoredProcedureCommand("db_jobber.RUNJOB");
                conn.NewParameterValueStoredProc("StoredProc", "kommando", "varchar2", 255, s_kommando, "In");
                conn.NewParameterValueStoredProc("StoredProc", "error", "varchar2", 500, null, "Out");
                s_errmessage = conn.ExecuteStoredProcedureSQL(ref i_recs);
                if (s_errmessage != "OK")
                {
                    throw new cDBException(s_errmessage);
                }
                // The error out parameter carries the procedure's own result; its text, "OK" or a
                // message, becomes the return value.
                s_errmessage = (string)conn.GetOutParameter("error");
                if (s_errmessage != "OK")
                {
                    throw new cDBException(s_errmessage);
                }
            }
            catch (cDBException e)
            {
                s_errmessage = e.JTMessage;
            }
            catch (Exception e)
            {
                s_errmessage = e.Message;
            }
            return s_errmessage;
        }
        /// <summary>
        /// Creates a job through db_jobber.STARTJOB, with the same two checks as RunJob. The next
        /// date goes in as text, and the new job's id comes back in the jobbid out parameter.
        /// </summary>
        public static string StartJob(cDBConn conn, ref int i_jobbid, string s_kommando, string neste_dato, string s_intervall)
        {
            string s_errmessage = "OK";
            try
            {
                int i_recs = 0;
                conn.NewStoredProcedureCommand("db_jobber.STARTJOB");
                conn.NewParameterValueStoredProc("StoredProc", "jobbid", "int", 0, null, "Out");
                conn.NewParameterValueStoredProc("StoredProc", "error", "varchar2", 500, null, "Out");
                conn.NewParameterValueStoredProc("StoredProc", "kommando", "varchar2", 255, s_kommando, "In");
                conn.NewParameterValueStoredProc("StoredProc", "neste_dato", "string", 70, neste_dato, "In");
                conn.NewParameterValueStoredProc("StoredProc", "intervall", "varchar2", 30, s_intervall, "In");
                s_errmessage = conn.ExecuteStoredProcedureSQL(ref i_recs);
                if (s_errmessage != "OK")
                {
                    throw new cDBException(s_errmessage);
                }
                s_errmessage = (string)conn.GetOutParameter("error");
                if (s_errmessage != "OK")
                {
                    throw new cDBException(s_errmessage);
                }
                // Read last, after both checks pass, so a failed start leaves the caller's
                // i_jobbid as it was.
                i_jobbid = (int)conn.GetOutParameter("jobbid");
            }
            catch (cDBException e)
            {
                s_errmessage = e.JTMessage;
            }
            catch (Exception e)
            {
                s_errmessage = e.Message;
            }
            return s_errmessage;
        }

        /// <summary>
        /// Stops the job with this id through db_jobber.STOPJOB, checking both the call result and
        /// the error out parameter as RunJob does.
        /// </summary>
        public static string StopJob(cDBConn conn, int i_jobbid)
        {
            string s_errmessage = "OK";
            try
            {
                int i_recs = 0;
                conn.NewStoredProcedureCommand("db_jobber.STOPJOB");
                conn.NewParameterValueStoredProc("StoredProc", "jobbid", "int", 0, i_jobbid, "In");
                conn.NewParameterValueStoredProc("StoredProc", "error", "varchar2", 500, null, "Out");
                s_errmessage = conn.ExecuteStoredProcedureSQL(ref i_recs);
                if (s_errmessage != "OK")
                {
                    throw new cDBException(s_errmessage);
                }
                s_errmessage = (string)conn.GetOutParameter("error");
                if (s_errmessage != "OK")
                {
                    throw new cDBException(s_errmessage);
                }
            }
            catch (cDBException e)
            {
                s_errmessage = e.JTMessage;
            }
            catch (Exception e)
            {
                s_errmessage = e.Message;
            }
            return s_errmessage;
        }

        /// <summary>
        /// Unlike the static calls, this uses activeconn; Save calls it only for db_jobb values
        /// found in dba_jobs.
        /// </summary>
        private string AlterJobNextDate(int i_dbjobb, string new_date)
        {
            string s_errmessage = "OK";
            try
            {
                int i_recs = 0;
                activeconn.NewStoredProcedureCommand("db_jobber.SETNEXT");
                activeconn.NewParameterValueStoredProc("StoredProc", "jobbid", "int", 0, i_dbjobb, "In");
                // new_date is DateToString's text, so minutes are the finest unit sent.
                activeconn.NewParameterValueStoredProc("StoredProc", "neste_dato", "varchar2", 70, new_date, "In");
                activeconn.NewParameterValueStoredProc("StoredProc", "error", "varchar2", 500, null, "Out");
                s_errmessage = activeconn.ExecuteStoredProcedureSQL(ref i_recs);
                if (s_errmessage != "OK")
                {
                    throw new cDBException(s_errmessage);
                }
                s_errmessage = (string)activeconn.GetOutParameter("error");
                if (s_errmessage != "OK")
                {
                    throw new cDBException(s_errmessage);
                }
            }
            catch (cDBException e)
            {
                s_errmessage = e.JTMessage;
            }
            catch (Exception e)
            {
                s_errmessage = e.Message;
            }
            return s_errmessage;
        }

        /// <summary>
        /// Follows the same pattern as AlterJobNextDate, with db_jobber.SETINTERVAL; the interval
        /// text from the row is passed unchanged.
        /// </summary>
        private string AlterJobInterval(int i_dbjobb, string s_intervall)
        {
            string s_errmessage = "OK";
            try
            {
                int i_recs = 0;
                activeconn.NewStoredProcedureCommand("db_jobber.SETINTERVAL");
                activeconn.NewParameterValueStoredProc("StoredProc", "jobbid", "int", 0, i_dbjobb, "In");
                activeconn.NewParameterValueStoredProc("StoredProc", "intervall", "varchar2", 30, s_intervall, "In");
                activeconn.NewParameterValueStoredProc("StoredProc", "error", "varchar2", 500, null, "Out");
                s_errmessage = activeconn.ExecuteStoredProcedureSQL(ref i_recs);
                if (s_errmessage != "OK")
                {
                    throw new cDBException(s_errmessage);
                }
                s_errmessage = (string)activeconn.GetOutParameter("error");
                if (s_errmessage != "OK")
                {
                    throw new cDBException(s_errmessage);
                }
            }
            catch (cDBException e)
            {
                s_errmessage = e.JTMessage;
            }
            catch (Exception e)
            {
                s_errmessage = e.Message;
            }
            return s_errmessage;
        }
    }//cDBJobs
}//WELDEBEX
