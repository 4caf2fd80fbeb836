/*
 * Places a simple search control in a home panel, under a header that shows the query name. The
 * search id is passed to cSearch as its only parameter. When the id parses as an integer, it is
 * also used to look up the search module for the current application type in jtsokemoduler.
 * Searches run by the control are raised through homeitemclick to whoever subscribed to this
 * panel.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.Data;

using System.Data;

using FDVSQL;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix
{
	public class cJTMySearchPanel : cJTHomeItem
	{
		public event EventHandler homeitemclick;

		public cJTMySearchPanel(DatabaseHandler conn, cUserQuery qry, string s_type, string s_searchid)
		{
            activeconn = conn;
			s_paneltype = s_type;
			usr_qry = qry;
			CreateMySearchPanel(s_searchid);
		}

		private void CreateMySearchPanel(string s_searchid)
		{
			this.homeitemheader = new cJTLabel();
			this.homeitemheader.AutoSizeMode = LabelAutoSizeMode.None;
			this.homeitemheader.Height = 40;
			this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
			this.homeitemheader.Text = " " + this.usr_qry.QueryName;
			this.homeitempanel = new cJTPanelControl();
			this.homeitempanel.Tag = usr_qry.ObjectID;

			System.Collections.ArrayList a_param = new System.Collections.ArrayList();
			a_param.Add(s_searchid);

            string s_apptp = null;

            DataTable dt_tmp = new DataTable();
            int i_searchindex;
            // A non-numeric id skips the lookup and leaves s_apptp null, as does a failed query or
            // no matching row. For example, "12" queries fritekstindeks = 12 and takes sokemodul
            // from the first row returned.
            if (int.TryParse(s_searchid, out i_searchindex))
            {
                // The app type is null-coalesced and its quotes are doubled before it goes into
                // the SQL. The index is an int, so it needs no quoting.
                string s_tmp = "select sokemodul from jtsokemoduler where apptype = '" + (cStartData.JTAppType ?? "").Replace("'", "''") + "' and fritekstsok = 'J' and fritekstindeks = " + i_searchindex;
                if (this.activeconn.GetDataTable(dt_tmp, s_tmp) == "OK" && dt_tmp.Rows.Count > 0)
                {
                    s_apptp = dt_tmp.Rows[0]["sokemodul"].ToString();
                }
            }

			cSearch searchArea = new cSearch(this.activeconn, cStartData.JTAppType, "SimpSearch", null , a_param, s_apptp);

			if (searchArea != null) 
			{
				searchArea.jtperformsearch += new EventHandler(ctl_search_jtperformsearch);

				searchArea.SearchEvent = "PerformSearch_InModule";
				searchArea.TurnOffSearchHeader();
				searchArea.Dock = DockStyle.Fill;
				this.homeitempanel.Controls.Add(searchArea);
			}
		}

		private void ctl_search_jtperformsearch(object sender, EventArgs e)
		{
			// The search event is forwarded unchanged, and only when a handler is attached.
			if (homeitemclick != null) 
			{
				homeitemclick(sender, e);
			}
		}

        /// <summary>
        /// Updates leave the panel unchanged.
        /// </summary>
        public override void UpdatePanel(string s_event, string s_param, DatabaseHandler conn)
        {
        }
	}
}
