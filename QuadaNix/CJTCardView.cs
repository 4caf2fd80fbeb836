/*
 * Shows rows as cards and hands most editing work to a cJTGridSupport helper, built in the
 * constructor with this view in its card-view argument. Cell changes, unbound column data and
 * editor validation arrive as view events and go straight to that helper. The helper's own
 * validating event is re-raised as this view's jtgridcellvalidating. Card width is picked once
 * from the grid type string. Dispose detaches from the helper and disposes it before the base
 * view.
 */
using System;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Column;
using DevExpress.XtraEditors;
using CommonLibraries.DatabaseManager;

namespace QuadaNix
{
    public class cJTCardView : DevExpress.XtraGrid.Views.Card.CardView,IDisposable
    {
        private cJTGridSupport supp_grid;
        private DatabaseHandler activeconn;

        public event EventHandler jtgridcellvalidating;

        public cJTCardView(DatabaseHandler conn, DevExpress.XtraGrid.GridControl parent, string sGridtype, string sGridcategory, string sGridobjectid, bool b_fv)
            : base(parent)
        {
            // The view goes in the second argument and the first and third are null, so the helper
            // treats this as a card view; the connection, parent, type, category, object id and
            // flag are forwarded unchanged.
            supp_grid = new cJTGridSupport(null, this, null, conn, parent, sGridtype, sGridcategory, sGridobjectid, b_fv);
            supp_grid.jtgridcellvalidating += new EventHandler(supp_grid_jtgridcellvalidating);
            activeconn = conn;
            this.OptionsBehavior.FieldAutoHeight = true;
            this.OptionsView.ShowCardCaption = false;
            this.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(cJTCardView_CellValueChanged);

            // Null is tested first so the IndexOf calls never see null. A type containing DOCREL,
            // IMGREL or IMG_VAR anywhere (e.g. "X_DOCREL") gets 150. One of the seven exact codes,
            // such as "MD", gets 250. Anything else, including an empty string, gets 270.
            if (sGridtype == null || sGridtype.IndexOf("DOCREL") > -1 || sGridtype.IndexOf("IMGREL") > -1 || sGridtype.IndexOf("IMG_VAR") > -1)
            {
                this.CardWidth = 150;
            }
            else if (sGridtype == "IQ" || sGridtype == "DQ" || sGridtype == "M" || sGridtype == "MD" || sGridtype == "MDM" || sGridtype == "AVDM" || sGridtype == "AVDMD")
            {
                this.CardWidth = 250;
            }
            else
            {
                this.CardWidth = 270;
            }

            this.OptionsBehavior.FieldAutoHeight = true;
            this.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(dgr_det_CustomUnboundColumnData);
            this.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(dgr_det_ValidatingEditor);
            this.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(dgr_det_InvalidValueException);
        }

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

        private void cJTCardView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            supp_grid.cJTView_CellValueChanged(sender, e);
        }

        /// <summary>
        /// Passes the helper's sender and arguments on unchanged; with no subscribers nothing
        /// happens.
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
            // Removing through a new delegate works because delegates to the same method on the
            // same instance compare equal. The helper is disposed before the base view.
            this.supp_grid.jtgridcellvalidating -= new EventHandler(supp_grid_jtgridcellvalidating);

            this.supp_grid.Dispose();

            base.Dispose(disposing);
        }

        #endregion
    }
}
