/*
 * Persists edits made in DataSet tables for t136tekn_type, the t122bruk_o, t122bruk_a and
 * t122bruk_r tables, objrelasjoner and objekt_rel to the database through the shared activeconn
 * connection, and keeps dependent rows in t137uts_tekn and objrelasjoner in step. For each table,
 * a Set_*Command method registers a parameterized SQL statement and its parameters on activeconn.
 * A Save_*_delete, _update or _insert method prepares the table's rows, calls the matching Set
 * method, and then hands the table to activeconn.DeleteFromTable, UpdateTable or InsertIntoTable,
 * so the Set call must come directly before that hand-off. *_DataSet methods build empty
 * DataTables with the column layout the commands expect, and InsertNewRow_* methods add blank or
 * prefilled rows to them. Save and insert-row methods return "OK" or an error message instead of
 * throwing. A few helpers bypass the DataSet and write objrelasjoner rows directly with SQL built
 * from checked integers inside a transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using JTDBConn;
using JTLib;
using norlalixJTlibClient;

namespace WELDEBEX
{
    public partial class cRelTables : IDisposable
    {
        /// <summary>
        /// Deletes the t136tekn_type rows marked Deleted in ds, then removes the matching
        /// t137uts_tekn links for every equipment object that has the deleted row's kategori and
        /// utstyr_k. Returns "OK" or the message of the first failure of the main delete; a DataSet
        /// without t136tekn_type does nothing and returns "OK".
        /// </summary>
        internal string Save_t136tekn_type_delete(ref DataSet ds) {
            string s_OKBA = "OK";
            try
            {
                DataTable drt = ds.Tables["t136tekn_type"];
                if (drt != null)
                {
                    // Keys of deleted rows, gathered before DeleteFromTable runs so the
                    // t137uts_tekn cleanup still knows which kategori, utstyr_k and tek_nr to
                    // remove.
                    List<insrowtype> tek_nr_list = new List<insrowtype>();
                    foreach (DataRow dr in drt.Rows)
                    {
                        // Only rows in Deleted state are collected; Added, Modified and Unchanged
                        // rows are not touched here.
                        if (dr.RowState == DataRowState.Deleted)
                        {
                            // Må sletteksisterende verdier på samme måte som ved legge til verdier
                            insrowtype strkey = default(insrowtype);
                            // A Deleted row only exposes its Original version; reading the current
                            // version of these columns would throw
                            // DeletedRowInaccessibleException, so every value here is read with
                            // DataRowVersion.Original.
                            strkey.kategori = dr["kategori", DataRowVersion.Original].ToString();
                            strkey.utstyr_k = dr["utstyr_k", DataRowVersion.Original].ToString();
                            // An empty or DBNull value becomes 0, because DBNull.ToString() is
                            // empty; otherwise the value is converted, e.g. "3" gives 3. A
                            // non-numeric text throws and ends in the generic catch, whose message
                            // is returned.
                            strkey.sortering = dr["sortering", DataRowVersion.Original].ToString().Length > 0 ? Convert.ToInt32(dr["sortering", DataRowVersion.Original]) : 0;
                            strkey.tek_nr = dr["tek_nr", DataRowVersion.Original].ToString().Length > 0 ? Convert.ToInt32(dr["tek_nr", DataRowVersion.Original]) : 0;
                            tek_nr_list.Add(strkey);
                        }
                    }
                    //Hent opp delete kommandoen
                    this.Set_t136tekn_type_DeleteCommand();
                    // Set_t136tekn_type_DeleteCommand registers the delete statement on activeconn
                    // just before DeleteFromTable uses it. Any status other than "OK" becomes a
                    // cDBException, which skips the t137uts_tekn cleanup and is returned through
                    // the catch.
                    s_OKBA = activeconn.DeleteFromTable(ref drt);
                    if (s_OKBA != "OK")
                    {
                        throw new cDBException(s_OKBA);
                    }

                    // Slett utstyrsreferanser
                    try
                    {
                        // The cleanup runs only after the main delete succeeded. Any exception in
                        // it is caught and ignored, so a failure here leaves the result "OK".
                        if (tek_nr_list != null && tek_nr_list.Count > 0)
                        {
                            foreach (insrowtype strkey in tek_nr_list)
                            {
                                // Two statements per key are needed because objects live either in
                                // t243individ (id column objectid) or in utstyr (id column objid).
                                // Each statement removes the t137uts_tekn rows with this tek_nr
                                // whose objid is among that source's objects with the same
                                // kategori and utstyr_k. Text values pass through QuoteSqlText so
                                // an embedded apostrophe stays inside the literal; tek_nr is an
                                // int.
                                JTLib.HelpClasses.RunDeleteCommand("delete from t137uts_tekn where objid in (select objectid from t243individ where kategori = '" + QuoteSqlText(strkey.kategori) + "' and utstyr_k = '" + QuoteSqlText(strkey.utstyr_k) + "') and tek_nr = " + strkey.tek_nr);
                                JTLib.HelpClasses.RunDeleteCommand("delete from t137uts_tekn where objid in (select objid from utstyr where kategori = '" + QuoteSqlText(strkey.kategori) + "' and utstyr_k = '" + QuoteSqlText(strkey.utstyr_k) + "') and tek_nr = " + strkey.tek_nr);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (cDBException exp) {
                // The database message travels in JTMessage and is returned rather than rethrown,
                // so callers must test the returned string for "OK".
                s_OKBA = exp.JTMessage;
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
            }
            finally {
            }
            return s_OKBA;
        }

        /// <summary>
        /// Writes modified t136tekn_type rows through the update command registered by
        /// Set_t136tekn_type_UpdateCommand. EndEdit is called on each Modified row first, so any
        /// edit still open on a row is committed to its current version before UpdateTable reads
        /// it. Returns "OK" or the failure message; a missing table returns "OK".
        /// </summary>
        internal string Save_t136tekn_type_update(ref DataSet ds) {
            string s_OKBA = "OK";
            try
            {
                DataTable drt = ds.Tables["t136tekn_type"];
                if (drt != null)
                {
                    DataRow dr;
                    for (int i = 0; i < drt.Rows.Count; i++)
                    {
                        dr = drt.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr.EndEdit();
                        }
                    }
                    //Hent opp update kommandoen
                    this.Set_t136tekn_type_UpdateCommand();
                    s_OKBA = activeconn.UpdateTable(ref drt);
                    if (s_OKBA != "OK")
                    {
                        throw new cDBException(s_OKBA);
                    }
                }
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
            }
            finally {
            }
            return s_OKBA;
        }
        
        /// <summary>
        /// Inserts the Added rows of t136tekn_type, giving each a new tek_nr and a kategori derived
        /// from s_category. It then links each new tek_nr to every t243individ and utstyr object
        /// with the same kategori and utstyr_k by inserting t137uts_tekn rows. Returns "OK" or the
        /// message of the first failure; failures of the link inserts are ignored.
        /// </summary>
        internal string Save_t136tekn_type_insert(ref DataSet ds, string s_category) {
            string s_OKBA = "OK";
            try
            {
                DataTable drt = ds.Tables["t136tekn_type"];
                if (drt != null)
                {
                    DataRow dr;
                    // -1 marks that no tek_nr has been fetched yet during this call.
                    int i_tek_nr = -1;
                    List<insrowtype> tek_nr_list = new List<insrowtype>();
                    for (int i=0; i < drt.Rows.Count; i++)
                    {
                        dr = drt.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            // Finner neste tek_nr, setter tek_nr i nye linjer og lagrer for hver utstyr_k
                            if (i_tek_nr == -1)
                            {
                                // Only the first Added row asks the database via
                                // cFunctions.GetNextTek_nr, using that row's utstyr_k. Later Added
                                // rows get consecutive numbers whatever their utstyr_k. Example:
                                // if GetNextTek_nr returns 12, three Added rows get 12, 13 and 14
                                // in table order.
                                i_tek_nr = cFunctions.GetNextTek_nr(this.activeconn, dr["utstyr_k"].ToString());
                            }
                            else
                            {
                                i_tek_nr++;
                            }
                            dr["tek_nr"] = i_tek_nr;
                            // Maps s_category to the kategori stored on the row and used for the
                            // t137uts_tekn links. KODE_UTYPH gives R, KODE_UTYPM gives C,
                            // KODE_UTYPF gives U, KODE_UTYPK gives K and KODE_UTYPP gives UTEOBJ.
                            // Any other value, including null, gives X. Any kategori already on
                            // the row is overwritten.
                            string s_Kat = "X";
                            if (s_category == "KODE_UTYPH")
                            {
                                s_Kat = "R";
                            }
                            else if (s_category == "KODE_UTYPM")
                            {
                                s_Kat = "C";
                            }
                            else if (s_category == "KODE_UTYPF")
                            {
                                s_Kat = "U";
                            }
                            else if (s_category == "KODE_UTYPK")
                            {
                                s_Kat = "K";
                            }
                            else if (s_category == "KODE_UTYPP")
                            {
                                s_Kat = "UTEOBJ";
                            }
                            dr["kategori"] = s_Kat;
                            insrowtype strkey = default(insrowtype);
                            strkey.kategori = s_Kat;
                            strkey.utstyr_k = dr["utstyr_k"].ToString();
                            strkey.sortering = dr["sortering"].ToString().Length > 0 ? Convert.ToInt32(dr["sortering"]) : 0;
                            // tek_nr was just set from i_tek_nr, so this reads back that same
                            // number; an empty or DBNull sortering becomes 0.
                            strkey.tek_nr = dr["tek_nr"].ToString().Length > 0 ? Convert.ToInt32(dr["tek_nr"]) : 0;
                            tek_nr_list.Add(strkey);
                            dr.EndEdit();
                        }
                    }
                    //Hent opp insert kommandoen
                    this.Set_t136tekn_type_InsertCommand();
                    // The insert command is registered after the loop has filled tek_nr and
                    // kategori and before InsertIntoTable. A non-"OK" status skips the link
                    // inserts below and is returned.
                    s_OKBA = activeconn.InsertIntoTable(ref drt);
                    if (s_OKBA != "OK")
                    {
                        throw new cDBException(s_OKBA);
                    }

                    // Sett opp utstyrsreferanser
                    try
                    {
                        // Runs only after the t136tekn_type insert succeeded. Exceptions from the
                        // link inserts are caught and ignored, so the method still returns "OK".
                        if (tek_nr_list != null && tek_nr_list.Count > 0)
                        {
                            foreach (insrowtype strkey in tek_nr_list)
                            {
                                // INSERT ... SELECT creates one t137uts_tekn row per matching
                                // object, carrying the new tek_nr and the row's sortering.
                                // Example: tek_nr 12, sortering 3, kategori R and two matching
                                // t243individ objects give two rows (objid, 12, 3). The second
                                // statement does the same for objects in utstyr, whose id column
                                // is objid rather than objectid.
                                JTLib.HelpClasses.RunInsertCommand("insert into t137uts_tekn (objid, tek_nr, sortering) (select objectid, " + strkey.tek_nr.ToString() + ", " + strkey.sortering + " from t243individ where kategori = '" + QuoteSqlText(strkey.kategori) + "' and utstyr_k = '" + QuoteSqlText(strkey.utstyr_k) + "')");
                                JTLib.HelpClasses.RunInsertCommand("insert into t137uts_tekn (objid, tek_nr, sortering) (select objid, " + strkey.tek_nr.ToString() + ", " + strkey.sortering + " from utstyr where kategori = '" + QuoteSqlText(strkey.kategori) + "' and utstyr_k = '" + QuoteSqlText(strkey.utstyr_k) + "')");
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
            }
            finally {
            }
            return s_OKBA;
        }

        /// <summary>
        /// Doubles each single quote so the text can sit inside a quoted SQL literal, e.g. O'Hara
        /// becomes O''Hara. null is returned as null, which string concatenation then treats as an
        /// empty string.
        /// </summary>
        private static string QuoteSqlText(string s_value) {
            return s_value == null ? s_value : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Returns s_value only if it parses as a 64-bit integer, reformatted by long.ToString,
        /// e.g. " 42" gives "42" and "+7" gives "7". Anything else, including null, empty text or a
        /// value beyond the long range, throws FormatException carrying the input. Callers use it
        /// so that only a plain integer reaches their concatenated SQL.
        /// </summary>
        private static string CheckSqlNumber(string s_value) {
            long l_value;
            if (!long.TryParse(s_value, out l_value)) {
                throw new FormatException(s_value);
            }
            return l_value.ToString();
        }

        #region t122bruk_o
        /// <summary>
        /// Returns the sel_t122bruk_o field unchanged; there is no setter.
        /// </summary>
        public string Select_t122bruk_o
        {
            get { return sel_t122bruk_o; }
        }

        /// <summary>
        /// Registers the parameterized delete for t122bruk_o on activeconn; a row is identified by
        /// brukerid, omrade_k and kategori together. Exceptions during registration are caught and
        /// not reported to the caller.
        /// </summary>
        public void Set_t122bruk_o_DeleteCommand() {
            try {
                //Definerer og henter opp kommandoen som kan benyttes til å slette i denne tabellen....
                string s_DeleteCommand = "Delete from t122bruk_o where brukerid = ? and omrade_k = ? and kategori = ?";
                activeconn.NewDeleteCommand(s_DeleteCommand);

                // Må settes i den samme rekkefølgen som den kommer i i SQL-setningen
                activeconn.NewParameterOld("Delete", "brukerid", "varchar2", 10);
                // All three keys use NewParameterOld, the same variant the update command uses for
                // its where-clause keys, in placeholder order brukerid, omrade_k, kategori.
                activeconn.NewParameterOld("Delete", "omrade_k", "varchar2", 30);
                activeconn.NewParameterOld("Delete", "kategori", "varchar2", 3);
            }
            catch (Exception) {
            }
        }
        #region Insert, update

        /// <summary>
        /// Registers the six-column insert for t122bruk_o. Parameters follow the column-list order,
        /// with nivaa and objid typed int and a size of 0.
        /// </summary>
        private void Set_t122bruk_o_InsertCommand() {
            try
            {
                //Definerer og henter opp kommandoen som kan benyttes til å sette inn i denne tabellen....
                string s_InsertCommand = "Insert into t122bruk_o (brukerid, omrade_k, rettighet, nivaa, kategori, objid) values (?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_InsertCommand);

                // Må settes i den samme rekkefølgen som den kommer i i SQL-setningen
                activeconn.NewParameter("Insert", "brukerid", "varchar2", 10);
                activeconn.NewParameter("Insert", "omrade_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "rettighet", "varchar2", 5);
                activeconn.NewParameter("Insert", "nivaa", "int", 0);
                activeconn.NewParameter("Insert", "kategori", "varchar2", 3);
                activeconn.NewParameter("Insert", "objid", "int", 0);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Registers the update for t122bruk_o. The placeholders are the five set-clause values
        /// followed by the three where-clause keys, so eight parameters are registered in that
        /// order. brukerid, omrade_k and kategori go through NewParameterNew, rettighet and nivaa
        /// through NewParameter, and then the three keys again through NewParameterOld. objid is
        /// neither set nor matched by this statement.
        /// </summary>
        private void Set_t122bruk_o_UpdateCommand() {
            try
            {
                //Definerer og henter opp kommandoen som kan benyttes til å oppdatere i denne tabellen....
                string s_UpdateCommand = "Update t122bruk_o "
                                 + " set brukerid = ?, omrade_k = ?, rettighet = ?, nivaa = ?, kategori = ?"
                                 + " where brukerid = ? and omrade_k = ? and kategori = ?";
                activeconn.NewUpdateCommand(s_UpdateCommand);

                // Må settes i den samme rekkefølgen som den kommer i i SQL-setningen
                activeconn.NewParameterNew("Update", "brukerid", "varchar2", 10);
                activeconn.NewParameterNew("Update", "omrade_k", "varchar2", 30);
                activeconn.NewParameter("Update", "rettighet", "varchar2", 5);
                activeconn.NewParameter("Update", "nivaa", "int", 0);
                activeconn.NewParameterNew("Update", "kategori", "varchar2", 3);

                activeconn.NewParameterOld("Update", "brukerid", "varchar2", 10);
                activeconn.NewParameterOld("Update", "omrade_k", "varchar2", 30);
                activeconn.NewParameterOld("Update", "kategori", "varchar2", 3);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Adds to ds_object an empty DataTable named s_tablename with the six columns the
        /// t122bruk_o commands use; nivaa and objid are int columns and the rest are strings. The
        /// table name is a parameter, so other names such as t122bruk_o_adm get the same layout. If
        /// adding the table throws, for example because a table of that name already exists, the
        /// exception is discarded and ds_object is left as it was.
        /// </summary>
        internal void t122bruk_o_DataSet(ref DataSet ds_object, string s_tablename) {
            try {
                System.Data.DataTable drt_orgutstrth = new System.Data.DataTable(s_tablename);
                drt_orgutstrth.Columns.Add(new System.Data.DataColumn("brukerid", typeof(string)));
                drt_orgutstrth.Columns.Add(new System.Data.DataColumn("omrade_k", typeof(string)));
                drt_orgutstrth.Columns.Add(new System.Data.DataColumn("rettighet", typeof(string)));
                drt_orgutstrth.Columns.Add(new System.Data.DataColumn("nivaa", typeof(int)));
                drt_orgutstrth.Columns.Add(new System.Data.DataColumn("kategori", typeof(string)));
                drt_orgutstrth.Columns.Add(new System.Data.DataColumn("objid", typeof(int)));
                ds_object.Tables.Add(drt_orgutstrth);
            }
            catch (Exception) {
            }
        }
        /// <summary>
        /// Appends one row to table s_table, first creating the table with the t122bruk_o layout if
        /// ds lacks it. With a lovNode, the row gets objid and omrade_k from NodeCode, nivaa from
        /// NodeLevel, and a kategori from the table name. With a null lovNode, the row is added
        /// empty. Returns "OK" or the message of the exception that stopped it, in which case no
        /// row is added.
        /// </summary>
        internal string InsertNewRow_t122bruk_o(ref DataSet ds, cNodeType lovNode, string s_table) {
            String s_OKBA = "OK";
            try {
                if (ds.Tables[s_table] == null) {
                    this.t122bruk_o_DataSet(ref ds, s_table);
                }

                DataRow dr = ds.Tables[s_table].NewRow();
                if (lovNode != null)
                {
                    dr["objid"] = lovNode.NodeCode;
                    dr["nivaa"] = lovNode.NodeLevel;
                    // A NodeLevel of -99 gives omrade_k the SQL wildcard "%". Every other level
                    // copies NodeCode, so objid and omrade_k then hold the same code.
                    if (lovNode.NodeLevel == -99)
                    {
                        // Visning av private strukturer og regler, i dette tilfellet vises alle strukturer og områder
                        // Sett omrade_k til %
                        dr["omrade_k"] = "%";
                    }
                    else 
                    {
                        dr["omrade_k"] = lovNode.NodeCode;
                    }
                    // kategori follows the table name: t122bruk_o gives U, t122bruk_o_adm gives
                    // ADM and t122bruk_o_bok gives D. Any other name leaves kategori unset.
                    if (s_table == "t122bruk_o")
                    {
                        dr["kategori"] = "U";
                    }
                    else if (s_table == "t122bruk_o_adm")
                    {
                        dr["kategori"] = "ADM";
                    }
                    else if (s_table == "t122bruk_o_bok")
                    {
                        dr["kategori"] = "D";
                    }
                }
                ds.Tables[s_table].Rows.Add(dr);
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
            }
            return s_OKBA;
        }
        /// <summary>
        /// Sends the Deleted rows of s_table through the t122bruk_o delete command. Because the
        /// table name is a parameter, differently named tables with this layout share the command.
        /// Returns "OK" or the failure message, and "OK" when the table is absent.
        /// </summary>
        internal string Save_t122bruk_o_delete(ref DataSet ds, string s_table) {
            string s_OKBA = "OK";
            try
            {
                DataTable drt = ds.Tables[s_table];
                if (drt != null)
                {
                    //Hent opp delete kommandoen
                    this.Set_t122bruk_o_DeleteCommand();
                    s_OKBA = activeconn.DeleteFromTable(ref drt);
                    if (s_OKBA != "OK")
                    {
                        throw new cDBException(s_OKBA);
                    }
                }
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
            }
            finally {
            }
            return s_OKBA;
        }
        /// <summary>
        /// Same flow as the delete, but for Modified rows: EndEdit on each one, then the t122bruk_o
        /// update command and UpdateTable. Setting drt to null at the end only clears the local
        /// reference; the table stays in ds.
        /// </summary>
        internal string Save_t122bruk_o_update(ref DataSet ds, string s_table) {
            string s_OKBA = "OK";
            try
            {
                DataTable drt = ds.Tables[s_table];
                if (drt != null)
                {
                    DataRow dr;
                    for (int i = 0; i < drt.Rows.Count; i++)
                    {
                        dr = drt.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr.EndEdit();
                        }
                    }
                    //Hent opp update kommandoen
                    this.Set_t122bruk_o_UpdateCommand();
                    s_OKBA = activeconn.UpdateTable(ref drt);
                    if (s_OKBA != "OK")
                    {
                        throw new cDBException(s_OKBA);
                    }
                    drt = null;
                }
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
            }
            finally {
            }
            return s_OKBA;
        }

        /// <summary>
        /// Fills in the Added rows of s_table before inserting them: a missing nivaa is looked up,
        /// a missing rettighet defaults to "Ingen", and brukerid is always overwritten. Any failure
        /// in this loop stops the method before InsertIntoTable, so no row of the table is inserted
        /// in that call.
        /// </summary>
        internal string Save_t122bruk_o_insert(ref DataSet ds, string s_table) {
            string s_OKBA = "OK";
            try
            {
                DataTable drt = ds.Tables[s_table];
                if (drt != null)
                {
                    DataRow dr;
                    for (int i = 0; i < drt.Rows.Count; i++)
                    {
                        dr = drt.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            // DBNull.ToString() is empty, so this test catches unset nivaa values.
                            // cCommonSQL.GetSuperEqLevel supplies a level for the row's omrade_k.
                            // A result of -100 is raised as a plain Exception, whose default
                            // message becomes the return value.
                            if (dr["nivaa"] == null || dr["nivaa"].ToString().Length == 0)
                            {
                                int i_nivaa = cCommonSQL.GetSuperEqLevel(this.activeconn, dr["omrade_k"]);
                                if (i_nivaa == -100)
                                {
                                    throw (new Exception());
                                }
                                dr["nivaa"] = i_nivaa;
                            }
                            if (dr["rettighet"] == null || dr["rettighet"].ToString().Length == 0)
                            {
                                dr["rettighet"] = "Ingen";
                            }
                            // brukerid comes from the first row of the t11bruker table in the same
                            // DataSet, so ds must contain that table with at least one row;
                            // otherwise the access throws and its message is returned. Every Added
                            // row gets that same id, whatever it held before.
                            dr["brukerid"] = ds.Tables["t11bruker"].Rows[0]["brukerid"].ToString();
                            dr.EndEdit();
                        }
                    }
                    //Hent opp insert kommandoen
                    this.Set_t122bruk_o_InsertCommand();
                    s_OKBA = activeconn.InsertIntoTable(ref drt);
                    if (s_OKBA != "OK")
                    {
                        throw new cDBException(s_OKBA);
                    }
                    drt = null;
                }
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
            }
            finally {
            }
            return s_OKBA;
        }
        #endregion
        #endregion t122bruk_o

        #region t122bruk_a
        public string Select_t122bruk_a
        {
            get { return sel_t122bruk_a; }
        }

        /// <summary>
        /// Registers the delete for t122bruk_a, where a row is identified by brukerid and
        /// jobbkat_k; both keys use NewParameterOld in placeholder order.
        /// </summary>
        public void Set_t122bruk_a_DeleteCommand() {
            try {
                //Definerer og henter opp kommandoen som kan benyttes til å slette i denne tabellen....
                string s_DeleteCommand = "Delete from t122bruk_a where brukerid = ? and jobbkat_k = ? ";
                activeconn.NewDeleteCommand(s_DeleteCommand);

                // Må settes i den samme rekkefølgen som den kommer i i SQL-setningen
                activeconn.NewParameterOld("Delete", "brukerid", "varchar2", 10);
                activeconn.NewParameterOld("Delete", "jobbkat_k", "varchar2", 10);
            }
            catch (Exception) {
            }
        }
        #region Insert, update

        /// <summary>
        /// Registers the two-column insert for t122bruk_a, with parameters in column-list order.
        /// </summary>
        private void Set_t122bruk_a_InsertCommand() {
            try {
                //Definerer og henter opp kommandoen som kan benyttes til å sette inn i denne tabellen....
                string s_InsertCommand = "Insert into t122bruk_a (brukerid, jobbkat_k) values (?, ?)";
                activeconn.NewInsertCommand(s_InsertCommand);

                // Må settes i den samme rekkefølgen som den kommer i i SQL-setningen
                activeconn.NewParameter("Insert", "brukerid", "varchar2", 10);
                activeconn.NewParameter("Insert", "jobbkat_k", "varchar2", 10);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Registers the update for t122bruk_a. The two set-clause values go through
        /// NewParameterNew, then the same two columns go through NewParameterOld as where-clause
        /// keys, matching the four placeholders in order. Because both columns are also the key, an
        /// update can change a row's brukerid or jobbkat_k.
        /// </summary>
        private void Set_t122bruk_a_UpdateCommand() {
            try {
                //Definerer og henter opp kommandoen som kan benyttes til å oppdatere i denne tabellen....
                string s_UpdateCommand = "Update t122bruk_a "
                                 + " set brukerid = ?, jobbkat_k = ?"
                                 + " where brukerid = ? and jobbkat_k = ? ";
                activeconn.NewUpdateCommand(s_UpdateCommand);

                // Må settes i den samme rekkefølgen som den kommer i i SQL-setningen
                activeconn.NewParameterNew("Update", "brukerid", "varchar2", 10);
                activeconn.NewParameterNew("Update", "jobbkat_k", "varchar2", 10);

                activeconn.NewParameterOld("Update", "brukerid", "varchar2", 10);
                activeconn.NewParameterOld("Update", "jobbkat_k", "varchar2", 10);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Creates an empty table named s_tablename with the two string columns of t122bruk_a and
        /// adds it to ds_object; exceptions such as a duplicate table name are discarded.
        /// </summary>
        internal void t122bruk_a_DataSet(ref DataSet ds_object, string s_tablename) {
            try {
                System.Data.DataTable drt_orgutstrth = new System.Data.DataTable(s_tablename);
                drt_orgutstrth.Columns.Add(new System.Data.DataColumn("brukerid", typeof(string)));
                drt_orgutstrth.Columns.Add(new System.Data.DataColumn("jobbkat_k", typeof(string)));
                ds_object.Tables.Add(drt_orgutstrth);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Appends a row with all columns empty to s_table, first creating the table when ds lacks
        /// it. brukerid is filled in later by Save_t122bruk_a_insert; jobbkat_k stays empty here.
        /// </summary>
        internal string InsertNewRow_t122bruk_a(ref DataSet ds, string s_table) {
            String s_OKBA = "OK";
            try
            {
                if (ds.Tables[s_table] == null)
                {
                    this.t122bruk_a_DataSet(ref ds, s_table);
                }

                DataRow dr = ds.Tables[s_table].NewRow();
                ds.Tables[s_table].Rows.Add(dr);
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
            }
            return s_OKBA;
        }
        /// <summary>
        /// The table name is fixed to t122bruk_a. When the table is absent, s_OKBA keeps its
        /// initial "OK", so the status check passes and "OK" is returned.
        /// </summary>
        internal string Save_t122bruk_a_delete(ref DataSet ds) {
            string s_OKBA = "OK";
            try
            {
                DataTable drt = ds.Tables["t122bruk_a"];
                if (drt != null)
                {
                    //Hent opp delete kommandoen
                    this.Set_t122bruk_a_DeleteCommand();
                    s_OKBA = activeconn.DeleteFromTable(ref drt);
                }
                if (s_OKBA != "OK")
                {
                    throw new cDBException(s_OKBA);
                }
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
            }
            finally {
            }
            return s_OKBA;
        }
        /// <summary>
        /// EndEdit on each Modified row commits any open edit before the t122bruk_a update command
        /// reads the rows; returns "OK" or the failure message.
        /// </summary>
        internal string Save_t122bruk_a_update(ref DataSet ds) {
            string s_OKBA = "OK";
            try
            {
                DataTable drt = ds.Tables["t122bruk_a"];
                if (drt != null)
                {
                    DataRow dr;
                    for (int i = 0; i < drt.Rows.Count; i++)
                    {
                        dr = drt.Rows[i];
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr.EndEdit();
                        }
                    }
                    //Hent opp update kommandoen
                    this.Set_t122bruk_a_UpdateCommand();
                    s_OKBA = activeconn.UpdateTable(ref drt);
                    if (s_OKBA != "OK")
                    {
                        throw new cDBException(s_OKBA);
                    }
                }
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
            }
            finally {
            }
            return s_OKBA;
        }

        /// <summary>
        /// Stamps every Added row with the brukerid from the first row of ds's t11bruker table, so
        /// that table must exist and hold a row. The rows are then inserted with jobbkat_k as each
        /// row already holds it.
        /// </summary>
        internal string Save_t122bruk_a_insert(ref DataSet ds) {
            string s_OKBA = "OK";
            try
            {
                DataTable drt = ds.Tables["t122bruk_a"];
                if (drt != null)
                {
                    DataRow dr;
                    for (int i = 0; i < drt.Rows.Count; i++)
                    {
                        dr = drt.Rows[i];
                        if (dr.RowState == DataRowState.Added)
                        {
                            dr["brukerid"] = ds.Tables["t11bruker"].Rows[0]["brukerid"].ToString();
                            dr.EndEdit();
                        }
                    }
                    //Hent opp insert kommandoen
                    this.Set_t122bruk_a_InsertCommand();
                    s_OKBA = activeconn.InsertIntoTable(ref drt);
                    if (s_OKBA != "OK")
                    {
                        throw new cDBException(s_OKBA);
                    }
                }
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
            }
            finally {
            }
            return s_OKBA;
        }
        #endregion
        #endregion t122bruk_a

        #region t122bruk_r
        public string Select_t122bruk_r
        {
            get { return sel_t122bruk_r; }
        }

        /// <summary>
        /// Registers the delete for t122bruk_r, keyed on brukerid, omrade_k and kategori like
        /// t122bruk_o, but with all three parameters sized 10.
        /// </summary>
        public void Set_t122bruk_r_DeleteCommand() {
            try
            {
                //Definerer og henter opp kommandoen som kan benyttes til å slette i denne tabellen....
                string s_DeleteCommand = "Delete from t122bruk_r where brukerid = ? and omrade_k = ? and kategori = ?";
                activeconn.NewDeleteCommand(s_DeleteCommand);

                // Må settes i den samme rekkefølgen som den kommer i i SQL-setningen
                activeconn.NewParameterOld("Delete", "brukerid", "varchar2", 10);
                activeconn.NewParameterOld("Delete", "omrade_k", "varchar2", 10);
                activeconn.NewParameterOld("Delete", "kategori", "varchar2", 10);
            }
            catch (Exception) {
            }
        }
        #region Insert, update

        /// <summary>
        /// Registers the five-column insert for t122bruk_r. The parameter order brukerid, omrade_k,
        /// rettighet, kategori, nivaa follows the column list, which here puts nivaa last.
        /// </summary>
        public void Set_t122bruk_r_InsertCommand() {
            try
            {
                //Definerer og henter opp kommandoen som kan benyttes til å sette inn i denne tabellen....
                string s_InsertCommand = "Insert into t122bruk_r (brukerid, omrade_k, rettighet, kategori, nivaa) values (?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_InsertCommand);

                // Må settes i den samme rekkefølgen som den kommer i i SQL-setningen
                activeconn.NewParameter("Insert", "brukerid", "varchar2", 10);
                activeconn.NewParameter("Insert", "omrade_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "rettighet", "varchar2", 5);
                activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
                activeconn.NewParameter("Insert", "nivaa", "int", 0);

            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Registers the update for t122bruk_r. Five set-clause parameters come first in column
        /// order, with the key columns through NewParameterNew and rettighet and nivaa through
        /// NewParameter. The three where-clause keys follow through NewParameterOld, eight
        /// parameters in all to match the eight placeholders.
        /// </summary>
        public void Set_t122bruk_r_UpdateCommand() {
            try
            {
                //Definerer og henter opp kommandoen som kan benyttes til å oppdatere i denne tabellen....
                string s_UpdateCommand = "Update t122bruk_r "
                                 + " set brukerid = ?, omrade_k = ?, rettighet = ?, kategori = ?, nivaa = ?"
                                 + " where brukerid = ? and omrade_k = ? and kategori = ?";
                activeconn.NewUpdateCommand(s_UpdateCommand);

                // Må settes i den samme rekkefølgen som den kommer i i SQL-setningen
                activeconn.NewParameterNew("Update", "brukerid", "varchar2", 10);
                activeconn.NewParameterNew("Update", "omrade_k", "varchar2", 10);
                activeconn.NewParameter("Update", "rettighet", "varchar2", 5);
                activeconn.NewParameterNew("Update", "kategori", "varchar2", 10);
                activeconn.NewParameter("Update", "nivaa", "int", 0);

                activeconn.NewParameterOld("Update", "brukerid", "varchar2", 10);
                activeconn.NewParameterOld("Update", "omrade_k", "varchar2", 10);
                activeconn.NewParameterOld("Update", "kategori", "varchar2", 10);

            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Builds an empty table named s_tablename with the t122bruk_r columns, in the same order
        /// as the insert command, and adds it to ds_object; exceptions are discarded.
        /// </summary>
        public void t122bruk_r_DataSet(ref DataSet ds_object, string s_tablename) {
            try {
                System.Data.DataTable drt_orgutstrth = new System.Data.DataTable(s_tablename);
                drt_orgutstrth.Columns.Add(new System.Data.DataColumn("brukerid", typeof(string)));
                drt_orgutstrth.Columns.Add(new System.Data.DataColumn("omrade_k", typeof(string)));
                drt_orgutstrth.Columns.Add(new System.Data.DataColumn("rettighet", typeof(string)));
                drt_orgutstrth.Columns.Add(new System.Data.DataColumn("kategori", typeof(string)));
                drt_orgutstrth.Columns.Add(new System.Data.DataColumn("nivaa", typeof(int)));
                ds_object.Tables.Add(drt_orgutstrth);
            }
            catch (Exception) {
            }
        }
        #endregion
        #endregion t122bruk_r

        #region objrelasjoner
        public string Select_objrelasjoner
        {
            get { return sel_objrelasjoner; }
        }

        /// <summary>
        /// Registers the delete for objrelasjoner, keyed on objid and rel_objid. Unlike the t122
        /// tables, the key parameters are registered with NewParameter rather than NewParameterOld.
        /// </summary>
        public void SetObjrelasjoner_DeleteCommand() {
            try
            {
                //Definerer og henter opp kommandoen som kan benyttes til å slette i denne tabellen....
                string s_DeleteCommand = "Delete from  objrelasjoner where objid = ? and rel_objid = ?";
                activeconn.NewDeleteCommand(s_DeleteCommand);

                // Må settes i den samme rekkefølgen som den kommer i i SQL-setningen
                activeconn.NewParameter("Delete", "objid", "int", 0);
                activeconn.NewParameter("Delete", "rel_objid", "int", 0);
            }
            catch (Exception) {
            }
        }
        /// <summary>
        /// Registers the two-column insert for objrelasjoner that Save_objrelasjoner_insert uses.
        /// </summary>
        public void SetObjrelasjoner_InsertCommand() {
            try
            {
                //Definerer og henter opp kommandoen som kan benyttes til å sette inn i denne tabellen....
                string s_InsertCommand = "Insert into objrelasjoner (objid, rel_objid) values (?, ?)";
                activeconn.NewInsertCommand(s_InsertCommand);

                // Må settes i den samme rekkefølgen som den kommer i i SQL-setningen
                activeconn.NewParameter("Insert", "objid", "int", 0);
                activeconn.NewParameter("Insert", "rel_objid", "int", 0);
            }
            catch (Exception) {
            }
        }
        /// <summary>
        /// Adds an objid/rel_objid row to s_table, first creating the table with the objrelasjoner
        /// layout if needed. It then writes the relation to the database at once through
        /// InsertOneRow_Objrelasjoner instead of waiting for a save. The string ids are converted
        /// into int columns, so a non-numeric id throws and its message is returned before anything
        /// is written. If the database step fails, the row stays in the local table and the message
        /// is returned. The database row has objid and rel_objid swapped relative to the local row.
        /// </summary>
        internal string InsertNewRow_objrelasjoner(ref DataSet ds, string s_table, string s_objid, string s_rel_objid) {
            String s_OKBA = "OK";
            try {
                if (ds.Tables[s_table] == null) {
                    this.ObjrelasjonerDataSet(ref ds, s_table);
                }

                DataRow dr = ds.Tables[s_table].NewRow();
                dr["objid"] = s_objid;
                dr["rel_objid"] = s_rel_objid;

                ds.Tables[s_table].Rows.Add(dr);

                // Opprett relasjonen
                s_OKBA = this.InsertOneRow_Objrelasjoner(s_objid, s_rel_objid);
                if (s_OKBA != "OK") {
                    throw new cDBException(s_OKBA);
                }
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
            }
            return s_OKBA;
        }

        /// <summary>
        /// Sets objid and rel_objid of every Added row in s_table to the same pair, then inserts
        /// those rows with the objrelasjoner insert command. Example: two Added rows and the pair
        /// 5, 9 give two inserts of (5, 9). A missing s_table leads to a NullReferenceException at
        /// drt.Rows, whose message is returned.
        /// </summary>
        public string Save_objrelasjoner_insert(ref DataSet ds_object, string s_table, string s_objid, string s_rel_objid) {
            String s_OKBA = "OK";
            try {
                DataTable drt = ds_object.Tables[s_table];
                DataRow dr;
                for (int i = 0; i < drt.Rows.Count; i++) {
                    dr = drt.Rows[i];
                    if (dr.RowState == DataRowState.Added) {
                        // Sett verdi til parameterene
                        dr["objid"] = s_objid;
                        dr["rel_objid"] = s_rel_objid;
                        dr.EndEdit();
                    }
                }
                //Hent opp insert kommandoen
                this.SetObjrelasjoner_InsertCommand();
                s_OKBA = activeconn.InsertIntoTable(ref drt);
                if (s_OKBA != "OK") {
                    throw new cDBException(s_OKBA);
                }
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
            }
            finally {
            }
            return s_OKBA;
        }
        /// <summary>
        /// Deletes the Deleted rows of s_table through the objrelasjoner delete command; an absent
        /// table leaves the result "OK".
        /// </summary>
        internal string Save_objrelasjoner_delete(ref DataSet ds, string s_table) {
            string s_OKBA = "OK";
            try
            {
                DataTable drt = ds.Tables[s_table];
                if (drt != null)
                {
                    //Hent opp delete kommandoen
                    this.SetObjrelasjoner_DeleteCommand();
                    s_OKBA = activeconn.DeleteFromTable(ref drt);
                }
                if (s_OKBA != "OK")
                {
                    throw new cDBException(s_OKBA);
                }
                drt = null;
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
            }
            finally {
            }
            return s_OKBA;
        }

        // Definere tabellen
        public void ObjrelasjonerDataSet(ref DataSet ds_object) {
            // Uses the default table name objrelasjoner.
            this.ObjrelasjonerDataSet(ref ds_object, "objrelasjoner");
        }
        /// <summary>
        /// Builds an empty table named s_tabname with the int columns objid and rel_objid and adds
        /// it to ds_object; exceptions such as a duplicate table name are discarded.
        /// </summary>
        public void ObjrelasjonerDataSet(ref DataSet ds_object, string s_tabname) { 
            try {
                System.Data.DataTable drt_objrelasjoner = new System.Data.DataTable(s_tabname);
                drt_objrelasjoner.Columns.Add(new System.Data.DataColumn("objid", typeof(int)));
                drt_objrelasjoner.Columns.Add(new System.Data.DataColumn("rel_objid", typeof(int)));
                ds_object.Tables.Add(drt_objrelasjoner);
            }
            catch (Exception ) { 
            }
        }
        #region Relasjoner utenom DataSetet
        /// <summary>
        /// Removes the relation between two objects in both directions. It first deletes the row
        /// with objid = s_objid and rel_objid = s_rel_objid, then the row with the two swapped.
        /// Example: 5 and 9 delete 5→9 and 9→5; a row that does not exist simply affects 0 rows.
        /// Commit happens only after both deletes report "OK"; any failure rolls back and returns
        /// its message.
        /// </summary>
        public string DeleteOneRow_Objrelasjoner(string s_objid, string s_rel_objid) {
            string s_OKBA = "OK";
            try {
                // Slett i begge retninger
                activeconn.BeginTransaction();
                // CheckSqlNumber throws FormatException for non-integer input before any SQL runs;
                // the generic catch turns this into a rollback and returns the exception text.
                string s_DeleteCommand = "delete from objrelasjoner where objid = " + CheckSqlNumber(s_objid) + " and rel_objid = " + CheckSqlNumber(s_rel_objid);
                activeconn.NewDeleteCommand(s_DeleteCommand);
                int i_affRow = 0;
                s_OKBA = activeconn.ExecuteDeleteSQL(ref i_affRow);
                if (s_OKBA != "OK") {
                    throw (new cDBException(s_OKBA));
                }

                activeconn.BeginTransaction();
                s_DeleteCommand = "delete from objrelasjoner where rel_objid = " + CheckSqlNumber(s_objid) + " and objid = " + CheckSqlNumber(s_rel_objid);
                activeconn.NewDeleteCommand(s_DeleteCommand);
                i_affRow = 0;
                s_OKBA = activeconn.ExecuteDeleteSQL(ref i_affRow);
                if (s_OKBA != "OK") {
                    throw (new cDBException(s_OKBA));
                }
                activeconn.Commit();
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
                activeconn.Rollback();
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
                activeconn.Rollback();
            }
            return s_OKBA;
        }

        /// <summary>
        /// Inserts one objrelasjoner row with objid = s_rel_objid and rel_objid = s_objid, unless
        /// that exact row already exists, in which case it returns "OK" without writing. Example:
        /// s_objid 5 and s_rel_objid 9 look for objid 9 with rel_objid 5 and, if none exists,
        /// insert that row. Errors roll back and return their message.
        /// </summary>
        private string InsertOneRow_Objrelasjoner(string s_objid, string s_rel_objid) {
            string s_OKBA = "OK";
            try {
                int i_count = 0;
                // The count query checks the very row the insert below would create, so calling
                // twice with the same pair inserts it only once.
                s_OKBA = activeconn.GetInteger("select count(*) from objrelasjoner where objid = " + CheckSqlNumber(s_rel_objid) + " and rel_objid = " + CheckSqlNumber(s_objid), ref i_count);
                if (s_OKBA != "OK") {
                    throw (new cDBException(s_OKBA));
                }
                else if (i_count > 0) {
                    // Finnes allerede i database, ikke gjør noe....
                }
                else {
                    activeconn.BeginTransaction();
                    // The column list is (rel_objid, objid), so s_objid lands in rel_objid; both
                    // values pass CheckSqlNumber first.
                    string s_InsertCommand = "insert into objrelasjoner(rel_objid, objid) values (" + CheckSqlNumber(s_objid) + "," + CheckSqlNumber(s_rel_objid) + ")";
                    activeconn.NewInsertCommand(s_InsertCommand);
                    int i_affectedRows = 0;
                    s_OKBA = activeconn.ExecuteInsertSQL(ref i_affectedRows);
                    if (s_OKBA != "OK") {
                        throw (new cDBException(s_OKBA));
                    }
                    activeconn.Commit();
                }
            }
            catch (cDBException exp) {
                s_OKBA = exp.JTMessage;
                activeconn.Rollback();
            }
            catch (Exception exc) {
                s_OKBA = exc.Message;
                activeconn.Rollback();
            }
            return s_OKBA;
        }

        #endregion


        #endregion

        #region t144objekt_rel
        public string Select_objekt_rel
        {
            get { return sel_objekt_rel; }
        }

        /// <summary>
        /// Registers the delete for objekt_rel, identified by the pair objectid1, objectid2, with
        /// both parameters as int through NewParameter.
        /// </summary>
        public void SetObjRel_DeleteCommand() {
            try
            {
                //Definerer og henter opp kommandoen som kan benyttes til å slette i denne tabellen....
                string s_DeleteCommand = "Delete from  objekt_rel where objectid1 = ? and objectid2 = ?";
                activeconn.NewDeleteCommand(s_DeleteCommand);

                // Må settes i den samme rekkefølgen som den kommer i i SQL-setningen
                activeconn.NewParameter("Delete", "objectid1", "int", 0);
                activeconn.NewParameter("Delete", "objectid2", "int", 0);
            }
            catch (Exception) {
            }
        }
        /// <summary>
        /// Registers the five-column insert for objekt_rel, with parameters in column-list order;
        /// rev, reltype and dyn_knytning are varchar2 with sizes 3, 30 and 1.
        /// </summary>
        public void SetObjRel_InsertCommand()
        {
            try
            {
                //Definerer og henter opp kommandoen som kan benyttes til å sette inn i denne tabellen....
                string s_InsertCommand = "Insert into objekt_rel (objectid1, objectid2, rev, reltype, dyn_knytning) values (?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_InsertCommand);

                // Må settes i den samme rekkefølgen som den kommer i i SQL-setningen
                activeconn.NewParameter("Insert", "objectid1", "int", 0);
                activeconn.NewParameter("Insert", "objectid2", "int", 0);
                activeconn.NewParameter("Insert", "rev", "varchar2", 3);
                activeconn.NewParameter("Insert", "reltype", "varchar2", 30);
                activeconn.NewParameter("Insert", "dyn_knytning", "varchar2", 1);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Registers the update for objekt_rel. All five set-clause values go through
        /// NewParameterNew, then the two key columns go through NewParameterOld for the where
        /// clause: seven parameters matching the seven placeholders in order.
        /// </summary>
        public void SetObjRel_UpdateCommand()
        {
            try
            {
                //Definerer og henter opp kommandoen som kan benyttes til å oppdatere i denne tabellen....
                string s_UpdateCommand = "Update objekt_rel"
                                 + " set objectid1 = ?, objectid2 = ?, rev = ?, reltype = ?, dyn_knytning = ?"
                                 + " where objectid1 = ? and objectid2 = ?";
                activeconn.NewUpdateCommand(s_UpdateCommand);

                // Må settes i den samme rekkefølgen som den kommer i i SQL-setningen
                activeconn.NewParameterNew("Update", "objectid1", "int", 0);
                activeconn.NewParameterNew("Update", "objectid2", "int", 0);
                activeconn.NewParameterNew("Update", "rev", "varchar2", 3);
                activeconn.NewParameterNew("Update", "reltype", "varchar2", 30);
                activeconn.NewParameterNew("Update", "dyn_knytning", "varchar2", 1);

                activeconn.NewParameterOld("Update", "objectid1", "int", 0);
                activeconn.NewParameterOld("Update", "objectid2", "int", 0);
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Passes false for both extra bool arguments of the five-argument Save_objekt_rel_insert
        /// and returns its status string.
        /// </summary>
        public string Save_objekt_rel_insert(ref DataSet ds_object, string s_table, string s_objid) {
            return Save_objekt_rel_insert(ref ds_object, s_table, s_objid, false, false);
        }

        #endregion
    }
}
