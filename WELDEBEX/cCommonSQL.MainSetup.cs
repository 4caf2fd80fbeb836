/*
 * Loads main-screen field configuration rows (captions in several languages, field names, field
 * types and sort order) into the caller's DataSet, and offers three smaller lookups: a localized
 * text for a consumption origin code, a job's name with an optional equipment path, and a list
 * field's type. GetMainSetup tries a chain of queries against objektledetekster. It widens first
 * the screen resolution to DEFAULT, then the variant, and may call itself for report or substitute
 * variants. Database helpers report errors as message strings, which are raised as cDBException
 * and caught locally, so callers get "OK", an error text or an empty result. Literal values built
 * into SQL text pass through QuoteSqlLiteral first.
 */
using System;
using System.Data;
using System.Windows.Forms;
using JTDBConn;
using JTLib;

namespace WELDEBEX
{
    /// <summary>
    /// Class containing commonly used methods related to sql - handling of strings, XML etc.
    /// </summary>
    public partial class cCommonSQL
    {
        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. O'Hara
        /// becomes O''Hara; null stays null, and concatenation then inserts it as empty text.
        /// </summary>
        private static string QuoteSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Looks up the user message keyed by CONSUM_ plus the origin code; any exception from that
        /// lookup is swallowed and the raw code is returned instead.
        /// </summary>
        public static string GetSparePartConsumptionOrigin(cDBConn activeconn, string s_opphav)
        {
            string s_message = s_opphav;
            try
            {
                s_message = cJTApplicationText.GetUserMessage("CONSUM_" + s_opphav);
            }
            catch
            {
                s_message = s_opphav;
            }
            return s_message;
        }
        /// <summary>
        /// Fills ds with main-field configuration for a user, category, variant and screen
        /// resolution, and returns "OK" or an error text. s_outvariant receives the variant finally
        /// used or tried, and s_scrres becomes DEFAULT when only the default resolution matched.
        /// Search order: exact resolution, DEFAULT resolution, then a fallback variant at exact and
        /// then DEFAULT resolution, and finally, for category J and the database owner, a recursive
        /// try with a substitute variant.
        /// </summary>
        public static string GetMainSetup(cDBConn activeconn, bool b_fromreport,  ref DataSet ds, string s_userid, ref string s_scrres, string scategory, string s_invariant, out string s_outvariant)
        {
            string s_message = "OK";
            // Working copies: s_tmp_invariant is the variant currently tried and is what
            // s_outvariant reports at the end; s_tmpres is the resolution tried, while s_scrres is
            // only overwritten once a DEFAULT match is found.
            string s_tmp_invariant = s_invariant;
            string s_tmpres = s_scrres;
            try
            {
                // Retrieve data from the database

                if (scategory != null && scategory.StartsWith("ISYE"))
                {
                    // For ISYE type system, no need to locate fields on the screen, just call method dedicated for this cf. JTInternalStorageEQ
                    s_message = cISYEReadConfig.GetMainSetupISYE(activeconn, ref ds, scategory, s_invariant);
                    if (s_message != "OK") { throw new cDBException(s_message); }
                    // The out value is assigned again at the end from s_tmp_invariant, which still
                    // equals s_invariant on this branch.
                    s_outvariant = s_invariant;
                }
                else
                {

                    // Category J is never redirected to the report configuration. A variant not
                    // starting with REPORT is replaced by plain REPORT (JS3A becomes REPORT, while
                    // REPORT_X is kept).
                    if (b_fromreport && scategory != "J")
                    {
                        // If specifically requested, always search in report config
                        string real_invariant = s_invariant;
                        if (!s_invariant.StartsWith("REPORT"))
                        {
                            real_invariant = "REPORT";
                        }
                        // Passing false stops the nested call from redirecting again; its out
                        // variant is not kept, because s_outvariant is set from s_tmp_invariant at
                        // the end.
                        s_message = GetMainSetup(activeconn, false, ref ds, s_userid, ref s_scrres, scategory, real_invariant, out s_outvariant);
                        if (s_message != "OK")
                        {
                            throw new cDBException(s_message);
                        }
                        // If the report lookup found rows, the check below skips all further
                        // queries and REPORT is reported back; if it found none, the ordinary
                        // search runs with the caller's variant.
                        if (ds.Tables["objektledetekster"] != null && ds.Tables["objektledetekster"].Rows.Count > 0)
                        {
                            s_tmp_invariant = real_invariant;
                        }
                    }
                    // An empty DataSet, or an empty objektledetekster table left by the report
                    // lookup, starts the ordinary search; rows already present are kept as the
                    // result.
                    if (ds.Tables.Count == 0 || ds.Tables["objektledetekster"].Rows.Count == 0)
                    {
                        string fieldnames = "select ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr, feltnavn, felttype, listtype, sortering from objektledetekster";
                        string sqlwhere = "";
                        string sqlorderby = " order by sortering";
                        // The user id is upper-cased before matching. The same filter is rebuilt
                        // before each later query because s_tmpres or s_tmp_invariant changes
                        // between tries.
                        sqlwhere = " brukerid = '" + QuoteSqlLiteral(s_userid.ToUpper()) + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') and kategori = '" + QuoteSqlLiteral(scategory) + "' and variant = '" + QuoteSqlLiteral(s_tmp_invariant) + "' and skjermopplosning = '" + QuoteSqlLiteral(s_tmpres) + "'";
                        s_message = activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster", fieldnames, sqlwhere, sqlorderby, cStartData.ConfigType);
                        if (s_message != "OK") { throw new cDBException(s_message); }
                        // No rows at the requested resolution, so the same variant is retried with
                        // the DEFAULT resolution.
                        if (ds.Tables["objektledetekster"].Rows.Count == 0)
                        {
                            s_tmpres = "DEFAULT";
                            s_message = "OK";
                            sqlwhere = " brukerid = '" + QuoteSqlLiteral(s_userid.ToUpper()) + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') and kategori = '" + QuoteSqlLiteral(scategory) + "' and variant = '" + QuoteSqlLiteral(s_tmp_invariant) + "' and skjermopplosning = '" + QuoteSqlLiteral(s_tmpres) + "'";
                            s_message = activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster", fieldnames, sqlwhere, sqlorderby, cStartData.ConfigType);
                            if (s_message != "OK") { throw new cDBException(s_message); }
                            if (ds.Tables["objektledetekster"].Rows.Count == 0)
                            {
                                // A variant of exactly REPORT stops here, returning "OK" with an
                                // empty table; other variants go on to a fallback variant.
                                if (s_invariant != "REPORT")
                                {
                                    // status stays A unless a category J variant without SEARCH
                                    // supplies its own last character.
                                    string status = "A";
                                    // Variants containing SEARCH keep their name and are only
                                    // retried at other resolutions.
                                    if (s_tmp_invariant.IndexOf("SEARCH") == -1)
                                    {
                                        if (scategory == "J")
                                        {
                                            // First determine status.
                                            status = s_tmp_invariant.Substring(s_tmp_invariant.Length - 1);
                                            string invcore = s_tmp_invariant.Substring(0, s_tmp_invariant.Length - 1);

                                            // This code is required because different statuses may require different types of fields to be shown.
                                            // The third argument in GetConfigDataSet is the config-type which may be JT or DB. Searching is done in the JT_ObjektledetekstConfig table first and if nothing
                                            // is found, it is going into the DB table Objektledetekster.
                                            // If we want to show configuration based on our knowledge of the system, we may want to show JObject fields or JS3 fields. If we can't find any configuration
                                            // for job in operation or reported OK this means that we resort to our second best (JS3 instead of JS2 for Operation, JS4 insted of JS3 for Reported OK).
                                            if (cJob.IsExecutedStatus(status) || status == "P")
                                            {
                                                // Executed statuses and P map to the U form of the
                                                // core, all others to the A form; core JS2 with
                                                // status P becomes JS2U.
                                                if (s_tmp_invariant != invcore + "U")
                                                {
                                                    s_tmp_invariant = invcore + "U";
                                                }
                                            }
                                            else
                                            {
                                                if (s_tmp_invariant != invcore + "A")
                                                {
                                                    s_tmp_invariant = invcore + "A";
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Every other category without SEARCH falls back to
                                            // the STD variant.
                                            s_tmp_invariant = "STD";
                                        }
                                    }
                                    s_message = "OK";
                                    // Resetting to the caller's resolution tries the fallback
                                    // variant at the exact resolution before DEFAULT.
                                    s_tmpres = s_scrres;
                                    sqlwhere = " brukerid = '" + QuoteSqlLiteral(s_userid.ToUpper()) + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') and kategori = '" + QuoteSqlLiteral(scategory) + "' and variant = '" + QuoteSqlLiteral(s_tmp_invariant) + "' and skjermopplosning = '" + QuoteSqlLiteral(s_tmpres) + "'";
                                    s_message = activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster", fieldnames, sqlwhere, sqlorderby, cStartData.ConfigType);
                                    if (s_message != "OK") { throw new cDBException(s_message); }
                                    if (ds.Tables["objektledetekster"].Rows.Count == 0)
                                    {
                                        // Try a default also for a specific subtype of system-JS2, JS3, STD or SA
                                        s_tmpres = "DEFAULT";
                                        s_message = "OK";
                                        sqlwhere = " brukerid = '" + QuoteSqlLiteral(s_userid.ToUpper()) + "' and (felttype = 'MAIN' or felttype = 'STDMAIN' or felttype = 'STDMAIN_RO' or felttype = 'VARMAIN') and kategori = '" + QuoteSqlLiteral(scategory) + "' and variant = '" + QuoteSqlLiteral(s_tmp_invariant) + "' and skjermopplosning = '" + QuoteSqlLiteral(s_tmpres) + "'";
                                        s_message = activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster", fieldnames, sqlwhere, sqlorderby, cStartData.ConfigType);
                                        if (s_message != "OK") { throw new cDBException(s_message); }
                                        if (ds.Tables["objektledetekster"].Rows.Count == 0)
                                        {
                                            // Added this to try an alternate type of JS3 or STD (STDA) since this might not exist either
                                            if (scategory == "J" && s_userid.ToUpper() == cStartData.DBOwner.ToUpper())
                                            {
                                                string s_prev_invariant = s_tmp_invariant;
                                                // Substring(0, 2) needs at least two characters; a
                                                // shorter variant throws and ends in the generic
                                                // catch.
                                                if (s_tmp_invariant.Substring(0, 2) == "JS" && s_tmp_invariant.Length > 3)
                                                {
                                                    // JS3A and JS3U will take JS3 instead
                                                    s_tmp_invariant = "JS" + status;
                                                }
                                                else
                                                {
                                                    // Standard (a) and (u) will take standard (STDA or STDU respectively) instead
                                                    s_tmp_invariant = "STD" + status;
                                                }
                                                // s_scrres is passed by ref, so a resolution change
                                                // made inside the recursive call also reaches this
                                                // method's caller. A substitute equal to this call's
                                                // variant, as given or as mapped, would repeat it.
                                                if (s_tmp_invariant != s_prev_invariant && s_tmp_invariant != s_invariant)
                                                {
                                                    // The recursive call runs the whole search again
                                                    // with the substitute and the upper-cased user id,
                                                    // and may itself change s_scrres.
                                                    s_message = GetMainSetup(activeconn, b_fromreport, ref ds, s_userid.ToUpper(), ref s_scrres, scategory, s_tmp_invariant, out s_outvariant);
                                                    if (s_message != "OK") { throw new cDBException(s_message); }
                                                    s_tmp_invariant = s_outvariant;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Found in another screen resolution
                                            s_scrres = s_tmpres;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Found in another screen resolution
                                s_scrres = s_tmpres;
                            }
                        }
                    }
                }
            }
            catch (cDBException e)
            {
                // The message from the failed helper becomes the return value; any rows already
                // loaded into ds stay there.
                s_message = e.JTMessage;
            }
            catch (Exception e)
            {
                // Other exceptions, such as ToUpper on a null s_userid, also return their message
                // instead of propagating.
                s_message = e.Message;
            }
            // Runs on success and on failure, so s_outvariant reports the last variant tried or
            // adopted.
            s_outvariant = s_tmp_invariant;
            return s_message;
        }
        /// <summary>
        /// Returns the job's name from t24jobb_historikk, optionally followed by " - " and the
        /// external equipment path of its objid; name Pump check with path A/B gives "Pump check -
        /// A/B". The id must parse as a long, so only a number is put into the unquoted SQL text. A
        /// bad id, no matching row or any error returns the empty string.
        /// </summary>
        public static object JobNameTekOk(cDBConn activeconn, string s_job_objectid, bool b_includeEQpath)
        {
            string s_message = "OK";
            string retVal = "";
            try
            {
                long l_objectid;
                if (!long.TryParse(s_job_objectid, out l_objectid))
                {
                    // A non-numeric id such as an empty string returns empty without a query.
                    return retVal;
                }
                string sqlSetUp = "select navn, objid from t24jobb_historikk where objectid = " + l_objectid.ToString();
                // Retrieve data from the database
                DataTable dt_tmp = new DataTable();
                s_message = activeconn.GetDataTable(ref dt_tmp, sqlSetUp);
                if (s_message != "OK") { throw new cDBException(s_message); }
                // Only the first row is used if several history rows share the object id.
                if (dt_tmp.Rows.Count > 0)
                {
                    string sbeskr = dt_tmp.Rows[0]["navn"].ToString();
                    retVal = sbeskr;
                    if (b_includeEQpath)
                    {
                        string sobjid = dt_tmp.Rows[0]["objid"].ToString();
                        // If the path lookup throws, the catch below leaves retVal as the bare
                        // name already assigned.
                        string seqpath = cExternalData.GetExternalEquipmentPath(sobjid);
                        retVal += " - " + seqpath;
                    }
                }
            }
            catch
            {
            }

            return retVal;
        }
        /// <summary>
        /// Returns the felttype stored in listledetekster for a list type, list name and field
        /// name, or an empty string when no row matches or any error occurs; with several matches
        /// the first row returned is used.
        /// </summary>
        public static string GetGridColumnTypeFromDB(cDBConn activeconn, string s_listnavn, string s_feltnavn, string s_listtype)
        {
            string s_message = "OK";
            string retVal = "";
            try
            {
                string sqlSetUp = "select felttype from listledetekster where listtype = '" + QuoteSqlLiteral(s_listtype) + "' and listnavn = '" + QuoteSqlLiteral(s_listnavn) + "' and feltnavn = '" + QuoteSqlLiteral(s_feltnavn) + "'";
                // Retrieve data from the database
                DataTable dt_tmp = new DataTable();
                s_message = activeconn.GetDataTable(ref dt_tmp, sqlSetUp);
                if (s_message != "OK") { throw new cDBException(s_message); }
                if (dt_tmp.Rows.Count > 0)
                {
                    // Column 0 is felttype, the only selected column; a database null gives an
                    // empty string through ToString.
                    retVal = dt_tmp.Rows[0][0].ToString();
                }
            }
            catch
            {
            }

            return retVal;
        }
    }
}
