/*
 * Wraps a DevExpress card view around the same cJTGridSupport helper that the grid views use. It
 * forwards unbound-column data, editor validation and cell changes to the helper, and raises the
 * helper's cell-validation event again through this view's jtgridcellvalidating. Unlike the banded
 * view, it passes a field-view flag on to the helper and picks a card width from the grid type
 * string in the constructor. Dispose unhooks the helper's event and disposes the helper before the
 * base view is released.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors.Controls;

using DevExpress.Utils;
using DevExpress.Utils.Menu;

using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

using JTDBConn;
using JTLib;

namespace SeldaNex
{
    /// <summary>
    /// Class that inherits DevExpress CardView
    /// </summary>
    public class cJTCardView : DevExpress.XtraGrid.Views.Card.CardView, IDisposable
    {
		/// <summary>
		/// Helper that owns the editing logic and the UpdatedFromTree flag; it is created first in
		/// the constructor, so the forwarding members depend on it.
		/// </summary>
		cJTGridSupport supp_grid;
        private cDBConn activeconn;

        /// <summary>
        /// Handler list for jtgridcellvalidating; it is null when empty.
        /// </summary>
        private System.EventHandler ay;
        /// <summary>
        /// Event when cell is validating
        /// </summary>
		public event EventHandler jtgridcellvalidating
		{
			add
			{
				EventHandler eventHandler = this.ay;
                EventHandler eventHandler2;
                // Compare-and-swap loop: the combined list is stored only if no other thread
                // replaced the field since it was read; otherwise CompareExchange hands back the
                // newer list and the loop tries again with it.
                do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler) Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.ay, value2, eventHandler2);

				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler eventHandler = this.ay;
                EventHandler eventHandler2;
                // Removal uses the same retry loop, so concurrent add and remove calls cannot
                // overwrite each other.
                do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler) Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.ay, value2, eventHandler2);

				}
				while (eventHandler != eventHandler2);
			}
		}

        /// <summary>
        /// If updated from tree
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

        private void cJTCardView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            supp_grid.cJTView_CellValueChanged(sender, e);
        }

        private void supp_grid_jtgridcellvalidating(object sender, EventArgs e)
        {
            // Forwards the helper's event with its original sender; the call is skipped when no
            // one has subscribed.
            if (ay != null)
            {
                ay(sender, e);
            }
        }

        private void dgr_det_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            supp_grid.dgr_det_CustomUnboundColumnData(sender, e);
        }
        private void dgr_det_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            // Report a rejected value to the user as an error.
            e.ExceptionMode = ExceptionMode.DisplayError;
        }
        private void dgr_det_ValidatingEditor(object sender, BaseContainerValidateEditorEventArgs e)
        {
            supp_grid.dgr_det_ValidatingEditor(sender, e);
        }

        /// <summary>
        /// Releases resources used by this object
        /// </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
		{
			// Unhook first so the helper no longer calls back into this view once it is disposed.
			supp_grid.jtgridcellvalidating -= new System.EventHandler(this.supp_grid_jtgridcellvalidating);
			supp_grid.Dispose();

			base.Dispose(disposing);
		}

        /// <summary>
        /// Constructor of cJTCardView
        /// </summary>
        /// <param name="conn">Active connection</param>
        /// <param name="parent">Parent GridControl</param>
        /// <param name="sGridtype">Type of Grid</param>
        /// <param name="sGridcategory">Category of Grid</param>
        /// <param name="sGridobjectid">Belonging Object id</param>
        /// <param name="b_fv">If a fieldview is to be created</param>
		public cJTCardView(cDBConn conn, DevExpress.XtraGrid.GridControl parent, string sGridtype, string sGridcategory, string sGridobjectid, bool b_fv)
			: base(parent)
		{
			// This view goes in the helper's second argument slot, and b_fv is handed through
			// unchanged.
			supp_grid = new cJTGridSupport(null, this, null, conn, parent, sGridtype, sGridcategory, sGridobjectid, b_fv);
			supp_grid.jtgridcellvalidating += new System.EventHandler(this.supp_grid_jtgridcellvalidating);
            activeconn = conn;

            this.OptionsBehavior.FieldAutoHeight = true;

            this.OptionsView.ShowCardCaption = false;

            this.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.cJTCardView_CellValueChanged);

            /* Set cardwidth */
            if (sGridtype == null || sGridtype.IndexOf("DOCREL") > -1 || sGridtype.IndexOf("IMGREL") > -1 || sGridtype.IndexOf("IMG_VAR") > -1)
            {
                /* Bilder relatert... */
                this.CardWidth = 150;
            }
            else if(sGridtype == "IQ" || sGridtype == "DQ" ||
                sGridtype == "M" || sGridtype == "MD" || sGridtype == "MDM" || sGridtype == "AVDM" || sGridtype == "AVDMD")
            {
                // Card width by grid type: a null type, or one containing DOCREL, IMGREL or
                // IMG_VAR anywhere, gets 150, and the null test comes first so IndexOf never runs
                // on null. An exact match on one of the listed codes, such as "MDM", gets 250.
                // Anything else, such as "MDX", falls through to 270. Both tests are
                // case-sensitive.
                this.CardWidth = 250;
            }
            else
            {
                // Default width for every grid type not matched above.
                this.CardWidth = 270;
            }

            this.OptionsBehavior.FieldAutoHeight = true;

            this.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.dgr_det_CustomUnboundColumnData);
            this.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.dgr_det_ValidatingEditor);
            this.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.dgr_det_InvalidValueException);
        }
    }
}
