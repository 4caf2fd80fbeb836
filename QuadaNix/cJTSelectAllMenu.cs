/*
 * Builds a context menu with two items whose display text is looked up through cJTApplicationText
 * and whose Tag strings identify the action.
 */
using FDVLib;
using QuadaNix;
using System.Windows.Forms;

namespace QuadaNix
{
	public class cJTSelectAllMenu : ContextMenuStrip
	{
		public cJTSelectAllMenu(string s_name)
		{
			this.Name = s_name;
			ToolStripMenuItem menuItem = null;

			menuItem = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MSelectAll"));
			// The fixed Tag tells the items apart regardless of the looked-up display text.
			menuItem.Tag = "SelectAll";
			this.Items.Add(menuItem);
			menuItem = null;

			menuItem = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MUnSelectAll"));
			menuItem.Tag = "UnSelectAll";
			this.Items.Add(menuItem);
			menuItem = null;
		}
	}
}
