/*
 * Builds invoice suggestions, forecast invoices and rent regulations for one lease contract from
 * its customers, lease objects, additional costs and earlier invoices. The static entry points
 * fetch a contract and call CreateInvoices, which uses CreateInvoiceForCustomer for each customer;
 * that method may first run PerformNeededRegulation. SaveNewInvoiceSuggestions then stores the new
 * invoices, and SaveRegulations stores any queued regulations. UpdateForecast rebuilds the current
 * year's forecast invoices period by period and deletes stale ones. The work is shared through
 * NewLeaseInvoices and PreviousLeaseInvoices: new invoices are collected in the first and moved
 * into the second once saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using RaldaFen.DatabaseHandlers;
using RaldaFen.LeaseInvoicing;
using RaldaFen.LeasingRegulation;

namespace RaldaFen.LeasingContract
{
    public class LeaseContract
    {
        #region Properties
        public InvoiceDatabaseHandler InvoiceDbHandler { get; set; }
        /// <summary>
        /// Maps every accepted frequency value (short code, Norwegian label or English label) to
        /// the number of months in one billing period, e.g. "Quarterly" and "M3" both give 3.
        /// Lump-sum values count as 12 months. The weekly code gives -1, which callers must not
        /// treat as a month count.
        /// </summary>
        public static readonly Dictionary<string, int> monthsInPeriod = new Dictionary<string, int>()
            {
                {"M1", 1},
                {"Månedlig", 1},
                {"Monthly", 1},
                {"M2", 2},
                {"Annenhver mnd.",2},
                {"Bimonthly",2},
                {"M3", 3},
                {"Kvartalsvis",3},
                {"Quarterly",3},
                {"M4", 4},
                {"Tertial",4},
                {"M6", 6},
                {"Halvårlig",6},
                {"Semiannually",6},
                {"M12", 12},
                {"S12", 12},
                {"Årlig",12},
                {"Samlet Sum",12},
                {"Annually",12},
                {"Lump Sum",12},
                {"W1", -1},
            }; // -1 means weekly

        /// <summary>
        /// Maps each accepted frequency value to one Norwegian display label, so short codes and
        /// English labels resolve to the same text as the Norwegian key; the lump-sum values keep
        /// their own label instead of the yearly one.
        /// </summary>
        public static readonly Dictionary<string, string> PeriodTypeText = new Dictionary<string, string>()
            {
                {"M1","Månedlig"},
                {"Månedlig","Månedlig"},
                {"Monthly","Månedlig"},
                {"M2","Annenhver mnd."},
                {"Annenhver mnd.","Annenhver mnd."},
                {"Bimonthly","Annenhver mnd."},
                {"M3","Kvartalsvis"},
                {"Kvartalsvis","Kvartalsvis"},
                {"Quarterly","Kvartalsvis"},
                {"M4","Tertial"},
                {"Tertial","Tertial"},
                {"M6","Halvårlig"},
                {"Halvårlig","Halvårlig"},
                {"Semiannually","Halvårlig"},
                {"M12","Årlig"},
                {"S12","Årlig"},
                {"Årlig","Årlig"},
                {"Samlet Sum","Samlet Sum"},
                {"Annually","Årlig"},
                {"Lump Sum","Samlet Sum"},
                {"W1","Ukentlig"}
            };
       
        public int Lealease_id { get; set; }
        public string LeaseIdent { get; set; }
        public string Description { get; set; }
        public string LeaStatus { get; set; }
        public string LeaFreqType { get; set; }
        public DateTime RentStartDate { get; set; }
        public DateTime RentEndDate { get; set; }
        public DateTime ExpirationDate { get; set; }

        /// <summary>
        /// Format of PayDates-String: DD-MMDD-MMDD-MM
        /// </summary>
        public string PayDates { get; set; }

        public int DayDue { get; set; }
        public int MonthDue { get; set; }
        public string InvVatCode { get; set; }
        public DateTime RenewalDate { get; set; }
        public string YourReference { get; set; }
        public string Note { get; set; }
        public string RegulationMethod { get; set; }
        public string IndexType { get; set; }
        public DateTime RegulationStartDate { get; set; }
        public DateTime RegulationEndDate { get; set; }
        public DateTime OriginalIndexDate { get; set; }
        public int BaseRegulationMonth { get; set; }
        public bool HasAutoRegulation { get; set; }
        public bool NothingToPay { get; set; }
        public int RegulationMonth { get; set; }
        public int RegulationInterval { get; set; }
        public decimal RegulationPercentage { get; set; }
        public decimal MaxRegulationPercentage { get; set; }
        public decimal MinRegulationPercentage { get; set; }
        public decimal PercentageOfRegulation { get; set; }
        public bool HasRegulationOfAdditionalCosts { get; set; }
        public string ReasonForMoving { get; set; }
        public string CompanyCode { get; set; }
        public DateTime CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
        public string ModifiedBy { get; set; }
        public string CaseWorker { get; set; }
        public string CaseNumber { get; set; }

        #region Valid contract type

        /// <summary>
        /// A contract needs ContractType, LeaStatus, BillingType and LeaFreqType to be non-empty
        /// before it counts as valid. The property is virtual, so a subclass may tighten or replace
        /// these rules.
        /// </summary>
        public virtual bool IsValidContract
        {
            get
            {
                if (String.IsNullOrEmpty(ContractType))
                {
                    return false;
                }
                if (String.IsNullOrEmpty(LeaStatus))
                {
                    return false;
                }
                if (String.IsNullOrEmpty(BillingType))
                {
                    return false;
                }
                if (String.IsNullOrEmpty(LeaFreqType))
                {
                    return false;
                }
                // RentStartDate is a DateTime, a value type, so this comparison with null is never
                // true and this branch cannot reject a contract.
                if (RentStartDate == null)
                {
                    return false;
                }

                return true;
            }
        }

        #endregion

        public string ContractType { get; set; }
        public string BillingType { get; set; }
        public string OurReference { get; set; }
        public string Department { get; set; }
        public bool IsSeasonContract { get; set; }
        public decimal BudgetLastYear { get; set; }
        public decimal ForecastOfCosts { get; set; }
        public decimal BudgetThisYear { get; set; }
        public DateTime DateOfBudgetEstimation { get; set; }
        public DateTime DateOfLastGroundRentAdjustment { get; set; }
        public decimal GroundRentLastAdjustmentAmount { get; set; }
        public DateTime DateOfLastRentalRegulation { get; set; }
        public DateTime DateOfNextRentalRegulation { get; set; }
        public string YourOrderer { get; set; }
        public bool IsContractFixedTermed { get; set; }
        public bool IsContractDueTo418Warnings { get; set; }
        public DateTime DateOfNext418Warning { get; set; }

        public DateTime OriginalRegulationStartForContract
        {
            get
            {
                return RegulationStartDate;
            }
        }

        public DateTime? SignedDate { get; set; }
        public bool UnitTestIsRun { get; set; }
        public List<LeaseContractCustomer> Customers { get; set; }

        public List<LeasePropertyObject> LeaseContractLeaseObjects { get; set; }

        public List<LeaseAdditionalCost> LeaseContractAdditionalCosts { get; set; }

        public List<LeaseDeduction> LeaseContractDeductions { get; set; }

        public List<LeaseInvoice> PreviousLeaseInvoices { get; set; }
        public List<LeaseInvoice> NewLeaseInvoices { get; set; }
        public List<LeaseRegulationItem> PreviousLeaseRegulations { get; set; }
        public List<LeaseRegulation> NewLeaseRegulations { get; set; }

        private string _InvoiceGenerationStatus;

        /// <summary>
        /// Read-only outside the class; only CreateInvoices sets it, so it is empty until
        /// CreateInvoices has run.
        /// </summary>
        public string InvoiceGenerationStatus
        {
            get { return _InvoiceGenerationStatus; }
        }

        /// <summary>
        /// Sums TotalInvoiceAmount over every earlier invoice dated in the current calendar year,
        /// with no filter on credit, forecast or log status, and gives 0 when no earlier invoices
        /// are loaded.
        /// </summary>
        public decimal YearlyEstimatedIncomeForContract
        {
            get
            {
                return PreviousLeaseInvoices == null
                           ? 0
                           : PreviousLeaseInvoices.Where(inv => inv.InvoicingYear == DateTime.Now.Year).Sum(inv => inv.TotalInvoiceAmount);
            }
        }

        /// <summary>
        /// Gives 0 when no frequency is set, because GetMonthsInPeriod would fail on a null
        /// dictionary key.
        /// </summary>
        public int MonthsInPeriod
        {
            get
            {
                return LeaFreqType == null ? 0 : GetMonthsInPeriod(LeaFreqType);
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// True when any earlier invoice for the given year was made under a different frequency
        /// than the current one. PreviousLeaseInvoices must be non-null; InvoicesInLogForPeriod
        /// checks this before calling.
        /// </summary>
        private bool HasFrequenceTypeChangedForActualYear(int year)
        {
            return PreviousLeaseInvoices.Any(inv => inv.LeaFreqType != LeaFreqType && inv.InvoicingYear == year);
        }

        /// <summary>
        /// Builds a regulation for the invoicing month and applies it only if LeaseRegulation
        /// reports it as due. The regulation is queued in NewLeaseRegulations for SaveRegulations.
        /// Its items are also appended to PreviousLeaseRegulations on this contract, which the
        /// LeaseRegulation constructor receives, so a later regulation in the same run sees them.
        /// The caller ignores the returned flag.
        /// </summary>
        private bool PerformNeededRegulation(int invoicingMonth, int invoicingYear)
        {
            LeaseRegulation newRegulation = new LeaseRegulation(this, invoicingMonth, invoicingYear);

            if (newRegulation.IsRegulationDue)
            {
                if (LeaseContractLeaseObjects != null)
                {
                    foreach (LeasePropertyObject leasePropertyObject in LeaseContractLeaseObjects)
                    {
                        newRegulation.PerformRegulation(leasePropertyObject);
                    }
                }

                // Additional costs are regulated only when the contract opts in; lease objects are
                // regulated whenever a regulation is due.
                if (HasRegulationOfAdditionalCosts && LeaseContractAdditionalCosts != null)
                {
                    foreach (LeaseAdditionalCost leaseAdditionalCost in LeaseContractAdditionalCosts)
                    {
                        newRegulation.PerformRegulation(leaseAdditionalCost);
                    }
                }

                if (NewLeaseRegulations == null)
                {
                    NewLeaseRegulations = new List<LeaseRegulation>();
                }

                NewLeaseRegulations.Add(newRegulation);

                if (PreviousLeaseRegulations == null)
                {
                    PreviousLeaseRegulations = new List<LeaseRegulationItem>();
                }

                foreach(LeaseRegulationItem leasereg in newRegulation.LeaseRegulationItems)
                {
                    PreviousLeaseRegulations.Add(leasereg);
                }

                return true;
            }

            return false;

        }

        // returns whether the period is already in the invoice log
        // freqtypechangedstatus: Complete = found a fitting invoice period, Partly = found an invoice the same day as the frequency type is changed
        // freqtypechangedstatus empty = no need for a partly or complete invoice period is needed

        public List<LeaseInvoice> InvoicesInLogForPeriod(DateTime invoiceDateFrom, DateTime invoiceDateTo,
                                                         Customer customer, out string freqtypechangedstatus)
        {
            // The status stays empty on the unchanged-frequency path and when nothing is loaded;
            // only the changed-frequency search sets "Complete" or "Partly".
            freqtypechangedstatus = "";

            if (PreviousLeaseInvoices != null)
            {
                bool found = false;
                List<LeaseInvoice> result = new List<LeaseInvoice>();

                // After a frequency change in the year, the logged invoices no longer line up with
                // the requested period. The search therefore also accepts an invoice that encloses
                // the period, or a run of back-to-back invoices that covers it.
                if (HasFrequenceTypeChangedForActualYear(invoiceDateFrom.Year))
                {
                    DateTime firstDateFrom = DateTime.MinValue;
                    DateTime firstDateTo = DateTime.MinValue;
                    DateTime minDate = DateTime.MaxValue;
                    DateTime maxDate = DateTime.MinValue;

                    // Only ordinary ("F"), non-credit invoices that are already in the invoice log
                    // and belong to the same customer count. An invoice without a customer is
                    // matched as customer id 0. Sorting by start date is what lets the
                    // contiguous-chain step below work.
                    foreach (LeaseInvoice leaseInvoice in PreviousLeaseInvoices.Where(inv =>
                        !inv.IsCreditInvoice && inv.InvoiceType == "F" &&
                        inv.InvoiceDateFrom.Year == invoiceDateFrom.Year && (inv.InvoiceCustomer != null ? inv.InvoiceCustomer.EcoRepID : 0) == customer.EcoRepID && inv.IsInInvoiceLog).OrderBy(inv => inv.InvoiceDateFrom.Date).ToList())
                    {
                        if (leaseInvoice.InvoiceDateFrom.Date < minDate.Date)
                        {
                            minDate = leaseInvoice.InvoiceDateFrom;
                        }

                        if (leaseInvoice.InvoiceDateTo.Date > maxDate.Date)
                        {
                            maxDate = leaseInvoice.InvoiceDateTo;
                        }

                        #region Find The Right Period

                        // Firstly find the right invoice with the same period:
                        if (leaseInvoice.InvoiceDateFrom.Date == invoiceDateFrom.Date
                            && leaseInvoice.InvoiceDateTo.Date == invoiceDateTo.Date)
                        {
                            result.Add(leaseInvoice);
                            found = true;
                            freqtypechangedstatus = "Complete";
                            break;
                        }

                        // Secondly find an invoice which encircles the whole period (the last part of a season contract)
                        if (leaseInvoice.InvoiceDateFrom.Date <= invoiceDateFrom.Date
                            && leaseInvoice.InvoiceDateTo.Date >= invoiceDateTo.Date)
                        {
                            result.Add(leaseInvoice);
                            found = true;
                            freqtypechangedstatus = "Complete";
                            break;
                        }

                        // Thirdly find an invoice which starts at the period which is creating this problem and is only one period
                        if (leaseInvoice.InvoiceDateFrom.Date == invoiceDateFrom.Date)
                        {
                            firstDateFrom = leaseInvoice.InvoiceDateFrom;
                            firstDateTo = leaseInvoice.InvoiceDateTo;
                            result.Add(leaseInvoice);
                            freqtypechangedstatus = "Partly";
                            found = true;
                        }

                        // Fourthly find an invoice which ends at the last date of a period which ends just before our actual period
                        if (firstDateFrom != DateTime.MinValue)
                        {
                            if ((leaseInvoice.InvoiceDateFrom.AddDays(-1)).Date == firstDateTo.Date)
                            {
                                firstDateFrom = leaseInvoice.InvoiceDateFrom;
                                firstDateTo = leaseInvoice.InvoiceDateTo;
                                result.Add(leaseInvoice);

                                if (firstDateTo.Date == invoiceDateTo.Date)
                                {
                                    found = true;
                                    freqtypechangedstatus = "Complete";
                                    break;
                                }

                                continue;
                            }
                        }

                        #endregion
                    }

                    // Gives null rather than an empty list when nothing matched, so callers test
                    // for null.
                    return found ? result : null;
                }

                // Without a frequency change, only an exact date match on both ends counts, using
                // the same customer, type, credit and log filters as above.
                result =
                    PreviousLeaseInvoices.Where(inv => !inv.IsCreditInvoice && inv.InvoiceType == "F" &&
                        inv.InvoiceDateFrom.Date == invoiceDateFrom.Date
                        && inv.InvoiceDateTo.Date == invoiceDateTo.Date &&
                        (inv.InvoiceCustomer != null ? inv.InvoiceCustomer.EcoRepID : 0) == customer.EcoRepID && inv.IsInInvoiceLog).ToList();

                return result.Count > 0 ? result : null;
            }

            return null;
        }

        // Made for updating forecasts when contract is changed (do not call this if the contract is new)
        public string UpdateForecast()
        {
            return UpdateForecast(false);
        }

        // Made for updating forecasts when contract is changed (do not call this if the contract is new)
        public string UpdateForecast(bool yearlyupdate)
        {
            // Deletions are collected first and carried out after the loops, so
            // PreviousLeaseInvoices is not changed by the deletion step while it is still being
            // searched.
            List<LeaseInvoice> invoicesToDelete = new List<LeaseInvoice>();

            // With nothing to pay or no customers, every earlier invoice not yet in the invoice
            // log is treated as stale and deleted.
            if (NothingToPay || Customers == null)
            {
                if (PreviousLeaseInvoices != null)
                {
                    if (PreviousLeaseInvoices.Any(inv => !inv.IsInInvoiceLog))
                    {
                        foreach (var previousLeaseInvoice in PreviousLeaseInvoices)
                        {
                            if (!previousLeaseInvoice.IsInInvoiceLog)
                            {
                                invoicesToDelete.Add(previousLeaseInvoice);
                            }
                        }
                    }
                }
            }
            else
            {
                // Despite its name, this local holds the number of periods in a year: 12 / 3 = 4
                // for a quarterly contract. The weekly code gives 12 / -1 = -12, so the forecast
                // loop below is skipped for weekly contracts.
                int monthsInPeriod = 0;

                if (LeaFreqType != null)
                {
                    monthsInPeriod = 12 / GetMonthsInPeriod(LeaFreqType);
                }

                if (monthsInPeriod > 0)
                {
                    // Periods are laid out from January 1 of the current year, each ending one day
                    // before the next starts. Example for M3: Jan 1–Mar 31, Apr 1–Jun 30, Jul
                    // 1–Sep 30, Oct 1–Dec 31.
                    DateTime periodstartdate = new DateTime(DateTime.Now.Year, 1, 1);
                    DateTime periodenddate = periodstartdate.AddMonths(GetMonthsInPeriod(LeaFreqType)).AddDays(-1);

                    for (int periodnumber = 1; periodnumber <= monthsInPeriod; periodnumber++)
                    {
                        foreach (LeaseContractCustomer cust in Customers)
                        {
                            // Existing invoices are matched on the exact period and the customer
                            // id; this branch needs PreviousLeaseInvoices to be non-null.
                            List<LeaseInvoice> previousInvoices =
                                PreviousLeaseInvoices.Where(
                                    inv => inv.InvoiceDateFrom.Date == periodstartdate.Date && inv.InvoiceDateTo.Date == periodenddate.Date && inv.CustomerId == cust.EcoRepID).ToList();

                            // Builds the forecast in period mode ("P"). If the contract has
                            // automatic regulation, this may also queue regulations in
                            // NewLeaseRegulations. This method does not call SaveRegulations.
                            LeaseInvoice newInvoice = CreateInvoiceForCustomer(DateTime.Now.Year, periodnumber, "P", true, cust);

                            if (newInvoice != null)
                            {
                                bool updatedForecastInvoice = false;

                                if (previousInvoices.Count > 0)
                                {
                                    // A single existing forecast is replaced only if the new one
                                    // differs from it. An identical forecast is kept, and the flag
                                    // is still set so no duplicate is added.
                                    if (previousInvoices.Count == 1 && previousInvoices[0].IsForeCast)
                                    {
                                        if (!newInvoice.IsThisIdenticalTo(previousInvoices, false, true))
                                        {
                                            PreviousLeaseInvoices.Remove(previousInvoices[0]);
                                            invoicesToDelete.Add(previousInvoices[0]);

                                            if (NewLeaseInvoices == null)
                                            {
                                                NewLeaseInvoices = new List<LeaseInvoice>();
                                            }

                                            NewLeaseInvoices.Add(newInvoice);
                                            updatedForecastInvoice = true;
                                        }
                                        else
                                        {
                                            updatedForecastInvoice = true;
                                        }
                                    }
                                    else
                                    {
                                        // With several invoices, or a real (non-forecast) one,
                                        // every forecast among them is deleted. Any real invoice
                                        // sets the flag, so no new forecast is added next to it.
                                        foreach (LeaseInvoice leaseInvoice in previousInvoices)
                                        {
                                            if (leaseInvoice.IsForeCast)
                                            {
                                                PreviousLeaseInvoices.Remove(leaseInvoice);
                                                invoicesToDelete.Add(leaseInvoice);
                                            }
                                            else
                                            {
                                                updatedForecastInvoice = true;
                                            }
                                        }
                                    }
                                }

                                if (!updatedForecastInvoice)
                                {
                                    if (NewLeaseInvoices == null)
                                    {
                                        NewLeaseInvoices = new List<LeaseInvoice>();
                                    }

                                    NewLeaseInvoices.Add(newInvoice);
                                }
                            }
                            else
                            {
                                // When the period no longer produces an invoice, forecasts left
                                // for it are deleted. Real invoices are kept.
                                if (previousInvoices.Count > 0)
                                {
                                    foreach (LeaseInvoice leaseInvoice in previousInvoices)
                                    {
                                        if (leaseInvoice.IsForeCast)
                                        {
                                           invoicesToDelete.Add(leaseInvoice);
                                        }
                                    }
                                }  
                            }
                        }

                        periodstartdate = periodenddate.AddDays(1);
                        periodenddate = periodstartdate.AddMonths(GetMonthsInPeriod(LeaFreqType)).AddDays(-1);
                    }

                    // Stores the new forecasts and moves them into PreviousLeaseInvoices before
                    // the stale invoices are deleted below.
                    SaveNewInvoiceSuggestions();
                }
            }

            if (invoicesToDelete.Count > 0)
            {
                foreach (LeaseInvoice leaseInvoice in invoicesToDelete)
                {
                    // Under unit tests the database row is left alone and only the in-memory list
                    // is updated.
                    if (!UnitTestIsRun)
                    {
                        leaseInvoice.RemoveFromDatabase(InvoiceDbHandler);
                    }

                    PreviousLeaseInvoices.Remove(leaseInvoice);
                }
            }

            // Budgets are saved on every path, including when nothing was deleted or created. The
            // method always returns "OK".
            LeaseContractHandler.SaveBudgets(this, yearlyupdate);

            return "OK";
        }

        /// <summary>
        /// NewLeaseRegulations must be non-null; the static callers check this first. A regulation
        /// without items is not written, and the queue is cleared in all cases.
        /// </summary>
        public void SaveRegulations()
        {
            if (NewLeaseRegulations.Count > 0)
            {
                foreach (LeaseRegulation regul in NewLeaseRegulations)
                {
                    if (regul.LeaseRegulationItems.Count > 0)
                    {
                        RegulationDatabaseHandler.SaveToDatabase(regul);
                    }
                }
            }

            NewLeaseRegulations.Clear();
        }

        /// <summary>
        /// Each earlier period skips 6 characters of PayDates. The entry for the requested period
        /// gives the day from characters 0–1 and the month from characters 3–4. Example: for period
        /// 2, the first 6 characters are dropped and the next entry is parsed. If the string is too
        /// short to skip, the same entry is read again.
        /// </summary>
        public DateTime PayDate(int invoiceperiod, int invoiceyear)
        {
            DateTime paydate = DateTime.Now;
            string pd = PayDates;

            if (!String.IsNullOrEmpty(pd))
            {
                for (int i = 0; i < invoiceperiod; i++)
                {
                    if (i == invoiceperiod - 1 && pd.Length > 4)
                    {
                        string dd = pd.Substring(0, 2);
                        string mm = pd.Substring(3, 2);

                        try
                        {
                            paydate = new DateTime(invoiceyear, Convert.ToInt32(mm), Convert.ToInt32(dd));
                        }
                        catch
                        {
                            paydate = DateTime.Now;
                        }

                        break;
                    }
                    if (pd.Length > 6)
                    {
                        pd = pd.Substring(6);
                    }
                }
            }
            else if (DayDue >= 1 && DayDue <= 31 && MonthDue >= 1 && MonthDue <= 12)
            {
                paydate = new DateTime(invoiceyear, Convert.ToInt32(MonthDue), Math.Min(DayDue, DateTime.DaysInMonth(invoiceyear, MonthDue)));
            }

            return paydate;
        }

        /// <summary>
        /// Customers who are not payers, and invoices that total zero, give no invoice. The status
        /// reports the count of everything in NewLeaseInvoices, including invoices added by earlier
        /// calls and not yet saved.
        /// </summary>
        public void CreateInvoices(int in_year, int in_period, string s_periodtype, bool isForeCast)
        {
            _InvoiceGenerationStatus = "";

            if (NothingToPay || Customers == null)
            {
                return;
            }

            if (NewLeaseInvoices == null)
            {
                NewLeaseInvoices = new List<LeaseInvoice>();
            }

            foreach (LeaseContractCustomer customer in Customers)
            {
                LeaseInvoice NewInvoice = CreateInvoiceForCustomer(in_year, in_period, s_periodtype, isForeCast, customer);

                if (NewInvoice != null)
                {
                    if (NewInvoice != null)
                    {
                        NewLeaseInvoices.Add(NewInvoice);
                    }

                    List<LeaseInvoice> previousInvoices =
                        PreviousLeaseInvoices.Where(
                            inv => inv.InvoiceDateFrom.Date == NewInvoice.InvoiceDateFrom.Date && inv.InvoiceDateTo.Date == NewInvoice.InvoiceDateTo.Date && inv.CustomerId == customer.EcoRepID).ToList();

                    // Only a single existing invoice for the same period and customer is acted on.
                    // A forecast is linked by id and dropped from the earlier list, so the new
                    // invoice takes its place. A real invoice means the period is already billed,
                    // so the new one is dropped unless it is already in the database.
                    if (previousInvoices.Count == 1)
                    {
                        if (previousInvoices[0].IsForeCast)
                        {
                            NewInvoice.InvoiceIDInForeCast = previousInvoices[0].InvoiceID;

                            PreviousLeaseInvoices.Remove(previousInvoices[0]);
                        }
                        else
                        {
                            if (!NewInvoice.IsInDatabase)
                            {
                                NewLeaseInvoices.Remove(NewInvoice);
                            }
                        }
                    }
                }
            }

            if (NewLeaseInvoices.Count > 0)
            {
                _InvoiceGenerationStatus = NewLeaseInvoices.Count + " faktura(er) generert";
            }
            else
            {
                _InvoiceGenerationStatus = "Fant ikke noe å fakturere";
            }
        }

        /// <summary>
        /// Gives null for a non-payer, for a period that is not invoiceable, and for a zero total.
        /// The third argument to InitializeInvoice is true only for the month mode "M".
        /// </summary>
        public LeaseInvoice CreateInvoiceForCustomer(int in_year, int in_period, string s_periodtype, bool isForeCast, LeaseContractCustomer customer)
        {
            if (customer.IsPayer)
            {
                LeaseInvoice NewInvoice = new LeaseInvoice(this, customer);
                NewInvoice.InitializeInvoice(in_period, in_year, s_periodtype == "M");

                if (NewInvoice.IsInvoiceAble)
                {
                    // Regulation runs before GenerateLeaseInvoice, so any regulation applied to
                    // the lease objects and additional costs is done before the invoice is
                    // generated.
                    if (HasAutoRegulation)
                    {
                        PerformNeededRegulation(NewInvoice.InvoicingMonth, NewInvoice.InvoicingYear);
                    }

                    NewInvoice.GenerateLeaseInvoice();
                    NewInvoice.IsForeCast = isForeCast;

                    NewInvoice.IsInvoiceAble = (NewInvoice.IsInvoiceAble && NewInvoice.TotalInvoiceAmount != 0);

                    if (NewInvoice.IsInvoiceAble)
                    {
                        return NewInvoice;
                    }

                    return null;
                }

                return null;
            }

            return null;
        }

        /// <summary>
        /// Invoices already in the invoice log are not stored again, and nothing is stored under
        /// unit tests. All new invoices are still moved into PreviousLeaseInvoices, which must be
        /// non-null, so later period lookups see them.
        /// </summary>
        public void SaveNewInvoiceSuggestions()
        {
            if (NewLeaseInvoices != null)
            {
                foreach (LeaseInvoice leaseInvoice in NewLeaseInvoices)
                {
                    if (leaseInvoice != null && !leaseInvoice.IsInInvoiceLog && !UnitTestIsRun)
                    {
                        leaseInvoice.SaveInvoiceSuggestions(InvoiceDbHandler);
                    }
                }

                PreviousLeaseInvoices.AddRange(NewLeaseInvoices);
                NewLeaseInvoices.Clear();
            }
        }

        /// <summary>
        /// Reloads lease objects, additional costs, deductions and customers by Lealease_id and
        /// replaces the current lists.
        /// </summary>
        public void GetChangeLogContractDetails()
        {
            LeaseContractLeaseObjects = LeasePropertyObjectHandler.FetchLeaseContractObjects(Lealease_id);
            LeaseContractAdditionalCosts = LeaseAdditionalCostHandler.FetchLeaseAdditionalCosts(Lealease_id, true);
            LeaseContractDeductions = LeaseDeductionHandler.FetchLeaseDeductions(Lealease_id, true);
            Customers = LeaseContractCustomerHandler.FetchLeaseContractCustomers(Lealease_id);
        }

        /// <summary>
        /// An unknown frequency value counts as one month. The argument must not be null, because
        /// Dictionary.ContainsKey fails on a null key.
        /// </summary>
        public static int GetMonthsInPeriod(string leafreqType)
        {
            return monthsInPeriod.ContainsKey(leafreqType) ? monthsInPeriod[leafreqType] : 1;
        }
        #endregion

        #region Static methods
        
        /// <summary>
        /// Invoices one period ("P") for real, not as a forecast. Saving the invoices comes before
        /// saving regulations, and the returned text is the status set by CreateInvoices.
        /// </summary>
        public static string InvoiceContractForPeriod(int year, int period, int lealeaseId)
        {
            LeaseContract contract = LeaseContractHandler.FetchLeaseContractAndDetails(lealeaseId);
            contract.CreateInvoices(year, period, "P", false);
            contract.SaveNewInvoiceSuggestions();

            if (contract.NewLeaseRegulations != null && contract.NewLeaseRegulations.Count > 0)
            {
                contract.SaveRegulations();
            }

            return contract.InvoiceGenerationStatus;
        }

        /// <summary>
        /// Same steps as InvoiceContractForPeriod, but in month mode ("M"), so the second argument
        /// is used as a month.
        /// </summary>
        public static string InvoiceContractForMonth(int year, int month, int lealeaseId)
        {
            LeaseContract contract = LeaseContractHandler.FetchLeaseContractAndDetails(lealeaseId);
            contract.CreateInvoices(year, month, "M", false);
            contract.SaveNewInvoiceSuggestions();

            if (contract.NewLeaseRegulations != null && contract.NewLeaseRegulations.Count > 0)
            {
                contract.SaveRegulations();
            }

            return contract.InvoiceGenerationStatus;
        }
        #endregion
    }
}
