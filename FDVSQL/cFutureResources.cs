/*
 * Loads personnel resource hours from the job database into a DataSet for reporting. The
 * six-argument constructor stores the filter lists and the group-by and history flags, creates the
 * DataSet and loads it at once. GetResourceData turns the report parameters into two condition
 * strings, one on equipment columns and one on job and resource columns, and GetData hands both to
 * the query builders. Planned resources come from t24jobb_historikk; outside history mode,
 * estimated resources from t100jobbplan are also loaded, and both go into a table named
 * "ressurser". Query failures are shown to the user instead of being thrown to the caller.
 */
using System;
using System.Collections;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
	public class cFutureResources
	{
		//Skal kun være private field for klasse. Ellers må det opprettes til hver funksjon.
		DatabaseHandler activeconn;
		/// <summary>
		/// Where and sort parameter lists, read only through cReportParams in GetResourceData.
		/// </summary>
		ArrayList a_where;
		ArrayList a_sort;
		DataSet ds_data;
		/// <summary>
		/// When true, both queries sum hours per category, week, month and year instead of
		/// returning one row per resource line.
		/// </summary>
		private bool b_groupby;
		/// <summary>
		/// When true, only completed jobs (systemstatus 'L') are read, using actual date, hours and
		/// count columns, and the estimated query is skipped.
		/// </summary>
		private bool b_history;
		
		/// <summary>
		/// Null until CreateDataSet runs; the one-argument constructor alone never fills it.
		/// </summary>
		public DataSet DSData 
		{ 
			get { return ds_data; }
		}

		/// <summary>
		/// Get planned resources from jobplans
		/// </summary>
		/// <param name="ds"></param>
		/// <param name="s_sql_in"></param>
		/// <param name="s_utssql"></param>
		private void GetPlannedResourcesFromJobs(ref DataSet ds, string s_sql_in, string s_utssql)
		{
			// Defaults select open jobs with estimated hours and counts dated by plan_dato; the
			// history branch switches all four to completed jobs with actual values and
			// pabegynt_dato.
			string s_sortering = "", s_felter = "", s_datofelt = "plan_dato", s_timerfelt = "timer_est", s_antallfelt ="antall_est", s_resstatussql = "and jp.systemstatus <> 'L' ";
			if(b_history)
			{
				s_resstatussql = "and jp.systemstatus = 'L' ";
				s_datofelt = "pabegynt_dato";
				s_timerfelt = "timer";
				s_antallfelt = "antall";
			}
			// The row date is the isyNvl expression over res.dato and the job date column, and
			// week, month and year are derived from that same expression. pris is perskat.pris
			// times hours, each wrapped in isyNvl with "0". The column names and order match the
			// estimated query, so rows from both can share the "ressurser" table.
			string s_resfelt  = "jp.objid objid, jp.objectid objectid, '" + cJTApplicationText.GetUserMessage("MWorkOrder") + "' opphav, jp.status_k status_k, perskat.beskrivelse_" + cStartData.LangSuffix + " kategori, " + isyDBC.isyNvl("res." + "dato", "jp." + s_datofelt) + " dato, " + isyDBC.isyWeekToInt(isyDBC.isyNvl("res." + "dato", "jp." + s_datofelt)) + " ukenummer, " + isyDBC.isyMonthToInt(isyDBC.isyNvl("res." + "dato", "jp." + s_datofelt)) + " maaned, " + isyDBC.isyYearToInt(isyDBC.isyNvl("res." + "dato", "jp." + s_datofelt)) + " aar, jp.jobbkat_k jobbkat_k, jp.utf_avd utf_avd, res." + s_antallfelt + " antall, res." + s_timerfelt + " timer, '' lager, " + isyDBC.isyNvl("perskat.pris", "0") + " * " + isyDBC.isyNvl("res." + s_timerfelt, "0") + " pris, res.valuta_k valuta_k, res.merknad merknad ";
			if (this.b_groupby)
			{
				s_felter = "perskat.beskrivelse_" + cStartData.LangSuffix + " kategori, " + isyDBC.isyWeekToInt(isyDBC.isyNvl("res." + "dato", "jp." + s_datofelt)) + " ukenummer, " + isyDBC.isyMonthToInt(isyDBC.isyNvl("res." + "dato", "jp." + s_datofelt)) + " maaned, " + isyDBC.isyYearToInt(isyDBC.isyNvl("res." + "dato", "jp." + s_datofelt)) + " aar ";
				s_sortering = " group by perskat.beskrivelse_" + cStartData.LangSuffix + ", " + isyDBC.isyWeekToInt(isyDBC.isyNvl("res." + "dato", "jp." + s_datofelt)) + ", " + isyDBC.isyMonthToInt(isyDBC.isyNvl("res." + "dato", "jp." + s_datofelt)) + ", " + isyDBC.isyYearToInt(isyDBC.isyNvl("res." + "dato", "jp." + s_datofelt));
				// Group mode keeps only summed hours plus the four grouping columns, which must
				// match the group by list built above.
				s_resfelt = "sum(res." + s_timerfelt + ") timer, " + s_felter;
			}
			string s_sql = "select " + s_resfelt + "from t24jobb_historikk jp, t135ressurser res, t41personell_kategori perskat " +
				"where jp.objectid = res.objectid and res.restype = 'P' and res.kode = perskat.perskat_k " + s_resstatussql;

			//Legg til type sørrelse filter hvis det har blitt applied
			if(s_utssql.Length > 0)
			{
				// The equipment conditions only narrow jp.objid through a subquery on utstyr;
				// jp.valid_objects is required in both branches.
				s_sql = s_sql + " and (jp.objid in (select objid from utstyr where " + s_utssql + ") and (jp.valid_objects))";
			}
			else
			{
				s_sql = s_sql + " and (jp.valid_objects)";
			}

			if(s_sql_in.Length > 0)
			{
				//sql filteret gjelder for jobb, hvis historiske, må jp.dato endres til jp.pabegynt dato
				string sql_in = "";
				// The incoming filter names the placeholder column jp.dato, so it is rewritten to
				// whichever date column this mode uses; for example "jp.dato" becomes
				// "jp.plan_dato" for open jobs.
				if(b_history)
                    sql_in = s_sql_in.Replace("jp.dato", "jp.pabegynt_dato");
				else
                    sql_in = s_sql_in.Replace("jp.dato", "jp.plan_dato");
				s_sql = s_sql + " and " + sql_in;
			}

			if(b_groupby)
				s_sql = s_sql  + s_sortering;
			
			// Runs after the group by is appended, so ReplaceSQLText receives the complete
			// statement.
			s_sql = cJTGetDataLists.ReplaceSQLText(activeconn, s_sql);

			#region Select command

			string ret = activeconn.GetDataSet(ds, "ressurser", s_sql);
			// Any result other than "OK" becomes a DatabaseException, which GetResourceData
			// catches and shows.
			if(ret != "OK")	throw new DatabaseException(ret);

			#endregion
		}

		/// <summary>
		/// Get estimated resources from jobplans. This will typically be resources without registred dates.
		/// </summary>
		/// <param name="ds"></param>
		/// <param name="s_sql_in"></param>
		/// <param name="s_utssql"></param>
		private void GetEstimatedResourcesFromJobs(ref DataSet ds, string s_sql_in, string s_utssql)
		{
			string s_sortering = "", s_felter = "";
			// Estimated rows are dated by jp.forfdato, and opphav carries the MJobSpec text rather
			// than MWorkOrder.
			string s_resfelt  = "jp.objid objid, jp.objectid objectid, '" + cJTApplicationText.GetUserMessage("MJobSpec") + "' opphav, jp.status_k status_k, perskat.beskrivelse_" + cStartData.LangSuffix + " kategori, jp.forfdato dato, " + isyDBC.isyWeekToInt("jp.forfdato") + " ukenummer, " + isyDBC.isyMonthToInt("jp.forfdato") + " maaned, " + isyDBC.isyYearToInt("jp.forfdato") + " aar, jp.jobbkat_k jobbkat_k, jp.utf_avd utf_avd, res.antall antall, res.timer timer, '' lager, " + isyDBC.isyNvl("perskat.pris", "0") + " * " + isyDBC.isyNvl("res.timer", "0") + " pris, res.valuta_k valuta_k, res.merknad merknad ";
			if (this.b_groupby)
			{
				s_felter = "perskat.beskrivelse_" + cStartData.LangSuffix + " kategori, " + isyDBC.isyWeekToInt("jp.forfdato") + " ukenummer, " + isyDBC.isyMonthToInt("jp.forfdato") + " maaned, " + isyDBC.isyYearToInt("jp.forfdato") + " aar ";
				s_sortering = " group by perskat.beskrivelse_" + cStartData.LangSuffix + ", " + isyDBC.isyWeekToInt("jp.forfdato") + ", " + isyDBC.isyMonthToInt("jp.forfdato") + ", " + isyDBC.isyYearToInt("jp.forfdato");
				s_resfelt  = "sum(res.timer) timer, " + s_felter;
			}
			// Plans joined to their resource lines through js_objectid; a plan whose objectid
			// already appears in t24jobb_historikk is excluded, so it is not also reported through
			// the planned query.
			string s_sql = "select " + s_resfelt + "from t100jobbplan jp, t186ant_js_ressurser res, t41personell_kategori perskat " +
				"where jp.js_objectid = res.objectid and res.restype = 'P' and res.kode = perskat.perskat_k and jp.systemstatus <> 'L' and jp.objectid not in (select objectid from t24jobb_historikk)";

			//Legg til type størrelse filter hvis det har blitt applied
			if(s_utssql.Length > 0)
			{
				s_sql = s_sql + " and (jp.objid in (select objid from utstyr where " + s_utssql + ") and (jp.valid_objects_jp))";
			}
			else
			{
				s_sql = s_sql + " and (jp.valid_objects_jp)";
			}
			if(s_sql_in.Length > 0)
			{
				//sql filteret gjelder for jobb, hvis historiske, må jp.dato endres til jp.forfdato
				//Responstiden til en jobb-plan faller under forfalltidspunktet til jobben
				string s_sql_plan = s_sql_in.Replace("jp.dato", "jp.forfdato");
				s_sql = s_sql + " and " + s_sql_plan;
			}

			if(b_groupby)
				s_sql = s_sql  + s_sortering;
			
			s_sql = cJTGetDataLists.ReplaceSQLText(activeconn, s_sql);

			#region Select command

			string ret = activeconn.GetDataSet(ds, "ressurser", s_sql);
			if(ret != "OK")	throw new DatabaseException(ret);

			#endregion
		}
		/// <summary>
		/// Used to get data into dataset
		/// </summary>
		private void GetResourceData()
		{
			// Passes the field by reference so the query results land in ds_data itself.
			GetResourceData(ref ds_data);
		}

		/// <summary>
		/// Collect data from db and put it on a dataset
		/// </summary>
		/// <param name="ds" type="DataSet"></param>
		private void GetResourceData(ref DataSet ds) 
		{
			// Catches every failure below, so the constructor completes even when a query fails,
			// and ds may then hold only the rows loaded before the error.
			try
			{
				// Create Where condition
				// --------------------------------------------------------------------------------

				string s_okn = "", s_okn_f = "", s_okn_t = "", s_eier = "", s_jobbkat_k = "", s_utf_avd = "", s_arsak_k = "", s_perskat = "", s_base = "", s_utssql = "";

				// Extract parameters from where/sort arrays
				// ------------------------------------------------------------------------

				cReportParams crp = new cReportParams(a_where, a_sort);

				// Build condition
				// ------------------------------------------------------------------------

		
				if(crp.OmradeFra.Length > 0 && crp.OmradeFra != cVariable.Percent)
				{		
					// An empty or cVariable.Percent bound adds no condition. The value gets a ">="
					// prefix before GetWhereOperator, which receives it by ref and returns the
					// operator. The column is k plus OmradeNivaa, so level 3 gives " k3 ...".
					s_okn_f = ">=" + crp.OmradeFra;
					string compOper = cFunctions.GetWhereOperator(ref s_okn_f);
					// Doubling single quotes keeps the value inside one SQL string literal; every
					// condition below does the same.
					s_utssql = cFunctions.AddAnd(s_utssql, " k" + crp.OmradeNivaa.ToString() + " " + compOper + " '" + s_okn_f.Replace("'", "''") + "'");
				}
				if(crp.OmradeTil.Length > 0 && crp.OmradeTil != cVariable.Percent)
				{
					s_okn_t = "<=" + crp.OmradeTil;
					string compOper = cFunctions.GetWhereOperator(ref s_okn_t);
					s_utssql = cFunctions.AddAnd(s_utssql, " k" + crp.OmradeNivaa.ToString() + " " + compOper + " '" + s_okn_t.Replace("'", "''") + "'");
				}

				// Equipment columns k1 to k10 are checked one by one; those left empty or set to
				// cVariable.Percent are skipped.
				for(int k = 1; k < 11; k++)
				{
					s_okn = crp.K(k.ToString());
					if(s_okn.Length > 0 && s_okn != cVariable.Percent)
					{
						string compOper = cFunctions.GetWhereOperator(ref s_okn);
						s_utssql = cFunctions.AddAnd(s_utssql, " k" + k.ToString() + " " + compOper + " '" + s_okn.Replace("'", "''") + "'");
					}
				}

				// Equipment owner
				if(crp.Utstyrseier.Length > 0 && crp.Utstyrseier != cVariable.Percent)
				{
					s_eier = crp.Utstyrseier;
					string compOper = cFunctions.GetWhereOperator(ref s_eier);
                    s_utssql = cFunctions.AddAnd(s_utssql, " eier " + compOper + " '" + s_eier.Replace("'", "''") + "'");
				}
				
				// Ansv. avdeling
				if(crp.AnsvAvd.Length > 0 && crp.AnsvAvd != cVariable.Percent)
				{
					s_jobbkat_k = crp.AnsvAvd;
					string compOper = cFunctions.GetWhereOperator(ref s_jobbkat_k);
					// Conditions on jp and res aliases go to s_base, applied to the job query
					// directly, while s_utssql only feeds the utstyr subquery.
					s_base = cFunctions.AddAnd(s_base, " jp.jobbkat_k " + compOper + " '" + s_jobbkat_k.Replace("'", "''") + "'");
				}

				// Utf.avdeling
				if(crp.UtfAvd.Length > 0 && crp.UtfAvd != cVariable.Percent)
				{
					s_utf_avd = crp.UtfAvd;
					string compOper = cFunctions.GetWhereOperator(ref s_utf_avd);
					s_base = cFunctions.AddAnd(s_base, " jp.utf_avd " + compOper + " '" + s_utf_avd.Replace("'", "''") + "'");
				}

				// Årsak
				if(crp.Arsak.Length > 0 && crp.Arsak != cVariable.Percent)
				{
					s_arsak_k = crp.Arsak;
					string compOper = cFunctions.GetWhereOperator(ref s_arsak_k);
					s_base = cFunctions.AddAnd(s_base, " jp.arsak_k " + compOper + " '" + s_arsak_k.Replace("'", "''") + "'");
				}

				// Perskat
				if(crp.Perskat.Length > 0 && crp.Perskat != cVariable.Percent)
				{
					s_perskat = crp.Perskat;
					string compOper = cFunctions.GetWhereOperator(ref s_perskat);
					s_base = cFunctions.AddAnd(s_base, " res.kode " + compOper + " '" + s_perskat.Replace("'", "''") + "'");
				}

				// Fra dato
				if(crp.FraDatoTekst.Length > 0 && crp.FraDatoTekst!=cVariable.Percent)
				{
					// Both date bounds use the placeholder jp.dato, which each query builder
					// renames to its own date column.
					string s_sql = cFunctions.BuildCondition("jp.dato", "date", crp.FraDatoTekst);
					s_base = cFunctions.AddAnd(s_base, s_sql);
				}
				// To dato
				if(crp.TilDatoTekst.Length > 0 && crp.TilDatoTekst != cVariable.Percent)
				{	
					string s_sql = cFunctions.BuildCondition("jp.dato", "date", crp.TilDatoTekst);
					s_base = cFunctions.AddAnd(s_base, s_sql);
				}

				if(crp.JobbTyper.Length > 0)
				{
					// The job type text is appended as given, with its "j." aliases rewritten to
					// "jp." to match both queries.
					s_base += crp.JobbTyper.Replace("j.", "jp.");
				}
				
				GetData(ref ds, s_base, s_utssql);
			}
			catch(DatabaseException dbe)
			{
				cUserMessage.ShowMessage(dbe.DatabaseMessage);
			}
			catch(Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		/// <summary>
		/// This functions sends the request to an outher function
		/// </summary>
		/// <param name="ds"></param>
		/// <param name="s_sql"></param>
		/// <param name="s_utssql"></param>
		private void GetData(ref DataSet ds, string s_sql, string s_utssql)
		{
			GetPlannedResourcesFromJobs(ref ds, s_sql, s_utssql);
			// History mode reads only completed jobs, so estimates from open plans are not added.
			if (!b_history)
				GetEstimatedResourcesFromJobs(ref ds, s_sql, s_utssql);
		}

		/// <summary>
		/// Create a dataset 
		/// </summary>
		public void CreateDataSet()
		{
			// Replaces any earlier DataSet, and the previous results with it.
			ds_data = new DataSet();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="conn">DatabaseHandler</param>
		public cFutureResources(DatabaseHandler conn)
		{
			activeconn			= conn;
		}

		/// <summary>
		/// The fields are set before CreateDataSet and GetResourceData because the query builders
		/// read all of them while loading.
		/// </summary>
		public cFutureResources(DatabaseHandler conn, bool b_budget, ArrayList a_w, ArrayList a_s, bool b_gr, bool b_hist) : this(conn)
		{
			b_groupby =  b_gr;
			b_history = b_hist;
			a_where = a_w;
			a_sort = a_s;
			CreateDataSet();

			GetResourceData();
		}
	}
}
