// Stand-in for the grid control: a user control that shows the rows of its DataSource through its MainView
// (an inner DataGridView draws them).
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public class GridControl : UserControl, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;
        public const int NewItemRowHandle = int.MinValue + 1;
        public const int AutoFilterRowHandle = int.MinValue + 2;

        internal readonly DataGridView Table;
        internal readonly Label Footer;
        private object dataSource;
        private string dataMember = "";
        private BaseView mainView;
        private BaseView defaultView;
        private readonly ViewRepositoryCollection views;
        private readonly GridLevelNode levelTree;

        public GridControl()
        {
            Table = new DataGridView();
            Table.Dock = DockStyle.Fill;
            Table.VirtualMode = true;
            Table.AllowUserToAddRows = false;
            Table.AllowUserToDeleteRows = false;
            Table.AutoGenerateColumns = false;
            Table.RowHeadersWidth = 24;
            Table.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            Table.MultiSelect = false;
            // A binding context of its own: the window's, made when the program first reads it,
            // would bind the table again and move its current cell (the focused row) to the first row.
            Table.BindingContext = new BindingContext();
            Table.DoubleClick += (s, e) => OnDoubleClick(e);
            Table.Click += (s, e) => OnClick(e);
            // (A click focuses the table as .NET's does; Mono's doesn't while no control of the window has the focus.)
            Table.MouseDown += (s, e) => { if (e.Button == MouseButtons.Left && !Table.ContainsFocus) Table.Focus(); OnMouseDown(e); };
            Table.MouseUp += (s, e) => OnMouseUp(e);
            Table.DragEnter += (s, e) => OnDragEnter(e);
            Table.DragOver += (s, e) => OnDragOver(e);
            Table.DragDrop += (s, e) => OnDragDrop(e);
            Table.DragLeave += (s, e) => OnDragLeave(e);
            Table.AllowDrop = true;
            Table.KeyDown += (s, e) => { if (ProcessGridKey != null) ProcessGridKey(this, e); if (!e.Handled) OnKeyDown(e); };
            // A character typed on a cell opens its editor (the table begins the edit on its key) and is the editor's first, as the table's own text box takes it.
            Table.KeyPress += (s, e) => { var editor = mainView == null ? null : mainView.ActiveEditor as DevExpress.XtraEditors.TextEdit; if (editor != null && !char.IsControl(e.KeyChar)) { editor.MaskBox.SelectedText = e.KeyChar.ToString(); e.Handled = true; } };
            Controls.Add(Table);
            Footer = new Label();
            Footer.Dock = DockStyle.Bottom;
            Footer.AutoEllipsis = true;
            Footer.Visible = false;
            Controls.Add(Footer);
            views = new ViewRepositoryCollection(this);
            levelTree = new GridLevelNode(this);
        }

        [DefaultValue(null)]
        public object DataSource
        {
            get { return dataSource; }
            set { if (dataSource == value) return; dataSource = value; OnDataSourceChanged(); }
        }

        public string DataMember
        {
            get { return dataMember; }
            set { dataMember = value ?? ""; OnDataSourceChanged(); }
        }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                if (mainView == value) return;
                if (mainView != null) mainView.Detach();
                if (mainView != null && mainView == defaultView) views.Remove(defaultView);
                defaultView = null;
                mainView = value;
                if (value != null)
                {
                    if (!views.Contains(value)) views.Add(value);
                    value.SetGridControl(this);
                    value.Attach();
                }
            }
        }

        public BaseView DefaultView { get { return mainView; } }
        public BaseView FocusedView { get { return mainView; } set { } }
        public ViewRepositoryCollection ViewCollection { get { return views; } }
        public ViewRepositoryCollection Views { get { return views; } }
        public GridLevelNode LevelTree { get { return levelTree; } }
        public DevExpress.XtraEditors.Repository.RepositoryItemCollection RepositoryItems { get; } = new DevExpress.XtraEditors.Repository.RepositoryItemCollection();
        public event ViewFocusEventHandler FocusedViewChanged;
        public bool ShowOnlyPredefinedDetails { get; set; }

        public event KeyEventHandler ProcessGridKey;

        /// <summary>
        /// A key in a cell's text box: a function key, which the text box leaves, is the grid's as the
        /// table's keys are; Escape cancels the edit and the table keeps the focus, as in .NET (Mono's
        /// table leaves no control focused).
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (Table.IsCurrentCellInEditMode && keyData == Keys.Escape) { Table.CancelEdit(); Table.Focus(); return true; }
            if (Table.IsCurrentCellInEditMode && !Table.Focused && ProcessGridKey != null && (keyData & Keys.KeyCode) >= Keys.F1 && (keyData & Keys.KeyCode) <= Keys.F24)
            {
                KeyEventArgs e = new KeyEventArgs(keyData);
                ProcessGridKey(this, e);
                if (e.Handled) return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public event ViewOperationEventHandler ViewRegistered;

        protected virtual void OnDataSourceChanged()
        {
            if (mainView == null && dataSource != null)
            {
                MainView = new DevExpress.XtraGrid.Views.Grid.GridView();
                defaultView = mainView;
                return;
            }
            if (mainView != null) mainView.DataSourceChanged();
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            if (Table.ContextMenuStrip != null) Table.ContextMenuStrip.Opening -= OnTableMenuOpening;
            Table.ContextMenuStrip = ContextMenuStrip;
            if (ContextMenuStrip != null) ContextMenuStrip.Opening += OnTableMenuOpening;
        }

        /// <summary>A right click on a column header opens the view's column menu only, not the grid's context menu too.</summary>
        private void OnTableMenuOpening(object sender, CancelEventArgs e)
        {
            var view = mainView as DevExpress.XtraGrid.Views.Grid.GridView;
            if (view != null && ((ContextMenuStrip)sender).SourceControl == Table && view.ShowsColumnMenu(Table.PointToClient(Cursor.Position))) e.Cancel = true;
        }

        /// <summary>Shows the view again with the options set since it was attached.</summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && mainView != null && !Table.IsCurrentCellInEditMode) mainView.ColumnsChanged();
        }

        public void BeginInit() { }
        public void EndInit() { if (mainView != null) mainView.DataSourceChanged(); }
        public void BeginUpdate() { Table.SuspendLayout(); }
        public void EndUpdate() { Table.ResumeLayout(); RefreshDataSource(); }
        public void RefreshDataSource() { if (mainView != null) mainView.RefreshData(); }
        public void ForceInitialize() { if (mainView != null) mainView.DataSourceChanged(); }

        public void ExportToXls(string filePath) { ExportToXls(filePath, null); }
        public void ExportToXlsx(string filePath) { ExportToXlsx(filePath, null); }

        // The visible columns and rows of the main view in the format each names.
        public void ExportToXls(string filePath, DevExpress.XtraPrinting.XlsExportOptions options) { DevExpress.XtraPrinting.PlainExport.Xls(filePath, Lines("\t")); }
        public void ExportToXlsx(string filePath, DevExpress.XtraPrinting.XlsxExportOptions options) { DevExpress.XtraPrinting.PlainExport.Xlsx(filePath, Lines("\t")); }
        public void ExportToHtml(string filePath) { DevExpress.XtraPrinting.PlainExport.Html(filePath, string.Join("\n", Lines("\t"))); }
        public void ExportToPdf(string filePath) { DevExpress.XtraPrinting.PlainExport.Pdf(filePath, string.Join("\n", Lines("\t"))); }
        public void ExportToRtf(string filePath) { DevExpress.XtraPrinting.PlainExport.Rtf(filePath, string.Join("\n", Lines("\t"))); }
        public void ShowPrintPreview() { DevExpress.XtraPrinting.PlainExport.Preview(Name, string.Join(Environment.NewLine, Lines("\t"))).Show(); }

        /// <summary>The captions of the main view's visible columns, then each row's display texts (the selected rows' only where the grid view's print options say so).</summary>
        internal List<string> Lines(string separator)
        {
            ColumnView view = mainView as ColumnView;
            List<string> lines = new List<string>();
            if (view != null)
            {
                List<string> cells = new List<string>();
                foreach (Columns.GridColumn c in view.VisibleColumns) cells.Add(c.GetCaption());
                lines.Add(string.Join(separator, cells));
                Views.Grid.GridView grid = view as Views.Grid.GridView;
                List<int> selected = grid != null && grid.OptionsPrint.PrintSelectedRowsOnly ? new List<int>(view.GetSelectedRows()) : null;
                for (int i = 0; i < view.RowCount; i++)
                {
                    if (selected != null && !selected.Contains(i)) continue;
                    cells.Clear();
                    foreach (Columns.GridColumn c in view.VisibleColumns) cells.Add(view.GetRowCellDisplayText(i, c));
                    lines.Add(string.Join(separator, cells));
                }
            }
            return lines;
        }
    }

    public class ViewRepositoryCollection : System.Collections.ObjectModel.Collection<BaseView>
    {
        private readonly GridControl owner;
        internal ViewRepositoryCollection(GridControl owner) { this.owner = owner; }

        public void AddRange(BaseView[] views) { foreach (BaseView v in views) Add(v); }

        protected override void InsertItem(int index, BaseView item)
        {
            base.InsertItem(index, item);
            item.SetGridControl(owner);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
        }
    }

    /// <summary>A level of the grid: a relation name and the view that shows its rows.</summary>
    public class GridLevelNode
    {
        private readonly GridControl grid;
        private readonly GridLevelNodeCollection nodes;
        public GridLevelNode() : this(null) { }
        internal GridLevelNode(GridControl grid) { this.grid = grid; nodes = new GridLevelNodeCollection(); }
        public string RelationName { get; set; }
        public BaseView LevelTemplate { get; set; }
        public GridLevelNodeCollection Nodes { get { return nodes; } }
    }

    public class GridLevelNodeCollection : System.Collections.ObjectModel.Collection<GridLevelNode>
    {
        public void AddRange(GridLevelNode[] nodes) { foreach (GridLevelNode n in nodes) Add(n); }
        public GridLevelNode Add(string relationName, BaseView template)
        {
            GridLevelNode n = new GridLevelNode { RelationName = relationName, LevelTemplate = template };
            Add(n);
            return n;
        }
    }

    public delegate void ViewFocusEventHandler(object sender, ViewFocusEventArgs e);

    public class ViewFocusEventArgs : EventArgs
    {
        public BaseView View { get; private set; }
    }

    public delegate void ViewOperationEventHandler(object sender, ViewOperationEventArgs e);

    public class ViewOperationEventArgs : EventArgs
    {
        public BaseView View { get; private set; }
    }
}
