/*
 * Builds a budget-versus-cost report in one DataSet: budget rows go in "t85budsjett" and cost rows
 * in "kostnader", and the relation "BUDSJETT_KOST" links them so expression columns on each budget
 * row total its planned, incurred, executed and invoiced costs. The public entry points set the
 * report filters and show-flags, then call GetCostData, which turns the report parameters into SQL
 * filter text, loads the budgets, and fetches the costs of each distinct budget key through
 * GetData. GetData picks which cost readers run from the show-flags and the PARAM_KONTOOPPFOLGING
 * module. Each reader builds SQL text from shared column fragments and adds its rows to the named
 * cost table. Costs that match no budget row get a zero budget row, so they still appear under
 * some budget. CreateDataSet must prepare the tables and the relation before GetCostData runs a
 * budget report.
 */
using System;
using System.Data;
using System.Collections;
using FDVLib;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;

namespace FDVSQL
{
    /// <summary>
    /// Holds one report's filters and show-flags in fields. The constructors and the public
    /// Get...CostData methods set those fields before GetCostData reads them. Dispose releases the
    /// DataSet and the relation helper that the instance owns.
    /// </summary>
    public class cBudgetCosts : IDisposable
    {
        /// <summary>
        /// When true, costs are gathered per budget row, and budget rows are loaded and summed.
        /// When false, GetCostData only fills "kostnader" with bud_objid 0. Each public entry point
        /// sets this field before GetCostData runs.
        /// </summary>
        private bool b_showbudget = true;
        /// <summary>
        /// Resource-type flags for personnel ('P'), stock resource ('R') and miscellaneous ('D')
        /// lines. GetSelectedCostData sets them from the letters of its code string, and otherwise
        /// they keep their values between calls. b_showres also gates the withdrawal reader and
        /// both executed-job readers, which only read 'R' lines.
        /// </summary>
        private bool b_showpers = true;
        private bool b_showres = true;
        private bool b_showdiv = true;
        /// <summary>
        /// Status flags that GetData checks to choose which readers run: planned, incurred and
        /// invoiced. Without PARAM_KONTOOPPFOLGING, incurred and invoiced are not told apart:
        /// either one runs the executed-job and withdrawal readers.
        /// </summary>
        private bool b_showplanned = true;
        private bool b_showincurred = true;
        private bool b_showinvoiced = true;
        /// <summary>
        /// Extra filter on kost.kode and kost.lager, built in GetCostData from the Resdel and Lager
        /// parameters with AddAnd. It is appended with a leading and in the job, withdrawal,
        /// maintenance and executed-job queries; the order-line and invoice-line readers do not use
        /// it.
        /// </summary>
        private string s_whererestype = "";
        /// <summary>
        /// Written as a literal calltype column into every cost row. It starts as the text null.
        /// GetCostData sets it to all before the all-costs pass and to budget before the per-budget
        /// pass, so each row shows which pass produced it.
        /// </summary>
        private string s_calltype = "null";
        /// <summary>
        /// Voucher statuses that count as invoiced. It is appended right after "bilag.status " in
        /// each invoice query, so it must stay a complete predicate tail such as an in-list.
        /// </summary>
        private string s_faktstatus = "in ('ATT','GOD')";
        /// <summary>
        /// Column fragment giving k1 to k10 for the equipment row aliased uts. The constructor sets
        /// it once from UseCodeAndName. It is spliced into every select list that joins utstyr and
        /// into BudgetSQL, and each variant ends with a comma and space so the next column can
        /// follow.
        /// </summary>
        private string s_utssql = "";
        /// <summary>
        /// Fragment placed before s_utssql in the job, maintenance and executed-job selects. The
        /// invoice and order readers rewrite its jp. references to uts., because their queries have
        /// no jp alias.
        /// </summary>
        private string s_prosql = "";
        /// <summary>
        /// Gives the withdrawal reader null pro_code and related columns. That reader's rows have
        /// no equipment object, and this field is used nowhere else.
        /// </summary>
        private string s_prosqlnull = "";
        /// <summary>
        /// Connection handle from the constructor. Every query goes through its GetDataSet, which
        /// returns "OK" on success or an error text that the callers raise as a DatabaseException.
        /// </summary>
        private DatabaseHandler activeconn;
        /// <summary>
        /// Report parameter list that GetCostData hands to cReportParams together with a_sort. The
        /// public entry points replace both before each run.
        /// </summary>
        private ArrayList a_where;
        private ArrayList a_sort;
        /// <summary>
        /// DataSet built by the six-argument constructor and exposed through DSData; Dispose
        /// disposes it.
        /// </summary>
        private DataSet ds_data;
        /// <summary>
        /// Budget table helper that CreateDataSet creates, kept so Dispose can release it.
        /// </summary>
        private cRelTables relobj;
        /// <summary>
        /// Keys of the zero budget rows AddOneBudgetRow has already made in the current run, so a
        /// cost key gets at most one such row. It is created on first use and cleared at the start
        /// of each merge pass.
        /// </summary>
        private Hashtable nullbudgets;
        /// <summary>
        /// Set only by GetEquipCostData. When it holds a value other than empty or 0, the all-costs
        /// pass uses it as bud_objid instead of an expression evaluated per row.
        /// </summary>
        private string s_callingobj;

        /// <summary>
        /// Result of the six-argument constructor. It is null for an instance built with the
        /// connection-only constructor, because ds_data is assigned only there.
        /// </summary>
        public DataSet DSData { get { return this.ds_data; } }

        /// <summary>
        /// Stores the connection and builds the column fragments that depend on startup settings.
        /// The other constructors chain here first, so s_utssql and s_prosqlnull are ready before
        /// any query is built.
        /// </summary>
        public cBudgetCosts(DatabaseHandler conn)
        {
            activeconn = conn;
            // Ends with a comma and space, like the other fragments, so further columns can follow
            // it in the withdrawal select.
            s_prosqlnull = " null pro_code, null probld_code, null probldfloor_code, null probldrom_code, " +
                           "null probldflat_code, null probldzone_code, null proground_code, null proland_code, ";

            // Mode 1 selects the raw codes. Any value other than 1, 2 or 3 leaves s_utssql empty,
            // and then the selects have no k1 to k10 columns at all.
            if (FDVLib.cStartData.UseCodeAndName == "1")
            {
                s_utssql = "uts.k1 k1, uts.k2 k2, uts.k3 k3, uts.k4 k4, uts.k5 k5, uts.k6 k6, uts.k7 k7, uts.k8 k8, uts.k9 k9, uts.k10 k10, ";
            }
            else if (FDVLib.cStartData.UseCodeAndName == "2")
            {
                // Mode 2 shows names instead of codes. For level n, the correlated subquery finds
                // the utstyr row with the same kategori at nivaa n whose k1..kn match this row's
                // codes. min(navn) keeps the result to a single value even when several rows
                // match.
                s_utssql = "(select min(navn) from utstyr h where h.kategori = uts.kategori and h.nivaa = 1 and h.k1 = uts.k1) as k1, " +
                    "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 2 and h.k1 = uts.k1 and h.k2 = uts.k2) k2, " +
                    "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 3 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3) k3, " +
                    "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 4 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4) k4, " +
                    "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 5 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5) k5, " +
                    "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 6 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6) k6, " +
                    "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 7 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7) k7, " +
                    "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8) k8, " +
                    "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9) k9, " +
                    "(select min(navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10) k10, ";
            }
            else if (FDVLib.cStartData.UseCodeAndName == "3")
            {
                // Mode 3 shows code and name together, joined with the || operator, and matches
                // rows the same way as mode 2. For example, a level-2 code 01 named Pumps shows as
                // "01 - Pumps".
                s_utssql = "(select min(k1 || ' - ' || navn) from utstyr h where h.kategori = uts.kategori and h.nivaa = 1 and h.k1 = uts.k1) k1, " +
                    "(select min(k2 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 2 and h.k1 = uts.k1 and h.k2 = uts.k2) k2, " +
                    "(select min(k3 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 3 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3) k3, " +
                    "(select min(k4 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 4 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4) k4, " +
                    "(select min(k5 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 5 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5) k5, " +
                    "(select min(k6 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 6 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6) k6, " +
                    "(select min(k7 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 7 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7) k7, " +
                    "(select min(k8 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8) k8, " +
                    "(select min(k9 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9) k9, " +
                    "(select min(k10 || ' - ' || navn) from utstyr h where h.kategori =  uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10) k10, ";
            }
        }

        /// <summary>
        /// Overload with no resource or status codes; empty codes leave every show-flag at true.
        /// </summary>
        public cBudgetCosts(DatabaseHandler conn, bool b_budget, ArrayList a_w, ArrayList a_s)
            : this(conn, b_budget, a_w, a_s, "", "")
        {
        }

        /// <summary>
        /// Builds the whole report at construction time. It chains to the connection constructor,
        /// creates ds_data, prepares its tables when b_budget is true, and then fills them through
        /// GetSelectedCostData.
        /// </summary>
        public cBudgetCosts(DatabaseHandler conn, bool b_budget, ArrayList a_w, ArrayList a_s,
                            string s_showrescode, string s_showstatuscode)
            : this(conn)
        {
            ds_data = new DataSet();
            // CreateDataSet checks b_showbudget, which still holds its initial true here because
            // GetSelectedCostData sets it only afterwards. With b_budget false, no tables are
            // prepared, and GetCostData takes its non-budget path into "kostnader".
            if (b_budget)
            {
                CreateDataSet(ref ds_data);
            }
            GetSelectedCostData(ref ds_data, b_budget, a_w, a_s, s_showrescode, s_showstatuscode);
        }

        /// <summary>
        /// Drops the connection reference and disposes the owned DataSet and relation helper. After
        /// this, DSData returns the disposed DataSet.
        /// </summary>
        public void Dispose()
        {
            activeconn = null;
            if (ds_data != null)
            {
                ds_data.Dispose();
            }
            if (relobj != null)
            {
                relobj.Dispose();
            }
        }

        /// <summary>
        /// Reads invoiced costs from accounting elements (t156konteringselement) of vouchers
        /// (t155konteringsbilag) whose status matches s_faktstatus, in eight queries tagged BILAG1-
        /// to BILAG8-. Odd-numbered queries join utstyr directly on kost.jobt_objectid;
        /// even-numbered ones reach utstyr through t24jobb_historikk. The four pairs cover: lines
        /// with no order reference, lines of non-stock order lines, stock order lines not used as a
        /// FIFO source, and FIFO-source stock lines scaled to the remaining quantity. Every row is
        /// labelled FAKT.
        /// </summary>
        void GetCostsFromInvoiceLines(ref DataSet ds, string s_costtable,  string s_budsjettobjekt_in, string s_wherebudsjett,
                                            string s_whereobj)
        {
            // A query result other than "OK" is raised as a DatabaseException. The catch below
            // shows it, the remaining queries of this method are skipped, and the caller goes on
            // with its next reader.
            string row_error = "OK";
            try
            {
                //bilagene
                string s_koststatus = "Fakturerte kostnader";
                // s_forsql ends up holding the history-table form of the object filter for the
                // job-based queries. s_where holds the direct form for the equipment-based ones.
                string s_forsql = s_wherebudsjett;

                // The object filter arrives written against kost.objectid. Accounting elements
                // keep the object in jobt_objectid, so the column is renamed first.
                s_whereobj = s_whereobj.Replace("kost.objectid", "kost.jobt_objectid");
                // The report filter names order-line columns. konto and kostnadssted are therefore
                // mapped to the accounting-element columns aktivitets_kode and objekt_kode before
                // both where strings are built from it.
                string s_where = s_forsql = s_forsql.Replace("kost.konto", "kost.aktivitets_kode")
                                         .Replace("kost.kostnadssted", "kost.objekt_kode");

                s_whereobj = s_whereobj.Replace("kost.objectid", "kost.rel_objectid");
                // Each branch adds a leading and, because the text is appended after fixed join
                // conditions. When both inputs are empty, both strings stay empty and the queries
                // run without a report filter.
                if (s_where.Length > 0)
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_where = " and " + s_where + " and (" + s_whereobj + ")";
                        // For the job-history queries, the object filter becomes a subquery. For
                        // example, kost.jobt_objectid in (select objid from utstyr where k1 like
                        // 'A%') turns into kost.jobt_objectid in (select objectid from
                        // t24jobb_historikk where objid in (select objid from utstyr where k1 like
                        // 'A%')). The extra closing parenthesis ends that subquery. This only
                        // works when the filter starts with the column followed by in.
                        s_forsql = " and " + s_forsql + " and (" + s_whereobj.Replace("kost.jobt_objectid", "kost.jobt_objectid in (select objectid from t24jobb_historikk where objid")  + "))";
                    }
                    else
                    {
                        s_where = " and " + s_where;
                        s_forsql = " and " + s_forsql;
                    }
                }
                else
                {
                    if (s_whereobj.Length > 0)
                    {
                        // The same two forms, built when only the object filter is present.
                        s_where = " and (" + s_whereobj + ")";
                        s_forsql = " and (" + s_whereobj.Replace("kost.jobt_objectid", "kost.jobt_objectid in (select objectid from t24jobb_historikk where objid") + "))";
                    }
                }

                //status faktura/debet = FAKT
                string s_kostnasummer = "Fakturert";
                // FAKT is the koststatus value that the fakt_costs expression column in
                // CreateDataSet picks up. The Norwegian and English texts only change the
                // displayed labels.
                string s_kostnaksonto = "FAKT";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Invoice costs";
                    s_kostnasummer = "Invoiced";
                }

                //sql felles for projekt, objekt og budsjett
                string s_sql = "select '" + s_calltype + "' calltype, " +
                    "'BILAG1-' " +
                    " ||  " + FDVLib.isyDBC.isyNumberToString("bilag.objectid") +
                    " || " + FDVLib.isyDBC.isyNumberToString("kost.seq_nr") + " nokkel, " +
                    //kolonner som ligner på andre sql
                    "bilag.objectid objectid, bilag.status status_k, " +
                    " '" + s_kostnaksonto + "' koststatus, "
                    + "'" + s_kostnasummer + "' koststatus_t, " +
                    //oversikt over alle kostnader og resurser
                    "'FAKT' resobj_type, "  +
                    //kontering for kostnadskontroll
                    FDVLib.isyDBC.isyNvl("kost.aktivitets_kode",
                                          "'%'") + " konto, " +
                    FDVLib.isyDBC.isyNvl("kost.objekt_kode",
                                          "'%'") + " kostnadssted, " +
                    FDVLib.isyDBC.isyNvl("kost.person_k",
                                          "'%'") + " person_k, " +
                    FDVLib.isyDBC.isyNvl("kost.firma_k",
                                          "'INTERN'") + " firma_k, " +
                    //objekt objekt
                    "kost.jobt_objectid res_objectid, " +
                    "kost.oko_dato1 dato, kost.oko_aar oko_aar, " +
                    "kost.oko_periode oko_periode, " +
                    FDVLib.isyDBC.isyNvl("bilag.kategori",
                                          "'FAKTURA'") + " restype, " +
                    "kost.bestref_k kode, 0 antall, 0 timer, '' lager, " +
                    "'' valuta_k, " +
                    "kost.tekst merknad, " +
                    s_prosql.Replace("jp.", "uts.") + s_utssql +
                    "uts.navn uts_navn, uts.kategori uts_kategori, " +
                    "kost.objectid bilag_objectid, " +
                    "kost.seq_nr bilag_seq, " +
                    "null rekvisisjon, ";

                //objekt objekt
                string s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "kost.jobt_objectid");
                // BILAG1 reads accounting lines with no usable order reference (bestref_k or its
                // index missing, or the index 0) that are booked directly on an equipment object.
                // bud_objid comes from s_budsjettobjekt_in with kost.objectid pointed at
                // jobt_objectid, so a literal object id passes through unchanged and an object
                // expression is evaluated per line.
                string s_mysql = s_sql +
                    //krav om samme format her som på bestillingsprogrammet
                    "'' bestref_k, " +
                    "0 bestref_indeks, " +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    "kost.prosj_ref prosj_ref, " +
                    "'' jobbnavn, " +
                    "kost.netto_belop pris " +
                    "from t156konteringselement kost, t155konteringsbilag bilag, utstyr uts " +
                    "where kost.objectid = bilag.objectid and bilag.status " + this.s_faktstatus +
                    " and (kost.bestref_k is null or kost.bestref_k_indeks is null or kost.bestref_k_indeks = 0) " +
                    "and uts.objid = kost.jobt_objectid " +
                    s_where;
                // All eight queries load into the same table, so their column lists must stay
                // identical. The shared part lives in s_sql and only the tail varies.
                row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                if (row_error != "OK")
                    throw new DatabaseException(row_error);

                //prosjekt objekt
                s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "uts.objid");
                // BILAG2 is BILAG1 reached through the job history: jobt_objectid is a job row
                // whose objid is the equipment. prosj_ref falls back to the job's project, and the
                // job name is filled in. Replace swaps the key prefix on the shared select, so
                // rows from different queries never share a nokkel.
                s_mysql = s_sql.Replace("BILAG1-", "BILAG2-") +
                    //krav om samme format her som på bestillingsprogrammet
                    "'' bestref_k, " +
                    "0 bestref_indeks, " +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    FDVLib.isyDBC.isyNvl("kost.prosj_ref",
                                         "job.prosjekt_k") + " prosj_ref, " +
                    "job.navn jobbnavn, " +
                    "kost.netto_belop pris " +
                    "from t156konteringselement kost, t155konteringsbilag bilag, t24jobb_historikk job, utstyr uts " +
                    "where kost.objectid = bilag.objectid and bilag.status " + this.s_faktstatus +
                    " and (kost.bestref_k is null or kost.bestref_k_indeks is null or kost.bestref_k_indeks = 0) " +
                    "and job.objectid = kost.jobt_objectid and job.objid = uts.objid " +
                    s_forsql;
                row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                if (row_error != "OK")
                    throw new DatabaseException(row_error);

                //bestillingslinjen (i kolonne seq_nr ligger bestillingsobjektet satt av kostnadsprogrammet)
                //objekt objekt
                s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "kost.jobt_objectid");
                // BILAG3 reads lines tied to an order line that is not a stock purchase, meaning
                // the order line lacks reslager_k or resdel_k. The order reference and index are
                // carried into bestref_k and bestref_indeks.
                s_mysql = s_sql.Replace("BILAG1-", "BILAG3-") +
                    "best.bestref_k bestref_k, " +
                    "best.indeks bestref_indeks, " +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    "kost.prosj_ref prosj_ref, " +
                    "'' jobbnavn, " +
                    "kost.netto_belop pris " +
                    "from t156konteringselement kost, t155konteringsbilag bilag, t10bestillings_linje best, utstyr uts " +
                    "where kost.objectid = bilag.objectid and bilag.status " + this.s_faktstatus +
                    " and kost.bestref_k = best.bestref_k and kost.bestref_k_indeks = best.indeks " +
                    "and (best.reslager_k is null or best.resdel_k is null) " +
                    "and uts.objid = kost.jobt_objectid " +
                    s_where;
                row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                if (row_error != "OK")
                    throw new DatabaseException(row_error);

                //prosjekt objekt
                s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "uts.objid");
                // BILAG4 is the job-history form of BILAG3, with the project falling back to the
                // job's project.
                s_mysql = s_sql.Replace("BILAG1-", "BILAG4-") +
                    "best.bestref_k bestref_k, " +
                    "best.indeks bestref_indeks, " +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    FDVLib.isyDBC.isyNvl("kost.prosj_ref",
                                         "job.prosjekt_k") + " prosj_ref, " +
                    "job.navn jobbnavn, " +
                    "kost.netto_belop pris " +
                    "from t156konteringselement kost, t155konteringsbilag bilag, t10bestillings_linje best, t24jobb_historikk job, utstyr uts " +
                    "where kost.objectid = bilag.objectid and bilag.status " + this.s_faktstatus +
                    " and kost.bestref_k = best.bestref_k and kost.bestref_k_indeks = best.indeks " +
                    "and (best.reslager_k is null or best.resdel_k is null) " +
                    "and job.objectid = kost.jobt_objectid and job.objid = uts.objid " +
                    s_forsql;
                row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                if (row_error != "OK")
                    throw new DatabaseException(row_error);

                // From here on, the lines belong to purchases to stock. Only the kommer_fra label
                // changes; koststatus stays FAKT.
                s_koststatus = "Innkjøp til lager";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Purchased to store";
                }

                //objekt objekt
                s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "kost.jobt_objectid");
                // BILAG5 reads stock purchase lines not yet withdrawn from stock (a missing
                // uttatt_lager counts as N) and not listed as a FIFO source in
                // t45reserve_del_pa_lager for that part and store, so the whole net amount counts.
                // The subquery turns null FIFO references into 'NULL' and 0, because a not in
                // against a list that contains null matches no rows.
                s_mysql = s_sql.Replace("BILAG1-", "BILAG5-") +
                    "best.bestref_k bestref_k, " +
                    "best.indeks bestref_indeks, " +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    "kost.prosj_ref prosj_ref, " +
                    "'' jobbnavn, " +
                    "kost.netto_belop pris " +
                    "from t156konteringselement kost, t155konteringsbilag bilag, t10bestillings_linje best, utstyr uts " +
                    "where kost.objectid = bilag.objectid and bilag.status " + this.s_faktstatus +
                    " and kost.bestref_k = best.bestref_k and kost.bestref_k_indeks = best.indeks " +
                    "and (best.reslager_k is not null and best.resdel_k is not null) " +

                    "and " + FDVLib.isyDBC.isyNvl("best.uttatt_lager", "'N'") + " = 'N' " +

                    "and (best.bestref_k, best.indeks) not in " +
                       "(select " + FDVLib.isyDBC.isyNvl("fifo_bestref_k", "'NULL'") + ", " +
                                            FDVLib.isyDBC.isyNvl("fifo_bestref_indeks", "0") + " " +
                        "from t45reserve_del_pa_lager " +
                        "where resdel_k = best.resdel_k and reslager_k = best.reslager_k) " +
                    "and uts.objid = kost.jobt_objectid " +
                    s_where;
                row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                if (row_error != "OK")
                    throw new DatabaseException(row_error);

                //prosjekt objekt
                s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "uts.objid");
                // BILAG6 is the job-history form of BILAG5.
                s_mysql = s_sql.Replace("BILAG1-", "BILAG6-") +
                    "best.bestref_k bestref_k, " +
                    "best.indeks bestref_indeks, " +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    FDVLib.isyDBC.isyNvl("kost.prosj_ref",
                                         "job.prosjekt_k") + " prosj_ref, " +
                    "job.navn jobbnavn, " +
                    "kost.netto_belop pris " +
                    "from t156konteringselement kost, t155konteringsbilag bilag, t10bestillings_linje best, t24jobb_historikk job, utstyr uts " +
                    "where kost.objectid = bilag.objectid and bilag.status " + this.s_faktstatus +
                    " and kost.bestref_k = best.bestref_k and kost.bestref_k_indeks = best.indeks " +
                    "and (best.reslager_k is not null and best.resdel_k is not null) " +

                    "and " + FDVLib.isyDBC.isyNvl("best.uttatt_lager", "'N'") + " = 'N' " +

                    "and (best.bestref_k, best.indeks) not in " +
                       "(select " + FDVLib.isyDBC.isyNvl("fifo_bestref_k", "'NULL'") + ", " +
                                            FDVLib.isyDBC.isyNvl("fifo_bestref_indeks", "0") + " " +
                        "from t45reserve_del_pa_lager " +
                        "where resdel_k = best.resdel_k and reslager_k = best.reslager_k) " +
                    "and job.objectid = kost.jobt_objectid and job.objid = uts.objid " +
                    s_forsql;
                row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                if (row_error != "OK")
                    throw new DatabaseException(row_error);

                //objekt objekt
                s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "kost.jobt_objectid");
                // BILAG7 reads stock purchase lines that are a FIFO source, joined to that stock
                // row, and counts only the share still in stock: netto_belop times fifo_rest over
                // levant. For example, a net amount of 1000 with 10 delivered and 4 remaining
                // gives 400. When levant is null or 0 the factor is 1 and the full amount counts.
                s_mysql = s_sql.Replace("BILAG1-", "BILAG7-") +
                    "best.bestref_k bestref_k, " +
                    "best.indeks bestref_indeks, " +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    "kost.prosj_ref prosj_ref, " +
                    "'' jobbnavn, " +
                    "kost.netto_belop* " +
                    "case when best.levant is null then 1 " +
                         "when best.levant = 0 then 1 else lager.fifo_rest" +
                         "/best.levant end pris " +
                    "from t156konteringselement kost, t155konteringsbilag bilag, " +
                         "t10bestillings_linje best, t45reserve_del_pa_lager lager, utstyr uts " +
                    "where kost.objectid = bilag.objectid and bilag.status " + this.s_faktstatus +
                    " and kost.bestref_k = best.bestref_k and kost.bestref_k_indeks = best.indeks " +
                    "and (best.reslager_k is not null and best.resdel_k is not null) " +

                    "and " + FDVLib.isyDBC.isyNvl("best.uttatt_lager", "'N'") + " = 'N' " +

                    "and lager.reslager_k = best.reslager_k and lager.resdel_k = best.resdel_k " +
                    "and kost.bestref_k = lager.fifo_bestref_k and kost.bestref_k_indeks = lager.fifo_bestref_indeks " +
                    "and uts.objid = kost.jobt_objectid " +
                    s_where;
                row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                if (row_error != "OK")
                    throw new DatabaseException(row_error);

                //prosjekt objekt
                s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "uts.objid");
                // BILAG8 is the job-history form of BILAG7.
                s_mysql = s_sql.Replace("BILAG1-", "BILAG8-") +
                    "best.bestref_k bestref_k, " +
                    "best.indeks bestref_indeks, " +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    FDVLib.isyDBC.isyNvl("kost.prosj_ref",
                                         "job.prosjekt_k") + " prosj_ref, " +
                    "job.navn jobbnavn, " +
                    "kost.netto_belop* " +
                    "case when best.levant is null then 1 " +
                         "when best.levant = 0 then 1 else lager.fifo_rest" +
                         "/best.levant end pris " +
                    "from t156konteringselement kost, t155konteringsbilag bilag, " +
                         "t10bestillings_linje best, t45reserve_del_pa_lager lager, t24jobb_historikk job, utstyr uts " +
                    "where kost.objectid = bilag.objectid and bilag.status " + this.s_faktstatus +
                    " and kost.bestref_k = best.bestref_k and kost.bestref_k_indeks = best.indeks " +
                    "and (best.reslager_k is not null and best.resdel_k is not null) " +

                    "and " + FDVLib.isyDBC.isyNvl("best.uttatt_lager", "'N'") + " = 'N' " +

                    "and lager.reslager_k = best.reslager_k and lager.resdel_k = best.resdel_k " +
                    "and kost.bestref_k = lager.fifo_bestref_k and kost.bestref_k_indeks = lager.fifo_bestref_indeks " +
                    "and job.objectid = kost.jobt_objectid and job.objid = uts.objid " +
                    s_forsql;
                row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                if (row_error != "OK")
                    throw new DatabaseException(row_error);
            }
            catch (DatabaseException dbEx)
            {
                // DatabaseException carries the database text in DatabaseMessage; other failures
                // show their own message.
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (System.Exception Ex)
            {
                cUserMessage.ShowMessage(Ex.Message);
            }
        }

        /// <summary>
        /// Reads order-line costs from t10bestillings_linje for one koststatus: PALOPT when
        /// s_status is Palopt, PLAN for any other value. It runs six queries tagged BEST1- to
        /// BEST6-. As in the invoice reader, odd queries join utstyr on kost.rel_objectid and even
        /// ones go through t24jobb_historikk. The pairs cover non-stock lines, stock lines not used
        /// as a FIFO source, and FIFO-source stock lines scaled to the remaining quantity.
        /// </summary>
        void GetCostsFromOrderLines(string s_status, ref DataSet ds, string s_costtable, string s_budsjettobjekt_in,
                                            string s_wherebudsjett, string s_whereobj)
        {
            string row_error = "OK";
            try
            {
                //bestillingene
                string s_koststatus = "Anmodning om kjøp";
                string s_kostnasummer = "Planlagt";
                string s_kostnaksonto = "PLAN";
                // This condition selects which order lines count. The same status is written into
                // the koststatus column, so the matching summary column in "kostnader" receives
                // the amount.
                string s_where2 = "kost.koststatus = 'PLAN'";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Request for purchase";
                    s_kostnasummer = "Planned";
                }
                // GetData passes Planlagt or Palopt. Only the exact text Palopt switches to
                // incurred.
                if (s_status == "Palopt")
                {
                    s_koststatus = "Bestilte varer og tjenester";
                    s_kostnasummer = "Påløpt";
                    s_kostnaksonto = "PALOPT";
                    if (FDVLib.cStartData.LangSuffix == "en")
                    {
                        s_koststatus = "Ordered goods";
                        s_kostnasummer = "Incurred";
                    }

                    s_where2 = "kost.koststatus = 'PALOPT'";
                }

                // The names are swapped compared with the invoice reader: here s_forsql holds the
                // direct filter for the equipment-joined queries, and s_where holds the
                // job-history subquery form. The report filter is used unchanged, because order
                // lines have konto and kostnadssted columns of their own.
                string s_forsql = s_wherebudsjett;
                string s_where = s_wherebudsjett;
                // Order lines keep their object in rel_objectid, so the object filter is renamed
                // before both forms are built. The Replace below then wraps it in a subquery over
                // t24jobb_historikk, and the appended double parenthesis closes that subquery and
                // the outer group.
                s_whereobj = s_whereobj.Replace("kost.objectid", "kost.rel_objectid");
                if (s_forsql.Length > 0)
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_forsql = " and " + s_forsql + " and (" + s_whereobj + ")";
                        s_where = " and " + s_where + " and (" + s_whereobj.Replace("kost.rel_objectid", "kost.rel_objectid in (select objectid from t24jobb_historikk where objid") + "))";
                    }
                    else
                    {
                        s_forsql = " and " + s_forsql;
                        s_where = " and " + s_where;
                    }
                }
                else
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_forsql = " and (" + s_whereobj + ")";
                        s_where = " and (" + s_whereobj.Replace("kost.rel_objectid", "kost.rel_objectid in (select objectid from t24jobb_historikk where objid") + "))";
                    }
                }

                //sql felles for projekt, objekt og budsjett
                string s_sql = "select '" + s_calltype + "' calltype, " +
                    "'BEST1-' " +
                    " ||  " + FDVLib.isyDBC.isyNumberToString("kost.bestref_k") +
                    " || " + FDVLib.isyDBC.isyNumberToString("kost.indeks") + " nokkel, " +
                    //kolonner som ligner på andre sql
                    "kost.rel_objectid objectid, kost.status status_k, " +
                    " '" + s_kostnaksonto + "' koststatus, "
                    + "'" + s_kostnasummer + "' koststatus_t, " +
                    //oversikt over alle kostnader og resurser
                    "'BEST' resobj_type, " +
                    //kontering for kostnadskontroll
                    FDVLib.isyDBC.isyNvl("kost.konto",
                                          "'%'") + " konto, " +
                    FDVLib.isyDBC.isyNvl("kost.kostnadssted",
                                          "'%'") + " kostnadssted, " +
                    FDVLib.isyDBC.isyNvl("kost.person_k",
                                          "'%'") + " person_k, " +
                    FDVLib.isyDBC.isyNvl("kost.firma_k",
                                          "'INTERN'") + " firma_k, " +
                    //objekt ressurs
                    "kost.rel_objectid res_objectid, " +
                    "kost.oko_dato1 dato, kost.oko_aar oko_aar, " +
                    "kost.oko_periode oko_periode, " +
                    "kost.laget_fra restype, " +
                    "kost.bestref_k kode, kost.antall antall, " +
                    "0 timer, kost.reslager_k lager, " +
                    "'' valuta_k, " +
                    "kost.beskrivelse merknad, " +
                    s_prosql.Replace("jp.", "uts.") + s_utssql +
                    "uts.navn uts_navn, uts.kategori uts_kategori, " +
                    "0 bilag_objectid, " +
                    "0 bilag_seq, " +
                    "null rekvisisjon, " +
                    //krav om samme format på koststr og bestillinger
                    "kost.bestref_k bestref_k, " +
                    "kost.indeks bestref_indeks, ";

                //objekt objekt
                string s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "kost.rel_objectid");
                // BEST1 reads order lines that are not bought to stock. The price is pris for
                // statuses M and D and antatt_pris otherwise. If that choice is null, it falls
                // back to antatt_pris, so an M line with no pris shows its antatt_pris.
                string s_mysql = s_sql +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    "kost.prosj_ref prosj_ref, " +
                    "'' jobbnavn, " +
                    FDVLib.isyDBC.isyNvl("case when kost.status = 'M' then kost.pris " +
                    "when kost.status = 'D' then kost.pris else kost.antatt_pris end",
                                          "kost.antatt_pris") + " pris " +
                    "from t10bestillings_linje kost, utstyr uts " +
                    "where uts.objid = kost.rel_objectid and " + s_where2 +
                    " and (kost.reslager_k is null or kost.resdel_k is null) " +
                    s_forsql;
                // Each result is checked like the others; a failure ends this reader through the
                // catch.
                row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                if (row_error != "OK")
                    throw new DatabaseException(row_error);

                //prosjekt objekt
                s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "uts.objid");
                // BEST2 is the job-history form of BEST1. Its object filter is s_where, the
                // subquery form, and the project falls back to the job's project.
                s_mysql = s_sql.Replace("BEST1-", "BEST2-") +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    FDVLib.isyDBC.isyNvl("kost.prosj_ref",
                                          "job.prosjekt_k") + " prosj_ref, " +
                    "job.navn jobbnavn, " +
                    FDVLib.isyDBC.isyNvl("case when kost.status = 'M' then kost.pris " +
                    "when kost.status = 'D' then kost.pris else kost.antatt_pris end",
                                          "kost.antatt_pris") + " pris from t10bestillings_linje kost, t24jobb_historikk job, utstyr uts " +
                    "where job.objectid = kost.rel_objectid and job.objid = uts.objid and " + s_where2 +
                    " and (kost.reslager_k is null or kost.resdel_k is null) " +
                    s_where;
                row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                if (row_error != "OK")
                    throw new DatabaseException(row_error);

                // The stock variants below relabel kommer_fra. This block resets the label, so for
                // Palopt it is set again just after.
                s_koststatus = "Anmodning om kjøp til lager";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Request for purchase to store";
                }

                if (s_status == "Palopt")
                {
                    s_koststatus = "Bestilte varer til lager";
                    if (FDVLib.cStartData.LangSuffix == "en")
                    {
                        s_koststatus = "Ordered goods to store";
                    }
                }

                //objekt objekt
                s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "kost.rel_objectid");
                // BEST3 reads stock lines that are not withdrawn and not a FIFO source, priced in
                // full. Null FIFO references are defaulted in the subquery so the not in still
                // matches.
                s_mysql = s_sql.Replace("BEST1-", "BEST3-") +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    "kost.prosj_ref prosj_ref, " +
                    "'' jobbnavn, " +
                    FDVLib.isyDBC.isyNvl("case when kost.status = 'M' then kost.pris " +
                    "when kost.status = 'D' then kost.pris else kost.antatt_pris end",
                                          "kost.antatt_pris") + " pris " +
                    "from t10bestillings_linje kost, utstyr uts " +
                    "where uts.objid = kost.rel_objectid and " + s_where2 +
                    " and (kost.reslager_k is not null and kost.resdel_k is not null) " +
                    "and " + FDVLib.isyDBC.isyNvl("kost.uttatt_lager", "'N'") + " = 'N' " +
                    "and (kost.bestref_k, kost.indeks) not in " +
                       "(select " + FDVLib.isyDBC.isyNvl("fifo_bestref_k", "'NULL'") +
                       "," + FDVLib.isyDBC.isyNvl("fifo_bestref_indeks", "0") + " " +
                        "from t45reserve_del_pa_lager " +
                        "where resdel_k = kost.resdel_k and reslager_k = kost.reslager_k) " +
                    s_forsql;
                row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                if (row_error != "OK")
                    throw new DatabaseException(row_error);

                //prosjekt objekt
                s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "uts.objid");
                // BEST4 is the job-history form of BEST3.
                s_mysql = s_sql.Replace("BEST1-", "BEST4-") +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    FDVLib.isyDBC.isyNvl("kost.prosj_ref",
                                          "job.prosjekt_k") + " prosj_ref, " +
                    "job.navn jobbnavn, " +
                    FDVLib.isyDBC.isyNvl("case when kost.status = 'M' then kost.pris " +
                    "when kost.status = 'D' then kost.pris else kost.antatt_pris end",
                                          "kost.antatt_pris") + " pris from t10bestillings_linje kost, t24jobb_historikk job, utstyr uts " +
                    "where job.objectid = kost.rel_objectid and job.objid = uts.objid and " + s_where2 +
                    " and (kost.reslager_k is not null and kost.resdel_k is not null) " +
                    "and " + FDVLib.isyDBC.isyNvl("kost.uttatt_lager", "'N'") + " = 'N' " +
                    "and (kost.bestref_k, kost.indeks) not in " +
                       "(select " + FDVLib.isyDBC.isyNvl("fifo_bestref_k", "'NULL'") +
                       "," + FDVLib.isyDBC.isyNvl("fifo_bestref_indeks", "0") + " " +
                        "from t45reserve_del_pa_lager " +
                        "where resdel_k = kost.resdel_k and reslager_k = kost.reslager_k) " +
                    s_where;
                row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                if (row_error != "OK")
                    throw new DatabaseException(row_error);

                //objekt objekt
                s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "kost.rel_objectid");
                // BEST5 reads FIFO-source stock lines, priced as the chosen price times fifo_rest
                // over antall. With a price of 500, antall 10 and fifo_rest 6, the row shows 300.
                // A null or zero antall keeps the full price.
                s_mysql = s_sql.Replace("BEST1-", "BEST5-") +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    "kost.prosj_ref prosj_ref, " +
                    "'' jobbnavn, " +
                    FDVLib.isyDBC.isyNvl("case when kost.status = 'M' then kost.pris " +
                    "when kost.status = 'D' then kost.pris else kost.antatt_pris end",
                                          "kost.antatt_pris") + "* " +
                    "case when kost.antall is null then 1 " +
                         "when kost.antall = 0 then 1 else (lager.fifo_rest" +
                         "/kost.antall) end pris " +
                    "from t10bestillings_linje kost, t45reserve_del_pa_lager lager, utstyr uts " +
                    "where uts.objid = kost.rel_objectid and " + s_where2 +
                    " and (kost.reslager_k is not null and kost.resdel_k is not null) " +

                    "and " + FDVLib.isyDBC.isyNvl("kost.uttatt_lager", "'N'") + " = 'N' " +

                    "and lager.reslager_k = kost.reslager_k and lager.resdel_k = kost.resdel_k " +
                    "and kost.bestref_k = lager.fifo_bestref_k and kost.indeks = lager.fifo_bestref_indeks " +
                    s_forsql;
                row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                if (row_error != "OK")
                    throw new DatabaseException(row_error);

                //prosjekt objekt
                s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "uts.objid");
                // BEST6 is the job-history form of BEST5.
                s_mysql = s_sql.Replace("BEST1-", "BEST6-") +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    FDVLib.isyDBC.isyNvl("kost.prosj_ref",
                                          "job.prosjekt_k") + " prosj_ref, " +
                    "job.navn jobbnavn, " +
                    FDVLib.isyDBC.isyNvl("case when kost.status = 'M' then kost.pris " +
                    "when kost.status = 'D' then kost.pris else kost.antatt_pris end",
                                          "kost.antatt_pris") + "* " +
                    "case when kost.antall is null then 1 " +
                         "when kost.antall = 0 then 1 else (lager.fifo_rest" +
                         "/kost.antall) end pris from t10bestillings_linje kost, t45reserve_del_pa_lager lager, t24jobb_historikk job, utstyr uts " +
                    "where job.objectid = kost.rel_objectid and job.objid = uts.objid and " + s_where2 +
                    " and (kost.reslager_k is not null and kost.resdel_k is not null) " +

                    "and " + FDVLib.isyDBC.isyNvl("kost.uttatt_lager", "'N'") + " = 'N' " +

                    "and lager.reslager_k = kost.reslager_k and lager.resdel_k = kost.resdel_k " +
                    "and kost.bestref_k = lager.fifo_bestref_k and kost.indeks = lager.fifo_bestref_indeks " +
                    s_where;
                row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                if (row_error != "OK")
                    throw new DatabaseException(row_error);
            }
            catch (DatabaseException dbEx)
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (System.Exception Ex)
            {
                cUserMessage.ShowMessage(Ex.Message);
            }
        }

        /// <summary>
        /// Reads job costs. With s_status P, it first reads job plans from t100jobbplan with
        /// status_k B or F (JOBB1 to JOBB3). It then reads estimated resources of history jobs not
        /// at systemstatus L (JOBB4 to JOBB6), using the _est columns. With U, it skips the
        /// job-plan part and reads actual resources of jobs at systemstatus L, labelled UTFORT,
        /// dated by pabegynt_dato instead of plan_dato. Personnel, stock and miscellaneous parts
        /// each run only when their show-flag is set.
        /// </summary>
        void GetCostsFromJobs(string s_status, ref DataSet ds, string s_costtable, string s_budsjettobjekt_in,
                                    string s_wherebudsjett, string s_whereobj)
        {
            string row_error = "OK";
            try
            {
                string s_koststatus = "Arbeidsordrespesfikasjon";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Work order specification";
                }

                //hovedinndelinger for plan, påløp, utført
                string s_kostnasummer = "Planlagt";
                string s_kostnaksonto = "PLAN";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_kostnasummer = "Planned";
                }
                //jobbstatus plan og vedlikeholdstiltak
                string s_systemstatuswhere = "";
                // bud_objid for every job query: the object expression is pointed at the job's
                // equipment objid.
                string s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "jp.objid");

                if (s_status == "P")
                {
                    // Job plans are filtered by their due date forfdato. Year and period
                    // conditions use isyYearToInt and jobt_dbpk.finnokoperiode of that date, and
                    // the select list derives oko_aar and oko_periode the same way, so the filter
                    // and the output agree.
                    s_systemstatuswhere = s_wherebudsjett;
                    if (s_systemstatuswhere.Length > 0)
                    {
                        s_systemstatuswhere = s_systemstatuswhere.Replace("kost.prosj_ref", "jp.prosjekt_k");
                        s_systemstatuswhere = s_systemstatuswhere.Replace("kost.oko_aar", FDVLib.isyDBC.isyYearToInt("jp.forfdato"));
                        s_systemstatuswhere = s_systemstatuswhere.Replace("kost.oko_periode", "jobt_dbpk.finnokoperiode(jp.forfdato)");
                        s_systemstatuswhere = s_systemstatuswhere.Replace("kost.dato", "jp.forfdato");
                        s_systemstatuswhere = " and " + s_systemstatuswhere;

                        // The object filter is added after the budget filter. The combined text is
                        // then rewritten from kost.objectid to jp.objid in one step below.
                        if (s_whereobj.Length > 0)
                        {
                            s_systemstatuswhere = s_systemstatuswhere + " and " + s_whereobj;
                        }
                    }
                    else
                    {
                        if (s_whereobj.Length > 0)
                        {
                            s_systemstatuswhere = " and " + s_whereobj;
                        }
                    }
                    //specifikk ressurs?
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.objectid", "jp.objid");
                    if (s_whererestype.Length > 0)
                    {
                        s_systemstatuswhere = s_systemstatuswhere + " and " + s_whererestype;
                    }

                    // Shared select for JOBB1 to JOBB3. The key joins the plan row id, the
                    // resource number and the due date as text.
                    string s_mysql="";
                    //personellressurser
                    string s_sql = "select '" + s_calltype + "' calltype, " +
                    "'JOBB1-' " +
                    " ||  " + FDVLib.isyDBC.isyNumberToString("jp.objectid") +
                    " || " + FDVLib.isyDBC.isyNumberToString("kost.resnr") +
                    " || " + FDVLib.isyDBC.isyDateToString("jp.forfdato") + " nokkel, " +
                    //kolonner som ligner på andre sql
                    "jp.objid objectid, jp.status_k status_k, " +
                    " '" + s_kostnaksonto + "' koststatus, "
                    + "'" + s_kostnasummer + "' koststatus_t, " +
                    //oversikt over alle kostnader og resurser
                    "'JS' resobj_type, " +
                    //kontering for kostnadskontroll
                    FDVLib.isyDBC.isyNvl("kost.konto",
                                          "'%'") + " konto, " +
                    FDVLib.isyDBC.isyNvl("kost.kostnadssted",
                                          "'%'") + " kostnadssted, " +
                    FDVLib.isyDBC.isyNvl("kost.person_k",
                                          "'%'") + " person_k, " +
                    FDVLib.isyDBC.isyNvl("kost.firma_k",
                                          "'INTERN'") + " firma_k, " +
                    //objekt jobj
                    "jp.js_objectid res_objectid, " +
                    "jp.forfdato dato, " + FDVLib.isyDBC.isyYearToInt("jp.forfdato") + " oko_aar, " +
                    "jobt_dbpk.finnokoperiode(jp.forfdato) oko_periode, " +
                    "kost.restype restype, " +
                    "kost.kode kode, kost.antall antall, kost.timer timer, " +
                    "kost.lager lager, " +
                    "kost.valuta_k valuta_k, " +
                    "kost.merknad merknad, " +
                    s_prosql + s_utssql + "uts.navn uts_navn, uts.kategori uts_kategori, " +
                    "0 bilag_objectid, " +
                    "0 bilag_seq, " +
                    "null rekvisisjon, " +
                    //dette er samme format som for kostnadsoversikt og bestillingsprogram
                    "'' bestref_k, " +
                    "0 bestref_indeks, " +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    "jp.prosjekt_k prosj_ref, " +
                    "jp.overskrift jobbnavn, ";
                        if (this.b_showpers)
                        {
                            // Personnel cost is the category rate times the hours, each defaulting
                            // to 0. A rate of 600 with 7.5 hours gives 4500; a missing rate gives
                            // 0.
                            s_mysql = s_sql +
                                FDVLib.isyDBC.isyNvl("perskat.pris",
                                          "0") + " * " +
                                FDVLib.isyDBC.isyNvl("kost.timer",
                                          "0") + " pris " +
                                "from t100jobbplan jp, t186ant_js_ressurser kost, t41personell_kategori perskat, utstyr uts " +
                                "where jp.js_objectid = kost.objectid and kost.restype = 'P' " +
                                 "and kost.kode = perskat.perskat_k and jp.status_k in ('B','F') " +
                                 "and uts.objid = jp.objid " +
                                 s_systemstatuswhere;
                            row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                            if (row_error != "OK")
                                throw new DatabaseException(row_error);
                        }

                        if (this.b_showres)
                        {
                            // Stock resources use the FIFO price of the part in that store, else
                            // the part's price, times the quantity. The left joins keep a line
                            // whose store or part row is missing, and its price is then null.
                            s_mysql = s_sql.Replace("JOBB1-", "JOBB2-") +
                            FDVLib.isyDBC.isyNvl("lag.fifo_pris",
                                          "art.pris") + " * " +
                            FDVLib.isyDBC.isyNvl("kost.antall",
                                          "0") + " pris from t100jobbplan jp inner join t186ant_js_ressurser kost on jp.js_objectid = kost.objectid inner join utstyr uts on jp.objid = uts.objid left outer join t45reserve_del_pa_lager lag on kost.kode = lag.resdel_k and kost.lager = lag.reslager_k left outer join t45reserve_del art on kost.kode = art.resdel_k where kost.restype = 'R' and jp.status_k in ('B','F') " +
                            s_systemstatuswhere;
                            row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                            if (row_error != "OK")
                                throw new DatabaseException(row_error);
                        }

                        if (this.b_showdiv)
                        {
                            // Miscellaneous lines carry their amount directly in kost.pris.
                            s_mysql = s_sql.Replace("JOBB1-", "JOBB3-") +
                            "kost.pris pris " +
                            "from t100jobbplan jp, t186ant_js_ressurser kost, utstyr uts " +
                            "where jp.js_objectid = kost.objectid and kost.restype = 'D' " +
                            "and jp.status_k in ('B','F') and uts.objid = jp.objid " +
                            s_systemstatuswhere;
                            row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                            if (row_error != "OK")
                                throw new DatabaseException(row_error);
                        }
                }

                //her brukes job planlegg og oppfølg samt vedlikeholdstiltak avsluttet
                string s_planogf = "<>";
                s_koststatus = "Arbeidsordrer";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Work orders";
                }
                // With P, the history queries read the estimate columns antall_est and timer_est
                // and take jobs whose systemstatus is not L. With U, they read antall and timer of
                // jobs at L.
                string s_jobtable = "_est";
                if (s_status == "U")
                {
                    s_planogf = "=";
                    s_jobtable = "";

                    s_koststatus = "Historikk";
                    if (FDVLib.cStartData.LangSuffix == "en")
                    {
                        s_koststatus = "History";
                    }
                    s_kostnasummer = "Utført";
                    s_kostnaksonto = "UTFORT";
                    if (FDVLib.cStartData.LangSuffix == "en")
                    {
                        s_kostnasummer = "Executed";
                    }
                }

                // History lines are dated by kost.dato, falling back to the job's plan_dato, both
                // in the filter and in the select list.
                s_systemstatuswhere = s_wherebudsjett;
                if (s_systemstatuswhere.Length > 0)
                {
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.prosj_ref", "jp.prosjekt_k");
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.oko_aar", FDVLib.isyDBC.isyYearToInt(FDVLib.isyDBC.isyNvl("kost.dato", "jp.plan_dato")));
                    // Replacing kost.dato also rewrites the kost.dato inside the year expression
                    // inserted just above, nesting the fallback once more. oko_periode is replaced
                    // after this line, so its expression stays as built.
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.dato", FDVLib.isyDBC.isyNvl("kost.dato", "jp.plan_dato"));
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.oko_periode", "jobt_dbpk.finnokoperiode(" + FDVLib.isyDBC.isyNvl("kost.dato", "jp.plan_dato") + ")");
                    s_systemstatuswhere = " and " + s_systemstatuswhere;
                    //jobbobjekt
                    if (s_whereobj.Length > 0)
                    {
                        s_systemstatuswhere = s_systemstatuswhere + " and " + s_whereobj;
                    }
                }
                else
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_systemstatuswhere = " and " + s_whereobj;
                    }
                }
                //specifikk ressurs?
                s_systemstatuswhere = s_systemstatuswhere.Replace("kost.objectid", "jp.objid");
                if (s_whererestype.Length > 0)
                {
                    s_systemstatuswhere = s_systemstatuswhere + " and " + s_whererestype;
                }

                //personellressurser
                string s_sql2 = "select '" + s_calltype + "' calltype, " +
                    "'JOBB4-' " +
                    " ||  " + FDVLib.isyDBC.isyNumberToString("jp.objectid") +
                    " || " + FDVLib.isyDBC.isyNumberToString("kost.ressnr") + " nokkel, " +
                    //kolonner som ligner på andre sql
                    "jp.objid objectid, jp.status_k status_k, " +
                    " '" + s_kostnaksonto + "' koststatus, "
                    + "'" + s_kostnasummer + "' koststatus_t, " +
                    //oversikt over alle kostnader og resurser
                    "'J' resobj_type, " +
                    //kontering for kostnadskontroll
                    FDVLib.isyDBC.isyNvl("kost.konto",
                                          "'%'") + " konto, " +
                    FDVLib.isyDBC.isyNvl("kost.kostnadssted",
                                          "'%'") + " kostnadssted, " +
                    FDVLib.isyDBC.isyNvl("kost.person_k",
                                          "'%'") + " person_k, " +
                    FDVLib.isyDBC.isyNvl("kost.firma_k",
                                          "'INTERN'") + " firma_k, " +
                    //objekt jobj
                    "jp.objectid res_objectid, " +
                    FDVLib.isyDBC.isyNvl("kost.dato", "jp.plan_dato") + " dato, " + FDVLib.isyDBC.isyYearToInt(FDVLib.isyDBC.isyNvl("kost.dato", "jp.plan_dato")) + " oko_aar, " +
                    "jobt_dbpk.finnokoperiode(" + FDVLib.isyDBC.isyNvl("kost.dato", "jp.plan_dato") + ") oko_periode, " +
                    "kost.restype restype, " +
                    "kost.kode kode, kost.antall" + s_jobtable + " antall, kost.timer" + s_jobtable + " timer, " +
                    "kost.lager lager, " +
                    "kost.valuta_k valuta_k, " +
                    "kost.merknad merknad, " +
                    s_prosql + s_utssql + "uts.navn uts_navn, uts.kategori uts_kategori, " +
                    "0 bilag_objectid, " +
                    "0 bilag_seq, " +
                    "null rekvisisjon, " +
                    //dette er samme format som for kostnadsoversikt og bestillingsprogram
                    "'' bestref_k, " +
                    "0 bestref_indeks, " +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    "jp.prosjekt_k prosj_ref, " +
                    "jp.navn jobbnavn, ";
                // Personnel cost is the rate times timer or timer_est, each defaulting to 0.
                if (this.b_showpers)
                {
                    string s_mysql2 = s_sql2 +
                         FDVLib.isyDBC.isyNvl("perskat.pris",
                                               "0") + " * " +
                         FDVLib.isyDBC.isyNvl("kost.timer" + s_jobtable,
                                          "0") + " pris " +
                         "from t24jobb_historikk jp, t135ressurser kost, t41personell_kategori perskat, utstyr uts " +
                         "where jp.objectid = kost.objectid and kost.restype = 'P' " +
                            "and kost.kode = perskat.perskat_k and jp.systemstatus " + s_planogf + " 'L' and uts.objid = jp.objid " +
                            s_systemstatuswhere;
                    // For executed jobs, every plan_dato in the finished statement, in the select
                    // list and the filter alike, becomes pabegynt_dato. Executed costs without
                    // their own date are then dated by the job's start.
                    if (s_status == "U")
                    {
                        s_mysql2 = s_mysql2.Replace("jp.plan_dato", "jp.pabegynt_dato");
                    }

                    row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql2);
                    if (row_error != "OK")
                        throw new DatabaseException(row_error);
                }

                if (this.b_showres)
                {
                    // Stock resources use the line's own pris when it is non-zero, otherwise the
                    // FIFO price, else the part's price, times the quantity. For example, pris 0,
                    // FIFO price 120 and quantity 3 give 360. The inner join to t45reserve_del
                    // drops lines whose code has no part row.
                    string s_mysql2 = s_sql2.Replace("JOBB4-", "JOBB5-") +
                        "case when " + FDVLib.isyDBC.isyNvl("kost.pris",
                                          "0") + " = 0" +
                        " then " + FDVLib.isyDBC.isyNvl("lag.fifo_pris",
                                          "art.pris") + "" +
                        " else kost.pris" +
                        " end * " + FDVLib.isyDBC.isyNvl("kost.antall" + s_jobtable,
                                          "0") + " pris from t24jobb_historikk jp inner join utstyr uts on jp.objid = uts.objid inner join t135ressurser kost on jp.objectid = kost.objectid inner join t45reserve_del art on kost.kode = art.resdel_k left outer join t45reserve_del_pa_lager lag on kost.kode = lag.resdel_k and kost.lager = lag.reslager_k where kost.restype = 'R' and jp.systemstatus " + s_planogf +
                         " 'L' " + s_systemstatuswhere;
                    if (s_status == "U")
                    {
                        s_mysql2 = s_mysql2.Replace("jp.plan_dato", "jp.pabegynt_dato");
                    }
                    row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql2);
                    if (row_error != "OK")
                        throw new DatabaseException(row_error);
                }

                if (this.b_showdiv)
                {
                    // Miscellaneous history lines carry their amount directly in kost.pris.
                    string s_mysql2 = s_sql2.Replace("JOBB4-", "JOBB6-") +
                        "kost.pris pris " +
                        "from t24jobb_historikk jp, t135ressurser kost, utstyr uts " +
                        "where jp.objectid = kost.objectid and kost.restype = 'D' and " +
                        "jp.systemstatus " + s_planogf + " 'L' and uts.objid = jp.objid " +
                        s_systemstatuswhere;
                    if (s_status == "U")
                    {
                        s_mysql2 = s_mysql2.Replace("jp.plan_dato", "jp.pabegynt_dato");
                    }
                    row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql2);
                    if (row_error != "OK")
                        throw new DatabaseException(row_error);
                }
            }
            catch (DatabaseException dbEx)
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (System.Exception Ex)
			{
                cUserMessage.ShowMessage(Ex.Message);
            }
        }

        /// <summary>
        /// Reads stock withdrawals made on a requisition: resource lines in t135ressurser with
        /// objectid 0 and restype R, with no job or equipment joined. Rows get bud_objid 0, null
        /// equipment columns, the requisition number and kost.dato as date. GetData calls it only
        /// with U, which selects the actual quantity column and labels the rows UTFORT.
        /// </summary>
        void GetCostsFromUttak(string s_status, ref DataSet ds, string s_costtable, string s_budsjettobjekt_in,
                                    string s_wherebudsjett, string s_whereobj)
        {
            string row_error = "OK";
            try
            {
                string s_koststatus = "Uttak med rekvisisjon";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Uttak med rekvisisjon";
                }

                //hovedinndelinger for plan, påløp, utført
                string s_kostnasummer = "Planlagt";
                string s_kostnaksonto = "PLAN";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_kostnasummer = "Planned";
                }
                //jobbstatus plan og vedlikeholdstiltak
                string s_systemstatuswhere = "";
                // bud_objid is the literal 0 whatever s_budsjettobjekt_in holds.
                string s_nokkel = "0";
                s_koststatus = "Arbeidsordrer";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Work orders";
                }

                string s_jobtable = "_est";
                if (s_status == "U")
                {
                    s_jobtable = "";

                    s_koststatus = "Historikk";
                    if (FDVLib.cStartData.LangSuffix == "en")
                    {
                        s_koststatus = "History";
                    }
                    s_kostnasummer = "Utført";
                    s_kostnaksonto = "UTFORT";
                    if (FDVLib.cStartData.LangSuffix == "en")
                    {
                        s_kostnasummer = "Executed";
                    }
                }

                s_systemstatuswhere = s_wherebudsjett;
                if (s_systemstatuswhere.Length > 0)
                {
                    // The query selects null prosj_ref, and any kost.prosj_ref condition is turned
                    // into a comparison with a fixed string literal. Under a filter such as
                    // kost.prosj_ref = 'P1', two literals are compared and no withdrawal rows
                    // match.
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.prosj_ref", "'jp.prosjekt_k eksisterer ikke'");
                    // Year and period conditions are computed from the line's own kost.dato,
                    // matching the oko_aar and oko_periode columns selected below.
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.oko_aar", FDVLib.isyDBC.isyYearToInt("kost.dato"));
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.oko_periode", "jobt_dbpk.finnokoperiode(kost.dato)");
                    s_systemstatuswhere = " and " + s_systemstatuswhere;
                    //jobbobjekt
                    if (s_whereobj.Length > 0)
                    {
                        s_systemstatuswhere = s_systemstatuswhere + " and " + s_whereobj;
                    }
                }
                else
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_systemstatuswhere = " and " + s_whereobj;
                    }
                }
                //specifikk ressurs?
                if (s_whererestype.Length > 0)
                {
                    s_systemstatuswhere = s_systemstatuswhere + " and " + s_whererestype;
                }
                
                if (this.b_showres)
                {
                    // The price is the line's pris when non-zero, otherwise the FIFO price or the
                    // part's price, times the quantity, as in the JOBB5 query.
                    string s_mysql2 = "select '" + this.s_calltype + "' calltype, " +
                    "'UTTAK-' " +
                    " ||  " + FDVLib.isyDBC.isyNumberToString("kost.ressnr") + " nokkel, " +
                    //kolonner som ligner på andre sql
                    "0 objectid, 'U' status_k, " +
                    " '" + s_kostnaksonto + "' koststatus, "
                    + "'" + s_kostnasummer + "' koststatus_t, " +
                    //oversikt over alle kostnader og resurser
                    "'U' resobj_type, " +
                    //kontering for kostnadskontroll
                    FDVLib.isyDBC.isyNvl("kost.konto",
                                          "'%'") + " konto, " +
                    FDVLib.isyDBC.isyNvl("kost.kostnadssted",
                                          "'%'") + " kostnadssted, " +
                    FDVLib.isyDBC.isyNvl("kost.person_k",
                                          "'%'") + " person_k, " +
                    FDVLib.isyDBC.isyNvl("kost.firma_k",
                                          "'INTERN'") + " firma_k, " +
                    //objekt jobj
                    "0 res_objectid, kost.dato dato, " +  FDVLib.isyDBC.isyYearToInt("kost.dato") + " oko_aar, " +
                    "jobt_dbpk.finnokoperiode(kost.dato) oko_periode, " +
                    "kost.restype restype, " +
                    "kost.kode kode, kost.antall" + s_jobtable + " antall, 0 timer, " +
                    "kost.lager lager, " +
                    "kost.valuta_k valuta_k, " +
                    "kost.merknad merknad, " +
                    this.s_prosqlnull + "null k1, null k2, null k3, null k4, null k5, null k6, null k7, null k8, null k9, null k10, null uts_navn, null uts_kategori, 0 bilag_objectid, 0 bilag_seq, kost.rekvisisjon rekvisisjon, " +
                    //dette er samme format som for kostnadsoversikt og bestillingsprogram
                    "'' bestref_k, 0 bestref_indeks, " +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +

                    "null prosj_ref, " +
                    "null jobbnavn, " +
                    "case when " + FDVLib.isyDBC.isyNvl("kost.pris",
                                          "0") + " = 0" +
                        " then " + FDVLib.isyDBC.isyNvl("lag.fifo_pris",
                                          "art.pris") + "" +
                        " else kost.pris" +
                        " end * " + FDVLib.isyDBC.isyNvl("kost.antall" + s_jobtable,
                                          "0") + " pris from t135ressurser kost left outer join t45reserve_del_pa_lager lag on kost.kode = lag.resdel_k and kost.lager = lag.reslager_k left outer join t45reserve_del art on kost.kode = art.resdel_k where kost.objectid = 0 and kost.restype = 'R' " +
                         s_systemstatuswhere;
                        row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql2);
                        if (row_error != "OK")
                            throw new DatabaseException(row_error);
                }
            }
            catch (DatabaseException dbEx)
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (System.Exception Ex)
            {
                cUserMessage.ShowMessage(Ex.Message);
            }
        }

        /// <summary>
        /// Reads maintenance actions (t274tiltak) with status R, taking their total_kost from
        /// tiltakskost as planned cost, one row per action keyed VEDLT-. The accounting columns are
        /// fixed to % and INTERN, and the filter's date, year and period conditions are applied to
        /// plan_dato.
        /// </summary>
        void GetCostsFromMaintenanceActions(string s_status, ref DataSet ds, string s_costtable, string s_budsjettobjekt_in,
                                                            string s_wherebudsjett, string s_whereobj)
        {
            string row_error = "OK";
            try
            {
                string s_koststatus = "Tiltak";
                //hovedinndelinger for plan, påløp, utført
                string s_kostnasummer = "Planlagt";
                string s_kostnaksonto = "PLAN";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_kostnasummer = "Planned";
                }
                //jobbstatus plan og vedlikeholdstiltak
                string s_systemstatuswhere = "";
                string s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "jp.objid");

                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Maintenance actions";
                }

                s_systemstatuswhere = s_wherebudsjett;
                if (s_systemstatuswhere.Length > 0)
                {
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.prosj_ref", "jp.prosjekt_k");
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.oko_aar", FDVLib.isyDBC.isyYearToInt("jp.plan_dato"));
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.oko_periode", "jobt_dbpk.finnokoperiode(jp.plan_dato)");
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.dato", "jp.plan_dato");
                    s_systemstatuswhere = " and " + s_systemstatuswhere;
                    //jobbobjekt
                    if (s_whereobj.Length > 0)
                    {
                        s_systemstatuswhere = s_systemstatuswhere + " and " + s_whereobj;
                    }
                }
                else
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_systemstatuswhere = " and " + s_whereobj;
                    }
                }
                //specifikk ressurs?
                s_systemstatuswhere = s_systemstatuswhere.Replace("kost.objectid", "jp.objid");
                if (s_whererestype.Length > 0)
                {
                    s_systemstatuswhere = s_systemstatuswhere + " and " + s_whererestype;
                }

                string s_mysql="";
                //kostnader fra tiltakskost
                s_mysql = "select '" + s_calltype + "' calltype, " +
                    "'VEDLT-' " +
                    " ||  " + FDVLib.isyDBC.isyNumberToString("jp.objectid") + " nokkel, " +
                    //kolonner som ligner på andre sql
                    "jp.objid objectid, jp.status status_k, " +
                    " '" + s_kostnaksonto + "' koststatus, "
                    + "'" + s_kostnasummer + "' koststatus_t, " +
                    //oversikt over alle kostnader og resurser
                    "'TILTAK' resobj_type, " +
                    //kontering for kostnadskontroll
                    "'%' konto, " +
                    "'%' kostnadssted, " +
                    "'%' person_k, " +
                    "'INTERN' firma_k, " +
                    //objekt objekt
                    "jp.objectid res_objectid, " +
                     "jp.plan_dato dato, jp.oko_aar oko_aar, " +
                    "jp.oko_periode oko_periode, " +
                    "'ENTREPRISE' restype, " +
                    "jp.objectid kode, 0 antall, 0 timer, " +
                    "'' lager, " +
                    "'' valuta_k, " +
                    "null merknad, " +
                    s_prosql + s_utssql + "uts.navn uts_navn, uts.kategori uts_kategori, " +
                    "0 bilag_objectid, " +
                    "0 bilag_seq, " +
                    "null rekvisisjon, " +
                    //dette er samme format som for kostnadsoversikt og bestillingsprogram
                    "'' bestref_k, " +
                    "0 bestref_indeks, " +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    "jp.prosjekt_k prosj_ref, " +
                    "jp.navn jobbnavn, " +
                    "kost.total_kost pris " +
                    "from t274tiltak jp, utstyr uts, tiltakskost kost " +
                    "where jp.objectid = kost.objectid and jp.status = 'R' " +
                    "and uts.objid = jp.objid " +
                    s_systemstatuswhere;
                    // A failure is shown through the catch below, and the caller continues with
                    // its next reader.
                    row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql);
                    if (row_error != "OK")
                        throw new DatabaseException(row_error);
            }
            catch (DatabaseException dbEx) 
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (System.Exception Ex)
            {
                cUserMessage.ShowMessage(Ex.Message);
            }
        }

        /// <summary>
        /// Reads incurred costs of completed jobs (systemstatus L): stock resource lines linked to
        /// an order line made from BESTORDER whose koststatus is not yet FAKT, labelled PALOPT.
        /// Each line gets its share of the order price: antall over delivered minus returned, times
        /// best.pris. With antall 3, levant 10, returant 2 and pris 800, the row shows 300. When
        /// delivered minus returned is 0, the price is 0.
        /// </summary>
        void GetExecutedCostsFromJobsIncurred(ref DataSet ds, string s_costtable, string s_budsjettobjekt_in,
                                    string s_wherebudsjett, string s_whereobj)
        {
            string row_error = "OK";
            try
            {
                string s_koststatus = "Utførte arbeidsordrer";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Executed work orders";
                }

                //hovedinndelinger for plan, påløp, utført
                string s_kostnasummer = "Påløpt";
                string s_kostnaksonto = "PALOPT";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_kostnasummer = "Incurred";
                }
                //jobbstatus plan og vedlikeholdstiltak
                string s_systemstatuswhere = "";
                // bud_objid follows the job's equipment objid.
                string s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "jp.objid");

                s_systemstatuswhere = s_wherebudsjett;
                if (s_systemstatuswhere.Length > 0)
                {
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.prosj_ref", "jp.prosjekt_k");
                    // Year and period conditions use the line date, falling back to the job's
                    // start date. A kost.dato condition from the date bounds is not rewritten
                    // here, so it stays on the line's own date.
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.oko_aar", FDVLib.isyDBC.isyYearToInt(FDVLib.isyDBC.isyNvl("kost.dato", "jp.pabegynt_dato")));
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.oko_periode", "jobt_dbpk.finnokoperiode(" + FDVLib.isyDBC.isyNvl("kost.dato", "jp.pabegynt_dato") + ")");
                    s_systemstatuswhere = " and " + s_systemstatuswhere;
                    //jobbobjekt
                    if (s_whereobj.Length > 0)
                    {
                        s_systemstatuswhere = s_systemstatuswhere + " and " + s_whereobj;
                    }
                }
                else
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_systemstatuswhere = " and " + s_whereobj;
                    }
                }
                //specifikk ressurs?
                s_systemstatuswhere = s_systemstatuswhere.Replace("kost.objectid", "jp.objid");
                if (s_whererestype.Length > 0)
                {
                    s_systemstatuswhere = s_systemstatuswhere + " and " + s_whererestype;
                }

                // Only stock resources are read, so the personnel and miscellaneous flags have no
                // effect in this reader.
                if (this.b_showres)
                {
                    string s_mysql2 = "select '" + s_calltype + "' calltype, " +
                    "'JOBB7-' " +
                    " ||  " + FDVLib.isyDBC.isyNumberToString("jp.objectid") +
                    " || " + FDVLib.isyDBC.isyNumberToString("kost.ressnr") + " nokkel, " +
                    //kolonner som ligner på andre sql
                    "jp.objid objectid, jp.status_k status_k, " +
                    " '" + s_kostnaksonto + "' koststatus, "
                    + "'" + s_kostnasummer + "' koststatus_t, " +
                    //oversikt over alle kostnader og resurser
                    "'J' resobj_type, " +
                    //kontering for kostnadskontroll
                    FDVLib.isyDBC.isyNvl("kost.konto",
                                          "'%'") + " konto, " +
                    FDVLib.isyDBC.isyNvl("kost.kostnadssted",
                                          "'%'") + " kostnadssted, " +
                    FDVLib.isyDBC.isyNvl("kost.person_k",
                                          "'%'") + " person_k, " +
                    FDVLib.isyDBC.isyNvl("kost.firma_k",
                                          "'INTERN'") + " firma_k, " +
                    //objekt jobj
                    "jp.objectid res_objectid, " +
                     FDVLib.isyDBC.isyNvl("kost.dato", "jp.pabegynt_dato") + " dato, " + FDVLib.isyDBC.isyYearToInt(FDVLib.isyDBC.isyNvl("kost.dato", "jp.pabegynt_dato")) + " oko_aar, " +
                    "jobt_dbpk.finnokoperiode(" + FDVLib.isyDBC.isyNvl("kost.dato", "jp.pabegynt_dato") + ") oko_periode, " +
                    "kost.restype restype, " +
                    "kost.kode kode, kost.antall antall, 0 timer, " +
                    "kost.lager lager, " +
                    "kost.valuta_k valuta_k, " +
                    "kost.merknad merknad, " +
                    s_prosql + s_utssql + "uts.navn uts_navn, uts.kategori uts_kategori, " +
                    "0 bilag_objectid, " +
                    "0 bilag_seq, " +
                    "null rekvisisjon, " +
                    //krav om samme format på koststr og bestillinger
                    "best.bestref_k bestref_k, " +
                    "best.indeks bestref_indeks, " +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    "jp.prosjekt_k prosj_ref, " +
                    "jp.navn jobbnavn, " +
                    //denne formel:
                    //alle terminlinjens enheter 	tlevant-tretur
                    //dele med alle ressurslinjers enheter * terminlinjens nettosum1	/trkostant*tnetto
                    "case when " + FDVLib.isyDBC.isyNvl("best.levant", "0") + " - " +
                    FDVLib.isyDBC.isyNvl("best.returant", "0") + " = 0" +
                    " then 0 else " +
                    FDVLib.isyDBC.isyNvl("kost.antall", "0") + "" +
                    "/(" + FDVLib.isyDBC.isyNvl("best.levant", "0") + " - " +
                    FDVLib.isyDBC.isyNvl("best.returant", "0") + ")*best.pris" +
                    " end pris" +
                    //pris per enhet * antall i ressurslinjen
                    " from t24jobb_historikk jp, t135ressurser kost, " +
                    "t10bestillings_linje best, utstyr uts " +
                    "where jp.objectid = kost.objectid and kost.restype = 'R' " +
                    "and kost.rel_bestref_k = best.bestref_k and kost.rel_bestindeks = best.indeks " +
                    "and best.laget_fra = 'BESTORDER' and best.koststatus <> 'FAKT' " +
                    "and jp.systemstatus = 'L' and uts.objid = jp.objid " +
                    s_systemstatuswhere;
                    row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql2);
                    if (row_error != "OK")
                        throw new DatabaseException(row_error);
                }
            }
            catch (DatabaseException dbEx)
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (System.Exception Ex)
            {
                cUserMessage.ShowMessage(Ex.Message);
            }
        }

        /// <summary>
        /// Like the incurred reader, but for order lines with koststatus FAKT. Each accounting
        /// element of the order line (t156konteringselement) gives a row labelled FAKT. The price
        /// is antall over delivered minus returned, times that element's netto_belop. The element's
        /// id, sequence and text fill bilag_objectid, bilag_seq and merknad.
        /// </summary>
        void GetExecutedCostsFromJobsInvoiced(ref DataSet ds, string s_costtable, string s_budsjettobjekt_in,
                                    string s_wherebudsjett, string s_whereobj)
        {
            string row_error = "OK";
            try
            {
                string s_koststatus = "Utførte arbeidsordrer";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_koststatus = "Executed work orders";
                }

                //kun bilagsbehandlede fakturerte bestref medtas her
                string s_kostnasummer = "Fakturert";
                string s_kostnaksonto = "FAKT";
                if (FDVLib.cStartData.LangSuffix == "en")
                {
                    s_kostnasummer = "Invoiced";
                }
                //jobbstatus plan og vedlikeholdstiltak
                string s_systemstatuswhere = s_wherebudsjett;
                // bud_objid follows the job's equipment objid.
                string s_nokkel = s_budsjettobjekt_in.Replace("kost.objectid", "jp.objid");

                if (s_systemstatuswhere.Length > 0)
                {
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.prosj_ref", "jp.prosjekt_k");
                    // As in the incurred reader, year and period follow the line date or the job's
                    // start date.
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.oko_aar", FDVLib.isyDBC.isyYearToInt(FDVLib.isyDBC.isyNvl("kost.dato", "jp.pabegynt_dato")));
                    s_systemstatuswhere = s_systemstatuswhere.Replace("kost.oko_periode", "jobt_dbpk.finnokoperiode(" + FDVLib.isyDBC.isyNvl("kost.dato", "jp.pabegynt_dato") + ")");
                    s_systemstatuswhere = " and " + s_systemstatuswhere;
                    //jobbobjekt
                    if (s_whereobj.Length > 0)
                    {
                        s_systemstatuswhere = s_systemstatuswhere + " and " + s_whereobj;
                    }
                }
                else
                {
                    if (s_whereobj.Length > 0)
                    {
                        s_systemstatuswhere = " and " + s_whereobj;
                    }
                }
                //specifikk ressurs?
                s_systemstatuswhere = s_systemstatuswhere.Replace("kost.objectid", "jp.objid");
                if (s_whererestype.Length > 0)
                {
                    s_systemstatuswhere = s_systemstatuswhere + " and " + s_whererestype;
                }

                // Only stock resources are read; the key prefix JOBB8- keeps these rows apart from
                // JOBB7 rows for the same job and resource.
                if (this.b_showres)
                {
                    string s_mysql2 = "select '" + s_calltype + "' calltype, " +
                    "'JOBB8-' " +
                    " ||  " + FDVLib.isyDBC.isyNumberToString("jp.objectid") +
                    " || " + FDVLib.isyDBC.isyNumberToString("kost.ressnr") + " nokkel, " +
                    //kolonner som ligner på andre sql
                    "jp.objid objectid, jp.status_k status_k, " +
                    " '" + s_kostnaksonto + "' koststatus, "
                    + "'" + s_kostnasummer + "' koststatus_t, " +
                    //oversikt over alle kostnader og resurser
                    "'J' resobj_type, " +
                    //kontering for kostnadskontroll
                    FDVLib.isyDBC.isyNvl("kost.konto",
                                          "'%'") + " konto, " +
                    FDVLib.isyDBC.isyNvl("kost.kostnadssted",
                                          "'%'") + " kostnadssted, " +
                    FDVLib.isyDBC.isyNvl("kost.person_k",
                                          "'%'") + " person_k, " +
                    FDVLib.isyDBC.isyNvl("kost.firma_k",
                                          "'INTERN'") + " firma_k, " +
                    //objekt jobj
                    "jp.objectid res_objectid, " +
                     FDVLib.isyDBC.isyNvl("kost.dato", "jp.pabegynt_dato") + " dato, " + FDVLib.isyDBC.isyYearToInt(FDVLib.isyDBC.isyNvl("kost.dato", "jp.pabegynt_dato")) + " oko_aar, " +
                    "jobt_dbpk.finnokoperiode(" + FDVLib.isyDBC.isyNvl("kost.dato", "jp.pabegynt_dato") + ") oko_periode, " +
                    "kost.restype restype, " +
                    "kost.kode kode, kost.antall antall, 0 timer, " +
                    "kost.lager lager, " +
                    "kost.valuta_k valuta_k, " +
                    "kont.tekst merknad, " +
                    s_prosql + s_utssql + "uts.navn uts_navn, uts.kategori uts_kategori, " +
                    //her ligger faktisk konteringselementets objektid
                    "kont.objectid bilag_objectid, " +
                    "kont.seq_nr bilag_seq, " +
                    "null rekvisisjon, " +
                    //krav om samme format på koststr og bestillinger
                    "best.bestref_k bestref_k, " +
                    "best.indeks bestref_indeks, " +
                    s_nokkel + " bud_objid, " +
                    "'" + s_koststatus + "' kommer_fra, " +
                    "jp.prosjekt_k prosj_ref, " +
                    "jp.navn jobbnavn, " +
                    //denne formel:
                    //alle terminlinjens enheter 	tlevant-tretur
                    //dele med alle ressurslinjers enheter * kontonettosum
                    "case when " + FDVLib.isyDBC.isyNvl("best.levant", "0") + " - " +
                    FDVLib.isyDBC.isyNvl("best.returant", "0") + " = 0" +
                    " then 0 else " +
                    FDVLib.isyDBC.isyNvl("kost.antall", "0") + "" +
                    "/(" + FDVLib.isyDBC.isyNvl("best.levant", "0") + " - " +
                    FDVLib.isyDBC.isyNvl("best.returant", "0") + ")*kont.netto_belop" +
                    " end pris" +
                    //pris per enhet * antall i ressurslinjen
                    " from t24jobb_historikk jp, t135ressurser kost, " +
                    "t10bestillings_linje best, t156konteringselement kont, utstyr uts " +
                    "where jp.objectid = kost.objectid and kost.restype = 'R' " +
                    "and kost.rel_bestref_k = best.bestref_k and kost.rel_bestindeks = best.indeks " +
                    "and best.laget_fra = 'BESTORDER' and best.koststatus = 'FAKT' " +
                    "and best.bestref_k = kont.bestref_k and best.indeks = kont.bestref_k_indeks " +
                    "and jp.systemstatus = 'L' and uts.objid = jp.objid " +
                    s_systemstatuswhere;
                    row_error = activeconn.GetDataSet(ds, s_costtable, s_mysql2);
                    if (row_error != "OK")
                        throw new DatabaseException(row_error);
                }
            }
            catch (DatabaseException dbEx)
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (System.Exception Ex)
            {
                cUserMessage.ShowMessage(Ex.Message);
            }
        }

        /// <summary>
        /// Main report run. It turns the report parameters in a_where into a filter on cost columns
        /// (s_where) and an equipment filter (s_sql). Without a budget, it loads all costs into
        /// "kostnader". With a budget, it loads all costs into a side DataSet, loads budgets,
        /// fetches each budget key's costs, merges, adds zero budget rows for costs with no budget,
        /// and adds the summary columns. Any failure is shown as a message, and ds keeps whatever
        /// was loaded before it.
        /// </summary>
        void GetCostData(ref DataSet ds)
        {
            string row_error = "OK";
            
            try
            {

                // An empty string means no filter. A parameter value of % also means no filter and
                // leaves these empty.
                string s_kontofilter = "";
                string s_koststedfilter = "";
                string s_personfilter = "";
                string s_aarfilter = "";
                string s_periodefilter = "";
                string s_avdfilter = "";
                string s_budobj = "";
                DateTime? dt_fraDato = null;
                DateTime? dt_tilDato = null;

                cReportParams actrep = new cReportParams(this.a_where, this.a_sort);
                if (actrep.AnsvAvd != "%")
                {
                    s_avdfilter = actrep.AnsvAvd;
                }
                // Checked after AnsvAvd, so a department value wins when both are given.
                if (actrep.Avd != "%")
                {
                    s_avdfilter = actrep.Avd;
                }
                if (actrep.FraDatoExist)
                {
                    dt_fraDato = actrep.FraDato;
                }
                if (actrep.TilDatoExist)
                {
                    dt_tilDato = actrep.TilDato;
                }
                if (actrep.Objectid != "")
                {
                    // Parsed as a 64-bit integer so only a number reaches the SQL. A non-numeric
                    // value throws and ends the run through the general catch.
                    s_budobj = System.Convert.ToInt64(actrep.Objectid).ToString();
                }
                if (actrep.Konto != "%")
                {
                    s_kontofilter = actrep.Konto;
                }
                if (actrep.Koststed != "%")
                {
                    s_koststedfilter = actrep.Koststed;
                }
                if (actrep.PersonK != "%")
                {
                    s_personfilter = actrep.PersonK;
                }
                if (actrep.Aar != "%")
                {
                    s_aarfilter = actrep.Aar;
                }
                if (actrep.Periode != "%")
                {
                    s_periodefilter = actrep.Periode;
                }


                if (actrep.Resdel != "%")
                {
                    string s_resdel = actrep.Resdel;
                    // GetWhereOperator takes the value by ref and returns the comparison operator
                    // to use. Single quotes in the value are then doubled so it stays inside its
                    // SQL literal.
                    string s_operator = cFunctions.GetWhereOperator(ref s_resdel);
                    // These go into the field s_whererestype, not s_where. Only the job,
                    // withdrawal, maintenance and executed-job readers append that field.
                    this.s_whererestype = cFunctions.AddAnd(this.s_whererestype, " kost.kode " + s_operator + " '" + s_resdel.Replace("'", "''") + "'");
                }
                if (actrep.Lager != "%")
                {
                    string s_reslager = actrep.Lager;
                    string s_operator = cFunctions.GetWhereOperator(ref s_reslager);
                    this.s_whererestype = cFunctions.AddAnd(this.s_whererestype, " kost.lager " + s_operator + " '" + s_reslager.Replace("'", "''") + "'");
                }

                string s_where = "";
                if (s_kontofilter.Length > 0)
                {
                    string s_operator = cFunctions.GetWhereOperator(ref s_kontofilter);
                    s_where = cFunctions.AddAnd(s_where, " kost.konto " + s_operator + " '" + s_kontofilter.Replace("'", "''") + "'");
                }
                // A fritekst_konto starting with a colon is taken as raw SQL with konto renamed:
                // ":konto between '3000' and '3999'" becomes "kost.konto between '3000' and
                // '3999'". Every occurrence of konto is renamed, including inside literals.
                // Without the colon, the text is used as a like pattern.
                string s_mykonto = actrep.GetParam("fritekst_konto");
                if (s_mykonto.Length > 0)
                {
                    if (s_mykonto.StartsWith(":"))
                    {
                        s_mykonto = s_mykonto.Substring(1);
                        s_where = cFunctions.AddAnd(s_where, s_mykonto.Replace("konto", "kost.konto"));
                    }
                    else
                    {
                        s_where = cFunctions.AddAnd(s_where, " kost.konto like '" + s_mykonto.Replace("'", "''") + "'");
                    }
                }
                if (s_koststedfilter.Length > 0)
                {
                    string s_operator = cFunctions.GetWhereOperator(ref s_koststedfilter);
                    s_where = cFunctions.AddAnd(s_where, " kost.kostnadssted " + s_operator + " '" + s_koststedfilter.Replace("'", "''") + "'");
                }
                // The person and department filters also require firma_k INTERN, so rows of
                // external companies drop out whenever either filter is set.
                if (s_personfilter.Length > 0)
                {
                    string s_operator = cFunctions.GetWhereOperator(ref s_personfilter);
                    s_where = cFunctions.AddAnd(s_where, " kost.firma_k = 'INTERN' and kost.person_k " + s_operator + " '" + s_personfilter.Replace("'", "''") + "'");
                }
                if (s_avdfilter.Length > 0)
                {
                    string s_operator = cFunctions.GetWhereOperator(ref s_avdfilter);
                    // Department is matched through t146person: only internal persons whose avd
                    // matches are kept.
                    s_where = cFunctions.AddAnd(s_where, " kost.firma_k = 'INTERN' and kost.person_k in (select person_k from t146person where firma_k = 'INTERN' and avd " + s_operator + " '" + s_avdfilter.Replace("'", "''") + "')");
                }
                if (s_aarfilter.Length > 0)
                {
                    string s_operator = cFunctions.GetWhereOperator(ref s_aarfilter);
                    // NumberLiteral keeps year and period values unquoted when they are whole
                    // numbers.
                    s_where = cFunctions.AddAnd(s_where, " kost.oko_aar " + s_operator + " " + NumberLiteral(s_aarfilter));
                }
                if (s_periodefilter.Length > 0)
                {
                    string s_operator = cFunctions.GetWhereOperator(ref s_periodefilter);
                    s_where = cFunctions.AddAnd(s_where, " kost.oko_periode " + s_operator + " " + NumberLiteral(s_periodefilter));
                }
                // Both date bounds let rows with no date through, so undated costs are never
                // removed by the date range.
                if (dt_fraDato != null)
                {
                    s_where = cFunctions.AddAnd(s_where, "(kost.dato is null or " + FDVLib.isyDBC.isyDateCompare("kost.dato", (DateTime)dt_fraDato, ">=") + ")");
                }
                if (dt_tilDato != null)
                {
                    s_where = cFunctions.AddAnd(s_where, "(kost.dato is null or " + FDVLib.isyDBC.isyDateCompare("kost.dato", (DateTime)dt_tilDato, "<=") + ")");
                }


                string s_sql = "";
                string s_myobj = "";
                // Equipment code levels k1 to k10 from the report are like patterns, and each adds
                // " and kN like 'value'".
                for (int i_count = 1; i_count < 11; i_count++)
                {
                    string s_param = actrep.K(i_count.ToString());
                    if (s_param.Length > 0 && s_param != "%")
                    {
                        s_myobj = s_myobj + " and k" + i_count.ToString() + " like '" + s_param.Replace("'", "''") + "'";
                    }
                }
                // OmradeWhere is appended exactly as given.
                if (actrep.OmradeWhere.Length > 0)
                {
                    s_myobj += actrep.OmradeWhere;
                }
                if (s_budobj.Length > 0)
                {
                    string s_wherereport = "";
                    // GenEqSubTreeWhereStatement writes a condition for the object s_budobj into
                    // s_wherereport. Its return text is checked like a query result.
                    row_error = cFunctions.GenEqSubTreeWhereStatement(this.activeconn, ref s_wherereport, s_budobj);
                    if (row_error != "OK")
                    {
                        throw new DatabaseException(row_error);
                    }
                    if (s_wherereport.Length > 0)
                    {
                        s_myobj = s_myobj + " and " + s_wherereport;
                    }
                }
                if (s_myobj.Length > 0)
                {
                    // TrimStart with an empty array trims whitespace, and Substring(3) drops the
                    // leading "and". For example, " and k1 like 'A%'" becomes " k1 like 'A%'". The
                    // result is wrapped as kost.objectid in (select objid from utstyr where ...),
                    // the form each reader renames to its own object column.
                    if (s_myobj.TrimStart(new char[] { }).StartsWith("and "))
                    {
                        s_myobj = s_myobj.TrimStart(new char[] { }).Substring(3);

                    }
                    s_sql = "kost.objectid in (select objid from utstyr " +
                            "where " + s_myobj + ") ";
                }
      
                // Side DataSet for the all-costs pass. It stays null when no budget is shown, and
                // the merge below checks for that.
                DataSet budgetets = null;

                if (this.b_showbudget == true)
                {
                    budgetets = new DataSet();

                    string s_kostobj = "";

                    // With a calling object, every all-costs row gets that object as bud_objid.
                    // Otherwise bud_objid is jobt_dbpk.finnomradeobject applied to each row's
                    // object, with CodePlanName and NoOfEquipLevels as further arguments. The
                    // readers rename its kost.objectid argument to their own column.
                    if (s_callingobj != null && s_callingobj.Length > 0 && s_callingobj != "0")
                    {
                        s_kostobj = System.Convert.ToInt64(s_callingobj).ToString();
                    }
                    else
                    {
                        s_kostobj = "jobt_dbpk.finnomradeobject(kost.objectid,'" +
                                        FDVLib.cStartData.CodePlanName + "', " +
                                        FDVLib.cStartData.NoOfEquipLevels + ")";
                    }

                    // Marks the rows of this pass with calltype all.
                    s_calltype = "all";

                    // This table has no primary key and no relation, so rows load without any
                    // budget matching.
                    budgetets.Tables.Add(CostTable("kostnader_all"));

                    // The all-costs pass uses the report filters unchanged, not narrowed to one
                    // budget key.
                    GetData(ref budgetets, "kostnader_all", s_kostobj, s_where, s_sql); 
                }
                else
                {
                    // Without a budget, the readers run once with bud_objid 0 and the plain
                    // filters.
                    GetData(ref ds, "kostnader", "0", s_where, s_sql);
                }
                
                if (this.b_showbudget == true)
                {
                    // Rows fetched per budget key from here on carry calltype budget.
                    s_calltype = "budget";
                    // GetBudget fills t85budsjett. BudgetSQL orders each budget query by year,
                    // period, object and accounting columns, and the loop relies on that order. It
                    // fetches costs only when the key differs from the previous row, so adjacent
                    // budget rows that differ only outside the key, such as prosj_ref, trigger a
                    // single fetch.
                    GetBudget(ref ds, s_where, s_budobj);
                    string s_prevkey = "";
                    foreach (DataRow dr in ds.Tables["t85budsjett"].Rows)
                    {
                        // The key joins year, period, object and accounting fields without
                        // separators; prosj_ref is not part of it.
                        string s_curkey = dr["aar"].ToString() +
                                          dr["periode"].ToString() +
                                          dr["objid"].ToString() +
                                          dr["konto"].ToString() +
                                          dr["kostnadssted"].ToString() +
                                          dr["firma_k"].ToString() +
                                          dr["person_k"].ToString();

                        if (s_curkey != s_prevkey)
                        {
                            string s_subobj = dr["objid"].ToString();
                            string s_aar = dr["aar"].ToString();
                            string s_per = dr["periode"].ToString();
                            string s_kon = dr["konto"].ToString().Replace("'", "''");
                            string s_kst = dr["kostnadssted"].ToString().Replace("'", "''");
                            string s_per_k = dr["person_k"].ToString().Replace("'", "''");
                            string s_fir_k = dr["firma_k"].ToString().Replace("'", "''");
                            string s_thiswhere = "";
                            // Year is always matched when present, written unquoted from the
                            // budget row.
                            if (s_aar.Length > 0)
                            {
                                s_thiswhere = s_thiswhere + "kost.oko_aar = " + s_aar + " ";
                            }
                            // Period is matched only when OkoPeriodType is not Aar. The accounting
                            // columns are matched only with PARAM_KONTOOPPFOLGING, and % or empty
                            // values add no condition.
                            if (FDVLib.cStartData.OkoPeriodType != "Aar" && s_per.Length > 0)
                            {
                                if (s_thiswhere.Length > 0)
                                {
                                    s_thiswhere = s_thiswhere + " and kost.oko_periode = " + s_per + " ";
                                }
                                else
                                {
                                    s_thiswhere = s_thiswhere + "kost.oko_periode = " + s_per + " ";
                                }
                            }
                            if (FDVLib.cStartData.CheckModule("PARAM_KONTOOPPFOLGING"))
                            {
                                if (s_kon.Length > 0 && s_kon != "%")
                                {
                                    if (s_thiswhere.Length > 0)
                                    {
                                        s_thiswhere = s_thiswhere + " and kost.konto = '" + s_kon + "' ";
                                    }
                                    else
                                    {
                                        s_thiswhere = s_thiswhere + "kost.konto = '" + s_kon + "' ";
                                    }
                                }
                                if (s_kst.Length > 0 && s_kst != "%")
                                {
                                    if (s_thiswhere.Length > 0)
                                    {
                                        s_thiswhere = s_thiswhere + " and kost.kostnadssted = '" + s_kst + "' ";
                                    }
                                    else
                                    {
                                        s_thiswhere = s_thiswhere + "kost.kostnadssted = '" + s_kst + "' ";
                                    }
                                }
                                if (s_per_k.Length > 0 && s_per_k != "%")
                                {
                                    if (s_thiswhere.Length > 0)
                                    {
                                        s_thiswhere = s_thiswhere + " and kost.person_k = '" + s_per_k + "' and kost.firma_k = '" + s_fir_k + "' ";
                                    }
                                    else
                                    {
                                        s_thiswhere = s_thiswhere + "kost.person_k = '" + s_per_k + "' and kost.firma_k = '" + s_fir_k + "' ";
                                    }
                                }
                            }
                            // Parentheses keep the combined condition together when it is joined
                            // with and later.
                            if (s_thiswhere.Length > 0)
                            {
                                s_thiswhere = "(" + s_thiswhere + ")";
                            }

                            // Fetches this key's costs into "kostnader", limited to the budget
                            // object's subtree minus sub-objects that have their own matching
                            // budget.
                            GetCostsForOneBudgetObject(ref ds, s_subobj, s_aar, s_per, s_thiswhere);
                        }

                        s_prevkey = s_curkey;
                    }

                    if (budgetets != null)
                    {
                        if (budgetets.Tables.Contains("kostnader_all"))
                        {
                            // Reset on every run so keys from an earlier run do not block new zero
                            // budget rows.
                            if (nullbudgets == null)
                                nullbudgets = new Hashtable();
                            else
                                nullbudgets.Clear();

                            // Merge matches incoming rows to existing ones through the primary key
                            // nokkel, so a cost already fetched for a budget row is not added a
                            // second time by the all-costs pass.
                            ds.Tables["kostnader"].Merge(budgetets.Tables["kostnader_all"], true);
                            foreach (DataRow dr in ds.Tables["kostnader"].Rows)
                            {
                                try
                                {
                                    // A cost row with no parent matched no budget row on the
                                    // relation columns, and AddOneBudgetRow gives it a zero
                                    // budget. A failure is shown for that row only, and the loop
                                    // continues.
                                    if ((this.b_showbudget == true) && (dr.GetParentRow("BUDSJETT_KOST") == null))
                                        AddOneBudgetRow(ref ds, dr);
                                }
                                catch (System.Exception Ex)
                                {
                                    cUserMessage.ShowMessage(Ex.Message);
                                }
                            }
                        }
                    }

                    // Adds the Sum(Child...) columns to the budget table once all cost rows are in
                    // place.
                    DataTable dt_table = ds.Tables["t85budsjett"];
                    AddSummaryColumns(ref dt_table);
                }
            }
            catch (ConstraintException ce)
            {
                // Shows only the number of entries in the exception's Data collection.
                cUserMessage.ShowMessage(ce.Data.Count.ToString());
            }
            catch (DatabaseException dbEx)
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (System.Exception Ex)
            {
                cUserMessage.ShowMessage(Ex.Message);
            }
        }

        /// <summary>
        /// Creates a zero budget parent for a cost row that matched none. The new t85budsjett row
        /// copies year, period, object and accounting columns from the cost row. It takes codes and
        /// name from utstyr, the revision from GetValidBudgetRevision, and bsum 0. Because it
        /// copies the relation columns, this cost row and later ones with the same values now find
        /// it as their parent.
        /// </summary>
        void AddOneBudgetRow(ref DataSet ds, DataRow dr)
        {

            string s_testkey = dr["oko_aar"].ToString() + "_" +
                    dr["oko_periode"].ToString() + "_" +
                    dr["bud_objid"].ToString() + "_" +
                    dr["konto"].ToString() + "_" +
                    dr["kostnadssted"].ToString() + "_" +
                    dr["person_k"].ToString() + "_" +
                    dr["firma_k"].ToString() + "_" +
                    dr["prosj_ref"].ToString();

            // nullbudgets is created in GetCostData before this runs. It stops a second row for a
            // key that has already been added in this run.
            if (!nullbudgets.ContainsKey(s_testkey))
            {
                nullbudgets.Add(s_testkey,s_testkey);
                
                DataRow ndr = ds.Tables["t85budsjett"].NewRow();
                ndr["objid"] = dr["bud_objid"];

                // An empty bud_objid skips the equipment lookup and leaves the code and name
                // columns null.
                if (dr["bud_objid"].ToString().Length > 0)
                {
                    DataTable dt_uts = FDVLib.HelpClasses.GetDataTable("select k1, k2, k3, k3, k4, k5, k6, k7, k8, k9, k10, navn, kategori from utstyr where objid = " + dr["bud_objid"].ToString());

                    if (dt_uts.Rows.Count > 0)
                    {
                        ndr["k1"] = dt_uts.Rows[0]["k1"];
                        ndr["k2"] = dt_uts.Rows[0]["k2"];
                        ndr["k3"] = dt_uts.Rows[0]["k3"];
                        ndr["k4"] = dt_uts.Rows[0]["k4"];
                        ndr["k5"] = dt_uts.Rows[0]["k5"];
                        ndr["k6"] = dt_uts.Rows[0]["k6"];
                        ndr["k7"] = dt_uts.Rows[0]["k7"];
                        ndr["k8"] = dt_uts.Rows[0]["k8"];
                        ndr["k9"] = dt_uts.Rows[0]["k9"];
                        ndr["k10"] = dt_uts.Rows[0]["k10"];

                        ndr["uts_navn"] = dt_uts.Rows[0]["navn"];
                        ndr["uts_kategori"] = dt_uts.Rows[0]["kategori"];
                    }
                }

                ndr["aar"] = dr["oko_aar"];
                ndr["periode"] = dr["oko_periode"];
                // The revision is looked up for the row's year and period through the connection.
                ndr["rev"] = FDVLib.cFunctions.GetValidBudgetRevision(this.activeconn, dr["oko_aar"].ToString(), dr["oko_periode"].ToString());
                ndr["bsum"] = 0;
                ndr["konto"] = dr["konto"];
                ndr["kostnadssted"] = dr["kostnadssted"];
                ndr["person_k"] = dr["person_k"];
                ndr["prosj_ref"] = dr["prosj_ref"];
                ndr["firma_k"] = dr["firma_k"];
                ndr["indeks"] = 0;
                ds.Tables["t85budsjett"].Rows.Add(ndr);

                // AcceptChanges marks the new budget row and all current cost rows as unchanged
                // after each addition.
                ds.Tables["t85budsjett"].AcceptChanges();
                ds.Tables["kostnader"].AcceptChanges();
            }
        }

        /// <summary>
        /// Loads the costs that belong to one budget object: everything in its subtree except the
        /// subtrees of other budgeted objects inside it, which get their own budget row and their
        /// own fetch. s_where is the per-row filter from GetCostData. It also decides which
        /// sub-objects count, since a sub-object is excluded only when it has a matching budget
        /// row.
        /// </summary>
        void GetCostsForOneBudgetObject(ref DataSet ds, string s_budsjettobjekt,string s_budaar,string s_budper, string s_where)
        {
            string row_error = "OK";
            try
            {
                string s_stdwhere = "";
                // Builds the condition for this object on utstyr aliased u. A non-"OK" result ends
                // the method through the catch.
                row_error = cFunctions.GenEqSubTreeWhereStatement(this.activeconn, ref s_stdwhere, s_budsjettobjekt, "u");
                if (row_error != "OK")
                {
                    throw new DatabaseException(row_error);
                }

                DataSet j_ds = new DataSet();
                string s_tmpwhere = s_where;

                // The per-row filter is reused against t85budsjett: kost. becomes bud., and then
                // oko_aar and oko_periode become aar and periode.
                s_tmpwhere = s_tmpwhere.Replace("kost.", "bud.");
                s_tmpwhere = s_tmpwhere.Replace("bud.oko_aar", "bud.aar");
                s_tmpwhere = s_tmpwhere.Replace("bud.oko_periode", "bud.periode");

                // må ha med where for aa få med underliggende objekter, og ikke bestille noe mere...
                row_error = this.activeconn.GetDataSet(j_ds, "bud_utstyr",
                                                          "select u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, u.nivaa, u.kategori, u.objid " +
                                                          "from utstyr u, t85budsjett bud " +
                                                          "where u.objid = bud.objid and u.objid <> " + s_budsjettobjekt + " " +
                                                          "and " + s_stdwhere + " and " + s_tmpwhere +
                                                          " order by 1, 2, 3, 4, 5, 6, 7, 8, 9, 10");

                // Sub-objects come sorted by k1 to k10, so a descendant follows its ancestor. A
                // row deeper than the previous one whose codes, up to the previous level, equal
                // the previous key lies inside a subtree already excluded, and it is skipped.
                // Example: B with codes 10,01 at level 2, then C with 10,01,05 at level 3. B adds
                // "not" plus B's subtree; C's key after level 2 is 1001, equal to B's, so C adds
                // nothing.
                string s_reportrestr = "";
                string s_forrigekey = "";
                int i_prevniva = 0;
                foreach (DataRow dr in j_ds.Tables["bud_utstyr"].Rows)
                {
                    int i_niva = System.Convert.ToInt32(dr["nivaa"]);
                    bool ignoreror = false;
                    string s_thiskey = "";
                    // A row that is not deeper than the previous one keeps an empty key, so the
                    // next row is compared against an empty key and is not skipped.
                    if (i_niva > i_prevniva)
                    {
                        for (int niva = 1; niva <= i_niva; niva++)
                        {
                            s_thiskey = s_thiskey + dr["k" + niva.ToString()].ToString();
                            if ((niva == i_prevniva) && (s_thiskey == s_forrigekey))
                            {
                                ignoreror = true;
                            }
                        }
                    }

                    i_prevniva = i_niva;
                    s_forrigekey = s_thiskey;
                    
                    // Each kept sub-object adds "not" plus its own subtree condition, joined with
                    // and.
                    if (!ignoreror)
                    {
                        string s_tmpwhere2 = "";
                        row_error = cFunctions.GenEqSubTreeWhereStatement(this.activeconn, ref s_tmpwhere2, dr["objid"].ToString(),"u");
                        if (row_error != "OK")
                        {
                            throw new DatabaseException(row_error);
                        }
                        if ((s_reportrestr.Length > 0))
                        {
                            s_reportrestr = s_reportrestr + " and not " + s_tmpwhere2;
                        }
                        else
                        {
                            s_reportrestr = " not " + s_tmpwhere2;
                        }
                    }
                }

                // Final object filter in the kost.objectid in (...) form that the readers expect.
                if ((s_reportrestr.Length > 0))
                {
                    s_stdwhere = "kost.objectid in (select objid from utstyr u " +
                            "where " + s_stdwhere + " and " + s_reportrestr + ")";
                }
                else
                {
                    s_stdwhere = "kost.objectid in (select objid from utstyr u " +
                            "where " + s_stdwhere + ")";
                }

                // bud_objid is the literal budget object id, so every fetched row points at this
                // budget row's object.
                GetData(ref ds, "kostnader", s_budsjettobjekt, s_where, s_stdwhere);
            }
            catch (DatabaseException dbEx)
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (System.Exception Ex)
            {
                cUserMessage.ShowMessage(Ex.Message);
            }
        }

        /// <summary>
        /// Chooses the readers for one fetch; all of them add to the same table with the same
        /// arguments. With PARAM_KONTOOPPFOLGING: planned costs come from job plans and jobs not at
        /// systemstatus L plus planned order lines; incurred from completed jobs' uninvoiced
        /// order-linked resources plus incurred order lines; invoiced from completed jobs' invoiced
        /// resources plus invoice lines. Without it: planned costs come from jobs and maintenance
        /// actions, and executed costs from completed jobs and withdrawals.
        /// </summary>
        void GetData(ref DataSet ds, string s_costtable, string s_budsjettobjekt,
                                            string s_where, string s_whereobj)
        { 
            if (FDVLib.cStartData.CheckModule("PARAM_KONTOOPPFOLGING"))
            {
                if (this.b_showplanned == true)
                {
                    GetCostsFromJobs("P", ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                    GetCostsFromOrderLines("Planlagt", ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                }

                if (this.b_showincurred == true)
                {
                    GetExecutedCostsFromJobsIncurred(ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                    GetCostsFromOrderLines("Palopt", ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                }

                if (this.b_showinvoiced == true)
                {
                    GetExecutedCostsFromJobsInvoiced(ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                    GetCostsFromInvoiceLines(ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                }
            }
            else
            {
                // Without the module, order and invoice lines are not read at all.
                if (this.b_showplanned == true)
                {
                    GetCostsFromJobs("P", ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                    GetCostsFromMaintenanceActions("P", ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj);
                }

                if (this.b_showincurred == true || this.b_showinvoiced == true)
                {
                    GetCostsFromJobs("U", ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj); 
                    GetCostsFromUttak("U", ref ds, s_costtable, s_budsjettobjekt, s_where, s_whereobj); 
                }
            }
        }

        /// <summary>
        /// Schema of the all-costs table. It has the same columns as the public CostTable, but
        /// integer antall and timer, and no primary key or expression columns.
        /// </summary>
        private DataTable CostTable(string s_tablename)
        {
            DataTable dt_bud = new DataTable(s_tablename);
            dt_bud.Columns.Add("calltype", typeof(string));
            dt_bud.Columns.Add("nokkel", typeof(string));
            dt_bud.Columns.Add("bud_objid", typeof(int));
            dt_bud.Columns.Add("objectid", typeof(int));
            dt_bud.Columns.Add("status_k", typeof(string));
            dt_bud.Columns.Add("kommer_fra", typeof(string));
            dt_bud.Columns.Add("koststatus", typeof(string));
            dt_bud.Columns.Add("koststatus_t", typeof(string));
            dt_bud.Columns.Add("resobj_type", typeof(string));
            dt_bud.Columns.Add("konto", typeof(string));
            dt_bud.Columns.Add("kostnadssted", typeof(string));
            dt_bud.Columns.Add("person_k", typeof(string));
            dt_bud.Columns.Add("firma_k", typeof(string));
            dt_bud.Columns.Add("res_objectid", typeof(int));
            dt_bud.Columns.Add("dato", typeof(System.DateTime));
            dt_bud.Columns.Add("oko_aar", typeof(int));
            dt_bud.Columns.Add("oko_periode", typeof(int));
            dt_bud.Columns.Add("prosj_ref", typeof(string));
            dt_bud.Columns.Add("restype", typeof(string));
            dt_bud.Columns.Add("kode", typeof(string));
            dt_bud.Columns.Add("antall", typeof(int));
            dt_bud.Columns.Add("timer", typeof(int));
            dt_bud.Columns.Add("lager", typeof(string));
            dt_bud.Columns.Add("pris", typeof(double));
            dt_bud.Columns.Add("valuta_k", typeof(string));
            dt_bud.Columns.Add("merknad", typeof(string));
            dt_bud.Columns.Add("jobbnavn", typeof(string));
            dt_bud.Columns.Add("k1", typeof(string));
            dt_bud.Columns.Add("k2", typeof(string));
            dt_bud.Columns.Add("k3", typeof(string));
            dt_bud.Columns.Add("k4", typeof(string));
            dt_bud.Columns.Add("k5", typeof(string));
            dt_bud.Columns.Add("k6", typeof(string));
            dt_bud.Columns.Add("k7", typeof(string));
            dt_bud.Columns.Add("k8", typeof(string));
            dt_bud.Columns.Add("k9", typeof(string));
            dt_bud.Columns.Add("k10", typeof(string));
            dt_bud.Columns.Add("uts_navn", typeof(string));
            dt_bud.Columns.Add("uts_kategori", typeof(string));
            //copied from reskostnadsoversikt to bestillingsprogram...
            dt_bud.Columns.Add("bestref_k", typeof(string));
            dt_bud.Columns.Add("bestref_indeks", typeof(int));
            dt_bud.Columns.Add("bilag_objectid", typeof(int));
            dt_bud.Columns.Add("bilag_seq", typeof(int));

            return dt_bud;
        }

        /// <summary>
        /// Prepares ds for a budget report: the budget table t85budsjett from cRelTables, the
        /// "kostnader" table with per-status expression columns and primary key nokkel, and the
        /// relation BUDSJETT_KOST from budget rows to cost rows. It does nothing when b_showbudget
        /// is false. Any exception is swallowed, leaving ds as far as it got.
        /// </summary>
        public void CreateDataSet(ref DataSet ds)
        {
            try
            {
                if (this.b_showbudget == true)
                {
                    DataTable dt_master = null;
                    relobj = new cRelTables(this.activeconn);
                    // t85budsjett_DataSet is expected to leave a table named t85budsjett in ds,
                    // whose columns the relation below uses.
                    relobj.t85budsjett_DataSet(ref ds, "t85budsjett");
                    dt_master = ds.Tables["t85budsjett"];

                    DataTable dt_bud = CostTable("kostnader");
                    // Each cost row's pris lands in exactly one of these four columns by
                    // koststatus: a PALOPT row with pris 250 has paal_costs 250 and 0 in the other
                    // three. A koststatus outside the four leaves all of them at 0.
                    dt_bud.Columns.Add("plan_costs", typeof(double),"iif(koststatus='PLAN',pris,0)");
                    dt_bud.Columns.Add("paal_costs", typeof(double), "iif(koststatus='PALOPT',pris,0)");
                    dt_bud.Columns.Add("utf_costs", typeof(double), "iif(koststatus='UTFORT',pris,0)");
                    dt_bud.Columns.Add("fakt_costs", typeof(double), "iif(koststatus='FAKT',pris,0)");

                    // nokkel is the primary key that the merge in GetCostData matches on. The key
                    // prefixes in the readers keep the rows of different queries apart.
                    dt_bud.Columns["nokkel"].Unique = true;
                    DataColumn[] dcComposite = new DataColumn[1];
                    dcComposite[0] = dt_bud.Columns["nokkel"];
                    dt_bud.PrimaryKey = dcComposite;

                    ds.Tables.Add(dt_bud);

                    // With PARAM_KONTOOPPFOLGING, a cost row belongs to the budget row with the
                    // same aar, periode, objid, konto, kostnadssted, person_k, firma_k and
                    // prosj_ref. Without it, year, period and object are enough.
                    if (FDVLib.cStartData.CheckModule("PARAM_KONTOOPPFOLGING"))
                    {
                        DataColumn[] dc1 = new DataColumn[]{dt_master.Columns["aar"],
                                                        dt_master.Columns["periode"],
                                                        dt_master.Columns["objid"],
                                                        dt_master.Columns["konto"],
                                                        dt_master.Columns["kostnadssted"],
                                                        dt_master.Columns["person_k"],
                                                        dt_master.Columns["firma_k"],
                                                        dt_master.Columns["prosj_ref"]};

                        DataColumn[] dc2 = new DataColumn[]{dt_bud.Columns["oko_aar"],
                                                        dt_bud.Columns["oko_periode"],
                                                        dt_bud.Columns["bud_objid"],
                                                        dt_bud.Columns["konto"],
                                                        dt_bud.Columns["kostnadssted"],
                                                        dt_bud.Columns["person_k"],
                                                        dt_bud.Columns["firma_k"],
                                                        dt_bud.Columns["prosj_ref"]};

                        DataRelation dl = new DataRelation("BUDSJETT_KOST", dc1, dc2);
                        ds.Relations.Add(dl);

                        // A DataRelation built this way adds a unique constraint on the budget
                        // columns and a foreign key on the cost columns. Turning enforcement off
                        // lets budget keys repeat and lets cost rows exist without a parent, which
                        // GetCostData later fills in.
                        ds.EnforceConstraints = false;
                    }
                    else
                    {
                        DataColumn[] dc1 = new DataColumn[]{dt_master.Columns["aar"],
                                                        dt_master.Columns["periode"],
                                                        dt_master.Columns["objid"]};

                        DataColumn[] dc2 = new DataColumn[]{dt_bud.Columns["oko_aar"],
                                                        dt_bud.Columns["oko_periode"],
                                                        dt_bud.Columns["bud_objid"]};

                        DataRelation dl = new DataRelation("BUDSJETT_KOST", dc1, dc2);
                        ds.Relations.Add(dl);

                        ds.EnforceConstraints = false;
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }
        /// <summary>
        /// Adds aggregate columns over the child rows. Child without a relation name needs the
        /// table to have exactly one child relation, here BUDSJETT_KOST, and the Contains check
        /// stops a second call from adding them again. Example: bsum 10000 with children of pris
        /// 2500 PLAN and 1500 FAKT gives plan_costs 2500, fakt_costs 1500, used_costs 4000 and
        /// rest_costs 6000.
        /// </summary>
        private void AddSummaryColumns(ref DataTable mastertable)
        {
            if (mastertable != null)
            {
                if (!mastertable.Columns.Contains("plan_costs"))
                {
                    mastertable.Columns.Add("plan_costs", typeof(double), "ISNULL(Sum(Child.plan_costs),0)");
                    mastertable.Columns.Add("paal_costs", typeof(double), "ISNULL(Sum(Child.paal_costs),0)");
                    mastertable.Columns.Add("utf_costs", typeof(double), "ISNULL(Sum(Child.utf_costs),0)");
                    mastertable.Columns.Add("fakt_costs", typeof(double), "ISNULL(Sum(Child.fakt_costs),0)");
                    // used_costs adds every child's pris whatever its koststatus. ISNULL turns a
                    // row with no children into 0.
                    mastertable.Columns.Add("used_costs", typeof(double), "ISNULL(Sum(Child.pris),0)");
                    mastertable.Columns.Add("rest_costs", typeof(double), "ISNULL(bsum,0)-ISNULL(used_costs, 0)");
                }
            }
        }

        /// <summary>
        /// Renders a year or period filter value. A whole number after trimming becomes a bare
        /// number, so " 7 " gives 7. Anything else becomes a quoted literal with quotes doubled, so
        /// 7a gives '7a'.
        /// </summary>
        private static string NumberLiteral(string s_value)
        {
            long l_value;
            if (long.TryParse(s_value.Trim(), out l_value))
            {
                return l_value.ToString();
            }
            return "'" + s_value.Replace("'", "''") + "'";
        }

        private string BudgetSQL(string s_sql)
        {
            // Sums bsum for the highest revision per year and period in t245budsjettrevisjon,
            // grouped by object, year, period, revision and the accounting columns, then joins
            // utstyr for codes and names. s_sql is appended right after the join's on clause, so
            // it must be empty or start with and, and it narrows the join. The order by puts equal
            // keys next to each other, which GetCostData's loop relies on.
            return "select k.objid, k.aar, k.periode, k.rev, k.konto, k.kostnadssted, k.firma_k, " +
                             "k.person_k, k.valuta, k.forbrukt, k.prosj_ref, " +
                              s_utssql + "uts.navn uts_navn, uts.kategori uts_kategori, k.bsum from " +
                         "(select kost.objid, kost.aar, kost.periode, kost.rev, " +
                                 "kost.konto, kost.kostnadssted, kost.firma_k, kost.person_k, kost.valuta, " +
                                 "kost.forbrukt, kost.prosj_ref, " +
                                 "sum(" + FDVLib.isyDBC.isyNvl("kost.bsum", "0") + ") bsum from t85budsjett kost " +
                                 "inner join (select t245budsjettrevisjon.aar, " +
                                                    "t245budsjettrevisjon.periode, " +
                                                    "max(t245budsjettrevisjon.rev) rev " +
                                                    "from t245budsjettrevisjon " +
                                                    "group by t245budsjettrevisjon.aar, " +
                                                    "t245budsjettrevisjon.periode) revtab " +
                                 "on kost.aar = revtab.aar and kost.periode = revtab.periode and kost.rev = revtab.rev " +
                                  s_sql +
                                 "group by kost.objid, kost.aar, kost.periode, kost.rev, " +
                                          "kost.konto, kost.kostnadssted, kost.firma_k, kost.person_k, kost.valuta, " +
                                          "kost.forbrukt, kost.prosj_ref " +
                                   ") k, utstyr uts " +
                          "where k.objid = uts.objid " +
                          "order by k.aar, k.periode, k.objid, k.rev, k.konto, k.kostnadssted, k.firma_k, k.person_k";
        }

        /// <summary>
        /// Loads budget rows into t85budsjett using the report filter. The kost. alias is kept,
        /// because BudgetSQL also aliases t85budsjett as kost.
        /// </summary>
        void GetBudget(ref DataSet ds, string s_where, string s_obj)
        {
            string row_error = "OK";
            try
            {
                // må være med aar og periode!!!!!
                // uansett hva s_budperfilter er

                string s_budperfilter = "";

                string s_tmpwhere = s_where;

                // Replace works on the text, so kost.oko_aar becomes kost.aar and kost.oko_periode
                // becomes kost.periode.
                s_tmpwhere = s_tmpwhere.Replace("oko_aar", "aar");
                s_tmpwhere = s_tmpwhere.Replace("oko_periode", "periode");

                // The leading "and" is needed because BudgetSQL appends this text inside the
                // join's on clause.
                if (s_tmpwhere.Length > 0)
                {
                    s_budperfilter = "and " + s_tmpwhere + " ";
                }

                // With a budget object, the object and its descendants are loaded one by one;
                // otherwise all budgets matching the filter are loaded.
                if (s_obj.Length > 0)
                {
                    GetObjectBudget(ref ds, s_budperfilter, s_obj);
                }
                else
                {
                    string s_sql = BudgetSQL(s_budperfilter);

                    row_error = activeconn.GetDataSet(ds, "t85budsjett", s_sql);
                    if (row_error != "OK")
                    {
                        throw new DatabaseException(row_error);
                    }
                }
            }
            catch (DatabaseException dbEx)
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (System.Exception Ex)
            {
                cUserMessage.ShowMessage(Ex.Message);
            }
        }

        /// <summary>
        /// Loads budget rows for one object and then, depth first, for each utstyr row whose
        /// parent_objid is that object. The original filter is passed down, so every level uses the
        /// same year, period and accounting conditions. Each call adds its own ordered block of
        /// rows to t85budsjett.
        /// </summary>
        void GetObjectBudget(ref DataSet ds, string s_sql, string s_budobj)
        {
            string row_error = "OK";
            try
            {
                string s_tmpwhere = "";
                // The object condition is added after any filter, both starting with and, as
                // BudgetSQL's on clause needs.
                if (s_sql.Length > 0)
                {
                    s_tmpwhere = s_sql + " and kost.objid = " + s_budobj + " ";
                }
                else
                {
                    s_tmpwhere = " and kost.objid = " + s_budobj + " ";
                }

                string s_strsql = BudgetSQL(s_tmpwhere);

                row_error = this.activeconn.GetDataSet(ds, "t85budsjett", s_strsql);
                if (row_error != "OK")
                {
                    throw new DatabaseException(row_error);
                }

                // Children are read into a separate DataSet so their rows do not mix into ds.
                DataSet dschild = new DataSet();
                row_error = this.activeconn.GetDataSet(dschild, "utstyr", "select objid from utstyr " +
                                                                           "where parent_objid = " + s_budobj);
                foreach (DataRow dr in dschild.Tables["utstyr"].Rows)
                {
                    GetObjectBudget(ref ds, s_sql, dr["objid"].ToString());
                }
            }
            catch (DatabaseException dbEx)
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (System.Exception Ex)
            {
                cUserMessage.ShowMessage(Ex.Message);
            }
        }

        /// <summary>
        /// Public schema for an empty "kostnader" table with double antall and timer. Unlike the
        /// version CreateDataSet builds, it has no primary key, no expression columns and no
        /// relation.
        /// </summary>
        public DataTable CostTable()
        {
            DataTable dt_bud = new DataTable("kostnader");
            dt_bud.Columns.Add("calltype", typeof(string));
            dt_bud.Columns.Add("nokkel", typeof(string));
            dt_bud.Columns.Add("bud_objid", typeof(int));
            dt_bud.Columns.Add("objectid", typeof(int));
            dt_bud.Columns.Add("status_k", typeof(string));
            dt_bud.Columns.Add("kommer_fra", typeof(string));
            dt_bud.Columns.Add("koststatus", typeof(string));
            dt_bud.Columns.Add("koststatus_t", typeof(string));
            dt_bud.Columns.Add("resobj_type", typeof(string));
            dt_bud.Columns.Add("konto", typeof(string));
            dt_bud.Columns.Add("kostnadssted", typeof(string));
            dt_bud.Columns.Add("person_k", typeof(string));
            dt_bud.Columns.Add("firma_k", typeof(string));
            dt_bud.Columns.Add("res_objectid", typeof(int));
            dt_bud.Columns.Add("dato", typeof(System.DateTime));
            dt_bud.Columns.Add("oko_aar", typeof(int));
            dt_bud.Columns.Add("oko_periode", typeof(int));
            dt_bud.Columns.Add("prosj_ref", typeof(string));
            dt_bud.Columns.Add("restype", typeof(string));
            dt_bud.Columns.Add("kode", typeof(string));
            dt_bud.Columns.Add("antall", typeof(double));
            dt_bud.Columns.Add("timer", typeof(double));
            dt_bud.Columns.Add("lager", typeof(string));
            dt_bud.Columns.Add("pris", typeof(double));
            dt_bud.Columns.Add("valuta_k", typeof(string));
            dt_bud.Columns.Add("merknad", typeof(string));
            dt_bud.Columns.Add("jobbnavn", typeof(string));
            dt_bud.Columns.Add("k1", typeof(string));
            dt_bud.Columns.Add("k2", typeof(string));
            dt_bud.Columns.Add("k3", typeof(string));
            dt_bud.Columns.Add("k4", typeof(string));
            dt_bud.Columns.Add("k5", typeof(string));
            dt_bud.Columns.Add("k6", typeof(string));
            dt_bud.Columns.Add("k7", typeof(string));
            dt_bud.Columns.Add("k8", typeof(string));
            dt_bud.Columns.Add("k9", typeof(string));
            dt_bud.Columns.Add("k10", typeof(string));
            dt_bud.Columns.Add("uts_navn", typeof(string));
            dt_bud.Columns.Add("uts_kategori", typeof(string));
            //copied from reskostnadsoversikt to bestillingsprogram...
            dt_bud.Columns.Add("bestref_k", typeof(string));
            dt_bud.Columns.Add("bestref_indeks", typeof(int));
            dt_bud.Columns.Add("bilag_objectid", typeof(int));
            dt_bud.Columns.Add("bilag_seq", typeof(int));

            return dt_bud;
        }

        /// <summary>
        /// Runs a budget report for one project by making a single prosj_ref parameter. GetCostData
        /// reads ds.Tables["kostnader"] and the relation BUDSJETT_KOST, which CreateDataSet adds,
        /// so datads is expected to have been prepared by it. The resource and status flags and
        /// s_callingobj keep their values from earlier calls on this instance.
        /// </summary>
        public void GetProjectCostData(ref DataSet datads,string s_prosj_ref)
        {
            cObject.PanQuery rowdata = new cObject.PanQuery();
            rowdata.fieldname = "prosj_ref";
            rowdata.fieldvalue = s_prosj_ref;
            
            ArrayList al = new ArrayList();
            al.Add(rowdata);

            this.b_showbudget = true;
            this.a_where = al;
            this.a_sort = new ArrayList();

            GetCostData(ref datads);
        }

        public void GetEquipCostData(ref DataSet datads, string s_objid)
        {
            // Makes the all-costs pass use this object as bud_objid; the objectid parameter then
            // restricts budgets to it and its descendants.
            this.s_callingobj = s_objid;

            cObject.PanQuery rowdata = new cObject.PanQuery();
            rowdata.fieldname = "objectid";
            rowdata.fieldvalue = s_objid;
            
            ArrayList al = new ArrayList();
            al.Add(rowdata);

            this.b_showbudget = true;
            this.a_where = al;
            this.a_sort = new ArrayList();

            GetCostData(ref datads);
        }

        /// <summary>
        /// Applies the show codes and runs GetCostData. The resource code enables P personnel, R
        /// stock resources and D miscellaneous lines. The status code enables A planned, P incurred
        /// and F invoiced. For example, codes PD and AF show personnel and miscellaneous lines,
        /// planned and invoiced. An empty code string leaves the matching flags as they were.
        /// </summary>
        public void GetSelectedCostData(ref DataSet datads,bool b_budget,
                           ArrayList a_w,ArrayList a_s,string s_showrescode,string s_showstatuscode)
        {
            this.b_showbudget = b_budget;
            this.a_where = a_w;
            this.a_sort = a_s;
            // A non-empty code first clears all three resource flags, so only the letters present
            // turn flags back on.
            if (s_showrescode.Length > 0)
            {
                this.b_showpers = false;
                this.b_showres = false;
                this.b_showdiv = false;
                
                if (s_showrescode.IndexOf("P") > -1)
                {
                    this.b_showpers = true;
                }
                if (s_showrescode.IndexOf("R") > -1)
                {
                    this.b_showres = true;
                }
                if (s_showrescode.IndexOf("D") > -1)
                {
                    this.b_showdiv = true;
                }
            }
            // The same clear-then-set rule applies to the status flags; letters other than A, P
            // and F are ignored.
            if (s_showstatuscode.Length > 0)
            {
                this.b_showplanned = false;
                this.b_showincurred = false;
                this.b_showinvoiced = false;
                if (s_showstatuscode.IndexOf("A") > -1)
                {
                    this.b_showplanned = true;
                }
                if (s_showstatuscode.IndexOf("P") > -1)
                {
                    this.b_showincurred = true;
                }
                if (s_showstatuscode.IndexOf("F") > -1)
                {
                    this.b_showinvoiced = true;
                }
            }

            GetCostData(ref datads);
        }
    }
}
