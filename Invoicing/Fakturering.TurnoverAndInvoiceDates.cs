/*
 * Builds the invoice data for one lease contract and one period. SetInvoiceDates fixes the period
 * window (v_date_from/v_date_to), the clipped rent dates, the partial-period flag and the due
 * date. The cost routines, AddInvoiceLinesForLeaTurn and FindDetailCostAddAndSub, rely on that
 * window and feed amounts to InsertDetailOut. GetDetailData and CreateDataSet prepare the shared
 * DataTables that these methods read and fill, and CheckRegulation applies index regulation when
 * its date has been reached. Most methods report problems as a status string, which is "OK" or a
 * message, rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FDVLib;
using RentalModule.Database;
using RentalModule.Model.Turnover;
using CommonLibraries.DatabaseManager;

namespace Invoicing
{
    public partial class Fakturering
    {
        /// <summary>
        /// Returns the sum of what InsertDetailOut gives back for each turnover row up to the end
        /// of the given period. It returns 0 at once unless the contract row is marked as
        /// turnover-based and has a turnover_leaadd_id. It relies on v_date_from/v_date_to already
        /// holding the invoice window, and it reads the contract from row 0 of dt_lealease.
        /// </summary>
        private double AddInvoiceLinesForLeaTurn(int year, int period, bool generateInvoice)
        {
            double totalSumWithoutVatOnTurnoverBasedCost = 0;

            DataRow rec_lealease = dt_lealease.Rows[0];
            // The column is compared as text, so only the exact value "-1" continues; any other
            // value, and DBNull (whose ToString is empty), returns 0.
            if (rec_lealease["turnovercontract"].ToString() != "-1")
                return totalSumWithoutVatOnTurnoverBasedCost;

            if (rec_lealease["turnover_leaadd_id"] == DBNull.Value)
                return totalSumWithoutVatOnTurnoverBasedCost;

            int leaadd_id = Convert.ToInt32(rec_lealease["turnover_leaadd_id"]);

            // Percentage
            double turnover_pct = 0;
            if (rec_lealease["turnover_pct"] != DBNull.Value)
                turnover_pct = Convert.ToDouble(rec_lealease["turnover_pct"]);

            // Minimum yearly rent
            double turnover_mag = 0;
            if (rec_lealease["turnover_mag"] != DBNull.Value)
                turnover_mag = Convert.ToDouble(rec_lealease["turnover_mag"]);
            
            // Only the text "1" enables the minimum. The yearly minimum is split evenly, so a
            // turnover_mag of 120000 gives 10000 per month.
            bool useMinimumYearlyRent = (dt_lealease.Rows[0]["turnover_use_mag"].ToString() == "1");
            double minimumMonthlyRent = 0;
            if (useMinimumYearlyRent)
                minimumMonthlyRent = turnover_mag / 12;

            // Hente ut turnover på samme måte som for utleieobjekter
            string parmturn = "";
            int v_month_from = v_date_from.Month;
            int v_month_to = v_date_to.Month;

            List<int> periodsToFetch = new List<int>();
            // Adds one OR clause per month from the start month to the end month of the window,
            // all in v_date_from's year. For example, Jan–Mar 2024 yields " or leaturn.year_month
            // = '202401'" and so on up to '202403'. If the end month is smaller than the start
            // month, the loop runs zero times and parmturn stays empty.
            for (int x = v_month_from; x <= v_month_to; x++)
            {
                periodsToFetch.Add(x);
                parmturn = String.Format("{0} or leaturn.year_month = '{1}{2}'", parmturn, v_date_from.Year, x.ToString().PadLeft(2, '0'));
            }

            // Substring(4) drops the leading " or " of the first clause before the clauses are
            // wrapped in parentheses together with the lease id condition.
            if (parmturn.Length > 0)
                parmturn = String.Format(" leaturn.lealease_id = {0} and({1})", v_lealease_id, parmturn.Substring(4));
            
            // When generating with a minimum rent, every month in the window must have a stored
            // turnover, so a zero-amount Turnover is saved for each month that has none; the
            // minimum rent line then has a row to attach to.
            if (generateInvoice && useMinimumYearlyRent &&
                parmturn.Length > 0)
            {
                List<Turnover> fetchedTurnovers = TurnoverDatabaseHandler.Instance.FetchTurnovers(new List<int>(), true, parmturn);
                foreach (int periodToFetch in periodsToFetch)
                {
                    // Turnovers are matched on Period only; the year is fixed by the filter that
                    // parmturn applied to the fetch.
                    if (!fetchedTurnovers.Any(t => t.Period == periodToFetch)) // Turnover not found? Create new turnover!
                    {
                        var turnover = new RentalModule.Model.Turnover.Turnover
                        {
                            Period = periodToFetch,
                            Year = v_date_from.Year,
                            FreqType = freqtype,
                            Amount = 0
                        };
                        turnover.Save(v_lealease_id.ToString());
                    }
                }
            }

            // Reloads dt_leaturn after any inserts. When generating, null is passed, so
            // GetTurnovers takes every uninvoiced turnover of the lease; a preview passes the
            // month filter instead.
            GetTurnovers(generateInvoice, generateInvoice ? null : parmturn); // Need to refetch

            // A preview saves nothing, so months without turnover get in-memory rows instead. The
            // column check skips this step when the table has no schema.
            if (!generateInvoice && useMinimumYearlyRent && dt_leaturn.Columns.Count > 0)
            {
                foreach (int x in periodsToFetch)
                {
                    string where_test = string.Format("year_month = '{0}{1}'", v_date_from.Year.ToString("0000"), x.ToString("00"));
                    DataRow[] rr_leaturn0 = dt_leaturn.Select(where_test);
                    if (rr_leaturn0.Length == 0)
                    {
                        DataRow rec_topup_leaturn = dt_leaturn.NewRow();
                        // Placeholder ids are negative and shrink as rows are added: with three
                        // rows present the new row gets -4. This keeps them apart from positive
                        // database ids.
                        rec_topup_leaturn["leaturn_id"] = 0 - (dt_leaturn.Rows.Count + 1);
                        rec_topup_leaturn["turnover_amount"] = 0;
                        rec_topup_leaturn["leaadd_id"] = rec_lealease["turnover_leaadd_id"];
                        rec_topup_leaturn["date_from"] = rec_lealease["rent_start_date"];
                        rec_topup_leaturn["date_to"] = rec_lealease["rent_end_date"];
                        rec_topup_leaturn["year_month"] = string.Format("{0}{1}", v_date_from.Year.ToString("0000"), x.ToString("00"));
                        dt_leaturn.Rows.Add(rec_topup_leaturn);
                    }
                }
            }

            string freqType = rec_lealease["leafreq_type"].ToString();
            // The months per period are clamped to at least 1, so toMonth stays positive. If
            // MonthsInPeriod returns 3 and period is 2, toMonth is 6 and the filter is year_month
            // <= 202406. Earlier uninvoiced months therefore pass the filter too.
            int monthsInPeriod = Math.Max(1, MonthsInPeriod(freqType));
            int toMonth = period * monthsInPeriod; // Month we will read to

            string parmturn_filter = string.Format("year_month <= {0}{1}", year.ToString("0000"), toMonth.ToString("00"));
            string twoArgumentsPercentageText = cJTApplicationText.GetUserMessage("TurnoverBasedCostForMonthPercentageUsed");
            string twoArgumentsMinimumAmountText = cJTApplicationText.GetUserMessage("TurnoverBasedCostForMonthMinAmountUsed");
            // Each selected turnover row becomes one cost detail.
            foreach (DataRow rec_leaturn in dt_leaturn.Select(parmturn_filter))
            {
                double turnover_amount = 0;
                // An empty turnover_amount, which is the null sum when a turnover has no
                // leaturndet rows, counts as 0.
                if (rec_leaturn["turnover_amount"].ToString().Length > 0)
                    turnover_amount = Convert.ToDouble(rec_leaturn["turnover_amount"]);

                // Beregne beløpet fra turnover
                double here_amount = turnover_amount * turnover_pct / 100;
                double amountToInsertAsCost = 0;

                // Sette inn i dt_leaoutdet. whooppiih
                string strDescription;
                string strYear = "";
                string strMonth = "";

                // year_month is split as YYYYMM; any other length leaves year and month empty in
                // the description text.
                if (rec_leaturn["year_month"].ToString().Length == 6)
                {
                    strYear = rec_leaturn["year_month"].ToString().Substring(0, 4);
                    strMonth = rec_leaturn["year_month"].ToString().Substring(4);
                }

                // With the minimum in use, each row is charged the fixed monthly minimum whatever
                // its turnover. Otherwise the row is charged the percentage amount, and the
                // percentage is passed as a third format argument.
                if (useMinimumYearlyRent)
                {
                    amountToInsertAsCost = minimumMonthlyRent;
                    strDescription = String.Format(twoArgumentsMinimumAmountText, strYear, strMonth);
                }
                else
                {
                    amountToInsertAsCost = here_amount;
                    strDescription = String.Format(twoArgumentsPercentageText, strYear, strMonth, turnover_pct.ToString());
                }

                rec_leaturn["description"] = strDescription;

                // Turnover details are always passed to InsertDetailOut as monthly ("M").
                string detail_freqtype = "M";

                totalSumWithoutVatOnTurnoverBasedCost += InsertDetailOut(rec_leaturn, amountToInsertAsCost, detail_freqtype, generateInvoice, false);
            }

            // Commits the description changes and any placeholder rows, so dt_leaturn no longer
            // reports pending changes.
            dt_leaturn.AcceptChanges();
            return totalSumWithoutVatOnTurnoverBasedCost;
        }

        /// <summary>
        /// Reloads dt_leaturn. The default filter "1 = 2" matches nothing, so a preview without
        /// in_where still gets the columns but no rows. A non-empty in_where replaces either
        /// default.
        /// </summary>
        private void GetTurnovers(bool generateInvoice, string in_where)
        {
            string where_filter = "1 = 2";
            if (generateInvoice)
                where_filter = string.Format("leaturn.lealease_id = {0}", v_lealease_id);

            if (!string.IsNullOrEmpty(in_where))
                where_filter = in_where;

            // Null cost columns give the rows the same shape as other detail rows for
            // InsertDetailOut. turnover_amount sums the leaturndet amounts and note takes the
            // lowest note. A row is left out when its leaout_id is among the leaout_id values of
            // leaoutdet or lealogdet entries of type 'leaturn' that point back to it, or when its
            // year is listed in leaturndecyear for the lease.
            string sql_leaturn = string.Format("select leaturn.leaturn_id, lealease.rent_start_date as date_from, lealease.rent_end_date as date_to, " +
                "null as article, null as incl_article, null as ecocost_code, null as prosj_ref, null as credit_ecoact_code, null as ecoorg_code, null as credit_invvat_code, null as ecoserv_code, " +
                "lealease.turnover_leaadd_id as leaadd_id, null as description, (select min(notes) from leaturndet where leaturn_id = leaturn.leaturn_id) as note, null as cost_month, null as cost_year, " +
                "null as periodrule, leaturn.year_month, (select sum(leaturn_amount) from leaturndet where leaturn_id = leaturn.leaturn_id) as turnover_amount " +
                "from leaturn inner join lealease on leaturn.lealease_id = lealease.lealease_id where {0} and leaturn.leaout_id not in (select leaout_id from leaoutdet where leasedet_type = 'leaturn' and leasedet_id = leaturn.leaturn_id) " +
                "and leaturn.leaout_id not in (select leaout_id from lealogdet where leasedet_type = 'leaturn' and leasedet_id = leaturn.leaturn_id) and to_number(substr(leaturn.year_month, 1, 4)) not in (select turn_year from leaturndecyear where lealease_id = leaturn.lealease_id ) order by leaturn.year_month", where_filter);

            dt_leaturn = new DataTable("leaturn");
            // Any status other than "OK" is raised as a DatabaseException carrying the returned
            // text.
            string result = ActiveDatabase.DatabaseHandler.GetDataTable(dt_leaturn, sql_leaturn);
            if (result != "OK")
                throw new DatabaseException(result);
        }

        /// <summary>
        /// Gets the invoice cost of one add/sub row, with its state kept in the ref arguments
        /// across repeated calls until b_finished is true. The first call, when dt_area is null,
        /// picks the first cost source present, in this order: yearly, monthly, then unit cost
        /// times number of units. An "M2" row without num_units switches to area mode, and any
        /// other row costs 0. In area mode each call adds the cost of one paying leasepro row and
        /// moves i_areaindex on.
        /// </summary>
        private void FindDetailCostAddAndSub(DataRow rec_leaseadd, ref bool b_finished, ref DataTable dt_area, ref int i_areaindex, ref double e_cost_invoice, ref string s_detfreqtype)
        {
            if (dt_area == null)
            {
                if (rec_leaseadd["cost_year"].ToString().Length > 0)
                {
                    e_cost_invoice = Convert.ToDouble(rec_leaseadd["cost_year"]);
                    s_detfreqtype = "Y";
                    b_finished = true;
                }
                else if (rec_leaseadd["cost_month"].ToString().Length > 0)
                {
                    e_cost_invoice = Convert.ToDouble(rec_leaseadd["cost_month"]);
                    s_detfreqtype = "M";
                    b_finished = true;
                }
                else if (rec_leaseadd["cost_unit"].ToString().Length > 0 &&
                    rec_leaseadd["num_units"].ToString().Length > 0)
                {
                    // For example, cost_unit 150 and num_units 4 give 600 with frequency "U".
                    e_cost_invoice = Convert.ToDouble(rec_leaseadd["cost_unit"]) * Convert.ToDouble(rec_leaseadd["num_units"]);
                    s_detfreqtype = "U";
                    b_finished = true;
                }
                else if (rec_leaseadd["unit_description"].ToString() == "M2" &&
                    rec_leaseadd["num_units"].ToString().Length == 0)
                {
                    // Only leasepro rows whose pay_flag is non-zero count; a null pay_flag is
                    // treated as 0 and excluded.
                    string sql_leasepro_cost = "select leasepro.* " +
                        "from leasepro, lealease " +
                        "where leasepro.lealease_id = " + v_lealease_id.ToString() + " and " +
                        "leasepro.lealease_id = lealease.lealease_id and " +
                        isyDBC.isyNvl("leasepro.pay_flag", "0") + " <> 0 ";

                    dt_area = new DataTable("area");
                    ActiveDatabase.DatabaseHandler.GetDataTable(dt_area, sql_leasepro_cost);
                    // With no paying areas the cost is 0 and the row is finished. dt_area stays as
                    // an empty table, so the area block below is skipped.
                    if (dt_area.Rows.Count == 0)
                    {
                        e_cost_invoice = 0;
                        b_finished = true;
                    }
                }
                else
                {
                    e_cost_invoice = 0;
                    b_finished = true;
                }
            } // dt_area null

            // On the call that loads dt_area, this block also runs, so the first area is handled
            // in the same call.
            if (dt_area != null &&
                i_areaindex < dt_area.Rows.Count)
            {
                DataRow rec_leasepro = dt_area.Rows[i_areaindex];
                SetDatesForContractDetail(rec_leaseadd);

                // SetDatesForContractDetail runs first, and its result feeds the day count for
                // this area.
                int number_of_days = InvoiceCalculations.GetInvoiceableDaysInPeriod(rec_leasepro, rec_leaseadd);

                if (number_of_days > 0)
                {
                    // For example, cost_unit 100, an adjusted area of 50, 90 days and lserep_pct
                    // 100 give 5000 × 90/360 = 1250. The += sums over the areas, starting from the
                    // value the caller passed in.
                    double adjusted_area = InvoiceCalculations.GetInvoiceableAreaForLeaseObject(rec_leasepro);
                    s_detfreqtype = "A";
                    double one_meter = 0;
                    if (rec_leaseadd["cost_unit"].ToString().Length > 0)
                        one_meter = Convert.ToDouble(rec_leaseadd["cost_unit"]);

                    e_cost_invoice += CalculateCostForDayOffsetForYear(one_meter * adjusted_area, number_of_days);
                }

                // Areas with no invoiceable days add nothing but still advance the index; the row
                // finishes after the last area.
                i_areaindex += 1;
                if (i_areaindex >= dt_area.Rows.Count)
                    b_finished = true;
            } // end dt_area not null

            return;
        }

        /// <summary>
        /// Looks up person_t for the given person_k under firma_k 'INTERN', with single quotes
        /// doubled and a null key sent as empty. The result is cut to 60 characters.
        /// </summary>
        private string OurRef(string person_k)
        {
            string s_ansv = HelpClasses.GetDBText("select person_t from t146person where person_k = '" + (person_k ?? "").Replace("'", "''") + "' and firma_k = 'INTERN'").ToString();
            if (s_ansv.Length > 60)
                s_ansv = s_ansv.Substring(0, 60);
            return s_ansv;
        }

        /// <summary>
        /// Returns s_address when it is non-empty. Otherwise, if s_cust parses as a number, it
        /// takes that customer's only repaddress, or the first one typed "Fakturaadresse", or else
        /// the first row. When nothing is found it returns "0".
        /// </summary>
        private string FindAddressID(string s_address, string s_cust)
        {
            string s_state = "";
            s_state = s_address.Length == 0 ? "" : s_address;
            long custId;
            if (s_state.Length == 0 && s_cust.Length > 0 && long.TryParse(s_cust, out custId))
            {
                DataTable rs = HelpClasses.GetDataTable("select * from repaddress where ecorep_id = " + custId.ToString());
                if (rs.Rows.Count == 1)
                    s_state = rs.Rows[0]["repaddress_id"].ToString();
                else
                {
                    if (rs.Rows.Count > 0)
                    {
                        foreach (DataRow rec_repaddress in rs.Rows)
                        {
                            if (rec_repaddress["repaddress_type"].ToString() == "Fakturaadresse")
                            {
                                s_state = rec_repaddress["repaddress_id"].ToString();
                                break;
                            }
                        }
                        if (s_state.Length == 0)
                            s_state = rs.Rows[0]["repaddress_id"].ToString();
                    }
                }
            }

            s_state = s_state.Length == 0 ? "0" : s_state;
            return s_state;
        }

        /// <summary>
        /// Updates the min. season from and max. season to in global vars if needed
        /// </summary>
        /// <param name="dt"></param>
        private void SetSeasonLimits(DataTable dt)
        {
            // Fetch object season limits
            object season_from = null;
            object season_to = null;
            // Season dates are built in invoiceyear. A row missing a day or a month falls back to
            // the current global limit, so it cannot widen the range. A day that is not valid in
            // invoiceyear, such as 29 February in a non-leap year, makes the DateTime constructor
            // throw.
            foreach (DataRow dr in dt.Rows)
            {
                if (dr["season_start_day"].ToString().Length > 0 &&
                        dr["season_start_month"].ToString().Length > 0)
                    season_from = new DateTime(invoiceyear, Convert.ToInt32(dr["season_start_month"]), Convert.ToInt32(dr["season_start_day"]));
                else
                    season_from = dt_min_season_from;

                if (dr["season_end_day"].ToString().Length > 0 &&
                        dr["season_end_month"].ToString().Length > 0)
                    season_to = new DateTime(invoiceyear, Convert.ToInt32(dr["season_end_month"]), Convert.ToInt32(dr["season_end_day"]));
                else
                    season_to = dt_max_season_to;

                // The globals are objects, where null means that no limit has been seen yet; the
                // first non-null date seeds each one.
                if (dt_min_season_from == null)
                    if (season_from != null) // 107381, else comparing season_from with null doesn't work!
                        dt_min_season_from = season_from;
                if (dt_max_season_to == null)
                    if (season_to != null) // 107382, same as above
                        dt_max_season_to = season_to;

                // Dates are defined, then compare'em!
                if (season_from != null)
                    if (Convert.ToDateTime(season_from).Date < Convert.ToDateTime(dt_min_season_from).Date)
                        dt_min_season_from = season_from;
                if (season_to != null)
                    if (Convert.ToDateTime(season_to).Date > Convert.ToDateTime(dt_max_season_to).Date)
                        dt_max_season_to = season_to;
            } // each season_from_to in dt-table
        }

        /// <summary>
        /// Sets the invoice window for periodtobeinvoiced in invoiceyear, clips the rent dates to
        /// the contract, and sets i_partly, i_periodno and f_date_due. Problems are collected as
        /// messages joined with "; ", and the dates are still computed. "OK" is returned only when
        /// there are no problems.
        /// </summary>
        private string SetInvoiceDates(DataRow rec_lealease, bool b_adjustduedate, string s_periodtype, bool b_generate)
        {
            string s_result = "OK";

            months_in_period = MonthsInPeriod(rec_lealease["leafreq_type"].ToString());
            if (months_in_period == 0)
                s_result = (s_result == "OK" ? "" : s_result + "; ") + "Betalingstermin må angis for kontrakten";

            int begin_month = 0;
            // For "P", period 3 with 3-month periods begins in month 7. Any other period type
            // leaves begin_month at 0, which the DateTime constructor below rejects with an
            // exception.
            if (s_periodtype == "M")
                begin_month = FirstMonthInPeriod(periodtobeinvoiced);
            else if (s_periodtype == "P") // just to make it explicit
            {
                begin_month = (periodtobeinvoiced - 1) * months_in_period + 1; // requires a non-zero period
                // invoicemonth is only updated on the "P" path.
                invoicemonth = begin_month; // set this for SetSeasonLimits
            }

            v_date_from = new DateTime(invoiceyear, begin_month, 1);
            // For example, month 7 with 3 months in 2024 gives 1 July to 30 September 2024. With 0
            // months the end falls one day before the start.
            v_date_to = v_date_from.AddMonths(months_in_period).AddDays(-1);

            // The rent start is the later of the period start and the contract start, and the rent
            // end is the earlier of the period end and the contract end.
            d_rent_start_date = v_date_from;
            if (rec_lealease["rent_start_date"].ToString().Length == 0)
                s_result = (s_result == "OK" ? "" : s_result + "; ") + "Denne kontrakten har ingen dato for leieforholdets start";

            if (rec_lealease["rent_start_date"].ToString().Length > 0)
            {
                DateTime d_temp_start = Convert.ToDateTime(rec_lealease["rent_start_date"]);

                if (d_temp_start.Date > v_date_from.Date)
                    d_rent_start_date = Convert.ToDateTime(rec_lealease["rent_start_date"]);
            }

            d_rent_end_date = v_date_to;
            if (rec_lealease["rent_end_date"].ToString().Length > 0)
            {
                DateTime d_temp_end = Convert.ToDateTime(rec_lealease["rent_end_date"]);

                if (d_temp_end.Date < v_date_to.Date)
                    d_rent_end_date = Convert.ToDateTime(rec_lealease["rent_end_date"]);
            }

            // team 3437: Only for one specific customer
            if ((FDVLib.cStartData.CustomerID == "5337") && (rec_lealease["expiration_date"].ToString().Length > 0))
            {
                DateTime d_expiration_end = Convert.ToDateTime(rec_lealease["expiration_date"]);

                if (d_expiration_end.Date < v_date_to.Date)
                    d_rent_end_date = Convert.ToDateTime(rec_lealease["expiration_date"]);
            }

            // i_partly is -1 when the rent starts after the period start or ends before the period
            // end, and 0 otherwise.
            i_partly = 0;
            if (v_date_from.Date < d_rent_start_date.Date)
                i_partly = -1;
            if (v_date_to.Date > d_rent_end_date.Date)
                i_partly = -1;

            // A contract that ended before the period adds a message. suppressMessage is set only
            // when this is the first problem, so the message is hidden when it stands alone but
            // shown together with other errors.
            if (b_generate && v_date_from.Date > d_rent_end_date.Date)
            {
                if (s_result == "OK")
                    suppressMessage = true;
                s_result = (s_result == "OK" ? "" : s_result + "; ") + "Denne kontraktens leieforhold har en utløpsdato før angitt periode";
            }

            i_periodno = InvoicePeriod(begin_month);

            object o_date_due = null;
            // The due date comes from pay_dates for the period. Failing that, it uses day_due and
            // month_due in invoiceyear, with the day clamped to the length of the month, so day 31
            // of month 2 in 2023 gives 28 February. A day_due without a month_due gives no date.
            o_date_due = FindPayDate(rec_lealease["pay_dates"].ToString(), i_periodno);
            if (o_date_due == null)
            {
                int day_due = rec_lealease["day_due"].ToString().Length == 0 ? 0 : Convert.ToInt32(rec_lealease["day_due"]);
                if (day_due >= 1 && day_due <= 31)
                    if (rec_lealease["month_due"].ToString().Length != 0)
                        o_date_due = new DateTime(invoiceyear, Convert.ToInt32(rec_lealease["month_due"]), Math.Min(day_due, DateTime.DaysInMonth(invoiceyear, Convert.ToInt32(rec_lealease["month_due"]))));
            }
            // With no explicit due date, the INVOICEDUEAFTER parameter chooses between the period
            // end and the period start.
            if (o_date_due != null)
                f_date_due = ((DateTime)o_date_due).Date;
            else if (cStartData.GetJTParameterBool("INVOICEDUEAFTER"))
                f_date_due = v_date_to;
            else
                f_date_due = v_date_from;

            // When asked to adjust, a due date in the past is moved to today.
            if (b_adjustduedate)
            {
                if (f_date_due.Date < DateTime.Now.Date)
                    f_date_due = DateTime.Now.Date;
            }

            // When generating under this parameter, a due date more than 45 days ahead adds a
            // message and clears suppressMessage, so the message is shown.
            if (b_generate &&
                cStartData.GetJTParameterBool("InvoiceNotMoreThan45DaysInFuture"))
            {
                if (f_date_due.Date > DateTime.Now.Date.AddDays(45))
                {
                    suppressMessage = false;
                    s_result = (s_result == "OK" ? "" : s_result + "; ") + "Forfallsdato for denne kontrakten er ikke nådd for denne perioden";
                }
            }

            return s_result;
        }

        // ser på evt lealease/leasepro/leaseadd/leasesub regulering som skal gjennomføres ved denne periodefakturering
        private DataSet CheckRegulation(DataRow rec_lealease, bool b_generateinvoice, RegulationValues previousAmounts)
        {
            // Returns an empty DataSet unless every condition below holds. Automatic regulation
            // must be on, a regulation month must be set, and the invoice month must have reached
            // the next regulation date. There must also be no leacpipro or leacpiadd rows with
            // cpi_year_to equal to invoiceyear, and the regulation month must not be after
            // invoicemonth.
            DataSet rdata = new DataSet();
            int regulationMonth = 0;

            if (rec_lealease["sch_auto"].ToString() == "0")
                return rdata;
            if (rec_lealease["sch_cpi_month"].ToString().Length > 0)
            {
                int rowCount = 0;
                regulationMonth = Convert.ToInt32(rec_lealease["sch_cpi_month"]);
                DateTime currentDate = new DateTime(invoiceyear, invoicemonth, 1);
                // By default the next regulation falls on the first of the regulation month in the
                // year after the rent start, so a start of 2021-05-10 with month 1 gives
                // 2022-01-01. A filled sch_date_from replaces this date.
                DateTime dateOfNextRegulation = new DateTime(Convert.ToDateTime(rec_lealease["rent_start_date"]).Year + 1, regulationMonth, 1);
                if (rec_lealease["sch_date_from"].ToString().Length > 0)
                    dateOfNextRegulation = Convert.ToDateTime(rec_lealease["sch_date_from"]);
                if (DateTime.Compare(currentDate, dateOfNextRegulation) < 0)
                {
                    return rdata;
                }
                else
                {
                    rowCount = HelpClasses.GetDBInt("select count(*) from leacpipro where lealease_id = " + v_lealease_id + " and cpi_year_to = " + invoiceyear.ToString());
                    if (rowCount == 0)
                        rowCount = HelpClasses.GetDBInt("select count(*) from leacpiadd where lealease_id = " + v_lealease_id + " and cpi_year_to = " + invoiceyear.ToString());
                    if (rowCount == 0)
                    {
                        if (regulationMonth <= invoicemonth)
                        {
                            // When generating, an unapproved regulation is skipped entirely. In a
                            // preview it is calculated with SaveData false, and WasRegulated
                            // becomes true only when generating.
                            Regulering reguler = new Regulering(rec_lealease, invoiceyear, invoicemonth, previousAmounts);
                            if (b_generateinvoice && !reguler.RegulationApproved)
                            {
                                ;/* do nothing if invoice and not approved regulation */
                            }
                            else
                            {
                                reguler.SaveData = b_generateinvoice;
                                reguler.RegulateContractCosts();
                                rdata = reguler.RegData;
                                toberegulatedthisperiod = reguler.ToBeRegulated;
                                WasRegulated = b_generateinvoice;
                            };
                        } // we are at a regulation time
                    } //  regulering has not taken place earier   
                } // before date of next regulation
            } // valid regulation month ok
            return rdata;
        }

        private double CalculateCostForDayOffsetForYear(double originalValue, int numberOfDays)
        {
            // Uses a 360-day year scaled by lserep_pct: 12000 per year over 30 days at 100 gives
            // 1000, and an lserep_pct of 0 gives 0.
            double adjustedValue = (originalValue * (numberOfDays / 360d) * (lserep_pct / 100d)); // 360 days must be used for rent calculations!
            return adjustedValue;
        }

        private double CalculateCostForDayOffsetForMonth(double originalValue, int numberOfDays)
        {
            // A monthly amount is turned into a yearly one first: 1000 per month over 30 days
            // gives 12000 × 30/360 = 1000.
            return CalculateCostForDayOffsetForYear(originalValue * 12, numberOfDays);
        }

        /// <summary>
        /// On the first call, or when alwaysFetch is set, loads the leasepro, leaseadd and leasesub
        /// rows of the lease. Later calls reset date_from/date_to to the stored *_org copies,
        /// undoing any changes made to them during an earlier run. Errors are returned as text
        /// rather than thrown.
        /// </summary>
        private string GetDetailData(bool alwaysFetch)
        {
            string result = "OK";
            try
            {
                // Hente ut alle detaljer: leasepro, leaseadd, leasesub, leaseadd for private
                if (!detailDataFetchedFromDatabase || alwaysFetch) // Allow detail data to be fetched more than once (product 3513)
                {
                    // rent_object is a typed key built from the most specific code set, checked in
                    // the order room, floor, flat, land, building, ground, property.
                    // rent_object_name is the matching display name, falling back to the code.
                    // date_from/date_to are also selected as *_org copies for the reset branch.
                    string sql_leasepro = string.Format("select case " +
                    "when leasepro.probldrom_code is not null then 'PROBLDROM->' || leasepro.probld_code || '->' || leasepro.probldrom_code " +
                    "when leasepro.probldfloor_code is not null then 'PROBLDFLOOR->' || leasepro.probld_code || '->' || leasepro.probldfloor_code " +
                    "when leasepro.probldflat_code is not null then 'PROBLDFLAT->' || leasepro.probld_code || '->' || leasepro.probldflat_code " +
                    "when leasepro.proland_code is not null then 'PROLAND->' || leasepro.proland_code when leasepro.probld_code is not null then 'PROBLD->' || leasepro.probld_code when leasepro.proground_code is not null then 'PROGROUND->' || leasepro.proground_code when leasepro.pro_code is not null then 'PRO->' || leasepro.pro_code end rent_object, "
                        + "case when leasepro.probldrom_code is not null then probld.name||' - '||leasepro.probldrom_code||' '||(select astclstype_code from probldrom where probld_code=leasepro.probld_code and probldrom_code = leasepro.probldrom_code) "
                        + "when leasepro.probldfloor_code is not null then leasepro.probldfloor_code||' - '||probldfloor.description "
                        + "when leasepro.probldflat_code is not null then " + isyDBC.isyNvl("probldflat.flat_ident", "probldflat.probldflat_code") + " "
                        + "when leasepro.proland_code is not null then " + isyDBC.isyNvl("proland.description", "proland.proland_code") + " "
                        + "when leasepro.probld_code is not null then " + isyDBC.isyNvl("probld.name", "probld.probld_code") + " "
                        + "when leasepro.proground_code is not null then " + isyDBC.isyNvl("proground.name", "proground.proground_code") + "when leasepro.pro_code is not null then " + isyDBC.isyNvl("pro.name", "pro.pro_code") + " end rent_object_name, "
                        + "progroup.article progroup_article, progroup.ecoserv_code progroup_ecoserv_code, pro.ecocost_code pro_ecocost_code, "
                        + "pro.ecoserv_code pro_ecoserv_code, pro.ecoorg_code pro_ecoorg_code, pro.article pro_article, probld.ecocost_code probld_ecocost_code, probld.ecoserv_code probld_ecoserv_code, "
                        + "probld.ecoorg_code probld_ecoorg_code, probld.article probld_article, probld.pro_code probld_pro_code, probldflat.ecocost_code probldflat_ecocost_code, probldflat.ecoserv_code probldflat_ecoserv_code, "
                        + "probldflat.article probldflat_article, proground.ecocost_code proground_ecocost_code, proground.ecoorg_code proground_ecoorg_code, proland.ecocost_code proland_ecocost_code, proland.ecoserv_code proland_ecoserv_code, "
                        + "proland.article proland_article, proland.pro_code proland_pro_code, proground.gnr || '/' || proground.bnr gnrbnr, "
                        + "case when leasepro.proground_code is not null then (select min(address_1) from probld bldadr where bldadr.proground_code = leasepro.proground_code) else null end gateadresse, "
                        + "leasepro.leasepro_id, leasepro.date_from, leasepro.date_to, leasepro.date_from date_from_org, leasepro.date_to date_to_org, leasepro.article, leasepro.incl_article, leasepro.pro_code, leasepro.probld_code, leasepro.proland_code, "
                        + "leasepro.proground_code, leasepro.probldflat_code, leasepro.probldfloor_code, leasepro.probldzone_code, leasepro.probldrom_code, leasepro.objinf_id, leasepro.season_start_day, leasepro.season_start_month, leasepro.season_end_day, leasepro.season_end_month, "
                        + "leasepro.ecocost_code, leasepro.prosj_ref, leasepro.credit_ecoact_code, leasepro.leaadd_id, leasepro.address as description, leasepro.note, leasepro.area, leasepro.cost_sq, leasepro.cost_month, "
                        + "leasepro.cost_year, leasepro.sch_pct, leasepro.sch_cost_pct, leasepro.common_pct, leasepro.periodrule, leasepro.pay_flag, leasepro.leacpi_type "
                        + "from leasepro left outer join pro on leasepro.pro_code = pro.pro_code left outer join proground on leasepro.proground_code = proground.proground_code "
                        + "left outer join probld on leasepro.probld_code = probld.probld_code left outer join proland on leasepro.proland_code = proland.proland_code left outer join probldfloor on leasepro.probld_code = probldfloor.probld_code and leasepro.probldfloor_code = probldfloor.probldfloor_code "
                        + "left outer join probldflat on leasepro.probld_code = probldflat.probld_code and leasepro.probldflat_code = probldflat.probldflat_code left outer join prozip on pro.prozip_code = prozip.prozip_code left outer join progroup on pro.progroup_code = progroup.progroup_code "
                        + "where leasepro.lealease_id = {0} "
                        + "order by 5,6,7", v_lealease_id.ToString());

                    dt_leasepro = new DataTable("leasepro");
                    result = ActiveDatabase.DatabaseHandler.GetDataTable(dt_leasepro, sql_leasepro);
                    if (result != "OK")
                        throw new DatabaseException(result);

                    // The lists are reused: they are created once, emptied, and then refilled from
                    // every leasepro row.
                    if (UsePropertyAndBuildingForAddCosts)
                    {
                        // Create lists for fast access later
                        if (propertiesForContract == null)
                            propertiesForContract = new List<PropertyCostCode>();
                        if (buildingsForContract == null)
                            buildingsForContract = new List<BuildingCostCode>();
                        if (areasForContract == null)
                            areasForContract = new List<string>();

                        propertiesForContract.Clear();
                        buildingsForContract.Clear();
                        areasForContract.Clear();

                        foreach (DataRow rec_leasepro in dt_leasepro.Rows)
                            AddPropertiesAndBuildingsForContract(rec_leasepro);
                    }

                    // Only rows not yet invoiced are loaded, with a null fakturert counted as 'N'
                    // and a null enkeltfaktura reported as 'F'. They are ordered by fakturadato
                    // and then by select columns 2–4.
                    string sql_leaseadd = string.Format("select leaseadd.leaseadd_id, leaseadd.date_from, leaseadd.date_to, leaseadd.date_from date_from_org, leaseadd.date_to date_to_org, " +
                        "leaseadd.article, leaseadd.incl_article, leaseadd.season_start_day, leaseadd.season_start_month, leaseadd.season_end_day, leaseadd.season_end_month, " +
                        "leaseadd.ecocost_code, leaseadd.prosj_ref, leaseadd.credit_ecoact_code, leaseadd.ecoorg_code, leaseadd.credit_invvat_code, leaseadd.ecoserv_code, leaseadd.leaadd_id, " +
                        "leaseadd.description, leaseadd.note, leaseadd.num_units, leaseadd.unit_description, leaseadd.cost_unit, leaseadd.cost_month, leaseadd.cost_year, leaseadd.charge_pct, " +
                        "leaseadd.sch_pct, leaseadd.sch_cost_pct, leaseadd.periodrule, leaseadd.leacpi_type, leaseadd.enkeltbelop, leaseadd.fakturadato, {0} enkeltfaktura from leaseadd " +
                        "where leaseadd.lealease_id = {1} and {2} = 'N' order by leaseadd.fakturadato, 2, 3, 4", isyDBC.isyNvl("leaseadd.enkeltfaktura", "'F'"), v_lealease_id.ToString(), isyDBC.isyNvl("leaseadd.fakturert", "'N'"));

                    dt_leaseadd = new DataTable("leaseadd");
                    result = ActiveDatabase.DatabaseHandler.GetDataTable(dt_leaseadd, sql_leaseadd);
                    if (result != "OK")
                        throw new DatabaseException(result);

                    string sql_leasesub = string.Format("select leasesub.leasesub_id, leasesub.date_from, leasesub.date_to, leasesub.date_from date_from_org, leasesub.date_to date_to_org, " +
                        "leasesub.article, leasesub.incl_article, leasesub.season_start_day, leasesub.season_start_month, leasesub.season_end_day, leasesub.season_end_month, " +
                        "leasesub.ecocost_code, leasesub.prosj_ref, leasesub.credit_ecoact_code, leasesub.ecoorg_code, leasesub.credit_invvat_code, leasesub.ecoserv_code, leasesub.leaadd_id, " +
                        "leasesub.description, leasesub.note, leasesub.num_units, leasesub.unit_description, leasesub.cost_unit, leasesub.cost_month, leasesub.cost_year, leasesub.charge_pct, " +
                        "leasesub.sch_pct, leasesub.sch_cost_pct, leasesub.periodrule, leasesub.leacpi_type, leasesub.enkeltbelop, leasesub.fakturadato, {0} enkeltfaktura from leasesub inner join lealease on leasesub.lealease_id = lealease.lealease_id " +
                        "where leasesub.lealease_id = {1} and {2} = 'N' order by leasesub.fakturadato, 2, 3, 4", isyDBC.isyNvl("leasesub.enkeltfaktura", "'F'"), v_lealease_id.ToString(), isyDBC.isyNvl("leasesub.fakturert", "'N'"));

                    dt_leasesub = new DataTable("leasesub");
                    result = ActiveDatabase.DatabaseHandler.GetDataTable(dt_leasesub, sql_leasesub);
                    if (result != "OK")
                        throw new DatabaseException(result);

                    // The flag is set only after all three loads succeed, so an exception leaves
                    // it false and the next call loads again.
                    detailDataFetchedFromDatabase = true;
                } // blir gjort bare første gang
                else
                {
                    // This branch reads the tables left by an earlier successful load.
                    foreach (DataRow rec_leasepro in dt_leasepro.Rows)
                    {
                        rec_leasepro["date_from"] = rec_leasepro["date_from_org"];
                        rec_leasepro["date_to"] = rec_leasepro["date_to_org"];
                    }

                    foreach (DataRow rec_leaseadd in dt_leaseadd.Rows)
                    {
                        rec_leaseadd["date_from"] = rec_leaseadd["date_from_org"];
                        rec_leaseadd["date_to"] = rec_leaseadd["date_to_org"];
                    }

                    foreach (DataRow rec_leasesub in dt_leasesub.Rows)
                    {
                        rec_leasesub["date_from"] = rec_leasesub["date_from_org"];
                        rec_leasesub["date_to"] = rec_leasesub["date_to_org"];
                    }
                }
            } // end try
            catch (DatabaseException ex)
            {
                // A DatabaseException reports its DatabaseMessage; any other exception reports its
                // Message.
                result = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Creates ds_lea with the leaout and leaoutdet tables on the first call. leaoutdet gets a
        /// primary key only when setLeaOutDetIdWhenSaving is false. Every call then clears the rows
        /// of both tables but keeps their schema, and returns "OK" or an error text.
        /// </summary>
        private string CreateDataSet()
        {
            string result = "OK";
            try
            {
                if (ds_lea == null)
                {
                    ds_lea = new DataSet();

                    dtleaout = HelpClasses.CreateDataTable("leaout");
                    dtleaout.PrimaryKey = new DataColumn[] { dtleaout.Columns["leaout_id"] };
                    dtleaoutdet = HelpClasses.CreateDataTable("leaoutdet");
                    if (!setLeaOutDetIdWhenSaving)
                        dtleaoutdet.PrimaryKey = new DataColumn[] { dtleaoutdet.Columns["leaoutdet_id"] };

                    ds_lea.Tables.Add(dtleaout);
                    ds_lea.Tables.Add(dtleaoutdet);
                }

                ds_lea.Clear();
            }
            catch (DatabaseException ex)
            {
                result = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }
    }
}
