/*
 * Base for handlers that write one contract row to a table whose name, insert SQL and update SQL
 * come from a subclass. GenerateDataRowFromContract turns a Contract into a DataRow shaped like
 * ContractDataTable. InsertContract or UpdateContract then marks the table's first row and sends
 * it through the active database handler, with parameters declared by BindVariables. Deletes go by
 * contract_id, and Dispose releases the cached table.
 */
using System;
using System.Data;
using FDVLib;
using DatabaseManager;
using CommonLibraries.DatabaseManager;
using InitiativeModule.Models;
using ZenriVel.ExtensionMethods;

namespace InitiativeModule.Database
{
    public abstract class ContractDatabaseHandler : DatabaseHandlerBase, IDisposable
    {
        private DataTable contractDataTable;

        public abstract string TableName { get; }

        protected abstract string InsertSql { get; }

        protected abstract string UpdateSql { get; }

        protected DataTable ContractDataTable
        {
            get 
            {
                // The table is built from TableName on first use, and again after Dispose has
                // cleared the field.
                if (this.contractDataTable == null)
                {
                    this.contractDataTable = HelpClasses.CreateDataTable(TableName);
                }
                return contractDataTable;
            }
            set
            {
                this.contractDataTable = value;
            }
        }

        public bool DeleteContract(Contract contract)
        {
            // The id is passed as a bound parameter; only the table name is formatted into the
            // statement text.
            string sql = string.Format("delete from {0} where contract_id = ?", this.TableName);
            ActiveDatabase.DatabaseHandler.NewDeleteCommand(sql);
            ActiveDatabase.DatabaseHandler.NewParameterValue("Delete", "contract_id", "varchar2", 255, contract.ContractId);
            // A failed delete surfaces as a DatabaseException from ExecuteDeleteCommand, so
            // reaching the return means the handler reported OK.
            this.ExecuteDeleteCommand(ActiveDatabase.DatabaseHandler);
            return true;
        }

        protected bool ExecuteDeleteCommand(DatabaseHandler connection)
        {
            int rowsAffected = 0;
            //Delete
            string result = ActiveDatabase.DatabaseHandler.ExecuteDeleteSQL(ref rowsAffected);
            if (result != "OK")
                throw new DatabaseException(result);
            return true;
        }

        protected bool InsertContract()
        {
            // AcceptChanges first puts every row in the Unchanged state, which SetAdded requires.
            // Only Rows[0] is then marked, so only that row carries an insert state, and an empty
            // table makes this index throw.
            this.ContractDataTable.AcceptChanges();
            this.ContractDataTable.Rows[0].SetAdded();
            this.GenerateInsertCommand();
            ActiveDatabase.DatabaseHandler.InsertIntoTableFromDataTable(ContractDataTable);
            return true;
        }

        protected bool UpdateContract()
        {
            this.ContractDataTable.AcceptChanges();
            // As in InsertContract, AcceptChanges lets SetModified be applied to the first row,
            // which becomes the only row flagged for update.
            this.ContractDataTable.Rows[0].SetModified();

            bool returnValue = false;
            try
            {
                this.GenerateUpdateCommand();
                ActiveDatabase.DatabaseHandler.UpdateTableFromDataTable(ContractDataTable);
                returnValue = true;
            }
            catch (DatabaseException exp)
            {
                throw exp;
            }
            return returnValue;
        }

        private void GenerateInsertCommand()
        {
            ActiveDatabase.DatabaseHandler.NewInsertCommand(InsertSql);
            this.BindVariables(ActiveDatabase.DatabaseHandler, "Insert");
        }

        private void GenerateUpdateCommand()
        {
            ActiveDatabase.DatabaseHandler.NewUpdateCommand(UpdateSql);
            this.BindVariables(ActiveDatabase.DatabaseHandler, "Update");
        }

        /// <summary>
        /// Insert declares contract_id first because a new row needs its key. Update declares only
        /// the data columns here, so an override adds any further parameters its UpdateSql expects.
        /// </summary>
        protected virtual void BindVariables(DatabaseHandler connection, string operation)
        {
            if (operation == "Insert")
                connection.NewParameter(operation, "contract_id", "int", 0);

            connection.NewParameter(operation, "NAME", "varchar2", 255);
            connection.NewParameter(operation, "DESCRIPTION", "varchar2", 4000);
            connection.NewParameter(operation, "CONTRACTED_SUM", "decimal", 0);
            connection.NewParameter(operation, "SIGNING_DATE", "date", 70);
        }

        /// <summary>
        /// NewRow gives a row with the table's columns but does not add it to the table. A contract
        /// with id 0 draws the next value from sequenceName, and that id is written back into the
        /// contract, so the caller's object carries its new key; a non-zero id is reused as is.
        /// </summary>
        protected DataRow GenerateDataRowFromContract(Contract contract, string sequenceName)
        {
            DataRow row = this.ContractDataTable.NewRow();
            if (contract.ContractId == 0)
            {
                row.SetDataCell("contract_id", GetNextSequenceId(sequenceName));
                contract.ContractId = row["contract_id"].ToString().ToInt();
            }
            else
            {
                row.SetDataCell("contract_id", contract.ContractId);
            }

            row.SetDataCell("NAME", contract.Name);
            row.SetDataCell("DESCRIPTION", contract.Description);
            row["CONTRACTED_SUM"] = contract.ContractedSum;
            row.SetDataCell("SIGNING_DATE", contract.DateOfSigning);
            return row;
        }

        public void Dispose()
        {
            if (this.contractDataTable != null)
            {
                this.contractDataTable.Dispose();
                this.contractDataTable = null;
            }
        }
    }
}
