/*
 * Runs the product's database functions and packages against rows that each test inserts. Where a
 * C# class computes the same value, the test compares the SQL result with it. Rows go in through
 * the cDBConn field via DatabaseStandIn.Insert, with keys from NewNumber or NewKey; queries and
 * program calls use the DatabaseHandler field. Calls into code that takes no handler swap this one
 * into ActiveDatabase.DatabaseHandler and put the previous one back in a finally block. Calls into
 * the invoicing and rental classes sit between BehindLicence.Open and the disposal of its result.
 * Queries are narrowed to the inserted keys, so rows that other tests leave behind do not enter
 * the results.
 */
using System;
using System.Linq;
using System.Data;
using CommonLibraries.DatabaseManager;
using JTDBConn;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// FDVDBScripts' database scripts as the install and update jobs (FDVSQL's cJTDBUpdate) read them
    /// through FDVDBScripts.GetTextFile, and the product's own packages and functions that those
    /// scripts make (jt_pkhd/jt_pkbd's jobt_dbpk, ISYHelpFunctions' isy_util, ISYFakt's isy_fakt,
    /// db_functions), on rows that each test makes.
    /// </summary>
    public class FDVSQLScriptsTests
    {
        /// <summary>
        /// Used only by DatabaseStandIn.Insert to put test rows in place.
        /// </summary>
        readonly cDBConn conn;
        /// <summary>
        /// Serves the queries, the program calls that take a handler, and the swaps of
        /// ActiveDatabase.DatabaseHandler.
        /// </summary>
        readonly DatabaseHandler handler;

        public FDVSQLScriptsTests()
        {
            DatabaseStandIn.EnsureStarted();
            conn = new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
        }

        /// <summary>
        /// Runs a query that must return exactly one row and returns that row. The SQL text is the
        /// assertion's message, so a failure shows which query it came from.
        /// </summary>
        DataRow Row(string sql)
        {
            DataTable table = handler.GetDataTable(sql);
            Assert.True(table != null && table.Rows.Count == 1, sql);
            return table.Rows[0];
        }

        /// <summary>A program text (programtekster) in every language, unless it is there.</summary>
        void ProgramText(string code, string text)
        {
            // The insert selects from dual behind a not-exists guard. Calling it again with a code
            // that is already stored inserts nothing, leaves the stored text as it was, and still
            // returns OK.
            int rows = 0;
            handler.NewNonQueryCommand("insert into programtekster (kode, tekst_no, tekst_en, tekst_se, tekst_de, tekst_es, tekst_fr) select '" + code + "', '" + text + "', '" + text + "', '" + text + "', '" + text + "', '" + text + "', '" + text + "' from dual " +
                "where not exists (select 1 from programtekster where kode = '" + code + "')");
            Assert.Equal("OK", handler.ExecuteNonQuerySQL(ref rows));
        }

        [Fact]
        public void DatabaseScriptsAreFoundByName()
        {
            // GetTextFile tells an empty script, returned as "", from an unknown name, returned as
            // null.
            var scripts = new FDVDBScripts.FDVDBScripts();
            Assert.Equal("", scripts.GetTextFile("jt_ddl_drop"));
            Assert.Equal("", scripts.GetTextFile("PelraNo"));
            var setup = new DataSet();
            // The setup script is XML that DataSet.ReadXml can load, and jtparameters is among its
            // tables.
            setup.ReadXml(new System.IO.StringReader(scripts.GetTextFile("isydravoriasetup")));
            Assert.Contains(setup.Tables.Cast<DataTable>(), t => t.TableName == "jtparameters");
            Assert.Null(scripts.GetTextFile("no_such_script"));
        }

        [Fact]
        public void AutoNumberCountsOnlyCodesWhoseDigitsAreANumber()
        {
            // HelpClasses.GetAutoNumber: the next code after the largest whose digits
            // jobt_dbpk.is_number takes; "99A" (to_number would read 99) and a code of another
            // length are left out.
            string prefix = DatabaseStandIn.NewKey("N");
            int id = DatabaseStandIn.NewNumber();
            foreach (string code in new[] { "007", "99A", "12" })
                DatabaseStandIn.Insert(conn, "gis_link", "id", "int", id++, "gis_table", "varchar2", prefix + code);
            // GetAutoNumber is given no handler, so ActiveDatabase points at this one for the
            // call. The previous handler is restored in finally, even when the assertion fails.
            DatabaseHandler active = ActiveDatabase.DatabaseHandler;
            ActiveDatabase.DatabaseHandler = handler;
            try
            {
                // Trace: of prefix+007, prefix+99A and prefix+12, only 007 counts, so the next
                // code is 7 + 1 = 8, written with three digits as 008.
                Assert.Equal(prefix + "008", FDVLib.HelpClasses.GetAutoNumber("gis_link", "gis_table", "3", prefix, ""));
            }
            finally
            {
                ActiveDatabase.DatabaseHandler = active;
            }
        }

        [Fact]
        public void EquipmentCodeAreaObjectAndPeriod()
        {
            // The cost and hour reports' jobt_dbpk.finnomradeobject (the level-1 parent in the EBA
            // code plan), the relation lists' finnutstyrkode, and finnokoperiode (the month while
            // jtparameters holds no OKOPeriodType).
            int area = DatabaseStandIn.NewNumber();
            string code = DatabaseStandIn.NewKey("U");
            // Three levels of equipment are linked by parent_objid: area at level 1, its child
            // area + 1 at level 2, and the grandchild area + 2 at level 3.
            DatabaseStandIn.Insert(conn, "utstyr", "objid", "int", area, "nivaa", "int", 1, "utstyr_k", "varchar2", code);
            DatabaseStandIn.Insert(conn, "utstyr", "objid", "int", area + 1, "nivaa", "int", 2, "parent_objid", "int", area, "utstyr_k", "varchar2", code + ".1");
            DatabaseStandIn.Insert(conn, "utstyr", "objid", "int", area + 2, "nivaa", "int", 3, "parent_objid", "int", area + 1, "utstyr_k", "varchar2", code + ".1.2");
            // finnomradeobject gives area both for the level-3 row and for area itself, so a
            // level-1 row is its own area object.
            DataRow row = Row("select jobt_dbpk.finnomradeobject(" + (area + 2) + ", 'EBA', 5) omr, jobt_dbpk.finnomradeobject(" + area + ", 'EBA', 5) omr_selv, " +
                "jobt_dbpk.finnutstyrkode(" + (area + 2) + ") || ' {' || " + (area + 2) + " || '}' uts_kode, " +
                "jobt_dbpk.finnokoperiode(to_date('10.05.2024', 'dd.mm.yyyy')) periode from dual");
            // Within the given day's month, finnokoperiode answers 5, the month's number.
            Assert.Equal(area, Convert.ToInt32(row["omr"]));
            Assert.Equal(area, Convert.ToInt32(row["omr_selv"]));
            // uts_kode is the equipment code followed by the id in braces, for example code.1.2
            // {area + 2}.
            Assert.Equal(code + ".1.2 {" + (area + 2) + "}", row["uts_kode"]);
            Assert.Equal(5, Convert.ToInt32(row["periode"]));
        }

        [Fact]
        public void ConditionLimitsAreCheckedBelowAndAbove()
        {
            // Stored query 825's condition: readings past their lower ('N') or upper ('O') limit
            // (the limit itself not, while CondLimitTypeIncludeLike is N).
            int id = DatabaseStandIn.NewNumber();
            // Four rows: 4.5 under the lower limit 5, 10.0 exactly on the upper limit 10, 12.0
            // over the upper limit with no lower limit, and a row with a lower limit but no
            // reading.
            DatabaseStandIn.Insert(conn, "t160tilstander", "objectid", "int", id, "siste_verdi", "double", 4.5, "nedre_verdi", "double", 5.0, "ovre_verdi", "double", 10.0);
            DatabaseStandIn.Insert(conn, "t160tilstander", "objectid", "int", id + 1, "siste_verdi", "double", 10.0, "nedre_verdi", "double", 5.0, "ovre_verdi", "double", 10.0);
            DatabaseStandIn.Insert(conn, "t160tilstander", "objectid", "int", id + 2, "siste_verdi", "double", 12.0, "ovre_verdi", "double", 10.0);
            DatabaseStandIn.Insert(conn, "t160tilstander", "objectid", "int", id + 3, "nedre_verdi", "double", 5.0);
            // A row is kept when either the lower check ('N') or the upper check ('O') returns 1.
            // The objectid range keeps other rows of the table out.
            DataTable table = handler.GetDataTable("select objectid from t160tilstander where (jobt_dbpk.checkcondlimit(siste_verdi, nedre_verdi, 'N') = 1 or jobt_dbpk.checkcondlimit(siste_verdi, ovre_verdi, 'O') = 1) " +
                "and objectid between " + id + " and " + (id + 3) + " order by objectid");
            // Only id (4.5 < 5) and id + 2 (12 > 10) remain. The reading equal to its limit and
            // the row without a reading are not flagged.
            Assert.Equal(new[] { id, id + 2 }, table.Rows.Cast<DataRow>().Select(r => Convert.ToInt32(r["objectid"])).ToArray());
        }

        [Fact]
        public void DocumentAccessListLetsTheUserOrDepartmentRead()
        {
            // The document lists' jobt_dbpk.dok_priv_les: open without access rows, else only to a
            // user or department given a right other than "Ingen".
            int doc = DatabaseStandIn.NewNumber();
            // Access rows carry the document id in objectid. doc has no rows, doc + 1 grants Les
            // to another user, doc + 2 grants Les to department DRIFT, and doc + 3 gives user OLA
            // the right Ingen.
            DatabaseStandIn.Insert(conn, "t268dok_tilgang", "objectid", "int", doc + 1, "tilgangsnivaa", "varchar2", "Bruker", "kode", "varchar2", "ANNEN", "rettighet", "varchar2", "Les");
            DatabaseStandIn.Insert(conn, "t268dok_tilgang", "objectid", "int", doc + 2, "tilgangsnivaa", "varchar2", "Avdeling", "kode", "varchar2", "DRIFT", "rettighet", "varchar2", "Les");
            DatabaseStandIn.Insert(conn, "t268dok_tilgang", "objectid", "int", doc + 3, "tilgangsnivaa", "varchar2", "Bruker", "kode", "varchar2", "OLA", "rettighet", "varchar2", "Ingen");
            DataRow row = Row("select jobt_dbpk.dok_priv_les(" + doc + ", 'DRIFT', 'ola') fri, jobt_dbpk.dok_priv_les(" + (doc + 1) + ", 'DRIFT', 'ola') annen, " +
                "jobt_dbpk.dok_priv_les(" + (doc + 2) + ", 'DRIFT', 'ola') avdeling, jobt_dbpk.dok_priv_les(" + (doc + 3) + ", 'DRIFT', 'ola') ingen from dual");
            // Asked for user ola in department DRIFT, the function gives 1 for the document
            // without rows and for the department grant. It gives 0 where the grant names someone
            // else or is Ingen.
            Assert.Equal(new[] { 1, 0, 1, 0 }, new[] { "fri", "annen", "avdeling", "ingen" }.Select(c => Convert.ToInt32(row[c])).ToArray());
        }

        [Fact]
        public void WorkOrderListNamesWhatControlsEachJobAsTheProgramDoes()
        {
            // The work-order lists' dsp_styringstype (cJobPlanRow.JobPlanViewFields through
            // isy_util.styring_navn) is the text that cFunctions.WorkOrderControlType gives the same
            // row: a planned calendar job "<CALENDAR> - 3 <MONTHS>", an ordered one-time work order
            // (its t24jobb_historikk row) ONETIMEJOBBEST.
            ProgramText("CALENDAR", "Kalender");
            ProgramText("MONTHS", "måneder");
            ProgramText("ONETIMEJOBBEST", "Bestilt enkeltjobb");
            int js = DatabaseStandIn.NewNumber();
            // The specification is controlled by calendar (styringstype 1) every 3 MND, and the
            // planned t100jobbplan row repeats those fields.
            DatabaseStandIn.Insert(conn, "t29jobb_spesifikasjon", "objectid", "int", js, "jobbspes_k", "varchar2", "SERV", "styringstype", "varchar2", "1", "tidant_forf", "int", 3, "hvatid_forf", "varchar2", "MND");
            DatabaseStandIn.Insert(conn, "t100jobbplan", "objectid", "int", js + 1, "js_objectid", "int", js, "jobbspes_k", "varchar2", "SERV", "status_k", "varchar2", "P",
                "styringstype", "varchar2", "1", "tidant_forf", "int", 3, "hvatid_forf", "varchar2", "MND", "forfdato", "date", new DateTime(2027, 1, 15));
            DatabaseStandIn.Insert(conn, "t24jobb_historikk", "objectid", "int", js + 2, "jobbspes_k", "varchar2", "++", "bestilling", "varchar2", "B", "status_k", "varchar2", "I");
            DatabaseStandIn.Insert(conn, "t100jobbplan", "objectid", "int", js + 2, "js_objectid", "int", js, "jobbspes_k", "varchar2", "++", "status_k", "varchar2", "I", "forfdato", "date", new DateTime(2027, 2, 1));
            // The view's field list gets a filter on this specification and is sorted by forfdato.
            // The calendar row therefore comes first and the one-time order second.
            DataTable list = handler.GetDataTable(FDVSQL.cJobPlanRow.JobPlanViewFields + " where jp.js_objectid = " + js + " order by jp.forfdato");
            Assert.Equal(2, list.Rows.Count);
            DatabaseHandler active = ActiveDatabase.DatabaseHandler;
            // WorkOrderControlType and GetUserMessage run with this handler in ActiveDatabase; the
            // previous handler is restored in finally.
            ActiveDatabase.DatabaseHandler = handler;
            try
            {
                // For each row, the program's WorkOrderControlType on the row's own fields must
                // equal the view's dsp_styringstype, so the SQL naming and the C# naming have to
                // agree.
                Assert.Equal(list.Rows.Cast<DataRow>().Select(r => FDVLib.cFunctions.WorkOrderControlType(handler, r["status_k"].ToString(), r["jobbspes_k"].ToString(), r["styringstype"].ToString(),
                    r["tidant_forf"].ToString(), r["hvatid_forf"].ToString(), r["omstendig_k1"].ToString(), r["objectid"].ToString())).ToArray(),
                    list.Rows.Cast<DataRow>().Select(r => r["dsp_styringstype"].ToString()).ToArray());
                // The calendar row reads the CALENDAR text, then " - 3 " from tidant_forf, then
                // the MONTHS text for MND.
                Assert.Equal(FDVLib.cJTApplicationText.GetUserMessage("CALENDAR") + " - 3 " + FDVLib.cJTApplicationText.GetUserMessage("MONTHS"), list.Rows[0]["dsp_styringstype"]);
                Assert.Equal(FDVLib.cJTApplicationText.GetUserMessage("ONETIMEJOBBEST"), list.Rows[1]["dsp_styringstype"]);
            }
            finally
            {
                ActiveDatabase.DatabaseHandler = active;
            }
        }

        [Fact]
        public void InvoiceRunStopsAtWhatTheContractLacks()
        {
            // Fakturering.Generate asks isy_fakt.CheckValidLeaseData first: a contract without its
            // status and invoice type is not invoiceable (NOTINVOICEABLE2), with the fields that
            // Fakturering.CheckValidLeaseData names for the same contract.
            ProgramText("NOTINVOICEABLE2", "Kontrakten kan ikke faktureres: #1");
            int lease = DatabaseStandIn.NewNumber();
            // The contract has a type, a frequency and a rent start, but no status or invoice
            // type.
            DatabaseStandIn.Insert(conn, "lealease", "lealease_id", "int", lease, "lea_type", "varchar2", "HUS", "leafreq_type", "varchar2", "M1", "rent_start_date", "date", new DateTime(2026, 1, 1));
            // (Behind the log-on: the classes' statics read the parameters of the start.)
            var start = BehindLicence.Open("FENRIVIO");
            try
            {
                bool suppress, generated;
                double amount;
                System.Collections.Generic.List<Invoicing.InvoiceKeyData> keys;
                // Generate reports through its returned message and out values. generated stays
                // false because the contract check stops the run.
                string message = new Invoicing.Fakturering(false).Generate(out suppress, lease, 2026, 1, true, "P", true, out generated, out amount, out keys);
                Assert.False(generated);
                // The expected message fills NOTINVOICEABLE2 with the fields that the C#
                // CheckValidLeaseData names for the stored contract row. The package's check and
                // the class's check must therefore name the same fields.
                Assert.Equal(FDVLib.cJTApplicationText.GetUserMessage("NOTINVOICEABLE2", Invoicing.Fakturering.CheckValidLeaseData(Row("select * from lealease where lealease_id = " + lease))), message);
                // The invoice type is among the fields reported as missing.
                Assert.Contains("Fakturatype er ikke satt", message);
            }
            finally
            {
                start.Dispose();
            }
        }

        [Fact]
        public void InvoicePostedThroughTheDatabasePackageMovesToTheLog()
        {
            // With the database package (DBFakturering), Fakturering.Invoice calls isy_fakt.Invoice:
            // the invoice and its line move from the basis to the log under the batch, the
            // accounting period 0 as none.
            int invoice = DatabaseStandIn.NewNumber();
            // One invoice in the basis has a single line of 1200, and its contract id equals its
            // own id.
            DatabaseStandIn.Insert(conn, "leaout", "leaout_id", "int", invoice, "lealease_id", "int", invoice, "ecorep_id", "int", 7, "total_amount", "double", 1200.0, "date_due", "date", new DateTime(2026, 2, 1));
            DatabaseStandIn.Insert(conn, "leaoutdet", "leaoutdet_id", "int", invoice, "leaout_id", "int", invoice, "lealease_id", "int", invoice, "det_amount", "double", 1200.0);
            // (Behind the log-on: the classes' statics read the parameters of the start.)
            var start = BehindLicence.Open("FENRIVIO");
            try
            {
                // The invoice id is passed as both of the first two arguments, with batch B plus
                // the id, year 2026 and period 0.
                new Invoicing.Fakturering(true).Invoice(invoice, invoice, "B" + invoice, 2026, 0);
            }
            finally
            {
                start.Dispose();
            }
            // igjen adds up the rows left in leaout and leaoutdet for the invoice. 0 means both
            // rows were moved to the log rather than copied.
            DataRow log = Row("select l.batch_ident, l.accounting_year, l.accounting_period, l.total_amount, (select sum(det_amount) from lealogdet where leaout_id = l.leaout_id) det, (select count(*) from leaout where leaout_id = l.leaout_id) + (select count(*) from leaoutdet where leaout_id = l.leaout_id) igjen from lealog l where l.leaout_id = " + invoice);
            Assert.Equal("B" + invoice, log["batch_ident"]);
            Assert.Equal(2026, Convert.ToInt32(log["accounting_year"]));
            // Period 0 is stored as null.
            Assert.Equal(DBNull.Value, log["accounting_period"]);
            Assert.Equal(new[] { 1200.0, 1200.0, 0 }, new[] { Convert.ToDouble(log["total_amount"]), Convert.ToDouble(log["det"]), Convert.ToDouble(log["igjen"]) });
        }

        [Fact]
        public void ContractShowsItsPayersPartiesLastInvoicedPeriodAndYearlyRent()
        {
            // The contract's field list (LeieKontrakt.LeaLeaseFeltliste): isy_util's payers and
            // parties, get_last_invoiced_period (the latest posted period, a credit not counted) and
            // sum_rent_contract (the running objects' yearly rent: 100 x 10 m2 + 700; an ended one
            // not counted); its object list (LeaseProSQL): leacodes_util's rent of a quarter (M3)
            // and the account of the object's cost type with its name.
            int lease = DatabaseStandIn.NewNumber();
            string name = DatabaseStandIn.NewKey("Leier ");
            string account = DatabaseStandIn.NewKey("K");
            // Frequency M3 splits the yearly rent into quarters: an object's period rent is its
            // yearly rent divided by 4.
            DatabaseStandIn.Insert(conn, "lealease", "lealease_id", "int", lease, "leafreq_type", "varchar2", "M3");
            DatabaseStandIn.Insert(conn, "leaaddtype", "leaadd_id", "int", lease, "ecoact_code", "varchar2", account);
            DatabaseStandIn.Insert(conn, "ecoact", "ecoact_code", "varchar2", account, "description", "varchar2", "Husleie");
            DatabaseStandIn.Insert(conn, "ecorep", "ecorep_id", "int", lease, "name", "varchar2", name + "B");
            DatabaseStandIn.Insert(conn, "ecorep", "ecorep_id", "int", lease + 1, "name", "varchar2", name + "A");
            // pay_flag -1 marks a payer and contract_flag -1 a party: B is both, A only a party.
            DatabaseStandIn.Insert(conn, "leaserep", "leaserep_id", "int", lease, "lealease_id", "int", lease, "ecorep_id", "int", lease, "pay_flag", "int", -1, "contract_flag", "int", -1);
            DatabaseStandIn.Insert(conn, "leaserep", "leaserep_id", "int", lease + 1, "lealease_id", "int", lease, "ecorep_id", "int", lease + 1, "pay_flag", "int", 0, "contract_flag", "int", -1);
            // The first object's rent is cost_sq times area, 100 x 10 = 1000. Its cost_year of 5
            // is not added, since the total is 1700 and not 1705.
            DatabaseStandIn.Insert(conn, "leasepro", "leasepro_id", "int", lease, "lealease_id", "int", lease, "cost_sq", "double", 100.0, "area", "double", 10.0, "cost_year", "double", 5.0, "leaadd_id", "int", lease);
            DatabaseStandIn.Insert(conn, "leasepro", "leasepro_id", "int", lease + 1, "lealease_id", "int", lease, "cost_year", "double", 700.0);
            // date_to set to yesterday ends this object whatever day the test runs, so its 999
            // stays out of the yearly rent.
            DatabaseStandIn.Insert(conn, "leasepro", "leasepro_id", "int", lease + 2, "lealease_id", "int", lease, "cost_year", "double", 999.0, "date_to", "date", DateTime.Today.AddDays(-1));
            DatabaseStandIn.Insert(conn, "lealog", "leaout_id", "int", lease, "lealease_id", "int", lease, "year", "int", 2026, "period_text", "varchar2", "Januar", "inv_period_to", "date", new DateTime(2026, 1, 31));
            DatabaseStandIn.Insert(conn, "lealog", "leaout_id", "int", lease + 1, "lealease_id", "int", lease, "year", "int", 2026, "period_text", "varchar2", "Februar", "inv_period_to", "date", new DateTime(2026, 2, 28));
            // Three posted periods; the credited Mars is skipped, so the last invoiced period is
            // 2026 Februar.
            DatabaseStandIn.Insert(conn, "lealog", "leaout_id", "int", lease + 2, "lealease_id", "int", lease, "year", "int", 2026, "period_text", "varchar2", "Mars", "inv_period_to", "date", new DateTime(2026, 3, 31), "credit_flag", "int", -1);
            // (Behind the log-on: the classes' statics read the parameters of the start.)
            var start = BehindLicence.Open("FENRIVIO");
            DataRow row, obj;
            try
            {
                // The rows are fetched while the start is open. The assertions come after it is
                // disposed, since they only read DataRows that are already fetched.
                row = Row("select " + FDVSQL.Objektklasser.LeieKontrakt.LeaLeaseFeltliste + " from lealease where lealease_id = " + lease);
                // LeaseProSQL carries a {lealease_id} placeholder that is replaced with the
                // contract id. Single picks the first object's row.
                obj = handler.GetDataTable(FDVSQL.Objektklasser.LeieKontrakt.LeaseProSQL.Replace("{lealease_id}", lease.ToString())).Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["leasepro_id"]) == lease);
            }
            finally
            {
                start.Dispose();
            }
            Assert.Equal(name + "B", row["betalere"]);
            // A is listed before B, although B's rows were inserted first with the lower ids.
            Assert.Equal(name + "A, " + name + "B", row["kontraktsparter"]);
            Assert.Equal("2026 Februar", row["last_invoiced_period"]);
            Assert.Equal(1700.0, Convert.ToDouble(row["yearly_rent"]));
            // 250 is the first object's 1000 per year spread over the four quarters of M3.
            Assert.Equal(250.0, Convert.ToDouble(obj["cost_period"]));
            Assert.Equal(account + " - Husleie", obj["ecoact_name"]);
        }

        [Fact]
        public void InvoiceListMarksPeriodisedInvoicesAndThoseGivenByHand()
        {
            // The invoice list (InvoiceDatabaseHandler.FetchInvoices) through the *_has_accrual
            // functions: an invoice with a line to be periodised (periodrule J) is Periodisert, one
            // whose line's periodisation was given by hand (periods_number) Periodisering overstyrt;
            // in the basis (leaoutdet) and posted (lealogdet).
            int invoice = DatabaseStandIn.NewNumber();
            // Three basis invoices, invoice to invoice + 2, under one contract, each with one line
            // below.
            for (int i = 0; i < 3; i++)
                DatabaseStandIn.Insert(conn, "leaout", "leaout_id", "int", invoice + i, "lealease_id", "int", invoice);
            DatabaseStandIn.Insert(conn, "leaoutdet", "leaoutdet_id", "int", invoice, "leaout_id", "int", invoice, "periodrule", "varchar2", "J");
            DatabaseStandIn.Insert(conn, "leaoutdet", "leaoutdet_id", "int", invoice + 1, "leaout_id", "int", invoice + 1, "periodrule", "varchar2", "I", "periods_number", "int", 4);
            DatabaseStandIn.Insert(conn, "leaoutdet", "leaoutdet_id", "int", invoice + 2, "leaout_id", "int", invoice + 2, "periodrule", "varchar2", "N");
            DatabaseStandIn.Insert(conn, "lealog", "leaout_id", "int", invoice + 3, "lealease_id", "int", invoice);
            // The posted invoice, invoice + 3, has a J line with periods_start set. It counts as
            // both periodised and overridden.
            DatabaseStandIn.Insert(conn, "lealogdet", "leaoutdet_id", "int", invoice + 3, "leaout_id", "int", invoice + 3, "periodrule", "varchar2", "J", "periods_start", "date", new DateTime(2026, 1, 1));
            // (Behind the log-on: the classes' statics read the parameters of the start.)
            var start = BehindLicence.Open("FENRIVIO");
            try
            {
                var list = new RentalModule.Database.InvoiceDatabaseHandler();
                // The fourth argument is false here and true for the posted call, matching the
                // tables the rows were inserted into. Sorting by InvoiceID lines the results up
                // with invoice, invoice + 1 and invoice + 2.
                var basis = list.FetchInvoices(null, new System.Collections.Generic.List<int> { invoice, invoice + 1, invoice + 2 }, null, false, true).OrderBy(i => i.InvoiceID);
                Assert.Equal(new[] { "1/0", "0/1", "0/0" }, basis.Select(i => i.HasAccrual + "/" + i.HasAccrualOverride).ToArray());
                var posted = list.FetchInvoices(null, new System.Collections.Generic.List<int> { invoice + 3 }, null, true, true);
                Assert.Equal(new[] { "1/1" }, posted.Select(i => i.HasAccrual + "/" + i.HasAccrualOverride).ToArray());
            }
            finally
            {
                start.Dispose();
            }
        }

        [Fact]
        public void PropertyCardSumsItsBuildingsFloorsAndRooms()
        {
            // Eiendom's card (acc_* beside the property's own areas): building 1 without its own
            // areas counts its floors (floor 1 without its own: its rooms); building 2 its own;
            // a deleted building nothing.
            string pro = DatabaseStandIn.NewKey("P"), b1 = DatabaseStandIn.NewKey("B"), b2 = DatabaseStandIn.NewKey("B"), b3 = DatabaseStandIn.NewKey("B");
            DatabaseStandIn.Insert(conn, "pro", "pro_code", "varchar2", pro);
            // Building 1 has only bya of its own, so its other areas come from its floors.
            DatabaseStandIn.Insert(conn, "probld", "probld_code", "varchar2", b1, "pro_code", "varchar2", pro, "bya", "double", 100.0);
            DatabaseStandIn.Insert(conn, "probld", "probld_code", "varchar2", b2, "pro_code", "varchar2", pro, "bta", "double", 500.0, "nta", "double", 400.0, "bya", "double", 60.0, "p_rom", "double", 300.0, "s_rom", "double", 50.0);
            // Building 3 is flagged as deleted; its 999 values must not appear in any total.
            DatabaseStandIn.Insert(conn, "probld", "probld_code", "varchar2", b3, "pro_code", "varchar2", pro, "bta", "double", 999.0, "bya", "double", 999.0, "delete_flag", "int", 1);
            // Floor 1 has no areas of its own and takes them from rooms 101 and 102; floor 2 has
            // its own areas.
            DatabaseStandIn.Insert(conn, "probldfloor", "probld_code", "varchar2", b1, "probldfloor_code", "varchar2", "1");
            DatabaseStandIn.Insert(conn, "probldfloor", "probld_code", "varchar2", b1, "probldfloor_code", "varchar2", "2", "bta", "double", 200.0, "nta", "double", 150.0, "p_rom", "double", 120.0, "s_rom", "double", 10.0);
            DatabaseStandIn.Insert(conn, "probldrom", "probld_code", "varchar2", b1, "probldrom_code", "varchar2", "101", "probldfloor_code", "varchar2", "1", "bta", "double", 50.5, "nta", "double", 40.0);
            DatabaseStandIn.Insert(conn, "probldrom", "probld_code", "varchar2", b1, "probldrom_code", "varchar2", "102", "probldfloor_code", "varchar2", "1", "bta", "double", 30.0, "nta", "double", 25.0);

            // Trace: bta = 50.5 + 30 (floor 1's rooms) + 200 (floor 2) + 500 (building 2) = 780.5,
            // and nta = 40 + 25 + 150 + 400 = 615. bya = 100 + 60 = 160, p_rom = 120 + 300 = 420
            // and s_rom = 10 + 50 = 60. ka = 780.5 - 615 = 165.5 and bra = 420 + 60 = 480.
            DataRow row = Row("select pro.*, bta - nta as ka, p_rom + s_rom as bra, get_acc_bta_for_property(pro_code) as acc_bta, get_acc_nta_for_property(pro_code) as acc_nta, get_acc_bya_for_property(pro_code) as acc_bya, get_acc_p_rom_for_property(pro_code) as acc_p_rom, get_acc_s_rom_for_property(pro_code) as acc_s_rom, get_acc_ka_for_property(pro_code) as acc_ka, get_acc_bra_for_property(pro_code) as acc_bra " +
                "from pro where pro_code = '" + pro + "'");
            Assert.Equal(new[] { 780.5, 615.0, 160.0, 420.0, 60.0, 165.5, 480.0 },
                new[] { "acc_bta", "acc_nta", "acc_bya", "acc_p_rom", "acc_s_rom", "acc_ka", "acc_bra" }.Select(c => Convert.ToDouble(row[c])).ToArray());
            // For floor 1 alone: bta is 50.5 + 30 = 80.5 and nta is 40 + 25 = 65, so ka is 15.5.
            DataRow floor = Row("select get_acc_bta_for_floor(probld_code, probldfloor_code) as acc_bta, get_acc_ka_for_floor(probld_code, probldfloor_code) as acc_ka from probldfloor where probld_code = '" + b1 + "' and probldfloor_code = '1'");
            Assert.Equal(80.5, Convert.ToDouble(floor["acc_bta"]));
            Assert.Equal(15.5, Convert.ToDouble(floor["acc_ka"]));
        }

        [Fact]
        public void ContractPropertyComesThroughItsBuildingOrLand()
        {
            // The rental lists' get_property_for_contract: the property of the contract's objects.
            string pro = DatabaseStandIn.NewKey("P"), bld = DatabaseStandIn.NewKey("B"), land = DatabaseStandIn.NewKey("L");
            int lease = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(conn, "probld", "probld_code", "varchar2", bld, "pro_code", "varchar2", pro);
            // The land belongs to a different property, pro plus X, so the two answers cannot be
            // mixed up.
            DatabaseStandIn.Insert(conn, "proland", "proland_code", "varchar2", land, "pro_code", "varchar2", pro + "X");
            DatabaseStandIn.Insert(conn, "leasepro", "leasepro_id", "int", lease, "lealease_id", "int", lease, "probld_code", "varchar2", bld);
            DatabaseStandIn.Insert(conn, "leasepro", "leasepro_id", "int", lease + 1, "lealease_id", "int", lease + 1, "proland_code", "varchar2", land);
            // lease + 2 has no leasepro row, so its property comes back null.
            DataRow row = Row("select get_property_for_contract(" + lease + ") bygg, get_property_for_contract(" + (lease + 1) + ") grunn, get_property_for_contract(" + (lease + 2) + ") ingen from dual");
            Assert.Equal(pro, row["bygg"]);
            Assert.Equal(pro + "X", row["grunn"]);
            Assert.Equal(DBNull.Value, row["ingen"]);
        }

        [Fact]
        public void LeaseObjectAreaAndCommonAreaShareOfARoom()
        {
            // The rental invoicing's InvoiceCalculations through leacodes_util: a room's own bta, and
            // the common rooms' share of the floor (20 over 200 rentable) and of the building (10
            // over 200); a common room itself carries none.
            string bld = DatabaseStandIn.NewKey("B");
            DatabaseStandIn.Insert(conn, "probld", "probld_code", "varchar2", bld);
            // Floor 1 holds the rentable rooms 101 (RENTA) and 102 (no type), each with nta 100,
            // and the common room 103 (CFLR, nta 20). Floor 2 holds 201 (CBLD, nta 10).
            foreach (var room in new[] { new object[] { "101", "1", "RENTA", 120.0, 100.0 }, new object[] { "102", "1", DBNull.Value, 110.0, 100.0 },
                new object[] { "103", "1", "CFLR", 25.0, 20.0 }, new object[] { "201", "2", "CBLD", 12.0, 10.0 } })
                DatabaseStandIn.Insert(conn, "probldrom", "probld_code", "varchar2", bld, "probldrom_code", "varchar2", room[0], "probldfloor_code", "varchar2", room[1],
                    "astareatype_code", "varchar2", room[2], "bta", "double", room[3], "nta", "double", room[4]);
            // An in-memory leasepro table with only the location columns. It is never written to
            // the database, and the codes it does not use are empty strings.
            var lease = new DataTable("leasepro");
            foreach (string column in new[] { "pro_code", "probld_code", "probldfloor_code", "probldflat_code", "probldzone_code", "probldrom_code", "proland_code", "proground_code" })
                lease.Columns.Add(column, typeof(string));
            DataRow row = lease.Rows.Add("", bld, "1", "", "", "101", "", "");
            DataRow common = lease.Rows.Add("", bld, "1", "", "", "103", "", "");
            DatabaseHandler active = ActiveDatabase.DatabaseHandler;
            // The InvoiceCalculations calls take no handler, so ActiveDatabase points at this one
            // and the previous handler is restored in finally.
            ActiveDatabase.DatabaseHandler = handler;
            try
            {
                // The lease object's area is room 101's bta, 120, not its nta.
                Assert.Equal(120.0, FDVLib.InvoiceCalculations.FindLeaseProArea(row));
                // Trace: the floor share 20 / 200 = 10 percent plus the building share 10 / 200 =
                // 5 percent gives 15, compared to six decimals.
                Assert.Equal(15.0, FDVLib.InvoiceCalculations.EstimateCommonAreaPercentage(row), 6);
                // Room 103 is itself a common room and carries no share.
                Assert.Equal(0.0, FDVLib.InvoiceCalculations.EstimateCommonAreaPercentage(common));
            }
            finally
            {
                ActiveDatabase.DatabaseHandler = active;
            }
        }
    }
}
