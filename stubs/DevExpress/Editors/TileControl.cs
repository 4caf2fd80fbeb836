// Stand-in for DevExpress XtraEditors TileControl: groups of clickable tiles, laid out in a scrolling flow panel.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// Tiles are rebuilt as bordered Label controls in a flow panel whenever groups, items, check
    /// state, orientation or (when vertical) size change, unless a BeginUpdate call is still open;
    /// a label's click raises the tile's ItemClick and then the control's.
    /// </summary>
    public enum TileItemCheckMode { Multiple = 1 }
    public enum TileControlScrollMode { ScrollButtons = 2 }
    public enum TileItemContentAlignment { TopLeft = 1, Manual = 10 }

    public class TileItemAppearances
    {
        public AppearanceObject Normal { get; } = new AppearanceObject();
    }

    /// <summary>A text shown on a tile.</summary>
    public class TileItemElement
    {
        public string Text { get; set; } = "";
        public TileItemContentAlignment TextAlignment { get; set; }
        public Point TextLocation { get; set; }
        public TileItemAppearances Appearance { get; } = new TileItemAppearances();
    }

    public class TileItemEventArgs : EventArgs
    {
        public TileItemEventArgs(TileItem item) { Item = item; }
        public TileItem Item { get; }
    }
    public delegate void TileItemClickEventHandler(object sender, TileItemEventArgs e);

    /// <summary>A tile: its elements' texts, a check state, and ItemClick when clicked.</summary>
    public class TileItem
    {
        bool isChecked;
        public event TileItemClickEventHandler ItemClick;
        public event TileItemClickEventHandler CheckedChanged;
        public string Name { get; set; }
        public string Text { get; set; }
        public bool IsLarge { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public Collection<TileItemElement> Elements { get; } = new Collection<TileItemElement>();
        public TileGroup Group { get; internal set; }
        public bool Checked
        {
            get { return isChecked; }
            set { if (isChecked == value) return; isChecked = value; CheckedChanged?.Invoke(this, new TileItemEventArgs(this)); Group?.Control?.RefreshItems(); }
        }

        internal void PerformItemClick() { ItemClick?.Invoke(this, new TileItemEventArgs(this)); }

        /// <summary>The tile's text without its markup, element by element.</summary>
        internal string PlainText()
        {
            var parts = new System.Collections.Generic.List<string>();
            if (!string.IsNullOrEmpty(Text)) parts.Add(Text);
            // Anything between angle brackets is dropped from element text, so markup tags are
            // removed instead of being rendered as formatting the way DevExpress can.
            foreach (var e in Elements) if (!string.IsNullOrEmpty(e.Text)) parts.Add(Regex.Replace(e.Text, "<[^>]*>", ""));
            return string.Join(Environment.NewLine, parts);
        }
    }

    public class TileItemCollection : Collection<TileItem>
    {
        readonly TileGroup group;
        internal TileItemCollection(TileGroup group) { this.group = group; }
        protected override void InsertItem(int index, TileItem item) { item.Group = group; base.InsertItem(index, item); group.Control?.RefreshItems(); }
        protected override void RemoveItem(int index) { this[index].Group = null; base.RemoveItem(index); group.Control?.RefreshItems(); }
        protected override void ClearItems() { foreach (var i in this) i.Group = null; base.ClearItems(); group.Control?.RefreshItems(); }
    }

    public class TileGroup
    {
        public TileGroup() { Items = new TileItemCollection(this); }
        public bool Visible { get; set; } = true;
        public TileItemCollection Items { get; }
        public TileControl Control { get; internal set; }
    }

    public class TileGroupCollection : Collection<TileGroup>
    {
        readonly TileControl owner;
        internal TileGroupCollection(TileControl owner) { this.owner = owner; }
        protected override void InsertItem(int index, TileGroup item) { item.Control = owner; base.InsertItem(index, item); owner.RefreshItems(); }
        protected override void RemoveItem(int index) { this[index].Control = null; base.RemoveItem(index); owner.RefreshItems(); }
        protected override void ClearItems() { foreach (var g in this) g.Control = null; base.ClearItems(); owner.RefreshItems(); }
    }

    /// <summary>Shows the tiles of its groups as buttons in a flow; a click raises the tile's ItemClick.</summary>
    public class TileControl : FlowLayoutPanel
    {
        int updateCount;
        Orientation orientation = Orientation.Horizontal;

        public TileControl()
        {
            Groups = new TileGroupCollection(this);
            AutoScroll = true;
            WrapContents = true;
        }

        public event TileItemClickEventHandler ItemClick;
        public TileGroupCollection Groups { get; }
        public int ItemSize { get; set; } = 120;
        /// <summary>
        /// RowCount, AllowDrag, AllowItemHover, ItemCheckMode and ScrollMode are only stored in
        /// this stub and RefreshItems never reads them, whereas DevExpress uses them for layout,
        /// dragging, hover, checking and scrolling.
        /// </summary>
        public int RowCount { get; set; }
        public bool AllowDrag { get; set; }
        public bool AllowItemHover { get; set; }
        public TileItemCheckMode ItemCheckMode { get; set; }
        public TileControlScrollMode ScrollMode { get; set; }

        public Orientation Orientation
        {
            get { return orientation; }
            set { orientation = value; FlowDirection = value == Orientation.Vertical ? FlowDirection.TopDown : FlowDirection.LeftToRight; WrapContents = value != Orientation.Vertical; RefreshItems(); }
        }

        public void BeginUpdate() { updateCount++; }
        public void EndUpdate() { if (updateCount > 0) updateCount--; RefreshItems(); }

        /// <summary>Builds the tile buttons again from the groups.</summary>
        internal void RefreshItems()
        {
            if (updateCount > 0) return;
            SuspendLayout();
            foreach (Control c in Controls) c.Dispose();
            Controls.Clear();
            foreach (var g in Groups)
            {
                if (!g.Visible) continue;
                foreach (var item in g.Items)
                {
                    if (!item.Visible) continue;
                    int w = orientation == Orientation.Vertical ? Math.Max(ItemSize, ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 8) : (item.IsLarge ? ItemSize * 2 : ItemSize);
                    var b = new Label
                    {
                        Text = item.PlainText(), Size = new Size(w, ItemSize), Margin = new Padding(3), Padding = new Padding(4),
                        BorderStyle = BorderStyle.FixedSingle, AutoEllipsis = true, Enabled = item.Enabled, Tag = item,
                        BackColor = item.Checked ? SystemColors.Highlight : SystemColors.ControlLight,
                        ForeColor = item.Checked ? SystemColors.HighlightText : SystemColors.ControlText,
                    };
                    var tile = item;
                    b.Click += (s, e) => { tile.PerformItemClick(); ItemClick?.Invoke(tile, new TileItemEventArgs(tile)); };
                    b.MouseDown += (s, e) => OnMouseDown(new MouseEventArgs(e.Button, e.Clicks, e.X + b.Left, e.Y + b.Top, e.Delta));
                    b.MouseDoubleClick += (s, e) => OnMouseDoubleClick(new MouseEventArgs(e.Button, e.Clicks, e.X + b.Left, e.Y + b.Top, e.Delta));
                    Controls.Add(b);
                }
            }
            ResumeLayout();
        }

        protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); if (orientation == Orientation.Vertical) RefreshItems(); }
    }
}
