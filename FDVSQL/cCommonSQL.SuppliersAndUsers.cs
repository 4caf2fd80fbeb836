/*
 * Static lookup helpers that turn codes and object ids into display text, combobox value strings,
 * tables and small numbers for suppliers, stores, the current user, components, jobs and reports.
 * Each query method builds a SQL string, quoting text through EscapeSqlLiteral and numbers through
 * SqlNumber, runs it on the passed DatabaseHandler and turns a status other than "OK" into a
 * DatabaseException. Most text lookups map the value "NOTVALID" to an empty string. cStartData
 * supplies the shared language suffix for the beskrivelse_ and ledetekst_ columns, the
 * configuration table suffix and the current user id. Each public method catches exceptions,
 * sometimes showing the database message, and returns a fallback value instead of throwing.
 */
using System;
using System.Data;
using System.Globalization;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    public partial class cCommonSQL
    {
        /// <summary>
        /// Returns a formatted string containing avdeling choices for combobox values
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static string GetDepFoldersComboBoxValues(DatabaseHandler conn)
        {
            // The result has the form "VALUES=<codes>,<labels>". Codes and labels are each
            // separated by ';' and listed in the same order, so entry n of one list matches entry
            // n of the other. If the query fails with a DatabaseException, the message is shown
            // and only this bare prefix is returned.
            string s_ret = "VALUES=";
            string s_descr = "";
            string s_valu = "";
            try
            {
                // The table is created inside the try. The outer return value therefore does not
                // depend on it when a failure occurs.
                DataTable dtTable = new DataTable();
                // Only rows with status 'A' are read, sorted by jobbkat_k. The description column
                // is chosen by the current language suffix, and the same column name is built
                // again when each row is read.
                string s_result = conn.GetDataTable(dtTable,"select jobbkat_k, beskrivelse_" + cStartData.LangSuffix + " from t23jobb_kategori where status = 'A' order by jobbkat_k");
                if (s_result != "OK")
                { throw new DatabaseException(s_result); }
                for (int i = 0; i < dtTable.Rows.Count; i++)
                {
                    // The first row is appended without a leading ';' and later rows with one, so
                    // no empty entry appears at either end of the lists.
                    if (i == 0)
                    {
                        s_valu = s_valu + dtTable.Rows[i]["jobbkat_k"].ToString(); 
                        s_descr = s_descr + dtTable.Rows[i]["jobbkat_k"].ToString() + " - " + dtTable.Rows[i]["beskrivelse_" + cStartData.LangSuffix].ToString();
                    }
                    else
                    {
                        s_valu = s_valu + ";" + dtTable.Rows[i]["jobbkat_k"].ToString();
                        s_descr = s_descr + ";" + dtTable.Rows[i]["jobbkat_k"].ToString() + " - " + dtTable.Rows[i]["beskrivelse_" + cStartData.LangSuffix].ToString();
                    }    
                }
                // A '%' code is always appended last as an extra choice covering all departments;
                // with no rows it becomes the only code. Example: rows (10, A) and (20, B) give
                // the codes "10;20;%".
                if (s_valu.Length > 0) { s_valu = s_valu + ";%"; }
                else { s_valu = "%"; }
                // The label for '%' comes from the ALLDEP user message, so it sits at the same
                // position as the '%' code. Continuing the example, the labels become "10 - A;20 -
                // B;% - " followed by that message.
                if (s_descr.Length > 0) {s_descr = s_descr + ";% - " + cJTApplicationText.GetUserMessage("ALLDEP"); }
                else { s_descr = "% - " + cJTApplicationText.GetUserMessage("ALLDEP"); }
                // The comma separates the code list from the label list. The example gives
                // "VALUES=10;20;%,10 - A;20 - B;% - <ALLDEP>", and an empty table gives
                // "VALUES=%,% - <ALLDEP>".
                s_ret = s_ret + s_valu + "," + s_descr;
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception)
            {
                // Any other failure returns only the all-departments choice. Its label here is the
                // bare ALLDEP message, without the "% - " prefix used above.
                s_ret = "VALUES=%," + cJTApplicationText.GetUserMessage("ALLDEP");
            }
            return s_ret;
        }
        /// <summary>
        /// Returns a formatted string containing equipment types for combobox values
        /// </summary>
        /// <param name="conn"></param>
        /// <returns></returns>
        public static string GetEqTypeComboBoxValues(DatabaseHandler conn, string s_cat)
        {
            // Uses the same "VALUES=<codes>,<labels>" form as the department list but adds no '%'
            // entry, so a category with no rows yields "VALUES=,". A DatabaseException shows its
            // message and returns just "VALUES=".
            string s_ret = "VALUES=";
            string s_descr = "";
            string s_valu = "";
            try
            {
                DataTable dtTable = new DataTable();
                // Filters on the given category and sorts by the first selected column, utstyr_k.
                // Each label reads "utstyr_k - description" in the current language.
                string s_result = conn.GetDataTable(dtTable, "select utstyr_k, beskrivelse_" + cStartData.LangSuffix + " from t77utstyr_type where kategori = '" + EscapeSqlLiteral(s_cat) + "' order by 1");
                if (s_result != "OK")
                { throw new DatabaseException(s_result); }
                // Follows the same first-row-without-separator rule as the department list, so
                // both lists stay aligned by position.
                for (int i = 0; i < dtTable.Rows.Count; i++)
                {
                    if (i == 0)
                    {
                        s_valu = s_valu + dtTable.Rows[i]["utstyr_k"].ToString();
                        s_descr = s_descr + dtTable.Rows[i]["utstyr_k"].ToString() + " - " + dtTable.Rows[i]["beskrivelse_" + cStartData.LangSuffix].ToString();
                    }
                    else
                    {
                        s_valu = s_valu + ";" + dtTable.Rows[i]["utstyr_k"].ToString();
                        s_descr = s_descr + ";" + dtTable.Rows[i]["utstyr_k"].ToString() + " - " + dtTable.Rows[i]["beskrivelse_" + cStartData.LangSuffix].ToString();
                    }
                }
                s_ret = s_ret + s_valu + "," + s_descr;
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception)
            {
                // Any other failure returns an empty string rather than a VALUES string, so
                // callers get no prefix at all.
                s_ret = "";
            }
            return s_ret;
        }
        /// <summary>
        /// Returns subreport name and description
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_kategori"></param>
        /// <param name="s_variant"></param>
        /// <returns></returns>
        public static DataTable GetSubReports(DatabaseHandler conn, string s_kategori, string s_variant)
        {
            // The table is created before the query, so every path, including the error paths,
            // returns a non-null DataTable.
            DataTable dtTable = new DataTable();
            try
            {
                // All six language label columns are returned so the caller can pick one, while
                // the sort uses the current language's column. Only SUBREPORT rows that are not
                // hidden (vis <> 'N') and not mandatory (obligatorisk <> 'J') are listed.
                string s_result = conn.GetDataTable(dtTable, "select feltnavn, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr "
                                                           + "from rapportkonfig where kategori =  '" + EscapeSqlLiteral(s_kategori) + "' and variant = '" 
                                                           + EscapeSqlLiteral(s_variant) + "' and felttype = 'SUBREPORT' and vis <> 'N' and obligatorisk <> 'J' "
                                                           + "order by ledetekst_" + cStartData.LangSuffix);
                // A status other than "OK" becomes a DatabaseException, so the shared catch shows
                // the database message.
                if (s_result != "OK") { throw new DatabaseException(s_result); }
            }
            catch (DatabaseException db_ex)
            {
                // After the message is shown, the same table is still returned, holding whatever
                // the failed fill left in it.
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception)
            {
                // Other failures return a new, empty table, so callers can read Rows.Count without
                // checking for null.
                dtTable = new DataTable();
            }
            return dtTable;
        }
        /// <summary>
        /// Checks if the report exists and returns the correct variant
        /// </summary>
        /// <param name="conn"></param>
        /// <param name="s_kategori"></param>
        /// <param name="s_variant"></param>
        /// <returns bool></returns>
        public static bool CheckForReportDefinition(DatabaseHandler conn, ref string s_kategori, ref string s_variant)
        {
            // Returns true when a visible MAIN row exists, first for the category and variant as
            // given and then for a standard variant derived from them. Both parameters are ref, so
            // the caller sees the replacement variant even when the standard lookup also finds
            // nothing.
            bool b_ok = false;
            // One table serves both lookups. Only its row count decides the result; the feltnavn
            // values themselves are not passed back.
            DataTable dtTable = new DataTable();
            try
            {
                string s_result = "OK";
                // Finn rapportgruppe
                s_result = conn.GetDataTable(dtTable, "select feltnavn from rapportkonfig where felttype = 'MAIN' and vis <> 'N' and kategori = '" + EscapeSqlLiteral(s_kategori) + "' and variant = '" + EscapeSqlLiteral(s_variant) + "'");
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                // No report is defined for the exact variant, so a standard variant is chosen. The
                // rules below depend on category "J" and on the shape of the variant code.
                if (dtTable.Rows.Count == 0)
                { 
                    // General reports
                    if (s_kategori == "J") 
                    {
                        // Job spec or sentralstyring rep - no std report defined
                        if (s_variant.Length > 1)
                        {
                            // The Length > 1 check above guards this two-character Substring. A
                            // variant starting with "JS" maps to "JSU" when it is "JSI" or "JSD",
                            // and to "JSA" otherwise; for example, "JSX" becomes "JSA".
                            if (s_variant.Substring(0, 2) == "JS")
                            {
                                if (s_variant == "JSI" || s_variant == "JSD")
                                { s_variant = "JSU"; }
                                else { s_variant = "JSA"; }
                            }
                            else
                            {
                                // Other J variants keep only their last character after "STD", so
                                // "ABC" becomes "STDC". A one-character variant never reaches this
                                // line and becomes plain "STD".
                                s_variant = "STD" + s_variant.Substring(s_variant.Length - 1);
                                // A last character of 'R' is redirected to "STDA", so "XR" becomes
                                // "STDA" rather than "STDR".
                                if (s_variant == "STDR")
                                { s_variant = "STDA"; }
                            }
                        }
                        else { s_variant = "STD"; } 
                    }
                    else { s_variant = "STD"; }
                    // Categories other than J always fall back to "STD". The second query uses the
                    // same table, which held no rows after the first query, so the row count below
                    // reflects the standard lookup.
                    s_result = "OK";
                    // Finn rapportgruppe for standard rapport
                    s_result = conn.GetDataTable(dtTable, "select feltnavn from rapportkonfig where felttype = 'MAIN' and vis <> 'N' and kategori = '" + EscapeSqlLiteral(s_kategori) + "' and variant = '" + EscapeSqlLiteral(s_variant) + "'");
                    if (s_result != "OK") { throw new DatabaseException(s_result); }
                }
                // Both paths reach this test. The result is true when either the exact variant or
                // the standard variant has at least one MAIN row.
                if (dtTable.Rows.Count > 0)
                { b_ok = true; }
            }
            catch (DatabaseException db_ex)
            {
                // After a database error the message is shown and false is returned. By then
                // s_variant may already hold the standard variant.
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception)
            {
                b_ok = false;
            }
            return b_ok;
        }

        /// <summary>
        /// Returns object descriptions from table OBJEKTLEDETEKSTER
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="s_userid"></param>
        /// <param name="s_kategori"></param>
        /// <param name="s_variant"></param>
        /// <param name="s_screenres"></param>
        /// <returns></returns>
        public static DataTable GetObjektLedetekster(DatabaseHandler activeconn, string s_userid, string s_kategori, string s_variant, string s_screenres)
        {
            // Looks up labels for one user, category, variant and screen resolution. When the
            // exact resolution has no rows, it falls back to the 'DEFAULT' resolution.
            DataTable dtLedetekst = new DataTable();
            DataSet dsConf = new DataSet();
            string s_result = "OK";
            try
            {
                // The table name gets the configuration suffix appended. The fetch goes through
                // GetConfigDataSet, which takes the select, where and order parts separately
                // rather than as one SQL string.
                string s_selectfields = "select feltnavn, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr from objektledetekster" + cStartData.KonfTableSuffix;
                string s_wherestr = "  brukerid = '" + EscapeSqlLiteral(s_userid) + "' and kategori = '" + EscapeSqlLiteral(s_kategori) + "' and variant = '" + EscapeSqlLiteral(s_variant) + "' and skjermopplosning = '" + EscapeSqlLiteral(s_screenres) + "'";
                string s_orderstr = "";
                s_result = activeconn.GetConfigDataSet(dsConf, "objektledetekster", s_selectfields, s_wherestr, s_orderstr);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                // The query is repeated with 'DEFAULT' only when the exact resolution yields zero
                // rows. The user, category and variant filters stay the same.
                if (dsConf.Tables[0].Rows.Count == 0)
                {
                    s_wherestr = " brukerid = '" + EscapeSqlLiteral(s_userid) + "' and kategori = '" + EscapeSqlLiteral(s_kategori) + "' and variant = '" + EscapeSqlLiteral(s_variant) + "' and skjermopplosning = 'DEFAULT'";
                    s_result = activeconn.GetConfigDataSet(dsConf, "objektledetekster", s_selectfields, s_wherestr, s_orderstr);
                    if (s_result != "OK") { throw new DatabaseException(s_result); }
                }
                // The first table of the data set is returned. If the data set holds no table,
                // this indexer throws and the generic catch returns an empty table.
                dtLedetekst = dsConf.Tables[0];
            }
            catch (DatabaseException db_ex)
            {
                // The message is shown, and the table created at the start, which is still empty,
                // is returned.
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception)
            {
                dtLedetekst = new DataTable();
            }
            return dtLedetekst;
        }
        /// <summary>
        /// Returns cause description or empty string
        /// </summary>
        /// <param name="activeconn"></param>
        /// <returns></returns>
        public static string GetCause(DatabaseHandler activeconn, string s_arsak_k)
        {
            // Returns the cause description in the current language for a cause code. The result
            // is an empty string when the lookup yields "NOTVALID" or fails with anything other
            // than a DatabaseException.
            string s_arsak = "";
            try
            {
                // The status returned by GetText is not assigned here, so only the ref value
                // decides the outcome. The value "NOTVALID" in it is taken to mean that no code
                // matched.
                activeconn.GetText("select beskrivelse_" + cStartData.LangSuffix + " from t124arsak where arsak_k = '" + EscapeSqlLiteral(s_arsak_k) + "'", ref s_arsak);
                if (s_arsak == "NOTVALID")
                { s_arsak = String.Empty; }
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception)
            {
                s_arsak = String.Empty;
            }
            return s_arsak;
        }
        /// <summary>
        /// Get JobHistory cause from t24 - returns empty string if cause code not found
        /// </summary>
        /// <param name="activeconn">DatabaseHandler</param>
        /// <param name="s_objid">string - objectid from job</param>
        /// <returns>string</returns>
        public static string GetJobCause(DatabaseHandler activeconn, string s_objid)
        {
            string s_arsak = "";
            try
            {
                // Joins the job history row to the cause table through arsak_k, so the text comes
                // from the cause code stored on the job. A non-numeric object id becomes NULL
                // through SqlNumber, and since "= NULL" is never true in SQL, no row matches.
                activeconn.GetText("select beskrivelse_" + cStartData.LangSuffix + " from t124arsak a, t24jobb_historikk j where j.arsak_k = a.arsak_k and j.objectid = " + SqlNumber(s_objid), ref s_arsak);
                if (s_arsak == "NOTVALID")
                { s_arsak = String.Empty; }
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception)
            {
                s_arsak = String.Empty;
            }
            return s_arsak;
        }
        /// <summary>
        /// Returns job approval status from t24
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="s_objectid"></param>
        /// <returns></returns>
        public static string GetJobApprovalStatus(DatabaseHandler activeconn, string s_objectid)
        {
            string s_status = "";
            try
            {
                // Reads systemstatus as stored on the job history row. An empty result means no
                // row was found or the lookup failed.
                string selstr = "select systemstatus from t24jobb_historikk where objectid = " + SqlNumber(s_objectid);
                activeconn.GetText(selstr, ref s_status);
                if (s_status == "NOTVALID")
                { s_status = String.Empty; }
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception)
            {
                s_status = String.Empty;
            }
            return s_status;
        }
        /// <summary>
        /// Get equipment id for Job - from t24jobbhistorkk or t29jobbspesifikasjon - returns empty string if job not found
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="s_jobobjid"></param>
        /// <returns></returns>
        public static string GetJobEquipmentId(DatabaseHandler activeconn, string s_jobobjid)
        {
            string s_objid = "0";
            try
            {
                // The job history table is tried first, and its objid is kept when the job exists
                // there.
                activeconn.GetText("select objid from t24jobb_historikk where objectid = " + SqlNumber(s_jobobjid), ref s_objid);
                // When the job is not in the job history table, the same object id is looked up in
                // the job specification table.
                if (s_objid == "NOTVALID")
                {
                    // Check if not JOBSPEKOL
                    activeconn.GetText("select objid from t29jobb_spesifikasjon where objectid = " + SqlNumber(s_jobobjid), ref s_objid);
                    // The result is empty only when neither table returns a value for the job.
                    if (s_objid == "NOTVALID")
                    { s_objid = String.Empty; }
                }
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception)
            {
                s_objid = String.Empty;
            }
            return s_objid;
        }
        /// <summary>
        /// Returns circumstance description or empty string
        /// </summary>
        /// <param name="activeconn"></param>
        /// <returns></returns>
        public static string GetCircumstance(DatabaseHandler activeconn, string s_omstendig_k)
        {
            string s_omstendighet = "";
            try
            {
                // Follows the same pattern as GetCause, applied to the circumstance table and its
                // code column.
                activeconn.GetText("select beskrivelse_" + cStartData.LangSuffix + " from t123omstendighet where omstendig_k = '" + EscapeSqlLiteral(s_omstendig_k) + "'", ref s_omstendighet);
                if (s_omstendighet == "NOTVALID")
                { s_omstendighet = String.Empty; }
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception)
            {
                s_omstendighet = String.Empty;
            }
            return s_omstendighet;
        }
        /// <summary>
        /// Returns equipment category name
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="s_omrade_k"></param>
        /// <param name="s_kat"></param>
        /// <param name="s_niv"></param>
        /// <returns></returns>
        public static string GetEqCategoryName(DatabaseHandler activeconn, string s_omrade_k, string s_kat, string s_niv)
        {
            string s_result = "OK";
            string s_navn = "";
            try
            {
                // The level goes through SqlNumber, so a non-numeric s_niv such as "x" produces
                // "nivaa = NULL", which matches no row. Unlike the cause lookups, this method
                // checks the GetText status before testing for "NOTVALID".
                s_result = activeconn.GetText("select navn from utstyr where k1 = '" + EscapeSqlLiteral(s_omrade_k) + "' and kategori = '" + EscapeSqlLiteral(s_kat) + "' and nivaa = " + SqlNumber(s_niv), ref s_navn);
                if (s_result != "OK") { throw new DatabaseException(s_result); } 
                if (s_navn == "NOTVALID")
                { s_navn = String.Empty; }
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception)
            {
                s_navn = String.Empty;
            }
            return s_navn;
        }
        /// <summary>
        /// Returns ID from table of user profile
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="s_brukerid"></param>
        /// <returns></returns>
        public static string GetProfileID(DatabaseHandler activeconn, string s_brukerid)
        {
            string s_result = "OK";
            string s_bruker_id = "";
            try
            {
                // Returns the objectid column of the user row as text, not the login id passed in.
                // The result is empty when the user is not found.
                s_result = activeconn.GetText("select objectid from t11bruker where brukerid = '" + EscapeSqlLiteral(s_brukerid) + "'", ref s_bruker_id);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_bruker_id == "NOTVALID")
                { s_bruker_id = String.Empty; }
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception)
            {
                s_bruker_id = String.Empty;
            }
            return s_bruker_id;
        }
        /// <summary>
        /// Max value for technical parametres
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="s_eq"></param>
        /// <returns></returns>
        public static int GetMaxSort(DatabaseHandler activeconn, string s_eq)
        {
            string s_result = "OK";
            int i_maxsort = 0;
            try
            {
                // Reads the highest sortering value for one equipment code. A DatabaseException
                // shows its message and leaves the result at 0, and other failures also give 0.
                s_result = activeconn.GetInteger("select max(sortering) from t136tekn_type where utstyr_k = '" + EscapeSqlLiteral(s_eq) + "'", ref i_maxsort);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception)
            {
                i_maxsort = 0;
            }
            return i_maxsort;
        }
        /// <summary>
        /// What level can we have as a superior eq
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public static int GetSuperEqLevel(DatabaseHandler activeconn, object p)
        {
            string s_result = "OK";
            int i_res = 0;
            try
            {
                // The parameter is converted with Convert.ToString, so a null argument gives an
                // empty string and the filter becomes omrade_k = ''. Only rows with nivaa below 2
                // are considered.
                s_result = activeconn.GetInteger("select nivaa from utstyr where omrade_k = '" + EscapeSqlLiteral(Convert.ToString(p)) + "' and nivaa < 2", ref i_res);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception)
            {
                // Non-database failures return -100, while a DatabaseException shows its message
                // and returns 0, so the two kinds of failure give different values.
                i_res = -100;
            }
            return i_res;
        }
        /// <summary>
        /// Returns element type from t73 and 74
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="s_objid"></param>
        /// <returns></returns>
        public static object ElementType(DatabaseHandler activeconn, string s_objid)
        {
            string s_result = "OK";
            string s_eltype = "";
            try
            {
                // A null connection skips the query, and an empty string is returned instead of an
                // exception.
                if (activeconn != null)
                {
                    // "||" is SQL string concatenation, so the result reads "<group description> -
                    // <type description>" in the current language. Joining on both objgrp_code and
                    // objgrp_type selects the type that belongs to the equipment row with this
                    // objid.
                    s_result = activeconn.GetText("select g.description_" + cStartData.LangSuffix + " || ' - ' || t.description_" + cStartData.LangSuffix + " from objgrp g, objgrptype t, utstyr u where g.objgrp_code = t.objgrp_code and t.objgrp_code = u.objgrp_code and t.objgrp_type = u.objgrp_type and u.objid = " + SqlNumber(s_objid), ref s_eltype);
                    if (s_result != "OK") { throw new DatabaseException(s_result); }
                    if (s_eltype == "NOTVALID")
                    { s_eltype = ""; }
                }
            }
            catch (Exception)
            {
                // Every exception ends here with an empty string, including a DatabaseException
                // raised above, and no message is shown.
                s_eltype = "";
            }
            return s_eltype;
        }
        /// <summary>
        /// Returns element type code from t73 and 74
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="s_objid"></param>
        /// <returns></returns>
        public static object ElementKode(DatabaseHandler activeconn, string s_objid)
        {
            string s_result = "OK";
            string s_elkode = "";
            try
            {
                if (activeconn != null)
                {
                    // Uses the same joins as ElementType but returns the two codes as
                    // "<objgrp_code>.<objgrp_type>".
                    s_result = activeconn.GetText("select g.objgrp_code || '.' || t.objgrp_type from objgrp g, objgrptype t, utstyr u where g.objgrp_code = t.objgrp_code and t.objgrp_code = u.objgrp_code and t.objgrp_type = u.objgrp_type and u.objid = " + SqlNumber(s_objid), ref s_elkode);
                    if (s_result != "OK") { throw new DatabaseException(s_result); }
                    if (s_elkode == "NOTVALID")
                    { s_elkode = ""; }
                }
            }
            catch (Exception)
            {
                s_elkode = "";
            }
            return s_elkode;
        }
        /// <summary>
        /// Returns supplier name
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="s_objid"></param>
        /// <returns></returns>
        public static object SupplierName(DatabaseHandler activeconn, string s_objid)
        {
            string s_result = "OK";
            string s_levnavn = "";
            try
            {
                // Finds the supplier through the component rows whose funksjon_objectid equals the
                // given id. The result has the form "<lev_k> - <levnavn>".
                s_result = activeconn.GetText("select lev_k || ' - ' || levnavn from t33leverandor where lev_k in (select lev_k from t243individ where funksjon_objectid = " + SqlNumber(s_objid) + ")", ref s_levnavn);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_levnavn == "NOTVALID")
                { s_levnavn = ""; }
            }
            catch (Exception)
            {
                // Here, as in the supplier and user lookups below, every failure returns an empty
                // string without showing a message.
                s_levnavn = "";
            }
            return s_levnavn;
        }

        /// <summary>
        /// Returns the same "&lt;lev_k&gt; - &lt;levnavn&gt;" text, but matches directly on the
        /// supplier's own objectid.
        /// </summary>
        public static object SupplierNameFromObjectID(DatabaseHandler activeconn, string s_objid)
        {
            string s_result = "OK";
            string s_levnavn = "";
            try
            {
                s_result = activeconn.GetText("select lev_k || ' - ' || levnavn from t33leverandor where objectid = " + SqlNumber(s_objid), ref s_levnavn);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_levnavn == "NOTVALID")
                { s_levnavn = ""; }
            }
            catch (Exception)
            {
                s_levnavn = "";
            }
            return s_levnavn;
        }
        /// <summary>
        /// Returns the same text again, matched on the supplier code, which is quoted as text
        /// through EscapeSqlLiteral.
        /// </summary>
        public static string SupplierNameFromCode(DatabaseHandler activeconn, string s_lev_k)
        {
            string s_result = "OK";
            string s_levnavn = "";
            try
            {
                s_result = activeconn.GetText("select lev_k || ' - ' || levnavn from t33leverandor where lev_k = '" + EscapeSqlLiteral(s_lev_k) + "'", ref s_levnavn);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_levnavn == "NOTVALID")
                { s_levnavn = ""; }
            }
            catch (Exception)
            {
                s_levnavn = "";
            }
            return s_levnavn;
        }

        /// <summary>
        /// Returns the supplier's telefax column. The result is an empty string when the code is
        /// unknown or the query fails.
        /// </summary>
        public static string SupplierFaxFromCode(DatabaseHandler activeconn, string s_lev_k)
        {
            string s_result = "OK";
            string s_levfax = "";
            try
            {
                s_result = activeconn.GetText("select telefax from t33leverandor where lev_k = '" + EscapeSqlLiteral(s_lev_k) + "'", ref s_levfax);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_levfax == "NOTVALID")
                { s_levfax = ""; }
            }
            catch (Exception)
            {
                s_levfax = "";
            }
            return s_levfax;
        }

        /// <summary>
        /// Returns the supplier's refperson column, with the same empty-string fallbacks.
        /// </summary>
        public static string SupplierRefPersonFromCode(DatabaseHandler activeconn, string s_lev_k)
        {
            string s_result = "OK";
            string s_levrefperson = "";
            try
            {
                s_result = activeconn.GetText("select refperson from t33leverandor where lev_k = '" + EscapeSqlLiteral(s_lev_k) + "'", ref s_levrefperson);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_levrefperson == "NOTVALID")
                { s_levrefperson = ""; }
            }
            catch (Exception)
            {
                s_levrefperson = "";
            }
            return s_levrefperson;
        }

        /// <summary>
        /// The user row is chosen by cStartData.JTUser, so the result follows the current user id
        /// set there. This method and the JTUser methods below each read one column of t11bruker in
        /// the same way.
        /// </summary>
        public static string JTUserName(DatabaseHandler activeconn, string s_lev_k)
        {
            string s_result = "OK";
            string s_jtusername = "";
            try
            {
                s_result = activeconn.GetText("select navn from t11bruker where brukerid = '" + EscapeSqlLiteral(cStartData.JTUser) + "'", ref s_jtusername);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtusername == "NOTVALID")
                { s_jtusername = ""; }
            }
            catch (Exception)
            {
                s_jtusername = "";
            }
            return s_jtusername;
        }
        /// <summary>
        /// Performs the same current-user lookup for the stilling column.
        /// </summary>
        public static string JTUserTitle(DatabaseHandler activeconn, string s_lev_k)
        {
            string s_result = "OK";
            string s_jtusertitle = "";
            try
            {
                s_result = activeconn.GetText("select stilling from t11bruker where brukerid = '" + EscapeSqlLiteral(cStartData.JTUser) + "'", ref s_jtusertitle);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtusertitle == "NOTVALID")
                { s_jtusertitle = ""; }
            }
            catch (Exception)
            {
                s_jtusertitle = "";
            }
            return s_jtusertitle;
        }
        /// <summary>
        /// Performs the same current-user lookup for the telefax column.
        /// </summary>
        public static string JTUserFax(DatabaseHandler activeconn, string s_lev_k)
        {
            string s_result = "OK";
            string s_jtuserfax = "";
            try
            {
                s_result = activeconn.GetText("select telefax from t11bruker where brukerid = '" + EscapeSqlLiteral(cStartData.JTUser) + "'", ref s_jtuserfax);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtuserfax == "NOTVALID")
                { s_jtuserfax = ""; }
            }
            catch (Exception)
            {
                s_jtuserfax = "";
            }
            return s_jtuserfax;
        }
        /// <summary>
        /// Performs the same current-user lookup for the epost column.
        /// </summary>
        public static string JTUserEmail(DatabaseHandler activeconn, string s_lev_k)
        {
            string s_result = "OK";
            string s_jtuseremail = "";
            try
            {
                s_result = activeconn.GetText("select epost from t11bruker where brukerid = '" + EscapeSqlLiteral(cStartData.JTUser) + "'", ref s_jtuseremail);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtuseremail == "NOTVALID")
                { s_jtuseremail = ""; }
            }
            catch (Exception)
            {
                s_jtuseremail = "";
            }
            return s_jtuseremail;
        }

        /// <summary>
        /// Store lookups select the t90lager row whose reslager_k equals the given store code and
        /// return one column from it. The result is an empty string when the store is not found or
        /// on any error.
        /// </summary>
        public static string JTStoreSuppRef(DatabaseHandler activeconn, string s_lager_k)
        {
            string s_result = "OK";
            string s_jtstorerefperson = "";
            try
            {
                s_result = activeconn.GetText("select lev_ref_pers from t90lager where reslager_k = '" + EscapeSqlLiteral(s_lager_k) + "'", ref s_jtstorerefperson);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtstorerefperson == "NOTVALID")
                { s_jtstorerefperson = ""; }
            }
            catch (Exception)
            {
                s_jtstorerefperson = "";
            }
            return s_jtstorerefperson;
        }
        /// <summary>
        /// The four address lines are read by four methods that differ only in the column suffix,
        /// t1 to t4.
        /// </summary>
        public static string JTStoreSuppAddress1(DatabaseHandler activeconn, string s_lager_k)
        {
            string s_result = "OK";
            string s_jtstoreaddress = "";
            try
            {
                s_result = activeconn.GetText("select lev_adr_t1 from t90lager where reslager_k = '" + EscapeSqlLiteral(s_lager_k) + "'", ref s_jtstoreaddress);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtstoreaddress == "NOTVALID")
                { s_jtstoreaddress = ""; }
            }
            catch (Exception)
            {
                s_jtstoreaddress = "";
            }
            return s_jtstoreaddress;
        }
        public static string JTStoreSuppAddress2(DatabaseHandler activeconn, string s_lager_k)
        {
            string s_result = "OK";
            string s_jtstoreaddress = "";
            try
            {
                s_result = activeconn.GetText("select lev_adr_t2 from t90lager where reslager_k = '" + EscapeSqlLiteral(s_lager_k) + "'", ref s_jtstoreaddress);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtstoreaddress == "NOTVALID")
                { s_jtstoreaddress = ""; }
            }
            catch (Exception)
            {
                s_jtstoreaddress = "";
            }
            return s_jtstoreaddress;
        }
        public static string JTStoreSuppAddress3(DatabaseHandler activeconn, string s_lager_k)
        {
            string s_result = "OK";
            string s_jtstoreaddress = "";
            try
            {
                s_result = activeconn.GetText("select lev_adr_t3 from t90lager where reslager_k = '" + EscapeSqlLiteral(s_lager_k) + "'", ref s_jtstoreaddress);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtstoreaddress == "NOTVALID")
                { s_jtstoreaddress = ""; }
            }
            catch (Exception)
            {
                s_jtstoreaddress = "";
            }
            return s_jtstoreaddress;
        }
        public static string JTStoreSuppAddress4(DatabaseHandler activeconn, string s_lager_k)
        {
            string s_result = "OK";
            string s_jtstoreaddress = "";
            try
            {
                s_result = activeconn.GetText("select lev_adr_t4 from t90lager where reslager_k = '" + EscapeSqlLiteral(s_lager_k) + "'", ref s_jtstoreaddress);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtstoreaddress == "NOTVALID")
                { s_jtstoreaddress = ""; }
            }
            catch (Exception)
            {
                s_jtstoreaddress = "";
            }
            return s_jtstoreaddress;
        }

        /// <summary>
        /// Reads one fak_adr line from the row with pos = 1 in jt_kunde. The line number is
        /// appended to the column name, so "2" reads fak_adr_t2.
        /// </summary>
        public static string JTCustFakAddress(DatabaseHandler activeconn, string s_line)
        {
            string s_result = "OK";
            string s_jtstoreaddress = "";
            try
            {
                // SqlNumber turns a non-numeric line such as "a" into the text NULL, which gives
                // the column name fak_adr_tNULL. Any failure of the query ends in the catch with
                // an empty string.
                s_result = activeconn.GetText("select fak_adr_t" + SqlNumber(s_line) + " from jt_kunde where pos = 1", ref s_jtstoreaddress);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtstoreaddress == "NOTVALID")
                { s_jtstoreaddress = ""; }
            }
            catch (Exception)
            {
                s_jtstoreaddress = "";
            }
            return s_jtstoreaddress;
        }
        /// <summary>
        /// Works like JTCustFakAddress but reads the lev_adr_t&lt;line&gt; column of the same pos =
        /// 1 row.
        /// </summary>
        public static string JTCustLevAddress(DatabaseHandler activeconn, string s_line)
        {
            string s_result = "OK";
            string s_jtstoreaddress = "";
            try
            {
                s_result = activeconn.GetText("select lev_adr_t" + SqlNumber(s_line) + " from jt_kunde where pos = 1", ref s_jtstoreaddress);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtstoreaddress == "NOTVALID")
                { s_jtstoreaddress = ""; }
            }
            catch (Exception)
            {
                s_jtstoreaddress = "";
            }
            return s_jtstoreaddress;
        }

        /// <summary>
        /// Reads the lev_tlf column of the store row.
        /// </summary>
        public static string JTStoreSuppTlf(DatabaseHandler activeconn, string s_lager_k)
        {
            string s_result = "OK";
            string s_jtstoresuppfax = "";
            try
            {
                s_result = activeconn.GetText("select lev_tlf from t90lager where reslager_k = '" + EscapeSqlLiteral(s_lager_k) + "'", ref s_jtstoresuppfax);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtstoresuppfax == "NOTVALID")
                { s_jtstoresuppfax = ""; }
            }
            catch (Exception)
            {
                s_jtstoresuppfax = "";
            }
            return s_jtstoresuppfax;
        }
        /// <summary>
        /// Reads the lev_fax column of the store row.
        /// </summary>
        public static string JTStoreSuppFax(DatabaseHandler activeconn, string s_lager_k)
        {
            string s_result = "OK";
            string s_jtstoresuppfax = "";
            try
            {
                s_result = activeconn.GetText("select lev_fax from t90lager where reslager_k = '" + EscapeSqlLiteral(s_lager_k) + "'", ref s_jtstoresuppfax);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtstoresuppfax == "NOTVALID")
                { s_jtstoresuppfax = ""; }
            }
            catch (Exception)
            {
                s_jtstoresuppfax = "";
            }
            return s_jtstoresuppfax;
        }
        /// <summary>
        /// Reads the lev_epost column of the store row.
        /// </summary>
        public static string JTStoreSuppEMail(DatabaseHandler activeconn, string s_lager_k)
        {
            string s_result = "OK";
            string s_jtstoresuppemail = "";
            try
            {
                s_result = activeconn.GetText("select lev_epost from t90lager where reslager_k = '" + EscapeSqlLiteral(s_lager_k) + "'", ref s_jtstoresuppemail);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtstoresuppemail == "NOTVALID")
                { s_jtstoresuppemail = ""; }
            }
            catch (Exception)
            {
                s_jtstoresuppemail = "";
            }
            return s_jtstoresuppemail;
        }

        /// <summary>
        /// Reads the telefon column for the user in cStartData.JTUser, like the other JTUser
        /// lookups.
        /// </summary>
        public static string JTUserTlf(DatabaseHandler activeconn, string s_lev_k)
        {
            string s_result = "OK";
            string s_jtusertlf = "";
            try
            {
                s_result = activeconn.GetText("select telefon from t11bruker where brukerid = '" + EscapeSqlLiteral(cStartData.JTUser) + "'", ref s_jtusertlf);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_jtusertlf == "NOTVALID")
                { s_jtusertlf = ""; }
            }
            catch (Exception)
            {
                s_jtusertlf = "";
            }
            return s_jtusertlf;
        }

        /// <summary>
        /// Returns the supplier's merknad column. The return type is object, but the value is
        /// always a string.
        /// </summary>
        public static object SupplierCommentsFromCode(DatabaseHandler activeconn, string lev_k)
        {
            string s_result = "OK";
            string s_levcomment = "";
            try
            {
                s_result = activeconn.GetText("select merknad from t33leverandor where lev_k = '" + EscapeSqlLiteral(lev_k) + "'", ref s_levcomment);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_levcomment == "NOTVALID")
                { s_levcomment = ""; }
            }
            catch (Exception)
            {
                s_levcomment = "";
            }
            return s_levcomment;
        }

        /// <summary>
        /// Returns components terminology
        /// </summary>
        /// <param name="activeconn">DatabaseHandler</param>
        /// <returns>string</returns>
        public static string GetKomponentTerminology(DatabaseHandler activeconn)
        {
            string s_ret = "";
            string s_result = "OK";
            try
            {
                System.Data.DataSet dsKomponent = new System.Data.DataSet();
                // The label column is ledetekst_ followed by the suffix, as in the ledetekst_
                // columns selected elsewhere. If that column does not exist, the query fails and
                // "Komponent" is used.
                string selvalg = "Select ledetekst_" + cStartData.LangSuffix
                               + " from objektledetekster" + cStartData.KonfTableSuffix;
                // The filter picks the INDIVID field of the standard variant of category 'U'. It
                // compares feltnavn in upper case, so any casing of the stored name matches.
                string wherevalg = "  kategori = 'U' and variant = 'STD' and upper(feltnavn) = 'INDIVID'";
                string orderval = "";
                s_result = activeconn.GetConfigDataSet(dsKomponent, "objektledetekster", selvalg, wherevalg, orderval);
                if (s_result != "OK")
                { throw new DatabaseException(s_result); }
                // The label is read from the first row and column of the first table. When no row
                // matches, Rows[0] throws and the catch supplies "Komponent".
                s_ret = dsKomponent.Tables[0].Rows[0][0].ToString();
            }
            catch (Exception)
            { s_ret = "Komponent"; }
            return s_ret;
        }
        /// <summary>
        /// Get component manufacturer - returns empty string when not found
        /// </summary>
        /// <param name="activeconn">DatabaseHandler</param>
        /// <param name="s_objid">string</param>
        /// <returns>string</returns>
        public static string GetComponentManufacturer(DatabaseHandler activeconn, string s_objid)
        {
            string s_result = "OK";
            string s_fabr = "";
            try
            {
                // Component lookups read one column of the t243individ row whose funksjon_objectid
                // equals the given id. A non-numeric id becomes NULL and matches no row.
                s_result = activeconn.GetText("select fabrikat from t243individ where funksjon_objectid = " + SqlNumber(s_objid), ref s_fabr);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_fabr == "NOTVALID")
                { s_fabr = ""; }
            }
            catch (Exception)
            {
                s_fabr = "";
            }
            return s_fabr;
        }
        /// <summary>
        /// Get component type description - returns empty string when not found
        /// </summary>
        /// <param name="activeconn">DatabaseHandler</param>
        /// <param name="s_objid">string</param>
        /// <returns>string</returns>
        public static string GetComponentTypeDescription(DatabaseHandler activeconn, string s_objid)
        {
            string s_result = "OK";
            string s_typebet = "";
            try
            {
                // Reads the type_bet column of the same component row.
                s_result = activeconn.GetText("select type_bet from t243individ where funksjon_objectid = " + SqlNumber(s_objid), ref s_typebet);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_typebet == "NOTVALID")
                { s_typebet = ""; }
            }
            catch (Exception)
            {
                s_typebet = "";
            }
            return s_typebet;
        }
        /// <summary>
        /// Get component serial number - returns empty string when not found
        /// </summary>
        /// <param name="activeconn">DatabaseHandler</param>
        /// <param name="s_objid">string</param>
        /// <returns>string</returns>
        public static string GetComponentSerialNo(DatabaseHandler activeconn, string s_objid)
        {
            string s_result = "OK";
            string s_serie = "";
            try
            {
                // Reads the serienr column of the same component row.
                s_result = activeconn.GetText("select serienr from t243individ where funksjon_objectid = " + SqlNumber(s_objid), ref s_serie);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_serie == "NOTVALID")
                { s_serie = ""; }
            }
            catch (Exception)
            {
                s_serie = "";
            }
            return s_serie;
        }
        /// <summary>
        /// Get component description - returns empty string when not found
        /// </summary>
        /// <param name="activeconn">DatabaseHandler</param>
        /// <param name="s_objid">string</param>
        /// <returns>string</returns>
        public static string GetComponentDescription(DatabaseHandler activeconn, string s_objid)
        {
            string s_result = "OK";
            string s_indnavn = "";
            try
            {
                // Reads the navn column of the same component row.
                s_result = activeconn.GetText("select navn from t243individ where funksjon_objectid = " + SqlNumber(s_objid), ref s_indnavn);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
                if (s_indnavn == "NOTVALID")
                { s_indnavn = ""; }
            }
            catch (Exception)
            {
                s_indnavn = "";
            }
            return s_indnavn;
        }
        /// <summary>
        /// Returns priority value for personsafety
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="s_safety"></param>
        /// <returns></returns>
        public static string GetPriority(DatabaseHandler activeconn, string s_safety)
        {
            string s_result = "OK";
            string s_prio = "";
            try
            {
                // Returns prioritet for the given safety code. Unlike most lookups here, the text
                // is passed back exactly as GetText sets it, with no "NOTVALID" mapping, and any
                // failure gives an empty string.
                s_result = activeconn.GetText("select prioritet from t268personsikkerhet where kode = '" + EscapeSqlLiteral(s_safety) + "'", ref s_prio);
                if (s_result != "OK") { throw new DatabaseException(s_result); }
            }
            catch (Exception)
            {
                s_prio = "";
            }
            return s_prio;
        }

        public static string GetMVAPercent(DatabaseHandler conn, string s_code, ref string s_avgtype)
        {
            // Returns the rate from sats_belop as text and writes avg_type into s_avgtype. Every
            // path that does not find a row returns "0".
            string s_ret = "0";
            string s_result = "OK";
            try
            {
                // An empty code skips the query entirely. The result is then "0", s_avgtype keeps
                // its value and no message is shown.
                if (s_code.Length > 0)
                {
                    DataTable dtTable = new DataTable();
                    s_result = conn.GetDataTable(dtTable, "select sats_belop, avg_type from t152avgiftskode where kode = '" + EscapeSqlLiteral(s_code) + "'");
                    if (s_result != "OK")
                    { throw new DatabaseException(s_result); }
                    // Only the first matching row is used. An unknown code throws an exception
                    // carrying the NOMVA message, which the general catch below shows to the user.
                    if (dtTable.Rows.Count > 0)
                    { s_ret = dtTable.Rows[0]["sats_belop"].ToString(); s_avgtype = dtTable.Rows[0]["avg_type"].ToString(); }
                    else
                    { throw new Exception(cJTApplicationText.GetUserMessage("NOMVA")); }
                }
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                // An unknown code or any other non-database failure shows the exception text, and
                // the return value stays "0".
                cUserMessage.ShowMessage(ex.Message);
            }
            return s_ret;
        }

        /// <summary>
        /// Doubles single quotes so a value can be placed inside a quoted SQL literal
        /// </summary>
        private static string EscapeSqlLiteral(string s_value)
        {
            // Doubling the quotes keeps a value such as O'Brien inside its literal as 'O''Brien'.
            // A null value stays null, and concatenating null into the query gives the empty
            // literal ''.
            return s_value == null ? null : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the value if it is a plain number, otherwise NULL
        /// </summary>
        private static string SqlNumber(string s_value)
        {
            // The parsed decimal is discarded. When the value parses, the original string is
            // returned unchanged, so " 12 " goes into the SQL with its spaces.
            decimal d_value;
            // The allowed forms are optional surrounding whitespace, a leading sign and a decimal
            // point, read with the invariant culture. For example, "-3.5" passes, while "1,5",
            // "1e3", an empty string and null all fail.
            if (s_value != null && decimal.TryParse(s_value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d_value))
            { return s_value; }
            // The bare word NULL makes a comparison such as objectid = NULL match no row, because
            // "= NULL" is never true in SQL.
            return "NULL";
        }
    }
}
