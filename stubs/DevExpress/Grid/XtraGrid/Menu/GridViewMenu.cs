// Stand-in for the grid's popup menus: the menu a right click on a view opens, handed to the view's menu events.
using System;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Menu
{
    public class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu(GridView view) { View = view; }
        public GridView View { get; private set; }
    }

    /// <summary>The column header menu: sort items for the column.</summary>
    public class GridViewColumnMenu : GridViewMenu
    {
        public GridViewColumnMenu(GridView view, GridColumn column) : base(view)
        {
            Column = column;
            if (column == null) return;
            Items.Add(new DXMenuItem(DevExpress.XtraGrid.Localization.GridLocalizer.Active.GetLocalizedString(DevExpress.XtraGrid.Localization.GridStringId.MenuColumnSortAscending),
                (s, e) => column.SortOrder = DevExpress.Data.ColumnSortOrder.Ascending));
            Items.Add(new DXMenuItem(DevExpress.XtraGrid.Localization.GridLocalizer.Active.GetLocalizedString(DevExpress.XtraGrid.Localization.GridStringId.MenuColumnSortDescending),
                (s, e) => column.SortOrder = DevExpress.Data.ColumnSortOrder.Descending));
        }
        public GridColumn Column { get; private set; }
    }
}
