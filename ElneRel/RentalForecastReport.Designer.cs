namespace ElneRel
{
    using FDVLib;
    using WelriLix;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Drawing;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using DevExpress.XtraReports.UI;
    using ZenriVel;
    using ZenriVel.Model.Reports;
    using ZenriVel.Model;
    using ZenriVel.Reports.View;
    using FDVSQL;
    using DevExpress.Data;
    using DevExpress.XtraBars;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraPrinting;
    using DevExpress.Utils;

    public partial class RentalForecastReport : DevExpress.XtraEditors.XtraForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraBars.Bar bar3;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarButtonItem exportToExcel;
        private DevExpress.XtraBars.BarToolbarsListItem barToolbarsListItem1;
        private DevExpress.XtraBars.BarButtonItem printReport;
        private DevExpress.XtraBars.BarButtonItem updateForecast;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarButtonItem resetGridLayout;

        ReportLocalization localizationInfo;
        ReportLocalization localizationInfoDetail;
        int LealeaseId;

        public event EventHandler RentalForecastEvent;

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


        public bool IsDetailReport { get; set; }
        public bool UseObjects { get; set; }
        public bool ShowInvoicesInLog { get; set; }
        public bool ShowInvoicesInOut { get; set; }
        public bool ShowInvoicesInProg { get; set; }

        private string reportName;

        public string ReportName 
        {
            get 
            { 
                return reportName; 
            }
            set
            {
                reportName = value;
                this.Text = cJTApplicationText.GetUserMessage(reportName);
            }
        }


        public RentalForecastReport()
        {
            UseObjects = true;
            ShowInvoicesInLog = true;
            ShowInvoicesInOut = true;
            ShowInvoicesInProg = true;

            InitializeComponent();

            ReportName = "RENTALFORECAST";
            this.Icon = cFDVImageRes.GetJTIcon("ISY_Eiendom");

            this.FormClosing += new FormClosingEventHandler(RentalForeCastReport_FormClosing);
            
            this.Size = new Size(1500, 1200);

            this.exportToExcel.Caption = FDVLib.cJTApplicationText.GetUserMessage("ExportToExcel");
            this.printReport.Caption = FDVLib.cJTApplicationText.GetUserMessage("PrintReport");
            this.resetGridLayout.Caption = FDVLib.cJTApplicationText.GetUserMessage("ResetGridLayout");

            this.gridControl.DoubleClick += new System.EventHandler(this.GridControl_DoubleClick);
            this.gridControl.Load += new System.EventHandler(GridControl_Load);
            this.gridControl.ViewRegistered += new DevExpress.XtraGrid.ViewOperationEventHandler(GridControl_ViewRegistered);

            this.gridView.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(GridView_CustomRowCellEdit);
            this.gridView.MasterRowExpanded += new DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventHandler(GridView_MasterRowExpanded);
            this.gridView.MasterRowGetRelationDisplayCaption += new DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventHandler(GridView_MasterRowGetRelationDisplayCaption);

            this.exportToExcel.Glyph = cFDVImageRes.GetJTImage("ExcelDocumentNewLarge");
            this.exportToExcel.LargeGlyph = cFDVImageRes.GetJTImage("ExcelDocumentNewLarge");

            this.Icon = cFDVImageRes.GetJTIcon(FDVLib.cStartData.JTFormIcon);

        }

        public List<InvoiceRow> GetInvoiceOverview(int lealeaseId)
        {
            string where;

            where = string.Format("where lealease_id = " + lealeaseId.ToString() +
                " and ((year is not null and year = " + DateTime.Now.Year.ToString() + ") or (year is null and " + isyDBC.isyYearToInt("date_due")+ " = " + DateTime.Now.Year.ToString() + "))");

            if (cStartData.GetJTParameterBool("ShowPrognosisForContractAllYears"))
            {
                where = string.Format("where lealease_id = " + lealeaseId.ToString() +
                    " and ((year is not null and year >= " + DateTime.Now.Year.ToString() + ") or (year is null and " + isyDBC.isyYearToInt("date_due") + " >= " + DateTime.Now.Year.ToString() + "))");
            }

            List<InvoiceRow> ilist = new List<InvoiceRow>();
            List<InvoiceCostRow> clist = new List<InvoiceCostRow>();
            InvoiceRow.FetchLeaseInvoicesForReportFromDatabase(ShowInvoicesInLog, ShowInvoicesInOut, ShowInvoicesInProg, false, where, "0", false, ilist, clist);

            return ilist;

        }

        public List<InvoiceCostRow> GetInvoiceDetail(int lealeaseId)
        {
            updateForecast.Visibility = BarItemVisibility.Never;

            string where;

            where = string.Format("where lealease_id = " + lealeaseId.ToString() +
                " and ((year is not null and year = " + DateTime.Now.Year.ToString() + ") or (year is null and " + isyDBC.isyYearToInt("date_due") + " = " + DateTime.Now.Year.ToString() + "))");

            List<InvoiceRow> ilist = new List<InvoiceRow>();
            List<InvoiceCostRow> clist = new List<InvoiceCostRow>();
            InvoiceRow.FetchLeaseInvoicesForReportFromDatabase(ShowInvoicesInLog, ShowInvoicesInOut, ShowInvoicesInProg, false, where, "0", true, ilist, clist);

            return clist;

        }

        public List<InvoiceRow> GetInvoiceOverview()
        {
            updateForecast.Visibility = BarItemVisibility.Never;

            string where;
            SetWhere(out where);

            List<InvoiceRow> ilist = new List<InvoiceRow>();
            List<InvoiceCostRow> clist = new List<InvoiceCostRow>();
            InvoiceRow.FetchLeaseInvoicesForReportFromDatabase(ShowInvoicesInLog, ShowInvoicesInOut, ShowInvoicesInProg, false, where, "0", false, ilist, clist);

            return ilist.Where(inv => inv.InvoicingYear * 100 + inv.InvoicingPeriod >= this.FromYear * 100 + this.FromMonth && inv.InvoicingYear * 100 + inv.InvoicingPeriod <= this.ToYear * 100 + this.ToMonth).ToList();
        }

        public List<InvoiceCostRow> GetInvoiceDetails()
        {
            updateForecast.Visibility = BarItemVisibility.Never;

            string where;
            SetWhere(out where);

            List<InvoiceRow> ilist = new List<InvoiceRow>();
            List<InvoiceCostRow> clist = new List<InvoiceCostRow>();
            InvoiceRow.FetchLeaseInvoicesForReportFromDatabase(ShowInvoicesInLog, ShowInvoicesInOut, ShowInvoicesInProg, false, where, "0", true, ilist, clist);

            return clist.Where(inv => inv.InvoicingYear * 100 + inv.InvoicingPeriod >= this.FromYear * 100 + this.FromMonth && inv.InvoicingYear * 100 + inv.InvoicingPeriod <= this.ToYear * 100 + this.ToMonth).ToList(); ;
        }

        public DataSet GetInvoiceDetailsDatabase()
        {
            updateForecast.Visibility = BarItemVisibility.Never;

            string where;
            SetWhere(out where);

            DataSet ds = new DataSet();
            DataTable dtmaster = HelpClasses.CreateDataTable("lealog");
            DataTable dtdetail = HelpClasses.CreateDataTable("lealogdet");

            string table = "lealog";
            string dettable = "lealogdet";
            FetchDataForOneTable(where, ref dtmaster, ref dtdetail, table, dettable);

            table = "leaout";
            dettable = "leaoutdet";
            FetchDataForOneTable(where, ref dtmaster, ref dtdetail, table, dettable);

            table = "leaout_prog";
            dettable = "leaoutdet_prog";
            FetchDataForOneTable(where, ref dtmaster, ref dtdetail, table, dettable);

           

            ds.Tables.Add(dtmaster);
            ds.Tables.Add(dtdetail);
            System.Data.DataRelation relation = new DataRelation("lealog_lealogdet",
                dtmaster.Columns["leaout_id"], dtdetail.Columns["leaout_id"]);

            ds.Relations.Add(relation);

            return ds;
        }

        private void ExportToExcel_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();

            if (cStartData.ExcelExtension == "XLS")
            {
                saveFileDialog1.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
            }
            else if (cStartData.ExcelExtension == "XLSX")
            {
                saveFileDialog1.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
            }
            saveFileDialog1.FilterIndex = 1;
            saveFileDialog1.RestoreDirectory = true;

            if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string filename = saveFileDialog1.FileName;

                if (cStartData.ExcelExtension == "XLS")
                {
                    this.gridControl.ExportToXls(filename);
                }
                else if (cStartData.ExcelExtension == "XLSX")
                {
                    this.gridControl.ExportToXlsx(filename);
                }
            }
            saveFileDialog1.Dispose();
            saveFileDialog1 = null;
        }

        private void GridControl_DoubleClick(object sender, EventArgs e)
        {
            if (RentalForecastEvent != null && this.gridControl.MainView != null)
            {
                object sel = this.gridControl.MainView.GetRow(((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).FocusedRowHandle);
                if (sel != null)
                {
                    string id = "0";
                    if (sel is DataRowView)
                    {
                        id = ((DataRowView)sel)["lealease_id"].ToString();
                    }
                    else if (this.IsDetailReport)
                    {
                        id = ((InvoiceCostRow)sel).ContractID.ToString();
                    }
                    else
                    {
                        id = ((InvoiceRow)sel).ContractID.ToString();
                    }

                    cJTEventArgs e1 = new cJTEventArgs();
                    e1.EventType = "Get";
                    e1.EventObjectType = "LEALEASE";
                    e1.EventParameter = id;
                    RentalForecastEvent(this, e1);

                }
            }
        }

        private void GridControl_Load(object sender, EventArgs e)
        {
            if (this.gridControl.MainView != null)
            {
                // Customer specific adjustments
                CustomerAdjusments.AdjustReportAccordingToCustomer((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView);

                ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).OptionsDetail.AllowExpandEmptyDetails = true;
                ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).OptionsSelection.MultiSelect = true;

                ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).OptionsView.ColumnAutoWidth = false;
                ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).OptionsView.ShowGroupPanel = true;
                ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).OptionsView.EnableAppearanceOddRow = true;
                ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).OptionsSelection.EnableAppearanceFocusedCell = false;
                ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).FocusRectStyle = DrawFocusRectStyle.CellFocus;
                ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).OptionsBehavior.Editable = false;

                ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).OptionsView.ShowFooter = true;
                ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).OptionsMenu.ShowGroupSummaryEditorItem = true;
                ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).OptionsMenu.ShowConditionalFormattingItem = true;
                ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;

                // Colour backgrounds according to which invoices are included
                if (this.ShowInvoicesInLog && this.ShowInvoicesInOut && this.ShowInvoicesInProg)
                {
                    DevExpress.XtraGrid.GridFormatRule gridFormatRule1 = new DevExpress.XtraGrid.GridFormatRule();
                    DevExpress.XtraEditors.FormatConditionRuleExpression formatExpressionCondition = new DevExpress.XtraEditors.FormatConditionRuleExpression();
                    gridFormatRule1.Column = ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).Columns[0];
                    gridFormatRule1.ApplyToRow = true;
                    formatExpressionCondition.Appearance.BackColor = System.Drawing.Color.LightGreen;
                    formatExpressionCondition.Expression = "[IsInInvoiceLog] == True";
                    gridFormatRule1.Rule = formatExpressionCondition;
                    ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).FormatRules.Add(gridFormatRule1);

                    DevExpress.XtraGrid.GridFormatRule gridFormatRule2 = new DevExpress.XtraGrid.GridFormatRule();
                    DevExpress.XtraEditors.FormatConditionRuleExpression formatExpressionCondition2 = new DevExpress.XtraEditors.FormatConditionRuleExpression();
                    gridFormatRule2.Column = ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).Columns[0];
                    gridFormatRule2.ApplyToRow = true;
                    formatExpressionCondition2.Appearance.BackColor = System.Drawing.Color.Yellow;
                    formatExpressionCondition2.Expression = "[IsInInvoiceSuggestions] == True";
                    gridFormatRule2.Rule = formatExpressionCondition2;
                    ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).FormatRules.Add(gridFormatRule2);
                }
                else
                {
                    if (((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).Columns["IsInInvoiceSuggestions"] != null)
                    {
                        ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).Columns["IsInInvoiceSuggestions"].Visible = false;
                    }
                    if (((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).Columns["IsForeCast"] != null)
                    {
                        ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).Columns["IsForeCast"].Visible = false;
                    }
                    if (((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).Columns["IsInInvoiceLog"] != null)
                    {
                        ((DevExpress.XtraGrid.Views.Grid.GridView)this.gridControl.MainView).Columns["IsInInvoiceLog"].Visible = false;
                    }
                }

                if (localizationInfo == null)
                {
                    localizationInfo = new ReportLocalization();
                    localizationInfo.ReportName = ReportName;
                }

                if (localizationInfo != null)
                {
                    localizationInfo.SetGridColumnsForFieldInfoList((DevExpress.XtraGrid.Views.Base.ColumnView)this.gridControl.MainView);
                }

                RestoreGridLayout();
            }

        }

        private void GridControl_ViewRegistered(object sender, DevExpress.XtraGrid.ViewOperationEventArgs e)
        {
            

            if (this.IsDetailReport==false && e.View != null)
            {
                DevExpress.XtraGrid.Views.Base.ColumnView view = (DevExpress.XtraGrid.Views.Base.ColumnView)e.View;

                if (view.Columns["IsForeCast"] != null) view.Columns["IsForeCast"].Visible = false;
                if (view.Columns["InvoiceMonthText"] != null) view.Columns["InvoiceMonthText"].Visible = false;
                if (view.Columns["InvoicingYear"] != null) view.Columns["InvoicingYear"].Visible = false;
                if (view.Columns["IsCreditInvoice"] != null) view.Columns["IsCreditInvoice"].Visible = false;
                if (view.Columns["IsInInvoiceLog"] != null) view.Columns["IsInInvoiceLog"].Visible = false;
                if (view.Columns["CustomerName"] != null) view.Columns["CustomerName"].Visible = false;
                if (view.Columns["ContractNumber"] != null) view.Columns["ContractNumber"].Visible = false;
                if (view.Columns["Name"] != null) view.Columns["Name"].Visible = false;

                if (localizationInfoDetail == null)
                {
                    localizationInfoDetail = new ReportLocalization();
                    localizationInfoDetail.ReportName = "INVOICECOSTROWREPORT"; 
                }

                if (localizationInfoDetail != null)
                {
                    localizationInfoDetail.SetGridColumnsForFieldInfoList(view);
                }
            }

            ((DevExpress.XtraGrid.Views.Grid.GridView)e.View).BestFitColumns();
            
        }

        private void GridView_CustomRowCellEdit(object sender, DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e)
        {
            // To remove 0001-01-01 from date columns filling up the grid
            if (e.Column.ColumnType == typeof(DateTime))
            {
                RepositoryItemDateEdit repDateEdit = new RepositoryItemDateEdit();
                repDateEdit.NullDate = DateTime.MinValue;
                repDateEdit.NullText = string.Empty;
                e.RepositoryItem = repDateEdit;
            }

        }

        private void GridView_MasterRowExpanded(object sender, DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventArgs e)
        {
            CustomerAdjusments.AdjustReportAccordingToCustomer(((DevExpress.XtraGrid.Views.Grid.GridView)gridControl.MainView).GetDetailView(e.RowHandle, e.RelationIndex) as DevExpress.XtraGrid.Views.Grid.GridView);
        }

        private void GridView_MasterRowGetRelationDisplayCaption(object sender, DevExpress.XtraGrid.Views.Grid.MasterRowGetRelationNameEventArgs e)
        {
            if (e.RelationName == "Invoice Cost Rows")
            {
                e.RelationName = cJTApplicationText.GetUserMessage("InvoiceLines");
            }
            else
            {
                if (e.RelationName == "Documents")
                {
                    e.RelationName = cJTApplicationText.GetUserMessage("MDocs");
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RentalForecastReport));
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.exportToExcel = new DevExpress.XtraBars.BarButtonItem();
            this.printReport = new DevExpress.XtraBars.BarButtonItem();
            this.updateForecast = new DevExpress.XtraBars.BarButtonItem();
            this.resetGridLayout = new DevExpress.XtraBars.BarButtonItem();
            this.bar3 = new DevExpress.XtraBars.Bar();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barToolbarsListItem1 = new DevExpress.XtraBars.BarToolbarsListItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl
            // 
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl.Location = new System.Drawing.Point(0, 40);
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.Size = new System.Drawing.Size(1141, 410);
            this.gridControl.TabIndex = 0;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            // 
            // barManager
            // 
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar2,
            this.bar3});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barToolbarsListItem1,
            this.exportToExcel,
            this.printReport,
            this.updateForecast,
            this.barButtonItem3,
            this.resetGridLayout});
            this.barManager.MainMenu = this.bar2;
            this.barManager.MaxItemId = 7;
            this.barManager.StatusBar = this.bar3;
            // 
            // bar2
            // 
            this.bar2.BarName = "Main menu";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 0;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.exportToExcel),
            new DevExpress.XtraBars.LinkPersistInfo(this.printReport),
            new DevExpress.XtraBars.LinkPersistInfo(this.updateForecast),
            new DevExpress.XtraBars.LinkPersistInfo(this.resetGridLayout)});
            this.bar2.OptionsBar.MultiLine = true;
            this.bar2.OptionsBar.UseWholeRow = true;
            this.bar2.Text = "Main menu";
            // 
            // exportToExcel
            // 
            this.exportToExcel.Caption = "Export to Excel";
            this.exportToExcel.Glyph = ((System.Drawing.Image)(resources.GetObject("exportToExcel.Glyph")));
            this.exportToExcel.Id = 1;
            this.exportToExcel.Name = "exportToExcel";
            this.exportToExcel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ExportToExcel_ItemClick);
            // 
            // printReport
            // 
            this.printReport.Caption = "Print report";
            this.printReport.Glyph = ((System.Drawing.Image)(resources.GetObject("printReport.Glyph")));
            this.printReport.Id = 3;
            this.printReport.Name = "printReport";
            this.printReport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.PrintReport_ItemClick);
            // 
            // updateForecast
            // 
            this.updateForecast.Caption = "Oppdater prognose";
            this.updateForecast.Glyph = ((System.Drawing.Image)(resources.GetObject("updateForecast.Glyph")));
            this.updateForecast.Id = 4;
            this.updateForecast.Name = "updateForecast";
            this.updateForecast.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.UpdateForecast_ItemClick);
            // 
            // resetGridLayout
            // 
            this.resetGridLayout.Caption = "Reset to default grid layout";
            this.resetGridLayout.Glyph = ((System.Drawing.Image)(resources.GetObject("resetGridLayout.Glyph")));
            this.resetGridLayout.Id = 6;
            this.resetGridLayout.Name = "resetGridLayout";
            this.resetGridLayout.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            this.resetGridLayout.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.ResetGridLayout_ItemClick);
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
            // barButtonItem3
            // 
            this.barButtonItem3.Caption = "barButtonItem3";
            this.barButtonItem3.Id = 5;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // RentalForecastReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1141, 473);
            this.Controls.Add(this.gridControl);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Name = "RentalForeCastReport";
            this.Text = "RentalForeCastReport";
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
