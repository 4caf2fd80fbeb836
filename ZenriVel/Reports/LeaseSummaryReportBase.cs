/*
 * Reads a string-keyed parameter dictionary into filter properties, turning the year, month and
 * period bounds into integers, and then builds SQL condition fragments once, at the end of
 * construction. The fragments are kept in protected fields that subclasses append to their own
 * queries. LeaseNotInvoiced appends whereForContractTable to a query on lealease and stores its
 * result in ds, which DSData returns. SetWhere runs only from the constructor, so filters must be
 * in the dictionary when the object is created; changing a property afterwards does not change the
 * fragments. String filters are placed in the SQL as quoted literals, with single quotes doubled.
 */
namespace ZenriVel.Reports
{
    using CommonLibraries.DatabaseManager;
    using FDVLib;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    /// <summary>
    /// Reads filter parameters and builds SQL conditions that subclasses append to their report
    /// queries.
    /// </summary>
    public class LeaseSummaryReportBase
    {
        /// <summary>
        /// Controls the year and month conditions in SetWhere, which compare rent and cost-line
        /// dates with FromYear to ToYear and FromMonth to ToMonth.
        /// </summary>
        private bool useDatesForDetails = false;

        /// <summary>
        /// Missing keys leave string filters null and numeric bounds 0; a value that cannot be
        /// converted also becomes 0, and 0 means no limit.
        /// </summary>
        public LeaseSummaryReportBase(Dictionary<string, string> parameters)
        {
            // The other integer bounds keep their default of 0, so every numeric bound reads 0,
            // meaning no limit, until a parameter sets it; LeaseNotInvoiced runs no query unless
            // its four bounds are nonzero.
            this.FromYear = 0;
            this.ToYear = 0;
            // A null or empty dictionary skips every read and leaves all strings null, but
            // SetWhere still runs and builds no conditions.
            if ((parameters != null) && (parameters.Count > 0))
            {
                // An empty string value is stored as it is; SetWhere treats it like null because
                // each of its checks uses IsNullOrEmpty.
                if (parameters.Keys.Contains<string>("contr_fsuser_code"))
                {
                    this.CaseWorker = parameters["contr_fsuser_code"];
                }
                if (parameters.Keys.Contains<string>("lea_type"))
                {
                    this.ContractType = parameters["lea_type"];
                }
                if (parameters.Keys.Contains<string>("ecoact_code"))
                {
                    this.CostAccount = parameters["ecoact_code"];
                }
                if (parameters.Keys.Contains<string>("ecocost_code"))
                {
                    this.CostCenter = parameters["ecocost_code"];
                }
                if (parameters.Keys.Contains<string>("ecoorg_code"))
                {
                    this.CostOrg = parameters["ecoorg_code"];
                }
                if (parameters.Keys.Contains<string>("ecoserv_code"))
                {
                    this.CostService = parameters["ecoserv_code"];
                }
                if (parameters.Keys.Contains<string>("prosj_ref"))
                {
                    this.ProjectCode = parameters["prosj_ref"];
                }
                if (parameters.Keys.Contains<string>("article"))
                {
                    this.CostArticle = parameters["article"];
                }
                // The leaadd_id parameter becomes CostCategory, which SetWhere compares with the
                // cost line's own leaadd_id column.
                if (parameters.Keys.Contains<string>("leaadd_id"))
                {
                    this.CostCategory = parameters["leaadd_id"];
                }
                if (parameters.Keys.Contains<string>("leainv_type"))
                {
                    this.BillingType = parameters["leainv_type"];
                }
                // The length check keeps empty text away from Convert; text such as "abc" makes
                // Convert.ToInt32 throw FormatException, and a number beyond int range throws
                // OverflowException, and the catch turns both into 0, meaning no lower year limit.
                if (parameters.Keys.Contains<string>("aar_fra") && (parameters["aar_fra"].Length > 0))
                {
                    try
                    {
                        this.FromYear = Convert.ToInt32(parameters["aar_fra"]);
                    }
                    catch
                    {
                        this.FromYear = 0;
                    }
                }
                if (parameters.Keys.Contains<string>("aar_til") && (parameters["aar_til"].Length > 0))
                {
                    try
                    {
                        this.ToYear = Convert.ToInt32(parameters["aar_til"]);
                    }
                    catch
                    {
                        this.ToYear = 0;
                    }
                }
                // The month bounds are used only in the date branch of SetWhere, which
                // useDatesForDetails keeps off, so they reach no SQL from this class.
                if (parameters.Keys.Contains<string>("mnd_fra") && (parameters["mnd_fra"].Length > 0))
                {
                    try
                    {
                        this.FromMonth = Convert.ToInt32(parameters["mnd_fra"]);
                    }
                    catch
                    {
                        this.FromMonth = 0;
                    }
                }
                if (parameters.Keys.Contains<string>("mnd_til") && (parameters["mnd_til"].Length > 0))
                {
                    try
                    {
                        this.ToMonth = Convert.ToInt32(parameters["mnd_til"]);
                    }
                    catch
                    {
                        this.ToMonth = 0;
                    }
                }
                // SetWhere does not use the period bounds; subclasses read them directly, and
                // LeaseNotInvoiced loops over every period from FromPeriod to ToPeriod.
                if (parameters.Keys.Contains<string>("periode_fra") && (parameters["periode_fra"].Length > 0))
                {
                    try
                    {
                        this.FromPeriod = Convert.ToInt32(parameters["periode_fra"]);
                    }
                    catch
                    {
                        this.FromPeriod = 0;
                    }
                }
                if (parameters.Keys.Contains<string>("periode_til") && (parameters["periode_til"].Length > 0))
                {
                    try
                    {
                        this.ToPeriod = Convert.ToInt32(parameters["periode_til"]);
                    }
                    catch
                    {
                        this.ToPeriod = 0;
                    }
                }
            }
            // Runs after every property is read, so setting a property later has no effect on the
            // stored conditions.
            this.SetWhere();
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its SQL string literal, so O'Hara becomes
        /// O''Hara.
        /// </summary>
        private static string EscapeSql(string value)
        {
            // Every caller checks IsNullOrEmpty first, so value is never null here.
            return value.Replace("'", "''");
        }

        /// <summary>
        /// leaseWhere filters lealease directly, costLineWhere filters the cost-line tables through the
        /// tabellprefiks placeholder, and costTypeWhere filters leaaddtype.
        /// </summary>
        private void SetWhere()
        {
            this.whereForDetailTables = "";
            // Each fragment begins with " and", so the fragments join in any order and can follow
            // an existing where clause.
            string leaseWhere = "";
            string costLineWhere = "";
            string costTypeWhere = "";
            // useDatesForDetails is always false here, so the year and month limits never reach
            // SQL from this method.
            if (this.useDatesForDetails)
            {
                if (this.FromYear > 0)
                {
                    // A null date passes each bound, so a lease with no rent start date is kept
                    // whatever FromYear is.
                    leaseWhere = leaseWhere + " and (lealease.rent_start_date is null or " + isyDBC.isyYearToInt("lealease.rent_start_date") + " >= " + this.FromYear.ToString() + ") ";
                    costLineWhere = costLineWhere + " and (tabellprefiks.date_from is null or " + isyDBC.isyYearToInt("tabellprefiks.date_from") + " >= " + this.FromYear.ToString() + ") ";
                }
                if (this.ToYear > 0)
                {
                    leaseWhere = leaseWhere + " and (lealease.rent_end_date is null or " + isyDBC.isyYearToInt("lealease.rent_end_date") + " <= " + this.ToYear.ToString() + ") ";
                    costLineWhere = costLineWhere + " and (tabellprefiks.date_to is null or " + isyDBC.isyYearToInt("tabellprefiks.date_to") + " <= " + this.ToYear.ToString() + ") ";
                }
                // Months are compared without the year, so FromMonth 3 keeps rents that start in
                // March or later of any year.
                if (this.FromMonth > 0)
                {
                    leaseWhere = leaseWhere + " and (lealease.rent_start_date is null or " + isyDBC.isyMonthToInt("lealease.rent_start_date") + " >= " + this.FromMonth.ToString() + ") ";
                    costLineWhere = costLineWhere + " and (tabellprefiks.date_from is null or " + isyDBC.isyMonthToInt("tabellprefiks.date_from") + " >= " + this.FromMonth.ToString() + ") ";
                }
                if (this.ToMonth > 0)
                {
                    leaseWhere = leaseWhere + " and (lealease.rent_end_date is null or " + isyDBC.isyMonthToInt("lealease.rent_end_date") + " <= " + this.ToMonth.ToString() + ") ";
                    costLineWhere = costLineWhere + " and (tabellprefiks.date_to is null or " + isyDBC.isyMonthToInt("tabellprefiks.date_to") + " <= " + this.ToMonth.ToString() + ") ";
                }
            }
            // BillingType, ContractType and CaseWorker filter lealease columns directly; for
            // example, ContractType A adds " and lealease.lea_type = 'A'".
            if (!string.IsNullOrEmpty(this.BillingType))
            {
                leaseWhere = leaseWhere + " and lealease.leainv_type = '" + EscapeSql(this.BillingType) + "'";
            }
            if (!string.IsNullOrEmpty(this.ContractType))
            {
                leaseWhere = leaseWhere + " and lealease.lea_type = '" + EscapeSql(this.ContractType) + "'";
            }
            if (!string.IsNullOrEmpty(this.CaseWorker))
            {
                leaseWhere = leaseWhere + " and lealease.contr_fsuser_code = '" + EscapeSql(this.CaseWorker) + "'";
            }
            // CostService and CostOrg are matched on leaaddtype columns, so they go into
            // costTypeWhere rather than into the cost-line conditions.
            if (!string.IsNullOrEmpty(this.CostService))
            {
                costTypeWhere = costTypeWhere + " and leaaddtype.ecoserv_code = '" + EscapeSql(this.CostService) + "'";
            }
            if (!string.IsNullOrEmpty(this.CostCategory))
            {
                costLineWhere = costLineWhere + " and tabellprefiks.leaadd_id = '" + EscapeSql(this.CostCategory) + "'";
            }
            if (!string.IsNullOrEmpty(this.CostArticle))
            {
                costLineWhere = costLineWhere + " and tabellprefiks.article = '" + EscapeSql(this.CostArticle) + "'";
            }
            if (!string.IsNullOrEmpty(this.CostAccount))
            {
                costLineWhere = costLineWhere + " and tabellprefiks.credit_ecoact_code = '" + EscapeSql(this.CostAccount) + "'";
            }
            if (!string.IsNullOrEmpty(this.CostCenter))
            {
                costLineWhere = costLineWhere + " and tabellprefiks.ecocost_code = '" + EscapeSql(this.CostCenter) + "'";
            }
            if (!string.IsNullOrEmpty(this.CostOrg))
            {
                costTypeWhere = costTypeWhere + " and leaaddtype.ecoorg_code = '" + EscapeSql(this.CostOrg) + "'";
            }
            if (!string.IsNullOrEmpty(this.ProjectCode))
            {
                costLineWhere = costLineWhere + " and tabellprefiks.prosj_ref = '" + EscapeSql(this.ProjectCode) + "'";
            }
            // Service codes live on leaaddtype, so they are matched through the cost line's
            // leaadd_id.
            if (!string.IsNullOrEmpty(costTypeWhere))
            {
                // With only CostOrg X set, costLineWhere becomes " and exists (select 1 from
                // leaaddtype where leaaddtype.leaadd_id = tabellprefiks.leaadd_id and
                // leaaddtype.ecoorg_code = 'X')", and the placeholder inside it is rewritten
                // later.
                costLineWhere = costLineWhere + " and exists (select 1 from leaaddtype where leaaddtype.leaadd_id = tabellprefiks.leaadd_id " + costTypeWhere + ")";
            }
            // The placeholder is replaced once per table, so a lease matches when any leasepro,
            // leaseadd or leasesub line meets every cost filter.
            if (costLineWhere.Length > 0)
            {
                // Each Replace also rewrites the placeholder inside the leaaddtype subquery, so in
                // the leasepro branch leaaddtype is joined to leasepro.leaadd_id, and likewise in
                // the leaseadd and leasesub branches.
                leaseWhere = leaseWhere + " and exists ( select 1 from leasepro where leasepro.lealease_id = lealease.lealease_id " + costLineWhere.Replace("tabellprefiks", "leasepro") + " union select 1 from leaseadd where leaseadd.lealease_id = lealease.lealease_id " + costLineWhere.Replace("tabellprefiks", "leaseadd") + " union select 1 from leasesub where leasesub.lealease_id = lealease.lealease_id " + costLineWhere.Replace("tabellprefiks", "leasesub") + ")";
            }
            // With no filters whereForContractTable stays null and whereForDetailTables stays
            // empty, so both can be appended without a check.
            if (leaseWhere.Length > 0)
            {
                // Expects the outer query to expose the lease id as c.lealease_id.
                this.whereForDetailTables = " where exists (select 1 from lealease where lealease.lealease_id = c.lealease_id " + leaseWhere + ")";
                // whereForContractTable holds the bare " and ..." list with no where keyword, so a
                // caller must append it after a where clause on lealease.
                this.whereForContractTable = leaseWhere;
            }
        }

        public string BillingType { get; set; }

        public string CaseWorker { get; set; }

        public string ContractType { get; set; }

        public string CostAccount { get; set; }

        public string CostArticle { get; set; }

        public string CostCategory { get; set; }

        public string CostCenter { get; set; }

        /// <summary>
        /// Returns ds as it is; callers must allow for null when a subclass never built the data
        /// set or its query failed.
        /// </summary>
        public DataSet DSData
        {
            get
            {
                return this.ds;
            }
        }

        public string CostOrg { get; set; }

        public string CostService { get; set; }

        /// <summary>
        /// Set by subclass constructors; stays null if their query fails or never runs.
        /// </summary>
        protected DataSet ds = null;
        public int FromMonth { get; set; }

        public int FromPeriod { get; set; }

        public int FromYear { get; set; }

        public bool IsDetailReport { get; set; }

        public string ProjectCode { get; set; }

        public int ToMonth { get; set; }

        public int ToPeriod { get; set; }

        public int ToYear { get; set; }

        public bool UseObjects { get; set; }

        protected string whereForContractTable = null;
        protected string whereForDetailTables = "";

        private struct PanQuery
        {
            public string tablename;
            public string fieldname;
            public string fieldtype;
            public string fieldtext;
            public string fieldvalue;
            public string fieldValueName;
            public string fielddisplayvalue;
            public string whereno;
            public string validatetype;
            public string validatesql;
            public string smodule;
            public string from;
        }
    }
}
