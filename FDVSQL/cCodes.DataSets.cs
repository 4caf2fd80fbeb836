/*
 * Builds two kinds of database plumbing for code and register tables: parameterised UPDATE
 * statements and empty in-memory DataTable schemas. Each Set_..._UpdateCommand method writes one
 * SQL string with positional ? placeholders, hands it to the shared activeconn member, then
 * registers one parameter per placeholder in the same left-to-right order. The ..._DataSet methods
 * each create a DataTable whose name and column names match the database table and add it to the
 * DataSet the caller passes. No method here calls another, so each can run on its own, but
 * parameters must follow their NewUpdateCommand call.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.ComponentModel;

namespace FDVSQL
{
    public partial class cCodes : cObject
    {
        /// <summary>
        /// Updates bulk data of to DB with correct command,
        /// old parameters and new parameters
        /// </summary> 

        //Will update if instnavn and inst_k already excist in t18instans
        #region UpdateCommands
        ///******************************************************************Codes*****/// 
        private void Set_t172nedetidkost_UpdateCommand()
        {
            // Registers the update for a cost table keyed on eleven columns, kategori plus k1 to
            // k10. Any exception is caught and not rethrown, so the caller cannot tell whether
            // every parameter was added.
            try
            {
                // The statement has 21 SET placeholders and 11 WHERE placeholders, 32 in all,
                // matching the 32 parameter calls below. Every key column sits both in the SET
                // list and in the WHERE clause, so one statement can find a row by its key and
                // also write new key values.
                string s_SQLCommand = "Update t172nedetidkost set " +
                "kategori = ?, k1 = ?, k2 = ?, k3 = ?, k4 = ?, k5 = ?, k6 = ?, k7 = ?, k8 = ?, " +
                "k9 = ?, k10 = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, " +
                "beskrivelse_fr = ?, timepris1 = ?, timepris2 = ?, " +
                "timepris3 = ?, timepris4 = ? where kategori = ? and k1 = ? and k2 = ? and k3 = ? and k4 = ? and k5 = ? and k6 = ? " +
                "and k7 = ? and k8 = ? and k9 = ? and k10 = ?";

                //N EW PARAMETERS
                activeconn.NewUpdateCommand(s_SQLCommand);
                // The first eleven calls fill the eleven key placeholders at the front of the SET
                // list. Their order must match kategori, k1, k2 … k10 in the string, because ?
                // placeholders are matched by position, not by name.
                activeconn.NewParameterNew("Update", "kategori", "varchar2", 10);
                activeconn.NewParameterNew("Update", "k1", "varchar2", 10);
                activeconn.NewParameterNew("Update", "k2", "varchar2", 10);
                activeconn.NewParameterNew("Update", "k3", "varchar2", 10);
                activeconn.NewParameterNew("Update", "k4", "varchar2", 10);
                activeconn.NewParameterNew("Update", "k5", "varchar2", 10);
                activeconn.NewParameterNew("Update", "k6", "varchar2", 10);
                activeconn.NewParameterNew("Update", "k7", "varchar2", 10);
                activeconn.NewParameterNew("Update", "k8", "varchar2", 10);
                activeconn.NewParameterNew("Update", "k9", "varchar2", 10);
                activeconn.NewParameterNew("Update", "k10", "varchar2", 10);
                // Non-key columns use the plain NewParameter call rather than the New or Old
                // variants; the six description columns share the same 255 size.
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                // The four hourly price columns are registered as double with size 0, unlike the
                // sized varchar2 columns, and fill SET placeholders 18 to 21.
                activeconn.NewParameter("Update", "timepris1", "double", 0);
                activeconn.NewParameter("Update", "timepris2", "double", 0);
                activeconn.NewParameter("Update", "timepris3", "double", 0);
                activeconn.NewParameter("Update", "timepris4", "double", 0);
                // This last group of eleven lines up with the eleven WHERE placeholders and
                // repeats the key columns in the same order. Swapping two of these calls would
                // compare each value against the wrong column.
                activeconn.NewParameterOld("Update", "kategori", "varchar2", 10);
                activeconn.NewParameterOld("Update", "k1", "varchar2", 10);
                activeconn.NewParameterOld("Update", "k2", "varchar2", 10);
                activeconn.NewParameterOld("Update", "k3", "varchar2", 10);
                activeconn.NewParameterOld("Update", "k4", "varchar2", 10);
                activeconn.NewParameterOld("Update", "k5", "varchar2", 10);
                activeconn.NewParameterOld("Update", "k6", "varchar2", 10);
                activeconn.NewParameterOld("Update", "k7", "varchar2", 10);
                activeconn.NewParameterOld("Update", "k8", "varchar2", 10);
                activeconn.NewParameterOld("Update", "k9", "varchar2", 10);
                activeconn.NewParameterOld("Update", "k10", "varchar2", 10);
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Registers the update for a storage code table with the single key lagring_k. It has 8
        /// SET placeholders plus 1 WHERE placeholder, so 9 parameter calls follow.
        /// </summary>
        private void Set_t32lagrings_kode_UpdateCommand()
        {
            try
            {
                // lagring_k appears first in SET and again as the only WHERE condition, so a key
                // change still finds its row by the value bound last.
                string s_SQLCommand = "Update t32lagrings_kode set " +
                "lagring_k = ?, type = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? " +  
                "where lagring_k = ?";

                //N EW PARAMETERS
                activeconn.NewUpdateCommand(s_SQLCommand);
                // The key is the only New-variant call and must come before type, matching its
                // first position in the SET list.
                activeconn.NewParameterNew("Update", "lagring_k", "varchar2", 10);
                activeconn.NewParameter("Update", "type", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                // This single Old-variant call fills the final placeholder, the WHERE lagring_k =
                // ? condition.
                activeconn.NewParameterOld("Update", "lagring_k", "varchar2", 10);
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Same layout as the storage code update but for a table keyed on vedlhold_k with no type
        /// column: 7 SET placeholders and 1 WHERE placeholder.
        /// </summary>
        private void Set_t63vedl_holds_kode_UpdateCommand()
        {
            try
            {
                // vedlhold_k is both the first SET column and the WHERE key, giving 8 placeholders
                // in total.
                string s_SQLCommand = "Update t63vedl_holds_kode set " +
                 "vedlhold_k = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? " +
                 "where vedlhold_k = ?";

                //N EW PARAMETERS
                activeconn.NewUpdateCommand(s_SQLCommand);
                // Position matters: this call must stay first to line up with vedlhold_k at the
                // head of the SET list.
                activeconn.NewParameterNew("Update", "vedlhold_k", "varchar2", 10);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                // Last call, bound to the WHERE placeholder; it repeats the key name and size of
                // the first call.
                activeconn.NewParameterOld("Update", "vedlhold_k", "varchar2", 10);
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Registers the update for an institution table with a single key, inst_k. Only inst_k
        /// appears in the WHERE clause, so rows are matched on that column alone.
        /// </summary>
        private void Set_t18instans_UpdateCommand()
        {
            try
            {
                // 12 SET placeholders, from inst_k through instinfo_t, and 1 WHERE placeholder, 13
                // in all.
                string s_SQLCommand = "Update t18instans set " +
                   "inst_k = ?, instnavn = ?, refpers = ?, adr_t1 = ? , adr_t2 = ? , adr_t3 = ? , adr_t4 = ? , " +
                   "telefon = ? , telefax = ? , telex = ? , mobil_tlf = ? , instinfo_t = ?  where inst_k = ?";

                //N EW PARAMETERS
                activeconn.NewUpdateCommand(s_SQLCommand);
                // The key parameter leads, followed by eleven plain parameters in the exact column
                // order of the SET list: name, reference person, four address lines, four phone
                // fields, then info text.
                activeconn.NewParameterNew("Update", "inst_k", "varchar2", 10);
                activeconn.NewParameter("Update", "instnavn", "varchar2", 255);
                activeconn.NewParameter("Update", "refpers", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t1", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t2", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t3", "varchar2", 255);
                activeconn.NewParameter("Update", "adr_t4", "varchar2", 255);
                activeconn.NewParameter("Update", "telefon", "varchar2", 255);
                activeconn.NewParameter("Update", "telefax", "varchar2", 255);
                activeconn.NewParameter("Update", "telex", "varchar2", 255);
                activeconn.NewParameter("Update", "mobil_tlf", "varchar2", 255);
                // The info text column is sized 1900, much larger than the 255 used for the other
                // text fields.
                activeconn.NewParameter("Update", "instinfo_t", "varchar2", 1900);
                // Fills the trailing WHERE inst_k = ? placeholder, so it must remain the last
                // call.
                activeconn.NewParameterOld("Update", "inst_k", "varchar2", 10);

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Registers the update for a work order code table keyed on kode, with a status column and
        /// the six description columns.
        /// </summary>
        private void Set_t228arbeidsordre_UpdateCommand()
        {
            try
            {
                // 8 SET placeholders and 1 WHERE placeholder; kode appears in both places.
                string s_SQLCommand = "Update t228arbeidsordre set kode = ?, status = ?, beskrivelse_no = ?, beskrivelse_en = ?, beskrivelse_se = ?, beskrivelse_de = ?, beskrivelse_es = ?, beskrivelse_fr = ? where kode = ?";


                // NewUpdateCommand runs before any parameter call; each method here follows that
                // order.
                activeconn.NewUpdateCommand(s_SQLCommand);
                activeconn.NewParameterNew("Update", "kode", "varchar2", 10);
                // status is sized 1, so it holds a single character, unlike the 10-character key.
                activeconn.NewParameter("Update", "status", "varchar2", 1);
                activeconn.NewParameter("Update", "beskrivelse_no", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_en", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_se", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_de", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_es", "varchar2", 255);
                activeconn.NewParameter("Update", "beskrivelse_fr", "varchar2", 255);
                // Bound to WHERE kode = ?; it matches the size 10 of the key parameter at the
                // start of the SET list.
                activeconn.NewParameterOld("Update", "kode", "varchar2", 10);
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Public, unlike most builders here. Registers the update for a link table whose only two
        /// columns are both the key. The statement therefore rewrites an agresso_arbordrenr and
        /// objectid pair in place and changes nothing else.
        /// </summary>
        public void Set_kobl_arbordr_omr_UpdateCommand()
        {
            try
            {
                // Two SET placeholders and two WHERE placeholders. Both columns are in the WHERE
                // clause, so a row is found only when both stored values match.
                string s_SQLCommand = "Update kobl_arbordr_omr set " +
                    "agresso_arbordrenr = ?, objectid = ? where agresso_arbordrenr = ? and objectid = ?";

                // The New-variant calls come in SET order and the Old-variant calls in WHERE
                // order, agresso_arbordrenr before objectid in both, giving four calls for four
                // placeholders.
                activeconn.NewUpdateCommand(s_SQLCommand);
                activeconn.NewParameterNew("Update", "agresso_arbordrenr", "varchar2", 30);
                // objectid is registered as int with size 0, while the order number is varchar2 of
                // 30.
                activeconn.NewParameterNew("Update", "objectid", "int", 0);
                activeconn.NewParameterOld("Update", "agresso_arbordrenr", "varchar2", 30);
                activeconn.NewParameterOld("Update", "objectid", "int", 0);
            }
            catch (Exception e)
            {

            }
        }
        /// <summary>
        /// Public. Registers the update for a company table keyed on firma_k, covering name, text,
        /// contact, postal and note columns.
        /// </summary>
        public void Set_t149firma_UpdateCommand()
        {
            try
            {
                // 12 SET placeholders and 1 WHERE placeholder; firma_k is the first SET column and
                // the sole WHERE condition.
                string s_SQLCommand = "Update t149firma set " +
                    "firma_k = ?, firma_navn = ?, firma_t  = ?, telefon = ? , web_adresse = ?, telefax = ? , postnr = ? , poststed = ? , land = ? , " +
                    "besoksadr = ?, kundenr = ?, merknad = ? where firma_k = ?";

                activeconn.NewUpdateCommand(s_SQLCommand);
                // The company key is sized 30, larger than the size-10 keys of the code table
                // updates above.
                activeconn.NewParameterNew("Update", "firma_k", "varchar2", 30);
                activeconn.NewParameter("Update", "firma_navn", "varchar2", 255);
                activeconn.NewParameter("Update", "firma_t", "varchar2", 255);
                activeconn.NewParameter("Update", "telefon", "varchar2", 255);
                activeconn.NewParameter("Update", "web_adresse", "varchar2", 255);
                activeconn.NewParameter("Update", "telefax", "varchar2", 255);
                // postnr is sized 10 while the other address and contact fields are 255; it must
                // sit between telefax and poststed to match the SET list.
                activeconn.NewParameter("Update", "postnr", "varchar2", 10);
                activeconn.NewParameter("Update", "poststed", "varchar2", 255);
                activeconn.NewParameter("Update", "land", "varchar2", 255);
                activeconn.NewParameter("Update", "besoksadr", "varchar2", 255);
                activeconn.NewParameter("Update", "kundenr", "varchar2", 255);
                // merknad is sized 2000, the largest size in this method.
                activeconn.NewParameter("Update", "merknad", "varchar2", 2000);
                // Fills the final WHERE firma_k = ? placeholder and must keep the same size as the
                // key call at the top.
                activeconn.NewParameterOld("Update", "firma_k", "varchar2", 30);
            }
            catch (Exception e)
            {

            }
        }

        #endregion UpdateCommands


        ///<summary>************************************************* Create codeTabledataset***************************************</summary>
        #region Code Tables
        private void codetable_DataSet(ref DataSet ds_object, string s_tablename)
        {
            // Builds a generic code table named by s_tablename, with kode and six description
            // columns, plus extra columns for a few named tables. The ref parameter is not
            // reassigned here; the new table is added to the DataSet the caller passed.
            try
            {
                // Columns get default DataColumn settings: nullable, no maximum length and no
                // primary key. The table does not enforce the varchar2 sizes used by the update
                // commands.
                DataTable dt_kodetablle = new DataTable(s_tablename);
                dt_kodetablle.Columns.Add(new DataColumn("kode", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));

                // The comparison is exact and case-sensitive. For example, "t170funksjonsfeil"
                // gives 7 + 5 = 12 columns, "hazopledeord" gives 8, and "T170funksjonsfeil" or any
                // other name gives only the base 7.
                if (s_tablename == "t116feilmode" || s_tablename == "t117feilaarsak" || s_tablename == "t169funksjoner" || s_tablename == "t170funksjonsfeil")
                {
                    // These five extra string columns are added only for the four table names in
                    // the condition above.
                    dt_kodetablle.Columns.Add(new DataColumn("rcmkat", typeof(string)));
                    dt_kodetablle.Columns.Add(new DataColumn("godkjent", typeof(string)));
                    dt_kodetablle.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
                    dt_kodetablle.Columns.Add(new DataColumn("kommentar", typeof(string)));
                    dt_kodetablle.Columns.Add(new DataColumn("utstyr", typeof(string)));
                }
                else if (s_tablename == "hazopledeord")
                {
                    // hazopledeord gets one extra column, type, giving 8 columns.
                    dt_kodetablle.Columns.Add(new DataColumn("type", typeof(string)));
                }
                // DataSet.Tables.Add throws if the DataSet already holds a table of this name. The
                // catch swallows it, so a second call with the same name leaves the caller's
                // DataSet unchanged.
                ds_object.Tables.Add(dt_kodetablle);

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Builds the equipment type table: the key utstyr_k, the six description columns and a
        /// kategori column, 8 string columns in all. The name is fixed, so a second call on the
        /// same DataSet hits the duplicate-name exception and adds nothing.
        /// </summary>
        private void t77utstyr_type_DataSet(ref DataSet ds_object)
        {
            try
            {
                // The table name must match the database table, since callers find the table by
                // this name in the DataSet.
                DataTable dt_kodetablle = new DataTable("t77utstyr_type");

                dt_kodetablle.Columns.Add(new DataColumn("utstyr_k", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                // kategori is the only column beyond the shared key-plus-descriptions layout.
                dt_kodetablle.Columns.Add(new DataColumn("kategori", typeof(string)));

                ds_object.Tables.Add(dt_kodetablle);

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Builds a personal safety code table with kode, the six description columns and
        /// prioritet. It has the same shape as the generic code table plus one column.
        /// </summary>
        private void t268personsikkerhet_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetablle = new DataTable("t268personsikkerhet");

                dt_kodetablle.Columns.Add(new DataColumn("kode", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                // prioritet is typed as string, not as a number, so values sort and compare as
                // text in the DataTable.
                dt_kodetablle.Columns.Add(new DataColumn("prioritet", typeof(string)));

                ds_object.Tables.Add(dt_kodetablle);

            }
            catch (Exception e)
            {
            }
        }
        #endregion Code Tables

        ///<summary>************************************************* Create Bulk Tables dataSet***************************************</summary>
        #region BulkTabe
        public static void t146person_DataSet(ref DataSet dataSet)
        {
            // Builds the person register table with 82 columns. The method is static and reads no
            // instance state, so it can run without a cCodes object. A failure is caught and not
            // rethrown, so a partly built table is simply not added.
            try
            {
                DataTable dataTable = new DataTable("t146person");
                // The first columns are the key pair firma_k and person_k, followed by contact and
                // role fields; all are strings unless a type is named.
                dataTable.Columns.Add(new DataColumn("firma_k", typeof(string)));
                dataTable.Columns.Add(new DataColumn("person_k", typeof(string)));
                dataTable.Columns.Add(new DataColumn("person_t", typeof(string)));
                dataTable.Columns.Add(new DataColumn("brukerid", typeof(string)));
                dataTable.Columns.Add(new DataColumn("dir_tlf", typeof(string)));
                dataTable.Columns.Add(new DataColumn("mobil_tlf", typeof(string)));
                dataTable.Columns.Add(new DataColumn("epost", typeof(string)));
                dataTable.Columns.Add(new DataColumn("funksjon", typeof(string)));
                dataTable.Columns.Add(new DataColumn("avd", typeof(string)));
                dataTable.Columns.Add(new DataColumn("pers_kat", typeof(string)));
                dataTable.Columns.Add(new DataColumn("initialer", typeof(string)));
                dataTable.Columns.Add(new DataColumn("mottaker", typeof(string)));
                dataTable.Columns.Add(new DataColumn("saksbeh", typeof(string)));
                dataTable.Columns.Add(new DataColumn("kopi_til", typeof(string)));
                dataTable.Columns.Add(new DataColumn("godkjenn", typeof(string)));
                dataTable.Columns.Add(new DataColumn("ansv_kode", typeof(string)));
                dataTable.Columns.Add(new DataColumn("att_kode", typeof(string)));
                dataTable.Columns.Add(new DataColumn("lonn_k", typeof(string)));
                dataTable.Columns.Add(new DataColumn("status", typeof(string)));
                // Date columns use DateTime, so string dates must be parsed before they are
                // stored; rows with no date hold DBNull.
                dataTable.Columns.Add(new DataColumn("fodt_dato", typeof(DateTime)));
                dataTable.Columns.Add(new DataColumn("ansatt_dato", typeof(DateTime)));
                dataTable.Columns.Add(new DataColumn("sluttet_dato", typeof(DateTime)));
                dataTable.Columns.Add(new DataColumn("stilling", typeof(string)));
                dataTable.Columns.Add(new DataColumn("adr_t1", typeof(string)));
                dataTable.Columns.Add(new DataColumn("adr_t2", typeof(string)));
                dataTable.Columns.Add(new DataColumn("adr_t3", typeof(string)));
                dataTable.Columns.Add(new DataColumn("adr_t4", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror1_navn", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror1_rel", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror1_t1", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror1_t2", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror1_t3", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror1_t4", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror1_telefon", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror1_mobil", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror2_navn", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror2_rel", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror2_t1", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror2_t2", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror2_t3", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror2_t4", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror2_telefon", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror2_mobil", typeof(string)));
                dataTable.Columns.Add(new DataColumn("merknad", typeof(string)));
                // objectid is an int, the only integer column here apart from the three permission
                // flags at the end.
                dataTable.Columns.Add(new DataColumn("objectid", typeof(int)));
                dataTable.Columns.Add(new DataColumn("mailbox", typeof(string)));
                dataTable.Columns.Add(new DataColumn("flagged", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror1_adr_t1", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror1_adr_t2", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror1_adr_t3", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror1_adr_t4", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror2_adr_t1", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror2_adr_t2", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror2_adr_t3", typeof(string)));
                dataTable.Columns.Add(new DataColumn("paaror2_adr_t4", typeof(string)));
                dataTable.Columns.Add(new DataColumn("ansvbestill", typeof(string)));
                dataTable.Columns.Add(new DataColumn("ansvutfor", typeof(string)));
                dataTable.Columns.Add(new DataColumn("utfor", typeof(string)));
                // The six wage and working-time columns use Double, so percentages and amounts
                // keep fractions.
                dataTable.Columns.Add(new DataColumn("gross_y_wage", typeof(Double)));
                dataTable.Columns.Add(new DataColumn("add_wage_pct", typeof(Double)));
                dataTable.Columns.Add(new DataColumn("emp_year_hours", typeof(Double)));
                dataTable.Columns.Add(new DataColumn("emp_week_hours", typeof(Double)));
                dataTable.Columns.Add(new DataColumn("emp_work_pct", typeof(Double)));
                dataTable.Columns.Add(new DataColumn("add_wage_amount", typeof(Double)));
                // Audit-style date and user columns are interleaved with other fields, so column
                // order is not grouped by type.
                dataTable.Columns.Add(new DataColumn("last_update_date", typeof(DateTime)));
                dataTable.Columns.Add(new DataColumn("renholder", typeof(string)));
                dataTable.Columns.Add(new DataColumn("fsemp_status", typeof(string)));
                dataTable.Columns.Add(new DataColumn("arbeidsgruppe", typeof(string)));
                dataTable.Columns.Add(new DataColumn("prosjektansv", typeof(string)));
                dataTable.Columns.Add(new DataColumn("initiative_responsible", typeof(string)));
                dataTable.Columns.Add(new DataColumn("stedfortreder", typeof(string)));
                dataTable.Columns.Add(new DataColumn("stedfortreder_firma", typeof(string)));
                dataTable.Columns.Add(new DataColumn("fravar_fra", typeof(DateTime)));
                dataTable.Columns.Add(new DataColumn("fravar_til", typeof(DateTime)));
                dataTable.Columns.Add(new DataColumn("created_by", typeof(string)));
                dataTable.Columns.Add(new DataColumn("created_date", typeof(DateTime)));
                dataTable.Columns.Add(new DataColumn("modified_by", typeof(string)));
                dataTable.Columns.Add(new DataColumn("modified_date", typeof(DateTime)));
                // Unlike every other column in this method, the three permission flags get a
                // DefaultValue of 0. New rows then start at 0 instead of DBNull; the boxed int 0
                // matches the column type.
                var may_approve_leases = new DataColumn("may_approve_leases", typeof(int));
                may_approve_leases.DefaultValue = 0;
                dataTable.Columns.Add(may_approve_leases);
                var may_generate_invoicing_data = new DataColumn("may_generate_invoicing_data", typeof(int));
                may_generate_invoicing_data.DefaultValue = 0;
                dataTable.Columns.Add(may_generate_invoicing_data);
                var may_approve_invoices = new DataColumn("may_approve_invoices", typeof(int));
                may_approve_invoices.DefaultValue = 0;
                dataTable.Columns.Add(may_approve_invoices);
                // ecoorg_codes is the last column and has no default, so it starts as DBNull.
                dataTable.Columns.Add(new DataColumn("ecoorg_codes", typeof(string)));
                // The table joins the DataSet only after all columns exist. An exception earlier,
                // or a duplicate table name here, leaves the DataSet unchanged.
                dataSet.Tables.Add(dataTable);
            }
            catch (Exception e)
            {
            }            
        }
        /// <summary>
        /// Builds the personnel category table: perskat_k, six descriptions, an integer price, an
        /// internal-hours field and status.
        /// </summary>
        private void t41personell_kategori_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetabell = new DataTable("t41personell_kategori");

                dt_kodetabell.Columns.Add(new DataColumn("perskat_k", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                // pris is an int column, so fractional prices cannot be stored in this DataTable.
                dt_kodetabell.Columns.Add(new DataColumn("pris", typeof(int)));
                dt_kodetabell.Columns.Add(new DataColumn("intern_time", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("status", typeof(string)));
                ds_object.Tables.Add(dt_kodetabell);
                
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Builds the supplier table with key lev_k, name, an integer objectid, contact and address
        /// fields, and approval and category strings, 17 columns in all.
        /// </summary>
        private void t33leverandor_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetablle = new DataTable("t33leverandor");
                dt_kodetablle.Columns.Add(new DataColumn("lev_k", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("levnavn", typeof(string)));
                // objectid is the only non-string column in this table.
                dt_kodetablle.Columns.Add(new DataColumn("objectid", typeof(int)));
                dt_kodetablle.Columns.Add(new DataColumn("refperson", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("adr_t1", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("adr_t2", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("adr_t3", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("adr_t4", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("telefon", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("telefax", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("telex", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("mobil_tlf", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("merknad", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("lev_url", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("orgnr", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("godkjent", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("kategori", typeof(string)));
                ds_object.Tables.Add(dt_kodetablle);

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Builds the document project table with five string columns and no multilingual
        /// descriptions, unlike the code tables around it.
        /// </summary>
        private void t112dok_prosjekt_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetablle = new DataTable("t112dok_prosjekt");
                dt_kodetablle.Columns.Add(new DataColumn("prosj_ref", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("prosj_navn", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("status", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("konto", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("tilgjengelig_i", typeof(string)));
                ds_object.Tables.Add(dt_kodetablle);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Builds the classification table: key viktig_k and the six description columns, the same
        /// shape as the base generic code table with a different key name.
        /// </summary>
        private void t127klassifisering_DataSet(ref DataSet ds_object)
        {
            try //VIKTIG'T kode som brukes übrallderFDV (Viktighet, klassifisering)
            {
                DataTable dt_kodetablle = new DataTable("t127klassifisering");
                dt_kodetablle.Columns.Add(new DataColumn("viktig_k", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                ds_object.Tables.Add(dt_kodetablle);
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Builds the job specification code table: kode, six descriptions and prosj_ref, the same
        /// column name that holds project references in the document project table.
        /// </summary>
        private void t220jobbspes_kode_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetablle = new DataTable("t220jobbspes_kode");
                dt_kodetablle.Columns.Add(new DataColumn("kode", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("prosj_ref", typeof(string)));
                ds_object.Tables.Add(dt_kodetablle);

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Builds the job category table: jobbkat_k, six descriptions, status and an integer
        /// indeks.
        /// </summary>
        private void t23jobb_kategori_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetabell = new DataTable("t23jobb_kategori");
                dt_kodetabell.Columns.Add(new DataColumn("jobbkat_k", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                dt_kodetabell.Columns.Add(new DataColumn("status", typeof(string)));
                // indeks is typed int, so it sorts numerically in the DataTable, unlike the string
                // key.
                dt_kodetabell.Columns.Add(new DataColumn("indeks", typeof(int)));

                ds_object.Tables.Add(dt_kodetabell);

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Builds a configuration table whose key sjapkt_nr is an int rather than a string,
        /// followed by six descriptions and a separate sja_beskrivelse text.
        /// </summary>
        private void t239sja_konf_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetablle = new DataTable("t239sja_konf");

                dt_kodetablle.Columns.Add(new DataColumn("sjapkt_nr", typeof(int)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("sja_beskrivelse", typeof(string)));

                ds_object.Tables.Add(dt_kodetablle);
            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Builds the cause table: arsak_k, six descriptions and a status_k string. It shares its
        /// layout with the circumstance table below, apart from the key name.
        /// </summary>
        private void t124arsak_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetablle = new DataTable("t124arsak");

                dt_kodetablle.Columns.Add(new DataColumn("arsak_k", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("status_k", typeof(string)));

                ds_object.Tables.Add(dt_kodetablle);

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Builds the circumstance table: omstendig_k, six descriptions and status_k, parallel to
        /// the cause table above.
        /// </summary>
        private void t123omstendighet_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetablle = new DataTable("t123omstendighet");

                dt_kodetablle.Columns.Add(new DataColumn("omstendig_k", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_no", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_en", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_se", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_de", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_es", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("beskrivelse_fr", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("status_k", typeof(string)));

                ds_object.Tables.Add(dt_kodetablle);

            }
            catch (Exception e)
            {
            }
        }
        /// <summary>
        /// Builds the theme table with only two string columns, a key tema_k and a single text
        /// tema_t, without the per-language description columns.
        /// </summary>
        private void t148tema_DataSet(ref DataSet ds_object)
        {
            try
            {
                DataTable dt_kodetablle = new DataTable("t148tema");

                dt_kodetablle.Columns.Add(new DataColumn("tema_k", typeof(string)));
                dt_kodetablle.Columns.Add(new DataColumn("tema_t", typeof(string)));

                ds_object.Tables.Add(dt_kodetablle);

            }
            catch (Exception e)
            {
            }
        }
        #endregion Bulk Tables
    }
}
