using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

using CommonLibraries.DatabaseManager;
using FDVLib;
using SeldaNex;

namespace QuadaNix
{
	/// <summary>
	/// The gross areas (BTA) of the building zones as the HyperDoc drawings hold them: the zones
	/// (level_5) of the HyperDoc database named by the HyperDocConnectString parameter, with the
	/// zone code of this program (level_5_isyid), floor, name and area. Without that database it
	/// says that it cannot be reached.
	/// </summary>
	public class BTAFromHyperDoc : XtraUserControl
	{
		private GridControl grd_areas;
		private cJTLabel lab_message;
		private DatabaseHandler hyperDocDb;

		public BTAFromHyperDoc()
		{
			grd_areas = new GridControl();
			grd_areas.Dock = DockStyle.Fill;
			Controls.Add(grd_areas);
			lab_message = new cJTLabel();
			lab_message.Dock = DockStyle.Top;
			lab_message.Visible = false;
			Controls.Add(lab_message);

			string s_connect = cStartData.GetJTParameter("HyperDocConnectString");
			if (s_connect != null && s_connect.Length > 0)
			{
				hyperDocDb = new DatabaseHandler(s_connect, "OLEDB", "SQLServer");
			}
			RefreshGrid();
		}

		/// <summary>
		/// Reads the zones again from HyperDoc.
		/// </summary>
		public void RefreshGrid()
		{
			string s_ret = "NOCONNECTION";
			DataTable dt = new DataTable("level_5");
			if (hyperDocDb != null && hyperDocDb.DatabaseStatus() == "OK")
			{
				s_ret = hyperDocDb.GetDataTable(dt, "select level_4_id, level_5_isyid, level_5_name, level_5_area from level_5 order by level_4_id, level_5_name");
			}
			if (s_ret == "OK")
			{
				grd_areas.DataSource = dt;
				lab_message.Visible = false;
			}
			else
			{
				grd_areas.DataSource = null;
				lab_message.Text = "HyperDoc-databasen kan ikke nås" + (s_ret == "NOCONNECTION" ? "" : " (" + s_ret + ")");
				lab_message.Visible = true;
			}
		}
	}
}
