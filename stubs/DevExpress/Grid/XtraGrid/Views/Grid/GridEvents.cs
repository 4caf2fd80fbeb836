// Stand-in for the grid view's event arguments and handlers (row styles, clicks, master-detail, header drawing).
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);
    public delegate void CustomMasterRowEventHandler(object sender, CustomMasterRowEventArgs e);
    public delegate void MasterRowCanExpandEventHandler(object sender, MasterRowCanExpandEventArgs e);
    public delegate void MasterRowGetRelationNameEventHandler(object sender, MasterRowGetRelationNameEventArgs e);
    public delegate void CustomRowCellEditEventHandler(object sender, CustomRowCellEditEventArgs e);
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
    public delegate void GridMenuEventHandler(object sender, GridMenuEventArgs e);
    public delegate void ColumnHeaderCustomDrawEventHandler(object sender, ColumnHeaderCustomDrawEventArgs e);

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle, AppearanceObject appearance) { RowHandle = rowHandle; Appearance = appearance; }
        public int RowHandle { get; private set; }
        public AppearanceObject Appearance { get; private set; }
        public bool HighPriority { get; set; }
    }

    public class RowCellStyleEventArgs : EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance)
        {
            RowHandle = rowHandle;
            Column = column;
            Appearance = appearance;
        }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }

    public class CustomRowCellEditEventArgs : EventArgs
    {
        public CustomRowCellEditEventArgs(int rowHandle, GridColumn column, DevExpress.XtraEditors.Repository.RepositoryItem repositoryItem)
        {
            RowHandle = rowHandle;
            Column = column;
            RepositoryItem = repositoryItem;
        }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; internal set; }
        public DevExpress.XtraEditors.Repository.RepositoryItem RepositoryItem { get; set; }
    }

    /// <summary>
    /// No constructor sets RowHandle, so it stays 0 here, whereas DevExpress fills it with the row
    /// whose height is asked for.
    /// </summary>
    public class RowHeightEventArgs : EventArgs
    {
        public int RowHandle { get; private set; }
        public int RowHeight { get; set; }
    }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        /// <summary>
        /// The hitInfo argument is dropped, and these arguments have no HitInfo property, unlike
        /// DevExpress, whose handlers read the clicked element from it.
        /// </summary>
        public PopupMenuShowingEventArgs(GridMenuType menuType, DevExpress.XtraGrid.Menu.GridViewMenu menu, ViewInfo.GridHitInfo hitInfo, Point point)
        {
            MenuType = menuType;
            Menu = menu;
            Point = point;
            Allow = true;
        }
        public GridMenuType MenuType { get; private set; }
        public DevExpress.XtraGrid.Menu.GridViewMenu Menu { get; set; }
        public Point Point { get; private set; }
        public bool Allow { get; set; }
    }

    public class GridMenuEventArgs : PopupMenuShowingEventArgs
    {
        public GridMenuEventArgs(GridMenuType menuType, DevExpress.XtraGrid.Menu.GridViewMenu menu, ViewInfo.GridHitInfo hitInfo, Point point)
            : base(menuType, menu, hitInfo, point) { }
    }

    public class CustomMasterRowEventArgs : EventArgs
    {
        public CustomMasterRowEventArgs(int rowHandle, int relationIndex) { RowHandle = rowHandle; RelationIndex = relationIndex; }
        public int RowHandle { get; private set; }
        public int RelationIndex { get; private set; }
    }

    public class MasterRowCanExpandEventArgs : CustomMasterRowEventArgs
    {
        public MasterRowCanExpandEventArgs(int rowHandle, int relationIndex) : base(rowHandle, relationIndex) { Allow = true; }
        public bool Allow { get; set; }
    }

    public class MasterRowGetRelationNameEventArgs : CustomMasterRowEventArgs
    {
        public MasterRowGetRelationNameEventArgs(int rowHandle, int relationIndex, string relationName) : base(rowHandle, relationIndex) { RelationName = relationName; }
        public string RelationName { get; set; }
    }

    public class ColumnHeaderCustomDrawEventArgs : CustomDrawEventArgs
    {
        public ColumnHeaderCustomDrawEventArgs(Graphics graphics, Rectangle bounds, GridColumn column) : base(graphics, bounds)
        {
            Column = column;
            Info = new ViewInfo.GridColumnInfoArgs(column, bounds);
            Info.Cache = Cache;
        }
        public GridColumn Column { get; private set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ViewInfo.GridColumnInfoArgs Info { get; private set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>
    /// Only four hit kinds exist here, whereas DevExpress also tells apart areas such as the group
    /// panel and footer; a point on none of these leaves HitTest at its default 0, which matches no
    /// member.
    /// </summary>
    public enum GridHitTest { Column = 1, RowCell, RowIndicator, Row }

    public class GridHitInfo : DevExpress.XtraGrid.Views.Base.BaseHitInfo
    {
        public GridColumn Column { get; internal set; }
        public GridHitTest HitTest { get; internal set; }
        public GridRowInfo RowInfo { get; internal set; }
        public bool InRow { get { return HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator || HitTest == GridHitTest.Row; } }
        public bool InRowCell { get { return HitTest == GridHitTest.RowCell; } }
        internal bool InColumn { get { return HitTest == GridHitTest.Column; } }
    }

    public class GridRowInfo
    {
        /// <summary>
        /// VisibleIndex is set to the row handle; in DevExpress the two differ once rows are
        /// sorted, filtered or grouped.
        /// </summary>
        public GridRowInfo(int rowHandle, Rectangle bounds) { RowHandle = rowHandle; VisibleIndex = rowHandle; Bounds = bounds; }
        public int RowHandle { get; private set; }
        public int VisibleIndex { get; private set; }
        public Rectangle Bounds { get; private set; }
    }

    public class GridCellInfo
    {
        public GridCellInfo(int rowHandle, GridColumn column, Rectangle bounds) { RowHandle = rowHandle; Column = column; Bounds = bounds; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public Rectangle Bounds { get; private set; }
    }

    public class GridColumnInfoArgs : DevExpress.Utils.Drawing.StyleObjectInfoArgs
    {
        public GridColumnInfoArgs(GridColumn column, Rectangle bounds) { Column = column; Bounds = bounds; CaptionRect = bounds; Caption = column != null ? column.GetCaption() : ""; }
        public GridColumn Column { get; private set; }
        public string Caption { get; set; }
        public Rectangle CaptionRect { get; set; }
        public DevExpress.Utils.Drawing.DrawElementInfoCollection InnerElements { get; } = new DevExpress.Utils.Drawing.DrawElementInfoCollection();
    }

    public class GridColumnsInfo : System.Collections.ObjectModel.Collection<GridColumnInfoArgs>
    {
        public GridColumnInfoArgs this[GridColumn column]
        {
            get { foreach (GridColumnInfoArgs a in this) if (a.Column == column) return a; return null; }
        }
    }

    public class GridViewInfo
    {
        public System.Collections.Generic.List<GridRowInfo> RowsInfo { get; } = new System.Collections.Generic.List<GridRowInfo>();
        public GridColumnsInfo ColumnsInfo { get; } = new GridColumnsInfo();
    }
}
