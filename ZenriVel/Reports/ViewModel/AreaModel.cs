/*
 * One leased object of a contract, as read by AreaAndContractSummaryData. ContractId links it to
 * ContractSummaryModel rows, and AreaType holds codes such as PROBLDROM.
 */
namespace ZenriVel.Reports.ViewModel
{
    public class AreaModel
    {
        public string AreaType { get; set; }
        public string PropertyCode { get; set; }
        public string PropertyName { get; set; }
        public string PropertyCostCenter { get; set; }
        public string PropertyRegion { get; set; }
        public string BuildingCode { get; set; }
        public string BuildingName { get; set; }
        public string ContractId { get; set; }
    }
}
