/*
 * Adds an additional-cost row id to the shared other-cost item fields.
 */
using System.Data.SqlTypes;
using RaldaFen.LeasingContract;

namespace RaldaFen.LeasingContract
{
    public class LeaseAdditionalCost : LeaseOtherCostItem
    {
        public int LeaseAddID { set; get; }
    }
}
