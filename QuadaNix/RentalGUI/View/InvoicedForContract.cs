/*
 * Shows the invoice lines of one lease contract in a read-only DevExpress grid and lets the user
 * open the invoice behind a selected line. The host calls UpdateData with a contract id. It loads
 * the contract's invoices and invoice lines and gives the lines to the binding source. The
 * invoices stay in a field that the unbound-column handler searches to fill in type, year, period
 * and due date for each row. On Load, a stored field list sets column visibility, captions, widths
 * and order, and then those four invoice columns are pinned to the front. A toolbar button or a
 * double-click collects the selected lines and opens the first one's invoice in a modal
 * InvoiceView.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Layout;
using FDVLib;
using InitiativeModule.Localization;
using RentalModule.Database;
using RentalModule.Model;
using RentalModule.Model.Invoices;
using RentalModule.View;
using DevExpress.XtraGrid.Views.Grid.Accessibility;
using DevExpress.XtraGrid.Localization;
using DevExpress.XtraGrid.ViewInfo;
using DevExpress.XtraGrid.Columns;

namespace QuadaNix.RentalGUI.View
{
    /// <summary>
    /// Lists every invoice line for one lease contract. Year, period, due date and type come from
    /// the line's invoice header through unbound columns.
    /// </summary>
    public class InvoicedForContract : XtraUserControl
    {

        /// <summary>
        /// Grid data source, created in the constructor. Its DataSource is assigned only in
        /// SetFilter.
        /// </summary>
        private System.Windows.Forms.BindingSource fakturalinjerBindingSource;
        /// <summary>
        /// Invoice headers of the current contract, filled by UpdateData. The unbound-column
        /// handler searches this list for every row, so it stays null until UpdateData has run.
        /// </summary>
        private List<RentalModule.Model.Invoices.Invoice> allInvoicesForContract;
        /// <summary>
        /// Invoice lines of the current contract, filled by UpdateData. SetFilter binds this list
        /// to the grid.
        /// </summary>
        private List<RentalModule.Model.Invoices.InvoiceLine> allInvoiceLinesForContract;

        /// <summary>
        /// Backing field for ChosenInvoices, rebuilt by SetChosenObjects on every open request.
        /// </summary>
        List<InvoiceLine> _ChosenInvoices = null;
        /// <summary>
        /// Lazily created so callers never see null.
        /// </summary>
        List<InvoiceLine> ChosenInvoices
        {
            get
            {
                if (_ChosenInvoices == null)
                    _ChosenInvoices = new List<InvoiceLine>();
                return _ChosenInvoices;
            }
            // Setting null is allowed: the next read of the getter creates a fresh empty list.
            set
            {
                _ChosenInvoices = value;
            }
        }

        /// <summary>
        /// Rebuilds ChosenInvoices from the current grid selection. ShowChosenInvoice calls it just
        /// before it reads the list.
        /// </summary>
        void SetChosenObjects()
        {
            ChosenInvoices.Clear();
            // Only the rows selected in the focused view are collected, and a row that is not
            // exactly an InvoiceLine is skipped (a subclass would be skipped too). The list is
            // cleared first, so an empty selection leaves it empty.
            int[] rowHandles = ((GridView)gridControl1.FocusedView).GetSelectedRows();
            if (rowHandles.Count() > 0)
            {
                foreach (int rowHandle in rowHandles)
                {
                    // The cast assumes the focused view is a GridView. The grid's view collection
                    // holds only gridView, so that is the view these handles refer to.
                    var row = ((GridView)gridControl1.FocusedView).GetRow(rowHandle);
                    if (row != null && row.GetType() == typeof(InvoiceLine))
                    {
                        ChosenInvoices.Add((InvoiceLine)row);
                    }
                }
            }
        }

        /// <summary>
        /// InitializeComponent must run first, because it creates gridControl1, panelControl3 and
        /// the columns that the rest of the constructor uses.
        /// </summary>
        public InvoicedForContract()
        {
            InitializeComponent();

            // The binding source is attached while it is still empty. Later data arrives by
            // swapping its DataSource in SetFilter, and the grid stays bound to the same source.
            fakturalinjerBindingSource = new System.Windows.Forms.BindingSource();
            gridControl1.DataSource = fakturalinjerBindingSource;
            // The toolbar is built here in code, not in the designer, and docked into
            // panelControl3. Its item tags ("showdetails") are what Toolbar_ItemClicked compares
            // against.
            var temp = new cJTDevExToolStrip(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "Get");
            temp.Name = "toolbar";
            temp.Dock = System.Windows.Forms.DockStyle.Bottom;
            // The caption comes from the localization table under the key "ShowInvoice". "ZoomIn"
            // is passed as the item's image name.
            temp.AddToolbarItem("showdetails", cJTApplicationText.GetUserMessage("ShowInvoice"), "", "ZoomIn");
            temp.ItemClicked += new EventHandler(Toolbar_ItemClicked);

            // Double-click takes the same path as the toolbar button.
            gridControl1.DoubleClick += GridControl1_DoubleClick;

            ((GridView)gridControl1.FocusedView).OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
            ((GridView)gridControl1.FocusedView).OptionsView.ShowFooter = true;
            ((GridView)gridControl1.FocusedView).OptionsMenu.EnableGroupPanelMenu = true;
            ((GridView)gridControl1.FocusedView).OptionsMenu.EnableColumnMenu = true;
            ((GridView)gridControl1.FocusedView).OptionsMenu.EnableFooterMenu = true;

            // panelControl3 is docked to the top of groupControl3, so the toolbar sits above the
            // grid even though the toolbar is docked Bottom inside its panel.
            this.panelControl3.Controls.Add(temp);

            // Column layout is applied on Load rather than in the constructor.
            this.Load += InvoicedForContract_Load;
        }

        /// <summary>
        /// Opens whatever rows are currently selected, not necessarily the row under the pointer,
        /// because ShowChosenInvoice reads the selection.
        /// </summary>
        private void GridControl1_DoubleClick(object sender, EventArgs e)
        {
            ShowChosenInvoice();
        }

        /// <summary>
        /// Applies a field list to a view in two passes. The first pass sets visibility, caption
        /// and width for each column and hides unlisted ones. The second pass renumbers the visible
        /// columns into a compact order behind the four pinned invoice columns. A null view or list
        /// makes the method return without changes.
        /// </summary>
        public void SetGridColumnsForFieldInfoList(DevExpress.XtraGrid.Views.Base.ColumnView columnView, List<FieldInfo> fieldInfos)
        {
            if (columnView == null || fieldInfos == null)
                return;

            //Sets visibility and positions of columns as given in the fieldlist
            foreach (DevExpress.XtraGrid.Columns.GridColumn col in columnView.Columns)
            {
                // Field names are matched case-insensitively. A grid column with no matching
                // field-list entry is hidden, so a column added to the grid only shows up once the
                // category's field list names it.
                var fieldInfo = fieldInfos.Where(fi => fi.FieldName.ToLower() == col.FieldName.ToLower()).FirstOrDefault();
                if (fieldInfo != null)
                {
                    // This PositionIndex is only provisional; the renumbering pass below replaces
                    // it with a compact index.
                    col.VisibleIndex = fieldInfo.PositionIndex;
                    // An empty label keeps the column's designer caption.
                    if (!string.IsNullOrEmpty(fieldInfo.Label))
                    {
                        col.Caption = fieldInfo.Label;
                    }
                    // A column listed with Visible false stays hidden and is dropped from the
                    // renumbering by the Where filter below.
                    col.Visible = fieldInfo.Visible;
                    // A width of 0 in the field list means the column keeps its current width.
                    if (fieldInfo.Width != 0)
                        col.Width = fieldInfo.Width;
                }
                else
                    col.Visible = false;
            }

            //REorganizes visiibility indexes
            // Now sort the visible columns by VisibleIndex (which is set either from the fieldlist based on PositionIndex or defined here
            // Then re-set the VisibleIndex's according to their orders in the every GridColumn instance, 
            // otherwise the visibleindexes are scattered between e.g. -1195 and +23.

            //Organize after visible columns and their positons
            var filteredCols = columnView.Columns
                .Join(fieldInfos,
                        column => column.FieldName.ToLower(),
                        fieldInfo => fieldInfo.FieldName.ToLower(),
                        (column, fieldInfo) => new
                        {
                            column = column,
                            fieldInfo = fieldInfo
                        })
                .Where(pair => pair.column.Visible)
                .OrderBy(pair => pair.fieldInfo.PositionIndex)
                .Select(pair => new { Column = pair.column, PositionIndex = pair.fieldInfo.PositionIndex });

            //Set columns. that are to be shown first
            colInvoiceTypeName.Visible = true;
            // These four unbound columns are forced visible and placed first whatever the field
            // list says, because their values come from the invoice header, not from the line.
            // Their indexes are written after filteredCols is built, but filteredCols is lazy and
            // is only enumerated in the loop below, so it sees these captions and visibility
            // flags.
            colInvoiceTypeName.Caption = cJTApplicationText.GetUserMessage("INVTYPE");
            // Forcing these columns visible here means the Visible filter in filteredCols keeps
            // them if the field list also names them. In that case the loop below gives them a
            // later index after all.
            colInvoiceYear.Visible = true;
            // Year, period and due date captions come from the localization keys "YEAR",
            // "Mperiode" and "REPDUEDATE".
            colInvoiceYear.Caption = cJTApplicationText.GetUserMessage("YEAR");
            colInvoicePeriod.Visible = true;
            colInvoicePeriod.Caption = cJTApplicationText.GetUserMessage("Mperiode");
            colInvoicedDate.Visible = true;
            colInvoicedDate.Caption = cJTApplicationText.GetUserMessage("REPDUEDATE");

            // Example: with the four fixed columns at 0 to 3, the first field-list column ordered
            // by PositionIndex gets 4, the next gets 5, and so on, however large or negative the
            // stored PositionIndex values are.
            int i = 0;
            // Indexes are set in this fixed order, so type, year, period and due date read left to
            // right at 0, 1, 2 and 3.
            colInvoiceTypeName.VisibleIndex = i; i++;
            colInvoiceYear.VisibleIndex = i; i++;
            colInvoicePeriod.VisibleIndex = i; i++;
            colInvoicedDate.VisibleIndex = i; i++;

            // Enumerating filteredCols runs the join now. If one field name appears twice in the
            // field list, the column is yielded twice and keeps the later of its two indexes.
            foreach (var column in filteredCols)
            {
                column.Column.VisibleIndex = i;
                i++;
            }
        }

        /// <summary>
        /// Runs when the control is first loaded, after the constructor, so the field-list layout
        /// overrides the designer's VisibleIndex values.
        /// </summary>
        private void InvoicedForContract_Load(object sender, EventArgs e)
        {

            // Adds the conditional formatting entry to the column menu that the constructor
            // enabled.
            gridView.OptionsMenu.ShowConditionalFormattingItem = true;

            // Applies the "LEAINVOICELINECONTRACT" field list, then re-pins the four invoice
            // columns first.
            SetGridColumnsForFieldInfoList(gridView, FieldInfosDetail);

        }

        /// <summary>
        /// Fieldinformation, der skal bruges til at opsætte visninger w.r.t. synlighed, label og position
        /// </summary>
        public static List<FieldInfo> FieldInfosDetail
        {
            // Each read calls GetFieldInfosForCategory again with the fixed category
            // "LEAINVOICELINECONTRACT".
            get { return FieldInfo.GetFieldInfosForCategory("LEAINVOICELINECONTRACT"); }
        }

        /// <summary>
        /// Dispatches toolbar clicks by the clicked item's tag text. A tag that matches neither
        /// branch does nothing.
        /// </summary>
        private void Toolbar_ItemClicked(object sender, EventArgs e)
        {
            // Assumes every toolbar click carries ItemClickEventArgs with a non-null Tag; other
            // event args would make this cast throw.
            string tagText = ((ItemClickEventArgs)e).Item.Tag.ToString();
            if (tagText == "showrental")
            {
                // Rebinds the full line list already loaded, with no new fetch.
                SetFilter();
            }
            else if (tagText == "showdetails")
            {
                ShowChosenInvoice();
            }
        }

        /// <summary>
        /// Collects the selection and, if at least one line is chosen, fetches that line's invoice
        /// with its details and shows it. With no selection nothing happens.
        /// </summary>
        private void ShowChosenInvoice()
        {
            SetChosenObjects();
            if (ChosenInvoices.Count > 0)
            {
                // Only the first chosen line is opened, even when several rows are selected.
                RentalModule.Model.Invoices.Invoice invoice = InvoiceDatabaseHandler.Instance.FetchInvoiceAndDetails(0, ChosenInvoices.First().InvoiceId, true);
                // Nothing opens when the fetch returns null.
                if (invoice != null)
                {
                    InvoiceView newForm = new InvoiceView(invoice);
                    // ShowDialog blocks until the invoice window closes. The grid is not reloaded
                    // afterwards, so changes made there only show after the next UpdateData.
                    newForm.ShowDialog();
                }
            }

        }

        // Sets filter for all lines i.e. distinct for all invoicelines
        // datesource records comes from allInvoiceLinesForContract that has been populated in UpdateData 
        private void SetFilter()
        {
            // Assigning the list makes the grid rebind and ask again for all unbound cell values.
            // A null list leaves the grid with no rows.
            fakturalinjerBindingSource.DataSource = allInvoiceLinesForContract;
        }

        /// <summary>
        /// contractId must parse as an Int32, otherwise Convert.ToInt32 throws before anything is
        /// fetched. The invoices are loaded before the lines and before SetFilter, because the
        /// unbound column handler reads allInvoicesForContract as soon as the grid binds the lines.
        /// </summary>
        public void UpdateData(string contractId)
        {
            // The single contract id is wrapped in a list because both fetch methods take a list
            // of contract ids.
            List<int> contractIds = new List<int>();
            contractIds.Add(Convert.ToInt32(contractId));
            // Both fetches receive the same arguments. Only the contract list is filled here, and
            // the two null arguments and two true flags are passed unchanged to the database
            // handler.
            allInvoicesForContract = InvoiceDatabaseHandler.Instance.FetchInvoices(contractIds, null, null, true, true);
            allInvoiceLinesForContract = InvoiceDatabaseHandler.Instance.FetchInvoiceLines(contractIds, null, null, true, true);
            SetFilter();
        }

        /// <summary>
        /// Adds user explanatory unbound columns 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridView_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            // Only reads are served; IsGetData false would be a write, and the view is set
            // non-editable. Rows of any other exact type get no unbound values.
            if (e.Row != null && e.Row.GetType() == typeof(InvoiceLine) && e.IsGetData)
            {
                // Each row looks up its invoice in allInvoicesForContract by a linear search. A
                // line whose invoice is not in that list leaves all four unbound cells empty. This
                // relies on UpdateData having filled allInvoicesForContract before the binding
                // source gets its data.
                var inv = allInvoicesForContract.Where(i => i.InvoiceID == ((InvoiceLine)e.Row).InvoiceId).FirstOrDefault();
                // Each cell looks up the invoice again, so a grid of n lines and m invoices costs
                // about n times m comparisons for each unbound column shown.
                if (inv != null)
                {
                    // Unbound values are chosen by the column's Name, not its FieldName, so
                    // renaming one of these columns in the designer blanks its cells.
                    if (e.Column.Name == "colInvoicePeriod") { e.Value = inv.PeriodText; }
                    else if (e.Column.Name == "colInvoiceYear") { e.Value = inv.InvoicingYear; }
                    else if (e.Column.Name == "colInvoicedDate") { e.Value = inv.DueDate.HasValue ? inv.DueDate.Value.ToShortDateString() : ""; }
                    else if (e.Column.Name == "colInvoiceTypeName") { e.Value = inv.InvoiceTypeName; }
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container when called from Dispose rather than from a
            // finalizer. The base call then disposes child controls, including the grid and the
            // toolbar added in the constructor.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer-built layout: a group box holds the toolbar panel on top and the grid filling
        /// the rest. Every column and lookup editor is declared here with read-only options, and
        /// the initial sort is set to year, then period, then due date, all descending. Those three
        /// are String unbound columns, so they sort as text. For example, year "2024" comes before
        /// "2023", but the due dates order by the characters of the culture's short date format.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupControl3 = new DevExpress.XtraEditors.GroupControl();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colInvoiceTypeName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoiceYear = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoicePeriod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoicedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoiceId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvoiceLineId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLeaseDetId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLeaseDetType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPeriodsStartDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPeriodsNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPeriodRule = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProBldName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProFloorName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProFlatName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProZoneName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProRoomName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProLandName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProGroundName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProCodeLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colProBldCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProBldCodeLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this.ProBldCodeLookUpEditView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colProFloorCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProFloorLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this.ProFloorLookUpEditView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colProFlatCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProFlatLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this.ProFlatLookUpEditView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colProZoneCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProZoneLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this.ProZoneLookUpEditView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colProRoomCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProRoomLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this.ProRoomLookUpEditView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colProLandCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProLandLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this.ProLandLookUpEditView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colProGroundCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ProGroundLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this.ProGroundLookUpEditView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colPeriodRuleDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAccountsForLineIsNotValid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLealeaseId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLeaseContract = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostPrYear = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostPrMonth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostPrUnit = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostPrArea = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colArea = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNoOfUnits = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostAddDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostCategoryDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CostCategoryLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colCostArticle = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CostArticleLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colCostArticleDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPropertyCostName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPropertyCostCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBuildingCostCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBuildingCostName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostServiceDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostService = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CostServiceLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colCostServiceDerivedFromCostCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostAccountDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostAccount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CostAccountLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colCostOrgDerivedFromCostCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostOrg = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CostOrgLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colCostOrgDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostCenterDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostCenter = new DevExpress.XtraGrid.Columns.GridColumn();
            this.CostCenterLookUpEdit = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colCostCenterDerivedFromCostCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colProjectCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvVatCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colInvVatCodeDerivedFromCostCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFromDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colToDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSeasonStartDay = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSeasonStartMonth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSeasonEndDay = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSeasonEndMonth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostItemAddDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostItemDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostItemDetailDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCreatedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCreatedBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifiedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLoggedDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLoggedBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colModifiedBy = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostForPeriod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCostForPeriodRounded = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCorrectedCostForPeriod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCorrectedCostForPeriodRounded = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPreviouslyInvoicedPeriod = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPreviouslyInvoicedPeriodRounded = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNote = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colIsInvoiceAble = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.colCustomerName = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).BeginInit();
            this.groupControl3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProCodeLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProBldCodeLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProBldCodeLookUpEditView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProFloorLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProFloorLookUpEditView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProFlatLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProFlatLookUpEditView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProZoneLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProZoneLookUpEditView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProRoomLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProRoomLookUpEditView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProLandLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProLandLookUpEditView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProGroundLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProGroundLookUpEditView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostCategoryLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostArticleLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostServiceLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostAccountLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostOrgLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostCenterLookUpEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.SuspendLayout();
            // 
            // groupControl3
            // 
            this.groupControl3.Controls.Add(this.gridControl1);
            this.groupControl3.Controls.Add(this.panelControl3);
            this.groupControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupControl3.Location = new System.Drawing.Point(0, 0);
            this.groupControl3.Name = "groupControl3";
            this.groupControl3.Size = new System.Drawing.Size(1687, 744);
            this.groupControl3.TabIndex = 1;
            this.groupControl3.Text = "Bilagslinjer";
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(2, 54);
            this.gridControl1.MainView = this.gridView;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.CostCategoryLookUpEdit,
            this.CostAccountLookUpEdit,
            this.CostCenterLookUpEdit,
            this.CostOrgLookUpEdit,
            this.CostServiceLookUpEdit,
            this.ProCodeLookUpEdit,
            this.ProBldCodeLookUpEdit,
            this.ProFloorLookUpEdit,
            this.ProFlatLookUpEdit,
            this.ProRoomLookUpEdit,
            this.ProGroundLookUpEdit,
            this.ProLandLookUpEdit,
            this.ProZoneLookUpEdit,
            this.CostArticleLookUpEdit});
            this.gridControl1.Size = new System.Drawing.Size(1683, 688);
            this.gridControl1.TabIndex = 3;
            this.gridControl1.TabStop = false;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colInvoiceTypeName,
            this.colInvoiceYear,
            this.colInvoicePeriod,
            this.colCustomerName,
            this.colInvoicedDate,
            this.colInvoiceId,
            this.colInvoiceLineId,
            this.colLeaseDetId,
            this.colLeaseDetType,
            this.colPeriodsStartDate,
            this.colPeriodsNumber,
            this.colPeriodRule,
            this.colProName,
            this.colProBldName,
            this.colProFloorName,
            this.colProFlatName,
            this.colProZoneName,
            this.colProRoomName,
            this.colProLandName,
            this.colProGroundName,
            this.colProCode,
            this.colProBldCode,
            this.colProFloorCode,
            this.colProFlatCode,
            this.colProZoneCode,
            this.colProRoomCode,
            this.colProLandCode,
            this.colProGroundCode,
            this.colPeriodRuleDescription,
            this.colAccountsForLineIsNotValid,
            this.colLealeaseId,
            this.colLeaseContract,
            this.colCostPrYear,
            this.colCostPrMonth,
            this.colCostPrUnit,
            this.colCostPrArea,
            this.colArea,
            this.colNoOfUnits,
            this.colCostAddDescription,
            this.colCostCategoryDescription,
            this.colCostCategory,
            this.colCostArticle,
            this.colCostArticleDescription,
            this.colPropertyCostName,
            this.colPropertyCostCode,
            this.colBuildingCostCode,
            this.colBuildingCostName,
            this.colCostServiceDescription,
            this.colCostService,
            this.colCostServiceDerivedFromCostCategory,
            this.colCostAccountDescription,
            this.colCostAccount,
            this.colCostOrgDerivedFromCostCategory,
            this.colCostOrg,
            this.colCostOrgDescription,
            this.colCostCenterDescription,
            this.colCostCenter,
            this.colCostCenterDerivedFromCostCategory,
            this.colProjectCode,
            this.colInvVatCode,
            this.colInvVatCodeDerivedFromCostCategory,
            this.colFromDate,
            this.colToDate,
            this.colSeasonStartDay,
            this.colSeasonStartMonth,
            this.colSeasonEndDay,
            this.colSeasonEndMonth,
            this.colCostItemAddDescription,
            this.colCostItemDescription,
            this.colCostItemDetailDescription,
            this.colCreatedDate,
            this.colCreatedBy,
            this.colModifiedDate,
            this.colLoggedDate,
            this.colLoggedBy,
            this.colModifiedBy,
            this.colCostForPeriod,
            this.colCostForPeriodRounded,
            this.colCorrectedCostForPeriod,
            this.colCorrectedCostForPeriodRounded,
            this.colPreviouslyInvoicedPeriod,
            this.colPreviouslyInvoicedPeriodRounded,
            this.colNote,
            this.colIsInvoiceAble});
            this.gridView.GridControl = this.gridControl1;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.Editable = false;
            this.gridView.OptionsSelection.EnableAppearanceFocusedRow = false;
            this.gridView.OptionsView.ColumnAutoWidth = false;
            this.gridView.OptionsView.ShowFooter = true;
            this.gridView.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colInvoiceYear, DevExpress.Data.ColumnSortOrder.Descending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colInvoicePeriod, DevExpress.Data.ColumnSortOrder.Descending),
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colInvoicedDate, DevExpress.Data.ColumnSortOrder.Descending)});
            this.gridView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridView_CustomUnboundColumnData);
            // 
            // colInvoiceTypeName
            // 
            this.colInvoiceTypeName.FieldName = "InvoiceTypeName";
            this.colInvoiceTypeName.Name = "colInvoiceTypeName";
            this.colInvoiceTypeName.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colInvoiceTypeName.Visible = true;
            this.colInvoiceTypeName.VisibleIndex = 0;
            // 
            // colInvoiceYear
            // 
            this.colInvoiceYear.FieldName = "InvoiceYear";
            this.colInvoiceYear.Name = "colInvoiceYear";
            this.colInvoiceYear.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colInvoiceYear.Visible = true;
            this.colInvoiceYear.VisibleIndex = 1;
            // 
            // colInvoicePeriod
            // 
            this.colInvoicePeriod.FieldName = "InvoicePeriod";
            this.colInvoicePeriod.Name = "colInvoicePeriod";
            this.colInvoicePeriod.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colInvoicePeriod.Visible = true;
            this.colInvoicePeriod.VisibleIndex = 2;
            // 
            // colInvoicedDate
            // 
            this.colInvoicedDate.FieldName = "InvoicedDate";
            this.colInvoicedDate.Name = "colInvoicedDate";
            this.colInvoicedDate.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colInvoicedDate.Visible = true;
            this.colInvoicedDate.VisibleIndex = 4;
            // 
            // colInvoiceId
            // 
            this.colInvoiceId.FieldName = "InvoiceId";
            this.colInvoiceId.Name = "colInvoiceId";
            this.colInvoiceId.OptionsColumn.AllowEdit = false;
            // 
            // colInvoiceLineId
            // 
            this.colInvoiceLineId.FieldName = "InvoiceLineId";
            this.colInvoiceLineId.Name = "colInvoiceLineId";
            this.colInvoiceLineId.OptionsColumn.AllowEdit = false;
            this.colInvoiceLineId.Visible = true;
            this.colInvoiceLineId.VisibleIndex = 25;
            // 
            // colLeaseDetId
            // 
            this.colLeaseDetId.FieldName = "LeaseDetId";
            this.colLeaseDetId.Name = "colLeaseDetId";
            this.colLeaseDetId.OptionsColumn.AllowEdit = false;
            // 
            // colLeaseDetType
            // 
            this.colLeaseDetType.FieldName = "LeaseDetType";
            this.colLeaseDetType.Name = "colLeaseDetType";
            this.colLeaseDetType.OptionsColumn.AllowEdit = false;
            // 
            // colPeriodsStartDate
            // 
            this.colPeriodsStartDate.FieldName = "PeriodsStartDate";
            this.colPeriodsStartDate.Name = "colPeriodsStartDate";
            this.colPeriodsStartDate.Visible = true;
            this.colPeriodsStartDate.VisibleIndex = 26;
            // 
            // colPeriodsNumber
            // 
            this.colPeriodsNumber.FieldName = "PeriodsNumber";
            this.colPeriodsNumber.Name = "colPeriodsNumber";
            this.colPeriodsNumber.Visible = true;
            this.colPeriodsNumber.VisibleIndex = 27;
            // 
            // colPeriodRule
            // 
            this.colPeriodRule.FieldName = "PeriodRule";
            this.colPeriodRule.Name = "colPeriodRule";
            this.colPeriodRule.OptionsColumn.AllowEdit = false;
            // 
            // colProName
            // 
            this.colProName.FieldName = "ProName";
            this.colProName.Name = "colProName";
            this.colProName.OptionsColumn.AllowEdit = false;
            this.colProName.Visible = true;
            this.colProName.VisibleIndex = 6;
            // 
            // colProBldName
            // 
            this.colProBldName.FieldName = "ProBldName";
            this.colProBldName.Name = "colProBldName";
            this.colProBldName.OptionsColumn.AllowEdit = false;
            this.colProBldName.Visible = true;
            this.colProBldName.VisibleIndex = 7;
            // 
            // colProFloorName
            // 
            this.colProFloorName.FieldName = "ProFloorName";
            this.colProFloorName.Name = "colProFloorName";
            this.colProFloorName.OptionsColumn.AllowEdit = false;
            this.colProFloorName.Visible = true;
            this.colProFloorName.VisibleIndex = 8;
            // 
            // colProFlatName
            // 
            this.colProFlatName.FieldName = "ProFlatName";
            this.colProFlatName.Name = "colProFlatName";
            this.colProFlatName.OptionsColumn.AllowEdit = false;
            this.colProFlatName.Visible = true;
            this.colProFlatName.VisibleIndex = 9;
            // 
            // colProZoneName
            // 
            this.colProZoneName.FieldName = "ProZoneName";
            this.colProZoneName.Name = "colProZoneName";
            this.colProZoneName.OptionsColumn.AllowEdit = false;
            this.colProZoneName.Visible = true;
            this.colProZoneName.VisibleIndex = 14;
            // 
            // colProRoomName
            // 
            this.colProRoomName.FieldName = "ProRoomName";
            this.colProRoomName.Name = "colProRoomName";
            this.colProRoomName.OptionsColumn.AllowEdit = false;
            this.colProRoomName.Visible = true;
            this.colProRoomName.VisibleIndex = 10;
            // 
            // colProLandName
            // 
            this.colProLandName.FieldName = "ProLandName";
            this.colProLandName.Name = "colProLandName";
            this.colProLandName.OptionsColumn.AllowEdit = false;
            this.colProLandName.Visible = true;
            this.colProLandName.VisibleIndex = 11;
            // 
            // colProGroundName
            // 
            this.colProGroundName.FieldName = "ProGroundName";
            this.colProGroundName.Name = "colProGroundName";
            this.colProGroundName.OptionsColumn.AllowEdit = false;
            this.colProGroundName.Visible = true;
            this.colProGroundName.VisibleIndex = 12;
            // 
            // colProCode
            // 
            this.colProCode.ColumnEdit = this.ProCodeLookUpEdit;
            this.colProCode.FieldName = "ProCode";
            this.colProCode.Name = "colProCode";
            this.colProCode.OptionsColumn.AllowEdit = false;
            // 
            // ProCodeLookUpEdit
            // 
            this.ProCodeLookUpEdit.AutoHeight = false;
            this.ProCodeLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProCodeLookUpEdit.DisplayMember = "Name";
            this.ProCodeLookUpEdit.Name = "ProCodeLookUpEdit";
            this.ProCodeLookUpEdit.NullText = "";
            this.ProCodeLookUpEdit.ValueMember = "ProCode";
            this.ProCodeLookUpEdit.View = this.gridView1;
            this.ProCodeLookUpEdit.ViewType = DevExpress.XtraEditors.Repository.GridLookUpViewType.GridView;
            // 
            // gridView1
            // 
            this.gridView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // colProBldCode
            // 
            this.colProBldCode.ColumnEdit = this.ProBldCodeLookUpEdit;
            this.colProBldCode.FieldName = "ProBldCode";
            this.colProBldCode.Name = "colProBldCode";
            this.colProBldCode.OptionsColumn.AllowEdit = false;
            // 
            // ProBldCodeLookUpEdit
            // 
            this.ProBldCodeLookUpEdit.AutoHeight = false;
            this.ProBldCodeLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProBldCodeLookUpEdit.DisplayMember = "Name";
            this.ProBldCodeLookUpEdit.Name = "ProBldCodeLookUpEdit";
            this.ProBldCodeLookUpEdit.NullText = "";
            this.ProBldCodeLookUpEdit.ValueMember = "ProBldCode";
            this.ProBldCodeLookUpEdit.View = this.ProBldCodeLookUpEditView;
            // 
            // ProBldCodeLookUpEditView
            // 
            this.ProBldCodeLookUpEditView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.ProBldCodeLookUpEditView.Name = "ProBldCodeLookUpEditView";
            this.ProBldCodeLookUpEditView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.ProBldCodeLookUpEditView.OptionsView.ShowGroupPanel = false;
            // 
            // colProFloorCode
            // 
            this.colProFloorCode.ColumnEdit = this.ProFloorLookUpEdit;
            this.colProFloorCode.FieldName = "ProFloorCode";
            this.colProFloorCode.Name = "colProFloorCode";
            this.colProFloorCode.OptionsColumn.AllowEdit = false;
            // 
            // ProFloorLookUpEdit
            // 
            this.ProFloorLookUpEdit.AutoHeight = false;
            this.ProFloorLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProFloorLookUpEdit.DisplayMember = "Name";
            this.ProFloorLookUpEdit.Name = "ProFloorLookUpEdit";
            this.ProFloorLookUpEdit.NullText = "";
            this.ProFloorLookUpEdit.ValueMember = "ProBldFloorCode";
            this.ProFloorLookUpEdit.View = this.ProFloorLookUpEditView;
            // 
            // ProFloorLookUpEditView
            // 
            this.ProFloorLookUpEditView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.ProFloorLookUpEditView.Name = "ProFloorLookUpEditView";
            this.ProFloorLookUpEditView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.ProFloorLookUpEditView.OptionsView.ShowGroupPanel = false;
            // 
            // colProFlatCode
            // 
            this.colProFlatCode.ColumnEdit = this.ProFlatLookUpEdit;
            this.colProFlatCode.FieldName = "ProFlatCode";
            this.colProFlatCode.Name = "colProFlatCode";
            this.colProFlatCode.OptionsColumn.AllowEdit = false;
            // 
            // ProFlatLookUpEdit
            // 
            this.ProFlatLookUpEdit.AutoHeight = false;
            this.ProFlatLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProFlatLookUpEdit.DisplayMember = "Name";
            this.ProFlatLookUpEdit.Name = "ProFlatLookUpEdit";
            this.ProFlatLookUpEdit.NullText = "";
            this.ProFlatLookUpEdit.ValueMember = "ProBldFlatCode";
            this.ProFlatLookUpEdit.View = this.ProFlatLookUpEditView;
            // 
            // ProFlatLookUpEditView
            // 
            this.ProFlatLookUpEditView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.ProFlatLookUpEditView.Name = "ProFlatLookUpEditView";
            this.ProFlatLookUpEditView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.ProFlatLookUpEditView.OptionsView.ShowGroupPanel = false;
            // 
            // colProZoneCode
            // 
            this.colProZoneCode.ColumnEdit = this.ProZoneLookUpEdit;
            this.colProZoneCode.FieldName = "ProZoneCode";
            this.colProZoneCode.Name = "colProZoneCode";
            this.colProZoneCode.OptionsColumn.AllowEdit = false;
            this.colProZoneCode.Visible = true;
            this.colProZoneCode.VisibleIndex = 16;
            // 
            // ProZoneLookUpEdit
            // 
            this.ProZoneLookUpEdit.AutoHeight = false;
            this.ProZoneLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProZoneLookUpEdit.DisplayMember = "Name";
            this.ProZoneLookUpEdit.Name = "ProZoneLookUpEdit";
            this.ProZoneLookUpEdit.NullText = "";
            this.ProZoneLookUpEdit.ValueMember = "ProBldZoneCode";
            this.ProZoneLookUpEdit.View = this.ProZoneLookUpEditView;
            // 
            // ProZoneLookUpEditView
            // 
            this.ProZoneLookUpEditView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.ProZoneLookUpEditView.Name = "ProZoneLookUpEditView";
            this.ProZoneLookUpEditView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.ProZoneLookUpEditView.OptionsView.ShowGroupPanel = false;
            // 
            // colProRoomCode
            // 
            this.colProRoomCode.ColumnEdit = this.ProRoomLookUpEdit;
            this.colProRoomCode.FieldName = "ProRoomCode";
            this.colProRoomCode.Name = "colProRoomCode";
            this.colProRoomCode.OptionsColumn.AllowEdit = false;
            // 
            // ProRoomLookUpEdit
            // 
            this.ProRoomLookUpEdit.AutoHeight = false;
            this.ProRoomLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProRoomLookUpEdit.DisplayMember = "Name";
            this.ProRoomLookUpEdit.Name = "ProRoomLookUpEdit";
            this.ProRoomLookUpEdit.NullText = "";
            this.ProRoomLookUpEdit.ValueMember = "ProBldRoomCode";
            this.ProRoomLookUpEdit.View = this.ProRoomLookUpEditView;
            // 
            // ProRoomLookUpEditView
            // 
            this.ProRoomLookUpEditView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.ProRoomLookUpEditView.Name = "ProRoomLookUpEditView";
            this.ProRoomLookUpEditView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.ProRoomLookUpEditView.OptionsView.ShowGroupPanel = false;
            // 
            // colProLandCode
            // 
            this.colProLandCode.ColumnEdit = this.ProLandLookUpEdit;
            this.colProLandCode.FieldName = "ProLandCode";
            this.colProLandCode.Name = "colProLandCode";
            this.colProLandCode.OptionsColumn.AllowEdit = false;
            // 
            // ProLandLookUpEdit
            // 
            this.ProLandLookUpEdit.AutoHeight = false;
            this.ProLandLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProLandLookUpEdit.DisplayMember = "Name";
            this.ProLandLookUpEdit.Name = "ProLandLookUpEdit";
            this.ProLandLookUpEdit.NullText = "";
            this.ProLandLookUpEdit.ValueMember = "ProLandCode";
            this.ProLandLookUpEdit.View = this.ProLandLookUpEditView;
            // 
            // ProLandLookUpEditView
            // 
            this.ProLandLookUpEditView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.ProLandLookUpEditView.Name = "ProLandLookUpEditView";
            this.ProLandLookUpEditView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.ProLandLookUpEditView.OptionsView.ShowGroupPanel = false;
            // 
            // colProGroundCode
            // 
            this.colProGroundCode.ColumnEdit = this.ProGroundLookUpEdit;
            this.colProGroundCode.FieldName = "ProGroundCode";
            this.colProGroundCode.Name = "colProGroundCode";
            this.colProGroundCode.OptionsColumn.AllowEdit = false;
            // 
            // ProGroundLookUpEdit
            // 
            this.ProGroundLookUpEdit.AutoHeight = false;
            this.ProGroundLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ProGroundLookUpEdit.DisplayMember = "Name";
            this.ProGroundLookUpEdit.Name = "ProGroundLookUpEdit";
            this.ProGroundLookUpEdit.NullText = "";
            this.ProGroundLookUpEdit.ValueMember = "ProGroundCode";
            this.ProGroundLookUpEdit.View = this.ProGroundLookUpEditView;
            // 
            // ProGroundLookUpEditView
            // 
            this.ProGroundLookUpEditView.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.ProGroundLookUpEditView.Name = "ProGroundLookUpEditView";
            this.ProGroundLookUpEditView.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.ProGroundLookUpEditView.OptionsView.ShowGroupPanel = false;
            // 
            // colPeriodRuleDescription
            // 
            this.colPeriodRuleDescription.FieldName = "PeriodRuleDescription";
            this.colPeriodRuleDescription.Name = "colPeriodRuleDescription";
            this.colPeriodRuleDescription.OptionsColumn.AllowEdit = false;
            this.colPeriodRuleDescription.OptionsColumn.ReadOnly = true;
            this.colPeriodRuleDescription.Visible = true;
            this.colPeriodRuleDescription.VisibleIndex = 21;
            // 
            // colAccountsForLineIsNotValid
            // 
            this.colAccountsForLineIsNotValid.FieldName = "AccountsForLineIsNotValid";
            this.colAccountsForLineIsNotValid.Name = "colAccountsForLineIsNotValid";
            this.colAccountsForLineIsNotValid.OptionsColumn.ReadOnly = true;
            // 
            // colLealeaseId
            // 
            this.colLealeaseId.FieldName = "LealeaseId";
            this.colLealeaseId.Name = "colLealeaseId";
            this.colLealeaseId.OptionsColumn.AllowEdit = false;
            // 
            // colLeaseContract
            // 
            this.colLeaseContract.FieldName = "LeaseContract";
            this.colLeaseContract.Name = "colLeaseContract";
            this.colLeaseContract.OptionsColumn.AllowEdit = false;
            // 
            // colCostPrYear
            // 
            this.colCostPrYear.FieldName = "CostPrYear";
            this.colCostPrYear.Name = "colCostPrYear";
            this.colCostPrYear.OptionsColumn.AllowEdit = false;
            // 
            // colCostPrMonth
            // 
            this.colCostPrMonth.FieldName = "CostPrMonth";
            this.colCostPrMonth.Name = "colCostPrMonth";
            this.colCostPrMonth.OptionsColumn.AllowEdit = false;
            // 
            // colCostPrUnit
            // 
            this.colCostPrUnit.FieldName = "CostPrUnit";
            this.colCostPrUnit.Name = "colCostPrUnit";
            this.colCostPrUnit.OptionsColumn.AllowEdit = false;
            // 
            // colCostPrArea
            // 
            this.colCostPrArea.FieldName = "CostPrArea";
            this.colCostPrArea.Name = "colCostPrArea";
            this.colCostPrArea.OptionsColumn.AllowEdit = false;
            // 
            // colArea
            // 
            this.colArea.FieldName = "Area";
            this.colArea.Name = "colArea";
            this.colArea.OptionsColumn.AllowEdit = false;
            // 
            // colNoOfUnits
            // 
            this.colNoOfUnits.FieldName = "NoOfUnits";
            this.colNoOfUnits.Name = "colNoOfUnits";
            this.colNoOfUnits.OptionsColumn.AllowEdit = false;
            // 
            // colCostAddDescription
            // 
            this.colCostAddDescription.FieldName = "CostAddDescription";
            this.colCostAddDescription.Name = "colCostAddDescription";
            this.colCostAddDescription.OptionsColumn.AllowEdit = false;
            // 
            // colCostCategoryDescription
            // 
            this.colCostCategoryDescription.FieldName = "CostCategoryDescription";
            this.colCostCategoryDescription.Name = "colCostCategoryDescription";
            this.colCostCategoryDescription.OptionsColumn.AllowEdit = false;
            this.colCostCategoryDescription.Visible = true;
            this.colCostCategoryDescription.VisibleIndex = 13;
            // 
            // colCostCategory
            // 
            this.colCostCategory.ColumnEdit = this.CostCategoryLookUpEdit;
            this.colCostCategory.FieldName = "CostCategory";
            this.colCostCategory.Name = "colCostCategory";
            this.colCostCategory.OptionsColumn.AllowEdit = false;
            // 
            // CostCategoryLookUpEdit
            // 
            this.CostCategoryLookUpEdit.AutoHeight = false;
            this.CostCategoryLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CostCategoryLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Kode", 48, DevExpress.Utils.FormatType.Numeric, "", true, DevExpress.Utils.HorzAlignment.Far),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", "Beskrivelse", 63, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.CostCategoryLookUpEdit.DisplayMember = "Description";
            this.CostCategoryLookUpEdit.Name = "CostCategoryLookUpEdit";
            this.CostCategoryLookUpEdit.NullText = "";
            this.CostCategoryLookUpEdit.ValueMember = "Code";
            // 
            // colCostArticle
            // 
            this.colCostArticle.ColumnEdit = this.CostArticleLookUpEdit;
            this.colCostArticle.FieldName = "CostArticle";
            this.colCostArticle.Name = "colCostArticle";
            this.colCostArticle.OptionsColumn.AllowEdit = false;
            this.colCostArticle.Visible = true;
            this.colCostArticle.VisibleIndex = 15;
            // 
            // CostArticleLookUpEdit
            // 
            this.CostArticleLookUpEdit.AutoHeight = false;
            this.CostArticleLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CostArticleLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code", 48, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", "Description", 63, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.CostArticleLookUpEdit.DisplayMember = "Description";
            this.CostArticleLookUpEdit.Name = "CostArticleLookUpEdit";
            this.CostArticleLookUpEdit.ValueMember = "Code";
            // 
            // colCostArticleDescription
            // 
            this.colCostArticleDescription.FieldName = "CostArticleDescription";
            this.colCostArticleDescription.Name = "colCostArticleDescription";
            this.colCostArticleDescription.OptionsColumn.AllowEdit = false;
            this.colCostArticleDescription.Visible = true;
            this.colCostArticleDescription.VisibleIndex = 28;
            // 
            // colPropertyCostName
            // 
            this.colPropertyCostName.Caption = "PropertyCostName";
            this.colPropertyCostName.FieldName = "PropertyCostName";
            this.colPropertyCostName.Name = "colPropertyCostName";
            this.colPropertyCostName.Visible = true;
            this.colPropertyCostName.VisibleIndex = 36;
            // 
            // colPropertyCostCode
            // 
            this.colPropertyCostCode.Caption = "PropertyCostCode";
            this.colPropertyCostCode.FieldName = "PropertyCostCode";
            this.colPropertyCostCode.Name = "colPropertyCostCode";
            this.colPropertyCostCode.Visible = true;
            this.colPropertyCostCode.VisibleIndex = 35;
            // 
            // colBuildingCostCode
            // 
            this.colBuildingCostCode.Caption = "BuildingCostCode";
            this.colBuildingCostCode.FieldName = "BuildingCostCode";
            this.colBuildingCostCode.Name = "colBuildingCostCode";
            this.colBuildingCostCode.Visible = true;
            this.colBuildingCostCode.VisibleIndex = 33;
            // 
            // colBuildingCostName
            // 
            this.colBuildingCostName.Caption = "BuildingCostName";
            this.colBuildingCostName.FieldName = "BuildingCostName";
            this.colBuildingCostName.Name = "colBuildingCostName";
            this.colBuildingCostName.Visible = true;
            this.colBuildingCostName.VisibleIndex = 34;
            // 
            // colCostServiceDescription
            // 
            this.colCostServiceDescription.FieldName = "CostServiceDescription";
            this.colCostServiceDescription.Name = "colCostServiceDescription";
            this.colCostServiceDescription.OptionsColumn.AllowEdit = false;
            this.colCostServiceDescription.Visible = true;
            this.colCostServiceDescription.VisibleIndex = 32;
            // 
            // colCostService
            // 
            this.colCostService.ColumnEdit = this.CostServiceLookUpEdit;
            this.colCostService.FieldName = "CostService";
            this.colCostService.Name = "colCostService";
            this.colCostService.OptionsColumn.AllowEdit = false;
            this.colCostService.Visible = true;
            this.colCostService.VisibleIndex = 19;
            // 
            // CostServiceLookUpEdit
            // 
            this.CostServiceLookUpEdit.AutoHeight = false;
            this.CostServiceLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CostServiceLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code", 48, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", "Description", 63, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.CostServiceLookUpEdit.DisplayMember = "Description";
            this.CostServiceLookUpEdit.Name = "CostServiceLookUpEdit";
            this.CostServiceLookUpEdit.NullText = "";
            this.CostServiceLookUpEdit.ValueMember = "Code";
            // 
            // colCostServiceDerivedFromCostCategory
            // 
            this.colCostServiceDerivedFromCostCategory.FieldName = "CostServiceDerivedFromCostCategory";
            this.colCostServiceDerivedFromCostCategory.Name = "colCostServiceDerivedFromCostCategory";
            this.colCostServiceDerivedFromCostCategory.OptionsColumn.AllowEdit = false;
            // 
            // colCostAccountDescription
            // 
            this.colCostAccountDescription.FieldName = "CostAccountDescription";
            this.colCostAccountDescription.Name = "colCostAccountDescription";
            this.colCostAccountDescription.OptionsColumn.AllowEdit = false;
            this.colCostAccountDescription.Visible = true;
            this.colCostAccountDescription.VisibleIndex = 30;
            // 
            // colCostAccount
            // 
            this.colCostAccount.ColumnEdit = this.CostAccountLookUpEdit;
            this.colCostAccount.FieldName = "CostAccount";
            this.colCostAccount.Name = "colCostAccount";
            this.colCostAccount.OptionsColumn.AllowEdit = false;
            this.colCostAccount.Visible = true;
            this.colCostAccount.VisibleIndex = 17;
            // 
            // CostAccountLookUpEdit
            // 
            this.CostAccountLookUpEdit.AutoHeight = false;
            this.CostAccountLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CostAccountLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code", 48, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", "Description", 63, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.CostAccountLookUpEdit.DisplayMember = "Description";
            this.CostAccountLookUpEdit.Name = "CostAccountLookUpEdit";
            this.CostAccountLookUpEdit.NullText = "";
            this.CostAccountLookUpEdit.ValueMember = "Code";
            // 
            // colCostOrgDerivedFromCostCategory
            // 
            this.colCostOrgDerivedFromCostCategory.FieldName = "CostOrgDerivedFromCostCategory";
            this.colCostOrgDerivedFromCostCategory.Name = "colCostOrgDerivedFromCostCategory";
            this.colCostOrgDerivedFromCostCategory.OptionsColumn.AllowEdit = false;
            // 
            // colCostOrg
            // 
            this.colCostOrg.ColumnEdit = this.CostOrgLookUpEdit;
            this.colCostOrg.FieldName = "CostOrg";
            this.colCostOrg.Name = "colCostOrg";
            this.colCostOrg.OptionsColumn.AllowEdit = false;
            // 
            // CostOrgLookUpEdit
            // 
            this.CostOrgLookUpEdit.AutoHeight = false;
            this.CostOrgLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CostOrgLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code", 48, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", "Description", 63, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.CostOrgLookUpEdit.DisplayMember = "Description";
            this.CostOrgLookUpEdit.Name = "CostOrgLookUpEdit";
            this.CostOrgLookUpEdit.NullText = "";
            this.CostOrgLookUpEdit.ValueMember = "Code";
            // 
            // colCostOrgDescription
            // 
            this.colCostOrgDescription.FieldName = "CostOrgDescription";
            this.colCostOrgDescription.Name = "colCostOrgDescription";
            this.colCostOrgDescription.OptionsColumn.AllowEdit = false;
            this.colCostOrgDescription.Visible = true;
            this.colCostOrgDescription.VisibleIndex = 29;
            // 
            // colCostCenterDescription
            // 
            this.colCostCenterDescription.FieldName = "CostCenterDescription";
            this.colCostCenterDescription.Name = "colCostCenterDescription";
            this.colCostCenterDescription.OptionsColumn.AllowEdit = false;
            this.colCostCenterDescription.Visible = true;
            this.colCostCenterDescription.VisibleIndex = 31;
            // 
            // colCostCenter
            // 
            this.colCostCenter.ColumnEdit = this.CostCenterLookUpEdit;
            this.colCostCenter.FieldName = "CostCenter";
            this.colCostCenter.Name = "colCostCenter";
            this.colCostCenter.OptionsColumn.AllowEdit = false;
            this.colCostCenter.Visible = true;
            this.colCostCenter.VisibleIndex = 18;
            // 
            // CostCenterLookUpEdit
            // 
            this.CostCenterLookUpEdit.AutoHeight = false;
            this.CostCenterLookUpEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.CostCenterLookUpEdit.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Code", "Code", 48, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near),
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", "Description", 63, DevExpress.Utils.FormatType.None, "", true, DevExpress.Utils.HorzAlignment.Near)});
            this.CostCenterLookUpEdit.DisplayMember = "Description";
            this.CostCenterLookUpEdit.Name = "CostCenterLookUpEdit";
            this.CostCenterLookUpEdit.NullText = "";
            this.CostCenterLookUpEdit.ValueMember = "Code";
            // 
            // colCostCenterDerivedFromCostCategory
            // 
            this.colCostCenterDerivedFromCostCategory.FieldName = "CostCenterDerivedFromCostCategory";
            this.colCostCenterDerivedFromCostCategory.Name = "colCostCenterDerivedFromCostCategory";
            this.colCostCenterDerivedFromCostCategory.OptionsColumn.AllowEdit = false;
            // 
            // colProjectCode
            // 
            this.colProjectCode.FieldName = "ProjectCode";
            this.colProjectCode.Name = "colProjectCode";
            this.colProjectCode.OptionsColumn.AllowEdit = false;
            // 
            // colInvVatCode
            // 
            this.colInvVatCode.FieldName = "InvVatCode";
            this.colInvVatCode.Name = "colInvVatCode";
            this.colInvVatCode.OptionsColumn.AllowEdit = false;
            // 
            // colInvVatCodeDerivedFromCostCategory
            // 
            this.colInvVatCodeDerivedFromCostCategory.FieldName = "InvVatCodeDerivedFromCostCategory";
            this.colInvVatCodeDerivedFromCostCategory.Name = "colInvVatCodeDerivedFromCostCategory";
            this.colInvVatCodeDerivedFromCostCategory.OptionsColumn.AllowEdit = false;
            // 
            // colFromDate
            // 
            this.colFromDate.FieldName = "FromDate";
            this.colFromDate.Name = "colFromDate";
            this.colFromDate.OptionsColumn.AllowEdit = false;
            this.colFromDate.Visible = true;
            this.colFromDate.VisibleIndex = 22;
            // 
            // colToDate
            // 
            this.colToDate.FieldName = "ToDate";
            this.colToDate.Name = "colToDate";
            this.colToDate.OptionsColumn.AllowEdit = false;
            this.colToDate.Visible = true;
            this.colToDate.VisibleIndex = 23;
            // 
            // colSeasonStartDay
            // 
            this.colSeasonStartDay.FieldName = "SeasonStartDay";
            this.colSeasonStartDay.Name = "colSeasonStartDay";
            this.colSeasonStartDay.OptionsColumn.AllowEdit = false;
            // 
            // colSeasonStartMonth
            // 
            this.colSeasonStartMonth.FieldName = "SeasonStartMonth";
            this.colSeasonStartMonth.Name = "colSeasonStartMonth";
            this.colSeasonStartMonth.OptionsColumn.AllowEdit = false;
            // 
            // colSeasonEndDay
            // 
            this.colSeasonEndDay.FieldName = "SeasonEndDay";
            this.colSeasonEndDay.Name = "colSeasonEndDay";
            this.colSeasonEndDay.OptionsColumn.AllowEdit = false;
            // 
            // colSeasonEndMonth
            // 
            this.colSeasonEndMonth.FieldName = "SeasonEndMonth";
            this.colSeasonEndMonth.Name = "colSeasonEndMonth";
            this.colSeasonEndMonth.OptionsColumn.AllowEdit = false;
            // 
            // colCostItemAddDescription
            // 
            this.colCostItemAddDescription.FieldName = "CostItemAddDescription";
            this.colCostItemAddDescription.Name = "colCostItemAddDescription";
            this.colCostItemAddDescription.OptionsColumn.AllowEdit = false;
            this.colCostItemAddDescription.OptionsColumn.ReadOnly = true;
            // 
            // colCostItemDescription
            // 
            this.colCostItemDescription.FieldName = "CostItemDescription";
            this.colCostItemDescription.Name = "colCostItemDescription";
            this.colCostItemDescription.OptionsColumn.AllowEdit = false;
            this.colCostItemDescription.Visible = true;
            this.colCostItemDescription.VisibleIndex = 24;
            // 
            // colCostItemDetailDescription
            // 
            this.colCostItemDetailDescription.FieldName = "CostItemDetailDescription";
            this.colCostItemDetailDescription.Name = "colCostItemDetailDescription";
            this.colCostItemDetailDescription.OptionsColumn.AllowEdit = false;
            this.colCostItemDetailDescription.Visible = true;
            this.colCostItemDetailDescription.VisibleIndex = 5;
            // 
            // colCreatedDate
            // 
            this.colCreatedDate.FieldName = "CreatedDate";
            this.colCreatedDate.Name = "colCreatedDate";
            this.colCreatedDate.OptionsColumn.AllowEdit = false;
            // 
            // colCreatedBy
            // 
            this.colCreatedBy.FieldName = "CreatedBy";
            this.colCreatedBy.Name = "colCreatedBy";
            this.colCreatedBy.OptionsColumn.AllowEdit = false;
            // 
            // colModifiedDate
            // 
            this.colModifiedDate.FieldName = "ModifiedDate";
            this.colModifiedDate.Name = "colModifiedDate";
            this.colModifiedDate.OptionsColumn.AllowEdit = false;
            // 
            // colLoggedDate
            // 
            this.colLoggedDate.FieldName = "LoggedDate";
            this.colLoggedDate.Name = "colLoggedDate";
            this.colLoggedDate.OptionsColumn.AllowEdit = false;
            // 
            // colLoggedBy
            // 
            this.colLoggedBy.FieldName = "LoggedBy";
            this.colLoggedBy.Name = "colLoggedBy";
            this.colLoggedBy.OptionsColumn.AllowEdit = false;
            // 
            // colModifiedBy
            // 
            this.colModifiedBy.FieldName = "ModifiedBy";
            this.colModifiedBy.Name = "colModifiedBy";
            this.colModifiedBy.OptionsColumn.AllowEdit = false;
            // 
            // colCostForPeriod
            // 
            this.colCostForPeriod.FieldName = "CostForPeriod";
            this.colCostForPeriod.Name = "colCostForPeriod";
            this.colCostForPeriod.OptionsColumn.AllowEdit = false;
            this.colCostForPeriod.Visible = true;
            this.colCostForPeriod.VisibleIndex = 20;
            // 
            // colCostForPeriodRounded
            // 
            this.colCostForPeriodRounded.FieldName = "CostForPeriodRounded";
            this.colCostForPeriodRounded.Name = "colCostForPeriodRounded";
            this.colCostForPeriodRounded.OptionsColumn.AllowEdit = false;
            this.colCostForPeriodRounded.OptionsColumn.ReadOnly = true;
            // 
            // colCorrectedCostForPeriod
            // 
            this.colCorrectedCostForPeriod.FieldName = "CorrectedCostForPeriod";
            this.colCorrectedCostForPeriod.Name = "colCorrectedCostForPeriod";
            this.colCorrectedCostForPeriod.OptionsColumn.AllowEdit = false;
            // 
            // colCorrectedCostForPeriodRounded
            // 
            this.colCorrectedCostForPeriodRounded.FieldName = "CorrectedCostForPeriodRounded";
            this.colCorrectedCostForPeriodRounded.Name = "colCorrectedCostForPeriodRounded";
            this.colCorrectedCostForPeriodRounded.OptionsColumn.AllowEdit = false;
            this.colCorrectedCostForPeriodRounded.OptionsColumn.ReadOnly = true;
            // 
            // colPreviouslyInvoicedPeriod
            // 
            this.colPreviouslyInvoicedPeriod.FieldName = "PreviouslyInvoicedPeriod";
            this.colPreviouslyInvoicedPeriod.Name = "colPreviouslyInvoicedPeriod";
            this.colPreviouslyInvoicedPeriod.OptionsColumn.AllowEdit = false;
            // 
            // colPreviouslyInvoicedPeriodRounded
            // 
            this.colPreviouslyInvoicedPeriodRounded.FieldName = "PreviouslyInvoicedPeriodRounded";
            this.colPreviouslyInvoicedPeriodRounded.Name = "colPreviouslyInvoicedPeriodRounded";
            this.colPreviouslyInvoicedPeriodRounded.OptionsColumn.AllowEdit = false;
            this.colPreviouslyInvoicedPeriodRounded.OptionsColumn.ReadOnly = true;
            // 
            // colNote
            // 
            this.colNote.FieldName = "Note";
            this.colNote.Name = "colNote";
            this.colNote.OptionsColumn.AllowEdit = false;
            // 
            // colIsInvoiceAble
            // 
            this.colIsInvoiceAble.FieldName = "IsInvoiceAble";
            this.colIsInvoiceAble.Name = "colIsInvoiceAble";
            this.colIsInvoiceAble.OptionsColumn.AllowEdit = false;
            // 
            // panelControl3
            // 
            this.panelControl3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl3.Location = new System.Drawing.Point(2, 20);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new System.Drawing.Size(1683, 34);
            this.panelControl3.TabIndex = 2;
            // 
            // colCustomerName
            // 
            this.colCustomerName.Caption = "Customer";
            this.colCustomerName.FieldName = "CustomerName";
            this.colCustomerName.Name = "colCustomerName";
            this.colCustomerName.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colCustomerName.Visible = true;
            this.colCustomerName.VisibleIndex = 3;
            // 
            // InvoicedForContract
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupControl3);
            this.Name = "InvoicedForContract";
            this.Size = new System.Drawing.Size(1687, 744);
            ((System.ComponentModel.ISupportInitialize)(this.groupControl3)).EndInit();
            this.groupControl3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProCodeLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProBldCodeLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProBldCodeLookUpEditView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProFloorLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProFloorLookUpEditView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProFlatLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProFlatLookUpEditView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProZoneLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProZoneLookUpEditView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProRoomLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProRoomLookUpEditView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProLandLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProLandLookUpEditView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProGroundLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProGroundLookUpEditView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostCategoryLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostArticleLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostServiceLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostAccountLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostOrgLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CostCenterLookUpEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Designer component container. Dispose releases it only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.GroupControl groupControl3;
        /// <summary>
        /// Grid whose main and only view is gridView. SetChosenObjects and the constructor reach
        /// that view through FocusedView.
        /// </summary>
        private DevExpress.XtraGrid.GridControl gridControl1;
        /// <summary>
        /// Main view. It is non-editable, shows footers and fires the unbound-data event that fills
        /// the four invoice columns.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoiceId;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoiceLineId;
        private DevExpress.XtraGrid.Columns.GridColumn colLeaseDetId;
        private DevExpress.XtraGrid.Columns.GridColumn colLeaseDetType;
        private DevExpress.XtraGrid.Columns.GridColumn colPeriodsStartDate;
        private DevExpress.XtraGrid.Columns.GridColumn colPeriodsNumber;
        private DevExpress.XtraGrid.Columns.GridColumn colPeriodRule;
        private DevExpress.XtraGrid.Columns.GridColumn colProName;
        private DevExpress.XtraGrid.Columns.GridColumn colProBldName;
        private DevExpress.XtraGrid.Columns.GridColumn colProFloorName;
        private DevExpress.XtraGrid.Columns.GridColumn colProFlatName;
        private DevExpress.XtraGrid.Columns.GridColumn colProZoneName;
        private DevExpress.XtraGrid.Columns.GridColumn colProRoomName;
        private DevExpress.XtraGrid.Columns.GridColumn colProLandName;
        private DevExpress.XtraGrid.Columns.GridColumn colProGroundName;
        private DevExpress.XtraGrid.Columns.GridColumn colProCode;
        /// <summary>
        /// Lookup editor for ProCode that shows the Name of the matching item through the popup
        /// view gridView1. The lookups in this block are attached through ColumnEdit and keep
        /// NullText empty, so a cell with a null value shows blank rather than a prompt.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit ProCodeLookUpEdit;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colProBldCode;
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit ProBldCodeLookUpEdit;
        private DevExpress.XtraGrid.Views.Grid.GridView ProBldCodeLookUpEditView;
        private DevExpress.XtraGrid.Columns.GridColumn colProFloorCode;
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit ProFloorLookUpEdit;
        private DevExpress.XtraGrid.Views.Grid.GridView ProFloorLookUpEditView;
        private DevExpress.XtraGrid.Columns.GridColumn colProFlatCode;
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit ProFlatLookUpEdit;
        private DevExpress.XtraGrid.Views.Grid.GridView ProFlatLookUpEditView;
        private DevExpress.XtraGrid.Columns.GridColumn colProZoneCode;
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit ProZoneLookUpEdit;
        private DevExpress.XtraGrid.Views.Grid.GridView ProZoneLookUpEditView;
        private DevExpress.XtraGrid.Columns.GridColumn colProRoomCode;
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit ProRoomLookUpEdit;
        private DevExpress.XtraGrid.Views.Grid.GridView ProRoomLookUpEditView;
        private DevExpress.XtraGrid.Columns.GridColumn colProLandCode;
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit ProLandLookUpEdit;
        private DevExpress.XtraGrid.Views.Grid.GridView ProLandLookUpEditView;
        private DevExpress.XtraGrid.Columns.GridColumn colProGroundCode;
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit ProGroundLookUpEdit;
        private DevExpress.XtraGrid.Views.Grid.GridView ProGroundLookUpEditView;
        private DevExpress.XtraGrid.Columns.GridColumn colPeriodRuleDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colAccountsForLineIsNotValid;
        private DevExpress.XtraGrid.Columns.GridColumn colLealeaseId;
        private DevExpress.XtraGrid.Columns.GridColumn colLeaseContract;
        private DevExpress.XtraGrid.Columns.GridColumn colCostPrYear;
        private DevExpress.XtraGrid.Columns.GridColumn colCostPrMonth;
        private DevExpress.XtraGrid.Columns.GridColumn colCostPrUnit;
        private DevExpress.XtraGrid.Columns.GridColumn colCostPrArea;
        private DevExpress.XtraGrid.Columns.GridColumn colArea;
        private DevExpress.XtraGrid.Columns.GridColumn colNoOfUnits;
        private DevExpress.XtraGrid.Columns.GridColumn colCostAddDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colCostCategoryDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colCostCategory;
        /// <summary>
        /// Plain lookup editors map a Code value to its Description for display.
        /// CostCategoryLookUpEdit formats its code column as numeric and right-aligned.
        /// </summary>
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit CostCategoryLookUpEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colCostArticle;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit CostArticleLookUpEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colCostArticleDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colCostServiceDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colCostService;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit CostServiceLookUpEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colCostServiceDerivedFromCostCategory;
        private DevExpress.XtraGrid.Columns.GridColumn colCostAccountDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colCostAccount;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit CostAccountLookUpEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colCostOrgDerivedFromCostCategory;
        private DevExpress.XtraGrid.Columns.GridColumn colCostOrg;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit CostOrgLookUpEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colCostOrgDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colCostCenterDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colCostCenter;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit CostCenterLookUpEdit;
        private DevExpress.XtraGrid.Columns.GridColumn colCostCenterDerivedFromCostCategory;
        private DevExpress.XtraGrid.Columns.GridColumn colProjectCode;
        private DevExpress.XtraGrid.Columns.GridColumn colInvVatCode;
        private DevExpress.XtraGrid.Columns.GridColumn colInvVatCodeDerivedFromCostCategory;
        private DevExpress.XtraGrid.Columns.GridColumn colFromDate;
        private DevExpress.XtraGrid.Columns.GridColumn colToDate;
        private DevExpress.XtraGrid.Columns.GridColumn colSeasonStartDay;
        private DevExpress.XtraGrid.Columns.GridColumn colSeasonStartMonth;
        private DevExpress.XtraGrid.Columns.GridColumn colSeasonEndDay;
        private DevExpress.XtraGrid.Columns.GridColumn colSeasonEndMonth;
        private DevExpress.XtraGrid.Columns.GridColumn colCostItemAddDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colCostItemDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colCostItemDetailDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colCreatedDate;
        private DevExpress.XtraGrid.Columns.GridColumn colCreatedBy;
        private DevExpress.XtraGrid.Columns.GridColumn colModifiedDate;
        private DevExpress.XtraGrid.Columns.GridColumn colLoggedDate;
        private DevExpress.XtraGrid.Columns.GridColumn colLoggedBy;
        private DevExpress.XtraGrid.Columns.GridColumn colModifiedBy;
        private DevExpress.XtraGrid.Columns.GridColumn colCostForPeriod;
        private DevExpress.XtraGrid.Columns.GridColumn colCostForPeriodRounded;
        private DevExpress.XtraGrid.Columns.GridColumn colCorrectedCostForPeriod;
        private DevExpress.XtraGrid.Columns.GridColumn colCorrectedCostForPeriodRounded;
        private DevExpress.XtraGrid.Columns.GridColumn colPreviouslyInvoicedPeriod;
        private DevExpress.XtraGrid.Columns.GridColumn colPreviouslyInvoicedPeriodRounded;
        private DevExpress.XtraGrid.Columns.GridColumn colNote;
        private DevExpress.XtraGrid.Columns.GridColumn colIsInvoiceAble;
        /// <summary>
        /// Panel that hosts the toolbar built in the constructor; it holds no designer-defined
        /// children.
        /// </summary>
        private DevExpress.XtraEditors.PanelControl panelControl3;
        /// <summary>
        /// These four unbound columns get their values only from gridView_CustomUnboundColumnData,
        /// matched by Name. SetGridColumnsForFieldInfoList pins them to the first four visible
        /// positions.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn colInvoicePeriod;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoiceYear;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoicedDate;
        private DevExpress.XtraGrid.Columns.GridColumn colInvoiceTypeName;
        private DevExpress.XtraGrid.Columns.GridColumn colPropertyCostName;
        private DevExpress.XtraGrid.Columns.GridColumn colPropertyCostCode;
        private DevExpress.XtraGrid.Columns.GridColumn colBuildingCostCode;
        private DevExpress.XtraGrid.Columns.GridColumn colBuildingCostName;
        /// <summary>
        /// Another String unbound column, captioned "Customer", but it is not one of the four
        /// columns the unbound handler or the pinning code names.
        /// </summary>
        private DevExpress.XtraGrid.Columns.GridColumn colCustomerName;
    }
}
