/*
 * Shows database objects as a DevExpress tree whose children are fetched only when a node is
 * opened. BeforeExpand calls Expand, which picks a data source from the parent's NodeType, wraps
 * each returned row in a cNodeType and appends it through AddNodeToJTTreeList; that method sets
 * cell values, icons and check state, and sets HasChildren so the expand button appears. Columns
 * come from listledetekster rows through GetColumnSetup, called by PopuLateList or the first
 * AddStartNodeToJTTreeList, which also set the s_treelisttype and s_tablename that
 * AddNodeToJTTreeList reads. Focus changes and finished events raise jttreeupdated, and the last
 * event type is kept for RefreshTree. A tree named "TEKOKOBJ" loads one flat table up front and
 * uses it for child lookup by parent_objid and for Search and FindNext.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using JTLib;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Repository;
using JTDBConn;
using WELDEBEX;
using JTUserMessage;
using DevExpress.Utils;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Tree-list that loads child nodes from the database when a node is expanded. Each node's Tag
    /// holds its WELDEBEX.cNodeType, and most members cast Tag to that type, so every node must be
    /// added through AddNodeToJTTreeList.
    /// </summary>
    public class cJTTreeList : TreeList, IJTHasPopUp
    {
        /// <summary>
        /// Pairs a column built by GetColumnSetup with a type tag: "Column", or "Column_" followed
        /// by the row's calculate value. Col is stored as Object, so callers cast it back to
        /// TreeListColumn before adding it.
        /// </summary>
        protected struct NewColums
        {
            public string ColType;
            public Object Col;
        }
        /// <summary>
        /// When true, Expand, ExpandAll, AddNodeToJTTreeList, PopuLateList, RefreshTree and the
        /// JTImageList setter do nothing, and SelectedNode builds its result from dt_boundeddata
        /// instead of the node Tag.
        /// </summary>
        private bool b_bounded = false;
        private string slov;

        /// <summary>
        /// Raised by TreeUpdated with a WELDEBEX.cJTEventArgs whose EventNode falls back to the
        /// selected node.
        /// </summary>
        public event EventHandler jttreeupdated;

        private cJTPopupMenu mnu_popup_tree;
        /// <summary>
        /// Last event type passed through TreeUpdated, or the last "ShowList..." event sent from
        /// ViewJTItem; RefreshTree reuses it so listeners get the same kind of event again.
        /// </summary>
        private string s_prev_event;
        /// <summary>
        /// List name used for the column setup; AddNodeToJTTreeList also uses it to choose which
        /// values a text-based node gets.
        /// </summary>
        private string s_treelisttype;
        /// <summary>
        /// Supplies StateImageIndex values for nodes with a NodeIconName, so it has to be set
        /// before such nodes are added.
        /// </summary>
        private cJTImageList jtimagelist;
        /// <summary>
        /// Created only for the "TEKOKOBJ" tree; it holds two images, and index 1 is given to nodes
        /// whose NodeProperty1 is "1".
        /// </summary>
        private cJTImageList jtstateimagelist;
        /// <summary>
        /// Check state passed to PopuLateList; children loaded under a MASTERBYGG node start with
        /// it.
        /// </summary>
        private bool b_checkonexpand = false;
        private bool b_expandlistdata;
        /// <summary>
        /// Expand loads children only for nodes whose NodeLevel is below this value.
        /// </summary>
        private int i_maxlevel = 10;

        /// <summary>
        /// Reset by every GetColumnSetup call and set when the config row with indeks 0 is a
        /// CHECKEDIT_NODB column; while set, check state is written to cell 0 instead of the node's
        /// Checked flag.
        /// </summary>
        private bool b_usecheckedit = false;
        /// <summary>
        /// When true, the context menu is cancelled before it opens.
        /// </summary>
        private bool b_islistofvales;
        /// <summary>
        /// Set from PopuLateList's b_search; while true, root nodes show NodeFullName instead of
        /// their ToString text.
        /// </summary>
        private bool b_fromsearch = false;
        private int i_columns;
        /// <summary>
        /// tabellnavn of the config row with indeks 0; rows from this table are shown through
        /// GetListObject, rows from other tables as plain text.
        /// </summary>
        private string s_tablename;
        private string s_treelistname;
        /// <summary>
        /// Formats DSP and TEKST_FORMATTED cells in GetListObject; it is created together with the
        /// column setup.
        /// </summary>
        private cJTGridSupport grid_support;
        private cJTGetDataLists getdlists;
        /// <summary>
        /// Flat table of every row for the "TEKOKOBJ" tree, loaded in the constructor and reloaded
        /// when a root is refreshed; Expand and Search both select from it.
        /// </summary>
        private DataTable dt_boundeddata;

        /// <summary>
        /// Matches of the last Search, sorted by navn; i_currentsearchrow points at the one
        /// currently shown and is where FindNext continues.
        /// </summary>
        private DataRow[] searchresults;
        private int i_currentsearchrow;

        #region ***** Constructors *****

        /// <summary>
        /// Builds a tree with no name that is not a list of values, so none of the name-based rules
        /// ("TEKOKOBJ", "OBJECTTEMPLATES", "MASTERBYGG") apply.
        /// </summary>
        public cJTTreeList()
            : this(null)
        {
        }

        public cJTTreeList(string s_name)
            : this(s_name, false)
        {
        }

        /// <summary>
        /// Wires the context menu and the BeforeExpand, AfterFocusNode, NodeChanged and
        /// CellValueChanging handlers that drive lazy loading, event forwarding and check rules.
        /// </summary>
        public cJTTreeList(string s_name, bool b_islov)
            : base()
        {
            this.Width = 400;
            s_treelistname = s_name;
            getdlists = new cJTGetDataLists();
            this.b_islistofvales = b_islov;
            this.b_expandlistdata = false;
            this.AllowDrop = true;
            this.mnu_popup_tree = new cJTPopupMenu("treeview", this);
            this.ContextMenuStrip = this.mnu_popup_tree;
            mnu_popup_tree.Opening += new System.ComponentModel.CancelEventHandler(this.mnu_popup_tree_Opening);
            base.BeforeExpand += new BeforeExpandEventHandler(this.cJTTreeList_BeforeExpand);
            base.AfterFocusNode += new NodeEventHandler(this.cJTTreeList_AfterFocusNode);
            this.OptionsView.ShowIndicator = false;
            this.OptionsView.AutoWidth = false;
            // Drops are allowed, but the node's parent is not changed automatically when it is
            // dragged.
            this.OptionsBehavior.AutoChangeParent = false;
            this.TreeLevelWidth = 12;
            base.NodeChanged += new NodeChangedEventHandler(cJTTreeList_NodeChanged);
            base.CellValueChanging += new CellValueChangedEventHandler(cJTTreeList_CellValueChanging);
            slov = "";

            // The flat table is filled once here, so the "TEKOKOBJ" tree can search and expand
            // from memory; only RefreshTree on a root node reloads it.
            if (s_treelistname == "TEKOKOBJ")
            {
                this.jtstateimagelist = new cJTImageList();
                jtstateimagelist.AddImageOrDefault("isye0");
                jtstateimagelist.AddImageOrDefault("isye123");
                base.SelectImageList = this.jtstateimagelist.JTImageList;
                dt_boundeddata = new DataTable("tekokanlegg");
                cJTTekOkData td = new cJTTekOkData();
                td.GetAllTEkOkData(ref this.dt_boundeddata);
            }
        }
        #endregion ***** Constructors *****
        
        #region ***** Events *****
        /// <summary>
        /// For the "TEKOKOBJ" tree, an empty display value in the column with absolute index 1 is
        /// replaced by the result of NoofActiveWorkOrders, called with the node's Id as text; each
        /// display of such an empty cell makes that call again.
        /// </summary>
        private void cJTTreeList_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {
            if (s_treelistname == "TEKOKOBJ")
            {
                if (e.Column.AbsoluteIndex == 1)
                {
                    if (e.Value.ToString().Length == 0)
                    {
                        e.Value = cCommonSQL.NoofActiveWorkOrders(cActiveConn.ActiveConn, e.Node.Id.ToString());
                    }
                }
            }
        }
        
        /// <summary>
        /// Writes the edited value straight into the node with SetValue, and checks the node when
        /// the value is non-empty, so typing "5" into an unchecked row checks that row. A change of
        /// check state then passes through the rules in cJTTreeList_NodeChanged.
        /// </summary>
        private void cJTTreeList_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            object s_mer;
            s_mer = e.Value;
            if (e.Value != null && e.Value.ToString().Length > 0)
            {
                if (e.Node.Checked == false)
                {
                    e.Node.Checked = true;
                }
            }
            e.Node.SetValue(e.Column.AbsoluteIndex, s_mer);

        }

        /// <summary>
        /// Loads children just before a node opens; Expand fetches only when the node has no
        /// children yet, so opening it again adds no duplicates.
        /// </summary>
        private void cJTTreeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (!b_bounded)
            {
                Expand(e.Node);
            }
        }
        /// <summary>
        /// The value is also passed on to getdlists, so the ChilddataForTree calls made by Expand
        /// see it.
        /// </summary>
        public bool ExpandListData
        {
            get
            {
                return b_expandlistdata;
            }
            set
            {
                b_expandlistdata = value;
                this.getdlists.ExpandListData = value;
            }
        }
        public string LOVTree
        {
            get
            {
                return slov;
            }
            set
            {
                slov = value;
            }
        }
        /// <summary>
        /// A node whose NodeLevel is equal to or above this value gets no children and Expand
        /// returns false for it; with the default of 10, a node at level 10 stays empty.
        /// </summary>
        public int MaxLevel
        {
            get
            {
                return i_maxlevel;
            }
            set
            {
                i_maxlevel = value;
            }
        }
        /// <summary>
        /// Returns the Tag of the first selected node, or null when nothing is selected. In bound
        /// mode the node Id is used as a row index into dt_boundeddata, and a new cNodeType is
        /// built from that row.
        /// </summary>
        public WELDEBEX.cNodeType SelectedNode
        {
            get
            {
                if (this.Selection.Count > 0)
                {
                    WELDEBEX.cNodeType nodetype = (WELDEBEX.cNodeType)this.Selection[0].Tag;
                    if (b_bounded)
                    {
                        DataRow boundeddata = dt_boundeddata.Rows[this.Selection[0].Id];
                        nodetype = new cNodeType(cActiveConn.ActiveConn, boundeddata, boundeddata.Table.TableName);
                    }
                    return nodetype;
                }
                else
                {
                    return null;
                }
            }
        }
        /// <summary>
        /// The setter is ignored in bound mode; otherwise it becomes the tree's StateImageList and
        /// its tree icons are loaded.
        /// </summary>
        public cJTImageList JTImageList
        {
            get { return this.jtimagelist; }
            set
            {
                if (!b_bounded)
                {
                    this.jtimagelist = value;
                    base.StateImageList = jtimagelist.JTImageList;
                    this.jtimagelist.LoadTreeIcons();
                }
            }
        }
        #endregion ***** Events *****

        #region ***** JT Methods *****

        /// <summary>
        /// Doubles single quotes so the value can sit inside a '...' SQL or DataTable filter
        /// literal, so O'Neil becomes O''Neil; null becomes an empty string.
        /// </summary>
        private static string EscapeSQLText(string s_value)
        {
            if (s_value == null)
            {
                return "";
            }
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the value as a long in canonical digits, or the SQL literal null when it does
        /// not parse, so "0042" gives "42" and "12a" gives "null".
        /// </summary>
        private static string SQLNumber(string s_value)
        {
            long l_value;
            if (long.TryParse(s_value, out l_value))
            {
                return l_value.ToString();
            }
            return "null";
        }

        /// <summary>
        /// Inserts s_obj, then every descendant's NodeCode depth first, into temp_extobjects. Returns "OK",
        /// or the message of a failure at this level. Only nodes that are already loaded are
        /// visited, so unexpanded subtrees add nothing.
        /// </summary>
        public static string SaveChildsToTempTable(DevExpress.XtraTreeList.Nodes.TreeListNode activenode, string s_obj)
        {
            string s_save = "OK";
            try
            {
                // A NodeCode that is not a whole number is inserted as null through SQLNumber.
                cActiveConn.ActiveConn.NewInsertCommand("Insert into temp_extobjects (objid) values (" + SQLNumber(s_obj) + ")");
                int i = 0;
                s_save = cActiveConn.ActiveConn.ExecuteInsertSQL(ref i);
                if (s_save != "OK")
                {
                    // A failed insert is raised as an exception so the catch below turns it into
                    // the returned message.
                    throw new cDBException(s_save);
                }
                if (activenode.Nodes.Count > 0)
                {
                    foreach (TreeListNode nd in activenode.Nodes)
                    {
                        // Each child's Tag must be a WELDEBEX.cNodeType, because its NodeCode is
                        // the id passed down to the next level.
                        string s_newobjectid = ((WELDEBEX.cNodeType)nd.Tag).NodeCode;
                        SaveChildsToTempTable(nd, s_newobjectid);
                    }
                }
            }
            catch (Exception exc)
            {
                s_save = exc.Message;
            }
            return s_save;
        }

        /// <summary>
        /// Refills temp_extobjects with the selected node and every descendant already loaded below
        /// it. Errors are caught here and not passed on to the caller.
        /// </summary>
        private void SaveChildIds()
        {
            string s_feil = "OK";
            try
            {
                WELDEBEX.cNodeType nodetype = SelectedNode;
                
                if (nodetype != null)
                {
                    DevExpress.XtraTreeList.Nodes.TreeListNode ACTIVENODE = this.Selection[0];
                    string EXTOBJECTID = nodetype.NodeCode;
                    int rows = 0;
                    // The table is emptied first so that it holds only the subtree saved next.
                    cActiveConn.ActiveConn.NewDeleteCommand("delete from temp_extobjects");
                    s_feil = cActiveConn.ActiveConn.ExecuteDeleteSQL(ref rows);
                    if (s_feil != "OK")
                    {
                        throw new cDBException(s_feil);
                    }
                    cJTTreeList.SaveChildsToTempTable(ACTIVENODE, EXTOBJECTID);
                }
            }
            catch (Exception exc)
            {
                s_feil = exc.Message;
            }
        }

        /// <summary>
        /// Wraps the selected node in a one-element list and sends the event on; nothing happens
        /// when no node is selected. "Cut" also records this tree as the clipboard source before
        /// being sent on like any other event.
        /// </summary>
        public void ViewJTItem(string s_event)
        {
            WELDEBEX.cNodeType nodetype = SelectedNode;
            if (nodetype != null)
            {
                ArrayList objects = new ArrayList();
                objects.Add(nodetype);
                if (s_event == "Cut")
                {
                    cClipBoard.CutItem = this;
                }
                
                // Any event name containing "RCM_" goes to the analysis handler; every other name
                // goes to a new cJTEvent.
                if (s_event.IndexOf("RCM_") > -1)
                {
                    cAnalysisForm.RCMPerformEvent(cActiveConn.ActiveConn, s_event, objects, null);
                }
                else
                {
                cJTEvent newevent = new cJTEvent(cActiveConn.ActiveConn,this);
                // Each call makes a new cJTEvent and hooks its finish event, so the result returns
                // through newevent_jteventfinished.
                newevent.jteventfinished += new EventHandler(newevent_jteventfinished);
                newevent.PerformEvent(s_event, objects);
                // The length check makes Substring(0, 8) possible: "ShowListA" is stored as the
                // previous event, while "Show" is skipped.
                if (s_event.Length > 7)
                {
                    if (s_event.Substring(0, 8) == "ShowList")
                    {
                        s_prev_event = s_event;
                    }
                }
                }
            }
        }

        /// <summary>
        /// Drops the four node add, paste and delete results without notifying listeners; any other
        /// finished event is passed to TreeUpdated, which records its type in s_prev_event. The
        /// argument must be a WELDEBEX.cJTEventArgs.
        /// </summary>
        private void newevent_jteventfinished(object sender, EventArgs e)
        {
            WELDEBEX.cJTEventArgs ea = (WELDEBEX.cJTEventArgs)e;
            if (ea.EventType == "AddNewTreeNode")
            {
                return;
            }
            else if (ea.EventType == "NodeDeleted")
            {
                return;
            }
            else if (ea.EventType == "AddPastedNode")
            {
                return;
            }
            else if (ea.EventType == "NodeAdded")
            {
                return;
            }
            TreeUpdated(e);
        }

        /// <summary>
        /// Adds a root node built from jtnewnode. The columns are set up only on the first call,
        /// while the tree has neither nodes nor columns; later calls just add another root.
        /// </summary>
        public void AddStartNodeToJTTreeList(WELDEBEX.cNodeType jtnewnode, bool chkstat, string s_listname)
        {

            if (this.Nodes.Count == 0 && this.Columns.Count == 0)
            {
                if (s_listname != null)
                {
                    // The list name comes from the argument or, when that is null, from the node's
                    // ObjectCategory.
                    s_treelisttype = s_listname;
                }
                else
                {
                    s_treelisttype = jtnewnode.ObjectCategory;
                }
                grid_support = new cJTGridSupport(null,cActiveConn.ActiveConn,null,s_treelisttype);

                // Besides the columns, this call sets s_tablename and b_usecheckedit, which
                // AddNodeToJTTreeList reads.
                ArrayList newcols = GetColumnSetup("TREELIST", s_treelisttype, true);
                
                if (newcols.Count > 0)
                {
                    this.OptionsView.AutoWidth = false;
                    for (int i = 0; i < newcols.Count; i++)
                    {
                        cJTTreeList.NewColums nc = (cJTTreeList.NewColums)newcols[i];
                        DevExpress.XtraTreeList.Columns.TreeListColumn[] single4 = new DevExpress.XtraTreeList.Columns.TreeListColumn[] { (DevExpress.XtraTreeList.Columns.TreeListColumn)nc.Col };
                        this.Columns.AddRange(single4);
                    }
                    i_columns = newcols.Count;

                }
            }
            // The root is passed with no DataRow, so its cell values come from the text path in
            // AddNodeToJTTreeList.
            AddNodeToJTTreeList(null, jtnewnode, null, chkstat, false);
        }

        /// <summary>
        /// Works only when the flat table has rows; otherwise it returns 0 and leaves the previous
        /// results untouched. Shows the match count, then focuses the first match that can be
        /// reached in the tree.
        /// </summary>
        public int Search(string s_search)
        {
            int retval = 0;
            if (dt_boundeddata != null && dt_boundeddata.Rows.Count > 0)
            {
                // Quotes are doubled, then *, %, [ and ] are wrapped in brackets so the DataTable
                // LIKE filter reads them literally; searching 50% gives the filter navn like
                // '%50[%]%'.
                this.searchresults = this.dt_boundeddata.Select("navn like '%" + System.Text.RegularExpressions.Regex.Replace(EscapeSQLText(s_search), @"[*%\[\]]", "[$0]") + "%'", "navn");
                retval = this.searchresults.Length;
                MessageBox.Show(this.searchresults.Length.ToString() + " " + cJTApplicationText.GetUserMessage("RECORDSFOUND"));

                // Matches are tried in navn order until one is reached; i_currentsearchrow is left
                // on it for FindNext.
                if (retval > 0)
                {
                    this.i_currentsearchrow = 0;
                    bool b_found = false;
                    while (this.i_currentsearchrow < this.searchresults.Length && !b_found)
                    {
                        this.GoToSearchResult(ref b_found);
                        if (!b_found)
                        {
                            this.i_currentsearchrow++;
                        }
                    }
                }
            }
            return retval;
        }
        /// <summary>
        /// Continues after the current match with the same loop as Search; past the last match
        /// nothing happens. searchresults must already have been set by Search.
        /// </summary>
        public void FindNext()
        {
            this.i_currentsearchrow++;
            bool b_found = false;
            while (this.i_currentsearchrow < this.searchresults.Length && !b_found)
            {
                this.GoToSearchResult(ref b_found);
                if (!b_found)
                {
                    this.i_currentsearchrow++;
                }
            }
        }
        /// <summary>
        /// Walks up parent_objid links in the flat table and appends each id after its parents, so
        /// the list ends up ordered from the top down. The walk stops when an id does not match
        /// exactly one row, or after 100 levels. For row 30 with parent 20, whose parent 10 has a
        /// parent that has no row, the list is [10, 20, 30].
        /// </summary>
        private void FindParents(ref ArrayList al_parents, string s_objid, ref int i_level)
        {
            DataRow[] foundrows = this.dt_boundeddata.Select("objid = " + s_objid);
            if (foundrows.Length == 1)
            {
                i_level++;
                if (i_level < 100)
                {
                    this.FindParents(ref al_parents, foundrows[0]["parent_objid"].ToString(), ref i_level);
                }
                al_parents.Add(s_objid);

            }
        }
        /// <summary>
        /// Goes down the tree along nodepath: focuses startnode when its NodeCode is the target,
        /// otherwise loads its children if needed and follows the child whose NodeCode equals
        /// nodepath[i_level]. Only the first matching child is followed, and depth is capped at
        /// 100.
        /// </summary>
        private void NavigateToNode(TreeListNode startnode, ArrayList nodepath, string s_endnodecode, ref int i_level, ref bool b_found)
        {
            if (startnode.Tag != null)
            {
                WELDEBEX.cNodeType jt_nd = ((WELDEBEX.cNodeType)startnode.Tag);
                if (s_endnodecode == jt_nd.NodeCode)
                {
                    this.SetFocusedNode(startnode);
                    b_found = true;
                }
                else
                {
                    if (startnode.Nodes.Count == 0)
                    {
                        // Children missing because the node was never opened are fetched here, so
                        // a match can be reached through parts of the tree that have not been
                        // shown yet.
                        this.Expand(startnode);
                    }
                    if (startnode.Nodes.Count > 0)
                    {
                        foreach (TreeListNode nd in startnode.Nodes)
                        {
                            WELDEBEX.cNodeType child_jt_nd = ((WELDEBEX.cNodeType)nd.Tag);
                            if (child_jt_nd.NodeCode == nodepath[i_level].ToString())
                            {
                                if (i_level <= nodepath.Count)
                                {
                                    i_level++;
                                    if (i_level < 100)
                                    {
                                        this.NavigateToNode(nd, nodepath, s_endnodecode, ref i_level, ref b_found);
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Builds the path for the current match: the parent chain of its parent, followed by the
        /// match itself. The walk always starts at the first root, so nodepath[0] is matched
        /// against that root's children.
        /// </summary>
        private void GoToSearchResult(ref bool b_found)
        {
            if (this.searchresults != null && this.i_currentsearchrow > -1 && this.i_currentsearchrow < this.searchresults.Length)
            {
                string s_endnodeid = this.searchresults[this.i_currentsearchrow]["objid"].ToString();
                
                ArrayList nodepath = new ArrayList();
                int i = 0;
                this.FindParents(ref nodepath, this.searchresults[this.i_currentsearchrow]["parent_objid"].ToString(),ref i);
                nodepath.Add(s_endnodeid);
                if (nodepath.Count > 0)
                {
                    i = 0;
                    this.NavigateToNode(this.Nodes[0], nodepath, s_endnodeid, ref i, ref b_found);
                }
            }
        }
        /// <summary>
        /// Builds one cell value per column, in column order, from a data row; each column Tag must
        /// be a cControl. DSP and TEKST_FORMATTED columns get the grid support's formatted text,
        /// other columns take the row's field when it exists, and any other cell stays null.
        /// </summary>
        public object[] GetListObject(DataRow dr)
        {
            object[] os = new object[this.Columns.Count];
            for (int i = 0; i < this.Columns.Count; i++)
            {
                cControl jtc = (cControl)this.Columns[i].Tag;
                string s_fldname = jtc.FieldName;
                // For objfolders rows the navn column reads the language-specific folder name:
                // with LangSuffix "en" that is mappenavn_en.
                if (jtc.FieldName.ToLower() == "navn" && dr.Table.TableName.ToLower() == "objfolders")
                {
                    s_fldname = "mappenavn_" + cStartData.LangSuffix;
                }
                if (jtc != null && (jtc.FieldType.StartsWith("DSP") || jtc.FieldType.IndexOf("TEKST_FORMATTED") > -1))
                {
                    os[i] = grid_support.datacell_BeforePrint(jtc, dr).ToString();
                }
                else if (dr.Table.Columns.Contains(s_fldname))
                {
                    os[i] = dr[s_fldname];
                }
            }
            return os;
        }
        /// <summary>
        /// Appends jtnewnode under parentnode, or as a root when parentnode is null, and stores it
        /// in Tag; nodes with AllowShow false are skipped. Rows from the s_tablename table, or any
        /// row when b_usetable is true, fill every column through GetListObject; otherwise the node
        /// gets text-based values.
        /// </summary>
        public void AddNodeToJTTreeList(TreeListNode parentnode, WELDEBEX.cNodeType jtnewnode, DataRow dr, bool chkstat,bool b_usetable)
        {
            if (!b_bounded)
            {
                if (jtnewnode.AllowShow)
                {
                    jtnewnode.ShownIn = "Tree";
                    TreeListNode jtlstnode_new;
                    if ((dr == null || dr.Table.TableName.ToLower() != this.s_tablename.ToLower()) && !b_usetable)
                    {
                        string s_val = jtnewnode.ToString();
                        // COPYRCM lists colour the icon by category and show LevelCode in the
                        // first column, followed by the node text.
                        if (s_treelisttype == "COPYRCM")
                        {
                            if (jtnewnode.ObjectCategory == "RCM")
                            {
                                jtnewnode.NodeIconName = "RedF";
                            }
                            else
                            {
                                jtnewnode.NodeIconName = "OrangeF";
                            }
                            if (parentnode == null)
                            {
                                jtlstnode_new = this.AppendNode(new Object[] { jtnewnode.LevelCode, s_val }, parentnode);
                            }
                            else
                            {
                                jtlstnode_new = this.AppendNode(new Object[] { jtnewnode.LevelCode, s_val }, parentnode);
                            }
                        }
                        else if (s_treelisttype.StartsWith("J") && s_treelisttype.EndsWith("PACKAGELIST"))
                        {
                            //jobberpakker/ pakkejobber
                            jtlstnode_new = this.AppendNode(new Object[] { s_val , jtnewnode.NodeDate }, parentnode);
                        }
                        else
                        {
                            if (this.b_fromsearch && parentnode == null)
                            {
                                s_val = jtnewnode.NodeFullName;
                            }
                            jtlstnode_new = this.AppendNode(new Object[] { s_val}, parentnode);
                        }
                    }
                    else
                    {
                        jtlstnode_new = this.AppendNode(GetListObject(dr), parentnode);
                    }
                    // Tag is set before the icon and check steps, which read the node data back
                    // from it.
                    jtlstnode_new.Tag = jtnewnode;
                    // "CustIcon" nodes get an image index fetched from the database, used both as
                    // the image and as the state image.
                    if (((WELDEBEX.cNodeType)jtlstnode_new.Tag).NodeIconName == "CustIcon")
                    {
                        jtlstnode_new.ImageIndex = this.jtimagelist.FetchIconFromdb(cActiveConn.ActiveConn);
                        jtlstnode_new.StateImageIndex = jtlstnode_new.ImageIndex;
                    }
                    else
                    {
                        // A named icon is looked up in JTImageList; with no name, a NodeIcon of 0
                        // or more is used as the index directly; otherwise the index is left
                        // unchanged.
                        if ((((WELDEBEX.cNodeType)jtlstnode_new.Tag).NodeIconName != null) && (((WELDEBEX.cNodeType)jtlstnode_new.Tag).NodeIconName.Length > 0))
                        {
                            jtlstnode_new.StateImageIndex = this.JTImageList.GetImageListIndex(((WELDEBEX.cNodeType)jtlstnode_new.Tag).NodeIconName);
                        }
                        else if (((WELDEBEX.cNodeType)jtlstnode_new.Tag).NodeIcon > -1)
                        {
                            jtlstnode_new.StateImageIndex = ((WELDEBEX.cNodeType)jtlstnode_new.Tag).NodeIcon;
                        }
                        // Only the "TEKOKOBJ" tree has this list, so only there does NodeProperty1
                        // "1" select the second image.
                        if (this.jtstateimagelist != null)
                        {
                            if (((WELDEBEX.cNodeType)jtlstnode_new.Tag).NodeProperty1 == "1")
                            {
                                jtlstnode_new.SelectImageIndex = 1;
                            }
                        }
                    }
                    // With a CHECKEDIT_NODB column at index 0, the check state is stored as that
                    // cell's value; otherwise the node's own check box is used.
                    if (this.b_usecheckedit)
                    {
                        jtlstnode_new[0] = chkstat;
                    }
                    else
                    {
                        jtlstnode_new.Checked = chkstat;
                    }
                    // Each added node claims to have children so an expand button appears; the
                    // real children are fetched by Expand when the node is opened.
                    jtlstnode_new.HasChildren = true;
                }
            }

        }
        /// <summary>
        /// Replaces the whole tree: clears nodes and columns, sets up columns for s_treetype, and
        /// adds one root for every row of every table in ds. Nodes are added inside
        /// BeginUnboundLoad and EndUnboundLoad as one batch. b_checkonexpand is stored even in
        /// bound mode.
        /// </summary>
        public void PopuLateList(DataSet ds, string s_treetype, bool b_search, bool b_checked)
        {
            this.b_checkonexpand = b_checked;
            if (!b_bounded)
            {
                this.b_fromsearch = b_search;
                this.Nodes.Clear();
                this.Columns.Clear();
                this.BeginUnboundLoad();

                //legge på alle kolonnene
                ArrayList newcols = GetColumnSetup("TREELIST", s_treetype, true);
                // Set after GetColumnSetup, so the setup itself never depends on it; the roots
                // added below do.
                this.s_treelisttype = s_treetype;
                if (newcols.Count > 0)
                {
                    for (int i = 0; i < newcols.Count; i++)
                    {
                        cJTTreeList.NewColums nc = (cJTTreeList.NewColums)newcols[i];
                        DevExpress.XtraTreeList.Columns.TreeListColumn[] single4 = new DevExpress.XtraTreeList.Columns.TreeListColumn[] { (DevExpress.XtraTreeList.Columns.TreeListColumn)nc.Col };
                        this.Columns.AddRange(single4);
                    }
                    // Grid support is rebuilt only when the setup returned columns; otherwise the
                    // previous one stays.
                    grid_support = new cJTGridSupport(null,cActiveConn.ActiveConn,null,s_treetype);
                    i_columns = newcols.Count;

                }
                foreach (DataTable tbl in ds.Tables)
                {
                    foreach (DataRow dr in tbl.Rows)
                    {
                        WELDEBEX.cNodeType jtnode = new WELDEBEX.cNodeType(cActiveConn.ActiveConn, dr, tbl.TableName);
                        // RCM and GROV trees force the category on each root, while the two
                        // package lists copy their relation field (rel_k or reltype) into
                        // NodeProperty1 when the table has that column.
                        if (s_treetype == "RCM")
                        {
                            jtnode.ObjectCategory = "RCM";
                        }
                        else if (s_treetype == "GROV")
                        {
                            jtnode.ObjectCategory = "GROV";
                        }
                        else if (s_treetype == "JOBPACKAGELIST")
                        {
                            if (dr.Table.Columns.Contains("rel_k"))
                            {
                                jtnode.NodeProperty1 = dr["rel_k"].ToString();
                            }
                        }
                        else if (s_treetype == "JPACKAGELIST")
                        {
                            if (dr.Table.Columns.Contains("reltype"))
                            {
                                jtnode.NodeProperty1 = dr["reltype"].ToString();
                            }
                        }

                        // Roots are added with their rows, so rows from s_tablename fill every
                        // column through GetListObject.
                        this.AddNodeToJTTreeList(null, jtnode, dr, b_checked, false);
                    }
                }
                this.EndUnboundLoad();
            }
        }
        /// <summary>
        /// Loads and opens the given node and everything below it; null means every root. Each node
        /// opened causes its own fetch. The recursion ends at nodes that get no children, which
        /// includes each node whose NodeLevel has reached MaxLevel.
        /// </summary>
        public void ExpandAll(TreeListNode node)
        {
            if (!b_bounded)
            {
                TreeListNode n = node;
                if (n == null)
                {
                    if (this.Nodes.Count > 0)
                    {
                        foreach (TreeListNode nd in this.Nodes)
                        {
                            this.ExpandAll(nd);
                        }
                    }
                }
                if (n != null)
                {
                    Expand(n);
                    n.Expanded = true;
                    if (n.Nodes.Count > 0)
                    {
                        for (int k = 0; k < n.Nodes.Count; k++)
                        {
                            ExpandAll(n.Nodes[k]);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Fills an unopened node from the database and returns true, even when no rows come back;
        /// returns false in bound mode or when NodeLevel is not below MaxLevel. A node that already
        /// has children is left as it is, which is why RefreshTree clears it first. The node's Tag
        /// must be a WELDEBEX.cNodeType, and updates are batched between BeginUpdate and EndUpdate.
        /// </summary>
        public bool Expand(TreeListNode node)
        {
            if (!b_bounded)
            {
                bool b = true;
                WELDEBEX.cNodeType nodetype = (WELDEBEX.cNodeType)node.Tag;
                this.BeginUpdate();
                if (nodetype.NodeLevel < i_maxlevel)
                {
                    if (node.Nodes.Count == 0)
                    {
                        string s_node = nodetype.NodeCode;
                        DataSet ds;
                        int i_treenodes = node.Nodes.Count;
                        // Rows from t163rcm_analyse are kept only when they already name this node
                        // as parent; rows from other tables are assigned to it. Children inherit
                        // the parent's check state and use table values only when their table is
                        // s_tablename.
                        if (nodetype.NodeType == "UTSTYR" || nodetype.NodeType == "OBJEKTER")
                        {
                            ds = getdlists.ChilddataForTree(nodetype);
                            i_treenodes = node.Nodes.Count;
                            foreach (DataTable tbl in ds.Tables)
                            {
                                foreach (DataRow dr in tbl.Rows)
                                {
                                    WELDEBEX.cNodeType newnodetype = new WELDEBEX.cNodeType(cActiveConn.ActiveConn, dr, tbl.TableName);
                                    if (tbl.TableName.ToLower() == "t163rcm_analyse")
                                    {
                                        if (newnodetype.ParentNodeCode == s_node)
                                        {
                                            AddNodeToJTTreeList(node, newnodetype, dr, node.Checked, false);
                                        }
                                    }
                                    else
                                    {
                                        newnodetype.ParentNodeCode = s_node;
                                        AddNodeToJTTreeList(node, newnodetype, dr, node.Checked, false);
                                    }
                                }
                            }
                            ds.Dispose();
                        }
                        else if (nodetype.NodeType == "JOBBSPES")
                        {

                            // Job plan rows become children only when FORFDATO is filled and the
                            // type is not HISTORY. Only the first ESTIMATEDJOB across all tables
                            // is added, because b_isflag turns false after it.
                            cJobPlan jp = new cJobPlan(cActiveConn.ActiveConn);
                            jp.GetJobSpecJobPlanData(nodetype.NodeCode);
                            ds = jp.DSObject;
                            i_treenodes = node.Nodes.Count;
                            bool b_isflag = true;
                            bool b_hasactivities=true;
                            foreach (DataTable tbl in ds.Tables)
                            {
                                if (tbl.Rows.Count > 0)
                                {
                                    bool b_hasrews = false;
                                    // filtrere bort ikke gyldige og history rows
                                    foreach (DataRow dr in tbl.Rows)
                                    {
                                        if (dr.Table.Columns.Contains("FORFDATO"))
                                        {
                                            //lage objekt hvis aktivert og ikke er invalid
                                            if (dr["FORFDATO"].ToString().Length > 0)
                                            {
                                                WELDEBEX.cNodeType newnodetype = new cNodeType(cActiveConn.ActiveConn, dr, tbl.TableName);
                                                if (newnodetype.NodeType != "HISTORY")
                                                {
                                                    if (b_isflag || newnodetype.NodeType != "ESTIMATEDJOB")
                                                    {
                                                        if (newnodetype.NodeType == "ESTIMATEDJOB")
                                                        {
                                                            b_isflag = false;
                                                        }
                                                        newnodetype.ParentNodeCode = s_node;
                                                        AddNodeToJTTreeList(node, newnodetype, dr, false, true);
                                                        b_hasactivities=false;
                                                        b_hasrews = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // A table that yields no child, whether empty or fully
                                    // filtered, checks the parent node. For example, a table
                                    // holding only HISTORY rows checks it.
                                    if (!b_hasrews)
                                    {
                                        if (this.b_usecheckedit)
                                        {
                                            node[0] = true;
                                        }
                                        else
                                        {
                                            node.Checked = true;
                                        }
                                    }
                                }
                                else
                                {
                                    if (this.b_usecheckedit)
                                    {
                                        node[0] = true;
                                    }
                                    else
                                    {
                                        node.Checked = true;
                                    }
                                }
                            }
                            jp.Dispose();
                        }
                        else if (nodetype.NodeType.ToUpper() == "OBJGRPTYPE")
                        {
                            // Loads the task procedures of an object group as children, all
                            // unchecked, using every column through GetListObject.
                            ds = new DataSet();
                            string s_code = nodetype.NodeCode;
                            DataRow dr_grptype = ((WELDEBEX.cNodeType)node.Tag).NodeRow;
                            string s_unittype = "";
                            if (dr_grptype != null)
                            {
                                s_unittype = dr_grptype["unittype"].ToString();
                            }

                            string s_filter = "objgrp_code = '" + EscapeSQLText(s_code) + "'";
                            // A code with "->" is cut before the arrow. For "ZB" and codes
                            // starting with "ZJ4.21" the part after the arrow also filters
                            // objgrp_type: "ZB->X1" gives objgrp_code ZB and objgrp_type X1,
                            // because Substring(4) skips "ZB->" and Substring(8) skips "ZJ4.21->".
                            int i_indx=s_code.IndexOf("->");
                            if (i_indx > -1)
                            {
                                s_code=s_code.Substring(0,i_indx);
                                s_filter = "objgrp_code = '" + EscapeSQLText(s_code) + "'";
                                if (s_code == "ZB")
                                {
                                    s_filter += " and objgrp_type = '" + EscapeSQLText(nodetype.NodeCode.Substring(4)) + "'";
                                }
                                else if (s_code.StartsWith("ZJ4.21"))
                                {
                                    s_filter += " and objgrp_type = '" + EscapeSQLText(nodetype.NodeCode.Substring(8)) + "'";
                                }
                            }

                            // Selects fixed columns with blank placeholders and existing set to
                            // 'N', taking the description in the current language and ordering by
                            // taskproc_code.
                            string s_sql = "select '" + EscapeSQLText(s_code) + "' as objgrp_code, '' as objgrp_type, '' as objgrptype_name, taskproc_code, ";
                            s_sql = s_sql + "description_" + cStartData.LangSuffix + " as taskproc_name, '' as velg, '' as unittype, 'N' as existing, '' as antallobj";
                            s_sql = s_sql + " from std_taskproc where " + s_filter + " order by taskproc_code";

                            string s_f = cActiveConn.ActiveConn.GetDataSet(ref ds, "std_taskproc", s_sql);
                            foreach (DataRow dr in ds.Tables["std_taskproc"].Rows)
                            {
                                WELDEBEX.cNodeType newnodetype = new cNodeType(cActiveConn.ActiveConn, dr,ds.Tables["std_taskproc"].TableName,null,nodetype);
                                // The children point to the shortened group code, not to the full
                                // node code.
                                newnodetype.ParentNodeCode = s_code;
                                AddNodeToJTTreeList(node, newnodetype, dr, false, true);
                            }
                        }
                        else if (nodetype.NodeType.ToUpper() == "MASTERBYGG")
                        {
                            // Two queries fill one DataSet: equipment whose parent_objid is this
                            // node's code, then job specifications with that objid. Both use the
                            // same column aliases, with objtype U or T, so the same tree columns
                            // show both kinds. Children start with b_checkonexpand.
                            ds = new DataSet();
                            string s_category = nodetype.NodeCode;
                            DataRow dr_grptype = ((WELDEBEX.cNodeType)node.Tag).NodeRow;

                            //hente utstyr
                            string s_filter = "kategori = 'MASTERB' and parent_objid = '" + EscapeSQLText(s_category) + "'";
                            string s_sql = "select objid as objectid, parent_objid as parent_objid, nivaa, navn, ";
                            s_sql = s_sql + "k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, ";
                            // decode picks the k column that matches the row's level, so nivaa 3
                            // yields k3 as kode.
                            s_sql = s_sql + "decode(nivaa,1,k1,2,k2,3,k3,4,k4,5,k5,6,k6,7,k7,8,k8,9,k9,10,k10,'') as kode, ";
                            s_sql = s_sql + "'' as velg, 'N' as existing, '0' as antallobj, 'U' as objtype from utstyr where " + s_filter + " order by k1,k2,k3,k4,k5,k6,k7,k8,k9,k10";

                            string s_f = cActiveConn.ActiveConn.GetDataSet(ref ds, "masterbygg", s_sql);

                            foreach (DataRow dr in ds.Tables["masterbygg"].Rows)
                            {
                                WELDEBEX.cNodeType newnodetype = new cNodeType(cActiveConn.ActiveConn, dr, ds.Tables["masterbygg"].TableName, null, nodetype);
                                newnodetype.ParentNodeCode = s_category;
                                AddNodeToJTTreeList(node, newnodetype, dr, b_checkonexpand, true);
                            }
                            //hente jobbspesifikasjon
                            s_sql = "select objectid, objid as parent_objid, 0 as nivaa, ovskrift as navn, ";
                            s_sql = s_sql + "'' as k1, '' as k2, '' as k3, '' as k4, '' as k5, '' as k6, '' as k7, '' as k8, '' as k9, '' as k10, ";
                            // The code is inserted here as a number; a non-numeric code becomes
                            // objid = null, which matches no rows.
                            s_sql = s_sql + "jobbspes_k as kode, '' as velg, 'N' as existing, '' as antallobj, 'T' as objtype from t29jobb_spesifikasjon where objid = " + SQLNumber(s_category) + " order by jobbspes_k";
                            s_f = cActiveConn.ActiveConn.GetDataSet(ref ds, "jobbkort", s_sql);

                            foreach (DataRow dr in ds.Tables["jobbkort"].Rows)
                            {
                                WELDEBEX.cNodeType newnodetype = new cNodeType(cActiveConn.ActiveConn, dr, ds.Tables["jobbkort"].TableName, null, nodetype);
                                newnodetype.ParentNodeCode = s_category;
                                AddNodeToJTTreeList(node, newnodetype, dr, b_checkonexpand, true);
                            }
                        }
                        else if (nodetype.NodeType.ToUpper() == "TEKOKOBJ")
                        {
                            // Nothing is loaded until the flat table has rows. Folder rows come
                            // from the server, and objects from the flat table where parent_objid
                            // equals this node's code.
                            if (dt_boundeddata != null && dt_boundeddata.Rows.Count > 0)
                            {
                                ds = null;
                                ds = getdlists.ChilddataForTree(nodetype);
                                i_treenodes = node.Nodes.Count;
                                if (ds.Tables.Contains("OBJFOLDERS"))
                                {
                                    foreach (DataRow dr in ds.Tables["OBJFOLDERS"].Rows)
                                    {
                                        WELDEBEX.cNodeType newnodetype = new cNodeType(cActiveConn.ActiveConn, dr, ds.Tables["OBJFOLDERS"].TableName, null, nodetype);
                                        newnodetype.ParentNodeCode = s_node;
                                        AddNodeToJTTreeList(node, newnodetype, dr,false, true);
                                    }
                                }

                                string s_kode = nodetype.NodeCode;
                                // Code 60001 is looked up as parent_objid 0 in the flat table.
                                if (nodetype.NodeCode == "60001")
                                {
                                    s_kode = "0";
                                }
                                DataRow[] isye_objekter = dt_boundeddata.Select("parent_objid = " + s_kode);
                                foreach (DataRow dr in isye_objekter)
                                {
                                    WELDEBEX.cNodeType newnodetype = new cNodeType(cActiveConn.ActiveConn, dr, "tekokanlegg", null, nodetype);
                                    AddNodeToJTTreeList(node, newnodetype, dr, false, true);
                                }
                            }
                        }
                        else
                        {
                            ds = null;
                            
                            // Types starting with ISYE take their children from cISYEObject; all
                            // other types use ChilddataForTree.
                            if (nodetype.NodeType.StartsWith("ISYE"))
                            {
                                ds = cISYEObject.GetISYETreeDataset(nodetype);
                            }
                            else
                            {
                                ds = getdlists.ChilddataForTree(nodetype);
                            }
                            i_treenodes = node.Nodes.Count;
                            // OBJFOLDERS rows are added first so folders come before the other
                            // rows of the same expansion; the loop below skips that table so they
                            // are not added twice.
                            if (ds.Tables.Contains("OBJFOLDERS"))
                            {
                                foreach (DataRow dr in ds.Tables["OBJFOLDERS"].Rows)
                                {
                                    WELDEBEX.cNodeType newnodetype = new cNodeType(cActiveConn.ActiveConn, dr, ds.Tables["OBJFOLDERS"].TableName, null, nodetype);
                                    newnodetype.ParentNodeCode = s_node;
                                    AddNodeToJTTreeList(node, newnodetype, dr,false, true);
                                }
                            }
                            foreach (DataTable tbl in ds.Tables)
                            {
                                if (tbl.TableName.ToUpper() != "OBJFOLDERS")
                                {
                                    foreach (DataRow dr in tbl.Rows)
                                    {
                                        WELDEBEX.cNodeType newnodetype = new cNodeType(cActiveConn.ActiveConn, dr, tbl.TableName, null, nodetype);

                                        newnodetype.ParentNodeCode = s_node;
                                        AddNodeToJTTreeList(node, newnodetype, dr, false, true);
                                    }
                                }
                            }
                            ds.Dispose();
                        }
                    }

                }
                else
                {
                    b = false;
                }
                this.EndUpdate();
                return b;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Refreshes the first selected node; does nothing when nothing is selected.
        /// </summary>
        public void RefreshTree()
        {
            if (this.Selection.Count > 0)
            {
                this.RefreshTree(this.Selection[0]);
            }
        }
        /// <summary>
        /// Reloads a node's children from the database and tells listeners. For the "TEKOKOBJ"
        /// tree, refreshing a root first reloads the flat table so new rows appear. The event sent
        /// is the previous event type, or "TreeNodeSelectedFromTree" when there is none.
        /// </summary>
        public void RefreshTree(TreeListNode node)
        {
            if (!b_bounded)
            {
                if (node != null)
                {
                    if (node.ParentNode == null && s_treelistname == "TEKOKOBJ")
                    {
                        this.dt_boundeddata = new DataTable("tekokanlegg");
                        cJTTekOkData td = new cJTTekOkData();
                        td.GetAllTEkOkData(ref this.dt_boundeddata);
                    }
                    string s_event = "TreeNodeSelectedFromTree";
                    if (s_prev_event != null)
                    {
                        s_event = s_prev_event;
                    }

                    // Clearing the children is what makes Expand fetch again; at MaxLevel the node
                    // is left empty.
                    node.Nodes.Clear();
                    bool res = Expand(node);
                    TreeUpdated(new WELDEBEX.cJTEventArgs(s_event));
                }
            }
        }

        /// <summary>
        /// Raises jttreeupdated only when it has a subscriber, so s_prev_event changes only then. e
        /// must be a WELDEBEX.cJTEventArgs, and a missing EventNode is filled with the selected
        /// node.
        /// </summary>
        private void TreeUpdated(EventArgs e)
        {
            if (jttreeupdated != null)
            {
                WELDEBEX.cJTEventArgs ea = (WELDEBEX.cJTEventArgs)e;
                s_prev_event = ea.EventType;
                if (ea.EventNode == null)
                {
                    ea.EventNode = SelectedNode;
                }

                this.jttreeupdated(this, ea);
            }
        }
        #endregion ***** JT Methods *****

        #region Old Methods
        /// <summary>
        /// List-of-values trees show no menu; otherwise the menu is rebuilt for the selected node,
        /// or emptied when nothing is selected.
        /// </summary>
        private void mnu_popup_tree_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (b_islistofvales)
            {
                e.Cancel = true;
            }
            else
            {
                if (SelectedNode != null)
                {
                    mnu_popup_tree.UpdatePUMenu(cActiveConn.ActiveConn, SelectedNode, false,null);
                }
                else
                {
                    mnu_popup_tree.Items.Clear();
                }
            }
        }

        /// <summary>
        /// Each focus change is sent out as TreeNodeSelectedFromTree, which also becomes the event
        /// type RefreshTree reuses.
        /// </summary>
        private void cJTTreeList_AfterFocusNode(object sender, NodeEventArgs e)
        {
            TreeUpdated(new WELDEBEX.cJTEventArgs("TreeNodeSelectedFromTree"));
        }
        /// <summary>
        /// Copies a node's check state, depth first, to every descendant that is already loaded.
        /// </summary>
        private void SetCheckStateChildren(TreeListNode node)
        {

            if (node.Nodes.Count > 0)
            {
                for (int i = 0; i < node.Nodes.Count; i++)
                {
                    node.Nodes[i].Checked = node.Checked;
                    this.SetCheckStateChildren(node.Nodes[i]);
                }
            }
        }
        /// <summary>
        /// Applies check rules by tree name. OBJECTTEMPLATES and MASTERBYGG open a node when it is
        /// checked and push an uncheck down to its descendants. Other trees do not let a root be
        /// unchecked, since it is checked again, and a non-root node passes any new state to its
        /// descendants.
        /// </summary>
        private void cJTTreeList_NodeChanged(object sender, NodeChangedEventArgs e)
        {
            if (e.ChangeType == NodeChangeTypeEnum.CheckedState)
            {
                if (this.s_treelistname != null && this.s_treelistname == "OBJECTTEMPLATES")
                {
                    if (e.Node.Checked)
                    {
                        // For a template row with a value in the first column, an empty or "0"
                        // second column becomes "1".
                        if (e.Node.GetValue(0) != null && e.Node.GetValue(0).ToString().Length > 0)
                        {
                            string s_fl = Convert.ToString(e.Node.GetValue(1));
                            if (s_fl.Length == 0 || s_fl == "0")
                            {
                                e.Node.SetValue(1, "1");
                            }
                        }
                        // Opening the node goes through BeforeExpand, so its children can be
                        // loaded before the first child is checked.
                        e.Node.Expanded = true;
                        if (e.Node.Nodes.Count > 0)
                        {
                            e.Node.Nodes[0].Checked = true;
                        }
                    }
                    else
                    {
                        this.SetCheckStateChildren(e.Node);
                    }
                }
                else if (this.s_treelistname != null && this.s_treelistname == "MASTERBYGG")
                {
                    if (e.Node.Checked)
                    {
                        if (e.Node.GetValue(0) != null && e.Node.GetValue(0).ToString().Length > 0)
                        {
                            // The third column is changed only when the tree has more than two
                            // columns and that cell is exactly "0".
                            if (e.Node.TreeList.Columns.Count > 2)
                            {
                                if (e.Node.GetValue(2) != null)
                                {
                                    string s_fl = e.Node.GetValue(2).ToString();
                                    if (s_fl == "0")
                                    {
                                        e.Node.SetValue(2, "1");
                                    }
                                }
                            }
                        }
                        e.Node.Expanded = true;
                    }
                    else
                    {
                        this.SetCheckStateChildren(e.Node);
                    }
                }
                else
                {
                    if (e.Node.ParentNode == null)
                    {
                        if (!e.Node.Checked)
                        {
                            e.Node.Checked = true;
                        }
                    }
                    else
                    {
                        this.SetCheckStateChildren(e.Node);
                    }
                }
            }
        }
        #endregion Old Methods

        #region Methods
        /// <summary>
        /// Reads the listledetekster rows for the list type and name, ordered by indeks, and turns
        /// each visible row into a TreeListColumn tagged with a cControl. Hidden rows (vis "N") are
        /// not returned, but can still set s_tablename, b_usecheckedit and editors. Any failure is
        /// reported through ExceptionHandling, and the columns built so far are returned.
        /// </summary>
        internal ArrayList GetColumnSetup(string s_listtype, string s_listnavn, bool b_uppercase)
        {
            ArrayList cols = new ArrayList();
            this.b_usecheckedit = false;
            try
            {
                string s_msg = "OK";
                string StringVerdi = "";
                string s_dfl = "";
                string s_fldname;
                string s_overskrift;
                string s_type;
                string s_tooltip;
                string tablenavn;
                string s_default;
                string s_validate;
                string s_validatesql;
                string s_lov;
                string s_lovsql;
                int i_maxlength=0;
                string s_icon;
                string s_calc;
                string s_req="";
                int s_bredde;
                string s_sortering="";
                int i;
                int totalcol=0;
                int s_xpos = -1;
                int s_ypos = -1;
                int s_width = -1;
                int s_height = -1;
                int xposL = -1;
                int yposL = -1;
                int widthL = -1;
                int heightL = -1;
                int still_sort = -1;
                int row_sort = -1;
                DataSet ds_table = new DataSet();

                string s_cols = "select listnavn, indeks, overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, overskrift_fr, ";
                s_cols = s_cols + "tabellnavn, feltnavn, felttype, xpos, ypos, bredde, hoyde, xpos_l, ";
                s_cols = s_cols + "ypos_l, bredde_l, hoyde_l, dspsql, listsql, defaultvalue, obligatorisk, validatetype, ";
                s_cols = s_cols + "validatesql, lovtype, lovsql, maxlength, ikonnavn, calculate, tooltip_no, tooltip_en, ";
                s_cols = s_cols + "tooltip_se, tooltip_de, tooltip_es, tooltip_fr, radindeks, sorteringsindeks, sorteringsretning, vis from listledetekster";

                string s_where = "listtype = '" + EscapeSQLText(s_listtype) + "' and listnavn = '" + EscapeSQLText(s_listnavn) + "'";
                string s_order = "order by indeks";
                // Config data is fetched for cStartData.ConfigType; a status other than "OK" is
                // raised and ends the setup in the catch.
                s_msg = cActiveConn.ActiveConn.GetConfigDataSet(ref ds_table, "listledetekster", "listledetekster", s_cols, s_where, s_order, cStartData.ConfigType);

                if (s_msg != "OK")
                {
                    throw new JTDBConn.cDBException(s_msg);
                }

                DataTable dt = ds_table.Tables[0];
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRowView drv in dt.DefaultView)
                    {
                        DataRow dr = drv.Row;
                        i = cFunctions.ObjectIdToInt(dr["indeks"]);
                        //overskrift for feltet
                        s_overskrift = dr["overskrift_" + cStartData.LangSuffix].ToString();

                        //Feltnavn
                        s_fldname = dr["feltnavn"].ToString();
                        // Field names ending in "_lang" become language specific, so navn_lang
                        // becomes navn_en when the suffix is "en".
                        if (s_fldname.EndsWith("_lang"))
                        {
                            s_fldname = s_fldname.Replace("_lang", "_" + cStartData.LangSuffix);
                        }

                        //Tabellnavn
                        tablenavn = dr["tabellnavn"].ToString();
                        s_type = dr["felttype"].ToString();
                        StringVerdi = dr["dspsql"].ToString();
                        s_default = dr["defaultvalue"].ToString();
                        s_validate = dr["validatetype"].ToString();
                        s_validatesql = dr["validatesql"].ToString();
                        s_lov = dr["lovtype"].ToString();
                        s_lovsql = dr["lovsql"].ToString();
                        s_tooltip = dr["tooltip_" + cStartData.LangSuffix].ToString();
                        s_icon = dr["ikonnavn"].ToString();
                        s_calc = dr["calculate"].ToString();
                        s_req = dr["obligatorisk"].ToString();
                        // An empty or non-numeric bredde throws here, which stops the whole setup
                        // in the catch.
                        s_bredde = System.Convert.ToInt32(dr["bredde"].ToString());
                        //Sortering
                        s_sortering = dr["sorteringsretning"].ToString();

                        // Position and size values change only when the cell is filled, so an
                        // empty cell keeps the previous row's value; the sort and row indexes
                        // below are reset to -1 instead.
                        if (dr["xpos"].ToString().Length > 0)
                        {
                            s_xpos = System.Convert.ToInt32(dr["xpos"].ToString());
                        }
                        if (dr["ypos"].ToString().Length > 0)
                        {
                            s_ypos = System.Convert.ToInt32(dr["ypos"].ToString());
                        }
                        if (dr["bredde"].ToString().Length > 0)
                        {
                            s_width = System.Convert.ToInt32(dr["bredde"].ToString());
                        }
                        if (dr["hoyde"].ToString().Length > 0)
                        {
                            s_height = System.Convert.ToInt32(dr["hoyde"].ToString());
                        }
                        if (dr["xpos_l"].ToString().Length > 0)
                        {
                            xposL = System.Convert.ToInt32(dr["xpos_l"].ToString());
                        }
                        if (dr["ypos_l"].ToString().Length > 0)
                        {
                            yposL = System.Convert.ToInt32(dr["ypos_l"].ToString());
                        }
                        if (dr["bredde_l"].ToString().Length > 0)
                        {
                            widthL = System.Convert.ToInt32(dr["bredde_l"].ToString());
                        }
                        if (dr["hoyde_l"].ToString().Length > 0)
                        {
                            heightL = System.Convert.ToInt32(dr["hoyde_l"].ToString());
                        }
                        if (dr["sorteringsindeks"].ToString().Length > 0)
                        {
                            still_sort = System.Convert.ToInt32(dr["sorteringsindeks"].ToString());
                        }
                        else
                        {
                            still_sort = -1;
                        }
                        if (dr["radindeks"].ToString().Length > 0)
                        {
                            row_sort = System.Convert.ToInt32(dr["radindeks"].ToString());
                        }
                        else
                        {
                            row_sort = -1;
                        }

                        if (dr["maxlength"] != null && dr["maxlength"].ToString().Length > 0)
                        {
                            i_maxlength = System.Convert.ToInt32(dr["maxlength"].ToString());
                        }
                        // The row with indeks 0 decides which table's rows use full column values
                        // in AddNodeToJTTreeList.
                        if (dr["indeks"].ToString() == "0")
                        {
                            s_dfl = dr["tabellnavn"].ToString();
                            s_tablename = s_dfl;

                        }
                        bool b_hidden = false;
                        if (dr["vis"].ToString() == "N")
                        {
                            b_hidden = true;
                        }
                        //ny TreeListColumn
                        DevExpress.XtraTreeList.Columns.TreeListColumn col = new TreeListColumn();
                        // With b_uppercase the column FieldName is upper case, for example NAVN,
                        // while the cControl keeps the configured spelling.
                        if (b_uppercase)
                        {
                            col.FieldName = s_fldname.ToUpper();
                        }
                        else
                        {
                            col.FieldName = s_fldname;
                        }
                        if (s_overskrift.Length > 0)
                        {
                            col.Caption = s_overskrift;
                        }
                        // A configured sort index sorts the column descending when
                        // sorteringsretning is DESC in any case, and ascending otherwise.
                        if (still_sort > -1)
                        {
                            col.SortIndex = still_sort;
                            if (s_sortering.ToUpper() == "DESC")
                                col.SortOrder = SortOrder.Descending;
                            else
                                col.SortOrder = SortOrder.Ascending;
                        }
                        col.Width = s_bredde;
                        col.VisibleIndex = i;
                        cControl jtc = new cControl(tablenavn, s_fldname, false, s_type, s_lov, s_lovsql, s_validate, s_validatesql, s_req, null, StringVerdi, null);
                        col.Tag = jtc;
                        // The editor is chosen by field type. Tekst2 makes every row of the tree
                        // 60 pixels high. A CHECKEDIT_NODB cell opens the focused node when
                        // toggled, and at indeks 0 it holds the nodes' check state.
                        if (jtc.FieldType == "DATE")
                        {
                            DevExpress.XtraEditors.Repository.RepositoryItemDateEdit rep_itm_dt = new DevExpress.XtraEditors.Repository.RepositoryItemDateEdit();
                            this.RepositoryItems.Add(rep_itm_dt);
                            col.ColumnEdit = rep_itm_dt;
                        }
                        else if (jtc.FieldType == "Tekst2")
                        {
                            DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit rep_itm_mm = new RepositoryItemMemoEdit();
                            this.RepositoryItems.Add(rep_itm_mm);
                            col.ColumnEdit = rep_itm_mm;
                            this.RowHeight = 60;
                        }
                        else if (jtc.FieldType == "CHECKEDIT_NODB")
                        {
                            RepositoryItemCheckEdit rep_chk = new RepositoryItemCheckEdit();
                            rep_chk.CheckedChanged += new EventHandler(this.rep_itm_CheckedChanged);
                            this.RepositoryItems.Add(rep_chk);
                            
                            col.ColumnEdit = rep_chk;
                            col.Width = 100;
                            if (dr["indeks"].ToString() == "0")
                            {
                                this.b_usecheckedit = true;
                            }
                        }
                        totalcol = i;
                        if (!b_hidden)
                        {
                            NewColums newcol = new NewColums();
                            // A calculate value is carried in the type tag, for example
                            // "Column_SUM" for calculate SUM.
                            if (s_calc.Length > 0)
                            {
                                newcol.ColType = "Column_" + s_calc;
                            }
                            else
                            {
                                newcol.ColType = "Column";
                            }
                            // Types starting with DSP or containing _RO are read-only; DSP_NR is
                            // also right-aligned.
                            if (s_type.StartsWith("DSP") || s_type.Contains("_RO"))
                            {
                                col.OptionsColumn.AllowEdit = false;
                                if (s_type == "DSP_NR")
                                {
                                    col.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                                }
                            }
                            else
                            {
                                col.OptionsColumn.AllowEdit = true;
                            }
                            newcol.Col = col;
                            cols.Add(newcol);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                JTUserMessage.cUserMessage.ExceptionHandling(ex);
            }
            return cols;
        }

        /// <summary>
        /// Toggling a check-edit cell opens the focused node, which loads its children through
        /// BeforeExpand.
        /// </summary>
        private void rep_itm_CheckedChanged(object sender, EventArgs e)
        {
            this.FocusedNode.Expanded=true;
        }
        #endregion Methods
    }
}
