/*
 * Builds a per-cause summary of work orders and hours into a DataSet that is exposed through
 * DSData. The constructor turns the report parameters into one shared SQL filter on job start
 * date, responsible department and executing department. It then reads the causes and, for each
 * one, runs a count query and an hours-sum query through the connection. A final row with an empty
 * cause repeats both queries without a cause filter. Any query error is thrown and shown as a
 * message, so ds stays null.
 */
using System;
using JTDBConn;
using JTUserMessage;
using System.Data;
using System.Collections;
using JTLib;

namespace WELDEBEX
{
	public class cAOandHoursPerCause
	{
		private cDBConn			activeconn		= null;
		private	DataSet			ds;
		/// <summary>
		/// Returns null if the constructor hit an error, because ds is only assigned after every
		/// query has succeeded.
		/// </summary>
		public DataSet DSData 
		{
			get 
			{ 
				return ds;
			}
		}
		public cAOandHoursPerCause(cDBConn conn, ArrayList a_w, ArrayList a_s)
		{
			string s = "OK";
			
			try
			{
				cReportParams rp = new cReportParams(a_w, a_s);

				// The always-true base lets the queries append "and " + s_where even when no
				// parameter is set.
				string s_where = "(1 = 1)";

				if (rp.FraDatoExist) // Fradato
				{
					// Dates are compared as Julian day numbers, so the time of day in
					// pabegynt_dato is ignored and a job started late on the last day still meets
					// the TilDato bound.
					s_where = cFunctions.AddAnd(s_where, " to_number(to_char(j.pabegynt_dato,'J')) >= to_number(to_char(to_date('" + rp.FraDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) ");
				}
				if (rp.TilDatoExist) // Tildato
				{
					s_where = cFunctions.AddAnd(s_where, " to_number(to_char(j.pabegynt_dato,'J')) <= to_number(to_char(to_date('" + rp.TilDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) ");
				}
				// A lone "%" means no department filter.
				if (rp.AnsvAvd.Length > 0 && rp.AnsvAvd!="%")
				{
					string s_avd = rp.AnsvAvd;
					// The operator is chosen first, and s_avd is read only afterwards because it
					// is passed by ref and may be rewritten.
					string s_where_op = cFunctions.GetWhereOperator(ref s_avd);
					s_where = cFunctions.AddAnd(s_where, " j.jobbkat_k " + s_where_op + " '" + s_avd.Replace("'", "''") + "'");
				}
				if (rp.UtfAvd.Length > 0 && rp.UtfAvd!="%")
				{
					string s_utfavd = rp.UtfAvd;
					string s_where_op = cFunctions.GetWhereOperator(ref s_utfavd);
					s_where = cFunctions.AddAnd(s_where, " j.utf_avd " + s_where_op + " '" + s_utfavd.Replace("'", "''") + "'");
				}

				System.Data.DataSet ds_causes = new System.Data.DataSet();

				// Causes with status 'I' are left out, and the description column follows the
				// language suffix.
				string sql_td = "select arsak_k, beskrivelse_" + cStartData.LangSuffix + " from t124arsak where status_k <> 'I' order by 1";
				s = conn.GetDataSet(ref ds_causes, "t124arsak", sql_td);
				if (s != "OK") 
				{
					throw new cDBException(s);
				}
	
				DataTable t_td = new DataTable("percause");
				t_td.Columns.Add("arsak_k");
				t_td.Columns.Add(new DataColumn("no_of_wo", typeof(int)));
				t_td.Columns.Add(new DataColumn("est_hours", typeof(double)));
				t_td.Columns.Add(new DataColumn("act_hours", typeof(double)));
				DataRow r;
				DataRow tr;
                foreach(DataRow dr in ds_causes.Tables["t124arsak"].Rows)
                {
					r = t_td.NewRow();
					string arsak = dr["arsak_k"].ToString();
					r["arsak_k"] = arsak;

					// Only jobs with systemstatus 'L' are counted, and quotes in the cause are
					// doubled.
					string sql_no_of_wo = "select count(*) from t24jobb_historikk j where j.systemstatus = 'L' and j.arsak_k = '" + arsak.Replace("'", "''") + "' and " + s_where;
					string  s_no_of_wo = "0";

					s = conn.GetText(sql_no_of_wo, ref s_no_of_wo);
					if (s != "OK") 
					{
						throw new cDBException(s);
					}
					r["no_of_wo"] = s_no_of_wo;

					DataTable t_hours = new DataTable();
					// An aggregate without GROUP BY returns one row, and nvl turns empty sums into
					// 0, so Rows[0] below always exists.
					string sql_hours = "select nvl(sum(timer),0) timer, nvl(sum(timer_est),0) timer_est from t135ressurser r, t24jobb_historikk j where r.objectid = j.objectid and r.restype in ('P') and j.systemstatus = 'L' and j.arsak_k = '" + arsak.Replace("'", "''") + "' and " + s_where;
					s = conn.GetDataTable(ref t_hours, sql_hours);
					if (s != "OK") 
					{
						throw new cDBException(s);
					}

					r["est_hours"] = t_hours.Rows[0]["timer_est"].ToString();
					r["act_hours"] = t_hours.Rows[0]["timer"].ToString();

					t_td.Rows.Add (r);
				}

				// All potential causes
				tr = t_td.NewRow();
				// The empty cause marks the totals row, which can exceed the sum of the rows above
				// because it also counts jobs whose cause is not listed.
				tr["arsak_k"] = "";

				string sql_no_of_wo_all = "select count(*) from t24jobb_historikk j where j.systemstatus = 'L' and " + s_where;
				string  s_no_of_wo_all = "0";

				s = conn.GetText(sql_no_of_wo_all, ref s_no_of_wo_all);
				if (s != "OK") 
				{
					throw new cDBException(s);
				}
				tr["no_of_wo"] = System.Convert.ToInt32(s_no_of_wo_all);

				DataTable t_hours_all = new DataTable();
				string sql_hours_all = "select nvl(sum(timer),0) timer, nvl(sum(timer_est),0) timer_est from t135ressurser r, t24jobb_historikk j where r.objectid = j.objectid and r.restype in ('P') and j.systemstatus = 'L' and " + s_where;
				s = conn.GetDataTable(ref t_hours_all, sql_hours_all);
				if (s != "OK") 
				{
					throw new cDBException(s);
				}

				tr["est_hours"] = t_hours_all.Rows[0]["timer_est"].ToString();
				tr["act_hours"] = t_hours_all.Rows[0]["timer"].ToString();

				t_td.Rows.Add (tr);

				ds = new System.Data.DataSet();
				ds.Tables.Add(t_td);
			}
			catch(cDBException dbe)
			{
				cUserMessage.ShowMessage(dbe.JTMessage);
			}
			catch(Exception eg)
			{
				cUserMessage.ShowMessage(eg.Message);
			}

		}
	}
}
