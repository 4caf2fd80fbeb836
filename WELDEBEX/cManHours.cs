/*
 * Builds a DataSet of resource hour rows by running SQL against the given connection, filtered by
 * report parameters built from two ArrayLists. The constructor does all the work: it turns the
 * parameters into WHERE fragments for job status, date range, person category and project. It then
 * optionally loads equipment-level rows and always loads job-history rows, both into the table
 * named "timer". Errors are shown to the user instead of thrown, so DSData can afterwards be null,
 * empty or partly filled.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.OleDb;
using JTDBConn;
using JTUserMessage;
using System.Windows.Forms;

namespace WELDEBEX
{
    public class cManHours
    {
        private cDBConn activeconn = null;
        /// <summary>
        /// Filled by the constructor; stays null if it fails before the DataSet is created.
        /// </summary>
        private DataSet ds = null;

        public DataSet DSData
        {
            get
            {
                return this.ds;
            }
        }

        /// <summary>
        /// Both lists go to cReportParams, which supplies every filter used below.
        /// </summary>
        public cManHours(cDBConn conn, ArrayList a_w, ArrayList a_s)
        {
            string dbres = "OK";

            try
            {
                cReportParams rp = new cReportParams(a_w, a_s);
                
                string avwhere = "";

                // The two inclusion flags give four status filters: both flags give any non-null
                // status, InklPlanAO alone excludes 'L', InklUtfAO alone keeps only 'L', and
                // neither gives the empty-string case.
                if (rp.InklPlanAO)
                {
                    if (rp.InklUtfAO)
                    {
                        avwhere = "j.systemstatus is not null";
                    }
                    else
                    {
                        avwhere = "j.systemstatus not in ('L')";
                    }
                }
                else
                {
                    if (rp.InklUtfAO)
                    {
                        avwhere = "j.systemstatus in ('L')";
                    }
                    else
                    {
                        // Oracle treats an empty literal as NULL, so this condition matches no
                        // rows and the job query returns nothing.
                        avwhere = "j.systemstatus in ('')";
                    }
                }
                

                string stwhere = "";

                if (rp.FraDatoExist) 
				{
					// Both sides become Julian day numbers, so whole days are compared and a time
					// of day on r.dato does not push a row on the end date out of range.
					stwhere  = JTLib.cFunctions.AddAnd(stwhere," to_number(to_char(r.dato,'J')) >= to_number(to_char(to_date('"+rp.FraDato.ToString("dd.MM.yyyy")+"','dd.mm.yyyy'),'J')) ");
				}	
				if (rp.TilDatoExist) 
				{
					stwhere  = JTLib.cFunctions.AddAnd(stwhere," to_number(to_char(r.dato,'J')) <= to_number(to_char(to_date('"+rp.TilDato.ToString("dd.MM.yyyy")+"','dd.mm.yyyy'),'J')) ");
				}	
                
                // "%" means no filter; otherwise the text goes inside the IN list unchanged, so it
                // must already be a comma-separated list of codes.
                if (rp.PerskatFlere.Length > 0 && rp.PerskatFlere != "%")
                {
                    stwhere = JTLib.cFunctions.AddAnd(stwhere," r.kode in (" + rp.PerskatFlere + ") ");
                }

                string prosjektwhere = "";
                string prosjektonestr2 = "";

                if (rp.Prosjekt.Length > 0 && rp.Prosjekt != "%")
                {
                    // Doubling single quotes keeps a quote in the project value from ending the
                    // SQL literal.
                    string prosjekt = rp.Prosjekt.Replace("'", "''");
                    prosjektwhere = " and u.objid in (select objid from t112dok_prosjekt where prosj_ref = '" + prosjekt + "')";
                    // Job rows match either by the job's own project code or by the equipment's
                    // project link.
                    prosjektonestr2 = " and (j.prosjekt_k = '" + prosjekt + "' or j.objid in (select objid from t112dok_prosjekt where prosj_ref = '" + prosjekt + "'))";
                }
                



                this.ds = new DataSet();
                DataSet ds2 = new DataSet();

                // AddAnd output has no leading "and", so one is added here because stwhere follows
                // other conditions.
                if (stwhere.Length > 0)
                {
                    stwhere = " and " + stwhere; 
                }

                // Only resource rows of type 'P' are read.
                string onestr2 = "restype in ('P')";
                string strsql = "";

                if (rp.InklUtstyr)
                {
                    // Job columns are filled with empty literals so these equipment rows have the
                    // same columns as the job query below.
                    strsql = "Select u.k1 k1,u.k2 k2, u.k3 k3, u.k4 k4, u.k5 k5, u.k6 k6, u.k7 k7, u.k8 k8, u.k9 k9, u.k10 k10, u.navn uts_navn, '' jobbnavn, '' utfort_dato, '' jobb_arsak_k, r.arsak_k ressurs_arsak_k, '' jobbspes_k, '' styringstype, '' status_k, '' objectid, '' jobbkat_k, '' utf_avd, to_char(r.dato, 'RRRR') okoaar, jobt_dbpk.finnokoperiode(r.dato) okoperiode, r.antall antall, r.antall_est antall_est, " + JTLib.cDBFunctions.nvl("r.timer", "'0'") + " timer, " + JTLib.cDBFunctions.nvl("r.timer_est","'0'") + " timer_est, r.pris stk_pris, r.basval_pris total_pris, r.merknad merknad, r.restype restype, r.kode kode, r.dato dato, r.lager lager, '' systemstatus, (select min(prosj_ref || ' - ' || prosj_navn) from t112dok_prosjekt where objid = u.objid) prosjektnavn from t135ressurser r, utstyr u where r.objectid = u.objid and " + onestr2 + stwhere + prosjektwhere; 
                    dbres = conn.GetDataSet(ref this.ds, "timer", strsql + " order by dato");
                    if (dbres != "OK")
                    {
                        throw new cDBException(dbres);
                    }
                }
                
                strsql = "Select u.k1 k1,u.k2 k2, u.k3 k3, u.k4 k4, u.k5 k5, u.k6 k6, u.k7 k7, u.k8 k8, u.k9 k9, u.k10 k10, u.navn uts_navn, j.navn jobbnavn, j.pabegynt_dato utfort_dato, j.arsak_k jobb_arsak_k, r.arsak_k ressurs_arsak_k, j.jobbspes_k jobbspes_k, '' styringstype, j.status_k status_k, j.objectid objectid, j.jobbkat_k jobbkat_k, j.utf_avd utf_avd, to_char(r.dato, 'RRRR') okoaar, jobt_dbpk.finnokoperiode(r.dato) okoperiode, r.antall antall, r.antall_est antall_est, " + JTLib.cDBFunctions.nvl("r.timer", "'0'") + " timer, " + JTLib.cDBFunctions.nvl("r.timer_est","'0'") + " timer_est, r.pris stk_pris, r.basval_pris total_pris, r.merknad merknad, r.restype restype, r.kode kode, r.dato dato, r.lager lager, j.systemstatus systemstatus, case when j.prosjekt_k is not null then (select prosj_ref || ' - ' || prosj_navn from t112dok_prosjekt where prosj_ref = j.prosjekt_k) when j.objid is not null then (select min(prosj_ref || ' - ' || prosj_navn) from t112dok_prosjekt where objid = u.objid) end prosjektnavn from t135ressurser r, utstyr u, t24jobb_historikk j where r.objectid = j.objectid and j.objid = u.objid and " + onestr2 + " and " + avwhere + stwhere + prosjektonestr2; 

                // Uses the same table name as the equipment query, so both result sets go into
                // "timer".
                dbres = conn.GetDataSet(ref this.ds, "timer", strsql + " order by dato");
                if (dbres != "OK")
                {
                    throw new cDBException(dbres);
                }

            }
            catch (cDBException dbex)
            {
                // Database errors are shown, not rethrown, so construction always completes.
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }
    }
}
