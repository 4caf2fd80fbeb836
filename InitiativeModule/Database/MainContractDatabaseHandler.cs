/*
 * Loads and saves main contracts in the CONTRACT table on top of ContractDatabaseHandler, and is
 * reached only through the lazily created Instance. The read methods run a query, take the first
 * row of the resulting DataTable and turn it into a MainContract with
 * GenerateMainContractFromDataRow. SaveMainContract builds one row in the inherited
 * ContractDataTable with GenerateDataRowFromMainContract. It then calls InsertContract when the
 * procurement has no stored contract id, and UpdateContract otherwise. BindVariables adds this
 * table's extra parameters after the base ones, so their order follows the columns in InsertSql
 * and UpdateSql.
 */
using DatabaseManager;
using ZenriVel.ExtensionMethods;
using System;
using System.Data;
using System.Linq;
using CommonLibraries.DatabaseManager;
using InitiativeModule.Models;

namespace InitiativeModule.Database
{
    class MainContractDatabaseHandler : ContractDatabaseHandler
    {
        /// <summary>
        /// Lazy builds the one instance on the first read of Instance, and the private constructor
        /// keeps other code from creating more.
        /// </summary>
        private static readonly Lazy<MainContractDatabaseHandler> lazy = new Lazy<MainContractDatabaseHandler>(() => new MainContractDatabaseHandler());
        public static MainContractDatabaseHandler Instance { get { return lazy.Value; } }

        /// <summary>
        /// Sequence name handed to the base row builder in GenerateDataRowFromMainContract.
        /// </summary>
        private const string SequenceName = "CONTRACT_SEQ";

        private MainContractDatabaseHandler() : base() { }

        public override string TableName { get { return "CONTRACT"; } }


        protected override string InsertSql
        {
            get
            {
                // The ? markers are positional, so this column list and the parameter order built
                // by BindVariables for an insert have to line up.
                return string.Format(@"INSERT INTO {0} (contract_id, name ,DESCRIPTION ,CONTRACTED_SUM , signing_date , SUPPLIER_CODE ,  contracted_start , contracted_completion , adjusted_completion, contract_number, procurement_id) VALUES (?,?,?,?,?,?,?,?,?,?,?)", TableName);
            }
        }

        protected override string UpdateSql
        {
            get
            {
                // contract_id is the last marker, in the WHERE clause, which is why BindVariables
                // appends a contract_id parameter only for "Update".
                return string.Format("UPDATE {0} SET name = ?,DESCRIPTION = ?,CONTRACTED_SUM = ?, signing_date = ?, SUPPLIER_CODE = ?, contracted_start = ?, contracted_completion = ?, adjusted_completion = ?, contract_number = ?, procurement_id = ? WHERE contract_id = ?", TableName);
            }
        }
        

        public MainContract GetMainContractForId(string contractId)
        {
            // A null or empty id returns null without touching the database.
            if (string.IsNullOrEmpty(contractId))
            {
                return null;
            }

            // Single quotes in the id are doubled so the value stays inside the SQL literal, e.g.
            // O'Neil becomes O''Neil.
            string sql = string.Format("select * from {0} where contract_id = '{1}'", TableName, contractId.Replace("'", "''"));

            DataTable contractDatatable = GetDataTableFromSQL(sql);

            // Only the first matching row is used; no match gives null.
            if(contractDatatable.Rows.Count > 0)
            {
                return GenerateMainContractFromDataRow(contractDatatable.Rows[0]);
            }

            return null;
        }
        
        internal MainContract GetMainContractForProcurement(Procurement procurement)
        {
            // An id of zero or below returns null without a query.
            if (procurement.Id <= 0)
            {
                return null;
            }

            string sql = string.Format("select * from {0} where procurement_id = '{1}'", TableName, procurement.Id);

            DataTable contractDatatable = GetDataTableFromSQL(sql);

            if (contractDatatable.Rows.Count > 0)
            {
                return GenerateMainContractFromDataRow(contractDatatable.Rows[0]);
            }

            return null;
        }

        /// <summary>
        /// Returns false when the procurement has no id, and true without writing anything when it
        /// has no main contract.
        /// </summary>
        public bool SaveMainContract(Procurement procurement)
        {
            // Saving the initied MainContract to database
            if (procurement.Id == 0)
            {
                return false;
            }

            if (procurement.MainContract == null)
            {
                return true;
            }

            // The inherited ContractDataTable is cleared first so afterwards it holds only this
            // contract's row.
            ContractDataTable.Rows.Clear();
            // The owner's id is copied onto the contract before the row is built, so the
            // PROCUREMENT_ID cell gets it.
            procurement.MainContract.ProcurementId = procurement.Id;
            var mainContractRow = GenerateDataRowFromMainContract(procurement.MainContract);
            ContractDataTable.Rows.Add(mainContractRow);

            

            try
            {
                // An empty MainContractId means the procurement has no stored contract yet, so
                // this is an insert; otherwise the existing row is updated.
                if (string.IsNullOrEmpty(procurement.MainContractId) )
                {
                    // A negative ContractId returns false and nothing is inserted.
                    if(procurement.MainContract.ContractId < 0)
                    {
                        return false;
                    }

                    var successful = InsertContract();
                    // The procurement keeps the new contract's id only when the insert succeeds.
                    if (successful)
                    {
                        procurement.MainContractId = procurement.MainContract.ContractId.ToString();
                    }
                    return successful;
                }

                return UpdateContract();
            }
            catch (DatabaseException ex)
            {
                // The failure is rethrown with the message "Failed to save contract" plus the
                // inner message; other exception types pass through unchanged.
                throw new DatabaseException("Failed to save contract", ex.Message);
            }
        }

        public bool DeleteMainContract(MainContract mainContract)
        {
            // Removes the row by contract_id alone, with the id bound as an int parameter rather
            // than written into the SQL.
            var sql = string.Format(@"delete from {0} where contract_id = ?", TableName);
            ActiveDatabase.DatabaseHandler.NewDeleteCommand(sql);
            ActiveDatabase.DatabaseHandler.NewParameterValue("Delete", "contract_id", "int", 0, mainContract.ContractId);

            return ExecuteDeleteCommand(ActiveDatabase.DatabaseHandler);
        }

        protected override void BindVariables(DatabaseHandler connection, string operation)
        {
            // Base parameters come first; the six added here follow the order of SUPPLIER_CODE
            // through procurement_id in the SQL strings.
            base.BindVariables(connection, operation);
            connection.NewParameter(operation, "SUPPLIER_CODE", "varchar2", 10);
            connection.NewParameter(operation, "contracted_start", "date", 70);
            connection.NewParameter(operation, "contracted_completion", "date", 70);
            connection.NewParameter(operation, "adjusted_completion", "date", 70);
            connection.NewParameter(operation, "CONTRACT_NUMBER", "varchar2", 255);
            connection.NewParameter(operation, "PROCUREMENT_ID", "int", 0);
            if(operation == "Update")
            {
                connection.NewParameter(operation, "contract_id", "int", 0);
            }
        }

        private DataRow GenerateDataRowFromMainContract(MainContract mainContract)
        {
            // The base builder fills the shared contract columns; only the main-contract columns
            // are set below.
            DataRow contractRow = GenerateDataRowFromContract(mainContract, SequenceName);

            // A contract without a supplier stores a null SUPPLIER_CODE through the ?. operator.
            contractRow.SetDataCell("SUPPLIER_CODE", mainContract.Supplier?.Code);
            contractRow.SetDataCell("CONTRACTED_START", mainContract.ContractedStartDate);
            contractRow.SetDataCell("CONTRACTED_COMPLETION", mainContract.ContractedEndDate);
            contractRow.SetDataCell("ADJUSTED_COMPLETION", mainContract.AdjustedEndDate);
            contractRow.SetDataCell("CONTRACT_NUMBER", mainContract.MainContractNumber);
            contractRow.SetDataCell("PROCUREMENT_ID", mainContract.ProcurementId);


            return contractRow;
        }

        private MainContract GenerateMainContractFromDataRow(DataRow contractRow)
        {
            // Ids and the sum go through string conversion with ToInt and ToDecimal, dates are
            // read as DateTime? so DBNull becomes null, and the supplier is looked up again from
            // its code for each row.
            return new MainContract
            {
                ContractId = contractRow["CONTRACT_ID"].ToString().ToInt(),
                Name = contractRow["NAME"].ToString(),
                Description = contractRow["DESCRIPTION"].ToString(),
                ContractedSum = contractRow["CONTRACTED_SUM"].ToString().ToDecimal(),
                Supplier = Supplier.GetSupplierForCode(contractRow["SUPPLIER_CODE"].ToString()),
                DateOfSigning = contractRow.Field<DateTime?>("SIGNING_DATE"),
                ContractedStartDate = contractRow.Field<DateTime?>("CONTRACTED_START"),
                ContractedEndDate = contractRow.Field<DateTime?>("CONTRACTED_COMPLETION"),
                AdjustedEndDate = contractRow.Field<DateTime?>("ADJUSTED_COMPLETION"),
                MainContractNumber = contractRow["CONTRACT_NUMBER"].ToString(),
                ProcurementId = contractRow["PROCUREMENT_ID"].ToString().ToInt()
            };
        }
    }
}
