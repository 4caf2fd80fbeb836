/*
 * Keeps a local DataSet of job rows (t184db_jobber) and status entries (db_job_status), and
 * mirrors edits of the job rows into dba_jobs through stored procedures named db_jobber.*. The
 * constructor stores the connection and builds the empty tables. GetData fills them, and Save
 * writes changes back in the order modified, added, deleted, registering each SQL command on the
 * shared connection just before it runs. Before the table update, Save pushes changed neste_tid or
 * intervall values to the matching dba_jobs entry, and it refuses a delete while that entry still
 * exists. The static RunJob, StartJob and StopJob call the same procedures on any connection, and
 * they and Save report by returning "OK" or an error text instead of throwing.
 */
using System;
using System.Data;
using FDVLib;
using CommonLibraries.DatabaseManager; 
using FDVUserMessage; 

namespace FDVSQL
{
    /// <summary>
    /// 
    /// </summary>
    public class cDBJobs : cObject
    {             
        /// <summary>
        /// The column list matches the columns built in t184db_jobber_DataSet, so loaded rows fill
        /// the same typed columns that the insert and update commands bind.
        /// </summary>
        public const string sel_t184db_jobber = "select jobbid, navn, neste_tid, intervall, db_jobb, kommando, status, jobbtype from t184db_jobber";
        /// <summary>
        /// The descending order on dato puts the newest status entries first.
        /// </summary>
        public const string sel_db_job_status = "select kategori, dato, tekst from db_job_status order by dato desc";
        /// <summary>
        /// There is no where clause here; GetDBJobInfo appends "where job = n" to select a single
        /// entry.
        /// </summary>
        public const string sel_dba_jobs = "select failures, next_sec, log_user, last_sec, interval, job, what, last_date, next_date from dba_jobs";

        /// <summary>
        /// Gives callers outside the class the same query text as the constant.
        /// </summary>
        public string Select_t184db_jobber
        {
            get { return sel_t184db_jobber; }
        }

        #region constructors / destructors

       /// <summary>
       /// Constructor creating a new dataset and initializing required members
       /// </summary>
       /// <param name="conn"></param>
        public cDBJobs(DatabaseHandler conn)
        {               
            // The connection is kept for every later query, command and procedure call of this
            // instance; the static job methods take their own connection instead.
            activeconn = conn;
            // Builds the two empty tables; if that fails, ds_object is left null.
            CreateDataSet();
        }

        #endregion

        #region "SQL"

        /// <summary>
        /// Save calls this right before DeleteFromTable. The key is bound through NewParameterOld,
        /// the same call the update command uses for its where clause.
        /// </summary>
        private void Set_t184db_jobber_DeleteCommand()
        {
            // Exceptions while building the command are swallowed, so Save goes on to
            // DeleteFromTable either way.
            try
            {
                string sDeleteSQL = "delete from t184db_jobber where jobbid = ?";
                activeconn.NewDeleteCommand(sDeleteSQL);

                activeconn.NewParameterOld("Delete", "jobbid", "int", 0);
            }
            catch (Exception) { }
        }
        private void Set_t184db_jobber_InsertCommand()
        {
            try
            {
                // The "?" placeholders are positional, so the parameters below must be added in
                // the column order of this statement.
                string sInsertSQL = "insert into t184db_jobber (jobbid, navn, neste_tid, intervall, db_jobb, kommando, status, jobbtype) values (?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(sInsertSQL);

                activeconn.NewParameter("Insert", "jobbid", "int", 0);
                activeconn.NewParameter("Insert", "navn", "varchar2", 255);
                activeconn.NewParameter("Insert", "neste_tid", "date", 70);
                activeconn.NewParameter("Insert", "intervall", "varchar2", 30);
                activeconn.NewParameter("Insert", "db_jobb", "int", 0);
                activeconn.NewParameter("Insert", "kommando", "varchar2", 255);
                activeconn.NewParameter("Insert", "status", "varchar2", 30);
                activeconn.NewParameter("Insert", "jobbtype", "varchar2", 1);
            }
            catch (Exception) { }
        }
        private void Set_t184db_jobber_UpdateCommand()
        {
            try
            {
                // There are nine placeholders, eight for the set list and a ninth for the where
                // clause, so jobbid is bound twice.
                string sUpdateSQL = "Update t184db_jobber set jobbid = ?, navn = ?, neste_tid = ?, intervall = ?, db_jobb = ?, kommando = ?, status = ?, jobbtype = ? where jobbid = ?";
                activeconn.NewUpdateCommand(sUpdateSQL);


                // The first jobbid, added through NewParameterNew, fills the set list, and the
                // last one, added through NewParameterOld, fills the where clause; keep them first
                // and last to match the placeholder order.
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
            catch (Exception) { }
        }
        #endregion

        #region "DATASET"
        /// <summary>
        /// The table is added to the DataSet passed in, which is extended in place rather than
        /// replaced.
        /// </summary>
        private void t184db_jobber_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dt_table = new DataTable(s_tablename);

                // Column names and order follow sel_t184db_jobber and the insert and update
                // parameter lists.
                dt_table.Columns.Add(new DataColumn("jobbid", typeof(int)));                
                dt_table.Columns.Add(new DataColumn("navn", typeof(string)));
                dt_table.Columns.Add(new DataColumn("neste_tid", typeof(DateTime)));
                dt_table.Columns.Add(new DataColumn("intervall", typeof(string)));
                dt_table.Columns.Add(new DataColumn("db_jobb", typeof(int)));
                dt_table.Columns.Add(new DataColumn("kommando", typeof(string)));
                dt_table.Columns.Add(new DataColumn("status", typeof(string)));
                dt_table.Columns.Add(new DataColumn("jobbtype", typeof(string)));
                // Tables.Add throws if a table with this name is already present; the catch hides
                // that and no second table is added.
                ds_object.Tables.Add(dt_table);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Builds db_job_status the same way, with the three columns of sel_db_job_status.
        /// </summary>
        private void db_job_status_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dt_table = new DataTable(s_tablename);

                dt_table.Columns.Add(new DataColumn("kategori", typeof(string)));
                dt_table.Columns.Add(new DataColumn("dato", typeof(DateTime)));
                dt_table.Columns.Add(new DataColumn("tekst", typeof(string)));
                ds_object.Tables.Add(dt_table);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Replaces ds_object with a fresh DataSet holding both tables, so any rows loaded earlier
        /// are dropped.
        /// </summary>
        protected override void CreateDataSet()
        {
            /* /////////////////////////////////////////////////////
            * Hent feltene for alle tabellene som skal inngå i 
            * datasettet
            *///////////////////////////////////////////////////////           
            try
            {
                ds_object = new DataSet();
                t184db_jobber_DataSet(ref ds_object, "t184db_jobber");
                // GetData, StartAutoJobs and Save all look these tables up by these exact names.
                db_job_status_DataSet(ref ds_object, "db_job_status");
            }

            catch (Exception)
            { ds_object = null; }
        }
        #endregion

        #region metoder
        /// <summary>
        /// Setter automatiske jobber til active, med kjøring om 15 minutter
        /// </summary>
        public void StartAutoJobs()
        {
            // The rows must be loaded by GetData first; on an empty table nothing is marked, and
            // Save then finds no changes and returns "OK".
            foreach (DataRow dr in ds_object.Tables["t184db_jobber"].Rows)
            {
                // Only type "A" jobs not already "Startet" are touched, so a second call does not
                // push an already started job another 15 minutes out.
                if (dr["jobbtype"].ToString()=="A" && dr["status"].ToString() != "Startet")
                {
                    // If this runs at 10:00, the row gets neste_tid 10:15. Because neste_tid
                    // changed, Save passes this time on to SETNEXT when the row's db_jobb exists
                    // in dba_jobs.
                    dr["neste_tid"] = System.DateTime.Now.AddMinutes(15);
                    dr["status"] = "Startet";
                }
            }
            Save();
        }

        /// <summary>
        /// Henter jobber og jobbstatus
        /// </summary>
        /// <param name="s_nodecode"></param>  
        public override void GetData(string s_nodecode)
        {
            string s_result = "OK";
            // Errors are shown to the user through cUserMessage, not thrown or returned, so the
            // caller gets no sign that loading failed.
            try
            {
                // Each query fills the named table of ds_object. A result other than "OK" becomes
                // a DatabaseException, so the status table is not loaded when the job table fails.
                s_result = activeconn.GetDataSet(ds_object, "t184db_jobber", sel_t184db_jobber);
                if (s_result != "OK") {throw new DatabaseException(s_result);}
                s_result = activeconn.GetDataSet(ds_object, "db_job_status", sel_db_job_status);
                if (s_result != "OK") {throw new DatabaseException(s_result);}
                
            }
            catch(DatabaseException err) { cUserMessage.ShowMessage(err.DatabaseMessage);}
            catch(Exception err) { cUserMessage.ShowMessage(err.Message);}
        }

        /// <summary>
        /// Formaterer dato som kan sendes til jobb
        /// </summary>
        /// <param name="date"></param>
        /// <returns></returns>
        public string DateToString(DateTime date) 
        {
            string sDate = "";
            try
            {
                // The fields are not zero-padded: hour 9 and minute 7 give "-9:7", and day 5 of
                // month 3 gives "5.3." ahead of the year. Save passes this text to SETNEXT.
                sDate = date.Day + "." + date.Month + "." + date.Year + "-" + date.Hour + ":" + date.Minute;
            }
            catch{}
            return sDate;
        }
        /// <summary>
        /// Lagrer det datasettet en har gjort endringer i
        /// </summary>
        public override string Save()  
        {
            string s_result = "OK";
            try
            {
                #region modified rows
                // Each step below throws on failure, so one failure skips every later step and its
                // message becomes the return value.
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    // Only t184db_jobber is written back, but HasChanges checks the whole DataSet,
                    // so an edited db_job_status row also leads into this block.
                    DataTable dt = ds_object.Tables["t184db_jobber"];
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr.RowState == DataRowState.Modified)
                        {
                            if (!object.Equals(dr["status", DataRowVersion.Original], dr["status", DataRowVersion.Current]))
                            {
                                string s_status = dr["status"].ToString();
                                
                            }
                            // Comparing the Original and Current versions shows whether neste_tid
                            // differs from the value the row was loaded with; dba_jobs is touched
                            // only then.
                            if (!object.Equals(dr["neste_tid", DataRowVersion.Original], dr["neste_tid", DataRowVersion.Current]))
                            {
                                //jobb endret, oppdater dba_jobb                                    
                                int db_job_nr = cFunctions.ObjectIdToInt(dr["db_jobb"]);
                                // The two-argument lookup gives an empty table both when the job
                                // does not exist and when the query fails, so in either case
                                // SETNEXT is skipped and only the table row is updated.
                                if (GetDBJobInfo(activeconn, db_job_nr.ToString()).Rows.Count>0)
                                {
                                    // The cast throws on a DBNull neste_tid; the general catch
                                    // then returns that message, and the table update is not run.
                                    string s_date = DateToString((DateTime)dr["neste_tid"]);
                                    s_result = AlterJobNextDate(db_job_nr, s_date);
                                    // The dba_jobs changes are made before UpdateTable, so if a
                                    // later step fails, the dba_jobs entry may already hold the
                                    // new value.
                                    if (s_result != "OK"){ throw new DatabaseException(s_result); }
                                }                               
                            }
                            if (!object.Equals(dr["intervall", DataRowVersion.Original], dr["intervall", DataRowVersion.Current]))
                            {
                                //jobb endret, oppdater dba_jobb                                    
                                int db_job_nr = cFunctions.ObjectIdToInt(dr["db_jobb"]);
                                if (GetDBJobInfo(activeconn, db_job_nr.ToString()).Rows.Count > 0)
                                {
                                    // The interval text goes to SETINTERVAL unchanged.
                                    string s_date = dr["intervall"].ToString();
                                    s_result = AlterJobInterval(db_job_nr, s_date);
                                    if (s_result != "OK") { throw new DatabaseException(s_result); }
                                }
                            }
                        }
                    }
                    // EndEdit commits the values held by any row still in edit mode before the
                    // table is written.
                    this.EndRowEdit(ref dt, DataRowState.Modified);
                    // The update command is registered here, after the SETNEXT and SETINTERVAL
                    // calls that were made through the same connection.
                    Set_t184db_jobber_UpdateCommand();
                    s_result = activeconn.UpdateTable(dt);
                    if (s_result != "OK") { throw new DatabaseException(s_result);}
                }
                #endregion

                #region added rows                
                // Added rows may still have jobbid 0, and EndRowEdit gives them keys before the
                // insert.
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    DataTable dt = ds_object.Tables["t184db_jobber"];
                    foreach (DataRow dr in dt.Rows)
                    {
                       
                    }
                    this.EndRowEdit(ref dt, DataRowState.Added);                    
                    Set_t184db_jobber_InsertCommand();
                    s_result = activeconn.InsertIntoTable(dt);
                    if (s_result != "OK") { throw new DatabaseException(s_result); }
                }
                #endregion

                #region deleted rows
                // A delete is all or nothing at this level: if any deleted row still has a
                // dba_jobs entry, nothing is deleted from the table.
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    DataTable dt = ds_object.Tables["t184db_jobber"];
                   
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr.RowState == DataRowState.Deleted)
                        {
                            // A deleted row's fields can only be read through the Original
                            // version; reading the current value throws.
                            int db_job_nr = cFunctions.ObjectIdToInt(dr["db_jobb", DataRowVersion.Original]);
                            // The three-argument lookup is used here so that a failed query stops
                            // the delete instead of being read as a missing job.
                            DataTable dt_dbjob = GetDBJobInfo(activeconn, db_job_nr.ToString(), out s_result);
                            if (s_result != "OK") { throw new DatabaseException(s_result); }
                            if (dt_dbjob.Rows.Count > 0)
                            {
                                // The message text is looked up under the key "DBJOBRUNNING".
                                throw new DatabaseException(cJTApplicationText.GetUserMessage("DBJOBRUNNING"));
                            }
                        }
                    }
                    Set_t184db_jobber_DeleteCommand();
                    s_result = activeconn.DeleteFromTable(dt);
                    if (s_result != "OK") { throw new DatabaseException(s_result); }
                }
                #endregion
            }
            catch (DatabaseException err)
            {
                // Error texts are returned, not thrown, so callers must compare the result with
                // "OK".
                s_result = err.DatabaseMessage;
            }
            catch (Exception err)
            {
                s_result = err.Message;
            }
            return s_result;            
        }
        #region hjelpefunksjoner
        /// <summary>
        /// BeeginRowEdit-EndRowEdit setter raden i rediger modus. Etter INSERT på 
        /// DataSet er ikke felts hentet fra DB og 'ForeignKeyConstraint' feiler 
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dr_state"></param>
        private void EndRowEdit(ref DataTable dt, DataRowState dr_state)
        {
            string s_result = "OK";
            // Any exception, including a failed id lookup, is swallowed and ends the loop, so
            // later rows keep jobbid 0 and Save still goes on to the insert.
            try
            {
                // Holds the last id given out in this call; the starting value of -1 lets the
                // first lookup result stand.
                int i_lastid = -1;
                foreach (DataRow dr in dt.Rows)
                {
                    if (dr.RowState == dr_state)
                    {
                        if (dr_state == DataRowState.Added)
                        {
                            int newid = cFunctions.ObjectIdToInt(dr["jobbid"]);
                            // A zero or missing jobbid is replaced with max(jobbid)+1 from the
                            // database; within one save each new value is kept above the one
                            // given before it.
                            if (newid==0)
                            {
                                s_result = GetNextJobbID(ref newid);
                                if (s_result != "OK") { throw new DatabaseException(s_result); }
                                // The database maximum does not change until the insert, so every
                                // lookup in one save returns the same value. If each query returns
                                // 8 for three new rows, the rows get 8, 9 and 10.
                                if (newid <= i_lastid) newid = i_lastid + 1;
                                i_lastid = newid;
                            }
                            // Ids given by the caller are also written back, as the int that
                            // ObjectIdToInt returned.
                            dr["jobbid"] = newid;
                        }
                        // EndEdit commits a pending edit; rows that are not in edit mode stay as
                        // they are.
                        dr.EndEdit();
                    }
                }
            }
            catch{}
        }
        /// <summary>
        /// Henter neste PK i t184db_jobber
        /// </summary>
        /// <param name="iObjid"></param>
        private string GetNextJobbID(ref int iObjid)
        {
            string s_result = "OK";
            try
            {
                
                // Only rows already in the database are counted, which is why EndRowEdit raises
                // repeated values.
                string sql = "select " + isyDBC.isyNvl("max(jobbid)+1","0") + " from t184db_jobber";
                s_result = activeconn.GetInteger(sql, ref iObjid);
                // Only DatabaseException is caught here; any other exception reaches the catch in
                // EndRowEdit.
                if (s_result != "OK") { throw new DatabaseException(s_result); }
            }
            catch (DatabaseException err)
            {
                s_result = err.DatabaseMessage;
            }
            return s_result;
        }
        /// <summary>
        /// henter informasjon fra dba_jobs for et gitt job nummer
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="s_dbjob"></param>
        /// <returns></returns>
        public static DataTable GetDBJobInfo(DatabaseHandler activeconn, string s_dbjob)
        {
            DataTable dt_temp = new DataTable();
            // Any exception, for example from a null s_dbjob, gives an empty table instead.
            try
            {
                string s_status;
                dt_temp = GetDBJobInfo(activeconn, s_dbjob, out s_status);
            }
            catch { }
            return dt_temp;
        }
        /// <summary>
        /// henter informasjon fra dba_jobs for et gitt job nummer, og gir resultatet av spørringen
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="s_dbjob"></param>
        /// <param name="s_status">The query's result: "OK" on success, and also when no query is
        /// made. Exceptions are not caught here.</param>
        /// <returns></returns>
        public static DataTable GetDBJobInfo(DatabaseHandler activeconn, string s_dbjob, out string s_status)
        {
            s_status = "OK";
            DataTable dt_temp = new DataTable();
            int i_dbjob;
            // An empty or non-numeric text skips the query and returns an empty table with status
            // "OK". The text " 42 " is trimmed and parsed, giving "where job = 42", while "abc"
            // gives no query. Only the parsed int, never the raw text, goes into the SQL.
            if (s_dbjob.Length > 0 && int.TryParse(s_dbjob.Trim(), out i_dbjob))
            {
                s_status = activeconn.GetDataTable(dt_temp, sel_dba_jobs + " where job = " + i_dbjob.ToString());
                if (s_status != "OK")
                {
                    // A failed query also yields an empty table, so callers of the two-argument
                    // overload cannot tell a failure apart from a job that does not exist.
                    dt_temp = new DataTable();
                }
            }
            return dt_temp;
        }
        #endregion
        #region jobber funksjonalitet
        /// <summary>
        /// Kjører en jobb umiddelbart
        /// </summary>
        /// <param name="conn">DB kommunikasjon</param>
        /// <param name="s_kommando"></param>
        public static string RunJob(DatabaseHandler conn, string s_kommando)
        {
            string s_result = "OK";
            try
            {
                int i_ret = 0;
                // Runs RUNJOB with the command text as input and an "error" output of up to 500
                // characters.
                conn.NewStoredProcedureCommand("db_jobber.RUNJOB");
                conn.NewParameterValueStoredProc("StoredProc", "kommando", "varchar2", 255, s_kommando, "In");
                conn.NewParameterValueStoredProc("StoredProc", "error", "varchar2", 500, null, "Out");
                // Success needs two checks, the execution result and then the procedure's own
                // "error" output, which must be exactly "OK".
                s_result = conn.ExecuteStoredProcedureSQL(ref i_ret);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                s_result = (string)conn.GetOutParameter("error");
                if (s_result != "OK") { throw new DatabaseException(s_result); }
            }
            catch (DatabaseException err)
            {
                s_result = err.DatabaseMessage;
            }
            catch (Exception err)
            {
                s_result = err.Message;
            }
            return s_result;
        }
        /// <summary>
        /// startJob i databasen som en repeterende operasjon utifra parametre i denne mld
        /// </summary>
        /// <param name="i_jobbid">Sendt tilbake fra ev. oppretting av en ny jobb</param>
        /// <param name="s_kommando">stored proc med parametre</param>
        /// <param name="neste_dato">ddmmyyy-hh24:mi (neste gangen jobben skal kjøres)</param>
        /// <param name="s_intervall">intervall i sql (f eks 'sysdate+1' for en daglig jobb)</param>
        public static string StartJob(DatabaseHandler conn,ref int i_jobbid, string s_kommando, string neste_dato, string s_intervall)
        {
            string s_result = "OK";
            try
            {
                int i_ret = 0;
                conn.NewStoredProcedureCommand("db_jobber.STARTJOB");
                conn.NewParameterValueStoredProc("StoredProc", "jobbid", "int", 0, null, "Out");
                conn.NewParameterValueStoredProc("StoredProc", "error", "varchar2", 500, null, "Out");
                conn.NewParameterValueStoredProc("StoredProc", "kommando", "varchar2", 255, s_kommando, "In");
                conn.NewParameterValueStoredProc("StoredProc", "neste_dato", "string", 70, neste_dato, "In");
                conn.NewParameterValueStoredProc("StoredProc", "intervall", "varchar2", 30, s_intervall, "In");
                // Same two-step check as RunJob.
                s_result = conn.ExecuteStoredProcedureSQL(ref i_ret);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                s_result = (string)conn.GetOutParameter("error");
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                // jobbid is read only after both checks pass; on any failure the caller's i_jobbid
                // keeps its earlier value.
                i_jobbid = (int)conn.GetOutParameter("jobbid");
            }
            catch (DatabaseException err)
            {
                s_result = err.DatabaseMessage;
            }
            catch (Exception err)
            {
                s_result = err.Message;
            }
            return s_result;
        }
        /// <summary>
        /// Brekker en repeterende jobb, men fullfører kjøringen av inneværende jobb
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="i_jobbid"></param>
        public static string StopJob(DatabaseHandler conn, int i_jobbid)
        {
            string s_result = "OK";
            try
            {
                int i_ret = 0;
                // Same call pattern as RunJob, with the job number as input.
                conn.NewStoredProcedureCommand("db_jobber.STOPJOB");
                conn.NewParameterValueStoredProc("StoredProc", "jobbid", "int", 0, i_jobbid, "In");
                conn.NewParameterValueStoredProc("StoredProc", "error", "varchar2", 500, null, "Out");
                s_result = conn.ExecuteStoredProcedureSQL(ref i_ret);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                s_result = (string)conn.GetOutParameter("error");
                if (s_result != "OK") { throw new DatabaseException(s_result); }
            }
            catch (DatabaseException err)
            {
                s_result = err.DatabaseMessage;
            }
            catch (Exception err)
            {
                s_result = err.Message;
            }
            return s_result;
        }
        /// <summary>
        /// Endrer neste tid for kjøring i dba_jobs (ikke databasen)
        /// </summary>
        /// <param name="i_dbjobb">unikt job nr i dba_jobs</param>
        /// <param name="new_date">ddmmyyy-hh24:mi</param>
        private string AlterJobNextDate(int i_dbjobb, string new_date)
        {
            string s_result = "OK";
            try
            {
                int i_ret = 0;
                // Uses the instance connection, unlike the static job methods. Save calls it with
                // the dba_jobs number from db_jobb and the text from DateToString.
                activeconn.NewStoredProcedureCommand("db_jobber.SETNEXT");
                activeconn.NewParameterValueStoredProc("StoredProc", "jobbid", "int", 0, i_dbjobb, "In");
                activeconn.NewParameterValueStoredProc("StoredProc", "neste_dato", "varchar2", 70, new_date, "In");
                activeconn.NewParameterValueStoredProc("StoredProc", "error", "varchar2", 500, null, "Out");
                s_result = activeconn.ExecuteStoredProcedureSQL(ref i_ret);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                s_result = (string)activeconn.GetOutParameter("error");
                if (s_result != "OK") { throw new DatabaseException(s_result); }
            }
            catch (DatabaseException err)
            {
                s_result = err.DatabaseMessage;
            }
            catch (Exception err)
            {
                s_result = err.Message;
            }
            return s_result;
        }
        /// <summary>
        /// Endre intervallet for kjøring i dba_jobs (ikke databasen)
        /// </summary>
        /// <param name="i_dbjobb">unikt job nr i dba_jobs</param>
        /// <param name="s_intervall">sql intervall, f eks sysdate +1 for en daglig jobb</param>
        private string AlterJobInterval(int i_dbjobb, string s_intervall)
        {
            string s_result = "OK";
            try
            {
                int i_ret = 0;
                // Save calls this with the row's new intervall text, passed on unchanged, after
                // the same dba_jobs existence check.
                activeconn.NewStoredProcedureCommand("db_jobber.SETINTERVAL");
                activeconn.NewParameterValueStoredProc("StoredProc", "jobbid", "int", 0, i_dbjobb, "In");
                activeconn.NewParameterValueStoredProc("StoredProc", "intervall", "varchar2", 30, s_intervall, "In");
                activeconn.NewParameterValueStoredProc("StoredProc", "error", "varchar2", 500, null, "Out");
                s_result = activeconn.ExecuteStoredProcedureSQL(ref i_ret);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                s_result = (string)activeconn.GetOutParameter("error");
                if (s_result != "OK") { throw new DatabaseException(s_result); }
            }
            catch (DatabaseException err)
            {
                s_result = err.DatabaseMessage;
            }
            catch (Exception err)
            {
                s_result = err.Message;
            }
            return s_result;
        }
        #endregion
        #endregion
    }
}
