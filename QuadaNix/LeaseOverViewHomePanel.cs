/*
 * Builds a home-screen panel with a header label showing the query's name above a LeaseOverview
 * control that fills the panel. The constructor stores the connection, panel type and query, then
 * calls CreateExternalFormPanel, which reads QueryName and ObjectID from that query. UpdatePanel
 * later refreshes the overview's links and ignores its event, parameter and connection arguments.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraWaitForm;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraBars.Ribbon.Handler;
using DevExpress.XtraBars;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
	public partial class LeaseOverViewHomePanel : cJTHomeItem
	{
		private LeaseOverview userControl;

		public event EventHandler homeitemclick;

		/// <summary>
		/// Refresh only refreshes the links of the embedded overview, and does nothing before the
		/// control exists.
		/// </summary>
		public override void UpdatePanel(string s_event, string s_param, DatabaseHandler conn)
		{
			if (userControl != null)
			{
				userControl.UpdateLinks();
			}
		}

		/// <summary>
		/// Header with the query's name over the embedded LeaseOverview.
		/// </summary>
		private void CreateExternalFormPanel()
		{
			this.homeitemheader = new cJTLabel();
			// With auto-sizing off, the label keeps the fixed height of 40 set next instead of
			// sizing to its text.
			this.homeitemheader.AutoSizeMode = LabelAutoSizeMode.None;
			this.homeitemheader.Height = 40;
			this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
			this.homeitemheader.Text = " " + this.usr_qry.QueryName;

			this.homeitempanel = new cJTPanelControl();
			this.homeitempanel.Tag = usr_qry.ObjectID;

			userControl = new LeaseOverview();
			userControl.Dock = DockStyle.Fill;
			this.homeitempanel.Controls.Add(userControl);
		}

		public LeaseOverViewHomePanel(DatabaseHandler conn, cUserQuery qry, string s_type)
		{
			activeconn = conn;
			s_paneltype = s_type;
			usr_qry = qry;
			// Must come after usr_qry is assigned, since building the panel reads the query's name
			// and object id.
			CreateExternalFormPanel();
		}
	}
}
