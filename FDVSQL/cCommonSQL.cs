/*
 * Static lookups that run SQL through a DatabaseHandler and turn the rows into display text,
 * numeric ids or lists of nodes. Most methods build a query and call GetDataSet, which reports
 * failure as a status string other than "OK". They then read the first cell of the first table.
 * Errors are caught inside each method and either shown through cUserMessage or swallowed, so
 * callers get a default such as "", 0 or an empty list. Format is the central dispatcher: it maps
 * a format code and a raw value to one of these lookups, or fills in and runs a caller-supplied
 * SQL template. EquipLevelPrompt keeps a static cache that lasts across calls.
 */
using System;
using FDVLib;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;
using FDVSQL.Objektklasser;
using System.Data;
using System.Collections;
using System.Windows.Forms;

namespace FDVSQL
{
    public partial class cCommonSQL
    {
        /// <summary>
        /// Cache shared by every call to EquipLevelPrompt. The key is the full query text and the
        /// value is the DataSet it returned. It is created on first use, and no shown method
        /// removes entries, so one entry serves for the life of the process.
        /// </summary>
        private static Hashtable equipmentLevelHashTable;

        /// <summary>
        /// Every other member shown is static, so an instance holds no state.
        /// </summary>
        public cCommonSQL()
        {
        }

        /// <summary>
        /// Returns today's planned jobs for the current user, each wrapped in a cNodeType. It
        /// returns an empty list both when nothing matches and on any error, but only the no-rows
        /// case shows a message.
        /// </summary>
        public static ArrayList MyWorkOrdersToDay(DatabaseHandler conn)
        {

            string s_status;
            s_status = "OK";
            ArrayList ar = new ArrayList();
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                // The filter takes rows with systemstatus 'P' whose plan_dato, passed through
                // isyDBC.isyDateToInt, equals isyDBC.isyDateToIntNow(), and whose ansv_utf equals
                // cStartData.MyName. It is appended to cJob.JobSelect, so that select must end
                // where a where clause can follow.
                s_status = conn.GetDataSet(ds, "t24jobb_historikk",
                    cJob.JobSelect + " where systemstatus = 'P' and " +
                    isyDBC.isyDateToInt("plan_dato") + " = " + isyDBC.isyDateToIntNow() +
                    " and ansv_utf = '" + cStartData.MyName + "'");
                // GetDataSet does not throw on failure; it returns a status text. Raising
                // DatabaseException here sends control to the catch blocks, which empty the list.
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                if (ds.Tables["t24jobb_historikk"].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables["t24jobb_historikk"].Rows)
                    {
                        // Each node gets the connection, its row and the table name, so it can
                        // resolve further data on its own.
                        ar.Add(new cNodeType(conn, dr, "t24jobb_historikk"));
                    }

                }
                else
                {
                    // The message only appears when the query succeeded with zero rows; errors
                    // stay silent.
                    cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("NOWORKORDERSTODAY"), cStartData.JTAppMainName);
                }
            }
            catch (DatabaseException)
            {
                // Clearing discards any nodes added before the failure, so callers get either the
                // whole result or nothing.
                ar.Clear();
            }
            catch (System.Exception)
            {
                ar.Clear();
            }
            return ar;
        }
        /// <summary>
        /// Looks up the sortering value in reslabels for a category and label. It returns 0 unless
        /// exactly one row matches: no row, two duplicate rows and any error all give 0. Errors are
        /// shown to the user first.
        /// </summary>
        public static int LabelID(DatabaseHandler conn, string s_restype, string s_code)
        {
            int i_returnLabelId = 0;
            string s_status;
            s_status = "OK";
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                s_status = conn.GetDataSet(ds,
                    "reslabels",
                    "select sortering from reslabels where kategori = '" +
                    s_restype +
                    "' and label = '" + s_code + "'");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                // Count == 1 rather than > 0, so ambiguous duplicates are treated as not found.
                if (ds.Tables[0].Rows.Count == 1)
                {
                    // A NULL sortering becomes "" through ToString, and Convert.ToInt32("") throws
                    // a FormatException. The general catch shows that message and the method
                    // returns 0.
                    i_returnLabelId = Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString());
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (System.Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            return i_returnLabelId;
        }
        /// <summary>
        /// Same pattern as LabelID, but it reads sortering from resstatuses, matching on category
        /// and status. It returns 0 when the match is not exactly one row or when the lookup fails.
        /// </summary>
        public static int StatusID(DatabaseHandler conn, string s_restype, string s_code)
        {
            int i_returnStatusId = 0;
            string s_status;
            s_status = "OK";
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                s_status = conn.GetDataSet(ds,
                    "resstatuses",
                    "select sortering from resstatuses where kategori = '" +
                    s_restype +
                    "' and status = '" + s_code + "'");
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                if (ds.Tables[0].Rows.Count == 1)
                {
                    i_returnStatusId = Convert.ToInt32(ds.Tables[0].Rows[0][0].ToString());
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (System.Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            return i_returnStatusId;
        }

        /// <summary>
        /// Resolves the display name of a related object from the prefix of the relation type. The
        /// first prefix that matches decides the lookup; an unknown prefix gives "". s_reltype must
        /// not be null, because StartsWith on null throws and nothing here catches it.
        /// </summary>
        public static string ObjectRelationObject(DatabaseHandler activeconn, string s_obj, string s_reltype)
        {
            string s_return = "";
            if (s_reltype.StartsWith("DEF_"))
            {
                return FDVSQL.cCommonSQL.DefectName(activeconn, s_obj);
            }
            else if (s_reltype.StartsWith("ANA_"))
            {
                return FDVSQL.cCommonSQL.AnalyseNavn(activeconn, s_obj);
            }
            else if (s_reltype.StartsWith("LEV_"))
            {
                return FDVSQL.cCommonSQL.SupplierNameFromObjectID(activeconn, s_obj).ToString();
            }
            else if (s_reltype.StartsWith("PROSJ_"))
            {
                return cProject.GetProjectNameFromObjectID(activeconn, s_obj);
            }
            else if (s_reltype.StartsWith("PERS_"))
            {
                return FDVSQL.cCommonSQL.GetPersonNameFromObjectID(activeconn, s_obj).ToString();
            }
            else if (s_reltype.StartsWith("INITIATIVE_"))
            {
                // The INITIATIVE_ and PROCUREMENT_ branches query through HelpClasses.GetDBText
                // rather than activeconn. They insert s_obj without quotes, so it has to be a
                // numeric id.
                return FDVLib.HelpClasses.GetDBText("select name from initiative where initiative_id = " + s_obj).ToString();
            }
            else if (s_reltype.StartsWith("PROCUREMENT_"))
            {
                return FDVLib.HelpClasses.GetDBText("select name from procurement where procurement_id = " + s_obj).ToString();
            }


            return s_return;
        }

        /// <summary>
        /// Only relation types starting with ANM_ are resolved, through OrderName on the given
        /// code; every other prefix gives "".
        /// </summary>
        public static string ObjectRelationObjectText(DatabaseHandler activeconn, string s_kode, string s_reltype)
        {
            string s_return = "";
            if (s_reltype.StartsWith("ANM_"))
            {
                return FDVSQL.cCommonSQL.OrderName(activeconn, s_kode);
            }
            return s_return;
        }

        /// <summary>
        /// Builds an RTF fragment for controls whose ControlValidateType is JS_REPFORF and returns
        /// "" for every other control. The fragment holds the CONTRTYPE label in bold, a tab, and
        /// the control-type text for the styringstype of the first t29jobb_spesifikasjon row.
        /// </summary>
        public static string CreateRTFDisplayText(DatabaseHandler conn, ref System.Data.DataSet ds, cControl ctl_tag)
        {
            if (ctl_tag.ControlValidateType == "JS_REPFORF")
            {
                string s_return = "";
                // If the table is missing from the DataSet or has no rows, the result is "" even
                // for JS_REPFORF.
                if (ds.Tables["t29jobb_spesifikasjon"] != null && ds.Tables["t29jobb_spesifikasjon"].Rows.Count > 0)
                {
                    string s_styringstype = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["styringstype"].ToString();
                    string s_styringstypetext = cFunctions.JobControlType(s_styringstype);

                    s_return = "{\\rtf1\\pard{\\fs28 {\\b " + cJTApplicationText.GetUserMessage("CONTRTYPE") + "}:\\tab " + s_styringstypetext + "" +
                        "\\par";
                }
                return s_return;
            }
            return "";
        }

        /// <summary>
        /// Finds the deepest nivaa among category 'U' rows in utstyr that share the given object's
        /// filled key columns k1 to k10. For example, k1='A', k2='B' and the rest "" or "." give
        /// the filter " and k1 = 'A' and k2 = 'B'", and the result is the max nivaa under A/B. It
        /// returns 0 if the object is missing, has no filled keys, or nothing matches.
        /// </summary>
        public static int GetLowestChildLevel(DatabaseHandler conn, string s_objid)
        {
            string s_sql, s_status;
            string s_where = "";
            int i_ret = 0;
            s_status = "OK";
            try
            {
                //finn info om objektet
                System.Data.DataSet ds = new System.Data.DataSet();
                s_sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid = " + s_objid;

                s_status = conn.GetDataSet(ds,
                    "utstyr",
                    s_sql);
                if (s_status != "OK")
                {
                    throw new DatabaseException(s_status);
                }
                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    DataRow dr = ds.Tables["utstyr"].Rows[0];
                    // Runs i from 1 to 10 inclusive, one pass per key column k1..k10.
                    for (int i = 1; i < 11; i++)
                    {
                        // A "." counts the same as an empty value: that key position adds no
                        // condition.
                        if (dr["k" + i.ToString()].ToString() != "" &&
                            dr["k" + i.ToString()].ToString() != ".")
                        {
                            s_where = s_where + " and k" + i.ToString() + " = '" + dr["k" + i.ToString()].ToString() + "'";
                        }
                    }
                }
                // With no key values the filter would cover every category 'U' row, so the second
                // query is skipped and 0 is returned.
                if (s_where.Length > 0)
                {
                    //henter laveste nivå
                    s_sql = "select max(nivaa) from utstyr where kategori = 'U'" + s_where;
                    // The first result is cleared so that Tables[0] below refers to the max(nivaa)
                    // result and not to the object row read earlier.
                    ds.Tables.Clear();
                    s_status = conn.GetDataSet(ds,
                        "utstyr",
                        s_sql);
                    if (s_status != "OK")
                    {
                        throw new DatabaseException(s_status);
                    }
                    // MAX over no matching rows still returns one row holding NULL. Its ToString
                    // is "", so the length check keeps i_ret at 0 instead of converting an empty
                    // value.
                    if (ds.Tables[0].Rows.Count > 0 && ds.Tables[0].Rows[0][0].ToString().Length > 0)
                    {
                        i_ret = Convert.ToInt32(ds.Tables[0].Rows[0][0]);
                    }
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (System.Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            return i_ret;
        }



        /// <summary>
        /// Returns "code - description" for an entry of t228arbeidsordre, joined in SQL with ||.
        /// The description column is chosen by cStartData.LangSuffix. The status is not checked;
        /// any failure, or no match, gives "".
        /// </summary>
        public static string AgressoWOName(DatabaseHandler conn, string s_code)
        {
            string s_ret = "";
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                string s_status = conn.GetDataSet(ds, 
                    "t228arbeidsordre",
                    "select kode || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from t228arbeidsordre where kode = '" + s_code + "' order by 1");
                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    s_ret = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (DatabaseException)
            {
            }
            catch (System.Exception)
            {
            }
            return s_ret;
        }

        /// <summary>
        /// Returns the prompt text for a level of a category in t200obj_hier, in the current
        /// language. Results are cached in equipmentLevelHashTable, so each distinct category,
        /// level and language suffix queries the database once. Any error gives "".
        /// </summary>
        public static string EquipLevelPrompt(DatabaseHandler conn, string s_cat, string s_level)
        {
            string s_ret = "";
            try
            {
                if (equipmentLevelHashTable == null)
                {
                    equipmentLevelHashTable = new Hashtable();
                }
                // The query text doubles as the cache key. Because it includes LangSuffix,
                // category and level, a change in any of them gets its own entry. The GetDataSet
                // call below builds the same text again.
                string query = "select ledetekst_" + cStartData.LangSuffix + " from t200obj_hier where kategori = '" +
                    s_cat + "' and nivaa = " + s_level;
                System.Data.DataSet ds = null;
                // On a hit, the cached DataSet is reused as is, with no new query.
                if (equipmentLevelHashTable.ContainsKey(query))
                {
                    ds = (System.Data.DataSet)equipmentLevelHashTable[query];
                }
                else
                {
                    ds = new System.Data.DataSet();
                    string s_status = conn.GetDataSet(ds,
                        "t200obj_hier",
                        "select ledetekst_" + cStartData.LangSuffix + " from t200obj_hier where kategori = '" +
                        s_cat + "' and nivaa = " + s_level);
                    // The DataSet is stored whatever status GetDataSet returned. The ContainsKey
                    // check above keeps Hashtable.Add from meeting an existing key.
                    equipmentLevelHashTable.Add(query, ds);

                }
               
                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    s_ret = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (DatabaseException)
            {
            }
            catch (System.Exception)
            {
            }
            return s_ret;
        }
        /// <summary>
        /// Same lookup as EquipLevelPrompt, but it reads objtype and does not use the cache, so
        /// each call queries the database. Any error gives "".
        /// </summary>
        public static string EquipLevelObjType(DatabaseHandler conn, string s_cat, string s_level)
        {
            string s_ret = "";
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                string s_status = conn.GetDataSet(ds,
                    "t200obj_hier",
                    "select objtype from t200obj_hier where kategori = '" +
                    s_cat + "' and nivaa = " + s_level);
                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    s_ret = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (DatabaseException)
            {
            }
            catch (System.Exception)
            {
            }
            return s_ret;
        }

        /// <summary>
        /// Joins with ";" the equipment names of every objectid linked to a work order code in
        /// kobl_arbordr_omr, in objectid order. For example, ids 10 and 12 give "Name10;Name12". If
        /// a name lookup throws partway through, the names joined so far are returned.
        /// </summary>
        public static string AreasForWorkOrders(DatabaseHandler conn, string s_code)
        {
            string s_ret = "";
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                string s_status = conn.GetDataSet(ds,
                    "kobl_arbordr_omr",
                    "select objectid from kobl_arbordr_omr where agresso_arbordrenr = '" + s_code + "' order by 1");
                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // EquipmentName is called with both flags false.
                        string s_navn = EquipmentName(conn, dr[0].ToString(), false, false);
                        // The separator goes only between names, so a single match gives just its
                        // name and no match gives "".
                        if (s_ret.Length > 0) s_ret = s_ret + ";" + s_navn; else s_ret = s_navn;
                    }
                    
                }
            }
            catch (DatabaseException)
            {
            }
            catch (System.Exception)
            {
            }
            return s_ret;
        }

        /// <summary>
        /// Lists the consequences of a damage-list entry, one "ratio id - description - category
        /// code" per row, joined with ", " and ordered by ratio id descending. For example, rows
        /// with ratios 3 and 1 give "3 - X - A, 1 - Y - B". s_ftaid is inserted without quotes, so
        /// it must be numeric. Errors give "".
        /// </summary>
        public static string GetConseqForBuildingCondition(DatabaseHandler conn, string s_ftaid)
        {
            string s_ret = "";
            try
            {
                System.Data.DataSet ds = new System.Data.DataSet();
                string s_status = conn.GetDataSet(ds,
                    "ftaconseq",
                    "select k.ftaconsratio_id || ' - ' || r.description || ' - ' || k.ftaconscat_code from ftaconsratio r, ftaconseq k where r.ftaconsratio_id = k.ftaconsratio_id and k.ftadamlist_id = " + 
                    s_ftaid + " order by k.ftaconsratio_id desc");
                if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        string s_navn = dr[0].ToString();
                        if (s_ret.Length > 0) s_ret = s_ret + ", " + s_navn; else s_ret = s_navn;
                    }

                }
            }
            catch (DatabaseException)
            {
            }
            catch (System.Exception)
            {
            }
            return s_ret;
        }

        /// <summary>
        /// Turns a raw value into display text according to a format code. It either routes to one
        /// of the lookups or, for codes starting with SQL, runs the template in ssql. Branches are
        /// tested in order, and unknown codes return arg.ToString(). Only DatabaseException is
        /// caught at this level, so other exceptions, such as a null arg on most branches, reach
        /// the caller.
        /// </summary>
        public static string Format(DatabaseHandler activeconn, string format, object arg, object custarg, string ssql)
        {
            try
            {
                // A missing connection, or one whose status is not "OK", is turned into a
                // DatabaseException("Cancel"). The outer catch maps it to "".
                if (activeconn == null || activeconn.DatabaseStatus() != "OK")
                {
                    throw new DatabaseException("Cancel");
                }
                // This prefix test comes first, so any code beginning with SQL (SQL, SQL_DATE...,
                // SQL_DEC..., SQL_CUR...) never reaches the later branches. A SQL code matching
                // none of the inner cases returns "".
                if (format.StartsWith("SQL"))
                {
                    string s_sqlvalue = "";
                    // Every error while filling or running the template is swallowed here. The
                    // method then returns whatever s_sqlvalue holds, usually "".
                    try
                    {
                        if (ssql != null && ssql.Length > 0)
                        {

                            // custarg carries a composite key as values separated by "->". Piece N
                            // replaces p_pkfieldN_p. Tracing "12->AB->7": pass 1 sets p_pkfield1_p
                            // to "12", leaving "AB->7"; pass 2 sets p_pkfield2_p to "AB", leaving
                            // "7"; the loop stops and the remainder "7" fills p_pkfield3_p. A null
                            // custarg throws into the swallowing catch above.
                            if (ssql.ToLower().Contains("p_pkfield1_p") &&
                                custarg.ToString().Length > 0)
                            {
                                string s_tmpCustarg = custarg.ToString();
                                int iparosi = s_tmpCustarg.IndexOf("->");
                                // The split only runs when "->" appears after the first character.
                                // A custarg without "->" replaces no p_pkfield placeholder at all.
                                if (iparosi > 0)
                                {
                                    bool b_break = false;
                                    string s_charserie = s_tmpCustarg;
                                    int i_parcount = 1;
                                    while (!b_break)
                                    {
                                        string s_pkval = s_charserie.Substring(0, iparosi);

                                        // When nothing follows the separator, the loop is marked
                                        // to stop, and s_charserie is left unchanged for the
                                        // remainder step after the loop.
                                        if (s_charserie.Length > iparosi + 2)
                                        {
                                            s_charserie = s_charserie.Substring(iparosi + 2);
                                        }
                                        else
                                        {
                                            b_break = true;
                                        }
                                        ssql = ssql.Replace("p_pkfield" + i_parcount.ToString() + "_p", EscapeSqlLiteral(s_pkval));
                                        iparosi = s_charserie.IndexOf("->");
                                        // An index below 1 means there is no further separator, or
                                        // there is an empty piece. Either way the loop ends and
                                        // the rest is handled as the last value.
                                        if (iparosi < 1) b_break = true;
                                        i_parcount ++;

                                    }
                                    if (s_charserie.Length > 0)
                                    {
                                        ssql = ssql.Replace("p_pkfield" + i_parcount.ToString() + "_p", EscapeSqlLiteral(s_charserie));
                                    }
                                }
                                
                                
                            }

                            // The same value fills p_kode_p, p_param_p and p_objectid_p, so a
                            // template can use whichever name it likes. Every "_lang" in the text
                            // becomes "_" plus LangSuffix, which picks language-specific columns
                            // but also changes any other "_lang" in the query.
                            string inparam = ssql.Replace("p_kode_p", EscapeSqlLiteral(arg.ToString()));
                            inparam = inparam.Replace("p_param_p", EscapeSqlLiteral(arg.ToString()));
                            inparam = inparam.Replace("p_objectid_p", EscapeSqlLiteral(arg.ToString()));
                            inparam = inparam.Replace("_lang", "_" + cStartData.LangSuffix);

                            // Only the exact code "SQL" returns the first value as plain text
                            // through GetText.
                            if (format == "SQL")
                            {

                                activeconn.GetText(inparam, ref s_sqlvalue);
                            }
                            else if (format.StartsWith("SQL_DATE"))
                            {
                                try
                                {
                                    string s_sqlvalue2 = "";

                                    // The raw text is stored in s_sqlvalue before the date
                                    // conversion. If Convert.ToDateTime fails, the caller still
                                    // gets the unformatted value rather than "".
                                    activeconn.GetText(inparam, ref s_sqlvalue2);
                                    s_sqlvalue = s_sqlvalue2;
                                    s_sqlvalue = Convert.ToDateTime(s_sqlvalue2).ToShortDateString();
                                }
                                catch
                                { }
                            }
                            else if (format.StartsWith("SQL_DEC") || format.StartsWith("SQL_CUR"))
                            {
                                System.Data.DataSet dsval = new DataSet();
                                string s_status = activeconn.GetDataSet(dsval, "valuetable", inparam);
                                if (dsval.Tables["valuetable"] != null && dsval.Tables["valuetable"].Rows.Count > 0 &&
                                    dsval.Tables["valuetable"].Rows[0][0].ToString().Length > 0)
                                {
                                    string s_format = "0.00";
                                    if (format == "SQL_DEC1")
                                    {
                                        s_format = "0.0";
                                    }
                                    else if (format == "SQL_DEC3")
                                    {
                                        s_format = "0.000";
                                    }
                                    else if (format == "SQL_CUR")
                                    {
                                        s_format = "n2";
                                    }
                                    s_sqlvalue = Convert.ToDouble(dsval.Tables["valuetable"].Rows[0][0]).ToString(s_format);
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                    // A template can return the text NOTVALID to mean that nothing should be
                    // shown; it is mapped to "".
                    if (s_sqlvalue == "NOTVALID")
                    {
                        return "";
                    }
                    return s_sqlvalue;
                }
                else if (format == "CONSEQ_FTA")
                {
                    return GetConseqForBuildingCondition(activeconn, arg.ToString());
                }
                else if (format == "EQUIPNAME")
                {
                    return EquipmentName(activeconn, arg.ToString());
                }
                else if (format == "OBJ_NAVN_F")
                {
                    string class_id = FDVSQL.cObject.GetObjectTable(activeconn, arg.ToString());
                    if ((class_id.IndexOf("utstyr") > -1))
                    {
                        return EquipmentName(activeconn, arg.ToString(), false);
                    }
                    else if (class_id == "t24jobb_historikk")
                    {
                        return JobName(activeconn, arg.ToString(), true);
                    }
                    else if (class_id == "t119feil")
                    {
                        return DefectName(activeconn, arg.ToString());
                    }
                    else if (arg.ToString().Length > 0 && arg.ToString() != "0")
                    {
                        return "NOTVALIDOBJECT";
                    }
                    return "";
                }
                else if (format == "PARKOBJN")
                {
                    return FDVSQL.cCommonSQL.ParkObjectName(activeconn, arg.ToString());
                }
                else if (format == "PARKOBJNJS")
                {
                    return FDVSQL.cCommonSQL.ParkObjectNameJS(activeconn, arg.ToString());
                }
                else if (format == "TILS_EQUIP")
                {
                    // The integer check comes before arg is inserted unquoted into the query. If
                    // the value is not numeric or no row matches, the method returns a fixed
                    // not-found text instead of querying or building a path.
                    if (cFunctions.IsIntegerNumber(arg.ToString()))
                    {
                        DataTable dt_tilstand = HelpClasses.GetDataTable("select * from t160tilstander where objectid = " + arg.ToString());
                        if (dt_tilstand.Rows.Count > 0)
                        {
                            // The path shown is the FullPathName of an ISYParentObject built from
                            // the first matching condition row.
                            ISYParentObject iSYPO_TilstandsObject = new ISYParentObject(dt_tilstand.Rows[0], false);
                            return iSYPO_TilstandsObject.FullPathName;
                        }
                        else
                        {
                            return ("Fant ikke tilknyttet objekt");
                        }
                    }
                    else
                    {
                        return ("Fant ikke tilknyttet objekt");
                    }
                }
                else if (format == "EQUIPNAMEF")
                {
                    string s_equip_code = "";
                    // A cNodeType already carries its name, so no query is run. The exact type
                    // comparison means a subclass of cNodeType goes to the else branch and is
                    // looked up by its ToString text.
                    if (arg.GetType() == typeof(FDVSQL.cNodeType))
                    {
                        s_equip_code = ((FDVSQL.cNodeType)arg).NodeCode;
                        return ((FDVSQL.cNodeType)arg).NodeName;
                    }
                    else
                    {
                        s_equip_code = arg.ToString();
                        return EquipmentName(activeconn, s_equip_code, false);
                    }
                }
                else if (format == "GETSTATUS")
                {
                    return JobStatus(activeconn, arg.ToString());
                }
                else if (format == "GETSTATUSS")
                {
                    // The status key is prefixed with "SYS": a value "P" is looked up as "SYSP".
                    return JobStatus(activeconn, "SYS" + arg.ToString());
                }
                else if (format == "EQFROMCODE" || format == "JTFROMCODE")
                {
                    if (arg.ToString().Length > 0)
                    {
                        string s_equiporjs;
                        // The code text is resolved to an objid, with a flag set for JTFROMCODE.
                        // The out value tells the kind of object: "JS" leads to the job spec name,
                        // "J" to the job name, and anything else to the equipment name.
                        string s_objid = GetDravoRiaObjidFromText(activeconn, arg.ToString(), format == "JTFROMCODE",
                            out s_equiporjs);
                        // An empty objid means the code was not found. The message key is chosen
                        // by whether the format was JTFROMCODE or EQFROMCODE.
                        if (s_objid.Length == 0)
                        {
                            return cJTApplicationText.GetUserMessage(format == "JTFROMCODE" ? "JTCODENOTEXISTS" : "EQUIPNOTEXISTS");
                        }

                        if (s_equiporjs == "JS")
                        {

                            return JobSpecName(activeconn, s_objid, true);

                        }
                        if (s_equiporjs == "J")
                        {
                            return JobName(activeconn, s_objid, true);
                        }
                        return EquipmentName(activeconn, s_objid, false);

                    }
                    return "";
                }
                else if (format == "EQFROMJS")
                {
                    return FDVSQL.cCommonSQL.EquipmentName(activeconn, arg.ToString(), false); ;
                }
                else if (format == "STDSKJKODE")
                {
                    return SkjotselCode(activeconn, arg.ToString());
                }
                else if (format == "KVSKJKAT")
                {
                    return FDVSQL.cKvittSkjema.KvittSkjemaNavn(activeconn, arg.ToString());
                }
                else if (format == "ANLLEVETID")
                {
                    // The lifetimes from both levetid lookups are shown with two decimals through
                    // "0.00".
                    return AreaAnlLevetid(activeconn, arg.ToString()).ToString("0.00");
                }
                else if (format == "UTSLEVETID")
                {
                    return EquipAnlLevetid(activeconn, arg.ToString()).ToString("0.00");
                }
                else if (format == "EQUIPNAMEFN")
                {
                    return EquipmentNameFull(activeconn, arg.ToString());
                }
                else if (format == "EQUIPTYPE")
                {
                    return GetEquipmentType(activeconn, arg.ToString());
                }
                else if (format == "UTEANLJS")
                {
                    return UteAnleggNameFromUts(activeconn, arg.ToString());
                }
                else if (format == "UTEOBJNAME")
                {
                    return UteObjectNameFromObjid(activeconn, arg.ToString());
                }
                else if (format == "MASTERBNAVN")
                {
                    return MasterbNameFromObjid(activeconn, arg.ToString());
                }
                else if (format == "UTEOBJJS")
                {
                    return UteObjectNameFromHist(activeconn, arg.ToString());
                }
                else if (format == "UTEOBJJSU")
                {
                    return UteObjectNameFromHistUts(activeconn, arg.ToString());
                }
                else if (format == "DEFSTATUS")
                {
                    return DefectStatus(activeconn, arg.ToString());
                }
                else if (format == "SISTFAKT")
                {
                    return LeieKontrakt.SistFakturert(arg.ToString());
                }
                else if (format == "JS_NAME")
                {
                    return JobSpecName(activeconn, arg.ToString());
                }
                else if (format == "PRKDET_AM")
                {
                    return cISYECommonSQL.GetParkDetAmount(activeconn, arg.ToString());
                }
                else if (format == "PRKDET_ENH")
                {
                    return cISYECommonSQL.GetParkDetUnit(activeconn, arg.ToString());
                }
                else if (format == "AREANAME")
                {
                    return GetAreaName(activeconn, arg.ToString());

                }
                else if (format == "DOK_STATUS")
                {
                    return FDVSQL.cDocument.DocumentStatus(arg.ToString());

                }
                else if (format == "RCM_VALG")
                {
                    return FDVSQL.cAnalysis.MaintenanceChosenFrom(arg.ToString());
                }
                else if (format == "RCM_EQUIP")
                {
                    return FDVSQL.cAnalysis.EquipNameAnalysis(activeconn, arg.ToString());
                }

                else if (format == "RCM_OBJECT")
                {
                    return FDVSQL.cAnalysis.AnalysisObjectName(activeconn, arg.ToString(), null);
                }
                else if (format == "GETWEEK")
                {
                    int i_week = 0;
                    try
                    {
                        i_week = System.Globalization.CultureInfo.CurrentCulture.Calendar.GetWeekOfYear(Convert.ToDateTime(arg),
                            cStartData.CalendarWeekRule, cStartData.DayOfWeek);
                    }
                    catch
                    {
                    }
                    return i_week.ToString();
                }
                else if (format == "RCM_FUNK")
                {
                    return FDVSQL.cAnalysis.FunctionAnalysis(activeconn, arg.ToString(), null, null);
                }
                else if (format == "RCM_FUFE")
                {
                    return FDVSQL.cAnalysis.FunctionDefectAnalysis(activeconn, arg.ToString(), null, null);
                }
                else if (format == "RCM_FMOD")
                {
                    return FDVSQL.cAnalysis.DefectmodeAnalysis(activeconn, arg.ToString(), null, null);
                }
                else if (format == "RCM_FAAR")
                {
                    return FDVSQL.cAnalysis.DefectCauseAnalysis(activeconn, arg.ToString(), null, null);
                }
                else if (format == "MAINACT")
                {
                    return FDVSQL.cAnalysis.Analysiscode(activeconn, null, null, "VEDLTILT", arg.ToString());
                }
                else if (format == "BOSTATUS")
                {
                    return BestOrderStatus(activeconn, arg.ToString(), "BESTORDER");
                }
                else if (format == "ANMSTATUS")
                {
                    return BestOrderStatus(activeconn, arg.ToString(), "ANMODN");
                }

                else if (format == "BEHOV_NAVN")
                {
                    return FDVSQL.cRequirement.BehovsMeldName(activeconn, arg.ToString());
                }
                else if (format == "DEFECTNAME")
                {
                    return FDVSQL.cCommonSQL.DefectName(activeconn, arg.ToString());

                }
                else if (format == "CONDDEFECT")
                {
                    // An empty value gives "" and not a bare label with a colon.
                    if (arg.ToString().Length > 0)
                    {
                        return FDVLib.cJTApplicationText.GetUserMessage("RELDEFECT") + ": " + FDVSQL.cCommonSQL.DefectName(activeconn, arg.ToString());
                    }
                    return "";
                }
                else if (format == "TILST_EQN")
                {
                    return FDVSQL.cCondition.GetLocation(activeconn, arg.ToString());
                }
                else if (format == "BEST_ART")
                {
                    return cArticle.ArticleInOrderName(activeconn, arg.ToString());
                }
                else if (format == "ORD_LEVNAV")
                {
                    return SupplierNameFromCode(activeconn, arg.ToString());
                }
                else if (format == "ORD_LEVFAX")
                {
                    return SupplierFaxFromCode(activeconn, arg.ToString());
                }
                else if (format == "ORD_LEVREF")
                {
                    return SupplierRefPersonFromCode(activeconn, arg.ToString());
                }
                else if (format.IndexOf("ORD_ISSUE") > -1)
                {
                    DateTime d = System.DateTime.Today;
                    d = d.Date;
                    return d.ToShortDateString();
                }
                else if (format == "ORDFROMPER")
                {
                    return JTUserName(activeconn, arg.ToString());
                }
                else if (format == "ORDFROMTIT")
                {
                    return JTUserTitle(activeconn, arg.ToString());
                }
                else if (format == "ORDFROMTLF")
                {
                    return JTStoreSuppTlf(activeconn, arg.ToString());
                }
                else if (format == "ORDFROMFAX")
                {
                    return JTStoreSuppFax(activeconn, arg.ToString());
                }
                else if (format == "ORDFROMEMA")
                {
                    return JTStoreSuppEMail(activeconn, arg.ToString());
                }
                else if (format == "ORDFROMA1")
                {
                    return JTStoreSuppAddress1(activeconn, arg.ToString());
                }
                else if (format == "ORDFROMA2")
                {
                    return JTStoreSuppAddress2(activeconn, arg.ToString());
                }
                else if (format == "ORDFROMA3")
                {
                    return JTStoreSuppAddress3(activeconn, arg.ToString());
                }
                else if (format == "ORDFROMA4")
                {
                    return JTStoreSuppAddress4(activeconn, arg.ToString());
                }
                else if (format.IndexOf("ORDFAKADR") == 0)
                {
                    return JTCustFakAddress(activeconn, format.Substring(9, 1));
                }
                else if (format.IndexOf("ORDLEVADR") == 0)
                {
                    return JTCustLevAddress(activeconn, format.Substring(9, 1));
                }
                else if (format == "KOBL_OMR")
                {
                    return FDVSQL.cCommonSQL.AreasForWorkOrders(activeconn, arg.ToString());
                }
                else if (format == "OBJ_NAVN" || format == "OBJ_NAVN_S")
                {
                    
                    string class_id = FDVSQL.cObject.GetObjectTable(activeconn, arg.ToString());
                    string s_ret = "";
                    if ((class_id.IndexOf("utstyr") > -1))
                    {
                        s_ret = EquipmentName(activeconn, arg.ToString(), false);
                        if (format == "OBJ_NAVN_S")
                        {
                            s_ret = cJTApplicationText.GetUserMessage("MEquipment") + " - " + s_ret;
                        }
                    }
                    else if (class_id == "t24jobb_historikk")
                    {
                        s_ret = JobName(activeconn, arg.ToString());
                        if (format == "OBJ_NAVN_S")
                        {
                            s_ret = cJTApplicationText.GetUserMessage("MWorkOrder") + " - " + s_ret;
                        }
                    }
                    else if (class_id == "t119feil")
                    {
                        s_ret = DefectName(activeconn, arg.ToString());
                        if (format == "OBJ_NAVN_S")
                        {
                            s_ret = cJTApplicationText.GetUserMessage("GetDEFECT") + " - " + s_ret;
                        }
                    }
                    else if (arg.ToString().Length > 0 && arg.ToString() != "0")
                    {
                        s_ret = ("NOTVALIDOBJECT");
                    }
                    else
                    {
                        s_ret = ("");
                    }
                    return s_ret;
                }
                else if (format == "BEST_STORE")
                {
                    return FDVSQL.cCommonSQL.GetStoreName(activeconn, arg.ToString());
                }
                else if (format == "ARTNAME")
                {
                    return GetArticleName(activeconn, arg.ToString());
                }
                else if (format == "OBJCODE")
                {
                    return GetObjectCodeName(activeconn, arg.ToString()).ToString();
                }

                else if (format == "PROSJNAME")
                {
                    return arg.ToString() + " - " + FDVSQL.cProject.GetProjectName(activeconn, arg.ToString());
                }
                else if (format == "PCATNAME")
                {
                    return FDVSQL.cCommonSQL.GetResourceName(activeconn, "P", arg.ToString());
                }
                else if (format == "TOOLNAMEF")
                {
                    return FDVSQL.cCommonSQL.GetToolNameFull(activeconn, arg.ToString());
                }
                else if (format == "DBSAVED")
                {
                    // This branch accepts a null arg: null, "" and "0" show the localized NO text,
                    // and anything else shows YES.
                    if (arg == null || arg.ToString() == "" || arg.ToString()=="0")
                        return cJTApplicationText.GetUserMessage("NO");
                    else
                        return cJTApplicationText.GetUserMessage("YES");
                }
                else if (format == "TILST_AVL")
                {
                    // custarg identifies the condition parameter, and only TILST_AVL passes arg on
                    // as the value. The TILS_OVRE, TILS_NEDRE and TILS_SISTE branches pass "" with
                    // the letter O, N or S. Without custarg, each of them returns the raw value.
                    if (custarg != null)
                    {
                        return FDVSQL.cCondition.GetValueText(activeconn, custarg.ToString(), arg.ToString(), null, "");
                    }
                    else
                    {
                        return arg.ToString();
                    }
                }
                else if (format == "TILS_OVRE")
                {
                    //opplist for liste over tilstandsparam - overtillatte verdier
                    if (custarg != null)
                    {
                        return FDVSQL.cCondition.GetValueText(activeconn, custarg.ToString(), "", null, "O");
                    }
                    else
                    {
                        return arg.ToString();
                    }
                }
                else if (format == "TILS_NEDRE")
                {
                    //opplist for liste over tilstandsparam - undre tillatte verdier
                    if (custarg != null)
                    {
                        return FDVSQL.cCondition.GetValueText(activeconn, custarg.ToString(), "", null, "N");
                    }
                    else
                    {
                        return arg.ToString();
                    }
                }
                else if (format == "TILS_SISTE")
                {
                    if (custarg != null)
                    {
                        return FDVSQL.cCondition.GetValueText(activeconn, custarg.ToString(), "", null, "S");
                    }
                    else
                    {
                        return arg.ToString();
                    }
                }
                else if (format.StartsWith("PARK"))
                {
                    return cParkObject.GetParkObjectName(activeconn, arg.ToString(), format);
                }
                else if (format == "TILSTPAR")
                {
                    return FDVSQL.cCondition.GetCondName(activeconn, arg.ToString(), false, null);
                }
                else if (format == "KONSPAR")
                {
                    return FDVSQL.cCondition.GetCondParamName(activeconn, arg.ToString());
                }
                else if (format == "SKJNAVN")
                {
                    return FDVSQL.cKvittSkjema.KvittSkjemaNavn(activeconn, arg.ToString());
                }
                else if (format == "TILSTENH")
                {
                    return FDVSQL.cCondition.GetUnit(activeconn, arg.ToString());
                }
                else if (format == "COUNTERNAME")
                {
                    return FDVSQL.cCondition.GetCondName(activeconn, arg.ToString(), false, null);
                }
                else if (format == "JOBSTATUS")
                {
                    return JobStatus(activeconn, arg.ToString());
                }
                else if (format == "JOBBTYPE")
                {
                    return cFunctions.WorkOrderControlType(activeconn, arg.ToString());
                }
                else if (format == "JSTYPE")
                {
                    return cFunctions.WorkOrderSpecControlType(activeconn, arg.ToString());
                }
                else if (format == "ANTUTFJS")
                {
                    return cFunctions.WorkOrderSpecNoofEx(activeconn, arg.ToString());
                }
                else if (format == "LASTEXECJS")
                {

                    // d is only a starting value and is shown only when the lookup returns true;
                    // false gives "".
                    DateTime d = DateTime.Now;
                    if (FDVSQL.cJobSpes.GetLastExecutedDateForJS(activeconn,
                        arg.ToString(), ref d))
                    {
                        return d.ToShortDateString();
                    }
                    else
                    {
                        return "";
                    }
                }
                else if (format == "NEXTDUEJS")
                {

                    DateTime d = DateTime.Now;
                    if (FDVSQL.cJobSpes.GetNextDueDateForJS(activeconn,
                        arg.ToString(), ref d))
                    {
                        return d.ToShortDateString();
                    }
                    else
                    {
                        return "";
                    }
                }
                else if (format == "JOBCAT")
                {
                    return cFunctions.JobCategory(activeconn, arg.ToString());
                }
                else if (format == "RECURINFO")
                {
                    // This code returns a fixed text whatever arg holds.
                    return "Ingen";
                }
                else if (format == "USERNAME")
                {
                    return GetJTUserName(activeconn, arg.ToString());

                }
                else if (format == "RELTYPE")
                {
                    return cFunctions.ObjectRelationType(arg.ToString());

                }
                else if (format == "ARSAK")
                {
                    return FDVSQL.cCommonSQL.GetCause(activeconn, arg.ToString());

                }
                else if (format == "PERSNAVN")
                {
                    return FDVSQL.cCommonSQL.GetPersonName(activeconn, arg.ToString(), "INTERN").ToString();
                }
                else if (format == "INT_EXCEP")
                {
                    // This code returns the fixed text "All" whatever arg holds.
                    return "All";
                }
                else if (format == "PRIORITET")
                {
                    // Priorities "1", "2" and "3" map to the localized high, medium and low texts;
                    // any other value is shown unchanged.
                    if (arg.ToString() == "1")
                        return cJTApplicationText.GetUserMessage("PRIHIGH");
                    else if (arg.ToString() == "2")
                        return cJTApplicationText.GetUserMessage("PRIMED");
                    else if (arg.ToString() == "3")
                        return cJTApplicationText.GetUserMessage("PRILOW");
                    else
                        return arg.ToString();
                }
                else
                {
                    // An unrecognized format code returns the raw value as text.
                    return arg.ToString();
                }
            }
            catch (DatabaseException)
            {
                // This catch covers the "Cancel" raised by the connection check and any
                // DatabaseException escaping a lookup. Both give "".
                return "";
            }
        }
    }
}
