/*
 * Writes and reads lease cost regulation records in two tables: leacpipro for property cost items
 * and leacpiadd for additional costs. SaveToDatabase writes one row per regulation item, keyed by
 * the negated lease and cost-item ids plus the regulated period's dates. After each row it writes
 * the item's current cost values back to leasepro or leaseadd through SaveCostItemChanges.
 * FetchLeaseRegulations returns rows stored under either the positive or the negated lease id. It
 * reads from two static cache tables once PopulateCacheTableRegulations has filled them, and
 * otherwise queries the database directly. The cache tables are shared by all callers and show the
 * data as of the last populate call.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.OleDb;

using CommonLibraries.DatabaseManager;

using RaldaFen.ExtensionMethods;
using RaldaFen.LeasingContract;
using RaldaFen.LeasingRegulation;
using RaldaFen.Mappings;

namespace RaldaFen.DatabaseHandlers
{
    public class RegulationDatabaseHandler
    {
        #region Cached Data

        /// <summary>
        /// While these are non-null, FetchLeaseRegulations reads only from them, so rows saved
        /// after the last PopulateCacheTableRegulations call are not returned until it runs again.
        /// </summary>
        private static DataTable cachedDataTablecpipro;
        private static DataTable cachedDataTablecpiadd;

        #endregion

        #region Save Functions

        /// <summary>
        /// Builds an UPDATE that sets only the cost fields that have values, each with a ?
        /// placeholder. The parameters are added afterwards in the same order as the placeholders,
        /// because OleDb binds ? parameters by position.
        /// </summary>
        private static void SaveCostItemChanges(CostItem costitem)
        {
            string sqlToSaveData = "";
            bool saveCostMonth = false;
            bool saveCostArea = false;
            bool saveCostUnit = false;
            bool saveCostYear = false;

            if (costitem.CostPrMonth.HasValue)
            {
                sqlToSaveData = sqlToSaveData + "cost_month = ?, ";
                saveCostMonth = true;
            }

            if (costitem.CostPrYear.HasValue)
            {
                sqlToSaveData = sqlToSaveData + "cost_year = ?, ";
                saveCostYear = true;
            }

            // This is an exact type comparison, so a subclass of LeasePropertyObject takes the
            // else branch. Property objects store a cost per area (cost_sq); every other cost item
            // stores a cost per unit (cost_unit).
            if (costitem.GetType() == typeof (LeasePropertyObject))
            {
                if (costitem.CostPrArea.HasValue)
                {
                    sqlToSaveData = sqlToSaveData + "cost_sq = ?, ";
                    saveCostArea = true;
                }
            }
            else
            {
                if (costitem.CostPrUnit.HasValue)
                {
                    sqlToSaveData = sqlToSaveData + "cost_unit = ?, ";
                    saveCostUnit = true;
                }
            }

            // If no value is set, the string stays empty and nothing is written.
            if (sqlToSaveData.Length > 0)
            {

                // Cuts the trailing ", " so that "cost_month = ?, cost_year = ?, " becomes
                // "cost_month = ?, cost_year = ? ".
                sqlToSaveData = sqlToSaveData.Substring(0, sqlToSaveData.Length - 2) + " ";
                string sqlToSaveDatafull = "";
                
                if (costitem.GetType() == typeof(LeasePropertyObject))
                {
                    LeasePropertyObject leaseProperty = (LeasePropertyObject)costitem;
                    sqlToSaveDatafull = "update leasepro set " + sqlToSaveData + " where leasepro_id = " + leaseProperty.LeaseProID.ToString();
                }
                if (costitem.GetType() == typeof(LeaseAdditionalCost))
                {
                    LeaseAdditionalCost leaseAdditionalCost = (LeaseAdditionalCost)costitem;
                    sqlToSaveDatafull = "update leaseadd set " + sqlToSaveData + " where leaseadd_id = " + leaseAdditionalCost.LeaseAddID.ToString();
                }

                ActiveDatabase.DatabaseHandler.NewUpdateCommand(sqlToSaveDatafull);
                
                // The parameter order here is month, year, area, unit, the same order the
                // placeholders were appended in above.
                if (saveCostMonth)
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "cost_month", "double", 0, costitem.CostPrMonth);

                if (saveCostYear)
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "cost_year", "double", 0, costitem.CostPrYear);

                if (saveCostArea)
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "cost_sq", "double", 0, costitem.CostPrArea);

                if (saveCostUnit)
                    ActiveDatabase.DatabaseHandler.NewParameterValue("Update", "cost_unit", "double", 0, costitem.CostPrUnit);

                // ExecuteUpdateSQL reports a value through the ref argument; it is not used here.
                int dummy = 0;
                ActiveDatabase.DatabaseHandler.ExecuteUpdateSQL(ref dummy);

            }
        }

        /// <summary>
        /// Saves a Lease Regulation object into the database
        /// </summary>
        /// <param name="regulationToBeSaved"></param>
        public static void SaveToDatabase(LeaseRegulation regulationToBeSaved)
        {

            // Each item is saved on its own: its regulation row is written, then its cost item is
            // updated.
            foreach(LeaseRegulationItem item in regulationToBeSaved.LeaseRegulationItems)
            {
                

                CostItem costitemforregulation = item.CostItemForRegulation;
                // Defaults to leacpiadd with id 0 and an empty key field, and is overwritten only
                // when the cost item is exactly one of the two known types.
                string tablename = "leacpiadd";
                int id = 0;
                string keyfield = "";
                if (costitemforregulation.GetType() == typeof(LeasePropertyObject))
                {
                    tablename = "leacpipro";
                    id = ((LeasePropertyObject)costitemforregulation).LeaseProID;
                    keyfield = "leasepro_id";
                }
                if (costitemforregulation.GetType() == typeof(LeaseAdditionalCost))
                {
                    tablename = "leacpiadd";
                    id = ((LeaseAdditionalCost)costitemforregulation).LeaseAddID;
                    keyfield = "leaseadd_id";
                }

                // CreateDataTable builds an empty table with the structure of the target table, so
                // the lookup below and a new row share one schema.
                DataTable selectedTable = FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, tablename, tablename, true);

                // Looks for an existing row for the same lease, cost item and period. Ids are
                // stored negated (lease 42 is stored as -42), and the from and to dates are
                // compared through isyDateToInt. The lookup is skipped when id is 0.
                if (regulationToBeSaved.LeaseContractForRegulation.Lealease_id.ToString().Length > 0 && id != 0)
                    FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref selectedTable, "select * from " + tablename + " where lealease_id = " + (0 - regulationToBeSaved.LeaseContractForRegulation.Lealease_id).ToString() + " and " + keyfield + " = " + (0-id).ToString() + " and " + (FDVLib.isyDBC.isyDateToInt("old_from_date")) + " = " + (FDVLib.isyDBC.isyDateToInt(item.RegulationPeriodStart)) + " and " + (FDVLib.isyDBC.isyDateToInt("old_to_date")) + " = " + (FDVLib.isyDBC.isyDateToInt(item.RegulationPeriodEnd)));

                DataRow procpiData;

                // A matching row is updated in place; otherwise a new row is added with the
                // negated lease and cost-item keys, so saving the same period again rewrites that
                // row instead of adding another.
                if (selectedTable.Rows.Count > 0)
                    procpiData = selectedTable.Rows[0];
                else
                {
                    procpiData = selectedTable.NewRow();
                    selectedTable.Rows.Add(procpiData);
                    procpiData["lealease_id"] = 0 - regulationToBeSaved.LeaseContractForRegulation.Lealease_id;
                    procpiData[keyfield] = 0 -id;
                }

                if (tablename == "leacpipro")
                {
                    LeasePropertyObject leaseProperty = (LeasePropertyObject)costitemforregulation;
                    procpiData["pro_code"] = leaseProperty.ProCode;
                    procpiData["probld_code"] = leaseProperty.ProBldCode;
                    procpiData["probldfloor_code"] = leaseProperty.ProBldFloorCode;
                    procpiData["probldflat_code"] = leaseProperty.ProBldFlatCode;
                    procpiData["probldzone_code"] = leaseProperty.ProBldZoneCode;
                    procpiData["probldrom_code"] = leaseProperty.ProBldRoomCode;
                    procpiData["proland_code"] = leaseProperty.ProLandCode;
                    procpiData["proground_code"] = leaseProperty.ProGroundCode;
                }
                else if (tablename == "leacpiadd")
                {
                    // For additional costs, leaaadd_id takes the cost category and add_description
                    // takes its description.
                    procpiData["leaadd_id"] = costitemforregulation.CostCategory;
                    procpiData["add_description"] = costitemforregulation.CostCategoryDescription;
                }

                procpiData["sch_method"] = regulationToBeSaved.LeaseContractForRegulation.RegulationMethod;
                // A regulation percentage of 0 is stored as 100.
                if (regulationToBeSaved.LeaseContractForRegulation.RegulationPercentage != 0)
                    procpiData["sch_pct"] = regulationToBeSaved.LeaseContractForRegulation.RegulationPercentage;
                else procpiData["sch_pct"] = 100;
                procpiData["leacpi_type"] = regulationToBeSaved.LeaseContractForRegulation.IndexType;
                procpiData["cpi_year_from"] = item.FromIndexYear;
                procpiData["cpi_month_from"] = item.FromIndexMonth;
                procpiData["cpi_year_to"] = item.ToIndexYear;
                procpiData["cpi_month_to"] = item.ToIndexMonth;
                procpiData["cpi_pct_used"] = item.RegulationPercentage;
                procpiData["sch_cost_used"] = System.DBNull.Value;

                if (tablename == "leacpipro")
                {
                    // Missing nullable amounts are written as DBNull so the column is stored empty
                    // rather than left with an earlier value.
                    if (item.OldCostArea.HasValue)
                        procpiData["old_cost_sq"] = item.OldCostArea;
                    else procpiData["old_cost_sq"] = System.DBNull.Value;

                    if (item.NewCostArea.HasValue)
                        procpiData["new_cost_sq"] = item.NewCostArea;
                    else procpiData["new_cost_sq"] = System.DBNull.Value;
                }
                else 
                {
                    if (item.OldCostUnit.HasValue)
                        procpiData["old_cost_unit"] = item.OldCostUnit;
                    else procpiData["old_cost_unit"] = System.DBNull.Value;

                    if (item.NewCostUnit.HasValue)
                        procpiData["new_cost_unit"] = item.NewCostUnit;
                    else procpiData["new_cost_unit"] = System.DBNull.Value;
                }

                if (item.OldCostMonth.HasValue)
                    procpiData["old_cost_month"] = item.OldCostMonth;
                else procpiData["old_cost_month"] = System.DBNull.Value;

                if (item.NewCostMonth.HasValue)
                    procpiData["new_cost_month"] = item.NewCostMonth;
                else procpiData["new_cost_month"] = System.DBNull.Value;

                if (item.OldCostYear.HasValue)
                    procpiData["old_cost_year"] = item.OldCostYear;
                else procpiData["old_cost_year"] = System.DBNull.Value;

                if (item.NewCostYear.HasValue)
                    procpiData["new_cost_year"] = item.NewCostYear;
                else procpiData["new_cost_year"] = System.DBNull.Value;

                procpiData["date_run"] = item.DateOfRegulation;

                // Falls back to FDVLib.cStartData.JTUser when the item names no user.
                if (!String.IsNullOrEmpty(item.RegulatedBy))
                    procpiData["user_run"] = item.RegulatedBy;
                else
                    procpiData["user_run"] = FDVLib.cStartData.JTUser;

                procpiData["old_from_month"] = item.RegulationPeriodStart.Month;
                procpiData["old_from_year"] = item.RegulationPeriodStart.Year;
                // The to month and year come from the day after the period end: an end of
                // 2015-12-31 gives 2016-01-01, so old_to_month is 1 and old_to_year is 2016.
                procpiData["old_to_month"] = (item.RegulationPeriodEnd.AddDays(1)).Month;
                procpiData["old_to_year"] = (item.RegulationPeriodEnd.AddDays(1)).Year;
                procpiData["old_from_date"] = item.RegulationPeriodStart.Date;
                procpiData["old_to_date"] = item.RegulationPeriodEnd.Date;

                // The table is wrapped in a new DataSet because the FDVLib insert and update
                // helpers take a DataSet and a table name.
                System.Data.DataSet dataSet = new System.Data.DataSet { Tables = {selectedTable} };

                // Both helpers run on the same DataSet, whether the row was newly added or loaded
                // and edited.
                FDVLib.HelpClasses.InsertIntoTable(dataSet, tablename);
                FDVLib.HelpClasses.UpdateTable(dataSet, tablename);
                // The cost item is updated only after its regulation row has been written.
                SaveCostItemChanges(costitemforregulation);
            }
        }
        #endregion

        #region Fetch Functions

        /// <summary>
        /// Property regulations are added to the list before additional-cost regulations. Each one
        /// gets its source table name in LeaseCostType and its LeaseProID or LeaseAddID in
        /// LeaseCostId.
        /// </summary>
        public static List<LeaseRegulationItem> FetchLeaseRegulations(int lease_id)
        {
            List<LeaseRegulationItem> regulations = new List<LeaseRegulationItem>();

            if (cachedDataTablecpipro != null)
            {

                // Matches both the negated id that SaveToDatabase writes and the plain id; for
                // lease 42 the filter is "lealease_id  = 0 - 42 or lealease_id  = 42".
                DataRow[] dataRows = cachedDataTablecpipro.Select("lealease_id  = 0 - " + lease_id.ToString() + " or lealease_id  = " + lease_id.ToString());

                if (dataRows.Length != 0)
                {

                    Dictionary<string, string> mappingsProperties = LeaseRegulationMapping.PropertyRegulationMappings();

                    var propertyRegulations = dataRows.ToList<LeasePropertyRegulation>(mappingsProperties);

                    foreach (var propertyRegulation in propertyRegulations)
                    {
                        propertyRegulation.LeaseCostType = "leacpipro";
                        propertyRegulation.LeaseCostId = propertyRegulation.LeaseProID;
                        regulations.Add(propertyRegulation);
                    }

                }
            }
            else
            {
                DataTable table = FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leacpipro", "leacpipro", true);
                // string.Format uses {0} twice, so one lease id fills both conditions of the
                // query.
                FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref table, string.Format("select * from leacpipro where lealease_id = 0 - {0} or lealease_id = {0}", lease_id));

                if (table != null)
                {
                    Dictionary<string, string> mappingsProperties = LeaseRegulationMapping.PropertyRegulationMappings();
                    var propertyRegulations = table.ToList<LeasePropertyRegulation>(mappingsProperties);

                    foreach (var propertyRegulation in propertyRegulations)
                    {
                        propertyRegulation.LeaseCostType = "leacpipro";
                        propertyRegulation.LeaseCostId = propertyRegulation.LeaseProID;
                        regulations.Add(propertyRegulation);
                    }
                }
            }
            // The additional-cost source is chosen separately, so one list can mix cached property
            // rows with additional-cost rows read from the database.
            if (cachedDataTablecpiadd != null)
            {
                DataRow[] dataRows = cachedDataTablecpiadd.Select("lealease_id  = 0 - " + lease_id.ToString() + " or lealease_id  = " + lease_id.ToString());

                if (dataRows.Length != 0) 
                {

                    Dictionary<string, string> mappingsAdditionalCosts = LeaseRegulationMapping.AdditionalCostsRegulationMappings();
                    var additionalCostsRegulation = dataRows.ToList<LeaseAdditionalCostRegulation>(mappingsAdditionalCosts);

                    foreach (var additionalCostRegulation in additionalCostsRegulation)
                    {
                        additionalCostRegulation.LeaseCostType = "leacpiadd";
                        additionalCostRegulation.LeaseCostId = additionalCostRegulation.LeaseAddID;
                        regulations.Add(additionalCostRegulation);
                    }

                }
            }
            else
            {
                DataTable table = FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leacpiadd", "leacpiadd", true);
                FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref table, string.Format("select * from leacpiadd where lealease_id = 0 - {0} or lealease_id = {0}", lease_id));

                if (table != null)
                {
                    Dictionary<string, string> mappingsAdditionalCosts = LeaseRegulationMapping.AdditionalCostsRegulationMappings();
                    var additionalCostsRegulation = table.ToList<LeaseAdditionalCostRegulation>(mappingsAdditionalCosts);

                    foreach (var additionalCostRegulation in additionalCostsRegulation)
                    {
                        additionalCostRegulation.LeaseCostType = "leacpiadd";
                        additionalCostRegulation.LeaseCostId = additionalCostRegulation.LeaseAddID;
                        regulations.Add(additionalCostRegulation);
                    }
                }
            }

            return regulations;
        }

        /// <summary>
        /// Loads every row of both tables. The first call creates the table structures; later calls
        /// clear and reload them.
        /// </summary>
        public static void PopulateCacheTableRegulations()
        {
            if (cachedDataTablecpipro == null)
            {
                cachedDataTablecpipro = FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leacpipro", "leacpipro", true);
            }
            else
            {
                // Clear removes the rows but keeps the columns, so reloading does not duplicate
                // rows or rebuild the schema.
                cachedDataTablecpipro.Clear();
            }

            FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref cachedDataTablecpipro, "select * from leacpipro");

            if (cachedDataTablecpiadd == null)
            {
                cachedDataTablecpiadd = FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leacpiadd", "leacpiadd", true);
            }
            else
            {
                cachedDataTablecpiadd.Clear();
            }

            FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref cachedDataTablecpiadd, "select * from leacpiadd");
        }

        #endregion


    }
}
