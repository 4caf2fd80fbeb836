/*
 * Property-to-column dictionaries for settlement, management cost and contract data, plus static
 * lists of column names. Each mapping method returns a new dictionary per call, but each list is
 * one shared instance, so any change to a list is seen by every later reader. Each list holds
 * column values of its namesake mapping, picking a subset of those columns.
 */
using System.Collections.Generic;

namespace RentalModule.Mappings
{
    public class SettlementMappings
    {
        public static Dictionary<string, string> AccountedMapping()
        {
            // ProCode maps to property_cost_code here but to property_code in the table mappings
            // below, so a mapping fits only the data it was written for.
            var mappings = new Dictionary<string, string>()
            {
                {"ProCode", "property_cost_code"},
                {"Account", "credit_ecoact_code"},
                {"AccountedAmount", "amount"}
            };
            return mappings;
        }
        public static Dictionary<string, string> ManagementCostTableMapping()
        {
            // The trailing comma after the last entry is allowed by C# and adds no entry.
            var mappings = new Dictionary<string, string>()
            {
                { "ProCode", "property_code" },
                { "ProName", "property_name" },
                { "SettleAllForProperty", "settlement_pct_for_pro" },
                { "ProBldCode", "building_code" },
                { "ProBldName", "building_name" },
                { "ProLandCode", "land_property_code" },
                { "ProLandName", "land_property_name" },
                { "CostOrgCode", "ecoorg_code" },
                { "Account", "ecoact_code" },
                { "AccountName", "ecoact_name" },
                { "SettlementAccount", "settlement_ecoact_code" },
                { "SettlementAccountName", "settlement_ecoact_name" },
                { "AdminAccount", "admin_ecoact_code" },
                { "AdminAccountName", "admin_ecoact_name" },
                { "IncurredAmount", "amount" },
                { "ManagementCostId", "managementcost_id" },
                { "AccountingYear", "accounting_year" },
                { "AccountingMonth", "accounting_month" },
            };
            return mappings;
        }
        /// <summary>
        /// Leaves out property_code, building_code, land_property_code, ecoact_code, amount,
        /// managementcost_id and the accounting year and month columns of
        /// ManagementCostTableMapping.
        /// </summary>
        public static List<string> ManagementCostDisplayFields = new List<string>
        {
            "property_name",
            "settlement_pct_for_pro",
            "building_name",
            "land_property_name",
            "ecoorg_code",
            "ecoact_name",
            "settlement_ecoact_code",
            "settlement_ecoact_name",
            "admin_ecoact_code",
            "admin_ecoact_name"
        };
        public static Dictionary<string, string> SettlementTableMapping()
        {
            // Repeats the property and account entries of the management cost mapping, without
            // building, land or amount columns, and adds approval and audit columns. Audit keys
            // map to created_by, created_date, modified_by and modified_date, not to user_created
            // and date_created as in RentalContractMappings.
            var mappings = new Dictionary<string, string>()
            {
                { "SettlementId", "leasettlement_id" },
                { "ProCode", "property_code" },
                { "ProName", "property_name" },
                { "SettleAllForProperty", "settlement_pct_for_pro" },                
                { "CostOrgCode", "ecoorg_code" },
                { "Account", "ecoact_code" },
                { "AccountName", "ecoact_name" },
                { "SettlementAccount", "settlement_ecoact_code" },
                { "SettlementAccountName", "settlement_ecoact_name" },
                { "AdminAccount", "admin_ecoact_code" },
                { "AdminAccountName", "admin_ecoact_name" },                
                { "AccountingYear", "accounting_year" },
                { "SettlementApproved", "settlement_approved" },
                { "SettlementApprovedBy", "settlement_approved_by" },
                { "SettlementApprovedDate", "settlement_approved_date" },
                { "CreatedBy", "created_by" },
                { "CreatedDate", "created_date" },
                { "ModifiedBy", "modified_by" },
                { "ModifiedDate", "modified_date" },
            };
            return mappings;
        }
        /// <summary>
        /// Same as ManagementCostDisplayFields minus building_name and land_property_name, which
        /// this mapping has no columns for.
        /// </summary>
        public static List<string> SettlementTableDisplayFields = new List<string>
        {
            "property_name",
            "settlement_pct_for_pro",
            "ecoorg_code",
            "ecoact_name",
            "settlement_ecoact_code",
            "settlement_ecoact_name",
            "admin_ecoact_code",
            "admin_ecoact_name"
        };
        public static Dictionary<string, string> SettlementManagementCostRelationTableMapping()
        {
            // Uses the same key and column pair for each ID as SettlementTableMapping and
            // ManagementCostTableMapping, plus the same audit columns.
            var mappings = new Dictionary<string, string>()
            {
                { "SettlementId", "leasettlement_id" },
                { "ManagementCostId", "managementcost_id" },
                { "CreatedBy", "created_by" },
                { "CreatedDate", "created_date" },
                { "ModifiedBy", "modified_by" },
                { "ModifiedDate", "modified_date" },
            };
            return mappings;
        }
        public static Dictionary<string, string> SettlementDetailTableMapping()
        {
            // Each detail row carries both SettlementId and its own SettlementDetailId, and refers
            // to a lease by lealease_id and a customer by ecorep_id.
            var mappings = new Dictionary<string, string>()
            {
                { "SettlementId", "leasettlement_id" },
                { "SettlementDetailId", "leasettlement_detail_id" },
                { "AddCostId", "leaseadd_id" },
                { "AdminAddCostId", "admin_leaseadd_id" },
                { "LealeaseId", "lealease_id" },
                { "LeaseIdent", "lease_ident" },
                { "CustomerId", "ecorep_id" },
                { "CustomerName", "ecorep_name" },                
                { "AddminAddCostPercentage", "admin_addcost_pct" },
                { "RentalArea", "rental_area" },
                { "RentalStartDate", "rental_start_date" },
                { "RentalEndDate", "rental_end_date" },                
                { "AccountedAmount", "accounted_amount" },
                { "IncurredAmountForProperty", "incurred_amount_property" },
                { "IncurredAmountForBuilding", "incurred_amount_building" },
                { "IncurredAmountForLandProperty", "incurred_amount_land" },
                { "AdministrationAmount", "admin_amount" },
                { "CalculatedSettlementAmount", "calculated_settlement_amount" },
                { "ContractAdjustmentAmount", "contract_adjustment_amount" },
                { "ReclassificationAmount", "reclassification_amount" },                
                { "SettlementAmount", "settlement_amount" },
                { "Note", "note" },
                { "CreatedBy", "created_by" },
                { "CreatedDate", "created_date" },
                { "ModifiedBy", "modified_by" },
                { "ModifiedDate", "modified_date" },
            };
            return mappings;
        }
        public static Dictionary<string, string> ContractDataTableMapping()
        {
            // Shares the lease, customer and admin percentage entries with the detail mapping.
            // RentalStartDate and ContractRentalStartDate map to separate columns,
            // rental_start_date and rent_start_date. CustomerPercentageNumber uses lserep_pct, the
            // column RentalCustomersMapping pairs with PercentagePayment.
            var mappings = new Dictionary<string, string>()
            {
                { "LealeaseId", "lealease_id" },
                { "LeaseIdent", "lease_ident" },
                { "CustomerId", "ecorep_id" },
                { "CustomerName", "ecorep_name" },                
                { "AddminAddCostPercentage", "admin_addcost_pct" },
                { "CostType", "leaadd_id" },
                { "CostTypeName", "leaadd_name" },
                { "RentalAreaForBuildings", "rental_area_for_buildings" },                
                { "RentalAreaForProperties", "rental_area_for_pro" },
                { "TotalBTAForBuildings", "total_bta_for_buildings" },
                { "BTAForProperty", "bta_for_pro" },
                { "AccountedAmount", "accounted_amount" },
                { "RentalStartDate", "rental_start_date" },                
                { "RentalEndDate", "rental_end_date" },
                { "Year", "year" },                
                { "ContractRentalStartDate", "rent_start_date" },
                { "ContractRentalEndDate", "rent_end_date" },
                { "SettlementRule", "settlementrule" },
                { "SettlementPctProperty", "settlement_pct_property" },
                { "SettlementPctBuilding", "settlement_pct_building" },
                { "SettlementPctLandProperty", "settlement_pct_land_property" },
                { "CustomerPercentageNumber", "lserep_pct" }
            };
            return mappings;
        }

        public static Dictionary<string, string> BuildingForContractDataTableMapping()
        {
            // This mapping and the land property one key the lease ID as ContractId, not
            // LealeaseId, still paired with lealease_id.
            var mappings = new Dictionary<string, string>
            {
                {"BuildingCostCode", "building_cost_code"},
                { "ContractId", "lealease_id" },
            };
            return mappings;
        }
        public static Dictionary<string, string> LandPropertyForContractDataTableMapping()
        {
            var mappings = new Dictionary<string, string>
            {
                {"LandPropertyCode", "proland_code"},
                { "ContractId", "lealease_id" },
            };
            return mappings;
        }
        /// <summary>
        /// Only three columns of SettlementDetailTableMapping: ecorep_name, lease_ident and
        /// admin_addcost_pct.
        /// </summary>
        public static List<string> SettlementDetailTableDisplayFields = new List<string>
        {
            "ecorep_name",
            "lease_ident",
            "admin_addcost_pct"
        };

    }
}
