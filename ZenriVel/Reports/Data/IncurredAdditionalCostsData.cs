/*
 * Builds a list of additional costs per contract, customer and cost type, optionally filtered by
 * contract type and billing type. The constructor reads the filters from the parameter dictionary,
 * then runs a single query in which an inner grouped query sums logged amounts and an outer query
 * attaches contract and customer data. The resulting rows become IncurredCostsModel objects
 * through a column map. Database and other errors are shown to the user instead of being thrown,
 * which leaves ContractSummaryList null.
 */
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using ZenriVel.ExtensionMethods;
using ZenriVel.Reports.ViewModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ZenriVel.Reports.Data
{
    public class IncurredAdditionalCostsData
    {
        public List<IncurredCostsModel> ContractSummaryList { get; set; }
        public string BillingType { get; set; }
        public string ContractType { get; set; }

        public IncurredAdditionalCostsData(Dictionary<string, string> parameters)
        {
            try
            {
                // Missing keys leave the filter properties null, and a null property adds no
                // filter to the query; a key that is present but empty still adds a filter with an
                // empty literal.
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
                }

                // Sums det_amount for each combination of lealease_id, year, cost type description
                // and leaadd_id, and nvl turns a null sum into 0; for example, two logged lines of
                // 100 and 50 for the same lease, year and cost type give one row with cost_year
                // 150.
                string sqlCompose1 = @"select nvl(sum(lealogdet.det_amount), 0) cost_year, leaseadd.lealease_id, lealog.year, leaaddtype.description costtype_description, leaseadd.leaadd_id " +
                                     "from leaseadd inner join leaaddtype on leaseadd.leaadd_id = leaaddtype.leaadd_id " +
                                     "inner join lealogdet on leaseadd.leaseadd_id = lealogdet.leasedet_id " +
                                     "inner join lealog on lealogdet.leaout_id = lealog.leaout_id " +
                                     "group by leaseadd.lealease_id, lealog.year, leaaddtype.description, leaseadd.leaadd_id ";

                // Only representatives with contract_flag = -1 are joined, and a contract with
                // several such representatives yields one row per representative for each cost
                // row. Single quotes in the filter values are doubled so each value stays inside
                // its SQL literal.
                DataTable contractData = HelpClasses.GetDataTable("select lealease.lease_ident, lealease.description, ecorep.rep_ident, ecorep.name, c.cost_year, c.costtype_description " +
                                                                  "from lealease inner join leaserep on lealease.lealease_id = leaserep.lealease_id " +
                                                                  "inner join ecorep on leaserep.ecorep_id = ecorep.ecorep_id " +
                                                                  "inner join (" + sqlCompose1 + ") c on lealease.lealease_id = c.lealease_id " +
                                                                  "where leaserep.contract_flag = -1 " +
                                                                  (ContractType != null ? " and lealease.lea_type = '" + ContractType.Replace("'", "''") + "'" : " ") +
                                                                  (BillingType != null ? " and lealease.leainv_type = '" + BillingType.Replace("'", "''") + "'" : ""));

                // Keys are the names passed to ToList for IncurredCostsModel and values are column
                // aliases from the query above, so renaming an alias means changing it in both
                // places.
                var mappedColumns = new Dictionary<string, string>();

                mappedColumns.Add("CustomerId", "rep_ident");
                mappedColumns.Add("CustomerName", "name");
                mappedColumns.Add("ContractId", "lease_ident");
                mappedColumns.Add("ContractDescription", "description");
                mappedColumns.Add("IncurredAdditionalCosts", "cost_year");
                mappedColumns.Add("CostTypeDescription", "costtype_description");

                ContractSummaryList = contractData.ToList<IncurredCostsModel>(mappedColumns);
            }
            catch (DatabaseException ex)
            {
                // The error is reported here and not rethrown, so callers must allow
                // ContractSummaryList to be null.
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }
    }
}
