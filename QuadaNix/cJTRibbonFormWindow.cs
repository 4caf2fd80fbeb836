/*
 * Hosts either a list report or a grid report inside a ribbon form, and turns ribbon tab-menu
 * commands into dialog events, printing, Excel export and per-user grid layout persistence.
 * InitializeRibbonForm builds the ribbon, the status bar and the look-and-feel, and AddRibbon then
 * attaches them, so those two calls come before any method that touches the ribbon or the status
 * items. One of the AddListReport overloads or AddListReportFromObjects then fills the form with
 * either a cJTListGrid (listrep) or a raw GridControl (grid). The ribbon handler and
 * SaveGridLayout branch on which of the two is set. Saved layouts live in bruker_xml, keyed by
 * 'GRIDVIEW_' plus fullrepname and the current user.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using FDVSQL;
using GalbeLor;
using ElneRel;
using FDVDBLobs;
using RentalModule;
using DevExpress.XtraGrid.Views.Grid;
using ZenriVel.Model.Contracts;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraPrinting;
using System.IO;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// This is the base form for all detailviews, lists and graphical views.
    /// </summary>
    public class cJTRibbonFormWindow : DevExpress.XtraBars.Ribbon.RibbonForm
    {
        /// <summary>
        /// Backing value for CurrentFormType; derived forms assign it, since nothing in this class
        /// does.
        /// </summary>
        protected string s_currentformtype;

        /// <summary>
        /// Created in InitializeRibbonForm and attached in AddRibbon; tab-menu clicks arrive
        /// through its jt_tabmenuclick event.
        /// </summary>
        private cJTRibbonControl jtribbon;
        private cJTRibbonStatusBar jtstatusbar;

        private DevExpress.LookAndFeel.DefaultLookAndFeel defaultlookandfeel;

        /// <summary>
        /// Status bar item that marks a saved detail view; it starts hidden and is shown or hidden
        /// through SaveIconVisibility.
        /// </summary>
        private DevExpress.XtraBars.BarStaticItem jtdetailviewsaved;
        /// <summary>
        /// Left-aligned status bar item whose caption UpdateStatusBar replaces.
        /// </summary>
        private DevExpress.XtraBars.BarStaticItem jtlistitemcount;
        /// <summary>
        /// Set when the form shows a list-style report; the ribbon handler checks it before grid,
        /// so it takes priority for print, save and export.
        /// </summary>
        private cJTListGrid listrep;
        /// <summary>
        /// Set when the form shows one of the directly built grid reports, or a report built from
        /// objects.
        /// </summary>
        private DevExpress.XtraGrid.GridControl grid;

        /// <summary>
        /// Report name used to choose how the report is built; it can be remapped, as with
        /// LRAP_APLAN to LRAP_AUSED.
        /// </summary>
        private string s_repname;
        /// <summary>
        /// Report name exactly as the caller passed it; it forms the saved-layout key 'GRIDVIEW_' +
        /// fullrepname, so a remapped s_repname does not change which layout is read or written.
        /// </summary>
        private string fullrepname;

        public string CurrentFormType
        {
            get
            {
                return s_currentformtype;
            }
        }

        /// <summary>
        /// Write-only; it needs InitializeRibbonForm to have created jtdetailviewsaved first.
        /// </summary>
        public DevExpress.XtraBars.BarItemVisibility SaveIconVisibility
        {
            set
            {
                jtdetailviewsaved.Visibility = value;
            }
        }

        protected string s_windowmode;
        public string JTWindowMode
        {
            get
            {
                return s_windowmode;
            }
        }

        /// <summary>
        /// Raised only through JTWindowUpdated, which wraps the event name, node and query in a
        /// cJTSearchEventArgs; with no subscribers the call does nothing.
        /// </summary>
        public event System.EventHandler jtwindowupdated;
        public void JTWindowUpdated(string s_event, cUserQuery qry, cNodeType jtnode)
        {
            if (jtwindowupdated != null)
            {
                jtwindowupdated(this, new FDVSQL.cJTSearchEventArgs(s_event, jtnode, qry));
            }
        }

        public event System.EventHandler jtdialogenter;
        /// <summary>
        /// Only the event name "Return" has an effect: it raises jtdialogenter with "Return", the
        /// same signal an "OK" tab-menu click sends.
        /// </summary>
        public void JTDialogEvent(string s_event)
        {
            if (s_event == "Return")
            {               
                if (jtdialogenter != null)
                {
                    jtdialogenter(this, new cJTEventArgs(@"Return"));
                }
            }
        }

        public event System.EventHandler jtwindowclosed;
        public event System.EventHandler jtribbonclicked;
        /// <summary>
        /// Forwards to the ribbon, so it fails if InitializeRibbonForm has not run yet.
        /// </summary>
        public void UpdateRibbonToolbar(object sender, System.EventArgs e)
        {
            jtribbon.UpdateToolbar(sender, e);
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal, and turns
        /// null into an empty string; for example O'Brien becomes O''Brien.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds the report in one of two ways: a GridControl with optional master-detail levels
        /// for five named reports, or a cJTListGrid populated by report name for every other one.
        /// Both paths restore the user's saved layout when the SaveReportGridViewLayoutAuto
        /// parameter is on.
        /// </summary>
        public void AddListReport(CommonLibraries.DatabaseManager.DatabaseHandler activeconn, DataSet ds_data,
            string in_s_repname, string s_repheader, Hashtable col_names, Hashtable col_names_detailview, string repname)
        {
            fullrepname = repname;
            s_repname = in_s_repname;
            // These five report names get a grid built here from the data set, with column
            // captions taken from col_names and detail levels taken from the data set's relations.
            if (s_repname == "LRAP_TEKN" || s_repname == "LRAP_DEF" || s_repname == "LRAP_HIST_TILST" || s_repname == "LRAP_RENHOPPG" ||
                s_repname == "LRAP_NOTINVOICED")
            {
                grid = new DevExpress.XtraGrid.GridControl();

                DevExpress.XtraGrid.Views.Grid.GridView grid_view = new DevExpress.XtraGrid.Views.Grid.GridView();

                // With no data set or no tables, the grid is created but never given a view, a
                // data source, or added to the form.
                if (ds_data != null && ds_data.Tables.Count > 0)
                {
                    // Only columns of the first table that have a key in col_names get a grid
                    // column, and the caption is the hashtable value; when col_names is null no
                    // columns are added here.
                    if (col_names != null)
                    {
                        foreach (DataColumn col in ds_data.Tables[0].Columns)
                        {
                            if (col_names.ContainsKey(col.ColumnName))
                            {
                                DevExpress.XtraGrid.Columns.GridColumn new_grid_col = new DevExpress.XtraGrid.Columns.GridColumn();
                                new_grid_col.FieldName = col.ColumnName;
                                new_grid_col.Name = col.ColumnName;
                                new_grid_col.Caption = col_names[col.ColumnName].ToString();
                                grid_view.Columns.Add(new_grid_col);
                            }
                        }
                    }
                    grid_view.OptionsView.ColumnAutoWidth = false;
                    grid_view.OptionsView.ShowFooter = true;
                    grid_view.OptionsMenu.ShowGroupSummaryEditorItem = true;
                    // The handler adds a group-footer toggle to the group and column menus of this
                    // master view.
                    grid_view.PopupMenuShowing += new PopupMenuShowingEventHandler(Grid_view_PopupMenuShowing);
                    grid.MainView = grid_view;

                    foreach (GridColumn col in grid_view.Columns)
                        col.Visible = true;

                    // Each DataRelation becomes a detail level; ShowOnlyPredefinedDetails limits
                    // the expandable details to the levels registered below.
                    if (ds_data.Relations.Count > 0)
                    {
                        grid.ViewCollection.Add(grid.MainView);
                        grid.ShowOnlyPredefinedDetails = true;
                        ((GridView)grid.MainView).OptionsView.ShowDetailButtons = true;
                        ((GridView)grid.MainView).OptionsDetail.EnableMasterViewMode = true;
                        ((GridView)grid.MainView).OptionsDetail.AllowExpandEmptyDetails = true;

                        foreach (DataRelation dr in ds_data.Relations)
                        {
                            DataTable dt = dr.ChildTable;
                            // Each detail view is tied to the grid, and its columns come from
                            // col_names_detailview, matched against the child table's columns in
                            // the same way as the master columns.
                            GridView grid_viewdetail = new GridView(grid);
                            if (col_names_detailview != null)
                            {
                                foreach (DataColumn col in dr.ChildTable.Columns) {
                                    if (col_names_detailview.ContainsKey(col.ColumnName)) {
                                        DevExpress.XtraGrid.Columns.GridColumn new_grid_col = new DevExpress.XtraGrid.Columns.GridColumn();
                                        new_grid_col.FieldName = col.ColumnName;
                                        new_grid_col.Name = col.ColumnName;
                                        new_grid_col.Caption = col_names_detailview[col.ColumnName].ToString();
                                        grid_viewdetail.Columns.Add(new_grid_col);
                                        new_grid_col.Visible = true;
                                    }
                                }
                            }

                            grid_viewdetail.OptionsSelection.MultiSelect = true;
                            // The caption comes from the application text keyed "REL_" plus the
                            // relation name; for a relation named Orders the key is REL_Orders.
                            grid_viewdetail.ViewCaption = FDVLib.cJTApplicationText.GetUserMessage(@"REL_" + dr.RelationName);
                            grid_viewdetail.OptionsView.ColumnAutoWidth = false;
                            grid_viewdetail.OptionsView.ShowGroupPanel = true;
                            grid_viewdetail.OptionsView.ShowDetailButtons = false;
                            grid_viewdetail.OptionsDetail.EnableMasterViewMode = false;
                            grid_viewdetail.OptionsView.EnableAppearanceOddRow = true;
                            grid_viewdetail.OptionsSelection.EnableAppearanceFocusedCell = false;
                            grid_viewdetail.FocusRectStyle = DrawFocusRectStyle.CellFocus;
                            grid_viewdetail.OptionsBehavior.Editable = false;

                            // The level key has to equal the relation name, because that is how
                            // the grid matches this detail view to the relation's child rows.
                            grid.LevelTree.Nodes.Add(dr.RelationName, grid_viewdetail);
                            grid.ViewCollection.Add(grid_viewdetail);
                        }
                    }
                    // The DataMember names the first table, so the rows of Tables[0] form the
                    // master level.
                    grid.DataSource = ds_data;
                    grid.DataMember = ds_data.Tables[0].TableName;
                    grid.Dock = DockStyle.Fill;
                    Controls.Add(grid);
                    // The lookup returns the blob id stored in bruker_xml for this report and
                    // user; 0 is treated as no saved layout.
                    if (FDVLib.cStartData.GetJTParameterBool("SaveReportGridViewLayoutAuto"))
                    {
                        int i_blob = 0;
                        i_blob = FDVLib.HelpClasses.GetDBInt(@"select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlText(fullrepname) + "' and brukerid = '" + SqlText(FDVLib.cStartData.JTUser) + "'");

                        if (i_blob != 0)
                        {
                            MemoryStream ms = new MemoryStream();
                            FDVLib.cDBDoc.GetTextFromDB(activeconn, ref ms, i_blob,
                                "BRUKER_XML");
                            if (ms.Length > 0)
                            {
                                // Rewinds the stream filled by GetTextFromDB so the layout is read
                                // from its first byte.
                                ms.Position = 0;
                                grid_view.RestoreLayoutFromStream(ms);
                                // Runs after the layout restore and adds back the group summaries
                                // recorded for this blob.
                                cJTGridView.AddSavedSummaries(grid_view, i_blob);
                            }
                        }
                    }
                }
            }
            else
            {
                // LRAP_APLAN is shown with the list definition of LRAP_AUSED; fullrepname still
                // holds LRAP_APLAN, so the saved layout stays under that name.
                if (s_repname == "LRAP_APLAN")
                    s_repname = "LRAP_AUSED";
                listrep = new cJTListGrid(activeconn);
                listrep.Dock = DockStyle.Fill;
                Controls.Add(listrep);
                // With a null data set the list control is added empty, and only the header text
                // is set.
                if(ds_data!=null)
				    listrep.PopulateList(s_repname.ToUpper(), ds_data);
                listrep.Text = s_repheader;
                if (listrep.MainView !=null)
                {
                    listrep.MainView.OptionsView.EnableAppearanceOddRow = false;
                    // Removes a column named foldericon whenever the list view has one.
                    if (listrep.MainView.Columns["foldericon"] != null)
                        listrep.MainView.Columns.Remove(listrep.MainView.Columns["foldericon"]);
                }

                // Same layout restore as in the grid branch, applied to the list's main view,
                // which is cast to GridView.
                if (FDVLib.cStartData.GetJTParameterBool("SaveReportGridViewLayoutAuto"))
                {
                    int i_blob = 0;
                    i_blob = FDVLib.HelpClasses.GetDBInt(@"select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlText(fullrepname) + "' and brukerid = '" + SqlText(FDVLib.cStartData.JTUser) + "'");

                    if (i_blob != 0)
                    {
                        MemoryStream ms = new MemoryStream();
                        FDVLib.cDBDoc.GetTextFromDB(activeconn, ref ms, i_blob,
                            "BRUKER_XML");
                        if (ms.Length > 0)
                        {
                            ms.Position = 0;
                            ((GridView)listrep.MainView).RestoreLayoutFromStream(ms);
                            cJTGridView.AddSavedSummaries((GridView)listrep.MainView, i_blob);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Adds to group and column menus an item whose Tag holds the view that opened the menu, so
        /// the click handler can find that view.
        /// </summary>
        private void Grid_view_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.MenuType == GridMenuType.Group || e.MenuType == GridMenuType.Column)
            {
               DevExpress.Utils.Menu.DXMenuItem menuitem = new DevExpress.Utils.Menu.DXMenuItem();
               menuitem.BeginGroup = true;
               menuitem.Caption = FDVLib.cJTApplicationText.GetUserMessage(@"SHOWGROUPFOOTER");
               menuitem.Image = WelriLix.cFDVImageRes.GetJTImage("AppIcon1");
                menuitem.Tag = sender;
                menuitem.Click += new EventHandler(groupFooter_Click);
                e.Menu.Items.Add(menuitem);
            }
        }

        /// <summary>
        /// Switches the group footer between VisibleAlways and VisibleIfExpanded; any other
        /// starting mode goes to VisibleAlways on the first click.
        /// </summary>
        private void groupFooter_Click(object sender, EventArgs e)
        {
            DevExpress.XtraGrid.Views.Grid.GridView grid_view = (sender as DevExpress.Utils.Menu.DXMenuItem).Tag as DevExpress.XtraGrid.Views.Grid.GridView;

            if (grid_view.OptionsView.GroupFooterShowMode != DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways)
            {
                grid_view.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
            }
            else
            {
                grid_view.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleIfExpanded;
            }
        }

       /// <summary>
       /// Builds a list report from a node query: cReportParams turns the where and sort/include
       /// panel entries into parameters for the node's SQL before the list loads. This overload
       /// leaves fullrepname as it was.
       /// </summary>
       public void AddListReport(CommonLibraries.DatabaseManager.DatabaseHandler activeconn, ArrayList a_wherepanquery, ArrayList a_sortincludepanquery, cNodeType tempnode)
       {
            listrep = new cJTListGrid(activeconn);
            listrep.Dock = DockStyle.Fill;
            Controls.Add(listrep);
            cReportParams qrp = new cReportParams(a_wherepanquery, a_sortincludepanquery);
            // This rewrites SQLText on the node passed in, so the caller's node keeps the
            // substituted SQL afterward.
            tempnode.SQLText = qrp.SetParams(tempnode.SQLText);
            listrep.UpdateFromNode(tempnode);

            listrep.Text = tempnode.NodeName;
            if (listrep.MainView != null)
            {
                listrep.MainView.OptionsView.EnableAppearanceOddRow = false;
                // Only ShowColumns entries with Show false matter here: such a column is removed
                // if the view has it, and entries for absent columns are skipped.
                if (qrp.ShowColumns.Count > 0)
                {
                    for (int i = 0; i < qrp.ShowColumns.Count; i++)
                    {
                        cReportParams.ColShow shcol = (cReportParams.ColShow)qrp.ShowColumns[i];
                        if (listrep.MainView.Columns[shcol.ColumnName] != null)
                        {
                            if (!shcol.Show)
                            {
                                listrep.MainView.Columns.Remove(listrep.MainView.Columns[shcol.ColumnName]);
                            }
                        }
                    }
                }
                if (listrep.MainView.Columns["foldericon"] != null)
                    listrep.MainView.Columns.Remove(listrep.MainView.Columns["foldericon"]);
            }
        }

        /// <summary>
        /// Load handler of the grid built by AddListReportFromObjects; it sets the read-only,
        /// groupable view options first and only then restores the saved layout, so a saved layout
        /// overrides those defaults.
        /// </summary>
        private void grid_Load(object sender, EventArgs e)
        {
            if (grid.MainView != null)
            {
                // Lets the customer-specific adjustment change the view before the standard
                // options below are applied.
                FDVLib.CustomerAdjusments.AdjustReportAccordingToCustomer(grid.MainView as DevExpress.XtraGrid.Views.Grid.GridView);
                GridView w_grid_view = (GridView)grid.MainView;
                w_grid_view.OptionsView.ColumnAutoWidth = false;
                w_grid_view.OptionsView.ShowGroupPanel = true;
                w_grid_view.OptionsView.EnableAppearanceOddRow = true;
                w_grid_view.OptionsSelection.EnableAppearanceFocusedCell = false;
                w_grid_view.FocusRectStyle = DrawFocusRectStyle.CellFocus;
                w_grid_view.OptionsBehavior.Editable = false;
                w_grid_view.OptionsView.ShowFooter = true;
                w_grid_view.OptionsMenu.ShowGroupSummaryEditorItem = true;
                w_grid_view.OptionsMenu.ShowConditionalFormattingItem = true;
                w_grid_view.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
                if (grid.MainView != null)
                {
                    if (FDVLib.cStartData.GetJTParameterBool("SaveReportGridViewLayoutAuto"))
                    {
                        int i_blob = 0;
                        i_blob = FDVLib.HelpClasses.GetDBInt(@"select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlText(fullrepname) + "' and brukerid = '" + SqlText(FDVLib.cStartData.JTUser) + "'");
                        if (i_blob != 0)
                        {
                            MemoryStream ms = new MemoryStream();
                            // Reads through the globally active database handler rather than a
                            // connection passed in by a caller.
                            FDVLib.cDBDoc.GetTextFromDB(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref ms, i_blob,
                                "BRUKER_XML");
                            if (ms.Length > 0)
                            {
                                ms.Position = 0;
                                ((GridView)grid.MainView).RestoreLayoutFromStream(ms);
                                cJTGridView.AddSavedSummaries((GridView)grid.MainView, i_blob);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Binds a list of lease-contract change items straight to a new GridControl and sets both
        /// report names to reportWorkName, which becomes the saved-layout key.
        /// </summary>
        public void AddListReportFromObjects(CommonLibraries.DatabaseManager.DatabaseHandler activeConn, string reportWorkName, string reportHeader,
            List<ChangedLeaseContractItemForReport> listContent)
        {
            fullrepname = reportWorkName;
            s_repname = reportWorkName;

            grid = new DevExpress.XtraGrid.GridControl();
            grid.Dock = DockStyle.Fill;
            grid.Text = reportHeader;

            // View options and the saved layout are applied again in grid_Load once the control
            // loads.
            grid.Load += new EventHandler(grid_Load);
            grid.DataSource = listContent;
            Controls.Add(grid);

            // Restores the saved layout right after binding when a main view already exists;
            // grid_Load repeats this step on load.
            if (grid.MainView !=null)
            {
                if (FDVLib.cStartData.GetJTParameterBool("SaveReportGridViewLayoutAuto"))
                {
                    int i_blob = 0;
                    i_blob = FDVLib.HelpClasses.GetDBInt(@"select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlText(fullrepname) + "' and brukerid = '" + SqlText(FDVLib.cStartData.JTUser) + "'");

                    if (i_blob != 0)
                    {
                        MemoryStream ms = new MemoryStream();
                        FDVLib.cDBDoc.GetTextFromDB(activeConn, ref ms, i_blob,
                            "BRUKER_XML");
                        if (ms.Length > 0)
                        {
                            ms.Position = 0;
                            ((GridView)grid.MainView).RestoreLayoutFromStream(ms);
                            cJTGridView.AddSavedSummaries((GridView)grid.MainView, i_blob);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the controls built in InitializeRibbonForm, so it must be called after that
        /// method.
        /// </summary>
        public void AddRibbon()
        {
            this.Controls.Add(jtstatusbar);
            this.Controls.Add(jtribbon);
            this.Ribbon = jtribbon;
            this.StatusBar = jtstatusbar;
        }

		public cJTRibbonFormWindow()
		{
		}

        /// <summary>
        /// Sets up the form frame, creates the ribbon for s_formtype and the status bar with its
        /// two items, and chooses the look-and-feel.
        /// </summary>
        public void InitializeRibbonForm(string s_formtype)
        {
            // Layout is suspended while the form's size and its children are set up, and resumed
            // at the end without an immediate layout pass.
            this.SuspendLayout();
            this.Icon = cJTIconLists.getFormIcon();
            this.Text = FDVLib.cStartData.JTFormTitle;
            // The form opens twice as wide as a detail view and as tall as one.
            this.Size = new System.Drawing.Size(cJTWinLayout.DetailWidth * 2, cJTWinLayout.DetailHeight);
            this.defaultlookandfeel = new DevExpress.LookAndFeel.DefaultLookAndFeel();

            this.Name = "JTRibbonFormWindow";
            this.Text = FDVLib.cStartData.JTFormTitle;

            this.jtribbon = new cJTRibbonControl(s_formtype);
            this.jtribbon.Name = "jtribbon";
            this.jtribbon.jt_tabmenuclick += new System.EventHandler(this.jtribbon_jt_tabmenuclick);
            this.jtribbon.ApplicationIcon = (System.Drawing.Bitmap)WelriLix.cFDVImageRes.GetJTImage("AppIcon1");
            this.jtribbon.Dock = System.Windows.Forms.DockStyle.Top;
            this.jtribbon.Height = 100;
            this.jtribbon.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;

            this.jtdetailviewsaved = new DevExpress.XtraBars.BarStaticItem();
            this.jtdetailviewsaved.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            this.jtdetailviewsaved.Hint = FDVLib.cJTApplicationText.GetApplicationText("DATAPROPSAVED");
            this.jtdetailviewsaved.Glyph = WelriLix.cFDVImageRes.GetJTImage("SaveSmall");
            this.jtdetailviewsaved.Tag = "confirmSave";
            this.jtdetailviewsaved.Name = "confirmSave";
            this.jtdetailviewsaved.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;

            this.jtlistitemcount = new DevExpress.XtraBars.BarStaticItem();
            this.jtlistitemcount.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.jtlistitemcount.Hint = FDVLib.cJTApplicationText.GetApplicationText("COUNTLIST");
            this.jtlistitemcount.TextAlignment = StringAlignment.Near;
            this.jtlistitemcount.Tag = "itemCount";

            this.jtstatusbar = new cJTRibbonStatusBar();
            this.jtstatusbar.Name = "jtstatusbar";
            this.jtstatusbar.Dock = System.Windows.Forms.DockStyle.Bottom;
            // Ties the status bar to the ribbon created above, so the two act as one ribbon form
            // chrome.
            this.jtstatusbar.Ribbon = this.jtribbon;

            // The count item goes in first, on the left; the saved indicator goes after it, on the
            // right.
            this.jtstatusbar.ItemLinks.Add(this.jtlistitemcount, true);
            this.jtstatusbar.ItemLinks.Add(this.jtdetailviewsaved, true);

            // A non-empty configured skin value decides the style: "Office2003" uses the Office
            // 2003 style, "XP" uses the skin style with the Windows XP theme, and any other value
            // is used as a skin name.
            if (cJTWinLayout.JTSkinColors != null && cJTWinLayout.JTSkinColors.Length > 0)
            {
                if (cJTWinLayout.JTSkinColors == "Office2003")
                {
                    this.defaultlookandfeel.LookAndFeel.SkinName = cJTWinLayout.JTSkinColors;
                    this.defaultlookandfeel.LookAndFeel.UseDefaultLookAndFeel = false;
                    this.defaultlookandfeel.LookAndFeel.UseWindowsXPTheme = false;
                    this.defaultlookandfeel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
                }
                else if (cJTWinLayout.JTSkinColors == "XP")
                {
                    this.defaultlookandfeel.LookAndFeel.SkinName = cJTWinLayout.JTSkinColors;
                    this.defaultlookandfeel.LookAndFeel.UseDefaultLookAndFeel = false;
                    this.defaultlookandfeel.LookAndFeel.UseWindowsXPTheme = true;
                    this.defaultlookandfeel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
                }
                else
                {
                    this.defaultlookandfeel.LookAndFeel.SkinName = cJTWinLayout.JTSkinColors;
                    this.defaultlookandfeel.LookAndFeel.UseDefaultLookAndFeel = false;
                    this.defaultlookandfeel.LookAndFeel.UseWindowsXPTheme = false;
                    this.defaultlookandfeel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
                }
            }
            else
            {
                // With no configured skin value, the application's default skin name is used in
                // skin style.
                this.defaultlookandfeel.LookAndFeel.SkinName = FDVLib.cStartData.DefaultSkinName;
                this.defaultlookandfeel.LookAndFeel.UseDefaultLookAndFeel = false;
                this.defaultlookandfeel.LookAndFeel.UseWindowsXPTheme = false;
                this.defaultlookandfeel.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
            }
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Sets the text of the item-count status field; derived forms pass in the text to show.
        /// </summary>
        protected void UpdateStatusBar(string s_text)
        {
            jtlistitemcount.Caption = s_text;
        }

        /// <summary>
        /// Dispatches ribbon tab-menu commands by EventType. Dialog commands raise jtdialogenter,
        /// while print, layout and export commands act on listrep when it is set and on grid
        /// otherwise. Unknown commands go to jtribbonclicked, or to cJTEvent if nobody subscribed.
        /// </summary>
        private void jtribbon_jt_tabmenuclick(Object sender, System.EventArgs e)
        {
            // A direct cast, so event args of any other type throw an InvalidCastException here.
            FDVSQL.cJTEventArgs eargs = (FDVSQL.cJTEventArgs)e;
            if (eargs.EventType == "OK")
            {
                if (jtdialogenter != null)
                {
                    jtdialogenter(this, new cJTEventArgs(@"Return"));
                }
            }
            else if (eargs.EventType == "ShowRevisions")
            {
                // "ShowRevisions" raises the dialog event with "Return_Revisions" so a subscriber
                // can tell it apart from a plain return.
                if (jtdialogenter != null)
                {
                    jtdialogenter(this, new cJTEventArgs(@"Return_Revisions"));
                }
            }
            else if (eargs.EventType == "Cancel")
            {
                // Setting DialogResult on a form shown modally closes it with a Cancel result.
                this.DialogResult = DialogResult.Cancel;
            }
            else if (eargs.EventType == "Close")
            {
                this.Close();
            }
            else if (eargs.EventType == "Print" && eargs.EventParameter == null)
            {
                // Printing runs only when the event carries no parameter; it previews the list, or
                // failing that the grid, in a new printing system.
                if (listrep != null)
                {                    
                    DevExpress.XtraPrinting.PrintingSystem ps = new PrintingSystem();

                    // The list's Text, set earlier from the report header or the node name,
                    // becomes the print title.
                    cJTPrintableComponentLink compositeLink = new cJTPrintableComponentLink(ps, listrep.Text);
                    compositeLink.Component = listrep;

                    compositeLink.CreateDocument();

                    ps.PreviewFormEx.Show();                    
                }
                else if (grid != null && grid.MainView != null)
                {
                    DevExpress.XtraPrinting.PrintingSystem ps = new PrintingSystem();

                    cJTPrintableComponentLink compositeLink = new cJTPrintableComponentLink(ps, "Skriv ut");
                    compositeLink.Component = this.grid;

                    compositeLink.CreateDocument();

                    ps.PreviewFormEx.Show();                    
                }
            }
            else if (eargs.EventType == "RemoveSavedLayout")
            {
                // Deletes every bruker_xml row for this report key and user; a layout in use stays
                // on screen until the form is built again.
                FDVLib.HelpClasses.RunDeleteCommand(@"delete from bruker_xml where layouttype = 'GRIDVIEW_" + SqlText(fullrepname) + "' and brukerid = '" + SqlText(FDVLib.cStartData.JTUser) + "'");
            }
            else if (eargs.EventType == "SaveListLayout")
            {
                // A list saves through its own view only when the main view's runtime type is
                // exactly cJTGridView, since subclasses fail the GetType comparison; the grid path
                // uses SaveGridLayout.
                if (listrep != null)
                {
                    if (listrep.MainView !=null && listrep.MainView.GetType() == typeof(cJTGridView))
                    {
                        ((cJTGridView)listrep.MainView).SaveGridViewLayoutAuto(listrep.ShowedListtype);
                    }
                }
                else if (grid != null)
                    SaveGridLayout();
            }
            else if (eargs.EventType == "ExportToExcel")
            {
                if (listrep != null)
                {
                    // The list control does its own export; the grid path below asks for a file
                    // and exports according to the configured ExcelExtension.
                    listrep.PrintGridToExcel();
                }
                else if (grid != null && grid.MainView != null)
                {
                    // Stays empty when the dialog is cancelled, which skips the export further
                    // down.
                    string excelFileName = "";
                    using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                    {                        
                        saveFileDialog.Title = "Eksporter rapport til fil";
                        saveFileDialog.OverwritePrompt = false;
                        saveFileDialog.AddExtension = true;
                        // Only XLS and XLSX set an extension and filter; with any other setting no
                        // file is written even when a name is picked.
                        if (FDVLib.cStartData.ExcelExtension == "XLS")
                        {
                            saveFileDialog.DefaultExt = "xls";
                            saveFileDialog.Filter = "Microsoft Excel Files (*.xls)|*.xls";
                        }
                        else if(FDVLib.cStartData.ExcelExtension == "XLSX")
                        {
                            saveFileDialog.DefaultExt = "xlsx";
                            saveFileDialog.Filter = "Microsoft Excel Files (*.xlsx)|*.xlsx";
                        }

                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            excelFileName = saveFileDialog.FileName;
                        }
                    }
                    
                    // Print width is kept as laid out instead of being fitted to the page, and the
                    // active filter is written into the export.
                    if (grid.MainView != null)
                    {
                        (grid.MainView as GridView).OptionsPrint.AutoWidth = false;
                        (grid.MainView as GridView).OptionsPrint.PrintFilterInfo = true;

                        if (FDVLib.cStartData.ExcelExtension == "XLS" && !string.IsNullOrWhiteSpace(excelFileName))
                            grid.ExportToXls(excelFileName);
                        else if (FDVLib.cStartData.ExcelExtension == "XLSX" && !string.IsNullOrWhiteSpace(excelFileName))
                            grid.ExportToXlsx(excelFileName);
                    }
                }
            }
            else
            {
                // Unknown commands go to subscribers with the ribbon as sender; with no
                // subscriber, cJTEvent performs the command by name.
                if (jtribbonclicked != null)
                {
                    jtribbonclicked(sender, e);
                }
                else
                {
                    cJTEvent jte = new cJTEvent();
                    jte.PerformEvent(eargs.EventType);
                }
            }
        }

       /// <summary>
       /// Writes the current grid layout to the user's bruker_xml row, creating it on first save,
       /// and stores the group summaries beside it in the grpsum column. When called from the
       /// ribbon it runs only when listrep is null; a direct call prefers grid over listrep.
       /// </summary>
       public void SaveGridLayout()
       {
           DevExpress.XtraGrid.Views.Grid.GridView grid_view = null;
           // The main view is cast to GridView, so any other view type throws here.
           if (grid != null)
               grid_view = (DevExpress.XtraGrid.Views.Grid.GridView)grid.MainView;
           else if (listrep != null)
               grid_view = (DevExpress.XtraGrid.Views.Grid.GridView)listrep.MainView;
           if (grid_view != null)
           {
               MemoryStream ms = new MemoryStream();
               int i_blob = 0;
               // FullLayout stores every layout option; an empty stream means nothing is saved.
               grid_view.SaveLayoutToStream(ms, DevExpress.Utils.OptionsLayoutBase.FullLayout);

               if (ms.Length > 0)
               {
                   string s_grpsum = "";
                   if (grid_view.GroupSummary.Count > 0)
                   {
                       foreach (DevExpress.XtraGrid.GridSummaryItem gsi in grid_view.GroupSummary)
                       {
                           // Each group summary adds "{Type;Field}" to the string; a Sum on Amount
                           // followed by a Count on Id gives "{Sum;Amount}{Count;Id}".
                           s_grpsum = s_grpsum + "{" + gsi.SummaryType.ToString() + ";" + gsi.FieldName + "}";
                       }
                   }
                   i_blob = FDVLib.HelpClasses.GetDBInt(@"select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlText(fullrepname) + "' and brukerid = '" + SqlText(FDVLib.cStartData.JTUser) + "'");
                   // When there is no saved row, a new blob is inserted, and the id it returns is
                   // used to tag that row with the layout key, grpsum and user.
                   if (i_blob == 0)
                   {
                       FDVLib.cDBDoc.InsertUserXML(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref i_blob, ms, @"xml", "");

                       // A zero id after the insert means no row is tagged, so the layout is not
                       // found on the next load.
                       if (i_blob != 0)
                       {
                           FDVLib.HelpClasses.RunUpdateCommand(@"update bruker_xml set layouttype = 'GRIDVIEW_" + SqlText(fullrepname) + "', grpsum = '" + SqlText(s_grpsum) + "', brukerid = '" + SqlText(FDVLib.cStartData.JTUser) + "' where document = " + i_blob.ToString());
                       }
                   }
                   else
                   {
                       // When a row already exists, its blob is overwritten and its grpsum
                       // refreshed, while the layout key and user stay as they were.
                       FDVLib.cDBDoc.UpdateBlobText(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref ms, i_blob, @"BRUKER_XML", "DOCUMENT", null);
                       FDVLib.HelpClasses.RunUpdateCommand(@"update bruker_xml set grpsum = '" + SqlText(s_grpsum) + "' where document = " + i_blob.ToString());
                   }
               }
           }
       }

       /// <summary>
       /// Adds no cleanup of its own and passes disposal on to the ribbon form base.
       /// </summary>
       protected override void Dispose(bool disposing)
       {
           base.Dispose (disposing);
       }

	}
}
