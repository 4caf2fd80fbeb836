/*
 * Looks up a job in t24jobb_historikk by its id and, when exactly one row matches, creates a
 * scheduler in "ExportOneJob" mode for that job. Outlook calendar paths are read on demand and
 * cached.
 */
using System;
using System.Data;
using System.Windows.Forms;

using JTDBConn;
using WELDEBEX;
using JTLib;

using DevExpress.XtraScheduler.Outlook;
using QuadaNix;

namespace SeldaNex
{
    public class cJTOutLookSync
    {
        private cJTScheduler sch;
        private string[] outlookCalendarPaths;

        /// <summary>
        /// The paths are fetched once and cached. A failure caches an empty array, so later calls
        /// also return empty without retrying.
        /// </summary>
        public string[] OutlookCalendarPaths()
        {
            if (outlookCalendarPaths != null)
                return outlookCalendarPaths;
            try
            {
                outlookCalendarPaths = OutlookExchangeHelper.GetOutlookCalendarPaths();
            }
            catch
            {
                outlookCalendarPaths = new string[] { };
            }
            return outlookCalendarPaths;
        }

        public cJTOutLookSync(cDBConn conn, string s_jobid)
        {
            string s_msg = "OK";
            try
            {
                DataSet ds_dummy = new DataSet();
                // The job id sits inside a SQL literal, so single quotes are doubled and null
                // becomes an empty string.
                s_msg = conn.GetDataSet(ref ds_dummy, "t24jobb_historikk", "select ansv_utf, ansvarlig from t24jobb_historikk where objectid = '" + (s_jobid ?? "").Replace("'", "''") + "'");
                if (s_msg != "OK")
                {
                    throw new cDBException(s_msg);
                }

                // Zero or several matching rows leave sch null, and every exception in this
                // constructor is swallowed without any message.
                if (ds_dummy.Tables[0].Rows.Count == 1)
                {
                    sch = new cJTScheduler(conn, "ShowResources", "ExportOneJob", System.DateTime.Now, s_jobid);
                }
            }
            catch (cDBException)
            {
            }
            catch (Exception)
            {
            }
        }

    }
}
