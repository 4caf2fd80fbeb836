/*
 * Shows one KPI chart or Gantt chart as a home item. The constructor stores the connection, chart
 * type, user query and type string, then builds the panel. "Gantt" gets a cJTGanttChart, and any
 * other chart type gets a cJTKPIChart, which GetMyKPICharts creates once and keeps in KPIchart. A
 * right-click menu offers printing, which for the KPI chart opens a zoomed print preview through
 * it_Click. UpdatePanel does nothing, so the content stays fixed after construction.
 */
using System.Windows.Forms;
using System;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.Utils;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraPrinting;
using DevExpress.XtraPivotGrid.Services;
using JTLib;
using Isy.Nis.WinMapLink;
using JTCharts;
using WELDEBEX;
using JTDBConn;
using JTReports;
using JTUserMessage;
using eDOCSQuickViewer;
using LanviZo;
using QuadaNix;


namespace SeldaNex
{
    public class cJTMyKPIReportsPanel : cJTHomeItem
    {
        /// <summary>
        /// Backing delegate for homeitemclick, changed only through the lock-free accessors below.
        /// </summary>
        private EventHandler homeitemclickhandler;
        public event EventHandler homeitemclick
        {
            // Lock-free subscribe: combine the handler with a snapshot of the field and store the
            // result only if the field still holds that snapshot. If another thread changed it in
            // between, CompareExchange returns the newer value and the loop retries with it.
            add
            {
                EventHandler oldeventhandler, curreventhandler, newEventHandler;

                curreventhandler = this.homeitemclickhandler;
                do
                {
                    oldeventhandler = curreventhandler;
                    newEventHandler = (EventHandler)EventHandler.Combine(oldeventhandler, value);
                    curreventhandler = System.Threading.Interlocked.CompareExchange<
                              EventHandler>(ref homeitemclickhandler, newEventHandler, oldeventhandler);
                } while (curreventhandler != oldeventhandler);
            }
            // Same retry loop as add, using Remove; removing a handler that is not subscribed
            // leaves the delegate unchanged.
            remove
            {
                EventHandler oldeventhandler, curreventhandler, newEventHandler;

                curreventhandler = this.homeitemclickhandler;
                do
                {
                    oldeventhandler = curreventhandler;
                    newEventHandler = (EventHandler)EventHandler.Remove(oldeventhandler, value);
                    curreventhandler = System.Threading.Interlocked.CompareExchange<
                              EventHandler>(ref homeitemclickhandler, newEventHandler, oldeventhandler);
                } while (curreventhandler != oldeventhandler);
            }
        }

        string s_maaltaltype;

        /// <summary>
        /// Kept so it_Click can print the chart; it stays null for Gantt panels.
        /// </summary>
        JTCharts.cJTKPIChart KPIchart = null;

        /// <summary>
        /// Builds the chart only on the first call, so repeated calls never add a second control.
        /// The chart is docked to fill the panel and added only if it is not disposed after
        /// construction.
        /// </summary>
        private void GetMyKPICharts()
        {
            if (this.KPIchart == null)
            {
                KPIchart = new cJTKPIChart(this.activeconn, this.s_maaltaltype, this.s_paneltype, this.usr_qry.QueryName);
                if (!this.KPIchart.IsDisposed)
                {
                    this.KPIchart.Dock = DockStyle.Fill;
                    this.homeitempanel.Controls.Add(this.KPIchart);
                }
            }
        }

        private void CreateMyKPIPanel()
        {
            // Exact, case-sensitive match: only "Gantt" takes this branch, and every other chart
            // type goes to the KPI chart path.
            if (this.s_paneltype == "Gantt")
            {
                ContextMenuStrip cms_print = new ContextMenuStrip();
                ToolStripItem tsi_print = new ToolStripMenuItem();
                tsi_print.Text = cJTApplicationText.GetUserMessage("MPrint");
                tsi_print.Image = cLanviZo.GetJTImage("PrintSmall");
                cms_print.Items.Add(tsi_print);

                this.homeitempanel = new cJTPanelControl();
                this.homeitempanel.AutoScroll = true;
                this.homeitempanel.Tag = this.usr_qry.ObjectID;
                this.homeitempanel.ContextMenuStrip = cms_print;

                // This chart is held only by the panel's controls, not by KPIchart.
                cJTGanttChart kpichart = new cJTGanttChart(this.activeconn, this.s_maaltaltype, this.s_paneltype, this.usr_qry.QueryName);
                if (!kpichart.IsDisposed)
                {
                    kpichart.Dock = DockStyle.Fill;
                    this.homeitempanel.Controls.Add(kpichart);
                }
            }
            else
            {
                //Context Menus
                //printcontextmenu
                ContextMenuStrip cms_print = new ContextMenuStrip();
                ToolStripItem tsi_print = new ToolStripMenuItem();
                tsi_print.Text = cJTApplicationText.GetUserMessage("MPrint");
                tsi_print.Click += new EventHandler(it_Click);
                tsi_print.Image = cLanviZo.GetJTImage("PrintSmall");
                cms_print.Items.Add(tsi_print);

                // The panel must exist before GetMyKPICharts runs, because that method adds the
                // chart to it.
                this.homeitempanel = new cJTPanelControl();
                this.homeitempanel.AutoScroll = true;
                this.homeitempanel.Tag = this.usr_qry.ObjectID;
                this.homeitempanel.ContextMenuStrip = cms_print;
                this.GetMyKPICharts();
            }
        }

        /// <summary>
        /// Zoom scales the chart to the page before the preview opens; nothing happens if no KPI
        /// chart was built.
        /// </summary>
        void it_Click(object sender, EventArgs e)
        {
            if (this.KPIchart != null)
            {
                KPIchart.OptionsPrint.SizeMode = DevExpress.XtraCharts.Printing.PrintSizeMode.Zoom;
                KPIchart.ShowPrintPreview();
            }
        }
        
        /// <summary>
        /// Refresh events are ignored, since the content is built once in the constructor.
        /// </summary>
        public override void UpdatePanel(string s_event, string s_param, cDBConn conn)
        {

        } 
        
        public override string Name
        {
            get { return "KpiReport";}
        }

        /// <summary>
        /// Fields are set first because CreateMyKPIPanel reads the connection, type strings and
        /// query.
        /// </summary>
        public cJTMyKPIReportsPanel(cDBConn conn, cUserQuery qry, string s_charttype, string type)
        {
            this.activeconn = conn;
            this.s_paneltype = s_charttype;
            this.usr_qry = qry;
            this.s_maaltaltype = type;
            this.CreateMyKPIPanel();
        }
    }
}
