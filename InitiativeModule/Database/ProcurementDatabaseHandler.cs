/*
 * Maps procurements to and from rows of the PROCUREMENT table and writes them back through
 * ActiveDatabase.DatabaseHandler. Reads run a select and copy each returned row onto a Procurement
 * through RefreshProcurementFromDataRow. When GetCachedData has filled a cache, loading the
 * procurements of an initiative checks that cache before querying. Writes build one row in the
 * shared ProcurementDataTable and set its row state to added, modified or deleted. They then
 * prepare a positional command whose parameters BindVariables declares in column order, and push
 * the table to the database. Inserts and updates run in a transaction with
 * MainContractDatabaseHandler.SaveMainContract, which decides between commit and rollback.
 */
using System;
using System.Collections.Generic;
using CommonLibraries.DatabaseManager;
using DatabaseManager;
using InitiativeModule.Models;
using System.Data;
using FDVLib;
using ZenriVel.ExtensionMethods;

namespace InitiativeModule.Database
{
    /// <summary>
    /// There is one lazily created instance per process, so every caller shares its data table and
    /// cache.
    /// </summary>
    public class ProcurementDatabaseHandler : DatabaseHandlerBase
    {
        private const string TableName = "PROCUREMENT";
        private const string LogTableName = "PROCUREMENT_LOG";
        /// <summary>
        /// A scratch table reused by every write: each save or delete empties it first, so only the
        /// row for the current operation is sent.
        /// </summary>
        private DataTable procurementDataTable;
        /// <summary>
        /// Holds the result of GetCachedData until EmptyCache or the next GetCachedData call; only
        /// GetAllProcurementsForInititative reads it.
        /// </summary>
        private DataTable cachedProcurementData;

        public DataTable ProcurementDataTable 
        { 
            // The table is built from the PROCUREMENT schema on first access, so NewRow in
            // GenerateDataRowFromProcurement has the right columns.
            get
            {
                if(procurementDataTable==null)
                {
                    procurementDataTable = HelpClasses.CreateDataTable(TableName);
                }
                return procurementDataTable;
            }
            set
            {
                procurementDataTable = value;
            }
        }

        private const string SequenceName = "PROCUREMENT_SEQ";

        public static ProcurementDatabaseHandler Instance { get { return lazy.Value; } }
        /// <summary>
        /// These column names are passed with the log table to
        /// LogEntry.GenerateLogEntriesFromDataTable, which builds the entries from them.
        /// </summary>
        private static System.Collections.Generic.List<string> logFields = new List<string>() { "STATUS_CODE", "PROGNOSIS_THIS_YEAR", "PROGNOSIS_TOTAL", "REQUEST_AMOUNT" };

        /// <summary>
        /// Lazy uses its default thread-safe mode, so the private constructor runs once even when
        /// the first accesses to Instance are concurrent.
        /// </summary>
        static readonly Lazy<ProcurementDatabaseHandler> lazy = new Lazy<ProcurementDatabaseHandler>(() => { return new ProcurementDatabaseHandler(); });

        private ProcurementDatabaseHandler()
        {
        }

        /// <summary>
        /// The old cache is disposed before reloading. The query's rows need an initiative_id
        /// column, because the cache is filtered on it later.
        /// </summary>
        public void GetCachedData(string sql)
        {
            EmptyCache();

            cachedProcurementData = GetDataTableFromSQL(sql);
        }

        public void EmptyCache()
        {
            if (cachedProcurementData != null)
            {
                cachedProcurementData.Dispose();
                cachedProcurementData = null;
            }
        }
        /// <summary>
        /// Takes only the first matching row and returns null when none is found. It passes no
        /// initiative, so the initiative is loaded by the id stored in the row.
        /// </summary>
        public Procurement GetProcurementForId(int procurementId)
        {
            String sql = String.Format("select * from {0} where procurement_id = {1}", TableName, procurementId);

            var procurementTable = ActiveDatabase.DatabaseHandler.GetDataTable(sql);
            if (procurementTable.Rows.Count > 0)
            {
                return GenerateProcurementFromDataRow(procurementTable.Rows[0], null);
            }
            return null;

        }
        /// <summary>
        /// Overwrites the fields of the given object in place and keeps its current Initiative
        /// reference. When the row no longer exists, the object is left as it was.
        /// </summary>
        public void RefreshProcurementFromDatabase(Procurement procurement)
        {
            String sql = String.Format("select * from {0} where procurement_id = {1}", TableName, procurement.Id);

            var procurementTable = GetDataTableFromSQL(sql);
            if (procurementTable.Rows.Count > 0)
            {
                RefreshProcurementFromDataRow(procurementTable.Rows[0], procurement, procurement.Initiative);
            }
        }

        /// <summary>
        /// Cached rows are used only when the cache holds at least one row for this initiative;
        /// otherwise the database is queried. For example, if initiative 7 has no cached rows, this
        /// runs "select * from PROCUREMENT where initiative_id = 7" even though a cache exists.
        /// </summary>
        public List<Procurement> GetAllProcurementsForInititative(Initiative initiative)
        {
            var procurementList = new List<Procurement>();
            bool foundFromCache = false;

            if (cachedProcurementData != null)
            {
                // Select takes a DataTable filter expression, for example "initiative_id=7", not
                // SQL.
                var rows = cachedProcurementData.Select("initiative_id=" + initiative.Id);

                if (rows.Length > 0)
                {
                    foundFromCache = true;

                    for (int i = 0; i < rows.Length; i++)
                    {
                        // The caller's initiative is handed to every procurement, so no initiative
                        // lookup is made per row.
                        var procurement = GenerateProcurementFromDataRow(rows[i], initiative);
                        procurementList.Add(procurement);
                    }
                }
            }

            if (!foundFromCache)
            {
                String sql = String.Format("select * from {0} where initiative_id = {1}", TableName, initiative.Id);

                var procurementTable = ActiveDatabase.DatabaseHandler.GetDataTable(sql);

                foreach (DataRow procurementRow in procurementTable.Rows)
                {
                    var procurement = GenerateProcurementFromDataRow(procurementRow, initiative);
                    procurementList.Add(procurement);
                }
                return procurementList;
            }
            else
            {
                return procurementList;
            }
        }

        /// <summary>
        /// Entries come newest first, ordered by log_id descending. The method returns null, not an
        /// empty list, when the procurement has no log rows.
        /// </summary>
        public List<LogEntry> GetLogEntriesForId(int procurementId)
        {
            String sql = String.Format("select * from {0} where procurement_id = {1} order by log_id desc", LogTableName, procurementId);

            var logEntriesTable = GetDataTableFromSQL(sql, LogTableName);
            if (logEntriesTable.Rows.Count > 0)
            {
                return LogEntry.GenerateLogEntriesFromDataTable(logEntriesTable, logFields);
            }
            return null;
        }

        /// <summary>
        /// The method returns true once the database call returns without throwing.
        /// </summary>
        public bool DeleteProcurement(Procurement procurement)
        {
            // Rows left over from an earlier operation, including one left behind by a failed
            // save, are removed so that only this row is sent.
            ProcurementDataTable.Clear();

            DataRow procurementRow = GenerateDataRowFromProcurement(procurement);

            ProcurementDataTable.Rows.Add(procurementRow);
            // AcceptChanges turns the Added row into an Unchanged one. Calling Delete on an Added
            // row would remove it from the table outright, and no DELETE would be sent.
            ProcurementDataTable.AcceptChanges();

            // The row is now in the Deleted state, which the handler's delete from the data table
            // acts on.
            procurementRow.Delete();

            GenerateDeleteCommand();
            ActiveDatabase.DatabaseHandler.DeleteFromTableFromDataTable(ProcurementDataTable);
            
            return true;
        }

        /// <summary>
        /// An Id of 0 marks a procurement that is not yet stored, so it is inserted; any other Id
        /// updates the existing row. Only a DatabaseException is rewrapped with a new message;
        /// other exceptions pass through unchanged.
        /// </summary>
        public bool SaveProcurement(Procurement procurement)
        {
            ProcurementDataTable.Clear();
            try
            {
                if (procurement.Id != 0)
                {
                    return UpdateProcurement(procurement);
                }
                else
                {
                    return InsertProcurement(procurement);
                }
            }
            catch (DatabaseException x)
            {
                throw new DatabaseException("Failed to save procurement", x.Message);
            }
        }

        /// <summary>
        /// The row stays in the Added state. GenerateDataRowFromProcurement gives it a
        /// procurement_id from the sequence, so the key is known before the insert runs.
        /// </summary>
        private bool InsertProcurement(Procurement procurement)
        {
            DataRow procurementRow = GenerateDataRowFromProcurement(procurement);
            ProcurementDataTable.Rows.Add(procurementRow);

            var updateOK = false;

            try
            {

                ActiveDatabase.DatabaseHandler.BeginTransaction();

                GenerateInsertCommand();
                ActiveDatabase.DatabaseHandler.InsertIntoTableFromDataTable(ProcurementDataTable);

                // The key that was written to the row is copied back, so the caller's object now
                // refers to the stored record.
                procurement.Id = procurementRow["procurement_id"].ToString().ToInt();

                // The main contract is saved in the same transaction, so the procurement is
                // committed only if that save reports success.
                updateOK = MainContractDatabaseHandler.Instance.SaveMainContract(procurement);
                if (updateOK)
                {
                    ActiveDatabase.DatabaseHandler.Commit();
                }
                else
                {
                    ActiveDatabase.DatabaseHandler.Rollback();
                    // The Id is reset so that a later SaveProcurement tries an insert again, not
                    // an update of a row that was rolled back.
                    procurement.Id = 0;
                }
            }
            catch (Exception)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                procurement.Id = 0;
                // The exception is rethrown with its original stack after the rollback;
                // SaveProcurement rewraps it only if it is a DatabaseException.
                throw;
            }

            // This is reached on the commit and the false-result paths. After an exception the row
            // stays in the table until the next save or delete clears it.
            ProcurementDataTable.Rows.Clear();
            return updateOK;
        }

        /// <summary>
        /// Unlike an insert, a failed update keeps the procurement's Id, since the record already
        /// exists.
        /// </summary>
        private bool UpdateProcurement(Procurement procurement)
        {
            DataRow procurementRow = GenerateDataRowFromProcurement(procurement);
            ProcurementDataTable.Rows.Add(procurementRow);

            // SetModified is only allowed on an Unchanged row, so the Added row is accepted first.
            // It is then marked Modified so that an UPDATE is issued for it.
            ProcurementDataTable.AcceptChanges();

            procurementRow.SetModified();

            var updateOK = false;

            try
            {

                ActiveDatabase.DatabaseHandler.BeginTransaction();

                GenerateUpdateCommand();

                ActiveDatabase.DatabaseHandler.UpdateTableFromDataTable(ProcurementDataTable);

                updateOK = MainContractDatabaseHandler.Instance.SaveMainContract(procurement);

                if (updateOK)
                {
                    ActiveDatabase.DatabaseHandler.Commit();
                }
                else
                {
                    ActiveDatabase.DatabaseHandler.Rollback();
                }
            }
            catch (Exception)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                throw;
            }

            ProcurementDataTable.Rows.Clear();
            return updateOK;
        }

        private void GenerateInsertCommand()
        {
            // The placeholders are positional, so BindVariables must declare its 34 Insert
            // parameters in exactly this column order.
            String commandString = String.Format("INSERT INTO {0} (procurement_id, name, description, initiative_id, budget_year, budget_this_year, prognosis_this_year, request_amount, budget_total,\r\n                                                                prognosis_total, environmental_policy_desc, universal_design_description, agreement_code, cost_category_code, cost_type_code, cost_center_code,\r\n                                                                kostra_function_code, vat_code, maintenence_account_code, status_code, dicipline_code, created_by, created_date, modified_by, \r\n                                                                modified_date, approved_by, approved_date, status_modified_by, status_modified_date, rejected_by, rejected_date, vat_percent, use_of_trainees, reference) \r\n                                                                VALUES (?, ? , ?, ? , ?, ? , ?, ? , ?, ? , ?, ?, ? , ?, ? , ?, ? , ?, ? , ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", TableName);

            ActiveDatabase.DatabaseHandler.NewInsertCommand(commandString);
            BindVariables(ActiveDatabase.DatabaseHandler, "Insert");
        }

        private void GenerateUpdateCommand()
        {
            // The update skips created_by and created_date, so creation data is never overwritten.
            // procurement_id comes last because it sits in the WHERE clause, giving 32 parameters
            // in all.
            String commandString = String.Format("UPDATE {0} SET name = ?, description = ?, initiative_id = ?, budget_year = ?, budget_this_year = ?, prognosis_this_year = ?, request_amount = ?, budget_total = ?,\r\n                                                                prognosis_total = ?, environmental_policy_desc = ?, universal_design_description = ?, agreement_code = ?, cost_category_code = ?, cost_type_code = ?, cost_center_code = ?,\r\n                                                                kostra_function_code = ?, vat_code = ?, maintenence_account_code = ?, status_code = ?, dicipline_code = ?, modified_by = ?,\r\n                                                                modified_date = ?, approved_by = ?, approved_date = ?, status_modified_by = ?, status_modified_date = ?, rejected_by = ?, rejected_date = ?,\r\n                                                                vat_percent = ?, use_of_trainees = ?, reference = ? WHERE procurement_id = ?", TableName);

            ActiveDatabase.DatabaseHandler.NewUpdateCommand(commandString);
            BindVariables(ActiveDatabase.DatabaseHandler, "Update");
        }

        private void GenerateDeleteCommand()
        {
            String commandString = String.Format("DELETE FROM {0} WHERE procurement_id = ?", TableName);

            ActiveDatabase.DatabaseHandler.NewDeleteCommand(commandString);
            // The one parameter fills the single placeholder in the WHERE clause.
            ActiveDatabase.DatabaseHandler.NewParameter("Delete", "procurement_id", "int", 0);
        }

        /// <summary>
        /// Builds a detached row from the shared table's schema; callers add it to the table
        /// themselves. procurement.Initiative must not be null, because its Id is read. Lookup
        /// values are stored by their Code and persons by their UserID, with null written when the
        /// object is absent.
        /// </summary>
        private DataRow GenerateDataRowFromProcurement(Procurement procurement)
        {
            var procurementRow = ProcurementDataTable.NewRow();

            // A new procurement draws the next PROCUREMENT_SEQ value here, and InsertProcurement
            // later reads that value back from the row.
            if (procurement.Id == 0)
                procurementRow.SetDataCell("procurement_id", GetNextSequenceId(SequenceName));
            else
                procurementRow.SetDataCell("procurement_id", procurement.Id);

            procurementRow.SetDataCell("name", procurement.Name);
            procurementRow.SetDataCell("description", procurement.Description);
            procurementRow.SetDataCell("initiative_id", procurement.Initiative.Id);
            procurementRow.SetDataCell("budget_year", procurement.BudgetYear);
            procurementRow["budget_this_year"] = procurement.BudgetThisYear;
            procurementRow["prognosis_this_year"] = procurement.PrognosisThisYear;
            procurementRow["request_amount"] = procurement.RequestAmount;
            procurementRow["budget_total"] = procurement.TotalBudget;
            procurementRow["prognosis_total"] = procurement.TotalPrognosis;
            procurementRow.SetDataCell("environmental_policy_desc", procurement.EnvironmentalPolicyDescription);
            procurementRow.SetDataCell("universal_design_description", procurement.UniversalDesignDescription);
            procurementRow.SetDataCell("agreement_code", procurement.Agreement != null ? procurement.Agreement.Code : null);
            procurementRow.SetDataCell("cost_category_code", procurement.CostCategory != null ? procurement.CostCategory.Code : null);
            procurementRow.SetDataCell("cost_type_code", procurement.CostType != null ? procurement.CostType.Code : null);
            procurementRow.SetDataCell("cost_center_code", procurement.CostCenter != null ? procurement.CostCenter.Code : null);
            procurementRow.SetDataCell("kostra_function_code", procurement.KostraFunction != null ? procurement.KostraFunction.Code : null);
            procurementRow.SetDataCell("vat_code", procurement.VatCode != null ? procurement.VatCode.Code : null);
            procurementRow.SetDataCell("maintenence_account_code", procurement.MaintenenceObjectAccount != null ? procurement.MaintenenceObjectAccount.Code : null);
            procurementRow.SetDataCell("status_code", procurement.Status != null ? procurement.Status.Code : null);
            procurementRow.SetDataCell("dicipline_code", procurement.Dicipline != null ? procurement.Dicipline.Code : null);
            procurementRow.SetDataCell("created_by", procurement.CreatedBy != null ? procurement.CreatedBy.UserID : null);
            procurementRow.SetDataCell("created_date", procurement.CreatedDate);
            procurementRow.SetDataCell("modified_by", procurement.ModifiedBy != null ? procurement.ModifiedBy.UserID : null);
            procurementRow.SetDataCell("modified_date", procurement.ModifiedDate);
            procurementRow.SetDataCell("approved_by", procurement.ApprovedBy != null ? procurement.ApprovedBy.UserID : null);
            procurementRow.SetDataCell("approved_date", procurement.ApprovedDate);
            procurementRow.SetDataCell("status_modified_by", procurement.StatusModifiedBy != null ? procurement.StatusModifiedBy.UserID : null);
            procurementRow.SetDataCell("status_modified_date", procurement.StatusModifiedDate);
            procurementRow.SetDataCell("rejected_by", procurement.RejectedBy != null ? procurement.RejectedBy.UserID : null);
            procurementRow.SetDataCell("rejected_date", procurement.RejectedDate);
            procurementRow.SetDataCell("vat_percent", procurement.VatPercent ?? (double?)null);
            procurementRow.SetDataCell("use_of_trainees", procurement.UseOfTrainees);
            procurementRow.SetDataCell("reference", procurement.Reference);

            return procurementRow;
        }
        /// <summary>
        /// The operation string names the command that the parameters attach to, and their order
        /// must match the placeholder order in that SQL. For Insert, procurement_id is first and
        /// created_by and created_date are included. For Update, the creation columns are left out
        /// and procurement_id is last.
        /// </summary>
        private static void BindVariables(DatabaseHandler connection, String operation)
        {
            if(operation == "Insert")
                connection.NewParameter(operation, "procurement_id", "int", 0);

            connection.NewParameter(operation, "name", "varchar2", 255);
            connection.NewParameter(operation, "description", "varchar2", 4000);
            connection.NewParameter(operation, "initiative_id", "number", 0);
            connection.NewParameter(operation, "budget_year", "number", 0);
            connection.NewParameter(operation, "budget_this_year", "decimal", 0);
            connection.NewParameter(operation, "prognosis_this_year", "decimal", 0);
            connection.NewParameter(operation, "request_amount", "decimal", 0);
            connection.NewParameter(operation, "budget_total", "decimal", 0);
            connection.NewParameter(operation, "prognosis_total", "decimal", 0);
            connection.NewParameter(operation, "environmental_policy_desc", "varchar2", 4000);
            connection.NewParameter(operation, "universal_design_description", "varchar2", 4000);
            connection.NewParameter(operation, "agreement_code", "varchar2", 30);
            connection.NewParameter(operation, "cost_category_code", "varchar2", 30);
            connection.NewParameter(operation, "cost_type_code", "varchar2", 30);
            connection.NewParameter(operation, "cost_center_code", "varchar2", 30);
            connection.NewParameter(operation, "kostra_function_code", "varchar2", 30);
            connection.NewParameter(operation, "vat_code", "varchar2", 30);
            connection.NewParameter(operation, "maintenence_account_code", "varchar2", 30);
            connection.NewParameter(operation, "status_code", "varchar2", 30);
            connection.NewParameter(operation, "dicipline_code", "number", 30);
            
            if (operation == "Insert")
            {
                connection.NewParameter(operation, "created_by", "varchar2", 30);
                connection.NewParameter(operation, "created_date", "date", 70);
            }
            
            connection.NewParameter(operation, "modified_by", "varchar2", 30);
            connection.NewParameter(operation, "modified_date", "date", 70);
            connection.NewParameter(operation, "approved_by", "varchar2", 30);
            connection.NewParameter(operation, "approved_date", "date", 70);
            connection.NewParameter(operation, "status_modified_by", "varchar2", 30);
            connection.NewParameter(operation, "status_modified_date", "date", 0);
            connection.NewParameter(operation, "rejected_by", "varchar2", 30);
            connection.NewParameter(operation, "rejected_date", "date", 70);
            connection.NewParameter(operation, "vat_percent", "double", 0);
            connection.NewParameter(operation, "use_of_trainees", "varchar2", 100);
            connection.NewParameter(operation, "reference", "varchar2", 30);

            if (operation == "Update")
                connection.NewParameter(operation, "procurement_id", "int", 0);
        }


        private void RefreshProcurementFromDataRow(DataRow procurementDataRow, Procurement procurement, Initiative initiative)
        {
            procurement.Id = procurementDataRow["procurement_id"].ToString().ToInt();
            procurement.Name = procurementDataRow["name"].ToString();
            procurement.Description = procurementDataRow["description"].ToString();
            
            // A known initiative is reused as given; without one, it is loaded by the
            // initiative_id stored in the row.
            if (initiative != null)
            {
                procurement.Initiative = initiative;
            }
            else
            {
                procurement.Initiative = Initiative.GetInitiativeForId(procurementDataRow["initiative_id"].ToString().ToInt());
            }

            procurement.ApprovedBy = Person.GetPersonFromUserIDFromAllPersons(procurementDataRow["approved_by"].ToString());
            // Field<DateTime?> turns a DBNull date into null instead of throwing.
            procurement.ApprovedDate = procurementDataRow.Field<DateTime?>("approved_date");
            procurement.CreatedBy = Person.GetPersonFromUserIDFromAllPersons(procurementDataRow["created_by"].ToString());
            procurement.CreatedDate = procurementDataRow.Field<DateTime?>("created_date");
            procurement.RejectedDate = procurementDataRow.Field<DateTime?>("rejected_date");
            procurement.RejectedBy = Person.GetPersonFromUserIDFromAllPersons(procurementDataRow["rejected_by"].ToString());

            procurement.StatusModifiedBy = Person.GetPersonFromUserIDFromAllPersons(procurementDataRow["status_modified_by"].ToString());
            procurement.StatusModifiedDate = procurementDataRow.Field<DateTime?>("status_modified_date");

            procurement.ModifiedBy = Person.GetPersonFromUserIDFromAllPersons(procurementDataRow["modified_by"].ToString());
            procurement.ModifiedDate = procurementDataRow.Field<DateTime?>("modified_date");
            procurement.Status = Procurement.GetProcurementStatus(procurementDataRow["status_code"].ToString());
            procurement.Dicipline = Procurement.GetDicipline(procurementDataRow["dicipline_code"].ToString());
            procurement.TotalBudget = procurementDataRow["budget_total"].ToString().ToDecimal();
            procurement.BudgetThisYear = procurementDataRow["budget_this_year"].ToString().ToDecimal();
            procurement.BudgetYear = procurementDataRow["budget_year"].ToString().ToInt();
            procurement.TotalPrognosis = procurementDataRow["prognosis_total"].ToString().ToDecimal();
            procurement.PrognosisThisYear = procurementDataRow["prognosis_this_year"].ToString().ToDecimal();
            procurement.UniversalDesignDescription = procurementDataRow["universal_design_description"].ToString();
            procurement.EnvironmentalPolicyDescription = procurementDataRow["environmental_policy_desc"].ToString();
            procurement.Agreement = Procurement.GetAgreement(procurementDataRow["agreement_code"].ToString());
            procurement.CostCategory = CostCategory.GetCostCategory(procurementDataRow["cost_category_code"].ToString());
            procurement.CostCenter = Procurement.GetCostCenter(procurementDataRow["cost_center_code"].ToString());
            procurement.CostType = Procurement.GetCostType(procurementDataRow["cost_type_code"].ToString());
            procurement.KostraFunction = Procurement.GetKostraFunction(procurementDataRow["kostra_function_code"].ToString());
            procurement.VatCode = VatCode.GetVatCode(procurementDataRow["vat_code"].ToString());

            // An account already set on the object is kept, so a refresh does not replace it with
            // the stored code.
            if (procurement.MaintenenceObjectAccount == null)
            {
                procurement.MaintenenceObjectAccount = Procurement.GetMaintenenceObjectAccount(procurementDataRow["maintenence_account_code"].ToString());
            }

            procurement.RequestAmount = procurementDataRow["request_amount"].ToString().ToDecimal();
            procurement.VatPercent = procurementDataRow["vat_percent"].ToString().ToDouble();
            procurement.UseOfTrainees = procurementDataRow["use_of_trainees"].ToString();
            procurement.Reference = procurementDataRow["reference"].ToString();
        }
        
        /// <summary>
        /// Builds a new Procurement, which differs from a refresh only in that the object starts
        /// out empty.
        /// </summary>
        private Procurement GenerateProcurementFromDataRow(DataRow procurementDataRow, Initiative initiative)
        {
            var procurement = new Procurement();
            RefreshProcurementFromDataRow(procurementDataRow, procurement, initiative);
            return procurement;
        }
    }
}
