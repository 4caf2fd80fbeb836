/*
 * Loads a lease contract's deduction rows from the leasesub table and its leasesub_log history,
 * and maps them into LeaseDeduction lists through the mapping dictionaries. Three static
 * DataTables act as caches: live deductions, a change log that unions logged rows with current
 * ones, and expired deductions that survive only in the log. Each fetch method checks its matching
 * cache first and queries the database only while that cache is null. The populate methods fill
 * the caches and are called by LeaseContractHandler alongside its own cache; ClearCache disposes
 * all three and sets them to null, which sends later fetches back to the database.
 */
using CommonLibraries;
using CommonLibraries.DatabaseManager;
using RaldaFen.ExtensionMethods;
using RaldaFen.LeasingContract;
using RaldaFen.Mappings;
using System.Collections.Generic;
using System.Data;
using System.Linq;


namespace RaldaFen.DatabaseHandlers
{
    /// <summary>
    /// Class to handle all deductions for leasecontracts.
    /// All public methods of this class is static.
    /// Methods will fetch all sections of the deductions for a specific contract 
    /// </summary>
    public class LeaseDeductionHandler
    {
        #region Properties


        /// <summary>
        /// Same rule as the contract cache: when these are non-null, fetches answer only from them.
        /// </summary>
        static DataTable cachedDataTableLeaseSub;
        static DataTable cachedDataTableLeaseSubLog;
        static DataTable cachedDataTableExpiredLeaseSubLog;

        #endregion
        #region Public Methods
        /// <summary>
        /// Setting each field to null matters more than the Clear and Dispose calls, because the
        /// fetch methods test for null to choose between cache and database.
        /// </summary>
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
        /// USE WITH CARE!! qurey with lealeaase id without loadin the entire contract wil fail
        /// </summary>
        /// <param name="lease_id"></param>
        /// <returns></returns>
        public static List<LeaseDeduction> FetchLeaseDeductions(int lease_id, bool fetchForChangeLog)
        {

            // A non-null cache is treated as complete: a lease with no rows in it yields null here
            // and never falls back to the database.
            if (cachedDataTableLeaseSub != null)
            {
                var _rows = cachedDataTableLeaseSub.Select("lealease_id  = " + lease_id.ToString());

                if (_rows.Length > 0)
                {
                    var mapping = LeaseContractMappings.LeaseDeductionsMapping();
                    return _rows.ToList<LeaseDeduction>(mapping) as List<LeaseDeduction>;
                }

                // Callers get null rather than an empty list when nothing matches, so
                // GetAllContractDetails can store null in LeaseContractDeductions.
                return null;
            }

            else
            {
                // The table is created with the leasesub schema before filling; invoiced rows are
                // excluded unless fetchForChangeLog is set. For lease 7 outside change-log mode
                // the query reads "select * from leasesub where <nvl of fakturert> <> 'J' and
                // lealease_id = 7".
                DataTable tableofobjects = FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasesub", "leasesub", true);
                FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref tableofobjects, 
                    string .Format("select * from leasesub where " + (fetchForChangeLog? "": FDVLib.isyDBC.isyNvl("fakturert", "'N'") + " <> 'J' and") + " lealease_id = {0}", lease_id));

                if (tableofobjects != null)
                {
                    var mapping = LeaseContractMappings.LeaseDeductionsMapping();
                    return tableofobjects.ToList<LeaseDeduction>(mapping) as List<LeaseDeduction>;
                }
            }
            return null;
        }

        /// <summary>
        /// Populates the cached for leaseobjects
        /// All deductions will be populated in the same "pass"
        /// </summary>
        /// <param name="where"></param>
        public static void PopulateCacheTableLeaseSub(string where = null, string starttime = null, string endtime = null, bool fetchForChangeLog = false)
        {
            // The existing table is reused and only emptied, keeping the schema from the first
            // creation.
            if (cachedDataTableLeaseSub == null)
            {
                cachedDataTableLeaseSub = FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasesub", "leasesub", true);
            }
            else
            {
                cachedDataTableLeaseSub.Clear();
            }

            // The nvl maps a null fakturert to 'N', so rows never marked as invoiced are kept and
            // only 'J' rows are dropped.
            string _statement = "select * from leasesub where " + FDVLib.isyDBC.isyNvl("fakturert", "'N'") + " <> 'J'";
            if (fetchForChangeLog)
            {
                // Change-log mode has no base condition, which is why the where clause below is
                // joined with "where" instead of "and".
                _statement = "select * from leasesub ";
            }
            if (@where != null)
            {
                // The caller's where is a predicate on lealease; the exists subquery limits
                // deductions to those whose contract matches it.
                _statement += (fetchForChangeLog? " where " : " and ") + " exists (select 1 from lealease where " + @where + " and lealease.lealease_id = leasesub.lealease_id)";
            }
            FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref cachedDataTableLeaseSub, _statement);
        }

        public static void PopulateCacheTableExpiredLeaseSub(string where = null)
        {
            if (cachedDataTableExpiredLeaseSubLog != null)
            {
                cachedDataTableExpiredLeaseSubLog.Clear();
            }

            string _statement = "";

            if (where != null)
            {
                // A deduction counts as expired when its leasesub_id appears in leasesub_log but
                // no longer exists in leasesub.
                _statement = "select * from leasesub_log where exists (select 1 from lealease where " + where + " and lealease.lealease_id = leasesub_log.lealease_id) and not exists (select 1 from leasesub where leasesub.leasesub_id = leasesub_log.leasesub_id)";
            }
            else
            {
                _statement = "select * from leasesub_log where not exists (select 1 from leasesub where leasesub.leasesub_id = leasesub_log.leasesub_id)";
            }
            // The cleared table is replaced wholesale by the new result rather than refilled.
            cachedDataTableExpiredLeaseSubLog = FDVLib.HelpClasses.GetDataTable(_statement);
        }
        public static void PopulateCacheTableLeaseSubLog(string where = null)
        {
            if (cachedDataTableLeaseSubLog != null)
            {
                cachedDataTableLeaseSubLog.Clear();
            }

            // Two column lists: the log mapping selects from leasesub_log, the plain mapping from
            // live leasesub.
            string _mapping = GetMappings(LeaseContractMappings.LeaseDeductionsMapping());
            string _logmapping = GetMappings(LeaseContractMappings.LeaseLogDeductionsMapping());
            string _statement = "";

            if (where != null)
            {
                // The live half aliases date_modified and user_modified as logged_date and
                // logged_by so current rows appear in the log beside historical ones; union all
                // keeps duplicate rows.
                _statement = "select " + _logmapping + " from leasesub_log where exists (select 1 from lealease where lealease.lealease_id = leasesub_log.lealease_id and " + where + ") union all select " + _mapping + ", date_modified as logged_date, user_modified as logged_by  from leasesub where exists (select 1 from lealease where lealease.lealease_id = leasesub.lealease_id and " + where + ")";
            }
            else
            {
                _statement = "select " + _logmapping + " from leasesub_log union all select " + _mapping + ", date_modified as logged_date, user_modified as logged_by  from leasesub";
            }

            cachedDataTableLeaseSubLog = FDVLib.HelpClasses.GetDataTable(_statement);
        }

        public static List<LeaseDeduction> FetchContractDeductionsLog(int leaseId, int leaseDeductionId)
        {
            var mapping = LeaseContractMappings.LeaseDeductionsMapping();

            if (cachedDataTableLeaseSubLog != null)
            {
                // Rows are matched on both the contract id and the individual deduction id.
                var _rows = cachedDataTableLeaseSubLog.Select("lealease_id  = " + leaseId.ToString() + " and leasesub_id = " + leaseDeductionId.ToString());

                if (_rows.Length > 0)
                {
                    return _rows.ToList<LeaseDeduction>(mapping) as List<LeaseDeduction>;
                }
                return null;
            }

            // Without a cache the column list is built inline the same way GetMappings does, and
            // the same list is used for both halves of the union.
            string columns = "";
            foreach (var key in mapping.Keys)
            {
                columns += mapping[key] + ", ";
            }
            columns = columns.Substring(0, columns.Length - 2);
            DataTable dt = FDVLib.HelpClasses.GetDataTable("select " + columns + " from leasesub_log where lealease_id = " + leaseId + " and leasesub_id = " + leaseDeductionId + " union all select " + columns + " from leasesub where lealease_id = " + leaseId + " and leasesub_id = " + leaseDeductionId);
            if (dt != null)
            {
                // Distinct relies on the equality defined by LeaseDeduction to drop repeated rows.
                return dt.ToList<LeaseDeduction>(mapping).Distinct().ToList<LeaseDeduction>();
            }
            return null;
        }

        public static List<LeaseDeduction> FetchAllDistinctExpiredDeductions(int leaseId, LeaseContract currentContract)
        {
            if (cachedDataTableExpiredLeaseSubLog != null)
            {
                string filter = "";

                // The appended filter is empty, so rows are selected on the contract id alone.
                var _rows = cachedDataTableExpiredLeaseSubLog.Select("lealease_id  = " + leaseId.ToString() + filter);

                if (_rows.Length > 0)
                {
                    var mapping = RaldaFen.Mappings.LeaseContractMappings.LeaseLogDeductionsMapping();
                    // Log rows use the log mapping and are then reduced to one entry per
                    // deduction.
                    return GetDistinctExpiredObjects((List<LeaseDeduction>)(_rows.ToList<LeaseDeduction>(mapping) as List<LeaseDeduction>));
                }
                return null;
            }

            // The uncached query applies the same expired rule as
            // PopulateCacheTableExpiredLeaseSub, restricted to one contract.
            DataTable dt = FDVLib.HelpClasses.GetDataTable("Select * from leasesub_log where not exists (select 1 from leasesub where leasesub.leasesub_id = leasesub_log.leasesub_id) " +
                "and lealease_id = " + leaseId);

            if (dt != null)
            {
                var mapping = RaldaFen.Mappings.LeaseContractMappings.LeaseLogDeductionsMapping();
                return GetDistinctExpiredObjects((List<LeaseDeduction>)(dt.ToList<LeaseDeduction>(mapping) as List<LeaseDeduction>));
            }

            return null;
        }

        /// <summary>
        /// Keeps, for each LeaseSubID, only the entry with the greatest LoggedDate, ordered by
        /// first appearance. With entries (5, time 1), (6, time 2), (5, time 3) the result is (5,
        /// time 3), (6, time 2). Each new id rescans the whole list, so the cost grows with the
        /// square of its length.
        /// </summary>
        private static List<LeaseDeduction> GetDistinctExpiredObjects(List<LeaseDeduction> expiredObjectChanges)
        {
            List<LeaseDeduction> returnlist = new List<LeaseDeduction>();

            foreach (var deduction in expiredObjectChanges)
            {
                if (!returnlist.Where(expiredDeduction => expiredDeduction.LeaseSubID == deduction.LeaseSubID).Any())
                {
                    LeaseDeduction lastChange = expiredObjectChanges.Where(expiredDeduction => expiredDeduction.LeaseSubID == deduction.LeaseSubID).ToList().MaxBy(expiredDeduction => expiredDeduction.LoggedDate);
                    returnlist.Add(lastChange);
                }
            }

            return returnlist;
        }

        /// <summary>
        /// Unlike FetchContractDeductionsLog, this always queries the database and ignores the log
        /// cache.
        /// </summary>
        public static List<LeaseDeduction> FetchContractDeductionLog(int leaseId, int leaseSubId)
        {
            var mapping = LeaseContractMappings.LeaseDeductionsMapping();
            string columns = "";
            foreach (var key in mapping.Keys)
            {
                columns += mapping[key] + ", ";
            }
            columns = columns.Substring(0, columns.Length - 2);
            DataTable dt = FDVLib.HelpClasses.GetDataTable("select " + columns + " from leasesub_log where lealease_id = " + leaseId + " and leasesub_id = " + leaseSubId +
                " union all select " + columns + " from leasesub where lealease_id = " + leaseId + " and leasesub_id = " + leaseSubId);
            if (dt != null)
            {
                return dt.ToList<LeaseDeduction>(mapping).Distinct().ToList();
            }
            return null;
        }

        #endregion


        /// <summary>
        /// Joins the mapping values with ", " and trims the final separator; {a: "x", b: "y"}
        /// becomes "x, y". An empty dictionary makes Substring throw ArgumentOutOfRangeException
        /// because the length would be -2.
        /// </summary>
        static string GetMappings(Dictionary<string, string> mappings)
        {
            string _columns = "";
            foreach (var key in mappings.Keys)
            {
                _columns += mappings[key] + ", ";
            }
            _columns = _columns.Substring(0, _columns.Length - 2);

            return _columns;
        }

    }
}
