/*
 * Opens a modal memo editor showing a cell's text when the mouse event lands on a data cell in the
 * old-value or new-value column of a detail grid's main view; any exception is shown to the user
 * as a message instead of being thrown.
 */
#region Import directives
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Layout;
using DevExpress.XtraGrid.Views.Card;
using DevExpress.XtraGrid.Views.Card.ViewInfo;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using DevExpress.XtraVerticalGrid;
using FDVUserMessage;
using SeldaNex;
#endregion

namespace QuadaNix.Common
{
    public class AuditLog
    {
        /// <summary>
        /// Expects a cJTDetailGridControl as sender; for any other sender, or a grid without a main
        /// view, it does nothing.
        /// </summary>
        public static void DisplayColumnValue(object sender, EventArgs e)
        {
            try
            {
                cJTDetailGridControl jt = sender as cJTDetailGridControl;
                if (jt?.MainView != null)
                {
                    DevExpress.Utils.DXMouseEventArgs ee = e as DevExpress.Utils.DXMouseEventArgs;
                    // Hit-tests the mouse coordinates against the main view to learn which cell,
                    // if any, lies under the pointer.
                    var info = jt.MainView.CalcHitInfo(new System.Drawing.Point(ee.X, ee.Y)) as DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo;
                    if (info.InRowCell)
                    {

                        // Only these two audit columns open the editor; clicks on every other cell
                        // are ignored.
                        if ((info.Column.FieldName == "COLUMN_OLD_VALUE" || info.Column.FieldName == "COLUMN_NEW_VALUE"))
                        {
                            // The text comes from the view's focused value, and the column caption
                            // is passed along with it.
                            cJTMemoEditEditor RowValue = new cJTMemoEditEditor(info.Column.View.FocusedValue, info.Column.Caption, true, 4000);
                            RowValue.ShowDialog();
                            // ShowDialog blocks until the dialog closes, so the editor is disposed
                            // only after the user dismisses it.
                            RowValue.Dispose();
                        }
                    }
                }
            }
            catch (Exception x)
            {
                // Errors from hit-testing or from showing the dialog are reported here and not
                // passed back to the caller.
                cUserMessage.ShowMessage(x.Message);
            }
        }
    }
}
