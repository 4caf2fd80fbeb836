// Stand-in for the DevExpress ribbon (DevExpress.XtraBars.Ribbon): RibbonControl is a tab control
// whose pages show their groups' item links as a tool strip, with an application button that
// opens the ApplicationMenu; RibbonStatusBar is a status strip; RibbonForm is the form they sit on.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Ribbon
{
    [Flags]
    public enum RibbonItemStyles { Large = 1, SmallWithoutText = 4 }
    public enum RibbonQuickAccessToolbarLocation { Hidden = 1 }
    public enum ShowPageHeadersMode { Show = 1 }

    /// <summary>The bar manager behind a ribbon: holds its items and raises their clicks.</summary>
    public class RibbonBarManager : BarManager
    {
        internal RibbonBarManager() { }
    }

    /// <summary>A page (tab) of a ribbon.</summary>
    public class RibbonPage : Component
    {
        bool visible = true;
        public RibbonPage() : this("") { }
        public RibbonPage(string text) { Text = text; Groups = new RibbonPageGroupCollection(this); }
        public string Text { get; set; }
        public string Name { get; set; }
        public RibbonPageGroupCollection Groups { get; private set; }
        public RibbonControl Ribbon { get; internal set; }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        internal void Changed() { Ribbon?.MarkDirty(); }

        /// <summary>A disposed page leaves its ribbon.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) Ribbon?.Pages.Remove(this);
            base.Dispose(disposing);
        }
    }

    public class RibbonPageCollection : Collection<RibbonPage>
    {
        readonly RibbonControl ribbon;
        internal RibbonPageCollection(RibbonControl ribbon) { this.ribbon = ribbon; }
        public void AddRange(RibbonPage[] pages) { foreach (var p in pages) Add(p); }
        public RibbonPage GetPageByName(string name)
        {
            foreach (var p in this) if (p.Name == name) return p;
            return null;
        }
        protected override void InsertItem(int index, RibbonPage page)
        {
            base.InsertItem(index, page);
            page.Ribbon = ribbon;
            ribbon.MarkDirty();
        }
        protected override void RemoveItem(int index)
        {
            this[index].Ribbon = null;
            base.RemoveItem(index);
            ribbon.MarkDirty();
        }
    }

    /// <summary>A group of item links on a ribbon page.</summary>
    public class RibbonPageGroup : Component
    {
        bool visible = true;
        public RibbonPageGroup() : this("") { }
        public RibbonPageGroup(string text) { Text = text; ItemLinks = new BarItemLinkCollection(Changed); }
        public string Text { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool ShowCaptionButton { get; set; } = true;
        public bool AllowTextClipping { get; set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public RibbonPage Page { get; internal set; }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        void Changed() { Page?.Changed(); }

        /// <summary>A disposed group leaves its page.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing) Page?.Groups.Remove(this);
            base.Dispose(disposing);
        }

        /// <summary>A new group with links to the same items.</summary>
        public virtual RibbonPageGroup Clone()
        {
            var g = (RibbonPageGroup)Activator.CreateInstance(GetType());
            g.Text = Text; g.Name = Name; g.Tag = Tag; g.ShowCaptionButton = ShowCaptionButton;
            foreach (var l in ItemLinks) g.ItemLinks.Add(l.Item, l.BeginGroup);
            return g;
        }
    }

    public class RibbonPageGroupCollection : Collection<RibbonPageGroup>
    {
        readonly RibbonPage page;
        internal RibbonPageGroupCollection(RibbonPage page) { this.page = page; }
        public void AddRange(RibbonPageGroup[] groups) { foreach (var g in groups) Add(g); }
        public RibbonPageGroup this[string name]
        {
            get { foreach (var g in this) if (g.Name == name) return g; return null; }
        }
        protected override void InsertItem(int index, RibbonPageGroup group)
        {
            base.InsertItem(index, group);
            group.Page = page;
            page.Changed();
        }
        protected override void RemoveItem(int index)
        {
            this[index].Page = null;
            base.RemoveItem(index);
            page.Changed();
        }
    }

    /// <summary>The quick access toolbar: links shown beside the application button.</summary>
    public class RibbonQuickAccessToolbar
    {
        internal RibbonQuickAccessToolbar(Action changed) { ItemLinks = new BarItemLinkCollection(changed); }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public bool ShowCustomizeItem { get; set; } = true;

        /// <summary>Writes the captions of the toolbar's items, one a line.</summary>
        public void SaveLayoutToStream(Stream stream)
        {
            var w = new StreamWriter(stream);
            foreach (var l in ItemLinks) w.WriteLine(l.Item.Caption);
            w.Flush();
        }

        /// <summary>Reads what SaveLayoutToStream wrote and links the items of those captions.</summary>
        public void RestoreLayoutFromStream(Stream stream)
        {
            var captions = new List<string>();
            var r = new StreamReader(stream);
            string line;
            while ((line = r.ReadLine()) != null) captions.Add(line);
            if (ribbonItems == null) return;
            ItemLinks.Clear();
            foreach (var c in captions)
                foreach (var item in ribbonItems)
                    if (item.Caption == c) { ItemLinks.Add(item); break; }
        }
        internal BarItems ribbonItems;
    }

    /// <summary>A ribbon: application button, quick access toolbar and tab pages of item groups.</summary>
    public class RibbonControl : Control, ISupportInitialize
    {
        readonly RibbonBarManager manager;
        readonly TabControl tabs = new TabControl();
        readonly ToolStrip top = new ToolStrip();
        readonly ToolStripButton appButton = new ToolStripButton();
        RibbonPage selected;
        bool dirty, pending, rebuilding;

        public RibbonControl()
        {
            manager = new RibbonBarManager();
            manager.ItemClick += (s, e) => ItemClick?.Invoke(s, e);
            Pages = new RibbonPageCollection(this);
            Toolbar = new RibbonQuickAccessToolbar(MarkDirty);
            Toolbar.ribbonItems = manager.Items;
            // The expand/collapse item is never linked into the ribbon or handled here, so
            // clicking it does not minimize the ribbon as the DevExpress one does.
            ExpandCollapseItem = new BarButtonItem();
            appButton.Click += ShowApplicationMenu;
            top.GripStyle = ToolStripGripStyle.Hidden;
            top.Dock = DockStyle.Top;
            tabs.Dock = DockStyle.Fill;
            tabs.SelectedIndexChanged += (s, e) =>
            {
                var p = tabs.SelectedTab?.Tag as RibbonPage;
                if (p != null && !rebuilding) selected = p;
            };
            Controls.Add(tabs);
            Controls.Add(top);
            Dock = DockStyle.Top;
            Height = 120;
        }

        public event ItemClickEventHandler ItemClick;
        public event EventHandler ApplicationButtonClick;

        public BarItems Items { get { return manager.Items; } }
        public RibbonPageCollection Pages { get; private set; }
        public RibbonQuickAccessToolbar Toolbar { get; private set; }
        public BarButtonItem ExpandCollapseItem { get; private set; }
        public RibbonStatusBar StatusBar { get; set; }
        public PopupMenu ApplicationButtonDropDownControl { get; set; }
        public string ApplicationButtonText { get { return appButton.Text; } set { appButton.Text = value; } }
        public Image ApplicationIcon { get { return appButton.Image; } set { appButton.Image = value; } }
        public object Images { get { return manager.Images; } set { manager.Images = value; MarkDirty(); } }
        public object LargeImages { get { return manager.LargeImages; } set { manager.LargeImages = value; MarkDirty(); } }
        public int MaxItemId { get; set; }
        /// <summary>
        /// ShowToolbarCustomizeItem and ShowPageHeadersMode are only stored; the quick access
        /// toolbar gets no customize item and page headers are always shown as tabs.
        /// </summary>
        public bool ShowToolbarCustomizeItem { get; set; } = true;
        public ShowPageHeadersMode ShowPageHeadersMode { get; set; }
        public RibbonQuickAccessToolbarLocation ToolbarLocation { get; set; }

        public RibbonPage SelectedPage
        {
            get { return selected ?? (Pages.Count > 0 ? Pages[0] : null); }
            set
            {
                if (selected == value) return;
                selected = value;
                MarkDirty();
            }
        }

        public void BeginInit() { }
        public void EndInit() { MarkDirty(); }

        /// <summary>
        /// A ribbon sizes itself, whatever height it is given: the application button's strip,
        /// and under it the page tabs when it has a page to show.
        /// </summary>
        int FittedHeight
        {
            get
            {
                if (Pages != null) foreach (var p in Pages) if (p.Visible) return top.Height + 75;
                return top.Height;
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, FittedHeight, specified);
        }

        void ShowApplicationMenu(object sender, EventArgs e)
        {
            ApplicationButtonClick?.Invoke(this, EventArgs.Empty);
            ApplicationButtonDropDownControl?.ShowPopup(PointToScreen(new Point(0, top.Bottom)));
        }

        internal void MarkDirty()
        {
            dirty = true;
            if (!IsHandleCreated || pending) return;
            pending = true;
            BeginInvoke(new Action(Rebuild));
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (dirty) Rebuild();
        }

        /// <summary>Shows one tab per visible page, each a tool strip with its groups' links.</summary>
        void Rebuild()
        {
            pending = false;
            dirty = false;
            rebuilding = true;
            var want = SelectedPage;
            SuspendLayout();
            top.Items.Clear();
            top.Items.Add(appButton);
            if (ToolbarLocation != RibbonQuickAccessToolbarLocation.Hidden) Toolbar.ItemLinks.Fill(top.Items, false);
            tabs.TabPages.Clear();
            foreach (var page in Pages)
            {
                if (!page.Visible) continue;
                var tab = new TabPage(page.Text) { Tag = page };
                var strip = new ToolStrip { Dock = DockStyle.Fill, GripStyle = ToolStripGripStyle.Hidden };
                foreach (var group in page.Groups)
                {
                    // Groups appear here only as runs of links split by separators: their Text and
                    // caption button are not drawn, unlike DevExpress, which labels each group on
                    // the page.
                    if (!group.Visible) continue;
                    if (strip.Items.Count > 0) strip.Items.Add(new ToolStripSeparator());
                    group.ItemLinks.Fill(strip.Items, false);
                }
                tab.Controls.Add(strip);
                tabs.TabPages.Add(tab);
                if (page == want) tabs.SelectedTab = tab;
            }
            rebuilding = false;
            ResumeLayout();
            Height = FittedHeight;
        }
    }

    /// <summary>The status bar under a ribbon form: a status strip of item links.</summary>
    public class RibbonStatusBar : Control
    {
        readonly StatusStrip strip = new StatusStrip();
        public RibbonStatusBar()
        {
            ItemLinks = new BarItemLinkCollection(() => ItemLinks.Fill(strip.Items));
            strip.Dock = DockStyle.Fill;
            strip.SizingGrip = false;
            Controls.Add(strip);
            Dock = DockStyle.Bottom;
            Height = 24;
        }
        /// <summary>
        /// Ribbon is only stored; the status bar is not tied to the ribbon's items or layout in
        /// this stub.
        /// </summary>
        public RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
    }

    /// <summary>The menu behind the ribbon's application button.</summary>
    public class ApplicationMenu : PopupMenu
    {
        public RibbonControl Ribbon { get; set; }
    }

    /// <summary>A form that holds a ribbon.</summary>
    public class RibbonForm : DevExpress.XtraEditors.XtraForm
    {
        public RibbonControl Ribbon { get; set; }
        public RibbonStatusBar StatusBar { get; set; }
        /// <summary>
        /// AllowFormGlass is only stored; the form looks the same whatever it is set to.
        /// </summary>
        public DevExpress.Utils.DefaultBoolean AllowFormGlass { get; set; }
    }
}

namespace DevExpress.XtraBars.Ribbon.ViewInfo
{
    /// <summary>Placeholder: the project names this namespace only in using-lines.</summary>
    internal class RibbonViewInfoPlaceholder { }
}

namespace DevExpress.XtraBars.Ribbon.Handler
{
    /// <summary>Placeholder: the project names this namespace only in using-lines.</summary>
    internal class RibbonHandlerPlaceholder { }
}

namespace DevExpress.XtraBars.Ribbon.Menu
{
    /// <summary>Placeholder: the project names this namespace only in using-lines.</summary>
    internal class RibbonMenuPlaceholder { }
}
