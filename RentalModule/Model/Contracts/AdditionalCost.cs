using System;

namespace RentalModule.Model.Contracts
{
    /// <summary>
    /// Inherits every cost field from OtherCostItem and adds only the cost type ID.
    /// </summary>
    public class AdditionalCost:OtherCostItem
    {
        /// <summary>
        /// Used to determine LeaAddType for cost
        /// </summary>
        public Int32 LeaseAddID { get; set; }
    }
}
