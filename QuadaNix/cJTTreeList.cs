/*
 * A DevExpress TreeList that shows database objects as a tree and loads each node's children only
 * when the node is first expanded. PopuLateList or AddStartNodeToJTTreeList first build the
 * columns from listledetekster rows through GetColumnSetup and add root nodes. After that,
 * BeforeExpand calls Expand, which picks a data source from the parent's NodeType and adds each
 * child through AddNodeToJTTreeList; every node carries a cNodeType in its Tag. NodeChanged
 * applies check-state rules that depend on the tree name. For TEKOKOBJ trees, a whole table kept
 * in dt_boundeddata feeds expansion and the name search, which climbs parent ids and then expands
 * down to the hit. Changes are reported through jttreeupdated, and the last event type is kept so
 * RefreshTree can raise it again.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraSpellChecker;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// Each node's Tag must hold a cNodeType, because SelectedNode, Expand, NavigateToNode and the
    /// icon logic cast it without checking; AddNodeToJTTreeList sets it for every node it adds.
    /// </summary>
    public class cJTTreeList : DevExpress.XtraTreeList.TreeList, IJTHasPopUp
    {
        #region variables
        /// <summary>
        /// When true, the expand, add, populate, refresh and image-list paths do nothing, and
        /// SelectedNode builds a cNodeType from dt_boundeddata instead of reading the Tag.
        /// </summary>
        private bool b_bounded;
        /// <summary>
        /// Check flag last passed to PopuLateList; MASTERBYGG expansion gives new child nodes this
        /// check state.
        /// </summary>
        private bool b_checkonexpand;
        private string slov;
        private cJTPopupMenu mnu_popup_tree;
        /// <summary>
        /// Last event type recorded by TreeUpdated, or a ShowList event stored by ViewJTItem;
        /// RefreshTree raises it again so listeners repeat their last action.
        /// </summary>
        private string s_prev_event;
        /// <summary>
        /// List name used for the column setup and to choose how AddNodeToJTTreeList fills cells
        /// when a row is not mapped by columns (COPYRCM, J...PACKAGELIST, or plain text).
        /// </summary>
        private string s_treelisttype;
        /// <summary>
        /// Icon list for node state images; it is assigned only through the JTImageList setter.
        /// </summary>
        private cJTImageList jtimagelist;
        /// <summary>
        /// Created only for TEKOKOBJ trees and holds two images; index 1 becomes the select image
        /// of nodes whose NodeProperty1 is "1".
        /// </summary>
        private cJTImageList jtstateimagelist;
        /// <summary>
        /// True for list-of-values trees; the context menu is then cancelled before it opens.
        /// </summary>
        private bool b_islistofvales;
        
        /// <summary>
        /// Number of columns the last column setup produced.
        /// </summary>
        private int i_columns;
        /// <summary>
        /// Table named by the column setup row with indeks 0; AddNodeToJTTreeList maps rows from
        /// this table straight into the columns.
        /// </summary>
        private string s_tablename;
        /// <summary>
        /// Expand loads children only for nodes whose NodeLevel is below this value.
        /// </summary>
        private int i_maxlevel = 10;
        
        /// <summary>
        /// Name given to the constructor; it selects the NodeChanged check rules and the TEKOKOBJ
        /// in-memory data.
        /// </summary>
        private string s_treelistname;
        /// <summary>
        /// True when the indeks-0 column is a CHECKEDIT_NODB column; check state is then kept as a
        /// bool in cell 0 instead of the node's own check box.
        /// </summary>
        private bool b_usecheckedit;
        /// <summary>
        /// Set by PopuLateList; when true, root nodes show NodeFullName instead of the node's text.
        /// </summary>
        private bool b_fromsearch;
        /// <summary>
        /// Formats DSP and TEKST_FORMATTED cells in GetListObject; it is recreated each time
        /// columns are set up.
        /// </summary>
        private cJTGridSupport grid_support;
        /// <summary>
        /// Fetches child data for most expansion branches and holds the ExpandListData setting; it
        /// exists from construction on.
        /// </summary>
        private cJTGetDataLists getdlists;
        /// <summary>
        /// For TEKOKOBJ trees, holds the full table with objid, parent_objid and navn, which
        /// TEKOKOBJ expansion, Search and FindParents read without new queries.
        /// </summary>
        private DataTable dt_boundeddata;
        /// <summary>
        /// Rows that matched the last Search, ordered by navn; null until a search has run.
        /// </summary>
        private DataRow[] searchresults;
        /// <summary>
        /// Index into searchresults of the hit currently focused; FindNext moves on from here.
        /// </summary>
        private int i_currentsearchrow;

        /// <summary>
        /// Pairs a built TreeListColumn with a type tag that is "Column", or "Column_" followed by
        /// the configured calculate value.
        /// </summary>
        protected struct NewColums
        {
            public string ColType;
            public object Col;
        }
        #endregion variables
        #region properties

        public bool ExpandListData // If false, then only key fields are shown
        {
            // Passes the setting straight through to getdlists, so it takes effect on the next
            // child fetch.
            get { return getdlists.ExpandListData; }
            set { getdlists.ExpandListData = value; }
        }

        public string LOVTree
        {
            get { return slov; }
            set { slov = value;  }
        }

        public int MaxLevel
        {
            // A change only affects later expansions; children already loaded stay in the tree.
            get { return i_maxlevel; }
            set { i_maxlevel = value; }
        }

        public cNodeType SelectedNode
        {
            get
            {
                // Returns null when nothing is selected; otherwise it uses the first selected
                // node.
                cNodeType jtnode = null;
                if (Selection.Count > 0)
                {
                    jtnode = (cNodeType)Selection[0].Tag;
                    if (b_bounded)
                    {
                        // In bounded mode the row whose index equals the node Id is wrapped in a
                        // new cNodeType on every read, so two reads give different objects.
                        DataRow dr = dt_boundeddata.Rows[Selection[0].Id];
                        jtnode = new cNodeType(ActiveDatabase.DatabaseHandler, dr, dr.Table.TableName);
                    }
                }
                return jtnode;
            }
        }

        public cJTImageList JTImageList
        {
            get { return jtimagelist; }
            set
            {
                // The setter is ignored in bounded mode.
                if (!b_bounded)
                {
                    jtimagelist = value;
                    // The list becomes the tree's StateImageList and its icons are loaded. It must
                    // be set before nodes with a NodeIconName are added, because
                    // AddNodeToJTTreeList looks those names up through this property.
                    StateImageList = jtimagelist.JTImageList;
                    jtimagelist.LoadTreeIcons();
                }
            }
        }
        #endregion properties

        #region treeselect

        /// <summary>
        /// Writes s_obj, then recurses depth-first using each child's NodeCode as the object id.
        /// Returns "OK" or the message of the first exception.
        /// </summary>
        public static string SaveChildsToTempTable(TreeListNode activenode, string s_obj)
        {
            // The return value of each recursive call is not checked, so the string returned here
            // reports only this node's own insert, and a failed child does not stop its siblings.
            string res = "OK";
            try
            {
                ActiveDatabase.DatabaseHandler.NewInsertCommand("Insert into temp_extobjects (objid) values (" + s_obj + ")");
                int i_affectedrows = 0;
                res = ActiveDatabase.DatabaseHandler.ExecuteInsertSQL(ref i_affectedrows);
                if (res != "OK")
                {
                    throw new DatabaseException(res);
                }

                // write child nodes to temp table
                if (activenode.Nodes.Count > 0)
                {
                    // Only children already present in Nodes are visited, so branches that were
                    // never expanded have no loaded children and are not written.
                    foreach (TreeListNode n in activenode.Nodes)
                    {
                        // The child's id comes from its Tag, so every child must carry a
                        // cNodeType.
                        string s_nextobj = ((cNodeType)n.Tag).NodeCode;
                        SaveChildsToTempTable(n, s_nextobj);
                    }
                }

            }
            catch (Exception e)
            {
                res = e.Message;
            }
            return res;
        }

        /// <summary>
        /// Empties temp_extobjects and then writes the selected node and all of its loaded
        /// descendants. If the delete fails, the thrown exception skips the inserts, and the
        /// message is kept only in the local res.
        /// </summary>
        private void SaveChildIds()
        {
            string res = "OK";
            try
            {
                if (SelectedNode != null)
                {
                    // insert parent node in childnodes table
                    TreeListNode node = Selection[0];
                    // The parent id comes from SelectedNode, which in bounded mode is built from
                    // dt_boundeddata rather than from the Tag.
                    string s_parentobj = SelectedNode.NodeCode;
                    int i_rows = 0;
                    // The table is cleared first so that only the current selection's ids remain
                    // in it.
                    ActiveDatabase.DatabaseHandler.NewDeleteCommand("delete from temp_extobjects");
                    res = ActiveDatabase.DatabaseHandler.ExecuteDeleteSQL(ref i_rows);
                    if (res != "OK")
                    {
                        throw new DatabaseException(res);
                    }
                    SaveChildsToTempTable(node, s_parentobj);
                }

            }
            catch (Exception ex)
            {
                res = ex.Message;
            }
        }

        #endregion treeselect
        #region eventhandling

        public void ViewJTItem(string s_event)
        {
            // Nothing happens when no node is selected; otherwise the event runs on a one-item
            // list holding the selected node.
            cNodeType jtnodevent = SelectedNode;
            if (jtnodevent != null)
            {
                ArrayList list = new ArrayList();
                list.Add(jtnodevent);
                if (s_event == "Cut")
                {
                    // For "Cut", this tree is recorded as the clipboard's cut source before any
                    // event runs, so paste handling can find it.
                    cClipBoard.CutItem = this;
                }
                // Fjerner jt-hendelse for hendelser med tilhørende dialog
                if (s_event.IndexOf("RCM_") <= -1)
                {
                    // Each call creates a new cJTEvent and subscribes to it, so its finished
                    // notification arrives in newevent_jteventfinished.
                    cJTEvent newevent = new cJTEvent(ActiveDatabase.DatabaseHandler, this);
                    newevent.jteventfinished += new EventHandler(newevent_jteventfinished);
                    newevent.PerformEvent(s_event, list);
                    // The Length > 7 test ensures that Substring(0, 8) has eight characters:
                    // "ShowListX" is stored and "Show" is skipped. The value is stored after
                    // PerformEvent, so it replaces any type that TreeUpdated recorded while the
                    // event ran.
                    if (s_event.Length > 7 && s_event.Substring(0, 8) == "ShowList")
                    {
                        s_prev_event = s_event;
                    }
                }
            }
        }

        private void newevent_jteventfinished(object sender, EventArgs e)
        {
            // The cast requires a cJTEventArgs and throws for any other EventArgs.
            cJTEventArgs jte = (cJTEventArgs)e;
            // Finished events reach TreeUpdated unless their type is one of these four
            // node-structure types.
            if (jte.EventType != "AddNewTreeNode" &&
                jte.EventType != "NodeDeleted" &&
                jte.EventType != "AddPastedNode" &&
                jte.EventType != "NodeAdded")
            {
                // vil ikke ha opptatefinished av hensyn evt til pastet objekt
                // al annet må det tres for - kanske
                // Her tres det først for TreeUpdated, så oppdateres treet
                TreeUpdated(e);
            }
        }

        #endregion eventhandling

        #region initialization

        /// <summary>
        /// public JTTreeList(string s_name, bool b_islov) 
        /// Default constructor - min user constructor is 
        ///  public JTTreeList(string s_name, bool b_islov) where last param - must be true if this is used as list of values
        /// </summary>
        public cJTTreeList() : this(null)
        {
        }

        /// <summary>
        /// public JTTreeList(string s_name) 
        /// This constructor is used if trees are loaded from form, not from list of values
        /// </summary>
        public cJTTreeList(string s_name) : this(s_name,false)
        {
        }

        /// <summary>
        /// The two shorter constructors pass a null name, so none of the name-specific branches
        /// here or in NodeChanged apply to them.
        /// </summary>
        public cJTTreeList(string s_name,bool b_islov)
        {
            Width = 400;
            s_treelistname = s_name;
            // getdlists is created before anything else can expand a node or read ExpandListData.
            getdlists = new cJTGetDataLists();

            b_islistofvales = b_islov;
            this.AllowDrop = true;

            // The popup menu is rebuilt in its Opening handler each time it opens.
            mnu_popup_tree = new cJTPopupMenu("treeview", this);
            this.ContextMenuStrip = mnu_popup_tree;
            mnu_popup_tree.Opening += new System.ComponentModel.CancelEventHandler(mnu_popup_tree_Opening);

            // This hook drives lazy loading: opening a node fetches its children through Expand.
            this.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(cJTTreeList_BeforeExpand);
            this.AfterFocusNode += new NodeEventHandler(cJTTreeList_AfterFocusNode);
            this.OptionsView.ShowIndicator = false;
            this.OptionsView.AutoWidth = false;
            this.OptionsBehavior.AutoChangeParent = false;

            this.TreeLevelWidth = 12;
            // Check-box changes go through cJTTreeList_NodeChanged, which applies the per-tree
            // check rules.
            NodeChanged += new NodeChangedEventHandler(cJTTreeList_NodeChanged);
            this.CellValueChanging += new CellValueChangedEventHandler(cJTTreeList_CellValueChanging);
            // LOVTree starts empty rather than null.
            slov = "";
            // A TEKOKOBJ tree loads its whole table at construction; RefreshTree reloads it only
            // when a root node is refreshed.
            if (s_treelistname == "TEKOKOBJ")
            {
                // make a datatable to use during navigation
                jtstateimagelist = new cJTImageList();
                // The order of these two images matters: AddNodeToJTTreeList sets SelectImageIndex
                // to 1, which is the second image added.
                jtstateimagelist.AddImageOrDefault("isye0");
                jtstateimagelist.AddImageOrDefault("isye123");
                SelectImageList = jtstateimagelist.JTImageList;
                dt_boundeddata = new DataTable("tekokanlegg");
                cJTTekOkData tekokdata = new cJTTekOkData();
                tekokdata.GetAllTEkOkData(ref dt_boundeddata);
            }
        }

        private void cJTTreeList_GetNodeDisplayValue(object sender, GetNodeDisplayValueEventArgs e)
        {
            // Only the second column (AbsoluteIndex 1) of TEKOKOBJ trees is filled, and only when
            // its value is empty.
            if (s_treelistname == "TEKOKOBJ" && e.Column.AbsoluteIndex == 1 && e.Value.ToString().Length == 0)
            {
                // The count of active work orders is queried on each display, using the node's
                // internal Id as text.
                e.Value = cCommonSQL.NoofActiveWorkOrders(ActiveDatabase.DatabaseHandler, e.Node.Id.ToString());
            }
        }

        private void cJTTreeList_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            object val = e.Value;
            // Any non-empty new value checks the node first. Checking raises NodeChanged, whose
            // rules may write cells of this same node.
            if (e.Value != null && e.Value.ToString().Length > 0 && !e.Node.Checked)
            {
                e.Node.Checked = true;
            }
            // The value is written after the check, so when the edited cell is one that a check
            // rule also sets (such as column 1 in OBJECTTEMPLATES), the user's value wins.
            e.Node.SetValue(e.Column.AbsoluteIndex, val);
        }

        /// <summary>
        /// Copies the node's check state, checked or unchecked, onto every loaded descendant, depth
        /// first; children not yet loaded are not affected.
        /// </summary>
        private void SetCheckStateChildren(TreeListNode node)
        {
            if (node.Nodes.Count > 0)
            {
                for (int i = 0; i < node.Nodes.Count; i++)
                {
                    node.Nodes[i].Checked = node.Checked;
                    SetCheckStateChildren(node.Nodes[i]);
                }
            }
        }
        
        private void cJTTreeList_NodeChanged(object sender, NodeChangedEventArgs e)
        {
            // Only check-box changes are handled; other node changes pass through.
            if (e.ChangeType == NodeChangeTypeEnum.CheckedState)
            {
                // task template prosedyretre
                if (s_treelistname != null && s_treelistname == "OBJECTTEMPLATES")
                {
                    if (e.Node.Checked)
                    {
                        // The value rule applies only to nodes that have a value in column 0.
                        if (e.Node.GetValue(0) != null && e.Node.GetValue(0).ToString().Length > 0)
                        {
                            // Convert.ToString returns an empty string for null, so a null, empty
                            // or "0" cell in column 1 all become "1".
                            string s_val = Convert.ToString(e.Node.GetValue(1));
                            if (s_val.Length == 0 || s_val == "0")
                            {
                                e.Node.SetValue(1, "1");
                            }
                        }
                        // The node is opened; if it has children afterwards, only the first child
                        // is checked, not all of them.
                        e.Node.Expanded = true;
                        if (e.Node.Nodes.Count > 0)
                        {
                            e.Node.Nodes[0].Checked = true;
                        }
                    }
                    else
                    {
                        // Unchecking cascades to every loaded descendant.
                        SetCheckStateChildren(e.Node);
                    }
                }
                else if (s_treelistname != null && s_treelistname == "MASTERBYGG")
                {
                    if (e.Node.Checked)
                    {
                        if (e.Node.GetValue(0) != null && e.Node.GetValue(0).ToString().Length > 0)
                        {
                            // This guard keeps trees with two or fewer columns from reading column
                            // 2. Only an exact "0" is replaced, so an empty or null cell stays as
                            // it is.
                            if (e.Node.TreeList.Columns.Count > 2)
                            {
                                if (e.Node.GetValue(2) != null && e.Node.GetValue(2).ToString() == "0")
                                {
                                    e.Node.SetValue(2, "1");
                                }
                            }
                        }
                        e.Node.Expanded = true;
                    }
                    else
                    {
                        SetCheckStateChildren(e.Node);
                    }
                }
                else
                {
                    // In the other trees, a root node cannot be unchecked and is checked again at
                    // once; a non-root node passes either state down to its descendants.
                    if (e.Node.ParentNode == null)
                    {
                        // top node - cannot be unchecked...
                        if (!e.Node.Checked)
                        {
                            e.Node.Checked = true;
                        }
                    }
                    else
                    {
                        SetCheckStateChildren(e.Node);
                    }
                }
            }
        }
 
        private void mnu_popup_tree_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (b_islistofvales)
            {
                // List-of-values trees never show a context menu.
                e.Cancel = true;
                return;
            }
            // Setter opp default alternativene toppmeny fra database
            if (SelectedNode != null)
            {
                // Menu items are rebuilt from the database for the selected node each time the
                // menu opens; with no selection the menu is emptied.
                mnu_popup_tree.UpdatePUMenu(ActiveDatabase.DatabaseHandler, SelectedNode, false, null);
            }
            else
            {
                mnu_popup_tree.Items.Clear();
            }
        }
        
        private void cJTTreeList_AfterFocusNode(object sender, NodeEventArgs e)
        {
            // Every focus change raises jttreeupdated with type TreeNodeSelectedFromTree, which
            // TreeUpdated also stores as s_prev_event.
            TreeUpdated(new cJTEventArgs("TreeNodeSelectedFromTree"));
        }


        private void cJTTreeList_BeforeExpand(object sender, BeforeExpandEventArgs e)
        {
            if (!b_bounded)
            {
                // Expand queries only when the node has no loaded children, so closing and
                // reopening a node does not add duplicate rows.
                Expand(e.Node);
            }
        }
        #endregion initialization
        #region datahandling
        
        /// <summary>
        /// Builds columns from the listledetekster rows for the given list type and name, ordered
        /// by indeks, and returns NewColums entries only for rows that are not hidden. Any
        /// exception, such as a database error or a non-numeric number field, is reported through
        /// cUserMessage, and the columns built so far are returned.
        /// </summary>
        internal ArrayList GetColumnSetup(string s_listtype, string s_listnavn, bool b_uppercase)
        {
            ArrayList listcols = new ArrayList();
            // The flag is reset so that a tree rebuilt with another list leaves cell-0 check mode
            // unless the new setup turns it on again.
            this.b_usecheckedit = false;
            try
            {
                string res = "OK";
                string s_headername;
                string columnname;
                string s_fieldtype;
                string s_tablename = string.Empty;
                string s_calculate;
                string s_dspsql;
                string s_validatetype;
                string s_validatesql;
                string s_lovtype;
                string s_lovsql;
                string s_obligatory = string.Empty;
                string s_sorted = string.Empty;
                int i_sortindex;
                int i_columnwidth = 0;
                int colindex;
                DataSet ds = new DataSet();

                string sql = "select listnavn, indeks, overskrift_no, overskrift_en, overskrift_se, overskrift_de, overskrift_es, " +
                    "overskrift_fr, tabellnavn, feltnavn, felttype, xpos, ypos, bredde, hoyde, xpos_l, ypos_l, bredde_l, hoyde_l, " +
                    "dspsql, listsql, defaultvalue, obligatorisk, validatetype, validatesql, lovtype, lovsql, maxlength, ikonnavn, " +
                    "calculate, tooltip_no, tooltip_en, tooltip_se, tooltip_de, tooltip_es, tooltip_fr, radindeks, sorteringsindeks, sorteringsretning, vis from listledetekster";
                // Both filter values have their single quotes doubled, and null becomes an empty
                // string.
                string expr = "listtype = '" + (s_listtype ?? "").Replace("'", "''") + "' and listnavn = '" + (s_listnavn ?? "").Replace("'", "''") + "'";
                string sort = "order by indeks";
                res = ActiveDatabase.DatabaseHandler.GetConfigDataSet(ds, "listledetekster", sql, expr, sort);
                if (res != "OK")
                {
                    throw new DatabaseException(res);
                }

                DataTable dtcols = ds.Tables[0];
                if (dtcols.Rows.Count > 0)
                {
                    foreach (DataRowView dt in dtcols.DefaultView)
                    {
                        DataRow dr = dt.Row;
                        colindex = cFunctions.ObjectIdToInt(dr["indeks"]);
                        // The header and tooltip come from the column whose suffix matches the
                        // current language.
                        s_headername = dr["overskrift_" + cStartData.LangSuffix].ToString();
                        columnname = dr["feltnavn"].ToString();
                        if (columnname.EndsWith("_lang"))
                        {
                            // Field names ending in _lang point to a language column; with
                            // LangSuffix "xx", "navn_lang" becomes "navn_xx".
                            columnname = columnname.Replace("_lang", "_" + cStartData.LangSuffix);
                        }
                        string s_defaulttable = dr["tabellnavn"].ToString();
                        s_fieldtype = dr["felttype"].ToString();
                        s_dspsql = dr["dspsql"].ToString();
                        string s_listsql = dr["defaultvalue"].ToString();
                        s_validatetype = dr["validatetype"].ToString();
                        s_validatesql = dr["validatesql"].ToString();
                        s_lovtype = dr["lovtype"].ToString();
                        s_lovsql = dr["lovsql"].ToString();
                        string s_tooltip = dr["tooltip_" + cStartData.LangSuffix].ToString();
                        string s_icon = dr["ikonnavn"].ToString();
                        s_calculate = dr["calculate"].ToString();
                        s_obligatory = dr["obligatorisk"].ToString();
                        // bredde must hold a number; an empty value throws a FormatException, and
                        // the catch below then stops the loop.
                        i_columnwidth = Convert.ToInt32(dr["bredde"].ToString());
                        s_sorted = dr["sorteringsretning"].ToString();

                        if (dr["xpos"].ToString().Length > 0)
                        {
                            int i_labelx = Convert.ToInt32(dr["xpos"].ToString());
                        }
                        if (dr["ypos"].ToString().Length > 0)
                        {
                            int i_labely = Convert.ToInt32(dr["ypos"].ToString());
                        }
                        if (dr["bredde"].ToString().Length > 0)
                        {
                            int i_measurewidth = Convert.ToInt32(dr["bredde"].ToString());
                        }
                        if (dr["hoyde"].ToString().Length > 0)
                        {
                            int i_measureheight = Convert.ToInt32(dr["hoyde"].ToString());
                        }
                        if (dr["xpos_l"].ToString().Length > 0)
                        {
                            int i_labelx_l = Convert.ToInt32(dr["xpos_l"].ToString());
                        }
                        if (dr["ypos_l"].ToString().Length > 0)
                        {
                            int i_labely_l = Convert.ToInt32(dr["ypos_l"].ToString());
                        }
                        if (dr["bredde_l"].ToString().Length > 0)
                        {
                            int i_labelwidth = Convert.ToInt32(dr["bredde_l"].ToString());
                        }
                        if (dr["hoyde_l"].ToString().Length > 0)
                        {
                            int i_labelheight = Convert.ToInt32(dr["hoyde_l"].ToString());
                        }
                        // An empty sorteringsindeks gives -1, and the column is then left
                        // unsorted.
                        if (dr["sorteringsindeks"].ToString().Length > 0)
                        {
                            i_sortindex = Convert.ToInt32(dr["sorteringsindeks"].ToString());
                        }
                        else
                        {
                            i_sortindex = -1;
                        }

                        if (dr["radindeks"].ToString().Length > 0)
                        {
                            int i_radindex = Convert.ToInt32(dr["radindeks"].ToString());
                        }
                        if (dr["maxlength"] != null)
                        {
                            if (dr["maxlength"].ToString().Length > 0)
                            {
                                int i_maxlength = Convert.ToInt32(dr["maxlength"].ToString());
                            }
                        }

                        // The indeks-0 row names the table whose rows are mapped into columns. The
                        // local s_tablename hides the field, so both are assigned; if no row has
                        // indeks 0, the field keeps the value from an earlier setup.
                        if (dr["indeks"].ToString() == "0")
                        {
                            s_tablename = dr["tabellnavn"].ToString();
                            this.s_tablename = s_tablename;
                        }

                        bool b_hidden = false;
                        // Only an exact "N" hides a column.
                        if (dr["vis"].ToString() == "N")
                        {
                            b_hidden = true;
                        }

                        TreeListColumn jc = new TreeListColumn();

                        // Both calls in this class pass true, so field names are upper-cased.
                        if (b_uppercase)
                        {
                            jc.FieldName = columnname.ToUpper();
                        }
                        else
                        {
                            jc.FieldName = columnname;
                        }

                        if (s_headername.Length > 0)
                        {
                            jc.Caption = s_headername;
                        }

                        if (i_sortindex > -1)
                        {
                            jc.SortIndex = i_sortindex;
                            // "DESC" is matched in any letter case; any other value sorts
                            // ascending.
                            if (s_sorted.ToUpper() == "DESC")
                            {
                                jc.SortOrder = SortOrder.Descending;
                            }
                            else
                            {
                                jc.SortOrder = SortOrder.Ascending;
                            }
                        }

                        jc.Width = i_columnwidth;
                        // The display order follows the configured indeks numbers, not the order
                        // of the result rows.
                        jc.VisibleIndex = colindex;

                        // The cControl kept in Tag is what GetListObject later reads the field
                        // name and type from for each column.
                        cControl ctr = new cControl(s_defaulttable, columnname, false, s_fieldtype, s_lovtype, s_lovsql,
                            s_validatetype, s_validatesql, s_obligatory, null, s_dspsql, null);
                        jc.Tag = ctr;

                        if (ctr.FieldType == "DATE")
                        {
                            RepositoryItemDateEdit rep_itm = new RepositoryItemDateEdit();
                            // Registering the editor in RepositoryItems ties it to this tree.
                            this.RepositoryItems.Add(rep_itm);
                            jc.ColumnEdit = rep_itm;
                        }
                        else if (ctr.FieldType == "Tekst2")
                        {
                            RepositoryItemMemoEdit rep_itm = new RepositoryItemMemoEdit();
                            this.RepositoryItems.Add(rep_itm);
                            jc.ColumnEdit = rep_itm;
                            // RowHeight applies to every row, so a single memo column makes the
                            // whole tree 60 pixels high.
                            this.RowHeight = 60;
                        }
                        else if (ctr.FieldType == "CHECKEDIT_NODB")
                        {
                            // In a CHECKEDIT_NODB column, a change in the cell opens the focused
                            // node, and the width is fixed at 100 whatever bredde says.
                            RepositoryItemCheckEdit rep_itm = new RepositoryItemCheckEdit();
                            rep_itm.CheckedChanged += new EventHandler(rep_itm_CheckedChanged);
                            this.RepositoryItems.Add(rep_itm);
                            jc.ColumnEdit = rep_itm;
                            jc.Width = 100;
                            // When this is the indeks-0 column, node check state is stored in cell
                            // 0 from now on.
                            if (dr["indeks"].ToString() == "0")
                            {
                                this.b_usecheckedit = true;
                            }
                        }

                        // Hidden rows still register editors and may have set RowHeight or
                        // b_usecheckedit, but their columns are not returned, so they never reach
                        // the tree.
                        if (!b_hidden)
                        {
                            NewColums nclm;
                            if (s_calculate.Length > 0)
                            {
                                // For example, a calculate value of X gives the type "Column_X".
                                nclm.ColType = "Column_" + s_calculate;
                            }
                            else
                            {
                                nclm.ColType = "Column";
                            }
                            // A field type that starts with DSP, or contains _RO anywhere, makes
                            // the column read-only; DSP_NR is also right-aligned.
                            if (s_fieldtype.StartsWith("DSP") || s_fieldtype.Contains("_RO"))
                            {
                                jc.OptionsColumn.AllowEdit = false;
                                if (s_fieldtype == "DSP_NR")
                                {
                                    jc.AppearanceCell.TextOptions.HAlignment = HorzAlignment.Far;
                                }
                            }
                            else
                            {
                                jc.OptionsColumn.AllowEdit = true;
                            }
                            nclm.Col = jc;
                            listcols.Add(nclm);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            return listcols;
        }

        private void rep_itm_CheckedChanged(object sender, EventArgs e)
        {
            // Acts on FocusedNode, which is the node whose check cell was just changed.
            this.FocusedNode.Expanded = true;
        }

        #region treeviewmethods

        public void AddStartNodeToJTTreeList(cNodeType jtnewnode, bool chkstat, string s_listname)
        {
            // Columns are set up only while the tree has neither nodes nor columns; later calls
            // just append more roots under the existing columns.
            if (Nodes.Count == 0 && Columns.Count == 0)
            {
                if (s_listname != null)
                {
                    // The list type is the given name, or the node's ObjectCategory when no name
                    // is given.
                    this.s_treelisttype = s_listname;
                }
                else
                {
                    this.s_treelisttype = jtnewnode.ObjectCategory;
                }
                grid_support = new cJTGridSupport(null, ActiveDatabase.DatabaseHandler, null, this.s_treelisttype);                    
                
                // The column setup must run before AddNodeToJTTreeList, which reads s_tablename
                // and b_usecheckedit.
                ArrayList ColList = GetColumnSetup("TREELIST", s_treelisttype, true);
                if (ColList.Count > 0)
                {
                    OptionsView.AutoWidth = false;
                    for (int i = 0; i < ColList.Count; i++)
                    {
                        NewColums cols = (NewColums)ColList[i];
                        TreeListColumn[] addcols = { (TreeListColumn)cols.Col };
                        Columns.AddRange(addcols);
                    }
                    i_columns = ColList.Count;
                }
            }
            // Because dr is null, the root's cells come from the node-text path in
            // AddNodeToJTTreeList.
            AddNodeToJTTreeList(null, jtnewnode, null, chkstat, false);
        }
        #region search engine

        /// <summary>
        /// Wraps each *, %, [ and ] in brackets so that DataTable.Select's LIKE treats them as
        /// plain characters; for example, "50%[a]" becomes "50[%][[]a[]]". Single quotes are left
        /// for the caller to double.
        /// </summary>
        private static string EscapeLikeValue(string s)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (char c in s)
            {
                if (c == '*' || c == '%' || c == '[' || c == ']')
                {
                    sb.Append('[').Append(c).Append(']');
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        public int Search(string s_search)
        {
            int i_numberfound = 0;
            // Only trees holding rows in dt_boundeddata can search; otherwise 0 is returned and no
            // message is shown.
            if (dt_boundeddata != null && dt_boundeddata.Rows.Count > 0)
            {
                // Matches rows whose navn contains the text anywhere, sorted by navn. Brackets are
                // escaped before quotes are doubled, so the two escapes do not interfere.
                searchresults = dt_boundeddata.Select("navn like '%" + EscapeLikeValue(s_search ?? "").Replace("'", "''") + "%'", "navn");
                i_numberfound = searchresults.Length;
                // The number of hits is shown to the user before any navigation.
                MessageBox.Show(searchresults.Length.ToString() + " " + cJTApplicationText.GetUserMessage("RECORDSFOUND"));
                if (i_numberfound > 0)
                {
                    i_currentsearchrow = 0;
                    bool b_found = false;
                    // Hits are tried from the first one until one can be reached in the tree. The
                    // loop ends with i_currentsearchrow on the focused hit, or equal to the hit
                    // count when none could be reached, and FindNext then does nothing.
                    while (i_currentsearchrow < searchresults.Length && !b_found)
                    {
                        GoToSearchResult(ref b_found);
                        if (!b_found)
                        {
                            i_currentsearchrow++;
                        }
                    }
                }
            }
            return i_numberfound;
        }

        public void FindNext()
        {
            // Moves past the current hit and continues without wrapping; before any search,
            // searchresults is null and nothing happens.
            i_currentsearchrow++;
            bool b_found = false;
            while (searchresults != null && i_currentsearchrow < searchresults.Length && !b_found)
            {
                GoToSearchResult(ref b_found);
                if (!b_found)
                {
                    i_currentsearchrow++;
                }
            }
        }

        /// <summary>
        /// Climbs parent_objid links and adds each id after the recursive call returns, so the list
        /// runs from the topmost ancestor found down to s_objid. The climb stops when an id matches
        /// no row or several rows, or after 100 levels. With rows C under B, B under A, and A under
        /// 0 with no row 0, starting at B gives [A, B].
        /// </summary>
        private void FindParents(ref ArrayList al_parents, string s_objid, ref int i_level)
        {
            DataRow[] chkrows = dt_boundeddata.Select("objid = " + s_objid);
            if (chkrows.Length == 1)
            {
                i_level += 1;
                if (i_level < 100)
                {
                    FindParents(ref al_parents, chkrows[0]["parent_objid"].ToString(), ref i_level);
                }
                al_parents.Add(s_objid);                
            }
        }

        /// <summary>
        /// Walks down from startnode along nodepath, loading children on demand, and focuses the
        /// node whose NodeCode equals s_endnodecode. nodepath[i_level] is matched against the
        /// children of the current node, so the first entry must be a child of the start node. With
        /// path [A, B, C] from root R, R's children are searched for A, A's for B, B's for C, and C
        /// is focused. If no child matches, the method returns with b_found still false.
        /// </summary>
        private void NavigateToNode(TreeListNode startnode, ArrayList nodepath, string s_endnodecode, ref int i_level, ref bool b_found)
        {
            if (startnode.Tag != null)
            {
                cNodeType jtnode = (cNodeType)startnode.Tag;
                if (s_endnodecode == jtnode.NodeCode)
                {
                    SetFocusedNode(startnode);
                    b_found = true;
                    return;
                }
                else
                {
                    if (startnode.Nodes.Count == 0)
                    {
                        // Loads the children if none are loaded yet, without opening the node.
                        Expand(startnode);
                    }
                    if (startnode.Nodes.Count > 0)
                    {
                        foreach (TreeListNode n in startnode.Nodes)
                        {
                            if (((cNodeType)n.Tag).NodeCode == nodepath[i_level].ToString())
                            {
                                if (i_level > nodepath.Count)
                                {
                                    break;
                                }
                                i_level += 1;
                                // The depth cap of 100 matches the one used in FindParents.
                                if (i_level < 100)
                                {
                                    NavigateToNode(n, nodepath, s_endnodecode, ref i_level, ref b_found);
                                }
                                return;
                            }
                        }
                    }
                }
            }
        }

        private void GoToSearchResult(ref bool b_found)
        {
            // Does nothing when no search has run or the index is outside the hits.
            if (searchresults != null && i_currentsearchrow > -1 && i_currentsearchrow < searchresults.Length)
            {
                string s_endnodecode = searchresults[i_currentsearchrow]["objid"].ToString();
                ArrayList al_parents = new ArrayList();
                int i_level = 0;
                // The climb starts from the hit's parent, so FindParents returns ancestors only,
                // and the hit's own id is appended next; for hit C under B under A, the path is
                // [A, B, C].
                FindParents(ref al_parents, searchresults[i_currentsearchrow]["parent_objid"].ToString(), ref i_level);
                al_parents.Add(s_endnodecode);
                if (al_parents.Count > 0)
                {
                    i_level = 0;
                    // Navigation always starts at the first root; other roots are not searched.
                    NavigateToNode(Nodes[0], al_parents, s_endnodecode, ref i_level, ref b_found);
                }
            }
        }
        #endregion search engine

        public object[] GetListObject(DataRow dr)
        {
            // One value per column, in column order; a column whose field is missing from the row
            // stays null.
            object[] o_row = new object[this.Columns.Count];
            TreeListColumn tlc;
            for (int i = 0; i < this.Columns.Count; i++)
            {
                tlc = Columns[i] as TreeListColumn;
                cControl ctr = (cControl)tlc.Tag;
                string s_feltnavn = ctr.FieldName;
                // For objfolders rows, navn is read from the language-specific mappenavn column.
                if (ctr.FieldName.ToLower() == "navn" && dr.Table.TableName.ToLower() == "objfolders")
                {
                    s_feltnavn = "mappenavn_" + cStartData.LangSuffix;
                }
                if (ctr != null)
                {
                    // DSP and TEKST_FORMATTED columns get text that grid_support formats for the
                    // row instead of the raw value, so a column setup must have created
                    // grid_support before this runs.
                    if (ctr.FieldType.StartsWith("DSP") || ctr.FieldType.IndexOf("TEKST_FORMATTED") > -1)
                    {
                        o_row[i] = grid_support.Formdatacell_BeforePrint(ctr, dr).ToString();
                        continue;
                    }
                }
                if (dr.Table.Columns.Contains(s_feltnavn))
                {
                    o_row[i] = dr[s_feltnavn];
                }
            }
            return o_row;
        }
        // parentnode = null just add node
        public void AddNodeToJTTreeList(TreeListNode parentnode, cNodeType jtnewnode, DataRow dr, bool chkstat, bool b_usetable)
        {
            // Does nothing in bounded mode or when the node's AllowShow is false. Cells are mapped
            // from the row when it comes from the s_tablename table or b_usetable is set;
            // otherwise they are built from the node text according to the list type.
            if (!b_bounded && jtnewnode.AllowShow)
            {
                jtnewnode.ShownIn = "Tree";

                TreeListNode newnode;
                // Table names are compared without regard to letter case.
                if (dr != null && dr.Table.TableName.ToLower() == s_tablename.ToLower())
                {
                    newnode = AppendNode(GetListObject(dr), parentnode);
                }
                else
                {
                    if (!b_usetable)
                    {
                        string s_nodetext = jtnewnode.ToString();
                        // In COPYRCM lists the icon depends on category (RedF for RCM, OrangeF
                        // otherwise), and the cells are LevelCode followed by the text.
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
                                newnode = AppendNode(new object[] { jtnewnode.LevelCode, s_nodetext }, parentnode);
                            }
                            else
                            {
                                newnode = AppendNode(new object[] { jtnewnode.LevelCode, s_nodetext }, parentnode);
                            }
                        }
                        else if (s_treelisttype.StartsWith("J") && s_treelisttype.EndsWith("PACKAGELIST"))
                        {
                            // Any list type that starts with J and ends with PACKAGELIST, such as
                            // JOBPACKAGELIST or JPACKAGELIST, shows the text and then NodeDate.
                            newnode = AppendNode(new object[] { s_nodetext, jtnewnode.NodeDate }, parentnode);
                        }
                        else
                        {
                            // In search mode, root nodes show NodeFullName while their children
                            // keep the plain text.
                            if (b_fromsearch)
                            {
                                if (parentnode == null)
                                {
                                    // Do not change for subnodes.
                                    s_nodetext = jtnewnode.NodeFullName;
                                }
                            }
                            newnode = AppendNode(new object[] { s_nodetext }, parentnode);
                        }

                    }
                    else
                    {
                        newnode = AppendNode(GetListObject(dr), parentnode);
                    }
                }

                // The Tag is set before any icon logic, and every later cast of this node relies
                // on it.
                newnode.Tag = jtnewnode;
                if (((cNodeType)newnode.Tag).NodeIconName == "CustIcon")
                {
                    // A CustIcon is fetched from the database, and the same index is used for both
                    // the node image and the state image.
                    newnode.ImageIndex = jtimagelist.FetchIconFromdb(ActiveDatabase.DatabaseHandler);
                    newnode.StateImageIndex = newnode.ImageIndex;
                }
                else
                {
                    if (((cNodeType)newnode.Tag).NodeIconName != null && ((cNodeType)newnode.Tag).NodeIconName.Length > 0)
                    {
                        // A named icon takes precedence over the numeric NodeIcon, and the name
                        // lookup needs JTImageList to be set. A NodeIcon of -1 or less leaves the
                        // default image.
                        newnode.StateImageIndex = JTImageList.GetImageListIndex(((cNodeType)newnode.Tag).NodeIconName);
                    }
                    else if (((cNodeType)newnode.Tag).NodeIcon > -1)
                    {
                        newnode.StateImageIndex = ((cNodeType)newnode.Tag).NodeIcon;
                    }
                    // Hvis satt egenskap 1 = 1
                    if (jtstateimagelist != null && ((cNodeType)newnode.Tag).NodeProperty1 == "1")
                    {
                        // Select image 1 exists only when jtstateimagelist was created (TEKOKOBJ
                        // trees). PopuLateList fills NodeProperty1 from rel_k or reltype for
                        // package lists.
                        newnode.SelectImageIndex = 1;
                    }
                }

                // Check state goes into cell 0 in check-edit mode, and into the node's own check
                // box otherwise.
                if (b_usecheckedit)
                {
                    newnode[0] = chkstat;
                }
                else
                {
                    newnode.Checked = chkstat;
                }
                // Every node gets an expand button; whether anything loads depends on Expand and
                // MaxLevel.
                newnode.HasChildren = true;
            }
        }

      
        /// <summary>
        /// Replaces all nodes and columns with a flat list of root nodes, one for each row of every
        /// table in ds, using the column setup for s_treetype.
        /// </summary>
        public void PopuLateList(DataSet ds, string s_treetype, bool b_search, bool b_checked)
        {
            // Stored even in bounded mode, for later use by MASTERBYGG expansion.
            b_checkonexpand = b_checked;
            if (!b_bounded)
            {
                b_fromsearch = b_search;
                this.Nodes.Clear();
                Columns.Clear();
                // Nodes are added between BeginUnboundLoad and EndUnboundLoad, so the tree redraws
                // once at the end.
                this.BeginUnboundLoad();
                ArrayList collist = GetColumnSetup("TREELIST", s_treetype, true);
                this.s_treelisttype = s_treetype;
                if (collist.Count > 0)
                {
                    for (int i = 0; i < collist.Count; i++)
                    {
                        NewColums cols = (NewColums)collist[i];
                        TreeListColumn[] addcols = { (TreeListColumn)cols.Col };
                        Columns.AddRange(addcols);
                    }
                    // grid_support is replaced only when the setup yields columns; otherwise the
                    // previous instance stays.
                    grid_support = new cJTGridSupport(null, ActiveDatabase.DatabaseHandler, null, s_treetype);
                    i_columns = collist.Count;
                }
            
                foreach (DataTable dt in ds.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        cNodeType jtnewnode = new cNodeType(ActiveDatabase.DatabaseHandler, dr, dt.TableName);
                        // RCM and GROV lists override the node's category with the list type.
                        if (s_treetype == "RCM")
                        {
                            jtnewnode.ObjectCategory = "RCM";
                        }
                        else if (s_treetype == "GROV")
                        {
                            jtnewnode.ObjectCategory = "GROV";
                        }
                        else
                            if (s_treetype == "JOBPACKAGELIST")
                            {
                                // NodeProperty1 is copied from rel_k or reltype when that column
                                // exists; AddNodeToJTTreeList compares it with "1".
                                if (dr.Table.Columns.Contains("rel_k"))
                                {
                                    jtnewnode.NodeProperty1 = dr["rel_k"].ToString();
                                }
                            }
                            else if (s_treetype == "JPACKAGELIST")
                            {
                                if (dr.Table.Columns.Contains("reltype"))
                                {
                                    jtnewnode.NodeProperty1 = dr["reltype"].ToString();
                                }
                            }
                        // With b_usetable false, rows from the s_tablename table are mapped by
                        // columns and all others are shown by node text.
                        AddNodeToJTTreeList(null, jtnewnode, dr, b_checked, false);
                    }
                }
                EndUnboundLoad();
            }
        }

        public void ExpandAll(TreeListNode node)
        {
            if (!b_bounded)
            {
                // With a null node, every root is expanded in turn.
                TreeListNode dtn = node;
                // hvis node er null må toppnodene ekspanderes og underobj
                if (dtn == null && Nodes.Count > 0)
                {
                    foreach (TreeListNode n in Nodes)
                    {
                        ExpandAll(n);
                    }
                }

                if (dtn != null)
                {
                    // The children are loaded before the node is opened, so the loop below sees
                    // them. Depth is bounded by MaxLevel, because Expand loads nothing at or past
                    // that level.
                    this.Expand(dtn);
                    dtn.Expanded = true;
                    if (dtn.Nodes.Count > 0)
                    {
                        for (int i = 0; i < dtn.Nodes.Count; i++)
                        {
                            ExpandAll(dtn.Nodes[i]);
                        }
                    }
                }
            }
        }

        public bool Expand(TreeListNode node)
        {
            // Loads a node's children once, choosing the source from the parent's NodeType.
            // Returns false in bounded mode or when NodeLevel is at least MaxLevel (level 10 with
            // the default of 10), and true otherwise, even when nothing was added.
            if (!b_bounded)
            {
                bool b_ok = true;
                cNodeType parenttagnode = (cNodeType)node.Tag;
                // BeginUpdate and EndUpdate enclose all branches so the tree redraws once after
                // the children are added.
                this.BeginUpdate();
                if (parenttagnode.NodeLevel < i_maxlevel)
                {
                    // Children are fetched only when none are loaded; RefreshTree clears Nodes
                    // first to force a fresh load.
                    if (node.Nodes.Count == 0)
                    {
                        string s_parentexpand = parenttagnode.NodeCode;
                        // Utstyrshierarki som eksanderes
                        if (parenttagnode.NodeType == "UTSTYR" || parenttagnode.NodeType == "OBJEKTER")
                        {
                            // Children in UTSTYR and OBJEKTER trees inherit the parent's check
                            // state.
                            DataSet ds = this.getdlists.ChilddataForTree(parenttagnode);
                            foreach (DataTable dt in ds.Tables)
                            {
                                foreach (DataRow dr in dt.Rows)
                                {
                                    cNodeType jtnewnode = new cNodeType(ActiveDatabase.DatabaseHandler, dr, dt.TableName);
                                    // t163rcm_analyse rows are kept only when their own
                                    // ParentNodeCode equals the expanded code; rows from other
                                    // tables are assigned this node as their parent.
                                    if (dt.TableName.ToLower() == "t163rcm_analyse")
                                    {
                                        if (jtnewnode.ParentNodeCode == s_parentexpand)
                                        {
                                            AddNodeToJTTreeList(node, jtnewnode, dr, node.Checked, false);
                                        }
                                    }
                                    else
                                    {
                                        jtnewnode.ParentNodeCode = s_parentexpand;
										AddNodeToJTTreeList(node, jtnewnode, dr, node.Checked, false);
									}
                                }
                            }
                            ds.Dispose();
                        }
                        else if (parenttagnode.NodeType == "JOBBSPES")
                        {
                            cJobPlan jobplanobj = new cJobPlan(ActiveDatabase.DatabaseHandler);
                            jobplanobj.GetJobSpecJobPlanData(parenttagnode.NodeCode);
                            DataSet ds = jobplanobj.DSObject;
                            // b_first spans all tables, so only the first ESTIMATEDJOB row in the
                            // whole data set is shown.
                            bool b_first = true;
                            foreach (DataTable dt in ds.Tables)
                            {
                                if (dt.Rows.Count > 0)
                                {
                                    bool b_newtableanyway = false;
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        // lagt inn test for om forfallsdato er utfylt for å unngå at aldeles tomme filer fra postgrestabellne vises
                                        if (dr.Table.Columns.Contains("FORFDATO") && dr["FORFDATO"].ToString().Length > 0)
                                        {
                                            cNodeType jtnewnode = new cNodeType(ActiveDatabase.DatabaseHandler, dr, dt.TableName);
                                            if (jtnewnode.NodeType != "HISTORY")
                                            {
                                                // With rows ESTIMATEDJOB, ESTIMATEDJOB and one of
                                                // another type, the first and the last are added.
                                                // HISTORY rows and rows without FORFDATO are never
                                                // added.
                                                if (b_first || jtnewnode.NodeType != "ESTIMATEDJOB")
                                                {
                                                    if (jtnewnode.NodeType == "ESTIMATEDJOB")
                                                    {
                                                        b_first = false;
                                                    }
                                                    jtnewnode.ParentNodeCode = s_parentexpand;
                                                    // Job plan nodes start unchecked and are mapped by
                                                    // columns.
                                                    AddNodeToJTTreeList(node, jtnewnode, dr, false, true);
                                                    b_newtableanyway = true;
                                                }
                                            }
                                        }
                                    }

                                    // When a table's rows add no node, the parent is marked
                                    // checked, in cell 0 or its check box.
                                    if (!b_newtableanyway)
                                    {
                                        if (b_usecheckedit)
                                        {
                                            node[0] = true;
                                        }
                                        else
                                        {
                                            node.Checked = true;
                                        }
                                    }
                                }
                                else if (b_usecheckedit)
                                {
                                    // An empty table also marks the parent checked.
                                    node[0] = true;
                                }
                                else
                                {
                                    node.Checked = true;
                                }
                            }
                            jobplanobj.Dispose();
                        }
                        else if (parenttagnode.NodeType.ToUpper() == "OBJGRPTYPE")
                        {
                            // prosedyrer knyttet til objektgruppen
                            DataSet ds = new DataSet();
                           
                            string s_objgrp_code = parenttagnode.NodeCode;
                            // The parent's own row is taken from its Tag.
                            DataRow dr = ((cNodeType)node.Tag).NodeRow;
                            string s_unittype = "";
                            if (dr != null)
                            {
                                s_unittype = dr["unittype"].ToString();
                            }
                            string s_filter = "objgrp_code = '" + s_objgrp_code.Replace("'", "''") + "'";
                            // For codes containing "->", the part before the arrow is the group.
                            // For ZB and for ZJ4.21 prefixes, the text after the prefix and arrow
                            // is also matched as objgrp_type: "ZB->X" gives objgrp_code ZB and
                            // objgrp_type X, and Substring(8) skips "ZJ4.21->", which is eight
                            // characters long.
                            int i_bind = s_objgrp_code.IndexOf("->");
                            if (i_bind > -1)
                            {
                                s_objgrp_code = s_objgrp_code.Substring(0, i_bind);
                                s_filter = "objgrp_code = '" + s_objgrp_code.Replace("'", "''") + "'";
                                if (s_objgrp_code == "ZB")
                                {
                                    s_filter = "objgrp_code = '" + s_objgrp_code.Replace("'", "''") + "' and objgrp_type = '" + parenttagnode.NodeCode.Substring(4).Replace("'", "''") + "'";
                                }
                                else if (s_objgrp_code.StartsWith("ZJ4.21"))
                                {
                                    s_filter = "objgrp_code = '" + s_objgrp_code.Replace("'", "''") + "' and objgrp_type = '" + parenttagnode.NodeCode.Substring(8).Replace("'", "''") + "'";
                                }
                            }

                            // The query adds constant columns so the task rows carry the column
                            // names the tree may read; the description is taken from the current
                            // language column.
                            string sql = "select '" + s_objgrp_code.Replace("'", "''") + "' as objgrp_code, '' as objgrp_type, '' as objgrptype_name, taskproc_code, " +
                                "description_" + cStartData.LangSuffix + " as taskproc_name, '' as velg, '' as unittype, 'N' as existing, '' as antallobj from std_taskproc where "+ s_filter +" order by taskproc_code";

                            ActiveDatabase.DatabaseHandler.GetDataSet(ds, "std_taskproc", sql);

                            foreach (DataRow dr2 in ds.Tables["std_taskproc"].Rows)
                            {
                                cNodeType jtnewnode = new cNodeType(ActiveDatabase.DatabaseHandler, dr2, ds.Tables["std_taskproc"].TableName,null,parenttagnode);
								// The parent code is the group part without the arrow suffix, not
								// the full node code.
								jtnewnode.ParentNodeCode = s_objgrp_code;

                                AddNodeToJTTreeList(node, jtnewnode, dr2, false, true);
                            }
                        }
                        else if (parenttagnode.NodeType.ToUpper() == "MASTERBYGG")
                        {
                            DataSet ds = new DataSet();

                            string s_utstyrkode = parenttagnode.NodeCode;
                            DataRow dr = ((cNodeType)node.Tag).NodeRow;

                            // Children come from utstyr. kode is the k column that matches nivaa
                            // (nivaa 3 gives k3), and a nivaa outside 1 to 10 gives an empty kode.
                            string sql = "select objid as objectid, parent_objid as parent_objid, nivaa, " +
                                "navn, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, case when nivaa = 1 then k1 when nivaa = 2 then k2 when nivaa = 3 then k3 " +
                                "when nivaa = 4 then k4 when nivaa = 5 then k5 when nivaa = 6 then k6 when nivaa = 7 then k7 when nivaa = 8 then k8 " +
                                "when nivaa = 9 then k9 when nivaa = 10 then k10 else '' end as kode, '' as velg, 'N' as existing, '0' as antallobj, " +
                                "'U' as objtype from utstyr where kategori = 'MASTERB' and parent_objid = '" + s_utstyrkode.Replace("'", "''") + "' order by k1,k2,k3,k4,k5,k6,k7,k8,k9,k10";

                            ActiveDatabase.DatabaseHandler.GetDataSet(ds, "masterbygg", sql);

                            foreach (DataRow dr2 in ds.Tables["masterbygg"].Rows)
                            {
                                cNodeType jtnewnode = new cNodeType(ActiveDatabase.DatabaseHandler, dr2, ds.Tables["masterbygg"].TableName, null, parenttagnode);
                                jtnewnode.ParentNodeCode = s_utstyrkode;

                                // These children take the check state last passed to PopuLateList.
                                AddNodeToJTTreeList(node, jtnewnode, dr2, b_checkonexpand, true);
                            }
                            // A second query adds the object's job specifications to table
                            // jobbkort in the same data set, with nivaa 0 and objtype T, so they
                            // follow the equipment children.
                            string sql2 = "select objectid, objid as parent_objid, 0 as nivaa, ovskrift as navn, '' as k1, '' as k2, '' as k3, " +
                                "'' as k4, '' as k5, '' as k6, '' as k7, '' as k8, '' as k9, '' as k10, jobbspes_k as kode, '' as velg, " +
                                "'N' as existing, '' as antallobj, 'T' as objtype from t29jobb_spesifikasjon where objid = " + s_utstyrkode + " order by jobbspes_k";
                            ActiveDatabase.DatabaseHandler.GetDataSet(ds, "jobbkort", sql2);

                            foreach (DataRow dr2 in ds.Tables["jobbkort"].Rows)
                            {
                                cNodeType jtnewnode = new cNodeType(ActiveDatabase.DatabaseHandler, dr2, ds.Tables["jobbkort"].TableName, null, parenttagnode);
                                jtnewnode.ParentNodeCode = s_utstyrkode;

                                AddNodeToJTTreeList(node, jtnewnode, dr2, b_checkonexpand, true);
                            }

                        }
                        else if (parenttagnode.NodeType.ToUpper() == "TEKOKOBJ")
                        {
                            // Nothing loads unless the in-memory table has rows.
                            if (dt_boundeddata != null && dt_boundeddata.Rows.Count > 0)
                            {
                                DataSet ds = null;
                                
                                // Folders come first from ChilddataForTree, so they appear above
                                // the in-memory children.
                                ds = this.getdlists.ChilddataForTree(parenttagnode);
                                if (ds.Tables.Contains("OBJFOLDERS"))
                                {
                                    foreach (DataRow dr in ds.Tables["OBJFOLDERS"].Rows)
                                    {
                                        cNodeType jtnewnode = new cNodeType(ActiveDatabase.DatabaseHandler, dr, ds.Tables["OBJFOLDERS"].TableName, null, parenttagnode);
                                        jtnewnode.ParentNodeCode = s_parentexpand;
                                        AddNodeToJTTreeList(node, jtnewnode, dr, false, true);
                                    }
                                }
                                string s_parent = parenttagnode.NodeCode;
                                if (parenttagnode.NodeCode == "60001")
                                {
                                    // spesialcase for campus
                                    s_parent = "0";
                                }
                                // Children are found in memory by parent_objid, and no database
                                // query is made for them.
                                DataRow[] subnodesdatatable = dt_boundeddata.Select("parent_objid = " + s_parent);
                                foreach (DataRow dr in subnodesdatatable)
                                {
                                    cNodeType jtnewnode = new cNodeType(ActiveDatabase.DatabaseHandler, dr, "tekokanlegg", null, parenttagnode);
                                    AddNodeToJTTreeList(node, jtnewnode, dr, false, true);
                                }
                            }
                        }
                        else
                        {
                            DataSet ds = null;
                            // ISYE node types get their data from cISYEObject; all others come
                            // from getdlists.
                            if (parenttagnode.NodeType.StartsWith("ISYE"))
                            {
                                ds = cISYEObject.GetISYETreeDataset(parenttagnode);
                            }
                            else
                            {
                                ds = this.getdlists.ChilddataForTree(parenttagnode);
                            }
                            // Folders are added first so they appear above the other children.
                            if (ds.Tables.Contains("OBJFOLDERS"))
                            {
                                foreach (DataRow dr in ds.Tables["OBJFOLDERS"].Rows)
                                {
                                    cNodeType jtnewnode = new cNodeType(ActiveDatabase.DatabaseHandler, dr, ds.Tables["OBJFOLDERS"].TableName, null, parenttagnode);
                                    jtnewnode.ParentNodeCode = s_parentexpand;
                                    AddNodeToJTTreeList(node, jtnewnode, dr, false, true);
                                }
                            }
                            foreach (DataTable dt in ds.Tables)
                            {
                                // OBJFOLDERS is skipped here because it was already added above.
                                if (dt.TableName.ToUpper() != "OBJFOLDERS")
                                {
                                    foreach (DataRow dr in dt.Rows)
                                    {
                                        cNodeType jtnewnode = new cNodeType(ActiveDatabase.DatabaseHandler, dr, dt.TableName, null, parenttagnode);
                                        jtnewnode.ParentNodeCode = s_parentexpand;
                                        AddNodeToJTTreeList(node, jtnewnode, dr, false, true);
                                    }
                                }
                            }
                            ds.Dispose();
                        }
                    }
                }
                else
                {
                    // Depth limit reached: no children are loaded, and the method returns false.
                    b_ok = false;
                }
                this.EndUpdate();
                return b_ok;
            }
            return false;
        }

        public void RefreshTree()
        {
            // Refreshes the first selected node; nothing happens when nothing is selected.
            if (Selection.Count > 0)
            {
                RefreshTree(Selection[0]);
            }
        }

        public void RefreshTree(TreeListNode node)
        {
            // Drops the node's children, reloads them through Expand, and raises jttreeupdated
            // with the last remembered event type, or TreeNodeSelectedFromTree when none is
            // stored.
            if (!b_bounded && node !=null)
            {
                // Refreshing a root of a TEKOKOBJ tree reloads the whole in-memory table;
                // refreshing a deeper node reuses the loaded one.
                if (node.ParentNode == null && s_treelistname=="TEKOKOBJ" )
                {
                    // oppdatere tabellen som binder dataene
                    dt_boundeddata = new DataTable("tekokanlegg");
                    cJTTekOkData tekokdata = new cJTTekOkData();
                    tekokdata.GetAllTEkOkData(ref dt_boundeddata);
                    
                }


                string EventType = "TreeNodeSelectedFromTree";
                if (s_prev_event != null)
                {
                    EventType = s_prev_event;
                }
                // Clearing the children is what lets Expand query again.
                node.Nodes.Clear();
                Expand(node);
                TreeUpdated(new cJTEventArgs(EventType));
            }
        }

        #endregion treeviewmethods
        #region events

        #region jttreeupdated
        /// <summary>
        /// Raised by TreeUpdated with a cJTEventArgs whose EventNode is always filled in, possibly
        /// with null.
        /// </summary>
        public event System.EventHandler jttreeupdated;

        private void TreeUpdated(EventArgs e)
        {
            // Without subscribers nothing happens, and s_prev_event is not updated either.
            if (jttreeupdated != null)
            {
                // The cast requires a cJTEventArgs.
                cJTEventArgs jte = (cJTEventArgs)e;
                s_prev_event = jte.EventType;
                if (jte.EventNode == null)
                {
                    // An event created without a node gets the current selection, which is null
                    // when nothing is selected.
                    jte.EventNode = SelectedNode;
                }
                jttreeupdated(this, jte);
            }
        }
        #endregion jttreeupdated
        #endregion events

        #endregion datahandling

    }
}
