// Stand-in for the tree list control: nodes appended by the caller or built from a DataSource (KeyFieldName and
// ParentFieldName, or an object that serves its own children), shown through an inner tree view.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class TreeList : UserControl, ISupportInitialize
    {
        private readonly TreeView view;
        private readonly TreeListNodes nodes;
        private readonly TreeListColumnCollection columns;
        private readonly TreeListMultiSelection selection = new TreeListMultiSelection();
        private TreeListNode focusedNode;
                private object dataSource;
        private int nextId;
        private int lockCount;
        private object stateImageList, selectImageList;

        public TreeList()
        {
            view = new TreeView();
            view.Dock = DockStyle.Fill;
            view.HideSelection = false;
            view.ShowNodeToolTips = true;
            view.AfterSelect += OnViewAfterSelect;
            view.BeforeExpand += OnViewBeforeExpand;
            view.AfterExpand += (s, e) => { TreeListNode n = e.Node.Tag as TreeListNode; if (n != null) n.SetExpandedState(true); };
            view.AfterCollapse += (s, e) => { TreeListNode n = e.Node.Tag as TreeListNode; if (n != null) n.SetExpandedState(false); };
            view.AfterCheck += OnViewAfterCheck;
            view.NodeMouseClick += (s, e) => { if (e.Button == MouseButtons.Right) view.SelectedNode = e.Node; };
            view.DoubleClick += (s, e) => OnDoubleClick(e);
            view.Click += (s, e) => OnClick(e);
            view.MouseDown += (s, e) => OnMouseDown(e);
            view.MouseUp += (s, e) => OnMouseUp(e);
            view.MouseMove += (s, e) => OnMouseMove(e);
            view.KeyDown += (s, e) => OnKeyDown(e);
            view.KeyUp += (s, e) => OnKeyUp(e);
            view.KeyPress += (s, e) => OnKeyPress(e);
            view.DragEnter += (s, e) => OnDragEnter(e);
            view.DragOver += (s, e) => OnDragOver(e);
            view.DragDrop += (s, e) => OnDragDrop(e);
            view.DragLeave += (s, e) => OnDragLeave(e);
            view.AllowDrop = true;
            Controls.Add(view);
            nodes = new TreeListNodes(this);
            columns = new TreeListColumnCollection(this);
        }

        internal TreeNodeCollection TreeViewNodes { get { return view.Nodes; } }

        public TreeListNodes Nodes { get { return nodes; } }
        public TreeListColumnCollection Columns { get { return columns; } }
        public TreeListMultiSelection Selection { get { return selection; } }
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView();
        public TreeListOptionsBehavior OptionsBehavior { get; } = new TreeListOptionsBehavior();
        public TreeListOptionsSelection OptionsSelection { get; } = new TreeListOptionsSelection();
        public DevExpress.XtraEditors.Repository.RepositoryItemCollection RepositoryItems { get; } = new DevExpress.XtraEditors.Repository.RepositoryItemCollection();
        public object ColumnsImageList { get; set; }
        public LineStyle TreeLineStyle { get; set; }
        public int TreeLevelWidth { get { return view.Indent; } set { if (value > 0) view.Indent = value; } }
        public int RowHeight { get { return view.ItemHeight; } set { if (value > 0) view.ItemHeight = value; } }
        public string KeyFieldName { get; set; } = "ID";
        public string ParentFieldName { get; set; } = "ParentID";
        public object RootValue { get; set; } = 0;
        /// <summary>
        /// Setting DataMember does not rebuild the nodes here, unlike setting DataSource; the real
        /// tree list rebinds when either one changes.
        /// </summary>
        public string DataMember { get; set; }

        /// <summary>
        /// The inner tree view holds a single image list, so state images take its place and select
        /// images are used only when there are no state images; the real tree list shows both, with
        /// a state image beside the select image.
        /// </summary>
        public object StateImageList { get { return stateImageList; } set { stateImageList = value; view.ImageList = ImagesOf(value); } }
        public object SelectImageList { get { return selectImageList; } set { selectImageList = value; if (stateImageList == null) view.ImageList = ImagesOf(value); } }

        private static ImageList ImagesOf(object images)
        {
            ImageList l = images as ImageList;
            if (l != null || images == null) return l;
            ImageCollection c = images as ImageCollection;
            if (c == null) return null;
            l = new ImageList();
            foreach (Image i in c.Images) l.Images.Add(i);
            return l;
        }

        public event NodeEventHandler AfterFocusNode;
        public event BeforeExpandEventHandler BeforeExpand;
        public event CellValueChangedEventHandler CellValueChanging;
        public event NodeChangedEventHandler NodeChanged;
        public event EventHandler SelectionChanged;

        // ---- columns and values ----

        internal TreeListColumn ColumnOf(object columnID)
        {
            TreeListColumn c = columnID as TreeListColumn;
            if (c != null) return c;
            if (columnID is int) { int i = (int)columnID; return i >= 0 && i < columns.Count ? columns[i] : null; }
            string s = columnID as string;
            return s != null ? columns.ColumnByFieldName(s) ?? columns.ColumnByName(s) : null;
        }

        internal object GetNodeValue(TreeListNode node, TreeListColumn column)
        {
            object v;
            IVirtualTreeListData vd = node.DataRecord as IVirtualTreeListData;
            if (vd != null)
            {
                VirtualTreeGetCellValueInfo info = new VirtualTreeGetCellValueInfo(node.DataRecord, column);
                vd.VirtualTreeGetCellValue(info);
                v = info.CellData;
            }
            else if (node.DataRecord != null && !string.IsNullOrEmpty(column.FieldName))
                v = FieldValue(node.DataRecord, column.FieldName);
            else v = node.GetStoredValue(column.AbsoluteIndex);
            return v;
        }

        internal bool SetBoundValue(TreeListNode node, TreeListColumn column, object value)
        {
            IVirtualTreeListData vd = node.DataRecord as IVirtualTreeListData;
            if (vd != null)
            {
                vd.VirtualTreeSetCellValue(new VirtualTreeSetCellValueInfo(node.DataRecord, column, GetNodeValue(node, column), value));
                return true;
            }
            if (node.DataRecord == null || string.IsNullOrEmpty(column.FieldName)) return false;
            PropertyDescriptor p = TypeDescriptor.GetProperties(node.DataRecord).Find(column.FieldName, true);
            if (p == null || p.IsReadOnly) return false;
            p.SetValue(node.DataRecord, value);
            return true;
        }

        private static object FieldValue(object record, string fieldName)
        {
            PropertyDescriptor p = TypeDescriptor.GetProperties(record).Find(fieldName, true);
            return p != null ? p.GetValue(record) : null;
        }

        internal string GetDisplayText(TreeListNode node, TreeListColumn column)
        {
            object v = GetNodeValue(node, column);
            if (v == null || v == DBNull.Value) return "";
            return column.Format.IsEmpty ? Convert.ToString(v) : column.Format.GetDisplayText(v);
        }

        /// <summary>The text a node shows: its visible columns' texts (the first column when none is visible).</summary>
        internal string GetNodeText(TreeListNode node)
        {
            List<string> parts = new List<string>();
            foreach (TreeListColumn c in VisibleColumns) { string t = GetDisplayText(node, c); if (t.Length > 0) parts.Add(t); }
            if (parts.Count == 0 && columns.Count > 0 && VisibleColumns.Count == 0) parts.Add(GetDisplayText(node, columns[0]));
            if (parts.Count == 0 && columns.Count == 0) { object v = node.GetStoredValue(0); if (v != null) parts.Add(v.ToString()); }
            return string.Join("   ", parts);
        }

        public List<TreeListColumn> VisibleColumns
        {
            get
            {
                List<TreeListColumn> v = new List<TreeListColumn>();
                foreach (TreeListColumn c in columns) if (c.Visible) v.Add(c);
                v.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
                return v;
            }
        }

        internal void ColumnsChanged() { if (lockCount == 0) RefreshNodes(); }

        private void RefreshNodes() { foreach (TreeListNode n in AllNodes()) n.Refresh(); }

        // ---- nodes ----

        protected virtual TreeListNode CreateNode(int nodeID, TreeListNodes owner, object tag) { return new TreeListNode(nodeID, owner); }

        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode) { return AppendNode(nodeData, parentNode, null); }
        public TreeListNode AppendNode(object nodeData, TreeListNode parentNode, object tag)
        {
            TreeListNodes owner = parentNode != null ? parentNode.Nodes : nodes;
            TreeListNode n = CreateNode(nextId++, owner, tag);
            if (tag != null) n.Tag = tag;
            object[] data = nodeData as object[];
            if (data != null) n.SetValues(data);
            else if (nodeData is DataRow) n.SetValues(((DataRow)nodeData).ItemArray);
            else if (nodeData != null) n.DataRecord = nodeData;
            owner.AddNode(n);
            if (NodeChanged != null) NodeChanged(this, new NodeChangedEventArgs(n, NodeChangeTypeEnum.Add));
            return n;
        }

        internal void NodeRemoved(TreeListNode node)
        {
            selection.Remove(node);
            if (focusedNode == node || (focusedNode != null && focusedNode.HasAsParent(node))) FocusedNode = null;
        }

        public void ClearNodes() { nodes.Clear(); FocusedNode = null; }

        private IEnumerable<TreeListNode> AllNodes() { return Walk(nodes); }

        private static IEnumerable<TreeListNode> Walk(TreeListNodes list)
        {
            foreach (TreeListNode n in list)
            {
                yield return n;
                foreach (TreeListNode c in Walk(n.Nodes)) yield return c;
            }
        }

        public void BeginUpdate() { lockCount++; view.BeginUpdate(); }
        public void EndUpdate() { view.EndUpdate(); if (--lockCount <= 0) { lockCount = 0; RefreshNodes(); } }
        public void BeginUnboundLoad() { BeginUpdate(); }
        public void EndUnboundLoad() { EndUpdate(); }
        public void BeginInit() { }
        public void EndInit() { }
        public void EndCurrentEdit() { }

        // ---- data source ----

        [DefaultValue(null)]
        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; RefreshDataSource(); }
        }

        /// <summary>Builds the nodes from the data source: a self-serving object's children, or rows linked by key and parent fields.</summary>
        public void RefreshDataSource()
        {
            BeginUpdate();
            try
            {
                nodes.Clear();
                if (dataSource == null) return;
                IVirtualTreeListData root = dataSource as IVirtualTreeListData;
                if (root != null) { AddVirtualChildren(root, null); return; }
                IList list = ListBindingHelper.GetList(dataSource, DataMember) as IList;
                if (list == null) return;
                if (columns.Count == 0) PopulateColumns();
                Dictionary<string, TreeListNode> byKey = new Dictionary<string, TreeListNode>();
                List<object> pending = new List<object>();
                foreach (object r in list) pending.Add(r);
                bool progress = true;
                while (pending.Count > 0 && progress)
                {
                    progress = false;
                    for (int i = 0; i < pending.Count; i++)
                    {
                        object r = pending[i];
                        object parent = FieldValue(r, ParentFieldName);
                        string pk = Convert.ToString(parent);
                        TreeListNode pn = null;
                        bool isRoot = parent == null || parent == DBNull.Value || Equals(pk, Convert.ToString(RootValue));
                        if (!isRoot && !byKey.TryGetValue(pk, out pn)) continue;
                        TreeListNode n = AppendNode(r, pn);
                        string key = Convert.ToString(FieldValue(r, KeyFieldName));
                        if (!byKey.ContainsKey(key)) byKey[key] = n;
                        pending.RemoveAt(i--);
                        progress = true;
                    }
                }
                foreach (object r in pending) AppendNode(r, (TreeListNode)null);
            }
            finally { EndUpdate(); }
            if (nodes.Count > 0 && focusedNode == null) FocusedNode = nodes[0];
        }

        private void AddVirtualChildren(IVirtualTreeListData data, TreeListNode parent)
        {
            VirtualTreeGetChildNodesInfo info = new VirtualTreeGetChildNodesInfo(data);
            data.VirtualTreeGetChildNodes(info);
            if (info.Children == null) return;
            foreach (object child in info.Children)
            {
                TreeListNode n = AppendNode(child, parent);
                IVirtualTreeListData cd = child as IVirtualTreeListData;
                if (cd != null) AddVirtualChildren(cd, n);
            }
        }

        public void PopulateColumns()
        {
            IList list = dataSource != null && !(dataSource is IVirtualTreeListData) ? ListBindingHelper.GetList(dataSource, DataMember) as IList : null;
            if (list == null) return;
            columns.BeginUpdate();
            foreach (PropertyDescriptor p in ListBindingHelper.GetListItemProperties(list))
            {
                if (columns.ColumnByFieldName(p.Name) != null) continue;
                bool service = p.Name == KeyFieldName || p.Name == ParentFieldName;
                if (service && !OptionsBehavior.PopulateServiceColumns) continue;
                if (typeof(IList).IsAssignableFrom(p.PropertyType)) continue;
                TreeListColumn c = columns.AddField(p.Name);
                c.Caption = p.DisplayName;
                c.Visible = !service;
            }
            columns.EndUpdate();
        }

        // ---- focus, selection, check, expand ----

        public TreeListNode FocusedNode
        {
            get { return focusedNode; }
            set
            {
                if (focusedNode == value) return;
                focusedNode = value;
                if (value != null && view.SelectedNode != value.View) view.SelectedNode = value.View;
                selection.Clear();
                if (value != null) selection.Add(value);
                if (AfterFocusNode != null && value != null) AfterFocusNode(this, new NodeEventArgs(value));
                if (SelectionChanged != null) SelectionChanged(this, EventArgs.Empty);
            }
        }

        public void SetFocusedNode(TreeListNode node) { FocusedNode = node; }

        public void SelectNode(TreeListNode node) { if (node != null && !selection.Contains(node)) selection.Add(node); }
        internal void UnselectNode(TreeListNode node) { selection.Remove(node); }
        internal bool RaiseBeforeExpand(TreeListNode node)
        {
            if (BeforeExpand == null) return true;
            BeforeExpandEventArgs e = new BeforeExpandEventArgs(node);
            BeforeExpand(this, e);
            return e.CanExpand;
        }

        private void OnViewAfterSelect(object sender, TreeViewEventArgs e)
        {
            TreeListNode n = e.Node != null ? e.Node.Tag as TreeListNode : null;
            if (n != null) FocusedNode = n;
        }

        private void OnViewBeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            TreeListNode n = e.Node.Tag as TreeListNode;
            if (n == null) return;
            if (!RaiseBeforeExpand(n)) { e.Cancel = true; return; }
            if (n.Nodes.Count == 0 && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
            {
                n.HasChildren = false;
                if (n.Nodes.Count == 0) e.Cancel = true;
            }
        }

        private void OnViewAfterCheck(object sender, TreeViewEventArgs e)
        {
            TreeListNode n = e.Node.Tag as TreeListNode;
            if (n == null || n.Checked == e.Node.Checked) return;
            n.Checked = e.Node.Checked;
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            view.ContextMenuStrip = ContextMenuStrip;
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            view.CheckBoxes = OptionsView.ShowCheckBoxes;
            // Tree lines are turned on at every layout whatever TreeLineStyle holds; the style
            // value is kept but has no effect in this stub.
            view.ShowLines = true;
            base.OnLayout(e);
        }

        public interface IVirtualTreeListData
        {
            void VirtualTreeGetChildNodes(VirtualTreeGetChildNodesInfo info);
            void VirtualTreeGetCellValue(VirtualTreeGetCellValueInfo info);
            void VirtualTreeSetCellValue(VirtualTreeSetCellValueInfo info);
        }
    }

    public class TreeListMultiSelection : System.Collections.ObjectModel.Collection<TreeListNode>
    {
    }

    public enum LineStyle { Percent50 = 1 }
    public class TreeListOptionsView
    {
        public bool ShowCheckBoxes { get; set; }
        public bool ShowIndicator { get; set; } = true;
        public bool AutoWidth { get; set; } = true;
    }

    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public bool AutoChangeParent { get; set; } = true;
        public bool PopulateServiceColumns { get; set; }
    }

    public class TreeListOptionsSelection
    {
        public bool MultiSelect { get; set; }
    }
}
