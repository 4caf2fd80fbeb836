/*
 * Shows, for one lease, every add-on cost row in force on the next regulation date, with its
 * current annual rent, its regulated annual rent and the difference. The constructor stores the
 * lease id and date, builds an in-memory DataSet with one table, and hands it to a detail grid
 * placed inside the designer's group control. AddRegulationWarningGrid then calls
 * GetRegulationWarnings, which fills that table from the database row by row. The fields must be
 * set before the grid is added, because the queries read them and the grid method reads
 * rentUpdateSyncModel directly.
 */
using System;
using System.Linq;
using System.Data;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using FDVLib;
using CommonLibraries.DatabaseManager;

namespace QuadaNix.Dialogbilder
{
    public partial class RegulationWarningDetailForm : DevExpress.XtraEditors.XtraForm
    {

        private cJTDetailGridControl detailsGridControl;
        private DataSet rentUpdateSyncModel;
        /// <summary>
        /// One table name links CreateDataSet, the grid control and the lookup in
        /// AddRegulationWarningGrid, so all three must use this same field.
        /// </summary>
        string rentUpdateDetailsTableName = "RENT_UPDATE_APPROVAL_DETAILS";
        private string LealeaseID;
        private DateTime NextRegDate;

        public RegulationWarningDetailForm(string lealeaseId, DateTime inNextRegDate)
        {
            InitializeComponent();
            LealeaseID = lealeaseId;
            NextRegDate = inNextRegDate;
            // Must run before AddRegulationWarningGrid, which reads this field rather than only
            // its parameter.
            rentUpdateSyncModel = CreateDataSet();
            AddRegulationWarningGrid(rentUpdateSyncModel);
            LocalizeForm();
        }
        private DataSet CreateDataSet()
        {
            System.Data.DataSet ret = new System.Data.DataSet();
            // regulated_rent and diff_rent are not returned by the query; GetRegulationWarnings
            // fills them per row afterwards.
            DataTable dataTable = new DataTable(rentUpdateDetailsTableName);
            dataTable.Columns.Add(new DataColumn("cost_code", typeof(string)));
            dataTable.Columns.Add(new DataColumn("description", typeof(string)));
            dataTable.Columns.Add(new DataColumn("current_rent", typeof(double)));
            dataTable.Columns.Add(new DataColumn("regulated_rent", typeof(double)));
            dataTable.Columns.Add(new DataColumn("diff_rent", typeof(double)));
            dataTable.Columns.Add(new DataColumn("leaseadd_id", typeof(long)));      
     
            ret.Tables.Add(dataTable);

            return ret;
        }
        private void LocalizeForm()
        {
            this.Text = cJTApplicationText.GetUserMessage("RegulationWarningFormDetailText");
        }

        private void AddRegulationWarningGrid(DataSet detailsSyncModel)
        {
            DevExpress.XtraEditors.XtraUserControl tabDetailControl = new DevExpress.XtraEditors.XtraUserControl();
            tabDetailControl.Dock = DockStyle.Fill;
            // The grid binds to the table by name; rows added to it later show in this grid.
            detailsGridControl = new cJTDetailGridControl(ref detailsSyncModel, rentUpdateDetailsTableName, ref tabDetailControl, null, false, true);
            detailsGridControl.HideToolBarItems();
            detailsGridControl.ShowGridAutoFilterRow = true;
            groundPropertyGroup.Controls.Add(tabDetailControl);

            GridView gridView = (GridView)detailsGridControl.MainView;
            
            DataTable dataTable = this.rentUpdateSyncModel.Tables[rentUpdateDetailsTableName];
            
            GetRegulationWarnings(dataTable);
            // Runs after the fill so the column widths fit the loaded values.
            gridView.BestFitColumns();
        }


        private void GetRegulationWarnings(DataTable dataTable)
        {
            Cursor currentCursor = Cursor;
            Cursor = Cursors.WaitCursor;

            long leaseIdValue;
            // If the id does not parse, leaseIdValue stays 0 and the queries use 0 as the lease
            // id.
            long.TryParse(LealeaseID, out leaseIdValue);

            // Empties rows from any earlier load so the fill starts from an empty table.
            dataTable.Clear();
            // Annualises each add-on cost: units times unit cost, else monthly cost times 12, else
            // yearly cost, else 0; for example cost_month 1000 gives 12000. A row counts if its
            // start (date_from, else the lease start) is on or before NextRegDate and its end
            // (date_to, else the lease end, else NextRegDate itself) is on or after it, so
            // open-ended rows are included.
            string sql =
                    "select leaaddtype.description as cost_code , " +
                    "leaseadd.description as description, " +
                    "case when leaseadd.num_units is not null and leaseadd.cost_unit is not null then leaseadd.num_units *leaseadd.cost_unit " +
                    "     when leaseadd.cost_month is not null then leaseadd.cost_month *12 " +
                    "     when leaseadd.cost_year is not null then leaseadd.cost_year else 0 end current_rent, " +
                    "leaseadd.leaseadd_id  " +
                    "from leaseadd " +
                    "inner join lealease on leaseadd.lealease_id = lealease.lealease_id " +
                    "inner join leaaddtype on leaseadd.leaadd_id = leaaddtype.leaadd_id " +
                    "where leaseadd.lealease_id = " + leaseIdValue + " " +
                    "and " + isyDBC.isyDateToInt(isyDBC.isyNvl("leaseadd.date_from", "lealease.rent_start_date")) + " <= " + isyDBC.isyDateToInt(NextRegDate) + " " +
                    "and " + isyDBC.isyNvl(isyDBC.isyDateToInt(isyDBC.isyNvl("leaseadd.date_to", "lealease.rent_end_date")), isyDBC.isyDateToInt(NextRegDate)) + " >= " + isyDBC.isyDateToInt(NextRegDate) + " "
                    ;

            // Formatted twice per row: {0} becomes "old" or "new" to pick the column set, {1} the
            // leaseadd_id. It uses the same annualising rule as the main query and matches CPI
            // records whose old_to_date, in isyDateToInt form, plus one equals NextRegDate.
            string sqlGetCostOldRegulated = 
                "select case when leaseadd.num_units is not null and leacpiadd.{0}_cost_unit is not null then leaseadd.num_units* leacpiadd.{0}_cost_unit " +
                " when leacpiadd.{0}_cost_month is not null then leacpiadd.{0}_cost_month * 12 " +
                " when leacpiadd.{0}_cost_year is not null then leacpiadd.{0}_cost_year else 0 end " +
                    "from leacpiadd " +
                    "inner join leaseadd on leacpiadd.leaseadd_id = leaseadd.leaseadd_id " +
                    "where leacpiadd.leaseadd_id = {1} " +
                    "and " + isyDBC.isyDateToInt("leacpiadd.old_to_date") + " + 1 = " + isyDBC.isyDateToInt(NextRegDate);


            // Denna returnerar leaout_id för progg man först möter med datumet i
            string getLeaout_idSql = "select leaout_id from leaout_prog where lealease_id = " + leaseIdValue + " and " + isyDBC.isyDateToInt("inv_period_from") + " >= " + isyDBC.isyDateToInt(NextRegDate) + " order by inv_period_from";

            // Same annualising rule as the main query, with area times cost per square unit tried
            // first, read from the projected lines of one leaout_id.
            string getLeaoutDet_prog =
                    "select " +
                    "case when area is not null and cost_sq is not null then area * cost_sq " +
                         "when num_units is not null and cost_unit is not null then num_units * cost_unit " +
                         "when cost_month is not null then cost_month * 12 " +
                         "when cost_year is not null then cost_year else 0 end " +
                    "from leaoutdet_prog " +
                    "where leaoutdet_prog.leaout_id = {0} and leaoutdet_prog.leasedet_id = {1} and leasedet_type = 'leaseadd'"
                    ;
            
            string feedback = ActiveDatabase.DatabaseHandler.GetDataTable(dataTable, sql);
            if (feedback != "OK")
            {
                System.Windows.Forms.MessageBox.Show(sql);
                throw new DatabaseException(feedback);
            }

            double totalCostCurrent = 0;
            double totalCostRegulated = 0;
            foreach (DataRow dataRow in dataTable.Rows)
            {
                double currentCostNew = 0;
                double currentCostRegulated = 0;
                
                // A null current_rent gives an empty string here, so currentCostNew stays 0.
                if (dataRow["current_rent"].ToString().Length > 0)
                    currentCostNew = Convert.ToDouble(dataRow["current_rent"]);

                double currentCostOld = 
                    HelpClasses.GetDBDouble(string.Format(sqlGetCostOldRegulated, "old", dataRow["leaseadd_id"].ToString()));

                double currentCostOldRegulated =
                    HelpClasses.GetDBDouble(string.Format(sqlGetCostOldRegulated, "new", dataRow["leaseadd_id"].ToString()));

                // A non-zero old cost means a matching CPI record exists, so it supplies both
                // sides; for example old 10000 and new 10500 give current 10000, regulated 10500,
                // diff 500.
                if (currentCostOld != 0)
                {
                    dataRow["diff_rent"] = currentCostOldRegulated - currentCostOld;
                    dataRow["regulated_rent"] = currentCostOldRegulated;
                    dataRow["current_rent"] = currentCostOld;
                    totalCostCurrent += currentCostOld;
                    totalCostRegulated += currentCostOldRegulated;
                }
                else
                {
                    // Without such a record the regulated value comes from the projected invoice
                    // lines of the first leaout_prog period starting on or after NextRegDate.
                    int leaoutId = HelpClasses.GetDBInt(getLeaout_idSql);
                    if(leaoutId != 0)
                        currentCostRegulated = HelpClasses.GetDBDouble(string.Format(getLeaoutDet_prog, leaoutId, dataRow["leaseadd_id"].ToString()));
                    // If leaoutId is 0, regulated stays 0 and diff equals minus the current rent;
                    // for example current 12000 gives diff -12000.
                    dataRow["diff_rent"] = currentCostRegulated - currentCostNew;
                    dataRow["regulated_rent"] = currentCostRegulated; ;
                    dataRow["current_rent"] = currentCostNew;
                    totalCostCurrent += currentCostNew;
                    totalCostRegulated += currentCostRegulated;
                }
            }
            // Marks the values just written as unchanged, so the table holds no pending edits
            // after the fill.
            dataTable.AcceptChanges();
            Cursor = currentCursor;
        }
    }
}
