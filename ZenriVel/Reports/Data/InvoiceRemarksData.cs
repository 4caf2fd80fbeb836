/*
 * Loads the internal and external remarks of each invoice, together with customer, contract and
 * period data, optionally filtered by customer id and contract type. The constructor reads both
 * filters from the parameter dictionary, builds one query that joins leaout to lealease, runs it
 * on the active database handler and maps the rows to InvoiceRemarkModel through a column map.
 * Errors are shown to the user and not thrown.
 */
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using ZenriVel.ExtensionMethods;
using ZenriVel.Reports.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenriVel.Reports.Data
{
    class InvoiceRemarksData
    {
        public List<InvoiceRemarkModel> InvoiceRemarks { get; private set; }

        public InvoiceRemarksData(Dictionary<string, string> parameters)
        {
            try
            {
                // These stay null when the dictionary is null, empty or lacks the key, and a null
                // value adds no filter.
                string customerId = null;
                string contractType = null;
                if (parameters != null && parameters.Count > 0)
                {
                    if (parameters.Keys.Contains("ecorep_id"))
                    {
                        customerId = parameters["ecorep_id"];
                    }
                    if (parameters.Keys.Contains("lea_type"))
                    {
                        contractType = parameters["lea_type"];
                    }

                }

                // The "(1 = 1)" condition lets every optional filter start with " and". Single
                // quotes in the filter values are doubled so each value stays inside its literal,
                // and rows are sorted by year and then period.
                string strSql = "select leaout.ecorep_id as customer_id, (select name from ecorep where ecorep.ecorep_id = leaout.ecorep_id) as customer_name, " +
                                " leaout.lealease_id as contract_id, lealease.description as contract_description, " +
                                " (select description from leatype where leatype.lea_type = lealease.lea_type) as contract_type, " +
                                " leaout.leaout_id as invoice_id, leaout.year as invoice_year, leaout.period as invoice_period, " +
                                " leaout.period_text as invoice_period_description, leaout.internal_note as internal_remark, leaout.external_note as external_remark" +
                                " from leaout inner join lealease on leaout.lealease_id = lealease.lealease_id where (1 = 1) " +
                                (customerId != null ? " and leaout.ecorep_id = '" + customerId.Replace("'", "''") + "' " : "") +
                                (contractType != null ? " and lealease.lea_type = '" + contractType.Replace("'", "''") + "' " : "") +
                                "order by year, period";

                System.Data.DataTable dtInvoiceRemarks = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataTable(strSql);
                // Keys are names passed to ToList for InvoiceRemarkModel and values are the column
                // aliases from the query above, so an alias and its entry must be renamed
                // together.
                var mappedColumns = new Dictionary<string, string>();
                mappedColumns.Add("CustomerId", "customer_id");
                mappedColumns.Add("CustomerName", "customer_name");
                mappedColumns.Add("ContractId", "contract_id");
                mappedColumns.Add("ContractDescription", "contract_description");
                mappedColumns.Add("ContractType", "contract_type");
                mappedColumns.Add("InvoiceId", "invoice_id");
                mappedColumns.Add("InvoiceYear", "invoice_year");
                mappedColumns.Add("InvoicePeriod", "invoice_period");
                mappedColumns.Add("InvoicePeriodDescription", "invoice_period_description");
                mappedColumns.Add("InternalRemark", "internal_remark");
                mappedColumns.Add("ExternalRemark", "external_remark");
                InvoiceRemarks = dtInvoiceRemarks.ToList<InvoiceRemarkModel>(mappedColumns);
            }
            catch (DatabaseException ex)
            {
                // InvoiceRemarks can only be set here, so after a reported error it stays null.
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }
    }
}
