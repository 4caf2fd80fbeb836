/*
 * Read-only lookup helpers that turn a code or object id into display text, numbers or tables from
 * the application database. Each method builds a SQL string from its arguments, passing text keys
 * through QuoteSafe and numeric ids through SqlNumber, and adds cStartData.LangSuffix to pick the
 * column for the current language. Most methods turn a status other than "OK" from cDBConn into a
 * cDBException and map the NOTVALID result text to an empty string. Errors are either shown
 * through cUserMessage or replaced by a fallback value, so callers get a value back instead of an
 * exception. The XML parent-code helpers at the end are the only members here that run no query.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Xml.Serialization;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    public partial class cCommonSQL
    {
        /// <summary>
        /// Returns the field labels in every supported language for one user, category, variant and
        /// screen resolution, one row per field name. If the exact resolution has no rows it asks
        /// again with resolution DEFAULT. Any failure gives an empty DataTable; a database failure
        /// also shows its message to the user.
        /// </summary>
        public static DataTable GetObjektLedetekster(cDBConn activeconn, string s_userid, string s_kategori, string s_variant, string s_screenres)
        {
            DataTable dt = new DataTable();
            DataSet ds = new DataSet();

            string s_status = "OK";

            try
            {
                string s_select = "select feltnavn, ledetekst_no, ledetekst_en, ledetekst_se, ledetekst_de, ledetekst_es, ledetekst_fr from objektledetekster";
                // All four keys are text columns, so each value is put inside quotes after
                // QuoteSafe doubles any single quote in it.
                string s_where = "  brukerid = '" + QuoteSafe(s_userid) + "' and kategori = '" + QuoteSafe(s_kategori) + "' and variant = '" + QuoteSafe(s_variant) + "' and skjermopplosning = '" + QuoteSafe(s_screenres) + "'";
                string s_orderby = "";

                s_status = activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster", s_select, s_where, s_orderby, cStartData.ConfigType);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }

                // An empty result for the given resolution is not an error. The query is repeated
                // with the literal resolution DEFAULT and the same user, category and variant, so
                // a screen size with no labels of its own still gets labels.
                if (ds.Tables[0].Rows.Count == 0)
                {
                    s_where = " brukerid = '" + QuoteSafe(s_userid) + "' and kategori = '" + QuoteSafe(s_kategori) + "' and variant = '" + QuoteSafe(s_variant) + "' and skjermopplosning = 'DEFAULT'";
                    s_status = activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster", s_select, s_where, s_orderby, cStartData.ConfigType);
                    if (s_status != "OK")
                    {
                        throw new cDBException(s_status);
                    }
                }
                // This assignment comes after both status checks. A failed query therefore skips
                // it and returns the empty table created when the method began.
                dt = ds.Tables[0];
            }
            catch (cDBException dber)
            {
                // The message is shown and dt is still the empty table, so a caller sees no rows
                // rather than an exception.
                cUserMessage.ShowMessage(dber.JTMessage);
            }
            catch (Exception ex)
            {
                dt = new DataTable();
            }

            return dt;
        }

        /// <summary>
        /// Returns the description of a cause code in the current language, or an empty string when
        /// the lookup yields NOTVALID or fails with a non-database exception.
        /// </summary>
        public static string GetCause(cDBConn activeconn, string s_arsak_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                // The column name is built from LangSuffix. For example, a suffix of "en" reads
                // beskrivelse_en, so one query text serves every language.
                s_status = activeconn.GetText("select beskrivelse_" + cStartData.LangSuffix + " from t124arsak where arsak_k = '" + QuoteSafe(s_arsak_k) + "'", ref s_txt);
                // NOTVALID is the marker text GetText leaves in s_txt. Turning it into an empty
                // string keeps the marker out of the user interface.
                if (s_txt == "NOTVALID")
                {
                    s_txt = string.Empty;
                }
            }
            catch (cDBException dber)
            {
                cUserMessage.ShowMessage(dber.JTMessage);
            }
            catch (Exception ex)
            {
                s_txt = string.Empty;
            }

            return s_txt;
        }

        /// <summary>
        /// Finds the cause text for a job by joining the job history row with the cause table on
        /// arsak_k. The job is chosen by its numeric objectid, not by the cause code.
        /// </summary>
        public static string GetJobCause(cDBConn activeconn, string s_objid)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select beskrivelse_" + cStartData.LangSuffix + " from t124arsak a, t24jobb_historikk j where j.arsak_k = a.arsak_k and j.objectid = " + SqlNumber(s_objid), ref s_txt);
                if (s_txt == "NOTVALID")
                {
                    s_txt = string.Empty;
                }
            }
            catch (cDBException dber)
            {
                cUserMessage.ShowMessage(dber.JTMessage);
            }
            catch (Exception ex)
            {
                s_txt = string.Empty;
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the raw systemstatus text of a job history row, chosen by numeric objectid.
        /// NOTVALID and non-database errors give an empty string.
        /// </summary>
        public static string GetJobApprovalStatus(cDBConn activeconn, string s_objectid)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                string s_select = "select systemstatus from t24jobb_historikk where objectid = " + SqlNumber(s_objectid);
                s_status = activeconn.GetText(s_select, ref s_txt);
                if (s_txt == "NOTVALID")
                {
                    s_txt = string.Empty;
                }
            }
            catch (cDBException dber)
            {
                cUserMessage.ShowMessage(dber.JTMessage);
            }
            catch (Exception ex)
            {
                s_txt = string.Empty;
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the equipment objid a job points at. It looks first in the job history and then
        /// in the job specification table, so the same id works for either kind of job.
        /// </summary>
        public static string GetJobEquipmentId(cDBConn activeconn, string s_jobobjid)
        {
            string s_status = "OK";
            // s_txt starts as "0" instead of empty. If a cDBException is caught, s_txt is returned
            // as it stood when the exception was thrown.
            string s_txt = "0";

            try
            {
                s_status = activeconn.GetText("select objid from t24jobb_historikk where objectid = " + SqlNumber(s_jobobjid), ref s_txt);
                // A NOTVALID from the history table leads to a second lookup by the same objectid
                // in t29jobb_spesifikasjon. Only when both give NOTVALID does the result become
                // empty.
                if (s_txt == "NOTVALID")
                {
                    s_status = activeconn.GetText("select objid from t29jobb_spesifikasjon where objectid = " + SqlNumber(s_jobobjid), ref s_txt);
                    if (s_txt == "NOTVALID")
                    {
                        s_txt = string.Empty;
                    }
                }
            }
            catch (cDBException dber)
            {
                cUserMessage.ShowMessage(dber.JTMessage);
            }
            catch (Exception ex)
            {
                s_txt = string.Empty;
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the circumstance description in the current language for a circumstance code,
        /// with the same NOTVALID and error handling as GetCause.
        /// </summary>
        public static string GetCircumstance(cDBConn activeconn, string s_omstendig_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select beskrivelse_" + cStartData.LangSuffix + " from t123omstendighet where omstendig_k = '" + QuoteSafe(s_omstendig_k) + "'", ref s_txt);
                if (s_txt == "NOTVALID")
                {
                    s_txt = string.Empty;
                }
            }
            catch (cDBException dber)
            {
                cUserMessage.ShowMessage(dber.JTMessage);
            }
            catch (Exception ex)
            {
                s_txt = string.Empty;
            }

            return s_txt;
        }

        /// <summary>
        /// Looks up the name of an equipment row chosen by k1, category and level. Level is
        /// numeric, while the first two are quoted text.
        /// </summary>
        public static string GetEqCategoryName(cDBConn activeconn, string s_omrade_k, string s_kat, string s_niv)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select navn from utstyr where k1 = '" + QuoteSafe(s_omrade_k) + "' and kategori = '" + QuoteSafe(s_kat) + "' and nivaa = " + SqlNumber(s_niv), ref s_txt);
                // A failed status becomes a cDBException, so the user sees the connection's
                // message and s_txt is returned as it stood.
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = string.Empty;
                }
            }
            catch (cDBException dber)
            {
                cUserMessage.ShowMessage(dber.JTMessage);
            }
            catch (Exception ex)
            {
                s_txt = string.Empty;
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the objectid of the user row whose brukerid matches, as text. An unknown user
        /// gives an empty string.
        /// </summary>
        public static string GetProfileID(cDBConn activeconn, string s_brukerid)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select objectid from t11bruker where brukerid = '" + QuoteSafe(s_brukerid) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = string.Empty;
                }
            }
            catch (cDBException dber)
            {
                cUserMessage.ShowMessage(dber.JTMessage);
            }
            catch (Exception ex)
            {
                s_txt = string.Empty;
            }
            return s_txt;
        }

        /// <summary>
        /// Returns the highest sortering value among t136tekn_type rows for one equipment code.
        /// Non-database failures return 0.
        /// </summary>
        public static int GetMaxSort(cDBConn activeconn, string s_eq)
        {
            string s_status = "OK";
            int i_max = 0;

            try
            {
                s_status = activeconn.GetInteger("select max(sortering) from t136tekn_type where utstyr_k = '" + QuoteSafe(s_eq) + "'", ref i_max);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
            }
            catch (cDBException dber)
            {
                cUserMessage.ShowMessage(dber.JTMessage);
            }
            catch (Exception ex)
            {
                i_max = 0;
            }

            return i_max;
        }

        /// <summary>
        /// Returns the level of the row in utstyr whose omrade_k matches the given value and whose
        /// level is below 2. A cDBException shows its message and returns i_level as it stood,
        /// while any other exception returns -100. A caller can tell that case apart from the
        /// starting value 0.
        /// </summary>
        public static int GetSuperEqLevel(cDBConn activeconn, object p)
        {
            string s_status = "OK";
            int i_level = 0;

            try
            {
                // Convert.ToString turns the object argument into text before quoting. A null
                // argument becomes an empty string rather than throwing.
                string sel = "select nivaa from utstyr where omrade_k = '" + QuoteSafe(Convert.ToString(p)) + "' and nivaa < 2";
                s_status = activeconn.GetInteger(sel, ref i_level);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
            }
            catch (cDBException dber)
            {
                cUserMessage.ShowMessage(dber.JTMessage);
            }
            catch (Exception ex)
            {
                i_level = -100;
            }

            return i_level;
        }

        /// <summary>
        /// Returns a display text for the equipment type of an object. Which query runs depends on
        /// whether the EBA module is active. A null connection or any exception gives an empty
        /// string.
        /// </summary>
        public static object EquipmentType(cDBConn activeconn, string s_objid)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                // With no connection nothing is queried and the empty starting text is returned.
                if (activeconn != null)
                {
                    // With the EBA module active, the type is read from the equipment row itself
                    // through outer joins. Without it, the type comes from the component row
                    // linked by funksjon_objectid.
                    if (cStartData.CheckModule("EBA"))
                    {
                        // Three candidate texts come back: the plain utstyr_k, "code -
                        // description" from t77utstyr_type, and "group.type - description" from
                        // objgrptype. NVL falls back to the plain description column when the
                        // language-specific one is null. The outer joins keep the equipment row
                        // even when no type row matches.
                        string s_select = "SELECT utstyr.utstyr_k," +
                                                 "t77utstyr_type.utstyr_k || ' - ' || t77utstyr_type.beskrivelse_" + cStartData.LangSuffix + " utstyr_t_n, " +
                                                 "objgrptype.objgrp_code || '.' || objgrptype.objgrp_type || ' - ' || NVL(objgrptype.description_" + cStartData.LangSuffix + " ,objgrptype.description) objtype_n " +
                                          "FROM utstyr " +
                                          "LEFT OUTER JOIN t77utstyr_type on utstyr.utstyr_k = t77utstyr_type.utstyr_k " +
                                          "LEFT OUTER JOIN objgrptype on utstyr.objgrp_type = objgrptype.objgrp_type AND utstyr.objgrp_code = objgrptype.objgrp_code " +
                                          "WHERE objid = " + SqlNumber(s_objid);

                        // This query runs through JTLib.HelpClasses.GetDataTable, not through
                        // activeconn. The connection argument only gates whether the branch runs
                        // at all.
                        DataTable dt = JTLib.HelpClasses.GetDataTable(s_select);
                        if (dt.Rows.Count > 0)
                        {
                            // The first non-empty column wins. For example, if utstyr_k holds
                            // "PUMP", the result is "PUMP", even though the second column would
                            // read "PUMP - description". DBNull values give empty strings through
                            // ToString, so null columns are skipped.
                            if (dt.Rows[0][0].ToString().Length > 0)
                            {
                                s_txt = dt.Rows[0][0].ToString();
                            }
                            else
                            {
                                if (dt.Rows[0][1].ToString().Length > 0)
                                {
                                    s_txt = dt.Rows[0][1].ToString();
                                }
                                else
                                {
                                    if (dt.Rows[0][2].ToString().Length > 0)
                                    {
                                        s_txt = dt.Rows[0][2].ToString();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The subquery finds the utstyr_k of the component whose funksjon_objectid
                        // equals the given id. The result is then formatted as "code -
                        // description" in the current language.
                        s_status = activeconn.GetText("select utstyr_k || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from t77utstyr_type where utstyr_k in (select utstyr_k from t243individ where funksjon_objectid = " + SqlNumber(s_objid) + ")", ref s_txt);
                        if (s_status != "OK")
                        {
                            throw new cDBException(s_status);
                        }
                        if (s_txt == "NOTVALID")
                        {
                            s_txt = "";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch takes every exception, cDBException included, so no message is shown
                // and the caller receives an empty string.
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns "group description - type description" in the current language for the object
        /// group and type set on an equipment row. The three-table join matches group code, then
        /// group code plus type.
        /// </summary>
        public static object ElementType(cDBConn activeconn, string s_objid)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                if (activeconn != null)
                {
                    // For example, a group described as "Valve" and a type described as "Ball"
                    // give "Valve - Ball". No matching row or any exception gives an empty string.
                    s_status = activeconn.GetText("select g.description_" + cStartData.LangSuffix + " || ' - ' || t.description_" + cStartData.LangSuffix + " from objgrp g, objgrptype t, utstyr u where g.objgrp_code = t.objgrp_code and t.objgrp_code = u.objgrp_code and t.objgrp_type = u.objgrp_type and u.objid = " + SqlNumber(s_objid), ref s_txt);
                    if (s_status != "OK")
                    {
                        throw new cDBException(s_status);
                    }
                    if (s_txt == "NOTVALID")
                    {
                        s_txt = "";
                    }
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the object group code and type of an equipment row joined with a dot, using the
        /// same three-table join as ElementType.
        /// </summary>
        public static object ElementKode(cDBConn activeconn, string s_objid)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                if (activeconn != null)
                {
                    // For example, group code "A" and type "12" give "A.12".
                    s_status = activeconn.GetText("select g.objgrp_code || '.' || t.objgrp_type from objgrp g, objgrptype t, utstyr u where g.objgrp_code = t.objgrp_code and t.objgrp_code = u.objgrp_code and t.objgrp_type = u.objgrp_type and u.objid = " + SqlNumber(s_objid), ref s_txt);
                    if (s_status != "OK")
                    {
                        throw new cDBException(s_status);
                    }
                    if (s_txt == "NOTVALID")
                    {
                        s_txt = "";
                    }
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns "supplier code - supplier name" for the supplier of the component linked to the
        /// given funksjon_objectid. Any failure gives an empty string without a message.
        /// </summary>
        public static object SupplierName(cDBConn activeconn, string s_objid)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select lev_k || ' - ' || levnavn from t33leverandor where lev_k in (select lev_k from t243individ where funksjon_objectid = " + SqlNumber(s_objid) + ")", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Same output format as SupplierName, but the id is the supplier row's own objectid rather
        /// than a component's.
        /// </summary>
        public static object SupplierNameFromObjectID(cDBConn activeconn, string s_objid)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select lev_k || ' - ' || levnavn from t33leverandor where objectid = " + SqlNumber(s_objid), ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Same "code - name" format, keyed directly by the supplier code.
        /// </summary>
        public static string SupplierNameFromCode(cDBConn activeconn, string s_lev_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select lev_k || ' - ' || levnavn from t33leverandor where lev_k = '" + QuoteSafe(s_lev_k) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the telefax column of the supplier with the given code, or an empty string.
        /// </summary>
        public static string SupplierFaxFromCode(cDBConn activeconn, string s_lev_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select telefax from t33leverandor where lev_k = '" + QuoteSafe(s_lev_k) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the refperson column of the supplier with the given code, or an empty string.
        /// </summary>
        public static string SupplierRefPersonFromCode(cDBConn activeconn, string s_lev_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select refperson from t33leverandor where lev_k = '" + QuoteSafe(s_lev_k) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the name of the current user from t11bruker. The row is chosen by
        /// cStartData.JTUser.
        /// </summary>
        public static string JTUserName(cDBConn activeconn, string s_lev_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                // The key comes from cStartData.JTUser, so the result follows whoever is set as
                // current user at call time.
                s_status = activeconn.GetText("select navn from t11bruker where brukerid = '" + QuoteSafe(cStartData.JTUser) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the stilling column for the current user in cStartData.JTUser, or an empty
        /// string.
        /// </summary>
        public static string JTUserTitle(cDBConn activeconn, string s_lev_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select stilling from t11bruker where brukerid = '" + QuoteSafe(cStartData.JTUser) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the telefax column for the current user in cStartData.JTUser, or an empty
        /// string.
        /// </summary>
        public static string JTUserFax(cDBConn activeconn, string s_lev_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select telefax from t11bruker where brukerid = '" + QuoteSafe(cStartData.JTUser) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the epost column for the current user in cStartData.JTUser, or an empty string.
        /// </summary>
        public static string JTUserEmail(cDBConn activeconn, string s_lev_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select epost from t11bruker where brukerid = '" + QuoteSafe(cStartData.JTUser) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the lev_ref_pers column of the t90lager row whose reslager_k matches, or an
        /// empty string.
        /// </summary>
        public static string JTStoreSuppRef(cDBConn activeconn, string s_lager_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select lev_ref_pers from t90lager where reslager_k = '" + QuoteSafe(s_lager_k) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        public static string JTStoreSuppAddress1(cDBConn activeconn, string s_lager_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select lev_adr_t1 from t90lager where reslager_k = '" + QuoteSafe(s_lager_k) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Second address line, lev_adr_t2, of the matching t90lager row.
        /// </summary>
        public static string JTStoreSuppAddress2(cDBConn activeconn, string s_lager_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select lev_adr_t2 from t90lager where reslager_k = '" + QuoteSafe(s_lager_k) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Third address line, lev_adr_t3, of the matching t90lager row.
        /// </summary>
        public static string JTStoreSuppAddress3(cDBConn activeconn, string s_lager_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select lev_adr_t3 from t90lager where reslager_k = '" + QuoteSafe(s_lager_k) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Fourth address line, lev_adr_t4, of the matching t90lager row.
        /// </summary>
        public static string JTStoreSuppAddress4(cDBConn activeconn, string s_lager_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select lev_adr_t4 from t90lager where reslager_k = '" + QuoteSafe(s_lager_k) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns one billing address line of the jt_kunde row at pos 1. The line number is given
        /// as text and becomes part of the column name.
        /// </summary>
        public static string JTCustFakAddress(cDBConn activeconn, string s_line)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                // NumberStyles.None accepts digits only, so "2" and "02" both read column
                // fak_adr_t2. Text such as " 2", "-1" or a number too large for int throws, and
                // the catch returns an empty string. Reformatting the parsed number means only
                // digits ever reach the column name.
                s_status = activeconn.GetText("select fak_adr_t" + int.Parse(s_line, NumberStyles.None, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + " from jt_kunde where pos = 1", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Same as JTCustFakAddress, but reads the delivery address columns lev_adr_tN of the
        /// jt_kunde row at pos 1.
        /// </summary>
        public static string JTCustLevAddress(cDBConn activeconn, string s_line)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select lev_adr_t" + int.Parse(s_line, NumberStyles.None, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture) + " from jt_kunde where pos = 1", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the lev_tlf column of the matching t90lager row, or an empty string.
        /// </summary>
        public static string JTStoreSuppTlf(cDBConn activeconn, string s_lager_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select lev_tlf from t90lager where reslager_k = '" + QuoteSafe(s_lager_k) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the lev_fax column of the matching t90lager row, or an empty string.
        /// </summary>
        public static string JTStoreSuppFax(cDBConn activeconn, string s_lager_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select lev_fax from t90lager where reslager_k = '" + QuoteSafe(s_lager_k) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the lev_epost column of the matching t90lager row, or an empty string.
        /// </summary>
        public static string JTStoreSuppEMail(cDBConn activeconn, string s_lager_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select lev_epost from t90lager where reslager_k = '" + QuoteSafe(s_lager_k) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the telefon column for the current user in cStartData.JTUser, or an empty
        /// string.
        /// </summary>
        public static string JTUserTlf(cDBConn activeconn, string s_lev_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select telefon from t11bruker where brukerid = '" + QuoteSafe(cStartData.JTUser) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the merknad column of the supplier with the given code, or an empty string.
        /// </summary>
        public static object SupplierCommentsFromCode(cDBConn activeconn, string lev_k)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select merknad from t33leverandor where lev_k = '" + QuoteSafe(lev_k) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the label used for the INDIVID field in the current language, read from the same
        /// label table as GetObjektLedetekster, with the fixed default "Komponent".
        /// </summary>
        public static string GetKomponentTerminology(cDBConn activeconn)
        {
            string s_txt = "";
            string s_status = "OK";

            try
            {
                DataSet ds = new DataSet();
                string s_select = "Select ledetekst_" + cStartData.LangSuffix + " from objektledetekster";
                // The filter has no user or resolution condition, and upper() makes the field-name
                // match ignore case.
                string s_where = "  kategori = 'U' and variant = 'STD' and upper(feltnavn) = 'INDIVID'";
                string s_orderby = "";

                s_status = activeconn.GetConfigDataSet(ref ds, "objektledetekster", "objektledetekster", s_select, s_where, s_orderby, cStartData.ConfigType);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                // The first row is read without checking the count, so an empty result throws here
                // and the method falls through to the default text.
                s_txt = ds.Tables[0].Rows[0][0].ToString();
            }
            catch (Exception ex)
            {
                // Every failure, including a failed status, no rows or a null column, ends in this
                // fixed text.
                s_txt = "Komponent";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the fabrikat column of the component linked to the given funksjon_objectid, or
        /// an empty string.
        /// </summary>
        public static string GetComponentManufacturer(cDBConn activeconn, string s_objid)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select fabrikat from t243individ where funksjon_objectid = " + SqlNumber(s_objid), ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the type_bet column of the component linked to the given funksjon_objectid, or
        /// an empty string.
        /// </summary>
        public static string GetComponentTypeDescription(cDBConn activeconn, string s_objid)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select type_bet from t243individ where funksjon_objectid = " + SqlNumber(s_objid), ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the serienr column of the component linked to the given funksjon_objectid, or an
        /// empty string.
        /// </summary>
        public static string GetComponentSerialNo(cDBConn activeconn, string s_objid)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select serienr from t243individ where funksjon_objectid = " + SqlNumber(s_objid), ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the navn column of the component linked to the given funksjon_objectid, or an
        /// empty string.
        /// </summary>
        public static string GetComponentDescription(cDBConn activeconn, string s_objid)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select navn from t243individ where funksjon_objectid = " + SqlNumber(s_objid), ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                if (s_txt == "NOTVALID")
                {
                    s_txt = "";
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the prioritet column of the person-safety row with the given code as text. Any
        /// exception gives an empty string.
        /// </summary>
        public static string GetPriority(cDBConn activeconn, string s_safety)
        {
            string s_status = "OK";
            string s_txt = "";

            try
            {
                s_status = activeconn.GetText("select prioritet from t268personsikkerhet where kode = '" + QuoteSafe(s_safety) + "'", ref s_txt);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
            }
            catch (Exception ex)
            {
                s_txt = "";
            }

            return s_txt;
        }

        /// <summary>
        /// Returns the rate for a tax code as text and writes the code's avg_type into s_avgtype.
        /// Errors are shown to the user, and the rate stays "0".
        /// </summary>
        public static string GetMVAPercent(cDBConn conn, string s_code, ref string s_avgtype)
        {
            string s_mvaProsent = "0";
            string s_status = "OK";

            try
            {
                // An empty code returns "0" without a query, and s_avgtype is left as the caller
                // passed it.
                if (s_code.Length > 0)
                {
                    DataTable dtMVA = new DataTable();
                    s_status = conn.GetDataTable(ref dtMVA, "select sats_belop, avg_type from t152avgiftskode where kode = '" + QuoteSafe(s_code) + "'");
                    if (s_status != "OK")
                    {
                        throw new cDBException(s_status);
                    }

                    if (dtMVA.Rows.Count > 0)
                    {
                        // For example, a row with sats_belop 25 and avg_type P returns "25" and
                        // sets s_avgtype to "P". The caller must parse the returned text.
                        s_mvaProsent = dtMVA.Rows[0]["sats_belop"].ToString();
                        s_avgtype = dtMVA.Rows[0]["avg_type"].ToString();
                    }
                    else
                    {
                        // An unknown code is reported with the NOMVA user message. The rate stays
                        // "0" and s_avgtype is unchanged.
                        throw new Exception(JTLib.cJTApplicationText.GetUserMessage("NOMVA"));
                    }
                }
            }
            catch (cDBException dber)
            {
                cUserMessage.ShowMessage(dber.JTMessage);
            }
            catch (Exception ex)
            {
                // Non-database errors, such as the NOMVA case or a null code, are shown with their
                // own message text.
                cUserMessage.ShowMessage(ex.Message);
            }

            return s_mvaProsent;
        }

        /// <summary>
        /// Finds the cost place for either an equipment objid or a job objectid and writes it to
        /// s_kostnadssted. It returns "OK" or the text of the message that stopped it, and shows
        /// nothing itself.
        /// </summary>
        public static string GetEquipAccountInfo(cDBConn conn, string s_objid, ref string s_konto, ref string s_kostnadssted)
        {
            string s_status = "OK";
            try
            {
                string s_sql = "select konto, kostnadssted from utstyr where objid = " + SqlNumber(s_objid);
                DataTable dt = new DataTable();
                s_status = conn.GetDataTable(ref dt, s_sql);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }

                // The id is first taken as an equipment objid. Only when no equipment row matches
                // is it treated as a job id.
                if (dt.Rows.Count > 0)
                {
                    // The cost place is written to the caller's variable before the empty check. A
                    // NOCOSTPLACE result therefore still leaves s_kostnadssted set to an empty
                    // string.
                    s_kostnadssted = dt.Rows[0]["kostnadssted"].ToString();
                    if (s_kostnadssted.Length == 0)
                    {
                        throw new Exception(JTLib.cJTApplicationText.GetUserMessage("NOCOSTPLACE"));
                    }
                }
                else
                {
                    // Second attempt: the equipment is found through the job history row whose
                    // objectid equals the given id.
                    s_sql = "select kostnadssted from utstyr where objid in (select objid from t24jobb_historikk where objectid = " + SqlNumber(s_objid) + ")";
                    dt = new DataTable();
                    s_status = conn.GetDataTable(ref dt, s_sql);
                    if (s_status != "OK")
                    {
                        throw new cDBException(s_status);
                    }

                    if (dt.Rows.Count > 0)
                    {
                        s_kostnadssted = dt.Rows[0]["kostnadssted"].ToString();
                        if (s_kostnadssted.Length == 0)
                        {
                            throw new Exception(JTLib.cJTApplicationText.GetUserMessage("NOCOSTPLACE"));
                        }
                    }
                    else
                    {
                        // Neither an equipment row nor a job row matched, so the caller gets the
                        // NOCHOSENOBJ message text.
                        throw new Exception(JTLib.cJTApplicationText.GetUserMessage("NOCHOSENOBJ"));
                    }
                }
            }
            catch (cDBException dber)
            {
                // The message text becomes the return value, so the caller decides how to show it.
                s_status = dber.JTMessage;
            }
            catch (Exception ex)
            {
                s_status = ex.Message;
            }

            return s_status;
        }

        /// <summary>
        /// Returns the name of an activity code. On any failure, the code itself is returned so the
        /// caller still has something to display.
        /// </summary>
        public static object GetAccountName(cDBConn activeconn, string s_konto)
        {
            string s_accountName = "";
            string s_status = "OK";

            try
            {
                s_status = activeconn.GetText("select navn from t154aktivitetskode where kode = '" + QuoteSafe(s_konto) + "'", ref s_accountName);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
            }
            catch 
            {
                // The bare catch also covers failures other than database errors. The code shown
                // in place of the name is the same value that was passed in.
                s_accountName = s_konto;
            }

            return s_accountName;
        }

        /// <summary>
        /// Returns the name of a code in t153objektkode. On any failure the code itself is
        /// returned.
        /// </summary>
        public static object GetCostPlaceName(cDBConn activeconn, string s_kostnadssted)
        {
            string s_status = "OK";
            string s_NamePlace = "";

            try
            {
                s_status = activeconn.GetText("select navn from t153objektkode where kode = '" + QuoteSafe(s_kostnadssted) + "'", ref s_NamePlace);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
            }
            catch 
            {
                s_NamePlace = s_kostnadssted;
            }

            return s_NamePlace;
        }

        /// <summary>
        /// Looks up the name of an object code while keeping the full code in the displayed text.
        /// The last two characters are dropped before the lookup.
        /// </summary>
        public static object GetObjectCodeName(cDBConn activeconn, string s_kostnadssted)
        {
            string s_status = "OK";
            string s_NamePlace = "";

            try
            {
                // For example, "123401" looks up code "1234" and returns "123401 - " followed by
                // that code's name. A value shorter than two characters makes Substring throw, and
                // the catch returns the input unchanged.
                s_status = activeconn.GetText("select navn from t153objektkode where kode = '" + QuoteSafe(s_kostnadssted.Substring(0, s_kostnadssted.Length - 2)) + "'", ref s_NamePlace);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
                s_NamePlace = s_kostnadssted + " - " + s_NamePlace;
            }
            catch
            {
                // Any failure returns the original full code without a name part.
                s_NamePlace = s_kostnadssted;
            }

            return s_NamePlace;
        }

        /// <summary>
        /// Builds a text from the jobbspes_k of a job specification followed by the text from
        /// GetStandardSkjotselText. It returns an empty string when the specification does not
        /// exist or any step fails.
        /// </summary>
        public static string SkjotselCode(cDBConn conn, string s_objectid)
        {
            string s_status = "OK";
            string s_code = "";
            try
            {
                DataSet ds = new DataSet();
                s_status = conn.GetDataSet(ref ds, "t29jobb_spesifikasjon", "select jobbspes_k from t29jobb_spesifikasjon where objectid = " + SqlNumber(s_objectid));
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }

                if (ds.Tables["t29jobb_spesifikasjon"].Rows.Count > 0)
                {
                    // GetStandardSkjotselText is called with the same objectid and false. A
                    // NOTVALID result adds nothing to the code.
                    string s_text = GetStandardSkjotselText(conn, s_objectid, false);
                    if (s_text == "NOTVALID")
                    {
                        s_text = "";
                    }

                    // The code and the extra text are joined with no separator. s_code is assigned
                    // only here, so every error path returns the empty starting value.
                    s_code = ds.Tables["t29jobb_spesifikasjon"].Rows[0][0].ToString() + s_text;
                }
            }
            catch (cDBException dber)
            {
                cUserMessage.ShowMessage(dber.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }

            return s_code;
        }

        /// <summary>
        /// Rebuilds a ParentCodes object from its XML text with XmlSerializer. An empty string
        /// leaves the caller's object as it was, and s_parentcode must not be null. Malformed XML
        /// raises an exception to the caller, because nothing here catches it.
        /// </summary>
        public static void GetParentCodes(string s_parentcode, ref ParentCodes ht_parentcodes)
        {
            if (s_parentcode.Length > 0)
            {
                XmlSerializer x = new XmlSerializer(typeof(ParentCodes));
                StringReader sr = new StringReader(s_parentcode);
                // The deserialized object replaces whatever the ref parameter held.
                ht_parentcodes = (ParentCodes)x.Deserialize(sr);
            }
        }

        /// <summary>
        /// Fills ParentCodes from stored XML when there is any. Otherwise it hands the data row to
        /// the other SetParentCodes overload. Null and empty XML text are both sent to the
        /// overload.
        /// </summary>
        public static void SetParentCodes(System.Data.DataRow dr, string s_parentcode, ref ParentCodes ht_parentcodes)
        {
            DataRow f_row = null;

            if (s_parentcode != null && s_parentcode.Length > 0)
            {
                GetParentCodes(s_parentcode, ref ht_parentcodes);
            }
            else
            {
                // f_row starts as null and is passed by reference to the overload. Its value after
                // the call is not used here.
                SetParentCodes(dr, ref f_row, ref ht_parentcodes);
            }
        }

        /// <summary>
        /// Prepares a text value for placement inside a single-quoted SQL literal. Each variable
        /// text key this class puts between quotes passes through it, and null is returned
        /// unchanged.
        /// </summary>
        private static string QuoteSafe(string s_value)
        {
            if (s_value == null)
            {
                return s_value;
            }
            // Each single quote is doubled, so a'b becomes a''b and stays one literal inside the
            // quotes.
            return s_value.Replace("'", "''");
        }
    }
}
