/*
 * Reads and writes rows of the INVOICE table for Invoice objects through one shared instance.
 * Reads select by id or contract, turn each row into an Invoice and, where asked, resolve its main
 * and sub contract. Writes share one scratch DataTable: SaveInvoice and Delete clear it, add one
 * row for the invoice in the row state the operation needs, register the matching SQL command and
 * parameters on the active database handler, then hand the table to that handler. An invoice whose
 * InvoiceId is 0 counts as new and gets its id from INVOICE_SEQ.
 */
using System;
namespace InitiativeModule.Database {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using DatabaseManager;

    using FDVLib;

    using InitiativeModule.Models;

    using ZenriVel.ExtensionMethods;

    internal class InvoiceDatabaseHandler : DatabaseManager.DatabaseHandlerBase, IDisposable {
        /// <summary>
        /// Lazy's default mode builds only one instance even under concurrent first access, and
        /// with the private constructor Instance is the only way to get one.
        /// </summary>
        private static readonly Lazy<InvoiceDatabaseHandler> lazy = new Lazy<InvoiceDatabaseHandler>(() => new InvoiceDatabaseHandler());
        private const string TableName = "INVOICE";
        private const string SequenceName = "INVOICE_SEQ";
        #region Init

        public static InvoiceDatabaseHandler Instance { get { return lazy.Value; } }

        private InvoiceDatabaseHandler() {
        }

        #endregion
        #region Setters and Getters

        /// <summary>
        /// Scratch table shared by every write; the getter creates it on first use and again after
        /// Dispose has set it to null.
        /// </summary>
        private DataTable invoiceDataTable;
        public DataTable InvoiceDataTable {
            get { return invoiceDataTable ?? (invoiceDataTable = HelpClasses.CreateDataTable(TableName)); }
            set { invoiceDataTable = value; }
        }
        #endregion

        public bool SaveInvoice(Invoice invoice) {
            try {
                // Drops rows left by an earlier call, so only this invoice's row reaches the
                // handler.
                InvoiceDataTable.Clear();

                // A non-zero id means the row exists and is updated; a new Invoice with InvoiceId
                // 0 is inserted and draws its id from the sequence when its row is built.
                if (invoice.InvoiceId != 0) {
                    return UpdateInvoice(invoice);
                }

                return InsertInvoice(invoice);
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex) {
                // Only DatabaseException is wrapped, keeping its message; other exceptions pass
                // through unchanged.
                throw new CommonLibraries.DatabaseManager.DatabaseException("Failed to save invoice", ex.Message);
            }
        }

        public bool Delete(Invoice invoice) {
            InvoiceDataTable.Clear();

            var rowToDelete = GenerateDataRowFromInvoice(invoice);
            InvoiceDataTable.Rows.Add(rowToDelete);
            // AcceptChanges makes the added row Unchanged, so Delete below marks it Deleted rather
            // than simply removing it from the table, which gives the handler a row to delete.
            InvoiceDataTable.AcceptChanges();

            rowToDelete.Delete();
            // Only invoice_id is bound, matching the single placeholder of the delete statement.
            GenerateDeleteCommand();
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.DeleteFromTableFromDataTable(InvoiceDataTable);

            return true;
        }

        public Invoice GetInvoiceForId(int invoiceId) {
            // invoiceId is an int, so only digits reach this SQL; no matching row gives null.
            var query = string.Format("select * from {0} where invoice_id = {1}", TableName, invoiceId);
            var dt = GetDataTableFromSQL(query);
            if (dt.Rows.Count > 0) {
                return GenerateInvoiceFromDataRow(dt.Rows[0]);
            }
            return null;
        }

        public Invoice GetInvoiceForIdWithContractReferences(int invoiceId) {
            var query = string.Format("select * from {0} where invoice_id = {1}", TableName, invoiceId);
            var dt = GetDataTableFromSQL(query);
            if (dt.Rows.Count > 0) {
                return GenerateInvoiceFromDataRowWithContractReferences(dt.Rows[0]);
            }
            return null;
        }

        public void RefreshInvoiceFromDatabase(Invoice invoice) {
            var query = string.Format("select * from {0} where invoice_id = {1}", TableName, invoice.InvoiceId);
            var dt = GetDataTableFromSQL(query);
            if (dt.Rows.Count > 0) {
                // An id no longer in the table leaves the invoice unchanged.
                RefreshInvoiceFromDataRowWithContractReferences(dt.Rows[0], invoice);
            }
        }

        public List<Invoice> GetInvoicesForMainContractId(int mainContractId) {
            // An invoice without subcontract is saved with subcontract_id 0, and null is accepted
            // as well, so both count as belonging to the main contract alone.
            var query = string.Format("select * from {0} where contract_id = {1} and (subcontract_id is null or subcontract_id = 0)", TableName, mainContractId);
            var invoiceTable = GetDataTableFromSQL(query);

            var invoices = new List<Invoice>(invoiceTable.Rows.Count);
            foreach (DataRow invoiceDataRow in invoiceTable.Rows) {
                var invoice = GenerateInvoiceFromDataRow(invoiceDataRow);
                invoices.Add(invoice);
            }
            return invoices;
        }

        public List<Invoice> GetInvoicesForSubContractId(int subContractId) {
            var query = string.Format("select * from {0} where subcontract_id = {1}", TableName, subContractId);
            var invoiceTable = GetDataTableFromSQL(query);

            var invoices = new List<Invoice>(invoiceTable.Rows.Count);
            foreach (DataRow invoiceDataRow in invoiceTable.Rows) {
                var invoice = GenerateInvoiceFromDataRow(invoiceDataRow);
                invoices.Add(invoice);
            }
            return invoices;
        }

        private bool InsertInvoice(Invoice invoice) {
            var rowToInsert = GenerateDataRowFromInvoice(invoice);
            InvoiceDataTable.Rows.Add(rowToInsert);

            GenerateInsertCommand();
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.InsertIntoTableFromDataTable(InvoiceDataTable);
            // The id is read back from the row, so a new invoice learns the sequence number drawn
            // when its row was built.
            invoice.InvoiceId = rowToInsert["invoice_id"].ToString().ToInt();
            // Runs only after a successful insert; on failure the row stays until the next
            // SaveInvoice or Delete clears the table.
            InvoiceDataTable.Rows.Clear();
            return true;
        }

        private bool UpdateInvoice(Invoice invoice) {
            var rowToModify = GenerateDataRowFromInvoice(invoice);
            InvoiceDataTable.Rows.Add(rowToModify);
            // AcceptChanges followed by SetModified turns the Added row into a Modified one, so
            // the handler runs the update command for it instead of an insert.
            InvoiceDataTable.AcceptChanges();
            rowToModify.SetModified();

            GenerateUpdateCommand();
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.UpdateTableFromDataTable(InvoiceDataTable);
            InvoiceDataTable.Rows.Clear();
            return true;
        }

        private void GenerateInsertCommand() {
            string sqlInsert = string.Format(@"INSERT INTO {0} (invoice_id, contract_id, subcontract_id, invoice_number, description, invoice_date, invoice_sum, invoice_type) 
                                            values (?,?,?,?,?,?,?,?)", TableName);
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewInsertCommand(sqlInsert);
            BindVariables(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "Insert");
        }

        private void GenerateUpdateCommand() {
            string sqlUpdate = string.Format(@"UPDATE {0} SET contract_id = ?, subcontract_id = ?, invoice_number = ?, description = ?, invoice_date = ?, invoice_sum = ?, invoice_type = ? 
                                            where invoice_id = ?", TableName);
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewUpdateCommand(sqlUpdate);
            BindVariables(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "Update");
        }

        private void GenerateDeleteCommand() {
            string sqlDelete = string.Format("Delete from {0} where invoice_id = ?", TableName);
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewDeleteCommand(sqlDelete);
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewParameter("Delete", "invoice_id", "int", 0);
        }

        private DataRow GenerateDataRowFromInvoice(Invoice invoice) {
            if (invoice == null) {
                return null;
            }
            var row = InvoiceDataTable.NewRow();
            // The sequence number is drawn here, before any write, so a failed insert still
            // consumes one.
            if (invoice.InvoiceId == 0) {
                //Get Sequenz
                row.SetDataCell("invoice_id", GetNextSequenceId(SequenceName));
            }
            else {
                row.SetDataCell("invoice_id", invoice.InvoiceId);
            }
            // A missing contract is stored as 0, which the subcontract query above treats as none.
            row.SetDataCell("contract_id", invoice.MainContract != null ? invoice.MainContract.ContractId : 0);
            row.SetDataCell("subcontract_id", invoice.SubContract != null ? invoice.SubContract.ContractId : 0);

            row.SetDataCell("INVOICE_NUMBER", invoice.InvoiceNumber);
            row.SetDataCell("DESCRIPTION", invoice.Description);
            row.SetDataCell("INVOICE_DATE", invoice.InvoiceDate);
            row.SetDataCell("INVOICE_SUM", invoice.InvoiceSum);
            // A missing type is stored as an empty string; reading back skips blank types.
            row.SetDataCell("INVOICE_TYPE", invoice.InvoiceType != null ? invoice.InvoiceType.Code : string.Empty);

            return row;
        }

        private void RefreshInvoiceFromDataRowWithContractReferences(DataRow invoiceRow, Invoice invoice) {
            if (invoice == null) {
                return;
            }

            RefreshInvoiceFromDataRow(invoiceRow, invoice);
            // Keeps the current MainContract and looks the subcontract up by the row's id among
            // its SubContracts; no main contract or no match leaves SubContract null.
            invoice.SubContract = invoice.MainContract == null ? null : invoice.MainContract.SubContracts.FirstOrDefault(
                s => s.ContractId == invoiceRow["subcontract_id"].ToString().ToInt());
        }

        private Invoice GenerateInvoiceFromDataRowWithContractReferences(DataRow invoiceRow) {
            Invoice invoice = GenerateInvoiceFromDataRow(invoiceRow);
            if (invoice == null) {
                return null;
            }

            // The subcontract is resolved within the main contract loaded here, so this line must
            // run first.
            invoice.MainContract = Invoice.GetMainContractForId(invoiceRow["contract_id"].ToString().ToInt());
            invoice.SubContract = Invoice.GetSubContractForId(invoiceRow["subcontract_id"].ToString().ToInt(), invoice.MainContract);

            return invoice;
        }

        private void RefreshInvoiceFromDataRow(DataRow invoiceRow, Invoice invoice) {
            // DataRow falls back to a case-insensitive column match, so the mixed casing of names
            // here and below reads the same columns.
            invoice.InvoiceId = invoiceRow["invoice_id"].ToString().ToInt();
            invoice.InvoiceNumber = invoiceRow["INVOICE_NUMBER"].ToString();
            // Field<DateTime?> turns a database null into null instead of throwing.
            invoice.InvoiceDate = invoiceRow.Field<DateTime?>("INVOICE_DATE");

            invoice.InvoiceSum = invoiceRow["invoice_sum"].ToString().ToDecimal();
            invoice.Description = invoiceRow["description"].ToString();
            // A blank type leaves InvoiceType as it was, so a refresh keeps an earlier type.
            if(!string.IsNullOrWhiteSpace(invoiceRow["INVOICE_TYPE"].ToString()))
                invoice.InvoiceType = Invoice.GetInvoiceTypeForCode(invoiceRow["INVOICE_TYPE"].ToString());
        }

        private Invoice GenerateInvoiceFromDataRow(DataRow invoiceRow) {
            if (invoiceRow == null) {
                return null;
            }

            var invoice = new Invoice();
            RefreshInvoiceFromDataRow(invoiceRow, invoice);
            return invoice;
        }

        /// <summary>
        /// Adds parameters in the order of the ? placeholders: invoice_id first for Insert and last
        /// for Update, where it fills the where clause; any other operation text binds only the
        /// seven data columns.
        /// </summary>
        void BindVariables(CommonLibraries.DatabaseManager.DatabaseHandler connection, string operation) {
            if (operation == "Insert") {
                connection.NewParameter(operation, "invoice_id", "number", 0);
            }

            connection.NewParameter(operation, "contract_id", "number", 0);
            connection.NewParameter(operation, "subcontract_id", "number", 0);

            connection.NewParameter(operation, "INVOICE_NUMBER", "varchar2", 255);
            connection.NewParameter(operation, "DESCRIPTION", "varchar2", 4000);
            connection.NewParameter(operation, "INVOICE_DATE", "date", 70);
            connection.NewParameter(operation, "INVOICE_SUM", "decimal", 0);
            connection.NewParameter(operation, "INVOICE_TYPE", "varchar2", 10);


            if (operation == "Update") {
                connection.NewParameter(operation, "invoice_id", "number", 0);
            }
        }

        public void Dispose() {
            if (invoiceDataTable != null) {
                // Setting the field to null lets the getter build a fresh table on next use, so
                // the shared instance stays usable after Dispose.
                invoiceDataTable.Dispose();
                invoiceDataTable = null;
            }
        }
    }
}
