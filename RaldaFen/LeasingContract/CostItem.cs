/*
 * A priced cost line of a lease contract: optional yearly, monthly, unit and area prices,
 * accounting codes, a validity range and the amount computed for an invoice period. Setting
 * CostCategory copies service, center, org, VAT code and description from the looked-up add type
 * into the Derived properties. The plain code getters fall back to these whenever no own value is
 * set. SetDates fills an open validity range from the contract, and CalculatePeriodCost prorates a
 * yearly cost over the invoice period into CostForPeriod, which the rounded getters read.
 */
using System;
using FDVLib.DataBaseHandling;

namespace RaldaFen.LeasingContract
{
    public class CostItem
    {
        #region Properties

        public LeaseContract LeaseContract { get; set; }

        public decimal? CostPrYear { get; set; }
        public decimal? CostPrMonth { get; set; }
        public decimal? CostPrUnit { get; set; }
        public decimal? CostPrArea { get; set; }

        public decimal? Area { get; set; }

        public decimal NoOfUnits { get; set; }

        public string CostCategoryDescription { get; set; }
        private int? _CostCategory = null;
        /// <summary>
        /// Assigning a category overwrites every derived code and CostCategoryDescription from the
        /// looked-up add type, so assign it before reading them. A null value leaves them as
        /// they are.
        /// </summary>
        public int? CostCategory
        {
            get { return _CostCategory; }
            set
            {
                _CostCategory = value;
                if (value == null)
                    return;
                LeaAddType addType = LeaAddType.GetLeaAddTypeForCode(value.Value);
                this.CostServiceDerivedFromCostCategory = addType.CostService;
                this.CostCenterDerivedFromCostCategory = addType.CostCenter;
                this.CostOrgDerivedFromCostCategory = addType.CostOrg;
                this.InvVatCodeDerivedFromCostCategory = addType.InvVatCode;
                this.CostCategoryDescription = addType.Description;
            }
        }

        public string CostArticle { get; set; }

        private string _costService = null;
        /// <summary>
        /// An own value wins unless it is null or empty, so assigning an empty string brings back
        /// the value derived from CostCategory. CostOrg, CostCenter and InvVatCode work the same
        /// way.
        /// </summary>
        public string CostService { 
            get{
                if (!string.IsNullOrEmpty(_costService))
                    return _costService;
                else
                    return this.CostServiceDerivedFromCostCategory;
            }
            set{
                _costService = value;
            }
        }
        public string CostServiceDerivedFromCostCategory { get; set; }

        public string CostAccount { get; set; }

        public string CostOrgDerivedFromCostCategory { get; set; }
        private string _costOrg = null;
        public string CostOrg { get {
            if (!string.IsNullOrEmpty(_costOrg))
                return _costOrg;
            else
                return this.CostOrgDerivedFromCostCategory;            
        }
            set
            {
                _costOrg = value;
            }

            }

        private string _costCenter = null;
        public string CostCenter
        {
            get
            {
                if (!string.IsNullOrEmpty(_costCenter))
                    return _costCenter;
                else
                    return this.CostCenterDerivedFromCostCategory;
            }
            set
            {
                _costCenter = value;
            }
        }
        public string CostCenterDerivedFromCostCategory { get; set; }

        public string ProjectCode { get; set; }

        private string _invVatCode = null;
        public string InvVatCode { get
        {
            if (!string.IsNullOrEmpty(_invVatCode))
                return _invVatCode;
            else
                return this.InvVatCodeDerivedFromCostCategory;
        }
            set
            {
                _invVatCode = value;
            }
            }
        public string InvVatCodeDerivedFromCostCategory { get; set; }

        public DateTime FromDate { get; set; }

        public DateTime ToDate { get; set; }

        public int? SeasonStartDay { get; set; }

        public int? SeasonStartMonth { get; set; }

        public int? SeasonEndDay { get; set; }

        public int? SeasonEndMonth { get; set; }

        /// <summary>
        /// The date range is added only when both dates are set, and dates use the current
        /// culture's short format.
        /// </summary>
        public string CostItemAddDescription { 
            get{
                if (FromDate != DateTime.MinValue && ToDate != DateTime.MinValue)
                    return CostCategoryDescription + " - " + FromDate.ToShortDateString() + " - " + ToDate.ToShortDateString();
                else 
                    return CostCategoryDescription;
            } 
        }

        public string CostItemDescription { get; set; }

        public string CostItemDetailDescription { get; set; }

        public DateTime? CreatedDate { get; set; }

        public string CreatedBy { get; set; }

        public DateTime? ModifiedDate { get; set; }

        public DateTime? LoggedDate { get; set; }

        public string LoggedBy { get; set; }

        public string ModifiedBy { get; set; }

        public decimal? CostForPeriod { get; set; }

        /// <summary>
        /// Math.Round on decimal rounds halves to even, so 2.5 gives 2 and 3.5 gives 4, and a null
        /// cost stays null. The other two rounded getters follow the same rule.
        /// </summary>
        public decimal? CostForPeriodRounded {
            get {
                return this.CostForPeriod != null ? (decimal)Math.Round(this.CostForPeriod.Value) : (decimal?)null;
            }
        }

        public decimal? CorrectedCostForPeriod { get; set; }

        public decimal? CorrectedCostForPeriodRounded
        {
            get
            {             
                return this.CorrectedCostForPeriod != null ? (decimal)Math.Round(this.CorrectedCostForPeriod.Value) : (decimal?)null;
            }
        }

        public decimal? PreviouslyInvoicedPeriod { get; set; }

        public decimal? PreviouslyInvoicedPeriodRounded
        {
            get
            {
                return this.PreviouslyInvoicedPeriod != null ? (decimal)Math.Round(this.PreviouslyInvoicedPeriod.Value) : (decimal?)null;
            }
        }


        public string Note { get; set; }

        public bool IsInvoiceAble { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// Stores in CostForPeriod the share of costpryear that falls in the invoice period, after
        /// clamping the period to this item's FromDate and ToDate. A ToDate of DateTime.MinValue
        /// means open-ended, and a null costpryear leaves CostForPeriod null.
        /// </summary>
        public void CalculatePeriodCost(DateTime InvoiceDateFrom, DateTime InvoiceDateTo, decimal percentageshareforcustomer, decimal? costpryear, int monthsInPeriod)
        {
            var percentagefactor = decimal.One;
            //reduced by percentage paid by other than this customer?
            DateTime fromforcalculation;
            DateTime toforcalculation;
            if (this.FromDate.Date > InvoiceDateFrom.Date)
            {
                fromforcalculation = FromDate;
            }
            else
            {
                fromforcalculation = InvoiceDateFrom;
            }



            toforcalculation = InvoiceDateTo;
            if (ToDate != DateTime.MinValue)
            {
                if (ToDate.Date < InvoiceDateTo.Date)
                {
                    toforcalculation = ToDate;
                }
            }
            // Only a share strictly between 0 and 100 reduces the cost; 0, 100 or any value out of
            // range charges the full amount.
            if (percentageshareforcustomer > 0 && percentageshareforcustomer < 100)
            {
                percentagefactor = percentageshareforcustomer / 100;
            }
            // An item that starts after the period ends, or ends before it starts, costs nothing.
            if (FromDate.Date > InvoiceDateTo.Date)
            {                
                CostForPeriod = 0;
                return;
            }
            if (ToDate != DateTime.MinValue)
            {
                if (ToDate.Date < InvoiceDateFrom.Date)
                {                    
                    CostForPeriod = 0;
                    return;
                }
            }
            // When the item covers only part of the period, days are counted on a 30/360 basis.
            // Every month counts 30 days, the start counts from its day minus one, and an end on
            // the last day of its month counts as day 30. For a period of 1 January to 31 March
            // and an item from 15 February, fra is 14, til is 30 and one month lies between, so 30
            // - 14 + 30 = 46 days. At 36000 a year that gives 4600 before the share factor, and
            // monthsInPeriod is not used here.
            if (fromforcalculation.Date > InvoiceDateFrom.Date || toforcalculation.Date < InvoiceDateTo.Date)
            {
                int fra = fromforcalculation.Day - 1 ;
                int til = toforcalculation.Day;
                int til2 = toforcalculation.Day;
                DateTime slutbolig = new DateTime(toforcalculation.Year, toforcalculation.Month, 1).AddMonths(1).AddDays(-1);
                if (til2 == slutbolig.Day)
                {
                    til = 30;
                }
                decimal teller = (((toforcalculation.Year - fromforcalculation.Year) * 12 + toforcalculation.Month - fromforcalculation.Month)*30) - fra + til;
                decimal? periodpercentage = percentagefactor * costpryear;
                decimal costForPeriod = teller/360;           
                CostForPeriod = costForPeriod*periodpercentage;
                return;

            }
            // A fully covered period is charged by whole months: 3 months at 36000 a year gives 3
            // × 3000 = 9000, times the share factor.
            var costForPeriodTmp = monthsInPeriod * (costpryear / 12) * percentagefactor;
            CostForPeriod = costForPeriodTmp;
            return;

        }
        /// <summary>
        /// Fills only a FromDate or ToDate that is still DateTime.MinValue, and only from a
        /// contract date that is itself set; dates already on the item are kept.
        /// </summary>
        public void SetDates(DateTime contractRentStartDate, DateTime contractRentEndDate)
        {
            if (!contractRentStartDate.Equals(DateTime.MinValue))
            {
                if (FromDate.Equals(DateTime.MinValue))
                {
                    FromDate = contractRentStartDate;
                }
            }
            if (!contractRentEndDate.Equals(DateTime.MinValue))
            {
                if (ToDate.Equals(DateTime.MinValue))
                {
                    ToDate = contractRentEndDate;
                }
            }            
        }

        /// <summary>
        /// Keys are property names of this class, every value is an empty string, and a new
        /// dictionary is built on each call.
        /// </summary>
        public static System.Collections.Generic.Dictionary<string, string> IncludeInCheckForChangesFromLog()
        {
            return new System.Collections.Generic.Dictionary<string, string>() 
            { 
                { "CostPrYear", "" },
                { "CostPrMonth", "" },
                { "CostPrUnit", "" },
                { "CostPrArea", "" },
                { "CostCategory", "" },
                { "CostArticle", "" },
                { "CostService", "" },
                { "CostAccount", "" },
                { "CostCenter", "" },
                { "CostOrg", "" },
                { "ProjectCode", "" },
                { "CostItemDetailDescription", "" },
                { "CostForPeriod", "" }            
            };
        }
        /// <summary>
        /// Each non-empty filter must equal the item's value exactly and an empty filter is
        /// ignored, so all-empty arguments accept every item. costCategory is parsed with
        /// Convert.ToInt32, so a non-numeric value throws, and an item without a category fails any
        /// category filter. The code filters compare against the getters, including values derived
        /// from the category.
        /// </summary>
        public bool IsCostItemMeetingFilterConditions(
            string costArticle, string costCategory, string projectCode, 
            string costAccount, string costCenter, string costService,
            string costOrg)
        {
            if (!string.IsNullOrEmpty(costArticle) && this.CostArticle != costArticle)
                return false;
            if (!string.IsNullOrEmpty(costCategory) && this.CostCategory != System.Convert.ToInt32(costCategory))
                return false;
            if (!string.IsNullOrEmpty(projectCode) && this.ProjectCode != projectCode)
                return false;
            if (!string.IsNullOrEmpty(costAccount) && this.CostAccount != costAccount)
                return false;
            if (!string.IsNullOrEmpty(costCenter) && this.CostCenter != costCenter)
                return false;
            if (!string.IsNullOrEmpty(costService) && this.CostService != costService)
                return false;
            if (!string.IsNullOrEmpty(costOrg) && this.CostOrg != costOrg)
                return false;

            return true;
        }

        #endregion
    }
}
