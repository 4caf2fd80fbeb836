// Stand-in for DevExpress Utils.Menu: menu items and popup menus (shown as a ContextMenuStrip).
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils.Menu
{
    /// <summary>A menu item: a caption that raises Click.</summary>
    public class DXMenuItem
    {
        public DXMenuItem() : this("") { }
        public DXMenuItem(string caption) { Caption = caption; }
        public DXMenuItem(string caption, EventHandler click) : this(caption) { if (click != null) Click += click; }

        public event EventHandler Click;
        public string Caption { get; set; }
        public Image Image { get; set; }
        public bool BeginGroup { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public DXSubMenuItem Collection { get; internal set; }

        /// <summary>Acts as if the user chose the item.</summary>
        protected virtual void OnClick() { Click?.Invoke(this, EventArgs.Empty); }

        /// <summary>The menu strip item that shows this item.</summary>
        internal virtual ToolStripItem CreateToolStripItem()
        {
            var t = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Visible = Visible, Tag = this };
            t.Click += (s, e) => OnClick();
            return t;
        }
    }

    public class DXMenuItemCollection : CollectionBase
    {
        readonly DXSubMenuItem owner;
        public DXMenuItemCollection(DXSubMenuItem owner) { this.owner = owner; }
        public int Add(DXMenuItem item) { return List.Add(item); }
        protected override void OnInsertComplete(int index, object value) { ((DXMenuItem)value).Collection = owner; }
    }

    /// <summary>A menu item that holds other items.</summary>
    public class DXSubMenuItem : DXMenuItem
    {
        public DXSubMenuItem() : this("") { }
        public DXSubMenuItem(string caption) : base(caption) { Items = new DXMenuItemCollection(this); }
        public DXMenuItemCollection Items { get; }

        internal override ToolStripItem CreateToolStripItem()
        {
            var t = new ToolStripMenuItem(Caption, Image) { Enabled = Enabled, Visible = Visible, Tag = this };
            Fill(t.DropDownItems, Items);
            return t;
        }

        internal static void Fill(ToolStripItemCollection target, DXMenuItemCollection items)
        {
            foreach (DXMenuItem i in items)
            {
                if (!i.Visible) continue;
                if (i.BeginGroup && target.Count > 0) target.Add(new ToolStripSeparator());
                target.Add(i.CreateToolStripItem());
            }
        }
    }

    /// <summary>A popup menu: shown at a point of a control as a ContextMenuStrip.</summary>
    public class DXPopupMenu : DXSubMenuItem
    {
        public DXPopupMenu() { }
        public event EventHandler CloseUp;

        /// <summary>Builds the menu strip of the items.</summary>
        private ContextMenuStrip CreateContextMenuStrip()
        {
            var strip = new ContextMenuStrip();
            Fill(strip.Items, Items);
            strip.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            return strip;
        }

        public void ShowPopup(Control control, Point position)
        {
            if (Items.Count == 0 || control == null) return;
            CreateContextMenuStrip().Show(control, position);
        }
    }
}
