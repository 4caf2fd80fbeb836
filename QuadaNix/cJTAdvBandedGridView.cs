/*
 * Lays columns out in bands and, like the card view, passes cell changes, unbound column data and
 * editor validation to a cJTGridSupport helper. The helper is created with this view in its
 * grid-view argument and its flag argument fixed to false. The helper's validating event is
 * re-raised as this view's jtgridcellvalidating. The constructor turns off master-detail mode and
 * column auto width, and adds odd-row shading and a 10-pixel row separator. Dispose detaches from
 * and disposes the helper before the base view.
 */
using System;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Column;
using DevExpress.XtraEditors;
using CommonLibraries.DatabaseManager;

namespace QuadaNix
{
    public class cJTAdvBandedGridView : DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView, IDisposable
    {
        private cJTGridSupport supp_grid;
        private DatabaseHandler activeconn;

        public event EventHandler jtgridcellvalidating;

        public cJTAdvBandedGridView(DatabaseHandler conn, DevExpress.XtraGrid.GridControl parent, string sGridtype, string sGridcategory, string sGridobjectid)
            : base(parent)
        {
            supp_grid = new cJTGridSupport(this, null, null, conn, parent, sGridtype, sGridcategory, sGridobjectid, false);
            supp_grid.jtgridcellvalidating += new EventHandler(supp_grid_jtgridcellvalidating);
            activeconn = conn;
            this.OptionsView.ColumnAutoWidth = false;
            this.OptionsView.EnableAppearanceOddRow = true;
            this.OptionsDetail.EnableMasterViewMode = false;
            this.RowSeparatorHeight = 10;
            // The group panel prompt is the application's user-message text under the key
            // COLGROUP.
            this.GroupPanelText = FDVLib.cJTApplicationText.GetUserMessage("COLGROUP");
            this.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(dgr_det_CustomUnboundColumnData);
            this.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(dgr_det_ValidatingEditor);
            this.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(dgr_det_InvalidValueException);
            this.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(cJTAdvBandedGridView_CellValueChanged);
        }

        /// <summary>
        /// The value lives in the helper, so the view and the helper see the same flag.
        /// </summary>
        public bool UpdatedFromTree
        {
            get
            {
                return supp_grid.UpdatedFromTree;
            }
            set
            {
                supp_grid.UpdatedFromTree = value;
            }
        }

        private void cJTAdvBandedGridView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            supp_grid.cJTView_CellValueChanged(sender, e);
        }

        /// <summary>
        /// Passes the helper's sender and arguments on unchanged; does nothing when no handler is
        /// attached.
        /// </summary>
        private void supp_grid_jtgridcellvalidating(object sender, EventArgs e)
        {
            if (this.jtgridcellvalidating != null)
            {
                jtgridcellvalidating(sender, e);
            }
        }
        private void dgr_det_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            supp_grid.dgr_det_CustomUnboundColumnData(sender, e);
        }

        private void dgr_det_InvalidValueException(object sender, DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs e)
        {
            // Makes the view display the error for a value that failed validation rather than
            // throw it.
            e.ExceptionMode = DevExpress.XtraEditors.Controls.ExceptionMode.DisplayError;
        }
        private void dgr_det_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            supp_grid.dgr_det_ValidatingEditor(sender, e);
        }

        #region IDisposable Members

        protected override void Dispose(bool disposing)
        {
            // Unsubscribing through a new delegate works because delegates to the same method on
            // the same instance compare equal; the helper is disposed before the base view.
            this.supp_grid.jtgridcellvalidating -= new EventHandler(supp_grid_jtgridcellvalidating);

            this.supp_grid.Dispose();

            base.Dispose(disposing);
        }

        #endregion
    }
}
