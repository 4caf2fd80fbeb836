/*
 * Shows a web page in a home panel. A header carries the query name, and a cJTWebBrowser filling
 * the panel navigates to the URL given to the constructor. UpdatePanel has no body, so panel
 * updates do not reload the page.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.Data;


using FDVSQL;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{
	public class cJTMyWebPanel : cJTHomeItem
	{
		public event EventHandler homeitemclick;

		public cJTMyWebPanel(DatabaseHandler conn, cUserQuery qry, string s_type, string s_url)
		{
			activeconn = conn;
			s_paneltype = s_type;
			usr_qry = qry;
			CreateMyWebPanel(s_url);
		}

		private void CreateMyWebPanel(string s_url)
		{
			this.homeitemheader = new cJTLabel();
			this.homeitemheader.AutoSizeMode = LabelAutoSizeMode.None;
			this.homeitemheader.Height = 40;
			this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
			this.homeitemheader.Text = " " + this.usr_qry.QueryName;

			this.homeitempanel = new cJTPanelControl();
			this.homeitempanel.Tag = usr_qry.ObjectID;

			cJTWebBrowser wb = new cJTWebBrowser();
			wb.Dock = DockStyle.Fill;
			this.homeitempanel.Controls.Add(wb);
			// Navigation starts after the browser has been docked and added to the panel.
			wb.JTNavigate(s_url);
		}

		public override void UpdatePanel(string s_event, string s_param, DatabaseHandler conn)
		{
		}
	}
}
