/*
 * Shows a cleaning-workload overview in three grids that all read from one DataSet. The
 * constructor first defines the three tables. It then fills them with SQL aggregates: yearly
 * man-years per building, daily hours for weekly tasks, and per-week hours for the other tasks.
 * Only after that does it build the grids that display them. On the two task summaries, a toolbar
 * button turns the focused row or group into a SQL condition and opens CleaningsTasks with it. The
 * man-year grid can open a building on double-click or regenerate its cleaning data through
 * Renholdsberegninger, and the loaders report database errors through cUserMessage instead of
 * throwing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraCharts;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout;
using PelmeVex;
using JTDBConn;
using FDVLib;
using FDVSQL;
using FDVSQL.Renhold;
using FDVUserMessage;
using QuadaNix.Dialogbilder;
using SeldaNex;

namespace QuadaNix.Oversiktsbilder
{
    /// <summary>
    /// Fills its parent and hosts a toolbar above a panel that holds three fixed-size group boxes,
    /// each containing one detail grid.
    /// </summary>
    public class DriftVedl : XtraUserControl
    {
        private cJTDevExToolStrip det_tstr;
        private cJTPanelControl pan_main;
        private cJTPopupContainerEdit com_pro;
        private cJTPopupContainerEdit com_probld;
        /// <summary>
        /// Single DataSet shared by all three loaders and all three grids; it is passed by ref both
        /// to GetDataSet and to each cJTDetailGridControl.
        /// </summary>
        private DataSet _DataModel;
        private cJTDetailGridControl gridcpromanyears;
        private cJTDetailGridControl gridmworkshop;
        private cJTDetailGridControl gridtaskssummary;
        private cJTDetailGridControl gridtaskssummary_others;
        private LayoutControl lc;
        /// <summary>
        /// Created in InitializeComponent and released in Dispose.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Defines the three tables and their columns. Each column name matches an alias in the
        /// matching loader's SELECT (manyearsbld_dev, for example, is computed in SQL, not here),
        /// so renaming one side requires renaming the other. The constructor runs this before any
        /// loader fills the DataSet.
        /// </summary>
        private void CreateDataSet()
        {
            this._DataModel = new DataSet();

            // One row per building: man-years in total, man-years for rows that have a team
            // (related), and their difference.
            var tableCPromAnYears = new DataTable("cpromanyears");
            this._DataModel.Tables.Add(tableCPromAnYears);
            this._DataModel.Tables["cpromanyears"].Columns.Add(new DataColumn("probld_code", typeof(string)));
            this._DataModel.Tables["cpromanyears"].Columns.Add(new DataColumn("pro", typeof(string)));
            this._DataModel.Tables["cpromanyears"].Columns.Add(new DataColumn("probld", typeof(string)));
            this._DataModel.Tables["cpromanyears"].Columns.Add(new DataColumn("manyearsbld", typeof(double)));
            this._DataModel.Tables["cpromanyears"].Columns.Add(new DataColumn("manyearsbld_related", typeof(double)));
            this._DataModel.Tables["cpromanyears"].Columns.Add(new DataColumn("manyearsbld_dev", typeof(double)));

            // Weekly tasks split by weekday; dag is the display label and dag_nr (1 = Monday to 7
            // = Sunday) is the number the details filter reads.
            var tableTasksSummaryWeek = new DataTable("taskssummaryweek");
            this._DataModel.Tables.Add(tableTasksSummaryWeek);
            this._DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("dag", typeof(string)));
            this._DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("dag_nr", typeof(int)));            
            this._DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("pro", typeof(string)));
            this._DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("pro_code", typeof(string)));
            this._DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("probld", typeof(string)));
            this._DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("probld_code", typeof(string)));
            this._DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("mworkshop", typeof(string)));
            this._DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("mworkshop_code", typeof(string)));
            this._DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("mwotask", typeof(string)));
            this._DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("mwotask_code", typeof(string)));
            this._DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("cleaning_time", typeof(double)));

            // Non-weekly tasks summed per mwoweek_id instead of per day; the week id is kept as a
            // string.
            var tableTasksSummaryOthers = new DataTable("taskssummaryother");
            this._DataModel.Tables.Add(tableTasksSummaryOthers);
            this._DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("mwoweek_id", typeof(string)));
            this._DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("pro", typeof(string)));
            this._DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("pro_code", typeof(string)));
            this._DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("probld", typeof(string)));
            this._DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("probld_code", typeof(string)));
            this._DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("mworkshop", typeof(string)));
            this._DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("mworkshop_code", typeof(string)));
            this._DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("mwotask", typeof(string)));
            this._DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("mwotask_code", typeof(string)));
            this._DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("cleaning_time", typeof(double)));
        }

        /// <summary>
        /// Reacts only to the "Refresh" event; any other s_event, and s_param, are ignored. When
        /// the DataSet holds uncommitted changes it asks the user the ASKSAVE question.
        /// </summary>
        public void UpdateData(string s_event, string s_param)
        {
            if (s_event == "Refresh")
            {
                if (this._DataModel.HasChanges())
                {
                    cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKSAVE"),
                        cStartData.JTAppMainName);
                }
            }
        }

        /// <summary>
        /// Loads hours for tasks whose process plan is not weekly, grouped by week id, building,
        /// team and task. The inner query sums minutes and divides by 60; the outer query adds only
        /// the project, building, team and task names.
        /// </summary>
        private void GetTasksSummaryOthers()
        {
            var s_err = "OK";
            try
            {
                // Rows with no team get the localized NOTEAMGIVEN text as their team name, so they
                // still show as a named group of their own.
                var s_sel = "c.mwoweek_id, (select p.name from pro p, probld pb where p.pro_code = pb.pro_code and pb.probld_code = c.probld_code) pro, (select pb.pro_code from probld pb where pb.probld_code = c.probld_code) pro_code, (select name from probld where probld_code = c.probld_code) probld, c.probld_code, case when c.mworkshop_code is null then '" + cJTApplicationText.GetUserMessage("NOTEAMGIVEN") + "' else (select description from mworkshop where mworkshop_code = c.mworkshop_code) end mworkshop, c.mworkshop_code, (select description from mwotask where mwotask_code = c.mwotask_code) mwotask, c.mwotask_code, c.cleaning_time from (";
            // A service row without a week plan counts once; one with a plan counts once per day,
            // using the seven day values summed with nulls taken as 0. Example: 30 minutes with
            // Monday, Wednesday and Friday set to 1 gives 30 * 3 / 60 = 1.5 hours.
            s_sel = s_sel + @"select sum(" + isyDBC.isyNvl("r.cleaning_time_min", "0") + " * case when r.mwoweekplan_code is null then 1 else (" + isyDBC.isyNvl("w.t_monday", "0") + "+" + isyDBC.isyNvl("w.t_tuesday", "0") + "+" + isyDBC.isyNvl("w.t_wednesday", "0") + "+" + isyDBC.isyNvl("w.t_thursday", "0") + "+" + isyDBC.isyNvl("w.t_friday", "0") + "+" + isyDBC.isyNvl("w.t_saturday", "0") + "+" + isyDBC.isyNvl("w.t_sunday", "0") + ") end))/60 cleaning_time, ";
            s_sel = s_sel + @" pp.mwoweek_id, ";
            s_sel = s_sel + @" r.probld_code, ";
            s_sel = s_sel + @" r.mworkshop_code, ";
            s_sel = s_sel + @" r.mwotask_code ";
            // The inner joins drop services without a process plan or plan period, and a service
            // adds to every matching plan-period row's week id; the left join keeps services
            // without a week plan so the case above can count them once.
            s_sel = s_sel + @" from ccromservice r inner join mwoprocplan p on r.mwoprocplan_code = p.mwoprocplan_code inner join mwoplanper pp on r.mwoprocplan_code = pp.mwoprocplan_code left outer join mwoweekplan w on r.mwoweekplan_code = w.mwoweekplan_code ";
            // weeklytask null is treated as 'N', so only plans marked 'J' are left out here.
            s_sel = s_sel + @" where " + isyDBC.isyNvl("p.weeklytask", "'N'") + @" <> 'J' ";
            s_sel = s_sel + @" group by ";
            s_sel = s_sel + @" pp.mwoweek_id, ";
            s_sel = s_sel + @" r.probld_code, ";
            s_sel = s_sel + @" r.mworkshop_code, ";
            s_sel = s_sel + @" r.mwotask_code ";
            s_sel = s_sel + @" ) c ";               
                // Any error text other than "OK" becomes a cDBException, so both failure kinds end
                // in a message box below.
                s_err = cActiveConn.ActiveConn.GetDataSet(ref this._DataModel, @"taskssummaryother", @"select " +  s_sel);

         if (s_err != "OK") throw new cDBException(s_err);
            }
            catch (cDBException err)
            {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }


        /// <summary>
        /// Loads hours for weekly tasks (weeklytask = 'J') once per weekday into taskssummaryweek.
        /// One query is written for Monday; the other six are made by replacing every "t_monday" in
        /// it, which changes both the summed multiplier and the &gt; 0 filter.
        /// </summary>
        private void GetTasksSummaryWeek()
        {
            var s_err = "OK";
            try
            {
                var s_sel = "(select p.name from pro p, probld pb where p.pro_code = pb.pro_code and pb.probld_code = c.probld_code) pro, (select pb.pro_code from probld pb where pb.probld_code = c.probld_code) pro_code, (select name from probld where probld_code = c.probld_code) probld, c.probld_code, case when c.mworkshop_code is null then '" + cJTApplicationText.GetUserMessage("NOTEAMGIVEN") + "' else (select description from mworkshop where mworkshop_code = c.mworkshop_code) end mworkshop, c.mworkshop_code, (select description from mwotask where mwotask_code = c.mwotask_code) mwotask, c.mwotask_code, c.cleaning_time from (";
                // Minutes times that day's count, divided by 60. Example: a 20-minute task with
                // t_tuesday = 2 adds 40 / 60 ≈ 0.67 hours to the Tuesday row for its building,
                // team and task.
                s_sel = s_sel + @"select sum(" + isyDBC.isyNvl("r.cleaning_time_min", "0") + " * " + isyDBC.isyToNum(isyDBC.isyNvl("w.t_monday", "'0'")) + ")/60 cleaning_time, ";
                s_sel = s_sel + @" r.probld_code, ";
                s_sel = s_sel + @" r.mworkshop_code, ";
                s_sel = s_sel + @" r.mwotask_code ";
                s_sel = s_sel + @" from ccromservice r, mwoweekplan w, mwoprocplan p ";
                // The inner join plus the > 0 test leave out services without a week plan, and
                // days on which the plan is not set.
                s_sel = s_sel + @" where r.mwoweekplan_code = w.mwoweekplan_code and " + isyDBC.isyToNum(isyDBC.isyNvl("w.t_monday", "0")) + @" > 0";
                s_sel = s_sel + @" and r.mwoprocplan_code = p.mwoprocplan_code and p.weeklytask = 'J' ";
                s_sel = s_sel + @" group by ";
                s_sel = s_sel + @" r.probld_code, ";
                s_sel = s_sel + @" r.mworkshop_code, ";
                s_sel = s_sel + @" r.mwotask_code ";
                s_sel = s_sel + @" ) c ";                                
                // The label is prefixed with the day number so the grid, which groups by dag
                // ascending as text, lists days Monday to Sunday instead of alphabetically; dag_nr
                // carries the same number for the details filter.
                s_err = cActiveConn.ActiveConn.GetDataSet(ref this._DataModel, @"taskssummaryweek", @"select '1 - " + cJTApplicationText.GetUserMessage("MONDAY") + @"' dag, 1 dag_nr, " + s_sel);
                s_err = cActiveConn.ActiveConn.GetDataSet(ref this._DataModel, @"taskssummaryweek", @"select '2 - " + cJTApplicationText.GetUserMessage("TUESDAY") + @"' dag, 2 dag_nr, " + s_sel.Replace("t_monday", "t_tuesday"));
                s_err = cActiveConn.ActiveConn.GetDataSet(ref this._DataModel, @"taskssummaryweek", @"select '3 - " + cJTApplicationText.GetUserMessage("WEDNESDAY") + @"' dag, 3 dag_nr, " + s_sel.Replace("t_monday", "t_wednesday"));
                s_err = cActiveConn.ActiveConn.GetDataSet(ref this._DataModel, @"taskssummaryweek", @"select '4 - " + cJTApplicationText.GetUserMessage("THURSDAY") + @"' dag, 4 dag_nr, " + s_sel.Replace("t_monday", "t_thursday"));
                s_err = cActiveConn.ActiveConn.GetDataSet(ref this._DataModel, @"taskssummaryweek", @"select '5 - " + cJTApplicationText.GetUserMessage("FRIDAY") + @"' dag, 5 dag_nr, " + s_sel.Replace("t_monday", "t_friday"));
                s_err = cActiveConn.ActiveConn.GetDataSet(ref this._DataModel, @"taskssummaryweek", @"select '6 - " + cJTApplicationText.GetUserMessage("SATURDAY") + @"' dag, 6 dag_nr, " + s_sel.Replace("t_monday", "t_saturday"));
                s_err = cActiveConn.ActiveConn.GetDataSet(ref this._DataModel, @"taskssummaryweek", @"select '7 - " + cJTApplicationText.GetUserMessage("SUNDAY") + @"' dag, 7 dag_nr, " + s_sel.Replace("t_monday", "t_sunday"));

               
                if (s_err != "OK") throw new cDBException(s_err);
            }
            catch (cDBException err)
            {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// Converts yearly cleaning hours per building into man-years. The divisor is the hours in
        /// one man-year, read from ccparam row 1 as weekly working time times working weeks per
        /// year.
        /// </summary>
        private void GetDataManYear()
        {
            var s_err = "OK";
            try
            {
                var s_wtime = "select " + isyDBC.isyNvl("full_week_worktime*workweeks_per_year", "0") + " from ccparam where ccparam_id = 1";
                var d_wtime = HelpClasses.GetDBDouble(s_wtime);
                // A missing or zero divisor (null becomes 0) shows CPROSTDNOTEXISTS and leaves the
                // table unfilled, which also keeps the SQL from dividing by zero.
                if (d_wtime != 0)
                {
                    var s_sel = @"select (select p.name from pro p, probld pb where p.pro_code = pb.pro_code and pb.probld_code = c.probld_code) pro, c.probld_code, (select name from probld where probld_code = c.probld_code) probld, c.manyearsbld, c.manyearsbld_related, (c.manyearsbld - c.manyearsbld_related) manyearsbld_dev from (";
                    // InvariantCulture writes the divisor with a decimal point whatever the user's
                    // locale. The left join keeps buildings without services, at 0 man-years.
                    // Example: 37.5 * 45 = 1687.5 hours; a building with 3375 hours, 1687.5 of
                    // them with a team, gets manyearsbld 2, manyearsbld_related 1 and
                    // manyearsbld_dev 1. "order by 4" refers to the fourth output column,
                    // manyearsbld, largest first.
                    s_sel = s_sel + @"select b.probld_code, sum(" + isyDBC.isyNvl("cc.avg_year_cls_time_hrs", "0") + ") / " + d_wtime.ToString(CultureInfo.InvariantCulture) + " manyearsbld, sum(case when cc.mworkshop_code is null then 0 else " + isyDBC.isyNvl("cc.avg_year_cls_time_hrs", "0") + " end) / " + d_wtime.ToString(CultureInfo.InvariantCulture) + " manyearsbld_related from probld b left outer join ccromservice cc on b.probld_code = cc.probld_code where 1=1 group by b.probld_code) c order by 4 desc ";                    
                    s_err = cActiveConn.ActiveConn.GetDataSet(ref this._DataModel, @"cpromanyears", s_sel);
                    if (s_err != "OK") throw new cDBException(s_err);
                }
                else
                {
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CPROSTDNOTEXISTS"));
                }
            }
            catch (cDBException err)
            {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ShowMessage(err.Message);
            }
        }

        /// <summary>
        /// Builds the layout, loads all three tables and then creates the grids over them; jtnode
        /// is only passed on to the toolbar.
        /// </summary>
        public DriftVedl(cNodeType jtnode)
        {
            this.InitializeComponent();
            this.CreateDataSet();
            this.Dock = DockStyle.Fill;

            this.pan_main = new cJTPanelControl();
            this.pan_main.Dock = DockStyle.Fill;
            this.Controls.Add(this.pan_main);

            // The toolbar is added after the fill panel; WinForms docks the last-added control
            // first, so the toolbar takes the top strip and the panel fills the rest.
            this.det_tstr = new cJTDevExToolStrip(cActiveConn.ActiveConn, "FORM", "Get", jtnode);
            this.det_tstr.Dock = DockStyle.Top;
            this.Controls.Add(this.det_tstr);

            // Loading happens before any grid is constructed, so each grid is created over tables
            // that are already filled.
            this.GetDataManYear();
            this.GetTasksSummaryWeek();
            this.GetTasksSummaryOthers();
            // Top offset shared by the group boxes: man-years on the left at x 10 (970 high), the
            // weekly summary top right at x 620, and the other summary below it at y + 490,
            // leaving 10 pixels under the 480-high box above.
            var i_init_y = 10;
            var xtraUserControlcpromanyears = new XtraUserControl();
            // The man-year grid has no new or delete buttons; instead it gets a GenCCData button,
            // routed to gridcpromanyears_jttoolbarclicked.
            this.gridcpromanyears = new cJTDetailGridControl(ref this._DataModel, "CPROMANYEARS", ref xtraUserControlcpromanyears, null, false, true);
            this.gridcpromanyears.ShowGridAutoFilterRow = true;
            this.gridcpromanyears.HideToolbarItem("NewRel");
            this.gridcpromanyears.HideToolbarItem("Delete");
            this.gridcpromanyears.AddToolbarItem("GenCCData", cJTApplicationText.GetUserMessage("CPROGEN"), "CoinSmall");
            this.gridcpromanyears.HandleToolbarEvent = false;
            this.gridcpromanyears.jttoolbarclicked += new EventHandler(this.gridcpromanyears_jttoolbarclicked);
            // Called before this control's own handler is attached; that handler opens the
            // selected building.
            gridcpromanyears.RemoveDoubleClickEvent();
            this.gridcpromanyears.DoubleClick += new EventHandler(this.gridcpromanyears_DoubleClick);
            xtraUserControlcpromanyears.Dock = DockStyle.Fill;
            var scpromanyears = new GroupControl();
            scpromanyears.Size = new Size(600, 970);
            scpromanyears.Location = new Point(10, i_init_y);
            scpromanyears.Text = cJTApplicationText.GetUserMessage("CPROBEHOV");
            scpromanyears.Controls.Add(xtraUserControlcpromanyears);
            this.pan_main.Controls.Add(scpromanyears);
            
            var xtraUserControlGridmworkshop = new XtraUserControl();
            // Both task summaries attach the same gridtaskssummary_jttoolbarclicked handler, which
            // tells them apart by the sender.
            this.gridtaskssummary = new cJTDetailGridControl(ref this._DataModel, "TASKSSUMMARYWEEK", ref xtraUserControlGridmworkshop, null, false, true);
            this.gridtaskssummary.HideToolbarItem("NewRel");
            this.gridtaskssummary.HideToolbarItem("Delete");
            this.gridtaskssummary.AddToolbarItem("ShowTasksDetails", cJTApplicationText.GetUserMessage("ShowTasksDetails"), "CoinSmall");
            this.gridtaskssummary.jttoolbarclicked += new EventHandler(this.gridtaskssummary_jttoolbarclicked);
            this.gridtaskssummary.ShowGridAutoFilterRow = true;
            gridtaskssummary.RemoveDoubleClickEvent();
            this.gridtaskssummary.DoubleClick += new EventHandler(this.gridlealogpart_DoubleClick);
            this.gridtaskssummary.HandleToolbarEvent = false;
            // Grouping by dag gives one group per weekday, and the group summary below adds up the
            // cleaning_time hours in each group.
            gridtaskssummary.GroupByColumn("dag", DevExpress.XtraGrid.ColumnGroupInterval.Default,
                DevExpress.Data.ColumnSortOrder.Ascending);
            DevExpress.XtraGrid.GridGroupSummaryItem gtsg = new DevExpress.XtraGrid.GridGroupSummaryItem();
            gtsg.DisplayFormat = "Sum timer {0:n2}";
            gtsg.FieldName = "cleaning_time";
            gtsg.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            gridtaskssummary.AddGridSummary(gtsg);
            xtraUserControlGridmworkshop.Dock = DockStyle.Fill;
            var scmworkshop = new GroupControl();
            scmworkshop.Size = new Size(600, 480);
            scmworkshop.Location = new Point(620, i_init_y);
            scmworkshop.Text = cJTApplicationText.GetUserMessage("TASKSSUMMARYWEEK");
            scmworkshop.Controls.Add(xtraUserControlGridmworkshop);
            this.pan_main.Controls.Add(scmworkshop);

            var xtraUserControlGridtaskssummaryothers = new XtraUserControl();
            this.gridtaskssummary_others = new cJTDetailGridControl(ref this._DataModel, "TASKSSUMMARYOTHER", ref xtraUserControlGridtaskssummaryothers, null, false, true);
            this.gridtaskssummary_others.HideToolbarItem("NewRel");
            this.gridtaskssummary_others.HideToolbarItem("Delete");
            this.gridtaskssummary_others.AddToolbarItem("ShowTasksDetails", cJTApplicationText.GetUserMessage("ShowTasksDetails"), "CoinSmall");
            this.gridtaskssummary_others.jttoolbarclicked += new EventHandler(this.gridtaskssummary_jttoolbarclicked);
            this.gridtaskssummary_others.ShowGridAutoFilterRow = true;
            gridtaskssummary_others.RemoveDoubleClickEvent();
            this.gridtaskssummary_others.DoubleClick += new EventHandler(this.gridlealogpart_DoubleClick);
            this.gridtaskssummary_others.HandleToolbarEvent = false;
            // Groups here are per mwoweek_id instead of per day, with the same hour summary.
            gridtaskssummary_others.GroupByColumn("mwoweek_id", DevExpress.XtraGrid.ColumnGroupInterval.Default,
                DevExpress.Data.ColumnSortOrder.Ascending);
            DevExpress.XtraGrid.GridGroupSummaryItem gttog = new DevExpress.XtraGrid.GridGroupSummaryItem();
            gttog.DisplayFormat = "Sum timer {0:n2}";
            gttog.FieldName = "cleaning_time";
            gttog.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            gridtaskssummary_others.AddGridSummary(gttog);

            xtraUserControlGridtaskssummaryothers.Dock = DockStyle.Fill;
            var stasksummaryother = new GroupControl();
            stasksummaryother.Size = new Size(600, 480);
            stasksummaryother.Location = new Point(620, i_init_y + 490);
            stasksummaryother.Text = cJTApplicationText.GetUserMessage("TASKSSUMMARYOTHER");
            stasksummaryother.Controls.Add(xtraUserControlGridtaskssummaryothers);
            this.pan_main.Controls.Add(stasksummaryother);
        }

        /// <summary>
        /// Opens the selected building by raising a "Get" event that carries a PROBLD node with its
        /// code; nothing happens when no row is selected.
        /// </summary>
        private void gridcpromanyears_DoubleClick(object sender, EventArgs e)
        {
            var drLea = gridcpromanyears.FirstSelectedRowNode?.NodeRow;
            if (drLea != null)
            {
                var newnode = new cNodeType();
                newnode.ObjectCategory = "PROBLD";
                newnode.NodeCode = drLea["probld_code"].ToString();
                var ev = new cJTEvent();
                var al = new ArrayList();
                al.Add(newnode);
                ev.PerformEvent("Get", al);
            }
        }

        /// <summary>
        /// Builds a SQL condition from the focused row of either task summary and opens
        /// CleaningsTasks with it; only the ShowTasksDetails button is handled.
        /// </summary>
        private void gridtaskssummary_jttoolbarclicked(object sender, EventArgs e)
        {
            var ea = (cJTEventArgs) e;
            if (ea.EventType.StartsWith("ShowTasksDetails"))
            {
                try
                {
                    // The sender is the toolbar of the grid that was clicked. Comparing it with
                    // the others grid's toolbar picks the view, the base filter and whether a day
                    // applies.
                    var others = sender == gridtaskssummary_others.DetToolStrip;
                    var v = (GridView) (others ? gridtaskssummary_others : gridtaskssummary).MainView;
                    var focusedRowHandle = v.FocusedRowHandle;
                    DataRow drLevel = null;

                    var groupcolumns = new List<string>();
                    // On a group row the values come from its first child data row, and only
                    // columns grouped at this level or above are used. Example: grouped by dag
                    // then pro, a pro-level row (level 1) filters on both day and project, while a
                    // dag-level row (level 0) filters on the day alone.
                    if (v.IsGroupRow(focusedRowHandle))
                    {
                        var iLevel = v.GetRowLevel(focusedRowHandle);

                        // A group with no child rows leaves drLevel null, and then no dialog
                        // opens.
                        if (v.GetChildRowCount(focusedRowHandle) > 0)
                        {
                            var childHandle = v.GetChildRowHandle(focusedRowHandle, 0);
                            drLevel = v.GetDataRow(childHandle);
                        }

                        if (drLevel != null)
                        {
                            foreach (GridColumn gc in v.GroupedColumns)
                            {
                                if (gc.GroupIndex <= iLevel)
                                    groupcolumns.Add(gc.FieldName.ToLower());
                            }
                        }
                    }
                    else
                    {
                        // A data row filters on all its grouping fields (the day only on the weekly grid),
                        // so the dialog shows only the tasks behind that single line.
                        DataRow currRow = v.GetDataRow(focusedRowHandle);
                        drLevel = currRow;
                        if (currRow != null)
                        {
                            if (!others) groupcolumns.Add("dag");
                            groupcolumns.Add("pro");
                            groupcolumns.Add("probld");
                            groupcolumns.Add("mworkshop");
                            groupcolumns.Add("mwotask");
                        }
                    }
                    // The filter starts from weekly or non-weekly tasks, matching the rows the
                    // clicked summary was built from.
                    var where = others
                        ? "mwoprocplan_code in (select mwoprocplan_code from mwoprocplan where " + isyDBC.isyNvl("weeklytask", "'N'") + " <> 'J')"
                        : "mwoprocplan_code in (select mwoprocplan_code from mwoprocplan where weeklytask = 'J')";
                    if (drLevel != null)
                    {
                        for (var i = 0; i < groupcolumns.Count; i++)
                        {
                            var fn = groupcolumns[i].ToString().ToLower();
                            // The day is filtered through the week plan: dag_nr picks the weekday
                            // column, and only plans where that column is above 0 match, the same
                            // test GetTasksSummaryWeek applies. An unknown number adds no day
                            // condition.
                            if (fn == "dag")
                            {
                                var dag = drLevel["dag_nr"].ToString();
                                var day_colname = dag == "1"
                                    ? "t_monday"
                                    : dag == "2"
                                        ? "t_tuesday"
                                        : dag == "3"
                                            ? "t_wednesday"
                                            : dag == "4"
                                                ? "t_thursday"
                                                : dag == "5"
                                                    ? "t_friday"
                                                    : dag == "6"
                                                        ? "t_saturday"
                                                        : dag == "7" ? "t_sunday" : "";
                                if (day_colname.Length > 0)
                                {
                                    where = where +
                                            @" and mwoweekplan_code in (select mwoweekplan_code from mwoweekplan where " +
                                            isyDBC.isyToNum(isyDBC.isyNvl(day_colname, "0")) + " > 0)";
                                }
                            }
                            else if (fn == "pro" || fn == "probld" || fn == "mworkshop" || fn == "mwotask")
                            {
                                // Display columns map to their _code columns, which the loaders
                                // also return. Quotes in a value are doubled, so A'1 is written as
                                // 'A''1'.
                                fn = fn + "_code";
                                where = where + " and " + fn + " = '" + drLevel[fn].ToString().Replace("'", "''") + "'";
                            }
                        }
                        // The dialog is modal, and the condition is its only input.
                        var ctdg = new CleaningsTasks(where);
                        ctdg.ShowDialog();
                    }
                }
                catch (Exception err)
                {
                    cUserMessage.ShowMessage(err.Message);
                }
            }
        }

        /// <summary>
        /// For FetchHistory events, shows a loading wait form; the finally block closes it even if
        /// showing it throws.
        /// </summary>
        private void gridlealogsum_jttoolbarclicked(object sender, EventArgs e)
        {
            var ea = (cJTEventArgs) e;
            if (ea.EventType.StartsWith("FetchHistory"))
            {
                var wf = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
                try
                {
                    wf.Show();
                    wf.Refresh();
                }
                catch (Exception err)
                {
                    cUserMessage.ShowMessage(err.Message);
                }
                finally
                {
                    wf.Close();
                }
            }
        }

        private void gridlealogsum_DoubleClick(object sender, EventArgs e)
        {
            var drLea = gridmworkshop.FirstSelectedRowNode?.NodeRow;
        }

        private void gridlealogpart_DoubleClick(object sender, EventArgs e)
        {
            var drLea = gridtaskssummary.FirstSelectedRowNode?.NodeRow;
        }

        /// <summary>
        /// Shows a GENINVOICE wait form; the finally block closes it whether or not showing it
        /// throws.
        /// </summary>
        private void btn_gen_Click(object sender, EventArgs e)
        {
            var wf = new JTWaitForm(cJTApplicationText.GetUserMessage("GENINVOICE"));
            try
            {
                wf.Show();
                wf.Refresh();
            }
            catch (cDBException err)
            {
                cUserMessage.ShowMessage(err.JTMessage);
            }
            catch (Exception err)
            {
                cUserMessage.ExceptionHandling(err);
            }
            finally
            {
                wf.Close();
            }
        }

        /// <summary>
        /// Regenerates cleaning calculations for the selected building. When ExistingRoomsBefore is
        /// above 0 the user may choose to delete the existing ones first. Generation runs whichever
        /// answer is given, and the counts of updated and inserted tasks are shown afterwards.
        /// </summary>
        private void gridcpromanyears_jttoolbarclicked(object sender, EventArgs e)
        {
            var ea = (cJTEventArgs) e;
            if (ea.EventType.StartsWith("GenCCData"))
            {
                var drLea = gridcpromanyears.FirstSelectedRowNode?.NodeRow;
                if (drLea == null) return;
                var cc = new Renholdsberegninger(drLea["probld_code"].ToString(), null, null);
                if (cc.ExistingRoomsBefore > 0)
                {
                    var existquest = cUserMessage.AskMessageYesNo("Vil du slette eksisterende renholdsberegninger og beregne på nytt?", cStartData.JTAppMainName);
                    if (existquest == "Yes")
                    {
                        cc.SlettEksisterende();
                    }
                }   
                cc.GenererRenholdsdata();
                int numtasks = cc.NumberOfUpdatedTasks;
               cUserMessage.ShowMessage(numtasks + " renholdsoppgaver er oppdatert. \n\n" + cc.InsertedTasks + " renholdsoppgaver er lagt til.\n");
            }
        }

        /// <summary>
        /// Releases the designer container only on explicit disposal, then lets the base class
        /// dispose the rest, child controls included.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases and makes the control scale with its font.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
