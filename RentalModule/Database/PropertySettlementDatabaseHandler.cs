/*
 * Loads a year's management costs, accounted amounts and saved settlements for properties, merges
 * them into one settlement row per property and account, and writes a single settlement with its
 * links to management costs back to the database. One lazily created instance holds the fetched
 * lists, the year they belong to and a DataSet with the leasettlement and
 * leasettlement_managementcost tables. SettlementsForProperties reloads everything when the year
 * changes or no costs are cached, and the lookup methods then read those cached lists.
 * SaveSettlement stages rows in the DataSet tables that RefreshData creates, then runs deletes,
 * inserts and updates in that order, returning "OK" or an error message.
 */
using CommonLibraries.DatabaseManager;
using FDVLib;
using RentalModule.ExtensionMethods;
using RentalModule.Mappings;
using RentalModule.Model.Settlement;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace RentalModule.Database
{
    public class PropertySettlementDatabaseHandler
    {
        /// <summary>
        /// Lazy builds the single instance the first time Instance is read and returns that same
        /// object on every later read.
        /// </summary>
        private static readonly Lazy<PropertySettlementDatabaseHandler> lazy = new Lazy<PropertySettlementDatabaseHandler>(() => new PropertySettlementDatabaseHandler ());

        public static PropertySettlementDatabaseHandler Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        /// <summary>
        /// Filled by GetAllAccountedForProperty and read by GetAccountedForProperty, which returns
        /// zero while this is still null.
        /// </summary>
        private List<Accounted> allAccountedAmounts;

        /// <summary>
        /// Raw management cost rows for yearFetched; IncurredForBuildings and
        /// IncurredForLandProperties join against this list, so SettlementsForProperties must have
        /// loaded it first.
        /// </summary>
        private List<ManagementCost> allManagementCosts;

        /// <summary>
        /// One entry per ProCode and Account pair, with amounts summed over that pair's cost rows.
        /// </summary>
        private List<PropertySettlement> allManagementCostsForProperties;

        private List<PropertySettlement> savedSettlements;

        /// <summary>
        /// Both tables are created by RefreshData and added to settlementsDataSet under their table
        /// names, which SaveSettlement and GenerateDataRowFromSettlement use to find them.
        /// </summary>
        private DataTable settlementsRelationTable;
        private DataTable settlementsTable;
        private DataSet settlementsDataSet;

        /// <summary>
        /// Year used in every cached query; RefreshData sets it back to 0.
        /// </summary>
        private int yearFetched;

        /// <summary>
        /// The text ends with "from leasettlement " and a trailing space, so callers append their
        /// where clause straight after it; each row also gets account names, the codes returned by
        /// get_settlement_account and get_admin_account, and the property's name,
        /// settlement_pct_for_pro and ecoorg_code.
        /// </summary>
        private string SettlementSelectCommand()
        {
            return
                "select leasettlement.*, "
              + "(select ecoact.description from ecoact where ecoact.ecoact_code = leasettlement.ecoact_code) ecoact_name, "
              + "get_settlement_account(leasettlement.ecoact_code, 0) settlement_ecoact_code, (select ecoact.description from ecoact where ecoact_code = get_settlement_account(leasettlement.ecoact_code, 0)) settlement_ecoact_name, "
              + "get_admin_account(leasettlement.ecoact_code, 0) admin_ecoact_code, (select ecoact.description from ecoact where ecoact_code = get_admin_account(leasettlement.ecoact_code, 0)) admin_ecoact_name, "
              + "(select pro.name from pro where pro.pro_code = leasettlement.property_code) property_name, "
              + "(select pro.settlement_pct_for_pro from pro where pro.pro_code = leasettlement.property_code) settlement_pct_for_pro, "
              + "(select pro.ecoorg_code from pro where pro.pro_code = leasettlement.property_code) ecoorg_code "
              + "from leasettlement ";
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted literal, e.g. O'Neil
        /// becomes O''Neil; null becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// A parsable value is written back as its integer, e.g. " 7" gives "7"; anything else
        /// gives the word null, and "accounting_year = null" matches no row in SQL.
        /// </summary>
        private static string SqlYear(string value)
        {
            int parsedYear;
            return int.TryParse(value, out parsedYear) ? parsedYear.ToString() : "null";
        }

        /// <summary>
        /// Fills allManagementCosts for yearFetched and groups them into
        /// allManagementCostsForProperties; SettlementsForProperties calls it right after setting
        /// yearFetched.
        /// </summary>
        private void FetchAllManagementCosts()
        {
            var managementcostTableMapping = SettlementMappings.ManagementCostTableMapping();

            DataTable tblManagementCost = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "managementcost", "managementcost", true);

            var mancostSelectCommand =
                "select managementcost.*, "
              + "(select ecoact.description from ecoact where ecoact.ecoact_code = managementcost.ecoact_code) ecoact_name, "
              + "get_settlement_account(managementcost.ecoact_code, 0) settlement_ecoact_code, (select ecoact.description from ecoact where ecoact_code = get_settlement_account(managementcost.ecoact_code, 0)) settlement_ecoact_name, "
              + "get_admin_account(managementcost.ecoact_code, 0) admin_ecoact_code, (select ecoact.description from ecoact where ecoact_code = get_admin_account(managementcost.ecoact_code, 0)) admin_ecoact_name, "
              + "(select pro.name from pro where pro.pro_code = managementcost.property_code) property_name, "
              + "(select pro.settlement_pct_for_pro from pro where pro.pro_code = managementcost.property_code) settlement_pct_for_pro, "
              + "(select pro.ecoorg_code from pro where pro.pro_code = managementcost.property_code) ecoorg_code, "
              + "(select probld.name from probld where probld.probld_code = managementcost.building_code) building_name, "
              + "(select proland.description from proland where proland.proland_code = managementcost.land_property_code) land_property_name "
              + "from managementcost "
              + "where accounting_year = " + yearFetched;

            // The table is passed by ref and is checked for null afterwards before it is mapped.
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref tblManagementCost, mancostSelectCommand);

            if (tblManagementCost != null)
            {
                allManagementCosts = tblManagementCost.ToList<ManagementCost>(managementcostTableMapping);

                // Rows are grouped by ProCode and Account; descriptive fields such as
                // AccountingMonth come from the group's first row. Each amount goes to property
                // when it has neither building nor land code, otherwise to buildings or land.
                // Example: rows of 100 with no codes, 40 with a building code and 25 with a land
                // code give 100, 40 and 25, and ManagementCostIds keeps all three ids.
                allManagementCostsForProperties =
                    allManagementCosts
                    .GroupBy(managementCost => new { managementCost.ProCode, managementCost.Account })
                    .Select(managementCostForProperty => new PropertySettlement()
                    {
                        ProCode = managementCostForProperty.First().ProCode,
                        ProName = managementCostForProperty.First().ProName,
                        SettleAllForProperty = managementCostForProperty.First().SettleAllForProperty,
                        Account = managementCostForProperty.First().Account,
                        SettlementAccount = managementCostForProperty.First().SettlementAccount,
                        AccountingYear = managementCostForProperty.First().AccountingYear,
                        AccountingMonth = managementCostForProperty.First().AccountingMonth,
                        AccountName = managementCostForProperty.First().AccountName,
                        SettlementAccountName = managementCostForProperty.First().SettlementAccountName,
                        AdminAccount = managementCostForProperty.First().AdminAccount,
                        AdminAccountName = managementCostForProperty.First().AdminAccountName,
                        CostOrgCode = managementCostForProperty.First().CostOrgCode,
                        IncurredAmountForProperty = managementCostForProperty
                            .Where(m => string.IsNullOrEmpty(m.ProBldCode) && string.IsNullOrEmpty(m.ProLandCode))
                            .Sum(m => m.IncurredAmount),
                        IncurredAmountForBuildings = managementCostForProperty
                            .Where(m => !string.IsNullOrEmpty(m.ProBldCode))
                            .Sum(m => m.IncurredAmount),
                        IncurredAmountForLandProperties = managementCostForProperty
                            .Where(m => !string.IsNullOrEmpty(m.ProLandCode))
                            .Sum(m => m.IncurredAmount),
                        ManagementCostIds = managementCostForProperty.Select(m => m.ManagementCostId).ToList()
                    })
                    .ToList();
            }

            // Leaves an empty list rather than null, so the joins in SettlementsForProperties
            // always have a source.
            if (allManagementCostsForProperties == null)
            {
                allManagementCostsForProperties = new List<PropertySettlement>();
            }
        }

        /// <summary>
        /// Reads straight from the database and does not touch the cached lists or yearFetched; it
        /// returns the first matching row or null when none match.
        /// </summary>
        public PropertySettlement FetchOneSavedSettlements(string proCode, string accountCode, string year)
        {
            var settlementTableMapping = SettlementMappings.SettlementTableMapping();

            // A non-numeric year turns into "= null" through SqlYear, so the query finds nothing
            // and the method returns null.
            var selectCommand = SettlementSelectCommand() + "where accounting_year = " + SqlYear(year) + " and property_code = '" + SqlText(proCode) + "' and ecoact_code = '" + SqlText(accountCode) + "'";

            DataTable tblSettlements = HelpClasses.CreateDataTable("leasettlement");

            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref tblSettlements, selectCommand);
            if (tblSettlements != null)
            {
                var settlements = tblSettlements.ToList<PropertySettlement>(settlementTableMapping);

                if (settlements != null && settlements.Count > 0)
                {
                    return settlements.First();
                }
            }

            return null;
        }

        /// <summary>
        /// Fills the shared settlementsTable and maps it into savedSettlements; it needs
        /// RefreshData to have created that table first.
        /// </summary>
        private void FetchAllSavedSettlements()
        {
            var settlementTableMapping = SettlementMappings.SettlementTableMapping();

            var selectCommand = SettlementSelectCommand() + "where accounting_year = " + yearFetched;

            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref settlementsTable, selectCommand);

            if (settlementsTable != null)
            {
                savedSettlements = settlementsTable.ToList<PropertySettlement>(settlementTableMapping);
            }

            if (savedSettlements == null)
            {
                savedSettlements = new List<PropertySettlement>();
            }
        }

        /// <summary>
        /// Inner join of the cached cost rows with the given ids, keeping only rows that have a
        /// building code; each result copies only code, name and amount. An empty id list gives an
        /// empty result, and an id listed twice yields its row twice.
        /// </summary>
        public List<ManagementCost> IncurredForBuildings(List<int> managementCostIds)
        {
            return
                (from mancost in allManagementCosts
                 join ids in managementCostIds on mancost.ManagementCostId equals ids
                 where !string.IsNullOrEmpty(mancost.ProBldCode)
                 select new ManagementCost()
                 {
                     ProBldCode = mancost.ProBldCode,
                     ProBldName = mancost.ProBldName,
                     IncurredAmount = mancost.IncurredAmount
                 })
                .ToList();
        }

        /// <summary>
        /// Same join as IncurredForBuildings, but it keeps rows that have a land code and copies
        /// the land code, land name and amount.
        /// </summary>
        public List<ManagementCost> IncurredForLandProperties(List<int> managementCostIds)
        {
            return
                (from mancost in allManagementCosts
                 join ids in managementCostIds on mancost.ManagementCostId equals ids
                 where !string.IsNullOrEmpty(mancost.ProLandCode)
                 select new ManagementCost()
                 {
                     ProLandCode = mancost.ProLandCode,
                     ProLandName = mancost.ProLandName,
                     IncurredAmount = mancost.IncurredAmount
                 })
                .ToList();
        }

        public List<PropertySettlement> SettlementsForProperties(int year)
        {
            // A new year, or an empty or missing cost list, forces a full reload; otherwise the
            // cached lists are reused.
            if (yearFetched != year || allManagementCosts == null || allManagementCosts.Count == 0)
            {
                // RefreshData resets yearFetched to 0, so the year is assigned after it, and the
                // three fetches read yearFetched, so they must come after the assignment.
                RefreshData();
                yearFetched = year;
                FetchAllManagementCosts();
                GetAllAccountedForProperty();
                FetchAllSavedSettlements();
            }

            // Left join of saved settlements with cost groups on ProCode, Account and
            // AccountingYear. With no matching group, DefaultIfEmpty supplies a placeholder with
            // only those keys set, so month, amounts and ids take PropertySettlement's defaults.
            // Every other field comes from the saved row.
            var fullSettlementResult =
                (from saved in savedSettlements
                 join cost in allManagementCostsForProperties
                 on new { saved.ProCode, saved.Account, saved.AccountingYear } equals new { cost.ProCode, cost.Account, cost.AccountingYear } into mancost
                 from costitem in mancost.DefaultIfEmpty(new PropertySettlement() { ProCode = saved.ProCode, Account = saved.Account, AccountingYear = saved.AccountingYear })
                 select new PropertySettlement()
                 {
                     ProCode = saved.ProCode,
                     ProName = saved.ProName,
                     SettleAllForProperty = saved.SettleAllForProperty,
                     Account = saved.Account,
                     SettlementAccount = saved.SettlementAccount,
                     AccountingYear = saved.AccountingYear,
                     AccountingMonth = costitem.AccountingMonth,
                     AccountName = saved.AccountName,
                     SettlementAccountName = saved.SettlementAccountName,
                     AdminAccount = saved.AdminAccount,
                     AdminAccountName = saved.AdminAccountName,
                     CostOrgCode = saved.CostOrgCode,
                     IncurredAmountForProperty = costitem.IncurredAmountForProperty,
                     IncurredAmountForBuildings = costitem.IncurredAmountForBuildings,
                     IncurredAmountForLandProperties = costitem.IncurredAmountForLandProperties,
                     SettlementApproved = saved.SettlementApproved,
                     SettlementApprovedBy = saved.SettlementApprovedBy,
                     SettlementApprovedDate = saved.SettlementApprovedDate,
                     SettlementId = saved.SettlementId,
                     CreatedBy = saved.CreatedBy,
                     CreatedDate = saved.CreatedDate,
                     ModifiedBy = saved.ModifiedBy,
                     ModifiedDate = saved.ModifiedDate,
                     ManagementCostIds = costitem.ManagementCostIds
                 })
                .ToList();

            // Adds cost groups that have no saved settlement with the same key unchanged. Example:
            // a saved row for P1/A1 and cost groups for P1/A1 and P2/A1 give the merged P1 row
            // plus the P2 group as it is.
            fullSettlementResult.AddRange(
                allManagementCostsForProperties
                .Where(notsaved => savedSettlements.Any(p => p.ProCode == notsaved.ProCode && p.AccountingYear == notsaved.AccountingYear && p.Account == notsaved.Account) == false)
                .ToList());

            return fullSettlementResult;
        }

        public void GetAllAccountedForProperty()
        {
            // Sums the isyNvl amount expression per property_cost_code and credit_ecoact_code,
            // only for leasedet_type 'leaseadd'. Rows whose inv_type expression is not 'E' are
            // matched on lealog.year, and rows where it is 'E' are matched on isyYearToInt of
            // date_due, both against yearFetched.
            var accounted = HelpClasses.GetDataTable("select sum(" + isyDBC.isyNvl("lealogdet.det_amount_correction", "lealogdet.det_amount") + ") amount, lealogdet.property_cost_code, lealogdet.credit_ecoact_code " +
                        "from lealog inner join lealogdet on lealog.leaout_id = lealogdet.leaout_id " +
                        "where ((" + isyDBC.isyNvl("lealog.inv_type", "'F'") + " <> 'E' and lealog.year = " + yearFetched + ") or (" + isyDBC.isyNvl("lealog.inv_type", "'F'") + " = 'E' and " + isyDBC.isyYearToInt("lealog.date_due") + " = " + yearFetched + " )) and leasedet_type = 'leaseadd' " +
                        "group by lealogdet.property_cost_code, lealogdet.credit_ecoact_code");
            Dictionary<string, string> accountedMapping = SettlementMappings.AccountedMapping();

            if (accounted != null)
            {
                allAccountedAmounts = accounted.ToList<Accounted>(accountedMapping);
            }
        }

        /// <summary>
        /// Matches on Account and ProCode. The query groups by both codes, so the first match is
        /// taken as the pair's amount. It returns zero when nothing is loaded or nothing matches.
        /// </summary>
        public decimal GetAccountedForProperty(PropertySettlement propertySettlement)
        {
            if (allAccountedAmounts != null && allAccountedAmounts.Any(a => a.Account == propertySettlement.Account && a.ProCode == propertySettlement.ProCode))
            {
                return allAccountedAmounts.Where(a =>  a.Account == propertySettlement.Account && a.ProCode == propertySettlement.ProCode).FirstOrDefault().AccountedAmount;
            }
            return decimal.Zero;
        }

        public decimal GetSettledForProperty(PropertySettlement propertySettlement)
        {
            // Only an approved settlement is looked up; it sums settlement_amount over
            // leasettlement_detail rows with its SettlementId. An unapproved one returns zero
            // without a query.
            if (propertySettlement.SettlementApproved)
            {
                return Convert.ToDecimal(HelpClasses.GetDBDouble("select sum(" + isyDBC.isyNvl("settlement_amount", "0") + ") from leasettlement_detail where leasettlement_id = " + propertySettlement.SettlementId));
            }

            return decimal.Zero;
        }

        private void RefreshDataRowFromSettlement(DataRow contractDataRow, PropertySettlement contract)
        {
            var mappings = SettlementMappings.SettlementTableMapping();
            SetDataRow(mappings, contract, contractDataRow);
        }
 
        /// <summary>
        /// NextSequenceId fills sequenceId by ref and returns a status text; any status other than
        /// "OK" is thrown as a DatabaseException, which SaveSettlement turns into its returned
        /// message.
        /// </summary>
        protected static int GetNextSequenceId(string sequenceName)
        {
            int sequenceId = 0;
            string sErr = ActiveDatabase.DatabaseHandler.NextSequenceId(ref sequenceId, sequenceName);

            if (sErr != "OK")
            {
                throw new DatabaseException(sErr);
            }

            return sequenceId;
        }

        /// <summary>
        /// The row takes the leasettlement table's schema but is not yet in the table; the caller
        /// adds it.
        /// </summary>
        private DataRow GenerateDataRowFromSettlement(PropertySettlement settlement)
        {
            var settlementDataRow = settlementsDataSet.Tables["leasettlement"].NewRow();
            RefreshDataRowFromSettlement(settlementDataRow, settlement);
            return settlementDataRow;
        }

        /// <summary>
        /// Each public property that has a mapping is compared with its cell as text, with a null
        /// property counted as an empty string, and only differing cells are written. Example: a
        /// DBNull cell prints as "" and matches a null property, so that cell is left alone.
        /// </summary>
        private void SetDataRow(Dictionary<string, string> mappings, object contract, DataRow contractDataRow)
        {
            foreach (PropertyInfo prop in contract.GetType().GetProperties())
            {
                if (mappings.ContainsKey(prop.Name) && contractDataRow[mappings[prop.Name]].ToString() != (prop.GetValue(contract, null) == null ? string.Empty : prop.GetValue(contract, null).ToString()))
                {
                    contractDataRow.SetDataCell(mappings[prop.Name], prop.GetValue(contract, null));
                }
            }
        }

        /// <summary>
        /// Brings the link rows for one settlement in line with managementCostIds, in memory only.
        /// Example: stored links {1,2} and wanted ids {2,3} mark row 1 deleted, add a row for 3 and
        /// leave 2 as it is. It returns "OK" or the error message.
        /// </summary>
        private string SaveSettlementRelations(List<int> managementCostIds, int leasettlementId)
        {
            var sErr = "OK";
            try
            {
                var removeSettlementManagementCosts = new List<DataRow>();
                var existingSettlementManagementCosts = new List<int>();

                var selectCommand =
                    "select * from leasettlement_managementcost where leasettlement_id = " + leasettlementId;

                // Cleared so the loop below sees only the links fetched for this settlement.
                settlementsRelationTable.Clear();

                HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref settlementsRelationTable, selectCommand);

                if (settlementsRelationTable != null)
                {
                    foreach (DataRow drModel in settlementsRelationTable.Rows)
                    {
                        var settlementManagementCostId = Convert.ToInt32(drModel["managementcost_id"]);

                        if (!managementCostIds.Contains(settlementManagementCostId))
                        {
                            removeSettlementManagementCosts.Add(drModel);
                        }
                        existingSettlementManagementCosts.Add(settlementManagementCostId);
                    }

                    // Deletion waits until the scan has ended, so the Rows collection is not
                    // changed while it is being enumerated.
                    foreach (DataRow removeSettlementManagementCost in removeSettlementManagementCosts)
                    {
                        removeSettlementManagementCost.Delete();
                    }

                    // Only ids that are not stored yet get a new row, so a link that is already
                    // stored is never added twice.
                    foreach (var mancostId in managementCostIds)
                    {
                        if (!existingSettlementManagementCosts.Contains(mancostId))
                        {
                            var drSettlementManagementCost = settlementsRelationTable.NewRow();
                            drSettlementManagementCost["leasettlement_id"] = leasettlementId;
                            drSettlementManagementCost["managementcost_id"] = mancostId;
                            drSettlementManagementCost["created_by"] = cStartData.JTUser;
                            drSettlementManagementCost["created_date"] = DateTime.Now;
                            settlementsRelationTable.Rows.Add(drSettlementManagementCost);
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                sErr = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
            }


            return sErr;
        }

        /// <summary>
        /// Saves one settlement and its cost links and returns "OK" or the first error message. A
        /// new settlement gets its id written back into the passed object.
        /// </summary>
        public string SaveSettlement(PropertySettlement propertySettlement)
        {
            string sErr = "OK";

            try
            {
                // Clearing first leaves only this settlement's row in the shared table, so rows
                // loaded earlier by FetchAllSavedSettlements are not saved along with it.
                settlementsTable.Clear();

                var selectCommand =
                    SettlementSelectCommand() + "where leasettlement_id = " + propertySettlement.SettlementId;

                HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref settlementsTable, selectCommand);

                var settlementRow =
                    settlementsTable.Select("leasettlement_id = " + propertySettlement.SettlementId);

                // An existing row is updated in place through the mapped properties.
                if (settlementRow.Length > 0)
                {
                    RefreshDataRowFromSettlement(settlementRow[0], propertySettlement);
                }
                else
                {
                    // An id of 0 gets a fresh sequence id, and the creating user and time replace
                    // any values the caller set. A non-zero id that is not in the database is
                    // added with that id as it is.
                    if (propertySettlement.SettlementId == 0)
                    {
                        propertySettlement.SettlementId = GetNextSequenceId("leasettlement__id");

                        /* Overrdie any set values */
                        propertySettlement.CreatedBy = cStartData.JTUser;
                        propertySettlement.CreatedDate = DateTime.Now;
                    }

                    settlementsDataSet.Tables["leasettlement"].Rows.Add(GenerateDataRowFromSettlement(propertySettlement));
                }

                
                // Saves all new settlement relations to the datatable
                // without saving them to the database
                sErr = SaveSettlementRelations(propertySettlement.ManagementCostIds, propertySettlement.SettlementId);
                // If save settlement relations was not successful throw database exception
                if (sErr != "OK")
                {
                    throw new DatabaseException(sErr);
                }

                // Links are deleted before settlements and settlements are inserted before links,
                // so no step leaves link rows pointing at a settlement row that is absent. The
                // first step that does not return "OK" stops the rest, and its message is
                // returned.
                sErr = HelpClasses.DeleteFromTable(settlementsDataSet, "leasettlement_managementcost", "leasettlement_managementcost", null, null);
                if (sErr != "OK")
                {
                    throw new DatabaseException(sErr);
                }
                sErr = HelpClasses.DeleteFromTable(settlementsDataSet, "leasettlement", "leasettlement", null, SettlementMappings.SettlementTableDisplayFields);
                if (sErr != "OK")
                {
                    throw new DatabaseException(sErr);
                }
                
                sErr = HelpClasses.InsertIntoTable(settlementsDataSet, "leasettlement", "leasettlement", null, SettlementMappings.SettlementTableDisplayFields);
                if (sErr != "OK")
                {
                    throw new DatabaseException(sErr);
                }
                sErr = HelpClasses.InsertIntoTable(settlementsDataSet, "leasettlement_managementcost", "leasettlement_managementcost", null, null);
                if (sErr != "OK")
                {
                    throw new DatabaseException(sErr);
                }

                sErr = HelpClasses.UpdateTable(settlementsDataSet, "leasettlement", "leasettlement", null, SettlementMappings.SettlementTableDisplayFields);
                if (sErr != "OK")
                {
                    throw new DatabaseException(sErr);
                }
                sErr = HelpClasses.UpdateTable(settlementsDataSet, "leasettlement_managementcost", "leasettlement_managementcost", null, null);
                if (sErr != "OK")
                {
                    throw new DatabaseException(sErr);
                }
            }
            catch (DatabaseException ex)
            {
                sErr = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                sErr = ex.Message;
            }

            return sErr;
        }

        /// <summary>
        /// Drops the cached settlement lists and the year, and empties the DataSet. The tables are
        /// created once on the first call and only cleared on later calls. allManagementCosts and
        /// allAccountedAmounts are not reset here; the fetches in SettlementsForProperties replace
        /// them.
        /// </summary>
        public void RefreshData()
        {
            allManagementCostsForProperties = null;
            savedSettlements = null;
            yearFetched = 0;

            if (settlementsDataSet == null)
            {
                settlementsDataSet = new DataSet();
            }
            else
            {
                settlementsDataSet.Clear();
            }

            if (settlementsTable == null)
            {
                settlementsTable = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasettlement", "leasettlement", true);
                // The table is named so that the lookups by "leasettlement" in the DataSet find
                // it.
                settlementsTable.TableName = "leasettlement";
                settlementsDataSet.Tables.Add(settlementsTable);
            }
            else
            {
                settlementsTable.Clear();
            }

            if (settlementsRelationTable == null)
            {
                settlementsRelationTable = HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasettlement_managementcost", "leasettlement_managementcost", true);
                settlementsRelationTable.TableName = "leasettlement_managementcost";
                settlementsDataSet.Tables.Add(settlementsRelationTable);
            }
            else
            {
                settlementsRelationTable.Clear();
            }
        }
    }
}
