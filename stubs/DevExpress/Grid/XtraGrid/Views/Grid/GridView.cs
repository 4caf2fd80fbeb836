// Stand-in for the grid's table view: the column view with the table options, appearances and events that the
// callers set and handle.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : ColumnView
    {
        private readonly GridViewAppearances appearance = new GridViewAppearances();
        private readonly GridFormatRuleCollection formatRules = new GridFormatRuleCollection();
        private readonly GridColumnSortInfoCollection sortInfo;

        public GridView() { sortInfo = new GridColumnSortInfoCollection(this); }
        public GridView(GridControl ownerGrid) : this() { GridControl = ownerGrid; }

        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsLayout OptionsLayout { get; } = new GridOptionsLayout();
        public GridViewAppearances Appearance { get { return appearance; } }
        public GridFormatRuleCollection FormatRules { get { return formatRules; } }
        public GridColumnSortInfoCollection SortInfo { get { return sortInfo; } }
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public string GroupPanelText { get; set; }
        public string GroupFormat { get; set; }
        public int RowHeight { get; set; } = -1;
        public ScrollVisibility HorzScrollVisibility { get; set; }
        public ScrollVisibility VertScrollVisibility { get; set; }
        public int GroupCount { get { return GroupedColumns.Count; } }

        public GridColumnReadOnlyCollection GroupedColumns
        {
            get
            {
                List<GridColumn> g = new List<GridColumn>();
                foreach (GridColumn c in Columns) if (c.GroupIndex >= 0) g.Add(c);
                g.Sort((a, b) => a.GroupIndex.CompareTo(b.GroupIndex));
                return new GridColumnReadOnlyCollection(g);
            }
        }

        public event RowStyleEventHandler RowStyle;
        public event RowCellStyleEventHandler RowCellStyle;
        public event EventHandler SelectionChanged;
        public event CustomMasterRowEventHandler MasterRowExpanded;
        public event MasterRowCanExpandEventHandler MasterRowExpanding;
        public event MasterRowGetRelationNameEventHandler MasterRowGetRelationDisplayCaption;
        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event GridMenuEventHandler ShowGridMenu;
        public GroupFooterShowMode GroupFooterShowMode { get { return OptionsView.GroupFooterShowMode; } set { OptionsView.GroupFooterShowMode = value; } }

        public DevExpress.XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public string PaintStyleName { get; set; }

        public int RowSeparatorHeight { get; set; }

        internal override void ApplyTableOptions(DataGridView t)
        {
            t.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            t.RowHeadersVisible = OptionsView.ShowIndicator;
            t.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            t.AutoSizeRowsMode = OptionsView.RowAutoHeight ? DataGridViewAutoSizeRowsMode.AllCells : DataGridViewAutoSizeRowsMode.None;
            if (RowHeight > 0) t.RowTemplate.Height = RowHeight;
            t.SelectionMode = FocusRectStyle == DrawFocusRectStyle.CellFocus && !OptionsSelection.MultiSelect
                ? DataGridViewSelectionMode.CellSelect : DataGridViewSelectionMode.FullRowSelect;
            if (appearance.Row.Options.UseFont) t.DefaultCellStyle.Font = appearance.Row.Font;
            if (appearance.Row.Options.UseBackColor) t.DefaultCellStyle.BackColor = appearance.Row.BackColor;
            if (appearance.Row.Options.UseForeColor) t.DefaultCellStyle.ForeColor = appearance.Row.ForeColor;
            if (appearance.HeaderPanel.Options.UseFont) t.ColumnHeadersDefaultCellStyle.Font = appearance.HeaderPanel.Font;
            t.CellFormatting -= OnTableCellFormatting;
            t.CellFormatting += OnTableCellFormatting;
            t.SelectionChanged -= OnTableSelectionChanged;
            t.SelectionChanged += OnTableSelectionChanged;
            t.MouseUp -= OnTableMouseUp;
            t.MouseUp += OnTableMouseUp;
            t.CellPainting -= OnTableHeaderPainting;
            t.CellPainting += OnTableHeaderPainting;
        }

        /// <summary>A right click builds the column or row menu, lets the handlers fill it and shows it.</summary>
        private void OnTableMouseUp(object sender, MouseEventArgs e)
        {
            // No menu opens when neither event has a handler, and a header click gets the column
            // menu only with EnableColumnMenu set, whereas DevExpress shows its built-in column
            // menu on a header right click without any handler.
            if (e.Button != MouseButtons.Right || (PopupMenuShowing == null && ShowGridMenu == null)) return;
            GridHitInfo h = CalcHitInfo(e.Location);
            GridMenuType type = h.InColumn ? GridMenuType.Column : h.InRow ? GridMenuType.Row : GridMenuType.User;
            if (type == GridMenuType.Column && !OptionsMenu.EnableColumnMenu) return;
            DevExpress.XtraGrid.Menu.GridViewMenu menu = type == GridMenuType.Column ? new DevExpress.XtraGrid.Menu.GridViewColumnMenu(this, h.Column) : new DevExpress.XtraGrid.Menu.GridViewMenu(this);
            GridMenuEventArgs a = new GridMenuEventArgs(type, menu, h, e.Location);
            if (ShowGridMenu != null) ShowGridMenu(this, a);
            if (PopupMenuShowing != null) PopupMenuShowing(this, a);
            if (a.Allow && a.Menu != null) a.Menu.ShowPopup((Control)sender, e.Location);
        }

        /// <summary>Whether a right click at the point opens the column menu.</summary>
        internal bool ShowsColumnMenu(System.Drawing.Point p)
        {
            return (PopupMenuShowing != null || ShowGridMenu != null) && OptionsMenu.EnableColumnMenu && CalcHitInfo(p).InColumn;
        }

        private void OnTableHeaderPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (CustomDrawColumnHeader == null || e.RowIndex != -1) return;
            GridColumn c = e.ColumnIndex >= 0 ? ((DataGridView)sender).Columns[e.ColumnIndex].Tag as GridColumn : null;
            ColumnHeaderCustomDrawEventArgs a = new ColumnHeaderCustomDrawEventArgs(e.Graphics, e.CellBounds, c);
            if (appearance.HeaderPanel.Options.UseBackColor) a.Appearance.BackColor = appearance.HeaderPanel.BackColor;
            a.Appearance.ForeColor = appearance.HeaderPanel.Options.UseForeColor ? appearance.HeaderPanel.ForeColor : e.CellStyle.ForeColor;
            CustomDrawColumnHeader(this, a);
            e.Handled = a.Handled;
        }

        internal override void Detach()
        {
            DataGridView t = Table;
            if (t != null)
            {
                t.CellFormatting -= OnTableCellFormatting;
                t.SelectionChanged -= OnTableSelectionChanged;
                t.MouseUp -= OnTableMouseUp;
                t.CellPainting -= OnTableHeaderPainting;
            }
            base.Detach();
        }

        private void OnTableSelectionChanged(object sender, EventArgs e) { if (SelectionChanged != null) SelectionChanged(this, e); }

        /// <summary>Lets the RowStyle and RowCellStyle handlers colour the cells the table is about to draw.</summary>
        private void OnTableCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || (RowStyle == null && RowCellStyle == null && FormatConditions.Count == 0)) return;
            AppearanceObject a = new AppearanceObject();
            GridColumn c = ((DataGridView)sender).Columns[e.ColumnIndex].Tag as GridColumn;
            foreach (StyleFormatCondition f in FormatConditions)
                if ((f.ApplyToRow || f.Column == c) && f.Matches(f.Column != null ? GetRowCellValue(e.RowIndex, f.Column) : null))
                {
                    if (f.Appearance.Options.UseBackColor) a.BackColor = f.Appearance.BackColor;
                    if (f.Appearance.Options.UseForeColor) a.ForeColor = f.Appearance.ForeColor;
                    if (f.Appearance.Options.UseFont) a.Font = f.Appearance.Font;
                }
            // RowStyle is raised once for each cell the table formats rather than once per row as
            // in DevExpress, it shares one appearance object with RowCellStyle, and its
            // HighPriority flag is not read.
            if (RowStyle != null) RowStyle(this, new RowStyleEventArgs(e.RowIndex, a));
            if (RowCellStyle != null && c != null) RowCellStyle(this, new RowCellStyleEventArgs(e.RowIndex, c, a));
            if (a.Options.UseBackColor) e.CellStyle.BackColor = a.BackColor;
            if (a.Options.UseForeColor) e.CellStyle.ForeColor = a.ForeColor;
            if (a.Options.UseFont) e.CellStyle.Font = a.Font;
        }

        public new GridHitInfo CalcHitInfo(Point pt) { return (GridHitInfo)CalcHitInfoCore(pt); }

        protected override BaseHitInfo CalcHitInfoCore(Point pt)
        {
            GridHitInfo h = new GridHitInfo();
            DataGridView t = Table;
            if (t == null) return h;
            DataGridView.HitTestInfo i = t.HitTest(pt.X, pt.Y);
            if (i.ColumnIndex >= 0) h.Column = t.Columns[i.ColumnIndex].Tag as GridColumn;
            if (i.Type == DataGridViewHitTestType.Cell || i.Type == DataGridViewHitTestType.RowHeader)
            {
                h.RowHandle = i.RowIndex;
                h.HitTest = i.Type == DataGridViewHitTestType.Cell ? GridHitTest.RowCell : GridHitTest.RowIndicator;
                h.RowInfo = new GridRowInfo(i.RowIndex, t.GetRowDisplayRectangle(i.RowIndex, false));
            }
            else if (i.Type == DataGridViewHitTestType.ColumnHeader) h.HitTest = GridHitTest.Column;
            return h;
        }

        public object GetViewInfo()
        {
            GridViewInfo info = new GridViewInfo();
            DataGridView t = Table;
            if (t == null) return info;
            for (int r = t.FirstDisplayedScrollingRowIndex; r >= 0 && r < t.RowCount && t.Rows[r].Displayed; r++)
                info.RowsInfo.Add(new GridRowInfo(r, t.GetRowDisplayRectangle(r, false)));
            foreach (DataGridViewColumn dc in t.Columns)
            {
                GridColumn c = dc.Tag as GridColumn;
                if (c != null && dc.Displayed) info.ColumnsInfo.Add(new GridColumnInfoArgs(c, t.GetColumnDisplayRectangle(dc.Index, false)));
            }
            return info;
        }

        /// <summary>
        /// Grouping and master-detail are not built here: expanding groups does nothing, no row is
        /// a group row, levels and child counts are 0, no row has a child handle and no detail view
        /// exists, whereas DevExpress creates group rows and detail views.
        /// </summary>
        public void ExpandAllGroups() { }
        public void ClearGrouping() { foreach (GridColumn c in Columns) c.GroupIndex = -1; OnEndGrouping(); }
        public void ClearSorting() { sortInfo.Clear(); }
        public bool IsGroupRow(int rowHandle) { return false; }
        public int GetRowLevel(int rowHandle) { return 0; }
        public int GetChildRowCount(int rowHandle) { return 0; }
        public int GetChildRowHandle(int rowHandle, int childIndex) { return GridControl.InvalidRowHandle; }
        public BaseView GetDetailView(int rowHandle, int relationIndex) { return null; }
        public void ExpandMasterRow(int rowHandle) { ExpandMasterRow(rowHandle, 0); }
        /// <summary>
        /// Only the two events are raised, Expanded just when Expanding leaves Allow true; no
        /// detail view opens, unlike DevExpress, and CollapseMasterRow and CollapseAllDetails below
        /// do nothing.
        /// </summary>
        public void ExpandMasterRow(int rowHandle, int relationIndex)
        {
            MasterRowCanExpandEventArgs e = new MasterRowCanExpandEventArgs(rowHandle, relationIndex);
            if (MasterRowExpanding != null) MasterRowExpanding(this, e);
            if (e.Allow && MasterRowExpanded != null) MasterRowExpanded(this, new CustomMasterRowEventArgs(rowHandle, relationIndex));
        }
        public void CollapseMasterRow(int rowHandle) { }
        public void CollapseAllDetails() { }
        public void SetMasterRowExpanded(int rowHandle, bool expand) { if (expand) ExpandMasterRow(rowHandle); else CollapseMasterRow(rowHandle); }
    }

    public enum DrawFocusRectStyle { CellFocus, RowFocus, None }
    public enum GroupFooterShowMode { VisibleIfExpanded = 1, VisibleAlways }
    public enum GridMenuType { User, Column = 2, Group, Row }
}
