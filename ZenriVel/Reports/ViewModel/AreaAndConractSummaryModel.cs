/*
 * A flat report row that combines a leased area's code, type, name, cost center and region with
 * its contract, its customer, and its yearly rental and additional costs.
 */
namespace ZenriVel.Reports.ViewModel
{
    public class AreaAndConractSummaryModel
    { 
        public string AreaCode { get; set; }
        public string AreaType { get; set; }
        public string AreaName { get; set; }
        public string AreaCostCenter { get; set; }
        public string AreaRegion { get; set; }
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string ContractId { get; set; }
        public string ContractDescription { get; set; }
        public decimal RentalCosts { get; set; }
        public decimal AdditionalCosts { get; set; }
        
    }
}
