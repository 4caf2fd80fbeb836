/*
 * Turns the filter and option lists a report screen passes in into typed values, ready-made SQL
 * fragments and a from/to date range for report queries. Each list item is a field name with a
 * value. The constructor runs DecodeParams, which first fixes the area level from the code plan.
 * It then reads the sort list as on/off flags and column choices, and reads the filter list into
 * fields, from which it builds the area, equipment, job type and condition parameter clauses. The
 * constructor then fills in dates from week or month numbers, and read-only properties, GetParam
 * and SetParams hand the results to callers.
 */
using System;
using System.Collections;
using FDVLib;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
    /// <summary>
    /// Built once per report request: the constructor fills every field, and afterwards the class
    /// only returns or substitutes what was decoded.
    /// </summary>
    public class cReportParams {
        /// <summary>
        /// One filter value per equipment level under the keys k1 to k10, each starting as '%'. The
        /// level-relative names omr, grp, enh, komp, delkomp and del are written into it at offsets
        /// from i_omrlevel.
        /// </summary>
        Hashtable ht_k;
        /// <summary>
        /// Collects filter entries that match no named branch, keyed by the lower-cased field name;
        /// it stays null until the first such entry with a non-empty value arrives.
        /// </summary>
        Hashtable ht_others;
        /// <summary>
        /// String filters start as '%', the SQL LIKE wildcard. The clause builders in DecodeParams
        /// add a condition only for values that differ from '%'. Week, month, year and the other
        /// empty-default fields count as not given while they are empty.
        /// </summary>
        string s_ansvavd = "%";
        string s_utfavd = "%";
        string s_avd = "%";
        string s_js = "%";
        string s_utstype = "%";
        string s_navn = "%";
        string s_paramtype = "%";
        string s_tilstparams = "%";
        string s_tilstparamliste = "";
        string s_fabr_aar = "%";
        string s_serieno = "%";
        string s_fabrikat = "%";
        string s_plassering = "%";
        string s_type_bet = "%";
        string s_eier = "%";
        string s_lager = "%";
        string s_lev_k = "%";
        string s_resdel = "%";
        string s_sverk = "%";
        string s_omr_fra = "%";
        string s_omr_til = "%";
        string s_uke_fra = "";
        string s_uke_til = "";
        string s_mnd_fra = "";
        string s_mnd_til = "";
        string s_aar_fra = "";
        string s_aar_til = "";
        string s_owncolumn = "";
        /// <summary>
        /// Position of the area level among k1 to k10. DecodeParams sets it from the code plan, and
        /// it anchors Omrade, Gruppe, Enhet and the other relative properties as well as the range
        /// and list clauses.
        /// </summary>
        int i_omrlevel = 1;

        /// <summary>
        /// A comma-separated u.k1 to u.kN list for a group-by, plus the equipment (u.-prefixed) and
        /// area (unprefixed) WHERE fragments; each fragment starts with " and " so it can be
        /// appended to an existing condition.
        /// </summary>
        string s_groupbyfields = "";
        string s_utssqlgroup = "";
        string s_omrsqlgroup = "";

        string s_arsak = "%";
        string s_perskat = "%";
        string s_prosj = "%";
        string s_obj = "";
        string s_konto = "%";
        string s_koststed = "%";
        string s_kontoansv = "%";
        string s_personk = "%";
        string s_damdel = "%";
        string s_malepunkt = "%";
        string s_aar = "";
        string s_periode = "";
        string s_prioritet = "%";
        string s_omradeliste = "%";
        string s_jobbtyper = "";
        string s_perskat_flere = "%";
        string s_SK_ansv_kode = "";
        string s_SK_aktv_kode = "";
        string s_SK_art_kode = "";
        
        /// <summary>
        /// Flags default to false. Most are set from sort-list entries in DecodeParams, while
        /// equip_accu and the two date flags come from the filter list.
        /// </summary>
        bool b_showplanned = false;
        bool b_showufor = false;
        bool b_showdue = false;
        bool b_showareas = false;
        bool b_showrespdep = false;
        bool b_showexecdep = false;
        bool b_inclplanwo = false;
        bool b_inclexewo = false;
        bool b_inclplantobj = false;
        bool fradatoexists = false;
        bool tildatoexists = false;
        bool b_showunits = false;
        bool b_showjobs = false;
        bool equip_accu = false;

        /// <summary>
        /// True once dato_fra or dato_til appears; it stops the constructor from deriving the
        /// from-date out of week or month numbers.
        /// </summary>
        bool b_datofound = false;

        /// <summary>
        /// The date text as given, and the parsed dates. A parsed date stays at the construction
        /// time when its filter is absent or fails to parse.
        /// </summary>
        string fradatotekst = "%";
        string tildatotekst = "%";
        DateTime fradato = DateTime.Now;
        DateTime tildato = DateTime.Now;

        string s_pro = "%";

        /// <summary>
        /// ColShow entries from col_ sort items, kept in the order they appeared.
        /// </summary>
        ArrayList al_columns;

        /// <summary>
        /// Lease and cost filter values, set straight from the filter list; unlike the
        /// '%'-defaulted fields above, they stay null when their field is absent.
        /// </summary>
        public string LeaseIdent { get; set; }
        public string ContractType { get; set; }
        public string BillingType { get; set; }
        public string CaseWorker { get; set; }
        public string BatchId { get; set; }
        public string CostCategory { get; set; }
        public string CostAccount { get; set; }
        public string CostService { get; set; }
        public string CostCenter { get; set; }
        public string CostOrg { get; set; }
        public string CostArticle { get; set; }
        public string ProjectCode { get; set; }

        /// <summary>
        /// One column choice from a col_ sort entry: the name after the col_ prefix, in the
        /// caller's case, and whether its value was J.
        /// </summary>
        public struct ColShow
        {
            public string ColumnName;
            public bool Show;
        }
        public bool EquipAccu { get { return equip_accu; } }
        public string OmradeListe { get { return s_omradeliste; } }
        public string JobbTyper { get { return s_jobbtyper; } }
        public bool FraDatoExist { get { return fradatoexists; } }
        public bool TilDatoExist { get { return tildatoexists; } }
        public int OmradeNivaa { get { return i_omrlevel; } }
        public bool VisEnheter { get { return b_showunits; } }
        public bool InklPlanAO { get { return b_inclplanwo; } }
        public bool InklUtfAO { get { return b_inclexewo; } }
        public bool InklUtstyr { get { return b_inclplantobj; } }
        public bool VisJobber { get { return b_showjobs; } }
        public bool VisPlanlagte { get { return b_showplanned; } }
        public bool VisUforutsette { get { return b_showufor; } }
        public bool VisForfalte { get { return b_showdue; } }
        public bool VisOmrader { get { return b_showareas; } }
        public bool VisAnsvAvd { get { return b_showrespdep; } }
        public bool VisUtfAvd { get { return b_showexecdep; } }
        /// <summary>
        /// OmradeWhere and UstyrsWhere stay empty when no area range, area list or level filter was
        /// given.
        /// </summary>
        public string OmradeWhere { get { return s_omrsqlgroup; } }
        public string UstyrsWhere { get { return s_utssqlgroup; } }
        public string GroupByOmrade { get { return s_groupbyfields; } }

        public ArrayList ShowColumns { get { return al_columns; } }

        public string Eiendom { get { return s_pro; } }
        public string Lager { get { return s_lager; } }
        public string Leverandor { get { return s_lev_k; } }
        public string Resdel { get { return s_resdel; } }
        public string SVerk { get { return s_sverk; } }
        public string OmradeFra { get { return s_omr_fra; } }
        public string OmradeTil { get { return s_omr_til; } }

        /// <summary>
        /// Reads any level by its number, e.g. K("4") returns ht_k["k4"]. A number without an entry
        /// in ht_k leads to an exception, as do the fixed K properties below if read before
        /// DecodeParams has run.
        /// </summary>
        public string K(string s_level) { return ht_k["k" + s_level].ToString(); } 

        public string K1 { get { return ht_k["k1"].ToString(); } }
        public string K2 { get { return ht_k["k2"].ToString(); } }
        public string K3 { get { return ht_k["k3"].ToString(); } }
        public string K4 { get { return ht_k["k4"].ToString(); } }
        public string K5 { get { return ht_k["k5"].ToString(); } }
        public string K6 { get { return ht_k["k6"].ToString(); } }
        public string K7 { get { return ht_k["k7"].ToString(); } }
        public string K8 { get { return ht_k["k8"].ToString(); } }
        public string K9 { get { return ht_k["k9"].ToString(); } }
        public string K10 { get { return ht_k["k10"].ToString(); } }

        /// <summary>
        /// Level-relative views of ht_k: with i_omrlevel 3, Omrade reads k3, Gruppe k4 and Del k8,
        /// matching the omr to del filter names in DecodeParams.
        /// </summary>
        public string Omrade { get { return ht_k["k" + i_omrlevel.ToString()].ToString(); } }
        public string Gruppe { get { return ht_k["k" + (i_omrlevel + 1).ToString()].ToString(); } }
        public string Enhet { get { return ht_k["k" + (i_omrlevel + 2).ToString()].ToString(); } }
        public string Komponent { get { return ht_k["k" + (i_omrlevel + 3).ToString()].ToString(); } }
        public string DelKomponent { get { return ht_k["k" + (i_omrlevel + 4).ToString()].ToString(); } }
        public string Del { get { return ht_k["k" + (i_omrlevel + 5).ToString()].ToString(); } }

        public string JobbspesKode { get { return s_js; } }
        public string Egenkolonne { get { return s_owncolumn; } }
        public string UtstyrType { get { return s_utstype; } }
        public string Navn { get { return s_navn; } }
        public string Tilstparamliste { get { return s_tilstparamliste; } }
        public string Tilstparams { get { return s_tilstparams; } }
        public string SerieNo { get { return s_serieno; } }
        public string Plassering { get { return s_plassering; } }
        public string Fabr_aar { get { return s_fabr_aar; } }
        public string Paramtype { get { return s_paramtype; } }
        public string Fabrikat { get { return s_fabrikat; } }
        public string Type_bet { get { return s_type_bet; } }
        public string AnsvAvd { get { return s_ansvavd; } }
        public string UtfAvd { get { return s_utfavd; } }
        public string Avd { get { return s_avd; } }

        public string Arsak { get { return s_arsak; } }
        public string Perskat { get { return s_perskat; } }
        public string PerskatFlere { get { return s_perskat_flere; } }
        public string SKAnsvKode { get { return s_SK_ansv_kode; } }
        public string SKAktvKode { get { return s_SK_aktv_kode; } }
        public string SKArtKode { get { return s_SK_art_kode; } }

        public string Prosjekt { get { return s_prosj; } }
        public string Utstyrseier { get { return s_eier; } }
        public string Objectid { get { return s_obj; } }
        public string Konto { get { return s_konto; } }
        public string Koststed { get { return s_koststed; } }
        public string KontoAnsv { get { return s_kontoansv; } }
        public string PersonK { get { return s_personk; } }
        public string Damdel { get { return s_damdel; } }
        public string Malepunkt { get { return s_malepunkt; } }
        public string Aar { get { return s_aar; } }
        public string Periode { get { return s_periode; } }
        public string UkeFra { get { return s_uke_fra; } }
        public string UkeTil { get { return s_uke_til; } }
        public string MndTil { get { return s_mnd_til; } }
        public string MndFra { get { return s_mnd_fra; } }
        public string AarTil { get { return s_aar_til; } }
        public string AarFra { get { return s_aar_fra; } }

        public DateTime FraDato { get { return fradato; } }
        public DateTime TilDato { get { return tildato; } }
        public string FraDatoTekst { get { return fradatotekst; } }
        public string TilDatoTekst { get { return tildatotekst; } }
        public string Prioritet { get { return s_prioritet; } }

        /// <summary>
        /// Looks up a filter that had no named branch. Keys were stored lower-cased and the
        /// Hashtable compares them case-sensitively, so the caller must pass the lower-case name.
        /// Absent or empty-valued filters give an empty string.
        /// </summary>
        public string GetParam(string s_key)
        {
            if (ht_others != null && ht_others.ContainsKey(s_key))
            {
                return ht_others[s_key].ToString();
            }
            return "";
        }

        /// <summary>
        /// Doubles each single quote so the value can sit between quotes in SQL text, e.g. a'b
        /// becomes a''b; null passes through as null.
        /// </summary>
        private static string SqlText(string s_value)
        {
            return s_value == null ? null : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Rebuilds a comma-separated list as quoted SQL literals. Each item is trimmed, one
        /// surrounding pair of quotes is removed, inner quotes are doubled and the item is quoted
        /// again. For example "'1', 2" becomes "'1','2'".
        /// </summary>
        private static string SqlTextList(string s_list)
        {
            string[] items = s_list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string s_item = items[i].Trim();
                if (s_item.Length >= 2 && s_item.StartsWith("'") && s_item.EndsWith("'"))
                {
                    s_item = s_item.Substring(1, s_item.Length - 2);
                }
                items[i] = "'" + SqlText(s_item) + "'";
            }
            return string.Join(",", items);
        }

        /// <summary>
        /// Must run before any level property is read, since it creates ht_k; the constructor calls
        /// it once. The group-by, area and equipment strings are appended to rather than reset, so
        /// each call adds to what earlier calls left.
        /// </summary>
        public void DecodeParams(ArrayList a_where, ArrayList a_sort)
        {
            // Area level by code plan: for EBL it is the configured number of equipment levels
            // minus five, so eight levels give 3. EBA uses 1, TFM uses 3, and any other plan keeps
            // the default 1.
            if (cStartData.CodePlanName == "EBL")
            {
                i_omrlevel = cStartData.NoOfEquipLevels - 5;
            }
            else if (cStartData.CodePlanName == "EBA")
            {
                i_omrlevel = 1;
            }
            else if (cStartData.CodePlanName == "TFM")
            {
                i_omrlevel = 3;
            }
            // Builds ", u.k1, u.k2, ..." up to the area level, then drops the leading ", "; with
            // level 3 the result is "u.k1, u.k2, u.k3". A level of 0 or less leaves the string
            // empty.
            for (int i = 1; i <= i_omrlevel; i++)
            {
                s_groupbyfields += ", u.k" + i.ToString();
            }

            if (s_groupbyfields.Length > 3)
            {
                s_groupbyfields = s_groupbyfields.Substring(2);
            }

            // All ten levels start as the wildcard before the filters run, so levels not named in
            // the filter list add no clause below.
            ht_k = new Hashtable();
            ht_k.Add("k1", "%");
            ht_k.Add("k2", "%");
            ht_k.Add("k3", "%");
            ht_k.Add("k4", "%");
            ht_k.Add("k5", "%");
            ht_k.Add("k6", "%");
            ht_k.Add("k7", "%");
            ht_k.Add("k8", "%");
            ht_k.Add("k9", "%");
            ht_k.Add("k10", "%");

            // The sort list carries display options, not ordering: named flags and col_ column
            // choices. Names are matched lower-cased and unknown names are ignored; a later entry
            // for the same flag overwrites an earlier one.
            al_columns = new ArrayList();
            if (a_sort != null && a_sort.Count > 0)
            {
                for (int k = 0; k < a_sort.Count; k++)
                {
                    cObject.PanQuery qry = (cObject.PanQuery)a_sort[k];

                    // Only an exact, case-sensitive J turns a flag on; any other value, including
                    // a lowercase j, turns it off.
                    if (qry.fieldname.ToLower() == "vis_plan")
                    {
                        if (qry.fieldvalue == "J")
                        {
                            b_showplanned = true;
                        }
                        else
                        {
                            b_showplanned = false;
                        }
                    }
                    else if (qry.fieldname.ToLower() == "inkl_utf_ao")
                    {
                        if (qry.fieldvalue == "J")
                        {
                            b_inclexewo = true;
                        }
                        else
                        {
                            b_inclexewo = false;
                        }
                    }
                    else if (qry.fieldname.ToLower() == "inkl_plan_ao")
                    {
                        if (qry.fieldvalue == "J")
                        {
                            b_inclplanwo = true;
                        }
                        else
                        {
                            b_inclplanwo = false;
                        }
                    }
                    else if (qry.fieldname.ToLower() == "inkl_utstyr")
                    {
                        if (qry.fieldvalue == "J")
                        {
                            b_inclplantobj = true;
                        }
                        else
                        {
                            b_inclplantobj = false;
                        }
                    }
                    else if (qry.fieldname.ToLower() == "vis_ufor")
                    {
                        if (qry.fieldvalue == "J")
                        {
                            b_showufor = true;
                        }
                        else
                        {
                            b_showufor = false;
                        }
                    }
                    else if (qry.fieldname.ToLower() == "vis_forf")
                    {
                        if (qry.fieldvalue == "J")
                        {
                            b_showdue = true;
                        }
                        else
                        {
                            b_showdue = false;
                        }
                    }
                    else if (qry.fieldname.ToLower() == "vis_omr")
                    {
                        if (qry.fieldvalue == "J")
                        {
                            b_showareas = true;
                        }
                        else
                        {
                            b_showareas = false;
                        }
                    }
                    else if (qry.fieldname.ToLower() == "vis_ansv")
                    {
                        if (qry.fieldvalue == "J")
                        {
                            b_showrespdep = true;
                        }
                        else
                        {
                            b_showrespdep = false;
                        }
                    }
                    else if (qry.fieldname.ToLower() == "vis_utf")
                    {
                        if (qry.fieldvalue == "J")
                        {
                            b_showexecdep = true;
                        }
                        else
                        {
                            b_showexecdep = false;
                        }
                    }
                    else if (qry.fieldname.ToLower() == "vis_enh")
                    {
                        if (qry.fieldvalue == "J")
                        {
                            b_showunits = true;
                        }
                        else
                        {
                            b_showunits = false;
                        }
                    }
                    else if (qry.fieldname.ToLower() == "vis_jobb")
                    {
                        if (qry.fieldvalue == "J")
                        {
                            b_showjobs = true;
                        }
                        else
                        {
                            b_showjobs = false;
                        }
                    }
                    else if (qry.fieldname.ToLower().StartsWith("col_"))
                    {
                        ColShow cols = new ColShow();
                        // The prefix test is lower-cased, but Substring keeps the original case of
                        // the column name.
                        cols.ColumnName = qry.fieldname.Substring(4);
                        if (qry.fieldvalue == "J")
                        {
                            cols.Show = true;
                        }
                        else
                        {
                            cols.Show = false;
                        }
                        al_columns.Add(cols);
                    }
                }
            }

            // Each filter entry is matched by its lower-cased name, and unknown names with a value
            // go to ht_others. Entries are handled in list order, so a later value for the same
            // level overwrites an earlier one. That includes a relative name such as omr that
            // points at a level already set by a kN entry.
            if (a_where != null && a_where.Count > 0)
            {
                for (int i = 0; i < a_where.Count; i++)
                {
                    cObject.PanQuery qry = (cObject.PanQuery)a_where[i];

                    // The jobbkat_k field fills s_ansvavd, which AnsvAvd returns.
                    if (qry.fieldname.ToLower() == "jobbkat_k")
                    {
                        s_ansvavd = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "utf_avd")
                    {
                        s_utfavd = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "lea_type")
                    {
                        this.ContractType = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "lease_ident")
                    {
                        this.LeaseIdent = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "contr_fsuser_code")
                    {
                        this.CaseWorker = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "batch_id")
                    {
                        this.BatchId = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "ecoact_code")
                    {
                        this.CostAccount = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "ecocost_code")
                    {
                        this.CostCenter = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "ecoorg_code")
                    {
                        this.CostOrg = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "ecoserv_code")
                    {
                        this.CostService = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "prosj_ref")
                    {
                        this.ProjectCode = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "article")
                    {
                        this.CostArticle = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "leaadd_id")
                    {
                        this.CostCategory = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "leainv_type")
                    {
                        this.BillingType = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "avd")
                    {
                        s_avd = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "pro_code")
                    {
                        s_pro = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "prosj_ref" || qry.fieldname.ToLower() == "prosjekt_k")
                    {
                        s_prosj = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "sverk_k")
                    {
                        s_sverk = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "resdel_k")
                    {
                        s_resdel = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "reslager_k")
                    {
                        s_lager = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "lev_k")
                    {
                        s_lev_k = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "jobbspes_k")
                    {
                        s_js = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "arsak_k")
                    {
                        s_arsak = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "perskat_k")
                    {
                        s_perskat = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "aar")
                    {
                        s_aar = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "periode")
                    {
                        s_periode = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "aar_fra")
                    {
                        s_aar_fra = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "aar_til")
                    {
                        s_aar_til = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "mnd_fra")
                    {
                        s_mnd_fra = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "mnd_til")
                    {
                        s_mnd_til = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "uke_fra")
                    {
                        s_uke_fra = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "uke_til")
                    {
                        s_uke_til = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "omr_fra")
                    {
                        s_omr_fra = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "omr_til")
                    {
                        s_omr_til = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "navn")
                    {
                        s_navn = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "utstyr_k")
                    {
                        s_utstype = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "owncolumn")
                    {
                        s_owncolumn = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "paramnr")
                    {
                        s_paramtype = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "fabr_aar")
                    {
                        s_fabr_aar = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "serienr")
                    {
                        s_serieno = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "plassering")
                    {
                        s_plassering = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "tilstparamliste")
                    {
                        // The tilstparamliste field fills s_tilstparams; the SQL fragment built
                        // from it after the loop goes into s_tilstparamliste.
                        s_tilstparams = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "fabrikat")
                    {
                        s_fabrikat = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "type_bet")
                    {
                        s_type_bet = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "objectid")
                    {
                        s_obj = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "konto")
                    {
                        s_konto = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "kostnadssted")
                    {
                        s_koststed = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "kontoansv")
                    {
                        s_kontoansv = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "person_k")
                    {
                        s_personk = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "akt_kode")
                    {
                        s_SK_aktv_kode = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "ansv_kode")
                    {
                        s_SK_ansv_kode = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "art_kode")
                    {
                        s_SK_art_kode = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "damdel")
                    {
                        s_damdel = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "malepkt")
                    {
                        s_malepunkt = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "eier")
                    {
                        s_eier = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "prioritet")
                    {
                        // An empty priority falls back to the wildcard, so it counts as not given.
                        s_prioritet = qry.fieldvalue;
                        if (s_prioritet.Length == 0)
                        {
                            s_prioritet = "%";
                        }
                    }
                    else if (qry.fieldname.ToLower() == "equip_accu")
                    {
                        // Only a J value changes this flag; any other value leaves it as it was,
                        // false by default.
                        if (qry.fieldvalue == "J")
                        {
                            equip_accu = true;
                        }
                    }
                    else if (qry.fieldname.ToLower() == "k1")
                    {
                        ht_k["k1"] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "k2")
                    {
                        ht_k["k2"] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "k3")
                    {
                        ht_k["k3"] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "k4")
                    {
                        ht_k["k4"] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "k5")
                    {
                        ht_k["k5"] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "k6")
                    {
                        ht_k["k6"] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "k7")
                    {
                        ht_k["k7"] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "k8")
                    {
                        ht_k["k8"] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "k9")
                    {
                        ht_k["k9"] = qry.fieldvalue;
                    }

                    else if (qry.fieldname.ToLower() == "k10")
                    {
                        ht_k["k10"] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "omradeliste")
                    {
                        s_omradeliste = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "jobbtyper") // kan være: '1','2','3'
                    {
                        // Null, empty or '%' clears the job type clause. Any other value limits
                        // jobs to the given control types. Example: "'1','5'" gives " and
                        // (j.js_objectid in (select objectid from t29jobb_spesifikasjon where
                        // styringstype in ('1','5')) or j.jobbspes_k = '++')".
                        if (qry.fieldvalue == null || qry.fieldvalue == "%" || qry.fieldvalue.Length == 0)
                        {
                            s_jobbtyper = "";
                        }
                        else
                        {
                            s_jobbtyper = "j.js_objectid in (select objectid from t29jobb_spesifikasjon where styringstype in (" + SqlTextList(qry.fieldvalue) + "))";
                            // These checks run on the raw value, so codes must arrive quoted, as
                            // in '5'. An unquoted 5 still enters the in-list through SqlTextList,
                            // but it adds none of these extra or-conditions.
                            if (qry.fieldvalue.Contains("'5'"))
                            {
                                s_jobbtyper += " or j.jobbspes_k = '++'";
                            }
                            if (qry.fieldvalue.Contains("'8'"))
                            {
                                s_jobbtyper += " or j.jobbspes_k in ('**', '§?', '§*')";
                            }
                            if (qry.fieldvalue.Contains("'FJ'"))
                            {
                                s_jobbtyper += " or j.jobbspes_k in ('**')";
                            }
                            if (qry.fieldvalue.Contains("'BEST'"))
                            {
                                s_jobbtyper += " or j.bestilling = 'B'";
                            }
                            // The parentheses keep the or-terms together when the fragment is
                            // appended after other and-conditions.
                            s_jobbtyper = " and (" + s_jobbtyper + ")";
                        }
                    }
                    else if (qry.fieldname.ToLower() == "perskat_flere") // kan være: '1','2','3'
                    {
                        // Null or empty keeps the wildcard; any other value is stored as given,
                        // without quoting.
                        if (qry.fieldvalue == null || qry.fieldvalue.Length == 0)
                        {
                            s_perskat_flere = "%";
                        }
                        else
                        {
                            s_perskat_flere = qry.fieldvalue;
                        }
                    }
                    else if (qry.fieldname.ToLower() == "omr")
                    {
                        // Relative level names: omr writes level i_omrlevel and each following
                        // name writes one level deeper, so with level 3 komp writes k6.
                        ht_k["k" + i_omrlevel.ToString()] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "grp")
                    {
                        ht_k["k" + (i_omrlevel + 1).ToString()] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "enh")
                    {
                        ht_k["k" + (i_omrlevel + 2).ToString()] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "komp")
                    {
                        ht_k["k" + (i_omrlevel + 3).ToString()] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "delkomp")
                    {
                        ht_k["k" + (i_omrlevel + 4).ToString()] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "del")
                    {
                        ht_k["k" + (i_omrlevel + 5).ToString()] = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "dato_fra")
                    {
                        // The text and both flags are set even when parsing fails. A bad date then
                        // leaves fradato at its construction-time value while FraDatoExist still
                        // reports true.
                        fradatotekst = qry.fieldvalue;
                        fradatoexists = true;
                        b_datofound = true;
                        try
                        {
                            fradato = Convert.ToDateTime(qry.fieldvalue);
                        }
                        catch { }
                    }
                    else if (qry.fieldname.ToLower() == "dato_til")
                    {
                        tildatotekst = qry.fieldvalue;
                        tildatoexists = true;
                        b_datofound = true;
                        try
                        {
                            tildato = Convert.ToDateTime(qry.fieldvalue);
                        }
                        catch { }
                    }
                    else if (qry.fieldvalue.Length > 0)
                    {
                        // Leftover entries go to ht_others only when non-empty; Hashtable.Add
                        // throws if the same lower-cased name arrives here twice.
                        if (ht_others == null)
                        {
                            ht_others = new Hashtable();
                        }
                        ht_others.Add(qry.fieldname.ToLower(), qry.fieldvalue);
                    }   
                }

                // Giving either bound writes a range on the area level into both fragments.
                // Example: level 2 with from A and to C gives " and u.k2 >= 'A' and u.k2 <= 'C'".
                if (s_omr_fra != "%" || s_omr_til != "%")
                {
                    s_utssqlgroup = " and u.k" + i_omrlevel.ToString() + " >= '" + SqlText(s_omr_fra) + "' and u.k" + i_omrlevel.ToString() + " <= '" + SqlText(s_omr_til) + "'";
                    s_omrsqlgroup = " and k" + i_omrlevel.ToString() + " >= '" + SqlText(s_omr_fra) + "' and k" + i_omrlevel.ToString() + " <= '" + SqlText(s_omr_til) + "'";
                }

                // A comma list becomes an in-list after quote doubling, e.g. "A,B" at level 1
                // gives " and u.k1 in ('A','B')". Spaces after the commas stay in the values.
                if (s_omradeliste != "%")
                {
                    s_utssqlgroup += " and u.k" + i_omrlevel.ToString() + " in ('" + SqlText(s_omradeliste).Replace(",", "','") + "')";
                    s_omrsqlgroup += " and k" + i_omrlevel.ToString() + " in ('" + SqlText(s_omradeliste).Replace(",", "','") + "')";
                }

                // Each level still differing from '%' adds a LIKE condition to the equipment
                // fragment; only levels up to i_omrlevel also go into the area fragment. With
                // level 3, a k5 filter "X%" adds " and u.k5 like 'X%'" to the equipment fragment
                // alone.
                for (int i = 1; i <= 10; i++)
                {
                    if (ht_k["k" + i.ToString()].ToString() != "%")
                    {
                        s_utssqlgroup += " and u.k" + i.ToString() + " like '" + SqlText(ht_k["k" + i.ToString()].ToString()) + "'";
                        if (i <= i_omrlevel)
                        {
                            s_omrsqlgroup += " and k" + i.ToString() + " like '" + SqlText(ht_k["k" + i.ToString()].ToString()) + "'";
                        }
                    }
                }

                // Condition parameters become an in-list on the description column for the current
                // language, whose name ends in cStartData.LangSuffix; "A,B" gives in ('A','B').
                if (s_tilstparams != "%")
                {
                    s_tilstparamliste += " and p.beskrivelse_" + cStartData.LangSuffix + " in ('" + SqlText(s_tilstparams).Replace(",", "','") + "')";
                }
            }
        }

        /// <summary>
        /// Henter ut visningstekst for parameteren. For de fleste felt blir det bare returnert verdien i fieldvalue, 
        /// men for Objectid blir det returnert visningen i stedet som blant annet inneholder kommunenr og hele tagget for objektet.
        /// </summary>
        /// <param name="qry"></param>
        /// <returns></returns>
        public static string GetDisplayValue(cObject.PanQuery qry)
        {
            if (qry.fieldname.ToLower() == "objectid")
            {
                return cCommonSQL.ObjectNameFullTag(ActiveDatabase.DatabaseHandler, qry.fieldvalue);
            }
            // Outside objectid, a non-empty display text takes precedence over the raw value.
            if (qry.fielddisplayvalue != null && qry.fielddisplayvalue.Length > 0)
            {
                return qry.fielddisplayvalue;
            }
            return qry.fieldvalue;

        }

        /// <summary>
        /// Decodes first, then derives dates. The from-date comes from week or month numbers only
        /// when no explicit date was given. The to-date comes from them whenever they are present,
        /// replacing any dato_til value.
        /// </summary>
        public cReportParams(ArrayList a_where, ArrayList a_sort)
        {
            DecodeParams(a_where, a_sort);

            if (!b_datofound)
            {
                // Week takes precedence over month when both are given. Parse errors in the week
                // branch are swallowed and leave the from-date as it was.
                if (s_aar_fra != null && s_aar_fra.Length > 0 && s_uke_fra != null && s_uke_fra.Length > 0)
                {
                    // bruke uke og år
                    int uke = 0;
                    int aar = 0;
                    try
                    {
                        uke = Convert.ToInt32(s_uke_fra);
                        aar = Convert.ToInt32(s_aar_fra);
                        // Starts at 1 January of the current year, moves to the same day in year
                        // aar, then goes uke weeks forward as a first guess. The culture calendar,
                        // using the configured week rule and first day, gives that day's actual
                        // week number, and the guess is shifted by the difference in weeks.
                        DateTime tilaar = DateTime.Now;
                        tilaar = tilaar.AddDays(-DateTime.Now.DayOfYear + 1);
                        DateTime tmpaar = tilaar.AddYears(aar - DateTime.Now.Year);
                        DateTime nowtme = tmpaar.AddDays((uke * 7));
                        int findweek = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(nowtme, cStartData.CalendarWeekRule, cStartData.DayOfWeek);
                        nowtme = nowtme.AddDays((uke - findweek) * 7);
                        // DayOfWeek counts Sunday as 0; mapping it to 7 gives Monday 1 to Sunday
                        // 7, so subtracting newday-1 days lands on Monday. A Wednesday (3) moves
                        // back two days.
                        int newday = Convert.ToInt32(nowtme.DayOfWeek);
                        if (newday == 0) newday = 7;
                        fradato = nowtme.AddDays(-(newday - 1));
                        // The text form is updated only here, on success; the month branch below
                        // sets fradato but leaves fradatotekst unchanged.
                        fradatotekst = fradato.ToShortDateString();
                    }
                    catch { }
                }
                else if (s_aar_fra != null && s_aar_fra.Length > 0 && s_mnd_fra != null && s_mnd_fra.Length > 0)
                {
                    // Month start is day 1 of the parsed year and month. Unlike the week branch,
                    // an unparsable or out-of-range value throws out of the constructor.
                    fradato = new DateTime(Convert.ToInt32(s_aar_fra), Convert.ToInt32(s_mnd_fra), 1);
                }
            }

            // The to-date uses the same week guess as the from-date but ends on that week's
            // Sunday: a Wednesday (3) moves forward 7-3 = 4 days.
            if (s_aar_til != null && s_aar_til.Length > 0 && s_uke_til != null && s_uke_til.Length > 0)
            {
                // bruke uke og år
                int uke = 0;
                int aar = 0;
                try
                {
                    uke = Convert.ToInt32(s_uke_til);
                    aar = Convert.ToInt32(s_aar_til);
                    DateTime tilaar = DateTime.Now;
                    tilaar = tilaar.AddDays(-DateTime.Now.DayOfYear + 1);
                    DateTime tmpaar = tilaar.AddYears(aar - DateTime.Now.Year);
                    DateTime nowtme = tmpaar.AddDays((uke * 7));
                    int findweek = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(nowtme, cStartData.CalendarWeekRule, cStartData.DayOfWeek);
                    nowtme = nowtme.AddDays((uke - findweek) * 7);
                    int newday = Convert.ToInt32(nowtme.DayOfWeek);
                    if (newday == 0) newday = 7;
                    tildato = nowtme.AddDays(7 - newday);
                    tildatotekst = tildato.ToShortDateString();
                }
                catch { }
            }
            else if (s_aar_til != null && s_aar_til.Length > 0 && s_mnd_til != null && s_mnd_til.Length > 0)
            {
                // Month end: February takes its length for that year from DateTime.DaysInMonth,
                // April, June, September and November take 30, and all others take 31, so month 4
                // gives day 30. Parse errors here are not caught, and tildatotekst is not updated.
                int dager = Convert.ToInt32(s_mnd_til);
                string s_dager = "31";
                if (dager == 2)
                {
                    s_dager = DateTime.DaysInMonth(Convert.ToInt32(s_aar_til), 2).ToString();
                }
                else if (dager == 4 || dager == 6 || dager == 9 || dager == 11)
                {
                    s_dager = "30";
                }
                tildato = new DateTime(Convert.ToInt32(s_aar_til), Convert.ToInt32(s_mnd_til), Convert.ToInt32(s_dager));
            }
        }

        /// <summary>
        /// Replaces the placeholders p_lager_p, p_resdel_p and p_sverk_p in the given SQL with the
        /// quote-doubled Lager, Resdel and SVerk values. A filter that was not given is substituted
        /// as '%'.
        /// </summary>
        public string SetParams(string s_sql)
        {
            return s_sql.Replace("p_lager_p", SqlText(Lager)).Replace("p_resdel_p", SqlText(Resdel)).Replace("p_sverk_p", SqlText(SVerk));
        }
    }
}
