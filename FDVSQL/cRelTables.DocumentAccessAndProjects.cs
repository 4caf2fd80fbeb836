/*
 * Builds and saves six child tables: access rights, document recipients, project diary, project
 * budget, person courses and curve measurement points. Each table has up to four pieces: an empty
 * DataTable builder, InsertNewRow helpers that create that table on first use, Set_* methods that
 * register positional insert, update or delete commands on the shared activeconn, and Save_*
 * methods. Each Save_* method fills defaults on Added rows, sets up its command immediately before
 * the matching activeconn call, and returns "OK" or an error text. Diary and budget saves read the
 * project key from row 0 of t112dok_prosjekt in the same DataSet. That table must therefore be
 * filled before they run.
 */
using System;
using System.Linq;
using CommonLibraries.DatabaseManager;
using System.Data;
using FDVLib;
using FDVUserMessage;
using System.Windows.Forms;


namespace FDVSQL
{
    public partial class cRelTables : IDisposable
    {


        #region Table t268dok_tilgang ********************************************************************

        /// <summary>
        /// Builds the update for access rights. objectid, tilgangsnivaa and kode form the key: the
        /// where clause uses their original values, so a row whose key columns were edited is still
        /// matched by its old key.
        /// </summary>
        public void Set_t268dok_tilgang_UpdateCommand()
        {
            // Any exception while the command is built is caught and dropped, so this method never
            // throws to its caller.
            try
            {
                // Seven positional markers. The four set values come first, then the three key
                // values of the where clause, and the parameters below must be added in exactly
                // that order.
                string sql = "Update t268dok_tilgang " +
                  "set objectid = ?, tilgangsnivaa = ?, kode = ?, rettighet = ? " +
                  "where objectid = ? and tilgangsnivaa = ? and kode = ?";

                activeconn.NewUpdateCommand(sql);

                // The first three parameters fill the key columns in the set list, in the same
                // order they are named there.
                activeconn.NewParameterNew("Update", "objectid", "int",0);
                activeconn.NewParameterNew("Update", "tilgangsnivaa", "varchar2",10);
                activeconn.NewParameterNew("Update", "kode", "varchar2",10);
                // rettighet is a plain value parameter and does not appear in the where clause.
                activeconn.NewParameter("Update", "rettighet", "varchar2",10);

                // These three fill the where clause. Adding them after rettighet matches their
                // position after the set list.
                activeconn.NewParameterOld("Update", "objectid", "int",0);
                activeconn.NewParameterOld("Update", "tilgangsnivaa", "varchar2",10);
                activeconn.NewParameterOld("Update", "kode", "varchar2",10);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Adds an empty t268dok_tilgang table to the DataSet. All columns are strings, including
        /// objectid, so values are converted when the int parameter is bound.
        /// </summary>
        public void t268dok_tilgang_DataSet(ref DataSet ds_object)
        {
            try
            {
                // The table name must match the name the InsertNewRow and Save methods look up, or
                // they will treat the table as missing.
                DataTable table = new DataTable("t268dok_tilgang");
                table.Columns.Add(new DataColumn("objectid", typeof(string)));
                table.Columns.Add(new DataColumn("tilgangsnivaa", typeof(string)));
                table.Columns.Add(new DataColumn("kode", typeof(string)));
                table.Columns.Add(new DataColumn("rettighet", typeof(string)));
                // Adding a second table with this name to the same DataSet throws, and the catch
                // below drops that error. InsertNewRow avoids this by calling here only when the
                // table is absent.
                ds_object.Tables.Add(table);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Creates the table on first use and appends one added row with the given object id;
        /// returns "OK" or the error message.
        /// </summary>
        internal string InsertNewRow_t268dok_tilgang(ref DataSet ds, string s_obj)
        {
            // Stays "OK" unless one of the catches replaces it with an exception message.
            string returnstring = "OK";
            try
            {
                // Creates the table on demand, so rows can be added to a DataSet that was never
                // filled for access rights.
                if (ds.Tables["t268dok_tilgang"] == null)
                {
                    t268dok_tilgang_DataSet(ref ds);
                }
                // NewRow gives a row with the table's schema. Every column other than objectid
                // stays DBNull until the form fills it.
                DataRow newrow = ds.Tables["t268dok_tilgang"].NewRow();
                newrow["objectid"] = s_obj;
                // Adding the row puts it in the Added state, which is the state
                // Save_t268dok_tilgang_insert selects on.
                ds.Tables["t268dok_tilgang"].Rows.Add(newrow);

            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;
        }


        /// <summary>
        /// The delete command is rebuilt on each save and applied to the table's deleted rows; a
        /// missing table is not an error and leaves the result "OK".
        /// </summary>
        internal string Save_t268dok_tilgang_delete(ref DataSet ds)
        {
            // Stays "OK" when the table is absent, so a DataSet without access rights saves
            // without error.
            string returnstring = "OK";
            try
            {
                DataTable table = ds.Tables["t268dok_tilgang"];
                if (table != null)
                {
                    // The delete command is registered on the shared connection right before
                    // DeleteFromTable. A command left by another table's save is not reused.
                    Set_t268dok_tilgang_DeleteCommand();
                    // The connection's result text is returned as is. Unlike the update method, a
                    // non-OK text is not rethrown, but the caller receives the same text either
                    // way.
                    returnstring = activeconn.DeleteFromTable(table);
                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;

        }//Save_t268dok_tilgang_delete


        /// <summary>
        /// Commits pending edits on modified access rows, sets up the update command and lets the
        /// connection write the changes. Returns "OK", or the error text from the connection or
        /// from any exception.
        /// </summary>
        internal string Save_t268dok_tilgang_update(ref DataSet ds)
        {

            string returnstring = "OK";
            try
            {
                DataTable table = ds.Tables["t268dok_tilgang"];
                if (table != null)
                {
                    DataRow dr;
                    // Walks every row by index. Only Modified rows are touched, so Added and
                    // Deleted rows pass through unchanged.
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        dr = table.Rows[i];
                        // EndEdit commits any pending edit on each modified row so the adapter
                        // sees the final values before the update runs.
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr.EndEdit();
                        }
                    }

                    // Built after the EndEdit loop and just before UpdateTable, so the shared
                    // connection holds this table's update command when the table is written.
                    Set_t268dok_tilgang_UpdateCommand();
                    returnstring = activeconn.UpdateTable(table);

                    // A non-"OK" result is rethrown as a DatabaseException only so that the catch
                    // below returns the same message; the caller always receives either "OK" or an
                    // error text.
                    if (returnstring != "OK")
                    {
                        throw new DatabaseException(returnstring);
                    }

                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;

        }//Save_t268dok_tilgang_update


        /// <summary>
        /// Fills defaults on added rows, then inserts them. A missing table returns "OK" without
        /// touching the database.
        /// </summary>
        internal string Save_t268dok_tilgang_insert(ref DataSet ds, string s_obj)
        {

            // A missing table returns "OK" without building the insert command.
            string returnstring = "OK";
            try
            {
                DataTable table = ds.Tables["t268dok_tilgang"];
                if (table != null)
                {
                    DataRow dr;
                    // Walks every row. Only rows in the Added state get defaults, and rows loaded
                    // from the database keep their values.
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        dr = table.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            // Rows created through InsertNewRow already carry the object id; this
                            // fills it only for added rows that were left without one.
                            if (dr["objectid"].ToString().Length == 0)
                            {
                                            dr["objectid"] = s_obj;
                            }
                            // A new access row with level "A" and no code gets "%" as its code.
                            // The single & evaluates both sides, which is harmless here since both
                            // are plain string reads.
                            if (dr["kode"].ToString().Length == 0 & dr["tilgangsnivaa"].ToString() == "A")
                            {
                                dr["kode"] = "%";
                            }
                            // Commits the defaults just written, so the insert reads the final
                            // values.
                            dr.EndEdit();
                        }
                    }
                    // The insert command is registered after the defaults are filled and directly
                    // before InsertIntoTable uses it.
                    Set_t268dok_tilgang_InsertCommand();
                    returnstring = activeconn.InsertIntoTable(table);
                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;

        }//Save_t268dok_tilgang_insert



        #endregion


        /// <summary>
        /// Returns the stored select text for t153dok_mottaker unchanged.
        /// </summary>
        public string Select_t153dok_mottaker
        {
            get
            {
                return sel_t153dok_mottaker;
            }
        }



        #region Table t153dok_mottaker **********************************************************************

        /// <summary>
        /// Builds the delete for recipient rows. The three parameters are added in the same order
        /// as the three markers: objectid, person_k, then firma_k.
        /// </summary>
        public void Set_t153dok_mottaker_DeleteCommand()
        {
            // Exceptions while the command is built are caught and dropped, so the method never
            // throws.
            try
            {
                // All three columns form the key, so a recipient row is identified only by the
                // full object, person and company triple.
                string sql = "Delete from t153dok_mottaker where " +
                            "objectid = ? and person_k = ? and firma_k = ?";
                activeconn.NewDeleteCommand(sql);

                // objectid is bound as int even though the in-memory column built by
                // t153dok_mottaker_DataSet is a string.
                activeconn.NewParameter("Delete", "objectid", "int",0);
                activeconn.NewParameter("Delete", "person_k", "varchar2",10);
                activeconn.NewParameter("Delete", "firma_k", "varchar2",30);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds the recipient insert. The parameters follow the column list order, because the
        /// markers are positional.
        /// </summary>
        public void Set_t153dok_mottaker_InsertCommand()
        {
            try
            {
                string sql = "insert into t153dok_mottaker (objectid, person_k, firma_k) " +
                         "values (?, ?, ?)";
                activeconn.NewInsertCommand(sql);

                activeconn.NewParameter("Insert", "objectid", "int",0);
                activeconn.NewParameter("Insert", "person_k", "varchar2",10);
                activeconn.NewParameter("Insert", "firma_k", "varchar2",30);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Every column is a key column, so an update rewrites the whole key and locates the row by
        /// its original values.
        /// </summary>
        public void Set_t153dok_mottaker_UpdateCommand()
        {
            try
            {
                // Six markers: three new values for the set list, then the same three columns
                // again for the where clause.
                string sql = "Update t153dok_mottaker " +
                  "set objectid = ?, person_k = ?, firma_k = ? " +
                  "where objectid = ? and person_k = ? and firma_k = ?";

                activeconn.NewUpdateCommand(sql);

                // The three set-list parameters come first, in column order, followed by the three
                // where-clause parameters below.
                activeconn.NewParameterNew("Update", "objectid", "int",0);
                activeconn.NewParameterNew("Update", "person_k", "varchar2",10);
                activeconn.NewParameterNew("Update", "firma_k", "varchar2",30);

                activeconn.NewParameterOld("Update", "objectid", "int",0);
                activeconn.NewParameterOld("Update", "person_k", "varchar2",10);
                activeconn.NewParameterOld("Update", "firma_k", "varchar2",30);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Adds an empty t153dok_mottaker table whose three columns are all strings, objectid
        /// included.
        /// </summary>
        public void t153dok_mottaker_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable table = new DataTable("t153dok_mottaker");
                table.Columns.Add(new DataColumn("objectid", typeof(string)));
                table.Columns.Add(new DataColumn("person_k", typeof(string)));
                table.Columns.Add(new DataColumn("firma_k", typeof(string)));
                ds_object.Tables.Add(table);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Appends a recipient row for the given object id, creating the table first when the
        /// DataSet does not yet have it.
        /// </summary>
        internal string InsertNewRow_t153dok_mottaker(ref DataSet ds, string s_obj)
        {
            string returnstring = "OK";
            try
            {
                // Builds the table on first use, so a caller can add a recipient before the
                // DataSet holds any recipient rows.
                if (ds.Tables["t153dok_mottaker"] == null)
                {
                    t153dok_mottaker_DataSet(ref ds);
                }
                DataRow newrow = ds.Tables["t153dok_mottaker"].NewRow();
                // The given id is stored as text in the string objectid column. person_k and
                // firma_k stay empty for the form to fill.
                newrow["objectid"] = s_obj;
                ds.Tables["t153dok_mottaker"].Rows.Add(newrow);

            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;
        }


        /// <summary>
        /// Registers the recipient delete command, then lets the connection delete the table's
        /// removed rows. Without the table the result is "OK".
        /// </summary>
        internal string Save_t153dok_mottaker_delete(ref DataSet ds)
        {
            string returnstring = "OK";
            try
            {
                DataTable table = ds.Tables["t153dok_mottaker"];
                if (table != null)
                {
                    Set_t153dok_mottaker_DeleteCommand();
                    returnstring = activeconn.DeleteFromTable(table);
                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;

        }//Save_t153dok_mottaker_delete


        /// <summary>
        /// Same pattern as the access-rights update. Modified rows get EndEdit, the update command
        /// is built, and a non-OK result becomes the returned error text.
        /// </summary>
        internal string Save_t153dok_mottaker_update(ref DataSet ds)
        {

            string returnstring = "OK";
            try
            {
                DataTable table = ds.Tables["t153dok_mottaker"];
                if (table != null)
                {
                    DataRow dr;
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        dr = table.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr.EndEdit();
                        }
                    }

                    Set_t153dok_mottaker_UpdateCommand();
                    returnstring = activeconn.UpdateTable(table);

                    // Rethrown only so the catch below sets returnstring to the same text, keeping
                    // one exit for every failure.
                    if (returnstring != "OK")
                    {
                        throw new DatabaseException(returnstring);
                    }

                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;

        }//Save_t153dok_mottaker_update


        /// <summary>
        /// Added recipient rows without an object id get s_obj before the insert.
        /// </summary>
        internal string Save_t153dok_mottaker_insert(ref DataSet ds, string s_obj)
        {

            // With no recipient table the method returns "OK" and nothing is inserted.
            string returnstring = "OK";
            try
            {
                DataTable table = ds.Tables["t153dok_mottaker"];
                if (table != null)
                {
                    DataRow dr;
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        dr = table.Rows[i];
                        // Only Added rows get the object id default. Rows already in the database
                        // are left alone.
                        if (dr.RowState == DataRowState.Added)
                        {
                            if (dr["objectid"].ToString().Length == 0)
                            {
                                            dr["objectid"] = s_obj;
                            }
                            dr.EndEdit();
                        }
                    }
                    // The insert command is registered just before InsertIntoTable, after the
                    // added rows are completed.
                    Set_t153dok_mottaker_InsertCommand();
                    returnstring = activeconn.InsertIntoTable(table);
                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;

        }//Save_t153dok_mottaker_insert



        #endregion


        /// <summary>
        /// Returns the stored select text for t201dagbok unchanged.
        /// </summary>
        public string Select_t201dagbok
        {
            get
            {
                return sel_t201dagbok;
            }
        }



        #region Table t201dagbok ****************************************************************************

        /// <summary>
        /// The diary key is project plus sequence number; both parameters take the original row
        /// values so deleted rows are still found.
        /// </summary>
        public void Set_t201dagbok_DeleteCommand()
        {
            try
            {
                // Two positional markers, prosjekt_k then seq, which the two parameters below fill
                // in that order.
                string sql = "Delete from t201dagbok where " +
                            "prosjekt_k = ? and seq = ?";
                activeconn.NewDeleteCommand(sql);

                activeconn.NewParameterOld("Delete", "prosjekt_k", "varchar2",30);
                activeconn.NewParameterOld("Delete", "seq", "int",0);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds the eight-column diary insert. The parameters are added in column-list order
        /// because the markers are positional.
        /// </summary>
        public void Set_t201dagbok_InsertCommand()
        {
            try
            {
                string sql = "Insert into t201dagbok (prosjekt_k, seq, reg_dato, prognose, framdrift, reg_av, " +
                            "prosj_info, kategori) " +
                         "values (?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(sql);

                activeconn.NewParameter("Insert", "prosjekt_k", "varchar2",30);
                activeconn.NewParameter("Insert", "seq", "int",0);
                activeconn.NewParameter("Insert", "reg_dato", "date",70);
                activeconn.NewParameter("Insert", "prognose", "int",0);
                activeconn.NewParameter("Insert", "framdrift", "int",0);
                activeconn.NewParameter("Insert", "reg_av", "varchar2",10);
                activeconn.NewParameter("Insert", "prosj_info", "varchar2",2000);
                // kategori is declared one character wide.
                activeconn.NewParameter("Insert", "kategori", "varchar2",1);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// prosjekt_k and seq can be changed but the row is found by their original values.
        /// </summary>
        public void Set_t201dagbok_UpdateCommand()
        {
            try
            {
                // Ten markers: eight set values, then the two key values for the where clause.
                string sql = "Update t201dagbok " +
                  "set prosjekt_k = ?, seq = ?, reg_dato = ?, prognose = ?, framdrift = ?, reg_av = ?, " +
                            "prosj_info = ?, kategori = ? " +
                  "where prosjekt_k = ? and seq = ?";

                activeconn.NewUpdateCommand(sql);

                // Only the two key columns use NewParameterNew. The other set values use
                // NewParameter, still in set-list order.
                activeconn.NewParameterNew("Update", "prosjekt_k", "varchar2",30);
                activeconn.NewParameterNew("Update", "seq", "int",0);
                activeconn.NewParameter("Update", "reg_dato", "date",70);
                activeconn.NewParameter("Update", "prognose", "int",0);
                activeconn.NewParameter("Update", "framdrift", "int",0);
                activeconn.NewParameter("Update", "reg_av", "varchar2",10);
                activeconn.NewParameter("Update", "prosj_info", "varchar2",2000);
                activeconn.NewParameter("Update", "kategori", "varchar2",1);

                // The original project and sequence values locate the row, so they come last,
                // matching the where clause.
                activeconn.NewParameterOld("Update", "prosjekt_k", "varchar2",30);
                activeconn.NewParameterOld("Update", "seq", "int",0);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Registers the diary delete command and hands the table to the connection. With no diary
        /// table the result is "OK".
        /// </summary>
        internal string Save_t201dagbok_delete(ref DataSet ds)
        {
            string returnstring = "OK";
            try
            {
                DataTable table = ds.Tables["t201dagbok"];
                if (table != null)
                {
                    Set_t201dagbok_DeleteCommand();
                    returnstring = activeconn.DeleteFromTable(table);
                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;

        }//Save_t201dagbok_delete


        /// <summary>
        /// Commits edits on modified diary rows, runs the update, and turns a non-OK result into
        /// the returned error text.
        /// </summary>
        internal string Save_t201dagbok_update(ref DataSet ds)
        {

            string returnstring = "OK";
            try
            {
                DataTable table = ds.Tables["t201dagbok"];
                if (table != null)
                {
                    DataRow dr;
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        dr = table.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr.EndEdit();
                        }
                    }

                    Set_t201dagbok_UpdateCommand();
                    returnstring = activeconn.UpdateTable(table);

                    if (returnstring != "OK")
                    {
                        throw new DatabaseException(returnstring);
                    }

                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;

        }//Save_t201dagbok_update


        /// <summary>
        /// Sets project, sequence, registration date (today if empty) and the current user on each
        /// added diary row, then inserts them; reg_av is always overwritten with the logged-in
        /// user.
        /// </summary>
        internal string Save_t201dagbok_insert(ref DataSet ds)
        {

            string returnstring = "OK";
            // -1 marks that no sequence number has been fetched yet in this call. If the lookup
            // itself returns -1, the next added row queries again instead of adding one.
            int i_seq = -1;
            try
            {
                DataTable table = ds.Tables["t201dagbok"];
                if (table != null)
                {
                    DataRow dr;
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        dr = table.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            // Every added diary row is forced onto the project held in row 0 of
                            // t112dok_prosjekt, overwriting any prosjekt_k already set; that table
                            // must be present in the same DataSet with at least one row, or the
                            // resulting exception message is returned instead of "OK".
                            dr["prosjekt_k"] = ds.Tables["t112dok_prosjekt"].Rows[0]["prosj_ref"];
                            // The next diary sequence number is fetched once, for the first added
                            // row; every further added row in the same call takes the previous
                            // number plus one, so a batch of three new rows gets n, n+1 and n+2
                            // from a single lookup.
                            if (i_seq == -1)
                            {
                                i_seq = cFunctions.GetNextDiarySeq_nr(activeconn,dr["prosjekt_k"].ToString());
                            }
                            else
                            {
                                i_seq = i_seq + 1;
                            }
                            // seq is set on every added row and replaces any value the row held
                            // before.
                            dr["seq"] = i_seq;
                            if (dr["reg_dato"].ToString().Length == 0)
                            {
                                // DateTime.Today is the date with no time part, so a defaulted
                                // registration date carries midnight.
                                dr["reg_dato"] = DateTime.Today;
                            }
                            // JTUser is read at save time, not when the row was created.
                            dr["reg_av"] = cStartData.JTUser;
                            dr.EndEdit();
                        }
                    }
                    Set_t201dagbok_InsertCommand();
                    // If reading t112dok_prosjekt or the sequence throws above, control jumps to
                    // the catch before this line and no diary rows are written.
                    returnstring = activeconn.InsertIntoTable(table);
                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;

        }//Save_t201dagbok_insert


        /// <summary>
        /// Unlike the access tables, the diary table uses typed columns, so seq and reg_dato hold
        /// int and DateTime values.
        /// </summary>
        public void t201dagbok_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable table = new DataTable("t201dagbok");
                table.Columns.Add(new DataColumn("prosjekt_k", typeof(string)));
                // Typed int, so the int sequence assigned in Save_t201dagbok_insert is stored
                // without conversion.
                table.Columns.Add(new DataColumn("seq", typeof(int)));
                // Typed DateTime, which is why the insert can test for emptiness through ToString
                // and then assign DateTime.Today.
                table.Columns.Add(new DataColumn("reg_dato", typeof(DateTime)));
                table.Columns.Add(new DataColumn("prognose", typeof(int)));
                table.Columns.Add(new DataColumn("framdrift", typeof(int)));
                table.Columns.Add(new DataColumn("reg_av", typeof(string)));
                table.Columns.Add(new DataColumn("prosj_info", typeof(string)));
                table.Columns.Add(new DataColumn("kategori", typeof(string)));
                ds_object.Tables.Add(table);
            }
            catch (System.Exception ex)
            {
            }
        }



        #endregion

        /// <summary>
        /// Returns the stored select text for t204prosj_budsjett unchanged.
        /// </summary>
        public string Select_t204prosj_budsjett
        {
            get
            {
                return sel_t204prosj_budsjett;
            }
        }



        #region Table t204prosj_budsjett ******************************************************************

        /// <summary>
        /// The budget key is project plus indeks; the delete uses the original values of both.
        /// </summary>
        public void Set_t204prosj_budsjett_DeleteCommand()
        {
            try
            {
                // Two markers, project key then indeks, filled by the two original-value
                // parameters below in that order.
                string sql = "Delete from t204prosj_budsjett where " +
                            "prosjekt_k = ? and indeks = ? ";
                activeconn.NewDeleteCommand(sql);

                activeconn.NewParameterOld("Delete", "prosjekt_k", "varchar2",30);
                activeconn.NewParameterOld("Delete", "indeks", "number",0);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds the eleven-column budget insert with parameters in column order. bsum is the only
        /// double.
        /// </summary>
        public void Set_t204prosj_budsjett_InsertCommand()
        {
            try
            {
                string sql = "Insert into t204prosj_budsjett (prosjekt_k, indeks, aar, periode, maaned, rev, konto, kostnadssted, firma_k, person_k, bsum) " +
                         "values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(sql);

                activeconn.NewParameter("Insert", "prosjekt_k", "varchar2",30);
                activeconn.NewParameter("Insert", "indeks", "int",0);
                activeconn.NewParameter("Insert", "aar", "varchar2",4);
                activeconn.NewParameter("Insert", "periode", "varchar2",2);
                activeconn.NewParameter("Insert", "maaned", "varchar2",2);
                activeconn.NewParameter("Insert", "rev", "int",0);
                activeconn.NewParameter("Insert", "konto", "varchar2",30);
                activeconn.NewParameter("Insert", "kostnadssted", "varchar2",30);
                activeconn.NewParameter("Insert", "firma_k", "varchar2",30);
                activeconn.NewParameter("Insert", "person_k", "varchar2",10);
                activeconn.NewParameter("Insert", "bsum", "double",0);
            }
            catch (System.Exception ex)
            {
            }
        }

        public void Set_t204prosj_budsjett_UpdateCommand()
        {
            try
            {
                // Eleven set markers followed by two key markers for the where clause.
                string sql = "Update t204prosj_budsjett " +
                  "set prosjekt_k = ?, indeks = ?, aar = ?, periode = ?, maaned = ?, rev = ?, konto = ?, kostnadssted = ?, firma_k = ?, person_k = ?, bsum = ? " +
                  "where prosjekt_k = ? and indeks = ?";

                activeconn.NewUpdateCommand(sql);

                // The key columns come first in the set list, so their parameters are added first,
                // followed by the nine plain values in the same order.
                activeconn.NewParameterNew("Update", "prosjekt_k", "varchar2",30);
                activeconn.NewParameterNew("Update", "indeks", "int",0);
                activeconn.NewParameter("Update", "aar", "varchar2",4);
                activeconn.NewParameter("Update", "periode", "varchar2",2);
                activeconn.NewParameter("Update", "maaned", "varchar2",2);
                activeconn.NewParameter("Update", "rev", "int",0);
                activeconn.NewParameter("Update", "konto", "varchar2",30);
                activeconn.NewParameter("Update", "kostnadssted", "varchar2",30);
                activeconn.NewParameter("Update", "firma_k", "varchar2",30);
                activeconn.NewParameter("Update", "person_k", "varchar2",10);
                activeconn.NewParameter("Update", "bsum", "double",0);

                // Project and indeks as original values find the row even when the edit changed
                // them.
                activeconn.NewParameterOld("Update", "prosjekt_k", "varchar2",30);
                activeconn.NewParameterOld("Update", "indeks", "int",0);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Registers the budget delete command and applies it through the connection. A missing
        /// budget table gives "OK".
        /// </summary>
        internal string Save_t204prosj_budsjett_delete(ref DataSet ds)
        {
            string returnstring = "OK";
            try
            {
                DataTable table = ds.Tables["t204prosj_budsjett"];
                if (table != null)
                {
                    Set_t204prosj_budsjett_DeleteCommand();
                    returnstring = activeconn.DeleteFromTable(table);
                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;

        }//Save_t204prosj_budsjett_delete


        /// <summary>
        /// Commits modified budget rows after filling the yearly period default, then runs the
        /// update and returns its text or an error.
        /// </summary>
        internal string Save_t204prosj_budsjett_update(ref DataSet ds)
        {

            string returnstring = "OK";
            try
            {
                DataTable table = ds.Tables["t204prosj_budsjett"];
                if (table != null)
                {
                    DataRow dr;
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        dr = table.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            // Same default as on insert: with period type "Aar" an empty periode
                            // is set to 1 so an edited yearly line keeps a period.
                            if (dr["periode"].ToString().Length == 0 & cStartData.GetJTParameter("OKOPeriodType") == "Aar")
                            {
                                // When the table was built by t204prosj_budsjett_DataSet, periode
                                // is a string column and the value is stored as "1".
                                dr["periode"] = 1;
                            }
                            dr.EndEdit();
                        }
                    }

                    Set_t204prosj_budsjett_UpdateCommand();
                    // The update command is set after the defaults so the connection writes the
                    // filled-in period.
                    returnstring = activeconn.UpdateTable(table);

                    if (returnstring != "OK")
                    {
                        throw new DatabaseException(returnstring);
                    }

                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;

        }//Save_t204prosj_budsjett_update


        /// <summary>
        /// Fills defaults and a project-wide running indeks on each added budget row before
        /// inserting.
        /// </summary>
        internal string Save_t204prosj_budsjett_insert(ref DataSet ds)
        {
            string returnstring = "OK";
            // -1 means the stored maximum has not yet been read in this call. After the first
            // added row it holds the last index assigned.
            int i_indeks = -1;
            try
            {
                DataTable table = ds.Tables["t204prosj_budsjett"];
                if (table != null)
                {
                    DataRow dr;
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        dr = table.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            // When the period type parameter is "Aar" an empty periode becomes 1,
                            // so a yearly budget line always has a period before the revision
                            // lookup below needs it.
                            if (dr["periode"].ToString().Length == 0 & cStartData.GetJTParameter("OKOPeriodType") == "Aar")
                            {
                                dr["periode"] = 1;
                            }
                            // Year and period are read after the default is applied, so the
                            // revision check below sees a period of 1 for yearly lines.
                            String s_aar = dr["aar"].ToString();
                            String akt_periode = dr["periode"].ToString();

                            // Like the diary, budget rows take their project key from row 0 of
                            // t112dok_prosjekt, which must exist in this DataSet before saving.
                            String s_proj = ds.Tables["t112dok_prosjekt"].Rows[0]["prosj_ref"].ToString();
                            // Any project key already on the row is overwritten with the one from
                            // t112dok_prosjekt.
                            dr["prosjekt_k"] = s_proj;
                            // New budget rows always belong to the internal company.
                            dr["firma_k"] = "INTERN";
                            // For this customer ID the month is forced to 0 on every new budget
                            // row, as the original comment below explains.
                            if (cStartData.CustomerID == "2001")
                            {
                                //Denne kunden har posten som er "summen", og den skal ikke ha måned
                                dr["maaned"] = 0;
                            }
                            // A revision is looked up only when both year and period are filled;
                            // otherwise rev is left as the user set it.
                            if (s_aar.Length > 0 && akt_periode.Length > 0)
                            {
                                // The revision from GetValidBudgetRevision for this year and
                                // period replaces any rev the row held.
                                int i_rev = cFunctions.GetValidBudgetRevision(activeconn, s_aar, akt_periode);
                                dr["rev"] = i_rev;
                            }

                            // i_indeks starts at -1 only as a "not yet read" marker; after the
                            // first row it always holds the last index handed out in this call.
                            if (i_indeks == -1)
                            {
                                // The first added row seeds i_indeks from the highest indeks
                                // already stored for this project (0 when none), so later added
                                // rows continue from there without another query; e.g. stored max
                                // 7 and three new rows give 8, 9 and 10. The project key is quoted
                                // with doubled single quotes because it is concatenated into the
                                // SQL text rather than bound.
                                returnstring = activeconn.GetInteger("select " + isyDBC.isyNvl("max(indeks)", "0") + " from t204prosj_budsjett where prosjekt_k = '" + s_proj.Replace("'", "''") + "'", ref i_indeks);
                                // A failed read stops the save before any row is inserted, and its
                                // text is returned through the catch.
                                if (returnstring != "OK")
                                {
                                    throw new DatabaseException(returnstring);
                                }
                            }
                            i_indeks = i_indeks + 1;
                            // Each added row gets the next number, so indeks stays unique within
                            // the project as long as no other save runs at the same time.
                            dr["indeks"] = i_indeks;
                            dr.EndEdit();
                        }
                    }
                    // The insert command is built only after every added row has its key, revision
                    // and defaults.
                    Set_t204prosj_budsjett_InsertCommand();
                    returnstring = activeconn.InsertIntoTable(table);
                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;

        }//Save_t204prosj_budsjett_insert


        /// <summary>
        /// The insert writes dr["indeks"], so the table has an indeks column.
        /// </summary>
        public void t204prosj_budsjett_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable table = new DataTable("t204prosj_budsjett");
                table.Columns.Add(new DataColumn("prosjekt_k", typeof(string)));
                table.Columns.Add(new DataColumn("indeks", typeof(int)));
                table.Columns.Add(new DataColumn("aar", typeof(string)));
                table.Columns.Add(new DataColumn("periode", typeof(string)));
                table.Columns.Add(new DataColumn("maaned", typeof(string)));
                table.Columns.Add(new DataColumn("rev", typeof(int)));
                table.Columns.Add(new DataColumn("konto", typeof(string)));
                table.Columns.Add(new DataColumn("kostnadssted", typeof(string)));
                table.Columns.Add(new DataColumn("firma_k", typeof(string)));
                table.Columns.Add(new DataColumn("person_k", typeof(string)));
                // bsum is typed double, matching the double parameter of the insert and update.
                table.Columns.Add(new DataColumn("bsum", typeof(double)));
                ds_object.Tables.Add(table);
            }
            catch (System.Exception ex)
            {
            }
        }



        #endregion


        /// <summary>
        /// Returns the stored select text for t227person_kurs unchanged.
        /// </summary>
        public string Select_t227person_kurs
        {
            get
            {
                return sel_t227person_kurs;
            }
        }



        #region Table t227person_kurs ******************************************************************

        /// <summary>
        /// A course record is keyed by company, person, course and category; all four use their
        /// original values.
        /// </summary>
        public void Set_t227person_kurs_DeleteCommand()
        {
            try
            {
                // Four key markers: firma_k, person_k, kurs_k, then kategori, matching the
                // parameter order below.
                string sql = "Delete from t227person_kurs where " +
                            "firma_k = ? and person_k = ? and kurs_k = ? and kategori = ?";
                activeconn.NewDeleteCommand(sql);

                activeconn.NewParameterOld("Delete", "firma_k", "varchar2",30);
                activeconn.NewParameterOld("Delete", "person_k", "varchar2",10);
                activeconn.NewParameterOld("Delete", "kurs_k", "varchar2",30);
                activeconn.NewParameterOld("Delete", "kategori", "varchar2",10);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds the five-column course insert. The parameters follow the column list, with
        /// kurs_dato bound as a date.
        /// </summary>
        public void Set_t227person_kurs_InsertCommand()
        {
            try
            {
                string sql = "Insert into t227person_kurs (firma_k, person_k, kurs_k, kategori, kurs_dato) " +
                         "values (?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(sql);

                activeconn.NewParameter("Insert", "firma_k", "varchar2",30);
                activeconn.NewParameter("Insert", "person_k", "varchar2",10);
                activeconn.NewParameter("Insert", "kurs_k", "varchar2",30);
                activeconn.NewParameter("Insert", "kategori", "varchar2",10);
                activeconn.NewParameter("Insert", "kurs_dato", "date",70);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds the course update: four key columns plus kurs_dato in the set list, then the same
        /// four keys as original values in the where clause.
        /// </summary>
        public void Set_t227person_kurs_UpdateCommand()
        {
            try
            {
                string sql = "Update t227person_kurs " +
                  "set firma_k = ?, person_k = ?, kurs_k = ?, kategori = ?, kurs_dato = ? " +
                  "where firma_k = ? and person_k = ? and kurs_k = ? and kategori = ?";

                activeconn.NewUpdateCommand(sql);

                activeconn.NewParameterNew("Update", "firma_k", "varchar2",30);
                activeconn.NewParameterNew("Update", "person_k", "varchar2",10);
                activeconn.NewParameterNew("Update", "kurs_k", "varchar2",30);
                activeconn.NewParameterNew("Update", "kategori", "varchar2",10);
                // kurs_dato is the only non-key column, so it alone uses NewParameter.
                activeconn.NewParameter("Update", "kurs_dato", "date",70);

                activeconn.NewParameterOld("Update", "firma_k", "varchar2",30);
                activeconn.NewParameterOld("Update", "person_k", "varchar2",10);
                activeconn.NewParameterOld("Update", "kurs_k", "varchar2",30);
                activeconn.NewParameterOld("Update", "kategori", "varchar2",10);
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Registers the course delete command and applies it through the connection. Without the
        /// table the result is "OK".
        /// </summary>
        internal string Save_t227person_kurs_delete(ref DataSet ds)
        {
            string returnstring = "OK";
            try
            {
                DataTable table = ds.Tables["t227person_kurs"];
                if (table != null)
                {
                    Set_t227person_kurs_DeleteCommand();
                    returnstring = activeconn.DeleteFromTable(table);
                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;

        }//Save_t227person_kurs_delete


        /// <summary>
        /// Commits modified course rows, runs the update, and returns "OK" or the error text.
        /// </summary>
        internal string Save_t227person_kurs_update(ref DataSet ds)
        {

            string returnstring = "OK";
            try
            {
                DataTable table = ds.Tables["t227person_kurs"];
                if (table != null)
                {
                    DataRow dr;
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        dr = table.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr.EndEdit();
                        }
                    }

                    Set_t227person_kurs_UpdateCommand();
                    returnstring = activeconn.UpdateTable(table);

                    if (returnstring != "OK")
                    {
                        throw new DatabaseException(returnstring);
                    }

                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;

        }//Save_t227person_kurs_update


        /// <summary>
        /// New course rows are always saved under the internal company, whatever the form held.
        /// </summary>
        internal string Save_t227person_kurs_insert(ref DataSet ds)
        {

            string returnstring = "OK";
            try
            {
                // A missing course table returns "OK" without building the insert command.
                DataTable table = ds.Tables["t227person_kurs"];
                if (table != null)
                {
                    DataRow dr;
                    for (int i = 0; i < table.Rows.Count; i++)
                    {
                        dr = table.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            dr["firma_k"] = "INTERN";
                            dr.EndEdit();
                        }
                    }

                    Set_t227person_kurs_InsertCommand();
                    returnstring = activeconn.InsertIntoTable(table);
                }
            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;
        }//Save_t227person_kurs_insert


        /// <summary>
        /// Adds an empty t227person_kurs table. kurs_dato is typed DateTime and the other four
        /// columns are strings.
        /// </summary>
        public void t227person_kurs_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable table = new DataTable("t227person_kurs");
                table.Columns.Add(new DataColumn("firma_k", typeof(string)));
                table.Columns.Add(new DataColumn("person_k", typeof(string)));
                table.Columns.Add(new DataColumn("kurs_k", typeof(string)));
                table.Columns.Add(new DataColumn("kategori", typeof(string)));
                table.Columns.Add(new DataColumn("kurs_dato", typeof(DateTime)));
                ds_object.Tables.Add(table);
            }
            catch (System.Exception ex)
            {
            }
        }


        /// <summary>
        /// Only adds an empty row, creating the table when needed; the extra parameters are not
        /// read here.
        /// </summary>
        public string InsertNewRow_t227person_kurs(ref DataSet ds, string s_obj, string s_cat, string s_var, string s_rescode, string s_restype, string s_tablename)
        {
            string returnstring = "OK";
            try
            {
                // Builds the course table on first use so the new row has somewhere to go.
                if (ds.Tables["t227person_kurs"] == null)
                {
                    t227person_kurs_DataSet(ref ds);
                }
                // The new row gets no values at all, not even firma_k. Save_t227person_kurs_insert
                // sets the company when the row is saved.
                DataRow newrow = ds.Tables["t227person_kurs"].NewRow();
                ds.Tables["t227person_kurs"].Rows.Add(newrow);

            }
            catch (DatabaseException databaseexception)
            {
                returnstring = databaseexception.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                returnstring = ex.Message;
            }
            return returnstring;
        }

        #endregion




/// <summary>
/// Returns the stored select text for t257malepkt_i_kurve unchanged.
/// </summary>
public string Select_t257malepkt_i_kurve
{
  get
  {
      return sel_t257malepkt_i_kurve;
  }
}


#region Table t257malepkt_i_kurve ******************************************************************

/// <summary>
/// Unlike the other table builders this one has no try block, so a duplicate table name throws to
/// the caller.
/// </summary>
public void t257malepkt_i_kurve_DataSet(ref DataSet ds_object)
{
    // The id columns are typed int here, unlike the string-typed access and recipient tables.
    DataTable table = new DataTable("t257malepkt_i_kurve");
    table.Columns.Add(new DataColumn("objectid", typeof(int)));
    table.Columns.Add(new DataColumn("kurve_objectid", typeof(int)));
    table.Columns.Add(new DataColumn("serienr", typeof(int)));
    table.Columns.Add(new DataColumn("serienavn", typeof(string)));
    table.Columns.Add(new DataColumn("tilst_objectid", typeof(int)));
    table.Columns.Add(new DataColumn("akse", typeof(string)));
    table.Columns.Add(new DataColumn("markerkind", typeof(string)));
    ds_object.Tables.Add(table);
}

/// <summary>
/// Builds the seven-column insert for t257malepkt_i_kurve, with parameters in column-list order
/// because the markers are positional.
/// </summary>
public void Set_t257malepkt_i_kurve_InsertCommand()
{
    // Exceptions while the command is built are caught and dropped, so this method never throws.
    try
    {
        string sql = "Insert into t257malepkt_i_kurve (objectid, kurve_objectid, serienr, serienavn, tilst_objectid, akse, markerkind) " +
                 "values (?, ?, ?, ?, ?, ?, ?)";
        activeconn.NewInsertCommand(sql);

        activeconn.NewParameter("Insert", "objectid", "int",0);
        activeconn.NewParameter("Insert", "kurve_objectid", "int",0);
        activeconn.NewParameter("Insert", "serienr", "int",0);
        activeconn.NewParameter("Insert", "serienavn", "varchar2",255);
        activeconn.NewParameter("Insert", "tilst_objectid", "int",0);
        activeconn.NewParameter("Insert", "akse", "varchar2",60);
        activeconn.NewParameter("Insert", "markerkind", "varchar2",2);
    }
    catch (System.Exception ex)
    {
    }
}
#endregion




    }
}
