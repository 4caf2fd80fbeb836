/*
 * Shows a lease invoicing forecast in a grid, either for one lease in the current year or for a
 * filtered range of years and months. GenerateReport copies report parameters into the filter
 * properties. SetWhere turns those properties into a SQL where clause. The rows are then bound
 * either as invoice or invoice-cost objects or, on the direct database detail path, as a
 * master-detail DataSet built from three table pairs. Grid events adjust columns for the customer,
 * colour rows, and raise rentalforecastevent with a lease id on double click. The grid layout and
 * its group summaries are saved per user and report name in bruker_xml when the form closes, and
 * read back when the grid loads.
 */
namespace ElneRel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Data;
    using CommonLibraries.DatabaseManager;
    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraPrinting;
    using WelriLix;
    using FDVLib;
    using FDVSQL;
    using RaldaFen;
    using RaldaFen.ReportDefinitions;

    public class RentalForeCastReport : XtraForm
    {
        private bool usetestdata = false;
        /// <summary>
        /// Zero means the form was not opened for a single lease; GetAndShowReportData(int, bool)
        /// sets it, and updateforecast_ItemClick does nothing while it stays zero.
        /// </summary>
        private int LealeaseId = 0;
        private IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private BarButtonItem barButtonItem1;
        private BarToolbarsListItem barToolbarsListItem1;
        private BarStaticItem tidsforbruk;
        private BarButtonItem barButtonItem2;
        private BarButtonItem updateforecast;
        /// <summary>
        /// Filter criteria that GenerateReport fills from the report parameters; SetWhere reads
        /// them to build the SQL, and the From/To year and month pairs also bound the in-memory
        /// period filter.
        /// </summary>
        public int FromYear { get; set; }
        public int FromMonth { get; set; }
        public int ToYear { get; set; }
        public int ToMonth { get; set; }
        public string CaseWorker { get; set; }
        public string BillingType { get; set; }
        public string ContractType { get; set; }
        public string CostCategory { get; set; }
        public string CostArticle { get; set; }
        public string CostService { get; set; }
        public string CostAccount { get; set; }
        public string CostCenter { get; set; }
        public string CostOrg { get; set; }
        public string ProjectCode { get; set; }
        /// <summary>
        /// Chooses between invoice rows and invoice-cost rows, and between the RENTALFORECAST and
        /// RENTALFORECASTDETAIL layout keys.
        /// </summary>
        public bool IsDetailReport { get; set; }
        /// <summary>
        /// The constructor sets this to true, so GenerateReport takes the object path unless a
        /// caller sets it to false before loading data.
        /// </summary>
        public bool UseObjects { get; set; }

        /// <summary>
        /// Writes the time elapsed since starttime into the status item. TotalMinutes is floored,
        /// so hours are folded into minutes: 1 h 3 min 5 s gives 63 minutes and 5 seconds.
        /// </summary>
        private void SetTimeSpent()
        {
            endtime = DateTime.Now;
            int hours = (endtime - starttime).Hours;
            int minutes = (int)Math.Floor((endtime - starttime).TotalMinutes);
            int sekunder = (endtime - starttime).Seconds;

            var tidsbrukt = minutes + " minutter, " + sekunder + " sekunder";
            this.tidsforbruk.Caption = tidsbrukt;
        }

        /// <summary>
        /// Raised on grid double click with an event type "Get", object type "LEALEASE" and the
        /// lease id as parameter; nothing is raised when no handler is attached.
        /// </summary>
        public event EventHandler rentalforecastevent;

        /// <summary>
        /// Part of the bruker_xml layouttype key ("GRIDVIEW_" + reportname), so overview and detail
        /// reports keep separate saved layouts.
        /// </summary>
        private string reportname = "";
        /// <summary>
        /// Set when the form object is created, so the elapsed time shown covers construction, data
        /// loading and everything up to SetTimeSpent.
        /// </summary>
        private DateTime starttime = DateTime.Now;
        private DateTime endtime = DateTime.Now;

        /// <summary>
        /// InitializeComponent must run before the grid events are wired, because it creates
        /// gridControl1 and assigns gridView1 as its main view.
        /// </summary>
        public RentalForeCastReport()
        {
            UseObjects = true;
            InitializeComponent();
            // Overrides the designer client size after InitializeComponent has run.
            this.Size = new System.Drawing.Size(1500, 1200);
            gridControl1.Load += grid_Load;
            gridControl1.ViewRegistered += grid_ViewRegistered;
            gridControl1.DoubleClick += grid_DoubleClick;
            (gridControl1.MainView as DevExpress.XtraGrid.Views.Grid.GridView).MasterRowExpanded += new CustomMasterRowEventHandler(grid_MasterRowExpanded);
            this.FormClosing += RentalForeCastReport_FormClosing;
            reportname = "RENTALFORECAST";
            this.Text = "Prognoserapport";
            this.Icon = cFDVImageRes.GetJTIcon("ISY_Eiendom");
        }

        /// <summary>
        /// Applies the customer-specific column adjustments to the detail view that was just
        /// expanded, located by the master row handle and relation index.
        /// </summary>
        void grid_MasterRowExpanded(object sender, CustomMasterRowEventArgs e)
        {
            FDVLib.CustomerAdjusments.AdjustReportAccordingToCustomer((gridControl1.MainView as GridView).GetDetailView(e.RowHandle, e.RelationIndex) as GridView);
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, for example it's
        /// becomes it''s; null is returned unchanged, and string concatenation then adds nothing
        /// for it.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns invoice rows for one lease in the current calendar year. The year column is used
        /// when it is set; otherwise the year of date_due is used. Passing false asks the fetch for
        /// invoice rows, not cost rows.
        /// </summary>
        public List<InvoiceRow> GetInvoiceOverview(int lealeaseId)
        {
            string filterSql = string.Format("where lealease_id = " + lealeaseId.ToString() + " and ((year is not null and year = " + DateTime.Now.Year.ToString() + ") or (year is null and " + FDVLib.isyDBC.isyYearToInt("date_due") + " = " + DateTime.Now.Year.ToString() + "))");
            List<InvoiceRow> invoiceRows = new List<InvoiceRow>();
            List<InvoiceCostRow> invoiceCostRows = new List<InvoiceCostRow>();
            InvoiceRow.FetchLeaseInvoicesForReportFromDatabase(filterSql, false, invoiceRows, invoiceCostRows);
            return invoiceRows;
        }

        /// <summary>
        /// Same lease and current-year filter as the overview, but passes true and returns the cost
        /// rows. It also makes the update-forecast button visible.
        /// </summary>
        public List<InvoiceCostRow> GetInvoiceDetail(int lealeaseId)
        {
            this.updateforecast.Visibility = BarItemVisibility.Always;
            string filterSql = string.Format("where lealease_id = " + lealeaseId.ToString() + " and ((year is not null and year = " + DateTime.Now.Year.ToString() + ") or (year is null and " + FDVLib.isyDBC.isyYearToInt("date_due") + " = " + DateTime.Now.Year.ToString() + "))");

            List<InvoiceRow> invoiceRows = new List<InvoiceRow>();
            List<InvoiceCostRow> invoiceCostRows = new List<InvoiceCostRow>();
            InvoiceRow.FetchLeaseInvoicesForReportFromDatabase(filterSql, true, invoiceRows, invoiceCostRows);
            return invoiceCostRows;
        }

        /// <summary>
        /// The SQL from SetWhere narrows rows only by year, so the month bounds are applied here on
        /// year*100+period. For example, 2023/11 to 2024/02 gives 202311..202402: period 1 of 2024
        /// (202401) is kept, while period 10 of 2023 (202310) is dropped.
        /// </summary>
        public List<InvoiceRow> GetInvoiceOverview()
        {
            this.updateforecast.Visibility = BarItemVisibility.Always;
            string filterSql = "";
            SetWhere(out filterSql);
            List<InvoiceRow> invoiceRows = new List<InvoiceRow>();
            List<InvoiceCostRow> invoiceCostRows = new List<InvoiceCostRow>();
            InvoiceRow.FetchLeaseInvoicesForReportFromDatabase(filterSql, false, invoiceRows, invoiceCostRows);

            return invoiceRows
                .Where(inv => inv.InvoicingYear * 100 + inv.InvoicingPeriod >= FromYear * 100 + FromMonth && inv.InvoicingYear * 100 + inv.InvoicingPeriod <= ToYear * 100 + ToMonth)
                .ToList();
        }

        /// <summary>
        /// Cost-row counterpart of the filtered overview, with the same year-then-month narrowing
        /// on year*100+period.
        /// </summary>
        public List<InvoiceCostRow> GetInvoiceDetails()
        {
            this.updateforecast.Visibility = BarItemVisibility.Always;
            string filterSql = "";
            SetWhere(out filterSql);
            List<InvoiceRow> invoiceRows = new List<InvoiceRow>();
            List<InvoiceCostRow> invoiceCostRows = new List<InvoiceCostRow>();
            InvoiceRow.FetchLeaseInvoicesForReportFromDatabase(filterSql, true, invoiceRows, invoiceCostRows);

            return invoiceCostRows
                .Where(inv => inv.InvoicingYear * 100 + inv.InvoicingPeriod >= FromYear * 100 + FromMonth && inv.InvoicingYear * 100 + inv.InvoicingPeriod <= ToYear * 100 + ToMonth)
                .ToList();
        }

        /// <summary>
        /// Builds a master-detail DataSet from three table pairs (lealog/lealogdet,
        /// leaout/leaoutdet, leaout_prog/leaoutdet_prog). Each pair is queried with the same where
        /// clause, and its rows go into the same two tables. Only the year range from SetWhere
        /// limits rows here; the month bounds are not applied.
        /// </summary>
        public DataSet GetInvoiceDetailsDatabase()
        {
            this.updateforecast.Visibility = BarItemVisibility.Always;
            string filterSql = "";
            SetWhere(out filterSql);
            DataSet ds = new DataSet();
            DataTable dtmaster, dtdetail;
            // The master and detail tables take their schema from lealog and lealogdet, so the
            // leaout tables must supply matching columns.
            dtmaster = FDVLib.HelpClasses.CreateDataTable("lealog");
            dtdetail = FDVLib.HelpClasses.CreateDataTable("lealogdet");

            string sftablename = "lealog";
            string sftablenamedetail = "lealogdet";
            FetchDataForOneTable(filterSql, ref dtmaster, ref dtdetail, sftablename, sftablenamedetail);
            sftablename = "leaout";
            sftablenamedetail = "leaoutdet";
            FetchDataForOneTable(filterSql, ref dtmaster, ref dtdetail, sftablename, sftablenamedetail);
            sftablename = "leaout_prog";
            sftablenamedetail = "leaoutdet_prog";
            FetchDataForOneTable(filterSql, ref dtmaster, ref dtdetail, sftablename, sftablenamedetail);

            ds.Tables.Add(dtmaster);
            ds.Tables.Add(dtdetail);
            // Links master to detail on leaout_id, which lets the grid show detail rows under each
            // master row.
            DataRelation relation = new DataRelation("lealog_lealogdet", dtmaster.Columns["leaout_id"], dtdetail.Columns["leaout_id"]);
            ds.Relations.Add(relation);
            return ds;
        }

        /// <summary>
        /// Replaces the #leaout# placeholder with the master table name and selects its rows.
        /// Tables other than lealog get null batch_id, batch_ident and date_run columns. Every
        /// table gets a customer name looked up from ecorep.
        /// </summary>
        private static void FetchDataForOneTable(string where, ref DataTable dtmaster, ref DataTable dtdetail, string table, string dettable)
        {
            string extracolummns = ", null as batch_id, null as batch_ident, null as date_run ";

            string extracolummnsfromout = ", (select name from ecorep where ecorep_id = " + table + ".ecorep_id) customername ";
            where = where.Replace("#leaout#", table);

            string masterselect = "select " + table + ".* " + ((table == "lealog") ? "" : extracolummns) + extracolummnsfromout + " from " + table + " " + where;
            // Substring(5) strips the leading "where" that SetWhere always writes, so "where
            // ((year ..." becomes " ((year ...". The same conditions can then follow "and" inside
            // the exists subquery, which keeps only detail rows whose master row matches.
            string detailselect = "select " + dettable + ".* from " + dettable + " where exists (select 1 from " + table + " where " + table + ".leaout_id = " + dettable + ".leaout_id and " + where.Substring(5) + ")";
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtmaster, masterselect);
            string err = HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtdetail, detailselect);
            // Only the detail fetch result is checked; any return value other than "OK" is shown
            // to the user as a message.
            if (err != "OK")
                MessageBox.Show(err);
        }

        /// <summary>
        /// Builds the where clause in three nested layers. The start is a year range on year, or on
        /// the year of date_due when year is null. Lease-level filters go in an exists on lealease.
        /// Line-level filters go in a union of exists queries over leasepro, leaseadd and leasesub.
        /// Cost center and service filters are wrapped in an exists on leaaddtype inside each of
        /// those.
        /// </summary>
        private void SetWhere(out string where)
        {
            where = "";
            string wherelease = "";
            string wherepros = "";
            string whereadel = "";

            where = "where ((year is not null and  year >= " + this.FromYear.ToString() + ") or (year is null and " + FDVLib.isyDBC.isyYearToInt("date_due") + " >= " + this.FromYear.ToString() + ")) and ((year is not null and  year <= " + this.ToYear.ToString() + ") or (year is null and " + FDVLib.isyDBC.isyYearToInt("date_due") + " <= " + this.ToYear.ToString() + "))";

            if (!string.IsNullOrEmpty(this.BillingType)) wherelease += " and lealease.leainv_type = '" + EscapeSql(this.BillingType) + "'";
            if (!string.IsNullOrEmpty(this.ContractType)) wherelease += " and lealease.lea_type = '" + EscapeSql(this.ContractType) + "'";
            if (!string.IsNullOrEmpty(this.CaseWorker)) wherelease += " and lealease.contr_fsuser_code = '" + EscapeSql(this.CaseWorker) + "'";
            // These two filters belong to leaaddtype, so they are collected separately and
            // attached to each line table through leaadd_id.
            if (!string.IsNullOrEmpty(this.CostCenter)) whereadel += " and leaaddtype.ecocost_code = '" + EscapeSql(this.CostCenter) + "'";
            if (!string.IsNullOrEmpty(this.CostService)) whereadel += " and leaaddtype.ecoserv_code = '" + EscapeSql(this.CostService) + "'";
            // tabellprefiks is a placeholder that is replaced by each line table name in the union
            // below.
            if (!string.IsNullOrEmpty(this.CostCategory)) wherepros += " and tabellprefiks.leaadd_id = '" + EscapeSql(this.CostCategory) + "'";
            if (!string.IsNullOrEmpty(this.CostArticle)) wherepros += " and tabellprefiks.article = '" + EscapeSql(this.CostArticle) + "'";
            if (!string.IsNullOrEmpty(this.CostAccount)) wherepros += " and tabellprefiks.credit_ecoact_code = '" + EscapeSql(this.CostAccount) + "'";
            if (!string.IsNullOrEmpty(this.ProjectCode)) wherepros += " and tabellprefiks.prosj_ref = '" + EscapeSql(this.ProjectCode) + "'";

            // Only added when a cost center or service filter is set. The filter then applies
            // through the same leaadd_id on every line table.
            if (!string.IsNullOrEmpty(whereadel)) wherepros += " and exists (select 1 from leaaddtype where leaaddtype.leaadd_id = tabellprefiks.leaadd_id " + whereadel + ")";

            // A lease passes when at least one of its leasepro, leaseadd or leasesub rows meets
            // all of the line conditions.
            if (wherepros.Length > 0) wherelease += " and exists ( select 1 from leasepro where leasepro.lealease_id = lealease.lealease_id " + wherepros.Replace("tabellprefiks", "leasepro")
                + " union select 1 from leaseadd where leaseadd.lealease_id = lealease.lealease_id " + wherepros.Replace("tabellprefiks", "leaseadd")
                + " union select 1 from leasesub where leasesub.lealease_id = lealease.lealease_id " + wherepros.Replace("tabellprefiks", "leasesub")
                + ")";

            // #leaout# is left as a placeholder and replaced by the caller with the master table
            // name. With no lease or line filters, only the year clause remains.
            if (wherelease.Length > 0) where += " and exists (select 1 from lealease where lealease.lealease_id = #leaout#.lealease_id " + wherelease + ")";
        }

        /// <summary>
        /// Loads the report, records the elapsed time, and shows the form non-modally;
        /// GetReportData only loads.
        /// </summary>
        public void GetAndShowReportData(ArrayList a_where, ArrayList a_sort)
        {
            GenerateReport(a_where, a_sort);

            SetTimeSpent();
            Show();
        }

        public void GetReportData(ArrayList a_where, ArrayList a_sort)
        {
            GenerateReport(a_where, a_sort);
        }

        /// <summary>
        /// Copies the report parameters into the filter properties and binds the grid. Years
        /// default to the current year, and months default to 1 through 12, so empty parameters
        /// give the whole current year. Convert.ToInt32 throws on non-numeric year or month text.
        /// </summary>
        private void GenerateReport(ArrayList a_where, ArrayList a_sort)
        {
            cReportParams rparams = new cReportParams(a_where, a_sort);


            // The detail report is chosen only when the visdetaljer parameter equals "J".
            this.IsDetailReport = rparams.GetParam("visdetaljer") == "J";
            this.BillingType = rparams.BillingType;
            this.CaseWorker = rparams.CaseWorker;
            this.FromYear = DateTime.Now.Year;
            this.ToYear = DateTime.Now.Year;

            if (!string.IsNullOrEmpty(rparams.AarFra)) this.FromYear = Convert.ToInt32(rparams.AarFra);
            if (!string.IsNullOrEmpty(rparams.AarTil)) this.ToYear = Convert.ToInt32(rparams.AarTil);

            if (!string.IsNullOrEmpty(rparams.MndFra)) { this.FromMonth = Convert.ToInt32(rparams.MndFra); } else { this.FromMonth = 1; }
            if (!string.IsNullOrEmpty(rparams.MndTil)) { this.ToMonth = Convert.ToInt32(rparams.MndTil); } else { this.ToMonth = 12; }

            this.ContractType = rparams.ContractType;
            this.CostCategory = rparams.CostCategory;
            this.CostArticle = rparams.CostArticle;
            this.CostAccount = rparams.CostAccount;
            this.CostCenter = rparams.CostCenter;
            this.CostOrg = rparams.CostOrg;
            this.CostService = rparams.CostService;
            this.ProjectCode = rparams.ProjectCode;


            if (UseObjects)
                SetDataSourceWithObjects();
            else
                SetDataSourceWithDirectDatabaseAccess();
        }

        /// <summary>
        /// Detail binds the three-table DataSet with lealog as the master member. The overview
        /// still uses invoice objects.
        /// </summary>
        private void SetDataSourceWithDirectDatabaseAccess()
        {
            if (IsDetailReport)
            {
                reportname = "RENTALFORECASTDETAIL";
                this.gridControl1.DataSource = GetInvoiceDetailsDatabase();
                // Must match the master table name that was added to the DataSet, otherwise the
                // grid has no member to show.
                gridControl1.DataMember = "lealog";
            }
            else
            {
                this.gridControl1.DataSource = GetInvoiceOverview()
                                                                    .OrderBy(invrow => invrow.ContractNumber)
                                                                    .ThenBy(invrow => invrow.InvoicingPeriod);
            }
        }

        /// <summary>
        /// Both branches sort by contract number, then by invoicing period. Period ignores year, so
        /// in a span of years a contract's period 1 rows from different years sit together.
        /// </summary>
        private void SetDataSourceWithObjects()
        {
            if (IsDetailReport)
            {
                reportname = "RENTALFORECASTDETAIL";
                this.gridControl1.DataSource = GetInvoiceDetails()
                                                                    .OrderBy(invrow => invrow.ContractNumber)
                                                                    .ThenBy(invrow => invrow.InvoicingPeriod);
            }
            else
            {
                this.gridControl1.DataSource = GetInvoiceOverview()
                                                                    .OrderBy(invrow => invrow.ContractNumber)
                                                                    .ThenBy(invrow => invrow.InvoicingPeriod);
            }
        }

        /// <summary>
        /// Opens the form modally for one lease and the current year with invoice overview rows.
        /// The stored lease id later lets the update-forecast button rebuild the grid.
        /// </summary>
        public void GetAndShowReportData(int lealeaseID, bool usetestdata)
        {
            this.LealeaseId = lealeaseID;

            this.IsDetailReport = false;
            if (IsDetailReport)
            {
                this.gridControl1.DataSource = GetInvoiceDetail(lealeaseID)
                                                                    .OrderBy(invrow => invrow.ContractNumber)
                                                                    .ThenBy(invrow => invrow.InvoicingPeriod);
            }
            else
            {
                this.gridControl1.DataSource = GetInvoiceOverview(lealeaseID)
                                                                    .OrderBy(invrow => invrow.ContractNumber)
                                                                    .ThenBy(invrow => invrow.InvoicingPeriod);
            }

            this.ShowDialog();
        }

        /// <summary>
        /// Configures the main view when the grid loads: read-only, multi-select, footers, group
        /// panel and row focus. Two row colour rules are then added before the saved layout is
        /// restored.
        /// </summary>
        void grid_Load(object sender, EventArgs e)
        {
            if (gridControl1.MainView != null)
            {
                FDVLib.CustomerAdjusments.AdjustReportAccordingToCustomer(gridControl1.MainView as DevExpress.XtraGrid.Views.Grid.GridView);
                ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).OptionsDetail.AllowExpandEmptyDetails = true;
                ((DevExpress.XtraGrid.Views.Base.ColumnView)gridControl1.MainView).OptionsSelection.MultiSelect = true;
                ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).OptionsView.ColumnAutoWidth = false;
                ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).OptionsView.ShowGroupPanel = true;
                ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).OptionsView.EnableAppearanceOddRow = true;
                ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).OptionsSelection.EnableAppearanceFocusedCell = false;
                ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).FocusRectStyle = DrawFocusRectStyle.RowFocus;
                ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).OptionsBehavior.Editable = false;
                ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).OptionsView.ShowFooter = true;
                ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).OptionsMenu.ShowGroupSummaryEditorItem = true;
                ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).OptionsMenu.ShowConditionalFormattingItem = true;
                ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;

                // Rows with IsInInvoiceLog true get a light green background over the whole row,
                // because ApplyToRow is set.
                GridFormatRule rule1 = new GridFormatRule();
                FormatConditionRuleExpression exp1 = new FormatConditionRuleExpression();
                rule1.Column = ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).Columns[0];
                rule1.ApplyToRow = true;
                exp1.Appearance.BackColor = Color.LightGreen;
                exp1.Expression = "[IsInInvoiceLog] == True";
                rule1.Rule = exp1;
                ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).FormatRules.Add(rule1);

                // Rows with IsInInvoiceSuggestions true get a yellow background over the whole
                // row.
                GridFormatRule rule2 = new GridFormatRule();
                FormatConditionRuleExpression exp2 = new FormatConditionRuleExpression();
                rule2.Column = ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).Columns[0];
                rule2.ApplyToRow = true;
                exp2.Appearance.BackColor = Color.Yellow;
                exp2.Expression = "[IsInInvoiceSuggestions] == True";
                rule2.Rule = exp2;
                ((DevExpress.XtraGrid.Views.Grid.GridView)gridControl1.MainView).FormatRules.Add(rule2);

                // Runs after the settings above, so a stored layout is applied over these
                // defaults.
                this.RestoreGridLayout();
            }
        }


        /// <summary>
        /// Changes column captions only when the customer id equals the given value, and only for
        /// columns that exist in the view.
        /// </summary>
        private void AdjustReportAccordingToCustomer(GridView view)
        {
            if (FDVLib.cStartData.CustomerID == "5337")
            {
                if (view.Columns["CostAccount"] != null) view.Columns["CostAccount"].Caption = "Art";
                if (view.Columns["CostService"] != null) view.Columns["CostService"].Caption = "Kostra";
                if (view.Columns["CostCenter"] != null) view.Columns["CostCenter"].Caption = "Anlegg";
                if (view.Columns["CostOrg"] != null) view.Columns["CostOrg"].Caption = "Kostnadssted";
                if (view.Columns["CostCategory"] != null) view.Columns["CostCategory"].Caption = "Kategorikode";
                if (view.Columns["CostCategoryDescription"] != null) view.Columns["CostCategoryDescription"].Caption = "Kategori";
            }
        }

        /// <summary>
        /// In overview mode, every newly registered view, such as an expanded detail view, has
        /// these columns hidden when they are present. In detail mode nothing is hidden.
        /// </summary>
        void grid_ViewRegistered(object sender, ViewOperationEventArgs e)
        {
            if (!IsDetailReport)
            {
                if (e.View != null)
                {
                    if (((GridView)e.View).Columns["IsForeCast"] != null) ((GridView)e.View).Columns["IsForeCast"].Visible = false;
                    if (((GridView)e.View).Columns["InvoiceMonthText"] != null) ((GridView)e.View).Columns["InvoiceMonthText"].Visible = false;
                    if (((GridView)e.View).Columns["InvoicingYear"] != null) ((GridView)e.View).Columns["InvoicingYear"].Visible = false;
                    if (((GridView)e.View).Columns["IsCreditInvoice"] != null) ((GridView)e.View).Columns["IsCreditInvoice"].Visible = false;
                    if (((GridView)e.View).Columns["IsInInvoiceLog"] != null) ((GridView)e.View).Columns["IsInInvoiceLog"].Visible = false;
                    if (((GridView)e.View).Columns["CustomerName"] != null) ((GridView)e.View).Columns["CustomerName"].Visible = false;
                    if (((GridView)e.View).Columns["ContractNumber"] != null) ((GridView)e.View).Columns["ContractNumber"].Visible = false;
                    if (((GridView)e.View).Columns["Name"] != null) ((GridView)e.View).Columns["Name"].Visible = false;
                }
            }
        }

        /// <summary>
        /// Reads the lease id from the focused row and passes it through rentalforecastevent.
        /// DataRowView rows come from the DataSet path and expose lealease_id. Object rows expose
        /// ContractID, and their type follows IsDetailReport.
        /// </summary>
        void grid_DoubleClick(object sender, EventArgs e)
        {
            if (rentalforecastevent != null)
            {
                if (gridControl1.MainView != null)
                {
                    var row = (gridControl1.MainView as DevExpress.XtraGrid.Views.Grid.GridView).GetRow((gridControl1.MainView as DevExpress.XtraGrid.Views.Grid.GridView).FocusedRowHandle);
                    if (row != null)
                    {
                        // Stays "0" only if the focused row yields no id, which the branches below
                        // always replace.
                        string pk = "0";
                        if (row is DataRowView)
                            pk = ((DataRowView)row)["lealease_id"].ToString();
                        else if (IsDetailReport)
                            pk = (row as InvoiceCostRow).ContractID.ToString();
                        else
                            pk = (row as InvoiceRow).ContractID.ToString();

                        cJTEventArgs args = new cJTEventArgs();
                        args.EventType = "Get";
                        args.EventObjectType = "LEALEASE";
                        args.EventParameter = pk;

                        rentalforecastevent(this, args);
                    }
                }
            }
        }

        /// <summary>
        /// Exports the grid to Excel in the format named by cStartData.ExcelExtension. When that
        /// setting is neither XLS nor XLSX, the dialog gets no filter and nothing is written after
        /// OK.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            SaveFileDialog fdlg = new SaveFileDialog();

            if (FDVLib.cStartData.ExcelExtension == "XLS")
            {
                fdlg.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
            }
            else if (FDVLib.cStartData.ExcelExtension == "XLSX")
            {
                fdlg.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
            }
            fdlg.FilterIndex = 1;
            fdlg.RestoreDirectory = true;
            if (fdlg.ShowDialog() == DialogResult.OK)
            {
                string fname = fdlg.FileName;
                if (FDVLib.cStartData.ExcelExtension == "XLS")
                {
                    gridControl1.ExportToXls(fname);
                }
                else if (cStartData.ExcelExtension == "XLSX")
                {
                    gridControl1.ExportToXlsx(fname);
                }

            }
            fdlg.Dispose();
            fdlg = null;
        }



        /// <summary>
        /// Adds group summaries stored in bruker_xml.grpsum as "{Type;Field}" entries, the format
        /// SaveGridLayout writes, and skips any already on the view. Existing summaries are keyed
        /// as "Type;Field". A count without a field is keyed "Count;All", so the same summary is
        /// not added twice.
        /// </summary>
        private void AddSavedSummaries(GridView gw, int id)
        {
            string gwsummaries = FDVLib.HelpClasses.GetDBText("select grpsum from bruker_xml where document = " + id).ToString();
            if (gwsummaries.Length > 0)
            {
                bool isAllFound = false;
                List<string> existingsumm = new List<string>();
                foreach (GridSummaryItem summary in gw.GroupSummary)
                {
                    if (summary.SummaryType == SummaryItemType.Count)
                    {
                        if (summary.FieldName == null || summary.FieldName.Length == 0)
                        {
                            existingsumm.Add("Count;All");
                            continue;
                        }
                    }
                    if (summary.FieldName != null && summary.FieldName.Length > 0)
                    {
                        if (summary.SummaryType == SummaryItemType.Average)
                        {
                            existingsumm.Add("Average;" + summary.FieldName);
                        }
                        else if (summary.SummaryType == SummaryItemType.Count)
                        {
                            existingsumm.Add("Count;" + summary.FieldName);
                        }
                        else if (summary.SummaryType == SummaryItemType.Max)
                        {
                            existingsumm.Add("Max;" + summary.FieldName);
                        }
                        else if (summary.SummaryType == SummaryItemType.Min)
                        {
                            existingsumm.Add("Min;" + summary.FieldName);
                        }
                        else if (summary.SummaryType == SummaryItemType.Sum)
                        {
                            existingsumm.Add("Sum;" + summary.FieldName);
                        }
                    }
                }
                // Takes one entry at a time up to the first "}". For "{Sum;Amount}{Count;}", the
                // first pass reads "Sum;Amount" and leaves "{Count;}". The second pass reads
                // "Count;", which is keyed as "Count;All". The loop ends when no "}" remains.
                while (!isAllFound)
                {
                    int saveindex = gwsummaries.IndexOf("}");
                    if (saveindex > 0)
                    {
                        // Substring starts at 1 to skip the opening "{" and stops before "}".
                        string summ = gwsummaries.Substring(1, saveindex - 1);
                        string summtype = summ.Substring(0, summ.IndexOf(";"));
                        string summfield = summ.Substring(summ.IndexOf(";") + 1);
                        string keysumm = summtype + ";" + summfield;
                        if (summtype == "Count")
                        {
                            if (summfield == null || summfield.Length == 0)
                            {
                                keysumm = "Count;All";
                            }
                        }
                        // A type name outside the five handled here leaves the new item's default
                        // summary type.
                        if (!existingsumm.Contains(keysumm))
                        {
                            GridGroupSummaryItem alersum = new GridGroupSummaryItem();
                            alersum.FieldName = summfield;
                            existingsumm.Add(keysumm);
                            if (summtype == "Max")
                            {
                                alersum.SummaryType = SummaryItemType.Max;
                            }
                            else if (summtype == "Min")
                            {
                                alersum.SummaryType = SummaryItemType.Min;
                            }
                            else if (summtype == "Average")
                            {
                                alersum.SummaryType = SummaryItemType.Average;
                            }
                            else if (summtype == "Count")
                            {
                                alersum.SummaryType = SummaryItemType.Count;
                            }
                            else if (summtype == "Sum")
                            {
                                alersum.SummaryType = SummaryItemType.Sum;
                            }

                            // A summary with a field is shown under that field's column in the
                            // group footer; a fieldless count has no column.
                            if (summfield.Length > 0)
                            {
                                alersum.ShowInGroupColumnFooter = gw.Columns[summfield];
                            }
                            gw.GroupSummary.Add(alersum);
                        }
                        // Keeps the text after "}" only when at least two characters remain, the
                        // shortest that could still hold a "{" and "}". Otherwise parsing stops.
                        if (gwsummaries.Length > saveindex + 2)
                        {
                            gwsummaries = gwsummaries.Substring(saveindex + 1);
                        }
                        else
                        {
                            gwsummaries = "";
                        }
                    }
                    else
                    {
                        isAllFound = true;
                    }
                }
                gw.OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
            }
        }

        /// <summary>
        /// Restores a saved layout only when the SaveReportGridViewLayoutAuto parameter is set. The
        /// document is looked up by user and by the GRIDVIEW_ key for the current report name. Id 0
        /// means nothing is saved.
        /// </summary>
        private void RestoreGridLayout()
        {
            if (cStartData.GetJTParameterBool("SaveReportGridViewLayoutAuto"))
            {
                GridView gw = null;
                if (gridControl1 != null)
                {
                    gw = gridControl1.MainView as GridView;
                }
                if (gw != null)
                {
                    int id = 0;
                    id = FDVLib.HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_" + reportname + "' and brukerid = '" + EscapeSql(cStartData.JTUser) + "'");
                    if (id != 0)
                    {
                        MemoryStream ms = new MemoryStream();
                        cDBDoc.GetTextFromDB(ActiveDatabase.DatabaseHandler, ref ms, id, "BRUKER_XML");
                        if (ms.Length > 0)
                        {
                            // The stream is rewound because the read from the database leaves its
                            // position at the end.
                            ms.Position = 0;
                            gw.RestoreLayoutFromStream(ms);
                            // Summaries are added after the layout restore, so they are applied on
                            // top of the restored view.
                            AddSavedSummaries(gw, id);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Saves the layout every time the form closes; unlike restoring, this does not check the
        /// SaveReportGridViewLayoutAuto parameter.
        /// </summary>
        void RentalForeCastReport_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.SaveGridLayout();
        }

        /// <summary>
        /// Serializes the full layout and the group summaries. If the user has no row for this
        /// report, a new document is inserted, then tagged with its layouttype, summaries and user.
        /// An existing row gets its blob and summaries replaced.
        /// </summary>
        private void SaveGridLayout()
        {
            GridView gw = null;
            if (gridControl1 != null)
            {
                gw = gridControl1.MainView as GridView;
            }
            if (gw != null)
            {
                MemoryStream ms = new MemoryStream();
                int id = 0;
                gw.SaveLayoutToStream(ms, OptionsLayoutBase.FullLayout);
                if (ms.Length > 0)
                {
                    string grpsumm = "";
                    if (gw.GroupSummary.Count > 0)
                    {
                        foreach (GridSummaryItem summ in gw.GroupSummary)
                        {
                            // Writes one "{Type;Field}" entry per summary; a summary with no field
                            // becomes "{Count;}", which AddSavedSummaries reads back as
                            // "Count;All".
                            grpsumm = grpsumm + "{" + summ.SummaryType.ToString() + ";" + summ.FieldName + "}";
                        }
                    }
                    id = FDVLib.HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_" + reportname + "' and brukerid = '" + EscapeSql(cStartData.JTUser) + "'");
                    if (id == 0)
                    {
                        // InsertUserXML returns the new document id through ref; id stays 0 on
                        // failure, and the update is then skipped.
                        FDVLib.cDBDoc.InsertUserXML(ActiveDatabase.DatabaseHandler, ref id, ms, "xml", "");
                        if (id != 0)
                        {
                            string upd = "update bruker_xml set layouttype = 'GRIDVIEW_" + reportname + "', grpsum = '" + EscapeSql(grpsumm) + "', brukerid = '" + EscapeSql(cStartData.JTUser) + "' where document = " + id;
                            FDVLib.HelpClasses.RunUpdateCommand(upd);
                        }
                    }
                    else
                    {
                        FDVLib.cDBDoc.UpdateBlobText(ActiveDatabase.DatabaseHandler, ref ms, id, "BRUKER_XML", "DOCUMENT", null);
                        string upd = "update bruker_xml set grpsum = '" + EscapeSql(grpsumm) + "' where document = " + id;
                        FDVLib.HelpClasses.RunUpdateCommand(upd);
                    }


                }
            }
        }

        /// <summary>
        /// Builds a print document from the grid and opens a non-modal print preview.
        /// </summary>
        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            PrintingSystem ps = new PrintingSystem();
            PrintableComponentLink link = new PrintableComponentLink(ps);
            link.Component = gridControl1;
            link.CreateDocument();
            ps.PreviewFormEx.Show();
        }

        
        /// <summary>
        /// Only acts for a form opened on one lease. It runs the contract invoicing update for that
        /// lease, then rebinds the current-year overview, sorted the same way as the other paths.
        /// </summary>
        private void updateforecast_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (LealeaseId == 0)
                return;
            RaldaFen.Fakturering.UpdateOneContract(LealeaseId, null, false, true);
            this.gridControl1.DataSource = GetInvoiceOverview(LealeaseId)
                                                    .OrderBy(invrow => invrow.ContractNumber)
                                                    .ThenBy(invrow => invrow.InvoicingPeriod);
        }

        
        
        /// <summary>
        /// Disposes the designer container and the components registered in it, such as the bar
        /// manager, when disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grid with gridView1 as its main view, plus a bar manager. The top bar holds
        /// the export, print, elapsed-time and update-forecast items, and bar3 is the status bar.
        /// Glyph images come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RentalForeCastReport));
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.tidsforbruk = new DevExpress.XtraBars.BarStaticItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barToolbarsListItem1 = new DevExpress.XtraBars.BarToolbarsListItem();
            this.updateforecast = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 40);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.Size = new System.Drawing.Size(1141, 410);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = "gridView1";
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar2,
            this.bar3});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barToolbarsListItem1,
            this.barButtonItem1,
            this.tidsforbruk,
            this.barButtonItem2,
            this.updateforecast});
            this.barManager1.MainMenu = this.bar2;
            this.barManager1.MaxItemId = 5;
            this.barManager1.StatusBar = this.bar3;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.tidsforbruk),
            new DevExpress.XtraBars.LinkPersistInfo(this.updateforecast)});
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "Eksporter til excel";
            this.barButtonItem1.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItem1.Glyph")));
            this.barButtonItem1.Id = 1;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem2
            // 
            this.barButtonItem2.Caption = "barButtonItem2";
            this.barButtonItem2.Glyph = ((System.Drawing.Image)(resources.GetObject("barButtonItem2.Glyph")));
            this.barButtonItem2.Id = 3;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // tidsforbruk
            // 
            this.tidsforbruk.Caption = "0 timer, 0 minutter, 0 sekunder";
            this.tidsforbruk.Id = 2;
            this.tidsforbruk.Name = "tidsforbruk";
            this.tidsforbruk.TextAlignment = System.Drawing.StringAlignment.Near;
            // 
            // bar3
            // 
            this.bar3.BarName = "Status bar";
            this.bar3.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar3.DockCol = 0;
            this.bar3.DockRow = 0;
            this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Bottom;
            this.bar3.OptionsBar.AllowQuickCustomization = false;
            this.bar3.OptionsBar.DrawDragBorder = false;
            this.bar3.OptionsBar.UseWholeRow = true;
            this.bar3.Text = "Status bar";
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Size = new System.Drawing.Size(1141, 40);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 450);
            this.barDockControlBottom.Size = new System.Drawing.Size(1141, 23);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 40);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 410);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(1141, 40);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 410);
            // 
            // barToolbarsListItem1
            // 
            this.barToolbarsListItem1.Caption = "barToolbarsListItem1";
            this.barToolbarsListItem1.Id = 0;
            this.barToolbarsListItem1.Name = "barToolbarsListItem1";
            // 
            // updateforecast
            // 
            this.updateforecast.Caption = "Oppdater prognose";
            this.updateforecast.Glyph = ((System.Drawing.Image)(resources.GetObject("updateforecast.Glyph")));
            this.updateforecast.Id = 4;
            this.updateforecast.Name = "updateforecast";
            this.updateforecast.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.updateforecast_ItemClick);
            // 
            // RentalForeCastReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1141, 473);
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "RentalForeCastReport";
            this.Text = "RentalForeCastReport";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
