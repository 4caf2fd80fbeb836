/*
 * Shows a CAD drawing in a user control and lets the user navigate, select, illustrate and print
 * it. OpenDrawing looks up the file path in the fsdraw table, opens it in a DrawingModel and shows
 * it through a DrawingRenderer placed in the upper panel of a split container, with an optional
 * content control in the lower panel. Toolbar clicks reach one dispatcher that either acts on the
 * renderer or forwards the event to the host through CadViewerToolbarClicked. Mouse input goes
 * through a navigation route and a selection route, and only one is started at a time; selections
 * are kept in selectedObjects and foundKeys and reported through OnSelectedEntities.
 * Illustrations, legends and saved view settings are built from SQL in the cadillust table after
 * FindWhere fills in the current node's keys, and many methods use _model and _renderer directly,
 * so a drawing must be open first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVUserMessage;
using WelriLix;
using FDVLib;
using System.Drawing.Drawing2D;
using System.Data.SqlClient;
using GaldeVik.View;

namespace GaldeVik
{
    /// <summary>
    /// Holds the state of one open drawing at a time: the node it was opened for, the derived
    /// module code, the selection, the registered illustrations and the mark style. Opening another
    /// drawing closes the previous model but reuses the renderer and mouse routes.
    /// </summary>
    public class CadViewer : DevExpress.XtraEditors.XtraUserControl
    {
        #region Private Data Members

        private DatabaseHandler activeconn;
        /// <summary>
        /// Node passed to the last OpenDrawing; FindWhere reads its categories and NodeCode to fill
        /// SQL placeholders, and outgoing toolbar events carry it as EventNode.
        /// </summary>
        private cNodeType currentnode;
        private Control cad_content;
        /// <summary>
        /// Module code that OpenDrawing derives from the node category, one of FLOOR, CPRO, PRK,
        /// PRO or FIREDRAWING; it picks the toolbar layout, the illustration list and the
        /// MarkConnectedObjects query, and keeps its previous value when the node matches none of
        /// the categories.
        /// </summary>
        private string s_module;
        /// <summary>
        /// Set by ShowContent; ShowLegendAndContent shows the lower split panel only while it is
        /// true.
        /// </summary>
        private bool b_showcontent = false;
        private DevExpress.XtraEditors.SplitContainerControl mainsplit;
        /// <summary>
        /// fsdraw id of the open drawing; it is concatenated into SQL and paired with each found
        /// handle in a CadEntityKey.
        /// </summary>
        private string s_currentfile_id;
        /// <summary>
        /// Building and floor codes split from a NodeCode of the form "bld-&gt;floor"; they are
        /// passed on as EventParameter2 and EventParameter3 of forwarded toolbar events.
        /// </summary>
        private string s_currentbld;
        private string s_currentfloor;
        private CadViewerToolbar toolbar;
        /// <summary>
        /// Keys of the latest selection, each carrying the drawing id; cleared when a new selection
        /// replaces the old one, exposed as SelectedKeys and handed to the host as EventObject of
        /// forwarded toolbar events.
        /// </summary>
        private List<CadEntityKey> foundKeys;
        private List<string> currentillustrations;
        /// <summary>
        /// Rows of database objects linked to the current node, reloaded by GetImportedObjects; a
        /// window selection keeps only handles found in its cad_object_handle column, and
        /// FindClosestEntity receives it for click searches.
        /// </summary>
        private DataTable _isyeimportedobjects = null;
        /// <summary>
        /// Mark style read from the floor row by GetMarkStyle; while it is null, marking uses
        /// FSMarkStyle.DefaultStyle.
        /// </summary>
        private FSMarkStyle currentmarkstyle = null;
        /// <summary>
        /// Flag copied into the renderer's MarkRoom for the duration of one AddHilite call;
        /// selection code sets it true just around marking a picked object.
        /// </summary>
        private bool markRoom;
        /// <summary>
        /// Kept as a string so it matches one of the items UpdateFontSizeComboBox adds and can be
        /// assigned to SelectedItem.
        /// </summary>
        private static string defaultFontSize = "10";
        /// <summary>
        /// Open drawing; null when no drawing is open, which IsDrawingOpen checks.
        /// </summary>
        private DrawingModel _model;
        /// <summary>
        /// Created lazily on the first successful OpenDrawing and kept for later drawings; many
        /// methods use it without a null check.
        /// </summary>
        private DrawingRenderer _renderer;
        private NavigationMouseRout _navigationMouseRoute;
        private SelectionMouseRout _selectionMouseRoute;
        private const int _pixelSearchMargin = 2;
        /// <summary>
        /// True once any registered illustration is a text illustration; it enables the font size
        /// combo and is reset only by ClearCadIllustrations.
        /// </summary>
        private bool isTextIllustrationActive = false;
        /// <summary>
        /// Ids of illustrations currently shown, in the order they were added;
        /// DisplayCadIllustration skips ids already here, and GetCadDrawingSettings saves them in
        /// this order.
        /// </summary>
        private List<string> cadIllustrations = new List<string>();
        /// <summary>
        /// Default renderer background, replaced by the ChangeBackColor event; the unchecked cast
        /// is needed because the literal is larger than int.MaxValue.
        /// </summary>
        private System.Drawing.Color _rendererBackColor = System.Drawing.Color.FromArgb(unchecked((int)0xFFA5A5A5));
        /// <summary>
        /// Selected objects keyed by handle string with the CadEntityKey as value; entries are
        /// added and removed together with their hilites so the table mirrors what is marked.
        /// </summary>
        private Hashtable selectedObjects;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Panel inside the upper split panel that receives the renderer once CreateRenderer runs.
        /// </summary>
        private DevExpress.XtraEditors.PanelControl rendererHolder;

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// The split container is built before InitializeComponent because InitializeComponent adds
        /// rendererHolder to mainsplit.Panel1; calling them the other way round would dereference a
        /// null field.
        /// </summary>
        public CadViewer(DatabaseHandler conn)
        {
            activeconn = conn;
            mainsplit = new DevExpress.XtraEditors.SplitContainerControl();
            mainsplit.Location = new System.Drawing.Point(0, 0);
            mainsplit.Horizontal = false;
            mainsplit.Dock = DockStyle.Fill;
            // Initial split position; ShowLegendAndContent moves it to 800 the first time content
            // is docked in the lower panel.
            mainsplit.SplitterPosition = 500;
            // Only the drawing panel is visible until ShowContent("On") turns the content panel
            // on.
            mainsplit.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel1;
            this.InitializeComponent();
            this.Controls.Add(mainsplit);
            // The toolbar is docked at the top and its ItemClicked events all go to
            // ToolBar_ItemClicked.
            toolbar = new CadViewerToolbar();
            toolbar.ItemClicked += ToolBar_ItemClicked;
            toolbar.Dock = DockStyle.Top;

            this.Controls.Add(toolbar);
            selectedObjects = new System.Collections.Hashtable();
            foundKeys = new List<CadEntityKey>();

            // Disables the toolbar and clears its lists until a drawing is opened; this needs the
            // toolbar created above.
            SetNoneMode();
        }
        ~CadViewer()
        {
            // The finalizer thread must not touch the toolbar or the model, so only Dispose(false)
            // runs here.
            Dispose(false);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Returns the content control kept by the first ShowLegendAndContent call that passed one,
        /// or null before that.
        /// </summary>
        public Control CadContentList
        {
            get { return (cad_content); }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Hides the base Dispose with the same behaviour: Dispose(true) followed by
        /// GC.SuppressFinalize, so callers through either type reach the Dispose(bool) override
        /// below.
        /// </summary>
        public new void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Single dispatcher for every toolbar event; the event type string chooses a branch and
        /// the parameter carries the value. Exact names are tested first, then StartsWith prefixes,
        /// and the last branch forwards any other non-empty type to the host, so a new type only
        /// reaches the host if no earlier branch matches it.
        /// </summary>
        private void ToolBar_ItemClicked(object sender, EventArgs e)
        {
            // No toolbar action runs until a drawing has created the renderer.
            if (_renderer == null)
                return;
            // The toolbar always raises cJTEventArgs; any other argument type would throw here.
            // The node is stamped onto the incoming args so branches that forward them unchanged
            // still tell the host which node is open.
            cJTEventArgs ToolArgs = (cJTEventArgs)e;
            string cadMessageType = ToolArgs.EventType;
            string cadMessageParameter =  ToolArgs.EventParameter;
            ToolArgs.EventNode = currentnode;

            // Standard buttons on toolbar
            if (cadMessageType == "Select")
            {
                try
                {
                    // Mode switches need both renderer and model, since SetSelectionMode asks the
                    // model for its first entity.
                    if (IsDrawingOpen())
                    {
                        SetSelectionMode();
                    }
                }
                catch (Exception exp)
				{
					cUserMessage.ShowMessage(exp.Message);
				}
            }

            else if (cadMessageType == "Pan")
            {
                try
                {
                    if (IsDrawingOpen())
                    {
                        SetNavigationMode();
                    }
                }
                catch (Exception exp)
				{
					cUserMessage.ShowMessage(exp.Message);
				}
            }
            else if (cadMessageType == "ZoomIn")
            {
                try
                {
                    if (_renderer != null)
                    {
                        // Zooming in uses the reciprocal of the zoom-out factor, so one ZoomIn
                        // followed by one ZoomOut returns to the same scale: (1/0.9) × 0.9 = 1,
                        // about an 11% step each way.
                        _renderer.Zoom(1 / 0.9);
                    }
                }
                catch (Exception exp)
				{
					cUserMessage.ShowMessage(exp.Message);
				}
            }
            else if (cadMessageType == "ZoomOut")
            {
                try
                {
                    if (_renderer != null)
                    {
                        _renderer.Zoom(0.9);
                    }
                }
                catch (Exception exp)
				{
					cUserMessage.ShowMessage(exp.Message);
				}
            }
            else if (cadMessageType == "FitSelection")
            {
                try
                {
                    // Fits the view to the current hilites; the renderer is known to exist from
                    // the check at the top.
                    _renderer.FitHilites();
                }
                catch (Exception exp)
				{
					cUserMessage.ShowMessage(exp.Message);
				}
            }
            else if (cadMessageType == "FitExtents")
            {
                try
                {
                    _renderer.FitExtents();
                }
                catch (Exception exp)
				{
					cUserMessage.ShowMessage(exp.Message);
				}
            }
            else if (cadMessageType == "Print")
            {
                try
                {
                    if (IsDrawingOpen())
                    {
                        _renderer.Print();
                    }
                }
                catch (Exception exp)
				{
					cUserMessage.ShowMessage(exp.Message);
				}
            }
            else if (cadMessageType == "Reset")
            {
                // Local state is cleared first and then the original args are forwarded so the
                // host can reset its own views as well.
                ResetCadDrawing();
                CadViewerToolbarClicked?.Invoke(sender, e);
            }
            else if (cadMessageType == "CadLayoutChanged")
            {
                // The parameter is the layout name chosen in the layout combo.
                ChangeCadLayout(cadMessageParameter);
            }
            else if (cadMessageType == "SettingsChanged")
            {
                // The parameter is the name of a saved drawing setting to replay.
                DisplayCadDrawingSettings(cadMessageParameter);
            }
            else if (cadMessageType == "SaveCadSetting")
            {
                try
                {
                    // The parameter is the currently chosen setting name, used to prefill the save
                    // dialog.
                    SaveCadSetting(cadMessageParameter);
                }
                catch (Exception exp)
                {
                    cUserMessage.ShowMessage(exp.Message);
                }
            }
            else if (cadMessageType == "DeleteCadSetting")
            {
                DeleteCadSetting();
            }
            else if (cadMessageType == "FontChanged")
            {
                // The parameter is one of the font combo strings, for example "12", which becomes
                // font size 12 before the screen is redrawn.
                int newFormSize = int.Parse(cadMessageParameter);
                _renderer.setFontSize(newFormSize);
                _renderer.RefreshScreen();
            }
            else if (cadMessageType == "ToggleCadLayerVisibility")
            {
                string layerName = cadMessageParameter;
                // The parameter is the layer name from the layers drop-down item that was clicked.
                ToggleCadLayerVisibility(layerName);
            }
            // Special buttons shown according to module
            else if (cadMessageType.StartsWith("ShowLegend"))
            {
            }
            else if (cadMessageType.StartsWith("ShowContent"))
            {
                if (CadViewerToolbarClicked != null)
                {
                    // Will pass it on to user to fill
                    CadViewerToolbarClicked(sender, e);
                }
            }
            else if (cadMessageType.StartsWith("IllustrateDrawing"))
            {
                // Type is IllustrateDrawing, on-demand marking od drawing
                string cadIllustrationID = cadMessageParameter;
                // The parameter is a cadillust code taken from the Tag of the illustration menu
                // item.
                DisplayCadIllustrationAndCadLegend(cadIllustrationID);
            }
            else if (cadMessageType.StartsWith("ChangeBackColor"))
            {
                // EventObject must hold a boxed Color here; it is also stored in the field so the
                // choice survives in the viewer's state.
                _rendererBackColor = (System.Drawing.Color)((cJTEventArgs)e).EventObject;
                _renderer.BackColor = _rendererBackColor;
                _renderer.Refresh();
            }
            else if (cadMessageType == "EditTextIllustration")
            {
                if (CadViewerToolbarClicked != null)
                {
                    // Will pass it on to user to fill
                    cJTEventArgs ToolArgsEvent = new cJTEventArgs();
                    ToolArgsEvent.EventType = "ShowCadTextLegend";
                    ToolArgsEvent.EventNode = currentnode;
                    ToolArgsEvent.EventParameter2 = s_currentbld;
                    ToolArgsEvent.EventParameter3 = s_currentfloor;
                    CadViewerToolbarClicked(this, ToolArgsEvent);
                }
            }
            else if (cadMessageType == "MakeCADHTML")
            {
                // Uses the building and floor parsed from the node code in OpenDrawing.
                MakeHTML(currentnode, s_currentbld, s_currentfloor);
            }
            else if (cadMessageType == "MarkConnectedObjects") // Merk alle tilhørende objekter
            {
                // Marks every object linked to the open drawing. For FLOOR it first looks for
                // floors that use this drawing and marks their rooms, otherwise it marks equipment
                // on the drawing (the last two branches use the same equipment query); for PRO it
                // marks land and building handles of projects that use it.
                string sqlel = "";
                if (s_module == "FLOOR") // MERKE ALLE OBJEKTER UNDER ETASJEN
                {
                    // Each count query is a separate round trip; the first one that finds rows
                    // decides whether rooms or equipment are marked.
                    if (HelpClasses.GetDBInt("select count(*) from probldfloor where fm_fsdraw_id = " + s_currentfile_id) > 0)
                    {
                        sqlel = "select r.cad_object_handle from probldrom r, probldfloor f where r.cad_object_handle is not null and r.probld_code = f.probld_code and r.probldfloor_code = f.probldfloor_code and f.fm_fsdraw_id = " + s_currentfile_id;
                    }
                    else if (HelpClasses.GetDBInt("select count(*) from utstyr where fm_fsdraw_id = " + s_currentfile_id) > 0)
                    {
                        sqlel = "select cad_object_handle from utstyr where cad_object_handle is not null and fm_fsdraw_id = " + s_currentfile_id;
                    }
                    else  // Measuring drawing
                    {
                        sqlel = "select cad_object_handle from utstyr where cad_object_handle is not null and fm_fsdraw_id = " + s_currentfile_id;
                    }
                }
                else if (s_module == "PRO") // MERKE ALLE OBJEKTER UNDER PROSJEKT
                {
                    // The union merges handles of land areas and buildings belonging to projects
                    // linked to this drawing and drops duplicate handles.
                    sqlel = "select proland.cad_object_handle from proland inner join pro on proland.pro_code = pro.pro_code where pro.fm_fsdraw_id = " + s_currentfile_id +
                        " union select probld.cad_object_handle from probld inner join pro on probld.pro_code = pro.pro_code where pro.fm_fsdraw_id = " + s_currentfile_id;
                }
                DataTable dt = HelpClasses.GetDataTable(sqlel);
                // Removes legends, closes any text illustration form and clears hilites, so only
                // the connected objects stay marked afterwards.
                UnmarkAllObjects();
                selectedObjects.Clear();
                FSMarkStyle fs = currentmarkstyle;
                if (fs == null)
                    fs = FSMarkStyle.DefaultStyle;
                foundKeys.Clear();
                // The hashtable check marks each handle once, but foundKeys gets one key per row,
                // so a handle returned twice appears twice there.
                foreach (DataRow res in dt.Rows)
                {
                    CadEntityKey key = new CadEntityKey(res[0].ToString());
                    if (!selectedObjects.ContainsKey(key.Handle))
                    {
                        // Mark object
                        MarkObject(key, fs, null, null);

                        selectedObjects.Add(key.Handle, key);
                    }
                    // Keys built from database rows lack the drawing id, so a new key pairs the
                    // handle with s_currentfile_id before it is reported.
                    foundKeys.Add(new CadEntityKey(key.Handle, s_currentfile_id));  // Fix newly selected objects
                }
                UpdateDrawing();  // Update image on screen
                if (OnSelectedEntities != null)  // System related events, such as send to built-in explorer, register things in db etc.
                {
                    // The second argument is the same flag the selection handler fills from
                    // AddToSelection.
                    CadViewerSelectionEventArgs e1 = new CadViewerSelectionEventArgs(foundKeys, true);
                    OnSelectedEntities(this, e1);
                }
            }
            else if (cadMessageType.StartsWith("AddTeam"))
            {
                // Forwards only when the host listens and something is selected; in every other
                // case, including a missing listener, the user sees the MUSTCHOOSEROOM message.
                if (CadViewerToolbarClicked != null && foundKeys.Count > 0)
                {
                    cJTEventArgs cadArgs = new cJTEventArgs();
                    cadArgs.EventType = cadMessageType;
                    cadArgs.EventParameter = cadMessageParameter;
                    cadArgs.EventObject = foundKeys;
                    CadViewerToolbarClicked(sender, cadArgs);
                }
                else
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("MUSTCHOOSEROOM"));
            }
            else if (cadMessageType.Length > 0)
            {
                // Fallback for module-specific buttons: the host receives the type, parameter,
                // selected keys, building and floor.
                if (CadViewerToolbarClicked != null)
                {
                    // Will pass it on to user to fill
                    cJTEventArgs cadArgs = new cJTEventArgs();
                    cadArgs.EventType = cadMessageType;
                    cadArgs.EventParameter = cadMessageParameter;
                    cadArgs.EventObject = foundKeys;
                    cadArgs.EventParameter2 = s_currentbld;
                    cadArgs.EventParameter3 = s_currentfloor;
                    CadViewerToolbarClicked(sender, cadArgs);
                }
            }
        }

        /// <summary>
        /// Returns the drawing to its unillustrated state: selection data and the illustration
        /// registry are emptied, hilites and legends removed from the renderer and the toolbar
        /// controls that depend on them reset.
        /// </summary>
        private void ResetCadDrawing()
        {
            // Clear data
            selectedObjects.Clear();
            foundKeys.Clear();
            ClearCadIllustrations();

            // Clear the renderer
            _renderer.ClearHilites();
            _renderer.ClearCadLegends();
            _renderer.RefreshScreen();

            // With no illustrations left the font combo returns to the default size and is
            // disabled, and Reset stays disabled until something is marked again.
            toolbar.FontSizeComboBox.SelectedItem = defaultFontSize;
            toolbar.FontSizeComboBox.Enabled = false;
            toolbar.SettingsComboBox.SelectedItem = null;
            toolbar.ResetButton.Enabled = false;

            // Defocus button
            toolbar.Focus();
        }

        /// <summary>
        /// Switches the renderer to another layout of the drawing. Illustrations, legends and saved
        /// settings belong to model space, so their toolbar controls are disabled and legends
        /// hidden when leaving "Model", and restored from the current state when returning to it.
        /// </summary>
        private void ChangeCadLayout(string selectedLayoutName)
        {
            // Ignores an empty name, a closed drawing, or the layout already shown.
            if (string.IsNullOrEmpty(selectedLayoutName))
                return;
            if (!IsDrawingOpen())
                return;
            if (_model.CurrentLayoutName == selectedLayoutName)
                return;
            if (_model.CurrentLayoutName == "Model")
            {
                // Leaving model space
                toolbar.FontSizeComboBox.Enabled = false;
                toolbar.SettingsComboBox.Enabled = false;
                toolbar.SaveSettingsButton.Enabled = false;
                toolbar.DeleteSettingsButton.Enabled = false;
                toolbar.ResetButton.Enabled = false;

                // Hide all legend windows for model space drawing
                _renderer.HideCadLegends();
            }
            // The layout name must be set before InitializeGraphics so the renderer rebuilds its
            // graphics for the new layout.
            _model.CurrentLayoutName = selectedLayoutName;
            _renderer.InitializeGraphics();
            if (_model.CurrentLayoutName == "Model")
            {
                // Entering model space
                toolbar.FontSizeComboBox.Enabled = isTextIllustrationActive;
                toolbar.SettingsComboBox.Enabled = toolbar.SettingsComboBox.Items.Count > 0;
                toolbar.SaveSettingsButton.Enabled = true;
                toolbar.DeleteSettingsButton.Enabled = (toolbar.SettingsComboBox.SelectedItem != null);
                toolbar.ResetButton.Enabled = (cadIllustrations.Count > 0) || (_renderer.CadSelectionCount > 0);

                // Show all legend windows for model space drawing
                _renderer.ShowCadLegends();
            }
        }

        /// <summary>
        /// Toggles one layer in the model, redraws, and rebuilds the drop-down so each item's bulb
        /// icon matches the new visibility.
        /// </summary>
        private void ToggleCadLayerVisibility(string layerName)
        {
            _model.ToggleLayerVisibility(layerName);
            _renderer.RefreshScreen();
            UpdateCadLayersDropDownButton();
        }

        /// <summary>
        /// Shows one illustration and its legend on demand, only while model space is shown.
        /// Registration must follow DisplayCadIllustration, because that method skips ids already
        /// registered; repeating the same id later therefore adds no second set of hilites.
        /// Database errors show their DatabaseMessage and other errors their Message.
        /// </summary>
        public void DisplayCadIllustrationAndCadLegend(string cadIllustrationId)
        {
            try
            {
                if (string.IsNullOrEmpty(cadIllustrationId))
                    return;
                if (_model.CurrentLayoutName != "Model")
                    return;
                Cursor.Current = Cursors.WaitCursor;
                bool isTextIllustration;
                DisplayCadIllustration(cadIllustrationId, out isTextIllustration);
                DisplayCadLegend(cadIllustrationId);
                RegisterCadIllustration(cadIllustrationId, isTextIllustration);
                toolbar.FontSizeComboBox.Enabled = isTextIllustrationActive;
                toolbar.ResetButton.Enabled = true;
                _renderer.Refresh();
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage, cStartData.JTAppMainName);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message, cStartData.JTAppMainName);
            }
        }

        /// <summary>
        /// Marks the objects of one illustration unless its id is already registered; in that case,
        /// or for an empty id, isTextIllustration stays false. An illustration counts as text when
        /// its result set has a MARKTYPE column.
        /// </summary>
        private void DisplayCadIllustration(string cadIllustrationId, out bool isTextIllustration)
        {
            isTextIllustration = false;
            if (string.IsNullOrEmpty(cadIllustrationId))
                return;
            if (cadIllustrations.Contains(cadIllustrationId))
                return;
            DataTable dataTable = GetCadIllustrationTable(cadIllustrationId);
            isTextIllustration = dataTable.Columns.Contains("MARKTYPE");
            this.RenderCadIllustration(dataTable);
        }    

        /// <summary>
        /// Builds and runs an illustration query. The command rows for the id and for id + "_X" are
        /// read in code order, so the base row comes before the _X row, and joined with spaces into
        /// one SQL text. Every "_lang" becomes "_" plus the language suffix, for example
        /// "name_lang" becomes "name_no" when the suffix is "no", and FindWhere then replaces the
        /// node key placeholders. An unknown id returns an empty table; a database error throws
        /// DatabaseException.
        /// </summary>
        private DataTable GetCadIllustrationTable(string cadIllustrationId)
        {
            DataTable dt = new DataTable("CadIllustration");
            DataTable dtc = new DataTable();

            // Collect CAD illustration SQL, first for given illustration id, then for "X" extension (used for room height illustrations)
            string illustrsql = string.Format("select command from cadillust where cadillust_code = '{0}' or cadillust_code = '{0}_X' order by cadillust_code", EscapeSqlText(cadIllustrationId));
            string ret = ActiveDatabase.DatabaseHandler.GetDataTable(dtc, illustrsql);
            if (ret != "OK") throw new DatabaseException(ret);

            // No cadillust rows gives an empty table, and the caller then marks nothing.
            if (dtc.Rows.Count == 0) return dt;
            string sqllist = "";
            foreach (DataRow res in dtc.Rows)
            {
                string imp = res["command"].ToString();
                if (sqllist.Length == 0)
                    sqllist = imp;
                else
                    sqllist += " " + imp;
            }
            if (sqllist.Length == 0) return dt;
            sqllist = sqllist.Replace("_lang", "_" + cStartData.LangSuffix);

            sqllist = CadViewer.FindWhere(currentnode, sqllist);
            ret = ActiveDatabase.DatabaseHandler.GetDataTable(dt, sqllist);
            if (ret != "OK") throw new DatabaseException(ret);
            return dt;
        }

        /// <summary>
        /// Opens a legend window for an illustration; settings are passed only when a saved drawing
        /// setting is replayed. Nothing is shown when the legend query returns no rows or no field
        /// descriptions exist for the id.
        /// </summary>
        private void DisplayCadLegend(string cadLegendId, CadLegendSettings cadLegendSettings = null)
        {
            if (string.IsNullOrEmpty(cadLegendId))
                return;

            // Get data set and field descriptions for the legend window
            string cadLegendTitle = "";
            DataTable dt = GetCadLegendTable(cadLegendId, out cadLegendTitle);
            List<CadLegendField> fields = GetCadLegendFields(cadLegendId);
            if (dt.Rows.Count == 0 || fields.Count == 0)
                return;
            _renderer.RenderCadLegend(cadLegendId, cadLegendTitle, fields, dt, cadLegendSettings);
        }

        /// <summary>
        /// Builds and runs the legend query the same way as GetCadIllustrationTable, reading
        /// legendsql instead of command. The title comes from the first row, which is the base id's
        /// row whenever it exists because "ID" sorts before "ID_X".
        /// </summary>
        private DataTable GetCadLegendTable(string cadLegendId, out string cadLegendTitle)
        {
            DataTable dt = new DataTable("CadLegend");
            cadLegendTitle = "";
            DataTable dtc = new DataTable();

            // Collect CAD legend SQL, first for given illustration id, then for "X" extension (used for room height illustrations)
            string legendSql = string.Format("select description, legendsql from cadillust where cadillust_code = '{0}' or cadillust_code = '{0}_X' order by cadillust_code", EscapeSqlText(cadLegendId));
            string retval = ActiveDatabase.DatabaseHandler.GetDataTable(dtc, legendSql);
            if (retval != "OK") throw new DatabaseException(retval);

            if (dtc.Rows.Count == 0) return (dt);
            cadLegendTitle = dtc.Rows[0]["description"].ToString();

            string sqllist = "";
            foreach (DataRow res in dtc.Rows)
            {
                string imp = res["legendsql"].ToString();
                if (sqllist.Length == 0)
                    sqllist = imp;
                else
                    sqllist += " " + imp;
            }
            if (sqllist.Length == 0) return (dt);
            sqllist = sqllist.Replace("_lang", "_" + cStartData.LangSuffix);

            sqllist = CadViewer.FindWhere(currentnode, sqllist);
            retval = ActiveDatabase.DatabaseHandler.GetDataTable(dt, sqllist);
            if (retval != "OK") throw new DatabaseException(retval);
            return dt;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Docks the content control in the lower split panel when content is switched on. Only the
        /// first non-null control passed is kept, later ones are ignored, and it is added to the
        /// panel once, moving the splitter to 800 at that point. Switching content on therefore
        /// needs a control to have been passed at least once.
        /// </summary>
        public void ShowLegendAndContent(Control ctl_content)
        {
            if (cad_content == null && ctl_content != null)
            {
                cad_content = ctl_content;
                cad_content.Dock = DockStyle.Fill;
            }

            // Content view
            if (b_showcontent)
            {
                if (!mainsplit.Panel2.Controls.Contains(cad_content))
                {
                    // Add at selected position under
                    cad_content.Dock = DockStyle.Fill;
                    mainsplit.Panel2.Controls.Add(cad_content);
                    mainsplit.SplitterPosition = 800;
                }
                mainsplit.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Both;
            }
            else
            {
                mainsplit.PanelVisibility = DevExpress.XtraEditors.SplitPanelVisibility.Panel1;
            }
        }

        /// <summary>
        /// Any value other than "On" hides the content panel.
        /// </summary>
        public void ShowContent(string s_param, Control ctl_content)
        {
            if (s_param == "On")
            {
                b_showcontent = true;
            }
            else
            {
                b_showcontent = false;
            }
            ShowLegendAndContent(ctl_content);
        }

        /// <summary>
        /// Lets the host add or remove one object from the selection by handle, for example when
        /// the user picks a row in a list. Adding marks it with the room flag set, removing unmarks
        /// it; the key has no drawing id and foundKeys is not changed.
        /// </summary>
        public void UpdateSelection(string s_handle, bool b_add)
        {
            CadEntityKey key = new CadEntityKey(s_handle);

            if (b_add)
            {
                if (!selectedObjects.ContainsKey(key.Handle))
                {
                    selectedObjects.Add(key.Handle, key);
                }

                SetMarkRoom(true);

                if (currentmarkstyle != null)
                    MarkObject(key, currentmarkstyle, "", null);
                else
                    MarkObject(key, FSMarkStyle.DefaultStyle, "", null);

                SetMarkRoom(false);

            }
            else
            {
                selectedObjects.Remove(key.Handle);
                UnmarkObject(key);
            }
            UpdateDrawing();
        }

        /// <summary>
        /// Returns the live table, so changes by the caller affect the viewer's selection state.
        /// </summary>
        public Hashtable SelectedObjects
        {
            get { return selectedObjects; }
        }

        /// <summary>
        /// Returns the live list of keys from the latest selection.
        /// </summary>
        public List<CadEntityKey> SelectedKeys
        {
            get { return foundKeys; }
        }

        /// <summary>
        /// Setting replaces the table used to filter selections and click searches until the next
        /// OpenDrawing reloads it.
        /// </summary>
        public DataTable ISYEImportedObjects
        {
            get { return null; }
            set { _isyeimportedobjects = value; }
        }

        /// <summary>
        /// Replaces the inherited ContextMenu property with one of type ContextMenuStrip that reads
        /// and writes the base ContextMenuStrip.
        /// </summary>
        public new ContextMenuStrip ContextMenu
        {
            get { return base.ContextMenuStrip; }
            set { base.ContextMenuStrip = value; }
        }

        /// <summary>
        /// Read by MarkObject to decide how the renderer marks the object.
        /// </summary>
        public bool MarkRoom()
        {
            return this.markRoom;
        }

        public void SetMarkRoom(bool markRoom)
        {
            this.markRoom = markRoom;
        } 

        /// <summary>
        /// Reading returns null before the first drawing has created the renderer; writing needs
        /// the renderer to exist.
        /// </summary>
        public string Title
        {
            get
            {
                if (_renderer == null)
                    return null;

                return _renderer.Title;
            }
            set { _renderer.Title = value; }
        }

        public IEnumerable<KeyValuePair<string, string>> TitleProperties
        {
            get
            {
                if (_renderer == null)
                    return null;

                return _renderer.TitleProperties;
            }
            set { _renderer.TitleProperties = value; }
        }

        /// <summary>
        /// Stops the mouse route and empties the toolbar, forgets registered illustrations,
        /// detaches the model from the renderer and disposes it. The renderer is detached first so
        /// it never holds a disposed model; the renderer itself is kept for the next drawing.
        /// </summary>
        public void CloseDrawing()
        {
            SetNoneMode();
            ClearCadIllustrations();
            if (_model != null)
            {
                if (_renderer != null)
                    _renderer.Model = null;
                _model.Dispose();
                _model = null;
            }
        }

        /// <summary>
        /// Opens the drawing with the given fsdraw id for a tree node. Module, building and floor
        /// are taken from the node, the file path comes from the database, and the old drawing is
        /// closed. If the file exists the model is opened, the renderer attached, toolbar lists
        /// filled, navigation mode started and node data loaded; the toolbar update and the
        /// CadDrawingChanged event happen in either case.
        /// </summary>
        public void OpenDrawing(string drawingId, cNodeType jtnode)
        {
            string drawingPath = "";

            // Take module name and parameters from passed node
            currentnode = jtnode;
            // Module FLOOR is the default for qualifying nodes and the lines below override it.
            // Example: category "PRO" qualifies, starts as FLOOR and becomes PRO; "CADPLAN_PRK"
            // qualifies only with parent PROBLDFLOOR and then becomes PRK.
            if (jtnode.ObjectCategory.StartsWith("CADPLAN") && jtnode.ParentCategory == "PROBLDFLOOR" ||
                jtnode.ObjectCategory == "CADPLAN_PRO" || jtnode.ObjectCategory == "PROBLDFLOOR" || jtnode.ObjectCategory == "PRO" || jtnode.ObjectCategory == "CPROCADPLAN"
                || jtnode.ObjectCategory == "FIREDRAWING")
            {
                s_module = "FLOOR";
                if (jtnode.ObjectCategory == "CPROCADPLAN" || jtnode.ISYModule.ToUpper() == "RENHOLD") s_module = "CPRO";
                else if (jtnode.ObjectCategory == "CADPLAN_PRK") s_module = "PRK";
                else if (jtnode.ObjectCategory == "CADPLAN_PRO" || jtnode.ObjectCategory == "PRO") s_module = "PRO";
                else if (jtnode.ObjectCategory == "FIREDRAWING") s_module = "FIREDRAWING";
                // Example: NodeCode "B1->F2" gives building "B1" and floor "F2"; a code without
                // "->", or starting with it, leaves both at their previous values.
                int ind = jtnode.NodeCode.IndexOf("->");
                if (ind > 0)
                {
                    s_currentbld = jtnode.NodeCode.Substring(0, ind);
                    s_currentfloor = jtnode.NodeCode.Substring(ind + 2);
                }
            }
            s_currentfile_id = drawingId;

            try
            {
                // Lookup errors are swallowed, leaving the path empty; File.Exists("") is false,
                // so no new drawing opens while the old one is still closed below.
                ActiveDatabase.DatabaseHandler.GetText("select drawing_name from fsdraw where fsdraw_id = " + drawingId, ref drawingPath);
            }
            catch { }

            // Close old drawing
            CloseDrawing();
            if (File.Exists(drawingPath))
            {
                // Open selected file
                _model = new DrawingModel();
                _model.Open(drawingId, drawingPath);
                // The renderer is created only for the first drawing and reused afterwards.
                if (_renderer == null) CreateRenderer();
                _renderer.Model = _model;
                UpdateCadLayersDropDownButton();
                UpdateCadLayoutComboBox();
                UpdateFontSizeComboBox();
                UpdateCadSettingsComboBox();
                UpdateCadIllustrationsDropDownButton(s_module);
                // Each newly opened drawing starts in pan mode.
                this.SetNavigationMode();

                // Will get matching extra details about imported objects for later reference
                GetImportedObjects(ActiveDatabase.DatabaseHandler, jtnode);
                // Loads a mark style from the floor row when the node is a floor plan.
                GetMarkStyle(ActiveDatabase.DatabaseHandler, jtnode);
                // Set title
                if (jtnode.ObjectCategory == "PROBLDFLOOR" || jtnode.ParentCategory == "PROBLDFLOOR")
                {
                    // For floor nodes with a "building->floor" code the title becomes a fixed text
                    // plus property, building and floor names; otherwise the node name is the
                    // title.
                    if (jtnode.NodeCode.Contains("->"))
                    {
                        string probldcode = jtnode.NodeCode.Substring(0, jtnode.NodeCode.IndexOf("->"));
                        string probldflcode = jtnode.NodeCode.Substring(jtnode.NodeCode.IndexOf("->") + 2);
                        string propname = HelpClasses.GetDBText("select pro.name from pro inner join probld on pro.pro_code = probld.pro_code where probld.probld_code = '" + EscapeSqlText(probldcode) + "'").ToString();
                        string bldname = HelpClasses.GetDBText("select name from probld where probld_code = '" + EscapeSqlText(probldcode) + "'").ToString();
                        string flname = HelpClasses.GetDBText("select description from probldfloor where probld_code = '" + EscapeSqlText(probldcode) + "' and probldfloor_code = '" + EscapeSqlText(probldflcode) + "'").ToString();

                        // Pass on properties
                        System.Collections.Generic.Dictionary<string, string> cp = new System.Collections.Generic.Dictionary<string,string>();
                        // The property entry is added only when a name was found; building and
                        // floor entries are always added, possibly empty.
                        if (propname.Length > 0)
                            cp.Add("Eiendom", propname);
                        cp.Add("Bygning", bldname);
                        cp.Add("Etasje", flname);
                        this.TitleProperties = cp;

                        this.Title = cJTApplicationText.GetUserMessage("ETASJEPLAN");
                    }
                    else
                        this.Title = jtnode.NodeName;
                }
                else
                    this.Title = jtnode.NodeName;
            }
            // Runs even when no file was opened, so the toolbar always reflects the module of the
            // last node.
            toolbar.UpdateToolbar(s_module);
            // The args carry the type "OpenDrawing", the drawing id and the module code.
            CadDrawingChanged?.Invoke(this, new cJTEventArgs("OpenDrawing", drawingId, s_module));
            string curSetting = toolbar.ChosenSetting;
        }

        public void UpdateToolbar(string drawingType)
        {
            toolbar.UpdateToolbar(drawingType);
        }

        private void UpdateFontSizeComboBox()
        {
            // Fills a fixed list of sizes from 6 to 34 in steps of 2 and selects the default "10",
            // which is in the list.
            ToolStripComboBox cmd = toolbar.FontSizeComboBox;
            cmd.Items.Clear();
            cmd.Items.Add("6");
            cmd.Items.Add("8");
            cmd.Items.Add("10");
            cmd.Items.Add("12");
            cmd.Items.Add("14");
            cmd.Items.Add("16");
            cmd.Items.Add("18");
            cmd.Items.Add("20");
            cmd.Items.Add("22");
            cmd.Items.Add("24");
            cmd.Items.Add("26");
            cmd.Items.Add("28");
            cmd.Items.Add("30");
            cmd.Items.Add("32");
            cmd.Items.Add("34");
            cmd.SelectedItem = defaultFontSize;
        }
        // Update strings and graphics for drop down button from database
        private void UpdateCadIllustrationsDropDownButton(string drawingType)
        {
            // Lists the illustrations defined for a drawing type, sorted by description (column 2
            // of the query); each item keeps its cadillust code in Tag, and rows without a
            // description are left out.
            ToolStripDropDownButton x = toolbar.IllustrationsDropDownButton;
            x.DropDown.Items.Clear();

            const string sql = "select cadillust_code, description, icon from cadillust " +
                "where drawing_type = '{0}' and description is not null order by 2";
            DataTable dt = HelpClasses.GetDataTable(string.Format(sql, EscapeSqlText(drawingType)));
            foreach (DataRow dr in dt.Rows)
            {
                ToolStripMenuItem mnu = new ToolStripMenuItem();
                mnu.Image = cFDVImageRes.GetJTImage(dr["icon"].ToString());
                mnu.Text = dr["description"].ToString();
                mnu.Tag = dr["cadillust_code"].ToString();

                x.DropDown.Items.Add(mnu);
            }
        }

        private void UpdateCadLayersDropDownButton()
        {
            // One item per layer, with an icon showing whether the layer is currently visible.
            IList<string> cadLayerNames = _model.GetLayerNames();
            ToolStripDropDownButton x = toolbar.LayersDropDownButton;
            x.DropDown.Items.Clear();
            foreach (string cadLayerName in cadLayerNames)
            {
                bool cadLayerVisible = _model.IsLayerVisible(cadLayerName);
                x.DropDown.Items.Add(cadLayerName,
                    cadLayerVisible ? Properties.Resources.lightbulb_on : Properties.Resources.lightbulb);
            }
        }

        private void UpdateCadLayoutComboBox()
        {
            // Lists the drawing's layouts and selects the one the model currently shows.
            IList<string> cadLayoutNames = _model.GetLayoutNames();
            ToolStripComboBox comboBox = toolbar.LayoutComboBox;
            comboBox.Items.Clear();
            foreach (string cadLayoutName in cadLayoutNames)
            {
                comboBox.Items.Add(cadLayoutName);
            }
            comboBox.SelectedItem = _model.CurrentLayoutName;
        }

        private void UpdateCadSettingsComboBox()
        {
            // Lists saved drawing settings; the text is cleared so no stale name remains, and when
            // the model has no list the method returns with the combo empty.
            ToolStripComboBox comboBox = toolbar.SettingsComboBox;
            comboBox.Items.Clear();
            comboBox.Text = null;
            if (_model.DrawingSettingsList == null)
                return;
            foreach (CadDrawingSettings cadDrawingSettings in _model.DrawingSettingsList)
            {
                comboBox.Items.Add(cadDrawingSettings.Name);
            }
            // The combo is enabled only when settings exist; Delete stays disabled until one is
            // selected.
            comboBox.Enabled = comboBox.Items.Count > 0;
            toolbar.DeleteSettingsButton.Enabled = false;
        }

        // Common support functions for building SQL
        public static string FindWhere(cNodeType jtnode, string s_insql)
        {
            // Produces SQL for the current node. With s_insql it replaces {probld_code},
            // {probldfloor_code}, {pro_code} or {proland_code} in that text; without it, it builds
            // a short where clause. Placeholders are then filled from NodeCode: "B1->F2" gives "
            // probld_code = 'B1' and probldfloor_code = 'F2' ". It returns an empty string when
            // the node category or parent matches no branch, and errors are shown to the user, not
            // rethrown.
            string sql = "";
            try
            {
                // Let's collect the suitable where statement for active data, start in this function if not sql is given - else in the sql builder
                if (jtnode.ObjectCategory.StartsWith("CADPLAN") || jtnode.ObjectCategory == "PROBLDFLOOR" || jtnode.ObjectCategory == "PRO" || jtnode.ObjectCategory == "CPROCADPLAN")
                {
                    if (s_insql != null)  // Building sql
                    {
                        if (jtnode.ParentCategory == "PROBLDFLOOR" || jtnode.ObjectCategory == "PROBLDFLOOR" || jtnode.ObjectCategory == "CPROCADPLAN")
                        {
                            sql = s_insql;
                            sql = sql.Replace("{probld_code}", "p_pkfield1_p");
                            sql = sql.Replace("{probldfloor_code}", "p_pkfield2_p");
                        }
                        else if (jtnode.ParentCategory == "PRO" || jtnode.ParentCategory == "PROGRP")
                        {
                            sql = s_insql;
                            sql = sql.Replace("{pro_code}", "p_objectid_p");
                        }
                        else if (jtnode.ParentCategory == "UTEANL")
                        {
                            sql = s_insql;
                            sql = sql.Replace("{proland_code}", "p_objectid_p");
                        }
                    }
                    else // Quick sql
                    {
                        if (jtnode.ParentCategory == "PROBLDFLOOR" || jtnode.ObjectCategory == "PROBLDFLOOR" || jtnode.ObjectCategory == "CPROCADPLAN")
                        {
                            sql = " probld_code = 'p_pkfield1_p' and probldfloor_code = 'p_pkfield2_p' ";
                        }
                        else if (jtnode.ParentCategory == "PRO" || jtnode.ObjectCategory == "PRO")
                        {
                            sql = " pro_code = 'p_objectid_p' ";
                        }
                        else if (jtnode.ParentCategory == "UTEANL")
                        {
                            sql = " proland_code = 'p_objectid_p' ";
                        }
                    }

                    // Node codes with "->" fill the numbered pkfield placeholders in order; codes
                    // without it fill the single objectid placeholder.
                    int ind = jtnode.NodeCode.IndexOf("->");
                    if (ind > 0)
                    {
                        bool ready = false;
                        string pk = jtnode.NodeCode;
                        int cnt = 1;
                        while (!ready)
                        {
                            string val = jtnode.NodeCode.Substring(0, ind);
                            if (pk.Length > ind + 2)
                                pk = pk.Substring(ind + 2);
                            else
                                ready = true;
                            sql = sql.Replace("p_pkfield" + cnt.ToString() + "_p", EscapeSqlText(val));
                            ind = pk.IndexOf("->");
                            if (ind < 1) ready = true;
                            cnt++;
                        }
                        // After the loop the remaining text after the last separator fills the
                        // next numbered placeholder.
                        if (pk.Length > 0)
                            sql = sql.Replace("p_pkfield" + cnt.ToString() + "_p", EscapeSqlText(pk));
                    }
                    else
                    {
                        // Example: NodeCode "P1" turns " pro_code = 'p_objectid_p' " into "
                        // pro_code = 'P1' ".
                        sql = sql.Replace("p_objectid_p", EscapeSqlText(jtnode.NodeCode));
                    }
                }
            }
            catch (DatabaseException de)
            {
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
            return (sql);
        }

        // Doubles single quotes so a value can be placed inside an SQL string literal
        private static string EscapeSqlText(string value)
        {
            // Example: a'b becomes a''b; null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        // Getting mark style for drawing, if it exists
        private void GetMarkStyle(DatabaseHandler conn, cNodeType jtnode)
        {
            // Loads a mark style from the probldfloor row of a floor node. Only floor plans and
            // floor nodes qualify, and an empty where clause means nothing is read. When a row
            // exists, its first row becomes currentmarkstyle; errors are shown, not rethrown.
            string retval = "OK";
            try
            {
                if (jtnode.ObjectCategory.StartsWith("CADPLAN") && jtnode.ParentCategory == "PROBLDFLOOR" || jtnode.ObjectCategory == "PROBLDFLOOR")
                {
                    // Check if any records exist
                    string whereclause = FindWhere(jtnode, null);
                    if (whereclause.Length > 0)
                    {
                        string strsql = "";
                        if (jtnode.ParentCategory == "PROBLDFLOOR" || jtnode.ObjectCategory == "PROBLDFLOOR")
                        {
                            strsql = "select * from probldfloor where " + whereclause;
                        }
                        if (strsql.Length > 0)
                        {
                            DataTable dt = new DataTable();
                            retval = conn.GetDataTable(dt, strsql);
                            if (retval != "OK") throw new DatabaseException(retval);
                            if (dt.Rows.Count > 0)
                            {
                                DataRow res = dt.Rows[0];

                                // Ok, we have some settings in DB fields - create a temporary mark style
                                currentmarkstyle = new FSMarkStyle(res);
                            }
                        }
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
        }

        // Collect extra active data, maybe colors etc...
        private void GetImportedObjects(DatabaseHandler conn, cNodeType jtnode)
        {
            // Loads the database objects linked to the node into _isyeimportedobjects: rooms for
            // floor nodes, equipment for outdoor areas, land and building handles for projects.
            // The field is reset to null first, and becomes an empty table without columns when no
            // query is chosen, which the selection handler treats as nothing selectable. Errors
            // are shown, not rethrown.
            string retval = "OK";
            try
            {
                _isyeimportedobjects = null;
                if (jtnode.ObjectCategory.StartsWith("CADPLAN") || jtnode.ObjectCategory.StartsWith("CPROCADPLAN") || jtnode.ObjectCategory == "PROBLDFLOOR" || jtnode.ObjectCategory == "PRO")
                {
                    // Check if any records exist
                    string whereclause = FindWhere(jtnode, null);
                    if (whereclause.Length > 0)
                    {
                        string strsql = "";
                        if (jtnode.ParentCategory == "PROBLDFLOOR" || jtnode.ParentCategory == "CPROPROBLD" || jtnode.ParentCategory == "CPROBLDFLOOR" || jtnode.ObjectCategory == "PROBLDFLOOR")
                        {
                            strsql = "select * from probldrom where " + whereclause;
                        }
                        else if (jtnode.ParentCategory == "UTEANL")
                        {
                            strsql = "select * from utstyr where " + whereclause;
                        }
                        else if (jtnode.ParentCategory == "PRO" || jtnode.ObjectCategory == "PRO")
                        {
                            // Union all keeps duplicate handles; the table only serves as a
                            // lookup, so duplicates do not change which handles match.
                            strsql = "select cad_object_handle from proland where " + whereclause + " union all select cad_object_handle from probld where " + whereclause;
                        }

                        _isyeimportedobjects = new System.Data.DataTable();
                        if (strsql.Length > 0)
                        {
                            retval = conn.GetDataTable(_isyeimportedobjects, strsql);
                            if (retval != "OK") throw new DatabaseException(retval);
                        }
                    }
                }
            }
            catch (DatabaseException dbe)
            {
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ExceptionHandling(exc);
            }
        }

        // Mark (draw) an entity in the current drawing
        public void MarkObject(CadEntityKey key, FSMarkStyle markStyle, string legendClass, string[] toolTips)
        {
            // Adds a hilite for one entity. A style with text is drawn as a text label with its
            // sort value; otherwise it gets pen and brush, and the renderer's MarkRoom is set from
            // the viewer flag only for this call and then set back to false. Reset is enabled
            // because something is now marked.
            Brush hiliteBrush = MarkStyleHelper.CreateBrush(markStyle);
            if (markStyle.Text != null)
            {
                _renderer.AddHilite(key.Handle, hiliteBrush, markStyle.Text, markStyle.Sorting);
            }
            else
            {
                Pen hilitePen = MarkStyleHelper.CreatePen(markStyle);
                this._renderer.MarkRoom = MarkRoom();
                _renderer.AddHilite(key.Handle, hilitePen, hiliteBrush);
                this._renderer.MarkRoom = false;
            }
            toolbar.ResetButton.Enabled = true;
        }

        // Unmark (erase mark) an entity
        public void UnmarkObject(CadEntityKey key)
        {
            // Removes only the hilite; callers keep selectedObjects in step themselves.
            _renderer.RemoveHilite(key.Handle);
        }
        public void ClearCurrentIllustrations()
        {
            // Closes the text illustrations form if it is open.
            if (currentillustrations != null)
                currentillustrations.Clear();

            System.Windows.Forms.Form cv = null;
            foreach (System.Windows.Forms.Form f in System.Windows.Forms.Application.OpenForms)
            {
                // The form is only remembered here and closed after the loop, because closing it
                // would change Application.OpenForms while it is being enumerated.
                if (f.Name == "CadTextIllustrationsForm")
                    cv = f;
            }
            if (cv != null)
                cv.Close();
        }

        public void UnmarkAllObjects()
        {
            // Clears legends, the text illustration form and hilites; selectedObjects and
            // foundKeys are left for the caller to clear.
            _renderer.ClearCadLegends();
            ClearCurrentIllustrations();
            _renderer.ClearHilites();
        }

        public void UnmarkAllRooms()
        {
            _renderer.ClearMarkedRooms();
        }

        public void UpdateDrawing()
        {
            // Redraws the renderer; the marking methods do not redraw by themselves, so callers
            // end with this.
            _renderer.RefreshScreen();
        }

        // Call analyze method in drawing and pass back list of info classes...
        public IList<CadEntityInfo> Analyze()
        {
            // Returns null when no drawing is open; otherwise a new Analyzer runs over the current
            // model on each call.
            IList<CadEntityInfo> analyze = null;
            if (_model != null)
            {
                Analyzer analyzer = new Analyzer(_model);
                analyzer.Analyze();
                analyze = analyzer.Results;
            }
            return analyze;
        }

        public void HideCadLegends()
        {
            if (_renderer != null)
            {
                _renderer.HideCadLegends();
            }
        }
        #endregion

        #region Object Selection

        /// <summary>
        /// Raised at the end of every OpenDrawing, whether or not the file could be opened.
        /// </summary>
        public event EventHandler CadDrawingChanged;

        /// <summary>
        /// Receives toolbar events the viewer does not handle itself, plus Reset and ShowContent.
        /// </summary>
        public event EventHandler CadViewerToolbarClicked;

        /// <summary>
        /// Raised when a selection, the first entity in selection mode, or MarkConnectedObjects
        /// produces keys.
        /// </summary>
        public event EventHandler<CadViewerSelectionEventArgs> OnSelectedEntities;

        /// <summary>
        /// Raised with a single key when a double-click finds an entity; the selection is not
        /// changed.
        /// </summary>
        public event EventHandler<CadViewerSelectionEventArgs> OnDoubleClickEntity;

        #endregion

        #region Event Handlers

        private void RendererReportErrorHandler(object sender, ReportErrorEventArgs args)
        {
            try
            {
                // Errors reported by the renderer are shown to the user.
                MessageBox.Show(args.Exception.Message);
            }
            catch (Exception exp)
            {
                cUserMessage.ShowMessage(exp.Message);
            }
        }

        /// <summary>
        /// Handles double-clicks from both mouse routes. The closest entity is searched within the
        /// clicked area among the database objects; when one is found the host gets it as a one-key
        /// list with the drawing id.
        /// </summary>
        private void SelectionMouseRouteDoubleClick(object sender, SelectionEventArg e)
        {
            // Try to find a closest drawing entity
            string foundHandle = _model.FindClosestEntity(
                    e.StartWorldX, e.StartWorldY, e.EndWorldX, e.EndWorldY, _isyeimportedobjects, false);

            // Fire event, also double_click event
            if (!string.IsNullOrEmpty(foundHandle))
            {
                CadEntityKey key = new CadEntityKey(foundHandle, s_currentfile_id);

                if (this.OnDoubleClickEntity != null)
                {
                    List<CadEntityKey> keys = new List<CadEntityKey>();
                    keys.Add(key);
                    var eventArgs = new CadViewerSelectionEventArgs(keys, false);
                    this.OnDoubleClickEntity(this, eventArgs);
                }
            }
        }

        /// <summary>
        /// Handles a finished click or drag in selection mode. In plot-window mode a dragged box
        /// becomes the print area and is printed with no selection. Otherwise a box collects
        /// handles of database objects inside it, or a click takes the closest one; the host is
        /// notified, then each found object is toggled: unmarked if already selected, marked if
        /// not.
        /// </summary>
        private void SelectionMouseRouteSelect(object sender, SelectionEventArg e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (_renderer.SetPlotWindowArea && !e.IsMinium)
                {
                    _renderer.PlotWindowArea = new Teigha.DatabaseServices.Extents2d(e.StartWorldX,
                        e.StartWorldY, e.EndWorldX, e.EndWorldY);
                    _renderer.Print();
                    return;
                }

                // Collects only the keys found by this gesture; foundKeys keeps the previous ones
                // when the gesture adds to the selection.
                List<CadEntityKey> keys = new List<CadEntityKey>();

                // Clear old selection stack if not shift or ctrl
                if (!e.AddToSelection)
                    foundKeys.Clear();

                bool selectmode = false;
                // A box gesture searches everything within it, while a minimal one falls back to
                // the closest entity.
                if (!e.IsMinium)
                {
                    IList<string> foundHandles = _model.FindEntitiesWithin(
                        e.StartWorldX, e.StartWorldY, e.EndWorldX, e.EndWorldY);
                    if (foundHandles != null && foundHandles.Count > 0)
                    {
                        selectmode = true;
                        foreach (string foundHandle in foundHandles)
                        {
                            // Only handles present in the node's database objects are kept; with
                            // no table or an empty one, a box selects nothing.
                            if (_isyeimportedobjects != null && _isyeimportedobjects.Columns.Count > 0 && _isyeimportedobjects.Select("cad_object_handle='" + foundHandle + "'").Length != 0)
                            {
                                keys.Add(new CadEntityKey(foundHandle, s_currentfile_id));
                            }
                        }
                    }
                }
                else
                {
                    // Try to find a closest drawing entity
                    string foundHandle = _model.FindClosestEntity(
                        e.StartWorldX, e.StartWorldY, e.EndWorldX, e.EndWorldY, _isyeimportedobjects, false);
                    if (!string.IsNullOrEmpty(foundHandle))
                        keys.Add(new CadEntityKey(foundHandle, s_currentfile_id));
                }
                if (keys.Count > 0)
                {
                    if (OnSelectedEntities != null)
                    {
                        CadViewerSelectionEventArgs e1 = new CadViewerSelectionEventArgs(keys, e.AddToSelection);
                        OnSelectedEntities(this, e1);
                    }
                    // Selecting one object, then pressing ctrl on empty area will not delet previous selection - this will
                    if (!e.AddToSelection)
                        selectmode = true;
                    if (selectmode)
                    {
                        UnmarkAllRooms();
                        UnmarkAllObjects();
                        selectedObjects.Clear();
                    }

                    foreach (CadEntityKey key in keys)
                    {
                        // A key already selected is toggled off, so Ctrl-clicking a marked room
                        // unmarks it; it still ends up in foundKeys below.
                        if (selectedObjects.ContainsKey(key.Handle))
                        {
                            selectedObjects.Remove(key.Handle);

                            UnmarkObject(key);
                        }
                        else
                        {
                            // We need selected items later...
                            selectedObjects.Add(key.Handle, key);

                            SetMarkRoom(true);
                            if (currentmarkstyle != null)
                            {
                                MarkObject(key, currentmarkstyle, "", null);
                            }
                            else
                            {
                                MarkObject(key, FSMarkStyle.DefaultStyle, "", null);
                            }
                            SetMarkRoom(false);
                        }
                    }

                    foundKeys.AddRange(keys);
                }
                // Redraws even when nothing was found, so removed or cleared marks disappear from
                // the screen.
                UpdateDrawing();
            }
            catch (Exception exp)
			{
				cUserMessage.ShowMessage(exp.Message);
			}
        }

        #endregion

        #region Private Functions

        private void CreateRenderer()
        {

            // Creates the renderer in the holder panel and the two mouse routes that work on it;
            // both routes send double-clicks to the same handler so the host sees them in either
            // mode.
            _renderer = new DrawingRenderer(this);
            _renderer.Dock = DockStyle.Fill;
            // Applies the stored background so a newly created renderer uses the last chosen
            // colour.
            _renderer.BackColor = _rendererBackColor;
            _renderer.ReportError += RendererReportErrorHandler;
            this.rendererHolder.Controls.Add(_renderer);
            _navigationMouseRoute = new NavigationMouseRout(_renderer);
            _selectionMouseRoute = new SelectionMouseRout(_renderer);
            // Selected zones
            _selectionMouseRoute.Select += SelectionMouseRouteSelect;
            _selectionMouseRoute.DoubleClick += SelectionMouseRouteDoubleClick;
            // Navigation need this info so it can zoom and center properly on selected zone
            _navigationMouseRoute.DoubleClick += SelectionMouseRouteDoubleClick;

        }

        /// <summary>
        /// Exports the room outlines of a floor as SVG polygons and shows the scanned points in a
        /// grid dialog. The drawing comes from the floor row, the layer name from the drawing's cad
        /// rule, and the points from cadscan ordered by handle and sequence, so each new handle
        /// starts a new polygon. Nothing happens when the drawing has no rule.
        /// </summary>
        private void MakeHTML(cNodeType jtnode, string probld, string probldfloor)
        {
            // Antager skisse knyttet til etasjen
            string fsdrawid = HelpClasses.GetDBText("select fm_fsdraw_id from probldfloor where probld_code = '" + EscapeSqlText(probld) + "' and probldfloor_code = '" + EscapeSqlText(probldfloor) + "'").ToString();
            string strsql = "select cadrule.* from cadrule inner join fsdraw on cadrule.cadrule_id = fsdraw.cadrule_id where fsdraw.fsdraw_id = " + fsdrawid;
            DataTable dt = HelpClasses.GetDataTable(strsql);
            if (dt.Rows.Count > 0)
            {
                string strsql1 = "select * from cadscan where fsdraw_id = " + fsdrawid + " and cad_entity_layer = '" + EscapeSqlText(dt.Rows[0]["room_nta_layer"].ToString()) + "' order by cad_object_handle, cad_entity_sequence";
                DataTable dt1 = HelpClasses.GetDataTable(strsql1);
                string objid = "";
                string a = "";
                string endsnips = "style=\"fill:lime;stroke:purple;stroke-width:5;fill-rule:nonzero;\" />";
                foreach (DataRow dr in dt1.Rows)
                {
                    // Coordinates are divided by 30 before writing; example: x 375 and y 150
                    // become 12.5 and 5.
                    double d = System.Convert.ToDouble(dr["cad_entity_xpos"]) / 30;
                    double h = System.Convert.ToDouble(dr["cad_entity_ypos"]) / 30;
                    if (objid != dr["cad_object_handle"].ToString())
                    {
                        // A handle change closes the previous polygon's points and style before
                        // opening the next one.
                        if (a.Length > 0) a += "\" " + endsnips;
                        // Commas become dots because ToString uses the current culture, and a
                        // culture with a decimal comma would give "12,5", which SVG cannot read.
                        a = a + "\n<polygon points =\"" + d.ToString().Replace(",", ".") + "," + h.ToString().Replace(",", ".");
                    }
                    else
                        a += " " + d.ToString().Replace(",", ".") + "," + h.ToString().Replace(",", ".");
                    objid = dr["cad_object_handle"].ToString();
                }
                // Closes the last polygon, which the loop leaves open.
                if (a.Length > 0) a += "\" " + endsnips;
                string start = "<svg height=\"210\" width=\"500\" xmlns=\"http://www.w3.org/2000/svg\"\n" +
                "xmlns:xlink=\"http://www.w3.org/1999/xlink\">";
                string stop = "</svg>";
                StreamWriter tw = new StreamWriter("c:\\temp\\cadhtml.html");
                tw.Write(start + a + stop);
                tw.Close();
                dt1.TableName = "cadscan";
                DevExpress.XtraEditors.XtraForm frm = new DevExpress.XtraEditors.XtraForm();
                DevExpress.XtraGrid.GridControl gctl = new DevExpress.XtraGrid.GridControl();
                gctl.Dock = DockStyle.Fill;
                gctl.DataSource = dt1;
                frm.Controls.Add(gctl);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// True only when both renderer and model exist; the toolbar dispatcher checks it before
        /// mode changes and printing.
        /// </summary>
        private bool IsDrawingOpen()
        {
            return (_renderer != null && _model != null);
        }

        /// <summary>
        /// Pan mode: toolbar shows "P", hand cursor, toolbar enabled again after SetNoneMode,
        /// navigation route started.
        /// </summary>
        private void SetNavigationMode()
        {
            this.toolbar.MouseMode = "P";
            _renderer.Cursor = Cursors.Hand;
            if (!this.toolbar.Enabled)
                this.toolbar.Enabled = true;
            this.ActivateMouseRout(_navigationMouseRoute);
        }

        /// <summary>
        /// Selection mode: toolbar shows "S", arrow cursor, selection route started. It also asks
        /// the model for its first entity and, only when a listener exists, reports that one key so
        /// open forms can show it; foundKeys is cleared either way.
        /// </summary>
        public void SetSelectionMode()
        {
            this.toolbar.MouseMode = "S";
            _renderer.Cursor = Cursors.Arrow;
            if (!this.toolbar.Enabled)
                this.toolbar.Enabled = true;
            this.ActivateMouseRout(_selectionMouseRoute);

            // Find first object listed in drawing
            foundKeys.Clear();
            
            string foundHandle = _model.FindFirstEntity();
            if (!string.IsNullOrEmpty(foundHandle) && OnSelectedEntities != null)
            {
                foundKeys.Add(new CadEntityKey(foundHandle, s_currentfile_id));

                // Send found object name to any open forms, eg drawing grid or search for brann
                if (foundKeys.Count > 0)
                {
                    CadViewerSelectionEventArgs e = new CadViewerSelectionEventArgs(foundKeys, false);
                    OnSelectedEntities(this, e);
                }
            }
        }

        /// <summary>
        /// Puts the viewer in no-mode: the toolbar is disabled and its lists emptied only when it
        /// was enabled, so repeated calls do no extra work. The active route is stopped but stays
        /// current, so a later ActivateMouseRout with the same route starts it again.
        /// </summary>
        private void SetNoneMode()
        {
            this.toolbar.MouseMode = "N";
            if (this.toolbar.Enabled)
            {
                this.toolbar.Enabled = false;
                this.toolbar.LayersDropDownButton.DropDown.Items.Clear();
                this.toolbar.LayoutComboBox.Items.Clear();
                this.toolbar.FontSizeComboBox.Items.Clear();
                this.toolbar.FontSizeComboBox.Enabled = false;
                this.toolbar.SettingsComboBox.Items.Clear();
                this.toolbar.SettingsComboBox.Enabled = false;
                this.toolbar.DeleteSettingsButton.Enabled = false;
                this.toolbar.ResetButton.Enabled = false;
            }
            // Inactive mouse-route
            if (this.CurrentMouseRout != null)
                this.CurrentMouseRout.Stop();
        }

        private MouseRout CurrentMouseRout { get; set; }

        /// <summary>
        /// Stops the current route only when a different one is requested and starts the new one
        /// unless it is already active, so choosing the same mode twice does not restart it.
        /// </summary>
        private void ActivateMouseRout(MouseRout mouseRout)
        {
            if ((this.CurrentMouseRout != null) && (this.CurrentMouseRout != mouseRout))
            {
                this.CurrentMouseRout.Stop();
            }
            this.CurrentMouseRout = mouseRout;
            if ((this.CurrentMouseRout != null) && (!this.CurrentMouseRout.IsActive))
            {
                this.CurrentMouseRout.Start();
            }
        }

        private void SaveCadSetting(string oldsetting)
        {
            // Saves the current view under a name chosen in a dialog prefilled with the current
            // setting. A new name is added, stored and shown selected in the combo. An existing
            // name replaces its entry, which moves to the end of the list, and the combo is not
            // rebuilt because the names are unchanged.
            using (CadDrawingDialog cadDrawingDialog = new CadDrawingDialog())
            {
                List<string> settingNames = GetCadDrawingSettingNames();
                cadDrawingDialog.SettingNames = settingNames;
                cadDrawingDialog.SettingName = oldsetting;
                if (cadDrawingDialog.ShowDialog() == DialogResult.OK)
                {
                    string newSettingName = cadDrawingDialog.SettingName;
                    CadDrawingSettings cadDrawingSettings = GetCadDrawingSettings();
                    cadDrawingSettings.Name = newSettingName;
                    if (!settingNames.Contains(newSettingName))
                    {
                        _model.DrawingSettingsList.Add(cadDrawingSettings);
                        _model.SaveCadDrawingSettingsToDb();
                        this.toolbar.UpdateSettingsList(this.GetCadDrawingSettingNames(), newSettingName);
                    }
                    else
                    {
                        CadDrawingSettings cadDrawingSettings2 = _model.DrawingSettingsList.Find(
                            delegate(CadDrawingSettings cds) { return cds.Name == newSettingName; });
                        if (cadDrawingSettings2 != null)
                            _model.DrawingSettingsList.Remove(cadDrawingSettings2);
                        _model.DrawingSettingsList.Add(cadDrawingSettings);
                        _model.SaveCadDrawingSettingsToDb();
                    }
                }
            }
        }

        private List<string> GetCadDrawingSettingNames()
        {
            // Returns an empty list when the model has no settings list.
            List<string> settingNames = new List<string>();
            if (_model.DrawingSettingsList != null)
            {
                foreach (CadDrawingSettings setting in _model.DrawingSettingsList)
                {
                    settingNames.Add(setting.Name);
                }
            }
            return settingNames;
        }

        private CadDrawingSettings GetCadDrawingSettings()
        {
            // Takes a snapshot of the current view: font size when one is selected, the renderer's
            // view settings, and each registered illustration with the settings of its legend
            // window when one with the same id exists.
            CadDrawingSettings settings = new CadDrawingSettings();

            if (!string.IsNullOrEmpty(toolbar.FontSizeSelected))
                settings.FontSize = int.Parse(toolbar.FontSizeSelected);

            settings.CadViewSettings = _renderer.CadViewSettings;
            List<CadIllustrationSettings> cadIllustrationSettings = new List<CadIllustrationSettings>();
            foreach (string cadIllustrationID in cadIllustrations)
            {
                CadIllustrationSettings illSetting = new CadIllustrationSettings();
                illSetting.CadIllustrationID = cadIllustrationID;
                CadLegend cadLegend = _renderer.CadLegends.Find(delegate(CadLegend cl) { return cl.CadLegendId == cadIllustrationID; });
                if (cadLegend != null)
                    illSetting.CadLegendSettings = cadLegend.CadLegendSettings;
                cadIllustrationSettings.Add(illSetting);
            }
            settings.CadIllustrationList = cadIllustrationSettings;
            return settings;
        }

        private void deleteSettingButton_Click(object sender, EventArgs e)
        {
            DeleteCadSetting();
        }

        private void DeleteCadSetting()
        {
            // Deletes the selected setting after a Yes/No question whose default button is No. The
            // list is stored even when no entry matched, and the combo is rebuilt with nothing
            // selected.
            string selectedSettingName = toolbar.GetCurrentSetting();
            if (selectedSettingName == null)
                return;
            DialogResult dr = MessageBox.Show(string.Format("Ønsker du å slette visningsoppsettet \"{0}\" fra databasen?", selectedSettingName),
                Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (dr == DialogResult.Yes)
            {
                CadDrawingSettings settings = _model.DrawingSettingsList.Find(
                    delegate(CadDrawingSettings cds) { return cds.Name == selectedSettingName; });
                if (settings != null)
                    _model.DrawingSettingsList.Remove(settings);
                _model.SaveCadDrawingSettingsToDb();
                this.toolbar.UpdateSettingsList(this.GetCadDrawingSettingNames(), null);
            }
        }

        private void DisplayCadIllustration(out bool isTextIllustration)
        {
            isTextIllustration = false;
            
        }
        private void RenderCadIllustration(DataTable cadIllustrationTable)
        {
            // Marks every row of an illustration result. Rows without a handle are skipped; a
            // MARKTYPE column switches to the text form of FSMarkStyle. The rows must have
            // CAD_OBJECT_HANDLE and LEGEND_TITLE columns, and the room flag is left as it is,
            // normally false.
            bool isTextIllustration = cadIllustrationTable.Columns.Contains("MARKTYPE");
            foreach (DataRow dr in cadIllustrationTable.Rows)
            {
                string handle = FSConvert.ToString(dr["CAD_OBJECT_HANDLE"]);
                if (!string.IsNullOrEmpty(handle))
                {
                    CadEntityKey key = new CadEntityKey(handle);
                    FSMarkStyle markStyle;
                    if (isTextIllustration)
                        markStyle = new FSMarkStyle(dr, true);
                    else
                        markStyle = new FSMarkStyle(dr);
                    string legendClass = FSConvert.ToString(dr["LEGEND_TITLE"]);
                    MarkObject(key, markStyle, legendClass, null);
                }
            }
        }

        private List<CadLegendField> GetCadLegendFields(string cadLegendId)
        {
            // Reads the legend field list for one id, picking the caption column for the current
            // language, for example overskrift_no when the suffix is "no", in indeks order. Field
            // types map to legend types: "desimal1" becomes a number formatted "n1", "number_cur"
            // a number formatted "n2", and "_ro" variants map like their base type. Any unknown
            // type becomes text, and a field is visible only when vis is "J".
            string strsql = string.Format("select overskrift_{0} as caption, feltnavn as field_name, felttype as field_type, dspsql, vis as visible from listledetekster where listtype = 'DETAIL' and listnavn = '{1}' order by indeks", cStartData.LangSuffix, EscapeSqlText(cadLegendId));
            DataTable dt = HelpClasses.GetDataTable(strsql);
            List<CadLegendField> fields = new List<CadLegendField>();
            foreach (DataRow dr in dt.Rows)
            {
                CadLegendField field = new CadLegendField();
                field.Caption = dr["caption"].ToString();
                field.Name = dr["field_name"].ToString();
                field.ColumnName = field.Name;
                string fieldtype = dr["field_type"].ToString().ToLower();
                if (fieldtype == "checkbox" || fieldtype == "checkbox_ro")
                    field.FieldType = CadLegendFieldType.CheckBox;
                else if (fieldtype == "date" || fieldtype == "date_ro")
                    field.FieldType = CadLegendFieldType.Date;
                else if (fieldtype == "desimal" || fieldtype == "desimal_ro")
                    field.FieldType = CadLegendFieldType.Number;
                else if (fieldtype == "desimal0")
                {
                    field.FieldType = CadLegendFieldType.Number;
                    field.Format = "n0";
                }
                else if (fieldtype == "desimal1")
                {
                    field.FieldType = CadLegendFieldType.Number;
                    field.Format = "n1";
                }
                else if (fieldtype == "desimal2" || fieldtype == "desimal2_ro")
                {
                    field.FieldType = CadLegendFieldType.Number;
                    field.Format = "n2";
                }
                else if (fieldtype == "number" || fieldtype == "number_ro")
                    field.FieldType = CadLegendFieldType.Number;
                else if (fieldtype == "number_cur" || fieldtype == "number_cur_ro" || fieldtype == "number_dec2")
                {
                    field.FieldType = CadLegendFieldType.Number;
                    field.Format = "n2";
                }
                else if (fieldtype == "style")
                    field.FieldType = CadLegendFieldType.Style;
                else if (fieldtype.StartsWith("tekst") || fieldtype.StartsWith("text"))
                    field.FieldType = CadLegendFieldType.Text;
                else
                    field.FieldType = CadLegendFieldType.Text;
                field.Visible = (dr["visible"].ToString() == "J");
                fields.Add(field);
            }
            return fields;
        }

        private void DisplayCadDrawingSettings(string settingName)
        {
            // Replays a saved drawing setting: an unknown name does nothing. Illustrations,
            // hilites and legends are cleared first, then font size and view settings are restored
            // and each stored illustration is drawn, its legend opened with its saved window
            // settings and registered, in the saved order. Clearing the registry first is what
            // lets DisplayCadIllustration draw ids that were shown before.
            CadDrawingSettings cadDrawingSettings = _model.DrawingSettingsList.Find(
                delegate(CadDrawingSettings cds) { return cds.Name == settingName; });

            if (cadDrawingSettings == null)
                return;
            Cursor.Current = Cursors.WaitCursor;
            // Erase illustrations, hilites, and legends
            ClearCadIllustrations();
            _renderer.ClearHilites();
            _renderer.ClearCadLegends();

            // Old font size
            toolbar.FontSizeSelected = cadDrawingSettings.FontSize.ToString();
            _renderer.CadViewSettings = cadDrawingSettings.CadViewSettings;
            foreach (CadIllustrationSettings cadIllustrationSettings in cadDrawingSettings.CadIllustrationList)
            {
                bool isTextIllustration;
                DisplayCadIllustration(cadIllustrationSettings.CadIllustrationID, out isTextIllustration);
                DisplayCadLegend(cadIllustrationSettings.CadIllustrationID, cadIllustrationSettings.CadLegendSettings);
                RegisterCadIllustration(cadIllustrationSettings.CadIllustrationID, isTextIllustration);
                toolbar.FontSizeComboBox.Enabled = isTextIllustrationActive;
                toolbar.ResetButton.Enabled = true;
            }
            _renderer.Refresh();
            _renderer.RefreshScreen();
        }

        public void RegisterCadIllustration(string cadIllustrationID, bool isTextIllustration)
        {
            // A duplicate id is ignored; the text flag can only be switched on here, never off.
            if (cadIllustrations.Contains(cadIllustrationID))
                return;
            cadIllustrations.Add(cadIllustrationID);
            if (isTextIllustration)
            {
                isTextIllustrationActive = true;
            }
        }

        private void ClearCadIllustrations()
        {
            // Only forgets the registered ids and the text flag; callers remove the hilites and
            // legends from the renderer themselves.
            cadIllustrations.Clear();
            isTextIllustrationActive = false;
        }

        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            // Managed cleanup runs only when disposing: the model is disposed, the current route
            // is stopped before both routes are disposed, and the renderer, being a child control,
            // is disposed by the base call.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();

                if (_model != null)
                {
                    _model.Dispose();
                    _model = null;
                }

                // Inactive mouse-route
                if (this.CurrentMouseRout != null)
                    this.CurrentMouseRout.Stop();


                if (_navigationMouseRoute != null)
                {
                    _navigationMouseRoute.Dispose();
                    _navigationMouseRoute = null;
                }
                if (_selectionMouseRoute != null)
                {
                    _selectionMouseRoute.Dispose();
                    _selectionMouseRoute = null;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the renderer holder and places it in the split container's first panel, which is
        /// why the constructor builds mainsplit before calling this.
        /// </summary>
        private void InitializeComponent()
        {
            this.rendererHolder = new DevExpress.XtraEditors.PanelControl();
            this.SuspendLayout();
            // 
            // rendererHolder
            // 
            this.rendererHolder.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rendererHolder.Location = new System.Drawing.Point(0, 0);
            this.rendererHolder.Name = "rendererHolder";
            this.rendererHolder.Size = new System.Drawing.Size(571, 395);
            this.rendererHolder.TabIndex = 1;
            this.mainsplit.Panel1.Controls.Add(this.rendererHolder);
            // 
            // CadViewer
            // 
            this.Name = "CadViewer";
            this.Size = new System.Drawing.Size(571, 420);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
