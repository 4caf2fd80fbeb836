/*
 * A LeaseOtherCostItem that also carries a LeaseSubID.
 */
namespace RaldaFen.LeasingContract
{
    public class LeaseDeduction : LeaseOtherCostItem
    {
        #region Properties

        public int LeaseSubID { get; set; }

        #endregion
    }
}
