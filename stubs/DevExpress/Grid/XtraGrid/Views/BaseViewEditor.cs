// Stand-in for the grid's in-place editing: a cell whose column has a repository item is edited by an editor that
// item creates, laid over the cell; closing it validates the value and writes it to the row.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract partial class BaseView
    {
        private BaseEdit activeEditor;
        private int editRow;
        private GridColumn editColumn;
        private bool closingEditor;

        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event InvalidValueExceptionEventHandler InvalidValueException;

        public BaseEdit ActiveEditor { get { return activeEditor; } }

        public object EditingValue
        {
            get { return activeEditor != null ? activeEditor.EditValue : null; }
            set { if (activeEditor != null) activeEditor.EditValue = value; }
        }

        /// <summary>The repository item that edits a cell (GridView lets CustomRowCellEdit choose another).</summary>
        internal virtual RepositoryItem GetRowCellRepositoryItem(int rowHandle, GridColumn column)
        {
            if (CustomRowCellEdit == null) return column.ColumnEdit;
            DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs e = new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventArgs(rowHandle, column, column.ColumnEdit);
            e.CellValue = GetRowCellValue(rowHandle, column);
            CustomRowCellEdit(this, e);
            return e.RepositoryItem;
        }

        public event DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler CustomRowCellEdit;

        /// <summary>Opens the column's editor over the cell; false when the column has none.</summary>
        private bool ShowInplaceEditor(int rowHandle, GridColumn column)
        {
            DataGridView t = Table;
            RepositoryItem item = GetRowCellRepositoryItem(rowHandle, column);
            // (A check box column's cell is ticked where it stands.)
            if (t == null || item == null || item is RepositoryItemCheckEdit || column.Cell == null || column.Cell.DataGridView != t) return false;
            HideEditor();
            BaseEdit editor = item.CreateEditor();
            editor.EditValue = GetRowCellValue(rowHandle, column);
            editor.Bounds = t.GetCellDisplayRectangle(column.Cell.Index, rowHandle, false);
            editRow = rowHandle;
            editColumn = column;
            activeEditor = editor;
            editor.KeyDown += OnEditorKeyDown;
            editor.Leave += OnEditorLeave;
            t.Controls.Add(editor);
            editor.Focus();
            RaiseShownEditor();
            return true;
        }

        private void OnEditorKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter) { CloseInplaceEditor(true); e.Handled = true; }
            else if (e.KeyCode == Keys.Escape) { CloseInplaceEditor(false); e.Handled = true; }
        }

        private void OnEditorLeave(object sender, EventArgs e) { CloseInplaceEditor(true); }

        /// <summary>Closes the editor; with post, validates its value and writes it to the row when it changed.</summary>
        private bool CloseInplaceEditor(bool post)
        {
            BaseEdit editor = activeEditor;
            if (editor == null || closingEditor) return true;
            closingEditor = true;
            try
            {
                if (post)
                {
                    BaseContainerValidateEditorEventArgs v = new BaseContainerValidateEditorEventArgs(editor.EditValue);
                    if (ValidatingEditor != null) ValidatingEditor(this, v);
                    if (!v.Valid)
                    {
                        InvalidValueExceptionEventArgs ie = new InvalidValueExceptionEventArgs(v.ErrorText, null, editor.EditValue);
                        if (InvalidValueException != null) InvalidValueException(this, ie);
                        if (ie.ExceptionMode == ExceptionMode.DisplayError || ie.ExceptionMode == ExceptionMode.ThrowException) return false;
                        post = false;
                    }
                    // (A value left as it was is not posted: the row stays unchanged.)
                    else if (!Equals(v.Value, GetRowCellValue(editRow, editColumn))) SetRowCellValue(editRow, editColumn, v.Value);
                }
                activeEditor = null;
                editor.KeyDown -= OnEditorKeyDown;
                editor.Leave -= OnEditorLeave;
                if (editor.Parent != null) editor.Parent.Controls.Remove(editor);
                editor.Dispose();
                return true;
            }
            finally { closingEditor = false; }
        }

        internal bool BeginCellEdit(int rowHandle, GridColumn column)
        {
            return ShowInplaceEditor(rowHandle, column);
        }

        internal bool PostInplaceEditor() { return CloseInplaceEditor(true); }
        internal void CancelInplaceEditor() { CloseInplaceEditor(false); }
    }
}
