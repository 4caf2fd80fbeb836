/*
 * Shows invoice lines in a grid, titled in English when the language suffix is "en" and in
 * Norwegian otherwise, and bound to InvoiceLinesData built from the report parameters.
 */
namespace ZenriVel.Reports.View
{
    using System.Collections.Generic;

    public class InvoiceLineForm : LeaseReportBaseForm
    {
        public InvoiceLineForm(Dictionary<string, string> parameters)
        {
            base.Text = FDVLib.cStartData.LangSuffix == "en" ? "Invoice Lines" : "Fakturagrunnlagslinjer";
            base.ReportName = "INVOICELINES";
            ((DevExpress.XtraGrid.Views.Grid.GridView)base.ReportGrid.MainView).BestFitColumns();
            this.RestoreGridLayout();
            Reports.Data.InvoiceLinesData data = new Reports.Data.InvoiceLinesData(parameters);
            base.ReportGrid.DataSource = data.InvoiceLines;
            this.SetGridColumnsForFieldInfoList((DevExpress.XtraGrid.Views.Base.ColumnView)base.ReportGrid.MainView);
        }
    }
}
