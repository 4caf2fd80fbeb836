/*
 * A report row that pairs a contract and its customer with one invoice, identified by id, year and
 * period, plus that invoice's internal and external remarks, all held as strings.
 */
namespace ZenriVel.Reports.ViewModel
{
    public class InvoiceRemarkModel
    {
        public string CustomerId { get; set; }
        public string CustomerName { get; set; }
        public string ContractId { get; set; }
        public string ContractDescription { get; set; }
        public string ContractType { get; set; }
        public string InvoiceId { get; set; }
        public string InvoiceYear { get; set; }
        public string InvoicePeriod { get; set; }
        public string InvoicePeriodDescription { get; set; }
        public string InternalRemark { get; set; }
        public string ExternalRemark { get; set; }
    }
}
