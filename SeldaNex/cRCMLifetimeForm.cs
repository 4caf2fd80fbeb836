/*
 * Plots two line curves against time from the first table of the given DataSet: column F as f(t)
 * and column R as R(t), both using column X as the argument. That table must therefore hold X, F
 * and R as numbers. R(t) is tied to a secondary Y axis, so each curve keeps its own scale. The
 * chart title and all axis titles are looked up through cJTApplicationText by key.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraSpellChecker;
using JTDBConn;
using JTLib;
using WELDEBEX;
using JTWin32;
using SeldaNex;
using LanviZo;
using JTReports;
using JTCharts;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
    public class cRCMLifetimeForm : cJTRibbonFormWindow
    {
        public cRCMLifetimeForm(DataSet ds)
            : base()
        {
            string s_rs = "LOVSTD";

            this.InitializeRibbonForm(s_rs);

            this.Text = cStartData.JTFormTitle;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.AutoScroll = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.Font = cJTFonts.JTFont;

            ChartControl chart = new ChartControl();
            DevExpress.XtraCharts.ChartTitle title = new DevExpress.XtraCharts.ChartTitle();
            // The title is drawn bold, six points above the base font size.
            title.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
            title.Text = cJTApplicationText.GetUserMessage("LIFETIMETITLE");
            chart.Titles.Add(title);

            DevExpress.XtraCharts.Series sr1 = new DevExpress.XtraCharts.Series("F", ViewType.Line);
            DevExpress.XtraCharts.Series sr2 = new DevExpress.XtraCharts.Series("R", ViewType.Line);

            chart.Series.Add(sr1);
            chart.Series.Add(sr2);

            // Both series bind the same table, so each row gives one point per curve; a row X=10,
            // F=0.02, R=0.8 plots (10, 0.02) on f(t) and (10, 0.8) on R(t).
            sr1.DataSource = ds.Tables[0];
            // A numerical argument scale places points by their X value rather than by row order.
            sr1.ArgumentScaleType = ScaleType.Numerical;
            sr1.ArgumentDataMember = "X";
            sr1.ValueScaleType = ScaleType.Numerical;
            sr1.ValueDataMembers.AddRange(new string[] { "F" });
            sr1.LegendText = "f(t)";
            sr1.Label.Visible = false;

            sr2.DataSource = ds.Tables[0];
            sr2.ArgumentScaleType = ScaleType.Numerical;
            sr2.ArgumentDataMember = "X";
            sr2.ValueScaleType = ScaleType.Numerical;
            sr2.ValueDataMembers.AddRange(new string[] { "R" });
            sr2.LegendText = "R(t)";
            sr2.Label.Visible = false;

            // After line series are added the diagram is an XYDiagram, and the casts below depend
            // on that.
            if (chart.Diagram != null)
            {
                ((XYDiagram)chart.Diagram).AxisY.Title.Text = cJTApplicationText.GetUserMessage("SANNSTETTHET");
                ((XYDiagram)chart.Diagram).AxisY.Title.Visible = true;

                ((XYDiagram)chart.Diagram).AxisX.Title.Text = cJTApplicationText.GetUserMessage("TIME");
                ((XYDiagram)chart.Diagram).AxisX.Title.Visible = true;

                ((System.Collections.CollectionBase)((XYDiagram)chart.Diagram).SecondaryAxesY).Clear();

                DevExpress.XtraCharts.SecondaryAxisY secaxisY = new DevExpress.XtraCharts.SecondaryAxisY("axisY");
                secaxisY.Title.Text = cJTApplicationText.GetUserMessage("FUNKSANNS");
                secaxisY.Title.Visible = true;
                secaxisY.Visible = true;

                ((XYDiagram)chart.Diagram).SecondaryAxesY.Add(secaxisY);

                ((XYDiagramSeriesViewBase)sr2.View).AxisY = secaxisY;
            }

            chart.Dock = DockStyle.Fill;
            this.Controls.Add(chart);

            this.AddRibbon();
        }
    }
}
