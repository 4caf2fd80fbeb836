/*
 * Reads equipment data from TEKOK through cJTTekOkData and writes equipment paths derived from it
 * into the job tables. GetExternalEquipmentCode follows parent links upward from one object and
 * collects ExternalCodes entries, leaf first. GetExternalEquipmentPath(string) and GetUpdateSQL
 * read that list from the root down: the first builds a display path, and the second builds
 * k1..k10 column assignments and a ';'-joined code path. UpdateEquipmentPaths and
 * UpdateExternalEquipmentPaths then write those values to t100jobbplan and t24jobb_historikk.
 * SaveAllChildsToTempTable walks the other way and stores an object and all of its descendants in
 * temp_extobjects. Methods that return a status give "OK" or an error message text instead of
 * throwing.
 */
using System;
using System.Collections;
using System.Linq;
using System.Data;
using System.Data.SqlTypes;
using System.Windows.Forms;

using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    public class cExternalData
    {
        /// <summary>
        /// Only GetExternalData reads this flag. While it is true, an EXTERNAL_TEKOK request does
        /// no per-object fetch, leaves ds as it was passed in and returns "OK".
        /// </summary>
        static bool b_fetchalltekokatstart = true;
        /// <summary>
        /// Chooses a source by s_type. EXTERNAL_TEKOK goes to cJTTekOkData only when the flag above
        /// is false, and any type that starts with EXTERNAL_ISYE goes to cISYEObject.GetISYENodes.
        /// Every other type leaves ds untouched and returns "OK". A null s_type fails at
        /// StartsWith, and that exception's message is returned.
        /// </summary>
        public static string GetExternalData(ref System.Data.DataSet ds, string s_type, string s_obj)
        {
            string s_retval = "OK";
            try
            {
                if (s_type == "EXTERNAL_TEKOK" && !b_fetchalltekokatstart)
                {
                    cJTTekOkData tekok = new cJTTekOkData();
                    s_retval = tekok.GetTEkOkData(ref ds, s_obj);
                    tekok.Dispose();
                }
                else if (s_type.StartsWith("EXTERNAL_ISYE"))
                {
                    // This call reports no status here, so its outcome reaches the caller only if
                    // it throws.
                    cISYEObject.GetISYENodes(ref ds, s_type, s_obj);
                }
            }
            catch (Exception e)
            {
                s_retval = e.Message;
            }
            return s_retval;
        }

        /// <summary>
        /// Passes the first row TEKOK gives for s_obj back through dr. When TEKOK returns no rows,
        /// or the TEKOK module is off, dr keeps the value the caller passed in and the result is
        /// still "OK".
        /// </summary>
        public static string GetExternalEquipment(ref System.Data.DataRow dr, string s_obj)
        {
            string s_retval = "OK";
            try
            {
                if (cStartData.CheckModule("TEKOK"))
                {
                    cJTTekOkData tekok = new cJTTekOkData();
                    DataSet ds = new DataSet();
                    s_retval = tekok.GetTEkOkEquipment(ref ds, s_obj);
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }
                    if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        dr = ds.Tables[0].Rows[0];
                    }
                    tekok.Dispose();
                }
            }
            catch (Exception e)
            {
                s_retval = e.Message;
            }
            return s_retval;
        }

        /// <summary>
        /// One step of the chain built by GetExternalEquipmentCode. level is the entry's position
        /// in the list: 0 for the object asked about, and one more for each parent above it.
        /// </summary>
        public struct ExternalCodes
        {
            public int level;
            public string code;
            public string name;
        }

        /// <summary>
        /// Doubles single quotes so that a value can sit inside a '...' SQL literal, for example
        /// a'b becomes a''b. A null value becomes an empty string.
        /// </summary>
        private static string QuoteSQL(string s_value)
        {
            if (s_value == null)
            {
                return "";
            }
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Adds s_obj to al_codes and then, recursively, each ancestor named by its moranleggid
        /// value, so the list runs from the leaf up to the root. Example: object 30 with
        /// moranleggid 20, 20 with 10, and 10 with 0 gives [30 (level 0), 20 (level 1), 10 (level
        /// 2)]. The walk stops when moranleggid is empty or "0", when TEKOK has no row for an id,
        /// or when the list holds 100 entries. Entries already added stay in al_codes even when a
        /// later step fails.
        /// </summary>
        public static string GetExternalEquipmentCode(cJTTekOkData tekok, string s_obj, ref ArrayList al_codes)
        {
            string s_retval = "OK";
            try
            {
                DataSet ds = new DataSet();
                s_retval = tekok.GetTEkOkEquipment(ref ds, s_obj);
                if (s_retval != "OK")
                {
                    throw new cDBException(s_retval);
                }
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    string s_level = dr["moranleggid"].ToString();
                    ExternalCodes ec = new ExternalCodes();
                    ec.code = s_obj;
                    ec.name = dr["navn"].ToString();
                    // Taking the count before the add numbers the entries 0, 1, 2 in list order.
                    // When a caller passes a list that is not empty, the numbering continues from
                    // its count.
                    ec.level = al_codes.Count;
                    al_codes.Add(ec);
                    if (s_level.Length > 0 && s_level != "0" && al_codes.Count < 100)   // 100 som en sikkerhet for å unngå evig loop
                    {
                        s_retval = GetExternalEquipmentCode(tekok, s_level, ref al_codes);
                    }
                }
            }
            catch (Exception e)
            {
                s_retval = e.Message;
            }
            return s_retval;
        }

        /// <summary>
        /// Fills al_codes with the chain for s_obj, leaf first, using a connection opened and
        /// disposed here. With the TEKOK module off, the list is left as passed in and "OK" is
        /// returned.
        /// </summary>
        public static string GetExternalEquipmentPath(ref ArrayList al_codes, string s_obj)
        {
            string s_retval = "OK";
            try
            {
                if (cStartData.CheckModule("TEKOK"))
                {
                    cJTTekOkData tekok = new cJTTekOkData();
                    DataSet ds = new DataSet();
                    s_retval = GetExternalEquipmentCode(tekok, s_obj, ref al_codes);
                    tekok.Dispose();
                }
            }
            catch (Exception e)
            {
                s_retval = e.Message;
            }
            return s_retval;
        }

        /// <summary>
        /// Builds a comma-separated path of the navn values from the root down to
        /// externalEquipmentId; for the chain [30, 20, 10] it gives the names of 10, 20 and 30 in
        /// that order. The status of the walk is discarded, so entries gathered before a failure
        /// still form the path. An empty chain or a disabled module gives an empty string.
        /// </summary>
        public static string GetExternalEquipmentPath(string externalEquipmentId)
        {
            if (cStartData.CheckModule("TEKOK"))
            {
                cJTTekOkData tekok = new cJTTekOkData();
                ArrayList al_codes = new ArrayList();
                GetExternalEquipmentCode(tekok, externalEquipmentId, ref al_codes);
                tekok.Dispose();

                string s_path = "";
                if (al_codes.Count > 0)
                {
                    for (int i = al_codes.Count - 1; i >= 0; i--)
                    {
                        s_path += ((ExternalCodes)al_codes[i]).name + ",";
                    }
                    // Drops the comma left after the last name. This runs only when at least one
                    // name was appended, so the string is never empty here.
                    s_path = s_path.Substring(0, s_path.Length - 1);
                }
                return s_path;
            }
            return "";
        }

        /// <summary>
        /// Looks up one object without checking the TEKOK module or the status of the fetch.
        /// Returns navn from the first row, or an empty string when no row came back.
        /// </summary>
        public static string GetExternalEquipmentName(string externalEquipmentId)
        {
            cJTTekOkData tekok = new cJTTekOkData();
            DataSet ds = new DataSet();
            tekok.GetTEkOkEquipment(ref ds, externalEquipmentId);
            tekok.Dispose();

            string s_name = "";
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                s_name = ds.Tables[0].Rows[0]["navn"].ToString();
            }
            return s_name;
        }

        /// <summary>
        /// Produces two strings for one equipment object: s_upd, the SET list for t100jobbplan, and
        /// s_jobupd, the object's codes joined with ';' root first. Going root first, the root
        /// fills k1/k1_n, its child k2/k2_n, and so on up to k10; deeper levels are joined into
        /// utstyr_n instead. Both outputs stay empty when the chain is empty, and the status of the
        /// chain walk is returned.
        /// </summary>
        public static string GetUpdateSQL(cJTTekOkData tekok, string s_equipobj, out string s_upd, out string s_jobupd)
        {
            string s_retval = "OK";
            s_upd = "";
            s_jobupd = "";
            try
            {
                ArrayList al_codes = new ArrayList();
                string s_extrapath = "";
                s_retval = GetExternalEquipmentCode(tekok, s_equipobj, ref al_codes);
                if (al_codes.Count > 0)
                {
                    int i_cnt = 1;
                    for (int x1 = al_codes.Count - 1; x1 >= 0; x1--)
                    {
                        s_jobupd = s_jobupd + ";" + ((ExternalCodes)al_codes[x1]).code;
                        if (i_cnt <= 10)   // 1-10   k1-k10
                        {
                            // Each pair is put in front of the text built so far, so the finished
                            // list starts at the deepest level assigned. Example with the chain
                            // root 10, then 20, then 30: s_upd becomes ", k3_n = 'n30', k3 = '30',
                            // k2_n = 'n20', k2 = '20', k1_n = 'n10', k1 = '10'" and s_jobupd
                            // becomes ";10;20;30".
                            s_upd = ", k" + i_cnt.ToString() + " = '" + QuoteSQL(((ExternalCodes)al_codes[x1]).code) + "'" + s_upd;
                            s_upd = ", k" + i_cnt.ToString() + "_n = '" + QuoteSQL(((ExternalCodes)al_codes[x1]).name) + "'" + s_upd;
                        }
                        else
                        {
                            // Codes past the tenth level have no k column, so they are kept only
                            // in this ';'-joined string, in order from the root side toward the
                            // leaf.
                            s_extrapath = s_extrapath + ";" + ((ExternalCodes)al_codes[x1]).code;
                        }
                        i_cnt++;
                    }
                    if (s_jobupd.Length > 1)
                    {
                        // Substring(1) removes the leading ';'. A value longer than 2000
                        // characters is then cut to its first 1999.
                        s_jobupd = s_jobupd.Substring(1);
                        if (s_jobupd.Length > 2000)
                        {
                            s_jobupd = s_jobupd.Substring(0, 1999);
                        }
                    }
                    if (s_extrapath.Length > 1)
                    {
                        s_extrapath = s_extrapath.Substring(1);
                        if (s_extrapath.Length > 2000)
                        {
                            s_extrapath = s_extrapath.Substring(0, 1999);
                        }
                    }
                    if (s_upd.Length > 1)
                    {
                        // Dropping the first character removes the leading comma, so the list can
                        // follow "set " directly.
                        s_upd = s_upd.Substring(1);
                        if (s_extrapath.Length > 0 && s_extrapath.Length <= 2000)
                        {
                            s_upd = s_upd + ", utstyr_n = '" + QuoteSQL(s_extrapath) + "'";
                        }
                    }
                }
            }
            catch (Exception e)
            {
                s_retval = e.Message;
            }
            return s_retval;
        }

        /// <summary>
        /// Writes the path of equipment object s_equipobj to job s_jobobj: the k columns in
        /// t100jobbplan and extequippath in t24jobb_historikk. s_jobobj goes into both where
        /// clauses as given, without quotes, so it must be a numeric object id. Nothing is written
        /// when the chain is empty. The first failing statement stops the rest and its message is
        /// returned.
        /// </summary>
        public static string UpdateEquipmentPaths(cDBConn jtconn, string s_equipobj, string s_jobobj)
        {
            string s_retval = "OK";
            try
            {
                if (cStartData.CheckModule("TEKOK"))
                {
                    cJTTekOkData tekok = new cJTTekOkData();
                    string s_upd = "";
                    string s_jobupd = "";
                    s_retval = GetUpdateSQL(tekok, s_equipobj, out s_upd, out s_jobupd);
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }
                    tekok.Dispose();

                    if (s_upd.Length > 0)
                    {
                        string s_sql = "update t100jobbplan set " + s_upd + " where objectid = " + s_jobobj;
                        int rows = 0;
                        jtconn.NewUpdateCommand(s_sql);
                        s_retval = jtconn.ExecuteUpdateSQL(ref rows);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }

                        s_sql = "update t24jobb_historikk set extequippath = '" + QuoteSQL(s_jobupd) + "' where objectid = " + s_jobobj;
                        jtconn.NewUpdateCommand(s_sql);
                        s_retval = jtconn.ExecuteUpdateSQL(ref rows);
                        if (s_retval != "OK")
                        {
                            throw new cDBException(s_retval);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                s_retval = e.Message;
            }
            return s_retval;
        }

        /// <summary>
        /// Recomputes the stored paths for every t24jobb_historikk row with objid above 0, using
        /// one TEKOK connection for the whole run. In each row, objid is the equipment object and
        /// objectid the job, and the same two updates as in UpdateEquipmentPaths follow. The first
        /// failure ends the loop, and rows handled before it stay updated. The finally block then
        /// tries to log counts and elapsed time to db_job_status, even after an error or with the
        /// module off.
        /// </summary>
        public static string UpdateExternalEquipmentPaths(cDBConn jtconn)
        {
            string s_retval = "OK";
            int i_jp = 0;
            int i_jh = 0;
            // i_jobbs counts the rows read, while i_jh and i_jp add up the rows that each update
            // reported. All three feed the log line.
            int i_jobbs = 0;
            // Stays 0 when the run stops with an error, because the elapsed time is computed only
            // after the loop ends normally.
            double d_secs = 0;
            DateTime dt_starttime;
            try
            {
                if (cStartData.CheckModule("TEKOK"))
                {
                    dt_starttime = DateTime.Now;
                    DataSet ds = new DataSet();
                    s_retval = jtconn.GetDataSet(ref ds, "t24jobb_historikk", "select objid, objectid from t24jobb_historikk where objid > 0");

                    cJTTekOkData tekok = new cJTTekOkData();
                    // The TEKOK connection status is checked once, before the loop. When it is not
                    // "OK", the connection is disposed and that status becomes the returned
                    // message.
                    string s_tekok_status = tekok.TekOkConnectionStatus;
                    if(s_tekok_status == "OK")
                    {
                        if (ds.Tables["t24jobb_historikk"] != null && ds.Tables["t24jobb_historikk"].Rows.Count > 0)
                        {
                            i_jobbs = ds.Tables["t24jobb_historikk"].Rows.Count;
                            foreach (DataRow dr in ds.Tables["t24jobb_historikk"].Rows)
                            {
                                string s_upd = "";
                                string s_jobupd = "";
                                string s_objid = dr["objid"].ToString();
                                string s_objectid = dr["objectid"].ToString();
                                s_retval = GetUpdateSQL(tekok, s_objid, out s_upd, out s_jobupd);
                                if (s_retval != "OK")
                                {
                                    throw new cDBException(s_retval);
                                }

                                if (s_upd.Length > 0)
                                {
                                    string s_sql = "update t100jobbplan set " + s_upd + " where objectid = " + s_objectid;
                                    int rows = 0;
                                    jtconn.NewUpdateCommand(s_sql);
                                    s_retval = jtconn.ExecuteUpdateSQL(ref rows);
                                    if (s_retval != "OK")
                                    {
                                        throw new cDBException(s_retval);
                                    }
                                    i_jp += rows;
                                    rows = 0;
                                    s_sql = "update t24jobb_historikk set extequippath = '" + QuoteSQL(s_jobupd) + "' where objectid = " + s_objectid;
                                    jtconn.NewUpdateCommand(s_sql);
                                    s_retval = jtconn.ExecuteUpdateSQL(ref rows);
                                    if (s_retval != "OK")
                                    {
                                        throw new cDBException(s_retval);
                                    }
                                    i_jh += rows;
                                }
                            }
                            tekok.Dispose();
                        }
                    }
                    else
                    {
                        tekok.Dispose();
                        throw new cDBException(s_tekok_status);
                    }
                    DateTime dt_stoptime = DateTime.Now;
                    d_secs = (dt_stoptime - dt_starttime).TotalSeconds;
                }
            }
            catch (Exception e)
            {
                s_retval = e.Message;
            }
            finally
            {
                // Any failure while logging is swallowed, so it never replaces the run's own
                // result.
                try
                {
                    string s_logtxt = "Oppdatert utstyrskode for tekøkobjekter: " + i_jobbs.ToString() + " jobber i database, " + i_jh.ToString() + " jobber oppdatert, " + i_jp.ToString() + " jobber i jobbplan oppdatert. Antall sekunder brukt: " + d_secs.ToString();
                    // sysdate takes the time from the database. UPDEXTPATH is the kategori under
                    // which each run of this job is recorded.
                    string s_sql = "insert into db_job_status (kategori, dato, tekst) values ('UPDEXTPATH', sysdate, '" + s_logtxt + "')";
                    jtconn.NewInsertCommand(s_sql);
                    int rows = 0;
                    // The status of the log insert is returned only when the run itself
                    // succeeded, so an earlier error is kept.
                    string s_logretval = jtconn.ExecuteInsertSQL(ref rows);
                    if (s_retval == "OK")
                    {
                        s_retval = s_logretval;
                    }
                }
                catch { }
            }
            return s_retval;
        }

        /// <summary>
        /// Matches objid as the whole path, the first element, a middle element, or the last
        /// element of a ';'-separated path.
        /// </summary>
        public static string MakeSearchSQLAccumulated(string s_objid)
        {
            // Example for objid 42: the four tests match "42", "42;7", "3;42;7" and "3;42", but
            // not "142;7" or "3;420", because 42 must be bounded by ';' or by the start or end of
            // the string. The alternatives are joined by or without surrounding parentheses, so a
            // caller that combines the result with and must bracket it.
            string s_search = "extequippath = '" + QuoteSQL(s_objid) + "' or extequippath like '" + QuoteSQL(s_objid) + ";%' or extequippath like '%;" + QuoteSQL(s_objid) + ";%' or extequippath like '%;" + QuoteSQL(s_objid) + "'";
            return s_search;
        }

        /// <summary>
        /// Adds s_obj and then, depth first, every descendant to dt. An object already in dt is
        /// skipped, so a cycle in the parent links ends the walk.
        /// </summary>
        public static string SaveChildsToTempTable(cJTTekOkData tekok, ref DataTable dt, string s_obj)
        {
            string s_retval = "OK";
            try
            {
                if (cStartData.CheckModule("TEKOK"))
                {
                    // This check runs before the object is added, so each object is added and
                    // expanded at most once.
                    foreach (DataRow drx in dt.Rows)
                    {
                        if (drx["objid"].ToString() == s_obj)
                        {
                            return s_retval;
                        }
                    }
                    // The id goes into the table before its children are fetched, so a child that
                    // points back to it is found by the scan above.
                    DataRow dr = dt.NewRow();
                    dr["objid"] = s_obj;
                    dt.Rows.Add(dr);
                    DataSet ds = new DataSet();
                    s_retval = tekok.GetTEkOkChilds(ref ds, s_obj);
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }
                    if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        foreach(DataRow dri in ds.Tables[0].Rows)
                        {
                            // An error from a child stops the walk and is returned.
                            string s_newobj = dri["objid"].ToString();
                            s_retval = SaveChildsToTempTable(tekok, ref dt, s_newobj);
                            if (s_retval != "OK")
                            {
                                return s_retval;
                            }
                        }
                    }
                    ds.Dispose();
                }
            }
            catch (Exception e)
            {
                s_retval = e.Message;
            }
            return s_retval;
        }

        // denne forutsetter Oracle temp-table
        public static string SaveAllChildsToTempTable(cDBConn conn, string s_obj)
        {
            string s_retval = "OK";
            try
            {
                if (cStartData.CheckModule("TEKOK"))
                {
                    int rows = 0;
                    // Clearing temp_extobjects first means that afterwards it holds only the
                    // objects of this walk.
                    conn.NewDeleteCommand("delete from temp_extobjects");
                    s_retval = conn.ExecuteDeleteSQL(ref rows);
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }

                    cJTTekOkData tekok = new cJTTekOkData();
                    DataTable dt = new DataTable("temp_extobjects");
                    // objid is typed int, so each id added during the walk is converted to an
                    // integer as it is stored.
                    DataColumn dc = new DataColumn("objid", typeof(int));
                    dt.Columns.Add(dc);
                    // The whole walk runs in memory before anything is written. A failing child
                    // lookup therefore leaves the temp table empty rather than partly filled.
                    s_retval = SaveChildsToTempTable(tekok, ref dt, s_obj);
                    tekok.Dispose();
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }

                    // insert-statement har samme kolonner som i data-settet (samme rekkefølge)
                    conn.NewInsertCommand("Insert into temp_extobjects (objid) values (?) ");
                    conn.NewParameter("Insert", "objid", "int", 0);
                    s_retval = conn.InsertIntoTable(ref dt);
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }
                }
            }
            catch (Exception e)
            {
                s_retval = e.Message;
            }
            return s_retval;
        }

    }
}
