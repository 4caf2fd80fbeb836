// Stand-in for the vertical grid: one record of its DataSource shown as rows (caption and value, grouped under
// category rows) in an inner table; edited values go back to the record.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid.Rows;

namespace DevExpress.XtraVerticalGrid
{
    public class VGridControl : UserControl, ISupportInitialize
    {
        private readonly DataGridView table;
        private object dataSource;
        private string dataMember = "";
        /// <summary>
        /// Never changed after construction, so only the record at index 0 of the list is shown and
        /// edited; DevExpress can show several records side by side and move the focused record.
        /// </summary>
        private int focusedRecord;
        private bool filling;

        public VGridControl()
        {
            table = new DataGridView();
            table.Dock = DockStyle.Fill;
            table.AllowUserToAddRows = false;
            table.AllowUserToDeleteRows = false;
            table.RowHeadersVisible = false;
            table.ColumnHeadersVisible = false;
            table.SelectionMode = DataGridViewSelectionMode.CellSelect;
            table.Columns.Add("caption", "");
            table.Columns.Add("value", "");
            table.Columns[0].ReadOnly = true;
            table.Columns[0].Width = 150;
            table.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            table.CellEndEdit += OnTableCellEndEdit;
            table.DataError += (s, e) => e.ThrowException = false;
            Controls.Add(table);
            Rows = new VGridRows(this, null);
        }

        public VGridRows Rows { get; private set; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public VGridAppearanceCollection Appearance { get; } = new VGridAppearanceCollection();
        public VGridOptionsBehavior OptionsBehavior { get; } = new VGridOptionsBehavior();
        /// <summary>
        /// Only stored: the inner table never reads it, unlike DevExpress, where it sets the width
        /// of each record.
        /// </summary>
        public int RecordWidth { get; set; } = 100;
        public int RowHeaderWidth { get { return table.Columns[0].Width; } set { if (value > 0) table.Columns[0].Width = value; } }

        public object DataSource { get { return dataSource; } set { dataSource = value; ShowRows(); } }
        public string DataMember { get { return dataMember; } set { dataMember = value ?? ""; ShowRows(); } }

        public event DevExpress.XtraVerticalGrid.Events.CellValueChangedEventHandler CellValueChanged;

        private IList List { get { return dataSource != null ? ListBindingHelper.GetList(dataSource, dataMember) as IList : null; } }

        private object Record { get { IList l = List; return l != null && focusedRecord >= 0 && focusedRecord < l.Count ? l[focusedRecord] : null; } }

        private object GetCellValue(BaseRow row, int recordIndex)
        {
            IList l = List;
            object rec = l != null && recordIndex >= 0 && recordIndex < l.Count ? l[recordIndex] : null;
            PropertyDescriptor p = rec != null && !string.IsNullOrEmpty(row.Properties.FieldName) ? TypeDescriptor.GetProperties(rec).Find(row.Properties.FieldName, true) : null;
            return p != null ? p.GetValue(rec) : row.Properties.Value;
        }

        private void SetCellValue(BaseRow row, int recordIndex, object value)
        {
            IList l = List;
            object rec = l != null && recordIndex >= 0 && recordIndex < l.Count ? l[recordIndex] : null;
            PropertyDescriptor p = rec != null && !string.IsNullOrEmpty(row.Properties.FieldName) ? TypeDescriptor.GetProperties(rec).Find(row.Properties.FieldName, true) : null;
            if (p != null && !p.IsReadOnly)
            {
                object v = value;
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                // A string is converted to the property's type, and if that fails the edit is
                // dropped without notice and CellValueChanged is not raised, unlike DevExpress,
                // which reports the value as invalid.
                if (v is string && t != typeof(string) && t != typeof(object))
                {
                    if ((string)v == "") v = rec is DataRowView ? (object)DBNull.Value : null;
                    else try { v = Convert.ChangeType(v, t); } catch (Exception) { return; }
                }
                p.SetValue(rec, v);
            }
            else row.Properties.Value = value;
            if (CellValueChanged != null) CellValueChanged(this, new DevExpress.XtraVerticalGrid.Events.CellValueChangedEventArgs(row, recordIndex, value));
        }

        public void CloseEditor() { if (table.IsCurrentCellInEditMode) table.EndEdit(); }

        public void UpdateFocusedRecord()
        {
            CloseEditor();
            DataRowView v = Record as DataRowView;
            if (v != null) v.EndEdit();
        }

        /// <summary>
        /// Nothing is suspended here, so each row change before EndInit still refills the table and
        /// EndInit fills it once more, whereas DevExpress holds updates until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { ShowRows(); }

        internal void RowsChanged() { if (!filling) ShowRows(); }

        /// <summary>Fills the table with a line per visible row: category rows as headings, editor rows with the record's value.</summary>
        private void ShowRows()
        {
            filling = true;
            try
            {
                table.Rows.Clear();
                Fill(Rows);
            }
            finally { filling = false; }
        }

        private void Fill(VGridRows rows)
        {
            foreach (BaseRow r in rows)
            {
                if (!r.Visible) continue;
                int i = table.Rows.Add(r.Properties.Caption, r is CategoryRow ? null : DisplayText(r));
                DataGridViewRow line = table.Rows[i];
                line.Tag = r;
                if (r.Height > 0) line.Height = r.Height;
                if (r is CategoryRow)
                {
                    line.ReadOnly = true;
                    line.DefaultCellStyle.BackColor = SystemColors.ControlLight;
                    if (r.Appearance.Options.UseFont) line.DefaultCellStyle.Font = r.Appearance.Font;
                }
                else
                {
                    line.Cells[1].ReadOnly = r.Properties.ReadOnly || (r.Properties.RowEdit != null && r.Properties.RowEdit.ReadOnly) || !OptionsBehavior.Editable;
                    if (Appearance.RowHeaderPanel.Options.UseFont) line.Cells[0].Style.Font = Appearance.RowHeaderPanel.Font;
                }
                Fill(r.ChildRows);
            }
        }

        private string DisplayText(BaseRow r)
        {
            object v = GetCellValue(r, focusedRecord);
            if (!r.Properties.Format.IsEmpty) return r.Properties.Format.GetDisplayText(v);
            if (r.Properties.RowEdit != null) return r.Properties.RowEdit.GetDisplayText(v);
            return v == null || v == DBNull.Value ? "" : v.ToString();
        }

        private void OnTableCellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (filling || e.ColumnIndex != 1 || e.RowIndex < 0) return;
            BaseRow r = table.Rows[e.RowIndex].Tag as BaseRow;
            if (r == null || r is CategoryRow) return;
            object text = table.Rows[e.RowIndex].Cells[1].Value;
            SetCellValue(r, focusedRecord, r.Properties.RowEdit != null && text is string ? r.Properties.RowEdit.ParseText((string)text) : text);
        }
    }

    public class VGridAppearanceCollection
    {
        public AppearanceObject RowHeaderPanel { get; } = new AppearanceObject("RowHeaderPanel");
    }

    public class VGridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }
}

namespace DevExpress.XtraVerticalGrid.Rows
{
    public class BaseRow : Component
    {
        private int height;
        private bool visible = true;
        public BaseRow() { ChildRows = new VGridRows(null, this); }
        public string Name { get; set; }
        public RowProperties Properties { get; } = new RowProperties();
        public VGridRows ChildRows { get; private set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject("Row");
        public BaseRow ParentRow { get; internal set; }
        public VGridControl Grid { get; internal set; }
        public bool TabStop { get; set; } = true;
        public int Height { get { return height; } set { height = value; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        internal void Changed() { VGridControl g = Grid; for (BaseRow p = ParentRow; g == null && p != null; p = p.ParentRow) g = p.Grid; if (g != null) g.RowsChanged(); }
    }

    public class EditorRow : BaseRow
    {
        public EditorRow() { }
    }

    public class CategoryRow : BaseRow
    {
        public CategoryRow() { }
    }

    public class RowProperties
    {
        public string Caption { get; set; } = "";
        public string FieldName { get; set; }
        public DevExpress.XtraEditors.Repository.RepositoryItem RowEdit { get; set; }
        public FormatInfo Format { get; } = new FormatInfo();
        public bool ReadOnly { get; set; }
        public object Value { get; set; }
    }

    public class VGridRows : IEnumerable
    {
        private readonly List<BaseRow> list = new List<BaseRow>();
        private readonly VGridControl grid;
        private readonly BaseRow parent;
        internal VGridRows(VGridControl grid, BaseRow parent) { this.grid = grid; this.parent = parent; }

        /// <summary>The row of that name, searched through all child rows.</summary>
        public BaseRow this[string name]
        {
            get
            {
                foreach (BaseRow r in list)
                {
                    if (r.Name == name) return r;
                    BaseRow c = r.ChildRows[name];
                    if (c != null) return c;
                }
                return null;
            }
        }

        public int Add(BaseRow row)
        {
            list.Add(row);
            row.ParentRow = parent;
            row.Grid = grid;
            row.Changed();
            return list.Count - 1;
        }

        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }
}

namespace DevExpress.XtraVerticalGrid.Events
{
    using DevExpress.XtraVerticalGrid.Rows;

    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);

    public class CellValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The recordIndex argument is dropped; the DevExpress event arguments expose it as
        /// RecordIndex.
        /// </summary>
        public CellValueChangedEventArgs(BaseRow row, int recordIndex, object value) { Row = row; Value = value; }
        public BaseRow Row { get; private set; }
        public object Value { get; private set; }
    }
}
