/*
 * Builds a report of work orders per cause. A single filter, made from the report parameters
 * (start-date range, responsible department and executing department), is stored in s_sqlGen and
 * added to every query. For each active cause the code counts job history rows with system status
 * 'L' and sums the actual and estimated hours of resources of type 'P' on those jobs. It then adds
 * a final row for jobs that have no cause. The results go into one table, "percause", exposed
 * through DSData. If any step fails, the error is shown to the user and DSData stays null.
 */
using System.Collections;
using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
	/// <summary>
	/// Summary description for cAOandHoursPerCause.
	/// </summary>
	public class cAOandHoursPerCause
	{
		DatabaseHandler activeconn;
		/// <summary>
		/// Stays null until every query in the constructor has succeeded.
		/// </summary>
		DataSet ds;

		public DataSet DSData 
		{ 
			get { return ds; }
		}

		public cAOandHoursPerCause(DatabaseHandler conn, ArrayList a_w, ArrayList a_s)
		{
			// Holds the status string from each database call; any value other than "OK" is error
			// text and is raised as a DatabaseException.
			string ret = "OK";

			try
			{
				// Extract parameters from where/sort arrays
				// ------------------------------------------------------------------------

				cReportParams crp = new cReportParams(a_w, a_s);

				// Create Where condition
				// --------------------------------------------------------------------------------

				
				string s_sqlGen = "(1 = 1)";

				// Fra dato
				if(crp.FraDatoExist)
				{
					// s_sqlGen starts as "(1 = 1)" so it is never empty and can always follow
					// "and" in the queries below; both date bounds are inclusive.
					s_sqlGen = cFunctions.AddAnd(s_sqlGen, " " + isyDBC.isyDateCompare("j.pabegynt_dato", crp.FraDato, ">=") + " ");
				}

				// To dato
				if(crp.TilDatoExist)
				{
					s_sqlGen = cFunctions.AddAnd(s_sqlGen, " " + isyDBC.isyDateCompare("j.pabegynt_dato", crp.TilDato, "<=") + " ");
				}
				// Ansv. avdeling
				if(crp.AnsvAvd.Length > 0 && crp.AnsvAvd != cVariable.Percent)
				{
					string s_komp_f = crp.AnsvAvd;
					// The value is passed by ref, so it can change here as well as set the
					// operator; single quotes are doubled only after that, which keeps the literal
					// valid.
					string compOper = cFunctions.GetWhereOperator(ref s_komp_f);
					s_sqlGen = cFunctions.AddAnd(s_sqlGen, " j.jobbkat_k " + compOper + " '" + s_komp_f.Replace("'", "''") + "'");
				}

				// Utf.avdeling
				if(crp.UtfAvd.Length > 0 && crp.UtfAvd != cVariable.Percent)
				{
					string s_komp_f = crp.UtfAvd;
					string compOper = cFunctions.GetWhereOperator(ref s_komp_f);
					s_sqlGen = cFunctions.AddAnd(s_sqlGen, " j.utf_avd " + compOper + " '" + s_komp_f.Replace("'", "''") + "'");
				}

				// Create Where condition
				// --------------------------------------------------------------------------------

				// ------------------------------------------------------------------
				// Create and fill table t124aarsak
				// ------------------------------------------------------------------

				DataSet t124arsak = new DataSet();

				// Only causes whose status_k is not 'I' are read, ordered by code; the description
				// column follows the current language suffix.
				string ssql = "select arsak_k, beskrivelse_" + cStartData.LangSuffix + " from t124arsak where status_k <> 'I' order by 1";
				
				ret = conn.GetDataSet(t124arsak, "t124arsak", ssql);
				if(ret != "OK")	throw new DatabaseException(ret);

				// ------------------------------------------------------------------
				// Create and fill table where data are collected from.
				//  No.of.wo, est.hours and act.hours
				// ------------------------------------------------------------------
				DataTable percause = new DataTable("percause");
				percause.Columns.Add("arsak_k");
				// The columns are typed, so the string results assigned below are converted to
				// Int32 and Double when they are stored in the row.
				percause.Columns.Add(new DataColumn("no_of_wo", System.Type.GetType("System.Int32")));
				percause.Columns.Add(new DataColumn("est_hours", System.Type.GetType("System.Double")));
				percause.Columns.Add(new DataColumn("act_hours", System.Type.GetType("System.Double")));

				// Going through all causes
				foreach(DataRow dr in t124arsak.Tables["t124arsak"].Rows)
				{
					DataRow myrow;

					myrow = percause.NewRow();

					string s_arsak = dr["arsak_k"].ToString();

					myrow["arsak_k"] = s_arsak;

					// The cause code is escaped once and reused in both queries for this cause.
					string s_arsak_sql = s_arsak.Replace("'", "''");

					// No of w/o
					string strSql1 = "select count(*) from t24jobb_historikk j where j.systemstatus = 'L' and j.arsak_k = '" + s_arsak_sql + "' and " + s_sqlGen;
					string resultat1 = "0";

					ret = conn.GetText(strSql1, ref resultat1);
					if(ret != "OK")	throw new DatabaseException(ret);
	
					myrow["no_of_wo"] = resultat1;
					
					// Hours
					DataTable dtTime = new DataTable();
					// The NVL around each sum makes a cause with no matching resources give 0
					// instead of null; an aggregate without GROUP BY always returns one row, so
					// Rows[0] exists.
					string s_sql = "select " + isyDBC.isyNvl("sum(timer)", "0") + " timer, " + isyDBC.isyNvl("sum(timer_est)", "0") + " timer_est from t135ressurser r, t24jobb_historikk j where r.objectid = j.objectid and r.restype in ('P') and j.systemstatus = 'L' and j.arsak_k = '" + s_arsak_sql + "' and " + s_sqlGen;
					
					ret = conn.GetDataTable(dtTime, s_sql);
					if(ret != "OK")	throw new DatabaseException(ret);

					// For example, a timer_est of 12.5 comes back as the string "12.5" and is
					// stored as the double 12.5 in est_hours.
					myrow["est_hours"] = dtTime.Rows[0]["timer_est"].ToString();
					myrow["act_hours"] = dtTime.Rows[0]["timer"].ToString();

					percause.Rows.Add(myrow);
				}

				// Jobbs with no cause
				DataRow myrownocause;

				myrownocause = percause.NewRow();
				// An empty code marks the row for jobs with no cause; it is always added after all
				// the cause rows.
				myrownocause["arsak_k"] = "";

				// No of w/o
				string strSqlNoCause1 = "select count(*) from t24jobb_historikk j where j.arsak_k is null and j.systemstatus = 'L' and " + s_sqlGen;
				string resultatNoCause1 = "0";

				ret = conn.GetText(strSqlNoCause1, ref resultatNoCause1);
				if(ret != "OK")	throw new DatabaseException(ret);

				myrownocause["no_of_wo"] = System.Convert.ToInt32(resultatNoCause1);
					
				// Hours
				DataTable dtTimeNoCause = new DataTable();
				// This uses the same join and filter as the per-cause query, with "arsak_k is
				// null" in place of the cause match.
				string s_sqlNoCause = "select " + isyDBC.isyNvl("sum(timer)", "0") + " timer, " + isyDBC.isyNvl("sum(timer_est)", "0") + " timer_est from t135ressurser r, t24jobb_historikk j where j.arsak_k is null and r.objectid = j.objectid and r.restype in ('P') and j.systemstatus = 'L' and " + s_sqlGen;
					
				ret = conn.GetDataTable(dtTimeNoCause, s_sqlNoCause);
				if(ret != "OK")	throw new DatabaseException(ret);

				myrownocause["est_hours"] = dtTimeNoCause.Rows[0]["timer_est"].ToString();
				myrownocause["act_hours"] = dtTimeNoCause.Rows[0]["timer"].ToString();

				percause.Rows.Add(myrownocause);

				// The DataSet is created only here, so a failure anywhere above leaves DSData
				// null.
				this.ds = new DataSet();
				ds.Tables.Add(percause);
			}
			catch(DatabaseException ce)
			{
				// Errors are shown to the user and not rethrown, so callers must check DSData for
				// null.
				cUserMessage.ShowMessage(ce.DatabaseMessage);
			}
			catch(Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

	}
}
