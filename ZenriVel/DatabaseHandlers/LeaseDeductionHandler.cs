/*
 * Loads lease deductions (leasesub rows) for a contract, their change history, and deductions that
 * now exist only in leasesub_log. Three static caches are filled by the PopulateCache methods,
 * which LeaseContractHandler calls with a where filter on lealease columns. While a cache is
 * non-null, the fetch methods filter it in memory and return null when nothing matches; otherwise
 * they query the database. Outside change-log use, rows whose fakturert is 'J' are left out.
 */
using CommonLibraries.DatabaseManager;
using FDVLib;
using ZenriVel.ExtensionMethods;
using ZenriVel.Mappings;
using RaldaFen.Mappings;
using ZenriVel.Model.Contracts;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ZenriVel.DatabaseHandlers
{
    public class LeaseDeductionHandler
    {
        /// <summary>
        /// Current leasesub rows for the populated filter, read by FetchLeaseDeductions.
        /// </summary>
        private static DataTable cachedDataTableLeaseSub;
        /// <summary>
        /// Union of leasesub_log and leasesub rows, read by FetchContractDeductionsLog.
        /// </summary>
        private static DataTable cachedDataTableLeaseSubLog;
        /// <summary>
        /// leasesub_log rows whose leasesub_id no longer exists in leasesub, read by
        /// FetchAllDistinctExpiredDeductions.
        /// </summary>
        private static DataTable cachedDataTableExpiredLeaseSubLog;

        public static void ClearCache()
        {
            cachedDataTableLeaseSub?.Clear();
            cachedDataTableLeaseSub?.Dispose();
            cachedDataTableLeaseSub = null;
            cachedDataTableLeaseSubLog?.Clear();
            cachedDataTableLeaseSubLog?.Dispose();
            cachedDataTableLeaseSubLog = null;
            cachedDataTableExpiredLeaseSubLog?.Clear();
            cachedDataTableExpiredLeaseSubLog?.Dispose();
            cachedDataTableExpiredLeaseSubLog = null;

        }
        /// <summary>
        /// fetchForChangeLog only changes the database query; cached rows follow whatever filter
        /// PopulateCacheTableLeaseSub used.
        /// </summary>
        public static List<LeaseDeduction> FetchLeaseDeductions(int lease_id, bool fetchForChangeLog)
        {
            if (cachedDataTableLeaseSub != null)
            {
                DataRow[] dr = cachedDataTableLeaseSub.Select("lealease_id  = " + lease_id.ToString());
                if (dr.Length > 0)
                {
                    Dictionary<string, string> mappings = LeaseContractMappings.LeaseDeductionsMapping();
                    return dr.ToList<LeaseDeduction>(mappings) as List<LeaseDeduction>;
                }

                return null;
            }
            else
            {

                DataTable dtTemp = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasesub", "leasesub", true);

                // For id 5 without change log, the query reads "... where <nvl(fakturert)> <> 'J'
                // and lealease_id = 5"; with change log the fakturert test is dropped and only the
                // id test remains.
                HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtTemp, string.Format("select * from leasesub where " + (fetchForChangeLog? "" : isyDBC.isyNvl("fakturert", "'N'") + " <> 'J' and") + " lealease_id = {0}", lease_id));
                if (dtTemp != null)
                {
                    Dictionary<string, string> mappings = LeaseContractMappings.LeaseDeductionsMapping();
                    return dtTemp.ToList<LeaseDeduction>(mappings) as List<LeaseDeduction>;
                }
            }

            return null;

        }


        /// <summary>
        /// The caller's where is applied through an exists subquery on lealease, so it can name
        /// lealease columns.
        /// </summary>
        public static void PopulateCacheTableLeaseSub(string where, string starttime, string endtime, bool fetchForChangeLog)
        {

            if (cachedDataTableLeaseSub == null)
            {
                cachedDataTableLeaseSub = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasesub", "leasesub", true);
            }
            else
            {
                cachedDataTableLeaseSub.Clear();
            }

            string sql = "select * from leasesub where " + isyDBC.isyNvl("fakturert", "'N'") + " <> 'J'";
            if (fetchForChangeLog)
            {
                sql = "select * from leasesub ";
            }

            if (where != null)
            {


                // The base query already has a where unless fetchForChangeLog is set, so the
                // joining word is " where " or " and " to match.
                sql += (fetchForChangeLog? " where " : " and ")+" exists (select 1 from lealease where " + where + " and lealease.lealease_id = leasesub.lealease_id)";
            }

            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref cachedDataTableLeaseSub, sql);
        }
        
        public static void PopulateCacheTableExpiredLeaseSub(string where)
        {

            if (cachedDataTableExpiredLeaseSubLog != null)
            {
                cachedDataTableExpiredLeaseSubLog.Clear();
            }

            string sql = "";
            if (where != null)
            {
                // A deduction counts as expired when its id appears in the log but not in
                // leasesub.
                sql = "select * from leasesub_log where exists (select 1 from lealease where " + where + " and lealease.lealease_id = leasesub_log.lealease_id) and not exists (select 1 from leasesub where leasesub.leasesub_id = leasesub_log.leasesub_id)";

            }
            else
            {
                sql = "select * from leasesub_log where not exists (select 1 from leasesub where leasesub.leasesub_id = leasesub_log.leasesub_id)";
            }

            cachedDataTableExpiredLeaseSubLog= HelpClasses.GetDataTable(sql);
        }

        /// <summary>
        /// Both halves of the union need the same columns in the same order. The current rows
        /// therefore add date_modified and user_modified, renamed to logged_date and logged_by, to
        /// line up with the log mapping.
        /// </summary>
        public static void PopulateCacheTableLeaseSubLog(string where)
        {
            if (cachedDataTableLeaseSubLog != null)
            {
                cachedDataTableLeaseSubLog.Clear();
            }

            string mappingsStandard = GetMappings(LeaseContractMappings.LeaseDeductionsMapping());
            string mappingsConversion = GetMappings(LeaseContractMappings.LeaseLogDeductionsMapping());

            string sql = "";
            if (where != null)
            {
                sql = "select " + mappingsConversion + " from leasesub_log where " +
                    "exists (select 1 from lealease where lealease.lealease_id = leasesub_log.lealease_id and " + where + ")" +
                    " union all " +
                    "select " + mappingsStandard + ", date_modified as logged_date, user_modified as logged_by " +
                    " from leasesub where exists (select 1 from lealease where lealease.lealease_id = leasesub.lealease_id and " + where + ")";

            }
            else
            {
                sql = "select " + mappingsConversion + " from leasesub_log union all select " + mappingsStandard + ", date_modified as logged_date, user_modified as logged_by  from leasesub";
            }

            cachedDataTableLeaseSubLog= HelpClasses.GetDataTable(sql);
        }

        /// <summary>
        /// The cached path reads the union built by PopulateCacheTableLeaseSubLog. The database
        /// path selects the standard mapping's columns from both tables and removes duplicates with
        /// Distinct, which depends on LeaseDeduction equality, without sorting.
        /// </summary>
        public static List<LeaseDeduction> FetchContractDeductionsLog(int leaseId, int leaseDeductionId)
        {
            Dictionary<string, string> mappings = LeaseContractMappings.LeaseDeductionsMapping();
            if (cachedDataTableLeaseSubLog != null)
            {
                DataRow[] dr = cachedDataTableLeaseSubLog.Select("lealease_id  = " + leaseId.ToString() + " and leasesub_id = " + leaseDeductionId.ToString());
                if (dr.Length > 0)
                {
                    return dr.ToList<LeaseDeduction>(mappings) as List<LeaseDeduction>;
                }
                return null;
            }
            else
            {
                string columns = "";
                foreach (string column in mappings.Keys)
                {

                    columns += mappings[column] + ", ";
                }

                columns = columns.Substring(0, columns.Length - 2);

                DataTable dr = HelpClasses.GetDataTable("select " + columns + " from leasesub_log where lealease_id = " + leaseId + " and leasesub_id = " + leaseDeductionId + " union all select " + columns + " from leasesub where lealease_id = " + leaseId + " and leasesub_id = " + leaseDeductionId);
                if (dr != null)
                {
                    return dr.ToList<LeaseDeduction>(mappings).Distinct().ToList();
                }
            }

            return null;
        }



        /// <summary>
        /// Returns one entry per removed deduction of the contract, holding its latest logged
        /// state.
        /// </summary>
        public static List<LeaseDeduction> FetchAllDistinctExpiredDeductions(int leaseId, LeaseContract currentContract)
        {
            if (cachedDataTableExpiredLeaseSubLog != null)
            {
                string extraWhere = "";
                 
                DataRow[] dr = cachedDataTableExpiredLeaseSubLog.Select("lealease_id  = " + leaseId.ToString()+extraWhere);
                if (dr.Length > 0)
                {
                    Dictionary<string, string> mappings = LeaseContractMappings.LeaseLogDeductionsMapping();
                    return GetDistinctExpiredObjects(dr.ToList<LeaseDeduction>(mappings) as List<LeaseDeduction>) as List<LeaseDeduction>;
                }
                return null;
            }
            else
            {

                DataTable dr = HelpClasses.GetDataTable("Select * from leasesub_log where not exists (select 1 from leasesub where leasesub.leasesub_id = leasesub_log.leasesub_id) and lealease_id = " + leaseId);
                if (dr != null)
                {
                    Dictionary<string, string> mappings = LeaseContractMappings.LeaseLogDeductionsMapping();
                    return GetDistinctExpiredObjects(dr.ToList<LeaseDeduction>(mappings) as List<LeaseDeduction>) as List<LeaseDeduction>;
                }

            }

            return null;
        }

        /// <summary>
        /// Keeps, for each LeaseSubID, the row with the greatest LoggedDate, in order of first
        /// appearance. For rows (3, t1), (3, t2), (4, t1) the first 3 adds the t2 row, the second 3
        /// is skipped, and 4 adds its only row.
        /// </summary>
        private static List<LeaseDeduction> GetDistinctExpiredObjects(List<LeaseDeduction> expiredObjectChanges)
        {
            List<LeaseDeduction> deductionChanges = new List<LeaseDeduction>();
            foreach (LeaseDeduction deduction in expiredObjectChanges)
            {
                if (!deductionChanges.Where(expiredDeduction => expiredDeduction.LeaseSubID == deduction.LeaseSubID).Any())
                {
                    LeaseDeduction lpro = expiredObjectChanges.Where(expiredDeduction => expiredDeduction.LeaseSubID == deduction.LeaseSubID).ToList().MaxBy(expiredDeduction => expiredDeduction.LoggedDate);
                    deductionChanges.Add(lpro);
                }
            }

            return deductionChanges;
        }

        /// <summary>
        /// Joins the mapping values into a select list, so "a, b, " becomes "a, b"; an empty
        /// mapping makes Substring throw.
        /// </summary>
        private static string GetMappings(Dictionary<string, string> mappings)
        {
            string columns = "";
            foreach (string column in mappings.Keys)
            {

                columns += mappings[column] + ", ";
            }

            columns = columns.Substring(0, columns.Length - 2);
            return columns;
        }
    }
}
