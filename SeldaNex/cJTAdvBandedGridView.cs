/*
 * Wraps a DevExpress advanced banded grid view so that its editing behaviour comes from a shared
 * cJTGridSupport helper created in the constructor. The constructor sets column width, odd-row and
 * master-detail options and the group panel caption. It then routes unbound-column data, editor
 * validation and cell-change events to the helper, while invalid values are shown as errors. The
 * helper's jtgridcellvalidating event is raised again through this view's event of the same name,
 * so callers subscribe here and not to the helper. Dispose detaches from the helper and disposes
 * it before the base view.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraEditors.Controls;

using DevExpress.Utils;
using DevExpress.Utils.Menu;

using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.BandedGrid;

using JTDBConn;
using JTLib;

namespace SeldaNex
{
    /// <summary>
    /// Class that inherits DevExpress AdvBandedGridView
    /// </summary>
    public class cJTAdvBandedGridView : DevExpress.XtraGrid.Views.BandedGrid.AdvBandedGridView, IDisposable
    {
		/// <summary>
		/// Shared helper that holds the editing logic and the UpdatedFromTree state; it is created
		/// first in the constructor, so every member that forwards to it relies on construction
		/// having finished.
		/// </summary>
		cJTGridSupport supp_grid;
        private cDBConn activeconn;

        /// <summary>
        /// Invocation list behind jtgridcellvalidating; it is null while nobody is subscribed.
        /// </summary>
        private EventHandler ax;
        /// <summary>
        /// Event when cell is validating
        /// </summary>
		public event EventHandler jtgridcellvalidating
		{
			add
			{
				EventHandler eventHandler = this.ax;
                EventHandler eventHandler2;
                // Lock-free add: the new handler is combined with the list that was read, and the
                // result is swapped in only if the field still holds that list; if another thread
                // changed it meanwhile, CompareExchange returns the newer list and the loop
                // retries with it, so no subscriber is lost.
                do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler) Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.ax, value2, eventHandler2);

				}
				while (eventHandler != eventHandler2);
			}
			remove
			{
				EventHandler eventHandler = this.ax;
                EventHandler eventHandler2;
                // Same retry loop as add, removing the handler from the current list.
                do
				{
					eventHandler2 = eventHandler;
					EventHandler value2 = (EventHandler) Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange<EventHandler>(ref this.ax, value2, eventHandler2);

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

        private void cJTAdvBandedGridView_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            supp_grid.cJTView_CellValueChanged(sender, e);
        }

        private void supp_grid_jtgridcellvalidating(object sender, EventArgs e)
        {
            // Relays the helper's event with the original sender; the null check skips the call
            // when there are no subscribers.
            if (ax != null)
            {
                ax(sender, e);
            }
        }
        private void dgr_det_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            supp_grid.dgr_det_CustomUnboundColumnData(sender, e);
        }
        private void dgr_det_InvalidValueException(object sender, InvalidValueExceptionEventArgs e)
        {
            // Makes the grid report a rejected value to the user as an error.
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
			// Detach before disposing the helper so it keeps no handler pointing back into this
			// view.
			supp_grid.jtgridcellvalidating -= new System.EventHandler(this.supp_grid_jtgridcellvalidating);
			supp_grid.Dispose();

			base.Dispose(disposing);
		}

        /// <summary>
        /// Constructor of cJTAdvBandedGridView
        /// </summary>
        /// <param name="conn">Active connection</param>
        /// <param name="parent">Parent GridControl</param>
        /// <param name="sGridtype">Type of Grid</param>
        /// <param name="sGridcategory">Category of Grid</param>
        /// <param name="sGridobjectid">Belonging Object id</param>
        public cJTAdvBandedGridView(cDBConn conn, DevExpress.XtraGrid.GridControl parent, string sGridtype, string sGridcategory, string sGridobjectid)
			: base(parent)
		{
			// The view goes in the helper's first argument slot; the card view passes itself in
			// the second slot instead, and this view always passes false for the field-view flag.
			supp_grid = new cJTGridSupport(this, null, null, conn, parent, sGridtype, sGridcategory, sGridobjectid, false);
			supp_grid.jtgridcellvalidating += new System.EventHandler(this.supp_grid_jtgridcellvalidating);
            activeconn = conn;

            this.OptionsView.ColumnAutoWidth = false;
            this.OptionsView.EnableAppearanceOddRow = true;
            this.OptionsDetail.EnableMasterViewMode = false;
            this.RowSeparatorHeight = 10;
 
            this.GroupPanelText = cJTApplicationText.GetUserMessage("COLGROUP");
            
            this.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.dgr_det_CustomUnboundColumnData);
            this.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.dgr_det_ValidatingEditor);
            this.InvalidValueException += new DevExpress.XtraEditors.Controls.InvalidValueExceptionEventHandler(this.dgr_det_InvalidValueException);

            this.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.cJTAdvBandedGridView_CellValueChanged);
        }
    }
}
