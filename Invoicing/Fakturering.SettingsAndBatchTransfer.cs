/*
 * Moves generated invoices from the working out tables (leaout, leaoutdet) into the log tables
 * (lealog, lealogdet) as a numbered batch, then either records change_log rows for an http
 * integration or writes invoice and customer files, all within one database transaction opened by
 * TransferToLog. Start-up parameters behind the static settings are read once, when the type is
 * initialised. The insert-select statements that copy out rows into the prog tables are built on
 * first use and cached in static fields shared by every instance. Other helpers link credit lines
 * to the lines they credit, clear customer status flags, recalculate contracts and delete a
 * lease's earlier invoices.
 */
using System;
using System.Data;
using System.Collections.Generic;
using CommonLibraries.DatabaseManager;
using System.ComponentModel;
using System.Globalization;

using FDVLib;
using FDVUserMessage;
using System.Linq;

namespace Invoicing
{
    public partial class Fakturering
    {
        /// <summary>
        /// These static settings are read from start-up parameters once, when the type is
        /// initialised, so a parameter changed later takes effect only in a new process.
        /// </summary>
        public static bool UseApprovedStatusForLease = cStartData.GetJTParameterBool("UseApprovedStatusForLease");
        public static bool UseNewInvoiceMethod = cStartData.GetJTParameterBool("UseNewInvoiceMethod");
        public static string WorkFlowForInvoice = cStartData.GetJTParameter("WorkFlowForInvoice");
        public static bool UsePropertyAndBuildingForAddCosts = cStartData.GetJTParameterBool("UsePropertyAndBuildingForAddCosts");
        public static bool UniquePropertyForContract = cStartData.GetJTParameterBool("UniquePropertyForContract");
        public static bool UseErrorCheckForInvoices = cStartData.GetJTParameterBool("UseErrorCheckForInvoices");
        private string errormessage = "";
        private string freqtype = "";

        /// <summary>
        /// Sequence number for fallback batch identifiers in GenerateCustomersFile. It is static,
        /// so it counts across all instances for the life of the process and starts at 1.
        /// </summary>
        private static int batchCount = 1;
        /// <summary>
        /// RemoveStatusFlags runs one update against each of these tables, in this order.
        /// </summary>
        private static List<string> customerTableNames = new List<string>{"ecorep", "repaddress"};
        /// <summary>
        /// Cached insert-select prefixes built by TransferFromOutToProg on its first call. Both
        /// stay null until then, and they are not rebuilt if the table columns change while the
        /// process runs.
        /// </summary>
        private static string outtoprogsql = null;
        private static string outtoprogsqldet = null;

        private List<PropertyCostCode> propertiesForContract = new List<PropertyCostCode>();
        private List<string> areasForContract = new List<string>();
        private List<BuildingCostCode> buildingsForContract = new List<BuildingCostCode>();

        private bool setLeaOutDetIdWhenSaving = true;
        private List<TempSequenceId> tempLeaOutProgIds = new List<TempSequenceId>();
        RegulationValues regulationAmounts = new RegulationValues();        

        private class PropertyCostCode
        {
            public string ProCode { get; set; }
            public string EcoOrgCode { get; set; }
            public string EcoServCode { get; set; }
            public string EcoCostCode { get; set; }
        }

        private class BuildingCostCode
        {
            public string ProBldCode { get; set; }
            public string MainCostCode { get; set; }
        }

        private class TempSequenceId
        {
            public int TempId { get; set; }
            public int SequenceId { get; set; }
        }

        public Fakturering()
        {
            // The default constructor reads the parameters itself. It sets
            // brukdatabasepakkeforfakturering only to true, so when DBFakturering is false the
            // field keeps its initial value.
            doNotGenerateInvoiceForPeriodsInLog = cStartData.GetJTParameterBool("DoNotGenerateInvoiceForPeriodsInLog");
            if (cStartData.GetJTParameterBool("DBFakturering"))
            {
                brukdatabasepakkeforfakturering = true;
            }
        }

        public Fakturering(bool usedbpackage)
        {
            // This overload does not read DoNotGenerateInvoiceForPeriodsInLog, so that field keeps
            // its initial value.
            brukdatabasepakkeforfakturering = usedbpackage;
        }

        private static string EscapeSqlText(string text)
        {
            // Doubles single quotes so the text can sit inside a quoted SQL literal, for example
            // it's becomes it''s. Null passes through as null.
            return text == null ? null : text.Replace("'", "''");
        }

        private static string FormatIdForSql(string id)
        {
            // Parses the id as a 64-bit integer and prints it back, so only digits and an optional
            // sign reach the SQL. NumberStyles.Integer allows surrounding whitespace and a sign: "
            // 42 " becomes "42" and "-7" stays "-7". Text such as "4a" throws FormatException, and
            // values beyond the long range throw OverflowException.
            return long.Parse(id, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        private void InvoiceFromCode(int invoiceId, int batchId, string batchIdent, int accountingYear, int accountingPeriod)
        {
            // Selects the single out invoice with this id. When InvoiceNotMoreThan45DaysInFuture
            // is set, an invoice due 45 or more days from now is excluded, and the loop below then
            // does nothing for it.
            string sql = "select * from leaout where leaout.leaout_id = " + invoiceId + (cStartData.GetJTParameterBool("InvoiceNotMoreThan45DaysInFuture") ? " and (leaout.date_due is null or leaout.date_due < sysdate + 45)" : "");
            DataSet dataSetToSave = new DataSet();
            DataTable lealogTable = HelpClasses.CreateDataTable("lealog");
            DataTable lealogDetTable = HelpClasses.CreateDataTable("lealogdet");
            dataSetToSave.Tables.Add(lealogTable);
            dataSetToSave.Tables.Add(lealogDetTable);

            // Read all invoices
            DataTable dataTable = new DataTable();
            ActiveDatabase.DatabaseHandler.GetDataTable(dataTable, sql);

            // One timestamp is taken before the loop, so every log row written by this call
            // carries the same date_run.
            DateTime datetime = DateTime.Now;
            List<string> processedLeaseIds = new List<string>();
            foreach (DataRow drinvoice in dataTable.Rows)  //invoice data assosiated to one contract.
            {
                // Save for each invoice
                DataRow drlog = lealogTable.NewRow();
                drlog["batch_id"] = batchId;
                drlog["batch_ident"] = batchIdent;
                // A zero accounting period or year is stored as NULL rather than 0.
                if (accountingPeriod == 0)
                {
                    drlog["accounting_period"] = DBNull.Value;
                }
                else
                {
                    drlog["accounting_period"] = accountingPeriod;
                }
                if (accountingYear == 0)
                {
                    drlog["accounting_year"] = DBNull.Value;
                }
                else
                {
                    drlog["accounting_year"] = accountingYear;
                }
                drlog["date_run"] = datetime;
                drlog["run_by"] = cStartData.JTUser;

                // Copies every leaout column whose name also exists in lealog. This runs after the
                // batch fields are set, so a leaout column named batch_id, batch_ident,
                // accounting_period, accounting_year, date_run or run_by would overwrite the value
                // set above.
                foreach (DataColumn dc in lealogTable.Columns)
                {
                    if (drinvoice.Table.Columns.Contains(dc.ColumnName))
                    {
                        drlog[dc.ColumnName] = drinvoice[dc.ColumnName];
                    }
                }
                lealogTable.Rows.Add(drlog);

                // Save all detail lines
                string sqlout = "select * from leaoutdet where leaout_id = " + drinvoice["leaout_id"].ToString() + " order by leaoutdet_id";
                DataTable dtdet = new DataTable();
                ActiveDatabase.DatabaseHandler.GetDataTable(dtdet, sqlout);

                foreach (DataRow drdet in dtdet.Rows)
                {
                    DataRow drlogdet = lealogDetTable.NewRow();
                    foreach (DataColumn dcdet in lealogDetTable.Columns)
                    {
                        if (drdet.Table.Columns.Contains(dcdet.ColumnName))
                        {
                            drlogdet[dcdet.ColumnName] = drdet[dcdet.ColumnName];
                        }
                    }
                    lealogDetTable.Rows.Add(drlogdet);

                    // Set invoiced flag for additional invoice lines.
                    if (drinvoice["credit_flag"].ToString() != "-1")
                    {
                        if (drdet["leasedet_type"].ToString() == "leaseadd")
                        {
                            HelpClasses.RunUpdateCommand("update leaseadd set fakturert = 'J', fakturert_av = '" + EscapeSqlText(cStartData.JTUser) + "', fakturert_dato = sysdate where leaseadd_id = " + drdet["leasedet_id"].ToString() + " and enkeltfaktura = 'E'");
                        }
                        else if (drdet["leasedet_type"].ToString() == "leasesub")
                        {
                            HelpClasses.RunUpdateCommand("update leasesub set fakturert = 'J', fakturert_av = '" + EscapeSqlText(cStartData.JTUser) + "', fakturert_dato = sysdate where leasesub_id = " + drdet["leasedet_id"].ToString() + " and enkeltfaktura = 'E'");
                        }
                    }
                }

                if (!processedLeaseIds.Contains(drinvoice["lealease_id"].ToString()))
                {
                    processedLeaseIds.Add(drinvoice["lealease_id"].ToString());
                }

                // Remove invoices from out table
                HelpClasses.RunDeleteCommand("delete from leaoutdet where leaout_id = " + drinvoice["leaout_id"].ToString());
                HelpClasses.RunDeleteCommand("delete from leaout where leaout_id = " + drinvoice["leaout_id"].ToString());
            }

            // The header rows are inserted before the detail rows. Any result other than "OK"
            // becomes a DatabaseException.
            string resString = HelpClasses.InsertIntoTable(dataSetToSave, "lealog");
            if (resString != "OK")
            {
                throw new DatabaseException(resString);
            }
            resString = HelpClasses.InsertIntoTable(dataSetToSave, "lealogdet");
            if (resString != "OK")
            {
                throw new DatabaseException(resString);
            }
        }

        public static void TransferToLog(List<int> invoiceIds, int accountingYear, int accountingPeriod, BackgroundWorker bgwInvoicing = null)
        {
            try
            {
                string invoiceIntegrationType = cStartData.GetJTParameter("InvoiceIntegrationType");
                string invoiceFileType = cStartData.GetJTParameter("InvoiceFileType");
                string invoiceFileLocation = cStartData.GetJTParameter("InvoiceFileLocation");
                string invoiceFileExtension = cStartData.GetJTParameter("InvoiceFileExtension");

                //Check if the integration type or file type is missing
                if (string.IsNullOrEmpty(invoiceIntegrationType) || (invoiceIntegrationType != "http" && string.IsNullOrEmpty(invoiceFileType)))
                {
                    throw new Exception(cJTApplicationText.GetUserMessage("INVFILSETUPMISSING"));
                }

                // Generate a new batch id
                int batchId = HelpClasses.GetDBInt("select " + isyDBC.isyNvl("max(batch_id)", "0") + " + 1 from lealog");

                // Count invoices made the same day
                int countToday = HelpClasses.GetDBInt("select count(distinct(batch_id)) + 1 from lealog where " + isyDBC.isyDateToInt("date_run") + " = " + isyDBC.isyDateToInt("sysdate"));

                // The default identifier is year-month-day with no zero padding, followed by isy
                // and the three-digit daily count. For this customer ID the identifier is instead
                // 79, a two-digit month, a two-digit day, ISY and the three-digit count.
                string batchIdentificator = string.Format("{0}-{1}-{2}isy{3:000}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, countToday);
                if(cStartData.CustomerID == "5337"){
                    batchIdentificator = string.Format("79{0:00}{1:00}ISY{2:000}", DateTime.Now.Month, DateTime.Now.Day, countToday);
                }

                // Start a new save
                string resString = ActiveDatabase.DatabaseHandler.BeginTransaction();
                // If BeginTransaction fails, the DatabaseException handler below still calls
                // Rollback.
                if (resString != "OK")
                {
                    throw new DatabaseException(resString);
                }

                // Transfer all invoices to "log" table
                invoiceIds.Sort();
                int invoiceCount = 0;
                int total = invoiceIds.Count();
                foreach (int invoiceId in invoiceIds)
                {
                    Fakturering f = new Fakturering();
                    f.Invoice(invoiceId, batchId, batchIdentificator, accountingYear, accountingPeriod);

                    if (bgwInvoicing != null)
                    {
                        // Progress is the rounded-up percentage of invoices done, so invoice 1 of
                        // 3 reports 34. The counter moves only when a worker is supplied, because
                        // without one no progress is reported.
                        invoiceCount++;
                        int progress = (int)Math.Ceiling((double)(invoiceCount * 100) / (double)total);
                        bgwInvoicing.ReportProgress(progress);
                        // Cancelling rolls back every invoice already moved in this batch and
                        // returns before any file or change_log rows are produced.
                        if (bgwInvoicing.CancellationPending)
                        {
                            // User has pressed Stop in ProgressDialog
                            ActiveDatabase.DatabaseHandler.Rollback();
                            return;
                        }
                    }
                }

                // Check integration type
                if (invoiceIntegrationType == "http")
                {
                    //Connect log with events to create integrations log
                    resString = HelpClasses.RunInsertCommand(String.Format("insert into change_log (object_id, object_type, change_log_id, created_by, created_date) select leaout_id, 'Invoice', change_log_id_seq.nextval, user, sysdate from lealog where batch_id = {0}", batchId));
                    if (resString != "OK")
                    {
                        throw new DatabaseException(resString);
                    }
                }
                else
                {
                    //Generate file
                    string fileStringPath = invoiceFileLocation + batchIdentificator + "." + invoiceFileExtension;
                    FileGenerator fileGen = new FileGenerator(bgwInvoicing);
                    fileGen.GenerateFile(invoiceFileType, batchId, batchIdentificator, fileStringPath);

                    //Generate customer file
                    GenerateCustomersFile(fileGen, batchId, batchIdentificator);
                }

                // Commit runs only after the files or change_log rows are done, so a failure in
                // either step rolls back the whole batch.
                resString = ActiveDatabase.DatabaseHandler.Commit();
                if (resString != "OK")
                {
                    throw new DatabaseException(resString);
                }
            }
            catch (DatabaseException ex)
            {
                // Both handlers roll back and rethrow, so the caller always sees the exception.
                // This also applies when the setup check fails before any transaction has begun.
                ActiveDatabase.DatabaseHandler.Rollback();
                throw ex;
            }
            catch (Exception ex)
            {
                ActiveDatabase.DatabaseHandler.Rollback();
                throw ex;
            }
        }

        public static void LogInvoicingBatch(int batchId, string batchIdent)
        {
            // Records the batch in leabatches with batch type 'Fakturer', the current database
            // date and the current user.
            HelpClasses.RunInsertCommand(string.Format("insert into leabatches (date_run, batch_type, batch_ident, batch_id, run_by) values (sysdate, 'Fakturer', '{0}', {1}, '{2}')", EscapeSqlText(batchIdent), batchId, EscapeSqlText(cStartData.JTUser)));
        }

        public static void GenerateCustomersFile(FileGenerator customersFile, int batchid, string batchIdentificator)
            {
            string customerFileType = cStartData.GetJTParameter("CustomerFileType");
            string customerFileExtension = cStartData.GetJTParameter("CustomerFileExtension");
            string customerFileLocation = cStartData.GetJTParameter("InvoiceFileLocation"); //Saves customer file in the same folder as invoice files
            // With no customer file type set, no file is written and status flags are cleared only
            // for customers in this batch.
            if (customerFileType != null && customerFileType.Length > 0)
            {
                string batchIdent = string.Empty;
                if (string.IsNullOrWhiteSpace(batchIdentificator))
                {
                    // Without an identifier, the short date in the current culture is used,
                    // followed by isy and the static counter. The first such call in a process
                    // gives the suffix isy001, and each later one in the same process counts up.
                    batchIdent = string.Format("{0}isy{1:000}", DateTime.Now.ToShortDateString(), Fakturering.batchCount);
                    Fakturering.batchCount++;
                }
                else
                {
                    batchIdent = batchIdentificator;
                }

                if (customersFile == null)
                {
                    // A generator created here has no background worker to report progress to.
                    customersFile = new FileGenerator(null);
                }
                string fileStringPath = customerFileLocation + batchIdent + "." + customerFileExtension;
                // The customer file is generated with batch id 0, not the batch's id.
                customersFile.GenerateFile(customerFileType, 0, batchIdent, fileStringPath);
                // After a customer file is written, flags are cleared in every row of the customer
                // tables, not just those in this batch.
                RemoveStatusFlags(0);
            }
            else
            {
                //No customer file is used, clean up anyway
                RemoveStatusFlags(batchid);
            }
        }

        /// <summary>
        /// This method removes the status flags from the customer tables.
        /// </summary>
        /// <param name="batchid">0 will remove all status flags, any other number only batch specific status flags will be removed.</param>
        private static void RemoveStatusFlags(int batchid)
        {
            // rows receives the affected-row count by reference. The value is not used afterwards.
            int rows = 0;
            foreach (string customerTableName in customerTableNames)
            {
                string updateStatusFlagsSQL = "";
                if (batchid == 0)
                {                   
                    updateStatusFlagsSQL = string.Format("update {0} set {1} = null where status_flag is not null", customerTableName, kStatusFlag);
                }
                else
                {
                    // Restricts the update to rows whose ecorep_id appears in lealog for this
                    // batch.
                    updateStatusFlagsSQL = string.Format("update {0} set {1} = null where ecorep_id in (select ecorep_id from lealog where batch_id = {2}) and status_flag is not null", customerTableName, kStatusFlag, batchid.ToString());
                }

                if (updateStatusFlagsSQL.Length > 0)
                {
                    ActiveDatabase.DatabaseHandler.NewUpdateCommand(updateStatusFlagsSQL);
                    string result = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref rows);
                    // A failed update is shown to the user instead of thrown, and the loop goes on
                    // to the next table.
                    if (result != "OK")
                    {
                        cUserMessage.ShowMessage(result);
                    }
                }
            }
        }

        public static DataTable TransferFromOutToProg(string leaout_id)
        {
            DataTable dtleases = null;
            if (leaout_id != null)
            {
                // A supplied id is normalised to a plain integer before it is placed in SQL. A
                // non-numeric id throws before any query runs.
                leaout_id = FormatIdForSql(leaout_id);
            }
            if (leaout_id == null)
            {
                // The returned table lists the leases that have K-type out invoices, optionally
                // only the one with this id. These K rows are the ones the copies below leave out.
                dtleases = HelpClasses.GetDataTable("select distinct lealease_id from leaout where inv_type = 'K'");
            }
            else
            {
                dtleases = HelpClasses.GetDataTable("select distinct lealease_id from leaout where inv_type = 'K' and leaout_id = " + leaout_id);
            }

            if (outtoprogsql == null)
            {
                // Finds the column names that LEAOUT and LEAOUT_PROG share, according to the
                // isyfdvtabcolumns catalogue. Only these columns are copied.
                DataTable dtshared = HelpClasses.GetDataTable("select tab1.column_name from isyfdvtabcolumns tab1 inner join isyfdvtabcolumns tab2 on tab1.column_name = tab2.column_name where tab1.table_name = 'LEAOUT' and tab2.table_name = 'LEAOUT_PROG'");
                String str = "";
                String strfrom = "";

                String strdet = "";
                String strfromdet = "";

                foreach (DataRow dr in dtshared.Rows)
                {
                    str = str + ", " + dr[0].ToString();
                    if (dr[0].ToString() == "LEAOUT_ID")
                    {
                        // LEAOUT_ID is negated in the select list, so each prog row gets the
                        // negative of its out id, for example 125 becomes -125.
                        strfrom = strfrom + ", -" + dr[0].ToString();
                    }
                    else
                    {
                        strfrom = strfrom + ", " + dr[0].ToString();
                    }
                }
                // Drops the leading ", " that the loop adds before the first column name.
                strfrom = strfrom.Substring(2);
                str = str.Substring(2);
                // The statement is left open after "from leaout". The callers below append a where
                // clause and the closing parenthesis.
                outtoprogsql = "insert into leaout_prog (" + str + ") (select " + strfrom + " from leaout";

                dtshared = HelpClasses.GetDataTable("select tab1.column_name from isyfdvtabcolumns tab1 inner join isyfdvtabcolumns tab2 on tab1.column_name = tab2.column_name where tab1.table_name = 'LEAOUTDET' and tab2.table_name = 'LEAOUTDET_PROG'");
                strdet = "";
                strfromdet = "";
                foreach (DataRow dr in dtshared.Rows)
                {
                    strdet = strdet + ", " + dr[0].ToString();
                    // Detail rows negate both LEAOUT_ID and LEAOUTDET_ID, so they still point to
                    // the negated header ids in leaout_prog.
                    if (dr[0].ToString() == "LEAOUT_ID" || dr[0].ToString() == "LEAOUTDET_ID")
                    {
                        strfromdet = strfromdet + ", -" + dr[0].ToString();
                    }
                    else
                    {
                        strfromdet = strfromdet + ", " + dr[0].ToString();
                    }
                }
                strfromdet = strfromdet.Substring(2);
                strdet = strdet.Substring(2);

                outtoprogsqldet = "insert into leaoutdet_prog (" + strdet + ") (select " + strfromdet + " from leaoutdet";
            }

            if (outtoprogsqldet != null)
            {
                if (leaout_id != null)
                {
                    // A detail row is copied only when its header exists and is not of type K. NVL
                    // turns a missing inv_type into 'F', so rows with no type are copied.
                    HelpClasses.RunInsertCommand(outtoprogsqldet + " where exists (select 1 from leaout where leaout.leaout_id = leaoutdet.leaout_id and " + isyDBC.isyNvl("inv_type", "'F'") + " <> 'K' and leaout_id = " + leaout_id + "))");
                }
                else
                {
                    HelpClasses.RunInsertCommand(outtoprogsqldet + " where exists (select 1 from leaout where leaout.leaout_id = leaoutdet.leaout_id and " + isyDBC.isyNvl("inv_type", "'F'") + " <> 'K'))");
                }
            }
            if (outtoprogsql != null)
            {
                if (leaout_id != null)
                {
                    // Headers are copied after their details, with the same filter: inv_type not
                    // K, where NULL counts as F.
                    HelpClasses.RunInsertCommand(outtoprogsql + " where " + isyDBC.isyNvl("inv_type", "'F'") + " <> 'K' and leaout_id = " + leaout_id + ")");
                }
                else
                {
                    HelpClasses.RunInsertCommand(outtoprogsql + " where " + isyDBC.isyNvl("inv_type", "'F'") + " <> 'K')");
                }
            }
            return dtleases;
        }

        public static void UpdateContracts(System.Data.DataTable dt)
        {
            // A null or empty table does nothing.
            if (dt != null && dt.Rows.Count > 0)
            {
                foreach (var drleases in dt.Rows)
                {
                    // The first column of each row is taken as the lease id. Contracts are
                    // recalculated, not run as a yearly run, and the first failure throws.
                    // Contracts handled before the failure stay updated.
                    string resstr = UpdateOneContract(((DataRow)drleases)[0], null, false, true);
                    if (resstr != "OK")
                    {
                        throw new DatabaseException(resstr);
                    }
                }
            }
        }

        public static string UpdateOneContract(Object lealease_id, DataRow drresult, bool b_aarskjoring, bool recalculate)
        {
            // Shorthand for no programme year, period or due date.
            return UpdateOneContract(lealease_id, drresult, b_aarskjoring, recalculate, 0, 0, null);
        }
        public static string UpdateOneContract(Object lealease_id, DataRow drresult, bool b_aarskjoring, bool recalculate, int progYear, int progPeriod, DateTime? dueDate)
        {
            string resstr = "OK";
            try
            {
                // Oppdater kontrakt
                Fakturering fak = new Fakturering();
                // The update always uses the current calendar year. Convert.ToInt32 runs inside
                // the try, so an id that cannot be converted comes back as an error message.
                resstr = fak.UpdateYearPriceOneContract(Convert.ToInt32(lealease_id), DateTime.Now.Year, recalculate, drresult, b_aarskjoring, progYear, progPeriod, dueDate);

                if (resstr != "OK")
                {
                    throw new DatabaseException(resstr);
                }
            }
            catch (DatabaseException dbe)
            {
                // All exceptions are turned into the returned message, so the caller gets "OK" or
                // error text and never an exception from this method.
                resstr = dbe.DatabaseMessage;
            }
            catch (Exception ex)
            {
                resstr = ex.Message;
            }
            return resstr;
        }

        public static void UpdateCreditInfo()
        {
            // Selects credit-note lines (credit_flag -1) that name the invoice they credit but are
            // not yet linked to a specific credited line.
            string selsql = "select lealogdet.*, lealog.year, lealog.period, lealog.credit_leaout_id from lealog inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id where lealog.credit_flag = -1 and lealog.credit_leaout_id is not null and lealogdet.credit_leaoutdet_id is null";

            DataTable dtlealogdet = HelpClasses.GetDataTable(selsql);
            // The same query run on the out tables. Replace changes every "lealog" substring, so
            // lealogdet also becomes leaoutdet.
            DataTable dtleaoutdet = HelpClasses.GetDataTable(selsql.Replace("lealog", "leaout"));

            foreach (DataRow dr in dtlealogdet.Rows)
            {
                // Looks for the line in the credited invoice that has the same leasedet_type and
                // leasedet_id. The search stays within lealogdet.
                string creditleaoutdetid = HelpClasses.GetDBText("select lealogdet.leaoutdet_id from lealogdet where lealogdet.leaout_id = " + dr["credit_leaout_id"].ToString() + " and lealogdet.leasedet_type = '" + EscapeSqlText(dr["leasedet_type"].ToString()) + "' and lealogdet.leasedet_id = " + dr["leasedet_id"].ToString()).ToString();
                // An empty result means no matching line was found, and the credit line is left
                // unlinked.
                if (creditleaoutdetid.Length > 0)
                {
                    HelpClasses.RunUpdateCommand("update lealogdet set credit_leaoutdet_id = " + creditleaoutdetid + " where leaout_id = " + dr["leaout_id"].ToString() + " and leaoutdet_id = " + dr["leaoutdet_id"].ToString());
                }

            }

            foreach (DataRow dr in dtleaoutdet.Rows)
            {
                // Out credit lines are matched only against leaoutdet, not against the log tables.
                string creditleaoutdetid = HelpClasses.GetDBText("select leaoutdet.leaoutdet_id from leaoutdet where leaoutdet.leaout_id = " + dr["credit_leaout_id"].ToString() + " and leaoutdet.leasedet_type = '" + EscapeSqlText(dr["leasedet_type"].ToString()) + "' and leaoutdet.leasedet_id = " + dr["leasedet_id"].ToString()).ToString();
                if (creditleaoutdetid.Length > 0)
                {
                    HelpClasses.RunUpdateCommand("update leaoutdet set credit_leaoutdet_id = " + creditleaoutdetid + " where leaout_id = " + dr["leaout_id"].ToString() + " and leaoutdet_id = " + dr["leaoutdet_id"].ToString());
                }

            }

        }

        public static void FjernTidligereFakturaer(string id, bool removelog)
        {
            // The lease id is normalised to a plain integer before it is placed in the delete
            // statements.
            id = FormatIdForSql(id);
            // Log rows are deleted only on request. Details always go before their headers,
            // because the subqueries find them through the header rows.
            if (removelog)
            {
                HelpClasses.RunDeleteCommand("delete from lealogdet where leaout_id in (select leaout_id from lealog where  lealease_id = " + id + ")");
                HelpClasses.RunDeleteCommand("delete from lealog where  lealease_id = " + id);
            }

            HelpClasses.RunDeleteCommand("delete from leaoutdet where leaout_id in (select leaout_id from leaout where  lealease_id = " + id + ")");
            HelpClasses.RunDeleteCommand("delete from leaout where  lealease_id = " + id);
            // The prog copies are always deleted, whatever removelog says.
            HelpClasses.RunDeleteCommand("delete from leaoutdet_prog where leaout_id in (select leaout_id from leaout_prog where  lealease_id = " + id + ")");
            HelpClasses.RunDeleteCommand("delete from leaout_prog where  lealease_id = " + id);
        }
    }
}
