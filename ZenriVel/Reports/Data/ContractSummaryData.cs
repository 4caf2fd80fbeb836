/*
 * Loads one row per contract and contract party for the contract summary report. The constructor
 * reads optional filters from the parameter dictionary and builds a select with two correlated
 * subqueries that turn each contract's leased objects and additional costs into yearly amounts. It
 * then appends the filters and maps the result into ContractSummaryModel objects.
 * AreaAndContractSummaryData reuses this class and reads its filter properties afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FDVUserMessage;
using ZenriVel.ExtensionMethods;
using ZenriVel.Reports.ViewModel;
using CommonLibraries.DatabaseManager;

namespace ZenriVel.Reports.Data
{
    public class ContractSummaryData
    {
        /// <summary>
        /// Stays null when the query or mapping throws, because the catch blocks only show a
        /// message.
        /// </summary>
        public List<ContractSummaryModel> ContractSummaryList { get; set; }
        public string BillingType { get; set; }
        public string ContractType { get; set; }
        public string CostOrgCode { get; set; }

        public ContractSummaryData(Dictionary<string, string> parameters)
            : base()
        {
            try
            {
                // A null or empty dictionary leaves all three filters null, and so does any
                // missing key. With no filters, every contract with a flagged party is returned.
                if (parameters != null && parameters.Count > 0)
                {
                    if (parameters.Keys.Contains("lea_type"))
                    {
                        ContractType = parameters["lea_type"];
                    }
                    if (parameters.Keys.Contains("leainv_type"))
                    {
                        BillingType = parameters["leainv_type"];
                    }
                    if (parameters.Keys.Contains("ecoorg_code"))
                    {
                        CostOrgCode = parameters["ecoorg_code"];
                    }
                }

                // Gives the contract's total leased area, or 0 when it has no leasepro rows. It is
                // correlated with the outer leaseadd row.
                string leasepro_area = "(select nvl(sum(area),0) from leasepro where leasepro.lealease_id = leaseadd.lealease_id)";

                // For each additional cost the first set field wins: the yearly amount, the
                // monthly amount times 12, the unit cost times the number of units, or for M2
                // units the unit cost times the contract's total leased area. For example, 50 per
                // m2 over 100 + 20 m2 gives 6000.
                string additionalCostsPrYearSubquery =
                    "select " +
                        "nvl(sum(" +
                            "case " +
                                "when cost_year is not null then cost_year " +
                                "when cost_month is not null then cost_month * 12 " +
                                "when cost_unit is not null and num_units is not null then cost_unit * num_units " +
                                "when cost_unit is not null and unit_description = 'M2' then cost_unit * " + leasepro_area + " " +
                                "else 0 end), 0) addcost_year " +
                    "from leaseadd where leaseadd.lealease_id = lealease.lealease_id";

                // Uses the same yearly rule for the leased objects, with cost per square unit
                // times the row's area as the third choice. For example, cost_sq 200 over area 30
                // gives 6000, and a contract with no rows gives 0.
                string contractCostsPrYearSubquery =
                    "select " +
                       "nvl(sum(" +
                           "case " +
                                "when cost_year is not null then cost_year " +
                                "when cost_month is not null then cost_month * 12 " +
                                "when cost_sq is not null and area is not null then cost_sq * area " +
                                "else 0 end), 0) procost_year " +
                    "from leasepro where leasepro.lealease_id = lealease.lealease_id";

                // The inner joins keep only parties with contract_flag = -1. A contract without
                // such a party is absent, and a contract with several appears once per party.
                // lea_type and lea_status are replaced by their descriptions.
                string selectSql = "select lealease.lealease_id, lealease.lease_ident, lealease.description, (select description from leatype where leatype.lea_type = lealease.lea_type) lea_type, (select description from leastatus where leastatus.lea_status = lealease.lea_status) lea_status, ecorep.rep_ident, ecorep.name, (" + contractCostsPrYearSubquery + ") pro_costs, (" + additionalCostsPrYearSubquery + ") add_costs from lealease inner join leaserep on lealease.lealease_id = leaserep.lealease_id inner join ecorep on leaserep.ecorep_id = ecorep.ecorep_id where leaserep.contract_flag = -1 ";
                // The filters start with " and" because the base select already ends in a where
                // clause. The cost-center filter keeps contracts with at least one leased property
                // in that cost center.
                string selectSuffix =
                    (ContractType != null ? " and lealease.lea_type = '" + ContractType.Replace("'", "''") + "'" : " ") +
                    (BillingType != null ? " and lealease.leainv_type = '" + BillingType.Replace("'", "''") + "'" : "") +
                    (CostOrgCode != null ? " and exists (select 1 from leasepro inner join pro on leasepro.pro_code = pro.pro_code where leasepro.lealease_id = lealease.lealease_id and pro.ecoorg_code = '" + CostOrgCode.Replace("'", "''") + "')" : "");
                System.Data.DataTable dataTable = FDVLib.HelpClasses.GetDataTable(selectSql + selectSuffix);
                Dictionary<string, string> fieldMappingDictionary = new Dictionary<string, string>();
                fieldMappingDictionary.Add("CustomerId", "rep_ident");
                fieldMappingDictionary.Add("CustomerName", "name");
                fieldMappingDictionary.Add("ContractId", "lealease_id");
                fieldMappingDictionary.Add("ContractIdent", "lease_ident");
                fieldMappingDictionary.Add("ContractDescription", "description");
                fieldMappingDictionary.Add("ContractType", "lea_type");
                fieldMappingDictionary.Add("ContractStatus", "lea_status");
                fieldMappingDictionary.Add("RentalCosts", "pro_costs");
                fieldMappingDictionary.Add("AdditionalCosts", "add_costs");

                ContractSummaryList = dataTable.ToList<ContractSummaryModel>(fieldMappingDictionary);
            }
            catch (DatabaseException dbex)
            {
                cUserMessage.ShowMessage(dbex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }
    }
}
