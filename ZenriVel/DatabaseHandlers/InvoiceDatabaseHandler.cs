/*
 * Reads lease log invoices from the lealog table and their lines from lealogdet, and turns each
 * row into a LeaseInvoice with its cost items, customer, contract, property addresses and invoice
 * type caption filled in. FetchLeaseInvoices loads the invoice rows into a static cached table.
 * For each invoice, FetchInvoiceDetails then reloads a static detail table with that invoice's
 * lines before the three item fetchers select from it, so those fetchers must run after that
 * reload. The tables and the caption and rep ident lookups are static and shared by every caller.
 * The caption and rep ident lookups are loaded once and not reset anywhere in this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CommonLibraries.DatabaseManager;
using FDVLib;
using ZenriVel.Model.Invoices;
using ZenriVel.Mappings;
using RaldaFen.Mappings;
using ZenriVel.ExtensionMethods;
using ZenriVel.Model.Contracts;
using System.Data;

namespace ZenriVel.DatabaseHandlers
{
    public class InvoiceDatabaseHandler : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool disposed;
        /// <summary>
        /// No resource is held here; disposing only sets the flag and leaves the static caches as
        /// they are.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            disposed = true;
        }
        #region Caching DataTables
        /// <summary>
        /// Created with the lealog schema on first use and cleared on later calls, so each
        /// FetchLeaseInvoices call replaces the previous rows.
        /// </summary>
        private static DataTable cachedDataTableLeaseLog;
        /// <summary>
        /// Holds rep_ident and ecorep_id for all ecorep rows, loaded the first time a customer
        /// number is needed.
        /// </summary>
        private static DataTable repIdents;
        #endregion
        #region FetchLeaseLogInvoices
        public static List<LeaseInvoice> FetchLeaseLogInvoices(int lealeaseId)
        {
            // For lealeaseId 42 this gives " where lealease_id = 42", which is appended after
            // "select * from lealog ". Since where is not null, every loaded row is used.
            return FetchLeaseInvoices("", "", " where lealease_id = " + lealeaseId, "lealog");
        }
        public static List<LeaseInvoice> FetchAllLeaseLogInvoices(string whereClause)
        {
            // The clause is appended right after the table name, so it must carry its own "where".
            // A null or empty clause loads the whole table.
            return FetchLeaseInvoices("", "", whereClause, "lealog");
        }
        #endregion
        #region FetchLeaseInvoices
        /// <summary>
        /// Only table "lealog" is read, and any other table yields an empty list. inv_type and
        /// lealease_id matter only when where is null.
        /// </summary>
        public static List<LeaseInvoice> FetchLeaseInvoices(string inv_type, string lealease_id, string where, string table)
        {
            Dictionary<string, string> invoiceTypeDescriptions = GetInvoiceTypeDescription();
            List<LeaseInvoice> leaseInvoices = new List<LeaseInvoice>();
            Dictionary<string, string> mapping = LeaseInvoiceMappings.LeaseInvoiceMapping();
            DataRow[] dataRows = null;
            if (table == "lealog")
            {
                if (cachedDataTableLeaseLog == null)
                {
                    cachedDataTableLeaseLog = HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, table, table, true);
                }
                else
                {
                    cachedDataTableLeaseLog.Clear();
                }
                HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref cachedDataTableLeaseLog, "select * from " + table + " " + (!string.IsNullOrEmpty(where) ? where : ""));
                // With a null where and a non-empty lealease_id, the whole table is loaded and
                // filtered in memory. For example, inv_type X and lealease_id 7 give "inv_type =
                // 'X' and lealease_id = 7".
                if (where != null || string.IsNullOrEmpty(lealease_id))
                    dataRows = cachedDataTableLeaseLog.Select();
                else
                    dataRows = cachedDataTableLeaseLog.Select("inv_type = '" + inv_type + "' and lealease_id = " + lealease_id);

            }

            if (dataRows != null)
            {
                foreach (LeaseInvoice invoice in dataRows.ToList<LeaseInvoice>(mapping))
                {
                    // This runs first because it sets InvoicePropertyCostItems and
                    // InvoiceCustomer, which the steps below test.
                    FetchInvoiceDetails(invoice, table + "det");
                    var contract = LeaseContractHandler.FetchLeaseContract(invoice.ContractId);
                    invoice.LeaseContract = contract;

                    // Addresses are set only when both the contract and the property items exist.
                    // The fetched objects also replace the contract's object list.
                    if(contract != null)
                        if (invoice.InvoicePropertyCostItems != null)
                        {
                            var leasePropertyObject = LeasePropertyObjectHandler.FetchLeaseContractObjects(contract.Lealease_id);
                            if (leasePropertyObject != null)
                            {
                                invoice.LeaseContract.LeaseContractLeaseObjects = leasePropertyObject;
                                SetAddressOfPropertyObjects(invoice.InvoicePropertyCostItems, leasePropertyObject);
                            }
                        }

                    // Set invoice description of invoice type.
                    if (invoice.InvoiceType != null)
                    {
                        // A type with no caption maps to itself, so the lookup below cannot miss.
                        // The entry goes into the shared static dictionary, so later calls keep
                        // it.
                        if (!invoiceTypeDescriptions.Keys.Contains(invoice.InvoiceType))
                            invoiceTypeDescriptions.Add(invoice.InvoiceType, invoice.InvoiceType);
                        // From here on, InvoiceType holds the caption text rather than the code.
                        invoice.InvoiceType = invoiceTypeDescriptions[invoice.InvoiceType];
                    }

                    if (invoice.InvoiceCustomer != null)
                    {
                        invoice.InvoiceCustomer.CustomerNumber = GetCustomerNumberForInvoice(invoice);
                    }
                    leaseInvoices.Add(invoice);
                }
            }
            return leaseInvoices;
        }
        #endregion

        #region ------------ Helpers -------------
        static string GetCustomerNumberForInvoice(LeaseInvoice invoice)
        { 
            string customerNumber = String.Empty;
            if (invoice.InvoiceCustomer != null)
            {
                if (repIdents == null)
                {
                    // Loaded only while null, so if the query returns null it is tried again on
                    // the next call.
                    repIdents = FDVLib.HelpClasses.GetDataTable("select rep_ident, ecorep_id from ecorep");
                }
                if (repIdents != null)
                {
                    // Column 0 is rep_ident, the first selected column. When no row matches, the
                    // number stays empty.
                    var results = repIdents.Select("ecorep_id = " + invoice.CustomerId);
                    if (results.Count() > 0)
                        customerNumber = results[0][0].ToString();
                }

            }
            return customerNumber;
        }
        static Dictionary<string, string> invoiceTypes;
        private static Dictionary<string, string> GetInvoiceTypeDescription()
        {
            if (invoiceTypes == null)
            {
                invoiceTypes = new Dictionary<string, string>();
                string _sql = "Select tekst_no from programtekster where kode = 'ONE_TIME_INVOICE'";
                // The text must be "VALUES=" followed by codes and captions separated by a comma,
                // each list split on ';'. For example, "VALUES=A;B,Alpha;Beta" maps A to Alpha and
                // B to Beta. Too few captions or a repeated code throws here, and the dictionary
                // already assigned then stays partly filled.
                string[] values = FDVLib.HelpClasses.GetDBText(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, _sql).ToString().Replace("VALUES=", "").Split(',');
                string[] inv_type = values[0].Split(';');
                string[] caption = values[1].Split(';');
                for (int i = 0; i < inv_type.Length; i++)
                {
                    invoiceTypes.Add(inv_type[i], caption[i]);
                }
            }
            return invoiceTypes;

        }

        /// <summary>
        /// Each cost item is matched to a property object by LeaseProID; items with no match keep
        /// their current address.
        /// </summary>
        private static void SetAddressOfPropertyObjects(List<InvoicePropertyCostItem> invoicePropertyCostItems, List<LeasePropertyObject> leasePropertyObjects)
        {
            foreach (var invoicePropertyCostItem in invoicePropertyCostItems)
            {
                var leasePropertyObject = leasePropertyObjects.Find(item => item.LeaseProID == invoicePropertyCostItem.LeaseProID);
                if (leasePropertyObject != null)
                    invoicePropertyCostItem.Address = leasePropertyObject.Address;
            }
        }

        /// <summary>
        /// Holds only the lines of the invoice last passed to FetchInvoiceDetails.
        /// </summary>
        private static DataTable cachedDataTableLeaseLogDet;
        private static void FetchInvoiceDetails(LeaseInvoice CurrentInvoice, string table)
        {
            if (table == "lealogdet")
            {
                if (cachedDataTableLeaseLogDet == null)
                {
                    cachedDataTableLeaseLogDet = FDVLib.HelpClasses.CreateDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, table, table, true);
                }
                else
                {
                    cachedDataTableLeaseLogDet.Clear();
                }

                // Loads every line of this invoice; the fetchers below split them by
                // leasedet_type.
                HelpClasses.GetDataForTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ref cachedDataTableLeaseLogDet, "select * from " + table + " where leaout_id = " + CurrentInvoice.InvoiceID);

            }
            CurrentInvoice.InvoicePropertyCostItems = FetchInvoicePropertyCostItems(CurrentInvoice.InvoiceID, table);
            CurrentInvoice.InvoiceAdditionalCostItems = FetchInvoiceAdditionalCostItems(CurrentInvoice.InvoiceID, table);
            CurrentInvoice.InvoiceDeductionItems = FetchInvoiceDeductionItems(CurrentInvoice.InvoiceID, table);
            CurrentInvoice.InvoiceCustomer = LeaseContractCustomerHandler.FetchLeaseInvoiceCustomer(CurrentInvoice.ContractId, CurrentInvoice.CustomerId);
        }
        /// <summary>
        /// For "lealogdet", this reads the detail cache, so FetchInvoiceDetails must have loaded
        /// this leaoutId's lines first. Any other table returns null. Deduction lines have
        /// leasedet_type 'leasesub'.
        /// </summary>
        public static List<InvoiceDeductionItem> FetchInvoiceDeductionItems(int leaoutId, string table)
        {
            DataRow[] dataRows = null;
            if (table == "lealogdet")
                dataRows = cachedDataTableLeaseLogDet.Select("leasedet_type = 'leasesub' and leaout_id = " + leaoutId);

            if (dataRows != null)
            {
                Dictionary<string, string> mapping = LeaseInvoiceMappings.InvoiceDeductionItemMapping();
                return dataRows.ToList<InvoiceDeductionItem>(mapping) as List<InvoiceDeductionItem>;
            }
            return null;
        }
        /// <summary>
        /// Same pattern as the deduction fetch, taking lines with leasedet_type 'leaseadd' from the
        /// shared detail cache.
        /// </summary>
        public static List<InvoiceAdditionalCostItem> FetchInvoiceAdditionalCostItems(int leaoutId, string table)
        {
            DataRow[] dataRows = null;
            if (table == "lealogdet")
                dataRows = cachedDataTableLeaseLogDet.Select("leasedet_type = 'leaseadd' and leaout_id = " + leaoutId);

            if (dataRows != null)
            {
                Dictionary<string, string> mapping = LeaseInvoiceMappings.InvoiceAdditionalCostItemMapping();
                return dataRows.ToList<InvoiceAdditionalCostItem>(mapping) as List<InvoiceAdditionalCostItem>;
            }
            return null;
        }
        /// <summary>
        /// Same pattern again for 'leasepro' lines. The result is the list whose addresses
        /// SetAddressOfPropertyObjects later fills.
        /// </summary>
        public static List<InvoicePropertyCostItem> FetchInvoicePropertyCostItems(int leaoutId, string table)
        {
            DataRow[] dataRows = null;
            if (table == "lealogdet")
                dataRows = cachedDataTableLeaseLogDet.Select("leasedet_type = 'leasepro' and leaout_id = " + leaoutId);

            if (dataRows != null)
            {
                Dictionary<string, string> mapping = LeaseInvoiceMappings.InvoicePropertyCostItemMapping();
                return dataRows.ToList<InvoicePropertyCostItem>(mapping) as List<InvoicePropertyCostItem>;
            }
            return null;
        }
        #endregion

    }
}
