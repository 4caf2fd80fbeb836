/*
 * Reads and writes sub contracts in the SUBCONTRACT table, on top of ContractDatabaseHandler,
 * which supplies ContractDataTable, InsertContract, UpdateContract and the shared parameter
 * binding. This class adds the table name, the SQL text with positional placeholders and three
 * extra columns: added workdays, sub contract number and parent contract id. It also maps rows to
 * and from SubContract objects. Saving picks an insert or an update from the object's isCreatedNow
 * flag, while deleting prepares its own command keyed by both the parent and the contract id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CommonLibraries.DatabaseManager;
using DatabaseManager;
using InitiativeModule.Models;
using System.Linq;
using ZenriVel.ExtensionMethods;

namespace InitiativeModule.Database
{
    public class SubContractDatabaseHandler : ContractDatabaseHandler
    {
        static readonly Lazy<SubContractDatabaseHandler> lazy = new Lazy<SubContractDatabaseHandler>(() => { return new SubContractDatabaseHandler(); });
        private const string SequenceName = "SUBCONTRACT_SEQ";

        public static SubContractDatabaseHandler Instance { get { return lazy.Value; } }

        public override string TableName
        {
            get { return "SUBCONTRACT"; }
        }

        /// <summary>
        /// The placeholders are filled in the order BindVariables declares parameters: first those
        /// of the base class, then added_workdays, subcontract_number and parent_contract_id.
        /// </summary>
        protected override String InsertSql
        {
            get { return String.Format(@"INSERT INTO {0} (contract_id, name ,DESCRIPTION ,CONTRACTED_SUM , signing_date , added_workdays, subcontract_number,  parent_contract_id)
                                            VALUES (?,?,?,?,?,?,?,?)", TableName); }
        }

        protected override String UpdateSql
        {
            // The WHERE clause needs both parent_contract_id and contract_id, which BindVariables
            // appends last for Update, in that order.
            get
            {
                return String.Format(@"UPDATE {0} SET name = ?,DESCRIPTION = ?,CONTRACTED_SUM = ?, signing_date = ?, added_workdays = ?, subcontract_number = ? 
                                        WHERE parent_contract_id = ? and contract_id = ?", TableName);
            }
        }

        public SubContract GetSubContractForId(int subContractId, MainContract parentContract)
        {
            // Returns null when no row matches. The parentContract is attached to the result and
            // is not read from the row.
            String sql = String.Format("select * from {0} where contract_id = {1}", TableName, subContractId);

            var subContractTable = GetDataTableFromSQL(sql);
            if (subContractTable.Rows.Count > 0)
            {
               return GenerateSubContractFromDataRow(subContractTable.Rows[0], parentContract);
            }
            return null;
        }

        public void RefreshSubContractFromDatabase(SubContract subContract)
        {
            String sql = String.Format("select * from {0} where contract_id = {1}", TableName, subContract.ContractId);

            var subContractTable = GetDataTableFromSQL(sql);
            if (subContractTable.Rows.Count > 0)
            {
                RefreshSubContractFromDataRow(subContractTable.Rows[0], subContract);
            }
        }


        /// <summary>
        /// The parent id is written into the query as a quoted literal, for example
        /// parent_contract_id = '12'.
        /// </summary>
        public List<SubContract> GetSubContractsForParentContractId(MainContract mainContract)
        {
            var sql = String.Format("select * from {0} where parent_contract_id = '{1}'", TableName, mainContract.ContractId);
            return GetSubContractsForSql(sql, mainContract);
        }

        private List<SubContract> GetSubContractsForSql(String sql, MainContract mainContract)
        {
            var subContractTable = GetDataTableFromSQL(sql);

            var subContractList = new List<SubContract>();

            foreach (DataRow subContractRow in subContractTable.Rows)
            {
                subContractList.Add(GenerateSubContractFromDataRow(subContractRow, mainContract));
            }

            return subContractList;
        }

        /// <summary>
        /// Builds a single row in the shared ContractDataTable. After a successful insert, it
        /// copies the contract_id held in that row back onto the object. isCreatedNow is reset
        /// after both branches, whatever updateOK is, so a later save takes the update path. A
        /// DatabaseException is rewrapped with a new message.
        /// </summary>
        public bool SaveSubContract(SubContract subContract)
        {
            bool updateOK = true;
            ContractDataTable.Rows.Clear();

            DataRow contractRow = GenerateRowFromChangeContract(subContract);
            ContractDataTable.Rows.Add(contractRow);

            try
            {
                if (subContract.isCreatedNow)
                {
                    updateOK = InsertContract();
                    if (updateOK)
                    {
                        subContract.ContractId = contractRow["contract_id"].ToString().ToInt();
                        ContractDataTable.Rows.Clear();
                    }
                }
                else
                {
                    // After an update, the row stays in ContractDataTable until the next save
                    // clears it.
                    updateOK = UpdateContract();
                }
                
                subContract.isCreatedNow = false;
                return updateOK;
            }
            catch (DatabaseException x)
            {
                throw new DatabaseException("Failed to save sub contract", x.Message);
            }
        }

        /// <summary>
        /// The parameter values are passed in directly with NewParameterValue, in the same order as
        /// the two placeholders. The result is whatever ExecuteDeleteCommand reports.
        /// </summary>
        public bool DeleteSubContract(SubContract subContract)
        {
            var sql = String.Format("delete from {0} where parent_contract_id = ? and contract_id = ?", TableName);

            ActiveDatabase.DatabaseHandler.NewDeleteCommand(sql);
            ActiveDatabase.DatabaseHandler.NewParameterValue("Delete", "parent_contract_id", "int", 0, subContract.ParentContract.ContractId);
            ActiveDatabase.DatabaseHandler.NewParameterValue("Delete", "contract_id", "int", 0, subContract.ContractId);

            return ExecuteDeleteCommand(ActiveDatabase.DatabaseHandler);
        }

        protected override void BindVariables(DatabaseHandler connection, string operation)
        {
            // The base parameters must come first, because they fill the leading placeholders of
            // InsertSql and UpdateSql.
            base.BindVariables(connection, operation);

            connection.NewParameter(operation, "added_workdays", "int", 0);
            connection.NewParameter(operation, "subcontract_number", "varchar2", 255);
            
            if (operation == "Update")
            {
                connection.NewParameter(operation, "parent_contract_id", "int", 0);
                connection.NewParameter(operation, "contract_id", "int", 0);
            }
            if(operation == "Insert")
                connection.NewParameter(operation, "parent_contract_id", "int", 0);
        }

        /// <summary>
        /// Starts from the common contract row built by the base class, with SUBCONTRACT_SEQ passed
        /// as the sequence. The parent's ContractId is read, so ParentContract must not be null.
        /// </summary>
        private DataRow GenerateRowFromChangeContract(SubContract subContract)
        {
            var contractRow = GenerateDataRowFromContract(subContract, SequenceName);
            contractRow.SetDataCell("ADDED_WORKDAYS", subContract.AddedWorkDays);
            contractRow.SetDataCell("SUBCONTRACT_NUMBER", subContract.SubContractNumber);
            contractRow.SetDataCell("PARENT_CONTRACT_ID", subContract.ParentContract.ContractId);
            return contractRow;
        }

        /// <summary>
        /// Leaves ParentContract untouched; GenerateSubContractFromDataRow sets it separately.
        /// </summary>
        private void RefreshSubContractFromDataRow(DataRow contractRow, SubContract subContract)
        {
            subContract.ContractId = contractRow["CONTRACT_ID"].ToString().ToInt();
            subContract.SubContractNumber = contractRow["SUBCONTRACT_NUMBER"].ToString();
            subContract.Name = contractRow["NAME"].ToString();
            subContract.Description = contractRow["DESCRIPTION"].ToString();
            subContract.ContractedSum = contractRow["CONTRACTED_SUM"].ToString().ToDecimal();
            subContract.DateOfSigning = contractRow.Field<DateTime?>("SIGNING_DATE");
            subContract.AddedWorkDays = contractRow["ADDED_WORKDAYS"].ToString().ToInt();
        }
        private SubContract GenerateSubContractFromDataRow(DataRow contractRow , MainContract mainContract)
        {
            var subContract = new SubContract(mainContract, false);
            RefreshSubContractFromDataRow(contractRow, subContract);
            // The parent is assigned after the refresh, because the refresh does not read
            // parent_contract_id.
            subContract.ParentContract = mainContract;
            return subContract;
        }

    }
}
