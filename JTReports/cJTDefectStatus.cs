/*
 * Builds a defect statistics report from four grouped database queries over t119feil and lays the
 * results out as tables and bar charts. The constructor turns the report parameters into two SQL
 * filter fragments. One filters on equipment fields and is wrapped in a subquery on f.objid; the
 * other filters on f.dato. Both are appended to every query, and each result is loaded into a
 * named DataTable. CreateSimpleTable and CreateSimpleChart each wrap one DataTable in a
 * DetailReportBand, and the constructor adds those bands in print order after putting a summary
 * heading in the inherited Detail band. A failed query stops the build at that point, and its
 * message is shown to the user rather than thrown.
 */
using System;
using System.Collections;
using System.Data;
using DevExpress.XtraCharts;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;

using JTLib;
using JTDBConn;
using JTUserMessage;
using WELDEBEX;

namespace JTReports
{
   public class cJTDefectStatus : cJTReportTemplet
   {
      /// <summary>
      /// Returns a detail report with a titled four-column header, one data row per row of dt, and
      /// a footer of totals. It reads the columns kode, beskrivelse, antall_lukket and antall, so
      /// dt must contain all four; the status table built in the constructor lacks two of them and
      /// is only charted.
      /// </summary>
      private DetailReportBand CreateSimpleTable(DataTable dt, string s_text)
      {
         DetailReportBand detailReport = new DetailReportBand();
         detailReport.DataSource = dt;
         // DataMember is the table's own name, so each DataTable passed in needs a TableName; the
         // constructor gives each one.
         detailReport.DataMember = dt.TableName;

         ReportHeaderBand rheader = new ReportHeaderBand();
         ReportFooterBand rfooter = new ReportFooterBand();

         // Title built from s_text at width 600; the column header sits below it at Top 30, inside
         // the 60-high report header.
         cRepTabHeader header = new cRepTabHeader(s_text, 600);
         
         cJTXRTableHeader theader = new cJTXRTableHeader(600);
         theader.Top = 30;
         theader.CanGrow = true;
         cJTXRTableHeaderRow theaderrow = new cJTXRTableHeaderRow();
         theaderrow.Size = new System.Drawing.Size(600, 25);
         theaderrow.Location = new System.Drawing.Point(0, 0);
         theaderrow.CanGrow = true;
         // Every cell sets Top and Left to 0 because the row lays cells out by their order. The
         // widths 100, 300, 100 and 100 add up to the 600 of the table and row, and header, data
         // and footer use the same widths so the columns line up.
         cJTXRTableCell th1 = new cJTXRTableCell();
         th1.Top = 0;
         th1.Left = 0;
         th1.Width = 100;
         th1.Height = 25;
         th1.Text = cJTApplicationText.GetUserMessage("LabelCode");
         th1.StylePriority.UseTextAlignment = false;
         th1.TextAlignment = TextAlignment.TopLeft;
         cJTXRTableCell th2 = new cJTXRTableCell();
         th2.Top = 0;
         th2.Left = 0;
         th2.Width = 300;
         th2.Height = 25;
         th2.Text = cJTApplicationText.GetUserMessage("DESC");
         th2.StylePriority.UseTextAlignment = false;
         th2.TextAlignment = TextAlignment.TopLeft;
         cJTXRTableCell th3 = new cJTXRTableCell();
         th3.Top = 0;
         th3.Left = 0;
         th3.Width = 100;
         th3.Height = 25;
         th3.Text = cJTApplicationText.GetUserMessage("LabelClosed");
         th3.StylePriority.UseTextAlignment = false;
         // The two count columns align right and the text columns align left, in the header, the
         // data row and the footer alike.
         th3.TextAlignment = TextAlignment.TopRight;
         cJTXRTableCell th4 = new cJTXRTableCell();
         th4.Top = 0;
         th4.Left = 0;
         th4.Width = 100;
         th4.Height = 25;
         th4.Text = cJTApplicationText.GetUserMessage("TOTANT");
         th4.StylePriority.UseTextAlignment = false;
         th4.TextAlignment = TextAlignment.TopRight;
         theaderrow.Cells.AddRange(new XRTableCell[] { th1, th2, th3, th4});
         theader.Rows.Add(theaderrow);

         rheader.Height = 60;
         rheader.KeepTogether = true;
         rheader.Controls.Add(header);
         rheader.Controls.Add(theader);

         detailReport.Bands.Add(rheader);

         DetailBand detail = new DetailBand();
         detail.Height = 20;
         detail.KeepTogether = true;
         detailReport.Bands.Add(detail);

         cJTXRTableData xrt_data = new cJTXRTableData(false);
         xrt_data.CanGrow = true;
         xrt_data.CanShrink = true;
         xrt_data.Size = new System.Drawing.Size(600, 20);
         xrt_data.Top = 0;
         xrt_data.Left = 0;
         cJTXRTableRow xrt_datarow = new cJTXRTableRow();
         xrt_datarow.Size = new System.Drawing.Size(600, 20);
         xrt_datarow.Location = new System.Drawing.Point(0, 0);
         xrt_data.Rows.Add(xrt_datarow);
         cJTXRTableCell td1 = new cJTXRTableCell();
         td1.Top = 0;
         td1.Left = 0;
         td1.Width = 100;
         td1.Height = 20;
         // Each data cell binds its Text to one column of dt, so the detail band prints one table
         // row per DataTable row.
         td1.DataBindings.Add("Text", dt, "kode");
         td1.StylePriority.UseTextAlignment = false;
         td1.TextAlignment = TextAlignment.TopLeft;
         cJTXRTableCell td2 = new cJTXRTableCell();
         td2.Top = 0;
         td2.Left = 0;
         td2.Width = 300;
         td2.Height = 20;
         td2.DataBindings.Add("Text", dt, "beskrivelse");
         td2.StylePriority.UseTextAlignment = false;
         td2.TextAlignment = TextAlignment.TopLeft;
         cJTXRTableCell td3 = new cJTXRTableCell();
         td3.Top = 0;
         td3.Left = 0;
         td3.Width = 100;
         td3.Height = 20;
         td3.DataBindings.Add("Text", dt, "antall_lukket");
         td3.StylePriority.UseTextAlignment = false;
         td3.TextAlignment = TextAlignment.TopRight;
         cJTXRTableCell td4 = new cJTXRTableCell();
         td4.Top = 0;
         td4.Left = 0;
         td4.Width = 100;
         td4.Height = 20;
         td4.DataBindings.Add("Text", dt, "antall");
         td4.StylePriority.UseTextAlignment = false;
         td4.TextAlignment = TextAlignment.TopRight;
         xrt_datarow.Cells.AddRange(new XRTableCell[] { td1, td2, td3, td4 });

         rfooter.Height = 60;
         rfooter.KeepTogether = true;

         cJTXRTableFooter tfooter = new cJTXRTableFooter(600);
         cJTXRTableFooterRow tfrow = new cJTXRTableFooterRow();
         tfrow.Size = new System.Drawing.Size(600, 25);
         tfrow.Location = new System.Drawing.Point(0, 0);
         tfrow.CanGrow = true;

         cJTXRTableCell tf1 = new cJTXRTableCell();
         tf1.Top = 0;
         tf1.Left = 0;
         tf1.Width = 100;
         tf1.Height = 25;
         // Only this footer caption is a fixed string; all other captions are looked up by key.
         tf1.Text = "Sum:";
         tf1.StylePriority.UseTextAlignment = false;
         tf1.TextAlignment = TextAlignment.TopLeft;
         // tf2 stays empty and only fills the width of the beskrivelse column.
         cJTXRTableCell tf2 = new cJTXRTableCell();
         tf2.Top = 0;
         tf2.Left = 0;
         tf2.Width = 300;
         tf2.Height = 25;
         cJTXRTableCell tf3 = new cJTXRTableCell();
         tf3.Top = 0;
         tf3.Left = 0;
         tf3.Width = 100;
         tf3.Height = 25;
         // The binding combined with a Sum summary running over the report makes the cell print
         // the column total instead of one row's value: antall_lukket values 2, 0 and 1 print 3.
         tf3.DataBindings.Add("Text", dt, "antall_lukket");
         XRSummary summary3 = new XRSummary();
         summary3.Running = SummaryRunning.Report;
         tf3.Summary = summary3;
         tf3.StylePriority.UseTextAlignment = false;
         tf3.TextAlignment = TextAlignment.TopRight;
         summary3.Func = SummaryFunc.Sum;
         cJTXRTableCell tf4 = new cJTXRTableCell();
         tf4.Top = 0;
         tf4.Left = 0;
         tf4.Width = 100;
         tf4.Height = 25;
         tf4.DataBindings.Add("Text", dt, "antall");
         XRSummary summary4 = new XRSummary();
         summary4.Running = SummaryRunning.Report;
         tf4.Summary = summary4;
         tf4.StylePriority.UseTextAlignment = false;
         tf4.TextAlignment = TextAlignment.TopRight;
         summary4.Func = SummaryFunc.Sum;
         tfrow.Cells.AddRange(new XRTableCell[] { tf1, tf2, tf3, tf4 });
         tfooter.Rows.Add(tfrow);

         rfooter.Controls.Add(tfooter);
         detailReport.Bands.Add(rfooter);

         detail.Controls.Add(xrt_data);
         
         return detailReport;
      }

      /// <summary>
      /// Returns a detail report that shows dt as one bar chart of antall per beskrivelse, with
      /// s_text as the title and the total of antall above the chart. Only those two columns are
      /// read, which is why it also accepts the status table, which has no kode or antall_lukket.
      /// </summary>
      private DetailReportBand CreateSimpleChart(DataTable dt, string s_text)
      {
         // No DataSource is set on this band; the chart and its series are bound to dt directly.
         DetailReportBand detailReport = new DetailReportBand();

         ReportHeaderBand rheader = new ReportHeaderBand();
         rheader.Height = 60;
         XRChart qryChart = new XRChart();
         qryChart.DataSource = dt;
         qryChart.Size = new System.Drawing.Size(600, 425);
         // There is only one series, so the legend is hidden.
         qryChart.Legend.Visible = false;
         Series series1 = new Series("Status", ViewType.Bar);
         series1.DataSource = dt;
         series1.ArgumentDataMember = "beskrivelse";
         series1.ValueDataMembers.AddRange(new string[] { "antall" });
         series1.ValueScaleType = ScaleType.Numerical;
         // The cast after this line relies on the bar series giving the chart an XYDiagram; the 45
         // degree angle tilts the beskrivelse labels on the X axis.
         qryChart.Series.Add(series1);
         ((XYDiagram)qryChart.Diagram).AxisX.Label.Angle = 45;


         // The 425-high chart goes in the detail band, while the title line and the total label
         // share the 60-high report header.
         DetailBand detail = new DetailBand();
         detail.Height = 20;
         detail.KeepTogether = true;
         detailReport.Bands.Add(rheader);
         detailReport.Bands.Add(detail);

         cJTXRLabel xrl_tot = new cJTXRLabel();
         xrl_tot.Size = new System.Drawing.Size(600, 25);
         xrl_tot.Top = 30;
         xrl_tot.Left = 0;
         // DataTable.Compute sums antall over every row, so rows of 4 and 6 give text ending in ":
         // 10". On an empty table Compute returns DBNull, which adds nothing after the colon.
         xrl_tot.Text = JTLib.cJTApplicationText.GetUserMessage("TOTANT") + ": " + dt.Compute("sum(antall)", "");
         xrl_tot.StylePriority.UseTextAlignment = false;
         xrl_tot.TextAlignment = TextAlignment.TopCenter;
         rheader.Controls.Add(xrl_tot);

         // The line control carries the s_text title at Top 0, above the total label at Top 30.
         cJTXRLine line = new cJTXRLine();
         line.Location = new System.Drawing.Point(0, 0);
         line.Width = 600;
         line.StylePriority.UseTextAlignment = false;
         line.TextAlignment = TextAlignment.TopCenter;
         line.Text = s_text;
         rheader.Controls.Add(line);

         detail.Controls.Add(qryChart);

         return detailReport;
      }
      /// <summary>
      /// Builds the whole report during construction: it reads filters from a_where, runs four
      /// queries and adds the bands. Errors are caught at the end and shown with cUserMessage, so
      /// the constructor returns normally, and a failed query leaves the report without any of the
      /// statistics bands.
      /// </summary>
      public cJTDefectStatus(string s_header, ArrayList a_where, ArrayList a_sort)
         : base(s_header)
      {
         // GetDataTable reports success as the string "OK"; any other value is treated as an error
         // message.
         string retError = "OK";
         try
         {
            AddParameterForm(null, a_where, a_sort);
            cReportParams pv = new cReportParams(a_where, a_sort);
            string s_where = "";
            string s_tmp;
            string s_oper;
            // A value of "%" means no filter on that field; any other value adds one condition on
            // the equipment alias u.
            if (pv.K1 != "%")
            {
               s_tmp = pv.K1;
               // GetWhereOperator takes the value by ref, so the operator it returns and the s_tmp
               // it leaves behind together form the condition. Single quotes in the value are
               // doubled so it stays one SQL string literal.
               s_oper = cFunctions.GetWhereOperator(ref s_tmp);
               s_where = cFunctions.AddAnd(s_where, " u.k1 " + s_oper + " '" + s_tmp.Replace("'", "''") + "'");
            }
            if (pv.K2 != "%")
            {
               s_tmp = pv.K2;
               s_oper = cFunctions.GetWhereOperator(ref s_tmp);
               s_where = cFunctions.AddAnd(s_where, " u.k2 " + s_oper + " '" + s_tmp.Replace("'", "''") + "'");
            }
            if (pv.OmradeListe != "%")
            {
               // OmradeNivaa selects the column u.k1, u.k2 and so on, and OmradeListe is a
               // comma-separated list split into quoted items: level 3 with the list "A,B" gives
               // u.k3 in ('A','B'). Quotes are doubled before the commas are replaced, so the
               // quotes added around each item are not doubled.
               s_where = cFunctions.AddAnd(s_where, " u.k" + pv.OmradeNivaa.ToString() + " in ('" + pv.OmradeListe.Replace("'", "''").Replace(",", "','") + "')");
            }
            if (pv.Utstyrseier != "%")
            {
               s_tmp = pv.Utstyrseier;
               s_oper = cFunctions.GetWhereOperator(ref s_tmp);
               s_where = cFunctions.AddAnd(s_where, " u.eier " + s_oper + " '" + s_tmp.Replace("'", "''") + "'");
            }
            string s_date = "";
            if (pv.FraDatoExist)
            {
               // Oracle's 'J' format turns a date into its Julian day number, so both sides
               // compare as whole days and the time of day in f.dato is ignored. FraDato is
               // written as dd.MM.yyyy text and parsed back with to_date.
               s_date = cFunctions.AddAnd(s_date, " to_number(to_char(f.dato,'J')) >= to_number(to_char(to_date('" + pv.FraDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) ");
            }
            if (pv.TilDatoExist)
            {
               // The upper bound is inclusive on the day, so a row dated late on TilDato is still
               // counted.
               s_date = cFunctions.AddAnd(s_date, " to_number(to_char(f.dato,'J')) <= to_number(to_char(to_date('" + pv.TilDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) ");
            }
            if (s_where.Length > 0)
            {
               // Equipment conditions go into a subquery on f.objid because they filter the utstyr
               // table rather than the defect rows. The leading "and" lets the fragment follow the
               // join condition already present in each query's where clause.
               s_where = " and f.objid in (select u.objid from utstyr u where " + s_where + ")";
            }
            if (s_date.Length > 0)
            {
               // Date conditions apply to f directly and get the same leading "and".
               s_date = " and " + s_date;
            }
            // This table name becomes the DataMember in CreateSimpleTable.
            DataTable dtTable1 = new DataTable("feilmodusstatus");
            // Counts rows per f.feilmodus code. The (+) outer join keeps rows whose code has no
            // match in t116feilmode; for those, fm.kode is null, so decode supplies the
            // NODEFECTMODECODE text. When a matched row has no description in the language column
            // chosen by LangSuffix, nvl supplies the MANGLERBESKR text. antall counts all rows and
            // antall_lukket counts rows with status 'L'. The description expression is repeated in
            // group by because Oracle requires every non-aggregated select expression there.
            string s_sql1 = "select f.feilmodus as kode, nvl(decode(fm.kode, null, '" + JTLib.cJTApplicationText.GetUserMessage("NODEFECTMODECODE") + "', fm.beskrivelse_" + JTLib.cStartData.LangSuffix + "), '" + JTLib.cJTApplicationText.GetUserMessage("MANGLERBESKR") +
               "') as beskrivelse, count(*) as antall, sum(decode(f.status,'L',1,0)) as antall_lukket from t119feil f, t116feilmode fm where f.feilmodus = fm.kode(+) "
               + s_date + s_where + " group by f.feilmodus, nvl(decode(fm.kode, null, '" + JTLib.cJTApplicationText.GetUserMessage("NODEFECTMODECODE") + "', fm.beskrivelse_" + JTLib.cStartData.LangSuffix + "), '" + JTLib.cJTApplicationText.GetUserMessage("MANGLERBESKR") + "') order by 1";
            retError = cActiveConn.ActiveConn.GetDataTable(ref dtTable1, s_sql1);
            if (retError != "OK")
            {
               // A failure stops construction here; the message reaches the cDBException handler
               // at the end.
               throw new cDBException(retError);
            }

            //feilaarsak
            DataTable dtTable2 = new DataTable("feilaarsakstatus");
            // Same shape as the first query, grouped by f.feilaarsak against t117feilaarsak and
            // using its own no-code text.
            string s_sql2 = "select f.feilaarsak as kode, nvl(decode(fa.kode, null, '" + JTLib.cJTApplicationText.GetUserMessage("NODEFECTAARSCODE") + "', fa.beskrivelse_" + JTLib.cStartData.LangSuffix + "), '" + JTLib.cJTApplicationText.GetUserMessage("MANGLERBESKR") +
               "') as beskrivelse, count(*) as antall, sum(decode(f.status,'L',1,0)) as antall_lukket from t119feil f, t117feilaarsak fa where f.feilaarsak = fa.kode(+) "
               + s_date + s_where + " group by f.feilaarsak, nvl(decode(fa.kode, null, '" + JTLib.cJTApplicationText.GetUserMessage("NODEFECTAARSCODE") + "', fa.beskrivelse_" + JTLib.cStartData.LangSuffix + "), '" + JTLib.cJTApplicationText.GetUserMessage("MANGLERBESKR") + "') order by 1";
            retError = cActiveConn.ActiveConn.GetDataTable(ref dtTable2, s_sql2);
            if (retError != "OK")
            {
               throw new cDBException(retError);
            }

            //deteksjon
            DataTable dtTable3 = new DataTable("feildetstatus");
            // Same shape again, grouped by f.deteksjon against t118feildeteksjon.
            string s_sql3 = "select f.deteksjon as kode, nvl(decode(fd.kode, null, '" + JTLib.cJTApplicationText.GetUserMessage("NODEFECTDETCODE") + "', fd.beskrivelse_" + JTLib.cStartData.LangSuffix + "), '" + JTLib.cJTApplicationText.GetUserMessage("MANGLERBESKR") +
               "') as beskrivelse, count(*) as antall, sum(decode(f.status,'L',1,0)) as antall_lukket from t119feil f, t118feildeteksjon fd where f.deteksjon = fd.kode(+) "
               + s_date + s_where + " group by f.deteksjon, nvl(decode(fd.kode, null, '" + JTLib.cJTApplicationText.GetUserMessage("NODEFECTDETCODE") + "', fd.beskrivelse_" + JTLib.cStartData.LangSuffix + "), '" + JTLib.cJTApplicationText.GetUserMessage("MANGLERBESKR") + "') order by 1";
            retError = cActiveConn.ActiveConn.GetDataTable(ref dtTable3, s_sql3);
            if (retError != "OK")
            {
               throw new cDBException(retError);
            }

            //status
            DataTable dtTable4 = new DataTable("feilstatus");
            // Status counts use an inner join, so rows whose status has no entry in
            // jtfeilstatusnavn are left out, and the result is ordered by fs.sortering rather than
            // by code. There is no kode or antall_lukket column, so this table only feeds a chart.
            string s_sql4 = "select fs.sortering, nvl(fs.beskrivelse_" + JTLib.cStartData.LangSuffix + ", '" + JTLib.cJTApplicationText.GetUserMessage("MANGLERBESKR") +
               "') as beskrivelse, count(*) as antall from t119feil f, jtfeilstatusnavn fs where f.status = fs.kode "
               + s_date + s_where + " group by fs.sortering, nvl(fs.beskrivelse_" + JTLib.cStartData.LangSuffix + ", '" + JTLib.cJTApplicationText.GetUserMessage("MANGLERBESKR") + "') order by fs.sortering";
            retError = cActiveConn.ActiveConn.GetDataTable(ref dtTable4, s_sql4);
            if (retError != "OK")
            {
               throw new cDBException(retError);
            }

            // Heading line and two labels placed in the inherited Detail band, stacked at Top 0,
            // 30 and 60.
            cJTXRLine l_tot = new cJTXRLine();
            l_tot.Location = new System.Drawing.Point(0, 0);
            l_tot.Width = 600;
            l_tot.StylePriority.UseTextAlignment = false;
            l_tot.TextAlignment = TextAlignment.TopLeft;
            l_tot.Text = cJTApplicationText.GetUserMessage("TOTPERIODE");

            cJTXRLabel texttot = new cJTXRLabel();
            texttot.Location = new System.Drawing.Point(0, 30);
            texttot.Width = 600;
            texttot.StylePriority.UseTextAlignment = false;
            texttot.TextAlignment = TextAlignment.TopLeft;
            texttot.Text = cJTApplicationText.GetUserMessage("REGDEF") + ": ";

            cJTXRLabel textclosed = new cJTXRLabel();
            textclosed.Location = new System.Drawing.Point(0, 60);
            textclosed.Width = 600;
            textclosed.StylePriority.UseTextAlignment = false;
            textclosed.TextAlignment = TextAlignment.TopLeft;
            textclosed.Text = cJTApplicationText.GetUserMessage("CLOSEDDEF") + ": ";


            Detail.Controls.Add(l_tot);
            Detail.Controls.Add(texttot);
            Detail.Controls.Add(textclosed);

            // The three tables print first, in the same order as their queries.
            Bands.Add(CreateSimpleTable(dtTable1, cJTApplicationText.GetUserMessage("FEILMODUS_LIST")));
            Bands.Add(CreateSimpleTable(dtTable2, cJTApplicationText.GetUserMessage("FEILAARS_LIST")));
            Bands.Add(CreateSimpleTable(dtTable3, cJTApplicationText.GetUserMessage("FEILDET_LIST")));
            // The four charts follow. Page breaks before the status chart and before the dtTable2
            // chart split them into two groups of two.
            DetailReportBand b_statfeil = CreateSimpleChart(dtTable4, cJTApplicationText.GetUserMessage("STATUSFEIL"));
            b_statfeil.PageBreak = PageBreak.BeforeBand;
            Bands.Add(b_statfeil);
            // dtTable1 to dtTable3 are each used twice, once for a table and once for a chart, and
            // both bands bind to the same DataTable instance.
            Bands.Add(CreateSimpleChart(dtTable1, cJTApplicationText.GetUserMessage("FEILMODUS_LIST")));
            DetailReportBand b_failcue = CreateSimpleChart(dtTable2, cJTApplicationText.GetUserMessage("FEILAARS_LIST"));
            b_failcue.PageBreak = PageBreak.BeforeBand;
            Bands.Add(b_failcue);
            Bands.Add(CreateSimpleChart(dtTable3, cJTApplicationText.GetUserMessage("FEILDET_LIST")));
         }
         catch (cDBException e)
         {
            cUserMessage.ShowMessage(e.JTMessage);
         }
         catch (Exception e)
         {
            // Any other exception, including one raised while building bands, is shown the same
            // way and not rethrown.
            cUserMessage.ShowMessage(e.Message);
         }
      }
   }
}
