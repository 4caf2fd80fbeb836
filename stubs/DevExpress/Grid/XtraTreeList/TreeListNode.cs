// Stand-in for the tree list's nodes: cell values (by column), children, check and image state; each node is
// shown by a tree view node of its tree list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode
    {
        private readonly TreeListNodes nodes;
        private readonly List<object> values = new List<object>();
        private bool isChecked;
        private bool expanded;
        private int imageIndex = -1, selectImageIndex = -1, stateImageIndex = -1;
        internal readonly TreeNode View;
        internal object DataRecord;

        public TreeListNode(int id, TreeListNodes owner)
        {
            Id = id;
            Owner = owner;
            nodes = new TreeListNodes(owner != null ? owner.TreeList : null, this);
            View = new TreeNode();
            View.Tag = this;
        }

        public int Id { get; private set; }
        public TreeListNodes Owner { get; internal set; }
        public TreeListNodes Nodes { get { return nodes; } }
        public TreeList TreeList { get { return Owner != null ? Owner.TreeList : null; } }
        public TreeListNode ParentNode { get { return Owner != null ? Owner.ParentNode : null; } }
        public object Tag { get; set; }
        public bool HasChildren { get { return nodes.Count > 0 || hasChildren; } set { hasChildren = value; Refresh(); } }
        private bool hasChildren;
        public bool Selected
        {
            get { return TreeList != null && TreeList.Selection.Contains(this); }
            set
            {
                TreeList t = TreeList;
                if (t == null) return;
                if (!value) t.UnselectNode(this);
                else if (t.OptionsSelection.MultiSelect) t.SelectNode(this);
                else t.FocusedNode = this;
            }
        }

        public bool Checked
        {
            get { return isChecked; }
            set { isChecked = value; if (View.Checked != value) View.Checked = value; }
        }

        public bool Expanded
        {
            get { return expanded; }
            // Only expanding asks the tree list first; collapsing raises no event in this stub,
            // whereas DevExpress raises its collapse events too.
            set
            {
                if (expanded == value) return;
                if (value && TreeList != null && !TreeList.RaiseBeforeExpand(this)) return;
                expanded = value;
                if (value) View.Expand(); else View.Collapse();
            }
        }

        internal void SetExpandedState(bool value) { expanded = value; }

        public int ImageIndex { get { return imageIndex; } set { imageIndex = value; Refresh(); } }
        public int SelectImageIndex { get { return selectImageIndex; } set { selectImageIndex = value; Refresh(); } }
        public int StateImageIndex { get { return stateImageIndex; } set { stateImageIndex = value; Refresh(); } }

        public object this[object columnID] { get { return GetValue(columnID); } set { SetValue(columnID, value); } }

        public object GetValue(object columnID)
        {
            TreeList t = TreeList;
            TreeListColumn c = t != null ? t.ColumnOf(columnID) : null;
            if (c != null && t != null) return t.GetNodeValue(this, c);
            int i = columnID is int ? (int)columnID : -1;
            return i >= 0 && i < values.Count ? values[i] : null;
        }

        public void SetValue(object columnID, object value)
        {
            TreeList t = TreeList;
            TreeListColumn c = t != null ? t.ColumnOf(columnID) : null;
            int i = c != null ? c.AbsoluteIndex : columnID is int ? (int)columnID : -1;
            if (c != null && t != null && t.SetBoundValue(this, c, value)) { Refresh(); return; }
            if (i < 0) return;
            while (values.Count <= i) values.Add(null);
            values[i] = value;
            Refresh();
        }

        internal object GetStoredValue(int index) { return index >= 0 && index < values.Count ? values[index] : null; }

        internal void SetValues(object[] data)
        {
            values.Clear();
            if (data != null) values.AddRange(data);
        }

        internal bool HasAsParent(TreeListNode node) { for (TreeListNode p = ParentNode; p != null; p = p.ParentNode) if (p == node) return true; return false; }

        /// <summary>Shows the node's text, images and lazy-load marker in its tree view node.</summary>
        internal void Refresh()
        {
            TreeList t = TreeList;
            if (t == null) return;
            View.Text = t.GetNodeText(this);
            int img = stateImageIndex >= 0 ? stateImageIndex : imageIndex;
            View.ImageIndex = img;
            View.SelectedImageIndex = selectImageIndex >= 0 ? selectImageIndex : img;
            bool marker = hasChildren && nodes.Count == 0;
            if (marker && View.Nodes.Count == 0) View.Nodes.Add(new TreeNode());
            else if (!marker && nodes.Count == 0 && View.Nodes.Count > 0) View.Nodes.Clear();
        }

        public override string ToString() { return View.Text; }
    }

    public class TreeListNodes : IEnumerable
    {
        private readonly List<TreeListNode> list = new List<TreeListNode>();

        public TreeListNodes(TreeList treeList) : this(treeList, null) { }
        internal TreeListNodes(TreeList treeList, TreeListNode parentNode) { TreeList = treeList; ParentNode = parentNode; }

        public TreeList TreeList { get; internal set; }
        public TreeListNode ParentNode { get; private set; }
        public int Count { get { return list.Count; } }
        public TreeListNode this[int index] { get { return list[index]; } }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }

        internal void AddNode(TreeListNode node)
        {
            node.Owner = this;
            list.Add(node);
            TreeNodeCollection target = ParentNode != null ? ParentNode.View.Nodes : TreeList != null ? TreeList.TreeViewNodes : null;
            if (ParentNode != null && ParentNode.View.Nodes.Count == 1 && ParentNode.View.Nodes[0].Tag == null) ParentNode.View.Nodes.Clear();
            if (target != null) target.Add(node.View);
            node.Refresh();
        }

        public void Remove(TreeListNode node)
        {
            if (!list.Remove(node)) return;
            node.View.Remove();
            if (TreeList != null) TreeList.NodeRemoved(node);
        }

        public void Clear()
        {
            foreach (TreeListNode n in list.ToArray()) Remove(n);
        }
    }
}
