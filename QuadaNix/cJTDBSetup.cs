using System;
using System.Drawing;
using DevExpress.XtraEditors;

using CommonLibraries.DatabaseManager;
using FDVLib;

namespace QuadaNix
{
	/// <summary>
	/// The database setup page of the administration: the connection the program runs on
	/// (database, user, schema owner, provider) and its state, read-only.
	/// </summary>
	public class cJTDBSetup : XtraUserControl
	{
		public cJTDBSetup()
		{
			DatabaseHandler conn = ActiveDatabase.DatabaseHandler;
			string[,] a_fields = {
				{ "Database", conn != null ? conn.DatabaseName : cStartData.JTDBName },
				{ "Bruker", conn != null ? conn.DatabaseUser : cStartData.JTUser },
				{ "Skjemaeier", cStartData.DBOwner },
				{ "Providertype", conn != null ? conn.ProviderType : cStartData.DBProviderType },
				{ "Provider", conn != null ? conn.Provider : cStartData.DBProvider },
				{ "Status", conn != null ? conn.DatabaseStatus() : "" } };
			for (int i = 0; i < a_fields.GetLength(0); i++)
			{
				LabelControl lab = new LabelControl();
				lab.Text = a_fields[i, 0] + ":";
				lab.Location = new Point(10, 15 + i * 30);
				Controls.Add(lab);

				TextEdit txb = new TextEdit();
				txb.Location = new Point(160, 12 + i * 30);
				txb.Width = 350;
				txb.EditValue = a_fields[i, 1];
				txb.Properties.ReadOnly = true;
				Controls.Add(txb);
			}
		}
	}
}
