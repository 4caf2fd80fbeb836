// Stand-in for the grid's base view, its data part: rows come from the grid control's DataSource (tables, views, binding
// sources, lists); a row handle is the row's position in that list. The main view fills the grid's inner table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract partial class BaseView
    {
        private readonly GridColumnCollection columns;
        private IList list;
        private PropertyDescriptorCollection props;
        private int focusedRowHandle = GridControl.InvalidRowHandle;
        private GridColumn focusedColumn;
        private bool syncing;
        private readonly List<int> selection = new List<int>();
        // The columns the view made itself for its data source's fields.
        private readonly List<GridColumn> populated = new List<GridColumn>();

        protected BaseView()
        {
            columns = CreateColumnCollection();
        }

        public GridColumnCollection Columns { get { return columns; } }

        public GridColumnReadOnlyCollection VisibleColumns
        {
            get
            {
                List<GridColumn> v = new List<GridColumn>();
                foreach (GridColumn c in columns) if (c.Visible) v.Add(c);
                v.Sort((a, b) => a.VisibleIndex.CompareTo(b.VisibleIndex));
                return new GridColumnReadOnlyCollection(v);
            }
        }

        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event CellValueChangedEventHandler CellValueChanged;
        public event CellValueChangedEventHandler CellValueChanging;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event InitNewRowEventHandler InitNewRow;
        public event RowObjectEventHandler RowUpdated;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor;

        // ---- data ----

        internal IList List { get { if (list == null) Bind(); return list; } }

        private void Bind()
        {
            if (list is IBindingList) ((IBindingList)list).ListChanged -= OnListChanged;
            list = null;
            props = null;
            GridControl grid = GridControl;
            if (grid == null || grid.DataSource == null) return;
            object l = ListBindingHelper.GetList(grid.DataSource, grid.DataMember);
            list = l as IList;
            if (list == null && l is IEnumerable)
            {
                ArrayList a = new ArrayList();
                foreach (object o in (IEnumerable)l) a.Add(o);
                list = a;
            }
            if (list != null) props = ListBindingHelper.GetListItemProperties(list);
            if (list is IBindingList) ((IBindingList)list).ListChanged += OnListChanged;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType == ListChangedType.PropertyDescriptorAdded || e.ListChangedType == ListChangedType.PropertyDescriptorDeleted
                || e.ListChangedType == ListChangedType.PropertyDescriptorChanged)
                props = ListBindingHelper.GetListItemProperties(list);
            // (The rows follow with the Reset after it: Mono's binding source tells of its new list's properties first,
            // while its position is still the old list's.)
            else if (e.ListChangedType != ListChangedType.ItemChanged) ShowRows();
            else if (Table != null) Table.Invalidate();
        }

        /// <summary>Called when the grid's data source or the view's columns change.</summary>
        internal virtual void DataSourceChanged()
        {
            Bind();
            // A new data source without some of the fields the view made its columns for gets columns of its own fields
            // in their place (the time sheet's day columns change with its range).
            List<GridColumn> stale = list == null ? new List<GridColumn>() : populated.FindAll(c => Property(c.FieldName) == null);
            if (stale.Count > 0)
            {
                columns.BeginUpdate();
                foreach (GridColumn c in stale) columns.Remove(c);
                populated.RemoveAll(c => c.Collection == null);
                int kept = columns.Count;
                PopulateColumns();
                populated.AddRange(columns.Skip(kept));
                columns.EndUpdate();
            }
            if (list != null && columns.Count == 0 && AutoPopulateColumns) { PopulateColumns(); populated.AddRange(columns); }
            ApplySort();
            if (activeFilter != null) ApplyFilter();
            ShowColumns();
            ShowRows();
            if (focusedRowHandle >= RowCount || (focusedRowHandle < 0 && RowCount > 0))
                SetFocusedRow(RowCount > 0 ? 0 : GridControl.InvalidRowHandle);
        }

        protected virtual bool AutoPopulateColumns { get { return true; } }
        internal virtual GridColumn CreateColumn() { return new GridColumn(); }
        internal virtual GridColumnCollection CreateColumnCollection() { return new GridColumnCollection(this); }

        public void PopulateColumns()
        {
            if (List == null || props == null) return;
            columns.BeginUpdate();
            foreach (PropertyDescriptor p in props)
            {
                if (typeof(IList).IsAssignableFrom(p.PropertyType) && p.PropertyType != typeof(byte[])) continue;
                if (columns.ColumnByFieldName(p.Name) != null) continue;
                GridColumn c = columns.AddField(p.Name);
                c.Caption = p.DisplayName;
                c.Visible = p.IsBrowsable;
            }
            columns.EndUpdate();
        }

        internal PropertyDescriptor Property(string fieldName)
        {
            if (List == null || props == null || string.IsNullOrEmpty(fieldName)) return null;
            return props.Find(fieldName, true);
        }

        internal Type FieldType(GridColumn column)
        {
            PropertyDescriptor p = Property(column.FieldName);
            return p != null ? p.PropertyType : typeof(object);
        }

        public virtual int RowCount { get { return List != null ? list.Count : 0; } }
        /// <summary>
        /// Both counts come from the same list here, because this stub has no group rows. In
        /// DevExpress, RowCount also counts group rows when rows are grouped, and DataRowCount
        /// counts data rows only.
        /// </summary>
        public int DataRowCount { get { return RowCount; } }

        public bool IsValidRowHandle(int rowHandle) { return rowHandle >= 0 && rowHandle < RowCount; }

        public virtual object GetRow(int rowHandle) { return IsValidRowHandle(rowHandle) ? list[rowHandle] : null; }
        public object GetFocusedRow() { return GetRow(focusedRowHandle); }

        public DataRow GetDataRow(int rowHandle)
        {
            DataRowView v = GetRow(rowHandle) as DataRowView;
            return v != null ? v.Row : GetRow(rowHandle) as DataRow;
        }

        public DataRow GetFocusedDataRow() { return GetDataRow(focusedRowHandle); }

        public int GetDataSourceRowIndex(int rowHandle)
        {
            DataRowView v = GetRow(rowHandle) as DataRowView;
            if (v != null) return v.Row.Table.Rows.IndexOf(v.Row);
            return IsValidRowHandle(rowHandle) ? rowHandle : -1;
        }

        public int GetFocusedDataSourceRowIndex() { return GetDataSourceRowIndex(focusedRowHandle); }

        public int GetRowHandle(int dataSourceIndex)
        {
            DataView dv = List as DataView;
            if (dv != null)
            {
                if (dataSourceIndex < 0 || dataSourceIndex >= dv.Table.Rows.Count) return GridControl.InvalidRowHandle;
                DataRow r = dv.Table.Rows[dataSourceIndex];
                for (int i = 0; i < dv.Count; i++) if (dv[i].Row == r) return i;
                return GridControl.InvalidRowHandle;
            }
            return IsValidRowHandle(dataSourceIndex) ? dataSourceIndex : GridControl.InvalidRowHandle;
        }

        /// <summary>
        /// A row handle and a visible index are the same number in this stub. DevExpress maps them
        /// apart once rows are grouped, because group rows take negative handles and sit between
        /// the data rows.
        /// </summary>
        public int GetVisibleIndex(int rowHandle) { return IsValidRowHandle(rowHandle) ? rowHandle : -1; }
        public int GetVisibleRowHandle(int rowVisibleIndex) { return IsValidRowHandle(rowVisibleIndex) ? rowVisibleIndex : GridControl.InvalidRowHandle; }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            GridColumn c = columns.ColumnByFieldName(fieldName);
            if (c != null) return GetRowCellValue(rowHandle, c);
            return GetFieldValue(rowHandle, fieldName);
        }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (column == null) return null;
            PropertyDescriptor p = Property(column.FieldName);
            object row = GetRow(rowHandle);
            if (row == null) return null;
            if (p != null) return p.GetValue(row);
            if (CustomUnboundColumnData == null) return null;
            CustomColumnDataEventArgs e = new CustomColumnDataEventArgs(column, GetDataSourceRowIndex(rowHandle), null, true, row);
            CustomUnboundColumnData(this, e);
            return e.Value;
        }

        private object GetFieldValue(int rowHandle, string fieldName)
        {
            PropertyDescriptor p = Property(fieldName);
            object row = GetRow(rowHandle);
            return p != null && row != null ? p.GetValue(row) : null;
        }

        public object GetFocusedRowCellValue(string fieldName) { return GetRowCellValue(focusedRowHandle, fieldName); }
        public object FocusedValue { get { return GetRowCellValue(focusedRowHandle, focusedColumn); } }

        public virtual string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            object v = GetRowCellValue(rowHandle, column);
            if ((v == null || v == DBNull.Value) && column.ColumnEdit == null) return "";
            if (column.DisplayFormat.IsEmpty && column.ColumnEdit != null) return column.ColumnEdit.GetDisplayText(v);
            return column.DisplayFormat.GetDisplayText(v);
        }

        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            GridColumn c = columns.ColumnByFieldName(fieldName);
            if (c != null) SetRowCellValue(rowHandle, c, value);
            else
            {
                PropertyDescriptor p = Property(fieldName);
                object row = GetRow(rowHandle);
                if (p != null && row != null) try { p.SetValue(row, ChangeType(value, p.PropertyType)); } catch (Exception) { }
            }
        }

        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (column == null) return;
            object row = GetRow(rowHandle);
            if (row == null) return;
            if (CellValueChanging != null) CellValueChanging(this, new CellValueChangedEventArgs(rowHandle, column, value));
            PropertyDescriptor p = Property(column.FieldName);
            if (p != null && !p.IsReadOnly)
            {
                // (A table's row holds no value as DBNull, not as its type's default: a date left empty is none, not 01.01.0001.)
                try { p.SetValue(row, row is DataRowView && (value == null || value == DBNull.Value) ? DBNull.Value : ChangeType(value, p.PropertyType)); }
                catch (Exception) { return; }
                if (row is DataRowView) ((DataRowView)row).EndEdit();
                // A key of a relation changed: the related lists follow it, as .NET's related views do
                // (Mono's keep the rows of the old key until their binding is taken again).
                if (row is DataRowView && GridControl != null && GridControl.DataSource is BindingSource && ((DataRowView)row).Row.Table.ChildRelations.Cast<DataRelation>().Any(r => Array.Exists(r.ParentColumns, c => c.ColumnName == p.Name)))
                    ((BindingSource)GridControl.DataSource).ResetBindings(false);
            }
            else if (p == null && CustomUnboundColumnData != null)
                CustomUnboundColumnData(this, new CustomColumnDataEventArgs(column, GetDataSourceRowIndex(rowHandle), value, false, row));
            if (Table != null) Table.InvalidateRow(rowHandle);
            RaiseCellValueChanged(rowHandle, column, value);
        }

        public void SetFocusedValue(object value) { SetRowCellValue(focusedRowHandle, focusedColumn, value); }

        private static object ChangeType(object value, Type type)
        {
            if (value == null || value == DBNull.Value)
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? (type == typeof(object) ? value : Activator.CreateInstance(type)) : value;
            Type t = Nullable.GetUnderlyingType(type) ?? type;
            if (t.IsInstanceOfType(value) || t == typeof(object)) return value;
            if (value is string && ((string)value).Length == 0) return null;
            try { return System.Convert.ChangeType(value, t); } catch (Exception) { return value; }
        }

        protected void RaiseCellValueChanged(int rowHandle, GridColumn column, object value)
        {
            if (OptionsView.ShowFooter) ShowFooter();
            if (CellValueChanged != null) CellValueChanged(this, new CellValueChangedEventArgs(rowHandle, column, value));
        }

        public void AddNewRow()
        {
            IBindingList b = List as IBindingList;
            object row = null;
            if (b != null && b.AllowNew) row = b.AddNew();
            else if (list != null && !list.IsFixedSize)
            {
                Type t = ListBindingHelper.GetListItemType(list);
                row = Activator.CreateInstance(t);
                list.Add(row);
            }
            ShowRows();
            int handle = row != null ? list.IndexOf(row) : -1;
            if (handle >= 0)
            {
                if (InitNewRow != null) InitNewRow(this, new InitNewRowEventArgs(handle));
                if (row is DataRowView) ((DataRowView)row).EndEdit();
                FocusedRowHandle = handle;
            }
        }

        public void DeleteRow(int rowHandle)
        {
            object row = GetRow(rowHandle);
            if (row == null) return;
            // (An editor open over the row goes with it, unposted.)
            HideEditor();
            if (row is DataRowView) ((DataRowView)row).Delete();
            else list.RemoveAt(rowHandle);
            ShowRows();
        }

        public void DeleteSelectedRows()
        {
            int[] rows = GetSelectedRows();
            Array.Sort(rows);
            for (int i = rows.Length - 1; i >= 0; i--) DeleteRow(rows[i]);
        }

        public bool UpdateCurrentRow()
        {
            CloseEditor();
            DataRowView v = GetFocusedRow() as DataRowView;
            if (v != null)
            {
                v.EndEdit();
                if (RowUpdated != null) RowUpdated(this, new RowObjectEventArgs(focusedRowHandle, v));
            }
            return true;
        }

        public void CloseEditor() { PostInplaceEditor(); if (Table != null && Table.IsCurrentCellInEditMode) Table.EndEdit(); }
        public bool PostEditor() { if (!PostInplaceEditor()) return false; if (Table != null && Table.IsCurrentCellInEditMode) Table.EndEdit(); return true; }
        internal void HideEditor() { CancelInplaceEditor(); if (Table != null) Table.CancelEdit(); }

        public void ShowEditor()
        {
            if (!IsEditable || (focusedColumn != null && (!focusedColumn.OptionsColumn.AllowEdit || focusedColumn.OptionsColumn.ReadOnly))) return;
            CancelEventArgs e = new CancelEventArgs();
            if (ShowingEditor != null) ShowingEditor(this, e);
            if (e.Cancel || Table == null) return;
            if (focusedColumn != null && BeginCellEdit(focusedRowHandle, focusedColumn)) return;
            Table.BeginEdit(true);
            RaiseShownEditor();
        }

        // (Raised for an in-place editor only: a cell without a repository item is edited in the table's own text box, and the handlers read ActiveEditor.)
        internal void RaiseShownEditor() { if (ShownEditor != null && ActiveEditor != null) ShownEditor(this, EventArgs.Empty); }

        public virtual void RefreshData() { ShowRows(); }
        public void RefreshRow(int rowHandle) { if (Table != null && IsValidRowHandle(rowHandle)) Table.InvalidateRow(rowHandle); }

        private ViewFilter activeFilter;

        public ViewFilter ActiveFilter { get { return activeFilter ?? (activeFilter = new ViewFilter(this)); } }

        /// <summary>Filters a table's view by the view's filter strings (other lists show all rows).</summary>
        internal void ApplyFilter()
        {
            DataView dv = List as DataView;
            if (dv == null) return;
            List<string> parts = new List<string>();
            if (activeFilter != null && !string.IsNullOrEmpty(activeFilter.NonColumnFilter)) parts.Add("(" + activeFilter.NonColumnFilter + ")");
            try { dv.RowFilter = string.Join(" AND ", parts); }
            catch (Exception) { dv.RowFilter = ""; }
            ShowRows();
        }

        /// <summary>Sorts a table's view by the columns' sort orders (other lists keep their order).</summary>
        internal void ApplySort()
        {
            DataView dv = List as DataView;
            if (dv == null) return;
            List<GridColumn> sorted = new List<GridColumn>();
            foreach (GridColumn c in columns) if (c.SortOrder != DevExpress.Data.ColumnSortOrder.None && dv.Table.Columns.Contains(c.FieldName)) sorted.Add(c);
            sorted.Sort((a, b) => a.SortIndex.CompareTo(b.SortIndex));
            List<string> parts = new List<string>();
            foreach (GridColumn c in sorted) parts.Add("[" + c.FieldName + "]" + (c.SortOrder == DevExpress.Data.ColumnSortOrder.Descending ? " DESC" : " ASC"));
            dv.Sort = string.Join(", ", parts);
        }

        // ---- focus and selection ----

        public virtual int FocusedRowHandle
        {
            get { return focusedRowHandle; }
            set { SetFocusedRow(value); }
        }

        private void SetFocusedRow(int value)
        {
            if (value == focusedRowHandle) return;
            int prev = focusedRowHandle;
            focusedRowHandle = value;
            // The focused row is the current one of a binding source the grid shows (a detail grid bound through it follows).
            ICurrencyManagerProvider source = GridControl != null && string.IsNullOrEmpty(GridControl.DataMember) ? GridControl.DataSource as ICurrencyManagerProvider : null;
            if (source != null && IsValidRowHandle(value) && value < source.CurrencyManager.Count) source.CurrencyManager.Position = value;
            DataGridView t = Table;
            if (t != null && !syncing && IsValidRowHandle(value) && value < t.RowCount && t.ColumnCount > 0)
            {
                syncing = true;
                try
                {
                    int col = t.CurrentCell != null ? t.CurrentCell.ColumnIndex : FirstDisplayedColumn(t);
                    if (col >= 0) t.CurrentCell = t.Rows[value].Cells[col];
                }
                catch (InvalidOperationException) { }
                finally { syncing = false; }
            }
            if (FocusedRowChanged != null) FocusedRowChanged(this, new FocusedRowChangedEventArgs(prev, value));
        }

        private static int FirstDisplayedColumn(DataGridView t)
        {
            DataGridViewColumn c = t.Columns.GetFirstColumn(DataGridViewElementStates.Visible);
            return c != null ? c.Index : -1;
        }

        public GridColumn FocusedColumn
        {
            get { return focusedColumn; }
            set
            {
                if (focusedColumn == value) return;
                GridColumn prev = focusedColumn;
                focusedColumn = value;
                DataGridView t = Table;
                if (t != null && !syncing && value != null && value.Cell != null && value.Cell.DataGridView == t && IsValidRowHandle(focusedRowHandle) && focusedRowHandle < t.RowCount)
                {
                    syncing = true;
                    try { t.CurrentCell = t.Rows[focusedRowHandle].Cells[value.Cell.Index]; }
                    catch (InvalidOperationException) { }
                    finally { syncing = false; }
                }
                if (FocusedColumnChanged != null) FocusedColumnChanged(this, new FocusedColumnChangedEventArgs(prev, value));
            }
        }

        public int[] GetSelectedRows()
        {
            List<int> rows = new List<int>();
            DataGridView t = Table;
            if (t != null)
            {
                foreach (DataGridViewRow r in t.SelectedRows) rows.Add(r.Index);
                foreach (DataGridViewCell c in t.SelectedCells) if (!rows.Contains(c.RowIndex)) rows.Add(c.RowIndex);
            }
            else rows.AddRange(selection);
            if (rows.Count == 0 && IsValidRowHandle(focusedRowHandle)) rows.Add(focusedRowHandle);
            rows.Sort();
            return rows.ToArray();
        }

        public int SelectedRowsCount { get { return GetSelectedRows().Length; } }

        public void SelectRow(int rowHandle)
        {
            if (!IsValidRowHandle(rowHandle)) return;
            if (!selection.Contains(rowHandle)) selection.Add(rowHandle);
            if (Table != null && rowHandle < Table.RowCount) Table.Rows[rowHandle].Selected = true;
        }

        public void UnselectRow(int rowHandle)
        {
            selection.Remove(rowHandle);
            if (Table != null && IsValidRowHandle(rowHandle) && rowHandle < Table.RowCount) Table.Rows[rowHandle].Selected = false;
        }

        public void ClearSelection() { selection.Clear(); if (Table != null) Table.ClearSelection(); }
        public void SelectAll() { for (int i = 0; i < RowCount; i++) SelectRow(i); }
        public void MoveFirst() { FocusedRowHandle = RowCount > 0 ? 0 : GridControl.InvalidRowHandle; }
        // (The selection moves with the focus, as the arrow keys move it.)
        public void MoveNext() { if (focusedRowHandle + 1 < RowCount) { ClearSelection(); SelectRow(focusedRowHandle + 1); FocusedRowHandle = focusedRowHandle + 1; } }
        public void MovePrev() { if (focusedRowHandle > 0) { ClearSelection(); SelectRow(focusedRowHandle - 1); FocusedRowHandle = focusedRowHandle - 1; } }

        // ---- showing ----

        internal virtual void Attach()
        {
            DataGridView t = Table;
            t.CellValueNeeded += OnCellValueNeeded;
            t.CellValuePushed += OnCellValuePushed;
            t.CurrentCellChanged += OnCurrentCellChanged;
            t.CellPainting += OnCellPainting;
            t.CellBeginEdit += OnCellBeginEdit;
            t.CellEndEdit += OnCellEndEdit;
            t.DataError += OnDataError;
            t.CellContentClick += OnCellContentClick;
            AttachEvents();
            DataSourceChanged();
        }

        internal virtual void Detach()
        {
            DataGridView t = Table;
            if (t != null)
            {
                t.CellValueNeeded -= OnCellValueNeeded;
                t.CellValuePushed -= OnCellValuePushed;
                t.CurrentCellChanged -= OnCurrentCellChanged;
                t.CellPainting -= OnCellPainting;
                t.CellBeginEdit -= OnCellBeginEdit;
                t.CellEndEdit -= OnCellEndEdit;
                t.DataError -= OnDataError;
                t.CellContentClick -= OnCellContentClick;
                t.RowCount = 0;
                t.Columns.Clear();
            }
            DetachEvents();
        }

        internal void ColumnsChanged()
        {
            if (IsUpdateLocked) return;
            ShowColumns();
            ShowRows();
        }

        /// <summary>Makes the inner table's columns from the visible columns.</summary>
        internal void ShowColumns()
        {
            DataGridView t = Table;
            if (t == null) return;
            syncing = true;
            try
            {
                t.RowCount = 0;
                t.Columns.Clear();
                foreach (GridColumn c in VisibleColumns)
                {
                    DataGridViewColumn dc = FieldType(c) == typeof(bool) || c.ColumnEdit is DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit ? (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                    dc.Name = c.Name ?? c.FieldName;
                    dc.HeaderText = c.GetCaption();
                    dc.Tag = c;
                    if (c.Width > 0) dc.Width = c.Width;
                    dc.ReadOnly = !IsEditable || !c.OptionsColumn.AllowEdit || c.OptionsColumn.ReadOnly;
                    // Clicking a header sorts nothing in this stub. DevExpress sorts by a clicked
                    // column header by default.
                    dc.SortMode = DataGridViewColumnSortMode.NotSortable;
                    if (c.AppearanceCell.Options.UseBackColor) dc.DefaultCellStyle.BackColor = c.AppearanceCell.BackColor;
                    if (c.AppearanceCell.Options.UseForeColor) dc.DefaultCellStyle.ForeColor = c.AppearanceCell.ForeColor;
                    if (c.AppearanceCell.Options.UseFont) dc.DefaultCellStyle.Font = c.AppearanceCell.Font;
                    c.Cell = dc;
                    t.Columns.Add(dc);
                }
                foreach (GridColumn c in columns) if (!c.Visible) c.Cell = null;
                t.MultiSelect = MultiSelect;
                t.ReadOnly = !IsEditable;
                ApplyTableOptions(t);
            }
            finally { syncing = false; }
        }

        protected virtual bool IsEditable { get { return true; } }
        protected virtual bool MultiSelect { get { return false; } }
        internal virtual void ApplyTableOptions(DataGridView t) { }

        /// <summary>Gives the inner table as many rows as the data has.</summary>
        internal void ShowRows()
        {
            DataGridView t = Table;
            if (t == null) return;
            syncing = true;
            try
            {
                int n = t.ColumnCount > 0 ? RowCount : 0;
                if (t.RowCount != n) t.RowCount = n;
                if (IsValidRowHandle(focusedRowHandle) && focusedRowHandle < n)
                {
                    int col = t.CurrentCell != null ? t.CurrentCell.ColumnIndex : FirstDisplayedColumn(t);
                    if (col >= 0 && (t.CurrentCell == null || t.CurrentCell.RowIndex != focusedRowHandle))
                        try { t.CurrentCell = t.Rows[focusedRowHandle].Cells[col]; } catch (Exception) { }
                }
                // No row focused, none current (the table makes its first new row current, and a click there would then focus nothing).
                else if (t.CurrentCell != null) try { t.CurrentCell = null; } catch (Exception) { }
                t.Invalidate();
            }
            finally { syncing = false; }
            if (focusedRowHandle >= RowCount) SetFocusedRow(RowCount > 0 ? RowCount - 1 : GridControl.InvalidRowHandle);
            ShowFooter();
            OnLayout();
        }

        /// <summary>Shows the column summaries (sum, count, min, max, average of the rows) under the table when the footer is on.</summary>
        internal void ShowFooter()
        {
            if (!IsMainView) return;
            Label footer = GridControl.Footer;
            List<string> parts = new List<string>();
            if (OptionsView.ShowFooter)
                foreach (GridColumn c in VisibleColumns)
                {
                    DevExpress.Data.SummaryItemType type = c.SummaryItem.SummaryType;
                    if (type == DevExpress.Data.SummaryItemType.None || type == DevExpress.Data.SummaryItemType.Custom) continue;
                    string field = string.IsNullOrEmpty(c.SummaryItem.FieldName) ? c.FieldName : c.SummaryItem.FieldName;
                    decimal sum = 0, min = decimal.MaxValue, max = decimal.MinValue;
                    int count = 0;
                    for (int i = 0; i < RowCount; i++)
                    {
                        object v = GetRowCellValue(i, field);
                        decimal d;
                        if (v == null || v == DBNull.Value) continue;
                        count++;
                        if (!decimal.TryParse(System.Convert.ToString(v), out d)) continue;
                        sum += d; min = Math.Min(min, d); max = Math.Max(max, d);
                    }
                    object result = type == DevExpress.Data.SummaryItemType.Count ? count
                        : type == DevExpress.Data.SummaryItemType.Sum ? sum
                        : count == 0 ? (object)null
                        : type == DevExpress.Data.SummaryItemType.Min ? min
                        : type == DevExpress.Data.SummaryItemType.Max ? max : (object)(sum / count);
                    string format = string.IsNullOrEmpty(c.SummaryItem.DisplayFormat) ? "{0}" : c.SummaryItem.DisplayFormat;
                    string text;
                    try { text = string.Format(format, result); } catch (FormatException) { text = System.Convert.ToString(result); }
                    parts.Add(c.GetCaption() + ": " + text);
                }
            // All summaries share one label below the table, each shown as its column's caption
            // followed by the value. DevExpress draws each summary in a footer cell under its own
            // column.
            footer.Text = string.Join("     ", parts);
            footer.Visible = parts.Count > 0;
        }

        private static GridColumn ColumnOf(DataGridView t, int columnIndex)
        {
            return columnIndex >= 0 && columnIndex < t.ColumnCount ? t.Columns[columnIndex].Tag as GridColumn : null;
        }

        private void OnCellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            GridColumn c = ColumnOf((DataGridView)sender, e.ColumnIndex);
            if (c == null) return;
            object v = GetRowCellValue(e.RowIndex, c);
            var check = c.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit; // a check box's value is its ValueChecked
            e.Value = check != null ? check.GetStateByValue(v, null) == CheckState.Checked : v is bool || v == null || v == DBNull.Value ? v : (object)GetRowCellDisplayText(e.RowIndex, c);
        }

        private void OnCellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            GridColumn c = ColumnOf((DataGridView)sender, e.ColumnIndex);
            var check = c == null ? null : c.ColumnEdit as DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit;
            object value = e.Value;
            // A tick's value is the one its check box (the column's editor) gives.
            if (check != null)
                using (var box = (DevExpress.XtraEditors.CheckEdit)check.CreateEditor()) { box.EditValue = GetRowCellValue(e.RowIndex, c); box.Checked = true.Equals(e.Value); value = box.EditValue; }
            // An edit that changed nothing leaves the row as it was (the editor posts a modified value only; Mono's table commits any).
            if (c != null && (check != null || System.Convert.ToString(e.Value) != GetRowCellDisplayText(e.RowIndex, c))) SetRowCellValue(e.RowIndex, c, value);
        }

        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            if (syncing) return;
            DataGridView t = (DataGridView)sender;
            if (t.CurrentCell == null) return;
            syncing = true;
            try
            {
                SetFocusedRow(t.CurrentCell.RowIndex);
                GridColumn c = ColumnOf(t, t.CurrentCell.ColumnIndex);
                if (c != null) FocusedColumn = c;
            }
            finally { syncing = false; }
        }

        private void OnCellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            GridColumn col = ColumnOf((DataGridView)sender, e.ColumnIndex);
            // The cell edited is the focused one before the editor's events (the table edits its current cell, which the view may have set).
            if (col != null && col != focusedColumn) { bool was = syncing; syncing = true; try { FocusedColumn = col; } finally { syncing = was; } }
            if (!IsEditable || (col != null && (!col.OptionsColumn.AllowEdit || col.OptionsColumn.ReadOnly))) { e.Cancel = true; return; }
            CancelEventArgs c = new CancelEventArgs();
            if (ShowingEditor != null) ShowingEditor(this, c);
            e.Cancel = c.Cancel;
            if (c.Cancel) return;
            if (col != null && BeginCellEdit(e.RowIndex, col)) { e.Cancel = true; return; }
            RaiseShownEditor();
        }

        private void OnCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
        }

        private void OnDataError(object sender, DataGridViewDataErrorEventArgs e) { e.ThrowException = false; }

        // A tick is the row's value at once, as the check box's click posts it (Mono's check box
        // cell keeps it until the edit ends).
        private void OnCellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView t = (DataGridView)sender;
            if (t.CurrentCell is DataGridViewCheckBoxCell) t.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void OnCellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (CustomDrawCell == null || e.RowIndex < 0) return;
            GridColumn c = ColumnOf((DataGridView)sender, e.ColumnIndex);
            if (c == null) return;
            string text = System.Convert.ToString(e.FormattedValue);
            RowCellCustomDrawEventArgs a = new RowCellCustomDrawEventArgs(e.Graphics, e.CellBounds, e.RowIndex, c, GetRowCellValue(e.RowIndex, c), text);
            CustomDrawCell(this, a);
            if (a.Handled) { e.Handled = true; return; }
            if (a.Appearance.Options.UseBackColor) e.CellStyle.BackColor = a.Appearance.BackColor;
            if (a.Appearance.Options.UseForeColor) e.CellStyle.ForeColor = a.Appearance.ForeColor;
            if (a.Appearance.Options.UseFont) e.CellStyle.Font = a.Appearance.Font;
            if (a.DisplayText != text)
            {
                e.PaintBackground(e.ClipBounds, (e.State & DataGridViewElementStates.Selected) != 0);
                TextRenderer.DrawText(e.Graphics, a.DisplayText, e.CellStyle.Font, e.CellBounds, e.CellStyle.ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
                e.Handled = true;
            }
        }

        // ---- layout ----

        protected virtual void SaveLayout(Stream stream)
        {
            // Only each column's field name, visible index and width are written, one
            // tab-separated line per column. DevExpress writes an XML layout that also holds
            // sorting, grouping, filters and view options.
            StreamWriter w = new StreamWriter(stream);
            foreach (GridColumn c in columns) w.WriteLine(c.FieldName + "\t" + c.VisibleIndex + "\t" + c.Width);
            w.Flush();
        }

        protected virtual void RestoreLayout(Stream stream)
        {
            StreamReader r = new StreamReader(stream);
            string line;
            BeginUpdate();
            while ((line = r.ReadLine()) != null)
            {
                string[] f = line.Split('\t');
                int vi, wi;
                GridColumn c = f.Length == 3 ? columns.ColumnByFieldName(f[0]) : null;
                // A line that does not split into exactly three fields is skipped, so a layout
                // saved by DevExpress in XML restores nothing here. A column that is not in the
                // stream keeps its place and width.
                if (c == null || !int.TryParse(f[1], out vi) || !int.TryParse(f[2], out wi)) continue;
                c.VisibleIndex = vi;
                c.Width = wi;
            }
            EndUpdate();
        }
    }
}
