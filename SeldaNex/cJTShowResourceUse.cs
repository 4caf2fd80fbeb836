/*
 * Draws a bar chart of hours per date, taking its rows from PersCatUseTable, which is built from
 * the category table, the date range, the estimate flag and the report parameters. The constructor
 * binds the data and styles the series. It expects the data to produce one series named by each
 * category row's first column and one named by that value prefixed with USED_. Every category
 * after the first is moved into its own pane with its own secondary Y axis, so the categories
 * stack vertically. A double click on a bar raises jtchartclicked with the bar's date and its
 * series name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraCharts;
using System.Data;
using System.Drawing;
using JTDBConn;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using QuadaNix;
using cJTFonts = FDVLib.cJTFonts;

namespace SeldaNex
{
	public class cJTShowResourceUse : ChartControl
	{
		public event System.EventHandler jtchartclicked = null;

        public cJTShowResourceUse(DataTable dt_perskat, DateTime d_start, DateTime d_end, bool b_showest, cReportParams reppar)
		{
			try
			{
				// Hit testing is switched on so that CalcHitInfo in the double-click handler can
				// report which series point was clicked.
				RuntimeHitTesting = true;
				this.MouseDoubleClick+=new MouseEventHandler(cJTShowResourceUse_MouseDoubleClick);
				Location = new Point(0,0);
				Width = 1000;
				ViewType vt = new ViewType();
				// The table is split into series by perskat_k, with dato as the date argument and
				// timer as the plotted value.
				DataSource = new PersCatUseTable(dt_perskat, d_start, d_end, b_showest, reppar);
				SeriesDataMember = "perskat_k";
				SeriesTemplate.ArgumentDataMember = "dato";
				SeriesTemplate.ArgumentScaleType=ScaleType.DateTime;
				SeriesTemplate.ValueDataMembers.AddRange(new string[]{"timer"});
				// The later casts to BarSeriesView rely on this template view being a bar view.
				SeriesTemplate.View = new SeriesBase(vt).View;
				SeriesTemplate.Label.Visible=false;
				Legend.Visible=false;
				ChartTitle ct = new ChartTitle();
				ct.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize+6);
				ct.Text = cJTApplicationText.GetUserMessage("ShowResourceUseFormTitle");
				Titles.Add(ct);
				XYDiagram diagram3 = (XYDiagram)Diagram;
				// ts.Days counts whole days only; for example, 1 January to 15 February gives 45,
				// which switches the axis labels to month and year.
				TimeSpan ts = d_end - d_start;
				int i_days = ts.Days;

				if (i_days > 30) // Hvis der er vist datoer for en hel måned eller mere
				{
					diagram3.AxisX.DateTimeOptions.Format = DateTimeFormat.MonthAndYear;
				}

				diagram3.AxisX.Label.Staggered = true;
                bool b_first = true;
                // The first category keeps the default pane and the primary Y axis, and its second
                // column becomes that axis title; each later category gets a new pane and a
                // secondary axis titled the same way.
                foreach (DataRow dr in dt_perskat.Rows)
                {
                    if (b_first == true)
					{
						BarSeriesView sv = (BarSeriesView)this.Series[dr[0].ToString()].View;

						// Light blue marks the category's own series and light green its USED_
						// series, in every pane.
						sv.Color = Color.LightBlue;
						sv.FillStyle.FillMode = FillMode.Solid;
						BarSeriesView sv1 = (BarSeriesView)this.Series["USED_"+ dr[0].ToString()].View;
						sv1.Color = Color.LightGreen;
						sv1.FillStyle.FillMode = FillMode.Solid;
						diagram3.AxisY.Title.Visible = true;
						diagram3.AxisY.Title.Text = dr[1].ToString();
					}
					else
					{
						BarSeriesView sv = (BarSeriesView)this.Series[dr[0].ToString()].View;

						sv.Color = Color.LightBlue;
						sv.FillStyle.FillMode = FillMode.Solid;
						BarSeriesView sv1 = (BarSeriesView)this.Series["USED_"+ dr[0].ToString()].View;
						sv1.Color = Color.LightGreen;
						sv1.FillStyle.FillMode = FillMode.Solid;

                        if (sv != null && sv1 != null)
                        {
                            XYDiagramPane xYDiagramPane = new XYDiagramPane();
                            diagram3.Panes.Add(xYDiagramPane);
                            SecondaryAxisY sAxy = new SecondaryAxisY();
                            sAxy.Alignment = AxisAlignment.Near;
                            sAxy.Title.Visible = true;
                            sAxy.Title.Text = dr[1].ToString();
                            diagram3.SecondaryAxesY.Add(sAxy);
                            sv.AxisY=sAxy;
                            sv1.AxisY=sAxy;
                            sv.Pane=xYDiagramPane;
                            sv1.Pane=xYDiagramPane;
                            sAxy.GridLines.Visible = true;
                        }
					}
					b_first = false;
                }
				// Each series gets 120 pixels of height, so three categories, which make six
				// series, give a chart 720 pixels tall.
				Height = ((System.Collections.CollectionBase)this.Series).Count*120;
                ((XYDiagram2D)diagram3).PaneDistance=5;
			}
			catch(cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}
			catch(Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}
		private void  cJTShowResourceUse_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// A click on empty chart area yields no series point, and nothing is raised.
			ChartHitInfo chit = CalcHitInfo(e.X, e.Y);
			SeriesPoint sp = chit.SeriesPoint;
			if(sp != null) 
			{ 
				string s_val = "Argument: " + sp.Argument.ToString();
                string s_desc = "Value(s): " + sp.Values[0].ToString();
                if (sp.Values.Length > 1)
                {
                    for (int j = 1; j < sp.Values.Length; j++)
                    {
                        s_desc = s_desc + ", " + sp.Values[j].ToString();
                    }
                }

				// The event fires only when a listener is attached: EventObject is the clicked
				// bar's date argument and EventParameter is the series name, for example "USED_"
				// followed by the category key for a green bar.
				if(jtchartclicked!=null)
				{
					// Send eventparameter to form

					cJTEventArgs jta = new cJTEventArgs();
					jta.EventObject = sp.Argument;
					jta.EventParameter = ((Series)chit.Series).Name;
					jtchartclicked(this, jta);
				}
			}
			else
			{
			}
		}
	}
}
