/*
 * Builds report templates from a report code, and sorts a user's saved query parameters into
 * filter, sort, group and include lists for those reports. GenerateReport picks the template
 * class. GetParamDetailsFromNode splits a node's parameter list at its separator into
 * where-parameters and sort/include parameters. BuildSortOrder then turns the sort/include
 * parameters into an order-by clause and moves group and include entries into their own lists.
 * IncludeDetail and GroupSortOrder read those group and include lists back, and GetDSPValue turns
 * a data row into display text through lookups on the active connection.
 */
using System;
using System.Collections;
using DevExpress.XtraReports.UI;
using DevExpress.XtraReports;
using DevExpress.XtraPrinting;
using JTLib;
using WELDEBEX;
using JTDBConn;
using System.Data;

namespace JTReports
{
    public class cJTReports
    {
        public cJTReports()
        {
        }

        /// <summary>
        /// Maps a report code to a new template, and most cases pass the header, filter and sort
        /// lists straight on; codes not listed give null, so a caller must handle a null result.
        /// </summary>
        public static cJTReportTemplet GenerateReport(string s_repname, string s_header, ArrayList a_where, ArrayList a_sort)
        {
            switch (s_repname)
            {
                case "RAP_KONTO":   // Ressursforbruk per konto
                    return new cResourceUseAccountSpecified(s_header, a_where, a_sort);
                // Purchases per supplier is only built when cStartData.CheckSelectPriv grants
                // select rights for "okonomi"; otherwise the call throws with a localized message
                // instead of returning.
                case "RAP_LEV":
                    if (cStartData.CheckSelectPriv("okonomi"))
                        return new PurchasesPerSupplier(s_header, a_where, a_sort);
                    else
                        throw new Exception(cJTApplicationText.GetUserMessage("INSUFFRIGHTSRUNREPORT"));

                case "RAP_ORDER":   // foerslag i bestillinger
                    return new cSuggestedOrderLines(s_header, a_where, a_sort);

                case "RAP_BLOG":   // backlog
                    return new cJTBacklog(s_header, a_where, a_sort);

                case "RAP_DSTA":   // defektstatus  
                    return new cJTDefectStatus(s_header, a_where, a_sort); ;

                case "RAP_DOWN":  // downtime
                    return new cJTDownTime(s_header, a_where, a_sort);

                case "RAP_UFOR":   // planlagt / ufoersett
                    return new cJTPlannedUnforeseen(s_header, a_where, a_sort);

                case "RAP_BUDSIM":   // simuler budsjett
                    return new cJTBudgetSimulated(s_header, a_where, a_sort);

                // These templates take the report code instead of a header and get no sort list;
                // the second argument picks "plantobjects" or "standard", so RAP_SKJBESKR and
                // SKJBESKR build the same kind of template.
                case "RAP_SKJBESKR":
                    return new cDetReportSkjotsel(s_repname, "plantobjects", a_where);

                // Both overview codes reach cRepAnleggsoversikt, which gets the code itself as its
                // first argument.
                case "RAP_ANLLIST":
                    return new cRepAnleggsoversikt(s_repname, a_where, a_sort);

                case "RAP_SKJLIST":
                    return new cRepAnleggsoversikt(s_repname, a_where, a_sort);

                case "SKJBESKR":
                    return new cDetReportSkjotsel(s_repname, "plantobjects", a_where);

                case "STDSKJBESKR":
                    return new cDetReportSkjotsel(s_repname, "standard", a_where);
                    // rapporter som ikke er noedvendigvis standald-funksjoner returnerers her
                default:
                    return null;
            }
        }

        /// <summary>
        /// Appends each entry of the node query's parameter list to one of the two ref lists:
        /// entries before a "SEPERATOR" entry go to a_wherepanquery, and entries after it go to
        /// a_sortincludepanquery. Separator entries are dropped, and anything already in the lists
        /// is kept.
        /// </summary>
        public static void GetParamDetailsFromNode(cNodeType node, ref ArrayList a_wherepanquery, ref ArrayList a_sortincludepanquery)
        {
            cUserQuery query = new cUserQuery(cActiveConn.ActiveConn);
            query.SQLText = node.SQLText;
            ArrayList qrylist = new ArrayList();
            qrylist = query.QryList;
            cObject.PanQuery pan;

            bool b_sorting = false;

            for (int i_f = 0; i_f < qrylist.Count; i_f++)
            {
                pan = (cObject.PanQuery)qrylist[i_f];
                if (pan.fieldtype == "SEPERATOR") // separator between WHERE og ORDER BY
                {
                    // Once set, the flag stays on, so every later entry goes to the sort/include
                    // list.
                    b_sorting = true;
                    continue;
                }

                if (b_sorting)   // filter for order by og include details
                    a_sortincludepanquery.Add(pan);
                else
                    a_wherepanquery.Add(pan);       // filter for where clause
            }
        }

        // finne verdi for b_include
        internal static bool IncludeDetail(ArrayList qry_list, string fieldname)
        {
            // Defaults to include when the list is null or has no entry for the field; the entry
            // name is upper-cased before the compare, so fieldname must already be upper case to
            // match.
            bool b_include = true;
            if (qry_list != null)
            {
                for (int i_f = 0; i_f < qry_list.Count; i_f++)
                {
                    cObject.PanQuery pan = (cObject.PanQuery)qry_list[i_f];

                    if (pan.fieldname.ToUpper() == fieldname)
                    {
                        // Only "J" means include, and any other value for the matching field
                        // excludes it.
                        if (pan.fieldvalue == "J")
                        {
                            b_include = true;
                            // Setting the index to Count ends the loop, so the first matching
                            // entry decides.
                            i_f = qry_list.Count;
                        }
                        else
                        {
                            b_include = false;
                            i_f = qry_list.Count;
                        }
                    }
                }
            }
            return b_include;
        }

        /// <summary>
        /// Returns ascending when the list is null or has no entry for the field. The loop does not
        /// stop at a match, so the last entry for the field wins, and any value other than "ASC"
        /// gives descending. As in IncludeDetail, fieldname must be upper case.
        /// </summary>
        internal static XRColumnSortOrder GroupSortOrder(ArrayList a_group, string fieldname)
        {
            XRColumnSortOrder srt_ord = XRColumnSortOrder.Ascending;
            if (a_group != null)
            {
                for (int i_f = 0; i_f < a_group.Count; i_f++)
                {
                    cObject.PanQuery pan = (cObject.PanQuery)a_group[i_f];
                    if (pan.fieldname.ToUpper() == fieldname)
                    {
                        if (pan.fieldvalue == "ASC")
                        {
                            srt_ord = XRColumnSortOrder.Ascending;
                        }
                        else
                        {
                            srt_ord = XRColumnSortOrder.Descending;
                        }
                    }
                }
            }
            return srt_ord;
        }

        /// <summary>
        /// Makes one pass over the list: "SORT" entries of type COMBOBOX_NODB go into an array
        /// indexed by priority, "GROUP" entries go to qry_group and "CHB" entries go to
        /// qry_include. The filled slots are then joined in priority order. Example: field A with
        /// "2 DESC" and field B with "1 ASC" give " order by B ASC, A DESC"; with no sort entries
        /// the result is an empty string.
        /// </summary>
        public static string BuildSortOrder(ArrayList qry_list, ref ArrayList qry_include, ref ArrayList qry_group)
        {
            string s_text = "";
            string s_dir = "";

            // There is one slot per parameter, so priorities, including slots pushed along by
            // ties, must lie between 1 and qry_list.Count.
            string[] arraySort = new string[qry_list.Count];

            if (qry_list != null)
            {
                for (int i_f = 0; i_f < qry_list.Count; i_f++)
                {
                    cObject.PanQuery pan = (cObject.PanQuery)qry_list[i_f];

                    if (pan.validatetype == "SORT")
                    {
                        if (pan.fieldtype == "COMBOBOX_NODB")
                        {
                            // The value must hold a priority number, a space and a direction, as
                            // in "1 ASC"; everything after the first space becomes the direction.
                            string s_value = pan.fieldvalue;

                            int i_pos = s_value.IndexOf(" ");
                            string s_pri = s_value.Substring(0, i_pos);
                            string s_dire = s_value.Substring(i_pos + 1);
                            int i_pri = Convert.ToInt32(s_pri);
                            i_pri--;    // prioritet -1 for å gjennomføre i arrayet

                            AddToArray(s_dire, i_pri, ref arraySort, pan.fieldname);
                        }
                    }
                    else if (pan.validatetype == "GROUP")
                    {
                        qry_group.Add(pan);
                    }
                    else if (pan.validatetype == "CHB")
                    {
                        qry_include.Add(pan);
                    }
                }
                // Null slots left by unused priorities are skipped, so gaps in the numbering add
                // no empty items.
                for (int i_a = 0; i_a < arraySort.Length; i_a++)
                {
                    if (arraySort[i_a] != null)
                    {
                        if (arraySort[i_a].Length > 0)
                        {
                            s_dir = arraySort[i_a];
                        }
                        if (s_dir.Length > 0)
                        {
                            if (s_text.Length == 0)
                            {
                                s_text = s_dir;
                            }
                            else
                            {
                                s_text = s_text + ", " + s_dir;
                            }
                        }
                    }
                }
            }
            if (s_text.Length > 0)
            {
                // The leading space lets the clause be appended directly to a SQL statement.
                s_text = " order by " + s_text;
            }
            return s_text;
        }

        /// <summary>
        /// Stores "fieldname direction" in the slot for its priority; if that slot is taken, it
        /// recurses to the next slot, so fields with equal priority keep their list order. Example:
        /// two "1 ASC" entries land in slots 0 and 1.
        /// </summary>
        private static void AddToArray(string s_dir, int i_pri, ref string[] arraySort, string s_fieldname)
        {
            string s_comb = s_fieldname + " " + s_dir;

            if (arraySort[i_pri] == null || arraySort[i_pri].Length == 0)
            {
                arraySort[i_pri] = s_comb;
            }
            else
            {
                i_pri++;
                AddToArray(s_dir, i_pri, ref arraySort, s_fieldname);
            }
        }

        /// <summary>
        /// The shorter overloads fill the missing parameters with empty strings.
        /// </summary>
        public static object GetDSPValue(DataRow row, string s_dsp)
        {
            return GetDSPValue(row, s_dsp, "");
        }
        public static object GetDSPValue(DataRow row, string s_dsp, string s_param)
        {
            return GetDSPValue(row, s_dsp, s_param, "");
        }
        /// <summary>
        /// Builds a display value for the row based on the code s_dsp. The result stays an empty
        /// string for unknown codes, for rows with empty key columns, and whenever a step throws,
        /// because the catch discards the exception; for example, a row without a "konto" column
        /// gives "" for KONTONAVN.
        /// </summary>
        public static object GetDSPValue(DataRow row, string s_dsp, string s_param, string s_param2)
        {
            object obj_val = "";
            try
            {
                // skal utleveres her n&aring; rev.nr. for riktig aar og kobling til konto
                if (s_dsp == "REV")
                {
                    string s_aar = row["dato_aar"].ToString();
                    string s_per = row["dato_periode"].ToString();
                    // Year and period must both be present before the revision is looked up.
                    if (s_aar.Length > 0 && s_per.Length > 0)
                    {
                        obj_val = cFunctions.GetValidBudgetRevision(cActiveConn.ActiveConn, s_aar, s_per);
                    }
                }
                else if (s_dsp == "KONTONAVN")
                {
                    string s_konto = row["konto"].ToString();
                    if (s_konto.Length > 0)
                    {
                        // Gives "account - name"; an empty account gives the localized no-account
                        // message instead.
                        obj_val = s_konto + " - " + cFunctions.GetAccName(cActiveConn.ActiveConn, s_konto);
                    }
                    else
                    {
                        obj_val = cJTApplicationText.GetUserMessage("NoRelToAccount");
                    }
                }
                else if (s_dsp == "LEVNAVN")
                {
                    string s_lev = row["lev_k"].ToString();
                    if (s_lev.Length > 0)
                    {
                        // Gives "supplier code - name", and an empty supplier code leaves the
                        // value as "".
                        obj_val = s_lev + " - " + cCommonSQL.SupplierNameFromCode(cActiveConn.ActiveConn, s_lev);
                    }
                }
                else if (s_dsp == "LEVMERK")
                {
                    string s_lev = row["lev_k"].ToString();
                    if (s_lev.Length > 0)
                    {
                        obj_val = cCommonSQL.SupplierCommentsFromCode(cActiveConn.ActiveConn, s_lev);
                    }
                }
                else if (s_dsp == "AVTALENAVN")
                {
                    string s_avtale = cFunctions.ObjectIdToString(row["avtale_objectid"]);
                    // An object id of "0" counts as no contract, the same as an empty id.
                    if (s_avtale.Length > 0 && s_avtale != "0")
                    {
                        obj_val = cCommonSQL.GetContractName(cActiveConn.ActiveConn, s_avtale);
                    }
                    else
                    {
                        obj_val = cJTApplicationText.GetUserMessage("NoRelToContract");
                    }
                }
                else if (s_dsp == "PERSON_K_GA_TIL")
                {
                    string s_person = row["PERSON_K_GA_TIL"].ToString();
                    if (s_person.Length > 0)
                    {
                        // The person name is looked up together with the company code from the
                        // same row.
                        string s_firma = row["FIRMA_K_GA_TIL"].ToString();
                        obj_val = cCommonSQL.GetPersonName(cActiveConn.ActiveConn, s_person, s_firma);
                    }
                }
                else if (s_dsp == "BUD_TOT_ACC")
                {
                    // henter beregnet differanse nullet pr. periode fram til gitt periode
                    string s_aar = row["dato_aar"].ToString();
                    string s_per = row["dato_periode"].ToString();
                    string s_konto = row["konto"].ToString();
                    if (s_aar.Length > 0 && s_per.Length > 0)
                    {
                        // The revision valid for the row's year and period is found first and
                        // passed on as text, along with the caller's two extra parameters.
                        int i_rev = cFunctions.GetValidBudgetRevision(cActiveConn.ActiveConn, s_aar, s_per);
                        obj_val = cFunctions.GetAccumulatedAccountBudget(cActiveConn.ActiveConn, s_aar, s_per, i_rev.ToString(), s_konto, s_param, s_param2);
                    }
                }
                else if (s_dsp == "BUD_TOT_PROSJ")
                {
                    // henter beregnet differanse nullet pr. periode fram til gitt periode
                    string s_aar = row["dato_aar"].ToString();
                    string s_per = row["dato_periode"].ToString();
                    string s_konto = row["konto"].ToString();
                    if (s_aar.Length > 0 && s_per.Length > 0)
                    {
                        // Uses the same revision lookup as BUD_TOT_ACC, but reads the budget
                        // through FDVSQL.cProject.
                        int i_rev = cFunctions.GetValidBudgetRevision(cActiveConn.ActiveConn, s_aar, s_per);
                        obj_val = FDVSQL.cProject.GetAccountBudget(cActiveConn.ActiveConn, s_aar, s_per, i_rev.ToString(), s_konto, s_param, s_param2);
                    }
                }
                else if (s_dsp == "BUD_TOT_AAR")
                {
                }
            }
            catch 
            {
            }
            return obj_val;
        }
    }

    public class cJTParameterForm
    {
        public cJTParameterForm()
        {
        }
    }
}
