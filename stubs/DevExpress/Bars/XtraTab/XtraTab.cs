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
    public delegate void TabPageChangingEventHandler(object sender, TabPageChangingEventArgs e);
    public delegate void TabPageCancelEventHandler(object sender, TabPageCancelEventArgs e);

    public class TabPageChangedEventArgs : EventArgs
    {
        public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page) { PrevPage = prevPage; Page = page; }
        public XtraTabPage PrevPage { get; private set; }
        public XtraTabPage Page { get; private set; }
    }

    public class TabPageChangingEventArgs : TabPageChangedEventArgs
    {
        public TabPageChangingEventArgs(XtraTabPage prevPage, XtraTabPage page) : base(prevPage, page) { }
        public bool Cancel { get; set; }
    }

    public class TabPageCancelEventArgs : CancelEventArgs
    {
        public TabPageCancelEventArgs(XtraTabPage page, int pageIndex, bool cancel, TabControlAction action) : base(cancel)
        { Page = page; PageIndex = pageIndex; Action = action; }
        public XtraTabPage Page { get; private set; }
        public int PageIndex { get; private set; }
        public TabControlAction Action { get; private set; }
    }

    /// <summary>A page of an XtraTabControl.</summary>
    public class XtraTabPage : TabPage
    {
        bool pageVisible = true;
        public XtraTabPage() { }
        public XtraTabPage(string text) : base(text) { }
        public XtraTabControl TabControl { get; internal set; }
        public bool PageEnabled { get; set; } = true;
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
        public int IndexOf(XtraTabPage page) { return list.IndexOf(page); }
        public bool Contains(XtraTabPage page) { return list.Contains(page); }

        public XtraTabPage Add() { return Add(""); }
        public XtraTabPage Add(string text) { var p = new XtraTabPage(text); Add(p); return p; }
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
        public void RemoveAt(int index) { Remove(list[index]); }
        public void Clear()
        {
            foreach (var p in list) p.TabControl = null;
            list.Clear();
            owner.SyncPages();
        }
    }

    /// <summary>A tab control whose pages can be hidden; raises SelectedPageChanging/Changed.</summary>
    public class XtraTabControl : TabControl
    {
        XtraTabPage current;
        bool syncing;

        public XtraTabControl() { TabPages = new XtraTabPageCollection(this); }

        public event TabPageChangedEventHandler SelectedPageChanged;
        public event TabPageChangingEventHandler SelectedPageChanging;
        public new event TabPageCancelEventHandler Deselecting;

        public new XtraTabPageCollection TabPages { get; private set; }
        public object Images { get; set; }
        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }

        public XtraTabPage SelectedTabPage
        {
            get { return base.SelectedTab as XtraTabPage; }
            set { if (value != null && value.PageVisible) base.SelectedTab = value; }
        }

        public int SelectedTabPageIndex
        {
            get { return TabPages.IndexOf(SelectedTabPage); }
            set { if (value >= 0 && value < TabPages.Count) SelectedTabPage = TabPages[value]; }
        }

        /// <summary>Shows the visible pages of TabPages in the underlying tab control.</summary>
        internal void SyncPages()
        {
            syncing = true;
            try
            {
                var sel = SelectedTabPage;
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

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (syncing || e.Cancel) return;
            var page = e.TabPage as XtraTabPage;
            if (page != null && !page.PageEnabled) { e.Cancel = true; return; }
            if (SelectedPageChanging != null && page != current)
            {
                var a = new TabPageChangingEventArgs(current, page);
                SelectedPageChanging(this, a);
                e.Cancel = a.Cancel;
            }
        }

        protected override void OnDeselecting(TabControlCancelEventArgs e)
        {
            base.OnDeselecting(e);
            if (syncing || Deselecting == null) return;
            var a = new TabPageCancelEventArgs(e.TabPage as XtraTabPage, e.TabPageIndex, e.Cancel, e.Action);
            Deselecting(this, a);
            e.Cancel = a.Cancel;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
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
