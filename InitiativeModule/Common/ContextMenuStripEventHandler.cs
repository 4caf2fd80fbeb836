/*
 * Blocks the context menu of a grid whenever the row focused in that grid's focused view is a
 * MainContract.
 */
using InitiativeModule.Localization;
using InitiativeModule.Models;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Drawing;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using FDVSQL;
using System.ComponentModel;

namespace InitiativeModule.Common {
    public class ContextMenuStripEventHandler {
        public static void CancelOpeningForMainContract(object sender, CancelEventArgs e)
        {
            System.Windows.Forms.ContextMenuStrip contextMenu = sender as System.Windows.Forms.ContextMenuStrip;
            if(contextMenu == null)
            {
                return;
            }

            GridControl gridControl = contextMenu.SourceControl as GridControl;
            // The focused view is used rather than the main view, so a focused MainContract row in
            // a nested detail level also suppresses the menu; a source control that is not a
            // GridControl lets the menu open.
            if(gridControl != null && ((ColumnView)gridControl.FocusedView).GetFocusedRow() is MainContract)
            {
                // Setting Cancel in this CancelEventArgs handler stops the menu from showing.
                e.Cancel = true;
            }
        }
    }
}
