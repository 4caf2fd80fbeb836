/*
 * Builds display texts for RCM and ROS analyses and runs the analysis searches. Most text helpers
 * take an analysis id and a revision: a revision other than "0" is first resolved through
 * GetRevisionID, one row of t163rcm_analyse is read, and the stored code is turned into a "code -
 * description" string, a yes/no text or an interval with its unit. Each helper catches database
 * failures itself and returns its empty default, so a caller sees "" or 0 rather than an
 * exception. The searches combine a category and status filter with a generated WHERE clause, pick
 * the ROS column list or the RCM join text, and fill the caller's DataSet under the table name
 * "t163rcm_analyse". SqlQuote, SqlId and SqlColumn check or escape every value spliced into the
 * SQL text.
 */
using System;
using System.Collections;

using System.Data;
using System.Globalization;

using CommonLibraries.DatabaseManager;

using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    public partial class cAnalysis : cObject
    {
        /// <summary>
        /// Starts as null; being static, one value is shared by every caller in the process.
        /// </summary>
        public static string defaultRCMType = null;

        /// <summary>
        /// Returns "kode - description" for a failure mode. A non-null s_feilmode is used directly;
        /// only when it is null is the mode read from the analysis row. If that row is missing, the
        /// result is "".
        /// </summary>
        public static string DefectmodeAnalysis(DatabaseHandler conn,
            string s_analysisid, string s_rev, string s_feilmode)
        {
            string s_errmess = "OK";
            string s_return = "";

            string s_analysisid_in = s_analysisid;
            try
            {
                DataSet ds = new DataSet();

                bool continue_afmode = false;
                string s_mode = s_feilmode;

                // An empty string is not null, so it skips the analysis lookup and is searched for
                // as a code as it is.
                if (s_feilmode == null)
                {
                    if (s_rev != "0")
                    {
                        s_analysisid_in = GetRevisionID(conn, s_analysisid, s_rev);
                    }
                    // The same DataSet collects every query under its own table name, so the
                    // tables read here and below sit side by side without overwriting each other.
                    s_errmess = conn.GetDataSet(ds, "t163rcm_analyse",
                        "select feilmode from t163rcm_analyse where analyse_id = " +
                        SqlId(s_analysisid_in));
                    if (s_errmess != "OK")
                    {
                        // GetDataSet reports failure through its return text rather than by
                        // throwing. The thrown DatabaseException is caught at the end of the
                        // method, which then returns "".
                        throw new DatabaseException(s_errmess);
                    }
                    if (ds.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        s_mode = ds.Tables["t163rcm_analyse"].Rows[0]["feilmode"].ToString();
                        continue_afmode = true;
                    }
                }
                else
                {
                    continue_afmode = true;
                }

                if (continue_afmode)
                {
                    // The description column is chosen by cStartData.LangSuffix, so both the
                    // select list and the row lookup below must use the same suffix.
                    s_errmess = conn.GetDataSet(ds, "t116feilmode",
                        "select kode, beskrivelse_" + cStartData.LangSuffix +
                        " from t116feilmode where kode = '" + SqlQuote(s_mode) + "'");
                    if (s_errmess != "OK")
                    {
                        throw new DatabaseException(s_errmess);
                    }
                    if (ds.Tables["t116feilmode"].Rows.Count > 0)
                    {
                        s_return = ds.Tables["t116feilmode"].Rows[0]["kode"].ToString()
                            + " - " + ds.Tables["t116feilmode"].Rows[0]["beskrivelse_" + cStartData.LangSuffix].ToString();
                    }
                    else
                    {
                        // Fallback when the code is not in t116feilmode: objekter rows of category
                        // 'RCMFMOD' supply the name column instead of a description.
                        s_errmess = conn.GetDataSet(ds, "objekter",
                            "select kode, navn from objekter where kategori = 'RCMFMOD' and kode = '" + SqlQuote(s_mode) + "'");
                        if (s_errmess != "OK")
                        {
                            throw new DatabaseException(s_errmess);
                        }
                        if (ds.Tables["objekter"].Rows.Count > 0)
                        {
                            s_return = ds.Tables["objekter"].Rows[0]["kode"].ToString()
                                + " - " + ds.Tables["objekter"].Rows[0]["navn"].ToString();
                        }
                    }
                }
            }
            catch (DatabaseException db_ex)
            {
                s_errmess = db_ex.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return s_return;
        }
        /// <summary>
        /// Same flow as DefectmodeAnalysis, but for the failure cause. It reads feilaarsak, looks
        /// it up in t117feilaarsak, and falls back to objekter rows of category 'RCMFAAR'.
        /// </summary>
        public static string DefectCauseAnalysis(DatabaseHandler conn,
            string s_analysisid, string s_rev, string s_feilaarsak)
        {
            string s_errmess = "OK";
            string s_return = "";

            string s_analysisid_in = s_analysisid;
            try
            {
                DataSet ds = new DataSet();

                bool continue_afmode = false;
                string s_cause = s_feilaarsak;

                if (s_feilaarsak == null)
                {
                    if (s_rev != "0")
                    {
                        s_analysisid_in = GetRevisionID(conn, s_analysisid, s_rev);
                    }
                    s_errmess = conn.GetDataSet(ds, "t163rcm_analyse",
                        "select feilaarsak from t163rcm_analyse where analyse_id = " +
                        SqlId(s_analysisid_in));
                    if (s_errmess != "OK")
                    {
                        throw new DatabaseException(s_errmess);
                    }
                    if (ds.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        s_cause = ds.Tables["t163rcm_analyse"].Rows[0]["feilaarsak"].ToString();
                        continue_afmode = true;
                    }
                }
                else
                {
                    continue_afmode = true;
                }

                if (continue_afmode)
                {
                    s_errmess = conn.GetDataSet(ds, "t117feilaarsak",
                        "select kode, beskrivelse_" + cStartData.LangSuffix +
                        " from t117feilaarsak where kode = '" + SqlQuote(s_cause) + "'");
                    if (s_errmess != "OK")
                    {
                        throw new DatabaseException(s_errmess);
                    }
                    if (ds.Tables["t117feilaarsak"].Rows.Count > 0)
                    {
                        s_return = ds.Tables["t117feilaarsak"].Rows[0]["kode"].ToString()
                            + " - " + ds.Tables["t117feilaarsak"].Rows[0]["beskrivelse_" + cStartData.LangSuffix].ToString();
                    }
                    else
                    {
                        s_errmess = conn.GetDataSet(ds, "objekter",
                            "select kode, navn from objekter where kategori = 'RCMFAAR' and kode = '" + SqlQuote(s_cause) + "'");
                        if (s_errmess != "OK")
                        {
                            throw new DatabaseException(s_errmess);
                        }
                        if (ds.Tables["objekter"].Rows.Count > 0)
                        {
                            s_return = ds.Tables["objekter"].Rows[0]["kode"].ToString()
                                + " - " + ds.Tables["objekter"].Rows[0]["navn"].ToString();
                        }
                    }
                }
            }
            catch (DatabaseException db_ex)
            {
                s_errmess = db_ex.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return s_return;
        }
        /// <summary>
        /// Returns the description of an RCM code. When an analysis id is given, the code comes
        /// from its row: vedltype for s_ct "VEDLTILT" and levetid for "LIFETIME". Otherwise s_c is
        /// used as it stands.
        /// </summary>
        public static string Analysiscode(DatabaseHandler conn,
            string s_analysisid, string s_rev, string s_ct, string s_c)
        {
            string s_errmess = "OK";
            string s_return = "";

            string s_codetype = s_ct;
            string s_code = s_c;
            string s_analysisid_in = s_analysisid;
            try
            {
                DataSet ds = new DataSet();

                // A null analysis id skips the database read entirely, so the caller's s_c is
                // looked up directly.
                if (s_analysisid_in != null)
                {
                    if (s_rev != "0")
                    {
                        s_analysisid_in = GetRevisionID(conn, s_analysisid, s_rev);
                    }
                    s_errmess = conn.GetDataSet(ds, "t163rcm_analyse",
                        "select vedltype, levetid from t163rcm_analyse where analyse_id = " +
                        SqlId(s_analysisid_in));
                    if (s_errmess != "OK")
                    {
                        throw new DatabaseException(s_errmess);
                    }
                    if (ds.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        if (s_codetype == "VEDLTILT")
                        {
                            s_code = ds.Tables["t163rcm_analyse"].Rows[0]["vedltype"].ToString();
                        }
                        else if (s_codetype == "LIFETIME")
                        {
                            s_code = ds.Tables["t163rcm_analyse"].Rows[0]["levetid"].ToString();
                        }
                    }
                    // The tables are cleared so the later GetDataSet starts from an empty DataSet.
                    ds.Tables.Clear();
                }

                // Translates the caller's code type into the kodetype stored in t174rcm_koder:
                // "VEDLTILT" becomes "B" and "LIFETIME" becomes "L". Any other value is passed
                // through unchanged.
                if (s_codetype == "VEDLTILT")
                {
                    s_codetype = "B";
                }
                else if (s_codetype == "LIFETIME")
                {
                    s_codetype = "L";
                }
            
                // An empty code returns "" without a query. A null s_code would throw here, and
                // that exception goes to the general handler.
                if(s_code.Length > 0)
                {
                    s_errmess = conn.GetDataSet(ds, "t174rcm_koder",
                        "select kode, beskrivelse_" + cStartData.LangSuffix + " from t174rcm_koder where kodetype = '" + SqlQuote(s_codetype) + 
                        "' and kode = '" + SqlQuote(s_code) + "'");
                    if (s_errmess != "OK")
                    {
                        throw new DatabaseException(s_errmess);
                    }
                    if (ds.Tables["t174rcm_koder"].Rows.Count > 0)
                    {
                        // Column index 1 is the language-suffixed description, the second item in
                        // the select list.
                        s_return = ds.Tables["t174rcm_koder"].Rows[0][1].ToString();
                    }
                }
            }
            catch (DatabaseException db_ex)
            {
                s_errmess = db_ex.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return s_return;
        }
        /// <summary>
        /// Counts rows in t168rcm_jobb for the analysis, or for its revision when s_rev is not "0".
        /// A null id or a database failure leaves the result at 0.
        /// </summary>
        public static int NoofJSAnalysis(DatabaseHandler conn,
            string s_analysisid, string s_rev)
        {
            string s_errmess = "OK";
            int i_return = 0;
            string s_analysisid_in = s_analysisid;

            try
            {
                DataSet ds = new DataSet();

                if (s_analysisid_in != null)
                {
                    if (s_rev != "0")
                    {
                        s_analysisid_in = GetRevisionID(conn, s_analysisid, s_rev);
                    }
                    // The count is wrapped in isyDBC.isyNvl with "0" so a null result reads back
                    // as the integer 0.
                    s_errmess = conn.GetInteger("select " + isyDBC.isyNvl("count(*)", "0") + 
                        " from t168rcm_jobb where analyse_id = " + SqlId(s_analysisid_in), ref i_return);
                    if (s_errmess != "OK")
                    {
                        throw new DatabaseException(s_errmess);
                    }
                }
            }
            catch (DatabaseException db_ex)
            {
                s_errmess = db_ex.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return i_return;
        }
        /// <summary>
        /// Reads one text from the rcm_vedltilt row with vedltilt_id 0 for the analysis. s_field
        /// picks the text: the comment, the department code joined to its category description, or
        /// the circumstance code joined to its description.
        /// </summary>
        public static string GetFirstMaintAction(DatabaseHandler conn,
            string s_field, string s_analysisid, string s_rev)
        {
            string s_errmess = "OK";
            string s_return = "";

            string s_analysisid_in = s_analysisid;
            string sel_text = "";
            try
            {
                DataSet ds = new DataSet();

                if (s_analysisid_in != null)
                {
                    if (s_rev != "0")
                    {
                        s_analysisid_in = GetRevisionID(conn, s_analysisid, s_rev);
                    }
                    // An s_field not listed here leaves sel_text empty, and the method then
                    // returns "" without querying.
                    switch(s_field)
                    {
                        case "RCM_VEDLTILT_DESC":
                            sel_text = "select kommentar from rcm_vedltilt where vedltilt_id = 0 and analyse_id = " + 
                                SqlId(s_analysisid_in);
                            break;

                        case "RCM_VEDLTILT_DEP":
                            // "||" is SQL string concatenation, so the database returns one value
                            // such as "code - description" for GetText to read.
                            sel_text = "select rcm.avd || ' - ' || t23.beskrivelse_" + cStartData.LangSuffix +  
                                " from rcm_vedltilt rcm, t23jobb_kategori t23 where rcm.avd = t23.jobbkat_k and rcm.vedltilt_id = 0 and rcm.analyse_id = " + 
                                SqlId(s_analysisid_in);
                            break;

                        case "RCM_VEDLTILT_CIR":
                            sel_text = "select rcm.omstendighet || ' - ' || t123.beskrivelse_" + cStartData.LangSuffix +
                                " from rcm_vedltilt rcm, t123omstendighet t123 where rcm.omstendighet = t123.omstendig_k and rcm.vedltilt_id = 0 and rcm.analyse_id = " +
                                SqlId(s_analysisid_in);
                            break;
                    }

                    if (sel_text != "")
                    {
                        s_errmess = conn.GetText(sel_text,
                            ref s_return);
                        if (s_errmess != "OK")
                        {
                            throw new DatabaseException(s_errmess);
                        }
                    }
                }
            }
            catch (DatabaseException db_ex)
            {
                s_errmess = db_ex.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            finally
            {
                // Runs even after an exception, so a "NOTVALID" result is always turned into ""
                // before it is returned.
                if (s_return == "NOTVALID")
                {
                    s_return = "";
                }
            }

            return s_return;
        }
        /// <summary>
        /// Turns the analysis's skjult flag, or s_val when no analysis id is given, into the
        /// localized YES or NO text. An empty value gives "".
        /// </summary>
        public static string HiddenFuncDefect(DatabaseHandler conn,
            string s_analysisid, string s_rev, string s_val)
        {
            string s_errmess = "OK";
            string s_return = "";

            string s_value = s_val;
            string s_analysisid_in = s_analysisid;
            try
            {
                DataSet ds = new DataSet();

                if (s_analysisid_in != null)
                {
                    if (s_rev != "0")
                    {
                        s_analysisid_in = GetRevisionID(conn, s_analysisid, s_rev);
                    }
                    s_errmess = conn.GetDataSet(ds, "t163rcm_analyse",
                            "select skjult from t163rcm_analyse where analyse_id = " + 
                        SqlId(s_analysisid_in));
                    if (s_errmess != "OK")
                    {
                        throw new DatabaseException(s_errmess);
                    }
                    if (ds.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        s_value = ds.Tables["t163rcm_analyse"].Rows[0]["skjult"].ToString();
                    }
                    ds.Tables.Clear();
                }

                if (s_value.Length > 0)
                {
                    // "Yes", "Ja", "J" and "Y" count as yes. The match is case-sensitive, so "y"
                    // or "yes" yield the NO text.
                    if (s_value == "Yes" || s_value == "Ja" ||
                        s_value == "J" || s_value == "Y")
                    {
                        s_return = cJTApplicationText.GetUserMessage("YES");
                    }
                    else
                    {
                        s_return = cJTApplicationText.GetUserMessage("NO");
                    }
                }
            }
            catch (DatabaseException db_ex)
            {
                s_errmess = db_ex.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return s_return;
        }
        /// <summary>
        /// Formats the interval or downtime stored on the rcm_vedltilt row with vedltilt_id 0,
        /// choosing columns by s_field ("RELTAB_INTERV" or "RELTAB_NEDETID"). Unlike the other
        /// helpers, it also accepts a null revision.
        /// </summary>
        public static string RelTabIntervalText(DatabaseHandler conn,
            string s_field, string s_analysisid, string s_rev)
        {
            string s_errmess = "OK";
            string s_return = "";

            string s_analysisid_in = s_analysisid;
            string select_text = "";
            string i_val = "";
            string i_enh = "";

            try
            {
                if (s_rev != null && s_rev != "0")
                {
                    s_analysisid_in = GetRevisionID(conn, s_analysisid, s_rev);
                }
                switch(s_field)
                {
                    case "RELTAB_INTERV": 
                        // Both cases alias their columns as val and enh, so the row reading below
                        // works the same for either field.
                        select_text = "select interv val, interv_enh enh from rcm_vedltilt where vedltilt_id = 0 and analyse_id = " +
                            SqlId(s_analysisid_in);
                        break;

                    case "RELTAB_NEDETID":
                        select_text = "select nedetid val, nedetid_enh enh from rcm_vedltilt where vedltilt_id = 0 and analyse_id = " +
                            SqlId(s_analysisid_in);
                        break;
                }

                DataTable dt = new DataTable();

                s_errmess = conn.GetDataTable(dt,
                    select_text);
                if (s_errmess != "OK")
                {
                    throw new DatabaseException(s_errmess);
                }
                if (dt.Rows != null &&
                    dt.Rows.Count > 0)
                {
                    i_val = dt.Rows[0]["val"].ToString();
                    i_enh = dt.Rows[0]["enh"].ToString();

                    // A null analysis id makes IntervalText skip its own lookup and only format
                    // the value and unit read here.
                    s_return = cAnalysis.IntervalText(conn, null, null, i_val, i_enh, null);
                }
            }
            catch (DatabaseException db_ex)
            {
                s_errmess = db_ex.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return s_return;
        }
        /// <summary>
        /// Formats a number with its unit text. With an analysis id, the value comes from column
        /// s_field and the unit from s_field + "_enh". Otherwise s_val and s_val_enh are formatted
        /// as given.
        /// </summary>
        public static string IntervalText(DatabaseHandler conn,
            string s_analysisid, string s_rev, string s_val, string s_val_enh, string s_field)
        {
            string s_errmess = "OK";
            string s_return = "";

            string s_value = s_val;
            string s_unit = s_val_enh;
            string s_analysisid_in = s_analysisid;
            try
            {
                DataSet ds = new DataSet();

                if (s_analysisid_in != null)
                {
                    if (s_rev != "0")
                    {
                        s_analysisid_in = GetRevisionID(conn, s_analysisid, s_rev);
                    }
                    // s_field is a column name and cannot be quoted, so SqlColumn rejects any
                    // character other than a letter, a digit or '_' before it enters the query.
                    s_errmess = conn.GetDataSet(ds, "t163rcm_analyse",
                        "select " + SqlColumn(s_field) + ", " + SqlColumn(s_field) + "_enh from t163rcm_analyse where analyse_id = " +
                        SqlId(s_analysisid_in));
                    if (s_errmess != "OK")
                    {
                        throw new DatabaseException(s_errmess);
                    }
                    if (ds.Tables["t163rcm_analyse"].Rows.Count > 0)
                    {
                        s_value = ds.Tables["t163rcm_analyse"].Rows[0][s_field].ToString();
                        s_unit = ds.Tables["t163rcm_analyse"].Rows[0][s_field + "_enh"].ToString();
                    }
                    ds.Tables.Clear();
                }

                if (s_value.Length > 0)
                {
                    Double in_valnr = Convert.ToDouble(s_value);

                    // Whole numbers lose their decimals, and anything else is rounded to one
                    // decimal. For example, 12.0 becomes "12" and 2.46 becomes "2.5", written with
                    // the current culture's separator.
                    if (Math.Truncate(in_valnr) == in_valnr)
                    {
                        s_value = Math.Truncate(in_valnr).ToString();
                    }
                    else
                    {
                        s_value = Math.Round(in_valnr, 1).ToString();
                    }

                    // cFunctions.IntervalText receives the formatted value as well as the unit
                    // code, so the unit text it returns can depend on that number.
                    s_unit = cFunctions.IntervalText(s_unit, s_value);

                    s_return = s_value + " " + s_unit;
                }
                else
                {
                    s_return = "";
                }
            }
            catch (DatabaseException db_ex)
            {
                s_errmess = db_ex.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return s_return;
        }

        /// <summary>
        /// Returns the first column of the first t233analysekategori row whose kode equals s_cat
        /// (aks_risiko), or "" when none matches or the query fails.
        /// </summary>
        public static string AcceptedRisk(DatabaseHandler conn,
            string s_cat)
        {
            string s_errmess = "OK";
            string s_return = "";
            try
            {
                DataSet ds = new DataSet();

                s_errmess = conn.GetDataSet(ds, "t233analysekategori",
                    "select aks_risiko from t233analysekategori where kode = '" + SqlQuote(s_cat) + "'");
                if (s_errmess != "OK")
                {
                    throw new DatabaseException(s_errmess);
                }
                if (ds.Tables[0].Rows.Count > 0)
                {
                    s_return = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (DatabaseException db_ex)
            {
                s_errmess = db_ex.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return s_return;
        }
        /// <summary>
        /// Convenience overload that looks the risk up by category only.
        /// </summary>
        public static string UnAcceptedRisk(DatabaseHandler conn,
            string s_cat)
        {
            return UnAcceptedRisk(conn, s_cat, null);
        }
        /// <summary>
        /// Returns uaks_risiko for category s_cat. When s_aid is given, s_cat is ignored and the
        /// category is taken from that analysis's row through a subquery.
        /// </summary>
        public static string UnAcceptedRisk(DatabaseHandler conn,
            string s_cat, string s_aid)
        {
            string s_errmess = "OK";
            string s_return = "";
            try
            {
                DataSet ds = new DataSet();

                string s_sel_text = "select uaks_risiko from t233analysekategori where kode = '" + SqlQuote(s_cat) + "'";
                if (s_aid != null)
                {
                    s_sel_text = "select uaks_risiko from t233analysekategori where kode in (select kategori from t163rcm_analyse where analyse_id = " + SqlId(s_aid) + ")";
                }

                s_errmess = conn.GetDataSet(ds, "t233analysekategori", s_sel_text);
                if (s_errmess != "OK")
                {
                    throw new DatabaseException(s_errmess);
                }
                if (ds.Tables[0].Rows.Count > 0)
                {
                    s_return = ds.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (DatabaseException db_ex)
            {
                s_errmess = db_ex.DatabaseMessage;
            }
            catch (System.Exception ex)
            {
                cUserMessage.ExceptionHandling(ex);
            }
            return s_return;
        }
        /// <summary>
        /// Converts an amount to hours from a unit code. "T" returns the amount unchanged. "D",
        /// "U", "M" and "A" multiply by a per-day factor (7.5 for type "P", 24 for type "N") times
        /// 1, 7, 30 or 365. For example, 2 with "U" and "N" gives 2 × 24 × 7 = 336, and 2 with "D"
        /// and "P" gives 15.
        /// </summary>
        public static double FindHours(string s_type, double i_amount, string s_unit)
        {
            double i_return = 0;

            // An unknown unit, or a type other than "P" or "N" with a non-"T" unit, returns 0.
            if (s_unit == "T")
            {
                i_return = i_amount;
            }
            else if (s_unit == "D")
            {
                if (s_type == "P")
                {
                    i_return = i_amount * 7.5;
                }
                else if (s_type == "N")
                {
                    i_return = i_amount * 24;
                }
            }
            else if (s_unit == "U")
            {
                if (s_type == "P")
                {
                    i_return = i_amount * 7.5 * 7;
                }
                else if (s_type == "N")
                {
                    i_return = i_amount * 24 * 7;
                }
            }
            else if (s_unit == "M")
            {
                if (s_type == "P")
                {
                    i_return = i_amount * 7.5 * 30;
                }
                else if (s_type == "N")
                {
                    i_return = i_amount * 24 * 30;
                }
            }
            else if (s_unit == "A")
            {
                if (s_type == "P")
                {
                    i_return = i_amount * 7.5 * 365;
                }
                else if (s_type == "N")
                {
                    i_return = i_amount * 24 * 365;
                }
            }
            return i_return;
        }

        /// <summary>
        /// "B" maps to the CHOSENFROMDEC text. Every other value, including null, maps to
        /// MANCHOSEN.
        /// </summary>
        public static string MaintenanceChosenFrom(string s_valg)
        {
            if (s_valg == "B")
            {
                return cJTApplicationText.GetUserMessage("CHOSENFROMDEC");
            }
            else
            {
                return cJTApplicationText.GetUserMessage("MANCHOSEN");
            }
        }

        /// <summary>
        /// Select list for ROS searches. It has no FROM clause, so callers append "from
        /// t163rcm_analyse r" and the alias r must match. Each kN column takes the level-N name
        /// from utstyr by matching kategori, nivaa = N and keys k1 through kN against the analysis
        /// object's own utstyr row, and min() reduces that match to one value. The ros*_n columns
        /// add the long descriptions of the ROS codes, and risiko comes from highest_risk.
        /// </summary>
        public static string rosanalysefields =
            "select r.*, " +
            " case when r.parent_objectid = null then null else (select navn_lang from objekter where objectid = r.parent_objectid) end as analyseobjekt, " +
            " case when r.objid = null then null else (select min(replacetextnavn1) from utstyr h, utstyr uts where h.kategori = uts.kategori and h.nivaa = 1 and h.k1 = uts.k1 and uts.objid = r.objid) end as k1, " +
            " case when r.objid = null then null else (select min(replacetextnavn2) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 2 and h.k1 = uts.k1 and h.k2 = uts.k2 and uts.objid = r.objid) end as k2, " +
            " case when r.objid = null then null else (select min(replacetextnavn3) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 3 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and uts.objid = r.objid) end as k3, " +
            " case when r.objid = null then null else (select min(replacetextnavn4) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 4 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and uts.objid = r.objid) end as k4, " +
            " case when r.objid = null then null else (select min(replacetextnavn5) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 5 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and uts.objid = r.objid) end as k5, " +
            " case when r.objid = null then null else (select min(replacetextnavn6) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 6 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and uts.objid = r.objid) end as k6, " +
            " case when r.objid = null then null else (select min(replacetextnavn7) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 7 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and uts.objid = r.objid) end as k7, " +
            " case when r.objid = null then null else (select min(replacetextnavn8) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 8 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and uts.objid = r.objid) end as k8, " +
            " case when r.objid = null then null else (select min(replacetextnavn9) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 9 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and uts.objid = r.objid) end as k9, " +
            " case when r.objid = null then null else (select min(replacetextnavnA) from utstyr h, utstyr uts where h.kategori =  uts.kategori and h.nivaa = 10 and h.k1 = uts.k1 and h.k2 = uts.k2 and h.k3 = uts.k3 and h.k4 = uts.k4 and h.k5 = uts.k5 and h.k6 = uts.k6 and h.k7 = uts.k7 and h.k8 = uts.k8 and h.k9 = uts.k9 and h.k10 = uts.k10 and uts.objid = r.objid) end as k10, " +
            " case when r.roshendelse = null then null else (select beskrivelse_lang from roshendelse where kode = r.roshendelse) end as roshendelse_n, " +
            " case when r.rosarsaksgrp = null then null else (select beskrivelse_lang from rosarsaksgrp where kode = r.rosarsaksgrp) end as rosarsaksgrp_n, " +
            " case when r.rosarsak = null then null else (select beskrivelse_lang from rosarsak where kode = r.rosarsak) end as rosarsak_n, " +
            " case when r.rosoppfolging = null then null else (select beskrivelse_lang from rosoppfolging where kode = r.rosoppfolging) end as rosoppfolging_n, " +
            " case when r.rosstyrbarhet = null then null else (select beskrivelse_lang from rosstyrbarhet where kode = r.rosstyrbarhet) end as rosstyrbarhet_n, " +
            " r.analyse_id as objectid, r.kategori as type, '' as navn, " +
            " r.kategori as variant, " +
            " 'STD' as kategori2, " +
            " (select risiko from highest_risk where r_analyse_id = r.analyse_id) as risiko " +
            "";

        /// <summary>
        /// Comma-separated column list for t163rcm_analyse. It ends with the configured timestamp
        /// column and a trailing space, so text such as "from ..." can follow directly.
        /// </summary>
        private static string fields_t163rcm_analyse =  
            "analyse_id, kategori, revisjon, objid, parent_objectid, analyseobjekt_tekst, funktype, funksjon, funkfeil, opertilst, skjult, feilmode, feilaarsak, " +
            "feileffekt1, feileffekt2, mtbf, mtbf_enh, mdt, mdt_enh, gjelder_for, hendelse_tekst, aarsak_tekst, konsekvens_tekst, frekvens, " +
            "konsekvens, driftstid, levetid, vedltype, anb_vedltype, avd, nedetid, nedetid_enh, okon_int, okon_int_enh, interv, " +
            "interv_enh, omstendighet, status, utfort_av, utfort_dato, endret_av, endret_dato, kommentar, vedltekst, deteksjon, analysetype, " +
            "ledeord, rcm_erfaring, rcm_anb, rcm_innf, rcm_spm, roshendelse, rosarsaksgrp, rosarsak, rosargumenter, rosstyrbarhet, roseksisterende, " +
            "rosoppfolging, historikk, " + FDVLib.cStartData.timestampfieldname + " ";

        /// <summary>
        /// Adds risiko_nr, the numeric conversion of risiko produced by isyDBC.isyToNum, so the
        /// risk can be handled as a number as well as text.
        /// </summary>
        public static string sel_t166rcm_risiko = 
            "select analyse_id, risikopar, konsekvens, sannsynlighet, risiko, " + isyDBC.isyToNum("risiko") + " as risiko_nr, kommentar from t166rcm_risiko";

        /// <summary>
        /// Free-text search over open analyses of a category, filling ds. An empty s_value does
        /// nothing and returns "OK". On a database failure, the message is shown to the user and
        /// also returned, because s_errmess already holds it when the exception is thrown.
        /// </summary>
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds,
            string s_value, cUserQuery usr_qry, string s_cat)
        {
            string s_errmess = "OK";
            try
            {
                if (s_value.Length > 0)
                {
                    string s_s_cat = s_cat;
                    // Category codes are cut to their "ROS" or "RCM" prefix so the LIKE filter
                    // below matches every subcategory. For example, "ROSX" filters on 'ROS%'.
                    if (s_cat.StartsWith("ROS"))
                    {
                        s_s_cat = s_s_cat.Substring(0, 3);
                    }
                    else if (s_cat.StartsWith("RCM"))
                    {
                        s_s_cat = s_s_cat.Substring(0, 3);
                    }

                    // Rows with a null status are treated as 'OPEN', so only rows whose status is
                    // exactly 'LUKKET' are excluded.
                    string s_where = "kategori like '" + SqlQuote(s_s_cat) + "%' and " +
                        isyDBC.isyNvl("status", "'OPEN'") + " <> 'LUKKET'";
                    if (s_cat == "RCMJP")
                    {
                        s_s_cat = "RCM";
                        s_where = "kategori like '" + SqlQuote(s_s_cat) + "%' and " +
                          isyDBC.isyNvl("status", "'OPEN'") + " <> 'LUKKET'";
                    }

                    // The generated search condition is ANDed after the category and status
                    // filter, so both always apply.
                    string sel_where = BuildSimpleSearchWhere(s_value, usr_qry, "RCM");
                    sel_where = s_where + " and " + sel_where;

                    if (sel_where.Length > 0)
                    {
                        string s_selecttext = cAnalysis.Select_t163rcm_analyse;

                        string s_sel_str = "";
                        // ROS results use the aliased rosanalysefields list and pass through
                        // ReplaceSQLText and ReplaceCodeAndName. All other categories go through
                        // ReplaceRCMSQL, which adds the RCM joins.
                        if (s_s_cat == "ROS")
                        {
                            s_selecttext = cAnalysis.rosanalysefields + "from t163rcm_analyse r";
                            s_sel_str = cJTGetDataLists.ReplaceCodeAndName(cJTGetDataLists.ReplaceSQLText(conn, s_selecttext + " where " + sel_where));
                        }
                        else
                        {
                            s_sel_str = ReplaceRCMSQL(s_cat, s_selecttext, sel_where);
                        }

                        // Results always land in a table named "t163rcm_analyse", even for ROS
                        // searches, so callers can read them under one name.
                        s_errmess = conn.GetDataSet(ds, "t163rcm_analyse",
                            s_sel_str);
                        if (s_errmess != "OK")
                        {
                            throw new DatabaseException(s_errmess);
                        }
                    }
                }
            }
            catch (DatabaseException db_ex)
            {
                cUserMessage.ShowMessage(db_ex.DatabaseMessage);
            }
            return s_errmess;
        }
        /// <summary>
        /// Structured search built from the query entries in qry_list, with the same category,
        /// status and ROS/RCM handling as SimpleSearch. It returns "OK" or the database message,
        /// without showing it to the user.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds,
            ArrayList qry_list, string s_cat)
        {
            string s_errmess = "OK";
            try
            {
                string s_s_cat = s_cat;
                if (s_cat.StartsWith("ROS"))
                {
                    s_s_cat = s_s_cat.Substring(0, 3);
                }
                else if (s_cat.StartsWith("RCM"))
                {
                    s_s_cat = s_cat.Substring(0, 3);
                }

                string s_where = "kategori like '" + SqlQuote(s_s_cat) + "%' and " +
                    isyDBC.isyNvl("status", "'OPEN'") + " <> 'LUKKET'";
                if (s_cat == "RCMJP")
                {
                    s_s_cat = "RCM";
                    s_where = "kategori like '" + SqlQuote(s_s_cat) + "%' and " +
                        isyDBC.isyNvl("status", "'OPEN'") + " <> 'LUKKET'";
                }

                // The search condition is always built with "RCM" for both category arguments,
                // whatever s_cat is.
                string sel_where = BuildAdvancedSearchWhere(qry_list, "RCM", "RCM");
                sel_where = s_where + " and " + sel_where;
                
                string s_selecttext = cAnalysis.Select_t163rcm_analyse;
                string s_sel_str = "";
                if (s_s_cat == "ROS")
                {
                    s_selecttext = cAnalysis.rosanalysefields + "from t163rcm_analyse r";
                    s_sel_str = cJTGetDataLists.ReplaceCodeAndName(cJTGetDataLists.ReplaceSQLText(conn, s_selecttext + " where " + sel_where));
                }
                else
                {
                    s_sel_str = ReplaceRCMSQL(s_cat, s_selecttext, sel_where);
                }

                s_errmess = conn.GetDataSet(ds, "t163rcm_analyse",
                    s_sel_str);
                if (s_errmess != "OK")
                {
                    throw new DatabaseException(s_errmess);
                }
            }
            catch (DatabaseException db_ex)
            {
                s_errmess = db_ex.DatabaseMessage;
            }
            return s_errmess;
        }
        /// <summary>
        /// Turns the RCM select text and WHERE clause into the final query. It adds the searchtype,
        /// searchdato and searchkategori columns, the risk from highest_risk and, for "RCMJP", one
        /// row per rcm_vedltilt entry of an analysis.
        /// </summary>
        private static string ReplaceRCMSQL(string s_cat, string s_jobselect, string s_wheretotal)
        {
            string sel_int = "";

            if (s_cat == "RCMJP")
            {
                // Qualifying analyse_id has to happen before the join text is inserted. Done
                // afterwards, the join's own "a.analyse_id" would become "a.a.analyse_id" and
                // "r_analyse_id" would become "r_a.analyse_id".
                s_jobselect = s_jobselect.Replace("analyse_id", "a.analyse_id");
                s_wheretotal = s_wheretotal.Replace("analyse_id", "a.analyse_id");
                // The inner join drops analyses without an rcm_vedltilt row. The left joins keep a
                // row even when noofjs_analyse or highest_risk has no match, leaving antalljs or
                // risiko null.
                sel_int = cFunctions.AddWhereAnd(s_jobselect.Replace("from t163rcm_analyse",
                    ", 'RCM' as searchtype, endret_dato as searchdato, 'RCM' as searchkategori, n.antall as antalljs, v.vedltilt_id as vedltilt_id, r.risiko as risiko " +
                    "from t163rcm_analyse a inner join rcm_vedltilt v on a.analyse_id = v.analyse_id left outer join noofjs_analyse n on v.analyse_id = n.r_analyse_id and v.vedltilt_id = n.r_vedltilt_id left outer join highest_risk r on a.analyse_id = r.r_analyse_id"), s_wheretotal);
                // Columns with these names appear in both joined tables, so each is pinned to v by
                // matching it after a space or "(" or before "," or ")". For example, " avd,
                // nedetid," becomes " v.avd, v.nedetid,".
                sel_int = sel_int.Replace(" vedltype", " v.vedltype");
                sel_int = sel_int.Replace("(vedltype", "(v.vedltype");
                sel_int = sel_int.Replace("interv,", "v.interv,");
                sel_int = sel_int.Replace("interv)", "v.interv)");
                // interv_enh and nedetid_enh are replaced on their own because the "interv," and
                // "nedetid," patterns need the comma right after the name and so never touch them.
                sel_int = sel_int.Replace("interv_enh", "v.interv_enh");
                sel_int = sel_int.Replace("nedetid,", "v.nedetid,");
                sel_int = sel_int.Replace("nedetid)", "v.nedetid)");
                sel_int = sel_int.Replace("nedetid_enh", "v.nedetid_enh");
                sel_int = sel_int.Replace(" avd", " v.avd");
                sel_int = sel_int.Replace("(avd", "(v.avd");
                sel_int = sel_int.Replace(" omstendighet", " v.omstendighet");
                sel_int = sel_int.Replace("(omstendighet", "(v.omstendighet");
                // kommentar is the exception and is tied to the analysis alias a, not to v.
                sel_int = sel_int.Replace("kommentar", "a.kommentar");
            }
            else
            {
                // Outside "RCMJP", the analysis table is aliased a and only highest_risk is
                // left-joined, giving one row per analysis.
                sel_int = cFunctions.AddWhereAnd(s_jobselect.Replace("from t163rcm_analyse",
                    ", 'RCM' as searchtype, endret_dato as searchdato, 'RCM' as searchkategori, r.risiko as risiko from t163rcm_analyse a " +
                    "left outer join highest_risk r on a.analyse_id = r.r_analyse_id"), s_wheretotal);
            }
          
            return sel_int;
        }

        /// <summary>
        /// Doubles every single quote so the value stays inside its SQL string literal. For
        /// example, O'Neil becomes O''Neil. Null returns null, which C# concatenation then inserts
        /// as empty text.
        /// </summary>
        private static string SqlQuote(string s_text)
        {
            if (s_text == null)
            {
                return null;
            }
            return s_text.Replace("'", "''");
        }

        /// <summary>
        /// Returns the id unchanged when it is null, empty, or parses as a long under the invariant
        /// culture, so only integer text reaches the unquoted analyse_id comparisons. Anything else
        /// throws ArgumentException, which the calling helpers pass to their general exception
        /// handler.
        /// </summary>
        private static string SqlId(string s_id)
        {
            long l_id;
            if (string.IsNullOrEmpty(s_id) ||
                long.TryParse(s_id, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_id))
            {
                return s_id;
            }
            throw new ArgumentException("Invalid analysis id.");
        }

        /// <summary>
        /// char.IsLetterOrDigit also accepts non-ASCII letters and digits. Null or empty names are
        /// returned without any check.
        /// </summary>
        private static string SqlColumn(string s_name)
        {
            if (!string.IsNullOrEmpty(s_name))
            {
                foreach (char c in s_name)
                {
                    if (!char.IsLetterOrDigit(c) && c != '_')
                    {
                        throw new ArgumentException("Invalid column name.");
                    }
                }
            }
            return s_name;
        }

    }
}
