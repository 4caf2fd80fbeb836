/*
 * Reads lease property object rows (leasepro) and their change log (leasepro_log) into
 * LeasePropertyObject lists, either from static DataTable caches or from the database. The
 * PopulateCache methods fill three caches for the leases picked by a raw SQL condition on
 * lealease. While a cache is non-null, its Fetch method answers only from it and returns null when
 * no row matches, without querying. ClearCache disposes and nulls all three, so fetches go back to
 * the database. Expired objects are log rows whose leasepro_id no longer exists in leasepro,
 * reduced to the latest logged change per id.
 */
using RaldaFen.ExtensionMethods;
using RaldaFen.LeasingContract;
using RaldaFen.Mappings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;

namespace RaldaFen.DatabaseHandlers
{
    public class LeasePropertyObjectHandler
    {
        /// <summary>
        /// Live leasepro rows, filled by PopulateCacheTableLeasePro. Being non-null switches
        /// FetchLeaseContractObjects to cache-only answers.
        /// </summary>
        private static DataTable cachedDataTableLeasePro;
        /// <summary>
        /// Union of leasepro_log rows and current leasepro rows in log shape, read by
        /// FetchContractPropertyLog.
        /// </summary>
        private static DataTable cachedDataTableLeaseProLog;
        /// <summary>
        /// Log rows whose leasepro_id is gone from leasepro, read by
        /// FetchAllDistinctExpiredPropertyObjects.
        /// </summary>
        private static DataTable cachedDataTableExpiredLeaseProLog;

        /// <summary>
        /// Setting the fields to null matters, not just clearing them: a cleared but non-null table
        /// would make every fetch return null instead of querying.
        /// </summary>
        public static void ClearCache()
        {
            cachedDataTableLeasePro?.Clear();
            cachedDataTableLeasePro?.Dispose();
            cachedDataTableLeasePro = null;

            cachedDataTableLeaseProLog?.Clear();
            cachedDataTableLeaseProLog?.Dispose();
            cachedDataTableLeaseProLog = null;

            cachedDataTableExpiredLeaseProLog?.Clear();
            cachedDataTableExpiredLeaseProLog?.Dispose();
            cachedDataTableExpiredLeaseProLog = null;
        }

        /// <summary>
        /// Convert.ToDecimal returns a decimal, so this method never yields null despite its
        /// nullable return type.
        /// </summary>
        public static decimal? GetDBDouble(string sql)
        {
            return Convert.ToDecimal(HelpClasses.GetDBDouble(sql));
        }

        public static List<LeasePropertyObject> FetchLeaseContractObjects(int lease_id)
        {
            if (cachedDataTableLeasePro != null)
            {
                // A lease with no cached rows gives null, not an empty list, and no database query
                // is made.
                DataRow[] foundRows = cachedDataTableLeasePro.Select("lealease_id  = " + lease_id.ToString());

                if (foundRows.Length!=0)
                {
                    var leasePropertyMapping = LeaseContractMappings.LeaseContractObjectsMapping();
                    var leasePropertyObjects = foundRows.ToList<LeasePropertyObject>(leasePropertyMapping) as List<LeasePropertyObject>;
                    return leasePropertyObjects;
                }

                return null;
            }
            else
            {
                // The table is built with the leasepro schema and then filled. Lease id is the
                // only filter, so every leasepro row of the lease is returned.
                DataTable leaseTable = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "leasepro", "leasepro", true);
                HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref leaseTable, string.Format("select * from leasepro where lealease_id = {0}", lease_id));

                // Unlike the cache path, this method does not turn zero rows into null here.
                if (leaseTable != null)
                {
                    var leasePropertyMapping = LeaseContractMappings.LeaseContractObjectsMapping();
                    var leasePropertyObjects = leaseTable.ToList<LeasePropertyObject>(leasePropertyMapping) as List<LeasePropertyObject>;
                    return leasePropertyObjects;
                }
            }

            return null;
        }

        public static void PopulateCacheTableExpiredLeasePro(string where)
        {
            if (cachedDataTableExpiredLeaseProLog != null)
            {
                cachedDataTableExpiredLeaseProLog.Clear();
            }

            string sql = "";
            // where is pasted into the SQL as is. With null, expired rows of all leases are
            // cached.
            if (where != null)
            {
                sql = @"select *
                          from leasepro_log
                         where exists (select 1
                                         from lealease
                                        where " + where + @"
                                          and lealease.lealease_id = leasepro_log.lealease_id)
                           and not exists (select 1
                                             from leasepro
                                            where leasepro.leasepro_id = leasepro_log.leasepro_id)";

            }
            else
            {
                sql = @"select *
                          from leasepro_log
                         where not exists (select 1
                                             from leasepro
                                            where leasepro.leasepro_id = leasepro_log.leasepro_id)";
            }

            // The cleared table is replaced by the new result rather than refilled.
            cachedDataTableExpiredLeaseProLog = HelpClasses.GetDataTable(sql);
        }

        public static List<LeasePropertyObject> FetchAllDistinctExpiredPropertyObjects(int leaseId, LeaseContract currentContract)
        {
            // Stays empty on the cache path, so the filter is only the lease id. The else branch
            // reuses it to hold the whole statement.
            string where = "";

            if (cachedDataTableExpiredLeaseProLog != null)
            {
                DataRow[] foundRows = cachedDataTableExpiredLeaseProLog.Select("lealease_id  = " + leaseId.ToString() + where);

                if (foundRows.Length != 0)
                {
                    // Log mapping, because these rows come from leasepro_log.
                    var leasePropertyMapping = LeaseContractMappings.LeaseContractLogPropertyMapping();
                    var leasePropertyObjects = foundRows.ToList<LeasePropertyObject>(leasePropertyMapping) as List<LeasePropertyObject>;
                    return GetDistinctExpiredObjects(leasePropertyObjects);
                }

                return null;
            }
            else
            {
                where = "Select * from leasepro_log where not exists (select 1 from leasepro where leasepro.leasepro_id = leasepro_log.leasepro_id) and lealease_id = " + leaseId;
                    
                DataTable leaseTable = HelpClasses.GetDataTable(where);

                if (leaseTable != null)
                {
                    var leasePropertyMapping = LeaseContractMappings.LeaseContractLogPropertyMapping();
                    var leasePropertyObjects = leaseTable.ToList<LeasePropertyObject>(leasePropertyMapping) as List<LeasePropertyObject>;
                    return GetDistinctExpiredObjects(leasePropertyObjects);
                }
            }

            return null;
        }

        /// <summary>
        /// Keeps one entry per LeaseProID, the one with the latest LoggedDate, in the order each id
        /// first appears. Ties keep the earliest row, because MaxBy only replaces on a strictly
        /// greater key. Example: (7, t1), (9, t2), (7, t3) with t3 later than t1 gives [(7, t3),
        /// (9, t2)]. Each row rescans the whole list, so the cost grows quadratically.
        /// </summary>
        private static List<LeasePropertyObject> GetDistinctExpiredObjects(List<LeasePropertyObject> expiredObjectChanges)
        {
            var distinctExpiredObjectChanges = new List<LeasePropertyObject>();
            foreach (var property in expiredObjectChanges)
            {
                if (!distinctExpiredObjectChanges.Where(expiredProperty => expiredProperty.LeaseProID == property.LeaseProID).Any())
                {
                    var distinctObjectWithMaxLogDate = expiredObjectChanges.Where(expiredProperty => expiredProperty.LeaseProID == property.LeaseProID).ToList().MaxBy(expiredProperty => expiredProperty.LoggedDate);
                    distinctExpiredObjectChanges.Add(distinctObjectWithMaxLogDate);
                }
            }

            return distinctExpiredObjectChanges;
        }

        public static void PopulateCacheTableLeasePro(string where, string starttime, string endtime)
        {
            // The first call creates the schema table. Later calls clear and refill the same
            // instance, so existing references to it stay valid.
            if (cachedDataTableLeasePro == null)
            {
                cachedDataTableLeasePro = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "leasepro", "leasepro", true);                
            }
            else
            {
                cachedDataTableLeasePro.Clear();
            }

            string sql = @"select * from leasepro";

            // With null, every leasepro row is cached. Otherwise rows are kept only when their
            // lease matches the condition.
            if (where != null)
            {
                sql = sql + @" where exists (select 1
                                        from lealease
                                       where " + where + @"
                                         and lealease.lealease_id = leasepro.lealease_id)";
            }

            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref cachedDataTableLeasePro, sql);
        }

        public static void PopulateCacheTableLeaseProLog(string where)
        {
            if (cachedDataTableLeaseProLog != null)
            {
                cachedDataTableLeaseProLog.Clear();
            }

            String generalLeasePropertyMapping = GetMappings(LeaseContractMappings.LeaseContractObjectsMapping());
            String logLeasePropertyMapping = GetMappings(LeaseContractMappings.LeaseContractLogPropertyMapping());

            string sql = "";
            if (where != null)
            {
                // The live rows get date_modified and user_modified aliased as logged_date and
                // logged_by, so they line up with the log columns in the union all. Both mappings
                // must yield columns of the same count and order.
                sql = @"select " + logLeasePropertyMapping + @"
                        from leasepro_log
                        where exists (select 1
                                        from lealease
                                       where lealease.lealease_id = leasepro_log.lealease_id
                                         and " + where + @") union all select " + generalLeasePropertyMapping + @", date_modified as logged_date, user_modified as logged_by 
      from leasepro
     where exists (select 1
                     from lealease
                    where lealease.lealease_id = leasepro.lealease_id
                      and " + where + ")";
            }
            else
            {
                // With no condition, the whole log and the whole live table are combined.
                sql = @"select " + logLeasePropertyMapping + @"
                               from leasepro_log union all select " + generalLeasePropertyMapping + @", date_modified as logged_date, user_modified as logged_by 
                               from leasepro";
            }

            cachedDataTableLeaseProLog = HelpClasses.GetDataTable(sql);
        }

        public static List<LeasePropertyObject> FetchContractPropertyLog(int leaseId, int leaseProId)
        {
            // Both column lists are built before the cache check, so they are computed on the
            // cache path too.
            String generalLeasePropertyMapping = GetMappings(LeaseContractMappings.LeaseContractObjectsMapping());

            var logPropertyMapping = LeaseContractMappings.LeaseContractLogPropertyMapping();
            string logLeasePropertyMapping = GetMappings(logPropertyMapping);

            if (cachedDataTableLeaseProLog != null)
            {
                // The cache path returns the matching rows as they are, without the Distinct
                // applied on the database path.
                DataRow[] foundRows = cachedDataTableLeaseProLog.Select("lealease_id  = " + leaseId.ToString() + " and leasepro_id = " + leaseProId.ToString());

                if (foundRows.Length != 0)
                {
                    var thePropertyObjects = foundRows.ToList<LeasePropertyObject>(logPropertyMapping) as List<LeasePropertyObject>;

                    return thePropertyObjects;
                }

                return null;
            }
            else
            {
                // Log rows come first, then the current row, so the current state appears as the
                // last entry.
                string sql = "select " + logLeasePropertyMapping + @" from leasepro_log where lealease_id = "
                              + leaseId + " and leasepro_id = " + leaseProId
                              + @" union all select " + generalLeasePropertyMapping + ", date_modified as logged_date, user_modified as logged_by "
                              + " from leasepro where lealease_id = "
                              + leaseId + " and leasepro_id = " + leaseProId;

                var leaseLogObjects = HelpClasses.GetDataTable(sql);

                if (leaseLogObjects != null)
                {
                    var logEntries = leaseLogObjects.ToList<LeasePropertyObject>(logPropertyMapping);
                    // Duplicates are removed as judged by LeasePropertyObject's Equals.
                    var theseObjects = logEntries.Distinct().ToList();

                    return theseObjects;
                }
            }

            return null;
        }

        /// <summary>
        /// Makes a comma seperated string with the values from the mapping dictionary
        /// </summary>
        private static String GetMappings(Dictionary<String, String> mappings)
        {
            String theseMappings = "";
            foreach (String key in mappings.Keys)
            {
                // Keys only drive the loop. The output is the mapping values, each followed by ",
                // ".
                theseMappings = theseMappings + mappings[key] + ", ";
            }

            // Drops the trailing ", ". For example, values x and y give "x, y, ", which becomes
            // "x, y". An empty mapping makes Substring get length -2 and throw
            // ArgumentOutOfRangeException.
            theseMappings = theseMappings.Substring(0, theseMappings.Length - 2);

            return theseMappings;
        }
    }
}
