/*
 * Builds a home item that has only a header showing the query name and a panel tagged with the
 * query's object ID. Nothing is placed in the panel, and UpdatePanel has no body, so the panel
 * keeps the state it had after construction.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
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
	public class cJTExternalFormPanel : cJTHomeItem 
	{
		public event EventHandler homeitemclick;

		public cJTExternalFormPanel(DatabaseHandler conn, cUserQuery qry, string s_type, cObject.PanQuery qry_loc)
		{
            activeconn = conn;
			s_paneltype = s_type;
			usr_qry = qry;
			CreateExternalFormPanel(qry_loc);
		}

		private void CreateExternalFormPanel(cObject.PanQuery qry_loc)
		{
			this.homeitemheader = new cJTLabel();
			this.homeitemheader.AutoSizeMode = LabelAutoSizeMode.None;
			this.homeitemheader.Height = 40;
			this.homeitemheader.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
			this.homeitemheader.Text = " " + this.usr_qry.QueryName;
			
			this.homeitempanel = new cJTPanelControl();
            // The tag carries the query's object ID, as it does on the other home panels here.
            this.homeitempanel.Tag = usr_qry.ObjectID;
        }

        public override void UpdatePanel(string s_event, string s_param, DatabaseHandler conn)
        {
        }
    }
}
