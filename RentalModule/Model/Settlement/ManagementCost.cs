/*
 * Holds one incurred management cost row: its property, building or land property, accounts,
 * amount and accounting period. PropertySettlement loads lists of these rows and sums
 * IncurredAmount per building or land property code.
 */
namespace RentalModule.Model.Settlement
{
    public class ManagementCost
    {

        #region Properties

        public string ProCode { get; set; }
        public string ProName { get; set; }
        public bool SettleAllForProperty { get; set; }
        /// <summary>
        /// PropertySettlement joins on this code against the contract's building cost codes.
        /// </summary>
        public string ProBldCode { get; set; }
        public string ProBldName { get; set; }
        /// <summary>
        /// Joined against the contract's land property codes.
        /// </summary>
        public string ProLandCode { get; set; }
        public string ProLandName { get; set; }
        public string CostOrgCode { get; set; }
        public string Account { get; set; }
        public string AccountName { get; set; }
        public string SettlementAccount { get; set; }
        public string SettlementAccountName { get; set; }
        /// <summary>
        /// Pålegg på administrasjon / overhead
        /// </summary>
        public string AdminAccount { get; set; }
        /// <summary>
        /// Pålegg på administrasjon / overhead
        /// </summary>
        public string AdminAccountName { get; set; }
        /// <summary>
        /// Summed per building or land property code when costs are settled per contract.
        /// </summary>
        public decimal IncurredAmount { get; set; }

        public int ManagementCostId { get; set; }

        public int AccountingYear { get; set; }

        public int AccountingMonth { get; set; }
        #endregion
        #region Methods


        #endregion

    }
}
