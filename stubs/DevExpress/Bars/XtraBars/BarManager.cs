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
    public enum BarDockStyle { None, Left, Top, Right, Bottom, Standalone }
    [Flags]
    public enum BarCanDockStyle { Floating = 1, Left = 2, Top = 4, Right = 8, Bottom = 16, Standalone = 32, All = 63 }

    /// <summary>Items of a manager or ribbon: adding one ties its clicks to the owner.</summary>
    public class BarItems : Collection<BarItem>
    {
        readonly BarManager manager;
        public BarItems(BarManager manager) { this.manager = manager; }
        public void AddRange(BarItem[] items) { foreach (var i in items) Add(i); }
        public BarItem this[string name]
        {
            get { foreach (var i in this) if (i.Name == name) return i; return null; }
        }
        protected override void InsertItem(int index, BarItem item)
        {
            base.InsertItem(index, item);
            item.Manager = manager;
            item.Changed();
        }
    }

    public class Bars : Collection<Bar>
    {
        readonly BarManager manager;
        public Bars(BarManager manager) { this.manager = manager; }
        public void AddRange(Bar[] bars) { foreach (var b in bars) Add(b); }
        public Bar this[string name]
        {
            get { foreach (var b in this) if (b.BarName == name) return b; return null; }
        }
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
        public BarDockControls(BarManager manager) { this.manager = manager; }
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
        public bool AllowCustomization { get; set; } = true;
        public bool AllowMoveBarOnToolbar { get; set; } = true;
        public bool AllowShowToolbarsPopup { get; set; } = true;
        public Control Form { get { return form; } set { form = value; UpdateBars(); } }

        public void BeginInit() { init++; }
        public void EndInit() { if (init > 0) init--; UpdateBars(); }
        public void BeginUpdate() { init++; }
        public void EndUpdate() { EndInit(); }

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
                    case DockStyle.Left: return BarDockStyle.Left;
                    case DockStyle.Right: return BarDockStyle.Right;
                    default: return BarDockStyle.Top;
                }
            }
        }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; } = true;
        public bool DisableCustomization { get; set; }
        public bool DrawDragBorder { get; set; } = true;
        public bool MultiLine { get; set; }
        public bool UseWholeRow { get; set; }
        public bool DrawSizeGrip { get; set; }
        public bool AllowDelete { get; set; }
    }

    /// <summary>A tool bar: its links are shown as a tool strip in the manager's dock control.</summary>
    public class Bar
    {
        readonly ToolStrip strip = new ToolStrip();
        BarDockStyle dockStyle = BarDockStyle.Top;
        bool visible = true;

        public Bar() { ItemLinks = new BarItemLinkCollection(Rebuild); OptionsBar = new BarOptions(); strip.GripStyle = ToolStripGripStyle.Hidden; }
        public Bar(BarManager manager, string name) : this() { BarName = name; Text = name; manager?.Bars.Add(this); }

        public BarManager Manager { get; internal set; }
        public string BarName { get; set; }
        public string Text { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; } = BarCanDockStyle.All;
        public BarOptions OptionsBar { get; private set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public LinkPersistInfoCollection LinksPersistInfo { get { return ItemLinks.PersistInfo; } }
        public BarDockStyle DockStyle { get { return dockStyle; } set { dockStyle = value; Manager?.UpdateBars(); } }
        public bool Visible { get { return visible; } set { visible = value; strip.Visible = value; } }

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

    /// <summary>A context menu of item links.</summary>
    public class PopupMenu : Component
    {
        ContextMenuStrip menu;
        public PopupMenu() { ItemLinks = new BarItemLinkCollection(null); }
        public PopupMenu(IContainer container) : this() { container?.Add(this); }
        public PopupMenu(BarManager manager) : this() { Manager = manager; }

        public event EventHandler Popup;
        public event EventHandler CloseUp;

        public BarManager Manager { get; set; }
        public DevExpress.XtraBars.Ribbon.RibbonControl Ribbon { get; set; }
        public BarItemLinkCollection ItemLinks { get; private set; }
        public LinkPersistInfoCollection LinksPersistInfo { get { return ItemLinks.PersistInfo; } }
        public string Name { get; set; }

        public BarItemLink AddItem(BarItem item) { return ItemLinks.Add(item); }
        public void AddItems(BarItem[] items) { foreach (var i in items) ItemLinks.Add(i); }
        public void ClearLinks() { ItemLinks.Clear(); }

        internal void Fill(ToolStripItemCollection items) { ItemLinks.Fill(items, true, true); }

        public void ShowPopup(Point screenPoint)
        {
            if (menu == null)
            {
                menu = new ContextMenuStrip();
                menu.Closed += (s, e) => CloseUp?.Invoke(this, EventArgs.Empty);
            }
            ItemLinks.Fill(menu.Items, true, true);
            Popup?.Invoke(this, EventArgs.Empty);
            menu.Show(screenPoint);
        }
        public void ShowPopup(BarManager manager, Point screenPoint) { Manager = manager; ShowPopup(screenPoint); }
        public void HidePopup() { menu?.Close(); }

        protected override void Dispose(bool disposing) { if (disposing) menu?.Dispose(); base.Dispose(disposing); }
    }
}
