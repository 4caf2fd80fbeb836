using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using FDVLib;
using FDVSQL;
using FDVSQL.Objektklasser;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix.Egenskapsbilder {
    /// <summary>
    ///A development case form that implements the IISYPropertyForm interface
    ///used to display available/active development cases (utbyggingssak/utviklingssak) in FDV
    /// </summary>
    internal class DevelopmentCaseUI: cForm, IISYPropertyForm {
        #region Properties

        /// <summary>
        /// a list of development case types (saksart)
        /// </summary>
        private cJTLookUpEdit com_saksart;
        /// <summary>
        /// a list of development case detail types
        /// for a specific development case type
        /// </summary>
        private cJTLookUpEdit com_dettype;
        /// <summary>
        /// a list of development case statuses (utviklingss/utbyggingsstatus)
        /// for a specific development case
        /// </summary>
        private cJTLookUpEdit com_status;
        /// <summary>
        /// the main toolstrip of the UI providing save functionality
        /// </summary>
        private cJTDevExToolStrip MainToolStrip { get; set; }
        /// <summary>
        /// the current development case passed from the main menu item
        /// </summary>
        private DevelopmentCase CurrentDevelopmentCase {
            // The setter ignores null, so dbval_object keeps its previous value.
            get { return dbval_object as DevelopmentCase; }
            set {
                if (value != null) {
                    base.dbval_object = value;
                }
            }
        }
        /// <summary>
        /// the associated grids in the form
        /// </summary>
        private cJTDetailGridControl AssociatedGroundPropertiesGrid { get; set; }
        /// <summary>
        /// the associated grids in the form
        /// </summary>
        private cJTDetailGridControl AssociatedPropertiesGrid { get; set; }
        /// <summary>
        /// the associated grids in the form
        /// </summary>
        private cJTDetailGridControl AssociatedBuildingsGrid { get; set; }
        /// <summary>
        /// the associated grids in the form
        /// </summary>
        private cJTDetailGridControl AssociatedFloorsGrid { get; set; }
        /// <summary>
        /// the associated grids in the form
        /// </summary>
        private cJTDetailGridControl AssociatedFlatsGrid { get; set; }
        /// <summary>
        /// the associated grids in the form
        /// </summary>
        private cJTDetailGridControl AssociatedLandsGrid { get; set; }
        /// <summary>
        /// the development log table grid control object
        /// that implements dev express grid control
        /// </summary>
        private cJTDetailGridControl LogGrid { get; set; }
        /// <summary>
        /// This is the contact grid, bound to t285utviklingrep.
        /// </summary>
        private cJTDetailGridControl gridprotransrep { get; set; }
        /// <summary>
        /// the development case image relation table
        /// grid control object
        /// that implements dev express grid control
        /// </summary>
        private cJTDetailGridControl ImageGrid { get; set; }
        /// <summary>
        /// the development case document relation table
        /// grid control object
        /// that implements dev express grid control
        /// </summary>
        private cJTDetailGridControl DocumentGrid { get; set; }
        private object probldfloor_code;
        private string probld_code_floor;
        private string probld_code_flat;
        private object probldflat_code;

        /// <summary>
        /// the default winfrom for the object, to overwite IISYPropertyForm
        /// </summary>
        public string DefaultFormName
        {
            // The name comes from the detail panel, so it is only available after the constructor
            // has built pan_detpanel.
            get { return this.pan_detpanel.PanFormName; }
        }
        /// <summary>
               /// Initializes an instance of the UI with
               /// the current development case
               /// and passes it to the detail panel
               /// </summary>
               /// <param name="connection">The connection used to communicate with database</param>
               /// <param name="jtNode">The node that initialized this development case from the main menu window. i.e fdv explorer window</param>
               /// <param name="category">The form category</param>
               /// <param name="actionEvent">The event that hase initialized the Form</param>
        public DevelopmentCaseUI(DatabaseHandler connection, cNodeType jtNode, string category, string actionEvent) {
            // The case must be assigned before GenerateDetailPanel runs, because the panel, its
            // bindings and the grids are all built from CurrentDevelopmentCase. A null case here
            // would leave dbval_object unset, since the setter ignores null.
            CurrentDevelopmentCase = new DevelopmentCase(jtNode, actionEvent);
            this.FormCategory = "DEVCASE";
            this.formactiveconn = connection;
            GenerateDetailPanel(connection, jtNode, actionEvent);
        }

        /// <summary>
        /// Initializes the UI depending on the node given as parameter
        /// and initializes the grid using the panel initialized with standard configurations
        /// </summary>
        /// <param name="connection"></param>
        /// <param name="jtNode"></param>
        /// <param name="actionEvent"></param>
        private void GenerateDetailPanel(DatabaseHandler connection, cNodeType jtNode, string actionEvent) {

            // The panel takes its layout from the "DEVCASE"/"STD" configuration and binds to the
            // case's main table. Every lookup and grid found below comes from this panel, so
            // nothing can be wired before it exists.
            pan_detpanel = new cDetPanel(connection, null, CurrentDevelopmentCase, "DEVCASE", "STD", null, CurrentDevelopmentCase.MainTable);
            pan_detpanel.Dock = DockStyle.Fill;
            Controls.Add(pan_detpanel);
            // Editors are picked out by their configured Name. A name missing from the panel
            // configuration leaves that field null, which is why the combo handler checks
            // com_status and com_dettype before use.
            foreach (Control looupEditor in pan_detpanel.LookupEdits) {
                if (looupEditor.Name == "CASETYPE") {
                    com_saksart = looupEditor as cJTLookUpEdit;
                    // Only the case type drives other fields. Changing it reloads the status and
                    // detail type lists, so those two editors need no handlers of their own.
                    com_saksart.jtcombochanged += com_saksart_jtcombochanged;
                }
                else if (looupEditor.Name == "CASESTATUS") {
                    com_status = looupEditor as cJTLookUpEdit;
                }
                else if (looupEditor.Name == "DETTYPE") {
                    com_dettype = looupEditor as cJTLookUpEdit;
                }
            }
            //initializes the main toolstrip and adds it at the top of the form
            //which provides save and other event commands
            MainToolStrip = new cJTDevExToolStrip(connection, "Form", "Get", jtNode);
            //the name of the main toolstrip is used when preforming the
            //commands
            MainToolStrip.Name = "MainToolStrip";
            // The first argument becomes the item's Tag. MainToolStrip_ItemClicked compares that
            // Tag with "Save", so both strings must change together.
            MainToolStrip.AddToolbarItem("Save", cJTApplicationText.GetUserMessage("MSave"), "SaveSmall");
            //attach event of the tool strip buttons here
            //and use item tag to uniquely determine which button is clicked
            MainToolStrip.ItemClicked += MainToolStrip_ItemClicked;
            //dock must be at the top which is normal for main toolstrip
            MainToolStrip.Dock = DockStyle.Top;
            //add the newly created toolstrip to the forms controls lists
            Controls.Add(MainToolStrip);
            //set the form width and height to pass DevExpress'
            //overly strick error throwing mechanism
            Size = new Size(pan_detpanel.WorkWidth, pan_detpanel.WorkHeight);
            // The client area is set to the full panel work size, so the toolbar docked at the top
            // takes space from the panel rather than enlarging the form.
            ClientSize = Size;

            //update the detpanel's dataset bindings with the development case's dataset
            pan_detpanel.UpdatePanelBinding(CurrentDevelopmentCase.DSObject);

            //check all grid controls named in detailpane
            foreach (Control gridControl in pan_detpanel.ListGrids) {
                //assignt he grids in detail panel to variables that are used to
                //current development case UI, i.e. AssociatedPropertiesGrid, DocumentGrid, ImageGrid etc
                switch (gridControl.Name.ToUpper()) {
                    case "DEVPROGROUND":
                        AssociatedGroundPropertiesGrid = gridControl as cJTDetailGridControl;
                        break;
                    case "DEVPRO":
                        AssociatedPropertiesGrid = gridControl as cJTDetailGridControl;
                        break;
                    case "DEVPROBLD":
                        AssociatedBuildingsGrid = gridControl as cJTDetailGridControl;
                        break;
                    case "DEVPROBLDFLOOR":
                        AssociatedFloorsGrid = gridControl as cJTDetailGridControl;
                        break;
                    case "DEVPROBLDFLAT":
                        AssociatedFlatsGrid = gridControl as cJTDetailGridControl;
                        break;
                    case "DEVPROLAND":
                        AssociatedLandsGrid = gridControl as cJTDetailGridControl;
                        break;
                    case "LOG":
                        LogGrid = gridControl as cJTDetailGridControl;
                        break;
                    case "DOCREL":
                        DocumentGrid = gridControl as cJTDetailGridControl;
                        break;
                    case "IMGREL":
                        ImageGrid = gridControl as cJTDetailGridControl;
                        break;
                    case "T285UTVIKLINGREP":
                        // Unlike the other cases, this is a hard cast. A control with this name
                        // that is not a cJTDetailGridControl throws here instead of leaving the
                        // property null.
                        gridprotransrep = (cJTDetailGridControl)gridControl;
                        break;
                }
            }
            // This must run after the switch above, because it only configures grids that were
            // found and assigned.
            SetupGridControls();
            //upates the panel's data
            UpdatePanelData();

        }

        /// <summary>
        /// Returns the value as a quoted SQL string literal
        /// </summary>
        private static string SqlQuote(string value) {
            // Single quotes are doubled so the value stays one literal: O'Neil becomes 'O''Neil'.
            // A null value throws on Replace.
            return "'" + value.Replace("'", "''") + "'";
        }

        //Lokasjon for å bygge opp finkriteriene
        private void com_saksart_jtcombochanged(object sender, EventArgs e)
        {
            // Statuses and detail types are filtered by case type. Nothing is reloaded while no
            // case type is chosen, so the lists keep their previous contents.
            if (com_status != null && com_saksart.EditValue != null)
            {
                // The third column shows "code - description", for example "10 - Planlagt", while
                // kode stays the stored value.
                com_status.UpdateDataFromSQL("select kode, beskrivelse_lang, kode || ' - ' || beskrivelse_lang disp from t281utviklingsstatus where saksart = " + SqlQuote(com_saksart.EditValue.ToString()) + " order by 1");
            }
            if (com_dettype != null && com_saksart.EditValue != null)
            {
                com_dettype.UpdateDataFromSQL("select kode, beskrivelse_lang, kode || ' - ' || beskrivelse_lang disp from t284utviklingssakdet where saksart = " + SqlQuote(com_saksart.EditValue.ToString()) + " order by 1");
            }
        }

        /// <summary>
        /// Sets up each grid control info, name, settings and attach event handlers for the controls
        /// </summary>
        private void SetupGridControls() {


            if (AssociatedGroundPropertiesGrid != null) {
                AssociatedGroundPropertiesGrid.Name = "AssociatedGroundPropertiesGrid";
                AssociatedGroundPropertiesGrid.ShowGridGroupPanel = false;
                // Toolbar events are not handled by the grid itself. The jttoolbarclicked handler
                // attached below does all the NewRel, Delete and Show work.
                AssociatedGroundPropertiesGrid.HandleToolbarEvent = false;
                // The default double-click action is removed first, so only the handler added on
                // the next line opens the related record.
                AssociatedGroundPropertiesGrid.RemoveDoubleClickEvent();
                AssociatedGroundPropertiesGrid.DoubleClick += AssociatedGroundPropertiesGrid_DoubleClick;
                AssociatedGroundPropertiesGrid.AddToolbarItem("ShowProGround", "Vis grunneiendom", "ZoomIn");
                AssociatedGroundPropertiesGrid.AddToolbarItem("ShowNewProGround", "Vis ny grunneiendom", "ZoomIn");
                AssociatedGroundPropertiesGrid.jttoolbarclicked += AssociatedGroundPropertiesGrid_jttoolbarclicked;
                // Picking a property in this grid's lookup writes the chosen codes into the
                // relation row through SetProCodeForAssociatedProperty.
                AssociatedGroundPropertiesGrid.jtgridcombochanged += AssociatedGroundPropertiesGrid_jtgridcombochanged;
                ((ColumnView)AssociatedGroundPropertiesGrid.MainView).CellValueChanged += DevelopmentCaseUI_CellValueChanged;
                ((ColumnView)AssociatedGroundPropertiesGrid.MainView).FocusedColumnChanged += DevelopmentCaseUI_FocusedColumnChanged;
                ((ColumnView)AssociatedGroundPropertiesGrid.MainView).FocusedRowChanged += DevelopmentCaseUI_FocusedRowChanged;

            }
            if (AssociatedPropertiesGrid != null) {
                AssociatedPropertiesGrid.Name = "AssociatedPropertiesGrid";
                AssociatedPropertiesGrid.ShowGridGroupPanel = false;
                AssociatedPropertiesGrid.HandleToolbarEvent = false;
                AssociatedPropertiesGrid.RemoveDoubleClickEvent();
                AssociatedPropertiesGrid.DoubleClick += AssociatedPropertiesGrid_DoubleClick;
                AssociatedPropertiesGrid.AddToolbarItem("ShowPro", "Vis eiendom", "ZoomIn");
                AssociatedPropertiesGrid.jttoolbarclicked += AssociatedPropertiesGrid_jttoolbarclicked;
            }
            if (AssociatedBuildingsGrid != null)
            {
                AssociatedBuildingsGrid.Name = "AssociatedBuildingsGrid";
                AssociatedBuildingsGrid.ShowGridGroupPanel = false;
                AssociatedBuildingsGrid.HandleToolbarEvent = false;
                AssociatedBuildingsGrid.RemoveDoubleClickEvent();
                AssociatedBuildingsGrid.DoubleClick += AssociatedBuildingsGrid_DoubleClick;
                AssociatedBuildingsGrid.AddToolbarItem("ShowProBld", "Vis bygning", "ZoomIn");
                AssociatedBuildingsGrid.jttoolbarclicked += AssociatedBuildingsGrid_jttoolbarclicked;
            }
            if (AssociatedFloorsGrid != null)
            {
                AssociatedFloorsGrid.Name = "AssociatedFloorsGrid";
                AssociatedFloorsGrid.ShowGridGroupPanel = false;
                AssociatedFloorsGrid.HandleToolbarEvent = false;
                AssociatedFloorsGrid.RemoveDoubleClickEvent();
                AssociatedFloorsGrid.DoubleClick += AssociatedFloorsGrid_DoubleClick;
                AssociatedFloorsGrid.AddToolbarItem("ShowProBldFloor", "Vis etasje", "ZoomIn");
                AssociatedFloorsGrid.jttoolbarclicked += AssociatedFloorsGrid_jttoolbarclicked;
            }
            if (AssociatedFlatsGrid != null)
            {
                AssociatedFlatsGrid.Name = "AssociatedFlatsGrid";
                AssociatedFlatsGrid.ShowGridGroupPanel = false;
                AssociatedFlatsGrid.HandleToolbarEvent = false;
                AssociatedFlatsGrid.RemoveDoubleClickEvent();
                AssociatedFlatsGrid.DoubleClick += AssociatedFlatsGrid_DoubleClick;
                AssociatedFlatsGrid.AddToolbarItem("ShowProBldFlat", "Vis leilighet", "ZoomIn");
                AssociatedFlatsGrid.jttoolbarclicked += AssociatedFlatsGrid_jttoolbarclicked;
            }
            if (AssociatedLandsGrid != null)
            {
                AssociatedLandsGrid.Name = "AssociatedLandsGrid";
                AssociatedLandsGrid.ShowGridGroupPanel = false;
                AssociatedLandsGrid.HandleToolbarEvent = false;
                AssociatedLandsGrid.RemoveDoubleClickEvent();
                AssociatedLandsGrid.DoubleClick += AssociatedLandsGrid_DoubleClick;
                AssociatedLandsGrid.AddToolbarItem("ShowProLand", "Vis uteareal", "ZoomIn");
                AssociatedLandsGrid.jttoolbarclicked += AssociatedLandsGrid_jttoolbarclicked;
            }
            if (LogGrid != null) {
                LogGrid.Name = "LogGrid";
                LogGrid.ShowGridGroupPanel = false;
                LogGrid.HandleToolbarEvent = false;
                LogGrid.RemoveDoubleClickEvent();
                LogGrid.jttoolbarclicked += LogGrid_jttoolbarclicked;
            }
            if (DocumentGrid != null) {
                DocumentGrid.Name = "DocumentGrid";
                (DocumentGrid.MainView as DevExpress.XtraGrid.Views.Grid.GridView).OptionsView.RowAutoHeight = true;
                DocumentGrid.ShowGridGroupPanel = false;
                DocumentGrid.HandleToolbarEvent = false;
                DocumentGrid.jttoolbarclicked += DocumentGrid_jttoolbarclicked;
            }
            if (ImageGrid != null) {
                ImageGrid.Name = "ImageGrid";
                ImageGrid.ShowGridGroupPanel = false;
                ImageGrid.HandleToolbarEvent = false;
                ImageGrid.jttoolbarclicked += ImageGrid_jttoolbarclicked;
            }
            if (gridprotransrep != null)
            {
                gridprotransrep.Name = "gridprotransrep";
                // The first argument is the event type that gridprotransrep_jttoolbarclicked
                // matches, so "ShowDetails" and "NewCust" must keep these exact names.
                gridprotransrep.AddToolbarItem("ShowDetails", cJTApplicationText.GetUserMessage("MSearch_ShowDetails"), "ZoomIn");
                gridprotransrep.AddToolbarItem("NewCust", "Ny kontaktperson", "NewSmall");
                gridprotransrep.ShowGridGroupPanel = false;
                gridprotransrep.HandleToolbarEvent = false;
                ((ColumnView)gridprotransrep.MainView).CellValueChanged += gridprotransrep_CellValueChanged;
                gridprotransrep.jttoolbarclicked += gridprotransrep_jttoolbarclicked;
                gridprotransrep.RemoveDoubleClickEvent();
                gridprotransrep.DoubleClick += gridprotransrep_DoubleClick;
            }
        }

        /// <summary>
        /// Event handler for gridcontrol toolstrip
        /// </summary>
        private void gridprotransrep_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs evtargs = (cJTEventArgs)e;
            // The new row is added with only its column defaults. The contact is chosen afterwards
            // in the grid, and CellValueChanged fills in the contact details.
            if (evtargs.EventType == "NewRel")
            {
                //add new row in the grid
                DataRow new_row = FormDataSet.Tables["t285utviklingrep"].NewRow();
                FormDataSet.Tables["t285utviklingrep"].Rows.Add(new_row);
            }
            else if (evtargs.EventType == "Delete")
            {
                //for the rows and mark them as deleted
                ((ColumnView)gridprotransrep.MainView).DeleteSelectedRows();
            }
            else if (evtargs.EventType == "ShowDetails")
            {
                ShowDetailsForRepresentative(gridprotransrep);
            }
            else if (evtargs.EventType == "NewCust")
            {
                // The dialog lets the user register a new contact. ChosenCustomer is read only
                // when the dialog closes with OK.
                KundeRepUI rep = new KundeRepUI(gridprotransrep.FirstSelectedRowNode, "New_ECOREP_KONT", true);
                rep.Dock = DockStyle.Fill;
                XtraForm frmecorep = new XtraForm { Height = rep.Height + 30, Width = rep.Width + 30, StartPosition = FormStartPosition.CenterParent, Controls = { rep } };
                DialogResult ok = frmecorep.ShowDialog();
                if (ok == DialogResult.OK)
                {
                    string ecorep_id = rep.ChosenCustomer;
                    if (ecorep_id != null)
                    {
                        // The lookup list is rebuilt with Dynamic switched on for the duration of
                        // PopulateCombo and then switched off again, so the newly created contact
                        // can be chosen in the ecorep_id column.
                        GridColumn aColumn = ((ColumnView)gridprotransrep.MainView).Columns["ecorep_id"];
                        if (aColumn != null && aColumn.ColumnEdit != null)
                        {
                            ((cJTRepositoryItemLookUpEditor)aColumn.ColumnEdit).Dynamic = true;
                            ((cJTRepositoryItemLookUpEditor)aColumn.ColumnEdit).PopulateCombo("STDLOV_ECOREP_BLD");
                            ((cJTRepositoryItemLookUpEditor)aColumn.ColumnEdit).Dynamic = false;
                        }

                        DataRow dataRow = ((ColumnView)gridprotransrep.MainView).GetFocusedDataRow();

                        // The focused row is reused only when it has no contact yet. Otherwise a
                        // new row is added, so an existing link is never overwritten.
                        bool b_newrow = dataRow == null || dataRow["ecorep_id"].ToString().Length > 0;
                        DataRow new_row2 = b_newrow ? FormDataSet.Tables["t285utviklingrep"].NewRow() : dataRow;
                        new_row2["ecorep_id"] = ecorep_id;
                        // Each field is fetched with its own query keyed on the same contact
                        // id; setting a reused row raises no CellValueChanged, so it is filled here too.
                        new_row2["phone"] = FDVLib.HelpClasses.GetDBText("select phone from ecorep where ecorep.ecorep_id = " + SqlQuote(ecorep_id)).ToString();
                        new_row2["mobile"] = FDVLib.HelpClasses.GetDBText("select mobile from ecorep where ecorep.ecorep_id = " + SqlQuote(ecorep_id)).ToString();
                        new_row2["ecorep_type"] = FDVLib.HelpClasses.GetDBText("select ecorep_type from ecorep where ecorep.ecorep_id = " + SqlQuote(ecorep_id)).ToString();
                        new_row2["contact"] = FDVLib.HelpClasses.GetDBText("select contact from ecorep where ecorep.ecorep_id = " + SqlQuote(ecorep_id)).ToString();
                        if (b_newrow)
                            FormDataSet.Tables["t285utviklingrep"].Rows.Add(new_row2);
                    }
                }
            }
        }

        private void gridprotransrep_DoubleClick(object sender, EventArgs e)
        {
            cNodeType tmpNode = gridprotransrep.FirstSelectedRowNode;
            var newNode = new cNodeType();
            // The grid row's ecorep_id is opened as an ECOREP object.
            newNode.NodeCode = tmpNode.NodeRow["ecorep_id"].ToString();
            newNode.ObjectCategory = "ECOREP";
            cJTEvent gotoReportEvent = new cJTEvent();
            gotoReportEvent.PerformEvent("Get", newNode);
        }

        private void gridprotransrep_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // The open editor is closed and the row committed first, so the DataRow already holds
            // the value that was just edited.
            gridprotransrep.MainView.CloseEditor();
            gridprotransrep.MainView.UpdateCurrentRow();
            DataRow aRow = ((ColumnView)gridprotransrep.MainView).GetDataRow(((ColumnView)gridprotransrep.MainView).FocusedRowHandle);
            if (aRow != null) {
                // The contact fields are refreshed only when the ecorep_id column changed. Edits
                // to other columns leave phone, mobile, type and contact as they are.
                if (((ColumnView)gridprotransrep.MainView).FocusedColumn.FieldName.ToLower() == "ecorep_id")
                {
                    aRow["phone"] = FDVLib.HelpClasses.GetDBText("select phone from ecorep where ecorep.ecorep_id = " + SqlQuote(aRow["ecorep_id"].ToString())).ToString();
                    aRow["mobile"] = FDVLib.HelpClasses.GetDBText("select mobile from ecorep where ecorep.ecorep_id = " + SqlQuote(aRow["ecorep_id"].ToString())).ToString();
                    aRow["ecorep_type"] = FDVLib.HelpClasses.GetDBText("select ecorep_type from ecorep where ecorep.ecorep_id = " + SqlQuote(aRow["ecorep_id"].ToString())).ToString();
                    aRow["contact"] = FDVLib.HelpClasses.GetDBText("select contact from ecorep where ecorep.ecorep_id = " + SqlQuote(aRow["ecorep_id"].ToString())).ToString();
                }
            };

           

        }

        private void DevelopmentCaseUI_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e) {
            // A row change passes true and a column change passes false, so ProGroundGrid can tell
            // the two apart.
            ProGroundGrid.FocusedCellChanged(AssociatedGroundPropertiesGrid, true);
        }

        private void DevelopmentCaseUI_FocusedColumnChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedColumnChangedEventArgs e) {
            ProGroundGrid.FocusedCellChanged(AssociatedGroundPropertiesGrid, false);
        }

        private void DevelopmentCaseUI_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e) {
            ProGroundGrid.CellValueChanged(AssociatedGroundPropertiesGrid);
        }

        /// <summary>
        /// Event handler for the control strip of the form
        /// Button save is defined here
        /// </summary>
        private void MainToolStrip_ItemClicked(object sender, EventArgs e) {
            // The Tag was set by AddToolbarItem. An item without a Tag throws here.
            string strclicked = ((ItemClickEventArgs)e).Item.Tag.ToString();
            if (strclicked == "Save") {
                SaveForm();
            }
        }


        private void LogGrid_jttoolbarclicked(object sender, EventArgs e) {
            cJTEventArgs evtargs = (cJTEventArgs)e;
            if (evtargs.EventType == "NewRel") {
                CurrentDevelopmentCase.AddNewLogRow();
            } else if (evtargs.EventType == "Delete") {
                ((ColumnView)LogGrid.MainView).DeleteSelectedRows();
            }
        }
        private void DocumentGrid_jttoolbarclicked(object sender, EventArgs e) {
            cJTEventArgs evtargs = (cJTEventArgs)e;
            // Every "NewRel_*" variant comes here. A variant not listed below leaves nodes null,
            // and that null is still passed to AddDocumentRelation.
            if (evtargs.EventType.StartsWith("NewRel")) {
                ArrayList nodes = null;
                if (evtargs.EventType == "NewRel_Doc" || evtargs.EventType == "NewRel_DocLink" || evtargs.EventType == "NewRel_DocTemplate") {
                    if (cStartData.CheckUpdatePriv("dokument")) {
                        var saveobj = new cJTSaveDocObject(formactiveconn);
                        int nodeid = 0;
                        // Substring(7) strips the "NewRel_" prefix, so "NewRel_DocLink" becomes
                        // "DocLink".
                        string save_res_new_doc = saveobj.SaveNewDocObject("STD", 0, ref nodeid, "DOCUMENT", evtargs.EventType.Substring(7));
                        if (save_res_new_doc != "OK") {
                            // A failed document save throws instead of adding a relation.
                            throw new DatabaseException(save_res_new_doc);
                        }
                        nodes = saveobj.SavedDocObjects;
                    } else {
                        // Creating a document needs update privilege on "dokument". Choosing an
                        // existing one at the else-if below needs only select privilege.
                        throw new Exception("NoPrivilegies");
                    }
                } else if (evtargs.EventType == "NewRel_DocFromDB") {
                    if (cStartData.CheckSelectPriv("dokument")) {
                        nodes = cWinFunctions.ShowLOV(formactiveconn, "", "JTDocS");
                    } else {
                        throw new Exception("NoPrivilegies");
                    }
                }
                CurrentDevelopmentCase.AddDocumentRelation(nodes);
            } else if (evtargs.EventType == "Delete") {
               ((ColumnView)DocumentGrid.MainView).DeleteSelectedRows();
            }
        }

        private void ImageGrid_jttoolbarclicked(object sender, EventArgs e) {
            cJTEventArgs evtargs = (cJTEventArgs)e;
            if (evtargs.EventType.StartsWith("NewRel")) {
                ArrayList nodes = null;
                if (evtargs.EventType == "NewRel_Image") {
                    if (cStartData.CheckUpdatePriv("media")) {
                        var saveobj = new cJTSaveDocObject(formactiveconn);
                        int nodeid = 0;
                        // If the image save returns anything but "OK", nodes stays null, and no
                        // error is shown here.
                        if (saveobj.SaveNewDocObject(cStartData.DefaultMetatype, 0, ref nodeid, "IMAGE", "Image") == "OK") {
                            nodes = saveobj.SavedDocObjects;
                        }
                    } else {
                        throw new Exception("NoPrivilegies");
                    }

                } else if (evtargs.EventType == "NewRel_ImageFromDB") {
                    if (cStartData.CheckSelectPriv("media")) {
                        nodes = cWinFunctions.ShowLOV(formactiveconn, "", "MDB");
                    } else {
                        throw new Exception("NoPrivilegies");
                    }
                }
                CurrentDevelopmentCase.AddImageRelation(nodes);

            } else if (evtargs.EventType == "Delete") {
                ((ColumnView)ImageGrid.MainView).DeleteSelectedRows();
            }
        }

        private void AssociatedGroundPropertiesGrid_jttoolbarclicked(object sender, EventArgs e) {
            cJTEventArgs evtargs = (cJTEventArgs)e;
            if (evtargs.EventType == "NewRel") {
                CurrentDevelopmentCase.AddNewGroundPropertyRelationRow();
            } else if (evtargs.EventType == "Delete") {
                //this deletes the selected rows
                ((ColumnView)AssociatedGroundPropertiesGrid.MainView).DeleteSelectedRows();
            } else if (evtargs.EventType.StartsWith("ShowProGround")) {
                ShowProGround(AssociatedGroundPropertiesGrid, evtargs);
            } else if (evtargs.EventType.StartsWith("ShowNewProGround")) {
                ShowProGround(AssociatedGroundPropertiesGrid, evtargs);
            }
        }
        private void AssociatedPropertiesGrid_jttoolbarclicked(object sender, EventArgs e) {
            cJTEventArgs evtargs = (cJTEventArgs)e;
            if (evtargs.EventType == "NewRel") {
                CurrentDevelopmentCase.AddNewPropertyRelationRow();
            } else if (evtargs.EventType == "Delete") {
                //this deletes the selected rows
                ((ColumnView)AssociatedPropertiesGrid.MainView).DeleteSelectedRows();
            } else if (evtargs.EventType.StartsWith("ShowPro")) {
                ShowPro(AssociatedPropertiesGrid, evtargs);
            }
        }

        private void AssociatedBuildingsGrid_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs evtargs = (cJTEventArgs)e;
            if (evtargs.EventType == "NewRel")
            {
                CurrentDevelopmentCase.AddNewBuildingRelationRow();
            }
            else if (evtargs.EventType == "Delete")
            {
                //this deletes the selected rows
                ((ColumnView)AssociatedBuildingsGrid.MainView).DeleteSelectedRows();
            }
            else if (evtargs.EventType.StartsWith("ShowProBld"))
            {
                ShowProBld(AssociatedBuildingsGrid, evtargs);
            }
        }

        private void AssociatedFloorsGrid_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs evtargs = (cJTEventArgs)e;
            if (evtargs.EventType == "NewRel")
            {
                CurrentDevelopmentCase.AddNewFloorRelationRow();
            }
            else if (evtargs.EventType == "Delete")
            {
                //this deletes the selected rows
                ((ColumnView)AssociatedFloorsGrid.MainView).DeleteSelectedRows();
            }
            else if (evtargs.EventType.StartsWith("ShowProBldFloor"))
            {
                ShowProBldFloor(AssociatedFloorsGrid, evtargs);
            }
        }

        private void AssociatedFlatsGrid_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs evtargs = (cJTEventArgs)e;
            if (evtargs.EventType == "NewRel")
            {
                CurrentDevelopmentCase.AddNewFlatRelationRow();
            }
            else if (evtargs.EventType == "Delete")
            {
                //this deletes the selected rows
                ((ColumnView)AssociatedFlatsGrid.MainView).DeleteSelectedRows();
            }
            else if (evtargs.EventType.StartsWith("ShowProBldFlat"))
            {
                ShowProBldFlat(AssociatedFlatsGrid, evtargs);
            }
        }

        private void AssociatedLandsGrid_jttoolbarclicked(object sender, EventArgs e)
        {
            cJTEventArgs evtargs = (cJTEventArgs)e;
            if (evtargs.EventType == "NewRel")
            {
                CurrentDevelopmentCase.AddNewLandRelationRow();
            }
            else if (evtargs.EventType == "Delete")
            {
                //this deletes the selected rows
                ((ColumnView)AssociatedLandsGrid.MainView).DeleteSelectedRows();
            }
            else if (evtargs.EventType.StartsWith("ShowProLand"))
            {
                ShowProLand(AssociatedLandsGrid, evtargs);
            }
        }

        private void AssociatedGroundPropertiesGrid_jtgridcombochanged(object sender, EventArgs e)
        {
            cJTEventArgs evtargs = (cJTEventArgs)e;
            //be sure that a node has been chosen
            if ((evtargs.EventNode != null) && (evtargs.EventNode.NodeRow != null)) {
                int rowindex = AssociatedGroundPropertiesGrid.FirstSelectedRowIndex;
                // The index is checked against the ground property relation table before it is
                // used.
                if (rowindex > -1 && rowindex < FormDataSet.Tables[CurrentDevelopmentCase.GroundPropertyRelationTable].Rows.Count) {

                    // The grid's row handle is converted to the data source index, because sorting
                    // or filtering makes the two differ.
                    int rowoffset = ((DevExpress.XtraGrid.Views.Grid.GridView)AssociatedGroundPropertiesGrid.MainView).GetDataSourceRowIndex(rowindex);
                    CurrentDevelopmentCase.SetProCodeForAssociatedProperty(rowoffset, evtargs.EventNode.NodeRow);
                }
            }
        }

        private void AssociatedPropertiesGrid_jtgridcombochanged(object sender, EventArgs e) {
            cJTEventArgs evtargs = (cJTEventArgs)e;
            //be sure that a node has been chosen
            if ((evtargs.EventNode != null) && (evtargs.EventNode.NodeRow != null)) {
                int rowindex = AssociatedPropertiesGrid.FirstSelectedRowIndex;
                if (rowindex > -1 && rowindex < FormDataSet.Tables[CurrentDevelopmentCase.GroundPropertyRelationTable].Rows.Count) {
                    int rowoffset = ((DevExpress.XtraGrid.Views.Grid.GridView)AssociatedPropertiesGrid.MainView).GetDataSourceRowIndex(rowindex);
                }
            }
        }
        private void AssociatedGroundPropertiesGrid_DoubleClick(object sender, EventArgs e)
        {
            DataRow selectedDataRow = AssociatedGroundPropertiesGrid.FirstSelectedRowNode.NodeRow;
            if (selectedDataRow != null)
            {
                cNodeType nodegroundprop = new cNodeType();
                // Ground property code is preferred. The row opens as PRO with pro_code only when
                // proground_code is empty.
                nodegroundprop.NodeCode = selectedDataRow["proground_code"].ToString().Length > 0 ? selectedDataRow["proground_code"].ToString() : selectedDataRow["pro_code"].ToString();
                nodegroundprop.ObjectCategory = selectedDataRow["proground_code"].ToString().Length > 0 ? "PROGROUND" : "PRO";
                ArrayList nodes = new ArrayList();
                nodes.Add(nodegroundprop);
                cJTEvent newEvent = new cJTEvent();
                newEvent.PerformEvent("Get", nodes);
            }
        }

        private void AssociatedPropertiesGrid_DoubleClick(object sender, EventArgs e) {
            DataRow selectedDataRow = AssociatedPropertiesGrid.FirstSelectedRowNode.NodeRow;
            if (selectedDataRow != null) {
                cNodeType nodegroundprop = new cNodeType();
                nodegroundprop.NodeCode = selectedDataRow["pro_code"].ToString();
                nodegroundprop.ObjectCategory = "PRO";
                ArrayList nodes = new ArrayList();
                nodes.Add(nodegroundprop);
                cJTEvent newEvent = new cJTEvent();
                newEvent.PerformEvent("Get", nodes);
            }
        }
        private void AssociatedBuildingsGrid_DoubleClick(object sender, EventArgs e)
        {
            DataRow selectedDataRow = AssociatedBuildingsGrid.FirstSelectedRowNode.NodeRow;
            if (selectedDataRow != null)
            {
                cNodeType nodegroundprop = new cNodeType();
                nodegroundprop.NodeCode = selectedDataRow["probld_code"].ToString();
                nodegroundprop.ObjectCategory = "PROBLD";
                ArrayList nodes = new ArrayList { nodegroundprop };
                cJTEvent newEvent = new cJTEvent();
                newEvent.PerformEvent("Get", nodes);
            }
        }
        private void AssociatedFloorsGrid_DoubleClick(object sender, EventArgs e)
        {
            DataRow selectedDataRow = AssociatedFloorsGrid.FirstSelectedRowNode.NodeRow;
            if (selectedDataRow != null)
            {
                cNodeType nodegroundprop = new cNodeType();
                // Floors are addressed by building and floor together, for example "B12->3". The
                // flat handler below uses the same form with probldflat_code.
                nodegroundprop.NodeCode = string.Format("{0}->{1}", selectedDataRow["probld_code"], selectedDataRow["probldfloor_code"]);
                nodegroundprop.NodeEvent = "Get_PRO";
                nodegroundprop.NodeType = "PROBLDFLOOR";
                nodegroundprop.ObjectCategory = "PROBLDFLOOR";
                ArrayList nodes = new ArrayList { nodegroundprop };
                cJTEvent newEvent = new cJTEvent();
                newEvent.PerformEvent("Get", nodes);
            }
        }
        private void AssociatedFlatsGrid_DoubleClick(object sender, EventArgs e)
        {
            DataRow selectedDataRow = AssociatedFlatsGrid.FirstSelectedRowNode.NodeRow;
            if (selectedDataRow != null)
            {
                cNodeType nodegroundprop = new cNodeType();
                nodegroundprop.NodeCode = string.Format("{0}->{1}", selectedDataRow["probld_code"], selectedDataRow["probldflat_code"]);
                nodegroundprop.NodeEvent = "Get_PRO";
                nodegroundprop.NodeType = "PROBLDFLAT";
                nodegroundprop.ObjectCategory = "PROBLDFLAT";
                ArrayList nodes = new ArrayList { nodegroundprop };
                cJTEvent newEvent = new cJTEvent();
                newEvent.PerformEvent("Get", nodes);
            }
        }
        private void AssociatedLandsGrid_DoubleClick(object sender, EventArgs e)
        {
            DataRow selectedDataRow = AssociatedLandsGrid.FirstSelectedRowNode.NodeRow;
            if (selectedDataRow != null)
            {
                cNodeType nodegroundprop = new cNodeType();
                nodegroundprop.NodeCode = selectedDataRow["proland_code"].ToString();
                // Outdoor areas open under the "UTEANL" category, not a PRO* code.
                nodegroundprop.ObjectCategory = "UTEANL";
                ArrayList nodes = new ArrayList { nodegroundprop };
                cJTEvent newEvent = new cJTEvent();
                newEvent.PerformEvent("Get", nodes);
            }
        }
        /// <summary>
        /// Used to make sure that only values added/inserted into the grid
        /// are handeled when data is posted
        /// This is a uniformed solution even if no grid is used
        /// </summary>
        private void PostFormChanges() {
            foreach (DataTable dt in FormDataSet.Tables) {
                // Pending edits in bound editors are pushed into each table before the grids
                // commit their own open edits.
                BindingContext[FormDataSet, dt.TableName].EndCurrentEdit();
            }
            // Only these four grids are committed here. Edits still open in other grids are not
            // forced through.
            if (AssociatedGroundPropertiesGrid != null) {
                AssociatedGroundPropertiesGrid.MainView.CloseEditor();
                AssociatedGroundPropertiesGrid.MainView.UpdateCurrentRow();
            }
            if (AssociatedPropertiesGrid != null) {
                AssociatedPropertiesGrid.MainView.CloseEditor();
                AssociatedPropertiesGrid.MainView.UpdateCurrentRow();
            }
            if (gridprotransrep != null)
            {
                gridprotransrep.MainView.CloseEditor();
                gridprotransrep.MainView.UpdateCurrentRow();
            }
            if (LogGrid != null) {
                LogGrid.MainView.CloseEditor();
                LogGrid.MainView.UpdateCurrentRow();
            }
        }

        #endregion properties

        #region Methods

        /// <summary>
        /// returns the user's privilege on the object, which is always delete (Slett)
        /// </summary>
        /// <returns></returns>
        public string ObjectUserPriv()
        {
            // Every user gets the "Slett" privilege on this form, whatever the actual rights.
            return "Slett";
        }

        /// <summary>
        /// empty implementation as this method is not used
        /// </summary>
        /// <param name="jtnode"></param>
        public void UpdateForm(cNodeType jtnode) { }

        /// <summary>
        /// saves the current form
        /// called from the form
        /// </summary>
        /// <returns>
        /// true if the save process is fine
        /// false if there is problem in save process, e.g. insufficient previlage, mandatory params missing etc
        /// </returns>
        public override bool Save()
        {
            bool fSaveOk = false;
            #region begin
            try
            {
                // The steps run in a fixed order: post, validate, fill ground relation fields,
                // then save the case. The first result that is not "OK" is thrown and stops the
                // remaining steps.
                this.PostFormDataSet();
                string message = this.ValidateForm("Save");
                if (message != "OK")
                {
                    throw new DatabaseException(message);
                }
                #region AddRelations
                // Relation fields on t278utvikling_eiendom_g are completed before
                // CurrentDevelopmentCase.Save, so the saved rows carry them.
                message = ProGroundGrid.SetProGroundRelFields(FormDataSet, "t278utvikling_eiendom_g");

                if (message != "OK")
                {
                    throw new DatabaseException(message);
                }
                #endregion addrelations
                message = CurrentDevelopmentCase.Save();
                if (message != "OK")
                {
                    throw new DatabaseException(message);
                }
                fSaveOk = true;

            }
            catch (DatabaseException aDbException)
            {
                // An empty database message shows no dialog, but the method still returns false.
                if (aDbException.DatabaseMessage.Length > 0)
                {
                    cUserMessage.ShowMessage(aDbException.DatabaseMessage);
                }
                fSaveOk = false;
            }
            // Only DatabaseException is turned into false. Any other exception passes to the
            // caller.
            return fSaveOk;
            #endregion begin
        }
        /// <summary>
        /// saves the current form
        /// called from main fdv explorer form/winform
        /// </summary>
        /// <returns>
        /// true if the save process is fine
        /// false if there is problem in save process, e.g. insufficient previlage, mandatory params missing etc
        /// </returns>
        public bool SaveForm()
        {
            try
            {
                // Grid edits that are still open are committed before saving, so values still
                // being typed are included.
                this.PostFormChanges();
                return this.Save();
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// utility method for debugging the dataset object
        /// testing for row modifications
        /// </summary>
        private void CheckHasChanges() {
            // This writes nothing. It only shows a message box for each added, modified or deleted
            // row.
            foreach (DataTable dt in this.dbval_object.DSObject.Tables) {
                foreach (DataRow dRow in dt.Rows) {
                    //Each row also contains a RowState property that describes the current state of the row.
                    if (dRow.RowState == DataRowState.Added) {
                        MessageBox.Show("Debug: Rad lagt til i " + dt.TableName + " - " + dRow[0].ToString());
                    }
                    if (dRow.RowState == DataRowState.Modified) {
                        string changed = "";
                        foreach (DataColumn dc in dt.Columns) {
                            // Values are compared as text, so two values with the same text form
                            // count as unchanged.
                            if (dRow[dc].ToString() != dRow[dc, DataRowVersion.Original].ToString()) {
                                //keep track of all columns modified and include in the message, used for debugging!
                                if (changed.Length == 0) {
                                    changed = dc.ColumnName + " Ny-> " + dRow[dc].ToString() + " Gammel-> " +
                                              dRow[dc, DataRowVersion.Original].ToString();
                                }
                                else {
                                    changed = changed + ", " + dc.ColumnName + " Ny-> " + dRow[dc].ToString() +
                                              " Gammel-> " + dRow[dc, DataRowVersion.Original].ToString();
                                }
                            }
                        }
                        MessageBox.Show("Debug: Rad modifisert i " + dt.TableName + " - " + dRow[0].ToString() + "Felter: " + changed);
                    }
                    if (dRow.RowState == DataRowState.Deleted) {
                        MessageBox.Show("Debug: Rad slettet i " + dt.TableName + " - " + dRow[0].ToString());
                    }
                }
            }
        }
        /// <summary>
        /// used for attempting to close the winform
        /// usually called from the main winform
        /// </summary>
        /// <returns>
        /// true if close process is fine
        /// false if there is some problem being in save, close process
        /// </returns>
        public bool Close()
        {
            bool fCheckOk = true;
            //fake posting the dataset, forces every open grid to close its edit mode
            this.PostFormChanges();
            //check for changes in the form before close
            if (this.FormDataSet.HasChanges())
            {
                //build message for user
                string answ = "Yes";
                // "No" closes without saving. Only "Cancel" keeps the form open.
                answ = cUserMessage.AskMessageYesNoCancel(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTFormTitle);
                switch (answ)
                {
                    case "Yes":
                        fCheckOk = SaveForm();
                        break;
                    case "Cancel":
                        fCheckOk = false;
                        break;
                }
            }
            return fCheckOk;
        }

        /// <summary>
        /// Empty implementarion as this is not used.
        /// Sets form to read-only so that if user
        /// has no previlage, form can be readonly
        /// </summary>
        /// <param name="b_ro">
        /// true to enable readonly view
        /// false to enable editing of the form fields
        /// </param>
        /// <see cref="QuadaNix.cForm.SetReadOnly"/>
        public void SetReadOnly(bool b_ro) { }

        /// <summary>
        /// Returns the category of the form
        /// </summary>
        /// <returns></returns>
        public string Category() { return "DEVCASE"; }

        #endregion methods
    }
}
