/*
 * Collects estimated hours per personnel resource code and week from planned jobs and from job
 * history into one dataset, for the report type PRAP_EPCAT. The four-argument constructor stores
 * the filters, creates an empty DSData through CreateDataSet and, for that report type, runs
 * GetDataForOnlyCat. That method builds one set of conditions from cReportParams and runs a query
 * on the job plan. It then rewrites the date references and applies the same conditions to the job
 * history. Failures are shown to the user, and whatever was read so far stays in DSData.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using JTDBConn;
using JTUserMessage;
using JTLib;

namespace WELDEBEX
{
    public class cEstimatedUsedHours
    {
        private cDBConn activeconn;				// database connection
        /// <summary>
        /// Filter and sort lists for cReportParams. Only the four-argument constructor sets them,
        /// and GetDataForOnlyCat depends on them.
        /// </summary>
        private ArrayList a_where;
        private ArrayList a_sort;
        private DataSet ds_data;
        /// <summary>
        /// Decides which query the constructor runs.
        /// </summary>
        private string s_reptype;               // type of report

        public void CreateDataSet(ref DataSet ds)
        {
            try
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// create class object for enabling manipulation of dataset
        /// </summary>
        public void CreateDataSet()
        {
            // Each call discards the previous dataset and hands the new instance to the ref
            // overload, so DSData is non-null even when no query runs.
            ds_data = new DataSet();
            CreateDataSet(ref ds_data);
        }

        /// <summary>
        /// Access to dataset containing data for reporting
        /// </summary>
        public DataSet DSData
        {
            get { return ds_data; }
        }

        /// <summary>
        /// doubles single quotes so a value can be used inside a quoted sql literal
        /// </summary>
        private static string SqlText(string value)
        {
            if (value == null)
            {
                return value;
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// reads a whole number so it can be used as a numeric sql literal
        /// </summary>
        private static string SqlNumber(string value)
        {
            // Accepts only an optional sign and digits, with no separators or decimals, and writes
            // the number back in invariant form: ' 2024 ' gives 2024. Text such as 20a throws
            // FormatException, which the general catch shows to the user. It parses whatever
            // GetWhereOperator leaves in the value.
            return int.Parse(value.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        private void GetDataForOnlyCat()
        {
            string Message="OK";
            try
            {
                // filter and sorting
                string sWhere_u="";     // with relation to table Utstyr
                string sWhere_w="";     // not realtion to table Utstyr, workorders should be included
                string sVal="";
                string sOperator="";

                // derived filter fields
                string sAarFra = "";
                string sAarTil = "";
                string sUkeFra = "";
                string sUkeTil = "";
                string sAvd = "";
                string sUtfAvd = "";
                string sPerskat = "";
                
                cReportParams cRepParam = new cReportParams(a_where, a_sort);

                // For the EBL code plan the area columns shift down the hierarchy. With 8
                // equipment levels, ucheck is 3: the range filters use u.k3, Gruppe uses u.k4, and
                // omrade is u.k1 || '.' || u.k2 || '.' || u.k3. Otherwise they use u.k1 and u.k2,
                // and omrade is u.k1.
                int ucheck = 1;
                string k1 = "k1";
                string k2 = "k2";
                string omradek1k2 = "u.k1";
                if (cStartData.CodePlanName == "EBL")
                {
                    ucheck = cStartData.NoOfEquipLevels - 5;
                    k1 = "k" + ucheck.ToString();
                    k2 = "k" + (ucheck + 1).ToString();
                    if (ucheck > 1)
                    {
                        for (int i = 2; i < (ucheck + 1); i++)
                        {
                            omradek1k2 = omradek1k2 + " || '.' || u.k" + i.ToString();
                        }
                    }
                }
			
                // where equipment
                // Omrade fra
                if (cRepParam.OmradeFra.Length>0 && cRepParam.OmradeFra != "%")
                {
                    sVal = ">=" + cRepParam.OmradeFra;
                    sOperator = cFunctions.GetWhereOperator(ref sVal);
                    // Conditions accumulate through cFunctions.AddAnd: sWhere_u collects equipment
                    // columns, and sWhere_w collects job and resource columns.
                    sWhere_u = cFunctions.AddAnd(sWhere_u, " u." + k1 + " " + sOperator + " '" + SqlText(sVal) + "'");
                }
                // Omrade til
                if (cRepParam.OmradeTil.Length>0 && cRepParam.OmradeTil != "%")
                {
                    sVal = "<=" + cRepParam.OmradeTil;
                    sOperator = cFunctions.GetWhereOperator(ref sVal);
                    sWhere_u = cFunctions.AddAnd(sWhere_u, " u." + k1 + " " + sOperator + " '" + SqlText(sVal) + "'");
                }
                for (int i = 1; i < 11; i++)
                {
                    // Each level filter k1 to k10 from cReportParams.K applies to its own column,
                    // regardless of the EBL shift.
                    sVal = cRepParam.K(i.ToString());
                    if (sVal.Length > 0 && sVal != "%")
                    {
                        sOperator = cFunctions.GetWhereOperator(ref sVal);
                        sWhere_u = cFunctions.AddAnd(sWhere_u, " u.k" + i.ToString() + " " + sOperator + " '" + SqlText(sVal) + "'");
                    }
                }

                // Gruppe
                if (cRepParam.Gruppe.Length>0 && cRepParam.Gruppe != "%")
                {
                    sVal = cRepParam.Gruppe;
                    sOperator = cFunctions.GetWhereOperator(ref sVal);
                    sWhere_u = cFunctions.AddAnd(sWhere_u, " u." + k2 + " " + sOperator + " '" + SqlText(sVal) + "'");
                }
                // Utstyrseier
                if (cRepParam.Utstyrseier.Length>0 && cRepParam.Utstyrseier != "%")
                {
                    sVal = cRepParam.Utstyrseier;
                    sOperator = cFunctions.GetWhereOperator(ref sVal);
                    sWhere_u = cFunctions.AddAnd(sWhere_u, " u.eier " + sOperator + " '" + SqlText(sVal) + "'");
                }
			
                // where jobrequest
                // Aar fra
                if (cRepParam.AarFra.Length>0 && cRepParam.AarFra != "%")
                {
                    sAarFra = ">=" + cRepParam.AarFra;
                    sOperator = cFunctions.GetWhereOperator(ref sAarFra);
                    // Year and week bounds are numeric comparisons on the due date, so their
                    // values go through SqlNumber instead of being quoted. IW is the ISO week
                    // number.
                    sWhere_w = cFunctions.AddAnd(sWhere_w, " to_number(to_char(j.forfdato,'YYYY')) " + sOperator + " " + SqlNumber(sAarFra));
                }
                // Aar til
                if (cRepParam.AarTil.Length>0 && cRepParam.AarTil != "%")
                {
                    sAarTil = "<=" + cRepParam.AarTil;
                    sOperator = cFunctions.GetWhereOperator(ref sAarTil);
                    sWhere_w = cFunctions.AddAnd(sWhere_w, " to_number(to_char(j.forfdato,'YYYY')) " + sOperator + " " + SqlNumber(sAarTil));
                }
                // Uke fra
                if (cRepParam.UkeFra.Length > 0 && cRepParam.UkeFra != "%")
                {
                    sUkeFra = ">=" + cRepParam.UkeFra;
                    sOperator = cFunctions.GetWhereOperator(ref sUkeFra);
                    sWhere_w = cFunctions.AddAnd(sWhere_w, " to_number(to_char(j.forfdato,'IW')) " + sOperator + " " + SqlNumber(sUkeFra));
                }
                // Uke til
                if (cRepParam.UkeTil.Length > 0 && cRepParam.UkeTil != "%")
                {
                    sUkeTil = "<=" + cRepParam.UkeTil;
                    sOperator = cFunctions.GetWhereOperator(ref sUkeTil);
                    sWhere_w = cFunctions.AddAnd(sWhere_w, " to_number(to_char(j.forfdato,'IW')) " + sOperator + " " + SqlNumber(sUkeTil));
                }

                // Hvilken avd
                if (cRepParam.Avd.Length>0 && cRepParam.Avd != "%")
                {
                    sAvd = cRepParam.Avd;
                    sOperator = cFunctions.GetWhereOperator(ref sAvd);
                    sWhere_w = cFunctions.AddAnd(sWhere_w, " j.jobbkat_k " + sOperator + " '" + SqlText(sAvd) + "'");
                }
                // avdeling utførende
                if (cRepParam.UtfAvd.Length>0 && cRepParam.UtfAvd != "%")
                {
                    sUtfAvd = cRepParam.UtfAvd;
                    sOperator = cFunctions.GetWhereOperator(ref sUtfAvd);
                    sWhere_w = cFunctions.AddAnd(sWhere_w, " j.utf_avd " + sOperator + " '" + SqlText(sUtfAvd) + "'");
                }
                // personalkategori
                if (cRepParam.Perskat.Length>0 && cRepParam.Perskat != "%")
                {
                    sPerskat = cRepParam.Perskat;
                    sOperator = cFunctions.GetWhereOperator(ref sPerskat);
                    // Perskat filters the resource code, which both queries read under the alias
                    // res.
                    sWhere_w = cFunctions.AddAnd(sWhere_w, " res.kode " + sOperator + " '" + SqlText(sPerskat) + "'");
                }

                // The two condition sets are joined with and only when both are present. Otherwise
                // whichever one exists is used alone, or nothing.
                string sWhereTot = "";
                if (sWhere_u.Length>0)
                {
                    sWhereTot = sWhere_u;
                }
                if (sWhere_w.Length>0)
                {
                    if (sWhereTot.Length>0)
                    {
                        sWhereTot = sWhereTot + " and " + sWhere_w;
                    }
                    else
                    {
                        sWhereTot = sWhere_w;
                    }
                }


                // get data from database
                
                string sql1 = "select " + omradek1k2 + " omrade, j.js_objectid js_objectid, res.kode kode, res.timer timer, to_char(j.forfdato,'IYYY-IW') uke, " +
                    "j.forfdato dato, null jh_objectid from utstyr u, t186ant_js_ressurser res, t100jobbplan j where j.status_k in ('B','F') " +
                    " and u.objid = j.objid and res.objectid = j.js_objectid and res.restype = 'P' ";
                // The plan query reads jobs with status B or F and their personnel resources. It
                // returns hours as timer, the due date as dato, its ISO year-week as uke, and a
                // null jh_objectid.
                if (sWhereTot.Length>0)
                {
                    sql1 = sql1 + " and " + sWhereTot;
                }
                sql1 += " order by j.forfdato";

                // get timetable
                Message = activeconn.GetDataSet(ref ds_data, "estimertetimeruke", sql1);
                
                // A failure is raised as cDBException, which also skips the history query.
                if (Message != "OK")
                {
                    throw new cDBException(Message);
                }

                // used hours in workorders
                if (sWhereTot.IndexOf("j.forfdato")  > -1)
                {
                    // In the history query the date is nvl(j.plan_dato, j.forf_dato), so the year
                    // and week conditions are rewritten only after the plan query has used them.
                    // For example, to_char(j.forfdato,'IW') becomes to_char(nvl(j.plan_dato,
                    // j.forf_dato),'IW'); equipment filters are unaffected.
                    sWhereTot = sWhereTot.Replace("j.forfdato", "nvl(j.plan_dato, j.forf_dato)");
                }

                if (sWhereTot.Length>0)
                {
                    // The history statement embeds the conditions directly after its own joins, so
                    // the leading and is added here.
                    sWhereTot = " and " + sWhereTot;
                }
                // History rows exclude systemstatus L and rows with neither date. They take
                // timer_est as timer and carry their own object id in jh_objectid, which sets them
                // apart from plan rows. Aliases match the plan query because both load under the
                // table name estimertetimeruke.
                string sql2 = "select " + omradek1k2 + " omrade, j.js_objectid js_objectid, res.kode kode, res.timer_est timer, to_char(nvl(j.plan_dato, j.forf_dato),'IYYY-IW') uke, nvl(j.plan_dato, j.forf_dato) dato, " +
                    "j.objectid jh_objectid from utstyr u, t135ressurser res, t24jobb_historikk j where j.systemstatus <> 'L' " +
                    " and u.objid = j.objid " + sWhereTot +
                    "and j.objectid = res.objectid and res.restype = 'P' and nvl(j.plan_dato, j.forf_dato) is not null order by nvl(j.plan_dato, j.forf_dato)";
                Message = activeconn.GetDataSet(ref ds_data, "estimertetimeruke", sql2);
                
                if (Message != "OK")
                {
                    throw new cDBException(Message);
                }
            }
            catch (cDBException ex)
            {
                // Errors are shown and swallowed, so the constructor still returns; DSData keeps
                // whatever was loaded before the failure.
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// constructor of class
        /// </summary>
        /// <param name="conn">conn</param>
        public cEstimatedUsedHours(cDBConn conn) : base()
        {
            // Only stores the connection. DSData stays null until CreateDataSet is called, which
            // the four-argument constructor does.
            activeconn = conn;
        }

        /// <summary>
        /// create class object for reports
        /// </summary>
        /// <param name="conn">Databasehandle</param>
        /// <param name="a_w">Array with filters</param>
        /// <param name="a_s">Array with sorting</param>
        /// <param name="s_type">Typen</param>
        public cEstimatedUsedHours(cDBConn conn, ArrayList a_w, ArrayList a_s, string s_type) : this(conn)
        {
            a_where = a_w;
            a_sort = a_s;
            s_reptype = s_type;

            // CreateDataSet runs before the switch, so DSData is non-null for every report type.
            // Only PRAP_EPCAT fills it; any other value, including PRAP_ESTHO, leaves it empty.
            CreateDataSet();
            switch(s_reptype)
            {
                case "PRAP_ESTHO":
                    break;
                case "PRAP_EPCAT":
                    this.GetDataForOnlyCat();
                    break;
                default:
                    break;
            }
        }
    }
}
