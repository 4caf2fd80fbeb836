/*
 * Loads rows of person-type resources ('P') into a table named "timer" in DSData, together with
 * equipment, job and project details. The rows are filtered by resource date, person categories,
 * project and a job system-status condition chosen from two flags. When equipment is included, a
 * first query loads resources booked directly on equipment. A second query then loads resources
 * booked on jobs, and both queries fill the same table. Errors are shown to the user and not
 * rethrown.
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
	/// Summary description for cManHours.
	/// </summary>
	public class cManHours
	{
		DatabaseHandler activeconn;
		DataSet ds;

		public DataSet DSData 
		{ 
			get { return ds; }
		}

		public cManHours(DatabaseHandler conn, ArrayList a_w, ArrayList a_s)
		{
			string ret = "OK";

			try
			{
				// Extract parameters from where/sort arrays
				// ------------------------------------------------------------------------

				cReportParams crp = new cReportParams(a_w, a_s);

				string s_status = "";
				// Planned and executed maps to any non-null status, planned only to status not
				// 'L', executed only to status 'L', and neither to "in ('')".
				if (crp.InklPlanAO)
				{
					if (crp.InklUtfAO)
					{
						s_status = "j.systemstatus is not null";
					}
					else
					{
						s_status = "j.systemstatus not in ('L')";
					}
				}
				else
				{
					if (crp.InklUtfAO)
					{
						s_status = "j.systemstatus in ('L')";

					}
					else
					{
						s_status = "j.systemstatus in ('')";
					}
				}

				// s_sql starts empty, so once it is filled it gets a leading " and " further down.
				string s_sql = "";
				// Fra dato
				if(crp.FraDatoExist)
				{
					s_sql = cFunctions.AddAnd(s_sql, " " + isyDBC.isyDateCompare("r.dato", crp.FraDato, ">=") + " ");
				}
				// To dato
				if(crp.TilDatoExist)
				{
					s_sql = cFunctions.AddAnd(s_sql, " " + isyDBC.isyDateCompare("r.dato", crp.TilDato, "<=") + " ");
				}

				// Perskat
				if(crp.PerskatFlere.Length > 0 && crp.PerskatFlere != cVariable.Percent)
				{
					// PerskatFlere is placed as-is inside IN (...), so it must already be a
					// comma-separated list of valid SQL literals.
					s_sql = cFunctions.AddAnd(s_sql, " r.kode in (" + crp.PerskatFlere + ") ");
				}

				// Prosjekt
				string s_jobbprosj = "";
				string s_utsprosj = "";

				if(crp.Prosjekt.Length > 0 && crp.Prosjekt != cVariable.Percent)
				{
					string s_prosjekt = crp.Prosjekt.Replace("'", "''");
					// Equipment rows match a project only through the equipment's project link;
					// job rows match either the job's own project code or that link.
					s_utsprosj = " and u.objid in (select objid from t112dok_prosjekt where prosj_ref = '" + s_prosjekt + "')";
					s_jobbprosj = " and (j.prosjekt_k = '" + s_prosjekt + "' or j.objid in (select objid from t112dok_prosjekt where prosj_ref = '" + s_prosjekt + "'))";
				}

				// The DataSet exists before any query runs, so if the second query fails, DSData
				// may still hold the rows from the first.
				this.ds = new DataSet();
				DataSet dsTimer = new DataSet();


				if(s_sql.Length > 0)
					s_sql = " and " + s_sql;

				string s_sql_ = "restype in ('P')";  
				string s_ressurstabell = "";
			
				if(crp.InklUtstyr == true)
				{
					// Job columns are filled with empty literals so these rows have the same
					// columns as the job query; min() picks one name when the equipment has
					// several projects.
					s_ressurstabell = "Select u.k1 k1,u.k2 k2, u.k3 k3, u.k4 k4, u.k5 k5, u.k6 k6, u.k7 k7, u.k8 k8, u.k9 k9, u.k10 k10, u.navn uts_navn, '' jobbnavn, '' utfort_dato, '' jobb_arsak_k, r.arsak_k ressurs_arsak_k, '' jobbspes_k, '' styringstype, '' status_k, '' objectid, '' jobbkat_k, '' utf_avd, " + isyDBC.isyYearToInt("r.dato") + " okoaar, jobt_dbpk.finnokoperiode(r.dato) okoperiode, r.antall antall, r.antall_est antall_est, " + isyDBC.isyNvl("r.timer",  "'0'" ) + " timer, " + isyDBC.isyNvl("r.timer_est", "'0'") + " timer_est, r.pris stk_pris, r.basval_pris total_pris, r.merknad merknad, r.restype restype, r.kode kode, r.dato dato, r.lager lager, '' systemstatus, (select min(prosj_ref || ' - ' || prosj_navn) from t112dok_prosjekt where objid = u.objid) prosjektnavn from t135ressurser r, utstyr u where r.objectid = u.objid and " + s_sql_ + s_sql + s_utsprosj;
					
					ret = conn.GetDataSet(ds, "timer", s_ressurstabell + " order by dato");
					if(ret != "OK")	throw new DatabaseException(ret);
				}

				// The project name comes from the job's project code when one is set; otherwise it
				// comes from the equipment's linked projects.
				s_ressurstabell = "Select u.k1 k1,u.k2 k2, u.k3 k3, u.k4 k4, u.k5 k5, u.k6 k6, u.k7 k7, u.k8 k8, u.k9 k9, u.k10 k10, u.navn uts_navn, j.navn jobbnavn, j.pabegynt_dato utfort_dato, j.arsak_k jobb_arsak_k, r.arsak_k ressurs_arsak_k, j.jobbspes_k jobbspes_k, '' styringstype, j.status_k status_k, j.objectid objectid, j.jobbkat_k jobbkat_k, j.utf_avd utf_avd, " + isyDBC.isyYearToInt("r.dato") + " okoaar, jobt_dbpk.finnokoperiode(r.dato) okoperiode, r.antall antall, r.antall_est antall_est, " + isyDBC.isyNvl("r.timer",  "'0'" ) + " timer, " + isyDBC.isyNvl("r.timer_est", "'0'") + " timer_est, r.pris stk_pris, r.basval_pris total_pris, r.merknad merknad, r.restype restype, r.kode kode, r.dato dato, r.lager lager, j.systemstatus systemstatus, case when j.prosjekt_k is not null then (select prosj_ref || ' - ' || prosj_navn from t112dok_prosjekt where prosj_ref = j.prosjekt_k) when j.objid is not null then (select min(prosj_ref || ' - ' || prosj_navn) from t112dok_prosjekt where objid = u.objid) end prosjektnavn from t135ressurser r, utstyr u, t24jobb_historikk j where r.objectid = j.objectid and j.objid = u.objid and " + s_sql_ + " and " + s_status + s_sql + s_jobbprosj;
					
				// This call uses the same table name as the equipment query, and each query is
				// ordered by date on its own.
				ret = conn.GetDataSet(ds, "timer", s_ressurstabell + " order by dato");
				if(ret != "OK")	throw new DatabaseException(ret);

			}
			catch(DatabaseException be)
			{
				cUserMessage.ShowMessage(be.DatabaseMessage);
			}
			catch(Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}

		}
	}
}
