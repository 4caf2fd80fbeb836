/*
 * Copies a fixed list of property tables from a second database, reached with the user, password
 * and database typed into the form, into the active database. The click handler opens that
 * connection, then for each checked table calls TransferTable and writes the inserted row count or
 * the database error into the log. TransferTable reads all source rows and copies the columns that
 * both databases share into a table built for this database. It then looks up that table's key
 * columns and inserts the rows, committing each table separately.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace QuadaNix
{
	/// <summary>
	/// Transfers the property register from an ISY Eiendom database (user, password and database
	/// typed in) into this database: for each checked table the rows are read there and inserted
	/// here with this database's columns. A row whose key already stands here stops the transfer
	/// of its table with the key shown; the database that cannot be reached is reported.
	/// </summary>
	public class KopierISYETilFENRIVIO : XtraForm
	{
		/// <summary>
		/// The checklist items are added in this order, and the click handler pairs list item i
		/// with a_tables[i].
		/// </summary>
		private static readonly string[] a_tables = { "pro", "proground", "probld", "probldfloor", "probldzone", "probldrom", "proland" };

		private TextEdit txb_user;
		private TextEdit txb_pwd;
		private TextEdit txb_db;
		private CheckedListBoxControl list_tables;
		private MemoEdit mem_log;

		public KopierISYETilFENRIVIO()
		{
			this.Text = "Overfør eiendomsregister fra ISY Eiendom";
			this.Size = new System.Drawing.Size(520, 520);
			this.StartPosition = FormStartPosition.CenterParent;

			// Each field is a label plus a text box at x 200, stacked 30 pixels apart from the
			// given top.
			txb_user = AddField("ISY Eiendom brukernavn", 10);
			txb_pwd = AddField("ISY Eiendom passord", 40);
			txb_pwd.Properties.PasswordChar = '*';
			txb_db = AddField("ISY Eiendom database", 70);

			list_tables = new CheckedListBoxControl();
			list_tables.Location = new System.Drawing.Point(10, 105);
			list_tables.Size = new System.Drawing.Size(200, 160);
			foreach (string s_table in a_tables)
			{
				list_tables.Items.Add(s_table, true);
			}
			this.Controls.Add(list_tables);

			SimpleButton btn_transfer = new SimpleButton();
			btn_transfer.Text = "Overfør";
			btn_transfer.Location = new System.Drawing.Point(230, 105);
			btn_transfer.Click += new EventHandler(btn_transfer_Click);
			this.Controls.Add(btn_transfer);

			mem_log = new MemoEdit();
			mem_log.Location = new System.Drawing.Point(10, 280);
			mem_log.Size = new System.Drawing.Size(480, 180);
			mem_log.Properties.ReadOnly = true;
			this.Controls.Add(mem_log);
		}

		private TextEdit AddField(string s_label, int i_top)
		{
			LabelControl lab = new LabelControl();
			lab.Text = s_label;
			lab.Location = new System.Drawing.Point(10, i_top + 3);
			this.Controls.Add(lab);
			TextEdit txb = new TextEdit();
			txb.Location = new System.Drawing.Point(200, i_top);
			txb.Width = 290;
			this.Controls.Add(txb);
			return txb;
		}

		private void btn_transfer_Click(object sender, EventArgs e)
		{
			// Only user, database and password come from the form; the provider type and provider
			// are the same as this application's.
			DatabaseHandler isyeconn = new DatabaseHandler(txb_user.Text, txb_db.Text, txb_pwd.Text, cStartData.DBProviderType, cStartData.DBProvider);
			// Nothing is transferred unless the status is "OK"; otherwise that status text is
			// shown.
			if (isyeconn.DatabaseStatus() != "OK")
			{
				cUserMessage.ShowMessage("ISY Eiendom: " + isyeconn.DatabaseStatus());
				return;
			}
			string s_log = "";
			for (int i = 0; i < a_tables.Length; i++)
			{
				string s_table = a_tables[i];
				if (list_tables.Items[i].CheckState != CheckState.Checked)
					continue;
				try
				{
					s_log += s_table + ": " + TransferTable(isyeconn, s_table) + Environment.NewLine;
				}
				catch (DatabaseException dbe)
				{
					// A failing table gets Rollback on the active connection and its message in
					// the log, and the loop goes on with the next table.
					ActiveDatabase.DatabaseHandler.Rollback();
					s_log += s_table + ": " + dbe.DatabaseMessage + Environment.NewLine;
				}
			}
			// The log is replaced on each click, not appended.
			mem_log.Text = s_log;
		}

		/// <summary>
		/// Returns the number of rows inserted.
		/// </summary>
		private int TransferTable(DatabaseHandler isyeconn, string s_table)
		{
			DataTable dt_source = new DataTable(s_table);
			// Any status other than "OK" becomes a DatabaseException carrying that text, which the
			// click handler logs.
			string s_ret = isyeconn.GetDataTable(dt_source, "select * from " + s_table);
			if (s_ret != "OK")
			{
				throw new DatabaseException(s_ret);
			}
			DataSet ds = new DataSet();
			DataTable dt_target = HelpClasses.CreateDataTable(s_table);
			if (dt_target == null)
			{
				// A table this database cannot describe is reported with its own name as the
				// message.
				throw new DatabaseException(s_table);
			}
			ds.Tables.Add(dt_target);
			foreach (DataRow dr in dt_source.Rows)
			{
				DataRow newrow = dt_target.NewRow();
				foreach (DataColumn dc in dt_target.Columns)
				{
					// Target columns missing from the source keep the new row's default value.
					if (dt_source.Columns.Contains(dc.ColumnName))
						newrow[dc.ColumnName] = dr[dc.ColumnName];
				}
				dt_target.Rows.Add(newrow);
			}
			List<string> pkfields = new List<string>();
			DataSet dspk = new DataSet();
			// Key columns are looked up by upper-cased table name in position order, then
			// lower-cased to match column names; "probld" is queried as "PROBLD".
			ActiveDatabase.DatabaseHandler.NewSelectCommand("select column_name from isyfdvtabpkfields where table_name = ? order by position");
			ActiveDatabase.DatabaseHandler.NewParameterValue("Select", "table_name", "varchar2", 30, s_table.ToUpper());
			ActiveDatabase.DatabaseHandler.GetDataSetForSelectCommand(dspk, "pk");
			foreach (DataRow drpk in dspk.Tables["pk"].Rows)
			{
				pkfields.Add(drpk[0].ToString().ToLower());
			}
			// With no key columns found, null is passed instead of an empty list.
			HelpClasses.InsertIntoTable(ds, s_table, s_table, pkfields.Count > 0 ? pkfields : null, null);
			// Each table is committed on its own, so tables done before a later failure stay
			// inserted.
			ActiveDatabase.DatabaseHandler.Commit();
			return dt_target.Rows.Count;
		}
	}
}
