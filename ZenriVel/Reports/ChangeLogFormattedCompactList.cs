namespace ZenriVel.Reports
{
    using System.Collections.Generic;
    using ZenriVel.Model.Contracts;
    using ZenriVel.Model.Reports;

    /// <summary>
    /// The change list on portrait pages with fewer columns. The items shorten their table,
    /// field and description texts themselves (ChangedLeaseContractItemForReport.CompactReport,
    /// set by the history the caller made).
    /// </summary>
    public class ChangeLogFormattedCompactList : ChangeLogFormattedList
    {
        private static readonly string[][] CompactColumns =
        {
            new[] { "ContractId", "Kontraktsnummer", "ContractId" },
            new[] { "TableContainingChanges", "Endret i", "TableContainingChanges" },
            new[] { "FieldContainingChanges", "Felt", "FieldContainingChanges" },
            new[] { "OldValue", "Gammel verdi", "OldValue" },
            new[] { "NewValue", "Ny verdi", "NewValue" },
            new[] { "TimeOfChange", "Tidspunkt", "TimeOfChange", "{0:dd.MM.yyyy}" },
        };

        public ChangeLogFormattedCompactList(List<ChangedLeaseContractItemForReport> changes, List<ReportParameter> repparams)
            : base(changes, repparams, CompactColumns)
        {
        }
    }
}
