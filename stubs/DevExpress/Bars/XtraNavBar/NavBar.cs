// Stand-in for the DevExpress navigation bar (DevExpress.XtraNavBar): NavBarControl stacks its
// groups as header buttons; the expanded (active) group shows its item links, which raise
// LinkClicked, or its control container.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraNavBar
{
    public enum NavBarGroupStyle { Default, LargeIconsText, SmallIconsText, LargeIconsList, SmallIconsList, ControlContainer }
    public enum NavBarViewKind { Default, ExplorerBar, SideBar, NavigationPane }
    public enum SkinExplorerBarViewScrollStyle { Default, ScrollBar, ScrollButtons }

    public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);
    public delegate void NavBarLinkEventHandler(object sender, NavBarLinkEventArgs e);
    public delegate void NavBarCalcGroupClientHeightEventHandler(object sender, NavBarCalcGroupClientHeightEventArgs e);

    public class NavBarGroupEventArgs : EventArgs
    {
        public NavBarGroupEventArgs(NavBarGroup group) { Group = group; }
        public NavBarGroup Group { get; private set; }
    }

    public class NavBarLinkEventArgs : EventArgs
    {
        public NavBarLinkEventArgs(NavBarItemLink link) { Link = link; }
        public NavBarItemLink Link { get; private set; }
    }

    public class NavBarCalcGroupClientHeightEventArgs : EventArgs
    {
        public NavBarCalcGroupClientHeightEventArgs(NavBarGroup group, int height) { Group = group; Height = height; }
        public NavBarGroup Group { get; private set; }
        public int Height { get; set; }
    }

    /// <summary>The panel of a control-container group.</summary>
    public class NavBarGroupControlContainer : Panel
    {
        public NavBarGroupControlContainer() { AutoScroll = true; }
    }

    /// <summary>An item; each link of it in a group shows its caption and raises LinkClicked.</summary>
    public class NavBarItem : Component
    {
        public NavBarItem() { }
        public NavBarItem(string caption) { Caption = caption; }
        public event NavBarLinkEventHandler LinkClicked;
        public string Caption { get; set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public string Hint { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
        public int SmallImageIndex { get; set; } = -1;
        public int LargeImageIndex { get; set; } = -1;
        public Image SmallImage { get; set; }
        public Image LargeImage { get; set; }
        internal void RaiseLinkClicked(NavBarItemLink link) { LinkClicked?.Invoke(this, new NavBarLinkEventArgs(link)); }
    }

    public class NavBarItemLink
    {
        public NavBarItemLink(NavBarItem item) { Item = item; }
        public NavBarItem Item { get; private set; }
        public NavBarGroup Group { get; internal set; }
        public string Caption { get { return Item.Caption; } }
        public bool Visible { get { return Item.Visible; } }
    }

    public class NavBarItemLinkCollection : Collection<NavBarItemLink>
    {
        readonly NavBarGroup group;
        internal NavBarItemLinkCollection(NavBarGroup group) { this.group = group; }
        public NavBarItemLink Add(NavBarItem item) { var l = new NavBarItemLink(item); Add(l); return l; }
        public void AddRange(NavBarItemLink[] links) { foreach (var l in links) Add(l); }
        protected override void InsertItem(int index, NavBarItemLink link)
        {
            base.InsertItem(index, link);
            link.Group = group;
            group.Changed();
        }
        protected override void RemoveItem(int index) { base.RemoveItem(index); group.Changed(); }
    }

    /// <summary>A group of a navigation bar: a header and either item links or a control container.</summary>
    public class NavBarGroup : Component
    {
        bool expanded, visible = true;
        string caption = "";
        NavBarGroupControlContainer container;

        public NavBarGroup() { ItemLinks = new NavBarItemLinkCollection(this); }
        public NavBarGroup(string caption) : this() { Caption = caption; }

        public event NavBarCalcGroupClientHeightEventHandler CalcGroupClientHeight;

        public NavBarControl NavBar { get; internal set; }
        public NavBarItemLinkCollection ItemLinks { get; private set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public string Hint { get; set; }
        public NavBarGroupStyle GroupStyle { get; set; }
        public int GroupClientHeight { get; set; } = 100;
        public int SmallImageIndex { get; set; } = -1;
        public int LargeImageIndex { get; set; } = -1;
        public Image SmallImage { get; set; }
        public Image LargeImage { get; set; }
        public bool GroupCaptionUseImage { get; set; }
        public string Caption { get { return caption; } set { caption = value ?? ""; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }

        public NavBarGroupControlContainer ControlContainer
        {
            get { return container; }
            set { container = value; Changed(); }
        }

        public bool Expanded
        {
            get { return expanded; }
            set
            {
                if (expanded == value) return;
                expanded = value;
                if (value && NavBar != null) NavBar.ActiveGroup = this;
                Changed();
            }
        }

        public NavBarItemLink AddItem() { var item = new NavBarItem(); NavBar?.Items.Add(item); return ItemLinks.Add(item); }

        internal int ClientHeight()
        {
            var e = new NavBarCalcGroupClientHeightEventArgs(this, GroupClientHeight);
            CalcGroupClientHeight?.Invoke(this, e);
            return e.Height;
        }

        internal void Changed() { NavBar?.RebuildLater(); }
    }

    public class NavBarGroupCollection : Collection<NavBarGroup>
    {
        readonly NavBarControl owner;
        internal NavBarGroupCollection(NavBarControl owner) { this.owner = owner; }
        public NavBarGroup this[string name]
        {
            get { foreach (var g in this) if (g.Name == name) return g; return null; }
        }
        public NavBarGroup Add() { var g = new NavBarGroup(); Add(g); return g; }
        public void AddRange(NavBarGroup[] groups) { foreach (var g in groups) Add(g); }
        protected override void InsertItem(int index, NavBarGroup group)
        {
            base.InsertItem(index, group);
            group.NavBar = owner;
            if (group.Expanded && owner.ActiveGroup == null) owner.ActiveGroup = group;
            owner.RebuildLater();
        }
        protected override void RemoveItem(int index)
        {
            var g = this[index];
            base.RemoveItem(index);
            g.NavBar = null;
            if (owner.ActiveGroup == g) owner.ActiveGroup = Count > 0 ? this[0] : null;
            owner.RebuildLater();
        }
    }

    public class NavBarItemCollection : Collection<NavBarItem>
    {
        public NavBarItem Add(string caption) { var i = new NavBarItem(caption); Add(i); return i; }
        public void AddRange(NavBarItem[] items) { foreach (var i in items) Add(i); }
    }

    public class OptionsNavPane
    {
        public int ExpandedWidth { get; set; }
        public bool ShowExpandButton { get; set; } = true;
        public bool ShowOverflowPanel { get; set; } = true;
    }

    /// <summary>A navigation bar: group headers stacked from the top; the active group fills the rest.</summary>
    public class NavBarControl : Panel, ISupportInitialize
    {
        NavBarGroup active;
        int init;

        public NavBarControl()
        {
            Groups = new NavBarGroupCollection(this);
            Items = new NavBarItemCollection();
            OptionsNavPane = new OptionsNavPane();
        }

        public event NavBarGroupEventHandler ActiveGroupChanged;
        public event NavBarLinkEventHandler LinkClicked;

        public NavBarGroupCollection Groups { get; private set; }
        public NavBarItemCollection Items { get; private set; }
        public OptionsNavPane OptionsNavPane { get; private set; }
        public NavBarViewKind PaintStyleKind { get; set; }
        public SkinExplorerBarViewScrollStyle SkinExplorerBarViewScrollStyle { get; set; }
        public DevExpress.XtraNavBar.ViewInfo.BaseViewInfoRegistrator View { get; set; }
        public int NavigationPaneMaxVisibleGroups { get; set; } = -1;
        public object SmallImages { get; set; }
        public object LargeImages { get; set; }
        public bool StoreDefaultPaintStyleName { get; set; }

        /// <summary>The group whose contents show; the first visible group until one is chosen.</summary>
        public NavBarGroup ActiveGroup
        {
            get
            {
                if (active != null) return active;
                foreach (var g in Groups) if (g.Visible) return g;
                return null;
            }
            set
            {
                if (active == value) return;
                var old = active;
                active = value;
                if (old != null && PaintStyleKind == NavBarViewKind.NavigationPane) old.Expanded = false;
                if (value != null) value.Expanded = true;
                RebuildLater();
                if (value != null) ActiveGroupChanged?.Invoke(this, new NavBarGroupEventArgs(value));
            }
        }

        public void BeginInit() { init++; }
        public void EndInit() { if (init > 0) init--; RebuildLater(); }
        public void BeginUpdate() { init++; }
        public void EndUpdate() { EndInit(); }

        internal void RebuildLater()
        {
            if (init > 0) return;
            Rebuild();
        }

        Image GroupImage(NavBarGroup g)
        {
            if (g.SmallImage != null) return g.SmallImage;
            var list = SmallImages as ImageList;
            return list != null && g.SmallImageIndex >= 0 && g.SmallImageIndex < list.Images.Count ? list.Images[g.SmallImageIndex] : null;
        }

        /// <summary>Lays out the headers and the contents of the expanded groups.</summary>
        void Rebuild()
        {
            SuspendLayout();
            foreach (Control c in new System.Collections.ArrayList(Controls))
                if (!(c is NavBarGroupControlContainer)) { Controls.Remove(c); c.Dispose(); }
                else Controls.Remove(c);
            var order = new List<Control>();
            foreach (var g in Groups)
            {
                if (!g.Visible) continue;
                var group = g;
                var header = new Button { Text = g.Caption, Dock = DockStyle.Top, Height = 26, TextAlign = ContentAlignment.MiddleLeft, Image = GroupImage(g), ImageAlign = ContentAlignment.MiddleLeft, TextImageRelation = TextImageRelation.ImageBeforeText };
                header.Click += (s, e) =>
                {
                    if (PaintStyleKind == NavBarViewKind.NavigationPane) ActiveGroup = group;
                    else { group.Expanded = !group.Expanded; if (group.Expanded) ActiveGroup = group; }
                };
                order.Add(header);
                bool show = PaintStyleKind == NavBarViewKind.NavigationPane ? g == ActiveGroup : g.Expanded;
                if (!show) continue;
                Control body;
                if (g.GroupStyle == NavBarGroupStyle.ControlContainer && g.ControlContainer != null) body = g.ControlContainer;
                else
                {
                    var list = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
                    foreach (var l in g.ItemLinks)
                    {
                        if (!l.Visible) continue;
                        var link = l;
                        var label = new LinkLabel { Text = l.Caption, AutoSize = true, Enabled = l.Item.Enabled };
                        label.LinkClicked += (s, e) => { link.Item.RaiseLinkClicked(link); LinkClicked?.Invoke(this, new NavBarLinkEventArgs(link)); };
                        list.Controls.Add(label);
                    }
                    body = list;
                }
                if (PaintStyleKind == NavBarViewKind.NavigationPane) body.Dock = DockStyle.Fill;
                else { body.Dock = DockStyle.Top; body.Height = g.ClientHeight(); }
                order.Add(body);
            }
            // Docked controls are laid out from the last added; add the fill control first.
            for (int i = order.Count - 1; i >= 0; i--)
                if (order[i].Dock == DockStyle.Fill) { Controls.Add(order[i]); order.RemoveAt(i); }
            for (int i = order.Count - 1; i >= 0; i--) Controls.Add(order[i]);
            ResumeLayout();
        }
    }
}

namespace DevExpress.XtraNavBar.ViewInfo
{
    /// <summary>Names the look of a navigation bar.</summary>
    public class BaseViewInfoRegistrator { }
    public class SkinNavigationPaneViewInfoRegistrator : BaseViewInfoRegistrator { }
}

namespace DevExpress.XtraNavBar.Rendering
{
    /// <summary>Placeholder: the project names this namespace only in a using-line.</summary>
    internal class NavBarRenderingPlaceholder { }
}
