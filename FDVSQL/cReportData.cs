/*
 * Builds data tables for resource-use reports, with hours for personnel categories spread over
 * days. Both classes build two SQL queries with the same filters. The "used" query reads booked
 * resources on job history (t24jobb_historikk with t135ressurser). The estimate query reads
 * planned resources on job plans with status B or F (t100jobbplan with t186ant_js_ressurser).
 * Filter values come from cReportParams, where "%" means no filter. Queries are passed through
 * cJTGetDataLists.ReplaceSQLText and run on ActiveDatabase.DatabaseHandler, not on a connection
 * passed in. Errors are shown to the user in a message box and not thrown.
 */
using System;
using System.Data;
using System.Windows.Forms;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using System.Linq;

namespace FDVSQL
{
    #region Rapporter som bruker sl datastrukturer

    //*********************************************************************
    //	Generate Resource use chart
    //  
    //*********************************************************************
    public class PersCatUseTable : DataTable
    {
        /// <summary>
        /// Creates a report table with one "estimated" row and one "used" row for each day from
        /// start to slutt inclusive and each category in dt_perskat. The category's perskat_k is
        /// the key of the estimated row; "USED_" plus that key is the key of the used row. For
        /// example, 3 categories over 7 days give 42 rows.
        /// </summary>
        public PersCatUseTable(DataTable dt_perskat,DateTime start, DateTime slutt, bool b_showest,cReportParams reppar) : base()
        {
            string s_ret = "OK";
            try
            {
                Columns.Add("dato", typeof(DateTime));
                Columns.Add("perskat_k", typeof(string));
                Columns.Add("timer", typeof(double));
                string s_where = "";

                string s_asset_where = "";
                // The ten level filters K("1") to K("10") map to columns k1 to k10 of utstyr. An
                // empty value or "%" skips a level. cFunctions.GetWhereOperator receives the value
                // by reference and returns the comparison operator to use. Single quotes are
                // doubled before the value goes into the SQL literal.
                for (int k = 1; k < 11; k++)
                {
                    string s_k = reppar.K(k.ToString());
                    if (s_k.Length > 0 && s_k != "%")
                    {
                        string s_compare = cFunctions.GetWhereOperator(ref s_k);
                        s_asset_where = cFunctions.AddAnd(s_asset_where, " k" + k.ToString() + " " + s_compare + " '" + s_k.Replace("'", "''") + "'");
                    }
                }
                if (reppar.Omrade != "%")
                {
                    string s_omr = reppar.Omrade;
                    string s_compare = cFunctions.GetWhereOperator(ref s_omr);
                    s_asset_where = cFunctions.AddAnd(s_asset_where, " k" + reppar.OmradeNivaa.ToString() + " " + s_compare + " '" + s_omr.Replace("'", "''") + "'");
                }
                if (reppar.Utstyrseier != "%")
                {
                    string s_eier = reppar.Utstyrseier;
                    string s_compare = cFunctions.GetWhereOperator(ref s_eier);
                    s_asset_where = cFunctions.AddAnd(s_asset_where, " eier " + s_compare + " '" + s_eier.Replace("'", "''") + "'");
                }
                if (reppar.OmradeListe != "%")
                {
                    // A comma-separated area list becomes an IN list at the chosen level. For
                    // example, "A,B" becomes in ('A','B').
                    s_asset_where = cFunctions.AddAnd(s_asset_where, " k" + reppar.OmradeNivaa.ToString() + " in ('" + reppar.OmradeListe.Replace("'", "''").Replace(",", "','") + "')");
                }
                // All equipment filters are applied through one subquery on the job's objid, so
                // jobs are limited to matching equipment.
                if (s_asset_where.Length > 0)
                {
                    s_where = " and j.objid in (select objid from utstyr where " + s_asset_where + ")";
                }

                if (reppar.AnsvAvd != "%")
                {
                    s_where = s_where + " and j.jobbkat_k like '" + reppar.AnsvAvd.Replace("'", "''") + "'";
                }
                if (reppar.UtfAvd != "%")
                {
                    s_where = s_where + " and j.utf_avd like '" + reppar.UtfAvd.Replace("'", "''") + "'";
                }
                // Each job's hours are spread evenly over its inclusive day span, from plan_dato
                // to ferdig_dato, plus one day. For example, 9 hours on a job from the 1st to the
                // 3rd gives 3 hours per day. A span that works out to zero gives 0 instead of
                // dividing by zero. This query's timer_est column holds the booked estimate and
                // its timer column holds the hours used.
                string s_sqlcommand_used = "select r.kode as kode, " + "sum(case when " + isyDBC.isyDateToInt("j.ferdig_dato") + "-" + isyDBC.isyDateToInt("j.plan_dato") + "+1 = 0 then 0 else " + isyDBC.isyNvl("r.timer_est", "0") + "/(" + isyDBC.isyDateToInt("j.ferdig_dato") + "-" + isyDBC.isyDateToInt("j.plan_dato") + "+1) end) as timer_est, " +
                             "sum(case when " + isyDBC.isyDateToInt("j.ferdig_dato") + "-" + isyDBC.isyDateToInt("j.plan_dato") + "+1 = 0 then 0 else " + isyDBC.isyNvl("r.timer", "0") + "/(" + isyDBC.isyDateToInt("j.ferdig_dato") + "-" + isyDBC.isyDateToInt("j.plan_dato") + "+1) end) as timer from t24jobb_historikk j, t135ressurser r " +
                             "where j.objectid = r.objectid and (j.valid_objects) and r.restype = 'P' " + s_where;
                // The estimate query spreads planned hours from forfdato to ferdig_dato in the
                // same way. It returns these as timer_est and sets timer to 0, so it adds nothing
                // to the used row.
                string s_sqlcommand_est = "select r.kode as kode, " + "sum(case when " + isyDBC.isyDateToInt("j.ferdig_dato") + "-" + isyDBC.isyDateToInt("j.forfdato") + "+1 = 0 then 0 else " + isyDBC.isyNvl("r.timer", "0") + "/(" + isyDBC.isyDateToInt("j.ferdig_dato") + "-" + isyDBC.isyDateToInt("j.forfdato") + "+1) end) as timer_est, " +
                             "sum(0) as timer from t100jobbplan j, t186ant_js_ressurser r " +
                             "where j.objectid = r.objectid and (j.valid_objects) and (j.status_k = 'B' or j.status_k = 'F') and r.restype = 'P' " + s_where;
                string s_group = " group by kode";



                // One round of queries runs per calendar day. Only the date part is compared, so a
                // time of day in slutt still includes its last day.
                for (DateTime dt = start; dt.Date <= slutt.Date; dt = dt.AddDays(1))
                {
                    // Keeps only jobs whose span covers the day, with plan_dato on or before it
                    // and ferdig_dato on or after it. For the estimate query, the same condition
                    // is used with forfdato in place of plan_dato.
                    string s_utfwhere = " and (" + isyDBC.isyDateCompare("plan_dato", dt, "<=") + "  and " + isyDBC.isyDateCompare("ferdig_dato", dt, ">=") + ")";
                    string s_estwhere = s_utfwhere.Replace("plan_dato", "forfdato");


                    DataSet ds_estused = new DataSet();
                    string s_sql_used = s_sqlcommand_used + s_utfwhere + s_group;
                    string s_sql_est = s_sqlcommand_est + s_estwhere + s_group;
                    s_sql_used = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, s_sql_used);
                    s_sql_est = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, s_sql_est);
                    s_ret = ActiveDatabase.DatabaseHandler.GetDataSet(ds_estused, "ressursbruk", s_sql_used);
                    if (s_ret != "OK")
                    {
                        throw new DatabaseException(s_ret);
                    }
                    // Both result sets are loaded under the same table name, ressursbruk. The
                    // estimate query runs only when b_showest is set.
                    if (b_showest)
                    {
                        s_ret = ActiveDatabase.DatabaseHandler.GetDataSet(ds_estused, "ressursbruk", s_sql_est);
                        if (s_ret != "OK")
                        {
                            throw new DatabaseException(s_ret);
                        }
                    }
                    foreach (DataRow dr in dt_perskat.Rows) // Vis esimert og brukt timer for denne dagen for alle personellkategorier
                    {
                        // All matching rows are summed. When estimates are shown, a category found
                        // in both queries combines the values of the used and estimate rows.
                        DataRow[] arr_row_estused = ds_estused.Tables["ressursbruk"].Select("kode = '" + dr["perskat_k"].ToString() + "'");
                        DataRow drnew = this.NewRow();
                        drnew["dato"] = dt;
                        drnew["perskat_k"] = dr["perskat_k"];

                        DataRow drused = this.NewRow();
                        drused["dato"] = dt;
                        drused["perskat_k"] = "USED_" + dr["perskat_k"];

                        // A category with no matching rows on a day still gets both rows, with 0
                        // hours, so every day has an entry for every category.
                        if (arr_row_estused.Length != 0)
                        {
                            // A DBNull value counts as 0 in the sums.
                            drnew["timer"] = arr_row_estused.Sum(r => r["timer_est"] == DBNull.Value ? 0.0 : Convert.ToDouble(r["timer_est"]));
                            drused["timer"] = arr_row_estused.Sum(r => r["timer"] == DBNull.Value ? 0.0 : Convert.ToDouble(r["timer"]));
                        }
                        else
                        {
                            drnew["timer"] = 0;
                            drused["timer"] = 0;
                        }
                        this.Rows.Add(drnew);
                        this.Rows.Add(drused);
                    }
                }
            }
            catch (DatabaseException db_exc)
            {
                cUserMessage.ShowMessage(db_exc.DatabaseMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }
    }

    //*********************************************************************
    //	Generate Resource and Personell categori use chart
    //  
    //*********************************************************************

    public class HoursUsedAndPlanned
    {
        /// <summary>
        /// Table with week, area-object and category columns, set up by the constructor.
        /// </summary>
        DataTable dt = new DataTable();
        /// <summary>
        /// Builds the same kind of used and estimate queries as PersCatUseTable. Here they are
        /// grouped by category code, job status and area object, and run once for the whole period
        /// rather than day by day. Only the area level, responsible department and performing
        /// department filters apply here.
        /// </summary>
        public HoursUsedAndPlanned(DateTime start, DateTime slutt, bool b_showest, cReportParams reppar)
        {
            string s_ret = "OK";
            try
            {
                dt.Columns.Add("dato", typeof(DateTime));
                dt.Columns.Add("uke", typeof(int));
                dt.Columns.Add("omrade_obj", typeof(int));
                dt.Columns.Add("perskat_k", typeof(string));
                dt.Columns.Add("timer_est", typeof(double));
                dt.Columns.Add("timer", typeof(double));
                string s_where = "";
                if (reppar.Omrade != "%")
                {
                    s_where = s_where + " and j.objid in (select objid from utstyr where k" + reppar.OmradeNivaa.ToString() + " like '" + reppar.Omrade.Replace("'", "''") + "')";
                }
                if (reppar.AnsvAvd != "%")
                {
                    s_where = s_where + " and j.jobbkat_k like '" + reppar.AnsvAvd.Replace("'", "''") + "'";
                }
                if (reppar.UtfAvd != "%")
                {
                    s_where = s_where + " and j.utf_avd like '" + reppar.UtfAvd.Replace("'", "''") + "'";
                }
                // The area object for each job comes from the database function
                // jobt_dbpk.finnomradeobject. It is called with the job's objid, the code plan
                // name and the number of equipment levels from cStartData.
                string s_omrobj = "jobt_dbpk.finnomradeobject(j.objid,'" + cStartData.CodePlanName + "', " + cStartData.NoOfEquipLevels + ")";
                string s_sqlcommand_used = "select r.kode as kode, j.status_k as status_k, " + s_omrobj + " as omrobj, " +
                             "sum(case when " + isyDBC.isyDateToInt("j.ferdig_dato") + "-" + isyDBC.isyDateToInt("j.plan_dato") + "+1 = 0 then 0 else " + isyDBC.isyNvl("r.timer_est", "0") + "/(" + isyDBC.isyDateToInt("j.ferdig_dato") + "-" + isyDBC.isyDateToInt("j.plan_dato") + "+1) end) as timer_est, " +
                             "sum(case when " + isyDBC.isyDateToInt("j.ferdig_dato") + "-" + isyDBC.isyDateToInt("j.plan_dato") + "+1 = 0 then 0 else " + isyDBC.isyNvl("r.timer", "0") + "/(" + isyDBC.isyDateToInt("j.ferdig_dato") + "-" + isyDBC.isyDateToInt("j.plan_dato") + "+1) end) as timer from t24jobb_historikk j, t135ressurser r " +
                             "where j.objectid = r.objectid and (j.valid_objects) and r.restype = 'P' " + s_where;
                string s_sqlcommand_est = "select r.kode as kode, j.status_k as status_k, " + s_omrobj + " as omrobj, " +
                             "sum(case when " + isyDBC.isyDateToInt("j.ferdig_dato") + "-" + isyDBC.isyDateToInt("j.forfdato") + "+1 = 0 then 0 else " + isyDBC.isyNvl("r.timer", "0") + "/(" + isyDBC.isyDateToInt("j.ferdig_dato") + "-" + isyDBC.isyDateToInt("j.forfdato") + "+1) end) as timer_est, " +
                             "sum(0) as timer from t100jobbplan j, t186ant_js_ressurser r " +
                             "where j.objectid = r.objectid and (j.valid_objects) and (j.status_k = 'B' or j.status_k = 'F') and r.restype = 'P' " + s_where;
                string s_group = " group by kode, status_k, omrobj";



                    // Unlike the per-day report, this condition keeps only jobs that fall entirely
                    // inside the period: starting on or after start and finishing on or before
                    // slutt.
                    string s_utfwhere = " and (" + isyDBC.isyDateCompare("plan_dato", start, ">=") + "  and " + isyDBC.isyDateCompare("ferdig_dato", slutt, "<=") + ")";
                    string s_estwhere = s_utfwhere.Replace("plan_dato", "forfdato");


                    DataSet ds_estused = new DataSet();
                    string s_sql_used = s_sqlcommand_used + s_utfwhere + s_group;
                    string s_sql_est = s_sqlcommand_est + s_estwhere + s_group;
                    s_sql_used = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, s_sql_used);
                    s_sql_est = cJTGetDataLists.ReplaceSQLText(ActiveDatabase.DatabaseHandler, s_sql_est);
                    s_ret = ActiveDatabase.DatabaseHandler.GetDataSet(ds_estused, "ressursbruk", s_sql_used);
                    if (s_ret != "OK")
                    {
                        throw new DatabaseException(s_ret);
                    }
                    if (b_showest)
                    {
                        s_ret = ActiveDatabase.DatabaseHandler.GetDataSet(ds_estused, "ressursbruk", s_sql_est);
                        if (s_ret != "OK")
                        {
                            throw new DatabaseException(s_ret);
                        }
                    }
            }
            catch (DatabaseException db_exc)
            {
                cUserMessage.ShowMessage(db_exc.DatabaseMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }
    }
#endregion
}
