// Stand-in for the pivot grid: sums the data-area field of its DataSource's rows by the row-area and column-area
// fields and shows the sums in an inner table; a cell hands back the source rows behind it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraPivotGrid
{
    public enum PivotArea { RowArea, ColumnArea, DataArea }

    public class PivotGridControl : UserControl, ISupportInitialize, DevExpress.XtraPrinting.IPrintable
    {
        private readonly DataGridView table;
        private object dataSource;
        private string dataMember = "";
        private List<string> rowKeys = new List<string>();
        private List<string> columnKeys = new List<string>();
        private Dictionary<string, List<int>> cellRows = new Dictionary<string, List<int>>();

        public PivotGridControl()
        {
            table = new DataGridView();
            table.Dock = DockStyle.Fill;
            table.ReadOnly = true;
            table.AllowUserToAddRows = false;
            table.AllowUserToDeleteRows = false;
            table.RowHeadersVisible = false;
            table.SelectionMode = DataGridViewSelectionMode.CellSelect;
            table.CellDoubleClick += OnTableCellDoubleClick;
            Controls.Add(table);
            Fields = new PivotGridFieldCollection(this);
            Cells = new PivotGridCells(this);
        }

        public PivotGridFieldCollection Fields { get; private set; }
        public PivotGridCells Cells { get; private set; }
        public PivotGridOptionsChartDataSource OptionsChartDataSource { get; } = new PivotGridOptionsChartDataSource();

        public object DataSource { get { return dataSource; } set { dataSource = value; RefreshData(); } }
        public string DataMember { get { return dataMember; } set { dataMember = value ?? ""; RefreshData(); } }

        public event PivotCellEventHandler CellDoubleClick;

        public void BeginInit() { }
        public void EndInit() { RefreshData(); }
        /// <summary>
        /// This does nothing in this stub; the real pivot grid opens a print preview of its
        /// contents.
        /// </summary>
        public void ShowPrintPreview() { }

        internal IList List { get { return dataSource != null ? ListBindingHelper.GetList(dataSource, dataMember) as IList : null; } }

        private List<PivotGridField> AreaFields(PivotArea area)
        {
            List<PivotGridField> l = new List<PivotGridField>();
            foreach (PivotGridField f in Fields) if (f.Area == area && f.Visible) l.Add(f);
            l.Sort((a, b) => a.AreaIndex.CompareTo(b.AreaIndex));
            return l;
        }

        private static object Value(object row, string field)
        {
            PropertyDescriptor p = string.IsNullOrEmpty(field) ? null : TypeDescriptor.GetProperties(row).Find(field, true);
            return p != null ? p.GetValue(row) : null;
        }

        private static string Key(object row, List<PivotGridField> fields)
        {
            List<string> parts = new List<string>();
            foreach (PivotGridField f in fields) parts.Add(f.ValueFormat.GetDisplayText(Value(row, f.FieldName)));
            return string.Join(" | ", parts);
        }

        /// <summary>Groups the rows by row and column keys and fills the table with the sums of the data field.</summary>
        public void RefreshData()
        {
            table.Rows.Clear();
            table.Columns.Clear();
            rowKeys = new List<string>();
            columnKeys = new List<string>();
            cellRows = new Dictionary<string, List<int>>();
            IList list = List;
            if (list == null) return;
            List<PivotGridField> rowFields = AreaFields(PivotArea.RowArea), colFields = AreaFields(PivotArea.ColumnArea);
            List<PivotGridField> dataFields = AreaFields(PivotArea.DataArea);
            // Only the first visible data-area field is summed here, and the other data fields are
            // ignored; the real pivot grid shows a set of values for each data field.
            PivotGridField data = dataFields.Count > 0 ? dataFields[0] : null;
            Dictionary<string, decimal> sums = new Dictionary<string, decimal>();
            for (int i = 0; i < list.Count; i++)
            {
                // Rows are grouped by the joined display text of their field values, so values
                // that show the same text share one group. No total or grand-total rows or columns
                // are built here, while the real pivot grid shows grand totals by default.
                string rk = Key(list[i], rowFields), ck = Key(list[i], colFields);
                if (!rowKeys.Contains(rk)) rowKeys.Add(rk);
                if (!columnKeys.Contains(ck)) columnKeys.Add(ck);
                string cell = rk + "\n" + ck;
                List<int> rows;
                if (!cellRows.TryGetValue(cell, out rows)) cellRows[cell] = rows = new List<int>();
                rows.Add(i);
                decimal d;
                object v = data != null ? Value(list[i], data.FieldName) : null;
                // A value that does not parse as a decimal adds zero, and a sum is the only
                // summary here; the real pivot grid also offers summaries such as count, average,
                // minimum and maximum for each data field.
                decimal.TryParse(Convert.ToString(v), out d);
                sums[cell] = (sums.ContainsKey(cell) ? sums[cell] : 0) + d;
            }
            List<string> captions = new List<string>();
            foreach (PivotGridField f in rowFields) captions.Add(f.Caption);
            table.Columns.Add("rows", string.Join(" | ", captions));
            foreach (string ck in columnKeys) table.Columns.Add("c" + table.Columns.Count, ck);
            foreach (string rk in rowKeys)
            {
                object[] cells = new object[columnKeys.Count + 1];
                cells[0] = rk;
                for (int c = 0; c < columnKeys.Count; c++)
                {
                    decimal s;
                    if (sums.TryGetValue(rk + "\n" + columnKeys[c], out s)) cells[c + 1] = data != null ? data.CellFormat.GetDisplayText(s) : s.ToString();
                }
                table.Rows.Add(cells);
            }
        }

        /// <summary>The table's column captions, then each row's cells, as separated text.</summary>
        internal List<string> Lines(string separator)
        {
            List<string> lines = new List<string>();
            List<string> cells = new List<string>();
            foreach (DataGridViewColumn c in table.Columns) cells.Add(c.HeaderText);
            lines.Add(string.Join(separator, cells));
            foreach (DataGridViewRow r in table.Rows)
            {
                cells.Clear();
                foreach (DataGridViewCell c in r.Cells) cells.Add(Convert.ToString(c.Value));
                lines.Add(string.Join(separator, cells));
            }
            return lines;
        }

        internal PivotCellEventArgs CellInfo(int rowIndex, int columnIndex)
        {
            List<int> rows = null;
            if (rowIndex >= 0 && rowIndex < rowKeys.Count && columnIndex > 0 && columnIndex <= columnKeys.Count)
                cellRows.TryGetValue(rowKeys[rowIndex] + "\n" + columnKeys[columnIndex - 1], out rows);
            return new PivotCellEventArgs(this, rowIndex, columnIndex - 1, rows ?? new List<int>());
        }

        internal PivotCellEventArgs FocusedCellInfo()
        {
            DataGridViewCell c = table.CurrentCell;
            return c != null ? CellInfo(c.RowIndex, Math.Max(1, c.ColumnIndex)) : CellInfo(-1, -1);
        }

        private void OnTableCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (CellDoubleClick != null && e.RowIndex >= 0) CellDoubleClick(this, CellInfo(e.RowIndex, e.ColumnIndex));
        }
    }

    public class PivotGridField : Component
    {
        public PivotGridField() { }
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; } = "";
        public PivotArea Area { get; set; }
        public int AreaIndex { get; set; }
        public int Width { get; set; } = 100;
        public bool Visible { get; set; } = true;
        public FormatInfo ValueFormat { get; } = new FormatInfo();
        public FormatInfo CellFormat { get; } = new FormatInfo();
    }

    public class PivotGridFieldCollection : Collection<PivotGridField>
    {
        private readonly PivotGridControl owner;
        internal PivotGridFieldCollection(PivotGridControl owner) { this.owner = owner; }
        protected override void InsertItem(int index, PivotGridField item) { base.InsertItem(index, item); owner.RefreshData(); }
    }

    public class PivotGridCells
    {
        private readonly PivotGridControl owner;
        internal PivotGridCells(PivotGridControl owner) { this.owner = owner; }
        public PivotCellEventArgs GetFocusedCellInfo() { return owner.FocusedCellInfo(); }
    }

    public class PivotGridOptionsChartDataSource
    {
        public bool AutoTransposeChart { get; set; }
    }

    public delegate void PivotCellEventHandler(object sender, PivotCellEventArgs e);

    public class PivotCellEventArgs : EventArgs
    {
        private readonly PivotGridControl owner;
        private readonly List<int> rows;
        internal PivotCellEventArgs(PivotGridControl owner, int rowIndex, int columnIndex, List<int> rows)
        {
            this.owner = owner;
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
            this.rows = rows;
        }
        public int RowIndex { get; private set; }
        public int ColumnIndex { get; private set; }
        public PivotDrillDownDataSource CreateDrillDownDataSource() { return new PivotDrillDownDataSource(owner.List, rows); }
    }

    /// <summary>The source rows behind a pivot cell.</summary>
    public class PivotDrillDownDataSource : IEnumerable
    {
        private readonly IList list;
        private readonly List<int> rows;
        internal PivotDrillDownDataSource(IList list, List<int> rows) { this.list = list; this.rows = rows; }
        public int RowCount { get { return rows.Count; } }
        public PivotDrillDownDataRow this[int index] { get { return new PivotDrillDownDataRow(list, rows[index], index); } }
        public IEnumerator GetEnumerator() { for (int i = 0; i < rows.Count; i++) yield return this[i]; }
    }

    public class PivotDrillDownDataRow
    {
        private readonly IList list;
        internal PivotDrillDownDataRow(IList list, int listSourceRowIndex, int index) { this.list = list; ListSourceRowIndex = listSourceRowIndex; Index = index; }
        public int ListSourceRowIndex { get; private set; }
        public int Index { get; private set; }
    }
}
