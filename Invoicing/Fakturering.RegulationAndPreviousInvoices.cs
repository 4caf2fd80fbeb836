/*
 * Gathers the cost figures that a rent regulation needs, decides whether an invoice period
 * contains the regulation month, saves or forecasts one invoice and picks the user message for the
 * result, and reads earlier invoices from lealog/lealogdet to find out whether the period is
 * already billed, whether the invoicing frequency or the customer has changed, and how much was
 * billed before. The methods share state through partial-class fields such as regulationAmounts,
 * dt_leasepro, dt_leaseadd, ds_lea, v_lealease_id, invoiceyear, i_periodno, v_date_from, v_date_to
 * and months_in_period. CheckIfAlreadyInvoiced clears dtpreviousInvoicedetails and may refill it
 * through GetPreviousInvoices. GetTotalAmountForeCast reuses that cached table when it is set and
 * otherwise fetches the previous invoices itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using CommonLibraries.DatabaseManager;

using FDVLib;
using FDVUserMessage;

namespace Invoicing
{
    public partial class Fakturering
    {
        #region "Private Methods"

        /// <summary>
        /// Copies the current cost values of product rows (dt_leasepro) and addition rows
        /// (dt_leaseadd) into the CurrentInLoop dictionaries of regulationAmounts, keyed by
        /// leasepro_id or leaseadd_id. It runs only while regulationAmounts reports its current
        /// values as empty, so a call made after those dictionaries are filled does nothing.
        /// </summary>
        private void SetCurrentRegulationData()
        {
            if (regulationAmounts.CurrentIsEmpty())
            {
                if (dt_leasepro.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt_leasepro.Rows)
                    {
                        // pay_flag is compared as text, so only rows whose value prints as "-1"
                        // are taken. A DBNull flag prints as an empty string and the row is
                        // skipped.
                        if (dr["pay_flag"].ToString() == "-1")
                        {
                            int currentproid = Convert.ToInt32(dr["leasepro_id"]);
                            // The null test alone does not filter database nulls, because a DBNull
                            // value is not null. The Length test is what skips them, since DBNull
                            // prints as an empty string. An empty cost column therefore leaves any
                            // earlier value for this id in place.
                            if (dr["cost_month"] != null && dr["cost_month"].ToString().Length > 0)
                            {
                                // Update-or-add means that if the same leasepro_id appears in
                                // several rows, the last row's value wins and no duplicate-key
                                // exception is raised.
                                if (regulationAmounts.ProCostMonthCurrentInLoop.ContainsKey(currentproid))
                                {
                                    regulationAmounts.ProCostMonthCurrentInLoop[currentproid] = Convert.ToDouble(dr["cost_month"]);
                                }
                                else
                                {
                                    regulationAmounts.ProCostMonthCurrentInLoop.Add(currentproid, Convert.ToDouble(dr["cost_month"]));
                                }
                            }
                            // The cost per square unit follows the same rule: database nulls are
                            // skipped and the last row for an id wins.
                            if (dr["cost_sq"] != null && dr["cost_sq"].ToString().Length > 0)
                            {
                                if (regulationAmounts.ProCostSqCurrentInLoop.ContainsKey(currentproid))
                                {
                                    regulationAmounts.ProCostSqCurrentInLoop[currentproid] = Convert.ToDouble(dr["cost_sq"]);
                                }
                                else
                                {
                                    regulationAmounts.ProCostSqCurrentInLoop.Add(currentproid, Convert.ToDouble(dr["cost_sq"]));
                                }
                            }
                            // The yearly cost goes into ProCostYearCUrrentInLoop under the same
                            // skip-null and last-wins rule.
                            if (dr["cost_year"] != null && dr["cost_year"].ToString().Length > 0)
                            {
                                if (regulationAmounts.ProCostYearCUrrentInLoop.ContainsKey(currentproid))
                                {
                                    regulationAmounts.ProCostYearCUrrentInLoop[currentproid] = Convert.ToDouble(dr["cost_year"]);
                                }
                                else
                                {
                                    regulationAmounts.ProCostYearCUrrentInLoop.Add(currentproid, Convert.ToDouble(dr["cost_year"]));
                                }
                            }
                        }
                    }
                }
                // Addition rows are not filtered on pay_flag, so every row in dt_leaseadd
                // contributes its costs.
                if (dt_leaseadd.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt_leaseadd.Rows)
                    {
                        // Convert.ToInt32 cannot convert DBNull, so each addition row must carry a
                        // leaseadd_id.
                        int curleaseaddid = Convert.ToInt32(dr["leaseadd_id"]);
                        if (dr["cost_month"] != null && dr["cost_month"].ToString().Length > 0)
                        {
                            if (regulationAmounts.AddCostMonthCurrentInLoop.ContainsKey(curleaseaddid))
                            {
                                regulationAmounts.AddCostMonthCurrentInLoop[curleaseaddid] = Convert.ToDouble(dr["cost_month"]);
                            }
                            else
                            {
                                regulationAmounts.AddCostMonthCurrentInLoop.Add(curleaseaddid, Convert.ToDouble(dr["cost_month"]));
                            }
                        }
                        // Additions carry a unit cost (cost_unit) in place of the square cost used
                        // for products.
                        if (dr["cost_unit"] != null && dr["cost_unit"].ToString().Length > 0)
                        {
                            if (regulationAmounts.AddCostUnitCurrentInLoop.ContainsKey(curleaseaddid))
                            {
                                regulationAmounts.AddCostUnitCurrentInLoop[curleaseaddid] = Convert.ToDouble(dr["cost_unit"]);
                            }
                            else
                            {
                                regulationAmounts.AddCostUnitCurrentInLoop.Add(curleaseaddid, Convert.ToDouble(dr["cost_unit"]));
                            }
                        }
                        if (dr["cost_year"] != null && dr["cost_year"].ToString().Length > 0)
                        {
                            if (regulationAmounts.AddCostYearCurrentInLoop.ContainsKey(curleaseaddid))
                            {
                                regulationAmounts.AddCostYearCurrentInLoop[curleaseaddid] = Convert.ToDouble(dr["cost_year"]);
                            }
                            else
                            {
                                regulationAmounts.AddCostYearCurrentInLoop.Add(curleaseaddid, Convert.ToDouble(dr["cost_year"]));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the old/new regulation cost pairs and overwrites the current costs with the
        /// regulated ("new") values from the "regcostspro" and "regcostsadd" tables of dsreg. It
        /// acts only when the caller says the period is a regulation period and the field
        /// toberegulatedthisperiod is also set. Both named tables must be present once dsreg has
        /// any table, because a missing name yields null when indexed.
        /// </summary>
        private void SetPreviousRegulationData(DataSet dsreg, bool isRegulationPeriod)
        {
            if (isRegulationPeriod && toberegulatedthisperiod && dsreg != null && dsreg.Tables.Count > 0)
            {
                if (dsreg.Tables["regcostspro"].Rows.Count > 0)
                {
                    for (int i = 0; i < dsreg.Tables["regcostspro"].Rows.Count; i++)
                    {
                        int curproid = Convert.ToInt32(dsreg.Tables["regcostspro"].Rows[i]["leasepro_id"]);
                        // The emptiness check runs once per row, after earlier rows may already
                        // have added entries. Inside it, suffix 1 dictionaries take the old*
                        // columns and suffix 2 dictionaries take the new* columns.
                        if (regulationAmounts.IsEmpty())
                        {
                            if (dsreg.Tables["regcostspro"].Rows[i]["oldmonthcost"] != null && dsreg.Tables["regcostspro"].Rows[i]["oldmonthcost"].ToString().Length > 0)
                            {
                                regulationAmounts.ProCostMonth1.Add(curproid, (double?)dsreg.Tables["regcostspro"].Rows[i]["oldmonthcost"]);
                            }
                            if (dsreg.Tables["regcostspro"].Rows[i]["newmonthcost"] != null && dsreg.Tables["regcostspro"].Rows[i]["newmonthcost"].ToString().Length > 0)
                            {
                                regulationAmounts.ProCostMonth2.Add(curproid, (double?)dsreg.Tables["regcostspro"].Rows[i]["newmonthcost"]);
                            }
                            if (dsreg.Tables["regcostspro"].Rows[i]["oldsqcost"] != null && dsreg.Tables["regcostspro"].Rows[i]["oldsqcost"].ToString().Length > 0)
                            {
                                regulationAmounts.ProCostSq1.Add(curproid, (double?)dsreg.Tables["regcostspro"].Rows[i]["oldsqcost"]);
                            }
                            if (dsreg.Tables["regcostspro"].Rows[i]["newsqcost"] != null && dsreg.Tables["regcostspro"].Rows[i]["newsqcost"].ToString().Length > 0)
                            {
                                regulationAmounts.ProCostSq2.Add(curproid, (double?)dsreg.Tables["regcostspro"].Rows[i]["newsqcost"]);
                            }
                            if (dsreg.Tables["regcostspro"].Rows[i]["oldyearcost"] != null && dsreg.Tables["regcostspro"].Rows[i]["oldyearcost"].ToString().Length > 0)
                            {
                                regulationAmounts.ProCostYear1.Add(curproid, (double?)dsreg.Tables["regcostspro"].Rows[i]["oldyearcost"]);
                            }
                            if (dsreg.Tables["regcostspro"].Rows[i]["newyearcost"] != null && dsreg.Tables["regcostspro"].Rows[i]["newyearcost"].ToString().Length > 0)
                            {
                                regulationAmounts.ProCostYear2.Add(curproid, (double?)dsreg.Tables["regcostspro"].Rows[i]["newyearcost"]);
                            }
                        }
                        // This runs whether or not the block above ran: every non-null new cost
                        // replaces the current month cost for this product. After this method, the
                        // CurrentInLoop values are the regulated amounts, not whatever
                        // SetCurrentRegulationData stored for the same id.
                        if (dsreg.Tables["regcostspro"].Rows[i]["newmonthcost"] != null && dsreg.Tables["regcostspro"].Rows[i]["newmonthcost"].ToString().Length > 0)
                        {
                            if (regulationAmounts.ProCostMonthCurrentInLoop.ContainsKey(curproid))
                            {
                                regulationAmounts.ProCostMonthCurrentInLoop[curproid] = (double?)dsreg.Tables["regcostspro"].Rows[i]["newmonthcost"];
                            }
                            else
                            {
                                regulationAmounts.ProCostMonthCurrentInLoop.Add(curproid, (double?)dsreg.Tables["regcostspro"].Rows[i]["newmonthcost"]);
                            }
                        }
                        if (dsreg.Tables["regcostspro"].Rows[i]["newsqcost"] != null && dsreg.Tables["regcostspro"].Rows[i]["newsqcost"].ToString().Length > 0)
                        {
                            if (regulationAmounts.ProCostSqCurrentInLoop.ContainsKey(curproid))
                            {
                                regulationAmounts.ProCostSqCurrentInLoop[curproid] = (double?)dsreg.Tables["regcostspro"].Rows[i]["newsqcost"];
                            }
                            else
                            {
                                regulationAmounts.ProCostSqCurrentInLoop.Add(curproid, (double?)dsreg.Tables["regcostspro"].Rows[i]["newsqcost"]);
                            }
                        }
                        if (dsreg.Tables["regcostspro"].Rows[i]["newyearcost"] != null && dsreg.Tables["regcostspro"].Rows[i]["newyearcost"].ToString().Length > 0)
                        {
                            if (regulationAmounts.ProCostYearCUrrentInLoop.ContainsKey(curproid))
                            {
                                regulationAmounts.ProCostYearCUrrentInLoop[curproid] = (double?)dsreg.Tables["regcostspro"].Rows[i]["newyearcost"];
                            }
                            else
                            {
                                regulationAmounts.ProCostYearCUrrentInLoop.Add(curproid, (double?)dsreg.Tables["regcostspro"].Rows[i]["newyearcost"]);
                            }
                        }
                    }
                }
                // The additions table follows the same pattern as the product table, with unit
                // cost in place of square cost.
                if (dsreg.Tables["regcostsadd"].Rows.Count > 0)
                {
                    for (int i = 0; i < dsreg.Tables["regcostsadd"].Rows.Count; i++)
                    {
                        int curaddid = Convert.ToInt32(dsreg.Tables["regcostsadd"].Rows[i]["leaseadd_id"]);
                        // As for products, the old/new pairs are recorded only while
                        // regulationAmounts reports itself empty, and Add throws on a repeated
                        // leaseadd_id.
                        if (regulationAmounts.IsEmpty())
                        {
                            if (dsreg.Tables["regcostsadd"].Rows[i]["oldmonthcost"] != null && dsreg.Tables["regcostsadd"].Rows[i]["oldmonthcost"].ToString().Length > 0)
                            {
                                regulationAmounts.AddCostMonth1.Add(curaddid, (double?)dsreg.Tables["regcostsadd"].Rows[i]["oldmonthcost"]);
                            }
                            if (dsreg.Tables["regcostsadd"].Rows[i]["newmonthcost"] != null && dsreg.Tables["regcostsadd"].Rows[i]["newmonthcost"].ToString().Length > 0)
                            {
                                regulationAmounts.AddCostMonth2.Add(curaddid, (double?)dsreg.Tables["regcostsadd"].Rows[i]["newmonthcost"]);
                            }
                            if (dsreg.Tables["regcostsadd"].Rows[i]["oldunitcost"] != null && dsreg.Tables["regcostsadd"].Rows[i]["oldunitcost"].ToString().Length > 0)
                            {
                                regulationAmounts.AddCostUnit1.Add(curaddid, (double?)dsreg.Tables["regcostsadd"].Rows[i]["oldunitcost"]);
                            }
                            if (dsreg.Tables["regcostsadd"].Rows[i]["newunitcost"] != null && dsreg.Tables["regcostsadd"].Rows[i]["newunitcost"].ToString().Length > 0)
                            {
                                regulationAmounts.AddCostUnit2.Add(curaddid, (double?)dsreg.Tables["regcostsadd"].Rows[i]["newunitcost"]);
                            }
                            if (dsreg.Tables["regcostsadd"].Rows[i]["oldyearcost"] != null && dsreg.Tables["regcostsadd"].Rows[i]["oldyearcost"].ToString().Length > 0)
                            {
                                regulationAmounts.AddCostYear1.Add(curaddid, (double?)dsreg.Tables["regcostsadd"].Rows[i]["oldyearcost"]);
                            }
                            if (dsreg.Tables["regcostsadd"].Rows[i]["newyearcost"] != null && dsreg.Tables["regcostsadd"].Rows[i]["newyearcost"].ToString().Length > 0)
                            {
                                regulationAmounts.AddCostYear2.Add(curaddid, (double?)dsreg.Tables["regcostsadd"].Rows[i]["newyearcost"]);
                            }
                        }
                        // New month, unit and year costs always overwrite the current addition
                        // values, keyed by leaseadd_id.
                        if (dsreg.Tables["regcostsadd"].Rows[i]["newmonthcost"] != null && dsreg.Tables["regcostsadd"].Rows[i]["newmonthcost"].ToString().Length > 0)
                        {
                            if (regulationAmounts.AddCostMonthCurrentInLoop.ContainsKey(curaddid))
                            {
                                regulationAmounts.AddCostMonthCurrentInLoop[curaddid] = (double?)dsreg.Tables["regcostsadd"].Rows[i]["newmonthcost"];
                            }
                            else
                            {
                                regulationAmounts.AddCostMonthCurrentInLoop.Add(curaddid, (double?)dsreg.Tables["regcostsadd"].Rows[i]["newmonthcost"]);
                            }
                        }
                        if (dsreg.Tables["regcostsadd"].Rows[i]["newunitcost"] != null && dsreg.Tables["regcostsadd"].Rows[i]["newunitcost"].ToString().Length > 0)
                        {
                            if (regulationAmounts.AddCostUnitCurrentInLoop.ContainsKey(curaddid))
                            {
                                regulationAmounts.AddCostUnitCurrentInLoop[curaddid] = (double?)dsreg.Tables["regcostsadd"].Rows[i]["newunitcost"];
                            }
                            else
                            {
                                regulationAmounts.AddCostUnitCurrentInLoop.Add(curaddid, (double?)dsreg.Tables["regcostsadd"].Rows[i]["newunitcost"]);
                            }
                        }
                        if (dsreg.Tables["regcostsadd"].Rows[i]["newyearcost"] != null && dsreg.Tables["regcostsadd"].Rows[i]["newyearcost"].ToString().Length > 0)
                        {
                            if (regulationAmounts.AddCostYearCurrentInLoop.ContainsKey(curaddid))
                            {
                                regulationAmounts.AddCostYearCurrentInLoop[curaddid] = (double?)dsreg.Tables["regcostsadd"].Rows[i]["newyearcost"];
                            }
                            else
                            {
                                regulationAmounts.AddCostYearCurrentInLoop.Add(curaddid, (double?)dsreg.Tables["regcostsadd"].Rows[i]["newyearcost"]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether the regulation month falls inside the months covered by the given
        /// invoice period. Example: a frequency of 3 months and period 2 give periodEnd = 2*3 = 6
        /// and periodStart = 6-(3-1) = 4, so a regMonth of "5" returns true and "7" returns false.
        /// </summary>
        private bool PeriodIsRegulationPeriod(int invoicePeriod, string leafreqType, string regMonth)
        {
            // A lease with no regulation month is never in a regulation period. A non-numeric
            // regMonth makes Convert.ToInt32 throw FormatException.
            if (string.IsNullOrEmpty(regMonth))
            {
                return false;
            }
            int intregmonth = Convert.ToInt32(regMonth);
            int periodMonths = this.MonthsInPeriod(leafreqType);
            int periodEnd = invoicePeriod * periodMonths;
            int periodStart = periodEnd - (periodMonths - 1);
            return (intregmonth >= periodStart && intregmonth <= periodEnd);
        }

        /// <summary>
        /// Saves the generated invoice or the forecast and sets sMessage to the message for the
        /// outcome. It returns keys only when a real invoice is saved; otherwise it returns an
        /// empty list. b_generated is set to false only in the two branches that save nothing, and
        /// suppressMessage is set to true for outcomes that need no prompt.
        /// </summary>
        private List<InvoiceKeyData> SaveInvoice(string periodtext, bool b_generateinvoice, ref bool b_generated, ref string sMessage, bool b_already_invoiced, DataRow drlog, bool b_invchanged, bool customerChanged)
        {
            List<InvoiceKeyData> invoiceKeys = new List<InvoiceKeyData>();

            // No detail lines in "leaoutdet" means there is nothing to save. The message then
            // tells either that the period is already invoiced or that there is nothing to add.
            if (ds_lea.Tables["leaoutdet"].Rows.Count == 0)
            {
                b_generated = false;
                if (b_already_invoiced && !b_invchanged)
                {
                    b_generated = false;
                    suppressMessage = true;
                    sMessage = FDVLib.cJTApplicationText.GetUserMessage("INVOICEEXISTPERIOD2", periodtext);
                }
                else
                {
                    // The two tests split on whether errormessage holds text. When it does, that
                    // text is passed into the NOINVOICETOADD message.
                    if (errormessage.Length > 0)
                    {
                        //No invoice lines for this period and this error
                        sMessage = FDVLib.cJTApplicationText.GetUserMessage("NOINVOICETOADD", errormessage);
                    }

                    if (errormessage.Length == 0)
                    {
                        sMessage = FDVLib.cJTApplicationText.GetUserMessage("NOINVOICETOADD2", errormessage);
                    }
                    
                    // When the rent end date is before today, an empty period is expected, so the
                    // message is suppressed.
                    if (d_rent_end_date.Date < System.DateTime.Now.Date)
                    {
                        suppressMessage = true;
                    }
                }
            }
            else if (b_already_invoiced && !b_invchanged)
            {
                // Lines exist, but the period was already invoiced and nothing changed, so nothing
                // is saved and the message is suppressed.
                b_generated = false;
                suppressMessage = true;
                sMessage = FDVLib.cJTApplicationText.GetUserMessage("INVOICEEXISTPERIOD2", periodtext);
            }
            else
            {
                // b_generateinvoice chooses between a real invoice, which returns its keys, and a
                // forecast, which returns none.
                if (b_generateinvoice)
                {
                    invoiceKeys = SaveDataSet();
                }
                else
                {
                    SavePrognoseDataSet();
                }

                // The save has already happened when the database function CheckValidInvoiceBase
                // is asked to check the lease. Any answer other than "OK" is raised as a
                // DatabaseException that carries the returned text.
                sMessage = FDVLib.HelpClasses.GetDBText("select isy_fakt.CheckValidInvoiceBase(" + v_lealease_id + ") from dual").ToString();
                if (sMessage == "OK")
                {
                    // The message depends on the case. A re-invoiced period gets INVOICEREGEN. A
                    // period first billed here but with a changed customer gets
                    // INVOICEREGENCUSTCHANGED. A plain new invoice gets INVOICEGEN, which is the
                    // only success case where the message is suppressed.
                    if (b_already_invoiced)
                    {
                        sMessage = FDVLib.cJTApplicationText.GetUserMessage("INVOICEREGEN", periodtext);
                    }
                    else if (!b_already_invoiced && customerChanged)
                    {
                        sMessage = FDVLib.cJTApplicationText.GetUserMessage("INVOICEREGENCUSTCHANGED", periodtext);
                    }
                    else
                    {
                        sMessage = FDVLib.cJTApplicationText.GetUserMessage("INVOICEGEN", periodtext);
                        suppressMessage = true;
                    }
                }
                else
                {
                    //Ett fel har uppstått vid sparning av fakturan.
                    throw new CommonLibraries.DatabaseManager.DatabaseException(sMessage);
                }
            }

            return invoiceKeys;
        }





        /// <summary>
        /// Returns whether the current invoice period is already billed for this lease and customer
        /// (ecorep_id), and reports frequency and customer changes through the out parameters. The
        /// cached dtpreviousInvoicedetails is always cleared first, so later callers see either
        /// null or fresh data from this call.
        /// </summary>
        private bool CheckIfAlreadyInvoiced(DataRow rec_lealease, out bool freqchanged, out bool customerChanged)
        {
            customerChanged = false;

            if (dtpreviousInvoicedetails != null)
            {
                dtpreviousInvoicedetails.Clear();
                dtpreviousInvoicedetails = null;
            }

            bool b_alreadyinvoiced = false;

            // Despite its name, freqisthesame is true when the invoice year has a non-credited log
            // row for this lease and customer with a leafreq_type different from the current one,
            // meaning the frequency has changed. Single quotes in the type are doubled so the SQL
            // literal stays intact.
            bool freqisthesame = (FDVLib.HelpClasses.GetDBInt("select count(*) from lealog where " + FDVLib.isyDBC.isyNvl("credit_flag", "0") + " <> - 1 and lealease_id = " + v_lealease_id + " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() + " and leafreq_type <> '" + rec_lealease["leafreq_type"].ToString().Replace("'", "''") + "' and year = " + invoiceyear) > 0);
            freqchanged = freqisthesame;

            // When the frequency changed, the answer comes from GetPreviousInvoices: true only if
            // the earlier invoices cover the current date range. Their detail rows are cached for
            // GetTotalAmountForeCast, and customerChanged stays false on this path.
            if (freqisthesame)
            {
                bool dontmatchdates = false;
                dtpreviousInvoicedetails = GetPreviousInvoices(rec_lealease, out dontmatchdates);

                return dontmatchdates;
            }

            // The first count looks for any non-credited "F" invoice for this lease and period,
            // whatever the customer. The second limits the count to the current ecorep_id.
            bool customerchangedbefore = FDVLib.HelpClasses.GetDBInt("select count(*) from lealog where " + FDVLib.isyDBC.isyNvl("credit_flag", "0") + " <> - 1 and inv_type = 'F' and lealease_id = " + v_lealease_id + " and year = " + invoiceyear + " and period = " + i_periodno) > 0;
            bool currentcustomer = FDVLib.HelpClasses.GetDBInt("select count(*) from lealog where " + FDVLib.isyDBC.isyNvl("credit_flag", "0") + " <> - 1 and inv_type = 'F' and lealease_id = " + v_lealease_id + " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() + " and year = " + invoiceyear + " and period = " + i_periodno) > 0;

            // An invoice that exists for the period but belongs to another customer marks a
            // customer change. In that case the period counts as not yet invoiced for the current
            // customer.
            if (customerchangedbefore && !currentcustomer)
            {
                customerChanged = true;
            }

            b_alreadyinvoiced = currentcustomer;

            return b_alreadyinvoiced;
        }


        /// <summary>
        /// True when leaease's table leaout (not lealog) holds a non-credited "F" invoice for this
        /// lease, customer, year and period whose rejected_flag is -1.
        /// </summary>
        private bool CheckIfRejected(DataRow rec_lealease)
        {
            return (FDVLib.HelpClasses.GetDBInt("select count(*) from leaout where " + FDVLib.isyDBC.isyNvl("credit_flag", "0") + " <> - 1 and " + FDVLib.isyDBC.isyNvl("rejected_flag", "0") + " = - 1 and inv_type = 'F' and lealease_id = " + v_lealease_id + " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() + " and year = " + invoiceyear + " and period = " + i_periodno) > 0);
        }

        /// <summary>
        /// Adds the amounts already invoiced for this lease and customer to total_amount_period and
        /// returns the sum. Example: a period total of 1000 with 300 billed before returns 1300.
        /// Unlike the check in CheckIfAlreadyInvoiced, this frequency-change count does not leave
        /// out credited rows.
        /// </summary>
        private double GetTotalAmountForeCast(double total_amount_period, DataRow rec_lealease)
        {
            bool freqchanged = (FDVLib.HelpClasses.GetDBInt("select count(*) from lealog where lealease_id = " + v_lealease_id + " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() + " and leafreq_type <> '" + rec_lealease["leafreq_type"].ToString().Replace("'", "''") + "' and year = " + invoiceyear) > 0);

            if (freqchanged)
            {
                // When CheckIfAlreadyInvoiced took its frequency-change path, its cached rows are
                // reused here. Otherwise the previous invoices are read again, and the date-match
                // flag is ignored.
                DataTable dtInvoiceData = this.dtpreviousInvoicedetails;

                //Get Data if this time shortened and frq is changed
                if (dtInvoiceData == null)
                {
                    bool dontmatchdates = false;
                    dtInvoiceData = GetPreviousInvoices(rec_lealease, out dontmatchdates);
                }

                //Calculate the correct total amount for this period
                if (dtInvoiceData != null && dtInvoiceData.Rows.Count > 0)
                {
                    // Each row of that table already holds the combined, rescaled amount in
                    // det_amount, so summing det_amount gives the amount billed before.
                    total_amount_period = Convert.ToDouble(dtInvoiceData.Compute("sum(det_amount)", "")) + total_amount_period;
                }

                return total_amount_period;
            }

            // Without a frequency change, the amount billed before is the sum of lealogdet lines
            // for this exact period, where a correction amount, when present, replaces the
            // original amount.
            total_amount_period = (FDVLib.HelpClasses.GetDBDouble("select sum(" + FDVLib.isyDBC.isyNvl("lealogdet.det_amount_correction", "lealogdet.det_amount") + ") from lealog inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id where lealog.lealease_id = " + v_lealease_id + " and lealog.ecorep_id = " + rec_lealease["ecorep_id"].ToString() + " and lealog.year = " + invoiceyear + " and lealog.period = " + i_periodno)) + total_amount_period;

            return total_amount_period;
        }



        /// <summary>
        /// Returns the detail lines already invoiced that overlap the current invoice period, in
        /// lealogdet layout. The out flag reports whether that earlier billing covers the current
        /// date range, on the frequency-change path, or whether any lines were found at all, on the
        /// other path. The returned table is created here and is never null.
        /// </summary>
        private DataTable GetPreviousInvoices(DataRow rec_lealease, out bool alreadyinvoiced)
        {
            bool freqchanged = (FDVLib.HelpClasses.GetDBInt("select count(*) from lealog where lealease_id = " + v_lealease_id + " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() + " and leafreq_type <> '" + rec_lealease["leafreq_type"].ToString().Replace("'", "''") + "' and year = " + invoiceyear) > 0);

            DataTable dtInvoiceData = null;
            dtInvoiceData = FDVLib.HelpClasses.CreateDataTable("lealogdet");

            //If freqchange is made in this period
            if (freqchanged)
            {
                // All non-credited "F" invoices of the year for this lease and customer are read,
                // whatever their period, because under an old frequency the periods do not line up
                // with the current one.
                DataTable dt_AlreadyInvoiced = FDVLib.HelpClasses.GetDataTable("select * from lealog where inv_type = 'F' and " + FDVLib.isyDBC.isyNvl("credit_flag", "0") + " <> -1 and lealease_id = " + v_lealease_id + " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() + " and year = " + invoiceyear + " order by inv_period_from");

                //Created to Combine the already paid ammounts
                Hashtable htStoredAlreadyInvoicedLine = new Hashtable();
                List<DataRow> lstInvoiceRows = new List<DataRow>();

                // minStartdate and maxEndDate start at the opposite extremes, so the first invoice
                // sets both. If no invoice is found, they stay at those extremes and the date
                // check below reports no match.
                DateTime minStartdate = System.DateTime.MaxValue;
                DateTime maxEndDate = System.DateTime.MinValue;

                //Assume that the period is invoiced
                bool matchesdates = true;

                foreach (DataRow dr_Invoice in dt_AlreadyInvoiced.Rows)
                {
                    // A missing period date becomes DateTime.MinValue. A missing start pulls
                    // minStartdate down to MinValue, while a missing end never raises maxEndDate.
                    DateTime dt_from = DateTime.MinValue;
                    if (dr_Invoice["inv_period_from"].ToString().Length > 0)
                    {
                        dt_from = Convert.ToDateTime(dr_Invoice["inv_period_from"]);
                    }
                    DateTime dt_to = DateTime.MinValue;
                    if (dr_Invoice["inv_period_to"].ToString().Length > 0)
                    {
                        dt_to = Convert.ToDateTime(dr_Invoice["inv_period_to"]);
                    }

                    if (minStartdate.Date > dt_from.Date)
                    {
                        minStartdate = dt_from;
                    }

                    if (maxEndDate.Date < dt_to.Date)
                    {
                        maxEndDate = dt_to;
                    }

                    int oldfrqmonth = MonthsInPeriod(dr_Invoice["leafreq_type"].ToString());

                    DataTable dt_currentrow = FDVLib.HelpClasses.CreateDataTable("lealogdet");

                    // Detail lines of an earlier invoice are loaded only when the periods nest. If
                    // the current frequency is the same length or shorter, the current range must
                    // lie inside the old invoice's range. If it is longer, the old invoice must
                    // lie inside the current range. Otherwise dt_currentrow stays empty and this
                    // invoice adds nothing.
                    if (months_in_period <= oldfrqmonth)
                    {
                        //Invoice period should be shorter than previous invoice period
                        if (v_date_from.Date >= dt_from.Date && v_date_to.Date <= dt_to.Date)
                        {
                            // Lines of "E" invoices and "leaturn" detail lines are left out. Null
                            // values are mapped to 'F' and 'NULL' so those rows still pass the <>
                            // tests.
                            FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dt_currentrow, "select lealogdet.* from lealog inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id where " + FDVLib.isyDBC.isyNvl("lealog.inv_type", "'F'") + " <> 'E' and " + FDVLib.isyDBC.isyNvl("lealogdet.leasedet_type", "'NULL'") + " <> 'leaturn' and lealogdet.leaout_id = " + dr_Invoice["leaout_id"].ToString());
                        }
                    }
                    else if (months_in_period > oldfrqmonth && dt_from.Date >= v_date_from.Date && dt_to.Date <= v_date_to.Date)
                    {
                        //Invoice period should be longer than previous invoice period
                        FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dt_currentrow, "select lealogdet.* from lealog inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id where " + FDVLib.isyDBC.isyNvl("lealog.inv_type", "'F'") + " <> 'E' and " + FDVLib.isyDBC.isyNvl("lealogdet.leasedet_type", "'NULL'") + " <> 'leaturn' and lealogdet.leaout_id = " + dr_Invoice["leaout_id"].ToString());
                    }

                    foreach (DataRow dr_current in dt_currentrow.Rows)
                    {
                        string dr_current_orderkey = dr_current["leasedet_type"].ToString() + dr_current["leasedet_id"].ToString();
                        decimal detAmount;
                        detAmount = 0;
                        // A correction amount, when present, replaces the original amount. A line
                        // with neither counts as 0.
                        if (dr_current["det_amount"].ToString().Length > 0)
                        {
                            detAmount = Convert.ToDecimal(dr_current["det_amount"]);
                        }
                        if (dr_current["det_amount_correction"].ToString().Length > 0)
                        {
                            detAmount = Convert.ToDecimal(dr_current["det_amount_correction"]);
                        }

                        bool newrow = true;
                        // An amount billed under a longer old frequency is cut down to the current
                        // period's share. Example: 1200 billed yearly (12 months) with a current
                        // quarterly frequency (3 months) gives 1200 / (12/3) = 300.
                        if (oldfrqmonth > months_in_period)
                        {
                            detAmount = detAmount / ((decimal)oldfrqmonth / (decimal)months_in_period);
                        }

                        //Create Total of current row, This is made if the data is in more than two saved detail rows as an example the 1 Year rent is stored as a month 1 and a interest will always be a line.
                        if (htStoredAlreadyInvoicedLine.ContainsKey(dr_current_orderkey))
                        {
                            decimal currentValue = Convert.ToDecimal(htStoredAlreadyInvoicedLine[dr_current_orderkey]);

                            htStoredAlreadyInvoicedLine[dr_current_orderkey] = currentValue + detAmount;
                            newrow = false;
                        }
                        else
                        {
                            htStoredAlreadyInvoicedLine.Add(dr_current_orderkey, detAmount);
                        }

                        if (newrow)
                        {
                            // The new row copies every column except the two amount columns, which
                            // are left null and filled with the combined total once all invoices
                            // are read. Because det_amount_correction stays null, later sums over
                            // det_amount see the combined figure.
                            DataRow drnewrow = dtInvoiceData.NewRow();
                            foreach (DataColumn dc in dt_currentrow.Columns)
                            {
                                //Amount will be recalculated later
                                if (dc.ColumnName.ToLower() == "det_amount")
                                {
                                    drnewrow["det_amount"] = DBNull.Value;
                                }
                                else if (dc.ColumnName.ToLower() == "det_amount_correction")
                                {
                                    drnewrow["det_amount_correction"] = DBNull.Value;
                                }
                                else
                                {
                                    drnewrow[dc.ColumnName] = dr_current[dc.ColumnName];
                                }
                            }

                            lstInvoiceRows.Add(drnewrow);
                        }
                    }
                }

                //Next year should not be invoiced yet
                if (maxEndDate.Date < v_date_to.Date || minStartdate.Date > v_date_from.Date)
                {
                    // The earlier invoices count as covering the current period only if together
                    // they start no later than v_date_from and end no earlier than v_date_to. Gaps
                    // between them are not checked.
                    matchesdates = false;
                }
                alreadyinvoiced = matchesdates;

                //Update Amount for the stored lines
                foreach (DataRow drcurrent in lstInvoiceRows)
                {
                    // Each row is added to the table only now, after its key total has been
                    // written, so the table never holds partial amounts.
                    string dr_current_orderkey = drcurrent["leasedet_type"].ToString() + drcurrent["leasedet_id"].ToString();
                    if (htStoredAlreadyInvoicedLine.ContainsKey(dr_current_orderkey))
                    {
                        drcurrent["det_amount"] = htStoredAlreadyInvoicedLine[dr_current_orderkey];
                    }
                    dtInvoiceData.Rows.Add(drcurrent);
                }
            }
            else
            {
                // Without a frequency change, only invoices of exactly this period are read, and
                // each one's qualifying detail lines are appended to dtInvoiceData.
                DataTable dbt = FDVLib.HelpClasses.GetDataTable("select * from lealog where inv_type = 'F' and " + FDVLib.isyDBC.isyNvl("credit_flag", "0") + " <> -1 and lealease_id = " + v_lealease_id + " and ecorep_id = " + rec_lealease["ecorep_id"].ToString() + " and year = " + invoiceyear + " and period = " + i_periodno);
                foreach (DataRow brow in dbt.Rows)
                {
                    FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref dtInvoiceData, "select lealogdet.* from lealog inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id where " + FDVLib.isyDBC.isyNvl("lealog.inv_type", "'F'") + " <> 'E' and " + FDVLib.isyDBC.isyNvl("lealogdet.leasedet_type", "'NULL'") + " <> 'leaturn' and lealogdet.leaout_id = " + brow["leaout_id"].ToString());
                }
                // On this path, the out flag is true as soon as any detail line was found for the
                // period.
                alreadyinvoiced = dtInvoiceData != null ? dtInvoiceData.Rows.Count > 0 : false;
            }

            return dtInvoiceData;
        }

        #endregion
    }
}
