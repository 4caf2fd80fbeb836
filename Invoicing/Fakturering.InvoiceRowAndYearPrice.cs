/*
 * Builds and reconciles rental invoice data for one lease contract and refreshes its year-level
 * forecast amounts. SetInvoiceDataRow loads or creates the invoice header for the current year and
 * period and loads its detail rows. CheckPreviousInvoices compares those detail rows with earlier
 * invoiced details, keeps only correction lines, and either throws or writes the net correction
 * into the log row. UpdateYearPriceOneContract drives prognosis generation through a separate
 * Fakturering instance over several years, then sums this year's amounts and writes them back to
 * the lease. Instance fields such as v_lealease_id, invoiceyear, i_periodno and ds_lea carry state
 * between these methods, so they must be set before the methods run.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using FDVLib;
using RentalModule;

namespace Invoicing
{
    public partial class Fakturering
    {
        /// <summary>
        /// Matches each current detail row in ds_lea "leaoutdet" with previous invoice details of
        /// the same type and id. Differences become correction lines, unchanged rows are deleted,
        /// and previous details with no current match get reversal lines. b_invchanged is only ever
        /// set to true here, never reset. When nothing changed and previous details existed, or
        /// when there is no header row at all, the pending invoice for the period is deleted and an
        /// exception is thrown.
        /// </summary>
        private void CheckPreviousInvoices(DataRow rec_lealease, DataRow drlog, ref bool b_invchanged)
        {
            // Net correction for the supplementary invoice: the sum of per-row differences minus
            // the reversed amounts of previous details that no longer appear.
            double v_total = 0;
            // Unchanged current rows are collected here and deleted only after the foreach, so the
            // Rows collection is not changed while it is being enumerated.
            ArrayList drtodelete = new ArrayList();
            // Stays false unless some amount differs or some previous detail was reversed. If it
            // is still false and previous details existed, the method ends in the delete-and-throw
            // branch.
            bool changefound = false;
            bool prevInvoiceMissing = false;

            // With no header row, no comparison happens and both flags stay false, so control
            // reaches the delete-and-throw branch.
            if (ds_lea.Tables["leaout"].Rows.Count > 0)
            {
                // Uses the cached previous details when present; otherwise they are fetched, and
                // the hasprevious out value is not used.
                DataTable dtprevious = dtpreviousInvoicedetails;
                if (dtprevious == null)
                {
                    bool hasprevious;
                    dtprevious = GetPreviousInvoices(rec_lealease, out hasprevious);
                }

                // An empty previous set is treated as a missing previous invoice (else branch
                // below): the whole logged total becomes the amount to invoice.
                if (dtprevious.Rows.Count > 0)
                {
                    string s_filter;
                    double v_prev_amount;

                    // Marks previous rows that some current row matched. Rows left unmarked are
                    // reversed in the second pass below.
                    dtprevious.Columns.Add("checked", typeof(string));

                    foreach (DataRow dr_in in ds_lea.Tables["leaoutdet"].Rows)
                    {
                        if (dr_in.RowState != DataRowState.Deleted)
                        {
                            bool foundprev = false;
                            double prev_amount = 0;
                            bool changed_amount = false;

                            // leasedet_type is quoted as text and leasedet_id is left unquoted as
                            // a number. Several previous rows may match, and their amounts are
                            // summed into prev_amount.
                            s_filter = "leasedet_type = '" + dr_in["leasedet_type"].ToString() + "' and leasedet_id = " + dr_in["leasedet_id"].ToString();
                            DataRow[] dr_prev;

                            dr_prev = dtprevious.Select(s_filter);

                            for (int i = 0; i < dr_prev.Length; i++)
                            {
                                DataRow dr_p = dr_prev[i];

                                // AcceptChanges right after setting the mark keeps it from showing
                                // as a pending modification on the previous-details table.
                                dr_p["checked"] = "J";
                                dr_p.EndEdit();
                                dr_p.AcceptChanges();

                                // A non-empty, non-zero correction wins over det_amount. For
                                // example, correction empty and det_amount 500 gives 500;
                                // correction 120 and det_amount 500 gives 120.
                                v_prev_amount = dr_p["det_amount_correction"].ToString().Length > 0 ? Convert.ToDouble(dr_p["det_amount_correction"]) : 0;
                                if (v_prev_amount == 0)
                                {
                                    v_prev_amount = dr_p["det_amount"].ToString().Length > 0 ? Convert.ToDouble(dr_p["det_amount"]) : 0;
                                }
                                // A positive leasesub amount without a correction is taken as a
                                // deduction and negated (det_amount 200 becomes -200). A non-zero
                                // correction is used with its stored sign.
                                if (dr_p["leasedet_type"].ToString() == "leasesub" && v_prev_amount > 0
                                    && (dr_p["det_amount_correction"].ToString().Length == 0 || Convert.ToDouble(dr_p["det_amount_correction"]) == 0))
                                {
                                    v_prev_amount = -v_prev_amount;
                                }


                                prev_amount += v_prev_amount;
                                string changedmessage = "";
                                // Compares every column both rows share, as text, skipping ids,
                                // description and changedmessage, and builds ";column:old->new"
                                // entries. Only the message is affected here; the amount decision
                                // comes later.
                                foreach (DataColumn col in dtprevious.Columns)
                                {
                                    //Check if column exists in leasedet data, leasesub has no plusford...
                                    if (dr_in.Table.Columns.Contains(col.ColumnName) && dr_in[col.ColumnName].ToString() != dr_p[col.ColumnName].ToString() && !(col.ColumnName.ToLower() == "leaout_id") && !(col.ColumnName.ToLower() == "leaoutdet_id")
                                        && !(col.ColumnName.ToLower() == "description") && !(col.ColumnName.ToLower() == "changedmessage"))
                                    {
                                        changed_amount = true;
                                        changedmessage = changedmessage + ";" + col.ColumnName + ":" + dr_p[col.ColumnName].ToString() + "->" + dr_in[col.ColumnName].ToString();
                                    }
                                }
                                // A length over 1 means at least one entry was added. The text is
                                // cut to its first 999 characters.
                                if (changedmessage.Length > 1)
                                {
                                    if (changedmessage.Length > 1000)
                                    {
                                        changedmessage = changedmessage.Substring(0, 999);
                                    }
                                    // When several previous rows match, a later row's message
                                    // overwrites an earlier one.
                                    dr_in["changedmessage"] = changedmessage;
                                }

                                foundprev = true;
                            }

                            bool makecorrection = false;
                            double amount_correction = 0;
                            // The new amount uses the same correction-else-amount rule. Unlike the
                            // previous side, a positive leasesub value is negated even when it
                            // came from a correction.
                            double v_new_amount = dr_in["det_amount_correction"].ToString().Length > 0 ? Convert.ToDouble(dr_in["det_amount_correction"]) : 0;
                            if (v_new_amount == 0)
                            {
                                v_new_amount = dr_in["det_amount"].ToString().Length > 0 ? Convert.ToDouble(dr_in["det_amount"]) : 0;
                            }
                            if (dr_in["leasedet_type"].ToString() == "leasesub" && v_new_amount > 0)
                            {
                                v_new_amount = -v_new_amount;
                            }

                            // The comparison uses two-decimal text, so differences below one cent
                            // are ignored. Example: new 1000.00 and previous 800.00 give a
                            // correction of 200 with det_amount_previous 800. A row with no
                            // previous match has prev_amount 0 and is corrected by its full
                            // amount.
                            if (v_new_amount.ToString("0.00") != prev_amount.ToString("0.00"))
                            {
                                makecorrection = true;
                                changed_amount = true;
                                amount_correction = v_new_amount - prev_amount;

                                // The amount note is put in front of any column-change text
                                // already built for this row.
                                dr_in["changedmessage"] = "Beløp korrigert fra " + prev_amount.ToString("0.00") + " til " + v_new_amount.ToString("0.00") + "; " + dr_in["changedmessage"].ToString();

                                b_invchanged = true;
                            }
                            // amount_correction is still 0 when the amounts agree, so unchanged
                            // rows add nothing to the total.
                            v_total = v_total + amount_correction;

                            // Only rows with an amount difference stay in the detail table. This
                            // leaves the supplementary invoice holding correction lines only.
                            if (makecorrection)
                            {
                                dr_in["det_amount_correction"] = amount_correction;
                                dr_in["det_amount_previous"] = prev_amount;

                                // changed_amount is always true on this path, so any correction
                                // marks the invoice as changed.
                                if (changed_amount)
                                {
                                    changefound = true;
                                }
                            }
                            else
                            {
                                drtodelete.Add(dr_in);
                            }

                            /*no previous fakt*/
                            if (!foundprev)
                            {
                                // Replaces any message set above, including the amount note, for
                                // rows that had no previous counterpart.
                                dr_in["changedmessage"] = "Ny fakturadetalj";
                            }
                        }
                    }

                    for (int i = 0; i < drtodelete.Count; i++)
                    {
                        ((DataRow)drtodelete[i]).Delete();
                    }

                    // Sum of the previous amounts being reversed, kept apart so it can be
                    // subtracted from v_total and reported on the header.
                    double prev_amount_previous = 0;
                    foreach (DataRow dr_prev in dtprevious.Rows)
                    {
                        // Unmarked rows are previous details that no current detail row matched by
                        // type and id.
                        if (dr_prev["checked"].ToString() != "J")
                        {
                            v_prev_amount = dr_prev["det_amount_correction"].ToString().Length > 0 ? Convert.ToDouble(dr_prev["det_amount_correction"]) : 0;
                            if (v_prev_amount == 0)
                            {
                                v_prev_amount = dr_prev["det_amount"].ToString().Length > 0 ? Convert.ToDouble(dr_prev["det_amount"]) : 0;
                            }

                            // Previous details worth zero need no reversal and are skipped.
                            if (v_prev_amount != 0)
                            {
                                // Deduction lines (leasesub) are reversed as negative amounts,
                                // as in the first pass.
                                if (dr_prev["leasedet_type"].ToString() == "leasesub" && v_prev_amount > 0
                                    && (dr_prev["det_amount_correction"].ToString().Length == 0 || Convert.ToDouble(dr_prev["det_amount_correction"]) == 0))
                                {
                                    v_prev_amount = -v_prev_amount;
                                }
                                prev_amount_previous += v_prev_amount;

                                // Reuses a row with the same type and id in dtleaoutdet when
                                // Select finds one; otherwise a new row is created and added
                                // below.
                                s_filter = "leasedet_type = '" + dr_prev["leasedet_type"].ToString() + "' and leasedet_id = " + dr_prev["leasedet_id"].ToString();
                                DataRow[] dr_prev_lines = dtleaoutdet.Select(s_filter);
                                DataRow drd_origout = null;
                                bool newrow = false;

                                if (dr_prev_lines.Length != 0)
                                {
                                    drd_origout = dr_prev_lines[0];
                                }
                                else
                                {
                                    drd_origout = dtleaoutdet.NewRow();
                                    newrow = true;
                                }

                                // Copies every shared column from the previous detail, then the
                                // lines below override the amounts, header id and message.
                                foreach (DataColumn col in dtprevious.Columns)
                                {
                                    if (drd_origout.Table.Columns.Contains(col.ColumnName))
                                    {
                                        drd_origout[col.ColumnName] = dr_prev[col.ColumnName];
                                    }
                                }

                                // The reversal carries the negated previous amount as its
                                // correction. Example: a vanished leaseadd of 300 gets correction
                                // -300; a vanished leasesub of 200 was turned into -200 above and
                                // gets correction +200.
                                drd_origout["det_amount"] = 0;
                                drd_origout["det_amount_correction"] = -v_prev_amount;
                                drd_origout["leaout_id"] = drlog["leaout_id"];

                                drd_origout["changedmessage"] = "Slettet fakturadetalj";

                                if (newrow)
                                {
                                    // Only newly created rows need an id from the database
                                    // sequence; a reused row keeps its own.
                                    drd_origout["leaoutdet_id"] = FDVLib.HelpClasses.NextSequenceId("leaoutdet__leaoutdet_id");

                                    dtleaoutdet.Rows.Add(drd_origout);
                                }

                                b_invchanged = true;
                            }
                        }

                    }
                    if (prev_amount_previous != 0)
                    {
                        // Example: corrections totalling +200 and reversed details of 300 give
                        // v_total -100.
                        v_total = v_total - prev_amount_previous;

                        changefound = true;
                        // This header text is later extended with the total line in the else
                        // branch at the end of the method.
                        ds_lea.Tables["leaout"].Rows[0]["errormessage"] = "Noen fakturadetaljer er slettet, totalt kr " + prev_amount_previous.ToString("0.00");
                    }
                }
                else
                {
                    prevInvoiceMissing = true;
                    b_invchanged = true;
                    // With no previous details, the full logged total (0 when empty) is used as
                    // the amount.
                    v_total = (drlog["total_amount"].ToString().Length > 0 ? Convert.ToDouble(drlog["total_amount"]) : 0);
                }
            }
            // Runs when nothing changed, which includes the no-header case. Non-credit headers and
            // details for this lease, year and period are removed, details first because their
            // delete selects through leaout, and then an error is raised to abort.
            if (!changefound && !prevInvoiceMissing)
            {
                // Slett objekter (det eneste mulige igjen er nulltransaksjoner som er generert av feil) og avbryt
                HelpClasses.RunDeleteCommand("delete from leaoutdet where leaout_id in (select leaout_id from leaout where " + isyDBC.isyNvl("credit_flag", "0") + " <> -1 and lealease_id = " + v_lealease_id.ToString() + " and year = " + invoiceyear.ToString() + " and period = " + i_periodno.ToString() + ")");
                HelpClasses.RunDeleteCommand("delete from leaout where " + isyDBC.isyNvl("credit_flag", "0") + " <> -1 and lealease_id = " + v_lealease_id.ToString() + " and year = " + invoiceyear.ToString() + " and period = " + i_periodno.ToString());

                throw new DatabaseException(cJTApplicationText.GetUserMessage("INVOICEEXISTS"));
            }
            else
            {
                // Math.Round with no mode rounds to whole units and sends exact halves to the even
                // neighbour, while the header message shows two decimals.
                drlog["total_amount"] = Math.Round(v_total);
                // Keeps any existing header message (such as the reversal note) in front, then
                // cuts the combined text to 255 characters.
                string totalamountmessage = (ds_lea.Tables["leaout"].Rows[0]["errormessage"].ToString().Length > 0 ? ds_lea.Tables["leaout"].Rows[0]["errormessage"].ToString() + "; " : "") + "Fakturabelop er endret, tilleggsfakturering gjores for totalt kr " + v_total.ToString("0.00");
                if (totalamountmessage.Length > 255)
                {
                    totalamountmessage = totalamountmessage.Substring(0, 255);
                }

                ds_lea.Tables["leaout"].Rows[0]["errormessage"] = totalamountmessage;
            }
        }

        /// <summary>
        /// Turns season mode on when seasoncontract is "-1", then runs SetSeasonLimits over the
        /// three detail tables. Season mode is switched back off when both the minimum from date
        /// and the maximum to date are still null afterwards.
        /// </summary>
        private void SetSeasonData(DataRow rec_lealease)
        {
            /* legg inn for sesong - begrens til start/sluttdato !! */
            b_season = rec_lealease["seasoncontract"].ToString() == "-1";

            if (b_season)
            {
                /* hent min/maks sesongdatoer */
                SetSeasonLimits(dt_leasepro);
                SetSeasonLimits(dt_leaseadd);
                SetSeasonLimits(dt_leasesub);

                if (dt_min_season_from == null && dt_max_season_to == null)
                {
                    b_season = false;
                }
            }
        }

        /// <summary>
        /// Overwrites cost_month, cost_sq/cost_unit and cost_year on detail rows with values from
        /// the regulationAmounts dictionaries, keyed by row id. Keys that are absent leave the
        /// field as it was. leasepro rows are updated only when pay_flag is "-1", while every
        /// leaseadd row is checked. Any exception ends the loops silently, and rows already updated
        /// keep their new values.
        /// </summary>
        private void SetCurrentAmountEstimated()
        {
            try
            {
                foreach (DataRow dr in dt_leasepro.Rows)
                {
                    if (dr["pay_flag"].ToString() == "-1")
                    {
                        int projid = Convert.ToInt32(dr["leasepro_id"]);
                        if (regulationAmounts.ProCostMonthCurrentInLoop.ContainsKey(projid))
                        {
                            dr["cost_month"] = regulationAmounts.ProCostMonthCurrentInLoop[projid];
                        }
                        if (regulationAmounts.ProCostSqCurrentInLoop.ContainsKey(projid))
                        {
                            dr["cost_sq"] = regulationAmounts.ProCostSqCurrentInLoop[projid];
                        }
                        if (regulationAmounts.ProCostYearCUrrentInLoop.ContainsKey(projid))
                        {
                            dr["cost_year"] = regulationAmounts.ProCostYearCUrrentInLoop[projid];
                        }
                    }
                }

                foreach (DataRow dr in dt_leaseadd.Rows)
                {
                    int addid = Convert.ToInt32(dr["leaseadd_id"]);
                    if (regulationAmounts.AddCostMonthCurrentInLoop.ContainsKey(addid))
                    {
                        dr["cost_month"] = regulationAmounts.AddCostMonthCurrentInLoop[addid];
                    }
                    if (regulationAmounts.AddCostUnitCurrentInLoop.ContainsKey(addid))
                    {
                        dr["cost_unit"] = regulationAmounts.AddCostUnitCurrentInLoop[addid];
                    }
                    if (regulationAmounts.AddCostYearCurrentInLoop.ContainsKey(addid))
                    {
                        dr["cost_year"] = regulationAmounts.AddCostYearCurrentInLoop[addid];
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Loads or creates the invoice header row for this lease, ecorep_id, year and period and
        /// returns it filled from rec_lealease and instance fields. When b_generateinvoice is
        /// false, it works on the "_prog" prognosis tables and first records in existsinleaout
        /// whether a real invoice already exists. One existing header is reused and its details are
        /// reloaded. None gives a new row, and more than one throws.
        /// </summary>
        private DataRow SetInvoiceDataRow(bool b_generateinvoice, DataRow rec_lealease)
        {
            string s_ret = "OK";
            string programidtable = "";
            if (!b_generateinvoice)
            {
                programidtable = "_prog";
            }
            DataRow dr_oldout = null;

            // The count always reads the real leaout table, even though the rest of this path uses
            // the prognosis tables.
            if (programidtable == "_prog")
            {
                string sql = "select count(*) from leaout " +
                             " where inv_type = 'F' and " + isyDBC.isyNvl("credit_flag", "0") + " = 0 " +
                             " and lealease_id = " + v_lealease_id.ToString() +
                             " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() +
                             " and year = " + invoiceyear.ToString() + " and period = " + i_periodno.ToString();


                existsinleaout = HelpClasses.GetDBInt(sql) > 0;
            }

            if (v_lealease_id.ToString().Length > 0 && invoiceyear.ToString().Length > 0 && i_periodno.ToString().Length > 0)
            {
                s_ret = ActiveDatabase.DatabaseHandler.GetDataSet(ds_lea, "leaout", "select * from leaout" + programidtable +
                                 " where inv_type = 'F' and " + isyDBC.isyNvl("credit_flag", "0") + " = 0 " +
                                 " and lealease_id = " + v_lealease_id.ToString() +
                                 " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() +
                                 " and year = " + invoiceyear.ToString() + " and period = " + i_periodno.ToString());
                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }
            }
            // A single match is reused. Its id drives the detail reload and every later use of
            // v_leaout_id.
            if (dtleaout.Rows.Count == 1)
            {
                dr_oldout = dtleaout.Rows[0];

                v_leaout_id = Convert.ToInt32(dr_oldout["leaout_id"]);

                /* Delete details whose projects were deleted after invoicing */
                if (b_generateinvoice)
                {
                    HelpClasses.RunDeleteCommand("delete from leaoutdet where leasedet_type = 'leasepro' and leaout_id = " + v_leaout_id.ToString() +
                                                     " and not exists (select 1 from leasepro where leasepro_id = leaoutdet.leasedet_id)");
                    HelpClasses.RunDeleteCommand("delete from leaoutdet where leasedet_type = 'leaseadd' and leaout_id = " + v_leaout_id.ToString() +
                                                     " and not exists (select 1 from leaseadd where leaseadd_id = leaoutdet.leasedet_id)");
                    HelpClasses.RunDeleteCommand("delete from leaoutdet where leasedet_type = 'leasesub' and leaout_id = " + v_leaout_id.ToString() +
                                                     " and not exists (select 1 from leasesub where leasesub_id = leaoutdet.leasedet_id)");
                }
                s_ret = ActiveDatabase.DatabaseHandler.GetDataSet(ds_lea, "leaoutdet", "select * from leaoutdet" + programidtable +
                                " where leaout_id = " + v_leaout_id.ToString());
                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }
            }
            else
            {
                // Two or more matching headers are rejected rather than picking one.
                if (dtleaout.Rows.Count > 1)
                {
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("MORETHANONEINVOICE"));
                }

                dr_oldout = dtleaout.NewRow();

                if(setLeaOutDetIdWhenSaving)
                {
                    // Temporary ids count up from 1 in the order headers are created (1, 2, 3 and
                    // so on) and are recorded in tempLeaOutProgIds.
                    v_leaout_id = tempLeaOutProgIds.Count + 1;

                    tempLeaOutProgIds.Add(new TempSequenceId() { TempId = v_leaout_id });
                }
                else
                {
                    // The sequence name follows the table in use, so prognosis headers take their
                    // ids from the prognosis sequence.
                    v_leaout_id = HelpClasses.NextSequenceId("leaout" + programidtable + "__leaout_id");
                }

                dr_oldout["leaout_id"] = v_leaout_id;
                dtleaout.Rows.Add(dr_oldout);
            }

            // Every field below is written for both reused and new headers, so a reused header
            // gets fresh creation data and period dates.
            dr_oldout["created_date"] = DateTime.Now;
            dr_oldout["created_by"] = FDVLib.cStartData.JTUser;
            dr_oldout["inv_type"] = "F";
            dr_oldout["lealease_id"] = v_lealease_id;
            dr_oldout["ecocompany_code"] = rec_lealease["ecocompany_code"];
            dr_oldout["fsmodule"] = rec_lealease["fsmodule"];
            dr_oldout["description"] = rec_lealease["description"];
            dr_oldout["lease_ident"] = rec_lealease["lease_ident"];
            dr_oldout["ecorep_id"] = rec_lealease["ecorep_id"];
            dr_oldout["repaddress_id"] = FindAddressID(rec_lealease["repaddress_id"].ToString(), rec_lealease["ecorep_id"].ToString());
            dr_oldout["our_ref"] = OurRef(rec_lealease["contr_fsuser_code"].ToString());
            // Falls back to rep_name when your_ref is empty, and stores at most 60 characters.
            string yourRef = rec_lealease["your_ref"].ToString().Length == 0 ? rec_lealease["rep_name"].ToString() : rec_lealease["your_ref"].ToString();
            if(yourRef.Length > 60)
            {
                yourRef = yourRef.Substring(0, 60);
            }
            dr_oldout["your_ref"] = yourRef;
            dr_oldout["your_orderer"] = rec_lealease["your_orderer"];
            dr_oldout["leafreq_type"] = rec_lealease["leafreq_type"];
            dr_oldout["year"] = invoiceyear;
            dr_oldout["period"] = i_periodno;
            dr_oldout["period_text"] = PeriodName(dr_oldout["leafreq_type"].ToString(), i_periodno);
            dr_oldout["gen_month"] = invoicemonth;
            // Only the value -1 is stored; any other i_partly value leaves the column null.
            if (i_partly == -1)
            {
                dr_oldout["partly_invoiced"] = i_partly;
            }
            else
            {
                dr_oldout["partly_invoiced"] = System.DBNull.Value;
            }
            dr_oldout["date_due"] = f_date_due;
            dr_oldout["inv_period_from"] = v_date_from;
            dr_oldout["inv_period_to"] = v_date_to;

            return dr_oldout;
        }

        /// <summary>
        /// Returns "OK" only when every check passes, because each failure throws. The order is:
        /// the database validity check, then loading the lease with the not-invoiceable conditions,
        /// then building the data set. suppressMessage is set before the not-invoiceable exception
        /// is thrown.
        /// </summary>
        private string FetchContractIfValid(bool b_generateinvoice)
        {
            string s_ret = "OK";

            s_ret = (HelpClasses.GetDBText("select isy_fakt.CheckValidLeaseData(" + v_lealease_id + ") from dual")).ToString();
            if (s_ret != "OK")
            {
                throw new DatabaseException(cJTApplicationText.GetUserMessage("NOTINVOICEABLE2", s_ret));
            }

            s_ret = FetchLealeaseData();
            if (s_ret != "OK" || dt_lealease.Rows.Count == 0 || nothingToPay || contractIsExpired)
            {
                suppressMessage = true;

                // One specific CustomerID selects a different message text; otherwise the
                // approved-status setting picks between the other two.
                if (FDVLib.cStartData.CustomerID == "5337")
                {
                    throw new DatabaseException(cJTApplicationText.GetUserMessage("LEASENOTINVOICEABLE"));
                }
                else
                {
                    if (UseApprovedStatusForLease)
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("LEASENOTINVOICEABLE3"));
                    }
                    else
                    {
                        throw new DatabaseException(cJTApplicationText.GetUserMessage("LEASENOTINVOICEABLE2"));
                    }
                }
            }

            s_ret = CreateDataSet();
            if (s_ret != "OK")
            {
                throw new DatabaseException(s_ret);
            }

            return s_ret;
        }


        /// <summary>
        /// Runs two phases. When b_update is true, prognosis invoices are regenerated for several
        /// years ahead. Then, in every case, this calendar year's amounts are summed and written
        /// back to lealease, and drresult is filled when given. The generated amounts come from a
        /// separate Fakturering instance, so this object's invoicing state is not reused.
        /// Exceptions are caught and returned as the result text instead of being thrown.
        /// </summary>
        public string UpdateYearPriceOneContract(int in_lealease_id, int in_year, bool b_update, DataRow drresult, bool b_aarskjoring, int progYear, int progPeriod, DateTime? dueDate)
        {
            string s_ret = "OK";
            try
            {
                if (b_update)
                {
                    DataTable dt_contract = HelpClasses.GetDataTable("select leafreq_type, estimated_date, lealease_id, lease_ident, description, current_year_amount_org, current_year_amount, prev_year_amount from lealease where lealease_id = " + in_lealease_id);
                    if (dt_contract.Rows.Count == 1)
                    {
                        List<InvoiceKeyData> batchids = new List<InvoiceKeyData>();
                        List<InvoiceKeyData> regenerateInvoices = new List<InvoiceKeyData>();

                        // With no period or due date given, this is a full rebuild: all prognosis
                        // details and headers for the lease are cleared first, details before
                        // headers.
                        if (progYear == 0 && progPeriod == 0 && !dueDate.HasValue)
                        {
                            HelpClasses.RunDeleteCommand("delete from leaoutdet_prog where leaout_id in (select leaout_id from leaout_prog where lealease_id = " + in_lealease_id.ToString() + ")");
                            HelpClasses.RunDeleteCommand("delete from leaout_prog where lealease_id = " + in_lealease_id.ToString());
                        }

                        DataRow dr_lealease = dt_contract.Rows[0];

                        months_in_period = MonthsInPeriod(dr_lealease["leafreq_type"].ToString());

                        // A frequency that yields zero months per period skips generation
                        // entirely.
                        if (months_in_period > 0)
                        {

                            // Three years unless the RentalPrognosisNoOfYears parameter holds an
                            // integer.
                            int noOfYearsToPrognoseFor = 3;
                            string noOfYearsSetting = FDVLib.cStartData.GetJTParameter("RentalPrognosisNoOfYears");
                            if (!string.IsNullOrEmpty(noOfYearsSetting) && cFunctions.IsIntegerNumber(noOfYearsSetting))
                            {
                                noOfYearsToPrognoseFor = Convert.ToInt32(noOfYearsSetting);
                            }

                            // Number of periods to generate. Example: 3 years with quarterly
                            // periods (3 months) gives 36 / 3 = 12; yearly periods give 3.
                            int v_elements = (int)((noOfYearsToPrognoseFor * 12) / months_in_period);

                            Fakturering fakttest = new Fakturering();
                            for (int i = 1; i <= v_elements; i++)
                            {
                                bool batchok;
                                double amount;
                                bool equalInvoiceFound;

                                // The extra 0.1 keeps the last period of each year in that year.
                                // With 3-month periods the divisor is 4.1: i = 4 gives 0.97 (year
                                // 0), i = 5 gives 1.22 (year 1), i = 8 gives 1.95 (year 1), and i
                                // = 9 gives 2.20 (year 2).
                                int year_index = (int)(i / ((12 / months_in_period) + 0.1));

                                // Example with 3-month periods and i = 5: the month is 4*3 + 1 -
                                // 12 = 1, so January of the next year. v_d_to is then one day
                                // before 1 April, which is 31 March.
                                DateTime v_d_from = new DateTime(in_year + year_index, (i - 1) * months_in_period + 1 - year_index * 12, 1);
                                DateTime v_d_to = v_d_from.AddMonths(months_in_period).AddDays(-1);

                                int v_year = in_year + year_index;
                                // The period number restarts each year. Using the same example, i
                                // = 5 gives 5 - 4*1 = 1.
                                int v_periodno = i - (12 / months_in_period) * year_index;

                                bool doPeriodProg = false;
                                bool doDueDateProg = false;

                                // Full rebuild does both kinds of generation. Otherwise, the
                                // matching year and period takes priority, and the due-date check
                                // runs only when the period does not match.
                                if(progYear == 0 && progPeriod == 0 && !dueDate.HasValue)
                                {
                                    doPeriodProg = true;
                                    doDueDateProg = true;
                                }
                                else if (v_periodno == progPeriod && v_year == progYear) 
                                {
                                    doPeriodProg = true;
                                }
                                else if(dueDate.HasValue)
                                {
                                    DateTime dt = dueDate.Value;
                                    if(dt.Date >= v_d_from.Date && dt.Date <= v_d_to.Date)
                                    {
                                        doDueDateProg = true;
                                    }
                                }

                                if(doPeriodProg)
                                {
                                    // "P" generation fills batchids, and that list is handed to
                                    // the single-invoice prognosis on the next step. s_ret is
                                    // overwritten by each call and is not checked inside the loop.
                                    s_ret = fakttest.Generate(out batchok, in_lealease_id, v_year, v_periodno, true, "P", false, out equalInvoiceFound, out amount, out batchids);
                                }

                                // Single-invoice prognosis runs only when the ENKELTFAKTURA module
                                // is enabled.
                                if(doDueDateProg && cStartData.CheckModule("ENKELTFAKTURA"))
                                {
                                    double prevAmount = 0;
                                    bool provisionreg = false;
                                    bool withOverDueDateInvoice = false;

                                    s_ret = fakttest.GenererEnkeltFaktura(in_lealease_id, batchids, out provisionreg, out withOverDueDateInvoice, false, out prevAmount, v_year, v_periodno,
                                                                    v_d_from, v_d_to, out regenerateInvoices, dueDate);
                                }
                            }
                        }

                    }
                }

                // The lease is read again after generation.
                DataTable dt_lealease = HelpClasses.GetDataTable("select leafreq_type, estimated_date, lealease_id, lease_ident, description, current_year_amount_org, current_year_amount, prev_year_amount from lealease where lealease_id = " + in_lealease_id);
                if (dt_lealease.Rows.Count == 1)
                {
                    // Collects every detail amount, correction first and otherwise det_amount,
                    // from logged invoices, pending invoices and prognosis invoices for the
                    // current calendar year. A header with no year is placed by the year of its
                    // due date. {0} is the lease id in all three parts of the union.
                    DataTable dt_out = HelpClasses.GetDataTable(string.Format("select nvl(lealogdet.det_amount_correction, lealogdet.det_amount) total from lealog inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id where lealog.lealease_id = {0} and ((lealog.year is not null  and lealog.year = " + DateTime.Now.Year.ToString() + ") or (lealog.year is null and "+isyDBC.isyYearToInt("lealog.date_due") + " = " + DateTime.Now.Year.ToString() + ")) union all select nvl(leaoutdet.det_amount_correction, leaoutdet.det_amount) total from leaout inner join leaoutdet on leaout.leaout_id = leaoutdet.leaout_id where leaout.lealease_id = {0} and ((leaout.year is not null  and leaout.year = " + DateTime.Now.Year.ToString() + ") or (leaout.year is null and " + isyDBC.isyYearToInt("leaout.date_due") + " = " + DateTime.Now.Year.ToString() + ")) union all select nvl(leaoutdet_prog.det_amount_correction, leaoutdet_prog.det_amount) total from leaout_prog inner join leaoutdet_prog on leaout_prog.leaout_id = leaoutdet_prog.leaout_id where leaout_prog.lealease_id = {0} and ((leaout_prog.year is not null  and leaout_prog.year = " + DateTime.Now.Year.ToString() + ") or (leaout_prog.year is null and " + isyDBC.isyYearToInt("leaout_prog.date_due") + " = " + DateTime.Now.Year.ToString() + "))", in_lealease_id));
                    double total_out = 0;
                    foreach (DataRow dr in dt_out.Rows)
                    {
                        double d = 0;
                        // Null or non-numeric values count as 0 instead of stopping the sum.
                        try
                        {
                            d = Convert.ToDouble(dr[0]);
                        }
                        catch
                        {
                            d = 0;
                        }
                        total_out = total_out + d;
                    }

                    DataRow dr_lealease = dt_lealease.Rows[0];

                    bool updateestimateddate = false;
                    // A year run moves the budget forward only when estimated_date is empty or
                    // falls in an earlier year than now, so repeating the run in the same year
                    // does not shift the amounts twice.
                    if (b_aarskjoring)
                    {
                        if (dr_lealease["estimated_date"].ToString().Length > 0)
                        {
                            DateTime d_e = Convert.ToDateTime(dr_lealease["estimated_date"]);
                            if (d_e.Year < DateTime.Now.Year) updateestimateddate = true;
                        }
                        else
                        {
                            updateestimateddate = true;
                        }
                    }

                    if (drresult != null)
                    {
                        drresult["lealease_id"] = dr_lealease["lealease_id"];
                        drresult["lease_ident"] = dr_lealease["lease_ident"];
                        drresult["description"] = dr_lealease["description"];

                        // On a budget move, last year's original budget becomes prev_year_amount
                        // and the new sum becomes the original budget for this year.
                        if (b_aarskjoring && updateestimateddate)
                        {
                            drresult["prev_year_amount"] = dr_lealease["current_year_amount_org"];

                            drresult["current_year_amount_org"] = total_out;
                        }
                        else
                        {
                            drresult["prev_year_amount"] = dr_lealease["prev_year_amount"];
                        }

                        if (drresult.Table != null && drresult.Table.Columns.Contains("current_year_amount_org_sho"))
                        {
                            drresult["current_year_amount_org_sho"] = total_out;
                        }

                        drresult["current_year_amount"] = total_out;

                        // Sums logged invoice totals for the previous and current calendar years,
                        // again placing headers without a year by their due-date year.
                        drresult["fakt_forrigeaar"] = HelpClasses.GetDBDouble("select sum(total_amount) from lealog where lealease_id = " + dr_lealease["lealease_id"].ToString() +
                                                                                   " and (year = " + (DateTime.Now.Year - 1).ToString() + " or (year is null and " +
                                                                                   isyDBC.isyYearToInt("date_due") + " = " + (DateTime.Now.Year - 1).ToString() + "))");
                        drresult["fakt_iaar"] = HelpClasses.GetDBDouble("select sum(total_amount) from lealog where lealease_id = " + dr_lealease["lealease_id"].ToString() +
                                                                          " and (year = " + DateTime.Now.Year.ToString() + " or (year is null and " +
                                                                            isyDBC.isyYearToInt("date_due") + " = " + DateTime.Now.Year.ToString() + "))");
                    }

                    string s_addfields = "";
                    string s_valueplaceholders = "";
                    // The update sets only current_year_amount unless this is a year run that
                    // moves the budget, in which case three more columns are set.
                    if (b_aarskjoring && updateestimateddate)
                    {
                        s_addfields = ", prev_year_amount = ?";
                        s_valueplaceholders = ", current_year_amount_org = ?, estimated_date = ?";
                    }

                    string sql = "update lealease set current_year_amount = ?" + s_addfields + s_valueplaceholders +
                                " where lealease_id = " + in_lealease_id.ToString();
                    // The NewParameterValue calls below must be made in the same order as the "?"
                    // placeholders: current_year_amount, then prev_year_amount,
                    // current_year_amount_org and estimated_date.
                    ActiveDatabase.DatabaseHandler.NewUpdateCommand(sql);

                    //current_year_amount
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "current_year_amount", "double", 0, total_out);

                    string message = "";

                    // The message compares stored and new values as two-decimal text. Example:
                    // stored 1000 and new 1000.004 both print 1000.00, so no change is reported.
                    if (b_aarskjoring && updateestimateddate)
                    {
                        //prev_year_amount
                        if (dr_lealease["current_year_amount_org"].ToString().Length > 0)
                        {
                            ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "prev_year_amount", "double", 0, Convert.ToDouble(dr_lealease["current_year_amount_org"]));
                        }
                        else
                        {
                            ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "prev_year_amount", "double", 0, 0);
                        }

                        //current_year_amount_org
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "current_year_amount_org", "double", 0, total_out);
                        //estimated_date
                        ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "estimated_date", "date", 70, DateTime.Now);

                        if (dr_lealease["current_year_amount_org"].ToString().Length > 0) 
                        {
                            if (Convert.ToDouble(dr_lealease["current_year_amount_org"]).ToString("0.00") != total_out.ToString("0.00"))
                            {
                                message = "Budsjett i år er oppdatert";
                            }
                        }
                        else
                        {
                            // With no stored budget, any non-zero sum counts as an update.
                            if (total_out != 0) message = "Budsjett i år er oppdatert";
                        }
                    }

                    if (dr_lealease["current_year_amount"].ToString().Length > 0)
                    {
                        if ((Convert.ToDouble(dr_lealease["current_year_amount"])).ToString("0.00") != total_out.ToString("0.00"))
                        {
                            message = (message.Length == 0 ? "" : message + ", ") + "Årsprognose er oppdatert";
                        }
                    }
                    else
                    {
                        if (total_out != 0) message = (message.Length == 0 ? "" : message + ", ") + "Årsprognose er oppdatert";
                    }
                    if (message.Length == 0) message = "Ingen endring i budsjett eller prognose";
                    if (drresult != null)
                    {
                        drresult["message"] = message;
                    }

                    int rowcount = 0;
                    // A failed update is shown to the user, and its text is also returned as the
                    // result.
                    s_ret = ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref rowcount);
                    if (s_ret != "OK")
                    {
                        cUserMessage.ShowMessage(s_ret);
                    }

                }
            }
            catch (DatabaseException dbe)
            {
                // Errors from generation or from the database end the method here, and their
                // message text becomes the return value.
                s_ret = dbe.DatabaseMessage;
            }
            catch (Exception ue)
            {
                s_ret = ue.Message;
            }

            return s_ret;
        }


        /// <summary>
        /// Chooses code-based invoicing or the database package depending on
        /// brukdatabasepakkeforfakturering. On the package path, the message and return strings it
        /// produces are discarded.
        /// </summary>
        public void Invoice(int invoiceId, int batchId, string batchIdent, int accountingYear, int accountingPeriod)
        {
            if (!brukdatabasepakkeforfakturering)
            {
                InvoiceFromCode(invoiceId, batchId, batchIdent, accountingYear, accountingPeriod);
            }
            else
            {
                string sMessage = "OK";
                string sReturn = "OK";
                InvoiceFromDbPackage(batchId, batchIdent, invoiceId, accountingPeriod, accountingYear, ref sMessage, ref sReturn);
            }
        }


        /// <summary>
        /// Calls the isy_fakt.Invoice stored procedure with the batch, the header id and an
        /// optional accounting period and year, where 0 is sent as null. A failed execution throws.
        /// Otherwise the trimmed sResult out value is copied into both sMessage and sReturn.
        /// </summary>
        private static void InvoiceFromDbPackage(int v_batch_id, string v_batch_ident, int i_leaout_id,
            int accountingPeriod, int accountingYear,
                ref string sMessage, ref string sReturn)
        {
            int n_rowcount = 0;
            ActiveDatabase.DatabaseHandler.NewStoredProcedureCommand("isy_fakt.Invoice");
            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "v_batch_id", "number", 0, v_batch_id, "In");
            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "v_batch_ident", "varchar2", 32, v_batch_ident, "In");
            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "i_leaout_id", "number", 0, i_leaout_id, "In");
            if(accountingPeriod == 0)
            {
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "accounting_period", "number", 0, null, "In");
            }
            else
            {
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "accounting_period", "number", 0, accountingPeriod, "In");
            }
            if (accountingYear == 0)
            {
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "accounting_year", "number", 0, null, "In");
            }
            else
            {
                ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "accounting_year", "number", 0, accountingYear, "In");
            }
            ActiveDatabase.DatabaseHandler.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
            sMessage = ActiveDatabase.DatabaseHandler.ExecuteStoredProcedureSQL(ref n_rowcount);
            if (sMessage != "OK")
            {
                throw new DatabaseException(sMessage);
            }
            else
            {
                sMessage = ((string)ActiveDatabase.DatabaseHandler.GetOutParameter("sResult"));
                sMessage = sMessage.Trim();
                sReturn = sMessage;
            }
        }
    }
}
