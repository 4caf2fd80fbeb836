/*
 * Loads price list entries once through the database handler into an in-memory list, shows them in
 * a DevExpress grid, and lets the user add, delete and save them. Add and delete change only that
 * list, and save sends the whole list back in one call. Area, building, floor, flat and room codes
 * are picked from lookup editors. For building, floor, flat and room cells,
 * gridView1_CustomRowCellEdit supplies a per-row clone of a template editor whose choices are
 * narrowed by the codes already set on that row. The clones are cached in repositoryItems for the
 * life of the control.
 */
using ZenriVel.DatabaseHandlers;
using ZenriVel.Model.Areas;
using ZenriVel.Model.Contracts;
using ZenriVel.Model.PriceLists;
using LeaAddType = RaldaFen.LeasingContract.LeaAddType;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace ZenriVel.View
{
    /// <summary>
    /// A single grid view, gridView1, is the only view in the grid's ViewCollection, so both the
    /// focused view and the main view used below refer to it.
    /// </summary>
    public class RentalPriceListView : XtraUserControl
    {
        /// <summary>
        /// Used twice: to fetch the list in the constructor and to save it in saveButton_Click.
        /// </summary>
        private PriceListDatabaseHandler dbHandler;
        /// <summary>
        /// Cache of cloned lookup editors keyed as column name, "##", then PriceListId. Nothing in
        /// this class removes entries, so it grows by at most four per distinct PriceListId.
        /// </summary>
        private Hashtable repositoryItems;
        /// <summary>
        /// The one list shared by the grid, add, delete and save. Replacing it with another
        /// instance would detach it from the grid's DataSource.
        /// </summary>
        private List<PriceList> priceList;
        /// <summary>
        /// Backing field for ChosenItems; refilled by SetChosenObjects before each delete.
        /// </summary>
        private List<PriceList> _ChosenItems;

        private IContainer components = null;
        private PanelControl panelControl1;
        private GridControl priceListGridControl;
        private GridView gridView1;
        private SimpleButton saveButton;
        private SimpleButton deleteButton;
        private SimpleButton addButton;
        private BindingSource priceListBindingSource;
        private GridColumn colAreaCode;
        private GridColumn colBuildingCode;
        private GridColumn colFloorCode;
        private GridColumn colFlatCode;
        private GridColumn colRoomCode;
        private GridColumn colZoneCode;
        private GridColumn colGroundAreaCode;
        private GridColumn colOutdoorAreaCode;
        private GridColumn colActualCostYear;
        private GridColumn colBudgetCostYear;
        private GridColumn colCostMonth;
        private GridColumn colCostYear;
        private GridColumn colCostPct;
        private GridColumn colCostSq;
        private GridColumn colCostUnit;
        private GridColumn colUnitDescription;
        private GridColumn colCostTypeId;
        private GridColumn colPriceRegulationDate;
        private GridColumn colPriceRegulationBy;
        private GridColumn colPriceListId;
        private RepositoryItemLookUpEdit columnEditProCode;
        private RepositoryItemLookUpEdit leaAddTypeColumnEdit;
        private BindingSource leaAddTypeBindingSource;
        private BindingSource proLookUpBindingSource;
        private RepositoryItemLookUpEdit columnEditProBldCode;
        private RepositoryItemLookUpEdit ColumnEditProBldFloorCode;
        private RepositoryItemLookUpEdit ColumnEditProBldFlatCode;
        private RepositoryItemLookUpEdit ColumnEditProBldRoomCode;
        private BindingSource proBldLookUpBindingSource;
        /// <summary>
        /// The ForEdit editors serve as templates. gridView1_CustomRowCellEdit clones them instead
        /// of changing them, so filtering one row's choices leaves the other rows untouched.
        /// </summary>
        private RepositoryItemLookUpEdit columnEditProForEdit;
        private RepositoryItemLookUpEdit columnEditBuildingForEdit;
        private BindingSource proBldFLoorLookUpBindingSource;
        private RepositoryItemLookUpEdit columnEditFloorForEdit;
        private BindingSource proBldFlatLookUpBindingSource;
        private BindingSource proBldRoomLookUpBindingSource;
        private RepositoryItemLookUpEdit columnEditFlatForEdit;
        private RepositoryItemLookUpEdit columnEditRoomForEdit;

        /// <summary>
        /// Created on first use, so callers never get null.
        /// </summary>
        private List<PriceList> ChosenItems
        {
            get
            {
                if (_ChosenItems == null)
                {
                    _ChosenItems = new List<PriceList>();
                }

                return _ChosenItems;
            }

            // Assigning null is allowed; the next read then creates a new empty list.
            set => _ChosenItems = value;
        }

        /// <summary>
        /// Loads the entries and the lookup lists once, when the control is built. The assignments
        /// here replace the designer's binding sources, so the lookups show the static code lists.
        /// </summary>
        public RentalPriceListView()
        {
            InitializeComponent();

            repositoryItems = new Hashtable();
            dbHandler = new PriceListDatabaseHandler();
            // The fetch happens only here, so changes made in the database by others after this
            // point are not shown.
            priceList = dbHandler.FetchPriceList();
            // The grid is bound straight to the List, which raises no change events, so add and
            // delete must call RefreshDataSource themselves.
            priceListGridControl.DataSource = priceList;
            columnEditProCode.DataSource = ProLookUp.AllProCodes;
            columnEditProBldCode.DataSource = ProBldLookUp.AllProBldCodes;
            ColumnEditProBldFlatCode.DataSource = ProBldFlatLookUp.AllProBldFlatCodes;
            ColumnEditProBldFloorCode.DataSource = ProBldFLoorLookUp.AllProBldFloorCodes;
            ColumnEditProBldRoomCode.DataSource = ProBldRoomLookUp.AllProBldRoomCodes;
            leaAddTypeColumnEdit.DataSource = LeaAddType.LeaAddTypes;
        }

        /// <summary>
        /// The whole list is sent in one call; any return value other than "OK" is shown to the
        /// user as the error text, and the list is kept as it is.
        /// </summary>
        private void saveButton_Click(object sender, System.EventArgs e)
        {
            var result = dbHandler.SavePriceList(priceList);
            // The comparison is exact and case-sensitive, so a return of "ok" is shown as an error
            // message.
            if (result != "OK")
            {
                XtraMessageBox.Show(result);
            }
        }

        /// <summary>
        /// A new entry starts with default values for every field, including PriceListId.
        /// </summary>
        private void addButton_Click(object sender, System.EventArgs e)
        {
            // The new entry goes to the end of the list and appears as the last row once the grid
            // refreshes.
            priceList.Add(new PriceList());
            priceListGridControl.RefreshDataSource();
        }

        /// <summary>
        /// Collects the selected rows as PriceList objects before anything is removed, because
        /// removing rows from the list shifts the row handles returned by GetSelectedRows.
        /// </summary>
        private void SetChosenObjects()
        {
            ChosenItems.Clear();
            // GetSelectedRows returns row handles in the view, not list indexes; GetRow maps each
            // handle back to its object.
            var selectedRows = ((GridView)priceListGridControl.FocusedView).GetSelectedRows();
            // With no selection, ChosenItems stays empty and the delete that follows removes
            // nothing.
            if (selectedRows.Count() > 0)
            {
                foreach (var row in selectedRows)
                {
                    var item = ((GridView)priceListGridControl.FocusedView).GetRow(row);
                    // Rows that are null or not a PriceList are skipped.
                    if (item != null && item.GetType() == typeof(PriceList))
                    {
                        ChosenItems.Add((PriceList)item);
                    }
                }
            }
        }

        /// <summary>
        /// Deletion only removes entries from the in-memory list; the change reaches the database
        /// only when the list is saved.
        /// </summary>
        private void deleteButton_Click(object sender, System.EventArgs e)
        {
            // Must run before the loop so the loop iterates over ChosenItems, not over the grid's
            // shifting row handles.
            SetChosenObjects();
            foreach (var priceItem in ChosenItems)
            {
                if (priceList.Contains(priceItem))
                {
                    priceList.Remove(priceItem);
                }
            }
            // Without this call the grid keeps showing the removed rows, because the bound List
            // raises no change events.
            priceListGridControl.RefreshDataSource();
        }

        /// <summary>
        /// Runs for each cell the grid asks an editor for. Only the building, floor, flat and room
        /// columns get a row-specific editor; all other columns keep the editor set in
        /// InitializeComponent. The column checks compare against the Name values assigned in
        /// InitializeComponent, so renaming a column there breaks the matching here.
        /// </summary>
        private void gridView1_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            // The row is read from MainView with e.RowHandle and cast directly to PriceList.
            PriceList focusedObject = (PriceList)((GridView)priceListGridControl.MainView).GetRow(e.RowHandle);
            RepositoryItemLookUpEdit repItem = null;
            //Create unique key with columnname + priceListId
            if (repositoryItems.ContainsKey(e.Column.Name + "##" + focusedObject.PriceListId.ToString()))
            {
                repItem = (RepositoryItemLookUpEdit)repositoryItems[e.Column.Name + "##" + focusedObject.PriceListId.ToString()];
            }

            // The cached clone is reused, but its DataSource is reassigned on every call so the
            // list follows the row's current parent codes.
            if (e.Column.Name == "colBuildingCode")
            {
                if (repItem == null)
                {
                    repItem = (RepositoryItemLookUpEdit)columnEditBuildingForEdit.Clone();
                    repositoryItems.Add(e.Column.Name + "##" + focusedObject.PriceListId.ToString(), repItem);
                }
                // With an area chosen, only buildings of that area are offered; with none chosen,
                // all buildings are offered.
                if (!String.IsNullOrEmpty(focusedObject.AreaCode))
                {
                    // ToList builds a new list on every call. An area with no matching buildings
                    // gives an empty dropdown rather than the full list.
                    repItem.DataSource = ProBldLookUp.AllProBldCodes.Where(p =>
                    p.ProCode == focusedObject.AreaCode).ToList();
                }
                else
                {
                    repItem.DataSource = ProBldLookUp.AllProBldCodes;
                }
                e.RepositoryItem = repItem;
            }
            else if (e.Column.Name == "colFloorCode")
            {
                if (repItem == null)
                {
                    repItem = (RepositoryItemLookUpEdit)columnEditFloorForEdit.Clone();
                    repositoryItems.Add(e.Column.Name + "##" + focusedObject.PriceListId.ToString(), repItem);
                }
                // Floors are filtered by building alone, never by area.
                if (!String.IsNullOrEmpty(focusedObject.BuildingCode))
                {
                    repItem.DataSource = ProBldFLoorLookUp.AllProBldFloorCodes.Where(p =>
                    p.ProBldCode == focusedObject.BuildingCode).ToList();
                }
                else
                {
                    repItem.DataSource = ProBldFLoorLookUp.AllProBldFloorCodes;
                }
                e.RepositoryItem = repItem;
            }
            else if (e.Column.Name == "colFlatCode")
            {
                if (repItem == null)
                {
                    repItem = (RepositoryItemLookUpEdit)columnEditFlatForEdit.Clone();
                    repositoryItems.Add(e.Column.Name + "##" + focusedObject.PriceListId.ToString(), repItem);
                }
                // Flats are filtered by building alone, not by floor.
                if (!String.IsNullOrEmpty(focusedObject.BuildingCode))
                {
                    repItem.DataSource = ProBldFlatLookUp.AllProBldFlatCodes.Where(p =>
                    p.ProBldCode == focusedObject.BuildingCode).ToList();
                }
                else
                {
                    repItem.DataSource = ProBldFlatLookUp.AllProBldFlatCodes;
                }
                e.RepositoryItem = repItem;
            }
            else if (e.Column.Name == "colRoomCode")
            {
                // Room choices narrow by as many levels as are set, starting from building. With
                // BuildingCode "B1", FloorCode "2" and FlatCode empty, the second branch offers
                // rooms in building B1 on floor 2. If FlatCode is set but FloorCode is empty, the
                // flat is ignored and only the building filter applies.
                if (repItem == null)
                {
                    repItem = (RepositoryItemLookUpEdit)columnEditRoomForEdit.Clone();
                    repositoryItems.Add(e.Column.Name + "##" + focusedObject.PriceListId.ToString(), repItem);
                }
                //roomedit
                if (!String.IsNullOrEmpty(focusedObject.BuildingCode) && !String.IsNullOrEmpty(focusedObject.FloorCode) && !String.IsNullOrEmpty(focusedObject.FlatCode))
                {
                    repItem.DataSource = ProBldRoomLookUp.AllProBldRoomCodes.Where(p =>
                    p.ProBldCode == focusedObject.BuildingCode && p.ProBldFloorCode == focusedObject.FloorCode && p.ProBldFlatCode == focusedObject.FlatCode).ToList();
                }
                else if (!String.IsNullOrEmpty(focusedObject.BuildingCode) && !String.IsNullOrEmpty(focusedObject.FloorCode))
                {
                    repItem.DataSource = ProBldRoomLookUp.AllProBldRoomCodes.Where(p =>
                   p.ProBldCode == focusedObject.BuildingCode && p.ProBldFloorCode == focusedObject.FloorCode).ToList();
                }
                else if (!String.IsNullOrEmpty(focusedObject.BuildingCode)) 
                {
                    repItem.DataSource = ProBldRoomLookUp.AllProBldRoomCodes.Where(p =>
                    p.ProBldCode == focusedObject.BuildingCode).ToList();
                }
                else
                {
                    repItem.DataSource = ProBldRoomLookUp.AllProBldRoomCodes;
                }
                e.RepositoryItem = repItem;
            }
        }

        /// <summary>
        /// Disposes the designer container when one exists, then lets the base control dispose
        /// itself and its child controls.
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
        /// Designer layout. It binds the grid to a BindingSource typed as PriceList, which supplies
        /// the column schema until the constructor replaces the DataSource with the fetched list.
        /// ZoneCode, GroundAreaCode, OutdoorAreaCode and PriceListId are bound but hidden. The
        /// lookup editors store codes through ValueMember and display the Name or Description
        /// field.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RentalPriceListView));
            this.panelControl1 = new PanelControl();
            this.deleteButton = new SimpleButton();
            this.addButton = new SimpleButton();
            this.saveButton = new SimpleButton();
            this.priceListGridControl = new GridControl();
            this.priceListBindingSource = new BindingSource();
            this.gridView1 = new GridView();
            this.colAreaCode = new GridColumn();
            this.columnEditProCode = new RepositoryItemLookUpEdit();
            this.proLookUpBindingSource = new BindingSource();
            this.colBuildingCode = new GridColumn();
            this.columnEditProBldCode = new RepositoryItemLookUpEdit();
            this.proBldLookUpBindingSource = new BindingSource();
            this.colFloorCode = new GridColumn();
            this.ColumnEditProBldFloorCode = new RepositoryItemLookUpEdit();
            this.proBldFLoorLookUpBindingSource = new BindingSource();
            this.colFlatCode = new GridColumn();
            this.ColumnEditProBldFlatCode = new RepositoryItemLookUpEdit();
            this.proBldFlatLookUpBindingSource = new BindingSource();
            this.colRoomCode = new GridColumn();
            this.ColumnEditProBldRoomCode = new RepositoryItemLookUpEdit();
            this.proBldRoomLookUpBindingSource = new BindingSource();
            this.colZoneCode = new GridColumn();
            this.colGroundAreaCode = new GridColumn();
            this.colOutdoorAreaCode = new GridColumn();
            this.colActualCostYear = new GridColumn();
            this.colBudgetCostYear = new GridColumn();
            this.colCostMonth = new GridColumn();
            this.colCostYear = new GridColumn();
            this.colCostPct = new GridColumn();
            this.colCostSq = new GridColumn();
            this.colCostUnit = new GridColumn();
            this.colUnitDescription = new GridColumn();
            this.colCostTypeId = new GridColumn();
            this.leaAddTypeColumnEdit = new RepositoryItemLookUpEdit();
            this.leaAddTypeBindingSource = new BindingSource();
            this.colPriceRegulationDate = new GridColumn();
            this.colPriceRegulationBy = new GridColumn();
            this.colPriceListId = new GridColumn();
            this.columnEditProForEdit = new RepositoryItemLookUpEdit();
            this.columnEditBuildingForEdit = new RepositoryItemLookUpEdit();
            this.columnEditFloorForEdit = new RepositoryItemLookUpEdit();
            this.columnEditFlatForEdit = new RepositoryItemLookUpEdit();
            this.columnEditRoomForEdit = new RepositoryItemLookUpEdit();
            ((ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((ISupportInitialize)(this.priceListGridControl)).BeginInit();
            ((ISupportInitialize)(this.priceListBindingSource)).BeginInit();
            ((ISupportInitialize)(this.gridView1)).BeginInit();
            ((ISupportInitialize)(this.columnEditProCode)).BeginInit();
            ((ISupportInitialize)(this.proLookUpBindingSource)).BeginInit();
            ((ISupportInitialize)(this.columnEditProBldCode)).BeginInit();
            ((ISupportInitialize)(this.proBldLookUpBindingSource)).BeginInit();
            ((ISupportInitialize)(this.ColumnEditProBldFloorCode)).BeginInit();
            ((ISupportInitialize)(this.proBldFLoorLookUpBindingSource)).BeginInit();
            ((ISupportInitialize)(this.ColumnEditProBldFlatCode)).BeginInit();
            ((ISupportInitialize)(this.proBldFlatLookUpBindingSource)).BeginInit();
            ((ISupportInitialize)(this.ColumnEditProBldRoomCode)).BeginInit();
            ((ISupportInitialize)(this.proBldRoomLookUpBindingSource)).BeginInit();
            ((ISupportInitialize)(this.leaAddTypeColumnEdit)).BeginInit();
            ((ISupportInitialize)(this.leaAddTypeBindingSource)).BeginInit();
            ((ISupportInitialize)(this.columnEditProForEdit)).BeginInit();
            ((ISupportInitialize)(this.columnEditBuildingForEdit)).BeginInit();
            ((ISupportInitialize)(this.columnEditFloorForEdit)).BeginInit();
            ((ISupportInitialize)(this.columnEditFlatForEdit)).BeginInit();
            ((ISupportInitialize)(this.columnEditRoomForEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.deleteButton);
            this.panelControl1.Controls.Add(this.addButton);
            this.panelControl1.Controls.Add(this.saveButton);
            this.panelControl1.Dock = DockStyle.Top;
            this.panelControl1.Location = new Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new Size(1525, 50);
            this.panelControl1.TabIndex = 0;
            // 
            // deleteButton
            // 
            this.deleteButton.Image = ((Image)(resources.GetObject("deleteButton.Image")));
            this.deleteButton.Location = new Point(220, 5);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new Size(75, 23);
            this.deleteButton.TabIndex = 2;
            this.deleteButton.Text = "Slett";
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // addButton
            // 
            this.addButton.Image = ((Image)(resources.GetObject("addButton.Image")));
            this.addButton.Location = new Point(121, 5);
            this.addButton.Name = "addButton";
            this.addButton.Size = new Size(75, 23);
            this.addButton.TabIndex = 1;
            this.addButton.Text = "Legg til";
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Image = ((Image)(resources.GetObject("saveButton.Image")));
            this.saveButton.Location = new Point(5, 5);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new Size(94, 23);
            this.saveButton.TabIndex = 0;
            this.saveButton.Text = "Lagre";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // priceListGridControl
            // 
            this.priceListGridControl.DataSource = this.priceListBindingSource;
            this.priceListGridControl.Dock = DockStyle.Fill;
            this.priceListGridControl.Location = new Point(0, 50);
            this.priceListGridControl.MainView = this.gridView1;
            this.priceListGridControl.Name = "priceListGridControl";
            this.priceListGridControl.RepositoryItems.AddRange(new RepositoryItem[] {
            this.columnEditProCode,
            this.leaAddTypeColumnEdit,
            this.columnEditProBldCode,
            this.ColumnEditProBldFloorCode,
            this.ColumnEditProBldFlatCode,
            this.ColumnEditProBldRoomCode,
            this.columnEditProForEdit,
            this.columnEditBuildingForEdit,
            this.columnEditFloorForEdit,
            this.columnEditFlatForEdit,
            this.columnEditRoomForEdit});
            this.priceListGridControl.Size = new Size(1525, 546);
            this.priceListGridControl.TabIndex = 1;
            this.priceListGridControl.ViewCollection.AddRange(new BaseView[] {
            this.gridView1});
            // 
            // priceListBindingSource
            // 
            this.priceListBindingSource.DataSource = typeof(PriceList);
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new GridColumn[] {
            this.colAreaCode,
            this.colBuildingCode,
            this.colFloorCode,
            this.colFlatCode,
            this.colRoomCode,
            this.colZoneCode,
            this.colGroundAreaCode,
            this.colOutdoorAreaCode,
            this.colActualCostYear,
            this.colBudgetCostYear,
            this.colCostMonth,
            this.colCostYear,
            this.colCostPct,
            this.colCostSq,
            this.colCostUnit,
            this.colUnitDescription,
            this.colCostTypeId,
            this.colPriceRegulationDate,
            this.colPriceRegulationBy,
            this.colPriceListId});
            this.gridView1.GridControl = this.priceListGridControl;
            this.gridView1.Name = "gridView1";
            this.gridView1.CustomRowCellEdit += new CustomRowCellEditEventHandler(this.gridView1_CustomRowCellEdit);
            // 
            // colAreaCode
            // 
            this.colAreaCode.ColumnEdit = this.columnEditProCode;
            this.colAreaCode.FieldName = "AreaCode";
            this.colAreaCode.Name = "colAreaCode";
            this.colAreaCode.Visible = true;
            this.colAreaCode.VisibleIndex = 0;
            // 
            // columnEditProCode
            // 
            this.columnEditProCode.AllowNullInput = DefaultBoolean.True;
            this.columnEditProCode.AutoHeight = false;
            this.columnEditProCode.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.columnEditProCode.Columns.AddRange(new LookUpColumnInfo[] {
            new LookUpColumnInfo("ProCode", 80, "CodeColumn"),
            new LookUpColumnInfo("Name", 150, "NameColumn")});
            this.columnEditProCode.DataSource = this.proLookUpBindingSource;
            this.columnEditProCode.DisplayMember = "Name";
            this.columnEditProCode.Name = "columnEditProCode";
            this.columnEditProCode.NullText = "";
            this.columnEditProCode.ValueMember = "ProCode";
            // 
            // proLookUpBindingSource
            // 
            this.proLookUpBindingSource.DataSource = typeof(ProLookUp);
            // 
            // colBuildingCode
            // 
            this.colBuildingCode.ColumnEdit = this.columnEditProBldCode;
            this.colBuildingCode.FieldName = "BuildingCode";
            this.colBuildingCode.Name = "colBuildingCode";
            this.colBuildingCode.Visible = true;
            this.colBuildingCode.VisibleIndex = 1;
            // 
            // columnEditProBldCode
            // 
            this.columnEditProBldCode.AllowNullInput = DefaultBoolean.True;
            this.columnEditProBldCode.AutoHeight = false;
            this.columnEditProBldCode.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.columnEditProBldCode.Columns.AddRange(new LookUpColumnInfo[] {
            new LookUpColumnInfo("ProBldCode", "Kode", 40, FormatType.None, "", true, HorzAlignment.Near),
            new LookUpColumnInfo("Name", "Navn", 100, FormatType.None, "", true, HorzAlignment.Near)});
            this.columnEditProBldCode.DataSource = this.proBldLookUpBindingSource;
            this.columnEditProBldCode.DisplayMember = "Name";
            this.columnEditProBldCode.Name = "columnEditProBldCode";
            this.columnEditProBldCode.NullText = "";
            this.columnEditProBldCode.ValueMember = "ProBldCode";
            // 
            // proBldLookUpBindingSource
            // 
            this.proBldLookUpBindingSource.DataSource = typeof(ProBldLookUp);
            // 
            // colFloorCode
            // 
            this.colFloorCode.ColumnEdit = this.ColumnEditProBldFloorCode;
            this.colFloorCode.FieldName = "FloorCode";
            this.colFloorCode.Name = "colFloorCode";
            this.colFloorCode.Visible = true;
            this.colFloorCode.VisibleIndex = 2;
            // 
            // ColumnEditProBldFloorCode
            // 
            this.ColumnEditProBldFloorCode.AllowNullInput = DefaultBoolean.True;
            this.ColumnEditProBldFloorCode.AutoHeight = false;
            this.ColumnEditProBldFloorCode.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.ColumnEditProBldFloorCode.Columns.AddRange(new LookUpColumnInfo[] {
            new LookUpColumnInfo("ProBldFloorCode", "Kode", 40, FormatType.None, "", true, HorzAlignment.Near),
            new LookUpColumnInfo("Name", "Navn", 100, FormatType.None, "", true, HorzAlignment.Near)});
            this.ColumnEditProBldFloorCode.DataSource = this.proBldFLoorLookUpBindingSource;
            this.ColumnEditProBldFloorCode.DisplayMember = "Name";
            this.ColumnEditProBldFloorCode.Name = "ColumnEditProBldFloorCode";
            this.ColumnEditProBldFloorCode.NullText = "";
            this.ColumnEditProBldFloorCode.ValueMember = "ProBldFloorCode";
            // 
            // proBldFLoorLookUpBindingSource
            // 
            this.proBldFLoorLookUpBindingSource.DataSource = typeof(ProBldFLoorLookUp);
            // 
            // colFlatCode
            // 
            this.colFlatCode.ColumnEdit = this.ColumnEditProBldFlatCode;
            this.colFlatCode.FieldName = "FlatCode";
            this.colFlatCode.Name = "colFlatCode";
            this.colFlatCode.Visible = true;
            this.colFlatCode.VisibleIndex = 3;
            // 
            // ColumnEditProBldFlatCode
            // 
            this.ColumnEditProBldFlatCode.AllowNullInput = DefaultBoolean.True;
            this.ColumnEditProBldFlatCode.AutoHeight = false;
            this.ColumnEditProBldFlatCode.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.ColumnEditProBldFlatCode.Columns.AddRange(new LookUpColumnInfo[] {
            new LookUpColumnInfo("ProBldFlatCode", "Kode", 40, FormatType.None, "", true, HorzAlignment.Near),
            new LookUpColumnInfo("Name", "Navn", 100, FormatType.None, "", true, HorzAlignment.Near)});
            this.ColumnEditProBldFlatCode.DataSource = this.proBldFlatLookUpBindingSource;
            this.ColumnEditProBldFlatCode.DisplayMember = "Name";
            this.ColumnEditProBldFlatCode.Name = "ColumnEditProBldFlatCode";
            this.ColumnEditProBldFlatCode.NullText = "";
            this.ColumnEditProBldFlatCode.ValueMember = "ProBldFlatCode";
            // 
            // proBldFlatLookUpBindingSource
            // 
            this.proBldFlatLookUpBindingSource.DataSource = typeof(ProBldFlatLookUp);
            // 
            // colRoomCode
            // 
            this.colRoomCode.ColumnEdit = this.ColumnEditProBldRoomCode;
            this.colRoomCode.FieldName = "RoomCode";
            this.colRoomCode.Name = "colRoomCode";
            this.colRoomCode.Visible = true;
            this.colRoomCode.VisibleIndex = 4;
            // 
            // ColumnEditProBldRoomCode
            // 
            this.ColumnEditProBldRoomCode.AllowNullInput = DefaultBoolean.True;
            this.ColumnEditProBldRoomCode.AutoHeight = false;
            this.ColumnEditProBldRoomCode.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.ColumnEditProBldRoomCode.Columns.AddRange(new LookUpColumnInfo[] {
            new LookUpColumnInfo("ProBldRoomCode", "Kode", 40, FormatType.None, "", true, HorzAlignment.Near),
            new LookUpColumnInfo("Name", "Navn", 100, FormatType.None, "", true, HorzAlignment.Near)});
            this.ColumnEditProBldRoomCode.DataSource = this.proBldRoomLookUpBindingSource;
            this.ColumnEditProBldRoomCode.DisplayMember = "Name";
            this.ColumnEditProBldRoomCode.Name = "ColumnEditProBldRoomCode";
            this.ColumnEditProBldRoomCode.NullText = "";
            this.ColumnEditProBldRoomCode.ValueMember = "ProBldRoomCode";
            // 
            // proBldRoomLookUpBindingSource
            // 
            this.proBldRoomLookUpBindingSource.DataSource = typeof(ProBldRoomLookUp);
            // 
            // colZoneCode
            // 
            this.colZoneCode.FieldName = "ZoneCode";
            this.colZoneCode.Name = "colZoneCode";
            // 
            // colGroundAreaCode
            // 
            this.colGroundAreaCode.FieldName = "GroundAreaCode";
            this.colGroundAreaCode.Name = "colGroundAreaCode";
            // 
            // colOutdoorAreaCode
            // 
            this.colOutdoorAreaCode.FieldName = "OutdoorAreaCode";
            this.colOutdoorAreaCode.Name = "colOutdoorAreaCode";
            // 
            // colActualCostYear
            // 
            this.colActualCostYear.FieldName = "ActualCostYear";
            this.colActualCostYear.Name = "colActualCostYear";
            this.colActualCostYear.Visible = true;
            this.colActualCostYear.VisibleIndex = 5;
            // 
            // colBudgetCostYear
            // 
            this.colBudgetCostYear.FieldName = "BudgetCostYear";
            this.colBudgetCostYear.Name = "colBudgetCostYear";
            this.colBudgetCostYear.Visible = true;
            this.colBudgetCostYear.VisibleIndex = 6;
            // 
            // colCostMonth
            // 
            this.colCostMonth.FieldName = "CostMonth";
            this.colCostMonth.Name = "colCostMonth";
            this.colCostMonth.Visible = true;
            this.colCostMonth.VisibleIndex = 7;
            // 
            // colCostYear
            // 
            this.colCostYear.FieldName = "CostYear";
            this.colCostYear.Name = "colCostYear";
            this.colCostYear.Visible = true;
            this.colCostYear.VisibleIndex = 8;
            // 
            // colCostPct
            // 
            this.colCostPct.FieldName = "CostPct";
            this.colCostPct.Name = "colCostPct";
            this.colCostPct.Visible = true;
            this.colCostPct.VisibleIndex = 9;
            // 
            // colCostSq
            // 
            this.colCostSq.FieldName = "CostSq";
            this.colCostSq.Name = "colCostSq";
            this.colCostSq.Visible = true;
            this.colCostSq.VisibleIndex = 10;
            // 
            // colCostUnit
            // 
            this.colCostUnit.FieldName = "CostUnit";
            this.colCostUnit.Name = "colCostUnit";
            this.colCostUnit.Visible = true;
            this.colCostUnit.VisibleIndex = 11;
            // 
            // colUnitDescription
            // 
            this.colUnitDescription.FieldName = "UnitDescription";
            this.colUnitDescription.Name = "colUnitDescription";
            this.colUnitDescription.Visible = true;
            this.colUnitDescription.VisibleIndex = 12;
            // 
            // colCostTypeId
            // 
            this.colCostTypeId.ColumnEdit = this.leaAddTypeColumnEdit;
            this.colCostTypeId.FieldName = "CostTypeId";
            this.colCostTypeId.Name = "colCostTypeId";
            this.colCostTypeId.Visible = true;
            this.colCostTypeId.VisibleIndex = 13;
            // 
            // leaAddTypeColumnEdit
            // 
            this.leaAddTypeColumnEdit.AllowNullInput = DefaultBoolean.True;
            this.leaAddTypeColumnEdit.AutoHeight = false;
            this.leaAddTypeColumnEdit.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.leaAddTypeColumnEdit.Columns.AddRange(new LookUpColumnInfo[] {
            new LookUpColumnInfo("ID", "Kode", 40, FormatType.Numeric, "", true, HorzAlignment.Far),
            new LookUpColumnInfo("Description", "Beskrivelse", 100, FormatType.None, "", true, HorzAlignment.Near)});
            this.leaAddTypeColumnEdit.DataSource = this.leaAddTypeBindingSource;
            this.leaAddTypeColumnEdit.DisplayMember = "Description";
            this.leaAddTypeColumnEdit.Name = "leaAddTypeColumnEdit";
            this.leaAddTypeColumnEdit.NullText = "";
            this.leaAddTypeColumnEdit.ValueMember = "ID";
            // 
            // leaAddTypeBindingSource
            // 
            this.leaAddTypeBindingSource.DataSource = typeof(LeaAddType);
            // 
            // colPriceRegulationDate
            // 
            this.colPriceRegulationDate.FieldName = "PriceRegulationDate";
            this.colPriceRegulationDate.Name = "colPriceRegulationDate";
            this.colPriceRegulationDate.Visible = true;
            this.colPriceRegulationDate.VisibleIndex = 14;
            // 
            // colPriceRegulationBy
            // 
            this.colPriceRegulationBy.FieldName = "PriceRegulationBy";
            this.colPriceRegulationBy.Name = "colPriceRegulationBy";
            this.colPriceRegulationBy.Visible = true;
            this.colPriceRegulationBy.VisibleIndex = 15;
            // 
            // colPriceListId
            // 
            this.colPriceListId.FieldName = "PriceListId";
            this.colPriceListId.Name = "colPriceListId";
            // 
            // columnEditProForEdit
            // 
            this.columnEditProForEdit.AllowNullInput = DefaultBoolean.True;
            this.columnEditProForEdit.AutoHeight = false;
            this.columnEditProForEdit.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.columnEditProForEdit.Columns.AddRange(new LookUpColumnInfo[] {
            new LookUpColumnInfo("ProCode", "Kode", 40, FormatType.None, "", true, HorzAlignment.Near),
            new LookUpColumnInfo("Name", "Navn", 100, FormatType.None, "", true, HorzAlignment.Near)});
            this.columnEditProForEdit.DataSource = this.proLookUpBindingSource;
            this.columnEditProForEdit.DisplayMember = "Name";
            this.columnEditProForEdit.Name = "columnEditProForEdit";
            this.columnEditProForEdit.NullText = "";
            this.columnEditProForEdit.ValueMember = "ProCode";
            // 
            // columnEditBuildingForEdit
            // 
            this.columnEditBuildingForEdit.AllowNullInput = DefaultBoolean.True;
            this.columnEditBuildingForEdit.AutoHeight = false;
            this.columnEditBuildingForEdit.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.columnEditBuildingForEdit.Columns.AddRange(new LookUpColumnInfo[] {
            new LookUpColumnInfo("ProBldCode", "Kode", 40, FormatType.None, "", true, HorzAlignment.Near),
            new LookUpColumnInfo("Name", "Navn", 100, FormatType.None, "", true, HorzAlignment.Near)});
            this.columnEditBuildingForEdit.DataSource = this.proBldLookUpBindingSource;
            this.columnEditBuildingForEdit.DisplayMember = "Name";
            this.columnEditBuildingForEdit.Name = "columnEditBuildingForEdit";
            this.columnEditBuildingForEdit.NullText = "";
            this.columnEditBuildingForEdit.ValueMember = "ProBldCode";
            // 
            // columnEditFloorForEdit
            // 
            this.columnEditFloorForEdit.AllowNullInput = DefaultBoolean.True;
            this.columnEditFloorForEdit.AutoHeight = false;
            this.columnEditFloorForEdit.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.columnEditFloorForEdit.Columns.AddRange(new LookUpColumnInfo[] {
            new LookUpColumnInfo("ProBldFloorCode", "Kode", 40, FormatType.None, "", true, HorzAlignment.Near),
            new LookUpColumnInfo("Name", "Navn", 100, FormatType.None, "", true, HorzAlignment.Near)});
            this.columnEditFloorForEdit.DataSource = this.proBldFLoorLookUpBindingSource;
            this.columnEditFloorForEdit.DisplayMember = "Name";
            this.columnEditFloorForEdit.Name = "columnEditFloorForEdit";
            this.columnEditFloorForEdit.NullText = "";
            this.columnEditFloorForEdit.ValueMember = "ProBldFloorCode";
            // 
            // columnEditFlatForEdit
            // 
            this.columnEditFlatForEdit.AllowNullInput = DefaultBoolean.True;
            this.columnEditFlatForEdit.AutoHeight = false;
            this.columnEditFlatForEdit.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.columnEditFlatForEdit.Columns.AddRange(new LookUpColumnInfo[] {
            new LookUpColumnInfo("ProBldFlatCode", "Kode", 40, FormatType.None, "", true, HorzAlignment.Near),
            new LookUpColumnInfo("Name", "Navn", 100, FormatType.None, "", true, HorzAlignment.Near)});
            this.columnEditFlatForEdit.DataSource = this.proBldFlatLookUpBindingSource;
            this.columnEditFlatForEdit.DisplayMember = "Name";
            this.columnEditFlatForEdit.Name = "columnEditFlatForEdit";
            this.columnEditFlatForEdit.NullText = "";
            this.columnEditFlatForEdit.ValueMember = "ProBldFlatCode";
            // 
            // columnEditRoomForEdit
            // 
            this.columnEditRoomForEdit.AllowNullInput = DefaultBoolean.True;
            this.columnEditRoomForEdit.AutoHeight = false;
            this.columnEditRoomForEdit.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.columnEditRoomForEdit.Columns.AddRange(new LookUpColumnInfo[] {
            new LookUpColumnInfo("ProBldRoomCode", "Kode", 40, FormatType.None, "", true, HorzAlignment.Near),
            new LookUpColumnInfo("Name", "Navn", 100, FormatType.None, "", true, HorzAlignment.Near)});
            this.columnEditRoomForEdit.DataSource = this.proBldRoomLookUpBindingSource;
            this.columnEditRoomForEdit.DisplayMember = "Name";
            this.columnEditRoomForEdit.Name = "columnEditRoomForEdit";
            this.columnEditRoomForEdit.NullText = "";
            this.columnEditRoomForEdit.ValueMember = "ProBldRoomCode";
            // 
            // RentalPriceListView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.priceListGridControl);
            this.Controls.Add(this.panelControl1);
            this.Name = "RentalPriceListView";
            this.Size = new Size(1525, 596);
            ((ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((ISupportInitialize)(this.priceListGridControl)).EndInit();
            ((ISupportInitialize)(this.priceListBindingSource)).EndInit();
            ((ISupportInitialize)(this.gridView1)).EndInit();
            ((ISupportInitialize)(this.columnEditProCode)).EndInit();
            ((ISupportInitialize)(this.proLookUpBindingSource)).EndInit();
            ((ISupportInitialize)(this.columnEditProBldCode)).EndInit();
            ((ISupportInitialize)(this.proBldLookUpBindingSource)).EndInit();
            ((ISupportInitialize)(this.ColumnEditProBldFloorCode)).EndInit();
            ((ISupportInitialize)(this.proBldFLoorLookUpBindingSource)).EndInit();
            ((ISupportInitialize)(this.ColumnEditProBldFlatCode)).EndInit();
            ((ISupportInitialize)(this.proBldFlatLookUpBindingSource)).EndInit();
            ((ISupportInitialize)(this.ColumnEditProBldRoomCode)).EndInit();
            ((ISupportInitialize)(this.proBldRoomLookUpBindingSource)).EndInit();
            ((ISupportInitialize)(this.leaAddTypeColumnEdit)).EndInit();
            ((ISupportInitialize)(this.leaAddTypeBindingSource)).EndInit();
            ((ISupportInitialize)(this.columnEditProForEdit)).EndInit();
            ((ISupportInitialize)(this.columnEditBuildingForEdit)).EndInit();
            ((ISupportInitialize)(this.columnEditFloorForEdit)).EndInit();
            ((ISupportInitialize)(this.columnEditFlatForEdit)).EndInit();
            ((ISupportInitialize)(this.columnEditRoomForEdit)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
