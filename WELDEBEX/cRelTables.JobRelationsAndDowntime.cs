/*
 * Saves job-related child tables of a DataSet to the database through the shared activeconn
 * connection: condition rows kept in four t246js_tilstander variant tables plus a base table,
 * t121feiljob links, t231jobb_rel relations, t237nedetid_aggregat downtime rows and t238sja_jobb
 * rows. Most database tables here have a command setter for delete, insert or update on
 * activeconn, a builder for a matching empty DataTable, a method that appends a new row, and Save
 * methods. Each Save method sets the matching command just before handing a whole DataTable to
 * InsertIntoTable, UpdateTable or DeleteFromTable. The save and new-row methods return "OK" or an
 * error text instead of throwing. A non-"OK" step is raised as a cDBException and caught at the
 * end of the same method, which skips its remaining steps.
 */
using System;
using System.Data;
using System.Collections;
using JTLib;
using JTDBConn;
using System.Windows.Forms;

namespace WELDEBEX
{

    public partial class cRelTables: IDisposable
    {

        /// <summary>
        /// Prepares and inserts the added rows of one condition table, then copies the action text
        /// for each of them. Only rows in the Added state are touched; unchanged, modified and
        /// deleted rows are left as they are. The first failure in preparation, insert or text copy
        /// ends the method, and its message is the result.
        /// </summary>
        private string SaveNewJSCond( ref DataTable dt_resjob, string s_objid)
        {
            string s_ret;
            s_ret = "OK";
            try
            {

                DataRow row;
                // One tempadded per added row, holding the ids the text copy needs after the
                // insert. The values are read after the row is filled in, so they include a
                // js_objectid taken from s_objid.
                ArrayList ar_aksjonsmaler = new ArrayList();

                for (int i= 0; i <dt_resjob.Rows.Count; i++)
                {
                    row = dt_resjob.Rows[i];
                    if (row.RowState == DataRowState.Added)
                    {
                        // SetEquipAndCondID must return "OK" for every added row; any other text
                        // is raised and becomes the result, and then no row of this table reaches
                        // InsertIntoTable.
                        s_ret = SetEquipAndCondID(row, s_objid);

                        if (s_ret != "OK")
                        {
                            throw new cDBException(s_ret);
                        }

                        // A null js_objectid gives an empty string through ToString, so both null
                        // and empty values are replaced by s_objid, while a value already present
                        // is kept.
                        if (row["js_objectid"].ToString().Length == 0)
                        {
                            row["js_objectid"] = s_objid;
                        }
                        row["aksjon_tekst_format"] = "rtf";
                        // The table name is lowercased before the test, so a differently cased
                        // name still matches. Rows in the _m and _e tables get styring "J"; rows
                        // in _t, _s or any other table get "N". Example: a new row in
                        // t246js_tilstander_t is stored with styring "N".
                        if ((dt_resjob.TableName.ToLower() == "t246js_tilstander_m") ||
                            (dt_resjob.TableName.ToLower() == "t246js_tilstander_e"))
                        {
                            row["styring"] = "J";
                        }
                        else
                        {
                            row["styring"] = "N";
                        }
                        // Ends any pending edit so the values set above are the row's current
                        // values before they are read and inserted.
                        row.EndEdit();
                        tempadded item;
                        item = new cRelTables.tempadded();
                        // Example: in table t246js_tilstander_m, a new row with tilst_objectid 10,
                        // an empty js_objectid and s_objid "500" records Tilst from 10, Verdi from
                        // 500 and Param1 "J", with each id passed through
                        // cFunctions.ObjectIdToString.
                        item.Tilst = cFunctions.ObjectIdToString(row["tilst_objectid"]);
                        item.Verdi = cFunctions.ObjectIdToString(row["js_objectid"]);
                        item.Param1 = row["styring"].ToString();
                        ar_aksjonsmaler.Add(item);

                    }
                }
                // The same insert command setter is used whichever of the condition tables is
                // passed in; the whole table is then handed to InsertIntoTable.
                Set_t246js_tilstander_InsertCommand();
                s_ret = activeconn.InsertIntoTable(ref dt_resjob);
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
                string[] s_crit;
                string[] s_val;
                // Runs only after the insert returned "OK". For each recorded row, TransferOneBLOB
                // gets the condition id as the criterion for reading aksjon_tekst from
                // t160tilstander. It also gets the condition id, js id and styring value for
                // writing t246js_tilstander.aksjon_tekst, in "rtf" format. The first failing copy
                // stops the loop.
                for (int i = 0; i < ar_aksjonsmaler.Count; i++)
                {
                    s_crit = new string[] { ((tempadded)ar_aksjonsmaler[i]).Tilst };
                    s_val = new string[] { ((tempadded)ar_aksjonsmaler[i]).Tilst, ((tempadded)ar_aksjonsmaler[i]).Verdi, ((tempadded)ar_aksjonsmaler[i]).Param1};
                    s_ret = cDBDoc.TransferOneBLOB(activeconn, s_crit, "t160tilstander", "aksjon_tekst", s_val, "t246js_tilstander", "aksjon_tekst",
                         "rtf");
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            finally
            {
            }
            return s_ret;
        }

        /// <summary>
        /// Inserts new condition rows from up to four tables of ds_object, in the order _m, _e, _t,
        /// _s, each through SaveNewJSCond with the same s_objid. A table absent from the DataSet is
        /// skipped. If _e fails, _m has already been saved, and _t and _s are not attempted.
        /// </summary>
        public string Save_t246js_tilstander_insert(ref DataSet ds_object, string s_objid)
        {
            string s_ret = "OK";
            try
            {
                DataTable dt;
                dt = ds_object.Tables["t246js_tilstander_m"];
                if (dt != null)
                {
                    s_ret = SaveNewJSCond(ref dt, s_objid);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt = ds_object.Tables["t246js_tilstander_e"];
                if ( dt!= null)
                {
                    s_ret = SaveNewJSCond(ref dt, s_objid);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt = ds_object.Tables["t246js_tilstander_t"];
                if (dt != null)
                {
                    s_ret = SaveNewJSCond(ref dt, s_objid);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt = ds_object.Tables["t246js_tilstander_s"];
                if (dt != null)
                {
                    s_ret = SaveNewJSCond(ref dt, s_objid);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                 
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            finally
            {
            }
            return s_ret;
        }


        /// <summary>
        /// Writes changes of the four condition tables and then of the base table
        /// t246js_tilstander, in that order, setting the same update command setter before each
        /// UpdateTable call. Absent tables are skipped. The first failure ends the method with its
        /// message, after the tables before it have already been written. No added-row preparation
        /// is done on this path.
        /// </summary>
        public string Save_t246js_tilstander_update(ref DataSet ds_object)
        {
            string s_ret = "OK";
            try
            {
                DataTable dt;
                dt = ds_object.Tables["t246js_tilstander_m"];
                if (dt != null)
                {
                    Set_t246js_tilstander_UpdateCommand();
                    s_ret = activeconn.UpdateTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt = ds_object.Tables["t246js_tilstander_e"];
                if (dt != null)
                {
                    Set_t246js_tilstander_UpdateCommand();
                    s_ret = activeconn.UpdateTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt = ds_object.Tables["t246js_tilstander_t"];
                if (dt != null)
                {
                    Set_t246js_tilstander_UpdateCommand();
                    s_ret = activeconn.UpdateTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt = ds_object.Tables["t246js_tilstander_s"];
                if (dt != null)
                {
                    Set_t246js_tilstander_UpdateCommand();
                    s_ret = activeconn.UpdateTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                // The condition's own limits (cJSConditionReading's table)
                dt = ds_object.Tables["t246js_tilstander"];
                if (dt != null)
                {
                    Set_t246js_tilstander_UpdateCommand();
                    s_ret = activeconn.UpdateTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            finally
            {
            }
            return s_ret;
        }

        /// <summary>
        /// Deletes through the four condition tables _m, _e, _t and _s with the same delete command
        /// setter; unlike the update path, the base table t246js_tilstander is not passed here. The
        /// first non-"OK" result stops the rest.
        /// </summary>
        public string Save_t246js_tilstander_delete(ref DataSet ds_object)
        {
            string s_ret = "OK";
            try
            {
                DataTable dt;
                dt = ds_object.Tables["t246js_tilstander_m"];
                if (dt != null)
                {
                    Set_t246js_tilstander_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt = ds_object.Tables["t246js_tilstander_e"];
                if (dt != null)
                {
                    Set_t246js_tilstander_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt = ds_object.Tables["t246js_tilstander_t"];
                if (dt != null)
                {
                    Set_t246js_tilstander_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }
                dt = ds_object.Tables["t246js_tilstander_s"];
                if (dt != null)
                {
                    Set_t246js_tilstander_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                }

            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            finally
            {
            }
            return s_ret;
        }

        /// <summary>
        /// Adds one blank row to table s_table of ds. tilst_objectid is set only when s_obj is
        /// non-empty; a null s_obj ends in the general catch, and its message is returned. An
        /// i_insind of 0 or more places the row at that position, so 0 puts it first; -1 or lower
        /// appends it.
        /// </summary>
        public string InsertNewRow_t246js_tilstander_verdi (ref DataSet ds, string s_obj, string s_table, int i_insind)
        {
            string s_ret = "OK";
            try
            {
                if (ds.Tables[s_table] == null)
                {
                    // The table, named s_table, is built only when ds lacks it; this check keeps a
                    // second table of the same name from being added.
                    t246js_tilstander_DataSet(ref ds, s_table);
                }
                DataRow row = ds.Tables[s_table].NewRow();    
                if (s_obj.Length > 0)
                {
                    row["tilst_objectid"] = s_obj;
                } 
                if (i_insind > -1)
                {
                    ds.Tables[s_table].Rows.InsertAt(row, i_insind);
                }
                else
                {
                    ds.Tables[s_table].Rows.Add(row);
                }
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            return s_ret;
        }


        /// <summary>
        /// Returns the text held in sel_t121feiljob unchanged; nothing is built here.
        /// </summary>
        public string Select_t121feiljob
        {
            get {
                        return sel_t121feiljob;
                                }
        }


        /// <summary>
        /// Delete command for t121feiljob, matching a row by both f_objectid and j_objectid, so one
        /// row removes only that pair of ids. The two parameters are added in the order of the ?
        /// marks, which they fill by position.
        /// </summary>
        public void Set_t121feiljob_DeleteCommand()
        {
            try
            {
	            string s_sql = "Delete from t121feiljob where f_objectid = ? and j_objectid = ?";
                activeconn.NewDeleteCommand(s_sql);
	            activeconn.NewParameterOld("Delete", "f_objectid", "int", 0);
	            activeconn.NewParameterOld("Delete", "j_objectid", "int", 0);
            }
	        catch(Exception e123)
            {
	        }
        }

        /// <summary>
        /// Insert command writing both integer columns, added in the same order as the
        /// placeholders.
        /// </summary>
        public void Set_t121feiljob_InsertCommand()
        {
            try
            {
	            string s_sql = "Insert into t121feiljob (f_objectid, j_objectid) values (?, ?)";
                activeconn.NewInsertCommand(s_sql);
	            activeconn.NewParameter("Insert", "f_objectid", "int", 0);
	            activeconn.NewParameter("Insert", "j_objectid", "int", 0);
            }
	        catch(Exception e123)
            {
	        }
        }


        /// <summary>
        /// Creates an empty DataTable named s_tablename with Int32 columns f_objectid and
        /// j_objectid and adds it to ds_object. Save_t121feiljob_insert and Save_t121feiljob_delete
        /// look only for a table named "t121feiljob", so rows under another name are not saved by
        /// them.
        /// </summary>
        public void t121feiljob_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
	            DataTable oTable= new DataTable(s_tablename);
	            DataColumn oColumn;
	            oColumn = new DataColumn("f_objectid", System.Type.GetType("System.Int32"));
	            oTable.Columns.Add(oColumn);
	            oColumn = new DataColumn("j_objectid", System.Type.GetType("System.Int32"));
	            oTable.Columns.Add(oColumn);
                ds_object.Tables.Add(oTable);
            }
	        catch(Exception e123)
            {
	        }
        }
//************************************ End of Data Access Code *************************************

        internal string InsertNewRow_t121feiljob(ref DataSet ds, string s_fobj, string s_jobj, string s_table)
        {
            // Appends one row with the two given ids to s_table, building the table first if ds
            // lacks it. The strings go into Int32 columns, so a value that is not a whole number
            // fails, and its message is returned instead of "OK". The new row stays in the Added
            // state for Save_t121feiljob_insert.
            string s_ret = "OK";
            try
            {
                if (ds.Tables[s_table] == null)
                {
                    t121feiljob_DataSet(ref ds, s_table);
                }
                DataRow row = ds.Tables[s_table].NewRow();    
                row["f_objectid"] = s_fobj;
                row["j_objectid"] = s_jobj;
                ds.Tables[s_table].Rows.Add(row);
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            return s_ret;
        }

        internal string Save_t121feiljob_delete(ref DataSet ds)
        {
            // Same as the two-argument overload with b_upddefect false, so deleted links lead to
            // the job follow-up instead of defect status checks.
            return Save_t121feiljob_delete(ref ds, false);
        }

        /// <summary>
        /// Deletes t121feiljob rows and then follows up on the objects they name. With b_upddefect
        /// false, each deleted link's job is loaded as cJob, but only when ds also holds a t119feil
        /// table. With b_upddefect true, each collected f_objectid is loaded as cDefect, SetStatus
        /// is run, and the defect is saved only when SetStatus answers "Changed".
        /// </summary>
        internal string Save_t121feiljob_delete(ref DataSet ds, bool b_upddefect)
        {
            string s_ret = "OK";
            try
            {
                ArrayList ar_fobjectid = new ArrayList();
                ArrayList ar_jobjectid = new ArrayList();
                DataTable dt;
                dt = ds.Tables["t121feiljob"];
                // No table named t121feiljob means nothing to delete, and "OK" is returned at
                // once.
                if (dt == null)
                {
                    return s_ret;
                }

                DataRow row;
                // With b_upddefect every row that has an original version gives its defect id, not
                // just deleted ones, so every stored defect in the table gets its status rechecked.
                if (b_upddefect)
                {
                    foreach (DataRow row_loopVariable in dt.Rows)
                    {
                        row = row_loopVariable;
                        if (row.RowState != DataRowState.Added)
                        {
                            // Added rows have no Original version, which is why they are left out
                            // of this list.
                            ar_fobjectid.Add(row["f_objectid", System.Data.DataRowVersion.Original].ToString());
                        }
                    }
                }
                else
                {
                    // Only Deleted rows count here. Their current values can no longer be read, so
                    // the job id comes from the Original version.
                    foreach (DataRow row_loopVariable in dt.Rows)
                    {
                        row = row_loopVariable;
                        if (row.RowState == DataRowState.Deleted)
                        {
                            ar_jobjectid.Add(row["j_objectid", System.Data.DataRowVersion.Original].ToString());
                        }
                    }
                }

                if (dt != null)
                {
                    // The whole table goes to DeleteFromTable; a non-"OK" result is raised and
                    // skips the defect and job follow-up below.
                    Set_t121feiljob_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(ref dt);
                }
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }



                if (b_upddefect)
                {
                    cDefect aDef;
                    string s;

                    // Example: rows whose original f_objectid values were 7 and 9 lead to two
                    // cDefect loads; if SetStatus returns "Changed" only for 7, only defect 7 is
                    // saved. An id listed twice is checked twice.
                    for (int i = 0; i < ar_fobjectid.Count; i++)
                    {
                        aDef = new cDefect(activeconn, ar_fobjectid[i].ToString());
                        s = aDef.SetStatus();
                        if (s== "Changed")
                        {
                            aDef.Save();
                        }
                    }
                }
                else if (ds.Tables.Contains("t119feil"))
                {
                    cJob aJob;
                    // DeleteAllowed(false) decides for each job; a job that is not allowed is left
                    // as it is, and the loop goes on to the next id.
                    for (int i = 0; i < ar_jobjectid.Count; i++)
                    {
                        aJob = new cJob( activeconn, ar_jobjectid[i].ToString());
                        if (aJob.DeleteAllowed(false))
                        {
                            aJob.DeleteData();
                            aJob.Save();
                        }
                    }
                }

                dt = null;
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            finally
            {
            }
            return s_ret;
        }

        /// <summary>
        /// Inserts the added rows of t121feiljob. Before the insert, an empty j_objectid is filled
        /// from s_job and an empty f_objectid from s_def, each only when that argument is not null.
        /// With b_upddefect true, every row in the table afterwards, not only the new ones, has its
        /// defect status rechecked.
        /// </summary>
        internal string Save_t121feiljob_insert(ref DataSet ds, bool b_upddefect, string s_job, string s_def)
        {
            string s_ret = "OK";
            try
            {
		        DataTable dt;
		        DataRow row;
		        dt = ds.Tables["t121feiljob"];
		        if (dt != null)
                {
                    for (int i=0; i< dt.Rows.Count; i++)
                    {
                        row = dt.Rows[i];
                        if (row.RowState == DataRowState.Added)
                        {
                            // Example: an added row with f_objectid 12 and no j_objectid, saved
                            // with s_job "40" and s_def "99", ends with j_objectid 40 and keeps
                            // f_objectid 12.
                            if ((row["j_objectid"].ToString().Length == 0) && (s_job != null))
                            {
                                row["j_objectid"] = s_job;
                            }
                            if ((row["f_objectid"].ToString().Length == 0) && (s_def != null))
                            {
                                row["f_objectid"] = s_def;
                            }
                            row.EndEdit();
                        }
                    }
			        // A table absent from ds leaves the method with "OK" and no defect checks;
			        // otherwise the insert runs over the whole table.
			        Set_t121feiljob_InsertCommand();
			        s_ret = activeconn.InsertIntoTable(ref dt);
			        if (s_ret != "OK")
                    {
				        throw new cDBException(s_ret);
			        }

                    if (b_upddefect)
                    {
                        cDefect aDef;
                        string s;
                        // Each row's f_objectid is read as it stands after the insert, converted
                        // with cFunctions.ObjectIdToString, and a new cDefect is built from it.
                        foreach (DataRow row_loopVariable in dt.Rows)
                        {
                            row = row_loopVariable;
                            aDef = new cDefect(activeconn, ( cFunctions.ObjectIdToString(row["f_objectid"])));
                            s= aDef.SetStatus();
                            if (s=="Changed")
                            {
                                aDef.Save();
                            }
                        }
                    }
			        dt = null;
		        }
	        }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            finally
            {
            }
            return s_ret;
        }
// **********************Start of Generated Code ***************************
        public string Select_t231jobb_rel
        {
            // Returns sel_t231jobb_rel unchanged.
            get {
                        return sel_t231jobb_rel;
                                }
        }


        /// <summary>
        /// Delete command for t231jobb_rel matching the pair a_objectid and b_objectid; reltype
        /// plays no part in which row is removed.
        /// </summary>
        public void Set_t231jobb_rel_DeleteCommand()
        {
            try
            {
	            string s_sql = "Delete from t231jobb_rel where a_objectid = ? and b_objectid = ?";
                activeconn.NewDeleteCommand(s_sql);
	            activeconn.NewParameterOld("Delete", "a_objectid", "int", 0);
	            activeconn.NewParameterOld("Delete", "b_objectid", "int", 0);
            }
	        catch(Exception e123)
            {
	        }
        }


        /// <summary>
        /// Insert command writing all three columns; reltype is a varchar2 parameter of size 10,
        /// and the ids are integers with size 0.
        /// </summary>
        public void Set_t231jobb_rel_InsertCommand()
        {
            try
            {
	            string s_sql = "Insert into t231jobb_rel (a_objectid, b_objectid, reltype)" +
		" values (?, ?, ?)";
                activeconn.NewInsertCommand(s_sql);
  	            activeconn.NewParameter("Insert", "a_objectid", "int", 0);
	            activeconn.NewParameter("Insert", "b_objectid", "int", 0);
	            activeconn.NewParameter("Insert", "reltype", "varchar2", 10);
            }
	        catch(Exception e123)
            {
	        }
        }


        /// <summary>
        /// Five placeholders filled by position: a_objectid, b_objectid and reltype for SET, added
        /// through NewParameterNew and NewParameter, then a_objectid and b_objectid for WHERE,
        /// added through NewParameterOld as in the delete command. Swapping two of these calls
        /// would bind a value to the wrong column.
        /// </summary>
        public void Set_t231jobb_rel_UpdateCommand()
        {
            try
            {
	            string s_sql = "Update t231jobb_rel set a_objectid = ?, b_objectid = ?, reltype = ?" +
		" where a_objectid = ? and b_objectid = ?";
                activeconn.NewUpdateCommand(s_sql);
	            activeconn.NewParameterNew("Update", "a_objectid", "int", 0);
	            activeconn.NewParameterNew("Update", "b_objectid", "int", 0);
	            activeconn.NewParameter("Update", "reltype", "varchar2", 10);
	            activeconn.NewParameterOld("Update", "a_objectid", "int", 0);
	            activeconn.NewParameterOld("Update", "b_objectid", "int", 0);
            }
	        catch(Exception e123)
            {
	        }
        }


        /// <summary>
        /// Creates the client-side relation table with Int32 a_objectid and b_objectid and String
        /// reltype. The Save methods look only for tables named t231jobb_rel and
        /// t231jobb_rel_overordnede, so s_tablename must be one of these for its rows to be saved.
        /// </summary>
        public void t231jobb_rel_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
	            DataTable oTable= new DataTable(s_tablename);
	            DataColumn oColumn;
	            oColumn = new DataColumn("a_objectid", System.Type.GetType("System.Int32"));
	            oTable.Columns.Add(oColumn);
	            oColumn = new DataColumn("b_objectid", System.Type.GetType("System.Int32"));
	            oTable.Columns.Add(oColumn);
	            oColumn = new DataColumn("reltype", System.Type.GetType("System.String"));
	            oTable.Columns.Add(oColumn);
                ds_object.Tables.Add(oTable);
            }
	        catch(Exception e123)
            {
	        }
        }
//************************************ End of Data Access Code *************************************

        internal string InsertNewRow_t231jobb_rel(ref DataSet ds, string s_aobj, string s_bobj, string s_reltype, string s_table)
        {
            // Appends one relation row with the given ids and reltype to s_table, building the
            // table if it is missing. The ids are converted to Int32 when set; a non-numeric id
            // returns the error message and adds no row.
            string s_ret = "OK";
            try
            {
                if (ds.Tables[s_table] == null)
                {
                    t231jobb_rel_DataSet(ref ds, s_table);
                }
                DataRow row = ds.Tables[s_table].NewRow();    
                row["a_objectid"] = s_aobj;
                row["b_objectid"] = s_bobj;
                row["reltype"] = s_reltype;
                ds.Tables[s_table].Rows.Add(row);
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            return s_ret;
        }

        /// <summary>
        /// Runs the same delete command setter over t231jobb_rel first and then
        /// t231jobb_rel_overordnede. Either table may be absent; a failure on the first means the
        /// second is not processed.
        /// </summary>
        internal string Save_t231jobb_rel_delete(ref DataSet ds)
        {
            string s_ret = "OK";
            try
            {
		        DataTable dt;
		        dt = ds.Tables["t231jobb_rel"];
                if (dt != null)
                {
                    Set_t231jobb_rel_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(ref dt);
                }
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }

                dt = null;


                dt = ds.Tables["t231jobb_rel_overordnede"];
                if (dt != null)
                {
                    Set_t231jobb_rel_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(ref dt);
                }
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
                dt = null;
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            finally
            {
            }
            return s_ret;
        }

        /// <summary>
        /// Inserts added rows from t231jobb_rel and then t231jobb_rel_overordnede with the same
        /// insert command setter. In each added row, an empty a_objectid or b_objectid is set to
        /// s_objectid, so the saved object fills whichever side was left open.
        /// </summary>
        internal string Save_t231jobb_rel_insert(ref DataSet ds, string s_objectid)
        {
            string s_ret = "OK";
            try
            {
		        DataTable dt;
		        DataRow row;
		        dt = ds.Tables["t231jobb_rel"];
                if (dt != null)
                {
                    for (int i=0; i< dt.Rows.Count; i++)
                    {
                        row = dt.Rows[i];
                        if (row.RowState == DataRowState.Added)
                        {
                            // Example: a row with b_objectid 57, an empty a_objectid and
                            // s_objectid "12" is stored as a 12, b 57; a row with both ids empty
                            // gets 12 on both sides.
                            if (row["a_objectid"].ToString().Length == 0)
                            {
                                row["a_objectid"] = s_objectid;
                            }
				            if (row["b_objectid"].ToString().Length == 0)
                            {
					            row["b_objectid"] = s_objectid;
				            }
				            row.EndEdit();
                        }
                    }
                    Set_t231jobb_rel_InsertCommand();
                    s_ret = activeconn.InsertIntoTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    dt = null;
                }
                dt = null;


                // The second table gets the same filling of empty ids and the same insert command;
                // the first failure in either table ends the method.
                dt = ds.Tables["t231jobb_rel_overordnede"];
                if (dt != null)
                {
                    for (int i=0; i< dt.Rows.Count; i++)
                    {
                        row = dt.Rows[i];
                        if (row.RowState == DataRowState.Added)
                        {
                            if (row["a_objectid"].ToString().Length == 0)
                            {
                                row["a_objectid"] = s_objectid;
                            }
				            if (row["b_objectid"].ToString().Length == 0)
                            {
					            row["b_objectid"] = s_objectid;
				            }
				            row.EndEdit();
                        }
                    }
                    Set_t231jobb_rel_InsertCommand();
                    s_ret = activeconn.InsertIntoTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    dt = null;

                }
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            finally
            {
            }
            return s_ret;
        }



        /// <summary>
        /// Writes modified rows of t231jobb_rel through the update command;
        /// t231jobb_rel_overordnede is not looked up here. EndEdit on each Modified row ends any
        /// open edit before the table is handed over.
        /// </summary>
        internal string Save_t231jobb_rel_update(ref DataSet ds)
        {
            string s_ret = "OK";
            try
            {
		        DataTable dt;
		        DataRow row;
		        dt = ds.Tables["t231jobb_rel"];
                if (dt != null)
                {
                    for (int i=0; i< dt.Rows.Count; i++)
                    {
                        row = dt.Rows[i];
				        if (row.RowState == DataRowState.Modified)
                        {
					        row.EndEdit();
				        }
                    }
                    Set_t231jobb_rel_UpdateCommand();
                    s_ret = activeconn.UpdateTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    dt = null;
                }
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            finally
            {
            }
            return s_ret;
        }
// **********************Start of Generated Code ***************************
        public string Select_t237nedetid_aggregat
        {
            // Returns sel_t237nedetid_aggregat unchanged.
            get {
                        return sel_t237nedetid_aggregat;
                                }
        }


        /// <summary>
        /// Delete command matching on the three-part key job_objectid, def_objectid and uts_objid;
        /// all three must equal the row's values for the row to be removed.
        /// </summary>
        public void Set_t237nedetid_aggregat_DeleteCommand()
        {
            try
            {
	            string s_sql = "Delete from t237nedetid_aggregat where job_objectid = ? and def_objectid = ? and uts_objid = ?";
                activeconn.NewDeleteCommand(s_sql);
	            activeconn.NewParameterOld("Delete", "job_objectid", "int", 0);
	            activeconn.NewParameterOld("Delete", "def_objectid", "int", 0);
	            activeconn.NewParameterOld("Delete", "uts_objid", "int", 0);
            }
	        catch(Exception e123)
            {
	        }
        }


        /// <summary>
        /// Insert command writing all seven columns: three integer ids, the dates tid_inn, tid_ut
        /// and reg_dato, and reg_av as varchar2 of size 10.
        /// </summary>
        public void Set_t237nedetid_aggregat_InsertCommand()
        {
            try
            {
	            string s_sql = "Insert into t237nedetid_aggregat (job_objectid, def_objectid, uts_objid, tid_inn, tid_ut, reg_dato, reg_av)" +
		" values (?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_sql);
	            activeconn.NewParameter("Insert", "job_objectid", "int", 0);
	            activeconn.NewParameter("Insert", "def_objectid", "int", 0);
	            activeconn.NewParameter("Insert", "uts_objid", "int", 0);
	            activeconn.NewParameter("Insert", "tid_inn", "date", 0);
	            activeconn.NewParameter("Insert", "tid_ut", "date", 0);
	            activeconn.NewParameter("Insert", "reg_dato", "date", 0);
	            activeconn.NewParameter("Insert", "reg_av", "varchar2", 10);
            }
	        catch(Exception e123)
            {
	        }
        }


        /// <summary>
        /// Private, unlike the other command setters, and called by
        /// Save_t237nedetid_aggregat_update. Ten placeholders bind by position: the three key ids
        /// and four data columns for SET, then the three key ids again through NewParameterOld for
        /// WHERE.
        /// </summary>
        private void Set_t237nedetid_aggregat_UpdateCommand()
        {
            try
            {
	            string s_sql = "Update t237nedetid_aggregat set job_objectid = ?, def_objectid = ?, uts_objid = ?, tid_inn = ?, tid_ut = ?, reg_dato = ?, reg_av = ?" +
		" where job_objectid = ? and def_objectid = ? and uts_objid = ?";
                activeconn.NewUpdateCommand(s_sql);
	            activeconn.NewParameterNew("Update", "job_objectid", "int", 0);
	            activeconn.NewParameterNew("Update", "def_objectid", "int", 0);
	            activeconn.NewParameterNew("Update", "uts_objid", "int", 0);
	            activeconn.NewParameter("Update", "tid_inn", "date", 0);
	            activeconn.NewParameter("Update", "tid_ut", "date", 0);
	            activeconn.NewParameter("Update", "reg_dato", "date", 0);
	            activeconn.NewParameter("Update", "reg_av", "varchar2", 10);
	            activeconn.NewParameterOld("Update", "job_objectid", "int", 0);
	            activeconn.NewParameterOld("Update", "def_objectid", "int", 0);
	            activeconn.NewParameterOld("Update", "uts_objid", "int", 0);
            }
	        catch(Exception e123)
            {
	        }
        }


        /// <summary>
        /// Creates the client-side table with Int32 job_objectid, def_objectid and uts_objid,
        /// DateTime tid_inn, tid_ut and reg_dato, and String reg_av. The Save methods look only for
        /// a table named t237nedetid_aggregat.
        /// </summary>
        public void t237nedetid_aggregat_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
	            DataTable oTable= new DataTable(s_tablename);
	            DataColumn oColumn;
	            oColumn = new DataColumn("job_objectid", System.Type.GetType("System.Int32"));
	            oTable.Columns.Add(oColumn);
	            oColumn = new DataColumn("def_objectid", System.Type.GetType("System.Int32"));
	            oTable.Columns.Add(oColumn);
	            oColumn = new DataColumn("uts_objid", System.Type.GetType("System.Int32"));
	            oTable.Columns.Add(oColumn);
	            oColumn = new DataColumn("tid_inn", System.Type.GetType("System.DateTime"));
	            oTable.Columns.Add(oColumn);
	            oColumn = new DataColumn("tid_ut", System.Type.GetType("System.DateTime"));
	            oTable.Columns.Add(oColumn);
	            oColumn = new DataColumn("reg_dato", System.Type.GetType("System.DateTime"));
	            oTable.Columns.Add(oColumn);
	            oColumn = new DataColumn("reg_av", System.Type.GetType("System.String"));
	            oTable.Columns.Add(oColumn);
                ds_object.Tables.Add(oTable);
            }
	        catch(Exception e123)
            {
	        }
        }
//************************************ End of Data Access Code *************************************

        internal string InsertNewRow_t237nedetid_aggregat(ref DataSet ds, string s_obj, string s_cat, string s_table)
        {
            // Appends one row tied to either id column. An s_cat of "F" puts s_obj in def_objectid
            // and 0 in job_objectid; any other value, null included, puts s_obj in job_objectid
            // and 0 in def_objectid. Example: ("345", "F") gives def 345 and job 0, and ("345",
            // "J") gives job 345 and def 0. uts_objid and the date columns stay empty.
            string s_ret = "OK";
            try
            {
                if (ds.Tables[s_table] == null)
                {
                    t237nedetid_aggregat_DataSet(ref ds, s_table);
                }
                DataRow row = ds.Tables[s_table].NewRow();   
                if (s_cat == "F")
                {
                    row["def_objectid"] = s_obj;
                    row["job_objectid"] = "0";
                }
                else
                {
                    row["job_objectid"] = s_obj;
                    row["def_objectid"] = "0";
                }
                ds.Tables[s_table].Rows.Add(row);
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            return s_ret;
        }

        /// <summary>
        /// Deletes through the t237nedetid_aggregat table with the three-key delete command; an
        /// absent table returns "OK".
        /// </summary>
        internal string Save_t237nedetid_aggregat_delete(ref DataSet ds)
        {
            string s_ret = "OK";
            try
            {
                DataTable dt;
                dt = ds.Tables["t237nedetid_aggregat"];
                if (dt != null)
                {
                    Set_t237nedetid_aggregat_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(ref dt);
                }
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
                dt = null;
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            finally
            {
            }
            return s_ret;
        }

        /// <summary>
        /// Inserts the added rows of t237nedetid_aggregat as they stand; no ids or dates are filled
        /// in here, so the values the rows already hold are what get inserted.
        /// </summary>
        internal string Save_t237nedetid_aggregat_insert(ref DataSet ds )
        {
            string s_ret = "OK";
            try
            {
                DataTable dt;
                DataRow row;
                dt = ds.Tables["t237nedetid_aggregat"];
                if (dt != null)
                {
                    for (int i=0; i< dt.Rows.Count; i++)
                    {
                        row = dt.Rows[i];
                        if (row.RowState == DataRowState.Added)
                        {
                            row.EndEdit();
                        }
                    }
                    Set_t237nedetid_aggregat_InsertCommand();
                    s_ret = activeconn.InsertIntoTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    dt = null;
                }
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            finally
            {
            }
            return s_ret;
        }

        /// <summary>
        /// Writes modified rows of t237nedetid_aggregat with the update command, after EndEdit on
        /// each Modified row; the first non-"OK" result becomes the return value.
        /// </summary>
        internal string Save_t237nedetid_aggregat_update(ref DataSet ds)
        {
            string s_ret = "OK";
            try
            {
                DataTable dt;
                DataRow row;
                dt = ds.Tables["t237nedetid_aggregat"];
                if (dt != null)
                {
                    for (int i=0; i< dt.Rows.Count; i++)
                    {
                        row = dt.Rows[i];
                        if (row.RowState == DataRowState.Modified)
                        {
                            row.EndEdit();
                        }
                    }
                    Set_t237nedetid_aggregat_UpdateCommand();
                    s_ret = activeconn.UpdateTable(ref dt);
                    if (s_ret != "OK")
                    {
                        throw new cDBException(s_ret);
                    }
                    dt = null;
                }
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            finally
            {
            }
            return s_ret;
        }
// **********************Start of Generated Code ***************************
        public string Select_t238sja_jobb
        {
            // Returns sel_t238sja_jobb unchanged.
            get {
                        return sel_t238sja_jobb;
                                }
        }


        /// <summary>
        /// Delete command keyed on objectid, sja_nr and sjapkt_nr together, filled by position from
        /// NewParameterOld values.
        /// </summary>
        public void Set_t238sja_jobb_DeleteCommand()
        {
            try
            {
	            string s_sql = "Delete from t238sja_jobb where objectid = ? and sja_nr = ? and sjapkt_nr = ?";
                activeconn.NewDeleteCommand(s_sql);
	            activeconn.NewParameterOld("Delete", "objectid", "int", 0);
	            activeconn.NewParameterOld("Delete", "sja_nr", "int", 0);
	            activeconn.NewParameterOld("Delete", "sjapkt_nr", "int", 0);
            }
	        catch(Exception e123)
            {
	        }
        }


        /// <summary>
        /// Insert command for all six columns; svar is a varchar2 of size 1, and risiko and tiltak
        /// are varchar2 of size 4000.
        /// </summary>
        public void Set_t238sja_jobb_InsertCommand()
        {
            try
            {
	            string s_sql = "Insert into t238sja_jobb (objectid, sja_nr, sjapkt_nr, svar, risiko, tiltak)" +
		" values (?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_sql);
  	            activeconn.NewParameter("Insert", "objectid", "int", 0);
	            activeconn.NewParameter("Insert", "sja_nr", "int", 0);
	            activeconn.NewParameter("Insert", "sjapkt_nr", "int", 0);
	            activeconn.NewParameter("Insert", "svar", "varchar2", 1);
	            activeconn.NewParameter("Insert", "risiko", "varchar2", 4000);
	            activeconn.NewParameter("Insert", "tiltak", "varchar2", 4000);
            }
	        catch(Exception e123)
            {
	        }
        }


        /// <summary>
        /// Nine placeholders by position: six SET values, with the three keys through
        /// NewParameterNew and the text columns through NewParameter, then the three keys through
        /// NewParameterOld for WHERE.
        /// </summary>
        public void Set_t238sja_jobb_UpdateCommand()
        {
            try
            {
	            string s_sql = "Update t238sja_jobb set objectid = ?, sja_nr = ?, sjapkt_nr = ?, svar = ?, risiko = ?, tiltak = ?" +
		" where objectid = ? and sja_nr = ? and sjapkt_nr = ?";
                activeconn.NewUpdateCommand(s_sql);
	            activeconn.NewParameterNew("Update", "objectid", "int", 0);
	            activeconn.NewParameterNew("Update", "sja_nr", "int", 0);
	            activeconn.NewParameterNew("Update", "sjapkt_nr", "int", 0);
	            activeconn.NewParameter("Update", "svar", "varchar2", 1);
	            activeconn.NewParameter("Update", "risiko", "varchar2", 4000);
	            activeconn.NewParameter("Update", "tiltak", "varchar2", 4000);
	            activeconn.NewParameterOld("Update", "objectid", "int", 0);
	            activeconn.NewParameterOld("Update", "sja_nr", "int", 0);
	            activeconn.NewParameterOld("Update", "sjapkt_nr", "int", 0);
            }
	        catch(Exception e123)
            {
	        }
        }


        /// <summary>
        /// Creates a table with Int32 objectid, sja_nr and sjapkt_nr and String svar, risiko and
        /// tiltak, and adds it to ds_object under s_tablename.
        /// </summary>
        public void t238sja_jobb_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
	            DataTable oTable= new DataTable(s_tablename);
	            DataColumn oColumn;
	            oColumn = new DataColumn("objectid", System.Type.GetType("System.Int32"));
	            oTable.Columns.Add(oColumn);
	            oColumn = new DataColumn("sja_nr", System.Type.GetType("System.Int32"));
	            oTable.Columns.Add(oColumn);
	            oColumn = new DataColumn("sjapkt_nr", System.Type.GetType("System.Int32"));
	            oTable.Columns.Add(oColumn);
	            oColumn = new DataColumn("svar", System.Type.GetType("System.String"));
	            oTable.Columns.Add(oColumn);
	            oColumn = new DataColumn("risiko", System.Type.GetType("System.String"));
	            oTable.Columns.Add(oColumn);
	            oColumn = new DataColumn("tiltak", System.Type.GetType("System.String"));
	            oTable.Columns.Add(oColumn);
                ds_object.Tables.Add(oTable);
            }
	        catch(Exception e123)
            {
	        }
        }
//************************************ End of Data Access Code *************************************


        internal string InsertNewRow_t238sja_jobb(ref DataSet ds, string s_obj, string s_cat, string s_table)
        {
            // Appends a row with every column empty to s_table, creating the table if it is
            // missing; the caller fills the values, including the three key ids, before saving.
            string s_ret = "OK";
            try
            {
                if (ds.Tables[s_table] == null)
                {
                    t238sja_jobb_DataSet(ref ds, s_table);
                }
                DataRow row = ds.Tables[s_table].NewRow();   
                ds.Tables[s_table].Rows.Add(row);
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            return s_ret;
        }

        /// <summary>
        /// Deletes through the t238sja_jobb table with the three-key delete command; an absent
        /// table returns "OK".
        /// </summary>
        internal string Save_t238sja_jobb_delete(ref DataSet ds)
        {
            string s_ret = "OK";
            try
            {
                DataTable dt;
                dt = ds.Tables["t238sja_jobb"];
                if (dt != null)
                {
                    Set_t238sja_jobb_DeleteCommand();
                    s_ret = activeconn.DeleteFromTable(ref dt);
                }
                if (s_ret != "OK")
                {
                    throw new cDBException(s_ret);
                }
                dt = null;
            }
            catch (cDBException e1)
            {
                s_ret = e1.JTMessage;
            }
            catch (Exception e2)
            {
                s_ret = e2.Message;
            }
            finally
            {
            }
            return s_ret;
        }
    }
}
