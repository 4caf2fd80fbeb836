/*
 * Builds a defect-status report from the defect table t119feil. The constructor turns the filter
 * parameters into two SQL condition strings: one on equipment fields, applied through a subquery
 * on utstyr, and one on the defect date f.dato. It runs four grouped count queries and throws
 * DatabaseException as soon as one fails, so every query finishes before any band is built. The
 * grouped tables by feilmodus, feilaarsak and deteksjon each get a table band from
 * CreateSimpleTable. All four results, including the one by status, get a bar-chart band from
 * CreateSimpleChart, appended after the tables in a fixed order.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using DevExpress.XtraReports.UI;
using DevExpress.XtraCharts;
using DevExpress.XtraGrid;
using DevExpress.XtraPrinting;
using FDVLib;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVUserMessage;
using JTReports;

namespace ElneRel
{
    public class cJTDefectStatus : cJTReportTemplet
    {
        #region ========== Table ==========
        /// <summary>
        /// Builds one detail report bound to dt, with a report header (the section title plus a
        /// column header row), one detail row per data row, and a report footer with column sums.
        /// dt must supply the columns kode, beskrivelse, antall_lukket and antall, because those
        /// names are bound below.
        /// </summary>
        private DetailReportBand CreateSimpleTable(DataTable dt, string s_text)
        {
            DetailReportBand band = new DetailReportBand();
            band.DataSource = dt;
            // DataMember is the table's own name, which the constructor sets when it creates each
            // DataTable (for example "feilmodusstatus").
            band.DataMember = dt.TableName;

            ReportHeaderBand reportHeader = new ReportHeaderBand();
            ReportFooterBand reportFooter = new ReportFooterBand();
            cRepTabHeader header = new cRepTabHeader(s_text, 600);

            // table header
            cJTXRTableHeader table = new cJTXRTableHeader(600);
            // Puts the column header row 30 below the section title, inside the 60-high report
            // header.
            table.Top = 30;
            table.CanGrow = true;
            // table footer
            cJTXRTableFooter tableFooter = new cJTXRTableFooter(600);

            // TABLE ROW header
            cJTXRTableHeaderRow rowthead = new cJTXRTableHeaderRow();
            rowthead.Size = new Size(600, 25);
            rowthead.Location = new Point(0, 0);
            rowthead.CanGrow = true;

            // table cells header
            cJTXRTableCell celltag = new cJTXRTableCell();
            celltag.Top = 0;
            celltag.Left = 0;
            // Column widths 100 + 300 + 100 + 100 add up to the 600-wide row. The detail and
            // footer rows repeat the same widths so their columns line up with the header, so
            // change all three rows together.
            celltag.Width = 100;
            celltag.Height = 25;
            celltag.Text = cJTApplicationText.GetUserMessage("LabelCode");
            celltag.StylePriority.UseTextAlignment = false;
            celltag.TextAlignment = TextAlignment.MiddleLeft;

            cJTXRTableCell descript = new cJTXRTableCell();
            descript.Top = 0;
            descript.Left = 0;
            descript.Width = 300;
            descript.Height = 25;
            descript.Text = cJTApplicationText.GetUserMessage("DESC");
            descript.StylePriority.UseTextAlignment = false;
            descript.TextAlignment = TextAlignment.MiddleLeft;

            cJTXRTableCell val11 = new cJTXRTableCell();
            val11.Top = 0;
            val11.Left = 0;
            val11.Width = 100;
            val11.Height = 25;
            // The third and fourth columns hold counts, so they are right-aligned in the header,
            // detail and footer alike.
            val11.Text = cJTApplicationText.GetUserMessage("LabelClosed");
            val11.StylePriority.UseTextAlignment = false;
            val11.TextAlignment = TextAlignment.MiddleRight;

            cJTXRTableCell val12 = new cJTXRTableCell();
            val12.Top = 0;
            val12.Left = 0;
            val12.Width = 100;
            val12.Height = 25;
            val12.Text = cJTApplicationText.GetUserMessage("TOTANT");
            val12.StylePriority.UseTextAlignment = false;
            val12.TextAlignment = TextAlignment.MiddleRight;

            // Add the table header and table rows to the table:
            table.Rows.Add(rowthead);

            // Height 60 holds the title and the column header row at Top 30. KeepTogether stops
            // them from being split across pages.
            reportHeader.Height = 60;
            reportHeader.KeepTogether = true;
            reportHeader.Controls.Add(header);
            reportHeader.Controls.Add(table);
            band.Bands.Add(reportHeader);

            // Create and add a detail band.
            DetailBand detailBand = new DetailBand();
            // Detail height 20 matches the 20-high data row; the detail repeats once for each row
            // of dt.
            detailBand.Height = 20; // height
            detailBand.KeepTogether = true;
            band.Bands.Add(detailBand);

            // table
            cJTXRTableData tabledet = new cJTXRTableData(false);
            tabledet.CanGrow = true;
            tabledet.CanShrink = true;
            tabledet.Size = new Size(600, 20);
            tabledet.Top = 0;
            tabledet.Left = 0;


            // table row
            cJTXRTableRow rowtrec = new cJTXRTableRow();
            rowtrec.Size = new Size(600, 20);
            rowtrec.Location = new Point(0, 0);
            tabledet.Rows.Add(rowtrec);

            // table cells
            cJTXRTableCell cellcod = new cJTXRTableCell();
            cellcod.Top = 0;
            cellcod.Left = 0;
            cellcod.Width = 100;
            cellcod.Height = 20;
            // Each detail cell binds its Text to a column of dt, so a row such as kode "A1" with
            // antall 4 prints "A1" and 4 in the first and last columns.
            cellcod.DataBindings.Add("Text", dt, "kode");
            cellcod.StylePriority.UseTextAlignment = false;
            cellcod.TextAlignment = TextAlignment.MiddleLeft;

            cJTXRTableCell cellbesk = new cJTXRTableCell();
            cellbesk.Top = 0;
            cellbesk.Left = 0;
            cellbesk.Width = 300;
            cellbesk.Height = 20;
            cellbesk.DataBindings.Add("Text", dt, "beskrivelse");
            cellbesk.StylePriority.UseTextAlignment = false;
            cellbesk.TextAlignment = TextAlignment.MiddleLeft;

            cJTXRTableCell cell21 = new cJTXRTableCell();
            cell21.Top = 0;
            cell21.Left = 0;
            cell21.Width = 100;
            cell21.Height = 20;
            // antall_lukket is the per-group count of defects with status 'L', computed in the
            // constructor's SQL.
            cell21.DataBindings.Add("Text", dt, "antall_lukket");
            cell21.StylePriority.UseTextAlignment = false;
            cell21.TextAlignment = TextAlignment.MiddleRight;

            cJTXRTableCell cell22 = new cJTXRTableCell();
            cell22.Top = 0;
            cell22.Left = 0;
            cell22.Width = 100;
            cell22.Height = 20;
            cell22.DataBindings.Add("Text", dt, "antall");
            cell22.StylePriority.UseTextAlignment = false;
            cell22.TextAlignment = TextAlignment.MiddleRight;

            //add table to detail
            detailBand.Controls.Add(tabledet); // ADDS a table


            //footer
            reportFooter.Height = 60;
            reportFooter.KeepTogether = true;
            reportFooter.Controls.Add(tableFooter);
            band.Bands.Add(reportFooter);

            // table row
            cJTXRTableFooterRow footrow = new cJTXRTableFooterRow();
            footrow.Size = new Size(600, 25);
            footrow.Location = new Point(0, 0);
            footrow.CanGrow = true;

            // table cells
            cJTXRTableCell footcode = new cJTXRTableCell();
            footcode.Top = 0;
            footcode.Left = 0;
            footcode.Width = 100;
            footcode.Height = 25;
            footcode.Text = "Sum:";
            footcode.StylePriority.UseTextAlignment = false;
            footcode.TextAlignment = TextAlignment.MiddleLeft;

            cJTXRTableCell footbeskr = new cJTXRTableCell();
            footbeskr.Top = 0;
            footbeskr.Left = 0;
            footbeskr.Width = 300;
            // The description column of the footer stays empty, keeping the sums under their own
            // columns.
            footbeskr.Height = 25;

            cJTXRTableCell cell31 = new cJTXRTableCell();
            cell31.Top = 0;
            cell31.Left = 0;
            cell31.Width = 100;
            cell31.Height = 25;
            // The footer cells bind the same columns as the detail cells, and the attached
            // XRSummary with Func Sum totals them over the band's rows. For example, rows with
            // antall 4, 2 and 1 give 7 in the footer.
            cell31.DataBindings.Add("Text", dt, "antall_lukket");
            XRSummary runningSummaryTot1 = new DevExpress.XtraReports.UI.XRSummary();
            runningSummaryTot1.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            cell31.Summary = runningSummaryTot1;
            cell31.StylePriority.UseTextAlignment = false;
            cell31.TextAlignment = TextAlignment.MiddleRight;
            // Func is set after the summary object is assigned to the cell, which still works
            // because the cell holds that same object.
            runningSummaryTot1.Func = SummaryFunc.Sum;

            cJTXRTableCell cell32 = new cJTXRTableCell();
            cell32.Top = 0;
            cell32.Left = 0;
            cell32.Width = 100;
            cell32.Height = 25;
            cell32.DataBindings.Add("Text", dt, "antall");
            XRSummary runningSummaryTot2 = new DevExpress.XtraReports.UI.XRSummary();
            runningSummaryTot2.Running = DevExpress.XtraReports.UI.SummaryRunning.Report;
            cell32.Summary = runningSummaryTot2;
            cell32.StylePriority.UseTextAlignment = false;
            cell32.TextAlignment = TextAlignment.MiddleRight;
            runningSummaryTot2.Func = SummaryFunc.Sum;

            // Add cell to rows
            footrow.Cells.AddRange(new XRTableCell[] {
			footcode, footbeskr, cell31, cell32});

            // add table to foot
            tableFooter.Rows.Add(footrow);

            // add header cells
            rowthead.Cells.AddRange(new XRTableCell[] {
			celltag, descript, val11, val12});

            // add table cells
            rowtrec.Cells.AddRange(new XRTableCell[] {
			cellcod, cellbesk, cell21, cell22});

            return band;
        }
        #endregion
        #region ========== Chart ==========
        /// <summary>
        /// Builds one detail report whose header shows the section title and the sum of antall, and
        /// whose detail holds a bar chart of antall per beskrivelse. Only the beskrivelse and
        /// antall columns of dt are read, so a table without kode or antall_lukket also works.
        /// </summary>
        private DetailReportBand CreateSimpleChart(DataTable dt,string s_text)
        {
            DetailReportBand band = new DetailReportBand();

            ReportHeaderBand reportHeader = new ReportHeaderBand();
            reportHeader.Height = 60;

            XRChart chart = new XRChart();
            chart.DataSource = dt;
            chart.Size = new System.Drawing.Size(600, 425);
            // There is a single series, so the legend is hidden.
            chart.Legend.Visible = false;
            Series series1 = new Series("Status", ViewType.Bar);
            series1.DataSource = dt;
            // Bars are labelled by beskrivelse and sized by antall; antall_lukket is not charted.
            series1.ArgumentDataMember = "beskrivelse";
            series1.ValueDataMembers.AddRange(new string[] {
            "antall"});
            series1.ValueScaleType = DevExpress.XtraCharts.ScaleType.Numerical;
            // The cast to XYDiagram on the next line relies on the chart already holding the bar
            // series, which gives it an XY diagram; it then tilts the X-axis labels by 45 degrees.
            chart.Series.Add(series1);
            ((DevExpress.XtraCharts.XYDiagram)chart.Diagram).AxisX.Label.Angle = 45;

            // Create and add a detail band.
            DetailBand detailBand = new DetailBand();
            detailBand.Height = 20; // height
            detailBand.KeepTogether = true;

            band.Bands.Add(reportHeader);
            band.Bands.Add(detailBand);

            // titler for chart
            cJTXRLabel lbtotalt = new cJTXRLabel();
            lbtotalt.Size = new System.Drawing.Size(600, 25);
            lbtotalt.Top = 30;
            lbtotalt.Left = 0;
            // Compute with an empty filter sums antall over all rows of dt, for example 5 and 3
            // give 8. On an empty table the result is DBNull, whose ToString is empty, so only the
            // label and the colon appear.
            lbtotalt.Text = cJTApplicationText.GetUserMessage("TOTANT") + ": " + dt.Compute("sum(antall)", "").ToString();
            lbtotalt.StylePriority.UseTextAlignment = false;
            lbtotalt.TextAlignment = TextAlignment.MiddleCenter;

            reportHeader.Controls.Add(lbtotalt);

            // The title line sits at the top of the header, and the total label sits below it at
            // Top 30.
            cJTXRLine liner = new cJTXRLine();
            liner.Location = new Point(0, 0);
            liner.Width = 600;
            liner.StylePriority.UseTextAlignment = false;
            liner.TextAlignment = TextAlignment.MiddleCenter;
            liner.Text = s_text;
            reportHeader.Controls.Add(liner);

            // add chart to detail
            detailBand.Controls.Add(chart); // ADDS a chart
            return band;
        }
        #endregion
        #region ========== Constructor ==========
        /// <summary>
        /// The constructor runs fully inside try: any failure is shown to the user and swallowed,
        /// so the caller always gets a report object, which then lacks the tables and charts.
        /// </summary>
        public cJTDefectStatus(string s_header, ArrayList a_where, ArrayList a_sort)
            : base(s_header)
        {
            // GetDataTable returns "OK" on success; any other string is treated as the error
            // message.
            string sret = "OK";
            
            try
            {
                AddParameterForm(null, a_where, a_sort);

                // setup input
                cReportParams feilParams = new cReportParams(a_where, a_sort);

                // sqlW gathers conditions on equipment columns of utstyr (alias u). A parameter
                // value of "%" means no filter for that field.
                string sqlW = "";
                if (feilParams.K1 != "%")
                {
                    string wop = feilParams.K1;
                    // GetWhereOperator returns the comparison operator and receives wop by ref, so
                    // the quoted value is whatever wop holds after the call.
                    string op = cFunctions.GetWhereOperator(ref wop);
                    sqlW = cFunctions.AddAnd(sqlW, " u.k1 " + op + " '" + EscapeSql(wop) + "'");
                }

                if (feilParams.K2 != "%")
                {
                    string wop = feilParams.K2;
                    string op = cFunctions.GetWhereOperator(ref wop);
                    sqlW = cFunctions.AddAnd(sqlW, " u.k2 " + op + " '" + EscapeSql(wop) + "'");
                }

                if (feilParams.OmradeListe != "%")
                {
                    // OmradeNivaa chooses which column u.k<n> is tested, and the comma-separated
                    // OmradeListe becomes an IN list. For example, level 3 and list "A,B" give "
                    // u.k3 in ('A','B')". Escaping runs before the comma replacement, so the
                    // quotes added by Replace are not doubled.
                    sqlW = cFunctions.AddAnd(sqlW, " u.k" + Convert.ToInt32(feilParams.OmradeNivaa) + " in ('" + EscapeSql(feilParams.OmradeListe).Replace(",", "','") + "')");
                }

                if (feilParams.Utstyrseier != "%")
                {
                    string wop = feilParams.Utstyrseier;
                    string op = cFunctions.GetWhereOperator(ref wop);
                    sqlW = cFunctions.AddAnd(sqlW, " u.eier " + op + " '" + EscapeSql(wop) + "'");
                }

                // sqlW2 gathers the date conditions on f.dato, using the isyDBC helper for the
                // comparison syntax.
                string sqlW2 = "";
                if (feilParams.FraDatoExist)
                {
                    sqlW2 = cFunctions.AddAnd(sqlW2, " " + isyDBC.isyDateCompare("f.dato", feilParams.FraDato, ">=") + " ");
                }

                if (feilParams.TilDatoExist)
                {
                    sqlW2 = cFunctions.AddAnd(sqlW2, " " + isyDBC.isyDateCompare("f.dato", feilParams.TilDato, "<=") + " ");
                }

                if (sqlW.Length > 0)
                {
                    // Equipment filters reach the defect rows only through their objid. A defect
                    // is kept when its equipment matches every condition in sqlW.
                    sqlW = " and f.objid in (select u.objid from utstyr u where " + sqlW + ")";
                }
                if (sqlW2.Length > 0)
                {
                    // Both fragments begin with " and " because every query's where clause already
                    // holds a first condition ("1=1" or the status join), so they are appended
                    // directly.
                    sqlW2 = " and " + sqlW2;
                }

                // The DataTable names set here become each band's DataMember in CreateSimpleTable.
                DataTable feilmodusStatus = new DataTable("feilmodusstatus");
                // Groups defects by failure-mode code. The left join keeps defects whose code has
                // no row in t116feilmode, and those get the NODEFECTMODECODE text. A matched code
                // with a null description in the current language (column beskrivelse_ plus
                // LangSuffix) falls back to MANGLERBESKR through isyNvl. antall counts all rows in
                // the group and antall_lukket counts those with status 'L'. The group by repeats
                // the same description expression, and order by 1 sorts by code.
                string sqlQ = "select f.feilmodus as kode, " + isyDBC.isyNvl("case when fm.kode is null then '" + cJTApplicationText.GetUserMessage("NODEFECTMODECODE") + "' else fm.beskrivelse_" + cStartData.LangSuffix + " end", "'" + cJTApplicationText.GetUserMessage("MANGLERBESKR") + "'") + " as beskrivelse, count(*) as antall, sum(case when f.status = 'L' then 1 else 0 end) as antall_lukket from t119feil f left outer join t116feilmode fm on f.feilmodus = fm.kode where 1=1 " + sqlW2 + sqlW + " group by f.feilmodus, " + isyDBC.isyNvl("case when fm.kode is null then '" + cJTApplicationText.GetUserMessage("NODEFECTMODECODE") + "' else fm.beskrivelse_" + cStartData.LangSuffix + " end", "'" + cJTApplicationText.GetUserMessage("MANGLERBESKR") + "'") + " order by 1";
                sret = ActiveDatabase.DatabaseHandler.GetDataTable(feilmodusStatus, sqlQ);
                if (sret != "OK")
                {
                    throw new DatabaseException(sret);
                }

                DataTable feilaarsakStatus = new DataTable("feilaarsakstatus");
                // Same pattern as the failure-mode query, but grouped by feilaarsak and joined to
                // t117feilaarsak, with NODEFECTAARSCODE for unmatched codes.
                sqlQ = "select f.feilaarsak as kode, " + isyDBC.isyNvl("case when fa.kode is null then '" + cJTApplicationText.GetUserMessage("NODEFECTAARSCODE") + "' else fa.beskrivelse_" + cStartData.LangSuffix + " end", "'" + cJTApplicationText.GetUserMessage("MANGLERBESKR") + "'") + " as beskrivelse, count(*) as antall, sum(case when f.status = 'L' then 1 else 0 end) as antall_lukket from t119feil f left outer join t117feilaarsak fa on f.feilaarsak = fa.kode where 1=1 " + sqlW2 + sqlW + " group by f.feilaarsak, " + isyDBC.isyNvl("case when fa.kode is null then '" + cJTApplicationText.GetUserMessage("NODEFECTAARSCODE") + "' else fa.beskrivelse_" + cStartData.LangSuffix + " end", "'" + cJTApplicationText.GetUserMessage("MANGLERBESKR") + "'") + " order by 1";
                sret = ActiveDatabase.DatabaseHandler.GetDataTable(feilaarsakStatus, sqlQ);
                if (sret != "OK")
                {
                    throw new DatabaseException(sret);
                }

                DataTable feildetStatus = new DataTable("feildetstatus");
                // Same pattern again, grouped by deteksjon and joined to t118feildeteksjon, with
                // NODEFECTDETCODE for unmatched codes.
                sqlQ = "select f.deteksjon as kode, " + isyDBC.isyNvl("case when fd.kode is null then '" + cJTApplicationText.GetUserMessage("NODEFECTDETCODE") + "' else fd.beskrivelse_" + cStartData.LangSuffix + " end", "'" + cJTApplicationText.GetUserMessage("MANGLERBESKR") + "'") + " as beskrivelse, count(*) as antall, sum(case when f.status = 'L' then 1 else 0 end) as antall_lukket from t119feil f left outer join t118feildeteksjon fd on f.deteksjon = fd.kode where 1=1 " + sqlW2 + sqlW + " group by f.deteksjon, " + isyDBC.isyNvl("case when fd.kode is null then '" + cJTApplicationText.GetUserMessage("NODEFECTDETCODE") + "' else fd.beskrivelse_" + cStartData.LangSuffix + " end", "'" + cJTApplicationText.GetUserMessage("MANGLERBESKR") + "'") + " order by 1";
                sret = ActiveDatabase.DatabaseHandler.GetDataTable(feildetStatus, sqlQ);
                if (sret != "OK")
                {
                    throw new DatabaseException(sret);
                }

                DataTable feilStatus = new DataTable("feilstatus");
                // Counts defects per status through an inner join, so defects whose status has no
                // row in jtfeilstatusnavn are left out. The result has no kode or antall_lukket
                // column, so it can only go to CreateSimpleChart, which reads only beskrivelse and
                // antall. Rows are ordered by the sortering column.
                sqlQ = "select fs.sortering, " +
                       isyDBC.isyNvl("fs.beskrivelse_" + cStartData.LangSuffix, "'" + cJTApplicationText.GetUserMessage("MANGLERBESKR") + "'") + " as beskrivelse, " +
                       "count(*) as antall " +
                       "from t119feil f, jtfeilstatusnavn fs " +
                       "where f.status = fs.kode " +
                       sqlW2 + sqlW +
                       " group by fs.sortering, " + isyDBC.isyNvl("fs.beskrivelse_" + cStartData.LangSuffix, "'" + cJTApplicationText.GetUserMessage("MANGLERBESKR") + "'") + " " +
                       "order by fs.sortering";

                sret = ActiveDatabase.DatabaseHandler.GetDataTable(feilStatus, sqlQ);
                if (sret != "OK")
                {
                    throw new DatabaseException(sret);
                }

                // The main Detail band holds a heading line at y 0 and two labels at y 30 and y
                // 60, stacked 30 apart.
                cJTXRLine headline = new cJTXRLine();
                headline.Location = new Point(0, 0);
                headline.Width = 600;
                headline.StylePriority.UseTextAlignment = false;
                headline.TextAlignment = TextAlignment.MiddleLeft;
                headline.Text = cJTApplicationText.GetUserMessage("TOTPERIODE");

                cJTXRLabel feilfra = new cJTXRLabel();
                feilfra.Location = new Point(0, 30);
                feilfra.Width = 600;
                feilfra.StylePriority.UseTextAlignment = false;
                feilfra.TextAlignment = TextAlignment.MiddleLeft;
                feilfra.Text = cJTApplicationText.GetUserMessage("REGDEF") + ": ";

                cJTXRLabel feiltil = new cJTXRLabel();
                feiltil.Location = new Point(0, 60);
                feiltil.Width = 600;
                feiltil.StylePriority.UseTextAlignment = false;
                feiltil.TextAlignment = TextAlignment.MiddleLeft;
                feiltil.Text = cJTApplicationText.GetUserMessage("CLOSEDDEF") + ": ";

                Detail.Controls.Add(headline);
                Detail.Controls.Add(feilfra);
                Detail.Controls.Add(feiltil);

                // The three tables print first, in the order failure mode, cause, detection.
                Bands.Add(CreateSimpleTable(feilmodusStatus, cJTApplicationText.GetUserMessage("FEILMODUS_LIST")));
                Bands.Add(CreateSimpleTable(feilaarsakStatus, cJTApplicationText.GetUserMessage("FEILAARS_LIST")));
                Bands.Add(CreateSimpleTable(feildetStatus, cJTApplicationText.GetUserMessage("FEILDET_LIST")));

                DetailReportBand statusPage = CreateSimpleChart(feilStatus, cJTApplicationText.GetUserMessage("STATUSFEIL"));
                // The charts follow the tables. The status chart and the cause chart each start a
                // new page, so the mode chart follows the status chart and the detection chart
                // follows the cause chart.
                statusPage.PageBreak = PageBreak.BeforeBand;
                Bands.Add(statusPage);

                Bands.Add(CreateSimpleChart(feilmodusStatus, cJTApplicationText.GetUserMessage("FEILMODUS_LIST")));
                DetailReportBand aarsPage = CreateSimpleChart(feilaarsakStatus, cJTApplicationText.GetUserMessage("FEILAARS_LIST"));
                aarsPage.PageBreak = PageBreak.BeforeBand;
                Bands.Add(aarsPage);
                Bands.Add(CreateSimpleChart(feildetStatus, cJTApplicationText.GetUserMessage("FEILDET_LIST")));
            }
            catch (DatabaseException dbe)
            {
                // Database failures show the DatabaseMessage text; any other exception shows its
                // Message.
                cUserMessage.ShowMessage(dbe.DatabaseMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }
        #endregion

        /// <summary>
        /// Doubles single quotes so the value can sit inside a SQL string literal, for example
        /// "a'b" becomes "a''b". A null value is returned as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }
    }
}
