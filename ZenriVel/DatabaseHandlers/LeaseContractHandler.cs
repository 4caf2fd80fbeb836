/*
 * Loads lease contracts from the lealease table, along with their objects, additional costs,
 * deductions and customers, either straight from the database or from static DataTable caches that
 * persist between calls. PopulateCacheTableLeaseContract fills the contract cache and has the four
 * related handlers fill theirs with the same where filter. While a cache is non-null, the fetch
 * methods filter it in memory with DataTable.Select and send no query.
 * PopulateCacheTableLeaseContractLog does the same for change history, built as a union of each
 * log table with its current table. ClearCache drops these caches so later fetches go back to the
 * database.
 */
using CommonLibraries.DatabaseManager;
using FDVLib;
using ZenriVel.ExtensionMethods;
using ZenriVel.Mappings;
using RaldaFen.Mappings;
using ZenriVel.Model.Contracts;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ZenriVel.DatabaseHandlers
{
    public class LeaseContractHandler
    {
        /// <summary>
        /// Rows of lealease loaded by PopulateCacheTableLeaseContract; while non-null,
        /// FetchLeaseContracts reads only from it, so a contract outside the populated filter comes
        /// back as null.
        /// </summary>
        private static DataTable cachedDataTableLeaseContract;
        /// <summary>
        /// Union of lealease_log and lealease rows in change-mapping columns, read by
        /// FetchContractLog.
        /// </summary>
        private static DataTable cachedDataTableLeaseContractLog;
        /// <summary>
        /// Whole ecoact table, loaded on the first GetAccountText call and kept even by ClearCache.
        /// </summary>
        private static DataTable accountCodes;
        /// <summary>
        /// Whole invvat table, loaded on the first GetInvVatText call and kept even by ClearCache.
        /// </summary>
        private static DataTable invvatCodes;

        #region Public Methods
        /// <summary>
        /// Nulling each field makes the next fetch query the database again; the related handlers
        /// are cleared too, so none of them keeps serving rows of an older filter.
        /// </summary>
        public static void ClearCache()
        {
            cachedDataTableLeaseContract?.Clear();
            cachedDataTableLeaseContract?.Dispose();
            cachedDataTableLeaseContract = null;
            cachedDataTableLeaseContractLog?.Clear();
            cachedDataTableLeaseContractLog?.Dispose();
            cachedDataTableLeaseContractLog = null;
            LeasePropertyObjectHandler.ClearCache();
            LeaseAdditionalCostHandler.ClearCache();
            LeaseDeductionHandler.ClearCache();
            LeaseContractCustomerHandler.ClearCache();
        }

        /// <summary>
        /// Returns the description of the invvat row with this code, or "" when there is no match
        /// or the table could not be loaded.
        /// </summary>
        public static string GetInvVatText(string invvatCode)
        {
            if (invvatCodes == null)
            {
                // If GetDataTable yields null, the field stays null and the next call tries the
                // load again.
                invvatCodes = HelpClasses.GetDataTable("select * from invvat");
            }

            if (invvatCodes != null)
            {
                // Single quotes are doubled to fit the Select filter literal, so A'B becomes
                // invvat_code = 'A''B'; a null code is searched as the empty string.
                DataRow[] dr = invvatCodes.Select("invvat_code = '" + (invvatCode ?? "").Replace("'", "''") + "'");
                if (dr.Length > 0)
                {
                    return dr[0]["description"].ToString();
                }
            }

            return "";
        }
        /// <summary>
        /// Returns "code - description" when the ecoact code is found, otherwise "" rather than the
        /// bare code.
        /// </summary>
        public static string GetAccountText(string ecoactCode)
        {
            if (accountCodes == null)
            {
                accountCodes = HelpClasses.GetDataTable("select * from ecoact");

            }

            if (accountCodes != null)
            {
                DataRow[] dr = accountCodes.Select("ecoact_code = '" + (ecoactCode ?? "").Replace("'", "''") + "'");
                if (dr.Length > 0)
                {
                    return ecoactCode + " - " + dr[0]["description"].ToString();
                }
            }

            return "";

        }

        /// <summary>
        /// Returns a contract's history, one entry per logged version plus the current row. The
        /// cache path returns null when nothing matches and keeps the cache's order by
        /// date_modified. The database path removes duplicates with Distinct, which depends on
        /// LeaseContract equality, and then sorts by ModifiedDate and CreatedDate.
        /// </summary>
        public static List<LeaseContract> FetchContractLog(int leaseId)
        {

            Dictionary<string, string> mappings = LeaseContractMappings.ChangedLeaseContractMapping();
            if (cachedDataTableLeaseContractLog != null)
            {
                DataRow[] dr = cachedDataTableLeaseContractLog.Select("lealease_id = " + leaseId.ToString());
                if (dr.Length > 0)
                {
                    return dr.ToList<LeaseContract>(mappings) as List<LeaseContract>;
                }

                return null;
            }
            else
            {
                string columns = "";
                foreach (string column in mappings.Keys)
                {

                    // Mapping values are the column expressions selected in both halves of the
                    // union, so they must exist in lealease_log and in lealease alike.
                    columns += mappings[column] + ", ";
                }

                // Strips the trailing ", ", so "a, b, " becomes "a, b"; an empty mapping would
                // make the length negative and Substring would throw.
                columns = columns.Substring(0, columns.Length - 2);

                DataTable dr = HelpClasses.GetDataTable("select " + columns + " from lealease_log where lealease_id = " + leaseId + " union all select " + columns +  " from lealease where lealease_id = " + leaseId );
                if (dr != null)
                {
                    return dr.ToList<LeaseContract>(mappings).Distinct().OrderBy(i => i.ModifiedDate).ThenBy(i => i.CreatedDate).ToList();
                }

            }

            return null;
        }



        /// <summary>
        /// Needs PopulateCacheTableLeaseContract to have run first, because it iterates the cached
        /// rows directly; each id is then read back through the cache and given change-log details.
        /// </summary>
        public static List<LeaseContract> FetchAllLeaseContractAndDetailsForChangeLog()
        {
            List<LeaseContract> contracts = new List<LeaseContract>();

            foreach (DataRow drContract in cachedDataTableLeaseContract.Rows)
            {
                LeaseContract contract = FetchLeaseContractAndDetailsForChangeLog(Convert.ToInt32(drContract["lealease_id"]), true);
                if (contract != null)
                {
                    contracts.Add(contract);
                }
            }

            return contracts;
        }
        /// <summary>
        /// Only the first contract found is given change-log details and returned; the foreach with
        /// return acts as first-or-null.
        /// </summary>
        public static LeaseContract FetchLeaseContractAndDetailsForChangeLog(int leaseId, bool fetchInvoices)
        {
            List<LeaseContract> contracts = FetchLeaseContracts(new List<int>() { leaseId });
            if (contracts != null)
            {
                foreach (LeaseContract contract in contracts)
                {
                    contract.GetChangeLogContractDetails(fetchInvoices);
                    return contract;
                }
            }

            return null;
        }
        /// <summary>
        /// A null id list gives an empty filter, so the whole cache, or the whole table, is read,
        /// and only the first contract gets its details and is returned.
        /// </summary>
        public static LeaseContract FetchAllCachedLeaseContractAndDetailsForChangeLog(bool fetchInvoices)
        {
            List<LeaseContract> contracts = FetchLeaseContracts(null);
            if (contracts != null)
            {
                foreach (LeaseContract contract in contracts)
                {
                    contract.GetChangeLogContractDetails(fetchInvoices);
                    return contract;
                }
            }

            return null;
        }
        /// <summary>
        /// Returns a contract only when exactly one row matches the id.
        /// </summary>
        public static LeaseContract FetchLeaseContractAndDetails(int leaseId)
        {
            List<LeaseContract> contract = FetchLeaseContractsAndDetails(new List<int>() { leaseId });
            if (contract != null && contract.Count == 1)
            {
                return contract[0];
            }

            return null;
        }
        public static List<LeaseContract> FetchLeaseContractAndDetailsAsList(int leaseId)
        {
            return FetchLeaseContractsAndDetails(new List<int>() { leaseId });

        }

        /// <summary>
        /// Returns null when no contracts are found through a populated cache; otherwise each
        /// contract gets its related collections filled.
        /// </summary>
        public static List<LeaseContract> FetchLeaseContractsAndDetails(List<int> leaseIds)
        {
            List<LeaseContract> contracts = FetchLeaseContracts(leaseIds);
            if (contracts != null)
            {
                foreach (LeaseContract contract in contracts)
                {
                    GetAllContractDetails(contract);
                }

                return contracts;
            }

            return null;
        }

        /// <summary>
        /// Each handler reads its own cache when it is populated, else the database. Passing false
        /// leaves invoiced additional costs and deductions out on the database path.
        /// </summary>
        public static void GetAllContractDetails(LeaseContract CurrentContract)
        {
            CurrentContract.LeaseContractLeaseObjects = LeasePropertyObjectHandler.FetchLeaseContractObjects(CurrentContract.Lealease_id);
            CurrentContract.LeaseContractAdditionalCosts = LeaseAdditionalCostHandler.FetchLeaseAdditionalCosts(CurrentContract.Lealease_id, false);
            CurrentContract.LeaseContractDeductions = LeaseDeductionHandler.FetchLeaseDeductions(CurrentContract.Lealease_id, false);
            CurrentContract.Customers = LeaseContractCustomerHandler.FetchLeaseContractCustomers(CurrentContract.Lealease_id);
        }


        public static LeaseContract FetchLeaseContract(int leaseId)
        {
            List<LeaseContract> contract = FetchLeaseContracts(new List<int>() { leaseId });
            if (contract != null && contract.Count == 1)
            {
                return contract[0];
            }

            return null;
        }

        /// <summary>
        /// The OR filter is plain enough to serve both as an SQL where clause and as a
        /// DataTable.Select expression. For ids 5 and 7 the loop builds " or lealease_id = 5 or
        /// lealease_id = 7", and Substring(4) cuts the leading " or ".
        /// </summary>
        static List<LeaseContract> FetchLeaseContracts(List<int> lease_ids)
        {
            List<LeaseContract> contract = null;
            string sqlCmd = "";
            string sqlWhere = "";

            if (lease_ids != null && lease_ids.Count > 0)
            {
                foreach (int lease_id in lease_ids)
                {
                    sqlWhere = string.Format("{0} or lealease_id = {1}", sqlWhere, lease_id);

                }
                if (sqlWhere.Length > 4)
                {
                    sqlWhere = sqlWhere.Substring(4);
                }
                sqlCmd = "select * from lealease where " + sqlWhere;
            }
            else
            {
                sqlCmd = "select * from lealease";
            }


            Dictionary<string, string> mappings = LeaseContractMappings.LeaseContractMapping();


            if (cachedDataTableLeaseContract != null)
            {
                // With no ids, sqlWhere is empty, and Select("") returns every cached row.
                DataRow[] dr = cachedDataTableLeaseContract.Select(sqlWhere);
                if (dr.Length > 0)
                {
                    contract = dr.ToList<LeaseContract>(mappings);
                }
            }
            else
            {
                // Creates a table with the lealease schema first, then fills it with the built
                // query.
                DataTable dtTemp = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "lealease", "lealease", true);
                HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtTemp, sqlCmd);
                if (dtTemp != null)
                {
                    contract = dtTemp.ToList<LeaseContract>(mappings);
                }
            }



            return contract;
        }

        /// <summary>
        /// Refills the contract cache and the related handlers' caches. The where text is raw SQL
        /// on lealease columns that is passed on to every related handler. The start and end
        /// strings are parsed with Convert.ToDateTime and compared against the last change date,
        /// which is modified_date, or created_date if that is null.
        /// </summary>
        public static void PopulateCacheTableLeaseContract(string where, string starttime, string endtime, bool fetchForChangeLog)
        {
            if (cachedDataTableLeaseContract == null)
            {
                cachedDataTableLeaseContract = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "lealease", "lealease", true);
            }
            else
            {
                // Clearing rather than recreating keeps the table's schema for GetDataForTable to
                // refill.
                cachedDataTableLeaseContract.Clear();
            }

            string sql = "select * from lealease";

            string sqlTime = "";
            if (starttime != null)
            {
                sqlTime = isyDBC.isyDateCompare("nvl(modified_date, created_date)", Convert.ToDateTime(starttime), ">=");
            }

            if (endtime != null)
            {
                sqlTime += (sqlTime.Length > 0 ? " and " : "") + isyDBC.isyDateCompare("nvl(modified_date, created_date)", Convert.ToDateTime(endtime), "<=");
            }

            if (sqlTime.Length > 0)
            {
                // The brackets keep the date bounds grouped when they are joined to the caller's
                // where with "and". With only a start the text becomes "(nvl(...) is not null and
                // (<start test>))".
                sqlTime = "(nvl(modified_date, created_date) is not null and (" + sqlTime + "))";
            }

            if (where != null)
            {
                if (sqlTime.Length > 0)
                    sql += " where " + where + " and " + sqlTime;
                else
                    sql += " where " + where;
            }
            else
            {
                if (sqlTime.Length > 0)
                    sql += " where " + sqlTime;
            }

            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref cachedDataTableLeaseContract, sql);
            LeasePropertyObjectHandler.PopulateCacheTableLeasePro(where, starttime, endtime);
            LeaseAdditionalCostHandler.PopulateCacheTableLeaseAdd(where, starttime, endtime, fetchForChangeLog);
            LeaseDeductionHandler.PopulateCacheTableLeaseSub(where, starttime, endtime, fetchForChangeLog);
            LeaseContractCustomerHandler.PopulateCacheTableLeaseCust(where, starttime, endtime);

        }

        /// <summary>
        /// Replaces the log cache with a union of lealease_log and lealease. The log half rewrites
        /// "lealease." to "lealease_log.", so column references in where must carry the "lealease."
        /// prefix to apply to both halves. The order by sorts the whole union.
        /// </summary>
        public static void PopulateCacheTableLeaseContractLog(string where, string starttime, string endtime)
        {
            if (cachedDataTableLeaseContractLog != null)
            {
                cachedDataTableLeaseContractLog.Clear();
            }

            Dictionary<string, string> mappings = LeaseContractMappings.ChangedLeaseContractMapping();
            string columns = "";
            foreach (string column in mappings.Keys)
            {

                columns += mappings[column] + ", ";
            }

            columns = columns.Substring(0, columns.Length - 2);

            string sql = "";
            if (where != null)
            {
                sql = "select " + columns + " from lealease_log where " + where.Replace("lealease.", "lealease_log.") + " union all select " + columns + " from lealease where " + where + " order by date_modified";
            }
            else
            {
                sql = "select " + columns + " from lealease_log union all select " + columns + " from lealease order by date_modified";
            }
            // A null result leaves the cache null, so FetchContractLog falls back to querying the
            // database.
            cachedDataTableLeaseContractLog = HelpClasses.GetDataTable(sql);

            // Also fills the log and expired caches of the object, additional cost and deduction
            // handlers with the same where; customers get no log cache here.
            LeasePropertyObjectHandler.PopulateCacheTableLeaseProLog(where);
            LeasePropertyObjectHandler.PopulateCacheTableExpiredLeasePro(where);
            LeaseAdditionalCostHandler.PopulateCacheTableLeaseAddLog(where);
            LeaseAdditionalCostHandler.PopulateCacheTableExpiredLeaseAdd(where);
            LeaseDeductionHandler.PopulateCacheTableLeaseSubLog(where);
            LeaseDeductionHandler.PopulateCacheTableExpiredLeaseSub(where);
        }

        #endregion
    }
}
