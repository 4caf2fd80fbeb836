/*
 * Loads a lease's current rent lines with their price-list and contract-price status, loads and
 * refreshes the lease's linked documents and images, and builds the next automatic lease ident.
 * GetCurrentRentPrices fills the "currentrentprices" table of the shared ds_object, then runs one
 * price-list lookup per row to set display columns. GetDocumentsAndImages fills "objekt_rel_d" and
 * "objekt_rel_i"; UpdateDisplayFields with "DOCIMG" re-reads those same tables row by row, so they
 * must be loaded first. The instance GetNextLeaseIdent gathers inputs from the loaded lease tables
 * and hands them to the static overload, which reads the ident rules from start-up parameters.
 * SqlNumber and SqlText format the values spliced into the SQL strings.
 */
using System;
using System.Data;
using System.Globalization;
using FDVLib;

using System.Windows.Forms;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using FDVLib;

namespace FDVSQL.Objektklasser
{
    public partial class LeieKontrakt : cObject 
    {
        /// <summary>
        /// Returns "OK" on success or the data layer's error text. The "currentrentprices" table
        /// must already exist in ds_object with the columns existsinpricelist,
        /// existsincontractpricelist and nextregprice, because the loop writes to them and a
        /// DataRow indexer throws on an unknown column.
        /// </summary>
        public string GetCurrentRentPrices(string lealease_id)
        {
            DataTable dt_prices = this.ds_object.Tables["currentrentprices"];
            // Emptied first so rows from an earlier call don't remain beside the rows loaded now.
            dt_prices.Clear();

            // Selects one row per paying line of the lease: pay_flag not 0 and sch_method not 'N',
            // each defaulting when null. Each code gets a "code - name" display column from a
            // subselect. The p_cost columns are selected as nulls only to create slots for the
            // price-list values filled in below. The left join adds the contract price register,
            // whose cost_month arrives as r_cost_month. A non-numeric id becomes the SQL literal
            // null, which matches no rows.
            string sql = "select "
                + "nvl(lealease.sch_pricelist_flag,0) as sch_pricelist_flag, "
                + "leasepro.pro_code, "
                + "(select pro.pro_code || ' - ' || pro.name from pro where pro.pro_code = leasepro.pro_code) pro_name, "
                + "leasepro.probld_code, "
                + "(select probld.probld_code || ' - ' || probld.name from probld where probld.probld_code = leasepro.probld_code) probld_name, "
                + "leasepro.proland_code, "
                + "(select proland.proland_code || ' - ' || proland.description from proland where proland.proland_code = leasepro.proland_code) proland_name, "
                + "leasepro.proground_code, "
                + "(select proground.proground_code || ' - ' || proground.name from proground where proground.proground_code = leasepro.proground_code) proground_name, "
                + "leasepro.probldfloor_code, "
                + "(select probldfloor.probldfloor_code || ' - ' || probldfloor.description from probldfloor where probldfloor.probld_code = leasepro.probld_code and probldfloor.probldfloor_code = leasepro.probldfloor_code) probldfloor_name, "
                + "leasepro.probldflat_code, "
                + "(select probldflat.probldflat_code || ' - ' || probldflat.flat_ident from probldflat where probldflat.probld_code = leasepro.probld_code and probldflat.probldflat_code = leasepro.probldflat_code) probldflat_name, "
                + "leasepro.probldzone_code, "
                + "(select probldzone.probldzone_code || ' - ' || probldzone.description from probldzone where probldzone.probld_code = leasepro.probld_code and probldzone.probldzone_code = leasepro.probldzone_code) probldzone_name, "
                + "leasepro.probldrom_code, "
                + "(select probldrom.probldrom_code || ' - ' || probldrom.description from probldrom where probldrom.probld_code = leasepro.probld_code and probldrom.probldrom_code = leasepro.probldrom_code) probldrom_name, "
                + "leasepro.leaadd_id, "
                + "(select description from leaaddtype where leaaddtype.leaadd_id = leasepro.leaadd_id) leaadd_name, "
                + "leasepro.area, leasepro.cost_sq, leasepro.cost_month, leasepro.cost_year, "
                + "null p_cost_year, null p_cost_month, null p_cost_sq, "
                + "leaseproreg.date_created, leaseproreg.user_created, leaseproreg.date_modified, leaseproreg.user_modified, leaseproreg.date_deleted, leaseproreg.user_deleted, leaseproreg.cost_month r_cost_month "
                + "from leasepro "
                + "inner join lealease "
                + "on leasepro.lealease_id = lealease.lealease_id "
                + "left outer join leaseproreg "
                + "on leasepro.lealease_id = leaseproreg.lealease_id "
                + "and leasepro.probld_code = leaseproreg.probld_code "
                + "and leasepro.probldflat_code = leaseproreg.probldflat_code "
                + "where " + isyDBC.isyNvl("leasepro.pay_flag","0") + " <> 0 "
                + "and " + isyDBC.isyNvl("leasepro.sch_method","'I'") + " <> 'N' "
                + "and leasepro.lealease_id = " + SqlNumber(lealease_id);

            string s_errmsg = ActiveDatabase.DatabaseHandler.GetDataSet(this.ds_object, "currentrentprices", sql);

            // Any result other than "OK" is passed back unchanged, leaving whatever the table
            // holds.
            if (s_errmsg != "OK")
            {
                return s_errmsg;
            }

            // Priser:

            foreach (DataRow dr_price in dt_prices.Rows)
            {
                // Lines without an addition id (leaadd_id) get no lookup at all, so their status
                // and next-price columns stay unset.
                string s_where = "";

                if (dr_price["leaadd_id"].ToString().Length > 0)
                {
                    // The price-list filter always keys on the addition id and is narrowed only by
                    // the property codes this line carries.
                    s_where = " where proleaadd.leaadd_id = " + SqlNumber(dr_price["leaadd_id"].ToString());

                    if (dr_price["pro_code"].ToString().Length > 0)
                    {
                        s_where = s_where + " and proleaadd.pro_code = '" + SqlText(dr_price["pro_code"].ToString()) + "'";
                    }
                    // When a building is given, floor, flat, room and zone must match exactly, and
                    // an empty code requires null in the price list. For example, a line with only
                    // probld_code "B1" matches only the "B1" price rows that have none of those
                    // four codes set, not the per-flat rows.
                    if (dr_price["probld_code"].ToString().Length > 0)
                    {
                        s_where = s_where + " and proleaadd.probld_code = '" + SqlText(dr_price["probld_code"].ToString()) + "'";

                        if (dr_price["probldfloor_code"].ToString().Length > 0)
                        {
                            s_where = s_where + " and proleaadd.probldfloor_code = '" + SqlText(dr_price["probldfloor_code"].ToString()) + "'";
                        }
                        else
                        {
                            s_where += " and proleaadd.probldfloor_code is null";
                        }
                        if (dr_price["probldflat_code"].ToString().Length > 0)
                        {
                            s_where = s_where + " and proleaadd.probldflat_code = '" + SqlText(dr_price["probldflat_code"].ToString()) + "'";
                        }
                        else
                        {
                            s_where += " and proleaadd.probldflat_code is null";
                        }
                        if (dr_price["probldrom_code"].ToString().Length > 0)
                        {
                            s_where = s_where + " and proleaadd.probldrom_code = '" + SqlText(dr_price["probldrom_code"].ToString()) + "'";
                        }
                        else
                        {
                            s_where += " and proleaadd.probldrom_code is null";
                        }
                        if (dr_price["probldzone_code"].ToString().Length > 0)
                        {
                            s_where = s_where + " and proleaadd.probldzone_code = '" + SqlText(dr_price["probldzone_code"].ToString()) + "'";
                        }
                        else
                        {
                            s_where += " and proleaadd.probldzone_code is null";
                        }
                    }
                    // Ground and land codes only narrow the filter when present; when they are
                    // missing, any value in the price list matches.
                    if (dr_price["proground_code"].ToString().Length > 0)
                    {
                        s_where = s_where + " and proleaadd.proground_code = '" + SqlText(dr_price["proground_code"].ToString()) + "'";
                    }
                    if (dr_price["proland_code"].ToString().Length > 0)
                    {
                        s_where = s_where + " and proleaadd.proland_code = '" + SqlText(dr_price["proland_code"].ToString()) + "'";
                    }

                    // Only the first returned row is used; an empty result gives the "no" status
                    // and leaves the p_cost columns null.
                    DataTable dt_tmp = HelpClasses.GetDataTable("select proleaadd.cost_year, proleaadd.cost_sq, proleaadd.cost_unit, proleaadd.cost_month, proleaadd.cost_pct, proleaadd.act_cost_year, proleaadd.budget_year, proleaadd.unit_description, proleaadd.prize_reg_fsuser_code, proleaadd.prize_reg_date from proleaadd " + s_where);

                    if (dt_tmp.Rows.Count > 0)
                    {
                        dr_price["p_cost_sq"] = dt_tmp.Rows[0]["cost_sq"];
                        dr_price["p_cost_month"] = dt_tmp.Rows[0]["cost_month"];
                        dr_price["p_cost_year"] = dt_tmp.Rows[0]["cost_year"];

                        // With a registration date, the status is the "yes" text plus the
                        // "changed" text, the short date in the current culture, and the
                        // registering user code; without a date, it is the plain "yes" text.
                        if (dt_tmp.Rows[0]["prize_reg_date"].ToString().Length > 0)
                        {
                            dr_price["existsinpricelist"] = cJTApplicationText.GetUserMessage("YES") + " (" + cJTApplicationText.GetUserMessage("CHANGED") + " " + Convert.ToDateTime(dt_tmp.Rows[0]["prize_reg_date"]).ToShortDateString() + ", " + dt_tmp.Rows[0]["prize_reg_fsuser_code"].ToString() + ")";
                        }
                        else
                        {
                            dr_price["existsinpricelist"] = cJTApplicationText.GetUserMessage("YES");
                        }
                    }
                    else
                    {
                        dr_price["existsinpricelist"] = cJTApplicationText.GetUserMessage("NO");
                    }

                    // The contract status comes from the left-joined register row. A non-empty
                    // r_cost_month means a contract price exists; it is labelled with the
                    // modification stamp when present, otherwise with the creation stamp,
                    // otherwise with nothing.
                    if (dr_price["r_cost_month"].ToString().Length > 0)
                    {
                        string s_changed = "";

                        if (dr_price["date_modified"].ToString().Length > 0)
                        {
                            s_changed = " (" + cJTApplicationText.GetUserMessage("CHANGED") + " " + Convert.ToDateTime(dr_price["date_modified"]).ToShortDateString() + ", " + dr_price["user_modified"].ToString() + ")";
                        }
                        else if (dr_price["date_created"].ToString().Length > 0)
                        {
                            s_changed = " (" + cJTApplicationText.GetUserMessage("CREATED") + " " + Convert.ToDateTime(dr_price["date_created"]).ToShortDateString() + ", " + dr_price["user_created"].ToString() + ")";
                        }

                        dr_price["existsincontractpricelist"] = cJTApplicationText.GetUserMessage("YES") + s_changed;
                    }
                    else if (dr_price["date_deleted"].ToString().Length > 0)
                    {
                        dr_price["existsincontractpricelist"] = cJTApplicationText.GetUserMessage("NO") + " (" + cJTApplicationText.GetUserMessage("CLEARED") + " " + Convert.ToDateTime(dr_price["date_deleted"]).ToShortDateString() + ", " + dr_price["user_created"].ToString() + ")";
                    }
                    else
                    {
                        dr_price["existsincontractpricelist"] = cJTApplicationText.GetUserMessage("NO");
                    }

                    // The lease flag is compared as text: only "-1" allows the price-list price to
                    // be offered. The nvl in the query turns null into 0, which never allows it.
                    bool bApply = (dr_price["sch_pricelist_flag"].ToString() == "-1");

                    // The next regulated price follows the unit the line is priced in, checked in
                    // the order year, month, square metre; if several are filled, only the first
                    // is used. The price is formatted with "n2", so 1250.5 becomes two decimals
                    // with the current culture's group separator.
                    if (dr_price["cost_year"].ToString().Length > 0)
                    {
                        if (dr_price["p_cost_year"].ToString().Length > 0 && bApply)
                        {
                            dr_price["nextregprice"] = System.Convert.ToDouble(dr_price["p_cost_year"]).ToString("n2") + " per " + cJTApplicationText.GetUserMessage("YEAR");
                        }
                        else
                        {
                            dr_price["nextregprice"] = cJTApplicationText.GetUserMessage("gjengsleieNoPrice");
                        }
                    }
                    else if (dr_price["cost_month"].ToString().Length > 0)
                    {
                        // A contract-specific monthly price takes precedence over the price list
                        // and is used even when the lease flag does not allow price-list prices.
                        if (dr_price["r_cost_month"].ToString().Length > 0)
                        {
                            dr_price["nextregprice"] = System.Convert.ToDouble(dr_price["r_cost_month"]).ToString("n2") + " per " + cJTApplicationText.GetUserMessage("MONTH");
                        }
                        else if (dr_price["p_cost_month"].ToString().Length > 0 && bApply)
                        {
                            dr_price["nextregprice"] = System.Convert.ToDouble(dr_price["p_cost_month"]).ToString("n2") + " per " + cJTApplicationText.GetUserMessage("MONTH");
                        }
                        else
                        {
                            dr_price["nextregprice"] = cJTApplicationText.GetUserMessage("gjengsleieNoPrice");
                        }
                    }
                    else if (dr_price["cost_sq"].ToString().Length > 0)
                    {
                        // Square-metre prices read "<price> per m2 per <year text>"; a missing
                        // price or a disallowed flag gives the no-price text.
                        if (dr_price["p_cost_sq"].ToString().Length > 0 && bApply)
                        {
                            dr_price["nextregprice"] = System.Convert.ToDouble(dr_price["p_cost_sq"]).ToString("n2") + " per m2 per " + cJTApplicationText.GetUserMessage("YEAR");
                        }
                        else
                        {
                            dr_price["nextregprice"] = cJTApplicationText.GetUserMessage("gjengsleieNoPrice");
                        }
                    }
                }
            }

            // Accepting changes returns every row to the Unchanged state, so the computed columns
            // do not leave rows marked Modified.
            dt_prices.AcceptChanges();

            return "OK";
        }

        /// <summary>
        /// Does nothing when the document module is off. Otherwise it loads the lease's linked
        /// documents into "objekt_rel_d" and its images into "objekt_rel_i", told apart by relation
        /// type. If either query fails, it throws DatabaseException with the data layer's text.
        /// </summary>
        public void GetDocumentsAndImages(string lealease_id)
        {
            if (!cStartData.CheckModule("DOKUMENT"))
            {
                return;
            }

            string s_sql = "select " +
                       "objekt_rel.objectid1, " +
                       "objekt_rel.objectid2, " +
                       "objekt_rel.reltype, " +
                       "t110dok_dokument.dok_ref, " +
                       "t110dok_dokument.rev, " +
                       "t110dok_dokument.dok_tittel, " +
                       "t110dok_dokument.dok_type, " +
                       "t110dok_dokument.dok_filnavn, " +
                       "t110dok_dokument.doc_id, " +
                       "t110dok_dokument.external_url, " +
                       "t110dok_dokument.period_number, " +
                       "t110dok_dokument.period_year " +
                   "from " +
                       "objekt_rel " +
                       "inner join t110dok_dokument on objekt_rel.objectid2 = t110dok_dokument.objectid " +
                   "where " +
                       String.Format("objekt_rel.objectid1 = {0} and objekt_rel.reltype = 'LEALEASE_DOC'", SqlNumber(lealease_id));

            string s_result = ActiveDatabase.DatabaseHandler.GetDataSet(this.ds_object, "objekt_rel_d", s_sql);

            if (s_result != "OK")
            {
                // Failures here are thrown rather than returned as text, so callers need a catch.
                throw new DatabaseException(s_result);
            }
            
            // Bildeiconer

            HelpClasses.GetDocIcons(ref ds_object, "objekt_rel_d");

            // BILDER / OBJEKTLINIER

            s_sql = "select " +
                       "objekt_rel.objectid1, " +
                       "objekt_rel.objectid2, " +
                       "objekt_rel.reltype, " +
                       "t110dok_dokument.dok_tittel, " +
                       "t110dok_dokument.image_id " +
                   "from " +
                       "objekt_rel " +
                       "inner join t110dok_dokument on objekt_rel.objectid2 = t110dok_dokument.objectid " +
                   "where " +
                       String.Format("objekt_rel.objectid1 = {0} and objekt_rel.reltype = 'LEALEASE_IMAGE'", SqlNumber(lealease_id));

            // Uses the same relation lookup as the documents, but images only need the title and
            // the image id.
            s_result = ActiveDatabase.DatabaseHandler.GetDataSet(this.ds_object, "objekt_rel_i", s_sql);

            if (s_result != "OK")
            {
                throw new DatabaseException(s_result);
            }

            HelpClasses.GetImages(ref ds_object, "objekt_rel_i");
        }

        /// <summary>
        /// For "DOCIMG", re-reads each linked row's document columns from t110dok_dokument by
        /// objectid2 and then refreshes icons and images through the helpers. Any other s_type
        /// value does nothing here.
        /// </summary>
        public override void UpdateDisplayFields(string s_type)
        {
            if (s_type == "DOCIMG")
            {
                // Dokumenter

                foreach (DataRow dr in ds_object.Tables["objekt_rel_d"].Rows)
                {
                    // Om tilknyttet tabell er angitt, og kobling er etablert:

                    if (dr["objectid2"].ToString().Length > 0)
                    {
                        // Runs one query per row. A row whose objectid2 finds no document keeps
                        // its current values.
                        DataTable dt_tmp = HelpClasses.GetDataTable("select t110dok_dokument.dok_ref, t110dok_dokument.rev, t110dok_dokument.dok_tittel, t110dok_dokument.dok_type, t110dok_dokument.dok_filnavn, t110dok_dokument.external_url, t110dok_dokument.period_number, t110dok_dokument.period_year, t110dok_dokument.doc_id from t110dok_dokument where t110dok_dokument.objectid = " + SqlNumber(dr["objectid2"].ToString()));

                        if (dt_tmp != null && dt_tmp.Rows.Count > 0)
                        {
                            dr["dok_tittel"] = dt_tmp.Rows[0]["dok_tittel"];
                            dr["dok_ref"] = dt_tmp.Rows[0]["dok_ref"];
                            dr["rev"] = dt_tmp.Rows[0]["rev"];
                            dr["dok_type"] = dt_tmp.Rows[0]["dok_type"];
                            dr["dok_filnavn"] = dt_tmp.Rows[0]["dok_filnavn"];
                            dr["external_url"] = dt_tmp.Rows[0]["external_url"];
                            dr["period_number"] = dt_tmp.Rows[0]["period_number"];
                            dr["period_year"] = dt_tmp.Rows[0]["period_year"];
                            dr["doc_id"] = dt_tmp.Rows[0]["doc_id"];
                        }
                    }
                }

                HelpClasses.GetDocIcons(ref ds_object, "objekt_rel_d", false);

                // Bilder:

                foreach (DataRow dr in ds_object.Tables["objekt_rel_i"].Rows)
                {
                    // Image rows that already have a title are skipped, so only unfilled rows cost
                    // a query.
                    if (dr["dok_tittel"].ToString().Length == 0)
                    {
                        // Om tilknyttet tabell er angitt, og kobling er etablert:

                        if (dr["objectid2"].ToString().Length > 0)
                        {
                            DataTable dt_tmp = HelpClasses.GetDataTable("select t110dok_dokument.dok_tittel, t110dok_dokument.image_id from t110dok_dokument where t110dok_dokument.objectid = " + SqlNumber(dr["objectid2"].ToString()));

                            if (dt_tmp != null && dt_tmp.Rows.Count > 0)
                            {
                                dr["dok_tittel"] = dt_tmp.Rows[0]["dok_tittel"];
                                dr["image_id"] = dt_tmp.Rows[0]["image_id"];
                            }
                        }
                    }
                }

                HelpClasses.GetImages(ref ds_object, "objekt_rel_i", false);
            }
        }

        /// <summary>
        /// Returns "" when automatic idents are switched off. Otherwise ds_object must hold
        /// "lealease" with at least one row, plus "leaserep", "leasepro", "leaseadd_enk",
        /// "leasesub_enk", "leaseadd" and "leasesub". The collected values are passed to the static
        /// overload.
        /// </summary>
        public string GetNextLeaseIdent()
        {
            if (!cStartData.GetJTParameterBool("AUT_LEALEASEIDENT"))
            {
                return "";
            }                      

            string s_ecorep_id = "";
            string s_fdvnr = null;
            string s_leaaddtype = "";

            // Only the first lease row is read; an empty "lealease" table makes Rows[0] throw.
            string s_leatype = ds_object.Tables["lealease"].Rows[0]["lea_type"].ToString();

            // Finn første leseobjekt
            foreach (DataRow dr_rep in ds_object.Tables["leaserep"].Rows)
            {
                // Deleted rows are skipped, because reading a column of a deleted DataRow throws.
                // The first remaining row with contract_flag "-1" supplies the rep ident, looked
                // up in ecorep; without such a row, the rep ident stays "".
                if (dr_rep.RowState != DataRowState.Deleted && dr_rep["contract_flag"].ToString() == "-1")
                {
                    s_ecorep_id = HelpClasses.GetDBText("select rep_ident from ecorep where ecorep_id = " + SqlNumber(dr_rep["ecorep_id"].ToString())).ToString();
                    break;
                }
            }


            // Finn første pris
            foreach (DataRow dr_pro in ds_object.Tables["leasepro"].Rows)
            {
                // Deleted rows are skipped here for the same reason as in the loop above.
                if (dr_pro.RowState != DataRowState.Deleted)
                {
                    // The first non-empty leaadd_id wins across all scanned tables, in the order
                    // leasepro, leaseadd_enk, leasesub_enk, leaseadd, leasesub.
                    if (dr_pro["leaadd_id"].ToString().Length > 0 && s_leaaddtype.Length == 0)
                    {
                        s_leaaddtype = dr_pro["leaadd_id"].ToString();
                    }

                    // An 8-character ecocost_code or prosj_ref yields its last four characters,
                    // e.g. "12345678" gives "5678". s_fdvnr stays null until a match is found, so
                    // the first hit wins, with ecocost_code checked before prosj_ref within a row.
                    // Values of any other length are ignored.
                    if (dr_pro["ecocost_code"].ToString().Length == 8 && s_fdvnr == null)
                    {
                        s_fdvnr = dr_pro["ecocost_code"].ToString().Substring(4);
                    }

                    if (dr_pro["prosj_ref"].ToString().Length == 8 && s_fdvnr == null)
                    {
                        s_fdvnr = dr_pro["prosj_ref"].ToString().Substring(4);
                    }
                }
            }

            // Finn ev. første enkelttillegg
            foreach (DataRow dr_add in ds_object.Tables["leaseadd_enk"].Rows)
            {
                // The following tables only fill values that the earlier tables left unset, using
                // the same first-hit rules.
                if (dr_add.RowState != DataRowState.Deleted)
                {
                    if (dr_add["leaadd_id"].ToString().Length > 0 && s_leaaddtype.Length == 0)
                    {
                        s_leaaddtype = dr_add["leaadd_id"].ToString();
                    }

                    if (dr_add["ecocost_code"].ToString().Length == 8 && s_fdvnr == null)
                    {
                        s_fdvnr = dr_add["ecocost_code"].ToString().Substring(4);
                    }

                    if (dr_add["prosj_ref"].ToString().Length == 8 && s_fdvnr == null)
                    {
                        s_fdvnr = dr_add["prosj_ref"].ToString().Substring(4);
                    }
                }
            }

            // Finn ev. første enkelttillegg
            foreach (DataRow dr_add in ds_object.Tables["leasesub_enk"].Rows)
            {
                if (dr_add.RowState != DataRowState.Deleted)
                {
                    if (dr_add["leaadd_id"].ToString().Length > 0 && s_leaaddtype.Length == 0)
                    {
                        s_leaaddtype = dr_add["leaadd_id"].ToString();
                    }

                    if (dr_add["ecocost_code"].ToString().Length == 8 && s_fdvnr == null)
                    {
                        s_fdvnr = dr_add["ecocost_code"].ToString().Substring(4);
                    }

                    if (dr_add["prosj_ref"].ToString().Length == 8 && s_fdvnr == null)
                    {
                        s_fdvnr = dr_add["prosj_ref"].ToString().Substring(4);
                    }
                }
            }

            // Finn ev. første tillegg
            foreach (DataRow dr_add in ds_object.Tables["leaseadd"].Rows)
            {
                // Applies the same scan to the addition rows; a value found in any earlier table
                // already takes precedence.
                if (dr_add.RowState != DataRowState.Deleted)
                {
                    if (dr_add["leaadd_id"].ToString().Length > 0 && s_leaaddtype.Length == 0)
                    {
                        s_leaaddtype = dr_add["leaadd_id"].ToString();
                    }

                    if (dr_add["ecocost_code"].ToString().Length == 8 && s_fdvnr == null)
                    {
                        s_fdvnr = dr_add["ecocost_code"].ToString().Substring(4);
                    }

                    if (dr_add["prosj_ref"].ToString().Length == 8 && s_fdvnr == null)
                    {
                        s_fdvnr = dr_add["prosj_ref"].ToString().Substring(4);
                    }
                }
            }

            // Finn ev. første underbestilling
            foreach (DataRow dr_add in ds_object.Tables["leasesub"].Rows)
            {
                // This is the last table scanned. If no row anywhere had an 8-character code,
                // s_fdvnr reaches the overload as null.
                if (dr_add.RowState != DataRowState.Deleted)
                {
                    if (dr_add["leaadd_id"].ToString().Length > 0 && s_leaaddtype.Length == 0)
                    {
                        s_leaaddtype = dr_add["leaadd_id"].ToString();
                    }

                    if (dr_add["ecocost_code"].ToString().Length == 8 && s_fdvnr == null)
                    {
                        s_fdvnr = dr_add["ecocost_code"].ToString().Substring(4);
                    }

                    if (dr_add["prosj_ref"].ToString().Length == 8 && s_fdvnr == null)
                    {
                        s_fdvnr = dr_add["prosj_ref"].ToString().Substring(4);
                    }
                }
            }

            // The current lease_ident is passed so the overload can decide whether a new ident is
            // needed at all.
            return GetNextLeaseIdent(ds_object.Tables["lealease"].Rows[0]["lease_ident"].ToString(), s_leaaddtype, s_ecorep_id, s_fdvnr, s_leatype);
        }

        /// <summary>
        /// Returns the new ident, or "" when none is made. That happens when the old ident already
        /// has the computed prefix, a year-based rule meets an existing ident, the fixed scheme
        /// finds no prefix, a parameter is null, or the customer part is empty. Caught errors are
        /// shown in a message box and also yield "".
        /// </summary>
        public static string GetNextLeaseIdent(string s_oldleaseident, string s_leaaddtype, string s_rep_ident, string s_fdvnr, string s_leatype)
        {
            string s_newident = "";

            try
            {
                bool b_create = true;
                string s_prefix = "";
                string s_suffix = "";
                string s_digits = "";

                // In this fixed scheme, the rep ident is cut or padded to six characters, the
                // prefix is chosen by lease type, and a three-digit running number follows with no
                // suffix.
                if (cStartData.GetJTParameter("AUT_LEALEASEIDENT_TYPE") == "VALVIZA")
                {
                    string s_rep = "";

                    // For example, rep ident "12345678" keeps its last six characters, "345678",
                    // while "42" is left-padded to "000042".
                    if (s_rep_ident.Length > 6)
                    {
                        s_rep = s_rep_ident.Substring(s_rep_ident.Length - 6);
                    }
                    else
                    {
                        s_rep = s_rep_ident.PadLeft(6, '0');
                    }

                    // Lease types "01", "02", "04" and any type starting with "K" get fixed
                    // leading parts. Other types use the four characters from s_fdvnr, and if that
                    // is null no prefix is made.
                    if (s_leatype == "01")
                    {
                        s_prefix = "5010/" + s_rep + "/";
                    }
                    else if (s_leatype == "02")
                    {
                        s_prefix = "5000/" + s_rep + "/";
                    }
                    else if (s_leatype == "04")
                    {
                        s_prefix = "5020/" + s_rep + "/";
                    }
                    else if (s_leatype.StartsWith("K"))
                    {
                        s_prefix = "KURS/" + s_rep + "/";
                    }
                    else if (s_fdvnr != null)
                    {
                        s_prefix = s_fdvnr + "/" + s_rep + "/";
                    }
                    else
                    {
                        s_prefix = "";
                    }

                    // VALVIZA idents always get a three-digit running number and no suffix.
                    s_digits = "3";
                    s_suffix = "";

                    // An empty prefix matches any old ident here, so an existing ident is kept
                    // before b_create is even considered.
                    if (s_oldleaseident.Length > 0 && s_oldleaseident.StartsWith(s_prefix))
                    {
                        return "";
                    }

                    // With no prefix, creation is switched off and the method ends with "".
                    if (s_prefix.Length == 0)
                    {
                        b_create = false;
                    }
                }
                else
                {
                    // Otherwise, prefix, suffix and digit count come straight from parameters and
                    // may contain the placeholders YEAR, YEARTWO or an ISYCUST rule.
                    s_prefix = cStartData.GetJTParameter("LEALEASEIDENT_PREFIX");
                    s_suffix = cStartData.GetJTParameter("LEALEASEIDENT_SUFFIX");
                    s_digits = cStartData.GetJTParameter("LEALEASEIDENT_SIFFER");
                }

                // A year-based ident is never replaced once the lease has an ident, so it does not
                // change when the year changes.
                if (s_prefix.IndexOf("YEAR") > -1 || s_suffix.IndexOf("YEAR") > -1)
                {
                    if (s_oldleaseident.Length > 0)
                    {
                        return string.Empty;
                    }
                }

                // A null prefix, suffix or digit count skips creation, leaving the result "".
                if (b_create && s_prefix != null && s_suffix != null && s_digits != null)
                {
                    // An ISYCUST rule in the prefix (checked first) or in the suffix replaces that
                    // part with text built from the rep ident.
                    if ((s_prefix != null && s_prefix.StartsWith("ISYCUST")) || (s_suffix != null && s_suffix.StartsWith("ISYCUST")))
                    {
                        string s_custpart = s_rep_ident;
                        string s_custrule = "";

                        if (s_prefix.StartsWith("ISYCUST"))
                        {
                            s_custrule = s_prefix;
                        }
                        else
                        {
                            s_custrule = s_suffix;
                        }

                        if (s_custrule.StartsWith("ISYCUST_REP_IDENT_"))
                        {
                            try
                            {
                                // "ISYCUST_REP_IDENT_" is 18 characters long, so index 18 holds
                                // the side letter and the length starts at index 20. For example,
                                // "ISYCUST_REP_IDENT_L_5" gives side L and length 5. With rep
                                // ident "1234567", L keeps "12345" and any other letter keeps
                                // "34567"; "12" becomes "00012" with L and "12000" otherwise.
                                string s_side = s_custrule.Substring(18, 1);
                                int i_length = Convert.ToInt32(s_custrule.Substring(20));

                                if (s_side == "L")
                                {
                                    if (s_custpart.Length > i_length)
                                    {
                                        s_custpart = s_custpart.Substring(0, i_length);
                                    }
                                    else
                                    {
                                        s_custpart = s_custpart.PadLeft(i_length, '0');
                                    }
                                }
                                else if (s_custpart.Length > i_length)
                                {
                                    s_custpart = s_custpart.Substring(s_custpart.Length - i_length);
                                }
                                else
                                {
                                    s_custpart = s_custpart.PadRight(i_length, '0');
                                }
                            }
                            catch
                            {
                                // If the rule is too short or its length is not numeric, the rule
                                // text itself is used as the part.
                                s_custpart = s_custrule;
                            }
                        }

                        // An empty part stops creation, e.g. when the rep ident is empty.
                        if (s_custpart.Length == 0)
                        {
                            return "";
                        }

                        // A hyphen joins the part to the running number: "12345" becomes "12345-"
                        // as a prefix and "-12345" as a suffix, unless the hyphen is already
                        // there.
                        if (s_prefix.StartsWith("ISYCUST"))
                        {
                            if (!s_custpart.EndsWith("-"))
                            {
                                s_custpart += "-";
                            }

                            s_prefix = s_custpart;
                        }
                        else
                        {
                            if (!s_custpart.StartsWith("-"))
                            {
                                s_custpart = "-" + s_custpart;
                            }

                            s_suffix = s_custpart;
                        }
                    }

                    // An ident that already carries the final prefix is kept. Year prefixes with
                    // an old ident cannot reach this point because of the earlier check.
                    if (s_oldleaseident.Length > 0 && s_oldleaseident.StartsWith(s_prefix))
                    {
                        return "";
                    }

                    if (s_suffix.IndexOf("YEAR") > -1)
                    {
                        // YEARTWO is replaced before plain YEAR, because replacing YEAR first
                        // would leave "TWO" behind. YEARTWO becomes the last two digits of the
                        // current four-digit year.
                        if (s_suffix.IndexOf("YEARTWO") > -1)
                        {
                            s_suffix = s_suffix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                        }
                        else
                        {
                            s_suffix = s_suffix.Replace("YEAR", DateTime.Now.Year.ToString());
                        }
                    }

                    // The prefix gets the same year substitution as the suffix above.
                    if (s_prefix.IndexOf("YEAR") > -1)
                    {
                        if (s_prefix.IndexOf("YEARTWO") > -1)
                        {
                            s_prefix = s_prefix.Replace("YEARTWO", DateTime.Now.Year.ToString().Substring(2));
                        }
                        else
                        {
                            s_prefix = s_prefix.Replace("YEAR", DateTime.Now.Year.ToString());
                        }
                    }

                    string s_column = "lease_ident";

                    // The digit count, prefix and suffix are passed to the numbering helper for
                    // the lease_ident column of lealease.
                    s_newident = HelpClasses.GetAutoNumber("lealease", s_column, s_digits, s_prefix, s_suffix);
                }
            }
            catch (DatabaseException ex)
            {
                // Database errors show their DatabaseMessage and other errors show their Message,
                // both under the application's form title. The method then returns whatever
                // s_newident holds, which is "" unless the helper call had already returned.
                cUserMessage.ShowMessage(ex.DatabaseMessage, cStartData.JTFormTitle);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message, cStartData.JTFormTitle);
            }

            return s_newident;
        }

        /// <summary>
        /// Doubles single quotes so the value fits inside a quoted SQL literal, e.g. it's becomes
        /// it''s; null gives "".
        /// </summary>
        private static string SqlText(string s_value)
        {
            if (s_value == null)
            {
                return "";
            }

            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Accepts an optional leading sign, a decimal point and surrounding whitespace, parsed in
        /// the invariant culture, and returns the invariant text, e.g. " -12.50 " gives "-12.50".
        /// Thousands separators, exponents, null or other text give the SQL literal null, and any
        /// comparison with null matches no rows.
        /// </summary>
        private static string SqlNumber(string s_value)
        {
            decimal d_value;

            if (decimal.TryParse(s_value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out d_value))
            {
                return d_value.ToString(CultureInfo.InvariantCulture);
            }

            return "null";
        }
    }
}
