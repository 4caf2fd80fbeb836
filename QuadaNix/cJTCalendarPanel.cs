/*
 * Hosts a cJTScheduler in a home item panel, under a header that shows the query name. The event
 * and parameter given to the constructor are kept in s_calevent and s_calt, so a "Refresh" can
 * rebuild the scheduler with the same settings. UpdatePanel checks s_param first and then s_event.
 * Depending on the values, it passes a request to the scheduler as cJTEventArgs, replaces the
 * scheduler, or widens its date interval. PerformEvent forwards any command string to the
 * scheduler and always returns "OK".
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.Data;

using FDVSQL;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{
	public class cJTCalendarPanel : cJTHomeItem
	{
		private cJTScheduler sch;
		private string s_calt;
		private string s_calevent;

		public event EventHandler homeitemclick;

		public override string Name
		{
			get { return "ResCalendar"; }
		}

		public cJTCalendarPanel(DatabaseHandler conn, cUserQuery qry, string s_type, string s_event, string s_param)
		{
            activeconn = conn;
			s_paneltype = s_type;
			s_calt = s_param;
			s_calevent = s_event;
			usr_qry = qry;
			CreateMyCalendarPanel(s_calevent, s_calt);
		}

        private void CreateMyCalendarPanel(string s_event, string s_param)
		{
			this.homeitemheader = new cJTLabel();
			this.homeitemheader.AutoSizeMode = LabelAutoSizeMode.None;
			this.homeitemheader.Height = 40;
			this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
			this.homeitemheader.Text = " " + this.usr_qry.QueryName;

			this.homeitempanel = new cJTPanelControl();
            this.homeitempanel.Tag = usr_qry.ObjectID;
			
			sch = new cJTScheduler(activeconn, s_event, s_param, DateTime.Now, null);
			// The scheduler is docked, added and refreshed only if it was not disposed during
			// construction; otherwise the panel is left without it.
			if (!sch.IsDisposed) 
			{
				sch.Dock = DockStyle.Fill;
				this.homeitempanel.Controls.Add(sch);
				sch.RefreshView();
			}
		}

		public override void UpdatePanel(string s_event, string s_param, DatabaseHandler conn)
		{
			cJTEventArgs ce_clicked = null;
			
			// s_param is checked before s_event, so "RegMyResUse" or "CalendarItemAdded" is passed
			// to the scheduler as the event name whatever s_event holds.
			if (s_param == "RegMyResUse") 
			{
				ce_clicked = new cJTEventArgs(s_param);
				sch.PerformEvent(ce_clicked);
			}
            else if (s_param == "CalendarItemAdded")
            {
                ce_clicked = new cJTEventArgs(s_param);
                sch.PerformEvent(ce_clicked);
            }
            else
            {
                if (s_event == "Refresh")
                {
                    // The old scheduler is taken off the panel before it is disposed. The new one
                    // is built from the stored constructor values, not from the s_event and
                    // s_param passed here.
                    this.homeitempanel.Controls.Remove(sch);

                    sch.Dispose();
                    sch = null;

                    sch = new cJTScheduler(activeconn, s_calevent, s_calt, DateTime.Now, null);
                    if (!sch.IsDisposed)
                    {
                        sch.Dock = DockStyle.Fill;
                        this.homeitempanel.Controls.Add(sch);
                        sch.RefreshView();
                    }
                }
                else if (s_event == "LoadCalendar")
                {
                    // Sets the interval from 365 days before now to 365 days after, using the conn
                    // passed in rather than activeconn. It returns without any further step.
                    this.sch.SetInterval(DateTime.Now.AddDays(-365), DateTime.Now.AddDays(365), conn);
                    return;
                }
                else
                {
                    // Any other event asks the scheduler to show resources for the stored
                    // parameter s_calt.
                    ce_clicked = new cJTEventArgs("ShowResources", s_calt);
                    sch.PerformEvent(ce_clicked);
                }
            }
		}

		public override string PerformEvent(string s_event)
		{
			sch.PerformEvent(new cJTEventArgs(s_event));
			return "OK";
		}
	}
}
