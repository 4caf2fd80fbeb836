/*
 * Builds a landscape invoice control list from lealog records. The caller constructs the report
 * and then calls GetData with a dictionary of filters. GetData turns the filters into an SQL where
 * clause, fills the parameter cells in the report header, runs the query, totals the rows per cost
 * center in memory, and passes both results to SetDataSource for binding. Detail rows are grouped
 * by ecoorg_name, and the column captions repeat on every page. A subreport in the report footer
 * shows the per-cost-center totals. Each parameter row hides itself at print time when GetData
 * left its value cell empty, so GetData must run before the report is previewed or exported.
 */
namespace ZenriVel.Reports
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Collections.Generic;
    using System.Drawing;
    using System.ComponentModel;
    using System.Drawing.Printing;
    using DevExpress.XtraReports.UI;
    using FDVLib;
    using DevExpress.Utils;
    using ZenriVel.Reports.View;
    using ZenriVel.Model.Reports;
    using DevExpress.XtraPrinting;

    /// <summary>
    /// Summary description for InvoiceSummaryReport.
    /// </summary>
    public class InvoiceSummaryReport : DevExpress.XtraReports.UI.XtraReport
    {
        /// <summary>
        /// Created in the constructor with report name RAP_INVOICELOG. It is reused in
        /// SetDataSource to relabel the summary subreport.
        /// </summary>
        private ReportLocalization localizationInfo = null;
        /// <summary>
        /// Disposed in Dispose, but only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraReports.UI.DetailBand Detail;
        private DevExpress.XtraReports.UI.TopMarginBand TopMargin;
        private DevExpress.XtraReports.UI.BottomMarginBand BottomMargin;
        private DevExpress.XtraReports.UI.XRLabel customerNumberField;
        private DevExpress.XtraReports.UI.XRLabel contractNoField;
        private DevExpress.XtraReports.UI.XRLabel propertyNameField;
        private DevExpress.XtraReports.UI.XRLabel invoiceIdField;
        private DevExpress.XtraReports.UI.XRLabel dueDateField;
        private DevExpress.XtraReports.UI.XRLabel totalAmountField;
        private DevExpress.XtraReports.UI.XRLabel batchNumberField;
        private DevExpress.XtraReports.UI.XRLabel invoiceTypeNameField;
        /// <summary>
        /// Outer group band, keyed on ecoorg_name in ascending order. It prints the cost center
        /// caption and name once per group.
        /// </summary>
        private DevExpress.XtraReports.UI.GroupHeaderBand groupHeaderBand2;
        private DevExpress.XtraReports.UI.XRLabel ecoOrgNameField;
        private DevExpress.XtraReports.UI.XRLabel headerCostCenter;
        private DevExpress.XtraReports.UI.XRLabel headerCustomer;
        private DevExpress.XtraReports.UI.XRLabel headerContract;
        private DevExpress.XtraReports.UI.XRLabel headerProperty;
        private DevExpress.XtraReports.UI.XRLabel headerInvoiceId;
        private DevExpress.XtraReports.UI.XRLabel headerDueDate;
        private DevExpress.XtraReports.UI.XRLabel headerAmount;
        private DevExpress.XtraReports.UI.XRLabel headerBatchId;
        private DevExpress.XtraReports.UI.XRLabel headerInvoiceType;
        private DevExpress.XtraReports.UI.XRLine xrLine1;
        private DevExpress.XtraReports.UI.XRLine xrLine2;
        private DevExpress.XtraReports.UI.PageFooterBand pageFooterBand1;
        private DevExpress.XtraReports.UI.ReportHeaderBand reportHeaderBand1;
        private DevExpress.XtraReports.UI.XRLabel reportTitleLabel;
        private DevExpress.XtraReports.UI.GroupFooterBand groupFooterBand1;
        private DevExpress.XtraReports.UI.ReportFooterBand reportFooterBand1;
        private DevExpress.XtraReports.UI.XRControlStyle Title;
        private DevExpress.XtraReports.UI.XRControlStyle FieldCaption;
        private DevExpress.XtraReports.UI.XRControlStyle PageInfo;
        private DevExpress.XtraReports.UI.XRControlStyle DataField;
        private DevExpress.XtraReports.UI.XRLabel headerParameters;
        /// <summary>
        /// Seven two-cell rows, each holding a caption and a value, placed in the report header.
        /// GetData fills the value cells, and each row's BeforePrint handler hides the row when its
        /// value is empty.
        /// </summary>
        private DevExpress.XtraReports.UI.XRTable xrTable1;
        private DevExpress.XtraReports.UI.XRTableRow yearParameterRow;
        private DevExpress.XtraReports.UI.XRTableCell parameterYear;
        private DevExpress.XtraReports.UI.XRTableCell yearParameterCell;
        private DevExpress.XtraReports.UI.XRTableRow monthParameterRow;
        private DevExpress.XtraReports.UI.XRTableCell parameterMonth;
        private DevExpress.XtraReports.UI.XRTableCell monthParameterCell;
        private DevExpress.XtraReports.UI.XRTableRow ecoOrgParameterRow;
        private DevExpress.XtraReports.UI.XRTableCell parameterCostCenter;
        private DevExpress.XtraReports.UI.XRTableCell ecoOrgParameterCell;
        /// <summary>
        /// Sits in the report footer. SetDataSource sets its ReportSource to a subreport bound to
        /// the per-cost-center totals.
        /// </summary>
        private DevExpress.XtraReports.UI.XRSubreport xrSubreport1;
        private DevExpress.XtraReports.UI.XRLabel headerSummary;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo1;
        private DevExpress.XtraReports.UI.XRPictureBox xrPictureBox1;
        private DevExpress.XtraReports.UI.XRPageInfo xrPageInfo2;
        /// <summary>
        /// Level 1 group header holding the column captions and two horizontal lines.
        /// RepeatEveryPage reprints it at the top of each page.
        /// </summary>
        private DevExpress.XtraReports.UI.GroupHeaderBand groupHeaderBand3;
        private DevExpress.XtraReports.UI.XRTableRow batchIdParameterRow;
        private DevExpress.XtraReports.UI.XRTableCell parameterBatchId;
        private DevExpress.XtraReports.UI.XRTableCell batchIdParameterCell;
        private DevExpress.XtraReports.UI.XRTableRow ecorepParameterRow;
        private DevExpress.XtraReports.UI.XRTableCell parameterCustomer;
        private DevExpress.XtraReports.UI.XRTableCell ecorepParameterCell;
        private DevExpress.XtraReports.UI.XRTableRow proParameterRow;
        private DevExpress.XtraReports.UI.XRTableCell parameterProperty;
        private DevExpress.XtraReports.UI.XRTableCell proParameterCell;
        private DevExpress.XtraReports.UI.XRTableRow leaseParameterRow;
        private DevExpress.XtraReports.UI.XRTableCell parameterContract;
        private DevExpress.XtraReports.UI.XRTableCell leaseParameterCell;
        private DevExpress.XtraReports.UI.FormattingRule formattingRule1;

        /// <summary>
        /// InitializeComponent must run first because it creates reportTitleLabel and the other
        /// controls that the following lines write to.
        /// </summary>
        public InvoiceSummaryReport()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
			                // Replaces the designer title with the navn_ column, suffixed by the
			                // current language, of the objekter row whose code is RAP_INVOICELOG.
			                var reportTitleLabel_query = "select navn_" + cStartData.LangSuffix + " from objekter where kode = 'RAP_INVOICELOG'";
                this.reportTitleLabel.Text = HelpClasses.GetDBText(reportTitleLabel_query).ToString();
            // The field is still null at this point during construction, so a localization object
            // named RAP_INVOICELOG is created and applied to this report's controls.
            if (localizationInfo == null)
            {
                localizationInfo = new ReportLocalization();
                localizationInfo.ReportName = "RAP_INVOICELOG";
            }
            if (localizationInfo != null) localizationInfo.SetLabelsInReportControl(this);
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal; for example
        /// O'Neil becomes O''Neil. A null value gives an empty string.
        /// </summary>
        private static string SqlText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// A null dictionary, a missing key or an empty value adds no condition and leaves the
        /// matching parameter cell empty, which hides that row when printing. Every filter value is
        /// spliced into the SQL as a quoted literal, except the months, which are compared as
        /// integers.
        /// </summary>
        public void GetData(Dictionary<string, string> parameters)
        {
            // The first condition added is prefixed with " where " and each later one with " and
            // ". For example, ecoorg_code "100" plus batch_id "7" give " where pro.ecoorg_code =
            // '100' and c.batch_id = '7'", which is appended after the join in strSQL.
            string paramString = "";
            if (parameters != null && parameters.ContainsKey("ecoorg_code") && parameters["ecoorg_code"].ToString().Length > 0)
            {
                // The pro columns come from the left join of the query's property code onto the
                // pro table.
                paramString = (paramString.Length > 0 ? paramString + " and " : " where ") + "pro.ecoorg_code = '" + SqlText(parameters["ecoorg_code"]) + "'";
                // The cell shows the code and name looked up from ecoorg, not the raw parameter
                // value.
                var ecoorgCell_query = "select ecoorg_code || ' - ' || name from ecoorg where ecoorg_code = '" + SqlText(parameters["ecoorg_code"]) + "'";
                this.ecoOrgParameterCell.Text = HelpClasses.GetDBText(ecoorgCell_query).ToString();
            }
            if (parameters != null && parameters.ContainsKey("pro_code") && parameters["pro_code"].ToString().Length > 0)
            {
                paramString = (paramString.Length > 0 ? paramString + " and " : " where ") + "pro.pro_code = '" + SqlText(parameters["pro_code"]) + "'";
                // As with the cost center, the cell shows the property code and name read back
                // from the pro table.
                var proCell_query = "select pro_code || ' - ' || name from pro where pro_code = '" + SqlText(parameters["pro_code"]) + "'";
                this.proParameterCell.Text = HelpClasses.GetDBText(proCell_query).ToString();

            }
            if (parameters != null && parameters.ContainsKey("ecorep_id") && parameters["ecorep_id"].ToString().Length > 0)
            {
                // ecorep_id, lease_ident, batch_id and year filter columns of the lealog subquery
                // aliased c.
                paramString = (paramString.Length > 0 ? paramString + " and " : " where ") + "c.ecorep_id = '" + SqlText(parameters["ecorep_id"]) + "'";
                var ecorepCell_query = "select rep_ident || ' - ' || name from ecorep where ecorep_id = '" + SqlText(parameters["ecorep_id"]) + "'";
                this.ecorepParameterCell.Text = HelpClasses.GetDBText(ecorepCell_query).ToString();
            }
            if (parameters != null && parameters.ContainsKey("lease_ident") && parameters["lease_ident"].ToString().Length > 0)
            {
                paramString = (paramString.Length > 0 ? paramString + " and " : " where ") + "c.lease_ident = '" + SqlText(parameters["lease_ident"]) + "'";
                // The contract number is shown exactly as passed in, with no lookup.
                this.leaseParameterCell.Text = parameters["lease_ident"].ToString();
            }
            if (parameters != null && parameters.ContainsKey("batch_id") && parameters["batch_id"].ToString().Length > 0)
            {
                paramString = (paramString.Length > 0 ? paramString + " and " : " where ") + "c.batch_id = '" + SqlText(parameters["batch_id"]) + "'";
                // rownum = 1 limits the lookup to a single lealog row. The cell shows the
                // batch_id, four spaces, then the batch_ident.
                var leaLogbatchId_query = "select batch_id || '    ' || batch_ident || '' from lealog where batch_id = '" + SqlText(parameters["batch_id"]) + "' and rownum = 1";
                this.batchIdParameterCell.Text = HelpClasses.GetDBText(leaLogbatchId_query).ToString();
            }
            if (parameters != null && parameters.ContainsKey("aar_fra") && parameters["aar_fra"].ToString().Length > 0)
            {
                // The year bounds are compared as quoted text against c.year.
                paramString = (paramString.Length > 0 ? paramString + " and " : " where ") + "c.year >= '" + SqlText(parameters["aar_fra"]) + "'";
                this.yearParameterCell.Text = parameters["aar_fra"].ToString();
            }
            if (parameters != null && parameters.ContainsKey("aar_til") && parameters["aar_til"].ToString().Length > 0)
            {
                paramString = (paramString.Length > 0 ? paramString + " and " : " where ") + "c.year <= '" + SqlText(parameters["aar_til"]) + "'";
                // Appends to the from-year text. aar_fra 2019 with aar_til 2021 gives "2019 -
                // 2021". aar_til 2021 alone gives " - 2021", which is not empty, so the year row
                // still prints.
                this.yearParameterCell.Text = this.yearParameterCell.Text + " - " + parameters["aar_til"].ToString();
            }
            if (parameters != null && parameters.ContainsKey("mnd_fra") && parameters["mnd_fra"].ToString().Length > 0)
            {
                // A from-month of 1 adds no condition and only sets the cell text. Any other value
                // compares isyMonthToInt of inv_period_from with the unquoted integer from
                // ObjectIdToInt; for example, "3" adds a ">= 3" condition.
                if (cFunctions.ObjectIdToInt(parameters["mnd_fra"]) != 1)
                {
                    paramString = (paramString.Length > 0 ? paramString + " and " : " where ") + isyDBC.isyMonthToInt("c.inv_period_from") + " >= " + cFunctions.ObjectIdToInt(parameters["mnd_fra"].ToString());
                }
                this.monthParameterCell.Text = parameters["mnd_fra"].ToString();
            }
            if (parameters != null && parameters.ContainsKey("mnd_til") && parameters["mnd_til"].ToString().Length > 0)
            {
                // This check compares the raw string. Exactly "12" adds no condition; any other
                // text bounds isyMonthToInt of inv_period_to from above.
                if (parameters["mnd_til"].ToString() != "12")
                {
                    paramString = (paramString.Length > 0 ? paramString + " and " : " where ") + isyDBC.isyMonthToInt("c.inv_period_to") + " <= " + cFunctions.ObjectIdToInt(parameters["mnd_til"].ToString());
                }
                this.monthParameterCell.Text = this.monthParameterCell.Text + " - " + parameters["mnd_til"].ToString();
            }

            // The inner subquery c yields one row per lealog record. Its due date is
            // date_due_override when that is not null, otherwise date_due. invoice_amount sums the
            // lealogdet rows of the same leaout_id, taking the correction amount per row or else
            // det_amount, and is 0 when there are none. invoicetype_name uses English labels when
            // LangSuffix is "en" and the other label set otherwise; it is null for types other
            // than F, K, C and E. The outer query splits the amount into per-type amount columns
            // and 0/1 count columns for summing, joins pro, appends paramString, and orders by due
            // date, contract and leaout_id.
            var strSQL = "select c.batch_id, c.batch_ident, c.due_date, c.leaout_id, c.lease_ident, "
                + "case when c.inv_type = 'K' then c.invoice_amount else 0 end credit_invoice_amount, "
                + "case when c.inv_type = 'K' then 1 else 0 end count_credit, "
                + "case when c.inv_type = 'C' then c.invoice_amount else 0 end correction_invoice_amount, "
                + "case when c.inv_type = 'C' then 1 else 0 end count_correction, "
                + "case when c.inv_type = 'F' or c.inv_type = 'E' then c.invoice_amount else 0 end invoice_invoice_amount, "
                + "case when c.inv_type = 'F' or c.inv_type = 'E' then 1 else 0 end count_invoice, c.invoice_amount, "
                + ""
                + "c.rep_ident, c.customer_name, c.invoicetype_name, c.period_text, "
                + "c.accounting_period, "
                + "(select ecoorg.ecoorg_code || ' - ' || ecoorg.name from ecoorg where ecoorg.ecoorg_code = pro.ecoorg_code) ecoorg_name, "
                + "pro.ecoorg_code, pro.pro_code || ' - ' || pro.name property_name "
                + "from (select lealog.batch_ident, lealog.batch_id, nvl(lealog.date_due_override, date_due) due_date, lealog.leaout_id, "
                                + "lealog.ecorep_id, lealog.lease_ident, lealog.inv_type, lealog.year, lealog.inv_period_from, lealog.inv_period_to, "
                                + "lealog.period_text || ' - ' || to_char(lealog.year) period_text, to_char(lealog.accounting_period) || ' - ' || to_char(lealog.accounting_year) accounting_period, "
                                + "get_property_for_contract(lealog.lealease_id) pro_code, "
                                + "(select nvl(sum(nvl(lealogdet.det_amount_correction, nvl(lealogdet.det_amount,0))), 0) from lealogdet where lealogdet.leaout_id = lealog.leaout_id) invoice_amount, "
                                + "(select ecorep.rep_ident from ecorep where ecorep.ecorep_id = lealog.ecorep_id) rep_ident, "
                                + "(select ecorep.rep_ident || ' - ' || ecorep.name from ecorep where ecorep.ecorep_id = lealog.ecorep_id) customer_name, "
                                + "case when lealog.inv_type = 'F' then '" + (cStartData.LangSuffix == "en" ? "Invoice" : "Faktura") + "' "
                                + "when lealog.inv_type = 'K' then '" + (cStartData.LangSuffix == "en" ? "Credit Invoice" : "Kreditnota") + "' "
                                + "when lealog.inv_type = 'C' then '" + (cStartData.LangSuffix == "en" ? "Correction" : "Korreksjon") + "' "
                                + "when lealog.inv_type = 'E' then '" + (cStartData.LangSuffix == "en" ? "Single invoice" : "Enkeltfaktura") + "' end invoicetype_name "
                                + "from lealog ) c left join pro on c.pro_code = pro.pro_code" + paramString + " "
                +"order by c.due_date, c.lease_ident, c.leaout_id";

            // The name lealog must match DataMember and every binding path in SetDataSource.
            // Renaming one breaks the bindings.
            var invoiceTable = HelpClasses.GetDataTable(strSQL);
            invoiceTable.TableName = "lealog";
            DataSet set = new DataSet();
            set.Tables.Add(invoiceTable);

            // Groups the fetched rows in memory by the ecoorg_name text. A DBNull name becomes "",
            // so rows without a cost center fall into a single group. Example: rows F 100, E 50, K
            // 20 and C 5 give TotalInvoiceAmount 150 with NoOfInvoices 2, TotalCreditAmount 20
            // with NoOfCredits 1, and TotalCorrectionAmount 5 with NofOfCorrections 1.
            var summaryData = invoiceTable.AsEnumerable().GroupBy(row =>
            {
                return row["ecoorg_name"].ToString();
            }).Select(grp => new ReportInvoiceSummary()
            {
                EcoOrgName = grp.Key,
                TotalInvoiceAmount = grp.Sum(r => Convert.ToDouble(r["invoice_invoice_amount"])),
                TotalCorrectionAmount = grp.Sum(r => Convert.ToDouble(r["correction_invoice_amount"])),
                TotalCreditAmount = grp.Sum(r => Convert.ToDouble(r["credit_invoice_amount"])),
                NoOfInvoices = grp.Sum(r => Convert.ToInt32(r["count_invoice"])),
                NoOfCredits = grp.Sum(r => Convert.ToInt32(r["count_credit"])),
                NofOfCorrections = grp.Sum(r => Convert.ToInt32(r["count_correction"]))
            }).ToList();

            // Detail rows and summary totals are bound together, and only after all parameter
            // cells are filled.
            this.SetDataSource(set, summaryData);
        }

        /// <summary>
        /// Makes the DataSet the report's source with DataMember lealog, binds each detail label to
        /// a column, and attaches the summary subreport. The bindings are added to the labels'
        /// existing collections, not replaced.
        /// </summary>
        private void SetDataSource(DataSet invoiceTable, List<ReportInvoiceSummary> summaryData)
        {
            this.DataSource = invoiceTable;
            this.DataMember = "lealog";

            this.ecoOrgNameField.DataBindings.Add(new XRBinding("Text", invoiceTable, "lealog.ecoorg_name"));
            this.customerNumberField.DataBindings.Add(new XRBinding("Text", invoiceTable, "lealog.customer_name"));
            this.contractNoField.DataBindings.Add(new XRBinding("Text", invoiceTable, "lealog.lease_ident"));
            this.propertyNameField.DataBindings.Add(new XRBinding("Text", invoiceTable, "lealog.property_name"));
            this.invoiceIdField.DataBindings.Add(new XRBinding("Text", invoiceTable, "lealog.leaout_id"));
            // Due dates print as day.month.year, and amounts print with two decimals and group
            // separators.
            this.dueDateField.DataBindings.Add(new XRBinding("Text", invoiceTable, "lealog.due_date", "{0:dd.MM.yyyy}"));
            this.totalAmountField.DataBindings.Add(new XRBinding("Text", invoiceTable, "lealog.invoice_amount", "{0:n2}"));
            this.batchNumberField.DataBindings.Add(new XRBinding("Text", invoiceTable, "lealog.batch_id"));
            this.invoiceTypeNameField.DataBindings.Add(new XRBinding("Text", invoiceTable, "lealog.invoicetype_name"));
            // The subreport gets the summary list as its own data source. The constructor's
            // localization pass covered only this report, so the subreport is relabelled
            // separately.
            InvoiceSummarySubReport subReport = new InvoiceSummarySubReport();
            subReport.DataSource = summaryData;
            this.xrSubreport1.ReportSource = subReport;
            if (localizationInfo != null) localizationInfo.SetLabelsInReportControl(subReport);
        }

        /// <summary>
        /// Cancelling BeforePrint keeps the row out of the output, so the parameter table lists
        /// only the filters that were set. The cell text is read at print time, after GetData has
        /// filled it.
        /// </summary>
        private void yearParameterRow_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            if (string.IsNullOrEmpty(this.yearParameterCell.Text))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Hides the month row when neither mnd_fra nor mnd_til was given.
        /// </summary>
        private void monthParameterRow_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            if (string.IsNullOrEmpty(this.monthParameterCell.Text))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Hides the cost center row when no ecoorg_code filter was given.
        /// </summary>
        private void ecoOrgParameterRow_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            if (string.IsNullOrEmpty(this.ecoOrgParameterCell.Text))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Hides the batch row when no batch_id filter was given.
        /// </summary>
        private void batchIdParameterRow_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            if (string.IsNullOrEmpty(this.batchIdParameterCell.Text))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Hides the customer row when no ecorep_id filter was given.
        /// </summary>
        private void ecorepParameterRow_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            if (string.IsNullOrEmpty(this.ecorepParameterCell.Text))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Hides the property row when no pro_code filter was given.
        /// </summary>
        private void proParameterRow_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            if (string.IsNullOrEmpty(this.proParameterCell.Text))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Hides the contract row when no lease_ident filter was given.
        /// </summary>
        private void leaseParameterRow_BeforePrint(object sender, System.Drawing.Printing.PrintEventArgs e)
        {
            if (string.IsNullOrEmpty(this.leaseParameterCell.Text))
            {
                e.Cancel = true;
            }
        }

        #region Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InvoiceSummaryReport));
            this.Detail = new DevExpress.XtraReports.UI.DetailBand();
            this.customerNumberField = new DevExpress.XtraReports.UI.XRLabel();
            this.contractNoField = new DevExpress.XtraReports.UI.XRLabel();
            this.propertyNameField = new DevExpress.XtraReports.UI.XRLabel();
            this.invoiceIdField = new DevExpress.XtraReports.UI.XRLabel();
            this.dueDateField = new DevExpress.XtraReports.UI.XRLabel();
            this.totalAmountField = new DevExpress.XtraReports.UI.XRLabel();
            this.batchNumberField = new DevExpress.XtraReports.UI.XRLabel();
            this.invoiceTypeNameField = new DevExpress.XtraReports.UI.XRLabel();
            this.TopMargin = new DevExpress.XtraReports.UI.TopMarginBand();
            this.BottomMargin = new DevExpress.XtraReports.UI.BottomMarginBand();
            this.groupHeaderBand2 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.ecoOrgNameField = new DevExpress.XtraReports.UI.XRLabel();
            this.headerCostCenter = new DevExpress.XtraReports.UI.XRLabel();
            this.headerCustomer = new DevExpress.XtraReports.UI.XRLabel();
            this.headerContract = new DevExpress.XtraReports.UI.XRLabel();
            this.headerProperty = new DevExpress.XtraReports.UI.XRLabel();
            this.headerInvoiceId = new DevExpress.XtraReports.UI.XRLabel();
            this.headerDueDate = new DevExpress.XtraReports.UI.XRLabel();
            this.headerAmount = new DevExpress.XtraReports.UI.XRLabel();
            this.headerBatchId = new DevExpress.XtraReports.UI.XRLabel();
            this.headerInvoiceType = new DevExpress.XtraReports.UI.XRLabel();
            this.xrLine1 = new DevExpress.XtraReports.UI.XRLine();
            this.xrLine2 = new DevExpress.XtraReports.UI.XRLine();
            this.pageFooterBand1 = new DevExpress.XtraReports.UI.PageFooterBand();
            this.xrPageInfo1 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.xrPictureBox1 = new DevExpress.XtraReports.UI.XRPictureBox();
            this.xrPageInfo2 = new DevExpress.XtraReports.UI.XRPageInfo();
            this.reportHeaderBand1 = new DevExpress.XtraReports.UI.ReportHeaderBand();
            this.xrTable1 = new DevExpress.XtraReports.UI.XRTable();
            this.yearParameterRow = new DevExpress.XtraReports.UI.XRTableRow();
            this.parameterYear = new DevExpress.XtraReports.UI.XRTableCell();
            this.yearParameterCell = new DevExpress.XtraReports.UI.XRTableCell();
            this.monthParameterRow = new DevExpress.XtraReports.UI.XRTableRow();
            this.parameterMonth = new DevExpress.XtraReports.UI.XRTableCell();
            this.monthParameterCell = new DevExpress.XtraReports.UI.XRTableCell();
            this.ecoOrgParameterRow = new DevExpress.XtraReports.UI.XRTableRow();
            this.parameterCostCenter = new DevExpress.XtraReports.UI.XRTableCell();
            this.ecoOrgParameterCell = new DevExpress.XtraReports.UI.XRTableCell();
            this.batchIdParameterRow = new DevExpress.XtraReports.UI.XRTableRow();
            this.parameterBatchId = new DevExpress.XtraReports.UI.XRTableCell();
            this.batchIdParameterCell = new DevExpress.XtraReports.UI.XRTableCell();
            this.ecorepParameterRow = new DevExpress.XtraReports.UI.XRTableRow();
            this.parameterCustomer = new DevExpress.XtraReports.UI.XRTableCell();
            this.ecorepParameterCell = new DevExpress.XtraReports.UI.XRTableCell();
            this.proParameterRow = new DevExpress.XtraReports.UI.XRTableRow();
            this.parameterProperty = new DevExpress.XtraReports.UI.XRTableCell();
            this.proParameterCell = new DevExpress.XtraReports.UI.XRTableCell();
            this.leaseParameterRow = new DevExpress.XtraReports.UI.XRTableRow();
            this.parameterContract = new DevExpress.XtraReports.UI.XRTableCell();
            this.leaseParameterCell = new DevExpress.XtraReports.UI.XRTableCell();
            this.headerParameters = new DevExpress.XtraReports.UI.XRLabel();
            this.reportTitleLabel = new DevExpress.XtraReports.UI.XRLabel();
            this.groupFooterBand1 = new DevExpress.XtraReports.UI.GroupFooterBand();
            this.reportFooterBand1 = new DevExpress.XtraReports.UI.ReportFooterBand();
            this.headerSummary = new DevExpress.XtraReports.UI.XRLabel();
            this.xrSubreport1 = new DevExpress.XtraReports.UI.XRSubreport();
            this.Title = new DevExpress.XtraReports.UI.XRControlStyle();
            this.FieldCaption = new DevExpress.XtraReports.UI.XRControlStyle();
            this.PageInfo = new DevExpress.XtraReports.UI.XRControlStyle();
            this.DataField = new DevExpress.XtraReports.UI.XRControlStyle();
            this.groupHeaderBand3 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.formattingRule1 = new DevExpress.XtraReports.UI.FormattingRule();
            ((System.ComponentModel.ISupportInitialize)(this.xrTable1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.customerNumberField,
            this.contractNoField,
            this.propertyNameField,
            this.invoiceIdField,
            this.dueDateField,
            this.totalAmountField,
            this.batchNumberField,
            this.invoiceTypeNameField});
            this.Detail.Dpi = 100F;
            this.Detail.HeightF = 27.5F;
            this.Detail.KeepTogether = true;
            this.Detail.Name = "Detail";
            this.Detail.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.Detail.StyleName = "DataField";
            this.Detail.StylePriority.UsePadding = false;
            this.Detail.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // customerNumberField
            // 
            this.customerNumberField.Dpi = 100F;
            this.customerNumberField.LocationFloat = new DevExpress.Utils.PointFloat(6.00001F, 0F);
            this.customerNumberField.Name = "customerNumberField";
            this.customerNumberField.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.customerNumberField.SizeF = new System.Drawing.SizeF(188.8754F, 15F);
            this.customerNumberField.Text = "customerNumberField";
            // 
            // contractNoField
            // 
            this.contractNoField.Dpi = 100F;
            this.contractNoField.LocationFloat = new DevExpress.Utils.PointFloat(194.8755F, 0F);
            this.contractNoField.Name = "contractNoField";
            this.contractNoField.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.contractNoField.SizeF = new System.Drawing.SizeF(156.296F, 15F);
            this.contractNoField.Text = "contractNoField";
            // 
            // propertyNameField
            // 
            this.propertyNameField.Dpi = 100F;
            this.propertyNameField.LocationFloat = new DevExpress.Utils.PointFloat(351.1716F, 0F);
            this.propertyNameField.Name = "propertyNameField";
            this.propertyNameField.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.propertyNameField.SizeF = new System.Drawing.SizeF(224.8361F, 15F);
            this.propertyNameField.Text = "propertyNameField";
            // 
            // invoiceIdField
            // 
            this.invoiceIdField.Dpi = 100F;
            this.invoiceIdField.LocationFloat = new DevExpress.Utils.PointFloat(576.0076F, 0F);
            this.invoiceIdField.Name = "invoiceIdField";
            this.invoiceIdField.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.invoiceIdField.SizeF = new System.Drawing.SizeF(125.559F, 15F);
            this.invoiceIdField.Text = "invoiceIdField";
            // 
            // dueDateField
            // 
            this.dueDateField.Dpi = 100F;
            this.dueDateField.LocationFloat = new DevExpress.Utils.PointFloat(701.5666F, 0F);
            this.dueDateField.Name = "dueDateField";
            this.dueDateField.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.dueDateField.SizeF = new System.Drawing.SizeF(79.43201F, 15F);
            this.dueDateField.Text = "dueDateField";
            // 
            // totalAmountField
            // 
            this.totalAmountField.Dpi = 100F;
            this.totalAmountField.LocationFloat = new DevExpress.Utils.PointFloat(780.9986F, 0F);
            this.totalAmountField.Name = "totalAmountField";
            this.totalAmountField.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.totalAmountField.SizeF = new System.Drawing.SizeF(119.0013F, 15F);
            this.totalAmountField.StylePriority.UseTextAlignment = false;
            this.totalAmountField.Text = "totalAmountField";
            this.totalAmountField.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // batchNumberField
            // 
            this.batchNumberField.Dpi = 100F;
            this.batchNumberField.LocationFloat = new DevExpress.Utils.PointFloat(902.1128F, 0F);
            this.batchNumberField.Name = "batchNumberField";
            this.batchNumberField.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.batchNumberField.SizeF = new System.Drawing.SizeF(79.34103F, 15F);
            this.batchNumberField.StylePriority.UseTextAlignment = false;
            this.batchNumberField.Text = "batchNumberField";
            this.batchNumberField.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // invoiceTypeNameField
            // 
            this.invoiceTypeNameField.Dpi = 100F;
            this.invoiceTypeNameField.LocationFloat = new DevExpress.Utils.PointFloat(981.4538F, 0F);
            this.invoiceTypeNameField.Name = "invoiceTypeNameField";
            this.invoiceTypeNameField.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.invoiceTypeNameField.SizeF = new System.Drawing.SizeF(95.5462F, 15F);
            this.invoiceTypeNameField.Text = "invoiceTypeNameField";
            // 
            // TopMargin
            // 
            this.TopMargin.Dpi = 100F;
            this.TopMargin.HeightF = 27.54167F;
            this.TopMargin.Name = "TopMargin";
            this.TopMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.TopMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // BottomMargin
            // 
            this.BottomMargin.Dpi = 100F;
            this.BottomMargin.HeightF = 15.08325F;
            this.BottomMargin.Name = "BottomMargin";
            this.BottomMargin.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.BottomMargin.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopLeft;
            // 
            // groupHeaderBand2
            // 
            this.groupHeaderBand2.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.ecoOrgNameField,
            this.headerCostCenter});
            this.groupHeaderBand2.Dpi = 100F;
            this.groupHeaderBand2.GroupFields.AddRange(new DevExpress.XtraReports.UI.GroupField[] {
            new DevExpress.XtraReports.UI.GroupField("ecoorg_name", DevExpress.XtraReports.UI.XRColumnSortOrder.Ascending)});
            this.groupHeaderBand2.HeightF = 40.00003F;
            this.groupHeaderBand2.Name = "groupHeaderBand2";
            this.groupHeaderBand2.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.groupHeaderBand2.StylePriority.UsePadding = false;
            this.groupHeaderBand2.StylePriority.UseTextAlignment = false;
            this.groupHeaderBand2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            // 
            // ecoOrgNameField
            // 
            this.ecoOrgNameField.Dpi = 100F;
            this.ecoOrgNameField.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ecoOrgNameField.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.ecoOrgNameField.LocationFloat = new DevExpress.Utils.PointFloat(126.7148F, 0F);
            this.ecoOrgNameField.Name = "ecoOrgNameField";
            this.ecoOrgNameField.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.ecoOrgNameField.SizeF = new System.Drawing.SizeF(950.2849F, 30.00005F);
            this.ecoOrgNameField.StyleName = "DataField";
            this.ecoOrgNameField.StylePriority.UseFont = false;
            this.ecoOrgNameField.StylePriority.UseForeColor = false;
            this.ecoOrgNameField.Text = "ecoOrgNameField";
            // 
            // headerCostCenter
            // 
            this.headerCostCenter.Dpi = 100F;
            this.headerCostCenter.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            this.headerCostCenter.ForeColor = System.Drawing.Color.Black;
            this.headerCostCenter.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.headerCostCenter.Name = "headerCostCenter";
            this.headerCostCenter.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.headerCostCenter.SizeF = new System.Drawing.SizeF(126.7148F, 30.00005F);
            this.headerCostCenter.StyleName = "FieldCaption";
            this.headerCostCenter.StylePriority.UseFont = false;
            this.headerCostCenter.StylePriority.UseForeColor = false;
            this.headerCostCenter.Text = "Kostnadssted:";
            // 
            // headerCustomer
            // 
            this.headerCustomer.Dpi = 100F;
            this.headerCustomer.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.headerCustomer.ForeColor = System.Drawing.Color.Black;
            this.headerCustomer.LocationFloat = new DevExpress.Utils.PointFloat(6.00001F, 15.75F);
            this.headerCustomer.Name = "headerCustomer";
            this.headerCustomer.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.headerCustomer.SizeF = new System.Drawing.SizeF(188.8755F, 20F);
            this.headerCustomer.StylePriority.UseFont = false;
            this.headerCustomer.StylePriority.UseForeColor = false;
            this.headerCustomer.Text = "Kunde";
            // 
            // headerContract
            // 
            this.headerContract.Dpi = 100F;
            this.headerContract.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.headerContract.ForeColor = System.Drawing.Color.Black;
            this.headerContract.LocationFloat = new DevExpress.Utils.PointFloat(194.8755F, 15.75F);
            this.headerContract.Name = "headerContract";
            this.headerContract.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.headerContract.SizeF = new System.Drawing.SizeF(156.296F, 20F);
            this.headerContract.StylePriority.UseFont = false;
            this.headerContract.StylePriority.UseForeColor = false;
            this.headerContract.Text = "Kontraktsnr";
            // 
            // headerProperty
            // 
            this.headerProperty.Dpi = 100F;
            this.headerProperty.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.headerProperty.ForeColor = System.Drawing.Color.Black;
            this.headerProperty.LocationFloat = new DevExpress.Utils.PointFloat(351.1716F, 15.75F);
            this.headerProperty.Name = "headerProperty";
            this.headerProperty.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.headerProperty.SizeF = new System.Drawing.SizeF(224.8361F, 20F);
            this.headerProperty.StylePriority.UseFont = false;
            this.headerProperty.StylePriority.UseForeColor = false;
            this.headerProperty.Text = "Eiendom";
            // 
            // headerInvoiceId
            // 
            this.headerInvoiceId.Dpi = 100F;
            this.headerInvoiceId.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.headerInvoiceId.ForeColor = System.Drawing.Color.Black;
            this.headerInvoiceId.LocationFloat = new DevExpress.Utils.PointFloat(576.0076F, 15.75F);
            this.headerInvoiceId.Name = "headerInvoiceId";
            this.headerInvoiceId.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.headerInvoiceId.SizeF = new System.Drawing.SizeF(125.559F, 20F);
            this.headerInvoiceId.StylePriority.UseFont = false;
            this.headerInvoiceId.StylePriority.UseForeColor = false;
            this.headerInvoiceId.Text = "Bilagsnr.";
            // 
            // headerDueDate
            // 
            this.headerDueDate.Dpi = 100F;
            this.headerDueDate.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.headerDueDate.ForeColor = System.Drawing.Color.Black;
            this.headerDueDate.LocationFloat = new DevExpress.Utils.PointFloat(701.5667F, 15.75F);
            this.headerDueDate.Name = "headerDueDate";
            this.headerDueDate.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.headerDueDate.SizeF = new System.Drawing.SizeF(79.43201F, 20F);
            this.headerDueDate.StylePriority.UseFont = false;
            this.headerDueDate.StylePriority.UseForeColor = false;
            this.headerDueDate.Text = "Forfallsdato";
            // 
            // headerAmount
            // 
            this.headerAmount.Dpi = 100F;
            this.headerAmount.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.headerAmount.ForeColor = System.Drawing.Color.Black;
            this.headerAmount.LocationFloat = new DevExpress.Utils.PointFloat(780.9985F, 15.75F);
            this.headerAmount.Name = "headerAmount";
            this.headerAmount.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.headerAmount.SizeF = new System.Drawing.SizeF(121.1143F, 20F);
            this.headerAmount.StylePriority.UseFont = false;
            this.headerAmount.StylePriority.UseForeColor = false;
            this.headerAmount.StylePriority.UseTextAlignment = false;
            this.headerAmount.Text = "Beløp";
            this.headerAmount.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // headerBatchId
            // 
            this.headerBatchId.Dpi = 100F;
            this.headerBatchId.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.headerBatchId.ForeColor = System.Drawing.Color.Black;
            this.headerBatchId.LocationFloat = new DevExpress.Utils.PointFloat(902.1128F, 15.75F);
            this.headerBatchId.Name = "headerBatchId";
            this.headerBatchId.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.headerBatchId.SizeF = new System.Drawing.SizeF(79.34103F, 20F);
            this.headerBatchId.StylePriority.UseFont = false;
            this.headerBatchId.StylePriority.UseForeColor = false;
            this.headerBatchId.StylePriority.UseTextAlignment = false;
            this.headerBatchId.Text = "Bunt nr.";
            this.headerBatchId.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopCenter;
            // 
            // headerInvoiceType
            // 
            this.headerInvoiceType.Dpi = 100F;
            this.headerInvoiceType.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.headerInvoiceType.ForeColor = System.Drawing.Color.Black;
            this.headerInvoiceType.LocationFloat = new DevExpress.Utils.PointFloat(981.4538F, 15.75F);
            this.headerInvoiceType.Name = "headerInvoiceType";
            this.headerInvoiceType.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.headerInvoiceType.SizeF = new System.Drawing.SizeF(95.5462F, 20F);
            this.headerInvoiceType.StylePriority.UseFont = false;
            this.headerInvoiceType.StylePriority.UseForeColor = false;
            this.headerInvoiceType.Text = "Fakturatype";
            // 
            // xrLine1
            // 
            this.xrLine1.Dpi = 100F;
            this.xrLine1.LocationFloat = new DevExpress.Utils.PointFloat(5.999962F, 13.66666F);
            this.xrLine1.Name = "xrLine1";
            this.xrLine1.SizeF = new System.Drawing.SizeF(1071F, 2.083334F);
            // 
            // xrLine2
            // 
            this.xrLine2.Dpi = 100F;
            this.xrLine2.LocationFloat = new DevExpress.Utils.PointFloat(6.00001F, 35.75001F);
            this.xrLine2.Name = "xrLine2";
            this.xrLine2.SizeF = new System.Drawing.SizeF(1071F, 2.083332F);
            // 
            // pageFooterBand1
            // 
            this.pageFooterBand1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrPageInfo1,
            this.xrPictureBox1,
            this.xrPageInfo2});
            this.pageFooterBand1.Dpi = 100F;
            this.pageFooterBand1.HeightF = 25.87503F;
            this.pageFooterBand1.Name = "pageFooterBand1";
            // 
            // xrPageInfo1
            // 
            this.xrPageInfo1.Dpi = 100F;
            this.xrPageInfo1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.xrPageInfo1.Format = "{0:dd.MM.yyyy}";
            this.xrPageInfo1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.xrPageInfo1.Name = "xrPageInfo1";
            this.xrPageInfo1.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrPageInfo1.PageInfo = DevExpress.XtraPrinting.PageInfo.DateTime;
            this.xrPageInfo1.SizeF = new System.Drawing.SizeF(170.2916F, 23F);
            this.xrPageInfo1.StyleName = "PageInfo";
            this.xrPageInfo1.StylePriority.UseFont = false;
            // 
            // xrPictureBox1
            // 
            this.xrPictureBox1.Dpi = 100F;
            this.xrPictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("xrPictureBox1.Image")));
            this.xrPictureBox1.LocationFloat = new DevExpress.Utils.PointFloat(498.3864F, 0F);
            this.xrPictureBox1.Name = "xrPictureBox1";
            this.xrPictureBox1.SizeF = new System.Drawing.SizeF(73.95828F, 23F);
            this.xrPictureBox1.Sizing = DevExpress.XtraPrinting.ImageSizeMode.ZoomImage;
            // 
            // xrPageInfo2
            // 
            this.xrPageInfo2.Dpi = 100F;
            this.xrPageInfo2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.xrPageInfo2.Format = "Side: {0} / {1}";
            this.xrPageInfo2.LocationFloat = new DevExpress.Utils.PointFloat(897.3332F, 0F);
            this.xrPageInfo2.Name = "xrPageInfo2";
            this.xrPageInfo2.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.xrPageInfo2.SizeF = new System.Drawing.SizeF(179.6667F, 23F);
            this.xrPageInfo2.StyleName = "PageInfo";
            this.xrPageInfo2.StylePriority.UseFont = false;
            this.xrPageInfo2.TextAlignment = DevExpress.XtraPrinting.TextAlignment.TopRight;
            // 
            // reportHeaderBand1
            // 
            this.reportHeaderBand1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrTable1,
            this.headerParameters,
            this.reportTitleLabel});
            this.reportHeaderBand1.Dpi = 100F;
            this.reportHeaderBand1.HeightF = 231.2083F;
            this.reportHeaderBand1.Name = "reportHeaderBand1";
            // 
            // xrTable1
            // 
            this.xrTable1.Dpi = 100F;
            this.xrTable1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 82.29166F);
            this.xrTable1.Name = "xrTable1";
            this.xrTable1.Rows.AddRange(new DevExpress.XtraReports.UI.XRTableRow[] {
            this.yearParameterRow,
            this.monthParameterRow,
            this.ecoOrgParameterRow,
            this.batchIdParameterRow,
            this.ecorepParameterRow,
            this.proParameterRow,
            this.leaseParameterRow});
            this.xrTable1.SizeF = new System.Drawing.SizeF(638F, 140F);
            // 
            // yearParameterRow
            // 
            this.yearParameterRow.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.parameterYear,
            this.yearParameterCell});
            this.yearParameterRow.Dpi = 100F;
            this.yearParameterRow.Name = "yearParameterRow";
            this.yearParameterRow.Weight = 1D;
            this.yearParameterRow.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.yearParameterRow_BeforePrint);
            // 
            // parameterYear
            // 
            this.parameterYear.Dpi = 100F;
            this.parameterYear.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.parameterYear.Name = "parameterYear";
            this.parameterYear.StylePriority.UseFont = false;
            this.parameterYear.Text = "År fra-til:";
            this.parameterYear.Weight = 0.6405765449739175D;
            // 
            // yearParameterCell
            // 
            this.yearParameterCell.Dpi = 100F;
            this.yearParameterCell.Font = new System.Drawing.Font("Arial", 9F);
            this.yearParameterCell.Name = "yearParameterCell";
            this.yearParameterCell.StylePriority.UseFont = false;
            this.yearParameterCell.Weight = 1.3594234550260826D;
            // 
            // monthParameterRow
            // 
            this.monthParameterRow.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.parameterMonth,
            this.monthParameterCell});
            this.monthParameterRow.Dpi = 100F;
            this.monthParameterRow.Name = "monthParameterRow";
            this.monthParameterRow.Weight = 1D;
            this.monthParameterRow.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.monthParameterRow_BeforePrint);
            // 
            // parameterMonth
            // 
            this.parameterMonth.CanShrink = true;
            this.parameterMonth.Dpi = 100F;
            this.parameterMonth.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.parameterMonth.Name = "parameterMonth";
            this.parameterMonth.StylePriority.UseFont = false;
            this.parameterMonth.Text = "Måned fra-til:";
            this.parameterMonth.Weight = 0.6405765449739176D;
            // 
            // monthParameterCell
            // 
            this.monthParameterCell.Dpi = 100F;
            this.monthParameterCell.Font = new System.Drawing.Font("Arial", 9F);
            this.monthParameterCell.Name = "monthParameterCell";
            this.monthParameterCell.StylePriority.UseFont = false;
            this.monthParameterCell.Weight = 1.3594234550260824D;
            // 
            // ecoOrgParameterRow
            // 
            this.ecoOrgParameterRow.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.parameterCostCenter,
            this.ecoOrgParameterCell});
            this.ecoOrgParameterRow.Dpi = 100F;
            this.ecoOrgParameterRow.Name = "ecoOrgParameterRow";
            this.ecoOrgParameterRow.Weight = 1D;
            this.ecoOrgParameterRow.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.ecoOrgParameterRow_BeforePrint);
            // 
            // parameterCostCenter
            // 
            this.parameterCostCenter.CanShrink = true;
            this.parameterCostCenter.Dpi = 100F;
            this.parameterCostCenter.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.parameterCostCenter.Name = "parameterCostCenter";
            this.parameterCostCenter.StylePriority.UseFont = false;
            this.parameterCostCenter.Text = "Kostnadssted:";
            this.parameterCostCenter.Weight = 0.6405765449739176D;
            // 
            // ecoOrgParameterCell
            // 
            this.ecoOrgParameterCell.Dpi = 100F;
            this.ecoOrgParameterCell.Font = new System.Drawing.Font("Arial", 9F);
            this.ecoOrgParameterCell.Name = "ecoOrgParameterCell";
            this.ecoOrgParameterCell.StylePriority.UseFont = false;
            this.ecoOrgParameterCell.Weight = 1.3594234550260824D;
            // 
            // batchIdParameterRow
            // 
            this.batchIdParameterRow.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.parameterBatchId,
            this.batchIdParameterCell});
            this.batchIdParameterRow.Dpi = 100F;
            this.batchIdParameterRow.Name = "batchIdParameterRow";
            this.batchIdParameterRow.Weight = 1D;
            this.batchIdParameterRow.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.batchIdParameterRow_BeforePrint);
            // 
            // parameterBatchId
            // 
            this.parameterBatchId.Dpi = 100F;
            this.parameterBatchId.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.parameterBatchId.Name = "parameterBatchId";
            this.parameterBatchId.StylePriority.UseFont = false;
            this.parameterBatchId.Text = "Buntnr.:";
            this.parameterBatchId.Weight = 0.6405765449739176D;
            // 
            // batchIdParameterCell
            // 
            this.batchIdParameterCell.Dpi = 100F;
            this.batchIdParameterCell.Font = new System.Drawing.Font("Arial", 9F);
            this.batchIdParameterCell.Name = "batchIdParameterCell";
            this.batchIdParameterCell.StylePriority.UseFont = false;
            this.batchIdParameterCell.Weight = 1.3594234550260824D;
            // 
            // ecorepParameterRow
            // 
            this.ecorepParameterRow.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.parameterCustomer,
            this.ecorepParameterCell});
            this.ecorepParameterRow.Dpi = 100F;
            this.ecorepParameterRow.Name = "ecorepParameterRow";
            this.ecorepParameterRow.Weight = 1D;
            this.ecorepParameterRow.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.ecorepParameterRow_BeforePrint);
            // 
            // parameterCustomer
            // 
            this.parameterCustomer.Dpi = 100F;
            this.parameterCustomer.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.parameterCustomer.Name = "parameterCustomer";
            this.parameterCustomer.StylePriority.UseFont = false;
            this.parameterCustomer.Text = "Kunde:";
            this.parameterCustomer.Weight = 0.6405765449739176D;
            // 
            // ecorepParameterCell
            // 
            this.ecorepParameterCell.Dpi = 100F;
            this.ecorepParameterCell.Font = new System.Drawing.Font("Arial", 9F);
            this.ecorepParameterCell.Name = "ecorepParameterCell";
            this.ecorepParameterCell.StylePriority.UseFont = false;
            this.ecorepParameterCell.Weight = 1.3594234550260824D;
            // 
            // proParameterRow
            // 
            this.proParameterRow.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.parameterProperty,
            this.proParameterCell});
            this.proParameterRow.Dpi = 100F;
            this.proParameterRow.Name = "proParameterRow";
            this.proParameterRow.Weight = 1D;
            this.proParameterRow.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.proParameterRow_BeforePrint);
            // 
            // parameterProperty
            // 
            this.parameterProperty.Dpi = 100F;
            this.parameterProperty.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.parameterProperty.Name = "parameterProperty";
            this.parameterProperty.StylePriority.UseFont = false;
            this.parameterProperty.Text = "Eiendom:";
            this.parameterProperty.Weight = 0.6405765449739176D;
            // 
            // proParameterCell
            // 
            this.proParameterCell.Dpi = 100F;
            this.proParameterCell.Font = new System.Drawing.Font("Arial", 9F);
            this.proParameterCell.Name = "proParameterCell";
            this.proParameterCell.StylePriority.UseFont = false;
            this.proParameterCell.Weight = 1.3594234550260824D;
            // 
            // leaseParameterRow
            // 
            this.leaseParameterRow.Cells.AddRange(new DevExpress.XtraReports.UI.XRTableCell[] {
            this.parameterContract,
            this.leaseParameterCell});
            this.leaseParameterRow.Dpi = 100F;
            this.leaseParameterRow.Name = "leaseParameterRow";
            this.leaseParameterRow.Weight = 1D;
            this.leaseParameterRow.BeforePrint += new System.Drawing.Printing.PrintEventHandler(this.leaseParameterRow_BeforePrint);
            // 
            // parameterContract
            // 
            this.parameterContract.Dpi = 100F;
            this.parameterContract.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold);
            this.parameterContract.Name = "parameterContract";
            this.parameterContract.StylePriority.UseFont = false;
            this.parameterContract.Text = "Kontraktsnr.:";
            this.parameterContract.Weight = 0.6405765449739176D;
            // 
            // leaseParameterCell
            // 
            this.leaseParameterCell.Dpi = 100F;
            this.leaseParameterCell.Font = new System.Drawing.Font("Arial", 9F);
            this.leaseParameterCell.Name = "leaseParameterCell";
            this.leaseParameterCell.StylePriority.UseFont = false;
            this.leaseParameterCell.Weight = 1.3594234550260824D;
            // 
            // headerParameters
            // 
            this.headerParameters.BackColor = System.Drawing.Color.White;
            this.headerParameters.Dpi = 100F;
            this.headerParameters.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.headerParameters.ForeColor = System.Drawing.Color.Black;
            this.headerParameters.LocationFloat = new DevExpress.Utils.PointFloat(0F, 57.29167F);
            this.headerParameters.Name = "headerParameters";
            this.headerParameters.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.headerParameters.SizeF = new System.Drawing.SizeF(194.8755F, 25F);
            this.headerParameters.StylePriority.UseBackColor = false;
            this.headerParameters.StylePriority.UseFont = false;
            this.headerParameters.StylePriority.UseForeColor = false;
            this.headerParameters.Text = "Rapportparametre:";
            // 
            // reportTitleLabel
            // 
            this.reportTitleLabel.BackColor = System.Drawing.Color.LightSteelBlue;
            this.reportTitleLabel.Dpi = 100F;
            this.reportTitleLabel.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.reportTitleLabel.ForeColor = System.Drawing.Color.Black;
            this.reportTitleLabel.LocationFloat = new DevExpress.Utils.PointFloat(0F, 6.00001F);
            this.reportTitleLabel.Name = "reportTitleLabel";
            this.reportTitleLabel.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.reportTitleLabel.SizeF = new System.Drawing.SizeF(1077F, 33F);
            this.reportTitleLabel.StyleName = "Title";
            this.reportTitleLabel.StylePriority.UseBackColor = false;
            this.reportTitleLabel.StylePriority.UseFont = false;
            this.reportTitleLabel.StylePriority.UseForeColor = false;
            this.reportTitleLabel.StylePriority.UseTextAlignment = false;
            this.reportTitleLabel.Text = "Kontrolliste - fakturaer";
            this.reportTitleLabel.TextAlignment = DevExpress.XtraPrinting.TextAlignment.MiddleCenter;
            // 
            // groupFooterBand1
            // 
            this.groupFooterBand1.Dpi = 100F;
            this.groupFooterBand1.HeightF = 1F;
            this.groupFooterBand1.Name = "groupFooterBand1";
            // 
            // reportFooterBand1
            // 
            this.reportFooterBand1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.headerSummary,
            this.xrSubreport1});
            this.reportFooterBand1.Dpi = 100F;
            this.reportFooterBand1.HeightF = 99.70831F;
            this.reportFooterBand1.Name = "reportFooterBand1";
            this.reportFooterBand1.Padding = new DevExpress.XtraPrinting.PaddingInfo(0, 0, 0, 0, 100F);
            this.reportFooterBand1.StylePriority.UsePadding = false;
            this.reportFooterBand1.StylePriority.UseTextAlignment = false;
            this.reportFooterBand1.TextAlignment = DevExpress.XtraPrinting.TextAlignment.BottomLeft;
            // 
            // headerSummary
            // 
            this.headerSummary.Dpi = 100F;
            this.headerSummary.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold);
            this.headerSummary.ForeColor = System.Drawing.Color.Black;
            this.headerSummary.LocationFloat = new DevExpress.Utils.PointFloat(0F, 0F);
            this.headerSummary.Name = "headerSummary";
            this.headerSummary.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            this.headerSummary.SizeF = new System.Drawing.SizeF(181.9231F, 52.50003F);
            this.headerSummary.StyleName = "FieldCaption";
            this.headerSummary.StylePriority.UseFont = false;
            this.headerSummary.StylePriority.UseForeColor = false;
            this.headerSummary.StylePriority.UsePadding = false;
            this.headerSummary.Text = "Oppsummert";
            // 
            // xrSubreport1
            // 
            this.xrSubreport1.Dpi = 100F;
            this.xrSubreport1.LocationFloat = new DevExpress.Utils.PointFloat(0F, 62.91669F);
            this.xrSubreport1.Name = "xrSubreport1";
            this.xrSubreport1.SizeF = new System.Drawing.SizeF(1077F, 28.87497F);
            // 
            // Title
            // 
            this.Title.BackColor = System.Drawing.Color.Transparent;
            this.Title.BorderColor = System.Drawing.Color.Black;
            this.Title.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.Title.BorderWidth = 1F;
            this.Title.Font = new System.Drawing.Font("Times New Roman", 20F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))));
            this.Title.ForeColor = System.Drawing.Color.Navy;
            this.Title.Name = "Title";
            // 
            // FieldCaption
            // 
            this.FieldCaption.BackColor = System.Drawing.Color.Transparent;
            this.FieldCaption.BorderColor = System.Drawing.Color.Black;
            this.FieldCaption.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.FieldCaption.BorderWidth = 1F;
            this.FieldCaption.Font = new System.Drawing.Font("Times New Roman", 11F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.FieldCaption.ForeColor = System.Drawing.Color.Navy;
            this.FieldCaption.Name = "FieldCaption";
            // 
            // PageInfo
            // 
            this.PageInfo.BackColor = System.Drawing.Color.Transparent;
            this.PageInfo.BorderColor = System.Drawing.Color.Black;
            this.PageInfo.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.PageInfo.BorderWidth = 1F;
            this.PageInfo.Font = new System.Drawing.Font("Times New Roman", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic);
            this.PageInfo.ForeColor = System.Drawing.Color.Navy;
            this.PageInfo.Name = "PageInfo";
            // 
            // DataField
            // 
            this.DataField.BackColor = System.Drawing.Color.Transparent;
            this.DataField.BorderColor = System.Drawing.Color.Black;
            this.DataField.Borders = DevExpress.XtraPrinting.BorderSide.None;
            this.DataField.BorderWidth = 1F;
            this.DataField.Font = new System.Drawing.Font("Arial", 8F);
            this.DataField.ForeColor = System.Drawing.Color.Black;
            this.DataField.Name = "DataField";
            this.DataField.Padding = new DevExpress.XtraPrinting.PaddingInfo(2, 2, 0, 0, 100F);
            // 
            // groupHeaderBand3
            // 
            this.groupHeaderBand3.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.headerCustomer,
            this.headerContract,
            this.headerProperty,
            this.headerInvoiceId,
            this.headerDueDate,
            this.headerAmount,
            this.headerBatchId,
            this.headerInvoiceType,
            this.xrLine1,
            this.xrLine2});
            this.groupHeaderBand3.Dpi = 100F;
            this.groupHeaderBand3.HeightF = 42.62502F;
            this.groupHeaderBand3.Level = 1;
            this.groupHeaderBand3.Name = "groupHeaderBand3";
            this.groupHeaderBand3.RepeatEveryPage = true;
            this.groupHeaderBand3.StyleName = "FieldCaption";
            this.groupHeaderBand3.StylePriority.UsePadding = false;
            // 
            // formattingRule1
            // 
            this.formattingRule1.Name = "formattingRule1";
            // 
            // InvoiceSummaryReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.Detail,
            this.TopMargin,
            this.BottomMargin,
            this.groupHeaderBand2,
            this.groupHeaderBand3,
            this.pageFooterBand1,
            this.reportHeaderBand1,
            this.reportFooterBand1});
            this.FormattingRuleSheet.AddRange(new DevExpress.XtraReports.UI.FormattingRule[] {
            this.formattingRule1});
            this.Landscape = true;
            this.Margins = new System.Drawing.Printing.Margins(11, 12, 28, 15);
            this.PageHeight = 850;
            this.PageWidth = 1100;
            this.StyleSheet.AddRange(new DevExpress.XtraReports.UI.XRControlStyle[] {
            this.Title,
            this.FieldCaption,
            this.PageInfo,
            this.DataField});
            this.Version = "16.2";
            ((System.ComponentModel.ISupportInitialize)(this.xrTable1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // The container is released only on an explicit Dispose call (disposing true), never
            // on the finalizer path.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // The base report disposal runs in every case, after the container.
            base.Dispose(disposing);
        }

    }
}
