/*
 * Shows incurred additional costs in a grid. The title follows the language suffix, the grid is
 * sized and its saved layout restored, and it is then bound to the ContractSummaryList of
 * IncurredAdditionalCostsData before its columns are set up from field info.
 */
namespace ZenriVel.Reports.View
{
    using System.Collections.Generic;

    public class IncurredAdditionalCostsReportForm : LeaseReportBaseForm
    {
        public IncurredAdditionalCostsReportForm(Dictionary<string, string> parameters)
        {
            base.Text = FDVLib.cStartData.LangSuffix == "en" ? "Incurred additional costs" : "Påløpte kostnader for tilleggskostnader";
            base.ReportName = "INCURREDADDITIONALCOSTS";
            ((DevExpress.XtraGrid.Views.Grid.GridView)base.ReportGrid.MainView).BestFitColumns();
            this.RestoreGridLayout();
            Reports.Data.IncurredAdditionalCostsData data = new Reports.Data.IncurredAdditionalCostsData(parameters);
            base.ReportGrid.DataSource = data.ContractSummaryList;
            this.SetGridColumnsForFieldInfoList((DevExpress.XtraGrid.Views.Base.ColumnView)base.ReportGrid.MainView);
        }
    }
}
