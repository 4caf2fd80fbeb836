namespace ZenriVel.Reports
{
    using System.Collections.Generic;
    using DevExpress.XtraReports.UI;
    using ZenriVel.Model.Contracts;
    using ZenriVel.Model.Reports;

    /// <summary>
    /// The change log as one list of changes over all contracts, one line per change, in the
    /// order the caller gives (newest first within each contract), on landscape pages.
    /// </summary>
    public class ChangeLogFormattedList : XtraReport
    {
        private static readonly string[][] ListColumns =
        {
            new[] { "ContractId", "Kontraktsnummer", "ContractId" },
            new[] { "CustomerName", "Kundenavn", "CustomerName" },
            new[] { "TableContainingChanges", "Endret i", "TableContainingChanges" },
            new[] { "FieldContainingChanges", "Felt", "FieldContainingChanges" },
            new[] { "Description", "Beskrivelse", "Description" },
            new[] { "OldValue", "Gammel verdi", "OldValue" },
            new[] { "NewValue", "Ny verdi", "NewValue" },
            new[] { "ChangesPerformedBy", "Endret av", "ChangesPerformedBy" },
            new[] { "TimeOfChange", "Tidspunkt for endring", "TimeOfChange", "{0:dd.MM.yyyy HH:mm}" },
        };

        public ChangeLogFormattedList(List<ChangedLeaseContractItemForReport> changes, List<ReportParameter> repparams)
            : this(changes, repparams, ListColumns)
        {
            Landscape = true;
        }

        /// <summary>
        /// The report over the given columns; the compact list passes fewer.
        /// </summary>
        protected ChangeLogFormattedList(List<ChangedLeaseContractItemForReport> changes, List<ReportParameter> repparams, string[][] columns)
        {
            PaperKind = System.Drawing.Printing.PaperKind.A4;
            float width = PageWidth - Margins.Left - Margins.Right;
            Name = "Endringslogg";
            DataSource = changes;
            Bands.Add(ListReportLayout.Header("Endringslogg", repparams, width));
            PageHeaderBand pageHeader = new PageHeaderBand();
            ListReportLayout.AddColumns(pageHeader, columns, 0, width, false);
            Bands.Add(pageHeader);
            DetailBand detail = new DetailBand();
            ListReportLayout.AddColumns(detail, columns, 0, width, true);
            Bands.Add(detail);
        }
    }
}
