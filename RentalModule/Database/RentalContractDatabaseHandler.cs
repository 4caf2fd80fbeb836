using DatabaseManager;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using RentalModule.ExtensionMethods;
using RentalModule.Model.Contracts;
using RentalModule.Model.Areas;
using RentalModule.Mappings;

namespace RentalModule.Database
{
    public class RentalContractDatabaseHandler : DatabaseHandlerBase, IDisposable
    {
        private static RentalContractDatabaseHandler _SharedRentalContractDatabaseHandler;
        private DataSet _contractDataSet;

        /// <summary>
        /// Property for getting the shared instance of RentalContractDatabaseHandler
        /// </summary>
        public static RentalContractDatabaseHandler Instance
        {
            get
            {
                if (_SharedRentalContractDatabaseHandler == null)
                {
                    _SharedRentalContractDatabaseHandler = new RentalContractDatabaseHandler();
                }
                return RentalContractDatabaseHandler._SharedRentalContractDatabaseHandler;
            }
        }

        #region Fetch methods

        /// <summary>
        /// Method fetches a rental contract (one row from contract table) with all details. 
        /// </summary>
        /// <param name="leaseId"></param>
        /// <returns>A RentalContract object</returns>
        public RentalContract FetchLeaseContractAndDetails(int leaseId)
        {
            List<int> leaseIds = new List<int>();
            leaseIds.Add(leaseId);
            List<RentalContract> rentalContracts = FetchLeaseContractsAndDetails(leaseIds, null);
            if (rentalContracts.Count == 1)
            {
                return rentalContracts[0];
            }
            return null;
        }

        public List<RentalContract> FetchLeaseContractAndDetailsAsList(int leaseId)
        {
            List<int> leaseIds = new List<int>();
            leaseIds.Add(leaseId);
            return FetchLeaseContractsAndDetails(leaseIds, null);
        }

        public List<RentalContract> FetchLeaseContractsAndDetails(List<int> leaseIds, string whereClause)
        {
            // Compiles one or more contracts with all details and attaches objects, etc.
            // Fetch contracts
            List<RentalContract> rentalContracts = FetchLeaseContracts(leaseIds, whereClause);

            // Fetch all sub data tables
            List<RentalPropertyObject> contractObjects = FetchLeaseContractObjects(leaseIds, whereClause);
            List<AdditionalCost> leaseAdditionalCosts = FetchLeaseAdditionalCosts(leaseIds, whereClause);
            List<Deduction> leaseDeductions = FetchLeaseDeductions(leaseIds, whereClause);
            List<ContractCustomer> customers = FetchLeaseContractCustomers(leaseIds, whereClause);

            // Populate contracts
            if (rentalContracts != null)
            {
                foreach (RentalContract CurrentContract in rentalContracts)
                {
                    CurrentContract.Leieobjekter = contractObjects.Where(invl => invl.LealeaseId == CurrentContract.Lealease_id).ToList();
                    CurrentContract.Tilleggskostnader = leaseAdditionalCosts.Where(invl => invl.LealeaseId == CurrentContract.Lealease_id).ToList();
                    CurrentContract.Fradrag = leaseDeductions.Where(invl => invl.LealeaseId == CurrentContract.Lealease_id).ToList();
                    CurrentContract.Kunder = customers.Where(invl => invl.LealeaseId == CurrentContract.Lealease_id).ToList();
                }
                return rentalContracts;
            }
            return null;
        }

        public void GetAllContractDetails(RentalContract CurrentContract)
        {
        }

        /// <summary>
        /// Method which fetches the leaseobjects for the given leases
        /// </summary>
        /// <param name="lease_ids">The lease ids to fetch the objects from</param>
        /// <returns>A list of lease objects</returns>
        public List<RentalPropertyObject> FetchLeaseContractObjects(List<int> lease_ids, string whereClause)
        {
            string sql = "";
            string lease_id_list = "";

            if (lease_ids != null && lease_ids.Count > 0)
            {
                foreach (int i in lease_ids)
                {
                    lease_id_list = string.Format("{0} or lealease_id = {1}", lease_id_list, i);
                }
                if (lease_id_list.Length > 4)
                {
                    lease_id_list = lease_id_list.Substring(4);
                }
                sql = "select * from leasepro where " + lease_id_list;
            }
            else
            {
                if (whereClause != null)
                {
                    sql = "select * from leasepro where lealease_id in (select lealease_id from lealease where " + whereClause + ")";
                }
                else
                {
                    sql = "select * from leasepro";
                }
            }

            DataTable objectsTable = ContractDataSet.Tables["leasepro"];
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref objectsTable, sql);

            if (objectsTable != null)
            {
                Dictionary<string, string> leaseObjectMapping = RentalContractMappings.RentalContractObjectsMapping();
                return objectsTable.ToList<RentalPropertyObject>(leaseObjectMapping) as List<RentalPropertyObject>;
            }
            return null;
        }

        /// <summary>
        /// Method which fetches the leaseadditionalcosts for the given leases
        /// </summary>
        /// <param name="lease_ids">The lease ids to fetch the additional costs from</param>
        /// <returns>A list of additional costs</returns>
        public List<AdditionalCost> FetchLeaseAdditionalCosts(List<int> lease_ids, string whereClause)
        {
            string sql = "";
            string lease_id_list = "";

            if (lease_ids != null && lease_ids.Count > 0)
            {
                foreach (int i in lease_ids)
                {
                    lease_id_list = string.Format("{0} or lealease_id = {1}", lease_id_list, i);
                }
                if (lease_id_list.Length > 4)
                {
                    lease_id_list = lease_id_list.Substring(4);
                }
                sql = "select * from leaseadd where " + lease_id_list;
            }
            else
            {
                if (whereClause != null)
                {
                    sql = "select * from leaseadd where lealease_id in (select lealease_id from lealease where " + whereClause + ")";
                }
                else
                {
                    sql = "select * from leaseadd";
                }
            }

            DataTable objectsTable = ContractDataSet.Tables["leaseadd"];
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref objectsTable, sql);

            if (objectsTable != null)
            {
                Dictionary<string, string> leaseObjectMapping = RentalContractMappings.AdditionalCostsMapping();
                return objectsTable.ToList<AdditionalCost>(leaseObjectMapping) as List<AdditionalCost>;
            }
            return null;
        }

        /// <summary>
        /// Method which fetches the leasesubtractions for the given leases
        /// </summary>
        /// <param name="lease_ids">The lease ids to fetch the deductions from</param>
        /// <returns>A list of deductions</returns>
        public List<Deduction> FetchLeaseDeductions(List<int> lease_ids, string whereClause)
        {
            string sql = "";
            string lease_id_list = "";

            if (lease_ids != null && lease_ids.Count > 0)
            {
                foreach (int i in lease_ids)
                {
                    lease_id_list = string.Format("{0} or lealease_id = {1}", lease_id_list, i);
                }
                if (lease_id_list.Length > 4)
                {
                    lease_id_list = lease_id_list.Substring(4);
                }
                sql = "select * from leasesub where " + lease_id_list;
            }
            else
            {
                if (whereClause != null)
                {
                    sql = "select * from leasesub where lealease_id in (select lealease_id from lealease where " + whereClause + ")";
                }
                else
                {
                    sql = "select * from leasesub";
                }
            }

            DataTable objectsTable = ContractDataSet.Tables["leasesub"];
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref objectsTable, sql);

            if (objectsTable != null)
            {
                Dictionary<string, string> leaseObjectMapping = RentalContractMappings.DeductionsMapping();
                return objectsTable.ToList<Deduction>(leaseObjectMapping) as List<Deduction>;
            }
            return null;
        }

        /// <summary>
        /// Method which fetches the rentalpeople for the given leases
        /// </summary>
        /// <param name="lease_ids">The lease ids to fetch the people from</param>
        /// <returns>A list of people and theirs corrsponding role</returns>
        public List<ContractCustomer> FetchLeaseContractCustomers(List<int> lease_ids, string whereClause)
        {
            string sql = "";
            string lease_id_list = "";

            if (lease_ids != null && lease_ids.Count > 0)
            {
                foreach (int i in lease_ids)
                {
                    lease_id_list = string.Format("{0} or leaserep.lealease_id = {1}", lease_id_list, i);
                }
                if (lease_id_list.Length > 4)
                {
                    lease_id_list = lease_id_list.Substring(4);
                }
                sql = "select leaserep.*, ecorep.name, ecorep.rep_ident, ecorep.ecorep_type, ecorep.old_id from leaserep inner join ecorep on leaserep.ecorep_id = ecorep.ecorep_id where " + lease_id_list;
            }
            else
            {
                if (whereClause != null)
                {
                    sql = "select leaserep.*, ecorep.name, ecorep.rep_ident, ecorep.ecorep_type, ecorep.old_id from leaserep inner join ecorep on leaserep.ecorep_id = ecorep.ecorep_id where leaserep.lealease_id in (select lealease_id from lealease where " + whereClause + ")";
                }
                else
                {
                    sql = "select leaserep.*, ecorep.name, ecorep.rep_ident, ecorep.ecorep_type, ecorep.old_id from leaserep inner join ecorep on leaserep.ecorep_id = ecorep.ecorep_id";
                }
            }
            DataTable contractCustomerTable = ContractDataSet.Tables["leaserep"];
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref contractCustomerTable, sql);

            if (contractCustomerTable != null)
            {
                Dictionary<string, string> customerMapping = RentalContractMappings.RentalCustomersMapping();
                return contractCustomerTable.ToList<ContractCustomer>(customerMapping) as List<ContractCustomer>;
            }
            return null;
        }

        // FETCH CONTRACTS

        /// <summary>
        /// Persisterelsesmetoden fetch returnerer et RentalContract-objekt
        /// </summary>
        /// <param name="leaseId"></param>
        /// <returns></returns>
        public RentalContract FetchLeaseContract(int leaseId)
        {
            List<int> leaseIds = new List<int>();
            leaseIds.Add(leaseId);
            List<RentalContract> rentalContracts = FetchLeaseContracts(leaseIds, null);
            if (rentalContracts.Count == 1)
            {
                return rentalContracts[0];
            }
            return null;
        }

        /// <summary>
        /// Method which returns the RentalContract objects fetched from the database
        /// </summary>
        /// <param name="lease_ids">The lease ids used to fetch data from the database</param>
        /// <returns>A list of lease objects</returns>
        private List<RentalContract> FetchLeaseContracts(List<int> lease_ids, string whereClause)
        {

            ContractDataSet.Clear();

            // Define return parameter
            List<RentalContract> rentalContracts = null;

            string sql = "";
            string lease_id_list = "";
            if (lease_ids != null && lease_ids.Count > 0)
            {
                foreach (int i in lease_ids)
                {
                    lease_id_list = string.Format("{0} or lealease_id = {1}", lease_id_list, i);
                }
                if (lease_id_list.Length > 4)
                {
                    lease_id_list = lease_id_list.Substring(4);
                }
                sql = "select * from lealease where " + lease_id_list;
            }
            else
            {
                if (whereClause != null)
                {
                    sql = "select * from lealease where " + whereClause;
                }
                else
                {
                    sql = "select * from lealease";
                }
            }


            // Get dictionary mapping from RentalContractMappings
            Dictionary<string, string> rentalContractMapping = RentalContractMappings.RentalContractMapping();

            DataTable rentalContractTable = ContractDataSet.Tables["lealease"];
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref rentalContractTable, sql);

            if (rentalContractTable != null)
            {
                rentalContracts = rentalContractTable.ToList<RentalContract>(rentalContractMapping) as List<RentalContract>;
            }
            return rentalContracts;
        }

        public DataSet ContractDataSet
        {
            get
            {
                if (_contractDataSet == null)
                {
                    _contractDataSet = new DataSet();
                    _contractDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaserep", "leaserep", true));
                    _contractDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasepro", "leasepro", true));
                    _contractDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaseadd", "leaseadd", true));
                    _contractDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasesub", "leasesub", true));
                    _contractDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "lealease", "lealease", true));

                }
                return _contractDataSet;
            }
            set
            {
                _contractDataSet = value;
            }
        }

        /// <summary>
        ///  Method gets the rentalobjects got from the search whereclause
        /// </summary>
        /// <param name="searchcategory"></param>
        /// <param name="whereclause"></param>
        /// <returns>a list of rentalobjects</returns>
        public List<RentalObject> GetRentalObjectsForSearchResult(string searchcategory, string whereclause)
        {
            return new List<RentalObject>();
        }


        #endregion

        /// <summary>
        /// Method for refreshing all object properties with updated data from the database.
        /// This can be used for instance with users that are using the same lease at the same time.
        /// </summary>
        /// <param name="contractDataRow">The datarow containing the new data</param>
        /// <param name="contract">The contract object which will be updated</param>
        private void RefreshContractFromDataRow(DataRow contractDataRow, RentalContract contract)
        {
            Dictionary<string, string> rentalContractMapping = RentalContractMappings.RentalContractMapping();
            RentalContract rentalContract = contractDataRow.ToObject<RentalContract>(rentalContractMapping);
            if (rentalContract != null)
            {
                CopyProperties(contract, rentalContract);
            }
        }

        /// <summary>
        /// Method to generate a contract object from a specified datarow
        /// </summary>
        /// <param name="contractDataRow">The datarow the contract will be generated from</param>
        /// <returns>The contract object generated from the datarow</returns>
        private RentalContract GenerateContractFromDataRow(DataRow contractDataRow)
        {
            RentalContract contract = new RentalContract();
            RefreshContractFromDataRow(contractDataRow, contract);
            return contract;
        }

        /// <summary>
        /// Method to generate a datarow form a given lease
        /// </summary>
        /// <param name="contract">The lease to generate the datarow from</param>
        /// <returns>A datarow generated from the lease</returns>
        private DataRow GenerateDataRowFromContract(RentalContract contract)
        {
            DataRow contractDataRow = ContractDataSet.Tables["lealease"].NewRow();

            if (contract.Lealease_id == 0)
            {
                contract.Lealease_id = GetNextSequenceId("lealease__lealease_id");
            }

            // Get mapping
            Dictionary<string, string> rentalContractMapping = RentalContractMappings.RentalContractMapping();

            SetDataRow(rentalContractMapping, contract, contractDataRow);

            return contractDataRow;
        }

        /// <summary>
        /// Method for refreshing all object properties with updated data from the database.
        /// This can be used for instance with users that are using the same lease at the same time.
        /// </summary>
        /// <param name="contractDataRow">The datarow containing the new data</param>
        /// <param name="contractobject">The lease object which will be updated</param>
        private void RefreshRentalPropertyObjectromDataRow(DataRow contractDataRow, RentalPropertyObject contractobject)
        {
            Dictionary<string, string> rentalPropertyObjectMapping = RentalContractMappings.RentalContractObjectsMapping();
            RentalPropertyObject rentalProPertyObject = contractDataRow.ToObject<RentalPropertyObject>(rentalPropertyObjectMapping);
            if (rentalProPertyObject != null)
            {
                CopyProperties(contractobject, rentalProPertyObject);
            }
        }

        /// <summary>
        /// Method to generate a lease object from a specified datarow
        /// </summary>
        /// <param name="contractDataRow">The datarow the lease object will be generated from</param>
        /// <returns>The lease object generated from the datarow</returns>
        private RentalPropertyObject GenerateRentalPropertyObjectFromDataRow(DataRow contractDataRow)
        {
            RentalPropertyObject rentalProPertyObject = new RentalPropertyObject();
            RefreshRentalPropertyObjectromDataRow(contractDataRow, rentalProPertyObject);
            return rentalProPertyObject;
        }

        /// <summary>
        /// Method to generate a datarow form a given lease object
        /// </summary>
        /// <param name="contractobject">The lease object to generate the datarow from</param>
        /// <returns>A datarow generated from the lease object</returns>
        private DataRow GenerateDataRowFromRentalPropertyObject(RentalPropertyObject contractobject)
        {
            DataRow contractDataRow = ContractDataSet.Tables["leasepro"].NewRow();

            if (contractobject.LeaseProID == 0)
            {
                contractobject.LeaseProID = GetNextSequenceId("leasepro__leasepro_id");
            }

            // Get mapping
            Dictionary<string, string> rentalPropertyObjectMapping = RentalContractMappings.RentalContractObjectsMapping();

            SetDataRow(rentalPropertyObjectMapping, contractobject, contractDataRow);

            return contractDataRow;
        }

        /// <summary>
        /// Method for refreshing all object properties with updated data from the database.
        /// This can be used for instance with users that are using the same lease at the same time.
        /// </summary>
        /// <param name="contractDataRow">The datarow containing the new data</param>
        /// <param name="customer">The customer object which will be updated</param>
        private void RefreshContractCustomerromDataRow(DataRow contractDataRow, ContractCustomer customer)
        {
            Dictionary<string, string> contractCustomerMapping = RentalContractMappings.RentalCustomersMapping();
            ContractCustomer contractCustomer = contractDataRow.ToObject<ContractCustomer>(contractCustomerMapping);
            if (contractCustomer != null)
            {
                CopyProperties(customer, contractCustomer);
            }
        }

        /// <summary>
        /// Method to generate a customer object from a specified datarow
        /// </summary>
        /// <param name="contractDataRow">The datarow the customer will be generated from</param>
        /// <returns>The customer object generated from the datarow</returns>
        private ContractCustomer GenerateContractCustomerFromDataRow(DataRow contractDataRow)
        {
            ContractCustomer customer = new ContractCustomer();
            RefreshContractCustomerromDataRow(contractDataRow, customer);
            return customer;
        }

        /// <summary>
        /// Method to generate a datarow form a given customer
        /// </summary>
        /// <param name="customer">The customer to generate the datarow from</param>
        /// <returns>A datarow generated from the customer</returns>
        private DataRow GenerateDataRowFromContractCustomer(ContractCustomer customer)
        {
            DataRow contractDataRow = ContractDataSet.Tables["leaserep"].NewRow();

            if (customer.LeaseRepId == 0)
            {
                customer.LeaseRepId = GetNextSequenceId("leaserep__leaserep_id");
            }

            // Get mapping
            Dictionary<string, string> rentalCustomerMapping = RentalContractMappings.RentalCustomersMapping();
            
            SetDataRow(rentalCustomerMapping, customer, contractDataRow);

            return contractDataRow;
        }

        /// <summary>
        /// Method used for copying all this objects property over to the destination object.
        /// </summary>
        /// <param name="destination">The object to be copied to</param>
        /// <param name="source">The source object</param>
        private void CopyProperties(object destination, object source)
        {
            foreach (System.Reflection.PropertyInfo destinationInfo in destination.GetType().GetProperties())
            {
                System.Reflection.PropertyInfo sourceInfo = source.GetType().GetProperty(destinationInfo.Name);
                if (destinationInfo.CanWrite && sourceInfo != null)
                {
                    destinationInfo.SetValue(destination, sourceInfo.GetValue(source, null), null);
                }
            }
        }

        /// <summary>
        /// Method used for setting datarow
        /// </summary>
        /// <param name="mappings"></param>
        /// <param name="contract"></param>
        /// <param name="contractDataRow"></param>
        private void SetDataRow(Dictionary<string, string> mappings, object contract, DataRow contractDataRow)
        {
            foreach (System.Reflection.PropertyInfo propertyInfo in contract.GetType().GetProperties())
            {
                if (mappings.ContainsKey(propertyInfo.Name))
                {
                    object propertyValue = propertyInfo.GetValue(contract, null);
                    if (contractDataRow[mappings[propertyInfo.Name]].ToString() != (propertyValue == null ? String.Empty : propertyValue.ToString()))
                    {
                        contractDataRow.SetDataCell(mappings[propertyInfo.Name], propertyValue);
                    }
                }
            }
        }

        /// <summary>
        /// Method for saving a contract
        /// </summary>
        /// <param name="contract">The lease to save</param>
        /// <returns>A string message indicating the result</returns>
        public string SaveContract(RentalContract contract)
        {
            DataRow[] contractRow = _contractDataSet.Tables["lealease"].Select("lealease_id = " + contract.Lealease_id.ToString());
            if (contractRow.Length > 0)
            {
                SetDataRow(RentalContractMappings.RentalContractMapping(), contract, contractRow[0]);
            }
            else
            {
                _contractDataSet.Tables["lealease"].Rows.Add(GenerateDataRowFromContract(contract));
            }

            foreach (ContractCustomer customer in contract.Kunder)
            {
                customer.LealeaseId = contract.Lealease_id;
                DataRow[] customerRow = _contractDataSet.Tables["leaserep"].Select("leaserep_id = " + customer.LeaseRepId.ToString());
                if (customerRow.Length > 0)
                {
                    SetDataRow(RentalContractMappings.RentalCustomersMapping(), customer, customerRow[0]);
                }
                else
                {
                    _contractDataSet.Tables["leaserep"].Rows.Add(GenerateDataRowFromContractCustomer(customer));
                }
            }

            foreach (RentalPropertyObject rentalObject in contract.Leieobjekter)
            {
                rentalObject.LealeaseId = contract.Lealease_id;
                DataRow[] rentalObjectRow = _contractDataSet.Tables["leasepro"].Select("leasepro_id = " + rentalObject.LeaseProID.ToString());
                if (rentalObjectRow.Length > 0)
                {
                    SetDataRow(RentalContractMappings.RentalContractObjectsMapping(), rentalObject, rentalObjectRow[0]);
                }
                else
                {
                    _contractDataSet.Tables["leasepro"].Rows.Add(GenerateDataRowFromRentalPropertyObject(rentalObject));
                }
            }

            // Save to database
            return SaveToDatabase();
        }

        public string SaveToDatabase()
        {
            String resultString = "OK";
            try
            {

                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.BeginTransaction();

                resultString = HelpClasses.DeleteFromTable(_contractDataSet, "leaserep");
                if (resultString != "OK")
                {
                    throw new DatabaseException(resultString);
                }

                resultString = HelpClasses.DeleteFromTable(_contractDataSet, "leasepro");
                if (resultString != "OK")
                {
                    throw new DatabaseException(resultString);
                }

                resultString = HelpClasses.DeleteFromTable(_contractDataSet, "lealease");
                if (resultString != "OK")
                {
                    throw new DatabaseException(resultString);
                }

                resultString = HelpClasses.InsertIntoTable(_contractDataSet, "lealease", "lealease");
                if (resultString != "OK")
                {
                    throw new DatabaseException(resultString);
                }

                resultString = HelpClasses.InsertIntoTable(_contractDataSet, "leaserep", "leaserep");
                if (resultString != "OK")
                {
                    throw new DatabaseException(resultString);
                }

                resultString = HelpClasses.InsertIntoTable(_contractDataSet, "leasepro", "leasepro");
                if (resultString != "OK")
                {
                    throw new DatabaseException(resultString);
                }

                resultString = HelpClasses.UpdateTable(_contractDataSet, "lealease", "lealease");
                if (resultString != "OK")
                {
                    throw new DatabaseException(resultString);
                }

                resultString = HelpClasses.UpdateTable(_contractDataSet, "leaserep", "leaserep");
                if (resultString != "OK")
                {
                    throw new DatabaseException(resultString);
                }

                resultString = HelpClasses.UpdateTable(_contractDataSet, "leasepro", "leasepro");
                if (resultString != "OK")
                {
                    throw new DatabaseException(resultString);
                }

                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.Commit();
                _contractDataSet.Clear();
            }
            catch (DatabaseException dbex)
            {
                resultString = dbex.DatabaseMessage;
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
            }
            catch (Exception ex)
            {
                resultString = ex.Message;
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
            }
            return resultString;
        }

        /// <summary>
        /// Constructor which defines DataRow structure
        /// </summary>
        public RentalContractDatabaseHandler()
        {
            _contractDataSet = new DataSet();

            _contractDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaserep", "leaserep", true));
            _contractDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasepro", "leasepro", true));
            _contractDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaseadd", "leaseadd", true));
            _contractDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasesub", "leasesub", true));
            _contractDataSet.Tables.Add(HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "lealease", "lealease", true));
        }

        public static string DeleteRentalContract(int contractId)
        {
            String resultString = "OK";
            try
            {
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.BeginTransaction();

                resultString = HelpClasses.RunDeleteCommand("delete from leaserep where lealease_id = " + contractId);
                if (resultString != "OK")
                {
                    throw new DatabaseException(resultString);
                }

                resultString = HelpClasses.RunDeleteCommand("delete from leasepro where lealease_id = " + contractId);
                if (resultString != "OK")
                {
                    throw new DatabaseException(resultString);
                }

                resultString = HelpClasses.RunDeleteCommand("delete from leaseadd where lealease_id = " + contractId);
                if (resultString != "OK")
                {
                    throw new DatabaseException(resultString);
                }

                resultString = HelpClasses.RunDeleteCommand("delete from leasesub where lealease_id = " + contractId);
                if (resultString != "OK")
                {
                    throw new DatabaseException(resultString);
                }

                resultString = HelpClasses.RunDeleteCommand("delete from lealease where lealease_id = " + contractId);
                if (resultString != "OK")
                {
                    throw new DatabaseException(resultString);
                }

                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.Commit();
            }
            catch (DatabaseException dbex)
            {
                resultString = dbex.DatabaseMessage;
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
            }
            catch (Exception ex)
            {
                resultString = ex.Message;
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.Rollback();
            }
            return resultString;

        }

        #region IDisposable Members

        public void Dispose()
        {
            
        }

        #endregion
    }
}
