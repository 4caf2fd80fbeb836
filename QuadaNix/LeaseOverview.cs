using System;
using System.Drawing;
using DevExpress.XtraEditors;

using FDVLib;
using SeldaNex;

namespace QuadaNix
{
	/// <summary>
	/// Summary of the lease contracts for the home page: one line per count (contracts being
	/// invoiced, contracts ending within three months, rent regulations due within three months
	/// and not yet approved).
	/// </summary>
	public class LeaseOverview : XtraUserControl
	{
		private static readonly string[] a_links = { "Kontrakter som faktureres", "Kontrakter som løper ut innen tre måneder", "Reguleringer innen tre måneder, ikke godkjent" };

		private cJTLabel[] lla_links;

		public LeaseOverview()
		{
			lla_links = new cJTLabel[a_links.Length];
			for (int i = 0; i < lla_links.Length; i++)
			{
				lla_links[i] = new cJTLabel();
				lla_links[i].Location = new Point(10, 10 + i * 25);
				lla_links[i].AutoSize = true;
				Controls.Add(lla_links[i]);
			}
			UpdateLinks();
		}

		/// <summary>
		/// Counts again and shows each line as "text: count". "Within three months" is within 91
		/// days from today.
		/// </summary>
		public void UpdateLinks()
		{
			string s_today = isyDBC.isyDateToIntNow();
			string[] a_sql = {
				"select count(*) from lealease, leastatus where lealease.lea_status = leastatus.lea_status and leastatus.invoice_flag = -1",
				"select count(*) from lealease where " + isyDBC.isyDateToInt("lealease.rent_end_date") + " between " + s_today + " and " + s_today + " + 91",
				"select count(*) from rent_update_approval where " + isyDBC.isyDateToInt("rent_update_approval.next_rent_update_date") + " < " + s_today + " + 91 and " + isyDBC.isyNvl("rent_update_approval.rent_update_approved", "0") + " = 0" };
			for (int i = 0; i < lla_links.Length; i++)
			{
				lla_links[i].Text = a_links[i] + ": " + HelpClasses.GetDBInt(a_sql[i]).ToString();
			}
		}
	}
}
