/*
 * Holds the property-level side of a settlement, which each ContractSettlement reads to share
 * costs out to contracts. Totals for the property, its buildings and its land properties are plain
 * values set by the caller. The detailed cost rows, the settled amount and the accounted amount
 * are loaded from the database on first read and then kept. The two per-contract methods filter
 * the cost rows down to the buildings or land properties a contract lists and sum them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RentalModule.Database;


namespace RentalModule.Model.Settlement
{
    public class PropertySettlement
    {
        #region Fields

        private decimal? settlementAmount;      
        private List<ManagementCost> incurredForBuildings;
        private List<ManagementCost> incurredForLandProperties;

        private decimal? accountedForProperty;
        #endregion

        #region Properties

        public int SettlementId { get; set; }
        public string ProCode { get; set; }
        public string ProName { get; set; }
        public string Account { get; set; }
        public string AccountName { get; set; }
        public string SettlementAccount { get; set; }
        public string SettlementAccountName { get; set; }
        public string AdminAccount { get; set; }
        public string AdminAccountName { get; set; }
        public bool SettlementApproved { get; set; }
        public DateTime? SettlementApprovedDate { get; set; }
        public string SettlementApprovedBy { get; set; }
        public bool SettleAllForProperty { get; set; }
        /// <summary>
        /// Admin overhead applies only when an admin account is set; otherwise
        /// ContractSettlement.AdministrationAmount is zero.
        /// </summary>
        public bool UseAdminCost
        {
            get
            {
                if (string.IsNullOrEmpty(AdminAccount)) return false;
                return true;

            }
        }
        public decimal IncurredAmountForProperty { get; set; }
        public decimal? SettlementAmount
        {
            get
            {
                // The first read loads the settled amount through ResetSettlementAmount; setting
                // null makes the next read load it again.
                if (settlementAmount == null)
                {
                    ResetSettlementAmount();
                }
                return settlementAmount;
                
            }
            set { settlementAmount = value; }
        }
        /// <summary>
        /// Selects which cost rows the two incurred lists load, so it must be set before either
        /// list is first read; later changes do not reload them.
        /// </summary>
        public List<int> ManagementCostIds { get; set; }
        public List<ManagementCost> IncurredForBuildings
        {
            get
            {
                if (incurredForBuildings == null)
                {
                    incurredForBuildings = PropertySettlementDatabaseHandler.Instance.IncurredForBuildings(ManagementCostIds);
                }
                return incurredForBuildings;

            }
        }
        public List<ManagementCost> IncurredForLandProperties
        {
            get
            {
                if (incurredForLandProperties == null)
                {
                    incurredForLandProperties = PropertySettlementDatabaseHandler.Instance.IncurredForLandProperties(ManagementCostIds);
                }
                return incurredForLandProperties;

            }
        }

        public int AccountingYear { get; set; }
        public int AccountingMonth { get; set; }

        /// <summary>
        /// Loaded once from the database for this settlement; assigning null forces a reload on the
        /// next read.
        /// </summary>
        public decimal? AccountedForProperty
        {
            get
            {
                if (accountedForProperty == null)
                {
                    accountedForProperty = PropertySettlementDatabaseHandler.Instance.GetAccountedForProperty(this);
                }
                return accountedForProperty;
            }
            set { accountedForProperty = value; }
        }

        /// <summary>
        /// Used whole by contracts under the area rule, and under the percentage rule when
        /// SettleAllForProperty is set; otherwise the per-contract methods below are used.
        /// </summary>
        public decimal IncurredAmountForBuildings { get; set; }
        public decimal IncurredAmountForLandProperties { get; set; }

        public string CostOrgCode { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public string ModifiedBy { get; set; }
        public DateTime ModifiedDate { get; set; }
        #endregion
        #region Methods

        /// <summary>
        /// Called lazily by SettlementAmount, and also callable directly to refresh the value from
        /// the database.
        /// </summary>
        public void ResetSettlementAmount()
        {
            settlementAmount = PropertySettlementDatabaseHandler.Instance.GetSettledForProperty(this);
        }
        /// <summary>
        /// Calculates incurred amount for all buildings listed for a particular rental contract.
        /// </summary>
        public decimal IncurredBuildingAmountForContract(List<BuildingForContract> buildingsForContract)
        {
            // Returns zero when the contract lists no buildings or the property has no building
            // cost rows.
            if (buildingsForContract != null && buildingsForContract.Count > 0 && IncurredForBuildings != null && IncurredForBuildings.Count > 0)
            {
                // Joins cost rows to the contract's buildings by code, sums per building, then
                // adds the sums. For example, rows B1 100 and 50 plus B2 30, with only B1 listed,
                // give 150. A building listed twice for the contract is joined twice and counted
                // twice.
                var retVal = 
                    (from incurred in IncurredForBuildings
                        join buildings in buildingsForContract on incurred.ProBldCode equals buildings.BuildingCostCode
                        group incurred by new {incurred.ProBldCode}
                        into amounts
                        select new {incamount = amounts.Sum(a => a.IncurredAmount)}).ToList().Sum(t => t.incamount);
                return retVal.ToString() != "" ? Convert.ToDecimal(retVal.ToString()) : 0;
            }
            return 0;
        }

        /// <summary>
        /// Calculates incurred amount for all land properties listed for a particular rental contract.
        /// </summary>
        public decimal IncurredLandPropertyAmountForContract(List<LandProperyForContract> landPropertiesForContract)
        {
            // Gives the same zero result when either the contract's land properties or the land
            // cost rows are missing or empty.
            if (landPropertiesForContract != null && landPropertiesForContract.Count > 0 && IncurredForLandProperties != null && IncurredForLandProperties.Count > 0)
            {
                // Same join, group and sum as for buildings, matching ProLandCode to
                // LandPropertyCode.
                var retVal =
                    (from incurred in IncurredForLandProperties
                     join buildings in landPropertiesForContract on incurred.ProLandCode equals buildings.LandPropertyCode
                     group incurred by new { incurred.ProLandCode }
                         into amounts
                         select new { incamount = amounts.Sum(a => a.IncurredAmount) }).ToList().Sum(t => t.incamount);
                return retVal.ToString() != "" ? Convert.ToDecimal(retVal.ToString()) : 0;
            }
            return 0;
        }

        #endregion
    }
}
