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
        public DXMenuItem(string caption, EventHandler click, Image image) : this(caption, click) { Image = image; }

        public event EventHandler Click;
        public string Caption { get; set; }
        public Image Image { get; set; }
        public bool BeginGroup { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public object Tag { get; set; }
        public SuperToolTip SuperTip { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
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
        public DXMenuItemCollection() { }
        public DXMenuItemCollection(DXSubMenuItem owner) { this.owner = owner; }
        public DXMenuItem this[int index] { get { return (DXMenuItem)List[index]; } }
        public DXMenuItem this[string caption] { get { foreach (DXMenuItem i in List) if (i.Caption == caption) return i; return null; } }
        public int Add(DXMenuItem item) { return List.Add(item); }
        public void Insert(int index, DXMenuItem item) { List.Insert(index, item); }
        public void Remove(DXMenuItem item) { List.Remove(item); }
        public bool Contains(DXMenuItem item) { return List.Contains(item); }
        public int IndexOf(DXMenuItem item) { return List.IndexOf(item); }
        public void AddRange(DXMenuItem[] items) { foreach (var i in items) Add(i); }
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
