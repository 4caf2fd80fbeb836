/*
 * Turns an ArrayList of report criteria into a where-clause on contract fields plus a list of
 * display parameters, then hands both to a ReportController. The controller's readytoShow event is
 * re-raised to this class's subscribers. Code-to-text lookups load a whole code table on first use
 * into static DataTables that all instances share, and later calls filter those tables in memory.
 * Each report method parses the criteria twice through cReportParams, once itself and once inside
 * GetWhereClauseForContracts. The four formatted methods differ only in the controller method they
 * call, while ShowListReport builds no display parameters and returns the controller's string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using ZenriVel.Controllers;
using ZenriVel.Model.Reports;

namespace QuadaNix.Rapportering
{
    public class ListReportFromObjects
    {
        private TimeSpan usedtime;
        private TimeSpan usedtimeold;

        /// <summary>
        /// Static caches stay null until the first lookup; if GetDataTable yields null, the next
        /// call tries loading again.
        /// </summary>
        private static DataTable invTypeCodes;
        private static DataTable contractTypeCodes;
        private static DataTable costTypeCodes; 
        private static DataTable casehandlerCodes;
        

        public event System.EventHandler readytoShow;

        /// <summary>
        /// Doubles single quotes so a value stays a literal inside a quoted SQL or DataTable.Select
        /// filter, for example O'Neil becomes O''Neil; null passes through as null, which later
        /// IsNullOrEmpty checks treat as no criterion.
        /// </summary>
        private static string EscapeQuotes(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the first matching row's name, or "" when the code has no match or the table
        /// could not be loaded.
        /// </summary>
        public static string GetCaseHandlerName(string personCode)
        {
            if (casehandlerCodes == null)
                casehandlerCodes = FDVLib.HelpClasses.GetDataTable("select * from t146person");

            if (casehandlerCodes != null)
            {
                // The code is embedded as a quoted literal in the in-memory filter, which is why
                // it is escaped first.
                DataRow[] rows = casehandlerCodes.Select("person_k = '" + EscapeQuotes(personCode) + "'");
                if (rows.Length != 0)
                {
                    return rows[0]["person_t"].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Same lazy-load-then-filter pattern as GetCaseHandlerName, keyed on lea_type and
        /// returning description or "".
        /// </summary>
        public static string GetContrTypeText(string contractTypeCode)
        {
            if (contractTypeCodes == null)
                contractTypeCodes = FDVLib.HelpClasses.GetDataTable("select * from leatype");

            if (contractTypeCodes != null)
            {
                DataRow[] rows = contractTypeCodes.Select("lea_type = '" + EscapeQuotes(contractTypeCode) + "'");
                if (rows.Length != 0)
                {
                    return rows[0]["description"].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Same pattern over the cost type table, matching leaadd_id as a quoted string.
        /// </summary>
        public static string GetCostTypeText(string costTypeCode)
        {
            if (costTypeCodes == null)
                costTypeCodes = FDVLib.HelpClasses.GetDataTable("select * from leaaddtype");

            if (costTypeCodes != null)
            {
                DataRow[] rows = costTypeCodes.Select("leaadd_id = '" + EscapeQuotes(costTypeCode) + "'");
                if (rows.Length != 0)
                {
                    return rows[0]["description"].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Same pattern over the invoice type table, matching leainv_type.
        /// </summary>
        public static string GetInvTypeText(string invtypeCode)
        {
            if (invTypeCodes == null)
                invTypeCodes = FDVLib.HelpClasses.GetDataTable("select * from leainvtype");

            if (invTypeCodes != null)
            {
                DataRow[] rows = invTypeCodes.Select("leainv_type = '" + EscapeQuotes(invtypeCode) + "'");
                if (rows.Length != 0)
                {
                    return rows[0]["description"].ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Show change log report with extended formatting
        /// </summary>
        /// <param name="criterias"> </param>
        public void ShowFormattedReport(System.Collections.ArrayList criterias)
        {
            // These parsed values feed only the display parameters and the date and cost
            // arguments; the where-clause is built from its own parse of the criteria.
            var reportParams = new cReportParams(criterias, null);

            var contractClause = GetWhereClauseForContracts(criterias);

            var paramList = new List<ReportParameter>();

            // Each parameter is added only when its criterion is non-empty, so the list keeps this
            // fixed order and leaves out unset filters. Codes are shown as looked-up text, which
            // becomes "" when the lookup finds nothing, while dates and the lease ident are shown
            // as given.
            if(!string.IsNullOrEmpty(reportParams.FraDatoTekst))paramList.Add(new ReportParameter(){Name = "Dato fra", Value = reportParams.FraDatoTekst});
            if (!string.IsNullOrEmpty(reportParams.TilDatoTekst)) paramList.Add(new ReportParameter() { Name = "Dato til", Value = reportParams.TilDatoTekst });
            if (!string.IsNullOrEmpty(reportParams.ContractType)) paramList.Add(new ReportParameter() { Name = "Kontraktstype", Value = GetContrTypeText(reportParams.ContractType) });
            if (!string.IsNullOrEmpty(reportParams.BillingType)) paramList.Add(new ReportParameter() { Name = "Fakturatype", Value = GetInvTypeText(reportParams.BillingType) });
            if (!string.IsNullOrEmpty(reportParams.CaseWorker)) paramList.Add(new ReportParameter() { Name = "Saksbehandler", Value = GetCaseHandlerName(reportParams.CaseWorker) });
            if (!string.IsNullOrEmpty(reportParams.CostCategory)) paramList.Add(new ReportParameter() { Name = "Kostnadstype", Value = GetCostTypeText(reportParams.CostCategory) });
            if (!string.IsNullOrEmpty(reportParams.LeaseIdent)) paramList.Add(new ReportParameter() { Name = "Kontraktsnummer", Value = reportParams.LeaseIdent });

            // A new controller is created per call, so each subscription is attached to a fresh
            // object and handlers do not pile up on one controller.
            var controller = new ReportController();
            controller.readytoShow += Repcontr_readytoShow;
            // Dates and cost category travel as separate arguments because the contract clause
            // covers only the lealease columns.
            controller.ShowChangeLogFormattedReport(contractClause, reportParams.FraDatoTekst, reportParams.TilDatoTekst, reportParams.CostCategory, paramList);
        }

        public void ShowFormattedLandscapeReport(System.Collections.ArrayList criterias)
        {
            // Same steps as ShowFormattedReport; only the landscape controller method differs.
            var reportParams = new cReportParams(criterias, null);

            var contractClause = GetWhereClauseForContracts(criterias);

            var paramList = new List<ReportParameter>();

            if (!string.IsNullOrEmpty(reportParams.FraDatoTekst)) paramList.Add(new ReportParameter() { Name = "Dato fra", Value = reportParams.FraDatoTekst });
            if (!string.IsNullOrEmpty(reportParams.TilDatoTekst)) paramList.Add(new ReportParameter() { Name = "Dato til", Value = reportParams.TilDatoTekst });
            if (!string.IsNullOrEmpty(reportParams.ContractType)) paramList.Add(new ReportParameter() { Name = "Kontraktstype", Value = GetContrTypeText(reportParams.ContractType) });
            if (!string.IsNullOrEmpty(reportParams.BillingType)) paramList.Add(new ReportParameter() { Name = "Fakturatype", Value = GetInvTypeText(reportParams.BillingType) });
            if (!string.IsNullOrEmpty(reportParams.CaseWorker)) paramList.Add(new ReportParameter() { Name = "Saksbehandler", Value = GetCaseHandlerName(reportParams.CaseWorker) });
            if (!string.IsNullOrEmpty(reportParams.CostCategory)) paramList.Add(new ReportParameter() { Name = "Kostnadstype", Value = GetCostTypeText(reportParams.CostCategory) });
            if (!string.IsNullOrEmpty(reportParams.LeaseIdent)) paramList.Add(new ReportParameter() { Name = "Kontraktsnummer", Value = reportParams.LeaseIdent });

            var controller = new ReportController();
            controller.readytoShow += Repcontr_readytoShow;
            controller.ShowChangeLogFormattedLandscapeReport(contractClause, reportParams.FraDatoTekst, reportParams.TilDatoTekst, reportParams.CostCategory, paramList);
        }

        /// <summary>
        /// Forwards the controller's sender and arguments unchanged, and does nothing when no one
        /// subscribes.
        /// </summary>
        private void Repcontr_readytoShow(object sender, EventArgs e)
        {
            if(readytoShow != null)readytoShow.Invoke(sender, e);
        }

        /// <summary>
        /// Show list report with extended formatting
        /// </summary>
        /// <param name="criterias"></param>
        public void ShowFormattedListReport(System.Collections.ArrayList criterias)
        {
            // Same steps as ShowFormattedReport, ending in the list variant of the controller
            // call.
            var reportParams = new cReportParams(criterias, null);

            var contractClause = GetWhereClauseForContracts(criterias);

            var paramList = new List<ReportParameter>();

            if (!string.IsNullOrEmpty(reportParams.FraDatoTekst)) paramList.Add(new ReportParameter() { Name = "Dato fra", Value = reportParams.FraDatoTekst });
            if (!string.IsNullOrEmpty(reportParams.TilDatoTekst)) paramList.Add(new ReportParameter() { Name = "Dato til", Value = reportParams.TilDatoTekst });
            if (!string.IsNullOrEmpty(reportParams.ContractType)) paramList.Add(new ReportParameter() { Name = "Kontraktstype", Value = GetContrTypeText(reportParams.ContractType) });
            if (!string.IsNullOrEmpty(reportParams.BillingType)) paramList.Add(new ReportParameter() { Name = "Fakturatype", Value = GetInvTypeText(reportParams.BillingType) });
            if (!string.IsNullOrEmpty(reportParams.CaseWorker)) paramList.Add(new ReportParameter() { Name = "Saksbehandler", Value = GetCaseHandlerName(reportParams.CaseWorker) });
            if (!string.IsNullOrEmpty(reportParams.CostCategory)) paramList.Add(new ReportParameter() { Name = "Kostnadstype", Value = GetCostTypeText(reportParams.CostCategory) });
            if (!string.IsNullOrEmpty(reportParams.LeaseIdent)) paramList.Add(new ReportParameter() { Name = "Kontraktsnummer", Value = reportParams.LeaseIdent });

            var controller = new ReportController();
            controller.readytoShow += Repcontr_readytoShow;
            controller.ShowChangeLogFormattedListReport(contractClause, reportParams.FraDatoTekst, reportParams.TilDatoTekst, reportParams.CostCategory, paramList);
        }

        /// <summary>
        /// Show compact list report with extended formatting
        /// </summary>
        /// <param name="criterias"></param>
        public void ShowFormattedCompactListReport(System.Collections.ArrayList criterias)
        {
            // Same steps again, ending in the compact list variant.
            var reportParams = new cReportParams(criterias, null);

            var contractClause = GetWhereClauseForContracts(criterias);

            var paramList = new List<ReportParameter>();

            if (!string.IsNullOrEmpty(reportParams.FraDatoTekst)) paramList.Add(new ReportParameter() { Name = "Dato fra", Value = reportParams.FraDatoTekst });
            if (!string.IsNullOrEmpty(reportParams.TilDatoTekst)) paramList.Add(new ReportParameter() { Name = "Dato til", Value = reportParams.TilDatoTekst });
            if (!string.IsNullOrEmpty(reportParams.ContractType)) paramList.Add(new ReportParameter() { Name = "Kontraktstype", Value = GetContrTypeText(reportParams.ContractType) });
            if (!string.IsNullOrEmpty(reportParams.BillingType)) paramList.Add(new ReportParameter() { Name = "Fakturatype", Value = GetInvTypeText(reportParams.BillingType) });
            if (!string.IsNullOrEmpty(reportParams.CaseWorker)) paramList.Add(new ReportParameter() { Name = "Saksbehandler", Value = GetCaseHandlerName(reportParams.CaseWorker) });
            if (!string.IsNullOrEmpty(reportParams.CostCategory)) paramList.Add(new ReportParameter() { Name = "Kostnadstype", Value = GetCostTypeText(reportParams.CostCategory) });
            if (!string.IsNullOrEmpty(reportParams.LeaseIdent)) paramList.Add(new ReportParameter() { Name = "Kontraktsnummer", Value = reportParams.LeaseIdent });

            var controller = new ReportController();
            controller.readytoShow += Repcontr_readytoShow;
            controller.ShowChangeLogFormattedCompactListReport(contractClause, reportParams.FraDatoTekst, reportParams.TilDatoTekst, reportParams.CostCategory, paramList);
        }

        public string ShowListReport(System.Collections.ArrayList criterias)
        {
            // Builds no display parameter list, and returns whatever string the controller
            // produces.
            var reportParams = new cReportParams(criterias, null);

            var fraDato = reportParams.FraDatoTekst;
            var tilDato = reportParams.TilDatoTekst;
            var costCategory = reportParams.CostCategory;
            var contractClause = GetWhereClauseForContracts(criterias);

            var controller = new ReportController();
            controller.readytoShow += Repcontr_readytoShow;
            return controller.ShowChangeLogListReport(contractClause, fraDato, tilDato, costCategory);
        }

        /// <summary>
        /// Joins conditions on lealease columns with " and " in the fixed order case worker,
        /// contract type, invoicing type, lease ident, and returns an empty string when none is
        /// set. For example, contract type A with lease ident L1 gives "lealease.lea_type = 'A' and
        /// lealease.lease_ident = 'L1'", with no leading where keyword.
        /// </summary>
        private string GetWhereClauseForContracts(System.Collections.ArrayList criterias)
        {
            var whereClause = string.Empty;
            var reportParams = new cReportParams(criterias, null);
            // Escaping happens before the emptiness checks; null stays null and so counts as
            // absent.
            var caseworkerCode = EscapeQuotes(reportParams.CaseWorker);
            var contractTypeCode = EscapeQuotes(reportParams.ContractType);
            var invoicingTypeCode = EscapeQuotes(reportParams.BillingType);
            var leaseIdent = EscapeQuotes(reportParams.LeaseIdent);
            // The first condition needs no joiner because the clause is still empty at this point.
            if (!string.IsNullOrEmpty(caseworkerCode ))
            {
                whereClause = "lealease.CONTR_FSUSER_CODE = '" + caseworkerCode + "'";
            }
            if (!string.IsNullOrEmpty(contractTypeCode))
            {
                // The ternary adds " and " only when an earlier condition is already present, so
                // the clause never starts with a joiner.
                whereClause = string.IsNullOrEmpty(whereClause) ? "lealease.lea_type = '" + contractTypeCode + "'" : 
                    whereClause + " and lealease.lea_type = '" + contractTypeCode + "'";
            }
            if (!string.IsNullOrEmpty(invoicingTypeCode))
            {
                whereClause = string.IsNullOrEmpty(whereClause) ? "lealease.leainv_type = '" + invoicingTypeCode + "'" : 
                    whereClause + " and lealease.leainv_type = '" + invoicingTypeCode + "'";
            }
            if (!string.IsNullOrEmpty(leaseIdent))
            {
                whereClause = string.IsNullOrEmpty(whereClause) ? "lealease.lease_ident = '" + leaseIdent + "'" : 
                    whereClause + " and lealease.lease_ident = '" + leaseIdent + "'";
            }
            return whereClause;
        }
    }
}
