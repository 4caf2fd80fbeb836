/*
 * Shows contract status in a grid, with an English or Norwegian title chosen by the language
 * suffix. It is bound to the same AreaAndContractSummaryList source as the area and contract
 * summary form; only the title and ReportName differ.
 */
namespace ZenriVel.Reports.View
{
    using System.Collections.Generic;

    public class ContractStatusReport : LeaseReportBaseForm
    {
        public ContractStatusReport(Dictionary<string, string> parameters)
        {
            base.Text = FDVLib.cStartData.LangSuffix == "en" ? "Summary of the contracts status" : "Oversikt over kontrakters status";
            base.ReportName = "CONTRACTSTATUS";
            ((DevExpress.XtraGrid.Views.Grid.GridView)base.ReportGrid.MainView).BestFitColumns();
            this.RestoreGridLayout();
            Reports.Data.AreaAndContractSummaryData data = new Reports.Data.AreaAndContractSummaryData(parameters);
            base.ReportGrid.DataSource = data.AreaAndContractSummaryList;
            this.SetGridColumnsForFieldInfoList((DevExpress.XtraGrid.Views.Base.ColumnView)base.ReportGrid.MainView);
        }
    }
}
