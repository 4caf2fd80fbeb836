/*
 * Plots two line curves from the first table of a given DataSet against its numeric column X. F is
 * drawn as f(t) on the primary Y axis, and R is drawn as R(t) on a secondary Y axis with its own
 * scale. The chart title and all axis titles come from cJTApplicationText messages. The table must
 * provide X, F and R columns, because the series bind to them by name.
 */
using System.Windows.Forms;
using System.Drawing;
using DevExpress.XtraCharts;
using System.Data;
using FDVLib;





namespace QuadaNix
{
    public class cRCMLifetimeForm : cJTRibbonFormWindow
    {

        /// <summary>
        /// Only the first table of ds is read; any other tables are ignored.
        /// </summary>
        public cRCMLifetimeForm(DataSet ds)
        {

            string TranslationKey = "LOVSTD";
            InitializeRibbonForm(TranslationKey);
            this.Text = cStartData.JTFormTitle;

            this.StartPosition = FormStartPosition.CenterScreen;
            this.AutoScroll = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.Font = cJTFonts.JTFont;

            ChartControl lifetimechart = new ChartControl();

            ChartTitle titleCaption = new ChartTitle();

            titleCaption.Font = cJTFonts.JTBoldFont(cJTFonts.JTFontSize+6);
            titleCaption.Text = cJTApplicationText.GetUserMessage("LIFETIMETITLE");
            lifetimechart.Titles.Add(titleCaption);

            // The series names F and R are internal; the legend shows the LegendText values set
            // below.
            Series ff = new Series("F", ViewType.Line);
            Series rr = new Series("R", ViewType.Line);

            lifetimechart.Series.Add(ff);
            lifetimechart.Series.Add(rr);

            // Both series bind to the same table and argument column, so their points share the X
            // positions.
            ff.DataSource = ds.Tables[0];
            ff.ArgumentScaleType = ScaleType.Numerical;
            ff.ArgumentDataMember = "X";

            ff.ValueScaleType = ScaleType.Numerical;
            // Each series takes a single value column, so each point is one (X, value) pair.
            ff.ValueDataMembers.AddRange(new string[] { "F" });
            ff.LegendText = "f(t)";
            ff.Label.Visible = false;

            rr.DataSource = ds.Tables[0];
            rr.ArgumentScaleType = ScaleType.Numerical;
            rr.ArgumentDataMember = "X";

            rr.ValueScaleType = ScaleType.Numerical;
            rr.ValueDataMembers.AddRange(new string[] { "R" });
            rr.LegendText = "R(t)";
            rr.Label.Visible = false;

            //set the Primary Axis's Properties
            if (lifetimechart.Diagram != null)
            {
               
                ((XYDiagram)lifetimechart.Diagram).AxisY.Title.Text = cJTApplicationText.GetUserMessage("SANNSTETTHET");
                ((XYDiagram)lifetimechart.Diagram).AxisY.Title.Visible = true;
                ((XYDiagram)lifetimechart.Diagram).AxisX.Title.Text = cJTApplicationText.GetUserMessage("TIME");
                ((XYDiagram)lifetimechart.Diagram).AxisX.Title.Visible = true;

                ((XYDiagram)lifetimechart.Diagram).SecondaryAxesY.Clear();
                // Existing secondary axes are cleared first, so this axis is the only one; R is
                // then moved onto it, and F keeps the primary axis scale.
                SecondaryAxisY myAxisY2 = new SecondaryAxisY("axisY");
                myAxisY2.Title.Text = cJTApplicationText.GetUserMessage("FUNKSANNS");
                myAxisY2.Title.Visible = true;
                myAxisY2.Visible = true;
                ((XYDiagram)lifetimechart.Diagram).SecondaryAxesY.Add(myAxisY2);
                ((XYDiagramSeriesViewBase)rr.View).AxisY = myAxisY2;
            }

            // The chart fills the whole form, and with no other controls it takes the entire
            // client area.
            lifetimechart.Dock = DockStyle.Fill;
    
            this.Controls.Add(lifetimechart);

           
            // The ribbon is added after the chart, in the same order cCostDetailsForm uses.
            AddRibbon();

             

     
        }

      
    }
}
