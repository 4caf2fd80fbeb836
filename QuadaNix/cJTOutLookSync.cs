/*
 * Starts a scheduler export of a single job when that job has exactly one history record. It also
 * provides a cached lookup of the Outlook calendar paths. Every error in the constructor is
 * swallowed, so a failed lookup simply creates no scheduler.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraScheduler.Outlook;
using FDVLib;

namespace QuadaNix
{
    public  class cJTOutLookSync
    {
        private cJTScheduler sch;
        private string[] outlookCalendarPaths;
        /// <summary>
        /// The first call queries Outlook and caches the result; any failure caches an empty array,
        /// so later calls neither retry nor throw.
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
                outlookCalendarPaths = new string[0];
            }
            return outlookCalendarPaths;
        }

        private static string SqlEscape(string s_value)
        {
            return s_value == null ? null : s_value.Replace("'", "''");
        }

        public cJTOutLookSync(DatabaseHandler conn, string s_jobid)
        {
            string s_res = "OK";
            try
            {
                DataSet ds_jobhistorikk = new DataSet();
                s_res = conn.GetDataSet(ds_jobhistorikk, "t24jobb_historikk", "select ansv_utf, ansvarlig from t24jobb_historikk where objectid = '" + SqlEscape(s_jobid) + "'");
                if (s_res != "OK")
                    throw new DatabaseException(s_res);

                // Zero or several history rows leave sch null and start nothing.
                if (ds_jobhistorikk.Tables[0].Rows.Count == 1)
                {
                    sch = new cJTScheduler(conn, "ShowResources", "ExportOneJob", DateTime.Now, s_jobid);
                }
            }
            catch (DatabaseException)
            {
            }
            catch (Exception)
            {
            }

        }

    }
}
