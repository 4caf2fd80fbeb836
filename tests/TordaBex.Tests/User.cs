using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace TordaBex.Tests
{
    /// <summary>
    /// What a user clicks in the main window (SeldaNex.ISYMain, BehindLicence.Open("FENRIVIO").Form):
    /// the one shared helper of the job tests. Each step goes through the control's own events, as
    /// the click does; none calls a handler by name.
    ///
    ///     var main = (SeldaNex.ISYMain)start.Form;
    ///     User.Module(main, "Mine mapper");                  // a navigator group
    ///     User.Node(main, "Alle eiendommer", "Eiendom 1");   // expanded on the way, the last selected
    ///     User.Menu(User.Tree(main), "New_PRO");             // the tree's right-click menu
    ///     User.Row(User.List(main), "Eiendom 1", true);      // a list row, double-clicked
    ///     User.Click(main, "Save");                          // a ribbon item
    /// </summary>
    internal static class User
    {
        /// <summary>The ribbon item whose Tag is <paramref name="tag"/> (the ribbon as it is now: it changes with the node).</summary>
        public static DevExpress.XtraBars.BarItem RibbonItem(SeldaNex.ISYMain main, string tag)
        {
            var item = main.Ribbon.Items.Cast<DevExpress.XtraBars.BarItem>().FirstOrDefault(i => tag == Convert.ToString(i.Tag));
            if (item == null)
                throw new InvalidOperationException("No ribbon item " + tag + " (there are: " + string.Join(", ", main.Ribbon.Items.Cast<DevExpress.XtraBars.BarItem>().Select(i => i.Tag)) + ")");
            return item;
        }

        /// <summary>Clicks the ribbon item whose Tag is <paramref name="tag"/>.</summary>
        public static void Click(SeldaNex.ISYMain main, string tag)
        {
            RibbonItem(main, tag).PerformClick();
        }

        /// <summary>
        /// Clicks the item whose Tag is <paramref name="tag"/> in the ribbon or a toolbar (a bar
        /// manager's bar) of another window (an object window, a dialog).
        /// </summary>
        public static void Click(Form window, string tag)
        {
            var items = WindowParts.All<DevExpress.XtraBars.Ribbon.RibbonControl>(window).SelectMany(r => r.Items.Cast<DevExpress.XtraBars.BarItem>())
                .Concat(WindowParts.All<Control>(window).SelectMany(c => c.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                    .Where(f => f.FieldType == typeof(DevExpress.XtraBars.BarManager)).Select(f => (DevExpress.XtraBars.BarManager)f.GetValue(c)))
                    .Where(m => m != null).SelectMany(m => m.Items.Cast<DevExpress.XtraBars.BarItem>())).ToList();
            var item = items.FirstOrDefault(i => tag == Convert.ToString(i.Tag));
            if (item == null)
                throw new InvalidOperationException("No item " + tag + " in " + window.GetType().Name + "'s ribbon (there are: " + string.Join(", ", items.Select(i => i.Tag)) + ")");
            item.PerformClick();
        }

        /// <summary>Types <paramref name="value"/> into the field named <paramref name="field"/> (a layout's field is named as its column; a text field key by key).</summary>
        public static void Type(Control window, string field, string value)
        {
            Control control = WindowParts.All<Control>(window).FirstOrDefault(c => c.Name == field);
            if (control == null)
            {
                // A card's vertical grid: the line of the field, edited in its value cell.
                var line = WindowParts.All<DataGridView>(window).SelectMany(g => g.Rows.Cast<DataGridViewRow>())
                    .FirstOrDefault(r => r.Tag is DevExpress.XtraVerticalGrid.Rows.BaseRow && ((DevExpress.XtraVerticalGrid.Rows.BaseRow)r.Tag).Properties.FieldName == field);
                if (line == null)
                    throw new InvalidOperationException("No field " + field + " in " + window.GetType().Name);
                line.Cells[1].Value = value;
                typeof(DataGridView).GetMethod("OnCellEndEdit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(line.DataGridView, new object[] { new DataGridViewCellEventArgs(1, line.Index) });
                return;
            }
            if (control is DevExpress.XtraEditors.TextEdit)
                Keystrokes(window, field, value);
            else if (control is DevExpress.XtraEditors.BaseEdit)
                ((DevExpress.XtraEditors.BaseEdit)control).EditValue = value;
            else
                control.Text = value;
        }

        /// <summary>
        /// Types <paramref name="text"/> into the text box of the editor named <paramref name="field"/>
        /// (emptied first), a key at a time at the caret, as the keyboard does; the field keeps the focus.
        /// </summary>
        public static void Keystrokes(Control window, string field, string text)
        {
            var edit = WindowParts.All<DevExpress.XtraEditors.TextEdit>(window).FirstOrDefault(c => c.Name == field);
            if (edit == null)
                throw new InvalidOperationException("No text field " + field + " in " + window.GetType().Name);
            edit.MaskBox.Focus();
            edit.MaskBox.Text = "";
            foreach (char key in text)
                edit.MaskBox.SelectedText = key.ToString();
        }

        /// <summary>
        /// A click of the left mouse button on <paramref name="control"/> (at 5, 5, or x, y), queued as the
        /// display delivers it: the program's next message loop (a dialog's, a message box's) handles it.
        /// </summary>
        public static void MouseClick(Control control, int x = 5, int y = 5)
        {
            Type xplat = typeof(Application).Assembly.GetType("System.Windows.Forms.XplatUI"), msg = typeof(Application).Assembly.GetType("System.Windows.Forms.Msg");
            MethodInfo post = xplat.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            var at = (IntPtr)((y << 16) | x);
            post.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, 0x201), (IntPtr)1, at });
            post.Invoke(null, new object[] { control.Handle, Enum.ToObject(msg, 0x202), IntPtr.Zero, at });
        }

        /// <summary>
        /// A key pressed and let go where the keyboard's focus is, as the display delivers it and the
        /// program's message loop takes it (Application.Run's: DoEvents leaves its first step out):
        /// a drop-down that holds the keys (Mono's keyboard capture) preprocesses it, then the focused
        /// control if there is no drop-down or it stands on it (ProcessCmdKey, ProcessDialogKey, up the
        /// parents); one not taken there goes to the focused control. With no control focused the key
        /// goes nowhere.
        /// </summary>
        public static void Key(Keys key)
        {
            Type xplat = typeof(Application).Assembly.GetType("System.Windows.Forms.XplatUI"), msg = typeof(Application).Assembly.GetType("System.Windows.Forms.Msg");
            MethodInfo post = xplat.GetMethod("PostMessage", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, new[] { typeof(IntPtr), msg, typeof(IntPtr), typeof(IntPtr) }, null);
            var focused = (IntPtr)xplat.GetMethod("GetFocus", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, null);
            Control control = Control.FromHandle(focused);
            if (control == null)
                return;
            var capture = (Control)typeof(Application).GetField("keyboard_capture", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            MethodInfo preprocess = typeof(Control).GetMethod("PreProcessControlMessageInternal", BindingFlags.Instance | BindingFlags.NonPublic);
            Func<Control, bool> taken = c => (PreProcessControlState)preprocess.Invoke(c, new object[] { Message.Create(c.Handle, 0x100, (IntPtr)(int)key, (IntPtr)1) }) == PreProcessControlState.MessageProcessed;
            if (!(capture != null && taken(capture)) && !((capture == null || capture.Contains(control)) && taken(control)))
                post.Invoke(null, new object[] { focused, Enum.ToObject(msg, 0x100), (IntPtr)(int)key, (IntPtr)1 });
            post.Invoke(null, new object[] { focused, Enum.ToObject(msg, 0x101), (IntPtr)(int)key, (IntPtr)1 });
            Application.DoEvents();
        }

        /// <summary>The newest object window (cObjectWindow, which New, Get and a double-click open) still open.</summary>
        public static SeldaNex.cObjectWindow Window()
        {
            return Application.OpenForms.OfType<SeldaNex.cObjectWindow>().Last(w => !w.IsDisposed);
        }

        /// <summary>The navigator (the explorer's module bar).</summary>
        public static QuadaNix.cJTNavBarControl Navigator(Control main)
        {
            return WindowParts.All<QuadaNix.cJTNavBarControl>(main).First();
        }

        /// <summary>The explorer (tree selections show their list and detail form there).</summary>
        public static QuadaNix.cJTExplorerTL Explorer(Control main)
        {
            return WindowParts.All<QuadaNix.cJTExplorerTL>(main).First();
        }

        /// <summary>Opens the navigator group captioned <paramref name="caption"/>, or named so (its module, whatever the user's language).</summary>
        public static DevExpress.XtraNavBar.NavBarGroup Module(Control main, string caption)
        {
            var navigator = Navigator(main);
            var groups = navigator.Groups.Cast<DevExpress.XtraNavBar.NavBarGroup>();
            var group = groups.FirstOrDefault(g => g.Caption == caption) ?? groups.FirstOrDefault(g => g.Name == caption);
            if (group == null)
                throw new InvalidOperationException("No navigator group " + caption + " (there are: " + string.Join(", ", groups.Select(g => g.Caption)) + ")");
            navigator.ActiveGroup = group;
            return group;
        }

        /// <summary>The tree of the open navigator group (with its handle: the tree selects, and raises AfterSelect, once it has one).</summary>
        public static SeldaNex.cJTTreeView Tree(Control main)
        {
            var navigator = Navigator(main);
            var tree = WindowParts.All<SeldaNex.cJTTreeView>(navigator.ActiveGroup.ControlContainer).First();
            if (tree.Handle == IntPtr.Zero)
                throw new InvalidOperationException("The tree has no handle");
            return tree;
        }

        /// <summary>
        /// Walks down the open group's tree by the nodes' texts (or keys), expanding each node on
        /// the way as its plus sign does, and selects the last one; gives it.
        /// </summary>
        public static TreeNode Node(Control main, params string[] path)
        {
            var tree = Tree(main);
            TreeNodeCollection nodes = tree.Nodes;
            TreeNode node = null;
            foreach (string step in path)
            {
                if (node != null)
                    node.Expand();
                node = nodes.Cast<TreeNode>().FirstOrDefault(n => n.Text == step || n.Name == step);
                if (node == null)
                    throw new InvalidOperationException("No tree node " + step + " (there are: " + string.Join(", ", nodes.Cast<TreeNode>().Select(n => n.Text)) + ")");
                nodes = node.Nodes;
            }
            tree.SelectedNode = node;
            return node;
        }

        /// <summary>The explorer's list (what a tree node lists).</summary>
        public static QuadaNix.cJTListGrid List(Control main)
        {
            return WindowParts.Field<QuadaNix.cJTListGrid>(Explorer(main), "ctl_listgrid");
        }

        /// <summary>
        /// Clicks the first row of the list grid that holds <paramref name="value"/> in a cell
        /// (it becomes the focused and only selected row), and double-clicks it when
        /// <paramref name="twice"/>; gives the row's handle.
        /// </summary>
        public static int Row(QuadaNix.cJTGridControl grid, string value, bool twice = false)
        {
            var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
            // (A list of nodes, not of rows: the node that shows as the value.)
            int row = Enumerable.Range(0, view.RowCount).Where(r => view.GetDataRow(r) != null ? view.GetDataRow(r).ItemArray.Any(c => value.Equals(Convert.ToString(c))) : value.Equals(Convert.ToString(view.GetRow(r)))).DefaultIfEmpty(-1).First();
            if (row < 0)
                throw new InvalidOperationException("No list row with " + value + " (" + view.RowCount + " rows)");
            view.ClearSelection();
            view.FocusedRowHandle = row;
            view.SelectRow(row);
            Raise(grid, "OnClick");
            if (twice)
                Raise(grid, "OnDoubleClick");
            return row;
        }

        /// <summary>
        /// Clicks the link in the cell of column <paramref name="field"/> of the row that holds
        /// <paramref name="value"/> (the row is clicked first; the cell's editor opens over it).
        /// </summary>
        public static void Link(QuadaNix.cJTGridControl grid, string value, string field)
        {
            Row(grid, value);
            var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
            view.FocusedColumn = view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().First(c => string.Equals(c.FieldName, field, StringComparison.OrdinalIgnoreCase));
            view.ShowEditor();
            var link = view.ActiveEditor as DevExpress.XtraEditors.HyperLinkEdit;
            if (link == null)
                throw new InvalidOperationException("No link in the column " + field);
            Raise(link.MaskBox, "OnClick");
        }

        /// <summary>
        /// Right-clicks <paramref name="control"/> (a tree or a list): its context menu opens as a
        /// right-click opens it (Opening builds it for the selected node or row), and its item
        /// whose Tag is <paramref name="tag"/> (also in a submenu; a menu row's Tag is its event) is clicked.
        /// </summary>
        public static void Menu(Control control, string tag)
        {
            ContextMenuStrip menu = control.ContextMenuStrip;
            if (menu == null)
                throw new InvalidOperationException(control.GetType().Name + " has no context menu");
            var opening = new CancelEventArgs();
            typeof(ToolStripDropDown).GetMethod("OnOpening", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(menu, new object[] { opening });
            var items = Items(menu.Items).ToList();
            var item = items.FirstOrDefault(i => tag == Convert.ToString(i.Tag) || (i.Tag == null && tag == i.Name));
            if (opening.Cancel || item == null)
                throw new InvalidOperationException("No menu item " + tag + (opening.Cancel ? " (the menu does not open)" : " (there are: " + string.Join(", ", items.Select(i => i.Tag)) + ")"));
            if (!item.Enabled)
                throw new InvalidOperationException("The menu item " + tag + " is disabled");
            item.PerformClick();
        }

        /// <summary>Clicks a button or a link of a window (its Click, as the mouse raises it).</summary>
        public static void Press(Control control)
        {
            Raise(control, "OnClick");
        }

        /// <summary>
        /// Clicks the item whose Tag (its event) is <paramref name="tag"/> in the toolbar of
        /// <paramref name="owner"/>: a detail grid's own toolbar, or else the first toolbar
        /// (cJTDevExToolStrip) inside it; an object window's own form toolbar; or the toolbar itself.
        /// </summary>
        public static void Tool(Control owner, string tag)
        {
            Control toolbar = owner is QuadaNix.cJTDevExToolStrip ? owner : owner is QuadaNix.cJTDetailGridControl ? WindowParts.Field<QuadaNix.cJTDevExToolStrip>(owner, "det_toolstrip") : owner is SeldaNex.cObjectWindow ? WindowParts.Field<Control>(owner, "det_tstr") : WindowParts.All<QuadaNix.cJTDevExToolStrip>(owner).First();
            var items = WindowParts.Field<DevExpress.XtraBars.BarManager>(toolbar, "barMan").Items.Cast<DevExpress.XtraBars.BarItem>().ToList();
            var item = items.LastOrDefault(i => tag == Convert.ToString(i.Tag));
            if (item == null)
                throw new InvalidOperationException("No toolbar item " + tag + " (there are: " + string.Join(", ", items.Select(i => i.Tag)) + ")");
            item.PerformClick();
        }

        static System.Collections.Generic.IEnumerable<ToolStripItem> Items(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                yield return item;
                var menu = item as ToolStripMenuItem;
                if (menu != null)
                    foreach (ToolStripItem inner in Items(menu.DropDownItems))
                        yield return inner;
            }
        }

        internal static void Raise(Control control, string method)
        {
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { EventArgs.Empty });
        }
    }
}
