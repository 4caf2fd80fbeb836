/*
 * Pairs a land property code with a contract id for matching land-property costs.
 */
namespace RentalModule.Model.Settlement
{
    public class LandProperyForContract
    {


        #region Properties

        public string LandPropertyCode { get; set; }
        public int ContractId { get; set; }
        #endregion
        #region Methods


        #endregion

    }
}
