/*
 * Builds, from one DataRow, the equipment context an object sits in. This covers the ten-level
 * code and name arrays of its equipment item, the type of each level, a display path, a dotted
 * code path and, optionally, the list of labelled fields a form shows. The constructor hands the
 * row to SetOnlyEqCodes, which does all the work at once through HelpClasses database queries; the
 * properties only return what that pass stored. The equipment item is found from the row's objid,
 * from the parent_objid of a newly added utstyr row, or from a uts_objectid column, and its
 * ancestors are then walked upward to learn their types. Rows with no equipment id but with
 * property codes get a path built from the property tables instead.
 */
using System;
using System.Data;
using System.Collections;
using FDVLib;

namespace FDVSQL
{
    /// <summary>
    /// Instances are filled once, in the constructor. Nothing in the class reloads them, so the
    /// properties reflect the database as it was at construction time.
    /// </summary>
    public class ISYParentObject
    {
        private string s_objgrp_name = "";
        private string s_objgrptype_name = "";
        private string s_parent_name = "";
        /// <summary>
        /// Level names, indexed by level minus one (index 0 is level 1). They start as empty
        /// strings so Length checks work before or without a load.
        /// </summary>
        private string[] uts_navn = new string[10] { "", "", "", "", "", "", "", "", "", ""};
        /// <summary>
        /// Equipment type (utstyr_k) per level, indexed by level minus one. It is filled for the
        /// item's own level and, by walking parents, for the levels above it; levels the walk does
        /// not reach stay empty and are labelled as "U" when the form is built.
        /// </summary>
        private string[] uts_type = new string[10] { "", "", "", "", "", "", "", "", "", "" };
        private string s_objgrp_code = "";
        private string s_objgrptype_code = "";
        private string s_parent_code = "";
        /// <summary>
        /// Level codes k1 to k10, indexed by level minus one; they are the source of codepath and
        /// of the code part of each form field value.
        /// </summary>
        private string[] uts_kode = new string[10] { "", "", "", "", "", "", "", "", "", "" };
        private string s_areaname = "";
        private string s_areaprompt = "";
        private string s_groupname = "";
        private string s_groupprompt = "";
        private string s_fab_name = "";
        private string s_type_name = "";
        private string s_serie_name = "";
        /// <summary>
        /// Stays -1 until an utstyr row is loaded. The path loop further down uses it as its upper
        /// bound, so with no equipment it builds no equipment path and no code path.
        /// </summary>
        private int i_eqlevel = -1;
        /// <summary>
        /// Running counter for FormValues.ID, incremented before each field is added. IDs in one
        /// instance therefore start at 1 and rise in list order, and the final ShowLOV pass relies
        /// on them being unique.
        /// </summary>
        private int i_frmcodes = 0;		// ID værdier til controls, må være en int større end dimensjonsengden i FormValues er satt til !
        private string s_parenttype = "";
        /// <summary>
        /// Objid of the equipment item that was loaded. It stays empty when none was found, and
        /// that also switches off the technical data lookup.
        /// </summary>
        private string s_utsobjid = "";
        private string s_pathname = "";
        private string s_propathname = "";
        private string s_areapathname = "";
        private string s_equipmentpathname = "";
        /// <summary>
        /// Level codes of levels 1 to i_eqlevel joined with "."; for example, codes "A", "B", "C"
        /// on a level-3 item give "A.B.C".
        /// </summary>
        private string codepath = "";

        public string UtstyrKategori = "";
        public string K2Type = "";
        public string Driftsmerk = "";
        public string UtsKodePath
        {
            get { return codepath; }
        }

        /// <summary>
        /// The property path, if one was built, followed by " - " and the equipment path of code
        /// and name pairs.
        /// </summary>
        public string FullPathName
        {
            get { return s_pathname; }
        }

        public string UtstyrType = "";
        public string ProCode = "";
        public string ProBldCode = "";
        public string ProBldFlatCode = "";
        public string ProBldFloorCode = "";
        public string ProBldRomCode = "";
        public string ProBldZoneCode = "";
        public string ProGroundCode = "";
        public string ProLandCode = "";

        public string ProName = "";
        public string ProBldName = "";
        public string ProBldFlatName = "";
        public string ProBldFloorName = "";
        public string ProBldRomName = "";
        public string ProBldZoneName = "";
        public string ProGroundName = "";
        public string ProLandName = "";

        private bool b_ispro = false;
        /// <summary>
        /// Set when at least one of manufacturer, type and serial number is non-empty; it adds
        /// three extra fields to a form.
        /// </summary>
        private bool b_showtechdata = false;
        #region Struct - hold form data oppe
        /// <summary>
        /// One form field. ID ties the entry to a control and to the ShowLOV pass. FieldLevel holds
        /// the 1-based equipment level for code fields and stays 0 for the technical and parent
        /// fields.
        /// </summary>
        public struct FormValues
        {
            public int ID;
            public string FieldName;
            public int FieldLevel;
            public string Label;
            public string Value;
            public string Tooltip;
            public bool ShowLOV;  // Vis lista med tilgjengelege verdiar 
        }
        #endregion

        /// <summary>
        /// Returns the internal array itself, not a copy, so changes a caller makes show up in this
        /// object.
        /// </summary>
        public string[] Utstyrskoder
        {
            get { return uts_kode; }
        }
        
        public ISYParentObject(DataRow objectrow, bool forform)
        {
            SetOnlyEqCodes(objectrow, forform);
        }
        public string[] Utstyrsnavn
        {
            get { return uts_navn; }
        }
        /// <summary>
        /// Holds boxed FormValues structs. An item read from the list is a copy, so a changed item
        /// must be stored back into the list, as the ShowLOV pass does.
        /// </summary>
        public ArrayList FieldList
        {
            get { return ht_formvalues; }
        }
        private ArrayList ht_formvalues;

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal, for example a'b
        /// becomes a''b. The value must not be null, which is why callers pass ToString() results.
        /// </summary>
        private static string SqlText(string value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Fyller inn utstyrskoder, utstyrsnavn og stier for objektet, og eventuelt feltlista til skjemaet.
        /// </summary>
        private void SetOnlyEqCodes(DataRow objectrow, bool forform)
        {
            // Set to "U" only when the row comes from the utstyr table. Later branches use it to
            // tell equipment rows apart from rows of other tables that only reference equipment.
            string eqityp = "";
            bool add_row = false;
            // Created before any check, so FieldList is an empty list rather than null even for a
            // null row or a row without a table.
            ht_formvalues = new ArrayList();
            if (objectrow != null)
            {
                if (objectrow.Table != null)
                {
                    if (objectrow.Table.TableName.ToLower() == "utstyr")
                    {
                        eqityp = "U";
                        // A newly added utstyr row is not in the database yet, so its parent_objid
                        // is used and the parent's codes are loaded in its place.
                        if (objectrow.RowState == System.Data.DataRowState.Added)
                            add_row = true;
                    }
                    // Precedence: parent_objid for an added utstyr row, otherwise objid when that
                    // column exists and is non-empty, otherwise uts_objectid. If none applies,
                    // pobjid stays null and the property-path branch runs.
                    string pobjid = null;
                    if (add_row)
                        pobjid = objectrow["parent_objid"].ToString();
                    else
                        if (objectrow.Table.Columns.Contains("objid") && objectrow["objid"].ToString().Length > 0)
                            pobjid = objectrow["objid"].ToString();
                        else if (objectrow.Table.Columns.Contains("uts_objectid") && objectrow["uts_objectid"].ToString().Length > 0)
                            pobjid = objectrow["uts_objectid"].ToString();
                    // Er utstyret satt?
                    if (pobjid != null && pobjid.Length > 0)
                    {
                        // Only the first returned row is read; when no row comes back, every
                        // equipment field keeps its initial value.
                        DataTable dtb_uts = HelpClasses.GetDataTable("select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, k1_n, k2_n, k3_n, k4_n, k5_n, k6_n, k7_n, k8_n, k9_n, k10_n, nivaa, objid, parent_objid, navn, kategori, utstyr_k, driftsmerk from utstyr where objid = " + pobjid);
                        if (dtb_uts != null && dtb_uts.Rows.Count > 0)
                        {
                            uts_kode[0] = dtb_uts.Rows[0]["k1"].ToString();
                            uts_kode[1] = dtb_uts.Rows[0]["k2"].ToString();
                            uts_kode[2] = dtb_uts.Rows[0]["k3"].ToString();
                            uts_kode[3] = dtb_uts.Rows[0]["k4"].ToString();
                            uts_kode[4] = dtb_uts.Rows[0]["k5"].ToString();
                            uts_kode[5] = dtb_uts.Rows[0]["k6"].ToString();
                            uts_kode[6] = dtb_uts.Rows[0]["k7"].ToString();
                            uts_kode[7] = dtb_uts.Rows[0]["k8"].ToString();
                            uts_kode[8] = dtb_uts.Rows[0]["k9"].ToString();
                            uts_kode[9] = dtb_uts.Rows[0]["k10"].ToString();
                            // The level must lie between 1 and 10, because it indexes uts_type
                            // just below and bounds the path and form loops.
                            i_eqlevel = Convert.ToInt32(dtb_uts.Rows[0]["nivaa"]);
                            uts_navn[0] = dtb_uts.Rows[0]["k1_n"].ToString();
                            uts_navn[1] = dtb_uts.Rows[0]["k2_n"].ToString();
                            uts_navn[2] = dtb_uts.Rows[0]["k3_n"].ToString();
                            uts_navn[3] = dtb_uts.Rows[0]["k4_n"].ToString();
                            uts_navn[4] = dtb_uts.Rows[0]["k5_n"].ToString();
                            uts_navn[5] = dtb_uts.Rows[0]["k6_n"].ToString();
                            uts_navn[6] = dtb_uts.Rows[0]["k7_n"].ToString();
                            uts_navn[7] = dtb_uts.Rows[0]["k8_n"].ToString();
                            uts_navn[8] = dtb_uts.Rows[0]["k9_n"].ToString();
                            uts_navn[9] = dtb_uts.Rows[0]["k10_n"].ToString();
                            UtstyrKategori = dtb_uts.Rows[0]["kategori"].ToString();
                            UtstyrType = dtb_uts.Rows[0]["utstyr_k"].ToString();
                            Driftsmerk = dtb_uts.Rows[0]["driftsmerk"].ToString();
                            s_utsobjid = pobjid;
                            // Only the item's own level gets its type from this row; the levels
                            // above it are filled by the parent walk.
                            uts_type[i_eqlevel-1] = UtstyrType;
                            // Finner type for alle nivåer
                            if (i_eqlevel > 1)
                            {
                                string pobj = dtb_uts.Rows[0]["parent_objid"].ToString();
                                // Fills the types from the nearest parent upward. For a level-4
                                // item, the parent fills index 2, the grandparent index 1 and the
                                // great-grandparent index 0.
                                for (int ii = i_eqlevel - 1; ii > 0; ii--)
                                {
                                    DataTable dtb_parent = HelpClasses.GetDataTable("select utstyr_k, parent_objid from utstyr where objid = " + pobj);
                                    // Stops at a missing or ambiguous parent; the upper levels not
                                    // yet reached keep empty types.
                                    if (dtb_parent.Rows.Count != 1)
                                        break;
                                    uts_type[ii-1] = dtb_parent.Rows[0]["utstyr_k"].ToString();
                                    pobj = dtb_parent.Rows[0]["parent_objid"].ToString();
                                }
                            }

                            // Type for nivå 2 - er det av type PRO?
                            // Finne type
                            DataTable dtb_k2type = HelpClasses.GetDataTable("select utstyr_k from utstyr where k2='" + SqlText(uts_kode[1]) + "' and nivaa=2");
                            // K2Type is the type of the first level-2 utstyr row that shares this
                            // item's second code. A type starting with PRO later moves where the
                            // form's code fields begin.
                            if (dtb_k2type != null && dtb_k2type.Rows.Count > 0)
                            {
                                K2Type = dtb_k2type.Rows[0]["utstyr_k"].ToString();
                            }
                            // Nivåer får navn som kode hvis navn er tomme
                            for (int ii = 0; ii < 10; ii++)
                            {
                                // For example, code "B" with an empty name gets the name "B". As a
                                // result, only levels whose code and name are both empty are
                                // skipped by the form loops.
                                if (uts_kode[ii].Length > 0 && uts_navn[ii].Length == 0)
                                {
                                    uts_navn[ii] = uts_kode[ii];
                                }
                            }
                        }
                    }
                    else
                    {
                        // The other property code columns are read by name without a Contains
                        // check, so a table that has pro_code must also have proground_code,
                        // probld_code, the probld sub-code columns and proland_code.
                        if (objectrow.Table.Columns.Contains("pro_code"))
                        {
                            if (objectrow["proground_code"].ToString().Length > 0)
                            {
                                // The ground part is built in SQL as komm/gnr.bnr. Every later
                                // part is joined with "-" only when the path already holds
                                // something, so the first part found never gets a leading dash.
                                s_pathname = HelpClasses.GetDBText("select komm || '/' || gnr || '.' || bnr from proground where proground_code = '" + SqlText(objectrow["proground_code"].ToString()) + "'").ToString();
                            }
                            if (objectrow["pro_code"].ToString().Length > 0)
                            {
                                s_pathname = (s_pathname.Length == 0 ? "" : s_pathname + "-") + HelpClasses.GetDBText("select name from pro where pro_code = '" + SqlText(objectrow["pro_code"].ToString()) + "'").ToString();
                            }
                            if (objectrow["probld_code"].ToString().Length > 0)
                            {
                                s_pathname = (s_pathname.Length == 0 ? "" : s_pathname + "-") + HelpClasses.GetDBText("select name from probld where probld_code = '" + SqlText(objectrow["probld_code"].ToString()) + "'").ToString();
                                // Floor, flat, zone and room are looked up only under a building,
                                // because each of their tables is keyed on probld_code together
                                // with its own code.
                                if (objectrow["probldfloor_code"].ToString().Length > 0)
                                {
                                    s_pathname = (s_pathname.Length == 0 ? "" : s_pathname + "-") + HelpClasses.GetDBText("select description from probldfloor where probld_code = '" + SqlText(objectrow["probld_code"].ToString()) + "' and probldfloor_code = '" + SqlText(objectrow["probldfloor_code"].ToString()) + "'").ToString();
                                }
                                if (objectrow["probldflat_code"].ToString().Length > 0)
                                {
                                    s_pathname = (s_pathname.Length == 0 ? "" : s_pathname + "-") + HelpClasses.GetDBText("select flat_ident from probldflat where probld_code = '" + SqlText(objectrow["probld_code"].ToString()) + "' and probldflat_code = '" + SqlText(objectrow["probldflat_code"].ToString()) + "'").ToString();
                                }
                                if (objectrow["probldzone_code"].ToString().Length > 0)
                                {
                                    s_pathname = (s_pathname.Length == 0 ? "" : s_pathname + "-") + HelpClasses.GetDBText("select description from probldzone where probld_code = '" + SqlText(objectrow["probld_code"].ToString()) + "' and probldzone_code = '" + SqlText(objectrow["probldzone_code"].ToString()) + "'").ToString();
                                }
                                if (objectrow["probldrom_code"].ToString().Length > 0)
                                {
                                    s_pathname = (s_pathname.Length == 0 ? "" : s_pathname + "-") + HelpClasses.GetDBText("select description from probldrom where probld_code = '" + SqlText(objectrow["probld_code"].ToString()) + "' and probldrom_code = '" + SqlText(objectrow["probldrom_code"].ToString()) + "'").ToString();
                                }
                            }
                            if (objectrow["proland_code"].ToString().Length > 0)
                            {
                                s_pathname = (s_pathname.Length == 0 ? "" : s_pathname + "-") + HelpClasses.GetDBText("select description from proland where proland_code = '" + SqlText(objectrow["proland_code"].ToString()) + "'").ToString();
                            }
                        }
                    }
                    // Finne evt obj nivå info
                    if (objectrow.Table.Columns.Contains("parent_objectid") && objectrow["parent_objectid"].ToString().Length > 0)
                    {
                        // Runs for both the equipment and the property cases whenever the row has
                        // a parent_objectid.
                        DataTable dtb_objer = HelpClasses.GetDataTable("select * from objekter where objectid = " + objectrow["parent_objectid"].ToString());
                        if (dtb_objer != null && dtb_objer.Rows.Count > 0)
                        {
                            s_parent_code = dtb_objer.Rows[0]["kode"].ToString();
                            // Prefers the name column for the current language suffix and falls
                            // back to the plain navn column when that one is empty.
                            s_parent_name = dtb_objer.Rows[0]["navn_" + cStartData.LangSuffix].ToString().Length > 0 ? dtb_objer.Rows[0]["navn_" + cStartData.LangSuffix].ToString() : dtb_objer.Rows[0]["navn"].ToString();
                        }
                    }
                    // Har vi jobb eller feilmelding med ferdig SOSI kategorier, i så fall henter vi opp komponentinfo og viser dette i skjemaet også!
                    if (forform && eqityp != "U" && s_utsobjid.Length > 0)
                    {
                        // Only category "U" items in the lowest four levels qualify, that is,
                        // levels above NoOfEquipLevels - 4. If NoOfEquipLevels were 10, that would
                        // mean levels 7 to 10.
                        if (UtstyrKategori == "U" && i_eqlevel > cStartData.NoOfEquipLevels - 4)
                        {
                            DataTable dtb_techdata = null;  // hent og fyll
                            if (objectrow.Table.TableName.ToLower() == "t24jobb_historikk")
                            {
                                string eqt = objectrow["status_k"].ToString();
                                // For t24jobb_historikk rows, the component data is read only when
                                // status_k is "U", "I" or "D"; any other status leaves
                                // dtb_techdata null.
                                if (eqt == "U" || eqt == "I" || eqt == "D")
                                {
                                    string obid = objectrow["objectid"].ToString();
                                    if (obid != null && obid.Length > 0)
                                        dtb_techdata = HelpClasses.GetDataTable("select komp_fabrikat fabrikat, komp_type_bet type_bet, komp_serienr serienr " +
                                            "from t24jobb_historikk where objectid = " + obid);
                                }
                            } else if (objectrow.Table.TableName.ToLower() == "t119feil")
                            {
                                string obid = objectrow["objectid"].ToString();
                                if (obid != null && obid.Length > 0)
                                    dtb_techdata = HelpClasses.GetDataTable("select komp_fabrikat fabrikat, komp_type_bet type_bet, komp_serienr serienr " +
                                        "from t119feil where objectid = " + obid);
                            }
                            // Falls back to t243individ, keyed on the loaded equipment objid, when
                            // no history or fault query produced a table.
                            if (dtb_techdata == null & objectrow.Table.TableName.ToLower() != "utstyr")
                            {
                                // vi fant ikke individinfo i komponent-tabellen for denne historikkinfo eller denne feilmeldinga pa en eller annen maate, vi henter
                                // den da fra meta-tabellen
                                dtb_techdata = HelpClasses.GetDataTable("select fabrikat, type_bet, serienr from t243individ where funksjon_objectid = " + s_utsobjid);
                            }
                            if (dtb_techdata != null && dtb_techdata.Rows.Count > 0)
                            {
                                // The columns are read by position, so all three select lists must
                                // keep the order manufacturer, type, serial number; the aliases
                                // keep that order the same across the queries.
                                s_fab_name = dtb_techdata.Rows[0][0].ToString();
                                s_type_name = dtb_techdata.Rows[0][1].ToString();
                                s_serie_name = dtb_techdata.Rows[0][2].ToString();
                                if (s_fab_name.Length > 0 || s_type_name.Length > 0 || s_serie_name.Length > 0)
                                    b_showtechdata = true;
                            }
                        }
                    }

                    // Gjør om kodeverdiene til en streng til hjelp for å evt. søke på kodepath:
                    codepath = "";
                    // Builds both paths from level 1 up to the item's level. For example, codes
                    // "A", "B" with names "Alpha", "B" give "A - Alpha - B - B" and codepath
                    // "A.B".
                    for (int ii = 0; ii < i_eqlevel; ii++)
                    {
                        s_equipmentpathname = (s_equipmentpathname.Length > 0 ? s_equipmentpathname + " - " : "") + uts_kode[ii] + (uts_navn[ii] != null ? " - " + uts_navn[ii] : "");
                        codepath = codepath + (codepath.Length > 0 ? "." : "") + uts_kode[ii];
                    }
                    if (s_equipmentpathname.Length > 0)
                    {
                        // Joins the property or empty path with the equipment path using " - ",
                        // while property parts among themselves are joined with "-".
                        s_pathname = s_pathname + (s_pathname.Length > 0 ? " - " : "") + s_equipmentpathname;
                    }
                    #region Struct
                    // Remembers the last code field added. Its default ID of 0 matches no entry,
                    // since IDs start at 1, so the ShowLOV pass changes nothing when no code field
                    // was added.
                    FormValues f_temp = new FormValues();
                    #endregion

                    if (forform)
                    {
                        // Start level for the code fields: one plus the index of the first level
                        // whose code and name both differ from ".". For example, level 1 with code
                        // "." and name "." followed by level 2 with code "10" gives 2; if every
                        // level is ".", it stays 1.
                        int startmodulus = 1;
                        for (int ii = 0; ii < 10; ii++)
                        {
                            if (uts_kode[ii].Length == 0 || uts_kode[ii] != ".")
                            {
                                if (uts_navn[ii].Length == 0 || uts_navn[ii] != ".")
                                {
                                    startmodulus = ii + 1;
                                    break;
                                }
                            }
                        }
                        #region Kodeplan stuff
                        // Rows from tables other than utstyr show the loaded item's own level as
                        // well; the utstyr branch below shows only the levels above the row.
                        if (eqityp != "U")
                        {
                            string eqt = "";
                            // PRO items deeper than level 2 start at level 2. Other items deeper
                            // than NoOfEquipLevels - 5 start exactly there; for example, if
                            // NoOfEquipLevels were 10, a level-7 item would show levels 5 to 7.
                            if (K2Type.StartsWith("PRO"))
                            {
                                if (i_eqlevel > 2)
                                {
                                    startmodulus = 2;
                                }
                            }
                            else
                            {
                                if (i_eqlevel > cStartData.NoOfEquipLevels - 5)
                                {
                                    startmodulus = cStartData.NoOfEquipLevels - 5;
                                }
                            }
                            // The MASTERB category overrides both rules above and always starts at
                            // level 1.
                            if (UtstyrKategori == "MASTERB")
                                startmodulus = 1;
                            // The upper bound is inclusive, so the item's own level is part of the
                            // list.
                            for (int ii = startmodulus; ii <= i_eqlevel; ii++)
                            {
                                if (uts_navn[ii - 1].Length > 0)
                                {
                                    FormValues f_forms;
                                    f_forms = new FormValues();
                                    i_frmcodes = i_frmcodes + 1;  // "ID" werte müssen aufsteigend sein!
                                    f_forms.ID = i_frmcodes;
                                    f_forms.FieldName = "k" + ii.ToString();
                                    eqt = "U";
                                    // Only types starting with PRO keep their own label category.
                                    // Every other type, including GROUP, AREA, EQUIPGROUP and STD,
                                    // and an empty type, is labelled as "U".
                                    if (uts_type[ii - 1].Length > 0)
                                    {
                                        eqt = uts_type[ii - 1];
                                        if (eqt == "GROUP" || eqt == "AREA" || eqt == "EQUIPGROUP" || eqt == "STD")
                                        {
                                            eqt = "U";
                                        }
                                        else
                                        {
                                            if (!eqt.StartsWith("PRO"))
                                            {
                                                eqt = "U";
                                            }
                                        }
                                    }
                                    else
                                        eqt = "U";
                                    // "U" labels are looked up per level (nivaa = level), while
                                    // PRO labels use the single row with nivaa = 99.
                                    string krit = "1 = 1";
                                    if (eqt == "U")
                                        krit = "nivaa = " + ii.ToString();
                                    else
                                        krit = "nivaa = 99";
                                    // MASTERB is applied after the criterion is chosen, so a
                                    // MASTERB item with a PRO level type looks up kategori MASTERB
                                    // with nivaa = 99.
                                    if (UtstyrKategori == "MASTERB")
                                        eqt = "MASTERB";
                                    // The label text comes from t200obj_hier in the current
                                    // language column, and ":" is always appended, even when the
                                    // lookup returns nothing.
                                    string lab = HelpClasses.GetDBText("select ledetekst_" + cStartData.LangSuffix + " from t200obj_hier where kategori = '" + eqt + "' and " + krit).ToString() + ":";
                                    f_forms.Label = lab;
                                    f_forms.Value = uts_kode[ii - 1] + " - " + uts_navn[ii - 1];
                                    // Only the field for the item's own level gets the value list;
                                    // the pass after the loops also sets it on the last field
                                    // added.
                                    f_forms.ShowLOV = (i_eqlevel == ii) ? true : false;
                                    f_forms.FieldLevel = ii;
                                    ht_formvalues.Add(f_forms);
                                    f_temp = f_forms;
                                }
                            }
                            // The three technical fields take their labels from application texts
                            // and keep ShowLOV false and FieldLevel 0.
                            if (b_showtechdata)
                            {
                                FormValues f_forms;
                                f_forms = new FormValues();
                                i_frmcodes = i_frmcodes + 1;  // "ID" werte müssen aufsteigend sein!
                                f_forms.ID = i_frmcodes;
                                f_forms.FieldName = "fabrikat";
                                f_forms.Label = cJTApplicationText.GetUserMessage("REPMANUFACTURE") + ":";
                                f_forms.Value = s_fab_name;
                                ht_formvalues.Add(f_forms);

                                f_forms = new FormValues();
                                i_frmcodes = i_frmcodes + 1;  // "ID" werte müssen aufsteigend sein!
                                f_forms.ID = i_frmcodes;
                                f_forms.FieldName = "typebet";
                                f_forms.Label = cJTApplicationText.GetUserMessage("REPTYPE") + ":";
                                f_forms.Value = s_type_name;
                                ht_formvalues.Add(f_forms);

                                f_forms = new FormValues();
                                i_frmcodes = i_frmcodes + 1;  // "ID" werte müssen aufsteigend sein!
                                f_forms.ID = i_frmcodes;
                                f_forms.FieldName = "serienr";
                                f_forms.Label = cJTApplicationText.GetUserMessage("REPSERIALNO") + ":";
                                f_forms.Value = s_serie_name;
                                ht_formvalues.Add(f_forms);
                            }
                        }  // true if basistype <> "U"
                        else
                        {
                            // For utstyr rows, code fields are built only below level 1, since the
                            // list covers the levels above the row.
                            if (i_eqlevel > 1)
                            {
                                int eqmodulus = i_eqlevel;
                                // A new row holds its parent's codes, so the parent's own level is
                                // included; an existing row shows only its ancestors.
                                if (add_row)
                                {
                                    eqmodulus = i_eqlevel + 1;
                                }
                                // Under the EBL code plan, deep items start one level earlier than
                                // in the other branch, at NoOfEquipLevels - 6.
                                if (cStartData.CodePlanName == "EBL")
                                {
                                    if (i_eqlevel > cStartData.NoOfEquipLevels - 5)
                                        startmodulus = cStartData.NoOfEquipLevels - 6;
                                }
                                // The exclusive bound means an existing level-4 item starting at 1
                                // shows k1 to k3, while a new row whose parent is level 4 shows k1
                                // to k4.
                                for (int ii = startmodulus; ii < eqmodulus; ii++) // legg inn 
                                {
                                    if (uts_navn[ii - 1].Length > 0)
                                    {
                                        FormValues f_forms;
                                        f_forms = new FormValues();
                                        i_frmcodes = i_frmcodes + 1;  // "ID" werte müssen aufsteigend sein!
                                        f_forms.ID = i_frmcodes;
                                        f_forms.FieldName = "k" + ii.ToString();
                                        string eqt = "U";
                                        if (uts_type[ii - 1].Length > 0)
                                        {
                                            eqt = uts_type[ii - 1];
                                            if (eqt == "GROUP" || eqt == "AREA" || eqt == "EQUIPGROUP" || eqt == "STD")
                                            {
                                                eqt = "U";
                                            }
                                            else
                                            {
                                                if (!eqt.StartsWith("PRO"))
                                                {
                                                    eqt = "U";
                                                }
                                            }
                                        }
                                        else
                                            eqt = "U";
                                        f_forms.FieldLevel = ii;
                                        string krit = "1 = 1";
                                        if (eqt == "U")
                                            krit = "nivaa = " + ii.ToString();
                                        else
                                            krit = "nivaa = 99";
                                        // Same label lookup as in the other branch, but without
                                        // the MASTERB override and without setting ShowLOV, which
                                        // therefore stays false.
                                        string lab = HelpClasses.GetDBText("select ledetekst_" + cStartData.LangSuffix + " from t200obj_hier where kategori = '" + eqt + "' and " + krit).ToString() + ":";
                                        f_forms.Label = lab;
                                        f_forms.Value = uts_kode[ii - 1] + " - " + uts_navn[ii - 1];
                                        ht_formvalues.Add(f_forms);
                                        f_temp = f_forms;
                                    }
                                }
                            }
                        }
                        #endregion

                        // Sets ShowLOV on the list entry whose ID matches the last code field.
                        // Because the list holds boxed copies, the modified f_temp has to be
                        // stored back at that index. The technical fields come after it, so they
                        // stay unaffected.
                        for (int ii = 0; ii < ht_formvalues.Count; ii++)
                        {
                            f_temp.ShowLOV = true;
                            if (((FormValues)ht_formvalues[ii]).ID == f_temp.ID)
                            {
                                ht_formvalues[ii] = f_temp;
                            }
                        }
                        // Info med id navn og verdi
                        if (s_parent_code != null && s_parent_code.Length > 0)
                        {
                            FormValues f_forms;
                            f_forms = new FormValues();
                            i_frmcodes = i_frmcodes + 1;  // "ID" werte müssen aufsteigend sein!
                            f_forms.ID = i_frmcodes;
                            f_forms.FieldName = "parent_code";
                            f_forms.Label = "Analyseobjekt";
                            f_forms.Value = s_parent_code + " - " + s_parent_name;
                            f_forms.ShowLOV = true;
                            ht_formvalues.Add(f_forms);
                        }
                    }
                }
            }
        }
    }
}
