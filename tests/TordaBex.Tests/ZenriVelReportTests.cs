/*
 * Checks ZenriVel's code-built reports by rendering them or reading their data. Printed exports a
 * report to a temporary PDF, pulls the shown strings out of it and deletes the file; the
 * change-log and invoice-summary tests give it hand-built rows from Change or a summary list. The
 * lease test instead seeds a lease type and a lease with Root inside an open licence session. It
 * reads the report's DataSet directly and removes the seeded rows in finally, even when an
 * assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DevExpress.XtraReports.UI;
using ZenriVel.Model.Contracts;
using ZenriVel.Model.Reports;
using ZenriVel.Reports;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// ZenriVel's code-built reports: the change log lists and the invoice summary that
    /// InvoiceSummaryReport shows at its foot; the list of leases not invoiced (LRAP_NOTINVOICED),
    /// on the database stand-in.
    /// </summary>
    public class ZenriVelReportTests
    {
        private static string Printed(XtraReport report)
        {
            string path = Path.GetTempFileName();
            try
            {
                report.ExportToPdf(path);
                // The lines the PDF shows (its text strings; a tab prints as spaces).
                string pdf = File.ReadAllText(path, System.Text.Encoding.GetEncoding(28591));
                // The header check makes a failed export fail here, instead of returning empty
                // text that only the later Contains checks would reject.
                Assert.StartsWith("%PDF-", pdf);
                // Each match's first group is one printed string; the non-greedy .*? stops at the
                // first ") '", so neighbouring strings on one line stay separate.
                return string.Join("\n", System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<System.Text.RegularExpressions.Match>(System.Text.RegularExpressions.Regex.Matches(pdf, @"\((.*?)\) '")), m => m.Groups[1].Value));
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Only the contract and the two values vary; customer, user and time are the same for
        /// every row, so one time check covers both rows.
        /// </summary>
        private static ChangedLeaseContractItemForReport Change(string contract, string oldValue, string newValue)
        {
            return new ChangedLeaseContractItemForReport
            {
                ContractId = contract,
                CustomerName = "Hansen AS",
                OldValue = oldValue,
                NewValue = newValue,
                ChangesPerformedBy = "KARI",
                TimeOfChange = new DateTime(2026, 3, 4, 10, 15, 0),
            };
        }

        [Fact]
        public void ChangeLogListPrintsEveryChangeAndTheChosenParameters()
        {
            var changes = new List<ChangedLeaseContractItemForReport> { Change("K-100", "1000", "1200"), Change("K-200", "Ja", "Nei") };
            var parameters = new List<ReportParameter> { new ReportParameter { Name = "Fra dato", Value = "01.01.2026" }, new ReportParameter { Name = "Kostnadstype", Value = "" } };

            string text = Printed(new ChangeLogFormattedList(changes, parameters));

            Assert.Contains("Fra dato: 01.01.2026", text);
            // A parameter with an empty value is expected to be left out altogether, name
            // included.
            Assert.DoesNotContain("Kostnadstype", text);
            Assert.Contains("K-100", text);
            Assert.Contains("1200", text);
            Assert.Contains("K-200", text);
            Assert.Contains("04.03.2026 10:15", text);
        }

        [Fact]
        public void InvoiceSummaryPrintsOneLinePerOrganisationWithItsTotal()
        {
            var summary = new List<ReportInvoiceSummary>
            {
                new ReportInvoiceSummary { EcoOrgName = "Drift Nord", NoOfInvoices = 3, TotalInvoiceAmount = 1500, NoOfCredits = 1, TotalCreditAmount = -250.5 },
            };
            var report = new InvoiceSummarySubReport();
            report.DataSource = summary;

            string text = Printed(report);

            Assert.Contains("Drift Nord", text);
            // The expected total is 1500 + -250.5 = 1249.5, formatted with "n2" in the test's own
            // culture, so it matches whatever separators the report prints.
            Assert.Contains((1249.5).ToString("n2"), text);
            // 3 invoices + 1 credit = 4; the spaces around it keep a 4 inside another number from
            // counting.
            Assert.Contains(" 4 ", text);
        }

        /// <summary>
        /// Of the periods 4 and 5 asked for, a quarterly lease with no invoice is listed only for
        /// period 4: it has four periods a year.
        /// </summary>
        [Fact]
        public void LeaseNotInvoicedListsOnlyThePeriodsOfTheLeasesTerm()
        {
            using (BehindLicence.Open("FENRIVIO"))
            {
                string type = DatabaseStandIn.NewKey("T");
                int lease = DatabaseStandIn.NewNumber();
                // The keys from NewKey and NewNumber are put straight into the SQL text, both here
                // and in the cleanup.
                ReportAdminClicksTests.Root("insert into leatype (lea_type, description) values ('" + type + "', 'Utleie');" +
                    "insert into lealease (lealease_id, lease_ident, description, lea_type, leafreq_type) values (" + lease + ", 'K" + lease + "', 'Kontor', '" + type + "', 'M3');");
                try
                {
                    var report = new LeaseNotInvoiced(new Dictionary<string, string> { { "lea_type", type }, { "aar_fra", "2026" }, { "aar_til", "2026" }, { "periode_fra", "4" }, { "periode_til", "5" } });

                    // The periods come from the report's first data table, so this check does not
                    // depend on how the report is laid out.
                    var periods = System.Linq.Enumerable.Select(System.Linq.Enumerable.Cast<System.Data.DataRow>(report.DSData.Tables[0].Rows), r => Convert.ToInt32(r["period"]));
                    Assert.Equal(new[] { 4 }, periods);
                }
                finally
                {
                    // The lease is deleted before the type it refers to.
                    ReportAdminClicksTests.Root("delete from lealease where lealease_id = " + lease + "; delete from leatype where lea_type = '" + type + "';");
                }
            }
        }
    }
}
