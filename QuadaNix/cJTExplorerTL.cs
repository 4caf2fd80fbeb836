/*
 * Hosts an explorer panel that places a navigator tree, a list grid, a detail form and other
 * viewers (home page, admin panel, detail view, web browser, CAD, BIM) into a container of one to
 * three panels, and routes the user's commands among them. Commands enter through ExplorerEvent,
 * which splits a "Name_Param" event type and hands off to UpdateFromTree, UpdateFromList,
 * UpdateListGridFromSearch, ChangeExplorer and others. The layout is held in string fields,
 * chiefly s_currentview, s_panelview and s_listview. Code changes these fields and then calls
 * PanelSetup, which rebuilds the panels from them. The active tree, list and detail nodes are
 * shared by these methods and decide what the detail form shows. CheckDetailForm offers to save
 * pending edits before a selection moves, and BeforeClose writes the window layout to the user
 * table.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Reflection;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid;
using System.Data;
using System.Windows.Forms.Integration;
using CommonUserControls;
using GalbeLor;
using FDVSQL;
using FDVSQL.BIM;
using FDVLib;
using WelriLix;
using FDVUserMessage;
using QuadaNix;
using CommonLibraries.NorbeVo.View;
using CommonLibraries.NorbeVo.IFCModel;
using System.Data.Common;
using CommonLibraries.DatabaseManager;
using System.ComponentModel;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// InitializeJTExplorer must run before any other public member, because almost every method
    /// dereferences jtcontain, which only that method creates. The panel talks to its host only
    /// through the four events below and the CloseDataSaved and TimeMessage properties.
    /// </summary>
    public class cJTExplorerTL : PanelControl
    {
        /// <summary>
        /// Raised only by the "Exit" command, after BeforeClose. It carries the selected rows when
        /// EventParameter is "Return" or "Return_Revisions", and it is not raised when the revision
        /// choice is declined.
        /// </summary>
        public event EventHandler jtexpl_closes;
        /// <summary>
        /// Receives ActiveNodeChanged, ListGridChanged, NavGroupChanged and ShowSearchButtons
        /// notices, each command handled by ChangeExplorer, and the final state at the end of
        /// ExplorerEvent. Every raise is guarded by a null check, so the panel works with no
        /// subscriber.
        /// </summary>
        public event EventHandler jtmainmenuupdate;
        /// <summary>
        /// Raised with event type "DetailViewSaved" after a "Save" command succeeds or comes from
        /// the tree or the list.
        /// </summary>
        public event EventHandler jtcurrentdetailviewsaved;
        /// <summary>
        /// Status bar updates use the event types "List", "Search", "Debug", "Home" and
        /// "ListSelectionChanged". The parameter is a row count or a text.
        /// </summary>
        public event EventHandler jtupdatestatusbar;

        /// <summary>
        /// Holds "Tree" or "List", as set by UpdateFromTree, UpdateFromList and
        /// UpdateListGridFromSearch. The default routing in ExplorerEvent reads it to choose the
        /// control that gets an unhandled command. The start value matches neither, so the first
        /// command goes to the final branch.
        /// </summary>
        private string s_focusedcontrol = "Null";
        /// <summary>
        /// Set on every ExplorerEvent to the sending control's Name, or to "MainMenu". The routing
        /// compares it with "ctl_list" and "ctl_tree", and the "Save" command treats those two
        /// senders as already saved.
        /// </summary>
        private string s_eventcontrol = "Null";
        /// <summary>
        /// Becomes true only when BeforeClose finishes without an exception. The host reads it
        /// through CloseDataSaved.
        /// </summary>
        private bool b_closedatasaved = false;
        /// <summary>
        /// Toggled by the "CadView" command. While it is false, NewViewType does not look up CAD
        /// handles, so nodes never open the CAD view through a handle.
        /// </summary>
        private bool b_markcadobject = true;
        /// <summary>
        /// Toggled by the "BIMView" command. While it is false, NewViewType skips the first BIM
        /// model lookup and leaves s_currentbimfile_id unchanged.
        /// </summary>
        private bool b_markbimobject = true;
        /// <summary>
        /// False only while search or list results are injected into the grid. A "Refresh" command
        /// during that time skips the tree refresh.
        /// </summary>
        private bool b_updatetree = true;
        /// <summary>
        /// Written by NewViewType for each tree node. PanelSetup and UpdateFromTree navigate the
        /// web viewer to it.
        /// </summary>
        private string s_currenturl = "";
        /// <summary>
        /// CAD object handle of the current node. When it is not empty, UpdateFromTree marks it in
        /// the drawing.
        /// </summary>
        private string s_currentcadhandle = "";
        /// <summary>
        /// Id of the drawing to open in the CAD view. NewViewType sets it, and it can be "0" for
        /// drawing categories with no file.
        /// </summary>
        private string s_currentcadfile_id = "";
        /// <summary>
        /// BIM model id chosen for the current node. Together with s_previousbimfile_id, it decides
        /// whether the viewer reloads its model.
        /// </summary>
        private string s_currentbimfile_id = "";
        /// <summary>
        /// Id of the model that the BIM viewer holds now. It is updated after every BIM selection,
        /// so equal ids skip a reload.
        /// </summary>
        private string s_previousbimfile_id = "";

        /// <summary>
        /// The host window. BeforeClose casts it to Form to read its position and size. The skin
        /// and language commands cast it to ISYMain.
        /// </summary>
        private object mainobject;
        /// <summary>
        /// Navigator container that owns the splitters, the headers and the tree (nav_main). Every
        /// view change places its controls into this container's left, middle or right panel.
        /// </summary>
        private cJTNavBarContainer jtcontain;

        /// <summary>
        /// Wrapper for the detail form and its optional invoice toolbar. PanelSetup moves the
        /// wrapper whole between the middle and the right panel.
        /// </summary>
        private cJTPanelControl pan_detformpanel;
        /// <summary>
        /// Wrapper for the current home page. PanelSetup swaps pages inside it.
        /// </summary>
        private cJTPanelControl pan_homepanel;
        /// <summary>
        /// Wrapper for the admin panel, created with AutoScroll for tall content.
        /// </summary>
        private cJTPanelControl pan_adminpanel;
        /// <summary>
        /// Wrapper for the detail view panel.
        /// </summary>
        private cJTPanelControl pan_detailviewpanel;

        /// <summary>
        /// Current home page. Earlier pages are kept in ht_homepanels by their Name.
        /// </summary>
        private cJTHome pan_viewhome;
        /// <summary>
        /// Created on the first switch to the Admin view and kept afterwards.
        /// </summary>
        private cJTAdminPanel pan_viewadmin;
        /// <summary>
        /// Created during initialization, and again by PanelSetup if it is null.
        /// </summary>
        private ISYDetailViewPanel pan_detailview;
        /// <summary>
        /// Created on the first WebView layout and reused afterwards.
        /// </summary>
        private cJTWebBrowser web_viewer;
        /// <summary>
        /// Created on the first CadView layout and disposed in BeforeClose.
        /// </summary>
        private Egenskapsbilder.ISYCadControl cad_control;
        /// <summary>
        /// Holds the BIM viewer under the name "bim_viewer" and the info panel under "bim_info".
        /// Both names are looked up by name.
        /// </summary>
        private cJTPanelControl bim_panel;
        /// <summary>
        /// The one list grid, created by ShowList and reused for tree, search and edit lists.
        /// </summary>
        private cJTListGrid ctl_listgrid;
        /// <summary>
        /// The form currently shown in pan_detformpanel. UpdateDetailForm replaces it and disposes
        /// the old one.
        /// </summary>
        private cForm ctl_detform;
        /// <summary>
        /// Invoice toolbar. It exists only while an invoice form is shown.
        /// </summary>
        private cJTDevExToolStrip det_tstr;

        /// <summary>
        /// Name of the active view, for example Home, Folders, TreeList, TreeDetail, ListDetail,
        /// List, ListEdit, Search, ShowSearch, SearchDetails, DetailView, Admin, WebView, CadView,
        /// BIMView or DravoRiaList. "New" matches no view, so the next comparison always differs.
        /// </summary>
        private string s_currentview;
        /// <summary>
        /// Which home page to show: "Home", "Module", "TreeList", "Renhold", "OBJECTHOME_" plus a
        /// node code, or the active module name. PanelSetup compares it with pan_viewhome.Name to
        /// decide whether to swap pages.
        /// </summary>
        private string s_currenthometype;
        /// <summary>
        /// Non-null only after MyPageSetupChanged, and cleared again by the Minemapper module
        /// switch. While it is set, every Home request builds a fresh page named after these
        /// parameters.
        /// </summary>
        private string s_setuphomeparams;
        /// <summary>
        /// Passed on as EventParameter3 when a TreeList module switch happens in the Jobbplan
        /// module.
        /// </summary>
        private string s_currentjptype;
        /// <summary>
        /// The user's layout choice, such as ShowTreeListDetail, ShowTreeList, ShowTreeDetail,
        /// ShowListDetail, ShowList or ShowEditList. BeforeClose stores it in the panelsetup
        /// column, and InitializeJTExplorer reads it back through cJTWinLayout.PanelView.
        /// </summary>
        private string s_panelview;
        /// <summary>
        /// Explorer type given to InitializeJTExplorer. It fixes the start layout, the checks on
        /// rows returned by "Exit" and whether BeforeClose stores the layout.
        /// </summary>
        private string s_expltype;
        /// <summary>
        /// Starts from the user's start data, and the WebView command toggles it. While it is true,
        /// every node is checked for a URL.
        /// </summary>
        private bool b_showweb;
        /// <summary>
        /// Reset at the start of each ExplorerEvent. UpdateFromTree sets it when it completes.
        /// </summary>
        private bool b_treeupdatedwhennavchanged;
        private static string s_exptypeStatic;
        /// <summary>
        /// "Details" or "Thumbnails". ShowList passes it to the grid.
        /// </summary>
        private string s_listview = "Details";
        /// <summary>
        /// Cache of home pages by name. It is created on the first page swap.
        /// </summary>
        private System.Collections.Hashtable ht_homepanels;

        /// <summary>
        /// Key of the object the list was last loaded for. Search results use "6-LASTSEARCH-M".
        /// </summary>
        private string s_currentobjectinlist;
        /// <summary>
        /// Node last selected in the tree. Module switches, "Refresh" and "Rename" clear it. It
        /// supplies the node for the CAD and BIM views.
        /// </summary>
        private FDVSQL.cNodeType active_tree_node;
        /// <summary>
        /// Node of the grid row that the detail form follows. UpdateListGridFromTree and
        /// UpdateFromList compare against it to avoid rebuilding the form.
        /// </summary>
        private FDVSQL.cNodeType active_list_node;
        /// <summary>
        /// Node the detail form was last built for, or null. The default routing in ExplorerEvent
        /// uses it to pass commands along with a node.
        /// </summary>
        private FDVSQL.cNodeType active_detail_node;
        /// <summary>
        /// Header label that exists only for the "List" explorer type. ShowDataForNode puts the
        /// node's name in it.
        /// </summary>
        private cJTLabel lab_header;
        /// <summary>
        /// Number of panels the layout wants (1, 2 or 3). PanelSetup sets it and passes it to the
        /// container only when it changes.
        /// </summary>
        private int i_panels;
        /// <summary>
        /// Startup timings, built up during initialization and read through TimeMessage.
        /// </summary>
        private string timemessage = "";
        private BackgroundWorker backGroundWorker;
        /// <summary>
        /// Guards the KPI worker so that it runs at most once at a time.
        /// </summary>
        private bool ssbBgwStarted = false;

        /// <summary>
        /// The constructor only removes the border. The panels, the container and the start view
        /// come from InitializeJTExplorer.
        /// </summary>
        public cJTExplorerTL()
            : base()
        {
            this.BorderStyle = BorderStyles.NoBorder;
        }

        /// <summary>
        /// The toolbar is created once and then only re-added. UpdateDetailForm disposes it for
        /// forms other than invoices.
        /// </summary>
        private void AddDetToolbar(FDVSQL.cNodeType jtnode)
        {
            // The toolbar keeps the node of its first call, and later calls reuse it even for
            // another node.
            if (det_tstr == null)
            {
                this.det_tstr = new cJTDevExToolStrip(ActiveDatabase.DatabaseHandler, "FORM", "Get", jtnode);
                det_tstr.ItemClicked += new EventHandler(det_tstr_ItemClicked);
                this.det_tstr.Dock = DockStyle.Top;
            }
            // The check prevents a second copy of the toolbar in the panel when the same invoice
            // form type is shown again.
            if (!pan_detformpanel.Controls.Contains(det_tstr))
            {
                this.pan_detformpanel.Controls.Add(this.det_tstr);
            }
        }
        private void det_tstr_ItemClicked(object sender, EventArgs e)
        {
            // The Tag of the clicked toolbar item carries the command name, for example a print or
            // save command.
            string s_type = ((ItemClickEventArgs)e).Item.Tag.ToString();

            // The toolbar itself is the sender, so ExplorerEvent records its Name as
            // s_eventcontrol.
            ExplorerEvent(sender, new cJTEventArgs(s_type));
        }
        /// <summary>
        /// The grid is created on first use. Every later call only reapplies the list style from
        /// s_listview.
        /// </summary>
        private void ShowList()
        {
            // The grid is built once and reused, so its handlers are attached only once.
            if (ctl_listgrid == null)
            {
                ctl_listgrid = new cJTListGrid(ActiveDatabase.DatabaseHandler);
                ctl_listgrid.Name = "ctl_list";
                ctl_listgrid.Dock = DockStyle.Fill;
                // Grid updates enter ExplorerEvent like menu commands, so list selections travel
                // the same dispatch path.
                ctl_listgrid.jtlistgridupdated += new EventHandler(ExplorerEvent);
                // Grid requests (currently "FindTreeNode") go to a handler that first saves the
                // detail form.
                this.ctl_listgrid.jtlistgridperformevent += new EventHandler(this.ctl_listgrid_jtlistgridperformevent);
            }
            ctl_listgrid.SetViewType(s_listview);
        }
        /// <summary>
        /// Each call creates a new detail view and adds it to pan_detailviewpanel. It runs at
        /// initialization and again from PanelSetup only while pan_detailview is null.
        /// </summary>
        private void CreateISYDetailViewPanel()
        {
            pan_detailview = new ISYDetailViewPanel(ActiveDatabase.DatabaseHandler);
            // Changes made in the detail view go to the navigator's user tree through
            // pan_detailview_jtdetailviewpanelchanged.
            pan_detailview.jtadminpanelchanged += new EventHandler(this.pan_detailview_jtdetailviewpanelchanged);

            pan_detailview.Dock = DockStyle.Fill;
            pan_detailviewpanel.Controls.Add(pan_detailview);
        }
        /// <summary>
        /// Restores splitter positions from the saved layout for 2 or 3 panels. Failures are
        /// ignored, so a bad stored value cannot break the layout.
        /// </summary>
        private void SetSplitPosition()
        {
            try
            {
                // With one panel no splitter is set. With three panels, both the tree splitter and
                // the list and detail splitter are restored.
                if (this.i_panels == 3)
                {
                    this.jtcontain.ctl_main_splitcontainer.SplitterPosition = cJTWinLayout.SplitPosTree;
                    this.jtcontain.ctl_list_det_splitter.SplitterPosition = cJTWinLayout.SplitPosList;
                }
                else if (this.i_panels == 2)
                {
                    // With two panels, only the main splitter moves, and its stored value depends
                    // on the view. Example: in the Search view it takes SplitPosSearch, in
                    // ListDetail SplitPosList, and in any other view SplitPosTree.
                    if (s_currentview == "Search")
                    {
                        this.jtcontain.ctl_main_splitcontainer.SplitterPosition = cJTWinLayout.SplitPosSearch;
                    }
                    else if (s_currentview == "ListDetail")
                    {
                        this.jtcontain.ctl_main_splitcontainer.SplitterPosition = cJTWinLayout.SplitPosList;
                    }
                    else
                    {
                        this.jtcontain.ctl_main_splitcontainer.SplitterPosition = cJTWinLayout.SplitPosTree;
                    }
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Hides the navigator panel of the container. It works only after InitializeJTExplorer has
        /// built the container.
        /// </summary>
        public void HideNavigator()
        {
            this.jtcontain.ToggleNavigator(false);
        }
        /// <summary>
        /// Builds the panels and the navigator container for the given explorer type. The type
        /// fixes the start view, the panel layout and the module. Unknown types get neither, and
        /// the container is still added. Errors are shown and not rethrown. The elapsed time is
        /// stored at the front of TimeMessage.
        /// </summary>
        public void InitializeJTExplorer(object mainobj, string s_type)
        {
            // Start of the timing that is prepended to timemessage at the end.
            DateTime StartTime = System.DateTime.Now;
            try
            {
                // The type and host are stored first, because cJTHome and BeforeClose read them
                // later.
                s_expltype = s_type;
                mainobject = mainobj;
                // The user's setting decides whether nodes with a URL open in the web view from
                // the start.
                b_showweb = cStartData.ShowObjectURLInExplorer;

                // All four wrapper panels are built before any view is chosen, so PanelSetup can
                // place any of them later.
                pan_detformpanel = new cJTPanelControl();
                pan_detformpanel.Dock = DockStyle.Fill;
                pan_detformpanel.BorderStyle = BorderStyles.NoBorder;
                pan_detformpanel.Padding = new Padding(10);
                pan_detformpanel.Name = "pan_detformpanel";
                pan_detformpanel.Font = FDVLib.cJTFonts.JTFont;

                pan_homepanel = new cJTPanelControl();
                pan_homepanel.Dock = DockStyle.Fill;
                pan_homepanel.BorderStyle = BorderStyles.NoBorder;
                pan_homepanel.Name = "pan_homepanel";
                pan_homepanel.Font = FDVLib.cJTFonts.JTFont;

                pan_adminpanel = new cJTPanelControl();
                pan_adminpanel.Dock = DockStyle.Fill;
                pan_adminpanel.BorderStyle = BorderStyles.NoBorder;
                pan_adminpanel.Name = "pan_adminpanel";
                pan_adminpanel.Font = FDVLib.cJTFonts.JTFont;
                pan_adminpanel.AutoScroll = true;

                pan_detailviewpanel = new cJTPanelControl();
                pan_detailviewpanel.Dock = DockStyle.Fill;
                pan_detailviewpanel.BorderStyle = BorderStyles.NoBorder;
                pan_detailviewpanel.Name = "pan_adminpanel";
                pan_detailviewpanel.Font = FDVLib.cJTFonts.JTFont;
                pan_detailviewpanel.AutoScroll = true;

                // The detail view is built here already, so CheckDetailForm and BeforeClose find
                // pan_detailview set from the start.
                CreateISYDetailViewPanel();

                // The container gets the same type, which it can use to choose its own navigator
                // setup.
                jtcontain = new cJTNavBarContainer(true, s_type);
                // Navigator changes re-enter ExplorerEvent.
                jtcontain.jtnavigatorchanged += new EventHandler(ExplorerEvent);
                // Module changes go to jtcontain_isymodulechanged, which tells the main menu about
                // object model groups.
                jtcontain.isymodulechanged += new EventHandler(jtcontain_isymodulechanged);

                cJTPanelControl pan_header = null;
                // The media and document picker types start in Folders with a tree and list
                // layout, limited to the images module.
                if (s_type == "JTMedia" || s_type == "JTMediaS")
                {
                    s_currentview = "Folders";
                    s_panelview = "ShowTreeList";
                    this.jtcontain.SetPanels(2);
                    this.jtcontain.SetModule("Bilder");
                    this.jtcontain.ShowNavigator(true);
                }
                else if (s_type == "JTDocS")
                {
                    // Same layout as the media picker, but limited to the documents module.
                    s_currentview = "Folders";
                    s_panelview = "ShowTreeList";
                    this.jtcontain.SetPanels(2);
                    this.jtcontain.SetModule("Dokumenter");
                    this.jtcontain.ShowNavigator(true);
                }
                else if (s_type == "FENRIVIO" || s_type == "JTEiendom" || s_type == "ISYEiendom" ||
                                                        s_type == "ISYPark" || s_type == "JTRCM" || s_type == "JTMaledata" || s_type == "JTMyPageSetup")
                {
                    // The main application types start on the home page. PanelSetup at the end
                    // builds the saved or default layout around it.
                    s_currentview = "Home";
                    // A layout saved by the user takes precedence over the default three-panel
                    // layout.
                    if (cJTWinLayout.PanelView != null && cJTWinLayout.PanelView.Length > 0)
                    {
                        s_panelview = cJTWinLayout.PanelView;
                    }
                    else
                    {
                        s_panelview = "ShowTreeListDetail";
                    }

                    // Two panels for the home start. PanelSetup later sets three panels when
                    // Folders is shown with ShowTreeListDetail.
                    this.jtcontain.SetPanels(2);
                    if (s_type == "JTMyPageSetup")
                    {
                        this.jtcontain.SetModule("MyPageSetup");
                    }
                    else
                    {
                        this.jtcontain.SetModule("Minemapper");
                    }
                    try
                    {
                        // The page is built here with home type "Home", so the first PanelSetup
                        // finds pan_viewhome.Name equal to s_currenthometype and keeps it.
                        if (this.pan_viewhome == null)
                        {
                            pan_viewhome = new cJTHome(ActiveDatabase.DatabaseHandler, s_expltype, "Home", null);
                            pan_viewhome.Name = "Home";
                            s_currenthometype = "Home";

                            pan_viewhome.Dock = DockStyle.Fill;
                            pan_viewhome.homeclick += new EventHandler(ExplorerEvent);
                            // The home page's own startup timing is appended line by line.
                            timemessage = timemessage + pan_viewhome.TimeMessage + "\r\n";
                        }
                        // An error while building the home page is shown, and the navigator is
                        // still displayed below.
                        pan_homepanel.Controls.Add(pan_viewhome);
                    }
                    catch (Exception e)
                    {
                        cUserMessage.ShowMessage("JTError in ShowHome " + e.Message);
                    }
                    // The navigator is shown only for the picker and main types. The list-only
                    // types leave it as the container starts it.
                    this.jtcontain.ShowNavigator(true);
                }
                else if (s_type == "ListDetail")
                {
                    // A separate list window (opened from "ShowCurrentListInWindow") uses two
                    // panels, the grid on the left and the detail form in the middle.
                    s_currentview = "ListDetail";
                    s_panelview = "ShowListDetail";
                    this.jtcontain.SetPanels(2);
                    ShowList();
                }
                else if (s_type == "List")
                {
                    // A list with only one panel and a bold header label above it. The label text
                    // is replaced by ShowDataForNode.
                    s_currentview = "List";
                    s_panelview = "ShowList";
                    this.jtcontain.SetPanels(1);
                    ShowList();

                    // The header panel is built but added to the control tree only after the
                    // container.
                    pan_header = new cJTPanelControl();
                    pan_header.Dock = DockStyle.Top;
                    pan_header.Height = 40;

                    lab_header = new cJTLabel();
                    lab_header.Font = FDVLib.cJTFonts.JTBoldFont(FDVLib.cJTFonts.JTFontSize + 8);
                    lab_header.Top = 10;
                    lab_header.Left = 20;
                    lab_header.Width = 1000;
                    lab_header.Height = 30;

                    lab_header.Text = "Dette er en test";
                    pan_header.Controls.Add(lab_header);
                }
                else if (s_type == "ListEdit")
                {
                    // A one-panel editable list, used by the "ShowSearchResultAndEdit" window.
                    s_currentview = "ListEdit";
                    s_panelview = "ShowEditList";
                    this.jtcontain.SetPanels(1);
                    ShowList();
                }

                // The container is added for every type, even an unknown one that sets no view.
                this.Controls.Add(jtcontain);
                if (pan_header != null)
                {
                    this.Controls.Add(pan_header);
                }
                // Places the controls that match s_currentview and s_panelview, restores the
                // splitters and informs the navigator.
                this.PanelSetup(true);
            }
            catch (Exception e)
            {
                // Any failure during building is only shown. The explorer can then be partly
                // built, and later calls that need jtcontain may fail.
                cUserMessage.ShowMessage("JTError in InitializeJTExplorer " + e.Message);
            }

            DateTime StopTime = System.DateTime.Now;
            // Example: a 120 ms start gives the text "InitializeJTExplorer : 120", followed by the
            // earlier lines such as the home page timing.
            timemessage = "InitializeJTExplorer : " + (StopTime - StartTime).TotalMilliseconds.ToString() + "\r\n" + timemessage;
        }
        /// <summary>
        /// Forwards an object model group change to the main menu as a NavGroupChanged event. The
        /// prefix "ObjectModelGroup_" is stripped. Nothing happens when no menu handler is
        /// attached.
        /// </summary>
        private void jtcontain_isymodulechanged(object sender, EventArgs e)
        {
            // The whole handler does nothing unless a menu listens. s_currentview is then left
            // unchanged as well.
            if (this.jtmainmenuupdate != null)
            {
                cJTEventArgs ie = (cJTEventArgs)e;
                if (ie.EventType == "ObjectModelGroupChanged")
                {
                    // The view name is set for any ObjectModelGroupChanged event, even when the
                    // parameter has no group prefix. The "Refresh" command later checks this name.
                    s_currentview = "ObjectModelGroup";
                    if (ie.EventParameter.StartsWith("ObjectModelGroup"))
                    {
                        // Example: "ObjectModelGroup_X" gives "X". A parameter of just
                        // "ObjectModelGroup" passes the StartsWith test and stays unchanged.
                        string s_group = ie.EventParameter.Replace("ObjectModelGroup_", "");
                        cJTEventArgs inee = new cJTEventArgs();
                        // Both parameters carry the group, just as ExplorerEvent's NavGroupChanged
                        // event has the module in EventParameter and EventParameter2.
                        inee.EventParameter = s_group;
                        inee.EventParameter2 = s_group;
                        inee.EventType = "NavGroupChanged";
                        jtmainmenuupdate(sender, inee);
                    }
                }
            }
        }
        /// <summary>
        /// Shows search results in the list. It picks thumbnails only for a single document table,
        /// following the default for documents ("D") or images. Search codes are mapped to the list
        /// layout names, and the view switches to "ShowSearch".
        /// </summary>
        private void UpdateListGridFromSearch(System.Data.DataSet ds, string s_type, ArrayList qrylist, bool b_edit)
        {
            try
            {
                // Marks the list as focused, so the default routing in ExplorerEvent sends later
                // unhandled commands to the grid.
                s_focusedcontrol = "List";
                string s_rowcount = "";
                ShowList();
                // A single table with the name t110dok_dokument, in any letter case, counts as a
                // document or image result. Only such results may use thumbnails.
                if (ds != null && ds.Tables.Count == 1 && ds.Tables[0].TableName.ToLower() == "t110dok_dokument")
                {
                    // Search code "D" follows the document default. Every other code on this table
                    // follows the image default.
                    if (s_type == "D")
                    {
                        if (cStartData.DocumentDefaultViewType == "Thumbnails")
                        {
                            // Setting s_currentview to "New" makes PanelSetup rebuild with the new
                            // list style, since no real view is called "New".
                            if (s_listview == "Details")
                            {
                                this.s_currentview = "New";
                                s_listview = "Thumbnails";
                                this.PanelSetup();
                            }
                        }
                        else
                        {
                            if (s_listview == "Thumbnails")
                            {
                                this.s_currentview = "New";
                                s_listview = "Details";
                                this.PanelSetup();
                            }
                        }
                    }
                    else
                    {
                        if (cStartData.ImageDefaultViewType == "Thumbnails")
                        {
                            if (s_listview == "Details")
                            {
                                this.s_currentview = "New";
                                s_listview = "Thumbnails";
                                this.PanelSetup();
                            }
                        }
                        else
                        {
                            if (s_listview == "Thumbnails")
                            {
                                this.s_currentview = "New";
                                s_listview = "Details";
                                this.PanelSetup();
                            }
                        }
                    }
                }
                else
                {
                    // Any other result always shows details. Example: an equipment search after a
                    // thumbnail image search switches back to the details list and rebuilds the
                    // panels.
                    if (s_listview == "Thumbnails")
                    {
                        s_listview = "Details";
                        this.s_currentview = "New";
                        this.PanelSetup();
                    }
                }
                // The job plan search keeps its own code and passes true as the last argument.
                if (s_type == "RCMJP" && jtcontain.ActiveModule == "RCMJP")
                {
                    // The job plan search is recognised by its code and the active module
                    // together. It populates even when ds is null.
                    ctl_listgrid.PopulateList(s_type, ds, null, b_edit, null, true);
                    ctl_listgrid.SearchParams = qrylist;
                    ctl_listgrid.SearchType = s_type;
                }
                else if (ds != null && ds.Tables.Count > 0)
                {
                    // The search codes are mapped to the list layout names. Example: "F" becomes
                    // "VIEW_DEFECTS", and both "JH" and "JA" become "VIEW_HISTU". Other codes such
                    // as "D" pass unchanged. SearchType keeps the original code.
                    string s_typenew = s_type;
                    if (s_type == "JH")
                    {
                        s_typenew = "VIEW_HISTU";
                    }
                    else if (s_type == "JA")
                    {
                        s_typenew = "VIEW_HISTU";
                    }
                    else if (s_type == "F")
                    {
                        s_typenew = "VIEW_DEFECTS";
                    }
                    else if (s_type == "A")
                    {
                        s_typenew = "VIEW_NONCONF";
                    }
                    else if (s_type == "JS")
                    {
                        s_typenew = "VIEW_JS";
                    }
                    else if (s_type == "T")
                    {
                        s_typenew = "VIEW_T160";
                    }
                    // With a null or table-less data set outside the job plan search, the grid
                    // keeps its previous rows.
                    ctl_listgrid.PopulateList(s_typenew, ds, null, b_edit, null, false);
                    ctl_listgrid.SearchParams = qrylist;
                    ctl_listgrid.SearchType = s_type;
                }
                // The row count is read after populating, for the status bar message below.
                s_rowcount = ctl_listgrid.RowsCount.ToString();
                bool b_update = false;
                // The switch to ShowSearch happens after populating. The ListEdit window keeps its
                // own view. b_update is set here and not read again in this method.
                if (s_currentview != "ShowSearch" && s_currentview != "ListEdit")
                {
                    s_currentview = "ShowSearch";
                    PanelSetup();
                    b_update = true;
                }
                FDVSQL.cNodeType receiveNode = null;
                // The first selected row becomes the active list node, so the next
                // ListSelectionChanged for that same row is ignored by UpdateFromList.
                receiveNode = ctl_listgrid.FirstSelectedRowNode;
                active_list_node = receiveNode;
                // Only the three-panel layout shows a detail form beside the list, so only then is
                // it filled.
                if (i_panels == 3)
                {
                    this.UpdateDetailForm(receiveNode);
                }
                // The menu is told which node is active, so node-dependent buttons follow the
                // search result.
                if (jtmainmenuupdate != null)
                    jtmainmenuupdate(this, new cJTEventArgs("ActiveNodeChanged", receiveNode));
                // The header shows the localised search result title in place of a node name.
                this.jtcontain.lab_headermiddle.Text = " " + FDVLib.cJTApplicationText.GetUserMessage("LBLSEARCHRESULT");
                if (jtupdatestatusbar != null)
                {
                    jtupdatestatusbar(this, new cJTEventArgs("Search", s_rowcount));
                }
                // Marks the list as search results, so the next tree click on any node reloads the
                // list.
                s_currentobjectinlist = "6-LASTSEARCH-M";
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }
        /// <summary>
        /// Offers to save the open detail view and detail form. It returns "Save", "Reset",
        /// "Cancel" or "OK". Callers treat "Cancel" as a refusal to move on. Any answer other than
        /// "Save" discards the form's data set. In read-only mode nothing is asked and "OK" is
        /// returned.
        /// </summary>
        private string CheckDetailForm()
        {
            // "OK" comes back when neither the detail view nor the detail form applies, for
            // example in read-only mode or when only an empty form is shown.
            string s_return = "OK";
            // Example: the detail view answers "Save" and is saved, then the form answers
            // "Cancel". The result is "Cancel", so the caller stops the move although the detail
            // view was already saved.
            if (pan_detailview != null && !cStartData.JTReadOnly)
            {
                // The detail form result below overrides this one when both exist.
                s_return = pan_detailview.SaveChanges();
                if (s_return == "Save")
                {
                    pan_detailview.Save();
                }
            }

            // Empty forms hold no data, so they are never asked about.
            if (ctl_detform != null && ctl_detform.GetType() != typeof(cEmptyForm) && !cStartData.JTReadOnly)
            {
                s_return = ctl_detform.SaveChanges();
                if (s_return == "Save")
                {
                    ctl_detform.Save();
                }
                else if (s_return == "Reset")
                {
                    ctl_detform.ClearDataSet();
                }
                else if (s_return == "Cancel")
                {
                    ctl_detform.ClearDataSet();
                }
                else
                {
                    ctl_detform.ClearDataSet();
                }
            }
            return s_return;
        }
        /// <summary>
        /// Shows the detail form for a node in pan_detformpanel. The form is replaced when the
        /// required form type changes. Lease forms are kept and reloaded when the type stays the
        /// same. A null node gives an empty form.
        /// </summary>
        private void UpdateDetailForm(FDVSQL.cNodeType chosennode)
        {
            try
            {
                // True only when the current form is kept, which is a lease form whose type is
                // unchanged. Its data is then reloaded for the new node further down.
                bool b_showempty = false;
                cForm ctl_form = null;
                string s_dettype = null;
                if (chosennode != null)
                {
                    // The form type depends on the database, the node's category and the node
                    // itself, in "Get" mode. Equal type strings decide whether the current form is
                    // reused.
                    s_dettype = cDetails.GetDetailFormType(ActiveDatabase.DatabaseHandler, chosennode.ObjectCategory, chosennode, "Get");
                }
                else
                {
                    // A null node asks for the empty form, so the detail panel is cleared when
                    // nothing is selected.
                    s_dettype = "EMPTY";
                }
                // Only a lease form of the same type is kept. Every other form is closed and
                // rebuilt, even when its type matches.
                bool b_refresh_detform = true;
                // Example: a lease form is shown and another lease is selected. The type stays
                // "LEALEASEGet", so the form stays, and b_showempty makes it reload below.
                if (ctl_detform != null)
                {
                    if (s_dettype == ctl_detform.DetailType)
                    {
                        if (s_dettype == "LEALEASEGet")
                        {
                            b_refresh_detform = false;
                        }

                    }
                }
                if (ctl_detform != null && b_refresh_detform)
                {
                    if (pan_detformpanel.Controls.Contains(ctl_detform))
                    {
                        pan_detformpanel.Controls.Remove(ctl_detform);
                    }
                    if (pan_detformpanel.Controls.Contains(det_tstr))
                    {
                        pan_detformpanel.Controls.Remove(det_tstr);
                    }
                    // The handler is detached before disposal, so the old form cannot raise events
                    // into the explorer.
                    ctl_detform.jtformupdated -= new EventHandler(ExplorerEvent);
                    ctl_detform.CloseForm("Close");
                    ctl_detform.Dispose();
                    ctl_detform = null;
                }
                // After the disposal above, ctl_detform is null here unless a lease form was kept.
                // So a new form is built in every case except the kept lease form.
                if (ctl_detform == null || s_dettype != ctl_detform.DetailType)
                {
                    if (s_dettype == "EMPTY")
                    {
                        ctl_form = new cEmptyForm(ActiveDatabase.DatabaseHandler);
                        ctl_form.DetailType = "EMPTY";
                    }
                    else if (chosennode == null || (chosennode != null && chosennode.NodeType == "USERQUERY"))
                    {
                        // User query nodes list rows and have no form of their own, so they get
                        // the empty form too.
                        ctl_form = new cEmptyForm(ActiveDatabase.DatabaseHandler);
                        ctl_form.DetailType = "EMPTY";
                    }
                    else
                    {
                        // Lease nodes get their own UI in "Get" mode. The type string is set here
                        // so the next comparison can recognise it.
                        if (chosennode.ObjectCategory == "LEALEASE")
                        {
                            ctl_form = new LeiekontraktUI(chosennode, "Get", true);
                            ctl_form.DetailType = "LEALEASEGet";
                        }
                        else
                        {
                            // cDetails builds the form for all other categories. It can hand back
                            // a form that is already disposed.
                            ctl_form = cDetails.DetailType(ActiveDatabase.DatabaseHandler, chosennode, "Get");
                            // A form that disposed itself during construction is marked empty, so
                            // it is not reloaded with data.
                            if (ctl_form.IsDisposed)
                            {
                                ctl_form.DetailType = "EMPTY";
                            }
                        }
                    }
                }
                else
                {
                    b_showempty = true;
                }
                // Stored even when it is null. ExplorerEvent's default routing then sends commands
                // without a node.
                active_detail_node = chosennode;

                if (ctl_form != null)
                {
                    // Layout is suspended while the new form is docked and added, so the panel
                    // lays out once.
                    pan_detformpanel.SuspendLayout();
                    ctl_form.Dock = DockStyle.Fill;
                    ctl_detform = ctl_form;
                    ctl_detform.jtformupdated += new EventHandler(ExplorerEvent);
                    pan_detformpanel.Controls.Add(ctl_detform);
                    pan_detformpanel.ResumeLayout();
                    // Refresh makes the form paint before the toolbar is added or removed.
                    ctl_detform.Refresh();

                    // Only invoice forms get the extra toolbar. For other forms the toolbar is
                    // removed and disposed.
                    if (ctl_form.GetType() == typeof(cInvoiceForm))
                    {
                        AddDetToolbar(chosennode);
                    }
                    else
                    {
                        if (det_tstr != null)
                        {
                            if (pan_detformpanel.Controls.Contains(det_tstr))
                            {
                                pan_detformpanel.Controls.Remove(det_tstr);
                                det_tstr.Dispose();
                                det_tstr = null;
                            }
                        }
                    }
                }
                // Reached only for a kept form of the same type. Its data is reloaded for the new
                // node, and the form becomes empty when nothing is found.
                if (b_showempty)
                {
                    // The type name is compared as a string. Any cEmptyForm is marked empty here,
                    // so no data is loaded into it.
                    if (ctl_detform.GetType().ToString() == "QuadaNix.cEmptyForm")
                    {
                        ctl_detform.DetailType = "EMPTY";
                    }
                    if (ctl_detform.DetailType != "EMPTY")
                    {
                        // These categories load from the code tables, not from the node's own
                        // code.
                        if (chosennode.ObjectCategory == "QUAL" || chosennode.ObjectCategory == "DBJOBS" || chosennode.ObjectCategory == "JTMT" || chosennode.ObjectCategory == "MDSKJEMA")
                        {
                            ctl_detform.GetData("KODER");
                        }
                        else
                        {
                            if (!ctl_detform.GetData(chosennode.NodeCode))
                            {
                                ctl_detform.DetailType = "EMPTY";
                            }
                        }
                    }
                }
                // Validation in "Get" mode runs for every form, new or kept, including empty ones.
                if (ctl_detform != null)
                {
                    ctl_detform.ValidateForm("Get");
                }
                // Only TreeDetail shows a middle header. Other views set their header elsewhere.
                if (s_currentview == "TreeDetail")
                {
                    this.jtcontain.lab_headermiddle.Text = NewListeHeader(chosennode);
                }
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }

        }

        /// <summary>
        /// Loads a stored user query by index. Null is returned when the id is not numeric or
        /// nothing is found. Database errors are shown to the user and also give null.
        /// </summary>
        private FDVSQL.cNodeType GetUserQueryNode(string s_id)
        {
            FDVSQL.cNodeType FDVNode = null;
            try
            {
                // The id is concatenated into SQL, so anything that does not parse as a number is
                // rejected first.
                if (!IsSqlNumber(s_id))
                {
                    return FDVNode;
                }
                // Every column of the user query row is read, so the cNodeType constructor can
                // fill all its fields from the DataRow.
                DataSet ds = new DataSet();
                string sqlString = "select brukerid, indeks, kategori, navn, navn_no, navn_en, navn_se, navn_de, navn_es, navn_fr, xml_id, parent_objectid, " +
                     "objvariant, sql_tekst, objtabell from brukersporringer where indeks = " + s_id;

                // GetDataSet returns "OK" or an error text. The error text is thrown as a
                // DatabaseException, so the user sees the database message.
                string s_result = ActiveDatabase.DatabaseHandler.GetDataSet(ds, "brukersporringer", sqlString);
                if (s_result != "OK")
                {
                    throw new DatabaseException(s_result);
                }
                // With no rows the loop does not run, and null is returned.
                if (ds.Tables[0] != null)
                {
                    // With several rows, the last one wins.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        FDVNode = new cNodeType(ActiveDatabase.DatabaseHandler, dr, "brukersporringer");
                    }
                }

            }
            catch (DatabaseException de)
            {
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return FDVNode;
        }
        /// <summary>
        /// Fills the list for a tree node and updates the detail form and status bar. With
        /// update_listdata false, only the selection and the header are refreshed.
        /// </summary>
        private void UpdateListGridFromTree(bool update_listdata, FDVSQL.cNodeType chosennode)
        {
            try
            {
                // The timing below covers the whole update, including the list load and the detail
                // form.
                DateTime StartTime = System.DateTime.Now;
                string s_time = "";
                // The grid is made on demand, because this method can run before any list layout
                // was shown.
                if (ctl_listgrid == null)
                {
                    ShowList();
                }
                string s_rowcount = "";
                // Views that cannot show a list are switched to Folders first, so the grid is on
                // screen before it is filled.
                if (s_currentview == "WebView" || s_currentview == "CadView" || s_currentview == "BIMView"
                     || s_currentview == "Home" || s_currentview == "DetailView" || s_currentview == "Admin")
                {
                    s_currentview = "Folders";
                    PanelSetup();
                }

                // With update_listdata false, the rows stay as they are, and only the selection,
                // the detail form and the header follow the node.
                if (update_listdata)
                {
                    // Job plan queries in the RCM module load differently. Tree queries are
                    // resolved to their stored user query first.
                    if (chosennode.NodeType == "USERQUERY" && jtcontain.ActiveModule == "RCMJP")
                    {
                        // In the job plan module a user query is loaded with the second flag true,
                        // and the menu is not told about a list change.
                        ctl_listgrid.UpdateFromNode(chosennode, true, true);
                    }
                    else if (chosennode.NodeType == "TREEQUERY")
                    {
                        if (jtmainmenuupdate != null)
                            jtmainmenuupdate(this, new cJTEventArgs("ListGridChanged", chosennode) { EventParameter2 = jtcontain.ActiveModule });
                        // The node code of a tree query is the index of its stored user query.
                        // GetUserQueryNode returns null for a non-numeric code or a missing row.
                        cNodeType UQNode = GetUserQueryNode(chosennode.NodeCode);
                        // When the stored query cannot be found, the grid keeps its previous rows.
                        if (UQNode != null)
                        {
                            ctl_listgrid.UpdateFromNode(UQNode, true, false);
                        }

                    }
                    else
                    {
                        if (jtmainmenuupdate != null)
                            jtmainmenuupdate(this, new cJTEventArgs("ListGridChanged", chosennode) { EventParameter2 = jtcontain.ActiveModule });
                        ctl_listgrid.UpdateFromNode(chosennode, true, false);
                    }
                    // The count is read only after a load. Without a load, the status bar gets an
                    // empty count.
                    s_rowcount = ctl_listgrid.RowsCount.ToString();
                }

                // The first selected row after the load decides the detail form.
                FDVSQL.cNodeType receiveNode = null;
                receiveNode = ctl_listgrid.FirstSelectedRowNode;
                // In two-panel layouts no detail form is visible, so only the active list node and
                // the menu are updated.
                if (i_panels == 3)
                {
                    if (receiveNode != null)
                    {
                        if (active_list_node == null)
                        {
                            UpdateDetailForm(receiveNode);
                        }
                        else
                        {
                            // The detail form is rebuilt only when code, counter or type differ.
                            // This avoids reloading when the same row stays selected (a tree
                            // selection, which empties the form, leaves no active_list_node).
                            if (active_list_node.NodeCode != receiveNode.NodeCode || active_list_node.JSCounter != receiveNode.JSCounter || active_list_node.NodeType != receiveNode.NodeType)
                            {
                                UpdateDetailForm(receiveNode);
                            }
                        }
                    }
                    else
                    {
                        // An empty list clears the detail form, so it cannot keep showing a row
                        // from the previous node.
                        UpdateDetailForm(null);
                    }
                }
                // Stored after the comparison above, so the next call compares with this row.
                active_list_node = receiveNode;
                if (jtmainmenuupdate != null)
                    jtmainmenuupdate(this, new cJTEventArgs("ActiveNodeChanged", receiveNode));

                // The header prefix comes from the node's NodeEvent, for example "Images for"
                // before the name for ShowList_IMG_U nodes.
                this.jtcontain.lab_headermiddle.Text = NewListeHeader(chosennode);
                DateTime StopTime = System.DateTime.Now;
                s_time = this.jtcontain.lab_headermiddle.Text + " (Totalt): " + (StopTime - StartTime).TotalMilliseconds.ToString() + " ms";
                // Debug mode "J" shows the timings in the status bar in place of the row count.
                // Example: a header " Pumps" and a 250 ms run give " Pumps (Totalt): 250 ms",
                // followed by the count and the grid's own time.
                if (FDVLib.cStartData.JTDebug == "J")
                {
                    s_time = s_time + ", Antall funnet: " + s_rowcount + ", " + ctl_listgrid.TimeMessage + " ms";
                    if (jtupdatestatusbar != null)
                    {
                        jtupdatestatusbar(this, new cJTEventArgs("Debug", s_time));
                    }
                }
                else
                {
                    if (jtupdatestatusbar != null)
                    {
                        jtupdatestatusbar(this, new cJTEventArgs("List", s_rowcount));
                    }
                }
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }
        /// <summary>
        /// Syncs the detail panes to a list selection. With b_asksave false, an unchanged node
        /// still refreshes. With b_asksave true, a repeated node is ignored and a save prompt comes
        /// first.
        /// </summary>
        private void UpdateFromList(FDVSQL.cNodeType thisnode, bool b_asksave)
        {
            try
            {
                // Focus is marked as List for every call, even when the selection is ignored
                // below.
                s_focusedcontrol = "List";
                // Nodes are compared by reference. Example: with active node A, a second selection
                // of A with b_asksave true is skipped. Selecting B, or A with b_asksave false,
                // runs the update. A null node is ignored unless no list node was active.
                if (active_list_node == null || (thisnode != null && (active_list_node != thisnode || !b_asksave)))
                {
                    active_list_node = thisnode;
                    // In SearchDetails, the detail view on the right shows the node in place of a
                    // form.
                    if (s_currentview == "SearchDetails")
                    {
                        if (pan_detailview != null)
                        {
                            pan_detailview.UpdateFromTree(thisnode);
                        }
                    }
                    else if (s_currentview == "TreeDetail" || s_currentview == "ListDetail" || i_panels == 3)
                    {
                        // Only TreeDetail takes the node as it is. Other detail layouts check it
                        // against the grid's current row first.
                        cNodeType node = thisnode;
                        if (s_currentview != "TreeDetail")
                        {
                            if (this.ctl_listgrid == null)
                            {
                                node = null;
                            }
                            else
                            {
                                // Outside TreeDetail, a node that is not the grid's current row
                                // gives an empty form. The row is known by its code, as
                                // UpdateOneRow knows it: a window's save hands on its row's node
                                // made anew from the saved row.
                                if (node == null || ctl_listgrid.CurrentNewNode == null || node.NodeCode != ctl_listgrid.CurrentNewNode.NodeCode)
                                {
                                    node = null;
                                }
                            }
                        }

                        // When the user cancels the save prompt, the form keeps its old node, but
                        // active_list_node has already moved to the new node.
                        if (b_asksave)
                        {
                            if (CheckDetailForm() != "Cancel")
                            {
                                UpdateDetailForm(node);
                            }
                        }
                        else
                        {
                            UpdateDetailForm(node);
                        }
                    }
                }

            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);

            }
        }
        /// <summary>
        /// Handles a tree selection. It asks to save the detail form, switches the view if the node
        /// needs a different one, and then feeds the node to the active view. bChanged forces the
        /// list to reload even for the same node.
        /// </summary>
        private void UpdateFromTree(bool bChanged, FDVSQL.cNodeType thisnode)
        {
            try
            {
                // This reads thisnode before the null check below, so a null node throws here and
                // reaches the catch.
                if (thisnode.NodeEvent == "TreeNodeSelectedFromTree")
                {
                    // Any other NodeEvent, such as "TreeNodeChanged" or "GoToTreeNode", counts as
                    // list focus, so later unhandled commands go to the list.
                    s_focusedcontrol = "Tree";
                }
                else
                {
                    s_focusedcontrol = "List";
                }
                // BeginInit is paired with the EndInit in finally, so it is balanced even when an
                // exception occurs.
                this.BeginInit();
                if (thisnode != null)
                {
                    // When the user cancels the save, the tree selection is moved back to the
                    // previous node.
                    if (CheckDetailForm() != "Cancel")
                    {
                        // The KPI refresh starts once per session. After a failure the flag is
                        // reset, so the next visit to this node retries.
                        if (thisnode.NodeCode == "FAKTGRUNNLAG" && cStartData.GetJTParameterBool("AutomaticKpiUpdate"))
                        {
                            if (!ssbBgwStarted)
                            {
                                StartBackgroundWorkerForKpiUpdate();
                            }
                        }

                        // The tree node is stored before NewViewType and PanelSetup, because the
                        // CAD and BIM layouts read active_tree_node.
                        active_tree_node = thisnode;
                        // CheckDetailForm saved or discarded the detail form's data set, so the
                        // list's row (the same one after a window's save reads the list again) is shown anew.
                        active_list_node = null;
                        // NewViewType also sets s_currenturl, the CAD handle and file id, the BIM
                        // model id and possibly s_listview, all of which are read below.
                        string s_newview = NewViewType(thisnode);
                        if (s_currentview != s_newview)
                        {
                            // The old view is closed down before PanelSetup replaces it, which
                            // hides the CAD legends and empties the detail view.
                            if (s_currentview == "CadView")
                            {
                                cad_control.HideCadLegends();
                            }
                            if (s_currentview == "DetailView")
                            {
                                pan_detailview.UpdateFromTree(null);
                            }
                            s_currentview = s_newview;
                            PanelSetup();
                        }
                        else if (s_currentview == "WebView")
                        {
                            // When the view stays the web view, only the browser moves to the new
                            // URL. If NewViewType found none, this is the URL of an earlier node.
                            web_viewer.JTNavigate(s_currenturl);
                        }
                        else if (s_currentview == "CadView")
                        {
                            // Within the CAD view the drawing is opened again for each node, then
                            // the node's object is marked when it has a handle.
                            cad_control.OpenDrawing(s_currentcadfile_id, thisnode);
                            if (s_currentcadhandle != null && s_currentcadhandle.Length > 0)
                            {
                                cad_control.MarkObject(s_currentcadhandle);
                            }
                        }
                        else if (s_currentview == "BIMView" && bim_panel != null)
                        {
                            // The viewer is reloaded only when the model id differs from the one
                            // already shown.
                            if (s_currentbimfile_id != s_previousbimfile_id)
                            {
                                // Post and account nodes use the model of their root node. Every
                                // other node uses its own cached model, or loads one by id and
                                // caches it on the node.
                                bool b_rootmodel = false;
                                if (active_tree_node != null)
                                {
                                    if (active_tree_node.ObjectCategory == "BIM_IFCPost" || active_tree_node.ObjectCategory == "BIM_IFCKonto")
                                    {
                                        if (active_tree_node.RootNode != null && active_tree_node.RootNode.NodesObject != null)
                                        {
                                            if ((NorbeVoForm)this.bim_panel.Controls["bim_viewer"] != null)
                                                ((NorbeVoForm)this.bim_panel.Controls["bim_viewer"]).ReLoadDocument(((IFCTreeNodes)active_tree_node.RootNode.NodesObject).Document);
                                            b_rootmodel = true;
                                        }
                                    }
                                }
                                // Example: a BIM_IFCPost node whose root has no cached model falls
                                // through to here and uses the node's own cache.
                                if (!b_rootmodel)
                                {
                                    if (active_tree_node.NodesObject != null)
                                    {
                                        if ((NorbeVoForm)this.bim_panel.Controls["bim_viewer"] != null)
                                            ((NorbeVoForm)this.bim_panel.Controls["bim_viewer"]).ReLoadDocument(((IFCTreeNodes)active_tree_node.NodesObject).Document);
                                    }
                                    else
                                    {
                                        if ((NorbeVoForm)this.bim_panel.Controls["bim_viewer"] != null)
                                            ((NorbeVoForm)this.bim_panel.Controls["bim_viewer"]).ReLoadDocument(BIMHelpClass.GetBIMModel(s_currentbimfile_id));
                                        active_tree_node.NodesObject = new IFCTreeNodes(((NorbeVoForm)this.bim_panel.Controls["bim_viewer"]).Document);
                                        active_tree_node.NodeProperty1 = s_currentbimfile_id;
                                    }
                                }
                            }
                            // Stored even when no reload happened, so the next selection compares
                            // with the model that is shown now.
                            s_previousbimfile_id = s_currentbimfile_id;
                            if (thisnode != null)
                            {
                                // Post and account nodes are selected inside the model by their
                                // type and tag.
                                if (thisnode.ObjectCategory == "BIM_IFCPost" || thisnode.ObjectCategory == "BIM_IFCKonto")
                                {
                                    if ((NorbeVoForm)this.bim_panel.Controls["bim_viewer"] != null)
                                        ((NorbeVoForm)this.bim_panel.Controls["bim_viewer"]).SelectFromTreeNode(thisnode.NodeType, thisnode.NodeTag);
                                }
                            }
                        }

                        // After any view change, the node is handed to the control the view shows.
                        if (s_currentview == "Admin")
                        {
                            if (pan_viewadmin != null)
                            {
                                pan_viewadmin.UpdateFromTree(thisnode);
                            }
                        }
                        else if (s_currentview == "DetailView")
                        {
                            if (pan_detailview != null)
                            {
                                // The detail view header shows the node's full name in any case,
                                // unlike the list header, which follows the
                                // ListHeaderIncludeFullCode setting.
                                this.jtcontain.lab_headermiddle.Text = thisnode.NodeFullName;

                                pan_detailview.UpdateFromTree(thisnode);
                            }
                        }
                        else if (s_currentview == "TreeDetail")
                        {
                            UpdateDetailForm(thisnode);
                        }
                        else if (s_currentview == "Home")
                        {
                            // The home page gets the node with the command "Update". Home pages
                            // decide themselves what to show for it.
                            pan_viewhome.UpdateHomeData("Update", thisnode);
                        }
                        else if (s_currentview == "Folders" || s_currentview == "TreeList")
                        {
                            // The list is reloaded only when the node key "code-type-category"
                            // differs from the last listed object. Search results use the key
                            // "6-LASTSEARCH-M", which never matches a tree node.
                            if (s_currentobjectinlist != thisnode.NodeCode + "-" + thisnode.NodeType + "-" + thisnode.ObjectCategory || bChanged)
                            {
                                this.UpdateListGridFromTree(true, thisnode);
                            }
                            else
                            {
                                this.UpdateListGridFromTree(false, thisnode);
                            }
                        }
                        else if (s_currentview == "WebView" || s_currentview == "CadView" || s_currentview == "BIMView")
                        {
                            // Viewer views have no list prefix, so the header shows just the code
                            // or the name according to the setting.
                            if (cStartData.GetJTParameterBool("ListHeaderIncludeFullCode"))
                            {
                                this.jtcontain.lab_headermiddle.Text = " " + thisnode.NodeFullName;
                            }
                            else
                            {
                                this.jtcontain.lab_headermiddle.Text = " " + thisnode.DspName;
                            }
                            if (s_currentview == "CadView")
                            {
                                if (s_currentcadhandle != null && s_currentcadhandle.Length > 0)
                                {
                                    cad_control.MarkObject(s_currentcadhandle);
                                }
                            }

                        }
                        // Set only when a selection completes. The NavGroupChanged branch of
                        // ExplorerEvent reads it right after its tree refresh.
                        b_treeupdatedwhennavchanged = true;
                    }
                    else
                    {
                        // The tree gets the previous node back with the command "Cancel", so the
                        // selection matches the form that stayed open.
                        this.jtcontain.nav_main.UpdateCurrentTree("Cancel", active_tree_node);
                    }
                }
                else
                {
                    s_currentobjectinlist = "Null-Null-Null";
                }

            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
                this.EndInit();
            }
        }
        /// <summary>
        /// Moves the tree to a node chosen in the list, but only after the user has not cancelled a
        /// pending save.
        /// </summary>
        private void ChangeTreeFromList(bool p, FDVSQL.cNodeType toNode)
        {
            try
            {
                // BeginInit and EndInit bracket the tree change, as in UpdateFromTree.
                this.BeginInit();
                if (toNode != null)
                {
                    if (CheckDetailForm() != "Cancel")
                    {
                        // The tree is moved using the node's own NodeEvent as the command. The
                        // GoToTreeNode branch of ExplorerEvent sets it to "GoToTreeNode" before
                        // calling.
                        this.jtcontain.nav_main.UpdateCurrentTree(toNode.NodeEvent, toNode);
                    }
                }


            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
                this.EndInit();
            }
        }
        /// <summary>
        /// Builds the middle header as a localised prefix for the list kind plus the node name. A
        /// full code or a display name is used according to the setting. A null node gives an empty
        /// header.
        /// </summary>
        private string NewListeHeader(FDVSQL.cNodeType sel_node)
        {
            if (sel_node != null)
            {
                string s_obj = "";
                // The same setting decides between the full name and the display name in
                // UpdateFromTree's viewer branch.
                if (cStartData.GetJTParameterBool("ListHeaderIncludeFullCode"))
                {
                    s_obj = sel_node.NodeFullName;
                }
                else
                {
                    s_obj = sel_node.DspName;
                }
                // StartsWith also matches longer image events that begin with ShowList_IMG_U. The
                // other prefixes need an exact match.
                if (sel_node.NodeEvent.StartsWith("ShowList_IMG_U"))
                {
                    return FDVLib.cJTApplicationText.GetUserMessage("IMAGESFOR") + " " + s_obj;
                }
                else if (sel_node.NodeEvent == "ShowList_DOC_U")
                {
                    return FDVLib.cJTApplicationText.GetUserMessage("DOCSFOR") + " " + s_obj;
                }
                else if (sel_node.NodeEvent == "ShowList_JOBSPE_ACC")
                {
                    return FDVLib.cJTApplicationText.GetUserMessage("JSFOR") + " " + s_obj;
                }
                else if (sel_node.NodeEvent == "ShowList_HIST_ACC")
                {
                    return FDVLib.cJTApplicationText.GetUserMessage("HISTFOR") + " " + s_obj;
                }
                else if (sel_node.NodeEvent == "ShowList_WORKO_ACC")
                {
                    return FDVLib.cJTApplicationText.GetUserMessage("WOFOR") + " " + s_obj;
                }
                else if (sel_node.NodeEvent == "ShowList_U")
                {
                    return FDVLib.cJTApplicationText.GetUserMessage("EQUIPFOR") + " " + s_obj;
                }
                else
                {
                    // Nodes without a known list event get the name alone, with the same leading
                    // space as the other headers.
                    return " " + s_obj;
                }
            }
            else
            {
                return "";
            }
        }
        /// <summary>
        /// Chooses the view for a tree node. It also stores the url, cad handle, cad file id and
        /// bim model id in fields that PanelSetup and UpdateFromTree read later. Web, CAD and BIM
        /// checks run in that order, and a later match overrides an earlier one. Only when none of
        /// them match does the category chain below decide.
        /// </summary>
        private string NewViewType(FDVSQL.cNodeType thisnode)
        {
            // b_changed records that a web, CAD or BIM match was found, so the category chain
            // below is skipped.
            bool b_changed = false;
            string s_type = "";
            // Example: with b_showweb false, a KOMM node is still checked for a URL, while other
            // nodes are not.
            if (b_showweb || thisnode.ObjectCategory == "KOMM")
            {
                s_currenturl = FDVSQL.cObject.GetUrl(ActiveDatabase.DatabaseHandler, thisnode);

                // An empty url keeps the previous choice. s_currenturl is still overwritten, which
                // is why later code checks its length.
                if (s_currenturl.Length > 0)
                {
                    s_type = "WebView";
                    b_changed = true;
                }
            }
            // A CAD handle selects the CAD view only if the handle's drawing id is also found. A
            // handle without a file leaves the previous choice.
            if (b_markcadobject)
            {
                // The handle is stored even when it is empty, so UpdateFromTree's length check
                // stops a handle from an earlier node being marked.
                s_currentcadhandle = FDVSQL.cCadObject.GetCadHandle(ActiveDatabase.DatabaseHandler, thisnode);
                if (s_currentcadhandle.Length > 0)
                {
                    // Example: a KOMM node with a URL and also a CAD handle and file id ends in
                    // CadView, because this check runs after the web check.
                    s_currentcadfile_id = FDVSQL.cCadObject.GetFileID(ActiveDatabase.DatabaseHandler, thisnode);
                    if (s_currentcadfile_id.Length > 0)
                    {
                        s_type = "CadView";
                        b_changed = true;
                    }
                }
            }
            // Only categories that start with "BIM" are looked up here. An empty model id leaves
            // the web or CAD choice in place.
            if (b_markbimobject)
            {
                if (thisnode.ObjectCategory.StartsWith("BIM"))
                {
                    // The model id comes from the node itself. A non-empty id wins over any
                    // earlier web or CAD match.
                    s_currentbimfile_id = WELDEBEX.cEquipment.GetBimModelID(thisnode);
                    if (s_currentbimfile_id.Length > 0)
                    {
                        s_type = "BIMView";
                        b_changed = true;
                    }
                }
                else
                {
                    // Clearing the id for non-BIM nodes makes a later BIM node count as a model
                    // change.
                    s_currentbimfile_id = "";
                }
            }
            // From here on, the first matching condition wins, so the order of the branches
            // decides the view.
            if (!b_changed)
            {
                // A node that asks for a detail form goes to the detail view, before any category
                // is checked.
                if (thisnode.ShowDetailForm)
                {
                    s_type = "DetailView";
                }
                else if (thisnode.NodeType.StartsWith("ISYE"))
                {
                    s_type = "TreeDetail";
                }
                else if (thisnode.ObjectCategory == "HOME")
                {
                    s_type = "Home";
                }
                else if (thisnode.ObjectCatType == "OBJECTHOME")
                {
                    s_type = "Home";
                    // The home type includes the node code, so each object home page is built and
                    // cached under its own name in ht_homepanels.
                    s_currenthometype = "OBJECTHOME_" + thisnode.NodeCode;
                }
                else if (thisnode.IsCodeRow || thisnode.NodeType == "BRUKERE_OLD" || thisnode.NodeType == "KODER" ||
                                                                thisnode.NodeType == "KONFIG" || thisnode.NodeType == "ISYKODER")
                {
                    // Code rows, code tables and configuration nodes are edited in the admin
                    // panel.
                    s_type = "Admin";
                }
                else if (thisnode.NodeType == "USERQUERY" || thisnode.ObjectCategory == "JP")
                {
                    // User queries and JP nodes list their rows directly, whatever the layout
                    // choice.
                    s_type = "TreeList";
                }
                else if (thisnode.NodeType == "ANALYSE")
                {
                    s_type = "TreeDetail";
                }
                else if (thisnode.NodeType == "PARA_LEATYPE")
                {
                    s_type = "Admin";
                }
                else if (thisnode.NodeType == "CCOVERVIEW")
                {
                    s_type = "Home";
                    s_currenthometype = "Renhold";
                }
                else if (thisnode.ObjectCategory == "GROV" && thisnode.NodeCode != "55")
                {
                    // Example: GROV with code "55" skips this branch and is decided further down,
                    // usually as a list.
                    s_type = "TreeDetail";
                }
                else if (thisnode.ObjectCategory.StartsWith("CADPLAN") || thisnode.NodeType == "CADPLAN" || thisnode.NodeType == "CPROCADPLAN" || thisnode.NodeType == "FIREDRAWING")
                {
                    // Drawing categories reach here only when no CAD handle matched above, so the
                    // file id is looked up again for this node.
                    s_currentcadfile_id = FDVSQL.cCadObject.GetFileID(ActiveDatabase.DatabaseHandler, thisnode);
                    if (s_currentcadfile_id.Length == 0)
                    {
                        // A drawing category with no file id still opens the CAD view with id "0".
                        s_currentcadfile_id = "0";
                    }
                    s_type = "CadView";
                }
                else if (thisnode.ObjectCategory.StartsWith("BIM") || thisnode.NodeType == "BIM")
                {
                    // Reached when the BIM mark is switched off or no model id was found above, so
                    // the id is looked up here without an emptiness check.
                    s_currentbimfile_id = WELDEBEX.cEquipment.GetBimModelID(thisnode);
                    s_type = "BIMView";
                }
                else if (thisnode.ObjectCategory.Length > 4 && thisnode.ObjectCategory.Substring(0, 5) == "BILAG" &&
                                                                                    FDVLib.cStartData.GetJTParameter("ShowInvoiceInExplorer") == "J")
                {
                    // Reached for categories whose first five characters are "BILAG", and only
                    // when invoices are set to show in the explorer. The length check guards the
                    // Substring, so for example "BILA" is skipped without an exception.
                    s_type = "TreeDetail";
                }
                else if (thisnode.ObjectCategory == "MWORKSHOP")
                {
                    s_type = "TreeDetail";
                }
                else if (thisnode.ObjectCategory == "LAGER")
                {
                    s_type = "TreeDetail";
                }
                else if ((thisnode.ObjectCategory.Length > 3 && (thisnode.ObjectCategory.Substring(0, 4) == "KOST" || thisnode.ObjectCategory.Substring(0, 4) == "COST")))
                {
                    // Any category that begins with "KOST" or "COST" gets a detail form. The
                    // length check guards Substring(0, 4).
                    s_type = "TreeDetail";
                }
                else if (thisnode.ObjectCategory == "QUAL")
                {
                    s_type = "TreeDetail";
                }
                else if (thisnode.ObjectCategory == "MDSKJEMA")
                {
                    s_type = "TreeDetail";
                }
                else if (thisnode.ObjectCategory == "MDGRAPHIC")
                {
                    s_type = "TreeDetail";
                }
                else if (thisnode.ObjectCategory == "DBJOBS")
                {
                    s_type = "TreeDetail";
                }
                else if (thisnode.ObjectCategory == "JTMT")
                {
                    s_type = "TreeDetail";
                }
                else if (!thisnode.ShowList)
                {
                    // A node without a list shows its detail form in the three tree layouts. With
                    // another layout, such as ShowListDetail, no branch matches, the name stays
                    // empty, and the node is not handed to any view.
                    if (s_panelview == "ShowTreeListDetail")
                    {
                        s_type = "TreeDetail";
                    }
                    else if (s_panelview == "ShowTreeList")
                    {
                        s_type = "TreeDetail";
                    }
                    else if (s_panelview == "ShowTreeDetail")
                    {
                        s_type = "TreeDetail";
                    }
                }
                else if (thisnode.ShowDravoRiaData)
                {
                    // DravoRiaList keeps two panels, and PanelSetup places no control for it.
                    s_type = "DravoRiaList";
                }
                else if (s_currenthometype == "TreeList")
                {
                    // While the TreeList home type is active, list nodes stay in TreeList instead
                    // of Folders.
                    s_type = "TreeList";
                }
                else if (s_panelview == "ShowTreeListDetail")
                {
                    // Both tree and list layouts use Folders, and PanelSetup chooses two or three
                    // panels from s_panelview.
                    s_type = "Folders";
                }
                else if (s_panelview == "ShowTreeList")
                {
                    s_type = "Folders";
                }
                else if (s_panelview == "ShowTreeDetail")
                {
                    s_type = "TreeDetail";
                }
            }
            // Choosing a list view also selects thumbnails or details from the user's default for
            // images or documents. A change sets s_currentview to "New" so that the next
            // comparison with the returned type differs and PanelSetup runs.
            if (s_type == "Folders" || s_type == "TreeList")
            {

                // Image categories follow the image default. Example: with the default
                // "Thumbnails" and s_listview "Details", s_currentview becomes "New", so
                // UpdateFromTree sees a change and PanelSetup reapplies the list style.
                if (thisnode.ObjectCategory == "IQ" || thisnode.ObjectCategory == "M" || thisnode.ObjectCategory == "AVDM" || thisnode.ObjectCategory.StartsWith("IMAGES") || thisnode.ObjectCategory.EndsWith("_IMG"))
                {
                    if (cStartData.ImageDefaultViewType == "Thumbnails")
                    {
                        if (s_listview == "Details")
                        {
                            s_currentview = "New";
                        }
                        s_listview = "Thumbnails";
                    }
                    else
                    {
                        if (s_listview == "Thumbnails")
                        {
                            s_currentview = "New";
                        }
                        s_listview = "Details";
                    }
                }
                else if (thisnode.ObjectCategory == "DQ" || thisnode.ObjectCategory == "MD" || thisnode.ObjectCategory == "MDM" || thisnode.ObjectCategory == "AVDMD" || thisnode.ObjectCategory.StartsWith("DOCS_ACC"))
                {
                    // Document categories follow the document default in the same way.
                    if (cStartData.DocumentDefaultViewType == "Thumbnails")
                    {
                        if (s_listview == "Details")
                        {
                            s_currentview = "New";
                        }
                        s_listview = "Thumbnails";
                    }
                    else
                    {
                        if (s_listview == "Thumbnails")
                        {
                            s_currentview = "New";
                        }
                        s_listview = "Details";
                    }
                }
                else
                {
                    // Every other list returns to details, and a change from thumbnails again
                    // forces PanelSetup.
                    if (s_listview == "Thumbnails")
                    {
                        s_currentview = "New";
                    }
                    s_listview = "Details";
                }
            }
            return s_type;
        }
        /// <summary>
        /// Called after any change to the view fields. It passes false, so it works like the
        /// initial call in every branch.
        /// </summary>
        private void PanelSetup()
        {
            PanelSetup(false);

        }
        /// <summary>
        /// Applies s_currentview and s_panelview to the container. It sets the panel count, places
        /// the matching control in each panel, restores the splitter positions and informs the
        /// navigator. It must run after any change to the view fields to take effect.
        /// </summary>
        private void PanelSetup(bool b_initialize)
        {
            try
            {
                bool b_pagechanged = false;

                // Home, Admin and the list window views hide the middle panel headers. All other
                // views show them.
                if (s_currentview == "Home" || s_currentview == "Admin" || s_currentview == "ListDetail" || s_currentview == "ListEdit" || s_currentview == "List")
                {
                    this.jtcontain.b_showpanelheadersmiddle = false;
                }
                else
                {
                    this.jtcontain.b_showpanelheadersmiddle = true;
                }
                // For "Folders", the layout choice decides between 2 and 3 panels. A
                // tree-plus-detail layout turns the view into "TreeDetail".
                if (s_currentview == "Folders")
                {
                    // Example: Folders with ShowTreeListDetail gives three panels, the list in the
                    // middle and the detail form on the right.
                    if (s_panelview == "ShowTreeListDetail")
                    {
                        i_panels = 3;
                    }
                    else if (s_panelview == "ShowTreeList")
                    {
                        i_panels = 2;
                    }
                    else if (s_panelview == "ShowTreeDetail")
                    {
                        i_panels = 2;
                        s_currentview = "TreeDetail";
                    }
                }
                // Every view other than Folders and SearchDetails uses 2 panels. The list-only
                // views below then lower it to 1.
                if ((s_currentview != "Folders" && s_currentview != "SearchDetails"))
                {
                    i_panels = 2;
                }
                if (s_currentview == "ListEdit")
                {
                    i_panels = 1;
                }
                if (s_currentview == "List")
                {
                    i_panels = 1;
                }
                // DravoRiaList sets two panels, and none of the branches below places a control
                // for it, so the panels keep what they held.
                if (s_currentview == "DravoRiaList")
                {
                    i_panels = 2;
                }
                // SetPanels is called only on a real change, which avoids rebuilding the container
                // on every selection.
                if (this.jtcontain.activepanels != i_panels)
                {
                    this.jtcontain.SetPanels(i_panels);
                }
                // TreeDetail puts the detail form wrapper in the middle, next to the tree.
                if (s_currentview == "TreeDetail")
                {
                    jtcontain.AddControlToMiddlePanel(pan_detformpanel);
                }
                else if (s_currentview == "ListDetail")
                {
                    // ListDetail places the grid in the left panel, so no navigator tree is shown
                    // beside it.
                    ShowList();
                    jtcontain.AddControlToLeftPanel(ctl_listgrid);
                    jtcontain.AddControlToMiddlePanel(pan_detformpanel);
                }
                else if (s_currentview == "ListEdit")
                {
                    // The editable list and the plain list both fill the single left panel.
                    ShowList();
                    jtcontain.AddControlToLeftPanel(ctl_listgrid);
                }
                else if (s_currentview == "List")
                {
                    ShowList();
                    jtcontain.AddControlToLeftPanel(ctl_listgrid);
                }
                else if (s_currentview != "DravoRiaList")
                {
                    if (s_currentview == "Home")
                    {
                        // The home page is rebuilt when the requested type differs or setup
                        // parameters are given. Pages built for a type are cached in ht_homepanels
                        // by name. Pages built from setup parameters are never cached, so they are
                        // recreated each time.
                        if (pan_viewhome == null || (s_currenthometype != pan_viewhome.Name) || s_setuphomeparams != null)
                        {
                            // The page being replaced is removed from the wrapper first, so only
                            // one page is in it at a time.
                            if (pan_viewhome != null)
                            {
                                pan_homepanel.Controls.Remove(pan_viewhome);
                            }
                            if (ht_homepanels == null)
                            {
                                ht_homepanels = new System.Collections.Hashtable();
                            }
                            // A page is cached only once per name. Adding the same key twice would
                            // throw in Hashtable.Add.
                            if (pan_viewhome != null && !ht_homepanels.ContainsKey(pan_viewhome.Name) && s_setuphomeparams == null)
                            {
                                ht_homepanels.Add(pan_viewhome.Name, pan_viewhome);
                            }
                            // From here the name to show is looked up, either the home type or the
                            // setup parameters.
                            pan_viewhome = null;
                            string s_homename = s_currenthometype;
                            if (s_setuphomeparams != null)
                            {
                                s_homename = s_setuphomeparams;
                            }
                            // Example: switching from "Home" to "MinKalend" caches "Home".
                            // Switching back then reuses it, and the RegMyResUse command can
                            // update the cached "MinKalend" page by name.
                            if (ht_homepanels.ContainsKey(s_homename))
                            {
                                pan_viewhome = (cJTHome)ht_homepanels[s_homename];
                            }
                            else
                            {
                                // A new page is built from the explorer type, the home type and
                                // the setup parameters, and its clicks go to ExplorerEvent.
                                pan_viewhome = new cJTHome(ActiveDatabase.DatabaseHandler, s_expltype, s_currenthometype, s_setuphomeparams);
                                b_pagechanged = true;
                                if (s_setuphomeparams != null)
                                {
                                    pan_viewhome.Name = s_setuphomeparams;
                                }
                                else
                                {
                                    pan_viewhome.Name = s_currenthometype;
                                }
                                pan_viewhome.Dock = DockStyle.Fill;
                                pan_viewhome.homeclick += new EventHandler(ExplorerEvent);
                            }
                            // A cached page is added back to the wrapper, because it was removed
                            // when it was replaced.
                            pan_homepanel.Controls.Add(pan_viewhome);
                        }
                        jtcontain.AddControlToMiddlePanel(pan_homepanel);
                        // The page must already be parented in the middle panel before the
                        // splitter distances are set.
                        pan_viewhome.SetSplitterDistances();
                    }
                    else if (s_currentview == "Admin")
                    {
                        // The admin panel is built on the first use. Its changes go to the
                        // navigator's user tree.
                        if (pan_viewadmin == null)
                        {
                            pan_viewadmin = new cJTAdminPanel(ActiveDatabase.DatabaseHandler);
                            pan_viewadmin.jtadminpanelchanged += new EventHandler(this.pan_viewadmin_jtadminpanelchanged);
                            pan_viewadmin.Dock = DockStyle.Fill;
                            pan_adminpanel.Controls.Add(pan_viewadmin);
                        }
                        jtcontain.AddControlToMiddlePanel(pan_adminpanel);
                    }
                    else if (s_currentview == "DetailView")
                    {
                        // The detail view is rebuilt only if it is missing. The same panel also
                        // serves SearchDetails on the right.
                        if (pan_detailview == null)
                        {
                            CreateISYDetailViewPanel();
                        }
                        jtcontain.AddControlToMiddlePanel(pan_detailviewpanel);
                    }
                    else if (s_currentview == "SearchDetails")
                    {
                        if (pan_detailview == null)
                        {
                            CreateISYDetailViewPanel();
                        }
                        // Search details show the detail view in the right panel, which exists
                        // only when i_panels is 3.
                        jtcontain.AddControlToRightPanel(pan_detailviewpanel);
                    }
                    else if (s_currentview == "WebView")
                    {
                        if (web_viewer == null)
                        {
                            // The browser is built once. Its navigation events re-enter
                            // ExplorerEvent, which handles map events such as AfterMapNavigate.
                            web_viewer = new cJTWebBrowser();
                            web_viewer.Name = "web_viewer";
                            web_viewer.jtwebnavigate += new EventHandler(ExplorerEvent);
                            web_viewer.Dock = DockStyle.Fill;
                            // Without a URL, the browser opens a fixed start page, both on first
                            // build and later.
                            if (s_currenturl.Length > 0)
                            {
                                web_viewer.JTNavigate(s_currenturl);
                            }
                            else
                            {
                                web_viewer.JTNavigate("http://www.startpage.example");
                            }
                        }
                        else
                        {
                            if (s_currenturl != null && s_currenturl.Length > 0)
                            {

                                web_viewer.JTNavigate(s_currenturl);
                            }
                            else
                            {
                                web_viewer.JTNavigate("http://www.startpage.example");
                            }
                        }
                        jtcontain.AddControlToMiddlePanel(web_viewer);
                    }
                    else if (s_currentview == "CadView")
                    {
                        // The CAD control is kept after it is built. BeforeClose disposes it.
                        if (cad_control == null)
                        {
                            cad_control = new Egenskapsbilder.ISYCadControl();
                            cad_control.Name = "cad_control";
                            cad_control.Dock = DockStyle.Fill;
                        }
                        // With no file id, the control is placed but no drawing is opened.
                        if (s_currentcadfile_id.Length > 0)
                        {
                            cad_control.OpenDrawing(s_currentcadfile_id, active_tree_node);
                        }
                        jtcontain.AddControlToMiddlePanel(cad_control);


                    }
                    else if (s_currentview == "BIMView")
                    {
                        if (bim_panel == null)
                        {
                            // The viewer is created only once a model id exists. With an empty id,
                            // bim_panel stays null and nothing is added to the middle panel.
                            if (s_currentbimfile_id.Length > 0)
                            {
                                bim_panel = new cJTPanelControl();
                                this.bim_panel.Dock = DockStyle.Fill;
                                // The viewer is built from the root model, the node's cached model
                                // or a model loaded by id, in the same order as the reload in
                                // UpdateFromTree.
                                NorbeVoForm bim_viewer = null;
                                bool b_rootmodel = false;
                                if (active_tree_node != null)
                                {
                                    // Post and account nodes reuse the model loaded by their root
                                    // node instead of loading it again.
                                    if (active_tree_node.ObjectCategory == "BIM_IFCPost" || active_tree_node.ObjectCategory == "BIM_IFCKonto")
                                    {
                                        if (active_tree_node.RootNode != null && active_tree_node.RootNode.NodesObject != null)
                                        {
                                            bim_viewer = new NorbeVoForm(((IFCTreeNodes)active_tree_node.RootNode.NodesObject).Document);
                                            b_rootmodel = true;
                                        }
                                    }
                                }
                                // When no root model is used, active_tree_node is read directly,
                                // so this path relies on the tree node having been set by
                                // UpdateFromTree.
                                if (!b_rootmodel)
                                {
                                    if (active_tree_node.NodesObject != null)
                                    {
                                        bim_viewer = new NorbeVoForm(((IFCTreeNodes)active_tree_node.NodesObject).Document);
                                    }
                                    else
                                    {
                                        bim_viewer = new NorbeVoForm(BIMHelpClass.GetBIMModel(s_currentbimfile_id));
                                        // The loaded model is cached on the tree node, so later
                                        // selections of the same node skip loading.
                                        active_tree_node.NodesObject = new IFCTreeNodes(bim_viewer.Document);
                                        active_tree_node.NodeProperty1 = s_currentbimfile_id;

                                    }
                                }
                                // The viewer's object changes fill the side text through
                                // bim_viewer_isybimobjectchanged, which finds the controls by the
                                // names set here.
                                if (bim_viewer != null)
                                {
                                    bim_viewer.Name = "bim_viewer";
                                    bim_viewer.isybimobjectchanged += new EventHandler(bim_viewer_isybimobjectchanged);
                                    bim_viewer.Dock = DockStyle.Fill;

                                    // A 150 px info panel is docked left of the model.
                                    cJTPanelControl pan_bim_info = new cJTPanelControl();
                                    pan_bim_info.Name = "bim_info";
                                    pan_bim_info.Width = 150;
                                    pan_bim_info.Dock = DockStyle.Left;

                                    // The object text is shown read-only, so the user can select
                                    // it but not edit it.
                                    DevExpress.XtraEditors.MemoEdit bim_text = new DevExpress.XtraEditors.MemoEdit();
                                    bim_text.Name = "bim_text";
                                    bim_text.Dock = DockStyle.Fill;
                                    bim_text.Properties.ReadOnly = true;
                                    pan_bim_info.Controls.Add(bim_text);

                                    // Records which model is shown, so UpdateFromTree reloads only
                                    // when the id changes.
                                    s_previousbimfile_id = s_currentbimfile_id;
                                    bim_panel.Controls.Add(bim_viewer);
                                    bim_panel.Controls.Add(pan_bim_info);
                                }
                            }
                        }
                        else
                        {
                            if (s_currentbimfile_id != null && s_currentbimfile_id.Length > 0)
                            {
                                // With an existing viewer, only the model is swapped, and only
                                // when the id differs from the one it holds.
                                if (s_currentbimfile_id != s_previousbimfile_id)
                                {
                                    bool b_rootmodel = false;
                                    if (active_tree_node != null)
                                    {
                                        if (active_tree_node.ObjectCategory == "BIM_IFCPost" || active_tree_node.ObjectCategory == "BIM_IFCKonto")
                                        {
                                            if (active_tree_node.RootNode != null && active_tree_node.RootNode.NodesObject != null)
                                            {
                                                if ((NorbeVoForm)this.bim_panel.Controls["bim_viewer"] != null)
                                                    ((NorbeVoForm)this.bim_panel.Controls["bim_viewer"]).ReLoadDocument(((IFCTreeNodes)active_tree_node.RootNode.NodesObject).Document);
                                                b_rootmodel = true;
                                            }
                                        }
                                    }
                                    if (!b_rootmodel)
                                    {
                                        if (active_tree_node.NodesObject != null)
                                        {
                                            ((NorbeVoForm)this.bim_panel.Controls["bim_viewer"]).ReLoadDocument(((IFCTreeNodes)active_tree_node.NodesObject).Document);
                                        }
                                        else
                                        {
                                            ((NorbeVoForm)this.bim_panel.Controls["bim_viewer"]).ReLoadDocument(BIMHelpClass.GetBIMModel(s_currentbimfile_id));
                                            active_tree_node.NodesObject = new IFCTreeNodes(((NorbeVoForm)this.bim_panel.Controls["bim_viewer"]).Document);
                                            active_tree_node.NodeProperty1 = s_currentbimfile_id;
                                        }
                                    }
                                }
                                s_previousbimfile_id = s_currentbimfile_id;

                            }
                        }
                        // Without a viewer, nothing is placed, and the middle panel keeps its
                        // previous control.
                        if (bim_panel != null)
                        {
                            // Post and account nodes are selected in the model on every layout,
                            // not only on reload.
                            if (active_tree_node != null)
                            {
                                if (active_tree_node.ObjectCategory == "BIM_IFCPost" || active_tree_node.ObjectCategory == "BIM_IFCKonto")
                                {
                                    if ((NorbeVoForm)this.bim_panel.Controls["bim_viewer"] != null)
                                        ((NorbeVoForm)this.bim_panel.Controls["bim_viewer"]).SelectFromTreeNode(active_tree_node.NodeType, active_tree_node.NodeTag);
                                }
                            }
                            jtcontain.AddControlToMiddlePanel(bim_panel);
                        }
                    }
                    else
                    {

                        // The default case covers Folders, TreeList, Search, ShowSearch and "New".
                        // It shows the list in the middle and the detail form on the right when 3
                        // panels are active.
                        ShowList();
                        jtcontain.AddControlToMiddlePanel(ctl_listgrid);

                        if (i_panels == 3)
                        {
                            jtcontain.AddControlToRightPanel(pan_detformpanel);
                        }

                    }
                }

                // Splitters are restored after the controls are placed, so the positions apply to
                // the final panel count.
                this.SetSplitPosition();

                // The navigator is told the layout and home type, so it can adapt its own
                // configuration.
                this.jtcontain.nav_main.ChangeExplorerConfig("PanelSetup", s_panelview, s_currenthometype);
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
        }
        /// <summary>
        /// Switches the list between details and thumbnails and repopulates it from the last data.
        /// The choice is saved as the image default, even for document lists.
        /// </summary>
        private void ChangeListViewType(string sparam)
        {
            try
            {
                // Each call flips the style. The argument is not read.
                if (s_listview == "Details")
                {
                    s_listview = "Thumbnails";
                    this.ShowList();
                    // LastPop holds the arguments of the grid's last PopulateList call, so the
                    // same rows are shown again in the new style.
                    ctl_listgrid.PopulateList(ctl_listgrid.LastPop.S_type, ctl_listgrid.LastPop.Ds, ctl_listgrid.LastPop.S_listtable, ctl_listgrid.LastPop.B_edit);
                    cStartData.ImageDefaultViewType = "Thumbnails";
                }
                else
                {
                    s_listview = "Details";
                    this.ShowList();
                    ctl_listgrid.PopulateList(ctl_listgrid.LastPop.S_type, ctl_listgrid.LastPop.Ds, ctl_listgrid.LastPop.S_listtable, ctl_listgrid.LastPop.B_edit);
                    cStartData.ImageDefaultViewType = "Details";
                }
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Handles "Explorer_*" commands. It first saves the current splitter positions, then
        /// switches the view or layout. The parameter is split at the first underscore, so
        /// "WebView_On" gives "WebView" and "On".
        /// </summary>
        private void ChangeExplorer(string s_event, string s_param)
        {
            // The tree splitter is saved before any change, so SetSplitPosition in PanelSetup can
            // restore it.
            cJTWinLayout.SplitPosTree = this.jtcontain.ctl_main_splitcontainer.SplitterPosition;
            // The list and detail splitter exists only in the three-panel list layout, so only
            // then is its position saved.
            if (this.i_panels == 3 && s_panelview == "ShowTreeListDetail")
            {
                cJTWinLayout.SplitPosList = this.jtcontain.ctl_list_det_splitter.SplitterPosition;
            }
            string s_newparam = s_param;
            string s_paraval = null;
            // Example: "ShowTreeListDetail" has no underscore, so s_newparam is the whole text and
            // s_paraval stays null.
            int i_pos = s_param.IndexOf("_");
            if (i_pos > 0)
            {
                s_newparam = s_param.Substring(0, i_pos);
                s_paraval = s_param.Substring(i_pos + 1);
            }
            // Leaving the detail view closes it, so its pending state is handled before another
            // view replaces it.
            if (s_currentview == "DetailView" && s_newparam != "DetailView")
            {
                if (this.pan_detailview != null)
                {
                    this.pan_detailview.Close();
                }
            }
            // Commands that need no change fall through and only inform the menu at the end.
            switch (s_newparam)
            {
                case "ShowForm":
                    // Only "ShowForm_ShowJobPlan" is handled. Any other form name does nothing.
                    if (s_paraval != null)
                    {
                        switch (s_paraval)
                        {
                            case "ShowJobPlan":
                                // A bare node with type and category JPFORM tells the event
                                // handler which form to open.
                                cNodeType node_jpform = new cNodeType();
                                node_jpform.NodeType = "JPFORM";
                                node_jpform.ObjectCategory = "JPFORM";

                                ArrayList qrylist_jp = new ArrayList();
                                qrylist_jp.Add(node_jpform);

                                SeldaNex.cJTEvent ctl_fdvtjpev2 = new SeldaNex.cJTEvent();
                                ctl_fdvtjpev2.PerformEvent(s_paraval, qrylist_jp);
                                break;
                        }
                    }
                    break;
                case "View":
                    // "View" changes nothing, but the menu still gets the command below.
                    break;
                case "WebView":
                    if (s_paraval != null)
                    {
                        // "false" and "Off" switch the web view off. Any other value switches it
                        // on.
                        if (s_paraval == "false" || s_paraval == "Off")
                        {
                            b_showweb = false;
                            if (s_currentview == "WebView")
                            {
                                this.s_currentview = "Folders";
                                // Leaving a viewer restores the user's own setting for showing
                                // lists in a window. Entering a viewer forces it on, because the
                                // middle panel then holds no list.
                                cJTEvent.ShowListInWindow = cStartData.ShowListInWindow;
                                PanelSetup();
                                this.jtcontain.nav_main.UpdateCurrentTree("Refresh", null);
                            }
                        }
                        else
                        {
                            // Switching on changes the view only from Folders. In other views only
                            // the flag changes, and it takes effect on the next node through
                            // NewViewType.
                            b_showweb = true;
                            if (s_currentview == "Folders")
                            {
                                s_currentview = "WebView";
                                cJTEvent.ShowListInWindow = true;

                                PanelSetup();
                                this.jtcontain.nav_main.UpdateCurrentTree("Refresh", null);
                            }
                        }
                    }
                    break;
                case "CadView":
                    if (s_paraval != null)
                    {
                        // The CAD and BIM toggles set their own mark flags.
                        if (s_paraval == "false" || s_paraval == "Off")
                        {
                            // The CAD toggle follows the same pattern as the web toggle, with
                            // b_markcadobject as its flag.
                            b_markcadobject = false;
                            if (s_currentview == "CadView")
                            {
                                this.s_currentview = "Folders";
                                cJTEvent.ShowListInWindow = cStartData.ShowListInWindow;
                                PanelSetup();
                                this.jtcontain.nav_main.UpdateCurrentTree("Refresh", null);
                            }
                        }
                        else
                        {
                            b_markcadobject = true;
                            if (s_currentview == "Folders")
                            {
                                s_currentview = "CadView";
                                cJTEvent.ShowListInWindow = true;
                                PanelSetup();
                                this.jtcontain.nav_main.UpdateCurrentTree("Refresh", null);
                            }
                        }
                    }
                    break;
                case "BIMView":
                    if (s_paraval != null)
                    {
                        if (s_paraval == "false" || s_paraval == "Off")
                        {
                            b_markbimobject = false;
                            if (s_currentview == "BIMView")
                            {
                                this.s_currentview = "Folders";
                                cJTEvent.ShowListInWindow = cStartData.ShowListInWindow;
                                PanelSetup();
                                this.jtcontain.nav_main.UpdateCurrentTree("Refresh", null);
                            }
                        }
                        else
                        {
                            b_markbimobject = true;
                            if (s_currentview == "Folders")
                            {
                                s_currentview = "BIMView";
                                cJTEvent.ShowListInWindow = true;
                                PanelSetup();
                                this.jtcontain.nav_main.UpdateCurrentTree("Refresh", null);
                            }
                        }
                    }
                    break;
                case "ShowTreeListDetail":
                    // The layout choice is always stored. Example: when the user picks
                    // ShowTreeListDetail from Home, only s_panelview changes, and the next Folders
                    // switch opens three panels.
                    s_panelview = "ShowTreeListDetail";
                    // Applied at once only from TreeDetail or from two-panel Folders. Those views
                    // then become three-panel Folders.
                    if (s_currentview == "TreeDetail" || (s_currentview == "Folders" && i_panels == 2))
                    {
                        this.s_currentview = "Folders";
                        cJTEvent.ShowListInWindow = cStartData.ShowListInWindow;
                        this.i_panels = 3;
                        PanelSetup();
                    }
                    break;
                case "ShowTreeList":
                    // Applied at once from TreeDetail or three-panel Folders, which then become
                    // two-panel Folders.
                    s_panelview = "ShowTreeList";
                    if (s_currentview == "TreeDetail" || (s_currentview == "Folders" && i_panels == 3))
                    {
                        this.s_currentview = "Folders";
                        cJTEvent.ShowListInWindow = cStartData.ShowListInWindow;
                        this.i_panels = 2;
                        PanelSetup();
                    }
                    break;
                case "ShowTreeDetail":
                    // Only Folders switches to TreeDetail at once. From other views the choice
                    // applies the next time Folders is entered.
                    s_panelview = "ShowTreeDetail";
                    if (s_currentview == "Folders")
                    {
                        this.s_currentview = "TreeDetail";
                        cJTEvent.ShowListInWindow = true;
                        this.i_panels = 2;
                        PanelSetup();
                    }
                    break;
                case "Folders":
                    // The panel count comes from the stored layout choice.
                    if (s_currentview != "Folders")
                    {
                        this.s_currentview = "Folders";
                        cJTEvent.ShowListInWindow = cStartData.ShowListInWindow;
                        // With any layout other than ShowTreeListDetail, Folders uses two panels,
                        // including ShowTreeDetail.
                        if (s_panelview == "ShowTreeListDetail")
                        {
                            this.i_panels = 3;
                        }
                        else
                        {
                            this.i_panels = 2;
                        }
                        PanelSetup();
                    }
                    break;
                case "Home":
                    // Home is rebuilt when it is not shown, when its page is missing, when the
                    // page name differs from the requested type, or when setup parameters are
                    // given.
                    if (s_currentview != "Home" || pan_viewhome == null || (s_currenthometype != pan_viewhome.Name) || s_setuphomeparams != null)
                    {
                        this.s_currentview = "Home";
                        cJTEvent.ShowListInWindow = true;
                        PanelSetup();
                    }
                    break;
                case "TreeListView":
                    // If pan_viewhome is null and the view is already TreeList, this throws.
                    if (s_currentview != "TreeList" || (s_currenthometype != pan_viewhome.Name))
                    {
                        this.s_currentview = "TreeList";
                        cJTEvent.ShowListInWindow = cStartData.ShowListInWindow;
                        PanelSetup();
                    }
                    break;
                case "Admin":
                    // Admin has no state to rebuild, so an Admin command while already in Admin
                    // only informs the menu.
                    if (s_currentview != "Admin")
                    {
                        this.s_currentview = "Admin";
                        cJTEvent.ShowListInWindow = true;
                        PanelSetup();
                    }
                    break;
            }
            // The menu is always told the command, even when no layout change was needed.
            if (this.jtmainmenuupdate != null)
            {
                jtmainmenuupdate(this, new cJTEventArgs(s_newparam, s_paraval));
            }
        }

        /// <summary>
        /// Runs the KPI fetch on a worker thread, so the UI stays responsive. The flag blocks a
        /// second start until a failure resets it.
        /// </summary>
        private void StartBackgroundWorkerForKpiUpdate()
        {
            // The flag is set before the worker starts, so a second visit to the node during the
            // run starts nothing.
            ssbBgwStarted = true;
            // A new worker is made for each start, with no cancellation or progress.
            backGroundWorker = new BackgroundWorker();
            backGroundWorker.WorkerSupportsCancellation = false;
            backGroundWorker.WorkerReportsProgress = false;
            backGroundWorker.DoWork += new DoWorkEventHandler(bgw_DoWork);
            backGroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
            // The address is read here, on the UI thread, and passed as the worker argument.
            backGroundWorker.RunWorkerAsync(cStartData.GetJTParameter("KPIadresse"));
        }

        /// <summary>
        /// Any result other than "OK" is shown as an error, including a null result. Only a failure
        /// resets the flag and allows a retry.
        /// </summary>
        void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception in DoWork arrives as e.Error. Its message counts as the result, so it
            // is shown like any other failure.
            string result = e.Error != null ? e.Error.Message : e.Result?.ToString();
            // Example: a missing address makes DoWork return the MissingKpiAdresse text. That text
            // is not "OK", so it is shown in the failure message and the flag is reset.
            if (result != "OK")
            {
                string errorMessage;
                // Falls back to the built-in text when no localised message exists. The localised
                // text must contain {0} for the result.
                if (cJTApplicationText.GetUserMessage("AutomaticKpiUpdateFailed").Length == 0)
                {
                    errorMessage = String.Format("Error getting KPI values: {0}", result);
                }
                else
                {
                    errorMessage = String.Format(cJTApplicationText.GetUserMessage("AutomaticKpiUpdateFailed"), result);
                }
                cUserMessage.ShowMessage(errorMessage);
                // A success leaves the flag set, so the fetch does not run again in this session.
                ssbBgwStarted = false;
            }
        }

        /// <summary>
        /// Runs off the UI thread. It must not touch controls or the start data, which the UI
        /// thread reads meanwhile: the address is read before the start; it calls the KPI client.
        /// </summary>
        void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            string apiAdress = (string)e.Argument;
            // Empty or whitespace addresses end the work at once with a localised message as the
            // result.
            if (string.IsNullOrWhiteSpace(apiAdress))
            {
                e.Result = cJTApplicationText.GetUserMessage("MissingKpiAdresse");
                return;
            }
            // The client is built from the address and used once.
            var kpiClient = new KpiIntegration.Client(apiAdress);
            // The client's return value becomes the result, and only "OK" counts as success in
            // bgw_RunWorkerCompleted.
            e.Result = kpiClient.GetAndStoreLatestKpiValues();
        }
        /// <summary>
        /// Shows the selected BIM object's text in the read-only side panel. If no "bim_info" panel
        /// exists, this throws.
        /// </summary>
        void bim_viewer_isybimobjectchanged(object sender, EventArgs e)
        {
            // The viewer's events carry ISYBIMEventArgs, and their PostText is shown as it is.
            if (this.bim_panel != null)
            {
                // Both controls are found by the names that PanelSetup gave them when it built the
                // viewer.
                var edit = this.bim_panel.Controls["bim_info"].Controls["bim_text"];
                if (edit != null)
                {
                    ((DevExpress.XtraEditors.MemoEdit)edit).EditValue = ((CommonLibraries.NorbeVo.Utilities.ISYBIMEventArgs)e).PostText;
                }
            }
        }
        /// <summary>
        /// Admin panel changes are passed to the navigator's user tree with the event type and both
        /// parameters unchanged.
        /// </summary>
        private void pan_viewadmin_jtadminpanelchanged(object sender, EventArgs e)
        {
            cJTEventArgs cje = (cJTEventArgs)e;
            this.jtcontain.nav_main.UpdateUserTree(cje.EventType, cje.EventParameter, cje.EventParameter2);
        }
        /// <summary>
        /// Detail view changes take the same path as admin panel changes.
        /// </summary>
        private void pan_detailview_jtdetailviewpanelchanged(object sender, EventArgs e)
        {
            cJTEventArgs cje = (cJTEventArgs)e;
            this.jtcontain.nav_main.UpdateUserTree(cje.EventType, cje.EventParameter, cje.EventParameter2);
        }
        /// <summary>
        /// Saves pending detail form changes before the grid action, then lets the grid ask the
        /// tree to locate a node.
        /// </summary>
        private void ctl_listgrid_jtlistgridperformevent(object sender, EventArgs e)
        {
            // Any pending change in the detail form is offered for saving before the grid's
            // request runs.
            if (ctl_detform != null && ctl_detform.SaveChanges() == "Save")
            {
                ctl_detform.Save();
            }
            cJTEventArgs cje = (cJTEventArgs)e;
            // Only "FindTreeNode" is passed on. Other grid requests stop after the save check.
            if (cje.EventType == "FindTreeNode")
            {
                this.jtcontain.nav_main.UpdateCurrentTree("FindTreeNode", cje.EventNode);
            }
        }
        /// <summary>
        /// The host reads it after "Exit" to learn whether the layout was stored. The setter lets
        /// the host reset it.
        /// </summary>
        public bool CloseDataSaved
        {
            get { return b_closedatasaved; }
            set { b_closedatasaved = value; }
        }
        /// <summary>
        /// Doubles single quotes for SQL string literals. A null value gives an empty string.
        /// </summary>
        private static string SqlQuote(object o_value)
        {
            if (o_value == null)
            {
                return "";
            }
            // Example: the text it's becomes it''s.
            return o_value.ToString().Replace("'", "''");
        }
        /// <summary>
        /// Accepts only text that parses as a number in invariant culture, so the value can be
        /// placed unquoted in SQL. Example: "12.5" passes, while "12,5" and "1;x" fail.
        /// </summary>
        private static bool IsSqlNumber(string s_value)
        {
            double d_value;
            // NumberStyles.Float allows leading and trailing white space, a sign, a decimal point
            // and an exponent, but no thousands separator. For example, "1e3" and "-4" pass.
            return s_value != null && double.TryParse(s_value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d_value);
        }
        /// <summary>
        /// Saves pending edits and then stores the window layout for the user. The main window
        /// types also close every other open form except the main ones. The flag is set only when
        /// no error occurs.
        /// </summary>
        private void BeforeClose()
        {

            try
            {
                // The CAD control is disposed before anything else. The field is set to null, so
                // later code sees it as gone.
                if (cad_control != null)
                {
                    cad_control.Dispose();
                    cad_control = null;
                }
                // The detail view closes first, so its own save handling runs before the form's.
                if (pan_detailview != null)
                {
                    pan_detailview.Close();
                }
                // In read-only mode the form is not asked, and the ListEdit grid below is checked
                // instead.
                if (ctl_detform != null && !cStartData.JTReadOnly)
                {
                    if (ctl_detform.SaveChanges() == "Save")
                    {
                        ctl_detform.Save();
                    }
                    else
                    {
                        ctl_detform.ClearDataSet();
                    }
                }
                else if (s_currentview == "ListEdit")
                {
                    // The editable list window saves its grid only when the user answers "Save".
                    // Other answers leave its data as it is.
                    if (this.ctl_listgrid.SaveChanges() == "Save")
                    {
                        this.ctl_listgrid.Save();
                    }
                }
                // Only these main application types store the layout. Picker and list windows
                // close without a database write.
                if (s_expltype == "FENRIVIO" || s_expltype == "ISYEiendom" || s_expltype == "ISYPark" ||
                                                        s_expltype == "JTRCM" || s_expltype == "JTMaledata" || s_expltype == "JTMyPageSetup")
                {
                    // Closing a form removes it from OpenForms, so the loop runs from the end and
                    // the forms still to close keep their places.
                    for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
                    {
                        if (Application.OpenForms[i].Name.ToString() != "JTMainMedia" && Application.OpenForms[i].Name.ToString() != "ISYMain")
                        {
                            Application.OpenForms[i].Close();
                        }
                    }
                    // The number of rows changed is returned through this variable, and any result
                    // other than "OK" rolls back.
                    int antall_rader = 0;
                    string resultat_lagring = "OK";

                    // Example: in Folders, the tree position sent is SplitPosSearch and the list
                    // position is the live main splitter. If SplitPosSearch was never set and is
                    // 0, it falls back to DetailWidth + 24, so 324 for a detail width of 300.
                    int i_splittree = this.jtcontain.ctl_main_splitcontainer.SplitterPosition;
                    int i_splitlist = this.jtcontain.ctl_main_splitcontainer.SplitterPosition;
                    int i_splitlistdetail = this.jtcontain.ctl_list_det_splitter.SplitterPosition;

                    // Outside search, the tree value saved is the stored search position. In
                    // search mode, the stored tree and list positions are saved. The names follow
                    // the columns they are written to.
                    if (s_currentview == "Search")
                    {
                        i_splitlist = cJTWinLayout.SplitPosTree;
                        i_splitlistdetail = cJTWinLayout.SplitPosList;
                    }
                    else
                    {
                        i_splittree = cJTWinLayout.SplitPosSearch;
                    }
                    // Positions under 40 px count as collapsed and are replaced with defaults.
                    // Example: for a window width of 1200, the list width becomes 180.
                    if (i_splitlist < 40)
                    {
                        i_splitlist = Convert.ToInt32(cJTWinLayout.WindowWidth * 0.15);
                    }
                    if (i_splitlistdetail < 40)
                    {
                        i_splitlistdetail = Convert.ToInt32(cJTWinLayout.DetailWidth + 24);
                    }
                    if (i_splittree < 40)
                    {
                        i_splittree = Convert.ToInt32(cJTWinLayout.DetailWidth + 24);
                    }
                    // userimage is written unquoted, so anything non-numeric is reset to "0".
                    if (cStartData.UserImage == null || cStartData.UserImage.Length == 0 || !IsSqlNumber(cStartData.UserImage))
                    {
                        cStartData.UserImage = "0";
                    }

                    // The folder setting is stored as "Y" or "N".
                    string s_samlemappe = "N";
                    if (cStartData.ShowObjFolders == true)
                    {
                        s_samlemappe = "Y";
                    }
                    // Without a working connection, the layout is not stored, but the close still
                    // counts as saved.
                    if (ActiveDatabase.DatabaseHandler != null && ActiveDatabase.DatabaseHandler.DatabaseStatus() == "OK")
                    {
                        // The update runs in a transaction, so a failure leaves the user's row
                        // unchanged.
                        ActiveDatabase.DatabaseHandler.BeginTransaction();
                        String sqlString = null;
                        // The host must be a Form, because its state, position and size are
                        // stored.
                        Form mform = (Form)mainobject;
                        // The 94 px subtracted from the height is stored, so the saved value is
                        // smaller than the window's outer height.
                        sqlString = "update t11bruker set wstate = '" + mform.WindowState.ToString() +
                                          "',x_pos = '" + mform.Left.ToString() +
                                          "',y_pos = '" + mform.Top.ToString() +
                                          "',width = '" + mform.Width.ToString() +
                                          "',height = '" + (mform.Height - 94).ToString() +
                                          "',splittree = '" + i_splittree.ToString() +
                                          "',splitlist = '" + i_splitlist.ToString() +
                                          "',splitsearch = '" + i_splitlistdetail.ToString() +
                                          "',panelsetup = '" + SqlQuote(this.s_panelview) + "',fontsize = '" + FDVLib.cJTFonts.JTFontSize.ToString() +
                                          "',jtcolors = '" + SqlQuote(cJTWinLayout.JTSkinColors) + "', sprak = '" + SqlQuote(cStartData.UserLanguage) +
                                          "', repfilename = '" + SqlQuote(cStartData.JTReportPath) + "', repfiletype = '" + SqlQuote(cStartData.JTReportFileType) +
                                          "', samlemapper = '" + s_samlemappe + "', pictureviewer = '" + SqlQuote(cStartData.ShowWindowsPictureViewerText) + "', userimage = " + cStartData.UserImage +
                                          " where upper(brukerid) = '" + SqlQuote(cStartData.JTUser.ToUpper()) + "'";

                        if (sqlString != null)
                        {
                            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sqlString);
                            resultat_lagring = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref antall_rader);
                            if (resultat_lagring != "OK")
                            {
                                // The transaction is rolled back before the error is raised, so
                                // the catch below only shows the message.
                                ActiveDatabase.DatabaseHandler.Rollback();
                                throw new DatabaseException(resultat_lagring);
                            }
                            // Commit runs only after an "OK" result.
                            ActiveDatabase.DatabaseHandler.Commit();
                        }
                    }
                }
                // Reached only when no exception occurred, including the cases where no layout was
                // stored.
                this.b_closedatasaved = true;
            }
            catch (DatabaseException de)
            {
                cUserMessage.ShowMessage(de.DatabaseMessage);
            }

            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }
        /// <summary>
        /// Saves whichever control the current view shows. Home reports false even when the page
        /// saved itself, because its result is not returned.
        /// </summary>
        private bool Save()
        {
            // Stays false when no branch saves, or when the control for the view is missing.
            bool b_saved = false;
            // The view decides which control is saved. Example: in CadView the drawing is saved
            // and the detail form is not touched.
            if (s_currentview == "Admin")
            {
                if (this.pan_adminpanel != null)
                {
                    b_saved = pan_viewadmin.Save();
                }
            }
            else if (s_currentview == "DetailView")
            {
                if (this.pan_detailview != null)
                {
                    b_saved = pan_detailview.Save();
                }
            }
            else if (s_currentview == "CadView")
            {
                if (this.cad_control != null)
                {
                    b_saved = cad_control.Save();
                }
            }
            else if (s_currentview == "ListEdit")
            {
                if (this.ctl_listgrid != null)
                {
                    b_saved = ctl_listgrid.Save();
                }
            }
            else if (s_currentview == "Home")
            {
                if (this.pan_viewhome != null)
                {
                    // The home page saves through its own "Save" command, and its result does not
                    // reach this method.
                    pan_viewhome.PerformEvent(new cJTEventArgs("Save"));
                }
            }
            else
            {
                // Every other view, such as Folders, TreeDetail and ListDetail, saves the detail
                // form.
                if (this.ctl_detform != null)
                {
                    b_saved = ctl_detform.Save();
                }
            }
            return b_saved;
        }
        /// <summary>
        /// Central dispatcher for every explorer event. The sender decides s_eventcontrol, which
        /// later routes unhandled commands to the list, the tree or the detail form. An EventType
        /// such as "Explorer_Home" is split at the first underscore into name "Explorer" and
        /// parameter "Home". Only when there is no underscore does EventParameter become the
        /// parameter.
        /// </summary>
        public void ExplorerEvent(object sender, EventArgs e)
        {
            // The wait cursor is reset in the finally block, so every path restores it.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                string s_dbok = "OK";
                bool bUpdateStatusStrip = false;
                // The tree splitter is stored on every event, so a later PanelSetup restores the
                // user's last position.
                cJTWinLayout.SplitPosTree = this.jtcontain.ctl_main_splitcontainer.SplitterPosition;
                try
                {
                    // If the sender is not a Control, the cast below throws. The catch then treats
                    // the event as coming from the main menu, as it also does for a null sender.
                    string s_sendertype = sender.GetType().ToString();
                    // Ribbon and event-handler senders count as the main menu, so their commands
                    // use the stored focus and not a control name.
                    if (s_sendertype.IndexOf("RibbonBarManager") > -1 || s_sendertype.IndexOf("JTEvent") > -1)
                    {
                        s_eventcontrol = "MainMenu";
                    }
                    else if (s_sendertype.IndexOf("BarEditItem") > -1 || s_sendertype.IndexOf("JTEvent") > -1)
                    {
                        s_eventcontrol = "MainMenu";
                    }
                    else
                    {
                        // Control senders give their Name, for example "ctl_list" for the grid.
                        // The default routing and the "Save" command read it.
                        s_eventcontrol = ((Control)sender).Name;
                    }
                }
                catch
                {
                    s_eventcontrol = "MainMenu";
                }
                // Every caller must pass cJTEventArgs or a subclass. Any other EventArgs throws
                // here and ends up in the outer catch as a message.
                cJTEventArgs cje = (cJTEventArgs)e;
                // The two-part form is the usual one. Example: "Explorer_Home" gives name
                // "Explorer" and parameter "Home", and EventParameter is ignored.
                string s_eventname = cje.EventType;
                string s_eventparam = null;
                // The index must be greater than 0, so a leading underscore does not split the
                // name. Example: "Print_List" gives name "Print" and parameter "List".
                int i_pos = cje.EventType.IndexOf("_");
                if (i_pos > 0)
                {
                    s_eventname = cje.EventType.Substring(0, i_pos);
                    s_eventparam = cje.EventType.Substring(i_pos + 1);
                }
                else
                {
                    // Without an underscore, the parameter comes from EventParameter. Example:
                    // type "NavGroupChanged" with parameter "Search".
                    s_eventparam = cje.EventParameter;
                }
                // Empty by default. Branches that inform the menu set it to "ActiveNodeChanged",
                // "Finished", "NavGroupChanged" or "MyPageSetupChanged".
                string s_eventtype = "";
                // UpdateFromTree sets this flag when it completes. The NavGroupChanged branch
                // reads it to tell whether the tree refresh already showed a node.
                b_treeupdatedwhennavchanged = false;
                // A module switch is rewritten into an "Explorer", "Search" or other event. The
                // rewritten name and parameter are handled again by the later if-chain in this
                // same call.
                if (s_eventname == "NavGroupChanged")
                {
                    // The wait form shows while the module loads. It is closed in the finally
                    // block.
                    JTWaitForm jtwait = new JTWaitForm(FDVLib.cJTApplicationText.GetUserMessage("LOADINGDATA"));
                    try
                    {
                        jtwait.Show();
                        jtwait.Refresh();
                        // A module switch shows lists inside the explorer, not in a separate
                        // window.
                        cJTEvent.ShowListInWindow = false;
                        // Example: parameter "Minemapper" becomes "Explorer_Home", with the plain
                        // home type and no setup parameters, so the cached home page can be
                        // reused.
                        if (s_eventparam == "Minemapper")
                        {
                            s_eventname = "Explorer";
                            s_eventparam = "Home";
                            s_currenthometype = "Home";
                            s_setuphomeparams = null;
                        }
                        else if (s_eventparam == "ModuleHome")
                        {
                            // A module home page is named after the active module. PanelSetup
                            // caches it under that name.
                            s_eventname = "Explorer";
                            s_eventparam = "Home";
                            s_currenthometype = this.jtcontain.ActiveModule;
                            cje.EventParameter2 = s_currenthometype;
                        }
                        else if (s_eventparam == "Jobbplan")
                        {
                            // The job plan module opens as a tree and list, with the module in
                            // EventParameter2.
                            s_eventname = "Explorer";
                            s_eventparam = "Folders";
                            cje.EventParameter2 = this.jtcontain.ActiveModule;
                        }
                        else if (s_eventparam == "RCM")
                        {
                            // The RCM module opens in the tree and list layout through
                            // ChangeExplorer's ShowTreeList command.
                            s_eventname = "Explorer";
                            s_eventparam = "ShowTreeList";
                        }
                        else if (s_eventparam == "TreeList")
                        {
                            // TreeList is handled by ChangeExplorer's TreeListView case, and the
                            // home type "TreeList" keeps later list nodes in TreeList through
                            // NewViewType.
                            s_eventname = "Explorer";
                            s_eventparam = "TreeListView";
                            s_currenthometype = "TreeList";
                            cje.EventParameter2 = this.jtcontain.ActiveModule;
                            if (this.jtcontain.ActiveModule == "Jobbplan")
                            {
                                cje.EventParameter3 = s_currentjptype;
                            }
                        }
                        else if (s_eventparam == "Search")
                        {
                            // The search module becomes a "Search_EnterSearch" command, which the
                            // second chain below handles.
                            s_eventname = "Search";
                            s_eventparam = "EnterSearch";
                        }
                        else if (s_eventparam == "EiendomKart")
                        {
                            // The map module opens the web view. The tree is first asked to select
                            // with a null node.
                            s_eventname = "Explorer";
                            s_eventparam = "WebView_On";
                            this.jtcontain.nav_main.UpdateCurrentTree("SelectNode", null);
                        }
                        else
                        {
                            // Every other module opens as Folders with home type "Module".
                            s_eventname = "Explorer";
                            s_eventparam = "Folders";
                            s_currenthometype = "Module";
                            cje.EventParameter2 = this.jtcontain.ActiveModule;
                        }
                        // Stale nodes from the previous module must not drive the detail form or
                        // menu state after the switch.
                        active_tree_node = null;
                        active_list_node = null;
                        // Home does not need a tree refresh here. The later "Explorer" branch
                        // builds the home page instead.
                        if (!(s_eventname == "Explorer" && s_eventparam == "Home"))
                        {
                            // The tree is refreshed for the new module. The node it returns is
                            // shown in the list at once, before any user selection.
                            FDVSQL.cNodeType startNode = this.jtcontain.nav_main.UpdateCurrentTree("Refresh", null);
                            if (startNode != null)
                            {
                                // NewViewType is called for its side effects. It updates
                                // s_listview, s_currenturl and the cad and bim ids for the start
                                // node, and its return value is ignored.
                                NewViewType(startNode);
                                ShowList();
                                // A tree query lists the rows of its stored user query, as when it is selected;
                                // the node is the tree's, so its rows show their names as then.
                                ctl_listgrid.UpdateFromNode(startNode.NodeType == "TREEQUERY" ? GetUserQueryNode(startNode.NodeCode) ?? startNode : startNode, true, false);
                            }
                            else
                            {
                                // A module with no start node shows an empty list, no header and
                                // an empty detail form.
                                if (ctl_listgrid != null)
                                {
                                    ctl_listgrid.PopulateList("", new DataSet(), null, false);
                                    this.jtcontain.lab_headermiddle.Text = "";
                                }
                                UpdateDetailForm(null);
                            }
                        }
                        // The status bar selection text is cleared for the new module.
                        if (jtupdatestatusbar != null)
                        {
                            jtupdatestatusbar(this, new cJTEventArgs("ListSelectionChanged", ""));
                        }

                        bUpdateStatusStrip = true;
                        s_eventtype = "NavGroupChanged";
                        // If the tree already displayed a node during the refresh, the menu is
                        // told the switch is finished, not that it is still in progress.
                        if (s_eventname == "Explorer" && b_treeupdatedwhennavchanged)
                        {
                            s_eventtype = "Finished";
                            s_eventparam = "";
                        }



                    }

                    catch (Exception ex)
                    {
                        cUserMessage.ShowMessage(ex.Message);
                        bUpdateStatusStrip = true;
                        s_eventtype = "Finished";
                    }
                    finally
                    {
                        // The wait form is closed in finally, so it disappears even when the
                        // module switch throws.
                        jtwait.Close();
                    }

                }
                else if (s_eventname == "GotoModule")
                {
                    // Not part of the else-if chain below. These branches set s_eventtype and then
                    // fall through to the second chain.
                    jtcontain.SetModule(s_eventparam);
                    s_eventtype = "Finished";
                }
                else if (s_eventname == "QuerySaved")
                {
                    // The navigator reloads its list of saved searches after a query is stored.
                    jtcontain.nav_main.UpdateSavedSearches();
                    s_eventtype = "Finished";
                }
                else if (s_eventname == "MyPageSetupChanged")
                {
                    cJTEvent.ShowListInWindow = false;
                    // The setup parameters name the home page to build. PanelSetup uses them as
                    // the page name and skips caching that page in ht_homepanels.
                    s_setuphomeparams = s_eventparam;
                    s_eventname = "Explorer";
                    s_eventparam = "Home";
                    s_currenthometype = "Home";
                    s_eventtype = "MyPageSetupChanged";
                }
                // Second dispatch chain. It also sees the names rewritten by the NavGroupChanged
                // and MyPageSetupChanged branches above.
                if (s_eventname == "TreeNodeSelectedFromTree")
                {
                    // A selection without a node does nothing and does not inform the menu.
                    if (cje.EventNode != null)
                    {
                        // UpdateFromTree reads NodeEvent to decide whether the tree or the list
                        // has focus, so it must be set before the call.
                        cje.EventNode.NodeEvent = s_eventname;
                        this.UpdateFromTree(false, cje.EventNode);
                        bUpdateStatusStrip = true;
                        s_eventtype = "ActiveNodeChanged";
                    }
                }
                else if (s_eventname == "RefreshListFromTree")
                {
                    // The tree is refreshed. The list then follows from the tree's own selection
                    // events.
                    this.jtcontain.nav_main.UpdateCurrentTree("Refresh", null);
                }
                else if (s_eventname == "GoToTreeNode")
                {
                    // This branch and the other node branches below dereference EventNode without
                    // a null check. Callers must supply a node.
                    cje.EventNode.NodeEvent = "GoToTreeNode";
                    ChangeTreeFromList(false, cje.EventNode);
                    bUpdateStatusStrip = true;
                    s_eventtype = "ActiveNodeChanged";
                }
                else if (s_eventname == "ListNodeDeleted")
                {
                    // The node is only marked. No list or tree update happens here, but the menu
                    // is informed with an empty event type.
                    cje.EventNode.NodeEvent = "Delete";
                    bUpdateStatusStrip = true;
                }
                else if (s_eventname == "TreeNodeChanged")
                {
                    // TreeNodeChanged passes true, so the list reloads even when the node is the
                    // same.
                    cje.EventNode.NodeEvent = "TreeNodeChanged";
                    this.UpdateFromTree(true, cje.EventNode);
                    bUpdateStatusStrip = true;
                    s_eventtype = "ActiveNodeChanged";
                }
                else if (s_eventname == "ListSelectionChanged")
                {
                    cje.EventNode.NodeEvent = "ListSelectionChanged";
                    // Passing true asks the user to save pending detail changes before the
                    // selection moves.
                    this.UpdateFromList(cje.EventNode, true);
                    // EventParameter3 carries the selection text for the status bar. When it is
                    // null, the status bar is left alone.
                    if (cje.EventParameter3 != null)
                    {
                        if (jtupdatestatusbar != null)
                        {
                            jtupdatestatusbar(this, new cJTEventArgs("ListSelectionChanged", cje.EventParameter3));
                        }
                    }
                    bUpdateStatusStrip = true;
                    s_eventtype = "ActiveNodeChanged";
                }
                else if (s_eventname == "ListSelectedUpdateStatusBar")
                {
                    // Only the status bar changes. The detail form and active node are left as
                    // they are.
                    if (cje.EventParameter3 != null)
                    {
                        if (jtupdatestatusbar != null)
                        {
                            jtupdatestatusbar(this, new cJTEventArgs("ListSelectionChanged", cje.EventParameter3));
                        }
                    }
                    bUpdateStatusStrip = true;
                    s_eventtype = "Finished";
                }
                else if (s_eventname == "ListNodeUpdated")
                {
                    // A list update does not ask to save. The node was changed by the list itself;
                    // beside a tree, the tree's node of the row takes its new name too.
                    this.UpdateFromList(cje.EventNode, false);
                    if (s_panelview != null && s_panelview.StartsWith("ShowTree"))
                        this.jtcontain.nav_main.UpdateCurrentTree("ListNodeUpdated", cje.EventNode);
                }
                else if (s_eventname == "NodeAddedFromTree" || s_eventname == "BIMFolderExpanded")
                {
                }
                else if (s_eventname == "NewDBDoc")
                {
                    // The event handler's finish event re-enters ExplorerEvent, so its follow-up
                    // commands pass through this dispatch again.
                    cJTEvent attev = new cJTEvent(ActiveDatabase.DatabaseHandler);
                    attev.jteventfinished += new EventHandler(ExplorerEvent);
                    attev.PerformEvent("New_" + s_eventparam);
                }
                else if (s_eventname == "RegMyResUse")
                {
                    cJTNewResource cjtnr = new cJTNewResource(ActiveDatabase.DatabaseHandler);
                    // Only a successful registration refreshes the calendar page, and only if that
                    // page is cached.
                    if (cjtnr.RegistrateMyResources() == "OK")
                    {
                        if (ht_homepanels != null && ht_homepanels.ContainsKey("MinKalend"))
                        {
                            ((cJTHome)ht_homepanels["MinKalend"]).UpdateHomeData("RegMyResUse", "CalendarItemAdded");
                        }
                    }
                }
                else if (s_eventname == "ExportData")
                {
                    // The export command is rebuilt as "ExportData_" plus the parameter for the
                    // event handler.
                    cJTEvent attev = new cJTEvent(ActiveDatabase.DatabaseHandler);
                    attev.jteventfinished += new EventHandler(ExplorerEvent);
                    attev.PerformEvent(s_eventname + "_" + s_eventparam);

                }
                else if (s_eventname == "ElneRel")
                {
                    // The event node is wrapped in a list, as the event handler expects for node
                    // commands.
                    ArrayList qrylist = new ArrayList();
                    qrylist.Add(cje.EventNode);

                    cJTEvent attev = new cJTEvent(ActiveDatabase.DatabaseHandler);
                    attev.jteventfinished += new EventHandler(ExplorerEvent);
                    attev.PerformEvent(s_eventname + "_" + s_eventparam, qrylist);

                }
                else if (s_eventname == "SetISYDravoRiaSkin")
                {
                    ((ISYMain)mainobject).SetISYDravoRiaSkin();
                }
                else if (s_eventname == "SetISYDravoRiaLanguage")
                {
                    ((ISYMain)mainobject).SetISYDravoRiaLanguage();
                }
                else if (s_eventname == "ShowDataForNode")
                {
                    if (lab_header != null)
                    {
                        // The label exists only for the "List" explorer type. Other types only
                        // reload the grid.
                        lab_header.Text = cje.EventNode.NodeName;
                    }
                    UpdateListGridFromTree(true, cje.EventNode);
                }
                else if (s_eventname == "ShowDataFromSearchAndEdit")
                {
                    // Search and edit events carry a cJTSearchEventArgs. This branch populates the
                    // grid in edit mode.
                    cJTSearchEventArgs cjte = (cJTSearchEventArgs)cje;
                    UpdateListGridFromSearch(cjte.SearchDS, cjte.SearchCat, cjte.QryList, true);

                }
                else if (s_eventname == "ConnectedToMap")
                {
                }
                else if (s_eventname == "AfterMapNavigate")
                {
                    // Parses a navigation string made of text markers. Each value is the text
                    // between one marker and the next. The offsets 6, 3 and 11 skip the marker
                    // name plus one separator character, and 12 skips "JTCODESTART:".
                    string s_text = s_eventparam;
                    // Example: for "gisid=5table=...", gisid is at 0 and table at 7, so
                    // Substring(6, 1) gives "5".
                    int pos1 = 0;
                    int pos2 = 0;
                    double d_xy = 0;
                    // Messages that come from the view itself are ignored, and only "connectToMap"
                    // requests are handled.
                    if (s_text.IndexOf("viewFromWarrent") > -1 || s_text.IndexOf("viewFromMap") > -1)
                    {
                    }
                    else if (s_text.IndexOf("connectToMap") > -1)
                    {
                        pos1 = s_text.IndexOf("gisid");
                        pos2 = s_text.IndexOf("table");
                        // The markers must appear in order gisid, table, db, gisidfield, end.
                        // Otherwise Substring gets a negative length and throws into the outer
                        // catch.
                        double d_gisid = Convert.ToDouble(s_text.Substring(pos1 + 6, pos2 - (pos1 + 6)));
                        pos1 = s_text.IndexOf("table");
                        pos2 = s_text.IndexOf("db");
                        string s_gistable = s_text.Substring(pos1 + 6, pos2 - (pos1 + 6));
                        pos1 = s_text.IndexOf("db");
                        pos2 = s_text.IndexOf("gisidfield");
                        string s_gisdatabase = s_text.Substring(pos1 + 3, pos2 - (pos1 + 3));
                        pos1 = s_text.IndexOf("gisidfield");
                        pos2 = s_text.IndexOf("end");
                        string s_gisidfield = s_text.Substring(pos1 + 11, pos2 - (pos1 + 11));
                        pos1 = s_text.IndexOf("JTCODESTART:");
                        pos2 = s_text.IndexOf("JTCODESTARTEND");
                        d_xy = Convert.ToDouble(s_text.Substring(pos1 + 12, pos2 - (pos1 + 12)));
                        // The user confirms before any check or save of the map link.
                        if (cUserMessage.AskMessageYesNo(FDVLib.cJTApplicationText.GetUserMessage("CONNECTMAP1"), cStartData.JTFormTitle) == "Yes")
                        {
                            s_dbok = WELDEBEX.cEquipment.CheckMapLink(ActiveDatabase.DatabaseHandler, d_xy, d_gisid, s_gistable, s_gisdatabase, s_gisidfield);
                            // A result of "1" from CheckMapLink means a link already exists, so no
                            // new link is saved.
                            if (s_dbok == "1")
                            {
                                cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("CONNECTMAP2"), cStartData.JTFormTitle);
                            }
                            else
                            {
                                s_dbok = WELDEBEX.cEquipment.SaveMapLink(ActiveDatabase.DatabaseHandler, d_xy, d_gisid, s_gistable, s_gisdatabase, s_gisidfield);
                                if (s_dbok != "OK")
                                {
                                    cUserMessage.ShowMessage(s_dbok, cStartData.JTFormTitle);
                                    // The error is shown first and then thrown. The outer catch
                                    // shows it a second time.
                                    throw new DatabaseException(s_dbok);
                                }
                                cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("CONNECTMAP3"), cStartData.JTFormTitle);
                            }
                        }
                        else
                        {
                            cUserMessage.ShowMessage(FDVLib.cJTApplicationText.GetUserMessage("CONNECTMAP4"), cStartData.JTFormTitle);
                        }
                    }
                }
                else if (s_eventname == "WebNavigateFromMap")
                {
                    string s_text = s_eventparam;
                    // The browser gets the text back unchanged. The web viewer must already exist.
                    web_viewer.sendWarrentlist(web_viewer, s_text);
                }
                else if (s_eventname == "ShowWarrentFromMap")
                {
                    int pos1 = 0;
                    int pos2 = 0;
                    string s_text = s_eventparam;
                    // The id is the text between "warrentid:" (10 characters) and "end". Example:
                    // "warrentid:17end" gives "17". If either marker is missing, nothing happens.
                    pos1 = s_text.IndexOf("warrentid:");
                    if (pos1 > -1)
                    {
                        pos2 = s_text.IndexOf("end");
                        if (pos2 > -1)
                        {
                            string s_warrent_id = s_text.Substring(pos1 + 10, pos2 - (pos1 + 10));
                            // A level 3 node of category R is built for the id, and "Get" opens it
                            // through the event handler.
                            FDVSQL.cNodeType node_r = new FDVSQL.cNodeType();
                            node_r.NodeName = FDVLib.cJTApplicationText.GetUserMessage("RETT1");
                            node_r.NodeType = "UTSTYR";
                            node_r.ObjectCategory = "R";
                            node_r.NodeLevel = 3;
                            node_r.ObjectOwner = cStartData.JTUser;
                            node_r.NodeCode = s_warrent_id;
                            cJTEvent ctl_fdvtjpev2 = new cJTEvent(ActiveDatabase.DatabaseHandler, this);
                            ctl_fdvtjpev2.jteventfinished += new EventHandler(ExplorerEvent);
                            ArrayList qrylist = new ArrayList();
                            qrylist.Add(node_r);
                            ctl_fdvtjpev2.PerformEvent("Get", qrylist);
                        }
                    }
                }
                else if (s_eventname == "ShowWarrants")
                {
                    // The stored user query with index 105 supplies the SQL text and the table for
                    // the node below.
                    FDVSQL.cUserQuery qry = new FDVSQL.cUserQuery(ActiveDatabase.DatabaseHandler, "105");
                    FDVSQL.cNodeType node_r = new FDVSQL.cNodeType();
                    node_r.NodeName = FDVLib.cJTApplicationText.GetUserMessage("RETT1");
                    node_r.NodeType = "USERQUERY";
                    node_r.ObjectCategory = "R";
                    node_r.NodeLevel = 1;
                    node_r.NodeIconName = "BlueF";
                    node_r.ObjectCatType = "SEARCH";
                    node_r.ObjectOwner = cStartData.JTUser;
                    node_r.ShowList = true;
                    node_r.NodeCode = "105";
                    node_r.SQLText = qry.SQLText;
                    node_r.ObjTable = ((FDVSQL.cObject)qry).ObjectTypeName;
                    cJTEvent ctl_fdvtjpev = new cJTEvent(ActiveDatabase.DatabaseHandler, this);
                    ctl_fdvtjpev.jteventfinished += new EventHandler(ExplorerEvent);
                    ArrayList qrylist_n = new ArrayList();
                    qrylist_n.Add(node_r);
                    // The node is shown as a list in a module through the
                    // "ShowListInModule_WARRANT" command.
                    ctl_fdvtjpev.PerformEvent("ShowListInModule_WARRANT", qrylist_n);
                }
                else if (s_eventname == "ShowObjFolders")
                {
                    // "Off" hides the object folders. Any other value shows them.
                    if (s_eventparam == "Off")
                    {
                        cStartData.ShowObjFolders = false;
                    }
                    else
                    {
                        cStartData.ShowObjFolders = true;
                    }
                    // The navigator's tree (WELDEBEX's cJTGetDataLists) reads the older layer's start data.
                    JTLib.cStartData.ShowObjFolders = cStartData.ShowObjFolders;
                }
                else if (s_eventname == "ShowMyPageAdminTool")
                {
                    // A second explorer window of type JTMyPageSetup opens as a dialog and is
                    // disposed after it closes.
                    ISYMain ism = new ISYMain("JTMyPageSetup");
                    ism.ShowDialog();
                    ism.Dispose();
                }
                else if (s_eventname == "ShowDBAdminTool")
                {
                    // The admin tools below each open as a modal dialog, and most are disposed
                    // after they close.
                    cISYDravoRiaDBUpdateForm dbf = new cISYDravoRiaDBUpdateForm();
                    dbf.ShowDialog();
                    dbf.Dispose();
                }
                else if (s_eventname == "ShowDBTestTool")
                {
                    cJTTestForm dbt = new cJTTestForm();
                    dbt.ShowDialog();
                    dbt.Dispose();
                }
                else if (s_eventname == "ShowTriggerAdmin")
                {
                    QuadaNix.Installasjon.LogAdmin logadmin = new QuadaNix.Installasjon.LogAdmin();
                    logadmin.ShowDialog();
                    logadmin.Dispose();
                }
                else if (s_eventname == "ShowDBDocumentation")
                {
                    DatabaseDokumentasjon databasedoc = new DatabaseDokumentasjon((ActiveDatabase.DatabaseHandler));
                    databasedoc.ShowDialog();
                    databasedoc.Dispose();
                }
                else if (s_eventname == "GenerateKPI")
                {
                    cISYDravoRiaGenKPI genkpi = new cISYDravoRiaGenKPI(ActiveDatabase.DatabaseHandler);
                    genkpi.ShowDialog();
                    genkpi.Dispose();
                }
                else if (s_eventname == "GenerateMIBEDEX")
                {
                    cISYDravoRiaGenCustomerSpecific genveas = new cISYDravoRiaGenCustomerSpecific(ActiveDatabase.DatabaseHandler);
                    genveas.ShowDialog();
                    genveas.Dispose();
                }
                else if (s_eventname == "SyncWithMatrikkelen")
                {
                    // A specific customer id selects a different synchronisation dialog.
                    if (cStartData.CustomerID == "5337")
                    {
                         QuadaNix.Dialogbilder.MatrikkelSynk ms = new QuadaNix.Dialogbilder.MatrikkelSynk();
                         if (ms.IsDisposed == false) ms.ShowDialog();

                    }
                    else
                    {
                        QuadaNix.Dialogbilder.MatrikkelSyncFormValviza ms = new QuadaNix.Dialogbilder.MatrikkelSyncFormValviza();
                        // Any other customer gets the default synchronisation dialog.
                        ms.ShowDialog();

                    }

                }
                else if (s_eventname == "TransferFromISYE")
                {
                    KopierISYETilFENRIVIO kopdata = new KopierISYETilFENRIVIO();
                    kopdata.ShowDialog();
                }
                else if (s_eventname == "ShowGenFieldListForm")
                {
                    QuadaNix.TestOgDebug.GenFieldLists genfieldlists = new QuadaNix.TestOgDebug.GenFieldLists();
                    genfieldlists.ShowDialog();
                }
                else if (s_eventname == "ShowBilag")
                {
                    if (this.active_list_node != null)
                    {
                        // The invoice is shown from the active list row's property and date.
                        // Without an active row, nothing happens.
                        cInvoiceForm.ShowInvoice(active_list_node.NodeProperty1, active_list_node.NodeDate);
                    }
                }
                else if (s_eventname == "PrintBilag")
                {
                    if (this.active_list_node != null)
                    {
                        // Printing also needs the row's code.
                        cInvoiceForm.PrintInvoice(active_list_node.NodeCode, active_list_node.NodeProperty1, active_list_node.NodeDate);
                    }
                }
                else if (s_eventname == "GenerateScript")
                {
                    cJTGenerateScript gens = new cJTGenerateScript();
                    gens.ShowDialog();
                    gens.Dispose();
                }
                else if (s_eventname == "RunSQLCode")
                {
                    cJTRunSQL runsql = new cJTRunSQL();
                    runsql.ShowDialog();
                    runsql.Dispose();
                }
                else if (s_eventname == "LeaseExportAllToSESAMButton")
                {
                    // The number of exported leases is put into the localised message.
                    int transferedLeases = FDVSQL.Objektklasser.LeieKontrakt.ExportAllValidLeasesToSESAM();

                    DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(FDVLib.cJTApplicationText.GetUserMessage("LeaseExportAllToSESAMTransferMessage"), transferedLeases), FDVLib.cJTApplicationText.GetUserMessage("LeaseExportAllToSESAMTransferMessageTitle"));
                }
                else if (s_eventname == "ConnectCadToEquip")
                {
                    cNodeType fObject = null;

                    // The user picks one object from a list of values. Only the first chosen node
                    // is used.
                    ArrayList NodeList = QuadaNix.cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler, "", "FOLDER_U");

                    if (NodeList != null && NodeList.Count > 0)
                    {
                        fObject = (FDVSQL.cNodeType)NodeList[0];
                    }

                    if (fObject != null)
                    {
                        // Only objects of category "U" can receive CAD handles. Other choices do
                        // nothing.
                        if (fObject.ObjectCategory == "U")
                        {
                            // The handles selected in the drawing are the keys of SelectedObjects.
                            // Each is written in its own update, so one failure is shown and the
                            // loop goes on.
                            if (cad_control != null && cad_control.SelectedObjects.Count > 0)
                            {
                                foreach (object obj in cad_control.SelectedObjects.Keys)
                                {
                                    string sqlres = "OK";
                                    try
                                    {
                                        int antRader = -1;
                                        // The file id and object id are concatenated into SQL
                                        // unquoted. They are accepted only when they parse as
                                        // numbers, and otherwise the handle is skipped.
                                        if (!IsSqlNumber(s_currentcadfile_id) || !IsSqlNumber(fObject.NodeCode))
                                        {
                                            continue;
                                        }

                                        string sqlString;
                                        sqlString = "update utstyr set cad_object_handle = '" +
                                                SqlQuote(obj) +
                                                "', fm_fsdraw_id = " + s_currentcadfile_id +
                                                " where objid = " + fObject.NodeCode
                                                ;
                                        ActiveDatabase.DatabaseHandler.NewUpdateCommand(sqlString);
                                        sqlres = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref antRader);
                                        if (sqlres != "OK")
                                        {
                                            throw new DatabaseException(sqlres);
                                        }
                                    }
                                    catch (DatabaseException de)
                                    {
                                        cUserMessage.ShowMessage(de.DatabaseMessage);
                                    }
                                    catch (Exception ex)
                                    {
                                        cUserMessage.ShowMessage(ex.Message);
                                    }
                                }
                            }
                        }
                    }
                }
                else if (s_eventname == "ShowAndMarkInCad")
                {
                    // The tree update runs again for the node without forcing a list reload, so
                    // CAD marking follows the node's handle.
                    this.UpdateFromTree(false, cje.EventNode);
                }
                else if (s_eventname == "ShowLegend")
                {
                }
                else if (s_eventname.StartsWith("ShowCadContent"))
                {
                    if (this.cad_control != null)
                    {
                        // The CAD control gets the full name, the parameter and the event
                        // arguments. Without a CAD control, nothing happens.
                        cad_control.ShowCadContent(s_eventname, s_eventparam, cje);
                    }
                }
                else if (s_eventname == "ResourcePlan")
                {
                    // EventType is overwritten with the parameter before it is passed on. The
                    // status strip code at the end writes it again only when bUpdateStatusStrip is
                    // set.
                    cje.EventType = s_eventparam;
                    if (s_currentview == "Home" && s_currenthometype == "MinKalend")
                    {
                        this.pan_viewhome.UpdateHomeData(s_eventname, cje.EventType);
                    }
                    // Without the calendar in view (Min kalender's Arbeidsordre listed), the
                    // explorer's own RegMyResUse registers it.
                    else if (cje.EventType == "RegMyResUse")
                        ExplorerEvent(sender, cje);
                }
                else if (s_eventname == "JobPlan")
                {
                    if (s_eventparam == "GenJobPlan")
                    {
                        // Only "GenJobPlan" is handled. The generation runs through its own
                        // progress handler.
                        QuadaNix.JobPlanHandling.JobPlanProgressHandler genjobplan = new QuadaNix.JobPlanHandling.JobPlanProgressHandler();
                        genjobplan.PerformGeneration();
                    }
                }
                else if (s_eventname == "ImageViewer")
                {
                    if (s_eventparam == "Off")
                    {
                        // "Off" turns the image viewer setting off. Any other value turns it on.
                        cStartData.ShowWindowsPictureViewer = false;
                    }
                    else
                    {
                        cStartData.ShowWindowsPictureViewer = true;
                    }
                }
                else if (s_eventname == "ShowSearchInExplorer")
                {
                    // Suppresses the tree refresh that a "Refresh" event would trigger while the
                    // list is filled from search results. It is restored afterwards.
                    b_updatetree = false;
                    // The node is read here but is not used in this branch.
                    FDVSQL.cNodeType receiveNode = cje.EventNode;
                    if (s_currentview == "TreeDetail")
                    {
                        s_currentview = "TreeList";
                        PanelSetup();
                    }
                    UpdateListGridFromSearch(((cJTSearchEventArgs)cje).SearchDS, ((cJTSearchEventArgs)cje).SearchCat,
                                                ((cJTSearchEventArgs)cje).QryList, false);
                    b_updatetree = true;

                }
                else if (s_eventname == "ShowListInExplorer")
                {
                    b_updatetree = false;
                    FDVSQL.cNodeType sendNode = cje.EventNode;

                    // TreeDetail has no list, so it becomes TreeList before the list is filled.
                    if (s_currentview == "TreeDetail")
                    {
                        s_currentview = "TreeList";
                        PanelSetup();
                    }
                    // Switches the list to thumbnails only for image or document lists, and only
                    // when the user's default for that kind is thumbnails.
                    if ((sendNode.NodeEvent.StartsWith("ShowList_") && sendNode.NodeEvent.Contains("IMG_U") && cStartData.ImageDefaultViewType == "Thumbnails") ||
                                                    (sendNode.NodeEvent.StartsWith("ShowList_") && sendNode.NodeEvent.Contains("DOC_U") && cStartData.DocumentDefaultViewType == "Thumbnails"))
                    {
                        if (s_listview == "Details")
                        {
                            s_listview = "Thumbnails";
                            PanelSetup();
                        }
                    }
                    else
                    {
                        if (s_listview == "Thumbnails")
                        {
                            s_listview = "Details";
                            PanelSetup();
                        }
                    }

                    // The list always reloads for the sent node.
                    this.UpdateListGridFromTree(true, sendNode);
                    b_updatetree = true;
                }
                else if (s_eventname == "ChangeViewType")
                {
                    this.ChangeListViewType(s_eventparam);
                }
                else if (s_eventname == "ShowListInModule")
                {
                    cNodeType sendNode = cje.EventNode;
                    // The navigator adds the node as a list module.
                    this.jtcontain.nav_main.UpdateCurrentTree("AddListModule", sendNode);

                }
                else if (s_eventname == "ShowCurrentListInWindow")
                {
                    // The current tree node's list opens in a separate explorer window of type
                    // ListDetail. "J" for ShowAllWindowsAsDialog makes it modal.
                    ISYMain fdv_ctl_main = new ISYMain("ListDetail");
                    fdv_ctl_main.UpdateList(active_tree_node);
                    if (cStartData.ShowAllWindowsAsDialog == "J")
                    {
                        fdv_ctl_main.ShowDialog();
                    }
                    else
                    {
                        fdv_ctl_main.Show();
                    }
                    fdv_ctl_main.Focus();
                    fdv_ctl_main = null;
                }
                else if (s_eventname == "ShowUserQuery")
                {
                    FDVSQL.cNodeType sendNode = cje.EventNode;
                    // The navigator adds the node as a shortcut.
                    this.jtcontain.nav_main.UpdateCurrentTree("AddShortcut", sendNode);
                }
                else if (s_eventname == "Search" || s_eventname == "ShowSearchResult")
                {
                    // "ShowSearchResult" with "GoToSearch" is handled as entering search mode, and
                    // then the result is still loaded below.
                    if (s_eventname == "Search" || s_eventparam == "GoToSearch")
                    {
                        string s_param = s_eventparam;
                        if (s_eventname == "ShowSearchResult")
                        {
                            s_param = "EnterSearch";
                        }
                        switch (s_param)
                        {
                            case "ShowDetails":
                                // SearchDetails uses three panels, with the detail view on the
                                // right for the active list row.
                                s_currentview = "SearchDetails";
                                this.i_panels = 3;
                                this.PanelSetup();
                                UpdateFromList(active_list_node, false);
                                break;
                            case "EnterSearch":
                                if (s_currentview != "Search")
                                {
                                    // The navigator switches to its search panel before the view
                                    // name changes.
                                    this.jtcontain.nav_main.ChangeExplorerConfig("PanelSetup", "Search", null);
                                    s_currentview = "Search";
                                    this.jtcontain.lab_headermiddle.Text = " " + FDVLib.cJTApplicationText.GetUserMessage("LBLSEARCHRESULT");

                                    // Saves the tree splitter position before it is forced to 400
                                    // px for the search panel, so it can be restored later.
                                    cJTWinLayout.SplitPosTree = this.jtcontain.ctl_main_splitcontainer.SplitterPosition;
                                    this.jtcontain.ctl_main_splitcontainer.SplitterPosition = 400;
                                    this.i_panels = 2;
                                    this.PanelSetup();
                                }
                                if (this.jtmainmenuupdate != null)
                                {
                                    // The menu shows its search buttons, even when the view was
                                    // already Search.
                                    jtmainmenuupdate(this, new cJTEventArgs("ShowSearchButtons"));
                                }
                                break;
                            case "PerformSearch":
                                // Both commands are passed to the navigator with the command name
                                // as the parameter.
                                this.jtcontain.nav_main.PerformSearch(s_param);
                                break;
                            case "EditSearchData":
                                this.jtcontain.nav_main.PerformSearch(s_param);
                                break;
                        }
                    }
                    else
                    {
                        if (s_currentview == "TreeDetail" || s_currentview == "WebView" || s_currentview == "CadView" || s_currentview == "BIMView" || s_currentview == "Admin" || s_currentview == "Home")
                        {
                            // A search result cannot show in a viewer, the home page or admin, so
                            // these views become Folders first.
                            this.s_currentview = "Folders";
                            this.PanelSetup();
                        }
                    }
                    if (s_eventname == "ShowSearchResult")
                    {
                        // From the home page, the navigator is moved to its shortcuts, so the
                        // result list has a tree beside it.
                        if (s_currenthometype == "Home" && s_currentview == "Folders")
                        {
                            this.jtcontain.nav_main.ChangeExplorerConfig("PanelSetup", "Shortcuts", "ShowSearchResult");
                        }
                        UpdateListGridFromSearch(((cJTSearchEventArgs)cje).SearchDS, ((cJTSearchEventArgs)cje).SearchCat,
                                                    ((cJTSearchEventArgs)cje).QryList, false);
                        bUpdateStatusStrip = true;
                        s_eventtype = "ActiveNodeChanged";
                    }

                }
                else if (s_eventname == "ShowSearchResultAndEdit")
                {
                    ISYMain fdv_ctl_main = new ISYMain("ListEdit");
                    // An editable copy of the result opens in a separate ListEdit explorer window.
                    fdv_ctl_main.UpdateListAndEdit(((cJTSearchEventArgs)cje).SearchDS, ((cJTSearchEventArgs)cje).SearchCat);
                    if (cStartData.ShowAllWindowsAsDialog == "J")
                    {
                        fdv_ctl_main.ShowDialog();
                    }
                    else
                    {
                        fdv_ctl_main.Show();
                    }
                    fdv_ctl_main.Focus();
                    fdv_ctl_main = null;
                }
                else if (s_eventname == "TreeNameChanged")
                {
                    // The tree's new name text replaces the middle header at once.
                    this.jtcontain.lab_headermiddle.Text = cje.EventParameter;
                }
                else if (s_eventname == "Explorer")
                {
                    this.Cursor = Cursors.WaitCursor;
                    // The cursor is set again here because ChangeExplorer can rebuild panels. The
                    // finally block resets it in any case.
                    ChangeExplorer(s_eventname, s_eventparam);
                    if (s_eventparam == "Home")
                    {
                        // Home also sends the home type to the navigator, so it shows the matching
                        // configuration.
                        this.jtcontain.nav_main.ChangeExplorerConfig("PanelSetup", s_eventparam, s_currenthometype);
                    }
                    this.Cursor = Cursors.Default;
                }
                else if (s_eventname == "Font")
                {
                    // The container applies the font command.
                    this.jtcontain.SetFont(s_eventname, s_eventparam);
                }
                else if (s_eventname == "ShowNavigator")
                {
                    // "On" shows the navigator. Any other value hides it.
                    if (s_eventparam == "On")
                    {
                        this.jtcontain.ToggleNavigator(true);
                    }
                    else
                    {
                        this.jtcontain.ToggleNavigator(false);
                    }
                }
                else
                {
                    if (s_eventname == "Help")
                    {
                        try
                        {
                            string s_filesingring = System.Reflection.Assembly.GetExecutingAssembly().Location;
                            // The folder of the assembly, with its separator.
                            s_filesingring = System.IO.Path.GetDirectoryName(s_filesingring) + System.IO.Path.DirectorySeparatorChar;
                            // The help file is looked up next to the assembly, first in the user's
                            // language. Example: with suffix "en" it looks for Refman_en.chm, and
                            // then for Refman_no.chm.
                            if (System.IO.File.Exists(s_filesingring + "Refman_" + FDVLib.cStartData.LangSuffix + ".chm"))
                            {
                                System.Diagnostics.Process.Start(s_filesingring + "Refman_" + FDVLib.cStartData.LangSuffix + ".chm");
                            }
                            else if (System.IO.File.Exists(s_filesingring + "Refman_no.chm"))
                            {
                                System.Diagnostics.Process.Start(s_filesingring + "Refman_no.chm");
                            }
                            else
                            {

                                throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("PATHNOTFOUND") + " " + s_filesingring + "Refman_" + FDVLib.cStartData.LangSuffix + ".chm");
                            }
                        }
                        catch (Exception e1)
                        {
                            cUserMessage.ShowMessage(e1.Message);
                        }
                    }
                    else if (s_eventname == "HelpPdf")
                    {
                        try
                        {
                            string s_filesingring = System.Reflection.Assembly.GetExecutingAssembly().Location;
                            s_filesingring = s_filesingring.Substring(0, s_filesingring.Length - 14);
                            // The PDF manual is looked up in the user's language first, and then
                            // as Refman_Norsk.pdf.
                            if (System.IO.File.Exists(s_filesingring + "Refman_" + FDVLib.cStartData.LangSuffix + ".pdf"))
                            {
                                System.Diagnostics.Process.Start(s_filesingring + "Refman_" + FDVLib.cStartData.LangSuffix + ".pdf");
                            }
                            else if (System.IO.File.Exists(s_filesingring + "Refman_Norsk.pdf"))
                            {
                                System.Diagnostics.Process.Start(s_filesingring + "Refman_Norsk.pdf");
                            }
                            else
                            {

                                throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("PATHNOTFOUND") + " " + s_filesingring + "Refman_" + FDVLib.cStartData.LangSuffix + ".pdf");
                            }
                        }
                        catch (Exception e1)
                        {
                            cUserMessage.ShowMessage(e1.Message);
                        }
                    }
                    else if (s_eventname == "ShowTimeTracker")
                    {
                        // A plain non-modal window with a grid bound to the time tracker list.
                        Control form = new DevExpress.XtraEditors.XtraForm();
                        DevExpress.XtraGrid.GridControl ctl_grid = new DevExpress.XtraGrid.GridControl();
                        ctl_grid.Dock = DockStyle.Fill;
                        form.Controls.Add(ctl_grid);
                        ctl_grid.DataSource = FDVLib.TimeTracker.TimeTrackerInstance.TrackerList;
                        form.Show();
                    }
                    else if (s_eventname == "SettlementMainView")
                    {
                        // The wait form shows only while the settlement view is built. It is
                        // closed even if building fails.
                        JTWaitForm jtwait = null;
                        jtwait = new JTWaitForm(FDVLib.cJTApplicationText.GetUserMessage("LOADINGDATA"));
                        try
                        {
                            jtwait.Show();
                            jtwait.Refresh();
                            QuadaNix.RentalGUI.View.SettlementMainView mview = new QuadaNix.RentalGUI.View.SettlementMainView();
                            mview.Show();
                        }
                        finally
                        {
                            jtwait.Close();
                        }

                    }
                    else if (s_eventname == "RegulationWarning")
                    {
                        // The same warning form opens with mode 0 here and mode 1 for the rent
                        // update below.
                        QuadaNix.Dialogbilder.RegulationWarningForm iyu = new QuadaNix.Dialogbilder.RegulationWarningForm(0);
                        iyu.Show();
                    }
                    else if (s_eventname == "RegulationRentUpdate")
                    {
                        QuadaNix.Dialogbilder.RegulationWarningForm iyu = new QuadaNix.Dialogbilder.RegulationWarningForm(1);
                        iyu.Show();
                    }
                    else
                    {
                        String newEvent;
                        // "NewEvent" with no parameter is mapped to the module's default
                        // new-object event. If the module has none, nothing happens.
                        if (s_eventname == "NewEvent" && (s_eventparam == null || s_eventparam.Length == 0))
                        {
                            // The module's default new-object event is run through the event
                            // handler, whose finish event re-enters this dispatch.
                            newEvent = cFunctions.GetNewEventForModule(jtcontain.ActiveModule);
                            if (newEvent.Length > 0)
                            {
                                SeldaNex.cJTEvent ctl_fdvtjpev = new SeldaNex.cJTEvent(ActiveDatabase.DatabaseHandler);
                                ctl_fdvtjpev.jteventfinished += new EventHandler(ExplorerEvent);
                                ctl_fdvtjpev.PerformEvent(newEvent);
                            }
                        }
                        else
                        {
                            // The arguments are rewritten with the split name and parameter, so
                            // the cases below and the receivers see the decoded values.
                            cje.EventType = s_eventname;
                            cje.EventParameter = s_eventparam;
                            switch (cje.EventType)
                            {
                                case "Save":
                                    // An object window's save told through the tree or the list is done: the
                                    // explorer's own detail form (the list's row, for a new user the owner) is not saved with it.
                                    if (s_eventcontrol == "ctl_tree" || s_eventcontrol == "ctl_list" || this.Save())
                                    {
                                        if (this.jtcurrentdetailviewsaved != null)
                                        {
                                            jtcurrentdetailviewsaved(this, new cJTEventArgs("DetailViewSaved"));
                                        }
                                        // After a save in the three-panel list view, only the
                                        // edited row is reloaded instead of the whole list (the
                                        // ribbon's Save carries no node: the panel's row is the
                                        // focused one), and its tree node, as after ListNodeUpdated.
                                        if (s_currentview == "Folders" && i_panels == 3)
                                        {
                                            if (ctl_listgrid != null)
                                            {
                                                cNodeType savednode = cje.EventNode ?? this.ctl_listgrid.FocusedRowNode;
                                                this.ctl_listgrid.UpdateOneRow(savednode);
                                                if (savednode != null)
                                                    this.jtcontain.nav_main.UpdateCurrentTree("ListNodeUpdated", savednode);
                                            }
                                        }
                                        else if (s_currentview == "TreeDetail")
                                        {
                                            jtcontain.nav_main.UpdateCurrentTree("DetailViewSaved", null);
                                        }
                                    }
                                    break;
                                case "Refresh":
                                    JTWaitForm jtwait = null;
                                    jtwait = new JTWaitForm(FDVLib.cJTApplicationText.GetUserMessage("LOADINGDATA"));
                                    
                                    try
                                    {
                                        jtwait.Show();
                                        jtwait.Refresh();
                                        // All active nodes are cleared, so the next selection
                                        // rebuilds the detail form and list comparisons start
                                        // fresh.
                                        active_detail_node = null;
                                        active_list_node = null;
                                        active_tree_node = null;
                                        if (s_currentview == "Home")
                                        {
                                            // The home page refreshes itself with the command and
                                            // its parameter, and the status bar shows a count of
                                            // 0.
                                            this.pan_viewhome.UpdateHomeData(cje.EventType, cje.EventParameter);
                                            if (jtupdatestatusbar != null)
                                            {
                                                jtupdatestatusbar(this, new cJTEventArgs("Home", "0"));
                                            }
                                        }
                                        else if (s_currentview == "DetailView")
                                        {
                                            // The detail view only repaints. The tree is not
                                            // refreshed.
                                            this.pan_detailview.Refresh();
                                        }
                                        else
                                        {
                                            // Both branches do the same thing. The refresh is
                                            // skipped while b_updatetree is false during a search
                                            // or list injection.
                                            if (s_currentview == "ObjectModelGroup")
                                            {
                                                if (b_updatetree)
                                                {
                                                    this.jtcontain.nav_main.UpdateCurrentTree("Refresh", null);
                                                }
                                            }
                                            else
                                            {
                                                if (b_updatetree)
                                                {
                                                    this.jtcontain.nav_main.UpdateCurrentTree("Refresh", null);
                                                }
                                            }
                                        }
                                    }
                                    catch (Exception e2)
                                    {
                                        cUserMessage.ShowMessage(e2.Message);
                                    }
                                    finally
                                    {
                                        jtwait.Close();
                                    }
                                    break;
                                case "Rename":
                                    // As with Refresh, the stored nodes are cleared before the
                                    // rename refreshes the tree or the home page.
                                    active_detail_node = null;
                                    active_list_node = null;
                                    active_tree_node = null;
                                    if (s_currentview == "Home")
                                    {
                                        this.pan_viewhome.UpdateHomeData();
                                    }
                                    else
                                    {
                                        this.jtcontain.nav_main.UpdateCurrentTree("Rename", null);
                                    }
                                    break;
                                case "Exit":
                                    // The layout is stored and pending edits are handled before
                                    // the host is told to close.
                                    this.BeforeClose();
                                    if (jtexpl_closes != null)
                                    {
                                        cJTEventArgs cjtep;
                                        ArrayList alsel = null;

                                        bool b_validepost = false;
                                        try
                                        {
                                            // When "Return" is used, the selected rows are handed
                                            // back to the window that opened the explorer. If
                                            // ctl_listgrid is null, alsel stays null and Count
                                            // throws, which ends in the message catch.
                                            if (cje.EventParameter == "Return")
                                            {
                                                if (this.ctl_listgrid != null)
                                                {
                                                    alsel = this.ctl_listgrid.SelectedRowNodes;
                                                }
                                                // Example: a media picker returning a row with image
                                                // number 0 that is not a series shows
                                                // COULDNOTCHOOSEMAGE, and the window stays open.
                                                if (alsel.Count > 0)
                                                {
                                                    if (s_expltype == "JTMedia" || s_expltype == "JTMediaS")
                                                    {
                                                        int i_image = ((cNodeType)alsel[0]).NodeImage;
                                                        // In media mode a row with image number 0 can be
                                                        // returned only if it is an image series.
                                                        if (i_image.ToString() == "0" && ((cNodeType)alsel[0]).ObjectCatType2 != "BILDESERIE")
                                                        {
                                                            throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("COULDNOTCHOOSEMAGE"));
                                                        }
                                                    }
                                                    else if (s_expltype == "JTDocS")
                                                    {
                                                        // A document row whose id gives "0" cannot be
                                                        // returned.
                                                        if (FDVLib.cFunctions.ObjectIdToString(((cNodeType)alsel[0]).NodeCode) == "0")
                                                        {
                                                            throw new Exception(FDVLib.cJTApplicationText.GetUserMessage("INVALIDDOC"));
                                                        }
                                                    }
                                                }
                                                cjtep = new cJTEventArgs("Exit", alsel);
                                            }
                                            else if (cje.EventParameter == "Return_Revisions")
                                            {
                                                if (this.ctl_listgrid != null)
                                                {
                                                    alsel = this.ctl_listgrid.SelectedRowNodes;
                                                }
                                                if (alsel.Count > 0)
                                                {
                                                    cNodeType cnt = (cNodeType)alsel[0];
                                                    // For a document, the user picks a revision. The
                                                    // chosen revision replaces the selection, so one
                                                    // node is returned.
                                                    if (cnt.ObjectCategory == "D")
                                                    {
                                                        using (cChooseDocRevision cdr = new cChooseDocRevision(ActiveDatabase.DatabaseHandler, cnt))
                                                        {
                                                            cdr.StartPosition = FormStartPosition.CenterParent;
                                                            cdr.ShowDialog();
                                                            if (cdr.DialogResult == DialogResult.OK)
                                                            {
                                                                if (alsel == null)
                                                                {
                                                                    alsel = new ArrayList();
                                                                }
                                                                else
                                                                {
                                                                    alsel.Clear();
                                                                }
                                                                alsel.Add(cdr.SelectedNode);
                                                            }
                                                            else
                                                            {
                                                                b_validepost = true;
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        b_validepost = true;
                                                    }
                                                }
                                                else
                                                {
                                                    b_validepost = true;
                                                }
                                                cjtep = new cJTEventArgs("Exit", alsel);
                                            }
                                            else
                                            {
                                                cjtep = new cJTEventArgs("Exit");
                                            }
                                            // The close event is not raised when the user cancels
                                            // the revision dialog or the selection is not a
                                            // document. The window then stays open.
                                            if (!b_validepost)
                                            {
                                                jtexpl_closes(this, cjtep);
                                            }
                                        }
                                        catch (Exception e1)
                                        {
                                            cUserMessage.ShowMessage(e1.Message);
                                        }
                                    }
                                    break;
                                case "About":
                                    // The about dialog opens for the application type and is
                                    // disposed afterwards.
                                    cJTAbout fdv_cjtab = new cJTAbout(FDVLib.cStartData.JTAppType);
                                    fdv_cjtab.ShowDialog();
                                    fdv_cjtab.Dispose();
                                    break;
                                default:
                                    if (cje.EventType == "ConfigChangeRequested")
                                    {
                                        // Configuration requests go straight to the navigator with
                                        // both parameters.
                                        this.jtcontain.nav_main.ChangeExplorerConfig(cje.EventType, cje.EventParameter, cje.EventParameter2);
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // Example: type "Print" with parameter "List" gives
                                            // "Print_List". A null parameter leaves just "Print".
                                            string s_param2 = cje.EventType;
                                            if (cje.EventParameter != null)
                                            {
                                                s_param2 = cje.EventType + "_" + cje.EventParameter;
                                            }

                                            // Unhandled commands are routed by the current view
                                            // and by where the focus was, either the list, the
                                            // tree or the detail form. s_param2 rebuilds
                                            // "Type_Param" for the receiver.
                                            if (s_currentview == "Home")
                                            {

                                                // A new-object wizard with a node is run by the
                                                // event handler. Every other command goes to the
                                                // home page itself.
                                                if (cje.EventType == "NewWizard" && cje.EventNode != null)
                                                {
                                                    SeldaNex.cJTEvent ctl_fdvtjpev = new SeldaNex.cJTEvent(ActiveDatabase.DatabaseHandler);
                                                    ctl_fdvtjpev.jteventfinished += new EventHandler(ExplorerEvent);
                                                    ArrayList qrylist = new ArrayList();
                                                    qrylist.Add(cje.EventNode);
                                                    ctl_fdvtjpev.PerformEvent(s_param2, qrylist);
                                                }
                                                else
                                                {
                                                    this.pan_viewhome.PerformEvent(cje);
                                                }
                                            }
                                            else if (s_currentview == "Admin")
                                            {
                                                // The admin panel gets the rebuilt command text.
                                                this.pan_viewadmin.PerformEvent(s_param2);
                                            }
                                            else if (s_currentview == "CadView" && cje.EventType == "Get")
                                            {
                                                // A "Get" in the CAD view refreshes the tree in
                                                // place of opening anything.
                                                this.jtcontain.nav_main.UpdateCurrentTree("Refresh", null);
                                            }
                                            else if (s_currentview == "ListEdit" || s_currentview == "List" || ((s_currentview == "Search" || s_currentview == "ShowSearch" || s_currentview == "Folders") &&
                                                                                                            (s_eventcontrol == "ctl_list" || s_focusedcontrol == "List")))
                                            {
                                                // Lists take the command through the grid, which
                                                // applies it to its selected rows. If there is no
                                                // grid, a detail form in a layout that has one gets
                                                // it.
                                                if (s_currentview == "Folders" || s_currentview == "ShowSearch" || s_currentview == "Search" || s_currentview == "ListEdit" || s_currentview == "List")
                                                {
                                                    if (ctl_listgrid != null)
                                                    {
                                                        int i_rows = ctl_listgrid.SelectedRowsCount;
                                                        ctl_listgrid.ViewJTItem(s_param2);
                                                    }
                                                    else if (ctl_detform != null && (s_panelview == "ShowTreeListDetail" || s_panelview == "ShowTreeDetail"))
                                                    {
                                                        ctl_detform.PerformEvent(s_param2);
                                                    }
                                                }
                                            }
                                            else if (s_eventcontrol == "ctl_tree" || s_focusedcontrol == "Tree")
                                            {
                                                // On the tree, print commands go to the list grid.
                                                // All other commands are sent to the tree.
                                                if (s_param2 != null && s_param2.Length > 5 && s_param2.Substring(0, 6) == "Print_" && ctl_listgrid != null)
                                                {
                                                    // Length above 5 guards Substring(0, 6), so a
                                                    // command such as "Print" alone goes to the tree.
                                                    int i_rows = ctl_listgrid.SelectedRowsCount;
                                                    ctl_listgrid.ViewJTItem(s_param2);

                                                }
                                                else
                                                {
                                                    this.jtcontain.nav_main.UpdateCurrentTree(s_param2, null);
                                                }
                                            }
                                            else if (s_currentview == "TreeList" && s_focusedcontrol == "List")
                                            {
                                                // In TreeList with the focus on the list, the grid
                                                // takes the command.
                                                if (ctl_listgrid != null)
                                                {
                                                    int i_rows = ctl_listgrid.SelectedRowsCount;
                                                    ctl_listgrid.ViewJTItem(s_param2);

                                                }
                                            }
                                            else
                                            {
                                                // Commands with a detail node in a detail layout
                                                // carry that node. Otherwise the event handler gets
                                                // the command alone.
                                                if (active_detail_node != null)
                                                {
                                                    // The && binds first, so this reads as three-panel
                                                    // Folders or TreeDetail.
                                                    if (s_currentview == "Folders" && i_panels == 3 || s_currentview == "TreeDetail")
                                                    {
                                                        System.Collections.ArrayList qrylist = new System.Collections.ArrayList();
                                                        qrylist.Add(active_detail_node);
                                                        
                                                        cJTEvent jte  = new cJTEvent(ActiveDatabase.DatabaseHandler);
                                                        jte.jteventfinished += new EventHandler(ExplorerEvent);
                                                        jte.PerformEvent(s_param2, (ArrayList)qrylist);
                                                    }
                                                    else
                                                    {
                                                        SeldaNex.cJTEvent ctl_fdvtjpev = new SeldaNex.cJTEvent(ActiveDatabase.DatabaseHandler);
                                                        ctl_fdvtjpev.jteventfinished += new EventHandler(ExplorerEvent);
                                                        ctl_fdvtjpev.PerformEvent(s_param2);
                                                    }
                                                }
                                                else
                                                {
                                                    SeldaNex.cJTEvent ctl_fdvtjpev = new SeldaNex.cJTEvent(ActiveDatabase.DatabaseHandler);
                                                    ctl_fdvtjpev.jteventfinished += new EventHandler(ExplorerEvent);
                                                    ctl_fdvtjpev.PerformEvent(s_param2);
                                                }
                                                // In layouts that show a detail form, the form
                                                // receives the command too, in addition to the event
                                                // object above.
                                                if (ctl_detform != null)
                                                {
                                                    if (s_panelview == "ShowTreeListDetail" || s_panelview == "ShowTreeDetail")
                                                    {
                                                        ctl_detform.PerformEvent(s_param2);
                                                    }
                                                }

                                            }
                                        }
                                        catch (Exception e1)
                                        {
                                            // Failures in routing are shown through the exception
                                            // handler, and the menu update below still runs.
                                            cUserMessage.ExceptionHandling(e1);
                                        }

                                    }
                                    break;
                            }
                        }
                    }
                }
                // The menu is told the final state. EventType is replaced by s_eventtype, which is
                // empty when no branch set it.
                if (bUpdateStatusStrip)
                {
                    cje.EventType = s_eventtype;
                    if (jtmainmenuupdate != null)
                        jtmainmenuupdate(sender, cje);
                }
            }
            catch (Exception e1)
            {
                // Any failure in the dispatch, including a wrong EventArgs type, is only shown,
                // and the cursor is reset in finally.
                cUserMessage.ShowMessage(e1.Message);
            }
            finally
            {
                // The cursor always returns to default, even after branches that set it
                // themselves.
                this.Cursor = Cursors.Default;
            }
        }
        /// <summary>
        /// Startup timings of the explorer followed by those of the container. The getter throws if
        /// InitializeJTExplorer never created the container.
        /// </summary>
        public string TimeMessage
        {
            // The explorer's own lines come before the container's lines.
            get { return timemessage + this.jtcontain.TimeMessage; }
        }

    }
}
