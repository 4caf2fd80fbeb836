/*
 * Loads the job history for one object, or for the utstyr rows that match an equipment-code filter
 * when EquipAccu is set, into table t24jobb_historikk, then marks the result as a DETREP /
 * DET_EQHIST detail report. The filters come from a cReportParams built from the where and sort
 * lists. With an empty Objectid no query runs, and ds_object stays as cJob.JobDataSet created it.
 */
using System;

using System.Collections;

using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVLib;

namespace ElneRel
{
    /// <summary>
    /// Henter ut jobbhistorikk for ett objekt i gitt periode
    /// </summary>
    public class cReportHistoryOneObject : cObject
    {
        /// <summary>
        /// konstruktør
        /// </summary>
        /// <param name="conn">database connection</param>
        /// <param name="al_where">filter arraylist</param>
        /// <param name="al_sort">sorterings arraylist</param>
        public cReportHistoryOneObject(DatabaseHandler conn, ArrayList al_where, ArrayList al_sort)
        {
            // All errors are passed on, so the caller can distinguish a failure from an empty
            // history.
            String sRet = "OK";
            try
            {
                cReportParams rp = new cReportParams(al_where, al_sort);

                activeconn = conn;
                ds_object = cJob.JobDataSet();
                // Only a non-empty Objectid triggers the query; the object properties below are
                // set in either case.
                if (rp.Objectid.Length > 0)
                {
                    String sExt = "";
                    if (rp.EquipAccu)
                    {
                        cNodeType ct = new cNodeType();
                        ct.NodeCode = rp.Objectid;
                        String sEqCodeFilter = cJTGetDataLists.GetEquipCode(conn, ct);
                        // The equipment-code filter from GetEquipCode is used inside a subquery,
                        // so every job whose objid belongs to a matching utstyr row qualifies.
                        sExt = cJob.JobSelect + " where systemstatus = 'L' and objid in (select objid from utstyr u where " + sEqCodeFilter + ")";
                    }
                    else
                    {
                        long l_objid;
                        // A non-numeric Objectid becomes objid = null, which no row matches in
                        // SQL, so the history comes back empty instead of the query failing.
                        sExt = cJob.JobSelect + " where systemstatus = 'L' and objid = " + (long.TryParse(rp.Objectid.Trim(), out l_objid) ? l_objid.ToString() : "null");
                    }
                    // Both date bounds are inclusive, and rows are sorted by the integer form of
                    // pabegynt_dato and then by navn.
                    sRet = activeconn.GetDataSet(ds_object, "t24jobb_historikk", sExt + " and " + isyDBC.isyDateCompare("pabegynt_dato", rp.FraDato, ">=") + " and " + isyDBC.isyDateCompare("pabegynt_dato", rp.TilDato, "<=") + " order by " + isyDBC.isyDateToInt("pabegynt_dato") + ", navn");
                    if (sRet != "OK") {
                        throw new DatabaseException(sRet);
                    }
                }

                this.ObjectCategory = "DETREP";
                this.ObjectVariant = "DET_EQHIST";
                this.ObjectTableName = "t24jobb_historikk";
                this.ObjectLevel = 1;
                this.ObjectID = "0";
            }
            catch (DatabaseException) { throw; }
            catch (Exception) { throw; }
        }
    }
}
