/*
 * A report row for one incurred additional cost of a contract, with its customer and cost type,
 * and the amount shown in currency format.
 */
namespace ZenriVel.Reports.ViewModel
{
    public class IncurredCostsModel
    {
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string ContractId { get; set; }
        public string ContractDescription { get; set; }
        [System.ComponentModel.DataAnnotations.DisplayFormat(DataFormatString = "c")]
        public decimal IncurredAdditionalCosts { get; set; }
        public string CostTypeDescription { get; set; }
    }
}
