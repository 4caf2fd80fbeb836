/*
 * Computes one lease contract's share of a property's yearly costs. Each amount is derived lazily
 * from the linked PropertySettlement and the contract's own figures, then kept in its backing
 * field. The chain runs from incurred amounts per cost group to their sum, then admin overhead,
 * then a calculated amount minus what is already accounted, and finally the settlement amount with
 * manual adjustments. PropertySettlement, Year, SettlementRule, the percentages and the areas must
 * be set before the first read of any derived amount, because later changes do not reach values
 * already computed. Building and land-property links are loaded from the database by lease id on
 * first use.
 */
using System;
using System.Collections.Generic;
using RentalModule.Database;

namespace RentalModule.Model.Settlement
{
    public class ContractSettlement:IComparable
    {
        #region IComparable
        /// <summary>
        /// Orders by LeaseIdent with a culture-sensitive string comparison; a null argument sorts
        /// before this one, and an object that is not a ContractSettlement compares as equal.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj == null) return 1;
            
            ContractSettlement otherContractSettlement = obj as ContractSettlement;
            if (otherContractSettlement != null)
            {
                return this.LeaseIdent.CompareTo(otherContractSettlement.LeaseIdent);
            }
            else
            {
                return 0;
            }

        }
        #endregion
        #region Fields

        /// <summary>
        /// Backing fields for derived values: null means not yet computed. Assigning null through a
        /// setter makes the next read recompute that value, while values already derived from it
        /// stay as they were.
        /// </summary>
        private double? customerPercentage;
        private double? rentalArea;
        private DateTime? rentalStartDate;
        private DateTime? rentalEndDate;
        private decimal? areaPercentage;
        private decimal? incurredAmountForProperty;
        private decimal? incurredAmountForBuilding;
        private decimal? incurredAmountForLandProperty;
        private decimal? administrationAmount;
        private decimal? calculatedSettlementAmount;
        private decimal? settlementAmount;
        private List<BuildingForContract> buildingsForContract;
        private List<LandProperyForContract> landPropertiesForContract;

        #endregion
        #region Properties

        /// <summary>
        /// Holds the property-level totals and settings that the derived amounts read; it must be
        /// set before any of them, PeriodPercentage or the admin check is read, since they
        /// dereference it.
        /// </summary>
        public PropertySettlement PropertySettlement { get; set; }
        /// <summary>
        /// Lease id used to load the contract's buildings and land properties.
        /// </summary>
        public int LealeaseId { get; set; }
        public string LeaseIdent { get; set; }
        public int CustomerId { get; set; }
        public string CustomerName { get; set; }
        /// <summary>
        /// Admin overhead as a whole-number percentage of IncurredAmountSum.
        /// </summary>
        public double AddminAddCostPercentage { get; set; }
        public int CostType { get; set; }
        public string CostTypeName { get; set; }
        /// <summary>
        /// Raw customer share as a whole-number percentage, for example 25 for a quarter.
        /// </summary>
        public double? CustomerPercentageNumber { get; set; }
        /// <summary>
        /// Customer percentage (rate)
        /// </summary>
        public double? CustomerPercentage
        {
            get
            {
                // Converts the raw percentage to a fraction on first read: null or 100 gives 1,
                // and 25 gives 0.25. The result multiplies the incurred amounts under both rules.
                if (customerPercentage == null)
                {
                    if (CustomerPercentageNumber == null)
                    {
                        customerPercentage = 1;
                    }
                    else if (CustomerPercentageNumber == 100)
                    {
                        customerPercentage = 1;
                    }
                    else
                    {
                        customerPercentage = CustomerPercentageNumber / 100;
                    }

                }
                return customerPercentage;
            }
            set { customerPercentage = value; }
        }
        /// <summary>
        /// Leie areal
        /// </summary>
        public double RentalArea
        {
            get
            {
                // Defaults to the building area plus the property area, for example 120 + 30 =
                // 150, fixed at first read; a value that has been set is used as it stands.
                if (rentalArea == null)
                {
                    rentalArea = RentalAreaForBuildings + RentalAreaForProperties;
                }
                if (rentalArea != null)
                {
                    return (double)rentalArea;
                }
                else
                {
                    return 0;
                }
            }
            set { rentalArea = value; }
        }
        /// <summary>
        /// Inputs to the default RentalArea, read only once.
        /// </summary>
        public double RentalAreaForBuildings { get; set; }
        public double RentalAreaForProperties { get; set; }
        /// <summary>
        /// Avtaltap Bta
        /// </summary>
        public double TotalBTAForBuildings { get; set; }
        /// <summary>
        /// Avtalt bta
        /// </summary>
        public double BTAForProperty { get; set; }
        /// <summary>
        /// Calendar year of the settlement; RentalEndDate falls back to 31 December of this year.
        /// </summary>
        public int Year { get; set; }
        /// <summary>
        /// Leie tilgjengelig fra dato
        /// </summary>
        public DateTime? RentalStartDate
        {
            get
            {
                // A start date that has been set explicitly takes precedence; otherwise the
                // contract's start date is used, which may be null.
                if (rentalStartDate != null)
                {
                    return rentalStartDate;
                }
                else
                {
                    return ContractRentalStartDate;
                }
            }
            set { rentalStartDate = value; }
        }
        /// <summary>
        /// Leie tilgjengelig til og med dato
        /// </summary>
        public DateTime? RentalEndDate
        {
            get
            {
                // Falls back from the set end date to the contract's end date and then to 31
                // December of Year, so this getter never returns null.
                if (rentalEndDate != null)
                {
                    return rentalEndDate;
                }
                else if (ContractRentalEndDate != null)
                {
                    return ContractRentalEndDate;
                }
                else
                {
                    return new DateTime(this.Year, 12, 31);
                }
            }
            set { rentalEndDate = value; }
        }
        /// <summary>
        /// Contract dates used when no rental dates are set explicitly.
        /// </summary>
        public DateTime? ContractRentalStartDate { get; set; }
        public DateTime? ContractRentalEndDate { get; set; }
        public string RentalPeriodText
        {
            get
            {
                // A missing date leaves its side of the dash empty; the date format follows the
                // current culture.
                return (RentalStartDate != null ? RentalStartDate.Value.ToShortDateString() : "") + " - " + (RentalEndDate != null ? RentalEndDate.Value.ToShortDateString() : "");
            }
        }

        public double PeriodPercentage
        {
            get
            {
                // Share of the accounting year covered by the rental, counting both end days: 184
                // rented days in a 365-day year give 184/365 ≈ 0.504. The year length comes from
                // PropertySettlement.AccountingYear, so leap years count 366 days, while the
                // default end date uses this object's Year. A null start date gives 0.
                if (RentalStartDate != null && RentalEndDate != null)
                {
                    DateTime firstOfYear = new DateTime(this.PropertySettlement.AccountingYear, 1, 1);
                    double daysInYear =
                        (new DateTime(this.PropertySettlement.AccountingYear, 12, 31) - firstOfYear).TotalDays + 1;
                    return ((RentalEndDate.Value - RentalStartDate.Value).TotalDays + 1) / daysInYear;
                }
                else
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Utgiftsført / Periodisert beløp
        /// </summary>
        public decimal AccountedAmount { get; set; }
        public decimal? AreaPercentage
        {
            get
            {
                // Fraction of floor area rented, not a percentage. The building BTA is the divisor
                // when positive, otherwise the property BTA when non-zero, for example 150 / 600 =
                // 0.25; with neither it is 0.
                if (areaPercentage == null)
                {
                    if (TotalBTAForBuildings > 0)
                    {
                        areaPercentage = (decimal)RentalArea / (decimal)TotalBTAForBuildings;
                    }
                    else if (TotalBTAForBuildings == 0 && BTAForProperty != 0)
                    {
                        areaPercentage = (decimal)RentalArea / (decimal)BTAForProperty;
                    }

                    if (areaPercentage == null)
                    {
                        areaPercentage = 0;
                    }
                    
                }
                return areaPercentage;
            }
            set { areaPercentage = value; }
        }
        public decimal? IncurredAmountForProperty
        {
            get
            {
                if (incurredAmountForProperty == null)
                {
                    // Rule "P" takes the fixed property percentage, for example 10,000 × 40/100 ×
                    // 0.5 period × 1 customer share = 2,000. Rule "A" uses AreaPercentage in place
                    // of the percentage, and any other rule, including null, gives 0.
                    if (SettlementRule=="P")
                    {
                        incurredAmountForProperty = (this.PropertySettlement.IncurredAmountForProperty)*((decimal) SettlementPctProperty/(decimal) 100)*(decimal) PeriodPercentage*(decimal) CustomerPercentage.Value;
                    } else
                    if (SettlementRule == "A")
                    {
                        incurredAmountForProperty = (this.PropertySettlement.IncurredAmountForProperty * AreaPercentage)*(decimal)PeriodPercentage*(decimal)CustomerPercentage.Value;
                    }
                    else
                    {
                        incurredAmountForProperty = 0;
                    }
                    
                }
                return incurredAmountForProperty;
            }
            set { incurredAmountForProperty=value; }
        }
        public decimal? IncurredAmountForBuilding
        {
            get
            {
                if (incurredAmountForBuilding == null)
                {
                    // Under rule "P" the base is the property's whole building total when
                    // SettleAllForProperty is set; otherwise it is only the cost rows for this
                    // contract's buildings, which triggers loading BuildingsForContract.
                    if (SettlementRule == "P")
                    {
                        decimal contractBuildingIncurredAmount = 0;
                        if (this.PropertySettlement.SettleAllForProperty)
                        {
                            contractBuildingIncurredAmount = this.PropertySettlement.IncurredAmountForBuildings;
                        }
                        else
                        {
                            contractBuildingIncurredAmount =
                                this.PropertySettlement.IncurredBuildingAmountForContract(BuildingsForContract);
                        }
                        incurredAmountForBuilding = contractBuildingIncurredAmount *
                                                    ((decimal) SettlementPctBuilding/(decimal) 100)*(decimal) PeriodPercentage*(decimal) CustomerPercentage.Value;
                    }
                    else if (SettlementRule == "A")
                    {
                        // Rule "A" always uses the whole building total, scaled by AreaPercentage,
                        // the period share and the customer share.
                        incurredAmountForBuilding = (this.PropertySettlement.IncurredAmountForBuildings*AreaPercentage)*(decimal) PeriodPercentage*(decimal) CustomerPercentage.Value;
                    }
                    else
                    {
                        incurredAmountForBuilding = 0;
                    }
                    
                }
                return incurredAmountForBuilding;

            }
            set { incurredAmountForBuilding = value; }
        }
        public decimal? IncurredAmountForLandProperty
        {
            get
            {
                if (incurredAmountForLandProperty == null)
                {
                    // Same pattern as the building amount, using the land-property totals,
                    // SettlementPctLandProperty and LandPropertiesForContract.
                    if (SettlementRule == "P")
                    {
                        decimal contractLandPropertiesIncurredAmount = 0;
                        if (this.PropertySettlement.SettleAllForProperty)
                        {
                            contractLandPropertiesIncurredAmount =
                                this.PropertySettlement.IncurredAmountForLandProperties;
                        }
                        else
                        {
                            contractLandPropertiesIncurredAmount =
                                this.PropertySettlement.IncurredLandPropertyAmountForContract(LandPropertiesForContract);
                        }
                        incurredAmountForLandProperty = contractLandPropertiesIncurredAmount *
                                                        ((decimal) SettlementPctLandProperty/(decimal) 100)*(decimal) PeriodPercentage*(decimal)CustomerPercentage.Value;
                    }
                    else if (SettlementRule == "A")
                    {
                        incurredAmountForLandProperty = (this.PropertySettlement.IncurredAmountForLandProperties*AreaPercentage)*(decimal)PeriodPercentage*(decimal)CustomerPercentage.Value;
                    }
                    else
                    {
                        incurredAmountForLandProperty = 0;
                    }
                    
                }
                return incurredAmountForLandProperty;
            }
            set { incurredAmountForLandProperty = value; }
        }
        public decimal IncurredAmountSum
        {
            get
            {
                // Not cached, so it reflects the three amounts as currently stored; a null amount
                // counts as zero.
                return
                    (IncurredAmountForProperty ?? decimal.Zero) +
                    (IncurredAmountForBuilding ?? decimal.Zero) +
                    (IncurredAmountForLandProperty ?? decimal.Zero);
            }
        }
        public decimal? AdministrationAmount
        {
            get
            {
                if (administrationAmount == null)
                {
                    // Overhead is added only when the property has an admin account: for example,
                    // a sum of 2,000 at 5 percent gives 100. Otherwise it is 0.
                    if (this.PropertySettlement.UseAdminCost)
                    {
                        administrationAmount = IncurredAmountSum*
                                               ((decimal) AddminAddCostPercentage/(decimal) 100);
                    }
                    else
                    {
                        administrationAmount = 0;
                    }
                }
                return administrationAmount;
            }
            set { administrationAmount = value; }
        }
        public decimal? CalculatedSettlementAmount
        {
            get
            {
                if (calculatedSettlementAmount == null)
                {
                    // Incurred sum plus overhead minus what is already accounted, for example
                    // 2,000 + 100 − 1,500 = 600; a null AdministrationAmount makes the result
                    // null.
                    calculatedSettlementAmount = IncurredAmountSum + AdministrationAmount -
                                                 AccountedAmount;
                }
                return calculatedSettlementAmount;

            }
            set { calculatedSettlementAmount = value; }
        }
        /// <summary>
        /// Manual amounts added on top of the calculated amount in SettlementAmount.
        /// </summary>
        public decimal ContractAdjustmentAmount { get; set; }
        public decimal ReclassificationAmount { get; set; }
        public decimal? SettlementAmount
        {
            get
            {
                if (settlementAmount == null)
                {
                    // Adds the manual contract adjustment and the reclassification to the
                    // calculated amount, treating a null calculated amount as zero: 600 + 50 − 20
                    // = 630.
                    settlementAmount = (CalculatedSettlementAmount ?? decimal.Zero) + ContractAdjustmentAmount +
                                       ReclassificationAmount;
                }
                return settlementAmount;

            }
            set { settlementAmount = value; }
        }

        public int SettlementId { get; set; }

        public int SettlementDetailId { get; set; }

        /// <summary>
        /// Pålegth på kostpris
        /// </summary>
        public int? AddCostId { get; set; }
        /// <summary>
        /// Pålegg på administrasjon
        /// </summary>
        public int? AdminAddCostId { get; set; }

        public string Note { get; set; }
        public string CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public string ModifiedBy { get; set; }
        public DateTime? ModifiedDate { get; set; }
        /// <summary>
        /// Selects the distribution rule: "P" for fixed percentages, "A" for leased area; anything
        /// else yields zero incurred amounts.
        /// </summary>
        public string SettlementRule { get; set; }
        public string SettlementRuleDescription
        {
            get
            {
                if (SettlementRule == "P")
                {
                    // The text follows the current language suffix: English only for "en" and
                    // Norwegian otherwise; an unknown rule gives an empty string.
                    if (FDVLib.cStartData.LangSuffix == "en")
                        return "Distribution based on percentage";
                    else
                        return "Fordeling basert på fast prosentsats";
                }
                else if (SettlementRule == "A")
                {
                    if (FDVLib.cStartData.LangSuffix == "en")
                        return "Distribution based on lease area";
                    else
                        return "Fordeling basert på leid areal";
                }
                return "";
            }
        }
        /// <summary>
        /// Whole-number percentages used only under rule "P" and divided by 100 before use.
        /// </summary>
        public double SettlementPctProperty { get; set; }
        public double SettlementPctBuilding { get; set; }
        public double SettlementPctLandProperty { get; set; }

        public List<BuildingForContract> BuildingsForContract
        {
            get
            {
                // Loaded by LealeaseId on first read, so that id must be set first; the list is
                // kept and never reloaded.
                if (buildingsForContract == null)
                {
                    buildingsForContract =
                        ContractSettlementDatabaseHandler.Instance.BuildingsForContract(this.LealeaseId);
                }
                return buildingsForContract;
            }
        }
        public List<LandProperyForContract> LandPropertiesForContract
        {
            get
            {
                // Same one-time load by LealeaseId, for land properties.
                if (landPropertiesForContract == null)
                {
                    landPropertiesForContract =
                        ContractSettlementDatabaseHandler.Instance.LandPropertiesForContract(LealeaseId);
                }
                return landPropertiesForContract;
            }
        }
        #endregion
        #region Methods

        #endregion
    }
}
