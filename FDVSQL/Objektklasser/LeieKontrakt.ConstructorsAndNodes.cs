/*
 * Builds and edits one lease contract held in the inherited ds_object DataSet, and builds the tree
 * nodes that group contracts by status and type. The node-taking constructor either creates one
 * new lealease row or loads an existing contract through GetData. A new row is seeded from
 * start-up parameters and from the clicked node: a status, invoice-type or type node sets those
 * codes, and a property-side node also adds a leasepro row. The cost, paragraph and lookup helpers
 * then fill columns of rows in that DataSet from database lookups. RootNodes calls OneRootNode,
 * which calls DetailNodes and, for one CustomerID, DetailNodesVALVIZA, so the status/type tree and
 * every node's SQL filter are built in one pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL.Objektklasser
{
    public partial class LeieKontrakt : cObject
    {
        /// <summary>
        /// Query for the additional costs of one contract, with localised labels and computed
        /// display columns. The {COSTFLAG}, {ENK} and {lealease_id} placeholders are not filled
        /// here, so whatever runs it must replace them first. The three CASE columns take
        /// cost_unit, then cost_year, then cost_month. For example, cost_unit null, cost_year 1200
        /// and cost_month 100 give costsforunit 1200, the YEARLY text and costunittype 'Y'. A null
        /// enkeltfaktura counts as 'F'. The label texts are looked up once, when the instance is
        /// created.
        /// </summary>
        private string s_leaseaddsql = "select leaseadd.*, '" + cJTApplicationText.GetUserMessage("TILLEGGSKOSTNADER")
          + "' as cost_cat, leaaddtype.description as cost_type, {COSTFLAG} as cost_flag, "
          + "case when leaseadd.cost_unit is not null then leaseadd.cost_unit when leaseadd.cost_year is not null then leaseadd.cost_year when leaseadd.cost_month is not null then leaseadd.cost_month end costsforunit, "
          + "case when leaseadd.cost_unit is not null then leaseadd.unit_description when leaseadd.cost_year is not null then '" + cJTApplicationText.GetUserMessage("YEARLY") + "' when leaseadd.cost_month is not null then '" + cJTApplicationText.GetUserMessage("MONTHLY") + "' end costunit, "
          + "case when leaseadd.cost_unit is not null then 'U' when leaseadd.cost_year is not null then 'Y' when leaseadd.cost_month is not null then 'M' end costunittype, "
          + "(select pro.pro_code || ' - ' ||  pro.name from pro where pro.pro_code = get_property_for_contract(leaseadd.lealease_id)) property_name, "
          + "leacodes_util.get_ecoorg_code(leaseadd.ecoorg_code, leaseadd.leaadd_id, leaseadd.article, null, null, get_property_for_contract(leaseadd.lealease_id), 'CN') ecoorg_name, "
          + "leacodes_util.get_ecoact_code(leaseadd.credit_ecoact_code, leaseadd.leaadd_id, leaseadd.article, leaseadd.ecoorg_code, null, null, get_property_for_contract(leaseadd.lealease_id), 'CN') ecoact_name, "
          + "leacodes_util.get_ecoserv_code(leaseadd.ecoserv_code, leaseadd.leaadd_id, leaseadd.article, null, null, null, get_property_for_contract(leaseadd.lealease_id), 'CN') ecoserv_name, "
          + "leacodes_util.get_ecocost_code(leaseadd.ecocost_code, leaseadd.leaadd_id, leaseadd.article, null, null, null, null, get_property_for_contract(leaseadd.lealease_id), 'CN') ecocost_name, "
          + "(select t112dok_prosjekt.prosj_ref || ' - ' || t112dok_prosjekt.prosj_navn from t112dok_prosjekt where t112dok_prosjekt.prosj_ref = leaseadd.prosj_ref) project_name "
          + "from leaseadd, lealease, leaaddtype where " + isyDBC.isyNvl("enkeltfaktura", "'F'") + " = '{ENK}' and leaseadd.leaadd_id = leaaddtype.leaadd_id and leaseadd.lealease_id = lealease.lealease_id and leaseadd.lealease_id = {lealease_id}";

        /// <summary>
        /// Lists exactly the twelve aliases that s_leaseaddsql computes, which are not columns of
        /// leaseadd itself. A computed column added to that query needs its alias added here as
        /// well, so the two stay in step.
        /// </summary>
        private List<string> leaseadd_nodbfields = new List<string>() { "cost_cat", "cost_type", "cost_flag", "costsforunit", "costunit", "costunittype", "property_name",
      "ecoorg_name", "ecoact_name", "ecoserv_name", "ecocost_name", "project_name" };
        public bool UpdateAarsPris = true;

        // event New kommer fra Tre klassen
        // event Edit kommer fra Kontrollkortet
        //
        // Sette inn et nytt Leie kontrakt Objekt

        /// <summary>
        /// Konstruktør
        /// </summary>
        public LeieKontrakt(cNodeType jtnode, String sevent)
        {
            // Set before the privilege check below, so the module name is in place when that
            // base-class check runs.
            neededmodulepriv = "UTLEIE";
            // Only DatabaseException is caught, and it is shown to the user. Any other exception
            // leaves the constructor.
            try
            {
                IsDummy = false;
                // Must run before any ds_object.Tables access below, because the lealease and
                // leasepro tables come from it.
                CreateDataSet();
                // Any event starting with "New" creates a contract. Any other event with a node
                // loads the contract whose code is the node's NodeCode. A non-New event with a
                // null node loads nothing.
                if (sevent.StartsWith("New"))
                    // Sjekke om vi har lov til  å insert i denne modulen, metoden finnes i basisklassen
                    // for alle knyttet til ObjectCategory LEALEASE
                {
                    // "OK" means insert is allowed. Any other text is thrown as a
                    // DatabaseException, and the catch at the end shows it to the user.
                    string s_priv = CheckPrivilegies("Insert");
                    if (s_priv != "OK")
                    {
                        // Vi har ikke rett til å insert, derfor kast en excption med beskjed til bruker
                        throw new DatabaseException(s_priv);
                    }
                    else
                    {
                        // The new row is filled with defaults before it is added to the table at
                        // the Rows.Add call further down.
                        DataRow dr = ds_object.Tables["lealease"].NewRow();
                        int defaultYears;
                        // Status and type defaults apply only when AUT_LEALEASEIDENT is set. A
                        // null or empty parameter leaves the column as it is. Later branches for
                        // status, type or invoice-type nodes overwrite these defaults.
                        if (cStartData.GetJTParameterBool("AUT_LEALEASEIDENT"))
                        {
                            string default_value = cStartData.GetJTParameter("LEA_STATUS_DEFAULT");
                            if (default_value != null && default_value.Length > 0)
                                dr["lea_status"] = default_value;

                            default_value = cStartData.GetJTParameter("LEA_TYPE_DEFAULT");
                            if (default_value != null && default_value.Length > 0)
                                dr["lea_type"] = default_value;
                        }
                        // min() picks the lowest company code, so a database with several
                        // companies always starts a new contract on the first code.
                        dr["ecocompany_code"] = HelpClasses.GetDBText("select min(ecocompany_code) from ecocompany");
                        // Both columns are set only when the parameter parses as an int. For
                        // example, "5" gives sch_mrent_repeat "5" and next_mrent_date five years
                        // from now. "abc" or blank skips both.
                        if (!String.IsNullOrWhiteSpace(cStartData.GetJTParameter("CommonRentLevelRegulationPeriod"))
                            && int.TryParse(cStartData.GetJTParameter("CommonRentLevelRegulationPeriod"), out defaultYears))
                        {
                            dr["sch_mrent_repeat"] = cStartData.GetJTParameter("CommonRentLevelRegulationPeriod");
                            dr["next_mrent_date"] = DateTime.Now.AddYears(defaultYears);
                        }
                        // The table is expected to be empty after CreateDataSet, so this row
                        // becomes Rows[0], which all the tree-based assignments below write to.
                        ds_object.Tables["lealease"].Rows.Add(dr);
                        if (jtnode != null)
                        {
                            // A non-blank NodeProperty1 on the clicked node is copied into
                            // main_lealease_id of the new contract.
                            if (!String.IsNullOrWhiteSpace(jtnode.NodeProperty1))
                            {
                                ds_object.Tables["lealease"].Rows[0]["main_lealease_id"] = jtnode.NodeProperty1;
                                ds_object.Tables["lealease"].Rows[0].EndEdit();
                            }
                            // In each of the three category branches, the node's own code goes to
                            // its column, and a parent of one of the other two categories supplies
                            // that column too. For example, LEASTATUS node "A" under LEATYPE "X"
                            // gives lea_status "A" and lea_type "X". StartsWith lets categories
                            // with a suffix match as well.
                            if (jtnode.ObjectCategory.StartsWith("LEASTATUS"))
                            {
                                if (jtnode.ParentCategory != null && jtnode.ParentCategory.StartsWith("LEATYPE"))
                                {
                                    ds_object.Tables["lealease"].Rows[0]["lea_type"] = jtnode.ParentNodeCode;
                                    // Only a status node under a type node looks one level further
                                    // up. If the root is an invoice-type node, all three codes are
                                    // set.
                                    if (jtnode.RootNode != null
                                        && jtnode.RootNode.ObjectCategory != null && jtnode.RootNode.ObjectCategory == "LEAINVTYPE"
                                        && jtnode.RootNode.NodeCode != null)
                                    { ds_object.Tables["lealease"].Rows[0]["leainv_type"] = jtnode.RootNode.NodeCode; }
                                }
                                else if (jtnode.ParentCategory != null && jtnode.ParentCategory.StartsWith("LEAINVTYPE"))
                                {
                                    ds_object.Tables["lealease"].Rows[0]["leainv_type"] = jtnode.ParentNodeCode;
                                }
                                ds_object.Tables["lealease"].Rows[0]["lea_status"] = jtnode.NodeCode;
                                ds_object.Tables["lealease"].Rows[0].EndEdit();
                            }
                            else if (jtnode.ObjectCategory.StartsWith("LEAINVTYPE"))
                            {
                                if (jtnode.ParentCategory != null && jtnode.ParentCategory.StartsWith("LEATYPE"))
                                {
                                    ds_object.Tables["lealease"].Rows[0]["lea_type"] = jtnode.ParentNodeCode;
                                }
                                else if (jtnode.ParentCategory != null && jtnode.ParentCategory.StartsWith("LEASTATUS"))
                                {
                                    ds_object.Tables["lealease"].Rows[0]["lea_status"] = jtnode.ParentNodeCode;
                                }
                                ds_object.Tables["lealease"].Rows[0]["leainv_type"] = jtnode.NodeCode;
                                ds_object.Tables["lealease"].Rows[0].EndEdit();
                            }
                            else if (jtnode.ObjectCategory.StartsWith("LEATYPE"))
                            {
                                if (jtnode.ParentCategory != null && jtnode.ParentCategory.StartsWith("LEASTATUS"))
                                {
                                    ds_object.Tables["lealease"].Rows[0]["lea_status"] = jtnode.ParentNodeCode;
                                }
                                else if (jtnode.ParentCategory != null && jtnode.ParentCategory.StartsWith("LEAINVTYPE"))
                                {
                                    ds_object.Tables["lealease"].Rows[0]["leainv_type"] = jtnode.ParentNodeCode;
                                }
                                ds_object.Tables["lealease"].Rows[0]["lea_type"] = jtnode.NodeCode;
                                ds_object.Tables["lealease"].Rows[0].EndEdit();
                            }
                            else if (jtnode.ObjectCategory.StartsWith("PRO") || jtnode.ObjectCategory.StartsWith("UTEANL"))
                            {
                                DataRow newrow = ds_object.Tables["leasepro"].NewRow();
                                this.SetLeaAddInfo(newrow);
                                if (jtnode.ObjectCategory == "PRO")
                                { newrow["pro_code"] = jtnode.NodeCode; }
                                else if (jtnode.ObjectCategory == "PROBLD")
                                { newrow["probld_code"] = jtnode.NodeCode; }
                                else if (jtnode.ObjectCategory == "PROGROUND")
                                { newrow["proground_code"] = jtnode.NodeCode; }
                                else if (jtnode.ObjectCategory == "PROLAND" || jtnode.ObjectCategory == "UTEANL")
                                {
                                    // Land and UTEANL nodes carry a proland code, so the owning
                                    // property is looked up through proland.
                                    newrow["proland_code"] = jtnode.NodeCode;
                                    string procode = HelpClasses.GetDBText("select pro_code from proland where proland_code = '" + EscapeSql(jtnode.NodeCode) + "'").ToString();
                                    newrow["pro_code"] = procode;
                                }
                                else if (jtnode.ObjectCategory == "PROBLDFLAT")
                                {
                                    string probldCode = "";
                                    string probldflatCode = "";
                                    // NodeCode holds the building code and the flat code together,
                                    // and SplitProCode separates them into the two out values. The
                                    // property is then found through the building. The floor, zone
                                    // and room branches below follow the same pattern.
                                    cFunctions.SplitProCode(jtnode.NodeCode, out probldCode, out probldflatCode);
                                    newrow["probld_code"] = probldCode;
                                    newrow["probldflat_code"] = probldflatCode;
                                    string procode = HelpClasses.GetDBText("select pro_code from probld where probld_code = '" + EscapeSql(probldCode) + "'").ToString();
                                    newrow["pro_code"] = procode;
                                }
                                else if (jtnode.ObjectCategory == "PROBLDFLOOR")
                                {
                                    string probldCode = "";
                                    string probldfloorCode = "";
                                    cFunctions.SplitProCode(jtnode.NodeCode, out probldCode, out probldfloorCode);
                                    newrow["probld_code"] = probldCode;
                                    newrow["probldfloor_code"] = probldfloorCode;
                                    string procode = HelpClasses.GetDBText("select pro_code from probld where probld_code = '" + EscapeSql(probldCode) + "'").ToString();
                                    newrow["pro_code"] = procode;
                                }
                                else if (jtnode.ObjectCategory == "PROBLDZONE")
                                {
                                    string probldCode = "";
                                    string probldzoneCode = "";
                                    cFunctions.SplitProCode(jtnode.NodeCode, out probldCode, out probldzoneCode);
                                    newrow["probld_code"] = probldCode;
                                    newrow["probldzone_code"] = probldzoneCode;
                                    string procode = HelpClasses.GetDBText("select pro_code from probld where probld_code = '" + EscapeSql(probldCode) + "'").ToString();
                                    newrow["pro_code"] = procode;
                                }
                                else if (jtnode.ObjectCategory == "PROBLDROM")
                                {
                                    string probldCode = "";
                                    string probldromCode = "";
                                    cFunctions.SplitProCode(jtnode.NodeCode, out probldCode, out probldromCode);
                                    newrow["probld_code"] = probldCode;
                                    newrow["probldrom_code"] = probldromCode;
                                    // One query gives both the property and the floor of the room.
                                    // Exactly one match fills both. No match or several matches
                                    // fall back to the building's property and leave
                                    // probldfloor_code unset.
                                    DataTable dtroom = HelpClasses.GetDataTable(string.Format("select b.pro_code, r.probldfloor_code from probldrom r inner join probld b on r.probld_code = b.probld_code where r.probld_code = '{0}' and r.probldrom_code = '{1}'", EscapeSql(probldCode), EscapeSql(probldromCode)));
                                    if (dtroom.Rows.Count == 1)
                                    {
                                        newrow["pro_code"] = dtroom.Rows[0]["pro_code"].ToString();
                                        newrow["probldfloor_code"] = dtroom.Rows[0]["probldfloor_code"].ToString();
                                    }
                                    else
                                    {
                                        string procode = HelpClasses.GetDBText("select pro_code from probld where probld_code = '" + EscapeSql(probldCode) + "'").ToString();
                                        newrow["pro_code"] = procode;
                                    }
                                }
                                // FindLeaseProArea receives the finished row, so it runs after
                                // every code column above has been filled.
                                newrow["rent_object_name"] = jtnode.NodeName;
                                newrow["pay_flag"] = -1;
                                newrow["proobject_area"] = InvoiceCalculations.FindLeaseProArea(newrow);
                                ds_object.Tables["leasepro"].Rows.Add(newrow);
                            }
                        }
                    }
                }
                else if (jtnode != null)
                    //Sette inn eksisterende objekt i tabeller
                {
                    // GetData finnes i ObjectClass (basisklassen)
                    GetData(jtnode.NodeCode);
                }
            }
            catch (DatabaseException d)
            {
                // The exception is not rethrown. After a refused privilege the object still
                // exists, but its lealease table holds no row.
                cUserMessage.ShowMessage(d.DatabaseMessage);
            }
        }

        /// <summary>
        /// A window's New (cForm.NewRecord) asks for the new row: the constructor made it (event
        /// New), on the node's rental object, so nothing is added here.
        /// </summary>
        public override void NewObject(string sParent, string scat, cNodeType call_node)
        {
        }

        /// <summary>
        /// Creates an empty contract object: it adds no row, runs no privilege check and does not
        /// set neededmodulepriv. Unlike the other constructor, it sets ObjectCategory and
        /// activeconn itself.
        /// </summary>
        public LeieKontrakt()
        {
            CreateDataSet();
            ObjectCategory = "LEALEASE";
            activeconn = ActiveDatabase.DatabaseHandler;
            IsDummy = false;
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal or a
        /// DataTable.Select filter. For example, O'Neil becomes O''Neil. Null stays null, and
        /// string concatenation then turns it into an empty literal ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Fills the display columns of a cost row, so the row's table must carry the computed
        /// columns such as cost_type, costsforunit and costunit. leaadd_id is placed unquoted into
        /// the query, as a number.
        /// </summary>
        public void UpdateCostTables(DataRow dr)
        {
            dr["cost_type"] = HelpClasses.GetDBText("select description from leaaddtype where leaadd_id = " + dr["leaadd_id"].ToString());
            // DBNull.ToString() is empty, so a missing date falls back to the contract's
            // rent_start_date or expiration_date. This needs the lealease row at Rows[0].
            dr["date_from"] = dr["date_from"].ToString().Length > 0 ? dr["date_from"] : ds_object.Tables["lealease"].Rows[0]["rent_start_date"];
            dr["date_to"] = dr["date_to"].ToString().Length > 0 ? dr["date_to"] : ds_object.Tables["lealease"].Rows[0]["expiration_date"];
            dr["num_units"] = dr["num_units"];
            dr["unit_description"] = dr["unit_description"];
            // Same precedence as the SQL CASE: unit, then year, then month. For example, empty
            // cost_unit and cost_year 500 give 500 with the YEARLY text. When all three are empty,
            // costsforunit gets the empty cost_month and costunit gets the MONTHLY text.
            dr["costsforunit"] = dr["cost_unit"].ToString().Length > 0 ? dr["cost_unit"] : dr["cost_year"].ToString().Length > 0 ? dr["cost_year"] : dr["cost_month"];
            dr["costunit"] = dr["cost_unit"].ToString().Length > 0 ? cJTApplicationText.GetUserMessage("M2") : dr["cost_year"].ToString().Length > 0 ? cJTApplicationText.GetUserMessage("YEARLY") : cJTApplicationText.GetUserMessage("MONTHLY");
        }

        /// <summary>
        /// Picks the category label from the id column the row's table has. leaseadd_id is checked
        /// first, so a table with both columns gets the TILLEGGSKOSTNADER text. A table with
        /// neither column leaves cost_cat untouched.
        /// </summary>
        public void AddToCostTables(DataRow dr)
        {
            if (dr.Table.Columns.Contains("leaseadd_id"))
            {
                dr["cost_cat"] = cJTApplicationText.GetUserMessage("TILLEGGSKOSTNADER");
            }
            else if (dr.Table.Columns.Contains("leasesub_id"))
            {
                dr["cost_cat"] = cJTApplicationText.GetUserMessage("FRADRAG");
            }
            UpdateCostTables(dr);
        }

        /// <summary>
        /// Copies the standard paragraphs for the contract's lea_type (copy_flag = -1) into
        /// leasepara, skipping any whose description is already there. Returns "OK" only if at
        /// least one row was added. It also returns the message text when there is no lealease row
        /// or lea_type is empty.
        /// </summary>
        public string AddStandardParagraphs()
        {
            bool didAddParagraphs = false;
            if (ds_object.Tables["lealease"].Rows.Count > 0)
            {
                string lea_type = ds_object.Tables["lealease"].Rows[0]["lea_type"].ToString();
                if (lea_type.Length > 0)
                {
                    DataTable dt_st_paragraphs = new DataTable("leaparagraph");
                    DataTable dt_lp = ds_object.Tables["leasepara"];
                    // Ordering by sorting, then paragraph_ident, appends the paragraphs in
                    // template order.
                    ActiveDatabase.DatabaseHandler.GetDataTable(dt_st_paragraphs, "select * from leaparagraph where lea_type = '" + EscapeSql(lea_type) + "' and copy_flag = -1 order by sorting,paragraph_ident");
                    // Runs before the loop that copies paragraph_text out of these rows.
                    cDBParagraph.FillBLOBInParagraphTable(ActiveDatabase.DatabaseHandler, ref dt_st_paragraphs, false);
                    if (dt_st_paragraphs.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt_st_paragraphs.Rows)
                        {
                            // Duplicates are matched by description, not by id. Each row added
                            // here is visible to the next Select, so two templates with the same
                            // description add only the first.
                            if (dt_lp.Select("description='" + EscapeSql(dr["description"].ToString()) + "'").Length == 0)
                            {
                                // Sette inn som ny kontrakt paragraf
                                DataRow dr_insert = dt_lp.NewRow();
                                dr_insert["lealease_id"] = ds_object.Tables["lealease"].Rows[0]["lealease_id"];
                                dr_insert["description"] = dr["description"];
                                dr_insert["note"] = dr["note"];
                                dr_insert["paragraph_text"] = dr["paragraph_text"];
                                // Count + 1 after each add numbers new paragraphs after the
                                // existing ones. With 3 rows already present, they get 4, 5 and so
                                // on.
                                dr_insert["sorting"] = dt_lp.Rows.Count + 1;
                                dr_insert["leaparagraph_id"] = dr["leaparagraph_id"];
                                dr_insert["page_break"] = dr["page_break"];
                                dr_insert["copy_flag"] = dr["copy_flag"];
                                dr_insert["edit_flag"] = dr["edit_flag"];
                                dt_lp.Rows.Add(dr_insert);
                                didAddParagraphs = true;
                            }
                        }
                    }
                }
            }
            if (didAddParagraphs)
                return "OK";
            else
                return "Alle standardparagrafer er allerede lagt til for denne kontrakten";
        }

        /// <summary>
        /// Fills the caller's row dr_cur from the template with the same lea_type and
        /// paragraph_ident. Returns "OK" also when no template matches or the contract has no type.
        /// Unlike AddStandardParagraphs, it does not copy copy_flag or edit_flag, and sorting is
        /// the row count rather than count + 1. For example, 4 rows in leasepara gives sorting 4.
        /// </summary>
        public string AddOneParagraph(DataRow dr_cur)
        {
            string retval = "OK";
            if (ds_object.Tables["lealease"].Rows.Count > 0)
            {
                string lea_type = ds_object.Tables["lealease"].Rows[0]["lea_type"].ToString();
                if (lea_type.Length > 0)
                {
                    DataTable dt_st_paragraphs = new DataTable("leaparagraph");
                    DataTable dt_lp = ds_object.Tables["leasepara"];
                    ActiveDatabase.DatabaseHandler.GetDataTable(dt_st_paragraphs, "select * from leaparagraph where lea_type = '" + EscapeSql(lea_type) + "' and paragraph_ident = '" + EscapeSql(dr_cur["paragraph_ident"].ToString()) + "'");
                    cDBParagraph.FillBLOBInParagraphTable(ActiveDatabase.DatabaseHandler, ref dt_st_paragraphs, false);
                    int antpara = dt_lp.Rows.Count;
                    if (dt_st_paragraphs.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt_st_paragraphs.Rows)
                        {
                            if (dt_lp.Select("description='" + EscapeSql(dr["description"].ToString()) + "'").Length == 0)
                            {
                                // Sette inn som ny kontrakt paragraf
                                dr_cur["description"] = dr["description"];
                                dr_cur["note"] = dr["note"];
                                dr_cur["paragraph_text"] = dr["paragraph_text"];
                                dr_cur["sorting"] = antpara;
                                dr_cur["leaparagraph_id"] = dr["leaparagraph_id"];
                                dr_cur["page_break"] = dr["page_break"];
                                antpara++;
                            }
                            else
                            {
                                // Returns as soon as a template's description is already in
                                // leasepara, leaving dr_cur unchanged for that template.
                                return "Denne paragrafen er allerede lagt til";
                            }
                        }
                    }
                }
            }
            return retval;
        }

        /// <summary>
        /// Copies ecorep_type for the row's ecorep_id. When no ecorep row matches, the column is
        /// left as it was. The id is placed unquoted, as a number.
        /// </summary>
        public static void UpdateCustomerRow(DataRow dr)
        {
            DataTable dt_ecorep = new DataTable();
            ActiveDatabase.DatabaseHandler.GetDataTable(dt_ecorep, "select * from ecorep where ecorep_id = " + dr["ecorep_id"].ToString());
            if (dt_ecorep.Rows.Count > 0)
            {
                dr["ecorep_type"] = dt_ecorep.Rows[0]["ecorep_type"];
            }
        }
        /// <summary>
        /// Same lookup pattern as UpdateCustomerRow, but on ecoorg: it copies the organisation name
        /// into the row when ecoorg_id matches.
        /// </summary>
        public static void UpdateOrgRow(DataRow dr)
        {
            DataTable dt_ecorep = new DataTable();
            ActiveDatabase.DatabaseHandler.GetDataTable(dt_ecorep, "select * from ecoorg where ecoorg_id = " + dr["ecoorg_id"].ToString());
            if (dt_ecorep.Rows.Count > 0)
            {
                dr["name"] = dt_ecorep.Rows[0]["name"];
            }
        }

        /// <summary>
        /// Returns the SQL condition that selects contracts of one status. When CustomerID is
        /// "5337", status "A" gives "expiration_date is  null" and every other status gives
        /// "expiration_date is not  null", so lea_status is not used. Otherwise it gives lea_status
        /// = 'X' with X escaped.
        /// </summary>
        private static string StatusCondition(string leastatus)
        {
            if (cStartData.CustomerID == "5337")
            {
                return "expiration_date is " + (leastatus == "A" ? "" : "not ") + " null";
            }
            else
                return "lea_status = '" + EscapeSql(leastatus) + "'";
        }

        /// <summary>
        /// Builds one child per non-deleted cost type that at least one contract of leatype uses
        /// through leasepro, leaseadd or leasesub. This usage check ignores status, while each
        /// node's own SQL adds StatusCondition. Returns null, not an empty list, when no cost type
        /// qualifies.
        /// </summary>
        private static ArrayList DetailNodesVALVIZA(string leastatus, string leatype)
        {
            ArrayList detailnodes = null;
            DataTable dt_dt = new DataTable();
            ActiveDatabase.DatabaseHandler.GetDataTable(dt_dt,
              "select leaadd_id, '" + EscapeSql(leastatus) + "' as lea_status,  description"
              + " from leaaddtype where " + isyDBC.isyNvl("delete_flag", "'N'") + " <> 'J' and exists" + 
              " (select 1 from lealease inner join leasepro on lealease.lealease_id = leasepro.lealease_id where leasepro.leaadd_id = leaaddtype.leaadd_id and lealease.lea_type = '"
              + EscapeSql(leatype) + "' union select 1 from lealease inner join leaseadd on lealease.lealease_id = leaseadd.lealease_id where leaseadd.leaadd_id = leaaddtype.leaadd_id and lealease.lea_type = '" + EscapeSql(leatype)
              + "' union select 1 from lealease inner join leasesub on lealease.lealease_id = leasesub.lealease_id where leasesub.leaadd_id = leaaddtype.leaadd_id and lealease.lea_type = '" + EscapeSql(leatype)
              + "') order by 1");
            if (dt_dt.Rows.Count > 0)
            {
                detailnodes = new ArrayList();
                foreach (DataRow dr in dt_dt.Rows)
                {
                    cNodeType newtype3 = new cNodeType();
                    newtype3.NodeName = dr["description"].ToString();
                    newtype3.ObjectCategory = "LEAADDTYPE";
                    newtype3.ObjectCatType = "Node";
                    newtype3.NodeType = "LEAADDTYPE";
                    newtype3.NodeLevel = 1;
                    newtype3.NodeCode = dr["leaadd_id"].ToString();
                    newtype3.ParentCategory = "LEATYPE";
                    newtype3.ParentNodeCode = leatype;
                    newtype3.ShowList = true;
                    newtype3.DspName = dr["description"].ToString();
                    newtype3.NodeIconName = "ConciliationSmall";
                    // The {leaadd_id} placeholders match the leaadd_id column of the NodeRow set
                    // below. Type and status are written into the text as literals. Every node
                    // query in this file uses the same select token and the ('validlease' =
                    // 'validlease') condition, so new node queries should keep that shape.
                    newtype3.SQLText = "select p_feltlisteLEALEASE_p from lealease where ('validlease' = 'validlease') and lea_type = '" + EscapeSql(leatype)
                      + "' and exists (select 1 from leasepro where leaadd_id = {leaadd_id} and lealease_id = lealease.lealease_id union select 1 from leaseadd where leaadd_id = {leaadd_id} and lealease_id = lealease.lealease_id"
                      + " union select 1 from leasesub where leaadd_id = {leaadd_id} and lealease_id = lealease.lealease_id) and " + StatusCondition(leastatus);
                    newtype3.ObjTable = "lealease";
                    newtype3.CanExpand = false;
                    newtype3.NodeRow = dr;
                    newtype3.RefreshAllowed = false;
                    detailnodes.Add(newtype3);
                }
            }
            return detailnodes;
        }

        /// <summary>
        /// Builds one LEATYPE child per lease type whose delete_flag, treated as 'N' when null, is
        /// not 'J'. Each child sits under the given status. A type "N" with description "Office" is
        /// shown as "N Office", and an empty description shows just "N". Returns an empty list when
        /// there are no types.
        /// </summary>
        private static ArrayList DetailNodes(string leastatus)
        {
            ArrayList detailnodes = new ArrayList();
            DataTable dt_type = new DataTable();
            ActiveDatabase.DatabaseHandler.GetDataTable(dt_type,
              "select lea_type, '" + EscapeSql(leastatus) + "' as lea_status, description" + cStartData.leastatus_type_suffix
              + " from leatype where " + isyDBC.isyNvl("delete_flag", "'N'") + " <> 'J' order by 1");
            if (dt_type.Rows.Count > 0)
            {
                foreach (DataRow dr in dt_type.Rows)
                {
                    cNodeType newtype = new cNodeType();
                    newtype.NodeName = dr["lea_type"].ToString() + (dr["description"].ToString().Length > 0 ? " " + dr["description"].ToString() : "");
                    newtype.ObjectCategory = "LEATYPE";
                    newtype.ObjectCatType = "Node";
                    newtype.NodeType = "LEATYPE";
                    newtype.NodeLevel = 1;
                    newtype.NodeCode = dr["lea_type"].ToString();
                    newtype.ParentCategory = "LEASTATUS";
                    newtype.ParentNodeCode = leastatus;
                    newtype.ShowList = true;
                    newtype.DspName = dr["lea_type"].ToString() + (dr["description"].ToString().Length > 0 ? " " + dr["description"].ToString() : "");
                    newtype.NodeIconName = "ConciliationSmall";
                    // {lea_type} matches the lea_type column of the NodeRow, while the status is
                    // baked in through StatusCondition.
                    newtype.SQLText = "select p_feltlisteLEALEASE_p from lealease where ('validlease' = 'validlease') and lea_type = '{lea_type}' and " + StatusCondition(leastatus);
                    newtype.ObjTable = "lealease";
                    newtype.CanExpand = false;
                    newtype.NodeRow = dr;
                    newtype.RefreshAllowed = false;
                    detailnodes.Add(newtype);
                    // For this CustomerID each type node also gets cost-type children, one more
                    // query per type, although CanExpand stays false.
                    if (cStartData.CustomerID == "5337")
                    {
                        newtype.Det = DetailNodesVALVIZA(leastatus, dr["lea_type"].ToString());
                    }
                }
            }
            return detailnodes;
        }

        /// <summary>
        /// Builds one root per status. Its SQL lists every contract of that status, and its
        /// children come from DetailNodes. Each root therefore runs one leatype query, plus one per
        /// type when DetailNodesVALVIZA applies.
        /// </summary>
        private static cNodeType OneRootNode(string name, string leastatus)
        {
            cNodeType newtype = new cNodeType();
            newtype.NodeName = name;
            newtype.ObjectCategory = "LEASTATUS";
            newtype.ObjectCatType = "Node";
            newtype.NodeType = "LEASTATUS";
            newtype.NodeLevel = 1;
            newtype.NodeCode = leastatus;
            newtype.ShowList = true;
            newtype.DspName = name;
            newtype.NodeIconName = "ConciliationSmall";
            newtype.UseSQLInTree = true;
            newtype.SQLText = "select p_feltlisteLEALEASE_p from lealease where ('validlease' = 'validlease') and " + StatusCondition(leastatus);
            newtype.ObjTable = "lealease";
            newtype.IsRoot = true;
            newtype.CanExpand = true;
            newtype.RefreshAllowed = false;
            newtype.Det = DetailNodes(leastatus);
            return newtype;
        }

        /// <summary>
        /// When CustomerID is "5337", two fixed roots, "Aktiv" (A) and "Avsluttet" (U), split
        /// contracts by expiration_date through StatusCondition. Otherwise there is one root per
        /// leastatus row with numeric delete_flag 0 or null, ordered by invoice_flag, then
        /// description, then code. An empty description falls back to the code, and no rows give an
        /// empty list.
        /// </summary>
        public static ArrayList RootNodes()
        {
            ArrayList rootnodes = new ArrayList();
            if (cStartData.CustomerID == "5337")
            {
                rootnodes.Add(OneRootNode("Aktiv", "A"));
                rootnodes.Add(OneRootNode("Avsluttet", "U"));
            }
            else
            {
                DataTable dt_lea = new DataTable();
                ActiveDatabase.DatabaseHandler.GetDataTable(dt_lea, "select lea_status, description, invoice_flag from leastatus where " + isyDBC.isyNvl("delete_flag", "0") + " = 0 order by 3, 2, 1");
                if (dt_lea.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt_lea.Rows)
                    {
                        rootnodes.Add(OneRootNode(dr["description"].ToString().Length == 0 ? dr["lea_status"].ToString() : dr["description"].ToString(), dr["lea_status"].ToString()));
                    }
                }
            }
            return rootnodes;
        }

        /// <summary>
        /// Builds a three-level tree: invoice type, then lease type, then two fixed status nodes
        /// that split by expiration_date. The leatype query runs twice per invoice type, once as
        /// the root's SQLText and once here to build the children. detailnodes stays null when
        /// there are no types.
        /// </summary>
        public static ArrayList OLDRootNodesVALVIZA()
        {
            ArrayList rootnodes = new ArrayList();
            DataTable dt_inv = new DataTable();
            ActiveDatabase.DatabaseHandler.GetDataTable(dt_inv, "select leainv_type, description from leainvtype order by 1");
            if (dt_inv.Rows.Count > 0)
            {
                foreach (DataRow dr in dt_inv.Rows)
                {
                    cNodeType newtype = new cNodeType();
                    newtype.NodeName = dr["leainv_type"].ToString() + (dr["description"].ToString().Length > 0 ? " " + dr["description"].ToString() : "");
                    newtype.ObjectCategory = "LEAINVTYPE";
                    newtype.ObjectCatType = "Node";
                    newtype.NodeType = "LEAINVTYPE";
                    newtype.NodeLevel = 1;
                    newtype.NodeCode = dr["leainv_type"].ToString();
                    newtype.ShowList = true;
                    newtype.DspName = dr["leainv_type"].ToString() + (dr["description"].ToString().Length > 0 ? " " + dr["description"].ToString() : "");
                    newtype.NodeIconName = "isye50";
                    newtype.UseSQLInTree = true;
                    // Puts the invoice type in as a literal leainv_type column, so every leatype
                    // row returned carries both codes.
                    newtype.SQLText = "select lea_type, '" + EscapeSql(dr["leainv_type"].ToString()) + "' as leainv_type, description" + cStartData.leastatus_type_suffix
                      + " from leatype where " + isyDBC.isyNvl("delete_flag", "'N'") + " <> 'J' order by 1";
                    newtype.ObjTable = "leatype";
                    newtype.IsRoot = true;
                    newtype.CanExpand = true;
                    newtype.RefreshAllowed = false;
                    ArrayList detailnodes = null;
                    DataTable dt_lt = new DataTable();
                    ActiveDatabase.DatabaseHandler.GetDataTable(dt_lt, "select lea_type, '" + EscapeSql(dr["leainv_type"].ToString()) + "' as leainv_type, description" + cStartData.leastatus_type_suffix
                      + " from leatype where " + isyDBC.isyNvl("delete_flag", "'N'") + " <> 'J' order by 1");
                    if (dt_lt.Rows.Count > 0)
                    {
                        detailnodes = new ArrayList();
                        foreach (DataRow drlt in dt_lt.Rows)
                        {
                            cNodeType newtype2 = new cNodeType();
                            newtype2.NodeName = drlt["lea_type"].ToString() + (drlt["description"].ToString().Length > 0 ? " " + drlt["description"].ToString() : ""); ;
                            newtype2.ObjectCategory = "LEATYPE";
                            newtype2.ObjectCatType = "Node";
                            newtype2.NodeType = "LEATYPE";
                            newtype2.NodeLevel = 1;
                            newtype2.NodeCode = drlt["lea_type"].ToString();
                            newtype2.ParentCategory = "LEAINVTYPE";
                            newtype2.ParentNodeCode = dr["leainv_type"].ToString();
                            newtype2.ShowList = true;
                            newtype2.DspName = drlt["lea_type"].ToString() + (drlt["description"].ToString().Length > 0 ? " " + drlt["description"].ToString() : ""); ;
                            newtype2.NodeIconName = "ConciliationSmall";
                            newtype2.ObjTable = "leastatus";
                            newtype2.CanExpand = true;
                            newtype2.NodeRow = drlt;
                            newtype2.RefreshAllowed = false;
                            detailnodes.Add(newtype2);
                            // Nå ligger vi på lea_type nivå, viser alle status under den aktuelle lea type
                            ArrayList detailnodes2 = new ArrayList();
                            cNodeType newtype3 = new cNodeType();
                            newtype3.NodeName = "Aktiv";
                            newtype3.ObjectCategory = "LEASTATUS";
                            newtype3.ObjectCatType = "Node";
                            newtype3.NodeType = "LEASTATUS";
                            newtype3.NodeLevel = 1;
                            newtype3.NodeCode = "A";
                            newtype3.ShowList = true;
                            newtype3.DspName = "Aktiv";
                            newtype3.NodeIconName = "ConciliationSmall";
                            newtype3.SQLText = "select p_feltlisteLEALEASE_p from lealease where ('validlease' = 'validlease') and lea_type = '{lea_type}' and leainv_type = '{leainv_type}' and expiration_date is null";
                            newtype3.ObjTable = "lealease";
                            newtype3.CanExpand = false;
                            newtype3.RefreshAllowed = false;
                            // NodeRow is the type row, which carries both lea_type and
                            // leainv_type, so both placeholders in the status queries resolve from
                            // it.
                            newtype3.NodeRow = drlt;
                            detailnodes2.Add(newtype3);
                            newtype3 = null;
                            newtype3 = new cNodeType();
                            newtype3.NodeName = "Utløpt";
                            newtype3.ObjectCategory = "LEASTATUS";
                            newtype3.ObjectCatType = "Node";
                            newtype3.NodeType = "LEASTATUS";
                            newtype3.NodeLevel = 1;
                            newtype3.NodeCode = "U";
                            newtype3.ShowList = true;
                            newtype3.DspName = "Aktiv";
                            newtype3.NodeIconName = "ConciliationSmall";
                            // Mirrors the active node above, but matches contracts that do have an
                            // expiration_date.
                            newtype3.SQLText = "select p_feltlisteLEALEASE_p from lealease where ('validlease' = 'validlease') and lea_type = '{lea_type}' and leainv_type = '{leainv_type}' and expiration_date is not null";
                            newtype3.ObjTable = "lealease";
                            newtype3.CanExpand = false;
                            newtype3.RefreshAllowed = false;
                            newtype3.NodeRow = drlt;
                            detailnodes2.Add(newtype3);
                            newtype2.Det = detailnodes2;
                        }
                    }
                    newtype.Det = detailnodes;
                    rootnodes.Add(newtype);
                }
            }
            return rootnodes;
        }

    }
}
