/*
 * Builds in-memory DataTables and parameterized insert, update and delete statements for
 * user-privilege tables and object-relation tables, and sends a DataSet's changed rows to the
 * database through the shared activeconn connection. Each Save_ method first prepares its rows by
 * ending edits and filling keys, defaults and category codes. It then calls the matching
 * Set_..._Command method to load that table's SQL and parameters into activeconn, and only after
 * that hands the whole DataTable to activeconn. The InsertNewRow_ methods create a missing table
 * on first use and append an empty or pre-filled row, which later Save_..._insert calls pick up by
 * its Added state. DeleteOneRow_Objrelasjoner and InsertOneRow_Objrelasjoner skip the DataTable
 * path: they write straight through literal SQL inside their own transaction. The string-returning
 * methods report success as "OK" and any failure as a message text instead of throwing.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;


namespace FDVSQL {
	#region 

	public partial class cRelTables : IDisposable
    {
        // Creates DataTables for the Click Combos
        //

        #region t136tekn_type

        #region union_update

        /// <summary>
        /// Save_t136tekn_type_update 
        /// </summary>
        ///
        internal string Save_t136tekn_type_update(ref DataSet ds)
        {
            // Starts as "OK", so a DataSet without a t136tekn_type table returns "OK" without
            // touching the database.
            string s_ResultMessage = "OK";
            try
            {
                DataTable dataTable = ds.Tables["t136tekn_type"];
                if (dataTable != null)
                {
                    // EndEdit on each Modified row ends any edit still open, so the row's proposed
                    // values become its current values before the table is sent.
                    foreach (DataRow row in dataTable.Rows)
                    {
                        if (row.RowState == DataRowState.Modified)
                            row.EndEdit();
                    }
                    //
                    // Set the Update Command
                    //
                    Set_t136tekn_type_UpdateCommand();

                    // The result string is stored and tested in one step. Any value other than
                    // "OK" is wrapped in a DatabaseException, and the catch below turns it back
                    // into the returned message.
                    if ((s_ResultMessage = activeconn.UpdateTable(dataTable)) != "OK")
                        throw new DatabaseException(s_ResultMessage);
                }
            }
            catch (DatabaseException exp_Database)
            {
                // A DatabaseException yields its DatabaseMessage, and any other exception yields
                // its Message. Either way the caller gets a string, never an exception.
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }
        #endregion
        #region union_insert

        /// <summary>
        /// Save_t136tekn_type_insert 
        /// </summary>
        /// 
        internal string Save_t136tekn_type_insert(ref DataSet ds, string s_category)
        {
            // Keeps the "OK" default when the t136tekn_type table is absent.
            String s_ResultMessage = "OK";
            // -1 marks that no tek_nr has been fetched yet. The first Added row triggers the
            // lookup, and later Added rows count up from that value.
            int next_tek_nr = -1;
            try
            {
                DataTable dataTable = ds.Tables["t136tekn_type"];
                if (dataTable != null)
                {
                    DataRow row;
                    // An index loop over all rows; only rows in the Added state are numbered and
                    // categorized, and all other rows are left as they are.
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        row = dataTable.Rows[i];
                        if (row.RowState == DataRowState.Added)
                        {
                            // set any changes before insert to the table
                            //
                            if (next_tek_nr == -1)
                            {
                                // Only the first Added row queries cFunctions.GetNextTek_nr, using
                                // that row's utstyr_k. For example, if the lookup returns 57,
                                // three Added rows get tek_nr 57, 58 and 59 in table order,
                                // whatever utstyr_k the second and third rows hold.
                                next_tek_nr = cFunctions.GetNextTek_nr(activeconn, row["utstyr_k"].ToString());
                            }
                            else 
                            {
                                next_tek_nr++;
                            }
                            row["tek_nr"] = next_tek_nr;
                            //
                            string s_kategori = "";
                            // Maps the caller's category code to the kategori value: KODE_UTYPH
                            // gives "R", KODE_UTYPM gives "C", KODE_UTYPF gives "U", KODE_UTYPK
                            // gives "K" and KODE_UTYPP gives "UTEOBJ". Any other code leaves
                            // kategori as an empty string.
                            if (s_category == "KODE_UTYPH")
                                s_kategori = "R";
                            else if (s_category == "KODE_UTYPM") 
                                s_kategori = "C";
                            else if (s_category == "KODE_UTYPF")
                                s_kategori = "U";
                            else if (s_category == "KODE_UTYPK")
                                s_kategori = "K";
                            else if (s_category == "KODE_UTYPP")
                                s_kategori = "UTEOBJ";   
                             
                            row["kategori"] = s_kategori;
                            
                            // Ends any open edit so the assigned tek_nr and kategori are current
                            // values when the table is sent.
                            row.EndEdit();
                        }
                    }

                    // Set the Insert Command
                    //
                    Set_t136tekn_type_InsertCommand();

                    // The insert result string is returned as it stands.
                    s_ResultMessage = activeconn.InsertIntoTable(dataTable);
                    
                }
            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }
        #endregion
        #endregion

        //****************    t122bruk_o    *****************
        #region t122bruk_o

        public string Select_t122bruk_o
        {
            get {return sel_t122bruk_o;}
        }

        #region 
        /// <summary>
        /// Set_t122bruk_o_deleteCommand
        /// Set the Delete Command for the DataAdapter
        /// </summary>
        /// 
        public void Set_t122bruk_o_DeleteCommand()
        {
            try
            {
                // A row is identified for deletion by brukerid, omrade_k and kategori together.
                // Because of this, one user can hold rows for the same omrade_k under different
                // kategori values, such as "U", "ADM" and "D", and each is deleted separately.
                string s_deleteSQL = "Delete from t122bruk_o where " +
                                     "brukerid = ? and omrade_k = ? and kategori = ?";

               activeconn.NewDeleteCommand(s_deleteSQL);

               // The "?" markers are positional, so these three parameters must stay in the same
               // order as the where clause: brukerid, omrade_k, kategori.
               activeconn.NewParameterOld("Delete", "brukerid",       "varchar2", 10);
               activeconn.NewParameterOld("Delete", "omrade_k",       "varchar2", 30);
               activeconn.NewParameterOld("Delete", "kategori",       "varchar2",  3);
            }
            catch (Exception)
            { ; }
        }
        #endregion

        #region 
        /// <summary>
        /// Set_t122bruk_o_insertCommand
        /// Set the Insert Command for the DataAdapter
        /// </summary>
        /// 
        private void Set_t122bruk_o_InsertCommand()
        {
            try
            {
               // Six columns with six placeholders. The parameters below follow the column list
               // order, including the two int columns nivaa and objid.
               string sql = "Insert into t122bruk_o (brukerid, omrade_k, rettighet, nivaa, kategori, objid) " +
                            "values (?, ?, ?, ?, ?, ?)";
               activeconn.NewInsertCommand(sql);

               activeconn.NewParameter("Insert", "brukerid",          "varchar2", 10);
               activeconn.NewParameter("Insert", "omrade_k",          "varchar2", 30);
               activeconn.NewParameter("Insert", "rettighet",         "varchar2",  5);
               activeconn.NewParameter("Insert", "nivaa",             "int",        0);
               activeconn.NewParameter("Insert", "kategori",          "varchar2",  3);
               activeconn.NewParameter("Insert", "objid",             "int",        0);
            }
            catch (Exception)
            {;}
         }
        #endregion

        #region 
        /// <summary>
        /// Set_t122bruk_o_UpdateCommand
        /// Set the UpdateCommand and Commandparameters for the dataadapter
        /// </summary>
        private void Set_t122bruk_o_UpdateCommand()
        {
            try
            {
                // Five set placeholders followed by three where placeholders make eight in all,
                // matched one for one by the eight parameters below. objid is not in the set list,
                // so an update leaves the stored objid unchanged.
                string sql = 
                "Update t122bruk_o  set " +
                    "brukerid = ?, omrade_k = ?, rettighet = ?, nivaa = ?, kategori = ? " +
                "where " +
                    //
                    // Following standard fields always present
                    //
                    "brukerid = ? and omrade_k = ? and kategori = ?";

               activeconn.NewUpdateCommand(sql);

               // The first five parameters fill the set clause in column order. The three added
               // with NewParameterOld fill the where clause and identify the row by its key
               // columns.
               activeconn.NewParameterNew("Update", "brukerid",          "varchar2", 10);
               activeconn.NewParameterNew("Update", "omrade_k",          "varchar2", 30);
               activeconn.NewParameter(   "Update", "rettighet",         "varchar2",  5);
               activeconn.NewParameter(   "Update", "nivaa",             "int",        0);
               activeconn.NewParameterNew("Update", "kategori",          "varchar2",  3);
               activeconn.NewParameterOld("Update", "brukerid",          "varchar2", 10);

               activeconn.NewParameterOld("Update", "omrade_k",          "varchar2", 30);
               activeconn.NewParameterOld("Update", "kategori",          "varchar2",  3);
            }
            catch (Exception)
            {  ; }
        }
        #endregion

        #region 
        /// <summary>
        /// t122bruker_o_DataSet
        /// Create a New Dataset
        /// Creates a DataTable with elements
        /// database adds constraints for the this table, only the columns i use are added
        /// </summary>
        /// 
        internal void t122bruk_o_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                // Create a DataTable
                // lage kolonner for hvert aktuelle felt i databasen
                // 
                DataTable dataTable = new DataTable(s_tablename);

                // nivaa and objid are typed int. Values assigned to them, such as a node code, are
                // converted when they are set on a row, and text that does not convert raises an
                // exception in the caller's method.
                dataTable.Columns.Add(new DataColumn("brukerid",           typeof(string)));
                dataTable.Columns.Add(new DataColumn("omrade_k",           typeof(string)));
                dataTable.Columns.Add(new DataColumn("rettighet",          typeof(string)));
                dataTable.Columns.Add(new DataColumn("nivaa",              typeof(int)));
                dataTable.Columns.Add(new DataColumn("kategori",           typeof(string)));
                dataTable.Columns.Add(new DataColumn("objid",              typeof(int)));

                // The table is added to the caller's DataSet under the given name. This lets
                // t122bruk_o, t122bruk_o_adm and t122bruk_o_bok share this one column layout.
                ds_object.Tables.Add(dataTable);
            }
            catch (Exception)
            { ; }
        }
        #endregion  

        #region 
        /// <summary>
        /// InsertNewRow_t122bruk_o
        /// Insert a NewRow
        /// </summary>
        /// 
        internal string InsertNewRow_t122bruk_o(ref DataSet ds, cNodeType lovNode, string s_table)
        {
            string s_ResultMessage = "OK";
            try
            {
                // The table is created with the t122bruk_o layout the first time a row is
                // requested, so callers need not build it in advance.
                if (ds.Tables[s_table] == null)
                {
                    t122bruk_o_DataSet(ref ds,s_table);
                }
				DataRow newRow = ds.Tables[s_table].NewRow();
                //
                if (lovNode != null)
                {
                    // objid and nivaa come from the selected node. A node with NodeLevel -99 gets
                    // omrade_k "%", and any other level uses its NodeCode. For example, level 2
                    // and code 140 give omrade_k "140".
                    newRow["objid"] = lovNode.NodeCode;
                    newRow["nivaa"] = lovNode.NodeLevel;
                    if (lovNode.NodeLevel == -99)
                    {
                        newRow["omrade_k"] = "%";    
                    }
                    else
                    {
                        newRow["omrade_k"] = lovNode.NodeCode;
                    }
                    // kategori follows the target table name: "t122bruk_o" gives "U",
                    // "t122bruk_o_adm" gives "ADM" and "t122bruk_o_bok" gives "D". Any other name
                    // leaves kategori unset.
                    if (s_table == "t122bruk_o")
                    {
                        newRow["kategori"] = "U";
                    }
                    else if (s_table == "t122bruk_o_adm")
                    {
                        newRow["kategori"] = "ADM";
                    }
                    else if (s_table == "t122bruk_o_bok")
                    {
                        newRow["kategori"] = "D";
                    }
                }
				// Adding the row puts it in the Added state. That state is what
				// Save_t122bruk_o_insert looks for when it fills defaults and writes the row. When
				// lovNode is null, the row is added with every column empty.
				ds.Tables[s_table].Rows.Add(newRow);
            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }
        #endregion
        #region 
        /// <summary>
        /// Save_t122bruk_o_DELETE
        /// Calls the delete command for dataadapter
        /// </summary>
        ///
        internal string Save_t122bruk_o_delete(ref DataSet ds, string s_table)
        {
            String s_ResultMessage = "OK";
            try
            {
                // The table name comes from the caller, so the same delete statement serves every
                // table variant built with the t122bruk_o layout.
                DataTable dataTable = ds.Tables[s_table];
                //
                if (dataTable != null)
                {
                    //
                    // Set the Delete Command
                    //
                    Set_t122bruk_o_DeleteCommand();

                    // A non-"OK" result is turned into a DatabaseException and returned through
                    // the catch below. A missing table leaves the result as "OK".
                    if ((s_ResultMessage = activeconn.DeleteFromTable(dataTable)) != "OK")
                        throw new DatabaseException(s_ResultMessage);
                }  
            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }
        #endregion

        #region 
        /// <summary>
        /// Save_t122bruk_o_UPDATE 
        /// Calls the Update command for dataadapter
        /// </summary>
        ///
        internal string Save_t122bruk_o_update(ref DataSet ds, string s_table)
        {
            String s_ResultMessage = "OK";
            try
            {
                DataTable dataTable = ds.Tables[s_table];
                if (dataTable != null)
                {
                    // Ends pending edits on Modified rows so their current values are the ones
                    // bound to the update parameters.
                    foreach (DataRow row_Update in dataTable.Rows)
                    {
                        if (row_Update.RowState == DataRowState.Modified)
                            row_Update.EndEdit();
                    }
                    //
                    // Set the Update Command
                    //
                    Set_t122bruk_o_UpdateCommand();

                    // The update command is set just before this call, so the table is sent with
                    // the t122bruk_o update statement rather than a command left from an earlier
                    // save.
                    if ((s_ResultMessage = activeconn.UpdateTable(dataTable)) != "OK")
                        throw new DatabaseException(s_ResultMessage);

                    dataTable = null;
                }  
            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }
        #endregion
        #region union_insert

        /// <summary>
        /// Save_t122bruk_o_insert 
        /// </summary>
        /// 
        internal string Save_t122bruk_o_insert(ref DataSet ds, string s_table)
        {
            String s_ResultMessage = "OK";
            try
            {
                DataTable dataTable = ds.Tables[s_table];
                if (dataTable != null)
                {
                    DataRow row;
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        row = dataTable.Rows[i];
                        // Each Added row is completed here: nivaa is looked up when empty,
                        // rettighet defaults to "Ingen", and brukerid is copied from the first row
                        // of the t11bruker table. A DataSet with no t11bruker table or no rows in
                        // it fails with that exception's message.
                        if (row.RowState == DataRowState.Added)
                        {
                            //
                            // many of the fields automatically filled in grid
                            //
                            if (row["nivaa"] == null || row["nivaa"].ToString().Length == 0)
                            {
                                // The level is derived from the row's omrade_k. A return of -100
                                // aborts the whole save, and the caller receives the message of a
                                // plain Exception, which gives no specific cause.
                                int i_NiVaa = cCommonSQL.GetSuperEqLevel(activeconn, row["omrade_k"]);
                                if (i_NiVaa == -100)
                                {
                                    throw new Exception();
                                }
                                row["nivaa"] = i_NiVaa;
                            }
                            // A row left without rettighet is stored with the value "Ingen"
                            // instead of an empty value.
                            if (row["rettighet"] == null || row["rettighet"].ToString().Length == 0)
                            {
                                row["rettighet"] = "Ingen";
                            }
                            //
                            row["brukerid"] = ds.Tables["t11bruker"].Rows[0]["brukerid"].ToString();
                            //
                            row.EndEdit();
                        }
                    }

                    // Set the Insert Command
                    //
                    Set_t122bruk_o_InsertCommand();

                    // Every row, with its defaults now filled, is passed to activeconn together
                    // with the insert command set just above.
                    if ((s_ResultMessage = activeconn.InsertIntoTable(dataTable)) != "OK")
                        throw new DatabaseException(s_ResultMessage);

                    dataTable = null;
                }
            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }
        #endregion
        #endregion


        //****************    t122bruk_a    *****************
        #region t122bruk_a

        public string Select_t122bruk_a
        {
            get {return sel_t122bruk_a;}
        }

        #region 
        /// <summary>
        /// Set_t122bruk_a_deleteCommand
        /// Set the Delete Command for the DataAdapter
        /// </summary>
        /// 
        public void Set_t122bruk_a_DeleteCommand()
        {
            try
            {
                // A t122bruk_a row is keyed by brukerid and jobbkat_k only. The two parameters
                // below follow that order.
                string s_deleteSQL = "Delete from t122bruk_a where " +
                                     "brukerid = ? and jobbkat_k = ? ";

                activeconn.NewDeleteCommand(s_deleteSQL);

                activeconn.NewParameterOld("Delete", "brukerid",       "varchar2", 10);
                activeconn.NewParameterOld("Delete", "jobbkat_k",      "varchar2", 10);
            }
            catch (Exception)
            { ; }
        }
        #endregion

        #region 
        /// <summary>
        /// Set_t122bruk_a_insertCommand
        /// Set the Insert Command for the DataAdapter
        /// </summary>
        /// 
        private void Set_t122bruk_a_InsertCommand()
        {
            try
            {
                // Two columns with two positional placeholders, bound in the same order by the
                // parameters below.
                string sql = "Insert into t122bruk_a (brukerid, jobbkat_k) " +
                             "values (?, ?)";
                activeconn.NewInsertCommand(sql);

                activeconn.NewParameter("Insert", "brukerid",          "varchar2", 10);
                activeconn.NewParameter("Insert", "jobbkat_k",         "varchar2", 10);
            }
            catch (Exception)
            { ; }
        }
        #endregion

        #region 
        /// <summary>
        /// Set_t122bruk_a_UpdateCommand
        /// Set the UpdateCommand and Commandparameters for the dataadapter
        /// </summary>
        private void Set_t122bruk_a_UpdateCommand()
        {
            try
            {
                // Both columns appear in the set clause and in the where clause, so an update can
                // change either key. The old values locate the row and the new values replace
                // them.
                string sql = "Update t122bruk_a  set " +
                             "brukerid = ?, jobbkat_k = ? " +
                             "where " +
                             //
                             // Following standard fields always present
                             //
                             "brukerid = ? and jobbkat_k = ? ";

                activeconn.NewUpdateCommand(sql);

                // Order matters: the two new values fill the set placeholders first, then the two
                // old values fill the where placeholders.
                activeconn.NewParameterNew("Update", "brukerid",          "varchar2", 10);
                activeconn.NewParameterNew("Update", "jobbkat_k",         "varchar2", 10);
                activeconn.NewParameterOld("Update", "brukerid",          "varchar2", 10);
                activeconn.NewParameterOld("Update", "jobbkat_k",         "varchar2", 10);
            }
            catch (Exception)
            { ; }
        }
        #endregion

        #region 
        /// <summary>
        /// t122bruker_a_DataSet
        /// Create a New Dataset
        /// Creates a DataTable with elements
        /// database adds constraints for the this table, only the columns i use are added
        /// </summary>
        /// 
        internal void t122bruk_a_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                // Create a DataTable
                // lage kolonner for hvert aktuelle felt i databasen
                // 
                DataTable dataTable = new DataTable(s_tablename);

                // Both columns are text, matching the varchar2 parameters used by the insert,
                // update and delete commands.
                dataTable.Columns.Add(new DataColumn("brukerid",           typeof(string)));
                dataTable.Columns.Add(new DataColumn("jobbkat_k",          typeof(string)));

                ds_object.Tables.Add(dataTable);
            }
            catch (Exception)
            { ; }
        }
        #endregion    

        #region 
        /// <summary>
        /// InsertNewRow_t122bruk_a
        /// Insert a NewRow
        /// </summary>
        /// 
        internal string InsertNewRow_t122bruk_a(ref DataSet ds, string s_table)
        {
            string s_ResultMessage = "OK";
            try
            {
                // The table is created on first use, so the row below always has a table to go
                // into.
                if (ds.Tables[s_table] == null)
                {
                    t122bruk_a_DataSet(ref ds, s_table);
                }
                // The new row is left empty and added in the Added state. Save_t122bruk_a_insert
                // fills its brukerid later.
                DataRow newRow = ds.Tables[s_table].NewRow();
                ds.Tables[s_table].Rows.Add(newRow);
            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }
        #endregion
        #region 
        /// <summary>
        /// Save_t122bruk_a_DELETE
        /// Calls the delete command for dataadapter
        /// </summary>
        ///
        internal string Save_t122bruk_a_delete(ref DataSet ds)
        {
            String s_ResultMessage = "OK";
            try
            {
                // This save always works on the table named "t122bruk_a", unlike the t122bruk_o
                // saves, which take the table name from the caller.
                DataTable dataTable = ds.Tables["t122bruk_a"];
                if (dataTable != null)
                {
                    //
                    // Set the Delete Command
                    //
                    Set_t122bruk_a_DeleteCommand();

                    // The delete result is checked after the if block, so a missing table keeps
                    // the "OK" default.
                    s_ResultMessage = activeconn.DeleteFromTable(dataTable);
                }    
                if (s_ResultMessage != "OK")
                    throw new DatabaseException(s_ResultMessage);
            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }
        #endregion
        #region 
        /// <summary>
        /// Save_t122bruk_a_UPDATE 
        /// Calls the Update command for dataadapter
        /// </summary>
        ///
        internal string Save_t122bruk_a_update(ref DataSet ds)
        {
            String s_ResultMessage = "OK";
            try
            {
                // Works on the fixed "t122bruk_a" table. Modified rows have their edits ended
                // before the update command is set and the table is sent.
                DataTable dataTable = ds.Tables["t122bruk_a"];
                if (dataTable != null)
                {
                    foreach (DataRow row_Update in dataTable.Rows)
                    {
                        if (row_Update.RowState == DataRowState.Modified)
                            row_Update.EndEdit();
                    }
                    //
                    // Set the Update Command
                    //
                    Set_t122bruk_a_UpdateCommand();

                    if ((s_ResultMessage = activeconn.UpdateTable(dataTable)) != "OK")
                        throw new DatabaseException(s_ResultMessage);
                }
            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }

        #endregion
        #region union_insert

        /// <summary>
        /// Save_t122bruk_a_insert 
        /// </summary>
        /// 
        internal string Save_t122bruk_a_insert(ref DataSet ds)
        {
            String s_ResultMessage = "OK";
            try
            {
                DataTable dataTable = ds.Tables["t122bruk_a"];
                if (dataTable != null)
                {
                    DataRow row;
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        row = dataTable.Rows[i];
                        // For Added rows, brukerid is always overwritten with the first t11bruker
                        // row's brukerid, so every new job-category row belongs to the user loaded
                        // in that table.
                        if (row.RowState == DataRowState.Added)
                        {
                            //
                            // many of the fields automatically filled in grid
                            //
                            row["brukerid"] = ds.Tables["t11bruker"].Rows[0]["brukerid"].ToString();
                            //
                            row.EndEdit();
                        }
                    }

                    // Set the Insert Command
                    //
                    Set_t122bruk_a_InsertCommand();

                    // A non-"OK" insert result becomes a DatabaseException and is returned as the
                    // message.
                    if ((s_ResultMessage = activeconn.InsertIntoTable(dataTable)) != "OK")
                        throw new DatabaseException(s_ResultMessage);
                }
            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }
        #endregion
        #endregion


        //****************    t122bruk_r    *****************
        #region t122bruk_r

        public string Select_t122bruk_r
        {
            get {return sel_t122bruk_r;}
        }

        #region 
        /// <summary>
        /// Set_t122bruk_r_deleteCommand
        /// Set the Delete Command for the DataAdapter
        /// </summary>
        /// 
        public void Set_t122bruk_r_DeleteCommand()
        {
            try
            {
                // A t122bruk_r row is keyed by brukerid, omrade_k and kategori. The three
                // parameters below follow that order.
                string s_deleteSQL = "Delete from t122bruk_r where " +
                                     "brukerid = ? and omrade_k = ? and kategori = ?";

               activeconn.NewDeleteCommand(s_deleteSQL);

               activeconn.NewParameterOld("Delete", "brukerid",       "varchar2", 10);
               activeconn.NewParameterOld("Delete", "omrade_k",       "varchar2", 10);
               activeconn.NewParameterOld("Delete", "kategori",       "varchar2", 10);
            }
            catch (Exception)
            { ; }
        }
        #endregion

        #region 
        /// <summary>
        /// Set_t122bruk_r_insertCommand
        /// Set the Insert Command for the DataAdapter
        /// </summary>
        /// 
        public void Set_t122bruk_r_InsertCommand()
        {
            try
            {
               // Five columns and five placeholders. Here nivaa comes last, after kategori, and
               // the parameters follow this order rather than the one used in t122bruk_o.
               string sql = "Insert into t122bruk_r (brukerid, omrade_k, rettighet, kategori, nivaa) " +
                            "values (?, ?, ?, ?, ?)";
               activeconn.NewInsertCommand(sql);

               activeconn.NewParameter("Insert", "brukerid",          "varchar2", 10);
               activeconn.NewParameter("Insert", "omrade_k",          "varchar2", 10);
               activeconn.NewParameter("Insert", "rettighet",         "varchar2",  5);
               activeconn.NewParameter("Insert", "kategori",          "varchar2", 10);
               activeconn.NewParameter("Insert", "nivaa",             "int",        0);
            }
            catch (Exception)
            {;}
         }
        #endregion

        #region 
        /// <summary>
        /// Set_t122bruk_r_UpdateCommand
        /// Set the UpdateCommand and Commandparameters for the dataadapter
        /// </summary>
        public void Set_t122bruk_r_UpdateCommand()
        {
            try
            {
                // Five set placeholders and three where placeholders make eight. rettighet and
                // nivaa are added with NewParameter, and the key columns use the New/Old pairs.
                string sql = 
                "Update t122bruk_r  set " +
                    "brukerid = ?, omrade_k = ?, rettighet = ?, kategori = ?, nivaa = ? " +
                "where " +
                    //
                    // Following standard fields always present
                    //
                    "brukerid = ? and omrade_k = ? and kategori = ?";

               activeconn.NewUpdateCommand(sql);

               // The order of these eight parameters must match the placeholders: new brukerid,
               // omrade_k, rettighet, kategori, nivaa, then old brukerid, omrade_k, kategori.
               activeconn.NewParameterNew("Update", "brukerid",          "varchar2", 10);
               activeconn.NewParameterNew("Update", "omrade_k",          "varchar2", 10);
               activeconn.NewParameter(   "Update", "rettighet",         "varchar2",  5);
               activeconn.NewParameterNew("Update", "kategori",          "varchar2", 10);
               activeconn.NewParameter(   "Update", "nivaa",             "int",        0);
               activeconn.NewParameterOld("Update", "brukerid",          "varchar2", 10);

               activeconn.NewParameterOld("Update", "omrade_k",          "varchar2", 10);
               activeconn.NewParameterOld("Update", "kategori",          "varchar2", 10);
            }
            catch (Exception)
            {  ; }
        }
        #endregion

        #region 
        /// <summary>
        /// t122bruker_r_DataSet
        /// Create a New Dataset
        /// Creates a DataTable with elements
        /// database adds constraints for the this table, only the columns i use are added
        /// </summary>
        /// 
        public void t122bruk_r_DataSet(ref DataSet ds_object, string s_tablename)
        {
            try
            {
                // Create a DataTable
                // lage kolonner for hvert aktuelle felt i databasen
                // 
                DataTable dataTable = new DataTable(s_tablename);

                // This column order matches the column list of the t122bruk_r insert statement.
                dataTable.Columns.Add(new DataColumn("brukerid",           typeof(string)));
                dataTable.Columns.Add(new DataColumn("omrade_k",           typeof(string)));
                dataTable.Columns.Add(new DataColumn("rettighet",          typeof(string)));
                dataTable.Columns.Add(new DataColumn("kategori",           typeof(string)));
                dataTable.Columns.Add(new DataColumn("nivaa",              typeof(int)));

                ds_object.Tables.Add(dataTable);
            }
            catch (Exception)
            { ; }
        }
        #endregion  

 

        #endregion
        #region OBJRELASJONER


        public string Select_objrelasjoner
        {
            get {return sel_objrelasjoner;}
        }

        #region 
        /// <summary>
        /// Set_objrelasjoner_deleteCommand
        /// Set the Delete Command for the DataAdapter
        /// </summary>
        /// 
        public void SetObjrelasjoner_DeleteCommand()
        {
            try
            {
                // A relation row is identified by the pair objid and rel_objid.
                string s_deleteSQL = "Delete from  objrelasjoner where objid = ? and rel_objid = ?";

                activeconn.NewDeleteCommand(s_deleteSQL);

                activeconn.NewParameter("Delete", "objid",            "int", 0);
                activeconn.NewParameter("Delete", "rel_objid",        "int", 0);

            }
            catch (Exception)
            { ; }
        }

        #endregion

        public void SetObjrelasjoner_InsertCommand()
        {
            try
            {
                // Two int placeholders, bound in order by the objid and rel_objid parameters.
                string sql = "Insert into objrelasjoner (objid, rel_objid) " +
                             "values (?, ?)";

                activeconn.NewInsertCommand(sql);

                activeconn.NewParameter("Insert", "objid",          "int", 0);
                activeconn.NewParameter("Insert", "rel_objid",      "int", 0);

            }
            catch (Exception)
            {;}
        }

        #region 
        /// <summary>
        /// InsertNewRow_objrelasjoner
        /// Insert a NewRow
        /// </summary>
        /// 
        internal string InsertNewRow_objrelasjoner(ref DataSet ds, string s_table, string s_objid, string s_rel_objid)
        {
            string s_ResultMessage = "OK";
            try
            {
                // The table is created with the two int columns on first use, under the caller's
                // table name.
                if (ds.Tables[s_table] == null)
                {
                    ObjrelasjonerDataSet(ref ds,s_table);
                }
                // The string ids are assigned to int columns, so they are converted on assignment.
                // Text that is not a number raises an exception, and its message is returned.
                DataRow newRow = ds.Tables[s_table].NewRow();
                //
                newRow["objid"]       = s_objid;
                newRow["rel_objid"]   = s_rel_objid;
 
                ds.Tables[s_table].Rows.Add(newRow);
                // Besides keeping the row locally, the relation is written to the database at
                // once. The local row stays in the Added state.
                s_ResultMessage = InsertOneRow_Objrelasjoner(s_objid, s_rel_objid);
                if (s_ResultMessage != "OK")
                    throw new DatabaseException(s_ResultMessage);
            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }
        #endregion

       /// <summary>
       ///  Save_objrelasjoner_insert 
       /// </summary>
       /// 
        public string Save_objrelasjoner_insert(ref DataSet ds_object, string s_table, string s_objid, string s_rel_objid)
        {
            string s_ResultMessage = "OK";
            try
            {
                 
                DataRow row;
                // Every Added row in the table is overwritten with the same objid and rel_objid
                // pair, whatever values it held before.
                DataTable dataTable = ds_object.Tables[s_table];
                for (int i = 0;  i < dataTable.Rows.Count; i++)
                {
                    row = dataTable.Rows[i];
                    if (row.RowState == DataRowState.Added)
                    {        
                            // set any changes before insert to the table
                            row["objid"]       = s_objid;
                            row["rel_objid"]   = s_rel_objid;
                        
                            // edit is ended
                            row.EndEdit();
                    }
                }

                // Set the Insert Command
                //
                SetObjrelasjoner_InsertCommand();
 
                // The insert command is set just before the table is passed, so the rows are
                // written with the objrelasjoner insert statement.
                if ((s_ResultMessage = activeconn.InsertIntoTable(dataTable)) != "OK")
                    throw new DatabaseException(s_ResultMessage);
                          

            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }

        /// <summary>
        ///  Save_objrelasjoner_DELETE
        ///  calls the Delete command for dataadapter
        /// </summary>

        internal string Save_objrelasjoner_delete(ref DataSet ds, string s_table)
        {
            String s_ResultMessage = "OK";
            try
            {
                // The table name comes from the caller, and a missing table leaves the result as
                // "OK".
                DataTable dataTable = ds.Tables[s_table];
                if (dataTable != null)
                {
                    //
                    // Set the Delete Command
                    //
                    SetObjrelasjoner_DeleteCommand();

                    s_ResultMessage = activeconn.DeleteFromTable(dataTable);
                }
                // Checked outside the if block, so only a failing delete call produces an error
                // message.
                if (s_ResultMessage != "OK")
                    throw new DatabaseException(s_ResultMessage);  

                dataTable = null;
            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }

        /// <summary>
        /// Shortcut that builds the relation table under the default name "objrelasjoner".
        /// </summary>
        public void ObjrelasjonerDataSet(ref DataSet ds_object)
        {
            ObjrelasjonerDataSet(ref ds_object, "objrelasjoner");
        }

        #region 
        /// <summary>
        /// ObjrelasjonerDataSet
        /// Create a New Dataset
        /// Creates a DataTable with elements
        /// database adds constraints for the this table, only the columns i use are added
        /// </summary>
        /// 
        public void ObjrelasjonerDataSet(ref DataSet ds_object, string s_tabname)
        {
            try
            {
                // Create a DataTable
                // lage kolonner for hvert aktuelle felt i databasen
                // 
                DataTable dataTable = new DataTable(s_tabname);

                // Both id columns are int, so string ids assigned to them by the insert methods
                // are converted when they are set.
                dataTable.Columns.Add(new DataColumn("objid",           typeof(int)));
                dataTable.Columns.Add(new DataColumn("rel_objid",       typeof(int)));

                ds_object.Tables.Add(dataTable);
            }
            catch (Exception)
            { ; }
        }
        #endregion  
       /// <summary>
       /// DeleteOneRow
       /// </summary>
       /// <returns></returns>
        public string DeleteOneRow_Objrelasjoner(string s_objid, string s_rel_objid)
        {
          string s_ResultMessage = "OK";
          long l_objid, l_rel_objid;
          // Both ids must parse as long before any SQL is built. For example, "12" and "x" return
          // "Invalid object id" without a database call, so only numeric text is ever placed into
          // the statements below.
          if (!long.TryParse(s_objid, out l_objid) || !long.TryParse(s_rel_objid, out l_rel_objid))
              return "Invalid object id";
          try
          {
              // Both directions of the relation are removed within one transaction that is
              // committed at the end.
              activeconn.BeginTransaction();
              // The first statement removes the row running from objid to rel_objid. With ids 12
              // and 34, it deletes objid 12 with rel_objid 34.
              string s_sel = "delete from objrelasjoner where objid = " + l_objid + " and rel_objid = '" + l_rel_objid + "'";
              activeconn.NewDeleteCommand(s_sel);
                
              int rowCount = 0;
              s_ResultMessage = activeconn.ExecuteDeleteSQL(ref rowCount);
              if (s_ResultMessage != "OK")
                  throw new DatabaseException(s_ResultMessage);

              activeconn.BeginTransaction();
              // The second statement removes the reverse row. With ids 12 and 34, it deletes objid
              // 34 with rel_objid 12. If the relation was stored in only one direction, this
              // simply matches nothing.
              s_sel = "delete from objrelasjoner where rel_objid = '" + l_objid + "' and objid = " + l_rel_objid;
              activeconn.NewDeleteCommand(s_sel);
                
              rowCount = 0;
              s_ResultMessage = activeconn.ExecuteDeleteSQL(ref rowCount);
              if (s_ResultMessage != "OK")
                  throw new DatabaseException(s_ResultMessage);
              // The commit happens only after both deletes report "OK".
              activeconn.Commit();  
          }
          catch (DatabaseException exp_Database)
          {
                s_ResultMessage = exp_Database.DatabaseMessage;
                // Any failure rolls back, so the two directions are removed together or not at
                // all, and the message is returned.
                activeconn.Rollback();
          }
          catch (Exception exp)
          {
                s_ResultMessage = exp.Message;
                activeconn.Rollback();
          }
          return s_ResultMessage;
        }

        /// <summary>
        ///  InsertOneRow_Orbjrelasjoner
        /// </summary>
        /// <returns></returns>
        private string InsertOneRow_Objrelasjoner(string s_objid, string s_rel_objid)
        {
            string s_ResultMessage = "OK";
            long l_objid, l_rel_objid;
            // Parsing both ids as long guards the literal SQL below. Non-numeric input returns
            // "Invalid object id" before any query runs.
            if (!long.TryParse(s_objid, out l_objid) || !long.TryParse(s_rel_objid, out l_rel_objid))
                return "Invalid object id";
            try
            {   // check if the relation already exists
                int i_ResultValue = 0;
                // Counts existing rows where objid is the given rel_objid and rel_objid is the
                // given objid. That is exactly the orientation the insert below writes, so a
                // relation already present is not inserted twice.
                s_ResultMessage = activeconn.GetInteger("select count(*) from objrelasjoner where objid = " + l_rel_objid + " and rel_objid = " + l_objid, ref i_ResultValue);
                if ( s_ResultMessage != "OK") 
                    throw new DatabaseException(s_ResultMessage);
                // When the count is one or more, nothing is written and "OK" is returned.
                if (i_ResultValue <= 0)
                {
                    activeconn.BeginTransaction();
                    // The ids are written swapped: objid 12 with rel_objid 34 is stored as objid
                    // 34 and rel_objid 12, the same pair the count above looked for.
                    string sel = "insert into objrelasjoner(rel_objid, objid) values (" + l_objid + "," + l_rel_objid + ")";
                    activeconn.NewInsertCommand(sel);
                
                    int numRecords = 0;
                    s_ResultMessage = activeconn.ExecuteInsertSQL(ref numRecords);
                    if (s_ResultMessage != "OK")
                        throw new DatabaseException(s_ResultMessage);
                    // The commit follows only a successful insert. Any exception goes to the catch
                    // blocks, which roll back and return the message.
                    activeconn.Commit();  
                }
            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = exp_Database.DatabaseMessage;
                activeconn.Rollback();
            }
            catch (Exception exp)
            {
                s_ResultMessage = exp.Message;
                activeconn.Rollback();
            }
            return s_ResultMessage;
        }
        #endregion
        #region OBJEKT_REL

        public string Select_objekt_rel
        {
            get {return sel_objekt_rel;}
        }

        #region
        /// <summary>
        /// SetObjRel_deleteCommand
        /// Set the Delete Command for the DataAdapter
        /// </summary>
        /// 
        public void SetObjRel_DeleteCommand()
        {
            try
            {
                // An objekt_rel row is identified by the pair objectid1 and objectid2.
                string s_deleteSQL = "Delete from  objekt_rel where objectid1 = ? and objectid2 = ?";

                activeconn.NewDeleteCommand(s_deleteSQL);

                activeconn.NewParameter("Delete", "objectid1",            "int", 0);
                activeconn.NewParameter("Delete", "objectid2",            "int", 0);

            }
            catch (Exception)
            { ; }
        }

        #endregion

         public void SetObjRel_InsertCommand()
        {
            try
            {
                // Five columns with five positional placeholders. The parameters below must follow
                // this column order, with rev before reltype.
                string s_insertSQL = "Insert into objekt_rel (objectid1, objectid2, rev, reltype, dyn_knytning) " +
                                     "values (?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_insertSQL);

                activeconn.NewParameter("Insert", "objectid1",            "int", 0);
                activeconn.NewParameter("Insert", "objectid2",            "int", 0);
                activeconn.NewParameter("Insert", "rev",          "varchar2", 3);
                activeconn.NewParameter("Insert", "reltype",      "varchar2", 30);
                activeconn.NewParameter("Insert", "dyn_knytning",      "varchar2", 1);

            }
            catch (Exception)
            {;}
        }

        #region 
        /// <summary>
        /// SetObjRel_UpdateCommand
        /// Set the UpdateCommand and Commandparameters for the dataadapter
        /// </summary>
        public void SetObjRel_UpdateCommand()
        {
            try
            {
                // All five columns are in the set clause, and the where clause uses the old
                // objectid1 and objectid2. Together that makes seven placeholders, filled by the
                // seven parameters below in order.
                string sql = 
                "Update objekt_rel set " +
                    "objectid1 = ?, objectid2 = ?, rev = ?, reltype = ?, dyn_knytning = ? " +
                "where " +
                    //
                    // Following standard fields always present
                    //
                    "objectid1 = ? and objectid2 = ?";

                activeconn.NewUpdateCommand(sql);

                activeconn.NewParameterNew("Update", "objectid1",           "int", 0);
                activeconn.NewParameterNew("Update", "objectid2",           "int", 0);
                activeconn.NewParameterNew("Update", "rev",          "varchar2", 3);
                activeconn.NewParameterNew("Update", "reltype",      "varchar2", 30);
                activeconn.NewParameterNew("Update", "dyn_knytning",      "varchar2", 1);
                activeconn.NewParameterOld("Update", "objectid1",           "int", 0);
                activeconn.NewParameterOld("Update", "objectid2",           "int", 0);
                
            }
            catch (Exception)
            {  ; }
        }
        #endregion

        /// <summary>
        ///  Save_objekt_rel_insert 
        /// </summary>
        /// 
        public string Save_objekt_rel_insert(ref DataSet ds_object, string s_table, string s_objid)
        {
            string s_ResultMessage = "OK";
            try
            {
                DataRow row;
                // A missing table returns "OK", and the insert command is only set when there is a
                // table to write.
                DataTable dataTable = ds_object.Tables[s_table];
                if (dataTable != null)
                {
                    for (int i = 0; i < dataTable.Rows.Count; i++)
                    {
                        row = dataTable.Rows[i];
                        // For each Added row, a "JOBFOLDER" reltype puts the given object id into
                        // objectid2, and every other reltype puts it into objectid1. The slot is
                        // filled only when it is empty or "0". For example, a JOBFOLDER row with
                        // objectid2 0 and s_objid "77" gets objectid2 77, while a row that already
                        // has objectid2 5 keeps 5.
                        if (row.RowState == DataRowState.Added)
                        {
                            // set any changes before insert to the table
                            if (row["reltype"] != null && row["reltype"].ToString() == "JOBFOLDER")
                            {
                                if (row["objectid2"].ToString().Length == 0 || row["objectid2"].ToString() == "0")
                                {
                                    row["objectid2"] = s_objid;
                                }

                            }
                            else
                            {                          
                                if (row["objectid1"].ToString().Length == 0 || row["objectid1"].ToString() == "0")
                                {
                                    row["objectid1"] = s_objid;
                                }
                            }
                            // edit is ended
                            row.EndEdit();
                        }
                    }

                    // Set the Insert Command
                    //
                    SetObjRel_InsertCommand();

                    // The completed rows are passed with the objekt_rel insert command set just
                    // above, and a non-"OK" result is returned as the message.
                    if ((s_ResultMessage = activeconn.InsertIntoTable(dataTable)) != "OK")
                        throw new DatabaseException(s_ResultMessage);
                }
            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }
		
		#region union_delete

        /// <summary>
        /// Save_objekt_rel_DELETE
        /// calls the Delete command for dataadapter
        /// </summary>
        ///
        internal string Save_objekt_rel_delete(ref DataSet ds, string s_table)
        {
            String s_ResultMessage = "OK";
            try
            {
                // Uses the caller's table name with the objekt_rel delete statement. Because the
                // result check sits outside the if block, a missing table yields "OK".
                DataTable dataTable = ds.Tables[s_table];
                if (dataTable != null)
                {
                    //
                    // Set the Delete Command
                    //
                    SetObjRel_DeleteCommand();

                    s_ResultMessage = activeconn.DeleteFromTable(dataTable);
                }
                if (s_ResultMessage != "OK")
                    throw new DatabaseException(s_ResultMessage);  

                dataTable = null;
            }
            catch (DatabaseException exp_Database)
            {
                s_ResultMessage = (exp_Database.DatabaseMessage);
            }
            catch (Exception exp)
            {
                s_ResultMessage = (exp.Message);
            }
            return s_ResultMessage;
        }
        #endregion

        public void ObjRelDataSet(ref DataSet ds_object)
        {
            // Shortcut that builds the relation table under the default name "objekt_rel".
            ObjRelDataSet(ref ds_object, "objekt_rel");
        }

        #region 
        /// <summary>
        /// ObjRelDataSet
        /// Create a New Dataset
        /// Creates a DataTable with elements
        /// database adds constraints for the this table, only the columns i use are added
        /// </summary>
        /// 
        public void ObjRelDataSet(ref DataSet ds_object, string s_tabname)
        {
            try
            {
                // Create a DataTable
                // lage kolonner for hvert aktuelle felt i databasen
                // 
        
                DataTable dataTable = new DataTable(s_tabname);

                // objectid1 and objectid2 are int, so the string object id assigned in
                // Save_objekt_rel_insert is converted on assignment. reltype, dyn_knytning and rev
                // are text.
                dataTable.Columns.Add(new DataColumn("objectid1",           typeof(int)));
				dataTable.Columns.Add(new DataColumn("objectid2",           typeof(int)));
				dataTable.Columns.Add(new DataColumn("reltype",             typeof(string)));
				dataTable.Columns.Add(new DataColumn("dyn_knytning",        typeof(string)));
				dataTable.Columns.Add(new DataColumn("rev",                 typeof(string)));
				// The extra ida_fetched column is added only when cStartData.CheckModule reports
				// the IDAINT module. This inner try keeps a failing module check from stopping the
				// table from being added to the DataSet below.
				try
				{
				     if (cStartData.CheckModule("IDAINT"))
				     {
                         dataTable.Columns.Add(new DataColumn("ida_fetched",typeof(string)));
				     }
				}
		        catch(Exception)
		        {;}
                ds_object.Tables.Add(dataTable);
            }
            catch (Exception)
            { ; }
        }
        #endregion  
        #endregion 
	}
    #endregion
}
