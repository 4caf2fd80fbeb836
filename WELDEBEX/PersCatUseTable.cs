/*
 * Builds a day-by-day table of hours per personnel category, estimated and used, for a date range
 * and a set of report filters. The constructor turns the equipment-level, area, owner, area-list
 * and department filters into one SQL condition. It then walks the range one day at a time. For
 * each day it runs aggregate queries over job history and, optionally, job plans, restricted to
 * jobs active on that day. It adds two rows for every category in dt_perskat: one with estimated
 * hours and one, with the code prefixed "USED_", with actual hours.
 */
using System;
using System.Data;
using System.Linq;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    public class PersCatUseTable : DataTable
    {
        public PersCatUseTable(DataTable dt_perskat, DateTime start, DateTime slutt, bool b_showest, cReportParams reppar)
        {
            string s_out = "OK";

            try
            {
                //Creating DataTable.
                this.Columns.Add("dato", typeof(System.DateTime));
                this.Columns.Add("perskat_k", typeof(System.String));
                this.Columns.Add("timer", typeof(System.Double));

                string s_sqlarea = "";
                string s_equip = "";

                // Each of the levels 1 to 10 may carry its own filter on column k1 to k10. Empty
                // values and "%" are skipped. GetWhereOperator picks the comparison operator and
                // may rewrite the value through ref before it is quoted.
                for (int i = 1; i < 11; i++) // Søker på objektnivåene 1 til 10
                {
                    string s_filtervalue = reppar.K(i.ToString());
                    if (s_filtervalue.Length > 0 && s_filtervalue != "%")
                    {
                        string s_operator = cFunctions.GetWhereOperator(ref s_filtervalue);
                        s_equip = cFunctions.AddAnd(s_equip, " k" + i.ToString() + " " + s_operator + " '" + s_filtervalue.Replace("'", "''") + "'");
                    }
                }

                if (reppar.Omrade != "%")
                {
                    string s_filtervalue = reppar.Omrade;
                    string s_operator = cFunctions.GetWhereOperator(ref s_filtervalue);

                    s_equip = cFunctions.AddAnd(s_equip, " k" + reppar.OmradeNivaa.ToString() + " " + s_operator + " '" + s_filtervalue.Replace("'", "''") + "'");
                }

                if (reppar.Utstyrseier != "%")
                {
                    string s_filtervalue = reppar.Utstyrseier;
                    string s_operator = cFunctions.GetWhereOperator(ref s_filtervalue);

                    s_equip = cFunctions.AddAnd(s_equip, " eier " + s_operator + " '" + s_filtervalue.Replace("'", "''") + "'");
                }

                // A comma list becomes an IN list: "A,B" yields k<n> in ('A','B'). Quotes are
                // doubled before the commas are expanded, so the inserted quotes stay intact.
                if (reppar.OmradeListe != "%")
                {
                    s_equip = cFunctions.AddAnd(s_equip, " k" + reppar.OmradeNivaa.ToString() + " in ('" + reppar.OmradeListe.Replace("'", "''").Replace(",", "','") + "')");
                }

                // The equipment conditions are wrapped in one subquery on utstyr only when at
                // least one was added; otherwise no area restriction is applied.
                if (s_equip.Length > 0)
                {
                    s_sqlarea = " and j.objid in (select objid from utstyr where " + s_equip + ")";
                }

                if (reppar.AnsvAvd != "%")
                {
                    s_sqlarea = s_sqlarea + " and j.jobbkat_k like '" + reppar.AnsvAvd.Replace("'", "''") + "'";
                }

                if (reppar.UtfAvd != "%")
                {
                    s_sqlarea = s_sqlarea + " and j.utf_avd like '" + reppar.UtfAvd.Replace("'", "''") + "'";
                }

                // Hours are spread evenly over the inclusive Julian-day span of each job, so a
                // 12-hour job running over 3 days adds 4 hours to each day. A zero-day span gives
                // 0 instead of a division.
                string s_used_h = "select r.kode as kode, " +
                            "sum(decode(to_number(to_char(j.ferdig_dato,'J'))-to_number(to_char(j.plan_dato,'J'))+1,0,0,nvl(r.timer_est,0)/" +
                            "(to_number(to_char(j.ferdig_dato,'J'))-to_number(to_char(j.plan_dato,'J'))+1))) as timer_est, " +
                            "sum(decode(to_number(to_char(j.ferdig_dato,'J'))-to_number(to_char(j.plan_dato,'J'))+1,0,0,nvl(r.timer,0)/" +
                            "(to_number(to_char(j.ferdig_dato,'J'))-to_number(to_char(j.plan_dato,'J'))+1))) as timer from t24jobb_historikk j, t135ressurser r " +
                            "where j.objectid = r.objectid and (j.objid > 0 or j.objid in (select objid from utstyr where valid_areas)) " +
                            "and r.restype = 'P' " + s_sqlarea;

                // Planned jobs with status B or F spread their resource hours over forfdato to
                // ferdig_dato as timer_est, and their timer is always 0, so they never add to the
                // USED_ rows.
                string s_used_plan_h = "select r.kode as kode, " +
                                "sum(decode(to_number(to_char(j.ferdig_dato,'J'))-to_number(to_char(j.forfdato,'J'))+1,0,0,nvl(r.timer,0)/" +
                                "(to_number(to_char(j.ferdig_dato,'J'))-to_number(to_char(j.forfdato,'J'))+1))) as timer_est, " +
                                "sum(0) as timer from t100jobbplan j, t186ant_js_ressurser r " +
                                "where j.objectid = r.objectid and (j.objid > 0 or j.objid in (select objid from utstyr where valid_areas)) " +
                                "and (j.status_k = 'B' or j.status_k = 'F') and r.restype = 'P' " + s_sqlarea;

                string s_groupby = @" group by kode";


                // Steps one calendar day at a time, up to and including slutt's date. dt_current
                // keeps start's time of day, and that value is written into dato. A 3-day range
                // with 4 categories yields 24 rows.
                for (DateTime dt_current = start; dt_current.Date <= slutt.Date; dt_current = dt_current.AddDays(1))
                {
                    // Selects jobs active on the current day, meaning started on or before it and
                    // finished on or after it, so each job adds only its per-day share for that
                    // day.
                    string s_where = " and (to_number(to_char(plan_dato,'J')) <= to_number(to_char(to_date('" + dt_current.Date.ToString("dd.MM.yyyy") +
                                     "','dd.mm.yyyy'),'J')) and to_number(to_char(ferdig_dato,'J')) >= to_number(to_char(to_date('" +
                                     dt_current.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')))";
                    string s_where1 = s_where.Replace("plan_dato", "forfdato");

                    // A new DataSet each day keeps the previous day's rows out of that day's sums.
                    DataSet ds = new DataSet();

                    string s_sql = s_used_h + s_where + s_groupby;
                    string s_sql_est = s_used_plan_h + s_where1 + s_groupby;

                    s_sql = cJTGetDataLists.ReplaceSQLText(cActiveConn.ActiveConn, s_sql, "", "", "", null);
                    s_sql_est = cJTGetDataLists.ReplaceSQLText(cActiveConn.ActiveConn, s_sql_est, "", "", "", null);

                    s_out = cActiveConn.ActiveConn.GetDataSet(ref ds, "ressursbruk", s_sql);

                    if (s_out != "OK") { throw new cDBException(s_out); }

                    if (b_showest)
                    {
                        s_out = cActiveConn.ActiveConn.GetDataSet(ref ds, "ressursbruk", s_sql_est);

                        if (s_out != "OK") { throw new cDBException(s_out); }
                    }

                    // Every category in dt_perskat gets rows for every day, even with no hours, so
                    // the output has a fixed shape per day.
                    foreach (DataRow row in dt_perskat.Rows)
                    {
                        // All rows in ressursbruk with this code are summed, so several result
                        // rows for one code add up, and DBNull counts as 0.
                        DataRow[] rows = ds.Tables["ressursbruk"].Select("kode = '" + row["perskat_k"] + "'");

                        DataRow newrow = this.NewRow();
                        newrow["dato"] = dt_current;
                        newrow["perskat_k"] = row["perskat_k"];

                        DataRow newrow1 = this.NewRow();
                        newrow1["dato"] = dt_current;
                        newrow1["perskat_k"] = "USED_" + row["perskat_k"];

                        if (rows.Length > 0)
                        {
                            newrow["timer"] = rows.Sum(r => r["timer_est"] == DBNull.Value ? 0.0 : Convert.ToDouble(r["timer_est"]));
                            newrow1["timer"] = rows.Sum(r => r["timer"] == DBNull.Value ? 0.0 : Convert.ToDouble(r["timer"]));
                        }
                        else
                        {
                            // Categories with no matching rows get an explicit 0 rather than
                            // DBNull.
                            newrow["timer"] = 0;
                            newrow1["timer"] = 0;
                        }

                        this.Rows.Add(newrow);
                        this.Rows.Add(newrow1);
                    }
                }
            }
            catch (cDBException ex1)
            {
                // Errors are shown to the user and not rethrown, so the table keeps the rows of
                // days finished before the failure.
                cUserMessage.ShowMessage(ex1.JTMessage);
            }
            catch (Exception ex1)
            {
                cUserMessage.ShowMessage(ex1.Message);
            }
        }

    }
}
