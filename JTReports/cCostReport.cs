using System;
using System.Collections;
using System.Data;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using JTDBConn;
using JTLib;
using JTUserMessage;
using WELDEBEX;

namespace JTReports
{
    /// <summary>
    /// The cost reports: the cost lines that cBudgetCosts finds for the filter (the data of the
    /// cost list reports), grouped by one of their columns, with one line per cost and the sum of
    /// each group. The subclasses choose which costs and which grouping.
    /// </summary>
    public class cCostReport : cJTReportTemplet
    {
        private DataTable dt_costs;

        /// <summary>
        /// The cost lines shown, with the line amount (belop = antall * pris) and the group's sum
        /// (gruppesum) added; null when the costs could not be read.
        /// </summary>
        public DataTable CostTable
        {
            get { return dt_costs; }
        }

        /// <summary>
        /// s_showrescode and s_showstatuscode choose the costs as in cBudgetCosts (empty: all);
        /// s_groupfield is the column the lines are grouped and summed by; s_onlywith, when given,
        /// keeps only lines where that column has a value.
        /// </summary>
        public cCostReport(string s_header, ArrayList a_where, ArrayList a_sort, string s_showrescode, string s_showstatuscode, string s_groupfield, string s_grouptext, string s_onlywith)
            : base(s_header)
        {
            try
            {
                if (a_where != null && a_where.Count > 0)
                {
                    this.AddParameterForm(this.Detail, a_where, a_sort);
                }
                cBudgetCosts costs = new cBudgetCosts(cActiveConn.ActiveConn, false, a_where, a_sort, s_showrescode, s_showstatuscode);
                if (costs.DSData == null || !costs.DSData.Tables.Contains("kostnader"))
                {
                    return;
                }
                DataTable dt_all = costs.DSData.Tables["kostnader"];
                dt_costs = dt_all.Clone();
                dt_costs.TableName = "kostrapport";
                string s_filter = string.IsNullOrEmpty(s_onlywith) ? "" : "isnull(" + s_onlywith + ", '') <> ''";
                foreach (DataRow dr in dt_all.Select(s_filter, s_groupfield + ", dato"))
                {
                    dt_costs.ImportRow(dr);
                }
                dt_costs.Columns.Add("belop", typeof(double), "isnull(antall, 0) * isnull(pris, 0)");
                dt_costs.Columns.Add("gruppesum", typeof(double));
                Hashtable ht_sums = new Hashtable();
                foreach (DataRow dr in dt_costs.Rows)
                {
                    string s_key = dr[s_groupfield].ToString();
                    ht_sums[s_key] = (ht_sums.ContainsKey(s_key) ? (double)ht_sums[s_key] : 0d) + (double)dr["belop"];
                }
                foreach (DataRow dr in dt_costs.Rows)
                {
                    dr["gruppesum"] = ht_sums[dr[s_groupfield].ToString()];
                }
                this.Bands.Add(CreateCostBand(s_groupfield, s_grouptext));
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        private DetailReportBand CreateCostBand(string s_groupfield, string s_grouptext)
        {
            DetailReportBand detailReport = new DetailReportBand();
            detailReport.DataSource = dt_costs;
            detailReport.DataMember = dt_costs.TableName;

            GroupHeaderBand gheader = new GroupHeaderBand();
            gheader.GroupFields.Add(new GroupField(s_groupfield, XRColumnSortOrder.Ascending));
            gheader.KeepTogether = true;
            gheader.Controls.Add(NewLabel(s_grouptext + ": ", null, null, 0, 0, 150, TextAlignment.TopLeft, null));
            gheader.Controls.Add(NewLabel(null, dt_costs, s_groupfield, 150, 0, 500, TextAlignment.TopLeft, null));
            gheader.Height = 25;
            detailReport.Bands.Add(gheader);

            DetailBand detail = new DetailBand();
            detail.Height = 20;
            detail.Controls.Add(NewLabel(null, dt_costs, "dato", 0, 0, 80, TextAlignment.TopLeft, "{0:d}"));
            detail.Controls.Add(NewLabel(null, dt_costs, "kode", 80, 0, 100, TextAlignment.TopLeft, null));
            detail.Controls.Add(NewLabel(null, dt_costs, "merknad", 180, 0, 200, TextAlignment.TopLeft, null));
            detail.Controls.Add(NewLabel(null, dt_costs, "antall", 380, 0, 80, TextAlignment.TopRight, "{0:n2}"));
            detail.Controls.Add(NewLabel(null, dt_costs, "pris", 460, 0, 90, TextAlignment.TopRight, "{0:n2}"));
            detail.Controls.Add(NewLabel(null, dt_costs, "belop", 550, 0, 100, TextAlignment.TopRight, "{0:n2}"));
            detailReport.Bands.Add(detail);

            GroupFooterBand gfooter = new GroupFooterBand();
            gfooter.Height = 25;
            gfooter.Controls.Add(NewLabel(cJTApplicationText.GetUserMessage("TOTKOST"), null, null, 380, 0, 170, TextAlignment.TopRight, null));
            gfooter.Controls.Add(NewLabel(null, dt_costs, "gruppesum", 550, 0, 100, TextAlignment.TopRight, "{0:n2}"));
            detailReport.Bands.Add(gfooter);
            return detailReport;
        }


    }
}
