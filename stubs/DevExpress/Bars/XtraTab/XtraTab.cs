// Stand-in for the DevExpress tab control (DevExpress.XtraTab): XtraTabControl is a TabControl
// and XtraTabPage a TabPage; a page can be hidden (PageVisible) and stays in TabPages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
    public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);
    public delegate void TabPageCancelEventHandler(object sender, TabPageCancelEventArgs e);

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; private set; }
        public XtraTabPage Page { get; private set; }
    }

    public class TabPageCancelEventArgs : CancelEventArgs
    {
        public TabPageCancelEventArgs(XtraTabPage page, bool cancel) : base(cancel) { Page = page; }
        public XtraTabPage Page { get; private set; }
    }

    /// <summary>A page of an XtraTabControl.</summary>
    public class XtraTabPage : TabPage
    {
        bool pageVisible = true;
        public XtraTabControl TabControl { get; internal set; }
        public bool PageVisible
        {
            get { return pageVisible; }
            set { if (pageVisible == value) return; pageVisible = value; TabControl?.SyncPages(); }
        }
    }

    /// <summary>All pages of the control, shown or hidden, in their order.</summary>
    public class XtraTabPageCollection : IEnumerable
    {
        readonly XtraTabControl owner;
        internal readonly List<XtraTabPage> list = new List<XtraTabPage>();
        internal XtraTabPageCollection(XtraTabControl owner) { this.owner = owner; }

        public int Count { get { return list.Count; } }
        public XtraTabPage this[int index] { get { return list[index]; } }
        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
        public bool Contains(XtraTabPage page) { return list.Contains(page); }

        public XtraTabPage Add(string text) { var p = new XtraTabPage { Text = text }; Add(p); return p; }
        public void Add(XtraTabPage page) { Insert(list.Count, page); }
        public void AddRange(XtraTabPage[] pages) { foreach (var p in pages) Add(p); }
        public void Insert(int index, XtraTabPage page)
        {
            list.Remove(page);
            list.Insert(Math.Min(index, list.Count), page);
            page.TabControl = owner;
            owner.SyncPages();
        }
        public void Move(int newIndex, XtraTabPage page) { Insert(newIndex, page); }
        public void Remove(XtraTabPage page)
        {
            if (!list.Remove(page)) return;
            page.TabControl = null;
            owner.SyncPages();
        }
    }

    /// <summary>A tab control whose pages can be hidden; raises SelectedPageChanged and Deselecting.</summary>
    public class XtraTabControl : TabControl, ISupportInitialize
    {
        XtraTabPage current, wanted;
        bool syncing;

        public XtraTabControl() { TabPages = new XtraTabPageCollection(this); }

        /// <summary>
        /// BeginInit and EndInit do nothing in this stub, unlike DevExpress, where they defer the
        /// control's updates until initialization ends.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        public event TabPageChangedEventHandler SelectedPageChanged;
        public new event TabPageCancelEventHandler Deselecting;

        public new XtraTabPageCollection TabPages { get; private set; }
        /// <summary>
        /// The border style is only stored in this stub and changes nothing that is drawn, unlike
        /// DevExpress, which draws the chosen border.
        /// </summary>
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        /// <summary>The control's padding (not the tab-caption padding of TabControl).</summary>
        public new Padding Padding { get { return ((Control)this).Padding; } set { ((Control)this).Padding = value; } }

        public XtraTabPage SelectedTabPage
        {
            get { return base.SelectedTab as XtraTabPage; }
            set
            {
                wanted = value;
                if (value != null && value.PageVisible && base.TabPages.Contains(value)) base.SelectedTab = value;
            }
        }

        /// <summary>Shows the visible pages of TabPages in the underlying tab control.</summary>
        internal void SyncPages()
        {
            syncing = true;
            try
            {
                var sel = wanted != null && wanted.PageVisible ? wanted : SelectedTabPage;
                var shown = new List<XtraTabPage>();
                foreach (var p in TabPages.list) if (p.PageVisible) shown.Add(p);
                bool same = shown.Count == base.TabPages.Count;
                for (int i = 0; same && i < shown.Count; i++) same = base.TabPages[i] == shown[i];
                if (!same)
                {
                    base.TabPages.Clear();
                    base.TabPages.AddRange(shown.ToArray());
                    if (sel != null && shown.Contains(sel)) base.SelectedTab = sel;
                }
                if (wanted != null && shown.Contains(wanted)) { if (base.SelectedTab != wanted) base.SelectedTab = wanted; wanted = null; }
            }
            finally { syncing = false; }
            CheckChanged();
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            var p = e.Control as XtraTabPage;
            if (!syncing && p != null && !TabPages.Contains(p)) { TabPages.list.Add(p); p.TabControl = this; CheckChanged(); }
        }

        protected override void OnDeselecting(TabControlCancelEventArgs e)
        {
            base.OnDeselecting(e);
            if (syncing || Deselecting == null) return;
            var a = new TabPageCancelEventArgs(e.TabPage as XtraTabPage, e.Cancel);
            Deselecting(this, a);
            e.Cancel = a.Cancel;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!syncing) wanted = null;
            CheckChanged();
        }

        void CheckChanged()
        {
            if (syncing) return;
            var page = SelectedTabPage;
            if (page == current) return;
            var prev = current;
            current = page;
            SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(prev, page));
        }
    }
}
