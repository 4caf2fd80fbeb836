/*
 * Loads the rental objects attached to lease contracts, their change log, and log entries for
 * objects that have since been removed, and maps the rows to LeasePropertyObject lists. Every
 * query is built from one SQL template, leaseprosql. That template can be rewritten to read
 * leasepro_log instead of leasepro, and its extrafields token is replaced by logged date and user
 * columns. Three static DataTables act as a shared cache: the Populate methods fill them for a
 * contract filter, and the Fetch methods then filter the cached rows in memory instead of querying
 * per contract. ClearCache drops them, which sends the Fetch methods back to the database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibraries.DatabaseManager;
using FDVLib;

using ZenriVel.ExtensionMethods;

using ZenriVel.Model.Contracts;
using ZenriVel.Mappings;
using RaldaFen.Mappings;

namespace ZenriVel.DatabaseHandlers
{
    public class LeasePropertyObjectHandler
    {
        /// <summary>
        /// Current leasepro rows for the contracts chosen in PopulateCacheTableLeasePro; null until
        /// that runs and again after ClearCache.
        /// </summary>
        private static DataTable cachedDataTableLeasePro;
        /// <summary>
        /// Logged rows together with current rows, filled by PopulateCacheTableLeaseProLog and read
        /// by FetchContractPropertyLog.
        /// </summary>
        private static DataTable cachedDataTableLeaseProLog;
        /// <summary>
        /// Log rows for objects that no longer exist in leasepro, filled by
        /// PopulateCacheTableExpiredLeasePro.
        /// </summary>
        private static DataTable cachedDataTableExpiredLeaseProLog;

        /// <summary>
        /// Clears, disposes and nulls each table; setting them to null is what makes the Fetch
        /// methods query the database again.
        /// </summary>
        public static void ClearCache()
        {
            if (cachedDataTableLeasePro != null) { cachedDataTableLeasePro.Clear(); cachedDataTableLeasePro.Dispose(); cachedDataTableLeasePro = null; }
            if (cachedDataTableLeaseProLog != null) { cachedDataTableLeaseProLog.Clear(); cachedDataTableLeaseProLog.Dispose(); cachedDataTableLeaseProLog = null; }
            if (cachedDataTableExpiredLeaseProLog != null) { cachedDataTableExpiredLeaseProLog.Clear(); cachedDataTableExpiredLeaseProLog.Dispose(); cachedDataTableExpiredLeaseProLog = null; }
        }

        public static decimal? GetDBDouble(string sql)
        {
            // The value is converted to a non-nullable decimal before being wrapped, so the
            // returned nullable always holds a value when no exception occurs.
            return Convert.ToDecimal(HelpClasses.GetDBDouble(sql));
        }

        // henter alle eiendomsobjekter til kontrakten fra database
        public static List<LeasePropertyObject> FetchLeaseContractObjects(int lease_id)
        {
            // Once this cache exists it is the only source. A contract with no cached rows,
            // including one outside the filter used to populate the cache, returns null here
            // without any database query.
            if (cachedDataTableLeasePro != null)
            {
                // DataTable.Select filter expression; for lease 42 it reads "lealease_id  = 42".
                DataRow[] selectedRows = cachedDataTableLeasePro.Select("lealease_id  = " + lease_id.ToString());

                if (selectedRows.Length == 0)
                {
                    return null;
                }

                Dictionary<string, string> mappings = LeaseContractMappings.LeaseContractObjectsMapping();
                return selectedRows.ToList<LeasePropertyObject>(mappings) as List<LeasePropertyObject>;
            }

            // Builds an empty table with the leasepro schema and adds the two computed columns the
            // query returns, so the fetched rows fit the table.
            DataTable dtLeasePro = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasepro", "leasepro", true);
            dtLeasePro.Columns.Add("rent_object_name", typeof(string));
            dtLeasePro.Columns.Add("gateadresse", typeof(string));
            // extrafields becomes the modified date and user, aliased as logged_date and
            // logged_by, so current rows carry the same column names as log rows.
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler,  ref dtLeasePro,
                string.Format(leaseprosql.Replace("extrafields", "leasepro.date_modified as logged_date, leasepro.user_modified as logged_by, ") + " where lealease_id = {0}", lease_id));

            if (dtLeasePro != null)
            {
                Dictionary<string, string> mappings = LeaseContractMappings.LeaseContractObjectsMapping();
                return dtLeasePro.ToList<LeasePropertyObject>(mappings) as List<LeasePropertyObject>;
            }

            return null;
        }

          /// <summary>
          /// Returns the objects of one contract that now exist only in leasepro_log, one entry per
          /// object, each being its latest logged version.
          /// </summary>
          public static List<LeasePropertyObject> FetchAllDistinctExpiredPropertyObjects(int leaseId, LeaseContract currentContract)
        {
            if (cachedDataTableExpiredLeaseProLog != null)
            {
                string where = "";
                
                DataRow[] selectedRow = cachedDataTableExpiredLeaseProLog.Select("lealease_id  = " + leaseId.ToString() + where);

                if (selectedRow.Length == 0)
                {
                    return null;
                }

                Dictionary<string, string> mappings = LeaseContractMappings.LeaseContractLogPropertyMapping();

                var expiredObjectChanges = selectedRow.ToList<LeasePropertyObject>(mappings) as List<LeasePropertyObject>;

                return GetDistinctExpiredObjects(expiredObjectChanges) as List<LeasePropertyObject>;
            }

            // Rewrites the template to read leasepro_log and keeps only log rows whose leasepro_id
            // has no current leasepro row.
            DataTable dtLeaseProLog = HelpClasses.GetDataTable(
                                        leaseprosql.Replace(" from leasepro ", " from leasepro_log ").Replace("leasepro.", "leasepro_log.")
                                        .Replace("extrafields", "leasepro_log.logged_date, leasepro_log.logged_by, ")
                                       + " where not exists (select 1 from leasepro where leasepro.leasepro_id = leasepro_log.leasepro_id)" +
                                        " and lealease_id = " + leaseId);

            if (dtLeaseProLog != null)
            {
                Dictionary<string, string> mappings = LeaseContractMappings.LeaseContractLogPropertyMapping();

                var LogChanges = dtLeaseProLog.ToList<LeasePropertyObject>(mappings) as List<LeasePropertyObject>;

                return GetDistinctExpiredObjects(LogChanges) as List<LeasePropertyObject>;
            }

            return null;
        }

        /// <summary>
        /// Keeps object ids in the order they are first seen and, for each id, the entry with the
        /// greatest LoggedDate. For id 7 logged at times 1 and 3 and id 9 logged at time 2, the
        /// result is id 7 at time 3, then id 9. Each new id rescans the whole list, so the cost
        /// grows with the square of the input size.
        /// </summary>
        private static List<LeasePropertyObject> GetDistinctExpiredObjects(List<LeasePropertyObject> expiredObjectChanges)
        {
            List<LeasePropertyObject> DistinctObjects = new List<LeasePropertyObject>();

            foreach (var property in expiredObjectChanges)
            {
                if (DistinctObjects.Where(expiredProperty => expiredProperty.LeaseProID == property.LeaseProID).Any() == false)
                {
                    var MaxObject = expiredObjectChanges.Where(expiredProperty => expiredProperty.LeaseProID == property.LeaseProID).ToList().MaxBy(expiredProperty => expiredProperty.LoggedDate);
                    DistinctObjects.Add(MaxObject);
                }
            }
            return DistinctObjects;
        }



        /// <summary>
        /// Query template for leasepro rows. The extrafields token must be replaced before use. The
        /// text must keep " from leasepro " with its spaces and the "leasepro." prefixes so the log
        /// rewrites match. rent_object_name takes the most specific filled level, in the order
        /// room, floor, flat, land, building, ground, property. gateadresse is, for a ground, the
        /// alphabetically smallest non-empty building address on it, else the ground name. The
        /// trailing space lets callers append where or union clauses directly.
        /// </summary>
        private static string leaseprosql =
                "select leasepro.lealease_id, leasepro.leasepro_id, leasepro.leaadd_id, leasepro.article, leasepro.credit_ecoact_code, leasepro.ecocost_code, "
                + "leasepro.prosj_ref, leasepro.pro_code, leasepro.probld_code, leasepro.probldfloor_code, leasepro.probldflat_code, leasepro.probldzone_code, "
                + "leasepro.probldrom_code, leasepro.proground_code, leasepro.proland_code, leasepro.address, leasepro.pay_flag, leasepro.area, leasepro.common_pct, "
                + "leasepro.cost_year, leasepro.cost_month, leasepro.cost_sq, leasepro.date_from, leasepro.date_to, leasepro.season_start_day, leasepro.season_start_month, "
                + "leasepro.season_end_day, leasepro.season_end_month, leasepro.note, leasepro.date_created, leasepro.user_created, leasepro.date_modified, leasepro.user_modified, "
                + "extrafields case "
                + " when leasepro.probldrom_code is not null then probld.name||' - '||leasepro.probldrom_code||' '||(select description || ' ' || astclstype_code from probldrom where probld_code=leasepro.probld_code and probldrom_code = leasepro.probldrom_code)"
                + " when leasepro.probldfloor_code is not null then leasepro.probldfloor_code||' - '||probldfloor.description"
                + " when leasepro.probldflat_code is not null then (select flat_ident from probldflat where probld_code=leasepro.probld_code and probldflat_code=leasepro.probldflat_code)"
                + " when leasepro.proland_code is not null then " + FDVLib.isyDBC.isyNvl("proland.description","proland.proland_code")
                + " when leasepro.probld_code is not null then " + FDVLib.isyDBC.isyNvl("probld.name","probld.probld_code")
                + " when leasepro.proground_code is not null then " + FDVLib.isyDBC.isyNvl("proground.name","proground.proground_code")
                + " when leasepro.pro_code is not null then " + FDVLib.isyDBC.isyNvl("pro.name","pro.pro_code")
                + " end rent_object_name, case when leasepro.proground_code is not null and exists (select 1 from probld where probld.proground_code = leasepro.proground_code and length(nvl(address_1,'')) > 0) then (select min(address_1) from probld where probld.proground_code = leasepro.proground_code)"
                + " when leasepro.proground_code is not null then (select name from proground where proground.proground_code = leasepro.proground_code)"
                + " else null end gateadresse from leasepro"
                + " left outer join pro on leasepro.pro_code = pro.pro_code"
                + " left outer join proground on leasepro.proground_code = proground.proground_code"
                + " left outer join probld on leasepro.probld_code = probld.probld_code"
                + " left outer join proland on leasepro.proland_code = proland.proland_code"
                + " left outer join probldfloor on leasepro.probld_code = probldfloor.probld_code and leasepro.probldfloor_code = probldfloor.probldfloor_code"
                + " left outer join prozip on pro.prozip_code = prozip.prozip_code "
;

        /// <summary>
        /// The schema is created on first use only; later calls clear the rows and refill the same
        /// table. where is a condition on lealease and limits the rows to matching contracts
        /// through an exists subquery; null loads the objects of every contract.
        /// </summary>
        public static void PopulateCacheTableLeasePro(string where, string starttime, string endtime)
        {
            if (cachedDataTableLeasePro == null)
            {
                cachedDataTableLeasePro = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasepro", "leasepro", true);
                cachedDataTableLeasePro.Columns.Add("rent_object_name", typeof(string));
                cachedDataTableLeasePro.Columns.Add("gateadresse", typeof(string));
                
            }
            else
            {
                cachedDataTableLeasePro.Clear();
            }

            string sql = leaseprosql.Replace("extrafields", "leasepro.date_modified as logged_date, leasepro.user_modified as logged_by, ");

            DateTime start = DateTime.Now;

            if (where != null)
            {
                sql = sql + " where exists (select 1 from lealease where " + where + " and lealease.lealease_id = leasepro.lealease_id)";
            }

            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler,  ref cachedDataTableLeasePro, sql);
            Int32 seconds = (DateTime.Now - start).Seconds;
        }

        /// <summary>
        /// Combines log rows with current rows through union all, so the cached history of an
        /// object includes its present state. When where is not null, both halves get the same
        /// lealease condition. The cache is then replaced by the new table from GetDataTable.
        /// </summary>
        public static void PopulateCacheTableLeaseProLog(string where)
        {
            if (cachedDataTableLeaseProLog != null)
            {
                cachedDataTableLeaseProLog.Clear();
            }

            GetMappings(LeaseContractMappings.LeaseContractObjectsMapping());
            GetMappings(LeaseContractMappings.LeaseContractLogPropertyMapping());

            string sql = "";

            if (where != null)
            {
                sql =   leaseprosql.Replace(" from leasepro ", " from leasepro_log ").Replace("leasepro.", "leasepro_log.")
                        .Replace("extrafields", "leasepro_log.logged_date, leasepro_log.logged_by, ")
                        + " where exists (select 1 from lealease where " + where + " and lealease.lealease_id = leasepro_log.lealease_id)" +
                   
                    "union all " + leaseprosql.Replace("extrafields", "leasepro.date_modified as logged_date, leasepro.user_modified as logged_by, ") +
                        " where exists (select 1 from lealease where " + where + " and lealease.lealease_id = leasepro.lealease_id)";
            }
            else
            {
                sql = leaseprosql.Replace(" from leasepro ", " from leasepro_log ").Replace("leasepro.", "leasepro_log.")
                        .Replace("extrafields", "leasepro_log.logged_date, leasepro_log.logged_by, ")
                        + "union all " + leaseprosql.Replace("extrafields", "leasepro.date_modified as logged_date, leasepro.user_modified as logged_by, ");
            }

            cachedDataTableLeaseProLog = HelpClasses.GetDataTable(sql);
        }


         /// <summary>
         /// Holds only log rows of removed objects; with a where condition, both the contract
         /// filter and the not-exists test apply.
         /// </summary>
         public static void PopulateCacheTableExpiredLeasePro(string where)
         {
            
            if (cachedDataTableExpiredLeaseProLog != null)
            {
                cachedDataTableExpiredLeaseProLog.Clear();
            }

            string sql = "";

            if (where != null)
            {
                sql = leaseprosql.Replace(" from leasepro ", " from leasepro_log ").Replace("leasepro.", "leasepro_log.")
                        .Replace("extrafields", "leasepro_log.logged_date, leasepro_log.logged_by, ")
                        + " where exists (select 1 from lealease where " + where + " and lealease.lealease_id = leasepro_log.lealease_id)" +

                    " and not exists (select 1 from leasepro where leasepro.leasepro_id = leasepro_log.leasepro_id)";
            }
            else
            {
                sql = leaseprosql.Replace(" from leasepro ", " from leasepro_log ").Replace("leasepro.", "leasepro_log.")
                        .Replace("extrafields", "leasepro_log.logged_date, leasepro_log.logged_by, ") +
                        " where not exists (select 1 from leasepro where leasepro.leasepro_id = leasepro_log.leasepro_id)";
            }

            cachedDataTableExpiredLeaseProLog = HelpClasses.GetDataTable(sql);
        }

        /// <summary>
        /// Returns every logged version plus the current version of one object on one contract.
        /// When the log cache exists, only cached rows are used and an empty match gives null.
        /// Otherwise the same union is queried for that single object, and Distinct removes
        /// duplicates according to LeasePropertyObject's equality.
        /// </summary>
        public static List<LeasePropertyObject> FetchContractPropertyLog (int leaseId, int leaseProId)
        {
            GetMappings(LeaseContractMappings.LeaseContractObjectsMapping());
            var mappings = LeaseContractMappings.LeaseContractLogPropertyMapping();
            GetMappings(mappings);
            if (cachedDataTableLeaseProLog != null)
            {
                DataRow[] selectedRows = cachedDataTableLeaseProLog.Select("lealease_id  = " + leaseId.ToString() + " and leasepro_id = " + leaseProId.ToString());

                if (selectedRows.Length == 0)
                {
                    return null;
                }

                return selectedRows.ToList<LeasePropertyObject>(mappings) as List<LeasePropertyObject>;
            }

            DataTable dtLeaseProLog = HelpClasses.GetDataTable(
                                        leaseprosql.Replace(" from leasepro ", " from leasepro_log ").Replace("leasepro.", "leasepro_log.")
                                        .Replace("extrafields", "leasepro_log.logged_date, leasepro_log.logged_by, ")
                                        + " where leasepro_log.lealease_id = " + leaseId + " and leasepro_log.leasepro_id = " + leaseProId +
                                        
                                        "  union all " + 
                                        
                                        leaseprosql.Replace("extrafields", "leasepro.date_modified as logged_date, leasepro.user_modified as logged_by, ") 
                                        + " where leasepro.lealease_id = " + leaseId + " and leasepro.leasepro_id = " + leaseProId);

            if (dtLeaseProLog != null)
            {
                return dtLeaseProLog.ToList<LeasePropertyObject>(mappings).Distinct().ToList();
            }

            return null;
        }

        /// <summary>
        /// Joins the mapping values with ", " and cuts off the final separator, so values a and b
        /// give "a, b". An empty dictionary gives Substring a negative length, which throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string GetMappings(Dictionary<string, string> mappings)
        {
            string keys = "";
            foreach (string key in mappings.Keys)
            {
                keys += mappings[key] + ", ";
            }
            keys = keys.Substring(0, keys.Length - 2);
            return keys;           
        }
    }
}
