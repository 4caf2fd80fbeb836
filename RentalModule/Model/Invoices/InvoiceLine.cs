/*
 * Describes one invoice line as a CostItem extended with ids, customer, accrual period and
 * property-location columns. Each column carries a Display caption and order for generated views,
 * and most are marked read-only with Editable(false). PeriodRuleDescription and BuildingCostName
 * compute display text from stored values. AccountsForLineIsNotValid checks the accounting fields
 * against the switches in LeaseHelper to tell whether the line still lacks a required value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using RentalModule.Model.Contracts;
using FDVLib;

namespace RentalModule.Model.Invoices
{
    public class InvoiceLine : CostItem
    {
        [Display(Order = -1, Name = "Bilagsid")]
        [Editable(false)]
        public int InvoiceId { get; set; }

        [Display(Order = 18, Name = "Bilagslinjeid")]
        [Editable(false)]
        public int InvoiceLineId { get; set; }


        [Display(Order = -1)]
        [Editable(false)]
        public int LeaseDetId { get; set; }

        [Display(Order = -1)]
        [Editable(false)]
        public string LeaseDetType { get; set; }

        [Display(Order = 35, Name = "Kunde")]
        [Editable(false)]
        public string CustomerName { get; set; }

        [Display(Order = 35, Name = "Startdato for periodisering")]
        public DateTime? PeriodsStartDate { get; set; }

        [Display(Order = 36, Name = "Antall perioder")]
        public int? PeriodsNumber { get; set; }

        [Display(Order = -1, Name = "Skal periodiseres")]
        [Editable(false)]
        public string PeriodRule { get; set; }

        /// <summary>
        /// Name columns take even orders 2 to 16, and the matching code columns take odd orders 3
        /// to 17 with the same caption. Sorting by Order therefore puts each level's name just
        /// before its code, for example the Bygning name at 4 and its code at 5.
        /// </summary>
        [Display(Order = 2, Name = "Eiendom")]
        [Editable(false)]
        public string ProName { get; set; }

        [Display(Order = 4, Name = "Bygning")]
        [Editable(false)]
        public string ProBldName { get; set; }

        [Display(Order = 6, Name = "Etasje")]
        [Editable(false)]
        public string ProFloorName { get; set; }

        [Display(Order = 8, Name = "Leilighet")]
        [Editable(false)]
        public string ProFlatName { get; set; }

        [Display(Order = 10, Name = "Sone")]
        [Editable(false)]
        public string ProZoneName { get; set; }

        [Display(Order = 12, Name = "Rom")]
        [Editable(false)]
        public string ProRoomName { get; set; }

        [Display(Order = 14, Name = "Uteareal")]
        [Editable(false)]
        public string ProLandName { get; set; }

        [Display(Order = 16, Name = "Grunneiendom")]
        [Editable(false)]
        public string ProGroundName { get; set; }

        [Display(Order = 3, Name = "Eiendom")]
        [Editable(false)]
        public string ProCode { get; set; }

        [Display(Order = 5, Name = "Bygning")]
        [Editable(false)]
        public string ProBldCode { get; set; }

        [Display(Order = 7, Name = "Etasje")]
        [Editable(false)]
        public string ProFloorCode { get; set; }

        [Display(Order = 9, Name = "Leilighet")]
        [Editable(false)]
        public string ProFlatCode { get; set; }

        [Display(Order = 11, Name = "Sone")]
        [Editable(false)]
        public string ProZoneCode { get; set; }

        [Display(Order = 13, Name = "Rom")]
        [Editable(false)]
        public string ProRoomCode { get; set; }

        [Display(Order = 15, Name = "Uteareal")]
        [Editable(false)]
        public string ProLandCode { get; set; }

        [Display(Order = 17, Name = "Grunneiendom")]
        [Editable(false)]
        public string ProGroundCode { get; set; }

        [Display(Order = 37, Name = "Skal periodiseres")]
        [Editable(false)]
        public string PeriodRuleDescription
        {
            // A null PeriodRule counts as N, and only the exact string J gives Ja or Yes, so j or
            // any other value gives Nei or No. The Norwegian word is chosen only when
            // cStartData.LangSuffix equals no; every other suffix yields English.
            get { return (PeriodRule ?? "N") == "J" ? (cStartData.LangSuffix == "no" ? "Ja"  : "Yes") : (cStartData.LangSuffix == "no" ? "Nei" : "No"); }
        }

        [Display(Order = -1, Name = "Kostnadsbærende bygning")]
        [Editable(false)]
        public string BuildingCostCode { get; set; }

        private string buildingCostName;
        [Display(Order = 39, Name = "Kostnadsbærende bygning")]
        [Editable(false)]
        public string BuildingCostName
        {
            // Never returns null. With buildingCostName empty and AreaCostName set to Parkering it
            // returns Parkering, and with both empty it returns an empty string.
            get { return !String.IsNullOrEmpty(buildingCostName) ? buildingCostName : (!String.IsNullOrEmpty(AreaCostName) ? AreaCostName : ""); }
            set { buildingCostName = value; }
        }

        [Display(Order = -1, Name = "Utearealnavn")]
        [Editable(false)]
        public string AreaCostName { get; set; }

        [Display(Order = -1, Name = "Kostnadsbærende eiendom")]
        [Editable(false)]
        public string PropertyCostCode { get; set; }

        [Display(Order = 40, Name = "Kostnadsbærende eiendom")]
        [Editable(false)]
        public string PropertyCostName { get; set; }

        [Display(Order = -1)]
        public bool AccountsForLineIsNotValid
        {
            // Each rule applies only when its LeaseHelper switch is on, and the first required
            // field found missing returns true. With all switches off, or all required fields
            // filled, the result is false. CostCategory is compared with null only, while the
            // other fields also count an empty string as missing.
            get
            {
                if (LeaseHelper.InvoiceCostCategoryNotNull)    if (CostCategory == null)           { return true; }
                if (LeaseHelper.InvoiceArticleNotNull)         if (String.IsNullOrEmpty(CostArticle))     { return true; }
                if (LeaseHelper.InvoiceAccountNotNull)         if (String.IsNullOrEmpty(CostAccount))     { return true; }
                if (LeaseHelper.InvoiceCostCenterNotNull)      if (String.IsNullOrEmpty(CostCenter))      { return true; }
                if (LeaseHelper.InvoiceCostOrgNotNull)         if (String.IsNullOrEmpty(CostOrg))         { return true; }
                if (LeaseHelper.InvoiceServiceNotNull)         if (String.IsNullOrEmpty(CostService))     { return true; }
                if (LeaseHelper.InvoicePropertyCostCodeNotNull) if (String.IsNullOrEmpty(PropertyCostCode)) { return true; }
                if (LeaseHelper.InvoiceBuildingCostCodeNotNull) if (String.IsNullOrEmpty(BuildingCostCode)) { return true; }
                return false;
            }
        }
    }
}
