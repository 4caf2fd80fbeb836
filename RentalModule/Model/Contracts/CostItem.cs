/*
 * Holds one cost line of a rental contract for display and invoicing, and works out how much of
 * its yearly cost falls into an invoice period. Setting CostCategory looks up a LeaAddType and
 * copies its service, center, org and VAT codes into the DerivedFromCostCategory properties. The
 * matching public properties return an explicitly set value and fall back to those derived values.
 * CalculatePeriodCost writes CostForPeriod, which CostForPeriodInvoiceView shows unless
 * CorrectedCostForPeriod is set, and the Rounded properties round these values.
 * CalculatePeriodCost reads FromDate and ToDate, so dates filled by SetDates change its result
 * only if SetDates runs first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using FDVLib;
using RentalModule.Database;

namespace RentalModule.Model.Contracts
{
    /// <summary>
    /// Cost line whose accounting codes can come from two sources: a value set directly, or a value
    /// derived from the chosen cost category.
    /// </summary>
    public class CostItem 
    {
        [Display(Order = -1)]
        [Editable(false)]
        public Int32 LealeaseId { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public RentalContract LeaseContract { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<decimal> CostPrYear { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<decimal> CostPrMonth { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<decimal> CostPrUnit { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<decimal> CostPrArea { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<Double> Area { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Double NoOfUnits { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public String CostAddDescription { get; set; }

        [Display(Name = "Kostnadstype", Order = 18)]
        [Editable(false)]
        public String CostCategoryDescription { get; set; }
        
        private Int32? _CostCategory;
        /// <summary>
        /// Setting a category copies its codes and description into the derived properties and
        /// CostCategoryDescription. Setting null only clears the stored value; the derived values
        /// stay as they were.
        /// </summary>
        [Display(Name = "Kostnadstype", Order = 19)]
        [Editable(false)]
        public Int32? CostCategory
        {
            get
            {
                return _CostCategory;
            }
            set
            {
                _CostCategory = value;
                if (value == null)
                    return;
                // An unknown or negative code still returns an object, with only its ID set, so
                // the derived properties become null rather than throwing.
                var category = LeaAddType.GetLeaAddTypeForCode(value.Value);
                this.CostServiceDerivedFromCostCategory = category.CostService;
                this.CostCenterDerivedFromCostCategory = category.CostCenter;
                this.CostOrgDerivedFromCostCategory = category.CostOrg;
                this.InvVatCodeDerivedFromCostCategory = category.InvVatCode;
                this.CostCategoryDescription = category.Description;
            }
        }

        [Display(Name = "Varenummer", Order = 20)]
        [Editable(false)]
        public String CostArticle { get; set; }

        #region Cost property with underlying article property

        [Display(Name = "Varenummer", Order = 21)]
        [Editable(false)]
        public String CostArticleDescription { get; set; }
        #endregion

        [Display(Name = "Kostra", Order = 28)]
        [Editable(false)]
        public String CostServiceDescription { get; set; }
        
        private String _costService;
        [Display(Name = "Kostra", Order = 29)]
        [Editable(false)]
        public String CostService
        {
            // A value that was set directly wins; a null or empty string falls back to the
            // category-derived code, so assigning "" restores the derived value.
            get
            {
                if (!string.IsNullOrEmpty(this._costService))
                {
                    return _costService;
                }
                return this.CostServiceDerivedFromCostCategory;
            }
            set
            {
                _costService = value;
            }
        }

        [Display(Order = -1)]
        [Editable(false)]
        public String CostServiceDerivedFromCostCategory { get; set; }

        [Display(Name = "Konto", Order = 24)]
        [Editable(false)]
        public String CostAccountDescription { get; set; }

        [Display(Name = "Konto", Order = 25)]
        [Editable(false)]
        public String CostAccount { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public String CostOrgDerivedFromCostCategory { get; set; }

        private String _costOrg;
        [Display(Name = "Ansvar", Order = 23)]
        [Editable(false)]
        public String CostOrg {
            // Same fallback as CostService: an explicit non-empty value overrides
            // CostOrgDerivedFromCostCategory.
            get
            {
                if (!string.IsNullOrEmpty(this._costOrg))
                {
                    return _costOrg;
                }
                return this.CostOrgDerivedFromCostCategory;
            }
            set
            {
                _costOrg = value;
            }
        }
        [Display(Name = "Ansvar", Order = 22)]
        [Editable(false)]
        public String CostOrgDescription { get; set; }

        [Display(Name = "Kostsenter", Order = 26)]
        [Editable(false)]
        public String CostCenterDescription { get; set; }

        private String _costCenter;
        [Display(Name = "Kostsenter", Order = 27)]
        [Editable(false)]
        public String CostCenter
        {
            // Same fallback rule: an empty or null explicit value yields
            // CostCenterDerivedFromCostCategory.
            get
            {
                if (!string.IsNullOrEmpty(this._costCenter))
                {
                    return _costCenter;
                }
                return this.CostCenterDerivedFromCostCategory;
            }
            set
            {
                _costCenter = value;
            }
        }

        [Display(Order = -1)]
        [Editable(false)]
        public String CostCenterDerivedFromCostCategory { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public String ProjectCode { get; set; }

        private String _invVatCode;
        [Display(Name = "MVA-kode", Order = -1)]
        [Editable(false)]
        public String InvVatCode
        {
            // Same fallback rule: an empty or null explicit value yields
            // InvVatCodeDerivedFromCostCategory.
            get
            {
                if (!string.IsNullOrEmpty(this._invVatCode))
                {
                    return _invVatCode;
                }
                return this.InvVatCodeDerivedFromCostCategory;
                
            }
            set
            {
                _invVatCode = value;
            }
        }

        [Display(Order = -1)]
        [Editable(false)]
        public String InvVatCodeDerivedFromCostCategory { get; set; }

        DateTime? fromDate;
        [Display(Name = "Fra dato", Order = 31)]
        [Editable(false)]
        public DateTime? FromDate
        {
            get
            {
                return fromDate;
            }
            set
            {
                fromDate = value;
            }
        }

        DateTime? toDate;
        [Display(Name = "Til dato", Order = 32)]
        [Editable(false)]
        public DateTime? ToDate {
            get
            {
                return toDate;
            }
            set
            {
                toDate = value;
            }
        }

        [Display(Order = -1)]
        [Editable(false)]
        public Int32? SeasonStartDay { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Int32? SeasonStartMonth { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Int32? SeasonEndDay { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Int32? SeasonEndMonth { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public string CostItemAddDescription
        {
            // Dates appear only when both are present and not DateTime.MinValue, formatted with
            // the current culture's short date. For example, a description followed by " - " and
            // each date.
            get
            {
                if (FromDate != null && FromDate != DateTime.MinValue && ToDate != null && ToDate != DateTime.MinValue)
                    return CostCategoryDescription + " - " + FromDate.Value.ToShortDateString() + " - " + ToDate.Value.ToShortDateString();
                else
                    return CostCategoryDescription;
            }
        }

        [Display(Name = "Kostnadsbeskrivelse", Order = 33)]
        [Editable(false)]
        public string CostItemDescription { get; set; }

        [Display(Name = "Beskrivelse", Order = 1)]
        [Editable(false)]
        public string CostItemDetailDescription { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<DateTime> CreatedDate { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public string CreatedBy { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<DateTime> ModifiedDate { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<DateTime> LoggedDate { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public string LoggedBy { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public string ModifiedBy { get; set; }

        [Display(Name = "Beløp for perioden", Order = 30)]
        [Editable(false)]
        [DisplayFormat(DataFormatString = "n2")]
        public Nullable<decimal> CostForPeriodInvoiceView
        {
            // A corrected amount, when present, replaces the calculated one, so invoices show the
            // correction even if CostForPeriod is recalculated.
            get
            {
                if (CorrectedCostForPeriod != null)
                {
                    return CorrectedCostForPeriod;
                }
                else
                {
                    return CostForPeriod;
                }
            }
        }

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<decimal> CostForPeriodInvoiceViewRounded
        {
            get
            {
                if (CostForPeriodInvoiceView != null)
                {
                    // Math.Round on a decimal rounds midpoints to the even neighbour, so 2.5
                    // becomes 2 and 3.5 becomes 4; the other Rounded properties behave the same
                    // way.
                    return Math.Round((decimal)CostForPeriodInvoiceView);
                }
                else
                {
                    return null;
                }
            }
        }

        

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<decimal> CostForPeriod { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<decimal> CostForPeriodRounded { 
            get 
            {
                if (CostForPeriod != null)
                {
                    return Math.Round((decimal)CostForPeriod);
                }
                else
                {
                    return null;
                }
            }
        }

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<decimal> CorrectedCostForPeriod { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<decimal> CorrectedCostForPeriodRounded {
            get
            {
                if (CorrectedCostForPeriod != null)
                {
                    return Math.Round((decimal)CorrectedCostForPeriod);
                }
                else
                {
                    return null;
                }
            }
        }

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<decimal> PreviouslyInvoicedPeriod { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public Nullable<decimal> PreviouslyInvoicedPeriodRounded
        {
            get
            {
                if (PreviouslyInvoicedPeriod != null)
                {
                    return Math.Round((decimal)PreviouslyInvoicedPeriod);
                }
                else
                {
                    return null;
                }
            }
        }

        [Display(Order = -1)]
        [Editable(false)]
        public string Note { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public bool IsInvoiceAble { get; set; }

        /// <summary>
        /// Sets CostForPeriod to the customer's share of costpryear for the part of the invoice
        /// period the item covers. An item that covers the whole period gets monthsInPeriod
        /// twelfths of the yearly cost. An item that covers only part of it is priced with 30-day
        /// months over a 360-day year. A null costpryear makes the result null.
        /// </summary>
        public void CalculatePeriodCost(DateTime InvoiceDateFrom, DateTime InvoiceDateTo, decimal percentageshareforcustomer, Nullable<decimal> costpryear, int monthsInPeriod)
        {
            decimal percentageCalc= 1, share;

            DateTime TimeFromDate = InvoiceDateFrom;

            DateTime TimeToDate = InvoiceDateTo;

            // Clamps the working interval to the invoice period. A ToDate of DateTime.MinValue
            // counts as open-ended, as does a null ToDate.
            if (FromDate != null && FromDate.Value.Date > InvoiceDateFrom.Date)
            {
                TimeFromDate = FromDate.Value;
            }
            if (ToDate != null && ToDate != DateTime.MinValue && ToDate.Value.Date < InvoiceDateTo.Date)
            {
                TimeToDate = ToDate.Value;
            }

            // Only a percentage strictly between 0 and 100 reduces the share. Zero, negative, 100
            // or more all leave the share at 1, so the customer pays the full amount. Example: 25
            // gives 0.25.
            if (percentageshareforcustomer > 0 &  percentageshareforcustomer<100)
            {
                percentageCalc = (percentageshareforcustomer / 100);
            }

            share = percentageCalc;

            #region Check for valid cost items within the interval
            // An item that starts after the period ends or ends before it starts costs 0 and skips
            // the calculation below.
            if (FromDate != null && FromDate.Value.Date > InvoiceDateTo.Date)
            {
                CostForPeriod = 0;
                return;
            }

            if (ToDate != null && ToDate != DateTime.MinValue && ToDate.Value.Date < InvoiceDateFrom.Date)
            {
                CostForPeriod = 0;
                return;
            }
            #endregion

            int datediff;

            /* Checks if the interval is inside the period */
            if (TimeFromDate.Date > InvoiceDateFrom.Date || TimeToDate.Date < InvoiceDateTo.Date)
            {
                int days = TimeFromDate.Day-1;

                int timetodateday = TimeToDate.Day;

                // A working end date on the last day of its month counts as day 30, so February 28
                // or December 31 both close a whole 30-day month.
                if (TimeToDate.Day == new DateTime(TimeToDate.Year, TimeToDate.Month,1).AddMonths(1).AddDays(-1).Day)
                {
                    timetodateday = 30;
                }

                // Counts 30-day months between the clamped dates, minus the days before the start
                // day and plus the end day. Example: invoice period Jan 1 to Dec 31, FromDate Mar
                // 15, no ToDate gives 30*(12-3) - 14 + 30 = 286 days. With costpryear 12000 and
                // share 1, the cost is 12000*286/360 ≈ 9533.33.
                datediff = 30 * (12 * (TimeToDate.Year - TimeFromDate.Year) + TimeToDate.Month - TimeFromDate.Month) - days + timetodateday;//Just divide by 30 days in each month extra...

                var CPY = share * costpryear;

                decimal res = 360;
                CostForPeriod = CPY*(datediff / res);
            }
            else
            {
                // This branch ignores the dates and trusts monthsInPeriod from the caller.
                // Example: 3 months, costpryear 12000 and share 0.25 give 3*1000*0.25 = 750.
                var TotalTime = (decimal)monthsInPeriod;

                var CPY = costpryear / 12;

                var periodCost = TotalTime * CPY;

                CostForPeriod = share * periodCost;
            }
        }

        /// <summary>
        /// Fills FromDate or ToDate from the contract only when the contract date is not
        /// DateTime.MinValue and the item's own date currently holds DateTime.MinValue. A null date
        /// compares unequal to MinValue and is left as it is.
        /// </summary>
        public void SetDates(DateTime contractRentStartDate, DateTime contractRentEndDate)
        {
            if (!contractRentStartDate.Equals(DateTime.MinValue))
            {
                if (this.FromDate.Equals(DateTime.MinValue))
                {
                    this.FromDate = contractRentStartDate;
                }
            }
            if (!contractRentEndDate.Equals(DateTime.MinValue))
            {
                if (this.ToDate.Equals(DateTime.MinValue))
                {
                    this.ToDate = contractRentEndDate;
                }
            }
        }

        /// <summary>
        /// Returns a new dictionary on each call, keyed by property names of this class with empty
        /// values, so a caller can change it without affecting other callers.
        /// </summary>
        public static Dictionary<String, String> IncludeInCheckForChangesFromLog()
        {
            var IncludeInCheckForChanges = new Dictionary<String, String>() {  
                {"CostPrYear",""},
               {"CostPrMonth",""},
               {"CostPrUnit",""},
               {"CostPrArea",""},
               {"CostCategory",""},
               {"CostArticle",""},
               {"CostService",""},
               {"CostAccount",""},
               {"CostCenter",""},
               {"CostOrg",""},
               {"ProjectCode",""},
               {"CostItemDetailDescription",""},
               {"CostForPeriod",""},
            };
            return IncludeInCheckForChanges;

        }

        /// <summary>
        /// Checks if the costtype meets all the filter conditions
        /// </summary>
        /// <param name="costArticle">article number to filter by</param>
        /// <param name="costCategory">Costcategory (custom custcategory list in RentalModule) to filter by</param>
        /// <param name="projectCode">Project code</param>
        /// <param name="costAccount">costAccount</param>
        /// <param name="costCenter"> costCenter</param>
        /// <param name="costService">costService (kostra) to filter by </param>
        /// <param name="costOrg">costResposibillity to filter by  </param>
        /// <returns>true if the costtype is meeting all the conditions</returns>
        public bool IsCostItemMeetingFilterConditions(string costArticle, string costCategory, string projectCode, string costAccount, string costCenter, string costService, string costOrg) {
            // Each filter applies only when it is non-empty, and any mismatch returns false at
            // once. String comparisons are ordinal and case-sensitive.
            if (!string.IsNullOrEmpty(costArticle) && this.CostArticle != costArticle)
            {
                return false;
            }
            // The category filter is parsed with Convert.ToInt32, so non-numeric text throws. An
            // item with a null CostCategory never equals a given category.
            if (!string.IsNullOrEmpty(costCategory) && this.CostCategory != Convert.ToInt32(costCategory))
            {
                return false;
            }
            if (!string.IsNullOrEmpty(projectCode) && this.ProjectCode != projectCode)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(costAccount) && this.CostAccount != costAccount)
            {
                return false;
            }
            // These checks use the fallback getters, so a filter can match a code that was derived
            // from the category and never set directly.
            if (!string.IsNullOrEmpty(costCenter) && this.CostCenter != costCenter)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(costService) && this.CostService != costService)
            {
                return false;
            }

            if (!string.IsNullOrEmpty(costOrg) && this.CostOrg != costOrg)
            {
                return false;
            }  

            return true;

        }    
    }

}
