/*
 * Builds the rows of a lease invoice report from three sources: open invoices (leaout), posted
 * invoices (lealog) and forecasts (leaout_prog), each with its own detail table.
 * FetchLeaseInvoicesForReportFromDatabase loads each source's headers with FetchFromDatabase and
 * all of its details in bulk with FetchAllDetailsFromDatabase. It maps the headers to InvoiceRow
 * objects through LeaseInoviceReportMapping and gives each invoice the cached detail rows with its
 * leaout_id. AddCurrentInvoice then adjusts the period, copies header data onto the cost rows when
 * a detail report is wanted, and appends to the caller's lists. Several properties fall back to
 * DateDue when their stored value is zero, MinValue or empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.ComponentModel.DataAnnotations;
using FDVLib;
using CommonLibraries.DatabaseManager;
using RaldaFen.ExtensionMethods;
using RaldaFen.LeasingContract;


namespace RaldaFen.ReportDefinitions
{
    /// <summary>
    /// This class represents an Invoice Row that is used for the lease Invoice report.
    /// </summary>
    public class InvoiceRow
    {
        /// <summary>
        /// Backing fields whose default values (false, null, MinValue, 0) mean "not set": the
        /// getters below then fall back to DateDue or to a default code instead of returning them.
        /// </summary>
        bool _IsCreditInvoice;
        string _LeaFreqType;
        DateTime _InvoiceDateTo;
        DateTime _InvoiceDateFrom;
        int _InvoicingMonth;
        int _InvoicingPeriod;
        int _InvoicingYear;
        #region Properties

        [Display(Order = -1, Name = "Fra periode")]
        public int FromPeriod { get; set; }

        [Display(Order = -1, Name = "Periode", Description = "Periode det faktureres for", AutoGenerateFilter = true)]
        public int InvoicingPeriod
        {
            get
            {
                // With no stored period, the due date's month is used. For example, a DateDue in
                // March with the period unset gives 3. With no due date either, the result is 0,
                // and InvoiceMonthText is then empty.
                if (_InvoicingPeriod == 0)
                {
                    if (DateDue != DateTime.MinValue)
                    {
                        return DateDue.Month;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return _InvoicingPeriod;
                }
            }
            set
            {
                _InvoicingPeriod = value;
            }
        }

        [Display(Order = -1, Name = "Måned-nr")]
        public int InvoicingMonth
        {
            get
            {
                // Same fallback as InvoicingPeriod, but the value is stored separately, so
                // AddCurrentInvoice resetting the period for multi-month terms leaves this value
                // unchanged.
                if (_InvoicingMonth == 0)
                {
                    if (DateDue != DateTime.MinValue)
                    {
                        return DateDue.Month;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return _InvoicingMonth;
                }
            }
            set
            {
                _InvoicingMonth = value;
            }
        }



        [Display(Order = 5, Name = "Måned")]
        public string InvoiceMonthText
        {
            get
            {
                string monthText = "";
                // The text follows InvoicingPeriod, not InvoicingMonth, so for multi-month terms
                // it names the month the term starts in. Values outside 1 to 12 give an empty
                // string.
                switch (InvoicingPeriod)
                {
                    case 1:
                        monthText = "Januar";
                        break;
                    case 2:
                        monthText = "Februar";
                        break;
                    case 3:
                        monthText = "Mars";
                        break;
                    case 4:
                        monthText = "April";
                        break;
                    case 5:
                        monthText = "Mai";
                        break;
                    case 6:
                        monthText = "Juni";
                        break;
                    case 7:
                        monthText = "Juli";
                        break;
                    case 8:
                        monthText = "August";
                        break;
                    case 9:
                        monthText = "September";
                        break;
                    case 10:
                        monthText = "Oktober";
                        break;
                    case 11:
                        monthText = "November";
                        break;
                    case 12:
                        monthText = "Desember";
                        break;
                    default:
                        break;
                }
                return monthText;
            }
        }

        [Display(Order = 6, Name = "År")]
        public int InvoicingYear
        {
            get
            {
                // Falls back to the due date's year when no year was set, and to 0 when there is
                // no due date.
                if (_InvoicingYear == 0)
                {
                    if (DateDue != DateTime.MinValue)
                    {
                        return DateDue.Year;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return _InvoicingYear;
                }
            }
            set
            {
                _InvoicingYear = value;
            }
        }




        [Display(Order = -1, Name = "Forfallsdato")]
        public DateTime DateDue { get; set; }

        [Display(Order = -1, Name = "Faktureringsperiode - fra")]
        public DateTime InvoiceDateFrom
        {
            get
            {
                // An unset start date reads as DateDue, so a single-date invoice reports the due
                // date as both ends of its period.
                if (_InvoiceDateFrom != DateTime.MinValue)
                {
                    return _InvoiceDateFrom;
                }
                else
                {
                    return DateDue;
                }
            }
            set
            {
                _InvoiceDateFrom = value;
            }
        }

        [Display(Order = -1, Name = "Faktureringsperiode - til")]
        public DateTime InvoiceDateTo
        {
            get
            {
                // Same fallback as InvoiceDateFrom; with neither date set this returns DateDue,
                // which may itself be MinValue.
                if (_InvoiceDateTo != DateTime.MinValue)
                {
                    return _InvoiceDateTo;
                }
                else
                {
                    return DateDue;
                }
            }
            set
            {
                _InvoiceDateTo = value;
            }
        }

        [Display(Order = -1, Name = "Kreditt")]
        public bool IsCreditInvoice
        {
            get
            {
                // The stored flag counts only together with invoice type "K". A flag set on an
                // invoice of any other type reads as false.
                return _IsCreditInvoice && InvType == "K";
            }
            set
            {
                _IsCreditInvoice = value;
            }
        }

        [Display(Order = 8, Name = "Fakturert - ikke bokført")]
        public bool IsInInvoiceSuggestions
        {
            get
            {
                // True only when the row is neither posted nor a forecast. The fetch sets the two
                // flags per source, so this holds only for rows read from leaout.
                return !IsInInvoiceLog && !IsForeCast;
            }
        }

        [Display(Order = 9, Name = "Bokført")]
        public bool IsInInvoiceLog { get; set; }

        [Display(Order = 10, Name = "Prognose")]
        public bool IsForeCast { get; set; }

        [DisplayFormat(DataFormatString = "{0:C}")]
        [Display(Order = 10, Name = "Beløp")]
        public decimal TotalInvoiceAmount { get; set; }

        [Display(Order = -1, Name = "InvType")]
        public string InvType { get; set; }

        [Display(Order = 15, Name = "Type")]
        public string InvTypeText
        {
            get
            {
                // Any type other than "E" or "K", including null, falls to the default text.
                switch (InvType)
                {
                    case "E":
                        return "Enkeltfaktura";
                    case "K":
                        return "Kreditnota";
                    default:
                        return "Løpende";
                }
            }
        }

        [Display(Order = -1, Name = "ID")]
        public int InvoiceID { get; set; }

        [Display(Order = -1, Name = "KundeID")]
        public int CustomerID { get; set; }

        [Display(Order = 3, Name = "Kunde")]
        public string CustomerName { get; set; }

        [Display(Order = -1, Name = "Terminlengde - kode")]
        public string LeaFreqType
        {
            get
            {
                // An empty or null code reads as "M1", so LeaFreqTypeText and the months-per-term
                // lookup in AddCurrentInvoice always receive a code.
                if (string.IsNullOrEmpty(_LeaFreqType))
                {
                    return "M1";
                }
                else
                {
                    return _LeaFreqType;
                }
            }
            set
            {
                _LeaFreqType = value;
            }
        }

        [Display(Order = 4, Name = "Terminlengde")]
        public string LeaFreqTypeText { get { return LeaseContract.PeriodTypeText[LeaFreqType]; } }

        [Display(Order = -1, Name = "KontraktID")]
        public int ContractID { get; set; }
        
        [Display(Order = 1, Name = "Kontrakt")]
        public string ContractNumber { get; set; }

        [Display(Order = 2, Name = "Beskrivelse")]
        public string Description { get; set; }

        /// <summary>
        /// Filled per invoice by the fetch methods below. It is null only when the cache lookup
        /// receives a null row array.
        /// </summary>
        public List<InvoiceCostRow> InvoiceCostRows
        {
            get;
            set;
        }

        #endregion
        

        /// <summary>
        /// This method gets the invoice header rows of the given table, including the customer name.
        /// </summary>
        /// <param name="where"></param>
        /// <param name="table"></param>
        /// <returns></returns>
        public static DataTable FetchFromDatabase(string where, string table)
        {
            // For every table except lealog, null batch_id, batch_ident and date_run columns are
            // added to the select list. The customer name comes from a correlated subquery on
            // ecorep. The where text is appended unchanged, so it must be empty or a complete
            // clause.
            string logspecificvalues = ", null as batch_id, null as batch_ident, null as date_run ";
            string standardspecificvalues = ", (select name from ecorep where ecorep_id = " + table + ".ecorep_id) customername ";
            string sql = "select " + table + ".* " + (table == "lealog" ? "" : logspecificvalues) + standardspecificvalues + " from " + table + " " + where;
            // The DataTable is built from the named table's definition and then filled by the
            // query text above.
            DataTable idt = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, table, table,true);
            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref idt, sql);
            return idt;
        }

        public static DataTable FetchAllDetailsFromDatabase(string where,string mastertable, string table)
        {
            InvoiceCostRow.CostItemMappingsForReport();

            DataTable ddt = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, table, table,true);
            // These three columns are computed by the query and are not part of the table, so they
            // are added before the fill.
            ddt.Columns.Add(new DataColumn("cost_service", typeof(string)));
            ddt.Columns.Add(new DataColumn("cost_center", typeof(string)));
            ddt.Columns.Add(new DataColumn("gateadresse", typeof(string)));

            // Detail rows get service and cost codes from leaaddtype. gateadresse is the first
            // building address for the ground code, else the ground's name, and null without a
            // ground code. Substring(5) drops the leading "where" of the header clause so it can
            // sit inside the exists test: "where lealease_id = 7" becomes " lealease_id = 7". The
            // clause must therefore begin with those five characters.
            string sql = "select " + table + ".*, leaaddtype.ecoserv_code cost_service, leaaddtype.ecocost_code cost_center, case when " + table + ".proground_code is not null then "+isyDBC.isyNvl("(select min(address_1) from probld where probld.proground_code = "+table+".proground_code)","(select name from proground where proground.proground_code = "+table+".proground_code) ")+" else null end gateadresse from " + table + " inner join leaaddtype on " + table + ".leaadd_id = leaaddtype.leaadd_id where exists (select 1 from " + mastertable + " where " + mastertable + ".leaout_id = " + table + ".leaout_id and " + where.Substring(5) + ")";
            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref ddt, sql);

            return ddt;
        }

        #region Methods

        /// <summary>
        /// This method converts the given cached detail rows into InvoiceCostRows.
        /// </summary>
        /// <param name="dtdetrows"></param>
        /// <returns></returns>
        public static List<InvoiceCostRow> FetchInvoiceCostItemsForReportFromCache(DataRow[] dtdetrows)
        {
            // The column mapping is passed to the ToList extension, which turns each data row into
            // an InvoiceCostRow.
            Dictionary<string, string> leaoutdetMapping = InvoiceCostRow.CostItemMappingsForReport();

            // A null array gives null rather than an empty list; an empty array is passed on to
            // ToList.
            if (dtdetrows != null)
            {
                return dtdetrows.ToList<InvoiceCostRow>(leaoutdetMapping) as List<InvoiceCostRow>;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// This method gets the InvoiceCostRows of the given detail table from the database.
        /// </summary>
        /// <param name="where"></param>
        /// <param name="table"></param>
        /// <returns></returns>
        public static List<InvoiceCostRow> FetchInvoiceCostItemsForReport(string where, string table)
        {
            Dictionary<string, string> leaoutdetMapping = InvoiceCostRow.CostItemMappingsForReport();


            // The same schema preparation as FetchAllDetailsFromDatabase, because the query below
            // returns the same three computed columns.
            DataTable itemsdt = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, table, table,true);
            itemsdt.Columns.Add(new DataColumn("cost_service", typeof(string)));
            itemsdt.Columns.Add(new DataColumn("cost_center", typeof(string)));
            itemsdt.Columns.Add(new DataColumn("gateadresse", typeof(string)));

            // Same select as the bulk detail fetch, but the caller's where is applied directly to
            // the detail table, so it must name detail columns, for example "where
            // leaoutdet.leaout_id = 12".
            string sql = "select " + table + ".*, leaaddtype.ecoserv_code cost_service, leaaddtype.ecocost_code cost_center, case when " + table + ".proground_code is not null then " + isyDBC.isyNvl("(select min(address_1) from probld where probld.proground_code = " + table + ".proground_code)", "(select name from proground where proground.proground_code = " + table + ".proground_code) ") + " else null end gateadresse from " + table + " inner join leaaddtype on " + table + ".leaadd_id = leaaddtype.leaadd_id " + where;
            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref itemsdt, sql);
            

            if (itemsdt != null)
            {
                return itemsdt.ToList<InvoiceCostRow>(leaoutdetMapping) as List<InvoiceCostRow>;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Copies every public property that has a setter and a readable same-named source
        /// property. Getters with fallbacks store their computed values as explicit ones. Lists
        /// such as InvoiceCostRows are shared by reference, not duplicated.
        /// </summary>
        private static InvoiceRow CopyProperties(InvoiceRow source)
        {
            InvoiceRow destination = new InvoiceRow();
            foreach (PropertyInfo prop in destination.GetType().GetProperties())
            {
                PropertyInfo sProp = source.GetType().GetProperty(prop.Name);
                if (prop.CanWrite && sProp != null)
                {
                    prop.SetValue(destination, sProp.GetValue(source, null), null);
                }
            }
            return destination;
        }

        /// <summary>
        /// Same reflection copy for cost rows: read-only properties are skipped, and
        /// reference-typed values are shared.
        /// </summary>
        private static InvoiceCostRow CopyProperties(InvoiceCostRow source)
        {
            InvoiceCostRow destination = new InvoiceCostRow();
            foreach (PropertyInfo prop in destination.GetType().GetProperties())
            {
                PropertyInfo sProp = source.GetType().GetProperty(prop.Name);
                if (prop.CanWrite && sProp != null)
                {
                    prop.SetValue(destination, sProp.GetValue(source, null), null);
                }
            }
            return destination;
        }

        /// <summary>
        /// Puts header context on a cost row so each detail line can be reported on its own. The
        /// values are read through the getters, so fallbacks and the adjusted period are fixed at
        /// the time of the call. AddCurrentInvoice therefore calls this only after setting the
        /// period.
        /// </summary>
        private static void CopyMainProperties(InvoiceRow source, InvoiceCostRow destination)
        {
            destination.ContractNumber = source.ContractNumber;
            destination.CustomerName = source.CustomerName;
            destination.InvoiceMonthText = source.InvoiceMonthText;
            destination.InvoicingYear = source.InvoicingYear;
            destination.IsCreditInvoice = source.IsCreditInvoice;
            destination.IsForeCast = source.IsForeCast;
            destination.IsInInvoiceLog = source.IsInInvoiceLog;
            destination.InvoicingMonth = source.InvoicingMonth;
            destination.InvoicingPeriod = source.InvoicingPeriod;
            destination.ContractID = source.ContractID;
            destination.LeaFreqTypeText = source.LeaFreqTypeText;
            destination.InvType = source.InvType;
            destination.HasContractData = true;
        }

        private static void AddCurrentInvoice(InvoiceRow currentInvoice, List<InvoiceRow> listofinvoices, List<InvoiceCostRow> listofinvoicedetails, bool isDetailReport)
        {
            // For terms longer than one month, the period becomes the month of InvoiceDateFrom,
            // which itself falls back to DateDue. For example, a three-month term starting in
            // April gets period 4 whatever its due month.
            int month = LeaseContract.GetMonthsInPeriod(currentInvoice.LeaFreqType);
            if (month > 1)
            {
                currentInvoice.InvoicingPeriod = currentInvoice.InvoiceDateFrom.Month;
            }

            if (isDetailReport)
            {
                // InvoiceCostRows must not be null when a detail report is requested, because
                // foreach over null throws.
                foreach (var row in currentInvoice.InvoiceCostRows)
                {
                    CopyMainProperties(currentInvoice, row);
                }
            }
            // The header is always added. Detail rows follow in the same order as their headers,
            // so the two lists stay aligned by source and invoice.
            listofinvoices.Add(currentInvoice);
            if (isDetailReport)
            {
                listofinvoicedetails.AddRange(currentInvoice.InvoiceCostRows);
            }
        }

        /// <summary>
        /// This method gets a list of all invoices for a lease for the current year.
        /// </summary>
        /// <param name="lealeaseId"></param>
        /// <returns></returns>
        public static List<InvoiceRow> GetInvoiceOverview(int lealeaseId)
        {
            // The year comes from the system clock. The clause starts with "where", as
            // FetchAllDetailsFromDatabase needs, and has no #leaout# placeholder, so the same
            // unqualified filter is used for all three sources.
            string where = " and year = " + DateTime.Now.Year.ToString();
            string where2 = string.Format("where lealease_id = {0}", lealeaseId);

            // Only the header rows are returned; the detail list is filled into a local list and
            // left there.
            List<InvoiceRow> result = new List<InvoiceRow>();
            List<InvoiceCostRow> resultdetails = new List<InvoiceCostRow>();
            FetchLeaseInvoicesForReportFromDatabase(where2 + where, false, result, resultdetails);
            return result;
        }

        public static void FetchLeaseInvoicesForReportFromDatabase(string where, bool isDetailReport, List<InvoiceRow> listofinvoices, List<InvoiceCostRow> listofinvoicedetails)
        {
            // With tableload set, each source's details are loaded once in bulk and each invoice
            // picks its rows from that table instead of running one query per invoice.
            bool tableload = true;
            // Each "#leaout#" in the caller's clause becomes the current source table's name, so
            // qualified filters work for all three. For example, "where #leaout#.lealease_id = 7"
            // becomes "where lealog.lealease_id = 7" for the posted invoices.
            DataTable idt = FetchFromDatabase(where.Replace("#leaout#", "leaout"), "leaout");
            DataTable iddt = null;
            if(tableload)
            {
                iddt = FetchAllDetailsFromDatabase(where.Replace("#leaout#", "leaout"), "leaout", "leaoutdet");
            }
            DataTable ldt = FetchFromDatabase(where.Replace("#leaout#", "lealog"), "lealog");
            DataTable lddt = null;
            if (tableload)
            {
                lddt = FetchAllDetailsFromDatabase(where.Replace("#leaout#", "lealog"), "lealog", "lealogdet");
            }
            DataTable pdt = FetchFromDatabase(where.Replace("#leaout#", "leaout_prog"), "leaout_prog");
            DataTable pddt = null;
            if (tableload)
            {
                pddt = FetchAllDetailsFromDatabase(where.Replace("#leaout#", "leaout_prog"), "leaout_prog", "leaoutdet_prog");
            }
            // One mapping serves all three sources, so leaout, lealog and leaout_prog must all
            // provide these column names.
            Dictionary<string, string> leaoutMapping = LeaseInoviceReportMapping();
            if (idt != null)
            {
                foreach (InvoiceRow dr in idt.ToList<InvoiceRow>(leaoutMapping))
                {
                    // Open invoices are marked as neither posted nor forecast, which makes
                    // IsInInvoiceSuggestions true for them.
                    dr.IsInInvoiceLog = false;
                    dr.IsForeCast = false;
                    string innerwhere = string.Format("where leaoutdet.leaout_id = {0}", dr.InvoiceID);
                    if (tableload)
                    {
                        // DataTable.Select filters the cached details by this invoice's leaout_id.
                        // No match gives an empty array, not null.
                        DataRow[] dtdetrows = iddt.Select("leaout_id = " + dr.InvoiceID);
                        dr.InvoiceCostRows = FetchInvoiceCostItemsForReportFromCache(dtdetrows);
                    }
                    else
                    {
                        dr.InvoiceCostRows = FetchInvoiceCostItemsForReport(innerwhere, ("leaoutdet"));
                    }
                    // Output order is all open invoices, then posted, then forecasts; within each
                    // source, the order returned by the query.
                    AddCurrentInvoice(dr, listofinvoices, listofinvoicedetails, isDetailReport);
                }
            }
            if (ldt != null)
            {
                foreach (InvoiceRow dr in ldt.ToList<InvoiceRow>(leaoutMapping))
                {
                    // Rows from the log are the posted invoices.
                    dr.IsInInvoiceLog = true;
                    dr.IsForeCast = false;
                    string innerwhere = string.Format("where lealogdet.leaout_id = {0}", dr.InvoiceID);
                    if (tableload)
                    {
                        // Log detail rows are keyed by leaout_id as well, so the same filter text
                        // works for all three detail caches.
                        DataRow[] dtdetrows = lddt.Select("leaout_id = " + dr.InvoiceID);
                        dr.InvoiceCostRows = FetchInvoiceCostItemsForReportFromCache(dtdetrows);
                    }
                    else
                    {
                        dr.InvoiceCostRows = FetchInvoiceCostItemsForReport(innerwhere, ("lealogdet"));
                    }
                    AddCurrentInvoice(dr, listofinvoices, listofinvoicedetails, isDetailReport);
                }
            }

            if (pdt != null)
            {
                foreach (InvoiceRow dr in pdt.ToList<InvoiceRow>(leaoutMapping))
                {
                    dr.IsInInvoiceLog = false;
                    // Forecast rows are not posted, so IsInInvoiceSuggestions is false for them as
                    // well.
                    dr.IsForeCast = true;
                    string innerwhere = string.Format("where leaoutdet_prog.leaout_id = {0}", dr.InvoiceID);
                    if (tableload)
                    {
                        DataRow[] dtdetrows = pddt.Select("leaout_id = " + dr.InvoiceID);
                        dr.InvoiceCostRows = FetchInvoiceCostItemsForReportFromCache(dtdetrows);
                    }
                    else
                    {
                        dr.InvoiceCostRows = FetchInvoiceCostItemsForReport(innerwhere, ("leaoutdet_prog"));
                    }
                    AddCurrentInvoice(dr, listofinvoices, listofinvoicedetails, isDetailReport);
                }
            }
        }

        /// <summary>
        /// Keys are InvoiceRow property names and values are result column names. Dictionary.Add
        /// throws on a repeated key, so each property may appear only once. credit_flag fills only
        /// the stored flag, which IsCreditInvoice still combines with InvType.
        /// </summary>
        public static Dictionary<string,string> LeaseInoviceReportMapping()
        {
            Dictionary<string, string> leaoutMapping = new Dictionary<string, string>();
            leaoutMapping.Add("InvoicingPeriod", "period");
            leaoutMapping.Add("InvoiceDateFrom", "inv_period_from");
            leaoutMapping.Add("InvoiceDateTo", "inv_period_to");
            leaoutMapping.Add("InvoicingYear", "year");
            leaoutMapping.Add("IsCreditInvoice", "credit_flag");
            leaoutMapping.Add("DateDue", "date_due");
            leaoutMapping.Add("TotalInvoiceAmount", "total_amount");
            leaoutMapping.Add("InvoiceID", "leaout_id");
            leaoutMapping.Add("CustomerID", "ecorep_id");
            leaoutMapping.Add("CustomerName", "customername");
            leaoutMapping.Add("ContractID", "lealease_id");
            leaoutMapping.Add("ContractNumber", "lease_ident");
            leaoutMapping.Add("Description", "description");
            leaoutMapping.Add("LeaFreqType", "leafreq_type");
            leaoutMapping.Add("InvType", "inv_type");
            return leaoutMapping;
        }




        #endregion
    }
}
