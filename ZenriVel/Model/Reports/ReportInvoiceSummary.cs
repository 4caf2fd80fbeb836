/*
 * Sums invoice, credit and correction counts and amounts per organisation for a report;
 * ReportParameter holds a name and value pair.
 */
using ZenriVel.Model.Invoices;

namespace ZenriVel.Model.Reports
{
    public class ReportInvoiceSummary
    {
        public string EcoOrgName { get; set; }
        public int NoOfInvoices { get; set; }
        public double TotalInvoiceAmount { get; set; }
        public int NoOfCredits { get; set; }
        public double TotalCreditAmount { get; set; }
        public int NofOfCorrections { get; set; }
        public double TotalCorrectionAmount { get; set; }
        public int TotalNoOfInvoices { get { return NoOfInvoices + NoOfCredits + NofOfCorrections; } }
        /// <summary>
        /// Adds all three amounts as stored, so invoices of 1000 with credits stored as -200 give
        /// 800.
        /// </summary>
        public double TotalAmount { get { return TotalInvoiceAmount + TotalCreditAmount + TotalCorrectionAmount; } }
    }

    public class ReportParameter
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
