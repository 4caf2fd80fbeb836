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
        private int panel_indeks, i_baseindex;
        private string s_userid;
        private cJTMyPageItemSetup setuppanel;
        public event EventHandler homeitemclick;
        private void CreateMySetupPanel()
        {
            // Draw header
            this.homeitemheader = new cJTLabel();
            this.homeitemheader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            this.homeitemheader.Height = 40;
            this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
            // The leading space keeps the header text off the left edge of the label.
            this.homeitemheader.Text = " " + usr_qry.QueryName;
            // Draw panel
            this.homeitempanel = new cJTPanelControl();
            // The panel is tagged with the query's object id, so the panel can be traced back to
            // its user query.
            this.homeitempanel.Tag = this.usr_qry.ObjectID;
            // The setup control gets the base index and the panel index that FindModuleHome
            // resolved, so it edits the same home layout that is on display.
            setuppanel = new cJTMyPageItemSetup(this.activeconn, i_baseindex, panel_indeks, b_vertical);
            setuppanel.Dock = DockStyle.Fill;
            this.homeitempanel.Controls.Add(setuppanel);  
        }
        private bool b_vertical;
        public override string PerformEvent(string s_event)
        {
            // Only "Save" reaches the setup panel; its result is handed back unchanged, and the
            // home panel stops saving the remaining items when it is "Cancel". Any other event is
            // answered "OK".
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
            // The home panel finds this item for saving by the name "Setup", so this name must
            // stay in step with the check in cJTHome.PerformEvent.
            Name = "Setup";
            // All fields are set before CreateMySetupPanel runs, because that method reads
            // usr_qry, activeconn, i_baseindex, panel_indeks and b_vertical.
            this.i_baseindex = i_basind;
            this.activeconn = conn;
            this.b_vertical = b_vert;
            this.s_paneltype = s_type;
            this.panel_indeks = i_indeks;
            this.s_userid = s_user;
            this.usr_qry = qry;
            this.CreateMySetupPanel();
            // The current configuration is shown only when a user id was given. With a null user
            // the panel is still built, but it is left without a loaded configuration.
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
        private int i_sec1;
        //section 11
        private cJTSplitContainerControl sec11;
        private int i_sec11;
        //section 12
        private cJTSplitContainerControl sec12;
        private int i_sec12;
        //section 2
        private cJTSplitContainerControl sec2;
        private int i_sec2;
        //Section 21
        private cJTSplitContainerControl sec21;
        private int i_sec21;
        //Section 22
        private cJTSplitContainerControl sec22;
        private int i_sec22;
        //Section 31
        private cJTSplitContainerControl sec31;
        private int i_sec31;
        //Section 32
        private cJTSplitContainerControl sec32;
        private int i_sec32;
        private int i_baseindex;
        private string s_specialhome;
        
        private cJTTaskPanelControl homecommontasks;

        private DatabaseHandler activeconn;
        
        private System.Collections.ArrayList home_items;
        // Events
        public event EventHandler homeclick;
        private bool b_vertical;
        private string s_userid = "";
        private string s_activetasklist = "";
        private bool b_init = true;
        
        // Handle general events
        public void PerformEvent(cJTEventArgs e)
        {
            string s_homeevent;
            // A parameter is appended as "Type_Param". A save that carries a parameter therefore
            // becomes, for example, "Save_Invoice" and does not enter the plain "Save" branch
            // below.
            s_homeevent = e.EventType;
            // Special handling for individual save
            if (e.EventParameter != null)
            {
                // We have a saveobject event and handles here
                s_homeevent = e.EventType + "_" + e.EventParameter;
            }
            // end special handling
            bool b_performed = false;
            if (s_homeevent == "Save")
            {
                // "%" is the standard layout shared by all users. It cannot be changed from here,
                // so the save is refused before any item is touched.
                if (this.s_userid == "%")
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTCHGSTD"));
                    return;
                }

                if (this.home_items != null)
                {
                    for (int i = 0; i < this.home_items.Count; i++)
                    {
                        if (((cJTHomeItem)this.home_items[i]).Name == "Setup")
                        {
                            // A "Cancel" from the setup panel aborts the whole save, and any items
                            // after it in the list are not visited.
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
                    // The status bar event goes only to the active task list, if there is one. It
                    // is never passed on to the general cJTEvent handler.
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
                            // Routing priority: the active task list first, then "Calender", then
                            // the first item whose name starts with "Tasks", then "ResCalendar".
                            // b_performed ensures that at most one panel receives the event.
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
                                for (int i = 0; i < this.home_items.Count; i++)
                                {
                                    // IndexOf(...) == 0 means the name starts with "Tasks". Only
                                    // the first such list in home_items gets the event, despite
                                    // the comment above.
                                    if ((((cJTHomeItem)this.home_items[i]).Name.IndexOf("Tasks") == 0) && (!b_performed))
                                    {
                                        ((cJTHomeItem)this.home_items[i]).PerformEvent(s_homeevent);
                                        b_performed = true;
                                    }
                                }
                            }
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
                        cJTEvent HomeEvent = new cJTEvent(this.activeconn, this);
                        HomeEvent.PerformEvent(s_homeevent);
                    }
                }
            }
        }

        // Getting positions and size for external documents 
        private bool GetLocation(FDVSQL.cObject.PanQuery qry_loc, ref Size str)
        {
            // The value is expected to look like "w200:h150". For that value, i_w is 4 and i_a is
            // 0, so i_pox is 3 and s_x is "200". The rest is "h150", which has no ":", so i_pox is
            // -2 and s_y is read to the end as "150". The result is Width 200 and Height 150.
            try
            {
                string s_param = qry_loc.fieldvalue;
                int i_w = s_param.IndexOf(":");
                int i_a = s_param.IndexOf("w");
                int i_pox = i_w - i_a - 1; 
                string s_x = null;
                // When there is no ":" after the number, i_pox is zero or negative, and the width
                // is read to the end of the string instead.
                if (i_pox > 0)
                {
                    s_x = s_param.Substring(i_a + 1, i_pox);
                }
                else
                {
                    s_x = s_param.Substring(i_a + 1);
                }
                // With no ":" at all there is no height part, and the height becomes 0.
                if (i_w > 0)
                {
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
                str.Width = Convert.ToInt32(s_x);
            }
            catch (System.Exception)
            {
                // Any parse failure, including a null field value or a non-numeric number, falls
                // back to 100 x 100. The method therefore always returns true.
                str.Height = 100;
                str.Width = 100;
            }
            return true;
        }

        // Test 170710 for å finne tidsbruk
        private string timemessage = "";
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
            string s_panelname = "";
            try
            {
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
                    if (qry_loc.tablename == "hometasks")
                    {
                        // Only a "hometasks" panel is kept here. If several exist, the last one
                        // built wins. ShowUserQueryInHome events are shown in this panel.
                        this.homecommontasks = TaskPanel;
                    }
                    // Handle the active tasklist 
                    if (this.s_activetasklist.Length == 0)
                    {
                        // The first task list built becomes the active one. Its key is the panel
                        // name followed by the query's object id, which is the form that the Name
                        // comparisons in PerformEvent match against.
                        this.s_activetasklist = TaskPanel.Name + usr_qry.ObjectID.ToString();
                    }
                }
                else if ((qry_loc.tablename == "shortcuts") || (qry_loc.tablename == "shortcutsforhome"))
                {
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
                    // KPI chart panels are not subscribed to homeitemclick, so clicks in them
                    // never reach homeclick.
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
                    QuadaNix.InvoiceListHomePanel InvoiceListPanel = new InvoiceListHomePanel(this.activeconn, usr_qry, "myinvoicelist", qry_loc.validatetype, qry_loc.validatesql);
                    InvoiceListPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = InvoiceListPanel.ContentPanel;
                    pan_head = InvoiceListPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(InvoiceListPanel);
                }
                else if (qry_loc.tablename == "extform")
                {
                    QuadaNix.cJTExternalFormPanel ExternalFormsPanel = new cJTExternalFormPanel(this.activeconn, usr_qry, "extform", qry_loc);
                    ExternalFormsPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = ExternalFormsPanel.ContentPanel;
                    pan_head = ExternalFormsPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(ExternalFormsPanel);
                }
                else if (qry_loc.tablename == "resources")
                {
                    QuadaNix.cJTCalendarPanel CalendarPanel = new cJTCalendarPanel(this.activeconn, usr_qry, "resources", qry_loc.validatetype, qry_loc.validatesql);
                    CalendarPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = CalendarPanel.ContentPanel;
                    pan_head = CalendarPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(CalendarPanel);
                }
                else if (qry_loc.tablename == "setup")
                {
                    // The setup panel gets the same base index, panel index and orientation as the
                    // home itself, so it can edit this exact layout.
                    QuadaNix.cJTMySetupPanel SetupPanel = new cJTMySetupPanel(this.activeconn, usr_qry, "setup", this.s_userid, this.i_baseindex, i_indeks, this.b_vertical);
                    SetupPanel.homeitemclick += new EventHandler(this.homecalendar_taskclick);
                    pan_cont = SetupPanel.ContentPanel;
                    pan_head = SetupPanel.HeaderPanel;
                    // Add for easy handling of items
                    this.home_items.Add(SetupPanel);
                }
                if (pan_cont != null)
                {
                    pan_cont.Name = "pan_cont";
                    pan_cont.Dock = DockStyle.Fill;
                }
                if (pan_head != null)
                {
                    pan_head.Name = "pan_head";
                    pan_head.Dock = DockStyle.Top;
                    s_panelname = pan_head.Text;
                    
                }
            }
            catch
            {
                // On any failure the slot gets an empty panel and an error header, so the layout
                // keeps its shape. A panel that was already added to home_items before the
                // exception stays in the list.
                pan_cont = new cJTPanelControl();
                pan_head = new cJTLabel();
                pan_head.Text = cJTApplicationText.GetUserMessage("ERRORHOMEPANEL");
            }
            DateTime dt_sto = DateTime.Now;
            // Each panel appends "name :milliseconds" to the timing log. The constructor later
            // puts the total ShowHome time in front of it.
            timemessage = timemessage + s_panelname + " :" + (dt_sto - dt_sta).TotalMilliseconds + "\r\n";
        }

        // Handle events from homesubpanels
        // These events have to be PerformEvents defined in cJTEvent
        private void homecalendar_taskclick(object sender, EventArgs e)
        {
            cJTEventArgs ea = (cJTEventArgs)e;
            if (ea.EventType == "ShowUserQueryInHome")
            {
                // First check if we have a common tasks panel
                if (this.homecommontasks != null)
                {
                      // When a common tasks panel exists, the query is shown inside the home and
                      // no click is sent on.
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
                // A task list click only changes which task list is active. It is not forwarded,
                // so later filtering events go to the clicked list.
                this.s_activetasklist = ea.EventParameter;
                ea.SenderName = "TaskPanel";
            }
            else
            {
                if (this.homeclick != null)
                {
                    this.homeclick(sender, e);
                }
            }
        }

        // Resetting splitter positions
        public void SetSplitterDistances()
        {
            // Positions are applied only while b_init is true, which is at startup or during
            // UpdateHomeData. Once b_init is cleared, splitters the user has moved are left alone.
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

            // Colours are set only when no skin name is given. With a skin, the items keep the
            // colours the skin gives them.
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
        public void UpdateHomeData()
        {
            this.UpdateHomeData(null, null, this.activeconn);
        }
        public void UpdateHomeData(string s_event, cNodeType jtnode)
        {
            // A contract type node switches this home into paragraph editor mode before the update
            // is dispatched.
            if (jtnode.ObjectCategory == "PARA_LEATYPE")
                s_specialhome = "Paragrafeditor";
            this.UpdateHomeData(s_event, jtnode.NodeCode, this.activeconn);
        }
        public void UpdateHomeData(string s_event, string s_param)
        {
            this.UpdateHomeData(s_event, s_param, this.activeconn);
        }
        public void UpdateHomeData(string s_event, string s_param, DatabaseHandler conn)
        {
            // b_init is raised for the duration of the update, so a SetSplitterDistances call
            // triggered meanwhile still applies the stored positions.
            this.b_init = true;
            if (s_specialhome != null)
            {
                // Special homes hold exactly one control, added by the constructor, so Controls[0]
                // is expected to be that control's type.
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
            string s_feil = "OK";
            string s_hometype = s_hometype_in;
            // A module parameter, when given, overrides the home type that was passed in, and it
            // is uppercased.
            if (s_modulparam.Length > 0)
            {
                s_hometype = s_modulparam.ToUpper();
            }
            try
            {
                // Check if param contains ObjectHome
                string s_objvariant = " and kategori = 'MODULEHOME' and objvariant = '" + s_hometype.ToUpper().Replace("'", "''") + "'";
                // "OBJECTHOME" plus a separator plus a number, such as "OBJECTHOME:42", selects
                // the object home with variant 42. If the number does not parse, the exception is
                // swallowed and both indexes are left as they were.
                if ((s_hometype.Length > 10) && (s_hometype.Substring(0, 10) == "OBJECTHOME"))
                    s_objvariant = " and kategori = 'OBJECTHOME' and objvariant = " + Convert.ToInt64(s_hometype.Substring(11)).ToString();

                string s_user = cStartData.JTUser.ToUpper().Replace("'", "''");
                DataSet ds_loc = new DataSet();
                // Lookup order: the user's own home first, then the user's profile, then the
                // shared "%" home. Each step runs only when the one before it found no rows.
                s_feil = conn.GetDataSet(ds_loc, "brukersporringer",
                    "select indeks, sql_tekst from brukersporringer where brukerid = '" + s_user + "'" + s_objvariant);
                if (s_feil != "OK")
                {
                    throw new DatabaseException(s_feil);
                }
                if (ds_loc.Tables["brukersporringer"].Rows.Count == 0)
                {
                    s_feil = conn.GetDataSet(ds_loc, "brukersporringer",
                        "select indeks, sql_tekst from brukersporringer where brukerid = '" + cStartData.UserProfile().ToUpper().Replace("'", "''") + "'" + s_objvariant);
                    if (s_feil != "OK")
                    {
                        throw new DatabaseException(s_feil);
                    }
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
                // The indexes are set only when exactly one row matches. With zero rows or several
                // rows, the ref values stay unchanged.
                if (ds_loc.Tables["brukersporringer"].Rows.Count == 1)
                {
                    // We get 1 row we get settings for home
                    int i_id = Convert.ToInt32(ds_loc.Tables["brukersporringer"].Rows[0]["indeks"].ToString());
                    // In setup mode the displayed index is kept, and only the base index may be
                    // updated.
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
        public cJTHome(DatabaseHandler conn, string s_expltype, string s_hometype_in, string s_params_in)
        {
            DateTime dt_jtehstart = System.DateTime.Now;
            // Special homes bypass the panel layout completely. s_specialhome makes UpdateHomeData
            // address them through Controls[0].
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
            timemessage = "ShowHome :" + (dt_jtehstop - dt_jtehstart).TotalMilliseconds + "\r\n" + timemessage;
        }
        public cJTHome()
        {
        }
        public cJTHome(string s_showfromexternal, string s_apptype, string s_module)
        {
            if (s_showfromexternal == "ISYEiendom")
            {
                // The default skin is set up before ShowHome, so the panels are built with the
                // configured skin.
                DevExpress.LookAndFeel.UserLookAndFeel UserSkin = DevExpress.LookAndFeel.UserLookAndFeel.Default;
                UserSkin.SkinName = cStartData.DefaultSkinName;
                UserSkin.UseDefaultLookAndFeel = false;
                UserSkin.UseWindowsXPTheme = false;
                UserSkin.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Skin;
                this.LookAndFeel.UseDefaultLookAndFeel = true;
                this.LookAndFeel.ParentLookAndFeel = null;

                this.ShowHome(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_apptype, s_module, null, null, null);
                // The colours are synced and the splitters are applied after the layout exists.
                // b_init is still true from its initializer here, so the stored positions take
                // effect.
                this.SetLookAndFeel(null);
                this.SetSplitterDistances();
            }
        }
        private void sec_SplitterMoved(object sender, EventArgs e)
        {
        }
    }
}
