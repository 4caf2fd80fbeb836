/*
 * Prepares each grid view as it is registered: it configures the view's columns from field info
 * for its level, and on grid views it attaches the handler that supplies captions for
 * master-detail relations.
 */
using InitiativeModule.Localization;
using InitiativeModule.Models;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Base.Drawing;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using InitiativeModule.Interface;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Menu;
using InitiativeModule.Common;

namespace InitiativeModule.Common {
    public class GridControlEventHandler {
        public static void ViewRegistered_EventHandler(object sender, ViewOperationEventArgs e)
        {
            // The view's LevelName picks the column set, so each detail level gets the columns
            // defined for its own level rather than those of the main view.
            FieldInfo.SetGridColumnsForLevelName((ColumnView)e.View, e.View.LevelName);           
            GridView gridView = e.View as GridView;
            if(gridView != null)
            {
                // The caption handler is attached to every registered GridView, so detail views
                // created at run time get captions for their own relation tabs as well.
                gridView.MasterRowGetRelationDisplayCaption += new MasterRowGetRelationNameEventHandler(GridViewEventHandler.MasterRowGetRelationDisplayCaption_EventHandler);
            }
        }
    }
}
