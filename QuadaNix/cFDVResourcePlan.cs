/*
 * A user control that charts per-week hour totals as five bar series. The constructor first builds
 * the chart and its named series, then loads one aggregated row per week from timer_dager into
 * dt_source. Next it binds every series to that table by column name and fixes a scrollable X-axis
 * window starting at the current week, with coloured strips added. Double-clicking a bar raises
 * jtchartclicked, carrying the bar's week argument and its series name.
 */
namespace QuadaNix
{
    using DevExpress.Utils;
    using DevExpress.XtraCharts;
    using DevExpress.XtraEditors;
    using FDVLib;
    using FDVSQL;
    using FDVUserMessage;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;

    public class cFDVResourcePlan : XtraUserControl
    {
        private IContainer components;
        /// <summary>
        /// Filled by FetchData and shared as DataSource by all five series; its columns are uke,
        /// timer, timer_brukt, timer_tilgj, plan_nedetid and brukt_nedetid.
        /// </summary>
        private DataTable dt_source;
        private ChartControl chartControl1;
        public event EventHandler jtchartclicked;

        public cFDVResourcePlan(DataTable dt_perskat, DateTime d_start, DateTime d_end, bool b_showest, cReportParams reppar)
        {
            this.InitializeComponent();
            // Runs after InitializeComponent and before binding. If the query fails, only a
            // message is shown and the series bind to the table as it stands.
            this.FetchData();
            // The series names must match those given in InitializeComponent, or these lookups
            // fail.
            this.chartControl1.Series["Planlagte_timer"].DataSource = this.dt_source;
            this.chartControl1.Series["Tilgjengelige_timer"].DataSource = this.dt_source;
            this.chartControl1.Series["Brukte_timer"].DataSource = this.dt_source;
            this.chartControl1.Series["Planlagt_nedetid"].DataSource = this.dt_source;
            this.chartControl1.Series["Brukt_nedetid"].DataSource = this.dt_source;
            // Every series uses uke as its argument; only the value column differs.
            this.chartControl1.Series["Planlagte_timer"].ArgumentDataMember = "uke";
            this.chartControl1.Series["Planlagte_timer"].ValueDataMembers[0] = "timer";
            this.chartControl1.Series["Tilgjengelige_timer"].ArgumentDataMember = "uke";
            this.chartControl1.Series["Tilgjengelige_timer"].ValueDataMembers[0] = "timer_tilgj";
            this.chartControl1.Series["Brukte_timer"].ArgumentDataMember = "uke";
            this.chartControl1.Series["Brukte_timer"].ValueDataMembers[0] = "timer_brukt";
            this.chartControl1.Series["Planlagt_nedetid"].ArgumentDataMember = "uke";
            this.chartControl1.Series["Planlagt_nedetid"].ValueDataMembers[0] = "plan_nedetid";
            this.chartControl1.Series["Brukt_nedetid"].ArgumentDataMember = "uke";
            this.chartControl1.Series["Brukt_nedetid"].ValueDataMembers[0] = "brukt_nedetid";
            ((XYDiagram) this.chartControl1.Diagram).AxisX.Range.Auto = false;
            ((XYDiagram) this.chartControl1.Diagram).EnableAxisXScrolling = true;
            // Builds a "year.week" string with the week padded to two digits, so week 7 becomes
            // "07".
            string minValue = DateTime.Now.Year.ToString() + "." + CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(DateTime.Now, cStartData.CalendarWeekRule, cStartData.DayOfWeek).ToString().PadLeft(2, '0');
            // The window ends at the week containing the day 30 days ahead, with the year taken
            // from that future date, so it rolls into the next year near year end.
            string maxValue = DateTime.Now.AddDays(30.0).Year.ToString() + "." + CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(DateTime.Now.AddDays(30.0), cStartData.CalendarWeekRule, cStartData.DayOfWeek).ToString().PadLeft(2, '0');
            // The strip limits are fixed axis values, not weeks computed from the current date.
            Strip strip = new Strip();
            strip.MinLimit.AxisValue = "2010.35";
            strip.MaxLimit.AxisValue = "2010.40";
            strip.Color = Color.LightGreen;
            strip.LegendText = "Periode med lav kostnad for nedetid";
            ((XYDiagram) this.chartControl1.Diagram).AxisX.Strips.Add(strip);
            Strip item = new Strip();
            item.MinLimit.AxisValue = "2010.40";
            item.MaxLimit.AxisValue = "2010.46";
            item.Color = Color.Yellow;
            item.LegendText = "Periode med middels kostnad for nedetid";
            ((XYDiagram) this.chartControl1.Diagram).AxisX.Strips.Add(item);
            // Shares the yellow colour of the second strip but is kept out of the legend, so
            // yellow gets a single legend entry.
            Strip strip3 = new Strip();
            strip3.MinLimit.AxisValue = "2010.30";
            strip3.MaxLimit.AxisValue = "2010.35";
            strip3.Color = Color.Yellow;
            strip3.ShowInLegend = false;
            ((XYDiagram) this.chartControl1.Diagram).AxisX.Strips.Add(strip3);
            ((XYDiagram) this.chartControl1.Diagram).AxisX.Range.MinValue = minValue;
            ((XYDiagram) this.chartControl1.Diagram).AxisX.Range.MaxValue = maxValue;
            this.chartControl1.MouseDoubleClick += new MouseEventHandler(this.chartControl1_MouseDoubleClick);
        }

        private void chartControl1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // SeriesPoint is null when the click misses every bar, and then nothing is raised.
            ChartHitInfo info = this.chartControl1.CalcHitInfo(e.X, e.Y);
            SeriesPoint seriesPoint = info.SeriesPoint;
            if (seriesPoint != null)
            {
                if (this.jtchartclicked != null)
                {
                    cJTEventArgs e2 = new cJTEventArgs();
                    e2.EventObject = seriesPoint.Argument;
                    // The series name tells subscribers which of the five bars was clicked.
                    e2.EventParameter = ((Series) info.Series).Name;
                    this.jtchartclicked(this, e2);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void FetchData()
        {
            string s = "OK";
            try
            {
                this.dt_source = new DataTable();
                // Each week gets a constant 200 available hours. The Nvl wrapper makes a week
                // whose downtime values are all null sum to 0 instead of null.
                string strSQL = "select uke, sum(timer) as timer, sum(timer_brukt) as timer_brukt, 200 as timer_tilgj, sum(" + isyDBC.isyNvl("plan_nedetid", "0") + ") as plan_nedetid, sum(" + isyDBC.isyNvl("brukt_nedetid", "0") + ") as brukt_nedetid from timer_dager group by uke order by uke";
                s = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataTable(this.dt_source, strSQL);
                // The handler returns "OK" on success; any other text becomes a DatabaseException,
                // so both failure paths end in a message box.
                if (s != "OK")
                {
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException exception)
            {
                cUserMessage.ShowMessage(exception.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// The two downtime series get views tied to "Secondary AxisY 1", so downtime is scaled on
        /// its own axis, apart from the hour series.
        /// </summary>
        private void InitializeComponent()
        {
            XYDiagram diagram = new XYDiagram();
            SecondaryAxisY ey = new SecondaryAxisY();
            Series series = new Series();
            SideBySideBarSeriesLabel local1 = new SideBySideBarSeriesLabel();
            Series series2 = new Series();
            SideBySideBarSeriesLabel local2 = new SideBySideBarSeriesLabel();
            Series series3 = new Series();
            SideBySideBarSeriesLabel local3 = new SideBySideBarSeriesLabel();
            Series series4 = new Series();
            SideBySideBarSeriesLabel local4 = new SideBySideBarSeriesLabel();
            SideBySideBarSeriesView view = new SideBySideBarSeriesView();
            Series series5 = new Series();
            SideBySideBarSeriesLabel local5 = new SideBySideBarSeriesLabel();
            SideBySideBarSeriesView view2 = new SideBySideBarSeriesView();
            SideBySideBarSeriesLabel label2 = new SideBySideBarSeriesLabel();
            this.chartControl1 = new ChartControl();
            ((ISupportInitialize) this.chartControl1).BeginInit();
            ((ISupportInitialize) diagram).BeginInit();
            ((ISupportInitialize) ey).BeginInit();
            ((ISupportInitialize) series).BeginInit();
            ((ISupportInitialize) local1).BeginInit();
            ((ISupportInitialize) series2).BeginInit();
            ((ISupportInitialize) local2).BeginInit();
            ((ISupportInitialize) series3).BeginInit();
            ((ISupportInitialize) local3).BeginInit();
            ((ISupportInitialize) series4).BeginInit();
            ((ISupportInitialize) local4).BeginInit();
            ((ISupportInitialize) view).BeginInit();
            ((ISupportInitialize) series5).BeginInit();
            ((ISupportInitialize) local5).BeginInit();
            ((ISupportInitialize) view2).BeginInit();
            ((ISupportInitialize) label2).BeginInit();
            base.SuspendLayout();
            diagram.AxisX.Range.ScrollingRange.SideMarginsEnabled = true;
            diagram.AxisX.Range.SideMarginsEnabled = true;
            diagram.AxisX.VisibleInPanesSerializable = "-1";
            diagram.AxisY.Range.ScrollingRange.SideMarginsEnabled = true;
            diagram.AxisY.Range.SideMarginsEnabled = true;
            diagram.AxisY.VisibleInPanesSerializable = "-1";
            ey.AxisID = 0;
            ey.Name = "Secondary AxisY 1";
            ey.Range.ScrollingRange.SideMarginsEnabled = true;
            ey.Range.SideMarginsEnabled = true;
            ey.VisibleInPanesSerializable = "-1";
            diagram.SecondaryAxesY.AddRange(new SecondaryAxisY[] { ey });
            this.chartControl1.Diagram = diagram;
            this.chartControl1.Dock = DockStyle.Fill;
            this.chartControl1.Location = new Point(0, 0);
            this.chartControl1.Name = "chartControl1";
            local1.LineVisible = true;
            series.Label = local1;
            series.Name = "Tilgjengelige_timer";
            local2.LineVisible = true;
            series2.Label = local2;
            series2.Name = "Planlagte_timer";
            local3.LineVisible = true;
            series3.Label = local3;
            series3.Name = "Brukte_timer";
            local4.LineVisible = true;
            series4.Label = local4;
            series4.Name = "Planlagt_nedetid";
            view.AxisYName = "Secondary AxisY 1";
            series4.View = view;
            local5.LineVisible = true;
            series5.Label = local5;
            series5.Name = "Brukt_nedetid";
            view2.AxisYName = "Secondary AxisY 1";
            series5.View = view2;
            this.chartControl1.SeriesSerializable = new Series[] { series, series2, series3, series4, series5 };
            label2.LineVisible = true;
            this.chartControl1.SeriesTemplate.Label = label2;
            this.chartControl1.Size = new Size(0x3e2, 0x250);
            this.chartControl1.TabIndex = 0;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.chartControl1);
            base.Name = "cFDVResourcePlan";
            base.Size = new Size(0x3e2, 0x250);
            ((ISupportInitialize) ey).EndInit();
            ((ISupportInitialize) diagram).EndInit();
            ((ISupportInitialize) local1).EndInit();
            ((ISupportInitialize) series).EndInit();
            ((ISupportInitialize) local2).EndInit();
            ((ISupportInitialize) series2).EndInit();
            ((ISupportInitialize) local3).EndInit();
            ((ISupportInitialize) series3).EndInit();
            ((ISupportInitialize) local4).EndInit();
            ((ISupportInitialize) view).EndInit();
            ((ISupportInitialize) series4).EndInit();
            ((ISupportInitialize) local5).EndInit();
            ((ISupportInitialize) view2).EndInit();
            ((ISupportInitialize) series5).EndInit();
            ((ISupportInitialize) label2).EndInit();
            ((ISupportInitialize) this.chartControl1).EndInit();
            base.ResumeLayout(false);
        }
    }
}
