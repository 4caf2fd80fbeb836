// Stand-in for the DevExpress bar manager (DevExpress.XtraBars): BarManager holds the items and
// bars of a form, each Bar is a tool strip shown in the BarDockControl of its side, and
// PopupMenu is a context menu of item links.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarDockStyle { None, Top, Bottom }
    [Flags]
    public enum BarCanDockStyle { Top = 4, Bottom = 16, All = 31 }

    /// <summary>Items of a manager or ribbon: adding one ties its clicks to the owner.</summary>
    public class BarItems : Collection<BarItem>
    {
        readonly BarManager manager;
        internal BarItems(BarManager manager) { this.manager = manager; }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        protected override void InsertItem(int index, BarItem item)
        {
            base.InsertItem(index, item);
            item.Manager = manager;
            item.Changed();
        }
        /// <summary>Removing an item also removes its links.</summary>
        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            item.RemoveLinks();
        }
    }

    public class Bars : Collection<Bar>
    {
        readonly BarManager manager;
        internal Bars(BarManager manager) { this.manager = manager; }
        public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
        protected override void InsertItem(int index, Bar bar)
        {
            base.InsertItem(index, bar);
            bar.Manager = manager;
            manager.UpdateBars();
        }
    }

    public class BarDockControls : Collection<BarDockControl>
    {
        readonly BarManager manager;
        internal BarDockControls(BarManager manager) { this.manager = manager; }
        protected override void InsertItem(int index, BarDockControl item)
        {
            base.InsertItem(index, item);
            item.Manager = manager;
            manager.UpdateBars();
        }
    }

    /// <summary>Holds the bars and items of a form and raises ItemClick for each of its items.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        Control form;
        int init;

        public BarManager() { Items = new BarItems(this); Bars = new Bars(this); DockControls = new BarDockControls(this); }
        public BarManager(IContainer container) : this() { container?.Add(this); }

        public event ItemClickEventHandler ItemClick;

        public BarItems Items { get; private set; }
        public Bars Bars { get; private set; }
        public BarDockControls DockControls { get; private set; }
        public Bar MainMenu { get; set; }
        public Bar StatusBar { get; set; }
        public object Images { get; set; }
        public object LargeImages { get; set; }
        public int MaxItemId { get; set; }
        /// <summary>
        /// AllowCustomization, AllowMoveBarOnToolbar and AllowShowToolbarsPopup are only stored,
        /// and nothing in this stub reads them, whereas in DevExpress they switch end-user
        /// customization features on and off.
        /// </summary>
        public bool AllowCustomization { get; set; } = true;
        public bool AllowMoveBarOnToolbar { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;
        public Control Form { get { return form; } set { form = value; UpdateBars(); } }

        public void BeginInit() { init++; }
        public void EndInit() { if (init > 0) init--; UpdateBars(); }
        internal void RaiseItemClick(ItemClickEventArgs e) { ItemClick?.Invoke(this, e); }

        /// <summary>Puts each bar's tool strip into the dock control of its side.</summary>
        internal void UpdateBars()
        {
            if (init > 0) return;
            foreach (var bar in Bars)
            {
                BarDockControl dock = null;
                foreach (var d in DockControls)
                    if (d.Side == bar.DockStyle) { dock = d; break; }
                if (dock == null && DockControls.Count == 1) dock = DockControls[0];
                bar.PlaceIn(dock);
            }
        }
    }

    /// <summary>A side of the form that shows the bars docked there.</summary>
    public class BarDockControl : Panel
    {
        public BarDockControl() { AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink; }
        public BarManager Manager { get; set; }

        internal BarDockStyle Side
        {
            get
            {
                switch (Dock)
                {
                    case DockStyle.Bottom: return BarDockStyle.Bottom;
                    case DockStyle.Left:
                    case DockStyle.Right: return BarDockStyle.None;
                    default: return BarDockStyle.Top;
                }
            }
        }
    }

    public class BarOptions
    {
        /// <summary>
        /// Nothing in this stub reads these options, so a bar is always one ToolStrip row however
        /// they are set, while DevExpress lays the bar out by MultiLine and UseWholeRow and draws a
        /// drag border by DrawDragBorder.
        /// </summary>
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; } = true;
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
    }

    /// <summary>A tool bar: its links are shown as a tool strip in the manager's dock control.</summary>
    public class Bar
    {
        readonly ToolStrip strip = new ToolStrip();
        BarDockStyle dockStyle = BarDockStyle.Top;
        bool visible = true;

        public Bar() { ItemLinks = new BarItemLinkCollection(Rebuild); OptionsBar = new BarOptions(); strip.GripStyle = ToolStripGripStyle.Hidden; strip.HandleCreated += (s, e) => ItemLinks.Shown = true; }

        internal BarManager Manager { get; set; }
        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        /// <summary>
        /// CanDockStyle is only stored; bars here cannot be dragged to another side, so it limits
        /// nothing.
        /// </summary>
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public BarOptions OptionsBar { get; private set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public LinkPersistInfoCollection LinksPersistInfo { get { return ItemLinks.PersistInfo; } }
        public BarDockStyle DockStyle { get { return dockStyle; } set { dockStyle = value; Manager?.UpdateBars(); } }
        internal bool Visible { get { return visible; } set { visible = value; strip.Visible = value; } }

        public BarItemLink AddItem(BarItem item) { return ItemLinks.Add(item); }

        internal void PlaceIn(BarDockControl dock)
        {
            if (dock == null || strip.Parent == dock) return;
            strip.Dock = dock.Dock == System.Windows.Forms.DockStyle.Fill ? System.Windows.Forms.DockStyle.Top : dock.Dock;
            if (dockStyle == BarDockStyle.Bottom) strip.Dock = System.Windows.Forms.DockStyle.Bottom;
            dock.Controls.Add(strip);
            Rebuild();
        }

        void Rebuild()
        {
            strip.SuspendLayout();
            ItemLinks.Fill(strip.Items);
            strip.ResumeLayout();
        }
    }

    /// <summary>A context menu of item links (the drop-down of a button or the application button).</summary>
    public class PopupMenu : Component
    {
        ContextMenuStrip menu;
        public PopupMenu() { ItemLinks = new BarItemLinkCollection(null); }

        public BarItemLinkCollection ItemLinks { get; private set; }
        public BarItemLink AddItem(BarItem item) { return ItemLinks.Add(item); }

        internal void Fill(ToolStripItemCollection items) { ItemLinks.Fill(items, true, true); }

        internal void ShowPopup(Point screenPoint)
        {
            if (menu == null) menu = new ContextMenuStrip();
            Fill(menu.Items);
            menu.Show(screenPoint);
        }

        protected override void Dispose(bool disposing) { if (disposing) menu?.Dispose(); base.Dispose(disposing); }
    }
}
