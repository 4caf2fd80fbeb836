/*
 * Lays out in-memory tables, parameterised SQL commands and save routines for t168rcm_jobb,
 * t247varsel, t264kvittskjema, t262kvittskjema_verdi and t157maletype, all working through the
 * shared activeconn connection. Rows are staged in a caller's DataSet: InsertNewRow_* creates the
 * table on first use and adds a row. Save_* then walks the rows by RowState, fills in or derives
 * missing values, sets the matching insert, update or delete command on activeconn, and passes the
 * whole table to InsertIntoTable, UpdateTable or DeleteFromTable. The command last set on
 * activeconn is therefore state these methods share, and each save sets its own command just
 * before the table call. CloseAlert skips the DataSet and works directly in the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using JTDBConn;

namespace WELDEBEX
{
    public partial class cRelTables : IDisposable
    {
        /// <summary>
        /// Builds an empty table named s_tablename with 30 typed columns and adds it to ds_object.
        /// Nothing here catches errors, so an exception such as DataSet.Tables.Add throwing
        /// DuplicateNameException for an existing name reaches the caller.
        /// InsertNewRow_t168rcm_jobb avoids that case by checking for the table first.
        /// </summary>
        public void t168rcm_jobb_DataSet(ref DataSet ds_object, string s_tablename)
        {
            System.Data.DataTable dataTable = new System.Data.DataTable(s_tablename);
            dataTable.Columns.Add(new DataColumn("analyse_id", typeof(Int32)));
            dataTable.Columns.Add(new DataColumn("vedltilt_id", typeof(Int32)));
            dataTable.Columns.Add(new DataColumn("objectid", typeof(Int32)));
            dataTable.Columns.Add(new DataColumn("objid", typeof(Int32)));
            dataTable.Columns.Add(new DataColumn("vedltype", typeof(String)));
            dataTable.Columns.Add(new DataColumn("interv", typeof(double)));
            dataTable.Columns.Add(new DataColumn("interv_enh", typeof(String)));
            dataTable.Columns.Add(new DataColumn("valgtype", typeof(String)));
            dataTable.Columns.Add(new DataColumn("kommentar", typeof(String)));
            dataTable.Columns.Add(new DataColumn("avd", typeof(String)));
            dataTable.Columns.Add(new DataColumn("funksjon", typeof(String)));
            dataTable.Columns.Add(new DataColumn("funkfeil", typeof(String)));
            dataTable.Columns.Add(new DataColumn("feilmode", typeof(String)));
            dataTable.Columns.Add(new DataColumn("feilaarsak", typeof(String)));
            dataTable.Columns.Add(new DataColumn("ovskrift", typeof(String)));
            dataTable.Columns.Add(new DataColumn("styringstype", typeof(String)));
            dataTable.Columns.Add(new DataColumn("forfdato", typeof(DateTime)));
            dataTable.Columns.Add(new DataColumn("s_forfdato", typeof(DateTime)));
            dataTable.Columns.Add(new DataColumn("varighet", typeof(Int32)));
            dataTable.Columns.Add(new DataColumn("jobbspes_k", typeof(string)));
            dataTable.Columns.Add(new DataColumn("tidant_forf", typeof(Int32)));
            dataTable.Columns.Add(new DataColumn("hvatid_forf", typeof(string)));
            dataTable.Columns.Add(new DataColumn("nedetid", typeof(float)));
            dataTable.Columns.Add(new DataColumn("ned_enh", typeof(string)));
            dataTable.Columns.Add(new DataColumn("jobbkat_k", typeof(string)));
            dataTable.Columns.Add(new DataColumn("utf_avd", typeof(string)));
            dataTable.Columns.Add(new DataColumn("arsak_k", typeof(string)));
            dataTable.Columns.Add(new DataColumn("omstendighet", typeof(string)));
            dataTable.Columns.Add(new DataColumn("kategori", typeof(string)));
            dataTable.Columns.Add(new DataColumn("status_k", typeof(string)));
            
            // The table is added without rows, so its first rows come from
            // InsertNewRow_t168rcm_jobb.
            ds_object.Tables.Add(dataTable);
        }

        /// <summary>
        /// Adds one row to t168rcm_jobb holding the ids taken from lovnode, and returns "OK" or the
        /// error text. The row is left in the Added state, which is what Save_t168rcm_jobb_insert
        /// selects later. Only the id columns are set here; every other column stays DBNull.
        /// </summary>
        public string InsertNewRow_t168rcm_jobb(ref DataSet ds, cNodeType lovnode, string s_anid, string s_vedid)
        {
            string s_message = "OK";
            try
            {
                
                // The DataSet indexer returns null for an unknown table name, so the table is
                // created on the first call and reused after that.
                if (ds.Tables["t168rcm_jobb"] == null)
                {
                    t168rcm_jobb_DataSet(ref ds, "t168rcm_jobb");
                }

                DataRow newrow;
                newrow = ds.Tables["t168rcm_jobb"].NewRow();
                
                
                // For a "JS" node, the node code is the job object itself and the two ids come
                // from the caller. Because the columns are Int32, each string must convert to an
                // integer. A value that cannot be converted throws, and the error text is
                // returned.
                if (lovnode.ObjectCategory == "JS")
                {
                    newrow["objectid"] = lovnode.NodeCode;
                    newrow["analyse_id"] = s_anid;
                    newrow["vedltilt_id"] = s_vedid;
                }
                else
                {
                    // The whole node code is the default analyse id, used when no second id can be
                    // found.
                    string s_analyse = lovnode.NodeCode;
                    string s_vedltilt = null;
                    // A node backed by a row of rcm_vedltilt (the table name is compared in lower
                    // case) supplies both ids directly from that row's columns.
                    if (lovnode.NodeRow.Table.TableName.ToLower() == "rcm_vedltilt")
                    {
                        s_analyse = lovnode.NodeRow["analyse_id"].ToString();
                        s_vedltilt = lovnode.NodeRow["vedltilt_id"].ToString();
                    }
                    else
                    {
                        // Otherwise the code is split at its first hyphen, so "12-3" gives analyse
                        // "12" and vedltilt "3". Because the test is i_mult > 0, a code with no
                        // hyphen, or one that starts with a hyphen, is kept whole as the analyse
                        // id.
                        int i_mult = lovnode.NodeCode.IndexOf("-");
                        if (i_mult > 0)
                        {
                            s_analyse = lovnode.NodeCode.Substring(0, i_mult);
                            s_vedltilt = lovnode.NodeCode.Substring(i_mult + 1);
                        }
                        else
                        {
                            s_analyse = lovnode.NodeCode;
                        }
                    }
                    newrow["analyse_id"] = s_analyse;
                    // The cast to object lets ?? mix a string with DBNull. A node with no second
                    // id stores DBNull rather than null.
                    newrow["vedltilt_id"] = (object)s_vedltilt ?? DBNull.Value;
                }
                
                
                // Rows.Add puts the row in the Added state, and only rows in that state are
                // handled by Save_t168rcm_jobb_insert.
                ds.Tables["t168rcm_jobb"].Rows.Add(newrow);
            }
            catch (cDBException db)
            {
                s_message = db.JTMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Completes each Added row of t168rcm_jobb, then inserts the table. A blank analyse_id,
        /// vedltilt_id or objectid is filled from the matching argument when that argument is
        /// non-null. If objectid is blank and s_jobobj is null, a new cJobSpes is built from the
        /// row and saved, and its ObjectID is written back into the row. The first failure stops
        /// the loop, skips the insert, and comes back as the returned message.
        /// </summary>
        public string Save_t168rcm_jobb_insert(ref DataSet ds_object, string s_analyse, string s_vedltilt, string s_jobobj)
        {
            string s_message = "OK";
            try
            {
                DataTable dt_save;
                dt_save = ds_object.Tables["t168rcm_jobb"];
                if (dt_save != null)
                {
                    DataRow myDataRow;
                    // An index loop over every row. Only Added rows are changed, and the row
                    // collection itself is not altered while looping.
                    for (int i = 0; i < dt_save.Rows.Count; i++)
                    {
                        myDataRow = dt_save.Rows[i];
                        if (myDataRow.RowState == System.Data.DataRowState.Added)
                        {
                            // DBNull.Value.ToString() is the empty string, so both a DBNull value
                            // and an empty value count as blank here.
                            if (myDataRow["analyse_id"].ToString().Length == 0)
                            {
                                if (s_analyse != null)
                                {
                                    myDataRow["analyse_id"] = s_analyse;
                                }
                            }
                            if (myDataRow["vedltilt_id"].ToString().Length == 0)
                            {
                                if (s_vedltilt != null)
                                {
                                    myDataRow["vedltilt_id"] = s_vedltilt;
                                }
                            }
                            if (myDataRow["objectid"].ToString().Length == 0)
                            {
                                if (s_jobobj != null)
                                {
                                    myDataRow["objectid"] = s_jobobj;
                                }
                                else
                                {
                                    // Any pending edit on the row is ended before the row is
                                    // handed to CreateFromRCM.
                                    myDataRow.EndEdit();
                                    // The new cJobSpes uses this class's activeconn, so its save
                                    // goes through the same connection as the table insert below.
                                    cJobSpes myJobSpes = new cJobSpes(activeconn, "JS", 1);

                                    myJobSpes.CreateFromRCM(myDataRow);

                                    // A save result other than "OK" is turned into a cDBException.
                                    // The remaining rows are then left unprocessed and
                                    // InsertIntoTable is not reached.
                                    s_message = myJobSpes.Save();
                                    if (s_message != "OK")
                                    {
                                        throw new cDBException(s_message);
                                    }

                                    // The id of the object just saved becomes this row's objectid,
                                    // so the inserted row points at it.
                                    myDataRow["objectid"] = myJobSpes.ObjectID;

                                    myJobSpes.Dispose();
                                }
                            }

                            myDataRow.EndEdit();
                        }
                    }

                    
                    // The insert command is put on activeconn right before the table is handed
                    // over, because InsertIntoTable runs on the connection's current state.
                    Set_t168rcm_jobb_InsertCommand();
                    s_message = activeconn.InsertIntoTable(ref dt_save);
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                }
            }
            catch (cDBException db)
            {
                s_message = db.JTMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            finally
            {
            }
            return s_message;
        }

        /// <summary>
        /// Writes the Modified rows of t168rcm_jobb back with UpdateTable. When b_fromanalysis is
        /// true, each modified row first updates and saves the cJobSpes loaded by the row's
        /// objectid. When it is false, only the table update runs. A failing cJobSpes save stops
        /// the loop before UpdateTable is called.
        /// </summary>
        public string Save_t168rcm_jobb_update(ref DataSet ds_object, bool b_fromanalysis)
        {
            string s_message = "OK";
            try
            {
                DataTable dt_save;
                dt_save = ds_object.Tables["t168rcm_jobb"];
                if (dt_save != null)
                {
                    // foreach works here because the loop only reads rows and ends their edits; it
                    // neither adds nor removes rows.
                    foreach (DataRow myDataRow in dt_save.Rows)
                    {
                        if (myDataRow.RowState == System.Data.DataRowState.Modified)
                        {
                            if (b_fromanalysis)
                            {
                                // A DBNull objectid becomes the empty string when passed to the
                                // cJobSpes constructor.
                                cJobSpes myJobSpes = new cJobSpes(activeconn, myDataRow["objectid"].ToString());

                                myJobSpes.UpdateFromRCM(myDataRow);

                                s_message = myJobSpes.Save();
                                if (s_message != "OK")
                                {
                                    throw new cDBException(s_message);
                                }

                                myJobSpes.Dispose();
                            }
                            myDataRow.EndEdit();
                        }
                    }

                    
                    // The update command is placed on activeconn right before UpdateTable uses it.
                    Set_t168rcm_jobb_UpdateCommand();
                    s_message = activeconn.UpdateTable(ref dt_save);
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                }
            }
            catch (cDBException db)
            {
                s_message = db.JTMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            finally
            {
            }
            return s_message;
        }

        /// <summary>
        /// Deletes the table's deleted rows through DeleteFromTable. b_fromjob picks the command:
        /// true uses Set_t168rcm_jobb_DeleteCommand and false uses
        /// Set_t168rcm_jobb_DeleteCommand_job. No rows are inspected here, so choosing which rows
        /// to delete is left to DeleteFromTable and the chosen command.
        /// </summary>
        public string Save_t168rcm_jobb_delete(ref DataSet ds_object, bool b_fromjob)
        {
            string s_message = "OK";
            try
            {
                DataTable dt_save;
                dt_save = ds_object.Tables["t168rcm_jobb"];
                if (dt_save != null)
                {
                    if (b_fromjob)
                    {
                        Set_t168rcm_jobb_DeleteCommand();
                    }
                    else
                    {
                        Set_t168rcm_jobb_DeleteCommand_job();
                    }
                    s_message = activeconn.DeleteFromTable(ref dt_save);
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                }
            }
            catch (cDBException db)
            {
                s_message = db.JTMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            finally
            {
            }
            return s_message;
        }

        /// <summary>
        /// A read-only accessor that returns the sel_t247varsel field as stored.
        /// </summary>
        public string Select_t247varsel
        {
            get { return sel_t247varsel; }
        }

        /// <summary>
        /// Sets the t247varsel delete command, keyed on rel_object and varsl_nr. Parameters are
        /// added in the same order as the ? marks, which bind by position. Any exception is
        /// swallowed, so a failure leaves activeconn with whatever command it had before.
        /// </summary>
        public void Set_t247varsel_DeleteCommand()
        {
            try
            {
                string ls_sql;
                ls_sql = "Delete from t247varsel where rel_object = ? and varsl_nr = ?";
                activeconn.NewDeleteCommand(ls_sql);
                activeconn.NewParameterOld("Delete", "rel_object", "varchar2", 30);
                activeconn.NewParameterOld("Delete", "varsl_nr", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the t247varsel insert command with ten parameters. They are added in the order of
        /// the column list and the ten ? marks, and that order must match for the values to land in
        /// the right columns.
        /// </summary>
        public void Set_t247varsel_InsertCommand()
        {
            try
            {
                string ls_sql;
                ls_sql = "Insert into t247varsel (rel_object, varsl_nr, navn, tekst, dato_varsel, reg_av, status, type, intervall, intervall_enh) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(ls_sql);
                activeconn.NewParameter("Insert", "rel_object", "varchar2", 30);
                activeconn.NewParameter("Insert", "varsl_nr", "int", 0);
                activeconn.NewParameter("Insert", "navn", "varchar2", 255);
                activeconn.NewParameter("Insert", "tekst", "varchar2", 2000);
                activeconn.NewParameter("Insert", "dato_varsel", "date", 70);
                activeconn.NewParameter("Insert", "reg_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "status", "varchar2", 1);
                activeconn.NewParameter("Insert", "type", "varchar2", 1);
                activeconn.NewParameter("Insert", "intervall", "int", 0);
                activeconn.NewParameter("Insert", "intervall_enh", "varchar2", 1);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the t247varsel update command with twelve ? marks. The key columns rel_object and
        /// varsl_nr appear twice: through NewParameterNew for the SET list and through
        /// NewParameterOld for the WHERE clause. Those two calls sit at the start and end of the
        /// list, matching where the key columns appear in the statement.
        /// </summary>
        public void Set_t247varsel_UpdateCommand()
        {
            try
            {
                string ls_sql;
                ls_sql = "Update t247varsel set rel_object = ?, varsl_nr = ?, navn = ?, tekst = ?, dato_varsel = ?, reg_av = ?, status = ?, type = ?, intervall = ?, intervall_enh = ? where rel_object = ? and varsl_nr = ?";
                activeconn.NewUpdateCommand(ls_sql);
                activeconn.NewParameterNew("Update", "rel_object", "varchar2", 30);
                activeconn.NewParameterNew("Update", "varsl_nr", "int", 0);
                activeconn.NewParameter("Update", "navn", "varchar2", 255);
                activeconn.NewParameter("Update", "tekst", "varchar2", 2000);
                activeconn.NewParameter("Update", "dato_varsel", "date", 70);
                activeconn.NewParameter("Update", "reg_av", "varchar2", 10);
                activeconn.NewParameter("Update", "status", "varchar2", 1);
                activeconn.NewParameter("Update", "type", "varchar2", 1);
                activeconn.NewParameter("Update", "intervall", "int", 0);
                activeconn.NewParameter("Update", "intervall_enh", "varchar2", 1);
                activeconn.NewParameterOld("Update", "rel_object", "varchar2", 30);
                activeconn.NewParameterOld("Update", "varsl_nr", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        
        /// <summary>
        /// Adds one t247varsel row whose only set column is rel_object = s_obj, creating the table
        /// first if it is missing. varsl_nr, status and reg_av are filled in later by
        /// Save_t247varsel_insert. The row's other columns stay DBNull unless the caller sets them
        /// before saving.
        /// </summary>
        public string InsertNewRow_t247varsel(ref DataSet ds, string s_obj, string s_cat, string s_var, string s_rescode, string s_restype, string s_tablename)
        {
            
            string s_message = "OK";
            try
            {
                
                // The table is created on the first call only. t247varsel_DataSet swallows its own
                // errors, so if it fails the NewRow call below throws, and that error text is what
                // gets returned.
                if (ds.Tables["t247varsel"] == null)
                {
                    t247varsel_DataSet(ref ds);
                }
                DataRow newrow;
                newrow = ds.Tables["t247varsel"].NewRow();
                
                newrow["rel_object"] = s_obj;
                
                ds.Tables["t247varsel"].Rows.Add(newrow);
            }
            catch (cDBException db)
            {
                s_message = db.JTMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Numbers, defaults and stamps each Added row of t247varsel, then inserts the whole table.
        /// Unlike the other save methods, a non-"OK" result from InsertIntoTable is returned as it
        /// is instead of being rethrown, which leads to the same returned text.
        /// </summary>
        internal string Save_t247varsel_insert(ref DataSet ds)
        {
            string s_message = "OK";
            try
            {
                DataTable dt_save;
                dt_save = ds.Tables["t247varsel"];
                if (dt_save != null)
                {
                    DataRow myDataRow;
                    // d_next maps each rel_object to the last number handed out in this call.
                    // Numbering therefore restarts from the database on every call of this method.
                    int i_next = -1;
                    Dictionary<string, int> d_next = new Dictionary<string, int>();
                    for (int i = 0; i < dt_save.Rows.Count; i++)
                    {
                        myDataRow = dt_save.Rows[i];
                        if (myDataRow.RowState == System.Data.DataRowState.Added)
                        {
                            // The next free number is read once per rel_object, from the database,
                            // for the first added row of that object. Later added rows of the same
                            // object just count up from it. For example, if the database returns 5,
                            // three new rows of one object get 5, 6 and 7.
                            string s_relobj = myDataRow["rel_object"].ToString();
                            // rel_object is read with ToString, so rows whose rel_object is DBNull
                            // all share one counter under the empty-string key.
                            if (!d_next.TryGetValue(s_relobj, out i_next))
                            {
                                i_next = JTLib.cFunctions.GetNextVarsl_nr(activeconn, s_relobj);
                            }
                            else
                            {
                                i_next++;
                            }
                            d_next[s_relobj] = i_next;

                            myDataRow["varsl_nr"] = i_next;
                            
                            // A status that is empty or DBNull is set to "A"; any status already
                            // given is kept.
                            string s_status = myDataRow["status"].ToString();
                            if (s_status.Length == 0)
                            {
                                myDataRow["status"] = "A";
                            }

                            // reg_av is overwritten on every added row with
                            // JTLib.cStartData.JTUser, even if the caller set it.
                            myDataRow["reg_av"] = JTLib.cStartData.JTUser;
    
                            myDataRow.EndEdit();
                        }
                    }

                    
                    // The insert command must be on activeconn before InsertIntoTable runs; it is
                    // set after the loop because the loop itself issues no commands.
                    Set_t247varsel_InsertCommand();
                    s_message = activeconn.InsertIntoTable(ref dt_save);
                }
            }
            catch (cDBException db)
            {
                s_message = db.JTMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            finally
            {
            }
            return s_message;
        }

        /// <summary>
        /// Reads one t247varsel row by rel_object and varsl_nr and updates it according to its
        /// type. For type "e" or "j" (either case), the status is set to 'L'. For type "g",
        /// dato_varsel is moved forward by intervall in the unit given by intervall_enh. Any other
        /// type, or no matching row, changes nothing, and "OK" is returned.
        /// </summary>
        public static string CloseAlert(JTDBConn.cDBConn activeconn, string s_parentobjectid, string s_varsl_nr)
        {
            string message = "OK";
            try
            {
                // Single quotes are doubled so the id can sit inside the quoted SQL literal. A
                // null id stays null and concatenates as an empty string, giving rel_object = ''.
                string s_relobject = s_parentobjectid == null ? null : s_parentobjectid.Replace("'", "''");
                // int.Parse throws on null or non-numeric text, and that error text is returned.
                // The parsed number is what gets written into the SQL.
                int i_varsl_nr = int.Parse(s_varsl_nr);
                DataTable dt_alert = new DataTable();
                string s_sql = "select status, type, dato_varsel, intervall, intervall_enh from t247varsel where rel_object = '" +
                    s_relobject + "' and varsl_nr = " + i_varsl_nr;

                message = activeconn.GetDataTable(ref dt_alert, s_sql);
                if (message != "OK")
                {
                    throw new JTDBConn.cDBException(message);
                }
                // No matching row means no statement is run, and message stays "OK".
                if (dt_alert.Rows.Count > 0)
                {
                    string s_alert_cmd = "";
                    DataRow dr_alert = dt_alert.Rows[0];
                    if (dr_alert["type"].ToString().ToLower() == "e" || dr_alert["type"].ToString().ToLower() == "j")
                    {
                        // This changes only the local copy; the database change comes from
                        // s_alert_cmd.
                        dr_alert["status"] = "L";
                        s_alert_cmd = "update t247varsel set status = 'L' where rel_object = '" +
                            s_relobject + "' and varsl_nr = " + i_varsl_nr;
                    }
                    else if (dr_alert["type"].ToString().ToLower() == "g")
                    {
                        string s_interval = dr_alert["intervall"].ToString();
                        string s_intervenh = dr_alert["intervall_enh"].ToString();
                        string s_alertdate = dr_alert["dato_varsel"].ToString();
                        // The date and interval are read back from their string forms. For DBNull
                        // both become "", and Convert.ToDateTime("") and Convert.ToInt32("") throw
                        // FormatException, which ends up as the returned message.
                        DateTime dt_alertdate = Convert.ToDateTime(s_alertdate);
                        Int32 i_interval = Convert.ToInt32(s_interval);
                        // An empty unit cannot be added to a date, so the user message for
                        // "NOUNIT" is thrown and returned as the result.
                        if (s_intervenh.Length > 0)
                        {
                            // These cases are case-sensitive, unlike the type test above. A unit
                            // such as "d" matches nothing, so the date stays the same, but the
                            // update below is still built and writes that unchanged date.
                            switch (s_intervenh)
                            {
                                case "D":
                                    dt_alertdate = dt_alertdate.AddDays(i_interval);
                                    break;
                                case "U":
                                    // "U" counts in sevens of days, so an interval of 3 adds 21
                                    // days.
                                    dt_alertdate = dt_alertdate.AddDays((7 * i_interval));
                                    break;
                                case "M":
                                    // AddMonths clamps to the last day of the target month, so the
                                    // 31st plus one month on a 30-day month lands on the 30th.
                                    dt_alertdate = dt_alertdate.AddMonths(i_interval);
                                    break;
                                case "A":
                                    dt_alertdate = dt_alertdate.AddYears(i_interval);
                                    break;
                            }

                            // Only the day, month and year are kept, so any time of day in
                            // dato_varsel is dropped. The .NET pattern dd.MM.yyyy and the database
                            // pattern dd.mm.yyyy describe the same layout.
                            s_alert_cmd = "update t247varsel set dato_varsel = to_date('" + dt_alertdate.ToString("dd.MM.yyyy") + "', 'dd.mm.yyyy') where rel_object = '" +
                                s_relobject + "' and varsl_nr = " + i_varsl_nr;
                        }
                        else
                        {
                            throw new System.Exception(JTLib.cJTApplicationText.GetUserMessage("NOUNIT"));
                        }
                    }

                    // The command stays empty when the type matched no branch, so nothing is sent
                    // to the database.
                    if (s_alert_cmd.Length > 0)
                    {
                        // The update is issued as literal SQL with no parameters; i_count receives
                        // the affected row count but is not checked.
                        activeconn.NewUpdateCommand(s_alert_cmd);
                        int i_count = -1;
                        message = activeconn.ExecuteUpdateSQL(ref i_count);
                        if (message != "OK")
                        {
                            throw new JTDBConn.cDBException(message);
                        }
                    }
                }

            }
            catch (cDBException db)
            {
                message = db.JTMessage;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Builds the t247varsel table with the same ten columns, in the same order, as the insert
        /// command. Any exception is swallowed; for example, an existing table of that name leaves
        /// ds_object as it was, and InsertNewRow_t247varsel then reports the later failure.
        /// </summary>
        public void t247varsel_DataSet(ref DataSet ds_object)
        {
            try
            {
                System.Data.DataTable dataTable = new System.Data.DataTable("t247varsel");
                dataTable.Columns.Add(new DataColumn("rel_object", typeof(String)));
                dataTable.Columns.Add(new DataColumn("varsl_nr", typeof(Int32)));
                dataTable.Columns.Add(new DataColumn("navn", typeof(String)));
                dataTable.Columns.Add(new DataColumn("tekst", typeof(String)));
                dataTable.Columns.Add(new DataColumn("dato_varsel", typeof(DateTime)));
                dataTable.Columns.Add(new DataColumn("reg_av", typeof(String)));
                dataTable.Columns.Add(new DataColumn("status", typeof(String)));
                dataTable.Columns.Add(new DataColumn("type", typeof(String)));
                dataTable.Columns.Add(new DataColumn("intervall", typeof(Int32)));
                dataTable.Columns.Add(new DataColumn("intervall_enh", typeof(String)));
                
                ds_object.Tables.Add(dataTable);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// A read-only accessor that returns the sel_t264kvittskjema field as stored.
        /// </summary>
        public string Select_t264kvittskjema
        {
            get { return sel_t264kvittskjema; }
        }

        /// <summary>
        /// Sets the t264kvittskjema delete command, keyed on skjemaid bound through
        /// NewParameterOld; errors are swallowed.
        /// </summary>
        public void Set_t264kvittskjema_DeleteCommand()
        {
            try
            {
                string ls_sql;
                
                ls_sql = "Delete from  t264kvittskjema where skjemaid = ?";
                activeconn.NewDeleteCommand(ls_sql);
                activeconn.NewParameterOld("Delete", "skjemaid", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the t264kvittskjema insert command with sixteen parameters. They are added in the
        /// same order as the column list and the ? marks they bind to by position.
        /// </summary>
        public void Set_t264kvittskjema_InsertCommand()
        {
            try
            {
                string ls_sql;
                ls_sql = "Insert into t264kvittskjema (skjemaid, kategori, objid, objectid, kvittert_dato, kvittert_av, opprettet_dato, opprettet_av, endret_dato, endret_av, kommentar, godkjent, godkjent_av, godkjent_dato, ansvarlig, historikk) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(ls_sql);
                activeconn.NewParameter("Insert", "skjemaid", "int", 0);
                activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
                activeconn.NewParameter("Insert", "objid", "int", 0);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "kvittert_dato", "date", 70);
                activeconn.NewParameter("Insert", "kvittert_av", "varchar2", 255);
                activeconn.NewParameter("Insert", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "endret_dato", "date", 70);
                activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "kommentar", "varchar2", 4000);
                activeconn.NewParameter("Insert", "godkjent", "varchar2", 1);
                activeconn.NewParameter("Insert", "godkjent_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "godkjent_dato", "date", 70);
                activeconn.NewParameter("Insert", "ansvarlig", "varchar2", 255);
                activeconn.NewParameter("Insert", "historikk", "varchar2", 4000);
 
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the t264kvittskjema update command with seventeen ? marks. skjemaid is bound
        /// first through NewParameterNew for the SET list and last through NewParameterOld for the
        /// WHERE clause.
        /// </summary>
        public void Set_t264kvittskjema_UpdateCommand()
        {
            try
            {
                string ls_sql;
                ls_sql = "Update t264kvittskjema set skjemaid = ?, kategori = ?, objid = ?, objectid = ?, kvittert_dato = ?, kvittert_av = ?, opprettet_dato = ?, opprettet_av = ?, endret_dato = ?, endret_av = ?, kommentar = ?, godkjent = ?, godkjent_av = ?, godkjent_dato = ?, ansvarlig = ?, historikk = ? where skjemaid = ?";
                activeconn.NewUpdateCommand(ls_sql);
                activeconn.NewParameterNew("Update", "skjemaid", "int", 0);
                activeconn.NewParameter("Update", "kategori", "varchar2", 10);
                activeconn.NewParameter("Update", "objid", "int", 0);
                activeconn.NewParameter("Update", "objectid", "int", 0);
                activeconn.NewParameter("Update", "kvittert_dato", "date", 70);
                activeconn.NewParameter("Update", "kvittert_av", "varchar2", 255);
                activeconn.NewParameter("Update", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Update", "endret_dato", "date", 70);
                activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Update", "kommentar", "varchar2", 4000);
                activeconn.NewParameter("Update", "godkjent", "varchar2", 1);
                activeconn.NewParameter("Update", "godkjent_av", "varchar2", 10);
                activeconn.NewParameter("Update", "godkjent_dato", "date", 70);
                activeconn.NewParameter("Update", "ansvarlig", "varchar2", 255);
                activeconn.NewParameter("Update", "historikk", "varchar2", 4000);
                activeconn.NewParameterOld("Update", "skjemaid", "int", 0);
              }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the t264kvittskjema table with the same sixteen columns as the insert command;
        /// any exception, such as an existing table of that name, is swallowed.
        /// </summary>
        public void t264kvittskjema_DataSet(ref DataSet ds_object)
        {
            try
            {
                System.Data.DataTable dataTable = new System.Data.DataTable("t264kvittskjema");
                dataTable.Columns.Add(new DataColumn("skjemaid", typeof(Int32)));
                dataTable.Columns.Add(new DataColumn("kategori", typeof(String)));
                dataTable.Columns.Add(new DataColumn("objid", typeof(Int32)));
                dataTable.Columns.Add(new DataColumn("objectid", typeof(Int32)));
                dataTable.Columns.Add(new DataColumn("kvittert_dato", typeof(DateTime)));
                dataTable.Columns.Add(new DataColumn("kvittert_av", typeof(String)));
                dataTable.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                dataTable.Columns.Add(new DataColumn("opprettet_av", typeof(String)));
                dataTable.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
                dataTable.Columns.Add(new DataColumn("endret_av", typeof(String)));
                dataTable.Columns.Add(new DataColumn("kommentar", typeof(String)));
                dataTable.Columns.Add(new DataColumn("godkjent", typeof(String)));
                dataTable.Columns.Add(new DataColumn("godkjent_av", typeof(String)));
                dataTable.Columns.Add(new DataColumn("godkjent_dato", typeof(DateTime)));
                dataTable.Columns.Add(new DataColumn("ansvarlig", typeof(String)));
                dataTable.Columns.Add(new DataColumn("historikk", typeof(String)));
 
                ds_object.Tables.Add(dataTable);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Deletes the forms marked as deleted. First, for each Deleted row, it removes that form's
        /// rows in t262kvittskjema_verdi with a direct statement. Then it sets the delete command
        /// and passes the table to DeleteFromTable. If any statement fails, an exception is thrown,
        /// so DeleteFromTable is not reached.
        /// </summary>
        public string Save_t264kvittskjema_delete(ref DataSet ds_object)
        {
            string s_message = "OK";
            try
            {
                DataTable dt_save;
                dt_save = ds_object.Tables["t264kvittskjema"];
                if (dt_save != null)
                {
                    foreach (DataRow myDataRow in dt_save.Rows)
                    {
                        // Only rows in the Deleted state lead to a t262kvittskjema_verdi delete;
                        // other rows are skipped here.
                        if (myDataRow.RowState == System.Data.DataRowState.Deleted)
                        {
                            // A deleted row's current values throw DeletedRowInaccessibleException
                            // when read, so skjemaid is read from the Original version.
                            string s_skjema = myDataRow["skjemaid", DataRowVersion.Original].ToString();
                            // skjemaid is an Int32 column, so its text goes into the SQL as a bare
                            // number, for example "... where skjemaid = 42".
                            string s_delcmd = "delete from t262kvittskjema_verdi where skjemaid = " + s_skjema;
                            int i_affect = 0;
                            activeconn.NewNonQueryCommand(s_delcmd);
                            s_message = activeconn.ExecuteNonQuerySQL(ref i_affect);
                            if (s_message != "OK")
                            {
                                throw new cDBException(s_message);
                            }
                        }
                    }
                    // The form delete runs only after every child delete above has returned "OK".
                    Set_t264kvittskjema_DeleteCommand();
                    s_message = activeconn.DeleteFromTable(ref dt_save);
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                }
            }
            catch (cDBException db)
            {
                s_message = db.JTMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            finally
            {
            }
            return s_message;
        }

        /// <summary>
        /// A read-only accessor that returns the sel_t262kvittskjema_verdi field as stored.
        /// </summary>
        public string Select_t262kvittskjema_verdi
        {
            get { return sel_t262kvittskjema_verdi; }
        }

        /// <summary>
        /// Sets the t262kvittskjema_verdi delete command on the composite key skjemaid and indeks,
        /// both bound through NewParameterOld in placeholder order; errors are swallowed.
        /// </summary>
        public void Set_t262kvittskjema_verdi_DeleteCommand()
        {
            try
            {
                string ls_sql;
                
                ls_sql = "Delete from  t262kvittskjema_verdi where skjemaid = ? and indeks = ? ";
                activeconn.NewDeleteCommand(ls_sql);
                activeconn.NewParameterOld("Delete", "skjemaid", "int", 0);
                activeconn.NewParameterOld("Delete", "indeks", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the t262kvittskjema_verdi insert command with thirteen parameters, added in the
        /// same order as the column list and the ? marks.
        /// </summary>
        public void Set_t262kvittskjema_verdi_InsertCommand()
        {
            try
            {
                string ls_sql;
                ls_sql = "Insert into t262kvittskjema_verdi (skjemaid, indeks, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, verdi_dato, verdi, reg_dato, reg_av, kommentar) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(ls_sql);
                activeconn.NewParameter("Insert", "skjemaid", "int", 0);
                activeconn.NewParameter("Insert", "indeks", "int", 0);
                activeconn.NewParameter("Insert", "ledetekst_no", "varchar2", 255);
                activeconn.NewParameter("Insert", "ledetekst_en", "varchar2", 255);
                activeconn.NewParameter("Insert", "ledetekst_se", "varchar2", 255);
                activeconn.NewParameter("Insert", "ledetekst_de", "varchar2", 255);
                activeconn.NewParameter("Insert", "ledetekst_es", "varchar2", 255);
                activeconn.NewParameter("Insert", "ledetekst_fr", "varchar2", 255);
                activeconn.NewParameter("Insert", "verdi_dato", "date", 70);
                activeconn.NewParameter("Insert", "verdi", "varchar2", 255);
                activeconn.NewParameter("Insert", "reg_dato", "date", 70);
                activeconn.NewParameter("Insert", "reg_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "kommentar", "varchar2", 255);
 
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the t262kvittskjema_verdi update command with fifteen ? marks. skjemaid and
        /// indeks are bound through NewParameterNew at the start for the SET list and through
        /// NewParameterOld at the end for the WHERE clause.
        /// </summary>
        public void Set_t262kvittskjema_verdi_UpdateCommand()
        {
            try
            {
                string ls_sql;
                ls_sql = "Update t262kvittskjema_verdi set skjemaid = ?, indeks = ?, ledetekst_no = ?, ledetekst_en = ?, ledetekst_se = ?, ledetekst_de = ?, ledetekst_es = ?, ledetekst_fr = ?, verdi_dato = ?, verdi = ?, reg_dato = ?, reg_av = ?, kommentar = ? where skjemaid = ? and indeks = ?";
                activeconn.NewUpdateCommand(ls_sql);
                activeconn.NewParameterNew("Update", "skjemaid", "int", 0);
                activeconn.NewParameterNew("Update", "indeks", "int", 0);
                activeconn.NewParameter("Update", "ledetekst_no", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_en", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_se", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_de", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_es", "varchar2", 255);
                activeconn.NewParameter("Update", "ledetekst_fr", "varchar2", 255);
                activeconn.NewParameter("Update", "verdi_dato", "date", 70);
                activeconn.NewParameter("Update", "verdi", "varchar2", 255);
                activeconn.NewParameter("Update", "reg_dato", "date", 70);
                activeconn.NewParameter("Update", "reg_av", "varchar2", 10);
                activeconn.NewParameter("Update", "kommentar", "varchar2", 255);
                activeconn.NewParameterOld("Update", "skjemaid", "int", 0);
                activeconn.NewParameterOld("Update", "indeks", "int", 0);
              }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the t262kvittskjema_verdi table with the thirteen columns used by the insert
        /// command; any exception is swallowed.
        /// </summary>
        public void t262kvittskjema_verdi_DataSet(ref DataSet ds_object)
        {
            try
            {
                System.Data.DataTable dataTable = new System.Data.DataTable("t262kvittskjema_verdi");
                dataTable.Columns.Add(new DataColumn("skjemaid", typeof(Int32)));
                dataTable.Columns.Add(new DataColumn("indeks", typeof(Int32)));
                dataTable.Columns.Add(new DataColumn("ledetekst_no", typeof(String)));
                dataTable.Columns.Add(new DataColumn("ledetekst_en", typeof(String)));
                dataTable.Columns.Add(new DataColumn("ledetekst_se", typeof(String)));
                dataTable.Columns.Add(new DataColumn("ledetekst_de", typeof(String)));
                dataTable.Columns.Add(new DataColumn("ledetekst_es", typeof(String)));
                dataTable.Columns.Add(new DataColumn("ledetekst_fr", typeof(String)));
                dataTable.Columns.Add(new DataColumn("verdi_dato", typeof(DateTime)));
                dataTable.Columns.Add(new DataColumn("verdi", typeof(String)));
                dataTable.Columns.Add(new DataColumn("reg_dato", typeof(DateTime)));
                dataTable.Columns.Add(new DataColumn("reg_av", typeof(String)));
                dataTable.Columns.Add(new DataColumn("kommentar", typeof(String)));
 
                ds_object.Tables.Add(dataTable);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// A read-only accessor that returns the sel_t157maletype field as stored.
        /// </summary>
        public string Select_t157maletype
        {
            get { return sel_t157maletype; }
        }

        /// <summary>
        /// Sets the t157maletype delete command, keyed on the string column maletype bound through
        /// NewParameterOld; errors are swallowed.
        /// </summary>
        public void Set_t157maletype_DeleteCommand()
        {
            try
            {
                string ls_sql;
                
                ls_sql = "Delete from  t157maletype where maletype = ? ";
                activeconn.NewDeleteCommand(ls_sql);
                activeconn.NewParameterOld("Delete", "maletype", "varchar2", 30);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the t157maletype insert command with eight parameters, added in the same order as
        /// the column list and the ? marks.
        /// </summary>
        public void Set_t157maletype_InsertCommand()
        {
            try
            {
                string ls_sql;
                ls_sql = "Insert into t157maletype (maletype, beskrivelse_no, beskrivelse_en, beskrivelse_se, beskrivelse_de, beskrivelse_es, beskrivelse_fr, verditype) values (?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(ls_sql);
                activeconn.NewParameter("Insert", "maletype", "varchar2", 30);
                activeconn.NewParameter("Insert", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Insert", "beskrivelse_fr", "varchar2", 255);
                activeconn.NewParameter("Insert", "verditype", "varchar2", 1);
 
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds the t157maletype update command with nine ? marks. maletype is bound through
        /// NewParameterNew first for the SET list and through NewParameterOld last for the WHERE
        /// clause. Any exception is swallowed, so activeconn keeps its earlier command.
        /// </summary>
        public void Set_t157maletype_UpdateCommand()
        {
            try
            {
                string ls_sql;
                ls_sql = "Update t157maletype set maletype = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ?, verditype = ? where maletype = ?";
                activeconn.NewUpdateCommand(ls_sql);
                activeconn.NewParameterNew("Update", "maletype", "varchar2", 30);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                activeconn.NewParameter("Update", "verditype", "varchar2", 1);
                activeconn.NewParameterOld("Update", "maletype", "varchar2", 30);
              }
            catch (Exception)
            {
            }
        }

    }
}
