/*
 * Plain settlement data holders: an amount booked on an account under a code, and a building cost
 * code paired with a contract id.
 */
using System.ComponentModel.DataAnnotations;
using RentalModule.Model.Contracts;

namespace RentalModule.Model.Settlement
{
	public class Accounted
	{
        public string ProCode { get; set; }
        public string Account { get; set; }
        public decimal AccountedAmount { get; set; }
    }

    public class BuildingForContract
    {
        public string BuildingCostCode { get; set; }
        public int ContractId { get; set; }
    }

}
