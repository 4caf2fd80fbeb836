using System;
using System.Collections;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using JTReports;

namespace ElneRel
{
    /// <summary>
    /// The report functions of this part (the newer version of JTReports.cJTReports): maps a
    /// report code to its report, splits a report node's saved query into filter and sort/include
    /// entries, and builds the order by text from the sort entries.
    /// </summary>
    public class cElneRel
    {
        /// <summary>
        /// Maps a report code to its report object; an unknown code returns null. Only the
        /// reports this part holds are mapped.
        /// </summary>
        public static cJTReportTemplet GenerateReport(string s_repname, string s_header, ArrayList a_where, ArrayList a_sort)
        {
            switch (s_repname)
            {
                case "RAP_BLOG":   // backlog
                    return new cJTBacklog(s_header, a_where, a_sort);

                case "RAP_DSTA":   // defektstatus
                    return new cJTDefectStatus(s_header, a_where, a_sort);

                case "RAP_DOWN":  // downtime
                    return new cJTDownTime(s_header, a_where, a_sort);

                case "RAP_UFOR":   // planlagt / ufoersett
                    return new cJTPlannedUnforeseen(s_header, a_where, a_sort);

                case "RAP_BUDSIM":   // simuler budsjett
                    return new cJTBudgetSimulated(s_header, a_where, a_sort);

                case "RAP_SKJBESKR":
                case "SKJBESKR":
                    return new cDetReportSkjotsel(s_repname, "plantobjects", a_where);

                case "RAP_ANLLIST":
                case "RAP_SKJLIST":
                    return new cRepAnleggsoversikt(s_repname, a_where, a_sort);

                case "STDSKJBESKR":
                    return new cDetReportSkjotsel(s_repname, "standard", a_where);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Items before the SEPERATOR field go to the where list, items after it to the
        /// sort/include list; the separator itself is skipped.
        /// </summary>
        public static void GetParamDetailsFromNode(cNodeType node, ref ArrayList a_wherepanquery, ref ArrayList a_sortincludepanquery)
        {
            cUserQuery query = new cUserQuery(ActiveDatabase.DatabaseHandler);
            query.SQLText = node.SQLText;
            ArrayList qrylist = query.QryList;
            bool b_sorting = false;

            for (int i_f = 0; i_f < qrylist.Count; i_f++)
            {
                cObject.PanQuery pan = (cObject.PanQuery)qrylist[i_f];
                if (pan.fieldtype == "SEPERATOR") // separator between WHERE og ORDER BY
                {
                    b_sorting = true;
                    continue;
                }

                if (b_sorting)
                    a_sortincludepanquery.Add(pan);
                else
                    a_wherepanquery.Add(pan);
            }
        }

        /// <summary>
        /// Sort entries have the form "priority direction", e.g. "2 desc" puts "field desc" in slot
        /// 1. Slots are joined in priority order, e.g. " order by a asc, b desc". GROUP and CHB
        /// entries are added to qry_group and qry_include.
        /// </summary>
        public static string BuildSortOrder(ArrayList qry_list, ref ArrayList qry_include, ref ArrayList qry_group)
        {
            string s_text = "";
            if (qry_list == null)
                return s_text;

            string[] arraySort = new string[qry_list.Count];
            for (int i_f = 0; i_f < qry_list.Count; i_f++)
            {
                cObject.PanQuery pan = (cObject.PanQuery)qry_list[i_f];
                if (pan.validatetype == "SORT")
                {
                    if (pan.fieldtype == "COMBOBOX_NODB")
                    {
                        int i_pos = pan.fieldvalue.IndexOf(" ");
                        int i_pri = Convert.ToInt32(pan.fieldvalue.Substring(0, i_pos)) - 1;
                        AddToArray(pan.fieldvalue.Substring(i_pos + 1), i_pri, arraySort, pan.fieldname);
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
            foreach (string s_dir in arraySort)
            {
                if (!string.IsNullOrEmpty(s_dir))
                    s_text = s_text.Length == 0 ? s_dir : s_text + ", " + s_dir;
            }
            if (s_text.Length > 0)
            {
                s_text = " order by " + s_text;
            }
            return s_text;
        }

        /// <summary>
        /// If the slot is taken the entry moves to the next one, so equal priorities keep their
        /// input order.
        /// </summary>
        private static void AddToArray(string s_dir, int i_pri, string[] arraySort, string s_fieldname)
        {
            while (!string.IsNullOrEmpty(arraySort[i_pri]))
                i_pri++;
            arraySort[i_pri] = s_fieldname + " " + s_dir;
        }
    }
}
