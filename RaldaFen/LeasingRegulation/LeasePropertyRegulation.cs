/*
 * Regulation item that also carries a property identifier, LeaseProID.
 */
namespace RaldaFen.LeasingRegulation
{
    public class LeasePropertyRegulation : LeaseRegulationItem
    {
        public int LeaseProID { get; set; }

    }
}
