/*
 * Builds the change log report for a list of contracts, printing one block per contract followed
 * by five nested lists. The constructor sets paper size through the overridable SetLayout, derives
 * the printable width, and then adds bands in print order. Each block starts with the page header,
 * then a detail band with contract captions and values. ChangeList then builds one detail report
 * per list, and each list takes its columns from one of the static column tables.
 */
namespace ZenriVel.Reports
{
    using System.Collections.Generic;
    using DevExpress.XtraReports.UI;
    using ZenriVel.Model.Contracts.ChangeLogItems;
    using ZenriVel.Model.Reports;

    /// <summary>
    /// The change log, one block per contract: the contract's own data, then its changes to the
    /// contract, its lease objects, its additional costs and its deductions, each under its own
    /// heading, and the credit notes made for it.
    /// </summary>
    public class ChangeLogFormatted : XtraReport
    {
        /// <summary>
        /// Each row holds a control name, a caption and a bound field, plus a fourth format string
        /// on date and time columns; one row gives one caption and one value.
        /// </summary>
        private static readonly string[][] ContractColumns =
        {
            new[] { "LeaseIdent", "Kontraktsnr.", "LeaseIdent" },
            new[] { "ContractDescription", "Beskrivelse", "Description" },
            new[] { "RentStartDate", "Leie fra og med", "RentStartDate", "{0:dd.MM.yyyy}" },
            new[] { "RentEndDate", "Leie til og med", "RentEndDate", "{0:dd.MM.yyyy}" },
            new[] { "LeaFreqTypeText", "Betalingstermin", "LeaFreqTypeText" },
        };

        /// <summary>
        /// Shared by all four change lists, so a column added here appears in each of them.
        /// </summary>
        private static readonly string[][] ChangeColumns =
        {
            new[] { "FieldContainingChanges", "Felt", "FieldContainingChanges" },
            new[] { "Description", "Beskrivelse", "Description" },
            new[] { "OldValue", "Gammel verdi", "OldValue" },
            new[] { "NewValue", "Ny verdi", "NewValue" },
            new[] { "ChangesPerformedBy", "Endret av", "ChangesPerformedBy" },
            new[] { "TimeOfChange", "Tidspunkt for endring", "TimeOfChange", "{0:dd.MM.yyyy HH:mm}" },
        };

        /// <summary>
        /// Used only for the CreditInvoices list, whose items expose InvoiceID, Description and the
        /// two dates.
        /// </summary>
        private static readonly string[][] CreditColumns =
        {
            new[] { "CreditInvoiceID", "Kreditnota", "InvoiceID" },
            new[] { "CreditDescription", "Beskrivelse", "Description" },
            new[] { "CreditInvoiceDateFrom", "Fra dato", "InvoiceDateFrom", "{0:dd.MM.yyyy}" },
            new[] { "CreditInvoiceDateTo", "Til dato", "InvoiceDateTo", "{0:dd.MM.yyyy}" },
        };

        public ChangeLogFormatted(List<ContractForReport> contracts, List<ReportParameter> repparams)
        {
            // SetLayout must run before the width is computed, because PageWidth follows the paper
            // kind and orientation it sets. As a virtual call from the constructor, it runs the
            // landscape override before that class's own constructor body.
            SetLayout();
            float width = PageWidth - Margins.Left - Margins.Right;
            Name = "Endringslogg";
            DataSource = contracts;
            Bands.Add(ListReportLayout.Header("Endringslogg", repparams, width));

            DetailBand detail = new DetailBand();
            ListReportLayout.AddColumns(detail, ContractColumns, 0, width, false);
            // The same columns are added twice, with false at y 0 as in the list headers and true
            // at y 20 as in the list details.
            ListReportLayout.AddColumns(detail, ContractColumns, 20, width, true);
            XRLabel createdLabel = ListReportLayout.Label("CreatedText", null, 0, 40, width, 18);
            createdLabel.DataBindings.Add(new XRBinding("Text", null, "CreatedText"));
            detail.Controls.Add(createdLabel);
            // A height of 60 fits the rows at 0, 20 and 40, each 18 high.
            detail.HeightF = 60;
            Bands.Add(detail);

            // The order of these calls sets the print order; each first argument names the list
            // that the nested band binds to.
            Bands.Add(ChangeList("ContractChanges", "Endringer i kontrakten", ChangeColumns, width));
            Bands.Add(ChangeList("LeaseObjectChanges", "Endringer i leieobjekter", ChangeColumns, width));
            Bands.Add(ChangeList("AddCostChanges", "Endringer i tilleggskostnader", ChangeColumns, width));
            Bands.Add(ChangeList("DeductionChanges", "Endringer i fradrag", ChangeColumns, width));
            Bands.Add(ChangeList("CreditInvoices", "Kreditnotaer", CreditColumns, width));
        }

        /// <summary>
        /// Paper and orientation; the landscape version turns the page.
        /// </summary>
        protected virtual void SetLayout()
        {
            PaperKind = System.Drawing.Printing.PaperKind.A4;
        }

        /// <summary>
        /// A detail report over one of the contract's lists: a heading with the column captions,
        /// then one line per item.
        /// </summary>
        private static DetailReportBand ChangeList(string listName, string heading, string[][] columns, float width)
        {
            DetailReportBand list = new DetailReportBand();
            // The data member is resolved against the current contract, so each contract prints
            // only its own items.
            list.DataMember = listName;
            ReportHeaderBand header = new ReportHeaderBand();
            // Prefixing the list name keeps the control names distinct across the five lists.
            header.Controls.Add(ListReportLayout.Label("header" + listName, heading, 0, 0, width, 18));
            ListReportLayout.AddColumns(header, columns, 20, width, false);
            list.Bands.Add(header);
            DetailBand detail = new DetailBand();
            ListReportLayout.AddColumns(detail, columns, 0, width, true);
            list.Bands.Add(detail);
            return list;
        }
    }
}
