/*
 * Turns stored RCM and ROS analysis values into display text for reports, and runs the simple and
 * advanced searches over t163rcm_analyse. Most text helpers follow one path: when given an
 * analysis id, they map a revision other than "0" through GetRevisionID, read one row of
 * t163rcm_analyse, and look the value up in a code table. When they are given the value directly,
 * they skip that read. A status other than "OK" from the connection is rethrown as cDBException
 * and caught in the same method, so the helper returns whatever text it had built, usually "". The
 * searches build a category and status filter, then use either the ROS select list in
 * rosanalysefields or the RCM select rewritten by ReplaceRCMSQL.
 */
using System;
using System.Data;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
	public partial class cAnalysis : cObject
	{
        public static string defaultRCMType = null;
        /// <summary>
        /// True when cStartData.UseCodeAndName is not "1". A static initializer runs once, so later
        /// changes to that setting are not seen. It picks which k1..k10 columns rosanalysefields
        /// uses, and whether the searches join utstyr as u.
        /// </summary>
        private static bool showutsname = cStartData.UseCodeAndName != "1";

        /// <summary>
        /// Select list for ROS searches over alias r. It has no from clause, so callers append
        /// "from t163rcm_analyse r". Code columns get a matching *_n description through scalar
        /// subqueries. analyse_id is returned as objectid, kategori as both type and variant, and
        /// risiko comes from highest_risk. With showutsname, each kN reads the level-N hierarchy
        /// row h that shares kategori and the first N keys with the equipment row for r.objid;
        /// level 10 reads replacetextnavnA. Otherwise it takes u.k1..u.k10 and u.navn, which need
        /// the u join.
        /// </summary>
        public static string rosanalysefields = "select r.*, " +
            " case when r.parent_objectid = null then null else (select navn_lang from objekter where objectid = r.parent_objectid) end as analyseobjekt, " +
            (showutsname ? "case when r.objid = null then null else (select replacetextnavn1 from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 1 and h.k1 = uts.k1 and uts.objid = r.objid) end as k1, " +
            "case when r.objid = null then null else (select replacetextnavn2 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 2 and h.k1 = uts.k1 and h.k2 = uts.k2 and uts.objid = r.objid) end as k2, " +
            "case when r.objid = null then null else (select replacetextnavn3 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 3 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and uts.objid = r.objid) end as k3, " +
            "case when r.objid = null then null else (select replacetextnavn4 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 4 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and uts.objid = r.objid) end as k4, " +
            "case when r.objid = null then null else (select replacetextnavn5 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 5 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and uts.objid = r.objid) end as k5, " +
            "case when r.objid = null then null else (select replacetextnavn6 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 6 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and uts.objid = r.objid) end as k6, " +
            "case when r.objid = null then null else (select replacetextnavn7 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 7 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and uts.objid = r.objid) end as k7, " +
            "case when r.objid = null then null else (select replacetextnavn8 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and uts.objid = r.objid) end as k8, " +
            "case when r.objid = null then null else (select replacetextnavn9 from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and uts.objid = r.objid) end as k9, " +
            "case when r.objid = null then null else (select replacetextnavnA from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10 and uts.objid = r.objid) end as k10, " :
            "u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, u.navn utstyrnavn, ") +
            "case when r.roshendelse = null then null else (select beskrivelse_lang from roshendelse where kode = r.roshendelse) end as roshendelse_n, " +
            "case when r.rosarsaksgrp = null then null else (select beskrivelse_lang from rosarsaksgrp where kode = r.rosarsaksgrp) end as rosarsaksgrp_n, " +
            "case when r.rosarsak = null then null else (select beskrivelse_lang from rosarsak where kode = r.rosarsak) end as rosarsak_n, " +
            "case when r.rosoppfolging = null then null else (select beskrivelse_lang from rosoppfolging where kode = r.rosoppfolging) end as rosoppfolging_n, " +
            "case when r.rosstyrbarhet = null then null else (select beskrivelse_lang from rosstyrbarhet where kode = r.rosstyrbarhet) end as rosstyrbarhet_n, " +
            "r.analyse_id as objectid, r.kategori as type, '' as navn, " +
            " r.kategori as variant, " +
            " 'STD' as kategori2, " +
            " (select risiko from highest_risk where r_analyse_id = r.analyse_id) as risiko ";

 #region DefectmodeAnalysis
		/// <summary>
		/// Returns "kode - description" for a failure mode, or "". For example, a code X1 whose
		/// description is Leak gives "X1 - Leak". The description column is beskrivelse_ plus
		/// cStartData.LangSuffix. When the code is not in t116feilmode, objekter rows of kategori
		/// RCMFMOD are tried, using navn.
		/// </summary>
		public static string DefectmodeAnalysis(cDBConn conn, string s_analysisid, string s_rev, string s_feilmode)
		{
			string s_retval = "OK";
            string s_msg_val = "";
            string SAid = s_analysisid;
			try
			{
                DataSet ds = new DataSet();

                bool found_val = false;
                string lookup_val = s_feilmode;
                // Only null means "read it from the analysis". An empty string counts as a given
                // code and is looked up as it is.
                if (s_feilmode == null)
                {
                    if (s_rev != "0")
                    {
                        SAid = GetRevisionID(conn, s_analysisid, s_rev);
                    }
                    s_retval = conn.GetDataSet(ref ds, "t163rcm_analyse", "select feilmode from t163rcm_analyse where analyse_id = " + SqlNumber(SAid));
                    if (s_retval != "OK") { throw new cDBException(s_retval); }
                    // If the analysis has no row, found_val stays false and no lookup runs, so the
                    // result is "".
                    if (ds.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        lookup_val = ds.Tables["t163rcm_analyse"].Rows[0]["feilmode"].ToString();
                        found_val = true;
                    }
                }
                else
                {
                    found_val = true;
                }
                if (found_val)
                {
                    s_retval = conn.GetDataSet(ref ds, "t116feilmode", "select kode, beskrivelse_" + cStartData.LangSuffix + " from t116feilmode where kode = '" + EscapeSql(lookup_val) + "'");
                    if (s_retval != "OK") { throw new cDBException(s_retval); }
                    if (ds.Tables["t116feilmode"].Rows.Count > 0)
                    {
                        s_msg_val = ds.Tables["t116feilmode"].Rows[0]["kode"].ToString() + " - " + ds.Tables["t116feilmode"].Rows[0]["beskrivelse_" + cStartData.LangSuffix].ToString();
                    }
                    else
                    {
                        // Fallback lookup. It runs only when t116feilmode has no row for the code,
                        // and it uses objekter's navn in place of the language column.
                        s_retval = conn.GetDataSet(ref ds, "objekter", "select kode, navn from objekter where kategori = 'RCMFMOD' and kode = '" + EscapeSql(lookup_val) + "'");
                        if (s_retval != "OK") { throw new cDBException(s_retval); }
                        if (ds.Tables["objekter"].Rows.Count > 0)
                        {
                            s_msg_val = ds.Tables["objekter"].Rows[0]["kode"].ToString() + " - " + ds.Tables["objekter"].Rows[0]["navn"].ToString();
                        }
                    }
                }
			}
			catch (cDBException db_ex)
			{
				// The error text goes into s_retval, which is not returned. The caller gets
				// s_msg_val, which is still "" at this point.
				s_retval = db_ex.JTMessage;
			}
			catch (Exception ex)
			{
                cUserMessage.ExceptionHandling(ex);
            }
			finally
			{

            }
            return s_msg_val;
        }
        #endregion

        #region DefectCauseAnalysis
        /// <summary>
        /// Same flow as DefectmodeAnalysis, applied to the failure cause. It reads feilaarsak from
        /// the analysis, looks it up in t117feilaarsak, and falls back to objekter rows of kategori
        /// RCMFAAR.
        /// </summary>
        public static string DefectCauseAnalysis(cDBConn conn, string s_analysisid, string s_rev, string s_feilaarsak)
        {
            string s_retval = "OK";
            string s_msg_val = "";
            string SAid = s_analysisid;
            try
            {
                DataSet ds = new DataSet();

                bool found_val = false;
                string lookup_val = s_feilaarsak;
                // Only null triggers the analysis read. If the analysis row is missing, no lookup
                // runs and "" is returned.
                if (s_feilaarsak == null)
                {
                    if (s_rev != "0")
                    {
                        SAid = GetRevisionID(conn, s_analysisid, s_rev);
                    }
                    s_retval = conn.GetDataSet(ref ds, "t163rcm_analyse", "select feilaarsak from t163rcm_analyse where analyse_id = " + SqlNumber(SAid));
                   if (s_retval != "OK") { throw new cDBException(s_retval); }
                   if (ds.Tables["t163rcm_analyse"].Rows.Count > 0)
                   {
                       lookup_val = ds.Tables["t163rcm_analyse"].Rows[0]["feilaarsak"].ToString();
                       found_val = true;
                   }
                }
                else
                {
                    found_val = true;
                }
                if (found_val)
                {
                    s_retval = conn.GetDataSet(ref ds, "t117feilaarsak", "select kode, beskrivelse_" + cStartData.LangSuffix + " from t117feilaarsak where kode = '" + EscapeSql(lookup_val) + "'");
                    if (s_retval != "OK") { throw new cDBException(s_retval); }
                    if (ds.Tables["t117feilaarsak"].Rows.Count > 0)
                    {
                        s_msg_val = ds.Tables["t117feilaarsak"].Rows[0]["kode"].ToString() + " - " + ds.Tables["t117feilaarsak"].Rows[0]["beskrivelse_" + cStartData.LangSuffix].ToString();
                    }
                    else
                    {
                        // Runs only when the cause code has no row in t117feilaarsak.
                        s_retval = conn.GetDataSet(ref ds, "objekter", "select kode, navn from objekter where kategori = 'RCMFAAR' and kode = '" + EscapeSql(lookup_val) + "'");
                        if (s_retval != "OK") { throw new cDBException(s_retval); }
                        if (ds.Tables["objekter"].Rows.Count > 0)
                        {
                            s_msg_val = ds.Tables["objekter"].Rows[0]["kode"].ToString() + " - " + ds.Tables["objekter"].Rows[0]["navn"].ToString();
                        }
                    }
                }
            }
            catch (cDBException db_ex)
            {
                s_retval = db_ex.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {

            }
            return s_msg_val;
        }
        #endregion

        #region Analysiscode
        /// <summary>
        /// Returns the description of an RCM code from t174rcm_koder. s_ct selects the kind:
        /// "VEDLTILT" reads vedltype and "LIFETIME" reads levetid. With an analysis id, the stored
        /// column replaces s_c; otherwise s_c is used as given. Any other s_ct keeps s_c and is
        /// used directly as the kodetype.
        /// </summary>
        public static string Analysiscode(cDBConn conn, string s_analysisid, string s_rev, string s_ct, string s_c)
		{
			string s_retval = "OK";
			string s_msg_val = "";
            string s_ctx = s_ct;
            string s_cx = s_c;
            string SAid = s_analysisid;
			try
			{
				DataSet ds = new DataSet();

			    if (SAid != null)
			    {
			        if (s_rev != "0")
			        {
			            SAid = GetRevisionID(conn, s_analysisid, s_rev);
			        }

			        s_retval = conn.GetDataSet(ref ds, "t163rcm_analyse",
			                                   "select vedltype, levetid from t163rcm_analyse where analyse_id = " + SqlNumber(SAid));
			        if (s_retval != "OK")
			        {
			            throw new cDBException(s_retval);
			        }
			        // A missing analysis row leaves s_c in place, so the given code is still
			        // looked up.
			        if (ds.Tables["t163rcm_analyse"].Rows.Count > 0)
			        {
			            if (s_ctx == "VEDLTILT")
			            {
			                s_cx = ds.Tables["t163rcm_analyse"].Rows[0]["vedltype"].ToString();
			            }
			            else if (s_ctx == "LIFETIME")
			            {
			                s_cx = ds.Tables["t163rcm_analyse"].Rows[0]["levetid"].ToString();
			            }
			        }
			        // Empties the data set before it is reused for the code lookup.
			        ds.Tables.Clear();
			    }

                // Maps the caller's kind to the kodetype stored in t174rcm_koder. For example,
                // "LIFETIME" with code 5 queries kodetype 'L' and kode '5'.
                if (s_ctx == "VEDLTILT")
                {
                    s_ctx = "B";
                }
                else if (s_ctx == "LIFETIME")
                {
                    s_ctx = "L";
                }
				// An empty code gives "". A null s_c that was not replaced fails here and goes to
				// the general Exception handler.
				if (s_cx.Length > 0)
				{
                 	s_retval = conn.GetDataSet(ref ds, "t174rcm_koder", "select kode, beskrivelse_" + cStartData.LangSuffix + " from t174rcm_koder where kodetype = '" + EscapeSql(s_ctx) + "' and kode = '" + EscapeSql(s_cx) + "'");
			    	if (s_retval != "OK") { throw new cDBException(s_retval); }
				    if (ds.Tables["t174rcm_koder"].Rows.Count > 0)
				    {
					    // Index 1 is the beskrivelse_<LangSuffix> column, the second column in the
					    // select list.
					    s_msg_val = ds.Tables["t174rcm_koder"].Rows[0][1].ToString();
				    }
				  }
			}
			catch (cDBException db_ex)
			{
				s_retval = db_ex.JTMessage;
			}
			catch (Exception ex)
			{
                cUserMessage.ExceptionHandling(ex);
            }
			finally
			{
	
            }
            return s_msg_val;
        }
        #endregion

        #region NoofJSAnalysis
        /// <summary>
        /// Counts the t168rcm_jobb rows for an analysis, after mapping a revision other than "0" to
        /// its own id. A null id returns 0 without a query. On a database error the count stays at
        /// whatever it held, normally 0.
        /// </summary>
        public static int NoofJSAnalysis(cDBConn conn, string s_analysisid, string s_rev)
        {
            string s_retval = "OK";
            int i_cnt = 0;
            string SAid = s_analysisid;
            try
            {
                DataSet ds = new DataSet();

                if (SAid != null)
                {
                    if (s_rev != "0")
                    {
                        SAid = GetRevisionID(conn, s_analysisid, s_rev);
                    }

                    s_retval = conn.GetInteger("select nvl(count(*),0) from t168rcm_jobb where analyse_id = " + SqlNumber(SAid), ref i_cnt);
                    if (s_retval != "OK") { throw new cDBException(s_retval); }
                }
            }
            catch (cDBException db_ex)
            {
                s_retval = db_ex.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {

            }
            return i_cnt;
        }
        #endregion

        #region GetFirstMaintAction
        /// <summary>
        /// Returns one field of the first action row (vedltilt_id 0) of an analysis.
        /// RCM_VEDLTILT_DESC gives the comment. RCM_VEDLTILT_DEP gives "avd - description" through
        /// t23jobb_kategori, and RCM_VEDLTILT_CIR gives "omstendighet - description" through
        /// t123omstendighet.
        /// </summary>
        public static string GetFirstMaintAction(cDBConn conn, string s_field, string s_analysisid, string s_rev)
        {
            string s_retval = "OK";
            string s_msg_val = "";
            string SAid = s_analysisid;
            string s_sql = "";
            try
            {
                DataSet ds = new DataSet();

                if (SAid != null)
                {
                    if (s_rev != "0")
                    {
                        SAid = GetRevisionID(conn, s_analysisid, s_rev);
                    }
                    switch (s_field)
                    {
                        case "RCM_VEDLTILT_DESC":
                            s_sql = "select kommentar from rcm_vedltilt where vedltilt_id = 0 and analyse_id = " + SqlNumber(SAid);
                            break;
                        case "RCM_VEDLTILT_DEP":
                            // The inner join with t23jobb_kategori means a department code with no
                            // matching category row yields no text.
                            s_sql = "select rcm.avd || ' - ' || t23.beskrivelse_" + cStartData.LangSuffix +
                                    " from rcm_vedltilt rcm, t23jobb_kategori t23 where rcm.avd = t23.jobbkat_k and rcm.vedltilt_id = 0 and rcm.analyse_id = " +
                                    SqlNumber(SAid);
                            break;
                        case "RCM_VEDLTILT_CIR":
                            s_sql = "select rcm.omstendighet || ' - ' || t123.beskrivelse_" + cStartData.LangSuffix +
                                    " from rcm_vedltilt rcm, t123omstendighet t123 where rcm.omstendighet = t123.omstendig_k and rcm.vedltilt_id = 0 and rcm.analyse_id = " +
                                    SqlNumber(SAid);
                            break;
                    }

                    // Any other s_field leaves s_sql empty, so no query runs and "" is returned.
                    if (s_sql != "")
                    {
                        s_retval = conn.GetText(s_sql, ref s_msg_val);
                        if (s_retval != "OK") { throw new cDBException(s_retval); }
                    }
                }
            }
            catch (cDBException db_ex)
            {
                s_retval = db_ex.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
                // A "NOTVALID" result from GetText is shown as empty. Because this sits in
                // finally, it also applies after a caught error.
                if (s_msg_val == "NOTVALID")
                {
                    s_msg_val = "";
                }
            }
            return s_msg_val;
        }
        #endregion

        #region HiddenFuncDefect
        /// <summary>
        /// Shows the hidden-function flag as the localized YES or NO message. With an analysis id,
        /// skjult is read from the analysis; otherwise s_val is used. An empty value gives "".
        /// </summary>
        public static string HiddenFuncDefect(cDBConn conn, string s_analysisid, string s_rev, string s_val)
        {
            string s_retval = "OK";
            string s_msg_val = "";
            string s_valx = s_val;
            string SAid = s_analysisid;
            try
            {
                DataSet ds = new DataSet();

                if (SAid != null)
                {
                    if (s_rev != "0")
                    {
                        SAid = GetRevisionID(conn, s_analysisid, s_rev);
                    }

                    s_retval = conn.GetDataSet(ref ds, "t163rcm_analyse", 
                        "select skjult from t163rcm_analyse where analyse_id = " + SqlNumber(SAid));
                    if (s_retval != "OK")
                    {
                        throw new cDBException(s_retval);
                    }
                    if (ds.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        // If the analysis has no row, s_val is kept.
                        s_valx = ds.Tables["t163rcm_analyse"].Rows[0]["skjult"].ToString();
                    }
                    ds.Tables.Clear();
                }

                // A null s_val that was not replaced fails here and goes to the general Exception
                // handler.
                if (s_valx.Length > 0)
                {
                    // Case-sensitive match. "Y" and "Ja" give YES, while "y", "N" or any other
                    // non-empty text gives NO.
                    if (s_valx == "Yes" || s_valx == "Ja" || s_valx == "J" || s_valx == "Y")
                    {
                        s_msg_val = cJTApplicationText.GetUserMessage("YES");
                    }
                    else
                    {
                        s_msg_val = cJTApplicationText.GetUserMessage("NO");
                    }
                }
            }
            catch (cDBException db_ex)
            {
                s_retval = db_ex.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {

            }
            return s_msg_val;
        }
        #endregion

        #region RelTabIntervalText
        /// <summary>
        /// A revision other than "0" is resolved to its own analysis id. Only the first action row (vedltilt_id
        /// 0) is read. The value and unit are passed to IntervalText with a null id, so no second
        /// query runs.
        /// </summary>
        public static string RelTabIntervalText(cDBConn conn, string s_field, string s_analysisid, string s_rev)
        {
            string s_retval = "OK";
            string s_msg_val = "";
            string SAid = s_analysisid;
            string s_val = "";
            string s_enh = "";
            string s_sql = "";
            try
            {
                // Unlike the other helpers, a null revision is accepted here and keeps the given
                // id.
                if (s_rev != null && s_rev != "0")
                {
                    SAid = GetRevisionID(conn, s_analysisid, s_rev);
                }
                switch (s_field)
                {
                    case "RELTAB_INTERV":
                        // Both queries alias their columns as val and enh, so one read path below
                        // serves either field.
                        s_sql = "select interv val, interv_enh enh from rcm_vedltilt where vedltilt_id = 0 and analyse_id = " + SqlNumber(SAid);
                        break;
                    case "RELTAB_NEDETID":
                        s_sql = "select nedetid val, nedetid_enh enh from rcm_vedltilt where vedltilt_id = 0 and analyse_id = " + SqlNumber(SAid);
                        break;
                }
                DataTable dt = new DataTable();
                s_retval = conn.GetDataTable(ref dt, s_sql);
                if (s_retval != "OK") { throw new cDBException(s_retval); }
                // No action row leaves the result as "".
                if (dt.Rows != null && dt.Rows.Count > 0)
                {
                    s_val = dt.Rows[0]["val"].ToString();
                    s_enh = dt.Rows[0]["enh"].ToString();
                    s_msg_val = IntervalText(conn, null, null, s_val, s_enh, null);
                }
            }
            catch (cDBException db_ex)
            {
                s_retval = db_ex.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {

            }
            return s_msg_val;
        }
        #endregion

        #region IntervalText
        /// <summary>
        /// Formats a numeric value with its unit as "value unit". With an analysis id, it reads the
        /// column named by s_field and the matching &lt;s_field&gt;_enh column; otherwise it uses
        /// s_val and s_val_enh. RelTabIntervalText calls it with a null id to format values it has
        /// already read.
        /// </summary>
        public static string IntervalText(cDBConn conn, string s_analysisid, string s_rev, string s_val, string s_val_enh, string s_field)
		{
			string s_retval = "OK";
			string s_msg_val = "";
            string s_valx = s_val;
            string s_enhx = s_val_enh;
            string SAid = s_analysisid;
			try
			{
				DataSet ds = new DataSet();

			    if (SAid != null)
			    {
			        if (s_rev != "0")
			        {
			            SAid = GetRevisionID(conn, s_analysisid, s_rev);
			        }

			        // s_field becomes part of the SQL text, so SqlIdentifier must accept it. A
			        // null s_field with an id throws cDBException here, and the result stays "".
			        s_retval = conn.GetDataSet(ref ds, "t163rcm_analyse", "select " + SqlIdentifier(s_field) + ", " + SqlIdentifier(s_field) + "_enh from t163rcm_analyse where analyse_id = " + SqlNumber(SAid));
			        if (s_retval != "OK")
			        {
			            throw new cDBException(s_retval);
			        }
			        if (ds.Tables["t163rcm_analyse"].Rows.Count > 0)
			        {
			            s_valx = ds.Tables["t163rcm_analyse"].Rows[0][s_field].ToString();
			            s_enhx = ds.Tables["t163rcm_analyse"].Rows[0][s_field + "_enh"].ToString();
			        }
			        ds.Tables.Clear();
			    }

				// An empty value gives "" without calling cFunctions.IntervalText.
				if (s_valx.Length > 0)
				{
                    // Parsing uses the current culture. Text that is not a number throws and goes
                    // to the general Exception handler.
                    double dTemp = Convert.ToDouble(s_valx);
                    // Whole numbers lose their decimals and others keep one. For example, 12.0
                    // becomes "12" and 2.46 becomes "2.5". Math.Round uses banker's rounding at an
                    // exact midpoint, and ToString follows the current culture's decimal
                    // separator.
                    if (Math.Truncate(dTemp) == dTemp)
                    {
                        s_valx = Math.Truncate(dTemp).ToString();
                    }
                    else
                    {
                        s_valx = Math.Round(dTemp, 1).ToString();
                    }
					// The unit text is computed from the unit code together with the already
					// formatted value.
					s_enhx = cFunctions.IntervalText(s_enhx, s_valx);
					s_msg_val = s_valx + " " + s_enhx;
				}
				else
				{
					s_msg_val = "";
				}
			}
			catch (cDBException db_ex)
			{
				s_retval = db_ex.JTMessage;
			}
			catch (Exception ex)
			{
                cUserMessage.ExceptionHandling(ex);
            }
			finally
			{
	
            }
            return s_msg_val;
        }
        #endregion

        #region AcceptedRisk
        /// <summary>
        /// Returns aks_risiko for the analysis category s_cat from the first row, or "" when there
        /// is no row or an error occurs.
        /// </summary>
        public static string AcceptedRisk(cDBConn conn, string s_cat)
        {
			string s_retval = "OK";
			string s_msg_val = "";
			try
			{
				DataSet ds = new DataSet();
				s_retval = conn.GetDataSet(ref ds, "t233analysekategori", "select aks_risiko from t233analysekategori where kode = '" + EscapeSql(s_cat) + "'");
				if (s_retval != "OK") { throw new cDBException(s_retval); }
				if (ds.Tables[0].Rows.Count > 0)
				{
					s_msg_val = ds.Tables[0].Rows[0][0].ToString();
				}
			}
			catch (cDBException db_ex)
			{
				s_retval = db_ex.JTMessage;
			}
			catch (Exception ex)
			{
                cUserMessage.ExceptionHandling(ex);
            }
			finally
			{
	
            }
            return s_msg_val;
        }
        #endregion

        #region UnAcceptedRisk
        /// <summary>
        /// Looks up by category code alone; the analysis id is passed as null.
        /// </summary>
        public static string UnAcceptedRisk(cDBConn conn, string s_cat)
        {
            return UnAcceptedRisk(conn, s_cat, null);
        }
        /// <summary>
        /// Returns uaks_risiko for a category. When s_aid is given, the category is taken from that
        /// analysis's kategori and s_cat is ignored.
        /// </summary>
        public static string UnAcceptedRisk(cDBConn conn, string s_cat, string s_aid)
        {
            string s_retval = "OK";
            string s_msg_val = "";
            try
            {
                DataSet ds = new DataSet();
                string s_sql = "select uaks_risiko from t233analysekategori where kode = '" + EscapeSql(s_cat) + "'";
                if (s_aid != null)
                {
                    s_sql = "select uaks_risiko from t233analysekategori where kode in (select kategori from t163rcm_analyse where analyse_id = " + SqlNumber(s_aid) + ")";
                }
                s_retval = conn.GetDataSet(ref ds, "t233analysekategori", s_sql);
                if (s_retval != "OK") { throw new cDBException(s_retval); }
                // Only the first row is used if the subquery matches several categories.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    s_msg_val = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (cDBException db_ex)
            {
                s_retval = db_ex.JTMessage;
            }
            catch (Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {

            }
            return s_msg_val;
        }
        #endregion

		#region FindHours
		/// <summary>
		/// s_type chooses the length of a day: "P" uses 7.5 hours and "N" uses 24. A week counts as
		/// 7 days, a month as 30 and a year as 365. For example, 2 weeks of P gives 2 * 7.5 * 7 =
		/// 105, and 1 month of N gives 720. Unit "T" ignores s_type. Any other unit or type returns
		/// 0.
		/// </summary>
		public static double FindHours(string s_type, double i_amount, string s_unit)
		{
			double i_hours = 0;
			// Converts time period to hours
			if (s_unit == "T")	// Hours
				i_hours = i_amount;
			else if (s_unit == "D")	// Days
			{
				if (s_type == "P")	// 7.5 hours in planned time
					i_hours = i_amount * 7.5;
				else if (s_type == "N")	// 24 hours in crewtime
					i_hours = i_amount * 24;
			}
			else if (s_unit == "U")	// Weeks
			{
				if (s_type == "P")
					i_hours = i_amount * 7.5 * 7;
				else if (s_type == "N")
					i_hours = i_amount * 24 * 7;
			}
			else if (s_unit == "M")	// Months
			{
				if (s_type == "P")
					i_hours = i_amount * 7.5 * 30;
				else if (s_type == "N")
					i_hours = i_amount * 24 * 30;
			}
			else if (s_unit == "A")	// Years
			{
				if (s_type == "P")
					i_hours = i_amount * 7.5 * 365;
				else if (s_type == "N")
					i_hours = i_amount * 24 * 365;
			}
			return i_hours;
		}
		#endregion

		#region MaintenanceChosenFrom
		/// <summary>
		/// Only "B" maps to CHOSENFROMDEC. Every other value, including null, maps to MANCHOSEN.
		/// </summary>
		public static string MaintenanceChosenFrom(string s_valg)
		{
			string s_msg= "";
			switch (s_valg)
			{
				case "B" :
					s_msg = cJTApplicationText.GetUserMessage("CHOSENFROMDEC");
					break;
				default :
					s_msg = cJTApplicationText.GetUserMessage("MANCHOSEN");
					break;
			}
			return s_msg;
		}
        #endregion

        #region EscapeSql
        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' SQL literal; for example, a'b
        /// becomes a''b. Null stays null, and concatenation then yields an empty literal.
        /// </summary>
        private static string EscapeSql(string s_value)
        {
            return s_value == null ? null : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Accepts only a plain decimal: an optional sign, a decimal point and surrounding spaces,
        /// parsed in the invariant culture. For example, " 42 " and "-1.5" pass, while "1,5", "1e3"
        /// and "" throw. The original string is returned unchanged, and the exception is caught by
        /// the calling helper's cDBException handler.
        /// </summary>
        private static string SqlNumber(string s_value)
        {
            decimal d_value;
            if (s_value == null || !decimal.TryParse(s_value, NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d_value))
            {
                throw new cDBException("Invalid numeric value");
            }
            return s_value;
        }

        /// <summary>
        /// Accepts a letter or underscore followed by letters, digits or underscores. For example,
        /// "levetid" passes, while "a.b", "x y" and "1x" throw.
        /// </summary>
        private static string SqlIdentifier(string s_value)
        {
            if (s_value == null || !Regex.IsMatch(s_value, "^[A-Za-z_][A-Za-z0-9_]*$"))
            {
                throw new cDBException("Invalid column name");
            }
            return s_value;
        }
        #endregion

        #region ReplaceRCMSQL
        /// <summary>
        /// Expands the shared RCM select for searching. For "RCMJP" it joins analysis a to its
        /// action rows v, the job counts n and the risk r, using Oracle (+) outer joins, so one row
        /// is returned per action row. Action columns are then qualified with v. Other categories
        /// only add the highest_risk outer join. In both cases the rewritten select and the where
        /// text go to cFunctions.AddWhereAnd.
        /// </summary>
        private static string ReplaceRCMSQL(string s_cat, string s_jobselect, string s_wheretotal)
        {
            string s_sql = "";
            if (s_cat == "RCMJP")
            {
                // These replacements run before the join text is inserted. If they ran afterwards,
                // "r_analyse_id" in the join would also be rewritten, into "r_a.analyse_id".
                s_jobselect = s_jobselect.Replace("analyse_id", "a.analyse_id");
                s_wheretotal = s_wheretotal.Replace("analyse_id", "a.analyse_id");
                s_sql = cFunctions.AddWhereAnd(s_jobselect.Replace("from t163rcm_analyse", ", 'RCM' as searchtype, endret_dato as searchdato, 'RCM' as searchkategori, n.antall as antalljs, v.vedltilt_id as vedltilt_id, r.risiko as risiko from t163rcm_analyse a, rcm_vedltilt v, noofjs_analyse n, highest_risk r where a.analyse_id = v.analyse_id and v.analyse_id = n.r_analyse_id(+) and v.vedltilt_id = n.r_vedltilt_id(+) and a.analyse_id = r.r_analyse_id(+)"), s_wheretotal);
                // Each pattern needs a space, "(", "," or ")" next to the name, so an already
                // qualified "v.vedltype" is not matched again. For example, "(vedltype = 'X')"
                // becomes "(v.vedltype = 'X')".
                s_sql = s_sql.Replace(" vedltype", " v.vedltype");
                s_sql = s_sql.Replace("(vedltype", "(v.vedltype");
                s_sql = s_sql.Replace("interv,", "v.interv,");
                s_sql = s_sql.Replace("interv)", "v.interv)");
                s_sql = s_sql.Replace("interv_enh", "v.interv_enh");
                s_sql = s_sql.Replace("nedetid,", "v.nedetid,");
                s_sql = s_sql.Replace("nedetid)", "v.nedetid)");
                s_sql = s_sql.Replace("nedetid_enh", "v.nedetid_enh");
                s_sql = s_sql.Replace(" avd", " v.avd");
                s_sql = s_sql.Replace("(avd", "(v.avd");
                s_sql = s_sql.Replace(" omstendighet", " v.omstendighet");
                s_sql = s_sql.Replace("(omstendighet", "(v.omstendighet");
                // Every occurrence of kommentar is qualified with a. whatever precedes it, so the
                // analysis comment is used, not the action row comment.
                s_sql = s_sql.Replace("kommentar", "a.kommentar");
            }
            else
            {
                s_sql = cFunctions.AddWhereAnd(s_jobselect.Replace("from t163rcm_analyse", ", 'RCM' as searchtype, endret_dato as searchdato, 'RCM' as searchkategori, r.risiko as risiko from t163rcm_analyse a, highest_risk r where a.analyse_id = r.r_analyse_id(+)"), s_wheretotal);
            }
            return s_sql;
        }
        #endregion

        #region AdvancedSearch
        /// <summary>
        /// Runs a search built from qry_list and loads the result into ds as table
        /// "t163rcm_analyse". Returns "OK" or the message of a caught cDBException. Other
        /// exceptions leave the method.
        /// </summary>
        public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list, string s_cat)
		{
			string s_retval = "OK";
			try
			{
                string searchcat = s_cat;
                // Categories starting with ROS or RCM are grouped. The filter then matches
                // kategori by that prefix, so every ROS or RCM subtype is found.
                if (s_cat.StartsWith("ROS")) 
		        { 
                    searchcat = "ROS"; 
                } 
                else if (s_cat.StartsWith("RCM")) 
                { 
                    searchcat = "RCM"; 
                }

                // The ROS select aliases the table as r, so filter columns need the "r." prefix.
                // The RCM select uses none.
                string prefix = searchcat == "ROS" ? "r." : "";
                // Rows with a null status count as open; only status LUKKET is excluded.
                string ros = prefix + "kategori like '" + EscapeSql(searchcat) + "%' and nvl(" + prefix + "status, 'OPEN') <> 'LUKKET'";

                // RCMJP keeps the RCM filter, but it is passed on as s_cat so ReplaceRCMSQL uses
                // its action-level join.
                if (s_cat == "RCMJP")
                {
                    searchcat = "RCM";
                    ros = prefix + "kategori like '" + EscapeSql(searchcat) + "%' and nvl(" + prefix + "status, 'OPEN') <> 'LUKKET'";
                }

                string s_where = BuildAdvancedSearchWhere(qry_list, "RCM", "RCM", prefix);
                s_where = ros + " and " + s_where;
                string s_select = Select_t163rcm_analyse;
                string s_sql = "";
                if (searchcat == "ROS")
                {
                    // When codes are shown instead of names, the u join feeds the u.k1..u.k10
                    // columns. Being an inner join, it drops analyses with no matching equipment
                    // row. Only the ROS SQL is passed through ReplaceSQLText and
                    // ReplaceCodeAndName.
                    s_select = rosanalysefields + "from t163rcm_analyse r" + (showutsname ? "" : " inner join utstyr u on r.objid = u.objid");
                    s_sql = cJTGetDataLists.ReplaceCodeAndName(cJTGetDataLists.ReplaceSQLText(conn, s_select + " where " + s_where, null, null, null, null));
                }
                else
                {
                    s_sql = ReplaceRCMSQL(s_cat, s_select, s_where);
                }

				s_retval = conn.GetDataSet(ref ds, "t163rcm_analyse", s_sql); 
				if (s_retval != "OK") { throw new cDBException(s_retval); }
			}
			catch (cDBException db_ex)
			{
				// Only cDBException is caught, and its message is returned in place of "OK".
				s_retval = db_ex.JTMessage;
			}
            return s_retval;
		}
        #endregion

        #region SimpleSearch
        /// <summary>
        /// Same flow as AdvancedSearch, but the where clause is built from one search value and
        /// usr_qry. An empty s_value returns "OK" without touching ds.
        /// </summary>
        public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry, string s_cat)
		{
			string s_retval = "OK";
			try
			{
				if (s_value.Length > 0)
				{
                    string searchcat = s_cat;
                    if (s_cat.StartsWith("ROS"))
                    {
                        searchcat = "ROS";
                    }
                    else if (s_cat.StartsWith("RCM"))
                    {
                        searchcat = "RCM";
                    }

                    string prefix = searchcat == "ROS" ? "r." : "";
                    string ros = prefix + "kategori like '" + EscapeSql(searchcat) + "%' and nvl(" + prefix + "status, 'OPEN') <> 'LUKKET'";
                    if (s_cat == "RCMJP")
                    {
                        searchcat = "RCM";
                        ros = prefix + "kategori like '" + EscapeSql(searchcat) + "%' and nvl(" + prefix + "status, 'OPEN') <> 'LUKKET'";
                    }

					// The category and status filter always comes first, so results stay limited
					// to the chosen category and to rows not marked LUKKET.
					string s_where = BuildSimpleSearchWhere(s_value, usr_qry, "RCM", prefix);
                    s_where = ros + " and " + s_where;
					if (s_where.Length > 0)
					{
                        string s_select = Select_t163rcm_analyse;
                        string s_sql = "";
                        if (searchcat == "ROS")
                        {
                            s_select = rosanalysefields + "from t163rcm_analyse r" + (showutsname ? "" : " inner join utstyr u on r.objid = u.objid");
                            s_sql = cJTGetDataLists.ReplaceCodeAndName(cJTGetDataLists.ReplaceSQLText(conn, s_select + " where " + s_where, null, null, null, null));
                        }
                        else
                        {
                            s_sql = ReplaceRCMSQL(s_cat, s_select, s_where);
                        }

                        s_retval = conn.GetDataSet(ref ds, "t163rcm_analyse", s_sql); 
                        if (s_retval != "OK") { throw new cDBException(s_retval); }
					}
				}
			}
			catch (cDBException db_ex)
			{
                // The database error is shown to the user here. s_retval still holds the failing
                // status, which is what the caller receives.
                cUserMessage.ShowMessage(db_ex.JTMessage);
            }
            return s_retval;
		}
        #endregion
    }
}
