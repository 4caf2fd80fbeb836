/*
 * Loads, merges and saves per-contract settlement details for one property, cost account and year,
 * and creates the invoice cost rows that an approved settlement produces. ContractSettlements
 * drives loading: it resets cached state through RefreshDetailData, reads the saved detail rows,
 * queries fresh accounted amounts, buildings and land properties, and joins saved and fresh rows
 * by lease and customer. AccountedForContract, BuildingsForContract and LandPropertiesForContract
 * read the lists cached by that pass, so they depend on it having run first. SaveDetailSettlement
 * writes one detail back through the shared DataSet that RefreshDetailData prepares, adding
 * leaseadd invoice rows first when the settlement is approved. A single shared instance holds all
 * of this state between calls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;
using RentalModule.ExtensionMethods;
using RentalModule.Mappings;
using RentalModule.Model.Settlement;

namespace RentalModule.Database
{
    /// <summary>
    /// Stateful handler reached through Instance; every field below is reused across calls, so
    /// results from one load remain visible until the next RefreshDetailData or fetch replaces
    /// them.
    /// </summary>
    public class ContractSettlementDatabaseHandler
    {
        #region Variables

        /// <summary>
        /// Lease-to-building rows for the current property, filled by FetchBuildingForContractData
        /// and filtered per lease by BuildingsForContract; RefreshDetailData does not reset it.
        /// </summary>
        private List<BuildingForContract> allBuildingsForContract;

        /// <summary>
        /// Lease-to-land-property rows for the current property, filled by
        /// FetchLandPropertyForContractData and filtered per lease by LandPropertiesForContract;
        /// RefreshDetailData does not reset it.
        /// </summary>
        private List<LandProperyForContract> allLandPropertiesForContract;

        /// <summary>
        /// Fresh per-lease, per-customer totals built by FetchContractData; ContractSettlements
        /// joins them against the saved details.
        /// </summary>
        private List<ContractSettlement> allContractSettlements;

        /// <summary>
        /// Detail rows already stored for the settlement being loaded; replaced on each
        /// FetchAllSavedSettlementDetails call and never null after it.
        /// </summary>
        private List<ContractSettlement> savedSettlementDetails;
        
        /// <summary>
        /// Ungrouped query rows from FetchContractData, one per cost row and customer, kept so
        /// AccountedForContract can regroup them by cost type.
        /// </summary>
        private List<ContractSettlement> allAccountedAmounts;

        /// <summary>
        /// Lazy cache for AccountedForContract; stays null until its first call after a refresh,
        /// and RefreshDetailData sets it back to null.
        /// </summary>
        private List<ContractSettlement> groupedAccountedAmounts;

        /// <summary>
        /// Table of saved detail rows; it lives inside contractSettlementsDataSet, so
        /// SaveDetailSettlement finds and edits the same loaded rows by detail id.
        /// </summary>
        private DataTable contractSettlementsTable;

        /// <summary>
        /// Created on the first approved save that needs invoice rows and added to the DataSet;
        /// later clears only remove its rows, not the table.
        /// </summary>
        private DataTable leaseaddTable;

        /// <summary>
        /// Shared container for the detail table and the leaseadd table; the helper calls in
        /// SaveDetailSettlement write from it.
        /// </summary>
        private DataSet contractSettlementsDataSet;

        #endregion Variables


        #region Fetch data

        /// <summary>
        /// Loads all stored detail rows for one settlement, adding lease ident, customer name and
        /// the lease's admin percentage through sub-selects, and maps them to ContractSettlement
        /// objects. It fills contractSettlementsTable by reference, so RefreshDetailData must
        /// already have created that table inside the DataSet for later saves to find these rows.
        /// </summary>
        public void FetchAllSavedSettlementDetails(int leasettlementId)
        {
            Dictionary<string, string> costMapping = SettlementMappings.SettlementDetailTableMapping();
            string sql = "select leasettlement_detail.*, (select lealease.lease_ident from lealease where lealease_id = leasettlement_detail.lealease_id) lease_ident, (select ecorep.name from ecorep where ecorep_id = leasettlement_detail.ecorep_id) ecorep_name, (select lealease.admin_addcost_pct from lealease where lealease_id = leasettlement_detail.lealease_id) admin_addcost_pct from leasettlement_detail where leasettlement_detail.leasettlement_id = " + leasettlementId;
            FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref contractSettlementsTable, sql);
            if (contractSettlementsTable != null)
            {
                savedSettlementDetails = contractSettlementsTable.ToList<ContractSettlement>(costMapping);
            }
            // Guarantees a non-null list so callers can iterate without checks even when the table
            // or the mapping yields nothing.
            if (savedSettlementDetails == null)
            {
                savedSettlementDetails = new List<ContractSettlement>();
            }
        }

        /// <summary>
        /// Reads each distinct lease whose property code matches, with the cost code of each linked
        /// building; rows without a building code are left out.
        /// </summary>
        public void FetchBuildingForContractData(string proCode)
        {
            // Doubles single quotes before the value goes into the SQL literal, so a code such as
            // O'B becomes O''B.
            proCode = EscapeSqlText(proCode);
            Dictionary<string, string> leasBuildingMapping = SettlementMappings.BuildingForContractDataTableMapping();
            DataTable contractsForSettlementTable =
                FDVLib.HelpClasses.GetDataTable(
                    "select distinct leasepro.lealease_id, (select probld.building_cost_code from probld where probld.probld_code = leasepro.probld_code) building_cost_code from leasepro where get_property_for_contract(leasepro.lealease_id) = '" + proCode + "'and leasepro.probld_code is not null ");
            if (contractsForSettlementTable != null)
            {
                allBuildingsForContract = contractsForSettlementTable.ToList<BuildingForContract>(leasBuildingMapping);
            }
            // Only an empty replacement when nothing was ever loaded; if the query returns no
            // table, the list from an earlier call stays in place.
            if (allBuildingsForContract == null)
            {
                allBuildingsForContract = new List<BuildingForContract>();
            }
        }

        /// <summary>
        /// Same pattern as the building fetch, but keeps the land property code of each lease row
        /// that has one.
        /// </summary>
        public void FetchLandPropertyForContractData(string proCode)
        {
            proCode = EscapeSqlText(proCode);
            Dictionary<string, string> leasLandPropertyMapping =
                SettlementMappings.LandPropertyForContractDataTableMapping();
            // The property code was escaped above, so a quote inside it cannot end the string
            // literal early.
            DataTable contractsForSettlementTable = HelpClasses.GetDataTable("select distinct leasepro.lealease_id, leasepro.proland_code from leasepro where get_property_for_contract(leasepro.lealease_id) = '" + proCode + "'and leasepro.proland_code is not null ");            if (contractsForSettlementTable != null)
            {
                allLandPropertiesForContract = contractsForSettlementTable.ToList<LandProperyForContract>(leasLandPropertyMapping);
            }
            if (allLandPropertiesForContract == null)
            {
                allLandPropertiesForContract = new List<LandProperyForContract>();
            }
        }

        #endregion Fetch data

        #region Fetch settlement contract data

        /// <summary>
        /// Builds per-lease, per-customer totals of amounts already accounted on one cost account
        /// in one year, restricted to one property. The inner query yields one row per cost row of
        /// the lease and per paying customer, and the outer query adds the property's BTA and the
        /// summed BTA of its buildings that are not deleted. Leases count only when their status
        /// has invoice_flag -1 and the customer has pay_flag -1.
        /// </summary>
        public void FetchContractData(int leasettlementId, string account, string proCode, string year)
        {
            account = EscapeSqlText(account);
            proCode = EscapeSqlText(proCode);
            // A year that does not parse as an integer becomes the literal null, so "2021" stays
            // 2021 and "abc" matches no year rows; surrounding spaces and a sign are accepted.
            year = ToSqlNumber(year);
            Dictionary<string, string> costMapping = SettlementMappings.ContractDataTableMapping();
            // accounted_amount combines det_amount_correction and det_amount via isyNvl from log
            // details for this cost row and customer; log rows whose inv_type is not 'E' are
            // matched on their year, those with 'E' on the year of date_due. Rental start and end
            // dates come from the earliest date_from and latest date_to of the lease's log details
            // that year.
            DataTable contractsForSettlementTable =
                FDVLib.HelpClasses.GetDataTable(
                    "select c.*, (select bta from pro where pro.pro_code = c.pro_code) bta_for_pro, (select sum(" + isyDBC.isyNvl("bta", "get_acc_bta_for_building(probld_code)") + ") from probld where " + isyDBC.isyNvl("probld.delete_flag", "0") + " = 0 and probld.pro_code = c.pro_code) total_bta_for_buildings from (" + 
                    "select leaseadd.lealease_id, lealease.lease_ident, leaserep.ecorep_id, (select ecorep.name from ecorep where ecorep_id = leaserep.ecorep_id) ecorep_name, lealease.admin_addcost_pct, leaseadd.leaadd_id, (select description from leaaddtype where leaadd_id = leaseadd.leaadd_id) leaadd_name, (select sum(" +
                    isyDBC.isyNvl("leasepro.area", "0") +
                    ") from leasepro where leasepro.lealease_id = lealease.lealease_id and leasepro.probld_code is not null) rental_area_for_buildings, (select sum(" +
                    isyDBC.isyNvl("leasepro.area", "0") +
                    ") from leasepro where leasepro.lealease_id = lealease.lealease_id and leasepro.probld_code is null and leasepro.proland_code is null and leasepro.proground_code is null) rental_area_for_pro, (select sum(" +
                    isyDBC.isyNvl("d.det_amount_correction", "d.det_amount") +
                    ") from lealog l inner join lealogdet d on l.leaout_id = d.leaout_id " + 
                    " where d.leasedet_type = 'leaseadd' and d.leasedet_id = leaseadd.leaseadd_id and ((" +
                    isyDBC.isyNvl("l.inv_type", "'F'") + " <> 'E' and l.year = " + year + ") or (" + 
                    isyDBC.isyNvl("l.inv_type", "'F'") + " = 'E' and " + isyDBC.isyYearToInt("l.date_due") + " = " + year + " )) and d.credit_ecoact_code = '" + account + "' and d.leaadd_id = leaseadd.leaadd_id " +
                    "and l.lealease_id = lealease.lealease_id and l.ecorep_id = leaserep.ecorep_id) accounted_amount, (select min(d.date_from) from lealog l inner join lealogdet d on l.leaout_id = d.leaout_id "+
                    " where l.year = " + year + " and l.lealease_id = lealease.lealease_id) rental_start_date, (select max(d.date_to) from lealog l inner join lealogdet d on l.leaout_id = d.leaout_id " +
                    " where l.year = " + year + " and l.lealease_id = lealease.lealease_id) rental_end_date, " + year + " year, lealease.rent_start_date, lealease.rent_end_date, leaseadd.settlementrule, " +
                    "leaseadd.settlement_pct_property, leaseadd.settlement_pct_building, leaseadd.settlement_pct_land_property, leaserep.lserep_pct, (get_property_for_contract(lealease.lealease_id)) pro_code from leaseadd inner join lealease on leaseadd.lealease_id = "+
                    "lealease.lealease_id inner join leaaddtype on leaseadd.leaadd_id = leaaddtype.leaadd_id inner join leaserep on leaseadd.lealease_id = leaserep.lealease_id where leaaddtype.ecoact_code = '" + account + "' and "+
                    isyDBC.isyNvl("leaseadd.enkeltfaktura", "'F'") + " <> 'E' and exists (select 1 from leastatus where invoice_flag = -1 and lea_status = lealease.lea_status)" +
                    "and leaserep.pay_flag = -1 ) c where c.pro_code = '" + proCode + "'");
            if (contractsForSettlementTable != null)
            {
                // The ungrouped rows are kept in allAccountedAmounts for AccountedForContract
                // before being collapsed here.
                allAccountedAmounts = contractsForSettlementTable.ToList<ContractSettlement>(costMapping);
                if (allAccountedAmounts != null && allAccountedAmounts.Count > 0)
                {
                    // Collapses several cost rows of the same lease and customer into one: amounts
                    // are summed, areas and BTA take the maximum, and start dates take the
                    // earliest while end dates take the latest. For example, cost rows of 1000 and
                    // 250 for lease 10 and customer 5 give one entry with AccountedAmount 1250.
                    // SettlementDetailId 0 marks the entry as not yet saved, which makes a later
                    // save assign a new id.
                    allContractSettlements =
                        allAccountedAmounts.GroupBy(costItem => new {costItem.LealeaseId, costItem.CustomerId}).
                            Select(costItemFromContract => new ContractSettlement
                                                               {
                                                                   AccountedAmount =
                                                                       costItemFromContract.Sum(m => m.AccountedAmount),
                                                                   CustomerId =
                                                                       costItemFromContract.First().CustomerId,
                                                                   CustomerName =
                                                                       costItemFromContract.First().CustomerName,
                                                                   AddminAddCostPercentage =
                                                                       costItemFromContract.First().AddminAddCostPercentage,
                                                                   LealeaseId =
                                                                       costItemFromContract.First().LealeaseId,
                                                                   LeaseIdent =
                                                                       costItemFromContract.First().LeaseIdent,
                                                                   RentalAreaForBuildings =
                                                                       costItemFromContract.Max(
                                                                           m => m.RentalAreaForBuildings),
                                                                   RentalAreaForProperties =
                                                                       costItemFromContract.Max(
                                                                           m => m.RentalAreaForProperties),
                                                                   TotalBTAForBuildings =
                                                                       costItemFromContract.Max(
                                                                           m => m.TotalBTAForBuildings),
                                                                   BTAForProperty =
                                                                       costItemFromContract.Max(m => m.BTAForProperty),
                                                                   RentalEndDate =
                                                                       costItemFromContract.Max(m => m.RentalEndDate),
                                                                   RentalStartDate =
                                                                       costItemFromContract.Min(
                                                                           m => m.RentalStartDate),
                                                                   ContractRentalStartDate =
                                                                       costItemFromContract.Min().ContractRentalStartDate,
                                                                   ContractRentalEndDate =
                                                                       costItemFromContract.Max().ContractRentalEndDate,
                                                                   CustomerPercentageNumber =
                                                                       costItemFromContract.First().CustomerPercentageNumber,
                                                                   SettlementRule = costItemFromContract.First().SettlementRule,
                                                                   SettlementPctLandProperty = costItemFromContract.First().SettlementPctLandProperty,
                                                                   SettlementPctBuilding = costItemFromContract.First().SettlementPctBuilding,
                                                                   SettlementPctProperty = costItemFromContract.First().SettlementPctProperty,
                                                                   Year = costItemFromContract.First().Year,
                                                                   SettlementDetailId = 0,
                                                                   SettlementId = leasettlementId
                                                                                                   }).ToList();
                }
            }
            // Relies on RefreshDetailData having set the list to null; without it, an empty result
            // would leave the previous property's totals in place.
            if (allContractSettlements == null)
            {
                allContractSettlements = new List<ContractSettlement>();
            }
        }

        #endregion Fetch settlement contract data

        #region retrieve

        /// <summary>
        /// Can only return settlement contracts found in the current settlement, cannot be used for all settlement contracts
        /// </summary>
        public List<ContractSettlement> ContractSettlements(
            PropertySettlement propertySettlement, string account, string proCode, string year)
        {
            // Must come first: it clears the cached lists and prepares the DataSet and detail
            // table that the saved-details fetch fills and that later saves use.
            RefreshDetailData();
            FetchAllSavedSettlementDetails(propertySettlement.SettlementId);
            // Links each saved row to its parent settlement before the join copies values from it.
            foreach (var item in savedSettlementDetails)
            {
                item.PropertySettlement = propertySettlement;
            }
            FetchContractData(propertySettlement.SettlementId, account, proCode, year);
            FetchBuildingForContractData(proCode);
            FetchLandPropertyForContractData(proCode);
            foreach (var item in allContractSettlements)
            {
                item.PropertySettlement = propertySettlement;
            }
            // Left-joins every saved detail to the fresh total with the same lease and customer; a
            // saved row with no fresh match is paired with a placeholder holding only those two
            // ids, so its fresh-only fields come out as defaults. For an approved settlement the
            // saved amounts, area and dates are kept, while for an unapproved one the fresh values
            // are used and the calculated, incurred and settlement amounts are cleared to null for
            // recalculation. Notes, adjustments, reclassification, invoice ids and audit fields
            // always come from the saved row.
            List<ContractSettlement> contractSettlements =
                savedSettlementDetails.GroupJoin(allContractSettlements, saved => new {saved.LealeaseId, saved.CustomerId},
                                                 cost => new {cost.LealeaseId, cost.CustomerId},
                                                 (saved, mancost) => new {saved, mancost}).
                    SelectMany(a => a.mancost.DefaultIfEmpty(new ContractSettlement { LealeaseId = a.saved.LealeaseId, CustomerId = a.saved.CustomerId }), (a, costitem) => new ContractSettlement
                    {
                        PropertySettlement = propertySettlement,
                        SettlementId = a.saved.SettlementId,
                        SettlementDetailId = a.saved.SettlementDetailId,
                        AccountedAmount = propertySettlement.SettlementApproved ? a.saved.AccountedAmount : costitem.AccountedAmount,
                        AdministrationAmount = propertySettlement.SettlementApproved ? a.saved.AdministrationAmount : costitem.AdministrationAmount,
                        CalculatedSettlementAmount = !propertySettlement.SettlementApproved ? default(decimal?) : a.saved.CalculatedSettlementAmount,
                        ContractAdjustmentAmount = a.saved.ContractAdjustmentAmount,
                        CustomerId = a.saved.CustomerId,
                        CustomerName = a.saved.CustomerName,
                        IncurredAmountForLandProperty = !propertySettlement.SettlementApproved ? default(decimal?) : a.saved.IncurredAmountForLandProperty,
                        IncurredAmountForBuilding = !propertySettlement.SettlementApproved ? default(decimal?) : a.saved.IncurredAmountForBuilding,
                        IncurredAmountForProperty = !propertySettlement.SettlementApproved ? default(decimal?) : a.saved.IncurredAmountForProperty,
                        LealeaseId = a.saved.LealeaseId,
                        LeaseIdent = a.saved.LeaseIdent,
                        Note = a.saved.Note,
                        ReclassificationAmount = a.saved.ReclassificationAmount,
                        RentalArea = propertySettlement.SettlementApproved ? a.saved.RentalArea : costitem.RentalArea,
                        RentalAreaForBuildings = costitem.RentalAreaForBuildings,
                        RentalAreaForProperties = costitem.RentalAreaForProperties,
                        TotalBTAForBuildings = costitem.TotalBTAForBuildings,
                        RentalEndDate = propertySettlement.SettlementApproved ? a.saved.RentalEndDate : costitem.RentalEndDate,
                        RentalStartDate = propertySettlement.SettlementApproved ? a.saved.RentalStartDate : costitem.RentalStartDate,
                        ContractRentalStartDate = costitem.ContractRentalStartDate,
                        ContractRentalEndDate = costitem.ContractRentalEndDate,
                        CustomerPercentageNumber = costitem.CustomerPercentageNumber,
                        BTAForProperty = costitem.BTAForProperty,
                        Year = costitem.Year,
                        CostType = costitem.CostType,
                        CostTypeName = costitem.CostTypeName,
                        SettlementAmount = !propertySettlement.SettlementApproved
                                                               ? default(decimal?)
                                                               : a.saved.SettlementAmount,
                        SettlementPctLandProperty = costitem.SettlementPctLandProperty,
                        SettlementPctBuilding = costitem.SettlementPctBuilding,
                        SettlementPctProperty = costitem.SettlementPctProperty,
                        SettlementRule = costitem.SettlementRule,
                        AddCostId = a.saved.AddCostId,
                        AdminAddCostId = a.saved.AdminAddCostId,
                        AddminAddCostPercentage = a.saved.AddminAddCostPercentage,
                        CreatedBy = a.saved.CreatedBy,
                        CreatedDate = a.saved.CreatedDate,
                        ModifiedBy = a.saved.ModifiedBy,
                        ModifiedDate = a.saved.ModifiedDate
                    }).OrderBy(s => s.LeaseIdent).ToList();

    
            // Appends fresh totals with no saved detail for the same lease and customer, after the
            // ordered saved rows. For example, saved (lease 10, customer 5) and fresh (10, 5) and
            // (11, 7) give the merged (10, 5) followed by the unsaved (11, 7).
            contractSettlements.AddRange(allContractSettlements.Where(notsaved => !savedSettlementDetails.Any(
                p => p.LealeaseId == notsaved.LealeaseId && p.CustomerId == notsaved.CustomerId)).ToList()
                );
            return contractSettlements;
        }

        /// <summary>
        /// Returns the accounted amounts of one lease and customer split by cost type, from the
        /// rows cached by the last FetchContractData call. The grouping is built once and reused
        /// until RefreshDetailData clears it, so a contract load must precede the first call.
        /// </summary>
        public List<ContractSettlement> AccountedForContract(int leaseId, int customerId)
        {
            if (groupedAccountedAmounts == null)
            {
                groupedAccountedAmounts = 
                        allAccountedAmounts.GroupBy(costItem => new { costItem.LealeaseId, costItem.CustomerId, costItem.CostType }).
                            Select(costItemFromContract => new ContractSettlement
                            {
                                AccountedAmount =
                                    costItemFromContract.Sum(m => m.AccountedAmount),
                                CustomerId =
                                    costItemFromContract.First().CustomerId,
                                CustomerName =
                                    costItemFromContract.First().CustomerName,
                                LealeaseId =
                                    costItemFromContract.First().LealeaseId,
                                LeaseIdent =
                                    costItemFromContract.First().LeaseIdent,
                                CostType = costItemFromContract.First().CostType,
                                CostTypeName = costItemFromContract.First().CostTypeName,                               
                                SettlementPctProperty = costItemFromContract.First().SettlementPctProperty,
                                SettlementPctBuilding = costItemFromContract.First().SettlementPctBuilding,
                                SettlementPctLandProperty = costItemFromContract.First().SettlementPctLandProperty,
                                SettlementRule = costItemFromContract.First().SettlementRule
                            }).ToList();   
            }
            // No match returns a new empty list rather than null.
            if (groupedAccountedAmounts.Any(c => c.LealeaseId == leaseId && c.CustomerId == customerId))
            {
                return
                    groupedAccountedAmounts.Where(c => c.LealeaseId == leaseId && c.CustomerId == customerId).ToList();
            }
            return new List<ContractSettlement>();
        }

        /// <summary>
        /// Filters the cached building rows to one lease; FetchBuildingForContractData must have
        /// run first, and no match gives an empty list.
        /// </summary>
        public List<BuildingForContract> BuildingsForContract(int leaseId)
        {
            if (allBuildingsForContract.Any(c => c.ContractId == leaseId))
            {
                return allBuildingsForContract.Where(c => c.ContractId == leaseId).ToList();
            }
            return new List<BuildingForContract>();
        }

        /// <summary>
        /// Filters the cached land property rows to one lease; FetchLandPropertyForContractData
        /// must have run first, and no match gives an empty list.
        /// </summary>
        public List<LandProperyForContract> LandPropertiesForContract(int leaseId)
        {
            if (allLandPropertiesForContract.Any(c => c.ContractId == leaseId))
            {
                return allLandPropertiesForContract.Where(c => c.ContractId == leaseId).ToList();
            }
            return new List<LandProperyForContract>();
        }

        /// <summary>
        /// Gets the next value of the named database sequence; any reply other than "OK" is treated
        /// as an error text and raised as a DatabaseException, which SaveDetailSettlement turns
        /// into its returned message.
        /// </summary>
        protected static int GetNextSequenceId(string sequenceName)
        {
            int newPurchaseId = 0;
            string message = ActiveDatabase.DatabaseHandler.NextSequenceId(ref newPurchaseId, sequenceName);
            if (message != "OK")
            {
                throw new DatabaseException(message);
            }

            return newPurchaseId;
        }

        /// <summary>
        /// Returns null for null input, otherwise the text with each single quote doubled as SQL
        /// literals require.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Parses with the invariant culture so the year text produces the same SQL on any machine
        /// culture.
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            int number;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)
                       ? number.ToString(CultureInfo.InvariantCulture)
                       : "null";
        }

        /// <summary>
        /// Returns the sorted accounting years of settlements stored for the same property and
        /// account, always including this settlement's own year. For example, stored years 2020 and
        /// 2022 with a settlement year of 2021 give 2020, 2021, 2022; a year stored on more than
        /// one row appears more than once.
        /// </summary>
        public List<int> FindYearsForSettlement(PropertySettlement settlement)
        {
            List<int> distinctYears = new List<int>();
            DataTable yds = FDVLib.HelpClasses.GetDataTable("select accounting_year from leasettlement where property_code = '" + EscapeSqlText(settlement.ProCode) + "' and ecoact_code = '" + EscapeSqlText(settlement.Account) + "' order by accounting_year");
            foreach (DataRow yddr in yds.Rows)
            {
                int year = Convert.ToInt32(yddr[0]);
                distinctYears.Add(year);
                if (year > settlement.AccountingYear && !distinctYears.Contains(year))
                {
                    distinctYears.Add(settlement.AccountingYear);
                }

            }
            // Adds the current year when no stored settlement has it yet, as for a settlement not
            // yet saved.
            if (!distinctYears.Contains(settlement.AccountingYear))
            {
                distinctYears.Add(settlement.AccountingYear);
            }
            distinctYears.Sort();
            return distinctYears;
        }

        #endregion retrieve

        #region Save detail settlement

        /// <summary>
        /// Copies each public property of the object whose name appears in the mapping into the
        /// mapped column. Values are compared as strings and a cell is written only when they
        /// differ; a null property and a DBNull cell both read as an empty string, so that pair is
        /// left untouched.
        /// </summary>
        private void SetDataRow(Dictionary<string, string> mappings, object contract, DataRow contractDataRow)
        {
            foreach (PropertyInfo propertyInfo in contract.GetType().GetProperties())
            {
                if (mappings.ContainsKey(propertyInfo.Name))
                {
                    object value = propertyInfo.GetValue(contract, null);
                    if (contractDataRow[mappings[propertyInfo.Name]].ToString() != (value == null ? string.Empty : value.ToString()))
                    {
                        contractDataRow.SetDataCell(mappings[propertyInfo.Name], value);
                    }
                }
            }
        }

        /// <summary>
        /// Updates the datarow with values from the contact settlement object.
        /// </summary>
        /// <param name="contractDataRow">datarow to be updated</param>
        /// <param name="contract">contractsettlement item</param>
        private void RefreshDataRowFromSettlementDetail(DataRow contractDataRow, ContractSettlement contract)
        {
            // Uses the same mapping the fetch uses, so columns read from leasettlement_detail are
            // written back to the same columns.
            Dictionary<string, string> costMapping = SettlementMappings.SettlementDetailTableMapping();
            SetDataRow(costMapping, contract, contractDataRow);
        }

        /// <summary>
        /// Generate a datarow from a contractsettlement object.
        /// </summary>
        private DataRow GenerateDataRowFromSettlementDetail(ContractSettlement settlement)
        {
            // The new row is not added to the table here; SaveDetailSettlement adds it.
            DataRow row = contractSettlementsDataSet.Tables["leasettlement_detail"].NewRow();
            // A detail id of 0 marks a settlement never saved, so it gets a sequence id and
            // creation stamp written onto the passed object itself, and later saves then match the
            // row by that id.
            if (settlement.SettlementDetailId == 0)
            {
                settlement.SettlementDetailId = GetNextSequenceId("leasettlement_detail__id");
                settlement.CreatedBy = FDVLib.cStartData.JTUser;
                settlement.CreatedDate = DateTime.Now;
            }
            RefreshDataRowFromSettlementDetail(row, settlement);
            return row;
        }

        /// <summary>
        /// Creates up to two leaseadd rows for an approved settlement: one for the settlement
        /// amount net of administration and one for the administration amount. For example,
        /// SettlementAmount 1200 with AdministrationAmount 200 gives rows of 1000 and 200. When the
        /// net amount is 0, as with 200 and 200, no row is made and both out ids stay 0, even for a
        /// non-zero administration amount.
        /// </summary>
        private void AddNewInvoice(ContractSettlement settlement, int year, string account, out int leaseAddId, out int adminLeaseAddId)
        {
            leaseAddId = 0;
            adminLeaseAddId = 0;
            // The leaseadd table is created and added to the shared DataSet only once; later calls
            // append to it.
            if (leaseaddTable == null)
            {
                leaseaddTable = FDVLib.HelpClasses.CreateDataTable("leaseadd");
                contractSettlementsDataSet.Tables.Add(leaseaddTable);
            }
            // Both cost types are looked up before the amount check, from the settlement and admin
            // accounts derived from the given account; an empty result means no matching cost
            // type.
            String costType = FDVLib.HelpClasses.GetDBText("select min(leaadd_id) from leaaddtype where ecoact_code = get_settlement_account('" + EscapeSqlText(account) + "', 0)").ToString();
            String adminCostType = FDVLib.HelpClasses.GetDBText("select min(leaadd_id) from leaaddtype where ecoact_code = get_admin_account('" + EscapeSqlText(account) + "', 0)").ToString();
            // Null amounts count as 0.
            decimal amount = settlement.SettlementAmount ?? 0;
            decimal administrationamount = settlement.AdministrationAmount ?? 0;
            if (administrationamount != 0)
                amount -= administrationamount;
            if (amount != 0)
            {
                // Missing cost type aborts the save with a user message before any row is created.
                if (String.IsNullOrEmpty(costType))
                {
                    throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("MissingCostType"));
                }
                int newId = FDVLib.HelpClasses.NextSequenceId("leaseadd__leaseadd_id");
                DataRow dr = leaseaddTable.NewRow();
                dr["leaseadd_id"] = newId;
                dr["lealease_id"] = settlement.LealeaseId;
                dr["leaadd_id"] = Convert.ToInt32(costType);
                dr["description"] = "Avregning for " + year.ToString();
                dr["date_created"] = DateTime.Now;
                dr["user_created"] = FDVLib.cStartData.JTUser;
                // Marks the row with the value 'E', which the contract query excludes through its
                // enkeltfaktura filter.
                dr["enkeltfaktura"] = "E";
                // An integer parameter shifts the invoice date, so "14" dates it 14 days from now;
                // any other value dates it today.
                string faktoffsetdays = FDVLib.cStartData.GetJTParameter("DueDateShiftForSettlement");

                if (!String.IsNullOrEmpty(faktoffsetdays) && FDVLib.cFunctions.IsIntegerNumber(faktoffsetdays))
                {
                    dr["fakturadato"] = DateTime.Now.AddDays(Convert.ToInt32(faktoffsetdays));
                }
                else
                {
                    dr["fakturadato"] = DateTime.Now;
                }
                dr["enkeltbelop"] = amount;

                leaseaddTable.Rows.Add(dr);
                leaseAddId = newId;
                // The administration row is only reached inside the net-amount branch, so it
                // always follows the main row.
                if (administrationamount != 0)
                {
                    if (String.IsNullOrEmpty(adminCostType))
                    {
                        throw new DatabaseException(FDVLib.cJTApplicationText.GetUserMessage("MissingCostTypeAdm"));
                    }
                    int adminnewId = FDVLib.HelpClasses.NextSequenceId("leaseadd__leaseadd_id");
                    DataRow admindr = leaseaddTable.NewRow();
                    admindr["leaseadd_id"] = adminnewId;
                    admindr["lealease_id"] = settlement.LealeaseId;
                    admindr["leaadd_id"] = Convert.ToInt32(adminCostType);
                    admindr["description"] = "Administrasjonspåslag for avregning for " + year.ToString();
                    admindr["date_created"] = DateTime.Now;
                    admindr["user_created"] = FDVLib.cStartData.JTUser;
                    admindr["enkeltfaktura"] = "E";
                    if (!String.IsNullOrEmpty(faktoffsetdays) && FDVLib.cFunctions.IsIntegerNumber(faktoffsetdays))
                    {
                        admindr["fakturadato"] = DateTime.Now.AddDays(Convert.ToInt32(faktoffsetdays));
                    }
                    else
                    {
                        admindr["fakturadato"] = DateTime.Now;
                    }
                    admindr["enkeltbelop"] = administrationamount;
                    leaseaddTable.Rows.Add(admindr);
                    adminLeaseAddId = adminnewId;
                }
            }
        }

        /// <summary>
        /// Saves one contract settlement detail and returns "OK" or the first error text instead of
        /// throwing. When approved and no invoice exists yet, invoice rows are created first and
        /// their ids stored on the detail, so a later save of the same detail does not invoice
        /// again. The detail row is then updated or added in the shared DataSet, and the delete,
        /// insert and update helpers are called in that order, followed by the leaseadd insert.
        /// </summary>
        public string SaveDetailSettlement(ContractSettlement contractSettlement, bool isApproved, int year, string account)
        {
            string message = "OK";
            try
            {
                // If the property settlement is approved a invoice should be generated, and the id added to the costsettlementitem before saved.
                if (isApproved)
                {
                    if (!contractSettlement.AddCostId.HasValue)
                    {
                        int leaseId = 0;
                        int adminLeaseId = 0;
                        AddNewInvoice(contractSettlement, year, account, out leaseId, out adminLeaseId);
                        if (leaseId > 0)
                        {
                            contractSettlement.AddCostId = leaseId;
                        }
                        if (adminLeaseId > 0)
                        {
                            contractSettlement.AdminAddCostId = adminLeaseId;
                        }
                    }
                }

                // Looks for the row loaded by the last FetchAllSavedSettlementDetails call; a
                // detail id of 0 or one not loaded leads to a new row.
                DataRow[] currentRow =
                    contractSettlementsDataSet.Tables["leasettlement_detail"].Select(
                        "leasettlement_detail_id = " +
                        contractSettlement.SettlementDetailId);
                if (currentRow.Length > 0)
                {
                    RefreshDataRowFromSettlementDetail(currentRow[0], contractSettlement);
                }
                else
                {
                    contractSettlementsDataSet.Tables["leasettlement_detail"].Rows.Add(
                        GenerateDataRowFromSettlementDetail(contractSettlement));
                }

                // Each helper returns "OK" on success; any other text is raised so that the
                // remaining steps are skipped and the text is returned.
                message = FDVLib.HelpClasses.DeleteFromTable(contractSettlementsDataSet, "leasettlement_detail",
                                                             "leasettlement_detail", null,
                                                             SettlementMappings.SettlementDetailTableDisplayFields);
                if (message != "OK")
                {
                    throw new DatabaseException(message);
                }

                message = FDVLib.HelpClasses.InsertIntoTable(contractSettlementsDataSet, "leasettlement_detail",
                                                             "leasettlement_detail", null,
                                                             SettlementMappings.SettlementDetailTableDisplayFields);
                if (message != "OK")
                {
                    throw new DatabaseException(message);
                }

                message = FDVLib.HelpClasses.UpdateTable(contractSettlementsDataSet, "leasettlement_detail",
                                                         "leasettlement_detail", null,
                                                         SettlementMappings.SettlementDetailTableDisplayFields);
                if (message != "OK")
                {
                    throw new DatabaseException(message);
                }

                // Invoice rows are only written for approved saves and only once the leaseadd
                // table has been created.
                if (isApproved && contractSettlementsDataSet.Tables["leaseadd"] != null)
                {
                    message = FDVLib.HelpClasses.InsertIntoTable(contractSettlementsDataSet, "leaseadd", "leaseadd",
                                                             null, null);
                    if (message != "OK")
                    {
                        throw new DatabaseException(message);
                    }
                }

            }
            catch (DatabaseException dbEx)
            {
                // DatabaseException carries the text to return; any other exception returns its
                // plain message.
                message = dbEx.DatabaseMessage;
            }
            catch (Exception ex)
            {
                message = ex.Message;
            }
            return message;
        }

        /// <summary>
        /// Resets cached lists so the next contract load and the next AccountedForContract rebuild
        /// them. The DataSet and detail table are created once and afterwards only cleared, so the
        /// table objects stay the ones SaveDetailSettlement uses; clearing the DataSet also removes
        /// pending leaseadd rows.
        /// </summary>
        public void RefreshDetailData()
        {
            allContractSettlements = null;
            savedSettlementDetails = null;
            allAccountedAmounts = null;
            groupedAccountedAmounts = null;
            if (contractSettlementsDataSet == null)
            {
                contractSettlementsDataSet = new DataSet();
            }
            else
            {
                contractSettlementsDataSet.Clear();
            }
            if (contractSettlementsTable == null)
            {
                // Added to the DataSet once, which is why SaveDetailSettlement can always select
                // from Tables["leasettlement_detail"] after a refresh.
                contractSettlementsTable =
                    FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "leasettlement_detail",
                                                   "leasettlement_detail", true);
                contractSettlementsDataSet.Tables.Add(contractSettlementsTable);
                
            }
            else
            {
                contractSettlementsTable.Clear();
            }

        }


        #endregion Save detail settlement

        #region singleton

        // Ensures the instance of current class is only created when required
        private static readonly Lazy<ContractSettlementDatabaseHandler> lazy =
            new Lazy<ContractSettlementDatabaseHandler>(() => new ContractSettlementDatabaseHandler());

        /// <summary>
        /// Single shared handler; Lazy's default mode runs the constructor at most once even when
        /// first accessed from several threads, though the cached lists themselves have no locking.
        /// </summary>
        public static ContractSettlementDatabaseHandler Instance
        {
            get
            {
                return lazy.Value;
            }
        }

        #endregion singleton
    }
}
