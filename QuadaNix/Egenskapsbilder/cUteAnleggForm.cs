/*
 * Object form for a record in the uteanl table that gives four named detail grids their own
 * handlers. TRE rows are deleted in place or added through the AddNewTree dialog. LEALEASEPRO
 * opens lease forms and reloads the lealease table. LAND_PROPERTY_GROUND_PROPERTY and REMARK get
 * rows added to or removed from the form's data directly, and a ground property row opens on
 * double-click. Save refuses to store a record whose status is marked for export until required
 * fields and at least one ground property row are present; a static helper deletes a land property
 * after privilege, confirmation and lease checks.
 */
using System.Data;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using FDVLib;
using FDVSQL;
using FDVSQL.Objektklasser;
using FDVUserMessage;
using QuadaNix.Dialogbilder;
using System;
using SeldaNex;

namespace QuadaNix.Egenskapsbilder
{
    public class cUteAnleggForm : cObjectForm
    {
        private cJTDetailGridControl gridtre;
        private cJTDetailGridControl gridLeasePro;
        private cJTDetailGridControl gridProground;
        private cJTDetailGridControl gridRemark;

        public cUteAnleggForm(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent) : base(conn, jtnode, s_category, s_objevent) 
        {
            // For TRE, LEALEASEPRO and REMARK the default det_jttoolbarclicked handler is detached
            // and replaced. LAND_PROPERTY_GROUND_PROPERTY gets its handler added without detaching
            // anything.
            for (var i = 0; i < pan_detpanel.ListGrids.Count; i++)
            {
                string gridName = ((Control)pan_detpanel.ListGrids[i]).Name.ToUpper();

                if (gridName == "TRE")
                {
                    gridtre = (cJTDetailGridControl)pan_detpanel.ListGrids[i];

                    gridtre.jttoolbarclicked -= (det_jttoolbarclicked);
                    gridtre.jttoolbarclicked += (gridtre_jttoolbarclicked);
                }
                else if (gridName == "LEALEASEPRO")
                {
                    gridLeasePro = (cJTDetailGridControl)pan_detpanel.ListGrids[i];

                    gridLeasePro.HandleToolbarEvent = false;
                    gridLeasePro.jttoolbarclicked -= (det_jttoolbarclicked);
                    gridLeasePro.jttoolbarclicked += (gridLeasePro_jttoolbarclicked);
                }
                else if (gridName == "LAND_PROPERTY_GROUND_PROPERTY")
                {
                    gridProground = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                    gridProground.Name = "gridProground";
                    gridProground.ShowGridGroupPanel = false;
                    // The cell handler is attached only if the grid already has a main view at
                    // this point.
                    if (gridProground.MainView != null)
                    {
                        ((ColumnView)gridProground.MainView).CellValueChanged += Proground_CellValueChanged;
                    }
                    gridProground.jttoolbarclicked += Proground_jttoolbarclicked;
                    gridProground.DoubleClick += Proground_DoubleClick;
                }
                else if (gridName == "REMARK")
                {
                    gridRemark = (cJTDetailGridControl)pan_detpanel.ListGrids[i];
                    gridRemark.Name = "gridRemark";
                    gridRemark.MultiSelect = true;
                    gridRemark.ShowGridGroupPanel = false;
                    gridRemark.HandleToolbarEvent = false;
                    gridRemark.jttoolbarclicked -= (det_jttoolbarclicked);
                    gridRemark.jttoolbarclicked += (gridremark_jttoolbarclicked);
                    gridRemark.RemoveDoubleClickEvent();
                }
            }
        }

        /// <summary>
        /// The EventType prefix decides what happens. "New..." opens the lease form for a node
        /// built from the first uteanl row, then reloads lealease. "Get..." opens the first
        /// selected lease and does nothing when no row is selected. Other events are ignored.
        /// </summary>
        private void gridLeasePro_jttoolbarclicked(object sender, EventArgs e)
        {
            var realArgs = (cJTEventArgs)e;

            if (realArgs.EventType.StartsWith("New"))
            {
                cForm.ShowLeaseForm(new cNodeType(ActiveDatabase.DatabaseHandler, dbval_object.DSObject.Tables["uteanl"].Rows[0], "uteanl"), realArgs);
                GetLeaseData();
            }
            else if (realArgs.EventType.StartsWith("Get"))
            {
                if (gridLeasePro.FirstSelectedRowNode != null)
                {
                    cForm.ShowLeaseForm(gridLeasePro.FirstSelectedRowNode, realArgs);
                }
            }
        }

        /// <summary>
        /// Event names are matched exactly here, unlike the prefix matches in the other handlers.
        /// "Delete" removes the selected rows from the view, and "Get" does nothing. "CreateNewTre"
        /// opens AddNewTree for this record's objectid and refreshes the tree list only when the
        /// dialog returns OK.
        /// </summary>
        private void gridtre_jttoolbarclicked(object sender, EventArgs e)
        {
            var realArgs = (cJTEventArgs)e;
            cJTEvent jTEvent = new cJTEvent();

            if (realArgs.EventType == "Delete")
            {
                ((ColumnView)gridtre.MainView).DeleteSelectedRows();
            }
            else if (realArgs.EventType == "Get")
            {
            }
            else if (realArgs.EventType == "CreateNewTre")
            {
                AddNewTree AddNewTree_diag = new AddNewTree(dbval_object.DSObject.Tables["uteanl"].Rows[0]["objectid"].ToString());
                if (AddNewTree_diag.ShowDialog() == DialogResult.OK)
                {
                    ((UteAnlegg)dbval_object).UpdateTreeList();
                }
                // Disposed whether or not the dialog was confirmed.
                AddNewTree_diag.Dispose();
            }
        }

        /// <summary>
        /// Clears lealease and refills it with leases linked through leasepro to this record's
        /// proland_code. Single quotes in the code are doubled, so A'1 becomes A''1 inside the
        /// literal. The 'validlease' = 'validlease' condition is always true and filters nothing.
        /// </summary>
        private void GetLeaseData()
        {
            DataTable lealease = dbval_object.DSObject.Tables["lealease"];
            lealease.Clear();
            string sql = dbval_object.DSObject.Tables["uteanl"].Rows[0]["proland_code"].ToString().Replace("'", "''");
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref lealease, $"select lealease.* from lealease where ('validlease' = 'validlease') and lealease_id in (select lealease_id from leasepro where proland_code = '{sql}')");
        }

        /// <summary>
        /// Reacts only to changes of ground_property_code (compared case-insensitively) with a
        /// non-null value. It passes the grid, the new code and the record's land property code to
        /// ProGroundGrid.CellValueChangedLandProperty.
        /// </summary>
        private void Proground_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            var fieldname = e.Column.FieldName.ToLower();

            if (fieldname != "ground_property_code")
            {
                return;
            }

            if (e.Value != null)
            {
                ProGroundGrid.CellValueChangedLandProperty(gridProground, e.Value.ToString(), ((UteAnlegg)dbval_object).LandPropertyCode);
            }
        }

        private void Proground_jttoolbarclicked(object sender, EventArgs e)
        {
            var jtEventArgs = (cJTEventArgs)e;
            // Both branches match by prefix: "NewRel" appends an empty row to
            // land_property_ground_property in the object's DataSet, and "Delete" removes the
            // selected rows from the view.
            if (jtEventArgs.EventType.StartsWith("NewRel"))
            {
                DataRow r = dbval_object.DSObject.Tables["land_property_ground_property"].NewRow();
                dbval_object.DSObject.Tables["land_property_ground_property"].Rows.Add(r);
            }
            else if (jtEventArgs.EventType.StartsWith("Delete"))
            {
                ((ColumnView)gridProground.MainView).DeleteSelectedRows();
            }
        }

        /// <summary>
        /// Same add and delete pattern as the ground property grid, except that new rows go into
        /// the remark table of FormDataSet. MultiSelect, set in the constructor, lets one Delete
        /// remove several rows.
        /// </summary>
        private void gridremark_jttoolbarclicked(object sender, EventArgs e)
        {
            var jtEventArgs = (cJTEventArgs)e;

            if (jtEventArgs.EventType.StartsWith("NewRel"))
            {
                DataRow r = FormDataSet.Tables["remark"].NewRow();
                FormDataSet.Tables["remark"].Rows.Add(r);
            }
            else if (jtEventArgs.EventType.StartsWith("Delete"))
            {
                ((ColumnView)gridRemark.MainView).DeleteSelectedRows();
            }
        }

        private void Proground_DoubleClick(object sender, EventArgs e)
        {
            GetProground();
        }

        /// <summary>
        /// Opens the focused row's ground property as a PROGROUND node keyed by its
        /// ground_property_code through a "Get" event; nothing happens when no data row is focused.
        /// </summary>
        private void GetProground()
        {
            var datarow = ((ColumnView)gridProground.MainView).GetDataRow(((ColumnView)gridProground.MainView).FocusedRowHandle);
            if (datarow != null)
            {
                var jtEvent = new cJTEvent();
                var node = new cNodeType
                {
                    ObjectCategory = "PROGROUND",
                    NodeCode = datarow["ground_property_code"].ToString(),
                };
                jtEvent.PerformEvent("Get", node);
            }
        }

        /// <summary>
        /// Validation runs after PostFormDataSet and before base.Save; a failed check returns false
        /// without calling base.Save. A DatabaseException shows a formatted message and any other
        /// exception its raw message; both return false instead of rethrowing.
        /// </summary>
        public override bool Save()
        {
            bool success = false;

            try
            {
                PostFormDataSet();

                if(!ValidateForExport())
                {
                    return false;
                }

                success = base.Save();
            }
            catch (DatabaseException dbException)
            {
                cUserMessage.ShowMessage(ExceptionHandler.GetNiceMessageFromException(dbException), cStartData.JTAppMainName);
                success = false;
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Returns true without checks when the parameter is off or the status is not marked for
        /// export. Otherwise it checks pro_code, description, proland_type,
        /// land_property_status_code and address_1 in that order, reports only the first missing
        /// one, and returns false. Whitespace-only counts as missing.
        /// </summary>
        private bool ValidateForExport()
        {
            if (!cStartData.GetJTParameterBool("CheckPropertyStatusForExportFields"))
            {
                return true;
            }

            var landPropertyStatusCode = dbval_object.DSObject.Tables["uteanl"].Rows[0]["land_property_status_code"].ToString();

            if (!LandPropertyStatusCodeIsMarkedForExport(landPropertyStatusCode))
            {
                return true;
            }

            DataRow landPropertyRow = dbval_object.DSObject.Tables["uteanl"].Rows[0];

            if (string.IsNullOrWhiteSpace(landPropertyRow["pro_code"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableLandProCode"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(landPropertyRow["description"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableLandDesc"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(landPropertyRow["proland_type"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableLandProlandType"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(landPropertyRow["land_property_status_code"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableLandStatus"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(landPropertyRow["address_1"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableLandAdress"), cStartData.JTAppMainName);
                return false;
            }

            // A new DataView uses the default CurrentRows state filter, so rows deleted in the
            // grid are not counted and deleting every ground property row fails the check.
            DataView dvPropGround = new DataView(dbval_object.DSObject.Tables["land_property_ground_property"]);
            if (dvPropGround.Count == 0)
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableLandProGround"), cStartData.JTAppMainName);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Quotes in the code are doubled before it goes into the query, and a null code yields an
        /// empty literal. Any nonzero include_in_export counts as marked: 1 marks it, 0 does not.
        /// </summary>
        private bool LandPropertyStatusCodeIsMarkedForExport(string landPropertyStatusCode)
        {
            var query = $"select include_in_export from land_property_status where land_property_status_code = '{landPropertyStatusCode?.Replace("'", "''")}'";
            var includeInExport = HelpClasses.GetDBInt(query);
            return includeInExport != 0;
        }

        /// <summary>
        /// Works only from the node passed in and stops at the first failed step: a missing EBA
        /// delete privilege, a No answer to a confirmation naming the property, or any leasepro row
        /// using the code. Only after all three checks pass is UteAnlegg.DeleteLandProperty called;
        /// errors are shown to the user, not rethrown.
        /// </summary>
        public static void DeleteLandProperty(cNodeType selectedNode)
        {
            try
            {
                string landPropertyCode = selectedNode.NodeCode;
                string landPropertyName = selectedNode.NodeName;

                if (!cStartData.CheckDeletePriv("EBA"))
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NoDeletePrivilegeForLandProperty"), cStartData.JTAppMainName);
                    return;
                }

                const string messageTextKey = "AskDeleteLandProperty";
                var baseMessageText = cJTApplicationText.GetUserMessage(messageTextKey);
                var specificMessageText = $"{baseMessageText} ({landPropertyName})";
                var dialogResult = cUserMessage.AskYesNoWithMessage(specificMessageText, cStartData.JTAppMainName);
                // Only an explicit No cancels; any other dialog result continues to the lease
                // check.
                if (dialogResult == DialogResult.No)
                {
                    return;
                }

                var numberOfLeases = HelpClasses.GetDBInt($"select count(*) from leasepro where proland_code = '{landPropertyCode?.Replace("'", "''")}'");
                if (numberOfLeases > 0)
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CannotDeleteLandPropertyHavingLeases"), cStartData.JTAppMainName);
                    return;
                }

                UteAnlegg.DeleteLandProperty(landPropertyCode);
            }
            catch (DatabaseException dbException)
            {
                cUserMessage.ShowMessage(dbException.DatabaseMessage, cStartData.JTAppMainName);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message, cStartData.JTAppMainName);
            }
        }
    }
}
