/*
 * Starts job plan generation for one equipment item, job specification, job or area, either
 * through the in-process Generation model or through a stored procedure in the jobt_dbpk package.
 * DatabaseHelp.GenJobPlanFrom decides which path is used on each call. Every entry point first
 * copies the connection's provider type and provider into the static DatabaseHelp settings, which
 * the privilege check and later helpers read, so those assignments must stay first. Exceptions
 * raised inside the try blocks are caught and turned into the returned or out message instead of
 * reaching the caller.
 */
using System;
using System.ComponentModel;
using CommonLibraries.DatabaseManager;
using JobPlanGeneration.Utilities;

namespace JobPlanGeneration.Controller
{
    public class JobPlanGenerationController
    {
        /// <summary>
        /// Generates the job plan for equipment code s_eqcode. It returns "OK" from the code path,
        /// the trimmed procedure text on procedure success, the Norwegian permission-denied text
        /// when privileges are missing, or the error message. GenerateJobPlan also calls it for
        /// area ancestors and discards the result, so failures here never change that caller's
        /// message.
        /// </summary>
        public static string GenerateJobPlanEQ(DatabaseHandler conn, string s_eqcode)
        {
            string sMessage = "OK";
            try
            {
                DatabaseHelp.DatabaseType = conn.ProviderType;
                DatabaseHelp.DBProvider = conn.Provider;

                // Update privilege on either JOBORDRE or JOBSPES is enough; the second check runs
                // only when the first fails.
                if (DatabaseHelp.CheckUpdatePriv("JOBORDRE") || DatabaseHelp.CheckUpdatePriv("JOBSPES"))
                {
                    // Any value other than "Code" selects the stored procedure branch.
                    if (DatabaseHelp.GenJobPlanFrom(conn) == "Code")
                    {
                        // The using block disposes the Generation even when generation throws; the
                        // exception is then converted to the message by the catch blocks.
                        using(JobPlanGeneration.Model.Generation gen = new JobPlanGeneration.Model.Generation(conn))
                        {
                            gen.GenererForUtstyr(conn, s_eqcode);
                        }
                    }
                    else
                    {
                        int x = 0;
                        // The command must be created before its parameters are added. The
                        // 30-character In parameter carries the code, and the 500-character Out
                        // parameter receives the procedure's result text.
                        conn.NewStoredProcedureCommand("jobt_dbpk.GENERATEJOBPLANEQ");
                        conn.NewParameterValueStoredProc("StoredProc", "sEquipID", "varchar2", 30, s_eqcode, "In");
                        conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
                        // Execution reports its status as a string, and anything but "OK" is
                        // rethrown as DatabaseException so the catch below returns its
                        // DatabaseMessage.
                        sMessage = conn.ExecuteStoredProcedureSQL(ref x);
                        if (sMessage != "OK")
                            throw new DatabaseException(sMessage);

                        // The procedure signals success only in its out text. After trimming, text
                        // lacking "SUCESS" is raised as an error, while text containing it is
                        // returned as the result.
                        sMessage = (string)conn.GetOutParameter("sResult");
                        sMessage = sMessage.Trim();
                        if (sMessage.IndexOf("SUCESS") == -1)
                            throw new DatabaseException(sMessage);
                    }
                }
                else
                {
                    // No exception is thrown here, so this text is returned directly in place of
                    // "OK".
                    sMessage = "Du mangler rettigheter til å utføre denne operasjonen";
                }
            }
            catch (DatabaseException dbex)
            {
                sMessage = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message;
            }
            return sMessage;
        }

        /// <summary>
        /// Same flow as GenerateJobPlanEQ, for a job specification code, using GenererForJobbspes
        /// or GENERATEJOBPLANJS with parameter sJobSpes.
        /// </summary>
        public static string GenerateJobPlanJS(DatabaseHandler conn, string s_jscode)
        {
            string sMessage = "OK";
            try
            {
                DatabaseHelp.DatabaseType = conn.ProviderType;
                DatabaseHelp.DBProvider = conn.Provider;
                if (DatabaseHelp.CheckUpdatePriv("JOBORDRE") || DatabaseHelp.CheckUpdatePriv("JOBSPES"))
                {
                    if (DatabaseHelp.GenJobPlanFrom(conn) == "Code")
                    {
                        using (JobPlanGeneration.Model.Generation gen = new JobPlanGeneration.Model.Generation(conn))
                        {
                            gen.GenererForJobbspes(conn, s_jscode);
                        }
                    }
                    else
                    {
                        int x = 0;
                        conn.NewStoredProcedureCommand("jobt_dbpk.GENERATEJOBPLANJS");
                        conn.NewParameterValueStoredProc("StoredProc", "sJobSpes", "varchar2", 30, s_jscode, "In");
                        conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
                        sMessage = conn.ExecuteStoredProcedureSQL(ref x);
                        if (sMessage != "OK")
                            throw new DatabaseException(sMessage);

                        sMessage = (string)conn.GetOutParameter("sResult");
                        sMessage = sMessage.Trim();
                        if (sMessage.IndexOf("SUCESS") == -1)
                            throw new DatabaseException(sMessage);
                    }
                }
                else
                {
                    sMessage = "Du mangler rettigheter til å utføre denne operasjonen";
                }
            }
            catch (DatabaseException dbex)
            {
                sMessage = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message;
            }
            return sMessage;
        }

        /// <summary>
        /// Same flow as GenerateJobPlanEQ, for a job code, using GenererForJobb or
        /// GENERATEJOBPLANJOB with parameter szJobObject.
        /// </summary>
        public static string GenerateJobPlanJob(DatabaseHandler conn, string s_jobcode)
        {
            string sMessage = "OK";
            try
            {
                DatabaseHelp.DatabaseType = conn.ProviderType;
                DatabaseHelp.DBProvider = conn.Provider;
                if (DatabaseHelp.CheckUpdatePriv("JOBORDRE") || DatabaseHelp.CheckUpdatePriv("JOBSPES"))
                {
                    if (DatabaseHelp.GenJobPlanFrom(conn) == "Code")
                    {
                        using (JobPlanGeneration.Model.Generation gen = new JobPlanGeneration.Model.Generation(conn))
                        {
                            gen.GenererForJobb(conn, s_jobcode);
                        }
                    }
                    else
                    {
                        int x = 0;
                        conn.NewStoredProcedureCommand("jobt_dbpk.GENERATEJOBPLANJOB");
                        conn.NewParameterValueStoredProc("StoredProc", "szJobObject", "varchar2", 30, s_jobcode, "In");
                        conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
                        sMessage = conn.ExecuteStoredProcedureSQL(ref x);
                        if (sMessage != "OK")
                            throw new DatabaseException(sMessage);

                        sMessage = (string)conn.GetOutParameter("sResult");
                        sMessage = sMessage.Trim();
                        if (sMessage.IndexOf("SUCESS") == -1)
                            throw new DatabaseException(sMessage);
                    }
                }
                else
                {
                    sMessage = "Du mangler rettigheter til å utføre denne operasjonen";
                }
            }
            catch (DatabaseException dbex)
            {
                sMessage = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message;
            }
            return sMessage;
        }

        /// <summary>
        /// Generates plans for a whole area. Only the code path gets the BackgroundWorker, passed
        /// into the Generation constructor, and there the message is whatever GenererForOmrade
        /// returns. The return value is elapsed wall-clock milliseconds for the whole call,
        /// including failures and denied privileges, while the outcome text comes back through
        /// sMessage.
        /// </summary>
        public static double GenerateJobPlan(BackgroundWorker bgw, DatabaseHandler conn, string s_omr, out string sMessage)
        {
            sMessage = "OK";
            DateTime dt = DateTime.Now;
            try
            {
                DatabaseHelp.DatabaseType = conn.ProviderType;
                DatabaseHelp.DBProvider = conn.Provider;
                if (DatabaseHelp.CheckUpdatePriv("JOBORDRE") || DatabaseHelp.CheckUpdatePriv("JOBSPES"))
                {
                    if (DatabaseHelp.GenJobPlanFrom(conn) == "Code")
                    {
                        using (JobPlanGeneration.Model.Generation gen = new JobPlanGeneration.Model.Generation(conn, bgw))
                        {
                            sMessage = gen.GenererForOmrade(conn, s_omr);
                        }
                    }
                    else
                    {
                        int x = 0;
                        conn.NewStoredProcedureCommand("jobt_dbpk.GENERATEJOBPLAN");
                        // The area code parameter is 10 characters, narrower than the 30 used by
                        // the single-object procedures.
                        conn.NewParameterValueStoredProc("StoredProc", "sOmr", "varchar2", 10, s_omr, "In");
                        conn.NewParameterValueStoredProc("StoredProc", "sResult", "varchar2", 500, null, "Out");
                        sMessage = conn.ExecuteStoredProcedureSQL(ref x);
                        if (sMessage != "OK")
                            throw new DatabaseException(sMessage);

                        sMessage = (string)conn.GetOutParameter("sResult");
                        sMessage = sMessage.Trim();
                        if (sMessage.IndexOf("SUCESS") == -1)
                            throw new DatabaseException(sMessage);
                        else
                        {

                            // Only after a successful procedure run are plans also generated for
                            // up to two ancestors of the area's equipment row, parent first, then
                            // grandparent.
                            int i_objid = 0;
                            {
                                // The column name is "k" plus the area code level, and the row
                                // must sit at that level. For example, level 2 and area A'B give
                                // "where k2='A''B' and nivaa=2". Quotes are doubled so the code
                                // stays inside the literal, and a null area becomes an empty
                                // string.
                                string ssql = "select parent_objid from utstyr where k" + DatabaseHelp.GetAreaCodeLevel(conn).ToString() + "='" + (s_omr ?? "").Replace("'", "''") + "' and nivaa=" +
                                               DatabaseHelp.GetAreaCodeLevel(conn).ToString();
                                conn.GetInteger(ssql, ref i_objid);
                                // A parent id of 50 or 0 stops the climb; 0 is also the starting
                                // value.
                                if (i_objid != 50 && i_objid != 0)
                                {
                                    //first generate tree for parent for utstyrtreff
                                    GenerateJobPlanEQ(conn, i_objid.ToString());

                                    ssql = "select parent_objid from utstyr where objid=" + i_objid.ToString();
                                    // Reset so the check below does not see the parent's id again
                                    // unless GetInteger writes a new value.
                                    i_objid = 0;
                                    conn.GetInteger(ssql, ref i_objid);
                                    // The results of these GenerateJobPlanEQ calls are discarded,
                                    // so sMessage keeps the area's success text even if an
                                    // ancestor fails.
                                    if (i_objid != 50 && i_objid != 0) GenerateJobPlanEQ(conn, i_objid.ToString());
                                }
                            }
                        }

                    }
                }
                else
                {
                    sMessage = "Du mangler rettigheter til å utføre denne operasjonen";
                }
            }
            catch (DatabaseException dbex)
            {
                sMessage = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                sMessage = ex.Message;
            }
            // Measured outside the try block, so a duration is returned on every path.
            TimeSpan ts = DateTime.Now.Subtract(dt);
            return ts.TotalMilliseconds;
        }
    }
}
