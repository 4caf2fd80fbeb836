/*
 * Loads personnel resource rows from jobs into one DataSet for a report. The five-argument
 * constructor creates the DataSet and loads it at once. GetResourceData turns the report filters
 * into two condition strings: one for equipment (s_utssql) and one for job and resource columns
 * (s_enhet). GetData then runs the planned query and, unless history is asked for, the estimated
 * query. Both queries fill the same "ressurser" table. Query errors are shown to the user and are
 * not thrown to the caller.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using JTDBConn;
using JTUserMessage;
using JTLib;


namespace WELDEBEX
{
	public class cFutureResources
	{
		/// <summary>
		/// When true, each query returns summed hours per category, week, month and year instead of
		/// one row per resource.
		/// </summary>
		private bool			b_groupby		= false;
		/// <summary>
		/// When true, the planned query reads finished jobs (systemstatus 'L') with their actual
		/// start date, hours and count, and the estimated query is skipped.
		/// </summary>
		private bool			b_history		= false;
		private cDBConn			activeconn		= null;
		private ArrayList		a_where			= null;
		private ArrayList		a_sort			= null;
		private System.Data.DataSet		ds_data			= null;
		/// <summary>
		/// Null after the one-argument constructor. After a failed load it holds whatever rows were
		/// loaded before the error.
		/// </summary>
		public DataSet DSData 
		{
			get 
			{ 
				return ds_data;
			}
		}

		
		/// <summary>
		/// Only stores the connection; nothing is created or loaded until CreateDataSet and a load
		/// run.
		/// </summary>
		public cFutureResources(cDBConn conn)
		{
			activeconn = conn;
		}
		public cFutureResources(cDBConn conn, bool b_budget, ArrayList a_w, ArrayList a_s, bool b_gr, bool b_hist): this(conn)
		{
			b_groupby		= b_gr;
			b_history		= b_hist;
			a_where			= a_w;
			a_sort			= a_s;

			// CreateDataSet must come first, because the queries fill ds_data by ref.
			CreateDataSet();
			GetResourceData();
		}
		/// <summary>
		/// Reads resources of type 'P' on job history rows joined to personnel categories. Price is
		/// the category price times the hours, with nulls counted as 0.
		/// </summary>
		private void GetPlannedResourcesFromJobs(ref System.Data.DataSet ds, string s_sql_in, string s_utssql)
		{
			string sql = "";
			string sql1 = "";
			string s_dato = "plan_dato";
			string s_timer = "timer_est";
			string s_antall = "antall_est";
			string s_status = "and jp.systemstatus <> 'L' ";
            string s_ActCostTxt = cJTApplicationText.GetUserMessage("MWorkOrder");

			// For example, with history a resource row with no date of its own falls back to
			// jp.pabegynt_dato instead of jp.plan_dato, and hours come from res.timer instead of
			// res.timer_est.
			if (b_history)
			{
				s_status = "and jp.systemstatus = 'L' ";
				s_dato = "pabegynt_dato";
				s_timer = "timer";
				s_antall = "antall";
            }

			string s_sql1, s_sql2, s_errmsg;

			// Week, month and year are derived from the same nvl date expression as dato, so they
			// always agree with the shown date.
			s_sql1 = "jp.objid objid, jp.objectid objectid, '" + s_ActCostTxt + "' opphav, jp.status_k status_k, perskat.beskrivelse_" + cStartData.LangSuffix + " kategori, "
				+ cDBFunctions.nvl("res.dato", "jp." + s_dato) + " dato, "
				+ cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.nvl("res.dato", "jp." + s_dato), "'WW'")) + " ukenummer, "
				+ cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.nvl("res.dato", "jp." + s_dato), "'MM'")) + " maaned, " 
				+ cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.nvl("res.dato", "jp." + s_dato), "'YYYY'")) + " aar, jp.jobbkat_k jobbkat_k, jp.utf_avd utf_avd, res." 
				+ s_antall + " antall, res." + s_timer + " timer, "
				+ "res.antall_est antall_est, res.timer_est timer_est, '' lager, " 
				+ cDBFunctions.nvl("perskat.pris", "0") + " * " + cDBFunctions.nvl("res." + s_timer, "0") + " pris, res.valuta_k valuta_k, res.merknad merknad ";

			if (b_groupby)
			{
				sql1 = "perskat.beskrivelse_" + cStartData.LangSuffix + " kategori, "
					+ cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.nvl("res.dato", "jp." + s_dato), "'WW'")) + " ukenummer, "
					+ cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.nvl("res.dato", "jp." + s_dato), "'MM'")) + " maaned, "
					+ cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.nvl("res.dato", "jp." + s_dato), "'YYYY'")) + " aar ";

                sql = " group by perskat.beskrivelse_" + cStartData.LangSuffix + ", "
					+ cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.nvl("res.dato", "jp." + s_dato), "'WW'")) + ", "
					+ cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.nvl("res.dato", "jp." + s_dato), "'MM'")) + ", "
					+ cDBFunctions.to_number(cDBFunctions.to_char(cDBFunctions.nvl("res.dato", "jp." + s_dato), "'YYYY'"));

				// When grouping, the select list becomes the summed hours plus exactly the grouped
				// expressions, which the group by clause repeats as SQL requires.
				s_sql1 = "sum(res." + s_timer + ") timer, " 
						+ sql1;
			}


			s_sql2 = "select " + s_sql1
				+ "from t24jobb_historikk jp, t135ressurser res, t41personell_kategori perskat "
				+ "where jp.objectid = res.objectid and res.restype = 'P' and res.kode = perskat.perskat_k "
				+ s_status;
			// Jobs with objid > 0 pass regardless of the equipment filter. Other jobs must match
			// utstyr rows under s_utssql together with the valid_areas text.
			if (s_utssql.Length > 0)
			{
				s_sql2 = s_sql2 + " and (jp.objid > 0 or jp.objid in (select objid from utstyr where " + s_utssql + " and valid_areas))";
			}
			else
			{
				s_sql2 = s_sql2 + " and (jp.objid > 0 or jp.objid in (select objid from utstyr where valid_areas))";
			}

			string s;
			
			if (s_sql_in.Length > 0) 
			{
				s = "";
				// The filters use jp.dato as a placeholder column. Every occurrence is swapped
				// here for the real date column of this query.
				if (b_history)
					s = s_sql_in.Replace("jp.dato", "jp.pabegynt_dato");
				else
					s = s_sql_in.Replace("jp.dato", "jp.plan_dato");
					
				s_sql2 = s_sql2 + " and " + s;
			}

			if (b_groupby)
			{
				s_sql2 = s_sql2 + sql;
			}

			// Any result other than "OK" becomes a cDBException, which GetResourceData catches and
			// shows.
			s_sql2 = cJTGetDataLists.ReplaceSQLText(activeconn, s_sql2);
			s_errmsg = activeconn.GetDataSet(ref ds, "ressurser", s_sql2);

			if (s_errmsg != "OK") 
			{
				throw new cDBException(s_errmsg);
			}
    }


		/// <summary>
		/// Reads planned job rows not yet in job history and not status 'L'. Their resources are
		/// joined through js_objectid, dated by forfdato. Excluding jobs already in history keeps a
		/// job from being counted by both queries.
		/// </summary>
		private void GetEstimatedResourcesFromJobs(ref System.Data.DataSet ds, string s_sql_in, string s_utssql)
		{
			string sql = "";
			string sql1 = "";

			string s_sql1, s_sql2, s_errmsg;

            string s_ActCostTxt = cJTApplicationText.GetUserMessage("MJobSpec");

			s_sql1 = "jp.objid objid, jp.objectid objectid, '" + s_ActCostTxt + "' opphav, jp.status_k status_k, perskat.beskrivelse_" + cStartData.LangSuffix + " kategori, jp.forfdato dato, "
				+ cDBFunctions.to_number(cDBFunctions.to_char("jp.forfdato", "'WW'")) + " ukenummer, "
				+ cDBFunctions.to_number(cDBFunctions.to_char("jp.forfdato", "'MM'")) + " maaned, " 
				+ cDBFunctions.to_number(cDBFunctions.to_char("jp.forfdato", "'YYYY'")) + " aar, jp.jobbkat_k jobbkat_k, jp.utf_avd utf_avd, res.antall antall, res.timer timer, "
				+ "'' lager, " 
				+ cDBFunctions.nvl("perskat.pris", "0") + " * " + cDBFunctions.nvl("res.timer", "0") + " pris, res.valuta_k valuta_k, res.merknad merknad ";

			if (b_groupby)
			{
				sql1 = "perskat.beskrivelse_" + cStartData.LangSuffix + " kategori, "
					+ cDBFunctions.to_number(cDBFunctions.to_char("jp.forfdato", "'WW'")) + " ukenummer, "
					+ cDBFunctions.to_number(cDBFunctions.to_char("jp.forfdato", "'MM'")) + " maaned, "
					+ cDBFunctions.to_number(cDBFunctions.to_char("jp.forfdato", "'YYYY'")) + " aar ";

                sql = " group by perskat.beskrivelse_" + cStartData.LangSuffix + ", "
					+ cDBFunctions.to_number(cDBFunctions.to_char("jp.forfdato", "'WW'")) + ", "
					+ cDBFunctions.to_number(cDBFunctions.to_char("jp.forfdato", "'MM'")) + ", "
					+ cDBFunctions.to_number(cDBFunctions.to_char("jp.forfdato", "'YYYY'"));

				s_sql1 = "sum(res.timer) timer, " 
						+ sql1;
			}

			s_sql2 = "select " + s_sql1
				+ "from t100jobbplan jp, t186ant_js_ressurser res, t41personell_kategori perskat "
				+ "where jp.js_objectid = res.objectid and res.restype = 'P' and res.kode = perskat.perskat_k "
				+ "and jp.systemstatus <> 'L' and jp.objectid not in (select objectid from t24jobb_historikk)";
			if (s_utssql.Length > 0)
			{
				s_sql2 = s_sql2 + " and (jp.objid > 0 or jp.objid in (select objid from utstyr where " + s_utssql + " and valid_areas))";
			}
			else
			{
				s_sql2 = s_sql2 + " and (jp.objid > 0 or jp.objid in (select objid from utstyr where valid_areas))";
			}

			if (s_sql_in.Length > 0) 
			{
				string s;
				// For example, a date filter on jp.dato becomes a filter on jp.forfdato for this
				// query.
				s = s_sql_in.Replace("jp.dato", "jp.forfdato");
				s_sql2 = s_sql2 + " and " + s;
			}

			if (b_groupby)
			{
				s_sql2 = s_sql2 + sql;
			}

			s_sql2 = cJTGetDataLists.ReplaceSQLText(activeconn, s_sql2);
			s_errmsg = activeconn.GetDataSet(ref ds, "ressurser", s_sql2);

			if (s_errmsg != "OK") 
			{
				throw new cDBException(s_errmsg);
			}
		}


		private void GetResourceData()
		{
			GetResourceData(ref ds_data);
		}


		private void GetResourceData(ref DataSet ds)
		{
			try
			{
				string s_od, s_do, s_avd, s_utfavd, s_arsak, s_perskat, s_utssql;
				string s_tmp, s_enhet, s_eier, s_where_op;
				string s_txt;

				s_od	= "";
				s_do	= "";
				s_avd	= "";
				s_utfavd = "";
				s_arsak	= "";
				s_perskat = "";
				s_eier = "";
				s_enhet = "";
				s_utssql = "";

				// Each filter value that is empty or "%" is skipped, so "%" means no filter.
				cReportParams rp = new cReportParams(a_where, a_sort);
				if (rp.OmradeFra.Length > 0 && rp.OmradeFra!="%")
				{
					// GetWhereOperator gets the string by ref and returns the operator. Whatever
					// it leaves in s_od is used as the quoted value, with single quotes doubled.
					// The area range applies to column k plus OmradeNivaa, for example k2.
					s_od = ">=" + rp.OmradeFra;
					s_where_op = cFunctions.GetWhereOperator(ref s_od);
					s_utssql = cFunctions.AddAnd(s_utssql, " k" + rp.OmradeNivaa.ToString()  + " " + s_where_op + " '" + s_od.Replace("'", "''") + "'");
				}
				if(rp.OmradeTil.Length > 0 && rp.OmradeTil!="%")
				{
					s_do = "<=" + rp.OmradeTil;
					s_where_op = cFunctions.GetWhereOperator(ref s_do);
					s_utssql = cFunctions.AddAnd(s_utssql, " k" + rp.OmradeNivaa.ToString()  + " " + s_where_op + " '" + s_do.Replace("'", "''") + "'");
				}
				// Level codes k1 to k10 each add their own condition on equipment.
				for (int i=1; i< 11; i++)
				{
					s_tmp = rp.K(i.ToString());
					if (s_tmp.Length > 0 && s_tmp!="%")
					{
						s_where_op = cFunctions.GetWhereOperator(ref s_tmp);
						s_utssql = cFunctions.AddAnd(s_utssql, " k" + i.ToString() + " " + s_where_op + " '" + s_tmp.Replace("'", "''") + "'");
					}
				}			
				
				if (rp.Utstyrseier.Length > 0 && rp.Utstyrseier!="%")
				{
					s_eier = rp.Utstyrseier;
					s_where_op = cFunctions.GetWhereOperator(ref s_eier);
					s_utssql = cFunctions.AddAnd(s_utssql, " eier " + s_where_op + " '" + s_eier.Replace("'", "''") + "'");
				}

				if (rp.AnsvAvd.Length > 0 && rp.AnsvAvd!="%")
				{
					s_avd = rp.AnsvAvd;
					s_where_op = cFunctions.GetWhereOperator(ref s_avd);
					// Conditions in s_enhet apply directly to the job queries. s_utssql applies
					// only inside the utstyr subquery.
					s_enhet = cFunctions.AddAnd(s_enhet, " jp.jobbkat_k " + s_where_op + " '" + s_avd.Replace("'", "''") + "'");
				}

				if (rp.UtfAvd.Length > 0 && rp.UtfAvd!="%")
				{
					s_utfavd = rp.UtfAvd;
					s_where_op = cFunctions.GetWhereOperator(ref s_utfavd);
					s_enhet = cFunctions.AddAnd(s_enhet, " jp.utf_avd " + s_where_op + " '" + s_utfavd.Replace("'", "''") + "'");
				}
				if (rp.Arsak.Length > 0 && rp.Arsak!="%")
				{
					s_arsak = rp.Arsak;
					s_where_op = cFunctions.GetWhereOperator(ref s_arsak);
					s_enhet = cFunctions.AddAnd(s_enhet, " jp.arsak_k " + s_where_op + " '" + s_arsak.Replace("'", "''") + "'");
				}
				if (rp.Perskat.Length > 0 && rp.Perskat!="%")
				{
					s_perskat = rp.Perskat;
					s_where_op = cFunctions.GetWhereOperator(ref s_perskat);
					s_enhet = cFunctions.AddAnd(s_enhet, " res.kode " + s_where_op + " '" + s_perskat.Replace("'", "''") + "'");
				}

				/********************************* DATO ******************************************/
				// get date conditions
				if (rp.FraDatoTekst.Length > 0 && rp.FraDatoTekst!="%")
				{
					// Date conditions are built against the placeholder jp.dato, which each query
					// replaces with its own date column.
					s_txt = cFunctions.BuildCondition("jp.dato", "date", rp.FraDatoTekst);
					s_enhet = cFunctions.AddAnd(s_enhet, s_txt);
				}
				if (rp.TilDatoTekst.Length > 0 && rp.TilDatoTekst!="%")
				{
					s_txt = cFunctions.BuildCondition("jp.dato", "date", rp.TilDatoTekst);
					s_enhet = cFunctions.AddAnd(s_enhet, s_txt);
				}
				if (rp.JobbTyper.Length > 0)
				{
					// Appended directly without AddAnd, so any connector must be in the text
					// itself. Its "j." aliases are renamed to "jp.".
					s_enhet = s_enhet + rp.JobbTyper.Replace("j.", "jp.");
				}

				GetData(ref ds, s_enhet, s_utssql);
			}
			catch(cDBException dbe)
			{
				// The error is shown and not rethrown, so the caller sees it only as a missing or
				// partial DSData.
				cUserMessage.ShowMessage(dbe.JTMessage);
			}
			catch(Exception eg)
			{
				cUserMessage.ShowMessage(eg.Message);
			}
		}

		private void GetData(ref DataSet ds, string s_sql, string s_utssql)
		{
			GetPlannedResourcesFromJobs(ref ds, s_sql, s_utssql);
			// History mode has no estimated rows.
			if (!b_history)
				GetEstimatedResourcesFromJobs(ref ds, s_sql, s_utssql);
		}

		public void	CreateDataSet()
		{
			// Replaces any earlier DataSet, so rows loaded before are no longer reachable through
			// DSData.
			ds_data	= new System.Data.DataSet();
		}
	}
}
