/*
 * Reports personnel hours that were used and planned over a date range, filtered by the report
 * parameters. The constructor first sets up the columns of the dt field. It then turns the area,
 * responsible-department and performing-department filters into one SQL condition string. That
 * string is shared by two aggregate queries: one over job history and resource rows, and one over
 * job plans and planned resources. Both queries are limited to jobs lying wholly inside the range.
 * The estimate query runs only when asked for, and any error is shown to the user instead of being
 * thrown.
 */
using System;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    public class HoursUsedAndPlanned
    {
        /// <summary>
        /// Column layout for date, week, area object, personnel category and estimated and actual
        /// hours, defined at the start of the constructor.
        /// </summary>
        private DataTable dt = new DataTable();

        public HoursUsedAndPlanned(DateTime start, DateTime slutt, bool b_showest, cReportParams reppar)
        {
            string s_out = "OK";

            try
            {
                //Creating DataTable.
                dt.Columns.Add("dato", typeof(System.DateTime));
                dt.Columns.Add("uke", typeof(System.Int32));
                dt.Columns.Add("omrade_obj", typeof(System.Int32));
                dt.Columns.Add("perskat_k", typeof(System.String));
                dt.Columns.Add("timer_est", typeof(System.Double));
                dt.Columns.Add("timer", typeof(System.Double));

                string s_sqlarea = "";

                // A value of "%" means no filter. Single quotes are doubled so each value stays
                // one SQL literal, and OmradeNivaa picks which level column k<n> of utstyr is
                // matched.
                if (reppar.Omrade != "%")
                {
                    s_sqlarea = s_sqlarea + " and j.objid in (select objid from utstyr where k" + reppar.OmradeNivaa +
                                " like '" + reppar.Omrade.Replace("'", "''") + "')";
                }

                if (reppar.AnsvAvd != "%")
                {
                    s_sqlarea = s_sqlarea + " and j.jobbkat_k like '" + reppar.AnsvAvd.Replace("'", "''") + "'";
                }

                if (reppar.UtfAvd != "%")
                {
                    s_sqlarea = s_sqlarea + " and j.utf_avd like '" + reppar.UtfAvd.Replace("'", "''") + "'";
                }

                // Database expression that maps each job's objid to its area object, using the
                // code plan name and the number of equipment levels; both queries group on its
                // result as omrobj.
                string s_objrel = "jobt_dbpk.finnomradeobject(j.objid,'" + cStartData.CodePlanName + "', " +
                                  cStartData.NoOfEquipLevels + ")";

                // Each job's hours are spread evenly over its days, counted inclusively as Julian
                // day numbers from plan_dato to ferdig_dato. For example, 12 hours planned on the
                // 1st and finished on the 3rd give 12/3 = 4 per day. The decode yields 0 when the
                // day count is 0, which avoids dividing by zero.
                string s_used_h = "select r.kode as kode, j.status_k as status_k, " + s_objrel + " as omrobj, " +
                            "sum(decode(to_number(to_char(j.ferdig_dato,'J'))-to_number(to_char(j.plan_dato,'J'))+1,0,0,nvl(r.timer_est,0)/" +
                            "(to_number(to_char(j.ferdig_dato,'J'))-to_number(to_char(j.plan_dato,'J'))+1))) as timer_est, " +
                            "sum(decode(to_number(to_char(j.ferdig_dato,'J'))-to_number(to_char(j.plan_dato,'J'))+1,0,0,nvl(r.timer,0)/" +
                            "(to_number(to_char(j.ferdig_dato,'J'))-to_number(to_char(j.plan_dato,'J'))+1))) as timer from t24jobb_historikk j, t135ressurser r " +
                            "where j.objectid = r.objectid and (j.objid > 0 or j.objid in (select objid from utstyr where valid_areas)) " +
                            "and r.restype = 'P' " + s_sqlarea;

                // Planned counterpart: it spreads planned resource hours from forfdato to
                // ferdig_dato into timer_est, fixes timer at 0, and counts only plans with status
                // B or F.
                string s_used_plan_h = "select r.kode as kode, j.status_k as status_k, " + s_objrel + " as omrobj, " +
                                       "sum(decode(to_number(to_char(j.ferdig_dato,'J'))-to_number(to_char(j.forfdato,'J'))+1,0,0,nvl(r.timer,0)/" +
                                       "(to_number(to_char(j.ferdig_dato,'J'))-to_number(to_char(j.forfdato,'J'))+1))) as timer_est, " +
                                       "sum(0) as timer from t100jobbplan j, t186ant_js_ressurser r " +
                                       "where j.objectid = r.objectid and (j.objid > 0 or j.objid in (select objid from utstyr where valid_areas)) " +
                                       "and (j.status_k = 'B' or j.status_k = 'F') and r.restype = 'P' " + s_sqlarea;

                string s_groupby = @" group by kode, status_k, omrobj";

                // Keeps only jobs that start on or after start and finish on or before slutt.
                // Comparing Julian day numbers ignores the time of day, and the dd.MM.yyyy text
                // matches the to_date mask.
                string s_where = " and (to_number(to_char(plan_dato,'J')) >= to_number(to_char(to_date('" + start.Date.ToString("dd.MM.yyyy") +
                                 "','dd.mm.yyyy'),'J')) and to_number(to_char(ferdig_dato,'J')) <= to_number(to_char(to_date('" +
                                 slutt.Date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')))";
                // The plan table has forfdato instead of plan_dato, so the same date window is
                // reused with that column swapped in.
                string s_where1 = s_where.Replace("plan_dato", "forfdato");

                DataSet ds = new DataSet();

                string s_sql = s_used_h + s_where + s_groupby;
                string s_sql_est = s_used_plan_h + s_where1 + s_groupby;

                s_sql = cJTGetDataLists.ReplaceSQLText(cActiveConn.ActiveConn, s_sql, "", "", "", null);
                s_sql_est = cJTGetDataLists.ReplaceSQLText(cActiveConn.ActiveConn, s_sql_est, "", "", "", null);

                s_out = cActiveConn.ActiveConn.GetDataSet(ref ds, "ressursbruk", s_sql);

                if (s_out != "OK") { throw new cDBException(s_out); }

                // The planned-hours query runs only when estimates are to be shown; both calls
                // load into the same table name in ds.
                if (b_showest)
                {
                    s_out = cActiveConn.ActiveConn.GetDataSet(ref ds, "ressursbruk", s_sql_est);

                    if (s_out != "OK") { throw new cDBException(s_out); }
                }
            }
            catch (cDBException ex1)
            {
                // Database errors show their JTMessage, and other errors show their Message. In
                // either case the constructor returns normally, with whatever it had built so far.
                cUserMessage.ShowMessage(ex1.JTMessage);
            }
            catch (Exception ex1)
            {
                cUserMessage.ShowMessage(ex1.Message);
            }
        }
    }
}
