/*
 * Turns stored codes and object ids into display texts, counts and numbers for the user interface.
 * Each lookup builds an SQL string, runs it through a cDBConn and reads the first cell or the rows
 * of the result. Format is the central dispatcher: a format code picks either a caller-supplied
 * query template with its placeholders filled in, or one of the lookup helpers here, in the base
 * class or in other classes. Values from callers and rows go through EscapeSqlText before they are
 * pasted into SQL text. Most helpers swallow errors and return an empty or zero value, some after
 * showing a message. The only shared state is EquipLevelPrompt's static cache of query results.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Globalization;

namespace WELDEBEX
{
    // The lookups that stand only in FDVSQL's version (equipment names and codes, job and defect
    // status texts, outdoor-object names ...) are reached through it, with the cDBConn converted.
    public partial class cCommonSQL : FDVSQL.cCommonSQL
    {
        /// <summary>
        /// Cache for EquipLevelPrompt, created on first use and keyed by the full SQL text. Each
        /// value is the DataSet that query returned. It is static, so one cache serves every
        /// connection and caller, and no entry is ever removed.
        /// </summary>
        static Hashtable equipmentLevelHashTable;
        public cCommonSQL()
        {

        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal, e.g. it's
        /// becomes it''s. Null comes back as null, which string concatenation then treats as empty.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Builds today's work-order list for the logged-in user, with one cNodeType per matching
        /// t24jobb_historikk row. An empty list means either that no rows matched or that a query
        /// or build step failed. Only the first case tells the user.
        /// </summary>
        public static ArrayList MyWorkOrdersToDay(JTDBConn.cDBConn conn)
        {
            string dbError = "OK";
            ArrayList arrWoToday = new ArrayList();

            try
            {
                DataSet dsWoToday = new DataSet();

                // Comparing to_char(...,'J'), the Julian day number, matches any plan_dato on
                // today's date whatever its time of day. Only rows with systemstatus P whose
                // ansv_utf equals the current user's name are taken.
                dbError = conn.GetDataSet(ref dsWoToday, "t24jobb_historikk", cJob.JobSelect + " where systemstatus = 'P' and to_char(plan_dato,'J') = to_char(sysdate,'J') and ansv_utf = '" + EscapeSqlText(JTLib.cStartData.MyName) + "'");
                if (dbError != "OK") { throw new JTDBConn.cDBException(dbError); }
                // With no rows the user gets the NOWORKORDERSTODAY message and the list stays
                // empty.
                if (dsWoToday.Tables["t24jobb_historikk"].Rows.Count > 0)
                {
                    foreach (DataRow dr in dsWoToday.Tables["t24jobb_historikk"].Rows)
                    {
                        arrWoToday.Add(new cNodeType(conn, dr, "t24jobb_historikk"));
                    }
                }
                else
                {
                    JTUserMessage.cUserMessage.ShowMessage(JTLib.cJTApplicationText.GetUserMessage("NOWORKORDERSTODAY"), JTLib.cStartData.JTAppMainName);
                }

            }
            catch (JTDBConn.cDBException)
            {
                // Clearing discards any nodes added before the failure, so callers never get a
                // partial list.
                arrWoToday.Clear();
            }
            catch (Exception)
            {
                arrWoToday.Clear();
            }

            return arrWoToday;
        }

        /// <summary>
        /// Returns the sortering value of the reslabels row whose kategori and label match. The
        /// result is 0 when no row or more than one row matches. Database or conversion errors are
        /// shown to the user and also give 0.
        /// </summary>
        public static int LabelID(JTDBConn.cDBConn conn, string s_restype, string s_code)
        {
            int id = 0;
            string dbError = "OK";

            try
            {
                DataSet ds = new DataSet();

                dbError = conn.GetDataSet(ref ds, "reslabels", "select sortering from reslabels where kategori = '" + EscapeSqlText(s_restype) + "' and label = '" + EscapeSqlText(s_code) + "'");
                if (dbError != "OK") { throw new JTDBConn.cDBException(dbError); }
                // Exactly one row is required. Duplicate matches are treated like no match, so id
                // stays 0.
                if (ds.Tables[0].Rows.Count == 1)
                {
                    // The value goes through its string form, so a non-numeric sortering throws
                    // FormatException, which the general catch shows as a message.
                    id = Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString());
                }
            }
            catch (JTDBConn.cDBException et)
            {
                JTUserMessage.cUserMessage.ShowMessage(et.JTMessage);
            }
            catch (Exception e)
            {
                JTUserMessage.cUserMessage.ShowMessage(e.Message);
            }

            return id;
        }

        /// <summary>
        /// Works like LabelID but reads resstatuses and matches the status column. It returns
        /// sortering for a single match and 0 otherwise.
        /// </summary>
        public static int StatusID(JTDBConn.cDBConn conn, string s_restype, string s_code)
        {
            int id = 0;
            string dbError = "OK";

            try
            {
                DataSet ds = new DataSet();

                dbError = conn.GetDataSet(ref ds, "resstatuses", "select sortering from resstatuses where kategori = '" + EscapeSqlText(s_restype) + "' and status = '" + EscapeSqlText(s_code) + "'");
                if (dbError != "OK") { throw new JTDBConn.cDBException(dbError); }
                if (ds.Tables[0].Rows.Count == 1)
                {
                    id = Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString());
                }
            }
            catch (JTDBConn.cDBException et)
            {
                JTUserMessage.cUserMessage.ShowMessage(et.JTMessage);
            }
            catch (Exception e)
            {
                JTUserMessage.cUserMessage.ShowMessage(e.Message);
            }

            return id;
        }

        /// <summary>
        /// Chooses the naming lookup from the relation type's prefix: DEF_ defects, ANA_ analyses,
        /// LEV_ suppliers, PROSJ_ projects, PERS_ persons. Any other prefix gives an empty string.
        /// No errors are caught here, so each lookup's own error handling applies.
        /// </summary>
        public static String ObjectRelationObject(JTDBConn.cDBConn activeconn, string s_obj, string s_reltype)
        {
            if (s_reltype.StartsWith("DEF_"))
            {
                return DefectName(activeconn, s_obj);
            }

            if (s_reltype.StartsWith("ANA_"))
            {
                return AnalyseNavn(activeconn, s_obj);
            }

            if (s_reltype.StartsWith("LEV_"))
            {
                return SupplierNameFromObjectID(activeconn, s_obj).ToString();
            }

            if (s_reltype.StartsWith("PROSJ_"))
            {
                return FDVSQL.cProject.GetProjectNameFromObjectID(activeconn, s_obj);
            }

            if (s_reltype.StartsWith("PERS_"))
            {
                return GetPersonNameFromObjectID(activeconn, s_obj).ToString();
            }

            return "";
        }

        /// <summary>
        /// Only ANM_ relation types have a text, taken from OrderName. Every other type gives an
        /// empty string.
        /// </summary>
        public static String ObjectRelationObjectText(JTDBConn.cDBConn activeconn, string s_kode, string s_reltype)
        {
            if (s_reltype.StartsWith("ANM_"))
            {
                return OrderName(activeconn, s_kode);
            }

            return "";
        }

        /// <summary>
        /// Only controls whose ControlValidateType is JS_REPFORF get text. For them the control
        /// type of the first job-specification row in the caller's DataSet becomes an RTF fragment.
        /// Any other control, or a missing or empty t29jobb_spesifikasjon table, gives an empty
        /// string.
        /// </summary>
        public static String CreateRTFDisplayText(JTDBConn.cDBConn conn, ref DataSet ds, JTLib.cControl ctl_tag)
        {
            if (ctl_tag.ControlValidateType == "JS_REPFORF")
            {
                string ret = "";

                if (ds.Tables["t29jobb_spesifikasjon"] != null && ds.Tables["t29jobb_spesifikasjon"].Rows.Count > 0)
                {
                    string styringstype = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"].ToString();
                    string st = JTLib.cFunctions.JobControlType(styringstype);
                    // In RTF, \fs28 sets a 14-point font because sizes count half-points. \b bolds
                    // the CONTRTYPE label, and \tab separates the label from the control type
                    // text.
                    ret = @"{\rtf1\pard{\fs28 {\b " + JTLib.cJTApplicationText.GetUserMessage("CONTRTYPE") + "}:\\tab " + st + @"\par";
                }

                return ret;
            }

            return "";
        }

        /// <summary>
        /// Finds the deepest nivaa among category U equipment rows that share the given object's
        /// filled path levels. It returns 0 when the object is missing, has no filled levels,
        /// nothing matches, or a query fails. Errors are shown to the user.
        /// </summary>
        public static int GetLowestChildLevel(JTDBConn.cDBConn conn, string s_objid)
        {
            string dbError = "OK";
            int ret = 0;
            try
            {
                DataSet ds = new DataSet();
                string sqlCond = "";
                // Reads the object's ten path columns k1 to k10, which become the filter for the
                // second query.
                dbError = conn.GetDataSet(ref ds, "utstyr", "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid = '" + EscapeSqlText(s_objid) + "'");
                if (dbError != "OK") { throw new JTDBConn.cDBException(dbError); }
                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables["utstyr"].Rows[0];
                    for (int i = 1; i < 11; i++)
                    {
                        // Empty and "." mark an unused level, so they add no condition. For
                        // example, k1=A, k2=B and k3="." give " and k1 = 'A' and k2 = 'B'".
                        if (dr["k" + i.ToString()].ToString() != "" && dr["k" + i.ToString()].ToString() != ".")
                        {
                            sqlCond += " and k" + i.ToString() + " = '" + EscapeSqlText(dr["k" + i.ToString()].ToString()) + "'";
                        }
                    }
                }

                // With no usable level the second query is skipped, because it would otherwise
                // count every category U row.
                if (sqlCond.Length > 0)
                {
                    sqlCond = "select max(nivaa) from utstyr where kategori = 'U'" + sqlCond;
                    // Empties the set so that Tables[0] below can only be the second query's
                    // table.
                    ds.Tables.Clear();
                    dbError = conn.GetDataSet(ref ds, "utstyr", sqlCond);
                    if (dbError != "OK") { throw new JTDBConn.cDBException(dbError); }
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        // max() over no rows returns NULL, which reads as an empty string here, so
                        // ret stays 0.
                        if (ds.Tables[0].Rows[0][0].ToString().Length > 0)
                        {
                            ret = Convert.ToInt32(ds.Tables[0].Rows[0][0]);
                        }
                    }
                }
            }
            catch (JTDBConn.cDBException et)
            {
                JTUserMessage.cUserMessage.ShowMessage(et.JTMessage);
            }
            catch (Exception e)
            {
                JTUserMessage.cUserMessage.ShowMessage(e.Message);
            }
            return ret;
        }

        /// <summary>
        /// Returns "code - description" for the given work-order code, with the description taken
        /// from the user's language column. The first row wins. Any failure or missing row gives an
        /// empty string, and the user is not told.
        /// </summary>
        public static string AgressoWOName(JTDBConn.cDBConn conn, string s_code)
        {
            string retValue = "";
            try
            {
                DataSet ds = new DataSet();
                // The error text GetDataSet returns is not checked. A failed query then shows up
                // as a missing table, which the catch turns into an empty result.
                conn.GetDataSet(ref ds, "t228arbeidsordre", "select kode || ' - ' || beskrivelse_" + JTLib.cStartData.LangSuffix
                                    + " from t228arbeidsordre where kode = '" + EscapeSqlText(s_code) + "' order by 1");

                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    retValue = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (JTDBConn.cDBException)
            {
            }
            catch (Exception)
            {
            }
            return retValue;
        }

        /// <summary>
        /// Returns the prompt text of a hierarchy level for a category in the user's language.
        /// Results are cached in equipmentLevelHashTable, so each distinct query reaches the
        /// database once per process.
        /// </summary>
        public static string EquipLevelPrompt(JTDBConn.cDBConn conn, string s_cat, string s_level)
        {
            string retValue = "";
            try
            {
                if (equipmentLevelHashTable == null) equipmentLevelHashTable = new Hashtable();

                // The SQL text doubles as the cache key. It holds the language suffix, so each
                // language gets its own entry.
                string keyValue = "select ledetekst_" + JTLib.cStartData.LangSuffix
                            + " from t200obj_hier where kategori = '" + EscapeSqlText(s_cat) + "' and nivaa = '" + EscapeSqlText(s_level) + "'";
                DataSet ds = null;

                if (equipmentLevelHashTable.ContainsKey(keyValue))
                    ds = (DataSet)equipmentLevelHashTable[keyValue];
                else
                {
                    ds = new DataSet();
                    conn.GetDataSet(ref ds, "t200obj_hier", keyValue);
                    // The DataSet is stored right after it is fetched, so later calls with the
                    // same key skip the database even if the stored result has no rows.
                    equipmentLevelHashTable.Add(keyValue, ds);
                }

                // An empty string comes back when the level has no row, and also when the cached
                // set holds no table, because that case ends in the catch.
                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    retValue = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (JTDBConn.cDBException)
            {
            }
            catch (Exception)
            {
            }
            return retValue;
        }

        /// <summary>
        /// Returns the objtype of a category and level from t200obj_hier. Unlike EquipLevelPrompt
        /// it is not cached. A missing row or any error gives an empty string.
        /// </summary>
        public static string EquipLevelObjType(JTDBConn.cDBConn conn, string s_cat, string s_level)
        {
            string retValue = "";
            try
            {
                DataSet ds = new DataSet();
                conn.GetDataSet(ref ds, "t200obj_hier", "select objtype from t200obj_hier where kategori = '" + EscapeSqlText(s_cat)
                                    + "' and nivaa = '" + EscapeSqlText(s_level) + "'");

                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    retValue = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (JTDBConn.cDBException)
            {
            }
            catch (Exception)
            {
            }
            return retValue;
        }

        /// <summary>
        /// Lists the equipment names of every object linked to a work-order code, sorted by object
        /// id and joined with semicolons, e.g. two linked objects give "NameA;NameB". No link or
        /// any error gives an empty string.
        /// </summary>
        public static string AreasForWorkOrders(JTDBConn.cDBConn conn, string s_code)
        {
            string retValue = "";
            try
            {
                DataSet ds = new DataSet();
                conn.GetDataSet(ref ds, "kobl_arbordr_omr", "select objectid from kobl_arbordr_omr where agresso_arbordrenr = '"
                                    + EscapeSqlText(s_code) + "' order by 1");

                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    string nextstring;

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // EquipmentName runs one more query for each linked object, so the cost
                        // grows with the number of links.
                        nextstring = EquipmentName(conn, dr[0].ToString(), false, false);
                        if (retValue.Length > 0)
                        {
                            retValue = retValue + ";" + nextstring;
                        }
                        else
                        {
                            retValue = nextstring;
                        }
                    }
                }
            }
            catch (JTDBConn.cDBException)
            {
            }
            catch (Exception)
            {
            }
            return retValue;
        }

        /// <summary>
        /// Lists the consequences recorded for a damage-list id. Each one reads "ratio id -
        /// description - category code", with the highest ratio id first, joined by ", ". No rows
        /// or any error gives an empty string.
        /// </summary>
        public static string GetConseqForBuildingCondition(JTDBConn.cDBConn conn, string s_ftaid)
        {
            string retValue = "";
            try
            {
                DataSet ds = new DataSet();
                // The join keeps only consequences whose ratio id has a row in ftaconsratio, which
                // is where the description comes from.
                conn.GetDataSet(ref ds, "ftaconseq", "select k.ftaconsratio_id || ' - ' || r.description || ' - ' || k.ftaconscat_code from ftaconsratio r, ftaconseq k where r.ftaconsratio_id = k.ftaconsratio_id and k.ftadamlist_id = '"
                                    + EscapeSqlText(s_ftaid) + "' order by k.ftaconsratio_id desc");

                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    string nextstring;

                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        nextstring = dr[0].ToString();
                        if (retValue.Length > 0)
                        {
                            retValue = retValue + ", " + nextstring;
                        }
                        else
                        {
                            retValue = nextstring;
                        }
                    }
                }
            }
            catch (JTDBConn.cDBException)
            {
            }
            catch (Exception)
            {
            }
            return retValue;
        }

        /// <summary>
        /// Turns a raw value arg into display text selected by the format code. An SQL-prefixed
        /// code runs the ssql template, any other known code calls a lookup, and an unknown code
        /// returns arg unchanged. custarg carries extra key values for templates and condition ids
        /// for the TILST and TILS codes. A database exception anywhere here returns an empty
        /// string.
        /// </summary>
        public static string Format(JTDBConn.cDBConn activeconn, string format, object arg, object custarg, string ssql)
        {
            try
            {
                // A missing or unhealthy connection gives an empty result at once, through the
                // cDBException catch at the end, without trying any lookup.
                if (activeconn == null || activeconn.DBStatus() != "OK")
                {
                    throw new JTDBConn.cDBException("Cancel");
                }

                string dbError = "OK";

                // Every SQL-prefixed format is handled in this block and returns here, so no later
                // format check sees one. Errors inside are swallowed, leaving s_text empty.
                if (format.StartsWith("SQL"))
                {
                    string s_text = "";
                    try
                    {
                        if (ssql != null && ssql.Length > 0)
                        {
                            // Extra key placeholders are filled only when the template, in any
                            // letter case, holds p_pkfield1_p and custarg is not empty.
                            if (ssql.ToLower().Contains("p_pkfield1_p") && custarg.ToString().Length > 0)
                            {
                                // Put in additional parameters if any
                                string st = custarg.ToString();
                                int xi = st.IndexOf("->");
                                // custarg holds keys separated by "->". A string starting with
                                // "->" gives xi = 0, and then nothing is replaced.
                                if (xi > 0)
                                {
                                    bool xdone = false;
                                    string xst = st;
                                    int xci = 1;
                                    while (!xdone)
                                    {
                                        // Each pass fills p_pkfieldN_p with the next key and drops
                                        // it from xst. For "A->B->C": pass 1 puts A in field 1 and
                                        // leaves "B->C", pass 2 puts B in field 2 and leaves "C",
                                        // then the loop stops with xci = 3.
                                        string npkval = xst.Substring(0, xi);
                                        if (xst.Length > xi + 2)
                                        {
                                            xst = xst.Substring(xi + 2);
                                        }
                                        else
                                        {
                                            xdone = true;
                                        }
                                        ssql = ssql.Replace("p_pkfield" + xci.ToString() + "_p", EscapeSqlText(npkval));
                                        xi = xst.IndexOf("->");
                                        if (xi < 1)
                                        {
                                            xdone = true;
                                        }
                                        xci++;
                                    }
                                    // The key left after the last separator fills the next
                                    // numbered placeholder. In the "A->B->C" example, C goes into
                                    // p_pkfield3_p.
                                    if (xst.Length > 0)
                                    {
                                        ssql = ssql.Replace("p_pkfield" + xci.ToString() + "_p", EscapeSqlText(xst));
                                    }
                                }
                            }
                            // The same arg value fills all three general placeholders, so a
                            // template can use whichever name suits it.
                            string s_sql = ssql.Replace("p_kode_p", EscapeSqlText(arg.ToString()));
                            s_sql = s_sql.Replace("p_param_p", EscapeSqlText(arg.ToString()));
                            s_sql = s_sql.Replace("p_objectid_p", EscapeSqlText(arg.ToString()));
                            // Any "_lang" in the template becomes "_" plus the language suffix.
                            // With suffix en, navn_lang reads navn_en. The rule also applies to
                            // any other text holding _lang.
                            s_sql = s_sql.Replace("_lang", "_" + JTLib.cStartData.LangSuffix);
                            // Only the exact code SQL returns the text as read. SQL codes not
                            // matched by this check or the SQL_DATE and SQL_DEC checks below leave
                            // s_text empty.
                            if (format == "SQL")
                            {
                                dbError = activeconn.GetText(s_sql, ref s_text);
                            }
                            else if (format.StartsWith("SQL_DATE"))
                            {
                                try
                                {
                                    string s_datetext = "";
                                    dbError = activeconn.GetText(s_sql, ref s_datetext);
                                    s_text = s_datetext;
                                    // s_text first takes the raw text, so when it is not a date
                                    // the conversion throws, the catch keeps the raw text, and the
                                    // raw text is shown.
                                    s_text = Convert.ToDateTime(s_datetext).ToShortDateString();
                                }
                                catch
                                {
                                    // Nothing
                                }
                            }
                            else if (format.StartsWith("SQL_DEC"))
                            {
                                DataSet ds = new DataSet();
                                dbError = activeconn.GetDataSet(ref ds, "valuetable", s_sql);
                                if (ds.Tables["valuetable"] != null && ds.Tables["valuetable"].Rows.Count > 0)
                                {
                                    if (ds.Tables["valuetable"].Rows[0][0].ToString().Length > 0)
                                    {
                                        // SQL_DEC1 gives one decimal, SQL_DEC3 three, and any
                                        // other SQL_DEC code two. For example, 3.14159 under
                                        // SQL_DEC shows as 3.14.
                                        string formatStr = "0.00";
                                        if (format == "SQL_DEC1")
                                        {
                                            formatStr = "0.0";
                                        }
                                        else if (format == "SQL_DEC3")
                                        {
                                            formatStr = "0.000";
                                        }
                                        s_text = Convert.ToDouble(ds.Tables["valuetable"].Rows[0][0]).ToString(formatStr);
                                    }
                                }

                            }
                        }
                    }
                    catch
                    {
                        // Feil i spørring
                    }
                    // A query can return the text NOTVALID to ask for an empty display.
                    if (s_text == "NOTVALID") return "";
                    return s_text;
                }
                // From here on, codes are compared one at a time and the first match returns. An
                // earlier exact match can therefore hide a later prefix rule.
                if (format == "CONSEQ_FTA")
                {
                    return GetConseqForBuildingCondition(activeconn, arg.ToString());
                }
                if (format == "EQUIPNAME")
                {
                    return EquipmentName(activeconn, arg.ToString());
                }
                // Unlike OBJ_NAVN below, this names jobs with JobName's extra true argument and
                // adds no type label.
                if (format == "OBJ_NAVN_F")
                {
                    string tableName = cObject.GetObjectTable(activeconn, arg.ToString());
                    // Any table name that contains utstyr counts as equipment. Only the job and
                    // defect tables are matched exactly.
                    if (tableName.IndexOf("utstyr") > -1)
                    {
                        return EquipmentName(activeconn, arg.ToString(), false);
                    }
                    else if (tableName == "t24jobb_historikk")
                    {
                        return JobName(activeconn, arg.ToString(), true);
                    }
                    else if (tableName == "t119feil")
                    {
                        return DefectName(activeconn, arg.ToString());
                    }
                    else
                    {
                        // An id of "0" or an empty id means no object and gives an empty string.
                        // Any other id whose table is not recognized gives the marker
                        // NOTVALIDOBJECT.
                        if (arg.ToString().Length > 0 && arg.ToString() != "0")
                        {
                            return "NOTVALIDOBJECT";
                        }
                        else
                        {
                            return "";
                        }
                    }
                }
                if (format == "PARKOBJN")
                {
                    return ParkObjectName(activeconn, arg.ToString());
                }
				// PARKOBJN and PARKOBJNJS must come before the general PARK prefix rule further
				// down, or that rule would catch them first.
				if (format == "PARKOBJNJS")
                {
					return ParkObjectNameJS(activeconn, arg.ToString());
                }
                if (format == "EQUIPNAMEF")
                {
                    return EquipmentName(activeconn, arg.ToString(), false);
                }
                if (format == "GETSTATUS")
                {
                    return JobStatus(activeconn, arg.ToString());
                }
                // As the trailing comment says, system statuses are stored under a SYS prefix. For
                // example, arg P looks up the status SYSP.
                if (format == "GETSTATUSS") // system status = SYS + status
                {
                    return JobStatus(activeconn, "SYS" + arg.ToString());
                }
                // Both codes resolve a typed-in code to an object. JTFROMCODE passes true to
                // GetDravoRiaObjidFromText, EQFROMCODE passes false, and each has its own "not
                // found" message key.
                if (format == "EQFROMCODE" || format == "JTFROMCODE")
                {
                    if (arg.ToString().Length > 0)
                    {
                        string objType = "";
                        // objType comes back through the out parameter and picks the naming lookup
                        // below: JS for a job specification, J for a job, anything else for
                        // equipment.
                        string objid = GetDravoRiaObjidFromText(activeconn, arg.ToString(), format == "JTFROMCODE", out objType);
                        if (objid.Length == 0)
                        {
                            return JTLib.cJTApplicationText.GetUserMessage(format == "JTFROMCODE" ? "JTCODENOTEXISTS" : "EQUIPNOTEXISTS");
                        }
                        else
                        {
                            if (objType == "JS")
                            {
                                return JobSpecName(activeconn, objid, true);
                            }
                            else if (objType == "J")
                            {
                                return JobName(activeconn, objid, true);
                            }
                            else
                            {
                                return EquipmentName(activeconn, objid, false);
                            }
                        }
                    }
                    else
                    {
                        return "";
                    }
                }
                if (format == "EQFROMJS")
                {
                    return EquipmentName(activeconn, arg.ToString(), false);
                }
                if (format == "STDSKJKODE")
                {
                    return SkjotselCode(activeconn, arg.ToString());
                }
                if (format == "KVSKJKAT")
                {
                    return cKvittSkjema.KvittSkjemaNavn(activeconn, arg.ToString());
                }
                // The numeric result is always shown with two decimals, and so is the UTSLEVETID
                // result below. For example, 12.5 shows as 12.50.
                if (format == "ANLLEVETID")
                {
                    return AreaAnlLevetid(activeconn, arg.ToString()).ToString("0.00");
                }
                if (format == "UTSLEVETID")
                {
                    return EquipAnlLevetid(activeconn, arg.ToString()).ToString("0.00");
                }
                if (format == "EQUIPNAMEFN")
                {
                    return EquipmentNameFull(activeconn, arg.ToString());
                }
                if (format == "UTEANLJS")
                {
                    return UteAnleggNameFromUts(activeconn, arg.ToString());
                }
                if (format == "UTEOBJNAME")
                {
                    return UteObjectNameFromObjid(activeconn, arg.ToString());
                }
                if (format == "MASTERBNAVN")
                {
                    return MasterbNameFromObjid(activeconn, arg.ToString());
                }
                if (format == "UTEOBJJS")
                {
                    return UteObjectNameFromHist(activeconn, arg.ToString());
                }
                if (format == "UTEOBJJSU")
                {
                    return UteObjectNameFromHistUts(activeconn, arg.ToString());
                }
                if (format == "DEFSTATUS")
                {
                    return DefectStatus(activeconn, arg.ToString());
                }
                if (format == "JS_NAME")
                {
                    return JobSpecName(activeconn, arg.ToString());
                }
                if (format == "PRKDET_AM")
                {
                    return cISYECommonSQL.GetParkDetAmount(activeconn, arg.ToString());
                }
                if (format == "PRKDET_ENH")
                {
                    return cISYECommonSQL.GetParkDetUnit(activeconn, arg.ToString());
                }
                if (format == "AREANAME")
                {
                    return GetAreaName(activeconn, arg.ToString());
                }
                if (format == "DOK_STATUS")
                {
                    return cDocument.DocumentStatus(arg.ToString());
                }
                if (format == "RCM_VALG")
                {
                    return cAnalysis.MaintenanceChosenFrom(arg.ToString());
                }
                if (format == "RCM_EQUIP")
                {
                    return cAnalysis.EquipNameAnalysis(activeconn, arg.ToString());
                }
                if (format == "RCM_OBJECT")
                {
                    return cAnalysis.AnalysisObjectName(activeconn, arg.ToString(), null);
                }
                if (format == "GETWEEK")
                {
                    int AW = 0;
                    try
                    {
                        // The week number uses the current culture's calendar with the week rule
                        // and first weekday from start data. If arg cannot be read as a date, AW
                        // stays 0 and "0" is shown.
                        AW = CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(Convert.ToDateTime(arg), JTLib.cStartData.CalendarWeekRule, JTLib.cStartData.DayOfWeek);
                    }
                    catch
                    {
                        // Take care of errors in week number calculations
                    }
                    return AW.ToString();
                }
                if (format == "RCM_FUNK")
                {
                    return cAnalysis.FunctionAnalysis(activeconn, arg.ToString(), null, null);
                }
                if (format == "RCM_FUFE")
                {
                    return cAnalysis.FunctionDefectAnalysis(activeconn, arg.ToString(), null, null);
                }
                if (format == "RCM_FMOD")
                {
                    return cAnalysis.DefectmodeAnalysis(activeconn, arg.ToString(), null, null);
                }
                if (format == "RCM_FAAR")
                {
                    return cAnalysis.DefectCauseAnalysis(activeconn, arg.ToString(), null, null);
                }
                if (format == "MAINACT")
                {
                    return cAnalysis.Analysiscode(activeconn, null, null, "VEDLTILT", arg.ToString());
                }
                if (format == "BOSTATUS")
                {
                    return BestOrderStatus(activeconn, arg.ToString(), "BESTORDER");
                }
                if (format == "ANMSTATUS")
                {
                    return BestOrderStatus(activeconn, arg.ToString(), "ANMODN");
                }
                if (format == "BEHOV_NAVN")
                {
                    return cRequirement.BehovsMeldName(activeconn, arg.ToString());
                }
                if (format == "DEFECTNAME")
                {
                    return DefectName(activeconn, arg.ToString());
                }
                if (format == "CONDDEFECT")
                {
                    if (arg.ToString().Length > 0)
                    {
                        return JTLib.cJTApplicationText.GetUserMessage("RELDEFECT") + ": " + DefectName(activeconn, arg.ToString());
                    }
                    else
                    {
                        return "";
                    }
                }
                if (format == "TILST_EQN")
                {
                    return cCondition.GetLocation(activeconn, arg.ToString());
                }
                #region Order methods
                if (format == "BEST_ART")
                {
                    return cArticle.ArticleInOrderName(activeconn, arg.ToString());
                }
                if (format == "ORD_LEVNAV")
                {
                    return SupplierNameFromCode(activeconn, arg.ToString());
                }
                if (format == "ORD_LEVFAX")
                {
                    return SupplierFaxFromCode(activeconn, arg.ToString());
                }
                if (format == "ORD_LEVREF")
                {
                    return SupplierRefPersonFromCode(activeconn, arg.ToString());
                }
                // Any code containing ORD_ISSUE, at any position, shows today's date in short
                // format. arg is ignored.
                if (format.IndexOf("ORD_ISSUE") > -1)
                {
                    DateTime dt = System.DateTime.Today;

                    dt = dt.Date;
                    return dt.ToShortDateString();
                }
                if (format == "ORDFROMPER")
                {
                    return JTUserName(activeconn, arg.ToString());
                }
                if (format == "ORDFROMTIT")
                {
                    return JTUserTitle(activeconn, arg.ToString());
                }
                if (format == "ORDFROMTLF")
                {
                    return JTStoreSuppTlf(activeconn, arg.ToString());
                }
                if (format == "ORDFROMFAX")
                {
                    return JTStoreSuppFax(activeconn, arg.ToString());
                }
                if (format == "ORDFROMEMA")
                {
                    return JTStoreSuppEMail(activeconn, arg.ToString());
                }
                if (format == "ORDFROMA1")
                {
                    return JTStoreSuppAddress1(activeconn, arg.ToString());
                }
                if (format == "ORDFROMA2")
                {
                    return JTStoreSuppAddress2(activeconn, arg.ToString());
                }
                if (format == "ORDFROMA3")
                {
                    return JTStoreSuppAddress3(activeconn, arg.ToString());
                }
                if (format == "ORDFROMA4")
                {
                    return JTStoreSuppAddress4(activeconn, arg.ToString());
                }
                // The character right after the nine-letter prefix is passed on as the address
                // selector. For example, ORDFAKADR2 passes "2", and ORDLEVADR below works the same
                // way. arg is ignored.
                if (format.IndexOf("ORDFAKADR") == 0)
                {
                    return JTCustFakAddress(activeconn, format.Substring(9, 1));
                }
                if (format.IndexOf("ORDLEVADR") == 0)
                {
                    return JTCustLevAddress(activeconn, format.Substring(9, 1));
                }
                #endregion
                if (format == "KOBL_OMR")
                {
                    return AreasForWorkOrders(activeconn, arg.ToString());
                }
                // OBJ_NAVN_S adds the type label and " - " before the name, such as the MWorkOrder
                // text for a job. OBJ_NAVN gives the bare name. The unknown-table rules match
                // OBJ_NAVN_F.
                if (format == "OBJ_NAVN" || format == "OBJ_NAVN_S")
                {
                    string tableName = cObject.GetObjectTable(activeconn, arg.ToString());
                    string ret = "";
                    if (tableName.IndexOf("utstyr") > -1)
                    {
                        ret = EquipmentName(activeconn, arg.ToString(), false);
                        if (format == "OBJ_NAVN_S")
                        {
                            ret = JTLib.cJTApplicationText.GetUserMessage("MEquipment") + " - " + ret;
                        }
                    }
                    else if (tableName == "t24jobb_historikk")
                    {
                        ret = JobName(activeconn, arg.ToString());
                        if (format == "OBJ_NAVN_S")
                        {
                            ret = JTLib.cJTApplicationText.GetUserMessage("MWorkOrder") + " - " + ret;
                        }
                    }
                    else if (tableName == "t119feil")
                    {
                        ret = DefectName(activeconn, arg.ToString());
                        if (format == "OBJ_NAVN_S")
                        {
                            ret = JTLib.cJTApplicationText.GetUserMessage("GetDEFECT") + " - " + ret;
                        }
                    }
                    else
                    {
                        if (arg.ToString().Length > 0 && arg.ToString() != "0")
                        {
                            ret = "NOTVALIDOBJECT";
                        }
                        else
                        {
                            ret = "";
                        }
                    }
                    return ret;
                }
                if (format == "BEST_STORE")
                {
                    return GetStoreName(activeconn, arg.ToString());
                }
                if (format == "ARTNAME")
                {
                    return GetArticleName(activeconn, arg.ToString());
                }
                if (format == "OBJCODE")
                {
                    return GetObjectCodeName(activeconn, arg.ToString()).ToString();
                }
                if (format == "PROSJNAME")
                {
                    return arg.ToString() + " - " + FDVSQL.cProject.GetProjectName(activeconn, arg.ToString());
                }
                if (format == "PCATNAME")
                {
                    return GetResourceName(activeconn, "P", arg.ToString());
                }
                if (format == "TOOLNAMEF")
                {
                    return GetToolNameFull(activeconn, arg.ToString());
                }
                // An empty arg, a null arg or "0" reads as not saved and shows the NO text. Any
                // other value shows YES.
                if (format == "DBSAVED")
                {
                    if (arg == null || arg.ToString() == "" || arg.ToString() == "0")
                    {
                        return JTLib.cJTApplicationText.GetUserMessage("NO");
                    }
                    else
                    {
                        return JTLib.cJTApplicationText.GetUserMessage("YES");
                    }
                }
                // TILST_AVL and the three TILS codes below need the condition id in custarg.
                // Without it they show arg as is. TILS_OVRE, TILS_NEDRE and TILS_SISTE pass an
                // empty value and select the value with O, N or S.
                if (format == "TILST_AVL")
                {
                    if (custarg != null)
                    {
                        return cCondition.GetValueText(activeconn, custarg.ToString(), arg.ToString(), null, "");
                    }
                    else
                    {
                        return arg.ToString();
                    }
                }
                if (format == "TILS_OVRE")
                {
                    if (custarg != null)
                    {
                        return cCondition.GetValueText(activeconn, custarg.ToString(), "", null, "O");
                    }
                    else
                    {
                        return arg.ToString();
                    }
                }
                if (format == "TILS_NEDRE")
                {
                    if (custarg != null)
                    {
                        return cCondition.GetValueText(activeconn, custarg.ToString(), "", null, "N");
                    }
                    else
                    {
                        return arg.ToString();
                    }
                }
                if (format == "TILS_SISTE")
                {
                    if (custarg != null)
                    {
                        return cCondition.GetValueText(activeconn, custarg.ToString(), "", null, "S");
                    }
                    else
                    {
                        return arg.ToString();
                    }
                }
                // Every remaining code starting with PARK goes to the park-object lookup, which
                // gets the code itself to pick what to return.
                if (format.StartsWith("PARK"))
                {
                    return cParkObject.GetParkObjectName(activeconn, arg.ToString(), format);
                }
                if (format == "TILSTPAR")
                {
                    return cCondition.GetCondName(activeconn, arg.ToString(), false, null);
                }
                if (format == "KONSPAR")
                {
                    return cCondition.GetCondParamName(activeconn, arg.ToString());
                }
                if (format == "SKJNAVN")
                {
                    return cKvittSkjema.KvittSkjemaNavn(activeconn, arg.ToString());
                }
                if (format == "TILSTENH")
                {
                    return cCondition.GetUnit(activeconn, arg.ToString());
                }
                if (format == "COUNTERNAME")
                {
                    return cCondition.GetCondName(activeconn, arg.ToString(), false, null);
                }
                if (format == "JOBSTATUS")
                {
                    return JobStatus(activeconn, arg.ToString());
                }
                if (format == "JOBBTYPE")
                {
                    return JTLib.cFunctions.WorkOrderControlType(activeconn, arg.ToString());
                }
                if (format == "JSTYPE")
                {
                    return JTLib.cFunctions.WorkOrderSpecControlType(activeconn, arg.ToString());
                }
                if (format == "ANTUTFJS")
                {
                    return JTLib.cFunctions.WorkOrderSpecNoofEx(activeconn, arg.ToString());
                }
                // ld starts as the current time, but only a successful lookup's date is shown. A
                // failed lookup gives an empty string, and NEXTDUEJS below works the same way.
                if (format == "LASTEXECJS")
                {
                    DateTime ld = System.DateTime.Now;
                    if (cJobSpes.GetLastExecutedDateForJS(activeconn, arg.ToString(), ref ld))
                    {
                        return ld.ToShortDateString();
                    }
                    else
                    {
                        return "";
                    }
                }
                if (format == "NEXTDUEJS")
                {
                    DateTime ld = System.DateTime.Now;
                    if (cJobSpes.GetNextDueDateForJS(activeconn, arg.ToString(), ref ld))
                    {
                        return ld.ToShortDateString();
                    }
                    else
                    {
                        return "";
                    }
                }
                if (format == "JOBCAT")
                {
                    return JTLib.cFunctions.JobCategory(activeconn, arg.ToString());
                }
                // RECURINFO always shows the fixed text Ingen, and INT_EXCEP below always shows
                // All, whatever arg holds.
                if (format == "RECURINFO")
                {
                    return "Ingen";
                }
                if (format == "USERNAME")
                {
                    return GetJTUserName(activeconn, arg.ToString());
                }
                if (format == "RELTYPE")
                {
                    return JTLib.cFunctions.ObjectRelationType(arg.ToString());
                }
                if (format == "RELTYPE")
                {
                    return JTLib.cFunctions.ObjectRelationType(arg.ToString());
                }
                if (format == "ARSAK")
                {
                    return GetCause(activeconn, arg.ToString());
                }
                if (format == "PERSNAVN")
                {
                    return GetPersonName(activeconn, arg.ToString(), "INTERN").ToString();
                }
                if (format == "INT_EXCEP")
                {
                    return "All";
                }
                // Priorities 1, 2 and 3 map to the high, medium and low texts. Any other value is
                // shown unchanged.
                if (format == "PRIORITET")
                {
                    if (arg.ToString() == "1")
                    {
                        return JTLib.cJTApplicationText.GetUserMessage("PRIHIGH");
                    }
                    else if (arg.ToString() == "2")
                    {
                        return JTLib.cJTApplicationText.GetUserMessage("PRIMED");
                    }
                    else if (arg.ToString() == "3")
                    {
                        return JTLib.cJTApplicationText.GetUserMessage("PRILOW");
                    }
                    else
                    {
                        return arg.ToString();
                    }
                }
                // An unknown format code shows the raw value unchanged.
                return arg.ToString();
            }
            catch (JTDBConn.cDBException)
            {
                // Only database exceptions are turned into an empty string here. Exceptions of
                // other types go to the caller.
                return "";
            }
        }

        /// <summary>
        /// Counts the t100jobbplan rows that match the object's external equipment code path and
        /// returns the count as text. It returns "0" when the id starts with "-", when no path is
        /// found, or on any error.
        /// </summary>
        public static string NoofActiveWorkOrders(JTDBConn.cDBConn conn, string s_objid)
        {
            string retValue = "0";

            string dbError = "OK";
            try
            {
                // An id starting with "-" is treated as no object, so "0" is returned without a
                // query.
                if (s_objid.StartsWith("-"))
                {
                    // No object ??
                }
                else
                {
                    cJTTekOkData utData = new cJTTekOkData();

                    ArrayList arr = new ArrayList();

                    string s_where = "";
                    string s_odd = "";

                    // arr comes back ordered from the deepest level to the top, so the last entry
                    // maps to k1.
                    dbError = cExternalData.GetExternalEquipmentCode(utData, s_objid, ref arr);
                    if (arr.Count > 0)
                    {
                        // ii counts down from arr.Count - 1, so entry i goes to column k(ii+1).
                        // For [X,Y,Z] this gives k3 = 'X', k2 = 'Y', k1 = 'Z'.
                        int ii = arr.Count - 1;
                        for (int i = 0; i < arr.Count; i++)
                        {
                            if (ii < 10)
                            {
                                s_where = s_where + " and k" + (ii + 1).ToString() + " = '" + EscapeSqlText(((cExternalData.ExternalCodes)arr[i]).code) + "'";
                            }
                            else
                            {
                                // Entries beyond the ten k columns are joined in reverse into a
                                // prefix for utstyr_n. With twelve entries this gives code1
                                // followed by code0.
                                s_odd = ((cExternalData.ExternalCodes)arr[i]).code + s_odd;
                            }
                            ii--;
                        }
                        if (s_where.Length > 1)
                        {
                            // Substring(5) drops the leading " and " so the text can follow
                            // "where" directly.
                            s_where = s_where.Substring(5);
                            if (s_odd.Length > 0)
                            {
                                s_where = s_where + " and utstyr_n like '" + EscapeSqlText(s_odd) + "%'";
                            }
                        }
                    }
                    utData.Dispose();

                    // With no path conditions the count query is skipped and "0" stays, so it
                    // never counts the whole plan table.
                    if (s_where.Length > 0)
                    {
                        int i_no = 0;
                        string sSql = "select count(*) from t100jobbplan where " + s_where;
                        dbError = conn.GetInteger(sSql, ref i_no);
                        if (dbError != "OK") throw new JTDBConn.cDBException(dbError);
                        // A count of 0 leaves the default "0", which is the same text.
                        if (i_no > 0)
                        {
                            retValue = i_no.ToString();
                        }
                    }
                }
            }
            catch (JTDBConn.cDBException)
            {
                // no data found
            }
            catch (Exception)
            {
                // mask all errors
            }

            return retValue;
        }

        /// <summary>
        /// Reads anl_levetid of the ancestor of an object that sits at level NoOfEquipLevels - 5 of
        /// its equipment path. It returns 0 when no row matches or on any error.
        /// </summary>
        public static double AreaAnlLevetid(JTDBConn.cDBConn conn, string s_objid)
        {
            double l_levetid = 0;
            string dbError = "OK";
            try
            {
                string s_anncat = "";

                // GetEquipmentPath returns the object's path levels as a table keyed k1, k2 and so
                // on. Only those keys are used here.
                Hashtable hsh_values = GetEquipmentPath(conn, s_objid, ref s_anncat);

                string s_where = "";
                // Only the top NoOfEquipLevels - 5 levels identify the ancestor. With 8 levels,
                // m_levnum is 3, so k1 to k3 are matched.
                int m_levnum = (JTLib.cStartData.NoOfEquipLevels - 5);
                for (int i = 1; i <= m_levnum; i++)
                {
                    if (hsh_values.ContainsKey("k" + i.ToString()))
                    {
                        if (s_where.Length == 0)
                        {
                            s_where = "k" + i.ToString() + " = '" + EscapeSqlText(hsh_values["k" + i.ToString()].ToString()) + "'";
                        }
                        else
                        {
                            s_where = s_where + " and k" + i.ToString() + " = '" + EscapeSqlText(hsh_values["k" + i.ToString()].ToString()) + "'";
                        }
                    }
                    else
                    {
                        // A level missing from the path must be "." in the ancestor row. For
                        // example, path k1=A and k2=B with m_levnum 3 gives "k1 = 'A' and k2 = 'B'
                        // and k3 = '.'".
                        if (s_where.Length == 0)
                        {
                            s_where = "k" + i.ToString() + " = '.'";
                        }
                        else
                        {
                            s_where = s_where + " and k" + i.ToString() + " = '.'";
                        }
                    }
                }
                if (s_where.Length > 0)
                {
                    // Requiring nivaa equal to m_levnum keeps deeper rows that share the same top
                    // levels out of the result.
                    s_where = s_where + " and nivaa = " + m_levnum.ToString();
                }

                DataSet ds = new DataSet();
                dbError = conn.GetDataSet(ref ds, "utstyr", "select anl_levetid from utstyr where " + s_where);
                if (dbError != "OK") throw new JTDBConn.cDBException(dbError);

                if (ds.Tables[0].Rows.Count > 0)
                {
                    l_levetid = Convert.ToDouble(ds.Tables[0].Rows[0][0]);
                }
            }
            catch (JTDBConn.cDBException)
            {
                // no data found
            }
            catch (Exception)
            {
            }

            return l_levetid;
        }
    }
}
