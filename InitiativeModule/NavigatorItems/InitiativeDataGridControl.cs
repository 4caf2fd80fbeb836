using System;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Base;
using InitiativeModule.Common;
using InitiativeModule.Models;
using InitiativeModule.Controllers;
using InitiativeModule.Views;
using InitiativeModule.Localization;
using System.Collections.Generic;
using System.Diagnostics;
using InitiativeModule.Models.NavigatorModels;
using InitiativeModule.Models.Interfaces;
using InitiativeModule.Database;

namespace InitiativeModule.NavigatorItems
{
    /// <summary>
    /// Holds a grid control for a list of initiatives
    /// </summary>
    public partial class InitiativeDataGridControl : DevExpress.XtraEditors.XtraUserControl, IGridColumnCustomizable
    {
        #region FIELDS

        #endregion
        #region PROPERTIES
        /// <summary>
        /// gets the field definitions
        /// </summary>
        static List<FieldInfo> InitiativeFieldInfos
        {
            // Each read fetches the definitions again; nothing is kept between calls.
            get { return FieldInfo.GetFieldInfosForCategory("INITIATIVE"); }
        }

        /// <summary>
        /// gets the field definitions
        /// </summary>
        static List<FieldInfo> ProcurementFieldInfos
        {
            get { return FieldInfo.GetFieldInfosForCategory("PROCUREMENT"); }
        }

        #endregion

        #region DELEGATES & EVENTS
        /// <summary>
        /// makes itself known to the outside world
        /// </summary>
        public event EventHandler TriggerEventInSeldaNexs;
        #endregion
        #region CONSTRUCTORS
        /// <summary>
        /// Constructor
        /// </summary>
        public InitiativeDataGridControl()
        {
            InitializeComponent();
            // Detail views are created when a master row first expands, so they are set up through
            // this event rather than here.
            this.initiativegridControl.ViewRegistered += new DevExpress.XtraGrid.ViewOperationEventHandler(GridControlEventHandler.ViewRegistered_EventHandler);
            this.initiativegridControl.ContextMenuStrip = initiativeMenu;
            this.initiativeMenu.Opening += new System.ComponentModel.CancelEventHandler(ContextMenuStripEventHandler.CancelOpeningForMainContract);

            this.gridView1.OptionsDetail.ShowDetailTabs = true;
            this.gridView1.PopupMenuShowing += new PopupMenuShowingEventHandler(GridViewEventHandler.PopupMenuShowing_EventHandler);
            this.gridView1.MasterRowGetRelationDisplayCaption += new MasterRowGetRelationNameEventHandler(GridViewEventHandler.MasterRowGetRelationDisplayCaption_EventHandler);

            // Replaces the designer name "gridView1" with the same text as the INITIATIVE field
            // category.
            this.gridView1.Name = "INITIATIVE";
        }
        #endregion

        #region METHODS
        /// <summary>
        /// updates the grid
        /// </summary>
        /// <param name="listOfInitiatives">the new initiatives</param>
        public void UpdateGridData(List<Initiative> listOfInitiatives)
        {
            this.initiativegridControl.DataSource = listOfInitiatives;
        }
        /// <summary>
        /// updates the grid
        /// </summary>
        /// <param name="navigatoritem">the new navigator item</param>
        public void UpdateGridData(InitiativeNavigator navigatoritem)
        {
            string workOrderQuery = "";
            string whereClause = "";
            string maintObjCacheQuery = "";
            string procurementCacheQuery = "";

            if (navigatoritem.NodeType == "Status")
            {
                // The status branch puts " where" into the clause itself. The same clause filters
                // the object cache and the procurement cache, so they cover exactly the
                // initiatives the grid loads.
                whereClause = " where initiative.status_code = '" + EscapeSqlValue(navigatoritem.NodeCode) + "'";
                workOrderQuery = string.Format("select * from {0} {1}", "initiative", whereClause);
                maintObjCacheQuery = "select utstyr.objid, utstyr.parent_objid, utstyr.nivaa, utstyr.k1, utstyr.k2, utstyr.k3, utstyr.k4, utstyr.k5, utstyr.k6, utstyr.k7, utstyr.k8, utstyr.k9, utstyr.k10, utstyr.navn, utstyr.utstyr_k from utstyr inner join initiative on utstyr.objid = initiative.objid " + whereClause;
                procurementCacheQuery = "select * from procurement where exists (select 1 from initiative where initiative.initiative_id = procurement.initiative_id and initiative.status_code = '" + EscapeSqlValue(navigatoritem.NodeCode) + "')";

            }
            else if (navigatoritem.NavigatorLevel > 0 && navigatoritem.MaintenanceObject != null)
            {
                // A hierarchy node below a status root also keeps that root's status filter.
                InitiativeNavigator root = navigatoritem.RootNode;
                if (root != null && root.NodeType == "Status")
                {
                    whereClause = "initiative.status_code = '" + EscapeSqlValue(root.NodeCode) + "'";
                }
                // One condition per level, joined with "and". For example, NavigatorLevel 2 with
                // LevelCodes ["A","B"] under status "X" gives: initiative.status_code = 'X' and
                // utstyr.k1 = 'A' and utstyr.k2 = 'B'. LevelCodes must hold at least
                // NavigatorLevel entries.
                for (int i = 1; i <= navigatoritem.NavigatorLevel; i++)
                {
                    whereClause = (whereClause.Length > 0 ? whereClause + " and " : "") + "utstyr.k" + i.ToString() + " = '" + EscapeSqlValue(navigatoritem.MaintenanceObject.LevelCodes[i - 1]) + "'";
                }
                // Here the clause has no leading "where", so it is added in each query below. This
                // differs from the status branch.
                workOrderQuery = "select initiative.* from initiative inner join utstyr on initiative.objid = utstyr.objid where " + whereClause;
                maintObjCacheQuery = "select utstyr.objid, utstyr.parent_objid, utstyr.nivaa, utstyr.k1, utstyr.k2, utstyr.k3, utstyr.k4, utstyr.k5, utstyr.k6, utstyr.k7, utstyr.k8, utstyr.k9, utstyr.k10, utstyr.navn, utstyr.utstyr_k from utstyr inner join initiative on utstyr.objid = initiative.objid where " + whereClause;
                procurementCacheQuery = "select * from procurement where exists (select 1 from initiative inner join utstyr on initiative.objid = utstyr.objid where initiative.initiative_id = procurement.initiative_id and " + whereClause + ")";

            }

            // The query is empty when the node is neither a status node nor a level above 0 with a
            // maintenance object. The grid is then cleared.
            if (workOrderQuery.Length > 0)
            {
                DateTime starts = DateTime.Now;

                // The caches are filled before the initiatives are read and emptied only after the
                // grid is bound. Keep the read and the binding between the two steps.
                MaintenanceObjectDatabaseHandler.Instance.GetCachedData(maintObjCacheQuery);
                ProcurementDatabaseHandler.Instance.GetCachedData(procurementCacheQuery);

                List<Initiative> initiatives = InitiativeDatabaseHandler.Instance.GetInitiativeForSearch(workOrderQuery);
                this.initiativegridControl.DataSource = initiatives;

                MaintenanceObjectDatabaseHandler.Instance.EmptyCache();
                ProcurementDatabaseHandler.Instance.EmptyCache();

                DateTime ends = DateTime.Now;
                // The elapsed time goes only to debug output.
                Debug.WriteLine("Initiatives UpdateData: {0}", ends - starts);
            }
            else
            {
                this.initiativegridControl.DataSource = new List<Initiative>();
            }


        }

        /// <summary>
        /// doubles single quotes so the value can be placed inside a quoted sql literal
        /// </summary>
        /// <param name="value">the value to escape</param>
        /// <returns>the escaped value</returns>
        private static string EscapeSqlValue(object value)
        {
            // Null becomes an empty string, so the condition compares against ''. Doubling each
            // quote keeps the value inside its literal, e.g. O'Neil becomes O''Neil.
            return value == null ? "" : value.ToString().Replace("'", "''");
        }
        #endregion

        #region EVENT HANDLERS
        /// <summary>
        /// initializes the form
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">the event arguments</param>
        private void initiativegridControl_Load(object sender, EventArgs e)
        {
            // The grid starts bound to an empty list rather than null.
            this.initiativegridControl.DataSource = new List<Initiative>();
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            SetCustomGridColumns();
            GridViewEventHandler.SetStandardForGridView(gridView1);
            this.egenskaperToolStripMenuItem.Image = WelriLix.cFDVImageRes.GetJTImage("PropSmall");
            this.deleteToolStripMenuItem.Image = WelriLix.cFDVImageRes.GetJTImage("DeleteSmall");
        }

        /// <summary>
        /// performs delayed initialization of a 2nd level grid view, applying field definitions to the columns
        /// </summary>
        /// <param name="sender">the grid control</param>
        /// <param name="e">the event arguments</param>
        private void initiativegridControl_ViewRegistered(object sender, ViewOperationEventArgs e)
        {
            if (e.View.LevelName == "Procurements")
            {
                FieldInfo.SetGridColumnsForFieldInfoList((ColumnView)e.View, ProcurementFieldInfos);
            }
        }

        /// <summary>
        /// Shows the properties form for the selected initiative
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">the event arguments</param>
        private void egenskaperToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowPropertyForm();
        }

        /// <summary>
        /// deletes the selected item from the system
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">the event arguments</param>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // FocusedView may be a detail view, so the delete acts on the row focused at whichever
            // level has focus.
            ColumnView cv = initiativegridControl.FocusedView as ColumnView;
            if (cv != null)
            {

                IEntityObject entityObject = cv.GetFocusedRow() as IEntityObject;
                if (entityObject != null)
                {
                    // The row leaves the view only when UserControlHelper.Delete reports success.
                    if (UserControlHelper.Delete(entityObject))
                        cv.DeleteRow(cv.FocusedRowHandle);
                }
            }
        }


        /// <summary>
        /// showspropertyform for selected initiatve
        /// </summary>
        private void ShowPropertyForm()
        {

            if (this.initiativegridControl.FocusedView != null)
            {
                // Only the first selected row is opened, even when several are selected.
                int[] selectedRowHandles = (initiativegridControl.FocusedView as ColumnView).GetSelectedRows();

                if (selectedRowHandles.Length != 0)
                {
                    object selectedRow = (initiativegridControl.FocusedView as ColumnView).GetRow(selectedRowHandles[0]);
                    if (selectedRow == null)
                        return;
                    // The types are compared exactly, so a derived type matches no branch and no
                    // form opens.
                    if (selectedRow.GetType() == typeof(Initiative))
                    {
                        Initiative initiative = (Initiative)selectedRow;
                        // The row is reloaded from the database before its dialog opens, so the
                        // dialog does not show grid values that are out of date.
                        initiative.RefreshObjectFromDatabase();
                        InitiativeForm initiativeform = new InitiativeForm();
                        InitiativeController initiativeController = new InitiativeController(initiativeform, initiative);
                        // Only the initiative form's event is passed on, through this control's
                        // TriggerEventInSeldaNexs.
                        initiativeform.TriggerEventInSeldaNexs += new System.EventHandler(ButtonInDocumentsAndImagesIsClicked);
                        initiativeform.ShowDialog();
                    }
                    else if (selectedRow.GetType() == typeof(Procurement))
                    {
                        Procurement procurement = (Procurement)selectedRow;
                        procurement.RefreshObjectFromDatabase();

                        ProcurementForm procurementForm = new ProcurementForm();
                        ProcurementController procurementController = new ProcurementController(procurementForm, procurement);
                        procurementForm.ShowDialog();
                    }
                    else if (selectedRow.GetType() == typeof(SubContract))
                    {
                        SubContract subContract = (SubContract)selectedRow;
                        subContract.RefreshObjectFromDatabase();
                        SubContractForm subContractForm = new SubContractForm();
                        SubContractController subContractController = new SubContractController(subContractForm, subContract);
                        subContractForm.ShowDialog();
                    }
                    else if (selectedRow.GetType() == typeof(Invoice))
                    {
                        Invoice invoice = selectedRow as Invoice;
                        invoice.RefreshObjectFromDatabase();
                        InvoiceForm invoiceForm = new InvoiceForm();
                        // The invoice's MainContract is passed to the controller as well.
                        InvoiceController invoiceController = new InvoiceController(invoiceForm, invoice, invoice.MainContract);
                        invoiceForm.ShowDialog();
                    }
                }

            } 

        }
        /// <summary>
        /// Handels the triggerregisteredevent here
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">the event arguments</param>
        private void ButtonInDocumentsAndImagesIsClicked(object sender, EventArgs e)
        {
            OnAddDocuments(e);
        }

        /// <summary>
        /// Handels the triggerregisteredevent here
        /// </summary>
        /// <param name="e">the event args</param>
        protected virtual void OnAddDocuments(EventArgs e)
        {
            // The check is needed because the event is null when nothing has subscribed.
            if (TriggerEventInSeldaNexs != null)
                TriggerEventInSeldaNexs(this, e);
        }
       /// <summary>
        /// Shows the properties form for the selected item
        /// </summary>
        /// <param name="sender">sending object</param>
        /// <param name="e">the event arguments</param>
        private void initiativegridControl_DoubleClick(object sender, EventArgs e)
        {
            ShowPropertyForm();
        }



 
        /// <summary>
        /// handles the even of expanding a master row on children
        /// </summary>
        /// <param name="sender">the grid view</param>
        /// <param name="e">the event args</param>
        private void gridView1_MasterRowExpanding(object sender, MasterRowCanExpandEventArgs e)
        {
            // The row comes from the sending view at e's row handle. Each procurement's main contract is
            // loaded before the detail rows show.
            object selectedItem = (sender as ColumnView).GetRow(e.RowHandle);
            if (selectedItem != null && selectedItem.GetType() == typeof(Initiative))
            {
                foreach(Procurement procurement in (selectedItem as Initiative).Procurements)
                {
                    procurement.LoadMainContract();
                }
            }
        }

        #endregion

        #region OTHER STUFF

        /// <summary>
        /// sets the custom grid columns according to localization configuration
        /// </summary>
        public void SetCustomGridColumns()
        {
            // MainView is cast to ColumnView; INITIATIVE definitions apply to the master level
            // only.
            FieldInfo.SetGridColumnsForFieldInfoList((ColumnView)initiativegridControl.MainView, InitiativeFieldInfos);
        }

  
 
        #endregion



    }
}
