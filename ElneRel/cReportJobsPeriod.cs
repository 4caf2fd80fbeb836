/*
 * Loads job plan rows into table t100jobbplan of a new DataSet shaped by
 * cJobPlanRow.JobPlanDataSet, then marks the result as a DETREP / DET_JOBS detail report. The base
 * where clause goes through ReplaceSQLText, and optional from/to bounds on forfdato, built from
 * cReportParams, are appended after it. Every exception is swallowed, so on failure the
 * constructor returns normally and the object properties stay unset.
 */
using System;

using System.Collections;

using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVLib;

namespace ElneRel
{
    /// <summary>
    /// Henter ut informasjon om jobber i gitt periode
    /// </summary>
    public class cReportJobsPeriod : cObject
    {
        /// <summary>
        /// konstruktør
        /// </summary>
        /// <param name="conn">database connection</param>
        /// <param name="al_where">filter arraylist</param>
        /// <param name="al_sort">sorterings arraylist</param>
        public cReportJobsPeriod(DatabaseHandler conn, ArrayList al_where, ArrayList al_sort)
        {
            String sRet = "OK";
            try
            {
                cReportParams rp = new cReportParams(al_where, al_sort);

                activeconn = conn;
                ds_object = new System.Data.DataSet();
                cJobPlanRow.JobPlanDataSet(ref ds_object);
                String sSearch = cJobPlanRow.JobPlanSelect;
                sSearch += " where (valid_objects_jp) and valid_departments";
                // ReplaceSQLText runs on the base clause only; the bounds appended afterwards
                // reach GetDataSet as they are built.
                sSearch = cJTGetDataLists.ReplaceSQLText(activeconn, sSearch);
                if (rp.UkeFra.Length > 0)
                {
                    // Each bound is added only when its text is non-empty, and each bound is
                    // inclusive, so giving only a lower bound leaves the upper end open.
                    sSearch += " and " + isyDBC.isyWeekToInt("forfdato") + " >= " + SqlInt(rp.UkeFra);
                }
                if (rp.UkeTil.Length > 0)
                {
                    sSearch += " and " + isyDBC.isyWeekToInt("forfdato") + " <= " + SqlInt(rp.UkeTil);
                }
                if (rp.MndFra.Length > 0)
                {
                    sSearch += " and " + isyDBC.isyMonthToInt("forfdato") + " >= " + SqlInt(rp.MndFra);
                }
                if (rp.MndTil.Length > 0)
                {
                    sSearch += " and " + isyDBC.isyMonthToInt("forfdato") + " <= " + SqlInt(rp.MndTil);
                }
                if (rp.AarFra.Length > 0)
                {
                    sSearch += " and " + isyDBC.isyYearToInt("forfdato") + " >= " + SqlInt(rp.AarFra);
                }
                if (rp.AarTil.Length > 0)
                {
                    sSearch += " and " + isyDBC.isyYearToInt("forfdato") + " <= " + SqlInt(rp.AarTil);
                }
                // Sorted by the integer date of forfdato, then by utstyr_n and overskrift.
                sSearch += " order by " + isyDBC.isyDateToInt("forfdato") + ", utstyr_n, overskrift";
                sRet = activeconn.GetDataSet(ds_object, "t100jobbplan", sSearch);
                // The thrown DatabaseException is caught by the empty catch, so a failed query
                // leaves the Object* properties unset instead of reaching the caller.
                if (sRet != "OK")
                {
                    throw new DatabaseException(sRet);
                }

                this.ObjectCategory = "DETREP";
                this.ObjectVariant = "DET_JOBS";

                this.ObjectTableName = "t100jobbplan";
                this.ObjectLevel = 1;
                this.ObjectID = "0";
            }
            catch (DatabaseException) { }
            catch (Exception) { }
        }

        /// <summary>
        /// Trims the value and parses it as a long: " 12 " becomes "12", while "1a" becomes "null",
        /// which turns the comparison into one against SQL NULL that no row satisfies.
        /// </summary>
        private static String SqlInt(String value)
        {
            long l_value;
            return long.TryParse(value.Trim(), out l_value) ? l_value.ToString() : "null";
        }
    }
}
