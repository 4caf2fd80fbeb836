/*
 * Loads the additional-cost rows of leases from the leaseadd table and its leaseadd_log history,
 * and maps them to LeaseAdditionalCost objects through column mappings. Three static tables act as
 * caches. A Populate method fills one of them for the leases chosen by an SQL condition on
 * lealease, and the matching Fetch method then filters that table in memory by lease id instead of
 * querying. While a cache is null, each Fetch method queries the database for the single lease.
 * ClearCache empties and drops all three caches, which sends later fetches back to the database.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using FDVLib;
using CommonLibraries.DatabaseManager;
using RaldaFen.LeasingContract;
using RaldaFen.ExtensionMethods;


namespace RaldaFen.DatabaseHandlers
{
    public class LeaseAdditionalCostHandler
    {
        /// <summary>
        /// Holds leaseadd rows filled by PopulateCacheTableLeaseAdd and read by
        /// FetchLeaseAdditionalCosts; null means there is no cache.
        /// </summary>
        static DataTable cachedDataTableLeaseAdd;
        /// <summary>
        /// Holds leaseadd_log rows unioned with current leaseadd rows, filled by
        /// PopulateCacheTableLeaseAddLog and read by FetchContractAdditionalCostsLog.
        /// </summary>
        static DataTable cachedDataTableLeaseAddLog;
        /// <summary>
        /// Holds leaseadd_log rows whose leaseadd_id no longer has a leaseadd row, filled by
        /// PopulateCacheTableExpiredLeaseAdd and read by FetchAllDistinctExpiredCosts.
        /// </summary>
        static DataTable cachedDataTableExpiredLeaseAddLog;

        public static void ClearCache()
        {
            cachedDataTableLeaseAdd?.Clear();
            cachedDataTableLeaseAdd?.Dispose();
            // Setting the field to null is what sends the Fetch methods back to the database;
            // Clear and Dispose alone would leave an empty cache that answers every lookup with
            // null.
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
            // When a cache exists, fetchForChangeLog has no effect here; which rows are present
            // depends on the flag that was given to PopulateCacheTableLeaseAdd.
            if (cachedDataTableLeaseAdd != null)
            {
                DataRow[] contractRows = cachedDataTableLeaseAdd.Select("lealease_id  = " + lease_id.ToString());

                if (contractRows != null && contractRows.Length > 0)
                {
                    Dictionary<string, string> mappings = RaldaFen.Mappings.LeaseContractMappings.LeaseAdditionalCostsMapping();
                    var contractObjects = contractRows.ToList<LeaseAdditionalCost>(mappings);
                    return contractObjects as List<LeaseAdditionalCost>;
                }
                // A lease with no cached row gives null, not an empty list, and the database is
                // not consulted.
                return null;
            }
            else
            {
                DataTable dataTableLeaseAdd = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "leaseadd", "leaseadd", true);
                // Unless fetchForChangeLog is set, rows whose fakturert value, passed through
                // isyDBC.isyNvl with default 'N', equals 'J' are left out; the change-log case
                // reads every row of the lease.
                HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dataTableLeaseAdd,
                    string.Format("select * from leaseadd where " + (fetchForChangeLog ? "" : isyDBC.isyNvl("fakturert", "'N'") + " <> 'J' and ") + " lealease_id = {0}", lease_id));

                if (dataTableLeaseAdd != null)
                {
                    Dictionary<string, string> mappings = RaldaFen.Mappings.LeaseContractMappings.LeaseAdditionalCostsMapping();
                    var contractObjects = dataTableLeaseAdd.ToList<LeaseAdditionalCost>(mappings);
                    return contractObjects as List<LeaseAdditionalCost>;
                }
                return null;
            }
        }

        public static void PopulateCacheTableLeaseAdd(string where, string starttime, string endtime, bool fetchForChangeLog)
        {
            if (cachedDataTableLeaseAdd == null)
            {
                // The schema is built only on the first call; later calls clear the rows and
                // refill the same table.
                cachedDataTableLeaseAdd = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "leaseadd", "leaseadd", true);
            }
            else
                cachedDataTableLeaseAdd.Clear();

            string sql = "select * from leaseadd where " + isyDBC.isyNvl("fakturert", "'N'") + " <> 'J'";

            if(fetchForChangeLog)
                sql = "select * from leaseadd ";

            if (where != null)
            {
                // The where argument is an SQL fragment over lealease columns. It is joined with
                // "where" when the change-log query has no clause yet, and otherwise with "and".
                // For example, where "x = 1" without the flag yields "... <> 'J' and exists
                // (select 1 from lealease where x = 1 and lealease.lealease_id =
                // leaseadd.lealease_id)".
                sql += (fetchForChangeLog?" where ":" and ") + " exists (select 1 from lealease where " + where +
                       " and lealease.lealease_id = leaseadd.lealease_id)";
            }

            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref cachedDataTableLeaseAdd, sql);
        }

        public static void PopulateCacheTableExpiredLeaseAdd(string where)
        {
            if (cachedDataTableExpiredLeaseAddLog != null)
            {
                cachedDataTableExpiredLeaseAddLog.Clear();
            }
            string sql = "";
            if (where != null)
            {
                // Selects log entries for costs that no longer exist in leaseadd, limited to the
                // leases matching where when it is given.
                sql = "select * from leaseadd_log where exists (select 1 from lealease where " + where + " and lealease.lealease_id = leaseadd_log.lealease_id) and not exists (select 1 from leaseadd where leaseadd.leaseadd_id = leaseadd_log.leaseadd_id)";
            }
            else
                sql = "select * from leaseadd_log where not exists (select 1 from leaseadd where leaseadd.leaseadd_id = leaseadd_log.leaseadd_id)";

            // The cleared table is replaced by a new one from GetDataTable rather than refilled.
            cachedDataTableExpiredLeaseAddLog = HelpClasses.GetDataTable(sql);
        }

        public static void PopulateCacheTableLeaseAddLog(string where)
        {
            if (cachedDataTableLeaseAddLog != null)
            {
                cachedDataTableLeaseAddLog.Clear();
            }

            string addlog = GetMappings(RaldaFen.Mappings.LeaseContractMappings.LeaseAdditionalCostsMapping());
            string addlogUnion = GetMappings(RaldaFen.Mappings.LeaseContractMappings.LeaseLogAdditionalCostsMapping());

            string tempsql = "";
            if (where != null)
            {
                // Both halves of the union all must yield the same number of columns in the same
                // order. The log mapping's columns therefore have to line up with the cost
                // mapping's columns followed by logged_date and logged_by, which the leaseadd half
                // supplies from date_modified and user_modified.
                tempsql = "select " + addlogUnion + " from leaseadd_log where exists (select 1 from lealease " +
                          "where lealease.lealease_id = leaseadd_log.lealease_id and " + where + ") " +
                          "union all " +
                          "select " + addlog + ", date_modified as logged_date, user_modified as logged_by " +
                          " from leaseadd where exists (select 1 from lealease where lealease.lealease_id = leaseadd.lealease_id and " + where + ")";
            }
            else
                tempsql = "select " + addlogUnion + " from leaseadd_log union all " + 
                "select " + addlog + ", date_modified as logged_date, user_modified as logged_by " +
                " from leaseadd";

            cachedDataTableLeaseAddLog = HelpClasses.GetDataTable(tempsql);
        }

        public static List<LeaseAdditionalCost> FetchContractAdditionalCostsLog(int leaseId, int leaseAddId)
        {
            Dictionary<string, string> mappings = RaldaFen.Mappings.LeaseContractMappings.LeaseAdditionalCostsMapping();
            if (cachedDataTableLeaseAddLog != null)
            {

                // Matches one cost of one lease across its logged and current versions; unlike the
                // database path, no Distinct is applied here.
                DataRow[] contractRows = cachedDataTableLeaseAddLog.Select("lealease_id  = " + leaseId.ToString() + " and leaseadd_id = " + leaseAddId.ToString());

                if (contractRows != null && contractRows.Length > 0)
                {
                    var contractObjects = contractRows.ToList<LeaseAdditionalCost>(mappings);
                    return contractObjects as List<LeaseAdditionalCost>;
                }
                return null;
            }
            else
            {
                string columns = "";
                foreach (string key in mappings.Keys)
                {
                    columns += mappings[key] + ", ";
                }

                // This is the same join as GetMappings: the trailing ", " is cut off, so an empty
                // mapping would make Substring throw ArgumentOutOfRangeException.
                columns = columns.Substring(0, columns.Length - 2);

                DataTable dataTableCustomers = HelpClasses.GetDataTable("select " + columns + " from leaseadd_log where lealease_id = " + leaseId + " and leaseadd_id = " + leaseAddId +
                                                                        " union all select " + columns +
                                                                        " from leaseadd where lealease_id = " + leaseId +
                    " and leaseadd_id = " + leaseAddId);

                if (dataTableCustomers != null)
                {
                    // Distinct drops the entries that LeaseAdditionalCost's equality treats as the
                    // same.
                    var contractObjects = dataTableCustomers.ToList<LeaseAdditionalCost>(mappings).Distinct().ToList();
                    return (List<LeaseAdditionalCost>)contractObjects;
                }
                return null;
            }
        }

        public static List<LeaseAdditionalCost> FetchAllDistinctExpiredCosts(int leaseId, LeaseContract currentContract)
        {
            if (cachedDataTableExpiredLeaseAddLog != null)
            {
                string filter = "";

                DataRow[] contractRows = cachedDataTableExpiredLeaseAddLog.Select("lealease_id  = " + leaseId.ToString() + filter);
                
                if (contractRows != null && contractRows.Length > 0)
                {
                    Dictionary<string, string> mappings = RaldaFen.Mappings.LeaseContractMappings.LeaseLogAdditionalCostsMapping();
                    var contractObjects = contractRows.ToList<LeaseAdditionalCost>(mappings);

                    // Collapses the history to one entry per removed cost.
                    return GetDistinctExpiredObjects(contractObjects as List<LeaseAdditionalCost>) as List<LeaseAdditionalCost>;
                }

                return null;
            }
            else
            {
                // Uses the same not-exists test as PopulateCacheTableExpiredLeaseAdd, restricted
                // to one lease.
                DataTable dataTableExpiredChanges = HelpClasses.GetDataTable("Select * from leaseadd_log where not exists (select 1 from leaseadd where leaseadd.leaseadd_id = leaseadd_log.leaseadd_id) and lealease_id = " + leaseId);

                if (dataTableExpiredChanges != null)
                {
                    Dictionary<string, string> mappings = RaldaFen.Mappings.LeaseContractMappings.LeaseLogAdditionalCostsMapping();
                    var contractObjects = dataTableExpiredChanges.ToList<LeaseAdditionalCost>(mappings);
                    return GetDistinctExpiredObjects(contractObjects as List<LeaseAdditionalCost>) as List<LeaseAdditionalCost>;
                }
                return null;
            }
        }

        /// <summary>
        /// Keeps, for each LeaseAddID, the entry with the greatest LoggedDate, in the order in
        /// which each id first appears. For example, entries with ids 5 (logged t1), 5 (logged t2,
        /// later) and 7 give the id 5 entry from t2 followed by the id 7 entry. Each new id rescans
        /// the whole list, so the work grows with the square of the count.
        /// </summary>
        private static List<LeaseAdditionalCost> GetDistinctExpiredObjects(List<LeaseAdditionalCost> expiredObjectChanges)
        {
            List<LeaseAdditionalCost> result = new List<LeaseAdditionalCost>();

            foreach (LeaseAdditionalCost cost in expiredObjectChanges)
            {
                // Skips ids already handled, so each id is added only once.
                if (!result.Where(expiredCost => expiredCost.LeaseAddID == cost.LeaseAddID).Any())
                {
                    LeaseAdditionalCost latestCost = expiredObjectChanges.Where(expiredCost => expiredCost.LeaseAddID == cost.LeaseAddID)
                        .ToList()
                        .MaxBy(expiredCost => expiredCost.LoggedDate);

                    result.Add(latestCost);
                }
            }
            return result;
        }

        /// <summary>
        /// Joins the mapping values, which are column names, into a select list in dictionary
        /// enumeration order; {"A":"x","B":"y"} gives "x, y, " and then "x, y". An empty dictionary
        /// makes Substring throw.
        /// </summary>
        private static string GetMappings(Dictionary<string, string> mappings)
        {
            string columns = "";
            foreach (string key in mappings.Keys)
            {
                columns += mappings[key] + ", ";
            }
            columns = columns.Substring(0, columns.Length - 2);
            return columns;
        }
    }
}
