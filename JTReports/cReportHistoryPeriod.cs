/*
 * Loads job history rows for a period into ds_object under t24jobb_historikk, sorted by start day
 * and name. Equipment conditions (area range and owner) are gathered in utstyrSql and go into a
 * subquery on utstyr. Date parts and job fields (responsible department, performing department and
 * cause) are gathered in where and appended after ReplaceSQLText has processed the base query. Any
 * failure is swallowed, so the constructor returns normally and the caller gets no signal.
 */
using System;
using JTLib;
using JTDBConn;
using WELDEBEX;
using System.Collections;

namespace JTReports
{
    public class cReportHistoryPeriod : cObject
    {
        public cReportHistoryPeriod(cDBConn conn, ArrayList al_where, ArrayList al_sort)
        {
            string er = "OK";
            try
            {
                cReportParams re = new cReportParams(al_where, al_sort);
                activeconn = conn;
                ds_object = cJob.JobDataSet();
                String fromSlask = "";
                String toSlask = "";
                String utstyrSql = "";
                String avdSql = "";
                String utfSql = "";
                String arsakSql = "";
                String where = "";
                String oper;
                // Each bound is independent and compares only its own date part. UkeFra 10 with
                // UkeTil 12 matches ISO weeks 10 to 12 of every year unless AarFra or AarTil also
                // limit it. An empty field adds nothing.
                if (re.UkeFra.Length > 0) where = where + " and to_number(to_char(pabegynt_dato,'IW')) >= to_number('" + SqlQuote(re.UkeFra) + "')";
                if (re.UkeTil.Length > 0) where = where + " and to_number(to_char(pabegynt_dato,'IW')) <= to_number('" + SqlQuote(re.UkeTil) + "')";
                if (re.MndFra.Length > 0) where = where + " and to_number(to_char(pabegynt_dato,'MM')) >= to_number('" + SqlQuote(re.MndFra) + "')";
                if (re.MndTil.Length > 0) where = where + " and to_number(to_char(pabegynt_dato,'MM')) <= to_number('" + SqlQuote(re.MndTil) + "')";
                if (re.AarFra.Length > 0) where = where + " and to_number(to_char(pabegynt_dato,'YYYY')) >= to_number('" + SqlQuote(re.AarFra) + "')";
                if (re.AarTil.Length > 0) where = where + " and to_number(to_char(pabegynt_dato,'YYYY')) <= to_number('" + SqlQuote(re.AarTil) + "')";

                // An empty or "%" value adds no condition. The bound is prefixed with its default
                // operator and handed by reference to GetWhereOperator, whose returned operator
                // and updated text form the condition.
                if (re.OmradeFra.Length > 0 && re.OmradeFra != "%")
                {
                    fromSlask = ">=" + re.OmradeFra;
                    oper = cFunctions.GetWhereOperator(ref fromSlask);
                    utstyrSql = cFunctions.AddAnd(utstyrSql, " k" + re.OmradeNivaa.ToString() + " " + oper + " '" + SqlQuote(fromSlask) + "'");
                }
                if (re.OmradeTil.Length > 0 && re.OmradeTil != "%")
                {
                    toSlask = "<=" + re.OmradeTil;
                    oper = cFunctions.GetWhereOperator(ref toSlask);
                    utstyrSql = cFunctions.AddAnd(utstyrSql, " k" + re.OmradeNivaa.ToString() + " " + oper + " '" + SqlQuote(toSlask) + "'");
                }
                // Utstyrseier
                if (re.Utstyrseier.Length > 0 && re.Utstyrseier != "%")
                {
                    // No default operator is prefixed here, so the operator depends only on
                    // GetWhereOperator and the value itself.
                    fromSlask = re.Utstyrseier;
                    oper = cFunctions.GetWhereOperator(ref fromSlask);
                    utstyrSql = cFunctions.AddAnd(utstyrSql, " eier " + oper + " '" + SqlQuote(fromSlask) + "'");
                }
                // Ansvarlig avdeling
                if (re.AnsvAvd.Length > 0 && re.AnsvAvd != "%")
                {
                    avdSql = re.AnsvAvd;
                    oper = cFunctions.GetWhereOperator(ref avdSql);
                    where = where + " and jobbkat_k " + oper + " '" + SqlQuote(avdSql) + "'";
                }

                // Utførende avdeling
                if (re.UtfAvd.Length > 0 && re.UtfAvd != "%")
                {
                    utfSql = re.UtfAvd;
                    oper = cFunctions.GetWhereOperator(ref utfSql);
                    where = where + " and utf_avd " + oper + " '" + SqlQuote(utfSql) + "'";
                }
                // Årsak
                if (re.Arsak.Length > 0 && re.Arsak != "%")
                {
                    arsakSql = re.Arsak;
                    oper = cFunctions.GetWhereOperator(ref arsakSql);
                    where = where + " and arsak_k " + oper + " '" + SqlQuote(arsakSql) + "'";
                }

                String sp = cJob.JobSelect;

                // The subquery always keeps the valid_areas token, and the equipment conditions
                // joined by AddAnd come before it.
                if (utstyrSql.Length > 0)
                {
                    sp = sp + " where objid in (select objid from utstyr where " + utstyrSql + " and valid_areas) and valid_departments";
                }
                else
                {
                    sp = sp + " where objid in (select objid from utstyr where valid_areas) and valid_departments";
                }
                sp = cJTGetDataLists.ReplaceSQLText(activeconn, sp, null, null, null, null);
                // where starts with " and", so it extends the condition after valid_departments.
                // It is appended after ReplaceSQLText, so only the base query goes through that
                // call.
                sp = sp + where;
                er = activeconn.GetDataSet(ref ds_object, "t24jobb_historikk", sp + " order by to_char(pabegynt_dato,'J'), navn");
                if (er != "OK") throw new cDBException(er);
                ObjectCategory = "DETREP";
                ObjectVariant = "DET_HIST";
                ObjectTableName = "t24jobb_historikk";
                ObjectLevel = 1;
                ObjectID = "0";
            }
            catch (cDBException)
            {
                // Database errors and any other exception end the constructor without rethrowing.
                // ds_object keeps whatever was set so far, and the Object* properties may stay
                // unassigned.
                return;
            }
            catch (Exception)
            {
                return;
            }
        }

        private static string SqlQuote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
