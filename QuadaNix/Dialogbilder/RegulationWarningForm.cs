namespace QuadaNix.Dialogbilder
{
	using System;
	using System.Data;
	using System.Windows.Forms;
	using DevExpress.XtraEditors;
	using DevExpress.XtraGrid;
	using DevExpress.XtraGrid.Views.Grid;
	using CommonLibraries.DatabaseManager;
	using FDVLib;
	using FDVUserMessage;

	/// <summary>
	/// The coming rent regulations (rent_update_approval) of the leases. Mode 0 (regulation
	/// warning): those whose warning letter is not yet sent, with the warning approved and checked
	/// flags to tick. Mode 1 (rent update): those whose regulated rent is not yet approved, with
	/// the approved flag to tick. Save writes the flags; a double-click shows the lease's costs
	/// before and after the regulation (RegulationWarningDetailForm). The columns' captions, order
	/// and visibility are objektledetekster kategori RENT_UPDATE_APPROVAL's.
	/// </summary>
	public class RegulationWarningForm : XtraForm
	{
		private int i_mode;
		private GridControl grd_regulations;
		private GridView dgr_view;
		private DataTable dt_regulations;

		public RegulationWarningForm(int mode)
		{
			i_mode = mode;
			this.Text = cJTApplicationText.GetUserMessage(mode == 0 ? "RegulationWarning" : "RegulationRentUpdate");
			this.Size = new System.Drawing.Size(900, 600);

			grd_regulations = new GridControl();
			grd_regulations.Dock = DockStyle.Fill;
			this.Controls.Add(grd_regulations);

			SimpleButton btn_save = new SimpleButton();
			btn_save.Text = cJTApplicationText.GetUserMessage("Save");
			btn_save.Dock = DockStyle.Bottom;
			btn_save.Click += new EventHandler(btn_save_Click);
			this.Controls.Add(btn_save);

			GetRegulations();
			grd_regulations.ForceInitialize();
			dgr_view = (GridView)grd_regulations.MainView;
			InitiativeModule.Localization.FieldInfo.SetGridColumnsForCategory(dgr_view, "RENT_UPDATE_APPROVAL");
			dgr_view.DoubleClick += new EventHandler(dgr_view_DoubleClick);
		}

		private void GetRegulations()
		{
			string s_flags = i_mode == 0 ? "r.warning_approved, r.warning_checked" : "r.rent_update_approved";
			string s_where = i_mode == 0 ? "r.warning_sent_date is null" : isyDBC.isyNvl("r.rent_update_approved", "0") + " = 0";
			dt_regulations = new DataTable("rent_update_approval");
			string s_ret = ActiveDatabase.DatabaseHandler.GetDataTable(dt_regulations,
				"select r.rent_update_approval_id, l.lealease_id, l.lease_ident, l.description, r.next_rent_update_date, " + s_flags +
				" from rent_update_approval r inner join lealease l on r.lealease_id = l.lealease_id where " + s_where + " order by r.next_rent_update_date, l.lease_ident");
			if (s_ret != "OK")
			{
				cUserMessage.ShowMessage(s_ret);
			}
			grd_regulations.DataSource = dt_regulations;
		}

		private void dgr_view_DoubleClick(object sender, EventArgs e)
		{
			DataRow dr = dgr_view.GetDataRow(dgr_view.FocusedRowHandle);
			if (dr == null || dr["next_rent_update_date"] == DBNull.Value)
				return;
			using (RegulationWarningDetailForm frm = new RegulationWarningDetailForm(dr["lealease_id"].ToString(), Convert.ToDateTime(dr["next_rent_update_date"])))
			{
				frm.ShowDialog();
			}
		}

		/// <summary>
		/// Writes the flags of the changed rows, one parameterised update each.
		/// </summary>
		private void btn_save_Click(object sender, EventArgs e)
		{
			DatabaseHandler conn = ActiveDatabase.DatabaseHandler;
			string[] a_flags = i_mode == 0 ? new string[] { "warning_approved", "warning_checked" } : new string[] { "rent_update_approved" };
			foreach (DataRow dr in dt_regulations.Rows)
			{
				if (dr.RowState != DataRowState.Modified)
					continue;
				conn.NewUpdateCommand("update rent_update_approval set " + string.Join(" = ?, ", a_flags) + " = ? where rent_update_approval_id = ?");
				foreach (string s_flag in a_flags)
				{
					conn.NewParameterValue("Update", s_flag, "int", 0, dr[s_flag] == DBNull.Value ? (object)DBNull.Value : Convert.ToInt32(dr[s_flag]));
				}
				conn.NewParameterValue("Update", "rent_update_approval_id", "int", 0, Convert.ToInt32(dr["rent_update_approval_id"]));
				int i_rows = 0;
				string s_ret = conn.ExecuteUpdateSQL(ref i_rows);
				if (s_ret != "OK")
				{
					conn.Rollback();
					cUserMessage.ShowMessage(s_ret);
					return;
				}
			}
			conn.Commit();
			dt_regulations.AcceptChanges();
		}
	}
}
