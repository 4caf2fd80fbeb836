/*
 * Builds the RCM analysis report. The constructor adds the filter parameter form when there are
 * where-choices, reads the analyses with the SQL from AnalysisSql into the table "rcmrapport", and
 * then adds one detail band bound to that table. A failed read is shown to the user through
 * cUserMessage instead of being thrown, and no band is added, so the report prints without
 * analysis rows. AnalysisSql is public and static and needs only a cReportParams.
 */
using System;
using System.Collections;
using System.Data;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using JTDBConn;
using JTUserMessage;
using WELDEBEX;

namespace JTReports
{
    /// <summary>
    /// RCM-analyser (RAP_RCM_DET): the analyses (t163rcm_analyse) of the equipment that the
    /// filter's area choices select, one block per analysis with its function, functional failure,
    /// failure mode and cause, effect, MTBF and MDT, in equipment order.
    /// </summary>
    public class AnalysisReport : cJTReportTemplet
    {
        private DataTable dt_analyses;

        public AnalysisReport(string s_header, ArrayList a_where, ArrayList a_sort)
            : base(s_header)
        {
            try
            {
                if (a_where != null && a_where.Count > 0)
                {
                    this.AddParameterForm(this.Detail, a_where, a_sort);
                }
                DataSet ds_rcm = new DataSet();
                string s_result = cActiveConn.ActiveConn.GetDataSet(ref ds_rcm, "rcmrapport", AnalysisSql(new cReportParams(a_where, a_sort)));
                // GetDataSet reports failure as a message string, not as an exception; anything
                // other than "OK" is rethrown as cDBException so the catch below shows its
                // JTMessage.
                if (s_result != "OK")
                {
                    throw new cDBException(s_result);
                }
                dt_analyses = ds_rcm.Tables["rcmrapport"];
                // This has to come after dt_analyses is set, because CreateAnalysisBand binds to
                // that table and reads its TableName.
                this.Bands.Add(CreateAnalysisBand());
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
        /// The analyses of the equipment that the area choices of the parameters select (all of
        /// them without area choices), hidden analyses left out, ordered by equipment and revision.
        /// </summary>
        public static string AnalysisSql(cReportParams reppar)
        {
            // A null skjult counts as 'N', so those rows are kept. UstyrsWhere is placed right
            // after that test and before the order by, so it must be empty or a whole extra
            // condition beginning with its own "and".
            return "select u.kode, u.navn, a.analyse_id, a.revisjon, a.funksjon, a.funkfeil, a.feilmode, a.feilaarsak, a.feileffekt1," +
                   " a.mtbf, a.mtbf_enh, a.mdt, a.mdt_enh from t163rcm_analyse a, utstyr u" +
                   " where a.objid = u.objid and nvl(a.skjult, 'N') <> 'J' " + reppar.UstyrsWhere +
                   " order by u.kode, a.analyse_id, a.revisjon";
        }

        private DetailReportBand CreateAnalysisBand()
        {
            DetailReportBand detailReport = new DetailReportBand();
            detailReport.DataSource = dt_analyses;
            detailReport.DataMember = dt_analyses.TableName;

            DetailBand detail = new DetailBand();
            // KeepTogether keeps each analysis block on a single page.
            detail.KeepTogether = true;
            detail.Controls.Add(NewLabel(null, dt_analyses, "kode", 0, 0, 150, TextAlignment.TopLeft, "{0}"));
            detail.Controls.Add(NewLabel(null, dt_analyses, "navn", 150, 0, 350, TextAlignment.TopLeft, "{0}"));
            detail.Controls.Add(NewLabel(null, dt_analyses, "revisjon", 500, 0, 150, TextAlignment.TopLeft, "Rev. {0}"));
            detail.Controls.Add(NewLabel(null, dt_analyses, "funksjon", 0, 30, 650, TextAlignment.TopLeft, "{0}"));
            detail.Controls.Add(NewLabel(null, dt_analyses, "funkfeil", 0, 60, 325, TextAlignment.TopLeft, "{0}"));
            detail.Controls.Add(NewLabel(null, dt_analyses, "feilmode", 325, 60, 325, TextAlignment.TopLeft, "{0}"));
            detail.Controls.Add(NewLabel(null, dt_analyses, "feilaarsak", 0, 90, 325, TextAlignment.TopLeft, "{0}"));
            detail.Controls.Add(NewLabel(null, dt_analyses, "feileffekt1", 325, 90, 325, TextAlignment.TopLeft, "{0}"));
            detail.Controls.Add(NewLabel(null, dt_analyses, "mtbf", 0, 120, 100, TextAlignment.TopLeft, "MTBF {0}"));
            detail.Controls.Add(NewLabel(null, dt_analyses, "mtbf_enh", 100, 120, 100, TextAlignment.TopLeft, "{0}"));
            detail.Controls.Add(NewLabel(null, dt_analyses, "mdt", 325, 120, 100, TextAlignment.TopLeft, "MDT {0}"));
            detail.Controls.Add(NewLabel(null, dt_analyses, "mdt_enh", 425, 120, 100, TextAlignment.TopLeft, "{0}"));
            // A height of 160 leaves room below the last line, which starts at y 120.
            detail.Height = 160;
            detailReport.Bands.Add(detail);
            return detailReport;
        }

    }
}
