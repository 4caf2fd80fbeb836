/*
 * Turns lease detail rows into invoice detail rows in dtleaoutdet and fills each row's accounting
 * codes from a chain of fallbacks: the detail row, the lease header in dt_lealease, the article,
 * the add type, location columns, the organisation, and the contract's single property.
 * AddPropertiesAndBuildingsForContract gathers the contract's properties, buildings and areas into
 * shared lists, and InsertNewInvoiceDetail reads those lists when choosing building and property
 * codes, so the lists should be filled before details are inserted. The code lookups share one
 * article row through a ref parameter, and the organisation code feeds the activity and cost
 * lookups. The add type, article, activity, organisation and VAT tables are each loaded once on
 * first use and then searched in memory. AddForLeasePro and AddForLeaseAdd walk the detail rows,
 * validate them when an invoice is being generated, work out each row's cost and add up what
 * InsertDetailOut returns.
 */
using System;
using System.Data;
using System.Linq;
using FDVLib;
using FDVUserMessage;

namespace Invoicing
{
    public partial class Fakturering
    {
        #region Internal functions
        /// <summary>
        /// Records the property, area and building that one detail row points at, so that later
        /// single-property, single-area and single-building fallbacks can use them. The property
        /// comes from the first non-empty of pro_code, proland_pro_code, or a lookup by
        /// proground_code. For example, a row with pro_code empty and proland_pro_code "P1" adds P1
        /// if it is not already in the list.
        /// </summary>
        private void AddPropertiesAndBuildingsForContract(DataRow detailRow)
        {
            // The property branches are exclusive, so the land's property code is consulted only
            // when pro_code is empty, and the ground lookup runs only when both are empty.
            if (detailRow["pro_code"].ToString().Length > 0)
            {
                // Properties are unique by ProCode, so GetCostCodesForProperty runs once per
                // property, however many detail rows name it.
                if (!propertiesForContract.Any(p => p.ProCode == detailRow["pro_code"].ToString()))
                {
                    var pcc = new PropertyCostCode();
                    pcc.ProCode = detailRow["pro_code"].ToString();
                    // The cost codes are filled into pcc through ref before it is added to the
                    // list, so every listed property already carries its codes.
                    GetCostCodesForProperty(ref pcc);
                    propertiesForContract.Add(pcc);
                }
            }
            else if (detailRow["proland_pro_code"].ToString().Length > 0)
            {
                if (!propertiesForContract.Any(p => p.ProCode == detailRow["proland_pro_code"].ToString()))
                {
                    var pcc = new PropertyCostCode();
                    pcc.ProCode = detailRow["proland_pro_code"].ToString();
                    GetCostCodesForProperty(ref pcc);
                    propertiesForContract.Add(pcc);
                }
            }
            else if (detailRow["proground_code"].ToString().Length > 0)
            {
                // Tomtefeste har ingen kobling til eiendom, så må finne den gjennom kobling til tomte-eiendomsparameter
                var query = "select distinct pro_code from (";
                // Unions two sources of property codes for a ground lease: properties whose land
                // is linked to the ground property, and properties linked to the ground directly.
                // The distinct removes duplicates within the query, but the list check is still
                // needed for properties added by earlier rows.
                query += "select proland.pro_code pro_code from proland inner join land_property_ground_property ";
                query += "on proland.proland_code = land_property_ground_property.land_property_code ";
                // Single quotes in the code are doubled so the value stays inside the SQL string
                // literal.
                query += "where ground_property_code = '" + detailRow["proground_code"].ToString().Replace("'", "''") + "'";
                query += " union ";
                query += "select pro_code from proproground where proground_code = '" + detailRow["proground_code"].ToString().Replace("'", "''") + "'";
                query += ")";
                // A ground lease can return several properties. Each new one raises
                // propertiesForContract.Count, and any count other than one turns off the
                // single-property fallbacks used later.
                var dt = HelpClasses.GetDataTable(query);
                foreach (DataRow drprocodes in dt.Rows)
                {
                    if (!propertiesForContract.Any(p => p.ProCode == drprocodes["pro_code"].ToString()))
                    {
                        var pcc = new PropertyCostCode();
                        pcc.ProCode = drprocodes["pro_code"].ToString();
                        GetCostCodesForProperty(ref pcc);
                        propertiesForContract.Add(pcc);
                    }
                }
            }


            // Areas are recorded independently of which property branch ran, de-duplicated with
            // Contains.
            if (detailRow["proland_code"].ToString().Length > 0 && !areasForContract.Contains(detailRow["proland_code"].ToString()))
                areasForContract.Add(detailRow["proland_code"].ToString());

            // The building branch also adds the building's own property. This can give the
            // contract a second property even when pro_code already added one.
            if (detailRow["probld_code"].ToString().Length > 0)
            {
                if (detailRow["probld_pro_code"].ToString().Length > 0)
                {
                    if (!propertiesForContract.Any(p => p.ProCode == detailRow["probld_pro_code"].ToString()))
                    {
                        var pcc = new PropertyCostCode();
                        pcc.ProCode = detailRow["probld_pro_code"].ToString();
                        GetCostCodesForProperty(ref pcc);
                        propertiesForContract.Add(pcc);
                    }
                }

                // Buildings are unique by ProBldCode. Each new building's main cost code is read
                // from probld once, when it is first seen.
                if (!buildingsForContract.Any(b => b.ProBldCode == detailRow["probld_code"].ToString()))
                {
                    var bcc = new BuildingCostCode();
                    bcc.ProBldCode = detailRow["probld_code"].ToString();
                    bcc.MainCostCode = HelpClasses.GetDBText("select building_cost_code from probld where probld_code = '" + detailRow["probld_code"].ToString().Replace("'", "''") + "'").ToString();
                    buildingsForContract.Add(bcc);
                }

            }
            else
            {
                // Create a flag to show that a property exists without any building, in which case we will not be able to assume that
                // if there is only one building it belongs to the contract.
                propertiesWithoutBuildingExists = true;
            }
        }

        /// <summary>
        /// Fills an invoice detail row from one lease detail row. When drnewlogdet is null, a new
        /// row is created, linked to its source and added to dtleaoutdet; otherwise the given row
        /// is overwritten in place. cost_invoice_p is rounded and sign-adjusted, and is written
        /// back through ref, so the caller sees the amount actually stored.
        /// </summary>
        private void InsertNewInvoiceDetail(DataRow rec_leasedet, bool b_generateinvoice, ref DataRow drnewlogdet, ref double cost_invoice_p, bool b_enkeltfaktura)
        {
            // When b_generateinvoice is false, ids come from the sequence with the "_prog" suffix,
            // so the two modes draw from separate sequences.
            string syssequence = "";
            if (!b_generateinvoice) syssequence = "_prog";

            if (drnewlogdet == null)
            {
                drnewlogdet = dtleaoutdet.NewRow();
                // With this flag set, the id stays 0 here instead of using up a sequence value.
                if (setLeaOutDetIdWhenSaving)
                {
                    drnewlogdet["leaoutdet_id"] = 0;
                }
                else
                {
                    drnewlogdet["leaoutdet_id"] = HelpClasses.NextSequenceId("leaoutdet" + syssequence + "__leaoutdet_id");
                }
                drnewlogdet["leaout_id"] = v_leaout_id;
                // The source link is the lowercased table name, plus the value of the column
                // "<table>_id". For example, a leasesub row stores type "leasesub" and the value
                // of leasesub_id, so the source table must have such a column.
                drnewlogdet["leasedet_type"] = rec_leasedet.Table.TableName.ToLower();
                drnewlogdet["leasedet_id"] = rec_leasedet[rec_leasedet.Table.TableName.ToLower() + "_id"];
                // The row is added to the table before its fields are filled, so every assignment
                // below changes a row that is already in dtleaoutdet.
                dtleaoutdet.Rows.Add(drnewlogdet);
            }

            // Forbered for å søke opp koder fra anleggsmiddelliste, objekt(info) eller kunde
            DataRow rec_to_look_in = null;


            // There should be an article code and lea add code.

            string lea_add = rec_leasedet["leaadd_id"].ToString();
            // lea_add_id stays 0 when the detail has no add type and the lease-type fallback does
            // not apply. GetAddTypeDetails then searches for id "0".
            int lea_add_id = 0;

            if (lea_add.Length == 0)
            {
                // The lease type's add type is used only when the detail has none, a lease header
                // row exists, and that header has a credit VAT code.
                if (dt_lealease != null && dt_lealease.Rows.Count > 0)
                {
                    if (dt_lealease.Rows[0]["credit_invvat_code"].ToString().Length > 0)
                    {
                        string lea_type = dt_lealease.Rows[0]["lea_type"].ToString();
                        if (!String.IsNullOrEmpty(lea_type))
                        {
                            lea_add_id = HelpClasses.GetDBInt("select leaadd_id from leatype where lea_type = '" + lea_type.Replace("'", "''") + "'");
                        }
                    }
                }
            }
            else
            {
                // A non-numeric leaadd_id makes Convert.ToInt32 throw a FormatException.
                lea_add_id = Convert.ToInt32(lea_add);
            }

            // addtypeRow may be null. Every later use of it checks for null first.
            DataRow addtypeRow = GetAddTypeDetails(lea_add_id.ToString());

            string description = "";
            if (addtypeRow != null)
                description = addtypeRow["description"].ToString();

            // Ordinary details get "<description> - <date_from> - <date_to>", with the dates in
            // the current culture's short date format. Single invoices get the add type
            // description alone.
            if (!b_enkeltfaktura)
                drnewlogdet["description"] = description + " - " + Convert.ToDateTime(rec_leasedet["date_from"]).ToShortDateString() + " - " + Convert.ToDateTime(rec_leasedet["date_to"]).ToShortDateString();
            else
                drnewlogdet["description"] = description;

            // Whether the source table has a pro_code column decides whether location fields are
            // copied and switches several code lookups below. Without the column, every location
            // field is set to null.
            bool leaseProFields = false;
            if (rec_leasedet.Table.Columns.Contains("pro_code"))
                leaseProFields = true;

            drnewlogdet["leaconcept_code"] = DBNull.Value;
            drnewlogdet["pro_code"] = leaseProFields ? rec_leasedet["pro_code"] : DBNull.Value;
            drnewlogdet["probld_code"] = leaseProFields ? rec_leasedet["probld_code"] : DBNull.Value;
            drnewlogdet["proland_code"] = leaseProFields ? rec_leasedet["proland_code"] : DBNull.Value;
            drnewlogdet["proground_code"] = leaseProFields ? rec_leasedet["proground_code"] : DBNull.Value;
            drnewlogdet["probldfloor_code"] = leaseProFields ? rec_leasedet["probldfloor_code"] : DBNull.Value;
            drnewlogdet["probldflat_code"] = leaseProFields ? rec_leasedet["probldflat_code"] : DBNull.Value;
            drnewlogdet["probldzone_code"] = leaseProFields ? rec_leasedet["probldzone_code"] : DBNull.Value;
            drnewlogdet["probldrom_code"] = leaseProFields ? rec_leasedet["probldrom_code"] : DBNull.Value;
            drnewlogdet["objinf_id"] = leaseProFields ? rec_leasedet["objinf_id"] : DBNull.Value;

            drnewlogdet["leaadd_id"] = lea_add_id;

            // Fast beskrivelse overstyrer
            if (rec_leasedet["description"].ToString().Length > 0)
            {
                // The detail text is the first non-empty of: the fixed description, the street
                // address, the rent object name, or the add type description.
                drnewlogdet["detaildescription"] = rec_leasedet["description"];
            }
            else if (rec_leasedet.Table.Columns.Contains("gateadresse") && rec_leasedet["gateadresse"].ToString().Length > 0)
            {
                drnewlogdet["detaildescription"] = rec_leasedet["gateadresse"];
            }
            else if (rec_leasedet.Table.Columns.Contains("rent_object_name") && rec_leasedet["rent_object_name"].ToString().Length > 0)
            {
                drnewlogdet["detaildescription"] = rec_leasedet["rent_object_name"];
            }
            else
            {
                drnewlogdet["detaildescription"] = description;
            }
            // A lone "/" counts as no value. For example, "Main St 1" with gnrbnr "12/34" becomes
            // "Main St 1(12/34)", with no space before the parenthesis.
            if (rec_leasedet.Table.Columns.Contains("gnrbnr") && rec_leasedet["gnrbnr"].ToString().Length > 0 && rec_leasedet["gnrbnr"].ToString() != "/")
            {
                drnewlogdet["detaildescription"] = drnewlogdet["detaildescription"] + "(" + rec_leasedet["gnrbnr"].ToString() + ")";
            }


            drnewlogdet["add_description"] = description;

            // Single invoices leave date_from and date_to unset on the output row.
            if (!b_enkeltfaktura)
            {
                drnewlogdet["date_from"] = rec_leasedet["date_from"];
                drnewlogdet["date_to"] = rec_leasedet["date_to"];
            }

            drnewlogdet["periodrule"] = rec_leasedet["periodrule"];
            if (rec_leasedet["periodrule"].ToString() == "J")
            {
                // Don't subdivide among periods; I periods_start and periods_number
                drnewlogdet["periods_start"] = rec_leasedet["date_from"];
                // Any other period rule leaves periods_start and periods_number unset.
                drnewlogdet["periods_number"] = GetPeriodsNumber(rec_leasedet);
            }

            // f_date_due is a class field. AddForLeaseAdd overwrites it from fakturadato for
            // single invoices, so the due date written here is whatever value was set last.
            drnewlogdet["date_due"] = f_date_due;
            // These four columns are optional in the source table and become null when missing,
            // while cost_month, cost_year and note must exist.
            drnewlogdet["num_units"] = rec_leasedet.Table.Columns.Contains("num_units") ? rec_leasedet["num_units"] : DBNull.Value;
            drnewlogdet["area"] = rec_leasedet.Table.Columns.Contains("area") ? rec_leasedet["area"] : DBNull.Value;
            drnewlogdet["cost_sq"] = rec_leasedet.Table.Columns.Contains("cost_sq") ? rec_leasedet["cost_sq"] : DBNull.Value;
            drnewlogdet["cost_unit"] = rec_leasedet.Table.Columns.Contains("cost_unit") ? rec_leasedet["cost_unit"] : DBNull.Value;
            drnewlogdet["cost_month"] = rec_leasedet["cost_month"];
            drnewlogdet["cost_year"] = rec_leasedet["cost_year"];

            // Subtractions (leasesub) are stored as negative amounts.
            if (rec_leasedet.Table.TableName.ToLower() == "leasesub" && cost_invoice_p > 0)
                cost_invoice_p = Math.Round(-cost_invoice_p);
            else
                cost_invoice_p = Math.Round(cost_invoice_p);

            // Math.Round uses round-half-to-even and whole units. For example, a leasesub amount
            // of 1234.5 becomes -1234 and 1235.5 becomes 1236. Only positive leasesub amounts are
            // negated; an amount that is already negative keeps its sign.
            drnewlogdet["det_amount"] = cost_invoice_p;
            drnewlogdet["det_amount_correction"] = DBNull.Value;
            drnewlogdet["det_corr_description"] = DBNull.Value;

            drnewlogdet["note"] = rec_leasedet["note"];

            // The order of these lookups matters. The organisation code feeds the activity and
            // cost lookups, and the activity code feeds the VAT lookup. rec_to_look_in is shared
            // by ref, so the first lookup that loads the article row lets the later ones reuse it.
            drnewlogdet["credit_ecoorg_code"] = GetEcoOrgCode(rec_leasedet, ref rec_to_look_in, addtypeRow, leaseProFields);
            drnewlogdet["credit_ecoact_code"] = GetEcoActCode(rec_leasedet, drnewlogdet["credit_ecoorg_code"].ToString(), ref rec_to_look_in, addtypeRow, leaseProFields);

            // Utbetaling til kunde kan hete noe annet
            drnewlogdet["ecocost_code"] = GetEcoCostCode(rec_leasedet, drnewlogdet["credit_ecoorg_code"].ToString(), ref rec_to_look_in, addtypeRow, leaseProFields);

            drnewlogdet["prosj_ref"] = rec_leasedet["prosj_ref"];

            // The service code does not depend on the organisation or activity, but it still
            // shares the cached article row.
            drnewlogdet["credit_ecoserv_code"] = GetEcoServCode(rec_leasedet, ref rec_to_look_in, addtypeRow, leaseProFields);
            drnewlogdet["credit_invvat_code"] = GetInvVatCode(rec_leasedet, drnewlogdet["credit_ecoact_code"].ToString(), ref rec_to_look_in, addtypeRow, leaseProFields);

            //If lookup finds the account code we look up correct vat pct,
            //otherwise we use null value.
            var invvatPct = GetInvvatPct(drnewlogdet["credit_invvat_code"].ToString());
            // A VAT code that is missing or unknown, or that has an empty percentage, leaves the
            // percentage null.
            drnewlogdet["credit_invvat_pct"] = invvatPct == null ? DBNull.Value : invvatPct;

            // Ikke i bruk til nå. Potensielt kan vi bruke dette til å "konvertere" mva-fakturaer til utbetalinger.
            drnewlogdet["debet_ecoorg_code"] = DBNull.Value;
            drnewlogdet["debet_ecoact_code"] = DBNull.Value;
            drnewlogdet["debet_invvat_code"] = DBNull.Value;
            drnewlogdet["debet_invvat_pct"] = DBNull.Value;
            drnewlogdet["debet_ecoserv_code"] = DBNull.Value;

            // Article er et koblingsfelt mellom aktivitetskoden og obj.informasjon
            drnewlogdet["article"] = GetArticleCode(rec_leasedet, addtypeRow, leaseProFields);

            drnewlogdet["incl_article"] = rec_leasedet["incl_article"];

            // Building cost code. When the detail names a building that is in the contract list,
            // that building's MainCostCode is used; a building not in the list gives nothing here.
            if (buildingsForContract != null && buildingsForContract.Count > 0)
            {
                if ( drnewlogdet["probld_code"].ToString().Length > 0 )
                {
                    var buildingCode = drnewlogdet["probld_code"].ToString();
                    if (buildingsForContract.Any(b => b.ProBldCode == buildingCode))
                    {
                        // The Any check just above guarantees First finds a match.
                        drnewlogdet["building_cost_code"] = buildingsForContract.Where(b => b.ProBldCode == buildingCode).First().MainCostCode;
                    }
                }
                else
                {
                    // Finn bygningskode om vi bare har ett bygg og/eller en eiendom
                    if (!leaseProFields && !this.propertiesWithoutBuildingExists)
                    {
                        // Guessing the building needs no location fields on the detail, no
                        // property without a building, exactly one building and no areas. For
                        // example, one building plus one area gives no guess, because the detail
                        // could belong to the area.
                        if (buildingsForContract.Count == 1)
                        {
                            if (areasForContract == null || areasForContract.Count == 0)
                            {
                                drnewlogdet["building_cost_code"] = buildingsForContract.First().MainCostCode;
                            }
                        }
                    }
                }
            }

            // If we still don't have building code, we fall back on areas and properties.
            if (drnewlogdet["building_cost_code"].ToString().Length == 0)
            {
                // If contract has proland on the contract do not look for a specific property
                if (drnewlogdet["proland_code"].ToString().Length > 0)
                {
                    // The area code itself, not a looked-up cost code, is stored as the building
                    // cost code.
                    drnewlogdet["building_cost_code"] = drnewlogdet["proland_code"];
                }
                else
                {
                    // The single-area fallback applies only when the detail has no location
                    // fields, the contract has exactly one area and no buildings.
                    if (!leaseProFields)
                    {
                        if (areasForContract != null && areasForContract.Count == 1)
                        {
                            if (buildingsForContract == null || buildingsForContract.Count == 0)
                                drnewlogdet["building_cost_code"] = areasForContract[0];
                        }
                    }
                }
            }

            // The property code, not a cost code, is stored. With zero properties, or more than
            // one, property_cost_code is left as it was.
            if (propertiesForContract != null && propertiesForContract.Count == 1)
            {
                drnewlogdet["property_cost_code"] = propertiesForContract.First().ProCode;
            }
        }

        /// <summary>
        /// Loads the whole leaaddtype table on the first call with a non-empty id and keeps it for
        /// later calls. Returns the first row whose leaadd_id matches, or null for an empty id or
        /// no match.
        /// </summary>
        private DataRow GetAddTypeDetails(string leaadd_id)
        {
            if (!String.IsNullOrEmpty(leaadd_id))
            {
                if (leaaddtypeTable == null)
                {
                    leaaddtypeTable = HelpClasses.GetDataTable("select * from leaaddtype");
                }

                if (leaaddtypeTable != null)
                {
                    DataRow[] foundAddTypes = leaaddtypeTable.Select("leaadd_id = '" + leaadd_id + "'");
                    if (foundAddTypes.Length > 0)
                    {
                        return foundAddTypes[0];
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// Same cached pattern for ecoarticle, matched on the article column. Returns the first
        /// match or null.
        /// </summary>
        private DataRow GetArticleDetails(string articleCode)
        {
            if (!String.IsNullOrEmpty(articleCode))
            {
                if (ecoarticleTable == null)
                {
                    ecoarticleTable = HelpClasses.GetDataTable("select * from ecoarticle");
                }

                if (ecoarticleTable != null)
                {
                    DataRow[] foundArticles = ecoarticleTable.Select("article = '" + articleCode + "'");
                    if (foundArticles.Length > 0)
                    {
                        return foundArticles[0];
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// Same cached pattern for ecoact, matched on ecoact_code.
        /// </summary>
        private DataRow GetEcoActDetails(string ecoactCode)
        {
            if (!String.IsNullOrEmpty(ecoactCode))
            {
                if (ecoactTable == null)
                {
                    ecoactTable = HelpClasses.GetDataTable("select * from ecoact");
                }

                if (ecoactTable != null)
                {
                    DataRow[] foundActs = ecoactTable.Select("ecoact_code = '" + ecoactCode + "'");
                    if (foundActs.Length > 0)
                    {
                        return foundActs[0];
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// Same cached pattern for ecoorg, matched on ecoorg_code. The activity and cost lookups
        /// use it with the organisation code already chosen.
        /// </summary>
        private DataRow GetEcoOrgDetails(string ecoorgCode)
        {
            if (!String.IsNullOrEmpty(ecoorgCode))
            {
                if (ecoorgTable == null)
                {
                    ecoorgTable = HelpClasses.GetDataTable("select * from ecoorg");
                }

                if (ecoorgTable != null)
                {
                    DataRow[] foundOrgs = ecoorgTable.Select("ecoorg_code = '" + ecoorgCode + "'");
                    if (foundOrgs.Length > 0)
                    {
                        return foundOrgs[0];
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// Returns the invvat_pct value of the first matching VAT row. Returns null when the code
        /// is empty, not found, or has an empty percentage, so the caller stores a database null.
        /// </summary>
        private Object GetInvvatPct(string invvatCode)
        {
            if (!String.IsNullOrEmpty(invvatCode))
            {
                if (invvatTable == null)
                {
                    invvatTable = HelpClasses.GetDataTable("select * from invvat");
                }

                if (invvatTable != null)
                {
                    DataRow[] foundInvvats = invvatTable.Select("invvat_code = '" + invvatCode + "'");
                    if (foundInvvats.Length > 0)
                    {
                        if (foundInvvats[0]["invvat_pct"].ToString().Length > 0)
                        {
                            return foundInvvats[0]["invvat_pct"];
                        }
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        /// VAT code order: the detail's own code (only for details without location fields), then
        /// the lease header, then the activity's VAT code, then the article's credit VAT code, then
        /// the add type's, otherwise "". The first three are chained, so a non-empty activity code
        /// without a VAT code still falls through to the article.
        /// </summary>
        private string GetInvVatCode(DataRow detailRecord, string ecoactCode, ref DataRow articleRow, DataRow addtypeRow, bool leaseProFields)
        {
            if (!leaseProFields && detailRecord["credit_invvat_code"].ToString().Length > 0)
            {
                return detailRecord["credit_invvat_code"].ToString();
            }
            else if (dt_lealease != null && dt_lealease.Rows.Count > 0 && dt_lealease.Rows[0]["credit_invvat_code"].ToString().Length > 0)
            {
                return dt_lealease.Rows[0]["credit_invvat_code"].ToString();
            }
            else if (ecoactCode.Length > 0)
            {
                var ecoactRow = GetEcoActDetails(ecoactCode);

                if (ecoactRow != null && ecoactRow["invvat_code"].ToString().Length > 0)
                {
                    return ecoactRow["invvat_code"].ToString();
                }
            }

            if (detailRecord["article"].ToString().Length > 0)
            {
                // The article row is loaded only if no earlier lookup for this detail has loaded
                // it. The caller's variable keeps it for the lookups that follow.
                if (articleRow == null)
                {
                    articleRow = GetArticleDetails(detailRecord["article"].ToString());
                }

                if (articleRow != null && articleRow["credit_invvat_code"].ToString().Length > 0)
                {
                    return articleRow["credit_invvat_code"].ToString();
                }
            }

            if (addtypeRow != null && addtypeRow["invvat_code"].ToString().Length > 0)
            {
                return addtypeRow["invvat_code"].ToString();
            }

            return "";
        }
        
        /// <summary>
        /// Cost code order: the detail's own code, then the article's credit cost code, then the
        /// add type's. Next come the location codes (most specific first, only when location fields
        /// exist), then the organisation's cost code, then the single property's code, otherwise
        /// "".
        /// </summary>
        private string GetEcoCostCode(DataRow detailRecord, string ecoorgCode, ref DataRow articleRow, DataRow addtypeRow, bool leaseProFields)
        {
            // Never from log details
            if (detailRecord["ecocost_code"].ToString().Length > 0)
            {
                return detailRecord["ecocost_code"].ToString();
            }
            else if (detailRecord["article"].ToString().Length > 0)
            {
                if (articleRow == null)
                {
                    articleRow = GetArticleDetails(detailRecord["article"].ToString());
                }

                if (articleRow != null && articleRow["credit_ecocost_code"].ToString().Length > 0)
                {
                    return articleRow["credit_ecocost_code"].ToString();
                }
            }

            if (addtypeRow != null && addtypeRow["ecocost_code"].ToString().Length > 0)
            {
                return addtypeRow["ecocost_code"].ToString();
            }

            if (leaseProFields)
            {
                // The order runs land, ground, flat, building, property. The first non-empty code
                // wins even if a broader level also has one.
                if (detailRecord["proland_ecocost_code"].ToString().Length > 0)
                {
                    return detailRecord["proland_ecocost_code"].ToString();
                }
                else if (detailRecord["proground_ecocost_code"].ToString().Length > 0)
                {
                    return detailRecord["proground_ecocost_code"].ToString();
                }
                else if (detailRecord["probldflat_ecocost_code"].ToString().Length > 0)
                {
                    return detailRecord["probldflat_ecocost_code"].ToString();
                }
                else if (detailRecord["probld_ecocost_code"].ToString().Length > 0)
                {
                    return detailRecord["probld_ecocost_code"].ToString();
                }
                else if (detailRecord["pro_ecocost_code"].ToString().Length > 0)
                {
                    return detailRecord["pro_ecocost_code"].ToString();
                }
            }


            // ecoorgCode is the organisation code already resolved for this detail, so a change in
            // the organisation order also changes this result.
            if (ecoorgCode.Length > 0)
            {
                var orgRow = GetEcoOrgDetails(ecoorgCode);

                if (orgRow != null && orgRow["ecocost_code"].ToString().Length > 0)
                {
                    return orgRow["ecocost_code"].ToString();
                }
            }

            // The property fallback applies only when the contract has exactly one collected
            // property and that property has a non-empty code.
            if (propertiesForContract != null && propertiesForContract.Count == 1)
            {
                if (!string.IsNullOrEmpty(propertiesForContract.First().EcoCostCode))
                    return propertiesForContract.First().EcoCostCode;
            }
            
            return "";
        }
        
        /// <summary>
        /// Service code order: the detail's code (only without location fields), then the article,
        /// then the add type. Next come land, flat, building, property and property group codes
        /// when location fields exist, then the single property's code, otherwise "". Ground has no
        /// level here.
        /// </summary>
        private string GetEcoServCode(DataRow detailRecord, ref DataRow articleRow, DataRow addtypeRow, bool leaseProFields)
        {
            // Never from log details otherwise invoice split on different services
            if (!leaseProFields && detailRecord["ecoserv_code"].ToString().Length > 0)
            {
                return detailRecord["ecoserv_code"].ToString();
            }
            else if (detailRecord["article"].ToString().Length > 0)
            {
                if (articleRow == null)
                {
                    articleRow = GetArticleDetails(detailRecord["article"].ToString());
                }

                if (articleRow != null && articleRow["credit_ecoserv_code"].ToString().Length > 0)
                {
                    return articleRow["credit_ecoserv_code"].ToString();
                }
            }

            if (addtypeRow != null && addtypeRow["ecoserv_code"].ToString().Length > 0)
            {
                return addtypeRow["ecoserv_code"].ToString();
            }

            if (leaseProFields)
            {
                if (detailRecord["proland_ecoserv_code"].ToString().Length > 0)
                {
                    return detailRecord["proland_ecoserv_code"].ToString();
                }
                else if (detailRecord["probldflat_ecoserv_code"].ToString().Length > 0)
                {
                    return detailRecord["probldflat_ecoserv_code"].ToString();
                }
                else if (detailRecord["probld_ecoserv_code"].ToString().Length > 0)
                {
                    return detailRecord["probld_ecoserv_code"].ToString();
                }
                else if (detailRecord["pro_ecoserv_code"].ToString().Length > 0)
                {
                    return detailRecord["pro_ecoserv_code"].ToString();
                }
                else if (detailRecord["progroup_ecoserv_code"].ToString().Length > 0)
                {
                    return detailRecord["progroup_ecoserv_code"].ToString();
                }
            }

            if (propertiesForContract != null && propertiesForContract.Count == 1)
            {
                if (!String.IsNullOrEmpty(propertiesForContract.First().EcoServCode))
                    return propertiesForContract.First().EcoServCode;
            }

            return "";
        }
        
        /// <summary>
        /// Organisation code order: the detail's code (only without location fields), then the
        /// article, then the add type. Next come the ground, building and property codes when
        /// location fields exist, then the single property's code, otherwise "". Land and flat are
        /// not consulted.
        /// </summary>
        private string GetEcoOrgCode(DataRow detailRecord, ref DataRow articleRow, DataRow addtypeRow, bool leaseProFields)
        {
            // Never from log details
            if (!leaseProFields && detailRecord["ecoorg_code"].ToString().Length > 0)
            {
                return detailRecord["ecoorg_code"].ToString();
            }
            else if (detailRecord["article"].ToString().Length > 0)
            {
                if (articleRow == null)
                {
                    articleRow = GetArticleDetails(detailRecord["article"].ToString());
                }

                if (articleRow != null && articleRow["credit_ecoorg_code"].ToString().Length > 0)
                {
                    return articleRow["credit_ecoorg_code"].ToString();
                }
            }

            if (addtypeRow != null && addtypeRow["ecoorg_code"].ToString().Length > 0)
            {
                return addtypeRow["ecoorg_code"].ToString();
            }

            if (leaseProFields)
            {
                if (detailRecord["proground_ecoorg_code"].ToString().Length > 0)
                {
                    return detailRecord["proground_ecoorg_code"].ToString();
                }
                else if (detailRecord["probld_ecoorg_code"].ToString().Length > 0)
                {
                    return detailRecord["probld_ecoorg_code"].ToString();
                }
                else if (detailRecord["pro_ecoorg_code"].ToString().Length > 0)
                {
                    return detailRecord["pro_ecoorg_code"].ToString();
                }
            }

            if (propertiesForContract != null && propertiesForContract.Count == 1)
            {
                if ( !String.IsNullOrEmpty(propertiesForContract.First().EcoOrgCode))
                    return propertiesForContract.First().EcoOrgCode;
            }
                
            return "";
        }
        
        /// <summary>
        /// Activity code order: the detail's credit code, then the lease header's, then the
        /// article's, then the add type's. The organisation's activity code is tried only when the
        /// add type is missing or has no activity code; otherwise the result is "".
        /// </summary>
        private string GetEcoActCode(DataRow detailRecord, string ecoorgCode, ref DataRow articleRow, DataRow addtypeRow, bool leaseProFields)
        {
            if (detailRecord["credit_ecoact_code"].ToString().Length > 0)
            {
                return detailRecord["credit_ecoact_code"].ToString();
            }
            else if (dt_lealease != null && dt_lealease.Rows.Count > 0 && dt_lealease.Rows[0]["credit_ecoact_code"].ToString().Length > 0)
            {
                return dt_lealease.Rows[0]["credit_ecoact_code"].ToString();
            }
            else if (detailRecord["article"].ToString().Length > 0)
            {
                if (articleRow == null)
                {
                    articleRow = GetArticleDetails(detailRecord["article"].ToString());
                }

                if (articleRow != null && articleRow["credit_ecoact_code"].ToString().Length > 0)
                {
                    return articleRow["credit_ecoact_code"].ToString();
                }
            }

            if (addtypeRow != null && addtypeRow["ecoact_code"].ToString().Length > 0)
            {
                return addtypeRow["ecoact_code"].ToString();
            }
            else if (ecoorgCode.Length > 0)
            {
                var ecorgRow = GetEcoOrgDetails(ecoorgCode);

                if (ecorgRow != null && ecorgRow["ecoact_code"].ToString().Length > 0)
                {
                    return ecorgRow["ecoact_code"].ToString();
                }
            }

            return "";
        }
        
        /// <summary>
        /// Article order: the detail's own article, then the add type's article, then the land,
        /// flat, building, property and property group articles when location fields exist,
        /// otherwise "". No table lookup is involved.
        /// </summary>
        private string GetArticleCode(DataRow detailRecord, DataRow addtypeRow, bool leaseProFields)
        {
            // Never from log details!!! Lookup is enough
            if (detailRecord["article"].ToString().Length > 0)
            {
                return detailRecord["article"].ToString();
            }
            else if (addtypeRow != null && addtypeRow["article"].ToString().Length > 0)
            {
                return addtypeRow["article"].ToString();
            }
            else if (leaseProFields && detailRecord["proland_article"].ToString().Length > 0)
            {
                return detailRecord["proland_article"].ToString();
            }
            else if (leaseProFields && detailRecord["probldflat_article"].ToString().Length > 0)
            {
                return detailRecord["probldflat_article"].ToString();
            }
            else if (leaseProFields && detailRecord["probld_article"].ToString().Length > 0)
            {
                return detailRecord["probld_article"].ToString();
            }
            else if (leaseProFields && detailRecord["pro_article"].ToString().Length > 0)
            {
                return detailRecord["pro_article"].ToString();
            }
            else if (leaseProFields && detailRecord["progroup_article"].ToString().Length > 0)
            {
                return detailRecord["progroup_article"].ToString();
            }

            return "";
        }
        
        /// <summary>
        /// Adds an output detail for every dt_leasepro row whose pay_flag is "-1" and returns the
        /// sum of the amounts InsertDetailOut reports. Rows are validated only when an invoice is
        /// being generated; otherwise every flagged row is included.
        /// </summary>
        private double AddForLeasePro(bool b_generateinvoice)
        {
            double total = 0.0;

            // Get details for calculating values
            foreach (DataRow detailRow in dt_leasepro.Rows)
            {
                // pay_flag is compared as text, so only the exact string "-1" counts.
                if (detailRow["pay_flag"].ToString() == "-1")
                {
                    string checkDetailRes = "OK";
                    if (b_generateinvoice)
                        checkDetailRes = CheckValidDetailData(detailRow, false);

                    if (checkDetailRes == "OK")
                    {

                        double v_cost_invoice = 0.0;
                        string v_detail_cost = FindDetailCostPro(detailRow, ref v_cost_invoice);

                        total += InsertDetailOut(detailRow, v_cost_invoice, v_detail_cost, b_generateinvoice, false);
                    }
                    else if (!errormessage.Contains(checkDetailRes))
                    {
                        // Error text is put in front of errormessage with "; ". A message already
                        // contained anywhere in errormessage, even inside a longer one, is not
                        // added again.
                        errormessage = checkDetailRes + "; " + errormessage;
                    }
                }
            }

            return total;
        }
        
        /// <summary>
        /// Chooses the price basis in the order year, month, area and returns its letter "Y", "M"
        /// or "A". For example, cost_sq 150 and an invoiceable area of 200 give a cost of 30000 and
        /// "A".
        /// </summary>
        private string FindDetailCostPro(DataRow rec_leasepro, ref double e_cost_invoice)
        {
            string v_detail_cost = "";

            if (rec_leasepro["cost_year"].ToString().Length > 0)
            {
                // Year
                e_cost_invoice = Convert.ToDouble(rec_leasepro["cost_year"]);
                v_detail_cost = "Y";
            }
            else if (rec_leasepro["cost_month"].ToString().Length > 0)
            {
                // Month
                e_cost_invoice = Convert.ToDouble(rec_leasepro["cost_month"]);
                v_detail_cost = "M";
            }
            else if (rec_leasepro["cost_sq"].ToString().Length > 0)
            {
                // Find totalt area that are priced with the unit price
                double totalArea = InvoiceCalculations.GetInvoiceableAreaForLeaseObject(rec_leasepro);

                e_cost_invoice = Convert.ToDouble(rec_leasepro["cost_sq"]) * totalArea;
                v_detail_cost = "A";
            }
            else 
            {
                // With no price column filled, the cost is 0 and the returned basis is "".
                e_cost_invoice = 0;
            }

            return v_detail_cost;
        }

        /// <summary>
        /// Adds output details for the given rows and returns their total, with leasesub totals
        /// turned negative. dt_switchdet and switch_ind are created fresh for each row, so price
        /// lookup state never carries over from one row to the next.
        /// </summary>
        private double AddForLeaseAdd(DataRow[] drows, string tableName, bool b_generateinvoice, bool b_enkeltfaktura)
        {
            double total = 0;

            foreach (DataRow detailRow in drows)
            {
                // Skulle egentlig ikke komme med de enkeltfaktura-avtalene som er feilregistrert her, men for ikke å miste 
                // registreringer legges disse til
                if ((detailRow["enkeltfaktura"].ToString() != "E") | b_enkeltfaktura)
                {
                    // Rows marked "E" are skipped unless single-invoice mode is on; in that mode
                    // every row is processed. The non-short-circuit | gives the same result as ||
                    // here.
                    bool b_find_next_pricerec = false;
                    DataTable dt_switchdet = null;
                    int switch_ind = 0;

                    string checkDetailRes = "OK";
                    if (b_generateinvoice)
                        checkDetailRes = CheckValidDetailData(detailRow, b_enkeltfaktura);

                    if (checkDetailRes == "OK")
                    {
                        // While pricerecord is not found
                        double e_cost_invoice = 0.0;
                        string e_cost_cat = "";

                        // Må sjekke verdier før utregning av kostnad. Spesielt beløp og evt fakturadato overstyrer andre verdier
                        while (b_find_next_pricerec == false)
                        {
                            // In single-invoice mode the loop runs once. Without an enkeltbelop
                            // the amount stays 0 and the basis "". In ordinary mode the loop
                            // repeats until FindDetailCostAddAndSub sets the found flag, carrying
                            // its state in the ref variables.
                            if (b_enkeltfaktura)
                            {
                                b_find_next_pricerec = true;

                                if (detailRow["enkeltbelop"].ToString().Length > 0)
                                {
                                    e_cost_invoice = Convert.ToDouble(detailRow["enkeltbelop"]);
                                    e_cost_cat = "M";
                                }

                                if (detailRow["fakturadato"].ToString().Length > 0)
                                {
                                    // This overwrites the shared due date, which then applies to
                                    // this row and to any later row that has no fakturadato.
                                    f_date_due = Convert.ToDateTime(detailRow["fakturadato"]);
                                }
                            }
                            else
                            {
                                FindDetailCostAddAndSub(detailRow, ref b_find_next_pricerec, ref dt_switchdet, ref switch_ind, ref e_cost_invoice, ref e_cost_cat);
                            }

                        }

                        total += InsertDetailOut(detailRow, e_cost_invoice, e_cost_cat, b_generateinvoice, b_enkeltfaktura);
                    }
                    else if (!errormessage.Contains(checkDetailRes))
                    {
                        errormessage = checkDetailRes + "; " + errormessage;
                    }
                }
            }

            // Only a positive leasesub total is negated, for example 500 becomes -500. A total
            // that is already negative is returned unchanged.
            if (tableName.ToLower() == "leasesub" && total > 0)
            {
                return -total;
            }

            return total;
        }
        #endregion
    }
}
