/*
 * Keeps four groups of tables in step between in-memory DataTables and the database:
 * t276bruksrett, t282bruksrett_rel, t247varsel and the t264kvittskjema/t262kvittskjema_verdi pair.
 * Each group has a schema builder that adds a typed DataTable to a caller's DataSet, and Set_*
 * methods that put a positional insert, update or delete statement and its parameters on the
 * shared activeconn handler. The Save_* methods give keys to rows in the Added state, set the
 * matching command, and only then hand the table to activeconn. The Set_* call must come right
 * before each table call, because every method here uses that same handler. The Save methods
 * report "OK" or an error text instead of throwing. CloseAlert works apart from the DataSet,
 * reading one alert row and either closing it or moving its date on by its interval.
 */
using CommonLibraries.DatabaseManager;
using FDVLib;
using System;
using System.Data;

namespace FDVSQL
{
    public partial class cRelTables : IDisposable
    {
        #region t276bruksrett_insert

        /// <summary>
        /// Builds an empty t276bruksrett table under the caller's name s_table, so one schema can
        /// serve several table names, such as "t276bruksrett_k", which Save_t276bruksrett_insert
        /// checks. The columns match the column list of the insert statement. DataSet.Tables.Add
        /// throws if a table with that name is already there, and nothing here catches it.
        /// </summary>
        public void t276bruksrett_DataSet(ref DataSet ds_object, string s_table)
        {
            DataTable table = new DataTable(s_table);

            table.Columns.Add(new DataColumn("equip_objectid", typeof(Int32)));
            table.Columns.Add(new DataColumn("relnr", typeof(Int32)));
            table.Columns.Add(new DataColumn("proground_code", typeof(string)));
            table.Columns.Add(new DataColumn("ecorep_id", typeof(Int32)));
            table.Columns.Add(new DataColumn("komm", typeof(string)));
            table.Columns.Add(new DataColumn("gnr", typeof(string)));
            table.Columns.Add(new DataColumn("bnr", typeof(string)));
            table.Columns.Add(new DataColumn("adresse", typeof(string)));
            table.Columns.Add(new DataColumn("typeretthaver", typeof(string)));
            table.Columns.Add(new DataColumn("rettighetshaver", typeof(string)));
            table.Columns.Add(new DataColumn("vederlag", typeof(double)));
            table.Columns.Add(new DataColumn("vederlagsdato", typeof(DateTime)));

            ds_object.Tables.Add(table);
        }

        /// <summary>
        /// Registers the insert statement on activeconn, then one parameter for each ? mark, in the
        /// same order as the column list. The numbers are column sizes, with 0 given for int and
        /// double. The adresse size of 1900 and the one-character typeretthaver must hold the
        /// values that Save_t276bruksrett_insert writes.
        /// </summary>
        public void Set_t276bruksrett_InsertCommand()
        {
            try
            {
                string s = "Insert into t276bruksrett (equip_objectid, relnr, proground_code, ecorep_id, komm, gnr, bnr, adresse, typeretthaver, rettighetshaver, vederlag, vederlagsdato) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                activeconn.NewInsertCommand(s);

                activeconn.NewParameter("Insert", "equip_objectid", "int", 0);
                activeconn.NewParameter("Insert", "relnr", "int", 0);
                activeconn.NewParameter("Insert", "proground_code", "varchar2", 32);
                activeconn.NewParameter("Insert", "ecorep_id", "int", 0);
                activeconn.NewParameter("Insert", "komm", "varchar2", 10);
                activeconn.NewParameter("Insert", "gnr", "varchar2", 10);
                activeconn.NewParameter("Insert", "bnr", "varchar2", 10);
                activeconn.NewParameter("Insert", "adresse", "varchar2", 1900);
                activeconn.NewParameter("Insert", "typeretthaver", "varchar2", 1);
                activeconn.NewParameter("Insert", "rettighetshaver", "varchar2", 20);
                activeconn.NewParameter("Insert", "vederlag", "double", 0);
                activeconn.NewParameter("Insert", "vederlagsdato", "date", 70);
            }
            catch (Exception e)
            { }
        }

        /// <summary>
        /// The set list assigns all twelve columns, the key columns included, and the where clause
        /// repeats the two key columns. So the statement takes fourteen parameters in total.
        /// </summary>
        public void Set_t276bruksrett_UpdateCommand()
        {
            try
            {
                string s = "Update t276bruksrett set equip_objectid = ?, relnr = ?, proground_code = ?, ecorep_id = ?, komm = ?, gnr = ?,bnr = ?, adresse = ?, typeretthaver = ?, rettighetshaver = ?, vederlag = ?, vederlagsdato = ? where equip_objectid = ? and relnr = ? ";
                activeconn.NewUpdateCommand(s);
                
                // The set-list key columns are registered with NewParameterNew, while the
                // where-clause pair at the end uses NewParameterOld. This keeps the two pairs
                // apart even though their names match.
                activeconn.NewParameterNew("Update", "equip_objectid", "int", 0);
                activeconn.NewParameterNew("Update", "relnr", "int", 0);
                activeconn.NewParameter("Update", "proground_code", "varchar2", 32);
                activeconn.NewParameter("Update", "ecorep_id", "int", 0);
                activeconn.NewParameter("Update", "komm", "varchar2", 10);
                activeconn.NewParameter("Update", "gnr", "varchar2", 10);
                activeconn.NewParameter("Update", "bnr", "varchar2", 10);
                activeconn.NewParameter("Update", "adresse", "varchar2", 1900);
                activeconn.NewParameter("Update", "typeretthaver", "varchar2", 1);
                activeconn.NewParameter("Update", "rettighetshaver", "varchar2", 20);
                activeconn.NewParameter("Update", "vederlag", "double", 0);
                activeconn.NewParameter("Update", "vederlagsdato", "date", 70);
                
                // These two come last because they fill the two ? marks of the where clause, which
                // follow the twelve set-list marks.
                activeconn.NewParameterOld("Update", "equip_objectid", "int", 0);
                activeconn.NewParameterOld("Update", "relnr", "int", 0);
            }
            catch (Exception e)
            { }
        }

        /// <summary>
        /// Only the two key columns are needed to find a row to delete, so just the equip_objectid
        /// and relnr parameters are registered, both with NewParameterOld.
        /// </summary>
        public void Set_t276bruksrett_DeleteCommand()
        {
            try
            {
                string s = "Delete from t276bruksrett where equip_objectid = ? and relnr = ?";

                activeconn.NewDeleteCommand(s);

                activeconn.NewParameterOld("Delete", "equip_objectid", "int", 0);
                activeconn.NewParameterOld("Delete", "relnr", "int", 0);
            }
            catch (Exception e)
            { }
        }

        /// <summary>
        /// Gives each Added row its equip_objectid, a new relnr and a typeretthaver, then inserts
        /// the table through activeconn. Rows in any other state are left untouched. The result is
        /// "OK" or the error text from the exception that was caught. If s_table is not in the data
        /// set, nothing is done and "OK" is returned.
        /// </summary>
        public string Save_t276bruksrett_insert(ref DataSet ds, string s_table, string s_objid)
        {
            string s_Message = "OK";

            try
            {
                DataTable table = ds.Tables[s_table];
                if (table != null)
                {
                    DataRow row;

                    // The next relnr is the highest stored one for this object plus one, and
                    // isyNvl turns "no rows" into 0. For example, a stored maximum of 4 gives the
                    // three added rows 5, 6 and 7. A non-numeric s_objid becomes "null", and "=
                    // null" matches no rows, so numbering starts at 1.
                    int i_relnr = HelpClasses.GetDBInt("select " + isyDBC.isyNvl("max(relnr)", "0") + " from t276bruksrett where equip_objectid = " + SqlIntegerLiteral(s_objid)) + 1;

                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        row = table.Rows[i];

                        if (row.RowState == DataRowState.Added)
                        {
                            // The string goes into an Int32 column, and DataTable converts it
                            // there. A non-numeric s_objid makes this assignment throw, and the
                            // general handler returns that message.
                            row["equip_objectid"] = s_objid;
                            row["relnr"] = i_relnr;
                            // The table name alone decides the type: "t276bruksrett_k" gives "K",
                            // and any other name gives "E". Renaming a table therefore changes
                            // which type its rows are saved with.
                            if (s_table == "t276bruksrett_k")
                                row["typeretthaver"] = "K";
                            else
                                row["typeretthaver"] = "E";

                            // Closes any edit still open on the row, so the assigned keys are part
                            // of what the insert reads. The row stays in the Added state.
                            row.EndEdit();

                            // Counts up once for each added row only, so the numbers stay
                            // consecutive even when other rows lie between them.
                            i_relnr++;
                        }
                    }

                    // The command is set after the keys are filled and just before the insert,
                    // because activeconn is shared and may still hold a command from another
                    // table.
                    Set_t276bruksrett_InsertCommand();

                    s_Message = activeconn.InsertIntoTable(table);
                }
            }
            catch (DatabaseException db)
            {
                s_Message = db.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }

            return s_Message;
        }

        /// <summary>
        /// Closes open edits on the Modified rows, sets the update command and sends the table to
        /// activeconn.UpdateTable. A non-"OK" result is thrown as a DatabaseException, so the text
        /// that comes back is that exception's DatabaseMessage.
        /// </summary>
        internal string Save_t276bruksrett_update(ref DataSet ds, string s_table)
        {
            string s_Message = "OK";

            try
            {
                DataTable table = ds.Tables[s_table];
                if (table != null)
                {
                    DataRow row;

                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        row = table.Rows[i];

                        // Only Modified rows are closed here. Added and Deleted rows are left for
                        // the insert and delete paths.
                        if (row.RowState == DataRowState.Modified)
                        {
                            row.EndEdit();
                        }
                    }

                    Set_t276bruksrett_UpdateCommand();

                    s_Message = activeconn.UpdateTable(table);

                    if (s_Message != "OK")
                    { throw new DatabaseException(s_Message); }
                }
            }
            catch (DatabaseException db)
            {
                s_Message = db.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }

            return s_Message;
        }

        /// <summary>
        /// Sets the delete command and passes the whole table to activeconn.DeleteFromTable with no
        /// handling of its own for each row. A missing table gives "OK".
        /// </summary>
        internal string Save_t276bruksrett_delete(ref DataSet ds, string s_table)
        {
            string s_Message = "OK";

            try
            {
                DataTable table = ds.Tables[s_table];
                if (table != null)
                {
                    Set_t276bruksrett_DeleteCommand();

                    s_Message = activeconn.DeleteFromTable(table);
                }
            }
            catch (DatabaseException db)
            {
                s_Message = db.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }

            return s_Message;
        }


        #endregion

        #region t282bruksrett_rel 

        /// <summary>
        /// Gives the select text held in sel_t282bruksrett_rel.
        /// </summary>
        public string Select_t282bruksrett_rel
        {
            get { return sel_t282bruksrett_rel; }
        }

        /// <summary>
        /// Deletes one t282bruksrett_rel row by objid and relnr. Unlike the other delete commands
        /// in this file, the two key parameters here are registered with NewParameter.
        /// </summary>
        public void Sett282bruksrett_rel_DeleteCommand()
        {
            try
            {
                string s = "Delete from  t282bruksrett_rel where objid = ? and relnr = ?";

                activeconn.NewDeleteCommand(s);

                activeconn.NewParameter("Delete", "objid", "int", 0);
                activeconn.NewParameter("Delete", "relnr", "int", 0);
            }
            catch (Exception e)
            { }
        }

        /// <summary>
        /// Eleven parameters in column order. Here komm is limited to 4 characters, where the
        /// t276bruksrett commands allow 10.
        /// </summary>
        public void Sett282bruksrett_rel_InsertCommand()
        {
            try
            {
                string s = "Insert into t282bruksrett_rel (objid, relnr, proground_code, komm, gnr, bnr, adresse, beskrivelse, hjem, endret_av, endret_dato) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                activeconn.NewInsertCommand(s);

                activeconn.NewParameter("Insert", "objid", "int", 0);
                activeconn.NewParameter("Insert", "relnr", "int", 0);
                activeconn.NewParameter("Insert", "proground_code", "varchar2", 32);
                activeconn.NewParameter("Insert", "komm", "varchar2", 4);
                activeconn.NewParameter("Insert", "gnr", "varchar2", 10);
                activeconn.NewParameter("Insert", "bnr", "varchar2", 10);
                activeconn.NewParameter("Insert", "adresse", "varchar2", 1900);
                activeconn.NewParameter("Insert", "beskrivelse", "varchar2", 255);
                activeconn.NewParameter("Insert", "hjem", "varchar2", 10);
                activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "endret_dato", "date", 70);
            }
            catch (Exception e)
            { }
        }

        /// <summary>
        /// Same layout as the t276bruksrett update: the key pair is set through NewParameterNew,
        /// the other columns follow, and the where-clause pair comes last through NewParameterOld.
        /// </summary>
        public void Set_t282bruksrett_rel_UpdateCommand()
        {
            try
            {
                string s = "Update t282bruksrett_rel set objid = ?, relnr = ?, proground_code = ?, komm = ?, gnr = ?,bnr = ?, adresse = ?, beskrivelse = ?, hjem = ?, endret_av = ?, endret_dato = ? where objid = ? and relnr = ? ";

                activeconn.NewUpdateCommand(s);

                activeconn.NewParameterNew("Update", "objid", "int", 0);
                activeconn.NewParameterNew("Update", "relnr", "int", 0);
                activeconn.NewParameter("Update", "proground_code", "varchar2", 32);
                activeconn.NewParameter("Update", "komm", "varchar2", 4);
                activeconn.NewParameter("Update", "gnr", "varchar2", 10);
                activeconn.NewParameter("Update", "bnr", "varchar2", 10);
                activeconn.NewParameter("Update", "adresse", "varchar2", 1900);
                activeconn.NewParameter("Update", "beskrivelse", "varchar2", 255);
                activeconn.NewParameter("Update", "hjem", "varchar2", 10);
                activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Update", "endret_dato", "date", 70);

                activeconn.NewParameterOld("Update", "objid", "int", 0);
                activeconn.NewParameterOld("Update", "relnr", "int", 0);
            }
            catch (Exception e)
            { }
        }

        /// <summary>
        /// When the data set has no table of that name, it is created by ObjrelasjonerDataSet. A
        /// row with only objid set is then added, so it is in the Added state and gets its relnr
        /// when Save_t282bruksrett_rel_insert runs.
        /// </summary>
        internal string InsertNewRow_t282bruksrett_rel(ref DataSet ds, string s_table, string s_objid, string s_rel_objid)
        {
            string s_Message = "OK";

            try
            {
                if (ds.Tables[s_table] == null)
                {
                    ObjrelasjonerDataSet(ref ds, s_table);
                }
                DataRow row = ds.Tables[s_table].NewRow();
                row["objid"] = s_objid;
                ds.Tables[s_table].Rows.Add(row);
            }
            catch (DatabaseException db)
            {
                s_Message = db.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }

            return s_Message;
        }

        /// <summary>
        /// Fills objid and a new relnr on each Added row, then inserts the table. Numbering works
        /// as in Save_t276bruksrett_insert: a stored maximum of 2 gives added rows 3, 4 and so on,
        /// and an object with no rows starts at 1.
        /// </summary>
        public string Save_t282bruksrett_rel_insert(ref DataSet ds_object, string s_table, string s_objid, string s_rel_objid)
        {
            string s_Message = "OK";

            try
            {
                DataRow row;
                DataTable table = ds_object.Tables[s_table];
                if (table != null)
                {
                    int i_relnr = HelpClasses.GetDBInt("select " + isyDBC.isyNvl("max(relnr)", "0") + " from t282bruksrett_rel where objid = " + SqlIntegerLiteral(s_objid)) + 1;

                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        row = table.Rows[i];

                        if (row.RowState == DataRowState.Added)
                        {
                            row["objid"] = s_objid;
                            row["relnr"] = i_relnr;
                            row.EndEdit();

                            i_relnr++;
                        }
                    }

                    Sett282bruksrett_rel_InsertCommand();

                    s_Message = activeconn.InsertIntoTable(table);
                    // A failed insert is thrown into the DatabaseException handler, so its
                    // DatabaseMessage is what comes back.
                    if (s_Message != "OK")
                    { throw new DatabaseException(s_Message); }
                }
            }
            catch (DatabaseException db)
            {
                s_Message = db.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }

            return s_Message;
        }

        /// <summary>
        /// Sets the t282bruksrett_rel delete command and passes the table to DeleteFromTable.
        /// </summary>
        internal string Save_t282bruksrett_rel_delete(ref DataSet ds, string s_table)
        {
            string s_Message = "OK";

            try
            {
                DataTable table = ds.Tables[s_table];
                if (table != null)
                {
                    Sett282bruksrett_rel_DeleteCommand();

                    s_Message = activeconn.DeleteFromTable(table);
                }
                // This check sits outside the null test. When the table is missing, s_Message is
                // still "OK", so nothing is thrown.
                if (s_Message != "OK")
                { throw new DatabaseException(s_Message); }

                table = null;
            }
            catch (DatabaseException db)
            {
                s_Message = db.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }

            return s_Message;
        }

        /// <summary>
        /// Uses "t282bruksrett_rel" as the default table name.
        /// </summary>
        public void t282bruksrett_relDataSet(ref DataSet ds_object)
        {
            t282bruksrett_relDataSet(ref ds_object, "t282bruksrett_rel");
        }

        /// <summary>
        /// Builds the t282bruksrett_rel schema under s_tabname. If the add fails, for example
        /// because a table with that name is already there, the exception is caught and the data
        /// set keeps the table it had.
        /// </summary>
        public void t282bruksrett_relDataSet(ref DataSet ds_object, string s_tabname)
        {
            try
            {
                DataTable table = new DataTable(s_tabname);

                table.Columns.Add(new DataColumn("objid", typeof(Int32)));
                table.Columns.Add(new DataColumn("relnr", typeof(Int32)));
                table.Columns.Add(new DataColumn("proground_code", typeof(string)));
                table.Columns.Add(new DataColumn("komm", typeof(string)));
                table.Columns.Add(new DataColumn("gnr", typeof(string)));
                table.Columns.Add(new DataColumn("bnr", typeof(string)));
                table.Columns.Add(new DataColumn("adresse", typeof(string)));
                table.Columns.Add(new DataColumn("beskrivelse", typeof(string)));
                table.Columns.Add(new DataColumn("hjem", typeof(string)));
                table.Columns.Add(new DataColumn("endret_av", typeof(string)));
                table.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));

                ds_object.Tables.Add(table);
            }
            catch (Exception e)
            { }
        }

        /// <summary>
        /// Deletes one row straight from the database, outside any DataTable, in a transaction of
        /// its own. A non-"OK" result, or any exception, rolls back and returns the message.
        /// Otherwise the transaction is committed and "OK" is returned.
        /// </summary>
        public string DeleteOneRow_t282bruksrett_rel(string s_objid, string s_rel_objid)
        {
            string s_Message = "OK";

            try
            {
                activeconn.BeginTransaction();

                // s_objid goes in through SqlIntegerLiteral, and s_rel_objid fills the relnr
                // condition through QuoteSqlText.
                string s = "delete from t282bruksrett_rel where objid = " + SqlIntegerLiteral(s_objid) + " and relnr = '" + QuoteSqlText(s_rel_objid) + "'";
                activeconn.NewDeleteCommand(s);
                int i = 0;
                s_Message = activeconn.ExecuteDeleteSQL(ref i);

                // Throwing here sends control to the handler that rolls back, so a failed delete
                // is never committed.
                if (s_Message != "OK")
                { throw new DatabaseException(s_Message); }

                activeconn.Commit();
            }
            catch (DatabaseException db)
            {
                s_Message = db.DatabaseMessage;
                activeconn.Rollback();
            }
            catch (Exception e)
            {
                s_Message = e.Message;
                activeconn.Rollback();
            }

            return s_Message;
        }

        #endregion

        #region t247varsel 

        /// <summary>
        /// Gives the select text held in sel_t247varsel.
        /// </summary>
        public string Select_t247varsel
        {
            get { return sel_t247varsel; }
        }

        /// <summary>
        /// Alerts are keyed by rel_object, a text of up to 30 characters, and varsl_nr. Both are
        /// registered with NewParameterOld.
        /// </summary>
        public void Set_t247varsel_DeleteCommand()
        {
            try
            {
                string s = "Delete from t247varsel where rel_object = ? and varsl_nr = ?";

                activeconn.NewDeleteCommand(s);

                activeconn.NewParameterOld("Delete", "rel_object", "varchar2", 30);
                activeconn.NewParameterOld("Delete", "varsl_nr", "int", 0);
            }
            catch (Exception e)
            { }
        }

        /// <summary>
        /// Ten parameters in column order. status, type and intervall_enh are single characters,
        /// which matches the one-letter codes that Save_t247varsel_insert and CloseAlert write and
        /// test.
        /// </summary>
        public void Set_t247varsel_InsertCommand()
        {
            try
            {
                string s = "Insert into t247varsel (rel_object, varsl_nr, navn, tekst, dato_varsel, reg_av, status, type, intervall, intervall_enh) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";


                activeconn.NewInsertCommand(s);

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
            catch (Exception e)
            { }
        }

        /// <summary>
        /// The key pair appears twice: once in the set list through NewParameterNew, and once in
        /// the closing where clause through NewParameterOld, registered last.
        /// </summary>
        public void Set_t247varsel_UpdateCommand()
        {
            try
            {
                string s = "Update t247varsel set rel_object = ?, varsl_nr = ?, navn = ?, tekst = ?, dato_varsel = ?, reg_av = ?, status = ?, type = ?, intervall = ?, intervall_enh = ? where rel_object = ? and varsl_nr = ?";

                activeconn.NewUpdateCommand(s);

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
            catch (Exception e)
            { }
        }

        /// <summary>
        /// Creates the t247varsel table when it is missing, then adds a row with only rel_object
        /// filled. Save_t247varsel_insert later fills varsl_nr and reg_av, and fills status when it
        /// is blank.
        /// </summary>
        public string InsertNewRow_t247varsel(ref DataSet ds, string s_obj, string s_cat, string s_var, string s_rescode, string s_restype, string s_tablename)
        {
            string s_Message = "OK";

            try
            {
                if (ds.Tables["t247varsel"] == null)
                {
                    t247varsel_DataSet(ref ds);
                }
                DataRow row = ds.Tables["t247varsel"].NewRow();
                row["rel_object"] = s_obj;
                ds.Tables["t247varsel"].Rows.Add(row);
            }
            catch (DatabaseException db)
            {
                s_Message = db.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }

            return s_Message;
        }

        /// <summary>
        /// Numbers each Added alert within its rel_object, sets defaults and inserts the table. For
        /// example, added rows for objects X, X and Y: the first X asks GetNextVarsl_nr, which
        /// might return 3, the second X gets 4, and Y asks again for its own number.
        /// </summary>
        internal string Save_t247varsel_insert(ref DataSet ds)
        {
            string s_Message = "OK";

            try
            {
                DataRow row;
                DataTable table = ds.Tables["t247varsel"];
                if (table != null)
                {
                    // Only the first added row of each rel_object queries the database, and the
                    // following rows of that object count up from that value.
                    int i_vs = -1;
                    // Maps each rel_object to the last varsl_nr handed out in this call, so later
                    // rows of the same object count up without asking the database again.
                    System.Collections.Generic.Dictionary<string, int> d_vs = new System.Collections.Generic.Dictionary<string, int>();

                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        row = table.Rows[i];

                        if (row.RowState == DataRowState.Added)
                        {
                            string s_relobj = row["rel_object"].ToString();
                            // A missing entry means this is the first added row for the object in
                            // this pass, so the database is asked. Otherwise the next number
                            // follows on from the one already handed out.
                            if (!d_vs.TryGetValue(s_relobj, out i_vs))
                                i_vs = cFunctions.GetNextVarsl_nr(activeconn, s_relobj);
                            else
                                i_vs++;
                            d_vs[s_relobj] = i_vs;

                            row["varsl_nr"] = i_vs;

                            // A DBNull status also gives an empty string, so rows with no status
                            // set get "A".
                            if (row["status"].ToString().Length == 0)
                                row["status"] = "A";

                            // reg_av is written on every added row, replacing any value the caller
                            // put there.
                            row["reg_av"] = cStartData.JTUser;
                            row.EndEdit();
                        }
                    }

                    // The command is set only after all rows are numbered, right before the
                    // insert.
                    Set_t247varsel_InsertCommand();

                    s_Message = activeconn.InsertIntoTable(table);
                }
            }
            catch (DatabaseException db)
            {
                s_Message = db.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }

            return s_Message;
        }

        /// <summary>
        /// Reads the status, type, date and interval of one alert, then issues at most one update.
        /// Types "e" and "j", in either case, set status to "L". Type "g" moves dato_varsel on by
        /// its interval. Any other type, or no matching row, changes nothing and returns "OK".
        /// </summary>
        public static string CloseAlert(DatabaseHandler activeconn, string s_parentobjectid, string s_varsl_nr)
        {
            string s_Message = "OK";

            try
            {
                DataTable table = new DataTable();
                // The alert is found by rel_object, quoted as text, and varsl_nr, as an integer
                // literal or "null". "null" matches no row, so the method then returns "OK"
                // without updating.
                string qry = "select status, type, dato_varsel, intervall, intervall_enh from t247varsel where rel_object = '" + QuoteSqlText(s_parentobjectid) + "' and varsl_nr = " + SqlIntegerLiteral(s_varsl_nr);
                s_Message = activeconn.GetDataTable(table, qry);
                if (s_Message != "OK")
                { throw new DatabaseException(s_Message); }

                if (table.Rows.Count > 0)
                {
                    string sql = "";
                    DataRow row = table.Rows[0];
                    // Setting status on the row only changes the fetched copy; the database change
                    // comes from the sql text built next.
                    if (row["type"].ToString().ToLower() == "e" || row["type"].ToString().ToLower() == "j")
                    {
                        row["status"] = "L";
                        sql = "update t247varsel set status = 'L' where rel_object = '" + QuoteSqlText(s_parentobjectid) + "' and varsl_nr = " + SqlIntegerLiteral(s_varsl_nr);
                    }
                    else if (row["type"].ToString().ToLower() == "g")
                    {
                        // Both interval fields are read as text. An empty intervall makes
                        // Convert.ToInt32 throw a FormatException, and an empty dato_varsel makes
                        // Convert.ToDateTime throw one too. Either message is returned.
                        string s_ts = row["intervall"].ToString();
                        string s_te = row["intervall_enh"].ToString();
                        DateTime dt_dt = Convert.ToDateTime(row["dato_varsel"].ToString());
                        int i_t = Convert.ToInt32(s_ts);
                        // An empty unit can't say how far to move the date, so it ends in the
                        // NOUNIT user message.
                        if (s_te.Length > 0)
                        {
                            // D adds days, U adds weeks as 7 times n days, M adds months and A
                            // adds years. AddMonths clamps to the month's last day, so 31.01 plus
                            // 1 M gives 28.02 or 29.02. Any other non-empty unit leaves the date
                            // as it was, but the update still runs.
                            switch (s_te)
                            {
                                case "D":
                                    dt_dt = dt_dt.AddDays(i_t);
                                    break;
                                case "U":
                                    dt_dt = dt_dt.AddDays(7 * i_t);
                                    break;
                                case "M":
                                    dt_dt = dt_dt.AddMonths(i_t);
                                    break;
                                case "A":
                                    dt_dt = dt_dt.AddYears(i_t);
                                    break;
                            }
                            // The date is written as dd.MM.yyyy and read back by to_date with the
                            // same mask, so the time of day is dropped. For example, 15.03.2020
                            // plus 2 U becomes 29.03.2020.
                            sql = "update t247varsel set dato_varsel = to_date('" + dt_dt.ToString("dd.MM.yyyy") + "', 'dd.mm.yyyy') where rel_object = '" + QuoteSqlText(s_parentobjectid) + "' and varsl_nr = " + SqlIntegerLiteral(s_varsl_nr);
                        }
                        else
                        {
                            throw new Exception(cJTApplicationText.GetUserMessage("NOUNIT"));
                        }
                    }

                    // sql stays empty for types other than e, j and g, so those alerts are not
                    // updated.
                    if (sql.Length > 0)
                    {
                        activeconn.NewUpdateCommand(sql);
                        int i = -1;
                        s_Message = activeconn.ExecuteUpdateSQL(ref i);
                        if (s_Message != "OK")
                        { throw new DatabaseException(s_Message); }
                    }
                }
            }
            catch (DatabaseException db)
            {
                s_Message = db.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }

            return s_Message;
        }

        /// <summary>
        /// Builds the t247varsel schema under its fixed name, which is the name that
        /// InsertNewRow_t247varsel and Save_t247varsel_insert look up. If the add fails, for
        /// example because the table is already there, the exception is caught.
        /// </summary>
        public void t247varsel_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable table = new DataTable("t247varsel");

                table.Columns.Add(new DataColumn("rel_object", typeof(string)));
                table.Columns.Add(new DataColumn("varsl_nr", typeof(Int32)));
                table.Columns.Add(new DataColumn("navn", typeof(string)));
                table.Columns.Add(new DataColumn("tekst", typeof(string)));
                table.Columns.Add(new DataColumn("dato_varsel", typeof(DateTime)));
                table.Columns.Add(new DataColumn("reg_av", typeof(string)));
                table.Columns.Add(new DataColumn("status", typeof(string)));
                table.Columns.Add(new DataColumn("type", typeof(string)));
                table.Columns.Add(new DataColumn("intervall", typeof(Int32)));
                table.Columns.Add(new DataColumn("intervall_enh", typeof(string)));

                ds_object.Tables.Add(table);
            }
            catch (Exception e)
            { }
        }

        #endregion

        #region t264kvittskjema 

        /// <summary>
        /// Gives the select text held in sel_t264kvittskjema.
        /// </summary>
        public string Select_t264kvittskjema
        {
            get { return sel_t264kvittskjema; }
        }

        /// <summary>
        /// Forms are keyed by skjemaid alone, so the delete needs just that one parameter.
        /// </summary>
        public void Set_t264kvittskjema_DeleteCommand()
        {
            try
            {
                string s = "Delete from  t264kvittskjema where skjemaid = ?";

                activeconn.NewDeleteCommand(s);

                activeconn.NewParameterOld("Delete", "skjemaid", "int", 0);
            }
            catch (Exception e)
            { }
        }

        /// <summary>
        /// Sixteen parameters in column order. kommentar and historikk are the long text fields, at
        /// 4000 characters each.
        /// </summary>
        public void Set_t264kvittskjema_InsertCommand()
        {
            try
            {
                string s = "Insert into t264kvittskjema (skjemaid, kategori, objid, objectid, kvittert_dato, kvittert_av, opprettet_dato, opprettet_av, endret_dato, endret_av, kommentar, godkjent, godkjent_av, godkjent_dato, ansvarlig, historikk) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

                activeconn.NewInsertCommand(s);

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
            catch (Exception e)
            { }
        }

        /// <summary>
        /// The set list covers all sixteen columns, and the where clause uses skjemaid alone,
        /// registered last through NewParameterOld.
        /// </summary>
        public void Set_t264kvittskjema_UpdateCommand()
        {
            try
            {
                string s = "Update t264kvittskjema set skjemaid = ?, kategori = ?, objid = ?, objectid = ?, kvittert_dato = ?, kvittert_av = ?, opprettet_dato = ?, opprettet_av = ?, endret_dato = ?, endret_av = ?, kommentar = ?, godkjent = ?, godkjent_av = ?, godkjent_dato = ?, ansvarlig = ?, historikk = ? where skjemaid = ?";

                activeconn.NewUpdateCommand(s);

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
            catch (Exception e)
            { }
        }

        /// <summary>
        /// Builds the t264kvittskjema schema with the same sixteen columns as the insert and update
        /// commands.
        /// </summary>
        public void t264kvittskjema_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable table = new DataTable("t264kvittskjema");

                table.Columns.Add(new DataColumn("skjemaid", typeof(Int32)));
                table.Columns.Add(new DataColumn("kategori", typeof(string)));
                table.Columns.Add(new DataColumn("objid", typeof(Int32)));
                table.Columns.Add(new DataColumn("objectid", typeof(Int32)));
                table.Columns.Add(new DataColumn("kvittert_dato", typeof(DateTime)));
                table.Columns.Add(new DataColumn("kvittert_av", typeof(string)));
                table.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                table.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
                table.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
                table.Columns.Add(new DataColumn("endret_av", typeof(string)));
                table.Columns.Add(new DataColumn("kommentar", typeof(string)));
                table.Columns.Add(new DataColumn("godkjent", typeof(string)));
                table.Columns.Add(new DataColumn("godkjent_av", typeof(string)));
                table.Columns.Add(new DataColumn("godkjent_dato", typeof(DateTime)));
                table.Columns.Add(new DataColumn("ansvarlig", typeof(string)));
                table.Columns.Add(new DataColumn("historikk", typeof(string)));

                ds_object.Tables.Add(table);
            }
            catch (Exception e)
            { }
        }

        /// <summary>
        /// For each Deleted form, first deletes its t262kvittskjema_verdi rows with a direct
        /// statement, then deletes the forms themselves through DeleteFromTable. If a value delete
        /// fails, the loop stops at once and no form is deleted. A missing table gives "OK".
        /// </summary>
        public string Save_t264kvittskjema_delete(ref DataSet ds_object)
        {
            string s_Message = "OK";

            try
            {
                DataTable table = ds_object.Tables["t264kvittskjema"];
                if (table != null)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        if (row.RowState == DataRowState.Deleted)
                        {
                            // A Deleted row has no current version, and reading it without
                            // DataRowVersion.Original throws, so the key is read from the original
                            // values.
                            string s_skjemaid = row["skjemaid", DataRowVersion.Original].ToString();
                            string s = "delete from t262kvittskjema_verdi where skjemaid = " + s_skjemaid;
                            int i = 0;
                            activeconn.NewNonQueryCommand(s);
                            s_Message = activeconn.ExecuteNonQuerySQL(ref i);
                            
                            if (s_Message != "OK")
                            { throw new DatabaseException(s_Message); }
                        }
                    }

                    Set_t264kvittskjema_DeleteCommand();

                    s_Message = activeconn.DeleteFromTable(table);
                    if (s_Message != "OK")
                    { throw new DatabaseException(s_Message); }
                }
            }
            catch (DatabaseException db)
            {
                s_Message = db.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_Message = e.Message;
            }

            return s_Message;
        }

        #endregion

        #region t262kvittskjema_verdi 
        
        /// <summary>
        /// Gives the select text held in sel_t262kvittskjema_verdi.
        /// </summary>
        public string Select_t262kvittskjema_verdi
        {
            get { return sel_t262kvittskjema_verdi; }
        }

        /// <summary>
        /// Values are keyed by skjemaid and indeks, both registered with NewParameterOld.
        /// </summary>
        public void Set_t262kvittskjema_verdi_DeleteCommand()
        {
            try
            {
                string s = "Delete from  t262kvittskjema_verdi where skjemaid = ? and indeks = ? ";

                activeconn.NewDeleteCommand(s);

                activeconn.NewParameterOld("Delete", "skjemaid", "int", 0);
                activeconn.NewParameterOld("Delete", "indeks", "int", 0);
            }
            catch (Exception e)
            { }
        }

        #endregion

        /// <summary>
        /// Turns text into an integer literal for building SQL by parsing it as a long after
        /// trimming. For example, " 42 " gives "42", "007" gives "7" and "-5" gives "-5". Null,
        /// empty or non-numeric text such as "12a" gives the SQL keyword null, which matches no row
        /// in an equality test.
        /// </summary>
        private static string SqlIntegerLiteral(string value)
        {
            long number;
            if (value != null && long.TryParse(value.Trim(), out number))
                return number.ToString();
            return "null";
        }
    }
}
