/*
 * Adds a LeaseSubID to OtherCostItem; contracts keep these in Fradrag.
 */
using Documents;
using System.ComponentModel.DataAnnotations;

namespace RentalModule.Model.Contracts
{
    public class Deduction : OtherCostItem
    {
        public int LeaseSubID { get; set; }
    }
}
