// Stand-in for the grid's column: the field it shows, its caption, place and options.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn : Component
    {
        private string fieldName = "";
        private string caption = "";
        private int visibleIndex = -1;
        private int width = 75;
        private readonly OptionsColumn optionsColumn = new OptionsColumn();
        internal GridColumnCollection Collection;
        internal DataGridViewColumn Cell;

        public GridColumn() { }

        public string Name { get; set; }
        public string FieldName { get { return fieldName; } set { fieldName = value ?? ""; Changed(); } }
        public string Caption { get { return caption; } set { caption = value ?? ""; if (Cell != null) Cell.HeaderText = GetCaption(); } }
        public string ToolTip { get; set; }
        public object Tag { get; set; }
        public OptionsColumn OptionsColumn { get { return optionsColumn; } }
        public bool ReadOnly { get { return optionsColumn.ReadOnly; } }
        public int GroupIndex { get; set; } = -1;
        public int SortIndex { get; set; } = -1;
        public ColumnView View { get { return Collection != null ? Collection.View as ColumnView : null; } }
        public DevExpress.XtraEditors.Repository.RepositoryItem ColumnEdit { get; set; }
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public Type ColumnType { get { ColumnView v = View; return v != null ? v.FieldType(this) : typeof(object); } }
        public void Group() { if (GroupIndex < 0 && View is DevExpress.XtraGrid.Views.Grid.GridView) { int n = 0; foreach (GridColumn c in Collection) if (c.GroupIndex >= 0) n++; GroupIndex = n; } }

        /// <summary>The display name that the bound property declares, when it declares one.</summary>
        public AnnotationAttributes ColumnAnnotationAttributes
        {
            get
            {
                ColumnView v = View;
                System.ComponentModel.PropertyDescriptor p = v != null ? v.Property(FieldName) : null;
                return p != null && p.DisplayName != p.Name ? new AnnotationAttributes(p.DisplayName) : null;
            }
        }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject("Cell");
        public GridColumnSummaryItem SummaryItem { get; } = new GridColumnSummaryItem();
        public UnboundColumnType UnboundType { get; set; }
        public ColumnGroupInterval GroupInterval { get; set; }
        public ColumnSortOrder SortOrder
        {
            get { return sortOrder; }
            set { if (sortOrder == value) return; sortOrder = value; if (View != null) View.ApplySort(); }
        }
        private ColumnSortOrder sortOrder;

        public int Width
        {
            get { return Cell != null ? Cell.Width : width; }
            set { width = value; if (Cell != null && value > 0) Cell.Width = value; }
        }

        public bool Visible
        {
            get { return visibleIndex >= 0; }
            set
            {
                if (value == Visible) return;
                if (value)
                {
                    int n = 0;
                    if (Collection != null) foreach (GridColumn c in Collection) if (c != this && c.Visible) n++;
                    visibleIndex = n;
                }
                else visibleIndex = -1;
                Changed();
            }
        }

        public int VisibleIndex
        {
            get { return visibleIndex; }
            set { if (visibleIndex == value) return; visibleIndex = value < 0 ? -1 : value; Changed(); }
        }

        /// <summary>
        /// An empty caption gives the field name exactly as written in this stub, unlike
        /// DevExpress, which splits the field name at its capital letters, so UnitPrice is shown as
        /// Unit Price.
        /// </summary>
        public string GetCaption() { return string.IsNullOrEmpty(caption) ? fieldName : caption; }
        internal void BestFit() { if (Cell != null) Cell.Width = Cell.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, true); }

        private void Changed() { if (Collection != null && Collection.View != null) Collection.View.ColumnsChanged(); }

        public override string ToString() { return GetCaption(); }
    }


    public class AnnotationAttributes
    {
        public AnnotationAttributes(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public enum FilterPopupMode { CheckedList = 2 }

    public class OptionsColumnFilter
    {
        public FilterPopupMode FilterPopupMode { get; set; }
    }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool FixedWidth { get; set; }
    }

    public class GridColumnCollection : System.Collections.ObjectModel.Collection<GridColumn>
    {
        private int updateCount;
        public GridColumnCollection(BaseView view) { View = view; }
        internal BaseView View { get; private set; }

        public GridColumn this[string fieldName] { get { return ColumnByFieldName(fieldName) ?? ColumnByName(fieldName); } }

        public GridColumn ColumnByFieldName(string fieldName)
        {
            foreach (GridColumn c in this) if (string.Equals(c.FieldName, fieldName, StringComparison.OrdinalIgnoreCase)) return c;
            return null;
        }

        internal GridColumn ColumnByName(string columnName)
        {
            foreach (GridColumn c in this) if (c.Name == columnName) return c;
            return null;
        }

        public GridColumn AddField(string fieldName)
        {
            GridColumn c = View != null ? View.CreateColumn() : new GridColumn();
            c.FieldName = fieldName;
            c.Name = "col" + fieldName;
            Add(c);
            return c;
        }

        public void AddRange(GridColumn[] columns)
        {
            BeginUpdate();
            foreach (GridColumn c in columns) Add(c);
            EndUpdate();
        }

        public void BeginUpdate() { updateCount++; }
        public void EndUpdate() { if (--updateCount <= 0) { updateCount = 0; Changed(); } }

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            item.Collection = this;
            Changed();
        }

        protected override void RemoveItem(int index)
        {
            this[index].Collection = null;
            base.RemoveItem(index);
            Changed();
        }

        protected override void ClearItems()
        {
            foreach (GridColumn c in this) c.Collection = null;
            base.ClearItems();
            Changed();
        }

        private void Changed() { if (updateCount == 0 && View != null) View.ColumnsChanged(); }
    }

    public class GridColumnReadOnlyCollection : System.Collections.ObjectModel.ReadOnlyCollection<GridColumn>
    {
        public GridColumnReadOnlyCollection(IList<GridColumn> list) : base(list) { }
    }
}
