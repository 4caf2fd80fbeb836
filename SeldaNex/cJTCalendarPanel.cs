/*
 * Shows a scheduler control filling a home panel under a large bold header. The constructor stores
 * the calendar event and parameter and builds the panel once. UpdatePanel then either forwards
 * events to the live scheduler, moves its date range, or throws it away and rebuilds it from the
 * stored event and parameter.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;


using WELDEBEX;
using JTLib;
using SeldaNex;
using JTDBConn;
using JTWin32;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    /// <summary>
    /// Calendar in home item
    /// </summary>
    public class cJTCalendarPanel : cJTHomeItem
    {
        /// <summary>
        /// Event on navigator items
        /// </summary>
        public event EventHandler homeitemclick;

        /// <summary>
        /// Scheduler hosted in homeitempanel; it is replaced on each "Refresh" update.
        /// </summary>
        cJTScheduler sch;
        /// <summary>
        /// Calendar parameter kept from the constructor; used again when rebuilding and as the
        /// argument of the "ShowResources" event.
        /// </summary>
        string s_calt;
        /// <summary>
        /// Calendar event kept from the constructor so a rebuild recreates the same view.
        /// </summary>
        string s_calevent;

        #region private methods

        private void CreateMyCalendarPanel(string s_event, string s_param)
        {
            this.homeitemheader = new cJTLabel();
            this.homeitemheader.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.homeitemheader.Height = 40;
            this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
            this.homeitemheader.Text = " " + usr_qry.QueryName;

            this.homeitempanel = new cJTPanelControl();
            this.homeitempanel.Tag = usr_qry.ObjectID;

            // The view is first anchored at the current date and time.
            sch = new cJTScheduler(this.activeconn, s_event, s_param, System.DateTime.Now, null);

            // If the scheduler disposed itself while being built, it is never docked or added, and
            // the panel stays empty.
            if (sch.IsDisposed)
            {
                return;
            }

            sch.Dock = DockStyle.Fill;
            this.homeitempanel.Controls.Add(sch);
            sch.RefreshView();
        }

        #endregion

        /// <summary>
        /// Event to force rebuild of panel
        /// </summary>
        /// <param name="s_event">Event that will trigger an update</param>
        /// <param name="s_param">Parameter defining event type</param>
        /// <param name="conn">cDBConn to database</param>
        public override void UpdatePanel(string s_event, string s_param, cDBConn conn)
        {
            WELDEBEX.cJTEventArgs ev = null;
            // s_param is tested before s_event, so these two values are forwarded to the scheduler
            // whatever s_event holds.
            if (s_param == "RegMyResUse")
            {
                ev = new WELDEBEX.cJTEventArgs(s_param);
                this.sch.PerformEvent(ev);
            }
            else if (s_param == "CalendarItemAdded")
            {
                ev = new WELDEBEX.cJTEventArgs(s_param);
                this.sch.PerformEvent(ev);
            }
            else
            {
                if (s_event=="Refresh")
                {
                    // The old scheduler is detached from the panel before it is disposed, so the
                    // panel never holds a disposed child.
                    this.homeitempanel.Controls.Remove(this.sch);
                    this.sch.Dispose();
                    this.sch = null;
                    // The rebuild uses the stored constructor values, not this call's arguments.
                    this.sch = new cJTScheduler(this.activeconn, this.s_calevent, this.s_calt, System.DateTime.Now, null);

                    if (sch.IsDisposed)
                    {
                        return;
                    }

                    this.sch.Dock = DockStyle.Fill;
                    this.homeitempanel.Controls.Add(this.sch);
                    sch.RefreshView();
                }
                else if (s_event == "LoadCalendar")
                {
                    // Widens the loaded range to one year on each side of now, e.g. 365 days back
                    // through 365 days ahead, using the connection passed in.
                    this.sch.SetInterval(System.DateTime.Now.AddDays(-365), System.DateTime.Now.AddDays(365), conn);
                }
                else
                {
                    // Any other event shows resources for the stored calendar parameter; the
                    // incoming s_param is not used here.
                    ev = new WELDEBEX.cJTEventArgs("ShowResources", s_calt);
                    this.sch.PerformEvent(ev);
                }
            }
        }

        /// <summary>
        /// Perform given event
        /// </summary>
        /// <param name="s_event"></param>
        public override void PerformEvent(string s_event)
        {
            WELDEBEX.cJTEventArgs ev = new WELDEBEX.cJTEventArgs(s_event);
            this.sch.PerformEvent(ev);
        }

        /// <summary>
        /// Name of JTScheduler object
        /// </summary>
        public override string Name
        {
            get
            {
                return "ResCalendar";
            }
        }

 
        #region public constructors

        /// <summary>
        /// Constructor for cJTCalendarPanel
        /// </summary>
        public cJTCalendarPanel(cDBConn conn, cUserQuery qry, string s_type, string s_event, string s_param)
        {
            // These fields must be set before CreateMyCalendarPanel, which reads usr_qry and
            // activeconn.
            activeconn = conn;
            this.s_paneltype = s_type;
            this.s_calt = s_param;
            this.s_calevent = s_event;
            this.usr_qry = qry;
            this.CreateMyCalendarPanel(this.s_calevent, this.s_calt);
        }
 
        #endregion
 
    }
}
