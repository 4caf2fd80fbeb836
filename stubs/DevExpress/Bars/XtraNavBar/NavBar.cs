// Stand-in for the DevExpress navigation bar (DevExpress.XtraNavBar): NavBarControl stacks its
// groups as header buttons; clicking one makes it the active group, whose control container fills
// the rest (in the navigation-pane view only the active group is open).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraNavBar
{
    public enum NavBarGroupStyle { ControlContainer = 1 }
    public enum NavBarViewKind { NavigationPane = 1 }
    public enum SkinExplorerBarViewScrollStyle { ScrollBar = 1, ScrollButtons }

    public delegate void NavBarGroupEventHandler(object sender, NavBarGroupEventArgs e);
    public delegate void NavBarCalcGroupClientHeightEventHandler(object sender, NavBarCalcGroupClientHeightEventArgs e);

    public class NavBarGroupEventArgs : EventArgs
    {
        public NavBarGroupEventArgs(NavBarGroup group) { Group = group; }
        public NavBarGroup Group { get; private set; }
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

    /// <summary>A group of a navigation bar: a header and a control container.</summary>
    public class NavBarGroup : Component
    {
        bool expanded;
        string caption = "";
        NavBarGroupControlContainer container;

        public event NavBarCalcGroupClientHeightEventHandler CalcGroupClientHeight;

        public NavBarControl NavBar { get; internal set; }
        public string Name { get; set; }
        public object Tag { get; set; }
        public NavBarGroupStyle GroupStyle { get; set; }
        public int GroupClientHeight { get; set; } = 100;
        public int SmallImageIndex { get; set; } = -1;
        public string Caption { get { return caption; } set { caption = value ?? ""; Changed(); } }

        public NavBarGroupControlContainer ControlContainer
        {
            get { return container; }
            set { container = value; Changed(); }
        }

        /// <summary>Expanding a group makes it the active one.</summary>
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

        internal int ClientHeight()
        {
            var e = new NavBarCalcGroupClientHeightEventArgs(this, GroupClientHeight);
            CalcGroupClientHeight?.Invoke(this, e);
            return e.Height;
        }

        void Changed() { NavBar?.Rebuild(); }
    }

    public class NavBarGroupCollection : Collection<NavBarGroup>
    {
        readonly NavBarControl owner;
        internal NavBarGroupCollection(NavBarControl owner) { this.owner = owner; }
        public NavBarGroup this[string name]
        {
            get { foreach (var g in this) if (g.Name == name) return g; return null; }
        }
        protected override void InsertItem(int index, NavBarGroup group)
        {
            base.InsertItem(index, group);
            group.NavBar = owner;
            if (group.Expanded) owner.ActiveGroup = group;
            owner.Rebuild();
        }
        protected override void RemoveItem(int index)
        {
            var g = this[index];
            base.RemoveItem(index);
            g.NavBar = null;
            if (owner.ActiveGroup == g) owner.ActiveGroup = null;
            owner.Rebuild();
        }
    }

    public class OptionsNavPane
    {
        public int ExpandedWidth { get; set; }
        public bool ShowExpandButton { get; set; } = true;
    }

    /// <summary>A navigation bar: group headers stacked from the top; the open groups show their containers.</summary>
    public class NavBarControl : Panel
    {
        NavBarGroup active;

        public NavBarControl()
        {
            Groups = new NavBarGroupCollection(this);
            OptionsNavPane = new OptionsNavPane();
        }

        public event NavBarGroupEventHandler ActiveGroupChanged;

        public NavBarGroupCollection Groups { get; private set; }
        public OptionsNavPane OptionsNavPane { get; private set; }
        public NavBarViewKind PaintStyleKind { get; set; }
        public SkinExplorerBarViewScrollStyle SkinExplorerBarViewScrollStyle { get; set; }
        /// <summary>
        /// View, SkinExplorerBarViewScrollStyle, NavigationPaneMaxVisibleGroups and the
        /// OptionsNavPane settings are only stored in this stub: Rebuild reads none of them and
        /// picks the look from PaintStyleKind alone, whereas DevExpress draws the bar by these
        /// settings.
        /// </summary>
        public DevExpress.XtraNavBar.ViewInfo.BaseViewInfoRegistrator View { get; set; }
        public int NavigationPaneMaxVisibleGroups { get; set; } = -1;
        public object SmallImages { get; set; }

        /// <summary>The group whose container shows; the first group until one is chosen.</summary>
        public NavBarGroup ActiveGroup
        {
            get { return active ?? (Groups.Count > 0 ? Groups[0] : null); }
            set
            {
                if (active == value) return;
                var old = active;
                active = value;
                if (old != null && PaintStyleKind == NavBarViewKind.NavigationPane) old.Expanded = false;
                if (value != null) value.Expanded = true;
                Rebuild();
                if (value != null) ActiveGroupChanged?.Invoke(this, new NavBarGroupEventArgs(value));
            }
        }

        Image GroupImage(NavBarGroup g)
        {
            var list = SmallImages as ImageList;
            return list != null && g.SmallImageIndex >= 0 && g.SmallImageIndex < list.Images.Count ? list.Images[g.SmallImageIndex] : null;
        }

        /// <summary>Lays out the headers and the containers of the open groups.</summary>
        internal void Rebuild()
        {
            SuspendLayout();
            foreach (Control c in new System.Collections.ArrayList(Controls))
            {
                Controls.Remove(c);
                if (!(c is NavBarGroupControlContainer)) c.Dispose();
            }
            var order = new List<Control>();
            bool pane = PaintStyleKind == NavBarViewKind.NavigationPane;
            foreach (var g in Groups)
            {
                var group = g;
                var header = new Button { Text = g.Caption, Dock = DockStyle.Top, Height = 26, TextAlign = ContentAlignment.MiddleLeft, Image = GroupImage(g), ImageAlign = ContentAlignment.MiddleLeft, TextImageRelation = TextImageRelation.ImageBeforeText };
                header.Click += (s, e) =>
                {
                    if (pane) ActiveGroup = group;
                    else { group.Expanded = !group.Expanded; if (group.Expanded) ActiveGroup = group; }
                };
                order.Add(header);
                var body = g.ControlContainer;
                if (body == null || !(pane ? g == ActiveGroup : g.Expanded)) continue;
                if (pane) body.Dock = DockStyle.Fill;
                else { body.Dock = DockStyle.Top; body.Height = g.ClientHeight(); }
                order.Add(body);
            }
            // Docked controls are laid out from the last added: the filling one goes in first.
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
