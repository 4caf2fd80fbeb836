// Stand-in for the tree list's event arguments and handlers, and the infos of a self-serving data object.
using System;
using System.Collections;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
    public delegate void BeforeExpandEventHandler(object sender, BeforeExpandEventArgs e);
    public delegate void NodeChangedEventHandler(object sender, NodeChangedEventArgs e);

    /// <summary>
    /// Only Add and CheckedState are defined here; the DevExpress enumeration has further change
    /// types.
    /// </summary>
    public enum NodeChangeTypeEnum { Add, CheckedState = 3 }

    public class NodeEventArgs : EventArgs
    {
        public NodeEventArgs(TreeListNode node) { Node = node; }
        public TreeListNode Node { get; private set; }
    }

    public class BeforeExpandEventArgs : NodeEventArgs
    {
        public BeforeExpandEventArgs(TreeListNode node) : base(node) { CanExpand = true; }
        public bool CanExpand { get; set; }
    }

    public class NodeChangedEventArgs : NodeEventArgs
    {
        public NodeChangedEventArgs(TreeListNode node, NodeChangeTypeEnum changeType) : base(node) { ChangeType = changeType; }
        public NodeChangeTypeEnum ChangeType { get; private set; }
    }

    public class GetNodeDisplayValueEventArgs : NodeEventArgs
    {
        public GetNodeDisplayValueEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; private set; }
        public object Value { get; set; }
    }

    public class VirtualTreeGetChildNodesInfo
    {
        public VirtualTreeGetChildNodesInfo(object node) { Node = node; }
        public object Node { get; private set; }
        public IEnumerable Children { get; set; }
    }

    public class VirtualTreeGetCellValueInfo
    {
        public VirtualTreeGetCellValueInfo(object node, TreeListColumn column) { Node = node; Column = column; }
        public object Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object CellData { get; set; }
    }

    public class VirtualTreeSetCellValueInfo
    {
        /// <summary>
        /// The oldCellData argument is dropped, so this stub has no OldCellData property, which the
        /// DevExpress class exposes.
        /// </summary>
        public VirtualTreeSetCellValueInfo(object node, TreeListColumn column, object oldCellData, object newCellData)
        {
            Node = node; Column = column; NewCellData = newCellData;
        }
        public object Node { get; private set; }
        public TreeListColumn Column { get; private set; }
        public object NewCellData { get; private set; }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    // The tree list's cell-value arguments stand beside the nodes: callers that use the grid's arguments of
    // the same name import the tree list namespace too, and only the tree list's callers import this one.
    using DevExpress.XtraTreeList.Columns;

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CellValueChangedEventArgs : NodeEventArgs
    {
        public CellValueChangedEventArgs(TreeListNode node, TreeListColumn column, object value) : base(node) { Column = column; Value = value; }
        public TreeListColumn Column { get; private set; }
        public object Value { get; private set; }
    }
}
