/*
 * Reads the extra cost lines of lease contracts from the leaseadd table and their change history
 * from leaseadd_log, and maps each row to LeaseAdditionalCost through the dictionaries in
 * LeaseContractMappings. Three static DataTables act as a shared cache: the PopulateCacheTable
 * methods fill them for a whole batch of leases, and the Fetch methods then filter them in memory
 * by lease id. While a cache table is null, the matching Fetch method queries the database for the
 * single lease instead. ClearCache empties and drops every cache, so later fetches go back to the
 * database until the caches are populated again.
 */
namespace ZenriVel.DatabaseHandlers
{
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using CommonLibraries.DatabaseManager;
    using FDVLib;
    using Model.Contracts;
    using ExtensionMethods;
    using Mappings;
    using RaldaFen.Mappings;

    public class LeaseAdditionalCostHandler
    {
        /// <summary>
        /// Current leaseadd rows, filled by PopulateCacheTableLeaseAdd and read by
        /// FetchLeaseAdditionalCosts.
        /// </summary>
        private static DataTable cachedDataTableLeaseAdd;
        /// <summary>
        /// Log rows plus current rows, filled by PopulateCacheTableLeaseAddLog and read by
        /// FetchContractAdditionalCostsLog.
        /// </summary>
        private static DataTable cachedDataTableLeaseAddLog;
        /// <summary>
        /// Log rows whose leaseadd_id no longer exists in leaseadd, filled by
        /// PopulateCacheTableExpiredLeaseAdd and read by FetchAllDistinctExpiredCosts.
        /// </summary>
        private static DataTable cachedDataTableExpiredLeaseAddLog;

        public static void ClearCache()
        {
            // Each table is emptied and disposed before its field is set to null, so every Fetch
            // method falls back to a direct database query afterwards.
            cachedDataTableLeaseAdd?.Clear();
            cachedDataTableLeaseAdd?.Dispose();
            cachedDataTableLeaseAdd = null;

            cachedDataTableLeaseAddLog?.Clear();
            cachedDataTableLeaseAddLog?.Dispose();
            cachedDataTableLeaseAddLog = null;

            cachedDataTableExpiredLeaseAddLog?.Clear();
            cachedDataTableExpiredLeaseAddLog?.Dispose();
            cachedDataTableExpiredLeaseAddLog = null;
        }

        public static List<LeaseAdditionalCost> FetchLeaseAdditionalCosts(int lease_id, bool fetchForChangeLog)
        {
            // Once the cache exists it is treated as complete: a lease with no cached rows returns
            // null and does not fall back to the database. Here fetchForChangeLog is ignored,
            // because the rows present depend on how the cache was populated.
            if (cachedDataTableLeaseAdd != null)
            {
                var foundRows = cachedDataTableLeaseAdd.Select("lealease_id  = " + lease_id);
                if (foundRows.Length > 0)
                {
                    Dictionary<string, string> mappings = LeaseContractMappings.LeaseAdditionalCostsMapping();
                    var leaseContractAdditionalCosts = foundRows.ToList<LeaseAdditionalCost>(mappings);
                    return leaseContractAdditionalCosts as List<LeaseAdditionalCost>;
                }
                  
                return null;
            }

            // The table is created with the leaseadd schema first, so GetDataForTable fills typed
            // columns through the ref parameter.
            DataTable dataTable = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "leaseadd", "leaseadd", true);

            HelpClasses.GetDataForTable(
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler,
                ref dataTable,
                string.Format("select * from leaseadd where " + (fetchForChangeLog ? "" : isyDBC.isyNvl("fakturert", "'N'") + " <> 'J' and ") + " lealease_id = {0}", lease_id));

            if (dataTable != null)
            {
                Dictionary<string, string> mappings = LeaseContractMappings.LeaseAdditionalCostsMapping();
                var leaseContractAdditionalCosts = dataTable.ToList<LeaseAdditionalCost>(mappings);
                return leaseContractAdditionalCosts as List<LeaseAdditionalCost>;
            }

            return null;
        }

        public static void PopulateCacheTableLeaseAdd(string where, string starttime, string endtime, bool fetchForChangeLog)
        {
            // An existing cache table is cleared and reused rather than recreated.
            if (cachedDataTableLeaseAdd == null)
            {
                cachedDataTableLeaseAdd = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "leaseadd", "leaseadd", true);
            }
            else
            {
                cachedDataTableLeaseAdd.Clear();
            }

            string query = "select * from leaseadd where " + isyDBC.isyNvl("fakturert", "'N'") + " <> 'J'";

            // The change-log query has no filter yet, so the lease condition below must start with
            // "where" instead of "and".
            if (fetchForChangeLog)
            {
                query = "select * from leaseadd ";
            }

            if (where != null)
            {
                // The caller's where text is placed inside a subquery on lealease, so it must be a
                // valid condition on that table.
                query = query + (fetchForChangeLog ? " where " : " and ") + " exists (select 1 from lealease where " + where + " and lealease.lealease_id = leaseadd.lealease_id)";
            }

            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref cachedDataTableLeaseAdd, query);
        }

        public static void PopulateCacheTableExpiredLeaseAdd(string where)
        {
            // Clear only empties the old table; the field is then replaced by the table that
            // GetDataTable returns.
            if (cachedDataTableExpiredLeaseAddLog != null)
            {
                cachedDataTableExpiredLeaseAddLog.Clear();
            }

            string query = "";

            if (where != null)
            {
                // The "not exists" check keeps only history for cost lines that have since been
                // deleted from leaseadd.
                query = "select * from leaseadd_log where exists (select 1 from lealease where " + where + " and lealease.lealease_id = leaseadd_log.lealease_id) and not exists (select 1 from leaseadd where leaseadd.leaseadd_id = leaseadd_log.leaseadd_id)";
            }
            else
            {
                query = "select * from leaseadd_log where not exists (select 1 from leaseadd where leaseadd.leaseadd_id = leaseadd_log.leaseadd_id)";
            }

            cachedDataTableExpiredLeaseAddLog = HelpClasses.GetDataTable(query);
        }

        public static void PopulateCacheTableLeaseAddLog(string @where)
        {
            if (cachedDataTableLeaseAddLog != null)
            {
                cachedDataTableLeaseAddLog.Clear();
            }

            // Both column lists come from the mapping values. UNION ALL needs them to match in
            // count and order once logged_date and logged_by are added to the leaseadd side.
            string leaseAddMappings = GetMappings(LeaseContractMappings.LeaseAdditionalCostsMapping());
            string leaseAddLogMappings = GetMappings(LeaseContractMappings.LeaseLogAdditionalCostsMapping());
           
            string query = "";

            if (where != null)
            {
                // Current leaseadd rows are appended with date_modified and user_modified renamed
                // to the log's logged_date and logged_by. The result is the full history: earlier
                // logged versions plus the present state of each line.
                query = "select " + leaseAddLogMappings + " from leaseadd_log where exists (select 1 from lealease where lealease.lealease_id = leaseadd_log.lealease_id and " + where + ") union all select " + leaseAddMappings +", date_modified as logged_date, user_modified as logged_by " +
                        " from leaseadd where exists (select 1 from lealease where lealease.lealease_id = leaseadd.lealease_id and " + where + ")";
            }
            else
            {
                query = "select " + leaseAddLogMappings + " from leaseadd_log union all select " + leaseAddMappings + ", date_modified as logged_date, user_modified as logged_by  from leaseadd";
            }

            cachedDataTableLeaseAddLog = HelpClasses.GetDataTable(query);
        }

        public static List<LeaseAdditionalCost> FetchContractAdditionalCostsLog(int leaseId, int leaseAddId)
        {
            var mappings = LeaseContractMappings.LeaseAdditionalCostsMapping();

            // As in FetchLeaseAdditionalCosts, an existing cache returns null when nothing matches
            // instead of querying the database.
            if (cachedDataTableLeaseAddLog != null)
            {
                var foundRows = cachedDataTableLeaseAddLog.Select("lealease_id  = " + leaseId + " and leaseadd_id = " + leaseAddId);
                if (foundRows.Length > 0)
                {
                   var leaseContractAdditionalCosts = foundRows.ToList<LeaseAdditionalCost>(mappings);
                   return leaseContractAdditionalCosts as List<LeaseAdditionalCost>;
                }
                return null;
            }

            string mappingsString = "";

            foreach (string key in mappings.Keys)
            {
                mappingsString = mappingsString + mappings[key] + ", ";
            }
            // Removes the trailing ", ". An empty mapping would make this Substring length
            // negative and throw.
            mappingsString = mappingsString.Substring(0, mappingsString.Length - 2);

            DataTable dataTable = HelpClasses.GetDataTable("select " + mappingsString  + " from leaseadd_log where lealease_id = " + leaseId + " and leaseadd_id = " + leaseAddId 
                                + " union all select " + mappingsString + " from leaseadd where lealease_id = " + leaseId + " and leaseadd_id = " + leaseAddId);
            if (dataTable != null)
            {
                // Distinct drops duplicate objects using LeaseAdditionalCost's own equality, which
                // matters because the log and current parts of the union can yield the same
                // values.
                return dataTable.ToList<LeaseAdditionalCost>(mappings).Distinct().ToList();
            }

            return null;
        }

        /// <summary>
        /// Returns one entry per deleted cost line of the lease: its latest logged version.
        /// </summary>
        public static List<LeaseAdditionalCost> FetchAllDistinctExpiredCosts(int leaseId, LeaseContract currentContract)
        {
            if (cachedDataTableExpiredLeaseAddLog != null)
            {
                string where = "";
                var foundRows = cachedDataTableExpiredLeaseAddLog.Select("lealease_id  = " + leaseId + where);
                if (foundRows.Length > 0)
                {
                    Dictionary<string, string> mappings = LeaseContractMappings.LeaseLogAdditionalCostsMapping();
                    var expiredContractAdditionalCosts = foundRows.ToList<LeaseAdditionalCost>(mappings);
                    return GetDistinctExpiredObjects(expiredContractAdditionalCosts as List<LeaseAdditionalCost>);
                }

                return null;
            }

            // Same selection as PopulateCacheTableExpiredLeaseAdd, limited to one lease.
            DataTable dataTable = HelpClasses.GetDataTable("Select * from leaseadd_log where not exists (select 1 from leaseadd where leaseadd.leaseadd_id = leaseadd_log.leaseadd_id) and lealease_id = " + leaseId);
            if (dataTable != null)
            {
                Dictionary<string, string> mappings = LeaseContractMappings.LeaseLogAdditionalCostsMapping();
                var expiredContractAdditionalCosts = dataTable.ToList<LeaseAdditionalCost>(mappings);
                return GetDistinctExpiredObjects(expiredContractAdditionalCosts as List<LeaseAdditionalCost>);
            }

            return null;
        }

        /// <summary>
        /// Keeps, for each LeaseAddID, the entry with the greatest LoggedDate, in the order each id
        /// first appears. For example, ids 5, 7, 5 with logged dates 1, 2, 3 give [5 at 3, 7 at 2].
        /// Each item rescans the whole list, so the cost is quadratic in the input size.
        /// </summary>
        private static List<LeaseAdditionalCost> GetDistinctExpiredObjects(List<LeaseAdditionalCost> expiredObjectChanges)
        {
            List<LeaseAdditionalCost> distinctExpiredObjectChanges = new List<LeaseAdditionalCost>();

            foreach (LeaseAdditionalCost expiredAddedCost in expiredObjectChanges)
            {
                if (!distinctExpiredObjectChanges.Where(expiredCost => expiredCost.LeaseAddID == expiredAddedCost.LeaseAddID).Any())
                {
                    LeaseAdditionalCost maxExpiredCost = expiredObjectChanges.Where(expiredCost => expiredCost.LeaseAddID == expiredAddedCost.LeaseAddID).ToList().MaxBy(expiredCost => expiredCost.LoggedDate);
                    distinctExpiredObjectChanges.Add(maxExpiredCost);
                }
            }
            return distinctExpiredObjectChanges;
        }

        /// <summary>
        /// Joins the mapping values, which are the column expressions, with ", " in dictionary
        /// enumeration order. An empty dictionary throws at the Substring call.
        /// </summary>
        private static string GetMappings(Dictionary<string, string> mappings)
        {
            string mappingsString = "";
            foreach (string key in mappings.Keys)
            {
                mappingsString = mappingsString + mappings[key] + ", ";
            }
            mappingsString = mappingsString.Substring(0, mappingsString.Length - 2);
            return mappingsString;
        }
    }
}
