/*
 * Builds a report that charts counts of job history rows as 3D side-by-side bars in a group header
 * band. The constructor lays out the controls first, then loads the grouped query into a DataSet
 * through the active connection and binds it to the chart, so the data is fetched once per report
 * instance.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using DevExpress.XtraReports.UI;
using DevExpress.XtraCharts;

namespace JTReports {
	public class cChartReport : JTReports.cJTReportTemplet {

        /// <summary>
        /// Any other status code becomes 'Utført' and any unmatched month becomes 'Desember'.
        /// Grouping is by the shown status and by year and month, so 'A' and 'R' count together as
        /// 'Planlagt' and each month, named with its year (e.g. 'Mars 2024'), counts its own year.
        /// </summary>
        private const string select_t24 = "SELECT DECODE(STATUS_K, 'A', 'Planlagt', 'R', 'Planlagt', 'C', 'Bestilt', 'I', 'Ikke utført', 'Utført') STATUS, " +
            "COUNT(STATUS_K) ANTALL, DECODE(TO_CHAR(PABEGYNT_DATO, 'MM'), '01', 'Januar', '02', 'Februar', '03', 'Mars', '04', 'April', '05', 'Mai', '06', 'Juni', '07', 'Juli', '08', " +
            "'August', '09', 'September', '10', 'Oktober', '11', 'November', 'Desember') || ' ' || TO_CHAR(PABEGYNT_DATO, 'YYYY') MONTH FROM T24JOBB_HISTORIKK GROUP BY " +
            "DECODE(STATUS_K, 'A', 'Planlagt', 'R', 'Planlagt', 'C', 'Bestilt', 'I', 'Ikke utført', 'Utført'), TO_CHAR(PABEGYNT_DATO, 'YYYY'), TO_CHAR(PABEGYNT_DATO, 'MM')";

        private GroupHeaderBand GroupHeader1;
        /// <summary>
        /// Chart placed inside GroupHeader1 at 250,33; its data source is set only in the
        /// constructor.
        /// </summary>
        private XRChart xrChart1;
        private System.ComponentModel.IContainer components = null;

		public cChartReport() :
			base("Fordeling av jobber") {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // InitializeComponent must run before this point, since it creates xrChart1; assigning
            // DataSource earlier would hit a null field.
            System.Data.DataSet dsMedDomeneResultSet = new DataSet();
            // Read once at construction; the chart shows this snapshot.
            JTDBConn.cActiveConn.ActiveConn.GetDataSet(ref dsMedDomeneResultSet, "T24JOBB_HISTORIKK", select_t24);
            xrChart1.DataSource = dsMedDomeneResultSet;
		}

		/// <summary>
		/// The base call runs whether or not components exists, so the base template's disposal
		/// happens in every case.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
            DevExpress.XtraCharts.XYDiagram3D xyDiagram3D1 = new DevExpress.XtraCharts.XYDiagram3D();
            DevExpress.XtraCharts.Series series1 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.Bar3DSeriesLabel side_by_side_bar_series_label1 = new DevExpress.XtraCharts.Bar3DSeriesLabel();
            DevExpress.XtraCharts.SideBySideBar3DSeriesView side_by_side_bar_series_view1 = new DevExpress.XtraCharts.SideBySideBar3DSeriesView();
            DevExpress.XtraCharts.Series series2 = new DevExpress.XtraCharts.Series();
            DevExpress.XtraCharts.Bar3DSeriesLabel side_by_side_bar_series_label2 = new DevExpress.XtraCharts.Bar3DSeriesLabel();
            DevExpress.XtraCharts.SideBySideBar3DSeriesView side_by_side_bar_series_view2 = new DevExpress.XtraCharts.SideBySideBar3DSeriesView();
            DevExpress.XtraCharts.Bar3DSeriesLabel side_by_side_bar_series_label3 = new DevExpress.XtraCharts.Bar3DSeriesLabel();
            DevExpress.XtraCharts.SideBySideBar3DSeriesView side_by_side_bar_series_view3 = new DevExpress.XtraCharts.SideBySideBar3DSeriesView();
            this.GroupHeader1 = new DevExpress.XtraReports.UI.GroupHeaderBand();
            this.xrChart1 = new DevExpress.XtraReports.UI.XRChart();
            ((System.ComponentModel.ISupportInitialize)(this.xrChart1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(xyDiagram3D1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(side_by_side_bar_series_label1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(side_by_side_bar_series_view1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(side_by_side_bar_series_label2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(side_by_side_bar_series_view2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(side_by_side_bar_series_label3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(side_by_side_bar_series_view3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            // 
            // Detail
            // 
            this.Detail.StylePriority.UseFont = false;
            // 
            // GroupHeader1
            // 
            this.GroupHeader1.Controls.AddRange(new DevExpress.XtraReports.UI.XRControl[] {
            this.xrChart1});
            this.GroupHeader1.Height = 233;
            this.GroupHeader1.Name = "GroupHeader1";
            // 
            // xrChart1
            // 
            this.xrChart1.BackColor = System.Drawing.Color.Transparent;
            this.xrChart1.BorderColor = System.Drawing.SystemColors.ControlText;
            this.xrChart1.Borders = DevExpress.XtraPrinting.BorderSide.None;
            xyDiagram3D1.AxisX.Range.SideMarginsEnabled = true;
            xyDiagram3D1.AxisY.Range.SideMarginsEnabled = true;
            xyDiagram3D1.ZoomPercent = 126;
            xyDiagram3D1.RotationMatrixSerializable = "0.766044443118978;-0.219846310392954;0.604022773555054;0;0;0.939692620785908;0.3420" +
    "20143325669;0;-0.642787609686539;-0.262002630229385;0.719846310392954;0;0;0;0;1";
            this.xrChart1.Diagram = xyDiagram3D1;
            this.xrChart1.Legend.AlignmentHorizontal = DevExpress.XtraCharts.LegendAlignmentHorizontal.Left;
            this.xrChart1.Location = new System.Drawing.Point(250, 33);
            this.xrChart1.Name = "xrChart1";
            side_by_side_bar_series_label1.Visible = true;
            series1.Label = side_by_side_bar_series_label1;
            series1.Name = "Series 1";
            series1.View = side_by_side_bar_series_view1;
            side_by_side_bar_series_label2.Visible = true;
            series2.Label = side_by_side_bar_series_label2;
            series2.Name = "Series 2";
            series2.View = side_by_side_bar_series_view2;
            this.xrChart1.SeriesSerializable = new DevExpress.XtraCharts.Series[] {
        series1,
        series2};
            side_by_side_bar_series_label3.Visible = true;
            this.xrChart1.SeriesTemplate.Label = side_by_side_bar_series_label3;
            this.xrChart1.SeriesTemplate.View = side_by_side_bar_series_view3;
            this.xrChart1.Size = new System.Drawing.Size(300, 200);
            // 
            // cChartReport
            // 
            this.Bands.AddRange(new DevExpress.XtraReports.UI.Band[] {
            this.GroupHeader1});
            this.Version = "8.1";
            ((System.ComponentModel.ISupportInitialize)(xyDiagram3D1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(side_by_side_bar_series_label1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(side_by_side_bar_series_view1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(side_by_side_bar_series_label2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(side_by_side_bar_series_view2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(series2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(side_by_side_bar_series_label3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(side_by_side_bar_series_view3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xrChart1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion
	}
}
