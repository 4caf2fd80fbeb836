/*
 * Builds the detail form for one building record and wires its panel controls to custom behaviour.
 * The constructor finds grids, groups, lookups, check edits, a button and the tab control in
 * pan_detpanel by name, stores them in fields and attaches handlers. Any field stays null when the
 * panel has no control of that name. Save checks that the property has only one main building,
 * writes the ground relation fields, posts the form, checks export fields, then calls the base
 * save. After a successful save it stores the update option in ccprobldpar, refreshes the
 * cost-code list and locks the code field. Two lookups cascade from function to group to group
 * type, and the audit log grid loads only when its toolbar button is clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraBars;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using FDVLib;
using FDVSQL;
using FDVSQL.Objektklasser;
using FDVSQL.Renhold;
using FDVUserMessage;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using System.Windows.Forms.Integration;
using System.Linq;
using FDVLib.DetailWindow;
using System.Data;
using CommonUserControls.UserMessages;
using SeldaNex;

namespace QuadaNix.Egenskapsbilder
{   
	/// <summary>
	/// Detail form used for creating and updating building data.
	/// </summary>
    public class BygningUI : cObjectForm
    {
        /// <summary>
        /// Grid named PROBLDPROGROUND, set in the constructor; its focus, cell and row-change
        /// events are all passed to ProGroundGrid.
        /// </summary>
        cJTDetailGridControl gridproground;
        /// <summary>
        /// Grid found under the panel name PROBLDREP; the constructor renames it, so later lookups
        /// by the old name will not find it.
        /// </summary>
        cJTDetailGridControl gridprotransrep;
        cJTDetailGridControl gridLealeasePro;
        cJTDetailGridControl gridrenhold;
        cJTDetailGridControl gridrom;
        cJTDetailGridControl gridAuditLog;
        cJTDetailGridControl gridremark;
        cJTDetailGridControl griddrawing;
        /// <summary>
        /// Group named MATRIKKEL; ProGroundGrid.GridRowChanged receives it with the ground grid and
        /// it is null when the panel has no such group.
        /// </summary>
        cJTGroupControl matrgroup;
        /// <summary>
        /// Found the first time UpdateCleaningStatus runs and cached after that, rather than in the
        /// constructor.
        /// </summary>
        cJTGroupControl cleaningStatusGroup;
        /// <summary>
        /// Lookup named CCUPDATEOPTION_ID; its value is kept in table ccprobldpar rather than in
        /// the probld row, so Save and GetData read and write it separately.
        /// </summary>
        cJTLookUpEdit ccoption; 
        cJTLookUpEdit probldFunction; 
        cJTLookUpEdit probldGrp; 
        cJTLookUpEdit probldGrpType;
        cJTLookUpEdit buildingCostCodeEditor; 
        /// <summary>
        /// Check edit named MAINBUILDING; MainBuilding_EditValueChanging is attached to it only
        /// when the constructor finds that another building on the property already holds the flag.
        /// </summary>
        cJTCheckEdit mainBuilding;

        /// <summary>
        /// Becomes true once the TAB_UTS toolbar has been added, so that later visits to the tab do
        /// not add a second toolstrip.
        /// </summary>
        bool anleggpainted = false;

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, for example
        /// O'Brien becomes O''Brien; null is returned unchanged. Every string literal built in this
        /// class goes through here, but values placed unquoted in SQL do not.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
        
        #region ProGround Events

        /// <summary>
        /// Runs when the ground grid reports a row change; ProGroundGrid gets the MATRIKKEL group
        /// as well, so both must be set up before this fires.
        /// </summary>
        private void gridproground_jtgridrowchanged(object sender, EventArgs e)
        {
            ProGroundGrid.GridRowChanged(gridproground, matrgroup);           
        }

        private void gridproground_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            ProGroundGrid.CellValueChanged(gridproground);
        }
        
        #endregion ProGround Events

        #region Lease Events

        /// <summary>
        /// New* events open the lease form for this building and then reload its lease data; Get*
        /// events open the lease form for the selected lease row. HandleToolbarEvent is off for
        /// this grid, so no other handling runs.
        /// </summary>
        private void gridLealeasePro_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs args = (cJTEventArgs)e;

            if (args.EventType.StartsWith("New"))
            {
                // The node is built from the first probld row, which is the building shown on this
                // form.
                cNodeType node = new cNodeType(ActiveDatabase.DatabaseHandler, dbval_object.DSObject.Tables["probld"].Rows[0], "probld");
                cForm.ShowLeaseForm(node, args);

                // It is possible that the user has changed the owner code - in that case, reload the lease data                
                ((Bygning)dbval_object).GetLeaseData(node.NodeCode);                
            }
            else
                if (args.EventType.StartsWith("Get"))
                {
                    // Nothing happens when no lease row is selected.
                    if (gridLealeasePro.FirstSelectedRowNode != null)
                        cForm.ShowLeaseForm(gridLealeasePro.FirstSelectedRowNode, args);
                }
        }
        #endregion

        #region ProBld Events

        /// <summary>
        /// Row focus changes pass true to ProGroundGrid.FocusedCellChanged; column focus changes
        /// below pass false.
        /// </summary>
        void BygningUI_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            ProGroundGrid.FocusedCellChanged(gridproground, true);
        }

        void BygningUI_FocusedColumnChanged(object sender, FocusedColumnChangedEventArgs e)
        {
            ProGroundGrid.FocusedCellChanged(gridproground, false);
        }

        #endregion
        
        #region AuditLog Events

        private void GridAuditLog_jttoolbarclicked(object sender, EventArgs e)
        {
            // The as-cast followed by member access needs e to be a cJTEventArgs; other event
            // types raise a NullReferenceException. Only GetAuditLog loads data, so the grid stays
            // empty until the user asks for it.
            if ((e as FDVSQL.cJTEventArgs).EventType == "GetAuditLog")
            {
                GetAuditLog();
            }
        }
        #endregion

        /// <summary>
        /// Steps run in a fixed order: main-building check, ground relation fields,
        /// PostFormDataSet, export validation, base.Save, then the extra writes. A
        /// DatabaseException anywhere is shown with a friendly message and any other exception with
        /// its raw text. Both make Save return false, even when base.Save has already written the
        /// record.
        /// </summary>
        public override bool Save()
        {
            // Helper calls here return the text "OK" on success and an error text otherwise; the
            // same convention is checked after every call below.
            string s_ret = "OK";
            bool b_bok = false;

            try
            {
                // The database query runs only when the MAINBUILDING box is checked, because &&
                // stops early. A clash is thrown as a DatabaseException so it reaches the first
                // catch and its message.
                if (MainbuildingIsChecked() && PropertyHasAnotherMainbuilding())
                {
                    DatabaseException dbe = new DatabaseException(cJTApplicationText.GetUserMessage("MAINBUILDINGALREADYSET"));
                    throw (dbe);
                }

                //Oppdater beligenhetskoblingen først, uansett om det blir feil i SetFormDataSet
                s_ret = ProGroundGrid.SetProGroundRelFields(FormDataSet, "probldproground");
                // A non-OK result is the message to show; throwing it ends Save before
                // PostFormDataSet and base.Save.
                if (s_ret != "OK")
                {
                    DatabaseException dbe = new DatabaseException(s_ret);
                    throw(dbe);
                }

                // Runs before ValidateForExport, which reads its values from the probld row.
                PostFormDataSet();

                // ValidateForExport shows its own message, so this returns without a second one
                // and without calling base.Save. The relation fields set above stay in the data
                // set.
                if (!ValidateForExport())
                    return false;

                b_bok = base.Save();

                // The option is written only after the base save succeeds, so the building code
                // used as key is already stored.
                if (b_bok && ccoption != null && ccoption.EditValue != null)
                {
                    String s_objid = DataValObject.DSObject.Tables["probld"].Rows[0]["probld_code"].ToString();
                    string s_cmdret = string.Empty;
                    // Insert-if-missing then update: for a building saved with an option for the
                    // first time the count is 0, so an empty row is inserted and the update fills
                    // it in. Later saves find one row and only update it.
                    int existingCount = HelpClasses.GetDBInt(string.Format("select count(*) from ccprobldpar where probld_code = '{0}'", EscapeSql(s_objid)));
                    if (existingCount == 0) {
                        string insertOption = string.Format("insert into ccprobldpar (probld_code) values ('{0}')", EscapeSql(s_objid));
                        s_cmdret = HelpClasses.RunInsertCommand(insertOption);
                    }
                    // The selected id is put into the SQL unquoted, as a number.
                    string userSelection = (ccoption.EditValue).ToString();
                    string updateOption = string.Format("update ccprobldpar set ccupdateoption_id = {0} where probld_code = '{1}'", userSelection, EscapeSql(s_objid));
                    s_cmdret = HelpClasses.RunUpdateCommand(updateOption);
                    // Only the result of the update is checked. A failure is raised as a
                    // DatabaseException and makes Save return false even though base.Save returned
                    // true.
                    if (s_cmdret != "OK")
                    {
                        throw new DatabaseException(s_cmdret);
                    }
                }

                if (b_bok)
                {
                    string s_probld_code = DataValObject.DSObject.Tables["probld"].Rows[0]["probld_code"].ToString();
                    string s_pro_code = DataValObject.DSObject.Tables["probld"].Rows[0]["pro_code"].ToString();
                    // AND binds tighter than OR, so the list holds the property's buildings
                    // without delete_flag -1, plus the current building whatever its flag. Each
                    // entry is shown as "name (code)" and sorted by that text.
                    string s_sql = "select probld_code, name ||' ('||probld_code||')' from probld " +
                                   "where pro_code = '" + EscapeSql(s_pro_code) + "' " +
                                   "and nvl(delete_flag,0) <> -1 " +
                                   "or probld_code = '" + EscapeSql(s_probld_code) + "' " +
                                   "order by 2";
                    if (buildingCostCodeEditor != null)
                    {
                        buildingCostCodeEditor.UpdateDataFromSQL(s_sql);
                    }

                    // Once the building has a code, the PROBLD_CODE editor turns read-only so the
                    // key cannot change after the first save. The constructor applies the same
                    // rule when it loads a building that already has one.
                    if (string.IsNullOrWhiteSpace(s_probld_code) == false &&
                        pan_detpanel.TextControlsVal != null)
                    {
                        for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                        {
                            if (((cJTTextEdit)pan_detpanel.TextControlsVal[i]).Name == "PROBLD_CODE")
                            {
                                ((cJTTextEdit)pan_detpanel.TextControlsVal[i]).ReadOnly = true;
                                break;
                            }
                        }
                    }

                }
            }
            catch (DatabaseException dex )
            {
                cUserMessage.ShowMessage(ExceptionHandler.GetNiceMessageFromException(dex), cStartData.JTAppMainName);
                b_bok = false;
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
                b_bok = false;
            }

            return b_bok;
        }
        
        /// <summary>
        /// Reads the check box from the panel rather than the data row, so an unsaved tick counts.
        /// The name match ignores case and the result is false when no such box exists; the local
        /// variable hides the field of the same name.
        /// </summary>
        private bool MainbuildingIsChecked()
        {
            bool mainBuilding = false;

            for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
            {
                if (((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "MAINBUILDING")
                {
                    mainBuilding = ((cJTCheckEdit)pan_detpanel.CheckEdits[i]).Checked;
                    break;
                }
            }

            return mainBuilding;
        }

        /// <summary>
        /// Counts other buildings on the same property whose mainbuilding column is -1; any count
        /// above zero blocks the save.
        /// </summary>
        private bool PropertyHasAnotherMainbuilding()
        {
            var buildingPropertyCode = DataValObject.DSObject.Tables["probld"].Rows[0]["pro_code"].ToString();
            var buildingCode = DataValObject.DSObject.Tables["probld"].Rows[0]["probld_code"].ToString();
            
            var existingCount = HelpClasses.GetDBInt(string.Format(
                    @"select count(*) from probld 
                      where pro_code = '{0}' 
                      and probld_code != '{1}' 
                      and mainbuilding = -1", EscapeSql(buildingPropertyCode), EscapeSql(buildingCode)));

            return existingCount > 0;
        }

        /// <summary>
        /// The check applies only when the CheckPropertyStatusForExportFields parameter is on and
        /// the building's status has include_in_export set; otherwise it passes at once. It then
        /// tests nine fields in order and stops at the first empty one, showing that field's own
        /// message. A DBNull value becomes an empty string, so null fields fail too.
        /// </summary>
        private bool ValidateForExport()
        {
            var exportable = cStartData.GetJTParameterBool("CheckPropertyStatusForExportFields");
            if (exportable == false) return true;

            var buildingStatusCode = dbval_object.DSObject.Tables["probld"].Rows[0]["probld_status"].ToString();
            if (BuildingStatusCodeIsMarkedForExport(buildingStatusCode) == false) return true;

            var row = dbval_object.DSObject.Tables["probld"].Rows[0];
            if (string.IsNullOrWhiteSpace(row["pro_code"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableBuildingProCode"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(row["name"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableBuildingName"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(row["probld_status"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableBuildingStatus"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(row["proground_code"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableBuildingProGrd"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(row["address_1"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableBuildingAdress"), cStartData.JTAppMainName);
                return false;
            } 
            if (string.IsNullOrWhiteSpace(row["prozip_code"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableBuildingZip"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(row["prool_code"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableBuildingProol"), cStartData.JTAppMainName);
                return false;
            } 
            if (string.IsNullOrWhiteSpace(row["probldgrp_code"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableBuildingBldCode"), cStartData.JTAppMainName);
                return false;
            }
            if (string.IsNullOrWhiteSpace(row["probgrp_type"].ToString()))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MissingValuesRequiredForExportableBuildingProbgrp"), cStartData.JTAppMainName);
                return false;
            } 
            return true;
        }

        /// <summary>
        /// Any nonzero include_in_export value counts as marked.
        /// </summary>
        private bool BuildingStatusCodeIsMarkedForExport(string buildingStatusCode)
        {
            return HelpClasses.GetDBInt(string.Format(
                @"select include_in_export from probldstatus where probld_status = '{0}'", EscapeSql(buildingStatusCode))) != 0; 
        }

        /// <summary>
        /// Loads every PROBLD audit entry for this building, newest first by audit_log_id, fills in
        /// missing field labels and binds the table to the audit grid. Only DatabaseException is
        /// caught here; it is shown with its DatabaseMessage.
        /// </summary>
        private void GetAuditLog()
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                //load audit log data       
                var s_object_id = FormDataSet.Tables["probld"].Rows[0]["probld_code"].ToString();
                // The subquery takes the field label in the user's language, chosen by LangSuffix,
                // from objektledetekster for level 1 and variant STD. Columns without a label come
                // back with FIELD_TEXT null and are filled in next.
                var cmdAuditLog = $@"select column_name, (select ledetekst_{cStartData.LangSuffix} from objektledetekster 
                    where kategori = 'PROBLD' and nivaa = 1 and variant='STD' and feltnavn = audit_log.column_name) as field_text, 
                    column_old_value, column_new_value, created_by, created_date from audit_log 
                        where table_name = 'PROBLD' and pk_1_value = '{EscapeSql(s_object_id)}' order by audit_log_id desc";
                var logTable = new DataTable();
                var auditLogResult = ActiveDatabase.DatabaseHandler.GetDataTable(logTable, cmdAuditLog);
                if (auditLogResult != "OK") throw new DatabaseException(auditLogResult);

                // Must run before binding, so the grid never shows empty label cells.
                GetMissingAuditLogFieldTexts(logTable);

                gridAuditLog.DataSource = logTable;
                gridAuditLog.MainView.BestFitColumns();
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage, cStartData.JTAppMainName);
            }
        }

        /// <summary>
        /// Fills each null FIELD_TEXT: NAME and ENDRET_DATO get texts from the application
        /// messages, and any other column shows its raw column name. For example, a change to
        /// ADDRESS_1 with no label shows ADDRESS_1. AcceptChanges then marks the filled rows as
        /// unchanged.
        /// </summary>
        private void GetMissingAuditLogFieldTexts(DataTable auditLogTable)
        {
            //Get field translation from applicationtext.xml for null fieldtexts (e.g. NAME from DesignView) 
            var name = cJTApplicationText.GetUserMessage("AuditLogBuildingName");
            var createdDate = cJTApplicationText.GetUserMessage("AuditLogBuildingChangedDate");

            var nullRows = auditLogTable.Select(@"FIELD_TEXT is null");
            foreach (var row in nullRows) {
                string columnName = row["COLUMN_NAME"].ToString();
                string fieldText = "";            
                if (columnName == "NAME") {
                    fieldText = name;                
                }
                else if (columnName == "ENDRET_DATO") {
                    fieldText = createdDate;                 
                }
                else{
                    fieldText= columnName;                  
                }

                row["FIELD_TEXT"] = fieldText;
            }
            auditLogTable.AcceptChanges();
        }

        /// <summary>
        /// After the base load, the update option is read again from ccprobldpar. Unlike the
        /// constructor, this assigns the value even when the query gives 0.
        /// </summary>
        public override bool GetData(string s_nodecode)
        {
            bool result = base.GetData(s_nodecode);

            if (ccoption != null)
            {
                ccoption.EditValue = HelpClasses.GetDBInt("select ccupdateoption_id from ccprobldpar where probld_code = '" + EscapeSql(((Bygning)DataValObject).ProBldCode) + "'");
            }

            return result;
        }

        #region Eiere og representanter Events

        /// <summary>
        /// NewRel appends an empty probldrep row to the form data set, which is saved with the
        /// form. Delete removes the selected grid rows. The other two events open or create a
        /// contact for the grid's current row; the base toolbar handler was detached in the
        /// constructor, so only this method handles the clicks.
        /// </summary>
        private void gridprotransrep_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs args = (cJTEventArgs)e;

            if (args.EventType == "NewRel")
            {
                System.Data.DataRow row = FormDataSet.Tables["probldrep"].NewRow();
                FormDataSet.Tables["probldrep"].Rows.Add(row);
            }
            else
                if (args.EventType == "Delete")
                {
                    gridprotransrep.MainView.DeleteSelectedRows();
                }
            else
                if (args.EventType == "ShowContactDetails")
                    ShowDetailsForRepresentative(gridprotransrep);
            else
                if (args.EventType == "NewContact")
                    CreateNewCustomer(gridprotransrep, "probldrep");
        }

        private void gridprotransrep_DoubleClick(object sender, EventArgs e)
        {
            ShowDetailsForRepresentative(gridprotransrep);
        }
        
        #endregion

        /// <summary>
        /// When the representative id changes, copies that representative's phone and mobile from
        /// ecorep into the row, using two separate queries.
        /// </summary>
        private void gridprotransrep_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Closing the editor and posting the row first makes the data row hold the new
            // ecorep_id before it is read; the focused row is used rather than the event's row
            // handle.
            gridprotransrep.MainView.CloseEditor();
            gridprotransrep.MainView.UpdateCurrentRow();

            DataRow dr = gridprotransrep.MainView.GetDataRow(gridprotransrep.MainView.FocusedRowHandle);

            if (dr != null && gridprotransrep.MainView.FocusedColumn.FieldName.ToLower() == "ecorep_id")
            {
                dr["phone"] = HelpClasses.GetDBText("select phone from ecorep where ecorep.ecorep_id = " + dr["ecorep_id"].ToString()).ToString();
                dr["mobile"] = HelpClasses.GetDBText("select mobile from ecorep where ecorep.ecorep_id = " + dr["ecorep_id"].ToString()).ToString();
            }
        }

        /// <summary>
        /// Used to initialize all components on detail form.
        /// </summary>
        public BygningUI(DatabaseHandler conn, cNodeType jtnode, string s_category, string s_objevent)
            : base(conn, jtnode, s_category, s_objevent)
        {
            // With no detail panel nothing is wired, but the privilege check below still runs.
            if (pan_detpanel != null)
            {
                // Each grid is matched by its panel name in upper case. Most branches turn
                // HandleToolbarEvent off and detach det_jttoolbarclicked, then attach their own
                // toolbar handler so only that one reacts. Removing works because delegates made
                // from the same method and target compare equal.
                for (int i = 0; i < pan_detpanel.ListGrids.Count; i++)
                {
                    if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROBLDPROGROUND")
                    {
                        gridproground = ((cJTDetailGridControl)pan_detpanel.ListGrids[i]);
                        gridproground.ShowGridGroupPanel = false;

                        if (gridproground.MainView != null )
                        {
                            // These three view events exist only when MainView is set; the
                            // jtgridrowchanged event below is attached either way.
                            gridproground.MainView.FocusedRowChanged += new FocusedRowChangedEventHandler(BygningUI_FocusedRowChanged);
                            gridproground.MainView.FocusedColumnChanged += new FocusedColumnChangedEventHandler(BygningUI_FocusedColumnChanged);
                            gridproground.MainView.CellValueChanged += new CellValueChangedEventHandler(gridproground_CellValueChanged);
                        }

                        gridproground.jtgridrowchanged += new EventHandler(gridproground_jtgridrowchanged);
                        

                    }
                    else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROBLDREP")
                    {
                        gridprotransrep = ((cJTDetailGridControl)pan_detpanel.ListGrids[i]);

                        gridprotransrep.Name = "gridprotransrep"; // Rep = Representant ---> Renamed because of error: Grid names should all be unique

                        gridprotransrep.AddToolbarItem("ShowContactDetails", cJTApplicationText.GetUserMessage("MSearch_ShowDetails"), "ZoomIn");
                        gridprotransrep.AddToolbarItem("NewContact", "Ny kontaktperson", "NewSmall");
       
                        gridprotransrep.ShowGridGroupPanel = false;
                        gridprotransrep.HandleToolbarEvent = false;
                        // The base handler is detached before the grid's own handler is attached,
                        // so each click is handled once.
                        gridprotransrep.jttoolbarclicked -= new EventHandler(det_jttoolbarclicked);
                        gridprotransrep.jttoolbarclicked += new EventHandler(gridprotransrep_jttoolbarclicked);

                        gridprotransrep.MainView.CellValueChanged += new CellValueChangedEventHandler(gridprotransrep_CellValueChanged);

                        // The default double-click is removed so a double-click opens the
                        // representative's details instead.
                        gridprotransrep.RemoveDoubleClickEvent();
                        gridprotransrep.DoubleClick += new EventHandler(gridprotransrep_DoubleClick);
                    }
                    else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "PROBLDROM")
                    {
                        gridrom = ((cJTDetailGridControl)pan_detpanel.ListGrids[i]);
                        gridrom.Name = "gridrom";

                        // Room rows cannot be added or deleted here; the added Get item and the
                        // CellValueChanging handler deal with viewing rows and with changes to the
                        // class type code.
                        gridrom.HideToolbarItem("NewRel");
                        gridrom.HideToolbarItem("Delete");
                        gridrom.AddToolbarItem("Get", "Vis detaljer", "ZoomIn");
                        gridrom.MainView.CellValueChanging += new CellValueChangedEventHandler(gridrom_CellValueChanging);
                    }
                    else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "LEALEASEPRO")
                    {
                        gridLealeasePro = ((cJTDetailGridControl)pan_detpanel.ListGrids[i]);
                        gridLealeasePro.Name = "gridLealeasePro";

                        gridLealeasePro.HandleToolbarEvent = false;

                        gridLealeasePro.jttoolbarclicked += new EventHandler(gridLealeasePro_jttoolbarclicked);
                        gridLealeasePro.jttoolbarclicked -= new EventHandler(det_jttoolbarclicked);

                    }
                    else if ((((Control)pan_detpanel.ListGrids[i]).Name.ToUpper()) == "CCROMSERVICE")
                    {
                        gridrenhold = ((cJTDetailGridControl)pan_detpanel.ListGrids[i]);
                        gridrenhold.Name = "gridrenhold";

                        // Multi-select lets one Delete click remove several cleaning rows;
                        // CustomRowCellEdit gives the cleaning-time column its numeric editor.
                        gridrenhold.MultiSelect = true;
                        gridrenhold.AddToolbarItem("Delete", "Slett", "DeleteSmall");

                        gridrenhold.HandleToolbarEvent = false;
                        gridrenhold.jttoolbarclicked += new EventHandler(Gridrenhold_jttoolbarclicked);                        
                        gridrenhold.jttoolbarclicked -= new EventHandler(det_jttoolbarclicked);
                       
                        gridrenhold.MainView.CustomRowCellEdit += new CustomRowCellEditEventHandler(BygningUI_CustomRowCellEdit);
                    }
                    else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "AUDIT_LOG")
                    {
                        gridAuditLog = ((cJTDetailGridControl)pan_detpanel.ListGrids[i]);
                        gridAuditLog.Name = "gridAuditLog";

                        // The standard Get item is swapped for GetAuditLog, whose handler loads
                        // the log on demand; grouping by column is left on for this grid only.
                        gridAuditLog.HideToolbarItem("Get");
                        var menuText = cJTApplicationText.GetMenuText("GetAuditLog");
                        gridAuditLog.AddToolbarItem("GetAuditLog", menuText, "ZoomIn");
                        gridAuditLog.HandleToolbarEvent = false;
                        gridAuditLog.RemoveDoubleClickEvent();
                        gridAuditLog.ShowGridGroupPanel = true;
                        gridAuditLog.jttoolbarclicked += new EventHandler(GridAuditLog_jttoolbarclicked);

                    }
                    else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "REMARK")
                    {
                        gridremark = ((cJTDetailGridControl)pan_detpanel.ListGrids[i]);
                        gridremark.Name = "gridremark";

                        // Remarks allow multi-select so Delete in gridremark_jttoolbarclicked can
                        // remove several rows at once.
                        gridremark.MultiSelect = true;

                        gridremark.ShowGridGroupPanel = false;
                        gridremark.HandleToolbarEvent = false;
                        gridremark.jttoolbarclicked -= new EventHandler(det_jttoolbarclicked);
                        gridremark.jttoolbarclicked += new EventHandler(gridremark_jttoolbarclicked);

                        gridremark.RemoveDoubleClickEvent();
                    }
                    else if (((Control)pan_detpanel.ListGrids[i]).Name.ToUpper() == "BUILDING_DRAWING")
                    {
                        griddrawing = ((cJTDetailGridControl)pan_detpanel.ListGrids[i]);
                        griddrawing.Name = "griddrawing";

                        // New and Delete are hidden, and the base toolbar handler and default
                        // double-click are removed; no other toolbar handler is attached to this
                        // grid in this class.
                        griddrawing.HideToolbarItem("NewRel");
                        griddrawing.HideToolbarItem("Delete");

                        griddrawing.ShowGridGroupPanel = false;
                        griddrawing.HandleToolbarEvent = false;
                        griddrawing.jttoolbarclicked -= new EventHandler(det_jttoolbarclicked);                        

                        griddrawing.RemoveDoubleClickEvent();
                    }
                }

                for (int i = 0; i < pan_detpanel.Groups.Count; i++)
                {
                    if (((Control)pan_detpanel.Groups[i]).Name == "MATRIKKEL")
                    {
                        matrgroup = (cJTGroupControl)pan_detpanel.Groups[i];
                    }
                    
                }

                //Finn kontroller        
                for (int i = 0; i < pan_detpanel.LookupEdits.Count; i++)
                {
                    // Lookup names are compared with exact case here, while grids and check edits
                    // are matched in upper case.
                    if (((Control)((cJTLookUpEdit)pan_detpanel.LookupEdits[i])).Name == "CCUPDATEOPTION_ID")
                    {
                        ccoption = ((cJTLookUpEdit)pan_detpanel.LookupEdits[i]);

                        // An option id of 0 is treated as no option and leaves the editor empty.
                        int n = HelpClasses.GetDBInt("select ccupdateoption_id from ccprobldpar where probld_code = '" + EscapeSql(((Bygning)DataValObject).ProBldCode) + "'");
                        if (n != 0)
                        {
                            ccoption.EditValue = n;
                        }
                    }
                    else if (((Control)((cJTLookUpEdit)pan_detpanel.LookupEdits[i])).Name == "PROBLDFUNCTION_CODE")
                    {
                        probldFunction = ((cJTLookUpEdit)pan_detpanel.LookupEdits[i]);
                        probldFunction.jtcombochanged += new EventHandler(ProbldFunction_jtcombochanged);
                    }
                    else if (((Control)((cJTLookUpEdit)pan_detpanel.LookupEdits[i])).Name == "PROBLDGRP_CODE")
                    {
                        probldGrp = ((cJTLookUpEdit)pan_detpanel.LookupEdits[i]);
                        probldGrp.jtcombochanged += new EventHandler(ProbldGrp_jtcombochanged);
                    }
                    else if (((Control)((cJTLookUpEdit)pan_detpanel.LookupEdits[i])).Name == "PROBGRP_TYPE")
                    {
                        probldGrpType = ((cJTLookUpEdit)pan_detpanel.LookupEdits[i]);
                    }
                    else if (((Control)((cJTLookUpEdit)pan_detpanel.LookupEdits[i])).Name == "BUILDING_COST_CODE")
                    {
                        buildingCostCodeEditor = ((cJTLookUpEdit)pan_detpanel.LookupEdits[i]);
                        // Only administrators may change the building cost code; for others the
                        // editor is disabled.
                        if (!cStartData.CheckIfAdmin())
                        {
                            buildingCostCodeEditor.Enabled = false;
                        }
                    }
                }

                for (int i = 0; i < pan_detpanel.CheckEdits.Count; i++)
                {
                    if (((Control)pan_detpanel.CheckEdits[i]).Name.ToUpper() == "MAINBUILDING")
                    {
                        mainBuilding = ((cJTCheckEdit)pan_detpanel.CheckEdits[i]);
                        // The changing guard is attached only when the property has a main
                        // building and it is not this one. It is not re-checked later, so a main
                        // flag set elsewhere while the form is open does not add the guard.
                        if (!IsMainbuildingOrNoMainbuilding())
                        {
                            mainBuilding.EditValueChanging += MainBuilding_EditValueChanging;
                        }
                    }
                }
                for (int i = 0; i < pan_detpanel.Buttons.Count; i++)
                {
                    // BTN_UPDCC runs the cleaning calculation in BygningUI_Click.
                    if (((Control)pan_detpanel.Buttons[i]).Name == "BTN_UPDCC")
                    {
                        ((cJTButton)pan_detpanel.Buttons[i]).Click += new EventHandler(BygningUI_Click);
                    }
                }
                if (pan_detpanel.PanTabControl != null)
                {
                    cJTXtraTabControl tab_control = (cJTXtraTabControl)pan_detpanel.PanTabControl;
                    // The equipment toolbar on TAB_UTS is built the first time that page is
                    // selected, not here.
                    tab_control.SelectedPageChanged += new TabPageChangedEventHandler(tab_control_SelectedPageChanged);
                }
                if (pan_detpanel.TextControlsVal != null)
                {
                    for (int i = 0; i < pan_detpanel.TextControlsVal.Count; i++)
                    {
                        // The code stays editable only when it is not already read-only and the
                        // loaded row has no probld_code, which is the case for a new building.
                        // Save locks it after the first successful save.
                        if (((Control)pan_detpanel.TextControlsVal[i]).Name == "PROBLD_CODE")
                        {
                            ((cJTTextEdit)pan_detpanel.TextControlsVal[i]).ReadOnly = ((cJTTextEdit)pan_detpanel.TextControlsVal[i]).ReadOnly ||
                                (dbval_object != null && (dbval_object.DSObject.Tables["probld"].Rows.Count > 0 && !(dbval_object.DSObject.Tables["probld"].Rows[0]["probld_code"] is System.DBNull)));
                            break;
                        }
                    }
                }
            }
            //Check privileges
            if (dbval_object != null)
            {
                // With rights "Ingen" the form shows a message and disposes itself before the
                // constructor returns, so the caller gets a disposed form. With "Les" every field
                // is made read-only.
                string cs_rights = dbval_object.ObjectPrivilegies;

                if (cs_rights == "Ingen")
                {
                    FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOPRIVTASK"));
                    this.Dispose();
                    return;
                }
                else if (cs_rights == "Les")
                {
                    SetReadOnly(true);
                }
            }
        }

        /// <summary>
        /// Returns true when the property has no main building or this building is that main
        /// building. Example: on property P with main building B1, B1 gives true, B2 gives false
        /// and a new building with no code gives false. With no property code the result is false.
        /// </summary>
        private bool IsMainbuildingOrNoMainbuilding()
        {
            var result = false;
            var buildingPropertyCode = FormDataSet.Tables["probld"].Rows[0]["pro_code"].ToString();
            var buildingCode = FormDataSet.Tables["probld"].Rows[0]["probld_code"].ToString();

            if (string.IsNullOrEmpty(buildingPropertyCode) == false)
            {
                var mainBuildingCode = HelpClasses.GetDBText(string.Format(
                    @"select probld_code from probld 
                      where pro_code = '{0}' 
                      and mainbuilding = -1", EscapeSql(buildingPropertyCode))).ToString();

                result = string.IsNullOrWhiteSpace(mainBuildingCode) ||
                         ((string.IsNullOrWhiteSpace(buildingCode) == false) && (buildingCode == mainBuildingCode));
            }
            return result;
        }

        /// <summary>
        /// Cancels any change to the check box while another building on the property holds the
        /// main flag, showing MAINBUILDINGALREADYSET. Nothing is checked when the building has no
        /// property code.
        /// </summary>
        private void MainBuilding_EditValueChanging(object sender, ChangingEventArgs e)
        {
            var buildingPropertyCode = FormDataSet.Tables["probld"].Rows[0]["pro_code"].ToString();
            var buildingCode = FormDataSet.Tables["probld"].Rows[0]["probld_code"].ToString();

            if (string.IsNullOrEmpty(buildingPropertyCode) == false)
            {
                // A new building has no code yet, so every main building on the property counts;
                // an existing building leaves itself out of the count.
                var cmd = string.IsNullOrWhiteSpace(buildingCode)
                    ? string.Format(@"select count(*) from probld where mainbuilding = -1 and pro_code = '{0}'", EscapeSql(buildingPropertyCode))
                    : string.Format(@"select count(*) from probld where probld_code <> '{0}' and mainbuilding = -1 and pro_code = '{1}'", EscapeSql(buildingCode), EscapeSql(buildingPropertyCode));
                
                var existingCount = HelpClasses.GetDBInt(cmd);
                if (existingCount > 0)
                {
                    XtraMessageBox.Show(cJTApplicationText.GetUserMessage("MAINBUILDINGALREADYSET"));
                    e.Cancel = true;
                } 
            } 
        }

        /// <summary>
        /// Reloads the group-type choices to match the selected building group; with no group
        /// chosen, every type is offered.
        /// </summary>
        private void ProbldGrp_jtcombochanged(object sender, EventArgs e)
        {
            // Set constraints on BYGNINGSELEMENT TYPE field (PROBGRP_TYPE) when the user selects one in BYGNINGSELEMENT GROUP (PROBLDGRP_CODE) field. The parent field is used to constrain the list                    
            var s_sql = "SELECT probgrp_type, description||' ('||probgrp_type||')' FROM probgrptype ORDER BY 1"; // when you start a new probld.
            if ((probldGrp.EditValue != null) && ((probldGrp.EditValue).ToString().Length > 0)) //When you are existing in a probld( (choicelist selected from database result)
                s_sql = "SELECT probgrp_type, description||' ('||probgrp_type||')' FROM probgrptype where probldgrp_code = '" + EscapeSql((probldGrp.EditValue).ToString()) + "' " + "ORDER BY 1";

            // Only the choice list is replaced; the current PROBGRP_TYPE value is not cleared.
            probldGrpType.UpdateDataFromSQL(s_sql);
        }

        /// <summary>
        /// Reloads the building-group choices to match the selected function, or lists all groups
        /// when the function is empty. Group-type choices depend on the group in turn.
        /// </summary>
        private void ProbldFunction_jtcombochanged(object sender, EventArgs e)
        {            
            var s_sql = "SELECT probldgrp_code,description||' ('||probldgrp_code||')' FROM probldgrp ORDER BY 1"; // when you start a new probld.
            if ((probldFunction.EditValue != null) && (probldFunction.EditValue).ToString().Length > 0) //When you are existing in a probld( (choicelist selected from database result)
                s_sql = "SELECT probldgrp_code, description|| ' (' || probldgrp_code || ')' FROM probldgrp " + "where probldfunction_code = '" + EscapeSql((probldFunction.EditValue).ToString()) + "' " + "ORDER BY 1";

            probldGrp.UpdateDataFromSQL(s_sql);           
        }
        #region Renhold Events

        /// <summary>
        /// Only Delete is handled; it removes every selected cleaning row, since the grid allows
        /// multi-select.
        /// </summary>
        void Gridrenhold_jttoolbarclicked(object sender, EventArgs e)
        {
            if ((e as cJTEventArgs).EventType == "Delete")
            {
                
                    gridrenhold.MainView.DeleteSelectedRows();

            }
        }
        #endregion

        /// <summary>
        /// Reacts only to changes in astclstype_code. It commits the editor and passes the value
        /// being entered, e.Value, with the row to RomUI.UpdateRelatedCodes, which works on that
        /// row's related codes.
        /// </summary>
        void gridrom_CellValueChanging(object sender, CellValueChangedEventArgs e)
        {
            if (e.Column.FieldName.ToLower() != "astclstype_code")
            {
                return;
            }

            gridrom.MainView.CloseEditor();
            gridrom.MainView.UpdateCurrentRow();

            DataRow dr = gridrom.MainView.GetDataRow(e.RowHandle);
            if (dr != null)
            {
                // Convert.ToString turns a null value into an empty string.
                string s_value = Convert.ToString(e.Value);

            RomUI.UpdateRelatedCodes(dr, s_value);
        }
    }        
        
        #region Remark Events

        /// <summary>
        /// StartsWith matching lets event names that begin with NewRel or Delete trigger the same
        /// actions. New rows go into the form data set's remark table and are saved with the form.
        /// </summary>
        private void gridremark_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs args = (cJTEventArgs)e;

            if (args.EventType.StartsWith("NewRel"))
            {
                System.Data.DataRow row = FormDataSet.Tables["remark"].NewRow();
                FormDataSet.Tables["remark"].Rows.Add(row);
            }
            else
                if (args.EventType.StartsWith("Delete"))
                {
                    gridremark.MainView.DeleteSelectedRows();
                }
        }

        #endregion


        void gridrom_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
        }

        /// <summary>
        /// The first time TAB_UTS is shown, a toolbar with a create-component item is added to the
        /// page, plus an add-system item when the MASTERBYGG module is on. Any exception is
        /// ignored; if one occurs before the flag is set, the next visit to the tab tries again.
        /// </summary>
        private void tab_control_SelectedPageChanged(object sender, TabPageChangedEventArgs e)
        {
            try
            {
                if (!anleggpainted && ((Control)e.Page).Name == "TAB_UTS")
                {
                    cJTDevExToolStrip tstrip = new cJTDevExToolStrip(ActiveDatabase.DatabaseHandler, "DETAIL", "");
                    tstrip.ItemClicked += new EventHandler(det_toolstrip_ItemClicked);
                    tstrip.Dock = DockStyle.Top;
                    tstrip.TabIndex = 0;
                    tstrip.Location = new Point(0, 0);
                    tstrip.HideToolbarItem("Delete");
                    tstrip.HideToolbarItem("NewRel");
                    tstrip.AddToolbarItem("CreateNewEquip", "Opprett ny komponent", "NewSmall");

                    //master
                    if (cStartData.CheckModule("MASTERBYGG"))
                    {
                        tstrip.AddToolbarItem("AddNewSystem", "Opprett system fra masterbygg", "YellowF");
                    }

                    e.Page.SuspendLayout();
                    e.Page.Controls.Add(tstrip);
                    e.Page.ResumeLayout();
                    anleggpainted = true;
                    // Runs after the toolstrip is added and the page layout has resumed.
                    ParentForm.Width = ParentForm.Width + 1;

                }
            }
            catch { }
        }

        /// <summary>
        /// Reads the clicked item's Tag as its id. CreateNewEquip raises New_Equip for this
        /// building's objid with category "U". AddNewSystem finds the utstyr row for that objid and
        /// opens cAddNewArea on it.
        /// </summary>
        private void det_toolstrip_ItemClicked(object sender, EventArgs e)
        {
            String ct_item = ((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag.ToString();

            if (ct_item == "CreateNewEquip")
            {                
                FDVSQL.cNodeType node = new FDVSQL.cNodeType();
                node.NodeCode = dbval_object.DSObject.Tables["probld"].Rows[0]["objid"].ToString();                                  
                node.ObjectCategory = "U";
                
                cJTEvent eventAnr = new cJTEvent();
                eventAnr.PerformEvent("New_Equip", node);
            }
            else if (ct_item == "AddNewSystem")
            {
                FDVSQL.cNodeType bnode = new FDVSQL.cNodeType();
                bnode.NodeCode = dbval_object.DSObject.Tables["probld"].Rows[0]["objid"].ToString();
                bnode.ObjectCategory = "U";

                FDVSQL.cNodeType node = null;
                System.Data.DataTable dtarea = new System.Data.DataTable("utstyr");
                // The objid value is placed in the SQL unquoted, as a number.
                string s_ret = ActiveDatabase.DatabaseHandler.GetDataTable(dtarea, "select * from utstyr where objid = " + dbval_object.DSObject.Tables["probld"].Rows[0]["objid"].ToString());
                if (s_ret != "OK")
                {
                    FDVUserMessage.cUserMessage.ShowMessage(s_ret);
                }

                // The dialog opens only when a utstyr row was found; a query error is shown first
                // but does not stop this check.
                if (dtarea.Rows.Count > 0)
                {
                    node = new FDVSQL.cNodeType(ActiveDatabase.DatabaseHandler, dtarea.Rows[0], dtarea.TableName);
                    cAddNewArea frm = new cAddNewArea(ActiveDatabase.DatabaseHandler, node);
                    frm.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Gives each cleaning_time_min cell a right-aligned numeric editor that shows two decimals
        /// (mask n2). The cell is editable only when the row's manual_edit_flag reads "-1"; 0 or
        /// null makes it read-only. Every column's Tag must be a cControl for the cast to work.
        /// </summary>
        void BygningUI_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            var column = (cControl)e.Column.Tag;
            if (column.FieldName == "cleaning_time_min")
            {
                var dataRow = gridrenhold.MainView.GetDataRow(e.RowHandle);           
                var textEdit = new RepositoryItemTextEdit();
                textEdit.Appearance.Options.UseTextOptions = true;
                textEdit.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
                textEdit.Mask.MaskType = MaskType.Numeric;
                var editFormat = "n2";
                textEdit.Mask.UseMaskAsDisplayFormat = true;
                textEdit.Mask.EditMask = editFormat;
                var readOnly = dataRow["manual_edit_flag"].ToString() != "-1";
                textEdit.ReadOnly = readOnly;
                e.RepositoryItem = textEdit;
            }
        }

        /// <summary>
        /// Needs update rights on RENHOLD and the RENHOLD module. It regenerates cleaning data for
        /// this building and reports updated and inserted task counts, or the error text. Whatever
        /// the result, it then reloads the cleaning data and refreshes the status group.
        /// </summary>
        void BygningUI_Click(object sender, EventArgs e)
        {
           
            if (!FDVLib.cStartData.CheckUpdatePriv("RENHOLD"))
            {
                FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CCNOTPRIV"));
                return;   
            }

            if (cStartData.CheckModule("RENHOLD"))
            {
                Renholdsberegninger building = new Renholdsberegninger(((Bygning)DataValObject).ProBldCode, null, null);
                string s_ret = building.GenererRenholdsdata();
                if (s_ret != "OK")
                {
                    FDVUserMessage.cUserMessage.ShowMessage(s_ret);
                }
                else
                {
                    FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CCTASKSADDED", building.NumberOfUpdatedTasks.ToString(), 
                            building.InsertedTasks.ToString()));
                }

                ((Bygning)DataValObject).UpdateCleaningData();
                UpdateCleaningStatus();
            }
        }

        /// <summary>
        /// Caches the last group named GRP_CCSTATUS, then moves focus to the MIRR20 and MIRR21 code
        /// controls in it and back to the control that was active. The group and an active control
        /// must both exist, or the loop or final Focus call throws.
        /// </summary>
        private void UpdateCleaningStatus()
        {
            if (cleaningStatusGroup == null)
            {
                foreach (cJTGroupControl group in pan_detpanel.Groups)
                {
                    if (group.Name == "GRP_CCSTATUS")
                    {
                        cleaningStatusGroup = group;
                    }
                }
            }

            Control activeControl = ActiveControl;

            foreach (Control control in cleaningStatusGroup.Controls)
            {
                if (control.Name == "MIRR20_PROBLD_CODE" || control.Name == "MIRR21_PROBLD_CODE")
                {
                    control.Focus();
                }
            }

            activeControl.Focus();
        }
    }
}
