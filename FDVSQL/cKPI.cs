/*
 * Fetches KPI values as strings, either from a stored procedure named by the caller or from a
 * small fixed set of named KPIs. Both methods return "0" when the name is not handled or the
 * lookup fails, because errors are caught and not passed to the caller.
 */
using System;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
    public class cKPI
    {
        /// <summary>
        /// Runs the stored procedure whose name is the KPI name, which must expose a varchar2 out
        /// parameter called sResult of up to 500 characters.
        /// </summary>
        public static string GetDBKPI(DatabaseHandler conn, string s_kpiname)
        {
            string s_out = "OK";
            string s_kmi = "0";
            try
            {
                int sRows = 0;
                conn.NewStoredProcedureCommand(s_kpiname);
                conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
                s_out = conn.ExecuteStoredProcedureSQL(ref sRows);
                if (s_out != "OK")
                {
                    throw new DatabaseException(s_out);
                }
                String sResult = (String)conn.GetOutParameter("sResult");
                // A result containing "ERROR" anywhere counts as a failure, so "ERROR: no data"
                // leaves the return value at "0".
                if (sResult.IndexOf("ERROR") == -1)
                {
                    s_kmi = sResult;
                }
            }
            catch (DatabaseException d)
            {
                s_out = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_out = e.Message;
            }
            return s_kmi;

        }

        /// <summary>
        /// Handles only three hard-coded KPI names, and any other name returns "0".
        /// </summary>
        public static string GetKPI(DatabaseHandler conn, string s_kpiname)
        {
            string s_out = "OK";
            string s_kmi = "0";
            try
            {
                if (s_kpiname == "AntallFeilHittilIAar")
                {
                    int i_kmi = 0;
                    // Counts t119feil rows of type 'F' where the expression built from the dato
                    // column equals the one built for the present time.
                    s_out = conn.GetInteger("select count(*) from t119feil where type = 'F' and " + FDVLib.isyDBC.isyYearToInt("dato") + " = "
                                            + FDVLib.isyDBC.isyYearToIntNow(), ref i_kmi);
                    if (s_out != "OK") { throw new DatabaseException(s_out); }
                    s_kmi = i_kmi.ToString();
                }
                else if (s_kpiname == "BackloggHighLow")
                {
                    // Fixed text that is not read from the database.
                    s_kmi = "Høyeste backlogg: NOIS - xxx; Laveste backlogg: NO - yyy";
                }
                else if (s_kpiname == "RestWorkWeek")
                {
                    s_kmi = "14,5 timer";
                }

            }
            catch (DatabaseException d)
            {
                s_out = d.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_out = e.Message;
            }
            return s_kmi;
        }
    }
}
