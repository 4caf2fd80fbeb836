using CommonLibraries;
using CommonLibraries.DatabaseManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Data;
using FDVLib;
using System.Linq.Expressions;
using RaldaFen.ExtensionMethods;
using RaldaFen.Mappings;
using RaldaFen.LeasingContract;

namespace RaldaFen.DatabaseHandlers
{
    /// <summary>
    /// Static data access for lease contracts. All state lives in static fields, so every caller in
    /// the process shares one contract cache, one change-log cache and one case-worker lookup.
    /// </summary>
    public class LeaseContractHandler
    {
        #region Properties

        /// <summary>
        /// DatabaseHandler for InvoiceDatabase, reference use only, 
        /// will not be closed in LeaseContractHandler.
        /// </summary>
        public static InvoiceDatabaseHandler InvoiceDbHandler;

        /// <summary>
        /// Null means no cache. Fetch methods then query the database directly. Once populated,
        /// lookups are answered only from this table, so ids outside its filter come back as null.
        /// </summary>
        static DataTable cachedDataTableLeaseContract;
        static DataTable cachedDataTableLeaseContractLog;

        /// <summary>
        /// Loaded lazily on first read of CaseWorkerDictionary. It is replaced whole when a code is
        /// not found.
        /// </summary>
        private static Dictionary<string, string> caseWorkerDictionary;

        public static Dictionary<string, string> CaseWorkerDictionary
        {
            get
            {
                if (caseWorkerDictionary == null)
                {
                    caseWorkerDictionary = GetCaseWorkDictionary();
                }
                return caseWorkerDictionary;
            }
            private set { caseWorkerDictionary = value; }
        }
        #endregion
        #region Public Methods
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
        /// Saves only estimated data
        /// </summary>
        /// <param name="contracttobesaved"></param>
        /// <returns></returns>
        public static void SaveBudgets(LeaseContract contracttobesaved, bool yearlyupdate)
        {
            DataTable _dtone = null;
            // With no cache, a one-row table is loaded for this contract so UpdateTable has a row
            // to write back. With a cache, the cached row is edited in place, so the cache stays
            // in step with what is saved.
            if (cachedDataTableLeaseContract == null)
            {
                _dtone = FDVLib.HelpClasses.CreateDataTable("lealease");
                FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref _dtone,
                    "select * from lealease where lealease_id = " + contracttobesaved.Lealease_id.ToString());
            }
            else _dtone = cachedDataTableLeaseContract;
            var _row = _dtone.Select("lealease_id = " + contracttobesaved.Lealease_id.ToString());
            DataRow _targetrow = null;

            // If the contract is in neither the cache nor the database, nothing is written and no
            // error is raised.
            if (_row.Length > 0)
            {
                _targetrow = _row[0];
                _targetrow.SetDataCell("current_year_amount", contracttobesaved.YearlyEstimatedIncomeForContract);

                // The budget rolls only on a yearly update, or the first time a contract is
                // estimated (DateOfBudgetEstimation still MinValue). Otherwise only
                // current_year_amount changes. Example: this year 100, new estimate 120 on a
                // yearly update gives last year 100, this year 120.
                if (yearlyupdate || contracttobesaved.DateOfBudgetEstimation == DateTime.MinValue)
                {
                    // The order is required. Last year must take the old this-year value before
                    // this-year is overwritten.
                    contracttobesaved.BudgetLastYear = contracttobesaved.BudgetThisYear;
                    contracttobesaved.BudgetThisYear = contracttobesaved.YearlyEstimatedIncomeForContract;
                    contracttobesaved.DateOfBudgetEstimation = DateTime.Now;
                    _targetrow.SetDataCell("prev_year_amount", contracttobesaved.BudgetLastYear);
                    _targetrow.SetDataCell("current_year_amount_org", contracttobesaved.BudgetThisYear);
                    _targetrow.SetDataCell("estimated_date", contracttobesaved.DateOfBudgetEstimation);
                }

                // The in-memory LeaseContract is already changed above. If UpdateTable fails, the
                // object and the database disagree.
                if (_dtone.DataSet != null)
                {
                    _dtone.DataSet.Tables.Remove(_dtone);
                }
                FDVLib.HelpClasses.UpdateTable(new DataSet { Tables = { _dtone } }, "lealease");
            }
        }

        /// <summary>
        /// starttime and endtime are not used here. The where clause is written against lealease
        /// and is rewritten to lealease_log for the log half of the union.
        /// </summary>
        public static void PopulateCacheTableLeaseContractLog(string where = null, string starttime = null, string endtime = null)
        {
            if (cachedDataTableLeaseContractLog != null)
            {
                cachedDataTableLeaseContractLog.Clear();
            }

            // The column list is built in the mapping's key order and used for both halves of the
            // union, so the two selects line up column for column. An empty mapping would make
            // Substring throw.
            var mapping = LeaseContractMappings.ChangedLeaseContractMapping();
            string columns = "";
            foreach (var key in mapping.Keys)
            {
                columns += mapping[key] + ", ";
            }
            columns = columns.Substring(0, columns.Length - 2);
            string _statement;
            if (where != null)
            {
                // Only the literal "lealease." prefix is rewritten. Unprefixed column names in
                // where are applied unchanged to both tables. The union holds both the logged
                // versions and the current row of each contract.
                _statement = "select " + columns +" from lealease_log where "+where.Replace("lealease.", "lealease_log.")+" union all select " + columns + " from lealease where " + where + " order by date_modified";
            }
            else
            {
                _statement = "select " + columns + " from lealease_log union all select " + columns + " from lealease order by date_modified";
            }
            
            DataTable dt = FDVLib.HelpClasses.GetDataTable(_statement);

            cachedDataTableLeaseContractLog = dt;

            // The dependent handlers get the same where clause, so all change-log caches cover the
            // same contracts.
            LeasePropertyObjectHandler.PopulateCacheTableLeaseProLog(where);
            LeasePropertyObjectHandler.PopulateCacheTableExpiredLeasePro(where);
            LeaseAdditionalCostHandler.PopulateCacheTableLeaseAddLog(where);
            LeaseAdditionalCostHandler.PopulateCacheTableExpiredLeaseAdd(where);
            LeaseDeductionHandler.PopulateCacheTableLeaseSubLog(where);
            LeaseDeductionHandler.PopulateCacheTableExpiredLeaseSub(where);
        }

        /// <summary>
        /// Returns null, not an empty list, when nothing matches. The cached path keeps the row
        /// order of the cache, which the populate query sorts by date_modified. The database path
        /// instead removes duplicates and sorts by ModifiedDate then CreatedDate.
        /// </summary>
        public static List<LeaseContract> FetchContractLog(int leaseId)
        {
            var mapping = LeaseContractMappings.ChangedLeaseContractMapping();

            if (cachedDataTableLeaseContractLog != null)
            {
                string _parameter = "lealease_id = " + leaseId.ToString();
                var _row = cachedDataTableLeaseContractLog.Select(_parameter);
                if (_row.Length > 0)
                {
                    return _row.ToList<LeaseContract>(mapping) as List<LeaseContract>;
                }
                return null;
            }

            string columns = "";
            foreach (var key in mapping.Keys)
            {
                columns += mapping[key] + ", ";
            }
            columns = columns.Substring(0, columns.Length - 2);
            DataTable dt = FDVLib.HelpClasses.GetDataTable("select " + columns + " from lealease_log where lealease_id = " + leaseId +
            " union all select " + columns + " from lealease where lealease_id = " + leaseId);
            
            if (dt != null)
            {
                return ((List<LeaseContract>)dt
                         .ToList<LeaseContract>(mapping)).Distinct().OrderBy(i => i.ModifiedDate).ThenBy(i => i.CreatedDate).ToList();
            }
            return null;
        }

        /// <summary>
        /// Fetches the contracts and takes into consideration the change log and its state on beginning and end
        /// USE WITH CARE!
        /// </summary>
        /// <returns></returns>
        public static List<LeaseContract> FetchAllLeaseContractAndDetailsForChangeLog()
        {
            //First fetch all contracts as is, this time with changed state with all info
            //cachedDataTableLeaseContract should already exist, so use that to get all leasecontracts' id's and filter on those when viewing
            //the changelog

            List<LeaseContract> allContractsForChangeLog = new List<LeaseContract>();

            // Throws NullReferenceException unless PopulateCacheTableLeaseContract has run first.
            // Each contract is then looked up one by one through the cache.
            foreach (var row in cachedDataTableLeaseContract.Rows)
            {
                var currentContract = FetchLeaseContractAndDetailsForChangeLog(Convert.ToInt32(((DataRow)row)["lealease_id"]));

                if (currentContract != null)
                {
                    allContractsForChangeLog.Add(currentContract);
                }
            }

            return allContractsForChangeLog;
        }


        /// <summary>
        /// USE WITH CARE!!!! For change log only (for now)
        /// Call when (fetch+populate) cache is not called, and only specific leasecontract is needed.
        /// </summary>
        /// <param name="leaseId"></param>
        /// <returns></returns>
        public static LeaseContract FetchLeaseContractAndDetailsForChangeLog(int leaseId)
        {
              // At most one contract is expected. The loop returns after the first one.
              List<LeaseContract> contracts = FetchLeaseContracts(new List<int>() { leaseId});
              if (contracts != null)
              {
                  foreach (var contract in contracts)
                  {
                      contract.GetChangeLogContractDetails();
                      return contract;
                  }
              }

            return null;
        }

        /// <summary>
        /// USE WITH CARE!!!! For change log only (for now)
        /// Call when (fetch+populate) cache is not called
        /// </summary>
        /// <param name="leaseId"></param>
        /// <returns></returns>
        public static LeaseContract FetchLeaseContractAndDetails(int leaseId)
        {
            List<LeaseContract> contracts = FetchLeaseContractsAndDetails(new List<int>() { leaseId });
            // Returns null if the id matches none or more than one row.
            if (contracts != null && contracts.Count == 1)
            {
                return contracts[0];
            }
            return null;
        }

        public static List<LeaseContract> FetchLeaseContractAndDetailsAsList(int leaseId)
        {
            return FetchLeaseContractsAndDetails(new List<int>() { leaseId });
        }

        /// <summary>
        /// In a list of lease_ids
        /// returns contract and details for multiple ids 
        /// </summary>
        /// <returns>list of leasecontracts</returns>
        public static List<LeaseContract> FetchLeaseContractsAndDetails(List<int> leaseIds)
        {

            //should fetch all contracts, with invoiced info

            List<LeaseContract> contracts = FetchLeaseContracts(leaseIds);
            if (contracts != null)
            {
                foreach (var contract in contracts)
                {
                    //Give the datahandler to the contract to avoid messing with connections
                    contract.InvoiceDbHandler = InvoiceDbHandler;
                    GetAllContractDetails(contract);
                }
                return contracts;
            }

            return null;
        }

        /// <summary>
        /// Get all details of supplied contract. Since this creates a new datahandler for invocies and regulations,
        /// they should not be used if it is possible to avoid, to save access to the database.
        /// If you want to use this method to fetch en entire list of leasecontracts and their details, check the caching,
        /// and make sure that it is populated, and use it to fetch the durations.
        /// The code is written to fetch from db if no cache is available.
        /// </summary>
        /// <param name="CurrentContract"></param>
        public static void GetAllContractDetails(LeaseContract CurrentContract)
        {
            //Fetch all related details - Accounting, invoicing and regulation
            CurrentContract.LeaseContractLeaseObjects = LeasePropertyObjectHandler.FetchLeaseContractObjects(CurrentContract.Lealease_id);
            CurrentContract.LeaseContractAdditionalCosts = LeaseAdditionalCostHandler.FetchLeaseAdditionalCosts(CurrentContract.Lealease_id, false);
            CurrentContract.LeaseContractDeductions = LeaseDeductionHandler.FetchLeaseDeductions(CurrentContract.Lealease_id, false);
            CurrentContract.Customers = LeaseContractCustomerHandler.FetchLeaseContractCustomers(CurrentContract.Lealease_id);
            // A new InvoiceDatabaseHandler is created only when none was passed in. This happens
            // when the caches were never populated.
            if (CurrentContract.InvoiceDbHandler == null)
            {
                CurrentContract.InvoiceDbHandler = new InvoiceDatabaseHandler();
            }
            CurrentContract.PreviousLeaseInvoices = CurrentContract.InvoiceDbHandler.FetchLeaseInvoices(CurrentContract.Lealease_id);
            CurrentContract.PreviousLeaseRegulations = RegulationDatabaseHandler.FetchLeaseRegulations(CurrentContract.Lealease_id);
        }

        /// <summary>
        /// USE WITH CARE!! ONLY CONTRAYCT, WITHOUT ANY DETAILS!
        /// </summary>
        /// <param name="leaseId"></param>
        /// <returns></returns>
        public static LeaseContract FetchLeaseContract(int leaseId)
        {
            List<LeaseContract> contracts = FetchLeaseContracts(new List<int>() { leaseId });
            if (contracts != null && contracts.Count == 1)
            {
                return contracts[0];
            }
            return null;
        }

        /// <summary>
        /// ONLY CONTRAYCTS, WITHOUT ANY DETAILS IN LIST REPRESENTATION!
        /// </summary>
        /// <returns></returns>
        static List<LeaseContract> FetchLeaseContracts(List<int> lease_ids)
        {
            List<LeaseContract> returnvalue = null;

            string statement = "";

            string filter = "";

            //Check for multiples
            if (lease_ids != null && lease_ids.Count > 0)
            {
                foreach (int lease_id in lease_ids)
                {
                    // Builds " or lealease_id = 1 or lealease_id = 2". The leading " or " (4
                    // characters) is removed below to give "lealease_id = 1 or lealease_id = 2".
                    filter = string.Format("{0} or lealease_id = {1}", filter, lease_id);
                }
                if (filter.Length > 4)
                {
                    filter = filter.Substring(4);
                }
                statement = "select * from lealease where " + filter;
            }
            else
            {
                statement = "select * from lealease";
            }

            var mapping = RaldaFen.Mappings.LeaseContractMappings.LeaseContractMapping();

            //if cachedataset use dataselect to save calls to db
            if (cachedDataTableLeaseContract != null)
            {
                // Only the filter is applied here, not the SQL statement. Returns null when
                // nothing matches in the cache.
                var _searchresult = cachedDataTableLeaseContract.Select(filter);


                if (_searchresult.Length > 0)
                {
                    returnvalue = (List<LeaseContract>)_searchresult.ToList<LeaseContract>(mapping);
                }
            }
            else
            {
                //Lastly create dataset and fill with filter, but contract only, without details
                DataTable tempofiller = FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "lealease", "lealease", true);

                FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref tempofiller, statement);
                if (tempofiller != null)
                {
                    returnvalue = (List<LeaseContract>)tempofiller.ToList<LeaseContract>(mapping);
                }
            }

            return returnvalue;
        }

        /// <summary>
        /// calls all functions that generates list of lease contracts
        /// 
        /// Will not fetch invoice or regulationsobjects in populated tables
        /// must be revisited since demands on laesecontract structure has changed.
        /// 
        /// in this version, the invoice and regulation tables are supposed to be populated seperatly
        /// 
        /// </summary>
        /// <param name="where"></param>
        /// <param name="startime"></param>
        /// <param name="endtime"></param>
        public static void PopulateCacheTableLeaseContract(string @where = null, string starttime = null, string endtime = null, bool fetchForChangeLog = false)
        {
            if (cachedDataTableLeaseContract == null)
            {
                cachedDataTableLeaseContract = FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "lealease", "lealease", true);
            }
            else
            {
                cachedDataTableLeaseContract.Clear();
            }

            string _statement = "select * from lealease";

            string _timefilter = "";
            if (starttime != null)
            {
                // starttime and endtime must be parseable by DateTime.Parse, otherwise
                // FormatException. The filter compares against the modified date, falling back to
                // the created date.
                _timefilter = FDVLib.isyDBC.isyDateCompare("nvl(modified_date, created_date)", DateTime.Parse(starttime), ">=");
            }
            if (endtime != null)
            {
                _timefilter += (_timefilter.Length > 0 ? " and " : "") +
                    FDVLib.isyDBC.isyDateCompare("nvl(modified_date, created_date)", DateTime.Parse(endtime), "<=");
            }

            if (_timefilter.Length > 0)
            {
                // Rows where both dates are null are excluded explicitly once any time filter
                // applies.
                _timefilter = "(nvl(modified_date, created_date) is not null and (" + _timefilter + "))";
            }

            if (@where != null)
            {
                if (_timefilter.Length > 0)
                {
                    _statement += " where " + @where + " and " + _timefilter;
                }
                else
                {
                    _statement += " where " + @where;
                }

            }
            else
            {
                if (_timefilter.Length > 0)
                {
                    _statement += " where " + _timefilter;
                }
            }

            FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref cachedDataTableLeaseContract, _statement);

            LeasePropertyObjectHandler.PopulateCacheTableLeasePro(@where, starttime, endtime);
            LeaseAdditionalCostHandler.PopulateCacheTableLeaseAdd(@where, starttime, endtime, fetchForChangeLog);
            LeaseDeductionHandler.PopulateCacheTableLeaseSub(@where, starttime, endtime, fetchForChangeLog);
            // Customers, invoices and regulations are skipped for the change log. Regulations
            // depend on contract parts in lealease_det, so they are populated after the lease
            // detail data.
            if (!fetchForChangeLog)
            {
                LeaseContractCustomerHandler.PopulateCacheTableLeaseCust(@where, starttime, endtime);
                InvoiceDbHandler = new InvoiceDatabaseHandler(true);
                //need intitalcontractpat from lealease_det
                RegulationDatabaseHandler.PopulateCacheTableRegulations(); //dependend on contractpart in lealease_det table
            }
        }

        #region case worker queries

        /// <summary>
        /// Return full name from a case worker code
        /// </summary>
        /// <param name="caseWorkerCode">A 3 letter case worker code</param>
        /// <returns>returns caseWorkerCode if there is no match found in the db table t146person</returns>
        /// 
        public static string GetNameForCaseWorkerCode(string caseWorkerCode)
        {
            // Null, empty or whitespace codes are returned unchanged without touching the
            // database.
            if (string.IsNullOrWhiteSpace(caseWorkerCode))
            {
                return caseWorkerCode;
            }

            if (CaseWorkerDictionary.ContainsKey(caseWorkerCode))
            {
                return CaseWorkerDictionary[caseWorkerCode];
            }


            // An unknown code forces a full reload, so persons added since the first load are
            // found. Each miss costs one query. If the code is still not found, the code itself is
            // returned.
            RefreshCaseWorkDictionary();

            return CaseWorkerDictionary.ContainsKey(caseWorkerCode) ? CaseWorkerDictionary[caseWorkerCode] : caseWorkerCode;
        }

        private static Dictionary<string, string> GetCaseWorkDictionary()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();

            const string sql = @"select person_k,person_t from t146person";

            DataTable dt = FDVLib.HelpClasses.GetDataTable(sql);
            foreach (DataRow row in dt.Rows)
            {
                // Add throws ArgumentException if t146person holds a duplicate person_k.
                dictionary.Add(row["person_k"].ToString(), row["person_t"].ToString());
            }

            return dictionary;
        }

        private static void RefreshCaseWorkDictionary()
        {
            CaseWorkerDictionary = GetCaseWorkDictionary();
        }

        #endregion //case worker queries

        #endregion
    }
}
