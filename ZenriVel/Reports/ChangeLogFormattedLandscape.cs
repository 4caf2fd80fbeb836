namespace ZenriVel.Reports
{
    using System.Collections.Generic;
    using ZenriVel.Model.Contracts.ChangeLogItems;
    using ZenriVel.Model.Reports;

    /// <summary>
    /// The formatted change log on landscape pages, which give the columns more room.
    /// </summary>
    public class ChangeLogFormattedLandscape : ChangeLogFormatted
    {
        public ChangeLogFormattedLandscape(List<ContractForReport> contracts, List<ReportParameter> repparams)
            : base(contracts, repparams)
        {
        }

        protected override void SetLayout()
        {
            base.SetLayout();
            Landscape = true;
            PageWidth = 1100;
            PageHeight = 850;
        }
    }
}
