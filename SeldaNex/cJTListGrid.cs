/*
 * Shows database rows or tree nodes in a DevExpress grid. It rebuilds its view on every
 * PopulateList call, as a details grid, a thumbnail layout view or a preset column setup read from
 * listledetekster, and then restores any stored per-user layout and group summaries.
 * UpdateFromNode and GetWorkOrders both fetch a DataSet and feed it to PopulateList. Keys, clicks
 * and menu commands run through ViewJTItem. It raises jtlistgridperformevent, handles edit-mode
 * row work itself, and passes other commands with the selected nodes to a shared cJTEvent, whose
 * finish and navigate callbacks call back into the grid. PopulateList, SetViewType and Dispose
 * each save the layout, and the layoutsaved flag stops a second save before the next populate.
 */
using System;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraBars;
using DevExpress.XtraPrinting;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using JTLib;
using DevExpress.Data.Filtering;
using WELDEBEX;
using System.Drawing;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraReports.UI;
using JTDBConn;

using System.Linq;
using DevExpress.XtraScheduler;
using JTCharts;
using LanviZo;
using JTUserMessage;
using QuadaNix;


namespace SeldaNex
{
	/// <summary>
	/// Many fields used here (s_listmode, s_tablename, s_activeview, b_folderview, layouted,
	/// grided, selectedTreeNode, i_layoutxmlid, b_ext) are not declared in this class and come from
	/// cJTGridControl, so their state is shared with the base control's code.
	/// </summary>
	public class cJTListGrid : cJTGridControl, IJTHasPopUp
	{
        /// <summary>
        /// Raised with cJTEventArgs whose EventType tells listeners what happened, such as
        /// "ListSelectionChanged", "ListSelectedUpdateStatusBar", "GetFromListGrid", "Refresh",
        /// "QuerySaved" or an event forwarded from the item window.
        /// </summary>
        public event EventHandler jtlistgridupdated;
        /// <summary>
        /// Raised on double-click only in select-list mode; it carries s_listobjectid, not the
        /// clicked row's node.
        /// </summary>
        public event EventHandler jtlistgridselected;
        /// <summary>
        /// Raised at the start of every ViewJTItem call, before the grid handles the command
        /// itself.
        /// </summary>
        public event EventHandler jtlistgridperformevent;
        public event EventHandler jtmarkedobjectschanged;
		
        /// <summary>
        /// The connection given to the constructor; it is used for new nodes, risk lookups,
        /// work-order queries and rollback after a failed row delete.
        /// </summary>
        protected cDBConn activeconn;				
		
        /// <summary>
        /// Current list type. PopulateList strips a "USERL_" prefix from it and may replace it with
        /// the grid type or a thumbnail type, and UpdateFromNode sends it to getdlists and reads it
        /// back.
        /// </summary>
        private string s_listtype;

        /// <summary>
        /// Only round-tripped through getdlists in UpdateFromNode so that the list SQL survives
        /// between calls.
        /// </summary>
        private string s_listsql;
        
        /// <summary>
        /// Round-tripped through getdlists, and sent as the payload of jtlistgridselected on a
        /// double-click in select-list mode.
        /// </summary>
        private string s_listobjectid;
        /// <summary>
        /// Arguments of the latest PopulateList call; its S_type is the key used to save the old
        /// layout before the next populate or a view switch.
        /// </summary>
        private LastPopulate lastpop;
        
        /// <summary>
        /// Nodes ticked in the checkbox column, keyed by NodeCode. It is created on the first tick
        /// and cleared by each PopulateList and by "RCM_ClearSelection". When it is not empty it
        /// replaces the row selection for "RCM_" commands.
        /// </summary>
        private Hashtable chosen_nodes;

	    /// <summary>
	    /// Created on the first command ViewJTItem dispatches and reused after that. Its
	    /// jteventfinished is routed to newevent_jteventfinished and unhooked in Dispose.
	    /// </summary>
	    private cJTEvent listgridevent;
        /// <summary>
        /// Loads the child data for a node; UpdateFromNode copies this grid's list state into it
        /// before loading and back out after.
        /// </summary>
        private cJTGetDataLists getdlists;
	    /// <summary>
	    /// Node of the last focused row that was reported to a jtlistgridupdated listener.
	    /// </summary>
	    private cNodeType currentnewnode;

        /// <summary>
        /// Static, so every list grid shares it, and whichever grid last reached a column setup in
        /// PopulateList decides the value.
        /// </summary>
        private static string lastshownlisttype = "";   // Used by Resource allocation - latest listtype shown in JTListGrid
        private static string lastshowntablename = "";   // Name of first table in dataset. Used by Resource allocation - latest listtype shown in JTListGrid
        /// <summary>
        /// Holds the full "USERL_..." type while s_listtype holds the stripped one, so layouts are
        /// looked up and saved under the full name.
        /// </summary>
        private string s_layoutlisttype = null;
        /// <summary>
        /// NodeCode of a USERTABLE node whose layout was found under "USRQRY_" plus that code;
        /// while it is set, SaveLayout writes under the same key.
        /// </summary>
        private string s_lastlayoutid = null;

        /// <summary>
        /// s_listtype is still null here, so the first view is built without a list type.
        /// PopulateList and SetViewType dispose this view and build their own.
        /// </summary>
        public cJTListGrid(cDBConn conn) : base(conn, false)
        {
            Name = "cJTListGrid";
            activeconn = conn;
            getdlists = new cJTGetDataLists();
            this.KeyDown += new KeyEventHandler(cJTListGrid_KeyDown);
            this.DoubleClick += new EventHandler(cJTListGrid_DoubleClick);
            this.Click += new EventHandler(cJTListGrid_Click);
            MainView = new cJTGridView(activeconn, this, s_listtype, null, null, b_folderview, s_listmode);
            if (MainView != null)
            {
                ((GridView)MainView).GroupPanelText = cJTApplicationText.GetUserMessage("LabelDragColumn");
            }
        }

        public static string LastShownListType
        {
            get { return lastshownlisttype; }
        }

        public static string LastShownTableName
        {
            get { return lastshowntablename; }
        }

        public cNodeType CurrentNewNode
        {
            get { return currentnewnode; }
        }       
        
        /// <summary>
        /// UpdateFromNode writes the query time, and PopulateList puts its own elapsed milliseconds
        /// in front of the existing text. For example, a 120 ms query followed by an 80 ms populate
        /// of type T gives "PopulateList - T: 80" followed by the query-time text.
        /// </summary>
        public string TimeMessage
        {
            get { return timemessage; }
        }

        public LastPopulate LastPop
        {
            get { return lastpop; }
        }

		/// <summary>
		/// Backed by the base control's indetpanel field.
		/// </summary>
		public bool ShownInDetPanel
		{
			get { return indetpanel; }
			set { indetpanel = value; }
		}
		
        /// <summary>
        /// When true, ViewJTItem asks the parent form to save first and lets the item window open
        /// in a new form rather than the same one.
        /// </summary>
        public bool ShownInDetailForm
        {
            get { return b_shownindetform; }
            set { b_shownindetform = value; }
        }		

        /// <summary>
        /// PopulateList overwrites this with its own checkbox argument, so setting it only matters
        /// until the next populate.
        /// </summary>
        public bool UseCheckBox
        {
            get { return b_usecheckbox; }
            set { b_usecheckbox = value; }
        }

        /// <summary>
        /// In select-list mode a double-click hands back a choice (jtlistgridselected or a "Get"
        /// command) instead of opening the object.
        /// </summary>
        public bool SelectObjectList
        {
            get { return b_selectlist; }
            set { b_selectlist = value; }
        }

        private bool b_selectlist = false;		
        			
		public override string ToString()
		{
			return "cJTListGrid";
		}
		
        public string ListMode
        {
            get { return s_listmode; }
        }

        /// <summary>
        /// Cleared by each PopulateList. Click checks it so that row 0, which can be focused
        /// without a focus-change event, still gets reported on the first click.
        /// </summary>
        private bool b_foucsedRowHasChanged = false;
        /// <summary>
        /// Set by UpdateFromNode and read while views are built; it chooses NodeName over
        /// NodeFullName for the name column and is reset after every full populate.
        /// </summary>
        private bool b_updatefromtree = false;
        private bool b_usecheckbox = false;
        /// <summary>
        /// True while cJTListGrid_jtnavigate is attached to the item window's jtnavigate, so the
        /// handler is never attached twice.
        /// </summary>
        private bool b_navigateadded = false;
        /// <summary>
        /// Row count as text, used for the "#y#" placeholder of the status text. It is reset after
        /// each populate, and a value of "0" or empty is counted again when first needed.
        /// </summary>
        private string s_noofrows = "0";
        /// <summary>
        /// After the first click, ListSelectionChanged events also carry the status text.
        /// </summary>
        private bool b_clickedonce = false;
        /// <summary>
        /// True while a delete of more than one node is being dispatched, so the per-node
        /// "NodeDeleted" callbacks do not remove rows one at a time.
        /// </summary>
        private bool b_deleteseveral = false;
        private bool b_shownindetform = false;
        private string timemessage = "";
        /// <summary>
        /// True once the current layout has been saved (by SetViewType or Dispose), so the next
        /// save attempt is skipped; PopulateList clears it after its own check.
        /// </summary>
        private bool layoutsaved = false;

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal; for example
        /// it's becomes it''s. Null passes through as null.
        /// </summary>
        private static string SqlQuote(string s_value)
        {
            return s_value == null ? null : s_value.Replace("'", "''");
        }

        /// <summary>
        /// With "All" it returns the first RowsCount entries of NodeItems; any other event returns
        /// the selected row nodes, or an empty list when nothing is selected. Errors are shown to
        /// the user, and whatever was collected so far is returned.
        /// </summary>
        private ArrayList GetItemsForPrintNew(string s_event)
        {
            ArrayList r = new ArrayList();
            try
            {
                if (s_event == "All")
                {
                    ArrayList al_nodeitems = NodeItems;
                    for (int i = 0; i < RowsCount; i++)
                    {
                        r.Add((cNodeType)al_nodeitems[i]);
                    }
                }
                else if (SelectedRowsCount > 0)
                {
                    ArrayList sr = SelectedRowNodes;

                    for (int i = 0; i < SelectedRowsCount; i++)
                    {
                        r.Add((cNodeType)sr[i]);
                    }
                }
            }
            catch (Exception era)
            {
                cUserMessage.ShowMessage(era.Message);
            }
            return r;
        }

        /// <summary>
        /// Wraps every non-deleted row of the matching tables in a cNodeType. A null table name
        /// takes all tables, and the name is compared case-insensitively. When a tree node is
        /// selected, its ObjectCategory is passed to each node. A null or table-less DataSet gives
        /// an empty list.
        /// </summary>
        public ArrayList GetListItems(DataSet ds, string s_listtable)
        {            
            ArrayList r = new ArrayList();
            if (ds != null && ds.Tables.Count > 0)
            {               
                foreach (DataTable dt in ds.Tables)
                {
                    if (s_listtable == null || dt.TableName.ToUpper() == s_listtable.ToUpper())
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (dr.RowState != DataRowState.Deleted)
                            {
                                cNodeType ct = null;
                                if (selectedTreeNode != null)
                                {
                                    ct = new cNodeType(activeconn, dr, dt.TableName, "cJTListGrid", null, selectedTreeNode.ObjectCategory);
                                }
                                else
                                {
                                    ct = new cNodeType(activeconn, dr, dt.TableName, "cJTListGrid");                                
                                }
                                r.Add(ct);
                            }
                        }
                    }
                }
            }
            return r;
        }
        
        /// <summary>
        /// Each shorter overload fills in defaults (no table name, no edit, no parameter, no
        /// checkbox) and ends in the six-argument version.
        /// </summary>
        public void PopulateList(string s_type, DataSet ds)
        {
            PopulateList(s_type, ds, null);
        }

		public void PopulateList(string s_type, DataSet ds, string s_listtable)
		{
            PopulateList(s_type, ds, s_listtable, false);
		}

        public void PopulateList(string s_type, DataSet ds, string s_listtable, bool b_edit)
		{
            PopulateList(s_type, ds, s_listtable, b_edit, null, false);
        }

        /// <summary>
        /// Rebuilds the whole grid for a new DataSet. It saves the old layout, records the call in
        /// lastpop, replaces the view, builds columns either from the data, from GetColumnSetup or
        /// from the "VIEW_" preset, binds the data, restores a stored layout and group summaries,
        /// records the time and focuses the first row. ds must not be null, because its Tables are
        /// read at once.
        /// </summary>
        public void PopulateList(string s_type, DataSet ds, string s_listtable, bool b_edit, string s_listparam, bool b_usecb)
        {
            // With exactly one table, the list counts as user-defined edit when the table name or
            // any column name starts with "edit_" in any case.
            if (ds.Tables.Count == 1)
            {
                b_userdefinededit = false;
                if (ds.Tables[0].TableName.ToLower().StartsWith("edit_"))
                {
                    b_userdefinededit = true;
                }
                else
                {
                    foreach (DataColumn dc in ds.Tables[0].Columns)
                    {
                        if (dc.ColumnName.ToLower().StartsWith("edit_"))
                        {
                            b_userdefinededit = true;
                        }
                    }
                }
            }
            bool b_populate = true;
            // The old layout is saved under the previous list type before any state is replaced.
            // If SetViewType already saved it, the save is skipped, and the flag is then cleared
            // so the next populate saves again.
            if (lastpop != null && !layoutsaved)
            {
                SaveLayout(lastpop.S_type);
            }
            layoutsaved = false;
                      
            s_listtype = s_type;
            s_layoutlisttype = null;
            // For example "USERL_ABC" becomes list type "ABC", and "USERL_ABC" is kept as the
            // layout key.
            if (s_type.ToUpper().StartsWith("USERL_"))
            {
                s_listtype = s_listtype.Substring(6);
                s_layoutlisttype = s_type;
            }

            // "VIEW_" types skip the generic column build and use the preset branch further down,
            // which reads its columns from listledetekster.
            if (s_listtype != null && s_listtype.StartsWith("VIEW_"))
            {
                b_populate = false;
            }            

            DateTime dt_t_start = DateTime.Now;
            b_usecheckbox = b_usecb;

            lastpop = new LastPopulate();
            lastpop.S_type = s_listtype;
            lastpop.Ds = ds;
            lastpop.S_listtable = s_listtable;


            // Edit counts as on when the caller asked for it or the data itself is user-defined
            // edit.
            lastpop.B_edit = b_edit || b_userdefinededit;            

            if (chosen_nodes != null)
            {
                chosen_nodes.Clear();
            }

            // The mode is only switched to "EDIT" here; any other mode comes from getdlists in
            // UpdateFromNode.
            if (b_edit || b_userdefinededit)
            {
                s_listmode = "EDIT";
            }
            
            // The data source is cleared before the old view is disposed, so the old view is no
            // longer bound to data when it goes.
            b_foucsedRowHasChanged = false;
            DataSource = null;                        
            if (MainView != null) 
            {                
                MainView.Dispose();                
            }

            if (b_populate)
            {                
                // Details: a multi-select grid with a group panel, odd-row shading, no automatic
                // column widths, no master-detail buttons and a cell focus frame.
                if (s_activeview == "Details")
                {
                    layouted = false;
                    cJTGridView dtgrdview = new cJTGridView(activeconn, this, s_listtype, null, null, b_folderview, s_listmode);
                    grided = true;
                    dtgrdview.UpdatedFromTree = b_updatefromtree;
                    dtgrdview.OptionsSelection.MultiSelect = true;                  
                    dtgrdview.OptionsView.ColumnAutoWidth = false;
                    dtgrdview.OptionsView.ShowGroupPanel = true;
                    dtgrdview.OptionsView.ShowDetailButtons = false;
                    dtgrdview.OptionsDetail.EnableMasterViewMode = false;
                    dtgrdview.OptionsView.EnableAppearanceOddRow = true;
                    dtgrdview.OptionsSelection.EnableAppearanceFocusedCell = false;
                    dtgrdview.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
                    MainView = dtgrdview;                    
                }                                      
                else if (s_activeview == "Thumbnails")
                {
                    layouted = true;
                    grided = false;

                    if (s_listtype.StartsWith("IMG_U") || s_listtype == "IMAGES_ACC" || s_listtype == "IMAGES")
                    {
                        s_listtype = "M";
                    }
                    else if (s_listtype == "DOC_U" || s_listtype.StartsWith("DOCS_ACC"))
                    {
                        s_listtype = "MD";
                    }

                    cJTLayoutView jtthumbview = new cJTLayoutView(activeconn, this, s_listtype, null, null, b_folderview);
                    jtthumbview.UpdatedFromTree = b_updatefromtree;
                    jtthumbview.OptionsSelection.MultiSelect = true;
                    MainView = jtthumbview;
                }
                bool b_relations = false;
                if (ds.Relations.Count > 0)
                {
                    b_relations = true; 
                }
       
                // A single table, a named table or related tables decide the table to show.
                // Without a name the first table is used, and GetListType either returns
                // "cNodeTypes" (show nodes) or a grid type that becomes the list type.
                if (ds.Tables.Count == 1 || s_listtable != null || b_relations)
                {
                    // Only one or  named, show - find type
                    if (s_listtable == null)
                    {
                        s_tablename = ds.Tables[0].TableName;

                        string s_gridtype = cFunctions.GetListType(s_listmode, s_listtype, s_listparam, ds.Tables[s_tablename], false);
                        if (s_gridtype == "cNodeTypes")
                        {
                            s_tablename = "cNodeTypes";
                        }
                        else
                        {
                            s_listtype = s_gridtype;
                        }
                    }
                    else
                    {
                        s_tablename = s_listtable;
                    }
                }
                else
                {
                    // more than one - set defaults
                    if (s_listtype == "IQ" || s_listtype == "DQ" || s_listtype == "M" || s_listtype == "MD" || s_listtype == "DOKMAL" || s_listtype == "AVDM" || s_listtype == "AVDMD")
                    {
                        s_tablename = s_listtype;
                        b_folderview = true;
                        layouted = true;
                    }
                    else
                    {
                        s_tablename = "cNodeTypes";
                    }
                }

                // s_showedlisttype is the key the layout lookup below uses when no "USERL_" name
                // is set.
                s_showedlisttype = s_listtype;                

                int colindex = 0;
                
                // The checkbox column always takes the first visible slot. For a data table
                // outside folder view, a CHECKBOX text column is added to the DataTable so the
                // grid column has a field to bind to.
                if (b_usecheckbox && !layouted)
                {
                    if (s_tablename != "cNodeTypes" && !b_folderview)
                    {
                        ds.Tables[s_tablename].Columns.Add(new DataColumn("CHECKBOX", typeof(string)));
                    }
                    GridColumn dc_cb = new GridColumn();
                    dc_cb.FieldName = "CHECKBOX";
                    dc_cb.Caption = " ";
                    dc_cb.Width = 30;
                    dc_cb.VisibleIndex = colindex;
                    colindex++;
                    RepositoryItemCheckEdit richeckb = new RepositoryItemCheckEdit();
                    richeckb.QueryCheckStateByValue += new DevExpress.XtraEditors.Controls.QueryCheckStateByValueEventHandler(reCheckBox_QueryCheckStateByValue);                    
                    richeckb.QueryValueByCheckState += new DevExpress.XtraEditors.Controls.QueryValueByCheckStateEventHandler(reCheckBox_QueryValueByCheckState);
                    dc_cb.ColumnEdit = richeckb;                   
                    // Each tick or untick updates chosen_nodes.
                    richeckb.CheckedChanged += new EventHandler(reCheckBox_CheckedChanged);
                    dc_cb.Tag = new cControl("checkbox", "checkbox");
                    ((ColumnView)this.Views[0]).Columns.Add(dc_cb);
                }

                if (s_tablename != "cNodeTypes")
                {
                    // Columns count as fixed when the first column's name is all upper case. The
                    // compare is case-sensitive, so "OBJID" gives 0 and is fixed, while "objid" is
                    // not.
                    bool b_columnsfixed = false;
                    if (ds.Tables[s_tablename] != null && ds.Tables[s_tablename].Columns.Count > 0)
                    {
                        string s_field1 = ds.Tables[s_tablename].Columns[0].ColumnName;
                        string s_field1_upper = s_field1.ToUpper();
                        int i_comp = string.Compare(s_field1, s_field1_upper, false);
                        if (i_comp == 0)
                        { 
                            b_columnsfixed = true;
                        }
                    }

                    // Folder mode always uses fixed columns unless the list type contains "LRAP".
                    if (s_listmode == "FOLDER" && s_listtype.IndexOf("LRAP") == -1)
                    {
                        b_columnsfixed = true;
                    }
                   
                    string s_unitfield = "";
                    string s_eamobjfield = "";
                    bool b_sortitems = true;
                    // GetColumnSetup gives the configured columns and whether the items are
                    // sorted; the unit and object field names it fills in are not used here.
                    ArrayList al_columns = GetColumnSetup(s_listmode, s_listtype, b_columnsfixed, ref s_unitfield, ref s_eamobjfield, null, out b_sortitems);

                    lastshownlisttype = s_listtype; // Used by Resource allocation - latest listtype shown in JTListGrid
                    lastshowntablename = s_tablename; // Used by Resource allocation - latest listtype shown in JTListGrid

                    // Configured columns win. Only when there are none, and the list is not a
                    // folder view, is a column built for each DataTable column.
                    if (al_columns.Count > 0)
                    {
                        AddColumms((ColumnView)MainView, al_columns, layouted, b_usecheckbox);                        
                    }
                    else if(!b_folderview)
                    {
                        colindex = 0;
                        foreach (DataColumn dc in ds.Tables[s_tablename].Columns)
                        {
                            // Layout-view columns bind to the upper-case column name and show the
                            // raw name as caption.
                            if (layouted)
                            {
                                LayoutViewColumn lvc = new LayoutViewColumn();
                                lvc.FieldName = dc.ColumnName.ToUpper();
                                lvc.Caption = dc.ColumnName;
                                colindex++;
                                ((ColumnView)MainView).Columns.Add(lvc);
                            }
                            else
                            {
                                GridColumn gc = new GridColumn();
                                // Outside "edit_" tables, an objid column is shown as a read-only
                                // unbound "objid_dsp" text column, 400 wide, described by a
                                // cControl; the raw objid is not shown.
                                if (!s_tablename.ToLower().StartsWith("edit_") && dc.ColumnName.ToLower() == "objid")
                                {
                                    gc.FieldName = "objid_dsp";
                                    gc.Caption = cJTApplicationText.GetUserMessage("REPFUNC");
                                    gc.Width = 400;
                                    gc.VisibleIndex = colindex;
                                    colindex++;
                                    cControl c_ctrl = new cControl("utstyr", "objid_dsp", false, "DSP", "", "", "", "", "", null, "UTSTYR_NAVNF");
                                    c_ctrl.FieldCaption = gc.Caption;
                                    gc.Tag = c_ctrl;
                                    gc.UnboundType = DevExpress.Data.UnboundColumnType.String;
                                    gc.OptionsColumn.ReadOnly = true;
                                    ((ColumnView)MainView).Columns.Add(gc);
                                }
                                else
                                {
                                    bool b_hidden = false;
                                    // In user-defined edit, "edit_" columns stay editable,
                                    // "parentfield_" columns are hidden, and other columns are
                                    // read-only unless the table itself is an "edit_" table.
                                    if (b_userdefinededit)
                                    {
                                        if (dc.ColumnName.ToLower().StartsWith("edit_"))
                                        {
                                            gc.FieldName = dc.ColumnName.ToUpper();
                                        }
                                        else
                                        {
                                            if (dc.ColumnName.ToLower().StartsWith("parentfield_"))
                                            {
                                                b_hidden = true;
                                            }
                                            else
                                            {
                                                gc.FieldName = dc.ColumnName.ToUpper();
                                                if (!dc.Table.TableName.ToLower().StartsWith("edit_"))
                                                {
                                                    gc.OptionsColumn.AllowEdit = false; ;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        gc.FieldName = dc.ColumnName.ToUpper();
                                    }
                                    // For "USERDEFHIDEFIELDS" list types, "showfield_" columns are
                                    // hidden as well.
                                    if (s_listtype.StartsWith("USERDEFHIDEFIELDS"))
                                    {
                                        if (dc.ColumnName.ToLower().StartsWith("showfield_"))
                                        {
                                            b_hidden = true;
                                        }
                                    }
                                    string s_headertext = dc.ColumnName;

                                    // Caption rule: drop an "EDIT_" prefix (case-sensitive), then
                                    // everything up to and including "_CAP_", then capitalise. For
                                    // example "EDIT_QTY_CAP_AMOUNT" becomes "AMOUNT" and then
                                    // "Amount"; a one-letter name is kept as it is.
                                    if (s_headertext.StartsWith("EDIT_"))
                                    {
                                        s_headertext = s_headertext.Substring(5);
                                        if (s_headertext.Contains("_CAP_"))
                                        {
                                            s_headertext = s_headertext.Substring(s_headertext.IndexOf("_CAP_") + 5);
                                        }
                                    }
                                    if (s_headertext.Length > 1)
                                    {
                                        s_headertext = s_headertext.Substring(0, 1).ToUpper() + s_headertext.Substring(1).ToLower();
                                    }
                                    gc.Caption = s_headertext;

                                    // Hidden columns get width 0, but colindex still grows, so
                                    // later columns keep the slot numbers they would have had.
                                    if (!b_hidden)
                                    {
                                        gc.Width = 200;
                                        gc.VisibleIndex = colindex;                                        
                                    }
                                    else
                                    {
                                        gc.Width = 0;
                                        gc.Visible = false;                                        
                                    }

                                    colindex++;
                                    ((ColumnView)MainView).Columns.Add(gc);
                                }
                            }
                        }
                    }
                    // When GetColumnSetup reports unsorted items and list images are on, rows are
                    // made 60 high to fit pictures.
                    if (!b_sortitems)
                    {
                        if (cStartData.UseImagesInList)
                        {
                            ((GridView)MainView).RowHeight = 60;
                        }
                    }

                    // A folder view binds a list of cNodeType built from the rows; otherwise the
                    // DataTable is bound directly and its name is remembered in
                    // s_datasourcetablename.
                    if (!b_folderview)
                    {
                        DataSource = ds.Tables[s_tablename];
                        s_datasourcetablename = s_tablename;
                    }
                    else
                    {
                        DataSource = GetListItems(ds, s_listtable);
                    }
                }
                else if (s_tablename.Length > 0 && s_listtype != null && s_listtype.Length > 0 && ds.Tables.Count > 0)
                {
                    GridColumn gc = new GridColumn();
                    gc.FieldName = "foldericon";
                    gc.Caption = " ";
                    gc.Width = 50;
                    gc.VisibleIndex = colindex;
                    RepositoryItemPictureEdit ripic = new RepositoryItemPictureEdit();
                    gc.ColumnEdit = ripic;
                    gc.Tag = new cControl("foldericon", "pictureedit");
                    gc.UnboundType = DevExpress.Data.UnboundColumnType.Object;
                    ((DevExpress.XtraGrid.Views.Base.ColumnView) ((GridView)this.Views[0])).Columns.Add(gc);

                    gc = new GridColumn();
                    // Lists filled from a tree click show the short NodeName; other lists show
                    // NodeFullName.
                    if (b_updatefromtree)
                    {
                        gc.FieldName = "NodeName";
                    }
                    else
                    {
                        gc.FieldName = "NodeFullName";
                    }
                    gc.Caption = cJTApplicationText.GetUserMessage("NAME");
                    gc.Width = 400;
                    gc.VisibleIndex = colindex + 1;
                    gc.Tag = new cControl("NodeFullName", "TEKST");
                    ((DevExpress.XtraGrid.Views.Base.ColumnView) ((GridView)this.Views[0])).Columns.Add(gc);
                    gc = new GridColumn();
                    gc.FieldName = "NodeTypeName";
                    gc.Caption = cJTApplicationText.GetUserMessage("TYPE");
                    gc.Width = 400;
                    gc.VisibleIndex = colindex + 2;
                    gc.UnboundType = DevExpress.Data.UnboundColumnType.String;
                    gc.Tag = new cControl("NodeTypeName", "TEKST");
                    ((DevExpress.XtraGrid.Views.Base.ColumnView) ((GridView)this.Views[0])).Columns.Add(gc);
                    
                    DataSource = GetListItems(ds, s_listtable);
                }

                // Cells are editable only in EDIT mode or when the checkbox column is shown,
                // because ticking needs an editable view. Each new view gets its own focus-change
                // handler, which Dispose removes.
                if (MainView != null)
                {                    
                    if (s_listmode == "EDIT" || b_usecheckbox)
                    {
                        ((ColumnView)MainView).OptionsBehavior.Editable = true;
                    }
                    else
                    {
                        ((ColumnView)MainView).OptionsBehavior.Editable = false;
                    }
                
                    ((ColumnView)MainView).FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(cJTListGrid_FocusedRowChanged);
                }

                if (!b_usecheckbox)
                {
                    GridColumn gc_risiko = ((ColumnView)MainView).Columns["RISIKO"];
                    bool b_users_risk_settings = false;
                    if (gc_risiko != null && b_users_risk_settings)
                    {
                        int i_value = cFunctions.ObjectIdToInt(cAnalysis.UnAcceptedRisk(activeconn, s_listtype));
                        int i_warningvalue = cFunctions.ObjectIdToInt(cAnalysis.AcceptedRisk(activeconn, s_listtype));

                        if (i_warningvalue > 0)
                        {
                            StyleFormatCondition cond1 = new StyleFormatCondition();
                            MainView.FormatConditions.Add(cond1);
                            cond1.Column = gc_risiko;
                            cond1.Value1 = i_warningvalue;
                            cond1.Appearance.BackColor = Color.LightGreen;
                            cond1.Condition = DevExpress.XtraGrid.FormatConditionEnum.LessOrEqual;
                            cond1.ApplyToRow = false;
                        }

                        if (i_warningvalue > 0)
                        {
                            StyleFormatCondition cond2 = new StyleFormatCondition();
                            MainView.FormatConditions.Add(cond2);
                            cond2.Column = gc_risiko;
                            cond2.Value1 = i_warningvalue;
                            cond2.Appearance.BackColor = Color.Yellow;
                            cond2.Condition = DevExpress.XtraGrid.FormatConditionEnum.Greater;
                            cond2.ApplyToRow = false;
                        }

                        if (i_value > 0)
                        {
                            StyleFormatCondition cond3 = new StyleFormatCondition();
                            MainView.FormatConditions.Add(cond3);
                            cond3.Column = gc_risiko;
                            cond3.Value1 = i_value;
                            cond3.Appearance.BackColor = Color.Red;
                            cond3.Condition = DevExpress.XtraGrid.FormatConditionEnum.GreaterOrEqual;
                            cond3.ApplyToRow = false;
                        }  
                    }
                }
               
                // Related tables turn the view into a master-detail grid. Each relation gets a
                // read-only detail view registered in LevelTree under the relation name, with its
                // caption from the "REL_" text of that name.
                if (b_relations)
                {
                    
                    ViewCollection.Add(MainView);
                    ShowOnlyPredefinedDetails = true;
                    ((GridView)MainView).OptionsView.ShowDetailButtons = true;
                    ((GridView)MainView).OptionsDetail.EnableMasterViewMode = true;
                    ((GridView)MainView).OptionsDetail.AllowExpandEmptyDetails = true;

                    foreach (DataRelation dr in ds.Relations)
                    {
                        DataTable dt_child = dr.ChildTable;
                        string s_type_detail_tablename = dt_child.TableName.ToUpper();
                        // LRAP_BUDGE child tables use the column setup of "LRAP_KONTO" instead of
                        // their own table name.
                        if (s_listtype == "LRAP_BUDGE")
                        {
                            s_type_detail_tablename = "LRAP_KONTO";
                        }

                        cJTGridView detgrdview = new cJTGridView(activeconn, this, s_type_detail_tablename, null, null, b_folderview, s_listmode);
                        detgrdview.UpdatedFromTree = b_updatefromtree;
                        detgrdview.OptionsSelection.MultiSelect = true;
                        detgrdview.ViewCaption = cJTApplicationText.GetUserMessage("REL_" + dr.RelationName);
                        detgrdview.OptionsView.ColumnAutoWidth = false;
                        detgrdview.OptionsView.ShowGroupPanel = true;
                        detgrdview.OptionsView.ShowDetailButtons = false;
                        detgrdview.OptionsDetail.EnableMasterViewMode = false;
                        detgrdview.OptionsView.EnableAppearanceOddRow = true;
                        detgrdview.OptionsSelection.EnableAppearanceFocusedCell = false;
                        detgrdview.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
                        detgrdview.OptionsBehavior.Editable = false;

                        // The same all-upper-case rule as for the master table decides whether the
                        // child columns are fixed.
                        bool b_columnsfixed = false;
                        if (dt_child != null && dt_child.Columns.Count > 0)
                        { 
                            string s_field1 = dt_child.Columns[0].ColumnName;
                            string s_field1_upper = s_field1.ToUpper();
                            int i_comp = string.Compare(s_field1, s_field1_upper, false);
                            if (i_comp == 0)
                            {
                                b_columnsfixed = true;
                            }
                        }                        
                        string s_unitfield = "";
                        string s_eamobjfield = "";
                        bool b_sortitems = true;

                        ArrayList al_columns = GetColumnSetup(s_listmode, s_type_detail_tablename, b_columnsfixed, 
                            ref s_unitfield, ref s_eamobjfield, null, out b_sortitems);
                        AddColumms(detgrdview, al_columns, false, false);
                        
                        // Detail views never show the folder icon column, even when the column
                        // setup contains it.
                        if (detgrdview.Columns["foldericon"] != null)
                        {
                            detgrdview.Columns.Remove(detgrdview.Columns["foldericon"]);
                        }
                                                
                        this.LevelTree.Nodes.Add(dr.RelationName, detgrdview);

                        ViewCollection.Add(detgrdview);
                    }
                }
                // After a full build, the tree flag and search state are reset and the row count
                // is cached for the status text.
                b_updatefromtree = false;
                SortList();                
                s_noofrows = RowsCount.ToString();
                al_searchparams = null;
                s_searchtype = null;
            }
            else
            {
                // With more than one table, the table name from the previous populate is kept.
                if(ds.Tables.Count == 1)
                {
                    s_tablename = ds.Tables[0].TableName;
                }

                s_showedlisttype = s_listtype;

                this.SuspendLayout();
                
                // A "VIEW" mode grid is built only when no view object is present.
                if (MainView == null)
                {
                    cJTGridView dtgrdview = new cJTGridView(activeconn, this, s_listtype, null, null, b_folderview, "VIEW");
                    grided = true;
                    dtgrdview.UpdatedFromTree = b_updatefromtree;
                    dtgrdview.OptionsSelection.MultiSelect = true;
                    dtgrdview.OptionsView.ColumnAutoWidth = false;
                    dtgrdview.OptionsView.ShowGroupPanel = true;
                    dtgrdview.OptionsView.ShowDetailButtons = false;
                    dtgrdview.OptionsDetail.EnableMasterViewMode = false;
                    dtgrdview.OptionsView.EnableAppearanceOddRow = true;
                    dtgrdview.OptionsSelection.EnableAppearanceFocusedCell = false;
                    dtgrdview.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
                    MainView = dtgrdview;                    
                }
                
                ((ColumnView)MainView).OptionsBehavior.Editable = false;
                ((GridView)MainView).FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.CellFocus;
                ((GridView)MainView).OptionsView.ColumnAutoWidth = false;

                // The table is bound before the columns are set up; the loop below then works on
                // the columns the view holds.
                DataSource = ds.Tables[s_tablename];                
                s_datasourcetablename = s_tablename;                

                // (1) Get used columns
                DataTable dt_settings = new DataTable();
                lastshownlisttype = s_listtype; // Used by Resource allocation - latest listtype shown in JTListGrid
                lastshowntablename = s_tablename; // Used by Resource allocation - latest listtype shown in JTListGrid
                // Reads the captions for this list in indeks order. The caption column follows the
                // language suffix, and the width comes back as '0' when vis is 'N', otherwise as
                // bredde text. A duplicate feltnavn makes ToDictionary throw. Keys are matched
                // against the lower-case field name, so feltnavn has to be stored in lower case to
                // match.
                JTDBConn.cActiveConn.ActiveConn.GetDataTable(ref dt_settings, "select feltnavn, overskrift_" + cStartData.LangSuffix + ", case when vis = 'N' then '0' else to_char(bredde) end as bredde from listledetekster where listtype = 'FOLDER' and listnavn = '" + SqlQuote(s_listtype) + "' order by indeks");
                var captions = dt_settings.AsEnumerable().Select(listledetekster => new { feltnavn = listledetekster.Field<string>("feltnavn"), ledetekst = listledetekster.Field<string>("overskrift_" + cStartData.LangSuffix) }).ToDictionary(k => k.feltnavn, v => v.ledetekst);
                var widths = dt_settings.AsEnumerable().Select(listledetekster => new { feltnavn = listledetekster.Field<string>("feltnavn"), bredde = listledetekster.Field<string>("bredde") }).ToDictionary(k => k.feltnavn, v => v.bredde);

                DataTable dt_sortsetup = new DataTable();
                // Only fields with a sorteringsindeks take part in sorting, read in that index
                // order.
                JTDBConn.cActiveConn.ActiveConn.GetDataTable(ref dt_sortsetup, "select feltnavn, sorteringsretning from listledetekster where listtype = 'FOLDER' and listnavn = '" + SqlQuote(s_listtype) + "' and sorteringsindeks is not null order by sorteringsindeks");
                var sorting = dt_sortsetup.AsEnumerable().Select(listledetekster => new { feltnavn = listledetekster.Field<string>("feltnavn"), sorteringsretning = listledetekster.Field<string>("sorteringsretning") }).ToDictionary(k => k.feltnavn, v => v.sorteringsretning);

                // Project equipment (a PRO category on the node or its root node) and object
                // folders decide below which equipment columns are shown.
                bool b_projectequipment = false;
                bool b_objectequipment = false;
                if (selectedTreeNode != null)
                {
                    if (selectedTreeNode.ObjectCategory.StartsWith("PRO") || (selectedTreeNode.RootNode != null && selectedTreeNode.RootNode.ObjectCategory.StartsWith("PRO")))
                    {
                        b_projectequipment = true;
                    }
                    else if (selectedTreeNode.NodeType == "OBJFOLDERS")
                    {
                        b_objectequipment = true;
                    }
                }

                


                // Columns are generated from the table only when the view has none; a view that
                // already has columns keeps them.
                if (((ColumnView)MainView).Columns.Count == 0)
                {
                    // (2) Add columns (if not exists)
                    foreach (DataColumn dc in ds.Tables[s_tablename].Columns)
                    {
                        GridColumn gc = new GridColumn();
                        gc.FieldName = dc.ColumnName;
                        ((ColumnView)MainView).Columns.Add(gc);
                    }
                }

                // A "foldericon" data column is shown through an unbound picture column
                // "dsp_foldericon" in the first slot, filled by
                // cJTListGrid_CustomUnboundColumnData.
                GridColumn gc_foldericon = null;
                bool b_added_foldericon = false;
                if (ds.Tables[s_tablename].Columns.Contains("foldericon")) // Only for complex layouts
                {
                    gc_foldericon = new GridColumn();
                    gc_foldericon.FieldName = "dsp_foldericon";
                    RepositoryItemPictureEdit ripic = new RepositoryItemPictureEdit();
                    gc_foldericon.ColumnEdit = ripic;
                    gc_foldericon.Caption = " ";
                    gc_foldericon.Width = 50;
                    gc_foldericon.UnboundType = DevExpress.Data.UnboundColumnType.Object;
                    b_added_foldericon = true;
                }

                if (b_added_foldericon)
                {
                    ((ColumnView)MainView).Columns.Add(gc_foldericon);
                    ((DevExpress.XtraGrid.Views.Grid.GridView)MainView).CustomUnboundColumnData += new CustomColumnDataEventHandler(cJTListGrid_CustomUnboundColumnData);
                    gc_foldericon.VisibleIndex = 0;
                }

                int i_sortindex = 0;
                // (3) Setup Columns
                foreach (GridColumn gc in ((ColumnView)MainView).Columns)
                {
					if(gc.FieldName.ToLower() == "foldericon") {
						gc.Visible = false;
					} else if (gc.FieldName.ToLower() == "isykategori") {
                        gc.Visible = false;
                    } else if (gc.FieldName.ToLower() == "isykode") {
                        gc.Visible = false;
                    } else if (gc.FieldName.ToLower() == "isynavn") {
                        gc.Visible = false;
                    } else if (gc.FieldName.ToLower() == "searchtype") {
                        gc.Visible = false;
                    } else if (gc.FieldName.ToLower() == "searchdato") {
                        gc.Visible = false;
                    } else if (gc.FieldName.ToLower() == "searchkategori") {
                        gc.Visible = false;
                    } else if (gc.FieldName.ToLower() == "image_id") {
                        // With a folder icon column and list images on, rows become 60 high and
                        // the icon column 100 wide, because the icon cell then shows the row's
                        // thumbnail; image_id itself stays hidden.
                        if (gc_foldericon != null)
                  {
                            if (cStartData.UseImagesInList)
                            {
                              ((DevExpress.XtraGrid.Views.Grid.GridView)MainView).RowHeight = 60;
                              gc_foldericon.Width = 100;
                            }
                         }
                        gc.Visible = false;
                    } else if (gc.FieldName.ToLower().EndsWith("_image")) {
                        if (cStartData.UseImagesInList) {
                            RepositoryItemPictureEdit ripic = new RepositoryItemPictureEdit();
                            ripic.SizeMode = PictureSizeMode.Clip;
                            if (layouted)
                            {
                                LayoutViewField vf = ((LayoutViewColumn)gc).LayoutViewField;
                                vf.TextVisible = false;
                            }
                            gc.ColumnEdit = ripic;
                            ((DevExpress.XtraGrid.Views.Grid.GridView)MainView).RowHeight = 60;
                            gc.Width = 100;
                            gc.Caption = " ";
                        }
                        else {
                            gc.Visible = false;
                        }
                    }
                    
                    // Columns listed in listledetekster get their caption and width, with 50 when
                    // the width is empty. A width of 0 (vis 'N' or bredde 0) hides the column.
                    // Unlisted columns other than dsp_foldericon are hidden. A technical column
                    // hidden above becomes visible again if it is listed with a non-zero width,
                    // because the last branch sets Visible to true.
                    bool b_deleted = false; ;
                    if (captions.ContainsKey(gc.FieldName.ToLower())) // Captions defined - used these
                    {
                        gc.Caption = captions[gc.FieldName.ToLower()];
                        int i_bredde = 0;
                        if (widths[gc.FieldName.ToLower()] != null && widths[gc.FieldName.ToLower()].Length > 0)
                        {
                            i_bredde = Convert.ToInt32(widths[gc.FieldName.ToLower()]);
                        }
                        else
                        { // Not set in LISTELEDETEKSTER for users - use default
                            i_bredde = 50;
                        }
                        gc.Width = i_bredde;
                        if (i_bredde == 0)
                        {
                            gc.Visible = false;
                            b_deleted = true;
                        }
                    }
                    else if (gc.FieldName.ToLower() != "dsp_foldericon")
                    {                        
                        gc.Visible = false;       
                        b_deleted = true;
                    }
                    
                    // A null direction counts as ascending. The sort priority is set after the
                    // loop, in sorteringsindeks order.
                    if (sorting.ContainsKey(gc.FieldName.ToLower())) // Define sorting
                    {
                        gc.SortIndex = i_sortindex;
                        if (sorting[gc.FieldName.ToLower()] != null)
                        {
                            // "DESC" in any case sorts descending; any other text sorts ascending.
                            gc.SortOrder = sorting[gc.FieldName.ToLower()].ToUpper() == "DESC" ? DevExpress.Data.ColumnSortOrder.Descending : DevExpress.Data.ColumnSortOrder.Ascending;
                        }
                        else
                        {
                            gc.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;
                        }
                        i_sortindex++;
                    }

                    if (!b_deleted)
                    {
                        // Equipment captions from ht_equipcaptions override the caption, using
                        // ExtCaption when b_ext is set and only when the chosen text is non-empty.
                        if (ht_equipcaptions.ContainsKey(gc.FieldName.ToLower()))
                        {
                            cJTGridControl.colinfo ci = (cJTGridControl.colinfo)ht_equipcaptions[gc.FieldName.ToLower()];

                            if (b_ext)
                            {
                                if (ci.ExtCaption.Length > 0)
                                {
                                    gc.Caption = ci.ExtCaption;
                                }
                            }
                            else
                            {
                                if (ci.Caption.Length > 0)
                                {
                                    gc.Caption = ci.Caption;
                                }
                            }

                            if (b_objectequipment)
                            {
                                gc.Visible = false;
                            }
                            else
                            {
                                // Visible needs ci.Visible and then either the right object type
                                // or a component. For example a project list shows type "E" and a
                                // non-project list shows type "U", and ci.Visible false hides even
                                // a component.
                                gc.Visible = ci.Visible &&
                                (((b_projectequipment && ci.ObjectType == "E") ||
                                (!b_projectequipment && ci.ObjectType == "U")) ||
                                ci.Component);
                            }

                        }
                        else
                        {
                            gc.Visible = true;
                        }
                    }                    
                }
                // Sort priority is set again in the row order of the sort setup, so it follows
                // sorteringsindeks and not the order of the columns.
                int i_sortpos = 0;
                foreach (DataRow dr_sort in dt_sortsetup.Rows)
                {
                    foreach (GridColumn gc in ((ColumnView)MainView).Columns)
                    {
                        if (gc.FieldName.ToLower() == dr_sort.Field<string>("feltnavn"))
                        {
                            gc.SortIndex = i_sortpos++;
                        }
                    }
                }
                this.ResumeLayout();

            }

            // The local layout id starts from the base field, which UpdateFromNode sets from a
            // USERQUERY node. The field itself is not changed, so each populate looks the layout
            // up again.
            s_lastlayoutid = null;
            int i_layoutxmlid = this.i_layoutxmlid;
            if (i_layoutxmlid == 0)
            {
                cUserQuery uq = new cUserQuery(activeconn);
                string s_layouttype = s_showedlisttype;
                if (s_layoutlisttype != null)
                {
                    s_layouttype = s_layoutlisttype;
                }
                // A saved user query grid setup for the layout type is tried first.
                uq.GetGridViewSetup(s_layouttype, true);
                if (uq.ObjectFound)
                {
                    i_layoutxmlid = Convert.ToInt32(uq.DSObject.Tables["brukersporringer"].Rows[0]["xml_id"]);
                }
                // Then, when automatic layout saving is on, the user's own layout in bruker_xml
                // under "GRIDVIEW_" plus the list code is tried.
                if (i_layoutxmlid == 0 && cStartData.GetJTParameterBool("SaveGridViewLayoutAuto"))
                {
                    string s_layoutcode = s_listtype;
                    if (s_layoutlisttype != null)
                    {
                        s_layoutcode = s_layoutlisttype;
                    }

                    // A USERTABLE list uses a per-node key, "USRQRY_" plus the node code, and
                    // remembers the code so SaveLayout writes back under the same key.
                    if (s_layoutcode.ToUpper() == "USERTABLE" && selectedTreeNode != null)
                    {
                        s_lastlayoutid = selectedTreeNode.NodeCode;
                        s_layoutcode = "USRQRY_" + selectedTreeNode.NodeCode;
                    }

                    i_layoutxmlid = HelpClasses.GetDBInt("select document from bruker_xml where layouttype = 'GRIDVIEW_" + SqlQuote(s_layoutcode) + "' and brukerid = '" + SqlQuote(cStartData.JTUser) + "'");
                }
            }

            // Only GridView layouts are restored; thumbnail views keep their defaults.
            if (i_layoutxmlid != 0 && MainView is GridView)
            {
                MemoryStream ms = new System.IO.MemoryStream();
                cDBDoc.GetTextFromDB(activeconn, ref ms, i_layoutxmlid, "BRUKER_XML");
                if (ms.Length > 0)
                {
                    // The stream is rewound after being filled so that the restore reads the
                    // layout from its start.
                    ms.Position = 0;
                    ((GridView)MainView).RestoreLayoutFromStream(ms);                    
                }

                // grpsum holds groups such as "{Sum;QTY}{Max;PRICE}". The first pass finds "}" at
                // 8 and reads "Sum;QTY". The 20-character text is longer than 10, so "{Max;PRICE}"
                // is left for the next pass. That pass ends at 10, and since 11 is not longer than
                // 12 the text becomes empty and the loop stops.
                object obj_grpsumm = HelpClasses.GetDBText("select grpsum from bruker_xml where document = " + i_layoutxmlid.ToString());
                string s_grpsumm = obj_grpsumm.ToString();
                if (s_grpsumm.Length > 0)
                {
                    bool b_done = false;
                    while (!b_done)
                    {
                        int i_end = s_grpsumm.IndexOf("}");
                        if (i_end > 0)
                        {
                            string s_oneGroupSummary = s_grpsumm.Substring(1, i_end - 1);
                            string s_sumtype = s_oneGroupSummary.Substring(0, s_oneGroupSummary.IndexOf(";"));
                            string s_fieldname = s_oneGroupSummary.Substring(s_oneGroupSummary.IndexOf(";") + 1);

                            GridGroupSummaryItem item = new GridGroupSummaryItem();
                            item.FieldName = s_fieldname;
                            // A summary type other than the five names is left at the item's
                            // default type.
                            if (s_sumtype == "Max")
                            {
                                item.SummaryType = DevExpress.Data.SummaryItemType.Max;
                            }
                            else if (s_sumtype == "Min")
                            {
                                item.SummaryType = DevExpress.Data.SummaryItemType.Min;
                            }
                            else if (s_sumtype == "Average")
                            {
                                item.SummaryType = DevExpress.Data.SummaryItemType.Average;
                            }
                            else if (s_sumtype == "Count")
                            {
                                item.SummaryType = DevExpress.Data.SummaryItemType.Count;
                            }
                            else if (s_sumtype == "Sum")
                            {
                                item.SummaryType = DevExpress.Data.SummaryItemType.Sum;
                            }
                            // Each summary is shown in the footer of its own column; a field name
                            // without a matching column gives a null column.
                            item.ShowInGroupColumnFooter = ((DevExpress.XtraGrid.Views.Grid.GridView)MainView).Columns[s_fieldname];
                            ((GridView)MainView).GroupSummary.Add(item);

                            if (s_grpsumm.Length > i_end + 2)
                            {
                                s_grpsumm = s_grpsumm.Substring(i_end + 1);
                            }
                            else
                            {
                                s_grpsumm = "";
                            }
                        }
                        else
                        {
                            b_done = true;
                        }
                    }
                }
            }

            DateTime dt_t_end = DateTime.Now;
            // Elapsed time goes in front of the text left by UpdateFromNode.
            timemessage = "PopulateList - " + s_listtype + ": " + (dt_t_end - dt_t_start).TotalMilliseconds.ToString() + timemessage;
            ((ColumnView)MainView).MoveFirst();
        }


        /// <summary>
        /// Matches on the column Name, not FieldName, as "col" plus the given name in any case; for
        /// example "status" matches a column named "colSTATUS". Every matching column is grouped
        /// with the given interval and order.
        /// </summary>
        public void GroupByColumn(string s_colname, ColumnGroupInterval groupInterval, DevExpress.Data.ColumnSortOrder sortOrder)
        {
            if (MainView != null)
            {
                foreach (GridColumn gc in ((ColumnView)MainView).Columns)
                {
                    if (gc.Name.ToLower() == "col" + s_colname.ToLower())
                    {
                        gc.GroupInterval = groupInterval;
                        gc.SortOrder = sortOrder;
                        gc.Group();
                    }
                }
            }
        }

        public void GetWorkOrders(string s_LOVType)
        {
            GetWorkOrders(s_LOVType, null);
        }

        /// <summary>
        /// Builds the SQL for a list of values, runs it and shows the result through PopulateList.
        /// Work-order types are shown under "JOBPLAN"; the other types pass an empty list type. An
        /// unknown type, or a missing user name or parameter, leaves the SQL empty and changes
        /// nothing. Database errors are caught and the list is left as it was.
        /// </summary>
        public void GetWorkOrders(string s_LOVType, string s_LOVParam)
        {
            string s_message = "OK";
            try
            {
                string s_sql = "";
                string s_tablename = "";
                string s_FullwayPath = "";
                if (s_LOVType == "WO_SHOWALL")
                {
                    // All work-order lists share the same object filter and systemstatus 'P'; the
                    // variants below add conditions on the responsible person, the due day or the
                    // department.
                    s_sql = cJobPlanRow.JobPlanSelect + " where (objid > 0 or valid_areas or objid in (select objid from utstyr where kategori <> 'U')) and systemstatus = 'P' ";
                    s_tablename = "t100jobbplan";
                    s_FullwayPath = "JOBPLAN";
                }
                else if (s_LOVType == "WO_SHOWMY")
                {
                    if (cStartData.MyName != null)
                    {
                        s_sql = cJobPlanRow.JobPlanSelect + " where (objid > 0 or valid_areas or objid in (select objid from utstyr where kategori <> 'U')) and systemstatus = 'P' and (ansvarlig = '" + SqlQuote(cStartData.MyName) + "' or ansv_utf = '" + SqlQuote(cStartData.MyName) + "')";
                        s_tablename = "t100jobbplan";
                        s_FullwayPath = "JOBPLAN";
                    }
                }
                else if (s_LOVType == "WO_SHOWMYTODAY")
                {
                    if (cStartData.MyName != null)
                    {
                        // to_char with the 'J' format gives the Julian day number, so the due date
                        // matches today by calendar day whatever the time of day.
                        s_sql = cJobPlanRow.JobPlanSelect + " where (objid > 0 or valid_areas or objid in (select objid from utstyr where kategori <> 'U')) and to_char(forfdato,'J') = to_char(sysdate,'J') and systemstatus = 'P' and ansv_utf = '" + SqlQuote(cStartData.MyName) + "'";
                        s_tablename = "t100jobbplan";
                        s_FullwayPath = "JOBPLAN";
                    }
                }
                else if (s_LOVType == "WO_SHOWDEP")
                {
                    if (cStartData.MyName != null)
                    {
                        // The department variant matches jobbkat_k or utf_avd against every avd
                        // the current user has in t146person.
                        s_sql = cJobPlanRow.JobPlanSelect + " where (objid > 0 or valid_areas or objid in (select objid from utstyr where kategori <> 'U')) and systemstatus = 'P' and (jobbkat_k in (select avd from t146person where brukerid = '" + SqlQuote(cStartData.JTUser) + "') or utf_avd in (select avd from t146person where brukerid = '" + SqlQuote(cStartData.JTUser) + "'))";
                        s_tablename = "t100jobbplan";
                        s_FullwayPath = "JOBPLAN";
                    }
                }
                else if (s_LOVType == "RESDELLOV")
                {
                    if (s_LOVParam != null)
                    {
                        // Replace adds three constant search columns to the select list before
                        // every occurrence of the from text.
                        s_sql = cRelTables.Select_t45reserve_del.Replace("from t45reserve_del", ", 'RESDEL' as searchtype, null as searchdato, 'RESDEL' as searchkategori from t45reserve_del");
                        // "ALL" lists every part. A parameter that converts to a non-zero object
                        // id selects parts linked to that object, directly or through its job
                        // history; any other text is taken as a reslager_k.
                        if (s_LOVParam != "ALL")
                        {
                            if (cFunctions.ObjectIdToInt(s_LOVParam) != 0)
                            {
                                string s_objid = cFunctions.ObjectIdToInt(s_LOVParam).ToString();
                                string s_where = "resdel_k in (select resdel_k from t15erstatnings_del where objid = " + s_objid + " or objid in (select objid from t24jobb_historikk where objectid = " + s_objid + "))";
                                s_sql = cFunctions.AddWhereAnd(s_sql, s_where);
                            }
                            else
                            {
                                string s_where = "resdel_k in (select resdel_k from t45reserve_del_pa_lager where reslager_k = '" + SqlQuote(s_LOVParam) + "')";
                                s_sql = cFunctions.AddWhereAnd(s_sql, s_where);
                            }
                        }
                        s_sql += " order by resdel_k";
                        s_tablename = "t45reserve_del";
                    }
                }
                else if (s_LOVType == "BESTLINELOV")
                {
                    s_sql = cRelTables.Select_t10bestillings_linje + " where bestref_k = '" + SqlQuote(s_LOVParam) + "' order by indeks";
                    s_tablename = "t10bestillings_linje";
                }
                else if (s_LOVType == "TOOLLOV")
                {
                    s_sql = cRelTables.Select_t51spesial_verktoy.Replace("from t51spesial_verktoy", ", 'TOOL' as searchtype, null as searchdato, 'TOOL' as searchkategori from t51spesial_verktoy");
                    s_sql += " order by sverk_k";
                    s_tablename = "t51spesial_verktoy";
                }
                else if (s_LOVType == "BESTLOV")
                {
                    s_sql = cRelTables.Select_t09bestilling.Replace("from t09bestilling", ", 'BESTORDER' as searchtype, null as searchdato, 'BESTORDER' as searchkategori from t09bestilling");
                    string s_where = "kategori = 'BESTORDER' and status in ('M', 'D', 'R')";
                    s_sql = cFunctions.AddWhereAnd(s_sql, s_where);
                    s_sql += " order by bestref_k";
                    s_tablename = "t09bestilling";
                }
                if (s_sql.Length > 0)
                {
                    // ReplaceSQLText is applied before the query runs; a non-"OK" result is thrown
                    // and swallowed by the catch blocks below.
                    s_sql = cJTGetDataLists.ReplaceSQLText(cActiveConn.ActiveConn, s_sql, "", "", "", null);
                    DataSet dts = new DataSet();
                    s_message = activeconn.GetDataSet(ref dts, s_tablename, s_sql);
                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }
                    if (dts.Tables.Count > 0)
                    {
                        PopulateList(s_FullwayPath, dts);
                    }
                }
            }
            catch (cDBException)
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only a real change of view type does anything. The layout is saved under the last
        /// populated type and marked saved, so the next PopulateList skips its own save. A new
        /// empty view of the requested kind replaces the old one, and no data is bound until the
        /// next PopulateList.
        /// </summary>
        public void SetViewType(string s_viewtype)
        {
            if (s_activeview != s_viewtype)
            {
                if (lastpop != null && !layoutsaved)
                {
                    SaveLayout(lastpop.S_type);
                    layoutsaved = true;
                }
                MainView.Dispose();
                if (s_viewtype == "Details")
                {
                    MainView = new cJTGridView(activeconn, this, s_listtype, null, null, b_folderview, s_listmode);
                    if (MainView != null)
                    {
                        ((GridView)MainView).GroupPanelText = cJTApplicationText.GetUserMessage("LabelDragColumn");
                    }
                  
                }
                else if (s_viewtype == "Thumbnails")
                {
                    MainView = new cJTLayoutView(activeconn, this, s_listtype, null, null, b_folderview);
                }
                s_activeview = s_viewtype;
            }
        }
        
        /// <summary>
        /// A null node is ignored; otherwise the node is loaded as a non-tree update without
        /// checkboxes.
        /// </summary>
        public void UpdateFromNode(cNodeType SelectedNode)
        {
            if (SelectedNode != null)
            {
                UpdateFromNode(SelectedNode, false, false);
            }
        }

        /// <summary>
        /// Loads the node's child data and shows it. Ordinary nodes clear the layout id so
        /// PopulateList looks it up, while a USERQUERY node takes its layout id from NodeProperty1
        /// (0 if it is not a number) and leaves the tree flag as it was.
        /// </summary>
        public void UpdateFromNode(cNodeType SelectedNode, bool b_fromtree, bool b_usecb)
        {
            DateTime dt_t_start = DateTime.Now;
            if (SelectedNode.NodeType != "USERQUERY")
            {
                b_updatefromtree = b_fromtree;
                i_layoutxmlid = 0;
            }
            else
            {
                if (SelectedNode.NodeProperty1 != null && SelectedNode.NodeProperty1.Length > 0)
                {
                    try
                    {
                        i_layoutxmlid = Convert.ToInt32(SelectedNode.NodeProperty1);
                    }
                    catch
                    {
                        i_layoutxmlid = 0;
                    }
                }
            }
            this.Cursor = Cursors.WaitCursor;
            string s_params= null;

            if (SelectedNode.ObjectCatType == "EDIT")
            {
                s_listmode = "EDIT";
            }

            // The grid's list state goes into getdlists, ChilddataForList may change it while
            // loading, and it is copied back; s_params starts as null on every call.
            getdlists.ListListType = s_listtype;           
            getdlists.ListMode = s_listmode;            
            getdlists.ListTableName = s_tablename;
            getdlists.ListParamUsrQuery = s_params;           
            getdlists.ListListSQL = s_listsql;            
            getdlists.ListObjectid = s_listobjectid;
            getdlists.ListGridType = s_gridtype;
            getdlists.FromGrid = true;
            DataSet dataSet = getdlists.ChilddataForList(SelectedNode);
            s_listtype = getdlists.ListListType;
            s_listmode = getdlists.ListMode;
            s_tablename = getdlists.ListTableName;
            s_params = getdlists.ListParamUsrQuery;
            s_listsql = getdlists.ListListSQL;
            s_listobjectid = getdlists.ListObjectid;
            s_gridtype = getdlists.ListGridType;
            b_ext = false;

            // The assignment makes the node the selected tree node even when the later tests fail.
            // b_ext turns on for a positive numeric NodeCode, except for one specific level and
            // code pair, and a failed conversion leaves it off.
            if ((selectedTreeNode = SelectedNode) != null && selectedTreeNode.NodeType != "USERQUERY" && selectedTreeNode.NodeCode.Length > 0)
            {
                try
                {
                    if (cFunctions.ObjectIdToInt(selectedTreeNode.NodeCode) > 0)
                    {
                        if (selectedTreeNode.NodeLevel == -99 && selectedTreeNode.NodeCode == "50")
                        {
                        }
                        else
                        {
                            b_ext = true;
                        }
                    }
                }
                catch
                {
                }
            }

            // Category "PRO" or "UTEANL" selects "E" before the broader "U" test, so "UTEANL"
            // never gets "U". Other categories leave the value unchanged.
            if (selectedTreeNode != null && (selectedTreeNode.ObjectCategory.StartsWith("PRO") || selectedTreeNode.ObjectCategory.StartsWith("UTEANL")))
            {
                checkisyecolumns = "E";
            }
            else if (selectedTreeNode != null && selectedTreeNode.ObjectCategory.StartsWith("U"))
            {
                checkisyecolumns = "U";
            }

            DateTime dt_t_end = DateTime.Now;
            timemessage = ", Databasespørring: " + (dt_t_end - dt_t_start).TotalMilliseconds.ToString();

            // Some list types are shown through a preset: JH and JA use "VIEW_HISTU", F uses
            // "VIEW_DEFECTS" only when its first table has a foldericon column, JS uses "VIEW_JS",
            // and T is shown as "CONDITIONS".
            string s_populatelisttype = s_listtype;
            if (s_listtype == "JH")
            {
                s_populatelisttype = "VIEW_HISTU";
            }
            else if (s_listtype == "JA")
            {
                s_populatelisttype = "VIEW_HISTU";
            }
            else if (s_listtype == "F")
            {
                if (dataSet != null && dataSet.Tables[0] != null && dataSet.Tables[0].Columns.Contains("foldericon"))
                {
                    s_populatelisttype = "VIEW_DEFECTS";
                }
            }
            else if (s_listtype == "JS")
            {
                s_populatelisttype = "VIEW_JS";
            }
            else if (s_listtype == "T")
            {
                s_populatelisttype = "CONDITIONS";
            }
            PopulateList(s_populatelisttype, dataSet, null, false, s_params, b_usecb);            
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Chooses the save key: the "USERL_" name first, then the argument, then the current list
        /// type, with a remembered USERTABLE id overriding all of them. Nothing is saved unless
        /// automatic layout saving is on and the view's type is exactly cJTGridView.
        /// </summary>
        public void SaveLayout(string in_s_savedlist)
        {
            string s_saveviewlist = in_s_savedlist;
            if (s_layoutlisttype != null)
            {
                s_saveviewlist = s_layoutlisttype;
            }
            if (s_saveviewlist == null)
            {
                s_saveviewlist = s_listtype;
            }

            if (s_lastlayoutid != null)
            {
                s_saveviewlist = "USRQRY_" + s_lastlayoutid;
            }

            if (cStartData.GetJTParameterBool("SaveGridViewLayoutAuto"))
            {
                if (MainView != null && MainView.GetType() == typeof(cJTGridView))
                {
                    ((cJTGridView)MainView).SaveGridViewLayoutAuto(s_saveviewlist);
                }
            }
        }

        /// <summary>
        /// Only in EDIT mode. Selected row handles are turned into data-source indexes, sorted, and
        /// deleted from the highest down so that earlier deletes do not shift the later indexes;
        /// for example indexes 5 and 2 delete 5 first. Rows are only marked deleted until the
        /// DataSet is saved. Any failure rolls back the connection.
        /// </summary>
        public void DeleteRow()
        {
            string s_message = "OK";
            try
            {
                if (s_listmode == "EDIT")
                {
                    int[] selr = this.SelectRowsIndexes;
                    SortedDictionary<int, int> sodi = new SortedDictionary<int, int>();
                    for (int i = 0; i < selr.Length; i++)
                    {
                        int i_r = ((ColumnView)MainView).GetDataSourceRowIndex(selr[i]);                                                
                        sodi.Add(i_r, i_r);
                    }                    
                    ArrayList al_deleterows = new ArrayList();
                    foreach (KeyValuePair<int, int> kp in sodi)
                    {
                        al_deleterows.Add(kp.Key);
                    }
                    for (int i = al_deleterows.Count-1; i > -1; i--)
                    {
                        ((DataTable)DataSource).Rows[(int)al_deleterows[i]].Delete();                        
                    }
                }
            }
            catch (cDBException dbe)
            {
                activeconn.Rollback();
                s_message = dbe.JTMessage;
            }
            catch (Exception e)
            {
                activeconn.Rollback();
                s_message = e.Message;
            }
        }

        /// <summary>
        /// Only decides what to do and does not write. The open editor is closed and the current
        /// row committed first, so a pending cell edit counts as a change. With changes, "Yes"
        /// gives "Save", "Cancel" gives "Cancel" and any other answer gives "Reset". Outside EDIT
        /// mode, or with no changes, the result is "Cancel". The data source must be a DataTable in
        /// a DataSet.
        /// </summary>
        public string SaveChanges()
		{
			string r = "Cancel";
			if(s_listmode == "EDIT") {
                if (MainView != null && DataSource != null)
				{
					MainView.CloseEditor();
					MainView.UpdateCurrentRow();
					if(((DataTable)DataSource).DataSet.HasChanges(DataRowState.Modified) ||
						((DataTable)DataSource).DataSet.HasChanges(DataRowState.Added) ||
						((DataTable)DataSource).DataSet.HasChanges(DataRowState.Deleted)) {
						string s_answer = "Yes";
                        s_answer = cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);
						if(s_answer == "Yes") {
							r = "Save";
						} else if (s_answer == "Cancel") {
							r = "Cancel";
						} else {
							r = "Reset";
						}
					}
				} 
			}
			return r;
		}

		public void Rename()
		{
		}

		/// <summary>
		/// ListIndex is used as the row handle, and -1 means the node is not in the list. Listeners
		/// get "ListNodeDeleted" before the view is refreshed.
		/// </summary>
		private void DeleteSelectedListNode(cNodeType jtnode)
		{
            if (jtnode.ListIndex > -1)
            {
                ((ColumnView)MainView).DeleteRow(jtnode.ListIndex);                
                ListUpdated(new cJTEventArgs("ListNodeDeleted", jtnode));                
                RefreshDataSource();
            }
		}

		/// <summary>
		/// Only node-list and folder grids bound to an ArrayList take the node; a DataTable-bound
		/// grid is only refreshed.
		/// </summary>
		public void AddOneItem(cNodeType newnode)
		{
            if (s_tablename == "cNodeTypes" || b_folderview)
            {
                ((ArrayList)DataSource).Add(newnode);
            }
            RefreshDataSource();
		}

        /// <summary>
        /// Only "QuerySaved" is passed on to listeners; other events are ignored.
        /// </summary>
        public void UpdateParents(string s_event)
        {
            if (s_event == "QuerySaved")
            {
                if (jtlistgridupdated != null)
                {
                    jtlistgridupdated(this, new cJTEventArgs(s_event));
                }              
            }
        }

        private void cJTListGrid_Click(object sender, EventArgs e)
        {
            b_clickedonce = true;
            // If focus never changed and row 0 is focused, the first click reports row 0 as a
            // selection. Otherwise only the status text is sent. For example, with a text such as
            // "#x# / #y#", focus on visible row 4 of 120 rows gives "5 / 120".
            if (!b_foucsedRowHasChanged && ((ColumnView)MainView).FocusedRowHandle == 0)
            {
                FireUpdateFromFocusedRow(0);
            }
            else
            {

                if (s_noofrows == "0" || s_noofrows == "")
                {
                    s_noofrows = RowsCount.ToString();
                }
                string s_statustext = cStartData.ListGridShowText.Replace("#x#", (((ColumnView)MainView).GetVisibleIndex(((ColumnView)MainView).FocusedRowHandle) + 1).ToString()).Replace("#y#", s_noofrows);
                cJTEventArgs myargs = new cJTEventArgs("ListSelectedUpdateStatusBar");
                myargs.EventParameter3 = s_statustext;
                if (jtlistgridupdated != null)
                {
                    jtlistgridupdated(this, myargs);
                }
            }
        }

        private void cJTListGrid_DoubleClick(object sender, EventArgs e)
        {
            DoubleClickEvent();
        }

        /// <summary>
        /// When the grid handles double-clicks itself, a click in an "_image" column opens the
        /// picture, and exactly one selected row opens its object or, in select-list mode, returns
        /// it. When it does not, listeners get "GetFromListGrid" with the node, or null unless
        /// exactly one row is selected.
        /// </summary>
        public override void DoubleClickEvent()
        {
            if (cStartData.HandleListGridDoubleClickEvent)
            {
                this.Cursor = Cursors.WaitCursor;
                try
                {
                    if (((ColumnView)MainView).FocusedColumn.FieldName.ToLower().EndsWith("_image"))
                    {
                        // The image id is converted to an integer for the lookup, so a non-numeric
                        // id throws and is shown as a message. The object id found, or 0, becomes
                        // the area that cShowPicture opens.
                        if (FirstSelectedRowNode != null && FirstSelectedRowNode.NodeRow != null && FirstSelectedRowNode.NodeRow.Table.Columns.Contains("image_id"))
                        {
                            string s_area = "0";
                            string s_image_id = FirstSelectedRowNode.NodeRow["image_id"].ToString();
                            s_area = "";
                            int i_objectid = 0;
                            if (s_image_id != null && s_image_id.Length > 0)
                            {
                                string s_message = JTDBConn.cActiveConn.ActiveConn.GetInteger("select objectid from t110dok_dokument where image_id = " + Convert.ToInt32(s_image_id).ToString(), ref i_objectid);
                                if (s_message != "OK")
                                {
                                    throw new cDBException(s_message);
                                }
                            }
                            s_area = i_objectid.ToString();
                            if (s_area != null && s_area.Length > 0)
                            {
                                if (cStartData.ShowWindowsPictureViewer)
                                {
                                    JTLib.cShowDocument.ShowImage(JTDBConn.cActiveConn.ActiveConn, Convert.ToInt32(s_image_id));
                                }
                                else
                                {
                                    cShowPicture sp = null;
                                    sp = new cShowPicture(JTDBConn.cActiveConn.ActiveConn, s_area);
                                    if (sp != null)
                                    {
                                        if (sp.ShowDialog() == DialogResult.OK)
                                        {
                                        }
                                    }
                                    sp.Dispose();
                                    sp = null;
                                }
                            }
                            // An image double-click ends here and never opens the row's object.
                            return;
                        }
                    }

                    cNodeType jtitem = null;
                    // Double-clicks with zero or several selected rows do nothing.
                    if (SelectedRowsCount == 1)
                    {
                        jtitem = FirstSelectedRowNode;

                        if (!b_selectlist)
                        {
                            ViewJTItem("ShowObject");
                        }
                        else
                        {
                            if (jtlistgridselected != null)
                            {
                                jtlistgridselected(this, new cJTEventArgs(s_listobjectid));
                            }
                            else
                            {
                                ViewJTItem("Get");
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    cUserMessage.ShowMessage(exc.Message);
                }
                finally
                {
                    this.Cursor = Cursors.Default;
                }
            }
            else
            {
                if (jtlistgridupdated != null)
                {
                    cJTEventArgs jtevent = new cJTEventArgs();
                    jtevent.EventType = "GetFromListGrid";
                    cNodeType jtitem = null;
                    if (SelectedRowsCount == 1)
                    {
                        jtitem = FirstSelectedRowNode;
                    }
                    jtevent.EventNode = jtitem;
                    jtlistgridupdated(this, jtevent);
                }
            }
        }

		#region Listener

		/// <summary>
		/// Listens to data sent with cJTEventArgs.
		/// </summary>
		private void ListUpdated(EventArgs e)
		{
            // "NodeUpdated" refreshes that row and is renamed "ListNodeUpdated"; any "MoveIndivid"
            // event becomes "RefreshListFromTree". The same args object is passed on after the
            // change.
            cJTEventArgs myargs = (cJTEventArgs)e;
			if(myargs.EventType == "NodeUpdated") {
                UpdateOneRow(myargs.EventNode);
                myargs.EventType = "ListNodeUpdated";
			} else if (myargs.EventType.IndexOf("MoveIndivid") > -1) {
                myargs.EventType = "RefreshListFromTree";
			}

            if (jtlistgridupdated != null)
            {
                jtlistgridupdated(this, e);
            }
		}

		#endregion Listener
		
		/// <summary>
		/// Copy, paste, cut, delete and F2 are blocked in read-only mode. Delete in an IMG_VAR list
		/// removes the link instead of the item. Return acts as a double-click, and Ctrl+P opens
		/// the preview only for one configured customer ID.
		/// </summary>
		private void cJTListGrid_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.C && e.Control) {
				if(!b_readonly) {
					ViewJTItem("Copy");
				}
			} else if(e.KeyCode == Keys.V && e.Control) {
				if(!b_readonly) {
					ViewJTItem("Paste");
				}
			} else if(e.KeyCode == Keys.X && e.Control) {
				if(!b_readonly) {
					ViewJTItem("Cut");
				}
			} else if(e.KeyCode == Keys.Delete) {
				if(!b_readonly) {
					if (s_listtype == "IMG_VAR")
					{
						ViewJTItem("DeleteLink");
					}
					else
					{
						ViewJTItem("Delete");
					}
				}
			} else if(e.KeyCode == Keys.F2) {
				if(!b_readonly) {
					Rename();
				}
			} else if(e.KeyCode == Keys.Return) {
				DoubleClickEvent();
			} else if (e.KeyCode == Keys.P && e.Control) {
                if (cStartData.CustomerID == "1000")
                    {
                    ShowPrintPreview();
                    }
			}
		}

		/// <summary>
		/// Receives results from the shared cJTEvent. A print setup result runs Print with its
		/// parameter. Paste and new node ask listeners to refresh from the tree. A single deleted
		/// node is removed from the list. Anything else goes to ListUpdated.
		/// </summary>
		private void newevent_jteventfinished(object sender, EventArgs e)
		{
            cJTEventArgs myargs = (cJTEventArgs)e;
            switch(myargs.EventType)
            {
                case "GetPrintSetup":
                    Print(myargs.EventParameter);
                    break;                
                case "AddPastedNode":
                    ListUpdated(new cJTEventArgs("RefreshListFromTree"));
                    break;
                case "AddNewTreeNode":
                    ListUpdated(new cJTEventArgs("RefreshListFromTree"));
                    break;
                case "NodeDeleted":
                    if(!b_deleteseveral)
                    {
                        DeleteSelectedListNode(myargs.EventNode);
                    }
                    break;
                default:
                    ListUpdated(e);
                    break;
            }
		}

        private void cJTListGrid_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
            FireUpdateFromFocusedRow(e.FocusedRowHandle);
        }

        /// <summary>
        /// Marks that focus has moved, then reports the focused row's node. Nothing is reported,
        /// and currentnewnode is not updated, when there is no listener or no node for the handle.
        /// The status text is added only after the user has clicked once.
        /// </summary>
        private void FireUpdateFromFocusedRow(int i_focusedRowHandle)
        {
            b_foucsedRowHasChanged = true;
            cNodeType newnode = GetNode(i_focusedRowHandle);

            if (jtlistgridupdated != null
                && newnode != null)
            {
                currentnewnode = newnode;
                if (s_noofrows == "0" || s_noofrows == "")
                {
                    s_noofrows = RowsCount.ToString();
                }

                string s_statustext = cStartData.ListGridShowText.Replace("#x#", (((ColumnView)MainView).GetVisibleIndex(i_focusedRowHandle) + 1).ToString()).Replace("#y#", s_noofrows);
                cJTEventArgs myargs = new cJTEventArgs("ListSelectionChanged", newnode);
                if (b_clickedonce)
                {
                    myargs.EventParameter3 = s_statustext;
                }
                jtlistgridupdated(this, myargs);
            }
        } 

		/// <summary>
		/// Central command handler. It first makes the parent form save if the grid sits in a
		/// detail form, then raises jtlistgridperformevent, then handles edit-row work, navigation
		/// and group footers itself. Other commands go to the shared cJTEvent along with the
		/// selected nodes. Errors from any step are shown with the form title.
		/// </summary>
		public void ViewJTItem(string s_event_in)
        {
          
            try
            {
                if (b_shownindetform)
                {
                    cForm f = cForm.GetParentForm(this);
                    if (f != null)
                    {
                        // A "Save" answer throws with the "save before new form" text, which the
                        // catch at the end shows; the command is not run.
                        if (f.SaveChanges(false) == "Save")
                        {
                            throw new cDBException(cJTApplicationText.GetUserMessage("SAVEBEFORENEWFORM"));
                        }
                    }
                }

                this.SuspendLayout();
                Cursor = Cursors.WaitCursor;
                
                string s_event = s_event_in;
                bool b_run_after_suspend = false;
                
                // The list returned here is filled in place, and Next, Previous and RCM_ commands
                // later clear and refill it.
                ArrayList al_tempnodes = SelectedRowNodes;
                // The grid (QuadaNix's) gives FDVSQL's nodes; this grid's events take WELDEBEX's.
                for (int i = 0; i < al_tempnodes.Count; i++)
                    al_tempnodes[i] = (cNodeType)(FDVSQL.cNodeType)al_tempnodes[i];
                
                if (jtlistgridperformevent != null)
                {
                    if (al_tempnodes.Count > 0)
                    {
                        // Listeners get the command with the first selected node, or without a
                        // node when nothing is selected.
                        jtlistgridperformevent(this, new cJTEventArgs(s_event, (cNodeType)al_tempnodes[0]));                       
                    }
                    else
                    {
                        jtlistgridperformevent(this, new cJTEventArgs(s_event));
                    }
                }
                
                // Paste is only handled here in EDIT mode; in other modes it falls through and is
                // dispatched.
                if (s_event == "Paste" && s_listmode == "EDIT")
                {
                    PasteRows();
                }
    
                else if(s_event == "InsertRow")
                {
                    PerformKeyEvents("InsertRow");               
                }    
                else if(s_event == "DeleteRow")
                {
                    DeleteRow();                 
                }    
                else if(s_event == "CopyRow")
                {
                    PerformKeyEvents("CopyRow");
                }    
                else if(s_event == "CopyField")
                {
                    PerformKeyEvents("CopyField");
                }    
                
				else if(s_event == "Delete" && s_listmode == "EDIT")
				{
                    DeleteRow();
                }
				else if(s_event == "Next" || s_event == "Previous")
                {
                    // Next and Previous act only with one selected row. If focus moved and an item
                    // window is open, the command becomes "Get" so that window shows the new row.
                    // At the first or last row focus stays, and nothing is dispatched.
                    if (SelectedRowsCount == 1)
                    {                                              
                        int i_selected = ((ColumnView)MainView).FocusedRowHandle;
                        if (s_event == "Next")
                        {
                            ((ColumnView)MainView).MoveNext();
                            al_tempnodes.Clear();                            
                        }
                        else
                        {
                            ((ColumnView)MainView).MovePrev();
                            al_tempnodes.Clear();
                        }
                        al_tempnodes = SelectedRowNodes;                        
						if (i_selected != ((ColumnView)MainView).FocusedRowHandle)
						{
							if (listgridevent != null && cJTEvent.FormWindow != null && !cJTEvent.FormWindow.IsDisposed)
							{
								b_run_after_suspend = true;
								s_event = "Get";
							}
						}
                    }
                }
				else if(s_event == "AddGroupFooter")
                {
                    if (grided)
                    {
                        if (MainView != null)
                        {                            
                            ((GridView)MainView).GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
                        }                                                        
                    }
                }
                // Deleting a user query is the listener's (Lagrede søk has deleted it).
                else if (s_event != "Delete" || al_tempnodes.Count == 0 || ((cNodeType)al_tempnodes[0]).NodeType != "USERQUERY")
                {
					b_run_after_suspend = true;
                }

				if (b_run_after_suspend)
				{
					// In document and image folder lists, each selected node gets the selected
					// tree node's code as its parent before dispatch.
					if (s_listtype == "DOKMAL" || s_listtype == "MD" || s_listtype == "M" || s_listtype == "AVDMD" || s_listtype == "AVDM")
					{
						if (selectedTreeNode != null && al_tempnodes.Count > 0)
						{
							for (int i = 0; i < al_tempnodes.Count; i++)
							{
								cNodeType ct = (cNodeType)(al_tempnodes[i]);
								ct.ParentNodeCode = selectedTreeNode.NodeCode;
							}
						}
					}

					// A delete of more than one node sets b_deleteseveral, so the "NodeDeleted"
					// callbacks do not remove rows one at a time.
					if (s_event == "Delete" && al_tempnodes.Count > 1)
					{
						b_deleteseveral = true;
					}

					if (listgridevent == null)
					{
						listgridevent = new cJTEvent();
                        cJTRibbonFormWindow parentform = cObjectWindow.GetParentWindow(this);
						// Outside a detail form the item is shown in the same form. Under a modal
						// parent it is shown as a dialog in a new form.
						if (!b_shownindetform)
						{
							listgridevent.UseSameForm = true;
						}
						if (parentform != null && parentform.Modal)
						{
							listgridevent.FromDialog = true;                            
							listgridevent.UseSameForm = false;
						}
						listgridevent.jteventfinished += new EventHandler(newevent_jteventfinished);
					}

                    // Print commands go to cJTEvent without nodes; its "GetPrintSetup" callback
                    // then runs Print.
                    if (s_event.IndexOf("Print") > -1)
                    {
                        listgridevent.PerformEvent(s_event);
                    }
                    else if (s_event.IndexOf("ExportExcel") > -1)
                    {
                        PrintGridToExcel();
                    }
					else if (s_event.IndexOf("ShowListInWindow") > -1)
					{
						XtraForm frm = new XtraForm();
                        // The window is 60 pixels smaller than the working area in each direction
                        // and centered, leaving 30 pixels on every side.
                        frm.Size = new Size(Screen.PrimaryScreen.WorkingArea.Width - 60, Screen.PrimaryScreen.WorkingArea.Height - 60);
						frm.StartPosition = FormStartPosition.CenterScreen;
						Control parentcontrol = this.Parent;
						frm.Text = parentcontrol.Text;
						frm.Icon = null;

						// The grid is removed first so that al_keep holds only its siblings. After
						// the dialog closes, the grid and then its siblings are put back in the
						// same order they were moved into the form.
						parentcontrol.Controls.Remove(this);
						ArrayList al_keep = new ArrayList();
						foreach (Control ctrl in parentcontrol.Controls)
						{
							al_keep.Add(ctrl);
						}
						parentcontrol.Controls.Clear();
						frm.Controls.Add(this);
						for (int i = 0; i < al_keep.Count; i++)
						{
							frm.Controls.Add((Control)al_keep[i]);
						}
						frm.ShowDialog();
						frm.Controls.Clear();
						parentcontrol.Controls.Add(this);                        
                        for (int i = 0; i < al_keep.Count; i++)
						{
							parentcontrol.Controls.Add((Control)al_keep[i]);
						}                        
					}
					else if (s_event.IndexOf("RCM_") > -1)
					{
						// Clearing sets CHECKBOX to "N" on each ticked node's row, using its
						// ListIndex as the row handle, and then empties chosen_nodes.
						if (s_event == "RCM_ClearSelection")
						{
							if (chosen_nodes != null)
							{
								foreach (object obj in chosen_nodes.Keys)
								{
									object o = obj;
									int i_row = ((cNodeType)(chosen_nodes[o])).ListIndex;
									((ColumnView)MainView).SetRowCellValue(i_row, "CHECKBOX", "N");
								}
								chosen_nodes.Clear();
							}
						}
						else
						{
							// The first selected row's NodeCode is passed as the parent category.
							// Ticked nodes, when there are any, replace the selection sent to
							// RCMPerformEvent.
							ArrayList al_nodes = SelectedRowNodes;
							string s_parentcategory = null;
							if (al_nodes != null && al_nodes.Count > 0)
							{
								s_parentcategory = ((cNodeType)(al_nodes[0])).NodeCode;
							}
							if (chosen_nodes != null && chosen_nodes.Count > 0)
							{
								al_tempnodes.Clear();
								foreach (object obj in chosen_nodes.Keys)
								{
									object o = obj;
									al_tempnodes.Add(chosen_nodes[o]);
								}
							}                            
							cAnalysisForm.RCMPerformEvent(activeconn, s_event, al_tempnodes, s_parentcategory);
						}
					}
					else if (s_event == "RemoveNavigateHandler")
					{
                        if (listgridevent != null && cJTEvent.FormWindow != null && !cJTEvent.FormWindow.IsDisposed)
                        {
                            if (b_navigateadded)
                            {
                                ((cObjectWindow)cJTEvent.FormWindow).jtnavigate -= new EventHandler(cJTListGrid_jtnavigate);
                                b_navigateadded = false;
                            }
                        }
					}
					else
					{
						// A bare "DeleteLink" becomes "DeleteLink_" plus the grid type, for
						// example "DeleteLink_X" for grid type "X"; a longer "DeleteLink..."
						// command is kept. The length test makes the ten-character Substring
						// possible.
						if (s_event.Length > 9 && s_event.Substring(0, 10) == "DeleteLink")
						{
							if (s_event == "DeleteLink")
							{
								s_event = s_event + "_" + s_gridtype;
							}
							if (selectedTreeNode != null)
							{
								for (int i = 0; i < al_tempnodes.Count; i++)
								{
									cNodeType ct = (cNodeType)(al_tempnodes[i]);
									ct.ParentNodeCode = selectedTreeNode.NodeCode;
								}
							}
						}
						// Every dispatched node is tagged as coming from the list grid and gets
						// the status text of the focused row, the same text for all nodes.
						for (int i = 0; i < al_tempnodes.Count; i++)
						{
							if (al_tempnodes[i] != null)
							{
								((cNodeType)(al_tempnodes[i])).NodeProperty1 = "FromListGrid";
								string s_statustext = cStartData.ListGridShowText.Replace("#x#", (((ColumnView)MainView).GetVisibleIndex(((ColumnView)MainView).FocusedRowHandle) + 1).ToString()).Replace("#y#", s_noofrows);
								((cNodeType)(al_tempnodes[i])).NodeProperty3 = s_statustext;
							}
						}
						// Navigation reuses the item window; any other command opens a new one.
						if (s_event_in == "Next" || s_event_in == "Previous")
						{
							listgridevent.UseSameForm = true;
						}
						else
						{
							listgridevent.UseSameForm = false;
						}
						listgridevent.PerformEvent(s_event, al_tempnodes);
                        // After a delete, listeners are asked to refresh, and the multi-delete
                        // flag is cleared.
                        if (s_event == "Delete")
                        {
                            if (jtlistgridupdated != null)
                            {
                                jtlistgridupdated(this, new cJTEventArgs("Refresh"));
                            }                            
                            b_deleteseveral = false;
                        }
						// The navigate handler is attached once per item window, and
						// b_navigateadded guards against adding it twice. A window that is no
						// longer shown (closed, or a dialog done) would never send its "Exit".
						if (cJTEvent.FormWindow != null && cJTEvent.FormWindow.Visible && !b_navigateadded)
						{
							((cObjectWindow)cJTEvent.FormWindow).jtnavigate += new EventHandler(cJTListGrid_jtnavigate);
							b_navigateadded = true;
						}
					}
				}
				this.Cursor = Cursors.Default;
				this.ResumeLayout();
			}
			catch (cDBException dbe)
			{
                cUserMessage.ShowMessage(dbe.JTMessage, cStartData.JTFormTitle);
			}
			catch (Exception e)
			{
                cUserMessage.ShowMessage(e.Message, cStartData.JTFormTitle);
			}
		}

		/// <summary>
		/// Commands from the item window. "Exit" clears the flag so the next dispatch attaches the
		/// handler again, and Next, Previous and handler removal run back through ViewJTItem.
		/// </summary>
		private void cJTListGrid_jtnavigate(object sender, EventArgs e)
		{
            cJTEventArgs myargs = (cJTEventArgs)e;
            switch(myargs.EventType)
            {
                case "Exit":
                    b_navigateadded = false;
                    break;
                case "Next":
                    ViewJTItem("Next");
                    break;
                case "Previous":
                    ViewJTItem("Previous");
                    break;
                case "RemoveNavigateHandler":
                    ViewJTItem("RemoveNavigateHandler");                    
                    break;

            }
            
		}

        /// <summary>
        /// Fills the unbound "dsp_foldericon" cell from the row. With list images on and a
        /// non-empty image_id it returns the thumbnail bytes. Otherwise a foldericon name starting
        /// with "I_" gives the icon named by the rest, so "I_FOLDER" asks for "FOLDER". Any other
        /// name gives the image scaled to 16 by 16, or null when no image is found.
        /// </summary>
        private void cJTListGrid_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            DataRow dr = ((System.Data.DataRowView)e.Row).Row;
            if (e.IsGetData)
            {
                if (cStartData.UseImagesInList && dr.Table.Columns.Contains("image_id") && dr["image_id"].ToString().Length > 0)
                {
                    string s_title = "";
                    e.Value = cImages.GetThumbnailToByte(JTDBConn.cActiveConn.ActiveConn, dr["image_id"].ToString(), out s_title);
                }
                else
                {
                    string s_node_image_name = dr["foldericon"].ToString();
                    if (s_node_image_name.StartsWith("I_"))
                    {                        
                        e.Value = cLanviZo.GetJTIcon(s_node_image_name.Substring(2));
                    }
                    else
                    {
                        System.Drawing.Image img = LanviZo.cLanviZo.GetJTImage(s_node_image_name);
                        e.Value = img == null ? null : new System.Drawing.Bitmap(img, new Size(16, 16));
                    }                    
                }
            }
        }

		/// <summary>
		/// Tracks the first selected row's node as the ticked one. Ticking adds it by NodeCode (an
		/// existing key is kept) and unticking removes it, so nodes sharing a NodeCode share one
		/// entry.
		/// </summary>
		private void reCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (chosen_nodes == null)
			{
				chosen_nodes = new Hashtable();
			}
            cNodeType ct = FirstSelectedRowNode;
			if (ct != null)
			{
				DevExpress.XtraEditors.CheckEdit ch = (DevExpress.XtraEditors.CheckEdit)(sender);                
				if (ch.Checked)
				{
                    if (!chosen_nodes.ContainsKey(ct.NodeCode))
					{                        
						chosen_nodes.Add(ct.NodeCode, ct);
					}					
				}
				else
				{
					if (chosen_nodes.ContainsKey(ct.NodeCode))
					{
						chosen_nodes.Remove(ct.NodeCode);
					}
				}
			}
		}

        /// <summary>
        /// "Excel" exports the grid when it has rows. Otherwise the nodes are collected, and
        /// "Selected", "All" and "SelectedWorkOrder" let the report wizard choose the report type,
        /// output and orientation. Any other event marks each node with the event and makes a
        /// detail report. Errors are shown as messages.
        /// </summary>
        public void Print(string s_event) 
        {
            try
            {               
                if (s_event == "Excel")
                {
                    if (RowsCount > 0)
                    {
                        PrintGridToExcel();
                    }
                }
                else
                {
                    ArrayList al_printnodes = GetItemsForPrintNew(s_event);
                
                    if (al_printnodes.Count > 0)
                    {
                        string s_type = ((cNodeType)(al_printnodes[0])).ObjectCategory;
                        string s_itemtype = ((cNodeType)(al_printnodes[0])).ObjectCatType;

                        string s_begin = ((cNodeType)(al_printnodes[0])).NodeCode;     
						string reportType = "";
						string outputFormat = "";
                        Hashtable ht_options = new Hashtable();
                        bool b_orientation = false;                        

                        if (s_event == "Selected" || s_event == "All" || s_event == "SelectedWorkOrder")
                        {
                            using (cJTReportWizard rw = new cJTReportWizard(activeconn, ((ColumnView)MainView).Columns, s_event, s_begin))
                            {

                                if (s_event == "Detail")
                                {
                                }
                                else
                                {
                                    rw.ShowDialog();
                                }
                                if (rw.DialogResult == DialogResult.OK)
                                {
                                    reportType = rw.ReportType;
                                    outputFormat = rw.ReportOutput;
                                    if (rw.RepOrientation == "Landscape")
                                    {
                                        b_orientation = true;
                                    }
                                    // Work-order options go to the detail report. Related jobs are
                                    // inserted after the first node in their own order: inserting
                                    // [a, b] from the end puts b at 1 and then a at 1, giving
                                    // first, a, b, then the rest.
                                    if (s_event == "SelectedWorkOrder")
                                    {
                                        ht_options.Add("RepShowHours", rw.RepShowHours);
                                        ht_options.Add("RepPrintConditionReadings", rw.RepPrintConditionReadings);
                                        ht_options.Add("RepPrintRelatedDocuments", rw.RepPrintRelDocs);
                                        if (rw.RepPrintRelated)
                                        {
                                            if (rw.RepRelJobs.Count > 0)
                                            {
                                                for (int i = rw.RepRelJobs.Count-1; i > -1; i--)
                                                {
                                                    al_printnodes.Insert(1, rw.RepRelJobs[i]);
                                                }                                                
                                            }                                            
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            for (int i = 0; i < al_printnodes.Count; i++)
                            {
                                ((cNodeType)(al_printnodes[i])).NodeEvent = s_event;
                            }
                            reportType = "Detail";
                        }

                        // A detail report is built from the nodes with the chosen format,
                        // orientation and options, and the folder icon column is shown again
                        // afterwards.
                        if (reportType == "Detail")
                        {
                           
                            cJTDetailReportForm dtrp = new cJTDetailReportForm(cActiveConn.ActiveConn, al_printnodes, outputFormat, b_orientation, ht_options);
							if (((ColumnView)MainView).Columns["foldericon"] != null)
							{
								((ColumnView)MainView).Columns["foldericon"].Visible = true;
							}
                        }
                        else if (reportType == "List")
                        {
                            ((GridView)MainView).OptionsPrint.UsePrintStyles = true;
                            ((GridView)MainView).OptionsPrint.AutoWidth = false;
                            
                            // Only the "Selected" event limits the printout to selected rows; the
                            // setting stays on the view after printing.
                            if (s_event == "Selected")
                            {
                                ((GridView)MainView).OptionsPrint.PrintSelectedRowsOnly = true;
                            }
                            else
                            {
                                ((GridView)MainView).OptionsPrint.PrintSelectedRowsOnly = false;
                            }
                            if (outputFormat == "Preview")
                            {
                                // Landscape preview goes through a printable link on this control,
                                // because ShowPrintPreview is used only for the default
                                // orientation.
                                if (b_orientation)
                                {
                                    PrintingSystem ps = new PrintingSystem();
                                    PrintableComponentLink pc1 = new PrintableComponentLink(ps);
                                    pc1.Component = this;
                                    pc1.Landscape = true;
                                    pc1.ShowPreview();                                    
                                }
                                else
                                {      
                                    ShowPrintPreview();                                    
                                }
                            }
                            else if (outputFormat == "Print")
                            {
                            }
                            else if (outputFormat.StartsWith("Email"))
                            {
                                string s_controlname = outputFormat.Substring(5);
                                cUserMessage.ShowMessage("Not implemented - email to" + s_controlname); 
                            }
                            else if (outputFormat.StartsWith("File"))
                            {
                                 // The file name follows a "File" prefix, and its extension in any
                                 // case picks the export format; an unknown extension shows a
                                 // message and writes nothing.
                                 string s_filename = outputFormat.Substring(4);
                                 string s_extension = System.IO.Path.GetExtension(s_filename).ToLower();

                                 if (s_extension == ".pdf")
                                 {
                                     PrintGridToFile(s_filename, "PDF");
                                 }
                                 else if (s_extension == ".html" || s_extension == ".htm")
                                 {
                                     PrintGridToFile(s_filename, "HTML");
                                 }
                                 else if (s_extension == ".rtf")
                                 {
                                     PrintGridToFile(s_filename, "RTF");
                                 }
                                 else if (s_extension == ".xls")
                                 {
                                     PrintGridToFile(s_filename, "XLS");
                                 }
                                 else if (s_extension == ".xlsx")
                                 {
                                     PrintGridToFile(s_filename, "XLSX");
                                 }
                                else
                                 {
                                     cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("UNVALIDExportFormat"));
                                 }

                            }
                            // After any list output, every hidden column of the view is made
                            // visible.
                            for (int i = ((ColumnView)MainView).Columns.Count - 1; i > - 1; i--)
                            {
                                if (!((ColumnView)MainView).Columns[i].Visible)
                                {
                                    ((ColumnView)MainView).Columns[i].Visible = true;
                                }
                            }
                        }
                        else if (reportType == "File")
                        {
                            // "File" reports export to Excel, limited to selected rows for
                            // "Selected".
                            if (s_event == "Selected")
                            {
                                ((GridView)MainView).OptionsPrint.PrintSelectedRowsOnly = true;
                            }
                            else
                            {
                                ((GridView)MainView).OptionsPrint.PrintSelectedRowsOnly = false;
                            }
                            PrintGridToExcel();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }        
        }

        /// <summary>
        /// Saves the layout once on an explicit dispose, then unhooks the focus handler and the
        /// cJTEvent and item-window handlers. FormWindow is read through the type, so this removes
        /// this grid's navigate handler from whichever item window is current.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
           // The layout is saved on dispose (not by the finalizer's thread, beside the window's
           // use of the connection) only if it was not saved already and the connection reports OK.
           if (disposing && MainView != null && !layoutsaved)
           {
               if (cActiveConn.ActiveConn.DBStatus() == "OK")
               {
                    SaveLayout(null);
                    layoutsaved = true;
               }

                ((ColumnView)MainView).FocusedRowChanged -= new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(cJTListGrid_FocusedRowChanged);
            }
           if (listgridevent != null)
           {
               listgridevent.jteventfinished -= new EventHandler(newevent_jteventfinished);
               if (cJTEvent.FormWindow != null)
               {
                   ((cObjectWindow)cJTEvent.FormWindow).jtnavigate -= new EventHandler(cJTListGrid_jtnavigate);
               }
           }
           
            base.Dispose(disposing);
        }      
    }
}
