using System;

using System.Collections;

using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVLib;

namespace ElneRel
{
    /// <summary>
    /// Henter ut informasjon om jobber som forfaller om 7 til 14 dager
    /// </summary>
    public class cReportNextWeek : cObject
    {
        /// <summary>
        /// konstruktør
        /// </summary>
        /// <param name="conn">database connection</param>
        /// <param name="al_where">filter arraylist</param>
        /// <param name="al_sort">sorterings arraylist</param>
        public cReportNextWeek(DatabaseHandler conn, ArrayList al_where, ArrayList al_sort)
        {
            // Any failure is passed on to the caller by the catches below, so an error is never
            // mistaken for an empty ds_object, or for a ds_object that was never fully set up.
            String sRet = "OK";
            try
            {
                activeconn = conn;
                ds_object = new System.Data.DataSet();
                cJobPlanRow.JobPlanDataSet(ref ds_object);
                String sSearch = cJobPlanRow.JobPlanSelect;
                // The due date must fall between today + 7 and today + 14 inclusive. For example,
                // if today converts to N, the range is N+7 through N+14. The placeholder words
                // valid_objects_jp and valid_departments are replaced on the following line.
                sSearch += " where (valid_objects_jp) and valid_departments" + 
                    " and (" + isyDBC.isyDateToInt("forfdato") + " >= (" + isyDBC.isyDateToIntNow() + " + 7) and " + isyDBC.isyDateToInt("forfdato") + " <= (" + isyDBC.isyDateToIntNow() + " + 14))";
                sSearch = cJTGetDataLists.ReplaceSQLText(activeconn, sSearch);
                sRet = activeconn.GetDataSet(ds_object, "t100jobbplan", sSearch);
                if (sRet != "OK")
                {
                    throw new DatabaseException(sRet);
                }

                // These identifiers are set only after a successful load, because an exception
                // jumps past them.
                this.ObjectCategory = "DETREP";
                this.ObjectVariant = "DET_JOBS";

                this.ObjectTableName = "t100jobbplan";
                this.ObjectLevel = 1;
                this.ObjectID = "0";
            }
            catch (DatabaseException) { throw; }
            catch (Exception) { throw; }
        }
    }
}
