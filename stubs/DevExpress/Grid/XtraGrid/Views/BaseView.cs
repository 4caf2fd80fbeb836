// Stand-in for the grid's base view: a component bound to a grid control that answers for the rows of its data.
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract partial class BaseView : Component, ISupportInitialize
    {
        private GridControl gridControl;
        private int updateCount;

        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value) return;
                gridControl = value;
                if (value != null && !value.ViewCollection.Contains(this)) value.ViewCollection.Add(this);
            }
        }

        internal void SetGridControl(GridControl grid) { gridControl = grid; }

        /// <summary>A disposed view leaves its grid: no longer its MainView nor in its Views (Views[0] is then the main view set next);
        /// an editor open over its cell goes with it, unposted.</summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
                CancelInplaceEditor();
            if (disposing && gridControl != null)
            {
                if (gridControl.MainView == this) gridControl.MainView = null;
                gridControl.ViewCollection.Remove(this);
            }
            base.Dispose(disposing);
        }

        internal bool IsMainView { get { return gridControl != null && gridControl.MainView == this; } }
        internal DataGridView Table { get { return IsMainView ? gridControl.Table : null; } }

        public string Name { get; set; }
        public string LevelName { get; set; }
        public string ViewCaption { get; set; }

        public event EventHandler Click;
        public event EventHandler DoubleClick;
        public event EventHandler Layout;
        public event EventHandler EndGrouping;
        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event MouseEventHandler MouseDown;
        public event MouseEventHandler MouseUp;
        public event MouseEventHandler MouseMove;
        public event EventHandler MouseEnter;
        public event EventHandler MouseLeave;

        private void AttachEvents()
        {
            DataGridView t = Table;
            t.Click += RaiseClick;
            t.DoubleClick += RaiseDoubleClick;
            t.KeyDown += RaiseKeyDown;
            t.KeyUp += RaiseKeyUp;
            t.MouseDown += RaiseMouseDown;
            t.MouseUp += RaiseMouseUp;
            t.MouseMove += RaiseMouseMove;
            t.MouseEnter += RaiseMouseEnter;
            t.MouseLeave += RaiseMouseLeave;
        }

        private void DetachEvents()
        {
            DataGridView t = Table;
            if (t == null) return;
            t.Click -= RaiseClick;
            t.DoubleClick -= RaiseDoubleClick;
            t.KeyDown -= RaiseKeyDown;
            t.KeyUp -= RaiseKeyUp;
            t.MouseDown -= RaiseMouseDown;
            t.MouseUp -= RaiseMouseUp;
            t.MouseMove -= RaiseMouseMove;
            t.MouseEnter -= RaiseMouseEnter;
            t.MouseLeave -= RaiseMouseLeave;
        }

        private void RaiseClick(object s, EventArgs e) { if (Click != null) Click(this, e); }
        private void RaiseDoubleClick(object s, EventArgs e) { if (DoubleClick != null) DoubleClick(this, e); }
        private void RaiseKeyDown(object s, KeyEventArgs e) { if (KeyDown != null) KeyDown(this, e); }
        private void RaiseKeyUp(object s, KeyEventArgs e) { if (KeyUp != null) KeyUp(this, e); }
        private void RaiseMouseDown(object s, MouseEventArgs e) { if (MouseDown != null) MouseDown(this, e); }
        private void RaiseMouseUp(object s, MouseEventArgs e) { if (MouseUp != null) MouseUp(this, e); }
        private void RaiseMouseMove(object s, MouseEventArgs e) { if (MouseMove != null) MouseMove(this, e); }
        private void RaiseMouseEnter(object s, EventArgs e) { if (MouseEnter != null) MouseEnter(this, e); }
        private void RaiseMouseLeave(object s, EventArgs e) { if (MouseLeave != null) MouseLeave(this, e); }

        protected void OnLayout() { if (Layout != null) Layout(this, EventArgs.Empty); }
        protected void OnEndGrouping() { if (EndGrouping != null) EndGrouping(this, EventArgs.Empty); }

        public void BeginUpdate() { updateCount++; }
        public void EndUpdate() { if (--updateCount <= 0) { updateCount = 0; DataSourceChanged(); } }
        public void BeginDataUpdate() { BeginUpdate(); }
        public void EndDataUpdate() { EndUpdate(); }
        protected bool IsUpdateLocked { get { return updateCount > 0; } }
        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>
        /// Assign copies nothing in this stub and ignores both arguments, unlike DevExpress, where
        /// it copies the given view's settings onto this one (and its event handlers when
        /// copyEvents is true).
        /// </summary>
        public virtual void Assign(BaseView v, bool copyEvents) { }

        public void SaveLayoutToStream(Stream stream) { SaveLayout(stream); }
        /// <summary>
        /// The options argument is ignored in this stub, so every save writes the same content.
        /// DevExpress uses it to choose which parts of the layout are stored.
        /// </summary>
        public void SaveLayoutToStream(Stream stream, object options) { SaveLayout(stream); }
        public void RestoreLayoutFromStream(Stream stream) { RestoreLayout(stream); }
        /// <summary>
        /// The options argument is ignored here too. DevExpress uses it to choose which stored
        /// parts are applied.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream, object options) { RestoreLayout(stream); }

    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    using System.Drawing;
    using DevExpress.XtraGrid.Views.Grid;

    public abstract partial class BaseView
    {
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();
        public StyleFormatConditionCollection FormatConditions { get; } = new StyleFormatConditionCollection();
        public bool Editable { get { return IsEditable; } }

        public void BestFitColumns() { if (Table != null) foreach (Columns.GridColumn c in Columns) c.BestFit(); }

        public BaseHitInfo CalcHitInfo(Point pt) { return CalcHitInfoCore(pt); }

        protected virtual BaseHitInfo CalcHitInfoCore(Point pt)
        {
            return new BaseHitInfo();
        }
    }

    public class BaseHitInfo
    {
        public BaseHitInfo() { RowHandle = GridControl.InvalidRowHandle; }
        public int RowHandle { get; internal set; }
    }
}
