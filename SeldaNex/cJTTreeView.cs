using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using JTDBConn;
using WELDEBEX;

namespace SeldaNex
{
    /// <summary>
    /// The navigation tree of the older windows: a TreeView whose nodes carry a WELDEBEX.cNodeType
    /// in Tag and whose children are read from the database when a node is first expanded (a node
    /// holds one "Child" placeholder until then). cLOVTree builds its lists of values on it, the
    /// navigation bar and the report wizard show it.
    /// </summary>
    public class cJTTreeView : TreeView, QuadaNix.IJTHasPopUp
    {
        /// <summary>Raised with a cJTEventArgs after an event on the tree that the host should follow.</summary>
        public event EventHandler jttreeupdated;
        /// <summary>Raised after a node is expanded; the cJTEventArgs' EventObject is the TreeNode.</summary>
        public event EventHandler jtafterexpand;

        private bool b_islov = false;
        private string s_lovtree = "";
        private string s_module = null;
        private cJTImageList jtimagelist = null;
        private cJTGetDataLists getdlists = new cJTGetDataLists();
        private string s_prev_event = null;
        private ArrayList al_found = new ArrayList();
        private int i_found = -1;
        private string s_findtext = "";
        private cJTPopupMenu mnu_popup_tree;

        public cJTTreeView()
            : this(false)
        {
        }

        /// <summary>
        /// b_lov marks a tree shown as a list of values: selecting a node there raises no
        /// jttreeupdated, the host reads the choice itself.
        /// </summary>
        public cJTTreeView(bool b_lov)
        {
            b_islov = b_lov;
            HideSelection = false;
            BeforeExpand += new TreeViewCancelEventHandler(cJTTreeView_BeforeExpand);
            AfterExpand += new TreeViewEventHandler(cJTTreeView_AfterExpand);
            AfterSelect += new TreeViewEventHandler(cJTTreeView_AfterSelect);
            // The node's menu (jtmenyelementer's POPUP rows), as cJTTreeList gives it; its clicks come back to ViewJTItem.
            mnu_popup_tree = new cJTPopupMenu("treeview", this);
            ContextMenuStrip = mnu_popup_tree;
            mnu_popup_tree.Opening += new System.ComponentModel.CancelEventHandler(mnu_popup_tree_Opening);
        }

        /// <summary>
        /// List-of-values trees never show the menu. Otherwise the menu is rebuilt for the selected
        /// node, or emptied when nothing is selected.
        /// </summary>
        private void mnu_popup_tree_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (b_islov)
            {
                e.Cancel = true;
            }
            else if (SelectedNode != null && SelectedNode.Tag is cNodeType)
            {
                mnu_popup_tree.UpdatePUMenu(cActiveConn.ActiveConn, (cNodeType)SelectedNode.Tag, false, null);
            }
            else
            {
                mnu_popup_tree.Items.Clear();
            }
        }

        public string LOVTree
        {
            get { return s_lovtree; }
            set { s_lovtree = value; }
        }

        /// <summary>The module (navigation bar group) the tree belongs to.</summary>
        public string ISYModule
        {
            get { return s_module; }
            set { s_module = value; }
        }

        /// <summary>Forwarded to the data-list helper, so that child queries follow the same setting.</summary>
        public bool ExpandListData
        {
            get { return getdlists.ExpandListData; }
            set { getdlists.ExpandListData = value; }
        }

        /// <summary>The icons of the nodes; setting it loads the tree icons into it.</summary>
        public cJTImageList JTImageList
        {
            get { return jtimagelist; }
            set
            {
                jtimagelist = value;
                if (jtimagelist != null)
                {
                    jtimagelist.LoadTreeIcons();
                    ImageList = jtimagelist.JTImageList;
                }
            }
        }

        /// <summary>"hit / hits" of the last Search, FindNext or FindPrevious.</summary>
        public string FindText
        {
            get { return s_findtext; }
        }

        public TreeNode AddNodeToJTTreeView(cNodeType jtnewnode)
        {
            return AddNodeToJTTreeView(null, jtnewnode);
        }

        /// <summary>
        /// Adds a node for jtnewnode under parent (a root node when parent is null), with the
        /// node's icon and a placeholder child, so that it can be expanded. Nodes that may not be
        /// shown are skipped (null is returned).
        /// </summary>
        public TreeNode AddNodeToJTTreeView(TreeNode parent, cNodeType jtnewnode)
        {
            if (!jtnewnode.AllowShow)
            {
                return null;
            }
            jtnewnode.ShownIn = "Tree";
            TreeNode tn = new TreeNode(jtnewnode.ToString());
            tn.Tag = jtnewnode;
            // Folders share codes, so their key also holds type and category.
            if (jtnewnode.NodeType == "OBJFOLDERS")
                tn.Name = jtnewnode.NodeCode + jtnewnode.NodeType + jtnewnode.ObjectCategory;
            else
                tn.Name = jtnewnode.NodeCode;
            if (jtimagelist != null && jtnewnode.NodeIconName != null && jtnewnode.NodeIconName.Length > 0)
            {
                tn.ImageIndex = jtimagelist.GetImageListIndex(jtnewnode.NodeIconName);
                tn.SelectedImageIndex = tn.ImageIndex;
            }
            else if (jtnewnode.NodeIcon > -1)
            {
                tn.ImageIndex = jtnewnode.NodeIcon;
                tn.SelectedImageIndex = jtnewnode.NodeIcon;
            }
            tn.Nodes.Add(NewPlaceholder());
            if (parent == null)
                Nodes.Add(tn);
            else
                parent.Nodes.Add(tn);
            return tn;
        }

        private static TreeNode NewPlaceholder()
        {
            TreeNode tn = new TreeNode("Child");
            tn.Tag = new cNodeType("Child");
            return tn;
        }

        private static bool HasPlaceholder(TreeNode node)
        {
            return node.Nodes.Count == 1 && node.Nodes[0].Tag is cNodeType && ((cNodeType)node.Nodes[0].Tag).NodeType == "DUMMY";
        }

        private void cJTTreeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            if (HasPlaceholder(e.Node))
            {
                LoadChildren(e.Node);
            }
        }

        private void cJTTreeView_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (jtafterexpand != null)
            {
                jtafterexpand(this, new cJTEventArgs("AfterExpand", e.Node, "TreeNode"));
            }
        }

        private void cJTTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!b_islov)
            {
                TreeUpdated(new cJTEventArgs("TreeNodeSelectedFromTree"));
            }
        }

        /// <summary>
        /// Replaces the children of node with those the database holds for its cNodeType.
        /// Analysis rows keep their own parent and are added only under it.
        /// </summary>
        private void LoadChildren(TreeNode node)
        {
            cNodeType nodetype = node.Tag as cNodeType;
            if (nodetype == null)
            {
                return;
            }
            BeginUpdate();
            try
            {
                node.Nodes.Clear();
                DataSet ds = getdlists.ChilddataForTree(nodetype);
                if (ds != null)
                {
                    foreach (DataTable tbl in ds.Tables)
                    {
                        foreach (DataRow dr in tbl.Rows)
                        {
                            cNodeType newnodetype = new cNodeType(cActiveConn.ActiveConn, dr, tbl.TableName);
                            if (tbl.TableName.ToLower() == "t163rcm_analyse")
                            {
                                if (newnodetype.ParentNodeCode != nodetype.NodeCode)
                                    continue;
                            }
                            else
                            {
                                newnodetype.ParentNodeCode = nodetype.NodeCode;
                            }
                            AddNodeToJTTreeView(node, newnodetype);
                        }
                    }
                    ds.Dispose();
                }
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Reloads the children of the selected node and raises jttreeupdated with the last list
        /// event, or with a tree selection event if there was none.
        /// </summary>
        public void RefreshTree()
        {
            TreeNode node = SelectedNode;
            if (node != null)
            {
                LoadChildren(node);
                node.Expand();
                TreeUpdated(new cJTEventArgs(s_prev_event != null ? s_prev_event : "TreeNodeSelectedFromTree"));
            }
        }

        /// <summary>
        /// "Hide" + category: takes the folder nodes of that category out of the tree.
        /// </summary>
        public void RemoveFolderNodes(string s_param)
        {
            string s_category = s_param.Substring(4);
            foreach (TreeNode tn in FindNodes(Nodes, null))
            {
                cNodeType nt = tn.Tag as cNodeType;
                if (nt != null && nt.NodeType == "OBJFOLDERS" && nt.ObjectCategory == s_category)
                {
                    tn.Remove();
                }
            }
        }

        /// <summary>
        /// Follows a change made in the user administration: "Delete" and "Free" take the node
        /// s_param2 out of the tree, every other change reloads the selected node.
        /// </summary>
        public void UpdateUserTree(string s_event, string s_param, string s_param2)
        {
            if (s_event == "Delete" || s_event == "Free")
            {
                foreach (TreeNode tn in FindNodes(Nodes, s_param2))
                {
                    tn.Remove();
                }
            }
            else
            {
                RefreshTree();
            }
        }

        /// <summary>
        /// After the detail view of the selected node is saved: its parent's children are read
        /// again, so the node shows its new name, and the node is selected again.
        /// </summary>
        public void UpdateCurrentNode(cDBConn conn)
        {
            TreeNode node = SelectedNode;
            if (node == null || !(node.Tag is cNodeType))
            {
                return;
            }
            string s_code = ((cNodeType)node.Tag).NodeCode;
            TreeNode parent = node.Parent;
            if (parent == null)
            {
                node.Text = node.Tag.ToString();
                return;
            }
            LoadChildren(parent);
            GoToNode(parent.Nodes, s_code);
        }

        /// <summary>The selected node was renamed: it takes its new name from the database.</summary>
        public void RenameNode()
        {
            UpdateCurrentNode(cActiveConn.ActiveConn);
        }

        /// <summary>Selects the first loaded node under nodes with the given code.</summary>
        public bool GoToNode(TreeNodeCollection nodes, string s_code)
        {
            ArrayList found = FindNodes(nodes, s_code);
            if (found.Count == 0)
            {
                return false;
            }
            SelectNode((TreeNode)found[0]);
            return true;
        }

        /// <summary>
        /// Selects the node of jtnode (chosen in a list, s_from). When it is not loaded yet, its
        /// parent is expanded first.
        /// </summary>
        public bool GoToNode(TreeNodeCollection nodes, cNodeType jtnode, string s_from)
        {
            if (GoToNode(nodes, jtnode.NodeCode))
            {
                return true;
            }
            ArrayList parents = FindNodes(nodes, jtnode.ParentNodeCode);
            if (parents.Count > 0)
            {
                ((TreeNode)parents[0]).Expand();
                return GoToNode(((TreeNode)parents[0]).Nodes, jtnode.NodeCode);
            }
            return false;
        }

        /// <summary>Selects the node with the given code and reloads its children.</summary>
        public void FindTreeNode(string s_code)
        {
            if (GoToNode(Nodes, s_code))
            {
                RefreshTree();
            }
        }

        /// <summary>
        /// Follows a change made in a list: "Delete" takes jtnode out of the tree, "ListNodeUpdated"
        /// reloads the loaded nodes of jtnode from their parents (not a parent the selected node lies under), any other event reloads the selected node.
        /// </summary>
        public void UpdateTreeFromList(ArrayList al_nodes, cNodeType jtnode, string s_event)
        {
            if (s_event == "Delete")
            {
                foreach (TreeNode tn in FindNodes(Nodes, jtnode.NodeCode))
                {
                    tn.Remove();
                }
            }
            else if (s_event == "ListNodeUpdated")
            {
                foreach (TreeNode tn in FindNodes(Nodes, jtnode.NodeCode))
                {
                    if (tn.Parent != null && (SelectedNode == null || !SelectedNode.FullPath.StartsWith(tn.Parent.FullPath + PathSeparator)))
                    {
                        LoadChildren(tn.Parent);
                    }
                }
            }
            else
            {
                RefreshTree();
            }
        }

        /// <summary>
        /// Runs a menu or tree event on the selected node through cJTEvent; its finish raises
        /// jttreeupdated. A "ShowList..." event is remembered, so that RefreshTree replays it.
        /// "NodeAdded", a window's first save that the explorer hands on (a window that the
        /// ribbon's New opened), is followed as that of a window opened here; that window was opened
        /// on no node, so with an object's node selected its siblings are read again (it stays selected).
        /// </summary>
        public void ViewJTItem(string s_event)
        {
            if (SelectedNode == null || !(SelectedNode.Tag is cNodeType))
            {
                return;
            }
            if (s_event == "NodeAdded")
            {
                if (SelectedNode.Parent != null)
                    UpdateCurrentNode(cActiveConn.ActiveConn);
                else
                    RefreshTree();
                return;
            }
            ArrayList objects = new ArrayList();
            objects.Add(SelectedNode.Tag);
            if (s_event == "Cut")
            {
                cClipBoard.CutItem = this;
            }
            cJTEvent newevent = new cJTEvent(cActiveConn.ActiveConn, this);
            newevent.jteventfinished += new EventHandler(newevent_jteventfinished);
            newevent.PerformEvent(s_event, objects);
            if (s_event.StartsWith("ShowList"))
            {
                s_prev_event = s_event;
            }
        }

        private void newevent_jteventfinished(object sender, EventArgs e)
        {
            string s_type = ((cJTEventArgs)e).EventType;
            // An object window's Save gives the selected node its name from the database, its Delete takes the node out,
            // its first Save of a new object (opened by New on the selected node) reloads the selected node and its list.
            if (s_type == "NodeUpdated")
            {
                UpdateCurrentNode(cActiveConn.ActiveConn);
            }
            else if (s_type == "NodeDeleted" && ((cJTEventArgs)e).EventNode != null)
            {
                UpdateTreeFromList(null, ((cJTEventArgs)e).EventNode, "Delete");
            }
            else if (s_type == "NodeAdded")
            {
                UpdateTreeFromList(null, ((cJTEventArgs)e).EventNode, "Add");
            }
            if (s_type == "AddNewTreeNode" || s_type == "NodeDeleted" || s_type == "AddPastedNode" || s_type == "NodeAdded")
            {
                return;
            }
            // A moved individual refreshes the tree's node and its list, as the list's own move
            // ends in (QuadaNix's cJTListGrid.ListUpdated), instead of coming back as a new move.
            if (s_type.IndexOf("MoveIndivid") > -1)
            {
                RefreshTree();
                return;
            }
            TreeUpdated(e);
        }

        /// <summary>The loaded node under start (start itself included) with the given code, or null.</summary>
        public TreeNode JTGoToCode(TreeNode start, string s_code)
        {
            if (start.Tag is cNodeType && ((cNodeType)start.Tag).NodeCode == s_code)
            {
                return start;
            }
            ArrayList found = FindNodes(start.Nodes, s_code);
            return found.Count > 0 ? (TreeNode)found[0] : null;
        }

        /// <summary>
        /// Finds the loaded nodes of the module whose text holds s_search (case ignored) and
        /// selects the first. Returns the number of hits.
        /// </summary>
        public int Search(string s_search, string s_type)
        {
            al_found.Clear();
            i_found = -1;
            string s_lower = s_search.ToLower();
            foreach (TreeNode tn in FindNodes(Nodes, null))
            {
                if (tn.Tag is cNodeType && ((cNodeType)tn.Tag).NodeType != "DUMMY" && tn.Text.ToLower().IndexOf(s_lower) > -1)
                {
                    al_found.Add(tn);
                }
            }
            if (al_found.Count > 0)
            {
                FindNext();
            }
            else
            {
                s_findtext = "0 / 0";
            }
            return al_found.Count;
        }

        public void FindNext()
        {
            if (al_found.Count > 0)
            {
                i_found = (i_found + 1) % al_found.Count;
                ShowFound();
            }
        }

        public void FindPrevious()
        {
            if (al_found.Count > 0)
            {
                i_found = (i_found + al_found.Count - 1) % al_found.Count;
                ShowFound();
            }
        }

        private void ShowFound()
        {
            SelectNode((TreeNode)al_found[i_found]);
            s_findtext = (i_found + 1).ToString() + " / " + al_found.Count.ToString();
        }

        private void SelectNode(TreeNode tn)
        {
            SelectedNode = tn;
            tn.EnsureVisible();
        }

        /// <summary>All loaded nodes under nodes (depth first), or those with the code s_code.</summary>
        private static ArrayList FindNodes(TreeNodeCollection nodes, string s_code)
        {
            ArrayList found = new ArrayList();
            foreach (TreeNode tn in nodes)
            {
                if (s_code == null || (tn.Tag is cNodeType && ((cNodeType)tn.Tag).NodeCode == s_code && ((cNodeType)tn.Tag).NodeType != "DUMMY"))
                {
                    found.Add(tn);
                }
                found.AddRange(FindNodes(tn.Nodes, s_code));
            }
            return found;
        }

        /// <summary>
        /// Only when there are subscribers: stores a list event (a selection, a "ShowList...") for
        /// later refreshes (not a window's Close, which would leave RefreshTree's list as it was),
        /// fills in the selected node when the event has none, and raises jttreeupdated.
        /// </summary>
        private void TreeUpdated(EventArgs e)
        {
            if (jttreeupdated != null)
            {
                cJTEventArgs ea = (cJTEventArgs)e;
                if (ea.EventType == "TreeNodeSelectedFromTree" || ea.EventType.StartsWith("ShowList"))
                    s_prev_event = ea.EventType;
                if (ea.EventNode == null && SelectedNode != null)
                {
                    ea.EventNode = SelectedNode.Tag as cNodeType;
                }
                jttreeupdated(this, ea);
            }
        }
    }
}
