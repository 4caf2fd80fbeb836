/*
 * Builds DataSet tables for several database tables, adds rows to them, and writes them back
 * through the shared activeconn connection object. Each table follows one pattern. A *_Dataset
 * method creates the DataTable schema, InsertNewRow_* methods fill in new rows, and Save_*_insert,
 * _update and _delete register a parameterized SQL command on activeconn and then pass the
 * DataTable to InsertIntoTable, UpdateTable or DeleteFromTable. The command for each kind is set
 * just before that call, so the Set_* step and the table call must run as a pair. Save and insert
 * methods report errors as a returned message string instead of throwing, and "OK" means success.
 */
using System;
using System.Linq;
using System.Data;
using FDVLib;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
    public partial class cRelTables:IDisposable
    {
        #region Table t117dok_plassering -> Documents! Storage place

        /// <summary>
        /// Returns the stored sel_t117dok_plassering value unchanged; nothing is built or checked
        /// here.
        /// </summary>
        public string Select_t117dok_plassering
        {
            get { return sel_t117dok_plassering; }
        }

        public void Set_t117dok_plassering_DeleteCommand()
        {
            // Exceptions from command setup are absorbed here. A failed setup is therefore not
            // reported by this method, and only shows up when the later table call runs.
            try
            {
                // The three ? placeholders are positional, so the parameters below are registered
                // in the same order as they appear in the WHERE clause: arkiv_k, dok_ref, rev.
                string DeleteCommand = "Delete from  t117dok_plassering " +
                                                           "where arkiv_k = ? and dok_ref = ? and rev = ?";
                // Registering the command on activeconn before its parameters ties the "Delete"
                // parameters that follow to this statement.
                activeconn.NewDeleteCommand(DeleteCommand);
                activeconn.NewParameter("Delete", "arkiv_k", "varchar2", 30);
                activeconn.NewParameter("Delete", "dok_ref", "varchar2", 35);
                activeconn.NewParameter("Delete", "rev", "varchar2", 3);
            }
            catch (Exception ex2)
            {
            }
        }

        public void Set_t117dok_plassering_InsertCommand()
        {
            try
            {
                // Six columns and six placeholders. The parameter list below repeats the column
                // order exactly, so adding a column means changing the SQL and the parameter list
                // together.
                string InsertCommand = "insert into t117dok_plassering (dok_ref, rev, ansvarlig, antall, arkiv_k, lokalisering) " +
                                                            "values (?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(InsertCommand);
                activeconn.NewParameter("Insert", "dok_ref", "varchar2", 35);
                activeconn.NewParameter("Insert", "rev", "varchar2", 3);
                activeconn.NewParameter("Insert", "ansvarlig", "varchar2", 40);
                activeconn.NewParameter("Insert", "antall", "int", 0);
                activeconn.NewParameter("Insert", "arkiv_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "lokalisering", "varchar2", 30);
            }
            catch (Exception ex2)
            {
            }
        }

        public void Set_t117dok_plassering_UpdateCommand()
        {
            try
            {
                // The SQL has nine placeholders: six in SET followed by three keys in WHERE. The
                // calls below mirror that split. NewParameterNew covers the six SET values, and
                // NewParameterOld covers the three WHERE keys in WHERE order.
                string UpdateCommand = "Update t117dok_plassering " +
                                                           "set dok_ref = ?, rev = ?, ansvarlig = ?, antall = ?, arkiv_k = ?, " +
                                                            "lokalisering = ? where " +
                                                            "dok_ref = ? and rev = ? and arkiv_k = ?";
                activeconn.NewUpdateCommand(UpdateCommand);
                activeconn.NewParameterNew("Update", "dok_ref", "varchar2", 35);
                activeconn.NewParameterNew("Update", "rev", "varchar2", 3);
                activeconn.NewParameterNew("Update", "ansvarlig", "varchar2", 40);
                activeconn.NewParameterNew("Update", "antall", "int", 0);
                activeconn.NewParameterNew("Update", "arkiv_k", "varchar2", 30);
                activeconn.NewParameterNew("Update", "lokalisering", "varchar2", 30);
                activeconn.NewParameterOld("Update", "dok_ref", "varchar2", 35);
                activeconn.NewParameterOld("Update", "rev", "varchar2", 3);
                activeconn.NewParameterOld("Update", "arkiv_k", "varchar2", 30);
            }
            catch (Exception ex2)
            {
            }
        }

        public void t117dok_plassering_Dataset(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                // The columns match the insert command's column list and order, with antall typed
                // as Int32 to pair with its "int" parameter.
                DataTable dt_myTable = new DataTable(s_tablename);
                dt_myTable.Columns.Add(new DataColumn("dok_ref", typeof(System.String)));
                dt_myTable.Columns.Add(new DataColumn("rev", typeof(System.String)));
                dt_myTable.Columns.Add(new DataColumn("ansvarlig", typeof(System.String)));
                dt_myTable.Columns.Add(new DataColumn("antall", typeof(System.Int32)));
                dt_myTable.Columns.Add(new DataColumn("arkiv_k", typeof(System.String)));
                dt_myTable.Columns.Add(new DataColumn("lokalisering", typeof(System.String)));
                // If ds_object already holds a table with this name, Tables.Add throws a
                // DuplicateNameException, which the catch absorbs, leaving the existing table in
                // place. Callers in this class check for null before calling.
                ds_object.Tables.Add(dt_myTable);
            }
            catch (Exception ex)
            {
            }
            finally
            {
            }
        }

        /// <summary>
        /// Insert a new document storage place. This method should be called after new document is saved. The new place, 
        /// will be the documents first place row.
        /// </summary>
        /// <param name="ds">Dataset</param>
        /// <returns></returns>
        internal string InsertNewRow_t117dok_plassering(ref DataSet ds, string s_objectid)
        {
            // Returns "OK" also when no row is added, that is when t110dok_dokument is empty or
            // its first row has an empty dok_ref or rev.
            string retValue = "OK";
            string dok_ref = "";
            string rev = "";
            try
            {
                // Only the first row of t110dok_dokument is read. If that table is absent, dt is
                // null and the Rows access throws, so the exception message is returned instead of
                // "OK".
                DataTable dt = ds.Tables["t110dok_dokument"];
                if (dt.Rows.Count > 0)
                {
                    dok_ref = dt.Rows[0]["dok_ref"].ToString();
                    if (dok_ref.Length > 0)
                    {
                        rev = dt.Rows[0]["rev"].ToString();
                        if (rev.Length > 0)
                        {
                            // Creates the t117dok_plassering table on first use, so this method
                            // works on a DataSet that has only the document table.
                            if (ds.Tables["t117dok_plassering"] == null)
                            {
                                this.t117dok_plassering_Dataset(ref ds, "t117dok_plassering");
                            }
                            // The new row gets only dok_ref and rev. ansvarlig, antall, arkiv_k
                            // and lokalisering stay DBNull until the caller fills them, and the
                            // row remains in the Added state for Save_t117dok_plassering_insert.
                            DataRow dr = ds.Tables["t117dok_plassering"].NewRow();
                            dr["dok_ref"] = dok_ref;
                            dr["rev"] = rev;
                            ds.Tables["t117dok_plassering"].Rows.Add(dr);
                        }
                    }
                }
            }
            catch (DatabaseException ex2)
            {
                retValue = ex2.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retValue = ex.Message;
            }
            return retValue;
        }

        /// <summary>
        /// Delete selected rows (here arkiv plassering).
        /// </summary>
        /// <param name="ds">The dataset</param>
        /// <returns></returns>
        internal string Save_t117dok_plassering_delete(ref DataSet ds)
        {
            string retValue = "OK";
            try
            {
                // A missing table is not an error: dt is null, nothing is sent, and "OK" is
                // returned.
                DataTable dt = ds.Tables["t117dok_plassering"];
                if (dt != null)
                {
                    // The delete command is registered right before DeleteFromTable so that
                    // activeconn holds this table's statement and parameters rather than those set
                    // for a previous table.
                    this.Set_t117dok_plassering_DeleteCommand();
                    // The result string from DeleteFromTable is returned as is, without being
                    // rethrown.
                    retValue = this.activeconn.DeleteFromTable(dt);
                }
            }
            catch (DatabaseException exdb)
            {
                retValue = exdb.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retValue = ex.Message;
            }
            return retValue;
        }

        /// <summary>
        /// Update changed rows.
        /// </summary>
        /// <param name="ds">The dataset</param>
        /// <returns></returns>
        internal string Save_t117dok_plassering_update(ref DataSet ds)
        {
            string retValue = "OK";
            try
            {
                DataTable dt = ds.Tables["t117dok_plassering"];
                if (dt != null)
                {
                    // Calls EndEdit on each Modified row so that any pending edit is committed to
                    // the row before the table is handed to UpdateTable.
                    foreach (DataRow row in dt.Rows)
                    {
                        if (row.RowState == System.Data.DataRowState.Modified)
                        {
                            row.EndEdit();
                        }
                    }
                    this.Set_t117dok_plassering_UpdateCommand();
                    retValue = activeconn.UpdateTable(dt);
                    // A non-OK result is thrown as a DatabaseException so that it leaves through
                    // the DatabaseException handler below, which returns its DatabaseMessage.
                    if (retValue != "OK")
                    {
                        throw new DatabaseException(retValue);
                    }
                }
            }
            catch (DatabaseException exdb)
            {
                retValue = exdb.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retValue = ex.Message;
            }
            return retValue;
        }

        /// <summary>
        /// Insert new added rows.
        /// </summary>
        /// <param name="ds">The dataset</param>
        /// <returns></returns>
        internal string Save_t117dok_plassering_insert(ref DataSet ds)
        {
            string retValue = "OK";
            try
            {
                DataTable dt = ds.Tables["t117dok_plassering"];
                if (dt != null)
                {
                    // Only rows in the Added state get EndEdit here; other rows are passed to
                    // InsertIntoTable unchanged.
                    foreach (DataRow row in dt.Rows)
                    {
                        if (row.RowState == System.Data.DataRowState.Added)
                        {
                                row.EndEdit();
                        }
                    }
                    this.Set_t117dok_plassering_InsertCommand();
                    // Unlike the update path, a non-OK result from InsertIntoTable is returned
                    // directly without passing through the exception handler.
                    retValue = activeconn.InsertIntoTable(dt);
                }
            }
            catch (DatabaseException exdb)
            {
                retValue = exdb.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retValue = ex.Message;
            }
            return retValue;
        }
        #endregion

        #region Table t275aos_endringsbehov

        /// <summary>
        /// Returns the stored sel_t275aos_endringsbehov value unchanged.
        /// </summary>
        public string Select_t275aos_endringsbehov
        {
            get { return sel_t275aos_endringsbehov; }
        }

        public void Set_t275aos_endringsbehov_DeleteCommand()
        {
            try
            {
                // Rows are deleted by objectid alone, so that single int is the only parameter.
                string DeleteCommand = "Delete from  t275aos_endringsbehov " +
                                                           "where objectid = ?";
                activeconn.NewDeleteCommand(DeleteCommand);
                activeconn.NewParameter("Delete", "objectid", "int", 0);
            }
            catch (Exception ex2)
            {
            }
        }

        public void Set_t275aos_endringsbehov_InsertCommand()
        {
            try
            {
                // The timestamp column name comes from cStartData.timestampfieldname at run time.
                // The same name is used in the parameter list and in the DataTable schema, so all
                // three must agree. Ten columns pair with ten placeholders.
                string InsertCommand = "insert into t275aos_endringsbehov (objectid, js_objectid, merknad, reg_dato, reg_av, ansvarlig, status_k, " + cStartData.timestampfieldname +
                                                                ", endret_dato, endret_av) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(InsertCommand);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "js_objectid", "int", 0);
                activeconn.NewParameter("Insert", "merknad", "varchar2", 4000);
                // Date parameters are registered with size 70, the same value used for every
                // "date" parameter in this class.
                activeconn.NewParameter("Insert", "reg_dato", "date", 70);
                activeconn.NewParameter("Insert", "reg_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "ansvarlig", "varchar2", 255);
                activeconn.NewParameter("Insert", "status_k", "varchar2", 1);
                activeconn.NewParameter("Insert", cStartData.timestampfieldname, "varchar2", 30);
                activeconn.NewParameter("Insert", "endret_dato", "date", 70);
                activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
            }
            catch (Exception ex2)
            {
            }
        }

        public void Set_t275aos_endringsbehov_UpdateCommand()
        {
            try
            {
                // Ten SET placeholders are followed by one WHERE placeholder on objectid. The ten
                // NewParameterNew calls and the final NewParameterOld call follow that order.
                string UpdateCommand = "Update t275aos_endringsbehov " +
                                                           "set objectid = ?, js_objectid = ?, merknad = ?, reg_dato = ?, reg_av = ?, ansvarlig = ?, status_k = ?, " +
                                                            cStartData.timestampfieldname + " = ?, endret_dato = ?, endret_av = ? where objectid = ?";
                activeconn.NewUpdateCommand(UpdateCommand);
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameterNew("Update", "js_objectid", "int", 0);
                activeconn.NewParameterNew("Update", "merknad", "varchar2", 4000);
                activeconn.NewParameterNew("Update", "reg_dato", "date", 70);
                activeconn.NewParameterNew("Update", "reg_av", "varchar2", 10);
                activeconn.NewParameterNew("Update", "ansvarlig", "varchar2", 255);
                activeconn.NewParameterNew("Update", "status_k", "varchar2", 1);
                activeconn.NewParameterNew("Update", cStartData.timestampfieldname, "varchar2", 30);
                activeconn.NewParameterNew("Update", "endret_dato", "date", 70);
                activeconn.NewParameterNew("Update", "endret_av", "varchar2", 10);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
            }
            catch (Exception ex2)
            {
            }
        }

        public void t275aos_endringsbehov_Dataset(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                // The column list and order follow the insert command, including the run-time
                // timestamp column name from cStartData.
                DataTable dt_myTable = new DataTable(s_tablename);
                dt_myTable.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
                dt_myTable.Columns.Add(new DataColumn("js_objectid", typeof(System.Int32)));
                dt_myTable.Columns.Add(new DataColumn("merknad", typeof(System.String)));
                dt_myTable.Columns.Add(new DataColumn("reg_dato", typeof(System.DateTime)));
                dt_myTable.Columns.Add(new DataColumn("reg_av", typeof(System.String)));
                dt_myTable.Columns.Add(new DataColumn("ansvarlig", typeof(System.String)));
                dt_myTable.Columns.Add(new DataColumn("status_k", typeof(System.String)));
                dt_myTable.Columns.Add(new DataColumn(cStartData.timestampfieldname, typeof(System.String)));
                dt_myTable.Columns.Add(new DataColumn("endret_dato", typeof(System.DateTime)));
                dt_myTable.Columns.Add(new DataColumn("endret_av", typeof(System.String)));
                ds_object.Tables.Add(dt_myTable);
            }
            catch (Exception ex)
            {
            }
            finally
            {
            }
        }

        internal string Save_t275aos_endringsbehov_delete(ref System.Data.DataSet ds)
        {
            string retValue = "OK";
            try
            {
                // As with t117, an absent table leaves dt null and the method returns "OK" without
                // sending anything.
                DataTable dt = ds.Tables["t275aos_endringsbehov"];
                if (dt != null)
                {
                    this.Set_t275aos_endringsbehov_DeleteCommand();
                    retValue = this.activeconn.DeleteFromTable(dt);
                }
            }
            catch (DatabaseException exdb)
            {
                retValue = exdb.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retValue = ex.Message;
            }
            return retValue;
        }

        internal string Save_t275aos_endringsbehov_update(ref System.Data.DataSet ds)
        {
            string retValue = "OK";
            try
            {
                DataTable dt = ds.Tables["t275aos_endringsbehov"];
                if (dt != null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        // Only Modified rows are stamped, so Added rows go to the insert path
                        // without these three values being set here.
                        if (row.RowState == System.Data.DataRowState.Modified)
                        {
                            // Each modified row gets a fresh timestamp from cFunctions.JTTicks()
                            // stored as text, plus the current user from cStartData.JTUser and the
                            // local time, all before EndEdit closes the edit.
                            row[cStartData.timestampfieldname] = cFunctions.JTTicks().ToString();
                            row["endret_av"] = cStartData.JTUser;
                            row["endret_dato"] = System.DateTime.Now;
                            row.EndEdit();
                        }
                    }
                    // Stamping happens before the command is built and the table is sent, so
                    // UpdateTable sees the new timestamp, user and date values.
                    this.Set_t275aos_endringsbehov_UpdateCommand();
                    retValue = activeconn.UpdateTable(dt);
                    if (retValue != "OK")
                    {
                        throw new DatabaseException(retValue);
                    }
                }
            }
            catch (DatabaseException exdb)
            {
                retValue = exdb.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retValue = ex.Message;
            }
            return retValue;
        }

        internal string Save_t275aos_endringsbehov_insert(ref System.Data.DataSet ds)
        {
            string retValue = "OK";
            try
            {
                DataTable dt = ds.Tables["t275aos_endringsbehov"];
                if (dt != null)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        if (row.RowState == System.Data.DataRowState.Added)
                        {
                            row.EndEdit();
                        }
                    }
                    this.Set_t275aos_endringsbehov_InsertCommand();
                    // The InsertIntoTable result is returned directly; there is no rethrow on a
                    // non-OK string.
                    retValue = activeconn.InsertIntoTable(dt);
                }
            }
            catch (DatabaseException exdb)
            {
                retValue = exdb.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retValue = ex.Message;
            }
            return retValue;
        }
        #endregion

        #region Table t244individ_historikk
        public void Set_t244individ_historikk_InsertCommand()
        {
            try
            {
                // Six columns with six positional placeholders. The parameters below are added in
                // the same order.
                string sSQL = "Insert into t244individ_historikk (objectid, dato, fra_funksjon_objectid, til_funksjon_objectid, fra_reslager_k, til_reslager_k) " +
                            "values (?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(sSQL);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "dato", "date", 70);
                activeconn.NewParameter("Insert", "fra_funksjon_objectid", "int", 0);
                activeconn.NewParameter("Insert", "til_funksjon_objectid", "int", 0);
                activeconn.NewParameter("Insert", "fra_reslager_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "til_reslager_k", "varchar2", 0);
            }
            catch (Exception ex2)
            {
            }
        }

        /// <summary>
        /// Unlike the other schema builders, the table name is fixed to "t244individ_historikk"
        /// rather than passed in.
        /// </summary>
        public void t244individ_historikk_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_myTable = new DataTable("t244individ_historikk");
                dt_myTable.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
                dt_myTable.Columns.Add(new DataColumn("dato", typeof(System.DateTime)));
                dt_myTable.Columns.Add(new DataColumn("fra_funksjon_objectid", typeof(System.Int32)));
                dt_myTable.Columns.Add(new DataColumn("til_funksjon_objectid", typeof(System.Int32)));
                dt_myTable.Columns.Add(new DataColumn("fra_reslager_k", typeof(System.String)));
                dt_myTable.Columns.Add(new DataColumn("til_reslager_k", typeof(System.String)));
                ds_object.Tables.Add(dt_myTable);
            }
            catch (Exception ex)
            {
            }
            finally
            {
            }
        }
        #endregion

        #region Table t132dok_jobb -> Documents! Dynamic relations!

        /// <summary>
        /// Returns the stored sel_t132dok_jobb value unchanged.
        /// </summary>
        public string Select_t132dok_jobb
        {
            get { return sel_t132dok_jobb; }
        }

        public void Set_t132dok_jobb_DeleteCommand()
        {
            try
            {
                // A row is identified by the combination of objectid, dok_ref and rev, registered
                // in that order to match the placeholders.
                string DeleteCommand = "Delete from  t132dok_jobb " +
                                                           "where objectid = ? and dok_ref = ? and rev = ?";
                activeconn.NewDeleteCommand(DeleteCommand);
                activeconn.NewParameter("Delete", "objectid", "int", 0);
                activeconn.NewParameter("Delete", "dok_ref", "varchar2", 35);
                activeconn.NewParameter("Delete", "rev", "varchar2", 3);
            }
            catch (Exception ex2)
            {
            }
        }

        public void Set_t132dok_jobb_InsertCommand()
        {
            try
            {
                // Five columns and five placeholders. The optional ida_fetched column added by
                // t132dok_jobb_DataSet is not part of this statement.
                string InsertCommand = "Insert into t132dok_jobb " +
                                            "(objectid, dok_ref, rev, dyn_knytning, skriv_ut) " +
                                            "values (?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(InsertCommand);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "dok_ref", "varchar2", 35);
                activeconn.NewParameter("Insert", "rev", "varchar2", 3);
                activeconn.NewParameter("Insert", "dyn_knytning", "varchar2", 1);
                activeconn.NewParameter("Insert", "skriv_ut", "varchar2", 1);
            }
            catch (Exception ex2)
            {
            }
        }

        public void Set_t132dok_jobb_UpdateCommand()
        {
            try
            {
                // Five SET placeholders precede the three WHERE keys. The parameter calls follow
                // the same sequence: three NewParameterNew, two NewParameter and three
                // NewParameterOld.
                string UpdateCommand = "Update t132dok_jobb " +
                                                           "set objectid = ?, dok_ref = ?, rev = ?, dyn_knytning = ?, skriv_ut = ? where objectid = ? and dok_ref = ?and rev = ?";
                activeconn.NewUpdateCommand(UpdateCommand);
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameterNew("Update", "dok_ref", "varchar2", 35);
                activeconn.NewParameterNew("Update", "rev", "varchar2", 3);
                activeconn.NewParameter("Update", "dyn_knytning", "varchar2", 1);
                activeconn.NewParameter("Update", "skriv_ut", "varchar2", 1);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", "dok_ref", "varchar2", 35);
                activeconn.NewParameterOld("Update", "rev", "varchar2", 3);
            }
            catch (Exception ex2)
            {
            }
        }

        /// <summary>
        /// Delete on row from t132
        /// </summary>
        /// <param name="s_docobj">The objectid of the t110 row</param>
        /// <param name="s_parentobjid">The fk from table t132</param>
        /// <returns></returns>
        public string DeleteOneRow_t132(string s_docobj, string s_parentobjid)
        {
            string retValue = "OK";
            try
            {
                // The transaction is opened before the ids are checked, so the invalid-id path
                // below still reaches Rollback through the catch.
                this.activeconn.BeginTransaction();

                int i_parentobjid;
                int i_docobj;
                // Both ids must parse as int before anything is sent. Only the parsed integers are
                // concatenated into the SQL, never the raw input strings.
                if (!int.TryParse(s_parentobjid, out i_parentobjid) || !int.TryParse(s_docobj, out i_docobj))
                {
                    throw new DatabaseException("Invalid objectid");
                }

                // With s_parentobjid "7" and s_docobj "15", this produces "delete from
                // t132dok_jobb where objectid = 7 and dok_ref in (select dok_ref from
                // t110dok_dokument where objectid = 15)". There is no rev condition, so every rev
                // of that dok_ref linked to objectid 7 is removed.
                string s_SQL = "delete from t132dok_jobb where objectid = " + i_parentobjid.ToString() + " and " +
                                "dok_ref in (select dok_ref from t110dok_dokument where objectid = " + i_docobj.ToString() + ")";

                activeconn.NewDeleteCommand(s_SQL);
                int i_count = 0;
                // i_count is passed by reference to ExecuteDeleteSQL. The method's outcome depends
                // only on the returned string.
                retValue = activeconn.ExecuteDeleteSQL(ref i_count);

                if (retValue != "OK")
                {
                    throw new DatabaseException(retValue);
                }
                else
                {
                    // Commit runs only when the delete returned "OK". Every other path goes
                    // through a catch that rolls back.
                    this.activeconn.Commit();
                }
                    
            }
            catch (DatabaseException exdb)
            {
                retValue = exdb.DatabaseMessage;
                this.activeconn.Rollback();
            }
            catch (Exception ex)
            {
                retValue = ex.Message;
                this.activeconn.Rollback();
            }
            return retValue;
        }

        public void t132dok_jobb_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                DataTable dt_myTable = new DataTable(s_tablename);
                dt_myTable.Columns.Add(new DataColumn("objectid", typeof(System.Int32)));
                dt_myTable.Columns.Add(new DataColumn("dok_ref", typeof(System.String)));
                dt_myTable.Columns.Add(new DataColumn("rev", typeof(System.String)));
                dt_myTable.Columns.Add(new DataColumn("dyn_knytning", typeof(System.String)));
                dt_myTable.Columns.Add(new DataColumn("skriv_ut", typeof(System.String)));
                // The ida_fetched column exists only when cStartData.CheckModule("IDAINT") is
                // true, so code that reads it must allow for its absence.
                if (cStartData.CheckModule("IDAINT"))
                {
                    dt_myTable.Columns.Add(new DataColumn("ida_fetched", typeof(System.String)));
                }
                // A table with the same name already in ds_object makes Tables.Add throw, and the
                // catch absorbs it. The callers here only call this method when the table is null.
                ds_object.Tables.Add(dt_myTable);
            }
            catch (Exception ex)
            {
            }
            finally
            {
            }
        }

        public string InsertNewRow_t132dok_jobb(ref DataSet ds, string s_obj, string s_dok_ref, string s_rev, 
                                        string s_cat, string s_var, cNodeType insertnode, string s_tablename)
        {
            string retValue = "OK";
            try
            {
                // The s_cat value picks the branch. "D" and "I" take dok_ref and rev straight from
                // the parameters. "J", "JS", "M_A" and "PTASK" look the document up from
                // insertnode. Any other value adds nothing and returns "OK".
                if (s_cat == "D" || s_cat == "I") //Dokument hos Jobberegister eller JobbStruktur
                {
                    if (ds.Tables[s_tablename] == null)
                    {
                        this.t132dok_jobb_DataSet(ref ds, s_tablename);
                    }
                    DataRow new_dr = ds.Tables[s_tablename].NewRow();
                    // objectid is set from NodeCode only when it is non-empty. Otherwise it stays
                    // DBNull, and Save_t132dok_jobb_insert later replaces it with its s_objid.
                    // objectid is an Int32 column, so a non-numeric NodeCode makes the assignment
                    // throw, and the message is returned.
                    if (insertnode.NodeCode != null && insertnode.NodeCode.Length > 0)
                    {
                        new_dr["objectid"] = insertnode.NodeCode;
                    }

                    new_dr["dok_ref"] = s_dok_ref;
                    new_dr["rev"] = s_rev;
                    new_dr["dyn_knytning"] = "J";
                    ds.Tables[s_tablename].Rows.Add(new_dr);
                }
                else if (s_cat == "J" || s_cat == "JS" || s_cat == "M_A" || s_cat == "PTASK") //Jobb hos dokument
                {
                    if (ds.Tables[s_tablename] == null)
                    {
                        this.t132dok_jobb_DataSet(ref ds, s_tablename);
                    }

                    string docref = "";
                    string rev = "";
                    retValue = "OK";
                    DataSet ds_search = new DataSet();
                    // The RowType test is case-insensitive because of ToLower. A null RowType
                    // falls through to the single-version search in the else branch.
                    if (insertnode.RowType != null && insertnode.RowType.ToLower() == "t250dok_revisjon") //A hanging document, not a single version
                    {
                        // Searches by NodeCode for the revision record, then resolves the document
                        // reference from the first hit's dok_objectid through GetDocumentRef.
                        retValue = cDocument.DocObjectRevisionSearch(this.activeconn, ref ds_search, insertnode.NodeCode);
                        if (retValue != "OK")
                        {
                            throw new DatabaseException(retValue);
                        }
                        if (ds_search.Tables.Count > 0 && ds_search.Tables[0].Rows.Count > 0)
                        {
                            docref = "";
                            retValue = cDocument.GetDocumentRef(this.activeconn,
                                                                ds_search.Tables[0].Rows[0]["dok_objectid"].ToString(), 
																ref docref);
                            if (retValue != "OK")
                            {
                                throw new DatabaseException(retValue);
                            }
                            // An empty docref means no reference was found. In that case no row is
                            // added and retValue is still the "OK" from GetDocumentRef.
                            if (docref != "")
                            {
                                DataRow new_dr = ds.Tables[s_tablename].NewRow();

                                if (s_obj != null && s_obj.Length > 0)
                                {
                                    new_dr["objectid"] = s_obj;
                                }

                                // An empty rev from the search is stored as "0". For example, a
                                // hit whose rev is DBNull gives ToString() "" and so rev "0".
                                rev = ds_search.Tables[0].Rows[0]["rev"].ToString();
                                if (rev.Length == 0)
                                {
                                    rev = "0";
                                }
                                new_dr["dok_ref"] = docref;
                                new_dr["rev"] = rev;
                                // Rows added through a revision lookup are marked "N" in
                                // dyn_knytning, while the other two paths mark "J".
                                new_dr["dyn_knytning"] = "N";
                                ds.Tables[s_tablename].Rows.Add(new_dr);
                            }
                        }
                    }
                    else //Check if this is a single version other than originally from the dok_ref given.
                    {
                        // NodeCode is looked up as a single document object. dok_ref and rev are
                        // then taken from the first result row rather than from s_dok_ref and
                        // s_rev.
                        retValue = cDocument.DocObjectSearch(this.activeconn, ref ds_search, insertnode.NodeCode);
                        if (retValue != "OK")
                        {
                            throw new DatabaseException(retValue);
                        }
                        // If the search returns no table or no rows, nothing is added and "OK" is
                        // returned.
                        if (ds_search.Tables.Count > 0 && ds_search.Tables[0].Rows.Count > 0)
                        {
                            rev = ds_search.Tables[0].Rows[0]["rev"].ToString();
                            if (rev.Length == 0)
                            {
                                rev = "0";
                            }

                            DataRow new_dr = ds.Tables[s_tablename].NewRow();

                            if (s_obj != null && s_obj.Length > 0)
                            {
                                new_dr["objectid"] = s_obj;
                            }

                            // In this branch objectid comes from s_obj, not NodeCode, and is again
                            // left DBNull when s_obj is null or empty.
                            new_dr["dok_ref"] = ds_search.Tables[0].Rows[0]["dok_ref"].ToString();
                            new_dr["rev"] = rev;
                            new_dr["dyn_knytning"] = "J";
                            ds.Tables[s_tablename].Rows.Add(new_dr);
                        }
                    }
                }
            }
            catch (DatabaseException exdb)
            {
                retValue = exdb.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retValue = ex.Message;
            }
            finally
            {
            }
            return retValue;
        }

        public string Save_t132dok_jobb_insert(ref System.Data.DataSet ds_object, string s_table, string s_objid)
        {
            string retValue = "OK";
            try
            {

                // There is no null check on the table. A missing s_table makes dt null, and the
                // resulting exception's message is returned.
                DataTable dt = ds_object.Tables[s_table];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr_row = dt.Rows[i];
                    if (dr_row.RowState == System.Data.DataRowState.Added)
                    {
                        // Could be a posting where objectid is not given. 
                        //      Let the objectid be what it already is, unless empty or 0.
                        if (dr_row["objectid"].ToString().Length == 0 || dr_row["objectid"].ToString() == "0")
                        {
                            dr_row["objectid"] = s_objid;
                        }
                        dr_row.EndEdit();
                    }
                }
                
                // The command is built after the loop, once objectids are filled in, and
                // immediately before InsertIntoTable uses it.
                this.Set_t132dok_jobb_InsertCommand();
                retValue = activeconn.InsertIntoTable(dt);
                if (retValue != "OK")
                {
                    throw new DatabaseException(retValue);
                }
            }
            catch (DatabaseException exdb)
            {
                retValue = exdb.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retValue = ex.Message;
            }
            return retValue;
        }
        public string Save_t132dok_jobb_update(ref System.Data.DataSet ds_object, string s_table)
        {
            string retValue = "OK";
            try
            {

                // As in the insert path, a missing s_table makes dt null and surfaces as an
                // exception message.
                DataTable dt = ds_object.Tables[s_table];
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dr_row = dt.Rows[i];
                    if (dr_row.RowState == System.Data.DataRowState.Modified)
                    {
                        dr_row.EndEdit();
                    }
                }

                this.Set_t132dok_jobb_UpdateCommand();
                retValue = activeconn.UpdateTable(dt);
                if (retValue != "OK")
                {
                    throw new DatabaseException(retValue);
                }
            }
            catch (DatabaseException exdb)
            {
                retValue = exdb.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retValue = ex.Message;
            }
            return retValue;
        }
        public string Save_t132dok_jobb_delete(ref System.Data.DataSet ds_object, string s_table)
        {
            string retValue = "OK";
            try
            {

                // The delete command is registered before the null check, so it is set up even
                // when no table exists and the method returns "OK".
                this.Set_t132dok_jobb_DeleteCommand();

                DataTable dt = ds_object.Tables[s_table];
                if (dt != null)
                {
                    retValue = activeconn.DeleteFromTable(dt);
                    if (retValue != "OK")
                    {
                        throw new DatabaseException(retValue);
                    }
                }
            }
            catch (DatabaseException exdb)
            {
                retValue = exdb.DatabaseMessage;
            }
            catch (Exception ex)
            {
                retValue = ex.Message;
            }
            return retValue;
        }
        #endregion

        #region Tabel t156konteringselement

        public string Select_t156konteringselement
        {
            get 
            { 
                // MSAccess and SQLServer providers get the sel_t156konteringselement_sql variant,
                // and every other provider value gets sel_t156konteringselement.
                if(cStartData.DBProvider == "MSAccess" || cStartData.DBProvider == "SQLServer")
                    return sel_t156konteringselement_sql;
                else
                    return sel_t156konteringselement; 
            }
        }

        public void Set_t156konteringselement_DeleteCommand()
        {
            try
            {
                // objectid and seq_nr together identify a row, and the two int parameters follow
                // that order.
                string DeleteCommand = "Delete from t156konteringselement where objectid = ? and seq_nr = ?";
                activeconn.NewDeleteCommand(DeleteCommand);
                activeconn.NewParameter("Delete", "objectid", "int", 0);
                activeconn.NewParameter("Delete", "seq_nr", "int", 0);
            }
            catch (Exception ex2)
            {
            }
        }

        public void Set_t156konteringselement_InsertCommand()
        {
            try
            {
                // Twenty-three columns pair with twenty-three placeholders. Each parameter below
                // sits at the same position as its column, so inserting a column in the middle
                // means shifting both lists together.
                string InsertCommand = "insert into t156konteringselement (objectid, seq_nr, person_k_ga_til, firma_k_ga_til, belop," +
                                                             "netto_belop, aktivitets_kode, arts_kode, avgifts_kode, objekt_kode," +
                                                             "firma_k, person_k, jobt_objectid, arsak_k, prosj_ref, tekst, " +
                                                             "bestref_k, bestref_k_indeks, oko_aar, oko_periode, oko_dato1, oko_dato2, " +
                                                             "fakt_kosttype) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(InsertCommand);
                activeconn.NewParameter("Insert", "objectid", "int", 0);
                activeconn.NewParameter("Insert", "seq_nr", "int", 0);
                activeconn.NewParameter("Insert", "person_k_ga_til", "varchar2", 10);
                activeconn.NewParameter("Insert", "firma_k_ga_til", "varchar2", 30);
                // belop and netto_belop are registered as "double" with size 0, like the other
                // non-string parameters in this class.
                activeconn.NewParameter("Insert", "belop", "double", 0);
                activeconn.NewParameter("Insert", "netto_belop", "double", 0);
                activeconn.NewParameter("Insert", "aktivitets_kode", "varchar2", 10);
                activeconn.NewParameter("Insert", "arts_kode", "varchar2", 10);
                activeconn.NewParameter("Insert", "avgifts_kode", "varchar2", 10);
                activeconn.NewParameter("Insert", "objekt_kode", "varchar2", 10);
                activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "jobt_objectid", "int", 0);
                activeconn.NewParameter("Insert", "arsak_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "prosj_ref", "varchar2", 18);
                activeconn.NewParameter("Insert", "tekst", "varchar2", 1900);
                activeconn.NewParameter("Insert", "bestref_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "bestref_k_indeks", "int", 0);
                activeconn.NewParameter("Insert", "oko_aar", "int", 0);
                activeconn.NewParameter("Insert", "oko_periode", "int", 0);
                activeconn.NewParameter("Insert", "oko_dato1", "date", 70);
                activeconn.NewParameter("Insert", "oko_dato2", "date", 70);
                activeconn.NewParameter("Insert", "fakt_kosttype", "varchar2", 10);
            }
            catch (Exception ex2)
            {
            }
        }

        public void Set_t156konteringselement_UpdateCommand()
        {
            try
            {
                // Twenty-three SET placeholders precede the two WHERE keys, giving twenty-five
                // parameters. The last two, registered with NewParameterOld, are objectid and
                // seq_nr in WHERE order.
                string UpdateCommand = "Update t156konteringselement set objectid = ?, seq_nr = ?, person_k_ga_til = ?, firma_k_ga_til = ?, belop = ?, " +
                                                            "netto_belop = ?, aktivitets_kode = ?, arts_kode = ?, avgifts_kode = ?, objekt_kode = ?, " +
                                                            "firma_k = ?, person_k = ?, jobt_objectid = ?, arsak_k = ?, prosj_ref = ?, tekst = ?, " +
                                                            "bestref_k = ?, bestref_k_indeks = ?, oko_aar = ?, oko_periode = ?, oko_dato1 = ?, oko_dato2 = ?, " +
                                                            "fakt_kosttype = ? " +
                                                            "where objectid = ? and seq_nr = ?";
                activeconn.NewUpdateCommand(UpdateCommand);
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameterNew("Update", "seq_nr", "int", 0);
                activeconn.NewParameter("Update", "person_k_ga_til", "varchar2", 10);
                activeconn.NewParameter("Update", "firma_k_ga_til", "varchar2", 30);
                activeconn.NewParameter("Update", "belop", "double", 0);
                activeconn.NewParameter("Update", "netto_belop", "double", 0);
                activeconn.NewParameter("Update", "aktivitets_kode", "varchar2", 10);
                activeconn.NewParameter("Update", "arts_kode", "varchar2", 10);
                activeconn.NewParameter("Update", "avgifts_kode", "varchar2", 10);
                activeconn.NewParameter("Update", "objekt_kode", "varchar2", 10);
                activeconn.NewParameter("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameter("Update", "person_k", "varchar2", 10);
                activeconn.NewParameter("Update", "jobt_objectid", "int", 0);
                activeconn.NewParameter("Update", "arsak_k", "varchar2", 10);
                activeconn.NewParameter("Update", "prosj_ref", "varchar2", 18);
                activeconn.NewParameter("Update", "tekst", "varchar2", 1900);
                activeconn.NewParameter("Update", "bestref_k", "varchar2", 30);
                activeconn.NewParameter("Update", "bestref_k_indeks", "int", 0);
                activeconn.NewParameter("Update", "oko_aar", "int", 0);
                activeconn.NewParameter("Update", "oko_periode", "int", 0);
                activeconn.NewParameter("Update", "oko_dato1", "date", 70);
                activeconn.NewParameter("Update", "oko_dato2", "date", 70);
                activeconn.NewParameter("Update", "fakt_kosttype", "varchar2", 10);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", "seq_nr", "int", 0);
            }
            catch (Exception ex2)
            {
            }
        }

        #endregion
    }
}
