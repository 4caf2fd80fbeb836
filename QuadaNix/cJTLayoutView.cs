/*
 * Provides a DevExpress LayoutView, a card-based grid view, that hands its editing behaviour to a
 * cJTGridSupport instance created in the constructor. Unbound column data, editor validation and
 * cell value changes are passed straight to that helper. The helper's jtgridcellvalidating event
 * is raised again from this view, so consumers only subscribe here. The UpdatedFromTree flag is
 * also stored in the helper. Dispose detaches from the helper and disposes it before disposing the
 * base view.
 */
namespace QuadaNix
{
    using System;
    using System.Windows.Forms;
    using CommonLibraries.DatabaseManager;
    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraEditors.DXErrorProvider;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.Card;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraGrid.Views.Grid.ViewInfo;
    using DevExpress.XtraGrid.Views.Layout;

    public class cJTLayoutView : LayoutView
    {
        private cJTGridSupport supp_grid;
        private DatabaseHandler activeconn;

        /// <summary>
        /// Raised whenever the helper raises its own jtgridcellvalidating event. The sender is the
        /// one the helper passed, not necessarily this view.
        /// </summary>
        public event EventHandler jtgridcellvalidating;

        /// <summary>
        /// Reads and writes go straight to the helper, so cJTGridSupport decides what the flag
        /// means.
        /// </summary>
        public bool UpdatedFromTree
        {
            get
            {
                return this.supp_grid.UpdatedFromTree;
            }

            set
            {
                this.supp_grid.UpdatedFromTree = value;
            }
        }

        private void cJTLayoutView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            this.supp_grid.cJTView_CellValueChanged(sender, e);
        }

        private void supp_grid_jtgridcellvalidating(object sender, EventArgs e)
        {
            // The null check skips raising the event when no handler is attached.
            if (this.jtgridcellvalidating != null)
            {
                this.jtgridcellvalidating.Invoke(sender, e);
            }
        }

        private void dgr_det_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            this.supp_grid.dgr_det_CustomUnboundColumnData(sender, e);
        }

        private void dgr_det_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            // Makes the grid show an error for a rejected value rather than use another exception
            // mode.
            e.ExceptionMode = ExceptionMode.DisplayError;
        }

        private void dgr_det_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            this.supp_grid.dgr_det_ValidatingEditor(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            // A new delegate can unsubscribe here because delegates with the same target and
            // method compare equal. Removing it first stops the helper from calling back into this
            // view while both are torn down.
            this.supp_grid.jtgridcellvalidating -= new EventHandler(this.supp_grid_jtgridcellvalidating);
            this.supp_grid.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Passes a null category, a null object id and false for b_fv to the full constructor.
        /// </summary>
        public cJTLayoutView(DatabaseHandler conn, GridControl parent, string sGridtype)
            : this(conn, parent, sGridtype, null, null, false)
        {
        }

        public cJTLayoutView(DatabaseHandler conn, GridControl parent, string sGridtype, string sGridcategory, string sGridobjectid, bool b_fv)
            : base(parent)
        {
            // base(parent) ties the view to the GridControl before the helper receives both this
            // view and that control.
            this.supp_grid = new cJTGridSupport(null, null, this, conn, parent, sGridtype, sGridcategory, sGridobjectid, b_fv);
            this.supp_grid.jtgridcellvalidating += new EventHandler(this.supp_grid_jtgridcellvalidating);

            this.activeconn = conn;
            // Multi-row mode lays the cards out in several rows, and partial cards are allowed,
            // with a PartialCardWrapThreshold of 100.
            base.OptionsView.ViewMode = DevExpress.XtraGrid.Views.Layout.LayoutViewMode.MultiRow;
            base.OptionsView.CardArrangeRule = LayoutCardArrangeRule.AllowPartialCards;
            base.OptionsView.PartialCardWrapThreshold = 100;

            // Columns are not generated from the data source, so they have to be added explicitly.
            base.OptionsBehavior.AutoPopulateColumns = false;

            base.OptionsCarouselMode.PitchAngle = 0f;
            // A RollAngle of 2π radians is one full turn. These carousel settings only take effect
            // if the view mode is switched to Carousel.
            base.OptionsCarouselMode.RollAngle = (float)(2 * Math.PI);
            base.OptionsCarouselMode.BottomCardAlphaLevel = 0.75f;
            base.OptionsCarouselMode.BottomCardFading = 0;
            base.OptionsCarouselMode.BottomCardScale = 0.5f;

            base.OptionsView.AnimationType = GridAnimationType.AnimateAllContent;

            // Hides and disables the header panel's customize and pan buttons. Filtering and
            // sorting are turned off below, so users cannot filter or reorder the cards.
            base.OptionsHeaderPanel.ShowCustomizeButton = false;
            base.OptionsHeaderPanel.EnableCustomizeButton = false;
            base.OptionsHeaderPanel.EnablePanButton = false;
            base.OptionsHeaderPanel.ShowPanButton = false;

            base.OptionsCustomization.AllowFilter = false;
            base.OptionsCustomization.AllowSort = false;
            // Handlers are attached last, after all options are set. Each one forwards to the
            // helper except InvalidValueException, which is handled here.
            base.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.dgr_det_CustomUnboundColumnData);
            base.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.dgr_det_ValidatingEditor);
            base.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.dgr_det_InvalidValueException);
            base.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.cJTLayoutView_CellValueChanged);
        }
    }
}
