using FDVSQL;
using DevExpress.XtraTreeList.Nodes;

namespace QuadaNix
{
	/// <summary>
	/// Summary description for cTreeListNode.
	/// </summary>
	public class cTreeListNode:TreeListNode	
	//
	// in order to access treelistnodes instead of datarows we need
	// a way to store some more info on each node... and this is the
	// simplest way to do it..
	//
	{
        public cTreeListNode(int id, DevExpress.XtraTreeList.Nodes.TreeListNodes owner, cNodeType NewNode)
            : base(id, owner)

		{
			// Same key rule as cTreeNode: folder nodes add type and category so that column 0
			// keeps its value distinct.
			if (NewNode.NodeType=="OBJFOLDERS")
				this.SetValue(0,NewNode.NodeCode + NewNode.NodeType + NewNode.ObjectCategory); 
			else
				this.SetValue(0,NewNode.NodeCode);

			// Keeps the node type on the tree node so it can be read without a data row.
			this.Tag=NewNode;
			this.SelectImageIndex=1;
		}
	}
}
