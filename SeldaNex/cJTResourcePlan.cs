using System;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;

namespace SeldaNex
{
	/// <summary>
	/// Resource plan: bars of estimated and used hours per staff category and week, from the daily
	/// PersCatUseTable summed by week. A used series is named "USED_" plus the category key.
	/// Double-clicking a bar raises jtchartclicked with the week ("yyyy-ww") as EventObject and the
	/// series name as EventParameter. Without staff categories the chart stays empty.
	/// </summary>
	public class cJTResourcePlan : ChartControl
	{
		public event System.EventHandler jtchartclicked = null;

		public cJTResourcePlan(DataTable dt_perskat, DateTime d_start, DateTime d_end, bool b_showest, cReportParams reppar)
		{
			RuntimeHitTesting = true;
			Dock = DockStyle.Fill;
			MouseDoubleClick += new MouseEventHandler(cJTResourcePlan_MouseDoubleClick);
			if (dt_perskat == null)
			{
				return;
			}
			try
			{
				// The week key is year, dash and the two-digit week of the configured calendar
				// rule, e.g. 2024-07; the window's click handler reads it back the same way.
				DataTable dt_week = new DataTable();
				dt_week.Columns.Add("uke", typeof(System.String));
				dt_week.Columns.Add("perskat_k", typeof(System.String));
				dt_week.Columns.Add("timer", typeof(System.Double));
				foreach (DataRow dr in new PersCatUseTable(dt_perskat, d_start, d_end, b_showest, reppar).Rows)
				{
					DateTime d_day = Convert.ToDateTime(dr["dato"]);
					string s_week = d_day.Year.ToString() + "-" + CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(d_day, cStartData.CalendarWeekRule, cStartData.DayOfWeek).ToString().PadLeft(2, '0');
					DataRow[] a_rows = dt_week.Select("uke = '" + s_week + "' and perskat_k = '" + dr["perskat_k"].ToString().Replace("'", "''") + "'");
					if (a_rows.Length > 0)
					{
						a_rows[0]["timer"] = Convert.ToDouble(a_rows[0]["timer"]) + Convert.ToDouble(dr["timer"]);
					}
					else
					{
						dt_week.Rows.Add(new object[] { s_week, dr["perskat_k"], dr["timer"] });
					}
				}
				DataSource = dt_week;
				SeriesDataMember = "perskat_k";
				SeriesTemplate.ArgumentDataMember = "uke";
				SeriesTemplate.ValueDataMembers.AddRange(new string[] { "timer" });
				SeriesTemplate.Label.Visible = false;
				ChartTitle ct = new ChartTitle();
				ct.Text = cJTApplicationText.GetUserMessage("ShowResourceUseFormTitle");
				Titles.Add(ct);
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		private void cJTResourcePlan_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			ChartHitInfo chit = CalcHitInfo(e.X, e.Y);
			SeriesPoint sp = chit.SeriesPoint;
			if (sp != null && jtchartclicked != null)
			{
				cJTEventArgs jta = new cJTEventArgs();
				jta.EventObject = sp.Argument;
				jta.EventParameter = ((Series)chit.Series).Name;
				jtchartclicked(this, jta);
			}
		}
	}
}
