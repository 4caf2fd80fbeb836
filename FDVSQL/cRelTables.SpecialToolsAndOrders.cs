/*
 * Builds and runs parameterised SQL for three tables through the shared activeconn object. Each
 * Save_ method takes a DataTable from the caller's DataSet, calls the matching Set_*Command method
 * to load SQL text and its positional parameters onto activeconn, and then passes the table to
 * activeconn's InsertIntoTable, UpdateTable or DeleteFromTable. All Set_ methods load onto the
 * same activeconn, so each Save_ method sets its command right before the save call. Results come
 * back as strings: "OK" when no table is found, otherwise the connection's own result string or an
 * exception message. t90lager rows get a tick-based timestamp before saving, and the t09bestilling
 * update and delete match a column of that same timestamp name along with the key.
 */
using System;

using System.Data;

namespace FDVSQL
{
    public partial class cRelTables : IDisposable
    {

        #region Generic Code for t90lager

        /// <summary>
        /// Stamps each newly added t90lager row with a fresh timestamp and then inserts the table
        /// through activeconn. The table is looked up by name, so a DataSet without a t90lager
        /// table returns "OK" and never reaches the database. Failures are caught and returned as
        /// their message instead of being thrown, so callers must compare the result with "OK"
        /// rather than rely on exceptions.
        /// </summary>
        public string Save_t90lager_insert(ref DataSet ds_object)
        {
            // Remains "OK" only when the table is absent; otherwise the connection's result or an
            // error message overwrites it.
            string result = "OK";

            try
            {
                // Lookup by name returns null, not an exception, when the DataSet has no table
                // called t90lager.
                DataTable dt = ds_object.Tables["t90lager"];

                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Only Added rows are stamped, which also keeps the loop away from Deleted
                        // rows, whose fields cannot be written.
                        if (dr.RowState == DataRowState.Added)
                        {
                            // JTTicks is stored as its decimal string. Writing a field on an Added
                            // row leaves its RowState as Added, so the row is still sent as an
                            // insert.
                            dr[FDVLib.cStartData.timestampfieldname] = FDVLib.cFunctions.JTTicks().ToString();
                            // EndEdit closes any edit still open on the row, so the stamped value
                            // is in the row's current version when the command reads it.
                            dr.EndEdit();
                        }
                    }

                    // The insert command is loaded onto the shared activeconn immediately before
                    // InsertIntoTable, so no command left behind by another table's save is used.
                    Set_t90lager_InsertCommand();
                    result = activeconn.InsertIntoTable(dt);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException DbEx)
            {
                result = DbEx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                // Any other failure, including a null ds_object, becomes its message string.
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Follows the same flow as the insert save, but for Modified rows. Each modified row gets
        /// a new timestamp before UpdateTable runs, so the stored stamp changes on every saved
        /// edit. Added rows in the same table are not stamped here.
        /// </summary>
        public string Save_t90lager_update(ref DataSet ds_object)
        {
            string result = "OK";

            try
            {
                DataTable dt = ds_object.Tables["t90lager"];

                if (dt != null)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Unchanged, Added and Deleted rows are skipped. A Modified row stays
                        // Modified after the stamp is written.
                        if (dr.RowState == DataRowState.Modified)
                        {
                            dr[FDVLib.cStartData.timestampfieldname] = FDVLib.cFunctions.JTTicks().ToString();
                            dr.EndEdit();
                        }
                    }

                    // Loaded immediately before UpdateTable for the same reason as the insert
                    // command above.
                    Set_t90lager_UpdateCommand();
                    result = activeconn.UpdateTable(dt);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException DbEx)
            {
                result = DbEx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }



            return result;
        }

        #endregion

        #region Generic Code for t51spesial_verktoy

        /// <summary>
        /// Returns the column list held in the fields_t51spesial_verktoy field. Unlike
        /// Fields_t09bestilling, this is an instance property.
        /// </summary>
        public string Fields_t51spesial_verktoy
        {
            get { return fields_t51spesial_verktoy; }
        }


        /// <summary>
        /// Spells out its 44 columns directly instead of using the field list. The order matches
        /// the insert column list and the columns created by t51spesial_verktoy_DataSet. There is
        /// no WHERE clause, so the text selects every row as given.
        /// </summary>
        public static string Select_t51spesial_verktoy
        {
            get { return "select sverk_k, navn, reslager_k, pris, lev_k, valuta_k, retdato, utldato, alt_k, lager_k, "
                        + "anvend_t, merkelapp_t, vedlhold_k, vekt, sertref_t, inst_k, utstyr_k, utlomr_k, utl_pers, lan_id, "
                        + "lan_dato, fabrikat, fabrikat_nr, serienr, modell_nr, type_bet, reol, seksjon, hylle, skuff, "
                        + "tek_data, tegning_nr, innkjopt, aktivert, altlev, status, statusdato, lan_objid, ext_utlan,"
                        + "opprettet_av,opprettet_dato, endret_av, endret_dato, eier "
                        + " from t51spesial_verktoy"; }
        }


        /// <summary>
        /// Deletes by key alone, using one sverk_k parameter bound with NewParameterOld. Unlike the
        /// t09bestilling delete, there is no timestamp condition, so the stored timestamp plays no
        /// part in which row is removed.
        /// </summary>
        public void Set_t51spesial_verktoy_DeleteCommand()
        {
            try
            {
                string sql = "delete from t51spesial_verktoy where sverk_k = ?";

                activeconn.NewDeleteCommand(sql);
                activeconn.NewParameterOld("Delete", "sverk_k", "varchar2", 30);
            }
            catch (Exception )
            {
                
            }
        }

        /// <summary>
        /// Loads an insert of all 44 columns. The ? markers are positional, so the parameter calls
        /// must follow the column list exactly: four lines of 10 markers plus 4 gives 44, one for
        /// each of the 44 NewParameter calls below. Adding a column means adding it at the same
        /// position in three places: the column list, the markers and the parameter calls.
        /// </summary>
        public void Set_t51spesial_verktoy_InsertCommand()
        {
            try
            {
                string sql = "insert into t51spesial_verktoy "
                     + "(sverk_k, navn, reslager_k, pris, lev_k, valuta_k, retdato, utldato, alt_k, lager_k, "
                     + "anvend_t, merkelapp_t, vedlhold_k, vekt, sertref_t, inst_k, utstyr_k, utlomr_k, utl_pers, lan_id, "
                     + "lan_dato, fabrikat, fabrikat_nr, serienr, modell_nr, type_bet, reol, seksjon, hylle, skuff, "
                     + "tek_data, tegning_nr, innkjopt, aktivert, altlev, status, statusdato, lan_objid, ext_utlan, "
                     + "opprettet_av,opprettet_dato, endret_av, endret_dato, eier "
                     + ") values "
                     + "(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "
                     + "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "
                     + "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "
                     + "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "
                     + "?, ?, ?, ?"
                     + ")";

                activeconn.NewInsertCommand(sql);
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
                // lan_objid is the only int-bound column in this command, matching the int column
                // in t51spesial_verktoy_DataSet.
                activeconn.NewParameter("Insert", "lan_objid", "int",0);
                activeconn.NewParameter("Insert", "ext_utlan", "varchar2", 500);
                activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Insert", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "endret_dato", "date", 70);
                activeconn.NewParameter("Insert", "eier", "varchar2", 10);
            }
            catch (Exception )
            {
                
            }
        }


        /// <summary>
        /// Loads an update that rewrites all 44 columns of the row selected by sverk_k. The key
        /// appears twice, first as a SET value and last in the WHERE clause, which gives 45
        /// positional parameters: 44 SET markers plus 1 WHERE marker.
        /// </summary>
        public void Set_t51spesial_verktoy_UpdateCommand()
        {
            try
            {
                // No timestamp column takes part, so the WHERE clause matches on sverk_k only.
                string sql = "Update t51spesial_verktoy " +
                    "set sverk_k = ?, navn = ?, reslager_k = ?, " +
                        "pris = ?, lev_k = ?, valuta_k = ?, retdato = ?, " +
                        "utldato = ?, alt_k = ?, lager_k = ?, anvend_t = ?, " +
                        "merkelapp_t = ?, vedlhold_k = ?, vekt = ?, sertref_t = ?, " +
                        "inst_k = ?, utstyr_k = ?, utlomr_k = ?, utl_pers = ?, lan_id = ?, " +
                        "lan_dato = ?, fabrikat = ?, fabrikat_nr = ?, serienr = ?, " +
                        "modell_nr = ?, type_bet = ?, reol = ?, seksjon = ?, " +
                        "hylle = ?, skuff = ?, tek_data = ?, tegning_nr = ?, innkjopt = ?, " +
                        "aktivert = ?, altlev = ?, status = ?, statusdato = ?, " +
                        "lan_objid = ?, ext_utlan = ?, " +
                        "opprettet_av = ?, opprettet_dato = ?, endret_av = ?, endret_dato = ? " +
                        ", eier = ? "+
                    "where sverk_k = ?";

                // The command is created first, and the parameters are then added in the same
                // order as the markers in the text.
                activeconn.NewUpdateCommand(sql);
                // Bound with NewParameterNew, while the remaining SET columns use NewParameter. It
                // must stay first because it fills the first marker.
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
                activeconn.NewParameter("Update", "lan_objid", "int",0);
                activeconn.NewParameter("Update", "ext_utlan", "varchar2", 500);
                activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Update", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Update", "endret_av", "varchar2", 10);
                activeconn.NewParameter("Update", "endret_dato", "date", 70);
                activeconn.NewParameter("Update", "eier", "varchar2", 10);
                // Fills the last marker, the one in the WHERE clause, so it must come after all
                // the SET parameters.
                activeconn.NewParameterOld("Update", "sverk_k", "varchar2", 30);
            }
            catch (Exception )
            {
                
            }
        }

        /// <summary>
        /// Adds an empty t51spesial_verktoy table to the caller's DataSet, with one typed column
        /// for each of the 44 columns in the select and insert lists, in the same order. Date
        /// columns are DateTime, lan_objid is int, pris is double and vekt is float; the rest are
        /// strings. The DataSet itself is not replaced, only given a new table.
        /// </summary>
        public void t51spesial_verktoy_DataSet(ref System.Data.DataSet ds_object)
        {
            try
            {
                // The named lookup finds this table by this name. The t51 Save_ methods read
                // Tables[0] instead, so they save this table only when it is the DataSet's first
                // table.
                DataTable dt = new DataTable("t51spesial_verktoy");
                dt.Columns.Add(new DataColumn("sverk_k", typeof(string)));
                dt.Columns.Add(new DataColumn("navn", typeof(string)));
                dt.Columns.Add(new DataColumn("reslager_k", typeof(string)));
                // This column is double, matching the "double" binding in the insert and update commands.
                dt.Columns.Add(new DataColumn("pris", typeof(double)));
                dt.Columns.Add(new DataColumn("lev_k", typeof(string)));
                dt.Columns.Add(new DataColumn("valuta_k", typeof(string)));
                dt.Columns.Add(new DataColumn("retdato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("utldato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("alt_k", typeof(string)));
                dt.Columns.Add(new DataColumn("lager_k", typeof(string)));
                dt.Columns.Add(new DataColumn("anvend_t", typeof(string)));
                dt.Columns.Add(new DataColumn("merkelapp_t", typeof(string)));
                dt.Columns.Add(new DataColumn("vedlhold_k", typeof(string)));
                dt.Columns.Add(new DataColumn("vekt", typeof(float)));
                dt.Columns.Add(new DataColumn("sertref_t", typeof(string)));
                dt.Columns.Add(new DataColumn("inst_k", typeof(string)));
                dt.Columns.Add(new DataColumn("utstyr_k", typeof(string)));
                dt.Columns.Add(new DataColumn("utlomr_k", typeof(string)));
                dt.Columns.Add(new DataColumn("utl_pers", typeof(string)));
                dt.Columns.Add(new DataColumn("lan_id", typeof(string)));
                dt.Columns.Add(new DataColumn("lan_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("fabrikat", typeof(string)));
                dt.Columns.Add(new DataColumn("fabrikat_nr", typeof(string)));
                dt.Columns.Add(new DataColumn("serienr", typeof(string)));
                dt.Columns.Add(new DataColumn("modell_nr", typeof(string)));
                dt.Columns.Add(new DataColumn("type_bet", typeof(string)));
                dt.Columns.Add(new DataColumn("reol", typeof(string)));
                dt.Columns.Add(new DataColumn("seksjon", typeof(string)));
                dt.Columns.Add(new DataColumn("hylle", typeof(string)));
                dt.Columns.Add(new DataColumn("skuff", typeof(string)));
                dt.Columns.Add(new DataColumn("tek_data", typeof(string)));
                dt.Columns.Add(new DataColumn("tegning_nr", typeof(string)));
                dt.Columns.Add(new DataColumn("innkjopt", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("aktivert", typeof(string)));
                dt.Columns.Add(new DataColumn("altlev", typeof(string)));
                dt.Columns.Add(new DataColumn("status", typeof(string)));
                dt.Columns.Add(new DataColumn("statusdato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("lan_objid", typeof(int)));
                dt.Columns.Add(new DataColumn("ext_utlan", typeof(string)));
                dt.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
                dt.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("endret_av", typeof(string)));
                dt.Columns.Add(new DataColumn("endret_dato", typeof(DateTime)));
                dt.Columns.Add(new DataColumn("eier", typeof(string)));

                // If the DataSet already has a table with this name, Tables.Add throws, and the
                // catch returns with the DataSet unchanged.
                ds_object.Tables.Add(dt);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Deletes through the first table of the DataSet, whatever its name. An empty DataSet
        /// makes Tables[0] throw IndexOutOfRangeException, which the general catch returns as its
        /// message. Which rows DeleteFromTable acts on is decided inside activeconn.
        /// </summary>
        public string Save_t51spesial_verktoy_delete(ref DataSet ds)
        {
            string result = "OK";

            try
            {
                DataTable dt = ds.Tables[0];
                if (dt != null)
                {
                    Set_t51spesial_verktoy_DeleteCommand();
                    result = activeconn.DeleteFromTable(dt);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException DbEx)
            {
                result = DbEx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Has the same shape as the delete save: it takes the first table, loads the insert
        /// command onto activeconn, runs InsertIntoTable and returns "OK" or an error message.
        /// Unlike the t90lager insert, it writes no timestamp to the rows first.
        /// </summary>
        public string Save_t51spesial_verktoy_insert(ref DataSet ds_object)
        {
            string result = "OK";

            try
            {
                DataTable dt = ds_object.Tables[0];

                if (dt != null)
                {
                    Set_t51spesial_verktoy_InsertCommand();
                    result = activeconn.InsertIntoTable(dt);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException DbEx)
            {
                result = DbEx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Sends the first table through the 45-parameter update command. Rows are matched on
        /// sverk_k only, and no timestamp is written before saving.
        /// </summary>
        public string Save_t51spesial_verktoy_update(ref DataSet ds_object)
        {
            string result = "OK";

            try
            {
                DataTable dt = ds_object.Tables[0];

                if (dt != null)
                {
                    // Loaded immediately before UpdateTable, so activeconn holds the
                    // t51spesial_verktoy parameters and not those of an earlier save.
                    Set_t51spesial_verktoy_UpdateCommand();
                    result = activeconn.UpdateTable(dt);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException DbEx)
            {
                result = DbEx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }


        #endregion

        #region Generic Code for t09bestilling

        /// <summary>
        /// Static wrapper around the fields_t09bestilling column list, which Select_t09bestilling
        /// also builds on.
        /// </summary>
        public static string Fields_t09bestilling
        {
            get { return fields_t09bestilling; }
        }


        /// <summary>
        /// Built from the same field list as Fields_t09bestilling, so editing that list changes the
        /// selected columns too. It has no WHERE clause.
        /// </summary>
        public static string Select_t09bestilling
        {
            get { return "select " + fields_t09bestilling + " from t09bestilling"; }
        }


        /// <summary>
        /// Deletes a row only when both its bestref_k and its timestamp column equal the values
        /// bound with NewParameterOld. If the stored timestamp differs from the bound one, the
        /// WHERE clause matches nothing and the row stays. The timestamp column name comes from
        /// FDVLib.cStartData.timestampfieldname and is joined into the SQL text. The two parameters
        /// fill the two markers in order, key first.
        /// </summary>
        public void Set_t09bestilling_DeleteCommand()
        {
            try
            {
                string sql = "Delete from t09bestilling where bestref_k = ? and " + FDVLib.cStartData.timestampfieldname + " = ?";

                activeconn.NewDeleteCommand(sql);
                activeconn.NewParameterOld("Delete", "bestref_k", "varchar2", 30);
                activeconn.NewParameterOld("Delete", FDVLib.cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Loads an insert of 49 columns: 48 named ones plus the timestamp column, whose name is
        /// read from FDVLib.cStartData.timestampfieldname. The markers come to four lines of 10
        /// plus 9, or 49. The 49 parameter calls below follow the column list in order and are
        /// grouped in fives like the column lines.
        /// </summary>
        public void Set_t09bestilling_InsertCommand()
        {
            try
            {
                string sql = "insert into t09bestilling "
                     + "(bestref_k, reslager_k, bestdato, best_id, lev_k, "
                     + "rel_best, levdato, bestinfo_t, status, statusdato, "
                     + "konto, kostnadssted, kost_ansvarlig, kost_ansvarlig_firma, prosj_ref, "
                     + "rel_objectid, anmodet_av, anmodet_dato, leder_sign, leder_sign_av, "
                     + "leder_sign_dato, referansekode, behovsproves, onsket_lev_dato, budsjettert, "
                     + "varekjop, tjenester, inventarprotokoll, midler_tilgj, ekstra_midler_godkjent, "
                     + "ekstra_midler_godkjent_av, ekstra_midler_godkjent_dato, anmodn_godkjent, anmodn_godkjent_av, anmodn_godkjent_dato, "
                     + "anmodn_avvist, anmodn_avvist_av, anmodn_avvist_dato, rel_avtale, bestilling_godkjent, "
                     + "bestilling_godkjent_av, bestilling_godkjent_dato, anbudstype, behovsmelding_ref, opprettet_av, "
                     + "opprettet_dato, kategori, historikk, " + FDVLib.cStartData.timestampfieldname + ") "
                     + "values "
                     + "(?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "
                     + "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "
                     + "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "
                     + "?, ?, ?, ?, ?, ?, ?, ?, ?, ?, "
                     + "?, ?, ?, ?, ?, ?, ?, ?, ? )";

                activeconn.NewInsertCommand(sql);
                activeconn.NewParameter("Insert", "bestref_k", "varchar2", 30);
                activeconn.NewParameter("Insert", "reslager_k", "varchar2", 10);
                activeconn.NewParameter("Insert", "bestdato", "date", 70);
                activeconn.NewParameter("Insert", "best_id", "varchar2", 10);
                activeconn.NewParameter("Insert", "lev_k", "varchar2", 10);

                activeconn.NewParameter("Insert", "rel_best", "varchar2", 30);
                activeconn.NewParameter("Insert", "levdato", "date", 70);
                activeconn.NewParameter("Insert", "bestinfo_t", "varchar2", 4000);
                activeconn.NewParameter("Insert", "status", "varchar2", 15);
                activeconn.NewParameter("Insert", "statusdato", "date", 70);

                activeconn.NewParameter("Insert", "konto", "varchar2", 30);
                activeconn.NewParameter("Insert", "kostnadssted", "varchar2", 30);
                activeconn.NewParameter("Insert", "kost_ansvarlig", "varchar2", 10);
                activeconn.NewParameter("Insert", "kost_ansvarlig_firma", "varchar2", 30);
                activeconn.NewParameter("Insert", "prosj_ref", "varchar2", 30);

                // rel_objectid and rel_avtale are the only int-bound columns in this command.
                // Every other column that is not a date is varchar2.
                activeconn.NewParameter("Insert", "rel_objectid", "int",0);
                activeconn.NewParameter("Insert", "anmodet_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "anmodet_dato", "date", 70);
                activeconn.NewParameter("Insert", "leder_sign", "varchar2", 1);
                activeconn.NewParameter("Insert", "leder_sign_av", "varchar2", 10);

                activeconn.NewParameter("Insert", "leder_sign_dato", "date", 70);
                activeconn.NewParameter("Insert", "referansekode", "varchar2", 30);
                activeconn.NewParameter("Insert", "behovsproves", "varchar2", 1);
                activeconn.NewParameter("Insert", "onsket_lev_dato", "date", 70);
                activeconn.NewParameter("Insert", "budsjettert", "varchar2", 1);

                activeconn.NewParameter("Insert", "varekjop", "varchar2", 1);
                activeconn.NewParameter("Insert", "tjenester", "varchar2", 1);
                activeconn.NewParameter("Insert", "inventarprotokoll", "varchar2", 1);
                activeconn.NewParameter("Insert", "midler_tilgj", "varchar2", 1);
                activeconn.NewParameter("Insert", "ekstra_midler_godkjent", "varchar2", 1);

                activeconn.NewParameter("Insert", "ekstra_midler_godkjent_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "ekstra_midler_godkjent_dato", "date", 70);
                activeconn.NewParameter("Insert", "anmodn_godkjent", "varchar2", 1);
                activeconn.NewParameter("Insert", "anmodn_godkjent_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "anmodn_godkjent_dato", "date", 70);

                activeconn.NewParameter("Insert", "anmodn_avvist", "varchar2", 1);
                activeconn.NewParameter("Insert", "anmodn_avvist_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "anmodn_avvist_dato", "date", 70);
                activeconn.NewParameter("Insert", "rel_avtale", "int",0);
                activeconn.NewParameter("Insert", "bestilling_godkjent", "varchar2", 1);

                activeconn.NewParameter("Insert", "bestilling_godkjent_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "bestilling_godkjent_dato", "date", 70);
                activeconn.NewParameter("Insert", "anbudstype", "varchar2", 10);
                activeconn.NewParameter("Insert", "behovsmelding_ref", "varchar2", 30);
                activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);

                activeconn.NewParameter("Insert", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
                activeconn.NewParameter("Insert", "historikk", "varchar2", 4000);
                // The timestamp is bound as varchar2 with size 30, as in the delete and update
                // commands. It is the last column in the list, so it is also the last parameter.
                activeconn.NewParameter("Insert", FDVLib.cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Loads an update of all 49 columns that is guarded by both key and timestamp, giving 51
        /// positional parameters: 49 SET markers, then bestref_k and the timestamp again for the
        /// WHERE clause. The key and timestamp are each bound twice, with NewParameterNew for their
        /// SET markers and NewParameterOld for their WHERE markers. When the stored timestamp no
        /// longer equals the one bound for the WHERE clause, no row matches and nothing is updated.
        /// </summary>
        public void Set_t09bestilling_UpdateCommand()
        {
            try
            {
                // The timestamp column name is joined into the text twice, once in SET and once in
                // WHERE, so a change to timestampfieldname affects both places.
                string sql = "Update t09bestilling  "
                                  + "set bestref_k = ?, reslager_k = ?, bestdato = ?, best_id = ?, lev_k = ?,  "
                                  + "rel_best = ?, levdato = ?, bestinfo_t = ?, status = ?, statusdato = ?,  "
                                  + "konto = ?, kostnadssted = ?, kost_ansvarlig = ?, kost_ansvarlig_firma = ?, prosj_ref = ?,  "
                                  + "rel_objectid = ?, anmodet_av = ?, anmodet_dato = ?, leder_sign = ?, leder_sign_av = ?,  "
                                  + "leder_sign_dato = ?, referansekode = ?, behovsproves = ?, onsket_lev_dato = ?, budsjettert = ?,  "
                                  + "varekjop = ?, tjenester = ?, inventarprotokoll = ?, midler_tilgj = ?, ekstra_midler_godkjent = ?,  "
                                  + "ekstra_midler_godkjent_av = ?, ekstra_midler_godkjent_dato = ?, anmodn_godkjent = ?, anmodn_godkjent_av = ?, anmodn_godkjent_dato = ?,  "
                                  + "anmodn_avvist = ?, anmodn_avvist_av = ?, anmodn_avvist_dato = ?, rel_avtale = ?, bestilling_godkjent = ?,  "
                                  + "bestilling_godkjent_av = ?, bestilling_godkjent_dato = ?, anbudstype = ?, behovsmelding_ref = ?, opprettet_av = ?, "
                                  + "opprettet_dato = ?, kategori = ?, historikk = ?, " + FDVLib.cStartData.timestampfieldname + " = ? "
                                  + "where bestref_k = ? and " + FDVLib.cStartData.timestampfieldname + " = ?";

                activeconn.NewUpdateCommand(sql);
                // Fills the first SET marker. Like the key in the t51spesial_verktoy update, it
                // uses NewParameterNew rather than NewParameter.
                activeconn.NewParameterNew("Update", "bestref_k", "varchar2", 30);
                activeconn.NewParameter("Update", "reslager_k", "varchar2", 10);
                activeconn.NewParameter("Update", "bestdato", "date", 70);
                activeconn.NewParameter("Update", "best_id", "varchar2", 10);
                activeconn.NewParameter("Update", "lev_k", "varchar2", 10);

                activeconn.NewParameter("Update", "rel_best", "varchar2", 30);
                activeconn.NewParameter("Update", "levdato", "date", 70);
                activeconn.NewParameter("Update", "bestinfo_t", "varchar2", 4000);
                activeconn.NewParameter("Update", "status", "varchar2", 15);
                activeconn.NewParameter("Update", "statusdato", "date", 70);

                activeconn.NewParameter("Update", "konto", "varchar2", 30);
                activeconn.NewParameter("Update", "kostnadssted", "varchar2", 30);
                activeconn.NewParameter("Update", "kost_ansvarlig", "varchar2", 10);
                activeconn.NewParameter("Update", "kost_ansvarlig_firma", "varchar2", 30);
                activeconn.NewParameter("Update", "prosj_ref", "varchar2", 30);

                activeconn.NewParameter("Update", "rel_objectid", "int",0);
                activeconn.NewParameter("Update", "anmodet_av", "varchar2", 10);
                activeconn.NewParameter("Update", "anmodet_dato", "date", 70);
                activeconn.NewParameter("Update", "leder_sign", "varchar2", 1);
                activeconn.NewParameter("Update", "leder_sign_av", "varchar2", 10);

                activeconn.NewParameter("Update", "leder_sign_dato", "date", 70);
                activeconn.NewParameter("Update", "referansekode", "varchar2", 30);
                activeconn.NewParameter("Update", "behovsproves", "varchar2", 1);
                activeconn.NewParameter("Update", "onsket_lev_dato", "date", 70);
                activeconn.NewParameter("Update", "budsjettert", "varchar2", 1);

                activeconn.NewParameter("Update", "varekjop", "varchar2", 1);
                activeconn.NewParameter("Update", "tjenester", "varchar2", 1);
                activeconn.NewParameter("Update", "inventarprotokoll", "varchar2", 1);
                activeconn.NewParameter("Update", "midler_tilgj", "varchar2", 1);
                activeconn.NewParameter("Update", "ekstra_midler_godkjent", "varchar2", 1);

                activeconn.NewParameter("Update", "ekstra_midler_godkjent_av", "varchar2", 10);
                activeconn.NewParameter("Update", "ekstra_midler_godkjent_dato", "date", 70);
                activeconn.NewParameter("Update", "anmodn_godkjent", "varchar2", 1);
                activeconn.NewParameter("Update", "anmodn_godkjent_av", "varchar2", 10);
                activeconn.NewParameter("Update", "anmodn_godkjent_dato", "date", 70);

                activeconn.NewParameter("Update", "anmodn_avvist", "varchar2", 1);
                activeconn.NewParameter("Update", "anmodn_avvist_av", "varchar2", 10);
                activeconn.NewParameter("Update", "anmodn_avvist_dato", "date", 70);
                activeconn.NewParameter("Update", "rel_avtale", "int",0);
                activeconn.NewParameter("Update", "bestilling_godkjent", "varchar2", 1);

                activeconn.NewParameter("Update", "bestilling_godkjent_av", "varchar2", 10);
                activeconn.NewParameter("Update", "bestilling_godkjent_dato", "date", 70);
                activeconn.NewParameter("Update", "anbudstype", "varchar2", 10);
                activeconn.NewParameter("Update", "behovsmelding_ref", "varchar2", 30);
                activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);

                activeconn.NewParameter("Update", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Update", "kategori", "varchar2", 10);
                activeconn.NewParameter("Update", "historikk", "varchar2", 4000);
                // Fills the 49th marker, the last one in the SET clause.
                activeconn.NewParameterNew("Update", FDVLib.cStartData.timestampfieldname, "varchar2", 30);
                // These two calls fill the WHERE markers in the order they appear, key first and
                // then timestamp. Swapping them would compare each column with the other's value.
                activeconn.NewParameterOld("Update", "bestref_k", "varchar2", 30);
                activeconn.NewParameterOld("Update", FDVLib.cStartData.timestampfieldname, "varchar2", 30);
            }
            catch (Exception)
            {

            }
        }


        #endregion




    }
}
