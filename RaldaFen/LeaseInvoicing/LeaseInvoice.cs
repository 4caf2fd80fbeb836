/*
 * Builds one lease invoice for a contract, customer and invoicing period, and decides whether it
 * still needs to be sent given what the invoice log already holds. A caller first runs
 * InitializeInvoice, which fixes the period dates, the rent dates inside the period, the due date
 * and the period name. GenerateLeaseInvoice then copies the contract's property, additional-cost
 * and deduction lines into the three item lists, clips their dates, computes period costs and
 * compares them with logged invoices for the same period. Items that differ from the log get a
 * CorrectedCostForPeriod holding only the difference, and the totals prefer those corrections when
 * any exist. Saving and removal go through InvoiceDatabaseHandler, and the static TransferToLog
 * moves generated rows into the log as a numbered batch and writes the invoice file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaldaFen.DatabaseHandlers;
using RaldaFen.LeasingContract;
using System.Data;
using RaldaFen.ExtensionMethods;

namespace RaldaFen.LeaseInvoicing
{
    public class LeaseInvoice
    {
        /// <summary>
        /// Backing value for CustomerId; 0 means no explicit id has been set.
        /// </summary>
        private int _CustomerId;
        /// <summary>
        /// Read once, when the class is first used, from a start-up parameter. When true,
        /// GenerateLeaseInvoice drops the regenerated lines for a period that is already in the log
        /// and keeps only invoice-category "E" items, unless the log reports the change type
        /// "Partly".
        /// </summary>
        private static bool doNotGenerateInvoiceForPeriodsInLog = FDVLib.cStartData.GetJTParameterBool("DoNotGenerateInvoiceForPeriodsInLog");

        #region Public Properties
        public int InvoicingPeriod { get; set; }
        public int InvoicingMonth { get; set; }
        public int InvoicingYear { get; set; }
        public LeaseContract LeaseContract { get; set; }
        public DateTime InvoiceDateFrom { get; set; }
        public DateTime InvoiceDateTo { get; set; }
        public DateTime RentStartDate { get; set; }
        public DateTime RentEndDate { get; set; }
        public DateTime DueDate { get; set; }
        public bool IsInvoiceAble { get; set; }
        public string ErrorMessage { get; set; }
        public string InvoiceType { get; set; }
        public bool IsCreditInvoice { get; set; }
        public int CreditInvoiceID { get; set; }

        public bool IsChecked { get; set; }

        public string CheckedBy { get; set; }
        public DateTime CheckedDate { get; set; }

        public int InvoiceID { get; set; }
        public int InvoiceIDInForeCast { get; set; }
        public bool IsInDatabase { get; set; }
        public bool IsInInvoiceLog { get; set; }
        /// <summary>
        /// Derived, not stored: an invoice counts as a suggestion only when it is neither logged
        /// nor a forecast, so setting either flag removes it from this view.
        /// </summary>
        public Boolean IsInInvoiceSuggestions
        {
            get
            {
                return !IsInInvoiceLog && !IsForeCast;
            }
        }
        public bool IsForeCast { get; set; }
        public string BatchIdentification { get; set; }
        public int BatchNumber { get; set; }
        public string LeaFreqType { get; set; }

        /// <summary>
        /// An explicitly set non-zero id wins. Otherwise the id falls back to the attached
        /// customer's EcoRepID, and to 0 when there is no customer, so setting 0 restores the
        /// fallback rather than forcing 0.
        /// </summary>
        public int CustomerId
        {
            get
            {
                if (_CustomerId != 0)
                    return _CustomerId;
                else if (InvoiceCustomer != null)
                    return InvoiceCustomer.EcoRepID;
                else
                    return 0;
            }
            set
            {
                _CustomerId = value;
            }
        }

        public int ContractId { get; set; }
        public DateTime BatchRunDate { get; set; }
        public bool IsRentalPartlyInvoicedDuringInvoicePeriod { get; set; }

        /// <summary>
        /// Prefers the contract's own reference. An empty one falls through to the customer name,
        /// and the result is null only when neither a contract reference nor a customer is
        /// available.
        /// </summary>
        public string YourReference
        {
            get
            {
                if (LeaseContract != null && !string.IsNullOrEmpty(LeaseContract.YourReference))
                    return LeaseContract.YourReference;
                else if (InvoiceCustomer != null)
                    return InvoiceCustomer.Name;
                else
                    return null;
            }
        }

        public string Note { get; set; }

        /// <summary>
        /// Has two modes. If any item in any of the three lists carries a non-zero
        /// CorrectedCostForPeriod, the total is the sum of corrections only, which is the extra
        /// amount found by comparing with the log. Otherwise it is the sum of the full
        /// CostForPeriod values, and null lists are skipped. Example: property costs 1000 and 200
        /// with a deduction of -150 and no corrections give 1050; once one property item has a
        /// correction of 50, the total becomes 50.
        /// </summary>
        public decimal TotalInvoiceAmount
        {
            get
            {
                decimal? totalamount = 0;

                if (InvoicePropertyCostItems != null && (InvoicePropertyCostItems.Any(inv => (inv.CorrectedCostForPeriod != 0 && inv.CorrectedCostForPeriod != null)) || InvoiceAdditionalCostItems != null && InvoiceAdditionalCostItems.Any(inv => (inv.CorrectedCostForPeriod != 0 && inv.CorrectedCostForPeriod != null)) || (InvoiceDeductionItems != null && InvoiceDeductionItems.Any(inv => (inv.CorrectedCostForPeriod != 0 && inv.CorrectedCostForPeriod != null)))))
                {
                    //foreach invoice item which is not matched correctly the amount is found by comparing to items in log
                    //used when correctly matching of items among recognised properties and inv_from_ei failed
                    if (InvoicePropertyCostItems != null)
                        totalamount = totalamount + InvoicePropertyCostItems.Where(inv => (inv.CorrectedCostForPeriod != 0 && inv.CorrectedCostForPeriod != null)).Sum(invdet => invdet.CorrectedCostForPeriod);

                    if (InvoiceAdditionalCostItems != null)
                        totalamount = totalamount + InvoiceAdditionalCostItems.Where(inv => (inv.CorrectedCostForPeriod != 0 && inv.CorrectedCostForPeriod != null)).Sum(invdet => invdet.CorrectedCostForPeriod);

                    if (InvoiceDeductionItems != null)
                        totalamount = totalamount + InvoiceDeductionItems.Where(inv => (inv.CorrectedCostForPeriod != 0 && inv.CorrectedCostForPeriod != null)).Sum(invdet => invdet.CorrectedCostForPeriod);


                    //foreach invoice item which is not matched correctly the amount is found by comparing to items in log - END
                }
                else
                {
                    if (InvoicePropertyCostItems != null)
                        totalamount = totalamount + InvoicePropertyCostItems.Where(inv => (inv.CostForPeriod != 0 && inv.CostForPeriod != null)).Sum(invdet => invdet.CostForPeriod);

                    if (InvoiceAdditionalCostItems != null)
                        totalamount = totalamount + InvoiceAdditionalCostItems.Where(inv => (inv.CostForPeriod != 0 && inv.CostForPeriod != null)).Sum(invdet => invdet.CostForPeriod);

                    if (InvoiceDeductionItems != null)
                        totalamount = totalamount + InvoiceDeductionItems.Where(inv => (inv.CostForPeriod != 0 && inv.CostForPeriod != null)).Sum(invdet => invdet.CostForPeriod);
                }

                // Math.Round with no mode rounds halves to the nearest even number, so 1050.5
                // becomes 1050 and 1051.5 becomes 1052.
                if (totalamount != null)
                    return Math.Round(totalamount.Value);
                else
                    return 0;
            }
        }

        /// <summary>
        /// Sums every item's CorrectedCostForPeriod, but only once CorrespondingInvoicesInLog has
        /// been set, which GenerateLeaseInvoice does. Before that, or with no log list, the result
        /// is 0. Items with a null correction add nothing, because Sum skips nulls.
        /// </summary>
        public decimal TotalCorrectedInvoiceAmount
        {
            get
            {
                decimal? totalamount = 0;

                if (this.CorrespondingInvoicesInLog != null)
                {
                    if (InvoicePropertyCostItems != null)
                        totalamount = totalamount + InvoicePropertyCostItems.Sum(invdet => invdet.CorrectedCostForPeriod);

                    if (InvoiceAdditionalCostItems != null)
                        totalamount = totalamount + InvoiceAdditionalCostItems.Sum(invdet => invdet.CorrectedCostForPeriod);

                    if (InvoiceDeductionItems != null)
                        totalamount = totalamount + InvoiceDeductionItems.Sum(invdet => invdet.CorrectedCostForPeriod);
                }

                if (totalamount != null)
                    return Math.Round(totalamount.Value);
                else
                    return 0;
            }
        }
        #endregion

        #region Public Fields
        /// <summary>
        /// Filled by the Insert methods in GenerateLeaseInvoice. The two-argument constructor
        /// creates the three lists empty, while the parameterless one leaves them null.
        /// </summary>
        public List<InvoicePropertyCostItem> InvoicePropertyCostItems { get; set; }
        public List<InvoiceAdditionalCostItem> InvoiceAdditionalCostItems { get; set; }
        public List<InvoiceDeductionItem> InvoiceDeductionItems { get; set; }
        #endregion

        #region Helper properties
        public bool BatchInvoicing { get; set; }
        public string PeriodName { get; set; }

        public LeaseContractCustomer InvoiceCustomer { get; set; }

        public List<LeaseInvoiceCostItem> InvoiceCostItems { get; set; }
        /// <summary>
        /// Logged invoices for the same period and customer, as returned by the contract. Null or
        /// empty means nothing has been invoiced yet, and all comparisons with the log are skipped.
        /// </summary>
        public List<LeaseInvoice> CorrespondingInvoicesInLog { get; set; }
        public List<Variance> ChangesFromItemInLog { get; set; }
        #endregion

        /// <summary>
        /// Maps InvoicingPeriod to a Norwegian period label chosen by the contract's frequency
        /// code, M1, M3, M4, M6 or M12. An unknown code, or a period outside the code's range,
        /// yields an empty string. Example: code M3 with period 2 gives "Andre kvartal".
        /// </summary>
        private string MakePeriodName()
        {
            string periodname = "";

            if (LeaseContract.LeaFreqType == "M1")
            {
                switch (this.InvoicingPeriod)
                {
                    case 1: periodname = "Januar"; break;
                    case 2: periodname = "Februar"; break;
                    case 3: periodname = "Mars"; break;
                    case 4: periodname = "April"; break;
                    case 5: periodname = "Mai"; break;
                    case 6: periodname = "Juni"; break;
                    case 7: periodname = "Juli"; break;
                    case 8: periodname = "August"; break;
                    case 9: periodname = "September"; break;
                    case 10: periodname = "Oktober"; break;
                    case 11: periodname = "November"; break;
                    case 12: periodname = "Desember"; break;
                    default: break;
                }
            }

            if (LeaseContract.LeaFreqType == "M3")
            {
                switch (this.InvoicingPeriod)
                {
                    case 1: periodname = "Første kvartal"; break;
                    case 2: periodname = "Andre kvartal"; break;
                    case 3: periodname = "Tredje kvartal"; break;
                    case 4: periodname = "Fjerde kvartal"; break;
                    default: break;
                }
            }
            if (LeaseContract.LeaFreqType == "M4")
            {
                switch (this.InvoicingPeriod)
                {
                    case 1: periodname = "Første tertial"; break;
                    case 2: periodname = "Andre tertial"; break;
                    case 3: periodname = "Tredje tertial"; break;
                    default: break;
                }
            }

            if (LeaseContract.LeaFreqType == "M6")
            {
                switch (this.InvoicingPeriod)
                {
                    case 1: periodname = "Første halvår"; break;
                    case 2: periodname = "Andre halvår"; break;
                    default: break;
                }
            }

            if (LeaseContract.LeaFreqType == "M12")
            {
                switch (this.InvoicingPeriod)
                {
                    case 1: periodname = "Årlig"; break;
                    default: break;
                }
            }
            return periodname;
        }

        /// <summary>
        /// Fits an item's date range inside both the invoicing period and the contract's rent
        /// dates. Missing dates (DateTime.MinValue) take the period bounds, dates outside the
        /// period are pulled in, and a set contract start or end date then overrides them. Example:
        /// for a period from the first of January to 31 March, an item without dates and a contract
        /// starting 10 February, the item runs from 10 February to 31 March.
        /// </summary>
        private void SetCostItemDates(CostItem invoicecosttem)
        {
            //Hvis det ikke er satt dato på kostnadselement blir det satt til en dato som gjelder for angitt faktureringsperiode
            if (invoicecosttem.FromDate == DateTime.MinValue)
                invoicecosttem.FromDate = InvoiceDateFrom;

            if (invoicecosttem.ToDate == DateTime.MinValue)
                invoicecosttem.ToDate = InvoiceDateTo;

            //Oppdaterer hvis angitt fraføydelsestidspunkt er før angitt faktureringsperiode
            if (invoicecosttem.FromDate.Date < InvoiceDateFrom.Date)
                invoicecosttem.FromDate = InvoiceDateFrom;

            //Oppdaterer hvis angitt tilføydelsestidspunkt er etter angitt faktureringsperiode
            if (invoicecosttem.ToDate.Date > InvoiceDateTo.Date)
                invoicecosttem.ToDate = InvoiceDateTo;

            //Hvis det er satt startdato på kontrakt og fraføydelsestidspunktet ikke er etter denne, setter vi fraføydelsestidspunkt til startdato
            if (LeaseContract.RentStartDate != DateTime.MinValue)
            {
                // Uses <= so that an item starting on the contract start day also takes the
                // contract's value, including its time part.
                if (invoicecosttem.FromDate.Date <= LeaseContract.RentStartDate.Date)
                    invoicecosttem.FromDate = LeaseContract.RentStartDate;

            }

            //Hvis det er satt sluttdato på kontrakt og tilføydelsestidspunktet ikke er før denne, setter vi tilføydelsestidspunkt til sluttdato
            if (LeaseContract.RentEndDate != DateTime.MinValue)
            {
                if (invoicecosttem.ToDate.Date >= LeaseContract.RentEndDate.Date)
                    invoicecosttem.ToDate = LeaseContract.RentEndDate;
            }
        }

        /// <summary>
        /// Fills the VAT code only when the item has none, so a code copied from the contract line
        /// is kept.
        /// </summary>
        private void SetCostItemDerivedFields(CostItem invoicepropertyitem)
        {
            if (string.IsNullOrEmpty(invoicepropertyitem.InvVatCode))
                invoicepropertyitem.InvVatCode = LeaseContract.InvVatCode;
        }

        /// <summary>
        /// The lease line's own description wins. When it has none, the item's cost category
        /// description is used.
        /// </summary>
        private void GenerateCostItemDetailDescription(CostItem costitem, CostItem leasecostitem)
        {
            //add costitemdescription in leasing contract
            costitem.CostItemDetailDescription = leasecostitem.CostItemDescription;

            //if not defined, check to see if costitemdescription is defined
            if (string.IsNullOrEmpty(costitem.CostItemDetailDescription))
                costitem.CostItemDetailDescription = costitem.CostCategoryDescription;
        }

        /// <summary>
        /// Picks the first non-empty description from the lease line, its address, the name of the
        /// most specific lease object it refers to, and finally the cost category description.
        /// Within a building, room is checked before flat, zone and floor. Without a building code,
        /// the land, ground and property codes are tried in that order.
        /// </summary>
        private void GeneratePropertyCostItemDetailDescription(CostItem costitem, LeasePropertyObject leasepropertyitem)
        {
            //add costitemdescription in leasing contract
            costitem.CostItemDetailDescription = leasepropertyitem.CostItemDescription;

            //if not defined, address in leasing contract, and if thats not defined - we take it from file lea_lop
            if (string.IsNullOrEmpty(costitem.CostItemDetailDescription))
                costitem.CostItemDetailDescription = leasepropertyitem.Address;

            if (string.IsNullOrEmpty(costitem.CostItemDetailDescription))
            {
                if (!string.IsNullOrEmpty(leasepropertyitem.ProBldCode))
                {
                    // Lookup keys for parts of a building join the building code and the part code
                    // with "->".
                    if (!string.IsNullOrEmpty(leasepropertyitem.ProBldRoomCode))
                        costitem.CostItemDetailDescription = LeaseObject.LeaseObject.GetLeaseObjectForCode("PROBLDROM", leasepropertyitem.ProBldCode + "->" + leasepropertyitem.ProBldRoomCode).Name;
                    else if (!string.IsNullOrEmpty(leasepropertyitem.ProBldFlatCode))
                        costitem.CostItemDetailDescription = LeaseObject.LeaseObject.GetLeaseObjectForCode("PROBLDFLAT", leasepropertyitem.ProBldCode + "->" + leasepropertyitem.ProBldFlatCode).Name;
                    else if (!string.IsNullOrEmpty(leasepropertyitem.ProBldZoneCode))
                        costitem.CostItemDetailDescription = LeaseObject.LeaseObject.GetLeaseObjectForCode("PROBLDZONE", leasepropertyitem.ProBldCode + "->" + leasepropertyitem.ProBldZoneCode).Name;
                    else if (!string.IsNullOrEmpty(leasepropertyitem.ProBldFloorCode))
                        costitem.CostItemDetailDescription = LeaseObject.LeaseObject.GetLeaseObjectForCode("PROBLDFLOOR", leasepropertyitem.ProBldCode + "->" + leasepropertyitem.ProBldFloorCode).Name;
                    else
                        costitem.CostItemDetailDescription = LeaseObject.LeaseObject.GetLeaseObjectForCode("PROBLD", leasepropertyitem.ProBldCode).Name;
                }
                else if (!string.IsNullOrEmpty(leasepropertyitem.ProLandCode))
                    costitem.CostItemDetailDescription = LeaseObject.LeaseObject.GetLeaseObjectForCode("PROLAND", leasepropertyitem.ProLandCode).Name;
                else if (!string.IsNullOrEmpty(leasepropertyitem.ProGroundCode))
                    costitem.CostItemDetailDescription = LeaseObject.LeaseObject.GetLeaseObjectForCode("PROGROUND", leasepropertyitem.ProGroundCode).Name;
                else if (!string.IsNullOrEmpty(leasepropertyitem.ProCode))
                    costitem.CostItemDetailDescription = LeaseObject.LeaseObject.GetLeaseObjectForCode("PRO", leasepropertyitem.ProCode).Name;
            }

            //if there is still no description defined, we set to cost category description
            if (string.IsNullOrEmpty(costitem.CostItemDetailDescription))
                costitem.CostItemDetailDescription = costitem.CostCategoryDescription;


            //add additionaldescription on ground data object (used of gnr and bruksnr is put in here)
            if (!string.IsNullOrEmpty(leasepropertyitem.ProGroundCode))
                costitem.CostItemDetailDescription = costitem.CostItemDetailDescription + " " + LeaseObject.LeaseObject.GetLeaseObjectForCode("PROGROUND", leasepropertyitem.ProGroundCode).AdditionalDescription;
        }

        /// <summary>
        /// Copies each contract property line into a new invoice item and keeps it only if it is
        /// payable and its range overlaps the invoicing period; a missing from or to date counts as
        /// open-ended. Kept items get clipped dates, a VAT code and a description before
        /// CalculatePeriodCost. That call reads the customer's PercentagePayment, so
        /// InvoiceCustomer must be set.
        /// </summary>
        private void InsertPropertyCostItems()
        {
            if (LeaseContract.LeaseContractLeaseObjects != null)
            {
                foreach (LeasePropertyObject proitem in LeaseContract.LeaseContractLeaseObjects)
                {
                    InvoicePropertyCostItem invitem = new InvoicePropertyCostItem();
                    // Copying comes before the filter because IsPayable and the dates are read
                    // from the copied item.
                    proitem.CopyProperties(invitem);
                    invitem.LeaseDetType = "leasepro";
                    invitem.IsInvoiceAble = true;
                    //Dersom kostnadskategori gjelder for faktureringsperiode
                    if (invitem.IsPayable)
                        if (invitem.FromDate == DateTime.MinValue || invitem.FromDate <= InvoiceDateTo)
                            if (invitem.ToDate == DateTime.MinValue || invitem.ToDate >= InvoiceDateFrom)
                            {
                                SetCostItemDates(invitem);
                                SetCostItemDerivedFields(invitem);
                                GeneratePropertyCostItemDetailDescription(invitem, proitem);
                                invitem.CalculatePeriodCost(InvoiceDateFrom, InvoiceDateTo, InvoiceCustomer.PercentagePayment, LeaseContract.MonthsInPeriod);
                                InvoicePropertyCostItems.Add(invitem);
                            }
                }
            }
        }

        /// <summary>
        /// Follows the same steps as for property lines, but selection goes through
        /// ItemShallBeInvoiced and the cost calculation also receives the contract.
        /// </summary>
        private void InsertAdditionalCostItems()
        {
            if (LeaseContract.LeaseContractAdditionalCosts != null)
            {
                foreach (LeaseAdditionalCost addcostitem in LeaseContract.LeaseContractAdditionalCosts)
                {
                    //Dersom kostnadskategori gjelder for faktureringsperiode
                    if (ItemShallBeInvoiced(addcostitem))
                    {
                        InvoiceAdditionalCostItem invitem = new InvoiceAdditionalCostItem();
                        addcostitem.CopyProperties(invitem);
                        invitem.LeaseDetType = "leaseadd";
                        invitem.IsInvoiceAble = true;
                        SetCostItemDates(invitem);
                        SetCostItemDerivedFields(invitem);
                        GenerateCostItemDetailDescription(invitem, addcostitem);
                        invitem.CalculatePeriodCost(LeaseContract, InvoiceDateFrom, InvoiceDateTo, InvoiceCustomer.PercentagePayment, LeaseContract.MonthsInPeriod);
                        InvoiceAdditionalCostItems.Add(invitem);
                    }
                }
            }
        }

        /// <summary>
        /// Category "E" lines are one-off amounts: they qualify only with an invoice date inside
        /// the period and a non-null, non-zero amount. Other lines qualify when their from/to range
        /// overlaps the period, with DateTime.MinValue meaning open-ended. Example: for a period
        /// from the first of April to 30 June, an "E" line dated 30 June with amount 500 qualifies,
        /// but one dated the first of July does not.
        /// </summary>
        private bool ItemShallBeInvoiced(LeaseOtherCostItem costitem)
        {
            if (costitem.InvoiceCategory == "E")
            {
                //det gjelder bare elementer med rekaknet dato innenfor faktureringsperiode
                if (costitem.InvoiceDate != null && costitem.InvoiceAmount != null && costitem.InvoiceAmount != 0)
                {
                    if (costitem.InvoiceDate.Value.Date >= InvoiceDateFrom.Date)
                    {
                        if (costitem.InvoiceDate.Value.Date <= InvoiceDateTo.Date)
                            return true;
                    }
                }

            }
            else
            {
                if (costitem.FromDate == DateTime.MinValue || costitem.FromDate <= InvoiceDateTo)
                    if (costitem.ToDate == DateTime.MinValue || costitem.ToDate >= InvoiceDateFrom)
                        return true;
            }

            return false;
        }

        /// <summary>
        /// Deductions go through the same steps as additional costs and are then stored as negative
        /// amounts, so summing all three lists subtracts them.
        /// </summary>
        private void InsertDeductionItems()
        {
            if (LeaseContract.LeaseContractDeductions != null)
            {
                foreach (LeaseDeduction subcostitem in LeaseContract.LeaseContractDeductions)
                {
                    //Dersom kostnadskategorien gjelder for faktureringsperiode
                    if (ItemShallBeInvoiced(subcostitem))
                    {
                        InvoiceDeductionItem invitem = new InvoiceDeductionItem();
                        subcostitem.CopyProperties(invitem);
                        invitem.LeaseDetType = "leasesub";
                        invitem.IsInvoiceAble = true;
                        SetCostItemDates(invitem);
                        SetCostItemDerivedFields(invitem);
                        GenerateCostItemDetailDescription(invitem, subcostitem);
                        invitem.CalculatePeriodCost(LeaseContract, InvoiceDateFrom, InvoiceDateTo, InvoiceCustomer.PercentagePayment, LeaseContract.MonthsInPeriod);

                        // Example: a computed deduction of 500 becomes -500, while an amount that
                        // is already negative or zero is left as it is.
                        if (invitem.CostForPeriod > 0) //make negative if it is a deduction
                            invitem.CostForPeriod = 0 - invitem.CostForPeriod;

                        InvoiceDeductionItems.Add(invitem);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a month number into a period number for the contract's period length. A length of
        /// 0 gives period 1, and a length of 1 returns the month itself. Otherwise the result is
        /// the first period whose start month (MonthsInPeriod * i + 1) is at or after the month.
        /// Example with 3-month periods: month 4 gives 2 and month 10 gives 4. When no period
        /// matches, 0 is returned.
        /// </summary>
        private int GetInvoicePeriodFromMonth(int invmonth)
        {
            if (LeaseContract.MonthsInPeriod == 0)
                return 1;

            if (LeaseContract.MonthsInPeriod == 1)
                return invmonth;

            if (LeaseContract.MonthsInPeriod > 0)
            {
                for (int i = 0; i < 12 / LeaseContract.MonthsInPeriod; i++)
                {
                    if (LeaseContract.MonthsInPeriod * i + 1 >= invmonth)
                        return i + 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// In batch mode InvoicingPeriod holds a month number at this point. The loop walks the
        /// period end months (MonthsInPeriod, 2 * MonthsInPeriod, and so on) and returns the start
        /// month of the first period whose end month is at or after that month. Example with
        /// 3-month periods: month 5 passes end month 3, end month 6 then matches, and 4 is
        /// returned. With no match, or with no period length, 1 is returned.
        /// </summary>
        private int FirstMonthInPeriod()
        {
            if (LeaseContract.MonthsInPeriod > 0)
            {
                int firstmonth = 1;
                int counter = 0;
                for (int i = LeaseContract.MonthsInPeriod; i <= 12; i = i + LeaseContract.MonthsInPeriod)
                {
                    if (i >= this.InvoicingPeriod)
                        return firstmonth;
                    firstmonth = firstmonth + LeaseContract.MonthsInPeriod;

                    if (i > 12)
                        return 1;

                    counter++;
                    if (counter > 12)
                        return 1;
                }
            }
            return 1;
        }

        /// <summary>
        /// Here InvoicingPeriod is already a period number. Example: period 2 with 3-month periods
        /// gives InvoicingMonth 4, an InvoiceDateFrom on the first of April of InvoicingYear, and
        /// an InvoiceDateTo one day before the first of July, which is 30 June.
        /// </summary>
        private void SetInvoiceDatesForSingleInvoice()
        {
            InvoicingMonth = (InvoicingPeriod - 1) * LeaseContract.MonthsInPeriod + 1;
            InvoiceDateFrom = new DateTime(InvoicingYear, InvoicingMonth, 1);
            DateTime invDateTo = InvoiceDateFrom;
            invDateTo = invDateTo.AddMonths(LeaseContract.MonthsInPeriod);
            InvoiceDateTo = invDateTo.AddDays(-1);
        }

        /// <summary>
        /// Derives the period start from the month held in InvoicingPeriod and sets the period end
        /// to the day before the next period starts. It then overwrites InvoicingPeriod with the
        /// period number. Example: month 5 with 3-month periods gives the first of April to 30
        /// June, and period 2.
        /// </summary>
        private void SetInvoiceDatesForBatch()
        {
            InvoiceDateFrom = new DateTime(InvoicingYear, FirstMonthInPeriod(), 1);
            DateTime invDateTo = InvoiceDateFrom;
            invDateTo = invDateTo.AddMonths(LeaseContract.MonthsInPeriod);
            InvoiceDateTo = invDateTo.AddDays(-1);
            DateTime invDateFrom = InvoiceDateFrom;
            // The overwrite must come after FirstMonthInPeriod, which still reads InvoicingPeriod
            // as a month.
            InvoicingPeriod = GetInvoicePeriodFromMonth(invDateFrom.Month);
        }

        /// <summary>
        /// Clips the contract's rent dates to the invoicing period and flags when the rent covers
        /// only part of it. Example: for a period from the first of January to 31 March and rent
        /// starting 15 February, RentStartDate is 15 February and the partial flag is set.
        /// </summary>
        private void InitializeInvoiceDates()
        {
            IsRentalPartlyInvoicedDuringInvoicePeriod = false;

            if (LeaseContract.RentStartDate > InvoiceDateFrom)
            {
                RentStartDate = LeaseContract.RentStartDate;
                IsRentalPartlyInvoicedDuringInvoicePeriod = true;
            }
            else
            {
                RentStartDate = InvoiceDateFrom;
            }

            if (LeaseContract.RentEndDate != DateTime.MinValue && LeaseContract.RentEndDate < InvoiceDateTo)
            {
                RentEndDate = LeaseContract.RentEndDate;
                IsRentalPartlyInvoicedDuringInvoicePeriod = true;
            }
            else
            {
                RentEndDate = InvoiceDateTo;
            }

            // When the start-up customer ID is "5337", any contract with an expiration date is not
            // invoiced.
            if (FDVLib.cStartData.CustomerID == "5337" && LeaseContract.ExpirationDate != DateTime.MinValue)
                IsInvoiceAble = false;

            // A contract that ended before the rent start in this period is not invoiceable. A
            // missing end date skips this test.
            if (LeaseContract.RentEndDate != DateTime.MinValue)
            {
                if (LeaseContract.RentEndDate.Date < RentStartDate.Date)
                    IsInvoiceAble = false;
            }


            // The due date comes from the contract for the period number and year, which is why
            // InitializeInvoice sets the period before calling this method.
            DueDate = LeaseContract.PayDate(this.InvoicingPeriod, this.InvoicingYear);
            if (DueDate == DateTime.Now)
                DueDate = InvoiceDateFrom;

            //For ordinær fakturering og for manual fakturering og for de som er endret skal forfallsdato være som minimum, dagens dato
            if (!BatchInvoicing)
                if (DueDate.Date < DateTime.Now.Date)
                    DueDate = DateTime.Now.Date;

        }

        /// <summary>
        /// For each logged invoice, adds the CostForPeriod of logged items with the same contract
        /// line id to the new item's PreviouslyInvoicedPeriod, starting from 0 when it is null.
        /// Existing values are not reset, so repeated calls keep adding. Example: two logged
        /// invoices holding 300 and 200 for the same property line give 500.
        /// </summary>
        private void UpdateInvoiceAmountPartlyInvoiced()
        {
            //Oppdaterer nåverdien med tidligere fakturert hvis leieforholdet allerede er delvis fakturert medt et kortere leietid
            if (CorrespondingInvoicesInLog != null && CorrespondingInvoicesInLog.Count > 0)
            {
                foreach (LeaseInvoice invoiceinlog in CorrespondingInvoicesInLog)
                {
                    foreach (var item in InvoicePropertyCostItems)
                    {
                        if (item.PreviouslyInvoicedPeriod == null)
                            item.PreviouslyInvoicedPeriod = 0;
                        // The amounts added come from the logged items, so the result is what has
                        // already been billed for this line in the period.
                        item.PreviouslyInvoicedPeriod = item.PreviouslyInvoicedPeriod + invoiceinlog.InvoicePropertyCostItems.Where(invitem => invitem.LeaseProID == item.LeaseProID).Sum(invitem => invitem.CostForPeriod);
                    }

                    foreach (var item in InvoiceAdditionalCostItems)
                    {
                        if (item.PreviouslyInvoicedPeriod == null)
                            item.PreviouslyInvoicedPeriod = 0;

                        item.PreviouslyInvoicedPeriod = item.PreviouslyInvoicedPeriod + invoiceinlog.InvoiceAdditionalCostItems.Where(invitem => invitem.LeaseAddID == item.LeaseAddID).Sum(invitem => invitem.CostForPeriod);
                    }

                    foreach (var item in InvoiceDeductionItems)
                    {
                        if (item.PreviouslyInvoicedPeriod == null)
                            item.PreviouslyInvoicedPeriod = 0;

                        item.PreviouslyInvoicedPeriod = item.PreviouslyInvoicedPeriod + invoiceinlog.InvoiceDeductionItems.Where(invitem => invitem.LeaseSubID == item.LeaseSubID).Sum(invitem => invitem.CostForPeriod);
                    }
                }
            }
        }

        /// <summary>
        /// Must run before GenerateLeaseInvoice, because the item filters and cost calculations
        /// read the period dates set here. In batch mode the period argument is read as a month and
        /// turned into a period number; otherwise it is already a period number. IsInvoiceAble
        /// starts as true and may be cleared by InitializeInvoiceDates.
        /// </summary>
        public void InitializeInvoice(int PeriodToBeInvoiced, int YearToBeInvoiced, bool InvoiceInBatch)
        {
            IsInvoiceAble = true;
            BatchInvoicing = InvoiceInBatch;
            InvoicingPeriod = PeriodToBeInvoiced;
            InvoicingYear = YearToBeInvoiced;
            if (BatchInvoicing)
            {
                InvoicingMonth = InvoicingPeriod;
                SetInvoiceDatesForBatch();
            }
            else
            {
                SetInvoiceDatesForSingleInvoice();
            }

            //finds start and end date for contract within the given invoice period
            InitializeInvoiceDates();
            // Runs last so that, in batch mode, it sees the period number rather than the month.
            PeriodName = MakePeriodName();
        }

        /// <summary>
        /// Builds the item lists, loads the logged invoices for the same period and customer, and
        /// clears IsInvoiceAble with a message when the new invoice adds nothing to them. The lists
        /// are appended to, not cleared, so a second call on the same object adds the items again.
        /// </summary>
        public void GenerateLeaseInvoice()
        {
            InsertPropertyCostItems();
            InsertAdditionalCostItems();
            InsertDeductionItems();

            //Hvis faktura allerede er fakturert skal ingenting skje!
            string changeType = null;
            // The log is read only after the items exist, because the later steps update and
            // compare those items.
            CorrespondingInvoicesInLog = LeaseContract.InvoicesInLogForPeriod(InvoiceDateFrom, InvoiceDateTo, InvoiceCustomer, out changeType);


            if (CorrespondingInvoicesInLog != null && CorrespondingInvoicesInLog.Count > 0)
            {
                //Oppdaterer totalbeløp med tidligere fakturert beløp
                UpdateInvoiceAmountPartlyInvoiced();

                // Three tests are tried in order, and only the first that applies is used. The
                // second, IsThisIdenticalTo, also writes CorrectedCostForPeriod on changed items,
                // which the third test then reads through both totals. The third test treats the
                // invoice as identical when no item was corrected and the logged totals add up to
                // the new total; for example, logged totals of 600 and 400 match a new total of
                // 1000.
                bool isIdenticalInvoice = false;
                // With the start-up flag on and a change type other than "Partly", only category
                // "E" additional costs and deductions are kept. An invoice left with none of them
                // is treated as already invoiced.
                if (doNotGenerateInvoiceForPeriodsInLog && changeType != "Partly")
                {
                    //remove invoice items except deductions or additional costs with category invoiced.

                    InvoicePropertyCostItems.Clear();

                    InvoiceAdditionalCostItems.RemoveAll(item => item.InvoiceCategory != "E");
                    InvoiceDeductionItems.RemoveAll(item => item.InvoiceCategory != "E");

                    if (InvoiceAdditionalCostItems.Count + InvoiceDeductionItems.Count == 0)
                        isIdenticalInvoice = true;
                }
                else if (CorrespondingInvoicesInLog.Count > 0 && IsThisIdenticalTo(this.CorrespondingInvoicesInLog, false, false))
                {
                    isIdenticalInvoice = true;
                }
                else if (this.TotalCorrectedInvoiceAmount == 0 && CorrespondingInvoicesInLog.Sum(inv => inv.TotalInvoiceAmount) == this.TotalInvoiceAmount)
                    isIdenticalInvoice = true;

                if (isIdenticalInvoice)
                {
                    // Sets a Norwegian message for the user. The invoice stays in memory with
                    // IsInvoiceAble set to false rather than being discarded.
                    ErrorMessage = "Faktura er allerede fakturert - ingen endringer har skjedd i kontrakt som medfører tilleggsfakturering";
                    IsInvoiceAble = false;
                }
            }
        }


        /// <summary>
        /// Compares each item in the three lists with the item of the same detail type and line id
        /// in every given invoice. Only invoices holding exactly one match contribute: the match is
        /// added to CorrespondingItemInLog, its cost is added to the logged total, and any changed
        /// property other than CostForPeriod marks the item as changed. An item whose rounded cost
        /// differs from the rounded logged total by 2 or more also counts as changed. Returns true
        /// only when no item changed.
        /// </summary>
        public bool IsThisIdenticalTo(List<LeaseInvoice> invoicesToCheck, bool checkInLog, bool checkforforecast)
        {
            bool isIdenticalToLog = true;

            foreach (InvoicePropertyCostItem newitem in InvoicePropertyCostItems)
            {
                bool isValuesChanged = false;
                decimal totalloggedcost = 0;
                foreach (var invoiceinlog in invoicesToCheck)
                {
                    if (invoiceinlog.InvoicePropertyCostItems != null)
                    {
                        var invoicedetlog = invoiceinlog.InvoicePropertyCostItems.Where(invdet => invdet.LeaseDetType == newitem.LeaseDetType && invdet.LeaseProID == newitem.LeaseProID).ToList();
                        if (invoicedetlog.Count == 1)
                        {
                            if (newitem.CorrespondingItemInLog == null)
                                newitem.CorrespondingItemInLog = new List<InvoicePropertyCostItem>();

                            newitem.CorrespondingItemInLog.Add(invoicedetlog[0]);

                            // ChangesFromItemInLog is replaced for each matching invoice, so it
                            // ends up holding the differences from the last match.
                            // isValuesChanged, by contrast, remembers a change found in any of
                            // them.
                            newitem.ChangesFromItemInLog = newitem.CompareCostItemProperties(invoicedetlog[0], CostItem.IncludeInCheckForChangesFromLog());

                            if (newitem.ChangesFromItemInLog.Count > 0)
                                foreach (var change in newitem.ChangesFromItemInLog)
                                {
                                    if (change.Prop != "CostForPeriod")
                                        isValuesChanged = true;
                                }

                            if (invoicedetlog[0].CostForPeriod != null)
                                totalloggedcost = totalloggedcost + invoicedetlog[0].CostForPeriod.Value;
                        }

                    }
                }

                decimal niceloggedcost = Math.Round(totalloggedcost);
                decimal niceitemcost = Math.Round(newitem.CostForPeriod.Value);
                decimal maxdecimal = Math.Abs(niceloggedcost - niceitemcost);
                // Example: logged costs of 400 and 600 sum to 1000. A new cost of 1001 gives a
                // rounded difference of 1 and counts as unchanged, whereas 1200 counts as changed
                // and, outside forecast checks, gets a CorrectedCostForPeriod of 200.
                if (isValuesChanged || maxdecimal >= 2) //This is done to avoid rounding error
                {
                    // For forecasts no correction is written, so only the return value reports the
                    // change.
                    if (!checkforforecast)
                        newitem.CorrectedCostForPeriod = newitem.CostForPeriod - totalloggedcost;

                    isIdenticalToLog = false;
                }
                else if (checkInLog)
                {
                    // When checking against the log, an unchanged item is marked not invoiceable
                    // and is left out. GenerateLeaseInvoice passes false here, so it keeps such
                    // items.
                    newitem.IsInvoiceAble = false;
                }
            }
            // Additional costs follow the same rules, matched on LeaseAddID.
            foreach (InvoiceAdditionalCostItem newitem in InvoiceAdditionalCostItems)
            {
                bool isValuesChanged = false;
                decimal totalloggedcost = 0;
                foreach (var invoiceinlog in invoicesToCheck)
                {
                    if (invoiceinlog.InvoiceAdditionalCostItems != null)
                    {
                        List<InvoiceAdditionalCostItem> invoicedetlog = invoiceinlog.InvoiceAdditionalCostItems.Where(invdet => invdet.LeaseDetType == newitem.LeaseDetType && invdet.LeaseAddID == newitem.LeaseAddID).ToList();

                        if (invoicedetlog.Count == 1)
                        {
                            if (newitem.CorrespondingItemInLog == null)
                                newitem.CorrespondingItemInLog = new List<InvoiceAdditionalCostItem>();

                            newitem.CorrespondingItemInLog.Add(invoicedetlog[0]);

                            newitem.ChangesFromItemInLog = newitem.CompareCostItemProperties(invoicedetlog[0], CostItem.IncludeInCheckForChangesFromLog());

                            if (newitem.ChangesFromItemInLog.Count > 0)
                                foreach (var change in newitem.ChangesFromItemInLog)
                                {
                                    if (change.Prop != "CostForPeriod")
                                        isValuesChanged = true;
                                }

                            if (invoicedetlog[0].CostForPeriod != null)
                                totalloggedcost = totalloggedcost + invoicedetlog[0].CostForPeriod.Value;
                        }
                    }
                }

                decimal niceloggedcost = Math.Round(totalloggedcost);
                decimal niceitemcost = Math.Round(newitem.CostForPeriod.Value);
                decimal maxdecimal = Math.Abs(niceloggedcost - niceitemcost);
                if (isValuesChanged || maxdecimal >= 2) //This is done to avoid rounding error
                {
                    if (!checkforforecast)
                        newitem.CorrectedCostForPeriod = newitem.CostForPeriod - totalloggedcost;
                    isIdenticalToLog = false;
                }
                else if (checkInLog)
                {
                    newitem.IsInvoiceAble = false;
                }
            }
            // Deductions follow the same rules, matched on LeaseSubID. Because their costs are
            // negative, a growing deduction gives a negative correction: logged -500 against new
            // -700 gives -200.
            foreach (InvoiceDeductionItem newitem in InvoiceDeductionItems)
            {
                bool isValuesChanged = false;
                decimal totalloggedcost = 0;
                foreach (var invoiceinlog in invoicesToCheck)
                {
                    if (invoiceinlog.InvoiceDeductionItems != null)
                    {
                        List<InvoiceDeductionItem> invoicedetlog = invoiceinlog.InvoiceDeductionItems.Where(invdet => invdet.LeaseDetType == newitem.LeaseDetType && invdet.LeaseSubID == newitem.LeaseSubID).ToList();

                        if (invoicedetlog.Count == 1)
                        {
                            if (newitem.CorrespondingItemInLog == null)
                                newitem.CorrespondingItemInLog = new List<InvoiceDeductionItem>();

                            newitem.CorrespondingItemInLog.Add(invoicedetlog[0]);

                            newitem.ChangesFromItemInLog = newitem.CompareCostItemProperties(invoicedetlog[0], CostItem.IncludeInCheckForChangesFromLog());

                            if (newitem.ChangesFromItemInLog.Count > 0)
                                foreach (var change in newitem.ChangesFromItemInLog)
                                {
                                    if (change.Prop != "CostForPeriod")
                                        isValuesChanged = true;
                                }

                            if (invoicedetlog[0].CostForPeriod != null)
                                totalloggedcost = totalloggedcost + invoicedetlog[0].CostForPeriod.Value;
                        }
                    }
                }

                decimal niceloggedcost = Math.Round(totalloggedcost);
                decimal niceitemcost = Math.Round(newitem.CostForPeriod.Value);
                decimal maxdecimal = Math.Abs(niceloggedcost - niceitemcost);
                if (isValuesChanged || maxdecimal >= 2) //This is done to avoid rounding error
                {
                    if (!checkforforecast)
                        newitem.CorrectedCostForPeriod = newitem.CostForPeriod - totalloggedcost;
                    isIdenticalToLog = false;
                }
                else if (checkInLog)
                {
                    newitem.IsInvoiceAble = false;
                }

            }

            return isIdenticalToLog;
        }

        /// <summary>
        /// Passes the whole invoice to the handler and returns the handler's string result
        /// unchanged.
        /// </summary>
        public string SaveInvoiceSuggestions(InvoiceDatabaseHandler DatabaseHandler)
        {
            return DatabaseHandler.SaveInvoiceSuggestions(this);
        }

        /// <summary>
        /// Forecast invoices and suggestions are kept in different tables, and IsForeCast decides
        /// which one the row with InvoiceID is removed from.
        /// </summary>
        public string RemoveFromDatabase(InvoiceDatabaseHandler DatabaseHandler)
        {
            if (IsForeCast)
                return DatabaseHandler.RemoveFromInvoiceForecastTable(InvoiceID);
            else
                return DatabaseHandler.RemoveFromInvoiceSuggestionTable(InvoiceID);
        }

        #region Constructor
        /// <summary>
        /// Creates the three empty item lists that GenerateLeaseInvoice fills, and sets InvoiceType
        /// to "F".
        /// </summary>
        public LeaseInvoice(LeaseContract ContractToBeInvoiced, LeaseContractCustomer customer)
        {
            LeaseContract = ContractToBeInvoiced;
            InvoiceCustomer = customer;
            InvoicePropertyCostItems = new List<InvoicePropertyCostItem>();
            InvoiceAdditionalCostItems = new List<InvoiceAdditionalCostItem>();
            InvoiceDeductionItems = new List<InvoiceDeductionItem>();
            InvoiceType = "F";
        }

        /// <summary>
        /// Leaves the contract, customer and lists unset. TotalInvoiceAmount copes with null lists,
        /// but the generation methods need all of them.
        /// </summary>
        public LeaseInvoice()
        {
        }
        #endregion
        #region Static methods
        /// <summary>
        /// Moves the generated invoices selected by the where filter into the log as one new batch,
        /// then writes the invoice file for that batch. The batch number is the highest batch_id in
        /// lealog plus 1, or 1 when the log is empty. The identification joins the short date with
        /// "isy" and a three-digit count of the batches already run today plus 1, so the third
        /// batch of the day ends in "isy003". For customer ID "5337" it is instead "79", the
        /// two-digit month and day, "ISY" and the same counter.
        /// </summary>
        public static void TransferToLog(string where)
        {
            int batchnumber = FDVLib.HelpClasses.GetDBInt(string.Format("select {0} + 1 from lealog", FDVLib.isyDBC.isyNvl("max (batch_id)", "0")));

            int batchcountsameday = FDVLib.HelpClasses.GetDBInt("select count(distinct(batch_id)) + 1 from lealog where trunc(date_run) = trunc(sysdate)");
            string batchidentification = string.Format("{0}isy{1:000}", DateTime.Now.ToShortDateString(), batchcountsameday);
            if (FDVLib.cStartData.CustomerID == "5337")
                batchidentification = string.Format("79{0:00}{1:00}ISY{2:000}", DateTime.Now.Month, DateTime.Now.Day, batchcountsameday);

            InvoiceDatabaseHandler DatabaseHandler = new InvoiceDatabaseHandler();
            // The same batch number and identification go to both the log transfer and the file,
            // which ties the file to the logged rows.
            DatabaseHandler.TransferFromGeneratedToLog(where, batchnumber.ToString(), batchidentification);

            InvoiceFileGeneration.InvoiceFile file = new InvoiceFileGeneration.InvoiceFile();
            file.GenerateInvoiceFileForBatch(batchnumber, batchidentification);
        }
        #endregion
    }
}
