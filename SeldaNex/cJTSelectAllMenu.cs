/*
 * Context menu with two items, select all and unselect all, captioned from application messages
 * and tagged with fixed keys for whatever handles the clicks.
 */
using System.Windows.Forms;
using JTLib;
using WELDEBEX;

namespace SeldaNex
{
	public class cJTSelectAllMenu : ContextMenuStrip
  {
    public cJTSelectAllMenu(string s_name)
		: base()
    {
      this.Name = s_name;
      ToolStripMenuItem it_new = null;
      it_new = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MSelectAll"));
      // The Tag stays the same whatever language the caption text comes in.
      it_new.Tag = "SelectAll";
      this.Items.Add(it_new);
      it_new = null;

      it_new = new ToolStripMenuItem(cJTApplicationText.GetUserMessage("MUnSelectAll"));
      it_new.Tag = "UnSelectAll";
      this.Items.Add(it_new);
      it_new = null;

    }
  }
}
