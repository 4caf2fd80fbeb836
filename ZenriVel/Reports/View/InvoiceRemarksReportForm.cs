/*
 * Shows remarks on invoices in a grid bound to InvoiceRemarksData built from the parameters, with
 * the title chosen by the language suffix.
 */
namespace ZenriVel.Reports.View
{
    using System.Collections.Generic;

    internal class InvoiceRemarksReportForm : LeaseReportBaseForm
    {
        public InvoiceRemarksReportForm(Dictionary<string, string> parameters)
        {
            base.Text = FDVLib.cStartData.LangSuffix == "en" ? "Remarks to invoices" : "Merknader til fakturaer";
            base.ReportName = "INVOICEREMARKS";
            // Unlike the other report forms, this one binds the data and sets up columns first,
            // then restores the layout and fits column widths last.
            Reports.Data.InvoiceRemarksData data = new Reports.Data.InvoiceRemarksData(parameters);
            base.ReportGrid.DataSource = data.InvoiceRemarks;
            this.SetGridColumnsForFieldInfoList((DevExpress.XtraGrid.Views.Base.ColumnView)base.ReportGrid.MainView);
            this.RestoreGridLayout();
            ((DevExpress.XtraGrid.Views.Grid.GridView)base.ReportGrid.MainView).BestFitColumns();
        }
    }
}
