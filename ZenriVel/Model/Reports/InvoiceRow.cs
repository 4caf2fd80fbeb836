/*
 * Builds the rows of lease invoice reports. Each InvoiceRow holds one invoice header read from one
 * of three tables (leaout, lealog or leaout_prog), along with its cost rows and documents, and it
 * computes display values such as period, month and type texts.
 * FetchLeaseInvoicesForReportFromDatabase is the entry point. It loads each chosen master table
 * with FetchFromDatabase and its detail table with FetchAllDetailsFromDatabase, maps master rows
 * through LeaseInvoiceReportMapping, and attaches detail rows matched on leaout_id, plus documents
 * when asked. It then passes each invoice to AddCurrentInvoice, which appends it to the caller's
 * lists. Many getters fall back to DateDue when their own value is zero or DateTime.MinValue, and
 * two document getters cache their first answer.
 */
using DevExpress.XtraReports.UI;
using FDVLib;
using ZenriVel.ExtensionMethods;
using ZenriVel.Model.Contracts;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Reflection;

namespace ZenriVel.Model.Reports
{
    /// <summary>
    /// One invoice header plus its cost rows and documents. Several getters read other properties
    /// (DateDue, LeaFreqType, InvType, InvoiceCostRows, Documents), so their results are only
    /// meaningful once the mapping and the fetch loop have filled those members.
    /// </summary>
    public class InvoiceRow
    {
        [Display(Order = -1, Name = "Fra periode")]
        public int FromPeriod { get; set; }
        public const string UseMonthlyForeCast = "N";
        /// <summary>
        /// Backing field for PeriodName; the mapping fills it from the period_text column through
        /// the setter.
        /// </summary>
        private string periodName;
        [Display(Order = -1, Name = "PeriodeNavn")]
        public string PeriodName
        {
            get
            {
                // Falls back to a month name only when no text was stored and the raw period field
                // is zero. For example, with periodName empty, _InvoicingPeriod 0 and DateDue in
                // March, the result is "Mars".
                if (String.IsNullOrEmpty(periodName) && _InvoicingPeriod == 0)
                {
                    // An override date wins over DateDue. The cast is safe here because the null
                    // check is on the line above.
                    if (DueDateOverride != null)
                        return GetMonthName(((DateTime)DueDateOverride).Month);
                    return GetMonthName(DateDue.Month);
                }
                // If a period number was set but no text was stored, this returns the stored null
                // or empty string rather than a month name.
                return periodName;
            }
            set { periodName = value; }
        }

        [Display(Order = 10, Name = "Periode")]
        [Editable(false)]
        public string PeriodText
        {
            // Picks English texts when cStartData.LangSuffix is "en" and Norwegian otherwise. Both
            // helpers read the raw _InvoicingPeriod field, not the InvoicingPeriod property, so a
            // zero period yields "" instead of the DateDue month.
            get
            {
                if (cStartData.LangSuffix == "en")
                    return TextForPeriodEnglish();
                return TextForPeriod();
            }
        }

        /// <summary>
        /// Turns the pair (LeaFreqType, period number) into a period name. M1 counts months 1–12,
        /// M2 two-month blocks 1–6, M3 quarters 1–4, M4 four-month blocks 1–3, M6 half-years 1–2
        /// and M12 a single yearly period. Any number outside a code's range, or any other code,
        /// gives "". For example, M3 with period 2 gives "Second quarter".
        /// </summary>
        private string TextForPeriodEnglish()
        {
            if (LeaFreqType == "M1")
            {
                if (_InvoicingPeriod == 1)
                    return "January";
                if (_InvoicingPeriod == 2)
                    return "February";
                if (_InvoicingPeriod == 3)
                    return "March";
                if (_InvoicingPeriod == 4)
                    return "April";
                if (_InvoicingPeriod == 5)
                    return "May";
                if (_InvoicingPeriod == 6)
                    return "June";
                if (_InvoicingPeriod == 7)
                    return "July";
                if (_InvoicingPeriod == 8)
                    return "August";
                if (_InvoicingPeriod == 9)
                    return "September";
                if (_InvoicingPeriod == 10)
                    return "October";
                if (_InvoicingPeriod == 11)
                    return "November";
                if (_InvoicingPeriod == 12)
                    return "December";
                return "";
            }
            // Period n of M2 covers months 2n−1 and 2n. For example, period 4 gives "July/August",
            // and period 7 falls through to "".
            if (LeaFreqType == "M2")
            {
                if (_InvoicingPeriod == 1)
                    return "January/February";
                if (_InvoicingPeriod == 2)
                    return "March/April";
                if (_InvoicingPeriod == 3)
                    return "May/June";
                if (_InvoicingPeriod == 4)
                    return "July/August";
                if (_InvoicingPeriod == 5)
                    return "September/October";
                if (_InvoicingPeriod == 6)
                    return "November/December";
                return "";
            }
            if (LeaFreqType == "M3")
            {
                if (_InvoicingPeriod == 1)
                    return "First quarter";
                if (_InvoicingPeriod == 2)
                    return "Second quarter";
                if (_InvoicingPeriod == 3)
                    return "Third quarter";
                if (_InvoicingPeriod == 4)
                    return "Fourth quarter";
                return "";
            }
            if (LeaFreqType == "M4")
            {
                if (_InvoicingPeriod == 1)
                    return "First four-month period";
                if (_InvoicingPeriod == 2)
                    return "Second four-month period";
                if (_InvoicingPeriod == 3)
                    return "Third four-month period";
                return "";
            }
            if (LeaFreqType == "M6")
            {
                if (_InvoicingPeriod == 1)
                    return "First halfyear";
                if (_InvoicingPeriod == 2)
                    return "Second halfyear";
                return "";
            }
            if (LeaFreqType == "M12")
            {
                if (_InvoicingPeriod == 1)
                    return "Yearly";
                return "";
            }
            return "";
        }

        /// <summary>
        /// Norwegian counterpart of TextForPeriodEnglish with the same codes and ranges. A change
        /// to one table of texts needs the same change in the other, or the two languages will
        /// disagree.
        /// </summary>
        private string TextForPeriod()
        {
            if (LeaFreqType == "M1")
            {
                if (_InvoicingPeriod == 1)
                    return "Januar";
                if (_InvoicingPeriod == 2)
                    return "Februar";
                if (_InvoicingPeriod == 3)
                    return "Mars";
                if (_InvoicingPeriod == 4)
                    return "April";
                if (_InvoicingPeriod == 5)
                    return "Mai";
                if (_InvoicingPeriod == 6)
                    return "Juni";
                if (_InvoicingPeriod == 7)
                    return "Juli";
                if (_InvoicingPeriod == 8)
                    return "August";
                if (_InvoicingPeriod == 9)
                    return "September";
                if (_InvoicingPeriod == 10)
                    return "Oktober";
                if (_InvoicingPeriod == 11)
                    return "November";
                if (_InvoicingPeriod == 12)
                    return "Desember";
                return "";
            }

            if (LeaFreqType == "M2")
            {
                if (_InvoicingPeriod == 1)
                    return "Januar/Februar";
                if (_InvoicingPeriod == 2)
                    return "Mars/April";
                if (_InvoicingPeriod == 3)
                    return "Mai/Juni";
                if (_InvoicingPeriod == 4)
                    return "Juli/August";
                if (_InvoicingPeriod == 5)
                    return "September/Oktober";
                if (_InvoicingPeriod == 6)
                    return "November/Desember";
                return "";
            }
            if (LeaFreqType == "M3")
            {
                if (_InvoicingPeriod == 1)
                    return "Første kvartal";
                if (_InvoicingPeriod == 2)
                    return "Andre kvartal";
                if (_InvoicingPeriod == 3)
                    return "Tredje kvartal";
                if (_InvoicingPeriod == 4)
                    return "Fjerde kvartal";
                return "";
            }
            if (LeaFreqType == "M4")
            {
                if (_InvoicingPeriod == 1)
                    return "Første tertial";
                if (_InvoicingPeriod == 2)
                    return "Andre tertial";
                if (_InvoicingPeriod == 3)
                    return "Tredje tertial";
                return "";
            }
            if (LeaFreqType == "M6")
            {
                if (_InvoicingPeriod == 1)
                    return "Første halvår";
                if (_InvoicingPeriod == 2)
                    return "Andre halvår";
                return "";
            }
            if (LeaFreqType == "M12")
            {
                if (_InvoicingPeriod == 1)
                    return "Årlig";
                return "";
            }
            return "";
        }

        /// <summary>
        /// Raw period number as mapped from the period column; zero means none was stored.
        /// PeriodName and PeriodText test this field directly.
        /// </summary>
        private int _InvoicingPeriod;
        [Display(Order = -1, Name = "Periode", Description = "Periode det faktureres for", AutoGenerateFilter = true)]
        public int InvoicingPeriod
        {
            get
            {
                // A stored zero is replaced by the month of DateDue. For example, DateDue in
                // October gives 10. An unset DateDue (DateTime.MinValue, the DateTime default)
                // gives 0.
                if (_InvoicingPeriod == 0)
                {
                    if (DateDue != DateTime.MinValue)
                        return DateDue.Month;
                    return 0;
                }
                return _InvoicingPeriod;
            }
            set { _InvoicingPeriod = value; }
        }

        /// <summary>
        /// Raw month number. LeaseInvoiceReportMapping fills no column for it, so after a fetch it
        /// usually stays zero and the getter derives the month.
        /// </summary>
        private int _InvoicingMonth;
        [Display(Order = -1, Name = "Måned-nr")]
        public int InvoicingMonth
        {
            get
            {
                // Same fallback as InvoicingPeriod: DateDue.Month, or 0 when DateDue is unset.
                if (_InvoicingMonth == 0)
                {
                    if (DateDue != DateTime.MinValue)
                        return DateDue.Month;
                    return 0;
                }
                return _InvoicingMonth;
            }
            set { _InvoicingMonth = value; }
        }

        [Display(Order = 5, Name = "Måned")]
        public string InvoiceMonthText
        {
            // Uses InvoiceDateFrom, which itself falls back to DateDue. If both are unset,
            // DateTime.MinValue has month 1, so the text becomes "Januar" rather than empty.
            get { return GetMonthName(InvoiceDateFrom.Month); }
        }

        /// <summary>
        /// Maps 1–12 to Norwegian month names and anything else to "". It ignores LangSuffix, so
        /// PeriodName and InvoiceMonthText stay Norwegian even when English texts are chosen
        /// elsewhere.
        /// </summary>
        private string GetMonthName(int periodNo)
        {
            string periodText = "";
            switch (periodNo)
            {
                case 1:
                    periodText = "Januar";
                    break;
                case 2:
                    periodText = "Februar";
                    break;
                case 3:
                    periodText = "Mars";
                    break;
                case 4:
                    periodText = "April";
                    break;
                case 5:
                    periodText = "Mai";
                    break;
                case 6:
                    periodText = "Juni";
                    break;
                case 7:
                    periodText = "Juli";
                    break;
                case 8:
                    periodText = "August";
                    break;
                case 9:
                    periodText = "September";
                    break;
                case 10:
                    periodText = "Oktober";
                    break;
                case 11:
                    periodText = "November";
                    break;
                case 12:
                    periodText = "Desember";
                    break;
            }
            return periodText;
        }

        private int _InvoicingYear;
        [Display(Order = 6, Name = "År")]
        public int InvoicingYear
        {
            get
            {
                // A stored zero is replaced by DateDue.Year, or by 0 when DateDue is unset.
                if (_InvoicingYear == 0)
                {
                    if (DateDue != DateTime.MinValue)
                        return DateDue.Year;

                    return 0;
                }
                return _InvoicingYear;
            }
            set { _InvoicingYear = value; }
        }

        [Display(Order = -1, Name = "Opprettet dato")]
        public DateTime CreatedDate { get; set; }
        [Display(Order = -1, Name = "Forfallsdato")]
        public DateTime DateDue { get; set; }

        private DateTime _InvoiceDateFrom;
        [Display(Order = -1, Name = "Faktureringsperiode - fra")]
        public DateTime InvoiceDateFrom
        {
            get
            {
                // An unset start date falls back to DateDue. The fetch loop relies on this when it
                // requires both period dates before matching documents.
                if (_InvoiceDateFrom != DateTime.MinValue)
                    return _InvoiceDateFrom;

                return DateDue;
            }
            set { _InvoiceDateFrom = value; }
        }

        private DateTime _InvoiceDateTo;
        [Display(Order = -1, Name = "Faktureringsperiode - til")]
        public DateTime InvoiceDateTo
        {
            get
            {
                // Same fallback to DateDue as InvoiceDateFrom. When neither inv_period_to nor
                // date_due is set, this stays DateTime.MinValue.
                if (_InvoiceDateTo != DateTime.MinValue)
                    return _InvoiceDateTo;

                return DateDue;
            }
            set { _InvoiceDateTo = value; }
        }

        private bool _IsCreditInvoice;
        [Display(Order = -1, Name = "Kreditt")]
        public bool IsCreditInvoice
        {
            // True only when the stored credit flag is set and InvType is "K". For example,
            // credit_flag true with InvType "F" reads as false.
            get { return _IsCreditInvoice && InvType == "K"; }
            set { _IsCreditInvoice = value; }
        }

        /// <summary>
        /// True only for rows that are neither logged nor forecast, which in the fetch loop means
        /// rows read from leaout.
        /// </summary>
        [Display(Order = 8, Name = "Fakturert - ikke bokført")]
        public bool IsInInvoiceSuggestions { get { return !IsInInvoiceLog && !IsForeCast; } }

        [Display(Order = 9, Name = "Bokført")]
        public bool IsInInvoiceLog { get; set; }

        [Display(Order = 10, Name = "Prognose")]
        public bool IsForeCast { get; set; }

        [DisplayFormat(DataFormatString = "{0:N2}")]
        [Display(Order = 10, Name = "Beløp")]
        public decimal TotalInvoiceAmount { get; set; }

        [Display(Order = -1, Name = "InvType")] // Name is "Type",  not obvious for the client
        public string InvType { get; set; }

        [Display(Order = 15, Name = "Type")]
        public string InvTypeText
        {
            // Translates the one-letter InvType into a label in the current language. The
            // recognised codes are F, K, C and E; any other code, including null, gives "".
            get
            {
                if (InvType == "F")
                    return (cStartData.LangSuffix=="en") ? "Invoice" :"Faktura";
                if (InvType == "K")
                    return (cStartData.LangSuffix=="en") ? "Credit Invoice" :"Kreditnota";
                if (InvType == "C")
                    return (cStartData.LangSuffix == "en") ? "Correction" : "Korreksjon";
                if (InvType=="E")
                    return (cStartData.LangSuffix == "en") ? "Single invoice" : "Enkeltfaktura";
                return "";
            }
        }

        [Display(Order = -1, Name = "ID")]
        public int InvoiceID { get; set; }
        [Display(Order = -1, Name = "KundeID")]
        public int CustomerID { get; set; }
        [Display(Order = 3, Name = "Kunde")]
        public string CustomerName { get; set; }

        private string _LeaFreqType;
        [Display(Order = -1, Name = "Terminlengde - kode")]
        public string LeaFreqType
        {
            get
            {
                // Null or empty codes read as "M1", so TextForPeriod, TextForPeriodEnglish and
                // LeaFreqTypeText always receive a non-empty code.
                if (String.IsNullOrEmpty(_LeaFreqType))
                    return "M1";
                return _LeaFreqType;

            }
            set { _LeaFreqType = value; }
        }
        [Display(Order = 4, Name = "Terminlengde")]
        public string LeaFreqTypeText
        {
            get
            {
                // Looks the code up in LeaseContract.PeriodTypeText and returns "" when the code
                // has no entry there.
                if (LeaseContract.PeriodTypeText.ContainsKey(LeaFreqType))
                    return LeaseContract.PeriodTypeText[LeaFreqType];
                return "";
            }
        }

        [Display(Order = -1, Name = "KontraktID")]
        public int ContractID { get; set; }
        [Display(Order = 1, Name = "Kontrakt")]
        public string ContractNumber { get; set; }
        [Display(Order = 2, Name = "Beskrivelse")]
        public string Description { get; set; }

        [Display(Order = -1, Name = "Eiendom")]
        public string PropertyObject
        {
            get
            {
                // Takes the property name from the first cost row whose ProCode is non-empty, in
                // list order. InvoiceCostRows must be set before this is read, because
                // Enumerable.Any throws ArgumentNullException on a null list.
                if (InvoiceCostRows.Any(i => !String.IsNullOrEmpty(i.ProCode)))
                    return InvoiceCostRows.Where(i => !String.IsNullOrEmpty(i.ProCode)).First().ProName;
                return "";
            }
        }

        [Display(Order = -1, Name = "Bygning")]
        public string BuildingObject
        {
            get
            {
                // Same pattern as PropertyObject, keyed on ProBldCode and returning that row's
                // ProBldName.
                if (InvoiceCostRows.Any(i => !String.IsNullOrEmpty(i.ProBldCode)))
                    return InvoiceCostRows.Where(i => !String.IsNullOrEmpty(i.ProBldCode)).First().ProBldName;
                return "";
            }
        }

        [Display(Order = -1, Name = "Region")]
        public string Region
        {
            get
            {
                if (InvoiceCostRows.Any(i => !String.IsNullOrEmpty(i.ProCode)))
                    return "";
            
                return "";
            }
        }

        [Display(Order = -1, Name = "Kostnadssted")]
        public string CostPlace
        {
            get
            {
                if (InvoiceCostRows.Any(i => !String.IsNullOrEmpty(i.ProCode)))
                    return "";

                return "";
            }
        }

        [Display(Order = -1, Name = "Purrestatus")]
        public string ReminderStatus { get; set; }
        [Display(Order = -1, Name = "Purredato")]
        public DateTime? ReminderDate { get; set; }

        [Display(Order = -1, Name = "Fakturanummer fra eksternt system")]
        public string ExternalInvoiceNumber { get; set; }
        [Display(Order = -1, Name = "Fakturadato fra eksternt system")]
        public DateTime? ExternalInvoiceDate { get; set; }
        [Display(Order = -1, Name = "Fakturastatus")]
        public string InvoiceStatus { get; set; }
        [Display(Order = -1, Name = "Valutakode")]
        public string CurrencyCode { get; set; }

        [DisplayFormat(DataFormatString = "{0:N2}")]
        [Display(Order = -1, Name = "Originalbeløp på faktura (eks. mva)")]
        public decimal? InvoiceAmountNet { get; set; }

        [DisplayFormat(DataFormatString = "{0:N2}")]
        [Display(Order = -1, Name = "Originalbeløp på faktura (inkl. mva)")]
        public decimal? InvoiceAmountGross { get; set; }

        [DisplayFormat(DataFormatString = "{0:N2}")]
        [Display(Order = -1, Name = "Originalbeløp på faktura")]
        public decimal? InvoiceAmountFromExternal
        {
            get { 
                // With no VAT code the gross amount is shown, otherwise the net amount. InvVatCode
                // comes from lealease.credit_invvat_code through the invvat_code column.
                if (String.IsNullOrEmpty(InvVatCode))
                    return InvoiceAmountGross;
                return InvoiceAmountNet;
            }
        }

        [Display(Order = -1, Name = "MVA-kode")]
        public string InvVatCode { get; set; }

        [DisplayFormat(DataFormatString = "{0:N2}")]
        [Display(Order = -1, Name = "Betalt beløp")]
        public decimal? PaidAmountGross { get; set; }

        [Display(Order = -1, Name = "Overstyrt forfallsdato")]
        public DateTime? DueDateOverride { get; set; }

        /// <summary>
        /// Cached answer for InvoiceDocumentLink. Null means not yet computed; 0 means no invoice
        /// PDF was found.
        /// </summary>
        private int? invoiceDocumentLink;
        [Display(Order = -1, Name = "Link til faktura")]
        public int InvoiceDocumentLink
        {
            get
            {
                // Computed once on first read: the DocumentId of the first document with category
                // "INVOICEPDF", or 0 when Documents is null or holds none. Assigning Documents
                // after the first read does not change the cached value, so the fetch loop
                // attaches documents before any caller reads this.
                if (invoiceDocumentLink==null)
                {
                    if (Documents != null && Documents.Any(d => d.DocumentCategory == "INVOICEPDF"))
                    {
                        invoiceDocumentLink = Documents.Where(d => d.DocumentCategory == "INVOICEPDF").First().DocumentId;
                    }
                    else 
                       invoiceDocumentLink = 0;
                }
                // After the block above the field is never null, so this test only turns a cached
                // 0 into a returned 0.
                if ((invoiceDocumentLink == null) || (invoiceDocumentLink==0))
                {
                    return 0;
                }
                return (int)invoiceDocumentLink;
            }
        }

        /// <summary>
        /// Cached answer for DocumentsExists; null means not yet computed.
        /// </summary>
        private bool? documentsExists;
        [Display(Order = -1, Name = "Dokumenter finnes for perioden")]
        public bool DocumentsExists
        {
            get
            {
                // Computed once: true when Documents holds any document whose category is not
                // "INVOICEPDF". Null or PDF-only lists give false, and that false is cached just
                // like InvoiceDocumentLink.
                if (documentsExists==null)
                {
                    if (Documents != null && Documents.Any(d => d.DocumentCategory != "INVOICEPDF"))
                    {
                        documentsExists = true;
                    }
                    else
                        documentsExists = false;
                }
                return (bool)documentsExists;
            }
        }

        [Display(Order = -1, Name = "Merknad")]
        public string Note { get; set; }

        [Display(Order = -1, Name = "Intern merknad")]
        public string InternalNote { get; set; }

        [Display(Order = -1, Name = "Ekstern merknad")]
        public string ExternalNote { get; set; }

        /// <summary>
        /// Filled by the fetch loop from the pre-read detail table. AddCurrentInvoice iterates this
        /// list in detail reports, so it must not be null there.
        /// </summary>
        [Display(Order = 1, Name = "Detaljer")]
        public List<InvoiceCostRow> InvoiceCostRows { get; set; }

        /// <summary>
        /// Set only when documents were fetched and both period dates are known; otherwise it stays
        /// null.
        /// </summary>
        [Display(Order = -1, Name = "Dokumenter")]
        public List<InvoiceDocument> Documents { get; set; }

        /// <summary>
        /// Reads the invoice headers of one master table (leaout, lealog or leaout_prog) with the
        /// caller's where clause appended verbatim. Each row gains total_det_amount, customername
        /// and invvat_code columns, so all three tables offer the columns named in
        /// LeaseInvoiceReportMapping.
        /// </summary>
        public static DataTable FetchFromDatabase(string where, string table)
        {
            // Null placeholder columns for the batch, reminder and external invoice fields. They
            // are added for every table except lealog, whose own columns come in through table.*.
            string selectall = ", null as batch_id, null as batch_ident, null as date_run, null as reminder_status, null as reminder_date, " +
                "null as invoice_number, null as invoice_date, null as invoice_status, null as invoice_amount_net, null as invoice_amount_gross, " +
                "null as currency_code, null as paid_amount_gross ";
            // Correlated subselects: the customer name from ecorep and the VAT code from the
            // lease's credit_invvat_code, both keyed on the current row's ids.
            string customerjoin =", (select name from ecorep where ecorep_id = " + table + ".ecorep_id) customername " +
                ", (select credit_invvat_code from lealease where lealease_id = " + table + ".lealease_id) invvat_code ";
            // Detail table names are the master name plus "det" (leaout→leaoutdet,
            // lealog→lealogdet). leaout_prog is the exception: appending would give
            // leaout_progdet, so it is set to leaoutdet_prog explicitly.
            string dettable = table + "det";
            if (table == "leaout_prog")
                dettable = "leaoutdet_prog";
            // total_det_amount sums, over the detail rows sharing this row's leaout_id, the
            // isyDBC.isyNvl of det_amount_correction and det_amount. The selectall block is
            // skipped only for lealog.
            string select = "select " + table + ".*, " +
                "(select sum(" + isyDBC.isyNvl(dettable + ".det_amount_correction", dettable + ".det_amount") + ") from "
                                    + dettable + " where " + dettable + ".leaout_id = " + table + ".leaout_id) total_det_amount " +
                                    (table == "lealog" ? "" : selectall) 
                                    + customerjoin
                                    + " from " + table + " " + where;
            // The DataTable is prepared for the table by HelpClasses.CreateDataTable and then
            // filled in place through ref by GetDataForTable with the composed select.
            DataTable dt = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, table, table, true);
            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dt, select);
            return dt;
        }

        /// <summary>
        /// Reads every detail row whose master row matches the same filter, in one query, so the
        /// fetch loop can split them per invoice in memory. mastertable is the header table and
        /// table is its detail table.
        /// </summary>
        public static DataTable FetchAllDetailsFromDatabase(string where, string mastertable, string table)
        {
            DataTable dt = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, table, table, true);
            // These added columns have the same names as the aliases in the select below, so the
            // extra subselect values have a column to land in.
            dt.Columns.Add(new DataColumn("cost_service", typeof(string)));
            dt.Columns.Add(new DataColumn("cost_center", typeof(string)));
            dt.Columns.Add(new DataColumn("property_cost_name", typeof(string)));
            dt.Columns.Add(new DataColumn("building_cost_name", typeof(string)));
            dt.Columns.Add(new DataColumn("ecoarticle_name", typeof(string)));
            dt.Columns.Add(new DataColumn("ecoserv_name", typeof(string)));
            dt.Columns.Add(new DataColumn("ecoorg_name", typeof(string)));
            dt.Columns.Add(new DataColumn("ecoact_name", typeof(string)));
            dt.Columns.Add(new DataColumn("ecocost_name", typeof(string)));
            dt.Columns.Add(new DataColumn("pro_name", typeof(string)));
            dt.Columns.Add(new DataColumn("probld_name", typeof(string)));
            dt.Columns.Add(new DataColumn("gateadresse", typeof(string)));
            // The where text must start with the five letters "where"; Substring(5) drops them and
            // reuses the rest inside the EXISTS on the master table. For example, "where
            // leaout.lealease_id = 7" becomes " leaout.lealease_id = 7". The inner join to
            // leaaddtype leaves out detail rows whose leaadd_id has no leaaddtype row.
            string select = "select " + table + ".*, leaaddtype.ecoserv_code cost_service, leaaddtype.ecocost_code cost_center," +
                            " (select pro.name from pro where pro.pro_code = " + table + ".property_cost_code) property_cost_name," +
                            " (select probld.name from probld where probld.probld_code = " + table + ".building_cost_code) building_cost_name, " +
                            " (select ecoarticle.description from ecoarticle where ecoarticle.article = " + table + ".article) ecoarticle_name," +
                            " (select ecoserv.description from ecoserv where ecoserv.ecoserv_code = " + table + ".credit_ecoserv_code) ecoserv_name," +
                            " (select ecoorg.name from ecoorg where ecoorg.ecoorg_code = " + table + ".credit_ecoorg_code) ecoorg_name," +
                            " (select ecoact.description from ecoact where ecoact.ecoact_code = " + table + ".credit_ecoact_code) ecoact_name," +
                            " (select ecocost.description from ecocost where ecocost.ecocost_code = " + table + ".ecocost_code) ecocost_name, " +
                            " case when "+table+".pro_code is not null then (select name from pro where pro.pro_code = "+table+".pro_code) else null end pro_name," +
                            " case when "+table+".probld_code is not null then (select name from probld where probld.probld_code = "+table+".probld_code) else null end probld_name, " +
                            " case when " + table + ".proground_code is not null then " +
                                    isyDBC.isyNvl("(select min(address_1) from probld where probld.proground_code = " + table + ".proground_code)",
                                 "(select name from proground where proground.proground_code = " + table + ".proground_code) ") +
                                 " else null end gateadresse " +
                             " from " +
                            " " + table + " inner join leaaddtype on " + table + ".leaadd_id = leaaddtype.leaadd_id " +
                            " where exists (select 1 from " + mastertable + " where " + mastertable + ".leaout_id = " + table + ".leaout_id and " + where.Substring(5) + ")";
            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dt, select);
            return dt;
        }

        public static List<InvoiceDocument> FetchAllDocumentsFromDatabase(string lealeaseId)
        {
            int parsedLeaseId;
            // A non-numeric id becomes "0". For example, "12a" gives "0" and "12" stays "12", so
            // the text spliced into the query is always a formatted integer.
            lealeaseId = int.TryParse(lealeaseId, out parsedLeaseId) ? parsedLeaseId.ToString() : "0";
            DataTable dtdocs = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "objekt_rel", "objekt_rel", true);
            // Three UNION ALL parts with the same column list. The first returns documents linked
            // to the lease itself (reltype LEALEASE_DOC, null period, leaout_id 0, fromtable
            // LEALEASE). The second and third return invoice documents (INVOICE_DOC) linked to
            // lealog and leaout rows of that lease. Their period_number and period_year come from
            // inv_period_from, date_due_override and date_due, nested in that order through
            // isyDBC.isyNvl.
            string selectdocs = "select t110dok_dokument.external_url, t110dok_dokument.period_number, t110dok_dokument.period_year, null period, null year," +
                                " t110dok_dokument.dok_tittel, t110dok_dokument.dok_kategori, t110dok_dokument.reg_id, " +
                                " t110dok_dokument.objectid, objekt_rel.objectid1 lealease_id, 0 leaout_id, 'LEALEASE' fromtable " +
                                " from objekt_rel inner join t110dok_dokument on objekt_rel.objectid2 = t110dok_dokument.objectid" +
                                " where objekt_rel.objectid1 = " + lealeaseId + " and objekt_rel.reltype = 'LEALEASE_DOC' " +
                                " union all " +
                                " select t110dok_dokument.external_url, " + isyDBC.isyMonthToInt(isyDBC.isyNvl("lealog.inv_period_from", isyDBC.isyNvl("lealog.date_due_override", "lealog.date_due"))) + " period_number, " + isyDBC.isyYearToInt(isyDBC.isyNvl("lealog.inv_period_from", isyDBC.isyNvl("lealog.date_due_override", "lealog.date_due"))) + " period_year, lealog.period, lealog.year," +
                                " t110dok_dokument.dok_tittel, t110dok_dokument.dok_kategori, t110dok_dokument.reg_id, " +
                                "t110dok_dokument.objectid, " + lealeaseId + " lealease_id, lealog.leaout_id, 'LEALOG' fromtable " +
                                " from objekt_rel inner join t110dok_dokument on objekt_rel.objectid2 = t110dok_dokument.objectid " +
                                " inner join lealog on objekt_rel.objectid1 = lealog.leaout_id " +
                                " where lealog.lealease_id = " + lealeaseId + " and objekt_rel.reltype = 'INVOICE_DOC' " +
                                " union all " +
                                " select t110dok_dokument.external_url, " + isyDBC.isyMonthToInt(isyDBC.isyNvl("leaout.inv_period_from", isyDBC.isyNvl("leaout.date_due_override", "leaout.date_due"))) + " period_number, " + isyDBC.isyYearToInt(isyDBC.isyNvl("leaout.inv_period_from", isyDBC.isyNvl("leaout.date_due_override", "leaout.date_due"))) + " period_year, leaout.period, leaout.year," +
                                " t110dok_dokument.dok_tittel, t110dok_dokument.dok_kategori, t110dok_dokument.reg_id, " +
                                "t110dok_dokument.objectid, " + lealeaseId + " lealease_id, leaout.leaout_id, 'LEAOUT' fromtable " +
                                "from objekt_rel inner join t110dok_dokument on objekt_rel.objectid2 = t110dok_dokument.objectid" +
                                " inner join leaout on objekt_rel.objectid1 = leaout.leaout_id " +
                                " where leaout.lealease_id = " + lealeaseId + " and objekt_rel.reltype = 'INVOICE_DOC'" ??"";
            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dtdocs, selectdocs);
            // DocumentMappingsForReport gives the property-to-column mapping for InvoiceDocument.
            // A null table yields an empty list rather than null.
            var documentmapping = InvoiceDocument.DocumentMappingsForReport();

            if (dtdocs != null)
                return dtdocs.ToList<InvoiceDocument>(documentmapping) as List<InvoiceDocument>;
            return new List<InvoiceDocument>() { };
        }

        /// <summary>
        /// Converts the detail rows already selected for one invoice. A null array returns null.
        /// </summary>
        public static List<InvoiceCostRow> FetchInvoiceCostItemsForReportFromCache(DataRow[] dtdetrows)
        {
            var costitemmapping = InvoiceCostRow.CostItemMappingsForReport();
            if (dtdetrows != null)
                return dtdetrows.ToList<InvoiceCostRow>(costitemmapping) as List<InvoiceCostRow>;
            return null;
        }
        /// <summary>
        /// Per-invoice alternative to the cached path: the same detail select and added columns,
        /// but the caller's where clause is appended as is instead of being wrapped in an EXISTS.
        /// One query runs per call.
        /// </summary>
        public static List<InvoiceCostRow> FetchInvoiceCostItemsForReport(string where, string table)
        {
            var costitemmapping = InvoiceCostRow.CostItemMappingsForReport();
            DataTable dt = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, table, table, true);
            dt.Columns.Add(new DataColumn("cost_service", typeof(string)));
            dt.Columns.Add(new DataColumn("cost_center", typeof(string)));
            dt.Columns.Add(new DataColumn("property_cost_name", typeof(string)));
            dt.Columns.Add(new DataColumn("building_cost_name", typeof(string)));
            dt.Columns.Add(new DataColumn("ecoarticle_name", typeof(string)));
            dt.Columns.Add(new DataColumn("ecoserv_name", typeof(string)));
            dt.Columns.Add(new DataColumn("ecoorg_name", typeof(string)));
            dt.Columns.Add(new DataColumn("ecoact_name", typeof(string)));
            dt.Columns.Add(new DataColumn("ecocost_name", typeof(string)));
            dt.Columns.Add(new DataColumn("pro_name", typeof(string)));
            dt.Columns.Add(new DataColumn("probld_name", typeof(string)));
            dt.Columns.Add(new DataColumn("gateadresse", typeof(string)));
            string select = "select " + table + ".*, leaaddtype.ecoserv_code cost_service, leaaddtype.ecocost_code cost_center," +
                            " (select pro.name from pro where pro.pro_code = " + table + ".property_cost_code) property_cost_name," +
                            " (select probld.name from probld where probld.probld_code = " + table + ".building_cost_code) building_cost_name, " +
                            " (select ecoarticle.description from ecoarticle where ecoarticle.article = " + table + ".article) ecoarticle_name," +
                            " (select ecoserv.description from ecoserv where ecoserv.ecoserv_code = " + table + ".credit_ecoserv_code) ecoserv_name," +
                            " (select ecoorg.name from ecoorg where ecoorg.ecoorg_code = " + table + ".credit_ecoorg_code) ecoorg_name," +
                            " (select ecoact.description from ecoact where ecoact.ecoact_code = " + table + ".credit_ecoact_code) ecoact_name," +
                            " (select ecocost.description from ecocost where ecocost.ecocost_code = " + table + ".ecocost_code) ecocost_name, " +
                            " case when " + table + ".pro_code is not null then (select name from pro where pro.pro_code = " + table + ".pro_code) else null end pro_name," +
                            " case when " + table + ".probld_code is not null then (select name from probld where probld.probld_code = " + table + ".probld_code) else null end probld_name, " +
                            " case when " + table + ".proground_code is not null then " +
                                    isyDBC.isyNvl("(select min(address_1) from probld where probld.proground_code = " + table + ".proground_code)",
                                 "(select name from proground where proground.proground_code = " + table + ".proground_code) ") +
                                 " else null end gateadresse " +
                             " from " +
                            " " + table + " inner join leaaddtype on " + table + ".leaadd_id = leaaddtype.leaadd_id " +
                            " " + where;
            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dt, select);
            if (dt != null)
                return dt.ToList<InvoiceCostRow>(costitemmapping) as List<InvoiceCostRow>;
            return null;
        }

        /// <summary>
        /// Maps InvoiceRow property names to the column names produced by FetchFromDatabase. A new
        /// dictionary is built on each call, so a caller can change its copy without affecting
        /// others. Derived properties such as PeriodText and IsInInvoiceSuggestions have no entry
        /// because they are computed.
        /// </summary>
        public static Dictionary<string, string> LeaseInvoiceReportMapping()
        {
            return new Dictionary<string, string>
            {
                {"InvoicingPeriod", "period"},
                {"InvoiceDateFrom", "inv_period_from"},
                {"InvoiceDateTo", "inv_period_to"},
                {"InvoicingYear", "year"},
                {"IsCreditInvoice", "credit_flag"},
                {"DateDue", "date_due"},
                {"TotalInvoiceAmount", "total_det_amount"},
                {"InvoiceID", "leaout_id"},
                {"CustomerID", "ecorep_id"},
                {"CustomerName", "customername"},
                {"InvVatCode", "invvat_code"},
                {"ContractID", "lealease_id"},
                {"ContractNumber", "lease_ident"},
                {"Description", "description"},
                {"LeaFreqType", "leafreq_type"},
                {"InvType", "inv_type"},
                {"ReminderStatus", "reminder_status"},
                {"ReminderDate", "reminder_date"},
                {"ExternalInvoiceNumber", "invoice_number"},
                {"ExternalInvoiceDate", "invoice_date"},
                {"InvoiceStatus", "invoice_status"},
                {"CurrencyCode", "currency_code"},
                {"InvoiceAmountNet", "invoice_amount_net"},
                {"InvoiceAmountGross", "invoice_amount_gross"},
                {"PaidAmountGross", "paid_amount_gross"},
                {"DueDateOverride", "date_due_override"},
                {"PeriodName", "period_text"},
                {"CreatedDate", "created_date"},
                {"Note", "note"},
                {"InternalNote", "internal_note"},
                {"ExternalNote", "external_note"}
            };

        }

        /// <summary>
        /// Shallow copy through reflection. Every public property of InvoiceRow that has a setter
        /// is read from the source and written to the new object. Lists are shared, not duplicated.
        /// Values go through the getters, so derived ones are frozen into the copy. For example, a
        /// source with _InvoicingPeriod 0 and DateDue in May gives a copy whose field holds 5, and
        /// whose PeriodName then stops falling back to a month name.
        /// </summary>
        private static InvoiceRow CopyProperties(InvoiceRow source)
        {
            InvoiceRow copyobj = new InvoiceRow(); // copy invoicerows main data to details, avoid plenty of parameters
            PropertyInfo[] props = copyobj.GetType().GetProperties();

            foreach (var prop in props)
            {
                PropertyInfo sp = source.GetType().GetProperty(prop.Name);
                // Read-only properties are skipped. Because they compute from the copied values,
                // they need no copying.
                if (prop.CanWrite && sp != null)
                {
                    prop.SetValue(copyobj, sp.GetValue(source, null), null);
                }
            }
            return copyobj;
        }

        /// <summary>
        /// Same reflection copy applied to InvoiceCostRow: writable public properties are copied
        /// one by one, and reference values stay shared with the source.
        /// </summary>
        private static InvoiceCostRow CopyProperties(InvoiceCostRow source)
        {
            InvoiceCostRow copyobj = new InvoiceCostRow(); // copy invoicerows main data to details, avoid plenty of parameters
            PropertyInfo[] props = copyobj.GetType().GetProperties();

            foreach (var prop in props)
            {
                PropertyInfo sp = source.GetType().GetProperty(prop.Name);
                if (prop.CanWrite && sp != null)
                {
                    prop.SetValue(copyobj, sp.GetValue(source, null), null);
                }
            }
            return copyobj;
        }

        /// <summary>
        /// Stamps the header values a detail row needs onto it. Several of these are computed here:
        /// InvoicingPeriod and InvoicingYear fall back to DateDue, InvoiceMonthText uses
        /// InvoiceDateFrom, and LeaFreqTypeText uses the lookup. The detail row therefore receives
        /// the same values the header shows.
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

        /// <summary>
        /// Appends one invoice to the caller's list. In a detail report it first copies header
        /// fields onto each cost row, then appends those rows to the detail list in the same order
        /// as the invoices.
        /// </summary>
        private static void AddCurrentInvoice(InvoiceRow CurrentInvoice, List<InvoiceRow> listofinvoices, 
                List<InvoiceCostRow> listofinvoicedetails, bool isDetailReport)
        {
            var MonthsInPeriod = LeaseContract.GetMonthsInPeriod(CurrentInvoice.LeaFreqType);

            if (isDetailReport)  // create a Detail for each row
            {
                // In detail reports InvoiceCostRows must not be null; foreach on a null list
                // throws NullReferenceException.
                foreach (var detailrow in CurrentInvoice.InvoiceCostRows)
                {
                    CopyMainProperties(CurrentInvoice, detailrow);
                }
            }
            listofinvoices.Add(CurrentInvoice);
            if (isDetailReport)
                listofinvoicedetails.AddRange(CurrentInvoice.InvoiceCostRows);
        }

        /// <summary>
        /// Loads log, outgoing and forecast headers for one lease, restricted to the current year,
        /// without details or documents.
        /// </summary>
        public static List<InvoiceRow> GetInvoiceOverview(int lealeaseId)
        {
            // The filter carries no #leaout# placeholder, so the same unqualified text "where
            // lealease_id = N and year = Y" goes to all three master tables, and after
            // Substring(5) into their detail queries.
            string periodThisYear = " and year = " + DateTime.Now.Year.ToString();
            string lealogwhere = String.Format("where lealease_id = {0}", lealeaseId);
            string leaoutwhere = String.Format("where lealease_id = {0}", lealeaseId);
            var listofinvoices = new List<InvoiceRow>();
            var listofinvoicedetails = new List<InvoiceCostRow>();

            // isDetailReport is false, so the detail list stays empty and only headers are
            // returned.
            FetchLeaseInvoicesForReportFromDatabase(lealogwhere + periodThisYear, false, listofinvoices, listofinvoicedetails);

            return listofinvoices;
        }

        public static void FetchLeaseInvoicesForReportFromDatabase(string where, bool isDetailReport, List<InvoiceRow> listofinvoices, List<InvoiceCostRow> listofinvoicedetails)
        {
            // Convenience form that reads all three sources, skips documents and passes "0" as the
            // lease id.
            FetchLeaseInvoicesForReportFromDatabase(true, true, true, false, where, "0", isDetailReport, listofinvoices, listofinvoicedetails);
        }

        /// <summary>
        /// The same load under the names that the newer callers (PaymentPlan) give each argument,
        /// in the order of the method below: the three include flags choose its three sources, the
        /// details are always read once per source and matched in memory (the cache), useCache
        /// also reads the lease's documents, and includeUnitCosts builds the detail list.
        /// </summary>
        public static void FetchLeaseInvoicesForReportFromDatabase(string whereStatement, string leaseId, bool includeInvoices, bool includeInvoiceCosts, bool includeAvoirs,
                bool useCache, bool includeUnitCosts, List<InvoiceRow> listOfInvoiceRows, List<InvoiceCostRow> listOfInvoiceCostRows)
        {
            FetchLeaseInvoicesForReportFromDatabase(includeInvoices, includeInvoiceCosts, includeAvoirs, useCache, whereStatement, leaseId, includeUnitCosts, listOfInvoiceRows, listOfInvoiceCostRows);
        }

        /// <summary>
        /// Main loader. Each show flag selects a source: leaout (showOut), lealog (showLog) or
        /// leaout_prog (showProg). Results are appended to the caller's lists, never cleared, in
        /// the order leaout, then lealog, then forecast. Within each source, rows keep the order of
        /// the mapped table.
        /// </summary>
        public static void FetchLeaseInvoicesForReportFromDatabase(bool showLog, bool showOut, bool showProg, bool fetchdocuments, 
                string where, string lealeaseId, bool isDetailReport, List<InvoiceRow> listofinvoices, List<InvoiceCostRow> listofinvoicedetails)
        {
            // A local flag set to true: details are read once per source by
            // FetchAllDetailsFromDatabase and then matched in memory with DataTable.Select.
            bool useSingleSelectForRows = true;

            DataTable dtleaout = null;
            DataTable dtleaoutdet = null;
            if (showOut)
            {
                // "#leaout#" in the filter is replaced by the table being read. For example,
                // "where #leaout#.lealease_id = 7" becomes "where leaout.lealease_id = 7" for
                // leaout and "where lealog.lealease_id = 7" for lealog. A detail table is loaded
                // whenever its master table is, so the loops below always have rows to select
                // from.
                dtleaout = FetchFromDatabase(where.Replace("#leaout#", "leaout"), "leaout");
                if (useSingleSelectForRows)
                    dtleaoutdet = FetchAllDetailsFromDatabase(where.Replace("#leaout#", "leaout"), "leaout", "leaoutdet");
            }
            DataTable dtlealog = null;
            DataTable dtlealogdet = null;
            if (showLog)
            {
                dtlealog = FetchFromDatabase(where.Replace("#leaout#", "lealog"), "lealog");
                if (useSingleSelectForRows)
                    dtlealogdet = FetchAllDetailsFromDatabase(where.Replace("#leaout#", "lealog"), "lealog", "lealogdet");
            }

            DataTable dtprog = null;
            DataTable dtprogdet = null;
            if (showProg)
            {
                dtprog = FetchFromDatabase(where.Replace("#leaout#", "leaout_prog"), "leaout_prog");
                if (useSingleSelectForRows)
                    dtprogdet = FetchAllDetailsFromDatabase(where.Replace("#leaout#", "leaout_prog"), "leaout_prog", "leaoutdet_prog");
            }
            // Documents are read once for the whole lease and shared by the loops below. Each
            // invoice keeps only the ones that IsDocumentBelongingToInvoice accepts.
            List<InvoiceDocument> alldocuments = null; // if showDocuments
            if (fetchdocuments)
                alldocuments = FetchAllDocumentsFromDatabase(lealeaseId);
 
            // One mapping serves all three sources, because FetchFromDatabase gives each of them
            // the same column names.
            var mapping = LeaseInvoiceReportMapping();

            
            if (dtleaout != null)
            {
                var response = dtleaout.ToList<InvoiceRow>(mapping);
                foreach (var currentinvoice in response)
                {
                    InvoiceRow CurrentInvoice = currentinvoice as InvoiceRow;
                    // Rows from leaout are neither logged nor forecast, so IsInInvoiceSuggestions
                    // reads true for them.
                    CurrentInvoice.IsInInvoiceLog = false;
                    CurrentInvoice.IsForeCast = false;
                    var detailwhere = String.Format("where leaoutdet.leaout_id = {0}", currentinvoice.InvoiceID);
                    if (useSingleSelectForRows)
                    {
                        // DataTable.Select returns the matching rows, or an empty array when none
                        // match, so the cost row list is never null here. InvoiceID is an int, so
                        // the filter expression is always well formed.
                        DataRow[] myinvoicerows = dtleaoutdet.Select("leaout_id = " + currentinvoice.InvoiceID);
                        currentinvoice.InvoiceCostRows = FetchInvoiceCostItemsForReportFromCache(myinvoicerows);
                    }
                    else 
                        currentinvoice.InvoiceCostRows = FetchInvoiceCostItemsForReport(detailwhere, "leaoutdet");
                    // Documents are attached only when both period dates resolve. Since each date
                    // falls back to DateDue, a row with no period dates and no DateDue gets none,
                    // and its Documents stays null.
                    if ((alldocuments != null) && (CurrentInvoice.InvoiceDateFrom != DateTime.MinValue) && (CurrentInvoice.InvoiceDateTo != DateTime.MinValue))
                    {
                        CurrentInvoice.Documents = alldocuments.Where(d => d.IsDocumentBelongingToInvoice(CurrentInvoice)).ToList();
                    }

                    // Must come after InvoiceCostRows and Documents are set, because the detail
                    // copy and the header list take the row as it is at this point.
                    AddCurrentInvoice(CurrentInvoice, listofinvoices, listofinvoicedetails, isDetailReport);
                }
            }

            if (dtlealog != null)
            {
                var response = dtlealog.ToList<InvoiceRow>(mapping);
                foreach (var currentinvoice in response)
                {
                    InvoiceRow CurrentInvoice = currentinvoice as InvoiceRow;
                    // Logged rows: IsInInvoiceLog is true, so IsInInvoiceSuggestions reads false.
                    CurrentInvoice.IsInInvoiceLog = true;
                    CurrentInvoice.IsForeCast = false;
                    var detailwhere = String.Format("where lealogdet.leaout_id = {0}", currentinvoice.InvoiceID);
                    if (useSingleSelectForRows)
                    {
                        // Same in-memory match as for leaout, made against the lealogdet rows read
                        // above.
                        DataRow[] myinvoicerows = dtlealogdet.Select("leaout_id = " + currentinvoice.InvoiceID);
                        currentinvoice.InvoiceCostRows = FetchInvoiceCostItemsForReportFromCache(myinvoicerows);
                    }
                    else 
                        currentinvoice.InvoiceCostRows = FetchInvoiceCostItemsForReport(detailwhere, "lealogdet");
                    if ((alldocuments != null) && (CurrentInvoice.InvoiceDateFrom != DateTime.MinValue) && (CurrentInvoice.InvoiceDateTo != DateTime.MinValue))
                    {
                        CurrentInvoice.Documents = alldocuments.Where(d => d.IsDocumentBelongingToInvoice(CurrentInvoice)).ToList();
                    }

                    AddCurrentInvoice(CurrentInvoice, listofinvoices, listofinvoicedetails, isDetailReport);
                }
            }

            if (dtprog != null)
            {
                var response = dtprog.ToList<InvoiceRow>(mapping);
                foreach (var currentinvoice in response)
                {
                    InvoiceRow CurrentInvoice = currentinvoice as InvoiceRow;
                    CurrentInvoice.IsInInvoiceLog = false;
                    // Forecast rows: IsForeCast is true, so IsInInvoiceSuggestions reads false.
                    CurrentInvoice.IsForeCast = true;
                    var detailwhere = String.Format("where leaoutdet_prog.leaout_id = {0}", currentinvoice.InvoiceID);
                    if (useSingleSelectForRows)
                    {
                        // Detail rows come from leaoutdet_prog, the name FetchFromDatabase also
                        // uses for the forecast totals.
                        DataRow[] myinvoicerows = dtprogdet.Select("leaout_id = " + currentinvoice.InvoiceID);
                        currentinvoice.InvoiceCostRows = FetchInvoiceCostItemsForReportFromCache(myinvoicerows);
                    }
                    else 
                        currentinvoice.InvoiceCostRows = FetchInvoiceCostItemsForReport(detailwhere, "leaoutdet_prog");
                    if ((alldocuments != null) && (CurrentInvoice.InvoiceDateFrom != DateTime.MinValue) && (CurrentInvoice.InvoiceDateTo != DateTime.MinValue))
                    {
                        CurrentInvoice.Documents = alldocuments.Where(d => d.IsDocumentBelongingToInvoice(CurrentInvoice)).ToList();
                    }

                    AddCurrentInvoice(CurrentInvoice, listofinvoices, listofinvoicedetails, isDetailReport);
                }
            }


        }
    }
}
