/*
 * Looks up codes, display names and ids in the database for the forms that build on a selected
 * row. SetParentCodes copies a row's location, equipment and object codes into a new row and
 * collects each code with its looked-up name, querying through HelpClasses.GetDBText. The other
 * methods query through a cDBConn, whose calls return "OK" or an error text and fill the value by
 * ref. A non-OK status is thrown as a cDBException and caught in the same method, so most methods
 * return a fallback value or an error string instead of throwing. Shared input comes only from
 * static cStartData settings: language suffix, current user and code plan.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Globalization;

using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    public partial class cCommonSQL
    {
        /// <summary>
        /// Escapes each item of a list whose items are already joined by "','", so it can sit
        /// inside "in ('...')" with the caller adding the outer quotes. For example "1001','1002"
        /// splits into 1001 and 1002, each goes through SqlText, and they are joined again as
        /// "1001','1002".
        /// </summary>
        private static string SqlTextList(string s_value)
        {
            // A null list gives an empty string, so the caller's clause becomes in ('').
            if (s_value == null)
                return "";
            // StringSplitOptions.None keeps empty items, so the rejoined text has the same number
            // of separators as the input.
            string[] parts = s_value.Split(new string[] { "','" }, StringSplitOptions.None);
            for (int i = 0; i < parts.Length; i++)
                parts[i] = SqlText(parts[i]);
            return string.Join("','", parts);
        }

        /// <summary>
        /// Fills newrow's hierarchy columns from dr and rebuilds ht_parentcodes as code/name pairs.
        /// The levels are handled in a fixed order: project, building, floor, zone, room, flat,
        /// land, ground, equipment, then object. Each level is handled only when dr has the column
        /// and a non-empty value. Its name or description is then fetched with one query per level.
        /// </summary>
        public static void SetParentCodes(DataRow dr, ref DataRow newrow, ref ParentCodes ht_parentcodes)
        {
            // When dr is null nothing is touched: newrow keeps its values and ht_parentcodes is
            // neither cleared nor created.
            if (dr != null)
            {
                string s_newname = "";
                string s_val = "";

                // ht_parentcodes is passed by ref so a null can be replaced by a new collection.
                // An existing one is cleared so that pairs from an earlier row do not remain.
                if (ht_parentcodes != null)
                    ht_parentcodes.Clear();
                else
                    ht_parentcodes = new ParentCodes();

                #region Initialize
                // Every hierarchy column of newrow is reset to DBNull before copying, so a level
                // absent from dr does not keep an old value. Each column is tested first because
                // newrow may belong to tables with different column sets.
                if (newrow != null && newrow.Table.Columns.Contains("pro_code"))
                    newrow["pro_code"] = System.DBNull.Value;
                if (newrow != null && newrow.Table.Columns.Contains("probld_code"))
                    newrow["probld_code"] = System.DBNull.Value;
                if (newrow != null && newrow.Table.Columns.Contains("probldfloor_code"))
                    newrow["probldfloor_code"] = System.DBNull.Value;
                if (newrow != null && newrow.Table.Columns.Contains("probldflat_code"))
                    newrow["probldflat_code"] = System.DBNull.Value;
                if (newrow != null && newrow.Table.Columns.Contains("probldzone_code"))
                    newrow["probldzone_code"] = System.DBNull.Value;
                if (newrow != null && newrow.Table.Columns.Contains("probldrom_code"))
                    newrow["probldrom_code"] = System.DBNull.Value;
                if (newrow != null && newrow.Table.Columns.Contains("proground_code"))
                    newrow["proground_code"] = System.DBNull.Value;
                if (newrow != null && newrow.Table.Columns.Contains("proland_code"))
                    newrow["proland_code"] = System.DBNull.Value;
                if (newrow != null && newrow.Table.Columns.Contains("objid"))
                    newrow["objid"] = System.DBNull.Value;
                if (newrow != null && newrow.Table.Columns.Contains("parent_objectid"))
                    newrow["parent_objectid"] = System.DBNull.Value;
                #endregion Initialize
                #region Pro
                if (dr.Table.Columns.Contains("pro_code"))
                {
                    // DBNull converts to an empty string, so a null code and an empty code are
                    // both skipped.
                    if (dr["pro_code"].ToString().Length > 0)
                    {
                        if (newrow != null && newrow.Table.Columns.Contains("pro_code"))
                            newrow["pro_code"] = dr["pro_code"];
                        ht_parentcodes.Add(new NameValuePair("pro_code", dr["pro_code"].ToString()));

                        // The looked-up name is stored under pro_name even when the lookup returns
                        // empty text.
                        s_val = HelpClasses.GetDBText("select name from pro where pro_code = '" + SqlText(dr["pro_code"].ToString()) + "'").ToString();

                        s_newname += (s_newname.Length == 0 ? "" : " - ") + s_val;

                        ht_parentcodes.Add(new NameValuePair("pro_name", s_val));
                    }
                }
                #endregion Pro
                #region Pro and Probld
                if (dr.Table.Columns.Contains("probld_code"))
                {
                    if (dr["probld_code"].ToString().Length > 0)
                    {
                        // A building row without a project code still gets its project. The
                        // project is read from probld for that building. When that lookup returns
                        // empty text, no pro_code or pro_name pair is added.
                        if (!ht_parentcodes.ContainsKey("pro_code"))
                        {
                            s_val = HelpClasses.GetDBText("select pro_code from probld where probld_code = '" + SqlText(dr["probld_code"].ToString()) + "'").ToString();
                            if (s_val.Length > 0)
                            {
                                if (newrow != null && newrow.Table.Columns.Contains("pro_code"))
                                    newrow["pro_code"] = s_val;
                                ht_parentcodes.Add(new NameValuePair("pro_code", s_val));

                                // Joins pro and probld on pro_code to get the name of the
                                // building's project.
                                s_val = HelpClasses.GetDBText("select pro.name from pro, probld where pro.pro_code = probld.pro_code and probld.probld_code = '" + SqlText(dr["probld_code"].ToString()) + "'").ToString();

                                s_newname += (s_newname.Length == 0 ? "" : " - ") + s_val;

                                ht_parentcodes.Add(new NameValuePair("pro_name", s_val));
                            }
                        }

                        if (newrow != null && newrow.Table.Columns.Contains("probld_code"))
                            newrow["probld_code"] = dr["probld_code"];
                        ht_parentcodes.Add(new NameValuePair("probld_code", dr["probld_code"].ToString()));

                        s_val = HelpClasses.GetDBText("select name from probld where probld_code = '" + SqlText(dr["probld_code"].ToString()) + "'").ToString();

                        s_newname += (s_newname.Length == 0 ? "" : " - ") + s_val;

                        ht_parentcodes.Add(new NameValuePair("probld_name", s_val));
                    }
                }
                #endregion Pro and Probld
                if (dr.Table.Columns.Contains("probldfloor_code"))
                {
                    if (dr["probldfloor_code"].ToString().Length > 0)
                    {
                        if (newrow != null && newrow.Table.Columns.Contains("probldfloor_code"))
                            newrow["probldfloor_code"] = dr["probldfloor_code"];
                        ht_parentcodes.Add(new NameValuePair("probldfloor_code", dr["probldfloor_code"].ToString()));

                        // Floor, zone, room and flat are keyed by the building code together with
                        // their own code. These blocks therefore also read dr["probld_code"], and
                        // that column must exist in dr or the DataRow indexer throws.
                        s_val = HelpClasses.GetDBText("select description from probldfloor where probld_code = '" + SqlText(dr["probld_code"].ToString()) + "' and probldfloor_code = '" + SqlText(dr["probldfloor_code"].ToString()) + "'").ToString();

                        s_newname += (s_newname.Length == 0 ? "" : " - ") + s_val;

                        ht_parentcodes.Add(new NameValuePair("probldfloor_name", s_val));
                    }
                }
                if (dr.Table.Columns.Contains("probldzone_code"))
                {
                    if (dr["probldzone_code"].ToString().Length > 0)
                    {
                        if (newrow != null && newrow.Table.Columns.Contains("probldzone_code"))
                            newrow["probldzone_code"] = dr["probldzone_code"];
                        ht_parentcodes.Add(new NameValuePair("probldzone_code", dr["probldzone_code"].ToString()));

                        s_val = HelpClasses.GetDBText("select description from probldzone where probld_code = '" + SqlText(dr["probld_code"].ToString()) + "' and probldzone_code = '" + SqlText(dr["probldzone_code"].ToString()) + "'").ToString();

                        s_newname += (s_newname.Length == 0 ? "" : " - ") + s_val;

                        ht_parentcodes.Add(new NameValuePair("probldzone_name", s_val));
                    }
                }
                if (dr.Table.Columns.Contains("probldrom_code"))
                {
                    if (dr["probldrom_code"].ToString().Length > 0)
                    {
                        if (newrow != null && newrow.Table.Columns.Contains("probldrom_code"))
                            newrow["probldrom_code"] = dr["probldrom_code"];
                        ht_parentcodes.Add(new NameValuePair("probldrom_code", dr["probldrom_code"].ToString()));

                        s_val = HelpClasses.GetDBText("select description from probldrom where probld_code = '" + SqlText(dr["probld_code"].ToString()) + "' and probldrom_code = '" + SqlText(dr["probldrom_code"].ToString()) + "'").ToString();

                        s_newname += (s_newname.Length == 0 ? "" : " - ") + s_val;

                        ht_parentcodes.Add(new NameValuePair("probldrom_name", s_val));
                    }
                }
                if (dr.Table.Columns.Contains("probldflat_code"))
                {
                    if (dr["probldflat_code"].ToString().Length > 0)
                    {
                        if (newrow != null && newrow.Table.Columns.Contains("probldflat_code"))
                            newrow["probldflat_code"] = dr["probldflat_code"];
                        ht_parentcodes.Add(new NameValuePair("probldflat_code", dr["probldflat_code"].ToString()));

                        // Flats take their label from the name column, while floors, zones and
                        // rooms use description.
                        s_val = HelpClasses.GetDBText("select name from probldflat where probld_code = '" + SqlText(dr["probld_code"].ToString()) + "' and probldflat_code = '" + SqlText(dr["probldflat_code"].ToString()) + "'").ToString();

                        s_newname += (s_newname.Length == 0 ? "" : " - ") + s_val;

                        ht_parentcodes.Add(new NameValuePair("probldflat_name", s_val));
                    }
                }
                if (dr.Table.Columns.Contains("proland_code"))
                {
                    if (dr["proland_code"].ToString().Length > 0)
                    {
                        if (newrow != null && newrow.Table.Columns.Contains("proland_code"))
                            newrow["proland_code"] = dr["proland_code"];
                        ht_parentcodes.Add(new NameValuePair("proland_code", dr["proland_code"].ToString()));

                        s_val = HelpClasses.GetDBText("select description from proland where proland_code = '" + SqlText(dr["proland_code"].ToString()) + "'").ToString();

                        s_newname += (s_newname.Length == 0 ? "" : " - ") + s_val;

                        ht_parentcodes.Add(new NameValuePair("proland_name", s_val));
                    }
                }
                if (dr.Table.Columns.Contains("proground_code"))
                {
                    if (dr["proground_code"].ToString().Length > 0)
                    {
                        if (newrow != null && newrow.Table.Columns.Contains("proground_code"))
                            newrow["proground_code"] = dr["proground_code"];
                        ht_parentcodes.Add(new NameValuePair("proground_code", dr["proground_code"].ToString()));

                        s_val = HelpClasses.GetDBText("select name from proground where proground_code = '" + SqlText(dr["proground_code"].ToString()) + "'").ToString();

                        s_newname += (s_newname.Length == 0 ? "" : " - ") + s_val;

                        ht_parentcodes.Add(new NameValuePair("proground_name", s_val));
                    }
                }
                if (dr.Table.Columns.Contains("objid"))
                {
                    // For equipment, an objid of "0" counts as absent, the same as an empty value.
                    if (dr["objid"].ToString().Length > 0 && dr["objid"].ToString() != "0")
                    {
                        if (newrow != null && newrow.Table.Columns.Contains("objid"))
                            newrow["objid"] = dr["objid"];
                        // The equipment id is stored under the key equipment_code, not objid.
                        ht_parentcodes.Add(new NameValuePair("equipment_code", dr["objid"].ToString()));

                        s_val = HelpClasses.GetDBText("select navn from utstyr where objid = " + SqlNumber(dr["objid"].ToString())).ToString();
                        // When the equipment has no name, the description of its object group type
                        // is used instead. The column is chosen by language: a suffix such as en
                        // reads description_en.
                        if (s_val.Length == 0)
                            s_val = HelpClasses.GetDBText("select o.description_" + cStartData.LangSuffix + " from utstyr u, objgrptype o where o.objgrp_code = u.objgrp_code and o.objgrp_type = u.objgrp_type and u.objid = " + SqlNumber(dr["objid"].ToString())).ToString();

                        s_newname += (s_newname.Length == 0 ? "" : " - ") + s_val;

                        ht_parentcodes.Add(new NameValuePair("equipment_name", s_val));
                    }
                }
                if (dr.Table.Columns.Contains("objectid"))
                {
                    if (dr["objectid"].ToString().Length > 0 && dr["objectid"].ToString() != "0")
                    {
                        // The source row's objectid becomes newrow's parent_objectid, which makes
                        // the selected object the parent of the new row.
                        if (newrow != null && newrow.Table.Columns.Contains("parent_objectid"))
                            newrow["parent_objectid"] = dr["objectid"];
                        ht_parentcodes.Add(new NameValuePair("object_code", dr["objectid"].ToString()));

                        s_val = HelpClasses.GetDBText("select navn from objekter where objectid = " + SqlNumber(dr["objectid"].ToString())).ToString();

                        s_newname += (s_newname.Length == 0 ? "" : " - ") + s_val;

                        ht_parentcodes.Add(new NameValuePair("object_name", s_val));
                    }
                }
            }
        }
        #region GetContractName
        /// <summary>
        /// Returns the name of the equipment with the given objid. Any failure, including a non-OK
        /// status, gives an empty string.
        /// </summary>
        public static string GetContractName(cDBConn conn, string s_objectid)
        {
            string s_retval = "OK";
            string s_val = "";
            try
            {
                s_retval = conn.GetText(@"select navn from utstyr where objid = " + SqlNumber(s_objectid), ref s_val);
                if (s_retval != "OK")
                    throw new cDBException(s_retval);
            }
            catch (Exception ex)
            {
                s_val = "";
            }

            return s_val;
        }
        #endregion GetContractName
        #region GetPersonName
        /// <summary>
        /// Returns person_t for a person and firm. An empty firm code is replaced by "INTERN". A
        /// NOTVALID result or any exception returns the person code itself, so the caller gets the
        /// code as a label. A null firm throws on Length, which is caught and also returns s_per.
        /// </summary>
        public static object GetPersonName(cDBConn conn, string s_per, string s_firm)
        {
            string s_retval = "OK";
            string s_val = "";
            try
            {
                if (s_firm.Length == 0)
                    s_firm = "INTERN";
                s_retval = conn.GetText(@"select person_t from t146person where person_k = '" + SqlText(s_per) + "' and firma_k = '" + SqlText(s_firm) + "'", ref s_val);
                if (s_retval != "OK")
                    throw new cDBException(s_retval);
                // The text NOTVALID from GetText is treated as no match.
                if (s_val == "NOTVALID") s_val = s_per;
            }
            catch (Exception ex)
            {
                s_val = s_per;
            }

            return s_val;
        }
        /// <summary>
        /// Looks up the person by numeric objectid. Errors are swallowed and return s_val, which
        /// starts empty. Unlike GetPersonName, a NOTVALID result is passed through unchanged.
        /// </summary>
        public static object GetPersonNameFromObjectID(cDBConn conn, string sobjid)
        {
            string s_retval = "OK";
            string s_val = "";
            try
            {
                s_retval = conn.GetText(@"select person_t from t146person where objectid = " + SqlNumber(sobjid), ref s_val);
                if (s_retval != "OK")
                    throw new cDBException(s_retval);
            }
            catch(Exception ex)
            {

            }
            return s_val;
        }
        /// <summary>
        /// Uses the logged-in user from cStartData.JTUser with an exact-case match on brukerid.
        /// GetDepartmentFromUserID instead uppercases both sides and uses the connection's user.
        /// </summary>
        public static object GetPersonNameFromUserID(cDBConn conn)
        {
            string s_retval = "OK";
            string s_val = "";
            try
            {
                s_retval = conn.GetText(@"select person_t from t146person where brukerid = '" + SqlText(cStartData.JTUser) + "'", ref s_val);
                if (s_retval != "OK")
                    throw new cDBException(s_retval);
            }
            catch(Exception ex)
            {

            }
            return s_val;
        }
        /// <summary>
        /// Returns the responsible person of the job specification with the given objectid, as raw
        /// text. Errors are swallowed.
        /// </summary>
        public static object GetPersonResponsibleForAOS(cDBConn conn, string objectid)
        {
            string s_retval = "OK";
            string s_val = "";
            try
            {
                s_retval = conn.GetText(@"select ansvarlig_person from t29jobb_spesifikasjon where objectid = " + SqlNumber(objectid), ref s_val);
                if (s_retval != "OK")
                    throw new cDBException(s_retval);
            }
            catch(Exception ex)
            {

            }
            return s_val;
        }
        /// <summary>
        /// Status-returning variant: returns "OK" or an error text. department is written only
        /// after a successful query, with NOTVALID turned into "". The user is conn.DBJTUser,
        /// compared case-insensitively through upper() on both sides.
        /// </summary>
        public static string GetDepartmentFromUserID(cDBConn conn, ref string department)
        {
            string s_retval = "OK";
            string s_val = "";
            try
            {
                s_retval = conn.GetText(@"select avd from t146person where upper(brukerid) = '" + SqlText(conn.DBJTUser.ToUpper()) + "'", ref s_val);
                if (s_retval != "OK")
                    throw new cDBException(s_retval);
                if (s_val == "NOTVALID")
                    s_val = "";
                department = s_val;
            }
            catch (cDBException dbex)
            {
                // Database errors return their JTMessage; other exceptions return their Message.
                s_retval = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                s_retval = ex.Message;
            }
            return s_retval;
        }
        /// <summary>
        /// Value-returning overload of the same lookup. Errors are swallowed and the method returns
        /// s_val, which starts empty.
        /// </summary>
        public static object GetDepartmentFromUserID(cDBConn conn)
        {
            string s_retval = "OK";
            string s_val = "";
            try
            {
                s_retval = conn.GetText(@"select avd from t146person where upper(brukerid) = '" + SqlText(conn.DBJTUser.ToUpper()) + "'", ref s_val);
                if (s_retval != "OK")
                    throw new cDBException(s_retval);
                if (s_val == "NOTVALID")
                    s_val = "";
            }
            catch(Exception ex)
            {

            }
            return s_val;
        }
        /// <summary>
        /// Returns the person's objectid as text. The result is "0" when the lookup yields
        /// NOTVALID, when it fails, or when the firm is null. As in GetPersonName, an empty firm
        /// means "INTERN".
        /// </summary>
        public static object GetPersonResourceId(cDBConn conn, string s_per, string s_firm)
        {
            string s_retval = "OK";
            string s_val = "0";
            try
            {
                if (s_firm.Length == 0)
                    s_firm = "INTERN";
                s_retval = conn.GetText(@"select objectid from t146person where person_k = '" + SqlText(s_per) + "' and firma_k = '" + SqlText(s_firm) + "'", ref s_val);
                if (s_retval != "OK")
                    throw new cDBException(s_retval);
                if (s_val == "NOTVALID")
                    s_val = "0";
            }
            catch(Exception ex)
            {
                s_val = "0";
            }
            return s_val;
        }
        /// <summary>
        /// Returns the person's e-mail field. An error gives "", but a NOTVALID result is not
        /// mapped and is returned as it is.
        /// </summary>
        public static string GetPersonEmailAdd(cDBConn conn, string s_per, string s_firm)
        {
            string s_retval = "OK";
            string s_val = "";
            try
            {
                if (s_firm.Length == 0)
                    s_firm = "INTERN";
                s_retval = conn.GetText(@"select epost from t146person where person_k = '" + SqlText(s_per) + "' and firma_k = '" + SqlText(s_firm) + "'", ref s_val);
                if (s_retval != "OK")
                    throw new cDBException(s_retval);
            }
            catch(Exception ex)
            {
                s_val = "";
            }
            return s_val;
        }
        /// <summary>
        /// Returns the application user's name from t11bruker. On any failure the user id itself is
        /// returned.
        /// </summary>
        public static string GetJTUserName(cDBConn conn, string s_userid)
        {
            string s_retval = "OK";
            string s_val = "";
            try
            {
                s_retval = conn.GetText(@"select navn from t11bruker where brukerid = '" + SqlText(s_userid) + "'", ref s_val);
                if (s_retval != "OK")
                    throw new cDBException(s_retval);
            }
            catch(Exception ex)
            {
                s_val = s_userid;
            }
            return s_val;
        }
        #endregion GetPersonName

        #region GetNewRevisionNumber
        /// <summary>
        /// Computes the next revision number for a document as max(rev) + 1 and writes it to s_rev.
        /// For example, a maximum of 3 gives "4". If GetInteger returns OK without changing i_rev,
        /// the result is "0". s_rev is left untouched on failure. The method returns "OK" or an
        /// error text.
        /// </summary>
        internal static string GetNewRevisionNumber(cDBConn activeconn, string s_obj, ref string s_rev)
        {
            string retval = "OK";

            try
            {
                int i_rev = -1;

                string s_sql = "select max(rev) from t250dok_dokument where dok_objectid = " + SqlNumber(s_obj);
                retval = activeconn.GetInteger(s_sql, ref i_rev);
                if (retval != "OK")
                    throw new cDBException(retval);

                i_rev++;

                s_rev = i_rev.ToString();
            }
            catch (cDBException dbex)
            {
                retval = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                retval = ex.Message;
            }
            return retval;
        }
        #endregion GetNewRevisionNumber

        #region GetKPIDataForChart
        /// <summary>
        /// Loads KPI values for a chart into dt. s_maaltalltype is either one type code or quoted
        /// codes such as "'A','B'". A single code containing % is matched with LIKE; otherwise the
        /// codes go into an IN list. Returns "OK" or an error text.
        /// </summary>
        public static string GetKPIDataForChart(cDBConn conn, string s_maaltalltype, ref DataTable dt)
        {
            string retval = "OK";
            try
            {
                ArrayList type = new ArrayList();
                string s_wantype = "";
                int pos1, pos2;

                // Collects every text between a pair of quotes. Tracing "'A','B'": pos1=0, pos2=2
                // gives A; pos1=4, pos2=6 gives B; the next search finds no quote and the loop
                // ends. A quote with no closing partner is ignored.
                if (s_maaltalltype.IndexOf("'") > -1)
                {
                    pos1 = s_maaltalltype.IndexOf("'");
                    pos2 = s_maaltalltype.IndexOf("'", pos1 + 1);
                    while (pos1 > -1 && pos2 > -1)
                    {
                        type.Add(s_maaltalltype.Substring(pos1 + 1, pos2 - pos1 - 1));
                        pos1 = s_maaltalltype.IndexOf("'", pos2 + 1);
                        if (pos1 > -1)
                            pos2 = s_maaltalltype.IndexOf("'", pos1 + 1);
                        else
                            pos2 = -1;
                    }
                }
                else
                    type.Add(s_maaltalltype);

                string s_sql = "";

                int i;
                // The LIKE form is used only for exactly one code that contains %. For example
                // "KPI%" becomes like 'KPI%'. With several codes, % is compared literally inside
                // IN.
                if (type.Count == 1 && type[0].ToString().IndexOf("%") > -1)
                {
                    s_wantype = "'" + type[0].ToString() + "'";

                    // The type description in the current language is aliased as mttype, so the
                    // chart gets a translated label. Rows are ordered by type, then sortering.
                    s_sql = "select t.beskrivelse_" + cStartData.LangSuffix + " as mttype, m.sortering, " +
                                "m.verdi_tall, m.verdi_tekst_no, m.verdi_tekst_en, m.verdi_tekst_se, m.verdi_tekst_de, m.verdi_tekst_es, m.verdi_tekst_fr, m.verdi_dato " +
                                "from jtmaltall m, jtmaltallstyper t " +
                                "where m.mttype = t.mttype and m.mttype like " + s_wantype + " order by m.mttype, m.sortering";
                }
                else
                {
                    // Builds the IN list with ", " between items. For example A and B give 'A',
                    // 'B'.
                    for (i = 0; i < type.Count; i++)
                    {
                        if (s_wantype.Length == 0)
                            s_wantype = s_wantype + "'" + type[i].ToString() + "'";
                        else
                            s_wantype = s_wantype + ", '" + type[i].ToString() + "'";
                    }

                    s_sql = "select t.beskrivelse_" + cStartData.LangSuffix + " as mttype, m.sortering, " +
                                "m.verdi_tall, m.verdi_tekst_no, m.verdi_tekst_en, m.verdi_tekst_se, m.verdi_tekst_de, m.verdi_tekst_es, m.verdi_tekst_fr, m.verdi_dato " +
                                "from jtmaltall m, jtmaltallstyper t " +
                                "where m.mttype = t.mttype and m.mttype in (" + s_wantype + ") order by m.mttype, m.sortering";
                }

                // dt is passed by ref and filled by GetDataTable. A non-OK status becomes the
                // returned error text.
                retval = conn.GetDataTable(ref dt, s_sql);
                if (retval != "OK")
                    throw new cDBException(retval);
            }
            catch (cDBException dbex)
            {
                retval = dbex.JTMessage;
            }
            catch (Exception ex)
            {
                retval = ex.Message;
            }
            return retval;
        }
        #endregion GetKPIDataForChart

        #region AnalyseNavn
        /// <summary>
        /// Builds the label without a query. For example s_id "7" gives "Analyse nr. 7".
        /// </summary>
        public static string AnalyseNavn(cDBConn conn, string s_id)
        {
            return "Analyse nr. " + s_id;
        }
        #endregion AnalyseNavn

        #region PrioritetFraSikkerhet

        /// <summary>
        /// Finner prioritet ut fra kode for funksjonsbeskrivelse.
        /// </summary>
        /// <param name="conn">cDBConn - conn</param>
        /// <param name="s_sikkerhet_k">string - kode for funksjonsbeskrivelse</param>
        /// <returns>string - prioritet</returns>
        public static string PrioritetFraSikkerhet(cDBConn conn, string s_sikkerhet_k)
        {
            string s_retval = "OK";
            string s_val = "";
            try
            {
                s_retval = conn.GetText(@"select prioritet from t268personsikkerhet where kode = '" + SqlText(s_sikkerhet_k) + "'", ref s_val);
                if (s_retval != "OK")
                    throw new cDBException(s_retval);
                // A NOTVALID result and any error both leave the priority as an empty string.
                if (s_val == "NOTVALID")
                    s_val = "";
            }
            catch(Exception ex)
            { }

            return s_val;
        }

        #endregion PrioritetFraSikkerhet

        #region GetInvoiceSupplier
        /// <summary>
        /// Returns the name of a supplier linked to the given voucher number or numbers. Several
        /// numbers are passed already joined as "1001','1002". Returns "" when nothing matches or
        /// on any error.
        /// </summary>
        public static string GetInvoiceSupplier(cDBConn conn, string s_val)
        {
            string retval = "";
            try
            {
                string s_retval = "OK";
                DataTable dt = new DataTable();
                s_retval = conn.GetDataTable(ref dt, "select levnavn from t33leverandor where " +
                                        "lev_k in (select lev_k from t155konteringsbilag where bilagsnummer in ('" + SqlTextList(s_val) + "'))");
                if (s_retval != "OK")
                    throw new cDBException(s_retval);
                // Only the first row is used. When several suppliers match, which one comes back
                // depends on the row order the database returns.
                if (dt.Rows.Count > 0)
                    retval = dt.Rows[0]["levnavn"].ToString();
            }
            catch { }
            return retval;
        }
        #endregion GetInvoiceSupplier

        #region GetBudgetComments
        /// <summary>
        /// Joins the budget remarks that match all key columns of dr. dr must contain objid, aar,
        /// rev, periode, person_k, firma_k, konto and kostnadssted; a missing column throws and the
        /// method returns "". Empty remarks are skipped and the others are joined with " - ". For
        /// example "A", "" and "B" give "A - B".
        /// </summary>
        public static string GetBudgetComments(cDBConn conn, DataRow dr)
        {
            string retval = "";
            try
            {
                string s_retval = "OK";
                DataTable dt = new DataTable();
                s_retval = conn.GetDataTable(ref dt, "select merknad from t85budsjett where " +
                                        "objid = " + SqlNumber(dr["objid"].ToString()) +
                                        " and aar = " + SqlNumber(dr["aar"].ToString()) +
                                        " and rev = '" + SqlText(dr["rev"].ToString()) + "'" +
                                        " and periode = " + SqlNumber(dr["periode"].ToString()) +
                                        " and person_k = '" + SqlText(dr["person_k"].ToString()) + "'" +
                                        " and firma_k = '" + SqlText(dr["firma_k"].ToString()) + "'" +
                                        " and konto = '" + SqlText(dr["konto"].ToString()) + "'" +
                                        " and kostnadssted = '" + SqlText(dr["kostnadssted"].ToString()) + "'");
                if (s_retval != "OK")
                    throw new cDBException(s_retval);
                if (dt.Rows.Count > 0)
                    foreach (DataRow kdr in dt.Rows)
                    {
                        if (kdr["merknad"].ToString().Length > 0)
                            if (retval.Length == 0)
                                retval = kdr["merknad"].ToString();
                            else
                                retval = retval + " - " + kdr["merknad"].ToString();
                    }
            }
            catch { }
            return retval;
        }
        #endregion GetBudgetComments

        #region GetOrderSupplier
        /// <summary>
        /// Same lookup as GetInvoiceSupplier, but through order references in t09bestilling.
        /// Returns the first supplier name, or "" when nothing matches or on error.
        /// </summary>
        public static string GetOrderSupplier(cDBConn conn, string s_val)
        {
            string retval = "";
            try
            {
                string s_retval = "OK";
                DataTable dt = new DataTable();
                s_retval = conn.GetDataTable(ref dt, "select levnavn from t33leverandor where " +
                                        "lev_k in (select lev_k from t09bestilling where bestref_k in ('" + SqlTextList(s_val) + "'))");
                if (s_retval != "OK")
                    throw new cDBException(s_retval);
                if (dt.Rows.Count > 0)
                    retval = dt.Rows[0]["levnavn"].ToString();
            }
            catch { }
            return retval;
        }

        #endregion GetOrderSupplier

        #region GetPersonDepartment
        /// <summary>
        /// Returns the language-specific description of the job category whose code equals the
        /// person's avd value. Both codes must be non-empty, otherwise "" is returned. A null code
        /// throws and is caught, which also gives "".
        /// </summary>
        public static string GetPersonDepartment(cDBConn conn, string s_firma_k, string s_person_k)
        {
            string retval = "";
            try
            {
                if (s_firma_k.Length > 0 && s_person_k.Length > 0)
                {
                    string s_retval = "OK";
                    DataTable dt = new DataTable();
                    s_retval = conn.GetDataTable(ref dt, @"select beskrivelse_" + cStartData.LangSuffix + " from t23jobb_kategori where jobbkat_k in " +
                                        "(select avd from t146person " +
                                            "where firma_k = '" + SqlText(s_firma_k) + "' and person_k = '" + SqlText(s_person_k) + "')");
                    if (s_retval != "OK")
                        throw new cDBException(s_retval);
                    if (dt.Rows.Count > 0)
                        retval = dt.Rows[0][0].ToString();
                }
            }
            catch { }
            return retval;
        }
        #endregion GetPersonDepartment

        #region GetDravoRiaObjidFromText
        /// <summary>
        /// Convenience overload that discards the match type.
        /// </summary>
        public static string GetDravoRiaObjidFromText(cDBConn conn, string s_code, bool b_jobs)
        {
            string s_type;
            return GetDravoRiaObjidFromText(conn, s_code, b_jobs, out s_type);
        }
        /// <summary>
        /// Turns typed text into an id and reports the kind of match in s_type: "U" for equipment
        /// objid, "JS" for job specification, "J" for job history. Each step accepts only exactly
        /// one row, then stops. The steps, in order, are: an objid in braces, the dotted code
        /// against columns k1–k10, the same code shifted by iUpStreamRows, the driftsmerk field,
        /// and finally, when b_jobs is set, a job lookup from the last code segment. Returns ""
        /// with s_type "" when nothing matches uniquely or on any exception.
        /// </summary>
        public static string GetDravoRiaObjidFromText(cDBConn conn, string s_code, bool b_jobs, out string s_type)
        {
            // søker etter utstyr med denne koden
            string retval = "";
            s_type = "";
            string s_retval = "OK";
            try
            {
                DataTable dt = new DataTable();
                // Empty input skips all queries and returns "".
                if (s_code.Length > 0)
                {
                    bool b_found = false;
                    int pos1, pos2;
                    // Text between braces is taken as an equipment objid. For example "Pump {123}"
                    // queries objid = 123 through SqlNumber.
                    if (s_code.Contains("{") && s_code.Contains("}"))
                    {
                        pos1 = s_code.IndexOf("{");
                        pos2 = s_code.IndexOf("}");
                        string s_where = "objid = " + SqlNumber(s_code.Substring(pos1 + 1, pos2 - pos1 - 1));
                        s_retval = conn.GetDataTable(ref dt, "select objid from utstyr where " + s_where);
                        if (s_retval != "OK")
                            throw new cDBException(s_retval);
                        if (dt.Rows.Count == 1)
                        {
                            b_found = true;
                            s_type = "U";
                        }
                    }
                    if (!b_found)
                    {
                        // iUpStreamRows decides which column the first segment is compared with in
                        // the second query. With the default 1, that query compares the same
                        // columns as the first. Under the EBL code plan with, say, 8 equipment
                        // levels, the offset is 3, so segment 0 is compared with k3 and segments
                        // 0–7 are compared with k3–k10.
                        int iUpStreamRows = 1;

                        string k1 = "k1";
                        if (cStartData.CodePlanName == "EBL")
                        {
                            iUpStreamRows = cStartData.NoOfEquipLevels - 5;
                        }
                        #region Utstyr
                        // The first ten slots receive the code segments. A slot with no segment
                        // keeps ".", which matches empty levels because each column is read
                        // through nvl(k,'.').
                        string[] retcode = new string[18] { ".", ".", ".", ".", ".", ".", ".", ".", ".", ".", "", "0", "0", ".", "U", "N", "STD", "" };
                        string s_leftover = s_code;
                        bool b_go = true;
                        int i = 0;
                        string s_oldcolvalue = "";
                        int i_oldcolno = -1;
                        // Splits the code on dots into at most ten segments. "A.B.C" fills slots
                        // 0–2 with A, B and C, and records C and index 2 as the last segment for
                        // the job search. With more than ten segments the rest is ignored and no
                        // last segment is recorded.
                        while (b_go)
                        {
                            if (s_leftover.Contains("."))
                            {
                                pos1 = s_leftover.IndexOf(".");
                                retcode[i] = s_leftover.Substring(0, pos1);
                                s_leftover = s_leftover.Substring(pos1 + 1);
                            }
                            else
                            {
                                // A trailing empty segment, from a code ending in a dot, keeps the
                                // "." default. A code with no dots goes whole into slot 0.
                                if (s_leftover.Length > 0)
                                    retcode[i] = s_leftover;
                                b_go = false;
                                s_oldcolvalue = s_leftover;
                                i_oldcolno = i;
                            }
                            i++;
                            if (i > 9)
                                b_go = false;
                        }
                        string s_where1 = "";
                        string s_where2 = "";
                        for (i = 0; i < 10; i++)
                        {
                            // Segments are uppercased before comparison, so lower-case input
                            // matches the stored codes.
                            s_where1 = s_where1 + " and nvl(k" + (i + 1).ToString() + ",'.') = '" + SqlText(retcode[i].ToUpper()) + "'";
                            // Limits the shifted clause so the column number never passes k10.
                            if (i < 11 - iUpStreamRows)
                                s_where2 = s_where2 + " and nvl(k" + (i + iUpStreamRows).ToString() + ",'.') = '" + SqlText(retcode[i].ToUpper()) + "'";
                        }
                        // Removes the leading " and " (five characters) so the clause starts with
                        // a condition.
                        if (s_where1.Length > 5)
                            s_where1 = s_where1.Substring(5);
                        if (s_where2.Length > 5)
                            s_where2 = s_where2.Substring(5);

                        s_retval = conn.GetDataTable(ref dt, "select objid from utstyr where " + s_where1);
                        if (s_retval != "OK")
                            throw new cDBException(s_retval);
                        // Zero or several matching equipment rows both count as not found and fall
                        // through to the next step.
                        if (dt.Rows.Count == 1)
                        {
                            b_found = true;
                            s_type = "U";
                        }
                        else
                        {
                            dt.Clear();
                            s_retval = conn.GetDataTable(ref dt, "select objid from utstyr where " + s_where2);
                            if (s_retval != "OK")
                                throw new cDBException(s_retval);
                            if (dt.Rows.Count == 1)
                            {
                                b_found = true;
                                s_type = "U";
                            }
                            else
                            {
                                // til slutt sjekke ytre id koden til utstyret
                                s_retval = conn.GetDataTable(ref dt, "select objid from utstyr where driftsmerk = '" + SqlText(s_code) + "'");
                                if (s_retval != "OK")
                                    throw new cDBException(s_retval);
                                if (dt.Rows.Count == 1)
                                {
                                    b_found = true;
                                    s_type = "U";
                                }
                                else if (b_jobs)
                                {
                                    #region Select on different codes
                                    // Runs only when a last segment was recorded. The segment is
                                    // split at the first "-", or else the first space, into an
                                    // equipment code and a job part. The code part replaces that
                                    // segment. The separator must not be the first character and
                                    // must have text after it. For example "C-JS1(45)" gives C and
                                    // "JS1(45)".
                                    if (s_oldcolvalue.Length > 0)
                                    {
                                        pos1 = s_oldcolvalue.IndexOf("-");
                                        if (pos1 == -1)
                                            pos1 = s_oldcolvalue.IndexOf(" ");
                                        if (pos1 > 0 && s_oldcolvalue.Length > pos1 + 1)
                                        {
                                            string s_leftovercode = s_oldcolvalue.Substring(0, pos1);
                                            s_oldcolvalue = s_oldcolvalue.Substring(pos1 + 1);
                                            retcode[i_oldcolno] = s_leftovercode;
                                            // s_oldcolvalue sjekkes mtp mellomrom eller parantes
                                            string s_jobspes = "";
                                            string s_jobbordre = "";
                                            // The job part is split at "(" or else a space into a
                                            // job specification code and an order number. For
                                            // "JS1(45)" this gives JS1, and 45 up to the ")". The
                                            // number is passed through cFunctions.ObjectIdToInt
                                            // and back to text. With no separator, the whole part
                                            // is the job specification code.
                                            pos1 = s_oldcolvalue.IndexOf("(");
                                            if (pos1 == -1)
                                                pos1 = s_oldcolvalue.IndexOf(" ");
                                            if (pos1 > 0 && s_oldcolvalue.Length > pos1 + 1)
                                            {
                                                s_jobspes = s_oldcolvalue.Substring(0, pos1);
                                                s_jobbordre = s_oldcolvalue.Substring(pos1 + 1);
                                                if (s_jobbordre.Contains(")"))
                                                    s_jobbordre = s_jobbordre.Substring(0, s_jobbordre.IndexOf(")"));
                                                s_jobbordre = cFunctions.ObjectIdToInt(s_jobbordre).ToString();
                                            }
                                            else
                                                s_jobspes = s_oldcolvalue;
                                            if (s_jobspes.Length > 0)
                                            {
                                                s_where2 = "";
                                                s_where1 = "";
                                                // The clauses are rebuilt with the u. prefix because
                                                // the following queries join utstyr with job tables,
                                                // and because the last segment has changed.
                                                for (i = 0; i < 10; i++)
                                                {
                                                    s_where1 = s_where1 + " and nvl(u.k" + (i + 1).ToString() + ",'.') = '" + SqlText(retcode[i].ToUpper()) + "'";
                                                    if (i < 11 - iUpStreamRows)
                                                        s_where2 = s_where2 + " and nvl(u.k" + (i + iUpStreamRows).ToString() + ",'.') = '" + SqlText(retcode[i].ToUpper()) + "'";
                                                }
                                                if (s_where1.Length > 5)
                                                    s_where1 = s_where1.Substring(5);
                                                if (s_where2.Length > 5)
                                                    s_where2 = s_where2.Substring(5);
                                                dt.Clear();
                                                // With no order number, or one that converts to 0,
                                                // job specifications on the matched equipment are
                                                // searched. The result is the specification's
                                                // objectid, aliased as objid, with type "JS".
                                                if (s_jobbordre.Length == 0 || s_jobbordre == "0")
                                                {
                                                    // sjekke i JobbSpes med mer detaljerte koder
                                                    s_retval = conn.GetDataTable(ref dt, "select js.objectid as objid from utstyr u, t29jobb_spesifikasjon js " +
                                                                                    "where u.objid = js.objid and js.jobbspes_k = '" + SqlText(s_jobspes.ToUpper()) + "' " +
                                                                                    "and " + s_where1);
                                                    if (s_retval != "OK")
                                                        throw new cDBException(s_retval);
                                                    if (dt.Rows.Count == 1)
                                                    {
                                                        b_found = true;
                                                        s_type = "JS";
                                                    }
                                                    else
                                                    {
                                                        dt.Clear();
                                                        s_retval = conn.GetDataTable(ref dt, "select js.objectid as objid from utstyr u, t29jobb_spesifikasjon js " +
                                                                                        "where u.objid = js.objid and js.jobbspes_k = '" + SqlText(s_jobspes.ToUpper()) + "' " +
                                                                                        "and " + s_where2);
                                                        if (s_retval != "OK")
                                                            throw new cDBException(s_retval);
                                                        if (dt.Rows.Count == 1)
                                                        {
                                                            b_found = true;
                                                            s_type = "JS";
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // sjekke i historikk som har jobbordre på at de er i samme jobb som jobbspesen
                                                    s_retval = conn.GetDataTable(ref dt, "select j.objectid as objid from utstyr u, t24jobb_historikk j " +
                                                                                    "where u.objid = j.objid and j.jobbspes_k = '" + SqlText(s_jobspes.ToUpper()) + "'" +
                                                                                    @" and j.jobbordre = " + s_jobbordre + @" and " + s_where1);
                                                    if (s_retval != "OK")
                                                        throw new cDBException(s_retval);
                                                    // A unique job history row for that specification
                                                    // and order number is returned with type "J". If
                                                    // there is none, the shifted equipment clause is
                                                    // tried next.
                                                    if (dt.Rows.Count == 1)
                                                    {
                                                        b_found = true;
                                                        s_type = "J";
                                                    }
                                                    else
                                                    {
                                                        dt.Clear();
                                                        s_retval = conn.GetDataTable(ref dt, "select j.objectid as objid from utstyr u, t24jobb_historikk j " +
                                                                                        "where u.objid = j.objid and j.jobbspes_k = '" + SqlText(s_jobspes.ToUpper()) + "'" +
                                                                                        @" and j.jobbordre = " + s_jobbordre + @" and " + s_where2);
                                                        if (s_retval != "OK")
                                                            throw new cDBException(s_retval);
                                                        if (dt.Rows.Count == 1)
                                                        {
                                                            b_found = true;
                                                            s_type = "J";
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    #endregion Select on different codes
                                }
                            }
                        }
                        #endregion Utstyr
                    }
                    // The first column of the single matching row is returned as text. Every query
                    // above selects one id column aliased objid.
                    if (b_found && dt.Rows.Count == 1)
                        retval = dt.Rows[0][0].ToString();
                }
            }
            catch { }
            // Reached with "" on empty input, when no step found a unique row, or after any
            // exception in the search.
            return retval;
        }
        #endregion GetDravoRiaObjidFromText
    }
}
