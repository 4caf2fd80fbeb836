/*
 * Keeps one article record from t45reserve_del, with its related stock, order, usage, text and
 * technical tables, in the single DataSet ds_object, and writes its changes back through the
 * connection. The constructor builds the empty table layout, GetData fills it for one key, the
 * edit methods change rows in memory, and Save then writes deletions, updates and inserts in that
 * order. Static helpers look up single columns, run searches, hand out new codes, work out FIFO
 * stock start data and save a grid of edited rows by building one cArticle per changed row.
 * Results travel as strings where "OK" means success; inside a method a failing step throws
 * cDBException so that one catch turns it back into the returned or shown text. Every SQL
 * statement is built by concatenation, with key values passed through SqlText.
 */
using System;
using System.Data;
using System.Windows.Forms;

using JTLib;
using JTDBConn;
using JTUserMessage;
using System.Collections;
namespace WELDEBEX
{
    /// <summary>
    /// Instance methods work on row 0 of ds_object.Tables["t45reserve_del"] and on the related
    /// tables that CreateDataSet adds, so they assume the constructor built the DataSet and, for
    /// most of them, that GetData or NewObject has put a row there.
    /// </summary>
    public class cArticle : cObject
    {
        /// <summary>
        /// Doubles each single quote so the value can be placed inside a '...' SQL literal, e.g.
        /// ab'c becomes ab''c. A null value comes back as null, which string concatenation then
        /// turns into empty text.
        /// </summary>
        private static string SqlText(string s_value)
        {
            return s_value == null ? s_value : s_value.Replace("'", "''");
        }

        // Message from the last GetData failure, or "OK" when every query succeeded.
        private string s_getdata_error = "OK";

        /// <summary>
        /// Builds every table the other methods later fill or read, by letting cRelTables add each
        /// table layout under the name that GetData, Save and DeleteData use afterwards. The order
        /// matters only at the end, because the relation needs both of its tables to exist already.
        /// </summary>
        protected override void CreateDataSet()
        {
            try
            {
                ds_object = new DataSet();
                // oRelTables is built from activeconn, so activeconn must be set before this runs;
                // the constructor sets it first for that reason.
                oRelTables = new cRelTables(activeconn);
                //programtype DATASET med kolonner
                //t45reserve_del
                oRelTables.t45reserve_del_DataSet(ref ds_object);
                //t1resdel_tekn
                oRelTables.t234resdel_tekn_DataSet(ref ds_object, "t234resdel_tekn");
                //t10bestillings_linje
                oRelTables.t10bestillings_linje_DataSet(ref ds_object, "t10bestillings_linje");
                //resdelbruk_planlagt
                oRelTables.resdelbruk_DataSet(ref ds_object, "resdelbruk_planlagt");
                //resdelbruk_brukt
                oRelTables.resdelbruk_DataSet(ref ds_object, "resdelbruk_brukt");
                //tekst
                oRelTables.ObjRelTekstDataSet(ref ds_object, "objekt_rel_tekst_i");
                // Both text tables share one layout. GetData fills the _d table with rows of
                // reltype RESDEL_DOC and the _i table with rows of reltype RESDEL_IMG, both read
                // from objekt_rel_tekst.
                oRelTables.ObjRelTekstDataSet(ref ds_object, "objekt_rel_tekst_d");
                //t135 ressurser
                oRelTables.t135ressurser_DataSet(ref ds_object, "t135ressurser_used_resdel");
                //t45reserve_del_pa_lager
                oRelTables.t45reserve_del_pa_lager_DataSet(ref ds_object);
                //Erstatningsdeler
                oRelTables.t15erstatnings_del_DataSet(ref ds_object, "t15erstatnings_del");
                //Js resdel
                oRelTables.t186ant_js_ressurser_DataSet(ref ds_object, "t186ant_js_ressurser_r");
                //Legger til en relasjon for å kunne hente UILG etter at det er glt på resdel
                DataRelation rel_store = new DataRelation("RES_STORE", ds_object.Tables["t45reserve_del"].Columns["resdel_k"], ds_object.Tables["t45reserve_del_pa_lager"].Columns["resdel_k"]);
                // Created with the default settings, so adding it also puts a unique constraint on
                // t45reserve_del.resdel_k and a foreign-key constraint on the store table. A store
                // row must then carry a resdel_k that exists in the article table or a null one,
                // and deleting the article row cascades to its store rows in the DataSet.
                ds_object.Relations.Add(rel_store);

            }
            catch (System.Exception)
            {
                // Any failure while building, such as a table name that was not added, leaves
                // ds_object null, so every later method that touches ds_object throws instead of
                // working on a partial layout.
                ds_object = null;
            }
        }

        /// <summary>
        /// Loads one article and all related tables into ds_object. The first failing query stops
        /// loading, the message is shown and kept in s_getdata_error, so tables after the failure
        /// stay empty.
        /// </summary>
        public override void GetData(string s_nodecode)
        {
            // Holds the text returned by each GetDataSet call; a value other than "OK" is turned
            // into a cDBException so the rest of the queries are skipped.
            string s_error = "OK";
            // Reset on each call so that a failure from an earlier load is not reported for this
            // one.
            s_getdata_error = "OK";
            //utstyr
            try
            {
                // Set before the first query, so the main table name is in place even when a later
                // query fails.
                s_objecttablename = "t45reserve_del";
                // GetDataSet fills the named table inside ds_object and returns "OK" or an error
                // text. This is the article row itself, and the ObjectFound block at the end reads
                // its row 0.
                s_error = activeconn.GetDataSet(ref ds_object, "t45reserve_del", cRelTables.Select_t45reserve_del + " where resdel_k = '" + SqlText(s_nodecode) + "'");
                if (s_error != "OK")
                    throw new cDBException(s_error);
                //henter ut ressurser som er planlagt brukt på dette resdelen
                s_error = activeconn.GetDataSet(ref ds_object, "resdelbruk_brukt", "select objectid, kategori, status_k, dato, antall, resdel_k, reslager_k" +
                    " from resdelbruk_brukt where resdel_k = '" + SqlText(s_nodecode) + "' order by dato desc, reslager_k");
                // Newest dates come first, and rows with the same date are sorted by store code.
                if (s_error != "OK")
                    throw new cDBException(s_error);
                s_error = activeconn.GetDataSet(ref ds_object, "resdelbruk_planlagt", "select objectid, kategori, status_k, dato, antall, resdel_k, reslager_k" +
                    " from resdelbruk_planlagt where resdel_k = '" + SqlText(s_nodecode) + "'  order by dato desc, reslager_k");
                if (s_error != "OK")
                    throw new cDBException(s_error);

                //henter ressurser som er brukt på dette objektet
                s_error = activeconn.GetDataSet(ref ds_object, "t135ressurser_used_resdel", oRelTables.Select_t135ressurser + " where restype = 'R' and kode = '" + SqlText(s_nodecode) + "' and objectid = 0 order by dato desc, rel_bestref_k desc, kode");
                if (s_error != "OK")
                    throw new cDBException(s_error);

                // Sorted by reslager_k, the same order GetArticleStore uses, so the first store
                // row here is the one that method returns.
                s_error = activeconn.GetDataSet(ref ds_object, "t45reserve_del_pa_lager", cRelTables.Select_t45reserve_pa_lager_del + " where resdel_k = '" + SqlText(s_nodecode) + "' order by reslager_k");
                if (s_error != "OK")
                    throw new cDBException(s_error);
     
                s_error = activeconn.GetDataSet(ref ds_object, "t15erstatnings_del", oRelTables.Select_t15erstatnings_del + " where resdel_k = '" + SqlText(s_nodecode) + "'");
                if (s_error != "OK")
                    throw new cDBException(s_error);
                s_error = activeconn.GetDataSet(ref ds_object, "t186ant_js_ressurser_r", oRelTables.Select_t186ant_js_ressurser + " where kode = '" + SqlText(s_nodecode) + "' and restype = 'R'");
                if (s_error != "OK")
                    throw new cDBException(s_error);
                // Only order lines in status M, D or R are loaded. AddReceivement later reloads
                // this table with status M alone.
                s_error = activeconn.GetDataSet(ref ds_object, "t10bestillings_linje", cRelTables.Select_t10bestillings_linje + " where resdel_k = '" + SqlText(s_nodecode) + "' and status in ('M','D','R') order by levdato desc, bestref_k desc, indeks");
                if (s_error != "OK")
                    throw new cDBException(s_error);
                // TEKNISKE EGENSKAPER///////////////////////////////////////////////////
                //henter teknisk data
                s_error = activeconn.GetDataSet(ref ds_object, "t234resdel_tekn", oRelTables.Select_t234resdel_tekn + " where resdel_k = '" + SqlText(s_nodecode) + "' order by tek_nr");
                // Technical rows are sorted by tek_nr, so they keep their numbered order when
                // shown.
                if (s_error != "OK")
                    throw new cDBException(s_error);

                // Document links and image links come from the same table, objekt_rel_tekst; the
                // reltype filter splits them into the _d and _i tables built in CreateDataSet.
                s_error = activeconn.GetDataSet(ref ds_object, "objekt_rel_tekst_d", "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'RESDEL_DOC'");
                if (s_error != "OK")
                    throw new cDBException(s_error);

                s_error = activeconn.GetDataSet(ref ds_object, "objekt_rel_tekst_i", "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst where kode_1 = '" + SqlText(s_nodecode) + "' and reltype = 'RESDEL_IMG'");
                if (s_error != "OK")
                    throw new cDBException(s_error);
          
                // The block reads row 0 of t45reserve_del directly, so it depends on ObjectFound
                // being true only when that row is present.
                if(ObjectFound)
                {
                    //Kode for å finne rette tabeller for utstyrtype
                    sobjproptype = ds_object.Tables["t45reserve_del"].Rows[0]["utstyr_k"].ToString();
                    sobjectid =ds_object.Tables["t45reserve_del"].Rows[0]["resdel_k"].ToString();
                    // The category is always RESDEL for this class, whatever the row holds.
                    sobjcategory = "RESDEL";
                }
            }
            catch (cDBException exc)
            {
                // GetData returns nothing, so the message is kept in s_getdata_error for callers
                // such as DeleteArticle and SaveArticleList to check after the call, as well as
                // being shown to the user.
                s_getdata_error = exc.JTMessage;
                cUserMessage.ShowMessage(exc.JTMessage);
            }
            catch (System.Exception exc)
            {
                s_getdata_error = exc.Message;
                cUserMessage.ShowMessage(exc.Message);
            }
        }
        /// <summary>
        /// Only marks rows as deleted inside ds_object and writes nothing to the database; Save
        /// must run afterwards. It returns "OK", or the text of the first exception raised.
        /// </summary>
        public override string DeleteData()
        {
            string s_error = "OK";
            try
            {
                //Kun utstyr uten bruk kan slette kan slettes. Må sjekke om det finnes data i andre tabeller på denne utstyrs nøkkel
                DataTable t_store = ds_object.Tables["t45reserve_del_pa_lager"];
                // CreateDataSet adds neither t135ressurser_planned nor t135ressurser_used, so
                // these lookups give null unless something else adds the tables, and the null
                // checks below then skip them.
                DataTable t_pl = ds_object.Tables["t135ressurser_planned"];
                DataTable t_used = ds_object.Tables["t135ressurser_used"];
                DataTable t_usedresdel = ds_object.Tables["t135ressurser_used_resdel"];
                // If any of the usage tables has even one row, for example a single store row, the
                // delete is refused with the CANNOTDELRESDELWITHDATA user text, and no row has
                // been marked at that point.
                if ((t_store != null && t_store.Rows.Count > 0) ||
                    (t_pl != null && t_pl.Rows.Count > 0) ||
                    (t_used != null && t_used.Rows.Count > 0) ||
                    (t_usedresdel != null && t_usedresdel.Rows.Count > 0))
                    throw new Exception(cJTApplicationText.GetUserMessage("CANNOTDELRESDELWITHDATA"));

                //sletter alle tabeller
                foreach (DataTable t in ds_object.Tables)
                {
                    // Rows loaded by GetData are Unchanged, so Delete only sets their state to
                    // Deleted and leaves them in the collection. Save then finds them through
                    // HasChanges(DataRowState.Deleted).
                    foreach (DataRow row in t.Rows)
                        row.Delete();
                }
            }
            catch (cDBException exc)
            {
                s_error = exc.JTMessage;
            }
            catch (System.Exception exc)
            {
                s_error = exc.Message;
            }
            return s_error;
        }
        /// <summary>
        /// Deletes one article by key in a single transaction: it loads the article, marks every
        /// row as deleted, saves, and commits only when every step returned "OK". Any failure rolls
        /// back and returns the error text.
        /// </summary>
        public static string DeleteArticle(cDBConn conn, string s_object)
        {
            string s_error = "OK";
            try
            {
                conn.BeginTransaction();
                cArticle oa = new cArticle(conn);
                if (oa != null)
                {
                    // A GetData failure is already shown to the user by GetData itself, and is
                    // then raised again here from s_getdata_error so that the transaction is
                    // rolled back.
                    oa.GetData(s_object);
                    if (oa.s_getdata_error != "OK")
                        throw new Exception(oa.s_getdata_error);
                    s_error = oa.DeleteData();
                    if (s_error != "OK")
                        throw new Exception(s_error);
                    // Save runs its delete branch, which removes child tables first and the
                    // article row last, all inside the transaction begun above.
                    s_error = oa.Save();
                    if (s_error != "OK")
                        throw new Exception(s_error);
                    conn.Commit();
                    // The object is disposed only after a successful commit; on the failure paths
                    // it is not disposed here.
                    oa.Dispose();
                }
            }
            catch (cDBException exc)
            {
                conn.Rollback();
                s_error = exc.JTMessage;
            }
            catch (System.Exception exc)
            {
                conn.Rollback();
                s_error = exc.Message;
            }
            return s_error;
        }

        /// <summary>
        /// Endrer pris på resdelen i resdelregisteret
        /// </summary>
        /// <param name="d_price">Ny pris</param>
        /// <param name="s_valuta">Ny valuta.. Blank er ikke lov.</param>
        /// <param name="s_lev_dato">null bruker dagens dato</param>
        public void UpdatePrice(double d_price, string s_valuta, string s_lev_dato)
        {
            // Changes only row 0 in memory and does nothing when ObjectFound is false; Save must
            // be called to store the new price.
            if (ObjectFound)
            {

                ds_object.Tables["t45reserve_del"].Rows[0]["pris"] = d_price;
                ds_object.Tables["t45reserve_del"].Rows[0]["valuta_k"] = s_valuta;
                // A null or blank date leaves prisdato as it was; any other text is written to the
                // column as given.
                if (s_lev_dato != null && s_lev_dato.Trim() != string.Empty)
                    ds_object.Tables["t45reserve_del"].Rows[0]["prisdato"] = s_lev_dato;
                // Ends the edit so the row's Modified state is final for Save's update branch.
                ds_object.Tables["t45reserve_del"].Rows[0].EndEdit();
            }
        }
        /// <summary>
        /// Adds one new article row with status T and the current time as statusdato. When the
        /// AUT_ARTICLE parameter is "true", the key is made as prefix + next number + suffix. On a
        /// database error the message is shown and the row is not added, because Rows.Add comes
        /// after the number query.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
            try
            {
                DataRow row = ds_object.Tables["t45reserve_del"].NewRow();
                row["status"] = "T";
                row["statusdato"] = System.DateTime.Now;
                // Automatic numbering runs only for the exact text "true"; any other value leaves
                // resdel_k empty for the user to fill.
                string s_auto = cStartData.GetJTParameter("AUT_ARTICLE");
                if (s_auto == "true")
                {
                    string s_table = "t45reserve_del";
                    string s_keycolumn = "resdel_k";
                    int i_nr = 0;

                    //Hent inn paramtere som følger - hvis dette ikke finnes gjør ikke funksjonen noe.
                    string s_prefix = cStartData.GetJTParameter("ARTICLE_PREFIX");
                    string s_staerrelse = cStartData.GetJTParameter("ARTICLE_SIFFER");
                    string s_suffix = cStartData.GetJTParameter("ARTICLE_SUFFIX");
                    // YEARTWO is checked before YEAR because YEAR is part of YEARTWO. YEARTWO
                    // becomes the last two digits of the current four-digit year and YEAR becomes
                    // all four.
                    if (s_suffix.IndexOf("YEAR") > -1)
                    {
                        if (s_suffix.IndexOf("YEARTWO") > -1)
                            s_suffix = s_suffix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                        else
                            s_suffix = s_suffix.Replace("YEAR", DateTime.Now.Year.ToString());
                    }
                    if (s_prefix.IndexOf("YEAR") > -1)
                    {
                        if (s_prefix.IndexOf("YEARTWO") > -1)
                            s_prefix = s_prefix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                        else
                            s_prefix = s_prefix.Replace("YEAR", DateTime.Now.Year.ToString());
                    }

                    int i_staerrelse = 0;
                    // A missing or non-numeric ARTICLE_SIFFER leaves the width at 0. The number
                    // query is then skipped, i_nr stays 0, and the key becomes prefix + "0" +
                    // suffix.
                    if (s_staerrelse != null && s_staerrelse.Length > 0)
                    {
                        try
                        {
                            i_staerrelse = Convert.ToInt32(s_staerrelse);
                        }
                        catch { }
                    }

                    if (s_auto == "true" && i_staerrelse > 0)
                    {
                        int i_prfl = s_prefix.Length;
                        int i_surfl = s_suffix.Length;

                        string sqlfinnsistenr = "";

                        // These are 1-based positions for SQL substr. Example: prefix "AB" (2
                        // characters), width 4 and suffix "X" give digits at positions 3 to 6
                        // (i_prfstr 3), the suffix from position 7 (i_surfstr 7), and a length of
                        // 6 without the suffix (i_totl 6).
                        int i_prfstr = i_prfl + 1;
                        int i_surfstr = i_prfl + i_staerrelse + 1;
                        int i_totl = i_prfl + i_staerrelse;
                        int i_lkod = i_staerrelse + 1;

                        if (i_prfl > 0)
                        {
                            //Hvis både pre og suffix finnes, må begge sjekkes, ellers kun den ene
                            if (i_surfl > 0)
                            {
                                // With both prefix and suffix, only keys that start with the
                                // prefix, carry the suffix right after the digits, and have
                                // numeric digits count toward the maximum. Example: keys AB0007X
                                // and AB0012X give max 12, plus 1, so the next key is AB0013X.
                                // With no matching key, nvl gives 0 + 1 = 1, which makes AB0001X.
                                sqlfinnsistenr = "select nvl(max(to_number(substr(" + s_keycolumn + ", " + i_prfstr + ", " + i_staerrelse + "))), 0)+ 1 from " + s_table + " where substr(" + s_keycolumn + ", 1, " + i_prfl + ") = '" + SqlText(s_prefix) + "' and substr(" + s_keycolumn + ", " + i_surfstr + ", " + i_surfl + ") = '" + SqlText(s_suffix) + "' and jobt_dbpk.is_number(substr(" + s_keycolumn + ", " + i_prfstr + ", " + i_staerrelse + ")) = 1";
                            }
                            else
                            {
                                // With a prefix only, the length test (prefix + width) keeps out
                                // longer keys that share the prefix but have extra text after the
                                // digits.
                                sqlfinnsistenr = "select nvl(max(to_number(substr(" + s_keycolumn + ", " + i_prfstr + ", " + i_staerrelse + "))), 0)+ 1 from " + s_table + " where substr(" + s_keycolumn + ", 1, " + i_prfl + ") = '" + SqlText(s_prefix) + "' and length(" + s_keycolumn + ") = " + i_totl + " and jobt_dbpk.is_number(substr(" + s_keycolumn + ", " + i_prfstr + ", " + i_staerrelse + ")) = 1";
                            }
                        }
                        else
                        {
                            if (i_surfl > 0)
                            {
                                // With a suffix only, a key counts if it has the suffix after the
                                // first width characters or is exactly width characters long, and
                                // in either case its first width characters must be numeric.
                                sqlfinnsistenr = "select nvl(max(to_number(substr(" + s_keycolumn + ", 1, " + i_staerrelse + "))), 0)+ 1 from " + s_table + " where ((substr(" + s_keycolumn + ", " + i_surfstr + ") = '" + SqlText(s_suffix) + "') or (length(" + s_keycolumn + ") = " + i_staerrelse + ")) and jobt_dbpk.is_number(substr(" + s_keycolumn + ", 1, " + i_staerrelse + ")) = 1";

                            }
                            else
                            {
                                // Without prefix or suffix, every key whose first width characters
                                // are numeric counts, whatever follows them.
                                sqlfinnsistenr = "select nvl(max(to_number(substr(" + s_keycolumn + ", 1, " + i_staerrelse + "))), 0)+ 1 from " + s_table + " where jobt_dbpk.is_number(substr(" + s_keycolumn + ", 1, " + i_staerrelse + ")) = 1";

                            }
                        }

                        // GetInteger runs the single-value query and writes the result into i_nr.
                        string s_er = activeconn.GetInteger(sqlfinnsistenr, ref i_nr);
                        if (s_er != "OK")
                            throw new cDBException(s_er);
                    }

                    // PadLeft adds zeros up to the width but never cuts a longer number. With
                    // width 2 and next number 100, the middle part is "100".
                    string s_objnr = s_prefix + i_nr.ToString().PadLeft(i_staerrelse, '0') + s_suffix;
                    row["resdel_k"] = s_objnr;
                }

                // The new row is in the Added state, so Save takes its insert branch for it.
                ds_object.Tables["t45reserve_del"].Rows.Add(row);
            }
            catch (cDBException exc)
            {
                cUserMessage.ShowMessage(exc.JTMessage);
            }
            finally
            {
            }
        }

        /// <summary>
        /// Sets the property type in the article row and asks cRelTables to add the technical rows
        /// for that type to t234resdel_tekn, keyed by ObjectID.
        /// </summary>
        public override void NewProperties(string s_proptype)
        {
            string s_old_type = DSObject.Tables["t45reserve_del"].Rows[0]["utstyr_k"].ToString();
            // The column is written only when the stored type is empty or differs, so an unchanged
            // type is not written again.
            if (s_old_type == null || s_old_type.Length == 0 || s_old_type != s_proptype)
            {
                DSObject.Tables["t45reserve_del"].Rows[0]["utstyr_k"] = s_proptype;
            }
            // This runs even when the type did not change, so the rows added for the type come
            // from InsertNewResdelDetData every time.
            oRelTables.InsertNewResdelDetData(ref ds_object, "t234resdel_tekn", s_proptype,
                ObjectID);
        }

        /// <summary>
        /// Records a receipt for this article as a new manual order. The article is saved first so
        /// the order can refer to its key; then the order is built and saved, and finally the local
        /// order lines are reloaded. Any failed save is shown to the user and stops the method.
        /// </summary>
        public void AddReceivement(string s_best, string s_store, double d_ant, double d_pris, string s_valuta, string s_besk)
        {
            //lagrer resdelsarrtiklet som finnens før vi går til bestilling
            string s_err = Save();
            if (s_err != "OK")
            {
                cUserMessage.ShowMessage(s_err);
                return;
            }
            cOrder oorder = new cOrder(activeconn);
            // A fresh order object is started with parent "0" and category "MANUAL" before the
            // receipt line is added to it.
            oorder.NewObject("0", "MANUAL", null);
            string s_resdel = ds_object.Tables["t45reserve_del"].Rows[0]["resdel_k"].ToString();
            oorder.AddReceivement(s_store, s_best, s_resdel, d_ant, d_pris, s_valuta, s_besk);
            s_err = oorder.Save();
            if (s_err != "OK")
            {
                cUserMessage.ShowMessage(s_err);
                return;
            }
            //Setter t10bestlinjer tilbake til enddret tilstand
            ds_object.Tables["t10bestillings_linje"].Rows.Clear();
            s_err = activeconn.GetDataSet(ref ds_object, "t10bestillings_linje", cRelTables.Select_t10bestillings_linje + " where resdel_k = '" + SqlText(s_resdel) + "' and status = 'M'");
            if (s_err != "OK")
                cUserMessage.ShowMessage(s_err);

        }


        /// <summary>
        /// Adds a used-quantity row in memory only. Save's insert branch passes it to
        /// Save_t135ressurser_insert with category RESDEL and the article key, and while it exists
        /// DeleteData refuses to delete the article.
        /// </summary>
        public void AddManual(string s_req, string s_lager, double d_ant, DateTime d_dato, string s_besk)
        {
            DataTable t = ds_object.Tables["t135ressurser_used_resdel"];
            DataRow r = t.NewRow();
            r["rekvisisjon"] = s_req;
            r["lager"] = s_lager;
            r["antall"] = d_ant;
            r["dato"] = d_dato;
            r["merknad"] = s_besk;
            t.Rows.Add(r);
        }


        /// <summary>
        /// Writes every pending change in ds_object in three passes: deletions, then modifications,
        /// then insertions. It stops at the first step that does not return "OK" and returns that
        /// text. Save opens no transaction of its own; DeleteArticle wraps it in one.
        /// </summary>
        public override string Save()
        {
            string s_error = "OK";
            try
            {
                DataTable t_type = ds_object.Tables["t234resdel_tekn"];
                DataTable t_art = ds_object.Tables["t45reserve_del"];
                DataTable t_subres = ds_object.Tables["t15erstatnings_del"];

                //SLETTER
                if (ds_object.HasChanges(DataRowState.Deleted))
                {
                    bool b_clear = false;
                    //I tillegg til det vi skal slette har vi også
                    //relasjoner til tabeller granulert ut som vi må håndtere

                    s_error = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object, "objekt_rel_tekst_i", ref b_clear);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    s_error = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object, "objekt_rel_tekst_d", ref b_clear);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    s_error = oRelTables.Save_t186ant_js_ressurser_delete(ref ds_object);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    // Each Set_..._DeleteCommand call is made right before the generic
                    // DeleteFromTable call for the same table, so the command is prepared for the
                    // table that is then written.
                    oRelTables.Set_t15erstatnings_del_DeleteCommand();
                    s_error = activeconn.DeleteFromTable(ref t_subres);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    oRelTables.Set_t234resdel_tekn_DeleteCommand();
                    s_error = activeconn.DeleteFromTable(ref t_type);
                    if (s_error != "OK")
                        throw new cDBException(s_error);

                    s_error = oRelTables.Save_t135ressurser_delete(ref ds_object);
                    if (s_error != "OK")
                        throw new cDBException(s_error);

                    s_error = oRelTables.Save_t10bestillings_linje_delete(ref ds_object, "t10bestillings_linje");
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    s_error = oRelTables.Save_t45reserve_del_pa_lager_delete(ref ds_object);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    s_error = oRelTables.Save_t45reserve_del_delete(ref ds_object);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                }
                //OPPDATERING
                if (ds_object.HasChanges(DataRowState.Modified))
                {
                    // For every modified article row, a status without a statusdato gets the
                    // current time before the row is written.
                    for (int i = 0; i < t_art.Rows.Count; i++)
                    {
                        DataRow t_rd = t_art.Rows[i];
                        if (t_rd.RowState == DataRowState.Modified)
                        {
                            if (t_rd["status"].ToString().Length > 0 && t_rd["statusdato"].ToString().Length == 0)
                                t_rd["statusdato"] = System.DateTime.Now;
                            t_rd.EndEdit();
                        }
                    }

                    s_error = oRelTables.Save_objekt_rel_tekst_update(ref ds_object, "objekt_rel_tekst_d");
                    if (s_error != "OK")
                        throw new cDBException(s_error);

                    // The article row is updated before the store, order-line and resource tables,
                    // which follow it.
                    s_error = oRelTables.Save_t45reserve_del_update(ref ds_object);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    s_error = oRelTables.Save_t45reserve_del_pa_lager_update(ref ds_object);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    s_error = oRelTables.Save_t10bestillings_linje_update(ref ds_object, "t10bestillings_linje");
                    if (s_error != "OK")
                        throw new cDBException(s_error);

                    //avvikende kommando
                    s_error = oRelTables.Save_t135ressurser_update(ref ds_object, "U", "U", "0", System.DateTime.Now,
                        System.DateTime.Now);
                    if (s_error != "OK")
                        throw new cDBException(s_error);

                    oRelTables.Set_t234resdel_tekn_UpdateCommand();
                    s_error = activeconn.UpdateTable(ref t_type);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    oRelTables.Set_t15erstatnings_del_UpdateCommand();
                    s_error = activeconn.UpdateTable(ref t_subres);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    s_error = oRelTables.Save_t186ant_js_ressurser_update(ref ds_object);
                    if (s_error != "OK")
                        throw new cDBException(s_error);

                }
                //Insert
                if (ds_object.HasChanges(DataRowState.Added))
                {
                    // The same statusdato rule as in the update pass, applied to newly added
                    // article rows.
                    for (int i = 0; i < t_art.Rows.Count; i++)
                    {
                        DataRow t_rd = t_art.Rows[i];
                        if (t_rd.RowState == DataRowState.Added)
                        {
                            if (t_rd["status"].ToString().Length > 0 && t_rd["statusdato"].ToString().Length == 0)
                                t_rd["statusdato"] = System.DateTime.Now;
                            t_rd.EndEdit();
                        }
                    }
                    //relasjoner kun for objekt , sjekket har vi flere tabeller som må håndteres denne måten
                    //gjøres dette på parent tabellen vil alle childtables oppdateres også

                    s_error = oRelTables.Save_t45reserve_del_insert(ref ds_object);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    //henter ut id siden denne har automatisk oppdatert den samme nøkkel verdi som utstyrsid, samt flere rader
                    string s_resdel = ds_object.Tables["t45reserve_del"].Rows[i_datasetindex]["resdel_k"].ToString();
                    s_error = oRelTables.Save_t45reserve_del_pa_lager_insert(ref ds_object, null, s_resdel);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    s_error = oRelTables.Save_t10bestillings_linje_insert(ref ds_object, "t10bestillings_linje", s_resdel, null);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    // Manual usage rows added by AddManual are written here under category RESDEL.
                    s_error = oRelTables.Save_t135ressurser_insert(ref ds_object, "RESDEL", "U", s_resdel, System.DateTime.Now, System.DateTime.Now); ;
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    oRelTables.Set_t234resdel_tekn_InsertCommand();
                    s_error = activeconn.InsertIntoTable(ref t_type);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    bool b_clear = false;
             
                    // The same b_clear flag is passed by reference to both text inserts, images
                    // first and documents second.
                    s_error = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object, "objekt_rel_tekst_i", s_resdel, ref b_clear);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                    s_error = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object, "objekt_rel_tekst_d", s_resdel, ref b_clear);
                    if (s_error != "OK")
                        throw new cDBException(s_error);

                    s_error = oRelTables.Save_t15erstatnings_del_insert(ref ds_object, null, s_resdel);
                    if (s_error != "OK")
                        throw new cDBException(s_error);

                    s_error = oRelTables.Save_t186ant_js_ressurser_insert(ref ds_object, null);
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                }
            }
            catch (cDBException exc)
            {
                s_error = exc.JTMessage;
            }
            catch (System.Exception exc)
            {
                s_error = exc.Message;
            }
            finally
            {
            }
            return s_error;
        }
        /// <summary>
        /// Adds a store link holding only reslager_k. Its resdel_k stays null, which the RES_STORE
        /// constraint allows, and Save_t45reserve_del_pa_lager_insert receives the article key when
        /// Save runs.
        /// </summary>
        public void AddStoreRelation(string s_store)
        {
            DataRow row = ds_object.Tables["t45reserve_del_pa_lager"].NewRow();
            row["reslager_k"] = s_store;
            ds_object.Tables["t45reserve_del_pa_lager"].Rows.Add(row);
        }

        /// <summary>
        /// Konstruktør
        /// </summary>
        /// <param name="conn"></param>
        public cArticle(JTDBConn.cDBConn conn)
        {
            // Must come before CreateDataSet, which hands activeconn to cRelTables.
            activeconn = conn;
            CreateDataSet();
        }

        /// <summary>
        /// Avansert søk - Utstyr er kjerneobjekt
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="ds"></param>
        /// <param name="qry_list"></param>
        /// <returns></returns>
        public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list)
        {
            // Runs a multi-condition search on t45reserve_del into ds and returns "OK" or the
            // error text. Only cDBException is caught here; other exceptions reach the caller.
            string s_error = "OK";
            try
            {
                string s_wh;
                string s_where;
                s_where = cObject.BuildAdvancedSearchWhere(qry_list, "RESDEL", "RESDEL");
                s_wh = cRelTables.Select_t45reserve_del;
                // The Replace adds three fixed columns (searchtype, searchdato, searchkategori) to
                // the select list. It works only while Select_t45reserve_del contains the exact
                // text "from t45reserve_del"; otherwise the text is left unchanged and those
                // columns are not added.
                s_where = cFunctions.AddWhereAnd(s_wh.Replace("from t45reserve_del", ", 'RESDEL' as searchtype, null as searchdato, 'RESDEL' as searchkategori from t45reserve_del"), s_where);
                s_error = conn.GetDataSet(ref ds, "t45reserve_del", s_where);
                if (s_error != "OK")
                    throw new cDBException(s_error);

            }
            catch (cDBException exc)
            {
                s_error = exc.JTMessage;
            }
            return s_error;
        }

        /// <summary>
        /// Simple Søk for avansert søkeside
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="ds"></param>
        /// <param name="s_value"></param>
        /// <param name="usr_qry"></param>
        /// <returns></returns>
        public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
        {
            // An empty search value, or an empty where clause from BuildSimpleSearchWhere, runs no
            // query and returns "OK" with ds unchanged.
            string s_error = "OK";
            try
            {
                if (s_value.Length > 0)
                {
                    string s_where = "";

                    s_where = cObject.BuildSimpleSearchWhere(s_value, usr_qry, "RESDEL");
                    if (s_where.Length > 0)
                    {
                        string s_wh;
                        s_wh = cRelTables.Select_t45reserve_del;
                        // Adds the same three search columns as AdvancedSearch, depending on the
                        // same exact "from t45reserve_del" text.
                        string s_query = cFunctions.AddWhereAnd(s_wh.Replace("from t45reserve_del", ", 'RESDEL' as searchtype, null as searchdato, 'RESDEL' as searchkategori from t45reserve_del"), s_where);
                        s_error = conn.GetDataSet(ref ds, "t45reserve_del", s_query);
                        if (s_error != "OK")
                            throw new cDBException(s_error);
                    }
                }
            }
            catch (cDBException exc)
            {
                // The error is shown here, and because s_error was set before the throw, the
                // caller also receives the error text.
                cUserMessage.ShowMessage(exc.JTMessage);
            }
            return s_error;
        }
        /// <summary>
        /// Returns "key - name" for the article, built in SQL with ||. When no row is read, it
        /// returns the given key text.
        /// </summary>
        public static string ArticleInOrderName(JTDBConn.cDBConn conn, string s_text)
        {
            string s_error = "OK";
            try
            {
                DataSet ds = new DataSet();
                s_error = conn.GetDataSet(ref ds, "t45reserve_del", "select resdel_k || ' - ' || navn from t45reserve_del where resdel_k = '" + SqlText(s_text) + "'");
                if (s_error != "OK")
                {
                    s_error = "Not defined";
                }
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    s_error = ds.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    s_error = s_text;
                }
            }
            catch (cDBException)
            {
            }
            catch (System.Exception)
            {
            }
            return s_error;
        }

        /// <summary>
        /// Returns the article's fabrikat column, or the given key text when no row is read.
        /// </summary>
        public static string ArticleManufacturer(JTDBConn.cDBConn conn, string s_text)
        {
            string s_error = "OK";
            try
            {
                DataSet ds = new DataSet();
                s_error = conn.GetDataSet(ref ds, "t45reserve_del", "select fabrikat from t45reserve_del where resdel_k = '" + SqlText(s_text) + "'");
                if (s_error != "OK")
                {
                    s_error = "Not defined";
                }
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    s_error = ds.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    s_error = s_text;
                }
            }
            catch (cDBException)
            {
            }
            catch (System.Exception)
            {
            }
            return s_error;
        }

        /// <summary>
        /// Returns the article's type_bet column, or the given key text when no row is read.
        /// </summary>
        public static string ArticleType(JTDBConn.cDBConn conn, string s_text)
        {
            string s_error = "OK";
            try
            {
                DataSet ds = new DataSet();
                s_error = conn.GetDataSet(ref ds, "t45reserve_del", "select type_bet from t45reserve_del where resdel_k = '" + SqlText(s_text) + "'");
                if (s_error != "OK")
                {
                    s_error = "Not defined";
                }
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    s_error = ds.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    s_error = s_text;
                }
            }
            catch (cDBException)
            {
            }
            catch (System.Exception)
            {
            }
            return s_error;
        }

        /// <summary>
        /// Returns the article's modell_nr column, or the given key text when no row is read.
        /// </summary>
        public static string ArticleModel(JTDBConn.cDBConn conn, string s_text)
        {
            string s_error = "OK";
            try
            {
                DataSet ds = new DataSet();
                s_error = conn.GetDataSet(ref ds, "t45reserve_del", "select modell_nr from t45reserve_del where resdel_k = '" + SqlText(s_text) + "'");
                if (s_error != "OK")
                {
                    s_error = "Not defined";
                }
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    s_error = ds.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    s_error = s_text;
                }
            }
            catch (cDBException)
            {
            }
            catch (System.Exception)
            {
            }
            return s_error;
        }

        /// <summary>
        /// Returns the article's alt_k column, or the given key text when no row is read.
        /// </summary>
        public static string ArticleSupplierType(JTDBConn.cDBConn conn, string s_text)
        {
            string s_error = "OK";
            try
            {
                DataSet ds = new DataSet();
                s_error = conn.GetDataSet(ref ds, "t45reserve_del", "select alt_k from t45reserve_del where resdel_k = '" + SqlText(s_text) + "'");
                if (s_error != "OK")
                {
                    s_error = "Not defined";
                }
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    s_error = ds.Tables[0].Rows[0][0].ToString();
                }
                else
                {
                    s_error = s_text;
                }
            }
            catch (cDBException)
            {
            }
            catch (System.Exception)
            {
            }
            return s_error;
        }
        /// <summary>
        /// Returns the first store code in alphabetical order that is linked to the article, or an
        /// empty string when there is none or the lookup fails.
        /// </summary>
        public static string GetArticleStore(cDBConn conn, string s_resdel)
        {
            string s_error = "OK";
            string s_result = "";
            try
            {
                DataSet ds = new DataSet();
                s_error = conn.GetDataSet(ref ds, "t45reserve_del_pa_lager", "select reslager_k from t45reserve_del_pa_lager where resdel_k = '" + SqlText(s_resdel) + "' order by reslager_k");
                if (s_error != "OK")
                {
                    s_result = "";
                }
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    s_result = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (cDBException)
            {
            }
            catch (System.Exception)
            {
            }
            return s_result;
        }

        /// <summary>
        /// Metoden henter neste bestilling med pris og valuta fra bestilingsliste for gitt resdel/lager som er på lager for å kunne
        /// refere til den i bruksmodul. Dette er brukt rimelig omfattende i JRI og krever en del å innføre her (jf jri_resurs, Databasemetoden rsv_resdel.rsv_andre_artikler
        /// </summary>
        /// <param name="conn">Tilkobling</param>
        /// <param name="s_resdel_k">Resdelens nøkkel</param>
        /// <param name="s_reslager_k">Reservedelslager nøkkel</param>
        /// <param name="s_nextbestref">Bestillingsref med artikkel som er på lager</param>
        /// <param name="s_nextindeks">Bestillingsindeks på linje med artikkel</param>
        /// <param name="d_pris">Pris for artikkelen</param>
        /// <param name="s_valuta">Valuta for prisen</param>
        /// <param name="d_rest">Lagerbeholdning</param>
        public static void GetFIFOStartInfo(cDBConn conn, string s_resdel_k, string s_reslager_k, ref string s_nextbestref, ref string s_nextindeks, ref double d_pris, ref string s_valuta, ref double d_rest)
        {
            // Finds the oldest order line for this article and store whose delivered quantity is
            // not yet covered by reserved usage. It writes that line's reference, index, unit
            // price and currency, and the amount left, to the ref parameters. When no such line
            // exists, the ref parameters keep the values the caller passed in. Errors are shown to
            // the user, not returned.
            string s_error = "OK";
            try
            {
                double d_res_on_stock = 0;
                //Henter ut sum av reserverte utstyr på lager
                string s_sql = "select sum(antall) from t135ressurser where restype = 'R' and status = 'U' and kode = '" + SqlText(s_resdel_k) + "' and lager = '" +
                    SqlText(s_reslager_k) + "'";
                // sum() over no rows yields no text, and the length check below then leaves the
                // reserved amount at 0.
                string s_result = "";
                s_error = conn.GetText(s_sql, ref s_result);
                if (s_error != "OK")
                    throw new cDBException(s_error);
                if (s_result.Length > 0)
                {
                    d_res_on_stock = Convert.ToDouble(s_result);
                }

                //trekker opp artinnen fra bestilling
                DataSet ds = new DataSet();
                // Order lines in status M, FAKT or D are read oldest delivery date first; that
                // date order is what makes the walk below first in, first out.
                s_error = conn.GetDataSet(ref ds, "t10bestillings_linje",
                    cRelTables.Select_t10bestillings_linje + " where status in ('M','FAKT','D') and resdel_k = '" +
                    SqlText(s_resdel_k) + "' and reslager_k = '" + SqlText(s_reslager_k) + "' order by levdato");
                if (s_error != "OK")
                    throw new cDBException(s_error);
                //sjekker
                double d_ant_invoiced = 0d;
                bool b_found = false;
                string snext = "";
                string snextind = "";
                double d_tmppris = 0;
                string s_temp_valuta = "";
                double d_res = 0d;
                bool b_savelist = false;
                //Antall på artikkel som tidligere er artinnen må stryes for å få restbeholdningen
                //Ellers kan en stakk stå i 0 på trots av restbeholdningen på resdel
                foreach (DataRow row in ds.Tables["t10bestillings_linje"].Rows)
                {
                    if (!b_found)
                    {
                        //Henter nå ut mengden som er levert til lager etter fratrekk av retur
                        double d_tmp = 0d;
                        // Empty levant or returant counts as 0, so the net for a line is delivered
                        // minus returned.
                        if (row["levant"].ToString().Length > 0)
                        {
                            d_tmp = Convert.ToDouble(row["levant"]);
                        }
                        if (row["returant"].ToString().Length > 0)
                        {
                            d_tmp -= Convert.ToDouble(row["returant"]);
                        }
                        //Legges sammen fortløpende til de er større enn reserverte på lager
                        d_ant_invoiced += d_tmp;
                        if (d_ant_invoiced > d_res_on_stock) // Er dagens intivoiced større enn antall reserveret lager må vi bruke denne raden til mer uttak
                        {
                            //finnes hittil igjen antall som ikke er brukt
                            b_found = true;
                            snext = row["bestref_k"].ToString();
                            snextind = row["indeks"].ToString();
                            s_temp_valuta = row["valuta_k"].ToString();
                            try
                            {
                                // pris holds the line total, so it is divided by the line's net
                                // quantity to get the unit price. A pris that cannot be converted,
                                // such as DBNull, gives a price of 0.
                                d_tmppris = Convert.ToDouble(row["pris"]) / d_tmp; //Prisen var total , vi må ha ut stykkpris
                            }
                            catch
                            {
                                d_tmppris = 0;
                            }
                        }
                        else
                        {
                            //intivoiced er mindre enn antall reserverte ispå lager, vi bør, om den ikke er mærket, merke
                            // denne raden, slik at den ikke inngår i den vanlige rutinen i need - metoden for å hente ut restbeholdninger
                            // ellers vil denne måtte hentes ut for hver gang en ny innkommende operasjon skal gjøres på lager

                            if (row["uttatt_lager"].ToString().Length == 0 || row["uttatt_lager"].ToString() == "N")
                            {
                                row["uttatt_lager"] = "J";
                                row["uttatt_lager_dato"] = System.DateTime.Now;
                                row.EndEdit();
                                b_savelist = true;
                            }
                        }
                    }
                }
                if (b_found)
                {
                    s_nextbestref = snext;
                    s_nextindeks = snextind;
                    // The rest is what remains of the chosen line after all reservations: the
                    // cumulative net minus the reserved amount.
                    d_rest = d_ant_invoiced - d_res_on_stock;
                    d_pris = d_tmppris;
                    s_valuta = s_temp_valuta;
                }
                if (b_savelist)
                {
                    // A separate cRelTables on the same connection writes the marked lines back,
                    // since this static method has no article object.
                    cRelTables or = new cRelTables(conn);
                    s_error = or.Save_t10bestillings_linje_update(ref ds, "t10bestillings_linje");
                    if (s_error != "OK")
                        throw new cDBException(s_error);
                }

            }
            catch (cDBException exc)
            {
                cUserMessage.ShowMessage(exc.JTMessage);
            }
            catch (System.Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
        }

        /// <summary>
        /// Saves a grid of article rows: each added, changed or deleted row in t45reserve_del gets
        /// its own cArticle, which is created, loaded or deleted and then saved. The first failure
        /// calls Rollback on the connection and returns the message; this method never calls
        /// BeginTransaction or Commit itself.
        /// </summary>
        public static string SaveArticleList(cDBConn activeconn, ref DataSet ds)
        {
            string s_error = "OK";
            try
            {
                if (ds.HasChanges(DataRowState.Modified) ||
                    ds.HasChanges(DataRowState.Added) || ds.HasChanges(DataRowState.Deleted))
                {
                    // GetChanges returns a copy that holds only the changed rows, in their
                    // original row states, so the loop sees just what the user edited.
                    DataTable t = ds.Tables["t45reserve_del"].GetChanges();
                    for (int i = 0; i < t.Rows.Count; i++)
                    {
                        DataRow r = t.Rows[i];
                        if (r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified || r.RowState == DataRowState.Deleted)
                        {
                            cArticle og = null;
                            string s_sm = "";
                            string s_utstyrid = "0";
                            if (r.RowState == DataRowState.Added)
                            {
                                og = new cArticle(activeconn);
                                // A new article goes through NewObject, so the automatic key rules
                                // from AUT_ARTICLE apply here as well; s_sm "I" marks it for the
                                // column copy below.
                                og.NewObject("0", "", null);
                                s_utstyrid = "0";
                                if (og.DSObject.Tables["t45reserve_del"].Rows.Count > 0)
                                {
                                    s_sm = "I";
                                }
                            }
                            else if (r.RowState == DataRowState.Modified)
                            {
                                s_utstyrid = r["resdel_k"].ToString();
                                og = new cArticle(activeconn);
                                // A modified row is reloaded from the database by its key, and the
                                // grid values are then copied over the loaded row.
                                og.GetData(s_utstyrid);
                                if (og.DSObject.Tables["t45reserve_del"].Rows.Count > 0)
                                {
                                    s_sm = "U";
                                }
                            }
                            else if (r.RowState == DataRowState.Deleted)
                            {
                                // A Deleted row's current values cannot be read, so the key is
                                // taken from the Original version.
                                s_utstyrid = r["resdel_k", DataRowVersion.Original].ToString();
                                og = new cArticle(activeconn);
                                og.GetData(s_utstyrid);
                                if (og.s_getdata_error != "OK")
                                    throw new cDBException(og.s_getdata_error);
                                if (og.DSObject.Tables["t45reserve_del"].Rows.Count > 0)
                                {
                                    s_sm = "D";
                                }
                                // DeleteData refuses articles that still have store or usage rows,
                                // and that refusal aborts the whole list save through the
                                // cDBException.
                                s_error = og.DeleteData();
                                if (s_error != "OK")
                                    throw new cDBException(s_error);
                            }
                            if (og != null && s_sm.Length > 0)
                            {

                                DataTable to = og.DSObject.Tables["t45reserve_del"];
                                if (r.RowState == DataRowState.Added || r.RowState == DataRowState.Modified)
                                {
                                    for (int j = 0; j < t.Columns.Count; j++)
                                    {
                                        string columnname = t.Columns[j].ColumnName;
                                        // Only columns that ListColumnEditUpdate allows for
                                        // t45reserve_del are copied from the grid row into the
                                        // article's row 0; all other columns keep the values from
                                        // the database or from NewObject.
                                        if (cFunctions.ListColumnEditUpdate("t45reserve_del", columnname, true))
                                        {
                                            to.Rows[0][columnname] = r[columnname];
                                        }
                                    }
                                }
                            }
                            // The mode is set to "List" on every object before Save, including
                            // deleted ones.
                            og.ObjectMode = "List";
                            s_error = og.Save();
                            if (s_error != "OK")
                                throw new cDBException(s_error);
                            if (s_sm == "I")
                            {
                                s_utstyrid = og.ObjectID;
                            }
                        }
                    }
                }
            }
            catch (cDBException exc)
            {
                activeconn.Rollback();
                s_error = exc.JTMessage;
            }
            catch (System.Exception exc)
            {
                activeconn.Rollback();
                s_error = exc.Message;
            }
            return s_error;
            }

        /// <summary>
        /// Hands out the next six-character numeric code in a series given by its first character.
        /// The result is padded to six digits only when it falls between 100000 and 200000 or
        /// between 300000 and 400000; otherwise the series text plus "00001" is returned. Example:
        /// with no key yet in series "3", nvl gives 0 + 1 = 1, which is outside both ranges, so the
        /// result is "300001".
        /// </summary>
        public static string GetNextArticleCode(cDBConn activeconn, string s_series)
            {
            //Gir neste resdelnr i serie som er spesifisert som søkefaktor
            string s_error = "OK";
            string s_return = "";
            try
            {
                int i_len = 6;

                // Only keys that are exactly six characters long, start with the series character
                // and are numeric in all six places count toward the maximum.
                string sqlfinnsistenr = "select nvl(max(to_number(substr(resdel_k, 1, " + i_len +
                    "))), 0)+ 1 from t45reserve_del where jobt_dbpk.is_number(substr(resdel_k, 1, " + i_len + 
                    ")) = 1 and substr(resdel_k, 1, 1) = '" + SqlText(s_series) + "' and length(resdel_k) = 6";
                DataSet ds = new DataSet();
                int i_nr = 0;
                s_error = activeconn.GetInteger(sqlfinnsistenr, ref i_nr);
                if (s_error != "OK")
                    throw new cDBException(s_error);
                if (i_nr > 100000 && i_nr < 200000)
                {
                    s_return = i_nr.ToString().PadLeft(i_len, '0');
                }
                else if (i_nr > 300000 && i_nr < 400000)
                {
                    s_return = i_nr.ToString().PadLeft(i_len, '0');
                }
                else
                {
                    s_return = s_series + "00001";
                }
            }
            catch (cDBException exc)
            {
                // On a database error the message is shown and an empty string is returned.
                cUserMessage.ShowMessage(exc.JTMessage);
            }
            catch (System.Exception)
            {
            }
            return s_return;
            }
        }
    }
