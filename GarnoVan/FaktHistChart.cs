using System;
using System.Collections.Generic;
using System.Data;
using DevExpress.XtraCharts;
using ZenriVel.Model.Reports;
using FDVUserMessage;

namespace GarnoVan
{
    /// <summary>
    /// Fakturahistorikk: the invoiced amounts of last year and this year, from the invoice log
    /// (lealog), summed per invoicing period, one bar series per year, so the two years stand side
    /// by side. Without invoices (or database) the chart stays empty.
    /// </summary>
    public class FaktHistChart : ChartControl
    {
        public FaktHistChart()
        {
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SeriesTemplate.ArgumentDataMember = "period";
            this.SeriesTemplate.ValueDataMembers.Add("belop");
            this.SeriesDataMember = "aar";
            try
            {
                List<InvoiceRow> rows = new List<InvoiceRow>();
                InvoiceRow.FetchLeaseInvoicesForReportFromDatabase(true, false, false, false, "where year >= " + (DateTime.Now.Year - 1).ToString(), "0", false, rows, new List<InvoiceCostRow>());
                this.DataSource = SumPerPeriod(rows);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// One row per year and period (aar, period, belop) with the sum of the invoices' totals,
        /// credit notes included as they stand, ordered by year and period.
        /// </summary>
        public static DataTable SumPerPeriod(IEnumerable<InvoiceRow> rows)
        {
            DataTable dt_sum = new DataTable("fakthist");
            dt_sum.Columns.Add("aar", typeof(string));
            dt_sum.Columns.Add("period", typeof(int));
            dt_sum.Columns.Add("belop", typeof(decimal));
            dt_sum.PrimaryKey = new DataColumn[] { dt_sum.Columns["aar"], dt_sum.Columns["period"] };
            foreach (InvoiceRow row in rows)
            {
                DataRow dr = dt_sum.Rows.Find(new object[] { row.InvoicingYear.ToString(), row.InvoicingPeriod });
                if (dr == null)
                {
                    dt_sum.Rows.Add(row.InvoicingYear.ToString(), row.InvoicingPeriod, row.TotalInvoiceAmount);
                }
                else
                {
                    dr["belop"] = (decimal)dr["belop"] + row.TotalInvoiceAmount;
                }
            }
            dt_sum.DefaultView.Sort = "aar, period";
            return dt_sum.DefaultView.ToTable();
        }
    }
}
