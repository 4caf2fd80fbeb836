/*
 * Looks up external equipment objects through cJTTekOkData and writes their parent chain into job
 * plan and job history rows as level codes, names and a path. GetExternalEquipmentCode walks
 * parent links upward into a list of ExternalCodes. GetUpdateSQL turns that list into a set clause
 * with up to ten k-level columns plus a ";"-joined path, and UpdateJobEquipmentPath runs both
 * updates for one job. UpdateExternalEquipmentPaths repeats this for every job history row that
 * has an external object and logs a summary row. Child objects are collected downward into
 * temp_extobjects, and MakeSearchSQLAccumulated builds a filter for jobs whose stored path
 * contains a given object.
 */
using System;
using System.Collections;
using System.Data;
using FDVLib;
using CommonLibraries.DatabaseManager;
using System.Windows.Forms;

namespace FDVSQL
{
    /// <summary>
    /// Holds static helpers only. Status-returning methods give "OK" on success and otherwise an
    /// error text. Inside their try blocks, a non-OK status from a callee is rethrown as
    /// DatabaseException so that the catch turns it back into the returned text.
    /// </summary>
    public class cExternalData
    {
        /// <summary>
        /// Funksjon for å hente eksterne data knyttet til jobben
        /// </summary>
        /// <param name="ds">Dataset som inneholder infoen</param>
        /// <param name="s_type">Typekode for eksterne data (f.eks. EXTERNAL_ISYE)</param>
        /// <param name="s_obj">Objektet (f.eks. jobbkode)</param>
        /// <returns>Streng med feilmelding eller OK</returns>
        public static string GetExternalData (ref DataSet ds, string s_type, string s_obj)
        {
            string s_status = "OK";
            try
            {
                // The TEKOK fetch runs only while b_fetchalltekokatstart is false. A type matched
                // by neither branch returns "OK" and leaves ds untouched.
                if (s_type == "EXTERNAL_TEKOK" && !b_fetchalltekokatstart)
                {
                    cJTTekOkData tekok = new cJTTekOkData();
                    s_status = tekok.GetTEkOkData(ref ds, s_obj);
                    tekok.Dispose();
                }
                else if (s_type.StartsWith("EXTERNAL_ISYE"))
                {
                    // Nothing from GetISYENodes is stored, so the status stays "OK" unless the
                    // call throws.
                    cISYEObject.GetISYENodes(ref ds, s_type, s_obj);
                }
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Hent data om eksternt utstyrsobjekt
        /// </summary>
        /// <param name="dr">DataRow som inneholder resultatet av spørringen</param>
        /// <param name="s_obj">String som inneholder objid</param>
        /// <returns>Returnerer streng med status. "OK" hvis alt er i orden, eller med feilmelding</returns>
        public static string GetExternalEquipment(ref DataRow dr, string s_obj)
        {
            string s_status = "OK";
            try
            {
                // With the module off, the method returns "OK" and dr keeps the value the caller
                // passed in.
                if (cStartData.CheckModule("TEKOK"))
                {
                    cJTTekOkData tekok = new cJTTekOkData();
                    DataSet ds = new DataSet();
                    s_status = tekok.GetTEkOkEquipment(ref ds, s_obj);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    // Only the first row is used. When no row is found, dr is not replaced even
                    // though the status is "OK".
                    if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        dr = ds.Tables[0].Rows[0];
                    }
                    tekok.Dispose();
                }
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Appends s_obj and then each ancestor found through the moranleggid column, recursing
        /// once per level, so the list runs from the equipment to the root. Example: object 7 whose
        /// parent is 3, whose own parent field is "0", gives {7, level 0} and then {3, level 1}.
        /// </summary>
        public static string GetExternalEquipmentCode(cJTTekOkData tekok, string s_obj, ref ArrayList al_codes)
        {
            string s_status = "OK";
            try
            {
                DataSet ds = new DataSet();
                s_status = tekok.GetTEkOkEquipment(ref ds, s_obj);
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables[0].Rows[0];
                    string s_parid = dr["moranleggid"].ToString();
                    ExternalCodes ec;
                    ec.code = s_obj;
                    ec.name = dr["navn"].ToString();
                    // level is the entry's index in al_codes, so it continues counting from any
                    // entries the caller already placed in the list.
                    ec.level = al_codes.Count;
                    al_codes.Add(ec);
                    // The walk stops on an empty or "0" parent id, or once 100 entries are in the
                    // list. That limit also bounds the recursion depth if parent links loop.
                    if (s_parid.Length > 0 && s_parid != "0" && al_codes.Count < 100)
                    {
                        // The deeper call's status becomes this call's result. Entries added
                        // before an error stay in al_codes.
                        s_status = GetExternalEquipmentCode(tekok, s_parid, ref al_codes);
                    }
                }
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Hent koder for eksternt utstyrsobjekt og alle foreldreobjektene
        /// </summary>
        /// <param name="al_codes">Liste som fylles med kodene</param>
        /// <param name="s_obj">Eksternt utstyrsobjekt</param>
        /// <returns>Feilmelding eller "OK"</returns>
        public static string GetExternalEquipmentPath(ref ArrayList al_codes, string s_obj)
        {
            string s_status = "OK";
            try
            {
                // al_codes is appended to, not cleared. With the module off it is left as it was
                // and "OK" is returned.
                if (cStartData.CheckModule("TEKOK"))
                {
                    cJTTekOkData tekok = new cJTTekOkData();
                    DataSet ds = new DataSet();
                    s_status = GetExternalEquipmentCode(tekok, s_obj, ref al_codes);
                    tekok.Dispose();
                }
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Returns the names along the equipment's chain, root first and comma-joined; for example,
        /// entries Pump then Station give "Station,Pump". The result is "" when the module is off
        /// or nothing is found.
        /// </summary>
        public static string GetExternalEquipmentPath(string externalEquipmentId)
        {
            if (cStartData.CheckModule("TEKOK"))
            {
                cJTTekOkData tekok = new cJTTekOkData();
                var al_codes = new ArrayList();
                GetExternalEquipmentCode(tekok, externalEquipmentId, ref al_codes);
                tekok.Dispose();
                string s_path = "";
                if (al_codes.Count > 0)
                {
                    // Walking the list backwards puts the root first.
                    for (int i = al_codes.Count - 1; i >= 0; i--)
                    {
                        s_path += ((cExternalData.ExternalCodes)al_codes[i]).name + ",";
                    }
                    // Drops the trailing comma that the loop leaves.
                    s_path = s_path.Substring(0, s_path.Length - 1);
                }
                return s_path;
            }
            return "";
        }

        public static string GetExternalEquipmentName(string externalEquipmentId)
        {
            // Unlike the other lookups, this one has no TEKOK module check.
            cJTTekOkData tekok = new cJTTekOkData();
            DataSet ds = new DataSet();
            tekok.GetTEkOkEquipment(ref ds, externalEquipmentId);
            tekok.Dispose();
            var name = "";
            // An object with no rows gives an empty name. Otherwise the navn column of the first
            // row is used.
            if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
            {
                name = ds.Tables[0].Rows[0]["navn"].ToString();
            }
            return name;
        }

        /// <summary>
        /// Lag oppdateringsspørring for eksterne utstyrskoder og -navn
        /// </summary>
        /// <param name="tekok">TekOk-databasekobling</param>
        /// <param name="s_equipobj">Utstyrsobjektnummer</param>
        /// <param name="s_upd">Returnerte oppdateringsspørring for t24tilstand</param>
        /// <param name="s_jobupd">Returnerte oppdateringsspørring for jobb</param>
        /// <returns></returns>
        public static string GetUpdateSQL(cJTTekOkData tekok, string s_equipobj, out string s_upd, out string s_jobupd)
        {
            string s_status = "OK";
            s_upd = "";
            s_jobupd = "";
            try
            {
                ArrayList al_codes = new ArrayList();
                s_status = GetExternalEquipmentCode(tekok, s_equipobj, ref al_codes);
                // The clauses are built from whatever codes were collected, even if the status is
                // an error. Callers check the returned status before running them.
                GetUpdateSQL(al_codes, out s_upd, out s_jobupd);
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Lag oppdateringsspørring for eksterne utstyrskoder og -navn fra kodene (al_codes, fra
        /// GetExternalEquipmentCode: utstyret først, roten sist)
        /// </summary>
        public static void GetUpdateSQL(ArrayList al_codes, out string s_upd, out string s_jobupd)
        {
            s_upd = "";
            s_jobupd = "";
            string s_jobexcess = "";
            if (al_codes.Count > 0)
            {
                // i counts levels from the root: the root becomes k1, its child k2 and so on up to
                // k10, with each name stored in the matching _n column.
                int i = 1;
                for (int j = al_codes.Count - 1; j >= 0; j--)
                {
                    // The path gets every code from root to equipment. With root R and equipment E
                    // it becomes "R;E" once the leading ";" is removed.
                    s_jobupd += ";" + ((cExternalData.ExternalCodes)al_codes[j]).code;
                    if (i <= 10)
                    {
                        // Each pair is prepended, so deeper levels end up first. With R named Rn
                        // and E named En, the trimmed result is " k2_n = 'En', k2 = 'E', k1_n =
                        // 'Rn', k1 = 'R'".
                        s_upd = ", k" + i.ToString() + " = '" + SqlText(((cExternalData.ExternalCodes)al_codes[j]).code) + "'" + s_upd;
                        s_upd = ", k" + i.ToString() + "_n = '" + SqlText(((cExternalData.ExternalCodes)al_codes[j]).name) + "'" + s_upd;
                    }
                    else
                    {
                        // In a chain deeper than ten levels, the levels nearest the equipment are
                        // kept only as codes in s_jobexcess.
                        s_jobexcess += ";" + ((cExternalData.ExternalCodes)al_codes[j]).code;
                    }
                    i++;
                }
                if (s_jobupd.Length > 1)
                {
                    s_jobupd = s_jobupd.Substring(1);
                    // A path longer than 2000 characters is cut to its first 1999.
                    if (s_jobupd.Length > 2000)
                    {
                        s_jobupd = s_jobupd.Substring(0, 1999);
                    }
                }
                if (s_jobexcess.Length > 1)
                {
                    s_jobexcess = s_jobexcess.Substring(1);
                    if (s_jobexcess.Length > 2000)
                    {
                        s_jobexcess = s_jobexcess.Substring(0, 1999);
                    }
                }
                // s_upd is empty only when no codes were given. Callers test this to skip the
                // update.
                if (s_upd.Length > 1)
                {
                    s_upd = s_upd.Substring(1);
                    if (s_jobexcess.Length > 0 && s_jobexcess.Length <= 2000)
                    {
                        // The excess codes are stored in utstyr_n as one ";"-joined text, escaped
                        // like the other values.
                        s_upd += ", utstyr_n = '" + SqlText(s_jobexcess) + "'";
                    }
                }
            }
        }

        /// <summary>
        /// Oppdater utstyrskoder i jobbplan og historikk
        /// </summary>
        /// <param name="jtconn">Databasekobling</param>
        /// <param name="s_equipobj">Utstyrsobjektnummer</param>
        /// <param name="s_jobobj">Jobbobjektnummer</param>
        /// <returns></returns>
        public static string UpdateEquipmentPaths(DatabaseHandler jtconn, string s_equipobj, string s_jobobj)
        {
            string s_status = "OK";
            try
            {
                if (cStartData.CheckModule("TEKOK"))
                {
                    cJTTekOkData tekok = new cJTTekOkData();
                    string s_upd = "";
                    string s_jobupd = "";
                    s_status = GetUpdateSQL(tekok, s_equipobj, out s_upd, out s_jobupd);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    tekok.Dispose();

                    // Nothing is written when the equipment yields no codes.
                    if (s_upd.Length > 0)
                    {
                        // The row counts are not needed here, so one variable receives both.
                        int i_upd = 0;
                        s_status = UpdateJobEquipmentPath(jtconn, s_upd, s_jobupd, s_jobobj, ref i_upd, ref i_upd);
                        if (s_status != "OK")
                        {
                            throw new DatabaseException(s_status);
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Skriver utstyrskodene (s_upd fra GetUpdateSQL) i jobbplanen og stien (s_jobupd) i
        /// historikken til jobben s_jobobj, og legger antall oppdaterte rader til i_planupd og
        /// i_jobupd. SqlNumber turns a non-numeric job id into 0, so the update then targets
        /// objectid 0.
        /// </summary>
        public static string UpdateJobEquipmentPath(DatabaseHandler jtconn, string s_upd, string s_jobupd, string s_jobobj, ref int i_planupd, ref int i_jobupd)
        {
            // s_upd is inserted as raw SQL because GetUpdateSQL already escaped its values, while
            // the job id passes through SqlNumber.
            string s_updsql = "update t100jobbplan set " + s_upd + " where objectid = " + SqlNumber(s_jobobj);
            int m_upd = 0;
            jtconn.NewUpdateCommand(s_updsql);
            string s_status = jtconn.ExecuteUpdateSQL(ref m_upd);
            // If the plan update fails, the history update does not run and neither counter
            // changes.
            if (s_status != "OK")
            {
                return s_status;
            }
            i_planupd += m_upd;
            m_upd = 0;
            // The path text is escaped here because GetUpdateSQL leaves s_jobupd unescaped.
            s_updsql = "update t24jobb_historikk set extequippath = '" + SqlText(s_jobupd) + "' where objectid = " + SqlNumber(s_jobobj);
            jtconn.NewUpdateCommand(s_updsql);
            s_status = jtconn.ExecuteUpdateSQL(ref m_upd);
            // The history count is added even when this update reports an error, and that status
            // is returned.
            i_jobupd += m_upd;
            return s_status;
        }

        /// <summary>
        /// Oppdater alle eksterne utstyrskoder for jobbene i databasen
        /// </summary>
        /// <param name="jtconn">Databasekobling</param>
        /// <returns></returns>
        public static string UpdateExternalEquipmentPaths(DatabaseHandler jtconn)
        {
            string s_status = "OK";
            int i_upd = 0;
            int j_upd = 0;
            int n_upd = 0;
            double t_upd = 0.0;
            try
            {
                if (cStartData.CheckModule("TEKOK"))
                {
                    DateTime t_start = DateTime.Now;
                    DataSet ds = new DataSet();
                    // Only history rows that have an external object (objid > 0) are processed.
                    s_status = jtconn.GetDataSet(ds, "t24jobb_historikk", "select objid, objectid from t24jobb_historikk where objid > 0");
                    cJTTekOkData tekok = new cJTTekOkData();
                    // A failed TekOk connection becomes the method's error before any row is
                    // touched.
                    string s_tekokstatus = tekok.TekOkConnectionStatus;
                    if (s_tekokstatus == "OK")
                    {
                        if (ds.Tables["t24jobb_historikk"] != null && ds.Tables["t24jobb_historikk"].Rows.Count > 0)
                        {
                            // n_upd counts the rows read, not the rows updated.
                            n_upd = ds.Tables["t24jobb_historikk"].Rows.Count;
                            foreach (DataRow dr in ds.Tables["t24jobb_historikk"].Rows)
                            {
                                string s_upd = "";
                                string s_jobupd = "";
                                string s_obj = dr["objid"].ToString();
                                string s_jobobj = dr["objectid"].ToString();

                                //Lag oppdateringsspørring for eksterne utstyrskoder
                                s_status = GetUpdateSQL(tekok, s_obj, out s_upd, out s_jobupd);
                                if (s_status != "OK")
                                {
                                    // The first failing row ends the whole loop. Updates already
                                    // made remain in place, and the counts so far are still
                                    // logged.
                                    throw new DatabaseException(s_status);
                                }
                                if (s_upd.Length > 0)
                                {
                                    // Plan row counts accumulate in i_upd and history row counts
                                    // in j_upd.
                                    s_status = UpdateJobEquipmentPath(jtconn, s_upd, s_jobupd, s_jobobj, ref i_upd, ref j_upd);
                                    if (s_status != "OK")
                                    {
                                        throw new DatabaseException(s_status);
                                    }
                                }
                            }
                            tekok.Dispose();
                        }
                    }
                    else
                    {
                        tekok.Dispose();
                        throw new DatabaseException(s_tekokstatus);
                    }
                    // t_upd stays 0 when an error ends the run before this point, and the log row
                    // then shows 0 seconds.
                    TimeSpan t = DateTime.Now - t_start;
                    t_upd = t.TotalSeconds;
                }
            }
            catch(Exception ex)
            {
                s_status = ex.Message;
            }
            finally
            {
                // The summary is logged even after an error; its insert status is returned only
                // when there was no earlier error. Exceptions thrown while logging are swallowed.
                try
                {
                    // Example: with 2 rows read, both updated in history and one in the plan, the
                    // text contains "2 jobber i database, 2 jobber oppdatert, 1 jobber i jobbplan
                    // oppdatert".
                    string s_kommstring = "Oppdatert utstyrskode for tekøkobjekter: " + n_upd.ToString() + " jobber i database, " + j_upd.ToString() + " jobber oppdatert, " + i_upd.ToString() + " jobber i jobbplan oppdatert. Antall sekunder brukt: " + t_upd.ToString();
                    // sysdate fills dato with the database's current time.
                    string s_statussql = "insert into db_job_status (kategori, dato, tekst) values ('UPDEXTPATH', sysdate, '" + s_kommstring + "')";
                    jtconn.NewInsertCommand(s_statussql);
                    int i_count = 0;
                    string s_logstatus = jtconn.ExecuteInsertSQL(ref i_count);
                    if (s_status == "OK")
                        s_status = s_logstatus;
                }
                catch { }
            }
            return s_status;
        }

        /// <summary>
        /// Enkel metode for å lage inneholds-spørringer til eksterne utstyrskoder (inneholder også child-objektet)
        /// </summary>
        /// <param name="s_objid">Objideksternutstyr</param>
        /// <returns></returns>
        public static string MakeSearchSQLAccumulated(string s_objid)
        {
            // Matches the id as the whole path, the first entry, a middle entry or the last entry
            // of a ";"-joined path.
            return "extequippath = '" + SqlText(s_objid) + "' or extequippath like '" + SqlText(s_objid) + ";%' or extequippath like '%;" + SqlText(s_objid) + ";%' or extequippath like '%;" + SqlText(s_objid) + "'";
        }

        /// <summary>
        /// Lagre alle eksterne child-objekter i temptabell
        /// </summary>
        /// <param name="tekok">TekOk-databasekobling</param>
        /// <param name="dt">Temporær tabell</param>
        /// <param name="s_obj">Eksternt objekt om lagre barn fra</param>
        /// <returns></returns>
        public static string SaveChildsToTempTable(cJTTekOkData tekok, ref DataTable dt, string s_obj)
        {
            string s_status = "OK";
            try
            {
                if (cStartData.CheckModule("TEKOK"))
                {
                    // An object already in dt is skipped, so a cycle in the parent links ends the walk.
                    foreach (DataRow drx in dt.Rows)
                    {
                        if (drx["objid"].ToString() == s_obj)
                        {
                            return s_status;
                        }
                    }
                    // Objects are stored depth-first: an object first, then the whole subtree of
                    // each child in turn.
                    DataRow dr = dt.NewRow();
                    // When dt's objid column is int, as SaveAllChildsToTempTable sets it up, a
                    // non-numeric id throws here and becomes the returned status.
                    dr["objid"] = s_obj;
                    dt.Rows.Add(dr);
                    DataSet ds = new DataSet();
                    s_status = tekok.GetTEkOkChilds(ref ds, s_obj);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr2 in ds.Tables[0].Rows)
                        {
                            string s_objchild = dr2["objid"].ToString();
                            // A failure in a child returns at once, and dt keeps the objects
                            // gathered so far.
                            s_status = SaveChildsToTempTable(tekok, ref dt, s_objchild);
                            if (s_status != "OK")
                            {
                                return s_status;
                            }
                        }
                    }
                    ds.Dispose();
                }
            }
            catch(Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Lagre alle eksterne barneobjekter til temptabellen
        /// </summary>
        /// <param name="conn">Aktuell databasekobling</param>
        /// <param name="s_obj">Aktuelt objekt å lagre barnen til</param>
        /// <returns></returns>
        public static string SaveAllChildsToTempTable(DatabaseHandler conn, string s_obj)
        {
            string s_status = "OK";
            try
            {
                if (cStartData.CheckModule("TEKOK"))
                {
                    int i_count = 0;
                    // The temp table is emptied first, so after a later failure it stays empty
                    // rather than holding an earlier set.
                    conn.NewDeleteCommand("delete from temp_extobjects");
                    s_status = conn.ExecuteDeleteSQL(ref i_count);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    cJTTekOkData tekok = new cJTTekOkData();
                    // Rows are collected in memory, starting with s_obj itself, and then written
                    // in a single InsertIntoTable call.
                    DataTable dt = new DataTable("temp_extobjects");
                    dt.Columns.Add(new DataColumn("objid", typeof(int)));
                    s_status = SaveChildsToTempTable(tekok, ref dt, s_obj);
                    tekok.Dispose();
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    // The single ? placeholder gets an int parameter named objid, the same name as
                    // dt's only column.
                    conn.NewInsertCommand("Insert into temp_extobjects (objid) values (?) ");
                    conn.NewParameter("Insert", "objid", "int", 0);
                    s_status = conn.InsertIntoTable(dt);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                }
            }
            catch(Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Doubles each single quote for use inside a SQL string literal, so a'b becomes a''b. Null
        /// gives an empty text.
        /// </summary>
        private static string SqlText(string s)
        {
            return s == null ? "" : s.Replace("'", "''");
        }

        /// <summary>
        /// Keeps only input that parses as a long: " 42" gives "42", while "4.2", "" or a value
        /// beyond the long range gives "0".
        /// </summary>
        private static string SqlNumber(string s)
        {
            long l;
            return long.TryParse(s, out l) ? l.ToString() : "0";
        }

        /************************************************************************************************************
         * Klasser for eksterne koder og IDAdocument
         * *********************************************************************************************************/

        public struct ExternalCodes
        {
            /// <summary>
            /// The entry's index in the list from GetExternalEquipmentCode: 0 for the equipment,
            /// rising toward the root.
            /// </summary>
            public int level;
            /// <summary>
            /// The object id of this level, used for the k columns and the path.
            /// </summary>
            public string code;
            /// <summary>
            /// The navn value read for the object.
            /// </summary>
            public string name;
        }

        /// <summary>
        /// GetExternalData fetches TEKOK data only while this is false.
        /// </summary>
        private static bool b_fetchalltekokatstart = true;
    }
    /// <summary>
    /// Klasse for å holde data om et IDA-dokument
    /// </summary>
    public class cJTIDADocument
    {
        private string s_doctitle;
        private string s_doctype;
        private DateTime d_docdate;
        private string s_docowner;
        private int i_docid;

        /// <summary>
        /// Parameters arrive in the order id, title, type, date and owner, which differs from the
        /// field order. The properties have only getters, so the values are fixed after
        /// construction.
        /// </summary>
        public cJTIDADocument(int i_di, string s_dti, string s_dty, DateTime d_dda, string s_do)
        {
            s_doctitle = s_dti;
            s_doctype = s_dty;
            d_docdate = d_dda;
            s_docowner = s_do;
            i_docid = i_di;
        }
        /// <summary>
        /// Hente verdier for objektet
        /// </summary>
        public string DocTitle
        {
            get { return s_doctitle; }
        }

        public string DocType
        {
            get {return s_doctype;}
        }

        public DateTime DocDate
        {
            get {return d_docdate;}
        }

        public string DocOwner
        {
            get {return s_docowner;}
        }

        public int IDADocID
        {
            get { return i_docid; }
        }
    }
}
