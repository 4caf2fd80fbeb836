/*
 * Credits and corrects invoices that already sit in the log, and holds the period, pay-date and
 * amount helpers for pricing contract detail lines. A credit or correction reads one header and
 * its lines from lealog and lealogdet. It copies them into new leaout and leaoutdet rows under
 * fresh sequence ids, flags the source log row, then calls UpdateOneContract for the lease.
 * CreateCorrection first calls CreateCredit, so a correction that succeeds also leaves a credit
 * behind. The helpers share instance fields: the invoice period bounds, months_in_period,
 * invoiceyear, lserep_pct and the loaded contract tables must be set before InsertDetailOut,
 * SetDatesForContractDetail or CheckExistingDetailRow run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using FDVLib;
using FDVUserMessage;
using System.Data.Common;
using CommonLibraries.DatabaseManager;

namespace Invoicing
{
  /// <summary>
  /// Faktureringsprosessen
  /// </summary>
  public partial class Fakturering
  {

    #region Member Variables

    private bool nothingToPay = false, contractIsExpired = false, 
                 doNotGenerateInvoiceForPeriodsInLog = false;
    /// <summary>
    /// invoiceyear gives the year for pay dates and season dates. Together with v_lealease_id and
    /// i_periodno it selects the log rows that CheckExistingDetailRow counts.
    /// </summary>
    int invoicemonth = 0, periodtobeinvoiced = 0, invoiceyear = 0, v_lealease_id = 0, i_periodno = 0, i_partly = 0;
    /// <summary>
    /// v_date_from and v_date_to bound the invoice period that detail lines are priced against.
    /// d_rent_start_date and d_rent_end_date are the outer limits that SetDatesForContractDetail
    /// clamps each detail's dates to.
    /// </summary>
    DateTime v_date_from, v_date_to, d_rent_start_date, d_rent_end_date;
    private bool b_season = false;
    /// <summary>
    /// Contract-wide season limits, used while b_season is set for a detail that has no season day
    /// and month of its own; null means no limit on that side.
    /// </summary>
    object dt_min_season_from = null, dt_max_season_to = null;
    /// <summary>
    /// Months per invoice period; 0 and negative values get their own handling in
    /// FirstMonthInPeriod and InvoicePeriod.
    /// </summary>
    private int months_in_period = 0;
    /// <summary>
    /// Percentage applied to detail amounts in InsertDetailOut: 100 leaves the amount unchanged, 50
    /// halves it.
    /// </summary>
    private double lserep_pct = 100.00;
    private DateTime f_date_due;
    /// <summary>
    /// Its leaoutdet table holds the output lines that InsertDetailOut looks up by leasedet type
    /// and id, to update or delete them.
    /// </summary>
    private DataSet ds_lea;
    /// <summary>
    /// Row 0 of dt_lealease supplies the contract's rent start and end dates, used as defaults for
    /// detail dates.
    /// </summary>
    DataTable dtleaout, dtleaoutdet, dt_lealease, dt_leasepro, dt_leaseadd, dt_leasesub, dt_leaturn, dtpreviousInvoicedetails;
    DataTable leaaddtypeTable, ecoarticleTable, ecoactTable, ecoorgTable, invvatTable;
    /// <summary>
    /// Backs InvoiceID; the string parameters of the same name in CreateCredit and CreateCorrection
    /// hide it, so those methods leave it unchanged.
    /// </summary>
    private int v_leaout_id = 0;
    private bool toberegulatedthisperiod = false, regulatePrognosisForNextPeriod= false, 
                 brukdatabasepakkeforfakturering=false, existsinleaout = false, suppressMessage = false,
                 propertiesWithoutBuildingExists = false, detailDataFetchedFromDatabase = false;
    bool contractDataFetchedFromDatabase = false;
    private double invoicedAmount = 0;

    /// <summary>
    /// Turns an id into a numeric literal for SQL text: " 42 " becomes "42". Null or non-numeric
    /// input becomes NULL, and a comparison with NULL matches no row, so such an id finds nothing
    /// instead of breaking the statement.
    /// </summary>
    private static string SqlId(string id)
    {
        long value;
        if (id != null && long.TryParse(id.Trim(), out value))
            return value.ToString();
        return "NULL";
    }

    /// <summary>
    /// Prepares text for a single-quoted SQL literal by doubling each quote, so it's becomes it''s;
    /// null becomes an empty string.
    /// </summary>
    private static string SqlText(string text)
    {
        return text == null ? "" : text.Replace("'", "''");
    }

    /// <summary>
    /// A flag counts as set only when its value reads -1. Both outputs start false, so an id with
    /// no rows reports neither.
    /// </summary>
    private void CheckAlreadyHandled(string leaoutId, out bool credited, out bool corrected)
    {
        credited = false;
        corrected = false;

        string safeId = SqlId(leaoutId);
        // The union looks in both the log and the output table, and every row returned is
        // checked, so a flag set on any of them is seen.
        DataTable tbl = HelpClasses.GetDataTable("select credit_flag, correction_flag from lealog where leaout_id = " + safeId + " union select credit_flag, correction_flag from leaout where leaout_id = " + safeId);
        
        foreach (DataRow row in tbl.Rows)
        {
            // The length test skips DBNull, whose text is empty.
            if (row["credit_flag"].ToString().Length > 0 && Convert.ToString(row["credit_flag"]) == "-1")

                credited = true;

            if (row["correction_flag"].ToString().Length > 0 && Convert.ToString(row["correction_flag"]) == "-1")

                corrected = true;

        }
    }
    private const string kStatusFlag = "status_flag";

    /// <summary>
    /// Method for making a credit of an invoice
    /// </summary>
    /// <param name="v_leaout_id">The invoice to be credited</param>
    /// <returns>"OK" or an error message</returns>
    public string CreateCredit(string v_leaout_id)
    {
      // Credits every line of the invoice and discards the new credit's id.
      int temp = 0;
      return CreateCredit(v_leaout_id, null, out temp);
    }
    /// <summary>
    /// Method for making a credit of an invoice
    /// </summary>
    /// <param name="v_leaout_id">The invoice to be credited</param>
    /// <param name="detailIds">List of which invoice details will be included in the credit</param>
    /// <param name="newInvoiceId">The id of the new credit to be</param>
    /// <returns>"OK" or an error message</returns>
    public string CreateCredit(string v_leaout_id, List<int> detailIds, out int newInvoiceId)
    {
        // Errors come back as the returned text instead of an exception; the catch blocks below
        // turn database and other exceptions into that text.
        string errTxt = "OK";
        newInvoiceId = 0;
        
        try
        {

            bool credited, corrected;
            // A log row that already has credit_flag -1 is refused. The update near the end of
            // this method sets that flag, which is what stops the same invoice being credited
            // twice.
            CheckAlreadyHandled(v_leaout_id, out credited, out corrected);

            if (credited)
                return  cJTApplicationText.GetUserMessage("AlreadyCredited");

            /// sjekk att kontrakten eksisterer..
            string sqlText = "";

            // One customer id needs a lease with no expiration date. All others need the lease
            // status to have a non-zero invoice_flag, with a missing flag read as 0. A count of
            // zero ends in the LEASEEXPIRED message.
            if (cStartData.CustomerID == "5337")
            {
                sqlText = "select count(*) from lealease inner join lealog on lealease.lealease_id = lealog.lealease_id "
                    + "where lealog.leaout_id = " + SqlId(v_leaout_id) + " and lealease.expiration_date is null";
            }
            else
            {
                sqlText = "select count(*) from lealog inner join lealease on lealog.lealease_id = lealease.lealease_id "
                    + "inner join leastatus on lealease.lea_status = leastatus.lea_status "
                    + "where lealog.leaout_id = " + SqlId(v_leaout_id)
                    + " and " + isyDBC.isyNvl("leastatus.invoice_flag", "0") + " <> 0 "; // Oppsigelse
            }


            if (HelpClasses.GetDBInt(sqlText) > 0)
                {
                    // ds_out receives the source rows read from lealog and lealogdet, and ds_log
                    // collects the new leaout and leaoutdet rows to insert; all four tables come
                    // from CreateDataTable.
                    DataSet ds_out = new DataSet();
                    DataSet ds_log = new DataSet();
                    ds_log.Tables.Add(HelpClasses.CreateDataTable("leaout"));
                    ds_out.Tables.Add(HelpClasses.CreateDataTable("lealog"));
                    ds_log.Tables.Add(HelpClasses.CreateDataTable("leaoutdet"));
                    ds_out.Tables.Add(HelpClasses.CreateDataTable("lealogdet"));
                    
                    ActiveDatabase.DatabaseHandler.GetDataSet(ds_out, "lealog", "select * from lealog where leaout_id = " + SqlId(v_leaout_id));
                    ActiveDatabase.DatabaseHandler.GetDataSet(ds_out, "lealogdet", "select * from lealogdet where leaout_id = " + SqlId(v_leaout_id));

                    // Exactly one log header and at least one line are required; otherwise the
                    // NOTHINGTOCREDIT message is returned. A detailIds list that matches no line
                    // still writes a header, with total 0.
                    if (ds_out.Tables["lealog"].Rows.Count == 1 && ds_out.Tables["lealogdet"].Rows.Count > 0)
                    {
                        string lealease_id = "";
                        int newCreditInvoiceId = HelpClasses.NextSequenceId("leaout__leaout_id");
                        // The id is handed out before anything is inserted, so after a later
                        // failure the caller can hold an id that was never written.
                        newInvoiceId = newCreditInvoiceId;
                        
                        DataRow log_dr = ds_out.Tables["lealog"].Rows[0];
                        DataRow out_dr;
                        out_dr = ds_log.Tables["leaout"].NewRow();

                        // Copies the header column by column, skipping names that start with
                        // approved or rejected in any case, so those columns stay empty on the
                        // credit. Columns that leaout lacks are skipped too, and lealease_id is
                        // kept for the contract update.
                        foreach (DataColumn col in ds_out.Tables["lealog"].Columns)
                        {
                            if (!col.ColumnName.ToLower().StartsWith("approved") && !col.ColumnName.ToLower().StartsWith("rejected"))
                            {
                                if (ds_log.Tables["leaout"].Columns.Contains(col.ColumnName))
                                    out_dr[col.ColumnName] = log_dr[col.ColumnName];
                                if (col.ColumnName.ToLower() == "lealease_id")
                                    lealease_id = log_dr["lealease_id"].ToString();
                            }

                        }

                        out_dr["leaout_id"] = newCreditInvoiceId;
                        out_dr["created_date"] = DateTime.Now;
                        out_dr["created_by"] = cStartData.JTUser;
                        // The credit has type K and credit_flag -1, and it points back at the
                        // credited invoice through credit_leaout_id.
                        out_dr["inv_type"] = "K";

                        out_dr["credit_flag"] = -1;
                        out_dr["credit_leaout_id"] = v_leaout_id;
                        if (out_dr["total_amount"].ToString().Length > 0)
                            out_dr["total_amount"] = Math.Round(Convert.ToDouble(out_dr["total_amount"]) * -1.00);
                        ds_log.Tables["leaout"].Rows.Add(out_dr);

                        double totalAmount = 0;

                        foreach (DataRow logdet_dr in ds_out.Tables["lealogdet"].Rows)
                        {
                            // A null detailIds takes every line; otherwise only lines whose
                            // leaoutdet_id is listed are credited.
                            if (detailIds == null || detailIds.Contains(Convert.ToInt32(logdet_dr["leaoutdet_id"])))
                            {
                                DataRow outdet_dr = ds_log.Tables["leaoutdet"].NewRow();
                                foreach (DataColumn col in ds_out.Tables["lealogdet"].Columns)
                                {
                                    if (ds_log.Tables["leaoutdet"].Columns.Contains(col.ColumnName))
                                        outdet_dr[col.ColumnName] = logdet_dr[col.ColumnName];
                                }
                                // Each credited line keeps a link to the line it reverses and gets
                                // its own id from the leaoutdet sequence.
                                outdet_dr["credit_leaoutdet_id"] = logdet_dr["leaoutdet_id"];
                                outdet_dr["leaout_id"] = newCreditInvoiceId;
                                outdet_dr["leaoutdet_id"] = HelpClasses.NextSequenceId("leaoutdet__leaoutdet_id");
                                double det_amount = 0;
                                // A corrected amount wins over the original. A line with
                                // det_amount 300 and det_amount_correction 250 becomes det_amount
                                // -250 with the correction cleared; without a correction, 300
                                // becomes -300. A line with neither amount adds 0.
                                if (outdet_dr["det_amount_correction"].ToString().Length > 0)
                                {
                                    det_amount = Convert.ToDouble(outdet_dr["det_amount_correction"]) * -1.00;
                                    outdet_dr["det_amount_correction"] = DBNull.Value;
                                    outdet_dr["det_amount"] = det_amount;
                                }
                                else if (outdet_dr["det_amount"].ToString().Length > 0)
                                {
                                    det_amount = Convert.ToDouble(outdet_dr["det_amount"]) * -1.00;
                                    outdet_dr["det_amount"] = det_amount;
                                }
                                ds_log.Tables["leaoutdet"].Rows.Add(outdet_dr);

                                totalAmount += det_amount;
                            }

                        }

                        // The header total is the sum of the negated line amounts built above, so
                        // it matches the lines actually credited.
                        out_dr["total_amount"] = totalAmount;


                        // Each insert returns OK or an error text; any other text is rethrown as a
                        // DatabaseException so the catch below returns it. The header is inserted
                        // before its lines.
                        errTxt = HelpClasses.InsertIntoTable(ds_log, "leaout");
                        if (errTxt != "OK")
                            throw new DatabaseException(errTxt);
                        errTxt = HelpClasses.InsertIntoTable(ds_log, "leaoutdet");
                        if (errTxt != "OK")
                            throw new DatabaseException(errTxt);


                        // Marks the source log row so CheckAlreadyHandled reports it as credited
                        // from now on.
                        HelpClasses.RunUpdateCommand("update lealog set credit_flag = -1 where leaout_id = " + SqlId(v_leaout_id));


                        // Runs the contract update only when the log header gave a lealease_id.
                        if (lealease_id.Length > 0)
                            UpdateOneContract(lealease_id, null, false, true);
                    }
                    else
                        throw new DatabaseException( cJTApplicationText.GetUserMessage("NOTHINGTOCREDIT"));
                }
                else
                    throw new DatabaseException( cJTApplicationText.GetUserMessage("LEASEEXPIRED"));

            }
            catch (DatabaseException exc)
            {
                // DatabaseException carries its text in DatabaseMessage; other exceptions give
                // their Message.
                errTxt = exc.DatabaseMessage;
            }
            catch (Exception exc)
            {
                errTxt = exc.Message;
            }

            return errTxt;
        }
        /// <summary>
        /// Method for making a correction of an invoice
        /// </summary>
        /// <param name="v_leaout_id">The invoice to be corrected</param>
        /// <param name="detailIds">List of which invoice details will be included in the correction</param>
        /// <param name="newCorrectionInvoiceId">The id of the new correction to be</param>
        /// <param name="newCreditInvoiceId">The id of the new credit to be</param>
        /// <returns>"OK" or an error message</returns>
        public string CreateCorrection(string v_leaout_id, List<int> detailIds, out int newCorrectionInvoiceId, out int newCreditInvoiceId)
        {
            // Both ids start at 0 and are filled as the credit and then the correction get their
            // sequence ids.
            newCorrectionInvoiceId = 0;
            newCreditInvoiceId = 0;
            string errTxt = "OK";

            try
            {
                /// sjekk att kontrakten eksisterer..
                string sqlText = "";

                // Unlike CreateCredit, this status check has no customer-specific variant: the
                // lease status must have a non-zero invoice_flag, or LEASEEXPIREDCORR is returned.
                sqlText = "select count(*) from lealog inner join lealease on lealog.lealease_id = lealease.lealease_id "
                    + "inner join leastatus on lealease.lea_status = leastatus.lea_status "
                    + "where lealog.leaout_id = " + SqlId(v_leaout_id)
                    + " and " + isyDBC.isyNvl("leastatus.invoice_flag", "0") + " <> 0 "; // Oppsigelse
                if (HelpClasses.GetDBInt(sqlText) > 0)
                {
                    // The credit is made first with the same detail selection, so an invoice that
                    // is already credited stops the correction here. If a later step fails, the
                    // credit written here stays and only the error text is returned.
                    errTxt = CreateCredit(v_leaout_id, detailIds, out newCreditInvoiceId);
                    if (errTxt != "OK")
                        throw new DatabaseException(errTxt);

                    DataSet ds_out = new DataSet();
                    DataSet ds_log = new DataSet();
                    ds_log.Tables.Add(HelpClasses.CreateDataTable("leaout"));
                    ds_out.Tables.Add(HelpClasses.CreateDataTable("lealog"));
                    ds_log.Tables.Add(HelpClasses.CreateDataTable("leaoutdet"));
                    ds_out.Tables.Add(HelpClasses.CreateDataTable("lealogdet"));

                    ActiveDatabase.DatabaseHandler.GetDataSet(ds_out, "lealog", "select * from lealog where leaout_id = " + SqlId(v_leaout_id));
                    ActiveDatabase.DatabaseHandler.GetDataSet(ds_out, "lealogdet", "select * from lealogdet where leaout_id = " + SqlId(v_leaout_id));

                    // Same header and line requirements as in CreateCredit, with NOTHINGTOCORRECT
                    // as the message.
                    if (ds_out.Tables["lealog"].Rows.Count == 1 && ds_out.Tables["lealogdet"].Rows.Count > 0)
                    {
                        string lealease_id = "";
                        int newCorrectionInvoiceIdInLocalScope = HelpClasses.NextSequenceId("leaout__leaout_id");
                        newCorrectionInvoiceId = newCorrectionInvoiceIdInLocalScope;

                        DataRow log_dr = ds_out.Tables["lealog"].Rows[0];
                        DataRow out_dr;
                        out_dr = ds_log.Tables["leaout"].NewRow();

                        foreach (DataColumn col in ds_out.Tables["lealog"].Columns)
                        {
                            if (!col.ColumnName.ToLower().StartsWith("approved") && !col.ColumnName.ToLower().StartsWith("rejected"))
                            {
                                if (ds_log.Tables["leaout"].Columns.Contains(col.ColumnName))
                                    out_dr[col.ColumnName] = log_dr[col.ColumnName];
                                if (col.ColumnName.ToLower() == "lealease_id")
                                    lealease_id = log_dr["lealease_id"].ToString();
                            }

                        }

                        out_dr["leaout_id"] = newCorrectionInvoiceIdInLocalScope;
                        out_dr["created_date"] = DateTime.Now;
                        out_dr["created_by"] = cStartData.JTUser;
                        // The correction has type C and links to the source through
                        // correction_leaout_id. Any copied credit flag is cleared, and the row is
                        // marked checked by the current user at creation.
                        out_dr["inv_type"] = "C";

                        out_dr["correction_flag"] = -1;
                        out_dr["correction_leaout_id"] = v_leaout_id;
                        out_dr["credit_flag"] = DBNull.Value;
                        out_dr["check_flag"] = -1;
                        out_dr["check_date"] = DateTime.Now;
                        out_dr["check_id"] = cStartData.JTUser;
                        ds_log.Tables["leaout"].Rows.Add(out_dr);
                        double totalAmount = 0;

                        foreach (DataRow logdet_dr in ds_out.Tables["lealogdet"].Rows)
                        {
                            if (detailIds == null || detailIds.Contains(Convert.ToInt32(logdet_dr["leaoutdet_id"])))
                            {
                                DataRow outdet_dr = ds_log.Tables["leaoutdet"].NewRow();
                                foreach (DataColumn col in ds_out.Tables["lealogdet"].Columns)
                                {
                                    if (ds_log.Tables["leaoutdet"].Columns.Contains(col.ColumnName))
                                        outdet_dr[col.ColumnName] = logdet_dr[col.ColumnName];
                                }
                                // Lines point back to the source line through
                                // correction_leaoutdet_id, not credit_leaoutdet_id.
                                outdet_dr["correction_leaoutdet_id"] = logdet_dr["leaoutdet_id"];
                                outdet_dr["leaout_id"] = newCorrectionInvoiceIdInLocalScope;
                                outdet_dr["leaoutdet_id"] = HelpClasses.NextSequenceId("leaoutdet__leaoutdet_id");

                                // The copied lines keep their amounts; a corrected amount takes
                                // precedence over the original amount in the header's total.
                                double det_amount = 0;
                                if (outdet_dr["det_amount_correction"].ToString().Length > 0)
                                    det_amount = Convert.ToDouble(outdet_dr["det_amount_correction"]);
                                else if (outdet_dr["det_amount"].ToString().Length > 0)
                                    det_amount = Convert.ToDouble(outdet_dr["det_amount"]);
                                ds_log.Tables["leaoutdet"].Rows.Add(outdet_dr);

                                totalAmount += det_amount;
                            }

                        }

                        // Example: lines of 300 and 200, with a correction of 250 on the first,
                        // give a total of 450.
                        out_dr["total_amount"] = totalAmount;


                        errTxt = HelpClasses.InsertIntoTable(ds_log, "leaout");
                        if (errTxt != "OK")
                            throw new DatabaseException(errTxt);
                        errTxt = HelpClasses.InsertIntoTable(ds_log, "leaoutdet");
                        if (errTxt != "OK")
                            throw new DatabaseException(errTxt);

                        // The source log row gets correction_flag, which CheckAlreadyHandled reads
                        // as corrected.
                        string updTxt = "update lealog set correction_flag = -1 where leaout_id = " + SqlId(v_leaout_id);
                        HelpClasses.RunUpdateCommand(updTxt);

                        // The credit made above is marked as corrected and checked. Its id is an
                        // int, so it goes into the text directly, while the user and time go in as
                        // parameters in the order of the placeholders.
                        updTxt = "update leaout set correction_flag = -1, check_flag = -1, check_id = ?, check_date = ? where leaout_id = " + newCreditInvoiceId;
                        ActiveDatabase.DatabaseHandler.NewUpdateCommand(updTxt);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "check_id", "string", 10, cStartData.JTUser);
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "check_date", "date", 70, DateTime.Now);
                        int numRows = 0;
                        errTxt = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref numRows);
                        // A failure of this update is only shown to the user; the method still
                        // returns OK, since the credit and correction are already written.
                        if (errTxt != "OK")
                            cUserMessage.ShowMessage(errTxt);
                        errTxt = "OK";

                        // As in CreateCredit, the contract is updated only when the header names a
                        // lease.
                        if (lealease_id.Length > 0)
                            UpdateOneContract(lealease_id, null, false, true);
                    }
                    else
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTHINGTOCORRECT"));

                }
                else
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("LEASEEXPIREDCORR"));

            }
            catch (DatabaseException exc)
            {
                errTxt = exc.DatabaseMessage;
            }
            catch (Exception exc)
            {
                errTxt = exc.Message;
            }

            return errTxt;
        }

        public DateTime CurrentInvoiceFromDate
        {
            get { return v_date_from; }
        }

        public DateTime CurrentInvoiceToDate
        {
            get { return v_date_to; }
        }

        public bool WasRegulated
        {
            get;
            set;
        }
        
        /// <summary>
        /// A code that indicates the frequence type of the invoice
        /// like M1 = Monthly, M2 = Bi-monthly ... 
        /// </summary>
        public string FreqType
        {
            get { return freqtype; }
            set { freqtype = value; }
        }

        public int InvoiceID
        {
            get { return v_leaout_id; }
        }

        public double TotalInvoicedAmount
        {
            get { return invoicedAmount; }
            set { invoicedAmount = value; }
        }

    /// <summary>
    /// Method for deciding the payment dates in the period
    /// </summary>
    /// <param name="pay_dates"></param>
    /// <param name="i_period"></param>
    /// <returns></returns>
		private object FindPayDate(string pay_dates, int i_period) 
        {
            // Walks pay_dates in 6-character steps, reading the day from the first two characters
            // of an entry and the month from characters 3 and 4. It returns the entry for period
            // i_period as a date, or null on empty input, on a period below 1, or when no valid
            // date can be built.
            object returnValue = null;

            try
            {
                string s_dates, s_month_old = "0";
                s_dates = pay_dates;
                if (s_dates.Length > 0)
                {
                    for (int i = 0; i < i_period; i++)
                    {
                        // On the last step the year rolls over when the previous entry's month is
                        // later: entries for the 15th of month 11 and then the 15th of month 2
                        // give, for period 2, the 15th of month 2 in invoiceyear + 1. If fewer
                        // than 5 characters remain on that step, the result is null.
                        if (i == (i_period - 1) && s_dates.Length > 4)
                        {
                            string s_day_save = s_dates.Substring(0, 2);
                            string s_month_save = s_dates.Substring(3, 2);
                            try
                            {
                                if (Convert.ToInt32(s_month_old) > Convert.ToInt32(s_month_save))
                                    returnValue = new DateTime(invoiceyear + 1, Convert.ToInt32(s_month_save), Convert.ToInt32(s_day_save));
                                else
                                    returnValue = new DateTime(invoiceyear, Convert.ToInt32(s_month_save), Convert.ToInt32(s_day_save));
                                break;
                            }
                            catch
                            {
                                returnValue = null;
                                break;
                            }
                        }
                        else
                        {
                            // Once no further entry follows, the string stops shrinking, so a
                            // period past the end of the list reuses the last entry; its month
                            // then equals the previous month and the year stays invoiceyear.
                            s_month_old = s_dates.Substring(3, 2);
                            if (s_dates.Length > 6)
                                s_dates = s_dates.Substring(6);
                        }
                    }
                }
            }
            catch
            {
                returnValue = null;
            }
 
            return returnValue;
		}

		public static string PeriodName(string s_freqtype, int i_period)
		{
			// Returns the Norwegian name of a period for codes M1, M3, M4, M6 and M12. Any other
			// code, or a period number outside the code's range, gives an empty string, and M12
			// has only period 1.
			string returnValue = "";
            
			if (s_freqtype == "M1")
			{
				switch(i_period)
				{
                        
					case 1:
						returnValue = "Januar";
						break;
					case 2:
						returnValue = "Februar";
						break;
					case 3:
						returnValue = "Mars";
						break;
					case 4:
						returnValue = "April" ;
						break;
					case 5:                      
						returnValue = "Mai";
						break;
					case 6:
						returnValue = "Juni";
						break;
					case 7:
						returnValue = "Juli";
						break;
					case 8:
						returnValue = "August";
						break;
					case 9:
						returnValue = "September";
						break;
					case 10:
						returnValue = "Oktober";
						break;
					case 11:
						returnValue = "November";
						break;
					case 12:
						returnValue = "Desember";
						break;
				}
			}
			if (s_freqtype == "M3")
			{
				switch(i_period)
				{
					case 1:
						returnValue = "Første kvartal";
						break;
					case 2:
						returnValue = "Andre kvartal";
						break;
					case 3:
						returnValue = "Tredje kvartal";
						break;
					case 4:
						returnValue = "Fjerde kvartal";
						break;
				}
			}
			if (s_freqtype == "M4")
			{
				switch(i_period)
				{
					case 1:
						returnValue = "Første tertial";
						break;
					case 2:
						returnValue = "Andre tertial";
						break;
					case 3:
						returnValue = "Tredje tertial";
						break;
				}
			}
			if (s_freqtype == "M6")
			{
				switch(i_period)
				{
					case 1:
						returnValue = "Første halvår";
						break;
					case 2:
						returnValue = "Andre halvår";
						break;
				}
			}
			if (s_freqtype == "M12" && i_period == 1)
			{
				returnValue = "Årlig";
			}
            
			return returnValue;
            
		}

    private int MonthsInPeriod(string periodcode)
    {
      // Accepts the short code or a Norwegian or English name, so Kvartalsvis and Quarterly both
      // give 3. W1 gives -1 and anything unrecognised gives 0.
      if (periodcode == "M1"
        || periodcode == "Månedlig"
        || periodcode == "Monthly")
        return 1;
      else if (periodcode == "M2"
        || periodcode == "Annenhver mnd."
        || periodcode == "Bimonthly")
        return 2;
      else if (periodcode == "M3"
        || periodcode == "Kvartalsvis"
        || periodcode == "Quarterly")
        return 3;
      else if (periodcode == "M4"
        || periodcode == "Tertial"
        || periodcode == "Tertial")
        return 4;
      else if (periodcode == "M6"
        || periodcode == "Halvårlig"
        || periodcode == "Semiannually")
        return 6;
      else if (periodcode == "M12"
        || periodcode == "S12"
        || periodcode == "Årlig"
        || periodcode == "Samlet Sum"
        || periodcode == "Annually"
        || periodcode == "Lump Sum")
        return 12;
      else if (periodcode == "W1")
        return -1;
      else return 0;
    }

    private int FirstMonthInPeriod(int i_leasemonth)
    {
      // A period length of 0 or less puts every month in a period that starts at 1.
      if (months_in_period <= 0)
        return 1;

      // Steps q through the last month of each period and returns the first month of the period
      // that reaches i_leasemonth. With 3-month periods, month 5 fails at q = 3, then q = 6 covers
      // it and 4 is returned. A month above 12 falls through to 1.
      int firstmonthinperiod = 1;
      int q = months_in_period;
      while (q <= 12)
      {
        if (q >= i_leasemonth) return firstmonthinperiod;
        firstmonthinperiod += months_in_period;
        if (q > 12)
          return 1;
        q += months_in_period;
      }
      return 1;
    }


    /// <summary>
    /// Maps an invoice month to its period number; monthly periods use the month itself. The test
    /// uses the last month of each period, so a month matches the period that contains it:
    /// with 3 months a period, months 4 and 5 both give 2.
    /// </summary>
    private int InvoicePeriod(int invmonth)
    {
      // A period length of 0 counts as a single period, numbered 1.
      if (months_in_period == 0)
        return 1;
      if (months_in_period == 1)
        return invmonth;
      
      if (months_in_period > 0)
      {
        for (int q = 0; q < 12 / months_in_period; q++)
        {
          if (months_in_period * (q + 1) >= invmonth)
            return q + 1;
        }
      }
      // Reached when the month lies after the last period, or when months_in_period is
      // negative (W1).
      return 0;
    }

  private bool CheckExistingDetailRow(string s_leasedet_type, string s_leasedet_id)
  {
    // Counts log lines for the current lease, invoiceyear and i_periodno that have this detail
    // type and id; true means the detail is already in a logged invoice for that period.
    string txt = "select count(*) from lealogdet, lealog where lealog.leaout_id = lealogdet.leaout_id and lealog.lealease_id = "
      + v_lealease_id.ToString() + " and lealog.year = " + invoiceyear.ToString() + " and lealog.period = " + i_periodno.ToString()
          + " and lealogdet.leasedet_type = '" + SqlText(s_leasedet_type) + "' and lealogdet.leasedet_id = " + SqlId(s_leasedet_id);

    return HelpClasses.GetDBInt(txt) > 0;         
  }

    private double InsertDetailOut(System.Data.DataRow rec_leasedet, double cost_invoice,
                                   string s_detfreqtype, bool b_generateinvoice, bool b_enkeltfaktura)
    {
      System.Data.DataRow rec_leaseout = null;
      double returnval = 0;


      // The detail's table name, lower-cased, serves as leasedet_type and names its id column: a
      // leaseadd row is matched on leasedet_type 'leaseadd' and its leaseadd_id.
      string filt = string.Format("leasedet_type = '{0}' and leasedet_id = {1}",
                                  rec_leasedet.Table.TableName.ToLower(),
                                  rec_leasedet[rec_leasedet.Table.TableName.ToLower() + "_id"].ToString());

      DataRow[] dRws = ds_lea.Tables["leaoutdet"].Select(filt);

      // An existing output line is reused only when exactly one matches; with none or several,
      // rec_leaseout stays null.
      if (dRws.Length == 1)
        rec_leaseout = dRws[0];

      // Clamps the detail's dates in place before they are compared with the invoice period below.
      SetDatesForContractDetail(rec_leasedet);


      // Additions and subtractions with frequency A take the full cost unless this is a single
      // invoice, and turnover lines always take it. Other details are priced only on a single
      // invoice or when both their dates lie inside the invoice period; otherwise the amount stays
      // 0.
      if ((rec_leasedet.Table.TableName.ToLower() == "leaseadd" ||
           rec_leasedet.Table.TableName.ToLower() == "leasesub") && s_detfreqtype == "A" && !b_enkeltfaktura)
      {
        returnval = cost_invoice; 
      }
      else if (rec_leasedet.Table.TableName.ToLower() == "leaturn")
      {
        returnval = cost_invoice;

      }
      else if (b_enkeltfaktura ||
               (Convert.ToDateTime(rec_leasedet["date_from"]) >= v_date_from &&
                Convert.ToDateTime(rec_leasedet["date_from"]) <= v_date_to &&
                Convert.ToDateTime(rec_leasedet["date_to"]) >= v_date_from &&
                Convert.ToDateTime(rec_leasedet["date_to"]) <= v_date_to))
      {
        //beregn dag offset mht base-på-360 dager for en måned...
        int invoiceableDays = InvoiceCalculations.GetInvoiceableDaysInPeriod(Convert.ToDateTime(rec_leasedet["date_to"]),
                                                                              Convert.ToDateTime(rec_leasedet["date_from"]));
        // Each month counts as 30 days: a period from month 1 to month 3 gives 30 * 2 + 30 = 90.
        int daysInInvoicePeriod = 30 * (v_date_to.Month - v_date_from.Month) + 30;
        bool useDayOffset = false;
        // A partial period is priced per day. For a full period or a single invoice,
        // invoiceableDays is set to 1 only so the test below passes. A partial detail with under 1
        // invoiceable day stays at 0.
        if (!b_enkeltfaktura && invoiceableDays != daysInInvoicePeriod)
          useDayOffset = true;
        else
          invoiceableDays = 1;

        if (invoiceableDays >= 1)
        {
          if (useDayOffset)
          {
            if (s_detfreqtype == "M")
              returnval = CalculateCostForDayOffsetForMonth(cost_invoice, invoiceableDays);
            else
              returnval = CalculateCostForDayOffsetForYear(cost_invoice, invoiceableDays);
          }
          else if (b_enkeltfaktura)
          {
            returnval = cost_invoice * (lserep_pct / 100.00);
          }
          else
          {
            // With 3 months in the period, cost 1000 and lserep_pct 100, a monthly cost gives 3000
            // and an annual cost gives 250.
            if (s_detfreqtype == "M")
              returnval = months_in_period * cost_invoice * (lserep_pct / 100.00);
            else //if d_detfreqtype == "A"
              returnval = ((double)months_in_period / 12.00) * cost_invoice * (lserep_pct / 100.00);
          }
        }
      }

      // A non-zero amount goes to InsertNewInvoiceDetail by ref, so the value returned below is
      // whatever returnval holds after that call. An amount of 0 deletes any existing output line
      // for this detail.
      if (returnval != 0)
        InsertNewInvoiceDetail(rec_leasedet, b_generateinvoice, ref rec_leaseout, ref returnval, 
                               b_enkeltfaktura);
      else if (rec_leaseout != null)
        rec_leaseout.Delete();

      return returnval;
    }

    private void SetDatesForContractDetail(DataRow rec_leasedet)
    {
      // Fills missing detail dates first from the contract row's rent dates, then from
      // d_rent_start_date and d_rent_end_date, and narrows any date outside that range to it; the
      // row is changed in place.
      if (rec_leasedet["date_from"].ToString().Length == 0 && dt_lealease.Rows[0]["rent_start_date"].ToString().Length > 0)
        rec_leasedet["date_from"] = dt_lealease.Rows[0]["rent_start_date"];
      if (rec_leasedet["date_to"].ToString().Length == 0 && dt_lealease.Rows[0]["rent_end_date"].ToString().Length > 0)
        rec_leasedet["date_to"] = dt_lealease.Rows[0]["rent_end_date"];

      if (rec_leasedet["date_from"].ToString().Length == 0)
        rec_leasedet["date_from"] = d_rent_start_date;
      else if (Convert.ToDateTime(rec_leasedet["date_from"]).Date < d_rent_start_date.Date)
        rec_leasedet["date_from"] = d_rent_start_date;
      if (rec_leasedet["date_to"].ToString().Length == 0)
        rec_leasedet["date_to"] = d_rent_end_date;
      else if (Convert.ToDateTime(rec_leasedet["date_to"]).Date > d_rent_end_date.Date)
        rec_leasedet["date_to"] = d_rent_end_date;

      // With b_season set, the dates narrow further to the season. The detail's own season day and
      // month in invoiceyear are used when both are present, else the contract-wide limits. A null
      // limit leaves that side as it is, and a day or month that forms no valid date throws from
      // the DateTime constructor.
      object seasonfrom = null, seasonto = null;
      if (b_season)
      {
        //attempt to change date_from and date_to to season dates
        if (rec_leasedet["season_start_day"].ToString().Length > 0 && rec_leasedet["season_start_month"].ToString().Length > 0)
          seasonfrom = new DateTime(invoiceyear, Convert.ToInt32(rec_leasedet["season_start_month"]),
                                                 Convert.ToInt32(rec_leasedet["season_start_day"]));
        else
          seasonfrom = dt_min_season_from;
        if (rec_leasedet["season_end_day"].ToString().Length > 0 && rec_leasedet["season_end_month"].ToString().Length > 0)
          seasonto = new DateTime(invoiceyear, Convert.ToInt32(rec_leasedet["season_end_month"]),
                                               Convert.ToInt32(rec_leasedet["season_end_day"]));
        else
          seasonto = dt_max_season_to;

        if (seasonfrom != null)
          if (Convert.ToDateTime(rec_leasedet["date_from"]).Date < Convert.ToDateTime(seasonfrom).Date)
            rec_leasedet["date_from"] = seasonfrom;
        if (seasonto != null)
          if (Convert.ToDateTime(rec_leasedet["date_to"]).Date > Convert.ToDateTime(seasonto).Date)
            rec_leasedet["date_to"] = seasonto;
      }
    }

    private int  GetPeriodsNumber(System.Data.DataRow rec_leasedet)
    {
      // Intersects the detail's dates with the invoice period and counts the months inclusively: a
      // period from month 1 to month 6 and a detail starting in month 3 give 6 - 3 + 1 = 4. Only
      // month numbers are subtracted; years are not compared.
      DateTime invoicePeriodFromDate = v_date_from;
      DateTime invoicePeriodToDate = v_date_to;

      if (rec_leasedet["date_from"].ToString().Length > 0)
      {
        DateTime recDateFrom = Convert.ToDateTime(rec_leasedet["date_from"]);
        if (recDateFrom.Date > invoicePeriodFromDate.Date)
          invoicePeriodFromDate = recDateFrom;
      }

      if (rec_leasedet["date_to"].ToString().Length > 0)
      {
        DateTime recDateTo = Convert.ToDateTime(rec_leasedet["date_to"]);
        if (recDateTo.Date < invoicePeriodToDate.Date)
          invoicePeriodToDate = recDateTo;
      }

      return invoicePeriodToDate.Month - invoicePeriodFromDate.Month + 1;
    }

    #endregion



    private void GetCostCodesForProperty(ref PropertyCostCode propCode)
    {
      // Fills the property's organisation, cost and service codes from its pro row; when the code
      // matches no row or more than one, propCode is left as it was.
      DataTable tbl = HelpClasses.GetDataTable("select ecoorg_code, ecocost_code, ecoserv_code from pro where pro_code = '" + SqlText(propCode.ProCode) + "'");
      if (tbl.Rows.Count == 1)
      {
        propCode.EcoOrgCode = tbl.Rows[0]["ecoorg_code"].ToString();
        propCode.EcoCostCode = tbl.Rows[0]["ecocost_code"].ToString();
        propCode.EcoServCode = tbl.Rows[0]["ecoserv_code"].ToString();
      }
      
    }

    
  }
}
