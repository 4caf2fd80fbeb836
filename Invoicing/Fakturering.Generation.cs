/*
 * Builds invoice data for one lease contract, either as real invoices or as a forecast. Real
 * invoices go to the leaout header and leaoutdet detail tables, and forecasts use the same tables
 * with the "_prog" suffix. Generate is the public entry point. It routes to GenerateFromCode or to
 * a stored procedure, depending on brukdatabasepakkeforfakturering, and turns every exception into
 * the returned message text. GenerateFromCode sums the period's detail lines into one header per
 * contract row, while EnkeltFakturaFromCode builds extra invoices (inv_type 'E') with one header
 * per due date. The methods share instance state such as v_lealease_id, v_leaout_id, lserep_pct,
 * ds_lea and dtleaout, and most database steps return "OK" or an error text that is thrown as a
 * DatabaseException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CommonLibraries.DatabaseManager;
using FDVLib;

#region Invoice namespace

namespace Invoicing
{
    #region Fakturering

    /// <summary>
    /// Class that handles the generation of invoice data for a specific lease contract.
    /// </summary>
    public partial class Fakturering
    {
        #region Methods

        /// <summary>
        /// Makes a new invoice contract with datarows for a 
        /// simple invoice
        /// </summary>
        private List<InvoiceKeyData> EnkeltFakturaFromCode(int in_lealease_id, List<InvoiceKeyData> parentInvoices, ref bool b_generated, ref bool showMessageToUser, bool b_generateinvoice, ref double amountExtraInvoices, int invoicemonth, DateTime? periodstart, DateTime? periodend, ref string sMessage, DateTime? dueDateToUpdate)
        {
            // Clears the shared flag that GenerateFromCode reads further down to decide whether a
            // forecast takes its total from an existing leaout row.
            existsinleaout = false;

            // Stays empty unless a real run reaches SaveDataSet below, so a forecast or an empty
            // window returns an empty list rather than null.
            List<InvoiceKeyData> savedInvoiceIds = new List<InvoiceKeyData>();

            // Both period bounds must be supplied, because reading Value on a null DateTime?
            // throws InvalidOperationException before any database work starts.
            DateTime fromdate = periodstart.Value;
            DateTime todate = periodend.Value;

            // Real run only. Before the extra invoice lines for the window are rebuilt, the
            // existing detail rows of non-rejected extra invoices (rejected_flag not -1) whose due
            // date falls in the window are deleted. Without this, a rerun would add the same lines
            // a second time.
            v_lealease_id = in_lealease_id;
            if (b_generateinvoice && v_lealease_id.ToString().Length > 0)
            {
                #region Delete existing leaoutdet for simple invoice
                // Both sides go through isyDateToInt, so the window is compared by whole days and
                // includes both end dates.
                sMessage = HelpClasses.RunDeleteCommand("delete from leaoutdet where leaout_id in (select leaout_id from leaout " +
                    "where " + isyDBC.isyDateToInt("date_due") + " >= " + isyDBC.isyDateToInt(fromdate) + " and " +
                    isyDBC.isyDateToInt("date_due") + " <= " + isyDBC.isyDateToInt(todate) + " and " +
                    isyDBC.isyNvl("rejected_flag", "0") + " <> - 1 and inv_type = 'E' and lealease_id = " + v_lealease_id.ToString() + ")");
                // RunDeleteCommand reports success with the exact text "OK". Anything else is
                // treated as an error text and stops the method before any data is rebuilt.
                if (sMessage != "OK")
                {
                    throw (new DatabaseException(sMessage));
                }
                #endregion // Delete existing leaoutdet for simple invoice
            }

            // Forecast rerun for one due date. Forecast details and headers with exactly that due
            // date are cleared so the prognosis can be built again.
            if (!b_generateinvoice && dueDateToUpdate.HasValue && v_lealease_id.ToString().Length > 0)
            {
                #region Delete existing leaoutdet_prog for simple invoice when requestion prognosis again
                // Details are deleted first because this statement finds them through their
                // leaout_prog headers. If the headers were removed first, the subquery would match
                // nothing and the details would stay behind.
                sMessage = HelpClasses.RunDeleteCommand("delete from leaoutdet_prog where leaout_id in (select leaout_id from leaout_prog " +
                    "where " + isyDBC.isyDateToInt("date_due") + " = " + isyDBC.isyDateToInt(dueDateToUpdate.Value) + " and " +
                    "inv_type = 'E' and lealease_id = " + v_lealease_id.ToString() + ")");
                if (sMessage != "OK")
                {
                    throw (new DatabaseException(sMessage));
                }

                // The forecast headers for the same due date go second, once nothing in
                // leaoutdet_prog points to them any more.
                sMessage = HelpClasses.RunDeleteCommand("delete from leaout_prog " +
                    "where " + isyDBC.isyDateToInt("date_due") + " = " + isyDBC.isyDateToInt(dueDateToUpdate.Value) + " and " +
                    "inv_type = 'E' and lealease_id = " + v_lealease_id.ToString());
                if (sMessage != "OK")
                {
                    throw (new DatabaseException(sMessage));
                }
                #endregion // Delete existing leaoutdet_prog for simple invoice when requestion prognosis again
            }
            v_lealease_id = in_lealease_id;

            // Loads the contract rows into dt_lealease for the id now held in v_lealease_id. The
            // extra invoice work below only runs if that table has rows.
            sMessage = FetchLealeaseData();

            #region Create dataset
            // Prepares the working data set whose leaout and leaoutdet tables the detail methods
            // and the checks below read and change.
            sMessage = CreateDataSet();
            if (sMessage != "OK")
            {
                throw (new DatabaseException(sMessage));
            }
            #endregion // Create dataset

            #region Create new simple invoice data
            if (dt_lealease.Rows.Count > 0)
            {
                // Only the first contract row's flag decides whether extra invoices are built at
                // all, and only the exact text "1" enables it.
                if (dt_lealease.Rows[0]["enkeltfakturaikkefakturert"].ToString() == "1")
                {
                    foreach (DataRow rec_lealease in dt_lealease.Rows)
                    {
                        // lserep_pct is a shared field read by later helpers. A blank column falls
                        // back to 100.
                        if (rec_lealease["lserep_pct"].ToString().Length > 0)
                        {
                            lserep_pct = Convert.ToDouble(rec_lealease["lserep_pct"]);
                        }
                        else
                        {
                            lserep_pct = 100;
                        }

                        // Passes false, whereas GenerateFromCode passes true only for a real run
                        // with regulation. dt_leaseadd and dt_leasesub are read right after this
                        // call.
                        sMessage = GetDetailData(false);
                        if (sMessage != "OK")
                        {
                            throw (new DatabaseException(sMessage));
                        }

                        // Only add and sub lines marked 'E' feed extra invoices, while
                        // GenerateFromCode selects them with the opposite filter. The summed
                        // amount returned by AddForLeaseAdd is not used here.
                        DataRow[] rows = dt_leaseadd.Select("enkeltfaktura = 'E'");
                        AddForLeaseAdd(rows, "leaseadd", b_generateinvoice, true);
                        DataRow[] rows2 = dt_leasesub.Select("enkeltfaktura = 'E'");
                        AddForLeaseAdd(rows2, "leasesub", b_generateinvoice, true);

                        #region Add values on details
                        // Groups detail lines into one header per due date. f_date_due holds the
                        // previous line's date, and a_det_amount the running sum for the current
                        // header. Example: lines of 100 and 50 due 1 March and 20 due 1 April give
                        // one header of 150 and one of 20.
                        f_date_due = DateTime.MinValue;
                        bool detFirst = true;
                        double a_det_amount = 0;
                        DataRow record = null;
                        // Sorting ascending by date_due is required, because only neighbouring
                        // lines with the same date are merged into one header.
                        foreach (DataRow drdet in ds_lea.Tables["leaoutdet"].Select("", "date_due"))
                        {
                            if (drdet["date_due"].ToString().Length > 0)
                            {
                                DateTime duedate = Convert.ToDateTime(drdet["date_due"]);

                                // Lines outside the window are left unlinked here and are removed
                                // in the check loop below.
                                if (duedate.Date >= fromdate.Date && duedate.Date <= todate.Date)
                                {
                                    if (!detFirst)
                                    {
                                        // A new due date starts a new group: a header for that
                                        // date is fetched or created, and the running sum restarts
                                        // from this line's amount.
                                        if (duedate.Date != f_date_due.Date)
                                        {
                                            #region Set leaout-row
                                            SetInvoiceDataRowSimpleInvoice(b_generateinvoice, invoicemonth, duedate, rec_lealease, ref record);
                                            #endregion // Set leaout-row
                                            a_det_amount = drdet["det_amount"].ToString().Length > 0 ? Convert.ToDouble(drdet["det_amount"]) : 0;
                                        }
                                        else
                                        {
                                            a_det_amount += drdet["det_amount"].ToString().Length > 0 ? Convert.ToDouble(drdet["det_amount"]) : 0;
                                        }
                                    }
                                    else
                                    {
                                        #region Set leaout-row
                                        // The first line in the window always needs a header, so
                                        // no date comparison is made.
                                        SetInvoiceDataRowSimpleInvoice(b_generateinvoice, invoicemonth, duedate, rec_lealease, ref record);
                                        #endregion // Set leaout-row
                                        a_det_amount = drdet["det_amount"].ToString().Length > 0 ? Convert.ToDouble(drdet["det_amount"]) : 0;
                                    }

                                    #region Save details
                                    detFirst = false;

                                    // The total is rewritten after every line, so after the last
                                    // line of a group it holds that group's sum. Math.Round uses
                                    // banker's rounding by default, so 150.5 becomes 150 and 151.5
                                    // becomes 152.
                                    drdet["leaout_id"] = record["leaout_id"];
                                    record["total_amount"] = Math.Round(a_det_amount);
                                    record["date_due"] = drdet["date_due"];

                                    if (drdet["date_due"].ToString().Length > 0)
                                    {
                                        f_date_due = Convert.ToDateTime(drdet["date_due"]);
                                    }
                                    else
                                    {
                                        f_date_due = DateTime.MinValue;
                                    }
                                    #endregion // Save details
                                }
                            }
                        }
                        #endregion // Add values on details

                        // These counters are filled only by lines inside the window and pick the
                        // message for a real run further down.
                        int show_rejected = 0;
                        int show_invoiced = 0;
                        if (ds_lea.Tables["leaoutdet"].Rows.Count > 0)
                        {
                            // Set whenever any detail row exists, even if every row is removed
                            // afterwards.
                            showMessageToUser = true;
                            var rowsToDelete = new List<DataRow>();

                            #region Check regenerate rejected periods
                            foreach (DataRow recleaoutdet in ds_lea.Tables["leaoutdet"].Rows)
                            {
                                if (recleaoutdet["date_due"].ToString().Length > 0)
                                {
                                    DateTime duedate = Convert.ToDateTime(recleaoutdet["date_due"]);

                                    if (duedate.Date >= fromdate.Date && duedate.Date <= todate.Date)
                                    {
                                        bool regenerate = false;

                                        // The source line has been flagged with fakturert = 'J',
                                        // which marks this detail for removal below.
                                        if (recleaoutdet["leasedet_type"].ToString() == "leaseadd")
                                        {
                                            regenerate = HelpClasses.GetDBInt("select count(*) from leaseadd where leaseadd_id = " + recleaoutdet["leasedet_id"].ToString() + " and fakturert = 'J'") > 0;
                                        }
                                        else if (recleaoutdet["leasedet_type"].ToString() == "leasesub")
                                        {
                                            regenerate = HelpClasses.GetDBInt("select count(*) from leasesub where leasesub_id = " + recleaoutdet["leasedet_id"].ToString() + " and fakturert = 'J'") > 0;
                                        }

                                        // True if any invoice header for the same customer
                                        // (ecorep_id) carries a detail from the same source line.
                                        // Due date and invoice type are not part of the match.
                                        // Apostrophes in the type text are doubled for the SQL
                                        // literal.
                                        bool alreadyIinvoiced = HelpClasses.GetDBInt("select count(*) from leaout inner join leaoutdet on leaout.leaout_id = leaoutdet.leaout_id where " +
                                                                        "leaout.ecorep_id = " + rec_lealease["ecorep_id"].ToString() + " and " +
                                                                        "leaoutdet.leasedet_id = " + recleaoutdet["leasedet_id"].ToString() + " and " +
                                                                        "leaoutdet.leasedet_type = '" + recleaoutdet["leasedet_type"].ToString().Replace("'", "''") + "'") > 0;

                                        bool isRejected = false;
                                        if (alreadyIinvoiced)
                                        {
                                            show_invoiced++;
                                            // Same match as above, restricted to headers with
                                            // rejected_flag -1, where a null flag counts as 0. A
                                            // line can only be counted as rejected if it was first
                                            // counted as invoiced, so show_rejected never exceeds
                                            // show_invoiced.
                                            isRejected = HelpClasses.GetDBInt("select count(*) from leaout inner join leaoutdet on leaout.leaout_id = leaoutdet.leaout_id where " +
                                                                        "" + isyDBC.isyNvl("rejected_flag", "0") + " = - 1 and " +
                                                                        "leaout.ecorep_id = " + rec_lealease["ecorep_id"].ToString() + " and " +
                                                                        "leaoutdet.leasedet_id = " + recleaoutdet["leasedet_id"].ToString() + " and " +
                                                                        "leaoutdet.leasedet_type = '" + recleaoutdet["leasedet_type"].ToString().Replace("'", "''") + "'") > 0;
                                            if (isRejected)
                                            {
                                                show_rejected++;
                                            }
                                        }
                                        // The amount is added before the removal checks below, so
                                        // amountExtraInvoices also counts lines those checks
                                        // remove. A line with a blank amount is queued for
                                        // removal.
                                        if (recleaoutdet["det_amount"].ToString().Length > 0)
                                        {
                                            amountExtraInvoices = amountExtraInvoices + Convert.ToDouble(recleaoutdet["det_amount"]);
                                        }
                                        else
                                        {
                                            rowsToDelete.Add(recleaoutdet);
                                        }

                                        // && binds tighter than ||, so this reads as regenerate OR
                                        // (already invoiced AND forecast) OR rejected. In a real
                                        // run an already invoiced line is kept unless its source
                                        // is flagged or its invoice was rejected.
                                        if ((regenerate || alreadyIinvoiced && !b_generateinvoice) || isRejected)
                                        {
                                            rowsToDelete.Add(recleaoutdet);
                                        }

                                        // When a single forecast due date is being rebuilt, lines
                                        // for every other date in the window are dropped.
                                        if (dueDateToUpdate.HasValue && duedate.Date != dueDateToUpdate.Value.Date)
                                        {
                                            rowsToDelete.Add(recleaoutdet);
                                        }
                                    }
                                    else 
                                    {
                                        // Lines outside the window and lines with no due date
                                        // never belong to these extra invoices, so they are
                                        // removed.
                                        rowsToDelete.Add(recleaoutdet);
                                    }
                                }
                                else
                                {
                                    rowsToDelete.Add(recleaoutdet);
                                }
                            }

                            if (rowsToDelete.Count > 0)
                            {

                                // Rows are deleted only after the loop, because deleting them
                                // while enumerating Rows would change the collection during the
                                // foreach. A newly added row is removed from the table outright,
                                // while a row loaded from the database is marked as deleted.
                                foreach (DataRow rw in rowsToDelete)
                                {
                                    rw.Delete();
                                }
                            }
                            #endregion // Check regenerate rejected periods

                            #region Check that leaout has details. If not, delete leaout
                            var deleteThese = new List<DataRow>();
                            foreach (DataRow recleaout in ds_lea.Tables["leaout"].Rows)
                            {
                                // Compute sums det_amount over the remaining details of each
                                // header and returns DBNull when none are left, which becomes an
                                // empty string. The rounded totals set earlier are replaced here
                                // by these unrounded sums.
                                recleaout["total_amount"] = ds_lea.Tables["leaoutdet"].Compute("Sum(det_amount)", "leaout_id = " + recleaout["leaout_id"].ToString());

                                // Headers with no details left or a sum of exactly 0 are removed,
                                // so no empty extra invoice is saved.
                                if (recleaout["total_amount"].ToString().Length == 0 || recleaout["total_amount"].ToString() == "0")
                                {
                                    deleteThese.Add(recleaout);
                                }
                            }

                            foreach (DataRow dr in deleteThese)
                            {
                                dr.Delete();
                            }
                            #endregion // Check that leaout has details. If not, delete leaout
                        }

                        if (b_generateinvoice)
                        {
                            // With nothing left to invoice, the message says how many lines were
                            // skipped as rejected, if any.
                            if (ds_lea.Tables["leaoutdet"].Rows.Count == 0)
                            {
                                if (show_rejected > 0)
                                {
                                    sMessage = cJTApplicationText.GetUserMessage("SINGLEREJECTED", show_rejected.ToString());
                                }
                                else
                                {
                                    sMessage = cJTApplicationText.GetUserMessage("NOTHINGFORSIMPLEINVOICE");
                                }
                            }
                            else
                            {
                                int count_leaoutdets = ds_lea.Tables["leaoutdet"].Rows.Count;

                                #region Save invoice data
                                // SaveDataSet writes the data set and returns the keys of the
                                // saved invoices, which become this method's result.
                                savedInvoiceIds = SaveDataSet();
                                b_generated = true;

                                // Example: with 3 already invoiced lines and 1 rejected,
                                // SINGLEREJECTED2 receives 1 and 3. With 2 and 2, SINGLEREJECTED
                                // receives 2. With 2 invoiced and none rejected, SINGLEREGEN
                                // receives 2.
                                if (show_rejected == 0 && show_invoiced == 0)
                                {
                                    sMessage = cJTApplicationText.GetUserMessage("SINGLEINVOICEGEN", count_leaoutdets.ToString());
                                }
                                else
                                {
                                    if (show_rejected > 0)
                                    {
                                        if (show_invoiced > 0 && show_invoiced > show_rejected)
                                        {
                                            sMessage = cJTApplicationText.GetUserMessage("SINGLEREJECTED2", show_rejected.ToString(), show_invoiced.ToString());
                                        }
                                        else
                                        {
                                            sMessage = cJTApplicationText.GetUserMessage("SINGLEREJECTED", show_rejected.ToString());
                                        }
                                    }
                                    else
                                    {
                                        sMessage = cJTApplicationText.GetUserMessage("SINGLEREGEN", show_invoiced.ToString());
                                    }
                                }
                                #endregion
                            }
                        }
                        else if (ds_lea.Tables["leaoutdet"].Rows.Count > 0)
                        {
                            // A forecast with lines left is saved through the prognosis path.
                            // Neither b_generated nor the message is changed.
                            this.SavePrognoseDataSet();
                        }
                    }
                }
            }
            #endregion // Create new simple invoice data

            #region Delete leaout where there are no details
            // After saving, any extra invoice header in the window that has no details left is
            // removed. This includes headers whose details were cleared at the start and not
            // rebuilt.
            if (b_generateinvoice && v_lealease_id.ToString().Length > 0)
            {
                string sError = HelpClasses.RunDeleteCommand("delete from leaout where " + isyDBC.isyDateToInt("date_due") + " >= " + isyDBC.isyDateToInt(fromdate) + " and " +
                isyDBC.isyDateToInt("date_due") + " <= " + isyDBC.isyDateToInt(todate) + " " +
                "and inv_type = 'E' and lealease_id = " + v_lealease_id.ToString() + " and not exists " +
                "(select 1 from leaoutdet where leaoutdet.leaout_id = leaout.leaout_id)");
                
                if (sError != "OK")
                {
                    sMessage = sError;
                    throw (new DatabaseException(sMessage));
                }
            }
            #endregion // Delete leaout where there are no details

            return savedInvoiceIds;
        }

        /// <summary>
        /// Creates a simple invoice in a leaout entry
        /// by using the database package
        /// </summary>
        private void EnkeltFakturaFromDatabasePackage(int in_lealease_id, bool b_generateinvoice, ref bool b_generated, ref string sMessage)
        {
            // Only a real run calls the procedure. For a forecast the method returns without
            // touching b_generated or sMessage.
            if (b_generateinvoice)
            {
                // The procedure is called for month 1 of the current year, whatever period the
                // caller asked for.
                int iMonth = 1;
                int iYear = DateTime.Now.Year;

                // Whether anything was produced is judged by comparing the row count of the whole
                // leaout table before and after the call.
                int count_before = HelpClasses.GetDBInt("select count(*) from leaout");
                //Call stored proc in leaservice database
                //Check for errors
                int iProcStatus = 0;

                ActiveDatabase.DatabaseHandler.NewStoredProcedureCommand("lea_inv_fdv.leaf_inv_lease");
                //Add parameters
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "lealease_id", "number", 0, in_lealease_id, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_year", "number", 0, iYear, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_month", "number", 0, iMonth, "In");
                // Inside this branch b_generateinvoice is true, so inv_forecast is 0.
                // inv_onetimeinv is 1 here, whereas GenerateFromDatabasePackage passes 0.
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_forecast", "number", 0, b_generateinvoice ? 0 : 1, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_onetimeinv", "number", 0, 1, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_checked", "number", 0, 0, "In");
                // ExecuteStoredProcedureSQL returns "OK" on success, and any other text is thrown.
                sMessage = ActiveDatabase.DatabaseHandler.ExecuteStoredProcedureSQL(ref iProcStatus);
                if (sMessage != "OK")
                {
                    throw (new DatabaseException(sMessage));
                }
                if (HelpClasses.GetDBInt("select count(*) from leaout") > count_before)
                {
                    sMessage = "Fakturagrunnlag generert";
                    b_generated = true;
                }
                else
                {
                    sMessage = "Ingen nye fakturagrunnlag ble laget";
                    b_generated = false;
                }
            }
        }

        /// <summary>
        /// Sets the data row for a simple invoice.
        /// </summary>
        private DataRow SetInvoiceDataRowSimpleInvoice(bool b_generateinvoice, int invoicemonth, DateTime dueDate, DataRow rec_lealease, ref DataRow drlog)
        {
            // pathSuffix switches both the table and the id sequence to the "_prog" forecast
            // variants. The rejected-flag filter applies only to real invoices.
            string sMessage = "OK";
            string pathSuffix = "";
            string forecastOnlyCondition = isyDBC.isyNvl("rejected_flag", "0") + " <> -1 and ";

            if (!b_generateinvoice)
            {
                pathSuffix = "_prog";
                forecastOnlyCondition = "";
            }

            // Loads any existing extra invoice header for this contract, customer and due date
            // that has not been credited (credit_flag null or 0). The search below looks in
            // dtleaout.
            if (v_lealease_id.ToString().Length > 0 && dueDate != DateTime.MinValue)
            {
                sMessage = ActiveDatabase.DatabaseHandler.GetDataSet(ds_lea, "leaout", "select * from leaout" + pathSuffix
                    + " where " + forecastOnlyCondition + " inv_type = 'E' and " + isyDBC.isyNvl("credit_flag", "0") + " = 0 and lealease_id = " +
                    v_lealease_id.ToString() + " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() +
                    " and " + isyDBC.isyDateToInt("date_due") + " = " + isyDBC.isyDateToInt(dueDate));
                if (sMessage != "OK")
                {
                    throw (new DatabaseException(sMessage));
                }
            }

            #region Check if invoice already is made
            bool foundInvoice = false;
            // The first header with the same due date is reused, and drlog hands it back to the
            // caller through the ref parameter.
            foreach (DataRow row in dtleaout.Rows)
            {
                if (row["date_due"].ToString().Length > 0)
                {
                    if (Convert.ToDateTime(row["date_due"]).Date == dueDate.Date)
                    {
                        foundInvoice = true;
                        drlog = row;
                        break;
                    }
                }
            }
            #endregion // Check if invoice already is made

            if (foundInvoice)
            {
                v_leaout_id = Convert.ToInt32(drlog["leaout_id"]);
                // On a real run, details on the reused header whose leasepro, leaseadd or leasesub
                // source row no longer exists are deleted. Only those details are removed, and the
                // others are kept.
                if (b_generateinvoice)
                {
                    HelpClasses.RunDeleteCommand("delete from leaoutdet where leasedet_type = 'leasepro' " +
                    "and leaout_id = " + v_leaout_id.ToString() +
                    " and not exists (select 1 from leasepro where leasepro_id = leaoutdet.leasedet_id)");

                    HelpClasses.RunDeleteCommand("delete from leaoutdet where leasedet_type = 'leaseadd' " +
                    "and leaout_id = " + v_leaout_id.ToString() +
                    " and not exists (select 1 from leaseadd where leaseadd_id = leaoutdet.leasedet_id)");

                    HelpClasses.RunDeleteCommand("delete from leaoutdet where leasedet_type = 'leasesub' " +
                    "and leaout_id = " + v_leaout_id.ToString() +
                    " and not exists (select 1 from leasesub where leasesub_id = leaoutdet.leasedet_id)");
                }
            }
            else
            {
                // No header for this date, so a new one is created. With temporary ids the next id
                // is the list size plus 1: after two temporary ids the new header gets 3 and is
                // recorded in the list. Otherwise the database sequence is used.
                drlog = dtleaout.NewRow();
                if (setLeaOutDetIdWhenSaving)
                {
                    v_leaout_id = tempLeaOutProgIds.Count + 1;
                    tempLeaOutProgIds.Add(new TempSequenceId() { TempId = v_leaout_id });
                }
                else
                {
                    v_leaout_id = HelpClasses.NextSequenceId("leaout" + pathSuffix + "__leaout_id");
                }
                drlog["leaout_id"] = v_leaout_id;
                dtleaout.Rows.Add(drlog);
            }

            // These fields are written on reused and new headers alike, so a reused header takes
            // the contract's current values.
            drlog["created_date"] = DateTime.Now;
            drlog["created_by"] = cStartData.JTUser;
            drlog["inv_type"] = "E";
            drlog["lealease_id"] = v_lealease_id;
            drlog["ecocompany_code"] = rec_lealease["ecocompany_code"];
            drlog["fsmodule"] = rec_lealease["fsmodule"];
            drlog["description"] = rec_lealease["description"];
            drlog["lease_ident"] = rec_lealease["lease_ident"];
            drlog["ecorep_id"] = rec_lealease["ecorep_id"];
            drlog["repaddress_id"] = FindAddressID(rec_lealease["repaddress_id"].ToString(), rec_lealease["ecorep_id"].ToString());
            drlog["our_ref"] = OurRef(rec_lealease["contr_fsuser_code"].ToString());

            #region Your ref
            // your_ref falls back to rep_name when empty and is cut to 60 characters. A
            // 75-character name keeps its first 60.
            string sYourRef = rec_lealease["your_ref"].ToString().Length == 0 ? rec_lealease["rep_name"].ToString()
                : rec_lealease["your_ref"].ToString();
            if (sYourRef.Length > 60)
            {
                sYourRef = sYourRef.Substring(0, 60);
            }
            drlog["your_ref"] = sYourRef;
            #endregion // Your ref

            drlog["your_orderer"] = rec_lealease["your_orderer"];

            // invoicemonth 0 means the current calendar month is stored.
            if (invoicemonth == 0)
            {
                drlog["gen_month"] = DateTime.Now.Month;
            }
            else
            {
                drlog["gen_month"] = invoicemonth;
            }
            // Returns the same row that the ref parameter now holds. EnkeltFakturaFromCode uses
            // the ref parameter and ignores the return value.
            return drlog;
        }

        /// <summary>
        /// Inserts a new data row for an extra invoice
        /// </summary>
        private void InsertNewExtraInvoice(bool b_generateinvoice, int invoicemonth, DataRow rec_lealease, ref DataRow drlog)
        {
            string pathSuffix = "";

            if (!b_generateinvoice)
            {
                pathSuffix = "_prog";
            }

            // Unlike SetInvoiceDataRowSimpleInvoice, no existing header is looked up: a new row
            // with a fresh id is always added.
            drlog = dtleaout.NewRow();
            if (setLeaOutDetIdWhenSaving)
            {
                v_leaout_id = tempLeaOutProgIds.Count + 1;
                tempLeaOutProgIds.Add(new TempSequenceId() { TempId = v_leaout_id });
            }
            else
            {
                v_leaout_id = HelpClasses.NextSequenceId("leaout" + pathSuffix + "__leaout_id");
            }
            drlog["leaout_id"] = v_leaout_id;
            dtleaout.Rows.Add(drlog);

            drlog["created_date"] = DateTime.Now;
            drlog["created_by"] = cStartData.JTUser;
            drlog["inv_type"] = "E";
            drlog["lealease_id"] = v_lealease_id;
            drlog["ecocompany_code"] = rec_lealease["ecocompany_code"];
            drlog["fsmodule"] = rec_lealease["fsmodule"];
            drlog["description"] = rec_lealease["description"];
            drlog["lease_ident"] = rec_lealease["lease_ident"];
            drlog["ecorep_id"] = rec_lealease["ecorep_id"];
            drlog["repaddress_id"] = FindAddressID(rec_lealease["repaddress_id"].ToString(), rec_lealease["ecorep_id"].ToString());
            drlog["our_ref"] = OurRef(rec_lealease["contr_fsuser_code"].ToString());

            #region Your ref
            string sYourRef = rec_lealease["your_ref"].ToString().Length == 0 ? rec_lealease["rep_name"].ToString()
                : rec_lealease["your_ref"].ToString();
            if (sYourRef.Length > 60)
            {
                sYourRef = sYourRef.Substring(0, 60);
            }
            drlog["your_ref"] = sYourRef;
            #endregion // Your ref

            drlog["your_orderer"] = rec_lealease["your_orderer"];

            if (invoicemonth == 0)
            {
                drlog["gen_month"] = DateTime.Now.Month;
            }
            else
            {
                drlog["gen_month"] = invoicemonth;
            }

            #region Set LEASEREP_PCT
            // The shared lserep_pct is also set from this contract row, falling back to 100 when
            // the column is blank.
            if (rec_lealease["lserep_pct"].ToString().Length > 0)
            {
                lserep_pct = Convert.ToDouble(rec_lealease["lserep_pct"]);
            }
            else
            {
                lserep_pct = 100;
            }
            #endregion // Set LEASEREP_PCT
        }

        /// <summary>
        /// Generates a new invoice for a specific lease contract.
        /// </summary>
        public string Generate(out bool out_suppressMessage, int in_lealease_id, int in_year, int in_period, bool b_adjustduedate, string s_periodtype,
            bool b_generateinvoice, out bool b_generated, out double total_amount_period, out List<InvoiceKeyData> savedInvoiceIds)
        {
            // Every out value is assigned first, so callers get defined values even when the try
            // block fails early.
            out_suppressMessage = false;

            errormessage = "";

            string sMessage = "OK";
            string sMessageReturn = "OK";

            // b_generated starts as true, and only the generation paths or the catch blocks set it
            // to false.
            b_generated = true;
            suppressMessage = false;
            total_amount_period = 0;

            // Stays null on the stored procedure path and whenever an exception is caught.
            savedInvoiceIds = null;

            try
            {
                #region Databasepackage or code for invoice?
                // brukdatabasepakkeforfakturering chooses between the C# generation and the stored
                // procedure.
                if (!brukdatabasepakkeforfakturering)
                {
                    savedInvoiceIds = GenerateFromCode(in_lealease_id, in_year, in_period, b_adjustduedate, s_periodtype,
                    b_generateinvoice, ref b_generated, ref total_amount_period, ref sMessage);
                }
                else
                {
                    this.GenerateFromDatabasePackage(in_lealease_id, in_year, in_period, s_periodtype, 
                    b_generateinvoice, ref b_generated, ref sMessage);
                }
                #endregion
                sMessageReturn = sMessage;
            }
            catch (DatabaseException ex)
            {
                b_generated = false;
                sMessage = ex.DatabaseMessage;
                sMessageReturn = sMessage;
            }
            catch (Exception ex)
            {
                b_generated = false;
                sMessage = ex.Message;
                sMessageReturn = sMessage;
            }

            return sMessageReturn;
        }

        // Make the invoice from a database package
        private void GenerateFromDatabasePackage(int in_lealease_id, int in_year, int in_period, string s_periodtype, bool b_generateinvoice,
            ref bool b_generated, ref string sMessage)
        {
            if (b_generateinvoice)
            {
                // For period type "P", in_period counts periods of the contract's frequency and is
                // turned into the first month of that period. Example: M3 period 2 gives 2*3-2 = 4
                // (April), M6 period 2 gives 7, and M12 always gives 1. An unknown freqtype keeps
                // in_period as it is.
                int iMonth = in_period;
                if (s_periodtype == "P" && freqtype != null && freqtype.Length > 0)
                {
                    if (freqtype == "M1")
                    {
                        iMonth = in_period;
                    }
                    else if (freqtype == "M2")
                    {
                        iMonth = in_period * 2 - 1;
                    }
                    else if (freqtype == "M3")
                    {
                        iMonth = in_period * 3 - 2;
                    }
                    else if (freqtype == "M4")
                    {
                        iMonth = in_period * 4 - 3;
                    }
                    else if (freqtype == "M6")
                    {
                        iMonth = in_period * 6 - 5;
                    }
                    else if (freqtype == "M12")
                    {
                        iMonth = 1;
                    }
                }

                int count_before = HelpClasses.GetDBInt("select count(*) from leaout");
                //Call stored proc in leaservice database
                //Check for errors
                int iProcStatus = 0;

                ActiveDatabase.DatabaseHandler.NewStoredProcedureCommand("lea_inv_fdv.leaf_inv_lease");
                //Add parameters
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "lealease_id", "number", 0, in_lealease_id, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_year", "number", 0, in_year, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_month", "number", 0, iMonth, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_forecast", "number", 0, b_generated ? 0 : 1, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_onetimeinv", "number", 0, 0, "In");
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "inv_checked", "number", 0, 0, "In");
                sMessage = ActiveDatabase.DatabaseHandler.ExecuteStoredProcedureSQL(ref iProcStatus);
                if (sMessage != "OK")
                {
                    throw (new DatabaseException(sMessage));
                }
                // When no new leaout rows appear, b_generated is set to false. Otherwise it keeps
                // the value it came in with, which Generate sets to true.
                if (HelpClasses.GetDBInt("select count(*) from leaout") > count_before)
                {
                    sMessage = "Fakturagrunnlag generert for periode " + in_period.ToString();
                }
                else
                {
                    sMessage = "Ingen nye fakturagrunnlag ble laget";
                    b_generated = false;
                }

            }
        }

        /// <summary>
        /// Generates the invoice
        /// </summary>
        private List<InvoiceKeyData> GenerateFromCode(int in_lealease_id, int in_year, int in_period, bool b_adjustduedate, string s_periodtype,
            bool b_generateinvoice, ref bool b_generated, ref double total_amount_period, ref string sMessage)
        {
            List<InvoiceKeyData> savedInvoiceIds = new List<InvoiceKeyData>();

            // These shared fields carry the contract, year and period to the helper methods called
            // below. invoiceyear is also used in the forecast total lookup.
            v_lealease_id = in_lealease_id;
            invoiceyear = in_year;
            invoicemonth = in_period;

            periodtobeinvoiced = in_period;
            existsinleaout = false;

            #region Select from contract tables
            // A contract that fails this check stops generation with its error text.
            sMessage = FetchContractIfValid(b_generateinvoice);
            if (sMessage != "OK")
            {
                throw (new DatabaseException(sMessage));
            }
            #endregion // Select from contract tables

            double a_total_amount_period = 0;

            // The loop runs once per contract row, and any failure in it stops the whole run
            // through an exception.
            if (dt_lealease.Rows.Count > 0)
            {
                bool existingInvoiceForPeriod = false;
                bool countedregulationvalues = false;

                #region Loop through dt_lealease (outer loop)
                foreach (DataRow rec_lealease in dt_lealease.Rows)
                {
                    #region Set LEASEREP_PCT
                    if (rec_lealease["lserep_pct"].ToString().Length > 0)
                    {
                        lserep_pct = Convert.ToDouble(rec_lealease["lserep_pct"]);
                    }
                    else
                    {
                        lserep_pct = 100;
                    }
                    #endregion // Set LEASEREP_PCT

                    #region Check common data
                    sMessage = CheckValidLeaseData(rec_lealease);
                    if (sMessage != "OK")
                    {
                        throw (new DatabaseException(sMessage));
                    }
                    #endregion // Check common data

                    #region Set start and end date for periods
                    // A date error is fatal only on a real run. A forecast continues with the
                    // dates as they were left.
                    sMessage = SetInvoiceDates(rec_lealease, b_adjustduedate, s_periodtype, true);
                    if (sMessage != "OK" && b_generateinvoice)
                    {
                        throw (new DatabaseException(sMessage));
                    }
                    #endregion // Set start and end date for periods

                    #region Check regulation
                    // toberegulatedthisperiod is reset for each contract row and is read again at
                    // GetDetailData and at the estimate step.
                    toberegulatedthisperiod = false;
                    DataSet ds_leaserv = null;

                    // A real run checks regulation for every row. A forecast checks it only until
                    // countedregulationvalues becomes true, which happens when the first row
                    // reaches detail generation. A forecast also passes regulationAmounts.
                    if (b_generateinvoice || !countedregulationvalues)
                    {
                        ds_leaserv = CheckRegulation(rec_lealease, b_generateinvoice, b_generateinvoice ? null : this.regulationAmounts);
                        bool periodIsRegulationPeriod = PeriodIsRegulationPeriod(in_period, rec_lealease["leafreq_type"]?.ToString(), rec_lealease["sch_cpi_month"].ToString());

                        // A regulation period without regulation data sets
                        // regulatePrognosisForNextPeriod. That flag is cleared once
                        // CheckRegulation returns data tables.
                        if (ds_leaserv.Tables.Count == 0 & periodIsRegulationPeriod)
                        {
                            regulatePrognosisForNextPeriod = true;
                        }

                        SetPreviousRegulationData(ds_leaserv, periodIsRegulationPeriod || regulatePrognosisForNextPeriod);

                        if (ds_leaserv.Tables.Count > 0)
                        {
                            regulatePrognosisForNextPeriod = false;
                        }
                    }

                    #endregion // Check regulation

                    #region Check if invoice already is made
                    // The period text for messages comes from v_date_from and v_date_to, set by
                    // SetInvoiceDates.
                    string thisPeriod = v_date_from.ToShortDateString() + " - " + v_date_to.ToShortDateString();
                    bool foundInvoiceForPeriod = false;
                    bool existingForecastForPeriod = false;

                    existingInvoiceForPeriod = CheckIfAlreadyInvoiced(rec_lealease, out foundInvoiceForPeriod, out existingForecastForPeriod);

                    // A rejected invoice for this period stops the whole run with REJECTEDINVOICE.
                    if (CheckIfRejected(rec_lealease))
                    {
                        sMessage = cJTApplicationText.GetUserMessage("REJECTEDINVOICE", thisPeriod);
                        throw (new DatabaseException(sMessage));
                    }
                    #endregion // Check if invoice already is made

                    #region Don't generate invoice when there exists one already for one of the periods
                    bool existingInvoiceForOnePeriod = false;
                    // An already invoiced period is skipped only on a real run and only when
                    // doNotGenerateInvoiceForPeriodsInLog is set.
                    if (b_generateinvoice && existingInvoiceForPeriod && doNotGenerateInvoiceForPeriodsInLog)
                    {
                        existingInvoiceForOnePeriod = true;
                    }
                    #endregion // Don't generate invoice when there exists one already for one of the periods

                    if (!existingInvoiceForOnePeriod)
                    {
                        #region Set leaout-row
                        DataRow record = SetInvoiceDataRow(b_generateinvoice, rec_lealease);
                        #endregion // Set leaout-row

                        #region Fetch, sort and save leaoutdet data
                        // Regulated detail data is fetched only on a real run in a period that
                        // needs regulation.
                        sMessage = GetDetailData(toberegulatedthisperiod && b_generateinvoice);
                        if (sMessage != "OK")
                        {
                            throw (new DatabaseException(sMessage));
                        }
                        #endregion // Fetch, sort and save leaoutdet data

                        #region Set current regulation data
                        // The current regulation data is set once per call, and the estimated
                        // amount is added only for a forecast in a regulation period.
                        if (!countedregulationvalues)
                        {
                            SetCurrentRegulationData();

                            if (toberegulatedthisperiod && !b_generateinvoice && ds_leaserv != null)
                            {
                                SetCurrentAmountEstimated();
                            }
                        }
                        countedregulationvalues = true;
                        #endregion // Set current regulation data

                        SetSeasonData(rec_lealease);

                        // The period total is leasepro plus the leaseadd and leasesub lines not
                        // marked 'E' plus the turnover lines. Example: 1000 + 200 - 50 + 0 = 1150.
                        a_total_amount_period = AddForLeasePro(b_generateinvoice);

                        DataRow[] rows = dt_leaseadd.Select("enkeltfaktura <> 'E'");
                        a_total_amount_period = a_total_amount_period + AddForLeaseAdd(rows, "leaseadd", b_generateinvoice, false);
                        DataRow[] rows2 = dt_leasesub.Select("enkeltfaktura <> 'E'");
                        a_total_amount_period = a_total_amount_period + AddForLeaseAdd(rows2, "leasesub", b_generateinvoice, false);
                        a_total_amount_period = a_total_amount_period + AddInvoiceLinesForLeaTurn(in_year, in_period, b_generateinvoice);

                        // Banker's rounding again: 1150.5 is stored as 1150, and 1151.5 as 1152.
                        record["total_amount"] = Math.Round(a_total_amount_period);

                        // Check for more than one invoice/prognose in data
                        bool regenerate = false;

                        // If the period already has an invoice or forecast, a real run lets
                        // CheckPreviousInvoices decide through regenerate, while a forecast adds
                        // to the running total through GetTotalAmountForeCast.
                        if (existingInvoiceForPeriod || foundInvoiceForPeriod)
                        {
                            if (b_generateinvoice)
                            {
                                CheckPreviousInvoices(rec_lealease, record, ref regenerate);
                            }
                            else
                            {
                                total_amount_period = GetTotalAmountForeCast(total_amount_period, rec_lealease);
                            }
                        }
                        else
                        {
                            if (!b_generateinvoice)
                            {
                                // For a forecast with existsinleaout set, the computed sum is
                                // replaced by the stored total of the matching inv_type 'F'
                                // invoice for this year and period. The total is then added to
                                // total_amount_period, which builds up across contract rows.
                                if (existsinleaout)
                                {
                                    a_total_amount_period = HelpClasses.GetDBDouble("select total_amount from leaout " +
                                        " where inv_type = 'F' and " + isyDBC.isyNvl("credit_flag", "0") + " = 0 and lealease_id = " + v_lealease_id.ToString() +
                                        " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() +
                                        " and year = " + invoiceyear.ToString() + " and period = " + i_periodno.ToString());
                                }
                                total_amount_period = a_total_amount_period + total_amount_period;
                            }
                        }

                        // SaveInvoice runs only if the leaout table in ds_lea has rows. Otherwise
                        // the period is reported with INVOICEEXISTPERIOD and the message is marked
                        // to be suppressed.
                        if (ds_lea.Tables["leaout"].Rows.Count > 0)
                        {
                            savedInvoiceIds = SaveInvoice(thisPeriod, b_generateinvoice, ref b_generated, ref sMessage, existingInvoiceForPeriod, record, regenerate, existingForecastForPeriod);
                        }
                        else
                        {
                            b_generated = false;
                            suppressMessage = true;
                            sMessage = cJTApplicationText.GetUserMessage("INVOICEEXISTPERIOD", thisPeriod);
                        }
                    }
                    else
                    {
                        // The row is skipped with ALREADYINVOICED and the loop goes on, so
                        // sMessage ends up holding the last row's outcome.
                        b_generated = false;
                        suppressMessage = true;
                        sMessage = cJTApplicationText.GetUserMessage("ALREADYINVOICED", thisPeriod);
                    }
                }
                #endregion // Loop through dt_lealease (outer loop)
            }
            else
            {
                // A contract with no rows is never invoiceable, and the NOTINVOICEABLE text
                // reaches the caller through Generate's catch block.
                b_generated = false;
                throw (new DatabaseException(cJTApplicationText.GetUserMessage("NOTINVOICEABLE")));
            }

            return savedInvoiceIds;
        }
        #endregion // Methods
    }
    #endregion // Fakturering class
}

#endregion // Invoice namespace
