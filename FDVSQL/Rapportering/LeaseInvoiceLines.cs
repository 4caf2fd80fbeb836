/*
 * Builds a DataSet with one table of lease invoice line details, read from the leaout/leaoutdet
 * tables, the lealog/lealogdet tables, or both joined by union all, as chosen by the faktikkebokf
 * and faktbokf report parameters. One select list, one join list and one filter are written for
 * the leaout tables. The lealog variants are made by renaming table prefixes, which gives both
 * halves of a union the same columns. Filters come from cReportParams: an optional date range,
 * contract type, billing type and a numeric cost category. Errors are shown to the user and leave
 * DSData null.
 */
using System;
using System.Collections;
using System.Data;

namespace FDVSQL.Rapportering
{
    public class LeaseInvoiceLines
    {
        private DataSet ds;
        /// <summary>
        /// Null when the constructor hit an exception before the table was built.
        /// </summary>
        public DataSet DSData
        {
            get { return ds; }
        }

        public LeaseInvoiceLines(ArrayList a_w, ArrayList a_s)
        {
            try
            {
                cReportParams _rp = new cReportParams(a_w, a_s);

                string p_faktikkebokf = _rp.GetParam("faktikkebokf");
                string p_faktbokf = _rp.GetParam("faktbokf");
                string p_contracttype = _rp.ContractType;
                string p_billingtype = _rp.BillingType;
                string p_costcategory = _rp.CostCategory;

                // Each description column is a scalar subquery, so a code with no match yields
                // null rather than dropping the line. rent_object_name takes the first filled
                // object level in the order room, floor, flat, land, building, ground, property,
                // so a line with both a room and a building code is named by its room.
                string sqlissued = "select " +
                "leaoutdet.description, " +
                "lealease.lease_ident, " +
                "(select description from leatype where lea_type = lealease.lea_type) lea_type, " +
                "(select description from leainvtype where leainv_type = lealease.leainv_type) leainv_type, " +
                "(select description from leaaddtype where leaadd_id = leaoutdet.leaadd_id) leaadd_id, " +
                "(select description from ecocost where ecocost_code = leaoutdet.ecocost_code) ecocost_code, " +
                "(select description from ecoarticle where article = leaoutdet.article) article, " +
                "(select description from ecoact where ecoact_code = leaoutdet.credit_ecoact_code) credit_ecoact_code, " +
                "(select name from ecoorg where ecoorg_code = leaoutdet.credit_ecoorg_code) credit_ecoorg_code, " +
                "(select prosj_navn from t112dok_prosjekt where prosj_ref = leaoutdet.prosj_ref) prosj_ref, " +
                "(select description from invvat where invvat_code = leaoutdet.credit_invvat_code) credit_invvat_code, " +
                "(select description from ecoserv where ecoserv_code = leaoutdet.credit_ecoserv_code) credit_ecoserv_code, " +
                "leaoutdet.date_from, " +
                "leaoutdet.date_to, " +
                "leaoutdet.date_due, " +
                FDVLib.isyDBC.isyNvl("det_amount_correction", "det_amount") + " det_amount, " +
                "(select name from ecorep where ecorep_id = leaout.ecorep_id) kundenavn, " +
                "case " +
                " when leaoutdet.probldrom_code is not null then probld.name||' - '||leaoutdet.probldrom_code||' '||(select description || ' ' || astclstype_code from probldrom where probld_code=leaoutdet.probld_code and probldrom_code = leaoutdet.probldrom_code) " +
                " when leaoutdet.probldfloor_code is not null then leaoutdet.probldfloor_code||' - '||probldfloor.description " +
                " when leaoutdet.probldflat_code is not null then (select flat_ident from probldflat where probld_code=leaoutdet.probld_code and probldflat_code=leaoutdet.probldflat_code) " +
                " when leaoutdet.proland_code is not null then " + FDVLib.isyDBC.isyNvl("proland.description", "proland.proland_code") + " " +
                " when leaoutdet.probld_code is not null then " + FDVLib.isyDBC.isyNvl("probld.name", "probld.probld_code") + " " +
                " when leaoutdet.proground_code is not null then " + FDVLib.isyDBC.isyNvl("proground.name", "proground.proground_code") + " " +
                " when leaoutdet.pro_code is not null then " + FDVLib.isyDBC.isyNvl("pro.name", "pro.pro_code") + " " +
                "end rent_object_name ";

                // Replacing "leaout." first does not touch "leaoutdet.", because there the prefix
                // is followed by "det" rather than a dot. The two replacements therefore do not
                // interfere, and unqualified column names pass through unchanged.
                string sqllog = sqlissued.Replace("leaout.", "lealog.").Replace("leaoutdet.", "lealogdet.");

                string fromissued = "from leaoutdet " +
                "inner join leaout on leaoutdet.leaout_id = leaout.leaout_id " +
                "inner join lealease on leaout.lealease_id = lealease.lealease_id " +
                "left outer join pro on leaoutdet.pro_code = pro.pro_code " +
                "left outer join proground on leaoutdet.proground_code = proground.proground_code " +
                "left outer join probld on leaoutdet.probld_code = probld.probld_code " +
                "left outer join proland on leaoutdet.proland_code = proland.proland_code " +
                "left outer join probldfloor on leaoutdet.probld_code = probldfloor.probld_code and leaoutdet.probldfloor_code = probldfloor.probldfloor_code " +
                "left outer join prozip on pro.prozip_code = prozip.prozip_code ";

                string fromlog = "from lealogdet " +
                "inner join lealog on lealogdet.leaout_id = lealog.leaout_id " +
                "inner join lealease on lealog.lealease_id = lealease.lealease_id " +
                "left outer join pro on lealogdet.pro_code = pro.pro_code " +
                "left outer join proground on lealogdet.proground_code = proground.proground_code " +
                "left outer join probld on lealogdet.probld_code = probld.probld_code " +
                "left outer join proland on lealogdet.proland_code = proland.proland_code " +
                "left outer join probldfloor on lealogdet.probld_code = probldfloor.probld_code and lealogdet.probldfloor_code = probldfloor.probldfloor_code " +
                "left outer join prozip on pro.prozip_code = prozip.prozip_code ";

                // Each condition is added with a leading " and ", and the first four characters
                // are stripped afterwards. Conditions name leaoutdet columns and are renamed for
                // the lealog half.
                string wh = "";
                if (_rp.FraDatoExist) wh += " and " + FDVLib.isyDBC.isyDateCompare("leaoutdet.date_from", _rp.FraDato, ">=");
                if (_rp.TilDatoExist) wh += " and " + FDVLib.isyDBC.isyDateCompare("leaoutdet.date_to", _rp.TilDato, "<=");
                if (!string.IsNullOrEmpty(p_contracttype)) wh += " and lealease.lea_type = '" + p_contracttype.Replace("'", "''") + "'";
                if (!string.IsNullOrEmpty(p_billingtype)) wh += " and lealease.leainv_type = '" + p_billingtype.Replace("'", "''") + "'";
                long costcategory;
                // A cost category that is not a whole number is ignored rather than reported, so
                // the report then covers all categories.
                if (!string.IsNullOrEmpty(p_costcategory) && long.TryParse(p_costcategory, out costcategory)) wh += " and leaoutdet.leaadd_id = " + costcategory.ToString();

                // Example: " and lealease.lea_type = 'X'" loses " and" and becomes " where
                // lealease.lea_type = 'X'"; with no conditions no where clause is added at all.
                if (wh.Length > 4) wh = " where " + wh.Substring(4);

                string sql = "";

                // There are four cases. Both "J" gives leaout rows followed by lealog rows; only
                // faktikkebokf "J" gives leaout rows; only faktbokf "J" gives lealog rows. Neither
                // gives the lealog query with "where 1 = 2", an empty table that still has every
                // column. Any value other than "J", including null, counts as not set.
                if (p_faktikkebokf == "J")
                {
                    // The same wh serves both halves: as written for the leaout half, and with
                    // leaoutdet. renamed for the lealog half. union all keeps any duplicates
                    // between the two sources.
                    if (p_faktbokf == "J") sql = sqlissued + fromissued + wh + " union all " + sqllog + fromlog + wh.Replace("leaoutdet.", "lealogdet.");
                    else sql = sqlissued + fromissued + wh;
                }
                else
                {
                    if (p_faktbokf == "J") sql = sqllog + fromlog + wh.Replace("leaoutdet.", "lealogdet.");
                    else sql = sqllog + fromlog + " where 1 = 2";
                }

                if (sql.Length > 0)
                {
                    DataTable dt = FDVLib.HelpClasses.GetDataTable(sql);

                    ds = new DataSet();
                    ds.Tables.Add(dt);
                }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                FDVUserMessage.cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
            }
        }
    }
}
