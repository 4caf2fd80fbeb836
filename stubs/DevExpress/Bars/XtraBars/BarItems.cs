// Stand-in for the DevExpress bar items (DevExpress.XtraBars): buttons, sub menus, check, static
// and editor items that bars, ribbons and popup menus show as tool strip items and that raise
// ItemClick when clicked.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility { Always, Never }
    public enum BarItemPaintStyle { Standard, Caption, CaptionInMenu, CaptionGlyph }
    public enum BarItemLinkAlignment { Left = 1, Right }
    public enum BarButtonStyle { DropDown = 1 }
    [Flags]
    public enum BarLinkUserDefines { PaintStyle = 4, Width = 8 }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    public class ItemClickEventArgs : EventArgs
    {
        /// <summary>
        /// The link argument is dropped: this stub keeps only Item, while DevExpress's
        /// ItemClickEventArgs also exposes the Link that was clicked, so a handler here cannot tell
        /// which appearance of the item raised the click.
        /// </summary>
        public ItemClickEventArgs(BarItem item, BarItemLink link) { Item = item; }
        public BarItem Item { get; private set; }
    }

    /// <summary>An item of a bar, ribbon or menu; its links show it.</summary>
    public class BarItem : Component
    {
        string caption = "", hint;
        bool enabled = true;
        BarItemVisibility visibility = BarItemVisibility.Always;
        int imageIndex = -1;
        Image glyph;
        internal readonly List<BarItemLink> links = new List<BarItemLink>();

        public event ItemClickEventHandler ItemClick;

        public string Name { get; set; }
        public int Id { get; set; }
        public object Tag { get; set; }
        public int Width { get; set; }
        public int LargeImageIndex { get; set; } = -1;
        public Image LargeGlyph { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public DevExpress.XtraBars.Ribbon.RibbonItemStyles RibbonStyle { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }
        public BarManager Manager { get; set; }
        /// <summary>
        /// SuperTip is only stored and nothing reads it; the tool strip item shows Hint alone as
        /// its tool tip, while DevExpress shows the super tool tip when the pointer rests on the
        /// item.
        /// </summary>
        public DevExpress.Utils.SuperToolTip SuperTip { get; set; }
        public string Caption { get { return caption; } set { caption = value ?? ""; Changed(); } }
        public string Hint { get { return hint; } set { hint = value; Changed(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public BarItemVisibility Visibility { get { return visibility; } set { visibility = value; Changed(); } }
        public int ImageIndex { get { return imageIndex; } set { imageIndex = value; Changed(); } }
        public Image Glyph { get { return glyph; } set { glyph = value; Changed(); } }
        public BarItemImageOptions ImageOptions { get { return imageOptions ?? (imageOptions = new BarItemImageOptions(this)); } }
        BarItemImageOptions imageOptions;

        internal bool Shown { get { return visibility == BarItemVisibility.Always; } }

        /// <summary>Raises ItemClick on the item and then on the manager or ribbon that holds it.</summary>
        public void PerformClick() { OnClick(links.Count > 0 ? links[0] : null); }

        internal virtual void OnClick(BarItemLink link)
        {
            var e = new ItemClickEventArgs(this, link);
            ItemClick?.Invoke(this, e);
            if (Manager != null) Manager.RaiseItemClick(e);
        }

        public IList<BarItemLink> Links { get { return links.AsReadOnly(); } }

        internal void Changed() { foreach (var l in links.ToArray()) l.Update(); }
        internal void Relink() { foreach (var l in links.ToArray()) l.owner?.Invoke(); }
        internal void RemoveLinks() { foreach (var l in links.ToArray()) l.collection?.Remove(l); }

        internal virtual ToolStripItem CreateStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripItem b = inMenu ? (ToolStripItem)new ToolStripMenuItem() : new ToolStripButton();
            b.Click += (s, e) => OnClick(link);
            return b;
        }

        internal virtual void UpdateStripItem(ToolStripItem t)
        {
            t.Text = caption;
            t.ToolTipText = hint;
            t.Enabled = enabled;
            t.Image = RibbonStyle.HasFlag(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large)
                ? LargeGlyph ?? ImageFromList(Manager?.LargeImages, LargeImageIndex) ?? glyph ?? ImageFromList(Manager?.Images, imageIndex)
                : glyph ?? ImageFromList(Manager?.Images, imageIndex);
            t.DisplayStyle = DisplayOf(PaintStyle, t);
            if (Alignment == BarItemLinkAlignment.Right) t.Alignment = ToolStripItemAlignment.Right;
        }

        /// <summary>Text only without an image; image only for the standard style in a bar; else both.</summary>
        internal ToolStripItemDisplayStyle DisplayOf(BarItemPaintStyle style, ToolStripItem t)
        {
            if (t.Image == null || style == BarItemPaintStyle.Caption) return ToolStripItemDisplayStyle.Text;
            if (style == BarItemPaintStyle.Standard && !(Manager is DevExpress.XtraBars.Ribbon.RibbonBarManager) && !(t is ToolStripMenuItem) && caption.Length > 0)
                return ToolStripItemDisplayStyle.Image;
            return ToolStripItemDisplayStyle.ImageAndText;
        }

        static Image ImageFromList(object images, int index)
        {
            if (images == null || index < 0) return null;
            try { return DevExpress.Utils.ImageCollection.GetImageListImage(images, index); }
            catch (ArgumentException) { return null; }
        }
    }

    /// <summary>The images of an item (the same as its Glyph and LargeGlyph).</summary>
    public class BarItemImageOptions
    {
        readonly BarItem item;
        internal BarItemImageOptions(BarItem item) { this.item = item; }
        public Image Image { get { return item.Glyph; } set { item.Glyph = value; } }
    }

    public class BarButtonItem : BarItem
    {
        public BarButtonStyle ButtonStyle { get; set; }
        public PopupMenu DropDownControl { get; set; }

        internal override ToolStripItem CreateStripItem(BarItemLink link, bool inMenu)
        {
            if (ButtonStyle != BarButtonStyle.DropDown || DropDownControl == null) return base.CreateStripItem(link, inMenu);
            if (inMenu)
            {
                var m = new ToolStripMenuItem();
                m.DropDownItems.Add(new ToolStripSeparator());
                m.DropDownOpening += (s, e) => DropDownControl.Fill(m.DropDownItems);
                return m;
            }
            var b = new ToolStripSplitButton();
            b.ButtonClick += (s, e) => OnClick(link);
            b.DropDownOpening += (s, e) => DropDownControl.Fill(b.DropDownItems);
            return b;
        }
    }

    public class BarCheckItem : BarItem
    {
        bool check;
        public bool Checked
        {
            get { return check; }
            set { if (check == value) return; check = value; Changed(); }
        }
        internal override void OnClick(BarItemLink link) { Checked = !Checked; base.OnClick(link); }
        internal override void UpdateStripItem(ToolStripItem t)
        {
            base.UpdateStripItem(t);
            if (t is ToolStripButton) ((ToolStripButton)t).Checked = check;
            if (t is ToolStripMenuItem) ((ToolStripMenuItem)t).Checked = check;
        }
    }

    public class BarStaticItem : BarItem
    {
        /// <summary>
        /// TextAlignment is only stored; the label is left with the tool strip's default text
        /// alignment, whereas DevExpress aligns a static item's text by this setting.
        /// </summary>
        public StringAlignment TextAlignment { get; set; }
        internal override ToolStripItem CreateStripItem(BarItemLink link, bool inMenu)
        {
            var l = new ToolStripLabel();
            l.Click += (s, e) => OnClick(link);
            return l;
        }
    }

    /// <summary>An item that opens a menu of its own links.</summary>
    public class BarSubItem : BarItem
    {
        public BarSubItem() { ItemLinks = new BarItemLinkCollection(Changed); }
        public BarItemLinkCollection ItemLinks { get; private set; }

        public event EventHandler Popup;
        internal override ToolStripItem CreateStripItem(BarItemLink link, bool inMenu)
        {
            ToolStripDropDownItem d = inMenu ? (ToolStripDropDownItem)new ToolStripMenuItem() : new ToolStripDropDownButton();
            d.DropDownOpening += (s, e) => Popup?.Invoke(this, EventArgs.Empty);
            return d;
        }
        internal override void UpdateStripItem(ToolStripItem t)
        {
            base.UpdateStripItem(t);
            var d = t as ToolStripDropDownItem;
            if (d != null) ItemLinks.Fill(d.DropDownItems, true, true);
        }
    }

    /// <summary>An item that shows an editor (value kept in EditValue).</summary>
    public class BarEditItem : BarItem
    {
        object value;
        public event EventHandler EditValueChanged;
        DevExpress.XtraEditors.Repository.RepositoryItem edit;
        public DevExpress.XtraEditors.Repository.RepositoryItem Edit { get { return edit; } set { edit = value; Relink(); } }
        /// <summary>
        /// CaptionAlignment is only stored; no caption is drawn beside the editor here at all.
        /// </summary>
        public DevExpress.Utils.HorzAlignment CaptionAlignment { get; set; }
        public object EditValue
        {
            get { return value; }
            set { if (Equals(this.value, value)) return; this.value = value; Changed(); EditValueChanged?.Invoke(this, EventArgs.Empty); }
        }
        /// <summary>Shows the editor that Edit makes (a text box without one); its value is EditValue.</summary>
        internal override ToolStripItem CreateStripItem(BarItemLink link, bool inMenu)
        {
            if (Edit == null)
            {
                var box = new ToolStripTextBox();
                box.Leave += (s, e) => EditValue = box.Text;
                return box;
            }
            var edit = Edit.CreateEditor();
            edit.Width = Width > 0 ? Width : 100;
            edit.EditValue = value;
            edit.EditValueChanged += (s, e) => EditValue = edit.EditValue;
            return new EditorHost(edit);
        }
        // A host the bar lets go (rebuilt) is finalized: Mono's host disposes its editor also there (Dispose(false)), off the editor's thread.
        sealed class EditorHost : ToolStripControlHost
        {
            internal EditorHost(Control editor) : base(editor) { }
            protected override void Dispose(bool disposing) { if (disposing) base.Dispose(disposing); }
        }
        /// <summary>
        /// Only the value, hint, enabled state and width reach the strip item: Caption, Glyph and
        /// the paint style are not applied to an editor, unlike a DevExpress bar edit item, which
        /// can show its caption and image next to the editor.
        /// </summary>
        internal override void UpdateStripItem(ToolStripItem t)
        {
            var host = t as ToolStripControlHost;
            var edit = host?.Control as DevExpress.XtraEditors.BaseEdit;
            if (edit != null) { if (!Equals(edit.EditValue, value)) edit.EditValue = value; }
            else if (!(host?.Control?.Focused ?? false)) t.Text = Convert.ToString(value);
            t.ToolTipText = Hint;
            t.Enabled = Enabled;
            if (Width > 0) t.Width = Width;
        }
    }

    /// <summary>Lists the manager's bars with a check each (shows or hides them).</summary>
    public class BarToolbarsListItem : BarSubItem
    {
        internal override void UpdateStripItem(ToolStripItem t)
        {
            t.Text = Caption;
            var d = t as ToolStripDropDownItem;
            if (d == null || Manager == null) return;
            d.DropDownItems.Clear();
            foreach (Bar bar in Manager.Bars)
            {
                var b = bar;
                var mi = new ToolStripMenuItem(b.Text ?? b.BarName) { Checked = b.Visible };
                mi.Click += (s, e) => b.Visible = !b.Visible;
                d.DropDownItems.Add(mi);
            }
        }
    }

    /// <summary>One appearance of an item in a bar, menu or ribbon group.</summary>
    public class BarItemLink
    {
        bool visible = true;
        internal readonly List<ToolStripItem> strip = new List<ToolStripItem>();
        internal Action owner;
        internal BarItemLinkCollection collection;

        internal BarItemLink(BarItem item) { Item = item; }
        public BarItem Item { get; private set; }
        public bool BeginGroup { get; set; }
        public BarItemPaintStyle PaintStyle { get; set; }
        public bool Visible { get { return visible; } set { visible = value; owner?.Invoke(); } }
        public bool ActAsButtonGroup { get; set; }
        internal int Width { get; set; }

        internal ToolStripItem Create(bool inMenu)
        {
            var t = Item.CreateStripItem(this, inMenu);
            strip.Add(t);
            Show(t);
            return t;
        }

        internal void Update() { foreach (var t in strip) Show(t); }

        void Show(ToolStripItem t)
        {
            Item.UpdateStripItem(t);
            if (PaintStyle != BarItemPaintStyle.Standard && !(t is ToolStripControlHost)) t.DisplayStyle = Item.DisplayOf(PaintStyle, t);
            if (Width > 0) { t.AutoSize = false; t.Width = Width; }
            t.Visible = visible && Item.Shown;
        }
    }

    public class BarEditItemLink : BarItemLink
    {
        internal BarEditItemLink(BarEditItem item) : base(item) { }
        BarEditItem EditItem { get { return (BarEditItem)Item; } }
        public object EditValue { get { return EditItem.EditValue; } set { EditItem.EditValue = value; } }
        public DevExpress.XtraEditors.Repository.RepositoryItem Edit { get { return EditItem.Edit; } }
    }

    /// <summary>Links of a bar, sub menu, popup menu or ribbon group; tells its owner when it changes.</summary>
    public class BarItemLinkCollection : Collection<BarItemLink>
    {
        readonly Action changed;
        internal BarItemLinkCollection(Action changed) { this.changed = changed; PersistInfo = new LinkPersistInfoCollection(this); }
        internal LinkPersistInfoCollection PersistInfo { get; private set; }
        internal bool Shown;

        public BarItemLink Add(BarItem item) { return Add(item, false); }
        public BarItemLink Add(BarItem item, bool beginGroup)
        {
            var link = item is BarEditItem ? new BarEditItemLink((BarEditItem)item) : new BarItemLink(item);
            link.BeginGroup = beginGroup;
            Add(link);
            return link;
        }

        protected override void InsertItem(int index, BarItemLink item)
        {
            base.InsertItem(index, item);
            item.owner = changed;
            item.collection = this;
            item.Item.links.Add(item);
            changed?.Invoke();
        }
        protected override void RemoveItem(int index)
        {
            var l = this[index];
            l.Item.links.Remove(l);
            base.RemoveItem(index);
            changed?.Invoke();
        }
        protected override void ClearItems()
        {
            foreach (var l in this) l.Item.links.Remove(l);
            base.ClearItems();
            changed?.Invoke();
        }

        /// <summary>Fills a tool strip item list with one item per link (separators at group starts).</summary>
        internal void Fill(ToolStripItemCollection items) { Fill(items, true, false); }
        internal void Fill(ToolStripItemCollection items, bool clear) { Fill(items, clear, false); }

        /// <summary>Adds one tool strip item per link (separators at group starts), after clearing the list if asked.</summary>
        internal void Fill(ToolStripItemCollection items, bool clear, bool inMenu)
        {
            if (clear) items.Clear();
            foreach (var l in this)
            {
                l.strip.Clear();
                if (l.BeginGroup && items.Count > 0) items.Add(new ToolStripSeparator());
                var t = l.Create(inMenu);
                if (t.DisplayStyle == ToolStripItemDisplayStyle.ImageAndText && l.Item.RibbonStyle.HasFlag(DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large))
                    t.TextImageRelation = TextImageRelation.ImageAboveText;
                items.Add(t);
            }
        }
    }

    /// <summary>What the designer stores of a link: its item and the settings that differ.</summary>
    public class LinkPersistInfo
    {
        public LinkPersistInfo(BarItem item) { Item = item; }
        /// <summary>
        /// userDefine is ignored: the paint style is applied whatever flags are given, whereas
        /// DevExpress applies a persisted setting only when its flag is set.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, BarItemPaintStyle paintStyle) : this(item) { UserPaintStyle = paintStyle; }
        /// <summary>
        /// userDefine and caption are ignored: visibility and group start are always applied, and a
        /// per-link caption is never kept, so the link shows the item's own Caption.
        /// </summary>
        public LinkPersistInfo(BarLinkUserDefines userDefine, BarItem item, string caption, bool beginGroup, bool visible, bool editWidth, int width) : this(item)
        { BeginGroup = beginGroup; Visible = visible; UserWidth = editWidth ? width : 0; }
        internal BarItem Item { get; private set; }
        internal BarItemPaintStyle UserPaintStyle { get; private set; }
        internal bool BeginGroup { get; private set; }
        internal bool Visible { get; private set; } = true;
        internal int UserWidth { get; private set; }
    }

    /// <summary>Adding persist infos adds the links they describe, until the bar is shown (the links are then made).</summary>
    public class LinkPersistInfoCollection : Collection<LinkPersistInfo>
    {
        readonly BarItemLinkCollection links;
        internal LinkPersistInfoCollection(BarItemLinkCollection links) { this.links = links; }
        public void AddRange(LinkPersistInfo[] infos) { foreach (var i in infos) Add(i); }
        protected override void InsertItem(int index, LinkPersistInfo info)
        {
            base.InsertItem(index, info);
            if (links.Shown) return;
            var link = links.Add(info.Item, info.BeginGroup);
            link.PaintStyle = info.UserPaintStyle;
            link.Width = info.UserWidth;
            if (!info.Visible) link.Visible = false;
        }
    }
}
