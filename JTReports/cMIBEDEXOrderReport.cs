/*
 * Fetches the lines of one order for a given reference, supplier and store with a parameterized
 * query. It places the supplier and store at the top and one row per line below, and adds the
 * order reference to the header text. Any query or build error is shown to the user, and the
 * report is then left without its line band.
 */
using System;
using System.Data;
using System.Drawing;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using JTDBConn;
using JTUserMessage;

namespace JTReports
{
    /// <summary>
    /// Bestilling / forespørsel to one supplier (the order report of the customers that build it
    /// directly): the title (s_header) with the order reference, the supplier and the store, then
    /// the order's lines (t10bestillings_linje) from that supplier and store, with price and
    /// amount only when b_showprice is set (an inquiry never shows them).
    /// </summary>
    public class cMIBEDEXOrderReport : cJTReportTemplet
    {
        private DataTable dt_lines;

        public cMIBEDEXOrderReport(string s_header, string s_kategori, string s_lev_k, string s_lager, string s_bestref_k, bool b_showprice)
            : base(s_header)
        {
            try
            {
                cDBConn conn = cActiveConn.ActiveConn;
                DataSet ds = new DataSet();
                // The three ? placeholders are bound in order by the NewParameterValue calls
                // below; belop is computed in SQL as antall times pris.
                conn.NewSelectCommand("select indeks, resdel_k, beskrivelse, antall, enh, levdato, pris, antall * pris belop from t10bestillings_linje" +
                    " where bestref_k = ? and firma_k = ? and reslager_k = ? order by indeks");
                // A null argument is bound as an empty string rather than as null.
                conn.NewParameterValue("Select", "bestref_k", "varchar2", 255, s_bestref_k ?? "");
                conn.NewParameterValue("Select", "firma_k", "varchar2", 255, s_lev_k ?? "");
                conn.NewParameterValue("Select", "reslager_k", "varchar2", 255, s_lager ?? "");
                string s_result = conn.GetDataSetForSelectCommand(ref ds, "t10bestillings_linje");
                if (s_result != "OK")
                {
                    throw new cDBException(s_result);
                }
                dt_lines = ds.Tables["t10bestillings_linje"];
                this.ReportTextHeader = s_header + " " + s_bestref_k;
                this.Detail.Controls.Add(NewLabel(s_lev_k, null, null, 0, 0, 300, TextAlignment.TopLeft, null));
                this.Detail.Controls.Add(NewLabel(s_lager, null, null, 300, 0, 350, TextAlignment.TopLeft, null));
                this.Detail.Height = 35;
                this.Bands.Add(CreateLineBand(b_showprice && s_kategori != "Inquiry"));
            }
            catch (cDBException e)
            {
                cUserMessage.ShowMessage(e.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        /// <summary>
        /// Binds a nested band to dt_lines and prints one row per order line.
        /// </summary>
        private DetailReportBand CreateLineBand(bool b_showprice)
        {
            DetailReportBand detailReport = new DetailReportBand();
            detailReport.DataSource = dt_lines;
            detailReport.DataMember = dt_lines.TableName;
            DetailBand detail = new DetailBand();
            detail.Height = 25;
            detail.Controls.Add(NewLabel(null, dt_lines, "resdel_k", 0, 0, 100, TextAlignment.TopLeft, null));
            detail.Controls.Add(NewLabel(null, dt_lines, "beskrivelse", 100, 0, 250, TextAlignment.TopLeft, null));
            detail.Controls.Add(NewLabel(null, dt_lines, "antall", 350, 0, 60, TextAlignment.TopRight, "{0:n2}"));
            detail.Controls.Add(NewLabel(null, dt_lines, "enh", 410, 0, 40, TextAlignment.TopLeft, null));
            // Price and amount take the space from 450 to 650; without them the delivery date
            // starts in the same place.
            if (b_showprice)
            {
                detail.Controls.Add(NewLabel(null, dt_lines, "pris", 450, 0, 100, TextAlignment.TopRight, "{0:n2}"));
                detail.Controls.Add(NewLabel(null, dt_lines, "belop", 550, 0, 100, TextAlignment.TopRight, "{0:n2}"));
            }
            else
            {
                detail.Controls.Add(NewLabel(null, dt_lines, "levdato", 450, 0, 100, TextAlignment.TopLeft, "{0:d}"));
            }
            detailReport.Bands.Add(detail);
            return detailReport;
        }

    }
}
