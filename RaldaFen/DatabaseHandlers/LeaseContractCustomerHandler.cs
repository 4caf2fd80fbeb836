/*
 * Loads the customers of leases from leaserep joined with ecorep, which supplies each customer's
 * name and rep_ident, and maps the rows to LeaseContractCustomer objects.
 * PopulateCacheTableLeaseCust fills one static table for the leases matching an SQL condition.
 * While that table is set, both Fetch methods filter it in memory; otherwise they query the
 * database for one lease. ClearCache drops the table, which returns the fetches to the database.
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
    public class LeaseContractCustomerHandler
    {
        /// <summary>
        /// Shared cache of joined customer rows; null means the Fetch methods query the database.
        /// </summary>
        static DataTable cachedDataTableLeaseCust;

        public static void ClearCache()
        {
            // Only the reference is dropped; the rows are not cleared or disposed, so the next
            // populate builds a fresh table with the extra columns.
            cachedDataTableLeaseCust = null;
        }

        public static List<LeaseContractCustomer> FetchLeaseContractCustomers(int lease_id)
        {
            if (cachedDataTableLeaseCust != null)
            {
                // A lease with no cached rows yields null rather than an empty list.
                DataRow[] custRows = cachedDataTableLeaseCust.Select("lealease_id  = " + lease_id.ToString());
                if (custRows != null && custRows.Length > 0)
                {
                    Dictionary<string, string> mappings = RaldaFen.Mappings.LeaseContractMappings.LeaseCustomersMapping();
                    var custObjects = custRows.ToList<LeaseContractCustomer>(mappings);
                    return custObjects as List<LeaseContractCustomer>;
                }
                return null;
            }
            else
            {
                DataTable dataTableCustomers = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "leaserep", "leaserep", true);
                // The inner join leaves out leaserep rows that have no matching ecorep row.
                HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dataTableCustomers, 
                    string.Format("select leaserep.*, ecorep.name, ecorep.rep_ident from leaserep inner join ecorep on leaserep.ecorep_id = ecorep.ecorep_id where leaserep.lealease_id = {0}", lease_id));

                if (dataTableCustomers != null)
                {
                    Dictionary<string, string> mappings = RaldaFen.Mappings.LeaseContractMappings.LeaseCustomersMapping();
                    var custObjects = dataTableCustomers.ToList<LeaseContractCustomer>(mappings);
                    return custObjects as List<LeaseContractCustomer>;
                }
                return null;
            }
        }

        /// <summary>
        /// Finds the row linking one lease to one customer and returns the first mapped match, or
        /// null when there is none.
        /// </summary>
        public static LeaseContractCustomer FetchLeaseInvoiceCustomer(int lealeaseId, int customerId)
        {
            if (cachedDataTableLeaseCust != null)
            {
                // customerId is compared with ecorep_id, so it is the ecorep key and not a
                // leaserep key.
                DataRow[] custRows = cachedDataTableLeaseCust.Select("lealease_id  = " + lealeaseId.ToString() + " and ecorep_id = " + customerId);
                if (custRows != null && custRows.Length > 0)
                {
                    Dictionary<string, string> mappings = RaldaFen.Mappings.LeaseContractMappings.LeaseCustomersMapping();
                    var custObjects = custRows.ToList<LeaseContractCustomer>(mappings);
                    if (custObjects != null && custObjects.Count > 0)
                        return custObjects.First();
                    return null;
                }
                return null;
            }
            else
            {
                DataTable dataTableCustomers = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "leaserep", "leaserep", true);
                HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref dataTableCustomers,
                    string.Format("select leaserep.*, ecorep.name, ecorep.rep_ident from leaserep inner join ecorep on leaserep.ecorep_id = ecorep.ecorep_id where leaserep.lealease_id = {0} and leaserep.ecorep_id = {1}", lealeaseId, customerId));

                if (dataTableCustomers != null)
                {
                    Dictionary<string, string> mappings = RaldaFen.Mappings.LeaseContractMappings.LeaseCustomersMapping();
                    var custObjects = dataTableCustomers.ToList<LeaseContractCustomer>(mappings);
                    if (custObjects != null && custObjects.Count > 0)
                        return custObjects.First();
                    return null;
                }
                return null;
            }
        }
        /// <summary>
        /// Fills the cache from leaserep joined with ecorep, limited to the leases matching where
        /// when it is given; each call replaces the rows left by the previous call.
        /// </summary>
        public static void PopulateCacheTableLeaseCust(string where, string starttime, string endtime)
        {
            if (cachedDataTableLeaseCust == null)
            {
                cachedDataTableLeaseCust = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "leaserep", 
                                                                                "leaserep", true);
                // "name" and "rep_ident" come from ecorep and are not part of the leaserep schema, so they are added
                // here before the fill. Without them the joined values would not land in these columns.
                // The columns are added only when the table is first created, and later refills
                // reuse the same schema.
                cachedDataTableLeaseCust.Columns.Add(new DataColumn("name", typeof(string)));
                cachedDataTableLeaseCust.Columns.Add(new DataColumn("rep_ident", typeof(string)));
            }
            else
                cachedDataTableLeaseCust.Clear();

            string sql =  "select leaserep.*, ecorep.name, ecorep.rep_ident from leaserep inner join ecorep on leaserep.ecorep_id = ecorep.ecorep_id";

            if (where != null)
            {
                // The where argument is an SQL fragment over lealease columns; for example, "x =
                // 1" becomes "exists (select 1 from lealease where x = 1 and lealease.lealease_id
                // = leaserep.lealease_id)".
                sql += " where exists (select 1 from lealease where " + where + " and lealease.lealease_id = leaserep.lealease_id)";
            }
            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref cachedDataTableLeaseCust, sql);

        }
    }
}
