/*
 * Checks three GarnoVan chart helpers: how the key-figure chart's view type is chosen, how invoice
 * rows are summed per year and period, and which limit values become constant lines on the trend
 * chart's Y axis.
 */
using System.Data;
using DevExpress.XtraCharts;
using GarnoVan;
using ZenriVel.Model.Reports;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// GarnoVan's charts written for the navigation bar and the condition form: the view of
    /// the key-figure chart, the sums of the invoice history and the limits of the trend chart.
    /// </summary>
    public class GarnoVanTests
    {
        [Fact]
        public void KpiChartViewIsTheNamedKindElseTheTypesDefaultElseBars()
        {
            // "line" names a view directly, "kpichart" falls back to the default "Spline" that is
            // passed in, and "kwh" with an empty default gives Bar.
            Assert.Equal(ViewType.Line, cJTKPIChart.ChartViewType("line", "Spline"));
            Assert.Equal(ViewType.Spline, cJTKPIChart.ChartViewType("kpichart", "Spline"));
            Assert.Equal(ViewType.Bar, cJTKPIChart.ChartViewType("kwh", ""));
        }

        [Fact]
        public void InvoiceHistorySumsPerYearAndPeriodInOrder()
        {
            var rows = new[]
            {
                new InvoiceRow { InvoicingYear = 2026, InvoicingPeriod = 2, TotalInvoiceAmount = 100m },
                new InvoiceRow { InvoicingYear = 2025, InvoicingPeriod = 2, TotalInvoiceAmount = 40m },
                new InvoiceRow { InvoicingYear = 2026, InvoicingPeriod = 2, TotalInvoiceAmount = -30m },
                new InvoiceRow { InvoicingYear = 2026, InvoicingPeriod = 1, TotalInvoiceAmount = 5m },
            };

            // The two 2026/2 rows (100 and -30) merge into 70, and the rows are ordered by year
            // and then by period. The year comes out as a string, the period as an int and the sum
            // as a decimal.
            DataTable sums = FaktHistChart.SumPerPeriod(rows);

            Assert.Equal(3, sums.Rows.Count);
            Assert.Equal(new object[] { "2025", 2, 40m }, sums.Rows[0].ItemArray);
            Assert.Equal(new object[] { "2026", 1, 5m }, sums.Rows[1].ItemArray);
            Assert.Equal(new object[] { "2026", 2, 70m }, sums.Rows[2].ItemArray);
        }

        [Fact]
        public void TrendChartDrawsOnlyNumericLimits()
        {
            var ds = new DataSet();
            ds.Tables.Add("t161tilstander_verdi");
            using (var trend = new cJTTrendChart(null, ref ds, "t161tilstander_verdi", "1", "TILST"))
            {
                // The empty value adds no line and "12,5" adds one, so the Y axis ends with a
                // single constant line, the one named "upperLevel".
                trend.setLimitseries("", "lowerLevel");
                trend.setLimitseries("12,5", "upperLevel");

                var lines = ((XYDiagram)trend.Diagram).AxisY.ConstantLines;
                Assert.Single(lines);
                Assert.Equal("upperLevel", lines[0].Name);
            }
        }
    }
}
