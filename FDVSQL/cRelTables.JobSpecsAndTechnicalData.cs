/*
 * Creates, fills and saves ADO.NET DataTables for several database tables through the shared
 * connection object activeconn. The *_DataSet methods add an empty table with a fixed column
 * layout to a DataSet, and the InsertNew* methods add rows to such a table, either blank or copied
 * from a lookup query. To save, a Set_*Command method first prepares a parameterized SQL command
 * on activeconn, and then DeleteFromTable, InsertIntoTable or UpdateTable sends the table's rows
 * through it. A non-"OK" reply is rethrown as DatabaseException and caught again, so callers get
 * either "OK" or the error text as a string.
 */
using System;
using System.Linq;
using CommonLibraries.DatabaseManager;
using System.Data;

namespace FDVSQL
{
    public partial class cRelTables : IDisposable
    {
        /// <summary>
        /// Sends the edited rows of the t238sja_jobb table in ds to the database and returns "OK"
        /// or the error text. If ds has no such table, nothing is sent and the result is still
        /// "OK".
        /// </summary>
        internal string Save_t238sja_jobb_update(ref System.Data.DataSet ds)
        {
            string s_message = "OK";
            try
            {
                // DataSet.Tables[name] returns null instead of throwing when no table has that
                // name, and the null check below relies on that.
                DataTable ds_table = ds.Tables["t238sja_jobb"];
                if (ds_table != null)
                {
                    foreach (DataRow cngRow in ds_table.Rows)
                    {
                        if (cngRow.RowState == DataRowState.Modified)
                        {
                            // EndEdit commits any pending BeginEdit values into the row's current
                            // version, so the update sends what was last typed. Rows with no edit
                            // in progress are left as they are.
                            cngRow.EndEdit();
                        }
                    }
                    // The update command must be set on activeconn before UpdateTable runs,
                    // because UpdateTable receives only the table and not the SQL.
                    Set_t238sja_jobb_UpdateCommand();
                    s_message = activeconn.UpdateTable(ds_table);
                    if (s_message != "OK")
                    {
                        // Rethrowing the reply sends it through the DatabaseException catch, so a
                        // failed update and a thrown database error end up in the same returned
                        // message.
                        throw new DatabaseException(s_message);
                    }
                    ds_table = null;
                }
            }
            catch (DatabaseException dbx)
            {
                s_message = dbx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Adds one t238sja_jobb row to ds for each row of t239sja_konf. Each new row copies that
        /// row's sjapkt_nr and gets sja_nr 1. ds must already hold a t238sja_jobb table with those
        /// two columns. The rows are only added to the DataSet and are written to the database
        /// later by a save call.
        /// </summary>
        internal void AddSJA(ref DataSet ds)
        {
            string sMessage = "OK";
            try
            {
                DataSet ds_konf = new DataSet();
                // The query has no filter, so the number of rows added equals the row count of
                // t239sja_konf; for example, 4 rows there give 4 new Added rows here.
                sMessage = activeconn.GetDataSet(ds_konf, "t239sja_konf", "select sjapkt_nr from t239sja_konf");
                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }
                // An empty t239sja_konf adds nothing and shows no message.
                if (ds_konf.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr_row in ds_konf.Tables[0].Rows)
                    {
                        // The table is looked up by name on every pass. If ds lacks t238sja_jobb,
                        // the lookup gives null and NewRow throws a NullReferenceException, which
                        // the DatabaseException catch below does not handle.
                        DataRow dr_sja = ds.Tables["t238sja_jobb"].NewRow();
                        dr_sja["sja_nr"] = 1;
                        dr_sja["sjapkt_nr"] = dr_row["sjapkt_nr"];
                        ds.Tables["t238sja_jobb"].Rows.Add(dr_sja);
                    }
                }
            }
            catch (DatabaseException dbx)
            {
                // Only database errors are reported here, as a message shown to the user. Other
                // exceptions leave the method, and no status string is returned.
                FDVUserMessage.cUserMessage.ShowMessage(dbx.DatabaseMessage);
            }
        }

        #region + t73rel_jobbspes

        public string Select_t73rel_jobbspes
        {
            get { return sel_t73rel_jobbspes; }
        }

        /// <summary>
        /// Prepares the delete for t73rel_jobbspes rows, which are matched by the objectid_a and
        /// objectid_b pair. Both key values are added through NewParameterOld, in the order of the
        /// two ? marks.
        /// </summary>
        public void Set_t73rel_jobbspes_DeleteCommand()
        {
            try
            {
                String sql = "Delete from t73rel_jobbspes where objectid_a = ? and objectid_b = ?";
                activeconn.NewDeleteCommand(sql);
                activeconn.NewParameterOld("Delete", "objectid_a", "int", 0);
                activeconn.NewParameterOld("Delete", "objectid_b", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Prepares a three-column insert. The ? marks are positional, so the parameters are added
        /// in the same order as the column list: objectid_a, objectid_b, then rel_k, which has
        /// length 10.
        /// </summary>
        private void Set_t73rel_jobbspes_InsertCommand()
        {
            try
            {
                String sql = "Insert into t73rel_jobbspes (objectid_a, objectid_b, rel_k) values (?, ?, ?)";
                activeconn.NewInsertCommand(sql);
                activeconn.NewParameter("Insert", "objectid_a", "int", 0);
                activeconn.NewParameter("Insert", "objectid_b", "int", 0);
                activeconn.NewParameter("Insert", "rel_k", "varchar2", 10);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The update has five ? marks. The two key columns appear twice: first in the SET list,
        /// added through NewParameterNew, and then in the WHERE clause, added through
        /// NewParameterOld as the delete command does. rel_k sits between them. The order of the
        /// calls must match the order of the ? marks.
        /// </summary>
        public void Set_t73rel_jobbspes_UpdateCommand()
        {
            try
            {
                String sql = "Update t73rel_jobbspes set objectid_a = ?, objectid_b = ?, rel_k = ? where objectid_a = ? and objectid_b = ?";
                activeconn.NewUpdateCommand(sql);
                activeconn.NewParameterNew("Update", "objectid_a", "int", 0);
                activeconn.NewParameterNew("Update", "objectid_b", "int", 0);
                activeconn.NewParameter("Update", "rel_k", "varchar2", 10);
                activeconn.NewParameterOld("Update", "objectid_a", "int", 0);
                activeconn.NewParameterOld("Update", "objectid_b", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds an empty three-column table to ds_object under the given name. Because the name is
        /// a parameter, the same layout serves t73rel_jobbspes, t73rel_jobbspes_a and
        /// t73rel_jobbspes_b, which the save methods below all read. If a table with that name
        /// already exists, Tables.Add throws, the empty catch takes the exception, and ds_object is
        /// left unchanged.
        /// </summary>
        public void t73rel_jobbspes_DataSet(ref DataSet ds_object, String s_tablename)
        {
            try
            {
                DataTable ds_table = new DataTable(s_tablename);
                ds_table.Columns.Add(new DataColumn("objectid_a", typeof(System.Int32)));
                ds_table.Columns.Add(new DataColumn("objectid_b", typeof(System.Int32)));
                ds_table.Columns.Add(new DataColumn("rel_k", typeof(System.String)));
                ds_object.Tables.Add(ds_table);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds one blank row to s_table and creates that table first if it is absent. The new row
        /// has DBNull ids and RowState Added. Save_t73rel_jobbspes_insert later writes the saved
        /// object's id into the empty id column.
        /// </summary>
        internal String InsertNewRow_t73rel_jobbspes(ref DataSet ds, string s_table)
        {
            string s_mess = "OK";
            try
            {
                if (ds.Tables[s_table] == null)
                {
                    t73rel_jobbspes_DataSet(ref ds, s_table);
                }
                // The table is fetched again instead of using a stored reference, because it may
                // have been created just above.
                DataRow dr_row = ds.Tables[s_table].NewRow();
                ds.Tables[s_table].Rows.Add(dr_row);
            }
            catch (DatabaseException dbx)
            {
                s_mess = dbx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_mess = ex.Message;
            }
            return s_mess;
        }

        /// <summary>
        /// Deletes through the three relation tables in a fixed order: t73rel_jobbspes, then the _a
        /// table, then the _b table. Each table gets a freshly prepared delete command. The first
        /// non-"OK" reply throws, so later tables are not processed, and the error text becomes the
        /// return value.
        /// </summary>
        internal string Save_t73rel_jobbspes_delete(ref System.Data.DataSet ds)
        {
            string s_message = "OK";
            try
            {
                DataTable ds_table = ds.Tables["t73rel_jobbspes"];
                if (ds_table != null)
                {
                    Set_t73rel_jobbspes_DeleteCommand();
                    s_message = activeconn.DeleteFromTable(ds_table);
                }
                // This check is outside the null test. When a table is missing, s_message keeps
                // the value from the step before, which is "OK" if the run got this far, so a
                // missing table is passed over.
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }
                ds_table = null;

                ds_table = ds.Tables["t73rel_jobbspes_a"];
                if (ds_table != null)
                {
                    // The delete command is set again before each table, so each DeleteFromTable
                    // call runs with the t73rel_jobbspes delete on activeconn.
                    Set_t73rel_jobbspes_DeleteCommand();
                    s_message = activeconn.DeleteFromTable(ds_table);
                }
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }
                ds_table = null;

                ds_table = ds.Tables["t73rel_jobbspes_b"];
                if (ds_table != null)
                {
                    Set_t73rel_jobbspes_DeleteCommand();
                    s_message = activeconn.DeleteFromTable(ds_table);
                }
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }
                ds_table = null;


            }
            catch (DatabaseException dbx)
            {
                s_message = dbx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Inserts the new rows of the three relation tables, in the same fixed order as the
        /// delete, and returns "OK" or the first error. Before each insert, every Added row gets
        /// s_objid in its empty id column, so rows created blank with InsertNewRow_t73rel_jobbspes
        /// are linked to the object just saved.
        /// </summary>
        internal string Save_t73rel_jobbspes_insert(ref System.Data.DataSet ds, string s_objid)
        {
            string s_message = "OK";
            try
            {
                DataTable ds_table = ds.Tables["t73rel_jobbspes"];
                if (ds_table != null)
                {
                    foreach (DataRow cngRow in ds_table.Rows)
                    {
                        if (cngRow.RowState == DataRowState.Added)
                        {
                            // A DBNull field's ToString() gives "", so an unset id counts as
                            // empty. For example, with objectid_a DBNull, objectid_b 42 and
                            // s_objid "17", objectid_a becomes 17. If both ids are empty, only
                            // objectid_a is filled, because of the else-if.
                            if (cngRow["objectid_a"].ToString().Length == 0)
                            {
                                // The string is converted to the Int32 column type when assigned.
                                // A non-numeric s_objid makes the assignment throw, and the
                                // general catch returns that exception's message.
                                cngRow["objectid_a"] = s_objid;
                            }
                            else if (cngRow["objectid_b"].ToString().Length == 0)
                            {
                                cngRow["objectid_b"] = s_objid;
                            }
                            // EndEdit commits the filled id into the row before InsertIntoTable
                            // reads it.
                            cngRow.EndEdit();
                        }
                    }
                    Set_t73rel_jobbspes_InsertCommand();
                    s_message = activeconn.InsertIntoTable(ds_table);
                }
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }
                ds_table = null;

                // In the _a table only objectid_a is filled in. An Added row whose objectid_a is
                // already set is inserted unchanged.
                ds_table = ds.Tables["t73rel_jobbspes_a"];
                if (ds_table != null)
                {
                    foreach (DataRow cngRow in ds_table.Rows)
                    {
                        if (cngRow.RowState == DataRowState.Added)
                        {
                            if (cngRow["objectid_a"].ToString().Length == 0)
                            {
                                cngRow["objectid_a"] = s_objid;
                            }
                            cngRow.EndEdit();
                        }
                    }
                    Set_t73rel_jobbspes_InsertCommand();
                    s_message = activeconn.InsertIntoTable(ds_table);
                }
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }
                ds_table = null;

                // In the _b table only objectid_b is filled in, so here s_objid takes the second
                // position of the pair.
                ds_table = ds.Tables["t73rel_jobbspes_b"];
                if (ds_table != null)
                {
                    foreach (DataRow cngRow in ds_table.Rows)
                    {
                        if (cngRow.RowState == DataRowState.Added)
                        {
                            if (cngRow["objectid_b"].ToString().Length == 0)
                            {
                                cngRow["objectid_b"] = s_objid;
                            }
                            cngRow.EndEdit();
                        }
                    }
                    Set_t73rel_jobbspes_InsertCommand();
                    s_message = activeconn.InsertIntoTable(ds_table);
                }
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }
                ds_table = null;

            }
            catch (DatabaseException dbx)
            {
                s_message = dbx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Sends the Modified rows of the three relation tables as updates, in the same order as
        /// the delete and insert methods, and returns "OK" or the first error. A missing table is
        /// skipped, and a failure stops the tables after it.
        /// </summary>
        internal string Save_t73rel_jobbspes_update(ref System.Data.DataSet ds)
        {
            string s_message = "OK";
            try
            {
                DataTable ds_table = ds.Tables["t73rel_jobbspes"];
                if (ds_table != null)
                {
                    foreach (DataRow cngRow in ds_table.Rows)
                    {
                        // Only Modified rows get EndEdit. Added or Deleted rows are not touched
                        // here, but they stay in the table that is passed to UpdateTable.
                        if (cngRow.RowState == DataRowState.Modified)
                        {
                            cngRow.EndEdit();
                        }
                    }
                    // The update command is prepared again for each table, before the UpdateTable
                    // call that uses it.
                    Set_t73rel_jobbspes_UpdateCommand();
                    s_message = activeconn.UpdateTable(ds_table);
                }
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }
                ds_table = null;

                ds_table = ds.Tables["t73rel_jobbspes_a"];
                if (ds_table != null)
                {
                    foreach (DataRow cngRow in ds_table.Rows)
                    {
                        if (cngRow.RowState == DataRowState.Modified)
                        {
                            cngRow.EndEdit();
                        }
                    }
                    Set_t73rel_jobbspes_UpdateCommand();
                    s_message = activeconn.UpdateTable(ds_table);
                }
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }
                ds_table = null;

                ds_table = ds.Tables["t73rel_jobbspes_b"];
                if (ds_table != null)
                {
                    foreach (DataRow cngRow in ds_table.Rows)
                    {
                        if (cngRow.RowState == DataRowState.Modified)
                        {
                            cngRow.EndEdit();
                        }
                    }
                    Set_t73rel_jobbspes_UpdateCommand();
                    s_message = activeconn.UpdateTable(ds_table);
                }
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }
                ds_table = null;

            }
            catch (DatabaseException dbx)
            {
                s_message = dbx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            return s_message;
        }
        #endregion

        #region + t137uts_tekn

        public string Select_t137uts_tekn
        {
            get { return sel_t137uts_tekn; }
        }

        /// <summary>
        /// Prepares the delete for t137uts_tekn rows, matched by objid and tek_nr. Both values are
        /// added through NewParameterOld.
        /// </summary>
        public void Set_t137uts_tekn_DeleteCommand()
        {
            try
            {
                String sql = "Delete from  t137uts_tekn where objid = ? and tek_nr = ?";
                activeconn.NewDeleteCommand(sql);
                activeconn.NewParameterOld("Delete", "objid", "int", 0);
                activeconn.NewParameterOld("Delete", "tek_nr", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Prepares a six-column insert. The parameters are added in the same order as the column
        /// list. tekn_verdi and dok_link have length 255, and gruppering has length 10.
        /// </summary>
        public void Set_t137uts_tekn_InsertCommand()
        {
            try
            {
                String sql = "Insert into t137uts_tekn (objid, tek_nr, tekn_verdi, sortering, gruppering, dok_link) values (?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(sql);
                activeconn.NewParameter("Insert", "objid", "int", 0);
                activeconn.NewParameter("Insert", "tek_nr", "int", 0);
                activeconn.NewParameter("Insert", "tekn_verdi", "varchar2", 255);
                activeconn.NewParameter("Insert", "sortering", "int", 0);
                activeconn.NewParameter("Insert", "gruppering", "varchar2", 10);
                activeconn.NewParameter("Insert", "dok_link", "varchar2", 255);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The update has eight ? marks: six for the SET list, then objid and tek_nr again for the
        /// WHERE clause. The SET key pair goes through NewParameterNew and the WHERE pair through
        /// NewParameterOld.
        /// </summary>
        public void Set_t137uts_tekn_UpdateCommand()
        {
            try
            {
                String sql = "Update t137uts_tekn set objid = ?, tek_nr = ?, tekn_verdi = ?, sortering = ?, gruppering = ?, dok_link = ? where objid = ? and tek_nr = ? ";
                activeconn.NewUpdateCommand(sql);
                activeconn.NewParameterNew("Update", "objid", "int", 0);
                activeconn.NewParameterNew("Update", "tek_nr", "int", 0);
                activeconn.NewParameter("Update", "tekn_verdi", "varchar2", 255);
                activeconn.NewParameter("Update", "sortering", "int", 0);
                activeconn.NewParameter("Update", "gruppering", "varchar2", 10);
                activeconn.NewParameter("Update", "dok_link", "varchar2", 255);
                activeconn.NewParameterOld("Update", "objid", "int", 0);
                activeconn.NewParameterOld("Update", "tek_nr", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds an empty t137uts_tekn table to ds_object with the six columns the insert and update
        /// commands name. This method has no try block, so if the name already exists, the
        /// exception from Tables.Add reaches the caller.
        /// </summary>
        public void t137uts_tekn_DataSet(ref DataSet ds_object)
        {
            DataTable ds_table = new DataTable("t137uts_tekn");
            ds_table.Columns.Add(new DataColumn("objid", typeof(System.Int32)));
            ds_table.Columns.Add(new DataColumn("tek_nr", typeof(System.Int32)));
            ds_table.Columns.Add(new DataColumn("tekn_verdi", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("sortering", typeof(System.Int32)));
            ds_table.Columns.Add(new DataColumn("gruppering", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("dok_link", typeof(System.String)));
            ds_object.Tables.Add(ds_table);
        }

        /// <summary>
        /// Seeds the t137uts_tekn table of ds_equipment with one row for each t136tekn_type row
        /// whose utstyr_k equals sEquipType. Each new row gets objid i_objid and copies tek_nr,
        /// sortering and gruppering; tekn_verdi and dok_link stay DBNull. The rows are only added
        /// to the DataSet. The method returns nothing, and a database error ends the copy without
        /// any report to the caller.
        /// </summary>
        public void InsertNewDetData(ref DataSet ds_equipment, string sEquipType, int i_objid)
        {
            string sMessage = "OK";
            try
            {
                DataSet ds_type = new DataSet();
                // A null sEquipType is turned into an empty string, and each single quote is
                // doubled to fit the SQL literal; for example, A'B becomes 'A''B'. Only utstyr_k
                // is used for filtering; the other selected columns are not read below.
                sMessage = activeconn.GetDataSet(ds_type, "t136tekn_type", "select utstyr_k, kategori, tek_nr, enhet, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, laast, obligatorisk, sortering, gruppering, gruppetype, felttype, lov_type, lov_sql, validatetype, validatesql from t136tekn_type where utstyr_k = '" + (sEquipType ?? string.Empty).Replace("'", "''") + "'");
                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }
                // If no type rows match, the table gets no new rows.
                if (ds_type.Tables["t136tekn_type"].Rows.Count > 0)
                {
                    foreach (DataRow dr_row in ds_type.Tables["t136tekn_type"].Rows)
                    {
                        // ds_equipment must already contain t137uts_tekn, for example from
                        // t137uts_tekn_DataSet. Otherwise NewRow throws a NullReferenceException,
                        // which the DatabaseException catch does not handle.
                        DataRow dr_property = ds_equipment.Tables["t137uts_tekn"].NewRow();
                        dr_property["objid"] = i_objid;
                        dr_property["tek_nr"] = dr_row["tek_nr"];
                        dr_property["sortering"] = dr_row["sortering"];
                        dr_property["gruppering"] = dr_row["gruppering"];
                        ds_equipment.Tables["t137uts_tekn"].Rows.Add(dr_property);
                    }
                }
            }
            catch (DatabaseException dbx)
            {
                sMessage = dbx.DatabaseMessage;
            }
        }
        #endregion

        #region + t270jobb_det

        public string Select_t270jobb_det
        {
            get { return sel_t270jobb_det; }
        }

        /// <summary>
        /// Prepares the delete for t270jobb_det rows, matched by objid and tek_nr in that order.
        /// The delete, insert and update commands here have the same layout as the t137uts_tekn
        /// commands, with only the table name changed.
        /// </summary>
        public void Set_t270jobb_det_DeleteCommand()
        {
            try
            {
                String sql = "Delete from  t270jobb_det where objid = ? and tek_nr = ?";
                activeconn.NewDeleteCommand(sql);
                activeconn.NewParameterOld("Delete", "objid", "int", 0);
                activeconn.NewParameterOld("Delete", "tek_nr", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        public void Set_t270jobb_det_InsertCommand()
        {
            try
            {
                // Six positional parameters, in the same order as the column list.
                String sql = "Insert into t270jobb_det (objid, tek_nr, tekn_verdi, sortering, gruppering, dok_link) values (?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(sql);
                activeconn.NewParameter("Insert", "objid", "int", 0);
                activeconn.NewParameter("Insert", "tek_nr", "int", 0);
                activeconn.NewParameter("Insert", "tekn_verdi", "varchar2", 255);
                activeconn.NewParameter("Insert", "sortering", "int", 0);
                activeconn.NewParameter("Insert", "gruppering", "varchar2", 10);
                activeconn.NewParameter("Insert", "dok_link", "varchar2", 255);
            }
            catch (Exception)
            {
            }
        }

        public void Set_t270jobb_det_UpdateCommand()
        {
            try
            {
                // Eight ? marks: six in the SET list, then objid and tek_nr again for the WHERE
                // clause.
                String sql = "Update t270jobb_det set objid = ?, tek_nr = ?, tekn_verdi = ?, sortering = ?, gruppering = ?, dok_link = ? where objid = ? and tek_nr = ? ";
                activeconn.NewUpdateCommand(sql);
                activeconn.NewParameterNew("Update", "objid", "int", 0);
                activeconn.NewParameterNew("Update", "tek_nr", "int", 0);
                activeconn.NewParameter("Update", "tekn_verdi", "varchar2", 255);
                activeconn.NewParameter("Update", "sortering", "int", 0);
                activeconn.NewParameter("Update", "gruppering", "varchar2", 10);
                activeconn.NewParameter("Update", "dok_link", "varchar2", 255);
                activeconn.NewParameterOld("Update", "objid", "int", 0);
                activeconn.NewParameterOld("Update", "tek_nr", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Creates the t270jobb_det table with the same six-column layout as t137uts_tekn, so the
        /// command builders above fit its rows.
        /// </summary>
        public void t270jobb_det_DataSet(ref DataSet ds_object)
        {
            DataTable ds_table = new DataTable("t270jobb_det");
            ds_table.Columns.Add(new DataColumn("objid", typeof(System.Int32)));
            ds_table.Columns.Add(new DataColumn("tek_nr", typeof(System.Int32)));
            ds_table.Columns.Add(new DataColumn("tekn_verdi", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("sortering", typeof(System.Int32)));
            ds_table.Columns.Add(new DataColumn("gruppering", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("dok_link", typeof(System.String)));
            ds_object.Tables.Add(ds_table);
        }

        /// <summary>
        /// Seeds the t270jobb_det table of ds_equipment with one row for each std_taskproc_det row
        /// whose taskproc_code equals sEquipType. Unlike InsertNewDetData, it takes the id as a
        /// string and also fills tekn_verdi from the source row. sortering, gruppering and dok_link
        /// stay DBNull.
        /// </summary>
        public void InsertNewJobDetData(ref DataSet ds_equipment, string sEquipType, string s_objid)
        {
            string sMessage = "OK";
            try
            {
                DataSet ds_type = new DataSet();
                // select * fetches every column, but only isyindex and def_value are read below.
                // Quotes are doubled the same way as in InsertNewDetData.
                sMessage = activeconn.GetDataSet(ds_type, "std_taskproc_det", "select * from std_taskproc_det where taskproc_code = '" + (sEquipType ?? string.Empty).Replace("'", "''") + "'");
                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }
                if (ds_type.Tables["std_taskproc_det"].Rows.Count > 0)
                {
                    foreach (DataRow dr_row in ds_type.Tables["std_taskproc_det"].Rows)
                    {
                        DataRow dr_property = ds_equipment.Tables["t270jobb_det"].NewRow();
                        // The string s_objid is converted to the Int32 objid column when assigned.
                        // A non-numeric value throws an exception that the DatabaseException catch
                        // does not handle.
                        dr_property["objid"] = s_objid;
                        // The source columns have different names from the target: isyindex goes
                        // to tek_nr and def_value goes to tekn_verdi.
                        dr_property["tek_nr"] = dr_row["isyindex"];
                        dr_property["tekn_verdi"] = dr_row["def_value"];
                        ds_equipment.Tables["t270jobb_det"].Rows.Add(dr_property);
                    }
                }
            }
            catch (DatabaseException dbx)
            {
                sMessage = dbx.DatabaseMessage;
            }
        }
        #endregion

        #region + t234resdel_tekn

        public string Select_t234resdel_tekn
        {
            get { return sel_t234resdel_tekn; }
        }

        /// <summary>
        /// Prepares the delete for t234resdel_tekn rows, matched by the string key resdel_k (length
        /// 255) and tek_nr.
        /// </summary>
        public void Set_t234resdel_tekn_DeleteCommand()
        {
            try
            {
                String sql = "Delete from  t234resdel_tekn where resdel_k = ? and tek_nr = ?";
                activeconn.NewDeleteCommand(sql);
                activeconn.NewParameterOld("Delete", "resdel_k", "varchar2", 255);
                activeconn.NewParameterOld("Delete", "tek_nr", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        public void Set_t234resdel_tekn_InsertCommand()
        {
            try
            {
                // Same six-column insert as for t137uts_tekn, except that the first column is the
                // string resdel_k instead of an integer objid.
                String sql = "Insert into t234resdel_tekn (resdel_k, tek_nr, tekn_verdi, sortering, gruppering, dok_link) values (?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(sql);
                activeconn.NewParameter("Insert", "resdel_k", "varchar2", 255);
                activeconn.NewParameter("Insert", "tek_nr", "int", 0);
                activeconn.NewParameter("Insert", "tekn_verdi", "varchar2", 255);
                activeconn.NewParameter("Insert", "sortering", "int", 0);
                activeconn.NewParameter("Insert", "gruppering", "varchar2", 10);
                activeconn.NewParameter("Insert", "dok_link", "varchar2", 255);
            }
            catch (Exception)
            {
            }
        }

        public void Set_t234resdel_tekn_UpdateCommand()
        {
            try
            {
                // Eight ? marks. resdel_k and tek_nr appear in the SET list through
                // NewParameterNew and again in the WHERE clause through NewParameterOld.
                String sql = "Update t234resdel_tekn set resdel_k = ?, tek_nr = ?, tekn_verdi = ?, sortering = ?, gruppering = ?, dok_link = ? where resdel_k = ? and tek_nr = ? ";
                activeconn.NewUpdateCommand(sql);
                activeconn.NewParameterNew("Update", "resdel_k", "varchar2", 255);
                activeconn.NewParameterNew("Update", "tek_nr", "int", 0);
                activeconn.NewParameter("Update", "tekn_verdi", "varchar2", 255);
                activeconn.NewParameter("Update", "sortering", "int", 0);
                activeconn.NewParameter("Update", "gruppering", "varchar2", 10);
                activeconn.NewParameter("Update", "dok_link", "varchar2", 255);
                activeconn.NewParameterOld("Update", "resdel_k", "varchar2", 255);
                activeconn.NewParameterOld("Update", "tek_nr", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds an empty six-column table, keyed by resdel_k, under the given name. This lets the
        /// caller keep more than one t234resdel_tekn-shaped table in one DataSet. An existing name
        /// makes Tables.Add throw to the caller.
        /// </summary>
        public void t234resdel_tekn_DataSet(ref DataSet ds_object, string s_table)
        {
            DataTable ds_table = new DataTable(s_table);
            ds_table.Columns.Add(new DataColumn("resdel_k", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("tek_nr", typeof(System.Int32)));
            ds_table.Columns.Add(new DataColumn("tekn_verdi", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("sortering", typeof(System.Int32)));
            ds_table.Columns.Add(new DataColumn("gruppering", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("dok_link", typeof(System.String)));
            ds_object.Tables.Add(ds_table);
        }

        /// <summary>
        /// Works like InsertNewDetData, but it writes to the table named s_table and fills resdel_k
        /// with s_resdel instead of an integer objid. The property rows come from t136tekn_type,
        /// filtered by utstyr_k = sEquipType.
        /// </summary>
        public void InsertNewResdelDetData(ref DataSet ds_equipment, string s_table, string sEquipType, string s_resdel)
        {
            string sMessage = "OK";
            try
            {
                DataSet ds_type = new DataSet();
                // A null sEquipType becomes an empty string, and single quotes are doubled before
                // the value is placed in the literal.
                sMessage = activeconn.GetDataSet(ds_type, "t136tekn_type", "select utstyr_k, kategori, tek_nr, enhet, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, laast, obligatorisk, sortering, gruppering, gruppetype, felttype, lov_type, lov_sql, validatetype, validatesql from t136tekn_type where utstyr_k = '" + (sEquipType ?? string.Empty).Replace("'", "''") + "'");
                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }
                if (ds_type.Tables["t136tekn_type"].Rows.Count > 0)
                {
                    foreach(DataRow dr_row in ds_type.Tables["t136tekn_type"].Rows)
                    {
                        // s_table must already exist in ds_equipment with the t234resdel_tekn
                        // column layout, for example from t234resdel_tekn_DataSet with the same
                        // name.
                        DataRow dr_property = ds_equipment.Tables[s_table].NewRow();
                        dr_property["resdel_k"] = s_resdel;
                        dr_property["tek_nr"] = dr_row["tek_nr"];
                        dr_property["sortering"] = dr_row["sortering"];
                        dr_property["gruppering"] = dr_row["gruppering"];
                        ds_equipment.Tables[s_table].Rows.Add(dr_property);
                    }
                }
            }
            catch (DatabaseException dbx)
            {
                sMessage = dbx.DatabaseMessage;
            }
        }
        #endregion

        /***
         * t136tekn_type
         **/
        public string Select_t136tekn_type
        {
            get { return sel_t136tekn_type; }
        }

        /// <summary>
        /// Prepares the delete for t136tekn_type rows, matched by three values: utstyr_k (length
        /// 30), kategori (length 10) and tek_nr, added in that order.
        /// </summary>
        public void Set_t136tekn_type_DeleteCommand()
        {
            try
            {
                String sql = "Delete from t136tekn_type where utstyr_k = ? and kategori = ?and tek_nr = ?";
                activeconn.NewDeleteCommand(sql);
                activeconn.NewParameterOld("Delete", "utstyr_k", "varchar2", 30);
                activeconn.NewParameterOld("Delete", "kategori", "varchar2", 10);
                activeconn.NewParameterOld("Delete", "tek_nr", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Prepares a twenty-column insert. The order of the column list is followed exactly by the
        /// twenty NewParameter calls, from utstyr_k through validatesql. laast and obligatorisk
        /// have length 1.
        /// </summary>
        private void Set_t136tekn_type_InsertCommand()
        {
            try
            {
                String sql = "insert into t136tekn_type (utstyr_k, kategori, tek_nr, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, enhet, laast, obligatorisk, sortering, gruppering, gruppetype, felttype, lov_type, lov_sql, validatetype, validatesql) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(sql);
                activeconn.NewParameter("Insert", "utstyr_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
                activeconn.NewParameter("Insert", "tek_nr", "int", 0);
                activeconn.NewParameter("Insert", "ledetekst_no", "varchar2", 100);
                activeconn.NewParameter("Insert", "ledetekst_en", "varchar2", 100);
                activeconn.NewParameter("Insert", "ledetekst_se", "varchar2", 100);
                activeconn.NewParameter("Insert", "ledetekst_de", "varchar2", 100);
                activeconn.NewParameter("Insert", "ledetekst_es", "varchar2", 100);
                activeconn.NewParameter("Insert", "ledetekst_fr", "varchar2", 100);
                activeconn.NewParameter("Insert", "enhet", "varchar2", 40);
                activeconn.NewParameter("Insert", "laast", "varchar2", 1);
                activeconn.NewParameter("Insert", "obligatorisk", "varchar2", 1);
                activeconn.NewParameter("Insert", "sortering", "int", 0);
                activeconn.NewParameter("Insert", "gruppering", "varchar2", 10);
                activeconn.NewParameter("Insert", "gruppetype", "varchar2", 10);
                activeconn.NewParameter("Insert", "felttype", "varchar2", 30);
                activeconn.NewParameter("Insert", "lov_type", "varchar2", 10);
                activeconn.NewParameter("Insert", "lov_sql", "varchar2", 255);
                activeconn.NewParameter("Insert", "validatetype", "varchar2", 10);
                activeconn.NewParameter("Insert", "validatesql", "varchar2", 255);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Prepares the update with twenty SET marks followed by two WHERE marks, so 22 parameters
        /// in all: three key columns through NewParameterNew, seventeen plain ones, then utstyr_k
        /// and tek_nr through NewParameterOld. kategori is not in the WHERE clause, so rows are
        /// matched by utstyr_k and tek_nr alone.
        /// </summary>
        private void Set_t136tekn_type_UpdateCommand()
        {
            try
            {
                String sql = "Update t136tekn_type set utstyr_k = ?, kategori = ?, tek_nr = ?, ledetekst_no = ?, ledetekst_en = ?, ledetekst_se = ?, ledetekst_de = ?, ledetekst_es = ?, ledetekst_fr = ?, enhet = ?, laast = ?, obligatorisk = ?, sortering = ?, gruppering = ?, gruppetype = ?, felttype = ?, lov_type = ?, lov_sql = ?, validatetype = ?, validatesql = ? where utstyr_k = ? and tek_nr = ?";
                activeconn.NewUpdateCommand(sql);
                activeconn.NewParameterNew("Update", "utstyr_k", "varchar2", 30);
                activeconn.NewParameterNew("Update", "kategori", "varchar2", 10);
                activeconn.NewParameterNew("Update", "tek_nr", "int", 0);
                activeconn.NewParameter("Update", "ledetekst_no", "varchar2", 100);
                activeconn.NewParameter("Update", "ledetekst_en", "varchar2", 100);
                activeconn.NewParameter("Update", "ledetekst_se", "varchar2", 100);
                activeconn.NewParameter("Update", "ledetekst_de", "varchar2", 100);
                activeconn.NewParameter("Update", "ledetekst_es", "varchar2", 100);
                activeconn.NewParameter("Update", "ledetekst_fr", "varchar2", 100);
                activeconn.NewParameter("Update", "enhet", "varchar2", 40);
                activeconn.NewParameter("Update", "laast", "varchar2", 1);
                activeconn.NewParameter("Update", "obligatorisk", "varchar2", 1);
                activeconn.NewParameter("Update", "sortering", "int", 0);
                activeconn.NewParameter("Update", "gruppering", "varchar2", 10);
                activeconn.NewParameter("Update", "gruppetype", "varchar2", 10);
                activeconn.NewParameter("Update", "felttype", "varchar2", 30);
                activeconn.NewParameter("Update", "lov_type", "varchar2", 10);
                activeconn.NewParameter("Update", "lov_sql", "varchar2", 255);
                activeconn.NewParameter("Update", "validatetype", "varchar2", 10);
                activeconn.NewParameter("Update", "validatesql", "varchar2", 255);
                activeconn.NewParameterOld("Update", "utstyr_k", "varchar2", 30);
                activeconn.NewParameterOld("Update", "tek_nr", "int", 0);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds an empty t136tekn_type table with the same twenty columns, in the same order, as
        /// the insert command. tek_nr and sortering are Int32, and the others are strings. An
        /// existing table of that name makes Tables.Add throw to the caller.
        /// </summary>
        internal void t136tekn_type_DataSet(ref DataSet ds_object)
        {
            DataTable ds_table = new DataTable("t136tekn_type");
            ds_table.Columns.Add(new DataColumn("utstyr_k", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("kategori", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("tek_nr", typeof(System.Int32)));
            ds_table.Columns.Add(new DataColumn("ledetekst_no", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("ledetekst_en", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("ledetekst_se", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("ledetekst_de", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("ledetekst_es", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("ledetekst_fr", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("enhet", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("laast", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("obligatorisk", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("sortering", typeof(System.Int32)));
            ds_table.Columns.Add(new DataColumn("gruppering", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("gruppetype", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("felttype", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("lov_type", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("lov_sql", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("validatetype", typeof(System.String)));
            ds_table.Columns.Add(new DataColumn("validatesql", typeof(System.String)));
            ds_object.Tables.Add(ds_table);
        }

        /// <summary>
        /// Adds one t136tekn_type row whose utstyr_k is taken from the current master row, creating
        /// the table first if it is absent. All other columns stay DBNull. Returns "OK" or the
        /// error text.
        /// </summary>
        internal String InsertNewRow_t136tekn_type(ref DataSet ds, DataRowView currentMaster)
        {
            string s_mess = "OK";
            try
            {
                if (ds.Tables["t136tekn_type"] == null)
                {
                    t136tekn_type_DataSet(ref ds);
                }
                DataRow dr_row = ds.Tables["t136tekn_type"].NewRow();
                // currentMaster must have a utstyr_k column. If it does not, the indexer throws
                // and the general catch returns that message.
                dr_row["utstyr_k"] = currentMaster["utstyr_k"];
                // A DBNull or empty utstyr_k turns into "", and the row is then left unattached.
                // For example, a master with utstyr_k DBNull adds nothing, yet the method still
                // returns "OK".
                if (dr_row["utstyr_k"].ToString() != null && dr_row["utstyr_k"].ToString() != string.Empty)
                {
                    ds.Tables["t136tekn_type"].Rows.Add(dr_row);
                }
            }
            catch (DatabaseException dbx)
            {
                s_mess = dbx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_mess = ex.Message;
            }
            return s_mess;
        }

        /// <summary>
        /// Sends the deleted rows of t136tekn_type through the delete command prepared just before.
        /// The reply from DeleteFromTable is returned as it is. A missing table sends nothing and
        /// returns "OK".
        /// </summary>
        internal string Save_t136tekn_type_delete(ref System.Data.DataSet ds)
        {
            string s_message = "OK";
            try
            {
                DataTable ds_table = ds.Tables["t136tekn_type"];
                if (ds_table != null)
                {
                    Set_t136tekn_type_DeleteCommand();
                    s_message = activeconn.DeleteFromTable(ds_table);
                }
            }
            catch (DatabaseException dbx)
            {
                s_message = dbx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }
            return s_message;
        }

    }
}
