/*
 * Collects report filter and display options from two lists of query entries and turns them into
 * typed values, date bounds and SQL fragments. The constructor runs DecodeParams, which reads
 * display flags and column choices from the sort list and filter values from the where list. It
 * then derives FraDato and TilDato from a week or month plus a year when those were given.
 * Equipment-level filters sit in a table keyed k1 to k10 and are built into two WHERE fragments,
 * one for a table aliased u and one unprefixed. SetParams fills placeholders in supplied SQL, and
 * GetParam returns entries that matched no known name.
 */
using System;
using System.Collections;
using JTLib;
using JTDBConn;
using DBscripts;

namespace WELDEBEX
{
    /// <summary>
    /// Every getter returns state settled during construction; nothing here changes it afterwards
    /// except a further direct call to the public DecodeParams.
    /// </summary>
    public class cReportParams
    {
        #region Variables
        /// <summary>
        /// Filter strings default to "%". The k-level filters treat "%" as no filter. A value from
        /// the where list replaces the default verbatim, so an entry with an empty value leaves an
        /// empty string rather than "%", except for prioritet and perskat_flere, which fall back to
        /// "%".
        /// </summary>
        private string s_ansvavd = "%";
        private string s_utfavd = "%";
        private string s_avd = "%";
        private string s_js = "%";
        private string s_utstype = "%";
        private string s_navn = "%";
        private string s_paramtype = "%";
        private string s_tilstparams = "%";
        /// <summary>
        /// Starts empty and gets an " and p.beskrivelse_... in (...)" clause only when
        /// s_tilstparams was set in the where list.
        /// </summary>
        private string s_tilstparamliste = "";
        private string s_fabr_aar = "%";
        private string s_serieno = "%";
        private string s_fabrikat = "%";
        private string s_plassering = "%";
        private string s_type_bet = "%";
        private string s_eier = "%";
        private string s_lager = "%";
        private string s_lev_k = "%";
        private string s_resdel = "%";
        private string s_sverk = "%";
        private string s_omr_fra = "%";
        private string s_omr_til = "%";
        /// <summary>
        /// Week, month and year bounds stay empty unless supplied; the constructor treats null or
        /// empty as absent when deciding how to derive the date range.
        /// </summary>
        private string s_uke_fra = "";
        private string s_uke_til = "";
        private string s_mnd_fra = "";
        private string s_mnd_til = "";
        private string s_aar_fra = "";
        private string s_aar_til = "";
        private string s_owncolumn = "";
        /// <summary>
        /// Equipment level that counts as the area; 1 unless DecodeParams recomputes it for one
        /// code plan. The relative keys omr through del and the accessors Omrade through Del count
        /// upward from this level.
        /// </summary>
        private int i_omrlevel = 1;
        private bool b_showplanned = false;
        private bool b_showufor = false;
        private bool b_showdue = false;
        private bool b_showareas = false;
        private bool b_showrespdep = false;
        private bool b_showexecdep = false;
        private bool b_inclplanwo = false;
        private bool b_inclexewo = false;
        private bool b_inclplantobj = false;
        /// <summary>
        /// Comma list "u.k1, ..., u.kN" for N equal to the area level, built once in DecodeParams.
        /// </summary>
        private string s_groupbyfields = "";
        /// <summary>
        /// Area and level filters for a table aliased u; empty or starting with " and ", so it can
        /// be appended to an existing WHERE clause.
        /// </summary>
        private string s_utssqlgroup = "";
        /// <summary>
        /// Same filters without the alias, restricted to levels up to the area level.
        /// </summary>
        private string s_omrsqlgroup = "";
        private string s_arsak = "%";
        private string s_perskat = "%";
        private string s_prosj = "%";
        private string s_obj = "";
        private string s_konto = "%";
        private string s_koststed = "%";
        private string s_kontoansv = "%";
        private string s_personk = "%";
        private string s_damdel = "%";
        private string s_malepunkt = "%";
        private string s_aar = "";
        private string s_periode = "";
        private string s_prioritet = "%";
        private string s_omradeliste = "%";
        /// <summary>
        /// Either empty or a complete " and (...)" predicate over alias j, built from the jobbtyper
        /// entry.
        /// </summary>
        private string s_jobbtyper = "";
        private string s_perskat_flere = "%";

        private string s_SK_ansv_kode = "";
        private string s_SK_aktv_kode = "";
        private string s_SK_art_kode = "";
        /// <summary>
        /// The text forms start as "%" and change only when a date is given or a week is resolved.
        /// The DateTime fields start at construction time and keep it when no bound is supplied or
        /// parsing fails.
        /// </summary>
        private string fradatotekst = "%";
        private string tildatotekst = "%";
        /// <summary>
        /// Set only by explicit dato_fra or dato_til entries, never by week or month derivation.
        /// </summary>
        private bool fradatoexists = false;
        private bool tildatoexists = false;
        private DateTime fradato = DateTime.Now;
        private DateTime tildato = DateTime.Now;

        /// <summary>
        /// After DecodeParams, keys k1 to k10 are always present, each "%" until overridden. Every
        /// K accessor reads from this table, and a key outside that range yields null, so ToString
        /// throws.
        /// </summary>
        private Hashtable ht_k;
        /// <summary>
        /// Created only when a where entry with an unknown name and a non-empty value arrives, so
        /// it can stay null; GetParam checks for that.
        /// </summary>
        private Hashtable ht_others;

        private bool b_showunits = false;
        private bool b_showjobs = false;
        private bool equip_accu = false;
        private string s_pro = "%";
        /// <summary>
        /// Set when dato_fra or dato_til is present; the constructor then skips deriving the start
        /// date from a week or month.
        /// </summary>
        private bool b_datofound = false;
        
        /// <summary>
        /// Holds ColShow values in sort-list order.
        /// </summary>
        private ArrayList al_columns;
        #endregion

        /// <summary>
        /// Either list may be null or empty; with no where entries every filter keeps its default
        /// and no SQL fragment is built. Decoding must come first because the date derivation below
        /// reads the year, week and month strings it sets.
        /// </summary>
        public cReportParams(ArrayList a_where, ArrayList a_sort)
        {
            DecodeParams(a_where, a_sort);

            int si_uke; int si_aar; DateTime date; DateTime newdate; int i_noofday; string lastday;
            // Explicit dates take precedence only for the start bound; a week plus year is tried
            // before a month plus year.
            if (!b_datofound)
            {
                if (s_aar_fra != null && s_aar_fra.Length > 0 &&
                    s_uke_fra != null && s_uke_fra.Length > 0)
                {
                    si_uke = 0; si_aar = 0;
                    try
                    {
                        // A non-numeric week or year lands in the empty catch, leaving fradato at
                        // construction time and fradatotekst as "%".
                        si_uke = Convert.ToInt32(s_uke_fra); si_aar = Convert.ToInt32(s_aar_fra);
                        date = DateTime.Now;
                        // Steps back to the first day of the current year, keeping the current
                        // time of day, which fradato therefore carries as well.
                        date = date.AddDays(-DateTime.Now.DayOfYear + 1);
                        // Moves that first day to the requested year.
                        newdate = date.AddYears(si_aar - DateTime.Now.Year);
                        // First guess: week n starts roughly 7n days after the first day of the
                        // year.
                        newdate = newdate.AddDays(7 * si_uke);
                        // GetWeekOfYear, under the configured week rule and first weekday, tells
                        // which week the guess really fell in, and the next line shifts by the
                        // difference. For example, asking for week 10 lands 70 days in; if that
                        // day counts as week 11, the guess moves back 7 days into week 10.
                        i_noofday = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(newdate, cStartData.CalendarWeekRule, cStartData.DayOfWeek);
                        newdate = newdate.AddDays((si_uke - i_noofday) * 7);
                        // DayOfWeek counts Sunday as 0 and Monday as 1. Subtracting (day - 1)
                        // therefore moves to Monday. For example, a Wednesday (3) is moved back 2
                        // days.
                        // Sunday is then treated as 7, so it is moved back 6 days.
                        i_noofday = Convert.ToInt32(newdate.DayOfWeek);
                        if (i_noofday == 0) i_noofday = 7;
                        fradato = newdate.AddDays(-(i_noofday - 1));
                        // Only the week branch fills fradatotekst; ToShortDateString follows the
                        // current culture.
                        fradatotekst = fradato.ToShortDateString();
                    }
                    catch { }
                }
                else if (s_aar_fra != null && s_aar_fra.Length > 0 &&
                    s_mnd_fra != null && s_mnd_fra.Length > 0)
                {
                    // Used only when no week was given. Builds the 1st of the month in the
                    // day.month.year form that nb-NO parses, at midnight. This branch has no try,
                    // so a month and year that do not form a date throw out of the constructor,
                    // and fradatotekst stays "%".
                    fradato = Convert.ToDateTime("01." + s_mnd_fra + "." + s_aar_fra, new System.Globalization.CultureInfo("nb-NO"));
                }
            }

            // The end bound is derived whether or not explicit dates were given, so a year plus a
            // week or month here overwrites a parsed dato_til value.
            if (s_aar_til != null && s_aar_til.Length > 0 &&
                s_uke_til != null && s_uke_til.Length > 0)
            {
                si_uke = 0; si_aar = 0;
                try
                {
                    // Failures here are swallowed the same way and leave tildato and tildatotekst
                    // unchanged.
                    si_uke = Convert.ToInt32(s_uke_til); si_aar = Convert.ToInt32(s_aar_til);
                    date = DateTime.Now;
                    date = date.AddDays(-DateTime.Now.DayOfYear + 1);
                    newdate = date.AddYears(si_aar - DateTime.Now.Year);
                    newdate = newdate.AddDays(7 * si_uke);
                    i_noofday = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(newdate, cStartData.CalendarWeekRule, cStartData.DayOfWeek);
                    newdate = newdate.AddDays((si_uke - i_noofday) * 7);
                    i_noofday = Convert.ToInt32(newdate.DayOfWeek);
                    if (i_noofday == 0) i_noofday = 7;
                    // Adding 7 - day moves to the end of the week. For example, a Wednesday (3) is
                    // moved forward 4 days to Sunday, and a Sunday stays where it is.
                    tildato = newdate.AddDays(7 - i_noofday);
                    tildatotekst = tildato.ToShortDateString();
                }
                catch { }
            }
            else if (s_aar_til != null && s_aar_til.Length > 0 &&
                s_mnd_til != null && s_mnd_til.Length > 0)
            {
                // si_aar is reused to hold the month number. Convert.ToInt32 sits outside any try,
                // so a non-numeric month throws.
                si_aar = Convert.ToInt32(s_mnd_til);
                lastday = "31";
                // February takes its length from the target year, giving 29 in a leap year and 28
                // otherwise; April, June, September and November give 30, every other month 31.
                if (si_aar == 2) lastday = DateTime.DaysInMonth(Convert.ToInt32(s_aar_til), 2).ToString();
                else if (si_aar == 4 || si_aar == 6 || si_aar == 9 || si_aar == 11)
                    lastday = "30";
                // The result is midnight at the start of the last day, and tildatotekst is left as
                // it was.
                tildato = Convert.ToDateTime(lastday + "." + s_mnd_til + "." + s_aar_til, new System.Globalization.CultureInfo("nb-NO"));
            }
        }

        /// <summary>
        /// Display choice for one column, built from a sort entry whose name starts with col_. It
        /// is a value type, so the ArrayList holds boxed copies, and changing a copy read out of
        /// ShowColumns does not change the stored one.
        /// </summary>
        public struct ColShow
        {
            public string ColumnName;
            public bool Show;
        }

        public bool EquipAccu
        {
            get { return equip_accu; }
        }

        public string OmradeListe
        {
            get { return s_omradeliste; }
        }

        public string JobbTyper
        {
            get { return s_jobbtyper; }
        }

        /// <summary>
        /// True whenever a dato_fra entry was present, even if its text could not be parsed.
        /// </summary>
        public bool FraDatoExist
        {
            get { return fradatoexists; }
        }

        /// <summary>
        /// True whenever a dato_til entry was present, parsed or not.
        /// </summary>
        public bool TilDatoExist
        {
            get { return tildatoexists; }
        }

        public int OmradeNivaa
        {
            get { return i_omrlevel; }
        }

        public bool VisEnheter
        {
            get { return b_showunits; }
        }

        public bool InklPlanAO
        {
            get { return b_inclplanwo; }
        }

        public bool InklUtfAO
        {
            get { return b_inclexewo; }
        }

        public bool InklUtstyr
        {
            get { return b_inclplantobj; }
        }

        public bool VisJobber
        {
            get { return b_showjobs; }
        }


        public bool VisPlanlagte
        {
            get { return b_showplanned; }
        }

        public bool VisUforutsette
        {
            get { return b_showufor; }
        }

        public bool VisForfalte
        {
            get { return b_showdue; }
        }

        public bool VisOmrader
        {
            get { return b_showareas; }
        }

        public bool VisAnsvAvd
        {
            get { return b_showrespdep; }
        }

        public bool VisUtfAvd
        {
            get { return b_showexecdep; }
        }

        /// <summary>
        /// Both where properties return fragments built at the end of DecodeParams. They are empty
        /// unless the where list set an area range, area list or level filter, and each begins with
        /// " and ".
        /// </summary>
        public string OmradeWhere
        {
            get { return s_omrsqlgroup; }
        }

        public string UstyrsWhere
        {
            get { return s_utssqlgroup; }
        }

        /// <summary>
        /// For area level 3 this is "u.k1, u.k2, u.k3".
        /// </summary>
        public string GroupByOmrade
        {
            get { return s_groupbyfields; }
        }

        /// <summary>
        /// Entries in sort-list order; a column named twice appears twice.
        /// </summary>
        public ArrayList ShowColumns
        {
            get { return al_columns; }
        }

        public string Eiendom
        {
            get { return s_pro; }
        }

        public string Lager
        {
            get { return s_lager; }
        }

        public string Leverandor
        {
            get { return s_lev_k; }
        }

        public string Resdel
        {
            get { return s_resdel; }
        }

        public string SVerk
        {
            get { return s_sverk; }
        }

        public string OmradeFra
        {
            get { return s_omr_fra; }
        }

        public string OmradeTil
        {
            get { return s_omr_til; }
        }

        /// <summary>
        /// Looks up "k" + s_level, so "3" reads k3. The argument must name a level from 1 to 10, or
        /// the null from the missing key makes ToString throw.
        /// </summary>
        public string K(string s_level)
        {
            return ht_k["k"+s_level].ToString();
        }

        public string K1
        {
            get { return ht_k["k1"].ToString(); }
        }

        public string K2
        {
            get { return ht_k["k2"].ToString(); }
        }

        public string K3
        {
            get { return ht_k["k3"].ToString(); }
        }

        public string K4
        {
            get { return ht_k["k4"].ToString(); }
        }

        public string K5
        {
            get { return ht_k["k5"].ToString(); }
        }

        public string K6
        {
            get { return ht_k["k6"].ToString(); }
        }

        public string K7
        {
            get { return ht_k["k7"].ToString(); }
        }

        public string K8
        {
            get { return ht_k["k8"].ToString(); }
        }

        public string K9
        {
            get { return ht_k["k9"].ToString(); }
        }

        public string K10
        {
            get { return ht_k["k10"].ToString(); }
        }

        /// <summary>
        /// Omrade reads the key at the area level, and Gruppe through Del read the next five keys,
        /// so at level 2 they read k2 to k7. The area level plus 5 must not pass 10.
        /// </summary>
        public string Omrade
        {
            get { return ht_k["k" + i_omrlevel.ToString()].ToString(); }
        }

        public string Gruppe
        {
            get { return ht_k["k" + (i_omrlevel + 1).ToString()].ToString(); }
        }

        public string Enhet
        {
            get { return ht_k["k" + (i_omrlevel + 2).ToString()].ToString(); }
        }

        public string Komponent
        {
            get { return ht_k["k" + (i_omrlevel + 3).ToString()].ToString(); }
        }

        public string DelKomponent
        {
            get { return ht_k["k" + (i_omrlevel + 4).ToString()].ToString(); }
        }

        public string Del
        {
            get { return ht_k["k" + (i_omrlevel + 5).ToString()].ToString(); }
        }

        public string JobbspesKode
        {
            get { return s_js; }
        }

        public string Egenkolonne
        {
            get { return s_owncolumn; }
        }

        public string UtstyrType
        {
            get { return s_utstype; }
        }

        public string Navn
        {
            get { return s_navn; }
        }

        /// <summary>
        /// Holds the SQL clause built from Tilstparams, not the raw value.
        /// </summary>
        public string Tilstparamliste
        {
            get { return s_tilstparamliste; }
        }

        /// <summary>
        /// Holds the raw value of the where entry named tilstparamliste.
        /// </summary>
        public string Tilstparams
        {
            get { return s_tilstparams; }
        }

        public string SerieNo
        {
            get { return s_serieno; }
        }

        public string Plassering
        {
            get { return s_plassering; }
        }

        public string Fabr_aar
        {
            get { return s_fabr_aar; }
        }

        public string Paramtype
        {
            get { return s_paramtype; }
        }

        public string Fabrikat
        {
            get { return s_fabrikat; }
        }

        public string Type_bet
        {
            get { return s_type_bet; }
        }

        public string AnsvAvd
        {
            get { return s_ansvavd; }
        }

        public string UtfAvd
        {
            get { return s_utfavd; }
        }

        public string Avd
        {
            get { return s_avd; }
        }

        public string Arsak
        {
            get { return s_arsak; }
        }

        public string Perskat
        {
            get { return s_perskat; }
        }

        public string PerskatFlere
        {
            get { return s_perskat_flere; }
        }

        public string SKAnsvKode
        {
            get { return s_SK_ansv_kode; }
        }

        public string SKAktvKode
        {
            get { return s_SK_aktv_kode; }
        }

        public string SKArtKode
        {
            get { return s_SK_art_kode; }
        }

        public string Prosjekt
        {
            get { return s_prosj; }
        }

        public string Utstyrseier
        {
            get { return s_eier; }
        }

        public string Objectid
        {
            get { return s_obj; }
        }

        public string Konto
        {
            get { return s_konto; }
        }

        public string Koststed
        {
            get { return s_koststed; }
        }

        public string KontoAnsv
        {
            get { return s_kontoansv; }
        }

        public string PersonK
        {
            get { return s_personk; }
        }

        public string Damdel
        {
            get { return s_damdel; }
        }

        public string Malepunkt
        {
            get { return s_malepunkt; }
        }

        public string Aar
        {
            get { return s_aar; }
        }

        public string Periode
        {
            get { return s_periode; }
        }

        public string UkeFra
        {
            get { return s_uke_fra; }
        }
        public string UkeTil
        {
            get { return s_uke_til; }
        }
        public string MndTil
        {
            get { return s_mnd_til; }
        }
        public string MndFra
        {
            get { return s_mnd_fra; }
        }
        public string AarTil
        {
            get { return s_aar_til; }
        }
        public string AarFra
        {
            get { return s_aar_fra; }
        }


        /// <summary>
        /// See the constructor for how this is derived; it keeps construction time when no start
        /// bound resolves.
        /// </summary>
        public DateTime FraDato
        {
            get { return fradato; }
        }

        public DateTime TilDato
        {
            get { return tildato; }
        }

        /// <summary>
        /// Either the raw dato_fra text, a short date string from week derivation, or "%".
        /// </summary>
        public string FraDatoTekst
        {
            get { return fradatotekst; }
        }

        public string TilDatoTekst
        {
            get { return tildatotekst; }
        }

        public string Prioritet
        {
            get { return s_prioritet; }
        }

        /// <summary>
        /// Keys are stored lowercased, so s_key must be lowercase to match. Unknown names, names
        /// whose entries had empty values, and the case with no extra entries at all return an
        /// empty string.
        /// </summary>
        public string GetParam(string s_key)
        {
            if (ht_others != null && ht_others.ContainsKey(s_key))
            {
                return ht_others[s_key].ToString();
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; for example it's
        /// becomes it''s. Null passes through as null.
        /// </summary>
        private static string SqlEscape(string s_value)
        {
            if (s_value == null)
                return null;
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Turns a comma list into quoted SQL literals. Each item is trimmed, one pair of
        /// surrounding quotes is removed, inner quotes are doubled and fresh quotes are added, so
        /// "'A', B" becomes "'A','B'". An empty input yields a single empty literal ''.
        /// </summary>
        private static string SqlInList(string s_list)
        {
            string[] items = s_list.Split(',');
            for (int i = 0; i < items.Length; i++)
            {
                string item = items[i].Trim();
                // The length check keeps a lone quote from being taken as both the opening and the
                // closing quote.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
                    item = item.Substring(1, item.Length - 2);
                items[i] = "'" + SqlEscape(item) + "'";
            }
            return string.Join(",", items);
        }

        /// <summary>
        /// Fills the fields in two passes: the sort list for flags and columns, then the where list
        /// for filters. It ends by building SQL fragments from the collected values. ht_k and
        /// al_columns are recreated on each call, but the group-by text and the list and level
        /// fragments append to what is already there, so a second call extends them.
        /// </summary>
        public void DecodeParams(ArrayList a_where, ArrayList a_sort)
        {
            // For this code plan the area level comes from the configured number of equipment
            // levels. It has to be set before the group-by list and before any relative omr to del
            // entries are read below.
            if (cStartData.CodePlanName == "EBL")
            {
                i_omrlevel = cStartData.NoOfEquipLevels - 5;
            }
            // At level 3 this builds ", u.k1, u.k2, u.k3", and the next step drops the leading ",
            // ". A level below 1 adds nothing, and the text stays empty.
            for (int i = 1; i <= i_omrlevel; i++)
            {
                s_groupbyfields = s_groupbyfields + ", u.k" + i.ToString();
            }

            if (s_groupbyfields.Length > 3)
                s_groupbyfields = s_groupbyfields.Substring(2);

            // Seeds every level with "%" so the accessors and the filter loop below find all ten
            // keys.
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

            al_columns = new ArrayList();
            cObject.PanQuery qry;
            // Names are matched case-insensitively. A flag becomes true only for the exact value
            // "J" and false for anything else, and when a name repeats the last entry wins.
            if (a_sort != null && a_sort.Count > 0)
            {
                for (int i = 0; i < a_sort.Count; i++)
                {
                    qry = (cObject.PanQuery)a_sort[i];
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
                        ColShow cs = new ColShow();
                        cs.ColumnName = qry.fieldname.Substring(4);
                        if (qry.fieldvalue == "J")
                        {
                            cs.Show = true;
                        }
                        else
                        {
                            cs.Show = false;
                        }
                        al_columns.Add(cs);
                    }
                }
            }

            // Names are compared lowercased and values are stored as given. A later entry with the
            // same name overwrites an earlier one, except in the fallback table.
            if (a_where != null && a_where.Count > 0)
            {
                for (int i = 0; i < a_where.Count; i++)
                {
                    qry = (cObject.PanQuery)a_where[i];
                    if (qry.fieldname.ToLower() == "jobbkat_k")
                    {
                        s_ansvavd = qry.fieldvalue;
                    }
                    else if (qry.fieldname.ToLower() == "utf_avd")
                    {
                        s_utfavd = qry.fieldvalue;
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
                        s_prioritet = qry.fieldvalue;
                        // An empty priority is turned back into "%".
                        if (s_prioritet.Length == 0)
                        {
                            s_prioritet = "%";
                        }
                    }
                    else if (qry.fieldname.ToLower() == "equip_accu")
                    {
                        // Only "J" changes the flag, and nothing resets it to false.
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
                    else if (qry.fieldname.ToLower() == "jobbtyper")
                    {
                        // Null, "%" or empty means no job-type restriction.
                        if (qry.fieldvalue == null || qry.fieldvalue == "%" || qry.fieldvalue.Length == 0)
                        {
                            s_jobbtyper = "";
                        }
                        else
                        {
                            // The codes go through SqlInList, so quoted or unquoted items both end
                            // up as escaped literals.
                            s_jobbtyper = "j.js_objectid in (select objectid from t29jobb_spesifikasjon where styringstype in (" + SqlInList(qry.fieldvalue) + "))";
                            // These checks run on the raw value, so the extra clauses are added
                            // only when the codes arrive wrapped in single quotes; "5,8" gets only
                            // the subquery.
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
                            // Wraps the OR chain so it can be appended to a WHERE clause. For
                            // "'5'" the result is " and (j.js_objectid in (...) or j.jobbspes_k =
                            // '++')".
                            s_jobbtyper = " and (" + s_jobbtyper + ")";
                        }
                    }
                    else if (qry.fieldname.ToLower() == "perskat_flere")
                    {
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
                        // The relative keys resolve against the area level set above. At level 3,
                        // omr fills k3 and del fills k8.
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
                        // The text and both flags are set before parsing, so an unparseable value
                        // still counts as given while fradato keeps its construction time. Parsing
                        // uses the current culture.
                        fradatotekst = qry.fieldvalue;
                        fradatoexists = true;
                        b_datofound = true;
                        try
                        {
                            fradato = Convert.ToDateTime(qry.fieldvalue);
                        }
                        catch
                        { }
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
                        catch
                        { }
                    }
                    else
                    {
                        // Only non-empty values are kept, under the lowercased name. Hashtable.Add
                        // throws if the same name arrives twice with values.
                        if (qry.fieldvalue.Length > 0)
                        {
                            if (ht_others == null)
                                ht_others = new Hashtable();
                            ht_others.Add(qry.fieldname.ToLower(), qry.fieldvalue);
                        }
                    }
                }
                // Changing either bound from "%" writes both comparisons at the area level, once
                // with the u. alias and once without, with quotes escaped.
                if (s_omr_fra != "%" || s_omr_til != "%")
                {
                    s_utssqlgroup = " and u.k" + i_omrlevel.ToString() + " >= '" + SqlEscape(s_omr_fra) + "' and u.k" + i_omrlevel.ToString() + " <= '" +
                        SqlEscape(s_omr_til) + "'";
                    s_omrsqlgroup = " and k" + i_omrlevel.ToString() + " >= '" + SqlEscape(s_omr_fra) + "' and k" + i_omrlevel.ToString() + " <= '" +
                        SqlEscape(s_omr_til) + "'";
                }

                if (s_omradeliste != "%")
                {
                    // Commas become "','" after escaping, so "A,B" at level 1 gives " and u.k1 in
                    // ('A','B')". Items are not trimmed, so "A, B" keeps the space in " B".
                    s_utssqlgroup = s_utssqlgroup + " and u.k" + i_omrlevel.ToString() + " in ('" + SqlEscape(s_omradeliste).Replace(",", "','") + "')";
                    s_omrsqlgroup = s_omrsqlgroup + " and k" + i_omrlevel.ToString() + " in ('" + SqlEscape(s_omradeliste).Replace(",", "','") + "')";
                }

                // Level filters use LIKE, so a value such as "B%" matches by prefix. The aliased
                // fragment gets every set level, but the unprefixed one only levels up to the area
                // level. At level 2 with k1=A and k4=B%, both go to the u. fragment and only k1 to
                // the other.
                for (int i = 1; i <= 10; i++)
                {
                    if (ht_k["k" + i.ToString()].ToString() != "%")
                    {
                        s_utssqlgroup = s_utssqlgroup + " and u.k" + i.ToString() + " like '" + SqlEscape(ht_k["k" + i.ToString()].ToString()) + "'";

                        if (i <= i_omrlevel)
                            s_omrsqlgroup = s_omrsqlgroup + " and k" + i.ToString() + " like '" + SqlEscape(ht_k["k" + i.ToString()].ToString()) + "'";

                    }
                }

                if (s_tilstparams != "%")
                {
                    // The column name depends on the configured language suffix, and the list is
                    // split on commas the same way as the area list.
                    s_tilstparamliste = s_tilstparamliste + " and p.beskrivelse_" + cStartData.LangSuffix + " in ('" + SqlEscape(s_tilstparams).Replace(",", "','") + "')";
                }
            }
        }

        /// <summary>
        /// Replaces the tokens p_lager_p, p_resdel_p and p_sverk_p everywhere in s_sql with
        /// quote-escaped filter values, which default to "%". No quotes are added, so any
        /// surrounding quotes must come from the SQL text.
        /// </summary>
        public string SetParams(string s_sql)
        {
            string ret = s_sql;
            ret = ret.Replace("p_lager_p", SqlEscape(Lager));
            ret = ret.Replace("p_resdel_p", SqlEscape(Resdel));
            ret = ret.Replace("p_sverk_p", SqlEscape(SVerk));
            return ret;
        }

        /// <summary>
        /// Picks the text shown for one query entry. An objectid is resolved to a full name through
        /// a lookup on the active connection; otherwise a non-empty display value wins over the raw
        /// value. It is static and reads no instance state.
        /// </summary>
        public static string GetDisplayValue(cObject.PanQuery qry)
        {
            if (qry.fieldname.ToLower() == "objectid")
            {
                return cCommonSQL.ObjectNameFullTag(cActiveConn.ActiveConn, qry.fieldvalue);
            }
            else if (qry.fielddisplayvalue != null && qry.fielddisplayvalue.Length > 0)
            {
                return qry.fielddisplayvalue;
            }
            else
            {
                return qry.fieldvalue;
            }
        }
    }
}
