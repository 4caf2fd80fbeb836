using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace QuadaNix
{
	/// <summary>
	/// Documentation of the database: every table of the schema with its columns (type, length,
	/// nullable) from the data dictionary, in a grid that can be written to a tab-separated file in
	/// the temp folder.
	/// </summary>
	public class DatabaseDokumentasjon : XtraForm
	{
		private DatabaseHandler activeconn;
		private GridControl grd_columns;
		private DataTable dt_columns;

		public DatabaseDokumentasjon(DatabaseHandler conn)
		{
			activeconn = conn;
			this.Text = "Databasedokumentasjon";
			this.Size = new System.Drawing.Size(900, 650);
			this.StartPosition = FormStartPosition.CenterParent;

			grd_columns = new GridControl();
			grd_columns.Dock = DockStyle.Fill;
			this.Controls.Add(grd_columns);

			SimpleButton btn_save = new SimpleButton();
			btn_save.Text = "Lagre til fil";
			btn_save.Dock = DockStyle.Bottom;
			btn_save.Click += new EventHandler(btn_save_Click);
			this.Controls.Add(btn_save);

			dt_columns = new DataTable("columns");
			string s_ret = activeconn.GetDataTable(dt_columns, "select table_name, column_name, data_type, data_length, nullable from user_tab_columns order by table_name, column_id");
			if (s_ret != "OK")
			{
				cUserMessage.ShowMessage(s_ret);
			}
			grd_columns.DataSource = dt_columns;
		}

		private void btn_save_Click(object sender, EventArgs e)
		{
			string s_file = Path.Combine(cStartData.JTTempPath, "databasedokumentasjon.txt");
			using (StreamWriter sw = new StreamWriter(s_file))
			{
				foreach (DataRow dr in dt_columns.Rows)
				{
					sw.WriteLine(string.Join("\t", Array.ConvertAll(dr.ItemArray, o => o.ToString())));
				}
			}
			cUserMessage.ShowMessage(s_file);
		}
	}
}
