/*
 * Builds and drives a configurable home screen. cJTHome reads up to nine stored panel queries for
 * a user and turns each into a home item through GetPanels. It nests those items in up to eight
 * split containers, whose first splitter positions come from each query's PLASSERING value, and
 * keeps the items in home_items. PerformEvent then routes events to one chosen item or falls back
 * to cJTEvent, UpdateHomeData refreshes every item, and clicks raised by items come back through
 * homecalendar_taskclick. Three fixed home types replace the layout with a single control, and
 * updates go to that control instead. cJTMySetupPanel is the home item for the setup query and
 * passes Save on to its embedded setup editor.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using FDVSQL;
using FDVLib;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    // Setup panel for hjemmeskjerm
    public class cJTMySetupPanel : cJTHomeItem
    {
        /// <summary>
        /// panel_indeks is the panel position (1 to 9) that cJTHome passed to GetPanels for this
        /// item, and i_baseindex is the home layout base number; both go unchanged to the embedded
        /// setup editor.
        /// </summary>
        private int panel_indeks, i_baseindex;
        /// <summary>
        /// User whose configuration the editor shows after construction; when it is null no
        /// configuration is loaded.
        /// </summary>
        private string s_userid;
        /// <summary>
        /// Embedded setup editor; PerformEvent forwards Save to it and skips the save when it is
        /// null.
        /// </summary>
        private cJTMyPageItemSetup setuppanel;
        public event EventHandler homeitemclick;
        /// <summary>
        /// Builds this item's header label and content panel. It must run after the constructor has
        /// set activeconn, usr_qry, i_baseindex, panel_indeks and b_vertical, because it reads all
        /// of them.
        /// </summary>
        private void CreateMySetupPanel()
        {
            // Draw header
            this.homeitemheader = new cJTLabel();
            // The width follows the text while the height stays fixed at 40.
            this.homeitemheader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.homeitemheader.Height = 40;
            // Bold, six points above the application's base font size.
            this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
            // The leading space keeps the title from touching the left edge.
            this.homeitemheader.Text = " " + usr_qry.QueryName;
            // Draw panel
            this.homeitempanel = new cJTPanelControl();
            this.homeitempanel.Tag = this.usr_qry.ObjectID;
            // The editor gets the connection, base index, panel position and split orientation
            // exactly as the constructor received them.
            setuppanel = new cJTMyPageItemSetup(this.activeconn, i_baseindex, panel_indeks, b_vertical);
            // Fill docking lets the editor take the whole content panel.
            setuppanel.Dock = DockStyle.Fill;
            this.homeitempanel.Controls.Add(setuppanel);  
        }
        /// <summary>
        /// Split orientation of the surrounding home; it is passed on to the editor and set in the
        /// constructor before the editor is built.
        /// </summary>
        private bool b_vertical;
        /// <summary>
        /// Only "Save" with an editor present does any work, and the editor's Save result is
        /// returned as is. cJTHome.PerformEvent stops its save loop when that result is "Cancel".
        /// Every other event, or a missing editor, returns "OK".
        /// </summary>
        public override string PerformEvent(string s_event)
        {
            if ((s_event == "Save") && (this.setuppanel != null))
            {
                return this.setuppanel.Save();
            }
            return "OK";
        }
        // Constructor
        public cJTMySetupPanel(DatabaseHandler conn, cUserQuery qry, string s_type, string s_user, 
                               int i_basind, int i_indeks, bool b_vert)
        {
            // cJTHome.PerformEvent finds this item for saves by this exact Name, so the value must
            // stay "Setup".
            Name = "Setup";
            this.i_baseindex = i_basind;
            this.activeconn = conn;
            this.b_vertical = b_vert;
            this.s_paneltype = s_type;
            this.panel_indeks = i_indeks;
            this.s_userid = s_user;
            this.usr_qry = qry;
            // Every field above has to be assigned first because CreateMySetupPanel reads them.
            this.CreateMySetupPanel();
            // The current configuration is loaded only when a user ID was supplied.
            if ((setuppanel != null) && (this.s_userid != null))
                setuppanel.ShowCurrentConfig(this.s_userid);
        }
    }

    // Complete homepanel
    public partial class cJTHome:cJTPanelControl
    {
        // Variables for splitters
        //section 1 (under header)
        private cJTSplitContainerControl sec1;
        /// <summary>
        /// Width part of panel 1's location. sec1 is the outermost splitter: panel 1's side sits in
        /// its Panel1 and everything else in its Panel2. Each i_sec value is applied only once, by
        /// SetSplitterDistances.
        /// </summary>
        private int i_sec1;
        //section 11
        private cJTSplitContainerControl sec11;
        /// <summary>
        /// Height part of panel 1's location. sec11 splits panel 1 from panel 4, or from sec12 when
        /// panel 7 exists.
        /// </summary>
        private int i_sec11;
        //section 12
        private cJTSplitContainerControl sec12;
        /// <summary>
        /// Height part of panel 4's location; sec12 splits panel 4 from panel 7.
        /// </summary>
        private int i_sec12;
        //section 2
        private cJTSplitContainerControl sec2;
        /// <summary>
        /// Width part of panel 2's location; sec2 splits panel 2's side from panel 3's side.
        /// </summary>
        private int i_sec2;
        //Section 21
        private cJTSplitContainerControl sec21;
        /// <summary>
        /// Height part of panel 2's location; sec21 splits panel 2 from panel 5, or from sec22.
        /// </summary>
        private int i_sec21;
        //Section 22
        private cJTSplitContainerControl sec22;
        /// <summary>
        /// Height part of panel 5's location; sec22 splits panel 5 from panel 8.
        /// </summary>
        private int i_sec22;
        //Section 31
        private cJTSplitContainerControl sec31;
        /// <summary>
        /// Height part of panel 3's location; sec31 splits panel 3 from panel 6, or from sec32.
        /// </summary>
        private int i_sec31;
        //Section 32
        private cJTSplitContainerControl sec32;
        /// <summary>
        /// Height part of panel 6's location; sec32 splits panel 6 from panel 9.
        /// </summary>
        private int i_sec32;
        /// <summary>
        /// Layout base number. It is 110 unless the Apptype parameter or FindModuleHome changes it,
        /// and it is handed to setup panels.
        /// </summary>
        private int i_baseindex;
        /// <summary>
        /// Set to "Fakturering", "Paragrafeditor" or "Renhold" when the home is a single control in
        /// Controls[0]. UpdateHomeData then updates that control instead of home_items.
        /// </summary>
        private string s_specialhome;
        
        /// <summary>
        /// The panel built from a "hometasks" query, if there is one. While it is set,
        /// ShowUserQueryInHome clicks load tasks into it instead of being passed up.
        /// </summary>
        private cJTTaskPanelControl homecommontasks;

        /// <summary>
        /// Connection used by every panel and by the fallback cJTEvent.
        /// </summary>
        private DatabaseHandler activeconn;
        
        /// <summary>
        /// Every home item GetPanels built, in build order; PerformEvent, SetLookAndFeel and
        /// UpdateHomeData loop over it. It stays null for the special homes and for the
        /// parameterless constructor.
        /// </summary>
        private System.Collections.ArrayList home_items;
        // Events
        public event EventHandler homeclick;
        /// <summary>
        /// When true, sec1 and sec2 split the other way and the inner splitters swap too, because
        /// the outer two use !b_vertical and the inner ones use b_vertical.
        /// </summary>
        private bool b_vertical;
        /// <summary>
        /// User whose layout is loaded. "%" marks the standard layout, and Save refuses to change
        /// it.
        /// </summary>
        private string s_userid = "";
        /// <summary>
        /// Name of the home item that gets filtered events first. It is set from the first task
        /// list built and from TaskPanelClicked events, and an empty string means no item is
        /// preferred.
        /// </summary>
        private string s_activetasklist = "";
        /// <summary>
        /// Makes SetSplitterDistances apply the stored positions only once. It starts true, and it
        /// is cleared after the first application and at the end of UpdateHomeData.
        /// </summary>
        private bool b_init = true;
        
        // Handle general events
        public void PerformEvent(cJTEventArgs e)
        {
            // A non-null EventParameter is joined to the type with an underscore, so type "Save"
            // with parameter "42" becomes "Save_42". Such events never match the plain "Save" or
            // "SetStatusBar" branches and take the general routing path. b_performed records
            // whether an item has taken the event, and only the first matching item at each step
            // gets it.
            string s_homeevent;
            s_homeevent = e.EventType;
            // Special handling for individual save
            if (e.EventParameter != null)
            {
                // We have a saveobject event and handles here
                s_homeevent = e.EventType + "_" + e.EventParameter;
            }
            // end special handling
            bool b_performed = false;
            // Plain saves are handled only by the items in this branch and never reach cJTEvent.
            if (s_homeevent == "Save")
            {
                // A save of the standard layout is refused with a message, and nothing is saved.
                if (this.s_userid == "%")
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTCHGSTD"));
                    return;
                }

                if (this.home_items != null)
                {
                    for (int i = 0; i < this.home_items.Count; i++)
                    {
                        // Each item named "Setup" saves in turn, and a "Cancel" result returns at
                        // once, so later items stay unsaved. Invoice list items also get the
                        // event, but their result is ignored.
                        if (((cJTHomeItem)this.home_items[i]).Name == "Setup")
                        {
                            if (((cJTHomeItem)this.home_items[i]).PerformEvent(s_homeevent) == "Cancel")
                                return;
                            else
                                b_performed = true;
                        }
                        else if(((cJTHomeItem)this.home_items[i]).GetType() == typeof(QuadaNix.InvoiceListHomePanel))
                            // Check if this is an invoicelist to check for missing values
                            ((cJTHomeItem)this.home_items[i]).PerformEvent(s_homeevent); 
                    }
                }

            }
            else
            {
            	if (s_homeevent == "SetStatusBar")
            	{
                    // Status bar events go only to the active task list. With no active list, or
                    // no item of that name, the event is dropped and is not passed to cJTEvent.
                    if (this.s_activetasklist.Length > 0)
                    {
                    
                        for (int i = 0; i < this.home_items.Count; i++)
                        {
                            if (((cJTHomeItem)this.home_items[i]).Name == this.s_activetasklist)
                            {
                                if (!b_performed)
                                {
                                    ((cJTHomeItem)this.home_items[i]).PerformEvent(s_homeevent);
                                    b_performed = true;
                                }
                            }
                        }
                
                    }
                }
                else
                {
                    // If not (but not for wizards)
                    if (e.SenderName != "WizardPanel")
                    {
                        // See if the event involves filtering based on tasklist
                        if (this.home_items != null)
                        {
                            // For events from anything other than the wizard panel, the routing
                            // order is: the active task list, then the first item named
                            // "Calender", then the first item whose name begins with "Tasks", then
                            // the first item named "ResCalendar". Wizard panel events skip this
                            // chain entirely.
                            if (this.s_activetasklist.Length > 0)
                            {
                                for (int i = 0; i < this.home_items.Count; i++)
                                {
                                    if (((cJTHomeItem)this.home_items[i]).Name == this.s_activetasklist)
                                    {
                                        if (!b_performed)
                                        {
                                            ((cJTHomeItem)this.home_items[i]).PerformEvent(s_homeevent);
                                            b_performed = true;
                                        }
                                    }
                                }
                            }
                            // Nothing took the event yet, so the calendar item gets the next
                            // chance.
                            if (!b_performed)
                            {
                                for (int i = 0; i < this.home_items.Count; i++)
                                {
                                    if (((cJTHomeItem)this.home_items[i]).Name == "Calender")
                                    {
                                        if (!b_performed)
                                        {
                                            ((cJTHomeItem)this.home_items[i]).PerformEvent(s_homeevent);
                                            b_performed = true;
                                        }
                                    }
                                }
                            }
                            // Send non-performed events to all tasklists
                            if (!b_performed)
                            {
                                // IndexOf equal to 0 is a prefix test: only the first item whose
                                // name starts with "Tasks" receives the event.
                                for (int i = 0; i < this.home_items.Count; i++)
                                {
                                    if ((((cJTHomeItem)this.home_items[i]).Name.IndexOf("Tasks") == 0) && (!b_performed))
                                    {
                                        ((cJTHomeItem)this.home_items[i]).PerformEvent(s_homeevent);
                                        b_performed = true;
                                    }
                                }
                            }
                            // The resource calendar is the last home item tried before the general
                            // handler.
                            if (!b_performed)
                            {
                                for (int i = 0; i < this.home_items.Count; i++)
                                {
                                    if (((cJTHomeItem)this.home_items[i]).Name == "ResCalendar")
                                    {
                                        if (!b_performed)
                                        {
                                            ((cJTHomeItem)this.home_items[i]).PerformEvent(s_homeevent);
                                            b_performed = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Handle non-performed events
                    if (!b_performed)
                    {
                        // Events that no item took, including every wizard panel event, go to a
                        // new cJTEvent bound to this home and the active connection.
                        cJTEvent HomeEvent = new cJTEvent(this.activeconn, this);
                        HomeEvent.PerformEvent(s_homeevent);
                    }
                }
            }
        }

        // Getting positions and size for external documents 
        private bool GetLocation(FDVSQL.cObject.PanQuery qry_loc, ref Size str)
        {
            // Reads a panel size from the query's fieldvalue. For "w300:h200" the width is the
            // text between "w" and the first colon (300) and the height is the text after "h" in
            // the rest (200). For "w300" with no colon the width runs to the end (300) and the
            // height is 0. Any exception, such as a non-numeric part, sets both to 100. The method
            // returns true in every case.
            try
            {
                string s_param = qry_loc.fieldvalue;
                int i_w = s_param.IndexOf(":");
                int i_a = s_param.IndexOf("w");
                // i_pox is the number of width characters between "w" and the first colon. When it
                // is not positive, as with no colon, the width is taken to the end of the string.
                int i_pox = i_w - i_a - 1; 
                string s_x = null;
                if (i_pox > 0)
                {
                    s_x = s_param.Substring(i_a + 1, i_pox);
                }
                else
                {
                    s_x = s_param.Substring(i_a + 1);
                }
                if (i_w > 0)
                {
                    // Keeps only what follows the first colon and reads the height there in the
                    // same way, after "h".
                    s_param = s_param.Substring(i_w + 1);
                    i_w = s_param.IndexOf(":");
                    i_a = s_param.IndexOf("h");
                    i_pox = i_w - i_a - 1;
                    string s_y = null;
                    if (i_pox > 0)
                    {
                        s_y = s_param.Substring(i_a + 1, i_pox);
                    }
                    else
                    {
                        s_y = s_param.Substring(i_a + 1);
                    }

                    str.Height = Convert.ToInt32(s_y);
                }
                else
                {
                    str.Height = 0;
                }
                // Width is converted last, so a bad width after a good height still ends in the
                // catch, which sets both values to 100.
                str.Width = Convert.ToInt32(s_x);
            }
            catch (System.Exception)
            {
                str.Height = 100;
                str.Width = 100;
            }
            return true;
        }

        // Test 170710 for å finne tidsbruk
        private string timemessage = "";
        /// <summary>
        /// Timing log. Each GetPanels call appends "&lt;header text&gt; :&lt;milliseconds&gt;" and
        /// a line break, and the main constructor puts the total ShowHome time in front.
        /// </summary>
        public string TimeMessage
        {
            get
            {
                return timemessage;
            }
        }
        // Creating panels
        private void GetPanels(cObject.PanQuery qry_loc, int i_indeks, cUserQuery usr_qry, ref cJTPanelControl pan_cont, ref cJTLabel pan_head)
        {
            // Test
            DateTime dt_sta = DateTime.Now;
            // Creates the home item chosen by qry_loc.tablename, returns its content panel and
            // header label through the ref parameters, and appends the item to home_items. Most
            // kinds subscribe homecalendar_taskclick; "kpichart" does not. An unknown table name
            // creates nothing and leaves both refs as they were passed in. i_indeks is used only
            // by the setup panel.
            string s_panelname = "";
            try
            {
                // Calendars and task lists use the same panel type, but only task lists can become
                // the active list or the hometasks panel.
                if (qry_loc.tablename == "calendar")
                {
                    cJTTaskPanelControl TaskPanel = new cJTTaskPanelControl(this.activeconn, usr_qry, qry_loc);
                    TaskPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = TaskPanel.ContentPanel;
                    pan_head = TaskPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(TaskPanel);
                    
                }
                else if ((qry_loc.tablename == "tasks") || (qry_loc.tablename == "hometasks"))
                {
                    cJTTaskPanelControl TaskPanel = new cJTTaskPanelControl(this.activeconn, usr_qry, qry_loc);
                    TaskPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = TaskPanel.ContentPanel;
                    pan_head = TaskPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(TaskPanel);
                    // The "hometasks" panel is kept so that ShowUserQueryInHome clicks load into
                    // it; a later one replaces an earlier one.
                    if (qry_loc.tablename == "hometasks")
                    {
                        this.homecommontasks = TaskPanel;
                    }
                    // Handle the active tasklist 
                    if (this.s_activetasklist.Length == 0)
                    {
                        // Only the first task list built sets the active list. Its key is the
                        // panel name followed by the query's ObjectID.
                        this.s_activetasklist = TaskPanel.Name + usr_qry.ObjectID.ToString();
                    }
                }
                else if ((qry_loc.tablename == "shortcuts") || (qry_loc.tablename == "shortcutsforhome"))
                {
                    // Both shortcut variants share one panel type and get the table name to tell
                    // them apart.
                    cJTMyShortCutsPanel ShortCutsPanel = new cJTMyShortCutsPanel(this.activeconn, usr_qry, qry_loc.tablename);
                    ShortCutsPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = ShortCutsPanel.ContentPanel;
                    pan_head = ShortCutsPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(ShortCutsPanel);
                }
                else if (qry_loc.tablename == "kpi")
                {
                    cJTMyKPIsPanel KPIsPanel = new cJTMyKPIsPanel(this.activeconn, usr_qry, "kpi");
                    KPIsPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = KPIsPanel.ContentPanel;
                    pan_head = KPIsPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(KPIsPanel);
                }
                else if (qry_loc.tablename == "kpichart")
                {
                    // KPI reports get the query's validatetype and validatesql and no click
                    // handler, so clicks from them never reach this home.
                    cJTMyKPIReportsPanel KPIReportsPanel = new cJTMyKPIReportsPanel(this.activeconn, usr_qry, qry_loc.validatetype, qry_loc.validatesql);
                    pan_cont = KPIReportsPanel.ContentPanel;
                    pan_head = KPIReportsPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(KPIReportsPanel);
                }
                else if (qry_loc.tablename == "wizards")
                {
                    cJTMyWizardsPanel WizardsPanel = new cJTMyWizardsPanel(this.activeconn, usr_qry, "wizards");
                    WizardsPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = WizardsPanel.ContentPanel;
                    pan_head = WizardsPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(WizardsPanel);
                }
                else if (qry_loc.tablename == "alerts")
                {
                    cJTMyAlertsPanel AlertsPanel = new cJTMyAlertsPanel(this.activeconn, usr_qry, "alerts");
                    AlertsPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = AlertsPanel.ContentPanel;
                    pan_head = AlertsPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(AlertsPanel);
                }
                else if (qry_loc.tablename == "web")
                {
                    cJTMyWebPanel WebPanel = new cJTMyWebPanel(this.activeconn, usr_qry, "web", qry_loc.validatetype);
                    WebPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = WebPanel.ContentPanel;
                    pan_head = WebPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(WebPanel);
                }
                else if (qry_loc.tablename == "search")
                {
                    cJTMySearchPanel SearchPanel = new cJTMySearchPanel(this.activeconn, usr_qry, "search", qry_loc.validatetype);
                    SearchPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = SearchPanel.ContentPanel;
                    pan_head = SearchPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(SearchPanel);
                }
                else if (qry_loc.tablename == "leasesummary")
                {
                    QuadaNix.LeaseOverViewHomePanel LeaseOverViewPanel = new LeaseOverViewHomePanel(this.activeconn, usr_qry, "leasesummary");
                    LeaseOverViewPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = LeaseOverViewPanel.ContentPanel;
                    pan_head = LeaseOverViewPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(LeaseOverViewPanel);
                }
                else if (qry_loc.tablename == "btafromhyperdoc")
                {
                    QuadaNix.BTAFromHyperDocHomePanel BTAFromHyperDocPanel = new BTAFromHyperDocHomePanel(this.activeconn, usr_qry, "btafromhyperdoc");
                    BTAFromHyperDocPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = BTAFromHyperDocPanel.ContentPanel;
                    pan_head = BTAFromHyperDocPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(BTAFromHyperDocPanel);
                }
                else if (qry_loc.tablename == "myinvoicelist")
                {
                    // PerformEvent also sends Save to the invoice list, matched by this exact
                    // type.
                    QuadaNix.InvoiceListHomePanel InvoiceListPanel = new InvoiceListHomePanel(this.activeconn, usr_qry, "myinvoicelist", qry_loc.validatetype, qry_loc.validatesql);
                    InvoiceListPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = InvoiceListPanel.ContentPanel;
                    pan_head = InvoiceListPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(InvoiceListPanel);
                }
                else if (qry_loc.tablename == "extform")
                {
                    // The external form panel gets the whole query row, not only selected fields
                    // from it.
                    QuadaNix.cJTExternalFormPanel ExternalFormsPanel = new cJTExternalFormPanel(this.activeconn, usr_qry, "extform", qry_loc);
                    ExternalFormsPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = ExternalFormsPanel.ContentPanel;
                    pan_head = ExternalFormsPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(ExternalFormsPanel);
                }
                else if (qry_loc.tablename == "resources")
                {
                    // "resources" builds the calendar panel type with the query's validatetype and
                    // validatesql.
                    QuadaNix.cJTCalendarPanel CalendarPanel = new cJTCalendarPanel(this.activeconn, usr_qry, "resources", qry_loc.validatetype, qry_loc.validatesql);
                    CalendarPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = CalendarPanel.ContentPanel;
                    pan_head = CalendarPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(CalendarPanel);
                }
                else if (qry_loc.tablename == "setup")
                {
                    // The setup panel gets the current user, base index, panel position and
                    // orientation so its editor opens on the matching stored layout.
                    QuadaNix.cJTMySetupPanel SetupPanel = new cJTMySetupPanel(this.activeconn, usr_qry, "setup", this.s_userid, this.i_baseindex, i_indeks, this.b_vertical);
                    SetupPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = SetupPanel.ContentPanel;
                    pan_head = SetupPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(SetupPanel);
                }
                // Content fills and the header docks at the top. The fixed names pan_cont and
                // pan_head go to whichever item was built.
                if (pan_cont != null)
                {
                    pan_cont.Name = "pan_cont";
                    pan_cont.Dock = DockStyle.Fill;
                }
                if (pan_head != null)
                {
                    pan_head.Name = "pan_head";
                    pan_head.Dock = DockStyle.Top;
                    // The header text becomes this panel's name in the timing log.
                    s_panelname = pan_head.Text;
                    
                }
            }
            catch
            {
                // Any failure yields an empty panel and a label with the ERRORHOMEPANEL text, so
                // the caller still has controls to place. If the failure came after Add, the item
                // is already in home_items.
                pan_cont = new cJTPanelControl();
                pan_head = new cJTLabel();
                pan_head.Text = cJTApplicationText.GetUserMessage("ERRORHOMEPANEL");
            }
            DateTime dt_sto = DateTime.Now;
            // Elapsed time is logged even when building failed.
            timemessage = timemessage + s_panelname + " :" + (dt_sto - dt_sta).TotalMilliseconds + "\r\n";
        }

        // Handle events from homesubpanels
        // These events have to be PerformEvents defined in cJTEvent
        private void homecalendar_taskclick(object sender, EventArgs e)
        {
            // Items raise their clicks with cJTEventArgs, and any other EventArgs type makes this
            // cast throw.
            cJTEventArgs ea = (cJTEventArgs)e;
            if (ea.EventType == "ShowUserQueryInHome")
            {
                // First check if we have a common tasks panel
                if (this.homecommontasks != null)
                {
                      // The clicked node's code is loaded into the home tasks panel, and the event
                      // is not forwarded.
                      this.homecommontasks.GetMyTasks(ea.EventNode.NodeCode);
                }
                else
                {
                    // Change Eventtype if no home tasks
                    ea.EventType = "ShowUserQuery";
                    if (this.homeclick != null)
                    {
                        this.homeclick(sender, ea);
                    }  
                }
            }
            else if (ea.EventType == "TaskPanelClicked")
            {
                // The clicked task list becomes the target of later filtered and status bar
                // events. This event is not forwarded, so the SenderName change affects only this
                // event args object.
                this.s_activetasklist = ea.EventParameter;
                ea.SenderName = "TaskPanel";
            }
            else
            {
                // Other events go to homeclick's subscribers unchanged, and they are dropped when
                // there is none.
                if (this.homeclick != null)
                {
                    this.homeclick(sender, e);
                }
            }
        }

        // Resetting splitter positions
        public void SetSplitterDistances()
        {
            // Applies the stored position to each splitter that exists, outer ones before inner
            // ones, but only while b_init is true. It then clears b_init, so later calls leave
            // splitters the user has moved alone. A height of 0 from a location with no colon is
            // applied as it is.
            if (this.b_init)
            {
                if (this.sec1 != null)
                {
                    this.sec1.SplitterPosition = this.i_sec1;
                }
                if (this.sec2 != null)
                {
                    this.sec2.SplitterPosition = this.i_sec2;
                }
                if (this.sec11 != null)
                {
                    this.sec11.SplitterPosition = this.i_sec11;
                }
                if (this.sec21 != null)
                {
                    this.sec21.SplitterPosition = this.i_sec21;
                }
                if (this.sec31 != null)
                {
                    this.sec31.SplitterPosition = this.i_sec31;
                }
                if (this.sec12 != null)
                {
                    this.sec12.SplitterPosition = this.i_sec12;
                }
                if (this.sec22 != null)
                {
                    this.sec22.SplitterPosition = this.i_sec22;
                }
                if (this.sec32 != null)
                {
                    this.sec32.SplitterPosition = this.i_sec32;
                }
                this.b_init = false;
            }
        }
        // To synchronise color in panel items
        public void SetLookAndFeel(string skinname)
        {

            // Only a null skin name does anything: each item's header and content get the fixed
            // colour 191,219,255. Any named skin leaves the items unchanged. home_items must be
            // non-null when this is called with null.
            if (skinname == null)
            {
                for (int i = 0; i < this.home_items.Count; i++)
                {
                    if (skinname == null)
                    {
                        ((cJTHomeItem)home_items[i]).HeaderPanel.BackColor = Color.FromArgb(191, 219, 255);
                        ((cJTHomeItem)home_items[i]).ContentPanel.BackColor = Color.FromArgb(191, 219, 255);
                    }
                }
            }
        }
        /// <summary>
        /// Refreshes every item with no event and no parameter, through the active connection.
        /// </summary>
        public void UpdateHomeData()
        {
            this.UpdateHomeData(null, null, this.activeconn);
        }
        public void UpdateHomeData(string s_event, cNodeType jtnode)
        {
            // A contract type node switches a home that holds a paragraph editor into paragraph
            // editor mode before the update is dispatched.
            if ((jtnode.ObjectCategory == "PARA_LEATYPE") && (this.Controls.Count > 0) && (this.Controls[0] is ParagraphEditor))
                s_specialhome = "Paragrafeditor";
            // Only the node's code goes on as the parameter.
            this.UpdateHomeData(s_event, jtnode.NodeCode, this.activeconn);
        }
        public void UpdateHomeData(string s_event, string s_param)
        {
            // Same as above with the caller's event and parameter, on the active connection.
            this.UpdateHomeData(s_event, s_param, this.activeconn);
        }
        public void UpdateHomeData(string s_event, string s_param, DatabaseHandler conn)
        {
            // b_init is raised for the duration of the update, so a SetSplitterDistances call made
            // while items update still applies the stored positions. Clearing it afterwards makes
            // later calls do nothing.
            this.b_init = true;
            if (s_specialhome != null)
            {
                // Special homes pass the event and parameter to Controls[0]; the paragraph editor
                // gets only the parameter, as a contract type. Each cast expects the control the
                // constructor added.
                if (s_specialhome == "Fakturering")
                {
                    ((QuadaNix.Oversiktsbilder.FaktureringUI)this.Controls[0]).UpdateData(s_event, s_param);
                }
                else if (s_specialhome == "Paragrafeditor")
                {
                    ((ParagraphEditor)this.Controls[0]).SetContractType(s_param);
                }
                else if (s_specialhome == "Renhold")
                {
                    ((QuadaNix.Oversiktsbilder.CleaningUI)this.Controls[0]).UpdateData(s_event, s_param);
                }
            }
            else
            {
                // Ordinary homes pass the event, the parameter and the given connection to every
                // item in build order.
                for (int i = 0; i < this.home_items.Count; i++)
                {
                    ((cJTHomeItem)this.home_items[i]).UpdatePanel(s_event, s_param, conn);
                }
            }
            this.b_init = false;
        }
        // Find module(application) homes
        public static void FindModuleHome(DatabaseHandler conn, bool b_setup, string s_hometype_in, string s_modulparam, ref int i_indeks, ref int i_baseindex)
        {
            // Finds the stored layout row for a module or object home and returns its indeks
            // through the ref parameters. It tries the current user, then the user's profile, then
            // the shared '%' rows, and stops at the first that returns any row. Any error, a
            // failed query included, is swallowed and both values stay as passed in.
            string s_feil = "OK";
            string s_hometype = s_hometype_in;
            if (s_modulparam.Length > 0)
            {
                // A non-empty module parameter replaces the home type and is uppercased.
                s_hometype = s_modulparam.ToUpper();
            }
            try
            {
                // Check if param contains ObjectHome
                string s_objvariant = " and kategori = 'MODULEHOME' and objvariant = '" + s_hometype.ToUpper().Replace("'", "''") + "'";
                // A type starting with OBJECTHOME searches object homes by the number after its
                // first 11 characters, so "OBJECTHOME:42" searches objvariant = 42. Other types
                // match module homes by the uppercased text with single quotes doubled. A
                // non-numeric tail throws and is swallowed below.
                if ((s_hometype.Length > 10) && (s_hometype.Substring(0, 10) == "OBJECTHOME"))
                    s_objvariant = " and kategori = 'OBJECTHOME' and objvariant = " + Convert.ToInt64(s_hometype.Substring(11)).ToString();

                // The user ID is uppercased and its single quotes doubled before it goes into the
                // SQL literal.
                string s_user = cStartData.JTUser.ToUpper().Replace("'", "''");
                DataSet ds_loc = new DataSet();
                s_feil = conn.GetDataSet(ds_loc, "brukersporringer",
                    "select indeks, sql_tekst from brukersporringer where brukerid = '" + s_user + "'" + s_objvariant);
                // GetDataSet reports success as "OK"; any other text is thrown as a
                // DatabaseException and swallowed by the catch below.
                if (s_feil != "OK")
                {
                    throw new DatabaseException(s_feil);
                }
                // Nothing stored for this user, so the user's profile is tried next.
                if (ds_loc.Tables["brukersporringer"].Rows.Count == 0)
                {
                    s_feil = conn.GetDataSet(ds_loc, "brukersporringer",
                        "select indeks, sql_tekst from brukersporringer where brukerid = '" + cStartData.UserProfile().ToUpper().Replace("'", "''") + "'" + s_objvariant);
                    if (s_feil != "OK")
                    {
                        throw new DatabaseException(s_feil);
                    }
                    // The rows stored under '%' are the last fallback.
                    if (ds_loc.Tables["brukersporringer"].Rows.Count == 0)
                    {
                        s_feil = conn.GetDataSet(ds_loc, "brukersporringer",
                            "select indeks, sql_tekst from brukersporringer where brukerid = '%'" + s_objvariant);
                        if (s_feil != "OK")
                        {
                            throw new DatabaseException(s_feil);
                        }
                    }
                }
                // Zero rows or more than one leave both indices unchanged.
                if (ds_loc.Tables["brukersporringer"].Rows.Count == 1)
                {
                    // We get 1 row we get settings for home
                    int i_id = Convert.ToInt32(ds_loc.Tables["brukersporringer"].Rows[0]["indeks"].ToString());
                    // In setup mode the layout number keeps its setup value, and only the base
                    // index can change.
                    if (!b_setup)
                        i_indeks = i_id;
                    if (s_modulparam.Length > 0)
                        i_baseindex = i_id;
                }
            }
            catch
            {
            }
        }
        // Contructor
        /// <summary>
        /// Reads the parameters, works out which stored layout to use, loads up to nine panel
        /// queries and nests them in splitters. Any exception is shown to the user and stops the
        /// build, so panels added before the failure stay on screen.
        /// </summary>
        private void ShowHome(DatabaseHandler conn, string s_expltype, string s_hometype_in, string s_params_in,
            string s_showforuser, string s_showformodule)
        {
            try
            {
                b_vertical = false;
                bool b_setup = false;
                // Setup mode needs the JTMyPageSetup explorer type and, when parameters are given,
                // parameters that begin with "Setup".
                if (s_expltype == "JTMyPageSetup")
                {
                    b_setup = true;
                }
                string s_apptype = "";
                string s_module = "";
                string s_split = "";
                int i_index;
                int i_end;

                if (s_params_in != null)
                {
                    if (s_params_in.IndexOf("Setup") != 0)
                    {
                        b_setup = false;
                    }

                    // Parameters are "?Key=value" pairs, and each value runs to the next "?" or to
                    // the end. "Setup?User=ABC?Splitt=Vertikal" gives s_userid "ABC" and s_split
                    // "Vertikal" and leaves s_apptype and s_module empty. Keys match only with
                    // this exact case.
                    i_index = s_params_in.IndexOf("?User=");
                    i_end = i_index > -1 ? s_params_in.IndexOf("?", i_index + 6) : -1;

                    if (i_index > -1)
                    {
                        if (i_end > -1)
                        {
                            s_userid = s_params_in.Substring(i_index + 6, i_end - (i_index + 6));
                        }
                        else
                        {
                            s_userid = s_params_in.Substring(i_index + 6);
                        }
                    }
                    i_index = s_params_in.IndexOf("?Apptype=");
                    i_end = i_index > -1 ? s_params_in.IndexOf("?", i_index + 9) : -1;
                    if (i_index > -1)
                    {
                        if (i_end > -1)
                        {
                            s_apptype = s_params_in.Substring(i_index + 9, i_end - (i_index + 9));
                        }
                        else
                        {
                            s_apptype = s_params_in.Substring(i_index + 9);
                        }
                    }
                    i_index = s_params_in.IndexOf("?Modul=");
                    i_end = i_index > -1 ? s_params_in.IndexOf("?", i_index + 7) : -1;
                    if (i_index > -1)
                    {
                        if (i_end > -1)
                        {
                            s_module = s_params_in.Substring(i_index + 7, i_end - (i_index + 7));
                        }
                        else
                        {
                            s_module = s_params_in.Substring(i_index + 7);
                        }
                    }
                    i_index = s_params_in.IndexOf("?Splitt=");
                    i_end = i_index > -1 ? s_params_in.IndexOf("?", i_index + 8) : -1;
                    if (i_index > -1)
                    {
                        if (i_end > -1)
                        {
                            s_split = s_params_in.Substring(i_index + 8, i_end - (i_index + 8));
                        }
                        else
                        {
                            s_split = s_params_in.Substring(i_index + 8);
                        }
                    }
                }

                // Explicit user and module arguments override anything read from the parameter
                // string.
                if (s_showforuser != null)
                {
                    s_userid = s_showforuser;
                }

                if (s_showformodule != null)
                {
                    s_module = s_showformodule;
                }

                // Only "Vertikal" forces a vertical split here; panel 1's VERTIKAL row can also
                // turn it on later.
                if (s_split == "Vertikal")
                {
                    b_vertical = true; ;
                }

                activeconn = conn;

                // Each build starts a fresh item list, which GetPanels then fills.
                home_items = new System.Collections.ArrayList();

                cJTPanelControl pan_head = null;
                cJTPanelControl pan_content = null;

                // i_variant selects the layout rows to load. It starts at 110 unless an explorer
                // type below maps to another number, and setup mode uses 5010. i_baseindex starts
                // at 110 and changes only through Apptype or FindModuleHome.
                int i_variant = 110;
                i_baseindex = 110;

                if (b_setup)
                {
                    i_variant = 5010;
                }
                else
                {
                    if (s_expltype == "JTEiendom")
                    {
                        i_variant = 5110;
                    }
                    else if (s_expltype == "JTRCM")
                    {
                        i_variant = 5120;
                    }
                    else if (s_expltype == "ISYPark")
                    {
                        i_variant = 5210;
                    }
                    else if (s_expltype == "JTMaledata")
                    {
                        i_variant = 5150;
                    }
                    else if (s_expltype == "ISYEiendom")
                    {
                        i_variant = 5310;
                    }
                }

                // Apptype sets only the base index, not the layout rows that are loaded.
                if (s_apptype.Length > 0)
                {
                    if (s_apptype == "JTEiendom")
                    {
                        i_baseindex = 5110;
                    }
                    else if (s_apptype == "JTRCM")
                    {
                        i_baseindex = 5120;
                    }
                    else if (s_apptype == "ISYPark")
                    {
                        i_baseindex = 5210;
                    }
                    else if (s_apptype == "JTMaledata")
                    {
                        i_baseindex = 5150;
                    }
                    else if (s_apptype == "ISYEiendom")
                    {
                        i_baseindex = 5310;
                    }
                }

                // The plain "Home" type with no module skips the database lookup and keeps the
                // numbers chosen above.
                if (s_hometype_in != "Home" || s_module.Length > 0)
                {
                    //hent hjemmeside for modul
                    FindModuleHome(activeconn, b_setup, s_hometype_in, s_module, ref i_variant, ref i_baseindex);
                }
                else
                {
                }

                // Each of the nine queries takes the next number, so a start of 110 reads 111
                // through 119. In setup mode 5010 is never raised, so all nine read 5010.
                if (i_variant != 5010)
                {
                    i_variant++;
                }
                // QueryFound on each query decides whether that panel position and its splitters
                // are built.
                FDVSQL.cUserQuery usr_qry_2 = new FDVSQL.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                FDVSQL.cUserQuery usr_qry_3 = new FDVSQL.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                FDVSQL.cUserQuery usr_qry_4 = new FDVSQL.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                FDVSQL.cUserQuery usr_qry_5 = new FDVSQL.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                FDVSQL.cUserQuery usr_qry_6 = new FDVSQL.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                FDVSQL.cUserQuery usr_qry_7 = new FDVSQL.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                FDVSQL.cUserQuery usr_qry_8 = new FDVSQL.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                FDVSQL.cUserQuery usr_qry_9 = new FDVSQL.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                FDVSQL.cUserQuery usr_qry_10 = new FDVSQL.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                // Panel 1 anchors the layout. Every later block needs a splitter built here or
                // further down this chain, so without panel 1 nothing is placed.
                if (usr_qry_2.QueryFound)
                {
                    FDVSQL.cObject.PanQuery qry_loc_2 = new FDVSQL.cObject.PanQuery();
                    System.Drawing.Size str_loc_2 = new System.Drawing.Size();
                    System.Collections.ArrayList qry_loc_2_remove = new System.Collections.ArrayList();

                    int a = 0;
                    for (; a < usr_qry_2.QryList.Count; a++)
                    {
                        // The PLASSERING row gives the location. A VERTIKAL row switches to
                        // vertical unless the Splitt parameter named another value. Both rows are
                        // taken out of the list before the panel is built.
                        if (((FDVSQL.cObject.PanQuery)usr_qry_2.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_2 = (FDVSQL.cObject.PanQuery)usr_qry_2.QryList[a];
                            qry_loc_2_remove.Add(a);
                        }
                        else if (((FDVSQL.cObject.PanQuery)usr_qry_2.QryList[a]).fieldname.ToUpper() == "VERTIKAL")
                        {
                            if (s_split == "" || s_split == "Vertikal")
                            {
                                b_vertical = true;
                            }
                            qry_loc_2_remove.Add(a);
                        }
                    }
                    // Removing from the highest collected index down keeps the lower indices
                    // pointing at the right rows.
                    a = qry_loc_2_remove.Count - 1;
                    for (; a > -1; a--)
                    {
                        usr_qry_2.QryList.RemoveAt(Convert.ToInt32(qry_loc_2_remove[a]));
                    }

                    str_loc_2 = new System.Drawing.Size();
                    GetLocation(qry_loc_2, ref str_loc_2);

                    cJTPanelControl pnc_act;
                    cJTLabel lla_head;

                    pnc_act = null;
                    lla_head = null;

                    GetPanels(qry_loc_2, 1, usr_qry_2, ref pnc_act, ref lla_head);

                    // Panel 1's width positions sec1 and its height positions sec11.
                    i_sec1 = str_loc_2.Width;
                    i_sec11 = str_loc_2.Height;

                    // With panel 2 present, sec1 splits panel 1 from the rest; Panel1 is fixed, so
                    // resizing changes only Panel2. Without panel 2, panel 1 goes straight onto
                    // this home.
                    if (usr_qry_3.QueryFound)
                    {
                        sec1 = new cJTSplitContainerControl();
                        sec1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel1;
                        sec1.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        sec1.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        sec1.Dock = DockStyle.Fill;
                        sec1.Horizontal = !b_vertical;
                        sec1.SplitterMoved += new System.EventHandler(sec_SplitterMoved);

                        // With panel 4 present, sec11 splits panel 1's side across the other
                        // direction.
                        if (usr_qry_5.QueryFound)
                        {
                            sec11 = new cJTSplitContainerControl();
                            sec11.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel1;
                            sec11.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                            sec11.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                            sec11.Dock = DockStyle.Fill;
                            sec11.Horizontal = b_vertical;

                            sec1.Panel1.Controls.Add(sec11);
                            // Content is added before the header because WinForms docks the
                            // last-added control first. The Top header takes the top edge and the
                            // Fill content takes the rest; the same order is used for every panel
                            // below.
                            sec11.Panel1.Controls.Add(pnc_act);
                            sec11.Panel1.Controls.Add(lla_head);
                            sec11.SplitterMoved += new System.EventHandler(sec_SplitterMoved);
                        }
                        else
                        {
                            sec1.Panel1.Controls.Add(pnc_act);
                            sec1.Panel1.Controls.Add(lla_head);
                        }
                        this.Controls.Add(sec1);
                    }
                    else
                    {
                        this.Controls.Add(pnc_act);
                        this.Controls.Add(lla_head);
                    }
                    pnc_act = null;
                    lla_head = null;
                }

                // Panel 2 goes into sec1.Panel2, inside sec2 when panel 3 exists and inside sec21
                // when panel 5 exists. Unlike panel 1, only the PLASSERING row is removed here.
                if (usr_qry_3.QueryFound && sec1 != null)
                {
                    FDVSQL.cObject.PanQuery qry_loc_2 = new FDVSQL.cObject.PanQuery();
                    System.Drawing.Size str_loc_2 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_3.QryList.Count; a++)
                    {
                        if (((FDVSQL.cObject.PanQuery)usr_qry_3.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_2 = (FDVSQL.cObject.PanQuery)usr_qry_3.QryList[a];
                            usr_qry_3.QryList.RemoveAt(a);
                        }
                    }

                    str_loc_2 = new System.Drawing.Size();
                    GetLocation(qry_loc_2, ref str_loc_2);

                    cJTPanelControl pnc_act;
                    cJTLabel lla_head;

                    pnc_act = null;
                    lla_head = null;

                    GetPanels(qry_loc_2, 2, usr_qry_3, ref pnc_act, ref lla_head);

                    // Panel 2's width positions sec2 and its height positions sec21.
                    i_sec2 = str_loc_2.Width;
                    i_sec21 = str_loc_2.Height;

                    if (usr_qry_4.QueryFound)
                    {
                        sec2 = new cJTSplitContainerControl();

                        sec2.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel1;
                        sec2.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        sec2.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        sec2.Dock = DockStyle.Fill;
                        sec2.Horizontal = !b_vertical;
                        sec2.SplitterMoved += new System.EventHandler(sec_SplitterMoved);
                    }

                    if (usr_qry_6.QueryFound)
                    {
                        sec21 = new cJTSplitContainerControl();
                        sec21.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel1;
                        sec21.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        sec21.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        sec21.Dock = DockStyle.Fill;
                        sec21.Horizontal = b_vertical;

                        // sec21 goes on sec2's first side when sec2 exists, and otherwise directly
                        // into sec1.Panel2.
                        if (usr_qry_4.QueryFound)
                        {
                            sec2.Panel1.Controls.Add(sec21);
                        }
                        else
                        {
                            sec1.Panel2.Controls.Add(sec21);
                        }

                        sec21.Panel1.Controls.Add(pnc_act);
                        sec21.Panel1.Controls.Add(lla_head);
                        sec21.SplitterMoved += new System.EventHandler(sec_SplitterMoved);
                    }
                    else
                    {
                        if (usr_qry_4.QueryFound)
                        {
                            sec2.Panel1.Controls.Add(pnc_act);
                            sec2.Panel1.Controls.Add(lla_head);
                        }
                        else
                        {
                            sec1.Panel2.Controls.Add(pnc_act);
                            sec1.Panel2.Controls.Add(lla_head);
                        }
                    }

                    // sec2, when built, carries panel 2's side and panel 3's side inside
                    // sec1.Panel2.
                    sec1.Panel2.Controls.Add(sec2);
                }

                // Panel 3 goes on sec2's second side, inside sec31 when panel 6 exists; only its
                // height is kept, for sec31.
                if (usr_qry_4.QueryFound && sec2 != null)
                {
                    FDVSQL.cObject.PanQuery qry_loc_3 = new FDVSQL.cObject.PanQuery();
                    System.Drawing.Size str_loc_3 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_4.QryList.Count; a++)
                    {
                        if (((FDVSQL.cObject.PanQuery)usr_qry_4.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_3 = (FDVSQL.cObject.PanQuery)usr_qry_4.QryList[a];
                            usr_qry_4.QryList.RemoveAt(a);
                        }
                    }

                    str_loc_3 = new System.Drawing.Size();
                    GetLocation(qry_loc_3, ref str_loc_3);

                    cJTPanelControl pnc_act;
                    cJTLabel lla_head;

                    pnc_act = null;
                    lla_head = null;

                    GetPanels(qry_loc_3, 3, usr_qry_4, ref pnc_act, ref lla_head);
                    i_sec31 = str_loc_3.Height;

                    if (usr_qry_7.QueryFound)
                    {
                        sec31 = new cJTSplitContainerControl();
                        sec31.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel1;
                        sec31.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        sec31.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        sec31.Dock = DockStyle.Fill;
                        sec31.Horizontal = b_vertical;

                        sec2.Panel2.Controls.Add(sec31);

                        sec31.Panel1.Controls.Add(pnc_act);
                        sec31.Panel1.Controls.Add(lla_head);
                        sec31.SplitterMoved += new System.EventHandler(sec_SplitterMoved);
                    }
                    else
                    {
                        sec2.Panel2.Controls.Add(pnc_act);
                        sec2.Panel2.Controls.Add(lla_head);
                    }
                }

                // Panel 4 goes on sec11's second side next to panel 1, inside sec12 when panel 7
                // exists.
                if (usr_qry_5.QueryFound && sec11 != null)
                {
                    FDVSQL.cObject.PanQuery qry_loc_4 = new FDVSQL.cObject.PanQuery();
                    System.Drawing.Size str_loc_4 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_5.QryList.Count; a++)
                    {
                        if (((FDVSQL.cObject.PanQuery)usr_qry_5.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_4 = (FDVSQL.cObject.PanQuery)usr_qry_5.QryList[a];
                            usr_qry_5.QryList.RemoveAt(a);
                        }
                    }

                    str_loc_4 = new System.Drawing.Size();
                    GetLocation(qry_loc_4, ref str_loc_4);

                    cJTPanelControl pnc_act;
                    cJTLabel lla_head;

                    pnc_act = null;
                    lla_head = null;

                    GetPanels(qry_loc_4, 4, usr_qry_5, ref pnc_act, ref lla_head);
                    i_sec12 = str_loc_4.Height;

                    if (usr_qry_8.QueryFound)
                    {
                        sec12 = new cJTSplitContainerControl();

                        sec12.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel1;
                        sec12.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        sec12.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        sec12.Dock = DockStyle.Fill;
                        sec12.Horizontal = b_vertical;

                        sec11.Panel2.Controls.Add(sec12);

                        sec12.Panel1.Controls.Add(pnc_act);
                        sec12.Panel1.Controls.Add(lla_head);
                        sec12.SplitterMoved += new System.EventHandler(sec_SplitterMoved);
                    }
                    else
                    {
                        sec11.Panel2.Controls.Add(pnc_act);
                        sec11.Panel2.Controls.Add(lla_head);
                    }
                }

                // Panel 5 goes into sec21.Panel2 next to panel 2, inside sec22 when panel 8
                // exists.
                if (usr_qry_6.QueryFound && sec21 != null)
                {
                    FDVSQL.cObject.PanQuery qry_loc_5 = new FDVSQL.cObject.PanQuery();
                    System.Drawing.Size str_loc_5 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_6.QryList.Count; a++)
                    {
                        if (((FDVSQL.cObject.PanQuery)usr_qry_6.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_5 = (FDVSQL.cObject.PanQuery)usr_qry_6.QryList[a];
                            usr_qry_6.QryList.RemoveAt(a);
                        }
                    }

                    str_loc_5 = new System.Drawing.Size();
                    GetLocation(qry_loc_5, ref str_loc_5);

                    cJTPanelControl pnc_act;
                    cJTLabel lla_head;

                    pnc_act = null;
                    lla_head = null;
                    GetPanels(qry_loc_5, 5, usr_qry_6, ref pnc_act, ref lla_head);

                    i_sec22 = str_loc_5.Height;

                    if (usr_qry_9.QueryFound)
                    {
                        sec22 = new cJTSplitContainerControl();

                        sec22.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel1;
                        sec22.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        sec22.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        sec22.Dock = DockStyle.Fill;
                        sec22.Horizontal = b_vertical;

                        sec21.Panel2.Controls.Add(sec22);

                        sec22.Panel1.Controls.Add(pnc_act);
                        sec22.Panel1.Controls.Add(lla_head);
                        sec22.SplitterMoved += new System.EventHandler(sec_SplitterMoved);
                    }
                    else
                    {
                        sec21.Panel2.Controls.Add(pnc_act);
                        sec21.Panel2.Controls.Add(lla_head);
                    }
                }

                // Panel 6 goes into sec31.Panel2 next to panel 3, inside sec32 when panel 9
                // exists.
                if (usr_qry_7.QueryFound && sec31 != null)
                {
                    FDVSQL.cObject.PanQuery qry_loc_6 = new FDVSQL.cObject.PanQuery();
                    System.Drawing.Size str_loc_6 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_7.QryList.Count; a++)
                    {
                        if (((FDVSQL.cObject.PanQuery)usr_qry_7.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_6 = (FDVSQL.cObject.PanQuery)usr_qry_7.QryList[a];
                            usr_qry_7.QryList.RemoveAt(a);
                        }
                    }

                    str_loc_6 = new System.Drawing.Size();
                    GetLocation(qry_loc_6, ref str_loc_6);

                    cJTPanelControl pnc_act;
                    cJTLabel lla_head;

                    pnc_act = null;
                    lla_head = null;

                    GetPanels(qry_loc_6, 6, usr_qry_7, ref pnc_act, ref lla_head);
                    i_sec32 = str_loc_6.Height;

                    if (usr_qry_10.QueryFound)
                    {
                        sec32 = new cJTSplitContainerControl();

                        sec32.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel1;
                        sec32.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        sec32.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
                        sec32.Dock = DockStyle.Fill;
                        sec32.Horizontal = b_vertical;

                        sec31.Panel2.Controls.Add(sec32);

                        sec32.Panel1.Controls.Add(pnc_act);
                        sec32.Panel1.Controls.Add(lla_head);
                        sec32.SplitterMoved += new System.EventHandler(sec_SplitterMoved);
                    }
                    else
                    {
                        sec31.Panel2.Controls.Add(pnc_act);
                        sec31.Panel2.Controls.Add(lla_head);
                    }
                }

                // Panels 7, 8 and 9 are leaves: they fill the second side of sec12, sec22 and
                // sec32, and no further splitter is built for them.
                if (usr_qry_8.QueryFound && sec12 != null)
                {
                    FDVSQL.cObject.PanQuery qry_loc_7 = new FDVSQL.cObject.PanQuery();
                    System.Drawing.Size str_loc_7 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_8.QryList.Count; a++)
                    {
                        if (((FDVSQL.cObject.PanQuery)usr_qry_8.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_7 = (FDVSQL.cObject.PanQuery)usr_qry_8.QryList[a];
                            usr_qry_8.QryList.RemoveAt(a);
                        }
                    }

                    str_loc_7 = new System.Drawing.Size();
                    GetLocation(qry_loc_7, ref str_loc_7);

                    cJTPanelControl pnc_act;
                    cJTLabel lla_head;

                    pnc_act = null;
                    lla_head = null;

                    GetPanels(qry_loc_7, 7, usr_qry_8, ref pnc_act, ref lla_head);
                    sec12.Panel2.Controls.Add(pnc_act);
                    sec12.Panel2.Controls.Add(lla_head);
                }

                if (usr_qry_9.QueryFound && sec22 != null)
                {
                    FDVSQL.cObject.PanQuery qry_loc_8 = new FDVSQL.cObject.PanQuery();
                    System.Drawing.Size str_loc_8 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_9.QryList.Count; a++)
                    {
                        if (((FDVSQL.cObject.PanQuery)usr_qry_9.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_8 = (FDVSQL.cObject.PanQuery)usr_qry_9.QryList[a];
                            usr_qry_9.QryList.RemoveAt(a);
                        }
                    }

                    str_loc_8 = new System.Drawing.Size();
                    GetLocation(qry_loc_8, ref str_loc_8);

                    cJTPanelControl pnc_act;
                    cJTLabel lla_head;

                    pnc_act = null;
                    lla_head = null;

                    GetPanels(qry_loc_8, 8, usr_qry_9, ref pnc_act, ref lla_head);
                    sec22.Panel2.Controls.Add(pnc_act);
                    sec22.Panel2.Controls.Add(lla_head);
                }

                if (usr_qry_10.QueryFound && sec32 != null)
                {
                    FDVSQL.cObject.PanQuery qry_loc_9 = new FDVSQL.cObject.PanQuery();
                    System.Drawing.Size str_loc_9 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_10.QryList.Count; a++)
                    {
                        if (((FDVSQL.cObject.PanQuery)usr_qry_10.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_9 = (FDVSQL.cObject.PanQuery)usr_qry_10.QryList[a];
                            usr_qry_10.QryList.RemoveAt(a);
                        }
                    }

                    str_loc_9 = new System.Drawing.Size();
                    GetLocation(qry_loc_9, ref str_loc_9);

                    cJTPanelControl pnc_act;
                    cJTLabel lla_head;

                    pnc_act = null;
                    lla_head = null;

                    GetPanels(qry_loc_9, 9, usr_qry_10, ref pnc_act, ref lla_head);
                    sec32.Panel2.Controls.Add(pnc_act);
                    sec32.Panel2.Controls.Add(lla_head);
                }
            }

            catch (System.Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Three home types build one dedicated control and record the type in s_specialhome. Any
        /// other type builds the stored layout from the parameters.
        /// </summary>
        public cJTHome(DatabaseHandler conn, string s_expltype, string s_hometype_in, string s_params_in)
        {
            DateTime dt_jtehstart = System.DateTime.Now;
            if (s_hometype_in == "Fakturering")
            {
                s_specialhome = s_hometype_in;
                this.Controls.Add(new QuadaNix.Oversiktsbilder.FaktureringUI(null));
            }
            else if (s_hometype_in == "Paragrafeditor")
            {
                s_specialhome = s_hometype_in;
                this.Controls.Add(new ParagraphEditor());
            }
            else if (s_hometype_in == "Renhold")
            {
                s_specialhome = s_hometype_in;
                this.Controls.Add(new QuadaNix.Oversiktsbilder.CleaningUI(null));
            }
            else
            {
                this.ShowHome(conn, s_expltype, s_hometype_in, s_params_in, null, null);
            }
            DateTime dt_jtehstop = System.DateTime.Now;
            // The total goes in front of the per-panel lines that GetPanels appended during
            // ShowHome.
            timemessage = "ShowHome :" + (dt_jtehstop - dt_jtehstart).TotalMilliseconds + "\r\n" + timemessage;
        }
        /// <summary>
        /// Creates an empty home with no layout; home_items stays null because only the other
        /// constructors call ShowHome.
        /// </summary>
        public cJTHome()
        {
        }
        /// <summary>
        /// Only "ISYEiendom" builds anything. It sets the application-wide default DevExpress skin
        /// to cStartData.DefaultSkinName and makes this control follow that default. It then builds
        /// the layout from the active database, with s_apptype as the explorer type and s_module as
        /// the home type, and applies the fixed item colours and stored splitter positions. Any
        /// other value leaves the control empty.
        /// </summary>
        public cJTHome(string s_showfromexternal, string s_apptype, string s_module)
        {
            if (s_showfromexternal == "ISYEiendom")
            {
                DevExpress.LookAndFeel.UserLookAndFeel UserSkin = DevExpress.LookAndFeel.UserLookAndFeel.Default;
                UserSkin.SkinName = cStartData.DefaultSkinName;
                UserSkin.UseDefaultLookAndFeel = false;
                UserSkin.UseWindowsXPTheme = false;
                UserSkin.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
                // Following the default look and feel with no parent makes this control take the
                // skin set just above.
                this.LookAndFeel.UseDefaultLookAndFeel = true;
                this.LookAndFeel.ParentLookAndFeel = null;

                this.ShowHome(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_apptype, s_module, null, null, null);
                this.SetLookAndFeel(null);
                this.SetSplitterDistances();
            }
        }
        private void sec_SplitterMoved(object sender, EventArgs e)
        {
        }
    }
}
