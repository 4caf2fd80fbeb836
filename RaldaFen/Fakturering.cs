using System;
using System.Collections;
using System.Data;
using System.ComponentModel;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using System.Linq;
using System.Collections.Generic;

namespace RaldaFen
{
    /// <summary>
    /// Each instance carries the state of one run. The static entry points UpdateOneContract,
    /// UpdateYearPriceOneContract's period loop and TransferToLog create a fresh instance per
    /// contract, period or basis, so fields such as the season limits, which no method resets,
    /// start empty.
    /// </summary>
    public class Fakturering
    {
  #region Constructors
        public const String UseMonthlyForeCast = "N";

        /// <summary>
        /// Set only by the parameterless constructor; an object made with the Boolean constructor
        /// keeps false. When true, real generation skips a period already in the log, and the log
        /// check no longer filters on the payer.
        /// </summary>
        private Boolean doNotGenerateInvoiceForPeriodsInLog;
        private Boolean b_wholeyear = true;
        /// <summary>
        /// Holds the month passed as period to GenerateFromCode; for period type P, SetInvoiceDates
        /// replaces it with the first month of that period. CheckRegulation compares it with
        /// sch_cpi_month, and SetInvoiceDataRow stores it as gen_month on the header.
        /// </summary>
        private int invoicemonth;
        /// <summary>
        /// Month or period number to invoice, read by SetInvoiceDates: with period type M it is a
        /// month, with P it is a period number within the year.
        /// </summary>
        private int periodtobeinvoiced;
        /// <summary>
        /// Invoice year used for period dates, pay dates and season dates, and in every year filter
        /// on the log, basis and forecast queries.
        /// </summary>
        private int invoiceyear;
        /// <summary>
        /// Contract being processed. Most SQL in the instance methods is built from it, so it must
        /// be set before any of them run; GenerateFromCode, EnkeltFakturaFromCode and CheckContract
        /// set it first.
        /// </summary>
        private int v_lealease_id;
        /// <summary>
        /// Period number within the year, derived from the first month by InvoicePeriod. Together
        /// with invoiceyear it identifies the basis and log rows of a period, so a mismatch here
        /// would make the already-invoiced checks look at the wrong rows.
        /// </summary>
        private int i_periodno;
        /// <summary>
        /// 0 when the rent window covers the whole invoice period and -1 when it covers only part
        /// of it; SetInvoiceDataRow stores -1 as partly_invoiced and anything else as null.
        /// </summary>
        private int i_partly;
        /// <summary>
        /// First and last day of the invoice period, set by SetInvoiceDates. Detail proration, the
        /// already-invoiced checks and the header's inv_period columns all read them.
        /// </summary>
        private DateTime v_date_from;
        private DateTime v_date_to;
        /// <summary>
        /// Invoice period narrowed to the contract's rent start, rent end and, in one customer
        /// setup, expiration date. SetDatesForContractDetail clamps every detail row to this window
        /// before it is priced.
        /// </summary>
        private DateTime d_rent_start_date;
        private DateTime d_rent_end_date;
        private DateTime d_expired_date;
        /// <summary>
        /// True for a contract whose seasoncontract flag is -1 and that has at least one season
        /// date on its details; set by SetSeasonData and read when clamping detail dates.
        /// </summary>
        private Boolean b_season;
        /// <summary>
        /// Contract-wide season limits as boxed DateTime values, null until a detail row supplies a
        /// date. Kept as Object so that null can mean no limit at all.
        /// </summary>
        private Object dt_min_season_from;
        private Object dt_max_season_to;
        /// <summary>
        /// Months per invoice period from MonthsInPeriod: 1, 2, 3, 4, 6 or 12, -1 for weekly and 0
        /// for an unknown frequency. It drives period dates, period numbers, proration and the
        /// rescaling of earlier invoices.
        /// </summary>
        private Int32 months_in_period;
        /// <summary>
        /// Payer's percentage share of the contract, 100 when not set. Set per header by
        /// SetInvoiceDataRow or InsertNewExtraInvoice, and every detail amount computed afterwards
        /// is scaled by it, so the header must be set up before pricing.
        /// </summary>
        private Double lserep_pct;
        /// <summary>
        /// Due date written to the header and each detail line. In one-off runs it is overwritten
        /// per item from fakturadato and then reused as the current grouping date while lines are
        /// assigned to headers.
        /// </summary>
        private DateTime f_date_due;
        /// <summary>
        /// Detail validation messages gathered during one Generate call. Reset at its start and
        /// appended by SaveInvoice to explain why no lines were produced.
        /// </summary>
        private String errormessage = "";
        /// <summary>
        /// Frequency code set from outside through FreqType; only the database-package path reads
        /// it, to turn a period number into a month.
        /// </summary>
        private String freqtype = "";
        /// <summary>
        /// Working data set whose leaout and leaoutdet tables are the same objects as dtleaout and
        /// dtleaoutdet. CreateDataSet replaces it, and SaveDataSet and SavePrognoseDataSet clear it
        /// after writing.
        /// </summary>
        private DataSet ds_lea;
        private DataTable dt_lealease;
        private DataTable dt_leasepro;
        private DataTable dt_leaseadd;
        private DataTable dt_leasesub;
        /// <summary>
        /// Header table of ds_lea. In a regular run it holds the one header of the current payer
        /// and period after SetInvoiceDataRow, either loaded or new; one-off runs add one header
        /// per due-date group.
        /// </summary>
        private DataTable dtleaout;
        /// <summary>
        /// Detail table of ds_lea, loaded with a reused header's lines and filled or updated by
        /// InsertNewInvoiceDetail.
        /// </summary>
        private DataTable dtleaoutdet;
        /// <summary>
        /// Log headers supplied from outside; GetPreviousInvoices uses them instead of querying
        /// lealog when it runs with fromtestrun true.
        /// </summary>
        private DataTable dtpreviousInvoices;
        /// <summary>
        /// Previous log lines of the current period, merged and rescaled when the frequency
        /// changed. Filled by CheckIfAlreadyInvoiced and reused by CheckPreviousInvoices and
        /// GetTotalAmountForeCast so the log is read once per payer.
        /// </summary>
        private DataTable dtpreviousInvoicedetails;
        private DataTable dtpreviousRegulations;
        /// <summary>
        /// Id of the header that new detail lines belong to; InsertNewInvoiceDetail copies it into
        /// each new line. It comes from a sequence for a new header or from the loaded row for a
        /// reused one.
        /// </summary>
        private int v_leaout_id;
        /// <summary>
        /// Set from Regulering.ToBeRegulated by CheckRegulation and cleared before each call; a
        /// forecast applies the regulated prices only when it is true.
        /// </summary>
        private Boolean toberegulatedthisperiod;
        /// <summary>
        /// When true, Generate, GenererEnkeltFaktura and Fakturer call database procedures instead
        /// of the code paths in this class.
        /// </summary>
        private Boolean brukdatabasepakkeforfakturering = false;
        /// <summary>
        /// True when a forecast run finds an open F basis for the same contract, payer, year and
        /// period. It stops SavePrognoseDataSet from writing and makes the forecast report the
        /// basis's stored total instead of its own.
        /// </summary>
        Boolean existsinleaout;
        /// <summary>
        /// Cleared by steps whose outcome is routine; with suppressMessage set, Generate then
        /// returns DoNotShow instead of the outcome text.
        /// </summary>
        private Boolean showMessage;
        private Boolean suppressMessage;
        /// <summary>
        /// Static parameters are read once when the type is first used, so a changed parameter
        /// takes effect only in a new process. UpdatePrognosisAlways decides whether saving a basis
        /// deletes matching forecast rows, or whether invoicing refreshes the contract totals
        /// afterwards.
        /// </summary>
        public static bool UpdatePrognosisAlways = cStartData.GetJTParameterBool("UpdatePrognosisAlways");
        public static Boolean UseNewInvoiceMethod = cStartData.GetJTParameterBool("UseNewInvoiceMethod");

        /// <summary>
        /// Insert statements from the basis tables into the forecast tables, built on the first
        /// TransferFromOutToProg call and kept for the rest of the process.
        /// </summary>
        private static String outtoprogsql = null;
        private static String outtoprogsqldet = null;

        /// <summary>
        /// Reads the log-skip and database-package parameters from the parameter store; the Boolean
        /// constructor below reads neither.
        /// </summary>
        public Fakturering()
        {
            doNotGenerateInvoiceForPeriodsInLog = cStartData.GetJTParameterBool("DoNotGenerateInvoiceForPeriodsInLog");
            if (cStartData.GetJTParameterBool("DBFakturering"))
                brukdatabasepakkeforfakturering = true;
        }

        /// <summary>
        /// Lets the caller choose the database-package path directly.
        /// doNotGenerateInvoiceForPeriodsInLog is not read here and stays false.
        /// </summary>
        public Fakturering(Boolean usedbpackage)
        {
            brukdatabasepakkeforfakturering = usedbpackage;
        }

        /// <summary>
        /// Anything that is not a whole number becomes SQL null, which matches no row in an
        /// equality test.
        /// </summary>
        private static String SqlNumber(String value)
        {
            Int64 number;
            // TryParse accepts surrounding spaces and a sign, so " 42 " gives 42 and -7 gives -7,
            // while "4.2", "abc" or an empty string give null.
            return Int64.TryParse(value, out number) ? number.ToString() : "null";
        }

        /// <summary>
        /// Example: the text it's becomes it''s before it is placed between quotes; null becomes an
        /// empty string.
        /// </summary>
        private static String SqlText(String value)
        {
            // Doubles single quotes so the value stays inside its SQL string literal.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Creates a credit note for one logged invoice: the uncredited lealog header and lines
        /// with the given leaout_id are copied into new leaout and leaoutdet rows of type K with
        /// reversed signs, the original is flagged as credited and the contract's forecast is
        /// rebuilt. Returns OK or the first error text.
        /// </summary>
        public String CreateCredit(String v_leaout_id)
        {
            String s_message = "OK";
            try
            {
                // A non-numeric id becomes null in every query below, so the count is 0 and the
                // method ends with the not-invoiceable message without touching any table.
                String leaoutid = SqlNumber(v_leaout_id);
                String sql = "";
                // The customer check decides which contracts may be credited: one setup only
                // requires no expiration date, the others require an invoiceable status.
                if (cStartData.CustomerID == "5337")
                {
                    // In this setup any contract without an expiration date qualifies; the
                    // contract status is not consulted.
                    sql = "select count(*) from lealease inner join lealog on lealease.lealease_id = lealog.lealease_id where lealog.leaout_id = " + leaoutid + " and lealease.expiration_date is null";
                }
                else
                {
                    sql = "select count(*) from lealog inner join lealease on lealog.lealease_id = lealease.lealease_id inner join leastatus on lealease.lea_status = leastatus.lea_status where lealog.leaout_id = " + leaoutid + " and " + isyDBC.isyNvl("leastatus.invoice_flag", "0") + " <> 0 ";
                }
                // One matching log row is enough; the count only decides whether crediting may
                // start.
                if (HelpClasses.GetDBInt(sql) > 0)
                {
                    // Type K marks the new basis as a credit note; TransferFromOutToProg leaves K
                    // rows out of the forecast and returns their contracts for recalculation.
                    String i_inv_type = "K";
                    Double total = HelpClasses.GetDBDouble("select sum(" + isyDBC.isyNvl("lealogdet.det_amount_correction", "lealogdet.det_amount") +
                                  ")" + " from lealog, lealogdet " +
                                  " where lealog.leaout_id = lealogdet.leaout_id" +
                                  " and lealog.leaout_id = " + leaoutid +
                                  " and " + isyDBC.isyNvl("lealog.credit_flag", "0") + " = 0");

                    // These locals hide the ds_lea field, so crediting leaves the instance's
                    // generation data untouched. Source log rows are read into ds_lea, and the
                    // rows to insert are built in dstemp.
                    DataSet ds_lea = new DataSet();
                    DataSet dstemp = new DataSet();
                    dstemp.Tables.Add(HelpClasses.CreateDataTable("leaout"));
                    ds_lea.Tables.Add(HelpClasses.CreateDataTable("lealog"));
                    dstemp.Tables.Add(HelpClasses.CreateDataTable("leaoutdet"));
                    ds_lea.Tables.Add(HelpClasses.CreateDataTable("lealogdet"));

                    // Rows already credited (credit_flag -1) are not read, so crediting the same
                    // invoice twice finds no rows and ends with the nothing-to-credit message.
                    ActiveDatabase.DatabaseHandler.GetDataSet(ds_lea, "lealog", "select * from lealog where leaout_id = " + leaoutid + " and " + isyDBC.isyNvl("credit_flag", "0") + " = 0");
                    ActiveDatabase.DatabaseHandler.GetDataSet(ds_lea, "lealogdet", "select * from lealogdet where leaout_id = " + leaoutid);

                    if (ds_lea.Tables["lealog"].Rows.Count > 0 &&
                       ds_lea.Tables["lealogdet"].Rows.Count > 0)
                    {
                        String s_leainv_id = "";
                        // A single new header id is drawn before the loop; every copied header
                        // and, further down, every copied line uses it.
                        Int32 i_leaout_id = HelpClasses.NextSequenceId("leaout__leaout_id");

                        // The credit note copies the logged invoice into a new basis with type K
                        // and sign-reversed amounts. The header total is rounded to whole units.
                        foreach (DataRow irow in ds_lea.Tables["lealog"].Rows)
                        {
                            DataRow newrow = dstemp.Tables["leaout"].NewRow();
                            // Columns are copied by name only when both tables have them; columns
                            // that exist only in lealog are left behind.
                            foreach (DataColumn dc in ds_lea.Tables["lealog"].Columns)
                            {
                                if (dstemp.Tables["leaout"].Columns.Contains(dc.ColumnName))
                                    newrow[dc.ColumnName] = irow[dc.ColumnName];

                                // The contract id is remembered for the forecast rebuild after the
                                // inserts.
                                if (dc.ColumnName.ToLower() == "lealease_id")
                                    s_leainv_id = irow["lealease_id"].ToString();
                            }
                            newrow["leaout_id"] = i_leaout_id;
                            newrow["inv_type"] = i_inv_type;
                            newrow["credit_flag"] = -1;
                            // The credited invoice's id is stored as the link from the credit
                            // header to the original; it is the caller's text, not the SqlNumber
                            // result.
                            newrow["credit_leaout_id"] = v_leaout_id;

                            // An empty total stays null; only a filled one is reversed and
                            // rounded. Example: 12345.6 becomes -12346.
                            if (newrow["total_amount"].ToString().Length > 0)
                                newrow["total_amount"] = Math.Round(Convert.ToDouble(newrow["total_amount"]) * -1);
                            dstemp.Tables["leaout"].Rows.Add(newrow);
                        }

                        foreach (DataRow irow in ds_lea.Tables["lealogdet"].Rows)
                        {
                            DataRow newrow = dstemp.Tables["leaoutdet"].NewRow();
                            foreach (DataColumn dc in ds_lea.Tables["lealogdet"].Columns)
                            {
                                if (dstemp.Tables["leaoutdet"].Columns.Contains(dc.ColumnName))
                                    newrow[dc.ColumnName] = irow[dc.ColumnName];
                            }
                            // Each credit line points back to the line it reverses.
                            newrow["credit_leaoutdet_id"] = irow["leaoutdet_id"];
                            newrow["leaout_id"] = i_leaout_id;
                            // Each copied line gets a fresh detail id from the basis sequence,
                            // since the original id stays in use in the log.
                            newrow["leaoutdet_id"] = HelpClasses.NextSequenceId("leaoutdet__leaoutdet_id");

                            // Both amounts are reversed but not rounded, so a line of 100.4
                            // becomes -100.4 while the header total is rounded to whole units.
                            if (newrow["det_amount"].ToString().Length > 0)
                                newrow["det_amount"] = Convert.ToDouble(newrow["det_amount"]) * -1;

                            if (newrow["det_amount_correction"].ToString().Length > 0)
                                newrow["det_amount_correction"] = Convert.ToDouble(newrow["det_amount_correction"]) * -1;

                            dstemp.Tables["leaoutdet"].Rows.Add(newrow);
                        }

                        // The header is inserted before the details that reference it.
                        s_message = HelpClasses.InsertIntoTable(dstemp, "leaout");
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        s_message = HelpClasses.InsertIntoTable(dstemp, "leaoutdet");
                        if (s_message != "OK")
                        {
                            throw new DatabaseException(s_message);
                        }

                        // Marking the original as credited removes it from every later "already
                        // invoiced" count, which all exclude credit_flag -1.
                        HelpClasses.RunUpdateCommand("update lealog set credit_flag = -1" +
                                           " where leaout_id = " + leaoutid);

                        // The contract's forecast is recalculated after crediting.
                        if (s_leainv_id.Length > 0)
                            UpdateOneContract(s_leainv_id, null, false, true);
                    }
                    else
                        throw new DatabaseException("Fant ikke noe å kreditere for denne fakturaen");
                }
                else
                    throw new DatabaseException("Kontrakten er utgått eller ikke fakturerbar - kreditnota kan ikke lages");
            }
            catch (DatabaseException dbex)
            {
                // Both catch blocks turn failures into the returned text, so callers must compare
                // the result with OK rather than catch exceptions.
                s_message = dbex.DatabaseMessage;
            }
            catch (Exception generalex)
            {
                s_message = generalex.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Only GenerateFromDatabasePackage reads this value, and only for period type P.
        /// </summary>
        public String FreqType
        {
            get { return this.freqtype; }
            set { this.freqtype = value; }
        }

        /// <summary>
        /// Id of the header last created or reused; after a one-off run it is the header of the
        /// last due-date group.
        /// </summary>
        public Int32 InvoiceID
        {
            get { return this.v_leaout_id; }
        }

        /// <summary>
        /// Replaced by FetchLealeaseData on every generation or check, so a table set from outside
        /// does not survive a run.
        /// </summary>
        public DataTable LeaseTable
        {
            get { return this.dt_lealease; }
            set { this.dt_lealease = value; }
        }

        /// <summary>
        /// This and the add-on and deduction tables are replaced by GetDetailData.
        /// SetDatesForContractDetail and FindDetailCostAddAndSub write clamped dates and area
        /// quantities into their rows, so after a run they show the values that were priced.
        /// </summary>
        public DataTable LeaseProTable
        {
            get { return this.dt_leasepro; }
            set { this.dt_leasepro = value; }
        }

        public DataTable LeaseAddTable
        {
            get { return this.dt_leaseadd; }
            set { this.dt_leaseadd = value; }
        }

        public DataTable LeaseSubTable
        {
            get { return this.dt_leasesub; }
            set { this.dt_leasesub = value; }
        }

        /// <summary>
        /// Cleared and set to null at the start of CheckIfAlreadyInvoiced, so a value set from
        /// outside lasts only until the next period is checked.
        /// </summary>
        public DataTable PreviousInvoiceDetails
        {
            get { return this.dtpreviousInvoicedetails; }
            set { this.dtpreviousInvoicedetails = value; }
        }

        /// <summary>
        /// Read in place of the lealog query only when GetPreviousInvoices runs with fromtestrun
        /// true.
        /// </summary>
        public DataTable PreviousInvoices
        {
            get { return this.dtpreviousInvoices; }
            set { this.dtpreviousInvoices = value; }
        }

        public DataTable PreviousRegulations
        {
            get { return this.dtpreviousRegulations; }
            set { this.dtpreviousRegulations = value; }
        }

        /// <summary>
        /// SaveDataSet and SavePrognoseDataSet clear this data set, so after a saved run it holds
        /// empty tables; it keeps rows only when nothing was saved.
        /// </summary>
        public DataSet GeneratedInvoices
        {
            get { return this.ds_lea; }
        }

        /// <summary>
        /// Column cleared by RemoveStatusFlags; the where clause there names status_flag directly
        /// rather than through this constant.
        /// </summary>
        private const String kStatusFlag = "status_flag";

        /// <summary>
        /// Copies invoice bases of any type other than K into leaout_prog and leaoutdet_prog, for
        /// one basis id or for all bases when leaout_id is null, and returns the contracts that
        /// have credit notes.
        /// </summary>
        public static DataTable TransferFromOutToProg(String leaout_id)
        {
            DataTable dt = null;
            // The contract list is read before the copy; with a given id it holds at most the
            // contract of that basis, and only if the basis is a credit note.
            if (leaout_id == null)
                dt = HelpClasses.GetDataTable("select distinct lealease_id from leaout where inv_type = 'K'");
            else
                dt = HelpClasses.GetDataTable("select distinct lealease_id from leaout where inv_type = 'K' and leaout_id = " + SqlNumber(leaout_id));

            // Column lists are read once per process and cached in static fields. Only columns
            // present in both tables are copied.
            if (outtoprogsql == null)
            {
                // Column names come from the isyfdvtabcolumns catalogue in upper case, which is
                // why the id test below compares with LEAOUT_ID.
                DataTable tableoutcols = HelpClasses.GetDataTable("select tab1.column_name from isyfdvtabcolumns tab1 inner join isyfdvtabcolumns tab2 on tab1.column_name = tab2.column_name where tab1.table_name = 'LEAOUT' and tab2.table_name = 'LEAOUT_PROG'");
                String cols1 = "";
                String cols2 = "";
                foreach (DataRow dr in tableoutcols.Rows)
                {
                    cols1 = cols1 + ", " + dr[0].ToString();
                    // Ids are negated in forecast tables so copied rows stay apart from ids drawn
                    // from the forecast sequences.
                    if (dr[0].ToString() == "LEAOUT_ID")
                        cols2 = cols2 + ", -" + dr[0].ToString();
                    else
                        cols2 = cols2 + ", " + dr[0].ToString();
                }
                // Both lists start with a separator that is cut here. With no common columns the
                // strings are empty, Substring(2) throws, and the cache stays null so the next
                // call tries again.
                cols2 = cols2.Substring(2);
                cols1 = cols1.Substring(2);

                // The select is left without its closing parenthesis; each call below appends a
                // where clause that ends with it.
                outtoprogsql = "insert into leaout_prog (" + cols1 + ") (select " + cols2 + " from leaout";


                DataTable tableoutdetcols = HelpClasses.GetDataTable("select tab1.column_name from isyfdvtabcolumns tab1 inner join isyfdvtabcolumns tab2 on tab1.column_name = tab2.column_name where tab1.table_name = 'LEAOUTDET' and tab2.table_name = 'LEAOUTDET_PROG'");
                cols1 = "";
                cols2 = "";
                foreach (DataRow dr in tableoutdetcols.Rows)
                {
                    cols1 = cols1 + ", " + dr[0].ToString();
                    // Details negate both ids, and since each header's leaout_id is negated the
                    // same way, a copied detail still points at its copied header. Example: basis
                    // 512 becomes forecast header -512, and its lines refer to -512.
                    if (dr[0].ToString() == "LEAOUT_ID" || dr[0].ToString() == "LEAOUTDET_ID") 
                        cols2 = cols2 + ", -" + dr[0].ToString();
                    else
                        cols2 = cols2 + ", " + dr[0].ToString();
                }
                cols2 = cols2.Substring(2);
                cols1 = cols1.Substring(2);

                outtoprogsqldet = "insert into leaoutdet_prog (" + cols1 + ") (select " + cols2 + " from leaoutdet";
            }
            // Details are copied before headers. Credit notes (K) are never copied, and a missing
            // type counts as F.
            if (outtoprogsqldet != null)
            {
                // The exists clause limits details to bases that are not credit notes and, when an
                // id is given, to that one basis.
                if (leaout_id != null)
                    HelpClasses.RunInsertCommand(outtoprogsqldet + " where exists (select 1 from leaout where leaout.leaout_id = leaoutdet.leaout_id and " + isyDBC.isyNvl("inv_type", "'F'") + " <> 'K' and leaout_id = " + SqlNumber(leaout_id) + "))");
                else
                    HelpClasses.RunInsertCommand(outtoprogsqldet + " where exists (select 1 from leaout where leaout.leaout_id = leaoutdet.leaout_id and " + isyDBC.isyNvl("inv_type", "'F'") + " <> 'K'))");
            }
            if (outtoprogsql != null)
            {
                // Headers are copied with the same type filter, so a credit note's lines and
                // header are both left out.
                if (leaout_id != null)
                    HelpClasses.RunInsertCommand(outtoprogsql + " where " + isyDBC.isyNvl("inv_type", "'F'") + " <> 'K' and leaout_id = " + SqlNumber(leaout_id) + ")");
                else
                    HelpClasses.RunInsertCommand(outtoprogsql + " where " + isyDBC.isyNvl("inv_type", "'F'") + " <> 'K')");
            }
            // Returns the contracts that have credit notes so the caller can recalculate them with
            // UpdateContracts.
            return dt;
        }

        /// <summary>
        /// Recalculates every contract whose id is in the first column of dt, such as the table
        /// returned by TransferFromOutToProg. The first failure throws DatabaseException and the
        /// remaining rows are left unprocessed.
        /// </summary>
        public static void UpdateContracts(DataTable dt)
        {
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // recalculate true rebuilds the contract's forecast rows for the current year
                    // before its totals are updated.
                    String s_message = Fakturering.UpdateOneContract(dr[0], null, false, true);
                    if (s_message != "OK")
                    {
                        throw new DatabaseException(s_message);
                    }
                }
            }
        }

        /// <summary>
        /// Static wrapper that runs UpdateYearPriceOneContract for the current year on a fresh
        /// instance. b_aarskjoring marks the yearly run that may reset the budget, and drresult,
        /// when given, receives the figures for display.
        /// </summary>
        public static String UpdateOneContract(object lealease_id, DataRow drresult, Boolean b_aarskjoring, Boolean recalculate)
        {
            String s_message = "OK";

            try
            {
                Fakturering fl = new Fakturering();
                // Convert.ToInt32 accepts a boxed number or a numeric string; anything else throws
                // and comes back as the message.
                s_message = fl.UpdateYearPriceOneContract(Convert.ToInt32(lealease_id), DateTime.Now.Year, recalculate, drresult, b_aarskjoring);
                if (s_message != "OK")
                {
                    throw new DatabaseException(s_message);
                }
            }
            catch (DatabaseException dbex)
            {
                s_message = dbex.DatabaseMessage;
            }
            catch (Exception generalex)
            {
                s_message = generalex.Message;
            }
            return s_message;
        }

        /// <summary>
        /// Fills credit_leaoutdet_id on credit-note lines that lack it, first in the log and then
        /// in the basis tables, by matching each line with the credited invoice's line for the same
        /// detail type and id.
        /// </summary>
        public static void UpdateCreditInfo()
        {
            String sql = "select lealogdet.*, lealog.year, lealog.period, lealog.credit_leaout_id from lealog inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id where lealog.credit_flag = -1 and lealog.credit_leaout_id is not null and lealogdet.credit_leaoutdet_id is null";
            DataTable dt = HelpClasses.GetDataTable(sql);
            // The same query runs against the basis tables by replacing the table names.
            DataTable dtforecast = HelpClasses.GetDataTable(sql.Replace("lealog", "leaout"));
            // Lines created by CreateCredit already get the link when they are made; this pass
            // fills lines where it is still empty.
            foreach (DataRow dr in dt.Rows)
            {
                // Links each credit line to the original line with the same detail type and id.
                // Lines without a match stay unlinked.
                String id = HelpClasses.GetDBText("select lealogdet.leaoutdet_id from lealogdet where lealogdet.leaout_id = " + dr["credit_leaout_id"].ToString() + " and lealogdet.leasedet_type = '" + dr["leasedet_type"].ToString() + "' and lealogdet.leasedet_id = " + dr["leasedet_id"].ToString()).ToString();
                if (id.Length > 0)
                    HelpClasses.RunUpdateCommand("update lealogdet set credit_leaoutdet_id = " + id + " where leaout_id = " + dr["leaout_id"].ToString() + " and leaoutdet_id = " + dr["leaoutdet_id"].ToString());
            }
            foreach (DataRow dr in dtforecast.Rows)
            {
                String id = HelpClasses.GetDBText("select leaoutdet.leaoutdet_id from leaoutdet where leaoutdet.leaout_id = " + dr["credit_leaout_id"].ToString() + " and leaoutdet.leasedet_type = '" + dr["leasedet_type"].ToString() + "' and leaoutdet.leasedet_id = " + dr["leasedet_id"].ToString()).ToString();
                if (id.Length > 0)
                    HelpClasses.RunUpdateCommand("update leaoutdet set credit_leaoutdet_id = " + id + " where leaout_id = " + dr["leaout_id"].ToString() + " and leaoutdet_id = " + dr["leaoutdet_id"].ToString());
            }
        }

        /// <summary>
        /// Deletes every basis and forecast row of a contract and, when removelog is true, its
        /// logged invoices as well. A non-numeric id becomes null and deletes nothing.
        /// </summary>
        public static void FjernTidligereFakturaer(String id, Boolean removelog)
        {
            String leaseid = SqlNumber(id);
            // The log is removed only on request. Basis and forecast rows are always removed,
            // details before headers.
            if (removelog)
            {
                // Each detail delete selects its header ids through the header table, so it must
                // run before the matching header delete; once the headers are gone the subquery
                // finds nothing.
                HelpClasses.RunDeleteCommand("delete from lealogdet where leaout_id in (select leaout_id from lealog where " +
                                   " lealease_id = " + leaseid + ")");

                HelpClasses.RunDeleteCommand("delete from lealog where " +
                                   " lealease_id = " + leaseid);
            }

            HelpClasses.RunDeleteCommand("delete from leaoutdet where leaout_id in (select leaout_id from leaout where " +
                               " lealease_id = " + leaseid + ")");

            HelpClasses.RunDeleteCommand("delete from leaout where " +
                               " lealease_id = " + leaseid);

            HelpClasses.RunDeleteCommand("delete from leaoutdet_prog where leaout_id in (select leaout_id from leaout_prog where " +
                               " lealease_id = " + leaseid + ")");

            HelpClasses.RunDeleteCommand("delete from leaout_prog where " +
                               " lealease_id = " + leaseid);
        }

  #endregion

  #region Methods
        /// <summary>
        /// Returns the pay date of period i_period from pay_dates in invoiceyear, or null when the
        /// list is empty, too short to parse or gives an impossible date.
        /// </summary>
        private Object FindPayDate(String pay_dates, Int32 i_period)
        {
            Object ret = null;
            String pay = pay_dates;
            String prev = "0";

            if (pay.Length > 0)
            {
                // pay_dates holds "dd.mm" entries six characters apart, one per period. Example:
                // "01.01;01.04;01.07;01.10" with period 2 gives 1 April.
                for (Int32 i_rens = 0; i_rens < i_period; i_rens++)
                {
                    // With fewer entries than periods the last entry is reused, because the string
                    // stops shrinking once six characters or fewer remain. Example: "01.01;01.04"
                    // with period 3 gives 1 April.
                    if (i_rens == i_period - 1 && pay.Length > 4)
                    {
                        String day = pay.Substring(0, 2);
                        // Day sits at characters 0-1 and month at 3-4 of the current entry; a
                        // non-numeric part throws inside the try and the result is null.
                        String mnd = pay.Substring(3, 2);
                        // Example: "01.10;01.01" with period 2 reads month 01 after month 10, so
                        // the result is 1 January of the year after invoiceyear.
                        try
                        {
                            // A month lower than the previous entry means the date has passed into
                            // the next year.
                            if (Convert.ToInt32(prev) > Convert.ToInt32(mnd))
                                ret = new DateTime(invoiceyear + 1, Convert.ToInt32(mnd), Convert.ToInt32(day));
                            else
                                ret = new DateTime(invoiceyear, Convert.ToInt32(mnd), Convert.ToInt32(day));
                        }
                        catch
                        {
                            // An impossible date such as "31.02" lands here, and SetInvoiceDates
                            // then falls back to day_due and month_due.
                            ret = null;
                        }
                        break;
                    }
                    else
                    {
                        prev = pay.Substring(3, 2);
                        if (pay.Length > 6)
                            pay = pay.Substring(6);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Gives the Norwegian label of a period for M1, M3, M4, M6 and M12. Any other frequency,
        /// including M2, and any period number outside the range give an empty string, which is
        /// stored as the header's period_text.
        /// </summary>
        public static String PeriodName(String s_freqtype, Int32 i_period)
        {
            String s_period = "";

            if (s_freqtype == "M1")
            {
                switch (i_period)
                {
                    case 1:
                        s_period = "Januar";
                        break;
                    case 2:
                        s_period = "Februar";
                        break;
                    case 3:
                        s_period = "Mars";
                        break;
                    case 4:
                        s_period = "April";
                        break;
                    case 5:
                        s_period = "Mai";
                        break;
                    case 6:
                        s_period = "Juni";
                        break;
                    case 7:
                        s_period = "Juli";
                        break;
                    case 8:
                        s_period = "August";
                        break;
                    case 9:
                        s_period = "September";
                        break;
                    case 10:
                        s_period = "Oktober";
                        break;
                    case 11:
                        s_period = "November";
                        break;
                    case 12:
                        s_period = "Desember";
                        break;
                }
                return s_period;
            }

            if (s_freqtype == "M3")
            {
                switch (i_period)
                {
                    case 1:
                        s_period = "Første kvartal";
                        break;
                    case 2:
                        s_period = "Andre kvartal";
                        break;
                    case 3:
                        s_period = "Tredje kvartal";
                        break;
                    case 4:
                        s_period = "Fjerde kvartal";
                        break;
                }
                return s_period;
            }

            if (s_freqtype == "M4")
            {
                switch (i_period)
                {
                    case 1:
                        s_period = "Første tertial";
                        break;
                    case 2:
                        s_period = "Andre tertial";
                        break;
                    case 3:
                        s_period = "Tredje tertial";
                        break;
                }
                return s_period;
            }

            if (s_freqtype == "M6")
            {
                switch (i_period)
                {
                    case 1:
                        s_period = "Første halvår";
                        break;
                    case 2:
                        s_period = "Andre halvår";
                        break;
                }
                return s_period;
            }

            // Yearly has a label only for period 1.
            if (s_freqtype == "M12" && i_period == 1)
            {
                s_period = "Årlig";
            }

            return s_period;
        }

        /// <summary>
        /// Exact, case-sensitive matches only. Callers use the result to split a year into periods,
        /// and 0 makes SetInvoiceDates record the missing-payment-term message.
        /// </summary>
        private Int32 MonthsInPeriod(String periodcode)
        {
            // Accepts codes and both Norwegian and English display texts. A lump sum counts as
            // yearly, W1 gives -1, and anything unrecognised gives 0.
            if (periodcode == "M1" || periodcode == "Månedlig" ||
                                      periodcode == "Monthly")
                return 1;
            else
                if (periodcode == "M2" || periodcode == "Annenhver mnd." ||
                                          periodcode == "Bimonthly")
                    return 2;
                else
                    if (periodcode == "M3" || periodcode == "Kvartalsvis" ||
                                              periodcode == "Quarterly")
                        return 3;
                    else
                        if (periodcode == "M4" || periodcode == "Tertial")
                            return 4;
                        else
                            if (periodcode == "M6" || periodcode == "Halvårlig" ||
                                                      periodcode == "Semiannually")
                                return 6;
                            else
                                if (periodcode == "M12" || periodcode == "S12" || 
                                        periodcode == "Årlig" ||
                                        periodcode == "Samlet Sum" || 
                                        periodcode == "Annually" || 
                                        periodcode == "Lump Sum")
                                    return 12;
                                else
                                    if (periodcode == "W1")
                                        return -1;
                                    else
                                        return 0;
        }

        /// <summary>
        /// Returns the first month of the block of months_in_period months that contains
        /// i_leasemonth. Monthly returns the month itself, since each block is one month long.
        /// </summary>
        private Int32 FirstMonthInPeriod(Int32 i_leasemonth)
        {
            // Unknown frequency (0) and weekly (W1, -1) always start in January.
            if (this.months_in_period <= 0)
                return 1;

            Int32 retmonth = 1;
            Int32 i_index = this.months_in_period;
            // Worked example: quarterly and month 5. The first limit 3 is below 5, so the next
            // block starting at 4 is tried. Its limit 6 covers 5, so 4 is returned.
            while (i_index <= 12)
            {   
                if (i_index >= i_leasemonth)
                    return retmonth;

                retmonth += this.months_in_period;
                if (i_index > 12)
                    return 1;

                i_index += this.months_in_period;
            }
            // Reached for a month after December. Semiannual month 12 does not reach it: the
            // second limit 12 covers the month, so 7 is returned.
            return 1;
        }

        /// <summary>
        /// Maps a month to its period number. Weekly (-1) fails the positive test below and returns
        /// 0, and monthly returns the month unchanged.
        /// </summary>
        private Int32 InvoicePeriod(Int32 invmonth)
        {
            if (this.months_in_period == 0)
                return 1;

            if (this.months_in_period == 1)
                return invmonth;

            if (this.months_in_period > 0)
            {
                // Returns the first period whose last month is at or after invmonth. With a
                // quarterly frequency, months 4 and 5 give period 2.
                for (int i_invcount = 0; i_invcount < 12 / this.months_in_period; i_invcount++)
                {
                    // Example: semiannual with month 7 fails 6 >= 7 and succeeds at 12 >= 7,
                    // giving period 2.
                    if (this.months_in_period * (i_invcount + 1) >= invmonth)
                    {
                        return i_invcount + 1;
                    }
                }
            }

            // Reached when invmonth lies after the last period.
            return 0;
        }

        private Boolean CheckExistingDetailRow(String s_leasedet_type, String s_leasedet_id)
        {
            return HelpClasses.GetDBInt("select count(*) from lealogdet, lealog" +
                                          " where lealog.leaout_id = lealogdet.leaout_id" +
                                          " and lealog.lealease_id = " + this.v_lealease_id +
                                          " and lealog.year = " + this.invoiceyear +
                                          " and lealog.period = " + this.i_periodno +
                                          " and lealogdet.leasedet_type = '" + s_leasedet_type + "'" +
                                          " and lealogdet.leasedet_id = " + s_leasedet_id) > 0;
        }

        /// <summary>
        /// Prices one detail row for the current invoice period and writes or updates its basis
        /// line. Returns the amount written, or 0 when nothing is due, in which case an existing
        /// line is removed.
        /// </summary>
        private Double InsertDetailOut(DataRow rec_leasedet, Double cost_invoice, String s_detfreqtype, Boolean b_generateinvoice, Boolean b_enkeltfaktura)
        {
            DataRow drnewlogdet = null;
            // The lookup key is the lower-case table name plus the row's <table>_id value, the
            // same pair InsertNewInvoiceDetail stores. Rows reach this table when
            // SetInvoiceDataRow loads a reused header's lines.
            DataRow[] drldet = ds_lea.Tables["leaoutdet"].Select("leasedet_type='" + rec_leasedet.Table.TableName.ToLower() +
                                            "' and leasedet_id=" + rec_leasedet[rec_leasedet.Table.TableName.ToLower() + "_id"].ToString());
            // Any existing basis row for this detail is reused and updated rather than duplicated.
            if (drldet.Length == 1)
                drnewlogdet = drldet[0];

            Double cost_invoice_p = 0;

            // Clamping runs first because the period test below reads the rewritten date_from and
            // date_to.
            SetDatesForContractDetail(rec_leasedet);

            // For add and sub rows priced by area, the amount was already prorated per leased
            // object in FindDetailCostAddAndSub, so it is used unchanged.
            if ((rec_leasedet.Table.TableName.ToLower() == "leaseadd" || rec_leasedet.Table.TableName.ToLower() == "leasesub")
                && s_detfreqtype == "A" && !b_enkeltfaktura)
            {
                cost_invoice_p = cost_invoice;
            }
            else if (b_enkeltfaktura || ((Convert.ToDateTime(rec_leasedet["date_from"]) >= this.v_date_from && Convert.ToDateTime(rec_leasedet["date_from"]) <= this.v_date_to)
                && (Convert.ToDateTime(rec_leasedet["date_to"]) >= this.v_date_from && Convert.ToDateTime(rec_leasedet["date_to"]) <= this.v_date_to)))
            {
                // Reached for one-off items, or when both clamped ends lie inside the period.
                // After clamping that holds unless the detail starts after the period ends or
                // ended before it began. Example: a detail that ended last December gets no line
                // in a January invoice.
                Int32 invabledays = InvoiceCalculations.GetInvoiceableDaysInPeriod(Convert.ToDateTime(rec_leasedet["date_to"]), Convert.ToDateTime(rec_leasedet["date_from"]));
                // Nominal period length in 30-day months. Example: January to March gives 30 * 2 +
                // 30 = 90.
                Int32 periodlength = 30 * (this.v_date_to.Month - this.v_date_from.Month) + 30;
                Boolean b_dayoffset = false;
                // A detail that does not fill the whole nominal period is prorated by days. A
                // one-off invoice is never prorated, and invabledays is forced to 1 so the next
                // branch runs.
                if (!b_enkeltfaktura && invabledays != periodlength)
                    b_dayoffset = true;
                else
                    invabledays = 1;
                // A day count of 0 or less leaves the amount at 0, so an existing line for the
                // detail is deleted below.
                if (invabledays >= 1)
                {
                    if (b_dayoffset)
                    {
                        // Example: 2000 a month over 60 invoiceable days gives 2000 * 12 * 60 /
                        // 360 = 4000 at 100 %; any other type is prorated as a yearly amount.
                        if (s_detfreqtype == "M")
                            cost_invoice_p = CalculateCostForDayOffsetForMonth(cost_invoice, invabledays);
                        else
                            cost_invoice_p = CalculateCostForDayOffsetForYear(cost_invoice, invabledays);
                    }
                    else if (b_enkeltfaktura)
                    {
                        // A one-off amount is taken as it stands and only scaled by the payer's
                        // share; its frequency type plays no part.
                        cost_invoice_p = cost_invoice * (this.lserep_pct / 100);
                    }
                    else
                    {
                        // Type M multiplies the monthly cost by the months in the period; Y, U and
                        // A take the matching share of a yearly cost. Example: quarterly with 1000
                        // a month or 12000 a year both give 3000 at 100 %.
                        if (s_detfreqtype == "M")
                            cost_invoice_p = this.months_in_period * cost_invoice * (this.lserep_pct / 100);
                        else
                            cost_invoice_p = (this.months_in_period / 12.0) * cost_invoice * (this.lserep_pct / 100);
                    }
                }
            }

            // A zero amount means nothing to invoice. An existing row from an earlier run is
            // marked deleted, so saving removes it.
            if (cost_invoice_p != 0)
            {
                InsertNewInvoiceDetail(rec_leasedet, b_generateinvoice, ref drnewlogdet, ref cost_invoice_p, b_enkeltfaktura);
            }
            else
            {
                if (drnewlogdet != null)
                    drnewlogdet.Delete();
            }
            // InsertNewInvoiceDetail takes the amount by ref, so the value returned is already
            // rounded and, for a deduction, negative; the callers' totals therefore match the
            // stored lines.
            return cost_invoice_p;
        }

        /// <summary>
        /// Clamps a detail row's date_from and date_to in place to the rent window and, for season
        /// contracts, to the season. A second call on the same row changes nothing, which lets
        /// FindDetailCostAddAndSub and InsertDetailOut both call it.
        /// </summary>
        private void SetDatesForContractDetail(DataRow rec_leasedet)
        {
            // A missing date or one outside the rent window is clamped to the window. This
            // rewrites the loaded detail row itself.
            if (rec_leasedet["date_from"].ToString().Length == 0)
                rec_leasedet["date_from"] = this.d_rent_start_date;
            else
            {
                // Example: for a January–March quarter with rent starting 15 February, a detail
                // starting 1 January is moved to 15 February.
                if (Convert.ToDateTime(rec_leasedet["date_from"]).Date < this.d_rent_start_date.Date)
                    rec_leasedet["date_from"] = this.d_rent_start_date;
            }

            if (rec_leasedet["date_to"].ToString().Length == 0)
                rec_leasedet["date_to"] = this.d_rent_end_date;
            else
            {
                // An open-ended or later end date becomes the rent end, which never lies after the
                // period end.
                if (Convert.ToDateTime(rec_leasedet["date_to"]).Date > this.d_rent_end_date.Date)
                    rec_leasedet["date_to"] = this.d_rent_end_date;
            }

            // setter riktig dato for sesongkontrakter
            Object season_start_date = null;
            Object season_end_date = null;
            // Season dates are built in the invoice year, so a season crossing new year is not
            // expressed here. The detail dates are only narrowed, never widened.
            if (b_season)
            {
                // A detail's own season needs both day and month; otherwise the contract-wide
                // limit from SetSeasonLimits applies. An invalid day or month throws and ends the
                // run with that exception's message.
                if (rec_leasedet["season_start_day"].ToString().Length > 0 && rec_leasedet["season_start_month"].ToString().Length > 0)
                    season_start_date = new DateTime(invoiceyear, Convert.ToInt32(rec_leasedet["season_start_month"]), Convert.ToInt32(rec_leasedet["season_start_day"]));
                else
                    season_start_date = dt_min_season_from;

                if (rec_leasedet["season_end_day"].ToString().Length > 0 && rec_leasedet["season_end_month"].ToString().Length > 0)
                    season_end_date = new DateTime(invoiceyear, Convert.ToInt32(rec_leasedet["season_end_month"]), Convert.ToInt32(rec_leasedet["season_end_day"]));
                else
                    season_end_date = dt_max_season_to;

                // Only a start earlier than the season start is moved; a detail that begins later
                // keeps its own date.
                if (season_start_date != null)
                    if (Convert.ToDateTime(rec_leasedet["date_from"]).Date < Convert.ToDateTime(season_start_date).Date)
                        rec_leasedet["date_from"] = season_start_date;

                if (season_end_date != null)
                    if (Convert.ToDateTime(rec_leasedet["date_to"]).Date > Convert.ToDateTime(season_end_date).Date)
                        rec_leasedet["date_to"] = season_end_date;
            }
        }

        /// <summary>
        /// Creates or updates the basis line for a priced detail: it copies coding and descriptive
        /// fields from the detail, rounds the amount and stores it as det_amount.
        /// </summary>
        private void InsertNewInvoiceDetail(DataRow rec_leasedet, Boolean b_generateinvoice, ref DataRow drnewlogdet, ref Double cost_invoice_p, Boolean b_enkeltfaktura)
        {
            // Forecast lines take their ids from the _prog sequences.
            String add = "";
            if (!b_generateinvoice)
                add = "_prog";

            // A reused line keeps its id and header; all other fields are overwritten below.
            if (drnewlogdet == null)
            {
                // The sequence is chosen by target table, so basis rows and forecast rows draw
                // separate ids.
                drnewlogdet = dtleaoutdet.NewRow();
                drnewlogdet["leaoutdet_id"] = HelpClasses.NextSequenceId("leaoutdet" + add + "__leaoutdet_id");
                drnewlogdet["leaout_id"] = this.v_leaout_id;
                drnewlogdet["leasedet_type"] = rec_leasedet.Table.TableName.ToLower();
                drnewlogdet["leasedet_id"] = rec_leasedet[rec_leasedet.Table.TableName.ToLower() + "_id"];
                dtleaoutdet.Rows.Add(drnewlogdet);
            }

            // Ordinary lines carry their date range in the description. One-off lines carry no
            // dates.
            if (!b_enkeltfaktura)
                drnewlogdet["description"] = rec_leasedet["add_description"].ToString() + " - " + Convert.ToDateTime(rec_leasedet["date_from"]).ToShortDateString() + " - " + Convert.ToDateTime(rec_leasedet["date_to"]).ToShortDateString();
            else
                drnewlogdet["description"] = rec_leasedet["add_description"].ToString();
            // The concept code is always cleared. Object codes are copied only from tables that
            // have them, and of the three detail queries only the leasepro one selects them.
            drnewlogdet["leaconcept_code"] = DBNull.Value;
            drnewlogdet["pro_code"] = rec_leasedet.Table.Columns.Contains("pro_code") ? rec_leasedet["pro_code"] : DBNull.Value;
            drnewlogdet["probld_code"] = rec_leasedet.Table.Columns.Contains("probld_code") ? rec_leasedet["probld_code"] : DBNull.Value;
            drnewlogdet["proland_code"] = rec_leasedet.Table.Columns.Contains("proland_code") ? rec_leasedet["proland_code"] : DBNull.Value;
            drnewlogdet["proground_code"] = rec_leasedet.Table.Columns.Contains("proground_code") ? rec_leasedet["proground_code"] : DBNull.Value;
            drnewlogdet["probldfloor_code"] = rec_leasedet.Table.Columns.Contains("probldfloor_code") ? rec_leasedet["probldfloor_code"] : DBNull.Value;
            drnewlogdet["probldflat_code"] = rec_leasedet.Table.Columns.Contains("probldflat_code") ? rec_leasedet["probldflat_code"] : DBNull.Value;
            drnewlogdet["probldzone_code"] = rec_leasedet.Table.Columns.Contains("probldzone_code") ? rec_leasedet["probldzone_code"] : DBNull.Value;
            drnewlogdet["probldrom_code"] = rec_leasedet.Table.Columns.Contains("probldrom_code") ? rec_leasedet["probldrom_code"] : DBNull.Value;
            drnewlogdet["objinf_id"] = rec_leasedet.Table.Columns.Contains("objinf_id") ? rec_leasedet["objinf_id"] : DBNull.Value;
            // The category id is read without a column check, so every detail table must supply
            // leaadd_id; all three queries in GetDetailData do.
            drnewlogdet["leaadd_id"] = rec_leasedet["leaadd_id"];

            // Detail text fallback: own description, then street address, then object name, then
            // category text. A land parcel number is appended unless it is only the empty
            // separator "/".
            if (rec_leasedet["description"].ToString().Length > 0)
                drnewlogdet["detaildescription"] = rec_leasedet["description"];
            else if (rec_leasedet.Table.Columns.Contains("gateadresse") && rec_leasedet["gateadresse"].ToString().Length > 0)
                drnewlogdet["detaildescription"] = rec_leasedet["gateadresse"];
            else if (rec_leasedet.Table.Columns.Contains("rent_object_name") && rec_leasedet["rent_object_name"].ToString().Length > 0)
                drnewlogdet["detaildescription"] = rec_leasedet["rent_object_name"];
            else
                drnewlogdet["detaildescription"] = rec_leasedet["add_description"];
            // Example: gnr 12 and bnr 3 give the text "12/3", and a detail text Hall becomes
            // "Hall(12/3)".
            if (rec_leasedet.Table.Columns.Contains("gnrbnr") && rec_leasedet["gnrbnr"].ToString().Length > 0 && rec_leasedet["gnrbnr"].ToString() != "/")
            {
                drnewlogdet["detaildescription"] = drnewlogdet["detaildescription"] + "(" + rec_leasedet["gnrbnr"].ToString() + ")";
            }
            drnewlogdet["add_description"] = rec_leasedet["add_description"];

            // One-off lines leave date_from and date_to as they were.
            if (!b_enkeltfaktura)
            {
                drnewlogdet["date_from"] = rec_leasedet["date_from"];
                drnewlogdet["date_to"] = rec_leasedet["date_to"];
            }
            // The due date comes from f_date_due, which SetInvoiceDates or, in one-off runs, the
            // item's fakturadato has set.
            drnewlogdet["date_due"] = this.f_date_due;

            drnewlogdet["area"] = rec_leasedet.Table.Columns.Contains("area") ? rec_leasedet["area"] : DBNull.Value;
            drnewlogdet["cost_sq"] = rec_leasedet.Table.Columns.Contains("cost_sq") ? rec_leasedet["cost_sq"] : DBNull.Value;
            drnewlogdet["cost_unit"] = rec_leasedet.Table.Columns.Contains("cost_unit") ? rec_leasedet["cost_unit"] : DBNull.Value;
            drnewlogdet["cost_month"] = rec_leasedet["cost_month"];
            drnewlogdet["cost_year"] = rec_leasedet["cost_year"];

            //Hvis det er fradrag skal det bli kreditt
            if (rec_leasedet.Table.TableName.ToLower() == "leasesub" && cost_invoice_p > 0)
                cost_invoice_p = Math.Round(0 - cost_invoice_p);
            else
                cost_invoice_p = Math.Round(cost_invoice_p);

            // det_amount gets the rounded value. Math.Round rounds halves to even, so 2500.5
            // becomes 2500 and 2501.5 becomes 2502, and a deduction of 1499.6 becomes -1500.
            drnewlogdet["det_amount"] = cost_invoice_p;
            // Correction fields are cleared on every regeneration, so CheckPreviousInvoices starts
            // from the plain calculated amount.
            drnewlogdet["det_amount_correction"] = DBNull.Value;
            drnewlogdet["det_corr_description"] = DBNull.Value;

            drnewlogdet["note"] = rec_leasedet["note"];

            drnewlogdet["ecocost_code"] = rec_leasedet["ecocost_code"];
            drnewlogdet["prosj_ref"] = rec_leasedet["prosj_ref"];
            // The detail's accounting codes fill the credit side of the line, while the debit side
            // is cleared.
            drnewlogdet["credit_ecoorg_code"] = rec_leasedet["ecoorg_code"];
            drnewlogdet["credit_ecoact_code"] = rec_leasedet["credit_ecoact_code"];
            drnewlogdet["credit_invvat_code"] = rec_leasedet["credit_invvat_code"];
            drnewlogdet["credit_invvat_pct"] = rec_leasedet["invvat_pct"];
            drnewlogdet["credit_ecoserv_code"] = rec_leasedet["ecoserv_code"];
            drnewlogdet["kostnadssted"] = rec_leasedet["kostnadssted"];

            drnewlogdet["debet_ecoorg_code"] = DBNull.Value;
            drnewlogdet["debet_ecoact_code"] = DBNull.Value;
            drnewlogdet["debet_invvat_code"] = DBNull.Value;
            drnewlogdet["debet_invvat_pct"] = DBNull.Value;
            drnewlogdet["debet_ecoserv_code"] = DBNull.Value;

            drnewlogdet["article"] = rec_leasedet["article"];
            drnewlogdet["incl_article"] = rec_leasedet["incl_article"];
        }

        /// <summary>
        /// Prices every leased object of the contract and returns the sum of the rounded line
        /// amounts. Validation runs only for real generation, so a forecast also prices rows that
        /// would fail the checks.
        /// </summary>
        private Double AddForLeasePro(Boolean b_generateinvoice)
        {
            Double itotal = 0;
            foreach (DataRow rec_leasepro in this.dt_leasepro.Rows)
            {
                String s_errormessage = "OK";

                if (b_generateinvoice)
                    s_errormessage = CheckValidDetailData(rec_leasepro, false);

                if (s_errormessage == "OK")
                {
                    Double cost_invoice = 0;
                    String s_detfreqtype = FindDetailCostPro(rec_leasepro, out cost_invoice);
                    itotal = itotal + InsertDetailOut(rec_leasepro, cost_invoice, s_detfreqtype, b_generateinvoice, false);
                }
                else
                {
                    // The whole message is tested as a substring, so the same error from several
                    // rows is listed once, and new messages are placed first.
                    if (!this.errormessage.Contains(s_errormessage))
                        this.errormessage = s_errormessage + "; " + this.errormessage;
                }
            }
            return itotal;
        }

        private String FindDetailCostPro(DataRow rec_leasepro, out Double e_cost_invoice)
        {
            String s_detfreqtype = "";
            // Priority: yearly cost, then monthly, then cost per square metre times the object's
            // invoiceable area. None of these gives 0 and an empty frequency type.
            if (rec_leasepro["cost_year"].ToString().Length > 0)
            {
                e_cost_invoice = Convert.ToDouble(rec_leasepro["cost_year"]);
                s_detfreqtype = "Y";
            }
            else
            {
                if (rec_leasepro["cost_month"].ToString().Length > 0)
                {
                    e_cost_invoice = Convert.ToDouble(rec_leasepro["cost_month"]);
                    s_detfreqtype = "M";
                }
                else
                {
                    if (rec_leasepro["cost_sq"].ToString().Length > 0)
                    {
                        // Area-priced leased objects get type A but do not take the add-on
                        // shortcut in InsertDetailOut, so they are prorated like a yearly cost.
                        // Example: cost_sq 100 on 250 m² of invoiceable area gives 25000 a year,
                        // 6250 for a full quarter at 100 %.
                        Double invareaforobj = InvoiceCalculations.GetInvoiceableAreaForLeaseObject(rec_leasepro);

                        e_cost_invoice = Convert.ToDouble(rec_leasepro["cost_sq"]) * invareaforobj;
                        s_detfreqtype = "A";
                    }
                    else
                    {
                        e_cost_invoice = 0;
                    }
                }
            }
            return s_detfreqtype;
        }

        /// <summary>
        /// Prices the add-on or deduction rows in dt (leaseadd or leasesub) and returns their
        /// total, negative for deductions. b_enkeltfaktura switches to one-off pricing from
        /// enkeltbelop.
        /// </summary>
        private Double AddForLeaseAdd(DataTable dt, Boolean b_generateinvoice, Boolean b_enkeltfaktura)
        {
            Double itotal = 0;
            foreach (DataRow rec_leaseadd in dt.Rows)
            {
                // A non-short-circuit OR: ordinary runs skip one-off rows, while a one-off run
                // takes every row its query returned.
                if (rec_leaseadd["enkeltfaktura"].ToString() != "E" |b_enkeltfaktura)
                {
                    // b_finished, dt_area and i_areaindex carry the per-object iteration of area
                    // pricing across calls to FindDetailCostAddAndSub.
                    Boolean b_finished = false;

                    DataTable dt_area = null;
                    Int32 i_areaindex = 0;

                    String s_errormessage = "OK";

                    if (b_generateinvoice)
                        s_errormessage = CheckValidDetailData(rec_leaseadd, b_enkeltfaktura);

                    if (s_errormessage == "OK")
                    {
                        Double cost_invoice_p = 0;
                        String s_detfreqtype = "";
                        // One pass for fixed amounts; area pricing without a quantity loops once
                        // per paying leased object.
                        while (!b_finished)
                        {
                            if (b_enkeltfaktura == true)
                            {
                                b_finished = true;
                                if (rec_leaseadd["enkeltbelop"].ToString().Length > 0)
                                {
                                    // A missing enkeltbelop leaves the amount at 0, so no line is
                                    // made for the item.
                                    cost_invoice_p = Convert.ToDouble(rec_leaseadd["enkeltbelop"]);
                                    s_detfreqtype = "M";
                                }
                                if (rec_leaseadd["fakturadato"].ToString().Length > 0)
                                {
                                    // An item without fakturadato keeps whatever due date
                                    // f_date_due already holds from an earlier item or run.
                                    f_date_due = Convert.ToDateTime(rec_leaseadd["fakturadato"]);
                                }
                            }
                            else
                                FindDetailCostAddAndSub(rec_leaseadd, ref b_finished, ref dt_area, ref i_areaindex, ref cost_invoice_p, ref s_detfreqtype);
                        }
                        itotal = itotal + InsertDetailOut(rec_leaseadd, cost_invoice_p, s_detfreqtype, b_generateinvoice, b_enkeltfaktura);
                    }
                    else
                    {
                        if (!this.errormessage.Contains(s_errormessage))
                            this.errormessage = s_errormessage + "; " + this.errormessage;
                    }
                }
            }
            // Sub totals are always returned as negative, matching the sign given to each sub
            // line.
            if (dt.TableName.ToLower() == "leasesub" && itotal > 0)
                return 0 - itotal;
            else
                return itotal;
        }

        /// <summary>
        /// Computes the amount of one add-on or deduction row. Fixed amounts finish in one call;
        /// area items without a quantity are summed over the contract's paying leased objects, one
        /// object per call, with the loop state passed by ref.
        /// </summary>
        private void FindDetailCostAddAndSub(DataRow rec_leaseadd, ref Boolean b_finished, ref DataTable dt_area, ref Int32 i_areaindex,
                                                    ref Double e_cost_invoice, ref String s_detfreqtype)
        {
            if (dt_area == null)
            {
                // Priority for the amount: yearly cost, then monthly, then unit cost times
                // quantity, then area.
                if (rec_leaseadd["cost_year"].ToString().Length > 0)
                {
                    e_cost_invoice = Convert.ToDouble(rec_leaseadd["cost_year"]);
                    s_detfreqtype = "Y";
                    b_finished = true;
                }
                else
                {
                    if (rec_leaseadd["cost_month"].ToString().Length > 0)
                    {
                        e_cost_invoice = Convert.ToDouble(rec_leaseadd["cost_month"]);
                        s_detfreqtype = "M";
                        b_finished = true;
                    }
                    else
                    {
                        // Unit pricing needs both cost_unit and num_units. Example: 4 units at 250
                        // give 1000 with type U, which InsertDetailOut prorates as a yearly
                        // amount.
                        if (rec_leaseadd["cost_unit"].ToString().Length > 0 && rec_leaseadd["num_units"].ToString().Length > 0)
                        {
                            e_cost_invoice = Convert.ToDouble(rec_leaseadd["cost_unit"]) * Convert.ToDouble(rec_leaseadd["num_units"]);
                            s_detfreqtype = "U";
                            b_finished = true;
                        }
                        else
                        {
                            // Area-priced items without a stated quantity take their area from all
                            // paying leased objects of the contract. If there are none, the amount
                            // is 0.
                            if (rec_leaseadd["unit_description"].ToString() == "M2" && rec_leaseadd["num_units"].ToString().Length == 0)
                            {
                                // Paying leased objects of the current contract; rows with
                                // pay_flag 0 or null are left out.
                                String findareasql = "select leasepro.* from leasepro, lealease" +
                                                     " where leasepro.lealease_id = " + this.v_lealease_id +
                                                     " and leasepro.lealease_id = lealease.lealease_id" +
                                                     " and " + isyDBC.isyNvl("leasepro.pay_flag", "0") + " <> 0 ";

                                dt_area = new DataTable("area");
                                ActiveDatabase.DatabaseHandler.GetDataTable(dt_area, findareasql);
                                if (dt_area.Rows.Count == 0)
                                {
                                    e_cost_invoice = 0;
                                    b_finished = true;
                                }
                            }
                            else
                            {
                                e_cost_invoice = 0;
                                b_finished = true;
                            }
                        }
                    }
                }
            }

            // Runs in the same call that loaded the objects, so the first object is priced at
            // once.
            if (dt_area != null)
            {
                if (i_areaindex < dt_area.Rows.Count)
                {
                    DataRow rec_leasepro = dt_area.Rows[i_areaindex];

                    // The add-on row's dates are clamped before each object; repeating the clamp
                    // changes nothing.
                    SetDatesForContractDetail(rec_leaseadd);

                    // The value returned here is used as a day count for the year proration.
                    Int32 invablearea = InvoiceCalculations.GetInvoiceableDaysInPeriod(rec_leasepro, rec_leaseadd);

                    // Objects with no invoiceable days add nothing but still advance the index.
                    if (invablearea > 0)
                    {
                        Double invareaforobj1 = InvoiceCalculations.GetInvoiceableAreaForLeaseObject(rec_leasepro);

                        // The area found is written back to num_units, so the stored line shows
                        // which quantity was priced.
                        rec_leaseadd["num_units"] = invareaforobj1;

                        s_detfreqtype = "A";
                        // Amounts from every paying leased object are summed across calls. The
                        // caller keeps calling until b_finished is set after the last object.
                        e_cost_invoice = e_cost_invoice + CalculateCostForDayOffsetForYear(Convert.ToDouble(rec_leaseadd["cost_unit"]) * invareaforobj1, invablearea);
                    }
                    // Example: cost_unit 100, objects of 50 and 30 m² and a returned count of 90
                    // for each at 100 % give 1250 + 750 = 2000, and num_units ends holding 30, the
                    // area of the last object priced.
                    i_areaindex++;
                    if (i_areaindex >= dt_area.Rows.Count)
                    {
                        b_finished = true;
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the name text of the contract's responsible user, quoted through SqlText; the
        /// result becomes the header's our_ref.
        /// </summary>
        private String OurRef(String person_k)
        {
            return HelpClasses.GetDBText("select person_t from t146person where person_k = '" + SqlText(person_k) + "' and firma_k = 'INTERN'").ToString();
        }

        /// <summary>
        /// Returns the chosen invoice address id as text so it can be stored directly on the
        /// header.
        /// </summary>
        private String FindAddressID(String s_address, String s_cust)
        {
            // Address choice: given address, the only address, the first one of type
            // "Fakturaadresse", then the first found. With none, "0" is returned.
            String s_addid = (s_address.Length == 0) ? "" : s_address;
            // s_cust goes into the query unquoted, so it must be the numeric ecorep_id; an empty
            // value skips the lookup and yields "0".
            if (s_addid.Length == 0 && s_cust.Length > 0)
            {
                DataTable dtrepaddress = HelpClasses.GetDataTable("select * from repaddress where ecorep_id = " + s_cust);
                if (dtrepaddress.Rows.Count == 1)
                {
                    s_addid = dtrepaddress.Rows[0]["repaddress_id"].ToString();
                }
                else
                    if (dtrepaddress.Rows.Count > 0)
                    {
                        // Example: three addresses where only the second has type Fakturaadresse
                        // give the second; with none of that type, the first row returned is used.
                        foreach (DataRow dr in dtrepaddress.Rows)
                        {
                            if (dr["repaddress_type"].ToString() == "Fakturaadresse")
                            {
                                s_addid = dr["repaddress_id"].ToString();
                                break;
                            }
                        }
                        if (s_addid.Length == 0)
                            s_addid = dtrepaddress.Rows[0]["repaddress_id"].ToString();
                    }
            }

            s_addid = (s_addid.Length == 0) ? "0" : s_addid;
            return s_addid;
        }

        /// <summary>
        /// Widens the contract-wide season to the earliest start and latest end over all detail
        /// rows. Rows without their own season use the contract-wide limits found so far.
        /// </summary>
        private void SetSeasonLimits(DataTable dt)
        {
            Object season_start_date = null;
            Object season_end_date = null;
            // SetSeasonData calls this for all three detail tables and the fields are not reset in
            // between, so the limits span every table.
            foreach (DataRow rec_leasedet in dt.Rows)
            {
                if (rec_leasedet["season_start_day"].ToString().Length > 0 && rec_leasedet["season_start_month"].ToString().Length > 0)
                    season_start_date = new DateTime(invoiceyear, Convert.ToInt32(rec_leasedet["season_start_month"]), Convert.ToInt32(rec_leasedet["season_start_day"]));
                else
                    season_start_date = dt_min_season_from;

                if (rec_leasedet["season_end_day"].ToString().Length > 0 && rec_leasedet["season_end_month"].ToString().Length > 0)
                    season_end_date = new DateTime(invoiceyear, Convert.ToInt32(rec_leasedet["season_end_month"]), Convert.ToInt32(rec_leasedet["season_end_day"]));
                else
                    season_end_date = dt_max_season_to;

                // The first row with a date seeds each limit and later rows only widen it.
                // Example: rows 1 May–30 September and 1 April–31 August give 1 April–30
                // September.
                if (this.dt_min_season_from == null && season_start_date != null)
                    this.dt_min_season_from = season_start_date;

                if (this.dt_max_season_to == null && season_end_date != null)
                    this.dt_max_season_to = season_end_date;

                if (season_start_date != null)
                {
                    if (Convert.ToDateTime(season_start_date).Date < Convert.ToDateTime(this.dt_min_season_from).Date)
                        this.dt_min_season_from = season_start_date;
                }

                if (season_end_date != null)
                {
                    if (Convert.ToDateTime(season_end_date).Date > Convert.ToDateTime(this.dt_max_season_to).Date)
                        this.dt_max_season_to = season_end_date;
                }
            }
        }

        /// <summary>
        /// Derives everything that depends on the contract's frequency and dates: invoice period,
        /// rent window, partly flag, period number and due date. Problems are gathered into one
        /// text joined by "; ", and the fields are set even when the text is not OK.
        /// </summary>
        private String SetInvoiceDates(DataRow rec_lealease, Boolean b_adjustduedate, String s_periodtype, Boolean b_generate)
        {
            String s_message = "OK";

            months_in_period = MonthsInPeriod(rec_lealease["leafreq_type"].ToString());
            // Unknown frequency gives 0. The error is recorded here, and every later date uses the
            // January start.
            if (months_in_period == 0)
                s_message = (s_message == "OK" ? "" : s_message + "; ") + "Betalingstermin må angis for kontrakten";

            Int32 first_month = 0;

            // For M, periodtobeinvoiced is a month and the period is the block containing it,
            // while invoicemonth keeps the month given. Any period type other than M or P leaves
            // first_month at 0, and the DateTime below then throws.
            if (s_periodtype == "M")
                first_month = FirstMonthInPeriod(this.periodtobeinvoiced);
            else
                if (s_periodtype == "P")
                {
                    // Period type "P" counts periods. Example: quarterly, period 3 gives first
                    // month (3 - 1) * 3 + 1 = 7.
                    first_month = (this.periodtobeinvoiced - 1) * this.months_in_period + 1;
                    // invoicemonth moves to the period's first month so that regulation and
                    // gen_month refer to it.
                    this.invoicemonth = first_month;
                }

            // The invoice period always starts on the 1st and ends the day before the same day
            // some months later. Example: a July quarter runs 1 July to 30 September.
            v_date_from = new DateTime(this.invoiceyear, first_month, 1);
            // Example: quarterly from 1 October ends 31 December; AddMonths handles month lengths,
            // so a monthly period starting in February ends on the 28th or 29th.
            v_date_to = v_date_from.AddMonths(months_in_period).AddDays(-1);

            // The rent window is the invoice period narrowed by the contract's start, end and, for
            // this one customer setup, expiration date.
            d_rent_start_date = v_date_from;
            // A missing start date is reported, but the window still starts at the period start.
            if(rec_lealease["rent_start_date"].ToString().Length == 0 )
                s_message = (s_message == "OK" ? "" : s_message + "; ") + "Denne kontrakten har ingen dato for leieforholdets start";

            if (rec_lealease["rent_start_date"].ToString().Length > 0)
            {
                // Only a later start narrows the window; a contract that began years ago starts
                // the window at the period start.
                if (Convert.ToDateTime(rec_lealease["rent_start_date"]).Date > this.v_date_from.Date)
                    d_rent_start_date = Convert.ToDateTime(rec_lealease["rent_start_date"]);
            }

            d_rent_end_date = v_date_to;
            if (rec_lealease["rent_end_date"].ToString().Length > 0)
            {
                if (Convert.ToDateTime(rec_lealease["rent_end_date"]).Date < this.v_date_to.Date)
                    d_rent_end_date = Convert.ToDateTime(rec_lealease["rent_end_date"]);
            }

            if (cStartData.CustomerID == "5337" && rec_lealease["expiration_date"].ToString().Length > 0)
            {
                if (Convert.ToDateTime(rec_lealease["expiration_date"]).Date < this.v_date_to.Date)
                    d_rent_end_date = Convert.ToDateTime(rec_lealease["expiration_date"]);
            }

            // Reset on every call, so one period's partial flag never carries into the next.
            i_partly = 0;
            // The period is marked partly invoiced whenever the rent window does not cover it
            // entirely.
            if (v_date_from.Date < d_rent_start_date.Date)
            {
                i_partly = -1;
            }
            if (v_date_to.Date > d_rent_end_date.Date)
            {
                i_partly = -1;
            }

            // Example: a contract ending in June run for the July quarter has a rent end before
            // the period start; this is reported only when generating with messages not
            // suppressed.
            if (b_generate && v_date_from.Date > d_rent_end_date.Date && !this.suppressMessage)
            {
                s_message = (s_message == "OK" ? "" : s_message + "; ") + "Denne kontraktens leieforhold har en utløpsdato før angitt periode";
            }

            // Example: quarterly with first month 7 gives period 3, since 9 is the first multiple
            // of 3 at or after 7.
            i_periodno = InvoicePeriod(first_month);

            Object dt_payment = null;

            dt_payment = FindPayDate(rec_lealease["pay_dates"].ToString(), i_periodno);

            // Due-date order: pay_dates entry for the period, then day_due with month_due, then
            // period end or start depending on INVOICEDUEAFTER.
            if (dt_payment == null)
            {
                Int32 i_day_due = rec_lealease["day_due"].ToString().Length == 0 ? 0 : Convert.ToInt32(rec_lealease["day_due"]);
                if (i_day_due >= 1 && i_day_due <= 31 && rec_lealease["month_due"].ToString().Length != 0)
                {
                    // Math.Min keeps the day inside the month: day_due 31 with month_due 2 gives
                    // 28 February in a non-leap year. The date depends only on the year, so every
                    // period of that year gets it, and a month_due outside 1–12 throws.
                    dt_payment = new DateTime(this.invoiceyear, Convert.ToInt32(rec_lealease["month_due"]), Math.Min(i_day_due, DateTime.DaysInMonth(this.invoiceyear, Convert.ToInt32(rec_lealease["month_due"]))));
                }
            }

            if (dt_payment != null)
                this.f_date_due = ((DateTime)(dt_payment)).Date;
            else
            {
                // Without any other due information the due date is the period end when
                // INVOICEDUEAFTER is on and the period start otherwise.
                if (cStartData.GetJTParameterBool("INVOICEDUEAFTER"))
                    this.f_date_due = v_date_to;
                else
                    this.f_date_due = this.v_date_from;
            }

            if (b_adjustduedate)
            {
                // When adjustment is asked for, a due date in the past becomes today.
                if (this.f_date_due.Date < DateTime.Now.Date)
                    this.f_date_due = DateTime.Now.Date;
            }
                                                        
            if(b_generate && cStartData.GetJTParameterBool("InvoiceNotMoreThan45DaysInFuture"))
            {
                // The 45-day limit only blocks real generation, never forecasts.
                if(this.f_date_due.Date > DateTime.Now.Date.AddDays(45))
                    s_message = (s_message == "OK" ? "" : s_message + "; ") + "Forfallsdato for denne kontrakten er ikke nådd for denne perioden";
            }
            
            return s_message;
        }

        /// <summary>
        /// Runs automatic price regulation for the contract when it is due and returns Regulering's
        /// data set, or an empty data set when nothing was regulated.
        /// </summary>
        private DataSet CheckRegulation(DataRow rec_lealease, Boolean b_generateinvoice)
        {
            DataSet ds_reg = new DataSet();
            // Automatic price regulation runs only when it is switched on, no regulation is logged
            // for this year yet, and the regulation month has been reached.
            if (rec_lealease["sch_auto"].ToString() != "0")
            {
                //Sjekk her oppdatering av priser tidligere om året
                Int32 i_count = 0;
                // A regulation already recorded for this year in either the leased-object or the
                // add-on table counts; the add-on table is asked only when the first count is 0.
                i_count = HelpClasses.GetDBInt("select count(*) from leacpipro where lealease_id = " + this.v_lealease_id + " and cpi_year_to = " + this.invoiceyear);
                if (i_count == 0)
                    i_count = HelpClasses.GetDBInt("select count(*) from leacpiadd where lealease_id = " + this.v_lealease_id + " and cpi_year_to = " + this.invoiceyear);

                if (i_count == 0)
                {
                    // Example: sch_cpi_month 4 regulates from the April invoice onwards in the
                    // invoice year, while a March run skips it.
                    if (rec_lealease["sch_cpi_month"].ToString().Length > 0 && Convert.ToInt32(rec_lealease["sch_cpi_month"]) <= this.invoicemonth)
                    {
                        // Earlier years are only regulated when DoNotAllowRegulationPreviousYears
                        // is off.
                        if (this.invoiceyear >= DateTime.Now.Year || !cStartData.GetJTParameterBool("DoNotAllowRegulationPreviousYears"))
                        {
                            Regulering reg = new Regulering(rec_lealease, this.invoiceyear, this.invoicemonth);
                            // Regulering saves its changes only in real generation; a forecast
                            // gets the regulated prices from RegData and applies them in memory
                            // through SetRegulationForEstimated.
                            reg.SaveData = b_generateinvoice;
                            reg.RegulateContractCosts();
                            ds_reg = reg.RegData;
                            this.toberegulatedthisperiod = reg.ToBeRegulated;
                        }
                    }
                }
            }
            return ds_reg;
        }

        private Double CalculateCostForDayOffsetForYear(Double originalValue, Int32 numberOfDays)
        {
            // Day-based proration on a 360-day year, scaled by the payer's share. Example: 12000 a
            // year for 45 days at 100 % gives 12000 * 45 / 360 = 1500.
            return (originalValue * (numberOfDays / 360.0)) * (this.lserep_pct / 100);
        }

        private Double CalculateCostForDayOffsetForMonth(Double originalValue, Int32 numberOfDays)
        {
            // A monthly cost is turned into a yearly one first, so 1000 a month for 45 days also
            // gives 1500.
            return this.CalculateCostForDayOffsetForYear(originalValue * 12, numberOfDays);
        }

        /// <summary>
        /// Loads the contract's leased objects, add-on items and deductions into dt_leasepro,
        /// dt_leaseadd and dt_leasesub with defaults resolved in SQL: dates fall back to the rent
        /// dates, and article, accounting and VAT codes fall back to the category and then the
        /// contract.
        /// </summary>
        private String GetDetailData(Boolean b_enkeltfaktura, Boolean b_generateinvoice)
        {
            String s_value = "OK";
            try
            {
                // rent_object names the most specific level set on the row, in the order room,
                // floor, flat, land, building, ground and property; rent_object_name gives its
                // readable name in the same order.
                String s_defsql = "select case "+
                                    "when leasepro.probldrom_code is not null then 'PROBLDROM->' || leasepro.probld_code || '->' || leasepro.probldrom_code "+
                                    "when leasepro.probldfloor_code is not null then 'PROBLDFLOOR->' || leasepro.probld_code || '->' || leasepro.probldfloor_code "+
                                    "when leasepro.probldflat_code is not null then 'PROBLDFLAT->' || leasepro.probld_code || '->' || leasepro.probldflat_code "+
                                    "when leasepro.proland_code is not null then 'PROLAND->' || leasepro.proland_code "+
                                    "when leasepro.probld_code is not null then 'PROBLD->' || leasepro.probld_code "+
                                    "when leasepro.proground_code is not null then 'PROGROUND->' || leasepro.proground_code "+
                                    "when leasepro.pro_code is not null then 'PRO->' || leasepro.pro_code "+
                                    "end rent_object, "+
                                    "case " +
                                    "when leasepro.probldrom_code is not null then probld.name||' - '||leasepro.probldrom_code||' '||(select astclstype_code from probldrom where probld_code=leasepro.probld_code and probldrom_code = leasepro.probldrom_code) "+
                                    "when leasepro.probldfloor_code is not null then leasepro.probldfloor_code||' - '||probldfloor.description " +
                                    "when leasepro.probldflat_code is not null then (select flat_ident from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code) " +
                                    "when leasepro.proland_code is not null then " + isyDBC.isyNvl("proland.description", "proland.proland_code") +
                                    " when leasepro.probld_code is not null then " + isyDBC.isyNvl("probld.name", "probld.probld_code") +
                                    " when leasepro.proground_code is not null then " + isyDBC.isyNvl("proground.name", "proground.proground_code") +
                                    " when leasepro.pro_code is not null then " + isyDBC.isyNvl("pro.name", "pro.pro_code") + " end rent_object_name, " +
                                    "proground.gnr || '/' || proground.bnr gnrbnr, " +
                                    "case " +
                                      "when leasepro.proground_code is not null then (select min(address_1) from probld bldadr where bldadr.proground_code = leasepro.proground_code) " +
                                      "else null " +
                                    "end gateadresse, "+
                                    "leasepro.leasepro_id, " +
                                    isyDBC.isyNvl("leasepro.date_from", "lealease.rent_start_date") + " as date_from, " +
                                    isyDBC.isyNvl("leasepro.date_to", "lealease.rent_end_date") + " as date_to, " +
                                    isyDBC.isyNvl("leasepro.article", "leaaddtype.article") + " as article, " +
                                    "leasepro.incl_article, " +
                                    "leasepro.pro_code, leasepro.probld_code, leasepro.proland_code, leasepro.proground_code, " +
                                    "leasepro.probldflat_code, leasepro.probldfloor_code, leasepro.probldzone_code, leasepro.probldrom_code, " +
                                    "leasepro.objinf_id, leasepro.season_start_day, leasepro.season_start_month, leasepro.season_end_day, leasepro.season_end_month, " +
                                    isyDBC.isyNvl("leasepro.ecocost_code", "leaaddtype.ecocost_code") + " as ecocost_code , " +
                                    "leasepro.prosj_ref, " +
                                    isyDBC.isyNvl("leasepro.credit_ecoact_code", isyDBC.isyNvl("leaaddtype.ecoact_code", "lealease.credit_ecoact_code")) + " as credit_ecoact_code , " +
                                    "leaaddtype.ecoorg_code, " +
                                    isyDBC.isyNvl("leaaddtype.invvat_code", "lealease.credit_invvat_code") + " as credit_invvat_code , " +
                                    "(select invvat_pct from invvat where invvat_code= " + isyDBC.isyNvl("leaaddtype.invvat_code", "lealease.credit_invvat_code") + ") as invvat_pct, " +
                                    "leaaddtype.ecoserv_code, leaaddtype.kostnadssted, " +
                                    "leasepro.leaadd_id, leaaddtype.description as add_description, leasepro.address as description, leasepro.note, " +
                                    "leasepro.area, leasepro.cost_sq, leasepro.cost_month, leasepro.cost_year, leasepro.sch_pct, leasepro.sch_cost_pct, " +
                                    "leasepro.common_pct, leasepro.leacpi_type " +
                                  "from leasepro" +
                                  " inner join lealease on leasepro.lealease_id = lealease.lealease_id" +
                                  " left outer join leaaddtype on leasepro.leaadd_id = leaaddtype.leaadd_id" +
                                  " left outer join pro on leasepro.pro_code = pro.pro_code" +
                                  " left outer join proground on leasepro.proground_code = proground.proground_code" +
                                  " left outer join probld on leasepro.probld_code = probld.probld_code" +
                                  " left outer join proland on leasepro.proland_code = proland.proland_code" +
                                  " left outer join probldfloor on leasepro.probld_code = probldfloor.probld_code and leasepro.probldfloor_code = probldfloor.probldfloor_code" +
                                  " left outer join prozip on pro.prozip_code = prozip.prozip_code" +
                                  " where leasepro.lealease_id = " + v_lealease_id +
                                  " and " + isyDBC.isyNvl("leasepro.pay_flag", "0") + " <> 0" +
                                  " order by 5, 6, 7";

                // The query orders by its fifth to seventh columns, that is leasepro_id, date_from
                // and date_to. One-off runs leave this table empty, since leased objects are never
                // priced as one-off items.
                dt_leasepro = new DataTable("leasepro");
                if (!b_enkeltfaktura)
                {
                    s_value = ActiveDatabase.DatabaseHandler.GetDataTable(dt_leasepro, s_defsql);
                    if (s_value != "OK")
                    {
                        throw new DatabaseException(s_value);
                    }
                }


                // The one-off filter takes items marked E and, when generating, only those not yet
                // invoiced, with null fakturert counting as N; ordinary runs take every item not
                // marked E, with null counting as F. Ordering by fakturadato first keeps same-day
                // items together for the one-off grouping.
                String s_defaddsql = "select leaseadd.leaseadd_id, " +
                                     isyDBC.isyNvl("leaseadd.date_from", "lealease.rent_start_date") + " as date_from, " +
                                     isyDBC.isyNvl("leaseadd.date_to", "lealease.rent_end_date") + " as date_to, " +
                                     isyDBC.isyNvl("leaseadd.article", "leaaddtype.article") + " as article, " +
                                     "leaseadd.incl_article, " +
                                     "leaseadd.season_start_day, leaseadd.season_start_month, leaseadd.season_end_day, leaseadd.season_end_month, " +
                                     isyDBC.isyNvl("leaseadd.ecocost_code", "leaaddtype.ecocost_code") + " as ecocost_code , " +
                                     "leaseadd.prosj_ref, " +
                                     isyDBC.isyNvl("leaseadd.credit_ecoact_code", isyDBC.isyNvl("leaaddtype.ecoact_code", "lealease.credit_ecoact_code")) + " as credit_ecoact_code , " +
                                     isyDBC.isyNvl("leaseadd.ecoorg_code", "leaaddtype.ecoorg_code") + " as ecoorg_code, " +
                                     isyDBC.isyNvl(isyDBC.isyNvl("leaseadd.credit_invvat_code", "leaaddtype.invvat_code"), "lealease.credit_invvat_code") + " as credit_invvat_code , " +
                                     "(select invvat_pct from invvat where invvat_code=" + isyDBC.isyNvl(isyDBC.isyNvl("leaseadd.credit_invvat_code", "leaaddtype.invvat_code"), "lealease.credit_invvat_code") + ") as invvat_pct, " +
                                     "leaaddtype.ecoserv_code, leaaddtype.kostnadssted, " +
                                     "leaseadd.leaadd_id, leaaddtype.description as add_description, leaseadd.description, leaseadd.note, " +
                                     "leaseadd.num_units, leaseadd.unit_description, leaseadd.cost_unit, leaseadd.cost_month, leaseadd.cost_year, " +
                                     "leaseadd.sch_pct, leaseadd.sch_cost_pct, leaseadd.leacpi_type, " +
                                     "leaseadd.enkeltbelop, leaseadd.fakturadato, leaseadd.enkeltfaktura " +
                                     "from leaseadd" +
                                     " inner join lealease on leaseadd.lealease_id = lealease.lealease_id" +
                                     " left outer join leaaddtype on leaseadd.leaadd_id = leaaddtype.leaadd_id" +
                                     " where leaseadd.lealease_id = " + this.v_lealease_id +
                                     (b_enkeltfaktura ? " and (leaseadd.enkeltfaktura = 'E' " + (b_generateinvoice ? "and " + isyDBC.isyNvl("leaseadd.fakturert", "'N'") + " = 'N') " : ")") :
                                     " and " + isyDBC.isyNvl("leaseadd.enkeltfaktura", "'F'") + " <> 'E' ") +
                                     "order by leaseadd.fakturadato, 2, 3, 4";

                dt_leaseadd = new DataTable("leaseadd");
                ActiveDatabase.DatabaseHandler.GetDataTable(dt_leaseadd, s_defaddsql);

                // Deductions use the same columns and filters as add-on items, so both pass
                // through AddForLeaseAdd.
                String s_defsubsql = "select leasesub.leasesub_id, " +
                                     isyDBC.isyNvl("leasesub.date_from", "lealease.rent_start_date") + " as date_from, " +
                                     isyDBC.isyNvl("leasesub.date_to", "lealease.rent_end_date") + " as date_to, " +
                                     isyDBC.isyNvl("leasesub.article", "leaaddtype.article") + " as article, " +
                                     "leasesub.incl_article, " +
                                     "leasesub.season_start_day, leasesub.season_start_month, leasesub.season_end_day, leasesub.season_end_month, " +
                                     isyDBC.isyNvl("leasesub.ecocost_code", "leaaddtype.ecocost_code") + " as ecocost_code , " +
                                     "leasesub.prosj_ref, " +
                                     isyDBC.isyNvl("leasesub.credit_ecoact_code", isyDBC.isyNvl("leaaddtype.ecoact_code", "lealease.credit_ecoact_code")) + " as credit_ecoact_code , " +
                                     isyDBC.isyNvl("leasesub.ecoorg_code", "leaaddtype.ecoorg_code") + " as ecoorg_code, " +
                                     isyDBC.isyNvl(isyDBC.isyNvl("leasesub.credit_invvat_code", "leaaddtype.invvat_code"), "lealease.credit_invvat_code") + " as credit_invvat_code , " +
                                     "(select invvat_pct from invvat where invvat_code= " + isyDBC.isyNvl(isyDBC.isyNvl("leasesub.credit_invvat_code", "leaaddtype.invvat_code"), "lealease.credit_invvat_code") + ") as invvat_pct, " +
                                     "leaaddtype.ecoserv_code, leaaddtype.kostnadssted, " +
                                     "leasesub.leaadd_id, leaaddtype.description as add_description, leasesub.description, leasesub.note, " +
                                     "leasesub.num_units, leasesub.unit_description, leasesub.cost_unit, leasesub.cost_month, leasesub.cost_year, " +
                                     "leasesub.sch_pct, leasesub.sch_cost_pct, leasesub.leacpi_type, " +
                                     "leasesub.enkeltbelop, leasesub.fakturadato, leasesub.enkeltfaktura " +
                                     "from leasesub" +
                                     " inner join lealease on leasesub.lealease_id = lealease.lealease_id" +
                                     " left outer join leaaddtype on leasesub.leaadd_id = leaaddtype.leaadd_id" +
                                     " where leasesub.lealease_id = " + this.v_lealease_id +
                                     (b_enkeltfaktura ? " and (leasesub.enkeltfaktura = 'E' " + (b_generateinvoice ? "and " + isyDBC.isyNvl("leasesub.fakturert", "'N'") + " = 'N') " : ")") :
                                     " and " + isyDBC.isyNvl("leasesub.enkeltfaktura", "'F'") + " <> 'E' ") +
                                     "order by leasesub.fakturadato, 2, 3, 4";

                dt_leasesub = new DataTable("leasesub");
                s_value = ActiveDatabase.DatabaseHandler.GetDataTable(dt_leasesub, s_defsubsql);
                if (s_value != "OK")
                {
                    throw new DatabaseException(s_value);
                }
            }
            catch (DatabaseException dbex)
            {
                s_value = dbex.DatabaseMessage;
            }
            catch (Exception generalex)
            {
                s_value = generalex.Message;
            }
            return s_value;
        }

        /// <summary>
        /// Creates a fresh ds_lea with empty leaout and leaoutdet tables keyed on their id columns,
        /// discarding the rows of any earlier run.
        /// </summary>
        private String CreateDataSet()
        {
            String s_value = "OK";
            try
            {
                ds_lea = new DataSet();
                dtleaout = HelpClasses.CreateDataTable("leaout");
                dtleaout.PrimaryKey = new DataColumn[] { dtleaout.Columns["leaout_id"] };
                dtleaoutdet = HelpClasses.CreateDataTable("leaoutdet");
                dtleaoutdet.PrimaryKey = new DataColumn[] { dtleaoutdet.Columns["leaoutdet_id"] };

                ds_lea.Tables.Add(dtleaout);
                ds_lea.Tables.Add(dtleaoutdet);
            }
            catch (DatabaseException dbex)
            {
                s_value = dbex.DatabaseMessage;
            }
            catch (Exception generalex)
            {
                s_value = generalex.Message;
            }

            return s_value;
        }

        /// <summary>
        /// Reads the contract joined with its payers, one row per paying payer, so the generation
        /// loops run once per payer. lserep_pct and sch_auto get defaults in SQL.
        /// </summary>
        private String FetchLealeaseData(Boolean b_enkeltfaktura, Boolean b_generateinvoice)
        {
            String s_value = "OK";
            try
            {
                String s_leasesql = "select lealease.lealease_id, lealease.fsmodule, lealease.ecocompany_code, lealease.lea_type, lealease.lea_status, lealease.leainv_type, lealease.credit_invvat_code, lealease.your_ref, lealease.your_orderer, lealease.contr_fsuser_code, lealease.lease_ident, lealease.description, lealease.note, " +
                               "lealease.prev_year_amount, lealease.current_year_amount, lealease.estimated_date, lealease.rent_start_date, lealease.rent_end_date, lealease.expiration_date, lealease.seasoncontract, lealease.leafreq_type, lealease.day_due, lealease.month_due, lealease.pay_dates, leaserep.ecorep_id, leaserep.repaddress_id, (select name from ecorep where leaserep.ecorep_id = ecorep.ecorep_id) as rep_name, " +
                               isyDBC.isyNvl("leaserep.lserep_pct", "100") + " as lserep_pct, " +
                               isyDBC.isyNvl("lealease.sch_auto", "0") + " as sch_auto, lealease.sch_cpi_month, lealease.sch_method, lealease.sch_cost_pct, lealease.sch_pct, lealease.sch_cpi_repeat, lealease.sch_base_month, lealease.sch_base_date, lealease.sch_date_from, lealease.sch_date_to, lealease.sch_master, lealease.leacpi_type ";

                // The status table is left out of the join in this setup, so a contract's status
                // does not restrict invoicing there.
                String s_from = "from lealease, leastatus, leaserep ";
                if (cStartData.CustomerID == "5337") //kan ha avsluttede kontrakter
                    s_from = "from lealease, leaserep ";

                String s_where = "where lealease.lealease_id = " + this.v_lealease_id +
                                 " and lealease.lealease_id = leaserep.lealease_id" +
                                 " and lealease.lea_status = leastatus.lea_status" +
                                 " and " + isyDBC.isyNvl("leastatus.invoice_flag", "0") + " <> 0" +
                                 " and " + isyDBC.isyNvl("leaserep.pay_flag", "0") + " <> 0";

                if (cStartData.CustomerID == "5337") //kan ha avsluttede kontrakter
                {
                    if (b_enkeltfaktura)
                    {
                        // One-off selection in this setup: the contract must have an E item, not
                        // yet invoiced when generating, and an expiration date blocks real
                        // generation but not forecasts.
                        s_where = "where lealease.lealease_id = " + this.v_lealease_id +
                                   " and " + (b_generateinvoice ? "exists (select 1 from leaseadd where lealease_id = lealease.lealease_id and enkeltfaktura = 'E' and " + isyDBC.isyNvl("fakturert", "'N'") + " = 'N' union select 1 from leasesub where lealease_id = lealease.lealease_id and enkeltfaktura = 'E' and " + isyDBC.isyNvl("fakturert", "'N'") + " = 'N') and " :
                                                                  "exists (select 1 from leaseadd where lealease_id = lealease.lealease_id and enkeltfaktura = 'E' union select 1 from leasesub where lealease_id = lealease.lealease_id and enkeltfaktura = 'E') and ") +
                                   "lealease.lealease_id = leaserep.lealease_id" +
                                   (b_generateinvoice ? " and lealease.expiration_date is null" : "") +
                                   " and " + isyDBC.isyNvl("leaserep.pay_flag", "0") + " <> 0";
                    }
                    else
                    {
                        // Ordinary selection in this setup: nothingtopay must be 0 or null, the
                        // payer must pay, and an expiration date blocks real generation only.
                        s_where = "where lealease.lealease_id = " + this.v_lealease_id +
                                   " and " + isyDBC.isyNvl("lealease.nothingtopay", "0") + " = 0" +
                                   (b_generateinvoice ? " and lealease.expiration_date is null" : "") +
                                   " and lealease.lealease_id = leaserep.lealease_id" +
                                   " and " + isyDBC.isyNvl("leaserep.pay_flag", "0") + " <> 0";
                    }
                }
                else
                {
                    if (b_enkeltfaktura)
                    {
                        // One-off selection elsewhere: the status must be invoiceable, the payer
                        // must pay and the contract must have an E item.
                        s_where = "where lealease.lealease_id = " + this.v_lealease_id +
                                   " and lealease.lealease_id = leaserep.lealease_id" +
                                   " and lealease.lea_status = leastatus.lea_status" +
                                   " and " + isyDBC.isyNvl("leastatus.invoice_flag", "0") + " <> 0" +
                                   " and " + (b_generateinvoice ? "exists (select 1 from leaseadd where lealease_id = lealease.lealease_id and enkeltfaktura = 'E' and " + isyDBC.isyNvl("fakturert", "'N'") + " = 'N' union select 1 from leasesub where lealease_id = lealease.lealease_id and enkeltfaktura = 'E' and " + isyDBC.isyNvl("fakturert", "'N'") + " = 'N') and " :
                                                                  "exists (select 1 from leaseadd where lealease_id = lealease.lealease_id and enkeltfaktura = 'E' union select 1 from leasesub where lealease_id = lealease.lealease_id and enkeltfaktura = 'E') and ") +
                                   isyDBC.isyNvl("leaserep.pay_flag", "0") + " <> 0";
                    }
                    else
                    {
                        // Ordinary selection elsewhere: nothingtopay must be 0 or null, the status
                        // must be invoiceable and the payer must pay.
                        s_where = "where lealease.lealease_id = " + this.v_lealease_id +
                                   " and " + isyDBC.isyNvl("lealease.nothingtopay", "0") + " = 0" +
                                   " and lealease.lealease_id = leaserep.lealease_id" +
                                   " and lealease.lea_status = leastatus.lea_status" +
                                   " and " + isyDBC.isyNvl("leastatus.invoice_flag", "0") + " <> 0" +
                                   " and " + isyDBC.isyNvl("leaserep.pay_flag", "0") + " <> 0";
                    }

                }


                dt_lealease = new DataTable("lealease");
                s_value = ActiveDatabase.DatabaseHandler.GetDataTable(dt_lealease, s_leasesql + s_from + s_where);
                if (s_value != "OK")
                {
                    throw new DatabaseException(s_value);
                }
            }

            catch (DatabaseException dbex)
            {
                s_value = dbex.DatabaseMessage;
            }
            catch (Exception generalex)
            {
                s_value = generalex.Message;
            }
            return s_value;
        }

        /// <summary>
        /// Lists each missing contract field in one message joined by "; ", or returns OK. Status
        /// may be empty in the setup where the status table is not used.
        /// </summary>
        public static String CheckValidLeaseData(DataRow rec_lealease)
        {
            String errormessage = "";
            if (rec_lealease["lea_type"].ToString().Length == 0)
                errormessage = (errormessage.Length == 0 ? "" : errormessage + "; ") + "Kontraktstype er ikke satt";

            if (rec_lealease["lea_status"].ToString().Length == 0 && cStartData.CustomerID != "5337")
                errormessage = (errormessage.Length == 0 ? "" : errormessage + "; ") + "Kontraktsstatus er ikke satt";

            if (rec_lealease["leainv_type"].ToString().Length == 0)
                errormessage = (errormessage.Length == 0 ? "" : errormessage + "; ") + "Fakturatype er ikke satt";

            if (rec_lealease["leafreq_type"].ToString().Length == 0)
                errormessage = (errormessage.Length == 0 ? "" : errormessage + "; ") + "Betalingstermin er ikke satt";

            if (rec_lealease["rent_start_date"].ToString().Length == 0)
                errormessage = (errormessage.Length == 0 ? "" : errormessage + "; ") + "Startdato for leie er ikke satt";

            if (errormessage.Length == 0)
                errormessage = "OK";

            return errormessage;
        }

        /// <summary>
        /// Validates one detail row only in one customer setup and returns OK for every row
        /// elsewhere. Leased objects need cost_sq as their fallback amount, add-on items and
        /// deductions cost_unit.
        /// </summary>
        public static String CheckValidDetailData(DataRow rec_detail, Boolean b_enkeltfaktura)
        {
            String errormessage = "";

            if (cStartData.CustomerID == "5337")
            {
                String s_costfield = "cost_unit";
                if (rec_detail.Table.TableName.ToLower() == "leasepro")
                    s_costfield = "cost_sq";

                if (rec_detail["leaadd_id"].ToString().Length == 0)
                    errormessage = (errormessage.Length == 0 ? "" : errormessage + "; ") + "Kategori er ikke satt";

                // The leased-object check applies only to rows of a table with pro_code, so add-on
                // items and deductions skip it.
                if (rec_detail.Table.Columns.Contains("pro_code") && rec_detail["pro_code"].ToString().Length == 0 && rec_detail["probld_code"].ToString().Length == 0 && rec_detail["probldfloor_code"].ToString().Length == 0 &&
                    rec_detail["probldflat_code"].ToString().Length == 0 && rec_detail["probldrom_code"].ToString().Length == 0 && rec_detail["proground_code"].ToString().Length == 0 &&
                    rec_detail["proland_code"].ToString().Length == 0&& rec_detail["probldzone_code"].ToString().Length == 0)
                    errormessage = (errormessage.Length == 0 ? "" : errormessage + "; ") + "Leieobjekt er ikke satt";

                // Either a cost code or a project reference satisfies this check.
                if (rec_detail["ecocost_code"].ToString().Length == 0 && rec_detail["prosj_ref"].ToString().Length == 0)
                    errormessage = (errormessage.Length == 0 ? "" : errormessage + "; ") + "Hverken anlegg eller prosjekt er satt";

                if (rec_detail["credit_ecoact_code"].ToString().Length == 0)
                    errormessage = (errormessage.Length == 0 ? "" : errormessage + "; ") + "Artskode er ikke satt";

                if (!b_enkeltfaktura)
                {
                    if (rec_detail["cost_year"].ToString().Length == 0 && rec_detail["cost_month"].ToString().Length == 0 && rec_detail[s_costfield].ToString().Length == 0)
                        errormessage = (errormessage.Length == 0 ? "" : errormessage + "; ") + "Beløp er ikke satt";
                }
                else
                {
                    if (rec_detail["enkeltbelop"].ToString().Length == 0)
                        errormessage = (errormessage.Length == 0 ? "" : errormessage + "; ") + "Beløp er ikke satt";
                }

                if (errormessage.Length == 0)
                    errormessage = "OK";

                
            }
            else
                errormessage = "OK";

            return errormessage;
        }

        /// <summary>
        /// Checks a contract and shows its problems to the user. Returns false when the contract
        /// cannot be invoiced at all; detail warnings are shown but still return true.
        /// </summary>
        public Boolean CheckContract(String in_lealease_id, String s_periodtype)
        {
            String s_value = "OK";
            try
            {
                v_lealease_id = Convert.ToInt32(in_lealease_id);
                // The check uses the current year and period 1, so its date checks describe the
                // first period rather than a chosen one.
                this.periodtobeinvoiced = 1;
                this.invoiceyear = DateTime.Now.Year;
                this.invoicemonth = 1;

                String s_errormessage = "";

                s_value = FetchLealeaseData(false, false);
                if (s_value != "OK" || dt_lealease.Rows.Count == 0)
                {
                    if (cStartData.CustomerID == "5337")
                        throw new DatabaseException("Denne kontrakten kan ikke faktureres (kontrakten er vederlagsfri, er avsluttet eller har ingen betaler angitt)");
                    else
                        throw new DatabaseException("Denne kontrakten kan ikke faktureres (status ikke fakturerbar eller ingen betaler angitt)");
                }
                if (dt_lealease.Rows.Count > 0)
                {
                    foreach (DataRow rec_lealease in dt_lealease.Rows)
                    {
                        s_value = CheckValidLeaseData(rec_lealease);
                        if (s_value != "OK")
                        {
                            throw new DatabaseException(s_value);
                        }

                        // b_generate is false here, so the expiry and 45-day messages are not
                        // raised by the check.
                        s_value = SetInvoiceDates(rec_lealease, false, s_periodtype, false);
                        if (s_value != "OK")
                        {
                            throw new DatabaseException(s_value);
                        }

                        s_value = GetDetailData(false, false);
                        if (s_value != "OK")
                        {
                            throw new DatabaseException(s_value);
                        }

                        // Each detail table is validated separately, and all messages are
                        // collected before they are shown once.
                        foreach (DataRow rec_leasepro in this.dt_leasepro.Rows)
                        {
                            String errorcountadd = CheckValidDetailData(rec_leasepro, false);
                            if (errorcountadd != "OK")
                                s_errormessage = (s_errormessage.Length == 0 ? "" : s_errormessage + "; ") + errorcountadd;
                        }
                        foreach (DataRow rec_leaseadd in this.dt_leaseadd.Rows)
                        {
                            String errorcountadd = CheckValidDetailData(rec_leaseadd, false);
                            if (errorcountadd != "OK")
                                s_errormessage = (s_errormessage.Length == 0 ? "" : s_errormessage + "; ") + errorcountadd;
                        }
                        foreach (DataRow rec_leasesub in this.dt_leasesub.Rows)
                        {
                            String errorcountadd = CheckValidDetailData(rec_leasesub, false);
                            if (errorcountadd != "OK")
                                s_errormessage = (s_errormessage.Length == 0 ? "" : s_errormessage + "; ") + errorcountadd;
                        }

                        // Warnings are shown without failing the check.
                        if (s_errormessage.Length > 0)
                            cUserMessage.ShowMessage(s_errormessage);
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
                return false;
            }
            catch (Exception generalex)
            {
                cUserMessage.ShowMessage(generalex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Marks a new header as checked when its amount matches the payer's most recent logged
        /// invoice, so unchanged invoices need no manual check.
        /// </summary>
        private void SetCheckFlag(DataRow drlog)
        {
            // The most recent log row by date_run is the reference, whatever period it belongs to.
            DataTable dtlog = HelpClasses.GetDataTable("select total_amount from lealog where lealease_id = " + drlog["lealease_id"].ToString() + " and ecorep_id = " + drlog["ecorep_id"].ToString() + " order by date_run desc");
            if (dtlog.Rows.Count > 0)
            {
                try
                {
                    // Example: a latest logged amount of 10000 accepts 9999.5 or 10000.9, since
                    // the bounds are strict, but not 10001.
                    Double curlogamount = Convert.ToDouble(dtlog.Rows[0]["total_amount"]);
                    Double invamount = Convert.ToDouble(drlog["total_amount"]);
                    // An invoice within ±1 of the customer's latest logged amount is checked
                    // automatically. A missing or non-numeric amount leaves it unchecked.
                    if (curlogamount - 1 < invamount && curlogamount + 1 > invamount) //De samme
                    {
                        drlog["check_flag"] = -1;
                        drlog["check_id"] = cStartData.JTUser;
                        drlog["check_date"] = DateTime.Now;
                    }
                }
                catch
                {
                }
            }
        }

        private void SaveDataSet()
        {
            // Deleted rows go first, details before headers, and inserts go headers before
            // details, so detail rows never point at a missing header.
            HelpClasses.DeleteFromTable(ds_lea, "leaoutdet");
            HelpClasses.DeleteFromTable(ds_lea, "leaout");

            // UpdateTable writes rows that were loaded from an earlier run and changed here, such
            // as a reused header and its lines.
            String s_save = HelpClasses.UpdateTable(ds_lea, "leaout");
            if (s_save != "OK") throw new DatabaseException(s_save);
            s_save = HelpClasses.UpdateTable(ds_lea, "leaoutdet");
            if (s_save != "OK") throw new DatabaseException(s_save);

            s_save = HelpClasses.InsertIntoTable(ds_lea, "leaout");
            if (s_save != "OK") throw new DatabaseException(s_save);
            s_save = HelpClasses.InsertIntoTable(ds_lea, "leaoutdet");
            if (s_save != "OK") throw new DatabaseException(s_save);

            // After clearing, GeneratedInvoices is empty, and the next payer of the same run
            // starts with empty tables.
            ds_lea.Clear();

            // Forecast rows for periods that now have a real basis are removed, unless the
            // prognosis is always recomputed elsewhere.
            if (!UpdatePrognosisAlways)
            {

                // Dates are compared as integers with null treated as 0 on both sides, so a
                // forecast row matches only a basis with the same payer, year, period and period
                // dates.
                String deldetailsql = "delete from leaoutdet_prog where exists (select 1 from leaout_prog where leaout_prog.lealease_id = " + v_lealease_id + " and leaout_prog.leaout_id = leaoutdet_prog.leaout_id and exists ( select 1  from leaout  where leaout.lealease_id = leaout_prog.lealease_id and leaout.ecorep_id = leaout_prog.ecorep_id and " + isyDBC.isyNvl(isyDBC.isyDateToInt("leaout.inv_period_from"), "0") + " = " + isyDBC.isyNvl(isyDBC.isyDateToInt("leaout_prog.inv_period_from"), "0") + " and " + isyDBC.isyNvl(isyDBC.isyDateToInt("leaout.inv_period_to"), "0") + " = " + isyDBC.isyNvl(isyDBC.isyDateToInt("leaout_prog.inv_period_to"), "0") + " and " + isyDBC.isyNvl("leaout.year", "0") + " = " + isyDBC.isyNvl("leaout_prog.year", "0") + " and " + isyDBC.isyNvl("leaout.period", "0") + " = " + isyDBC.isyNvl("leaout_prog.period", "0") + " ) )";
                String delheadsql = "delete from leaout_prog where leaout_prog.lealease_id = " + v_lealease_id + " and exists ( select 1  from leaout  where leaout.lealease_id = leaout_prog.lealease_id and leaout.ecorep_id = leaout_prog.ecorep_id and " + isyDBC.isyNvl(isyDBC.isyDateToInt("leaout.inv_period_from"), "0") + " = " + isyDBC.isyNvl(isyDBC.isyDateToInt("leaout_prog.inv_period_from"), "0") + " and " + isyDBC.isyNvl(isyDBC.isyDateToInt("leaout.inv_period_to"), "0") + " = " + isyDBC.isyNvl(isyDBC.isyDateToInt("leaout_prog.inv_period_to"), "0") + " and " + isyDBC.isyNvl("leaout.year", "0") + " = " + isyDBC.isyNvl("leaout_prog.year", "0") + " and " + isyDBC.isyNvl("leaout.period", "0") + " = " + isyDBC.isyNvl("leaout_prog.period", "0") + " )";

                HelpClasses.RunDeleteCommand(deldetailsql);
                HelpClasses.RunDeleteCommand(delheadsql);
            }
        }

        /// <summary>
        /// Writes ds_lea into leaout_prog and leaoutdet_prog through the table-mapping overloads,
        /// in the same delete, update and insert order as SaveDataSet.
        /// </summary>
        private void SavePrognoseDataSet()
        {
            // A forecast is not written when a real basis already exists for the period.
            if (!existsinleaout)
            {
                HelpClasses.DeleteFromTable(ds_lea, "leaoutdet", "leaoutdet_prog", null, null);
                HelpClasses.DeleteFromTable(ds_lea, "leaout", "leaout_prog", null, null);

                HelpClasses.UpdateTable(ds_lea, "leaout", "leaout_prog", null, null);
                HelpClasses.UpdateTable(ds_lea, "leaoutdet", "leaoutdet_prog", null, null);

                HelpClasses.InsertIntoTable(ds_lea, "leaout", "leaout_prog", null, null);
                HelpClasses.InsertIntoTable(ds_lea, "leaoutdet", "leaoutdet_prog", null, null);
            }
            // The data set is cleared even when nothing was written, so a skipped forecast leaves
            // no rows for the next step.
            ds_lea.Clear();
        }

        /// <summary>
        /// Uses the invoice period the last SetInvoiceDates call left in v_date_from and v_date_to;
        /// on an object that has not run it, both are DateTime.MinValue.
        /// </summary>
        public String GenererEnkeltFaktura(Int32 in_lealease_id, out Boolean b_generated, Boolean b_generateinvoice, out Double amountExtraInvoices, Int32 invoiceyear, Int32 invoicemonth)
        {
            return this.GenererEnkeltFaktura(in_lealease_id, out b_generated, b_generateinvoice, out amountExtraInvoices, invoiceyear, invoicemonth, this.v_date_from, this.v_date_to);
        }

        /// <summary>
        /// Generates or forecasts one-off invoices for a contract between periodstart and periodend
        /// and returns the outcome text. amountExtraInvoices holds the summed one-off amounts of
        /// the period from the code path and 0 from the package path.
        /// </summary>
        public String GenererEnkeltFaktura(Int32 in_lealease_id, out Boolean b_generated, Boolean b_generateinvoice, out Double amountExtraInvoices, Int32 invoiceyear, Int32 invoicemonth, DateTime? periodstart, DateTime? periodend)
        {
            String s_value = "OK";
            String s_returnvalue = "OK";
            b_generated = false;
            amountExtraInvoices = 0;
            try
            {
                if (!brukdatabasepakkeforfakturering)
                    this.EnkeltFakturaFromCode(in_lealease_id, ref b_generated, b_generateinvoice, ref amountExtraInvoices, invoicemonth, periodstart, periodend, ref s_value);
                else
                    this.EnkeltFakturaFromDatabasePackage(in_lealease_id, b_generateinvoice, ref b_generated, ref s_value);

                s_returnvalue = s_value;
            }
            catch (DatabaseException dbex)
            {
                s_value = dbex.DatabaseMessage;
                s_returnvalue = s_value;
            }
            catch (Exception generalex)
            {
                s_value = generalex.Message;
                s_returnvalue = s_value;
            }

            return s_returnvalue;
        }

        private void EnkeltFakturaFromCode(Int32 in_lealease_id, ref Boolean b_generated, Boolean b_generateinvoice, ref Double amountExtraInvoices, Int32 invoicemonth, DateTime? periodstart,
                                                    DateTime? periodend, ref String sMessage)
        {
            // A null period bound throws on this cast and comes back as the returned message.
            DateTime datefrom = (DateTime)periodstart;
            DateTime dateto = (DateTime)periodend;
            v_lealease_id = in_lealease_id;
            // Before regenerating, unsent one-off bases due inside the period are removed. Credit
            // notes have type K and are left for the case handler.
            if (b_generateinvoice && this.v_lealease_id.ToString().Length > 0)
            {
                //Slette enkeltfakturaer som fortsatt ikke er fakturert
                //Ikke slette kredittnotaer, dem må saksbehandler slette selv
                sMessage = HelpClasses.RunDeleteCommand("delete from leaoutdet where leaout_id in (select leaout_id from leaout where " +
                                                  isyDBC.isyDateToInt("date_due") + " >= " + isyDBC.isyDateToInt(datefrom) + " and " +
                                                  isyDBC.isyDateToInt("date_due") + " <= " + isyDBC.isyDateToInt(dateto) + " and inv_type = 'E'" +
                                                  " and lealease_id = " + this.v_lealease_id + ")");

                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }
                
                // The header delete uses the same date and type filter and runs after the lines
                // are gone.
                sMessage = HelpClasses.RunDeleteCommand("delete from leaout where " +
                                                  isyDBC.isyDateToInt("date_due") + " >= " + isyDBC.isyDateToInt(datefrom) + " and " +
                                                  isyDBC.isyDateToInt("date_due") + " <= " + isyDBC.isyDateToInt(dateto) + " and inv_type = 'E'" +
                                                  " and lealease_id = " + this.v_lealease_id);

                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }
            }

            v_lealease_id = in_lealease_id;

            sMessage = FetchLealeaseData(true, b_generateinvoice);

            // CreateDataSet starts from empty tables, so a one-off run never reuses an existing
            // basis.
            sMessage = CreateDataSet();
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }

            if (dt_lealease.Rows.Count > 0)
            {
                Int32 i_tempcounter = -1;
                // One pass per paying payer; each pass builds its own headers.
                foreach (DataRow rec_lealease in dt_lealease.Rows)
                {
                    DataRow drlog = null;
                    // The first header is created before the items are priced, because
                    // InsertNewInvoiceDetail stamps each new line with v_leaout_id and pricing
                    // needs the payer share set here.
                    InsertNewExtraInvoice(b_generateinvoice, invoicemonth, ref i_tempcounter, rec_lealease, ref drlog);

                    sMessage = GetDetailData(true, b_generateinvoice);
                    if (sMessage != "OK")
                    {
                        throw new DatabaseException(sMessage);
                    }

                    // Add-on items and deductions both go through the one-off branch of
                    // AddForLeaseAdd; their lines land in the same detail table in that order.
                    AddForLeaseAdd(dt_leaseadd, b_generateinvoice, true);
                    AddForLeaseAdd(dt_leasesub, b_generateinvoice, true);

                    // MinValue marks "no due date seen yet", so the first line with a date starts
                    // a new grouping.
                    this.f_date_due = DateTime.MinValue;

                    Boolean first = true;
                    Double total = 0;
                    // Consecutive lines with the same due date share a header, and a new date
                    // starts a new one. Example: lines due 1 March, 1 March and 1 June give two
                    // headers, the first with two lines. A line without a due date stays on the
                    // current header and resets the tracked date, so the next dated line opens a
                    // new header.
                    foreach (DataRow rec_leasedet in ds_lea.Tables["leaoutdet"].Rows)
                    {
                        if (first)
                            total = rec_leasedet["det_amount"].ToString().Length > 0 ? Convert.ToDouble(rec_leasedet["det_amount"]) : 0;
                        else
                        {
                            if (rec_leasedet["date_due"].ToString().Length > 0)
                            {
                                if (Convert.ToDateTime(rec_leasedet["date_due"]).Date != this.f_date_due.Date)
                                {
                                    InsertNewExtraInvoice(b_generateinvoice, invoicemonth, ref i_tempcounter, rec_lealease, ref drlog);
                                    total = rec_leasedet["det_amount"].ToString().Length > 0 ? Convert.ToDouble(rec_leasedet["det_amount"]) : 0;
                                }
                                else
                                    total = total + (rec_leasedet["det_amount"].ToString().Length > 0 ? Convert.ToDouble(rec_leasedet["det_amount"]) : 0);
                            }
                            else
                                total = total + (rec_leasedet["det_amount"].ToString().Length > 0 ? Convert.ToDouble(rec_leasedet["det_amount"]) : 0);
                        }
                        first = false;
                        // Each line moves to the current header, whose total and due date are
                        // rewritten after every line, so the group's last line leaves them final.
                        rec_leasedet["leaout_id"] = drlog["leaout_id"];
                        drlog["total_amount"] = Math.Round(total);
                        drlog["date_due"] = rec_leasedet["date_due"];
                        if (rec_leasedet["date_due"].ToString().Length > 0)
                            this.f_date_due = Convert.ToDateTime(rec_leasedet["date_due"]);
                        else
                            this.f_date_due = DateTime.MinValue;

                    }

                    if (ds_lea.Tables["leaoutdet"].Rows.Count > 0)
                    {
                        List<DataRow> lstnotwithindates = new List<DataRow>();
                        // Lines to drop are collected first and deleted after the loop, since
                        // deleting inside a foreach over the rows would change the collection
                        // being walked.
                        foreach (DataRow irow in ds_lea.Tables["leaoutdet"].Rows)
                        {
                            bool b_alreadyinvoiced = false;
                            if (irow["leasedet_type"].ToString() == "leaseadd")
                                b_alreadyinvoiced = HelpClasses.GetDBInt("select count(*) from leaseadd where leaseadd_id = " + irow["leasedet_id"].ToString() + " and fakturert = 'J'") > 0;
                            else if (irow["leasedet_type"].ToString() == "leasesub")
                                b_alreadyinvoiced = HelpClasses.GetDBInt("select count(*) from leasesub where leasesub_id = " + irow["leasedet_id"].ToString() + " and fakturert = 'J'") > 0;

                            // Any basis line for the same payer and detail counts, whatever its
                            // period; unsent one-off bases in this period were deleted above when
                            // generating, so they do not block regeneration.
                            bool b_alreadygenerated = HelpClasses.GetDBInt("select count(*) from leaout inner join leaoutdet on leaout.leaout_id = leaoutdet.leaout_id where leaout.ecorep_id = " + rec_lealease["ecorep_id"].ToString() + " and leaoutdet.leasedet_id = " + irow["leasedet_id"].ToString() + " and leaoutdet.leasedet_type = '" + irow["leasedet_type"].ToString() + "'") > 0;

                            if (irow["date_due"].ToString().Length > 0)
                            {
                                DateTime dateDue = Convert.ToDateTime(irow["date_due"]);
                                // Only lines due inside the period with an amount are kept. Lines
                                // already invoiced or already in a basis are dropped to avoid the
                                // unique index.
                                if (dateDue.Date >= datefrom.Date && dateDue.Date <= dateto.Date)
                                {
                                    // amountExtraInvoices sums every dated line in the period with
                                    // an amount, before already-invoiced lines are dropped.
                                    if (irow["det_amount"].ToString().Length > 0)
                                        amountExtraInvoices = amountExtraInvoices + Convert.ToDouble(irow["det_amount"]);
                                    else
                                        lstnotwithindates.Add(irow); // innenfor datoperioden, men uten beløp
                                    if (b_alreadyinvoiced || b_alreadygenerated)
                                        lstnotwithindates.Add(irow); // Vil generere men kommer i konflikt med unique indeks
                                }
                                else
                                    lstnotwithindates.Add(irow); // Utenfor datoperioden               
                            }
                            else
                                lstnotwithindates.Add(irow); // Ingen forfallsdato       
                            
                        }

                        if (lstnotwithindates.Count > 0)
                        {
                            foreach (DataRow row in lstnotwithindates)
                            {
                                // Deleting a row that was only added removes it from the table at
                                // once, so the counts below see only the kept lines.
                                row.Delete();
                            }
                        }


                        List<DataRow> lstnodetails = new List<DataRow>();
                        foreach (DataRow row in ds_lea.Tables["leaout"].Rows)
                        {
                            // Header totals are recomputed after pruning. Headers left at zero or
                            // empty are removed.
                            row["total_amount"] = ds_lea.Tables["leaoutdet"].Compute("Sum(det_amount)", "leaout_id = " + row["leaout_id"].ToString());
                            if (row["total_amount"].ToString().Length == 0 || row["total_amount"].ToString() == "0")
                                lstnodetails.Add(row);
                        }
                        foreach (DataRow row in lstnodetails)
                        {
                            row.Delete(); 
                        }
                    }

                    if (b_generateinvoice)
                    {
                        // With no lines left nothing is saved and b_generated stays false; the
                        // text is returned as the outcome.
                        if (ds_lea.Tables["leaoutdet"].Rows.Count == 0)
                        {
                            sMessage = "Fant ikke noe å fakturere for denne enkeltfakturaen";
                        }
                        else
                        {
                            SaveDataSet();
                            b_generated = true;
                            sMessage = "Fakturagrunnlag for enkeltfaktura er generert";
                        }
                    }
                    else
                    {
                        // existsinleaout is not reset in this path, so on an object that ran
                        // Generate first, as UpdateYearPriceOneContract does, that run's value
                        // decides whether these forecast rows are written.
                        if (ds_lea.Tables["leaoutdet"].Rows.Count > 0)
                            SavePrognoseDataSet();
                    }
                }
            }
        }

        /// <summary>
        /// Hands one-off generation to the database procedure with fixed year and month arguments.
        /// Forecast calls do nothing here, so amountExtraInvoices stays 0.
        /// </summary>
        private void EnkeltFakturaFromDatabasePackage(Int32 in_lealease_id, Boolean b_generateinvoice, ref Boolean b_generated, ref String sMessage)
        {
            if (b_generateinvoice)
            {
                // The package always receives January of the current year, whatever period the
                // caller asked for.
                Int32 invoicemonth = 1;
                Int32 invoiceyear = DateTime.Now.Year;
                // Success is judged by whether the number of rows in leaout grew.
                Int32 recordsbeforeinsert = HelpClasses.GetDBInt("select count(*) from leaout");
                Int32 rowsaffected = 0;
                ActiveDatabase.DatabaseHandler.NewStoredProcedureCommand("lea_inv_fdv.leaf_inv_lease");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "lealease_id", "number", 0, in_lealease_id, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_year", "number", 0, invoiceyear, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_month", "number", 0, invoicemonth, "In");
                // Inside this branch b_generateinvoice is true, so inv_forecast is always 0;
                // inv_onetimeinv 1 asks for one-off processing.
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_forecast", "number", 0, b_generateinvoice ? 0 : 1, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_onetimeinv", "number", 0, 1, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_checked", "number", 0, 0, "In");

                sMessage = ActiveDatabase.DatabaseHandler.ExecuteStoredProcedureSQL(ref rowsaffected);
                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }

                Int32 recordsafterinsert = HelpClasses.GetDBInt("select count(*) from leaout");
                if (recordsafterinsert > recordsbeforeinsert)
                {
                    sMessage = "Fakturagrunnlag generert";
                    b_generated = true;
                }
                else
                {
                    sMessage = "Ingen nye fakturagrunnlag ble laget";
                    b_generated = false;
                }

            }
        }

        /// <summary>
        /// Adds a new one-off header of type E for the payer and makes it current by setting
        /// v_leaout_id. The caller sets its due date; year and period are not filled.
        /// </summary>
        private void InsertNewExtraInvoice(Boolean b_generateinvoice, Int32 invoicemonth, ref Int32 i_tempcounter, DataRow rec_lealease, ref DataRow drlog)
        {
            String add = "";
            if (!b_generateinvoice)
                add = "_prog";

            drlog = dtleaout.NewRow();

            // Forecast headers take their ids from the leaout_prog sequence.
            v_leaout_id = HelpClasses.NextSequenceId("leaout" + add + "__leaout_id");

            drlog["leaout_id"] = v_leaout_id;
            dtleaout.Rows.Add(drlog);

            drlog["inv_type"] = "E";
            drlog["lealease_id"] = v_lealease_id;
            drlog["ecocompany_code"] = rec_lealease["ecocompany_code"];
            drlog["fsmodule"] = rec_lealease["fsmodule"];
            drlog["description"] = rec_lealease["description"];
            drlog["lease_ident"] = rec_lealease["lease_ident"];
            drlog["ecorep_id"] = rec_lealease["ecorep_id"];
            // Address and our_ref are looked up per header, so every group header of a payer
            // repeats the same lookups.
            drlog["repaddress_id"] = FindAddressID(rec_lealease["repaddress_id"].ToString(), rec_lealease["ecorep_id"].ToString());
            drlog["our_ref"] = OurRef(rec_lealease["contr_fsuser_code"].ToString());
            // An empty your_ref falls back to the payer's name.
            drlog["your_ref"] = rec_lealease["your_ref"].ToString().Length == 0 ? rec_lealease["rep_name"] : rec_lealease["your_ref"];
            drlog["your_orderer"] = rec_lealease["your_orderer"];
            // invoicemonth 0 records the current month instead.
            if (invoicemonth == 0)
                drlog["gen_month"] = DateTime.Now.Month;
            else
                drlog["gen_month"] = invoicemonth;

            if (rec_lealease["lserep_pct"].ToString().Length > 0)
                lserep_pct = Convert.ToDouble(rec_lealease["lserep_pct"]);
            else
                lserep_pct = 100;
        }

  #endregion

  #region Prosess 'One Contract'

        /// <summary>
        /// Generates or forecasts the invoice basis of one contract for one period and returns the
        /// outcome text or DoNotShow. in_period is a month when s_periodtype is M and a period
        /// number when it is P; b_adjustduedate moves past due dates to today.
        /// </summary>
        public String Generate(Boolean in_suppressMessage, Int32 in_lealease_id, Int32 in_year, Int32 in_period,
                                      Boolean b_adjustduedate, String s_periodtype, Boolean b_generateinvoice, out Boolean b_generated, out Double total_amount_period)
        {
            // Per-call state is reset, so a reused object does not carry an earlier contract's
            // errors or message flags.
            errormessage = "";
            String s_value = "OK";
            String s_returnvalue = "OK";
            // b_generated starts true and is cleared when a step saves nothing or an exception is
            // thrown.
            b_generated = true;
            showMessage = true;
            suppressMessage = in_suppressMessage;
            total_amount_period = 0;
            try
            {
                if (!brukdatabasepakkeforfakturering)
                    this.GenerateFromCode(in_lealease_id, in_year, in_period, b_adjustduedate, s_periodtype, b_generateinvoice, ref b_generated, ref total_amount_period, ref s_value);
                else
                    this.GenerateFromDatabasePackage(in_lealease_id, in_year, in_period, s_periodtype, b_generateinvoice, ref b_generated, ref s_value);

                s_returnvalue = s_value;
            }

            catch (DatabaseException dbex)
            {
                b_generated = false;
                s_value = dbex.DatabaseMessage;
                s_returnvalue = s_value;
            }
            catch (Exception generalex)
            {
                b_generated = false;
                s_value = generalex.Message;
                s_returnvalue = s_value;
            }

            // Returns "DoNotShow" only when message suppression was requested and a step has
            // cleared showMessage, which routine outcomes such as "already generated" or
            // "generated OK" do.
            if (!this.showMessage && this.suppressMessage)
                s_returnvalue = "DoNotShow";

            return s_returnvalue;
        }

        /// <summary>
        /// Hands generation to the database procedure. Forecast calls do nothing here, and Generate
        /// then returns OK with b_generated still true.
        /// </summary>
        private void GenerateFromDatabasePackage(Int32 in_lealease_id, Int32 in_year, Int32 in_period, String s_periodtype, Boolean b_generateinvoice, ref Boolean b_generated, ref String sMessage)
        {
            if (b_generateinvoice)
            {
                Int32 invoicemonth = in_period;

                // Turns a period number into its first month. Example: quarterly period 2 gives (2
                // * 3) - 2 = 4.
                if (s_periodtype == "P" && this.freqtype != null && this.freqtype.Length > 0)
                {
                    // Example: tertial (M4) period 3 gives (3 * 4) - 3 = 9; an unknown or empty
                    // frequency passes the number through unchanged.
                    if (this.freqtype == "M1")
                        invoicemonth = in_period;
                    else
                    if (this.freqtype == "M2")
                        invoicemonth = (in_period * 2) - 1;
                    else
                    if (this.freqtype == "M3")
                        invoicemonth = (in_period * 3) - 2;
                    else
                    if (this.freqtype == "M4")
                        invoicemonth = (in_period * 4) - 3;
                    else
                    if (this.freqtype == "M6")
                        invoicemonth = (in_period * 6) - 5;
                    else
                    if (this.freqtype == "M12")
                        invoicemonth = 1;
                }

                Int32 recordsbeforeinsert = HelpClasses.GetDBInt("select count(*) from leaout");
                Int32 rowsaffected = 0;
                ActiveDatabase.DatabaseHandler.NewStoredProcedureCommand("lea_inv_fdv.leaf_inv_lease");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "lealease_id", "number", 0, in_lealease_id, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_year", "number", 0, in_year, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_month", "number", 0, invoicemonth, "In");
                // Generate sets b_generated to true on entry, so this passes 0.
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_forecast", "number", 0, b_generated ? 0 : 1, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_onetimeinv", "number", 0, 0, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_checked", "number", 0, 0, "In");

                sMessage = ActiveDatabase.DatabaseHandler.ExecuteStoredProcedureSQL(ref rowsaffected);
                if (sMessage != "OK")
                {
                    throw new DatabaseException(sMessage);
                }

                Int32 recordsafterinsert = HelpClasses.GetDBInt("select count(*) from leaout");
                if (recordsafterinsert > recordsbeforeinsert)
                {
                    // The message names the period number, not the month passed to the procedure.
                    sMessage = "Fakturagrunnlag generert for periode " + in_period.ToString();
                }
                else
                {
                    sMessage = "Ingen nye fakturagrunnlag ble laget";
                    b_generated = false;
                }

            }
        }

        /// <summary>
        /// Code path of Generate. After preparing the run state, it computes dates, regulation and
        /// the already-invoiced state for each payer row, builds the header and lines and saves
        /// them through SaveInvoice. Any failure is thrown as DatabaseException for Generate to
        /// turn into text.
        /// </summary>
        private void GenerateFromCode(Int32 in_lealease_id, Int32 in_year, Int32 in_period,
                                       Boolean b_adjustduedate, String s_periodtype, Boolean b_generateinvoice, ref Boolean b_generated, ref Double total_amount_period,
                                       ref String sMessage)
        {
            this.v_lealease_id = in_lealease_id;
            this.invoiceyear = in_year;
            this.invoicemonth = in_period;
            this.periodtobeinvoiced = in_period;
            // Reset here because only SetInvoiceDataRow's forecast check may set it for this run.
            this.existsinleaout = false;

            // Returns OK or throws; afterwards dt_lealease is filled and ds_lea is empty.
            sMessage = this.FetchContractIfValid(b_generateinvoice);
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }

            Double total_invoice_amount = 0;

            if (dt_lealease.Rows.Count > 0)
            {
                Boolean b_already_invoiced = false;
                // Each row is one paying payer of the contract; the header, lines and totals are
                // built per payer.
                foreach (DataRow rec_lealease in dt_lealease.Rows)
                {

                    sMessage = CheckValidLeaseData(rec_lealease);
                    if (sMessage != "OK")
                    {
                        throw new DatabaseException(sMessage);
                    }

                    sMessage = SetInvoiceDates(rec_lealease, b_adjustduedate, s_periodtype, true);
                    // Date problems stop real generation, but a forecast continues with the dates
                    // that were set.
                    if (sMessage != "OK" & b_generateinvoice)
                    {
                        throw new DatabaseException(sMessage);
                    }
                    
                    // Cleared first so a regulation found for an earlier payer does not apply to
                    // this one.
                    this.toberegulatedthisperiod = false;
                    DataSet dsreg = this.CheckRegulation(rec_lealease, b_generateinvoice);


                    Boolean b_invchanged = false;
                    // Also caches the previous log lines in dtpreviousInvoicedetails when the
                    // frequency changed, for use by the steps below.
                    b_already_invoiced = CheckIfAlreadyInvoiced(rec_lealease, out b_invchanged);

                    Boolean b_donotshowinvoice = false;
                    // Only real generation skips a logged period, and only with the log-skip
                    // parameter; forecasts, and runs without the parameter, go on to compare with
                    // the log.
                    if (b_generateinvoice && b_already_invoiced && this.doNotGenerateInvoiceForPeriodsInLog)
                        b_donotshowinvoice = true;
                    String str_periode = this.v_date_from.ToShortDateString() + " - " + this.v_date_to.ToShortDateString();
                    if (!b_donotshowinvoice)
                    {
                        DataRow drlog = this.SetInvoiceDataRow(b_generateinvoice, rec_lealease);

                        // Detail rows are reloaded per payer, so dates clamped for one payer do
                        // not carry over to the next.
                        sMessage = this.GetDetailData(false, b_generateinvoice);
                        if (sMessage != "OK")
                        {
                            throw new DatabaseException(sMessage);
                        }

                        // For forecasts the regulated prices are applied in memory only, because
                        // Regulering was told not to save.
                        if (toberegulatedthisperiod && !b_generateinvoice && dsreg != null)
                            this.SetRegulationForEstimated(dsreg);

                        // Season limits are computed after the details load, because they come
                        // from the detail rows.
                        this.SetSeasonData(rec_lealease);

                        // The leased-object total is assigned rather than added, so each payer
                        // starts from zero.
                        total_invoice_amount = this.AddForLeasePro(b_generateinvoice);

                        Double dlea = this.AddForLeaseAdd(this.dt_leaseadd, b_generateinvoice, false);

                        total_invoice_amount = total_invoice_amount + dlea;

                        dlea = this.AddForLeaseAdd(this.dt_leasesub, b_generateinvoice, false);

                        total_invoice_amount = total_invoice_amount + dlea;

                        // The header total is rounded to whole units, matching the rounded lines
                        // it sums.
                        drlog["total_amount"] = Math.Round(total_invoice_amount);

                        Boolean findmoreinvoices = false;
                        // For a period already invoiced, or one with a changed frequency,
                        // generation turns the basis into an additional invoice against the log,
                        // while a forecast reports the logged total.
                        if (b_already_invoiced || b_invchanged)
                        {
                            // findmoreinvoices comes back true when any line differs from the log,
                            // and is handed to SaveInvoice as its b_invchanged.
                            if (b_generateinvoice)
                                this.CheckPreviousInvoices(rec_lealease, drlog, ref findmoreinvoices);
                            else //Prognose for samlet beløp som er fakturert og som skal faktureres
                                total_amount_period = GetTotalAmountForeCast(total_amount_period, rec_lealease);
                        }
                        else
                            if (!b_generateinvoice)
                                {
                                    // The forecast for a period that already has a real basis uses
                                    // that basis's stored total.
                                    if (existsinleaout)
                                        total_invoice_amount = HelpClasses.GetDBDouble("select total_amount from leaout " +
                                                         " where inv_type = 'F' and " + isyDBC.isyNvl("credit_flag", "0") + " = 0 and lealease_id = " + this.v_lealease_id.ToString() +
                                                         " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() +
                                                         " and year = " + this.invoiceyear.ToString() +
                                                         " and period = " + this.i_periodno.ToString());

                                    total_amount_period = total_invoice_amount + total_amount_period;
                                }

                        // SaveInvoice is only reached when a header row exists. Otherwise the
                        // period is reported as already present.
                        if (this.ds_lea.Tables["leaout"].Rows.Count > 0)
                            this.SaveInvoice(str_periode, b_generateinvoice, ref b_generated, ref sMessage, b_already_invoiced, drlog, findmoreinvoices);
                        else
                        {
                            b_generated = false;
                            this.showMessage = false;
                            sMessage = "Fakturagrunnlag for angitt periode (Periode " + str_periode + ") eksisterer allerede";
                        }
                    }
                    else
                    {
                        b_generated = false;
                        this.showMessage = false;
                        sMessage = "Allerede fakturert for angitt periode (Periode " + str_periode + ")";
                    }
                }
            }
            else
            {
                b_generated = false;
                throw new DatabaseException("Denne kontrakten kan ikke faktureres");
            }
        }

        /// <summary>
        /// Saves the basis or the forecast, and decides the outcome message and whether it is
        /// shown. Its b_invchanged is the caller's findmoreinvoices, not the frequency-change flag.
        /// </summary>
        private void SaveInvoice(String periodtext, Boolean b_generateinvoice, ref Boolean b_generated, ref String sMessage, Boolean b_already_invoiced, DataRow drlog, Boolean b_invchanged)
        {
            if (this.ds_lea.Tables["leaoutdet"].Rows.Count == 0)
            {
                b_generated = false;
                // A period already logged with no differences yields nothing to add; the message
                // is routine and hidden under suppression.
                if (b_already_invoiced && !b_invchanged)
                {
                    b_generated = false;
                    this.showMessage = false;

                    sMessage = "Kontrakten er allerede fakturert for perioden (Periode " + periodtext + ") - fant ikke noe å tilleggsfakturere";
                }
                else
                {
                    // Validation errors gathered during pricing are appended to explain the
                    // missing lines.
                    if (errormessage.Length > 0)
                        sMessage = "Fant ikke noe å fakturere for denne kontrakten; " + errormessage;
                    else
                        sMessage = "Fant ikke noe å fakturere for denne kontrakten";

                    if (this.d_rent_end_date.Date < DateTime.Now.Date)
                        showMessage = false;  //Kontraktene er utgått
                }
            }
            else
            {
                if (b_already_invoiced && !b_invchanged)
                {
                    b_generated = false;
                    this.showMessage = false;

                    sMessage = "Kontrakten er allerede fakturert for perioden (Periode " + periodtext + ") - fant ikke noe å tilleggsfakturere";
                }
                else
                {
                    if (b_generateinvoice)
                    {
                        // The check flag is set before saving so it is written with the header.
                        SetCheckFlag(drlog);
                        SaveDataSet();
                    }
                    else
                        SavePrognoseDataSet();

                    // After saving, a database function validates the basis. A non-OK result
                    // becomes an exception.
                    sMessage = HelpClasses.GetDBText("select isy_fakt.CheckValidInvoiceBase(" + v_lealease_id + ") from dual").ToString();
                    if (sMessage == "OK")
                    {
                        // An additional invoice keeps its message visible, because it changes a
                        // period that was already invoiced.
                        if (b_already_invoiced)
                        {                        
                            sMessage = "Fakturagrunnlag for angitt periode (Periode " + periodtext + ") er generert på nytt - periode er tidligere fakturert, fakturagrunnlag er endret i forhold til tidligere fakturering";
                        }
                        else
                        {
                            sMessage = "Fakturagrunnlag for angitt periode (Periode " + periodtext + ") er generert";
                            this.showMessage = false;
                        }
                    }
                    else
                    {
                        throw new DatabaseException(sMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the current period is already invoiced for the payer, and reports
        /// through freqchanged whether this year's log has another frequency.
        /// </summary>
        private Boolean CheckIfAlreadyInvoiced(DataRow rec_lealease, out Boolean freqchanged)
        {
            if (this.dtpreviousInvoicedetails != null)
            {
                // Cached previous details from an earlier contract must not leak into this one.
                this.dtpreviousInvoicedetails.Clear();
                this.dtpreviousInvoicedetails = null;
            }

            //Sjekker om kontrakten er bytta ut - og om den hadde en annen frekvens enn den burde for året
            Boolean freqchg = HelpClasses.GetDBInt("select count(*) from lealog where " + isyDBC.isyNvl("credit_flag", "0") + " <> - 1 " +
                                                     " and lealease_id = " + v_lealease_id + " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() +
                                                     " and leafreq_type <> '" + rec_lealease["leafreq_type"].ToString() + "'" +
                                                     " and year = " + invoiceyear) > 0;
            freqchanged = freqchg;
            // Example: a year logged with M12 and now run with M3 finds the M12 row, so the
            // comparison goes through the rescaling in GetPreviousInvoices.
            if (freqchg)
            {
                Boolean finout = false;
                this.dtpreviousInvoicedetails = this.GetPreviousInvoices(rec_lealease, out finout);
                return finout;
            }
            else
            {
                // With this parameter the check ignores the customer, so any customer's logged
                // invoice blocks the period.
                if (this.doNotGenerateInvoiceForPeriodsInLog)
                    return (HelpClasses.GetDBInt("select count(*) from lealog" +
                                                   " where " + isyDBC.isyNvl("credit_flag", "0") + " <> - 1" +
                                                   " and inv_type = 'F'" +
                                                   " and lealease_id = " + this.v_lealease_id +
                                                   " and year = " + this.invoiceyear +
                                                   " and period = " + this.i_periodno) > 0);
                else
                    return (HelpClasses.GetDBInt("select count(*) from lealog" +
                                                   " where " + isyDBC.isyNvl("credit_flag", "0") + " <> - 1" +
                                                   " and inv_type = 'F'" +
                                                   " and lealease_id = " + this.v_lealease_id +
                                                   " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() +
                                                   " and year = " + this.invoiceyear +
                                                   " and period = " + this.i_periodno) > 0);
            }
        }

        /// <summary>
        /// Adds what was already invoiced for the period to total_amount_period for the forecast.
        /// With a changed frequency it sums the rescaled previous lines; otherwise it sums the
        /// logged totals for this payer, year and period.
        /// </summary>
        private Double GetTotalAmountForeCast(Double total_amount_period, DataRow rec_lealease)
        {
            if (HelpClasses.GetDBInt("select count(*) from lealog where lealease_id = " + v_lealease_id + " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() +
                                      " and leafreq_type <> '" + rec_lealease["leafreq_type"].ToString() + "'" +
                                      " and year = " + this.invoiceyear) > 0)
            {
                // The lines cached by CheckIfAlreadyInvoiced are reused when present.
                DataTable dtpreviousforeCast = this.dtpreviousInvoicedetails;
                if (dtpreviousforeCast == null)
                {
                    Boolean finout = false;
                    dtpreviousforeCast = GetPreviousInvoices(rec_lealease, out finout);
                }
                // Forecast with a changed frequency: the sum of earlier lines rescaled to this
                // period, plus what is already accumulated.
                total_amount_period = Convert.ToDouble(dtpreviousforeCast.Compute("sum(det_amount)", "")) + total_amount_period;
            }
            else
            {
                // Null totals inside the sum count as 0.
                total_amount_period = HelpClasses.GetDBDouble("select sum(" + isyDBC.isyNvl("total_amount", "0") + ") from lealog where lealease_id = " + this.v_lealease_id + " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() +
                                      " and year = " + this.invoiceyear +
                                      " and period = " + this.i_periodno) + total_amount_period;
            }
            return total_amount_period;
        }

        private DataTable GetPreviousInvoices(DataRow rec_lealease, out Boolean alreadyinvoiced)
        {
            return GetPreviousInvoices(rec_lealease, out alreadyinvoiced, false);
        }

        /// <summary>
        /// Returns the log lines that belong to the current period as a lealogdet-shaped table and
        /// sets alreadyinvoiced. After a frequency change, lines of this year's F invoices covering
        /// or inside the period are merged per detail and rescaled; otherwise the lines of this
        /// period's invoices are returned as they are.
        /// </summary>
        private DataTable GetPreviousInvoices(DataRow rec_lealease, out Boolean alreadyinvoiced, Boolean fromtestrun)
        {
            Boolean freqchanged = false;
            // fromtestrun forces the frequency-change path and takes the log headers from
            // dtpreviousInvoices instead of the database.
            if(!fromtestrun)
                freqchanged = HelpClasses.GetDBInt("select count(*) from lealog where lealease_id = " + v_lealease_id + " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() +
                                " and leafreq_type <> '" + rec_lealease["leafreq_type"].ToString() + "'" +
                                " and year = " + this.invoiceyear) > 0;
            else
                freqchanged = true;

            DataTable dtlog = null;
            DataTable dt = null;
            dt = HelpClasses.CreateDataTable("lealogdet");
            if (freqchanged)
            {
                if(!fromtestrun)
                    dtlog = HelpClasses.GetDataTable("select * from lealog where inv_type = 'F'" + 
                                    " and " + isyDBC.isyNvl("credit_flag", "0") + " <> -1 and lealease_id = " + v_lealease_id + " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() +
                                    " and year = " + this.invoiceyear + " order by inv_period_from");
                else
                    dtlog = this.dtpreviousInvoices;

                Hashtable htlines = new Hashtable();
                List<DataRow> additionalrows = new List<DataRow>();
                // Sentinels for the earliest start and latest end; with no log rows they stay put
                // and the coverage test below gives false.
                DateTime firstdateinlog = DateTime.MaxValue;
                DateTime lastdateinlog = DateTime.MinValue;
                Boolean investigate = true;
                foreach (DataRow dr in dtlog.Rows)
                {
                    DateTime logfrom = DateTime.MinValue;
                    if(dr["inv_period_from"].ToString().Length > 0)
                        logfrom = Convert.ToDateTime(dr["inv_period_from"]);

                    DateTime logto = DateTime.MinValue;
                    if (dr["inv_period_to"].ToString().Length > 0)
                        logto = Convert.ToDateTime(dr["inv_period_to"]);

                    if (firstdateinlog.Date > logfrom.Date)
                        firstdateinlog = logfrom;

                    if (lastdateinlog.Date < logto.Date)
                        lastdateinlog = logto;

                    // The logged row's own frequency decides whether it is compared as a covering
                    // period or as a part of the current one.
                    Int32 inperiodfreq = MonthsInPeriod(dr["leafreq_type"].ToString());
                    DataTable dtlogdetraw = HelpClasses.CreateDataTable("lealogdet");
                    // A log entry only counts if its period covers the current one, or lies inside
                    // it when the current period is longer.
                    if (this.months_in_period <= inperiodfreq)
                    {
                        if(this.v_date_from.Date >= logfrom.Date && this.v_date_to.Date <= logto.Date)
                            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtlogdetraw, "select lealogdet.* from lealog inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id where " + 
                                                     isyDBC.isyNvl("lealog.inv_type","'F'") + " <> 'E' and lealogdet.leaout_id = " + dr["leaout_id"].ToString());
                    }
                    else
                    {
                        // Example: monthly rows logged for April, May and June all lie inside an
                        // April–June quarter, and their lines for the same detail add up, three
                        // times 1000 giving 3000.
                        if(logfrom.Date >= this.v_date_from.Date && logto.Date <= this.v_date_to.Date)
                            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtlogdetraw, "select lealogdet.* from lealog inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id where " + 
                                                     isyDBC.isyNvl("lealog.inv_type","'F'") + " <> 'E' and lealogdet.leaout_id = " + dr["leaout_id"].ToString());
                    }
                    
                    foreach (DataRow logdetdr in dtlogdetraw.Rows)
                    {
                        String logdetlogkey = logdetdr["leasedet_type"].ToString() + logdetdr["leasedet_id"].ToString();
                        Decimal det_amount = 0;
                        if (logdetdr["det_amount"].ToString().Length > 0)
                            det_amount = Convert.ToDecimal(logdetdr["det_amount"]);
                        // A correction amount, when present, replaces the original amount as the
                        // logged value.
                        if (logdetdr["det_amount_correction"].ToString().Length > 0)
                            det_amount = Convert.ToDecimal(logdetdr["det_amount_correction"]);
                        Boolean addrow = true;
                        if (inperiodfreq > this.months_in_period)
                        {
                            // An earlier invoice with a longer period is scaled down to the
                            // current period length. Example: 12000 logged yearly, now quarterly,
                            // gives 12000 / (12 / 3) = 3000.
                            det_amount = det_amount / ((Decimal)inperiodfreq / (Decimal)this.months_in_period);
                        }

                        // Lines for the same detail from several logged invoices are summed under
                        // one key (type + id). Only the first occurrence creates a row.
                        if (htlines.ContainsKey(logdetlogkey))
                        {
                            Decimal tempdec = Convert.ToDecimal(htlines[logdetlogkey]);
                            htlines[logdetlogkey] = tempdec + det_amount;
                            addrow = false;
                        }
                        else
                            htlines.Add(logdetlogkey, det_amount);

                        if (addrow)
                        {
                            DataRow newdetrow = dt.NewRow();
                            foreach (DataColumn newdc in dtlogdetraw.Columns)
                            {
                                // Amounts are blanked here and filled from the summed hashtable
                                // after the loop.
                                if (newdc.ColumnName.ToLower() == "det_amount")
                                    newdetrow["det_amount"] = DBNull.Value;
                                else if (newdc.ColumnName.ToLower() == "det_amount_correction")
                                    newdetrow["det_amount_correction"] = DBNull.Value;
                                else
                                    newdetrow[newdc.ColumnName] = logdetdr[newdc.ColumnName];
                            }
                            additionalrows.Add(newdetrow);
                        }
                    }
                }

                // The contract counts as already invoiced only when the logged periods together
                // cover the whole current period.
                if (lastdateinlog.Date < this.v_date_to.Date || firstdateinlog.Date > this.v_date_from.Date)
                    investigate = false;

                // Only the earliest start and latest end are compared. Example: logs for
                // January–March and October–December against an April–June period give a first
                // date before April and a last date after June, so alreadyinvoiced is true.
                alreadyinvoiced = investigate;

                foreach (DataRow drnew in additionalrows)
                {
                    String lkey = drnew["leasedet_type"].ToString() + drnew["leasedet_id"].ToString();
                    if (htlines.ContainsKey(lkey))
                    {
                        // det_amount receives the merged total while det_amount_correction stays
                        // null, so later readers take the merged figure as the amount.
                        drnew["det_amount"] = htlines[lkey];
                    }
                    dt.Rows.Add(drnew);
                }
            }
            else
            {
                dtlog = HelpClasses.GetDataTable("select * from lealog where inv_type = 'F'" +
                                " and " + isyDBC.isyNvl("credit_flag", "0") + " <> -1 and lealease_id = " + v_lealease_id + " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() +
                                " and year = " + this.invoiceyear + " and period = " + this.i_periodno);

                // Every uncredited F invoice of the period contributes its non-E lines, so two
                // invoices for the same detail give two rows.
                foreach (DataRow dr in dtlog.Rows)
                {
                    HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dt, "select lealogdet.* from lealog inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id where " +
                                                isyDBC.isyNvl("lealog.inv_type", "'F'") + " <> 'E' and lealogdet.leaout_id = " + dr["leaout_id"].ToString());
                }

                // alreadyinvoiced is true as soon as any line was found.
                alreadyinvoiced = dt != null ? dt.Rows.Count > 0 : false;
            }

            return dt;
        }

        /// <summary>
        /// Turns the freshly priced lines into an additional invoice against the previously
        /// invoiced lines: unchanged lines are dropped, changed amounts become corrections, new
        /// lines are kept in full and lines that disappeared are reversed. b_invchanged is set when
        /// anything differs.
        /// </summary>
        private void CheckPreviousInvoices(DataRow rec_lealease, DataRow drlog, ref Boolean b_invchanged)
        {
            // Sums only correction amounts, so the header total ends as the net additional amount.
            Double newdetamounttot = 0;
            ArrayList deldetrows = new ArrayList();
            Boolean b_newline = false;
            Boolean b_firstinvoice = false;
            if (this.ds_lea.Tables["leaout"].Rows.Count > 0)
            {
                DataTable dtbef = this.dtpreviousInvoicedetails;
                if (dtbef == null)
                {
                    Boolean finish = false;
                    dtbef = GetPreviousInvoices(rec_lealease, out finish);
                }

                if (dtbef.Rows.Count > 0)
                {
                    // The checked column marks previous lines matched by a new line; unmarked ones
                    // are reversed further down.
                    dtbef.Columns.Add("checked", Type.GetType("System.String"));
                    Int32 newdelcntnocorr = 0;
                    Int32 curdelcnt = 0;
                    Int32 deletedcnt = 0;
                    foreach (DataRow drlde in ds_lea.Tables["leaoutdet"].Rows)
                    {
                        // Lines deleted by InsertDetailOut for a zero amount are neither compared
                        // nor kept.
                        if (drlde.RowState != DataRowState.Deleted)
                        {
                            Boolean b_thisinloop = false;
                            Double sdetamounttot = 0;
                            String selectkey = "leasedet_type = '" + drlde["leasedet_type"].ToString() + "' and leasedet_id = " + drlde["leasedet_id"].ToString();
                            DataRow[] drsel = dtbef.Select(selectkey);

                            for (Int32 i = 0; i < drsel.Length; i++)
                            {
                                DataRow iiter = drsel[i];
                                curdelcnt++;
                                iiter["checked"] = "J";
                                iiter.EndEdit();
                                iiter.AcceptChanges();

                                // A previous line counts with its nonzero correction, otherwise
                                // with its amount; several previous lines for one detail are
                                // summed.
                                Double det_amount_accumulated = iiter["det_amount_correction"].ToString().Length > 0 ? Convert.ToDouble(iiter["det_amount_correction"]) : 0;
                                if (det_amount_accumulated == 0)
                                    det_amount_accumulated = iiter["det_amount"].ToString().Length > 0 ? Convert.ToDouble(iiter["det_amount"]) : 0;

                                // A deduction stored with a positive amount is treated as
                                // negative, unless the figure came from a correction.
                                if (iiter["leasedet_type"].ToString() == "leasesub" && det_amount_accumulated > 0
                                    && (iiter["det_amount_correction"].ToString().Length == 0 || Convert.ToDouble(iiter["det_amount_correction"]) == 0))
                                    det_amount_accumulated = 0 - det_amount_accumulated;

                                sdetamounttot = sdetamounttot + det_amount_accumulated;
                                String changed = "";
                                foreach (DataColumn dc in dtbef.Columns)
                                {
                                    // Every column both tables share is compared as text, except
                                    // the ids, description and changedmessage; each difference is
                                    // recorded as column:old->new.
                                    if (drlde.Table.Columns.Contains(dc.ColumnName) && drlde[dc.ColumnName].ToString() != iiter[dc.ColumnName].ToString() &&
                                        !(dc.ColumnName.ToLower() == "leaout_id") && !(dc.ColumnName.ToLower() == "leaoutdet_id") && !(dc.ColumnName.ToLower() == "description") && !(dc.ColumnName.ToLower() == "changedmessage"))
                                    {
                                        b_newline = true;
                                        changed = changed + ";" + dc.ColumnName + ":" + iiter[dc.ColumnName].ToString() + "->" + drlde[dc.ColumnName].ToString();
                                    }
                                }

                                if (changed.Length > 1)
                                {
                                    // Longer change texts are cut to 999 characters so they fit
                                    // the database column.
                                    if (changed.Length > 1000) //Kappet for lang tekst i databasen
                                        changed = changed.Substring(0, 999);
                                    drlde["changedmessage"] = changed;
                                }
                                b_thisinloop = true;
                            }

                            Boolean b_addcorr = false;
                            Double detcorr = 0;
                            // The new amount is read the same way and a positive deduction made
                            // negative, so both sides carry the same sign.
                            Double det_amount_lde = drlde["det_amount_correction"].ToString().Length > 0 ? Convert.ToDouble(drlde["det_amount_correction"]) : 0;
                            if (det_amount_lde == 0)
                                det_amount_lde = drlde["det_amount"].ToString().Length > 0 ? Convert.ToDouble(drlde["det_amount"]) : 0;

                            if (drlde["leasedet_type"].ToString() == "leasesub" && det_amount_lde > 0)
                                det_amount_lde = 0 - det_amount_lde;

                            // Amounts are compared as two-decimal text, so differences below half
                            // an øre do not count as a change.
                            if(det_amount_lde.ToString("0.00") != sdetamounttot.ToString("0.00"))
                            {
                                b_addcorr = true;
                                b_newline = true;
                                // Worked example: previously invoiced 3000 and newly calculated
                                // 3300 give a correction of 300, with det_amount_previous set to
                                // 3000.
                                detcorr = det_amount_lde - sdetamounttot;
                                drlde["changedmessage"] = "Beløp korrigert fra " + sdetamounttot.ToString("0.00") + " til " + det_amount_lde.ToString("0.00") + "; " + drlde["changedmessage"].ToString();
                                b_invchanged = true;
                            }

                            // Only the correction feeds the total; unchanged lines add 0.
                            newdetamounttot = newdetamounttot + detcorr;

                            // A line whose amount matches the log is dropped from the basis, even
                            // when other columns differed.
                            if (b_addcorr)
                            {
                                // The correction is stored next to the newly calculated
                                // det_amount, with det_amount_previous holding what was invoiced
                                // before.
                                drlde["det_amount_correction"] = detcorr;
                                drlde["det_amount_previous"] = sdetamounttot;
                            }
                            else
                                deldetrows.Add(drlde);

                            // Example: a new line of 500 has no previous lines, so its correction
                            // is 500 from 0, and its change text is then replaced by the new-line
                            // text.
                            if (!b_thisinloop)
                            {
                                newdelcntnocorr++;
                                drlde["changedmessage"] = "Ny fakturadetalj";
                            }
                        }
                        else
                            deletedcnt++;
                    }

                    for (Int32 n = 0; n < deldetrows.Count; n++)
                    {
                        ((DataRow)deldetrows[n]).Delete();
                    }

                    Double slettebelop = 0;
                    // Previous lines with no new counterpart are reversed in full and added to
                    // slettebelop.
                    foreach (DataRow drde in dtbef.Rows)
                    {
                        if (drde["checked"].ToString() != "J")
                        {
                            Double det_amount_drde = drde["det_amount_correction"].ToString().Length > 0 ? Convert.ToDouble(drde["det_amount_correction"]) : 0;
                            if (det_amount_drde == 0)
                                det_amount_drde = drde["det_amount"].ToString().Length > 0 ? Convert.ToDouble(drde["det_amount"]) : 0;
                            if (drde["leasedet_type"].ToString() == "leasesub" && det_amount_drde > 0
                                && (drde["det_amount_correction"].ToString().Length == 0 || Convert.ToDouble(drde["det_amount_correction"]) == 0))
                                det_amount_drde = 0 - det_amount_drde;

                            slettebelop = slettebelop + det_amount_drde;
                            String deldelkey = "leasedet_type = '" + drde["leasedet_type"].ToString() + "' and leasedet_id = " + drde["leasedet_id"].ToString();
                            // An existing current line for that detail is reused; Select skips
                            // rows already deleted, so a line priced at zero gets a new row
                            // instead.
                            DataRow[] drsel = dtleaoutdet.Select(deldelkey);
                            DataRow newdet = null;
                            Boolean addnew = false;
                            if (drsel.Length == 0)
                            {
                                newdet = dtleaoutdet.NewRow();
                                addnew = true;
                            }
                            else
                                newdet = drsel[0];

                            // The reversal copies the previous line's columns and then points at
                            // the current header.
                            foreach (DataColumn dc in dtbef.Columns)
                            {
                                if (newdet.Table.Columns.Contains(dc.ColumnName))
                                    newdet[dc.ColumnName] = drde[dc.ColumnName];
                            }

                            // det_amount is zeroed so the reversal travels only in
                            // det_amount_correction, like other correction lines.
                            newdet["det_amount"] = 0;
                            newdet["det_amount_correction"] = 0-det_amount_drde;
                            newdet["leaout_id"] = drlog["leaout_id"];
                            newdet["changedmessage"] = "Slettet fakturadetalj";
                            
                            if (addnew)
                            {
                                newdet["leaoutdet_id"] = HelpClasses.NextSequenceId("leaoutdet__leaoutdet_id");
                                dtleaoutdet.Rows.Add(newdet);
                            }

                            b_invchanged = true;

                        }
                    }

                    if (slettebelop != 0)
                    {
                        // Example: a removed line invoiced earlier at 400 adds a correction of
                        // -400 and lowers the total by 400.
                        newdetamounttot = newdetamounttot - slettebelop;
                        b_newline = true;
                        // Only the first header row gets the message. A regular basis has exactly
                        // one header per contract, customer and period.
                        this.ds_lea.Tables["leaout"].Rows[0]["errormessage"] = "Noen fakturadetaljer er slettet, totalt kr " + slettebelop.ToString("0.00");
                    }
                }
                else
                {
                    // No previous lines at all means a first invoice, so the whole calculated
                    // total is charged.
                    b_firstinvoice = true;
                    b_invchanged = true; //Alltid første gang...

                    newdetamounttot = drlog["total_amount"].ToString().Length > 0 ? Convert.ToDouble(drlog["total_amount"]) : 0;

                }

            }

            //Skal ikke generere fakturagrunnlag for den aktuelle perioden hvis den er generert en gang tidligere
            if (!b_newline && !b_firstinvoice)
            {
                // Nothing changed against the log: the period's open bases of the contract, for
                // every payer, are deleted and the run stops with an exception whose text Generate
                // returns.
                HelpClasses.RunDeleteCommand("delete from leaoutdet where leaout_id in (select leaout_id from leaout where " +
                    isyDBC.isyNvl("credit_flag", "0") + " <> -1 and lealease_id = " + v_lealease_id + " and year = " + this.invoiceyear + " and period = " + this.i_periodno + ")");

                HelpClasses.RunDeleteCommand("delete from leaout where " +
                    isyDBC.isyNvl("credit_flag", "0") + " <> -1 and lealease_id = " + v_lealease_id + " and year = " + this.invoiceyear + " and period = " + this.i_periodno);

                throw new DatabaseException("Det eksisterer et fakturert bilag for denne kontrakten for denne perioden");
            }
            // The header total becomes the net of corrections and reversals, rounded to whole
            // units.
            drlog["total_amount"] = Math.Round(newdetamounttot);

            String lastmessage = (this.ds_lea.Tables["leaout"].Rows[0]["errormessage"].ToString().Length > 0 ? this.ds_lea.Tables["leaout"].Rows[0]["errormessage"].ToString() + "; " : "") + "Fakturabeløp er endret, tilleggsfakturering gjøres for totalt kr " + newdetamounttot.ToString("0.00");
            // The header error message is cut to 255 characters for its column.
            if (lastmessage.Length > 255)    //Kappet for lang tekst i databasen
                lastmessage = lastmessage.Substring(0, 255);
            this.ds_lea.Tables["leaout"].Rows[0]["errormessage"] = lastmessage;
        }

        /// <summary>
        /// Sets the season flag and, for a season contract, the contract-wide season limits from
        /// all three detail tables.
        /// </summary>
        private void SetSeasonData(DataRow rec_lealease)
        {
            this.b_season = (rec_lealease["seasoncontract"].ToString() == "-1");
            if (this.b_season)
            {
                this.SetSeasonLimits(this.dt_leasepro);

                this.SetSeasonLimits(this.dt_leaseadd);

                this.SetSeasonLimits(this.dt_leasesub);

                // A season contract with no season dates anywhere is treated as an ordinary
                // contract.
                if (this.dt_min_season_from == null && this.dt_max_season_to == null)
                    this.b_season = false;
            }
        }

        /// <summary>
        /// Applies the regulated yearly, monthly, area and unit prices from Regulering's result to
        /// the loaded detail rows, so a forecast prices with them without saving them. Deductions
        /// are not touched here, and any exception leaves the prices as loaded.
        /// </summary>
        private void SetRegulationForEstimated(DataSet dsreg)
        {
            try
            {
                //Setting the regulated costs on the current set of rows:
                foreach (DataRow dr in dsreg.Tables["regcostspro"].Rows)
                {
                    DataRow[] findrow = dt_leasepro.Select("leasepro_id = " + dr["leasepro_id"].ToString());
                    // A row is updated only when exactly one detail has the id.
                    if (findrow.Length == 1)
                    {
                        if (findrow[0]["cost_year"].ToString() != dr["newyearcost"].ToString())
                            findrow[0]["cost_year"] = dr["newyearcost"];
                        if (findrow[0]["cost_month"].ToString() != dr["newmonthcost"].ToString())
                            findrow[0]["cost_month"] = dr["newmonthcost"];
                        if (findrow[0]["cost_sq"].ToString() != dr["newsqcost"].ToString())
                            findrow[0]["cost_sq"] = dr["newsqcost"];
                    }
                }
                foreach (DataRow dr in dsreg.Tables["regcostsadd"].Rows)
                {
                    DataRow[] findrow = dt_leaseadd.Select("leaseadd_id = " + dr["leaseadd_id"].ToString());
                    if (findrow.Length == 1)
                    {
                        if (findrow[0]["cost_year"].ToString() != dr["newyearcost"].ToString())
                            findrow[0]["cost_year"] = dr["newyearcost"];
                        if (findrow[0]["cost_month"].ToString() != dr["newmonthcost"].ToString())
                            findrow[0]["cost_month"] = dr["newmonthcost"];
                        if (findrow[0]["cost_unit"].ToString() != dr["newunitcost"].ToString())
                            findrow[0]["cost_unit"] = dr["newunitcost"];
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Finds or creates the header row for the contract, payer, year and period in ds_lea and
        /// fills its fields from the contract; forecasts use the _prog tables.
        /// </summary>
        private DataRow SetInvoiceDataRow(Boolean b_generateinvoice, DataRow rec_lealease)
        {
            String s_value = "OK";

            String add = "";
            if (!b_generateinvoice)
                add = "_prog";

            DataRow drlog = null;

            // For forecasts, remember whether a real basis already exists for this period. If it
            // does, its total is used and the forecast rows are not saved.
            if (add == "_prog")
            {
                String sqlcountleaout = "select count(*) from leaout " +
                                      " where inv_type = 'F' and " + isyDBC.isyNvl("credit_flag", "0") + " = 0 and lealease_id = " + this.v_lealease_id.ToString() +
                                      " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() +
                                      " and year = " + this.invoiceyear.ToString() +
                                      " and period = " + this.i_periodno.ToString();

                existsinleaout = HelpClasses.GetDBInt(sqlcountleaout) > 0;
            }

            if (this.v_lealease_id.ToString().Length > 0 && this.invoiceyear.ToString().Length > 0 && this.i_periodno.ToString().Length > 0)
            {
                // Only open F headers that are not credited are loaded, into dtleaout, which is
                // ds_lea's leaout table.
                s_value = ActiveDatabase.DatabaseHandler.GetDataSet(this.ds_lea, "leaout", "select * from leaout" + add + " where inv_type = 'F'" +
                                " and " + isyDBC.isyNvl("credit_flag", "0") + " = 0 and lealease_id = " + v_lealease_id.ToString() +
                                " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() +
                                " and year = " + this.invoiceyear.ToString() + " and period = " + this.i_periodno.ToString());
                if (s_value != "OK")
                {
                    throw new DatabaseException(s_value);
                }
            }


            // An existing basis for the same contract, customer, year and period is reused. Its
            // lines for details that no longer exist are deleted first, so they cannot be carried
            // over.
            if (this.dtleaout.Rows.Count == 1)
            {
                drlog = this.dtleaout.Rows[0];
                v_leaout_id = Convert.ToInt32(drlog["leaout_id"]);
                if (b_generateinvoice)
                {
                    HelpClasses.RunDeleteCommand("delete from leaoutdet where " +
                                       "leasedet_type = 'leasepro' and leaout_id = " + v_leaout_id.ToString() + " and not exists (" +
                                       "select 1 from leasepro where leasepro_id = leaoutdet.leasedet_id)");

                    HelpClasses.RunDeleteCommand("delete from leaoutdet where " +
                                                   "leasedet_type = 'leaseadd' and leaout_id = " + v_leaout_id.ToString() + " and not exists (" +
                                                   "select 1 from leaseadd where leaseadd_id = leaoutdet.leasedet_id)");

                    HelpClasses.RunDeleteCommand("delete from leaoutdet where " +
                                                   "leasedet_type = 'leasesub' and leaout_id = " + v_leaout_id.ToString() + " and not exists (" +
                                                   "select 1 from leasesub where leasesub_id = leaoutdet.leasedet_id)");
                }

                // The reused header's lines are loaded so InsertDetailOut can update them in place
                // and delete those priced at zero.
                s_value = ActiveDatabase.DatabaseHandler.GetDataSet(ds_lea, "leaoutdet", "select * from leaoutdet" + add +
                                                  " where leaout_id = " + v_leaout_id.ToString());
                if (s_value != "OK")
                {
                    throw new DatabaseException(s_value);
                }
            }
            else
            {
                // More than one open basis for the same contract, customer and period is an
                // inconsistent state and stops generation.
                if (this.dtleaout.Rows.Count > 1)
                {
                    throw new DatabaseException("Det eksisterer mer enn et bilag for denne kontrakten/kunden for denne perioden");
                }

                // A new header takes its id from the basis or forecast sequence and becomes
                // current through v_leaout_id.
                drlog = this.dtleaout.NewRow();

                v_leaout_id = HelpClasses.NextSequenceId("leaout" + add + "__leaout_id");

                drlog["leaout_id"] = v_leaout_id;
                this.dtleaout.Rows.Add(drlog);
            }

            drlog["inv_type"] = "F";
            drlog["lealease_id"] = v_lealease_id;
            drlog["ecocompany_code"] = rec_lealease["ecocompany_code"];
            drlog["fsmodule"] = rec_lealease["fsmodule"];
            drlog["description"] = rec_lealease["description"];
            drlog["lease_ident"] = rec_lealease["lease_ident"];
            drlog["ecorep_id"] = rec_lealease["ecorep_id"];
            drlog["repaddress_id"] = FindAddressID(rec_lealease["repaddress_id"].ToString(), rec_lealease["ecorep_id"].ToString());
            drlog["our_ref"] = OurRef(rec_lealease["contr_fsuser_code"].ToString());
            drlog["your_ref"] = rec_lealease["your_ref"].ToString().Length == 0 ? rec_lealease["rep_name"] : rec_lealease["your_ref"];
            drlog["your_orderer"] = rec_lealease["your_orderer"];
            drlog["leafreq_type"] = rec_lealease["leafreq_type"];
            drlog["note"] = rec_lealease["note"];
            drlog["year"] = this.invoiceyear;
            drlog["period"] = this.i_periodno;
            // The frequency just written decides the period label.
            drlog["period_text"] = PeriodName(drlog["leafreq_type"].ToString(), this.i_periodno);
            drlog["gen_month"] = this.invoicemonth;

            if (i_partly == -1)
                drlog["partly_invoiced"] = i_partly;
            else
                drlog["partly_invoiced"] = DBNull.Value;

            drlog["date_due"] = this.f_date_due;

            drlog["inv_period_from"] = this.v_date_from;
            drlog["inv_period_to"] = this.v_date_to;

            // The payer share defaults to 100 %. Every later amount in this run is scaled by it.
            if (rec_lealease["lserep_pct"].ToString().Length > 0)
                lserep_pct = Convert.ToDouble(rec_lealease["lserep_pct"]);
            else
                lserep_pct = 100;

            return drlog;
        }

        /// <summary>
        /// Runs the database-side contract check, loads the contract with its payers and prepares
        /// an empty ds_lea; every failure throws.
        /// </summary>
        private String FetchContractIfValid(Boolean b_generateinvoice)
        {
            String s_message = "OK";

            // The database function's answer must be exactly OK; any other text becomes part of
            // the exception message.
            s_message = HelpClasses.GetDBText("select isy_fakt.CheckValidLeaseData(" + this.v_lealease_id + ") from dual").ToString();
            if (s_message != "OK")
            {
                throw new DatabaseException("Denne kontrakten kan ikke faktureres - " + s_message);
            }

            s_message = FetchLealeaseData(false, b_generateinvoice);
            if (s_message != "OK" || this.dt_lealease.Rows.Count == 0)
            {
                // This failure is hidden when messages are suppressed, as in the yearly forecast
                // rebuild.
                this.showMessage = false;
                if(cStartData.CustomerID=="5337")
                    throw new DatabaseException("Denne kontrakten kan ikke faktureres (kontrakten er vederlagsfri, er avsluttet eller har ingen betaler angitt)");
                else
                    throw new DatabaseException("Denne kontrakten kan ikke faktureres (status ikke fakturerbar eller ingen betaler angitt)");
            }

            s_message = this.CreateDataSet();
            if (s_message != "OK")
            {
                throw new DatabaseException(s_message);
            }
            return s_message;
        }
  #endregion

  #region Create Month Based Rows

        private void UpdateForeCast(String table, Int32 months_in_period, Int32 lealease_id, Int32 year)
        {
            // Single-month periods are already monthly. Longer ones are split so totals and
            // cut-offs per month come out right.
            if (months_in_period > 1)         //Må alltid gjøre den slik at samlet beløp og avkortning blir riktig
            {
                String dettable = "leaoutdet_prog";
                if (table == "leaout")
                    dettable = "leaoutdet";
                else if (table == "lealog")
                    dettable = "lealogdet";
                
                DataTable dtforecast = HelpClasses.CreateDataTable(table);
                HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtforecast, "select * from " + table + " where lealease_id = " + lealease_id + " and year = " + year);


                DataTable dtforecastdet = HelpClasses.CreateDataTable(dettable);
                HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtforecastdet, "select * from " + dettable + " where leaout_id in (select leaout_id from " + table + " where lealease_id = " + lealease_id + " and year = " + year + ")");

                CreateMonthlyRows(table, months_in_period, dtforecast, dtforecastdet);

                DataSet dsforecast = new DataSet
                {
                    Tables = { dtforecast, dtforecastdet }
                };

                HelpClasses.InsertIntoTable(dsforecast, "leaout_prog");
                HelpClasses.InsertIntoTable(dsforecast, "leaoutdet_prog");
                HelpClasses.UpdateTable(dsforecast, "leaout_prog");
                HelpClasses.UpdateTable(dsforecast, "leaoutdet_prog");
            }
        }

        /// <summary>
        /// Splits each n-month header and detail row in place into n monthly rows with equal
        /// shares, so forecasts can be totalled per month.
        /// </summary>
        public static void CreateMonthlyRows(String table, Int32 months_in_period, DataTable dtforecast, DataTable dtforecastdet)
        {
            List<DataRow> additions = new List<DataRow>();
            List<DataRow> additionsdet = new List<DataRow>();

            // Local ids start at 1 and are shared by copied headers and details; only leaout_prog
            // draws sequence ids.
            Int32 nextLocalId = 1;
            Hashtable ht = new Hashtable();

            // Original rows are edited in place while new rows are collected and added after both
            // loops, so the enumerations are not disturbed.
            foreach (DataRow dr in dtforecast.Rows)
            {
                Decimal? tot = null;
                if (dr["total_amount"].ToString().Length > 0)
                    tot = Convert.ToDecimal(dr["total_amount"]);

                Int32? from_period = null;
                if (dr["period"].ToString().Length > 0)
                    from_period = Convert.ToInt32(dr["period"]);

                // Each row of an n-month period is split into n monthly rows with equal shares.
                // Example: quarterly period 2 with 900 becomes periods 6, 5 and 4 at 300 each.
                for (Int32 n = 1; n < months_in_period; n++)
                {
                    DataRow newrow = dtforecast.NewRow();
                    foreach (DataColumn dc in dtforecast.Columns)
                    {
                        if (dc.ColumnName.ToLower() == "total_amount")
                        {
                            // Decimal division keeps shares exact where it can; 1000 split three
                            // ways gives 333.333... for each share, which does not sum back
                            // exactly to 1000.
                            if (tot != null)
                                newrow["total_amount"] = tot / months_in_period;
                        }
                        else if (dc.ColumnName.ToLower() == "period")
                        {
                            if (from_period != null)
                            {
                                newrow["period"] = from_period * months_in_period - n;
                                if (table == "leaout_prog")
                                    newrow["from_period"] = from_period;
                            }
                        }
                        else if (dc.ColumnName.ToLower() == "leaout_id")
                        {
                            Int32 newlat_id = 0;
                            if (table == "leaout_prog")
                                newlat_id = HelpClasses.NextSequenceId("leaout_prog__leaout_id");
                            else
                            {
                                // Outside leaout_prog the ids are a local counter shared by
                                // headers and details, not sequence values.
                                newlat_id = nextLocalId;
                                nextLocalId++;
                            }
                            // The new id is also recorded so the details can find it;
                            // Hashtable.Add throws if two headers share a leaout_id.
                            newrow["leaout_id"] = newlat_id;
                            // The key "header id###n" ties the n-th copy of a header to the n-th
                            // copies of its details.
                            ht.Add(dr["leaout_id"].ToString() + "###" + n.ToString(), newrow["leaout_id"]);
                        }
                        else
                            newrow[dc.ColumnName] = dr[dc.ColumnName];
                    }
                    additions.Add(newrow);
                }

                if (from_period != null)
                {
                    // The original row becomes the last month of its period.
                    dr["period"] = from_period * months_in_period;
                    if(table == "leaout_prog")
                        dr["from_period"] = from_period;
                }

                if (tot != null)
                    dr["total_amount"] = tot / months_in_period;
            }
            foreach (DataRow dr in dtforecastdet.Rows)
            {
                Decimal? detamount = null;
                if (dr["det_amount"].ToString().Length > 0)
                    detamount = Convert.ToDecimal(dr["det_amount"]);

                Decimal? detamountcor = null;
                if (dr["det_amount_correction"].ToString().Length > 0)
                    detamountcor = Convert.ToDecimal(dr["det_amount_correction"]);

                // Detail copy m attaches to header copy m through the key, while the original
                // detail stays on the original header, which is now the last month.
                for (Int32 m = 1; m < months_in_period; m++)
                {
                    DataRow newrow = dtforecastdet.NewRow();
                    foreach (DataColumn dc in dtforecastdet.Columns)
                    {
                        if (dc.ColumnName.ToLower() == "det_amount")
                        {
                            if (detamount != null)
                                newrow["det_amount"] = detamount / months_in_period;
                        }
                        else if (dc.ColumnName.ToLower() == "det_amount_correction")
                        {
                            if (detamountcor != null)
                                newrow["det_amount_correction"] = detamountcor / months_in_period;
                        }
                        else if (dc.ColumnName.ToLower() == "leaoutdet_id")
                        {
                            Int32 newlat_id = 0;
                            if (table == "leaout_prog")
                                newlat_id = HelpClasses.NextSequenceId("leaoutdet_prog__leaoutdet_id");
                            else
                            {
                                newlat_id = nextLocalId;
                                nextLocalId++;
                            }
                            newrow["leaoutdet_id"] = newlat_id;
                        }
                        else if (dc.ColumnName.ToLower() == "leaout_id")
                        {
                            newrow["leaout_id"] = ht[dr["leaout_id"].ToString() + "###" + m.ToString()];
                        }
                        else
                            newrow[dc.ColumnName] = dr[dc.ColumnName];
                    }
                    additionsdet.Add(newrow);
                }

                if (detamount != null)
                {
                    dr["det_amount"] = detamount / months_in_period;
                }

                if (detamountcor != null)
                {
                    dr["det_amount_correction"] = detamountcor / months_in_period;

                }
            }
            foreach (DataRow iiter in additions)
            {
                dtforecast.Rows.Add(iiter);
            }
            foreach (DataRow iiter in additionsdet)
            {
                dtforecastdet.Rows.Add(iiter);
            }
        }

  #endregion

  #region Prosess 'Init'

        /// <summary>
        /// Rebuilds a contract's forecast for in_year when b_update is true, then sums this year's
        /// logged, open and forecast totals into current_year_amount and, in a yearly run, rolls
        /// the budget fields. drresult, when given, receives the figures and a change message.
        /// </summary>
        public String UpdateYearPriceOneContract(Int32 in_lealease_id, Int32 in_year, Boolean b_update, DataRow drresult, Boolean b_aarskjoring)
        {
            String value = "OK";
            try
            {
                if (b_update)
                {
                    DataTable dtlea = HelpClasses.GetDataTable("select leafreq_type, estimated_date, lealease_id, lease_ident, description, current_year_amount_org, current_year_amount, prev_year_amount from lealease where lealease_id = " +
                                                     in_lealease_id);
                    // Nothing is rebuilt unless exactly one contract matches.
                    if (dtlea.Rows.Count == 1)
                    {
                        //Sletter alle gamle prognoserader 
                        HelpClasses.RunDeleteCommand("delete from leaoutdet_prog where leaout_id in (select leaout_id from leaout_prog where lealease_id = " + in_lealease_id + ")");
                        // All forecast rows for the contract are rebuilt from scratch.
                        HelpClasses.RunDeleteCommand("delete from leaout_prog where lealease_id = " + in_lealease_id);
                        
                        DataRow rec_lealease = dtlea.Rows[0];
                        this.months_in_period = MonthsInPeriod(rec_lealease["leafreq_type"].ToString());

                        // Unknown (0) or weekly (-1) frequencies skip the rebuild, which leaves
                        // the contract with no forecast rows after the deletes above.
                        if (this.months_in_period > 0)
                        {
                            Double total = 0;
                            // Example: quarterly gives 4 periods starting in months 1, 4, 7 and
                            // 10, each ending the day before the next starts.
                            Int32 cnt = 12 / this.months_in_period;
                            for (Int32 p = 1; p <= cnt; p++)
                            {
                                DateTime inv_period_from = new DateTime(in_year, (p - 1) * (this.months_in_period) + 1, 1);
                                DateTime inv_period_to = inv_period_from.AddMonths(this.months_in_period).AddDays(-1);
                                // A new object per period keeps run state such as the season
                                // limits from leaking between periods; the same object then serves
                                // the one-off forecast of that period.
                                Fakturering fakt = new Fakturering();
                                Boolean b_generated = false;
                                Double total_amount_period = 0;
                                // Each period is generated as a forecast with due dates adjusted.
                                // One-off amounts are added when that module is active.
                                value = fakt.Generate(true, in_lealease_id, in_year, p, true, "P", false, out b_generated, out total_amount_period);
                                total = total + total_amount_period;
                                if (cStartData.CheckModule("ENKELTFAKTURA"))
                                {
                                    Double total_amount_enkelt = 0;
                                    Boolean b_generatedenkelt = false;
                                    // One-off forecasts cover exactly this period's date span.
                                    value = fakt.GenererEnkeltFaktura(in_lealease_id, out b_generatedenkelt, false, out total_amount_enkelt, in_year, p, inv_period_from, inv_period_to);
                                    total = total + total_amount_enkelt;
                                }
                            }
                        }
                    }
                }
                // The totals step runs whether or not the rebuild ran, and always for the current
                // calendar year.
                DataTable dt = HelpClasses.GetDataTable("select leafreq_type, estimated_date, lealease_id, lease_ident, description, current_year_amount_org, current_year_amount, prev_year_amount from lealease where lealease_id = " + in_lealease_id);
                if (dt.Rows.Count == 1)
                {
                    // The yearly forecast sums this year's logged, open and forecast totals. A
                    // null year falls back to the due-date year, and a non-numeric total counts as
                    // 0.
                    DataTable dtforeCast = HelpClasses.GetDataTable("select total_amount from lealog where lealease_id = " + in_lealease_id + " and " +
                                                       "((year is not null " +
                                                       " and year = " + DateTime.Now.Year.ToString() + ") or (year is null and " + isyDBC.isyYearToInt("date_due") + " = " + DateTime.Now.Year.ToString() + "))" +
                    "union all " +
                    "select total_amount from leaout where lealease_id = " + in_lealease_id + " and " +
                    "((year is not null " +
                    " and year = " + DateTime.Now.Year.ToString() + ") or (year is null and " + isyDBC.isyYearToInt("date_due") + " = " + DateTime.Now.Year.ToString() + "))" +
                    "union all " +
                    "select total_amount from leaout_prog where lealease_id = " + in_lealease_id + " and " +
                    "((year is not null " +
                    " and year = " + DateTime.Now.Year.ToString() + ") or (year is null and " + isyDBC.isyYearToInt("date_due") + " = " + DateTime.Now.Year.ToString() + "))");
                    Double total = 0;
                    foreach (DataRow iiter in dtforeCast.Rows)
                    {
                        Double phlptot = 0;
                        try
                        {
                            phlptot = Convert.ToDouble(iiter[0]);
                        }
                        catch
                        {
                            phlptot = 0;
                        }
                        total = total + phlptot;
                    }

                    DataRow r = dt.Rows[0];
                    Boolean b_setfieldvalues = false;
                    // The yearly run resets the budget only once per year: when no estimate date
                    // exists or it lies in an earlier year.
                    if (b_aarskjoring)
                    {
                        if (r["estimated_date"].ToString().Length > 0)
                        {
                            if (Convert.ToDateTime(r["estimated_date"]).Year < DateTime.Now.Year)
                                b_setfieldvalues = true;
                        }
                        else
                            b_setfieldvalues = true;
                    }
                    // drresult gets the contract identity, the budget roll and the logged sums of
                    // last year and this year for display.
                    if (drresult != null)
                    {
                        drresult["lealease_id"] = r["lealease_id"];
                        drresult["lease_ident"] = r["lease_ident"];
                        drresult["description"] = r["description"];
                        if (b_aarskjoring & b_setfieldvalues)
                        {
                            // A budget roll moves the original amount into prev_year_amount and
                            // makes the new total this year's budget.
                            drresult["prev_year_amount"] = r["current_year_amount_org"];
                            drresult["current_year_amount_org"] = total;
                        }
                        else
                            drresult["prev_year_amount"] = r["prev_year_amount"];

                        if (drresult.Table != null && drresult.Table.Columns.Contains("current_year_amount_org_sho"))
                            drresult["current_year_amount_org_sho"] = total;
                        drresult["current_year_amount"] = total;
                        // Logged totals for last year, using the due-date year when year is null.
                        drresult["fakt_forrigeaar"] = HelpClasses.GetDBDouble("select sum(total_amount) from lealog where lealease_id = " + r["lealease_id"].ToString() +
                                                            " and (year = " + (DateTime.Now.Year - 1).ToString() +
                                                            " or (year is null and " + isyDBC.isyYearToInt("date_due") + " = " + (DateTime.Now.Year - 1).ToString() + "))");
                        drresult["fakt_iaar"] = HelpClasses.GetDBDouble("select sum(total_amount) from lealog where lealease_id = " + r["lealease_id"].ToString() +
                                                        " and (year = " + DateTime.Now.Year.ToString() +
                                                        " or (year is null and " + isyDBC.isyYearToInt("date_due") + " = " + DateTime.Now.Year.ToString() + "))");
                    }

                    String extrasql1 = "";
                    String extrasql2 = "";
                    // The budget columns join the update only in a yearly run where the budget is
                    // due.
                    if (b_aarskjoring & b_setfieldvalues)
                    {
                        extrasql1 = ", prev_year_amount = ?";
                        extrasql2 = ", current_year_amount_org = ?, estimated_date = ?";
                    }


                    // Parameters are added in the same order as the placeholders: current amount,
                    // then previous amount, budget and estimate date.
                    String sqlUpd = "update lealease set current_year_amount = ?" + extrasql1 + extrasql2 +
                                    " where lealease_id = " + in_lealease_id;


                    ActiveDatabase.DatabaseHandler.NewUpdateCommand(sqlUpd);

                    ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "current_year_amount", "double", 0, total);
                    String message = "";
                    if (b_aarskjoring & b_setfieldvalues)
                    {
                        if (r["current_year_amount_org"].ToString().Length > 0)
                            ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "prev_year_amount", "double", 0, Convert.ToDouble(r["current_year_amount_org"]));
                        else
                            ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "prev_year_amount", "double", 0, 0);

                        ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "current_year_amount_org", "double", 0, total);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "estimated_date", "date", 70, DateTime.Now);
                        // Amounts are compared at two decimals to decide whether to report a
                        // change; a first budget of 0 is not reported.
                        if (r["current_year_amount_org"].ToString().Length > 0)
                        {
                            if (Convert.ToDouble(r["current_year_amount_org"]).ToString("0.00") != total.ToString("0.00"))
                                message = "Budsjett i år er oppdatert";
                        }
                        else
                        {
                            if (total != 0)
                                message = "Budsjett i år er oppdatert";
                        }
                    }
                    if (r["current_year_amount"].ToString().Length > 0)
                    {
                        if (Convert.ToDouble(r["current_year_amount"]).ToString("0.00") != total.ToString("0.00"))
                            message = (message.Length == 0 ? "" : message + ", ") + "Årsprognose er oppdatert";
                    }
                    else
                    {
                        if (total != 0)
                            message = (message.Length == 0 ? "" : message + ", ") + "Årsprognose er oppdatert";
                    }
                    // With neither value changed the message says so.
                    if (message.Length == 0)
                        message = "Ingen endring i budsjett eller prognose";
                    
                    if (drresult != null)
                    {
                        drresult["message"] = message;
                    }
                    
                    Int32 rowsaffected = 0;
                    // An update failure is shown to the user and also returned as the result.
                    value = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref rowsaffected);
                    if (value != "OK")
                    {
                        cUserMessage.ShowMessage(value);
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                value = dbex.DatabaseMessage;
            }
            catch (Exception generalex)
            {
                value = generalex.Message;
            }
            return value;
        }

  #endregion

  #region InvoiceProsess
        /// <summary>
        /// Moves one basis into the log, in code or through the database procedure. The code path
        /// returns OK after commit; failures are shown, rolled back and returned as text.
        /// </summary>
        public String Fakturer(Int32 v_batch_id, String v_batch_ident, Int32 i_leaout_id)
        {
            String value = "OK";
            String retval = "OK";
            try
            {
                if (!brukdatabasepakkeforfakturering)
                    value = FakturerFromCode(v_batch_id, v_batch_ident, i_leaout_id, value);
                else
                    FakturerFromDbPackage(v_batch_id, v_batch_ident, i_leaout_id, out value, out retval);
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
                // Any failure rolls back the database transaction, including one started in
                // FakturerFromCode.
                ActiveDatabase.DatabaseHandler.Rollback();
                retval = dbex.DatabaseMessage;
            }
            catch (Exception generalex)
            {
                cUserMessage.ShowMessage(generalex.Message);
                ActiveDatabase.DatabaseHandler.Rollback();
                retval = generalex.Message;
            }
            return retval;
        }

        /// <summary>
        /// Calls the invoice procedure with a 500-character output parameter and returns its
        /// trimmed result both as message and as return text.
        /// </summary>
        private static void FakturerFromDbPackage(Int32 v_batch_id, String v_batch_ident, Int32 i_leaout_id, out String sMessage, out String sReturn)
        {
            Int32 rows = 0;
            ActiveDatabase.DatabaseHandler.NewStoredProcedureCommand("isy_fakt.Invoice");
            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "v_batch_id", "number", 0, v_batch_id, "In");
            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "v_batch_ident", "varchar2", 32, v_batch_ident, "In");
            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "i_leaout_id", "number", 0, i_leaout_id, "In");
            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");

            sMessage = ActiveDatabase.DatabaseHandler.ExecuteStoredProcedureSQL(ref rows);
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }
            sMessage = (String)ActiveDatabase.DatabaseHandler.GetOutParameter("sResult");
            sMessage = sMessage.Trim();
            sReturn = sMessage;
        }

        /// <summary>
        /// Copies the basis header and lines into lealog and lealogdet in one transaction, marks
        /// one-off items as invoiced, deletes the basis and commits; afterwards it may refresh the
        /// totals of the contracts involved.
        /// </summary>
        private String FakturerFromCode(Int32 v_batch_id, String v_batch_ident, Int32 i_leaout_id, String sMessage)
        {
            // The contract checked is the one of the invoice basis transferred, as the batch
            // transfer calls this on a new object, whose contract is not set.
            DataSet dslease = new DataSet();
            ActiveDatabase.DatabaseHandler.NewSelectCommand("select lealease_id from leaout where leaout_id = ?");
            ActiveDatabase.DatabaseHandler.NewParameterValue("Select", "leaout_id", "int", 0, i_leaout_id);
            ActiveDatabase.DatabaseHandler.GetDataSetForSelectCommand(dslease, "leaout");
            // A basis that no longer exists gives contract 0, which is then passed to the database
            // check.
            Int32 i_lealease_id = dslease.Tables["leaout"].Rows.Count > 0 ? cFunctions.ObjectIdToInt(dslease.Tables["leaout"].Rows[0][0]) : 0;
            // The database check on the contract must answer exactly OK, or the transfer stops
            // before any transaction starts.
            sMessage = HelpClasses.GetDBText("select isy_fakt.CheckValidInvoice(" + i_lealease_id + ") from dual").ToString();
            if (sMessage != "OK")
            {
                throw new DatabaseException("Dette fakturagrunnlaget har manglende data - " + sMessage);
            }

            // The transaction starts only after the database check has passed.
            ActiveDatabase.DatabaseHandler.BeginTransaction();

            // With the 45-day rule, a basis due later than 45 days ahead is not transferred.
            String string_logsql = "select * from leaout where leaout.leaout_id = " + i_leaout_id + (cStartData.GetJTParameterBool("InvoiceNotMoreThan45DaysInFuture") ? 
                " and (leaout.date_due is null or leaout.date_due < sysdate + 45)" : "");
            DataSet dseleaout = new DataSet();
            DataTable dt = HelpClasses.CreateDataTable("lealog");
            DataTable dtdet = HelpClasses.CreateDataTable("lealogdet");
            dseleaout.Tables.Add(dt);
            dseleaout.Tables.Add(dtdet);

            DataTable dtr = new DataTable();
            ActiveDatabase.DatabaseHandler.GetDataTable(dtr, string_logsql);

            // One timestamp serves every row copied in this call.
            DateTime datetimenow = DateTime.Now;
            List<String> leaseids = new List<String>();
            // At most one basis matches the id; when the 45-day rule excludes it, nothing is
            // copied or deleted.
            foreach (DataRow iiter in dtr.Rows)
            {
                // Batch fields are set first, and then every column shared with leaout is copied
                // by name.
                DataRow drlog = dt.NewRow();
                drlog["batch_id"] = v_batch_id;
                drlog["batch_ident"] = v_batch_ident;
                drlog["date_run"] = datetimenow;
                foreach (DataColumn dc in dt.Columns)
                {
                    if (iiter.Table.Columns.Contains(dc.ColumnName))
                        drlog[dc.ColumnName] = iiter[dc.ColumnName];
                }
                dt.Rows.Add(drlog);

                // Lines are read in id order so the log keeps their order.
                String string_logdetsql = "select * from leaoutdet where leaout_id = " + iiter["leaout_id"].ToString() + " order by leaoutdet_id";
                DataTable dtrdet = new DataTable();
                ActiveDatabase.DatabaseHandler.GetDataTable(dtrdet, string_logdetsql);

                foreach (DataRow iiterdet in dtrdet.Rows)
                {
                    DataRow drlogdet = dtdet.NewRow();
                    foreach (DataColumn dc in dtdet.Columns)
                    {
                        if (iiterdet.Table.Columns.Contains(dc.ColumnName))
                            drlogdet[dc.ColumnName] = iiterdet[dc.ColumnName];
                    }
                    dtdet.Rows.Add(drlogdet);

                    // Only one-off add and sub items of a non-credit invoice are marked invoiced,
                    // so they are not picked up again.
                    if (iiter["credit_flag"].ToString() != "-1")
                    {
                        if (iiterdet["leasedet_type"].ToString() == "leaseadd")
                        {
                            HelpClasses.RunUpdateCommand("update leaseadd set fakturert = 'J', fakturert_av = '" + SqlText(cStartData.JTUser) + "', fakturert_dato = sysdate where leaseadd_id = " + iiterdet["leasedet_id"].ToString() + " and enkeltfaktura = 'E'");
                        }
                        else if (iiterdet["leasedet_type"].ToString() == "leasesub")
                        {
                            HelpClasses.RunUpdateCommand("update leasesub set fakturert = 'J', fakturert_av = '" + SqlText(cStartData.JTUser) + "', fakturert_dato = sysdate where leasesub_id = " + iiterdet["leasedet_id"].ToString() + " and enkeltfaktura = 'E'");
                        }
                    }
                }
                if (!leaseids.Contains(iiter["lealease_id"].ToString()))
                    leaseids.Add(iiter["lealease_id"].ToString());

                // The basis is removed once copied. The log is inserted and committed in the same
                // transaction.
                HelpClasses.RunDeleteCommand("delete from leaoutdet where leaout_id = " + iiter["leaout_id"].ToString());
                HelpClasses.RunDeleteCommand("delete from leaout where leaout_id = " + iiter["leaout_id"].ToString());
            }

            // The log rows are inserted after the basis deletes inside the same transaction, so a
            // failure here rolls back both through Fakturer's catch.
            sMessage = HelpClasses.InsertIntoTable(dseleaout, "lealog");
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }
            sMessage = HelpClasses.InsertIntoTable(dseleaout, "lealogdet");
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }
            ActiveDatabase.DatabaseHandler.Commit();

            // The forecast is refreshed after commit, once per contract.
            if(UpdatePrognosisAlways)
            {
                foreach (String str in leaseids)
                {
                    // recalculate false updates only the totals; the forecast rows are not
                    // rebuilt.
                    UpdateOneContract(str, null, false, false);
                }
            }
            return sMessage;
        }

        public static String TransferToLog(Int32 v_batch_id, String v_batch_ident, BackgroundWorker bgw_fakt, String sql)
        {
            return TransferToLog(v_batch_id, v_batch_ident, bgw_fakt, sql, true);
        }

        /// <summary>
        /// Transfers each basis in sql's result whose check_flag is -1, each through its own
        /// Fakturering and transaction, reports progress and, when genfiles is true, writes the
        /// invoice and customer files. Always returns OK; errors are shown to the user.
        /// </summary>
        public static String TransferToLog(Int32 v_batch_id, String v_batch_ident, BackgroundWorker bgw_fakt, String sql, Boolean genfiles)
        {
            try
            {
                DataTable dt = HelpClasses.GetDataTable(sql);
                Int32 total = dt.Rows.Count;
                Int32 current = 0;
                Int32 old_proc = 1;
                List<Int32> leaoutids = new List<Int32>();
                foreach (DataRow dr in dt.Rows)
                {
                    // Only bases marked checked are transferred. Every row still advances the
                    // progress.
                    if (dr["check_flag"].ToString() == "-1")
                    {
                        Fakturering fakt = new Fakturering();
                        Int32 this_id = cFunctions.ObjectIdToInt(dr["leaout_id"]);
                        // Fakturer reports and rolls back its own failures, so one failing basis
                        // does not stop the batch.
                        fakt.Fakturer(v_batch_id, v_batch_ident, this_id);
                        leaoutids.Add(this_id);
                    }

                    if (bgw_fakt != null)
                    {
                        // Progress is reported in whole-percent steps, at most once per step.
                        if ((((Single)current / (Single)total) * 100) > old_proc)
                        {
                            // At most one step per row, so small batches lag: with 10 rows the
                            // reports go 2, 3 up to 10 and never reach 100.
                            old_proc++;
                            bgw_fakt.ReportProgress(old_proc);
                        }
                        current++;
                    }
                }
                if (genfiles)
                {
                    String filetype = cStartData.GetJTParameter("InvoiceFileType");
                    if (filetype != null && filetype.Length > 0)
                    {
                        String dir = cStartData.GetJTParameter("InvoiceFileLocation");
                        String ext = cStartData.GetJTParameter("InvoiceFileExtension");

                        FileGenerator fg = new FileGenerator(bgw_fakt);
                        // The directory is joined to the name without a separator, so
                        // InvoiceFileLocation must end with one.
                        fg.GenerateFile(filetype, v_batch_id, v_batch_ident, String.Format("{0}{1}.{2}", dir, v_batch_ident, ext));

                        // The same generator then writes the customer file.
                        GenerateCustomersFile(fg, v_batch_id, v_batch_ident);
                    }
                    else
                    {
                        cUserMessage.ShowMessage("Det mangler oppsett for generering av fakturafiler");
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception generalex)
            {
                cUserMessage.ExceptionHandling(generalex);
            }
      
          return "OK";
        }

        /// <summary>
        /// Counter for generated batch names, process-wide and starting at 1.
        /// </summary>
        private static Int32 batchCount = 1;
        private static List<String> customerTableNames = new List<String> { "ecorep", "repaddress" };

        public static void GenerateCustomersFile(FileGenerator customersFile, Int32 batchid, String batchIdentificator)
        {
            String filetype = cStartData.GetJTParameter("CustomerFileType");
            String ext = cStartData.GetJTParameter("CustomerFileExtension");
            String dir = cStartData.GetJTParameter("InvoiceFileLocation");
            if (filetype != null && filetype.Length > 0)
            {
                String batch = String.Empty;
                // Without a batch identifier, a name is built from today's date and a process-wide
                // counter.
                if (String.IsNullOrWhiteSpace(batchIdentificator))
                {
                    // Example: counter 7 gives the date text followed by isy007; the date text
                    // follows the current culture's short date format.
                    batch = String.Format("{0}isy{1:000}", DateTime.Now.ToShortDateString(), batchCount);
                    batchCount++;
                }
                else
                {
                    batch = batchIdentificator;
                }

                if (customersFile == null)
                {
                    customersFile = new FileGenerator(null);
                }

                customersFile.GenerateFile(filetype, 0, batch, String.Format("{0}{1}.{2}", dir, batch, ext));
                // The file run uses batch 0, so every flagged customer and address is cleared.
                RemoveStatusFlags(0);
            }
            else
            {
                // Without a customer file setup only the customers in this batch's log are
                // cleared.
                RemoveStatusFlags(batchid);
            }
        }

        private static void RemoveStatusFlags(Int32 batchid)
        {
            Int32 rowsaffected = 0;
            foreach (String iiter in Fakturering.customerTableNames)
            {
                String sql = string.Empty;
                // Batch 0 clears the status flag on every customer and address row. Otherwise only
                // customers in that batch's log are cleared.
                if(batchid == 0)
                    sql = String.Format("update {0} set {1} = null where status_flag is not null", iiter, Fakturering.kStatusFlag);
                else
                    sql = String.Format("update {0} set {1} = null where ecorep_id in (select ecorep_id from lealog where batch_id = {2}) and status_flag is not null", iiter, Fakturering.kStatusFlag, batchid.ToString());
                
                if (sql.Length > 0)
                {
                    ActiveDatabase.DatabaseHandler.NewUpdateCommand(sql);
                    String value = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref rowsaffected);
                    if (value != "OK")
                    {
                        // A failure is shown, and the next table is still processed.
                        cUserMessage.ShowMessage(value);
                    }
                }
            }

        }

  #endregion
    }
}
