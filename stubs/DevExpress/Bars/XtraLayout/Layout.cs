// Stand-in for the DevExpress layout control (DevExpress.XtraLayout): LayoutControl lays its
// controls out through a tree of groups and items. Items placed by the designer keep their
// Location and Size; items added in code stack in rows (AddItem adds a row, Move puts an item to
// the right/left of another or in a row above/below it), and the rows share out the space.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraLayout.Utils;

namespace DevExpress.XtraLayout
{
    public enum SizeConstraintsType { Custom = 1 }
    public enum TextLocation { Default, Left, Top }

    /// <summary>A part of a layout: an item holding a control, a group, a splitter or empty space.</summary>
    public abstract class BaseLayoutItem : Component
    {
        Point location;
        Size size = new Size(100, 24);
        LayoutVisibility visibility = LayoutVisibility.Always;
        bool textVisible = true;
        string text = "";
        internal bool located;

        public string Name { get; set; }
        public object Tag { get; set; }
        /// <summary>
        /// MinSize, MaxSize and SizeConstraintsType are only stored here: Preferred and Arrange
        /// never read them, whereas DevExpress keeps items with custom size constraints within
        /// these bounds.
        /// </summary>
        public Size MinSize { get; set; }
        public Size MaxSize { get; set; }
        public SizeConstraintsType SizeConstraintsType { get; set; }
        public LayoutGroup Parent { get; internal set; }
        public Point Location { get { return location; } set { location = value; located = true; Changed(); } }
        public Size Size { get { return size; } set { size = value; Changed(); } }
        public string Text { get { return text; } set { text = value ?? ""; Changed(); } }
        public bool TextVisible { get { return textVisible; } set { textVisible = value; Changed(); } }
        public LayoutVisibility Visibility { get { return visibility; } set { visibility = value; Changed(); } }

        public virtual LayoutControl Owner { get { return Parent?.Owner; } }
        internal bool Shown { get { return visibility != LayoutVisibility.Never; } }

        public void BeginInit() { }
        public void EndInit() { Changed(); }

        /// <summary>Puts this item next to target (in target's group).</summary>
        public void Move(BaseLayoutItem target, InsertType type)
        {
            if (target == null || target == this || target.Parent == null) return;
            Parent?.Detach(this);
            target.Parent.Place(this, target, type);
        }

        internal void Changed() { Owner?.PerformLayout(); }

        /// <summary>Size wanted when the rows share out space.</summary>
        internal virtual Size Preferred { get { return size; } }
        internal abstract void Arrange(Rectangle r, Control host);
        internal abstract void Hide();
    }

    /// <summary>An item that shows a control, with its text as a label beside or above it.</summary>
    public class LayoutControlItem : BaseLayoutItem
    {
        Control control;
        Label label;
        /// <summary>
        /// Labels in this stub get a fixed 80 by 13 text area, so a long caption is cut with an
        /// ellipsis, whereas DevExpress measures the caption text to size the text area.
        /// </summary>
        static readonly Size TextSize = new Size(80, 13);
        public TextLocation TextLocation { get; set; }
        public Control Control { get { return control; } set { control = value; Changed(); } }

        internal override void Arrange(Rectangle r, Control host)
        {
            if (!string.IsNullOrEmpty(Text) && TextVisible)
            {
                if (label == null) label = new Label { AutoEllipsis = true };
                label.Text = Text;
                if (label.Parent != host) host.Controls.Add(label);
                if (TextLocation == TextLocation.Top)
                {
                    label.Bounds = new Rectangle(r.X, r.Y, r.Width, TextSize.Height + 4);
                    r = new Rectangle(r.X, r.Y + label.Height, r.Width, Math.Max(0, r.Height - label.Height));
                }
                else
                {
                    label.Bounds = new Rectangle(r.X, r.Y + 3, TextSize.Width, Math.Min(r.Height, TextSize.Height + 4));
                    r = new Rectangle(r.X + TextSize.Width + 4, r.Y, Math.Max(0, r.Width - TextSize.Width - 4), r.Height);
                }
                label.Visible = true;
            }
            else if (label != null) label.Visible = false;
            if (control == null) return;
            if (control.Parent != host) host.Controls.Add(control);
            control.Bounds = r;
            control.Visible = true;
        }

        internal override void Hide()
        {
            if (label != null) label.Visible = false;
            if (control != null) control.Visible = false;
        }
    }

    /// <summary>Empty space in a layout.</summary>
    public class EmptySpaceItem : BaseLayoutItem
    {
        public EmptySpaceItem() { TextVisible = false; }
        internal override void Arrange(Rectangle r, Control host) { }
        internal override void Hide() { }
    }

    /// <summary>A bar between items (fixed width in a row, fixed height as a row of its own).</summary>
    public class SplitterItem : BaseLayoutItem
    {
        internal const int Thickness = 6;
        internal override Size Preferred { get { return new Size(Thickness, Thickness); } }
        internal override void Arrange(Rectangle r, Control host) { }
        internal override void Hide() { }
    }

    /// <summary>An item that holds other items.</summary>
    public abstract class LayoutItemContainer : BaseLayoutItem
    {
        public DevExpress.Utils.AppearanceObject AppearanceGroup { get; private set; } = new DevExpress.Utils.AppearanceObject();
    }

    /// <summary>The items of a group.</summary>
    public class LayoutGroupItemCollection : ReadOnlyCollection<BaseLayoutItem>
    {
        readonly LayoutGroup group;
        internal LayoutGroupItemCollection(LayoutGroup group, IList<BaseLayoutItem> list) : base(list) { this.group = group; }
    }

    /// <summary>A group: its items in rows, or at their own places when the designer placed them.</summary>
    public class LayoutGroup : LayoutItemContainer
    {
        readonly List<BaseLayoutItem> list = new List<BaseLayoutItem>();
        readonly List<List<BaseLayoutItem>> rows = new List<List<BaseLayoutItem>>();
        Label caption;
        internal bool isTabPage;
        internal TabbedControlGroup tabOwner;
        public override LayoutControl Owner { get { return base.Owner ?? tabOwner?.Owner; } }

        public LayoutGroup() { Items = new LayoutGroupItemCollection(this, list); ViewInfo = new DevExpress.XtraLayout.ViewInfo.LayoutGroupViewInfo(); }
        public LayoutGroupItemCollection Items { get; private set; }
        public bool GroupBordersVisible { get; set; } = true;
        /// <summary>
        /// Spacing is only stored: Arrange leaves no spacing around a group's items, unlike
        /// DevExpress, which applies it.
        /// </summary>
        public DevExpress.XtraLayout.Utils.Padding Spacing { get; set; }
        public DevExpress.XtraLayout.ViewInfo.LayoutGroupViewInfo ViewInfo { get; private set; }

        public virtual BaseLayoutItem AddItem(BaseLayoutItem item)
        {
            item.Parent?.Detach(item);
            list.Add(item);
            rows.Add(new List<BaseLayoutItem> { item });
            item.Parent = this;
            Changed();
            return item;
        }
        public LayoutGroup AddGroup(LayoutGroup group) { AddItem(group); return group; }

        internal void Detach(BaseLayoutItem item)
        {
            list.Remove(item);
            foreach (var row in rows) row.Remove(item);
            rows.RemoveAll(r => r.Count == 0);
            if (item.Parent == this) item.Parent = null;
        }

        internal void Place(BaseLayoutItem item, BaseLayoutItem target, InsertType type)
        {
            int ri = rows.FindIndex(r => r.Contains(target));
            if (ri < 0) { AddItem(item); return; }
            list.Add(item);
            item.Parent = this;
            var row = rows[ri];
            switch (type)
            {
                case InsertType.Left: row.Insert(row.IndexOf(target), item); break;
                case InsertType.Right: row.Insert(row.IndexOf(target) + 1, item); break;
                case InsertType.Top: rows.Insert(ri, new List<BaseLayoutItem> { item }); break;
                default: rows.Insert(ri + 1, new List<BaseLayoutItem> { item }); break;
            }
            Changed();
        }

        static bool IsSplitter(List<BaseLayoutItem> row) { return row.TrueForAll(i => i is SplitterItem || !i.Shown); }

        internal override Size Preferred
        {
            get
            {
                if (rows.Count == 0) return Size;
                int w = 0, h = 0;
                foreach (var row in rows)
                {
                    int rw = 0, rh = 0;
                    foreach (var i in row)
                        if (i.Shown) { var p = i.Preferred; rw += p.Width; rh = Math.Max(rh, p.Height); }
                    w = Math.Max(w, rw);
                    h += rh;
                }
                return new Size(Math.Max(w, 1), Math.Max(h, 1));
            }
        }

        internal override void Arrange(Rectangle r, Control host)
        {
            ViewInfo.ClientArea = r;
            if (!isTabPage && GroupBordersVisible && TextVisible && !string.IsNullOrEmpty(Text))
            {
                if (caption == null) caption = new Label { Font = DevExpress.XtraEditors.ButtonEdit.BoldFont };
                caption.Text = Text;
                if (caption.Parent != host) host.Controls.Add(caption);
                caption.Bounds = new Rectangle(r.X + 2, r.Y, r.Width - 4, 18);
                caption.Visible = true;
                r = new Rectangle(r.X + 4, r.Y + 20, Math.Max(0, r.Width - 8), Math.Max(0, r.Height - 24));
                ViewInfo.ClientArea = r;
            }
            else if (caption != null) caption.Visible = false;

            var shown = list.FindAll(i => i.Shown);
            foreach (var i in list) if (!i.Shown) i.Hide();
            if (shown.Count > 0 && shown.TrueForAll(i => i.located))
            {
                foreach (var i in shown)
                    i.Arrange(new Rectangle(r.X + i.Location.X, r.Y + i.Location.Y, i.Size.Width, i.Size.Height), host);
                return;
            }

            // Rows share out the height by their wanted heights; splitter rows keep theirs.
            var visibleRows = rows.FindAll(row => row.Exists(i => i.Shown));
            int fixedH = 0, wantH = 0;
            var heights = new int[visibleRows.Count];
            for (int k = 0; k < visibleRows.Count; k++)
            {
                int h = 0;
                foreach (var i in visibleRows[k]) if (i.Shown) h = Math.Max(h, i.Preferred.Height);
                heights[k] = h;
                if (IsSplitter(visibleRows[k])) fixedH += h; else wantH += h;
            }
            int y = r.Y, freeH = Math.Max(0, r.Height - fixedH);
            for (int k = 0; k < visibleRows.Count; k++)
            {
                bool split = IsSplitter(visibleRows[k]);
                int h = split ? heights[k] : wantH > 0 ? heights[k] * freeH / wantH : 0;
                if (!split && k == visibleRows.Count - 1) h = Math.Max(h, r.Bottom - y);
                ArrangeRow(visibleRows[k].FindAll(i => i.Shown), new Rectangle(r.X, y, r.Width, h), host);
                y += h;
            }
        }

        static void ArrangeRow(List<BaseLayoutItem> row, Rectangle r, Control host)
        {
            int fixedW = 0, wantW = 0;
            foreach (var i in row) if (i is SplitterItem) fixedW += SplitterItem.Thickness; else wantW += Math.Max(1, i.Preferred.Width);
            int x = r.X, free = Math.Max(0, r.Width - fixedW);
            for (int k = 0; k < row.Count; k++)
            {
                var i = row[k];
                int w = i is SplitterItem ? SplitterItem.Thickness : Math.Max(1, i.Preferred.Width) * free / Math.Max(1, wantW);
                if (k == row.Count - 1) w = Math.Max(w, r.Right - x);
                i.Arrange(new Rectangle(x, r.Y, w, r.Height), host);
                x += w;
            }
        }

        internal override void Hide()
        {
            if (caption != null) caption.Visible = false;
            foreach (var i in list) i.Hide();
        }
    }

    public class LayoutControlGroup : LayoutGroup
    {
        public LayoutControlGroup() { }
        internal LayoutControl root;
        public override LayoutControl Owner { get { return root ?? base.Owner; } }
    }

    /// <summary>Groups shown as the pages of a tab control.</summary>
    public class TabbedControlGroup : LayoutItemContainer
    {
        readonly List<LayoutGroup> pages = new List<LayoutGroup>();
        TabControl tabs;
        LayoutGroup selected;

        internal ReadOnlyCollection<LayoutGroup> TabPages { get { return pages.AsReadOnly(); } }

        public LayoutGroup SelectedTabPage
        {
            get { return selected ?? (pages.Count > 0 ? pages[0] : null); }
            set { if (selected == value) return; selected = value; Changed(); }
        }

        public LayoutGroup AddTabPage(LayoutGroup page)
        {
            page.Parent?.Detach(page);
            page.isTabPage = true;
            page.tabOwner = this;
            pages.Add(page);
            Changed();
            return page;
        }

        internal override Size Preferred
        {
            get
            {
                var s = Size;
                foreach (var p in pages) { var q = p.Preferred; s = new Size(Math.Max(s.Width, q.Width), Math.Max(s.Height, q.Height + 24)); }
                return s;
            }
        }

        internal override void Arrange(Rectangle r, Control host)
        {
            if (tabs == null)
            {
                tabs = new TabControl();
                tabs.SelectedIndexChanged += (s, e) =>
                {
                    var p = tabs.SelectedTab?.Tag as LayoutGroup;
                    if (p != null) selected = p;
                };
            }
            if (tabs.Parent != host) host.Controls.Add(tabs);
            tabs.Bounds = r;
            tabs.Visible = true;
            for (int k = 0; k < pages.Count; k++)
            {
                TabPage tp = k < tabs.TabPages.Count ? tabs.TabPages[k] : null;
                if (tp == null || tp.Tag != pages[k])
                {
                    tp = new TabPage { Tag = pages[k] };
                    tabs.TabPages.Insert(k, tp);
                }
                tp.Text = pages[k].Text;
            }
            while (tabs.TabPages.Count > pages.Count) tabs.TabPages.RemoveAt(tabs.TabPages.Count - 1);
            var sel = SelectedTabPage;
            if (sel != null && tabs.SelectedIndex != pages.IndexOf(sel)) tabs.SelectedIndex = pages.IndexOf(sel);
            for (int k = 0; k < pages.Count; k++)
            {
                var tp = tabs.TabPages[k];
                var area = tp.ClientRectangle;
                if (area.Width <= 0 || area.Height <= 0) area = new Rectangle(0, 0, Math.Max(0, r.Width - 8), Math.Max(0, r.Height - 28));
                pages[k].Arrange(area, tp);
            }
        }

        internal override void Hide()
        {
            if (tabs != null) tabs.Visible = false;
        }
    }

    public class OptionsView
    {
        /// <summary>
        /// Only stored: nothing in this stub reads it, whereas in DevExpress it makes child
        /// controls take the layout control's look and feel.
        /// </summary>
        public bool ShareLookAndFeelWithChildren { get; set; } = true;
    }

    /// <summary>Lays its controls out through the groups and items under Root.</summary>
    public class LayoutControl : Panel, ISupportInitialize
    {
        LayoutControlGroup root;
        int init;

        public LayoutControl() { Root = new LayoutControlGroup { Name = "Root", TextVisible = false, GroupBordersVisible = false }; OptionsView = new OptionsView(); LookAndFeel = new DevExpress.LookAndFeel.UserLookAndFeel(this); }

        public OptionsView OptionsView { get; private set; }
        public DevExpress.LookAndFeel.UserLookAndFeel LookAndFeel { get; private set; }

        public LayoutControlGroup Root
        {
            get { return root; }
            set { if (root != null) root.root = null; root = value; if (value != null) value.root = this; PerformLayout(); }
        }

        public void BeginInit() { init++; }
        public void EndInit() { if (init > 0) init--; PerformLayout(); }

        bool arranging;
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (init > 0 || root == null || arranging) return;
            arranging = true;
            SuspendLayout();
            try { root.Arrange(new Rectangle(Padding.Left, Padding.Top, Math.Max(0, ClientSize.Width - Padding.Horizontal), Math.Max(0, ClientSize.Height - Padding.Vertical)), this); }
            finally { ResumeLayout(false); arranging = false; }
        }

        /// <summary>Writes each named item's size and visibility, one item a line.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            var w = new StreamWriter(stream);
            foreach (var i in AllItems(root)) if (!string.IsNullOrEmpty(i.Name)) w.WriteLine(i.Name + "\t" + i.Size.Width + "\t" + i.Size.Height + "\t" + (int)i.Visibility);
            w.Flush();
        }

        /// <summary>Reads back what SaveLayoutToStream wrote.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            var items = new Dictionary<string, BaseLayoutItem>();
            foreach (var i in AllItems(root)) if (!string.IsNullOrEmpty(i.Name)) items[i.Name] = i;
            var r = new StreamReader(stream);
            string line;
            while ((line = r.ReadLine()) != null)
            {
                var f = line.Split('\t');
                BaseLayoutItem item;
                int w, h, v;
                if (f.Length == 4 && items.TryGetValue(f[0], out item) && int.TryParse(f[1], out w) && int.TryParse(f[2], out h) && int.TryParse(f[3], out v))
                {
                    item.Size = new Size(w, h);
                    item.Visibility = (LayoutVisibility)v;
                }
            }
            PerformLayout();
        }

        static IEnumerable<BaseLayoutItem> AllItems(LayoutGroup g)
        {
            if (g == null) yield break;
            foreach (var i in g.Items)
            {
                yield return i;
                if (i is LayoutGroup) foreach (var j in AllItems((LayoutGroup)i)) yield return j;
                if (i is TabbedControlGroup) foreach (var p in ((TabbedControlGroup)i).TabPages) { yield return p; foreach (var j in AllItems(p)) yield return j; }
            }
        }
    }
}

namespace DevExpress.XtraLayout.Utils
{
    public enum InsertType { Left, Right, Top, Bottom }
    /// <summary>
    /// Has only two of the DevExpress values, which also include OnlyInCustomization and
    /// OnlyInRuntime. A restored number other than 0 or 1 still casts, and Shown treats it as
    /// visible, since Shown checks only for Never.
    /// </summary>
    public enum LayoutVisibility { Always, Never }

    /// <summary>Indents of a layout group.</summary>
    public struct Padding
    {
        public Padding(int left, int right, int top, int bottom) { Left = left; Right = right; Top = top; Bottom = bottom; }
        public int Left { get; set; }
        public int Right { get; set; }
        public int Top { get; set; }
        public int Bottom { get; set; }
    }
}

namespace DevExpress.XtraLayout.ViewInfo
{
    /// <summary>Where a group was last laid out.</summary>
    public class LayoutGroupViewInfo
    {
        public Rectangle ClientArea { get; internal set; }
    }
}

namespace DevExpress.XtraLayout.Customization
{
    /// <summary>Placeholder: the project names this namespace only in using-lines.</summary>
    internal class LayoutCustomizationPlaceholder { }
}

namespace DevExpress.XtraLayout.Helpers
{
    /// <summary>Placeholder: the project names this namespace only in using-lines.</summary>
    internal class LayoutHelpersPlaceholder { }
}
