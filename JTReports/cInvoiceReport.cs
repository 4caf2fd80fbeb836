/*
 * Builds a report for one voucher. The constructor loads the voucher through cInvoice and prints
 * its first t155konteringsbilag row as caption and value label pairs in the Detail band. It then
 * appends a DetailReportBand with one line for each t156konteringselement row. If the voucher
 * cannot be loaded, the report keeps only what the base template gives it.
 */
using System;
using System.Data;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using JTDBConn;
using WELDEBEX;

namespace JTReports
{
    /// <summary>
    /// Bilag (the "SK" voucher setup of PrintInvoice): the voucher's head (number, date, supplier,
    /// amount, due date, status) and one line per posting element with its account codes, text
    /// and amount.
    /// </summary>
    public class cInvoiceReport : cJTReportTemplet
    {
        private DataSet ds_invoice;

        public cInvoiceReport(string s_obj)
            : base("")
        {
            cInvoice invoice = new cInvoice(cActiveConn.ActiveConn, s_obj);
            ds_invoice = invoice.DSObject;
            // A null DataSet, a missing head table or an empty head table all end construction
            // here, leaving no header text and no detail labels.
            if (ds_invoice == null || !ds_invoice.Tables.Contains("t155konteringsbilag") || ds_invoice.Tables["t155konteringsbilag"].Rows.Count == 0)
            {
                return;
            }
            DataRow dr = ds_invoice.Tables["t155konteringsbilag"].Rows[0];
            this.ReportTextHeader = "Bilag " + dr["bilagsnummer"].ToString();
            // Each row holds a caption, a format string and a column name; the format is applied
            // to that column's value with string.Format.
            string[,] a_head = { { "Bilagsdato", "{0:d}", "bilagsdato" }, { "Leverandør", "{0}", "lev_k" }, { "Fakturabeløp", "{0:n2}", "fakturabelop" },
                { "Forfallsdato", "{0:d}", "forfallsdato" }, { "Status", "{0}", "status" }, { "Merknad", "{0}", "merknad" } };
            for (int i = 0; i < a_head.GetLength(0); i++)
            {
                // Row i sits at y = i * 25, with the caption in x 0-150 and the value in x
                // 150-650; Fakturabeløp is row 2 at y 50, shown with two decimals.
                this.Detail.Controls.Add(NewLabel(a_head[i, 0], null, null, 0, i * 25, 150, TextAlignment.TopLeft, null));
                this.Detail.Controls.Add(NewLabel(string.Format(a_head[i, 1], dr[a_head[i, 2]]), null, null, 150, i * 25, 500, TextAlignment.TopLeft, null));
            }
            // Six rows give a height of 6 * 25 + 10 = 160.
            this.Detail.Height = a_head.GetLength(0) * 25 + 10;
            if (ds_invoice.Tables.Contains("t156konteringselement"))
            {
                this.Bands.Add(CreateElementBand(ds_invoice.Tables["t156konteringselement"]));
            }
        }

        private DetailReportBand CreateElementBand(DataTable dt_elements)
        {
            DetailReportBand detailReport = new DetailReportBand();
            detailReport.DataSource = dt_elements;
            detailReport.DataMember = dt_elements.TableName;
            DetailBand detail = new DetailBand();
            detail.Height = 25;
            // Five bound columns share one 25-high row: three 100-wide codes, a 250-wide text and
            // a right-aligned amount with two decimals.
            detail.Controls.Add(NewLabel(null, dt_elements, "arts_kode", 0, 0, 100, TextAlignment.TopLeft, null));
            detail.Controls.Add(NewLabel(null, dt_elements, "aktivitets_kode", 100, 0, 100, TextAlignment.TopLeft, null));
            detail.Controls.Add(NewLabel(null, dt_elements, "objekt_kode", 200, 0, 100, TextAlignment.TopLeft, null));
            detail.Controls.Add(NewLabel(null, dt_elements, "tekst", 300, 0, 250, TextAlignment.TopLeft, null));
            detail.Controls.Add(NewLabel(null, dt_elements, "belop", 550, 0, 100, TextAlignment.TopRight, "{0:n2}"));
            detailReport.Bands.Add(detail);
            return detailReport;
        }

    }
}
