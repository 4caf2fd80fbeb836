/*
 * Builds a configurable home screen from stored user queries and routes events between its panels
 * and the host. ShowHome reads settings from a parameter string and picks a base query number,
 * which FindModuleHome's per-user database lookup may replace. It then loads nine consecutive user
 * queries, and each query that is found becomes one panel in a grid of nested splitters. GetPanels
 * turns each query into a concrete panel by its table name, wires the panel's click event back
 * here and records it in home_items, which PerformEvent, UpdateHomeData and SetLookAndFeel later
 * walk. Splitter positions parsed by GetLocation are only stored during building;
 * SetSplitterDistances applies them and must run after the layout exists. Panel clicks pass
 * through homecalendar_taskclick, which either handles them here or raises them again through
 * homeclick.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using JTWin32;
using SeldaNex;
using JTReports;
using QuadaNix;

namespace SeldaNex
{
    /// <summary>
    /// Home screen control whose content is built by ShowHome. The grid has up to nine slots: slots
    /// 1 to 3 lie along the main splitters, and each of those can be followed by two more slots on
    /// the crossing axis.
    /// </summary>
    public class cJTHome : cJTPanelControl
    {
        #region Fields

        /// <summary>
        /// Base query number handed to the setup panel. ShowHome sets it to 110 or to a value
        /// chosen by '?Apptype='. When a module is given, FindModuleHome may replace it with the
        /// indeks of the stored module home.
        /// </summary>
        int i_baseindex = 0;
        /// <summary>
        /// User key used for every user query. It is parsed from '?User=' in ShowHome and stays
        /// empty when that key is absent; the value '%' makes PerformEvent refuse Save.
        /// </summary>
        private string s_userid = "";
        /// <summary>
        /// Name of the task panel that receives routed events first. GetPanels seeds it from the
        /// first tasks panel built, and a TaskPanelClicked event replaces it with the event
        /// parameter. While it is empty, the routing loops in PerformEvent skip it.
        /// </summary>
        private string s_activetasklist = "";
        /// <summary>
        /// Null for the normal home. Once the node overload of UpdateHomeData sets it, the main
        /// overload stops refreshing the panels, and nothing in this class sets it back to null.
        /// </summary>
        private string s_specialhome = null;
        /// <summary>
        /// Splitters come paired with a stored position. sec1 and sec2 split along the main axis,
        /// while sec11/sec12, sec21/sec22 and sec31/sec32 split the columns of slots 1, 2 and 3 on
        /// the crossing axis. A splitter stays null when the slots it would divide were not found.
        /// </summary>
        private cJTSplitContainerControl sec1;
        /// <summary>
        /// Holds the Width from slot 1's location. i_sec2 holds slot 2's Width, and each other
        /// i_sec field holds the Height of the slot that sits in its splitter's Panel1.
        /// </summary>
        private int i_sec1;
        private cJTSplitContainerControl sec11;
        private int i_sec11;
        private cJTSplitContainerControl sec12;
        private int i_sec12;
        private cJTSplitContainerControl sec2;
        private int i_sec2;
        private cJTSplitContainerControl sec21;
        private int i_sec21;
        private cJTSplitContainerControl sec22;
        private int i_sec22;
        private cJTSplitContainerControl sec31;
        private int i_sec31;
        private cJTSplitContainerControl sec32;
        private int i_sec32;
        /// <summary>
        /// The 'hometasks' panel, if GetPanels built one. When it exists, ShowUserQueryInHome
        /// clicks load tasks into it instead of being raised to the host.
        /// </summary>
        private cJTTaskPanelControl homecommontasks;
        /// <summary>
        /// Gate for SetSplitterDistances. It starts true so the first call applies the stored
        /// positions; after that it is true only while UpdateHomeData runs.
        /// </summary>
        private bool b_init = true;
        /// <summary>
        /// With false, the main splitters get Horizontal = true (slots side by side) and the
        /// crossing splitters stack their panels; true swaps both. It is set by '?Splitt=Vertikal'
        /// or by a VERTIKAL entry in slot 1's query, and it is passed to the setup panel.
        /// </summary>
        private bool b_vertical = false;

        /// <summary>
        /// Connection stored by ShowHome. It is reused by the panels, by the UpdateHomeData
        /// overloads that take no connection, and by the cJTEvent fallback in PerformEvent.
        /// </summary>
        private JTDBConn.cDBConn activeconn;
        /// <summary>
        /// Every panel built by GetPanels, in creation order; each loop below casts its entries to
        /// cJTHomeItem. Only ShowHome creates the list.
        /// </summary>
        private System.Collections.ArrayList home_items;
        #endregion

        #region Events

        /// <summary>
        /// Raised for panel clicks that homecalendar_taskclick does not handle itself.
        /// </summary>
        public event System.EventHandler homeclick;
        /// <summary>
        /// Routes an application event to the home panels. The key is EventType, or EventType + '_'
        /// + EventParameter when a parameter is present, so type 'Print' with parameter '3' becomes
        /// 'Print_3'.
        /// </summary>
        public void PerformEvent(WELDEBEX.cJTEventArgs e)
        {

            string s_event = e.EventType;
            if (e.EventParameter != null)
            {
                s_event = e.EventType + '_' + e.EventParameter;
            }
            bool b_performed = false;

            // Save goes to every panel named 'Setup' or starting with 'Tasks', not just the first,
            // and it never reaches the cJTEvent fallback.
            if (s_event == "Save")
            {
                // '%' is the user key that FindModuleHome falls back to after the user and the
                // profile. A home shown for that key is refused with the CANNOTCHGSTD message.
                if (s_userid == "%")
                {
                    JTUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CANNOTCHGSTD"));
                }
                else
                {
                    for (int i = 0; i < home_items.Count; i++)
                    {
                        if (((SeldaNex.cJTHomeItem)home_items[i]).Name == "Setup" || ((SeldaNex.cJTHomeItem)home_items[i]).Name.StartsWith("Tasks"))
                        {
                            ((SeldaNex.cJTHomeItem)home_items[i]).PerformEvent(s_event);
                            b_performed = true;
                        }
                    }
                }
            }
            else if (s_event == "SetStatusBar")
            {
                // SetStatusBar reaches only the active task panel. If no task panel is active, or
                // none has that name, the event is dropped without any fallback.
                if (s_activetasklist.Length > 0)
                {
                    for (int i = 0; i < home_items.Count; i++)
                    {
                        if (((SeldaNex.cJTHomeItem)home_items[i]).Name == s_activetasklist && !b_performed)
                        {
                            ((SeldaNex.cJTHomeItem)home_items[i]).PerformEvent(s_event);
                            b_performed = true;
                        }
                    }
                }
            }
            else
            {
                // Events sent by the wizard panel skip all panel routing and go straight to the
                // cJTEvent fallback below.
                if (e.SenderName != "WizardPanel")
                {
                    // Priority order is the active task panel, then 'Calender', then the first
                    // panel whose name starts with 'Tasks', then 'ResCalendar'. Each loop runs
                    // only if nothing earlier took the event, and the b_performed test inside each
                    // loop stops at the first match.
                    if (s_activetasklist.Length > 0)
                    {
                        for (int i = 0; i < home_items.Count; i++)
                        {
                            if (((SeldaNex.cJTHomeItem)home_items[i]).Name == s_activetasklist && !b_performed)
                            {
                                ((SeldaNex.cJTHomeItem)home_items[i]).PerformEvent(s_event);
                                b_performed = true;
                            }
                        }
                    }

                    if (!b_performed)
                    {
                        for (int i = 0; i < home_items.Count; i++)
                        {
                            if (((SeldaNex.cJTHomeItem)home_items[i]).Name == "Calender" && !b_performed)
                            {
                                ((SeldaNex.cJTHomeItem)home_items[i]).PerformEvent(s_event);
                                b_performed = true;
                            }
                        }
                    }

                    if (!b_performed)
                    {
                        for (int i = 0; i < home_items.Count; i++)
                        {
                            // IndexOf(...) == 0 is a prefix test, the same check Save makes with
                            // StartsWith.
                            if (((SeldaNex.cJTHomeItem)home_items[i]).Name.IndexOf("Tasks") == 0 && !b_performed)
                            {
                                ((SeldaNex.cJTHomeItem)home_items[i]).PerformEvent(s_event);
                                b_performed = true;
                            }
                        }
                    }

                    if (!b_performed)
                    {
                        for (int i = 0; i < home_items.Count; i++)
                        {
                            if (((SeldaNex.cJTHomeItem)home_items[i]).Name == "ResCalendar" && !b_performed)
                            {
                                ((SeldaNex.cJTHomeItem)home_items[i]).PerformEvent(s_event);
                                b_performed = true;
                            }
                        }
                    }
                }

                // No panel took the event, so cJTEvent handles it with the active connection and
                // this control.
                if (!b_performed)
                {
                    SeldaNex.cJTEvent ev = new SeldaNex.cJTEvent(activeconn, this);
                    ev.PerformEvent(s_event);
                }
            }
        }
        #endregion


        #region #*# Methodes
        /// <summary>
        /// Parses a slot's location text of the form w&lt;width&gt;:h&lt;height&gt; into a Size.
        /// For 'w200:h150' the colon is at 4, so the width is the 3 characters after 'w', giving
        /// 200. The remainder 'h150' has no colon, so the height is everything after 'h', giving
        /// 150. The method always returns true; callers read only the Size.
        /// </summary>
        private bool GetLocation(cObject.PanQuery qry_loc, ref System.Drawing.Size str)
        {
            try
            {
                string strToFind = qry_loc.fieldvalue;

                // Without a colon, i_index is -1 and i_length turns negative, so the width takes
                // all the text after 'w'. For example, 'w300' gives width 300 and height 0.
                int i_index = strToFind.IndexOf(":");
                int i_start = strToFind.IndexOf("w");
                int i_length = i_index - i_start - 1;
                string s_a = null;

                if (i_length > 0)
                {
                    s_a = strToFind.Substring(i_start + 1, i_length);
                }
                else
                {
                    s_a = strToFind.Substring(i_start + 1);
                }

                // The test is i_index > 0, so a colon at position 0 is treated as if there were no
                // height.
                if (i_index > 0)
                {
                    strToFind = strToFind.Substring(i_index + 1);
                    i_index = strToFind.IndexOf(":");
                    i_start = strToFind.IndexOf("h");
                    i_length = i_index - i_start - 1;
                    string s_b = null;
                    if (i_length > 0)
                    {
                        s_b = strToFind.Substring(i_start + 1, i_length);
                    }
                    else
                    {
                        s_b = strToFind.Substring(i_start + 1);
                    }

                    str.Height = Convert.ToInt32(s_b);
                }
                else
                {
                    str.Height = 0;
                }

                str.Width = Convert.ToInt32(s_a);
            }
            catch (System.Exception)
            {
                // Any Convert failure, whether for the height or the width, ends here, and both
                // values are overwritten with 100.
                str.Height = 100;
                str.Width = 100;
            }

            return true;
        }

        /// <summary>
        /// Timing text built during construction. The first line is 'ShowHome :&lt;ms&gt;',
        /// followed by one '&lt;header&gt; :&lt;ms&gt;' line per panel from GetPanels, each line
        /// ending in CRLF.
        /// </summary>
        public string TimeMessage
        {
            get { return timemessage; }
        }

        /// <summary>
        /// Builds the panel for one slot. qry_loc.tablename picks the panel class, usr_qry supplies
        /// its data, and i_indeks (1 to 9) is the slot number, which only the setup panel receives.
        /// The panel's ContentPanel and HeaderPanel come back through the refs, and the panel
        /// itself joins home_items for event routing and refreshes. A tablename not listed here
        /// leaves both refs as they came in and adds nothing.
        /// </summary>
        private void GetPanels(WELDEBEX.cObject.PanQuery qry_loc,
            int i_indeks,
            WELDEBEX.cUserQuery usr_qry,
            ref cJTPanelControl pan_cont,
            ref cJTLabel pan_head)
        {
            // Start time for the per-panel line appended to timemessage at the end.
            DateTime dt_start = System.DateTime.Now;
            string s_trace = "";

            cJTTaskPanelControl dpan;
            cJTTaskPanelControl dpan1;
            cJTMyShortCutsPanel dpan_shortcuts;
            cJTMyKPIsPanel dpan_kpis;
            cJTMyKPIReportsPanel dpan_kpireports;
            cJTMyWizardsPanel dpan_wizards;
            cJTMyAlertsPanel dpan_alerts;
            cJTMyWebPanel dpan_web;
            cJTExternalFormPanel dpan_external;
            cJTCalendarPanel dpan_calendar;
            cJTMySetupPanel dpan_setup;

            try
            {
                if (qry_loc.tablename == "calendar")
                {
                    // Every branch except 'kpichart' subscribes the panel's homeitemclick, so its
                    // clicks reach homecalendar_taskclick; a kpichart panel sends no clicks here.
                    dpan = new cJTTaskPanelControl(activeconn, usr_qry, qry_loc);
                    dpan.homeitemclick += new EventHandler(homecalendar_taskclick);
                    pan_cont = dpan.ContentPanel;
                    pan_head = dpan.HeaderPanel;
                    home_items.Add(dpan);
                }
                else if (qry_loc.tablename == "tasks" || qry_loc.tablename == "hometasks")
                {
                    dpan1 = new cJTTaskPanelControl(activeconn, usr_qry, qry_loc);
                    dpan1.homeitemclick += new EventHandler(homecalendar_taskclick);
                    pan_cont = dpan1.ContentPanel;
                    pan_head = dpan1.HeaderPanel;
                    home_items.Add(dpan1);

                    // Only a 'hometasks' panel becomes homecommontasks; if several are built, the
                    // last one wins.
                    if (qry_loc.tablename == "hometasks")
                    {
                        homecommontasks = dpan1;
                    }
                    // The first tasks panel built becomes the active task list, named by the
                    // panel's Name followed by the query's ObjectID. Later tasks panels keep that
                    // first choice.
                    if (s_activetasklist.Length == 0)
                    {
                        s_activetasklist = dpan1.Name + usr_qry.ObjectID.ToString();
                    }
                }
                else if (qry_loc.tablename == "shortcuts" || qry_loc.tablename == "shortcutsforhome")
                {
                    dpan_shortcuts = new cJTMyShortCutsPanel(activeconn, usr_qry, qry_loc.tablename);
                    dpan_shortcuts.homeitemclick += new EventHandler(homecalendar_taskclick);
                    pan_cont = dpan_shortcuts.ContentPanel;
                    pan_head = dpan_shortcuts.HeaderPanel;
                    home_items.Add(dpan_shortcuts);
                }
                else if (qry_loc.tablename == "kpi")
                {
                    dpan_kpis = new cJTMyKPIsPanel(activeconn, usr_qry, "kpi");
                    dpan_kpis.homeitemclick += new EventHandler(homecalendar_taskclick);
                    pan_cont = dpan_kpis.ContentPanel;
                    pan_head = dpan_kpis.HeaderPanel;
                    home_items.Add(dpan_kpis);
                }
                else if (qry_loc.tablename == "kpichart")
                {
                    dpan_kpireports = new cJTMyKPIReportsPanel(activeconn, usr_qry, qry_loc.validatetype, qry_loc.validatesql);
                    pan_cont = dpan_kpireports.ContentPanel;
                    pan_head = dpan_kpireports.HeaderPanel;
                    home_items.Add(dpan_kpireports);
                }
                else if (qry_loc.tablename == "wizards")
                {
                    dpan_wizards = new cJTMyWizardsPanel(activeconn, usr_qry, "wizards");
                    dpan_wizards.homeitemclick += new EventHandler(homecalendar_taskclick);
                    pan_cont = dpan_wizards.ContentPanel;
                    pan_head = dpan_wizards.HeaderPanel;
                    home_items.Add(dpan_wizards);
                }
                else if (qry_loc.tablename == "alerts")
                {
                    dpan_alerts = new cJTMyAlertsPanel(activeconn, usr_qry, "alerts");
                    dpan_alerts.homeitemclick += new EventHandler(homecalendar_taskclick);
                    pan_cont = dpan_alerts.ContentPanel;
                    pan_head = dpan_alerts.HeaderPanel;
                    home_items.Add(dpan_alerts);
                }
                else if (qry_loc.tablename == "web")
                {
                    dpan_web = new cJTMyWebPanel(activeconn, usr_qry, "web", qry_loc.validatetype);
                    dpan_web.homeitemclick += new EventHandler(homecalendar_taskclick);
                    pan_cont = dpan_web.ContentPanel;
                    pan_head = dpan_web.HeaderPanel;
                    home_items.Add(dpan_web);
                }
                else if (qry_loc.tablename == "extform")
                {
                    dpan_external = new cJTExternalFormPanel(activeconn, usr_qry, "extform", qry_loc);
                    dpan_external.homeitemclick += new EventHandler(homecalendar_taskclick);
                    pan_cont = dpan_external.ContentPanel;
                    pan_head = dpan_external.HeaderPanel;
                    home_items.Add(dpan_external);
                }
                else if (qry_loc.tablename == "resources")
                {
                    dpan_calendar = new cJTCalendarPanel(activeconn, usr_qry, "resources", qry_loc.validatetype, qry_loc.validatesql);
                    dpan_calendar.homeitemclick += new EventHandler(homecalendar_taskclick);
                    pan_cont = dpan_calendar.ContentPanel;
                    pan_head = dpan_calendar.HeaderPanel;
                    home_items.Add(dpan_calendar);
                }
                else if (qry_loc.tablename == "setup")
                {
                    dpan_setup = new cJTMySetupPanel(activeconn, usr_qry, "setup", s_userid, i_baseindex, i_indeks, b_vertical);
                    dpan_setup.homeitemclick += new EventHandler(homecalendar_taskclick);
                    pan_cont = dpan_setup.ContentPanel;
                    pan_head = dpan_setup.HeaderPanel;
                    home_items.Add(dpan_setup);
                }

                // Content fills the slot and the header docks to its top. ShowHome adds content
                // before header, and WinForms docks the most recently added control first, so the
                // header takes its strip and the content gets the remaining space.
                if (pan_cont != null)
                {
                    pan_cont.Name = "pan_cont";
                    pan_cont.Dock = DockStyle.Fill;
                }

                if (pan_head != null)
                {
                    pan_head.Name = "pan_head";
                    pan_head.Dock = DockStyle.Top;
                    // The header text labels this panel's line in timemessage.
                    s_trace = pan_head.Text;
                }
            }
            catch
            {
                // On any failure, the slot gets an empty content panel and a header showing the
                // ERRORHOMEPANEL text, so the caller still receives two controls to place.
                pan_cont = new cJTPanelControl();
                pan_head = new cJTLabel();
                pan_head.Text = cJTApplicationText.GetUserMessage("ERRORHOMEPANEL");
            }

            DateTime dt_end = System.DateTime.Now;
            // Appends '<header text> :<ms>' and CRLF; the header text is empty if building failed
            // before a header was read.
            timemessage = timemessage + s_trace + " :" + (dt_end - dt_start).TotalMilliseconds.ToString() + "\r\n";
        }

        /// <summary>
        /// Click handler shared by the panels. ShowUserQueryInHome stays inside the home when a
        /// 'hometasks' panel exists; otherwise it is renamed to ShowUserQuery and passed up.
        /// TaskPanelClicked only changes the active task list, and every other event is raised
        /// unchanged through homeclick. The cast requires the panels to send cJTEventArgs.
        /// </summary>
        private void homecalendar_taskclick(object sender, System.EventArgs e)
        {
            WELDEBEX.cJTEventArgs e1 = (WELDEBEX.cJTEventArgs)e;
            if (e1.EventType == "ShowUserQueryInHome")
            {
                if (homecommontasks != null)
                {
                    // The clicked node's code is loaded into the hometasks panel instead of
                    // leaving the home.
                    homecommontasks.GetMyTasks(e1.EventNode.NodeCode);
                }
                else
                {
                    // The rename is made on the same args object, so the host receives
                    // ShowUserQuery.
                    e1.EventType = "ShowUserQuery";
                    if (homeclick != null)
                    {
                        homeclick(sender, e1);
                    }
                }
            }
            else if (e1.EventType == "TaskPanelClicked")
            {
                // Later PerformEvent routing now prefers this panel; the click itself is not
                // passed on to the host.
                s_activetasklist = e1.EventParameter;
                // SenderName is set on the args object the panel raised, so the sender can read it
                // back after the event returns.
                e1.SenderName = "TaskPanel";
            }
            else
            {
                if (homeclick != null)
                {
                    homeclick(sender, e);
                }
            }
        }

        /// <summary>
        /// Applies the positions stored by ShowHome to every splitter that exists, so it must be
        /// called after ShowHome. It acts only once because it clears b_init, and UpdateHomeData
        /// also leaves b_init false, so later calls keep whatever positions the splitters have by
        /// then.
        /// </summary>
        public void SetSplitterDistances()
        {
            if (b_init)
            {
                if (sec1 != null)
                {
                    sec1.SplitterPosition = i_sec1;
                }
                if (sec2 != null)
                {
                    sec2.SplitterPosition = i_sec2;
                }
                if (sec11 != null)
                {
                    sec11.SplitterPosition = i_sec11;
                }
                if (sec21 != null)
                {
                    sec21.SplitterPosition = i_sec21;
                }
                if (sec31 != null)
                {
                    sec31.SplitterPosition = i_sec31;
                }
                if (sec12 != null)
                {
                    sec12.SplitterPosition = i_sec12;
                }
                if (sec22 != null)
                {
                    sec22.SplitterPosition = i_sec22;
                }
                if (sec32 != null)
                {
                    sec32.SplitterPosition = i_sec32;
                }
                b_init = false;
            }
        }

        /// <summary>
        /// Only a null skin name has any effect: every panel's header and content get the back
        /// color RGB(191, 219, 255). Any other name leaves the panels untouched.
        /// </summary>
        public void SetLookAndFeel(string skinname)
        {
            if (skinname == null)
            {
                for (int i = 0; i < home_items.Count; i++)
                {
                    if (skinname == null)
                    {
                        ((SeldaNex.cJTHomeItem)home_items[i]).HeaderPanel.BackColor = Color.FromArgb(191, 219, 255);
                        ((SeldaNex.cJTHomeItem)home_items[i]).ContentPanel.BackColor = Color.FromArgb(191, 219, 255);
                    }
                    else
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes all panels on the stored connection, with no event and no parameter.
        /// </summary>
        public void UpdateHomeData()
        {
            this.UpdateHomeData(null, null, activeconn);
        }

        /// <summary>
        /// Passes the node's code on as the parameter. A PARA_LEATYPE node first sets
        /// s_specialhome, which makes this refresh and every later one skip the panels. jtnode must
        /// not be null.
        /// </summary>
        public void UpdateHomeData(string s_event, WELDEBEX.cNodeType jtnode)
        {
            if (jtnode.ObjectCategory == "PARA_LEATYPE")
            {
                s_specialhome = "Paragrafeditor";
            }
            this.UpdateHomeData(s_event, jtnode.NodeCode, activeconn);
        }

        public void UpdateHomeData(string s_event, string s_param)
        {
            this.UpdateHomeData(s_event, s_param, activeconn);
        }

        /// <summary>
        /// Hands the refresh to each panel through UpdatePanel. b_init is true while the panels
        /// update and false afterwards, so a SetSplitterDistances call made after this does
        /// nothing.
        /// </summary>
        public void UpdateHomeData(string s_event, string s_param, JTDBConn.cDBConn conn)
        {
            b_init = true;

            // While a special home is set, no panel is refreshed.
            if (s_specialhome != null)
            {
                if (s_specialhome == "Fakturering")
                {
                }
            }
            else
            {
                // Each panel refreshes itself with the same event, parameter and connection, in
                // home_items order.
                for (int i = 0; i < home_items.Count; i++)
                {
                    ((SeldaNex.cJTHomeItem)home_items[i]).UpdatePanel(s_event, s_param, conn);
                }
            }

            b_init = false;
        }
        #endregion

        /// <summary>
        /// Looks up the stored module home for the current user. When exactly one matching row
        /// exists, its indeks goes into i_indeks (unless b_setup) and into i_baseindex (only when
        /// s_modulparam is given). The lookup tries the user, then the user's profile, then '%'.
        /// Any database error or parse failure is swallowed, leaving both refs unchanged.
        /// </summary>
        public static void FindModuleHome(JTDBConn.cDBConn conn, bool b_setup, string s_hometype_in, string s_modulparam, ref int i_indeks, ref int i_baseindex)
        {
            string s_sql_a = "OK";
            string hometype_in = s_hometype_in;

            // A module parameter replaces the home type and is upper-cased.
            if (s_modulparam.Length > 0)
            {
                hometype_in = s_modulparam.ToUpper();
            }
            try
            {
                //hent hjemmeside for user
                string s_variant = " and kategori = 'MODULEHOME' and objvariant = '" +
                                      hometype_in.ToUpper().Replace("'", "''") + "'";

                // A home type longer than 10 characters that begins with OBJECTHOME selects an
                // OBJECTHOME row by number. The text after one separator character must parse as
                // Int64, so 'OBJECTHOME:42' gives objvariant = 42. The length test keeps
                // Substring(0, 10) from throwing, and a value of exactly 'OBJECTHOME' stays a
                // MODULEHOME lookup.
                if (hometype_in.Length > 10)
                {
                    if (hometype_in.Substring(0, 10) == "OBJECTHOME")
                    {
                        s_variant = " and kategori = 'OBJECTHOME' and objvariant = " + Convert.ToInt64(hometype_in.Substring(11)).ToString();
                    }
                }

                // The user key is upper-cased and its single quotes are doubled, the same
                // treatment the home type got above.
                string s_user = JTLib.cStartData.JTUser.ToUpper();
                System.Data.DataSet sqlds = new System.Data.DataSet();
                // GetDataSet reports success as the string 'OK'. Any other text becomes a
                // cDBException, which the empty catch below discards.
                s_sql_a = conn.GetDataSet(ref sqlds,
                                             "brukersporringer",
                                             "select indeks, sql_tekst from brukersporringer where brukerid = '" + s_user.Replace("'", "''") + "'" + s_variant);
                if (s_sql_a != "OK")
                {
                    throw new cDBException(s_sql_a);
                }

                // Fallback chain: if the user has no row, the user's profile is tried, and if that
                // has none either, '%' is tried.
                if (sqlds.Tables["brukersporringer"].Rows.Count == 0)
                {
                    s_sql_a = conn.GetDataSet(ref sqlds,
                                               "brukersporringer",
                                               "select indeks, sql_tekst from brukersporringer where brukerid = '" + JTLib.cStartData.UserProfile().ToUpper().Replace("'", "''") + "'" + s_variant);
                    if (s_sql_a != "OK")
                    {
                        throw new cDBException(s_sql_a);
                    }
                    if (sqlds.Tables["brukersporringer"].Rows.Count == 0)
                    {
                        s_sql_a = conn.GetDataSet(ref sqlds,
                                                    "brukersporringer",
                                                    "select indeks, sql_tekst from brukersporringer where brukerid = '%'" + s_variant);

                        if (s_sql_a != "OK")
                        {
                            throw new cDBException(s_sql_a);
                        }
                    }
                }
                // Zero rows after all three lookups, or more than one row, leave i_indeks and
                // i_baseindex untouched.
                if (sqlds.Tables["brukersporringer"].Rows.Count == 1)
                {
                    //#2010.03.23 - Setup changes
                    int i_templateindeks = Convert.ToInt32(sqlds.Tables["brukersporringer"].Rows[0]["indeks"].ToString());

                    // In setup mode the caller keeps the query number it passed in, which from
                    // ShowHome is 5010.
                    if (b_setup == false)
                    {
                        i_indeks = i_templateindeks;
                    }
                    if (s_modulparam.Length > 0)
                    {
                        i_baseindex = i_templateindeks;
                    }

                    string s_location = sqlds.Tables["brukersporringer"].Rows[0]["sql_tekst"].ToString();
                    if (s_location == "Vertikal")
                    {
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Builds the home at once unless the home type is 'Fakturering', in which case the control
        /// stays empty. The ShowHome total is put in front of the per-panel lines that GetPanels
        /// appended.
        /// </summary>
        public cJTHome(JTDBConn.cDBConn conn, string s_expltype, string s_hometype_in, string s_params_in)
        {
            DateTime dt_start = System.DateTime.Now;
            if (s_hometype_in == "Fakturering")
            {
            }
            else
            {
                ShowHome(conn, s_expltype, s_hometype_in, s_params_in, null, null);
            }
            DateTime dt_end = System.DateTime.Now;
            timemessage = "ShowHome :" + (dt_end - dt_start).TotalMilliseconds.ToString() + "\r\n" + timemessage;
        }
        /// <summary>
        /// Timing text exposed through TimeMessage; this initializer runs before any constructor
        /// body, so the constructor can safely append to and prepend onto it.
        /// </summary>
        private string timemessage = "";
        /// <summary>
        /// Builds the whole layout. It parses s_params_in, picks the query number, loads nine user
        /// queries for consecutive numbers and places one panel per found query. Slots 1 to 3 lie
        /// along sec1 and sec2; slots 4 and 7 follow slot 1, slots 5 and 8 follow slot 2, and slots
        /// 6 and 9 follow slot 3. Controls are only added, never removed. An exception stops the
        /// build and shows its message.
        /// </summary>
        private void ShowHome(JTDBConn.cDBConn conn, string s_expltype, string s_hometype_in, string s_params_in,
            string s_showforuser, string s_showformodule)
        {
            try
            {
                // Reset on every call; only '?Splitt=Vertikal' or a VERTIKAL entry sets it again.
                b_vertical = false;
                bool b_setup = false;
                // JTMyPageSetup turns setup mode on, but a parameter string that does not begin
                // with 'Setup' turns it off again below.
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
                    // IndexOf == 0 is a prefix test, so 'Setup?User=X' keeps setup mode while
                    // 'User=X?Setup' does not.
                    if (s_params_in.IndexOf("Setup") != 0)
                    {
                        b_setup = false;
                    }

                    // Each '?Key=' value runs to the next '?' or to the end of the string. In
                    // 'Setup?User=ABC?Splitt=Vertikal', '?User=' is at 5, the value starts at 11
                    // and the next '?' is at 14, giving 'ABC'; Splitt then gets 'Vertikal'. A
                    // missing key keeps its default, and a repeated key uses its first occurrence.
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

                // Explicit user and module arguments win over the parameter string; the
                // constructors shown pass null for both.
                if (s_showforuser != null)
                {
                    s_userid = s_showforuser;
                }

                if (s_showformodule != null)
                {
                    s_module = s_showformodule;
                }

                // An explicit Splitt value decides the orientation. When it is empty, a VERTIKAL
                // entry in slot 1's query can still switch vertical mode on below.
                if (s_split == "Vertikal")
                {
                    b_vertical = true; ;
                }

                activeconn = conn;

                // A new list on each call, filled by GetPanels as the slots are built.
                home_items = new System.Collections.ArrayList();

                cJTPanelControl pan_head = null;
                cJTPanelControl pan_content = null;

                // Query number before the per-slot increments: 110 by default, 5010 in setup mode,
                // or a value chosen by the explorer type. i_baseindex is chosen the same way from
                // '?Apptype=', and setup mode does not affect it.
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

                // An unknown Apptype value keeps 110.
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

                // Any home type other than 'Home', or a module taken from the parameters, asks
                // FindModuleHome for a stored number. That number may replace i_variant (outside
                // setup mode) and i_baseindex (when a module is given).
                if (s_hometype_in != "Home" || s_module.Length > 0)
                {
                    //hent hjemmeside for modul
                    FindModuleHome(activeconn, b_setup, s_hometype_in, s_module, ref i_variant, ref i_baseindex);
                }
                else
                {
                }

                // Each of the nine queries uses the next number, so a base of 110 gives 111 to
                // 119. In setup mode the number stays at 5010, so all nine queries use 5010.
                if (i_variant != 5010)
                {
                    i_variant++;
                }
                // Each cUserQuery is built for its number and s_userid, and its QueryFound tells
                // whether that slot exists. All nine are loaded up front because later blocks test
                // several of them to decide which splitters to create.
                WELDEBEX.cUserQuery usr_qry_2 = new WELDEBEX.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                WELDEBEX.cUserQuery usr_qry_3 = new WELDEBEX.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                WELDEBEX.cUserQuery usr_qry_4 = new WELDEBEX.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                WELDEBEX.cUserQuery usr_qry_5 = new WELDEBEX.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                WELDEBEX.cUserQuery usr_qry_6 = new WELDEBEX.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                WELDEBEX.cUserQuery usr_qry_7 = new WELDEBEX.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                WELDEBEX.cUserQuery usr_qry_8 = new WELDEBEX.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                WELDEBEX.cUserQuery usr_qry_9 = new WELDEBEX.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                if (i_variant != 5010)
                {
                    i_variant++;
                }
                WELDEBEX.cUserQuery usr_qry_10 = new WELDEBEX.cUserQuery(activeconn, i_variant.ToString(), s_userid);

                // Slot 1. Its query list carries two layout entries: PLASSERING, whose fieldvalue
                // is the location text and whose tablename picks the panel class, and VERTIKAL,
                // which sets the orientation. Both are collected and removed before the list
                // reaches GetPanels.
                if (usr_qry_2.QueryFound)
                {
                    WELDEBEX.cObject.PanQuery qry_loc_2 = new WELDEBEX.cObject.PanQuery();
                    System.Drawing.Size str_loc_2 = new System.Drawing.Size();
                    ArrayList qry_loc_2_remove = new ArrayList();

                    int a = 0;
                    for (; a < usr_qry_2.QryList.Count; a++)
                    {
                        if (((WELDEBEX.cObject.PanQuery)usr_qry_2.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_2 = (WELDEBEX.cObject.PanQuery)usr_qry_2.QryList[a];
                            qry_loc_2_remove.Add(a);
                        }
                        else if (((WELDEBEX.cObject.PanQuery)usr_qry_2.QryList[a]).fieldname.ToUpper() == "VERTIKAL")
                        {
                            // A non-empty Splitt value other than 'Vertikal' overrides this entry.
                            if (s_split == "" || s_split == "Vertikal")
                            {
                                b_vertical = true;
                            }
                            qry_loc_2_remove.Add(a);
                        }
                    }
                    // Removal runs from the highest collected index down, so each RemoveAt leaves
                    // the indexes still to be removed in place; collected [1, 3] removes 3, then
                    // 1.
                    a = qry_loc_2_remove.Count - 1;
                    for (; a > -1; a--)
                    {
                        usr_qry_2.QryList.RemoveAt(Convert.ToInt32(qry_loc_2_remove[a]));
                    }

                    str_loc_2 = new System.Drawing.Size();
                    // The Width sizes the main splitter sec1 and the Height sizes the crossing
                    // splitter sec11; an unparsable location gives 100 for both.
                    GetLocation(qry_loc_2, ref str_loc_2);

                    cJTPanelControl pnc_act;
                    cJTLabel lla_head;

                    pnc_act = null;
                    lla_head = null;

                    GetPanels(qry_loc_2, 1, usr_qry_2, ref pnc_act, ref lla_head);

                    i_sec1 = str_loc_2.Width;
                    i_sec11 = str_loc_2.Height;

                    // Without slot 2 there is no splitter, and slot 1's content and header go
                    // straight onto this control. With slot 2, sec1 is created; if slot 4 exists
                    // as well, sec11 is nested in sec1.Panel1 so that slot 1 can share its column.
                    if (usr_qry_3.QueryFound)
                    {
                        sec1 = new cJTSplitContainerControl();
                        // FixedPanel.Panel1 keeps the first panel's size when the control is
                        // resized; every splitter here uses the same setting.
                        sec1.FixedPanel = SplitFixedPanel.Panel1;
                        sec1.Panel1.BorderStyle = BorderStyles.NoBorder;
                        sec1.Panel2.BorderStyle = BorderStyles.NoBorder;
                        sec1.Dock = DockStyle.Fill;
                        // The main splitters use !b_vertical and the crossing splitters use
                        // b_vertical, so the two sets always run at right angles.
                        sec1.Horizontal = !b_vertical;
                        sec1.SplitterMoved += new System.EventHandler(sec_SplitterMoved);

                        if (usr_qry_5.QueryFound)
                        {
                            sec11 = new cJTSplitContainerControl();
                            sec11.FixedPanel = SplitFixedPanel.Panel1;
                            sec11.Panel1.BorderStyle = BorderStyles.NoBorder;
                            sec11.Panel2.BorderStyle = BorderStyles.NoBorder;
                            sec11.Dock = DockStyle.Fill;
                            sec11.Horizontal = b_vertical;

                            sec1.Panel1.Controls.Add(sec11);
                            // Content is added before the header in every slot; GetPanels explains
                            // why this order matters for docking.
                            sec11.Panel1.Controls.Add(pnc_act);
                            sec11.Panel1.Controls.Add(lla_head);
                            sec11.SplitterMoved += new System.EventHandler(sec_SplitterMoved);
                        }
                        else
                        {
                            // Without slot 4, slot 1's panel fills sec1.Panel1 directly and sec11
                            // stays null, so slots 4 and 7 are never built.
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

                // Slot 2 needs sec1, which exists only when slots 1 and 2 were both found. Its
                // panel goes into sec21.Panel1 if slot 5 exists, otherwise into sec2.Panel1 if
                // slot 3 exists, otherwise straight into sec1.Panel2.
                if (usr_qry_3.QueryFound && sec1 != null)
                {
                    WELDEBEX.cObject.PanQuery qry_loc_2 = new WELDEBEX.cObject.PanQuery();
                    System.Drawing.Size str_loc_2 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_3.QryList.Count; a++)
                    {
                        // The PLASSERING entry is taken out of the list before the list is handed
                        // to GetPanels, as for slot 1.
                        if (((WELDEBEX.cObject.PanQuery)usr_qry_3.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_2 = (WELDEBEX.cObject.PanQuery)usr_qry_3.QryList[a];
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

                    i_sec2 = str_loc_2.Width;
                    i_sec21 = str_loc_2.Height;

                    // sec2 is created here, before slot 3's block, because slot 2's panel or its
                    // sec21 is placed inside it.
                    if (usr_qry_4.QueryFound)
                    {
                        sec2 = new cJTSplitContainerControl();

                        sec2.FixedPanel = SplitFixedPanel.Panel1;
                        sec2.Panel1.BorderStyle = BorderStyles.NoBorder;
                        sec2.Panel2.BorderStyle = BorderStyles.NoBorder;
                        sec2.Dock = DockStyle.Fill;
                        sec2.Horizontal = !b_vertical;
                        sec2.SplitterMoved += new System.EventHandler(sec_SplitterMoved);
                    }

                    if (usr_qry_6.QueryFound)
                    {
                        sec21 = new cJTSplitContainerControl();
                        sec21.FixedPanel = SplitFixedPanel.Panel1;
                        sec21.Panel1.BorderStyle = BorderStyles.NoBorder;
                        sec21.Panel2.BorderStyle = BorderStyles.NoBorder;
                        sec21.Dock = DockStyle.Fill;
                        sec21.Horizontal = b_vertical;

                        // sec21 sits in sec2's first panel when slot 3 exists; otherwise it takes
                        // sec1's second panel itself.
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

                    sec1.Panel2.Controls.Add(sec2);
                }

                // Slot 3 goes into sec2.Panel2, or into sec31.Panel1 when slot 6 exists. Only its
                // Height is stored, for sec31; sec2's position comes from slot 2's Width.
                if (usr_qry_4.QueryFound && sec2 != null)
                {
                    WELDEBEX.cObject.PanQuery qry_loc_3 = new WELDEBEX.cObject.PanQuery();
                    System.Drawing.Size str_loc_3 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_4.QryList.Count; a++)
                    {
                        if (((WELDEBEX.cObject.PanQuery)usr_qry_4.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_3 = (WELDEBEX.cObject.PanQuery)usr_qry_4.QryList[a];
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
                        sec31.FixedPanel = SplitFixedPanel.Panel1;
                        sec31.Panel1.BorderStyle = BorderStyles.NoBorder;
                        sec31.Panel2.BorderStyle = BorderStyles.NoBorder;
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

                // Slot 4 is the second panel in slot 1's column, inside sec11, which exists only
                // when slots 1, 2 and 4 were all found. When slot 7 exists, slot 4 shares sec12
                // with it and its Height sizes that splitter.
                if (usr_qry_5.QueryFound && sec11 != null)
                {
                    WELDEBEX.cObject.PanQuery qry_loc_4 = new WELDEBEX.cObject.PanQuery();
                    System.Drawing.Size str_loc_4 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_5.QryList.Count; a++)
                    {
                        if (((WELDEBEX.cObject.PanQuery)usr_qry_5.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_4 = (WELDEBEX.cObject.PanQuery)usr_qry_5.QryList[a];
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

                        sec12.FixedPanel = SplitFixedPanel.Panel1;
                        sec12.Panel1.BorderStyle = BorderStyles.NoBorder;
                        sec12.Panel2.BorderStyle = BorderStyles.NoBorder;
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

                // Slot 5 is the second panel in slot 2's column, inside sec21; sec22 is added when
                // slot 8 exists, and slot 5's Height then sizes it.
                if (usr_qry_6.QueryFound && sec21 != null)
                {
                    WELDEBEX.cObject.PanQuery qry_loc_5 = new WELDEBEX.cObject.PanQuery();
                    System.Drawing.Size str_loc_5 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_6.QryList.Count; a++)
                    {
                        if (((WELDEBEX.cObject.PanQuery)usr_qry_6.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_5 = (WELDEBEX.cObject.PanQuery)usr_qry_6.QryList[a];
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

                        sec22.FixedPanel = SplitFixedPanel.Panel1;
                        sec22.Panel1.BorderStyle = BorderStyles.NoBorder;
                        sec22.Panel2.BorderStyle = BorderStyles.NoBorder;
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

                // Slot 6 is the second panel in slot 3's column, inside sec31; sec32 is added when
                // slot 9 exists, and slot 6's Height then sizes it.
                if (usr_qry_7.QueryFound && sec31 != null)
                {
                    WELDEBEX.cObject.PanQuery qry_loc_6 = new WELDEBEX.cObject.PanQuery();
                    System.Drawing.Size str_loc_6 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_7.QryList.Count; a++)
                    {
                        if (((WELDEBEX.cObject.PanQuery)usr_qry_7.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_6 = (WELDEBEX.cObject.PanQuery)usr_qry_7.QryList[a];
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

                        sec32.FixedPanel = SplitFixedPanel.Panel1;
                        sec32.Panel1.BorderStyle = BorderStyles.NoBorder;
                        sec32.Panel2.BorderStyle = BorderStyles.NoBorder;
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

                // Slots 7 to 9 are the last panels in their columns and fill the second panel of
                // sec12, sec22 or sec32. Their location still picks the panel class, but no size
                // is stored for them.
                if (usr_qry_8.QueryFound && sec12 != null)
                {
                    WELDEBEX.cObject.PanQuery qry_loc_7 = new WELDEBEX.cObject.PanQuery();
                    System.Drawing.Size str_loc_7 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_8.QryList.Count; a++)
                    {
                        if (((WELDEBEX.cObject.PanQuery)usr_qry_8.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_7 = (WELDEBEX.cObject.PanQuery)usr_qry_8.QryList[a];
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

                // Slot 8 is the last panel in slot 2's column and needs sec22, so it appears only
                // when slots 1, 2, 3, 5 and 8 were all found.
                if (usr_qry_9.QueryFound && sec22 != null)
                {
                    WELDEBEX.cObject.PanQuery qry_loc_8 = new WELDEBEX.cObject.PanQuery();
                    System.Drawing.Size str_loc_8 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_9.QryList.Count; a++)
                    {
                        if (((WELDEBEX.cObject.PanQuery)usr_qry_9.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_8 = (WELDEBEX.cObject.PanQuery)usr_qry_9.QryList[a];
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

                // Slot 9 is the last panel in slot 3's column and needs sec32, so it appears only
                // when slots 1, 2, 3, 6 and 9 were all found.
                if (usr_qry_10.QueryFound && sec32 != null)
                {
                    WELDEBEX.cObject.PanQuery qry_loc_9 = new WELDEBEX.cObject.PanQuery();
                    System.Drawing.Size str_loc_9 = new System.Drawing.Size();

                    int a = 0;
                    for (; a < usr_qry_10.QryList.Count; a++)
                    {
                        if (((WELDEBEX.cObject.PanQuery)usr_qry_10.QryList[a]).fieldname.ToUpper() == "PLASSERING")
                        {
                            qry_loc_9 = (WELDEBEX.cObject.PanQuery)usr_qry_10.QryList[a];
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
                // Panels added before the failure stay on screen, and the constructor still writes
                // its timing line.
                cUserMessage.ShowMessage(e.Message);
            }
        }

        private void sec_SplitterMoved(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Creates an empty control without running ShowHome, so home_items stays null; the members
        /// that loop over it need one of the constructors that build the home.
        /// </summary>
        public cJTHome()
        {
        }

        #region Public Methods

        /// <summary>
        /// Denne brukes for å vise hjemmeskjermen fra andre programmer (isypark, isyeiendom, destrapark osv).
        /// Da er det som regel nødvendig å tilpasse noe.
        /// Det blir da også brukket annen konstruktør enn den som ligger i formbilder
        /// </summary>
        /// <param name="s_showfromexternal">Hvilken hjemmeskjerm skal vises</param>
        public cJTHome(string s_showfromexternal, string s_apptype, string s_module)
        {
            // Only 'ISYEiendom' is handled, and any other value leaves the control empty. The
            // global default skin is set from cStartData and this control follows the default look
            // and feel. The home is then built on the shared active connection, with s_apptype as
            // the explorer type and s_module as the home type.
            if (s_showfromexternal == "ISYEiendom")
            {
                UserLookAndFeel util = UserLookAndFeel.Default;
                util.SkinName = cStartData.DefaultSkinName;
                util.UseDefaultLookAndFeel = false;
                util.UseWindowsXPTheme = false;
                util.Style = LookAndFeelStyle.Skin;
                this.LookAndFeel.UseDefaultLookAndFeel = true;
                this.LookAndFeel.ParentLookAndFeel = null;

                // No parameter string is passed, so no '?User=' is read and s_userid stays empty
                // for the user queries.
                ShowHome(cActiveConn.ActiveConn, s_apptype, s_module, null, null, null);
                SetLookAndFeel(null);
                // Called after the layout exists, so the positions stored by ShowHome are applied
                // on the first and only pass.
                SetSplitterDistances();
            }
        }
        #endregion
    }
}
