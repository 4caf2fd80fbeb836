/*
 * Holds one invoice for a lease contract and period: its dates, type, customer and state flags,
 * and three lists of invoice items for property costs, additional costs and deductions. The flags
 * IsInInvoiceLog and IsForeCast together decide whether the invoice counts as a suggestion.
 * CustomerId and YourReference fall back to the contract and the invoice customer when no value of
 * their own is set. The two totals are computed from the item lists each time they are read, so
 * they reflect any change made to those lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenriVel.ExtensionMethods;
using ZenriVel.Model.Contracts;
using FDVLib;

namespace ZenriVel.Model.Invoices
{
    public class LeaseInvoice
    {
        /// <summary>
        /// Read once, in the static initializer, when the type is first used, so a later change to
        /// the parameter is not seen until the process restarts.
        /// </summary>
        private static readonly Boolean DoNotGenerateInvoiceForPeriodsInLog = cStartData.GetJTParameterBool("DoNotGenerateInvoiceForPeriodsInLog");
        private int _CustomerId;
        public string Description { get; set; }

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

        /// <summary>
        /// A = Advance, E = Expost, O = Onetime
        /// </summary>
        public string InvoiceType { get; set; }

        public Boolean IsCreditInvoice { get; set; }
        public int CreditInvoiceID { get; set; }

        public bool IsChecked { get; set; }

        public string CheckedBy { get; set; }

        public DateTime CheckedDate { get; set; }

        public int InvoiceID { get; set; }

        public int InvoiceIDInForeCast { get; set; }

        /// <summary>
        /// Is this invoice already generated and found in the database
        /// ?
        /// </summary>
        public Boolean IsInDatabase { get; set; }

        public Boolean IsInInvoiceLog { get; set; }

        /// <summary>
        /// True only when the invoice is neither logged nor a forecast; it has no setter and
        /// changes with those two flags.
        /// </summary>
        public Boolean IsInInvoiceSuggestions
        {
            get { return !IsInInvoiceLog && !IsForeCast; }
        }

        public Boolean IsForeCast { get; set; }

        public string BatchIdentification { get; set; }

        public int BatchNumber { get; set; }

        public string LeaFreqType { get; set; }

        /// <summary>
        /// An explicitly set non-zero id wins; otherwise the invoice customer's EcoRepID is used;
        /// otherwise 0. Setting 0 brings back the fallback.
        /// </summary>
        public int CustomerId
        {
            get
            {
                if (_CustomerId != 0)
                {
                    return _CustomerId;
                }

                if (InvoiceCustomer != null)
                {
                    return InvoiceCustomer.EcoRepID;
                }

                return 0;
            }
            set { _CustomerId = value; }
        }

        public int ContractId { get; set; }

        public DateTime BatchRunDate { get; set; }


        public Boolean IsRentalPartlyInvoicedDuringInvoicePeriod { get; set; }

        /// <summary>
        /// Uses the contract's reference when it is non-empty; otherwise the invoice customer's
        /// name; null when neither exists.
        /// </summary>
        public String YourReference
        {
            get
            {
                if (LeaseContract != null && !string.IsNullOrEmpty(LeaseContract.YourReference))
                {
                    return LeaseContract.YourReference;
                }

                if (InvoiceCustomer != null)
                {
                    return InvoiceCustomer.Name;
                }

                return null;
            }
        }

        public string Note { get; set; }

        /// <summary>
        /// If any item in any of the three lists has a non-zero corrected cost, the total is built
        /// from corrected costs only, across all lists. Items without a correction then add
        /// nothing, even when they have a CostForPeriod. Otherwise the total is built from
        /// CostForPeriod. Deductions are added, not subtracted, so their sign must come from the
        /// data. For example, a property item corrected to 100.4 plus an additional cost of 50 with
        /// no correction gives 100.
        /// </summary>
        public decimal TotalInvoiceAmount
        {
            get
            {
                decimal? total = 0;

                if ((InvoicePropertyCostItems != null && InvoicePropertyCostItems.Any(inv => inv.CorrectedCostForPeriod != null && inv.CorrectedCostForPeriod != 0))
                    || (InvoiceAdditionalCostItems != null && InvoiceAdditionalCostItems.Any(inv => inv.CorrectedCostForPeriod != null && inv.CorrectedCostForPeriod != 0))
                    || (InvoiceDeductionItems != null && InvoiceDeductionItems.Any(inv => inv.CorrectedCostForPeriod != null && inv.CorrectedCostForPeriod != 0)))
                {
                    if (InvoicePropertyCostItems != null)
                    {
                        total += (InvoicePropertyCostItems.Where(inv => inv.CorrectedCostForPeriod != null && inv.CorrectedCostForPeriod != 0).Sum(invdet => invdet.CorrectedCostForPeriod));
                    }
                    if (InvoiceAdditionalCostItems != null)
                    {
                        total += InvoiceAdditionalCostItems.Where(inv => inv.CorrectedCostForPeriod != null && inv.CorrectedCostForPeriod != 0).Sum(invdet => invdet.CorrectedCostForPeriod);
                    }
                    if (InvoiceDeductionItems != null)
                    {
                        total += InvoiceDeductionItems.Where(inv => inv.CorrectedCostForPeriod != null && inv.CorrectedCostForPeriod != 0).Sum(invdet => invdet.CorrectedCostForPeriod);
                    }
                }
                else
                {
                    if (InvoicePropertyCostItems != null)
                    {
                        total += (InvoicePropertyCostItems.Where(inv => inv.CostForPeriod != null && inv.CostForPeriod != 0).Sum(invdet => invdet.CostForPeriod));
                    }

                    if (InvoiceAdditionalCostItems != null)
                    {
                        total += InvoiceAdditionalCostItems.Where(inv => inv.CostForPeriod != null && inv.CostForPeriod != 0).Sum(invdet => invdet.CostForPeriod);
                    }

                    if (InvoiceDeductionItems != null)
                    {
                        total += InvoiceDeductionItems.Where(inv => inv.CostForPeriod != null && inv.CostForPeriod != 0).Sum(invdet => invdet.CostForPeriod);
                    }
                }
                // Math.Round with no mode rounds a midpoint to even, so 2.5 becomes 2 and 3.5
                // becomes 4.
                return total.HasValue ? Math.Round(total.Value) : 0;
            }
        }

        /// <summary>
        /// Non-zero only when CorrespondingInvoicesInLog is set, even if that list is empty. It
        /// then sums every item's corrected cost, and the nullable Sum skips null values. Example:
        /// corrected costs 120, null and -20 give 100.
        /// </summary>
        public decimal TotalCorrectedInvoiceAmount
        {
            get
            {
                decimal? total = 0;

                if (CorrespondingInvoicesInLog != null)
                {
                    if (InvoicePropertyCostItems != null)
                    {
                        total += InvoicePropertyCostItems.Sum(invdet => invdet.CorrectedCostForPeriod);
                    }
                    if (InvoiceAdditionalCostItems != null)
                    {
                        total += InvoiceAdditionalCostItems.Sum(invdet => invdet.CorrectedCostForPeriod);
                    }
                    if (InvoiceDeductionItems != null)
                    {
                        total += InvoiceDeductionItems.Sum(invdet => invdet.CorrectedCostForPeriod);
                    }
                }
                return total.HasValue ? Math.Round(total.Value) : 0;
            }
        }

        /// <summary>
        /// Property costs for freehold, etc
        /// </summary>
        public List<InvoicePropertyCostItem> InvoicePropertyCostItems { get; set; }

        /// <summary>
        /// A-leie etc
        /// </summary>
        public List<InvoiceAdditionalCostItem> InvoiceAdditionalCostItems { get; set; }

        public List<InvoiceDeductionItem> InvoiceDeductionItems { get; set; }

        public bool BatchInvoicing { get; set; }

        public string PeriodName { get; set; }

        public LeaseContractCustomer InvoiceCustomer { get; set; }

        public List<LeaseInvoiceCostItem> InvoiceCostItems { get; set; }

        public List<LeaseInvoice> CorrespondingInvoicesInLog { get; set; }
        public List<Variance> ChangesFromItemInLog { get; set; }
    }
}
