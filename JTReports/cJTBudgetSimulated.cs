/*
 * Builds a grouped cost report for jobs. The constructor fills an in-memory DataSet with an
 * objekter table of job rows and a kostnader table of cost rows, links the two and lays DevExpress
 * group bands over objekter. GetJobs loads job rows from t24jobb_historikk and t100jobbplan using
 * the filters in cReportParams, then passes its WHERE text to GetResources, which runs nine cost
 * queries keyed by job objectid. Expression columns from AddRelations sum each job's costs by
 * restype and split them by systemstatus, and every printed figure is a group Sum over those
 * columns. The steps must run in order: tables, then relation and expression columns, then the
 * data load, then the band layout that binds to the computed column names.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using JTDBConn;
using LanviZo;
using JTLib;
using WELDEBEX;

using JTUserMessage;


namespace JTReports
{
	/// <summary>
	/// Summary description for cJTBudgetSimulated.
	/// </summary>
	public class cJTBudgetSimulated : cJTReportTemplet
	{
		#region Private member variables

		/// <summary>
		/// Cloned database connection used for every query and for the caption texts; it is set
		/// once in the constructor.
		/// </summary>
		private cDBConn conn;
		/// <summary>
		/// Holds objekter and kostnader; every band control binds into it by
		/// "objekter.&lt;column&gt;".
		/// </summary>
		private DataSet ds_data;
		/// <summary>
		/// DetailReportBand over objekter. AddSection adds the group bands to it and the
		/// BeforePrint handlers read its current row, so it must exist before AddSection runs.
		/// </summary>
		private DetailReportBand detrep;
		private cBudgetCosts costdata;
		/// <summary>
		/// Filters and layout switches (area level, owner, year, job types, whether units and jobs
		/// are shown) used to build both the SQL and the bands.
		/// </summary>
		private cReportParams reppar;

		
		#endregion
		#region Private methods
	
		/// <summary>
		/// Links each objekter row to its kostnader rows through objectid = res_objectid and adds
		/// the computed columns the bands print. These are expression columns, so their values
		/// follow rows loaded later by GetJobs and GetResources, and this method can run on the
		/// empty tables.
		/// </summary>
		private void AddRelations()
		{
			DataTable dt_mother = ds_data.Tables["objekter"];
			DataTable dt_child = ds_data.Tables["kostnader"];
			DataColumn[] keyColumns = null;
			DataColumn[] foreignKeyColumns = null;
			keyColumns = new DataColumn[] {dt_mother.Columns["objectid"]};
			foreignKeyColumns = new DataColumn[] {dt_child.Columns["res_objectid"]};

			if(keyColumns != null & foreignKeyColumns != null)
			{
				DataRelation rel_det_kost;
				// A DataRelation created with these arguments also creates a unique constraint on
				// objekter.objectid and a foreign key constraint on kostnader.res_objectid.
				rel_det_kost = new DataRelation("det_kostnader", keyColumns, foreignKeyColumns);
				ds_data.Relations.Add(rel_det_kost);
				// With constraint checking off, later loads can add objekter rows with a repeated
				// objectid and kostnader rows that have no matching job without raising a
				// constraint exception.
				ds_data.EnforceConstraints = false;

				// Each cost row shows its pris only in the column that matches its restype and 0
				// in the other two; restype 'R' with pris 200 gives pers_pris 0, res_pris 200 and
				// div_pris 0. A null pris becomes 0.
				dt_child.Columns.Add("pers_pris", typeof(double),"ISNULL(iif(restype='P',pris,0),0)");
				dt_child.Columns.Add("res_pris", typeof(double),"ISNULL(iif(restype='R',pris,0),0)");
				dt_child.Columns.Add("div_pris", typeof(double),"ISNULL(iif(restype='D',pris,0),0)");
				// Child means the only relation, det_kostnader, so these columns sum a job's cost
				// rows by type, and a job with no cost rows gets 0. Cost rows P 1500, R 200 and D
				// 50 give pers_kost 1500, res_kost 200, div_kost 50 and tot_kost 1750.
				dt_mother.Columns.Add("pers_kost", typeof(double), "ISNULL(Sum(Child.pers_pris),0)");
				dt_mother.Columns.Add("res_kost", typeof(double), "ISNULL(Sum(Child.res_pris),0)");
				dt_mother.Columns.Add("div_kost", typeof(double), "ISNULL(Sum(Child.div_pris),0)");
				dt_mother.Columns.Add("tot_kost", typeof(double), "ISNULL(Sum(Child.pris),0)");

				// Each sum goes to one of three columns by systemstatus: 'B' to _b, 'P' to _p and
				// 'L' to _u, with 0 in the other two. The job above with systemstatus 'B' gets
				// tot_kost_b 1750, tot_kost_p 0 and tot_kost_u 0. Any other status leaves all
				// three at 0.
				dt_mother.Columns.Add("pers_kost_b", typeof(double), "iif(systemstatus='B',pers_kost,0)");
				dt_mother.Columns.Add("pers_kost_p", typeof(double), "iif(systemstatus='P',pers_kost,0)");
				dt_mother.Columns.Add("pers_kost_u", typeof(double), "iif(systemstatus='L',pers_kost,0)");
				dt_mother.Columns.Add("res_kost_b", typeof(double), "iif(systemstatus='B',res_kost,0)");
				dt_mother.Columns.Add("res_kost_p", typeof(double), "iif(systemstatus='P',res_kost,0)");
				dt_mother.Columns.Add("res_kost_u", typeof(double), "iif(systemstatus='L',res_kost,0)");
				dt_mother.Columns.Add("div_kost_b", typeof(double), "iif(systemstatus='B',div_kost,0)");
				dt_mother.Columns.Add("div_kost_p", typeof(double), "iif(systemstatus='P',div_kost,0)");
				dt_mother.Columns.Add("div_kost_u", typeof(double), "iif(systemstatus='L',div_kost,0)");
				dt_mother.Columns.Add("tot_kost_b", typeof(double), "iif(systemstatus='B',tot_kost,0)");
				dt_mother.Columns.Add("tot_kost_p", typeof(double), "iif(systemstatus='P',tot_kost,0)");
				dt_mother.Columns.Add("tot_kost_u", typeof(double), "iif(systemstatus='L',tot_kost,0)");
				
			}	
		}

		/// <summary>
		/// Creates the two empty tables with column names that match the aliases in the GetJobs and
		/// GetResources queries, so AddRelations can refer to objectid, res_objectid, systemstatus,
		/// pris and restype before any data exists.
		/// </summary>
		private void AddObjekterTable()
		{
			DataTable dt_obj = new DataTable("objekter");
			// k1 to k10 hold the hierarchy codes of the utstyr row; the group bands read these
			// columns from k1 up to k(OmradeNivaa + 2).
			dt_obj.Columns.Add(new DataColumn("k1", typeof(string)));
			dt_obj.Columns.Add(new DataColumn("k2", typeof(string)));
			dt_obj.Columns.Add(new DataColumn("k3", typeof(string)));
			dt_obj.Columns.Add(new DataColumn("k4", typeof(string)));
			dt_obj.Columns.Add(new DataColumn("k5", typeof(string)));
			dt_obj.Columns.Add(new DataColumn("k6", typeof(string)));
			dt_obj.Columns.Add(new DataColumn("k7", typeof(string)));
			dt_obj.Columns.Add(new DataColumn("k8", typeof(string)));
			dt_obj.Columns.Add(new DataColumn("k9", typeof(string)));
			dt_obj.Columns.Add(new DataColumn("k10", typeof(string)));
			dt_obj.Columns.Add(new DataColumn("objid", typeof(int)));
			dt_obj.Columns.Add(new DataColumn("uts_navn", typeof(string)));
			// objectid is the key that kostnader joins on; js_objectid is the extra key of the job
			// group band.
			dt_obj.Columns.Add(new DataColumn("objectid", typeof(int)));
			dt_obj.Columns.Add(new DataColumn("jobbspes_k", typeof(string)));
			dt_obj.Columns.Add(new DataColumn("js_objectid", typeof(int)));
			dt_obj.Columns.Add(new DataColumn("jobb_navn", typeof(string)));
			// The queries reduce this column to 'L' or 'P' for history rows and to 'B' or 'P' for
			// jobbplan rows.
			dt_obj.Columns.Add(new DataColumn("systemstatus", typeof(string)));	
			ds_data.Tables.Add(dt_obj);
			
			// One row per cost item: res_objectid points back to objekter.objectid, pris is the
			// computed amount and restype is 'P', 'R' or 'D' as the queries write it.
			DataTable dt_cost = new DataTable("kostnader");
			dt_cost.Columns.Add(new DataColumn("res_objectid", typeof(int)));	
			dt_cost.Columns.Add(new DataColumn("pris", typeof(double)));	
			dt_cost.Columns.Add(new DataColumn("restype", typeof(string)));	
			ds_data.Tables.Add(dt_cost);
		}

		private void FormatCurrencyField(object sender, PrintEventArgs e)
		{
			XRLabel txb = (XRLabel)sender;
			try
			{
				txb.Text = Convert.ToDouble(txb.Text).ToString("c");
			}	
			catch
			{}
		}

		#region BeforePrint block

		/// <summary>
		/// Replaces the bound code with the text Objectname builds at level OmradeNivaa + 2, using
		/// the objekter row that detrep is currently on.
		/// </summary>
		private void txb_enh_BeforePrint(object sender, PrintEventArgs e)
		{
			XRLabel txb = (XRLabel)sender;
			DataRowView r_current = (DataRowView)detrep.GetCurrentRow();
			// With no current row, or a row from a table without k1, the bound code is printed
			// unchanged.
			if(r_current != null && r_current.Row.Table.Columns.Contains("k1"))
			{
				txb.Text = Objectname(r_current.Row, reppar.OmradeNivaa + 2);
			}
		}

		/// <summary>
		/// Same as the unit handler, one level up at OmradeNivaa + 1.
		/// </summary>
		private void txb_grp_BeforePrint(object sender, PrintEventArgs e)
		{
			XRLabel txb = (XRLabel)sender;
			DataRowView r_current = (DataRowView)detrep.GetCurrentRow();
			if(r_current != null && r_current.Row.Table.Columns.Contains("k1"))
			{
				txb.Text = Objectname(r_current.Row, reppar.OmradeNivaa + 1);
			}
		}
 
		/// <summary>
		/// Same again at the area level, OmradeNivaa itself.
		/// </summary>
		private void txb_omr_BeforePrint(object sender, PrintEventArgs e)
		{
			XRLabel txb = (XRLabel)sender;
			DataRowView r_current = (DataRowView)detrep.GetCurrentRow();
			if(r_current != null && r_current.Row.Table.Columns.Contains("k1"))
			{
				txb.Text = Objectname(r_current.Row, reppar.OmradeNivaa);
			}
		}
 
		#endregion

		#region GetObjectname method

		/// <summary>
		/// Builds a display name for the hierarchy node at depth i_level of row dr. The codes k1 to
		/// k(i_level) are joined with the cStartData level prefixes, followed by " - " and the navn
		/// of the utstyr row with category 'U' at that level and the same codes. With i_level 2, k1
		/// 'A' and k2 'B', the query filters nivaa = 2, k1 = 'A' and k2 = 'B', and the result is
		/// LevelPrefix1 + "A" + LevelPrefix2 + "B" + " - " + navn.
		/// </summary>
		private string Objectname(DataRow dr, int i_level)
		{
			string navn = "";
			string status = "OK";
			try
			{
				string k = "";
				string output = "";
				if(i_level > 0)
				{
					output = cStartData.LevelPrefix1 + dr["k1"].ToString();
					// Quotes inside a code are doubled so the value stays one SQL string literal;
					// O'B becomes 'O''B'.
					k = "k1 = '" + dr["k1"].ToString().Replace("'", "''") + "'";
				}
				if(i_level > 1)
				{
					output = output + cStartData.LevelPrefix2 + dr["k2"].ToString();
					k = k + "and k2 = '" + dr["k2"].ToString().Replace("'", "''") + "'";
				}
				if(i_level > 2)
				{
					output = output + cStartData.LevelPrefix3 + dr["k3"].ToString();
					k = k + "and k3 = '" + dr["k3"].ToString().Replace("'", "''") + "'";
				}
				if(i_level > 3)
				{
					output = output + cStartData.LevelPrefix4 + dr["k4"].ToString();
					k = k + "and k4 = '" + dr["k4"].ToString().Replace("'", "''") + "'";
				}
				if(i_level > 4)
				{
					output = output + cStartData.LevelPrefix5 + dr["k5"].ToString();
					k = k + "and k5 = '" + dr["k5"].ToString().Replace("'", "''") + "'";
				}
				if(i_level > 5)
				{
					output = output + cStartData.LevelPrefix6 + dr["k6"].ToString();
					k = k + "and k6 = '" + dr["k6"].ToString().Replace("'", "''") + "'";
				}
				if(i_level > 6)
				{
					output = output + cStartData.LevelPrefix7 + dr["k7"].ToString();
					k = k + "and k7 = '" + dr["k7"].ToString().Replace("'", "''") + "'";
				}
				// At most eight code columns go into the prefix and the filter even when i_level
				// is larger, while nivaa still uses i_level itself.
				if(i_level > 7)
				{
					output = output + cStartData.LevelPrefix8 + dr["k8"].ToString();
					k = k + "and k8 = '" + dr["k8"].ToString().Replace("'", "''") + "'";
				}

        string cmdText = "select navn from utstyr where kategori = 'U' and nivaa = " + i_level.ToString() + " and " + k;
				// The found name comes back in navn through the ref argument; any status other
				// than OK is turned into a cDBException.
				status = conn.GetText(cmdText, ref navn);
				if(status != "OK")
				{
					throw new cDBException(status);
				}

				navn = output + " - " + navn;
			}
			catch(cDBException)
			{
			}
			catch(Exception)
			{
			}
			// Both catches swallow the error, so after a failed lookup the method returns navn as
			// it then stood, without the code prefix, and printing goes on.
			return navn;
		}

		#endregion

		
		#region GetJobs method

		/// <summary>
		/// Loads job rows into objekter from two sources, then the matching cost rows. select1
		/// takes t24jobb_historikk rows joined to utstyr for jobs that have rows in t135ressurser.
		/// select2 takes t100jobbplan rows with status_k 'B' or 'F' for jobs that have rows in
		/// t186ant_js_ressurser. The same filter text wtot is appended to both, rewritten for the
		/// jobbplan alias in select2, and then handed to GetResources.
		/// </summary>
		private void GetJobs()
		{
			string status = "OK";
			string wtoverfl = "";
			string utwTmp = "";		
			try
			{
				// An empty value or '%' means no owner filter. Otherwise the owner condition plus
				// a trailing " and " goes in front of valid_areas in the utstyr subqueries, which
				// would otherwise read "where valid_areas".
				if(reppar.Utstyrseier.Length >0 && reppar.Utstyrseier != "%")
				{
					utwTmp = reppar.Utstyrseier;
					// GetWhereOperator picks the comparison operator and gets utwTmp by ref, so
					// the value it leaves there is the one quoted into the SQL.
					string op1 = cFunctions.GetWhereOperator(ref utwTmp);
					wtoverfl = cFunctions.AddAnd(wtoverfl, " eier " + op1 + " '" + utwTmp.Replace("'", "''") + "'");
					if(wtoverfl != null && wtoverfl.Trim() != string.Empty)
					{
						wtoverfl = wtoverfl + " and ";
					}
				}

        // queries mot utstyr and jobb_historikk
        //
        string select1 = "select distinct u.k1 k1, u.k2 k2, u.k3 k3, u.k4 k4, u.k5 k5, u.k6 k6, u.k7 k7, u.k8 k8, u.k9 k9, u.k10 k10, u.objid objid, u.navn uts_navn, " +
					  		  "j.objectid objectid, j.jobbspes_k jobbspes_k, " +
							  "decode(nvl(js_objectid,0), 0, objectid, js_objectid) js_objectid, j.navn jobb_navn, " +
							  "decode(j.systemstatus,'L','L','P') systemstatus " + 
							  "from utstyr u, t24jobb_historikk j " +
							  "where j.objid in (select objid from utstyr where " + wtoverfl + "valid_areas) " +
							  "and j.objectid in (select objectid from t135ressurser) and j.objid = u.objid";
				// queries mot utstyr and jobbplan for arbeidsordre only
        //
				// available only within selected areas or location and status in OPEN and COMPLETE COMPLETE_APPROVED and is planned for execution (objectid in materials)
				string select2 = "select distinct jp.k1 k1, jp.k2 k2, jp.k3 k3, jp.k4 k4, jp.k5 k5, jp.k6 k6, jp.k7 k7, jp.k8 k8, jp.k9 k9, jp.k10 k10, jp.objid objid, jp.utstyr_n uts_navn, " +
							  "jp.objectid objectid, jp.jobbspes_k jobbspes_k, " +
							  "decode(nvl(js_objectid,0), 0, objectid, js_objectid) js_objectid, jp.overskrift jobb_navn, " +
							  "decode(jp.systemstatus,'B','B','P') systemstatus " + 
							  "from t100jobbplan jp " +
							  "where jp.objid in (select objid from utstyr where " + wtoverfl + "valid_areas) and " +
                "jp.status_k in ('B','F')and jp.objectid in (select objectid from t186ant_js_ressurser)";

        /*
         * Bygg WHERE for å begrense grupper og søkekriterier
         */
        //
				string wtot = "";
				// Each filter is skipped when its value is empty or '%'. Every condition starts
				// with " and " and uses the u. and j. aliases of select1; select2 gets a rewritten
				// copy further down.
				if(reppar.K1.Length >0 && reppar.K1 != "%")
				{
					utwTmp = reppar.K1;
					string op1 = cFunctions.GetWhereOperator(ref utwTmp);
					wtot = " and " + cFunctions.AddAnd(wtot, " u.k1 " + op1 + " '" + utwTmp.Replace("'", "''") + "'");
				}
				if(reppar.K2.Length >0 && reppar.K2 != "%")
				{
					utwTmp = reppar.K2;
					string op1 = cFunctions.GetWhereOperator(ref utwTmp);
					wtot = wtot + " and " + " u.k2 " + op1 + " '" + utwTmp.Replace("'", "''") + "'";
				}
				// Area and group are matched with like against the k column at OmradeNivaa and the
				// one below it. With OmradeNivaa 2 and Omrade N1, this adds: and u.k2 like 'N1'.
				if(reppar.Omrade.Length >0 && reppar.Omrade != "%")
				{
					wtot = wtot + " and u.k" + reppar.OmradeNivaa + " like '" + reppar.Omrade.Replace("'", "''") + "'";
				}
				if(reppar.Gruppe.Length >0 && reppar.Gruppe != "%")
				{
					wtot = wtot + " and u.k" + (reppar.OmradeNivaa + 1) + " like '" + reppar.Gruppe.Replace("'", "''") + "'";
				}
				// For history rows with systemstatus 'L' the year comes from pabegynt_dato, and
				// for all other rows from plan_dato. It is compared as a four-digit string.
				if(reppar.Aar != "%" && reppar.Aar.Length > 0)
				{
					wtot = wtot + " and decode(systemstatus,'L',to_char(j.pabegynt_dato,'YYYY'),to_char(j.plan_dato,'YYYY'))  = '" + reppar.Aar.Replace("'", "''") + "'";
				}
				// JobbTyper is appended exactly as given, so any leading " and " and the aliases
				// must already be part of the value.
				if(reppar.JobbTyper != "%" && reppar.JobbTyper.Length >0)
				{
					wtot = wtot + reppar.JobbTyper;
				}
        /*
         * Legg til søkekriteriene
         */
				if(wtot.Length > 0)
				{
					// select2 has no u or j alias, so its copy of the filter swaps the year
					// expression for the year of jp.forfdato and renames u. and then j. to jp. The
					// example above becomes: and jp.k2 like 'N1'. The year swap must come first,
					// because the j. rename would change the text it looks for.
					select1 = select1 + wtot;
					select2 = select2 + wtot.Replace("decode(systemstatus,'L',to_char(j.pabegynt_dato,'YYYY'),to_char(j.plan_dato,'YYYY'))","to_char(jp.forfdato,'YYYY')").Replace("u.","jp.");
					select2 = select2.Replace("j.","jp.");
				}

        // Both statements go through ReplaceSQLText before they run; the literal token valid_areas
        // is still in the text at this point.
        select1 = cJTGetDataLists.ReplaceSQLText(conn,select1,"","","",null);
        select2 = cJTGetDataLists.ReplaceSQLText(conn,select2,"","","",null);
				
        // Both statements load under the table name objekter. Their column order makes "order by
        // 1..10, 14, 15" sort by k1 to k10, then jobbspes_k, then js_objectid, the same keys the
        // group bands use. js_objectid falls back to objectid when it is null or 0, so js_objectid
        // null with objectid 42 gives 42.
        status = conn.GetDataSet(ref ds_data, "objekter",
          select1 + " order by 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 14, 15");
				// A failed load throws, so the rest of the method, including the cost load, is
				// skipped.
				if(status != "OK")
				{
					throw new cDBException(status);
				}
        status = conn.GetDataSet(ref ds_data, "objekter",
        						select2 + " order by 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 14, 15");
				if(status != "OK")
				{
        	throw new cDBException(status);
        }

				// Costs are fetched with the same filter text, so they cover the same jobs.
				GetResources(wtot);

			}	
			catch(cDBException e)
			{
				// A cDBException shows the database status text to the user, and any other
				// exception goes to the general handler. Neither is rethrown, so the constructor
				// carries on with a partly filled DataSet.
				cUserMessage.ShowMessage(e.JTMessage);
			}
			catch(Exception e)
			{
				cUserMessage.ExceptionHandling(e);
			}

		}				
	
		#endregion

		#region GetResources method

    // dersom arbeidsordre blir det en rap2j med omsyn til jobbplan istedet for jobb_historikk. Denne må byttes ut i alle select- strenger.
    //
		private void GetResources(string s_where)
		{
			string status = "OK";
			
			try
			{
				// Rewrites the u./j. filter from GetJobs for queries that only alias t100jobbplan
				// as jp, the same way select2 is rewritten there.
				string s_where_jp = s_where.Replace("decode(systemstatus,'L',to_char(j.pabegynt_dato,'YYYY'),to_char(j.plan_dato,'YYYY'))","to_char(jp.forfdato,'YYYY')").Replace("u.","jp.");
				s_where_jp = s_where_jp.Replace("j.","jp.");

				// navn som korrespound med ressurstyp (restype)
        //
				string rest_p = "select jp.objectid res_objectid, " + cDBFunctions.nvl("perskat.pris", "0") + 
					" * " + cDBFunctions.nvl("kost.timer", "0") + " pris, kost.restype restype from t100jobbplan jp, " +
					"t186ant_js_ressurser kost, t41personell_kategori perskat where jp.objid in (select objid from utstyr where valid_areas) " +
					"and jp.objectid = kost.objectid and kost.restype = 'P' and kost.kode = perskat.perskat_k and jp.status_k in ('B','F')" + s_where_jp;
				// Personnel cost (rest_p above) is nvl(perskat.pris,0) * nvl(kost.timer,0), so a
				// price of 500 for 3 hours gives 1500. Part cost is the stock fifo_pris times
				// nvl(antall,0); when the (+) outer joins find no stock row, the part's own pris
				// is used instead.
				string rest_r = "select jp.objectid res_objectid, " + cDBFunctions.nvl("lag.fifo_pris", "art.pris") + 
					" * " + cDBFunctions.nvl("kost.antall", "0") + " pris, kost.restype restype from t100jobbplan jp, " +
					"t186ant_js_ressurser kost, t45reserve_del_pa_lager lag, t45reserve_del art where jp.objid in (select objid from utstyr where valid_areas) " +
					"and jp.objectid = kost.objectid and kost.restype = 'R' and kost.kode = lag.resdel_k(+) and kost.lager = lag.reslager_k(+) and kost.kode = art.resdel_k and jp.status_k in ('B','F')" + s_where_jp;
				// Other costs ('D') take kost.pris as it is, with no multiplication.
				string rest_d = "select jp.objectid res_objectid, kost.pris pris, kost.restype restype from t100jobbplan jp, " + 
					"t186ant_js_ressurser kost where jp.objid in (select objid from utstyr where valid_areas) " +
					"and jp.objectid = kost.objectid and kost.restype = 'D' and jp.status_k in ('B','F')" + s_where_jp;
				// The history queries join utstyr u and t24jobb_historikk j, so s_where is
				// appended unchanged. These three use the estimate columns timer_est and
				// antall_est and keep jobs whose systemstatus is not 'L'.
				string rest_pu = "select j.objectid res_objectid, " + cDBFunctions.nvl("perskat.pris", "0") + 
					" * " + cDBFunctions.nvl("kost.timer_est", "0") + " pris, kost.restype restype from utstyr u, t24jobb_historikk j, " +
					"t135ressurser kost, t41personell_kategori perskat where j.objid in (select objid from utstyr where valid_areas) " +
					"and j.objid = u.objid and j.objectid = kost.objectid and kost.restype = 'P' and kost.kode = perskat.perskat_k and j.systemstatus <> 'L'" + s_where;
				string rest_ru = "select j.objectid res_objectid, " + cDBFunctions.nvl("lag.fifo_pris", "art.pris") + 
					" * " + cDBFunctions.nvl("kost.antall_est", "0") + " pris, kost.restype restype from utstyr u, t24jobb_historikk j, " +
					"t135ressurser kost, t45reserve_del_pa_lager lag, t45reserve_del art where j.objid in (select objid from utstyr where valid_areas) " +
					"and j.objid = u.objid and j.objectid = kost.objectid and kost.restype = 'R' and kost.kode = lag.resdel_k(+) and kost.lager = lag.reslager_k(+) and kost.kode = art.resdel_k and j.systemstatus <> 'L'" + s_where;
				string rest_du = "select j.objectid res_objectid, kost.pris pris, kost.restype restype from utstyr u, t24jobb_historikk j, " + 
					"t135ressurser kost where j.objid in (select objid from utstyr where valid_areas) " +
					"and j.objid = u.objid and j.objectid = kost.objectid and kost.restype = 'D' and j.systemstatus <> 'L'" + s_where;
        
				// These copies swap the estimate columns for timer and antall and turn the status
				// test into systemstatus = 'L'. Jobs with status 'L' are therefore priced on
				// actual quantities, and other history jobs on estimates.
				string rest_po = rest_pu.Replace("timer_est", "timer").Replace("<> 'L'", "= 'L'");
				string rest_ro = rest_ru.Replace("antall_est", "antall").Replace("<> 'L'", "= 'L'");
				// rest_du has no estimate column, so only its status test changes.
				string rest_do = rest_du.Replace("<> 'L'", "= 'L'");

        // bytte ut dersom det finnes funksjoner i select- setningen for spesielle database
        //
				rest_p = cJTGetDataLists.ReplaceSQLText(conn,rest_p,"","","",null);
				rest_r = cJTGetDataLists.ReplaceSQLText(conn,rest_r,"","","",null);
				rest_d = cJTGetDataLists.ReplaceSQLText(conn,rest_d,"","","",null);
				rest_pu = cJTGetDataLists.ReplaceSQLText(conn,rest_pu,"","","",null);
				rest_ru = cJTGetDataLists.ReplaceSQLText(conn,rest_ru,"","","",null);
				rest_du = cJTGetDataLists.ReplaceSQLText(conn,rest_du,"","","",null);
				rest_po = cJTGetDataLists.ReplaceSQLText(conn,rest_po,"","","",null);
				rest_ro = cJTGetDataLists.ReplaceSQLText(conn,rest_ro,"","","",null);
				rest_do = cJTGetDataLists.ReplaceSQLText(conn,rest_do,"","","",null);
				
        // henter ut kostnader og legger til datasettet
        status = conn.GetDataSet(ref ds_data, "kostnader", rest_p);
				// All nine loads use the table name kostnader. The first failure throws, the
				// remaining queries are not run, and the costs loaded so far stay in place.
				if(status != "OK")
				{
					throw new cDBException(status);
				}
				status = conn.GetDataSet(ref ds_data, "kostnader", rest_r);
				if(status != "OK")
				{
					throw new cDBException(status);
				}
				status = conn.GetDataSet(ref ds_data, "kostnader", rest_d);
				if(status != "OK")
				{
					throw new cDBException(status);
				}
				status = conn.GetDataSet(ref ds_data, "kostnader", rest_pu);
				if(status != "OK")
				{
					throw new cDBException(status);
				}
				status = conn.GetDataSet(ref ds_data, "kostnader", rest_ru);
				if(status != "OK")
				{
					throw new cDBException(status);
				}
				status = conn.GetDataSet(ref ds_data, "kostnader", rest_du);
				if(status != "OK")
				{
					throw new cDBException(status);
				}
				status = conn.GetDataSet(ref ds_data, "kostnader", rest_po);
				if(status != "OK")
				{
					throw new cDBException(status);
				}
				status = conn.GetDataSet(ref ds_data, "kostnader", rest_ro);
				if(status != "OK")
				{
					throw new cDBException(status);
				}
				status = conn.GetDataSet(ref ds_data, "kostnader", rest_do);
				if(status != "OK")
				{
					throw new cDBException(status);
				}
			}			
			catch(cDBException e)
			{
				// Errors are reported, not rethrown, so the job rows remain, and jobs whose costs
				// were not loaded print 0 through the ISNULL sums.
				cUserMessage.ShowMessage(e.JTMessage);
			}
			catch(Exception e)
			{
				cUserMessage.ExceptionHandling(e);
			}
		}				

		#endregion

		/// <summary>
		/// Add DetailSreportBand to the report
		/// </summary>
		/// 
		private DetailBand AddSection()
		{
			DetailBand det = new DetailBand();
			det.KeepTogether = true;

			#region XRLabel and XRText controls creation

			cJTXRLabel lbl_omr = new cJTXRLabel();
			lbl_omr.Location = new Point(10,10);					
			lbl_omr.Width = 80;			
			lbl_omr.Text = cJTApplicationText.GetUserMessage(conn, "MArea");
			
			cJTXRText txb_omr = new cJTXRText();
			// Bound to the area's own code column, k(OmradeNivaa); txb_omr_BeforePrint replaces
			// the code with the named path at print time.
			txb_omr.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.k" + this.reppar.OmradeNivaa.ToString()));
			txb_omr.Name = "txb_omr";
			txb_omr.Tag = "objekter";
			txb_omr.BeforePrint +=new PrintEventHandler(this.txb_omr_BeforePrint);
			txb_omr.Location = new Point(100,10);
			txb_omr.Width = 500;

			//Total cost for the area
			cJTXRLabel lbl_tot_cost = new cJTXRLabel();
			// Captions come from cJTApplicationText by message key. Each caption sits at y 40
			// above its figure at y 60 in the same column: resources at x 200, personnel at 300,
			// other costs at 400 and the total at 500.
			lbl_tot_cost.Location = new Point(500,40);					
			lbl_tot_cost.Width = 100;			
			lbl_tot_cost.Text = cJTApplicationText.GetUserMessage(conn, "TOTKOST");
			
			cJTXRText txb_omr_tot_cost_tot = new cJTXRText();
			txb_omr_tot_cost_tot.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.tot_kost"));
			txb_omr_tot_cost_tot.Name = "txb_omr_cost_tot";
			txb_omr_tot_cost_tot.Tag = "objekter";
			txb_omr_tot_cost_tot.Location = new Point(500,60);
			txb_omr_tot_cost_tot.Width = 100;
			// Running = Group makes the sum cover only the objekter rows of the current group: two
			// jobs with tot_kost 1750 and 250 print 2000, with thousands separators and two
			// decimals.
			txb_omr_tot_cost_tot.Summary = new XRSummary();
			txb_omr_tot_cost_tot.Summary.Func = SummaryFunc.Sum;
			txb_omr_tot_cost_tot.Summary.Running = SummaryRunning.Group;
			txb_omr_tot_cost_tot.Summary.FormatString = "{0:#,##.00}";

			//Personell cost for the area
			cJTXRLabel lbl_pers_cost = new cJTXRLabel();
			lbl_pers_cost.Location = new Point(300,40);					
			lbl_pers_cost.Width = 100;			
			lbl_pers_cost.Text = cJTApplicationText.GetUserMessage(conn, "PersKost");

			cJTXRText txb_omr_cost_pers = new cJTXRText();
			txb_omr_cost_pers.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.pers_kost"));
			txb_omr_cost_pers.Name = "txb_omr_cost_pers";
			txb_omr_cost_pers.Tag = "objekter";
			txb_omr_cost_pers.Location = new Point(300,60);
			txb_omr_cost_pers.Width = 100;
			txb_omr_cost_pers.Summary = new XRSummary();
			txb_omr_cost_pers.Summary.Func = SummaryFunc.Sum;
			txb_omr_cost_pers.Summary.Running = SummaryRunning.Group;
			txb_omr_cost_pers.Summary.FormatString = "{0:#,##.00}";

			//Resource cost for the area
			cJTXRLabel lbl_res_cost = new cJTXRLabel();
			lbl_res_cost.Location = new Point(200,40);					
			lbl_res_cost.Width = 100;			
			lbl_res_cost.Text = cJTApplicationText.GetUserMessage(conn, "ResKost");

			cJTXRText txb_omr_cost_res = new cJTXRText();
			txb_omr_cost_res.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.res_kost"));
			txb_omr_cost_res.Name = "txb_omr_cost_res";
			txb_omr_cost_res.Tag = "objekter";
			txb_omr_cost_res.Location = new Point(200,60);
			txb_omr_cost_res.Width = 100;
			txb_omr_cost_res.Summary = new XRSummary();
			txb_omr_cost_res.Summary.Func = SummaryFunc.Sum;
			txb_omr_cost_res.Summary.Running = SummaryRunning.Group;
			txb_omr_cost_res.Summary.FormatString = "{0:#,##.00}";

			//Diverce for the area
			cJTXRLabel lbl_div_cost = new cJTXRLabel();
			lbl_div_cost.Location = new Point(400,40);					
			lbl_div_cost.Width = 100;			
			lbl_div_cost.Text = cJTApplicationText.GetUserMessage(conn, "DivKost");

			cJTXRText txb_omr_cost_div = new cJTXRText();
			txb_omr_cost_div.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.div_kost"));
			txb_omr_cost_div.Name = "txb_omr_cost_div";
			txb_omr_cost_div.Tag = "objekter";
			txb_omr_cost_div.Location = new Point(400,60);
			txb_omr_cost_div.Width = 100;
			txb_omr_cost_div.Summary = new XRSummary();
			txb_omr_cost_div.Summary.Func = SummaryFunc.Sum;
			txb_omr_cost_div.Summary.Running = SummaryRunning.Group;
			txb_omr_cost_div.Summary.FormatString = "{0:#,##.00}";

			#endregion

			#region GroupHeaderBand 1 creation

			GroupHeaderBand GHB1 = new GroupHeaderBand();
			GHB1.Height = 60;
			GHB1.Level = 0;
			// Area grouping uses k1 through k(OmradeNivaa), so areas with the same last code under
			// different parents stay apart; with OmradeNivaa 2 the fields are k1 and k2.
			for(int i = 1;i<=this.reppar.OmradeNivaa;i++)
			{
				GroupField gf = new GroupField();
				gf.FieldName = "k" + i.ToString();
				GHB1.GroupFields.Add(gf);
			}

			// First line
			XRLine line1 = new XRLine();
			line1.ForeColor = Color.LightBlue;
			line1.LineWidth = 1;
			line1.LineDirection = LineDirection.Horizontal;
			line1.Location = new Point(10, 85);
			line1.Width = 580;

			GHB1.Controls.Add(line1);
			
			GHB1.Controls.Add(lbl_omr);
			GHB1.Controls.Add(txb_omr);
			GHB1.Controls.Add(lbl_tot_cost);
			GHB1.Controls.Add(txb_omr_tot_cost_tot);
			GHB1.Controls.Add(lbl_res_cost);
			GHB1.Controls.Add(txb_omr_cost_res);
			GHB1.Controls.Add(lbl_pers_cost);
			GHB1.Controls.Add(txb_omr_cost_pers);
			GHB1.Controls.Add(lbl_div_cost);
			GHB1.Controls.Add(txb_omr_cost_div);
			#endregion

			#region Create XRLabel and XRText controls for GroupHeaderBand2

			cJTXRLabel lbl_grp = new cJTXRLabel();
			lbl_grp.Location = new Point(30,10);					
			lbl_grp.Width = 80;			
			lbl_grp.Text = cJTApplicationText.GetUserMessage(conn, "Mgroup");
			
			cJTXRText txb_grp = new cJTXRText();
			// The group is one column below the area, k(OmradeNivaa + 1); txb_grp_BeforePrint
			// turns it into a name.
			txb_grp.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.k" + (this.reppar.OmradeNivaa + 1).ToString()));
			txb_grp.Name = "txb_omr";
			txb_grp.Tag = "objekter";
			txb_grp.BeforePrint +=new PrintEventHandler(this.txb_grp_BeforePrint);
			txb_grp.Location = new Point(120,10);
			txb_grp.Width = 450;

			//Total cost for the area
			cJTXRLabel lbl_grp_tot_cost = new cJTXRLabel();
			lbl_grp_tot_cost.Location = new Point(500,40);					
			lbl_grp_tot_cost.Width = 100;			
			lbl_grp_tot_cost.Text = cJTApplicationText.GetUserMessage(conn, "TOTKOST");
			
			cJTXRText txb_grp_tot_cost = new cJTXRText();
			txb_grp_tot_cost.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.tot_kost"));
			txb_grp_tot_cost.Name = "txb_grp_cost_tot";
			txb_grp_tot_cost.Tag = "objekter";
			txb_grp_tot_cost.Location = new Point(500,60);
			txb_grp_tot_cost.Width = 100;
			txb_grp_tot_cost.Summary = new XRSummary();
			txb_grp_tot_cost.Summary.Func = SummaryFunc.Sum;
			txb_grp_tot_cost.Summary.Running = SummaryRunning.Group;
			txb_grp_tot_cost.Summary.FormatString = "{0:#,##.00}";

			//Personell cost for the area
			cJTXRLabel lbl_grp_pers_cost = new cJTXRLabel();
			lbl_grp_pers_cost.Location = new Point(300,40);					
			lbl_grp_pers_cost.Width = 100;			
			lbl_grp_pers_cost.Text = cJTApplicationText.GetUserMessage(conn, "PersKost");

			cJTXRText txb_grp_cost_pers = new cJTXRText();
			txb_grp_cost_pers.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.pers_kost"));
			txb_grp_cost_pers.Name = "txb_grp_cost_pers";
			txb_grp_cost_pers.Tag = "objekter";
			txb_grp_cost_pers.Location = new Point(300,60);
			txb_grp_cost_pers.Width = 100;
			txb_grp_cost_pers.Summary = new XRSummary();
			txb_grp_cost_pers.Summary.Func = SummaryFunc.Sum;
			txb_grp_cost_pers.Summary.Running = SummaryRunning.Group;
			txb_grp_cost_pers.Summary.FormatString = "{0:#,##.00}";

			//Resource cost for the area
			cJTXRLabel lbl_grp_res_cost = new cJTXRLabel();
			lbl_grp_res_cost.Location = new Point(200,40);					
			lbl_grp_res_cost.Width = 100;			
			lbl_grp_res_cost.Text = cJTApplicationText.GetUserMessage(conn, "ResKost");

			cJTXRText txb_grp_cost_res = new cJTXRText();
			txb_grp_cost_res.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.res_kost"));
			txb_grp_cost_res.Name = "txb_grp_cost_res";
			txb_grp_cost_res.Tag = "objekter";
			txb_grp_cost_res.Location = new Point(200,60);
			txb_grp_cost_res.Width = 100;
			txb_grp_cost_res.Summary = new XRSummary();
			txb_grp_cost_res.Summary.Func = SummaryFunc.Sum;
			txb_grp_cost_res.Summary.Running = SummaryRunning.Group;
			txb_grp_cost_res.Summary.FormatString = "{0:#,##.00}";

			//Diverce for the area
			cJTXRLabel lbl_grp_div_cost = new cJTXRLabel();
			lbl_grp_div_cost.Location = new Point(400,40);					
			lbl_grp_div_cost.Width = 100;			
			lbl_grp_div_cost.Text = cJTApplicationText.GetUserMessage(conn, "DivKost");

			cJTXRText txb_grp_cost_div = new cJTXRText();
			txb_grp_cost_div.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.div_kost"));
			txb_grp_cost_div.Name = "txb_grp_cost_div";
			txb_grp_cost_div.Tag = "objekter";
			txb_grp_cost_div.Location = new Point(400,60);
			txb_grp_cost_div.Width = 100;
			txb_grp_cost_div.Summary = new XRSummary();
			txb_grp_cost_div.Summary.Func = SummaryFunc.Sum;
			txb_grp_cost_div.Summary.Running = SummaryRunning.Group;
			txb_grp_cost_div.Summary.FormatString = "{0:#,##.00}";

			#endregion
			
			#region GroupHeaderBand2 creation

			GroupHeaderBand GHB2 = new GroupHeaderBand();
			GHB2.Height = 40;
			GHB2.Level = 1;
			// Each lower level adds one more key; with OmradeNivaa 2 this band groups on k1, k2
			// and k3.
			for(int i = 1;i<=this.reppar.OmradeNivaa + 1;i++)
			{
				GroupField gf = new GroupField();
				gf.FieldName = "k" + i.ToString();
				GHB2.GroupFields.Add(gf);
			}

			// First line
			XRLine line2 = new XRLine();
			line2.ForeColor = Color.LightBlue;
			line2.LineWidth = 1;
			line2.LineDirection = LineDirection.Horizontal;
			line2.Location = new Point(10, 85);
			line2.Width = 580;

			GHB2.Controls.Add(line2);
			
			GHB2.Controls.Add(lbl_grp);
			GHB2.Controls.Add(txb_grp);
			GHB2.Controls.Add(lbl_grp_tot_cost);
			GHB2.Controls.Add(txb_grp_tot_cost);
			GHB2.Controls.Add(lbl_grp_res_cost);
			GHB2.Controls.Add(txb_grp_cost_res);
			GHB2.Controls.Add(lbl_grp_pers_cost);
			GHB2.Controls.Add(txb_grp_cost_pers);
			GHB2.Controls.Add(lbl_grp_div_cost);
			GHB2.Controls.Add(txb_grp_cost_div);
			#endregion      

			#region Create XRLabel and XRText controls for GroupHeaderBand3

			// Without VisEnheter neither the unit band nor any job band is built, since the job
			// block is nested inside this one.
			if(this.reppar.VisEnheter)
			{
				cJTXRLabel lbl_enh = new cJTXRLabel();
				lbl_enh.Location = new Point(50,10);					
				lbl_enh.Width = 80;			
				lbl_enh.Text = cJTApplicationText.GetUserMessage(conn, "Munit");
			
				cJTXRText txb_enh = new cJTXRText();
				// Units use k(OmradeNivaa + 2); txb_enh_BeforePrint turns the code into a name.
				txb_enh.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.k" + (this.reppar.OmradeNivaa + 2).ToString()));
				txb_enh.Name = "txb_omr";
				txb_enh.Tag = "objekter";
				txb_enh.BeforePrint +=new PrintEventHandler(this.txb_enh_BeforePrint);
				txb_enh.Location = new Point(150,10);
				txb_enh.Width = 400;

				//Total cost for the area
				cJTXRLabel lbl_enh_tot_cost = new cJTXRLabel();
				lbl_enh_tot_cost.Location = new Point(500,40);					
				lbl_enh_tot_cost.Width = 100;			
				lbl_enh_tot_cost.Text = cJTApplicationText.GetUserMessage(conn, "TOTKOST");
			
				cJTXRText txb_enh_tot_cost = new cJTXRText();
				txb_enh_tot_cost.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.tot_kost"));
				txb_enh_tot_cost.Name = "txb_enh_cost_tot";
				txb_enh_tot_cost.Tag = "objekter";
				txb_enh_tot_cost.Location = new Point(500,60);
				txb_enh_tot_cost.Width = 100;
				txb_enh_tot_cost.Summary = new XRSummary();
				txb_enh_tot_cost.Summary.Func = SummaryFunc.Sum;
				txb_enh_tot_cost.Summary.Running = SummaryRunning.Group;
				txb_enh_tot_cost.Summary.FormatString = "{0:#,##.00}";

				//Personell cost for the area
				cJTXRLabel lbl_enh_pers_cost = new cJTXRLabel();
				lbl_enh_pers_cost.Location = new Point(300,40);					
				lbl_enh_pers_cost.Width = 100;			
				lbl_enh_pers_cost.Text = cJTApplicationText.GetUserMessage(conn, "PersKost");

				cJTXRText txb_enh_cost_pers = new cJTXRText();
				txb_enh_cost_pers.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.pers_kost"));
				txb_enh_cost_pers.Name = "txb_enh_cost_pers";
				txb_enh_cost_pers.Tag = "objekter";
				txb_enh_cost_pers.Location = new Point(300,60);
				txb_enh_cost_pers.Width = 100;
				txb_enh_cost_pers.Summary = new XRSummary();
				txb_enh_cost_pers.Summary.Func = SummaryFunc.Sum;
				txb_enh_cost_pers.Summary.Running = SummaryRunning.Group;
				txb_enh_cost_pers.Summary.FormatString = "{0:#,##.00}";

				//Resource cost for the area
				cJTXRLabel lbl_enh_res_cost = new cJTXRLabel();
				lbl_enh_res_cost.Location = new Point(200,40);					
				lbl_enh_res_cost.Width = 100;			
				lbl_enh_res_cost.Text = cJTApplicationText.GetUserMessage(conn, "ResKost");

				cJTXRText txb_enh_cost_res = new cJTXRText();
				txb_enh_cost_res.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.res_kost"));
				txb_enh_cost_res.Name = "txb_enh_cost_res";
				txb_enh_cost_res.Tag = "objekter";
				txb_enh_cost_res.Location = new Point(200,60);
				txb_enh_cost_res.Width = 100;
				txb_enh_cost_res.Summary = new XRSummary();
				txb_enh_cost_res.Summary.Func = SummaryFunc.Sum;
				txb_enh_cost_res.Summary.Running = SummaryRunning.Group;
				txb_enh_cost_res.Summary.FormatString = "{0:#,##.00}";

				//Diverce for the area
				cJTXRLabel lbl_enh_div_cost = new cJTXRLabel();
				lbl_enh_div_cost.Location = new Point(400,40);					
				lbl_enh_div_cost.Width = 100;			
				lbl_enh_div_cost.Text = cJTApplicationText.GetUserMessage(conn, "DivKost");

				cJTXRText txb_enh_cost_div = new cJTXRText();
				txb_enh_cost_div.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.div_kost"));
				txb_enh_cost_div.Name = "txb_enh_cost_div";
				txb_enh_cost_div.Tag = "objekter";
				txb_enh_cost_div.Location = new Point(400,60);
				txb_enh_cost_div.Width = 100;
				txb_enh_cost_div.Summary = new XRSummary();
				txb_enh_cost_div.Summary.Func = SummaryFunc.Sum;
				txb_enh_cost_div.Summary.Running = SummaryRunning.Group;
				txb_enh_cost_div.Summary.FormatString = "{0:#,##.00}";

				#region GroupHeaderBand3 creation

				GroupHeaderBand GHB3 = new GroupHeaderBand();
				GHB3.Height = 40;
				GHB3.Level = 2;
				// With OmradeNivaa 2, unit grouping uses k1 through k4.
				for(int i = 1;i<=this.reppar.OmradeNivaa + 2;i++)
				{
					GroupField gf = new GroupField();
					gf.FieldName = "k" + i.ToString();
					GHB3.GroupFields.Add(gf);
				}

				// First line
				XRLine line3 = new XRLine();
				line3.ForeColor = Color.LightBlue;
				line3.LineWidth = 1;
				line3.LineDirection = LineDirection.Horizontal;
				line3.Location = new Point(10, 85);
				line3.Width = 580;

				GHB3.Controls.Add(line3);
			
				GHB3.Controls.Add(lbl_enh);
				GHB3.Controls.Add(txb_enh);
				GHB3.Controls.Add(lbl_enh_tot_cost);
				GHB3.Controls.Add(txb_enh_tot_cost);
				GHB3.Controls.Add(lbl_enh_res_cost);
				GHB3.Controls.Add(txb_enh_cost_res);
				GHB3.Controls.Add(lbl_enh_pers_cost);
				GHB3.Controls.Add(txb_enh_cost_pers);
				GHB3.Controls.Add(lbl_enh_div_cost);
				GHB3.Controls.Add(txb_enh_cost_div);

				#endregion
				// Job details need both VisEnheter and VisJobber.
				if(this.reppar.VisJobber)
				{
					#region Create XRLabel and XRText controls for GroupHeaderBand4

					cJTXRLabel lbl_job = new cJTXRLabel();
					lbl_job.Location = new Point(10,10);					
					lbl_job.Width = 120;			
					lbl_job.Text = cJTApplicationText.GetUserMessage(conn, "MJob");
			
					cJTXRText txb_job = new cJTXRText();
					txb_job.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.jobb_navn"));
					txb_job.Location = new Point(125,10);
					txb_job.Width = 475;

					//Labels dor planned, executed and archived (expected)
					cJTXRLabel lbl_planned = new cJTXRLabel();
					// All three status captions sit at (10,0) because each one goes into its own
					// row panel. FORVENTET heads the row of _b sums, PLANLAGTE the row of _p sums
					// and UTFORTE the row of _u sums.
					lbl_planned.Location = new Point(10,0);					
					lbl_planned.Width = 100;			
					lbl_planned.Text = cJTApplicationText.GetUserMessage(conn, "FORVENTET");

					cJTXRLabel lbl_executed = new cJTXRLabel();
					lbl_executed.Location = new Point(10,0);					
					lbl_executed.Width = 100;			
					lbl_executed.Text = cJTApplicationText.GetUserMessage(conn, "PLANLAGTE");

					cJTXRLabel lbl_archived = new cJTXRLabel();
					lbl_archived.Location = new Point(10,0);					
					lbl_archived.Width = 100;			
					lbl_archived.Text = cJTApplicationText.GetUserMessage(conn, "UTFORTE");

					// REPSUM labels the sum row at y 120, whose figures add all statuses together
					// from pers_kost, res_kost, div_kost and tot_kost.
					cJTXRLabel lbl_sum = new cJTXRLabel();
					lbl_sum.Location = new Point(10,120);					
					lbl_sum.Width = 100;			
					lbl_sum.Text = cJTApplicationText.GetUserMessage(conn, "REPSUM");
			
					//Total cost for the area
					cJTXRLabel lbl_job_tot_cost = new cJTXRLabel();
					lbl_job_tot_cost.Location = new Point(500,40);					
					lbl_job_tot_cost.Width = 100;			
					lbl_job_tot_cost.Text = cJTApplicationText.GetUserMessage(conn, "TOTKOST");
			
					//total cost planned
					cJTXRText txb_job_tot_cost_planned = new cJTXRText();
					// Each status row binds the _b, _p or _u variant of tot, pers, res and div at
					// the same x positions as the sum row. A job with systemstatus 'B' shows its
					// costs in the _b row and zeros in the other two.
					txb_job_tot_cost_planned.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.tot_kost_b"));
					txb_job_tot_cost_planned.Name = "txb_job_cost_tot_b";
					txb_job_tot_cost_planned.Tag = "objekter";
					txb_job_tot_cost_planned.Location = new Point(500,0);
					txb_job_tot_cost_planned.Width = 100;
					txb_job_tot_cost_planned.Summary = new XRSummary();
					txb_job_tot_cost_planned.Summary.Func = SummaryFunc.Sum;
					txb_job_tot_cost_planned.Summary.Running = SummaryRunning.Group;
					txb_job_tot_cost_planned.Summary.FormatString = "{0:#,##.00}";

					//total cost executed
					cJTXRText txb_job_tot_cost_executed = new cJTXRText();
					txb_job_tot_cost_executed.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.tot_kost_p"));
					txb_job_tot_cost_executed.Name = "txb_job_cost_tot_p";
					txb_job_tot_cost_executed.Tag = "objekter";
					txb_job_tot_cost_executed.Location = new Point(500,0);
					txb_job_tot_cost_executed.Width = 100;
					txb_job_tot_cost_executed.Summary = new XRSummary();
					txb_job_tot_cost_executed.Summary.Func = SummaryFunc.Sum;
					txb_job_tot_cost_executed.Summary.Running = SummaryRunning.Group;
					txb_job_tot_cost_executed.Summary.FormatString = "{0:#,##.00}";

					//total cost archived
					cJTXRText txb_job_tot_cost_archived = new cJTXRText();
					txb_job_tot_cost_archived.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.tot_kost_u"));
					txb_job_tot_cost_archived.Name = "txb_job_cost_tot_u";
					txb_job_tot_cost_archived.Tag = "objekter";
					txb_job_tot_cost_archived.Location = new Point(500,0);
					txb_job_tot_cost_archived.Width = 100;
					txb_job_tot_cost_archived.Summary = new XRSummary();
					txb_job_tot_cost_archived.Summary.Func = SummaryFunc.Sum;
					txb_job_tot_cost_archived.Summary.Running = SummaryRunning.Group;
					txb_job_tot_cost_archived.Summary.FormatString = "{0:#,##.00}";

					//sum col
					cJTXRText txb_job_tot_cost = new cJTXRText();
					txb_job_tot_cost.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.tot_kost"));
					txb_job_tot_cost.Name = "txb_job_cost_tot";
					txb_job_tot_cost.Tag = "objekter";
					txb_job_tot_cost.Location = new Point(500,120);
					txb_job_tot_cost.Width = 100;
					txb_job_tot_cost.Summary = new XRSummary();
					txb_job_tot_cost.Summary.Func = SummaryFunc.Sum;
					txb_job_tot_cost.Summary.Running = SummaryRunning.Group;
					txb_job_tot_cost.Summary.FormatString = "{0:#,##.00}";

					//Personell cost for the planned
					cJTXRText txb_job_cost_pers_planned = new cJTXRText();
					txb_job_cost_pers_planned.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.pers_kost_b"));
					txb_job_cost_pers_planned.Name = "txb_job_cost_pers_b";
					txb_job_cost_pers_planned.Tag = "objekter";
					txb_job_cost_pers_planned.Location = new Point(300,0);
					txb_job_cost_pers_planned.Width = 100;
					txb_job_cost_pers_planned.Summary = new XRSummary();
					txb_job_cost_pers_planned.Summary.Func = SummaryFunc.Sum;
					txb_job_cost_pers_planned.Summary.Running = SummaryRunning.Group;
					txb_job_cost_pers_planned.Summary.FormatString = "{0:#,##.00}";

					//Personell cost for the executed
					cJTXRText txb_job_cost_pers_executed = new cJTXRText();
					txb_job_cost_pers_executed.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.pers_kost_p"));
					txb_job_cost_pers_executed.Name = "txb_job_cost_pers_p";
					txb_job_cost_pers_executed.Tag = "objekter";
					txb_job_cost_pers_executed.Location = new Point(300,0);
					txb_job_cost_pers_executed.Width = 100;
					txb_job_cost_pers_executed.Summary = new XRSummary();
					txb_job_cost_pers_executed.Summary.Func = SummaryFunc.Sum;
					txb_job_cost_pers_executed.Summary.Running = SummaryRunning.Group;
					txb_job_cost_pers_executed.Summary.FormatString = "{0:#,##.00}";

					//Personell cost for the archived
					cJTXRText txb_job_cost_pers_archived = new cJTXRText();
					txb_job_cost_pers_archived.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.pers_kost_u"));
					txb_job_cost_pers_archived.Name = "txb_job_cost_pers_u";
					txb_job_cost_pers_archived.Tag = "objekter";
					txb_job_cost_pers_archived.Location = new Point(300,0);
					txb_job_cost_pers_archived.Width = 100;
					txb_job_cost_pers_archived.Summary = new XRSummary();
					txb_job_cost_pers_archived.Summary.Func = SummaryFunc.Sum;
					txb_job_cost_pers_archived.Summary.Running = SummaryRunning.Group;
					txb_job_cost_pers_archived.Summary.FormatString = "{0:#,##.00}";

					//Sum col
					cJTXRLabel lbl_job_pers_cost = new cJTXRLabel();
					lbl_job_pers_cost.Location = new Point(300,40);					
					lbl_job_pers_cost.Width = 100;			
					lbl_job_pers_cost.Text = cJTApplicationText.GetUserMessage(conn, "PersKost");

					cJTXRText txb_job_cost_pers = new cJTXRText();
					txb_job_cost_pers.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.pers_kost"));
					txb_job_cost_pers.Name = "txb_job_cost_tot";
					txb_job_cost_pers.Tag = "objekter";
					txb_job_cost_pers.Location = new Point(300,120);
					txb_job_cost_pers.Width = 100;
					txb_job_cost_pers.Summary = new XRSummary();
					txb_job_cost_pers.Summary.Func = SummaryFunc.Sum;
					txb_job_cost_pers.Summary.Running = SummaryRunning.Group;
					txb_job_cost_pers.Summary.FormatString = "{0:#,##.00}";

					//Resource cost for planned
					cJTXRText txb_job_cost_res_planned = new cJTXRText();
					txb_job_cost_res_planned.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.res_kost_b"));
					txb_job_cost_res_planned.Name = "txb_job_cost_res_b";
					txb_job_cost_res_planned.Tag = "objekter";
					txb_job_cost_res_planned.Location = new Point(200,0);
					txb_job_cost_res_planned.Width = 100;
					txb_job_cost_res_planned.Summary = new XRSummary();
					txb_job_cost_res_planned.Summary.Func = SummaryFunc.Sum;
					txb_job_cost_res_planned.Summary.Running = SummaryRunning.Group;
					txb_job_cost_res_planned.Summary.FormatString = "{0:#,##.00}";

					//Resource cost for executed
					cJTXRText txb_job_cost_res_executed = new cJTXRText();
					txb_job_cost_res_executed.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.res_kost_p"));
					txb_job_cost_res_executed.Name = "txb_job_cost_res_p";
					txb_job_cost_res_executed.Tag = "objekter";
					txb_job_cost_res_executed.Location = new Point(200,0);
					txb_job_cost_res_executed.Width = 100;
					txb_job_cost_res_executed.Summary = new XRSummary();
					txb_job_cost_res_executed.Summary.Func = SummaryFunc.Sum;
					txb_job_cost_res_executed.Summary.Running = SummaryRunning.Group;
					txb_job_cost_res_executed.Summary.FormatString = "{0:#,##.00}";

					//Resource cost for archived
					cJTXRText txb_job_cost_res_archived = new cJTXRText();
					txb_job_cost_res_archived.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.res_kost_u"));
					txb_job_cost_res_archived.Name = "txb_job_cost_res_u";
					txb_job_cost_res_archived.Tag = "objekter";
					txb_job_cost_res_archived.Location = new Point(200,0);
					txb_job_cost_res_archived.Width = 100;
					txb_job_cost_res_archived.Summary = new XRSummary();
					txb_job_cost_res_archived.Summary.Func = SummaryFunc.Sum;
					txb_job_cost_res_archived.Summary.Running = SummaryRunning.Group;
					txb_job_cost_res_archived.Summary.FormatString = "{0:#,##.00}";

					//Label for result summary
					cJTXRLabel lbl_res_cost1 = new cJTXRLabel();
					lbl_res_cost1.Location = new Point(200,40);					
					lbl_res_cost1.Width = 100;			
					lbl_res_cost1.Text = cJTApplicationText.GetUserMessage(conn, "ResKost");
						
					//Resource cost for sum
					cJTXRText txb_job_cost_res = new cJTXRText();
					// This binding has its own format string as well as the summary's.
					txb_job_cost_res.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.res_kost", "{0:#,##.00}"));
					txb_job_cost_res.Name = "txb_job_cost_res";
					txb_job_cost_res.Tag = "objekter";
					txb_job_cost_res.Location = new Point(200,120);
					txb_job_cost_res.Width = 100;
					txb_job_cost_res.Summary = new XRSummary();
					txb_job_cost_res.Summary.Func = SummaryFunc.Sum;
					txb_job_cost_res.Summary.Running= SummaryRunning.Group;
					txb_job_cost_res.Summary.FormatString = "{0:#,##.00}";

					//Diverce cost for planned
					cJTXRText txb_job_cost_div_planned = new cJTXRText();
					txb_job_cost_div_planned.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.div_kost_b"));
					txb_job_cost_div_planned.Name = "txb_job_cost_div_b";
					txb_job_cost_div_planned.Tag = "objekter";
					txb_job_cost_div_planned.Location = new Point(400,0);
					txb_job_cost_div_planned.Width = 100;
					txb_job_cost_div_planned.Summary = new XRSummary();
					txb_job_cost_div_planned.Summary.Func = SummaryFunc.Sum;
					txb_job_cost_div_planned.Summary.Running = SummaryRunning.Group;
					txb_job_cost_div_planned.Summary.FormatString = "{0:#,##.00}";

					//Diverce cost for executed
					cJTXRText txb_job_cost_div_executed = new cJTXRText();
					txb_job_cost_div_executed.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.div_kost_p"));
					txb_job_cost_div_executed.Name = "txb_job_cost_div_p";
					txb_job_cost_div_executed.Tag = "objekter";
					txb_job_cost_div_executed.Location = new Point(400,0);
					txb_job_cost_div_executed.Width = 100;
					txb_job_cost_div_executed.Summary = new XRSummary();
					txb_job_cost_div_executed.Summary.Func = SummaryFunc.Sum;
					txb_job_cost_div_executed.Summary.Running = SummaryRunning.Group;
					txb_job_cost_div_executed.Summary.FormatString = "{0:#,##.00}";

					//Diverce cost for archived
					cJTXRText txb_job_cost_div_archived = new cJTXRText();
					txb_job_cost_div_archived.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.div_kost_u"));
					txb_job_cost_div_archived.Name = "txb_job_cost_div_u";
					txb_job_cost_div_archived.Tag = "objekter";
					txb_job_cost_div_archived.Location = new Point(400,0);
					txb_job_cost_div_archived.Width = 100;
					txb_job_cost_div_archived.Summary = new XRSummary();
					txb_job_cost_div_archived.Summary.Func = SummaryFunc.Sum;
					txb_job_cost_div_archived.Summary.Running = SummaryRunning.Group;
					txb_job_cost_div_archived.Summary.FormatString = "{0:#,##.00}";

					//Label header for result summary
					cJTXRLabel lbl_div_cost1 = new cJTXRLabel();
					lbl_div_cost1.Location = new Point(400,40);					
					lbl_div_cost1.Width = 100;			
					lbl_div_cost1.Text = cJTApplicationText.GetUserMessage(conn, "DivKost");

					//Diverce cost for sum
					cJTXRText txb_job_cost_div = new cJTXRText();
					txb_job_cost_div.DataBindings.Add(new XRBinding("Text", ds_data,"objekter.div_kost", "{0:#,##.00}"));
					txb_job_cost_div.Name = "txb_job_cost_div";
					txb_job_cost_div.Tag = "objekter";
					txb_job_cost_div.Location = new Point(400,120);
					txb_job_cost_div.Width = 100;
					txb_job_cost_div.Summary = new XRSummary();
					txb_job_cost_div.Summary.Func = SummaryFunc.Sum;
					txb_job_cost_div.Summary.Running = SummaryRunning.Group;
					txb_job_cost_div.Summary.FormatString = "{0:#,##.00}";

					#endregion
			
					#region GroupHeaderBand4 creation

					// Go groupheader band involing job, excecuted and acrhived etc.
					//
					GroupHeaderBand GHB4 = new GroupHeaderBand();
					GHB4.Height = 40;
					GHB4.Level = 3;
					// Job grouping repeats the unit keys k1 to k(OmradeNivaa + 2) and adds
					// js_objectid. One job header prints per js_objectid inside each unit, and
					// rows sharing a js_objectid are summed together.
					for(int i = 1;i<=this.reppar.OmradeNivaa + 2;i++)
					{
						GroupField gf = new GroupField();
						gf.FieldName = "k" + i.ToString();
						GHB4.GroupFields.Add(gf);
					}

					GroupField gfj = new GroupField();
					gfj.FieldName = "js_objectid";
					GHB4.GroupFields.Add(gfj);

					// panel1 holds the whole job block; CanShrink and CanGrow let its height
					// follow the status row panels inside it.
					XRPanel panel1 = new XRPanel();
					panel1.SizeF = new SizeF(600, 150);
					panel1.LocationF = new PointF(0, 0);
					panel1.CanShrink = true;
					panel1.CanGrow = true;
					GHB4.Controls.Add(panel1);
					panel1.Controls.Add(lbl_job);
					panel1.Controls.Add(txb_job);

					panel1.Controls.Add(lbl_job_tot_cost);
					panel1.Controls.Add(txb_job_tot_cost);

					// Panel with budget over planned jobs
					//
					XRPanel panel2 = new XRPanel();
					// The status rows sit at y 60, 80 and 100 inside panel1, each 20 high and able
					// to shrink.
					panel2.CanShrink = true;
					panel2.LocationF = new PointF(0, 60);
					panel2.SizeF = new SizeF(600, 20);
					panel2.Controls.Add(lbl_planned);
					panel2.Controls.Add(txb_job_tot_cost_planned);
					panel2.Controls.Add(txb_job_cost_pers_planned);
					panel2.Controls.Add(txb_job_cost_res_planned);
					panel2.Controls.Add(txb_job_cost_div_planned);
					panel1.Controls.Add(panel2);

					// Panel with budget for actual executed jobs
					//
					XRPanel panel3 = new XRPanel();
					panel3.CanShrink = true;
					panel3.LocationF = new PointF(0, 80);
					panel3.SizeF = new SizeF(600, 20);
					panel3.Controls.Add(lbl_executed);
					panel3.Controls.Add(txb_job_tot_cost_executed);
					panel3.Controls.Add(txb_job_cost_pers_executed);
					panel3.Controls.Add(txb_job_cost_res_executed);
					panel3.Controls.Add(txb_job_cost_div_executed);
					panel1.Controls.Add(panel3);

					// Panel with archived jobs
					//
					XRPanel panel4 = new XRPanel();
					panel4.CanShrink = true;
					panel4.LocationF = new PointF(0, 100);
					panel4.SizeF = new SizeF(600, 20);
					panel4.Controls.Add(lbl_archived);
					panel4.Controls.Add(txb_job_tot_cost_archived);
					panel4.Controls.Add(txb_job_cost_pers_archived);
					panel4.Controls.Add(txb_job_cost_res_archived);
					panel4.Controls.Add(txb_job_cost_div_archived);
					panel1.Controls.Add(panel4);

					panel1.Controls.Add(lbl_res_cost1);
					panel1.Controls.Add(txb_job_cost_res);
					panel1.Controls.Add(lbl_job_pers_cost);
					panel1.Controls.Add(txb_job_cost_pers);
					panel1.Controls.Add(lbl_div_cost1);
					panel1.Controls.Add(txb_job_cost_div);
					panel1.Controls.Add(lbl_sum);

					// Second line and footer band
					//
					XRLine line4 = new XRLine();
					line4.ForeColor = Color.LightBlue;
					line4.LineWidth = 1;
					line4.LineDirection = LineDirection.Horizontal;
					line4.Location = new Point(10, 0);
					line4.Width = 580;

					// A level 3 footer with a rule closes each job group. GFB3, GFB2 and GFB1
					// below pair with the headers of the same Level and each add 10 units of
					// space.
					GroupFooterBand GFB4 = new GroupFooterBand();
					GFB4.Level = 3;
					GFB4.Controls.Add(line4);
					GFB4.Height = 10;

					// Added only in this branch, so job bands exist only when both flags are set.
					detrep.Bands.Add(GHB4);
					detrep.Bands.Add(GFB4);

					#endregion
				}

				GroupFooterBand GFB3 = new GroupFooterBand();
				GFB3.Level = 2;
				GFB3.Height = 10;

				detrep.Bands.Add(GHB3);
				detrep.Bands.Add(GFB3);
			}

			// Footer bands
			GroupFooterBand GFB2 = new GroupFooterBand();
			GFB2.Level = 1;
			GFB2.Height = 10;

			GroupFooterBand GFB1 = new GroupFooterBand();
			GFB1.Level = 0;
			GFB1.Height = 10;

			// Area and group bands are added in every case.
			detrep.Bands.Add(GHB2);
			detrep.Bands.Add(GFB2);
			detrep.Bands.Add(GHB1);
			detrep.Bands.Add(GFB1);

			#endregion
			// The detail band stays empty; all content is in the group headers.
			det.Height = 20;
			return det;
		}

		/// <summary>
		/// Returns an empty 10-high report header for detrep, kept together on one page.
		/// </summary>
		private ReportHeaderBand AddHeader(string s_table)
		{
			ReportHeaderBand rhb = new ReportHeaderBand();
			rhb.KeepTogether = true;
        	rhb.Height = 10;
			return rhb;
		}
        /// <summary>
        /// Returns an empty report footer for detrep, kept together on one page.
        /// </summary>
        private ReportFooterBand AddSummary(string s_table)
        {
			ReportFooterBand rhb = new ReportFooterBand();
			rhb.KeepTogether = true;

        	return rhb;
        }

		#endregion

        /// <summary>
        /// Builds the whole report during construction: clone the connection, read the parameters,
        /// build and fill the DataSet, then create detrep and its bands. When the cloned connection
        /// does not report OK, none of this runs and the report has only what the base template
        /// provides.
        /// </summary>
        public cJTBudgetSimulated(string s_header, ArrayList a_where, ArrayList a_sort)
            : base(s_header)
        {
            // The report's queries run on their own connection, cloned from the login data held in
            // cStartData.
            conn = cDBConn.CloneCurrentConnection(cStartData.IsOsUser, cStartData.JTUser, cStartData.JTDBName, cStartData.JTPwd, cStartData.DBProviderType, cStartData.DBProvider);
            if (conn.DBStatus() == "OK")
            {
                reppar = new cReportParams(a_where, a_sort);
                #region Show parameter form

                // The parameter form is added only when there are where-parameters to show.
                if (a_where != null && a_where.Count > 0)
                {
                    AddParameterForm(this.Detail, a_where, a_sort);
                }

                #endregion

                #region Create the DataSet

                ds_data = new DataSet();

                #region Creat table for columns for objekter

                // The tables must exist before AddRelations adds the relation and expression
                // columns. Those columns must exist before AddSection binds to tot_kost and the
                // other computed names.
                AddObjekterTable();

                #endregion 	
                #region Add relations between all tables

                AddRelations();

                #endregion 	

                #region Get all objects with jobs

                // Errors inside GetJobs are shown and swallowed, so the layout is still built even
                // with no data.
                GetJobs();

                #endregion 	
                #endregion

                // Create detail report band for objekter
                //
                detrep = new DetailReportBand();
                // detrep iterates the objekter rows; the group bands, the BeforePrint handlers and
                // the summaries all work over this DataMember.
                detrep.DataSource = ds_data;
                detrep.DataMember = "objekter";
                detrep.Bands.Add(AddHeader("objekter"));
                // AddSection must run after detrep is assigned, because it adds its group bands to
                // detrep and the handlers it attaches read detrep's current row.
                detrep.Bands.Add(AddSection());
                detrep.Bands.Add(AddSummary("objekter"));

				// Add detail to the report
				//
                this.Bands.Add(detrep);
            }
        }
		#region Dispose method

		protected override void Dispose(bool disposing)
		{
			// The base class will take care of all wrapped components.
			base.Dispose(disposing);
		}

		#endregion
	}
}
