/*
 * Shows the area and contract summary in a grid, titled in English when the language suffix is
 * "en" and in Norwegian otherwise, and bound to AreaAndContractSummaryData built from the report
 * parameters.
 */
namespace ZenriVel.Reports.View
{
    using System.Collections.Generic;

    public class AreaAndContractSummaryReportForm : LeaseReportBaseForm
    {
        public AreaAndContractSummaryReportForm(Dictionary<string, string> parameters)
        {
            base.Text = FDVLib.cStartData.LangSuffix == "en" ? "Summary for incomes and costs for areas" : "Oversikt over inntekter og kostnader for arealer";
            base.ReportName = "AREAANDCONTRACTSUMMARY";
            ((DevExpress.XtraGrid.Views.Grid.GridView)base.ReportGrid.MainView).BestFitColumns();
            this.RestoreGridLayout();
            Reports.Data.AreaAndContractSummaryData data = new Reports.Data.AreaAndContractSummaryData(parameters);
            base.ReportGrid.DataSource = data.AreaAndContractSummaryList;
            this.SetGridColumnsForFieldInfoList((DevExpress.XtraGrid.Views.Base.ColumnView)base.ReportGrid.MainView);
        }
    }
}
