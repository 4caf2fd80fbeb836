/*
 * Reads and writes lease invoices, with their property cost, additional cost and deduction lines,
 * across three pairs of tables: leaout/leaoutdet, leaout_prog/leaoutdet_prog for invoices flagged
 * IsForeCast, and lealog/lealogdet. Without the cache, each save reads any matching rows into
 * empty change tables held in one DataSet and writes that set in a transaction through
 * SaveToDatabase. With the cache, the constructor loads every invoice, detail and person row up
 * front, saves only edit those cached tables using ids from in-memory counters, and the caller
 * must call SaveToDatabase to write them. Fetch methods map rows to LeaseInvoice objects through
 * LeaseInvoiceMappings and fill in details either from the cache or by query.
 * TransferFromGeneratedToLog copies generated invoices into the log tables, marks the related
 * leaseadd and leasesub rows, and deletes the copied rows. Outcomes come back as the string "OK"
 * or an error message rather than as exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using RaldaFen.ExtensionMethods;
using RaldaFen.LeaseInvoicing;
using RaldaFen.LeasingContract;
using RaldaFen.Mappings;
using System.Linq;

namespace RaldaFen.DatabaseHandlers
{
    /// <summary>
    /// Every cache, id counter and staged change lives on the instance. Ids counted and rows staged
    /// by one instance are therefore not seen by another instance.
    /// </summary>
    public class InvoiceDatabaseHandler : IDisposable
    {
        #region Private Fields
        /// <summary>
        /// Holds all lealogdet rows when the cache is loaded. FetchInvoice*Items fall back to this
        /// field for any table name other than leaoutdet and leaoutdet_prog.
        /// </summary>
        private DataTable cachedDataTableLeaseLogDet = null;
        /// <summary>
        /// In cache mode the constructor also puts this table into changedData, so the row edits
        /// made here are what SaveToDatabase writes.
        /// </summary>
        private DataTable cachedDataTableLeaseOutDet = null;
        private DataTable cachedDataTableLeaseOutForeCastDet = null;
        /// <summary>
        /// Filled by PopulateCacheTableLeaseInvoices. FetchAllLeaseLogInvoices also replaces it, in
        /// either mode, with the rows its where clause selects.
        /// </summary>
        private DataTable cachedDataTableLeaseLog = null;
        private DataTable cachedDataTableLeaseOut = null;
        private DataTable cachedDataTableLeaseOutForeCast = null;
        /// <summary>
        /// These four start as empty tables with their database table's schema. One of them stands
        /// in changedData only when the matching cached table was not loaded.
        /// </summary>
        private DataTable leaoutChanges = null;
        private DataTable leaoutdetChanges = null;
        private DataTable leaout_progChanges = null;
        private DataTable leaoutdet_progChanges;
        /// <summary>
        /// Holds only t146person rows whose firma_k is 'INTERN'. It is loaded only with the cache
        /// and read by OurRef.
        /// </summary>
        private DataTable persons;
        /// <summary>
        /// Holds exactly four tables, named leaout, leaoutdet, leaout_prog and leaoutdet_prog.
        /// SaveToDatabase hands each one by name to the HelpClasses write helpers.
        /// </summary>
        private DataSet changedData;
        /// <summary>
        /// Fixed at construction. It decides whether ids come from database sequences or local
        /// counters, and whether saves write at once or wait for SaveToDatabase.
        /// </summary>
        private bool UseCacheTables = false;
        /// <summary>
        /// These hold the next header and detail ids to hand out in cache mode; a value of 0 means
        /// the start value has not been queried. next_leaout_id starts above the highest id found
        /// in leaout and lealog together, so an id moved to the log is not given out again.
        /// </summary>
        private int next_leaout_id = 0;
        private int next_leaout_prog_id = 0;
        private int next_leaoutdet_id = 0;
        private int next_leaoutdet_prog_id = 0;
        /// <summary>
        /// Comma-separated column lists built once by CreateFieldList. An empty string means the
        /// list has not been built yet.
        /// </summary>
        private string logtablesfields = "";
        private string logtablesdetfields = "";
        #endregion

        /// <summary>
        /// Dispose releases nothing. It only sets this flag, and the cached tables stay referenced
        /// by the instance.
        /// </summary>
        private bool disposed = false;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A second call returns early. There is no finalizer, and no unmanaged state is freed
        /// here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;
            disposed = true;
        }

        /// <summary>
        /// The parameterless form runs without the cache, so every save goes to the database
        /// straight away.
        /// </summary>
        public InvoiceDatabaseHandler()
            : this(false)
        {
        }

        /// <summary>
        /// Loads the cache, if asked, before choosing the DataSet members. That way the loaded
        /// tables, not the empty change tables, become the ones SaveToDatabase writes.
        /// </summary>
        public InvoiceDatabaseHandler(bool usecache)
        {
            this.UseCacheTables = usecache;
            this.changedData = new System.Data.DataSet();
            if (usecache)
                this.PopulateCacheTableLeaseInvoices();
            // The change tables are built even in cache mode. There they are left out of
            // changedData and are not used.
            this.leaoutChanges = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaout", "leaout", true);
            this.leaoutdetChanges = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaoutdet", "leaoutdet", true);
            this.leaout_progChanges = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaout_prog", "leaout_prog", true);
            this.leaoutdet_progChanges = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaoutdet_prog", "leaoutdet_prog", true);
            // Each of the four slots takes the cached table when it exists, otherwise the empty
            // change table. The DataSet table names stay leaout, leaoutdet, leaout_prog and
            // leaoutdet_prog in both cases.
            if (cachedDataTableLeaseOut != null)
                changedData.Tables.Add(cachedDataTableLeaseOut);
            else
                changedData.Tables.Add(leaoutChanges);
            if (this.cachedDataTableLeaseOutDet != null)
                changedData.Tables.Add(cachedDataTableLeaseOutDet);
            else
                changedData.Tables.Add(leaoutdetChanges);
            if (cachedDataTableLeaseOutForeCast != null)
                changedData.Tables.Add(cachedDataTableLeaseOutForeCast);
            else
                changedData.Tables.Add(leaout_progChanges);
            if (this.cachedDataTableLeaseOutForeCastDet != null)
                changedData.Tables.Add(cachedDataTableLeaseOutForeCastDet);
            else
                changedData.Tables.Add(leaoutdet_progChanges);
        }

        /// <summary>
        /// With a loaded cache and a nonzero id, it only marks the cached rows deleted and writes
        /// nothing until SaveToDatabase. Otherwise it deletes in the database at once. An id of 0
        /// takes the database path even in cache mode.
        /// </summary>
        public string RemoveFromInvoiceSuggestionTable(int invoiceId)
        {
            string result = "OK";
            if (cachedDataTableLeaseOut != null && invoiceId != 0)
            {
                // Detail rows are handled before the header. DataRow.Delete removes a row still in
                // Added state outright, and marks a loaded row Deleted for the next save.
                DataRow[] drInvoiceDetails = cachedDataTableLeaseOutDet.Select("leaout_id = " + invoiceId.ToString());
                foreach (var rowToDelete in drInvoiceDetails.ToList())
                {
                    rowToDelete.Delete();
                }
                DataRow[] drInvoices = cachedDataTableLeaseOut.Select("leaout_id = " + invoiceId.ToString());
                foreach (var rowToDelete in drInvoices.ToList())
                {
                    rowToDelete.Delete();
                }
            }
            else
            {
                // Detail and header deletes share one transaction, so a failure in either is
                // rolled back together.
                try
                {
                    ActiveDatabase.DatabaseHandler.BeginTransaction();
                    // RunDeleteCommand reports "OK" or a message. Any other text is turned into a
                    // DatabaseException so that the catch below rolls back and returns that
                    // message.
                    result = HelpClasses.RunDeleteCommand("delete from leaoutdet where leaout_id = " + invoiceId);
                    if (result != "OK") throw new DatabaseException(result);
                    result = HelpClasses.RunDeleteCommand("delete from leaout where leaout_id = " + invoiceId);
                    if (result != "OK") throw new DatabaseException(result);
                    ActiveDatabase.DatabaseHandler.Commit();
                }
                catch (DatabaseException ex)
                {
                    // Both catch blocks put the message into the result instead of throwing.
                    // Callers must therefore test for "OK".
                    result = ex.DatabaseMessage;
                    ActiveDatabase.DatabaseHandler.Rollback();
                }
                catch (Exception ex)
                {
                    result = ex.Message;
                    ActiveDatabase.DatabaseHandler.Rollback();
                }
            }
            return result;
        }

        /// <summary>
        /// Mirrors RemoveFromInvoiceSuggestionTable for the forecast pair leaout_prog and
        /// leaoutdet_prog, with the same split between cache and database.
        /// </summary>
        public string RemoveFromInvoiceForecastTable(int invoiceId)
        {
            string result = "OK";
            // Checks only the forecast header cache but then selects from the forecast detail
            // cache. Both are loaded together by PopulateCacheTableLeaseInvoices.
            if (this.cachedDataTableLeaseOutForeCast != null && invoiceId != 0)
            {
                DataRow[] drInvoiceDetails = cachedDataTableLeaseOutForeCastDet.Select("leaout_id = " + invoiceId.ToString());
                foreach (var rowToDelete in drInvoiceDetails.ToList())
                {
                    rowToDelete.Delete();
                }
                DataRow[] drInvoices = cachedDataTableLeaseOutForeCast.Select("leaout_id = " + invoiceId.ToString());
                foreach (var rowToDelete in drInvoices.ToList())
                {
                    rowToDelete.Delete();
                }
            }
            else
            {
                try
                {
                    ActiveDatabase.DatabaseHandler.BeginTransaction();
                    result = HelpClasses.RunDeleteCommand("delete from leaoutdet_prog where leaout_id = " + invoiceId);
                    if (result != "OK") throw new DatabaseException(result);
                    result = HelpClasses.RunDeleteCommand("delete from leaout_prog where leaout_id = " + invoiceId);
                    if (result != "OK") throw new DatabaseException(result);
                    ActiveDatabase.DatabaseHandler.Commit();
                }
                catch (DatabaseException ex)
                {
                    result = ex.DatabaseMessage;
                    ActiveDatabase.DatabaseHandler.Rollback();
                }
                catch (Exception ex)
                {
                    result = ex.Message;
                    ActiveDatabase.DatabaseHandler.Rollback();
                }
            }
            return result;
        }

        /// <summary>
        /// Returns person_t for a person key. Without the cache it runs a query restricted to
        /// firma_k 'INTERN'; with the cache it reads the persons table, which was loaded with the
        /// same filter. A cache miss gives "".
        /// </summary>
        private string OurRef(string person_k)
        {
            // Null becomes "". Single quotes are doubled for both the SQL literal and the
            // DataTable.Select filter, so a key a'b is searched as 'a''b'.
            string escapedPersonKey = (person_k ?? "").Replace("'", "''");
            if (!this.UseCacheTables)
                return HelpClasses.GetDBText("select person_t from t146person where person_k = '" + escapedPersonKey + "' and firma_k = 'INTERN'").ToString();
            var row = persons.Select("person_k = '" + escapedPersonKey + "'");
            if (row.Length > 0)
                return row[0]["person_t"].ToString();
            return "";
        }


        /// <summary>
        /// Gives the invoice a new id, stages its header and detail rows, and drops any forecast
        /// invoice it replaces. Without the cache it then writes everything through SaveToDatabase;
        /// with the cache the caller still has to call SaveToDatabase.
        /// </summary>
        public string SaveInvoiceSuggestions(LeaseInvoice invoiceToBeSaved)
        {
            string result = "OK";
            try
            {
                int id = 0;
                // Without the cache the id comes from the sequence leaout__leaout_id, or from
                // leaout_prog__leaout_id for a forecast invoice.
                if (!UseCacheTables)
                {
                    var tabel_id = "";
                    if (invoiceToBeSaved.IsForeCast)
                        tabel_id = "_prog";
                    id = HelpClasses.NextSequenceId("leaout" + tabel_id + "__leaout_id");
                }
                else if (invoiceToBeSaved.IsForeCast)
                {
                    // The forecast counter is read once, as max(leaout_id) in leaout_prog plus 1,
                    // and then counts up locally. With a max of 120 the ids run 121, 122 and so
                    // on.
                    if (next_leaout_prog_id == 0)
                        next_leaout_prog_id = HelpClasses.GetDBInt("select max(leaout_id) from leaout_prog") + 1;
                    id = next_leaout_prog_id;
                    next_leaout_prog_id++;
                }
                else
                {
                    // This counter starts from the maximum over leaout and lealog together. With
                    // 300 in leaout and 450 in lealog, the first id is 451.
                    if (next_leaout_id == 0)
                        next_leaout_id = HelpClasses.GetDBInt("select max(leaout_id) from (select leaout_id from leaout union all select leaout_id from lealog)") + 1;
                    id = next_leaout_id;
                    next_leaout_id++;
                }
                // InvoiceID is overwritten before staging. If InsertIntoInvoiceDataTables reuses
                // an existing header, the detail rows take that row's leaout_id rather than this
                // id.
                invoiceToBeSaved.InvoiceID = id;
                if (invoiceToBeSaved.IsForeCast)
                {
                    if (cachedDataTableLeaseOutForeCast != null)
                        InsertIntoInvoiceDataTables(invoiceToBeSaved, "leaout_prog", cachedDataTableLeaseOutForeCast, cachedDataTableLeaseOutForeCastDet);
                    else
                        InsertIntoInvoiceDataTables(invoiceToBeSaved, "leaout_prog", leaout_progChanges, leaoutdet_progChanges);
                }
                else
                {
                    if (cachedDataTableLeaseOut != null)
                        InsertIntoInvoiceDataTables(invoiceToBeSaved, "leaout", cachedDataTableLeaseOut, cachedDataTableLeaseOutDet);
                    else
                        InsertIntoInvoiceDataTables(invoiceToBeSaved, "leaout", leaoutChanges, leaoutdetChanges);
                }
                // When the invoice replaces a forecast invoice (InvoiceIDInForeCast nonzero) and
                // the forecast cache exists, the cached forecast detail and header rows are marked
                // deleted, to be written by the next SaveToDatabase.
                if (cachedDataTableLeaseOutForeCast != null && invoiceToBeSaved.InvoiceIDInForeCast != 0)
                {
                    DataRow[] drInvoiceDetails = cachedDataTableLeaseOutForeCastDet.Select("leaout_id = " + invoiceToBeSaved.InvoiceIDInForeCast.ToString());
                    foreach (var rowToDelete in drInvoiceDetails.ToList())
                    {
                        rowToDelete.Delete();
                    }
                    DataRow[] drInvoices = cachedDataTableLeaseOutForeCast.Select("leaout_id = " + invoiceToBeSaved.InvoiceIDInForeCast.ToString());
                    foreach (var rowToDelete in drInvoices.ToList())
                    {
                        rowToDelete.Delete();
                    }
                }
                // Only the uncached path writes here. In cache mode the new rows stay pending in
                // the cached tables.
                if (!UseCacheTables)
                {
                    result = SaveToDatabase();
                    if (result != "OK") throw new DatabaseException(result);
                }
                // Without the forecast cache, the replaced forecast invoice is deleted in its own
                // transaction. This happens only after the save above succeeded, since a failed
                // save throws first. Its result string is not checked.
                if (cachedDataTableLeaseOutForeCast == null && invoiceToBeSaved.InvoiceIDInForeCast != 0)
                    RemoveFromInvoiceForecastTable(invoiceToBeSaved.InvoiceIDInForeCast);
            }
            catch (DatabaseException ex)
            {
                result = ex.DatabaseMessage;
                ActiveDatabase.DatabaseHandler.Rollback();
            }
            catch (Exception ex)
            {
                result = ex.Message;
                ActiveDatabase.DatabaseHandler.Rollback();
            }
            return result;
        }

        /// <summary>
        /// Writes all four changedData tables in one transaction, in the order leaout, leaoutdet,
        /// leaout_prog, leaoutdet_prog. For each table it calls the delete, insert and update
        /// helpers in that order. The first result that is not "OK" stops the run and rolls back.
        /// </summary>
        public string SaveToDatabase()
        {
            string result = "OK";
            try
            {
                ActiveDatabase.DatabaseHandler.BeginTransaction();
                // Calls for header tables pass an extra list naming batch_id, batch_ident and
                // date_run. These are the three columns that the leaout and leaout_prog loads add
                // as null.
                result = HelpClasses.DeleteFromTable(this.changedData, "leaout");
                if (result != "OK") throw new DatabaseException(result);
                result = HelpClasses.InsertIntoTable(this.changedData, "leaout", "leaout", null, new List<string> { "batch_id", "batch_ident", "date_run" });
                if (result != "OK") throw new DatabaseException(result);
                result = HelpClasses.UpdateTable(this.changedData, "leaout", "leaout", null, new List<string> { "batch_id", "batch_ident", "date_run" });
                if (result != "OK") throw new DatabaseException(result);

                // The detail tables use the short helper overloads, with no extra column list.
                result = HelpClasses.DeleteFromTable(this.changedData, "leaoutdet");
                if (result != "OK") throw new DatabaseException(result);
                result = HelpClasses.InsertIntoTable(this.changedData, "leaoutdet");
                if (result != "OK") throw new DatabaseException(result);
                result = HelpClasses.UpdateTable(this.changedData, "leaoutdet");
                if (result != "OK") throw new DatabaseException(result);

                result = HelpClasses.DeleteFromTable(this.changedData, "leaout_prog");
                if (result != "OK") throw new DatabaseException(result);
                result = HelpClasses.InsertIntoTable(this.changedData, "leaout_prog", "leaout_prog", null, new List<string> { "batch_id", "batch_ident", "date_run" });
                if (result != "OK") throw new DatabaseException(result);
                result = HelpClasses.UpdateTable(this.changedData, "leaout_prog", "leaout_prog", null, new List<string> { "batch_id", "batch_ident", "date_run" });
                if (result != "OK") throw new DatabaseException(result);

                result = HelpClasses.DeleteFromTable(this.changedData, "leaoutdet_prog");
                if (result != "OK") throw new DatabaseException(result);
                result = HelpClasses.InsertIntoTable(this.changedData, "leaoutdet_prog");
                if (result != "OK") throw new DatabaseException(result);
                result = HelpClasses.UpdateTable(this.changedData, "leaoutdet_prog");
                if (result != "OK") throw new DatabaseException(result);
                // Everything is committed only after all twelve helper calls have reported "OK".
                ActiveDatabase.DatabaseHandler.Commit();
                // Without the cache the change tables are emptied for the next save. In cache mode
                // the set holds the cached tables themselves, whose rows the save has marked saved,
                // so they are kept for later fetches and saves.
                if (!UseCacheTables)
                    this.changedData.Clear();
            }
            catch (DatabaseException ex)
            {
                result = ex.DatabaseMessage;
                ActiveDatabase.DatabaseHandler.Rollback();
            }
            catch (Exception ex)
            {
                result = ex.Message;
                ActiveDatabase.DatabaseHandler.Rollback();
            }
            return result;
        }

        /// <summary>
        /// Stages one header row and its detail rows into the given pair of tables, keyed on
        /// lealease_id, ecorep_id, year and period. Without the cache it first pulls the matching
        /// database header into the table. An existing row is updated; otherwise a new row is
        /// added.
        /// </summary>
        public void InsertIntoInvoiceDataTables(LeaseInvoice invoiceToBeSaved, string tablename, DataTable leaout, DataTable leaoutdet)
        {
            // Only rows with inv_type 'F' and a credit_flag of null or 0 are loaded. Rows already
            // staged in the change table by an earlier save stay in it and can also match below.
            if (!UseCacheTables && invoiceToBeSaved.LeaseContract.Lealease_id.ToString().Length > 0 && invoiceToBeSaved.InvoicingYear.ToString().Length > 0 && invoiceToBeSaved.InvoicingPeriod.ToString().Length > 0 && invoiceToBeSaved.InvoiceCustomer.EcoRepID.ToString().Length > 0)
                HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref leaout, "select * from " + tablename + " where inv_type = 'F' and " + isyDBC.isyNvl("credit_flag", "0") + " = 0 and lealease_id = " + invoiceToBeSaved.LeaseContract.Lealease_id.ToString() + " and ecorep_id = " + invoiceToBeSaved.InvoiceCustomer.EcoRepID.ToString() + " and year = " + invoiceToBeSaved.InvoicingYear.ToString() + " and period = " + invoiceToBeSaved.InvoicingPeriod.ToString());
            // In cache mode this Select searches every cached header, whatever its inv_type or
            // credit_flag. With several matches, the first one is taken.
            DataRow[] drcheck = leaout.Select("lealease_id = " + invoiceToBeSaved.LeaseContract.Lealease_id.ToString() + " and ecorep_id = " + invoiceToBeSaved.InvoiceCustomer.EcoRepID.ToString() + " and year = " + invoiceToBeSaved.InvoicingYear.ToString() + " and period = " + invoiceToBeSaved.InvoicingPeriod.ToString());
            DataRow dr = null;
            if (drcheck.Length > 0)
            {
                dr = drcheck[0];
            }
            else
            {
                // A new row is added before its cells are set, so it is in Added state. Only a new
                // row gets leaout_id and, when BatchNumber is nonzero, the three batch columns.
                dr = leaout.NewRow();
                leaout.Rows.Add(dr);
                dr.SetDataCell("leaout_id", invoiceToBeSaved.InvoiceID);
                if (invoiceToBeSaved.BatchNumber != 0)
                {
                    dr.SetDataCell("batch_id", invoiceToBeSaved.BatchNumber);
                    dr.SetDataCell("batch_ident", invoiceToBeSaved.BatchIdentification);
                    dr.SetDataCell("date_run", invoiceToBeSaved.BatchRunDate);
                }
            }
            // The fields from here on are set on new and reused rows alike, so a reused header
            // takes every value from the invoice being saved.
            dr.SetDataCell("date_due", invoiceToBeSaved.DueDate);
            dr.SetDataCell("inv_type", invoiceToBeSaved.InvoiceType);
            dr.SetDataCell("lealease_id", invoiceToBeSaved.LeaseContract.Lealease_id);
            dr.SetDataCell("ecocompany_code", invoiceToBeSaved.LeaseContract.CompanyCode);
            dr.SetDataCell("description", invoiceToBeSaved.LeaseContract.Description);
            dr.SetDataCell("ecorep_id", invoiceToBeSaved.InvoiceCustomer.EcoRepID);
            dr.SetDataCell("repaddress_id", invoiceToBeSaved.InvoiceCustomer.AddressID);
            // our_ref holds the person_t text that OurRef resolves from the contract's CaseWorker
            // key, not the key itself.
            dr.SetDataCell("our_ref", this.OurRef(invoiceToBeSaved.LeaseContract.CaseWorker));
            dr.SetDataCell("your_ref", invoiceToBeSaved.YourReference);
            dr.SetDataCell("credit_flag", invoiceToBeSaved.IsCreditInvoice);
            dr.SetDataCell("credit_leaout_id", invoiceToBeSaved.CreditInvoiceID);
            dr.SetDataCell("check_flag", invoiceToBeSaved.IsChecked);
            dr.SetDataCell("check_id", invoiceToBeSaved.CheckedBy);
            dr.SetDataCell("check_date", invoiceToBeSaved.CheckedDate);
            dr.SetDataCell("errormessage", invoiceToBeSaved.ErrorMessage);
            dr.SetDataCell("leafreq_type", invoiceToBeSaved.LeaseContract.LeaFreqType);
            dr.SetDataCell("gen_month", invoiceToBeSaved.InvoicingMonth);
            dr.SetDataCell("partly_invoiced", invoiceToBeSaved.IsRentalPartlyInvoicedDuringInvoicePeriod);
            dr.SetDataCell("period", invoiceToBeSaved.InvoicingPeriod);
            dr.SetDataCell("total_amount", invoiceToBeSaved.TotalInvoiceAmount);
            dr.SetDataCell("year", invoiceToBeSaved.InvoicingYear);
            dr.SetDataCell("lease_ident", invoiceToBeSaved.LeaseContract.LeaseIdent);
            dr.SetDataCell("period_text", invoiceToBeSaved.PeriodName);
            dr.SetDataCell("note", invoiceToBeSaved.LeaseContract.Note);
            dr.SetDataCell("inv_period_from", invoiceToBeSaved.InvoiceDateFrom);
            dr.SetDataCell("inv_period_to", invoiceToBeSaved.InvoiceDateTo);
            dr.SetDataCell("your_orderer", invoiceToBeSaved.LeaseContract.YourOrderer);

            // The three item lists must be non-null, because Count is read directly. The detail
            // rows take the header's stored leaout_id as a string.
            if (invoiceToBeSaved.InvoicePropertyCostItems.Count > 0)
                this.AddInvoicePropertyDetailRow(leaoutdet, invoiceToBeSaved, dr["leaout_id"].ToString());
            if (invoiceToBeSaved.InvoiceAdditionalCostItems.Count > 0)
                this.AddInvoiceAdditionalCostsDetailRow(leaoutdet, invoiceToBeSaved, dr["leaout_id"].ToString());
            if (invoiceToBeSaved.InvoiceDeductionItems.Count > 0)
                this.AddInvoiceDeductionsDetailRow(leaoutdet, invoiceToBeSaved, dr["leaout_id"].ToString());
        }

        /// <summary>
        /// In cache mode, detail ids come from an in-memory counter per table, started at
        /// max(leaoutdet_id) + 1 on first use; for leaoutdet the max also counts the log's
        /// lealogdet, where the rows are moved later. With max 57 the ids run 58, 59 and so on. A
        /// counter of 0 means it has not been read yet.
        /// </summary>
        private int GetNextDetailId(bool isforecast)
        {
            int id = 0;
            if (isforecast)
            {
                if (next_leaoutdet_prog_id == 0)
                    next_leaoutdet_prog_id = HelpClasses.GetDBInt("select max(leaoutdet_id) from leaoutdet_prog") + 1;
                id = next_leaoutdet_prog_id;
                next_leaoutdet_prog_id++;
            }
            else
            {
                if (next_leaoutdet_id == 0)
                    next_leaoutdet_id = HelpClasses.GetDBInt("select max(leaoutdet_id) from (select leaoutdet_id from leaoutdet union all select leaoutdet_id from lealogdet)") + 1;
                id = next_leaoutdet_id;
                next_leaoutdet_id++;
            }
            return id;
        }

        /// <summary>
        /// For each item with IsInvoiceAble set, finds or creates one leaoutdet row with
        /// leasedet_type 'leasepro' and leasedet_id equal to the item's LeaseProID. It then sets
        /// the property codes and the shared cost fields.
        /// </summary>
        private void AddInvoicePropertyDetailRow(DataTable leaoutdet, LeaseInvoice invoiceToBeSaved, string leaoutId)
        {
            string tabelName = leaoutdet.TableName.ToLower();
            foreach (InvoicePropertyCostItem propertycostitem in invoiceToBeSaved.InvoicePropertyCostItems)
            {
                if (!propertycostitem.IsInvoiceAble)
                    continue;
                // The row count before the load tells whether the database query added a matching
                // row. For example, 5 rows before and 6 after means a match was loaded and is then
                // looked up.
                int dtlen = leaoutdet.Rows.Count;
                if (!UseCacheTables)
                    HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref leaoutdet, "select * from " + tabelName + " where leaout_id = " + leaoutId + " and leasedet_type = 'leasepro' and leasedet_id = " + propertycostitem.LeaseProID.ToString());
                DataRow dr = null;
                // In cache mode no load happens, so the count cannot grow and a new row is created
                // each time. This Select filters on type and id only, not on leaout_id, and takes
                // the first match.
                if (leaoutdet.Rows.Count > dtlen)
                {
                    var drdets = leaoutdet.Select("leasedet_type = 'leasepro' and leasedet_id = " + propertycostitem.LeaseProID.ToString());
                    if (drdets.Length > 0)
                        dr = drdets[0];
                }
                // A new row gets its leaout_id and a leaoutdet_id. In cache mode the id comes from
                // GetNextDetailId; otherwise it comes from a sequence named after the table, such
                // as leaoutdet_prog__leaoutdet_id.
                if (dr == null)
                {
                    dr = leaoutdet.NewRow();
                    dr.SetDataCell("leaout_id", leaoutId);
                    if (UseCacheTables)
                        dr.SetDataCell("leaoutdet_id", GetNextDetailId(invoiceToBeSaved.IsForeCast));
                    else
                        dr.SetDataCell("leaoutdet_id", HelpClasses.NextSequenceId(tabelName + "__leaoutdet_id"));
                    leaoutdet.Rows.Add(dr);
                }
                // The type and id are written on found rows as well as new ones, followed by the
                // eight property location codes.
                dr.SetDataCell("leasedet_id", propertycostitem.LeaseProID);
                dr.SetDataCell("leasedet_type", "leasepro");
                dr.SetDataCell("pro_code", propertycostitem.ProCode);
                dr.SetDataCell("probld_code", propertycostitem.ProBldCode);
                dr.SetDataCell("proland_code", propertycostitem.ProLandCode);
                dr.SetDataCell("proground_code", propertycostitem.ProGroundCode);
                dr.SetDataCell("probldfloor_code", propertycostitem.ProBldFloorCode);
                dr.SetDataCell("probldflat_code", propertycostitem.ProBldFlatCode);
                dr.SetDataCell("probldzone_code", propertycostitem.ProBldZoneCode);
                dr.SetDataCell("probldrom_code", propertycostitem.ProBldRoomCode);
                // SetLeaOutDetFields fills the cost and accounting columns that all three detail
                // kinds share.
                SetLeaOutDetFields(invoiceToBeSaved, propertycostitem, dr);
            }
        }

        /// <summary>
        /// Same find-or-create pattern as AddInvoicePropertyDetailRow, for additional cost items
        /// with leasedet_type 'leaseadd' keyed by LeaseAddID. There are no property codes to set.
        /// </summary>
        private void AddInvoiceAdditionalCostsDetailRow(DataTable leaoutdet, LeaseInvoice invoiceToBeSaved, string leaoutId)
        {
            string tabelName = leaoutdet.TableName.ToLower();
            foreach (InvoiceAdditionalCostItem additionalcostitem in invoiceToBeSaved.InvoiceAdditionalCostItems)
            {
                if (!additionalcostitem.IsInvoiceAble)
                    continue;
                int dtlen = leaoutdet.Rows.Count;
                if (!UseCacheTables)
                    HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref leaoutdet, "select * from " + tabelName + " where leaout_id = " + leaoutId + " and leasedet_type = 'leaseadd' and leasedet_id = " + additionalcostitem.LeaseAddID.ToString());
                DataRow dr = null;
                if (leaoutdet.Rows.Count > dtlen)
                {
                    var drdets = leaoutdet.Select("leasedet_type = 'leaseadd' and leasedet_id = " + additionalcostitem.LeaseAddID.ToString());
                    if (drdets.Length > 0)
                        dr = drdets[0];
                }
                if (dr == null)
                {
                    dr = leaoutdet.NewRow();
                    dr.SetDataCell("leaout_id", leaoutId);
                    if (UseCacheTables)
                        dr.SetDataCell("leaoutdet_id", GetNextDetailId(invoiceToBeSaved.IsForeCast));
                    else
                        dr.SetDataCell("leaoutdet_id", HelpClasses.NextSequenceId(tabelName + "__leaoutdet_id"));
                    leaoutdet.Rows.Add(dr);
                }
                dr.SetDataCell("leasedet_id", additionalcostitem.LeaseAddID);
                dr.SetDataCell("leasedet_type", "leaseadd");
                SetLeaOutDetFields(invoiceToBeSaved, additionalcostitem, dr);
            }
        }

        /// <summary>
        /// Same find-or-create pattern for deduction items with leasedet_type 'leasesub' keyed by
        /// LeaseSubID.
        /// </summary>
        private void AddInvoiceDeductionsDetailRow(DataTable leaoutdet, LeaseInvoice invoiceToBeSaved, string leaoutId)
        {
            string tabelName = leaoutdet.TableName.ToLower();
            foreach (InvoiceDeductionItem deductionItem in invoiceToBeSaved.InvoiceDeductionItems)
            {
                if (!deductionItem.IsInvoiceAble)
                    continue;
                int dtlen = leaoutdet.Rows.Count;
                if (!UseCacheTables)
                    HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref leaoutdet, "select * from " + tabelName + " where leaout_id = " + leaoutId + " and leasedet_type = 'leasesub' and leasedet_id = " + deductionItem.LeaseSubID.ToString());
                DataRow dr = null;
                if (leaoutdet.Rows.Count > dtlen)
                {
                    var drdets = leaoutdet.Select("leasedet_type = 'leasesub' and leasedet_id = " + deductionItem.LeaseSubID.ToString());
                    if (drdets.Length > 0)
                        dr = drdets[0];
                }
                if (dr == null)
                {
                    dr = leaoutdet.NewRow();
                    dr.SetDataCell("leaout_id", leaoutId);
                    if (UseCacheTables)
                        dr.SetDataCell("leaoutdet_id", GetNextDetailId(invoiceToBeSaved.IsForeCast));
                    else
                        dr.SetDataCell("leaoutdet_id", HelpClasses.NextSequenceId(tabelName + "__leaoutdet_id"));
                    leaoutdet.Rows.Add(dr);
                }
                dr.SetDataCell("leasedet_id", deductionItem.LeaseSubID);
                dr.SetDataCell("leasedet_type", "leasesub");
                SetLeaOutDetFields(invoiceToBeSaved, deductionItem, dr);
            }
        }

        /// <summary>
        /// Copies the CostItem values common to property, additional cost and deduction lines.
        /// date_due comes from the invoice, so every line repeats the header's due date.
        /// </summary>
        private void SetLeaOutDetFields(LeaseInvoice invoiceToBeSaved, CostItem costitem, DataRow drleaoutdet)
        {
            drleaoutdet.SetDataCell("description", costitem.CostItemAddDescription);
            drleaoutdet.SetDataCell("leaadd_id", costitem.CostCategory);
            drleaoutdet.SetDataCell("add_description", costitem.CostCategoryDescription);
            drleaoutdet.SetDataCell("date_from", costitem.FromDate);
            drleaoutdet.SetDataCell("date_to", costitem.ToDate);
            drleaoutdet.SetDataCell("date_due", invoiceToBeSaved.DueDate);
            drleaoutdet.SetDataCell("cost_unit", costitem.CostPrUnit);
            drleaoutdet.SetDataCell("cost_sq", costitem.CostPrArea);
            drleaoutdet.SetDataCell("cost_month", costitem.CostPrMonth);
            drleaoutdet.SetDataCell("cost_year", costitem.CostPrYear);
            drleaoutdet.SetDataCell("area", costitem.Area);
            // det_amount takes the rounded period cost and det_amount_correction the rounded
            // corrected cost. Both are stored rounded.
            drleaoutdet.SetDataCell("det_amount", costitem.CostForPeriodRounded);
            drleaoutdet.SetDataCell("det_amount_correction", costitem.CorrectedCostForPeriodRounded);
            drleaoutdet.SetDataCell("note", costitem.Note);
            drleaoutdet.SetDataCell("ecocost_code", costitem.CostCenter);
            drleaoutdet.SetDataCell("credit_ecoact_code", costitem.CostAccount);
            drleaoutdet.SetDataCell("credit_ecoorg_code", costitem.CostOrg);
            drleaoutdet.SetDataCell("credit_ecoserv_code", costitem.CostService);
            drleaoutdet.SetDataCell("article", costitem.CostArticle);
            drleaoutdet.SetDataCell("credit_invvat_code", costitem.InvVatCode);
            drleaoutdet.SetDataCell("prosj_ref", costitem.ProjectCode);
            drleaoutdet.SetDataCell("detaildescription", costitem.CostItemDetailDescription);
        }

        /// <summary>
        /// Builds, once per instance, the column lists shared by the generated and log tables. Each
        /// list keeps the column names of LEAOUT (or LEAOUTDET) that also appear in LEALOG (or
        /// LEALOGDET). For example, a, b, c against b, c, d gives "b, c".
        /// </summary>
        private void CreateFieldList()
        {
            // Only the header list is tested. Once it is non-empty, later calls skip both queries
            // and reuse both lists.
            if (this.logtablesfields.Length == 0)
            {
                // column_id is converted to text in SQL, so the rows below can read it with
                // Field<string>.
                var lealogfields = HelpClasses.GetDataTable("select " + isyDBC.isyNumberToString("column_id") + " column_id, column_name from isyfdvtabcolumns where table_name = 'LEAOUT' order by column_id");
                var leoutfields = HelpClasses.GetDataTable("select " + isyDBC.isyNumberToString("column_id") + " column_id, column_name from isyfdvtabcolumns where table_name = 'LEALOG' order by column_id");
                var lealogdetfields = HelpClasses.GetDataTable("select " + isyDBC.isyNumberToString("column_id") + " column_id, column_name from isyfdvtabcolumns where table_name = 'LEAOUTDET' order by column_id");
                var leoutdetfields = HelpClasses.GetDataTable("select " + isyDBC.isyNumberToString("column_id") + " column_id, column_name from isyfdvtabcolumns where table_name = 'LEALOGDET' order by column_id");
                if (lealogfields != null && leoutfields != null)
                {
                    // ToDictionary keys on column_id and would throw ArgumentException on a
                    // duplicate. Membership is then tested on the column names, which are the
                    // values.
                    var tablecolumns2 = lealogfields.AsEnumerable().Select(tablefields => new { id = tablefields.Field<string>("column_id"), columnName = tablefields.Field<string>("column_name") }).AsEnumerable().ToDictionary(k => k.id, v => v.columnName);
                    var tablecolumns = leoutfields.AsEnumerable().Select(tablefields => new { id = tablefields.Field<string>("column_id"), columnName = tablefields.Field<string>("column_name") }).AsEnumerable().ToDictionary(k => k.id, v => v.columnName);
                    foreach (string key in tablecolumns2.Keys)
                    {
                        if (tablecolumns.ContainsValue(tablecolumns2[key]))
                            this.logtablesfields = this.logtablesfields + ", " + tablecolumns2[key];
                    }
                    // Each name was appended with a leading ", ", so the first comma and space are
                    // trimmed off. For example, ", b, c" becomes "b, c".
                    this.logtablesfields = this.logtablesfields.TrimStart(',').TrimStart(' ');
                }
                if (lealogdetfields != null && leoutdetfields != null)
                {
                    var tablecolumns2 = lealogdetfields.AsEnumerable().Select(tablefields => new { id = tablefields.Field<string>("column_id"), columnName = tablefields.Field<string>("column_name") }).AsEnumerable().ToDictionary(k => k.id, v => v.columnName);
                    var tablecolumns = leoutdetfields.AsEnumerable().Select(tablefields => new { id = tablefields.Field<string>("column_id"), columnName = tablefields.Field<string>("column_name") }).AsEnumerable().ToDictionary(k => k.id, v => v.columnName);
                    foreach (string key in tablecolumns2.Keys)
                    {
                        if (tablecolumns.ContainsValue(tablecolumns2[key]))
                            this.logtablesdetfields = this.logtablesdetfields + ", " + tablecolumns2[key];
                    }
                    this.logtablesdetfields = this.logtablesdetfields.TrimStart(',').TrimStart(' ');
                }
            }
        }

        /// <summary>
        /// Inside one transaction: copies leaout rows matching where into lealog with batch data,
        /// copies their leaoutdet rows into lealogdet, marks the referenced leaseadd and leasesub
        /// rows, then deletes the copied rows. where is raw SQL on leaout columns, and batch_id is
        /// spliced in unquoted.
        /// </summary>
        public string TransferFromGeneratedToLog(string where, string batch_id, string batch_ident)
        {
            string result = "OK";
            try
            {
                ActiveDatabase.DatabaseHandler.BeginTransaction();
                // The field lists must exist before the insert texts are built, because both
                // statements repeat them for the target and source columns.
                this.CreateFieldList();

                // lealog receives batch_id, the quote-doubled batch_ident and the database sysdate
                // ahead of the shared columns.
                string insert1 = "insert into lealog (batch_id, batch_ident, date_run, " + this.logtablesfields + ") " +
                    "(select " + batch_id + ", '" + (batch_ident ?? "").Replace("'", "''") + "', sysdate, " + this.logtablesfields + " from leaout where " + where + ")";
                // A detail row is copied when its header matches where. The header is still
                // present in leaout at this point.
                string insert2 = "insert into lealogdet (" + this.logtablesdetfields + ") " +
                    "(select " + this.logtablesdetfields + " from leaoutdet where exists (select 1 from leaout where leaoutdet.leaout_id = leaout.leaout_id and " + where + "))";
                // Both inserts run before any delete, because the deletes remove the rows being
                // copied. The updates need the new lealog rows for this batch_id.
                result = HelpClasses.RunInsertCommand(insert1);
                if (result != "OK") throw new DatabaseException(result);
                result = HelpClasses.RunInsertCommand(insert2);
                if (result != "OK") throw new DatabaseException(result);
                // Sets fakturert to 'J', fakturert_av to the current user and fakturert_dato to
                // sysdate on each leaseadd row that a lealogdet 'leaseadd' line of this batch_id
                // points to. Headers with credit_flag -1 are excluded, a null flag counting as 0.
                // The match covers every lealog header with this batch_id, including ones from
                // earlier calls.
                string updatesql = "update leaseadd set fakturert = 'J', fakturert_av = '" + cStartData.JTUser + "', fakturert_dato = sysdate " +
                    "where exists (select 1 from lealog inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id where " + isyDBC.isyNvl("lealog.credit_flag", "0") + " <> - 1 and lealogdet.leasedet_type = 'leaseadd' and lealogdet.leasedet_id = leaseadd.leaseadd_id and lealog.batch_id = " + batch_id + ")";
                result = HelpClasses.RunUpdateCommand(updatesql);
                if (result != "OK") throw new DatabaseException(result);
                // Replacing every "leaseadd" turns the same text into the leasesub update: the
                // table, the leasesub_id column and the 'leasesub' detail type.
                result = HelpClasses.RunUpdateCommand(updatesql.Replace("leaseadd", "leasesub"));
                if (result != "OK") throw new DatabaseException(result);
                string deletesql2 = "delete from leaout where " + where;
                // Details are deleted first because their delete finds them through their leaout
                // header and the same where. Deleting headers first would leave that subquery
                // matching nothing.
                result = HelpClasses.RunDeleteCommand("delete from leaoutdet where exists (select 1 from leaout where leaoutdet.leaout_id = leaout.leaout_id and " + where + ")");
                if (result != "OK") throw new DatabaseException(result);
                result = HelpClasses.RunDeleteCommand(deletesql2);
                if (result != "OK") throw new DatabaseException(result);
                ActiveDatabase.DatabaseHandler.Commit();
            }
            catch (DatabaseException ex)
            {
                result = ex.DatabaseMessage;
                ActiveDatabase.DatabaseHandler.Rollback();
            }
            catch (Exception ex)
            {
                result = ex.Message;
                ActiveDatabase.DatabaseHandler.Rollback();
            }
            return result;
        }



        /// <summary>
        /// Transfers every generated invoice of one contract. The result string from
        /// TransferFromGeneratedToLog is not returned.
        /// </summary>
        public void TransferInvoicesForContractToLog(int in_lealease_id, int v_batch_id, string v_batch_ident)
        {
            string where = "leaout.lealease_id = " + in_lealease_id;
            TransferFromGeneratedToLog(where, v_batch_id.ToString(), v_batch_ident);
        }

        /// <summary>
        /// Uses the cache only when the generated, log and forecast header caches are all loaded;
        /// otherwise it queries the database. A leaseId of 0 means every contract.
        /// </summary>
        public List<LeaseInvoice> FetchLeaseInvoices(int leaseId)
        {
            // FetchAllLeaseLogInvoices can fill the log cache even without cache mode. The other
            // two must also be present for this path.
            if (cachedDataTableLeaseOut != null && cachedDataTableLeaseLog != null && cachedDataTableLeaseOutForeCast != null)
            {
                if (leaseId == 0)
                    return FetchAllLeaseInvoicesFromCache();
                else
                    return FetchLeaseInvoicesFromCache(leaseId);
            }
            return FetchLeaseInvoicesFromDatabase(leaseId);
        }

        /// <summary>
        /// Returns invoices from leaout, then lealog, then leaout_prog. The IsInInvoiceLog and
        /// IsForeCast flags are set from the source table, and details are read from the matching
        /// detail table name.
        /// </summary>
        public List<LeaseInvoice> FetchAllLeaseInvoicesFromCache()
        {
            List<LeaseInvoice> invoices = new List<LeaseInvoice>();
            var leaseMappings = LeaseInvoiceMappings.LeaseInvoiceMapping();
            foreach (var invoice in cachedDataTableLeaseOut.ToList<LeaseInvoice>(leaseMappings))
            {
                invoice.IsInDatabase = true;
                invoice.IsInInvoiceLog = false;
                invoice.IsForeCast = false;
                this.FetchInvoiceDetails(invoice, "leaoutdet");
                invoices.Add(invoice);
            }
            var invMappings = LeaseInvoiceMappings.LeaseInvoiceMapping();
            foreach (var invoice in cachedDataTableLeaseLog.ToList<LeaseInvoice>(invMappings))
            {
                invoice.IsInDatabase = true;
                invoice.IsInInvoiceLog = true;
                invoice.IsForeCast = false;
                this.FetchInvoiceDetails(invoice, "lealogdet");
                invoices.Add(invoice);
            }
            var mapping = LeaseInvoiceMappings.LeaseInvoiceMapping();
            foreach (var invoice in cachedDataTableLeaseOutForeCast.ToList<LeaseInvoice>(mapping))
            {
                invoice.IsInDatabase = true;
                invoice.IsInInvoiceLog = false;
                invoice.IsForeCast = true;
                this.FetchInvoiceDetails(invoice, "leaoutdet_prog");
                invoices.Add(invoice);
            }
            return invoices;
        }

        /// <summary>
        /// whereClause is appended directly after "select * from lealog ", so it must be empty or
        /// start with where. The loaded table replaces cachedDataTableLeaseLog. Each invoice is
        /// then filled with details, contract, property addresses, type label and customer number.
        /// </summary>
        public List<LeaseInvoice> FetchAllLeaseLogInvoices(string whereClause)
        {
            // Read once per call and shared by every invoice below, so codes added for one invoice
            // stay for the next.
            var invoiceTypes = GetInvoiceTypeDescription();
            List<LeaseInvoice> invoices = new List<LeaseInvoice>();
            var mapping = LeaseInvoiceMappings.LeaseInvoiceMapping();
            // This assignment replaces the log cache that FetchLeaseInvoices and
            // FetchLeaseInvoicesFromCache read from.
            cachedDataTableLeaseLog = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "lealog", "lealog", true);
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref cachedDataTableLeaseLog, "select * from lealog " + whereClause);
            foreach (LeaseInvoice invoice in cachedDataTableLeaseLog.ToList<LeaseInvoice>(mapping))
            {
                this.FetchInvoiceDetails(invoice, "lealogdet");

                var leaseContract = LeaseContractHandler.FetchLeaseContract(invoice.ContractId);
                invoice.LeaseContract = leaseContract;

                // Property object addresses are filled only when the item list exists. The fetched
                // objects are also stored on the contract.
                if (invoice.InvoicePropertyCostItems != null)
                {
                    // Fill in address of propertyobject
                    var propertyObjects = LeasePropertyObjectHandler.FetchLeaseContractObjects(leaseContract.Lealease_id);
                    invoice.LeaseContract.LeaseContractLeaseObjects = propertyObjects;
                    SetAddressOfPropertyObjects(invoice.InvoicePropertyCostItems, propertyObjects);
                }

                // A code missing from the table is added mapped to itself, so the lookup cannot
                // fail and the raw code is kept. For example, an unknown code X stays X.
                if (invoice.InvoiceType != null)
                {
                    if (!invoiceTypes.Keys.Contains(invoice.InvoiceType))
                       invoiceTypes.Add(invoice.InvoiceType,invoice.InvoiceType);
                    invoice.InvoiceType = invoiceTypes[invoice.InvoiceType];
                }
                // The customer number is looked up only when FetchInvoiceDetails produced a
                // customer.
                if (invoice.InvoiceCustomer != null)
                {
                    invoice.InvoiceCustomer.CustomerNumber = GetCustomerNumberForInvoice(invoice);

                }
                invoices.Add(invoice);

            }
            return invoices;
        }

        /// <summary>
        /// Returns rep_ident from ecorep for the invoice's CustomerId, or an empty string when
        /// there is no InvoiceCustomer.
        /// </summary>
        private string GetCustomerNumberForInvoice(LeaseInvoice invoice)
        {
            string customerNumber = string.Empty;
            if (invoice.InvoiceCustomer != null)
            {
                // The key is CustomerId from the invoice row, not the EcoRepID of the fetched
                // customer object.
                string sql = "Select rep_ident from ecorep where ecorep_id = " + invoice.CustomerId;
                customerNumber = HelpClasses.GetDBText(ActiveDatabase.DatabaseHandler, sql).ToString();

            }
            return customerNumber;
        }

        /// <summary>
        /// Builds the code-to-label map from programtekster text of the form VALUES=codes,labels.
        /// The codes and labels are ';'-separated and paired by position. For example,
        /// VALUES=A;B,First;Second gives A to First and B to Second.
        /// </summary>
        private Dictionary<string,string> GetInvoiceTypeDescription()
        {
            Dictionary<string, string> invoiceTypes = new Dictionary<string, string>();
            string sql = "Select tekst_no from programtekster where kode = 'ONE_TIME_INVOICE'";
            // The text must contain a comma and at least as many labels as codes, or the indexing
            // below fails. A repeated code makes Dictionary.Add throw.
            string invoicevalues = HelpClasses.GetDBText(ActiveDatabase.DatabaseHandler, sql).ToString().Replace("VALUES=", "");
            var invoicevaluestring = invoicevalues.Split(',');
            // Only the first two comma-separated parts are read, so text after a second comma is
            // ignored.
            var validVesults = invoicevaluestring[0].Split(';');
            var validLabels = invoicevaluestring[1].Split(';');
            for (int i = 0; i < validVesults.Length; i++)
            {
                invoiceTypes.Add(validVesults[i], validLabels[i]);
            }
            return invoiceTypes;
        }
        /// <summary>
        /// Sets the address of the property objects from contractobjects
        /// </summary>
        private void SetAddressOfPropertyObjects(List<InvoicePropertyCostItem> invoicePropertyCostItems, List<LeasePropertyObject> leasePropertyObjects)
        {
            // Each item takes the address of the first property object with the same LeaseProID.
            // Items without a match keep their current address.
            foreach (var invoicePropertyCostItem in invoicePropertyCostItems)
            {
                var currentPropertyObject = leasePropertyObjects.Find(item => item.LeaseProID == invoicePropertyCostItem.LeaseProID);
                if (currentPropertyObject != null)
                    invoicePropertyCostItem.Address = currentPropertyObject.Address;
            }
        }

        /// <summary>
        /// Same as FetchAllLeaseInvoicesFromCache, restricted to rows whose lealease_id equals
        /// leaseId, taken from each of the three header caches in the same order.
        /// </summary>
        public List<LeaseInvoice> FetchLeaseInvoicesFromCache(int leaseId)
        {
            List<LeaseInvoice> invoices = new List<LeaseInvoice>();
            // An unknown leaseId matches nothing in any cache and gives an empty list.
            DataRow[] dtInvoices = cachedDataTableLeaseOut.Select("lealease_id  = " + leaseId.ToString());
            if (dtInvoices.Length > 0)
            {
                var leaseMappings = LeaseInvoiceMappings.LeaseInvoiceMapping();
                foreach (var invoice in dtInvoices.ToList<LeaseInvoice>(leaseMappings))
                {
                    invoice.IsInDatabase = true;
                    invoice.IsInInvoiceLog = false;
                    invoice.IsForeCast = false;
                    this.FetchInvoiceDetails(invoice, "leaoutdet");
                    invoices.Add(invoice);
                }
            }
            var invoicesInLog = cachedDataTableLeaseLog.Select("lealease_id  = " + leaseId.ToString());
            if (invoicesInLog.Length > 0)
            {
                var invMappings = LeaseInvoiceMappings.LeaseInvoiceMapping();
                foreach (var invoice in invoicesInLog.ToList<LeaseInvoice>(invMappings))
                {
                    invoice.IsInDatabase = true;
                    invoice.IsInInvoiceLog = true;
                    invoice.IsForeCast = false;
                    this.FetchInvoiceDetails(invoice, "lealogdet");
                    invoices.Add(invoice);
                }
            }
            var invoicesInForeCast = cachedDataTableLeaseOutForeCast.Select("lealease_id  = " + leaseId.ToString());
            if (invoicesInForeCast.Length > 0)
            {
                var mapping = LeaseInvoiceMappings.LeaseInvoiceMapping();
                foreach (var invoice in invoicesInForeCast.ToList<LeaseInvoice>(mapping))
                {
                    invoice.IsInDatabase = true;
                    invoice.IsInInvoiceLog = false;
                    invoice.IsForeCast = true;
                    this.FetchInvoiceDetails(invoice, "leaoutdet_prog");
                    invoices.Add(invoice);
                }

            }
            return invoices;
        }

        /// <summary>
        /// Database counterpart of FetchLeaseInvoicesFromCache. It loads the three header tables
        /// through FetchOneContractFromDatabase and reads details by query unless a detail cache is
        /// present.
        /// </summary>
        public List<LeaseInvoice> FetchLeaseInvoicesFromDatabase(int leaseId)
        {
            var mapping = LeaseInvoiceMappings.LeaseInvoiceMapping();
            List<LeaseInvoice> invoices = new List<LeaseInvoice>();
            DataTable dtout;
            DataTable dtlog;
            DataTable dtforecast;
            // leaseId 0 loads every header in all three tables.
            this.FetchOneContractFromDatabase(leaseId, out dtout, out dtlog, out dtforecast);
            if (dtout != null)
            {
                foreach (var invoice in dtout.ToList<LeaseInvoice>(mapping))
                {
                    invoice.IsInDatabase = true;
                    invoice.IsInInvoiceLog = false;
                    invoice.IsForeCast = false;
                    this.FetchInvoiceDetails(invoice, "leaoutdet");
                    invoices.Add(invoice);
                }
            }
            if (dtlog != null)
            {
                foreach (var invoice in dtlog.ToList<LeaseInvoice>(mapping))
                {
                    invoice.IsInDatabase = true;
                    invoice.IsInInvoiceLog = true;
                    invoice.IsForeCast = false;
                    this.FetchInvoiceDetails(invoice, "lealogdet");
                    invoices.Add(invoice);
                }
            }
            if (dtforecast != null)
            {
                foreach (var invoice in dtforecast.ToList<LeaseInvoice>(mapping))
                {
                    invoice.IsInDatabase = true;
                    invoice.IsInInvoiceLog = false;
                    invoice.IsForeCast = true;
                    this.FetchInvoiceDetails(invoice, "leaoutdet_prog");
                    invoices.Add(invoice);
                }
            }

            return invoices;
        }

        /// <summary>
        /// Turns leaseId into a where clause for FetchFromDatabase. A value of 0 gives an empty
        /// clause, so all rows are read.
        /// </summary>
        private void FetchOneContractFromDatabase(int leaseId, out DataTable dtout, out DataTable dtlog, out DataTable dtforecast)
        {
            string where = "where lealease_id = " + leaseId.ToString();
            if (leaseId == 0)
                where = "";
            this.FetchFromDatabase(where, out dtout, out dtlog, out dtforecast);
        }

        /// <summary>
        /// Appends the same raw where text to three selects, so it must be valid SQL for leaout,
        /// lealog and leaout_prog alike. A new DataTable is created for each output before loading.
        /// </summary>
        public void FetchFromDatabase(string where, out DataTable dtout, out DataTable dtlog, out DataTable dtforecast)
        {
            // The null batch_id, batch_ident and date_run columns give leaout and leaout_prog rows
            // the batch columns that lealog rows carry, so one mapping serves all three.
            string sql = "select leaout.*, null as batch_id, null as batch_ident, null as date_run from leaout " + where;
            dtout = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaout", "leaout", true);
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtout, sql);
            sql = "select * from lealog " + where;
            dtlog = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "lealog", "lealog", true);
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtlog, sql);
            sql = "select leaout_prog.*, null as batch_id, null as batch_ident, null as date_run from leaout_prog " + where;
            dtforecast = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaout_prog", "leaout_prog", true);
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtforecast, sql);

        }

        /// <summary>
        /// Replaces all three item lists and the customer on the invoice. The table name chooses
        /// which detail cache, or which detail table to query.
        /// </summary>
        private void FetchInvoiceDetails(LeaseInvoice CurrentInvoice, string table)
        {
            CurrentInvoice.InvoicePropertyCostItems = FetchInvoicePropertyCostItems(CurrentInvoice.InvoiceID, table);
            CurrentInvoice.InvoiceAdditionalCostItems = FetchInvoiceAdditionalCostItems(CurrentInvoice.InvoiceID, table);
            CurrentInvoice.InvoiceDeductionItems = FetchInvoiceDeductionItems(CurrentInvoice.InvoiceID, table);
            // The customer is fetched by ContractId and CustomerId, replacing any customer object
            // the invoice had.
            CurrentInvoice.InvoiceCustomer = LeaseContractCustomerHandler.FetchLeaseInvoiceCustomer(CurrentInvoice.ContractId, CurrentInvoice.CustomerId);
        }

        /// <summary>
        /// Loads the persons and the three header caches, then the detail caches. A repeat call
        /// clears and refills the existing DataTable objects, so the same objects stay in
        /// changedData. Pending row changes are discarded.
        /// </summary>
        public void PopulateCacheTableLeaseInvoices()
        {
            if (persons == null)
                persons = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "t146person", "t146person", true);
            else
                persons.Clear();
            // Only firma_k 'INTERN' persons are cached, matching the filter of OurRef's database
            // query.
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref persons, "select * from t146person where firma_k = 'INTERN'");


            // leaout and leaout_prog are read with null batch columns, the same as in
            // FetchFromDatabase.
            if (cachedDataTableLeaseOut == null)
                cachedDataTableLeaseOut = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaout", "leaout", true);
            else
                cachedDataTableLeaseOut.Clear();
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref cachedDataTableLeaseOut, "select leaout.*, null as batch_id, null as batch_ident, null as date_run from leaout");
            if (cachedDataTableLeaseLog == null)
                cachedDataTableLeaseLog = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "lealog", "lealog", true);
            else
                cachedDataTableLeaseLog.Clear();
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref cachedDataTableLeaseLog, "select * from lealog");
            if (cachedDataTableLeaseOutForeCast == null)
                cachedDataTableLeaseOutForeCast = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaout_prog", "leaout_prog", true);
            else
                cachedDataTableLeaseOutForeCast.Clear();
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref cachedDataTableLeaseOutForeCast, "select leaout_prog.*, null as batch_id, null as batch_ident, null as date_run from leaout_prog");
            this.PopulateCacheTableLeaseInvoiceDetails();
        }

        /// <summary>
        /// "leaoutdet" picks the generated detail cache and "leaoutdet_prog" the forecast one. Any
        /// other name, such as "lealogdet", picks the log detail cache. If the chosen cache is
        /// null, the named table is queried instead.
        /// </summary>
        public List<InvoiceDeductionItem> FetchInvoiceDeductionItems(int leaoutId, string table)
        {
            DataTable dt = cachedDataTableLeaseLogDet;
            if (table == "leaoutdet")
                dt = cachedDataTableLeaseOutDet;
            else if (table == "leaoutdet_prog")
                dt = cachedDataTableLeaseOutForeCastDet;
            // A loaded cache answers alone. Rows staged there but not yet saved are included, and
            // the database is not read.
            if (dt != null)
            {
                var drdets = dt.Select("leasedet_type = 'leasesub' and leaout_id = " + leaoutId.ToString());
                if (drdets.Length > 0)
                {
                    var mapping = LeaseInvoiceMappings.InvoiceDeductionItemMapping();
                    return drdets.ToList<InvoiceDeductionItem>(mapping) as List<InvoiceDeductionItem>;
                }
                // From the cache, an invoice without such lines gets an empty list, as from the
                // database path.
                return new List<InvoiceDeductionItem>();
            }
            // The database path returns null only if the loaded table is null. Otherwise the
            // mapped list may be empty.
            DataTable dtdeductions = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, table, table, true);
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtdeductions, string.Format("select * from " + table + " where leasedet_type = 'leasesub' and leaout_id = {0}", leaoutId));
            if (dtdeductions != null)
            {
                var mapping = LeaseInvoiceMappings.InvoiceDeductionItemMapping();
                return dtdeductions.ToList<InvoiceDeductionItem>(mapping) as List<InvoiceDeductionItem>;
            }
            return null;
        }

        /// <summary>
        /// Same cache-or-query selection as FetchInvoiceDeductionItems, for 'leaseadd' lines.
        /// </summary>
        public List<InvoiceAdditionalCostItem> FetchInvoiceAdditionalCostItems(int leaoutId, string table)
        {
            DataTable dt = cachedDataTableLeaseLogDet;
            if (table == "leaoutdet")
                dt = this.cachedDataTableLeaseOutDet;
            else if (table == "leaoutdet_prog")
                dt = this.cachedDataTableLeaseOutForeCastDet;
            if (dt != null)
            {
                var drdets = dt.Select("leasedet_type = 'leaseadd' and leaout_id = " + leaoutId.ToString());
                if (drdets.Length > 0)
                {
                    var mapping = LeaseInvoiceMappings.InvoiceAdditionalCostItemMapping();
                    return drdets.ToList<InvoiceAdditionalCostItem>(mapping) as List<InvoiceAdditionalCostItem>;
                }
                return new List<InvoiceAdditionalCostItem>();
            }
            var dtaddcosts = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, table, table, true);
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtaddcosts, string.Format("select * from " + table + " where leasedet_type = 'leaseadd' and leaout_id = {0}", leaoutId));
            if (dtaddcosts != null)
            {
                var mapping = LeaseInvoiceMappings.InvoiceAdditionalCostItemMapping();
                return dtaddcosts.ToList<InvoiceAdditionalCostItem>(mapping) as List<InvoiceAdditionalCostItem>;
            }
            return null;
        }

        /// <summary>
        /// Same cache-or-query selection as FetchInvoiceDeductionItems, for 'leasepro' lines.
        /// </summary>
        public List<InvoicePropertyCostItem> FetchInvoicePropertyCostItems(int leaoutId, string table)
        {
            DataTable dt = this.cachedDataTableLeaseLogDet;
            if (table == "leaoutdet")
                dt = this.cachedDataTableLeaseOutDet;
            else if (table == "leaoutdet_prog")
                dt = this.cachedDataTableLeaseOutForeCastDet;
            if (dt != null)
            {
                var drdets = dt.Select("leasedet_type = 'leasepro' and leaout_id = " + leaoutId.ToString());
                if (drdets.Length > 0)
                {
                    var mapping = LeaseInvoiceMappings.InvoicePropertyCostItemMapping();
                    return drdets.ToList<InvoicePropertyCostItem>(mapping) as List<InvoicePropertyCostItem>;
                }
                return new List<InvoicePropertyCostItem>();
            }
            var dtpropertycosts = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, table, table, true);
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtpropertycosts, string.Format("select * from " + table + " where leasedet_type = 'leasepro' and leaout_id = {0}", leaoutId));
            if (dtpropertycosts != null)
            {
                var mapping = LeaseInvoiceMappings.InvoicePropertyCostItemMapping();
                return dtpropertycosts.ToList<InvoicePropertyCostItem>(mapping) as List<InvoicePropertyCostItem>;
            }
            return null;
        }

        /// <summary>
        /// Clears and refills the three detail caches in place, keeping the DataTable objects that
        /// changedData already holds.
        /// </summary>
        public void PopulateCacheTableLeaseInvoiceDetails()
        {
            if (this.cachedDataTableLeaseOutDet == null)
                this.cachedDataTableLeaseOutDet = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaoutdet", "leaoutdet", true);
            else
                this.cachedDataTableLeaseOutDet.Clear();
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref this.cachedDataTableLeaseOutDet, "select * from leaoutdet");
            if (this.cachedDataTableLeaseLogDet == null)
                this.cachedDataTableLeaseLogDet = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "lealogdet", "lealogdet", true);
            else
                this.cachedDataTableLeaseLogDet.Clear();
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref this.cachedDataTableLeaseLogDet, "select * from lealogdet");
            if (this.cachedDataTableLeaseOutForeCastDet == null)
                this.cachedDataTableLeaseOutForeCastDet = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leaoutdet_prog", "leaoutdet_prog", true);
            else
                this.cachedDataTableLeaseOutForeCastDet.Clear();
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref this.cachedDataTableLeaseOutForeCastDet, "select * from leaoutdet_prog");
        }

        /// <summary>
        /// Fetches invoice sums for the invoice log...
        /// </summary>
        public List<LeaseInvoiceSummary> FetchInvoiceSummary()
        {
            // Inner joins leave out log rows that have no matching lealease or ecorep row.
            string sql = "select lealog.leaout_id, "
                + "lealease.lealease_id, lealease.lease_ident, lealease.description, "
                + "lealog.ecorep_id, ecorep.name, ecorep.rep_ident, "
                + "lealog.period, lealog.year, "
                + "lealog.total_amount "
                + "from lealog "
                + "inner join lealease on lealog.lealease_id = lealease.lealease_id "
                + "inner join ecorep on lealog.ecorep_id = ecorep.ecorep_id";
            // The ten columns are declared with types before the load, and the mapping below reads
            // them by these names.
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("leaout_id", typeof(System.Int32)));
            dt.Columns.Add(new DataColumn("lealease_id", typeof(System.Int32)));
            dt.Columns.Add(new DataColumn("lease_ident", typeof(System.String)));
            dt.Columns.Add(new DataColumn("description", typeof(System.String)));
            dt.Columns.Add(new DataColumn("ecorep_id", typeof(System.Int32)));
            dt.Columns.Add(new DataColumn("name", typeof(System.String)));
            dt.Columns.Add(new DataColumn("rep_ident", typeof(System.String)));
            dt.Columns.Add(new DataColumn("period", typeof(System.Int32)));
            dt.Columns.Add(new DataColumn("year", typeof(System.Int32)));
            dt.Columns.Add(new DataColumn("total_amount", typeof(decimal)));

            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dt, sql);
            // dt is passed by ref, so the helper may replace it. A null table gives a null result
            // instead of an empty list.
            if (dt != null)
            {
                var mapping = LeaseInvoiceMappings.LeaseInoviceSummaryMapping();
                return (List<LeaseInvoiceSummary>)dt.ToList<LeaseInvoiceSummary>(mapping);
            }
            return null;

        }
    }

}
