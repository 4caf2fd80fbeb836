/*
 * Tree view node that keeps its cNodeType in Tag. OBJFOLDERS nodes are named code + type +
 * category; all other nodes use the node code alone.
 */
using System.Windows.Forms;
using FDVLib;
using FDVSQL;

namespace QuadaNix
{
	/// <summary>
	/// Summary description for cTreeNode.
	/// </summary>
	public class cTreeNode:TreeNode
	{
		public cTreeNode(cNodeType NewNode):base(NewNode.ToString())
		{
			RefreshAllowed=NewNode.RefreshAllowed;

			Tag=NewNode;
			if (NewNode.NodeType=="OBJFOLDERS")
				Name=NewNode.NodeCode + NewNode.NodeType + NewNode.ObjectCategory; 
			else
				Name=NewNode.NodeCode;
			this.SelectedImageIndex=1;
			this.NodeFont=cJTFonts.JTFont;
		}

		public cTreeNode()
		{}
		public bool RefreshAllowed
		{
			get;
			set;
		}
	}
}
