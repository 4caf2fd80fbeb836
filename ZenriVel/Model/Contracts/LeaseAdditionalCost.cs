namespace ZenriVel.Model.Contracts
{
    /// <summary>
    /// Additional cost line of a lease contract, costed the same way as any other extra cost.
    /// </summary>
    public class LeaseAdditionalCost : LeaseOtherCostItem
    {
        /// <summary>
        /// Key used to fetch this cost's rows from the additional-cost log.
        /// </summary>
        public int LeaseAddID { get; set; }
    }
}
