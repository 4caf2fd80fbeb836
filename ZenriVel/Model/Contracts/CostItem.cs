/*
 * Models one cost line of a lease contract: its yearly, monthly, per-unit and per-area amounts,
 * its validity dates, and the accounting codes it posts to. Setting CostCategory looks up a
 * LeaAddType and fills the derived service, center, org, VAT code and description. The
 * CostService, CostOrg, CostCenter and InvVatCode getters return those derived values unless an
 * explicit value was set. SetDates fills missing dates from the contract, and CalculatePeriodCost
 * uses those dates to write CostForPeriod, which the rounded properties expose.
 * IsCostItemMeetingFilterConditions matches the effective codes against optional filter values.
 */
using System;
using System.Collections.Generic;
using ZenriVel.DatabaseHandlers;
using FDVLib;
using LeaAddType = RaldaFen.LeasingContract.LeaAddType;

namespace ZenriVel.Model.Contracts
{
    public class CostItem
    {
        private DateTime? _LoggedDate;
        private string _costOrg;
        private string _invVatCode;
        private int? _CostCategory;
        private string _costService;
        private string _costCenter;
        public LeaseContract LeaseContract { get; set; }
        public string LeaFreqType { get; set; }
        /// <summary>
        /// Converts the stored amount into the amount for one billing period given by LeaFreqType.
        /// CostPrYear is used first and is divided by the number of periods per year; otherwise
        /// CostPrMonth is multiplied by the months per period. For example, with "M3", CostPrYear
        /// 12000 gives 12000 / 4 = 3000, and CostPrMonth 1000 gives 1000 * 3 = 3000.
        /// </summary>
        public decimal? CostPrPeriod
        {
            get
            {
                int numMonthsInOneYear = 12;
                int numMonthsInHalfYear = 6;
                int numMonthsInTwoMonths = 2;
                int numMonthsInFourMonths = 4;
                int numMonthsInThreeMonths = 3;

                if (LeaFreqType == "M1")
                {
                    if (CostPrYear != null)
                        return CostPrYear / numMonthsInOneYear;
                    else if (CostPrMonth != null)
                        return CostPrMonth;
                }
                else if (LeaFreqType == "M2")
                {
                    // The divisor here is the number of periods per year, so the constant names do
                    // not match the period length; "M2" divides the yearly amount by 6.
                    if (CostPrYear != null)
                        return CostPrYear / numMonthsInHalfYear;
                    else if (CostPrMonth != null)
                        return CostPrMonth * numMonthsInTwoMonths;
                }
                else if (LeaFreqType == "M3")
                {
                    if (CostPrYear != null)
                        return CostPrYear / numMonthsInFourMonths;
                    else if (CostPrMonth != null)
                        return CostPrMonth * numMonthsInThreeMonths;
                }
                else if (LeaFreqType == "M4")
                {
                    if (CostPrYear != null)
                        return CostPrYear / numMonthsInThreeMonths;
                    else if (CostPrMonth != null)
                        return CostPrMonth * numMonthsInFourMonths;
                }
                else if (LeaFreqType == "M6")
                {
                    if (CostPrYear != null)
                        return CostPrYear / numMonthsInTwoMonths;
                    else if (CostPrMonth != null)
                        return CostPrMonth * numMonthsInHalfYear;
                }
                else if (LeaFreqType == "M12")
                {
                    if (CostPrYear != null)
                        return CostPrYear;
                    else if (CostPrMonth != null)
                        return CostPrMonth * numMonthsInOneYear;
                }

                // An unrecognised or null LeaFreqType, or a frequency with both amounts null,
                // gives no period cost.
                return null;
            }
        }
        public decimal? CostPrYear { get; set; }
        public decimal? CostPrMonth { get; set; }
        public decimal? CostPrUnit { get; set; }
        public decimal? CostPrArea { get; set; }
        public decimal? Area { get; set; }
        public decimal NoOfUnits { get; set; }
        public string CostCategoryDescription { get; set; }
        public int? CostCategory
        {
            get
            {
                return _CostCategory;
            }
            set
            {
                _CostCategory = value;
                // Clearing the category keeps the previously derived codes and description; they
                // are only overwritten when a new non-null category is set.
                if (value == null)
                    return;
                // The lookup runs on every non-null set, so the derived fields always follow the
                // latest category code.
                LeaAddType leaAddType = LeaAddType.GetLeaAddTypeForCode(value.Value);
                CostServiceDerivedFromCostCategory = leaAddType.CostService;
                CostCenterDerivedFromCostCategory = leaAddType.CostCenter;
                CostOrgDerivedFromCostCategory = leaAddType.CostOrg;
                InvVatCodeDerivedFromCostCategory = leaAddType.InvVatCode;
                CostCategoryDescription = leaAddType.Description;
            }
        }
        public string CostArticle { get; set; }
        /// <summary>
        /// A null or empty explicit value falls back to the category-derived value, so setting ""
        /// restores the default. CostOrg, CostCenter and InvVatCode follow the same rule.
        /// </summary>
        public string CostService
        {
            get
            {
                if (string.IsNullOrEmpty(_costService))
                    return CostServiceDerivedFromCostCategory;
                else
                    return _costService;

            }
            set { _costService = value; }
        }
        public string CostServiceDerivedFromCostCategory { get; set; }
        public string CostAccount { get; set; }
        /// <summary>
        /// Computed on every read through LeaseContractHandler; there is no cached text.
        /// </summary>
        public string CostAccountText
        {
            get
            {
                if (CostAccount != null)
                    return LeaseContractHandler.GetAccountText(CostAccount);
                return null;
            }
        }
        public string CostOrgDerivedFromCostCategory { get; set; }
        public string CostOrg
        {
            get
            {
                if (string.IsNullOrEmpty(_costOrg))
                    return CostOrgDerivedFromCostCategory;
                else
                    return _costOrg;

            }
            set { _costOrg = value; }
        }
        public string CostCenter
        {
            get
            {
                if (string.IsNullOrEmpty(_costCenter))
                    return CostCenterDerivedFromCostCategory;
                else
                    return _costCenter;

            }
            set { _costCenter = value; }
        }
        public string CostCenterDerivedFromCostCategory { get; set; }
        public string ProjectCode { get; set; }
        public string InvVatCode
        {
            get
            {
                if (string.IsNullOrEmpty(_invVatCode))
                    return InvVatCodeDerivedFromCostCategory;
                else
                    return _invVatCode;
            }
            set { _invVatCode = value; }
        }
        public string InvVatCodeDerivedFromCostCategory { get; set; }
        public DateTime FromDate { get; set; }
        public DateTime ToDate { get; set; }

        public int? SeasonStartDay { get; set; }
        public int? SeasonStartMonth { get; set; }
        public int? SeasonEndDay { get; set; }
        public int? SeasonEndMonth { get; set; }

        /// <summary>
        /// The date range is appended only when both FromDate and ToDate have been set, that is,
        /// when neither is DateTime.MinValue.
        /// </summary>
        public string CostItemAddDescription
        {
            get
            {
                if (FromDate != DateTime.MinValue && ToDate != DateTime.MinValue)
                    return CostCategoryDescription + " - " + FromDate.ToShortDateString() + " - " + ToDate.ToShortDateString();

                return CostCategoryDescription;
            }
        }

        public string CostItemDescription { get; set; }
        public string CostItemDetailDescription { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
        /// <summary>
        /// Until a log date is set explicitly, the last modification date serves as the log date.
        /// </summary>
        public DateTime? LoggedDate
        {
            get
            {
                if (_LoggedDate == null)
                    return ModifiedDate;
                else
                    return _LoggedDate;
            }
            set
            {
                _LoggedDate = value;
            }
        }
        public string LoggedBy { get; set; }
        public string ModifiedBy { get; set; }
        public decimal? CostForPeriod { get; set; }
        /// <summary>
        /// Math.Round on a decimal uses banker's rounding, so 2.5 becomes 2 and 3.5 becomes 4. The
        /// same applies to the other rounded properties.
        /// </summary>
        public decimal? CostForPeriodRounded
        {
            get
            {
                return (CostForPeriod != null) ? Math.Round(CostForPeriod.Value) : (decimal?)null;
            }
        }
        public decimal? CorrectedCostForPeriod { get; set; }
        public decimal? CorrectedCostForPeriodRounded
        {
            get
            {
                return (CorrectedCostForPeriod != null) ? Math.Round(CorrectedCostForPeriod.Value) : (decimal?)null;
            }
        }
        public decimal? PreviouslyInvoicedPeriod { get; set; }
        public decimal? PreviouslyInvoicedPeriodRounded
        {
            get
            {
                return (PreviouslyInvoicedPeriod != null) ? Math.Round(PreviouslyInvoicedPeriod.Value) : (decimal?)null;
            }
        }
        public string Note { get; set; }
        public bool IsInvoiceAble { get; set; }
        /// <summary>
        /// Writes CostForPeriod for the invoice window. The cost comes from the costpryear
        /// argument, not from CostPrYear. A null costpryear yields a null cost in both pricing
        /// branches.
        /// </summary>
        public void CalculatePeriodCost(DateTime InvoiceDateFrom, DateTime InvoiceDateTo,
            decimal percentageshareforcustomer, decimal? costpryear, int monthsInPeriod)
        {
            decimal customerShare = 1;

            DateTime theFromDate = InvoiceDateFrom;
            DateTime theToDate = InvoiceDateTo;
            // Narrows the window to the item's own validity. A FromDate of MinValue never narrows
            // it, and a ToDate of MinValue means the item is open-ended.
            if (FromDate.Date > InvoiceDateFrom.Date)
            {
                //Item bestilt etter fakturerings start dato...
                theFromDate = FromDate;
            }
            if (ToDate != DateTime.MinValue && ToDate.Date < InvoiceDateTo.Date)
            {
                theToDate = ToDate;
            }
            // A share of 0, 100 or outside that range is treated as the full amount (factor 1).
            if ((percentageshareforcustomer > 0) && (percentageshareforcustomer < 100))
            {
                customerShare = percentageshareforcustomer / 100;
            }
            // Items that start after the window ends, or end before it starts, cost nothing for
            // this invoice.
            if (FromDate.Date > InvoiceDateTo.Date)
            {
                CostForPeriod = 0;
            }
            else if (ToDate != DateTime.MinValue && ToDate.Date < InvoiceDateFrom.Date)
            {
                CostForPeriod = 0;
            }
            else if (theFromDate.Date > InvoiceDateFrom.Date || theToDate.Date < InvoiceDateTo.Date)
            {
                //Item bestilt inni perioden, og fakturerings periodens størrelse vil da avhenge 
                //av når bestillingen er gjort....!
                int fromDateDiff = theFromDate.Day - 1;
                // Uses a 30/360 day count, in which an end date on the last day of any month
                // counts as day 30. February 28 and the 31st both become 30.
                int toDateDiff = theToDate.Day;
                if (toDateDiff == (new DateTime(theToDate.Year, theToDate.Month, 1)).AddMonths(1).AddDays(-1).Day)
                {
                    toDateDiff = 30;
                }
                // Example: 15 March to 31 March gives 0 * 30 - 14 + 30 = 16 days, and 1 January to
                // 31 March gives 2 * 30 - 0 + 30 = 90 days. The cost is then share * yearly * days
                // / 360.
                decimal NoOfDaysForInvoicing =
                    ((((theToDate.Year - theFromDate.Year) * 12) + theToDate.Month - theFromDate.Month) * 30) - fromDateDiff + toDateDiff;
                decimal? priceForPeriod = customerShare * costpryear;
                CostForPeriod = priceForPeriod
                    * (NoOfDaysForInvoicing / new decimal(360.0));
            }
            else
            {
                // When the item covers the whole window, the charge is monthsInPeriod twelfths of
                // the yearly cost, whatever the window's actual length. For example, 12000 a year
                // over 3 months at a 50% share gives 1500.
                decimal? CostPrMonthHere = costpryear / 12;
                decimal? priceForPeriod = monthsInPeriod * CostPrMonthHere;
                CostForPeriod = customerShare * priceForPeriod;
            }
        }
        /// <summary>
        /// Only dates still at DateTime.MinValue are filled, so item-specific dates are never
        /// overwritten by the contract's dates.
        /// </summary>
        public void SetDates(DateTime contractRentStartDate, DateTime contractRentEndDate)
        {
            if (!contractRentStartDate.Equals(DateTime.MinValue))
            {
                if (FromDate.Equals(DateTime.MinValue))
                    FromDate = contractRentStartDate;
            }

            if (!contractRentEndDate.Equals(DateTime.MinValue))
            {
                if (ToDate.Equals(DateTime.MinValue))
                    ToDate = contractRentEndDate;
            }
        }

        /// <summary>
        /// Keys are names of properties of this class; every value is an empty string.
        /// </summary>
        public static Dictionary<string, string> IncludeInCheckForChangesFromLog()
        {
            return new Dictionary<string, string>
            {
                {"CostPrYear", ""},
                {"CostPrMonth", ""},
                {"CostPrUnit", ""},
                {"CostPrArea", ""},
                {"CostCategory", ""},
                {"CostArticle", ""},
                {"CostService",""},
                {"CostAccount", ""},
                {"CostCenter", ""},
                {"CostOrg", ""},
                {"ProjectCode", ""},
                {"CostItemDetailDescription", ""},
                {"CostForPeriod", ""}
            };
        }

        /// <summary>
        /// Each non-empty argument must equal the item's value; null or empty arguments impose no
        /// condition. CostCenter, CostService and CostOrg are compared by their effective values,
        /// including the category fallback.
        /// </summary>
        public bool IsCostItemMeetingFilterConditions(string costArticle, string costCategory, string projectCode,
            string costAccount, string costCenter, string costService, string costOrg)
        {
            if (!string.IsNullOrEmpty(costArticle))
                if (CostArticle != costArticle)
                    return false;

            // Convert.ToInt32 throws FormatException when the category filter text is not numeric.
            if (!string.IsNullOrEmpty(costCategory))
                if (CostCategory != Convert.ToInt32(costCategory))
                    return false;

            if (!string.IsNullOrEmpty(projectCode))
                if (ProjectCode != projectCode)
                    return false;

            if (!string.IsNullOrEmpty(costAccount))
                if (CostAccount != costAccount)
                    return false;

            if (!string.IsNullOrEmpty(costCenter))
                if (CostCenter != costCenter)
                    return false;

            if (!string.IsNullOrEmpty(costService))
                if (CostService != costService)
                    return false;

            if (!string.IsNullOrEmpty(costOrg))
                if (CostOrg != costOrg)
                    return false;


            return true;
        }
    }
}
