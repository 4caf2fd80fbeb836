/*
 * Holds three panels, left, middle and right, and rearranges them inside two nested split
 * containers so that one, two or three of them are shown. SetPanels moves the panels between this
 * control and the splitters by comparing the requested count with activepanels, which must match
 * the layout actually built. ToggleNavigator shifts panel contents one step right or left and then
 * calls SetPanels with one more or one fewer panel, while the Add methods replace one panel's
 * content. Events from the navigator bar in the left panel go through nav_main_jtnavtreeupdated,
 * which may load the middle panel itself before passing them on as jtnavigatorchanged or
 * isymodulechanged.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraLayout;
using DevExpress.XtraNavBar;
using FDVLib;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using SeldaNex;

namespace QuadaNix
{
    /// <summary>
    /// jt Panelkontainer med SplitContainers
    /// pan_leftpanel
    /// pan_middlepanel
    /// pan_rightpanel
    /// lab_headermiddle
    /// </summary>
    public class cJTNavBarContainer : PanelControl
    {
        /// <summary>
        /// navigatorbaren
        /// </summary>
        public cJTNavBarControl nav_main;
        /// <summary>
        /// venstre panel som inneholder navigatorbaren
        /// </summary>
        public cJTPanelControl pan_leftpanel;
        /// <summary>
        /// midterste panel som inneholder liste-kontrollene
        /// </summary>
        public cJTPanelControl pan_middlepanel;
        /// <summary>
        /// høyre panel som er beregnet for detaljering (mulig bruk til andre ting)
        /// </summary>
        public cJTPanelControl pan_rightpanel;
        /// <summary>
        /// SplitContainer inneholdende venstre og høyre paneler
        /// </summary>
        public cJTSplitContainerControl ctl_main_splitcontainer;
        /// <summary>
        /// SplitContainer inneholdende midt- og høyrepanel
        /// </summary>
        public cJTSplitContainerControl ctl_list_det_splitter;
        /// <summary>
        ///  header på midten
        /// </summary>
        public cJTLabel lab_headermiddle;
        /// <summary>
        /// antall paneler som er aktive
        /// </summary>
        public int activepanels;
        /// <summary>
        /// Event som angir endring på største panel-struktur i navigasjonen ( dvs minimise / maximise)
        /// </summary>
        public event EventHandler jtnavigatorchanged;
        /// <summary>
        /// Event som angir endring på finere nivå - typisk eiendomstreet (hjemmeside, faner)
        /// </summary>
        public event EventHandler isymodulechanged;
        /// <summary>
        /// Aktiv modul i navigatoren
        /// </summary>
        public string ActiveModule
        {
            // Needs nav_main; if the navigator was never created, this throws
            // NullReferenceException.
            get
            {
                return nav_main.ActiveModule;
            }
        }
        /// <summary>
        /// Metode for å legge inn control på rightpanel
        /// </summary>
        /// <param name="ctl_right">control som skal inn på rightpanel</param>
        public void AddControlToRightPanel(Control ctl_right)
        {
            // Controls.Clear removes the earlier content without disposing it, so a replaced
            // control stays usable by whoever still holds it.
            if (pan_rightpanel.Controls.Count > 0)
            {
                pan_rightpanel.Controls.Clear();
            }
            pan_rightpanel.Controls.Add(ctl_right);
        }
        /// <summary>
        /// Metode for å legge inn control på middlepanel
        /// </summary>
        /// <param name="ctl_middle">control som skal på middlepanel</param>
        public void AddControlToMiddlePanel(Control ctl_middle)
        {
            if (pan_middlepanel.Controls.Count > 0)
            {
                pan_middlepanel.Controls.Clear();
            }
            pan_middlepanel.Controls.Add(ctl_middle);
            // The header label is added again after the new content each time, because the Clear
            // above also removes it. With b_showpanelheadersmiddle false, the middle panel holds
            // only the given control.
            if (b_showpanelheadersmiddle)
            {
                pan_middlepanel.Controls.Add(lab_headermiddle);
            }
        }
        /// <summary>
        /// Metode for å legge inn control på leftpanel
        /// </summary>
        /// <param name="ctl_left">control som skal inn på leftpanel</param>
        public void AddControlToLeftPanel(Control ctl_left)
        {
            // Replacing the left content also drops the navigator if it was there.
            if (pan_leftpanel.Controls.Count > 0)
            {
                pan_leftpanel.Controls.Clear();
            }
            pan_leftpanel.Controls.Add(ctl_left);
        }
        /// <summary>
        /// Metode for å vise navigatoren eller ikke (skjuler leftpanel)
        /// </summary>
        /// <param name="b_show">true - vises</param>
        public void ShowNavigator(bool b_show)
        {
            // Showing only puts the navigator back into the left panel and hiding only removes it;
            // neither one moves other content or changes the panel count, which ToggleNavigator
            // does.
            if (b_show)
            {
                if (nav_main == null)
                {
                    // The navigator is created on first show, without the apptype argument the
                    // constructor passes, and is subscribed once, so repeated shows do not add
                    // handlers.
                    nav_main = new cJTNavBarControl(ActiveDatabase.DatabaseHandler);
                    nav_main.jtnavtreechanged += new EventHandler(nav_main_jtnavtreeupdated);
                }
                // AddControlToLeftPanel clears the left panel first, so any other content there is
                // dropped, not moved.
                AddControlToLeftPanel(nav_main);
            }
            else
            {
                if (nav_main != null)
                {
                    if (pan_leftpanel.Controls.Contains(nav_main))
                    {
                        pan_leftpanel.Controls.Remove(nav_main);
                    }
                }
            }
        }
        /// <summary>
        /// Metode for å vise navigatoren eller ikke (skjuler leftpanel)
        /// </summary>
        /// <param name="b_show">true - vises</param>
        public void ToggleNavigator(bool b_show)
        {
            if (b_show)
            {
                if (nav_main == null)
                {
                    nav_main = new cJTNavBarControl(ActiveDatabase.DatabaseHandler);
                    nav_main.jtnavtreechanged += new EventHandler(nav_main_jtnavtreeupdated);
                }
                // Showing makes room from the right: middle content moves into an empty right
                // panel, then left content moves into a middle panel that is now empty. Example
                // with two panels showing a list on the left and a detail in the middle: the
                // detail goes right, the list goes to the middle, the navigator takes the left and
                // SetPanels(3) builds the three-way layout.
                if (pan_rightpanel.Controls.Count == 0 && pan_middlepanel != null && pan_middlepanel.Controls.Count > 0)
                {
                    // A copy of the collection is enumerated, so every child, the header label
                    // included, is moved.
                    foreach (Control ctl in new System.Collections.ArrayList(pan_middlepanel.Controls))
                    {
                        pan_middlepanel.Controls.Remove(ctl);
                        pan_rightpanel.Controls.Add(ctl);
                    }
                }
                if (pan_middlepanel.Controls.Count == 0 && pan_leftpanel != null && pan_leftpanel.Controls.Count > 0)
                {
                    foreach (Control ctl in new System.Collections.ArrayList(pan_leftpanel.Controls))
                    {
                        pan_leftpanel.Controls.Remove(ctl);
                        pan_middlepanel.Controls.Add(ctl);
                    }
                }
                // If the right panel already had content, nothing moves, and the left panel's
                // content is cleared here. From three panels, the request is for 4, which
                // SetPanels ignores, so the layout stays at three.
                AddControlToLeftPanel(nav_main);
                SetPanels(activepanels + 1);
            }
            else
            {
                if (nav_main != null)
                {
                    if (pan_leftpanel.Controls.Contains(nav_main))
                    {
                        pan_leftpanel.Controls.Remove(nav_main);
                    }
                }
                // Hiding reverses the shift: once the navigator is out, middle content moves into
                // an empty left panel, then right content into the middle panel that is now empty.
                if (pan_leftpanel.Controls.Count == 0 && pan_middlepanel != null && pan_middlepanel.Controls.Count > 0)
                {
                    foreach (Control ctl in new System.Collections.ArrayList(pan_middlepanel.Controls))
                    {
                        pan_middlepanel.Controls.Remove(ctl);
                        pan_leftpanel.Controls.Add(ctl);
                    }
                }
                if (pan_middlepanel.Controls.Count == 0 && pan_rightpanel != null && pan_rightpanel.Controls.Count > 0)
                {
                    foreach (Control ctl in new System.Collections.ArrayList(pan_rightpanel.Controls))
                    {
                        pan_rightpanel.Controls.Remove(ctl);
                        pan_middlepanel.Controls.Add(ctl);
                    }
                }
                // From one panel this asks for 0, which SetPanels ignores.
                SetPanels(activepanels - 1);
            }
        }
        /// <summary>
        /// Metode for å sette opp antall paneler
        /// </summary>
        /// <param name="i_panels">antall paneler som skal være aktive</param>
        public void SetPanels(int i_panels)
        {
            // Panels are only re-parented and their children are left alone, so a panel dropped
            // from the layout keeps its content and shows it again when the panel comes back.
            Control ctl = this; // is Panel

            BeginInit();
            // Each branch starts from the current activepanels and builds the requested count. A
            // request equal to the current count, or outside 1 to 3, changes nothing and leaves
            // activepanels as it was, so activepanels never returns to 0.
            if (activepanels == 0)
            {
                if (i_panels == 1)
                {
                    ctl.Controls.Add(pan_leftpanel);
                    activepanels = 1;
                }
                else if (i_panels == 2)
                {
                    // Two panels put the left panel in the first splitter side and the middle
                    // panel in the second; the right panel stays out of the layout.
                    ctl.Controls.Add(ctl_main_splitcontainer);
                    ctl_main_splitcontainer.Panel1.Controls.Add(pan_leftpanel);
                    ctl_main_splitcontainer.Panel2.Controls.Add(pan_middlepanel);
                    activepanels = 2;
                }
                else if (i_panels == 3)
                {
                    // Three panels nest the inner splitter inside the outer splitter's second
                    // side, giving left, then middle, then right.
                    ctl.Controls.Add(ctl_main_splitcontainer);
                    ctl_main_splitcontainer.Panel1.Controls.Add(pan_leftpanel);
                    ctl_main_splitcontainer.Panel2.Controls.Add(ctl_list_det_splitter);
                    ctl_list_det_splitter.Panel1.Controls.Add(pan_middlepanel);
                    ctl_list_det_splitter.Panel2.Controls.Add(pan_rightpanel);
                    activepanels = 3;
                }
            }
            else if (activepanels == 1)
            {
                if (i_panels == 1)
                {
                }
                else if (i_panels == 2)
                {
                    // With one panel, the left panel sits on this control directly, so it is taken
                    // out before the splitter takes its place.
                    ctl.Controls.Remove(pan_leftpanel);
                    ctl.Controls.Add(ctl_main_splitcontainer);
                    ctl_main_splitcontainer.Panel1.Controls.Add(pan_leftpanel);
                    ctl_main_splitcontainer.Panel2.Controls.Add(pan_middlepanel);
                    activepanels = 2;
                }
                else if (i_panels == 3)
                {
                    ctl.Controls.Remove(pan_leftpanel);
                    ctl.Controls.Add(ctl_main_splitcontainer);
                    ctl_main_splitcontainer.Panel1.Controls.Add(pan_leftpanel);
                    ctl_main_splitcontainer.Panel2.Controls.Add(ctl_list_det_splitter);
                    ctl_list_det_splitter.Panel1.Controls.Add(pan_middlepanel);
                    ctl_list_det_splitter.Panel2.Controls.Add(pan_rightpanel);
                    activepanels = 3;
                }
            }
            else if (activepanels == 2)
            {
                if (i_panels == 1)
                {
                    ctl_main_splitcontainer.Panel2.Controls.Remove(pan_middlepanel);
                    ctl_main_splitcontainer.Panel1.Controls.Remove(pan_leftpanel);
                    ctl.Controls.Remove(ctl_main_splitcontainer);
                    ctl.Controls.Add(pan_leftpanel);
                    activepanels = 1;
                }
                else if (i_panels == 2)
                {
                }
                else if (i_panels == 3)
                {
                    // Going from two panels to three swaps the middle panel for the inner splitter
                    // and places middle and right in its sides; the left side is not touched.
                    ctl_main_splitcontainer.Panel2.Controls.Remove(pan_middlepanel);
                    ctl_main_splitcontainer.Panel2.Controls.Add(ctl_list_det_splitter);
                    ctl_list_det_splitter.Panel1.Controls.Add(pan_middlepanel);
                    ctl_list_det_splitter.Panel2.Controls.Add(pan_rightpanel);
                    activepanels = 3;
                }
            }
            else if (activepanels == 3)
            {
                if (i_panels == 1)
                {
                    // Going down to one panel detaches both inner panels and the inner splitter,
                    // then the outer splitter, and attaches only the left panel to this control
                    // again.
                    ctl_list_det_splitter.Panel1.Controls.Remove(pan_middlepanel);
                    ctl_list_det_splitter.Panel2.Controls.Remove(pan_rightpanel);
                    ctl_main_splitcontainer.Panel2.Controls.Remove(ctl_list_det_splitter);
                    ctl_main_splitcontainer.Panel1.Controls.Remove(pan_leftpanel);
                    ctl.Controls.Remove(ctl_main_splitcontainer);
                    ctl.Controls.Add(pan_leftpanel);
                    activepanels = 1;
                }
                else if (i_panels == 2)
                {
                    // Going down to two panels takes the inner splitter out and puts the middle
                    // panel straight into the outer splitter's second side; the right panel, with
                    // its content, is only detached.
                    ctl_list_det_splitter.Panel1.Controls.Remove(pan_middlepanel);
                    ctl_list_det_splitter.Panel2.Controls.Remove(pan_rightpanel);
                    ctl_main_splitcontainer.Panel2.Controls.Remove(ctl_list_det_splitter);
                    ctl_main_splitcontainer.Panel2.Controls.Add(pan_middlepanel);
                    activepanels = 2;
                }
                else
                {
                }
            }
            EndInit();
        }
        /// <summary>
        /// Metode for å endre hvilken modul-gruppe man jobber med
        /// </summary>
        /// <param name="s_module">modul</param>
        public void SetModule(string s_module)
        {
            // Needs nav_main, like ActiveModule.
            nav_main.SetActiveModule(s_module);
        } // End method SetModule
        /// <summary>
        /// benyttes for å få beskjeder om lang ellerkort initiering av controlen
        /// </summary>
        /// <returns>string med beskjeder på init</returns>
        public string TimeMessage
        {
            get
            {
                // The container's own timing comes first, then the navigator's; nav_main must
                // exist.
                return timemessage + nav_main.TimeMessage;
            }
        }
        /// <summary>
        /// private variable som skjuler timemessage
        /// </summary>
        private string timemessage = "";
        /// <summary>
        /// bestemmer om headerne skal vises eller ikke
        /// </summary>
        public bool b_showpanelheadersmiddle = true;
        /// <summary>
        /// Constructor som setter opp panelene med riktige egenskaper
        /// </summary>
        public cJTNavBarContainer(bool b_shownav, string s_apptype)
        {
            // Start time for the timing text built at the end of the constructor.
            DateTime dat_from = DateTime.Now;
            this.BorderStyle = BorderStyles.NoBorder;
            // Main container splitter control
            // an ol-classical horizontal splitter
            ctl_main_splitcontainer = new cJTSplitContainerControl();
            // Panel1 has a fixed size, so resizing the container changes only Panel2; the inner
            // splitter below is set up the same way.
            ctl_main_splitcontainer.FixedPanel = SplitFixedPanel.Panel1; // Resize panel 2
            ctl_main_splitcontainer.Panel1.BorderStyle = BorderStyles.NoBorder;
            ctl_main_splitcontainer.Panel2.BorderStyle = BorderStyles.NoBorder;
            ctl_main_splitcontainer.Name = "ctl_main_splitcontainer";
            ctl_main_splitcontainer.Width = 4;
            ctl_main_splitcontainer.Dock = DockStyle.Fill;
            // a vertical splitter (list - detail)
            ctl_list_det_splitter = new cJTSplitContainerControl();
            ctl_list_det_splitter.FixedPanel = SplitFixedPanel.Panel1; // Resize panel 2
            ctl_list_det_splitter.Panel1.BorderStyle = BorderStyles.NoBorder;
            ctl_list_det_splitter.Panel2.BorderStyle = BorderStyles.NoBorder;
            ctl_list_det_splitter.Width = 4;
            ctl_list_det_splitter.Dock = DockStyle.Fill;
            ctl_list_det_splitter.Name = "ctl_list_det_splitter";
            // left panel
            pan_leftpanel = new cJTPanelControl();
            pan_leftpanel.Dock = DockStyle.Fill;
            pan_leftpanel.BorderStyle = BorderStyles.NoBorder;
            pan_leftpanel.Name = "pan_leftpanel";
            pan_leftpanel.Font = cJTFonts.JTFont;
            // middle panel
            pan_middlepanel = new cJTPanelControl();
            pan_middlepanel.Dock = DockStyle.Fill;
            pan_middlepanel.BorderStyle = BorderStyles.NoBorder;
            pan_middlepanel.Name = "pan_middlepanel";
            pan_middlepanel.Font = cJTFonts.JTFont;
            // right panel
            pan_rightpanel = new cJTPanelControl();
            pan_rightpanel.Dock = DockStyle.Fill;
            pan_rightpanel.BorderStyle = BorderStyles.NoBorder;
            pan_rightpanel.Name = "pan_rightpanel";
            pan_rightpanel.Font = cJTFonts.JTFont;
            // header of middle panel
            lab_headermiddle = new cJTLabel();
            lab_headermiddle.Dock = DockStyle.Top;
            lab_headermiddle.Name = "pan_headerleft";
            lab_headermiddle.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            lab_headermiddle.Height = 50;
            lab_headermiddle.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
            lab_headermiddle.Text = "";

            // Without b_shownav, no navigator exists until ShowNavigator or ToggleNavigator
            // creates one, and the members that read nav_main need it.
            if (b_shownav)
            {
                nav_main = new cJTNavBarControl(ActiveDatabase.DatabaseHandler, s_apptype);
                nav_main.jtnavtreechanged += new EventHandler(nav_main_jtnavtreeupdated); // subscribe
                // The constructor does not call SetPanels, so activepanels stays 0 and no panel is
                // attached to this control until a caller sets the count.
                this.AddControlToLeftPanel(nav_main);
            }
            this.Dock = DockStyle.Fill;
            DateTime dat_to = DateTime.Now;
            // Elapsed milliseconds are written as text followed by a line break, e.g. 12.5 gives
            // NavBarContainer : 12.5 and then \r\n.
            timemessage = "NavBarContainer : " + (dat_to - dat_from).TotalMilliseconds.ToString() + "\r\n";
        } // end of method cJTNavBarContainer
        /// <summary>
        /// Håndterer endringer i navigatortreet og sender dem videre
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nav_main_jtnavtreeupdated(object sender, EventArgs e)
        {
            // The cast needs cJTEventArgs; any other EventArgs type throws InvalidCastException.
            FDVSQL.cJTEventArgs e_we = (FDVSQL.cJTEventArgs)e;
            if (e_we.EventType == "ObjectModelGroupChanged")
            {
                // Only parameters starting with ObjectModelGroup force two panels and load the
                // middle panel. The event object is shown there; with no object, the middle panel
                // is emptied, header included. From three panels, SetPanels(2) also takes the
                // right panel out of view.
                if (e_we.EventParameter.StartsWith("ObjectModelGroup"))
                {
                    this.SetPanels(2);
                    if (e_we.EventObject != null)
                    {
                        this.AddControlToMiddlePanel((Control)e_we.EventObject);
                    }
                    else
                    {
                        this.pan_middlepanel.Controls.Clear();
                    }
                }
                // Every ObjectModelGroupChanged event is passed on through isymodulechanged
                // whatever its parameter, never through jtnavigatorchanged, and the sender
                // received here is passed on unchanged.
                if (isymodulechanged != null)
                {
                    isymodulechanged(sender, e);
                }
            }
            else if (jtnavigatorchanged != null)
            {
                // All other event types go out through jtnavigatorchanged with the same sender and
                // arguments.
                jtnavigatorchanged(sender, e);
            }
        }
        /// <summary>
        /// Sets the shared base font size to 8, 10 or 12 for Small, Medium or Large, and sets the
        /// middle header in bold at that size plus 6, the same rule the constructor uses.
        /// JTFontSize is assigned through the class, so the change reaches every user of cJTFonts,
        /// not only this container. Any other sparam leaves the size as it was but still reapplies
        /// the current JTFont to the three panels; an sevent other than Font does nothing.
        /// </summary>
        public void SetFont(string sevent, string sparam)
        {
            if (sevent == "Font")
            {
                if (sparam == "Small")
                {
                    FDVLib.cJTFonts.JTFontSize = 8;
                    lab_headermiddle.Font = FDVLib.cJTFonts.JTBoldFont(14);
                }
                else if (sparam == "Medium")
                {
                    FDVLib.cJTFonts.JTFontSize = 10;
                    lab_headermiddle.Font = FDVLib.cJTFonts.JTBoldFont(16);
                }
                else if (sparam == "Large")
                {
                    FDVLib.cJTFonts.JTFontSize = 12;
                    lab_headermiddle.Font = FDVLib.cJTFonts.JTBoldFont(18);
                }
                this.pan_leftpanel.Font = FDVLib.cJTFonts.JTFont;
                this.pan_middlepanel.Font = FDVLib.cJTFonts.JTFont;
                this.pan_rightpanel.Font = FDVLib.cJTFonts.JTFont;
            }
        }
    } // End class cJTNavBarContainer
} // end namespace QuadaNix
