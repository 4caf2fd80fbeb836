/*
 * Draws a bar chart of resource use per personnel category. The chart is bound to a
 * PersCatUseTable built from the category table, the period and the report parameters, and it
 * makes one series for each distinct "perskat_k" value, with dates along the axis and hours as the
 * values. The category rows then style each pair of series. The first pair shares the chart's
 * default pane, and every later pair gets its own pane and Y axis. A double-click on a bar raises
 * jtchartclicked with the date and the series name.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraCharts;

using FDVLib;
using FDVSQL;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;

namespace QuadaNix
{
	public class cJTShowResourceUse : DevExpress.XtraCharts.ChartControl
	{
		/// <summary>
		/// Raised only when a double-click hits a bar. EventObject holds that point's argument (its
		/// date) and EventParameter the name of the series it belongs to.
		/// </summary>
		public event EventHandler jtchartclicked;

		public cJTShowResourceUse(DataTable dt_perskat, 
			DateTime d_start, DateTime d_end, bool b_showest,
			cReportParams reppar)
		{
            try
            {
                // Runtime hit testing is switched on so that CalcHitInfo in the double-click
                // handler can resolve the clicked series point.
                RuntimeHitTesting = true;
				MouseDoubleClick += new MouseEventHandler(cJTShowResourceUse_MouseDoubleClick);

                Location = new Point(0, 0);
                Width = 1000;

                DevExpress.XtraCharts.ViewType viewType1
                    = DevExpress.XtraCharts.ViewType.Bar;

                // Specify data members to bind the chart's series template.
                DataSource = new PersCatUseTable(dt_perskat, d_start, d_end,
                    b_showest, reppar);
                // Specify a data member by which the series are filtered.
                SeriesDataMember = "perskat_k";			
                // Specify an argument data member.
                SeriesTemplate.ArgumentDataMember = "dato";
                // Specify the argument scale type and the value data member.
                SeriesTemplate.ArgumentScaleType = DevExpress.XtraCharts.ScaleType.DateTime;
                SeriesTemplate.ValueDataMembers.AddRange(new string[] { "timer"});
                // Specify the view type for the series template.
                SeriesTemplate.View = new DevExpress.XtraCharts.SeriesBase(viewType1).View;
                SeriesTemplate.Label.Visible = false;

                Legend.Visible = false;
                ChartTitle title1 = new DevExpress.XtraCharts.ChartTitle();
                title1.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize + 6);
                title1.Text = cJTApplicationText.GetUserMessage("ShowResourceUseFormTitle");
                Titles.Add(title1);              

                XYDiagram diagr = (XYDiagram)Diagram;
                // Longer periods label the X axis by month and year. For example, 1 January to 15
                // February is 45 days, which is more than 30, so the axis switches format; a
                // two-week period keeps the default date labels.
                if ((d_end - d_start).Days > 30)
                {
                    diagr.AxisX.DateTimeOptions.Format = DateTimeFormat.MonthAndYear;
                }
                diagr.AxisX.Label.Staggered = true;

                bool b_first = true;
                // Column 0 of each category row must match the name of a generated series, and a
                // second series named "USED_" plus that name must also exist. Column 1 becomes the
                // title of the Y axis that the pair uses.
                foreach (DataRow row in dt_perskat.Rows)
                {
                    // The first category keeps the default pane and primary Y axis, so only its
                    // axis title is set here.
                    if (b_first)
                    {
                        DevExpress.XtraCharts.BarSeriesView vw
                            = (DevExpress.XtraCharts.BarSeriesView)Series[row[0].ToString()].View;
                        vw.Color = Color.LightBlue;
                        vw.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Solid;

                        DevExpress.XtraCharts.BarSeriesView vw_used
                            = (DevExpress.XtraCharts.BarSeriesView)Series[
                            "USED_" + row[0].ToString()].View;
                        vw_used.Color = Color.LightGreen;
                        vw_used.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Solid;

                        diagr.AxisY.Title.Visible = true;
                        diagr.AxisY.Title.Text = row[1].ToString();

                    }
                    else
                    {
                        DevExpress.XtraCharts.BarSeriesView vw
                            = (DevExpress.XtraCharts.BarSeriesView)Series[row[0].ToString()].View;
                        vw.Color = Color.LightBlue;
                        vw.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Solid;

                        DevExpress.XtraCharts.BarSeriesView vw_used
                            = (DevExpress.XtraCharts.BarSeriesView)Series[
                            "USED_" + row[0].ToString()].View;
                        vw_used.Color = Color.LightGreen;
                        vw_used.FillStyle.FillMode = DevExpress.XtraCharts.FillMode.Solid;

                        // Each later category gets a new pane stacked under the others and a
                        // secondary Y axis on the near side. Both of its series are moved onto
                        // that pane and axis, so every category is scaled on its own.
                        if ((vw != null) && (vw_used != null))
                        {
                            // Create a pane.
                            XYDiagramPane newPane = new XYDiagramPane();
                            // Add the pane to the Panes collection.
                            diagr.Panes.Add(newPane);

                            SecondaryAxisY axis = new SecondaryAxisY();
                            axis.Alignment = AxisAlignment.Near;
                            axis.Title.Visible = true;
                            axis.Title.Text = row[1].ToString();
                            diagr.SecondaryAxesY.Add(axis);

                            vw.AxisY = axis;
                            vw_used.AxisY = axis;
                            vw.Pane = newPane;
                            vw_used.Pane = newPane;
                            axis.GridLines.Visible = true;
                        }
                    }
                    b_first = false;
                }

                // The height grows with the number of series rather than with the number of panes.
                // With six series the control is 720 pixels high.
                Height = Series.Count * 120;
                diagr.PaneDistance = 5;
            }
            catch (DatabaseException dbexc)
            {
                // A failure while binding or styling is shown to the user, and the chart is left
                // as far as it got.
                cUserMessage.ShowMessage(dbexc.DatabaseMessage);
            }
            catch (Exception exc)
            {
                cUserMessage.ShowMessage(exc.Message);
            }
		}


		#region Events

		#region cJTShowResourceUse_MouseDoubleClick
		private void cJTShowResourceUse_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Converts the mouse position into chart hit information. SeriesPoint is null when the
			// click is not on a bar, and then nothing is raised.
			DevExpress.XtraCharts.ChartHitInfo hi = CalcHitInfo(e.X, e.Y);
			DevExpress.XtraCharts.SeriesPoint sp = hi.SeriesPoint;

			if (sp != null)
			{				
				if (jtchartclicked != null)
				{
					cJTEventArgs ce = new cJTEventArgs();
					ce.EventObject = sp.Argument;
					ce.EventParameter = ((DevExpress.XtraCharts.Series)hi.Series).Name;
					jtchartclicked(this, ce);
				}
			}
		}
		#endregion

		#endregion
	}
}
