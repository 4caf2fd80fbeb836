/*
 * Builds and runs the database commands for the order table t09bestilling and the delete command
 * for its line table t10bestillings_linje, as part of the partial class cRelTables. The insert and
 * update savers first fill in row values such as creator, timestamps, generated order codes and a
 * default cost centre. Every Save_ method then sets the matching delete, insert or update command
 * on the shared activeconn, hands it the DataTable and returns "OK" or an error text.
 * GetNextOrderCode makes order codes from per-category parameters: a prefix, a digit count and a
 * suffix, with YEAR or YEARTWO replaced by the current year and the number continuing from the
 * highest one already stored. The select text, the parameter lists and the DataTable from
 * t09bestilling_DataSet all list the same 49 columns in the same order, so a column added to one
 * must be added to all.
 */
using System;
using System.Data;
using System.Collections.Generic;
using JTDBConn;
using JTLib;

namespace WELDEBEX
{
    public partial class cRelTables : IDisposable
    {
        // Selects

        // *t09bestilling SELECT
        public static string Select_t09bestilling
        {
           // The 49 columns come back in the same order as the insert parameters and the DataTable
           // columns further down. The timestamp column is read with each row because the delete
           // and update commands match on it.
           get { return "select bestref_k, reslager_k, bestdato, best_id, lev_k, rel_best, levdato, bestinfo_t, status, " +
                        "statusdato, konto, kostnadssted, kost_ansvarlig, kost_ansvarlig_firma, prosj_ref, rel_objectid, anmodet_av, " +
                        "anmodet_dato, leder_sign, leder_sign_av, leder_sign_dato, referansekode, behovsproves, onsket_lev_dato, " +
                        "budsjettert, varekjop, tjenester, inventarprotokoll, midler_tilgj, ekstra_midler_godkjent, ekstra_midler_godkjent_av, " +
                        "ekstra_midler_godkjent_dato, anmodn_godkjent, anmodn_godkjent_av, anmodn_godkjent_dato, anmodn_avvist, anmodn_avvist_av, " +
                        "anmodn_avvist_dato, rel_avtale, bestilling_godkjent, bestilling_godkjent_av, bestilling_godkjent_dato, anbudstype, " +
                        "behovsmelding_ref, opprettet_av, opprettet_dato, kategori, historikk, timestamp  " +
                        "from t09bestilling"; }
        }

        /// <summary>
        /// Sets up on activeconn a delete that removes a row only when both its key and its
        /// timestamp equal the bound values. The save methods give a row a new timestamp on every
        /// insert and update, so a row saved again since those values were taken matches nothing
        /// and stays.
        /// </summary>
        public void Set_t09bestilling_DeleteCommand()
        {
            // Any exception while building the command is caught and ignored, here and in the
            // other Set_ methods, so the method returns normally either way.
            try
            {
                string sqlcmd = "Delete from t09bestilling where bestref_k = ? and timestamp = ?";

                activeconn.NewDeleteCommand(sqlcmd);

                // The two parameters fill the two question marks in order, key first and then
                // timestamp, so they must be added in that order.
                activeconn.NewParameterOld("Delete", "bestref_k", "varchar2", 30);
                activeconn.NewParameterOld("Delete", "timestamp", "varchar2", 30);
            }
            catch (Exception )
            { }
        } //Set_t09bestilling_DeleteCommand

        /// <summary>
        /// Sets up on activeconn an insert of all 49 columns. Each parameter fills the next
        /// question mark, so the column list, the 49 question marks and the 49 parameters must grow
        /// and be reordered together.
        /// </summary>
        public void Set_t09bestilling_InsertCommand()
        {
            try
            {
                string sqlcmd = "insert into t09bestilling (bestref_k, reslager_k, bestdato, best_id, lev_k, rel_best, " +
                           "levdato, bestinfo_t, status, statusdato, konto, kostnadssted, kost_ansvarlig, kost_ansvarlig_firma, " +
                           "prosj_ref, rel_objectid, anmodet_av, anmodet_dato, leder_sign, leder_sign_av, leder_sign_dato, " +
                           "referansekode, behovsproves, onsket_lev_dato, budsjettert, varekjop, tjenester, inventarprotokoll, midler_tilgj, " +
                           "ekstra_midler_godkjent, ekstra_midler_godkjent_av, ekstra_midler_godkjent_dato, anmodn_godkjent, " +
                           "anmodn_godkjent_av, anmodn_godkjent_dato, anmodn_avvist, anmodn_avvist_av, anmodn_avvist_dato, " +
                           "rel_avtale, bestilling_godkjent, bestilling_godkjent_av, bestilling_godkjent_dato, anbudstype, " +
                           "behovsmelding_ref, opprettet_av, opprettet_dato, kategori, historikk, timestamp) " +
                           "values (?, ?, ?, ?, ?, ?, " +
                           "?, ?, ?, ?, ?, ?, ?, ?, " +
                           "?, ?, ?, ?, ?, ?, ?, " +
                           "?, ?, ?, ?, ?, ?, ?, ?, " +
                           "?, ?, ?, ?, ?, ?, ?, ?, ?, " +
                           "?, ?, ?, ?, ?, " +
                           "?, ?, ?, ?, ?, ?)";

                activeconn.NewInsertCommand(sqlcmd);

                // Types and varchar sizes here are the same as in the update command, so a change
                // to a column width has to be made in both lists.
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
                activeconn.NewParameter("Insert", "rel_objectid", "int", 0);
                activeconn.NewParameter("Insert", "anmodet_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "anmodet_dato", "date", 70);
                activeconn.NewParameter("Insert", "leder_sign", "varchar2", 1);
                activeconn.NewParameter("Insert", "leder_sign_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "leder_sign_dato", "date", 70);
                activeconn.NewParameter("Insert", "referansekode", "varchar2", 30);
                activeconn.NewParameter("Insert", "behovsproves", "varchar2", 1);
                activeconn.NewParameter("Insert", "onsket_lev_dato", "date",70);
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
                activeconn.NewParameter("Insert", "anmodn_godkjent_dato", "date",70);
                activeconn.NewParameter("Insert", "anmodn_avvist", "varchar2", 1);
                activeconn.NewParameter("Insert", "anmodn_avvist_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "anmodn_avvist_dato", "date", 70);
                activeconn.NewParameter("Insert", "rel_avtale", "int", 0);
                activeconn.NewParameter("Insert", "bestilling_godkjent", "varchar2", 1);
                activeconn.NewParameter("Insert", "bestilling_godkjent_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "bestilling_godkjent_dato", "date", 70);
                activeconn.NewParameter("Insert", "anbudstype", "varchar2", 10);
                activeconn.NewParameter("Insert", "behovsmelding_ref", "varchar2", 30);
                activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Insert", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Insert", "kategori", "varchar2", 10);
                activeconn.NewParameter("Insert", "historikk", "varchar2", 4000);
                activeconn.NewParameter("Insert", "timestamp", "varchar2", 30);
            }
            catch (Exception )
            {}
        } //Set_t09bestilling_InsertCommand

        /// <summary>
        /// Sets up on activeconn an update that rewrites all 49 columns, the key included, and
        /// picks the row by key and timestamp in the where clause. The parameter list therefore has
        /// 51 entries: 49 for the set clause in column order, then two for the where clause.
        /// </summary>
        public void Set_t09bestilling_UpdateCommand()
        {
            try
            {
                string sqlcmd = "Update t09bestilling set bestref_k = ?, reslager_k = ?, bestdato = ?, " +
                           "best_id = ?, lev_k = ?, rel_best = ?, levdato = ?, bestinfo_t = ?, status = ?, statusdato = ?, " +
                           "konto = ?, kostnadssted = ?, kost_ansvarlig = ?, kost_ansvarlig_firma = ?, prosj_ref = ?, rel_objectid = ?, " +
                           "anmodet_av = ?, anmodet_dato = ?, leder_sign = ?, leder_sign_av = ?, leder_sign_dato = ?, referansekode = ?, behovsproves = ?, " +
                           "onsket_lev_dato = ?, budsjettert = ?, varekjop = ?, tjenester = ?, inventarprotokoll = ?, midler_tilgj = ?, " +
                           "ekstra_midler_godkjent = ?, ekstra_midler_godkjent_av = ?, ekstra_midler_godkjent_dato = ?, anmodn_godkjent = ?, " +
                           "anmodn_godkjent_av = ?, anmodn_godkjent_dato = ?, anmodn_avvist = ?, anmodn_avvist_av = ?, anmodn_avvist_dato = ?, " +
                           "rel_avtale = ?, bestilling_godkjent = ?, bestilling_godkjent_av = ?, bestilling_godkjent_dato = ?, anbudstype = ?, " +
                           "behovsmelding_ref = ?, opprettet_av = ?, opprettet_dato = ?, kategori = ?, historikk = ?, timestamp = ? where bestref_k = ? and timestamp = ?";

                activeconn.NewUpdateCommand(sqlcmd);

                // bestref_k and timestamp are each bound twice. The set clause's bestref_k here
                // and its timestamp at the end use NewParameterNew, the last two entries use
                // NewParameterOld, and every other column uses NewParameter.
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
                activeconn.NewParameter("Update", "rel_objectid", "int", 0);
                activeconn.NewParameter("Update", "anmodet_av", "varchar2", 10);
                activeconn.NewParameter("Update", "anmodet_dato", "date", 70);
                activeconn.NewParameter("Update", "leder_sign", "varchar2", 1);
                activeconn.NewParameter("Update", "leder_sign_av", "varchar2", 10);
                activeconn.NewParameter("Update", "leder_sign_dato", "date", 70);
                activeconn.NewParameter("Update", "referansekode", "varchar2", 30);
                activeconn.NewParameter("Update", "behovsproves", "varchar2", 1);
                activeconn.NewParameter("Update", "onsket_lev_dato", "date",70);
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
                activeconn.NewParameter("Update", "anmodn_godkjent_dato", "date",70);
                activeconn.NewParameter("Update", "anmodn_avvist", "varchar2", 1);
                activeconn.NewParameter("Update", "anmodn_avvist_av", "varchar2", 10);
                activeconn.NewParameter("Update", "anmodn_avvist_dato", "date", 70);
                activeconn.NewParameter("Update", "rel_avtale", "int", 0);
                activeconn.NewParameter("Update", "bestilling_godkjent", "varchar2", 1);
                activeconn.NewParameter("Update", "bestilling_godkjent_av", "varchar2", 10);
                activeconn.NewParameter("Update", "bestilling_godkjent_dato", "date", 70);
                activeconn.NewParameter("Update", "anbudstype", "varchar2", 10);
                activeconn.NewParameter("Update", "behovsmelding_ref", "varchar2", 30);
                activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
                activeconn.NewParameter("Update", "opprettet_dato", "date", 70);
                activeconn.NewParameter("Update", "kategori", "varchar2", 10);
                activeconn.NewParameter("Update", "historikk", "varchar2", 4000);
                activeconn.NewParameterNew("Update", "timestamp", "varchar2", 30);
                // These two fill the where clause. A row whose stored key or timestamp no longer
                // equals these values matches nothing, so the update leaves it alone.
                activeconn.NewParameterOld("Update", "bestref_k", "varchar2", 30);
                activeconn.NewParameterOld("Update", "timestamp", "varchar2", 30);
            }
            catch (Exception )
            { }
        } //Set_t09bestilling_UpdateCommand

        /// <summary>
        /// Adds to ds_object a new, empty table named s_table with the 49 t09bestilling columns,
        /// typed as string, DateTime or int to match the parameter types in the commands. If
        /// ds_object already holds a table with that name, DataSet.Tables.Add throws, the exception
        /// is caught and the dataset is left as it was.
        /// </summary>
        public void t09bestilling_DataSet(ref System.Data.DataSet ds_object, string s_table)
        {
            try
            {
                System.Data.DataTable objectTableT = new System.Data.DataTable(s_table);
                objectTableT.Columns.Add(new System.Data.DataColumn("bestref_k", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("reslager_k", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("bestdato", typeof(DateTime)));
                objectTableT.Columns.Add(new System.Data.DataColumn("best_id", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("lev_k", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("rel_best", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("levdato", typeof(DateTime)));
                objectTableT.Columns.Add(new System.Data.DataColumn("bestinfo_t", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("status", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("statusdato", typeof(DateTime)));
                objectTableT.Columns.Add(new System.Data.DataColumn("konto", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("kostnadssted", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("kost_ansvarlig", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("kost_ansvarlig_firma", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("prosj_ref", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("rel_objectid", typeof(int)));
                objectTableT.Columns.Add(new System.Data.DataColumn("anmodet_av", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("anmodet_dato", typeof(DateTime)));
                objectTableT.Columns.Add(new System.Data.DataColumn("leder_sign", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("leder_sign_av", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("leder_sign_dato", typeof(DateTime)));
                objectTableT.Columns.Add(new System.Data.DataColumn("referansekode", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("behovsproves", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("onsket_lev_dato", typeof(DateTime)));
                objectTableT.Columns.Add(new System.Data.DataColumn("budsjettert", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("varekjop", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("tjenester", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("inventarprotokoll", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("midler_tilgj", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("ekstra_midler_godkjent", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("ekstra_midler_godkjent_av", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("ekstra_midler_godkjent_dato", typeof(DateTime)));
                objectTableT.Columns.Add(new System.Data.DataColumn("anmodn_godkjent", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("anmodn_godkjent_av", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("anmodn_godkjent_dato", typeof(DateTime)));
                objectTableT.Columns.Add(new System.Data.DataColumn("anmodn_avvist", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("anmodn_avvist_av", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("anmodn_avvist_dato", typeof(DateTime)));
                objectTableT.Columns.Add(new System.Data.DataColumn("rel_avtale", typeof(int)));
                objectTableT.Columns.Add(new System.Data.DataColumn("bestilling_godkjent", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("bestilling_godkjent_av", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("bestilling_godkjent_dato", typeof(DateTime)));
                objectTableT.Columns.Add(new System.Data.DataColumn("anbudstype", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("behovsmelding_ref", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("opprettet_av", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("opprettet_dato", typeof(DateTime)));
                objectTableT.Columns.Add(new System.Data.DataColumn("kategori", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("historikk", typeof(string)));
                objectTableT.Columns.Add(new System.Data.DataColumn("timestamp", typeof(string)));
                // legg singel-tabell til objektet
                ds_object.Tables.Add(objectTableT);
            }
            catch (Exception )
            { }
        } //t09bestilling_DataSet

        // End functions

        // Save

        public string Save_t09bestilling_delete(ref DataSet ds, string s_table)
        {
            // Returned as it is when nothing fails. Otherwise the text of the caught exception
            // replaces it.
            string s_result = "OK";
            try
            {
                // Lagre i valgt *t0.. tabell
                DataTable dt = ds.Tables[s_table];
                // DataSet.Tables gives null for an unknown table name, so a missing s_table
                // deletes nothing and still returns OK.
                if (dt != null)
                {
                    // DELETE
                    Set_t09bestilling_DeleteCommand();
                    // Slett i databasen
                    s_result = activeconn.DeleteFromTable(ref dt);
                }
            }
            catch (cDBException ex)
            {
                // A connection-layer error is reported by its JTMessage and any other exception by
                // its Message. Neither is rethrown, so callers must compare the returned text with
                // OK.
                s_result = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_result = ex.Message;
            }
            finally
            {
            }
            return s_result;
        } //Save_t09bestilling_delete

        /// <summary>
        /// Builds the next order code for category s_cat and returns it in s_newaltcode, with its
        /// number in i_newno. An i_newno of 0 means the next number is looked up in s_fieldname of
        /// s_tablename. Any other value is taken as the last number handed out and is only
        /// incremented, which is how Save_t09bestilling_insert numbers several rows of one category
        /// with one query. Returns OK or an error text.
        /// </summary>
        public string GetNextOrderCode(ref string s_newaltcode, ref int i_newno, string s_tablename, string s_fieldname, string s_cat)
        {
            string s_result = "OK";
            try
            {
                // Neste nr hentes fra parameterverdi som spesifiserer formatet i nr
                // Format der siste del er nr 
                // Format med fast del (Apostrofer SKAL med i parametervririerne)
                // Format PREFIX NR SUFFIX i ulike lengder (feks 20080015 eller 80015M08)
                // prefix SKAL ha verdi, altså PREFIX eller SUFFIX (eller begge)
                string s_status_m = "";
                // These stay empty unless the category's switch is on, so the code then gets no
                // prefix or suffix.
                string s_prefix = "";
                string s_num = "";
                string s_suffix = "";

                // Each category reads its own on-switch and its own prefix, digit and suffix
                // parameters. An unknown category leaves everything empty, and the code falls
                // through to the branch that counts on from the saved numbers.
                if (s_cat == "ANMODN")
                {
                    s_status_m = JTLib.cStartData.GetJTParameter("AUT_BEST");

                    // The switch must be exactly the text true. Any other value leaves prefix,
                    // digit count and suffix empty.
                    if (s_status_m == "true")
                    {
                        s_prefix = JTLib.cStartData.GetJTParameter("BEST_PREFIX");             // bestillingsnr prefix
                        s_num = JTLib.cStartData.GetJTParameter("BEST_SIFFER");                // bestillingsnr siste del, antall siffer
                        s_suffix = JTLib.cStartData.GetJTParameter("BEST_SUFFIX");             // bestillingsnr suffix
                        // YEARTWO is tested before YEAR because YEAR is part of YEARTWO, and
                        // replacing YEAR first would leave TWO behind in the code. For a
                        // four-digit year, YEARTWO becomes its last two digits and YEAR becomes
                        // all four.
                        if (s_suffix.IndexOf("YEAR") > -1)     //Set År String
                        {
                            if (s_suffix.IndexOf("YEARTWO") > -1)
                            {
                                s_suffix = s_suffix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                            }
                            else
                            {
                                s_suffix = s_suffix.Replace("YEAR", DateTime.Now.Year.ToString());
                            }
                        }
                        // The prefix gets the same year substitution as the suffix, so the year
                        // can sit at either end of the code.
                        if (s_prefix.IndexOf("YEAR") > -1)     //Set År String
                        {
                            if (s_prefix.IndexOf("YEARTWO") > -1)
                            {
                                s_prefix = s_prefix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                            }
                            else
                            {
                                s_prefix = s_prefix.Replace("YEAR", DateTime.Now.Year.ToString());
                            }
                        }
                    }
                }
                else
                {
                    // BESTORDER follows the same steps as ANMODN, reading its own BESTORDER_
                    // parameters.
                    if (s_cat == "BESTORDER")
                    {
                        s_status_m = JTLib.cStartData.GetJTParameter("AUT_BESTORDER");

                        if (s_status_m == "true")
                        {
                            s_prefix = JTLib.cStartData.GetJTParameter("BESTORDER_PREFIX");        // bestillingsnr prefix
                            s_num = JTLib.cStartData.GetJTParameter("BESTORDER_SIFFER");           // bestillingsnr siste del, antall siffer
                            s_suffix = JTLib.cStartData.GetJTParameter("BESTORDER_SUFFIX");
                            if (s_suffix.IndexOf("YEAR") > -1)     //Set År String
                            {
                                if (s_suffix.IndexOf("YEARTWO") > -1)
                                {
                                    s_suffix = s_suffix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                                }
                                else
                                {
                                    s_suffix = s_suffix.Replace("YEAR", DateTime.Now.Year.ToString());
                                }
                            }
                            if (s_prefix.IndexOf("YEAR") > -1)     //Set År String
                            {
                                if (s_prefix.IndexOf("YEARTWO") > -1)
                                {
                                    s_prefix = s_prefix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                                }
                                else
                                {
                                    s_prefix = s_prefix.Replace("YEAR", DateTime.Now.Year.ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        // MANUAL follows the same steps, reading the MOTTAK_ parameters.
                        if (s_cat == "MANUAL")
                        {
                            s_status_m = JTLib.cStartData.GetJTParameter("AUT_MOTTAK");

                            if (s_status_m == "true")
                            {
                                s_prefix = JTLib.cStartData.GetJTParameter("MOTTAK_PREFIX");          // bestillingsnr prefix
                                s_num = JTLib.cStartData.GetJTParameter("MOTTAK_SIFFER");               // bestillingsnr siste del, antall siffer
                                s_suffix = JTLib.cStartData.GetJTParameter("MOTTAK_SUFFIX");
                                if (s_suffix.IndexOf("YEAR") > -1)     //Set År String
                                {
                                    if (s_suffix.IndexOf("YEARTWO") > -1)
                                    {
                                        s_suffix = s_suffix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                                    }
                                    else
                                    {
                                        s_suffix = s_suffix.Replace("YEAR", DateTime.Now.Year.ToString());
                                    }
                                }
                                if (s_prefix.IndexOf("YEAR") > -1)     //Set År String
                                {
                                    if (s_prefix.IndexOf("YEARTWO") > -1)
                                    {
                                        s_prefix = s_prefix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                                    }
                                    else
                                    {
                                        s_prefix = s_prefix.Replace("YEAR", DateTime.Now.Year.ToString());
                                    }
                                }
                            }
                        }
                    }
                }

                // A missing, zero or non-numeric digit count leaves i_num at 0, which sends the
                // code down the unpadded branch below.
                int i_num = 0;
                if (s_num != null && s_num.Length > 0)
                {
                    try
                    {
                        // A failed parse is ignored on purpose so i_num keeps 0.
                        i_num = System.Convert.ToInt32(s_num);
                    }
                    catch { }
                }


                // The padded path runs only for a switched-on category with a positive digit count
                // and no number carried in from an earlier row.
                if (s_status_m == "true" && i_num > 0 && i_newno == 0)
                {
                    // These are 1-based positions for SQL substr. With prefix AB, 4 digits and
                    // suffix X: s_nr_start 3, s_suffix_start 7, s_totallen 6 and s_numlen 5.
                    // s_numlen is used only when there is no prefix.
                    int i_pre_len = s_prefix.Length;
                    int i_post_len = s_suffix.Length;
                    string s_sqlcmd = "";
                    int s_nr_start = i_pre_len + 1;
                    int s_suffix_start = i_pre_len + i_num + 1;
                    int s_totallen = i_pre_len + i_num;
                    int s_numlen = i_num + 1;

                    if (i_pre_len > 0)
                    {
                        if (i_post_len > 0)
                        {
                            // With prefix AB, 4 digits and suffix X, this reads substr(f, 3, 4)
                            // from codes whose first 2 characters are AB and whose character at
                            // position 7 is X. It takes the largest of those numbers plus 1, and
                            // nvl gives 1 when none match. Codes AB0007X and AB0012X give 13, so
                            // the new code is AB0013X.
                            s_sqlcmd = "select nvl(max(to_number(substr(" + s_fieldname + ", " + s_nr_start.ToString() + ", " + i_num + "))), 0)+ 1 " +
                                       "from " + s_tablename + " where substr(" + s_fieldname + ", 1, " + i_pre_len.ToString()                                             // bestref_k typ: 2008NR
                                       + ") = '" + s_prefix.Replace("'", "''") + "' and substr(" + s_fieldname + ", " + s_suffix_start.ToString() + ", " + i_post_len.ToString() + ") = '" + s_suffix.Replace("'", "''")
                                       + "' and jobt_dbpk.is_number(substr(" + s_fieldname + ", " + s_nr_start.ToString() + ", " + i_num.ToString() + ")) = 1";
                        }
                        else
                        {
                            // With a prefix and no suffix, the length test keeps only codes of
                            // exactly prefix plus digit-count characters. Codes with the same
                            // prefix that carry extra characters, such as a suffix, are left out
                            // of the max.
                            s_sqlcmd = "select nvl(max(to_number(substr(" + s_fieldname + ", " + s_nr_start.ToString() + ", " + i_num + "))), 0)+ 1 " +
                                       "from " + s_tablename + " where substr(" + s_fieldname + ", 1, " + i_pre_len.ToString()                                             // bestref_k typ: 2008NR
                                       + ") = '" + s_prefix.Replace("'", "''") + "' and length(" + s_fieldname + ") = " + s_totallen.ToString() + " and jobt_dbpk.is_number(substr(" + s_fieldname + ", " + s_nr_start.ToString() + ", " + i_num.ToString() + ")) = 1";
                        }
                    }
                    else
                    {
                        // With no prefix, the number is the first i_num characters. A code counts
                        // if the suffix follows right after them or if the code is exactly i_num
                        // long. With 4 digits and suffix M, s_numlen 5 reads 1 character from
                        // position 5, so 0042M counts. Single quotes in the prefix and suffix are
                        // doubled here and above so the values stay inside their SQL string
                        // literals.
                        s_sqlcmd = "select nvl(max(to_number(substr(" + s_fieldname + ", 1, " + i_num + "))), 0)+ 1 " +
                                         "from " + s_tablename + " where ((substr(" + s_fieldname + ", " + s_numlen.ToString() + ", " + i_post_len.ToString()                                             // bestref_k typ: NR2008
                                         + ") = '" + s_suffix.Replace("'", "''") + "') or (length(" + s_fieldname + ") = " + i_num.ToString() +
                                         ")) and jobt_dbpk.is_number(substr(" + s_fieldname + ", 1, " + i_num.ToString() + ")) = 1";
                    }


                    // i_newno is passed by ref to receive the query result. A non-OK result
                    // becomes a cDBException so the outer catch reports it.
                    s_result = activeconn.GetInteger(s_sqlcmd, ref i_newno);
                    if (s_result != "OK")
                    { throw new cDBException(s_result); }
                }
                else if (i_newno == 0)
                {
                    // The category is off, unknown or has no digit count, so the number is not
                    // padded. The first code of a save counts on from the highest number saved
                    // between this prefix and suffix (both empty when the category is off), so
                    // that each save does not start at 1 again.
                    string s_nr = "substr(" + s_fieldname + ", " + (s_prefix.Length + 1).ToString() + ", length(" + s_fieldname + ") - " + (s_prefix.Length + s_suffix.Length).ToString() + ")";
                    DataSet ds_nr = new DataSet();
                    // With prefix AB and suffix X kept because the digit count is 0, the like
                    // pattern is AB%X and s_nr is substr(f, 3, length(f) - 3). AB17X yields 17, so
                    // the next number is 18 and the code is AB18X.
                    activeconn.NewSelectCommand("select nvl(max(to_number(" + s_nr + ")), 0)+ 1 from " + s_tablename + " where " + s_fieldname + " like ? and jobt_dbpk.is_number(" + s_nr + ") = 1");
                    // The like pattern is bound as a parameter, while s_fieldname and s_tablename
                    // are pasted into the SQL text.
                    activeconn.NewParameterValue("Select", s_fieldname, "varchar2", 255, s_prefix + "%" + s_suffix);
                    s_result = activeconn.GetDataSetForSelectCommand(ref ds_nr, "nr");
                    if (s_result != "OK")
                    { throw new cDBException(s_result); }
                    // An aggregate query without grouping returns one row even when nothing
                    // matches, and nvl turns its null into 0, so Rows[0] exists and the first
                    // number is 1.
                    i_newno = Convert.ToInt32(ds_nr.Tables["nr"].Rows[0][0]);
                }
                else
                {
                    // Later codes of the same save count up in memory.
                    i_newno++;
                }
                // PadLeft fills with zeros up to i_num digits, so 13 with 4 digits becomes 0013.
                // With i_num 0 nothing is added, and a number longer than i_num is not cut, so the
                // code just grows longer.
                s_newaltcode = s_prefix + i_newno.ToString().PadLeft(i_num, '0') + s_suffix;
            }
            catch (cDBException ex)
            {
                s_result = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_result = ex.Message;
            }
            finally
            {
            }
            return s_result;
        } // GetNextOrderCode

        /// <summary>
        /// Prepares each added row of s_table, then inserts the table through activeconn. Each
        /// added row gets its creator, creation time and timestamp, and a blank bestref_k is filled
        /// with a generated code for the row's kategori. ANMODN rows also get their requester, and
        /// for one customer ID a blank cost centre is filled with the default. Any failure, code
        /// generation included, stops the method before the insert and comes back as error text;
        /// rows already changed in memory keep their new values.
        /// </summary>
        public string Save_t09bestilling_insert(ref DataSet ds_object, string s_table)
        {
            string s_result = "OK";
            try
            {
                // Lagre i valgt *t0.. tabell
                DataTable dt = ds_object.Tables[s_table];
                if (dt != null)
                {
                    DataRow dtr;
                    string s_nextno = "";
                    // This is kept per category across rows. After the first generated number of a
                    // category is read from the database, later rows of that category in the same
                    // batch count up in memory without querying again.
                    int i_nextno = 0;
                    // Maps each kategori to the last number handed out for it in this batch.
                    Dictionary<string, int> d_catno = new Dictionary<string, int>();

                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        dtr = dt.Rows[i];
                        // Only added rows are stamped. Rows in other states are left as they are,
                        // but the whole table still goes to InsertIntoTable.
                        if (dtr.RowState == DataRowState.Added)
                        {
                            // Creator and creation time are overwritten on every added row,
                            // whatever the caller put there.
                            dtr["opprettet_av"] = JTLib.cStartData.JTUser;
                            dtr["opprettet_dato"] = DateTime.Now;

                            // This timestamp is what the delete and update where clauses later
                            // match on.
                            dtr["timestamp"] = (JTLib.cFunctions.JTTicks().ToString());
                            dtr.EndEdit();

                            // Update default no
                            if (dtr["bestref_k"].ToString().Length == 0)
                            {
                                // The number is picked per row's kategori, and each category
                                // keeps its own counter across rows in the batch.
                                string s_rowcat = dtr["kategori"].ToString();
                                // TryGetValue sets i_nextno to 0 for a category not yet seen in
                                // this batch, which makes GetNextOrderCode query the database. A
                                // seen category passes its last number and gets that number plus
                                // one. For rows ANMODN, ANMODN, BESTORDER, the first ANMODN
                                // queries (say it gets 5), the second gets 6 without a query, and
                                // BESTORDER runs its own query.
                                d_catno.TryGetValue(s_rowcat, out i_nextno);
                                s_result = GetNextOrderCode(ref s_nextno, ref i_nextno, "t09bestilling", "bestref_k", s_rowcat);
                                if (s_result != "OK")
                                { throw new cDBException(s_result); }
                                // Storing the number back lets the next row of the same category
                                // continue from it. Rows that already carry a bestref_k never move
                                // the counter.
                                d_catno[s_rowcat] = i_nextno;

                                dtr["bestref_k"] = s_nextno;
                            }
                            // Only ANMODN rows get requester and request date, and these overwrite
                            // whatever the row held.
                            if (dtr["kategori"].ToString() == "ANMODN")
                            {
                                dtr["anmodet_av"] = JTLib.cStartData.JTUser;
                                dtr["anmodet_dato"] = DateTime.Now;
                            }

                            if (JTLib.cStartData.CustomerID == "2001")
                            {
                                // A DBNull cell gives an empty string from ToString, so the length
                                // test catches a missing cost centre as well as an empty one.
                                if (dtr["kostnadssted"] == null || dtr["kostnadssted"].ToString() == null || dtr["kostnadssted"].ToString().Length == 0)
                                {
                                    dtr["kostnadssted"] = JTLib.cStartData.DefaultCostCentre;
                                }
                            }

                            dtr.EndEdit();
                        }
                    }
                    // INSERT
                    Set_t09bestilling_InsertCommand();
                    // Insert til databasen
                    s_result = activeconn.InsertIntoTable(ref dt);
                }
            }
            catch (cDBException ex)
            {
                s_result = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_result = ex.Message;
            }
            finally
            {
            }
            return s_result;
        } // Save_t09bestilling_insert


        /// <summary>
        /// Gives each modified row a fresh timestamp and, for the same customer ID as the insert,
        /// the default cost centre when it is blank. It then runs the update through activeconn.
        /// The new timestamp is written by the set clause, while the where clause matches on the
        /// separately bound timestamp parameter.
        /// </summary>
        public string Save_t09bestilling_update(ref DataSet ds_object, string s_table)
        {
            string s_result = "OK";
            try
            {
                // Lagre i valgt *t0.. tabell
                DataTable dt = ds_object.Tables[s_table];
                if (dt != null)
                {
                    DataRow dtr;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        dtr = dt.Rows[i];
                        // Added, deleted and unchanged rows get no new timestamp here, though the
                        // whole table is passed to UpdateTable.
                        if (dtr.RowState == DataRowState.Modified)
                        {
                            dtr["timestamp"] = (JTLib.cFunctions.JTTicks().ToString());
                            if (JTLib.cStartData.CustomerID == "2001")
                            {
                                // As in the insert, DBNull reads as an empty string, so the length
                                // test decides whether the default cost centre is filled in.
                                if (dtr["kostnadssted"] == null || dtr["kostnadssted"].ToString() == null || dtr["kostnadssted"].ToString().Length == 0)
                                {
                                    dtr["kostnadssted"] = JTLib.cStartData.DefaultCostCentre;
                                }
                            }
                            dtr.EndEdit();

                        }
                    }
                    // UPDATE
                    Set_t09bestilling_UpdateCommand();
                    // Oppdater databasen
                    s_result = activeconn.UpdateTable(ref dt);
                }
            }
            catch (cDBException ex)
            {
                s_result = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_result = ex.Message;
            }
            finally
            {
            }
            return s_result;
        } // Save_t09bestilling_update



        // selecter
        #region Transaction SELECTERS TABLES ============================================================================================================

        public static string Select_t10bestillings_linje
        {
            // Returns the select text held in the static member sel_t10bestillings_linje.
            get { return sel_t10bestillings_linje; }
        }



        #endregion Transaction SELECTERS TABLES -----------------------------------------------------------------------------------------------------------

        // commands:


        #region Transaction COMMANDS TABLES ============================================================================================================


        // *t10bestillings_linje DELETE
        public void Set_t10bestillings_linje_DeleteCommand()
        {
            try
            {
                // Order lines are picked by order key and line index only. With no timestamp in
                // the where clause, a line is deleted even if it changed after it was read.
                string sqlcmd = "Delete from t10bestillings_linje where bestref_k = ? and indeks = ?";

                activeconn.NewDeleteCommand(sqlcmd);

                // Key first, then indeks, matching the order of the two question marks.
                activeconn.NewParameterOld("Delete", "bestref_k", "varchar2", 30);
                activeconn.NewParameterOld("Delete", "indeks", "int", 0);
            }
            catch (Exception )
            { }
        } //Set_t10bestillings_linje_DeleteCommand

        #endregion Transaction COMMANDS TABLESS-----------------------------------------------------------------------------------------
    }
}
