/*
 * Represents invoices from calletor_dbo_tblFaktura, each with its line amounts summed into
 * FakturaSum, and parses their MMYYYY range strings into month and year numbers. A static
 * DataTable can be loaded once with every customer's invoices. FetchCalletorInvoices then filters
 * that table, or queries the database for one customer when the table was never loaded. It keeps
 * only invoices whose month range covers the requested period.
 * FetchInvoiceSummaryIncludingCalletorData first rebuilds the okersummary and fdvsummary* database
 * tables. It then joins one fdvsummary variant with okersummary by customer and year and maps the
 * rows to LeaseInvoiceSummary objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel.DataAnnotations;

using RaldaFen.Mappings;
using RaldaFen.LeaseInvoicing;
using RaldaFen.ExtensionMethods;
using CommonLibraries.DatabaseManager;

namespace RaldaFen.CustomerSpecific.VALVIZA
{
    public class CalletorInvoice
    {
        public int ID { get; set; }
        public int FakturaBestillingID { get; set; }
        public int KundeID { get; set; }
        /// <summary>
        /// Expected form is a two-digit month followed by a four-digit year, e.g. "112015" gives
        /// MonthFrom 11 and YearFrom 2015; the same holds for TilMMYYYY.
        /// </summary>
        public string FraMMYYYY { get; set; }
        public string TilMMYYYY { get; set; }
        public decimal FakturaSum { get; set; }

        public int MonthFrom
        {
            get
            {
                // Only a six-character string is parsed; any other length yields 0. The value must
                // not be null because Length is read directly, and non-digit text makes
                // Convert.ToInt32 throw a FormatException.
                if (FraMMYYYY.Length == 6)
                    return Convert.ToInt32(FraMMYYYY.Substring(0, 2));
                else
                    return 0;

            }
        }

        public int YearFrom
        {
            get
            {
                // Substring(2) takes everything after the two month digits, which at length 6 is
                // the four-digit year.
                if (FraMMYYYY.Length == 6)
                    return Convert.ToInt32(FraMMYYYY.Substring(2));
                else
                    return 0;

            }
        }

        public int MonthTo
        {
            get
            {
                // A 0 here makes the upper bound in FetchCalletorInvoices 0*12+0, so no period can
                // match such an invoice; a 0 in the from fields instead makes the lower bound 0,
                // which every period passes.
                if (TilMMYYYY.Length == 6)
                    return Convert.ToInt32(TilMMYYYY.Substring(0, 2));
                else
                    return 0;

            }
        }

        public int YearTo
        {
            get
            {
                if (TilMMYYYY.Length == 6)
                    return Convert.ToInt32(TilMMYYYY.Substring(2));
                else
                    return 0;

            }
        }

        #region Cached Data

        /// <summary>
        /// Stays null until PopulateCacheTableLeaseInvoices runs; after that it is never reloaded
        /// in this class, so it keeps the rows read at the first load.
        /// </summary>
        private static DataTable cachedDataTableCalletorFaktura;

        public static void PopulateCacheTableLeaseInvoices()
        {
            // Only the first call builds and fills the table; later calls do nothing.
            if (cachedDataTableCalletorFaktura == null)
            {
                cachedDataTableCalletorFaktura = new DataTable("CalletorFaktura");
                // Columns are declared with types before filling so the DataTable holds typed
                // values that match the mapping used by FetchCalletorInvoices.
                cachedDataTableCalletorFaktura.Columns.Add(new DataColumn("ID", typeof(int)));
                cachedDataTableCalletorFaktura.Columns.Add(new DataColumn("FakturaBestillingID", typeof(int)));
                cachedDataTableCalletorFaktura.Columns.Add(new DataColumn("KundeID", typeof(int)));
                cachedDataTableCalletorFaktura.Columns.Add(new DataColumn("FraMMYYYY", typeof(string)));
                cachedDataTableCalletorFaktura.Columns.Add(new DataColumn("TilMMYYYY", typeof(string)));
                cachedDataTableCalletorFaktura.Columns.Add(new DataColumn("FakturaSum", typeof(decimal)));

                // Passing 0 leaves out the where clause, so the cache holds invoices for all
                // customers.
                string sqlToFetchCalletorInvoices = GetCalletorInvoicesSQL(0);

                FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref cachedDataTableCalletorFaktura, sqlToFetchCalletorInvoices);
            }
        }

        /// <summary>
        /// A customer id of 0 means no filter; any other value restricts the query to that KundeID,
        /// written into the SQL as its decimal digits.
        /// </summary>
        public static string GetCalletorInvoicesSQL(int fdvCustomerId)
        {
            string extraSqlClause = "";

            if (fdvCustomerId != 0)
                extraSqlClause = "where calletor_dbo_tblFaktura.KundeID = " + fdvCustomerId.ToString() + " ";

            // The inner join with tblFakturaLinje and the grouping give one row per invoice with
            // Belop summed, so an invoice with no lines returns no row. The optional where clause
            // has to come before GROUP BY, which is why it is inserted between the join and the
            // grouping.
            string sqlToFetchCalletorInvoices = "SELECT calletor_dbo_tblFaktura.ID, calletor_dbo_tblFaktura.FakturaBestillingID, "
                        + "calletor_dbo_tblFaktura.KundeID,  calletor_dbo_tblFaktura.FraMMYYYY,  calletor_dbo_tblFaktura.TilMMYYYY, "
                        + " Sum(calletor_dbo_tblFakturaLinje.Belop) AS FakturaSum "
                        + " FROM calletor_dbo_tblFaktura INNER JOIN calletor_dbo_tblFakturaLinje ON calletor_dbo_tblFaktura.ID = calletor_dbo_tblFakturaLinje.FakturaID "
                        + " " + extraSqlClause + "GROUP BY calletor_dbo_tblFaktura.ID, calletor_dbo_tblFaktura.FakturaBestillingID, calletor_dbo_tblFaktura.KundeID, calletor_dbo_tblFaktura.FraMMYYYY, calletor_dbo_tblFaktura.TilMMYYYY";

            return sqlToFetchCalletorInvoices;
        }

        #endregion

        /// <summary>
        /// Returns the customer's invoices whose range from FraMMYYYY to TilMMYYYY covers the period
        /// in the year. E.g. 01-2015 to 03-2015 matches period 2 and year 2015, and 11-2015 to
        /// 02-2016 matches period 1 and year 2016.
        /// </summary>
        public static List<CalletorInvoice> FetchCalletorInvoices(int fdvCustomerId, int period, int year)
        {
            List<CalletorInvoice> invoices = new List<CalletorInvoice>();

            try
            {

                if (cachedDataTableCalletorFaktura != null)
                {
                    // DataTable.Select filters the cached rows in memory, e.g. "KundeID  = 42"; an
                    // empty result leaves the returned list empty.
                    DataRow[] dataRows = cachedDataTableCalletorFaktura.Select("KundeID  = " + fdvCustomerId.ToString());

                    if (dataRows.Length != 0)
                    {

                        Dictionary<string, string> mappedFields = CalletorInoviceMapping(); ;

                        foreach (var item in dataRows.ToList<CalletorInvoice>(mappedFields))
                        {
                            // Both sides are compared as month counts (year*12+month), inclusive
                            // at both ends. For 11-2015 to 02-2016 the range is 24191 to 24194,
                            // and period 1 of 2016 gives 24193, so it matches.
                            if (year * 12 + period >= item.YearFrom * 12 + item.MonthFrom && year * 12 + period <= item.YearTo * 12 + item.MonthTo)
                                invoices.Add(item);
                        }

                    }
                }
                else
                {
                    // Without the cache, only this customer's invoices are read from the database,
                    // using the same SQL the cache is built from.
                    DataTable dataTable = FDVLib.HelpClasses.GetDataTable(GetCalletorInvoicesSQL(fdvCustomerId));

                    if (dataTable != null)
                    {
                        Dictionary<string, string> mappedFields = CalletorInoviceMapping();

                        foreach (var item in dataTable.ToList<CalletorInvoice>(mappedFields))
                        {
                            if (year * 12 + period >= item.YearFrom * 12 + item.MonthFrom && year * 12 + period <= item.YearTo * 12 + item.MonthTo)
                                invoices.Add(item);
                        }
                    }
                }
            }
            catch { throw; }
    
            return invoices;
        }

        /// <summary>
        /// Column-to-property map for CalletorInvoice. The names are identical on both sides, so any
        /// renamed column must change here too.
        /// </summary>
        public static Dictionary<string, string> CalletorInoviceMapping()
        {
            return new Dictionary<string, string>
                            {
                                {"ID", "ID"},
                                {"FakturaBestillingID", "FakturaBestillingID"},
                                {"KundeID", "KundeID"},
                                {"FraMMYYYY", "FraMMYYYY"},
                                {"TilMMYYYY", "TilMMYYYY"},
                                {"FakturaSum", "FakturaSum"}
                            };
        }

        /// <summary>
        /// The suffix selects the table fdvsummary&lt;suffix&gt;; the wrappers below pass
        /// "afterkonv", "new" and "old". Every call passes true to CreateSummaryTables, so the
        /// summary tables are dropped and rebuilt first, which makes each call as slow as a full
        /// rebuild.
        /// </summary>
        public static List<LeaseInvoiceSummary> FetchInvoiceSummaryIncludingCalletorData(string suffix)
        {

            CreateSummaryTables(true);

            // The join matches the lease's ecorep_id to the invoice KundeId and the summary year
            // to fraaar, the invoice's start year only. Amounts are then summed per lease and
            // year.
            string sql = "select fdvsummary" + suffix + ".lealease_id, fdvsummary" + suffix + ".lease_ident, fdvsummary" + suffix + ".description, fdvsummary" + suffix 
                + ".leafreq_type, fdvsummary" + suffix + ".ecorep_id, fdvsummary"
                + suffix + ".name, fdvsummary" + suffix + ".rep_ident, fdvsummary" + suffix + ".year, sum(fdvsummary" + suffix
                + ".total_amount) total_amount, sum(okersummary.fakturasum) fakturasum from fdvsummary"
                + suffix + " inner join okersummary on fdvsummary" + suffix + ".ecorep_id = okersummary.KundeId and fdvsummary"
                + suffix + ".year = okersummary.fraaar group by fdvsummary" + suffix + ".lealease_id, fdvsummary"
                + suffix + ".lease_ident, fdvsummary" + suffix + ".description, fdvsummary" + suffix + ".leafreq_type, fdvsummary"
                + suffix + ".ecorep_id, fdvsummary" + suffix + ".name, fdvsummary" + suffix + ".rep_ident, fdvsummary" + suffix + ".year";

            // The target columns are typed in advance so GetDataForTable fills values that the
            // LeaseInvoiceSummary mapping can convert.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(new DataColumn("lealease_id", typeof(int)));
            dataTable.Columns.Add(new DataColumn("lease_ident", typeof(string)));
            dataTable.Columns.Add(new DataColumn("description", typeof(string)));
            dataTable.Columns.Add(new DataColumn("leafreq_type", typeof(string)));
            dataTable.Columns.Add(new DataColumn("ecorep_id", typeof(int)));
            dataTable.Columns.Add(new DataColumn("name", typeof(string)));
            dataTable.Columns.Add(new DataColumn("rep_ident", typeof(string)));
            dataTable.Columns.Add(new DataColumn("year", typeof(int)));
            dataTable.Columns.Add(new DataColumn("total_amount", typeof(decimal)));
            dataTable.Columns.Add(new DataColumn("fakturasum", typeof(decimal)));

            FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dataTable, sql);

            // A null table yields null rather than an empty list, so callers must check for both.
            if (dataTable != null)
            {
                Dictionary<string, string> mappedFields = LeaseInvoiceMappings.LeaseInoviceSummaryMapping();

                return dataTable.ToList<LeaseInvoiceSummary>(mappedFields) as List<LeaseInvoiceSummary>;
            }
            else
                return null;
        }

        public static List<LeaseInvoiceSummary> FetchInvoiceSummaryIncludingCalletorDataAfterKonv()
        {
            return FetchInvoiceSummaryIncludingCalletorData("afterkonv");
        }

        public static List<LeaseInvoiceSummary> FetchInvoiceSummaryIncludingCalletorDataNew()
        {
            return FetchInvoiceSummaryIncludingCalletorData("new");
        }

        public static List<LeaseInvoiceSummary> FetchInvoiceSummaryIncludingCalletorDataOld()
        {
            return FetchInvoiceSummaryIncludingCalletorData("old");
        }

        /// <summary>
        /// With true, each summary table is dropped and then recreated from current data; with
        /// false, only tables missing from user_tables are created. The names are checked in upper
        /// case because Oracle stores unquoted table names that way.
        /// </summary>
        private static void CreateSummaryTables(bool updateSummaryTables)
        {

            if (updateSummaryTables) FDVLib.HelpClasses.RunSQLCommand("drop table okersummary");

            if (FDVLib.HelpClasses.GetDBInt("select count(*) from user_tables where table_name = 'OKERSUMMARY'") == 0)
            {
                // okersummary repeats the invoice query and also splits the MMYYYY strings into
                // numeric framnd, fraaar, tilmnd and tilaar with to_number(substr), so SQL can
                // join on the year.
                FDVLib.HelpClasses.RunSQLCommand("create table okersummary as SELECT calletor_dbo_tblFaktura.ID,  " +
                                    "calletor_dbo_tblFaktura.FakturaBestillingID,  calletor_dbo_tblFaktura.KundeID,   calletor_dbo_tblFaktura.FraMMYYYY,  " +
                                    " to_number(substr(calletor_dbo_tblFaktura.FraMMYYYY, 1, 2)) framnd,  " +
                                    " to_number(substr(calletor_dbo_tblFaktura.FraMMYYYY, 3)) fraaar,  " +
                                    " calletor_dbo_tblFaktura.TilMMYYYY,  " +
                                    " to_number(substr(calletor_dbo_tblFaktura.TilMMYYYY, 1, 2)) tilmnd,  " +
                                    " to_number(substr(calletor_dbo_tblFaktura.TilMMYYYY, 3)) tilaar,  " +
                                    " Sum(calletor_dbo_tblFakturaLinje.Belop) AS FakturaSum  " +
                                    " FROM calletor_dbo_tblFaktura INNER JOIN calletor_dbo_tblFakturaLinje ON calletor_dbo_tblFaktura.ID = calletor_dbo_tblFakturaLinje.FakturaID  " +
                                    " GROUP BY calletor_dbo_tblFaktura.ID, calletor_dbo_tblFaktura.FakturaBestillingID, calletor_dbo_tblFaktura.KundeID, calletor_dbo_tblFaktura.FraMMYYYY, calletor_dbo_tblFaktura.TilMMYYYY");

            }

            if (updateSummaryTables) FDVLib.HelpClasses.RunSQLCommand("drop table fdvsummary");

            if (FDVLib.HelpClasses.GetDBInt("select count(*) from user_tables where table_name = 'FDVSUMMARY'") == 0)
            {
                // fdvsummary holds every lealog row with its lease and ecorep details, with no
                // filter on leaout_id.
                FDVLib.HelpClasses.RunSQLCommand("create table fdvsummary as select lealog.leaout_id, lealease.lealease_id, lealease.lease_ident, lealease.description, lealease.leafreq_type, " 
                                    + " lealog.ecorep_id, ecorep.name, ecorep.rep_ident, lealog.period, lealog.year, lealog.total_amount from lealog inner join lealease on lealog.lealease_id = lealease.lealease_id "
                                    + " inner join ecorep on lealog.ecorep_id = ecorep.ecorep_id");
            }

            if (updateSummaryTables) FDVLib.HelpClasses.RunSQLCommand("drop table fdvsummarynew");

            if (FDVLib.HelpClasses.GetDBInt("select count(*) from user_tables where table_name = 'FDVSUMMARYNEW'") == 0)
            {
                // The new variant keeps rows with a negative leaout_id, and the old variant below
                // keeps positive ones. Rows with leaout_id 0 appear only in fdvsummary.
                FDVLib.HelpClasses.RunSQLCommand("create table fdvsummarynew as select lealog.leaout_id, lealease.lealease_id, lealease.lease_ident, lealease.description, lealease.leafreq_type, "
                                    + " lealog.ecorep_id, ecorep.name, ecorep.rep_ident, lealog.period, lealog.year, lealog.total_amount from lealog inner join lealease on lealog.lealease_id = lealease.lealease_id "
                                    + " inner join ecorep on lealog.ecorep_id = ecorep.ecorep_id where lealog.leaout_id < 0");
            }

            if (updateSummaryTables) FDVLib.HelpClasses.RunSQLCommand("drop table fdvsummaryold");

            if (FDVLib.HelpClasses.GetDBInt("select count(*) from user_tables where table_name = 'FDVSUMMARYOLD'") == 0)
            {
                FDVLib.HelpClasses.RunSQLCommand("create table fdvsummaryold as select lealog.leaout_id, lealease.lealease_id, lealease.lease_ident, lealease.description, lealease.leafreq_type, " 
                                    + " lealog.ecorep_id, ecorep.name, ecorep.rep_ident,  lealog.period, lealog.year, lealog.total_amount from lealog inner join lealease on lealog.lealease_id = lealease.lealease_id "
                                    + " inner join ecorep on lealog.ecorep_id = ecorep.ecorep_id where lealog.leaout_id > 0");
            }

            if (updateSummaryTables) FDVLib.HelpClasses.RunSQLCommand("drop table fdvsummaryafterkonv");

            if (FDVLib.HelpClasses.GetDBInt("select count(*) from user_tables where table_name = 'FDVSUMMARYAFTERKONV'") == 0)
            {

                // The afterkonv variant reads from the lealog_afterkonv_and_fakt and
                // lealease_afterkonv_and_fakt tables instead of lealog and lealease.
                FDVLib.HelpClasses.RunSQLCommand("create table fdvsummaryafterkonv as select lealog_afterkonv_and_fakt.leaout_id, lealease_afterkonv_and_fakt.lealease_id, lealease_afterkonv_and_fakt.lease_ident, lealease_afterkonv_and_fakt.description, " 
                                    + " lealease_afterkonv_and_fakt.leafreq_type, lealog_afterkonv_and_fakt.ecorep_id, ecorep.name, ecorep.rep_ident, lealog_afterkonv_and_fakt.period, lealog_afterkonv_and_fakt.year, "
                                    + " lealog_afterkonv_and_fakt.total_amount from lealog_afterkonv_and_fakt inner join lealease_afterkonv_and_fakt on "
                                    + " lealog_afterkonv_and_fakt.lealease_id = lealease_afterkonv_and_fakt.lealease_id inner join ecorep on lealog_afterkonv_and_fakt.ecorep_id = ecorep.ecorep_id");
            }
        }
    }

    public class CalletorInvoiceDetail
    {
    }
}
