/*
 * Builds a table of invoice lines from two sets of tables: leaout/leaoutdet and lealog/lealogdet,
 * which share one column layout. The constructor copies the filter parameters into properties,
 * builds a shared select list and two from-blocks, and assembles one where clause written against
 * leaoutdet/leaout. The flags InvoicedBase and Invoiced then decide whether the query reads the
 * first set, the second set or both joined by union all, with the where clause rewritten for the
 * second set. Date, flag and type filters apply only when their parameters are present. Errors are
 * shown to the user, and InvoiceLines stays null.
 */
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace ZenriVel.Reports.Data
{
    public class InvoiceLinesData
    {
        public DataTable InvoiceLines { get; set; }
        public string BillingType { get; set; }
        public string ContractType { get; set; }
        public string CostType { get; set; }
        public string Invoiced { get; set; }
        public string InvoicedBase { get; set; }
        public string Checked { get; set; }
        public string Approved { get; set; }
        public string PeriodRule { get; set; }
        public DateTime DateFrom { get; set; }
        public DateTime DateTo { get; set; }
        public bool DateFromExists { get; set; }
        public bool DateToExists { get; set; }

        public InvoiceLinesData(Dictionary<string, string> parameters)
        {
            try
            {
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
                    if (parameters.Keys.Contains("leaadd_id"))
                    {
                        CostType = parameters["leaadd_id"];
                    }
                    if (parameters.Keys.Contains("faktikkebokf"))
                    {
                        InvoicedBase = parameters["faktikkebokf"];
                    }
                    if (parameters.Keys.Contains("faktbokf"))
                    {
                        Invoiced = parameters["faktbokf"];
                    }
                    if (parameters.Keys.Contains("checked"))
                    {
                        Checked = parameters["checked"];
                    }
                    if (parameters.Keys.Contains("approved"))
                    {
                        Approved = parameters["approved"];
                    }
                    if (parameters.Keys.Contains("periodrule"))
                    {
                        PeriodRule = parameters["periodrule"];
                    }
                    // A date filter is enabled only when its key is present and its value is
                    // non-empty; the text is parsed with Convert.ToDateTime inside an empty catch.
                    if (parameters.Keys.Contains("dato_fra") && parameters["dato_fra"].Length > 0)
                    {
                        DateFromExists = true;
                        try
                        {
                            DateFrom = Convert.ToDateTime(parameters["dato_fra"]);
                        }
                        catch
                        { }
                    }
                    if (parameters.Keys.Contains("dato_til") && parameters["dato_til"].Length > 0)
                    {
                        DateToExists = true;
                        try
                        {
                            DateTo = Convert.ToDateTime(parameters["dato_til"]);
                        }
                        catch
                        { }
                    }
                }
                // Flag columns are turned into display text here: -1 becomes "Yes" when
                // cStartData.LangSuffix is "en" and "Ja" otherwise, and any other value becomes an
                // empty string. The same column list is used for both table sets, so its column
                // count and order must stay the same for union all.
                string sqlHeaderBlock = "select lealease.lease_ident, " +
                   " case when leaout.check_flag = -1 then '" + (cStartData.LangSuffix == "en" ? "Yes" : "Ja") + "' else '' end check_flag, " +
                   " leaout.check_id," +
                   " leaout.check_date," +
                   " case when leaout.approved_flag = -1 then '" + (cStartData.LangSuffix == "en" ? "Yes" : "Ja") + "' else '' end approved_flag, " +
                   " leaout.approved_id," +
                   " leaout.approved_date," +
                   " leaoutdet.description, " +


                   " (select name from pro where pro_code = leaoutdet.pro_code) pro_name," +
                   " (select name from probld where probld_code = leaoutdet.probld_code) probld_name," +
                   " (select description from leatype where lea_type = lealease.lea_type) lea_type," +
                   " (select description from leainvtype where leainv_type = lealease.leainv_type) leainv_type," +
                   " (select description from leaaddtype where leaadd_id = leaoutdet.leaadd_id) leaadd_id," +
                   " (select description from ecocost where ecocost_code = leaoutdet.ecocost_code) ecocost_code," +
                   " (select description from ecoarticle where article = leaoutdet.article) article," +
                   " (select description from ecoact where ecoact_code = leaoutdet.credit_ecoact_code) credit_ecoact_code," +
                   " (select name from ecoorg where ecoorg_code = leaoutdet.credit_ecoorg_code) credit_ecoorg_code," +
                   " (select prosj_navn from t112dok_prosjekt where prosj_ref = leaoutdet.prosj_ref) prosj_ref," +
                   " (select description from invvat where invvat_code = leaoutdet.credit_invvat_code) credit_invvat_code," +
                   " (select description from ecoserv where ecoserv_code = leaoutdet.credit_ecoserv_code) credit_ecoserv_code," +
                   " leaoutdet.date_from," +
                   " leaoutdet.date_to," +
                   " leaoutdet.date_due," +
                   " case when leaoutdet.periodrule = 'J' then '" + (cStartData.LangSuffix == "en" ? "Yes" : "Ja") + "' when leaoutdet.periodrule = 'N' then '" + (cStartData.LangSuffix == "en" ? "No" : "Nei") + "' else '' end periodrule," +
                   " leaoutdet.periods_start," +
                   " leaoutdet.periods_number," +
                   " " + isyDBC.isyNvl("det_amount_correction", "det_amount") + " det_amount, " +


                   "(select name from ecorep where ecorep_id = leaout.ecorep_id) kundenavn " +

                   ", case " +
                   " when leaoutdet.probldrom_code is not null then probld.name||' - '||leaoutdet.probldrom_code||' '||(select description || ' ' || astclstype_code from probldrom where probld_code=leaoutdet.probld_code and probldrom_code = leaoutdet.probldrom_code) " +
                   " when leaoutdet.probldfloor_code is not null then leaoutdet.probldfloor_code||' - '||probldfloor.description " +
                   " when leaoutdet.probldflat_code is not null then (select flat_ident from probldflat where probld_code=leaoutdet.probld_code and probldflat_code=leaoutdet.probldflat_code) " +
                   " when leaoutdet.proland_code is not null then " + isyDBC.isyNvl("proland.description", "proland.proland_code") + " " +
                   " when leaoutdet.probld_code is not null then " + isyDBC.isyNvl("probld.name", "probld.probld_code") + " " +
                   " when leaoutdet.proground_code is not null then " + isyDBC.isyNvl("proground.name", "proground.proground_code") + " " +
                   " when leaoutdet.pro_code is not null then " + isyDBC.isyNvl("pro.name", "pro.pro_code") + " end rent_object_name " +
                   " ";

                // The second select list comes from a plain text replacement, so any column added
                // to sqlHeaderBlock that uses leaout. or leaoutdet. is carried over to lealog. and
                // lealogdet. automatically. "leaoutdet." does not contain "leaout.", so the two
                // replacements do not affect each other.
                string sqlHeaderBlockAr = sqlHeaderBlock.Replace("leaout.", "lealog.").Replace("leaoutdet.", "lealogdet.");


                string sqlBodyBlock = "from leaoutdet " +
                                      " inner join leaout on leaoutdet.leaout_id = leaout.leaout_id " +
                                      " inner join lealease on leaout.lealease_id = lealease.lealease_id " +
                                      " left outer join pro on leaoutdet.pro_code = pro.pro_code " +
                                      " left outer join proground on leaoutdet.proground_code = proground.proground_code " +
                                      " left outer join probld on leaoutdet.probld_code = probld.probld_code " +
                                      " left outer join proland on leaoutdet.proland_code = proland.proland_code " +
                                      " left outer join probldfloor on leaoutdet.probld_code = probldfloor.probld_code and leaoutdet.probldfloor_code = probldfloor.probldfloor_code " +
                                      " left outer join prozip on pro.prozip_code = prozip.prozip_code " +
                                      " ";

                // This block mirrors sqlBodyBlock table for table; the probld, probldfloor,
                // proland, proground and pro joins must exist in both, because the CASE in the
                // select list refers to those tables.
                string sqlBodyBlockAr = "from lealogdet " +
                                        " inner join lealog on lealogdet.leaout_id = lealog.leaout_id " +
                                        " inner join lealease on lealog.lealease_id = lealease.lealease_id " +
                                        " left outer join pro on lealogdet.pro_code = pro.pro_code " +
                                        " left outer join proground on lealogdet.proground_code = proground.proground_code " +
                                        " left outer join probld on lealogdet.probld_code = probld.probld_code " +
                                        " left outer join proland on lealogdet.proland_code = proland.proland_code " +
                                        " left outer join probldfloor on lealogdet.probld_code = probldfloor.probld_code and lealogdet.probldfloor_code = probldfloor.probldfloor_code " +
                                        " left outer join prozip on pro.prozip_code = prozip.prozip_code " +
                                        " ";

                // Every clause starts with " and " and names columns through leaoutdet. or
                // leaout., which lets the second table set reuse it after a text replacement.
                string where = "";
                if (DateFromExists)
                {
                    where += " and " + isyDBC.isyDateCompare("leaoutdet.date_from", DateFrom, ">=");
                }
                if (DateToExists)
                {
                    where += " and " + isyDBC.isyDateCompare("leaoutdet.date_to", DateTo, "<=");
                }

                if (!String.IsNullOrEmpty(ContractType))
                {
                    where += " and lealease.lea_type = '" + ContractType.Replace("'", "''") + "'";
                }
                if (!String.IsNullOrEmpty(BillingType))
                {
                    where += " and lealease.leainv_type = '" + BillingType.Replace("'", "''") + "'";
                }
                // A cost type that does not parse as a long adds " and 1 = 2", which returns no
                // rows; for example "12" gives "leaoutdet.leaadd_id = 12", while "abc" empties the
                // result.
                if (!String.IsNullOrEmpty(CostType))
                {
                    long costTypeId;
                    where += long.TryParse(CostType.Trim(), out costTypeId) ? " and leaoutdet.leaadd_id = " + costTypeId : " and 1 = 2";
                }
                // "J" keeps rows whose flag is -1, and "N" keeps every other row, since nvl counts
                // a null flag as 0; any other value applies no filter. Approved and PeriodRule
                // below follow the same pattern.
                if (Checked == "J")
                {
                    where += " and leaout.check_flag = -1";
                }
                else if (Checked == "N")
                {
                    where += " and nvl(leaout.check_flag,0) <> -1";
                }
                if (Approved == "J")
                {
                    where += " and leaout.approved_flag = -1";
                }
                else if (Approved == "N")
                {
                    where += " and nvl(leaout.approved_flag,0) <> -1";
                }
                if (PeriodRule == "J")
                {
                    where += " and leaoutdet.periodrule = 'J'";
                }
                else if (PeriodRule == "N")
                {
                    where += " and leaoutdet.periodrule = 'N'";
                }
                // Substring(4) removes the leading " and" of the first clause; for example " and
                // lealease.lea_type = 'X'" becomes " where  lealease.lea_type = 'X'". An empty
                // string stays empty, so no where clause is added.
                if (where.Length > 4)
                {
                    where = " where " + where.Substring(4);
                }

                string sql = "";

                // InvoicedBase "J" selects the leaout set, and Invoiced "J" selects the lealog
                // set; when both are "J" the two sets are joined with union all.
                if (InvoicedBase == "J")
                {
                    if (Invoiced == "J")
                    {
                        // The where clause is rewritten to the lealog names for the second half
                        // only, so both halves apply the same filters.
                        sql = sqlHeaderBlock + sqlBodyBlock + where + " union all " + sqlHeaderBlockAr + sqlBodyBlockAr + where.Replace("leaoutdet.", "lealogdet.").Replace("leaout.", "lealog.");
                    }
                    else
                    {
                        sql = sqlHeaderBlock + sqlBodyBlock + where;
                    }
                }
                else
                {
                    if (Invoiced == "J")
                    {
                        sql = sqlHeaderBlockAr + sqlBodyBlockAr + where.Replace("leaoutdet.", "lealogdet.").Replace("leaout.", "lealog.");
                    }
                    else
                    {
                        // When neither flag is "J", the query still runs with "where 1 = 2", which
                        // returns an empty table that has the normal columns.
                        sql = sqlHeaderBlockAr + sqlBodyBlockAr + " where 1 = 2";
                    }
                }

                if (sql.Length > 0)
                {
                    InvoiceLines = HelpClasses.GetDataTable(sql);
                }

            }
            catch (DatabaseException ex)
            {
                // The error is shown and not rethrown, so InvoiceLines is null after a failure.
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

    }
}
