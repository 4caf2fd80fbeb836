// Stand-in for the grid's summaries, sort infos and conditional formats: what the callers hand to a view.
using System;
using System.Collections.ObjectModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public enum ColumnGroupInterval { Default, DateRange = 3, DisplayText }
    /// <summary>
    /// Unlike the library's enum, this one has no None, Between or NotBetween members.
    /// </summary>
    public enum FormatConditionEnum { Equal = 1, NotEqual, Less, Greater, GreaterOrEqual, LessOrEqual, Expression }

    public class GridSummaryItem
    {
        public GridSummaryItem() { }
        public SummaryItemType SummaryType { get; set; } = SummaryItemType.None;
        public string FieldName { get; set; }
        public string DisplayFormat { get; set; }
    }

    public class GridGroupSummaryItem : GridSummaryItem
    {
        public GridGroupSummaryItem() { }
        public GridColumn ShowInGroupColumnFooter { get; set; }
    }

    public class GridColumnSummaryItem : GridSummaryItem { }

    public class GridGroupSummaryItemCollection : Collection<GridSummaryItem>
    {
    }

    public class StyleFormatCondition
    {
        public StyleFormatCondition() { }
        public FormatConditionEnum Condition { get; set; }
        public GridColumn Column { get; set; }
        public object Value1 { get; set; }
        public string Expression { get; set; }
        public bool ApplyToRow { get; set; }
        public bool Enabled { get; set; } = true;
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary>Whether a cell value meets the condition (Expression conditions are not evaluated).</summary>
        internal bool Matches(object value)
        {
            if (!Enabled) return false;
            int c1 = Compare(value, Value1);
            switch (Condition)
            {
                case FormatConditionEnum.Equal: return Equals(value, Value1) || c1 == 0;
                case FormatConditionEnum.NotEqual: return c1 != 0;
                case FormatConditionEnum.Less: return c1 < 0 && c1 != int.MinValue;
                case FormatConditionEnum.LessOrEqual: return c1 <= 0 && c1 != int.MinValue;
                case FormatConditionEnum.Greater: return c1 > 0 && c1 != int.MaxValue;
                case FormatConditionEnum.GreaterOrEqual: return c1 >= 0 && c1 != int.MaxValue;
                default: return false;
            }
        }

        /// <summary>Compares as numbers when both sides are numbers, else as text; MaxValue/MinValue when a side is empty.</summary>
        private static int Compare(object a, object b)
        {
            if (a == null || a == DBNull.Value) return int.MinValue;
            if (b == null || b == DBNull.Value) return int.MaxValue;
            double x, y;
            if (double.TryParse(Convert.ToString(a), out x) && double.TryParse(Convert.ToString(b), out y)) return x.CompareTo(y);
            if (a is DateTime && b is DateTime) return ((DateTime)a).CompareTo((DateTime)b);
            return string.Compare(Convert.ToString(a), Convert.ToString(b), StringComparison.CurrentCulture);
        }
    }

    public class StyleFormatConditionCollection : Collection<StyleFormatCondition>
    {
    }

    public class GridFormatRule
    {
        public GridColumn Column { get; set; }
        public bool ApplyToRow { get; set; }
        public object Rule { get; set; }
    }

    public class GridFormatRuleCollection : Collection<GridFormatRule>
    {
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumnSortInfo
    {
        public GridColumnSortInfo(GridColumn column, ColumnSortOrder sortOrder) { Column = column; SortOrder = sortOrder; }
        public GridColumn Column { get; set; }
        public ColumnSortOrder SortOrder { get; set; }
    }

    public class GridColumnSortInfoCollection : Collection<GridColumnSortInfo>
    {
        private readonly BaseView view;
        public GridColumnSortInfoCollection(BaseView view) { this.view = view; }
        public void AddRange(GridColumnSortInfo[] sortInfos) { foreach (GridColumnSortInfo s in sortInfos) Add(s); }

        protected override void InsertItem(int index, GridColumnSortInfo item)
        {
            base.InsertItem(index, item);
            if (item.Column != null) { item.Column.SortIndex = index; item.Column.SortOrder = item.SortOrder; }
        }

        protected override void ClearItems()
        {
            foreach (GridColumnSortInfo s in this) if (s.Column != null) s.Column.SortOrder = ColumnSortOrder.None;
            base.ClearItems();
        }
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>A format rule whose condition is an expression over the row's fields (kept, not evaluated).</summary>
    public class FormatConditionRuleExpression
    {
        public string Expression { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
}
