/*
 * Regulation item that also carries an additional-cost identifier, LeaseAddID.
 */
namespace RaldaFen.LeasingRegulation
{
    public class LeaseAdditionalCostRegulation : LeaseRegulationItem
    {
        public int LeaseAddID { get; set; }

    }
}
