// Stand-in for DevExpress XtraEditors popup editors: PopupContainerEdit (drops down a given control),
// GridLookUpEdit and SearchLookUpEdit (look-ups whose drop-down lists the columns of a grid view).
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraEditors
{
    /// <summary>The panel a popup container editor drops down.</summary>
    public class PopupContainerControl : PanelControl
    {
        public PopupContainerEdit OwnerEdit { get; internal set; }
    }

    /// <summary>An editor that drops down Properties.PopupControl.</summary>
    public class PopupContainerEdit : PopupBaseEdit
    {
        public event QueryDisplayTextEventHandler QueryDisplayText
        {
            add { Properties.QueryDisplayText += value; }
            remove { Properties.QueryDisplayText -= value; }
        }

        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemPopupContainerEdit(); }
        public new RepositoryItemPopupContainerEdit Properties { get { return (RepositoryItemPopupContainerEdit)base.Properties; } }
        protected override bool KeepPopupControl { get { return true; } }

        protected override Control CreatePopupControl()
        {
            var p = Properties.PopupControl;
            if (p != null) { p.OwnerEdit = this; p.Visible = true; }
            return p;
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemPopupContainerEdit : RepositoryItemPopupBase
    {
        public event QueryDisplayTextEventHandler QueryDisplayText;
        protected override BaseEdit CreateEditorInstance() { return new PopupContainerEdit(); }
        public PopupContainerControl PopupControl { get; set; }

        public override string GetDisplayText(DevExpress.Utils.FormatInfo format, object editValue)
        {
            string text = base.GetDisplayText(format, editValue);
            if (QueryDisplayText == null) return text;
            var e = new QueryDisplayTextEventArgs(editValue, text);
            QueryDisplayText(OwnerEdit ?? (object)this, e);
            return e.DisplayText ?? "";
        }
    }

    public enum GridLookUpViewType { GridView = 1 }

    /// <summary>The settings of a look-up whose drop-down shows the visible columns of View.</summary>
    public class RepositoryItemGridLookUpEditBase : RepositoryItemLookUpEditBase
    {
        GridView view;
        public GridView View { get { return view ?? (view = new GridView()); } set { view = value; } }
        public GridLookUpViewType ViewType { get; set; } = GridLookUpViewType.GridView;

        internal List<LookUpColumnInfo> ViewColumns()
        {
            var list = new List<LookUpColumnInfo>();
            foreach (DevExpress.XtraGrid.Columns.GridColumn c in View.Columns)
                if (c.Visible) list.Add(new LookUpColumnInfo(c.FieldName, string.IsNullOrEmpty(c.Caption) ? c.FieldName : c.Caption, c.Width));
            return list;
        }
    }

    public class RepositoryItemGridLookUpEdit : RepositoryItemGridLookUpEditBase
    {
        protected override BaseEdit CreateEditorInstance() { return new GridLookUpEdit(); }
    }

    public class RepositoryItemSearchLookUpEdit : RepositoryItemGridLookUpEditBase
    {
        protected override BaseEdit CreateEditorInstance() { return new SearchLookUpEdit(); }
    }
}

namespace DevExpress.XtraEditors
{
    public class GridLookUpEditBase : LookUpEditBase
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemGridLookUpEditBase(); }
        public new RepositoryItemGridLookUpEditBase Properties { get { return (RepositoryItemGridLookUpEditBase)base.Properties; } }

        /// <summary>
        /// The drop-down gets only the visible columns' field name, caption and width, not the grid
        /// view itself as in DevExpress; when the view has no visible columns, the base look-up
        /// columns are used instead.
        /// </summary>
        protected override List<LookUpColumnInfo> PopupColumns()
        {
            var list = Properties.ViewColumns();
            return list.Count > 0 ? list : base.PopupColumns();
        }
    }

    public class GridLookUpEdit : GridLookUpEditBase
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemGridLookUpEdit(); }
        public new RepositoryItemGridLookUpEdit Properties { get { return (RepositoryItemGridLookUpEdit)base.Properties; } }
    }

    /// <summary>
    /// This differs from GridLookUpEdit only in its settings type, so its drop-down has no search
    /// box, unlike DevExpress, whose SearchLookUpEdit shows a search panel above the rows.
    /// </summary>
    public class SearchLookUpEdit : GridLookUpEditBase
    {
        protected override RepositoryItem CreateRepositoryItem() { return new RepositoryItemSearchLookUpEdit(); }
        public new RepositoryItemSearchLookUpEdit Properties { get { return (RepositoryItemSearchLookUpEdit)base.Properties; } }
    }
}
