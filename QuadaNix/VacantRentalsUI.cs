/*
 * Lets the user search for rental objects that have no lease overlapping a date range, move the
 * ones they want into a second grid, and hand them back with a chosen leaadd value. Objects come
 * from five levels: ground property, property, building, flat and room. The constructor builds the
 * layout and lets cDetPanel create the search editors from configuration rows. SetSearchFields
 * then binds those editors to fields, so it must run before any search or clear. A search clears
 * _searchResults and runs one select per level, each filtered by a BuildWhereClauseFor… method
 * that joins a lease-overlap NOT EXISTS test with the property, building and floor editors, then
 * drops rows already present in CurrentRentals. The arrow buttons move rows between _searchResults
 * and _chosenRentals; OK stamps the leaadd value onto every chosen row and closes with
 * DialogResult.OK, while Cancel nulls _chosenRentals.
 */
using System;
using System.Collections;
using DevExpress.XtraGrid;
using FDVLib;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using FDVSQL;
using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;
using System.Data;
using DevExpress.XtraGrid.Views.Grid;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using System.Text;
using System.Linq;
using System.Drawing;
using DevExpress.Data;
using DevExpress.XtraGrid.Views.Base;
using WelriLix;
using System.Windows.Forms;
using SeldaNex;


namespace QuadaNix
    {
    /// <summary>
    /// Callers set CurrentRentals before a search and read ChosenRentals after the dialog closes.
    /// Every SQL string the form builds is a select, so choices reach the caller only through
    /// ChosenRentals.
    /// </summary>
    public class VacantRentalsUI : XtraForm
        {
        #region Class variables
        /// <summary>
        /// Holds one table, built by CreateDataSet("LEASEPRO"), that receives rows moved over from
        /// the vacant grid. It is bound to _gridChosenRentals and set to null on Cancel.
        /// </summary>
        private DataSet _chosenRentals;
        /// <summary>
        /// Returns null after Cancel; after OK it holds the chosen rows with LEAADD_ID filled in.
        /// </summary>
        public System.Data.DataSet ChosenRentals { get { return _chosenRentals; } }
        /// <summary>
        /// Rows the caller already has. FindVacantRentalObjects iterates it with no null check, so
        /// it must be assigned before Search is clicked; rows in Deleted state are ignored there.
        /// </summary>
        public DataTable CurrentRentals { get; set; }
        private DevExpress.XtraEditors.GroupControl _grpSearch;
        /// <summary>
        /// Single LEAF_FREE table bound to _gridVacantRentals. Each search clears and refills it,
        /// and the select and deselect buttons edit it in place.
        /// </summary>
        private DataSet _searchResults;
        private cJTDetailGridControl _gridVacantRentals;
        private cJTDetailGridControl _gridChosenRentals;
        /// <summary>
        /// These editors are not created in this class. cDetPanel adds them to _grpSearch and
        /// SetSearchFields picks them out by control name, so each stays null if no control with
        /// the expected name and exact type exists.
        /// </summary>
        private cJTDateEdit _searchFrom;
        private cJTDateEdit _searchTo;
        private cJTLookUpEdit _proCode;
        private cJTLookUpEdit _proBldCode;
        private cJTLookUpEdit _proBldFloorCode;
        /// <summary>
        /// Holds both date editors so btClear_Click can reset them in one loop.
        /// </summary>
        private List<cJTDateEdit> _dateFieldsList;
        private List<cJTLookUpEdit> _proFieldsList;
        /// <summary>
        /// Lookup whose value is written into LEAADD_ID of every chosen row on OK; OK is refused
        /// while it is empty.
        /// </summary>
        private cJTLookUpEdit _leaAddLookUpEdit;
        private System.ComponentModel.IContainer components;
        #endregion


        #region Constructors
        /// <summary>
        /// Builds the whole layout in code. Order matters: SetSearchFields can only find editors
        /// after AddFieldsForGroup has added them, and _searchTo is used right after that.
        /// </summary>
        public VacantRentalsUI()
            {
            int maxWidth = 1600;
            int maxHeight = 800;
            // Both data sets must exist before the grid controls are created below, since those
            // controls receive them by reference.
            _searchResults = CreateDataSet("LEAF_FREE");
            _chosenRentals = CreateDataSet("LEASEPRO");
            // Runs before the size and Text assignments, because it sets Text to a placeholder
            // that the localized title then replaces.
            InitializeComponent();

            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Size = new Size(maxWidth, maxHeight);            
            // Setting ClientSize after Size makes the 1600 by 800 apply to the inner area, so the
            // outer Size grows by the border.
            this.ClientSize = new Size(maxWidth, maxHeight);
            this.ShowIcon = false;
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Text = cJTApplicationText.GetUserMessage("VACANTRENTALOBJECTS");
            // Half the outer width; the OK, Cancel and arrow buttons are placed around it. If
            // center is 800, OK sits at x 730 (800 - 10 - 60) and Cancel at x 810, leaving a 20
            // pixel gap around the middle.
            int center = this.Size.Width / 2;

            //Create button panel
            cJTPanelControl buttonPanel = new cJTPanelControl();
            buttonPanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            buttonPanel.Dock = DockStyle.Bottom;
            // Fixed 45 pixel strip docked to the bottom; the OK, Cancel and both arrow buttons
            // share it.
            buttonPanel.Height = 45;

            // OK runs btnok_Click, which may first move the current vacant selection before
            // closing.
            SimpleButton button = new SimpleButton();
            ((System.Windows.Forms.Control)(button)).Size = new Size(60, 25);
            ((System.Windows.Forms.Control)(button)).Location = new Point(center - 10 - (button).Size.Width, 10);
            ((System.Windows.Forms.Control)(button)).Text = cJTApplicationText.GetUserMessage("OK");
            button.Image = cFDVImageRes.GetJTImage("NewSmall");
            button.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            ((System.Windows.Forms.Control)(button)).Click += new System.EventHandler(this.btnok_Click);
            ((System.Windows.Forms.Control)(buttonPanel)).Controls.Add((System.Windows.Forms.Control)(button));

            // Cancel runs btncancel_Click, which discards the chosen rows.
            SimpleButton cancelbutton = new SimpleButton();
            ((System.Windows.Forms.Control)(cancelbutton)).Size = new Size(60, 25);
            ((System.Windows.Forms.Control)(cancelbutton)).Location = new Point(center + 10, 10);
            ((System.Windows.Forms.Control)(cancelbutton)).Text = cJTApplicationText.GetUserMessage("CANCEL");
            cancelbutton.Image = cFDVImageRes.GetJTImage("DeleteSmall");
            cancelbutton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            ((System.Windows.Forms.Control)(cancelbutton)).Click += new System.EventHandler(this.btncancel_Click);
            ((System.Windows.Forms.Control)(buttonPanel)).Controls.Add((System.Windows.Forms.Control)(cancelbutton));
            this.Controls.Add((System.Windows.Forms.Control)(buttonPanel));


            //Insert buttons
            SimpleButton rightButton = InsertButton(buttonPanel, 60, 25, center / 2 - 30, 10, "", new System.EventHandler(this.btnSelect_Click));
            rightButton.Image = cFDVImageRes.GetJTImage("Next");
            rightButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;

            // The Previous arrow moves the selected chosen rows back. With center 800 it sits at
            // 800 + 400 - 30 = 1170, centred on three quarters of the width, under the right grid.
            SimpleButton leftButton = InsertButton(buttonPanel, 60, 25, center + center / 2 - 30, 10, "", new System.EventHandler(this.btnDeselect_Click));
            leftButton.Image = cFDVImageRes.GetJTImage("Previous");
            leftButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;

            //Create search panel
            _grpSearch = new GroupControl();
            _grpSearch.Dock = DockStyle.Top;
            // The split container below is positioned from this 130 pixel height, so changing it
            // moves the grids too.
            _grpSearch.Height = 130;
            this.Controls.Add((Control)_grpSearch);

            cJTPanelControl buttonPanel2 = new cJTPanelControl();
            // Search and Clear sit at a fixed position inside the search group, not relative to
            // center.
            buttonPanel2.Location = new Point(520, 25);
            buttonPanel2.Height = 45;
            buttonPanel2.Width = 250;
            _grpSearch.Controls.Add(buttonPanel2);

            // Search runs FindVacantRentalObjects, which rebuilds the left grid.
            SimpleButton searchButton = new SimpleButton();
            ((System.Windows.Forms.Control)(searchButton)).Size = new Size(100, 30);
            ((System.Windows.Forms.Control)(searchButton)).Location = new Point(0, 0);
            ((System.Windows.Forms.Control)(searchButton)).Text = cJTApplicationText.GetUserMessage("SearchButton");
            ((System.Windows.Forms.Control)(searchButton)).Click += new System.EventHandler(this.btSearch_Click);
            searchButton.Image = cFDVImageRes.GetJTImage("SearchSmall");
            searchButton.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleLeft;
            ((System.Windows.Forms.Control)(buttonPanel2)).Controls.Add((System.Windows.Forms.Control)(searchButton));

            // Clear sits 110 pixels right of Search (100 wide plus a 10 pixel gap). InsertButton
            // uses the looked-up message for ClearFields as its caption when one exists.
            SimpleButton clearButton = InsertButton(buttonPanel2, 100, 30, 110, 0, "ClearFields", new System.EventHandler(this.btClear_Click));
            clearButton.Image = cFDVImageRes.GetJTImage("DeleteSmall");

            DevExpress.XtraEditors.GroupControl leasePanel = new GroupControl();
            // Starts at the horizontal centre, 70 pixels down inside the search group.
            leasePanel.Location = new Point(center, 70);
            leasePanel.Height = 55;
            leasePanel.Width = 300;
            leasePanel.Text = cJTApplicationText.GetUserMessage("LabelLEAADDGRP");
            _grpSearch.Controls.Add(leasePanel);

            cJTLabel leaAddLabel = new cJTLabel();
            leaAddLabel.Location = new Point(10, 30);
            leaAddLabel.Width = 150;
            leaAddLabel.Text = cJTApplicationText.GetUserMessage("LabelLEAADD") + ":";
            leasePanel.Controls.Add(leaAddLabel);

            // Items are every leaaddtype row, shown as the description followed by the id in
            // parentheses and ordered by id (order by 1).
            _leaAddLookUpEdit = new cJTLookUpEdit(ActiveDatabase.DatabaseHandler, "select leaadd_id, description || ' (' || " + cDBFunctions.to_char("leaadd_id") + " ||')' from leaaddtype order by 1");
            _leaAddLookUpEdit.Location = new Point(160, 30);
            _leaAddLookUpEdit.Width = 130;
            // Preselects the first row's value so OK works without an explicit choice. With an
            // empty table EditValue stays null, and OK then shows a message instead of closing.
            _leaAddLookUpEdit.EditValue = ((DataTable)_leaAddLookUpEdit.Properties.DataSource).Rows.Count > 0 ? ((DataTable)_leaAddLookUpEdit.Properties.DataSource).Rows[0][_leaAddLookUpEdit.Properties.ValueMember] : null;
            // The control name becomes the label text, including its trailing colon.
            _leaAddLookUpEdit.Name = leaAddLabel.Text;
            leasePanel.Controls.Add(_leaAddLookUpEdit);


            cDetPanel _panel = new cDetPanel(ActiveDatabase.DatabaseHandler);
            DataSet fieldList = new DataSet();
            // Loads the definitions for the search editors: rows of objektledetekster plus the
            // configured table suffix where vis is 'J', kategori is LEAF_FREE and the upper-cased
            // tabpage is SEACH_PARAM, in sortering order. A database error is shown as a message
            // by GetDataSet and construction continues.
            GetDataSet(ref fieldList, "objektledetekster", "select * from objektledetekster" + cStartData.KonfTableSuffix + " where vis = 'J' and kategori = 'LEAF_FREE' and upper(tabpage) = 'SEACH_PARAM' order by sortering");
            _panel.AddFieldsForGroup(_grpSearch, ref fieldList);
            // Must follow AddFieldsForGroup so the created editors are already in
            // _grpSearch.Controls.
            SetSearchFields();

            // Blanks the To date so a fresh dialog searches an open-ended range; the where-clause
            // builders read an empty text as DateTime.MaxValue. This needs a SEARCH_TO_DATE editor
            // to have been bound, since _searchTo is otherwise null.
            _searchTo.DateTime = DateTime.MinValue;
            _searchTo.EditValue = "";

            //Create rentals grid for vacant rentals
            XtraUserControl _gridSearchPanel = new XtraUserControl();
            // The grid is built on _searchResults and the LEAF_FREE grid definition, hosted in the
            // panel passed by reference.
            _gridVacantRentals = new cJTDetailGridControl(ref _searchResults, "LEAF_FREE", ref _gridSearchPanel);

            _gridVacantRentals.ShowGridGroupPanel = true;
            _gridVacantRentals.HandleToolbarEvent = false;
            // Footer, an always-visible find panel, the auto-filter row and the group summary and
            // conditional formatting menu items are turned on only for the vacant grid.
            this._gridVacantRentals.MainView.OptionsView.ShowFooter = true;
            this._gridVacantRentals.MainView.OptionsFind.AlwaysVisible = true;
            this._gridVacantRentals.MainView.OptionsView.ShowAutoFilterRow = true;
            this._gridVacantRentals.MainView.OptionsMenu.ShowGroupSummaryEditorItem = true;
            this._gridVacantRentals.MainView.OptionsMenu.ShowConditionalFormattingItem = true;
            this._gridVacantRentals.MainView.OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;

            // Groups rows by obj_type, the localized level name that each query writes into its
            // first column, so the grid shows one group per object level.
            _gridVacantRentals.GroupByColumn("obj_type", ColumnGroupInterval.DisplayText, ColumnSortOrder.Ascending);
            cJTGridView mainView = _gridVacantRentals.MainView as cJTGridView;
            // The format shows the group value and its summary but not the column caption, so a
            // group row reads as the level name followed by a count.
            mainView.GroupFormat = "[#image]{1} {2}";
            // Count summary per group, written as (n) by DisplayFormat; a group of three rooms
            // ends in (3).
            GridGroupSummaryItem item2 = new GridGroupSummaryItem();
            item2.FieldName = "obj_type";
            item2.SummaryType = SummaryItemType.Count;
            item2.DisplayFormat = "({0})";
            mainView.GroupSummary.Add(item2);

            // Multi-select lets the arrow buttons move several rows in one click.
            _gridVacantRentals.MultiSelect = true;
            // RemoveDoubleClickEvent is called before the form's own handler is attached, so a
            // double-click leads to ShowObject.
            _gridVacantRentals.SetReadOnly();
            _gridVacantRentals.RemoveDoubleClickEvent();
            _gridVacantRentals.DoubleClick += new System.EventHandler(GridVacantRentals_DoubleClick);
            _gridSearchPanel.Dock = DockStyle.Fill;

            //Create group control for vacant rentals
            DevExpress.XtraEditors.GroupControl vacantRentals = new GroupControl();
            vacantRentals.Dock = DockStyle.Fill;
            vacantRentals.Text = cJTApplicationText.GetUserMessage("VACANTRENTALOBJECTS");
            vacantRentals.Controls.Add(_gridSearchPanel);

            //Create rentals panel for chosen rentals
            XtraUserControl _gridChosenPanel = new XtraUserControl();
            // Uses the LEASEPRO_VACANT grid definition over _chosenRentals. Unlike the vacant grid
            // it has no group panel, footer or grouping.
            _gridChosenRentals = new cJTDetailGridControl(ref _chosenRentals, "LEASEPRO_VACANT", ref _gridChosenPanel);
            _gridChosenRentals.ShowGridGroupPanel = false;
            _gridChosenRentals.HandleToolbarEvent = false;
            _gridChosenRentals.MultiSelect = true;
            _gridChosenRentals.SetReadOnly();
            _gridChosenRentals.RemoveDoubleClickEvent();
            _gridChosenRentals.DoubleClick += new System.EventHandler(GridChosenRentals_DoubleClick);
            _gridChosenPanel.Dock = DockStyle.Fill;

            //Create group control for chosen rentals
            DevExpress.XtraEditors.GroupControl chosenRentals = new GroupControl();
            chosenRentals.Dock = DockStyle.Fill;
            chosenRentals.Text = cJTApplicationText.GetUserMessage("CHOSENRENTALOBJECTS");
            chosenRentals.Controls.Add(_gridChosenPanel);

            //Create split container
            cJTSplitContainerControl sc = new cJTSplitContainerControl();
            // Placed 5 pixels below the 130 pixel search group, 420 pixels tall and 1600 wide.
            sc.Location = new Point(0, _grpSearch.Height + 5);
            sc.Size = new System.Drawing.Size(maxWidth, 420);
            // Splitter at 900 pixels (1600 / 2 + 100), which gives the vacant grid the wider left
            // side.
            sc.SplitterPosition = maxWidth / 2 + 100;

            //Add group to split container panel 1
            sc.Panel1.Controls.Add(vacantRentals);

            //Add group to split container panel 2
            sc.Panel2.Controls.Add(chosenRentals);

            //Add split container to form
            this.Controls.Add(sc);            
            }
        #endregion


        #region Event handlers
        /// <summary>
        /// Picks one object level from the row's code columns and raises a "Get" event carrying a
        /// cNodeType with that category and node code. The branches are tested in order, so a
        /// filled proground_code wins over everything else. A row matching no branch raises no
        /// event; for example, a room row with a flat code but no probldfloor_code.
        /// </summary>
        private void ShowObject(DataRow dataRow)
            {
            // ToString turns DBNull into an empty string, so the IsNullOrEmpty tests below treat
            // missing and empty codes alike.
            String progroundCode = dataRow["proground_code"].ToString();
            String proCode = dataRow["pro_code"].ToString();
            String probldCode = dataRow["probld_code"].ToString();
            String probldFloorCode = dataRow["probldfloor_code"].ToString();
            String probldFlatCode = dataRow["probldflat_code"].ToString();
            String probldRomCode = dataRow["probldrom_code"].ToString();

            if (!String.IsNullOrEmpty(progroundCode))
                {
                cNodeType nodeType = new cNodeType();
                nodeType.ObjectCategory = "PROGROUND";
                nodeType.NodeCode = progroundCode;
                cJTEvent ev = new cJTEvent();
                ArrayList arrList = new ArrayList();
                arrList.Add(nodeType);
                ev.PerformEvent("Get", arrList);
                }
            else if (!String.IsNullOrEmpty(proCode) && String.IsNullOrEmpty(probldCode))
                {
                // Property level: a pro_code with no building code.
                cNodeType nodeType = new cNodeType();
                nodeType.ObjectCategory = "PRO";
                nodeType.NodeCode = proCode;
                cJTEvent ev = new cJTEvent();
                ArrayList arrList = new ArrayList();
                arrList.Add(nodeType);
                ev.PerformEvent("Get", arrList);
                }
            else if (!String.IsNullOrEmpty(probldCode) && String.IsNullOrEmpty(probldFloorCode) && String.IsNullOrEmpty(probldFlatCode) && String.IsNullOrEmpty(probldRomCode))
                {
                // Building level: a building code with no floor, flat or room below it.
                cNodeType nodeType = new cNodeType();
                nodeType.ObjectCategory = "PROBLD";
                nodeType.NodeCode = probldCode;
                cJTEvent ev = new cJTEvent();
                ArrayList arrList = new ArrayList();
                arrList.Add(nodeType);
                ev.PerformEvent("Get", arrList);
                }
            else if (!String.IsNullOrEmpty(probldCode) && String.IsNullOrEmpty(probldFloorCode) && !String.IsNullOrEmpty(probldFlatCode) && String.IsNullOrEmpty(probldRomCode))
                {
                // Flat level: building and flat codes but no floor or room. Building B1 and flat
                // F2 give the node code B1->F2.
                cNodeType nodeType = new cNodeType();
                nodeType.ObjectCategory = "PROBLDFLAT";
                nodeType.NodeCode = probldCode + "->" + probldFlatCode;
                cJTEvent ev = new cJTEvent();
                ArrayList arrList = new ArrayList();
                arrList.Add(nodeType);
                ev.PerformEvent("Get", arrList);
                }
            else if(!String.IsNullOrEmpty(probldCode) && !String.IsNullOrEmpty(probldFloorCode) && !String.IsNullOrEmpty(probldRomCode))
                {
                // Room level needs building, floor and room codes. The flat code is not looked at,
                // and the node code is building->room.
                cNodeType nodeType = new cNodeType();
                nodeType.ObjectCategory = "PROBLDROM";
                nodeType.NodeCode = probldCode + "->" + probldRomCode;
                cJTEvent ev = new cJTEvent();
                ArrayList arrList = new ArrayList();
                arrList.Add(nodeType);
                ev.PerformEvent("Get", arrList);
                }
            }
        
        private void GridChosenRentals_DoubleClick(object sender, EventArgs e)
            {
            // With several rows selected, only the first one is opened.
            DataRow dataRow = _gridChosenRentals.FirstSelectedRowNode.NodeRow;
            ShowObject(dataRow);
            }

        private void GridVacantRentals_DoubleClick(object sender, EventArgs e)
            {
            // Same as the chosen-grid handler, but reads from the vacant grid.
            DataRow dataRow = _gridVacantRentals.FirstSelectedRowNode.NodeRow;
            ShowObject(dataRow);
            }
        #endregion


        #region Help functions
        /// <summary>
        /// Scans the direct children of _grpSearch and binds the generated editors by control name.
        /// The type test uses exact GetType equality, so subclasses of the editor types are
        /// skipped. It also wires the cascade: changing PRO_CODE reloads the building list, and
        /// changing PROBLD_CODE reloads the floor list. The lists are created only when null, so a
        /// second call would append to them.
        /// </summary>
        private void SetSearchFields()
            {
            if (_dateFieldsList == null)
                _dateFieldsList = new List<cJTDateEdit>();
            
            if (_proFieldsList == null)
                _proFieldsList = new List<cJTLookUpEdit>();

            foreach (Control c in _grpSearch.Controls)
                {
                if (typeof(cJTDateEdit) == c.GetType())
                    {
                    switch (c.Name)
                        {
                        // From and To both go into _dateFieldsList so btClear_Click resets them
                        // together.
                        case "SEARCH_FROM_DATE": _searchFrom = (cJTDateEdit)c;
                            _dateFieldsList.Add(_searchFrom);
                            break;

                        case "SEARCH_TO_DATE": _searchTo = (cJTDateEdit)c;
                            _dateFieldsList.Add(_searchTo);
                            break;
                        }
                    }
                else if (typeof(cJTLookUpEdit) == c.GetType())
                    {
                    switch (c.Name)
                        {
                        // PRO_CODE drives the building lookup through _proCode_EditValueChanged.
                        case "PRO_CODE": _proCode = (cJTLookUpEdit)c;
                            _proCode.EditValueChanged += new System.EventHandler(_proCode_EditValueChanged);
                            break;

                        case "PROBLD_CODE": _proBldCode = (cJTLookUpEdit)c;
                            _proBldCode.EditValueChanged += new System.EventHandler(_proBldCode_EditValueChanged);
                            _proFieldsList.Add(_proBldCode);
                            break;

                        case "PROBLDFLOOR_CODE": _proBldFloorCode = (cJTLookUpEdit)c;
                            _proFieldsList.Add(_proBldFloorCode);
                            break;
                        }
                    }
                }
            }

        /// <summary>
        /// Creates a button, sizes and places it inside parentControl, hooks the handler and
        /// returns it so the caller can set an image.
        /// </summary>
        private SimpleButton InsertButton(Control parentControl, int buttonWidth, int buttonHeight, int xPos, int yPos, String text, EventHandler eventHandler)
            {
            SimpleButton button = new SimpleButton();
            ((System.Windows.Forms.Control)(button)).Size = new Size(buttonWidth, buttonHeight);
            ((System.Windows.Forms.Control)(button)).Location = new Point(xPos, yPos);
            // The text is tried as a message key first; when no non-empty message comes back, the
            // key itself becomes the caption.
            if (cJTApplicationText.GetUserMessage(text) != "" && cJTApplicationText.GetUserMessage(text) != null)
                ((System.Windows.Forms.Control)(button)).Text = cJTApplicationText.GetUserMessage(text);
            else
                ((System.Windows.Forms.Control)(button)).Text = text;
            ((System.Windows.Forms.Control)(button)).Click += eventHandler;
            parentControl.Controls.Add((Control)(button));
            return button;
            }

        /// <summary>
        /// Makes a value usable inside a quoted SQL literal by doubling each single quote, so A'1
        /// becomes A''1 and reads back as A'1 between the quotes. Convert.ToString gives an empty
        /// string for null, so an empty lookup yields ''.
        /// </summary>
        private static string SqlValue(object value)
            {
            return Convert.ToString(value).Replace("'", "''");
            }

        /// <summary>
        /// Builds the in-memory table shape for each grid. LEAF_FREE has one column per alias the
        /// five search queries select, so query rows land in typed columns (dates as DateTime, area
        /// as double). The astcls columns are filled only by the room query. Any other name returns
        /// a data set with no tables.
        /// </summary>
        private DataSet CreateDataSet(string tableName)
            {
            DataSet dataSet = new DataSet();

            switch (tableName)
                {
                case "LEAF_FREE":
                    dataSet.Tables.Add(tableName);
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("obj_type", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("vacant_from", typeof(DateTime)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("rent_object", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("rent_object_name", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("astcls_name", typeof(string))); // quote (description/ID)
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("astclstype_name", typeof(string))); // quote (description/ID)
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("pro_code", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("probld_code", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("probldrom_code", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("probldfloor_code", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("probldflat_code", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("proflat_type", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("area", typeof(double)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("proground_code", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("rent_address_1", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("rent_address_2", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("proov_code", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("occupied_from_date", typeof(DateTime))); // (fra dato)
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("occupied_to_date", typeof(DateTime))); // (til dato)
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("prozip_code", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("zip_township", typeof(string)));
                    dataSet.Tables[tableName].Columns.Add(new DataColumn("ecocost_code", typeof(string)));
                    break;

                case "LEASEPRO":
                    // The table is named leasepro, not LEASEPRO. The rest of the form reaches it
                    // as Tables[0], and the extra display columns are filled by ImportRow from
                    // LEAF_FREE rows with matching column names.
                    dataSet.Tables.Add(HelpClasses.CreateDataTable("leasepro"));
                    dataSet.Tables["leasepro"].Columns.Add(new DataColumn("rent_object", typeof(string)));
                    dataSet.Tables["leasepro"].Columns.Add(new DataColumn("rent_object_name", typeof(string)));
                    dataSet.Tables["leasepro"].Columns.Add(new DataColumn("rent_address_1", typeof(string)));
                    dataSet.Tables["leasepro"].Columns.Add(new DataColumn("rent_address_2", typeof(string)));
                    dataSet.Tables["leasepro"].Columns.Add(new DataColumn("prozip_code", typeof(string)));
                    dataSet.Tables["leasepro"].Columns.Add(new DataColumn("zip_township", typeof(string)));
                    dataSet.Tables["leasepro"].Columns.Add(new DataColumn("obj_type", typeof(string)));
                    break;
                }

            return dataSet;
            }

        /// <summary>
        /// Loads the result of sql into table tableName of ds through the active database handler,
        /// which reports success with the string OK. Any other string is raised as a
        /// DatabaseException and caught at once. The user then sees the database message and the
        /// caller carries on with whatever the table holds; other exceptions propagate unchanged.
        /// </summary>
        private void GetDataSet(ref DataSet ds, string tableName, string sql)
            {
            string errorMessage = "OK";
            try
                {
                errorMessage = ActiveDatabase.DatabaseHandler.GetDataSet(ds, tableName, sql);
                if (errorMessage != "OK")
                    throw new DatabaseException(errorMessage);
                }
            catch (DatabaseException dbDbNull)
                {
                cUserMessage.ShowMessage(dbDbNull.DatabaseMessage);
                }
            catch (Exception)
                {
                throw;
                }
            }

        /// <summary>
        /// Find all vacant rental objects for chosen building/property and date range.
        /// </summary>
        private void FindVacantRentalObjects()
            {
            // Clearing first makes each search replace the previous results, including rows the
            // user had moved back from the chosen grid. The five level queries then fill the
            // table, and rows matching CurrentRentals are removed at the end.
            _searchResults.Tables[0].Clear();

            // Validation
            if (_searchFrom.Text == "" || (_searchTo.Text != "" && _searchFrom.DateTime > _searchTo.DateTime))
                {
                // From is required; To may be blank (open-ended) but otherwise must not be earlier
                // than From. From day 20 with To day 10 stops here with the ERRORDATE message and
                // an empty grid.
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("ERRORDATE"));
                return;
                }

            // For each rental object level, get the objects that are not already leased.

            #region Ground property
            string sqlStmt = "select '{0}' as obj_type, proground.name as rent_object, proground.name as rent_object_name, proground.area, proground.proground_code, null as pro_code, null as probld_code, null as probldfloor_code, null as probldflat_code, null as probldrom_code, null as rent_address_1, null as rent_address_2, (select description from proov where proov_code = 'V') as proov_code, null as occupied_from_date, null as occupied_to_date, null as prozip_code, null as zip_township, proground.ecocost_code from proground where {1} order by proground.proground_code";
            // {0} takes the localized level name that becomes obj_type, and {1} takes the where
            // clause. Ground properties have no address or zip values, so those are selected as
            // null to fit the LEAF_FREE shape.
            string objType = cJTApplicationText.GetUserMessage("ObjectTypeGroundProperty");
            string whereClause = BuildWhereClauseForGroundProperty();
            sqlStmt = string.Format(sqlStmt, objType, whereClause);
            // All five queries target the same LEAF_FREE table, which was cleared at the start.
            GetDataSet(ref _searchResults, "LEAF_FREE", sqlStmt);
            #endregion

            #region Property
            // {1} is the area column name from LeaseHelper and {2} a database function used when
            // that column is null, so area falls back to an accumulated figure. zip_township is
            // looked up from prozip.
            sqlStmt = "select '{0}' as obj_type, pro.name as rent_object, pro.name as rent_object_name,(case when pro.{1} is not null then pro.{1} else {2} end) as area,null as proground_code, pro.pro_code, null as probld_code, null as probldfloor_code, null as probldflat_code, null as probldrom_code, pro.address_1 as rent_address_1, pro.address_2 as rent_address_2, (select description from proov where proov_code = 'V') as proov_code, null as occupied_from_date, null as occupied_to_date, pro.prozip_code, (select zip_township from prozip where prozip_code = pro.prozip_code) as zip_township, pro.ecocost_code from pro where {3} order by pro.pro_code";
            objType = cJTApplicationText.GetUserMessage("ObjectTypeProperty");
            // BTA selects the get_acc_bta function; any other setting selects the nta one. The
            // same setting is also the column name in {1}, so BTA yields: case when pro.BTA is not
            // null then pro.BTA else get_acc_bta_for_property(pro.pro_code) end.
            string selectedArea = LeaseHelper.LeaseAreaFieldForProperty == "BTA" ?
                "get_acc_bta_for_property(pro.pro_code)" :
                "get_acc_nta_for_property(pro.pro_code)";
            whereClause = BuildWhereClauseForProperty();
            sqlStmt = string.Format(sqlStmt, objType, LeaseHelper.LeaseAreaFieldForProperty, selectedArea, whereClause);
            GetDataSet(ref _searchResults, "LEAF_FREE", sqlStmt);
            #endregion

            #region Building
            // Building query follows the property pattern with building-level codes, ordered by
            // property and then building.
            sqlStmt = "select '{0}' as obj_type, probld.name as rent_object, probld.name as rent_object_name,(case when probld.{1} is not null then probld.{1} else {2} end) as area,null as proground_code, probld.pro_code, probld.probld_code, null as probldfloor_code, null as probldflat_code, null as probldrom_code, probld.address_1 as rent_address_1, probld.address_2 as rent_address_2, (select description from proov where proov_code = 'V') as proov_code, null as occupied_from_date, null as occupied_to_date, probld.prozip_code, (select zip_township from prozip where prozip_code = probld.prozip_code) as zip_township, probld.ecocost_code from probld where {3} order by probld.pro_code, probld.probld_code";
            objType = cJTApplicationText.GetUserMessage("ObjectTypeBuilding");
            selectedArea = LeaseHelper.LeaseAreaFieldForBuilding == "BTA" ?
                "get_acc_bta_for_building(probld.probld_code)" :
                "get_acc_nta_for_building(probld.probld_code)";
            whereClause = BuildWhereClauseForBuilding();
            sqlStmt = string.Format(sqlStmt, objType, LeaseHelper.LeaseAreaFieldForBuilding, selectedArea, whereClause);
            GetDataSet(ref _searchResults, "LEAF_FREE", sqlStmt);
            #endregion

            #region Flat
            // Flats join their building for pro_code and zip. ecocost_code comes from the flat
            // when it is set and from the building otherwise.
            sqlStmt = "select '{0}' as obj_type, probldflat.flat_ident as rent_object, probldflat.flat_ident as rent_object_name, (case when probldflat.{1} is not null then probldflat.{1} else {2} end) as area,null as proground_code, probld.pro_code, probldflat.probld_code, null as probldfloor_code, probldflat.probldflat_code,null as probldrom_code, probldflat.address_1 as rent_address_1, probldflat.address_2 as rent_address_2,(select description from proov where proov_code = 'V') as proov_code, null as occupied_from_date, null as occupied_to_date, probld.prozip_code,(select zip_township from prozip where prozip_code = probld.prozip_code) as zip_township, case when probldflat.ecocost_code is not null then probldflat.ecocost_code else probld.ecocost_code end ecocost_code from probldflat inner join probld on probldflat.probld_code = probld.probld_code where {3} order by probldflat.probld_code, probldflat.probldflat_code";
            objType = cJTApplicationText.GetUserMessage("ObjectTypeFlat");
            selectedArea = LeaseHelper.LeaseAreaFieldForFlat == "BTA" ?
                "get_acc_bta_for_flat(probldflat.probld_code, probldflat.probldflat_code)" :
                "get_acc_nta_for_flat(probldflat.probld_code, probldflat.probldflat_code)";
            whereClause = BuildWhereClauseForFlat();
            sqlStmt = string.Format(sqlStmt, objType, LeaseHelper.LeaseAreaFieldForFlat, selectedArea, whereClause);
            GetDataSet(ref _searchResults, "LEAF_FREE", sqlStmt);
            #endregion

            #region Room
            // rent_object is the building name, room code and description. The address comes from
            // the room's flat when it has one, else from the building. Area is read straight from
            // the configured column with no fallback function, and there are only three
            // placeholders, so the where clause is {2}.
            sqlStmt = "select '{0}' as obj_type, probld.name || ' - ' || probldrom.probldrom_code || ' ' || probldrom.description as rent_object, probld.name || ' - ' || probldrom.probldrom_code || ' ' || probldrom.description ||' '|| probldrom.astclstype_code rent_object_name, (select description || ' (' || astcls_code || ')' from astcls where astcls_code = probldrom.astcls_code) as astcls_name, (select description || ' (' || astclstype_code || ')' from astclstype where astcls_code = probldrom.astcls_code and astclstype_code = probldrom.astclstype_code) as astclstype_name, probldrom.{1} as area, null as proground_code, probld.pro_code, probldrom.probld_code, probldrom.probldfloor_code, probldrom.probldflat_code, probldrom.probldrom_code, case when probldrom.probldflat_code is not null then (select address_1 from probldflat where probld_code = probldrom.probld_code and probldflat_code = probldrom.probldflat_code) when probldrom.probld_code is not null then probld.address_1 end rent_address_1, probld.address_2 as rent_address_2, (select description from proov where proov_code = 'V') as proov_code, null as occupied_from_date, null as occupied_to_date, probld.prozip_code, (select zip_township from prozip where prozip_code = probld.prozip_code) as zip_township, probld.ecocost_code from probldrom inner join probld on probldrom.probld_code = probld.probld_code where {2} order by probldrom_code";
            objType = cJTApplicationText.GetUserMessage("ObjectTypeRoom");
            whereClause = BuildWhereClauseForRoom();
            sqlStmt = string.Format(sqlStmt, objType, LeaseHelper.LeaseAreaFieldForRoom, whereClause);
            GetDataSet(ref _searchResults, "LEAF_FREE", sqlStmt);
            #endregion

            // Eliminate rows in the results that exist in the already-added result rows.
            foreach (DataRow currentRental in CurrentRentals.Rows)
                {
                // Deleted rows are skipped because reading their current values through Field<T>
                // throws.
                if (currentRental.RowState != DataRowState.Deleted)
                    {
                    // A search row matches when all six code columns are equal, and string ==
                    // treats two nulls as equal. A property row with only pro_code P1 matches a
                    // current rental with pro_code P1 and the other five codes null. It does not
                    // match a current building rental under P1, whose probld_code differs.
                    var rowsToDelete = from x in _searchResults.Tables["LEAF_FREE"].AsEnumerable()
                                       where x.Field<String>("proground_code") == currentRental.Field<String>("proground_code") &&
                                             x.Field<String>("pro_code") == currentRental.Field<String>("pro_code") &&
                                             x.Field<String>("probld_code") == currentRental.Field<String>("probld_code") &&
                                             x.Field<String>("probldfloor_code") == currentRental.Field<String>("probldfloor_code") &&
                                             x.Field<String>("probldflat_code") == currentRental.Field<String>("probldflat_code") &&
                                             x.Field<String>("probldrom_code") == currentRental.Field<String>("probldrom_code")
                                       select x;

                    // The query is evaluated lazily while this loop runs.
                    foreach (var row in rowsToDelete)
                        row.Delete();

                    // AcceptChanges drops the deleted rows from the table, so they leave the grid
                    // and do not take part in later comparisons.
                    _searchResults.AcceptChanges();
                    }
                }

            ((GridView)_gridVacantRentals.MainView).BestFitColumns();
            }

        /// <summary>
        /// The first part excludes a ground property when it has a lease on exactly that level
        /// (only proground_code set, all lower codes null) whose rent period overlaps the search
        /// range. The second part narrows by the lookup editors, most specific first.
        /// </summary>
        private string BuildWhereClauseForGroundProperty()
            {
            StringBuilder sb = new StringBuilder();

            // A blank From becomes DateTime.MinValue and a blank To becomes DateTime.MaxValue.
            // Both are written with the yyyy-MM-dd HH:mm:ss pattern that matches the to_date mask.
            DateTime dtFrom = _searchFrom.Text != "" ? _searchFrom.DateTime : DateTime.MinValue; // beginning of all times
            DateTime dtTo = _searchTo.Text != "" ? _searchTo.DateTime : DateTime.MaxValue; // end of all times

            // A lease overlaps [from, to] when it has no dates, only a start on or before to, only
            // an end on or after from, or both dates with any of four cases: covers the range,
            // spans from, lies inside, or spans to. With from day 10 and to day 20, a lease from
            // day 5 to day 12 spans from and hides the object, while one from day 21 to day 30
            // matches no case and leaves it vacant.
            string tempString = string.Format("not exists (select 'AlreadyLeased' from lealease inner join leasepro on lealease.lealease_id = leasepro.lealease_id " +
                " where leasepro.proground_code = proground.proground_code and leasepro.pro_code is null and leasepro.proland_code " +
                "is null and leasepro.probld_code is null and  leasepro.probldfloor_code is null and leasepro.probldflat_code is null " +
                "and leasepro.probldrom_code is null and leasepro.probldzone_code is null and  ((lealease.rent_start_date is null " +
                "and lealease.rent_end_date is null) or   (lealease.rent_start_date is not null and lealease.rent_end_date is null " +
                "and lealease.rent_start_date <= {1}) or   (lealease.rent_start_date is null and lealease.rent_end_date is not null " +
                "and lealease.rent_end_date >= {0}) or  (lealease.rent_start_date is not null and lealease.rent_end_date is not null " +
                "and ((lealease.rent_start_date <= {0} and lealease.rent_end_date >= {1}) or (lealease.rent_start_date <= {0} and " +
                "lealease.rent_end_date >= {0}) or (lealease.rent_start_date >= {0} and lealease.rent_end_date <= {1}) or " +
                "(lealease.rent_start_date <= {1} and lealease.rent_end_date >= {1}))) ))", cDBFunctions.to_date("'" + dtFrom.ToString("yyyy-MM-dd HH:mm:ss") + "'", "'YYYY-MM-DD HH24:MI:SS'"), cDBFunctions.to_date("'" + dtTo.ToString("yyyy-MM-dd HH:mm:ss") + "'", "'YYYY-MM-DD HH24:MI:SS'"));
            sb.Append(tempString);

            // A chosen floor rules out ground properties entirely, because 0 = 1 is never true.
            if (_proBldFloorCode.EditValue != null && !String.IsNullOrEmpty(_proBldFloorCode.EditValue.ToString()))
                {
                // None (no floor allowed since we are looking at ground property).
                sb.Append(" and (0 = 1)");
                }
            else if (_proBldCode.EditValue != null && !String.IsNullOrEmpty(_proBldCode.EditValue.ToString()))
                {
                // With a building chosen, only the ground property that building stands on
                // (probld.proground_code) is kept.
                sb.Append(" and exists (select 'GroundPropertyHasBuildingConnected' from probld where probld.proground_code = proground.proground_code and probld.probld_code = '" + SqlValue(_proBldCode.EditValue) + "')");
                }
            else if(_proCode.EditValue != null && !String.IsNullOrEmpty(_proCode.EditValue.ToString()))
                {
                // With only a property chosen, a ground property is kept if it is linked to that
                // property through proproground or carries one of its buildings.
                sb.Append(" and (exists (select 'GroundPropertyHasPropertyConnected' from proproground where proproground.proground_code = proground.proground_code and proproground.pro_code = '" + SqlValue(_proCode.EditValue) + "') " +
                    "  or exists (select 'GroundPropertyHasBuildingConnected' from pro inner join probld on pro.pro_code = probld.pro_code where probld.proground_code = proground.proground_code and pro.pro_code = '" + SqlValue(_proCode.EditValue) + "'))");
                }

            return sb.ToString();
            }

        /// <summary>
        /// Same overlap test, but for leases on the property level: pro_code matches, and the
        /// ground code and every lower code are null.
        /// </summary>
        private string BuildWhereClauseForProperty()
            {
            StringBuilder sb = new StringBuilder();

            DateTime dtFrom = _searchFrom.Text != "" ? _searchFrom.DateTime : DateTime.MinValue; // beginning of all times
            DateTime dtTo = _searchTo.Text != "" ? _searchTo.DateTime : DateTime.MaxValue; // end of all times

            string tempString = string.Format("not exists (select 'AlreadyLeased' from lealease inner join leasepro on lealease.lealease_id = leasepro.lealease_id " +
                " where leasepro.proground_code is null and leasepro.pro_code = pro.pro_code and leasepro.proland_code " +
                "is null and leasepro.probld_code is null and  leasepro.probldfloor_code is null and leasepro.probldflat_code is null " +
                "and leasepro.probldrom_code is null and leasepro.probldzone_code is null and  ((lealease.rent_start_date is null " +
                "and lealease.rent_end_date is null) or   (lealease.rent_start_date is not null and lealease.rent_end_date is null " +
                "and lealease.rent_start_date <= {1}) or   (lealease.rent_start_date is null and lealease.rent_end_date is not null " +
                "and lealease.rent_end_date >= {0}) or  (lealease.rent_start_date is not null and lealease.rent_end_date is not null " +
                "and ((lealease.rent_start_date <= {0} and lealease.rent_end_date >= {1}) or (lealease.rent_start_date <= {0} and " +
                "lealease.rent_end_date >= {0}) or (lealease.rent_start_date >= {0} and lealease.rent_end_date <= {1}) or " +
                "(lealease.rent_start_date <= {1} and lealease.rent_end_date >= {1}))) ))", cDBFunctions.to_date("'" + dtFrom.ToString("yyyy-MM-dd HH:mm:ss") + "'", "'YYYY-MM-DD HH24:MI:SS'"), cDBFunctions.to_date("'" + dtTo.ToString("yyyy-MM-dd HH:mm:ss") + "'", "'YYYY-MM-DD HH24:MI:SS'"));
            sb.Append(tempString);

            // Any building or floor choice removes properties, leaving only lower levels in the
            // result.
            if ((_proBldFloorCode.EditValue != null && !String.IsNullOrEmpty(_proBldFloorCode.EditValue.ToString())) ||
                (_proBldCode.EditValue != null && !String.IsNullOrEmpty(_proBldCode.EditValue.ToString())))
                {
                // None (no floor allowed since we are looking at property).
                sb.Append(" and (0 = 1)"); // Buildings and Floor chosen, and therefore Property should not show.
                }
            else if (_proCode.EditValue != null && !String.IsNullOrEmpty(_proCode.EditValue.ToString()))
                {
                // Without a building or floor choice, a chosen property keeps only that property.
                sb.Append(" and (pro.pro_code = '" + SqlValue(_proCode.EditValue) + "')");
                }

            return sb.ToString();
            }

        /// <summary>
        /// Overlap test for leases on exactly a building: pro_code and probld_code match and the
        /// lower codes are null.
        /// </summary>
        private string BuildWhereClauseForBuilding()
            {
            StringBuilder sb = new StringBuilder();

            DateTime dtFrom = _searchFrom.Text != "" ? _searchFrom.DateTime : DateTime.MinValue; // beginning of all times
            DateTime dtTo = _searchTo.Text != "" ? _searchTo.DateTime : DateTime.MaxValue; // end of all times

            string tempString = string.Format("not exists (select 'AlreadyLeased' from lealease inner join leasepro on lealease.lealease_id = leasepro.lealease_id " +
                " where leasepro.proground_code is null and leasepro.pro_code = probld.pro_code and leasepro.proland_code " +
                "is null and leasepro.probld_code = probld.probld_code and  leasepro.probldfloor_code is null and leasepro.probldflat_code is null " +
                "and leasepro.probldrom_code is null and leasepro.probldzone_code is null and  ((lealease.rent_start_date is null " +
                "and lealease.rent_end_date is null) or   (lealease.rent_start_date is not null and lealease.rent_end_date is null " +
                "and lealease.rent_start_date <= {1}) or   (lealease.rent_start_date is null and lealease.rent_end_date is not null " +
                "and lealease.rent_end_date >= {0}) or  (lealease.rent_start_date is not null and lealease.rent_end_date is not null " +
                "and ((lealease.rent_start_date <= {0} and lealease.rent_end_date >= {1}) or (lealease.rent_start_date <= {0} and " +
                "lealease.rent_end_date >= {0}) or (lealease.rent_start_date >= {0} and lealease.rent_end_date <= {1}) or " +
                "(lealease.rent_start_date <= {1} and lealease.rent_end_date >= {1}))) ))", cDBFunctions.to_date("'" + dtFrom.ToString("yyyy-MM-dd HH:mm:ss") + "'", "'YYYY-MM-DD HH24:MI:SS'"), cDBFunctions.to_date("'" + dtTo.ToString("yyyy-MM-dd HH:mm:ss") + "'", "'YYYY-MM-DD HH24:MI:SS'"));
            sb.Append(tempString);

            // A floor choice empties the building level; a building choice keeps that building; a
            // property choice keeps its buildings.
            if (_proBldFloorCode.EditValue != null && !String.IsNullOrEmpty(_proBldFloorCode.EditValue.ToString()))
                {
                // None (no floor allowed since we are looking at whole building).
                sb.Append(" and (0 = 1)");
                }
            else if (_proBldCode.EditValue != null && !String.IsNullOrEmpty(_proBldCode.EditValue.ToString()))
                {
                sb.Append(" and (probld.probld_code = '" + SqlValue(_proBldCode.EditValue) + "')");
                }
            else if (_proCode.EditValue != null && !String.IsNullOrEmpty(_proCode.EditValue.ToString()))
                {
                sb.Append(" and (probld.pro_code = '" + SqlValue(_proCode.EditValue) + "')");
                }

            return sb.ToString();
            }

        /// <summary>
        /// Overlap test for leases on a flat: building and flat codes match, and the lease row's
        /// floor and room codes are null.
        /// </summary>
        private string BuildWhereClauseForFlat()
            {
            StringBuilder sb = new StringBuilder();

            DateTime dtFrom = _searchFrom.Text != "" ? _searchFrom.DateTime : DateTime.MinValue; // beginning of all times
            DateTime dtTo = _searchTo.Text != "" ? _searchTo.DateTime : DateTime.MaxValue; // end of all times

            string tempString = string.Format("not exists (select 'AlreadyLeased' from lealease inner join leasepro on lealease.lealease_id = leasepro.lealease_id " +
                " where leasepro.proground_code is null and leasepro.pro_code = probld.pro_code and leasepro.proland_code " +
                "is null and leasepro.probld_code = probld.probld_code and  leasepro.probldfloor_code is null and leasepro.probldflat_code = probldflat.probldflat_code " +
                "and leasepro.probldrom_code is null and leasepro.probldzone_code is null and  ((lealease.rent_start_date is null " +
                "and lealease.rent_end_date is null) or   (lealease.rent_start_date is not null and lealease.rent_end_date is null " +
                "and lealease.rent_start_date <= {1}) or   (lealease.rent_start_date is null and lealease.rent_end_date is not null " +
                "and lealease.rent_end_date >= {0}) or  (lealease.rent_start_date is not null and lealease.rent_end_date is not null " +
                "and ((lealease.rent_start_date <= {0} and lealease.rent_end_date >= {1}) or (lealease.rent_start_date <= {0} and " +
                "lealease.rent_end_date >= {0}) or (lealease.rent_start_date >= {0} and lealease.rent_end_date <= {1}) or " +
                "(lealease.rent_start_date <= {1} and lealease.rent_end_date >= {1}))) ))", cDBFunctions.to_date("'" + dtFrom.ToString("yyyy-MM-dd HH:mm:ss") + "'", "'YYYY-MM-DD HH24:MI:SS'"), cDBFunctions.to_date("'" + dtTo.ToString("yyyy-MM-dd HH:mm:ss") + "'", "'YYYY-MM-DD HH24:MI:SS'"));
            sb.Append(tempString);

            if (_proBldFloorCode.EditValue != null && !String.IsNullOrEmpty(_proBldFloorCode.EditValue.ToString()))
                {
                // With a floor chosen, a flat is kept only if at least one of its rooms lies on
                // that floor of the chosen building, so a flat spanning floors 1 and 2 shows for
                // either floor.
                sb.Append(" and exists (select 'FlatHasRoomsBelongingToFloor' from probldrom where probldrom.probld_code = probldflat.probld_code and probldrom.probldflat_code = probldflat.probldflat_code and probldrom.probld_code = '" + SqlValue(_proBldCode.EditValue) + "' and probldrom.probldfloor_code = '" + SqlValue(_proBldFloorCode.EditValue) + "')");
                }
            else if (_proBldCode.EditValue != null && !String.IsNullOrEmpty(_proBldCode.EditValue.ToString()))
                {
                // With a building but no floor chosen, all flats of that building are kept.
                sb.Append(" and (probldflat.probld_code = '" + SqlValue(_proBldCode.EditValue) + "')");
                }
            else if (_proCode.EditValue != null && !String.IsNullOrEmpty(_proCode.EditValue.ToString()))
                {
                sb.Append(" and (probld.pro_code = '" + SqlValue(_proCode.EditValue) + "')");
                }

            return sb.ToString();
            }

        /// <summary>
        /// Overlap test for leases on a room: building, floor and room codes must match, and the
        /// lease row's flat code must be null.
        /// </summary>
        private string BuildWhereClauseForRoom()
            {
            StringBuilder sb = new StringBuilder();

            DateTime dtFrom = _searchFrom.Text != "" ? _searchFrom.DateTime : DateTime.MinValue; // beginning of all times
            DateTime dtTo = _searchTo.Text != "" ? _searchTo.DateTime : DateTime.MaxValue; // end of all times

            string tempString = string.Format("not exists (select 'AlreadyLeased' from lealease inner join leasepro on lealease.lealease_id = leasepro.lealease_id " +
                " where leasepro.proground_code is null and leasepro.pro_code = probld.pro_code and leasepro.proland_code " +
                "is null and leasepro.probld_code = probldrom.probld_code and  leasepro.probldfloor_code = probldrom.probldfloor_code and leasepro.probldflat_code is null " +
                "and leasepro.probldrom_code = probldrom.probldrom_code and leasepro.probldzone_code is null and  ((lealease.rent_start_date is null " +
                "and lealease.rent_end_date is null) or   (lealease.rent_start_date is not null and lealease.rent_end_date is null " +
                "and lealease.rent_start_date <= {1}) or   (lealease.rent_start_date is null and lealease.rent_end_date is not null " +
                "and lealease.rent_end_date >= {0}) or  (lealease.rent_start_date is not null and lealease.rent_end_date is not null " +
                "and ((lealease.rent_start_date <= {0} and lealease.rent_end_date >= {1}) or (lealease.rent_start_date <= {0} and " +
                "lealease.rent_end_date >= {0}) or (lealease.rent_start_date >= {0} and lealease.rent_end_date <= {1}) or " +
                "(lealease.rent_start_date <= {1} and lealease.rent_end_date >= {1}))) ))", cDBFunctions.to_date("'" + dtFrom.ToString("yyyy-MM-dd HH:mm:ss") + "'", "'YYYY-MM-DD HH24:MI:SS'"), cDBFunctions.to_date("'" + dtTo.ToString("yyyy-MM-dd HH:mm:ss") + "'", "'YYYY-MM-DD HH24:MI:SS'"));
            sb.Append(tempString);

            if (_proBldFloorCode.EditValue != null && !String.IsNullOrEmpty(_proBldFloorCode.EditValue.ToString()))
                {
                // A floor choice keeps rooms on that floor of the chosen building. The building
                // code is included because the floor list is loaded per building in
                // _proBldCode_EditValueChanged.
                sb.Append(" and (probldrom.probld_code = '" + SqlValue(_proBldCode.EditValue) + "' and probldrom.probldfloor_code = '" + SqlValue(_proBldFloorCode.EditValue) + "')");
                }
            else if (_proBldCode.EditValue != null && !String.IsNullOrEmpty(_proBldCode.EditValue.ToString()))
                {
                sb.Append(" and (probldrom.probld_code = '" + SqlValue(_proBldCode.EditValue) + "')");
                }
            else if (_proCode.EditValue != null && !String.IsNullOrEmpty(_proCode.EditValue.ToString()))
                {
                sb.Append(" and (probld.pro_code = '" + SqlValue(_proCode.EditValue) + "')");
                }

            return sb.ToString();
            }
        #endregion


        #region Button click handlers
        private void btnSelect_Click(object sender, EventArgs e)
            {
            SelectObjects();
            }

        /// <summary>
        /// Moves the vacant grid's selected rows into _chosenRentals. Rows are copied in ascending
        /// handle order so they keep their grid order, then removed from the highest handle down.
        /// Removing handle 2 first would shift the row at handle 5 to 4, and the next removal would
        /// take the wrong row.
        /// </summary>
        private void SelectObjects()
            {
            int[] intSelectedRowArrayIndexArr = _gridVacantRentals.SelectRowsIndexes;
            Array.Sort(intSelectedRowArrayIndexArr);
            for (int i = 0; i < intSelectedRowArrayIndexArr.Length; i++)
                {
                // ImportRow copies the values of columns whose names also exist in the chosen
                // table; other columns are not carried over.
                _chosenRentals.Tables[0].ImportRow(((DataRowView)_gridVacantRentals.MainView.GetRow(intSelectedRowArrayIndexArr[i])).Row);
                }

            Array.Reverse(intSelectedRowArrayIndexArr); // reverse sort order first, so when we delete the rows, they will be in the desired order
            for (int i = 0; i < intSelectedRowArrayIndexArr.Length; i++)
                {
                _searchResults.Tables[0].Rows.Remove(((DataRowView)_gridVacantRentals.MainView.GetRow(intSelectedRowArrayIndexArr[i])).Row);
                }

            // After the reversal, element 0 is the highest removed handle, so focus lands on
            // whichever row now occupies that position.
            if (intSelectedRowArrayIndexArr.Length > 0)
                {
                _gridVacantRentals.MainView.FocusedRowHandle = intSelectedRowArrayIndexArr[0];
                }
            }

        /// <summary>
        /// Mirror of SelectObjects: copies the chosen grid's selected rows back into LEAF_FREE,
        /// then removes them from the chosen table in descending handle order. LEAF_FREE columns
        /// that the chosen table lacks come back empty.
        /// </summary>
        private void btnDeselect_Click(object sender, EventArgs e)
            {
            int[] intSelectedRowArrayIndexArr = _gridChosenRentals.SelectRowsIndexes;
            Array.Sort(intSelectedRowArrayIndexArr);
            for (int i = 0; i < intSelectedRowArrayIndexArr.Length; i++)
                {
                _searchResults.Tables[0].ImportRow(((DataRowView)_gridChosenRentals.MainView.GetRow(intSelectedRowArrayIndexArr[i])).Row);
                }

            Array.Reverse(intSelectedRowArrayIndexArr); // reverse sort order first, so when we delete the rows, they will be in the desired order
            for (int i = 0; i < intSelectedRowArrayIndexArr.Length; i++)
                {
                _chosenRentals.Tables[0].Rows.Remove(((DataRowView)_gridChosenRentals.MainView.GetRow(intSelectedRowArrayIndexArr[i])).Row);
                }

            if (intSelectedRowArrayIndexArr.Length > 0)
                {
                _gridChosenRentals.MainView.FocusedRowHandle = intSelectedRowArrayIndexArr[0];
                }
            }

        /// <summary>
        /// Blanks both dates and the three lookups. Setting _proCode to null fires
        /// _proCode_EditValueChanged, which reloads the building list for an empty code and resets
        /// the floor list. A search right after Clear stops at the From-date check until a From
        /// date is entered.
        /// </summary>
        private void btClear_Click(object sender, EventArgs e)
            {
            foreach (cJTDateEdit dateEdit in _dateFieldsList)
                {
                dateEdit.DateTime = DateTime.MinValue;
                dateEdit.Text = "";
                }

            _proCode.EditValue = null;
            _proBldCode.EditValue = null;
            _proBldFloorCode.EditValue = null;
           }

        private void btSearch_Click(object sender, EventArgs e)
            {
            FindVacantRentalObjects();
            }

        private void btncancel_Click(object sender, EventArgs e)
            {
            // Nulling the set before closing makes ChosenRentals give the caller null rather than
            // partial choices.
            _chosenRentals = null;
            this.DialogResult = DialogResult.Cancel;
            }

        private void btnok_Click(object sender, EventArgs e)
            {
            // OK needs a leaadd value; without one the COSTTYPECHOSEN message is shown and the
            // dialog stays open.
            if (_leaAddLookUpEdit.EditValue != null && _leaAddLookUpEdit.EditValue.ToString().Length > 0)
                {
                if (_chosenRentals.Tables[0].Rows.Count == 0)
                    {
                    // If nothing has been moved yet, the vacant grid's current selection is moved
                    // first, so selecting rows and pressing OK is enough.
                    SelectObjects();
                    }

                if (_chosenRentals.Tables[0].Rows.Count > 0 && _leaAddLookUpEdit.EditValue != null && _leaAddLookUpEdit.EditValue.ToString().Length > 0)
                    {
                    foreach (DataRow dataRow in _chosenRentals.Tables[0].Rows)
                        {
                        // The chosen table must have a column named LEAADD_ID (matched
                        // case-insensitively when only one column fits), or this assignment
                        // throws.
                        dataRow["LEAADD_ID"] = _leaAddLookUpEdit.EditValue;
                        }
                    }

                // Closes a modally shown dialog, even if the chosen table is still empty.
                this.DialogResult = DialogResult.OK;
                }
            else
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("COSTTYPECHOSEN"));
            }

        private void _proBldCode_EditValueChanged(object sender, EventArgs e)
            {
            // Refills the floor lookup with the floors of the chosen building whose delete_flag is
            // 0 (null counts as 0), ordered by floor code.
            _proBldFloorCode.UpdateDataFromSQL("SELECT probldfloor_code, description FROM probldfloor WHERE probld_code = '" + SqlValue(_proBldCode.EditValue) + "' AND " + isyDBC.isyNvl("delete_flag", "0") + " = 0 order by 1");
            }

        private void _proCode_EditValueChanged(object sender, EventArgs e)
            {
            // Refills the building lookup for the chosen property, showing the name with the code
            // in parentheses and ordered by code. The floor lookup is then reset, because floors
            // of a previously chosen building no longer apply.
            _proBldCode.UpdateDataFromSQL("SELECT probld_code,name||' ('||probld_code||')' FROM probld WHERE pro_code = '" + SqlValue(_proCode.EditValue) + "' AND " + isyDBC.isyNvl("delete_flag", "0") + " = 0 order by 1");
            _proBldFloorCode.UpdateData("");
            }
        #endregion


        /// <summary>
        /// Disposes the designer container when disposing. The controls built in the constructor
        /// sit in the form's Controls tree and are disposed by base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
            {
            if (disposing && components != null)
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        /// <summary>
        /// Creates the components container and a placeholder Text, which the constructor replaces
        /// with the localized title.
        /// </summary>
        private void InitializeComponent()
            {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Text = "VacantRentalsUI";
            }
        }
    }
