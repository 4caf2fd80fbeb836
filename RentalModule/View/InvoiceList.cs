/*
 * Shows invoices in a master-detail DevExpress grid and lets the user check, approve, delete,
 * credit and correct them, and moves ready invoices to the invoice log. The constructor builds the
 * toolbar and the optional filter panel. SetDataSource loads invoices through
 * InvoiceDatabaseHandler, using a where fragment built from the two filter lookups, and then
 * shapes the columns for the workflow and for log or unapproved mode. Grid edits and toolbar
 * actions change the invoices in InvoicesInList and raise the unsaved-changes flag; Save writes
 * deletions in one transaction and then saves each changed invoice. ExecuteInvoicing refuses to
 * run while changes are unsaved, then passes the ready invoice ids to
 * Invoicing.Fakturering.TransferToLog, either on the UI thread behind a wait form or on a
 * BackgroundWorker whose progress codes drive a small progress form, and reloads the list
 * afterwards.
 */
using System;
using System.IO;
using System.Data;
using System.Linq;
using FDVLib;
using FDVDBLobs;
using GalbeLor;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using FDVUserMessage;
using QuadaNix;
using QuadaNix.Dialogbilder;
using CommonLibraries.DatabaseManager;
using RentalModule.Model.Invoices;
using RentalModule.Database;
using InitiativeModule.Localization;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Collections.Generic;
using RentalModule.Model.Users;
using GaldeVik;

namespace RentalModule.View
{
	 public partial class InvoiceList : DevExpress.XtraEditors.XtraUserControl
	 {
		  /// <summary>
		  /// Get the list of fields that should be shown in the grid view
		  /// </summary>
		  /// <returns></returns>
		  private static List<FieldInfo> FieldInfos
		  {
				// The list is fetched from FieldInfo anew on every get, for the invoice-header
				// category. SetDataSource applies it to the main view's columns.
				get
				{
					 return FieldInfo.GetFieldInfosForCategory("LEAINVOICE");
				}
		  }

		  /// <summary>
		  /// Get the list of fields that should be shown in the grid view for detail 
		  /// </summary>
		  /// <returns></returns>
		  public static List<FieldInfo> FieldInfosDetail
		  {
				// Detail counterpart of FieldInfos. GridControl1_ViewRegistered uses it for the
				// invoice-line level; it is static, so no instance is needed to read it.
				get
				{
					 return FieldInfo.GetFieldInfosForCategory("LEAINVOICELINE");
				}
		  }

		  /// <summary>
		  /// Read once in the constructor from the AUT_ACCOUNTINGPERIOD parameter. When false, the
		  /// year and period inputs are hidden, ExecuteInvoicing passes 0 for both, and log lists
		  /// hide the AccountingYear and AccountingPeriod columns.
		  /// </summary>
		  private bool displayAccountingYearAndAccountingPeriod = false;
		  /// <summary>
		  /// Also read once in the constructor. It decides whether the legend is added, whether the
		  /// custom cell drawing stays hooked, and whether SetDataSource adds row colors and format
		  /// rules.
		  /// </summary>
		  private bool useColorMarkingForInvoiceLists = false;

		  #region EventToMainWindow

		  /// <summary>
		  /// Raised by the ShowContract toolbar action so the hosting window can open the contract
		  /// of the first chosen invoice.
		  /// </summary>
		  public event EventHandler EventToMainWindow;

		  #endregion

		  #region ChosenObjects

		  private List<InvoiceLine> _ChosenInvoiceLines;
		  /// <summary>
		  /// Filled by SetChosenObjects from the selected rows of the focused view. The lazy getter
		  /// creates an empty list on first use, so callers never get null.
		  /// </summary>
		  private List<InvoiceLine> ChosenInvoiceLines
		  {
				get
				{
					 if(_ChosenInvoiceLines == null)
					 {
						  _ChosenInvoiceLines = new List<InvoiceLine>();
					 }
					 return _ChosenInvoiceLines;
				}
				set
				{
					 _ChosenInvoiceLines = value;
				}
		  }

		  private List<Invoice> _ChosenInvoices;
		  /// <summary>
		  /// Holds the selected header rows; it is rebuilt on each SetChosenObjects call. It is
		  /// used by delete, show contract, show invoice, credit and correction.
		  /// </summary>
		  private List<Invoice> ChosenInvoices
		  {
				get
				{
					 if(_ChosenInvoices == null)
					 {
						  _ChosenInvoices = new List<Invoice>();
					 }
					 return _ChosenInvoices;
				}
				set
				{
					 _ChosenInvoices = value;
				}
		  }

		  #endregion

		  #region Lists

		  /// <summary>
		  /// Null until SetDataSource runs. It is also the grid's data source, so removing an item
		  /// here and then calling RefreshDataSource takes the row out of the grid.
		  /// </summary>
		  private List<Invoice> InvoicesInList = null;

		  /// <summary>
		  /// Invoices taken out of the list by DeleteSelected whose database rows still exist. Save
		  /// deletes them and clears this list. The list is created on the first delete.
		  /// </summary>
		  private List<Invoice> DeletedInvoices = null;

		  #endregion
		  #region Toolbar

		  /// <summary>
		  /// Created in the constructor and added to this control's Controls. AddToolbarItems adds
		  /// its action items when data is loaded.
		  /// </summary>
		  private cJTDevExToolStrip toolStrip;

		  public cJTDevExToolStrip ToolStrip
		  {
				get
				{
					 return toolStrip;
				}
		  }

		  #endregion

		  #region Events
		  /// <summary>
		  /// Raised by SendUpdateMessage after the credit, part-credit and correction actions, so
		  /// listeners can refresh.
		  /// </summary>
		  public event EventHandler ISYInvoiceListChanged;

		  #endregion

		  #region Properties
		  /// <summary>
		  /// Toggle state of the ShowDetails button. False means the next click expands the
		  /// selected master rows; true means it collapses them.
		  /// </summary>
		  private bool detailsShown = false;
		  /// <summary>
		  /// Set from the showlog argument of SetDataSource. It picks the toolbar set and which
		  /// columns are hidden or locked, and it is passed on to the database for save, delete and
		  /// reload.
		  /// </summary>
		  private bool invoicesAreInLog = false;
		  /// <summary>
		  /// The where fragment used for the last load. ShowChosenInvoice reloads with it so the
		  /// same filter still applies.
		  /// </summary>
		  private String whereClause = null;
		  private bool showContractData = false;

		  /// <summary>
		  /// Walks the main view's data rows by row handle in their current view order, so any grid
		  /// filtering decides which invoices are returned. Each row is cast directly to Invoice.
		  /// </summary>
		  public List<Invoice> InvoicesShown
		  {
				get
				{
					 List<Invoice> shownObjects = new List<Invoice>();
					 GridView gv = gridControl1.MainView as GridView;
					 for(int i = 0; i < gv.DataRowCount; i++)
					 {
						  Invoice invoice = (Invoice)gv.GetRow(i);
						  shownObjects.Add(invoice);
					 }
					 return shownObjects;
				}
		  }

		  private bool listHasChanges;

		  /// <summary>
		  /// Reading this property has side effects on every view of the grid. Save,
		  /// ExecuteInvoicing and the credit and correction actions read it to decide whether to go
		  /// on.
		  /// </summary>
		  public bool ListHasChanges
		  {
				get
				{
					 // This is for committing values from edit controls that is not yet saved
					 foreach(DevExpress.XtraGrid.Views.Base.BaseView dgview in gridControl1.Views)
					 {
						  // Closing the editor and updating the row push any pending cell edit
						  // into its invoice. That fires CellValueChanged, which sets the flag, so
						  // the value returned below includes the edit.
						  dgview.CloseEditor();
						  dgview.UpdateCurrentRow();
					 }
					 return listHasChanges;
				}
				set
				{
					 listHasChanges = value;
				}
		  }
		  /// <summary>
		  /// Localized captions that GridView_MasterRowGetRelationDisplayCaption shows in place of
		  /// the built-in relation names. Both are set in the constructor.
		  /// </summary>
		  private String InvoiceLineRelationName
		  {
				get;
				set;
		  }

		  private String InvoicePeriodRelationName
		  {
				get;
				set;
		  }

        #region Accouting year and accounting period
        /// <summary>
        /// Parsed from the inputs in ExecuteInvoicing on the UI thread before any work starts, then
        /// read by TransferToLog, possibly on the worker thread. Both stay 0 when the inputs are
        /// not displayed.
        /// </summary>
        private int accountingYear = 0;
        private int accountingPeriod = 0;
        #endregion

        #region Progress and background worker
        /// <summary>
        /// Built by ShowProgressBar and released by HideProgressBar. These controls exist only
        /// while a background invoicing run is in progress.
        /// </summary>
        private DevExpress.XtraEditors.XtraForm progressForm;
        private DevExpress.XtraEditors.MarqueeProgressBarControl progressBar;
        private DevExpress.XtraEditors.LabelControl progressLabel;
        private DevExpress.XtraEditors.SimpleButton progressCancelButton;
        /// <summary>
        /// A new worker is created for each run and set back to null when the run completes, so the
        /// cancel button does nothing once the run is over.
        /// </summary>
        private BackgroundWorker bgwInvoicing;
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Shorthand constructor that hides contract data and lets the toolbar size itself.
        /// </summary>
        public InvoiceList(bool showFilter) :
				this(showFilter, false, true)
		  {

		  }

		  public InvoiceList(bool showFilter, bool showContract, bool toolbarAutoSize)
		  {
				// The designer controls must exist before the code below sets their texts, data
				// sources and event handlers.
				InitializeComponent();

				this.showContractData = showContract;

				// Both flags are read here once; later changes to the parameters have no effect on
				// this instance.
				displayAccountingYearAndAccountingPeriod = cStartData.GetJTParameterBool("AUT_ACCOUNTINGPERIOD");
				useColorMarkingForInvoiceLists = cStartData.GetJTParameterBool("UseColorMarkingForInvoiceLists");

				// Create the toolstrip
				toolStrip = new cJTDevExToolStrip(ActiveDatabase.DatabaseHandler, "DETAIL", "");
				// Every toolbar action arrives here and is routed by the item's tag in
				// ToolStrip_ItemClicked.
				toolStrip.ItemClicked += new EventHandler(ToolStrip_ItemClicked);
				toolStrip.Dock = DockStyle.Top;
				toolStrip.TabIndex = 0;
				toolStrip.Location = new Point(0, 0);

				// Hide Everything and add what's neccessary (fix for unwanted items)
				toolStrip.HideToolbarItem("Delete");
				toolStrip.HideToolbarItem("NewRel");
				toolStrip.Height = 25;
				toolStrip.Width = 600;

				// With auto size off, the fixed 600 by 25 size set above stays in force.
				if(!toolbarAutoSize)
				{
					 toolStrip.AutoSize = false;
				}

				Controls.Add(toolStrip);

				// Without the filter, the whole top panel collapses to zero height. The lookups,
				// the invoicing button and the year and period inputs then have no events wired
				// and cannot be reached.
				if(showFilter)
				{
					 filterGroup.Text = cJTApplicationText.GetUserMessage("FILTERLIST");
					 string colCode = cJTApplicationText.GetUserMessage("Code");
					 string colName = cJTApplicationText.GetUserMessage("NAME");

					 // The case handler filter.
					 caseHandlerLabel.Text = cJTApplicationText.GetUserMessage("CaseWorkerName");
					 // The lookup stores PersonCode as its value. CaseHandlerLookUpWhere compares
					 // that value with the lease's contract user code.
					 caseHandlerLookUp.Properties.DataSource = RentalModule.Model.Persons.Person.PersonList;
					 caseHandlerLookUp.Properties.ValueMember = "PersonCode";
					 caseHandlerLookUp.Properties.DisplayMember = "Name";
					 caseHandlerLookUp.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("PersonCode", colCode, 100));
					 caseHandlerLookUp.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Name", colName, 200));
					 caseHandlerLookUp.Properties.PopupWidth = 300;
					 // Changing either filter reloads the list at once through SetDataSource with
					 // the combined filter.
					 caseHandlerLookUp.EditValueChanged += new EventHandler(CaseHandlerLookUp_EditValueChanged);
					 // The KeyDown handler clears the value on Delete or Backspace. That fires
					 // EditValueChanged, which reloads the list without this filter.
					 caseHandlerLookUp.KeyDown += new KeyEventHandler(CaseHandlerLookUp_KeyDown);

					 // The cost center filter.
					 string colDesc = cJTApplicationText.GetUserMessage("DESC");
					 string colOrg = cJTApplicationText.GetUserMessage("EcoCostName");
					 costCenterLabel.Text = colOrg + ":";
					 // For one customer id, the cost center choices are the items returned for the
					 // current user. For every other customer the full cost center list is used.
					 if(cStartData.CustomerID == "3503")
					 {
						  costCenterLookUp.Properties.DataSource = RentalModule.Model.LookupValues.CostOrgItem.CostOrgItemsForPerson(cStartData.JTUser);
					 }
					 else
					 {
						  costCenterLookUp.Properties.DataSource = RentalModule.Model.LookupValues.CostOrgItem.CostOrgItems;
					 }
					 // Code is the value that CostCenterLookUpWhere puts into the SQL; Description
					 // is the text the box shows.
					 costCenterLookUp.Properties.ValueMember = "Code";
					 costCenterLookUp.Properties.DisplayMember = "Description";
					 costCenterLookUp.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", colCode, 100));
					 costCenterLookUp.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", colDesc, 200));
					 costCenterLookUp.Properties.PopupWidth = 300;
					 costCenterLookUp.EditValueChanged += new EventHandler(CostCenterLookUp_EditValueChanged);
					 costCenterLookUp.KeyDown += new KeyEventHandler(CostCenterLookUp_KeyDown);

					 // Execute invoicing button
					 executeInvoicingButton.Text = cJTApplicationText.GetUserMessage("ExecuteInvoicingButtonText");
					 executeInvoicingButton.Click += new EventHandler(ExecuteInvoicingButton_Click);

					 // Accounting year and accounting period
					 if(displayAccountingYearAndAccountingPeriod)
					 {
						  // Accounting year
						  string textAccountingYear = cJTApplicationText.GetUserMessage("AccountingYear");
						  accountingYearLabel.Text = textAccountingYear + ":";
						  // The year defaults to the current year. The period below defaults to
						  // the current month number as text, for example "7" in July. The lookup
						  // shows it only if a decoded period has that ShortName.
						  accountingYearText.EditValue = DateTime.Now.Year.ToString();

						  // Accounting period
						  string textAccountingPeriod = cJTApplicationText.GetUserMessage("AccountingPeriod");
						  accountingPeriodLabel.Text = textAccountingPeriod + ";";
						  // Periods are decoded from a localized combo value string. ShortName is
						  // the stored value that ExecuteInvoicing later parses as an integer
						  // period.
						  System.Collections.ArrayList periods = cComboValues.DecodeComboValues(cJTApplicationText.GetUserMessage("MND"));
						  accountingPeriodLookUp.Properties.DataSource = periods;
						  accountingPeriodLookUp.Properties.ValueMember = "ShortName";
						  accountingPeriodLookUp.Properties.DisplayMember = "LongName";
						  accountingPeriodLookUp.Properties.Columns.Add(new DevExpress.XtraEditors.Controls.LookUpColumnInfo("LongName", textAccountingPeriod, 100));
						  accountingPeriodLookUp.EditValue = DateTime.Now.Month.ToString();
					 }
					 else
					 {
						  accountingYearLabel.Visible = false;
						  accountingYearText.Visible = false;
						  accountingPeriodLabel.Visible = false;
						  accountingPeriodLookUp.Visible = false;
					 }

					 // Color marking for invoice lists
					 if(useColorMarkingForInvoiceLists)
					 {
						  // The legend is placed at a fixed position to the right of the invoicing
						  // button.
						  var legend = new InvoiceLegend();
						  legend.Size = new Size(320, 100);
						  legend.Location = new Point(505, 5);
						  topPanel.Controls.Add(legend);
					 }

					 // With neither the accounting inputs nor the legend, the top panel and the
					 // filter box shrink from 110 and 100 pixels to 90 and 80.
					 if(!displayAccountingYearAndAccountingPeriod && !useColorMarkingForInvoiceLists)
					 {
						  topPanel.Height = 90;
						  filterGroup.Height = 80;
					 }
				}
				else
				{
					 topPanel.Height = 0;
				}

				// Captions are loaded once here. The caption event handler then swaps them in each
				// time a relation name is displayed.
				InvoiceLineRelationName = cJTApplicationText.GetUserMessage("InvoiceLines");
				InvoicePeriodRelationName = cJTApplicationText.GetUserMessage("InvoicePeriods");

				// Hook to be able to change relation names
				(gridControl1.MainView as GridView).MasterRowGetRelationDisplayCaption += new MasterRowGetRelationNameEventHandler(GridView_MasterRowGetRelationDisplayCaption);

				// Hook to register new views
				this.gridControl1.ViewRegistered += new DevExpress.XtraGrid.ViewOperationEventHandler(this.GridControl1_ViewRegistered);

				// The designer wires CustomDrawCell unconditionally. Removing the handler here
				// means the contract cell is colored only when color marking is on.
				if(!useColorMarkingForInvoiceLists)
				{
					 this.gridView1.CustomDrawCell -= gridView1_CustomDrawCell;
				}
		  }
        #endregion

        #region Button events
        private void ExecuteInvoicingButton_Click(Object sender, EventArgs e)
        {
           // The button is reachable only when the filter panel is shown. Its handler does all
           // checks itself.
           ExecuteInvoicing();
        }
        #endregion

        #region Relation events
        private void GridView_MasterRowGetRelationDisplayCaption(object sender, MasterRowGetRelationNameEventArgs e)
        {
            // Maps the two built-in relation names of the master rows to the localized captions.
            // Any other relation keeps its own name.
            if(e.RelationName == "Fakturalinjer")
            {
                e.RelationName = InvoiceLineRelationName;
            }
            else if(e.RelationName == "Perioder")
            {
                e.RelationName = InvoicePeriodRelationName;
            }
        }
        #endregion

        #region Filter methods
        /// <summary>
        /// Eventhandler for the cost center filter control.
        /// </summary>
        private void CostCenterLookUp_KeyDown(object sender, KeyEventArgs e)
		  {
				// Clearing EditValue, not just the text, removes the filter value and triggers
				// EditValueChanged, which reloads the list.
				if(e.KeyCode == System.Windows.Forms.Keys.Delete || e.KeyCode == System.Windows.Forms.Keys.Back)
				{
					 ((DevExpress.XtraEditors.LookUpEdit)sender).EditValue = null;
				}
		  }

		  /// <summary>
		  /// Eventhandler for the case handler filter control.
		  /// </summary>
		  private void CaseHandlerLookUp_KeyDown(object sender, KeyEventArgs e)
		  {
				if(e.KeyCode == System.Windows.Forms.Keys.Delete || e.KeyCode == System.Windows.Forms.Keys.Back)
				{
					 ((DevExpress.XtraEditors.LookUpEdit)sender).EditValue = null;
				}
		  }

		  /// <summary>
		  /// Returns the where clause for the cost center filter.
		  /// </summary>
		  /// <returns></returns>
		  private String CostCenterLookUpWhere()
		  {

				// A null or empty value gives no filter (null). Single quotes are doubled so the
				// code stays inside the SQL string literal.
				if(costCenterLookUp.EditValue != null && costCenterLookUp.EditValue.ToString().Length > 0)
				{
					 string costCenterCode = costCenterLookUp.EditValue.ToString().Replace("'", "''");
					 // The fragment refers to leaout from the surrounding query, so it only works
					 // where that table is in scope. A row matches when its lease has a leasepro
					 // link to a pro or probld row whose ecoorg_code equals the chosen code.
					 return " exists" +
						  "(select 1 from lealease" +
						  " where exists" +
							   "(select 1 from leasepro" +
							   " where (exists" +
									"(select 1 from pro" +
									" where pro.ecoorg_code ='" + costCenterCode + "'" +
									" and   pro.pro_code = leasepro.pro_code) " +
						   " or exists" +
									"(select 1 from probld" +
									" where probld.ecoorg_code ='" + costCenterCode + "'" +
									" and   probld.probld_code = leasepro.probld_code))" +
							   " and   leasepro.lealease_id = lealease.lealease_id)" +
						   " and   lealease.lealease_id = leaout.lealease_id)";
				}

				return null;
		  }

		  /// <summary>
		  /// Returns the where clause for the case handler filter.
		  /// </summary>
		  /// <returns></returns>
		  private String CaseHandlerLookUpWhere()
		  {
				// Same pattern as the cost center filter: a null or empty value gives null, and
				// quotes are doubled before the code is embedded.
				if(caseHandlerLookUp.EditValue != null && caseHandlerLookUp.EditValue.ToString().Length > 0)
				{
					 string caseHandlerCode = caseHandlerLookUp.EditValue.ToString().Replace("'", "''");
					 // A row matches when its lease's contr_fsuser_code equals the chosen person
					 // code. Like the cost center fragment, it depends on leaout being in scope.
					 return " exists" +
						  "(select 1 from lealease" +
						  " where lealease.contr_fsuser_code ='" + caseHandlerCode + "'" +
						  " and lealease.lealease_id = leaout.lealease_id)";
				}

				return null;
		  }

        /// <summary>
        /// Combines the two fragments with "and". Only a case handler chosen gives just its exists
        /// clause; both chosen give the cost center clause, " and ", then the case handler clause;
        /// none chosen gives null, so the loader gets no filter.
        /// </summary>
        private String FilterWhere()
		  {
				string filterCostCenter = CostCenterLookUpWhere();
				string filterCaseHandler = CaseHandlerLookUpWhere();

				if(filterCostCenter == null && filterCaseHandler == null)
				{
					 return null;
				}
				else if(filterCostCenter != null && filterCaseHandler == null)
				{
					 return filterCostCenter;
				}
				else if(filterCostCenter == null && filterCaseHandler != null)
				{
					 return filterCaseHandler;
				}
				else if(filterCostCenter != null && filterCaseHandler != null)
				{
					 return filterCostCenter + " and " + filterCaseHandler;
				}

				return null;
		  }

		  private void CostCenterLookUp_EditValueChanged(object sender, EventArgs e)
		  {
				// Both filter handlers pass null contract ids and a live list, so the toolbar
				// built by SetDataSource is the unapproved set with the contract button.
				SetDataSource(null, FilterWhere(), false);
		  }

		  private void CaseHandlerLookUp_EditValueChanged(object sender, EventArgs e)
		  {
				SetDataSource(null, FilterWhere(), false);
		  }
		  #endregion

		  #region GridControl view registration
		  private void GridControl1_ViewRegistered(object sender, DevExpress.XtraGrid.ViewOperationEventArgs e)
		  {
				// Fires for every view the grid creates, including the detail views made when a
				// master row is expanded. That is why detail columns are set up here and not in
				// SetDataSource.
				GridView gridView = e.View as GridView;
				if(gridView == null)
				{
					 return;
				}
				else if(gridView.LevelName == "Fakturalinjer")
				{
					 // Only views at the invoice-line level get their columns from the detail
					 // field list. Other levels keep their default columns.
					 FieldInfo.SetGridColumnsForFieldInfoList((DevExpress.XtraGrid.Views.Base.ColumnView)e.View, InvoiceList.FieldInfosDetail);

					 // The two period columns are locked only when the detail field list actually
					 // produced them.
					 if(gridView.Columns["PeriodsStartDate"] != null)
					 {
						  gridView.Columns["PeriodsStartDate"].OptionsColumn.AllowEdit = false;
					 }
					 if(gridView.Columns["PeriodsNumber"] != null)
					 {
						  gridView.Columns["PeriodsNumber"].OptionsColumn.AllowEdit = false;
					 }
					 // Each enabled rule paints one description cell in the error color when its
					 // cost field is empty or null. Whether a rule is added depends on the
					 // matching LeaseHelper flag.
					 if(useColorMarkingForInvoiceLists)
					 {
						  if(LeaseHelper.InvoiceCostCategoryNotNull)
						  {
								AddFormatRule(e, "IsNull([CostCategory])", false, "CostCategoryDescription");
						  }
						  if(LeaseHelper.InvoiceArticleNotNull)
						  {
								AddFormatRule(e, "IsNullOrEmpty([CostArticle])", false, "CostArticleDescription");
						  }
						  if(LeaseHelper.InvoiceAccountNotNull)
						  {
								AddFormatRule(e, "IsNullOrEmpty([CostAccount])", false, "CostAccountDescription");
						  }
						  if(LeaseHelper.InvoiceCostCenterNotNull)
						  {
								AddFormatRule(e, "IsNullOrEmpty([CostCenter])", false, "CostCenterDescription");
						  }
						  if(LeaseHelper.InvoiceCostOrgNotNull)
						  {
								AddFormatRule(e, "IsNullOrEmpty([CostOrg])", false, "CostOrgDescription");
						  }
						  if(LeaseHelper.InvoiceServiceNotNull)
						  {
								AddFormatRule(e, "IsNullOrEmpty([CostService])", false, "CostServiceDescription");
						  }
						  if(LeaseHelper.InvoicePropertyCostCodeNotNull)
						  {
								AddFormatRule(e, "IsNullOrEmpty([PropertyCostCode])", false, "PropertyCostName");
						  }
						  if(LeaseHelper.InvoiceBuildingCostCodeNotNull)
						  {
								AddFormatRule(e, "IsNullOrEmpty([BuildingCostCode])", false, "BuildingCostName");
						  }
					 }
				}

				// Runs for every registered grid view, not only the invoice-line level.
				gridView.BestFitColumns();
		  }

		  private void AddFormatRule(ViewOperationEventArgs e, string expression, bool applyToRow, string columnName)
		  {
				// Builds an expression rule that paints the named column with the error color
				// while the expression is true. With applyToRow set to true, it would paint the
				// whole row instead.
				GridFormatRule gridFormatRule = new GridFormatRule();
				DevExpress.XtraEditors.FormatConditionRuleExpression expressionExpr = new DevExpress.XtraEditors.FormatConditionRuleExpression();
				gridFormatRule.Column = (e.View as GridView).Columns[columnName];
				gridFormatRule.ApplyToRow = applyToRow;
				expressionExpr.Appearance.BackColor = InvoiceLegend.InvoiceErrorColor;
				expressionExpr.Expression = expression;
				gridFormatRule.Rule = expressionExpr;
				(e.View as GridView).FormatRules.Add(gridFormatRule);
		  }

		  private void AddGridFormatRule(GridView gridView, string expression, Color backColor)
		  {
				// Same kind of rule but tied to no column, applied to the whole row with the given
				// color. SetDataSource adds three of these per load, one for each InvoiceState 1,
				// 2 and 3.
				DevExpress.XtraEditors.FormatConditionRuleExpression expressionExpr = new DevExpress.XtraEditors.FormatConditionRuleExpression();
				expressionExpr.Expression = expression;
				expressionExpr.Appearance.BackColor = backColor;
				GridFormatRule gridFormatRule = new GridFormatRule();
				gridFormatRule.Rule = expressionExpr;
				gridFormatRule.ApplyToRow = true;
				gridView.FormatRules.Add(gridFormatRule);
		  }
		  #endregion

		  #region List events
		  private void InvoiceList_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		  {
				// Mark list as changed, so that the user may enter data to be saved
				ListHasChanges = true;
		  }

		  #endregion

		  #region ToolStrip events
		  /// <summary>
		  /// This method disables the toolbar and removes options from context menu.
		  /// </summary>
		  public void SetReadOnly()
		  {
				// Only the main view loses editing. Detail views keep their own behavior settings.
				toolStrip.DisableToolbar();
				((DevExpress.XtraGrid.Views.Base.ColumnView)gridControl1.MainView).OptionsBehavior.Editable = false;

		  }

		  /// <summary>
		  /// Determine id was a toolbar item was clicked
		  /// </summary>
		  /// <param name="sender"></param>
		  /// <param name="e"></param>
		  private void ToolStrip_ItemClicked(object sender, EventArgs e)
		  {
				// The tag strings are the item keys passed to AddToolbarItem in AddToolbarItems.
				String tag = ((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString();

				if(tag == "SetAllControlled")
				{
					 // Should not be able to get this far if priviledges are not sufficient, but just to be on the safe side
					 if(!ISYUser.ActiveUser.MayGenerateInvoicingData)
					 {
						  XtraMessageBox.Show(cJTApplicationText.GetUserMessage("NoPrivilegesCheckInvoice"));
						  return;
					 }

					 // Walks every loaded invoice, not just the rows left visible by grid
					 // filtering. Invoices with invalid accounts are skipped and stay unchecked.
					 foreach(Invoice invoice in InvoicesInList)
					 {
						  if(!invoice.AccountsIsNotValid)
						  {
								invoice.IsChecked = true;
								invoice.CheckedBy = cStartData.JTUser;
								invoice.CheckedDate = DateTime.Now;
								invoice.IsInoviceChanged = true;

								// Mark list as changed, so that the user may enter data to be saved
								ListHasChanges = true;
						  }
					 }
					 this.gridControl1.RefreshDataSource();
				}
				else if(tag == "SetAllApproved")
				{
					 if(ISYUser.ActiveUser.MayApproveInvoices)
					 {
						  // Only invoices that are already checked and have valid accounts are
						  // approved. For example, of three loaded invoices where one is unchecked
						  // and one has invalid accounts, only one is approved.
						  foreach(Invoice invoice in InvoicesInList)
						  {
								if(invoice.IsChecked && !invoice.AccountsIsNotValid)
								{
									 invoice.IsApproved = true;
									 invoice.ApprovedBy = cStartData.JTUser;
									 invoice.ApprovedDate = DateTime.Now;
									 invoice.IsInoviceChanged = true;

									 // Mark list as changed, so that the user may enter data to be saved
									 ListHasChanges = true;
								}
						  }
						  this.gridControl1.RefreshDataSource();
					 }
					 else
					 {
						  XtraMessageBox.Show(cJTApplicationText.GetUserMessage("NoPrivilegesApproveInvoice"));
					 }
				}
				else if(tag == "DeleteSelected")
				{
					 if(!ISYUser.ActiveUser.MayGenerateInvoicingData)
					 {
						  XtraMessageBox.Show(cJTApplicationText.GetUserMessage("NoPrivilegesDeleteInvoice"));
						  return;
					 }
					 // The selection comes from the focused view. Invoice-line rows picked in a
					 // detail view go to ChosenInvoiceLines and are not deleted.
					 SetChosenObjects();

					 if(DeletedInvoices == null)
					 {
						  DeletedInvoices = new List<Invoice>();
					 }

					 // This first pass only validates and asks. A rejected invoice or any No
					 // answer ends the action before anything is removed, so the selection is
					 // either fully removed or left as it was.
					 foreach(Invoice invoice in ChosenInvoices)
					 {
						  if(invoice.IsRejected)
						  {
								XtraMessageBox.Show(cJTApplicationText.GetUserMessage("REJECTEDNOTDELETE"));
								return;
						  }

						  if(!string.IsNullOrEmpty(invoice.InternalNote))
						  {
								DialogResult result = XtraMessageBox.Show(cJTApplicationText.GetUserMessage("InternalNoteExists"), "ISY Eiendom", MessageBoxButtons.YesNo);
								if(result == DialogResult.No)
								{
									 return;
								}
						  }

						  if(!string.IsNullOrEmpty(invoice.ExternalNote))
						  {
								DialogResult result = XtraMessageBox.Show(cJTApplicationText.GetUserMessage("EksternalNoteExists"), "ISY Eiendom", MessageBoxButtons.YesNo);
								if(result == DialogResult.No)
								{
									 return;
								}
						  }

						  if(invoice.DueDateOverride != null)
						  {
								DialogResult result = XtraMessageBox.Show(cJTApplicationText.GetUserMessage("DueDateIsOverridden"), "ISY Eiendom", MessageBoxButtons.YesNo);
								if(result == DialogResult.No)
								{
									 return;
								}
						  }

						  if(invoice.ExplicitAttachmentsExists)
						  {
								DialogResult result = XtraMessageBox.Show(cJTApplicationText.GetUserMessage("InvoiceHasAttachments"), "ISY Eiendom", MessageBoxButtons.YesNo);
								if(result == DialogResult.No)
								{
									 return;
								}
						  }
					 }

					 // The second pass moves the invoices out of the grid's list into
					 // DeletedInvoices. Their database rows remain until Save runs.
					 foreach(Invoice invoice in ChosenInvoices)
					 {
						  InvoicesInList.Remove(invoice);
						  DeletedInvoices.Add(invoice);

						  // Mark list as changed, so that the user may enter data to be saved
						  ListHasChanges = true;
					 }
					 this.gridControl1.RefreshDataSource();
				}
				else if(tag == "ShowContract")
				{
					 if(EventToMainWindow != null)
					 {
						  // The host receives a Get request for LEALEASE carrying the first chosen
						  // invoice's ContractId. Nothing is raised without a listener or a
						  // selection.
						  ISYEventArgs isyEventArgs = new ISYEventArgs();
						  isyEventArgs.EventType = "Get";
						  isyEventArgs.EventParameter = "LEALEASE";

						  this.SetChosenObjects();

						  if(ChosenInvoices != null && ChosenInvoices.Count > 0)
						  {
								isyEventArgs.EventParameter2 = ChosenInvoices.First().ContractId.ToString();

								EventToMainWindow(this, isyEventArgs);
						  }
					 }
				}
				else if(tag == "ShowInvoice")
				{
					 ShowChosenInvoice();
				}
				else if(tag == "ExportExcel")
				{
					 // Save dialog
					 System.Windows.Forms.SaveFileDialog msgTestEr = new System.Windows.Forms.SaveFileDialog();
					 // The file filter follows the configured extension. With any other value no
					 // filter is set, and no export is written further down.
					 if(cStartData.ExcelExtension == "XLS")
					 {
						  msgTestEr.Filter = "excel files (*.xls)|*.xls|All files (*.*)|*.*";
					 }
					 else if(cStartData.ExcelExtension == "XLSX")
					 {
						  msgTestEr.Filter = "excel files (*.xlsx)|*.xlsx|All files (*.*)|*.*";
					 }
					 msgTestEr.FilterIndex = 1;
					 msgTestEr.RestoreDirectory = true;

					 if(msgTestEr.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					 {
						  // Prosess exlxs file information additions in the grid
						  GridView gridView1 = (GridView)gridControl1.MainView;
						  // These print options make the export include every detail level
						  // expanded, with columns at their natural widths.
						  gridView1.OptionsView.ColumnAutoWidth = false;

						  //activate the PrintDetails option
						  gridView1.OptionsPrint.PrintDetails = true;

						  //expand all of the detail tables
						  gridView1.OptionsPrint.ExpandAllDetails = true;

						  // Prevent columns from auto-scaling to view width.
						  gridView1.OptionsPrint.AutoWidth = false;

						  // Best fit for each visible column of a grid
						  foreach(DevExpress.XtraGrid.Views.Grid.GridView view in gridControl1.Views)
						  {
								// Best fit runs on every view, detail views included, so the
								// exported widths match the content.
								view.BestFitColumns();
						  }

						  string fileToOpen = msgTestEr.FileName;
						  if(cStartData.ExcelExtension == "XLS")
						  {
								DevExpress.XtraPrinting.XlsExportOptionsEx options = new DevExpress.XtraPrinting.XlsExportOptionsEx();
								// Customize export options 
								options.ExportType = DevExpress.Export.ExportType.WYSIWYG;

								gridControl1.ExportToXls(fileToOpen, options);
						  }
						  else if(cStartData.ExcelExtension == "XLSX")
						  {
								DevExpress.XtraPrinting.XlsxExportOptionsEx options = new DevExpress.XtraPrinting.XlsxExportOptionsEx();
								// Customize export options 
								options.ExportType = DevExpress.Export.ExportType.WYSIWYG;

								gridControl1.ExportToXlsx(fileToOpen, options);
						  }

                    #region Open created excel file in external program

                    // A file missing after the export is reported to the user. An existing file is
                    // passed to Process.Start by name, so the program tied to its extension opens
                    // it; any failure to start it is ignored.
                    if (File.Exists(fileToOpen))
						  {
                        #region Open file with default program for application
                        try
                        {
                            System.Diagnostics.Process clientProcess = new System.Diagnostics.Process();
                            clientProcess.StartInfo.FileName = fileToOpen;
                            clientProcess.Start();
                        }
                        catch (Exception)
                        {
                        }
                        #endregion

                    }
                    else
						  {
								cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DOCNOTFOUNDONDISK") + " (" + fileToOpen + ")");
						  }

                    #endregion

                }
                // The dialog is disposed whether or not the user confirmed it.
                msgTestEr.Dispose();
					 msgTestEr = null;
				}
				else if(tag == "ChooseAll")
				{
					 ((GridView)gridControl1.MainView).SelectAll();
				}
				else if(tag == "ShowDetails")
				{
					 // Only the selected rows are expanded or collapsed. The button caption
					 // switches between the show and hide texts to match detailsShown.
					 int[] markedRows = ((GridView)gridControl1.MainView).GetSelectedRows();
					 if(!detailsShown)
					 {
						  foreach(int i in markedRows)
						  {
								((GridView)gridControl1.MainView).ExpandMasterRow(i);
						  }

						  toolStrip.ChangeToolbarItem("ShowDetails", "ShowDetails", cJTApplicationText.GetUserMessage("MSearch_HideDetails"), "", true);
						  detailsShown = true;
					 }
					 else
					 {
						  foreach(int i in markedRows)
						  {
								((GridView)gridControl1.MainView).CollapseMasterRow(i);
						  }

						  toolStrip.ChangeToolbarItem("ShowDetails", "ShowDetails", cJTApplicationText.GetUserMessage("MSearch_ShowDetails"), "", true);
						  detailsShown = false;
					 }
				}
				else if(tag == "CreateCredit")
				{
					 // All three credit and correction actions need update privilege for UTLEIE
					 // and a list with no unsaved changes. ListHasChanges also commits any open
					 // edit first.
					 if(!cStartData.CheckUpdatePriv("UTLEIE"))
					 {
						  XtraMessageBox.Show(cJTApplicationText.GetUserMessage("NOTPRIV"));
					 }
					 else if(ListHasChanges)
					 {
						  XtraMessageBox.Show(cJTApplicationText.GetUserMessage("SaveBeforeCredit"));
					 }
					 else
					 {
						  CreateCredit();
					 }
					 // Listeners are notified after this branch whatever the outcome, including a
					 // refusal.
					 SendUpdateMessage();
				}
				else if(tag == "CreatePartCredit")
				{
					 if(!cStartData.CheckUpdatePriv("UTLEIE"))
					 {
						  XtraMessageBox.Show(cJTApplicationText.GetUserMessage("NOTPRIV"));
					 }
					 else if(ListHasChanges)
					 {
						  XtraMessageBox.Show(cJTApplicationText.GetUserMessage("SaveBeforeCredit"));
					 }
					 else
					 {
						  // CreateCredit returns the ID of the credit invoice it made.
						  int invoiceID = CreateCredit();
						  // The value CreateCredit returned is used as the invoice id to fetch. A
						  // null result skips the dialog and the update message.
						  Invoice invoice = InvoiceDatabaseHandler.Instance.FetchInvoiceAndDetails(0, invoiceID, false);

						  if(invoice != null)
						  {
								// The invoice is marked as a part credit before InvoiceView opens
								// it modally. Listeners are notified after the dialog closes.
								invoice.IsPartCredit = true;

								var subform = new InvoiceView(invoice);
								subform.ShowDialog();

								SendUpdateMessage();
						  }
					 }
				}
				else if(tag == "CreateCorrection")
				{
					 if(!cStartData.CheckUpdatePriv("UTLEIE"))
					 {
						  XtraMessageBox.Show(cJTApplicationText.GetUserMessage("NOTPRIV"));
					 }
					 else if(ListHasChanges)
					 {
						  XtraMessageBox.Show(cJTApplicationText.GetUserMessage("SaveBeforeCorrect"));
					 }
					 else
					 {
						  // CreateCorrection returns the id from the last correction call, and the
						  // fetched invoice goes straight to InvoiceView.
						  int invoiceID = CreateCorrection();
						  var subform = new InvoiceView(InvoiceDatabaseHandler.Instance.FetchInvoiceAndDetails(0, invoiceID, false));
						  subform.ShowDialog();

						  SendUpdateMessage();
					 }
				}
		  }

		  /// <summary>
		  /// Unapproved lists get the control, approve and delete items; log lists get credit, part
		  /// credit and correction. Every list gets show, export, select all and details. The
		  /// contract item is added only when showContractBtn is true, which SetDataSource passes
		  /// when no contract ids were given.
		  /// </summary>
		  private void AddToolbarItems(bool inLog, bool showContractBtn)
		  {
				if(!inLog)
				{
					 // The list is a list of unapproved invoices.
					 toolStrip.AddToolbarItem("SetAllControlled", cJTApplicationText.GetUserMessage("TBMSetToControlled"), "okSmall");
					 toolStrip.AddToolbarItem("SetAllApproved", cJTApplicationText.GetUserMessage("SetToApproved"), "okSmall");
					 toolStrip.AddToolbarItem("DeleteSelected", cJTApplicationText.GetUserMessage("DeleteInvoices"), "DeleteSmall");
				}
				else
				{
					 // The list is a list of posted invoices
					 toolStrip.AddToolbarItem("CreateCredit", cJTApplicationText.GetUserMessage("CREDIT"), "backSmall");
					 toolStrip.AddToolbarItem("CreatePartCredit", cJTApplicationText.GetUserMessage("PARTCREDIT"), "backSmall");
					 toolStrip.AddToolbarItem("CreateCorrection", cJTApplicationText.GetUserMessage("CORRECT"), "corelSmall");
				}

				if(showContractBtn)
				{
					 toolStrip.AddToolbarItem("ShowContract", cJTApplicationText.GetUserMessage("RegulationWarningShowContractButtonText"), "PropSmall");
				}

				toolStrip.AddToolbarItem("ShowInvoice", cJTApplicationText.GetUserMessage("ShowInvoice"), "PropSmall");
				toolStrip.AddToolbarItem("ExportExcel", cJTApplicationText.GetUserMessage("MatrikkelSyncExportToExcel"), "ExcelDocumentNewSmall");
				toolStrip.AddToolbarItem("ChooseAll", cJTApplicationText.GetUserMessage("MSelectAll"), "");
				toolStrip.AddToolbarItem("ShowDetails", cJTApplicationText.GetUserMessage("MSearch_ShowDetails"), "");
		  }

		  /// <summary>
		  /// This method controls the datasource for main query window. 
		  /// Displays Approved invoices, Invoicelog or a individual contract.
		  /// </summary>
		  /// <param name="contractIds"></param>
		  /// <param name="whereClause"></param>
		  /// <param name="showlog"></param>
		  public void SetDataSource(List<int> contractIds, string in_whereClause, bool showlog)
		  {
				// The argument is stored first. When there are no contract ids and no clause, the
				// current filter lookups supply the clause.
				this.whereClause = in_whereClause;

				if(contractIds == null && whereClause == null)
				{
					 whereClause = FilterWhere();
				}

				invoicesAreInLog = showlog;

				InvoicesInList = InvoiceDatabaseHandler.Instance.FetchInvoicesAndDetails(contractIds, null, whereClause, showlog, true);

				if(InvoicesInList != null)
				{
					 // Sorts newest first, by InvoicingYear and then InvoicingPeriod, both
					 // descending. For example, 2023/12, 2024/1 and 2024/3 become 2024/3, 2024/1,
					 // 2023/12.
					 InvoicesInList = InvoicesInList.OrderByDescending(i => i.InvoicingYear).ThenByDescending(i => i.InvoicingPeriod).ToList();
				}

				// The grid binds to this list itself, so later Remove calls and flag changes on
				// its invoices show after RefreshDataSource.
				gridControl1.DataSource = InvoicesInList;

				AddToolbarItems(invoicesAreInLog, contractIds == null);

				GridView gridView1 = (GridView)gridControl1.MainView;
				gridView1.OptionsMenu.ShowConditionalFormattingItem = false;

				// Columns are rebuilt from the header field list, so all the hiding and locking
				// below must come after this call. Every lookup checks for null because a column
				// exists only if the field list has it.
				FieldInfo.SetGridColumnsForFieldInfoList((DevExpress.XtraGrid.Views.Base.ColumnView)gridControl1.MainView, InvoiceList.FieldInfos);

				// Use the specified workflow. Hide the appropriate columns.
				if(Invoicing.Fakturering.WorkFlowForInvoice == "CheckAndApprove")
				{
					 // CheckAndApprove hides only the reject columns. Any workflow other than it
					 // and CheckAndApproveAndReject also hides the approve columns, leaving only
					 // the check step visible.
					 if(gridView1.Columns["IsRejected"] != null)
					 {
						  gridView1.Columns["IsRejected"].Visible = false;
					 }

					 if(gridView1.Columns["RejectedBy"] != null)
					 {
						  gridView1.Columns["RejectedBy"].Visible = false;
					 }

					 if(gridView1.Columns["RejectedDate"] != null)
					 {
						  gridView1.Columns["RejectedDate"].Visible = false;
					 }
				}
				else if(Invoicing.Fakturering.WorkFlowForInvoice != "CheckAndApproveAndReject")
				{
					 // Do not use workflow with reject. Hide the appropriate columns.
					 if(gridView1.Columns["IsApproved"] != null)
					 {
						  gridView1.Columns["IsApproved"].Visible = false;
					 }

					 if(gridView1.Columns["ApprovedBy"] != null)
					 {
						  gridView1.Columns["ApprovedBy"].Visible = false;
					 }

					 if(gridView1.Columns["ApprovedDate"] != null)
					 {
						  gridView1.Columns["ApprovedDate"].Visible = false;
					 }

					 if(gridView1.Columns["IsRejected"] != null)
					 {
						  gridView1.Columns["IsRejected"].Visible = false;
					 }

					 if(gridView1.Columns["RejectedBy"] != null)
					 {
						  gridView1.Columns["RejectedBy"].Visible = false;
					 }

					 if(gridView1.Columns["RejectedDate"] != null)
					 {
						  gridView1.Columns["RejectedDate"].Visible = false;
					 }
				}

				// ContractIdent is shown only when the constructor was asked to show contract
				// data.
				if(showContractData == false)
				{
					 if(gridView1.Columns["ContractIdent"] != null)
					 {
						  gridView1.Columns["ContractIdent"].Visible = false;
					 }
				}

				// Unapproved lists hide the columns that only mean something once an invoice has
				// been posted to the log.
				if(invoicesAreInLog == false)
				{
					 if(gridView1.Columns["InvoiceNumber"] != null)
					 {
						  gridView1.Columns["InvoiceNumber"].Visible = false;
					 }

					 if(gridView1.Columns["PaidDate"] != null)
					 {
						  gridView1.Columns["PaidDate"].Visible = false;
					 }

					 if(gridView1.Columns["AccountingPeriod"] != null)
					 {
						  gridView1.Columns["AccountingPeriod"].Visible = false;
					 }

					 if(gridView1.Columns["AccountingYear"] != null)
					 {
						  gridView1.Columns["AccountingYear"].Visible = false;
					 }

					 // Users without approve rights see IsApproved but cannot edit it.
					 // gridView1_ShowingEditor checks the same right again for each cell.
					 if(!ISYUser.ActiveUser.MayApproveInvoices && gridView1.Columns["IsApproved"] != null)
					 {
						  gridView1.Columns["IsApproved"].OptionsColumn.AllowEdit = false;
					 }

					 // Row colors come from two places. Format rules color each not-yet-handled
					 // row by InvoiceState 1, 2 or 3, and GridView_RowStyle colors the focused row
					 // the same way. Handled means approved under the two approve workflows and
					 // checked under any other.
					 if(useColorMarkingForInvoiceLists)
					 {
						  gridView1.RowStyle += new RowStyleEventHandler(GridView_RowStyle);

						  if(Invoicing.Fakturering.WorkFlowForInvoice == "CheckAndApprove" || Invoicing.Fakturering.WorkFlowForInvoice == "CheckAndApproveAndReject")
						  {
								AddGridFormatRule(gridView1, "[IsApproved] == false && [InvoiceState] == 1", InvoiceLegend.InvoiceErrorColor);
								AddGridFormatRule(gridView1, "[IsApproved] == false && [InvoiceState] == 2", InvoiceLegend.InvoiceDeviationColor);
								AddGridFormatRule(gridView1, "[IsApproved] == false && [InvoiceState] == 3", InvoiceLegend.InvoiceRegulationColor);
						  }
						  else
						  {
								AddGridFormatRule(gridView1, "[IsChecked] == false && [InvoiceState] == 1", InvoiceLegend.InvoiceErrorColor);
								AddGridFormatRule(gridView1, "[IsChecked] == false && [InvoiceState] == 2", InvoiceLegend.InvoiceDeviationColor);
								AddGridFormatRule(gridView1, "[IsChecked] == false && [InvoiceState] == 3", InvoiceLegend.InvoiceRegulationColor);
						  }
					 }
				}
				else
				{
					 // In log lists, posted invoices cannot have their check, approve, base date
					 // or due date override edited.
					 if(gridView1.Columns["IsChecked"] != null)
					 {
						  gridView1.Columns["IsChecked"].OptionsColumn.AllowEdit = false;
					 }
					 if(gridView1.Columns["IsApproved"] != null)
					 {
						  gridView1.Columns["IsApproved"].OptionsColumn.AllowEdit = false;
					 }
					 if(gridView1.Columns["InvoiceBaseDate"] != null)
					 {
						  gridView1.Columns["InvoiceBaseDate"].OptionsColumn.AllowEdit = false;
					 }
					 if(gridView1.Columns["DueDateOverride"] != null)
					 {
						  gridView1.Columns["DueDateOverride"].OptionsColumn.AllowEdit = false;
					 }
					 // Log lists show the accounting year and period columns only when the
					 // accounting parameter is on.
					 if(!displayAccountingYearAndAccountingPeriod)
					 {
						  if(gridView1.Columns["AccountingYear"] != null)
						  {
								gridView1.Columns["AccountingYear"].Visible = false;
						  }
						  if(gridView1.Columns["AccountingPeriod"] != null)
						  {
								gridView1.Columns["AccountingPeriod"].Visible = false;
						  }
					 }
				}
		  }

		  /// <summary>
		  /// Rebuilds both chosen lists from the focused view, which is either the main view or an
		  /// expanded detail view. Exact type checks sort rows into invoices and invoice lines;
		  /// null rows and other types are ignored.
		  /// </summary>
		  private void SetChosenObjects()
		  {
				// Clear out from last
				ChosenInvoices.Clear();
				ChosenInvoiceLines.Clear();

				int[] selectedRows = ((GridView)gridControl1.FocusedView).GetSelectedRows();
				if(selectedRows.Count() > 0)
				{
					 foreach(int i in selectedRows)
					 {
						  object obj = ((GridView)gridControl1.FocusedView).GetRow(i);
						  if(obj != null && obj.GetType() == typeof(Invoice))
						  {
								ChosenInvoices.Add((Invoice)obj);
						  }
						  else if(obj != null && obj.GetType() == typeof(InvoiceLine))
						  {
								ChosenInvoiceLines.Add((InvoiceLine)obj);
						  }
					 }
				}
		  }

		  private void ShowChosenInvoice()
		  {
				SetChosenObjects();

				if(ChosenInvoices != null && ChosenInvoices.Count() > 0)
				{
					 // Only the first chosen invoice is opened, and it is refused while it carries
					 // unsaved edits.
					 if(ChosenInvoices.First().IsInoviceChanged)
					 {
						  XtraMessageBox.Show(cJTApplicationText.GetUserMessage("SaveBeforeDetail"));
						  return;
					 }

					 InvoiceView invoiceView = new InvoiceView(ChosenInvoices.First());
					 invoiceView.ShowDialog();

					 // With a named parent form, the grid is only refreshed. Otherwise the list is
					 // reloaded for the chosen invoice's contract alone with the stored where
					 // clause, so invoices of other contracts leave the list.
					 if(!String.IsNullOrWhiteSpace(ParentForm.Name)) //e.g detalje mode
					 {
						  gridControl1.RefreshDataSource();
					 }
					 else //when Invoice main window
					 {
						  InvoicesInList = InvoiceDatabaseHandler.Instance.FetchInvoicesAndDetails(new List<int>() { ChosenInvoices.First().ContractId }, null, whereClause, invoicesAreInLog, true);
						  if(InvoicesInList != null)
						  {
								InvoicesInList = InvoicesInList.OrderByDescending(i => i.InvoicingYear).ThenByDescending(i => i.InvoicingPeriod).ToList();
						  }
						  gridControl1.DataSource = InvoicesInList;
					 }
				}
		  }

		  public void Save()
		  {
				try
				{
					 // Reading ListHasChanges first commits any open cell edit, so that edit is
					 // included in this save.
					 if(ListHasChanges == false)
					 {
						  return;
					 }

					 // All pending deletions run in one transaction. After each delete, its
					 // contract is updated: a type E invoice passes year and month 0 with its due
					 // date, and any other type passes its invoicing year and month with no date.
					 if(this.DeletedInvoices != null && DeletedInvoices.Count > 0)
					 {
						  string res = ActiveDatabase.DatabaseHandler.BeginTransaction();
						  if(res != "OK")
						  {
								throw new DatabaseException(res);
						  }

						  foreach(Invoice invoice in DeletedInvoices)
						  {
								res = InvoiceDatabaseHandler.Instance.DeleteInvoice(invoice.InvoiceID, invoicesAreInLog);
								if(res != "OK")
								{
									 throw new DatabaseException(res);
								}

								// Update ledeBelo info
								if(invoice.InvoiceTypeCode == "E")
								{
									 // small invoice
									 Invoicing.Fakturering.UpdateOneContract(invoice.ContractId, null, false, true, 0, 0, invoice.DueDate);
								}
								else
								{
									 // big invoice
									 Invoicing.Fakturering.UpdateOneContract(invoice.ContractId, null, false, true, invoice.InvoicingYear, invoice.InvoicingMonth, null);
								}
						  }

						  res = ActiveDatabase.DatabaseHandler.Commit();
						  if(res != "OK")
						  {
								throw new DatabaseException(res);
						  }

						  DeletedInvoices.Clear();
					 }

					 // Each changed invoice then saves itself. These saves run after the deletion
					 // commit, and the first non-OK result stops the loop.
					 if(InvoicesInList != null)
					 {
						  foreach(Invoice invoice in InvoicesInList.Where(i => i.IsInoviceChanged))
						  {
								string res = invoice.Save(invoicesAreInLog);
								if(res != "OK")
								{
									 throw new DatabaseException(res);
								}
						  }
					 }

					 // The flag is cleared only after every step returned OK. On a
					 // DatabaseException it stays set, the handler rolls back and the error is
					 // rethrown to the caller.
					 this.listHasChanges = false;
				}
				catch(DatabaseException error)
				{
					 ActiveDatabase.DatabaseHandler.Rollback();
					 throw error;
				}
		  }

		  /// <summary>
		  /// RowCellEvents
		  /// </summary>
		  /// <param name="sender"></param>
		  /// <param name="e"></param>
		  private void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		  {
				// Any cell edit marks its invoice for Save. Unchecking an approved invoice also
				// clears its approval, approver and approval date, so approval stays tied to the
				// check.
				Invoice invoice = (Invoice)((GridView)gridControl1.MainView).GetRow(e.RowHandle);
				invoice.IsInoviceChanged = true;

				// Mark list as changed, so that the user may enter data to be saved
				ListHasChanges = true;

				// Remove approve if the invoice is unchecked
				if(invoice.IsChecked == false && invoice.IsApproved)
				{
					 invoice.IsApproved = false;
					 invoice.ApprovedBy = null;
					 invoice.ApprovedDate = null;
				}
		  }

		  /// <summary>
		  /// Creates one correction for each chosen invoice. A failed call shows its message and
		  /// the loop goes on; the value returned is the invoice id from the last call, or 0 when
		  /// nothing was chosen.
		  /// </summary>
		  private int CreateCorrection()
		  {
				int totalAmount = 0;
				int invoiceID = 0;
				SetChosenObjects();

				if(ChosenInvoices.Count > 0)
				{
					 foreach(Invoice invoice in ChosenInvoices)
					 {
						  string result = new Invoicing.Fakturering().CreateCorrection(invoice.InvoiceID.ToString(), null, out invoiceID, out totalAmount);

						  if(result != "OK")
						  {
								XtraMessageBox.Show(result);
						  }
					 }
				}
				return invoiceID;
		  }

		  /// <summary>
		  /// Chosen invoice lines take precedence: their ids all go into one call for the invoice
		  /// of the first line. Otherwise each chosen invoice is credited whole. The value returned
		  /// comes from the last call's out parameter, or 0 when nothing was chosen.
		  /// </summary>
		  private int CreateCredit()
		  {
				int totalAmount = 0;
				SetChosenObjects();

				if(ChosenInvoiceLines.Count > 0)
				{
					 List<int> IDs = new List<int>();

					 foreach(InvoiceLine line in ChosenInvoiceLines)
					 {
						  IDs.Add(line.InvoiceLineId);
					 }

					 string result = new Invoicing.Fakturering().CreateCredit(ChosenInvoiceLines[0].InvoiceId.ToString(), IDs, out totalAmount);

					 if(result != "OK")
					 {
						  XtraMessageBox.Show(result);
					 }
				}
				else if(ChosenInvoices.Count > 0)
				{
					 foreach(Invoice invoice in ChosenInvoices)
					 {
						  string result = new Invoicing.Fakturering().CreateCredit(invoice.InvoiceID.ToString(), null, out totalAmount);

						  if(result != "OK")
						  {
								XtraMessageBox.Show(result);
						  }
					 }
				}

				// Returns the ID of the (last) credit invoice made, which Fakturering.CreateCredit
				// gives in its out parameter; the part-credit branch opens that invoice.
				return totalAmount;
		  }

		  /// <summary>
		  /// Raises ISYInvoiceListChanged only when someone has subscribed.
		  /// </summary>
		  private void SendUpdateMessage()
		  {
				if(ISYInvoiceListChanged != null)
				{
					 ISYInvoiceListChanged(this, new EventArgs());
				}
		  }

		  /// <summary>
		  /// Decides for each cell whether its editor may open. The approve cell needs a checked
		  /// invoice, approve rights and valid accounts; the check cell needs the right to generate
		  /// invoicing data. Columns are matched by their Name property.
		  /// </summary>
		  private void gridView1_ShowingEditor(object sender, CancelEventArgs e)
		  {
				var view = sender as GridView;
				if(view == null)
				{
					 return;
				}

				// Disallowes toggling of Godkjent flag to be off at click event
				if(view.FocusedColumn.Name.Equals("colIsApproved"))
				{
					 var invoice = view.GetFocusedRow() as Invoice;

					 if(invoice != null)
					 {
						  if(!invoice.IsChecked)
						  {
								e.Cancel = true;
								return;
						  }

						  // Check if we may change approve status for invoice
						  if(!ISYUser.ActiveUser.MayApproveInvoices)
						  {
								e.Cancel = true;
								return;
						  }
					 }

					 if(invoice.AccountsIsNotValid)
					 {
						  XtraMessageBox.Show(cJTApplicationText.GetUserMessage("INVOICEERROR"));
						  e.Cancel = true;
						  return;
					 }
				}
				// I the invoice has posted to general ledger then the checked flag is locked.
				else if(view.FocusedColumn.Name.Equals("colIsChecked"))
				{
					 Invoice invoice = view.GetFocusedRow() as Invoice;
					 if(invoice != null)
					 {
						  if(!ISYUser.ActiveUser.MayGenerateInvoicingData)
						  {
								e.Cancel = true;
						  }
					 }
				}
		  }

		  private void gridView1_RowCellStyle(object sender, RowCellStyleEventArgs e)
		  {
				// Grays the approve cell of unchecked invoices, matching the rule in
				// gridView1_ShowingEditor that blocks editing there.
				if(e.Column.Name == "colIsApproved" && this.ShouldBeReadOnly(gridView1, e.RowHandle))
				{
					 e.Appearance.BackColor = Color.LightGray;
				}
		  }

		  /// <summary>
		  /// Returns true only for an invoice row that is not checked. Rows that are not invoices
		  /// return false.
		  /// </summary>
		  private bool ShouldBeReadOnly(GridView gridView, Int32 rowHandle)
		  {
				Invoice invoice = gridView.GetRow(rowHandle) as Invoice;
				if(invoice != null && !invoice.IsChecked)
				{
					 return true;
				}
				return false;
		  }

		  private void gridControl1_DoubleClick(object sender, EventArgs e)
		  {
		  }

		  private void gridControl1_MouseDown(object sender, MouseEventArgs e)
		  {
				// A left double click opens the chosen invoice and marks the mouse event as
				// handled, so the grid does not act on the same click as well.
				if(e.Button == MouseButtons.Left && e.Clicks == 2)
				{
					 ShowChosenInvoice();
					 DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e).Handled = true;
				}
		  }

		  private void gridView1_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
		  {
				GridView gridView = (GridView)sender;
				GridCellInfo gridCellInfo = (GridCellInfo)e.Cell;
				// Only the ContractIdent cell is painted, in the error color, when the row's
				// invoice has invalid accounts. The row is read from the main view using the
				// handle given.
				if(e.Column == gridView1.Columns["ContractIdent"])
				{
					 Invoice invoice = (Invoice)((GridView)gridControl1.MainView).GetRow(e.RowHandle);
					 if(invoice != null && invoice.AccountsIsNotValid)
					 {
						  e.Appearance.BackColor = InvoiceLegend.InvoiceErrorColor;
					 }
				}
		  }

		  /// <summary>
		  /// Colors only the focused row; every other row gets its color from the format rules
		  /// added in SetDataSource. Invoices that count as handled under the workflow keep the
		  /// default colors.
		  /// </summary>
		  private void GridView_RowStyle(object sender, RowStyleEventArgs e)
		  {
				GridView gridView = sender as GridView;
				if(e.RowHandle != gridView.FocusedRowHandle)
				{
					 return;
				}

				Invoice invoice = gridView.GetRow(e.RowHandle) as Invoice;
				if(invoice == null)
				{
					 return;
				}

				if(Invoicing.Fakturering.WorkFlowForInvoice == "CheckAndApprove" || Invoicing.Fakturering.WorkFlowForInvoice == "CheckAndApproveAndReject")
				{
					 if(invoice.IsApproved)
					 {
						  return;
					 }
				}
				else
				{
					 if(invoice.IsChecked)
					 {
						  return;
					 }
				}

				if(invoice.InvoiceState == 1)
				{
					 e.Appearance.BackColor = InvoiceLegend.InvoiceErrorColor;
				}
				else if(invoice.InvoiceState == 2)
				{
					 e.Appearance.BackColor = InvoiceLegend.InvoiceDeviationColor;
				}
				else if(invoice.InvoiceState == 3)
				{
					 e.Appearance.BackColor = InvoiceLegend.InvoiceRegulationColor;
				}

				// HighPriority lets this color win over the focused-row appearance. State 0 leaves
				// the row unchanged.
				if(invoice.InvoiceState != 0)
				{
					 e.HighPriority = true;
				}
		  }
        #endregion

        #region Procedure is released to invoice
        private void ExecuteInvoicing()
        {
            try
            {
                #region Invoicing checks
                #region Check if use right privileges
                // Either of the two rights is enough to run invoicing.
                if (!ISYUser.ActiveUser.MayGenerateInvoicingData && !ISYUser.ActiveUser.MayApproveInvoices)
				  {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NoPrivilegesExecuteInvoicing"), cStartData.JTAppMainName);
                    return;
				  }
                #endregion

                #region Check if there are unsaved changes
                // Invoicing works from the saved database state, so unsaved grid edits stop the
                // run here.
                if (ListHasChanges)
				  {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SaveBeforeExecuteInvoicing"), cStartData.JTAppMainName);
                    return;
				  }
                #endregion

                #region Validate counter year and period if used
                accountingYear = 0;
                accountingPeriod = 0;
                // Both values must parse as integers. For example, year "2024" and period "7" give
                // 2024 and 7, while an empty period stops with a message.
                if (displayAccountingYearAndAccountingPeriod)
				  {
                    if (accountingYearText.EditValue == null || !int.TryParse(accountingYearText.EditValue.ToString(), out accountingYear) || accountingPeriodLookUp.EditValue == null || !int.TryParse(accountingPeriodLookUp.EditValue.ToString(), out accountingPeriod))
					   {
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("INVYEARNOTENTERED"), cStartData.JTAppMainName);
                        return;
					   }
				  }
                #endregion

                #region Check if user click on OK or Cancel button when invoicing is going to be executed and show how many contracts is going to be executed
                List<Invoice> shownInvoices = InvoicesShown;

                // Counts distinct contracts among the ready invoices shown. Ready invoices on
                // contracts 7, 7 and 9 count as 2.
                int numberOfContractsToBeInco = GetInvoicesReadyForInvoicing(shownInvoices).GroupBy(invoice => invoice.ContractId).Select(group => group.First()).Count();

                String waitText = cJTApplicationText.GetUserMessage("NOOFCONTRACTSINV", numberOfContractsToBeInco.ToString());
                // The question shows the contract count, and No ends the run before anything
                // changes.
                if (FDVUserMessage.cUserMessage.AskMessageYesNo(waitText, cStartData.JTAppMainName) == "No")
                    return;
                #endregion
                #endregion



                #region Execute invoicing method to update invoicing data for approved invoices
                // The parameter selects a blocking run on the UI thread behind a wait form;
                // otherwise a background worker runs it. Errors from the worker path come back in
                // RunWorkerCompleted, not in the catch blocks below.
                if (cStartData.GetJTParameterBool("DoNotUseBGEForInvoicing"))
                {
                    ExecuteInvoicingUsingWaitForm();
                }
                else
                {
                    ExecuteInvoicingUsingProgressBar();
                }
                #endregion
            }
            catch (DatabaseException error)
            {
                cUserMessage.ShowMessage(error.DatabaseMessage, cStartData.JTAppMainName);
            }
            catch (Exception error)
            {
                cUserMessage.ShowMessage(error.Message, cStartData.JTAppMainName);
            }
        }

        private void ExecuteInvoicingUsingWaitForm()
        {
            // Refresh paints the wait form before TransferToLog blocks the UI thread.
            using (JTWaitForm waitForm = new JTWaitForm(cJTApplicationText.GetUserMessage("INVOICINGWAIT"), true))
            {
                waitForm.Show();
                waitForm.Refresh();
                this.TransferToLog();
                waitForm.Close();
            }

            // The reload with the current filters shows the list as it stands after the transfer.
            SetDataSource(null, FilterWhere(), false);
        }

        private void ExecuteInvoicingUsingProgressBar()
        {
            // The progress form opens before the worker starts, so its label is in place for the
            // first progress report.
            ShowProgressBar();

            // Start background worker
            bgwInvoicing = new BackgroundWorker();
            // Reporting must be enabled for the progress codes to arrive, and cancellation must be
            // supported for the cancel button to have any effect.
            bgwInvoicing.WorkerReportsProgress = true;
            bgwInvoicing.WorkerSupportsCancellation = true;
            bgwInvoicing.DoWork += new DoWorkEventHandler(this.BackgroundWorkerInvoicing_DoWork);
            bgwInvoicing.ProgressChanged += new ProgressChangedEventHandler(this.BackgroundWorkerInvoicing_ProgressChanged);
            bgwInvoicing.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.BackgroundWorkerInvoicing_RunWorkerCompleted);
            bgwInvoicing.RunWorkerAsync();
        }
        #endregion



        #region Selection of invoices ready for invoicing
        /// <summary>
        /// Selects the invoices counted as ready for the workflow. Under CheckAndApprove, a checked
        /// but unapproved invoice is left out; with reject, a rejected one is left out too; under
        /// any other workflow, checked alone is enough.
        /// </summary>
        private List<Invoice> GetInvoicesReadyForInvoicing(List<Invoice> invoices)
        {
            List<Invoice> invoicesSelected;

            if (Invoicing.Fakturering.WorkFlowForInvoice == "CheckAndApprove")
            {
                invoicesSelected = invoices.Where(x => x.IsChecked && x.IsApproved).ToList();

            }
            else if (Invoicing.Fakturering.WorkFlowForInvoice == "CheckAndApproveAndReject")
            {
                invoicesSelected = invoices.Where(x => x.IsChecked && x.IsApproved && !x.IsRejected).ToList();
            }
            else
            {
                invoicesSelected = invoices.Where(x => x.IsChecked).ToList();
            }
            return invoicesSelected;
        }
        #endregion

        #region Transfer data to invoice log
        /// <summary>
        /// Runs on the UI thread for the wait-form path and on the worker thread from DoWork. The
        /// grid rows are then read through Invoke, because the grid belongs to the UI thread. Only
        /// ids of ready invoices are passed on, together with the accounting fields and the worker,
        /// which is null for the wait-form path.
        /// </summary>
        private void TransferToLog(BackgroundWorker bgwInvoicing = null)
        {
            // Get a list of all the invoices to be prosessed.
            List<Invoice> shownInvoices = InvokeRequired ? (List<Invoice>)Invoke(new Func<List<Invoice>>(() => InvoicesShown)) : InvoicesShown;

            // Execute invoice 
            Invoicing.Fakturering.TransferToLog(
                GetInvoicesReadyForInvoicing(shownInvoices).Select(x => x.InvoiceID).ToList(), accountingYear, accountingPeriod, bgwInvoicing);
        }
        #endregion

        #region Progress messages
        /// <summary>
        /// Message templates loaded when the control is constructed. The transfer and generation
        /// messages receive the stage percentage through String.Format.
        /// </summary>
        private string progressTransferringInvoicingDataToInvoiceHistory = cJTApplicationText.GetUserMessage("ProgressTransferringInvoicingDataToInvoiceHistory");
        private string progressPreparingCreationOfInvoiceFiles = cJTApplicationText.GetUserMessage("ProgressPreparingCreationOfInvoiceFiles");
        private string progressGeneratingInvoiceLinesForExternalAccSystem = cJTApplicationText.GetUserMessage("ProgressGeneratingInvoiceLinesForExternalAccSystem");
        private string progressSavingDataToDebugTable = cJTApplicationText.GetUserMessage("ProgressSavingDataToDebugTable");


        #endregion

        #region Setup and use of progress form
        /// <summary>
        /// Must run on the UI thread after a run. It closes and disposes the form and drops every
        /// reference so the next run builds fresh controls.
        /// </summary>
        private void HideProgressBar()
        {
            this.progressForm.Close();
            this.progressForm.Dispose();
            this.progressForm = null;
            this.progressBar = null;
            this.progressLabel = null;
            this.progressCancelButton = null;
        }

        /// <summary>
        /// Builds a modeless form without a control box, with a marquee bar, a text label and a
        /// cancel button. It stays open until HideProgressBar closes it.
        /// </summary>
        private void ShowProgressBar()
        {
            this.progressForm = new DevExpress.XtraEditors.XtraForm();

            this.progressForm.ControlBox = false;
            this.progressForm.MaximizeBox = false;
            this.progressForm.MinimizeBox = false;
            this.progressForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.progressForm.Size = new System.Drawing.Size(700, 150);

            this.progressBar = new DevExpress.XtraEditors.MarqueeProgressBarControl();
            this.progressBar.Location = new System.Drawing.Point(10, 10);
            this.progressBar.Size = new System.Drawing.Size(660, 30);
            this.progressForm.Controls.Add(progressBar);

            this.progressLabel = new DevExpress.XtraEditors.LabelControl();
            this.progressLabel.Location = new System.Drawing.Point(10, 50);
            this.progressLabel.Font = cJTFonts.HeaderFont();
            this.progressLabel.Size = new System.Drawing.Size(660, 30);
            this.progressForm.Controls.Add(progressLabel);

            this.progressCancelButton = new DevExpress.XtraEditors.SimpleButton();
            this.progressCancelButton.Location = new System.Drawing.Point(240, 80);
            this.progressCancelButton.Size = new System.Drawing.Size(200, 30);
            this.progressCancelButton.Text = cJTApplicationText.GetUserMessage("BTNCancel");
            this.progressCancelButton.Click += new EventHandler(this.ProgressCancelButton_Click);
            this.progressForm.Controls.Add(progressCancelButton);

            this.progressForm.Show();
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending on the worker. The run stops early only if the
        /// code it runs checks that flag.
        /// </summary>
        private void ProgressCancelButton_Click(object sender, EventArgs e)
        {
            if (this.bgwInvoicing != null && this.bgwInvoicing.WorkerSupportsCancellation == true)
            {
                this.bgwInvoicing.CancelAsync();
            }
        }

        /// <summary>
        /// Called from ProgressChanged, which BackgroundWorker raises on the thread that started
        /// it, so the label is updated from the UI thread.
        /// </summary>
        private void UpdateProgress(String progressText)
        {
            this.progressLabel.Text = progressText;
        }
        #endregion

        #region Backgroundworker events
        /// <summary>
        /// Runs on a pool thread, and the worker is passed on so the transfer can report progress
        /// through it.
        /// </summary>
        private void BackgroundWorkerInvoicing_DoWork(object sender, DoWorkEventArgs e)
        {
            var selectedBackgroundWorker = sender as BackgroundWorker;

            TransferToLog(selectedBackgroundWorker);
        }

        /// <summary>
        /// Decodes the progress value: 1000 and 2000 select fixed messages; up to 100 fills the
        /// transfer message with that value; 101 to 200 fills the generation message with the value
        /// minus 100. For example, 150 shows the generation message with 50. Any other value leaves
        /// the label empty.
        /// </summary>
        private void BackgroundWorkerInvoicing_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            String progressText = "";

            if(e.ProgressPercentage == 1000)
            {
                progressText = progressPreparingCreationOfInvoiceFiles;
            }
            else if (e.ProgressPercentage == 2000)
            {
                progressText = progressSavingDataToDebugTable;
            }
            else if (e.ProgressPercentage <= 100)
            {
                progressText = String.Format(progressTransferringInvoicingDataToInvoiceHistory, e.ProgressPercentage.ToString());
            }
            else if (e.ProgressPercentage <= 200)
            {
                progressText = String.Format(progressGeneratingInvoiceLinesForExternalAccSystem, (e.ProgressPercentage - 100).ToString());
            }
            UpdateProgress(progressText);
        }

        /// <summary>
        /// Runs on the UI thread after the work ends, whether it succeeded, failed or was
        /// cancelled. An error is shown before the form closes and the list is reloaded with the
        /// current filters.
        /// </summary>
        private void BackgroundWorkerInvoicing_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                #region Handle going back to invoice main window
                if (e.Error != null)
                {
                    cUserMessage.ShowMessage(e.Error.Message, cStartData.JTAppMainName);
                }
                HideProgressBar();
                SetDataSource(null, FilterWhere(), false);
                #endregion
            }
            finally
            {
                // Cleared in finally so the cancel button finds no worker even when the reload
                // above throws.
                this.bgwInvoicing = null;
            }
        }
        #endregion
    }
}
