/*
 * Loads, saves and deletes initiative records in the INITIATIVE table, and reads their history
 * from INITIATIVE_LOG, through a single shared handler. Reads run SQL into a DataTable, and each
 * row becomes an Initiative through RefreshInitiativeFromDataRow. Writes go the other way. An
 * Initiative becomes a row in the shared InitiativeDataTable, and the row's RowState (Added,
 * Modified or Deleted) is set to match the operation. A parameterised INSERT, UPDATE or DELETE
 * command is then registered on ActiveDatabase.DatabaseHandler before that handler applies the
 * table. The scratch table is cleared at the start of each save or delete, so one operation's rows
 * never reach the next.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibraries.DatabaseManager;
using DatabaseManager;
using FDVLib;
using InitiativeModule.Models;
using ZenriVel.ExtensionMethods;

namespace InitiativeModule.Database {
    public class InitiativeDatabaseHandler : DatabaseManager.DatabaseHandlerBase, IDisposable {
        #region Singelton

        /// <summary>
        /// Backing field for the shared handler. It stays null until Instance is first read.
        /// </summary>
        private static InitiativeDatabaseHandler _SharedInitiativeDatabaseHandler = null;

        public static InitiativeDatabaseHandler Instance {
            get {
                // Creates the handler on first access and hands back that same object on every
                // later call.
                return _SharedInitiativeDatabaseHandler ?? (_SharedInitiativeDatabaseHandler = new InitiativeDatabaseHandler());
            }
        }

        #endregion

        #region Variables

        /// <summary>
        /// Scratch table reused by every save and delete. It holds at most the one row being
        /// written, and is cleared before and after use.
        /// </summary>
        private DataTable initiativeDataTable;
        private const string TableName = "INITIATIVE";
        private const string LogTableName = "INITIATIVE_LOG";
        private const string SequenceName = "INITIATIVE_SEQ";

        /// <summary>
        /// Columns whose changes are tracked in INITIATIVE_LOG. GetLogEntriesForId passes them to
        /// LogEntry to build its entries.
        /// </summary>
        static List<string> logFields = new List<string>()
        {
            "STATUS_CODE",
            "PROGNOSIS_THIS_YEAR",
            "PROGNOSIS_TOTAL",
            "PLANNED_START_DATE",
            "PLANNED_COMPLETION_DATE",
            "PROGNOSIS_START",
            "PROGNOSIS_STOP",
            "INITIATIVE_RESPONSIBLE"
        };

        #endregion

        #region Setters and getters

        public DataTable InitiativeDataTable {
            // Created lazily with the INITIATIVE schema. After Dispose sets the field to null, the
            // next read builds a fresh table.
            get { return initiativeDataTable ?? (initiativeDataTable = HelpClasses.CreateDataTable(TableName)); }
            set { initiativeDataTable = value; }
        }
        #endregion

        #region Search

        /// <summary>
        /// Turns rows from an already executed search into Initiatives. An empty table returns an
        /// empty list and skips the cache handling entirely.
        /// </summary>
        public List<Initiative> GetInitiativeForSearchResult(
          DataTable initiativeTable,
          string searchcategory,
          string whereclause) {
            var initiatives = new List<Initiative>();
            if (initiativeTable.Rows.Count > 0) {
                // Pre-caching happens only for initiative searches that have a filter. Each
                // query's EXISTS subquery limits it to the maintenance objects and procurements
                // tied to initiatives matching whereclause. So whereclause must be a condition
                // written against initiative columns.
                if (searchcategory == TableName && !string.IsNullOrEmpty(whereclause)) {
                    //Pre cache to save time
                    MaintenanceObjectDatabaseHandler.Instance.GetCachedData(
                      "select objid, parent_objid, nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, navn, utstyr_k from utstyr where exists (select 1 from initiative where objid = utstyr.objid and " +
                      whereclause + ")");
                    ProcurementDatabaseHandler.Instance.GetCachedData(
                      "select * from procurement where exists (select 1 from initiative where initiative_id = procurement.initiative_id and " +
                      whereclause + ")");
                }

                // Each Initiative resolves its maintenance object while being built. That lookup
                // can then hit the cache filled above instead of querying row by row.
                foreach (DataRow initiativeDataRow in initiativeTable.Rows) {
                    var initiative = GenerateInitiativeFromDataRow(initiativeDataRow);
                    initiatives.Add(initiative);
                }
                // Both caches are emptied after every non-empty result, even when nothing was
                // pre-cached above.
                MaintenanceObjectDatabaseHandler.Instance.EmptyCache();
                ProcurementDatabaseHandler.Instance.EmptyCache();
            }
            return initiatives;
        }

        /// <summary>
        /// Runs the caller's SQL as given and maps every returned row. Nothing is cached here.
        /// </summary>
        public List<Initiative> GetInitiativeForSearch(string sql) {
            var initiatives = new List<Initiative>();

            DataTable initiativeTable = GetDataTableFromSQL(sql);
            if (initiativeTable.Rows.Count > 0) {
                foreach (DataRow initiativeDataRow in initiativeTable.Rows) {
                    var initiative = GenerateInitiativeFromDataRow(initiativeDataRow);
                    initiatives.Add(initiative);
                }
            }
            return initiatives;
        }

        #endregion

        /// <summary>
        /// Returns null, not an exception, when no row has this id.
        /// </summary>
        public Initiative GetInitiativeForId(int initiativeId) {
            string sql = string.Format("select * from {0} where initiative_id = {1}", TableName, initiativeId);
            DataTable initiativeTable = GetDataTableFromSQL(sql);
            // initiative_id is treated as unique, so only the first row is used.
            if (initiativeTable.Rows.Count > 0) {
                return GenerateInitiativeFromDataRow(initiativeTable.Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// Overwrites the fields of the caller's own object rather than creating a new one. If the
        /// row is gone, the object is left exactly as it was.
        /// </summary>
        public void RefreshInitiativeFromDatabase(Initiative initiative) {
            string sql = string.Format("select * from {0} where initiative_id = {1}", TableName, initiative.Id);
            DataTable initiativeTable = GetDataTableFromSQL(sql);
            if (initiativeTable.Rows.Count > 0) {
                RefreshInitiativeFromDataRow(initiativeTable.Rows[0], initiative);
            }
        }

        /// <summary>
        /// Entries come newest first, ordered by log_id descending. When there is no history the
        /// result is null rather than an empty list, so callers must check for null.
        /// </summary>
        public List<LogEntry> GetLogEntriesForId(int initiativeId) {
            string sql = string.Format("select * from {0} where initiative_id = {1} order by log_id desc", LogTableName, initiativeId);
            DataTable logTable = GetDataTableFromSQL(sql, LogTableName);
            if (logTable.Rows.Count > 0) {
                return LogEntry.GenerateLogEntriesFromDataTable(logTable, logFields);
            }
            return null;
        }

        /// <summary>
        /// An Id of 0 marks an initiative that has never been stored. Any other Id is taken as an
        /// existing row to update.
        /// </summary>
        public bool SaveInitiative(Initiative initative) {
            // Clearing first ensures the row added by Insert or Update is the only row the
            // database handler will apply.
            this.InitiativeDataTable.Clear();

            if (initative.Id != 0) {
                return UpdateInitiative(initative);
            }
            return InsertInitiative(initative);
        }

        /// <summary>
        /// The row must go through Added, then Unchanged, then Deleted. This makes the handler see
        /// exactly one deletion, keyed by initiative_id. Always returns true, since no failure is
        /// reported back.
        /// </summary>
        public bool DeleteInitiative(Initiative initiative) {
            this.InitiativeDataTable.Clear();

            var rowToInsert = GenerateDataRowFromInitiative(initiative);
            InitiativeDataTable.Rows.Add(rowToInsert);
            // AcceptChanges moves the new row to Unchanged. Deleting an Added row would simply
            // drop it from the table, and nothing would be sent to the database.
            InitiativeDataTable.AcceptChanges();
            rowToInsert.Delete();
            GenerateDeleteCommand();
            ActiveDatabase.DatabaseHandler.DeleteFromTableFromDataTable(InitiativeDataTable);
            return true;
        }

        /// <summary>
        /// The row stays in the Added state, so it is sent as an INSERT.
        /// </summary>
        private bool InsertInitiative(Initiative initative) {
            DataRow rowToInsert = GenerateDataRowFromInitiative(initative);
            InitiativeDataTable.Rows.Add(rowToInsert);
            GenerateInsertCommand();
            ActiveDatabase.DatabaseHandler.InsertIntoTableFromDataTable(InitiativeDataTable);
            // For a new initiative, the id was drawn from INITIATIVE_SEQ in
            // GenerateDataRowFromInitiative. Copying it back from the row means the object is
            // treated as existing, so a second SaveInitiative becomes an update.
            initative.Id = rowToInsert["initiative_id"].ToString().ToInt();
            InitiativeDataTable.Rows.Clear();
            return true;
        }

        /// <summary>
        /// The row is first added, then accepted to Unchanged, then flagged Modified.
        /// DataRow.SetModified only works on an Unchanged row, so AcceptChanges must come before
        /// it.
        /// </summary>
        private bool UpdateInitiative(Initiative initative) {
            var rowToModify = GenerateDataRowFromInitiative(initative);
            InitiativeDataTable.Rows.Add(rowToModify);
            InitiativeDataTable.AcceptChanges();
            rowToModify.SetModified();
            GenerateUpdateCommand();
            ActiveDatabase.DatabaseHandler.UpdateTableFromDataTable(InitiativeDataTable);
            InitiativeDataTable.Rows.Clear();

            return true;
        }

        /// <summary>
        /// Registers the command parameters in the exact column order of the INSERT or UPDATE text.
        /// The placeholders are unnamed, so this sequence must stay in step with those statements.
        /// Insert binds 25 parameters, with initiative_id first and created_by and created_date
        /// before initiative_responsible. Update binds 23, leaving out the created fields and
        /// binding initiative_id last for its WHERE clause.
        /// </summary>
        static void BindVariables(DatabaseHandler connection, string operation) {
            // initiative_id is the first INSERT column. For Update it is bound at the end instead.
            if (operation == "Insert") {
                connection.NewParameter(operation, "initiative_id", "int", 0);
            }

            connection.NewParameter(operation, "name", "varchar2", 255);
            connection.NewParameter(operation, "description", "varchar2", 4000);
            connection.NewParameter(operation, "note", "varchar2", 4000);
            connection.NewParameter(operation, "objid", "number", 0);

            connection.NewParameter(operation, "budget_year", "decimal", 0);
            connection.NewParameter(operation, "budget_this_year", "decimal", 0);
            connection.NewParameter(operation, "budget_total", "decimal", 0);

            connection.NewParameter(operation, "planned_completion_date", "date", 70);
            connection.NewParameter(operation, "planned_start_date", "date", 70);

            connection.NewParameter(operation, "prognosis_start", "date", 70);
            connection.NewParameter(operation, "prognosis_stop", "date", 70);

            connection.NewParameter(operation, "modified_by", "varchar2", 30);
            connection.NewParameter(operation, "modified_date", "date", 70);

            connection.NewParameter(operation, "status_code", "varchar2", 30);
            connection.NewParameter(operation, "status_modified_by", "varchar2", 30);
            connection.NewParameter(operation, "status_modified_date", "date", 0);
            connection.NewParameter(operation, "priority_code", "varchar2", 30);
            connection.NewParameter(operation, "project_reference", "varchar2", 30);
            connection.NewParameter(operation, "cause_code", "varchar2", 30);
            // Creation fields belong to the INSERT only, so an UPDATE never overwrites who created
            // the row or when.
            if (operation == "Insert") {
                connection.NewParameter(operation, "created_by", "varchar2", 30);
                connection.NewParameter(operation, "created_date", "date", 70);
            }
            connection.NewParameter(operation, "initiative_responsible", "varchar2", 30);

            connection.NewParameter(operation, "prognosis_this_year", "decimal", 0);
            connection.NewParameter(operation, "prognosis_total", "decimal", 0);

            // Matches the trailing WHERE initiative_id = ? of the UPDATE text.
            if (operation == "Update") {
                connection.NewParameter(operation, "initiative_id", "int", 0);
            }
        }

        void GenerateInsertCommand() {
            // Lists 25 columns and 25 placeholders. Adding a column means changing the column
            // list, a placeholder and BindVariables together.
            string sqlInsert = string.Format("INSERT INTO {0} (initiative_id, name, description, note, objid, budget_year, budget_this_year, budget_total,\r\n                                                planned_completion_date, planned_start_date, prognosis_start, prognosis_stop, modified_by, modified_date, status_code, \r\n                                                status_modified_by, status_modified_date, priority_code, project_reference, cause_code, created_by, created_date, initiative_responsible,prognosis_this_year,prognosis_total) \r\n                                                VALUES (?, ? , ?, ? , ?, ? , ?, ? , ?, ? , ?, ? , ?, ? , ?, ? , ?, ? , ?, ? , ?, ?, ?, ?, ?) ", TableName);
            ActiveDatabase.DatabaseHandler.NewInsertCommand(sqlInsert);
            BindVariables(ActiveDatabase.DatabaseHandler, "Insert");
        }

        void GenerateUpdateCommand() {
            // Has 22 SET placeholders plus the WHERE key, for 23 in all, which matches the Update
            // branch of BindVariables.
            string sqlInsert = string.Format("UPDATE {0} SET name = ?, description = ?, note = ?, objid = ?, budget_year = ?, budget_this_year = ?, budget_total = ?, \r\n                                                planned_completion_date = ?, planned_start_date = ?, prognosis_start = ?, prognosis_stop = ?, modified_by = ?, modified_date = ?,\r\n                                                status_code = ?, status_modified_by = ?, status_modified_date = ?, priority_code = ?, project_reference = ?, cause_code = ? , \r\n                                                initiative_responsible = ?, prognosis_this_year = ?,prognosis_total = ?                                                \r\n                                                WHERE initiative_id = ?", TableName);
            ActiveDatabase.DatabaseHandler.NewUpdateCommand(sqlInsert);
            BindVariables(ActiveDatabase.DatabaseHandler, "Update");
        }

        void GenerateDeleteCommand() {
            // Only the key is bound, so the delete uses just initiative_id from the Deleted row.
            string sqlInsert = string.Format("DELETE FROM {0} WHERE initiative_id = ?", TableName);
            ActiveDatabase.DatabaseHandler.NewDeleteCommand(sqlInsert);
            ActiveDatabase.DatabaseHandler.NewParameter("Delete", "initiative_id", "int", 0);
        }
        /// <summary>
        /// Fills every mapped property from one INITIATIVE row. Codes and user ids are turned back
        /// into their objects through lookups on Person, Initiative and Project.
        /// </summary>
        private void RefreshInitiativeFromDataRow(DataRow initiativeDataRow, Initiative initiative) {
            initiative.Id = initiativeDataRow["initiative_id"].ToString().ToInt();
            initiative.Name = initiativeDataRow["name"].ToString();
            initiative.Comment = initiativeDataRow["note"].ToString();

            initiative.CreatedBy = Person.GetPersonFromUserIDFromAllPersons(initiativeDataRow["created_by"].ToString());
            // Field<DateTime?> yields null for a database NULL, so missing dates come back as null
            // and not as a default DateTime.
            initiative.CreatedDate = initiativeDataRow.Field<DateTime?>("created_date");

            initiative.Description = initiativeDataRow["description"].ToString();

            // objid is resolved only when present. On a refresh, a NULL objid therefore keeps
            // whatever MaintenanceObject the object already had.
            if (!string.IsNullOrEmpty(initiativeDataRow["objid"].ToString())) {
                initiative.MaintenanceObject = Initiative.GetMaintenanceObjectForId(initiativeDataRow["objid"].ToString().ToInt());
            }
            initiative.BudgetYear = initiativeDataRow["budget_year"].ToString().ToInt();
            initiative.BudgetThisYear = initiativeDataRow["budget_this_year"].ToString().ToDecimal();
            initiative.TotalBudget = initiativeDataRow["budget_total"].ToString().ToDecimal();

            initiative.PlannedStartDate = initiativeDataRow.Field<DateTime?>("planned_start_date");
            initiative.PlannedCompletionDate = initiativeDataRow.Field<DateTime?>("planned_completion_date");

            initiative.Status = Initiative.GetInitiativeStatusForCode(initiativeDataRow["status_code"].ToString());
            initiative.Cause = Initiative.GetInitiativeCauseForCode(initiativeDataRow["cause_code"].ToString());
            initiative.Priority = Initiative.GetInitiativePriorityForCode(initiativeDataRow["priority_code"].ToString());

            initiative.ModifiedBy = Person.GetPersonFromUserIDFromAllPersons(initiativeDataRow["modified_by"].ToString());
            initiative.ModifiedDate = initiativeDataRow.Field<DateTime?>("modified_date");

            initiative.PrognosisStart = initiativeDataRow.Field<DateTime?>("prognosis_start");
            initiative.PrognosisStop = initiativeDataRow.Field<DateTime?>("prognosis_stop");

            initiative.StatusModifiedBy = Person.GetPersonFromUserIDFromAllPersons(initiativeDataRow["status_modified_by"].ToString());
            initiative.StatusModifiedDate = initiativeDataRow.Field<DateTime?>("status_modified_date");

            initiative.Project = Project.GetProjectForReference(initiativeDataRow["project_reference"].ToString());


            initiative.InitiativeResponsible = Person.GetInitiativeResponsiblePersonFromPersonCode(initiativeDataRow["initiative_responsible"].ToString());

            initiative.PrognosisThisYear = initiativeDataRow["prognosis_this_year"].ToString().ToDecimal();
            initiative.TotalPrognosis = initiativeDataRow["prognosis_total"].ToString().ToDecimal();
        }
        /// <summary>
        /// Builds a new Initiative and maps the row onto it through the same code that refresh
        /// uses.
        /// </summary>
        private Initiative GenerateInitiativeFromDataRow(DataRow initiativeDataRow) {
            var initiative = new Initiative();
            RefreshInitiativeFromDataRow(initiativeDataRow, initiative);
            return initiative;
        }

        /// <summary>
        /// Creates a row with the scratch table's schema but does not add it. Callers add it and
        /// then set its RowState for the operation.
        /// </summary>
        private DataRow GenerateDataRowFromInitiative(Initiative initiative) {
            var newDataRow = InitiativeDataTable.NewRow();

            // Each call for an unsaved initiative draws a new INITIATIVE_SEQ value. Calling it
            // twice for one object uses up two ids.
            if (initiative.Id == 0) {
                //Get Sequenz
                newDataRow.SetDataCell("initiative_id", GetNextSequenceId(InitiativeDatabaseHandler.SequenceName));
            }
            else {
                newDataRow.SetDataCell("initiative_id", initiative.Id);
            }
            newDataRow.SetDataCell("name", initiative.Name);
            newDataRow.SetDataCell("note", initiative.Comment);

            newDataRow.SetDataCell("created_by", initiative.CreatedBy != null ? initiative.CreatedBy.UserID : null);
            newDataRow.SetDataCell("created_date", initiative.CreatedDate);

            newDataRow.SetDataCell("description", initiative.Description);
            // A missing maintenance object is written as 0 rather than NULL. When read back, "0"
            // is not empty, so GetMaintenanceObjectForId(0) is called.
            newDataRow.SetDataCell("objid", initiative.MaintenanceObject != null ? initiative.MaintenanceObject.Id : 0);

            newDataRow.SetDataCell("budget_year", initiative.BudgetYear);
            newDataRow["budget_this_year"] = initiative.BudgetThisYear;
            newDataRow["budget_total"] = initiative.TotalBudget;

            newDataRow.SetDataCell("planned_start_date", initiative.PlannedStartDate);
            newDataRow.SetDataCell("planned_completion_date", initiative.PlannedCompletionDate);

            //Getting code from status, cause, priority
            newDataRow.SetDataCell("status_code", initiative.Status != null ? initiative.Status.Code : null);
            // Related objects are stored by their code or reference, and a null object becomes a
            // null column. RefreshInitiativeFromDataRow turns these codes back into objects.
            newDataRow.SetDataCell("cause_code", initiative.Cause != null ? initiative.Cause.Code : null);
            newDataRow.SetDataCell("priority_code", initiative.Priority != null ? initiative.Priority.Code : null);

            // People are stored by UserID, except initiative_responsible, which stores the
            // person's Code.
            newDataRow.SetDataCell("modified_by", initiative.ModifiedBy != null ? initiative.ModifiedBy.UserID : null);
            newDataRow.SetDataCell("modified_date", initiative.ModifiedDate);

            newDataRow.SetDataCell("prognosis_start", initiative.PrognosisStart);
            newDataRow.SetDataCell("prognosis_stop", initiative.PrognosisStop);

            newDataRow.SetDataCell("status_modified_by", initiative.StatusModifiedBy != null ? initiative.StatusModifiedBy.UserID : null);
            newDataRow.SetDataCell("status_modified_date", initiative.StatusModifiedDate);

            newDataRow.SetDataCell("project_reference", initiative.Project != null ? initiative.Project.Reference : null);

            newDataRow.SetDataCell("initiative_responsible", initiative.InitiativeResponsible != null ? initiative.InitiativeResponsible.Code : null);

            newDataRow.SetDataCell("prognosis_this_year", initiative.PrognosisThisYear);
            newDataRow.SetDataCell("prognosis_total", initiative.TotalPrognosis);

            return newDataRow;
        }

        /// <summary>
        /// Releases the scratch table and clears the field, so InitiativeDataTable builds a new one
        /// if the handler is used again.
        /// </summary>
        public void Dispose() {
            if (initiativeDataTable != null) {
                initiativeDataTable.Dispose();
                initiativeDataTable = null;
            }
        }
    }
}
