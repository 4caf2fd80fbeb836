/*
 * Reads the customers linked to lease contracts from leaserep, joined with ecorep to bring in each
 * customer's name and rep_ident, and maps the rows to LeaseContractCustomer through
 * LeaseContractMappings.LeaseCustomersMapping. A static DataTable filled by
 * PopulateCacheTableLeaseCust serves as a batch cache; while it is set, both fetch methods filter
 * it in memory, and while it is null they query the database for one lease. ClearCache drops the
 * cache so fetches return to the database.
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

    public class LeaseContractCustomerHandler
    {
        private static DataTable cachedDataTableLeaseCust;

        public static void ClearCache()
        {
            // Unlike the additional-cost handler, the table is only dereferenced here, not cleared
            // or disposed.
            cachedDataTableLeaseCust = null;
        }

        public static List<LeaseContractCustomer> FetchLeaseContractCustomers(int lease_id)
        {
            // A present cache is treated as complete: a lease with no cached rows returns null
            // without a database query.
            if (cachedDataTableLeaseCust != null)
            {
                var foundRows = cachedDataTableLeaseCust.Select("lealease_id  = " + lease_id);
                if (foundRows.Length > 0)
                {
                    Dictionary<string, string> mappings = LeaseContractMappings.LeaseCustomersMapping();
                    var leaseContractCustomers = foundRows.ToList<LeaseContractCustomer>(mappings);
                    return leaseContractCustomers as List<LeaseContractCustomer>;
                }

                return null;
            }

            // The table gets the leaserep schema before filling; the joined ecorep columns are
            // added by the query itself.
            DataTable dataTable = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "leaserep", "leaserep", true);

            HelpClasses.GetDataForTable(
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler,
                ref dataTable,
                string.Format("select leaserep.*, ecorep.name, ecorep.rep_ident from leaserep inner join ecorep on leaserep.ecorep_id = ecorep.ecorep_id where leaserep.lealease_id = {0}", lease_id));

            if (dataTable != null)
            {
                Dictionary<string, string> mappings = LeaseContractMappings.LeaseCustomersMapping();
                var leaseContractCustomers = dataTable.ToList<LeaseContractCustomer>(mappings);
                return leaseContractCustomers as List<LeaseContractCustomer>;
            }

            return null;
        }

        /// <summary>
        /// Looks up a single customer of a lease by its ecorep_id and returns the first match, or
        /// null when there is none.
        /// </summary>
        public static LeaseContractCustomer FetchLeaseInvoiceCustomer(int lealeaseId, int customerId)
        {
            if (cachedDataTableLeaseCust != null)
            {
                var foundRows = cachedDataTableLeaseCust.Select("lealease_id  = " + lealeaseId + " and ecorep_id = " + customerId);
                if (foundRows.Length > 0)
                {
                    Dictionary<string, string> mappings = LeaseContractMappings.LeaseCustomersMapping();
                    var leaseContractCustomers = foundRows.ToList<LeaseContractCustomer>(mappings);
                    // Several rows for the same lease and customer are possible in the data; only
                    // the first one is returned.
                    if (leaseContractCustomers != null && leaseContractCustomers.Count > 0)
                    {
                        return leaseContractCustomers.First();
                    }

                    return null; 
                }
                return null;
            }

            DataTable dataTable = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "leaserep", "leaserep", true);

            HelpClasses.GetDataForTable(
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler,
                ref dataTable,
                string.Format("select leaserep.*, ecorep.name, ecorep.rep_ident from leaserep inner join ecorep on leaserep.ecorep_id = ecorep.ecorep_id where leaserep.lealease_id = {0} and leaserep.ecorep_id = {1}", lealeaseId, customerId));

            if (dataTable != null)
            {
                Dictionary<string, string> mappings = LeaseContractMappings.LeaseCustomersMapping();
                var leaseContractCustomers = dataTable.ToList<LeaseContractCustomer>(mappings);
                if (leaseContractCustomers != null && leaseContractCustomers.Count > 0)
                {
                    return leaseContractCustomers.First();
                }

                return null; 
            }

            return null;
        }

        public static void PopulateCacheTableLeaseCust(string where, string starttime, string endtime)
        {
            if (cachedDataTableLeaseCust == null)
            {
                cachedDataTableLeaseCust = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "leaserep", "leaserep", true);
                // A string name column is added when the table is first built, to hold the joined
                // ecorep.name value next to the leaserep columns. A reused table already has it.
                cachedDataTableLeaseCust.Columns.Add(new DataColumn("name", typeof(string)));
            }
            else
            {
                cachedDataTableLeaseCust.Clear();
            }

            string query = "select leaserep.*, ecorep.name, ecorep.rep_ident from leaserep inner join ecorep on leaserep.ecorep_id = ecorep.ecorep_id";

            if (where != null)
            {
                // The caller's where text is placed inside a subquery on lealease, so it must be a
                // condition on that table. With a null where, customers of every lease are cached.
                query = query + " where exists (select 1 from lealease where " + where + " and lealease.lealease_id = leaserep.lealease_id)";
            }

            HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref cachedDataTableLeaseCust, query);
        }
    }
}
