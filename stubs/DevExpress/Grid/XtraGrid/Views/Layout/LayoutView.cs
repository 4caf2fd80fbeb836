// Stand-in for the grid's layout view: a column view whose rows are cards laid out from a template card of fields
// (the stand-in shows the rows as a table); the card template and differences are kept as handed.
using System;
using System.Collections.Generic;
using System.Drawing;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Layout.Events;
using DevExpress.XtraGrid.Views.Layout.ViewInfo;

namespace DevExpress.XtraGrid.Views.Layout
{
    public enum LayoutViewMode { SingleRecord, MultiRow = 3, MultiColumn }
    public enum LayoutCardArrangeRule { AllowPartialCards = 1 }
    public enum LayoutItemDifferenceType { Enabled }

    public class LayoutView : ColumnView
    {
        public LayoutView(GridControl ownerGrid) { GridControl = ownerGrid; }

        public new LayoutViewOptionsView OptionsView { get; } = new LayoutViewOptionsView();
        public LayoutViewOptionsCarouselMode OptionsCarouselMode { get; } = new LayoutViewOptionsCarouselMode();
        public LayoutViewOptionsHeaderPanel OptionsHeaderPanel { get; } = new LayoutViewOptionsHeaderPanel();
        public LayoutViewOptionsCustomization OptionsCustomization { get; } = new LayoutViewOptionsCustomization();
        public LayoutViewCard TemplateCard { get; set; }
        public Size CardMinSize { get; set; }

        public new event LayoutViewCustomRowCellEditEventHandler CustomRowCellEdit;
        public new LayoutViewColumnCollection Columns { get { return (LayoutViewColumnCollection)base.Columns; } }
        internal override GridColumnCollection CreateColumnCollection() { return new LayoutViewColumnCollection(this); }
        public void Refresh() { RefreshData(); }
        /// <summary>
        /// This event is never raised in this stub, so its handlers never run and
        /// LayoutViewCardDifferences never reaches a card; the real layout view raises it for each
        /// card so a handler can change that card's items.
        /// </summary>
        public event LayoutViewCustomCardLayoutEventHandler CustomCardLayout;

        internal override GridColumn CreateColumn() { return new LayoutViewColumn(); }

        internal override DevExpress.XtraEditors.Repository.RepositoryItem GetRowCellRepositoryItem(int rowHandle, GridColumn column)
        {
            if (CustomRowCellEdit == null) return column.ColumnEdit;
            LayoutViewCustomRowCellEditEventArgs e = new LayoutViewCustomRowCellEditEventArgs(rowHandle, column, column.ColumnEdit);
            CustomRowCellEdit(this, e);
            return e.RepositoryItem;
        }

        /// <summary>
        /// Hit testing goes by the inner table's cells: a column's Tag gives the hit column and the
        /// table row index gives the row handle. The real layout view instead finds the card and
        /// field under the point.
        /// </summary>
        protected override BaseHitInfo CalcHitInfoCore(Point pt)
        {
            LayoutViewHitInfo h = new LayoutViewHitInfo();
            System.Windows.Forms.DataGridView t = Table;
            if (t == null) return h;
            System.Windows.Forms.DataGridView.HitTestInfo i = t.HitTest(pt.X, pt.Y);
            if (i.RowIndex >= 0) h.RowHandle = i.RowIndex;
            if (i.ColumnIndex >= 0) h.Column = t.Columns[i.ColumnIndex].Tag as GridColumn;
            return h;
        }
    }

    public class LayoutViewOptionsView
    {
        public LayoutViewMode ViewMode { get; set; } = LayoutViewMode.SingleRecord;
        public LayoutCardArrangeRule CardArrangeRule { get; set; }
        public int PartialCardWrapThreshold { get; set; }
        public GridAnimationType AnimationType { get; set; }
        public bool ShowCardCaption { get; set; } = true;
    }

    public class LayoutViewOptionsCarouselMode
    {
        public float PitchAngle { get; set; }
        public float RollAngle { get; set; }
        public float BottomCardAlphaLevel { get; set; }
        public float BottomCardFading { get; set; }
        public float BottomCardScale { get; set; }
    }

    public class LayoutViewOptionsHeaderPanel
    {
        public bool ShowCustomizeButton { get; set; } = true;
        public bool EnableCustomizeButton { get; set; } = true;
        public bool ShowPanButton { get; set; } = true;
        public bool EnablePanButton { get; set; } = true;
    }

    public class LayoutViewOptionsCustomization
    {
        public bool AllowFilter { get; set; } = true;
        public bool AllowSort { get; set; } = true;
    }

    /// <summary>A field of the template card: the layout item that shows one column.</summary>
    public class LayoutViewField : DevExpress.XtraLayout.LayoutControlItem
    {
        public LayoutViewField() { }
        public LayoutViewColumn Column { get; internal set; }

        /// <summary>Where the field's caption stands, as the card layout's text location.</summary>
        public new DevExpress.Utils.Locations TextLocation
        {
            get { DevExpress.Utils.Locations l; return Enum.TryParse(base.TextLocation.ToString(), out l) ? l : DevExpress.Utils.Locations.Default; }
            set { DevExpress.XtraLayout.TextLocation t; base.TextLocation = Enum.TryParse(value.ToString(), out t) ? t : DevExpress.XtraLayout.TextLocation.Default; }
        }
        public int EditorPreferredWidth { get; set; }
    }

    /// <summary>The template card: the group of fields each card shows.</summary>
    public class LayoutViewCard : DevExpress.XtraLayout.LayoutControlGroup
    {
        public void Add(DevExpress.XtraLayout.BaseLayoutItem item) { AddItem(item); }
    }

    public class LayoutViewCardDifferences
    {
        private readonly List<KeyValuePair<string, KeyValuePair<LayoutItemDifferenceType, object>>> items = new List<KeyValuePair<string, KeyValuePair<LayoutItemDifferenceType, object>>>();

        public void AddItemDifference(string itemName, LayoutItemDifferenceType type, object value)
        {
            items.Add(new KeyValuePair<string, KeyValuePair<LayoutItemDifferenceType, object>>(itemName, new KeyValuePair<LayoutItemDifferenceType, object>(type, value)));
        }
    }
}

namespace DevExpress.XtraGrid.Views.Layout.Events
{
    using DevExpress.XtraEditors.Repository;

    public delegate void LayoutViewCustomRowCellEditEventHandler(object sender, LayoutViewCustomRowCellEditEventArgs e);
    public delegate void LayoutViewCustomCardLayoutEventHandler(object sender, LayoutViewCustomCardLayoutEventArgs e);

    public class LayoutViewCustomRowCellEditEventArgs : EventArgs
    {
        public LayoutViewCustomRowCellEditEventArgs(int rowHandle, GridColumn column, RepositoryItem repositoryItem)
        {
            RowHandle = rowHandle;
            Column = column;
            RepositoryItem = repositoryItem;
        }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public RepositoryItem RepositoryItem { get; set; }
    }

    public class LayoutViewCustomCardLayoutEventArgs : EventArgs
    {
        public int RowHandle { get; private set; }
        public LayoutViewCardDifferences CardDifferences { get; } = new LayoutViewCardDifferences();
    }
}

namespace DevExpress.XtraGrid.Views.Layout.ViewInfo
{
    public class LayoutViewHitInfo : DevExpress.XtraGrid.Views.Base.BaseHitInfo
    {
        public GridColumn Column { get; internal set; }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    using DevExpress.XtraGrid.Views.Layout;

    public class LayoutViewColumnCollection : GridColumnCollection
    {
        public LayoutViewColumnCollection(DevExpress.XtraGrid.Views.Base.BaseView view) : base(view) { }
        public new LayoutViewColumn this[string fieldName] { get { return ColumnByFieldName(fieldName) as LayoutViewColumn; } }
    }

    public class LayoutViewColumn : GridColumn
    {
        private LayoutViewField viewField = new LayoutViewField();
        public LayoutViewColumn() { viewField.Column = this; }

        public LayoutViewField LayoutViewField
        {
            get { if (viewField.Name == null && Name != null) viewField.Name = "layoutViewField_" + Name; return viewField; }
            set { viewField = value ?? new LayoutViewField(); viewField.Column = this; }
        }
    }
}
