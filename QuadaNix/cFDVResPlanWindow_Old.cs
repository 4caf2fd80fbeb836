/*
 * Builds a simpler resource-plan window in which a chart with no categories and no report
 * parameters, and an empty start and end of now, fills the form under an empty filter panel docked
 * at the top.
 */
using System;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using DevExpress.XtraScheduler.Drawing;

namespace QuadaNix
{
    public class cFDVResPlanWindow_Old : cJTRibbonFormWindow
    {
        protected DatabaseHandler activeconn;
        public cFDVResPlanWindow_Old(DatabaseHandler conn)

        {
            this.Text = FDVLib.cStartData.JTFormTitle;
            InitializeRibbonForm("");
            activeconn = conn;

            cFDVResourcePlan l_chart = new cFDVResourcePlan(null, DateTime.Now, DateTime.Now, false,null);
            l_chart.Dock = DockStyle.Fill;
            this.Controls.Add(l_chart);

            cJTPanelControl pan_filter = new cJTPanelControl();
            pan_filter.Dock = DockStyle.Top;

            // The top panel is added after the Fill chart, so WinForms docks it first and the
            // chart fills the space below it.
            this.Controls.Add(pan_filter);
            AddRibbon();
        }


    }
}
