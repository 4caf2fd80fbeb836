// Stand-in for the event arguments and handlers of the grid's views (row focus, cell values, drawing, editing).
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);
    public delegate void RowCellCustomDrawEventHandler(object sender, RowCellCustomDrawEventArgs e);
    public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);
    public delegate void RowObjectEventHandler(object sender, RowObjectEventArgs e);

    public class FocusedRowChangedEventArgs : EventArgs
    {
        public FocusedRowChangedEventArgs(int prevFocusedRowHandle, int focusedRowHandle)
        {
            PrevFocusedRowHandle = prevFocusedRowHandle;
            FocusedRowHandle = focusedRowHandle;
        }
        public int PrevFocusedRowHandle { get; private set; }
        public int FocusedRowHandle { get; private set; }
    }

    public class FocusedColumnChangedEventArgs : EventArgs
    {
        /// <summary>
        /// This stub ignores prevFocusedColumn and has no PrevFocusedColumn property. The library's
        /// event arguments expose the previously focused column as well as the new one.
        /// </summary>
        public FocusedColumnChangedEventArgs(GridColumn prevFocusedColumn, GridColumn focusedColumn)
        {
            FocusedColumn = focusedColumn;
        }
        public GridColumn FocusedColumn { get; private set; }
    }

    public class CellValueChangedEventArgs : EventArgs
    {
        public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value)
        {
            RowHandle = rowHandle;
            Column = column;
            Value = value;
        }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object Value { get; private set; }
    }

    public class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRowIndex, object value, bool isGetData, object row)
        {
            Column = column;
            ListSourceRowIndex = listSourceRowIndex;
            Value = value;
            IsGetData = isGetData;
            Row = row;
        }
        public GridColumn Column { get; private set; }
        public int ListSourceRowIndex { get; private set; }
        public object Value { get; set; }
        public bool IsGetData { get; private set; }
        public bool IsSetData { get { return !IsGetData; } }
        public object Row { get; private set; }
    }

    public class CustomDrawEventArgs : EventArgs
    {
        public CustomDrawEventArgs(Graphics graphics, Rectangle bounds)
        {
            Graphics = graphics;
            Bounds = bounds;
            Cache = new DevExpress.Utils.GraphicsCache(graphics);
        }
        public DevExpress.Utils.GraphicsCache Cache { get; private set; }
        public Graphics Graphics { get; private set; }
        public Rectangle Bounds { get; private set; }
        public bool Handled { get; set; }
    }

    public class RowCellCustomDrawEventArgs : CustomDrawEventArgs
    {
        public RowCellCustomDrawEventArgs(Graphics graphics, Rectangle bounds, int rowHandle, GridColumn column, object cellValue, string displayText)
            : base(graphics, bounds)
        {
            RowHandle = rowHandle;
            Column = column;
            CellValue = cellValue;
            DisplayText = displayText;
            Cell = new DevExpress.XtraGrid.Views.Grid.ViewInfo.GridCellInfo(rowHandle, column, bounds);
        }
        public DevExpress.Utils.AppearanceObject Appearance { get; } = new DevExpress.Utils.AppearanceObject();
        public object Cell { get; private set; }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; private set; }
        public string DisplayText { get; set; }
    }

    public class InitNewRowEventArgs : EventArgs
    {
        public InitNewRowEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; private set; }
    }

    public class RowObjectEventArgs : EventArgs
    {
        public RowObjectEventArgs(int rowHandle, object row) { RowHandle = rowHandle; Row = row; }
        public int RowHandle { get; private set; }
        public object Row { get; private set; }
    }

    /// <summary>
    /// Unlike the library's class, this stub has no Valid or ErrorText members, so a handler cannot
    /// reject the row or give an error text through it.
    /// </summary>
    public class ValidateRowEventArgs : RowObjectEventArgs
    {
        public ValidateRowEventArgs(int rowHandle, object row) : base(rowHandle, row) { }
    }

    public class ViewFilter
    {
        private readonly BaseView view;
        private string nonColumnFilter;
        internal ViewFilter(BaseView view) { this.view = view; }
        public string NonColumnFilter { get { return nonColumnFilter; } set { nonColumnFilter = value; view.ApplyFilter(); } }
    }

    public enum GridAnimationType { AnimateAllContent = 1 }
    public enum ScrollVisibility { Never }
    public enum ShowFilterPanelMode { Never = 2 }
    public enum ShowButtonModeEnum { ShowAlways = 1 }
}
