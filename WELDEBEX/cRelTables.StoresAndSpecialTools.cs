/*
 * Builds in-memory DataTables for the stock tables t45reserve_del_pa_lager, t90lager and
 * t51spesial_verktoy, and writes their rows back to the database through the shared activeconn
 * connection. The flow is: a *_DataSet method adds an empty typed table to a caller's DataSet, the
 * caller fills or edits rows, then a Save_*_insert, _update or _delete method finds that table,
 * sometimes stamps its rows, prepares the matching positional SQL command on activeconn through a
 * Set_*_Command method, and passes the table to activeconn. Each Save method reports its result as
 * a string: "OK", the connection's reply, or an exception message. For t90lager, a text timestamp
 * is part of every where clause and is renewed on each insert and update.
 */
using System;
using System.Data;

using JTLib;
using JTDBConn;

namespace WELDEBEX
{
    #region cRelTables

    public partial class cRelTables : IDisposable
    {
        #region t45reserve_del_pa_lager
        /// <summary>
        /// Creates an empty table named t45reserve_del_pa_lager with typed columns and adds it to
        /// ds_object. The Save_t45reserve_del_pa_lager_* methods find the table by this exact name,
        /// so the name and this method must stay in step. Any exception is swallowed and nothing is
        /// reported. That includes a null ds_object, or a DuplicateNameException when the set
        /// already holds a table with this name.
        /// </summary>
        public void t45reserve_del_pa_lager_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dm = new DataTable("t45reserve_del_pa_lager");
                dm.Columns.Add(new DataColumn("resdel_k", typeof(string)));
                dm.Columns.Add(new DataColumn("reslager_k", typeof(string)));
                dm.Columns.Add(new DataColumn("min_jn", typeof(string)));
                dm.Columns.Add(new DataColumn("nuant", typeof(double)));
                dm.Columns.Add(new DataColumn("sjekkdato", typeof(DateTime)));

                dm.Columns.Add(new DataColumn("maxant", typeof(double)));
                dm.Columns.Add(new DataColumn("minant", typeof(double)));
                dm.Columns.Add(new DataColumn("utdato", typeof(DateTime)));

                dm.Columns.Add(new DataColumn("utant", typeof(double)));
                dm.Columns.Add(new DataColumn("aktivert", typeof(string)));
                dm.Columns.Add(new DataColumn("ukurant", typeof(string)));
                dm.Columns.Add(new DataColumn("siste_innkjop", typeof(DateTime)));
                dm.Columns.Add(new DataColumn("st_pa_lager", typeof(Int32)));
                dm.Columns.Add(new DataColumn("st_siste_sjekk", typeof(DateTime)));
                dm.Columns.Add(new DataColumn("merkelapp_t", typeof(string)));
                dm.Columns.Add(new DataColumn("reol", typeof(string)));
                dm.Columns.Add(new DataColumn("seksjon", typeof(string)));
                dm.Columns.Add(new DataColumn("hylle", typeof(string)));
                dm.Columns.Add(new DataColumn("skuff", typeof(string)));

                dm.Columns.Add(new DataColumn("fifo_pris", typeof(double)));
                dm.Columns.Add(new DataColumn("fifo_valuta", typeof(string)));
                dm.Columns.Add(new DataColumn("fifo_bestref_k", typeof(string)));
                dm.Columns.Add(new DataColumn("fifo_bestref_indeks", typeof(int)));
                dm.Columns.Add(new DataColumn("fifo_rest", typeof(double)));
                dm.Columns.Add(new DataColumn("pris", typeof(double)));
                dm.Columns.Add(new DataColumn("kategori", typeof(string)));
                dm.Columns.Add(new DataColumn("status", typeof(string)));
                dm.Columns.Add(new DataColumn("lang_beskrivelse", typeof(string)));
                dm.Columns.Add(new DataColumn("enhet", typeof(string)));
                dm.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
                dm.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                dm.Columns.Add(new DataColumn("endret_av", typeof(string)));
                dm.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));

                // The table is attached only after all columns are defined. If any earlier step
                // threw, the half-built table is dropped and ds_object keeps its previous tables.
                ds_object.Tables.Add(dm);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Sends the t45reserve_del_pa_lager table to activeconn.DeleteFromTable and returns that
        /// call's string. A cDBException yields its JTMessage and any other exception yields its
        /// Message. A null ds throws inside the try, so the method returns the
        /// NullReferenceException message.
        /// </summary>
        public string Save_t45reserve_del_pa_lager_delete(ref DataSet ds)
        {
            string retur = "OK";
            DataTable dt = null;
            try
            {
                dt = ds.Tables["t45reserve_del_pa_lager"];
                // When the set has no table of this name, Tables[name] returns null. The method
                // then returns "OK" without touching the database.
                if (dt != null)
                {
                    // Prepares the delete command on the shared activeconn just before use.
                    // Another Save call on the same connection may have replaced the previously
                    // prepared command.
                    Set_t45reserve_del_pa_lager_DeleteCommand();
                    retur = activeconn.DeleteFromTable(ref dt);
                }
            }
            catch (cDBException e) { retur = e.JTMessage; }
            catch (Exception e) { retur = e.Message; }
            return retur;
        }
        /// <summary>
        /// Inserts the table's rows after optionally forcing the stock key (reslager_k) and part
        /// key (resdel_k) onto every newly added row. Otherwise it follows the same
        /// "OK"/JTMessage/Message return rules as the delete method.
        /// </summary>
        public string Save_t45reserve_del_pa_lager_insert(ref DataSet ds_object, string s_store, string s_art)
        {
            string retur = "OK";
            DataTable dt = null;
            try
            {
                dt = ds_object.Tables["t45reserve_del_pa_lager"];
                if (dt != null)
                {
                    DataRow o_row;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        o_row = dt.Rows[i];
                        // Only rows in DataRowState.Added are overwritten. Unchanged or Modified
                        // rows keep their own key values.
                        if (o_row.RowState == DataRowState.Added)
                        {
                            // A null argument leaves that column as the caller set it. For
                            // example, s_store "A1" with s_art null sets reslager_k to "A1" on
                            // each added row and leaves resdel_k untouched.
                            if (s_store != null) { o_row["reslager_k"] = s_store; }
                            if (s_art != null) { o_row["resdel_k"] = s_art; }
                            // EndEdit commits a pending BeginEdit. If the row is not in edit mode
                            // it does nothing, and the row state stays Added.
                            o_row.EndEdit();
                        }
                    }
                    // The insert command is built only after the rows are prepared and immediately
                    // before the table is handed to InsertIntoTable.
                    Set_t45reserve_del_pa_lager_InsertCommand();
                    retur = activeconn.InsertIntoTable(ref dt);
                }
            }
            catch (cDBException e) { retur = e.JTMessage; }
            catch (Exception e) { retur = e.Message; }
            return retur;
        }
        /// <summary>
        /// Updates the table's rows through activeconn.UpdateTable. Unlike t90lager, no timestamp
        /// is written here, so changed rows go out with exactly the values the caller set.
        /// </summary>
        public string Save_t45reserve_del_pa_lager_update(ref DataSet ds_object)
        {
            string retur = "OK";
            DataTable dt = null;
            try
            {
                dt = ds_object.Tables["t45reserve_del_pa_lager"];
                if (dt != null)
                {
                    DataRow o_row;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        o_row = dt.Rows[i];
                        // Only Modified rows get EndEdit; this commits any open edit so the
                        // pending values are the ones sent.
                        if (o_row.RowState == DataRowState.Modified)
                        {
                            o_row.EndEdit();
                        }
                    }
                    Set_t45reserve_del_pa_lager_UpdateCommand();
                    retur = activeconn.UpdateTable(ref dt);
                }
            }
            catch (cDBException e) { retur = e.JTMessage; }
            catch (Exception e) { retur = e.Message; }
            return retur;
        }
        #endregion t45reserve_del_pa_lager


        #region t90lager
        /// <summary>
        /// Static access to the select statement held in sel_t90lager.
        /// </summary>
        public static string Select_t90lager
        {
            get { return sel_t90lager; }
        }

        /// <summary>
        /// Prepares a delete command for t90lager on activeconn. Any exception while building it is
        /// swallowed, and a later DeleteFromTable then runs with whatever command the connection
        /// holds.
        /// </summary>
        public void Set_t90lager_DeleteCommand()
        {
            try
            {
                string s_sqlcode;
                // A row is removed only when both its key and its timestamp still match the stored
                // row. If the timestamp changed since the row was read, this statement matches
                // nothing.
                s_sqlcode = "Delete from t90lager where reslager_k = ? and timestamp = ?";
                activeconn.NewDeleteCommand(s_sqlcode);
                activeconn.NewParameterOld("Delete", "reslager_k", "varchar2", 10);
                activeconn.NewParameterOld("Delete", "timestamp", "varchar2", 30);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Prepares the t90lager insert. The "?" placeholders are positional, so the parameters
        /// must be registered in the same order as the column list; adding or moving a column means
        /// changing both.
        /// </summary>
        public void Set_t90lager_InsertCommand()
        {
            try
            {
                string s_sqlcode;
                s_sqlcode = "insert into t90lager (reslager_k, navn, objid, lev_ref_pers, lev_adr_t1, lev_adr_t2, lev_adr_t3, lev_adr_t4, lev_tlf, lev_fax, lev_epost,fak_ref_pers, fak_adr_t1, fak_adr_t2, fak_adr_t3, fak_adr_t4, fak_tlf, fak_fax, fak_epost, timestamp) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_sqlcode);
                activeconn.NewParameter("Insert", "reslager_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "navn", "varchar2", 255);
                activeconn.NewParameter("Insert", "objid", "int", 0);
                activeconn.NewParameter("Insert", "lev_ref_pers", "varchar2", 255);
                activeconn.NewParameter("Insert", "lev_adr_t1", "varchar2", 255);
                activeconn.NewParameter("Insert", "lev_adr_t2", "varchar2", 255);
                activeconn.NewParameter("Insert", "lev_adr_t3", "varchar2", 255);
                activeconn.NewParameter("Insert", "lev_adr_t4", "varchar2", 255);
                activeconn.NewParameter("Insert", "lev_tlf", "varchar2", 255);
                activeconn.NewParameter("Insert", "lev_fax", "varchar2", 255);
                activeconn.NewParameter("Insert", "lev_epost", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_ref_pers", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_adr_t1", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_adr_t2", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_adr_t3", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_adr_t4", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_tlf", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_fax", "varchar2", 255);
                activeconn.NewParameter("Insert", "fak_epost", "varchar2", 255);
                // The timestamp is sent as text, sized to hold the string that
                // Save_t90lager_insert stamps on each added row.
                activeconn.NewParameter("Insert", "timestamp", "varchar2", 30);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Prepares the t90lager update: 20 assigned columns followed by 2 where-clause values, all
        /// bound by position.
        /// </summary>
        public void Set_t90lager_UpdateCommand()
        {
            try
            {
                string s_sqlcode;
                // The where clause matches on both key and timestamp, so an update only lands on a
                // row whose stored timestamp is still the one that was read.
                s_sqlcode = "Update t90lager set reslager_k = ?, navn = ?, objid = ?, lev_ref_pers = ?, lev_adr_t1 = ?, lev_adr_t2 = ?, lev_adr_t3 = ?, lev_adr_t4 = ?, lev_tlf = ?, lev_fax = ?, lev_epost = ?, fak_ref_pers = ?, fak_adr_t1 = ?, fak_adr_t2 = ?, fak_adr_t3 = ?, fak_adr_t4 = ?, fak_tlf = ?, fak_fax = ?, fak_epost = ?, timestamp = ? where reslager_k = ? and timestamp = ?";
                activeconn.NewUpdateCommand(s_sqlcode);
                // The key and timestamp go through NewParameterNew in the set list and again
                // through NewParameterOld for the where clause. This lets a single row supply one
                // value to write and another to find the row by.
                activeconn.NewParameterNew("Update", "reslager_k", "varchar2", 10);
                activeconn.NewParameter("Update", "navn", "varchar2", 255);
                activeconn.NewParameter("Update", "objid", "int", 0);
                activeconn.NewParameter("Update", "lev_ref_pers", "varchar2", 255);
                activeconn.NewParameter("Update", "lev_adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "lev_adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "lev_adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "lev_adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "lev_tlf", "varchar2", 255);
                activeconn.NewParameter("Update", "lev_fax", "varchar2", 255);
                activeconn.NewParameter("Update", "lev_epost", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_ref_pers", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_tlf", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_fax", "varchar2", 255);
                activeconn.NewParameter("Update", "fak_epost", "varchar2", 255);
                activeconn.NewParameterNew("Update", "timestamp", "varchar2", 30);
                // These two parameters fill the trailing where placeholders. To find the row, they
                // must carry the timestamp as read, not the one Save_t90lager_update just stamped.
                activeconn.NewParameterOld("Update", "reslager_k", "varchar2", 10);
                activeconn.NewParameterOld("Update", "timestamp", "varchar2", 30);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Creates an empty t90lager table with one column per field of the insert and update
        /// commands. Failures, including a duplicate table name or a null set, are swallowed
        /// silently.
        /// </summary>
        public void t90lager_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dm = new DataTable("t90lager");
                dm.Columns.Add(new DataColumn("reslager_k", typeof(string)));
                dm.Columns.Add(new DataColumn("navn", typeof(string)));
                dm.Columns.Add(new DataColumn("objid", typeof(int)));
                dm.Columns.Add(new DataColumn("lev_ref_pers", typeof(string)));
                dm.Columns.Add(new DataColumn("lev_adr_t1", typeof(string)));
                dm.Columns.Add(new DataColumn("lev_adr_t2", typeof(string)));
                dm.Columns.Add(new DataColumn("lev_adr_t3", typeof(string)));
                dm.Columns.Add(new DataColumn("lev_adr_t4", typeof(string)));
                dm.Columns.Add(new DataColumn("lev_tlf", typeof(string)));
                dm.Columns.Add(new DataColumn("lev_fax", typeof(string)));
                dm.Columns.Add(new DataColumn("lev_epost", typeof(string)));
                dm.Columns.Add(new DataColumn("fak_ref_pers", typeof(string)));
                dm.Columns.Add(new DataColumn("fak_adr_t1", typeof(string)));
                dm.Columns.Add(new DataColumn("fak_adr_t2", typeof(string)));
                dm.Columns.Add(new DataColumn("fak_adr_t3", typeof(string)));
                dm.Columns.Add(new DataColumn("fak_adr_t4", typeof(string)));
                dm.Columns.Add(new DataColumn("fak_tlf", typeof(string)));
                dm.Columns.Add(new DataColumn("fak_fax", typeof(string)));
                dm.Columns.Add(new DataColumn("fak_epost", typeof(string)));
                // Kept as a string column to match the varchar2 timestamp parameter and the text
                // stamp written on save.
                dm.Columns.Add(new DataColumn("timestamp", typeof(string)));
                ds_object.Tables.Add(dm);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Deletes the t90lager rows via activeconn.DeleteFromTable. A missing table gives "OK"
        /// with no database call, and errors come back as message text rather than being thrown.
        /// </summary>
        public string Save_t90lager_delete(ref DataSet ds)
        {
            string retur = "OK";
            DataTable dt = null;
            try
            {
                dt = ds.Tables["t90lager"];
                if (dt != null)
                {
                    Set_t90lager_DeleteCommand();
                    retur = activeconn.DeleteFromTable(ref dt);
                }
            }
            catch (cDBException e) { retur = e.JTMessage; }
            catch (Exception e) { retur = e.Message; }
            return retur;
        }
        /// <summary>
        /// Stamps every newly added row with a fresh timestamp, then inserts the table. Returns
        /// "OK", the connection's reply, or an error message.
        /// </summary>
        public string Save_t90lager_insert(ref DataSet ds_object)
        {
            string retur = "OK";
            DataTable dt = null;
            try
            {
                dt = ds_object.Tables["t90lager"];
                if (dt != null)
                {
                    DataRow o_row;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        o_row = dt.Rows[i];
                        if (o_row.RowState == DataRowState.Added)
                        {
                            // Each Added row gets the current JTLib.cFunctions.JTTicks() value as
                            // text. This value is what later deletes and updates must present in
                            // their where clauses.
                            o_row["timestamp"] = JTLib.cFunctions.JTTicks().ToString();
                            o_row.EndEdit();
                        }
                    }
                    Set_t90lager_InsertCommand();
                    // InsertIntoTable receives the table only after every added row carries its
                    // new timestamp.
                    retur = activeconn.InsertIntoTable(ref dt);
                }
            }
            catch (cDBException e) { retur = e.JTMessage; }
            catch (Exception e) { retur = e.Message; }
            return retur;
        }
        /// <summary>
        /// Gives every modified row a new timestamp, then writes the table through UpdateTable
        /// using the key-and-timestamp match prepared by Set_t90lager_UpdateCommand.
        /// </summary>
        public string Save_t90lager_update(ref DataSet ds_object)
        {
            string retur = "OK";
            DataTable dt = null;
            try
            {
                dt = ds_object.Tables["t90lager"];
                if (dt != null)
                {
                    DataRow o_row;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        o_row = dt.Rows[i];
                        if (o_row.RowState == DataRowState.Modified)
                        {
                            // Replacing the stamp here changes the current row value only. The
                            // where clause still needs the value as read, or the statement finds
                            // no row.
                            o_row["timestamp"] = JTLib.cFunctions.JTTicks().ToString();
                            o_row.EndEdit();
                        }
                    }
                    Set_t90lager_UpdateCommand();
                    retur = activeconn.UpdateTable(ref dt);
                }
            }
            catch (cDBException e) { retur = e.JTMessage; }
            catch (Exception e) { retur = e.Message; }
            return retur;
        }
        #endregion t90lager


        #region t51spesial_verktoy
        /// <summary>
        /// Returns the text in fields_t51spesial_verktoy. Unlike the static Select property, this
        /// is read through an instance.
        /// </summary>
        public string Fields_t51spesial_verktoy
        {
            get { return fields_t51spesial_verktoy; }
        }
        /// <summary>
        /// Returns a fixed select statement. Its columns appear in the same order as in the insert
        /// and update commands and the t51spesial_verktoy_DataSet columns.
        /// </summary>
        public static string Select_t51spesial_verktoy { 
            get { return "select sverk_k, navn, reslager_k, pris, lev_k, valuta_k, retdato, utldato, alt_k, lager_k, anvend_t, merkelapp_t, vedlhold_k, vekt, sertref_t, inst_k, utstyr_k, utlomr_k, utl_pers, lan_id, lan_dato, fabrikat, fabrikat_nr, serienr, modell_nr, type_bet, image_id, reol, seksjon, hylle, skuff, tek_data, tegning_nr, innkjopt, aktivert, altlev, status, statusdato, lan_objid, ext_utlan,opprettet_av,opprettet_dato, endret_av, endret_dato, eier  from t51spesial_verktoy"; } }
        /// <summary>
        /// Prepares a delete for t51spesial_verktoy that matches on sverk_k alone. There is no
        /// timestamp check, so the stored row is removed whatever its current contents.
        /// </summary>
        public void Set_t51spesial_verktoy_DeleteCommand()
        {
            try
            {
                string s_sqlcode;
                s_sqlcode = "delete from t51spesial_verktoy where sverk_k = ?";
                activeconn.NewDeleteCommand(s_sqlcode);
                activeconn.NewParameterOld("Delete", "sverk_k", "varchar2", 30);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Prepares the t51spesial_verktoy insert with one positional parameter per listed column,
        /// registered in column order. The list of 45 columns and the 45 NewParameter calls must
        /// stay aligned one for one.
        /// </summary>
        public void Set_t51spesial_verktoy_InsertCommand()
        {
            try
            {
                string s_sqlcode;
                s_sqlcode = "insert into t51spesial_verktoy (sverk_k, navn, reslager_k, pris, lev_k, valuta_k, retdato, utldato, alt_k, lager_k, anvend_t, merkelapp_t, vedlhold_k, vekt, sertref_t, inst_k, utstyr_k, utlomr_k, utl_pers, lan_id, lan_dato, fabrikat, fabrikat_nr, serienr, modell_nr, type_bet, image_id, reol, seksjon, hylle, skuff, tek_data, tegning_nr, innkjopt, aktivert, altlev, status, statusdato, lan_objid, ext_utlan,opprettet_av,opprettet_dato, endret_av, endret_dato, eier) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
                activeconn.NewInsertCommand(s_sqlcode);
                activeconn.NewParameter("Insert", "sverk_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "navn", "varchar2", 255);
                activeconn.NewParameter("Insert", "reslager_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "pris", "double", 0);
                activeconn.NewParameter("Insert", "lev_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "valuta_k", "varchar2", 3);
                activeconn.NewParameter("Insert", "retdato", "date", 70);
                activeconn.NewParameter("Insert", "utldato", "date", 70);
                activeconn.NewParameter("Insert", "alt_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "lager_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "anvend_t", "varchar2", 1900);
                activeconn.NewParameter("Insert", "merkelapp_t", "varchar2", 1900);
                activeconn.NewParameter("Insert", "vedlhold_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "vekt", "double", 0);
                activeconn.NewParameter("Insert", "sertref_t", "varchar2", 60);
                activeconn.NewParameter("Insert", "inst_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "utstyr_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "utlomr_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "utl_pers", "varchar2", 30);
                activeconn.NewParameter("Insert", "lan_id", "varchar2", 10);
                activeconn.NewParameter("Insert", "lan_dato", "date", 70);
                activeconn.NewParameter("Insert", "fabrikat", "varchar2", 60);
                activeconn.NewParameter("Insert", "fabrikat_nr", "varchar2", 40);
                activeconn.NewParameter("Insert", "serienr", "varchar2", 40);
                activeconn.NewParameter("Insert", "modell_nr", "varchar2", 40);
                activeconn.NewParameter("Insert", "type_bet", "varchar2", 40);
                activeconn.NewParameter("Insert", "image_id", "int", 0);
                activeconn.NewParameter("Insert", "reol", "varchar2", 10);
                activeconn.NewParameter("Insert", "seksjon", "varchar2", 10);
                activeconn.NewParameter("Insert", "hylle", "varchar2", 10);
                activeconn.NewParameter("Insert", "skuff", "varchar2", 10);
                activeconn.NewParameter("Insert", "tek_data", "varchar2", 1900);
                activeconn.NewParameter("Insert", "tegning_nr", "varchar2", 40);
                activeconn.NewParameter("Insert", "innkjopt", "date", 70);
                activeconn.NewParameter("Insert", "aktivert", "varchar2", 1);
                activeconn.NewParameter("Insert", "altlev", "varchar2", 500);
                activeconn.NewParameter("Insert", "status", "varchar2", 30);
                activeconn.NewParameter("Insert", "statusdato", "date", 70);
                activeconn.NewParameter("Insert", "lan_objid", "int", 0);
                activeconn.NewParameter("Insert", "ext_utlan", "varchar2", 500);
                activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "endret_dato", "date", 70);
                activeconn.NewParameter("Insert", "eier", "varchar2", 10);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Prepares the t51spesial_verktoy update. It assigns every column and finds the row only
        /// by sverk_k, so the last update to reach a row overwrites all of its fields.
        /// </summary>
        public void Set_t51spesial_verktoy_UpdateCommand()
        {
            try
            {
                string s_sqlcode;
                s_sqlcode = "Update t51spesial_verktoy set sverk_k = ?, navn = ?, reslager_k = ?, pris = ?, lev_k = ?, valuta_k = ?, retdato = ?, utldato = ?, alt_k = ?, lager_k = ?, anvend_t = ?, merkelapp_t = ?, vedlhold_k = ?, vekt = ?, sertref_t = ?, inst_k = ?, utstyr_k = ?, utlomr_k = ?, utl_pers = ?, lan_id = ?, lan_dato = ?, fabrikat = ?, fabrikat_nr = ?, serienr = ?, modell_nr = ?, type_bet = ?, image_id = ?, reol = ?, seksjon = ?, hylle = ?, skuff = ?, tek_data = ?, tegning_nr = ?, innkjopt = ?, aktivert = ?, altlev = ?, status = ?, statusdato = ?, lan_objid = ?, ext_utlan = ?, opprettet_av = ?, opprettet_dato = ?, endret_av = ?, endret_dato = ?, eier = ? where sverk_k = ?";                
                activeconn.NewUpdateCommand(s_sqlcode);
                // sverk_k is registered with NewParameterNew for the set list and with
                // NewParameterOld for the where clause. This lets the key itself be rewritten
                // while the row is located by the key it had.
                activeconn.NewParameterNew("Update", "sverk_k", "varchar2", 30);
                activeconn.NewParameter("Update", "navn", "varchar2", 255);
                activeconn.NewParameter("Update", "reslager_k", "varchar2", 10);
                activeconn.NewParameter("Update", "pris", "double", 0);
                activeconn.NewParameter("Update", "lev_k", "varchar2", 10);
                activeconn.NewParameter("Update", "valuta_k", "varchar2", 3);
                activeconn.NewParameter("Update", "retdato", "date", 70);
                activeconn.NewParameter("Update", "utldato", "date", 70);
                activeconn.NewParameter("Update", "alt_k", "varchar2", 30);
                activeconn.NewParameter("Update", "lager_k", "varchar2", 10);
                activeconn.NewParameter("Update", "anvend_t", "varchar2", 1900);
                activeconn.NewParameter("Update", "merkelapp_t", "varchar2", 1900);
                activeconn.NewParameter("Update", "vedlhold_k", "varchar2", 10);
                activeconn.NewParameter("Update", "vekt", "double", 0);
                activeconn.NewParameter("Update", "sertref_t", "varchar2", 60);
                activeconn.NewParameter("Update", "inst_k", "varchar2", 10);
                activeconn.NewParameter("Update", "utstyr_k", "varchar2", 30);
                activeconn.NewParameter("Update", "utlomr_k", "varchar2", 30);
                activeconn.NewParameter("Update", "utl_pers", "varchar2", 30);
                activeconn.NewParameter("Update", "lan_id", "varchar2", 10);
                activeconn.NewParameter("Update", "lan_dato", "date", 70);
                activeconn.NewParameter("Update", "fabrikat", "varchar2", 60);
                activeconn.NewParameter("Update", "fabrikat_nr", "varchar2", 40);
                activeconn.NewParameter("Update", "serienr", "varchar2", 40);
                activeconn.NewParameter("Update", "modell_nr", "varchar2", 40);
                activeconn.NewParameter("Update", "type_bet", "varchar2", 40);
                activeconn.NewParameter("Update", "image_id", "int", 0);
                activeconn.NewParameter("Update", "reol", "varchar2", 10);
                activeconn.NewParameter("Update", "seksjon", "varchar2", 10);
                activeconn.NewParameter("Update", "hylle", "varchar2", 10);
                activeconn.NewParameter("Update", "skuff", "varchar2", 10);
                activeconn.NewParameter("Update", "tek_data", "varchar2", 1900);
                activeconn.NewParameter("Update", "tegning_nr", "varchar2", 40);
                activeconn.NewParameter("Update", "innkjopt", "date", 70);
                activeconn.NewParameter("Update", "aktivert", "varchar2", 1);
                activeconn.NewParameter("Update", "altlev", "varchar2", 500);
                activeconn.NewParameter("Update", "status", "varchar2", 30);
                activeconn.NewParameter("Update", "statusdato", "date", 70);
                activeconn.NewParameter("Update", "lan_objid", "int", 0);
                activeconn.NewParameter("Update", "ext_utlan", "varchar2", 500);
                activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Update", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Update", "endret_dato", "date", 70);
                activeconn.NewParameter("Update", "eier", "varchar2", 10);
                // This last parameter fills the single where placeholder, which comes after all 45
                // set placeholders.
                activeconn.NewParameterOld("Update", "sverk_k", "varchar2", 30);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Creates an empty t51spesial_verktoy table matching the select, insert and update column
        /// lists. Exceptions, such as an existing table of the same name, are swallowed.
        /// </summary>
        public void t51spesial_verktoy_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dm = new DataTable("t51spesial_verktoy");
                dm.Columns.Add(new DataColumn("sverk_k", typeof(string)));
                dm.Columns.Add(new DataColumn("navn", typeof(string)));
                dm.Columns.Add(new DataColumn("reslager_k", typeof(string)));
                dm.Columns.Add(new DataColumn("pris", typeof(double)));
                dm.Columns.Add(new DataColumn("lev_k", typeof(string)));
                dm.Columns.Add(new DataColumn("valuta_k", typeof(string)));
                dm.Columns.Add(new DataColumn("retdato", typeof(DateTime)));
                dm.Columns.Add(new DataColumn("utldato", typeof(DateTime)));
                dm.Columns.Add(new DataColumn("alt_k", typeof(string)));
                dm.Columns.Add(new DataColumn("lager_k", typeof(string)));
                dm.Columns.Add(new DataColumn("anvend_t", typeof(string)));
                dm.Columns.Add(new DataColumn("merkelapp_t", typeof(string)));
                dm.Columns.Add(new DataColumn("vedlhold_k", typeof(string)));
                dm.Columns.Add(new DataColumn("vekt", typeof(float)));
                dm.Columns.Add(new DataColumn("sertref_t", typeof(string)));
                dm.Columns.Add(new DataColumn("inst_k", typeof(string)));
                dm.Columns.Add(new DataColumn("utstyr_k", typeof(string)));
                dm.Columns.Add(new DataColumn("utlomr_k", typeof(string)));
                dm.Columns.Add(new DataColumn("utl_pers", typeof(string)));
                dm.Columns.Add(new DataColumn("lan_id", typeof(string)));
                dm.Columns.Add(new DataColumn("lan_dato", typeof(DateTime)));
                dm.Columns.Add(new DataColumn("fabrikat", typeof(string)));
                dm.Columns.Add(new DataColumn("fabrikat_nr", typeof(string)));
                dm.Columns.Add(new DataColumn("serienr", typeof(string)));
                dm.Columns.Add(new DataColumn("modell_nr", typeof(string)));
                dm.Columns.Add(new DataColumn("type_bet", typeof(string)));
                dm.Columns.Add(new DataColumn("image_id", typeof(int)));
                dm.Columns.Add(new DataColumn("reol", typeof(string)));
                dm.Columns.Add(new DataColumn("seksjon", typeof(string)));
                dm.Columns.Add(new DataColumn("hylle", typeof(string)));
                dm.Columns.Add(new DataColumn("skuff", typeof(string)));
                dm.Columns.Add(new DataColumn("tek_data", typeof(string)));
                dm.Columns.Add(new DataColumn("tegning_nr", typeof(string)));
                dm.Columns.Add(new DataColumn("innkjopt", typeof(DateTime)));
                dm.Columns.Add(new DataColumn("aktivert", typeof(string)));
                dm.Columns.Add(new DataColumn("altlev", typeof(string)));
                dm.Columns.Add(new DataColumn("status", typeof(string)));
                dm.Columns.Add(new DataColumn("statusdato", typeof(DateTime)));
                dm.Columns.Add(new DataColumn("lan_objid", typeof(int)));
                dm.Columns.Add(new DataColumn("ext_utlan", typeof(string)));
                dm.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
                dm.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                dm.Columns.Add(new DataColumn("endret_av", typeof(string)));
                dm.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
                dm.Columns.Add(new DataColumn("eier", typeof(string)));
                // The table is added to ds_object only once every column has been created.
                ds_object.Tables.Add(dm);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Unlike the other tables' Save methods, this one takes the first table in the set
        /// regardless of its name, so the caller's DataSet must hold the tool table at index 0. An
        /// empty set throws IndexOutOfRangeException, and its message is returned.
        /// </summary>
        public string Save_t51spesial_verktoy_delete(ref DataSet ds)
        {
            string retur = "OK";
            DataTable dt = null;
            try
            {
                // By position, not by name. With t51spesial_verktoy_DataSet, the table lands at
                // index 0 only if the set was empty before.
                dt = ds.Tables[0]; 
                if (dt != null)
                {
                    Set_t51spesial_verktoy_DeleteCommand();
                    retur = activeconn.DeleteFromTable(ref dt);
                }
            }
            catch (cDBException e) { retur = e.JTMessage; }
            catch (Exception e) { retur = e.Message; }
            return retur;
        }
        /// <summary>
        /// Inserts the first table in the set without changing any rows. Key, audit and status
        /// columns go to the database exactly as the caller filled them.
        /// </summary>
        public string Save_t51spesial_verktoy_insert(ref DataSet ds_object)
        {
            string retur = "OK";
            DataTable dt = null;
            try
            {
                dt = ds_object.Tables[0]; 
                if (dt != null)
                {
                    // The insert command is prepared immediately before InsertIntoTable uses the
                    // shared connection.
                    Set_t51spesial_verktoy_InsertCommand();
                    retur = activeconn.InsertIntoTable(ref dt);
                }
            }
            catch (cDBException e) { retur = e.JTMessage; }
            catch (Exception e) { retur = e.Message; }
            return retur;
        }
        /// <summary>
        /// Updates the first table in the set through activeconn.UpdateTable, with no row stamping
        /// and a where clause on sverk_k only. The result is "OK", the connection's reply, or an
        /// exception message.
        /// </summary>
        public string Save_t51spesial_verktoy_update(ref DataSet ds_object)
        {
            string retur = "OK";
            DataTable dt = null;
            try
            {
                dt = ds_object.Tables[0]; 
                if (dt != null)
                {
                    Set_t51spesial_verktoy_UpdateCommand();
                    retur = activeconn.UpdateTable(ref dt);
                }
            }
            catch (cDBException e) { retur = e.JTMessage; }
            catch (Exception e) { retur = e.Message; }
            return retur;
        }
        #endregion t51spesial_verktoy
        #region t09bestilling
        /// <summary>
        /// Static access to the field list held in fields_t09bestilling. That value is static,
        /// since no instance is needed to read it.
        /// </summary>
        public static string Fields_t09bestilling
        {
            get { return fields_t09bestilling; }
        }
        #endregion t09bestilling
    }
    #endregion cRelTables
}
