/*
 * Builds a cleaning overview screen that loads three summary tables from the database into one
 * shared in-memory DataSet and shows each table in its own DevExpress detail grid. The constructor
 * creates the DataSet schema, adds the toolbar, fills the tables, and then builds grids that take
 * the same _DataModel by reference. UpdateData with "Refresh" clears and refills the tables later.
 * The toolbar handlers either turn the focused row or group into a where clause for the
 * CleaningsTasks dialog, or run Renholdsberegninger for the selected probld_code. CreateDataSet
 * must run before any loader, because each loader fills a table by name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;

using FDVLib;
using FDVSQL;
using FDVSQL.Renhold;
using FDVUserMessage;
using QuadaNix.Dialogbilder;
using CommonLibraries.DatabaseManager;
using SeldaNex;

namespace QuadaNix.Oversiktsbilder
{
    public partial class CleaningUI : DevExpress.XtraEditors.XtraUserControl
    {
        #region Variables

        /// <summary>
        /// Toolbar docked at the top of the control. It gets the database handler, "FORM", "Get"
        /// and the node passed to the constructor.
        /// </summary>
        private cJTDevExToolStrip det_tstr;
        /// <summary>
        /// Fill-docked panel that holds the three group boxes. Each box is placed by absolute
        /// location inside it.
        /// </summary>
        private cJTPanelControl pan_main;

        private cJTPopupContainerEdit com_pro;
        private cJTPopupContainerEdit com_probld;
        /// <summary>
        /// Shared DataSet that holds the cpromanyears, taskssummaryweek and taskssummaryother
        /// tables. The loaders fill it, UpdateData clears it, and the grids are built on it by
        /// reference, so all of them work on the same table instances.
        /// </summary>
        private DataSet _DataModel;

        /// <summary>
        /// Grid over cpromanyears. It is the only grid whose toolbar item ("GenCCData") and
        /// double-click handler act on the selected row's probld_code.
        /// </summary>
        private cJTDetailGridControl gridcpromanyears;
        private cJTDetailGridControl gridmworkshop;
        private cJTDetailGridControl gridtaskssummary;
        private cJTDetailGridControl gridtaskssummary_others;

        private DevExpress.XtraLayout.LayoutControl lc;

        #endregion

        #region JTUserControl

        /// <summary>
        /// Opprette DataSet for situasjonsbilde rask
        /// </summary>
        private void CreateDataSet()
        {
            // A new DataSet is created on every call, so this must run before the grids are
            // constructed; calling it again later would leave the grids on the previous instance.
            _DataModel = new DataSet();

            DataTable borettslagTable = new DataTable("cpromanyears");
            _DataModel.Tables.Add(borettslagTable);

            // Column names here match the aliases in GetDataManYear's select list, so the query
            // result lands in these typed columns.
            _DataModel.Tables["cpromanyears"].Columns.Add(new DataColumn("probld_code", typeof(string)));
            _DataModel.Tables["cpromanyears"].Columns.Add(new DataColumn("pro", typeof(string)));
            _DataModel.Tables["cpromanyears"].Columns.Add(new DataColumn("probld", typeof(string)));
            // The three man-year columns are doubles because the SQL divides hour sums by the
            // yearly work-hour factor, which gives fractional values. manyearsbld_dev holds
            // manyearsbld minus manyearsbld_related.
            _DataModel.Tables["cpromanyears"].Columns.Add(new DataColumn("manyearsbld", typeof(double)));
            _DataModel.Tables["cpromanyears"].Columns.Add(new DataColumn("manyearsbld_related", typeof(double)));
            _DataModel.Tables["cpromanyears"].Columns.Add(new DataColumn("manyearsbld_dev", typeof(double)));

            // Table for weekly tasks, with one row per weekday, probld_code, mworkshop_code and
            // mwotask_code combination. GetTasksSummaryWeek fills it with seven queries.
            DataTable taskssummaryWeek = new DataTable("taskssummaryweek");
            _DataModel.Tables.Add(taskssummaryWeek);

            _DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("dag", typeof(string)));
            // dag_nr keeps the weekday number (1 to 7) separately from the display text in dag.
            // The toolbar handler maps it back to a t_ day column when it builds a filter.
            _DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("dag_nr", typeof(int)));
            _DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("pro", typeof(string)));
            _DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("pro_code", typeof(string)));
            _DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("probld", typeof(string)));
            _DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("probld_code", typeof(string)));
            _DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("mworkshop", typeof(string)));
            _DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("mworkshop_code", typeof(string)));
            _DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("mwotask", typeof(string)));
            _DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("mwotask_code", typeof(string)));
            _DataModel.Tables["taskssummaryweek"].Columns.Add(new DataColumn("cleaning_time", typeof(double)));

            DataTable taskssummaryOther = new DataTable("taskssummaryother");
            _DataModel.Tables.Add(taskssummaryOther);

            // The table for tasks that are not weekly is keyed by mwoweek_id instead of a weekday.
            // Its grid groups on that column.
            _DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("mwoweek_id", typeof(string)));
            _DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("pro", typeof(string)));
            _DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("pro_code", typeof(string)));
            _DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("probld", typeof(string)));
            _DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("probld_code", typeof(string)));
            _DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("mworkshop", typeof(string)));
            _DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("mworkshop_code", typeof(string)));
            _DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("mwotask", typeof(string)));
            _DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("mwotask_code", typeof(string)));
            _DataModel.Tables["taskssummaryother"].Columns.Add(new DataColumn("cleaning_time", typeof(double)));
        }

        /// <summary>
        /// Kalles når det skal oppdateres. Hent alle data på nytt
        /// </summary>
        /// <param name="s_event"></param>
        /// <param name="s_param"></param>
        public void UpdateData(string s_event, string s_param)
        {
            // Only the "Refresh" event is handled; any other s_event value leaves the data
            // untouched.
            if (s_event == "Refresh")
            {
                // Spør om lagring hvis noe er endret
                if (this._DataModel.HasChanges())
                    cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ASKSAVE"), cStartData.JTAppMainName);

                // Each table is emptied before its loader runs, which keeps the schema and grid
                // bindings but drops old rows. The loaders add rows to a table, so without the
                // clear the old and new results would be mixed.
                this._DataModel.Tables["taskssummaryother"].Rows.Clear();

                this.GetTasksSummaryOthers();               

                this._DataModel.Tables["taskssummaryweek"].Rows.Clear();

                this.GetTasksSummaryWeek();              

                this._DataModel.Tables["cpromanyears"].Rows.Clear();

                this.GetDataManYear();                
            }
        }

       
        /// <summary>
        /// Hente renholdstid per uke for oppgaver som ikke er ukentlige
        /// </summary>
        private void GetTasksSummaryOthers()
        {
            // RetVal carries the status string from GetDataSet, and "OK" means success. Any other
            // text is wrapped in a DatabaseException so that it is reported through the same catch
            // block as driver errors.
            string RetVal = "OK";

            try
            {
                string workSQL = "";
                // The inner query sums minutes times a multiplier per mwoweek_id, probld_code,
                // mworkshop_code and mwotask_code, then divides by 60 to get hours. Rows without a
                // week plan count once, while rows with a plan count once per day value summed
                // over the seven day columns. For example, 30 minutes with Monday, Wednesday and
                // Friday at 1 gives 30*3/60 = 1.5. Only process plans whose weeklytask is not 'J'
                // are included, and a null weeklytask defaults to 'N'.
                workSQL = "c.mwoweek_id, " +
                                " (select p.name from pro p, probld pb where p.pro_code = pb.pro_code and pb.probld_code = c.probld_code) pro, " +
                                " (select pb.pro_code from probld pb where pb.probld_code = c.probld_code) pro_code, " +
                                " (select name from probld where probld_code = c.probld_code ) probld, " +
                                " c.probld_code, " +
                                " case when c.mworkshop_code is null then " + "'" + cJTApplicationText.GetUserMessage("NOTEAMGIVEN").Replace("'", "''") + "'" + " else " +
                                   " (select description from mworkshop where mworkshop_code = c.mworkshop_code) end mworkshop, " +
                                " c.mworkshop_code, " +
                                " (select description from mwotask where mwotask_code = c.mwotask_code) mwotask, " +
                                " c.mwotask_code, " +
                                " c.cleaning_time " +
                                " from (" +
                                    " select sum(" + isyDBC.isyNvl("r.cleaning_time_min", "0") + "*" +                                        
                                       " case when r.mwoweekplan_code is null then 1 else (" +
                                           isyDBC.isyNvl("w.t_monday", "0") + "+" + isyDBC.isyNvl("w.t_tuesday", "0") + "+" + isyDBC.isyNvl("w.t_wednesday", "0") + "+" +
                                           isyDBC.isyNvl("w.t_thursday", "0") + "+" + isyDBC.isyNvl("w.t_friday", "0") + "+" +
                                           isyDBC.isyNvl("w.t_saturday", "0") + "+" + isyDBC.isyNvl("w.t_sunday", "0") + ") end" +
                                    ")/60 cleaning_time, pp.mwoweek_id, r.probld_code, r.mworkshop_code, r.mwotask_code from " +
                                    " ccromservice r inner join" +
                                    " mwoprocplan p on r.mwoprocplan_code = p.mwoprocplan_code inner join " +
                                    " mwoplanper pp on r.mwoprocplan_code = pp.mwoprocplan_code left outer join" +
                                    " mwoweekplan w on r.mwoweekplan_code = w.mwoweekplan_code where " +
                                    isyDBC.isyNvl("p.weeklytask", "'N'") + " <> 'J' group by pp.mwoweek_id, r.probld_code, r.mworkshop_code, r.mwotask_code " +
                                    " ) c";

                // workSQL has no leading keyword, so "select " is prepended here. The NOTEAMGIVEN
                // text is embedded as a literal with its quotes doubled, so an apostrophe in it
                // cannot end the SQL string early.
                RetVal = ActiveDatabase.DatabaseHandler.GetDataSet(this._DataModel, "taskssummaryother", "select " + workSQL);

                if (RetVal != "OK")
                    throw new DatabaseException(RetVal);
            }
            catch (DatabaseException dbEx)
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (Exception Ex)
            {
                cUserMessage.ShowMessage(Ex.Message);
            }
        }

        /// <summary>
        /// Hente renholdstid per ukedag for ukentlige oppgaver
        /// </summary>
        private void GetTasksSummaryWeek()
        {
            string RetVal = "OK";

            try
            {
                // This query is written for Monday only. It multiplies minutes by the t_monday
                // value, keeps only week plans where that value is above 0, and limits rows to
                // process plans flagged weeklytask = 'J'. For example, 45 minutes with t_monday =
                // 2 gives 45*2/60 = 1.5 hours.
                string workSQL = "" +
                    " (select p.name from pro p, probld pb where p.pro_code = pb.pro_code and pb.probld_code = c.probld_code) pro, " +
                    " (select pb.pro_code from probld pb where pb.probld_code = c.probld_code) pro_code, " +
                    " (select name from probld where probld_code = c.probld_code ) probld, " +
                    " c.probld_code, " +
                    " case when c.mworkshop_code is null then " + "'" + cJTApplicationText.GetUserMessage("NOTEAMGIVEN").Replace("'", "''") + "'" + " else " +
                       " (select description from mworkshop where mworkshop_code = c.mworkshop_code) end mworkshop, " +
                    " c.mworkshop_code, " +
                    " (select description from mwotask where mwotask_code = c.mwotask_code) mwotask, " +
                    " c.mwotask_code, " +
                    " c.cleaning_time " +
                    " from (" +
                        " select sum(" + isyDBC.isyNvl("r.cleaning_time_min", "0") + "*" + isyDBC.isyToNum(isyDBC.isyNvl("w.t_monday", "'0'")) + ")/60 cleaning_time, " +
                        " r.probld_code, r.mworkshop_code, r.mwotask_code from " +
                        " ccromservice r, mwoweekplan w, mwoprocplan p where r.mwoweekplan_code = w.mwoweekplan_code and " + isyDBC.isyToNum(isyDBC.isyNvl("w.t_monday", "0")) + ">0" +
                        " and r.mwoprocplan_code = p.mwoprocplan_code and p.weeklytask = 'J'" +
                        " group by " +
                        " r.probld_code, r.mworkshop_code, r.mwotask_code " + ") c";

                // The seven queries load into the same taskssummaryweek table. The dag text starts
                // with the weekday number, such as "1 - " plus the localized MONDAY text, so that
                // sorting the grouped dag column follows weekday order instead of alphabetical
                // order.
                RetVal = ActiveDatabase.DatabaseHandler.GetDataSet(this._DataModel, "taskssummaryweek", "select '1 - " + cJTApplicationText.GetUserMessage("MONDAY") + "' dag, 1 dag_nr, " + workSQL);
                // The other days reuse the Monday query by replacing every "t_monday" with the
                // day's column. This works because that name appears only in the multiplier and
                // the filter.
                RetVal = ActiveDatabase.DatabaseHandler.GetDataSet(this._DataModel, "taskssummaryweek", "select '2 - " + cJTApplicationText.GetUserMessage("TUESDAY") + "' dag, 2 dag_nr, " + workSQL.Replace("t_monday", "t_tuesday"));
                RetVal = ActiveDatabase.DatabaseHandler.GetDataSet(this._DataModel, "taskssummaryweek", "select '3 - " + cJTApplicationText.GetUserMessage("WEDNESDAY") + "' dag, 3 dag_nr, " + workSQL.Replace("t_monday", "t_wednesday"));
                RetVal = ActiveDatabase.DatabaseHandler.GetDataSet(this._DataModel, "taskssummaryweek", "select '4 - " + cJTApplicationText.GetUserMessage("THURSDAY") + "' dag, 4 dag_nr, " + workSQL.Replace("t_monday", "t_thursday"));
                RetVal = ActiveDatabase.DatabaseHandler.GetDataSet(this._DataModel, "taskssummaryweek", "select '5 - " + cJTApplicationText.GetUserMessage("FRIDAY") + "' dag, 5 dag_nr, " + workSQL.Replace("t_monday", "t_friday"));
                RetVal = ActiveDatabase.DatabaseHandler.GetDataSet(this._DataModel, "taskssummaryweek", "select '6 - " + cJTApplicationText.GetUserMessage("SATURDAY") + "' dag, 6 dag_nr, " + workSQL.Replace("t_monday", "t_saturday"));
                RetVal = ActiveDatabase.DatabaseHandler.GetDataSet(this._DataModel, "taskssummaryweek", "select '7 - " + cJTApplicationText.GetUserMessage("SUNDAY") + "' dag, 7 dag_nr, " + workSQL.Replace("t_monday", "t_sunday"));

                // Only the status of the last query (Sunday) reaches this check.
                if (RetVal != "OK")
                    throw new DatabaseException(RetVal);
            }
            catch (DatabaseException dbEx)
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (Exception Ex)
            {
                cUserMessage.ShowMessage(Ex.Message);
            }
        }

        /// <summary>
        /// Computes, for each probld_code, the hours from ccromservice rows divided by a yearly
        /// work-hour factor. It also computes the share of those hours on rows that have an
        /// mworkshop_code, and the difference between the two.
        /// </summary>
        private void GetDataManYear()
        {
            string RetVal = "OK";

            try
            {
                double FWTDouble = 0.00;

                // The factor is full_week_worktime times workweeks_per_year from the ccparam row
                // with id 1. When either part is null, the SQL default of 0 is used instead.
                FWTDouble = HelpClasses.GetDBDouble("select " +
                isyDBC.isyNvl("full_week_worktime*workweeks_per_year", "0") +
                " from ccparam where ccparam_id = 1");

                // A zero factor from the database falls back to the WorkingHoursPrWeek and
                // WorkingWeeksPrYear application parameters.
                if (FWTDouble == 0.00)
                {
                    // Hent fra global innstilling
                    string WTStr = cStartData.GetJTParameter("WorkingHoursPrWeek");
                    string WYStr = cStartData.GetJTParameter("WorkingWeeksPrYear");
                    // Both parameters must be non-empty before they are multiplied. Otherwise the
                    // factor stays 0 and the query is skipped.
                    if (WTStr.Length > 0 && WYStr.Length > 0)
                    {
                        FWTDouble = FDVLib.Extensions.ConvertStringIndependentlyToDouble(WTStr) * FDVLib.Extensions.ConvertStringIndependentlyToDouble(WYStr);
                    }
                }

                // A zero factor would make the SQL divide by zero, so in that case the user gets
                // the CPROSTDNOTEXISTS message instead.
                if (FWTDouble != 0.00) {
                    // Invariant culture makes sure the factor is written with a '.' decimal point,
                    // such as 1687.5, even under a culture that uses a comma. This keeps the SQL
                    // divisor valid.
                    string FWTStr = FWTDouble.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    string workSQL = "";
                    // The left outer join keeps probld rows that have no ccromservice rows, and
                    // those sum to 0. Example with a factor of 1687.5: 3375 total hours and 1687.5
                    // hours with a team give manyearsbld 2.0, manyearsbld_related 1.0 and
                    // manyearsbld_dev 1.0. "order by 4" sorts on manyearsbld, the fourth output
                    // column, in descending order.
                    workSQL = "select " +
                        " (select p.name from pro p, probld pb where p.pro_code = pb.pro_code and pb.probld_code = c.probld_code) pro, " +
                        " c.probld_code, " +
                        " (select name from probld where probld_code = c.probld_code ) probld, " +
                        " c.manyearsbld, " +
                        " c.manyearsbld_related, " +
                        " (c.manyearsbld-c.manyearsbld_related) manyearsbld_dev " +
                        " from (" +
                        "   select b.probld_code, " +
                        " sum(" + isyDBC.isyNvl("cc.avg_year_cls_time_hrs", "0") + ")/" + FWTStr + " manyearsbld, " +
                        " sum(case when cc.mworkshop_code is null then 0 else " + isyDBC.isyNvl("cc.avg_year_cls_time_hrs", "0") + " end) / " + FWTStr + " manyearsbld_related " +
                        " from probld b left outer join ccromservice cc on b.probld_code = cc.probld_code " +
                        " where 1=1 group by b.probld_code) c order by 4 desc ";

                    RetVal = ActiveDatabase.DatabaseHandler.GetDataSet(this._DataModel, "cpromanyears", workSQL);

                    if (RetVal != "OK")
                        throw new DatabaseException(RetVal);
                } else {
                    // Without a factor the table stays empty after a refresh, because UpdateData
                    // has already cleared it.
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CPROSTDNOTEXISTS"));
                }
            }
            catch (DatabaseException dbEx)
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (Exception Ex)
            {
                cUserMessage.ShowMessage(Ex.Message);
            }
        }

        /// <summary>
        ///  Constructor
        /// </summary>
        /// <param name="jtnode"></param>
        public CleaningUI(cNodeType jtnode)
        {
            // Order matters: the DataSet must exist and be filled before the detail grids are
            // created on it by reference.
            this.InitializeComponent();

            // Opprette DataSet for situasjonsbilde rask
            this.CreateDataSet();

            this.Dock = DockStyle.Fill;

            this.pan_main = new cJTPanelControl();
            this.pan_main.Dock = DockStyle.Fill;
            Controls.Add(pan_main);

            // The toolbar is built with the node passed into the control and docked at the top.
            // The main panel fills the remaining area.
            this.det_tstr = new cJTDevExToolStrip(ActiveDatabase.DatabaseHandler, "FORM", "Get", jtnode);
            this.det_tstr.Dock = DockStyle.Top;
            Controls.Add(this.det_tstr);

            // The initial load fills all three tables once. Later reloads go through UpdateData.
            this.GetDataManYear();

            this.GetTasksSummaryWeek();

            this.GetTasksSummaryOthers();

            const int startLocationYAxis = 10;

            // gridcpromanyears
            var xrcpromanyears = new DevExpress.XtraEditors.XtraUserControl();
            // Each grid is created with its own XtraUserControl host, passed by reference, which
            // is then docked to fill a GroupControl on the main panel.
            this.gridcpromanyears = new cJTDetailGridControl(ref this._DataModel, "CPROMANYEARS", ref xrcpromanyears, null, false, true);
            this.gridcpromanyears.ShowGridAutoFilterRow = true;
            this.gridcpromanyears.HideToolbarItem("NewRel");
            this.gridcpromanyears.HideToolbarItem("Delete");
            this.gridcpromanyears.AddToolbarItem("GenCCData", cJTApplicationText.GetUserMessage("CPROGEN"), "TrashSmall");
            // HandleToolbarEvent is turned off and jttoolbarclicked is subscribed, so toolbar
            // clicks reach the handlers in this class.
            this.gridcpromanyears.HandleToolbarEvent = false;
            this.gridcpromanyears.jttoolbarclicked += new EventHandler(gridcpromanyears_jttoolbarclicked);
            // The grid's built-in double-click handling is removed before this class's own handler
            // is attached.
            this.gridcpromanyears.RemoveDoubleClickEvent();
            this.gridcpromanyears.DoubleClick += new EventHandler(gridcpromanyears_DoubleClick);
            xrcpromanyears.Dock = DockStyle.Fill;
            var grc = new DevExpress.XtraEditors.GroupControl();
            // Layout uses fixed sizes. The 970-pixel-high box on the left (x=10) matches the two
            // 480-pixel boxes stacked on the right (x=620) plus their 10-pixel gap.
            grc.Size = new System.Drawing.Size(600, 970);
            grc.Location = new System.Drawing.Point(10, startLocationYAxis);
            grc.Text = cJTApplicationText.GetUserMessage("CPROBEHOV");
            grc.Controls.Add(xrcpromanyears);
            this.pan_main.Controls.Add(grc);

            // gridtaskssummary
            var xte = new DevExpress.XtraEditors.XtraUserControl();
            this.gridtaskssummary = new cJTDetailGridControl(ref this._DataModel, "TASKSSUMMARYWEEK", ref xte, null, false, true);
            this.gridtaskssummary.HideToolbarItem("NewRel");
            this.gridtaskssummary.HideToolbarItem("Delete");
            this.gridtaskssummary.AddToolbarItem("ShowTasksDetails", cJTApplicationText.GetUserMessage("ShowTasksDetails"), "TrashSmall");
            this.gridtaskssummary.jttoolbarclicked += new EventHandler(this.gridtaskssummary_jttoolbarclicked);
            this.gridtaskssummary.ShowGridAutoFilterRow = true;
            this.gridtaskssummary.RemoveDoubleClickEvent();
            this.gridtaskssummary.DoubleClick += new EventHandler(this.gridlealogpart_DoubleClick);
            this.gridtaskssummary.HandleToolbarEvent = false;
            // Grouping by dag gives one group per weekday. The group summary adds up cleaning_time
            // hours inside each group.
            this.gridtaskssummary.GroupByColumn("dag", DevExpress.XtraGrid.ColumnGroupInterval.Default, DevExpress.Data.ColumnSortOrder.Ascending);
            GridGroupSummaryItem cleanTimeWeek = new GridGroupSummaryItem();
            // The n2 format shows the sum with two decimals; for example, rows of 1.5 and 2.25
            // show "Sum timer 3.75".
            cleanTimeWeek.DisplayFormat = "Sum timer {0:n2}";
            cleanTimeWeek.FieldName = "cleaning_time";
            cleanTimeWeek.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            this.gridtaskssummary.AddGridSummary(cleanTimeWeek);
            xte.Dock = DockStyle.Fill;
            var grtsummary = new DevExpress.XtraEditors.GroupControl();
            grtsummary.Size = new System.Drawing.Size(600, 480);
            // The upper right box starts at x=620, which leaves a 10-pixel gap after the
            // 600-pixel-wide left box that starts at x=10.
            grtsummary.Location = new System.Drawing.Point(620, startLocationYAxis);
            grtsummary.Text = cJTApplicationText.GetUserMessage("TASKSSUMMARYWEEK");
            grtsummary.Controls.Add(xte);
            this.pan_main.Controls.Add(grtsummary);

            // gridtaskssummary_others
            var ror = new DevExpress.XtraEditors.XtraUserControl();
            this.gridtaskssummary_others = new cJTDetailGridControl(ref this._DataModel, "TASKSSUMMARYOTHER", ref ror, null, false, true);
            this.gridtaskssummary_others.HideToolbarItem("NewRel");
            this.gridtaskssummary_others.HideToolbarItem("Delete");
            this.gridtaskssummary_others.jttoolbarclicked += new EventHandler(this.gridtaskssummaryother_jttoolbarclicked);
            this.gridtaskssummary_others.ShowGridAutoFilterRow = true;
            this.gridtaskssummary_others.RemoveDoubleClickEvent();
            this.gridtaskssummary_others.DoubleClick += new EventHandler(this.gridlealogpart_DoubleClick);
            this.gridtaskssummary_others.HandleToolbarEvent = false;
            // Tasks that are not weekly are grouped by mwoweek_id, so each group sums the hours
            // for one week value.
            this.gridtaskssummary_others.GroupByColumn("mwoweek_id", DevExpress.XtraGrid.ColumnGroupInterval.Default, DevExpress.Data.ColumnSortOrder.Ascending);
            GridGroupSummaryItem cleanTimeWeekOthers = new GridGroupSummaryItem();
            cleanTimeWeekOthers.DisplayFormat = "Sum timer {0:n2}";
            cleanTimeWeekOthers.FieldName = "cleaning_time";
            cleanTimeWeekOthers.SummaryType = DevExpress.Data.SummaryItemType.Sum;
            this.gridtaskssummary_others.AddGridSummary(cleanTimeWeekOthers);
            ror.Dock = DockStyle.Fill;
            var grsummary = new DevExpress.XtraEditors.GroupControl();
            grsummary.Size = new System.Drawing.Size(600, 480);
            // Placed at y = 10 + 490 = 500, just below the upper right box (10 to 490), with a
            // 10-pixel gap.
            grsummary.Location = new System.Drawing.Point(620, startLocationYAxis + 490);
            grsummary.Text = cJTApplicationText.GetUserMessage("TASKSSUMMARYOTHER");
            grsummary.Controls.Add(ror);
            this.pan_main.Controls.Add(grsummary);
        }

        /// <summary>
        /// Wraps the selected row's probld_code in a cNodeType of category PROBLD and raises a
        /// "Get" event with it through cJTEvent. Nothing happens when no row is selected.
        /// </summary>
        private void gridcpromanyears_DoubleClick(object sender, System.EventArgs e)
        {
            DataRow rn = this.gridcpromanyears.FirstSelectedRowNode != null ? this.gridcpromanyears.FirstSelectedRowNode.NodeRow : null;
            if (rn != null)
            {
                cNodeType objectType = new FDVSQL.cNodeType();
                objectType.ObjectCategory = "PROBLD";
                objectType.NodeCode = rn["probld_code"].ToString();
                ArrayList paramlist = new ArrayList();
                paramlist.Add(objectType);
                cJTEvent jtevent = new cJTEvent();
                jtevent.PerformEvent("Get", paramlist);
            }
        }

        /// <summary>
        /// Handles the ShowTasksDetails toolbar item. It builds a where clause for
        /// ccromservice-style columns from the focused row or group and shows it in the modal
        /// CleaningsTasks dialog.
        /// </summary>
        private void gridtaskssummary_jttoolbarclicked(object sender, System.EventArgs e)
        {
            if (((cJTEventArgs)e).EventType.StartsWith("ShowTasksDetails"))
            {
                try
                {
                    var gridView = (GridView)this.gridtaskssummary.MainView;
                    var rowHandle = gridView.FocusedRowHandle;

                    DataRow rn = null;
                    List<string> groupCols = new List<string>();

                    // group
                    if (gridView.IsGroupRow(rowHandle))
                    {
                        // The row level of a group row is compared with each grouped column's
                        // GroupIndex below. The columns at or above that level are the ones that
                        // define this group.
                        int iLav = gridView.GetRowLevel(rowHandle);
                        if (gridView.GetChildRowCount(rowHandle) > 0)
                        {
                            // The first child row stands for the whole group. Its values for the
                            // grouped columns are the same across the group, so they can be read
                            // from it.
                            rn = gridView.GetDataRow(gridView.GetChildRowHandle(rowHandle, 0));
                        }

                        if (rn != null)
                        {
                            foreach (GridColumn gc in gridView.GroupedColumns)
                            {
                                // Example: with grouping on dag (index 0) and pro (index 1), a
                                // level-0 row filters on dag only, while a level-1 row filters on
                                // both dag and pro.
                                if (gc.GroupIndex <= iLav)
                                {
                                    groupCols.Add(gc.FieldName.ToLower());
                                }
                             }
                        }
                    }
                    else
                    {
                        // A plain data row filters on all five key columns, so the dialog shows
                        // only the tasks behind that single summary line.
                        rn = gridView.GetDataRow(rowHandle);
                        if (rn != null)
                        {
                            groupCols.Add("dag");
                            groupCols.Add("pro");
                            groupCols.Add("probld");
                            groupCols.Add("mworkshop");
                            groupCols.Add("mwotask");
                        }
                    }

                    // Every filter starts from the weekly process plans, the same set that
                    // GetTasksSummaryWeek summed.
                    var whereClause = "mwoprocplan_code in (select mwoprocplan_code from mwoprocplan where weeklytask = 'J')";

                    if (rn != null)
                    {
                        for (int i = 0; i < groupCols.Count; i++)
                        {                            
                            var groupCol = groupCols[i].ToString().ToLower();
                            if (groupCol == "dag")
                            {
                                var dayNr = rn["dag_nr"].ToString();
                                // dag_nr 1 to 7 maps to t_monday through t_sunday. Any other value
                                // yields an empty name, and no day filter is added.
                                var dayCol = dayNr == "1" ? "t_monday" : (dayNr == "2" ? "t_tuesday" : (dayNr == "3" ? "t_wednesday" : (dayNr == "4" ? "t_thursday" : (dayNr == "5" ? "t_friday" : (dayNr == "6" ? "t_saturday" : (dayNr == "7" ? "t_sunday" : "")))))); 
                                if (dayCol.Length > 0)
                                {
                                    whereClause += " and mwoweekplan_code in (select mwoweekplan_code from mwoweekplan where " + isyDBC.isyToNum(isyDBC.isyNvl(dayCol, "0")) + ">0)";
                                }
                            }
                            else if (groupCol == "pro" || groupCol == "probld" || groupCol == "mworkshop" || groupCol == "mwotask")
                            {
                                groupCol = groupCol + "_code";
                                // The display columns are swapped for their _code columns, so the
                                // filter compares codes, for example " and probld_code = 'B1'".
                                // Quotes inside the code are doubled to keep the literal intact.
                                whereClause += " and " + groupCol + " = '" + rn[groupCol].ToString().Replace("'", "''") +"'";
                            }
                        }

                        // The dialog opens modally only when a representative row was found. A
                        // group with no data row shows nothing.
                        CleaningsTasks sThisForm = new QuadaNix.Dialogbilder.CleaningsTasks(whereClause);
                        sThisForm.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    cUserMessage.ShowMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Same group-to-filter logic as the weekly handler, run on the grid of tasks that are not
        /// weekly. The handler is subscribed to that grid's toolbar, and it acts only when the
        /// event type starts with "ShowTasksDetails".
        /// </summary>
        private void gridtaskssummaryother_jttoolbarclicked(object sender, System.EventArgs e)
        {
            if (((cJTEventArgs)e).EventType.StartsWith("ShowTasksDetails"))
            {
                try
                {
                    var gridView = (GridView)this.gridtaskssummary_others.MainView;
                    var rowHandle = gridView.FocusedRowHandle;

                    DataRow rn = null;
                    List<string> groupCols = new List<string>();

                    // group
                    if (gridView.IsGroupRow(rowHandle))
                    {
                        int iLav = gridView.GetRowLevel(rowHandle);
                        if (gridView.GetChildRowCount(rowHandle) > 0)
                        {
                            rn = gridView.GetDataRow(gridView.GetChildRowHandle(rowHandle, 0));
                        }

                        if (rn != null)
                        {
                            foreach (GridColumn gc in gridView.GroupedColumns)
                            {
                                if (gc.GroupIndex <= iLav)
                                {
                                    groupCols.Add(gc.FieldName.ToLower());
                                }
                            }
                        }
                    }
                    else
                    {
                        rn = gridView.GetDataRow(rowHandle);
                        if (rn != null)
                        {
                            groupCols.Add("dag");
                            groupCols.Add("pro");
                            groupCols.Add("probld");
                            groupCols.Add("mworkshop");
                            groupCols.Add("mwotask");
                        }
                    }

                    var whereClause = "mwoprocplan_code in (select mwoprocplan_code from mwoprocplan where weeklytask = 'J')";

                    if (rn != null)
                    {
                        for (int i = 0; i < groupCols.Count; i++)
                        {                            
                            // Column names that match neither branch, such as mwoweek_id when a
                            // week group is focused, add no condition.
                            var groupCol = groupCols[i].ToString().ToLower();
                            if (groupCol == "dag")
                            {
                                var dayNr = rn["dag_nr"].ToString();
                                var dayCol = dayNr == "1" ? "t_monday" : (dayNr == "2" ? "t_tuesday" : (dayNr == "3" ? "t_wednesday" : (dayNr == "4" ? "t_thursday" : (dayNr == "5" ? "t_friday" : (dayNr == "6" ? "t_saturday" : (dayNr == "7" ? "t_sunday" : "")))))); 
                                if (dayCol.Length > 0)
                                {
                                    whereClause += " and mwoweekplan_code in (select mwoweekplan_code from mwoweekplan where " + isyDBC.isyToNum(isyDBC.isyNvl(dayCol, "0")) + ">0)";
                                }
                            }
                            else if (groupCol == "pro" || groupCol == "probld" || groupCol == "mworkshop" || groupCol == "mwotask")
                            {
                                groupCol = groupCol + "_code";
                                whereClause += " and " + groupCol + " = '" + rn[groupCol].ToString().Replace("'", "''") +"'";
                            }
                        }

                        CleaningsTasks sThisForm = new QuadaNix.Dialogbilder.CleaningsTasks(whereClause);
                        sThisForm.ShowDialog();
                    }
                }
                catch (Exception ex)
                {
                    cUserMessage.ShowMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// On a "FetchHistory" event it shows the LOADINGDATA wait form and refreshes it so it
        /// paints. The finally block closes the form even if Show or Refresh throws.
        /// </summary>
        private void gridlealogsum_jttoolbarclicked(object sender, System.EventArgs e)
        {
            if (((cJTEventArgs)e).EventType.StartsWith("FetchHistory"))
            {
                var WaitForm = new JTWaitForm(cJTApplicationText.GetUserMessage("LOADINGDATA"));
                try
                {
                    WaitForm.Show();
                    WaitForm.Refresh();
                }
                catch (Exception ex)
                {
                    cUserMessage.ShowMessage(ex.Message);
                }
                finally
                {
                    WaitForm.Close();
                }

            }
        }

        private void gridlealogsum_DoubleClick(object sender, System.EventArgs e)
        {
            // The null-conditional operator gives rn the value null when nothing is selected,
            // instead of throwing.
            DataRow rn = this.gridmworkshop.FirstSelectedRowNode?.NodeRow;
        }

        private void gridlealogpart_DoubleClick(object sender, System.EventArgs e)
        {
            // Both summary grids use this handler after their default double-click handling is
            // removed. It only reads the selected row of gridtaskssummary.
            DataRow rn = this.gridtaskssummary.FirstSelectedRowNode?.NodeRow;
        }

        /// <summary>
        /// Shows a GENINVOICE wait form. Database errors show their DatabaseMessage, other errors
        /// go to cUserMessage.ExceptionHandling, and the form is always closed in finally.
        /// </summary>
        private void btn_gen_Click(object sender, System.EventArgs e)
        {
            var WaitForm = new JTWaitForm(cJTApplicationText.GetUserMessage("GENINVOICE"));
            try
            {
                WaitForm.Show();
                WaitForm.Refresh();
            }
            catch (DatabaseException dbEx)
            {
                cUserMessage.ShowMessage(dbEx.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
                WaitForm.Close();
            }
        }

        /// <summary>
        /// Runs the GenCCData toolbar item for the selected row of the man-year grid, and only when
        /// the user passes the RENHOLD update privilege check.
        /// </summary>
        private void gridcpromanyears_jttoolbarclicked(object sender, System.EventArgs e)
        {
            if (((cJTEventArgs)e).EventType.StartsWith("GenCCData")) {
                // Sjekk om det er rettigheter til renhold
                if (cStartData.CheckUpdatePriv("RENHOLD") == false) {
                    // The user is told why nothing happened, and the method returns before any row
                    // is read.
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CCNOTPRIV"));
                    return;
                }

                if (gridcpromanyears.FirstSelectedRowNode != null) {
                    DataRow gridRow = this.gridcpromanyears.FirstSelectedRowNode.NodeRow;
                    if (gridRow != null) 
                    {
                        // Only the probld_code is passed in; the other two constructor arguments
                        // are null. GenererRenholdsdata returns "OK" on success or a message to
                        // show.
                        Renholdsberegninger renholdsberegninger = new Renholdsberegninger(gridRow["probld_code"].ToString(), null, null);
                        string returmelding = renholdsberegninger.GenererRenholdsdata();
                        // A result other than "OK" is shown as it is, and the success message is
                        // skipped.
                        if (returmelding != "OK") {
                            cUserMessage.ShowMessage(returmelding);
                            return;
                        }
                        // On success the CCTASKSADDED text is filled with two counts:
                        // NumberOfUpdatedTasks first, then InsertedTasks.
                        cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("CCTASKSADDED", renholdsberegninger.NumberOfUpdatedTasks.ToString(), renholdsberegninger.InsertedTasks.ToString()));
                    } 
                }   
            }

        }

        #endregion
    }
}
