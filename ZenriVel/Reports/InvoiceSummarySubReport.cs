namespace ZenriVel.Reports
{
    using DevExpress.XtraReports.UI;

    /// <summary>
    /// The summary at the foot of InvoiceSummaryReport: one line per cost organisation (a
    /// ReportInvoiceSummary of the DataSource list) with the number and amount of invoices,
    /// credit notes and corrections, and their totals. The labels are named after the fields,
    /// so the report's localization can set the captions.
    /// </summary>
    public class InvoiceSummarySubReport : XtraReport
    {
        private static readonly string[][] SummaryColumns =
        {
            new[] { "EcoOrgName", "Org.", "EcoOrgName" },
            new[] { "NoOfInvoices", "Ant. fakturaer", "NoOfInvoices" },
            new[] { "TotalInvoiceAmount", "Fakturert", "TotalInvoiceAmount", "{0:n2}" },
            new[] { "NoOfCredits", "Ant. kreditnotaer", "NoOfCredits" },
            new[] { "TotalCreditAmount", "Kreditert", "TotalCreditAmount", "{0:n2}" },
            new[] { "NofOfCorrections", "Ant. korreksjoner", "NofOfCorrections" },
            new[] { "TotalCorrectionAmount", "Korrigert", "TotalCorrectionAmount", "{0:n2}" },
            new[] { "TotalNoOfInvoices", "Ant. totalt", "TotalNoOfInvoices" },
            new[] { "TotalAmount", "Totalt", "TotalAmount", "{0:n2}" },
        };

        public InvoiceSummarySubReport()
        {
            float width = PageWidth - Margins.Left - Margins.Right;
            ReportHeaderBand header = new ReportHeaderBand();
            ListReportLayout.AddColumns(header, SummaryColumns, 0, width, false);
            Bands.Add(header);
            DetailBand detail = new DetailBand();
            ListReportLayout.AddColumns(detail, SummaryColumns, 0, width, true);
            Bands.Add(detail);
        }
    }
}
