using ZenriVel.Reports.Data;
using System.Collections.Generic;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using FDVLib;

namespace ZenriVel.Reports.View
{
    /// <summary>
    /// Skjemaet som inneholder oversikt over kontraktens leietakere, og avgiftene som gjelder for de. Brukt i en av rapportene.
    /// </summary>
    public class ContractSummaryReportForm : LeaseReportBaseForm
    {
        public ContractSummaryReportForm(Dictionary<string, string> parameters) 
        {
            Text = cStartData.LangSuffix == "en" ? "Summary of customers, contracts and additional costs" : "Oversikt over leietakere, kontrakter og tilleggskostnader";
            ReportName = "CONTRACTSUMMARY";

            ((DevExpress.XtraGrid.Views.Grid.GridView)ReportGrid.MainView).BestFitColumns();

            // ReportName must already be set at this point, since both the layout lookup and the
            // column settings are keyed by it.
            RestoreGridLayout();
            var data = new ContractSummaryData(parameters);
            ReportGrid.DataSource = data.ContractSummaryList;
            SetGridColumnsForFieldInfoList((ColumnView)ReportGrid.MainView);
        }
    }
}
