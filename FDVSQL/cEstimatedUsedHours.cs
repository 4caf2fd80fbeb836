/*
 * Loads estimated personnel hours per week into a DataSet for a report. The four-argument
 * constructor stores the filter and sort lists and creates a fresh DataSet. Only for report type
 * PRAP_EPCAT does it run GetDataForOnlyCat, which builds a where clause from cReportParams and
 * runs two selects, planned jobs and then job history, into the table named estimertetimeruke.
 * Database and parse errors are shown to the user rather than thrown, so DSData may hold partial
 * or no rows afterwards.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;

using CommonLibraries.DatabaseManager;

using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    public class cEstimatedUsedHours
    {
        /// <summary>
        /// Connection used for every query; the base constructor sets it, and the four-argument
        /// constructor chains to that constructor before anything else runs.
        /// </summary>
        private DatabaseHandler activeconn;

        /// <summary>
        /// Filter and sort lists handed unchanged to cReportParams, which supplies every filter
        /// value read in GetDataForOnlyCat.
        /// </summary>
        private ArrayList a_where;
        private ArrayList a_sort;
        private DataSet ds_data;

        private string s_reptype;

        public void CreateDataSet(ref DataSet ds)
        {
        }

        /// <summary>
        /// Replaces ds_data with a new DataSet, so each constructor call starts from an empty set
        /// before any query fills it.
        /// </summary>
        public void CreateDataSet()
        {
            ds_data = new DataSet();
            CreateDataSet(ref ds_data);
        }

        public DataSet DSData
        {
            get { return ds_data; }
        }

        /// <summary>
        /// Normalises a numeric filter for direct insertion into SQL, so " 07 " becomes "7". Text
        /// that is not a plain integer makes int.Parse throw; the catch in GetDataForOnlyCat then
        /// reports it, and no query runs.
        /// </summary>
        private static string ToIntText(string s_value)
        {
            int i_value = int.Parse(s_value.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);
            return i_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private void GetDataForOnlyCat()
        {
            string s_retVal = "OK";

            try
            {
                string s_omrfra = "";
                string s_omrtil = "";
                string s_gr_opfra = "";
                string s_equipcomp = "";
                string s_fraar = "";
                string s_toar = "";
                string s_ukefra = "";
                string s_ukeytil = "";
                string s_avd = "";
                string s_utfavd = "";
                string s_perskat = "";

                cReportParams rp = new cReportParams(a_where, a_sort);

                string sOmr = "";
                string sefterAnd = "";

                // sk is the level column compared with the area range, sgr is the next level used
                // for the group filter, and suomr is the expression returned as omrade.
                int i_level = 1;

                string sk = "k1";
                string sgr = "k2";
                string suomr = "u.k1";

                if(cStartData.CodePlanName == "EBL")
                {
                    // For EBL the area level sits five below the deepest level. For example,
                    // NoOfEquipLevels 7 gives i_level 2, sk k2, sgr k3 and suomr u.k1 || '.' ||
                    // u.k2, which joins the levels with dots in SQL.
                    i_level = cStartData.NoOfEquipLevels - 5;
                    sk = "k" + i_level.ToString();
                    sgr = "k" + (i_level + 1).ToString();

                    if (i_level > 1)
                    {
                        for (int i = 2; i < i_level + 1; i++)
                        {
                            suomr = suomr + " || '.' || u.k" + i.ToString();
                        }
                    }

                }
                else if (cStartData.CodePlanName == "EBA")
                {
                    i_level = 1;
                    sk = "k1";
                    sgr = "k2";
                }
                else if (cStartData.CodePlanName == "TFM")
                {
                    i_level = 3;
                    sk = "k3";
                    sgr = "k4";
                }

                // An empty value or % means no filter. Range bounds get a default >= or <= prefix
                // before GetWhereOperator. The returned operator goes before the value, and the
                // text left in the by-reference argument is quoted with single quotes doubled.
                if (rp.OmradeFra.Length > 0 && rp.OmradeFra != "%")
                {
                    s_omrfra = ">=" + rp.OmradeFra;
                    string s_opom = cFunctions.GetWhereOperator(ref s_omrfra);

                    sOmr = cFunctions.AddAnd(sOmr, " u." + sk + " " + s_opom + " '" + s_omrfra.Replace("'", "''") + "'");
                }

                if (rp.OmradeTil.Length > 0 && rp.OmradeTil != "%")
                {
                    s_omrtil = "<=" + rp.OmradeTil;
                    string s_omtil = cFunctions.GetWhereOperator(ref s_omrtil);

                    sOmr = cFunctions.AddAnd(sOmr, " u." + sk + " " + s_omtil + " '" + s_omrtil.Replace("'", "''") + "'");
                }

                // Checks level filters k1 through k10 and adds one condition per non-empty value;
                // these conditions add to the area range rather than replace it.
                for (int i = 1; i < 11; i++)
                {
                    string sk_val  = rp.K(i.ToString());
                    if (sk_val.Length > 0 && sk_val != "%")
                    {
                        string s_opk = cFunctions.GetWhereOperator(ref sk_val);

                        sOmr = cFunctions.AddAnd(sOmr, " u.k" + i.ToString() + " " + s_opk + " '" + sk_val.Replace("'", "''") + "'");
                    }
                }

                if (rp.Gruppe.Length > 0 && rp.Gruppe != "%")
                {
                    s_gr_opfra = rp.Gruppe;
                    string s_opgr = cFunctions.GetWhereOperator(ref s_gr_opfra);

                    sOmr = cFunctions.AddAnd(sOmr, " u." + sgr + " " + s_opgr + " '" + s_gr_opfra.Replace("'", "''") + "'");
                }

                if (rp.Utstyrseier.Length > 0 && rp.Utstyrseier != "%")
                {
                    s_equipcomp = rp.Utstyrseier;
                    string s_ops = cFunctions.GetWhereOperator(ref s_equipcomp);
                    sOmr = cFunctions.AddAnd(sOmr, " u.eier " + s_ops + " '" + s_equipcomp.Replace("'", "''") + "'");
                }

                // Year and week filters compare the year or week number of j.forfdato as unquoted
                // integers. They go into sefterAnd, kept apart from the equipment conditions in
                // sOmr.
                if (rp.AarFra.Length > 0 && rp.AarFra != "%")
                {
                    s_fraar = ">=" + rp.AarFra;
                    string s_opar = cFunctions.GetWhereOperator(ref s_fraar);
                    sefterAnd = cFunctions.AddAnd(sefterAnd, " " + isyDBC.isyYearToInt("j.forfdato") + " " + s_opar + " " + ToIntText(s_fraar));
                }

                if (rp.AarTil.Length > 0 && rp.AarTil != "%")
                {
                    s_toar = "<=" + rp.AarTil;
                    string s_opa = cFunctions.GetWhereOperator(ref s_toar);
                    sefterAnd = cFunctions.AddAnd(sefterAnd, " " + isyDBC.isyYearToInt("j.forfdato") + " " + s_opa + " " +  ToIntText(s_toar));
                }

                if (rp.UkeFra.Length > 0 && rp.UkeFra != "%")
                {
                    s_ukefra = ">=" + rp.UkeFra;
                    string s_opuf = cFunctions.GetWhereOperator(ref s_ukefra);
                    sefterAnd = cFunctions.AddAnd(sefterAnd, " " + isyDBC.isyWeekToInt("j.forfdato") + " " + s_opuf + " " + ToIntText(s_ukefra));
                }

                if (rp.UkeTil.Length > 0 && rp.UkeTil != "%")
                {
                    s_ukeytil = "<=" + rp.UkeTil;
                    string s_our = cFunctions.GetWhereOperator(ref s_ukeytil);
                    sefterAnd = cFunctions.AddAnd(sefterAnd, " " + isyDBC.isyWeekToInt("j.forfdato") + " " + s_our + " " + ToIntText(s_ukeytil));
                }

                if (rp.Avd.Length > 0 && rp.Avd != "%")
                {
                    s_avd = rp.Avd;
                    string s_avo = cFunctions.GetWhereOperator(ref s_avd);
                    sefterAnd = cFunctions.AddAnd(sefterAnd, " j.jobbkat_k " + s_avo + " '" + s_avd.Replace("'", "''") + "'");
                }

                if (rp.UtfAvd.Length > 0 && rp.UtfAvd != "%")
                {
                    s_utfavd = rp.UtfAvd;
                    string s_av1 = cFunctions.GetWhereOperator(ref s_utfavd);
                    sefterAnd = cFunctions.AddAnd(sefterAnd, " j.utf_avd " + s_av1 + " '" + s_utfavd.Replace("'", "''") + "'");
                }

                if (rp.Perskat.Length > 0 && rp.Perskat != "%")
                {
                    s_perskat = rp.Perskat;
                    string s_ops = cFunctions.GetWhereOperator(ref s_perskat);
                    sefterAnd = cFunctions.AddAnd(sefterAnd, " res.kode " + s_ops + " '" + s_perskat.Replace("'", "''") + "'");
                }

                // Joins the equipment and job groups with and; either group alone is used
                // unchanged, and with neither the query keeps only its fixed conditions.
                string squery = "";

                if (sOmr.Length > 0)
                {
                    squery = sOmr;
                }

                if (sefterAnd.Length > 0)
                {
                    if (squery.Length > 0)
                    {
                        squery = squery + " and " + sefterAnd;
                    }
                    else
                    {
                        squery = sefterAnd;
                    }
                }

                // First source: job plan rows with status B or F and their P-type resources, with
                // hours from res.timer. jh_objectid is selected as null so the columns line up
                // with the history query.
                string query = "select " + suomr + " omrade, j.js_objectid js_objectid, res.kode kode, res.timer timer, " + isyDBC.isyYearWeekToString("j.forfdato") + " uke, j.forfdato dato, null jh_objectid from utstyr u, t186ant_js_ressurser res, t100jobbplan j where j.status_k in ('B','F') and u.objid = j.objid and res.objectid = j.js_objectid and res.restype = 'P'";
                if (squery.Length > 0)
                {
                    query = query + " and " + squery;
                }

                query = query + " order by j.forfdato";

                // Any result other than OK becomes a DatabaseException, so the catch below shows
                // the database message and the history query is skipped.
                s_retVal = activeconn.GetDataSet(ds_data, "estimertetimeruke", query);
                if (s_retVal != "OK")
                {
                    throw (new DatabaseException(s_retVal));
                }

                // History rows are dated by plan_dato when set and otherwise by forf_dato. Filters
                // on j.forfdato are therefore rewritten to that same expression before they are
                // reused.
                if (squery.IndexOf("j.forfdato") > -1)
                {
                    squery = squery.Replace("j.forfdato", isyDBC.isyNvl("j.plan_dato", "j.forf_dato"));
                }

                // A leading and is added here because query2 inserts squery directly after its own
                // join condition.
                if (squery.Length > 0)
                {
                    squery = " and " + squery;
                }

                // Second source: job history not in system status L, with estimated hours from
                // res.timer_est and the same column aliases as the first query. Rows lacking both
                // dates are left out.
                string query2 = "select " + suomr + " omrade, j.js_objectid js_objectid, res.kode kode, res.timer_est timer, " + isyDBC.isyYearWeekToString(isyDBC.isyNvl("j.plan_dato", "j.forf_dato")) + " uke, " + isyDBC.isyNvl("j.plan_dato", "j.forf_dato") + " dato, j.objectid jh_objectid from utstyr u, t135ressurser res, t24jobb_historikk j where j.systemstatus <> 'L' and u.objid = j.objid " + squery + "and j.objectid = res.objectid and res.restype = 'P' and " + isyDBC.isyNvl("j.plan_dato", "j.forf_dato") + " is not null order by " + isyDBC.isyNvl("j.plan_dato", "j.forf_dato");

                s_retVal = activeconn.GetDataSet(ds_data, "estimertetimeruke", query2);
                if (s_retVal != "OK")
                {
                    throw (new DatabaseException(s_retVal));
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
        }

        public cEstimatedUsedHours(DatabaseHandler conn)
        {
            this.activeconn = conn;
        }

        /// <summary>
        /// Type PRAP_ESTHO returns with the empty DataSet; any type other than PRAP_EPCAT also
        /// loads nothing.
        /// </summary>
        public cEstimatedUsedHours(DatabaseHandler conn, ArrayList a_w, ArrayList a_s, string s_type)
            : this(conn)
        {
            a_where = a_w;
            a_sort = a_s;
            s_reptype = s_type;
            this.CreateDataSet();

            if (s_reptype == "PRAP_ESTHO")
            {
                return;
            }

            if (s_reptype == "PRAP_EPCAT")
            {
                GetDataForOnlyCat();
            }
        }
    }
}
