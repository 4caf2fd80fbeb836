/*
 * Hosts up to three content panels (left, middle, right) and lays them out as one panel, two
 * panels in a split container, or three with a second splitter nested in the right half;
 * activepanels records which layout is in place. Nothing is shown until SetPanels is called,
 * because the constructor only builds the parts. Callers fill the panels through the AddControlTo
 * methods, each of which replaces what was there. ToggleNavigator shifts content one panel right
 * or left to make room for, or close the gap after, the navigation bar and changes the layout by
 * one step, while the navigator's tree change is passed on as jtnavigatorchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using JTLib;
using JTDBConn;
using WELDEBEX;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;


namespace SeldaNex
{
    public class cJTNavBarContainer : DevExpress.XtraEditors.PanelControl
    {
        /// <summary>
        /// Holds the constructor's elapsed milliseconds followed by a line break; TimeMessage
        /// appends the navigator's own timing to it.
        /// </summary>
        private string timemessage = "";
        /// <summary>
        /// Read each time AddControlToMiddlePanel runs, so changing it affects only later calls.
        /// </summary>
        public bool b_showpanelheadersmiddle = true;

        public cJTNavBarControl nav_main;
        public cJTPanelControl pan_leftpanel;
        public cJTPanelControl pan_middlepanel;
        public cJTPanelControl pan_rightpanel;
        public cJTSplitContainerControl ctl_main_splitcontainer;
        public cJTSplitContainerControl ctl_list_det_splitter;
        public cJTLabel lab_headermiddle;

        /// <summary>
        /// Current layout: 0 before the first SetPanels, then 1, 2 or 3. SetPanels compares against
        /// it to choose which controls to move, so it must match what actually sits in Controls and
        /// the splitters.
        /// </summary>
        public int activepanels = 0;

        /// <summary>
        /// Only builds the splitters, panels and header label; none are placed in the container
        /// until SetPanels. With b_shownav the navigator is created for s_apptype and put in the
        /// left panel.
        /// </summary>
        public cJTNavBarContainer(bool b_shownav, string s_apptype)
        {
            DateTime d1 = DateTime.Now;

            this.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ctl_main_splitcontainer = new cJTSplitContainerControl();

            // Panel1 is fixed, so on resize the left side of the main splitter keeps its size and
            // the right side takes the change; the inner splitter does the same for the middle
            // panel.
            this.ctl_main_splitcontainer.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel1;
            this.ctl_main_splitcontainer.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            
            this.ctl_main_splitcontainer.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;            
            this.ctl_main_splitcontainer.Name = "ctl_main_splitcontainer";
            this.ctl_main_splitcontainer.Width = 4;
            this.ctl_main_splitcontainer.Dock = System.Windows.Forms.DockStyle.Fill;

            this.ctl_list_det_splitter = new cJTSplitContainerControl();
            this.ctl_list_det_splitter.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel1;
            this.ctl_list_det_splitter.Panel1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ctl_list_det_splitter.Panel2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.ctl_list_det_splitter.Width = 4;
            this.ctl_list_det_splitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctl_list_det_splitter.Name = "ctl_list_det_splitter";

            pan_leftpanel = new cJTPanelControl();
            pan_leftpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            pan_leftpanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            pan_leftpanel.Name = "pan_leftpanel";
            pan_leftpanel.Font = cJTFonts.JTFont;

            pan_middlepanel = new cJTPanelControl();
            pan_middlepanel.Dock = System.Windows.Forms.DockStyle.Fill;
            pan_middlepanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            pan_middlepanel.Name = "pan_middlepanel";
            pan_middlepanel.Font = cJTFonts.JTFont;

            pan_rightpanel = new cJTPanelControl();
            pan_rightpanel.Dock = System.Windows.Forms.DockStyle.Fill;
            pan_rightpanel.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            pan_rightpanel.Name = "pan_rightpanel";
            pan_rightpanel.Font = cJTFonts.JTFont;

            lab_headermiddle = new cJTLabel();
            lab_headermiddle.Dock = DockStyle.Top;
            lab_headermiddle.Name = "pan_headerleft";
            lab_headermiddle.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            lab_headermiddle.Height = 50;
            // The header is six points above the shared size, matching the pairs SetFont uses (8
            // and 14, 10 and 16, 12 and 18).
            lab_headermiddle.Font = cJTFonts.JTBoldFont((float)(cJTFonts.JTFontSize + 6));
            lab_headermiddle.Text = "";

            if (b_shownav)
            {
                nav_main = new cJTNavBarControl(cActiveConn.ActiveConn, s_apptype);
                nav_main.jtnavtreechanged += new EventHandler(nav_main_jtnavtreeupdated);
                this.AddControlToLeftPanel(nav_main);
            }

            this.Dock = System.Windows.Forms.DockStyle.Fill;

            DateTime d2 = DateTime.Now;

            timemessage = "NavBarContainer : " + (d2 - d1).TotalMilliseconds.ToString() + "\r\n";

        }

        public event EventHandler jtnavigatorchanged;

        /// <summary>
        /// Reads from nav_main, so it needs the navigator to exist, as it does after construction
        /// with b_shownav or after ShowNavigator or ToggleNavigator with true.
        /// </summary>
        public string ActiveModule
        {
            get
            {
                return this.nav_main.ActiveModule;
            }
        }

        /// <summary>
        /// Controls.Clear removes the previous content without disposing it, leaving the right
        /// panel with only the new control.
        /// </summary>
        public void AddControlToRightPanel(Control ctl_right)
        {
            if (this.pan_rightpanel.Controls.Count > 0)
            {
                this.pan_rightpanel.Controls.Clear();
            }

            this.pan_rightpanel.Controls.Add(ctl_right);
        }

        /// <summary>
        /// Replaces the middle content and, when b_showpanelheadersmiddle is set, re-adds the
        /// header label.
        /// </summary>
        public void AddControlToMiddlePanel(Control ctl_middle)
        {
            if (this.pan_middlepanel.Controls.Count > 0)
            {
                this.pan_middlepanel.Controls.Clear();
            }

            this.pan_middlepanel.Controls.Add(ctl_middle);

            // The header is added after the content so that, with Dock Top, it takes the top strip
            // first and the filling control gets the space below it.
            if (b_showpanelheadersmiddle)
                this.pan_middlepanel.Controls.Add(this.lab_headermiddle);
        }
        
        public void AddControlToLeftPanel(Control ctl_left)
        {
            if (this.pan_leftpanel.Controls.Count > 0)
            {
                this.pan_leftpanel.Controls.Clear();
            }

            this.pan_leftpanel.Controls.Add(ctl_left);
        }       

        /// <summary>
        /// Shows or hides the navigator in the left panel without changing the layout or moving
        /// other content. Showing clears whatever else is in the left panel, and a navigator
        /// created here gets no app type, unlike the constructor's. Hiding removes it only if it is
        /// in the left panel.
        /// </summary>
        public void ShowNavigator(bool b_show)
        {
            if (b_show == true)
            {
                if (nav_main == null)
                {
                    nav_main = new cJTNavBarControl(cActiveConn.ActiveConn);
                    nav_main.jtnavtreechanged += new EventHandler(nav_main_jtnavtreeupdated);
                }

                this.AddControlToLeftPanel(nav_main);
            }
            else
            {
                if (nav_main != null)
                {
                    if (this.pan_leftpanel.Controls.Contains(nav_main))
                    {
                        this.pan_leftpanel.Controls.Remove(nav_main);
                    }
                }
            }
        }

        /// <summary>
        /// Shifts content to make room for the navigator or to close up after it, then changes the
        /// layout by one panel. From two panels with list A on the left and detail B in the middle,
        /// showing moves B to the right panel, then A to the middle, puts the navigator on the left
        /// and calls SetPanels(3); hiding reverses this back to two panels.
        /// </summary>
        public void ToggleNavigator(bool b_show)
        {
            Control ctl;

            if (b_show == true)
            {
                if (nav_main == null)
                {
                    nav_main = new cJTNavBarControl(cActiveConn.ActiveConn);
                    nav_main.jtnavtreechanged += new EventHandler(nav_main_jtnavtreeupdated);
                }

                // Content moves right only into an empty panel. If the right panel is occupied the
                // middle stays put, and if the middle is then still occupied the left content is
                // not moved and is cleared when the navigator is added.
                if (pan_rightpanel.Controls.Count == 0)
                {
                    if (pan_middlepanel != null && pan_middlepanel.Controls.Count > 0)
                    {
                        // A copy of the collection is enumerated, so every control in the panel,
                        // the header label included, is moved.
                        foreach (Control c in new System.Collections.ArrayList(pan_middlepanel.Controls))
                        {
                            ctl = c;
                            pan_middlepanel.Controls.Remove(ctl);
                            pan_rightpanel.Controls.Add(ctl);
                        }
                    }
                }

                if (pan_middlepanel.Controls.Count == 0)
                {
                    if (pan_leftpanel != null && pan_leftpanel.Controls.Count > 0)
                    {
                        foreach (Control c in new System.Collections.ArrayList(pan_leftpanel.Controls))
                        {
                            ctl = c;
                            pan_leftpanel.Controls.Remove(ctl);
                            pan_middlepanel.Controls.Add(ctl);
                        }
                    }
                }

                this.AddControlToLeftPanel(nav_main);

                // From three panels this asks for four, which SetPanels ignores, so the layout
                // stays at three.
                this.SetPanels(this.activepanels + 1);
            }
            else
            {
                if (nav_main != null)
                {
                    if (this.pan_leftpanel.Controls.Contains(nav_main))
                    {
                        this.pan_leftpanel.Controls.Remove(nav_main);
                    }
                }

                // Content moves left only into a panel left empty once the navigator is gone.
                if (pan_leftpanel.Controls.Count == 0)
                {
                    if (pan_middlepanel != null && pan_middlepanel.Controls.Count > 0)
                    {
                        foreach (Control c in new System.Collections.ArrayList(pan_middlepanel.Controls))
                        {
                            ctl = c;
                            pan_middlepanel.Controls.Remove(ctl);
                            pan_leftpanel.Controls.Add(ctl);
                        }
                    }
                }

                if (pan_middlepanel.Controls.Count == 0)
                {
                    if (pan_rightpanel != null && pan_rightpanel.Controls.Count > 0)
                    {
                        foreach (Control c in new System.Collections.ArrayList(pan_rightpanel.Controls))
                        {
                            ctl = c;
                            pan_rightpanel.Controls.Remove(ctl);
                            pan_middlepanel.Controls.Add(ctl);
                        }
                    }
                }

                // From one panel this asks for zero, which SetPanels ignores, leaving the single
                // left panel in place.
                this.SetPanels(this.activepanels - 1);
            }
        }

        /// <summary>
        /// Moves the panels between the container and the splitters to get from the layout in
        /// activepanels to the requested one, then records the new count. A request other than 1, 2
        /// or 3, or equal to the current count, changes nothing. Each branch first takes panels out
        /// of the splitter halves they sit in before putting them directly into the container or
        /// into another half.
        /// </summary>
        public void SetPanels(int i_panels)
        {
            // Matched by EndInit at the end of the method; both run on every path, including those
            // that change nothing.
            this.BeginInit();

            #region Enkel
            // From nothing on screen the panels are added straight into their final places.
            if (this.activepanels == 0)
            {
                if (i_panels == 1)
                {
                    this.Controls.Add(this.pan_leftpanel);
                    this.activepanels = 1;
                }
                else if (i_panels == 2)
                {
                    this.Controls.Add(this.ctl_main_splitcontainer);
                    this.ctl_main_splitcontainer.Panel1.Controls.Add(this.pan_leftpanel);
                    this.ctl_main_splitcontainer.Panel2.Controls.Add(this.pan_middlepanel);
                    this.activepanels = 2;
                }
                else if (i_panels == 3)
                {
                    this.Controls.Add(this.ctl_main_splitcontainer);
                    this.ctl_main_splitcontainer.Panel1.Controls.Add(this.pan_leftpanel);
                    this.ctl_main_splitcontainer.Panel2.Controls.Add(this.ctl_list_det_splitter);
                    this.ctl_list_det_splitter.Panel1.Controls.Add(pan_middlepanel);
                    this.ctl_list_det_splitter.Panel2.Controls.Add(this.pan_rightpanel);
                    this.activepanels = 3;
                }
            #endregion

            #region pan_leftpanel
            }
            else if (this.activepanels == 1)
            {                
                if (i_panels == 1)
                {
                    // Do nothing
                }
                else if (i_panels == 2)
                {
                    // The left panel leaves the container before it is put into the main
                    // splitter's first half.
                    this.Controls.Remove(this.pan_leftpanel);
                    this.Controls.Add(this.ctl_main_splitcontainer);                   
                    this.ctl_main_splitcontainer.Panel1.Controls.Add(this.pan_leftpanel);
                    this.ctl_main_splitcontainer.Panel2.Controls.Add(this.pan_middlepanel);
                    this.activepanels = 2;
                }
                else if (i_panels == 3)
                {
                    this.Controls.Remove(this.pan_leftpanel);
                    this.Controls.Add(this.ctl_main_splitcontainer);
                    this.ctl_main_splitcontainer.Panel1.Controls.Add(this.pan_leftpanel);
                    this.ctl_main_splitcontainer.Panel2.Controls.Add(this.ctl_list_det_splitter);
                    this.ctl_list_det_splitter.Panel1.Controls.Add(pan_middlepanel);
                    this.ctl_list_det_splitter.Panel2.Controls.Add(this.pan_rightpanel);
                    this.activepanels = 3;
                }
            #endregion
                
            #region pan_middlepanel
            }
            else if (this.activepanels == 2) 
            {
                if (i_panels == 1)
                {
                    // Back to one panel: both panels leave the splitter and the splitter leaves
                    // the container before the left panel is added directly.
                    this.ctl_main_splitcontainer.Panel2.Controls.Remove(this.pan_middlepanel);
                    this.ctl_main_splitcontainer.Panel1.Controls.Remove(this.pan_leftpanel);
                    this.Controls.Remove(this.ctl_main_splitcontainer);
                    this.Controls.Add(this.pan_leftpanel);
                    this.activepanels = 1;
                }
                else if (i_panels == 2)
                {
                    // Do nothing
                }
                else if (i_panels == 3)
                {               
                    // The middle panel moves from the main splitter into the inner splitter, which
                    // takes its place in the right half.
                    this.ctl_main_splitcontainer.Panel2.Controls.Remove(this.pan_middlepanel);
                    this.ctl_main_splitcontainer.Panel2.Controls.Add(this.ctl_list_det_splitter);
                    this.ctl_list_det_splitter.Panel1.Controls.Add(this.pan_middlepanel);
                    this.ctl_list_det_splitter.Panel2.Controls.Add(this.pan_rightpanel);
                    this.activepanels = 3;
                }
            #endregion

            #region pan_rightpanel
            }
            else if (this.activepanels == 3)
            {
                if (i_panels == 1)
                {
                    // Collapsing to one panel unwinds the nesting from the inside out, leaving
                    // only the left panel in the container; the middle and right panels stay in
                    // their fields with their content.
                    this.ctl_list_det_splitter.Panel1.Controls.Remove(this.pan_middlepanel);
                    this.ctl_list_det_splitter.Panel2.Controls.Remove(this.pan_rightpanel);
                    this.ctl_main_splitcontainer.Panel2.Controls.Remove(this.ctl_list_det_splitter);
                    this.ctl_main_splitcontainer.Panel1.Controls.Remove(this.pan_leftpanel);
                    this.Controls.Remove(this.ctl_main_splitcontainer);
                    this.Controls.Add(this.pan_leftpanel);
                    this.activepanels = 1;
                }
                else if (i_panels == 2)
                {
                    // The inner splitter is removed and the middle panel goes back into the main
                    // splitter's right half; the right panel stays detached with its content.
                    this.ctl_list_det_splitter.Panel1.Controls.Remove(this.pan_middlepanel);
                    this.ctl_list_det_splitter.Panel2.Controls.Remove(this.pan_rightpanel);
                    this.ctl_main_splitcontainer.Panel2.Controls.Remove(this.ctl_list_det_splitter);
                    this.ctl_main_splitcontainer.Panel2.Controls.Add(this.pan_middlepanel);
                    this.activepanels = 2;
                }
                else if (i_panels == 3)
                {
                    // Do nothing
                }
            }
            #endregion

            this.EndInit();
        }

        /// <summary>
        /// Like ActiveModule, needs nav_main to exist.
        /// </summary>
        public void SetModule(string s_module)
        {
            this.nav_main.SetActiveModule(s_module);
        }

        public string TimeMessage
        {
            get
            {
                return timemessage + this.nav_main.TimeMessage;
            }
        }

        /// <summary>
        /// Passes on the navigator's sender and arguments unchanged, so handlers see the navigator,
        /// not this container, as sender.
        /// </summary>
        private void nav_main_jtnavtreeupdated(object sender, EventArgs e)
        {
            if (jtnavigatorchanged != null)
            {
                jtnavigatorchanged(sender, e);
            }
        }

        /// <summary>
        /// Only the Font event is handled. Small, Medium and Large set the shared
        /// cJTFonts.JTFontSize, which every other reader of cJTFonts sees too, and give the header
        /// that size plus 6. Any other parameter leaves the size as it was but still reapplies the
        /// panel fonts.
        /// </summary>
        public void SetFont(string sevent, string sparam)
        {
            switch (sevent)
            {
                case "Font":

                    if (sparam == "Small") 
                    { 
                        cJTFonts.JTFontSize= 8; 
                        this.lab_headermiddle.Font = cJTFonts.JTBoldFont(14);  
                    }
                    else if (sparam == "Medium") 
                    { 
                        cJTFonts.JTFontSize = 10;
                        this.lab_headermiddle.Font = cJTFonts.JTBoldFont(16);  
                    }
                    else if (sparam == "Large")
                    { 
                        cJTFonts.JTFontSize = 12;
                        this.lab_headermiddle.Font = cJTFonts.JTBoldFont(18);  
                    }

                    // The three panels are given cJTFonts.JTFont again so they take whatever it
                    // returns after the size change.
                    this.pan_leftpanel.Font = cJTFonts.JTFont;
                    this.pan_middlepanel.Font = cJTFonts.JTFont;
                    this.pan_rightpanel.Font = cJTFonts.JTFont;

                    break;
                default :
                    break;
            }
        }



    }
}
