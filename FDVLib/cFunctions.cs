/*
 * Static helpers that turn user input into SQL conditions, read budgets, costs, job data and
 * lookup texts through a DatabaseHandler, and map codes, table names and row values to display
 * texts and icon names. Most database methods build SQL by string concatenation, passing text
 * through SqlText and integers through SqlNumber, then turn a status other than "OK" into a
 * DatabaseException. That exception is usually caught in the same method, which shows a message or
 * returns a neutral value such as 0, "" or -1. The cost and budget sums first call
 * GenEqSubTreeWhereStatement to turn an object id into a k1..kN filter for its subtree, then add
 * partial results with DataTable.Compute. Two static fields cache settings read on first use: the
 * condition-limit flag and the risk limits per analysis category.
 */
using System.IO;
using System;
using System.Collections;
using System.Diagnostics;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using System.Data;
using FDVDBLobs;
using DevExpress.XtraGrid.Columns;



namespace FDVLib
{
    // std. library for FDV functions
    public class cFunctions
    {
        #region Data
        /// <summary>
        /// Filled by GetRiskIcon on its first call, from t233analysekategori, with aks_risiko under
        /// key kode + "L" and uaks_risiko under kode + "H". It stays null until then, and nothing
        /// in this class clears it afterwards, so category changes made later in the database are
        /// not picked up by a running process.
        /// </summary>
        private static Hashtable analysis_riskslimits;
        /// <summary>
        /// Cached value of the CondLimitTypeIncludeLike job parameter. Empty means not read yet, so
        /// a parameter that really is empty is requested again on every access of CondIncludeLike.
        /// </summary>
        private static string s_condincludelike = "";
        #endregion

        #region Public methods
        /// <summary>
        /// Cuts the text at the first comma or point and converts only the part before it, so
        /// "12,7" and "12.7" both give 12 with no rounding. The comma is looked for first, so
        /// "1.234,5" becomes "1.234", which fails to convert and gives 0. Any failure, including a
        /// null argument (ToString throws) or text such as "abc", is swallowed by the empty catch
        /// and returns 0.
        /// </summary>
        public static int ISYConvToInt(object obj)
        {
            int i_return = 0;
            try
            {
                if (obj.ToString().Contains(","))
                {
                    i_return = Convert.ToInt32(obj.ToString().Substring(0, obj.ToString().IndexOf(",")));
                }
                else if (obj.ToString().Contains("."))
                {
                    i_return = Convert.ToInt32(obj.ToString().Substring(0, obj.ToString().IndexOf(".")));
                }
                else
                {
                    // Without a separator the object itself goes to Convert.ToInt32, so a boxed
                    // number converts directly, while text must be a plain integer within the int
                    // range.
                    i_return = Convert.ToInt32(obj);
                }
            }
            catch { }
            return i_return;
        }
        public static void SplitProCode(string s_code, out string s_code1, out string s_code2)
        {
            // Both outputs are cleared first, as out parameters require, so every path that finds
            // no usable arrow leaves them as empty strings.
            s_code1 = "";
            s_code2 = "";
            // Only the first arrow counts, so "A->B->C" gives "A" and "B->C". An arrow at position
            // 0 fails the i_pos > 0 test, so "->B" leaves both parts empty.
            int i_pos = s_code.IndexOf("->");
            if (i_pos > 0)
            {
                s_code1 = s_code.Substring(0, i_pos);
                // A trailing arrow such as "A->" gives "A" and an empty second part.
                if (s_code.Length > i_pos + 2)
                    s_code2 = s_code.Substring(i_pos + 2);
            }
        }
        /// <summary>
        /// Read lazily from the job parameters and kept in s_condincludelike. GetConditionNodeIcon
        /// compares it with "J" to decide whether a value exactly on a limit counts as outside the
        /// limits.
        /// </summary>
        public static string CondIncludeLike
        {
            get
            {
                // IsNullOrEmpty also covers a null returned by GetJTParameter, so a missing
                // parameter is asked for again on the next access.
                if (string.IsNullOrEmpty(s_condincludelike))
                {
                    s_condincludelike = cStartData.GetJTParameter("CondLimitTypeIncludeLike");
                }
                return s_condincludelike;
            }
        }
        /// <summary>
        /// Joins texts with a separator, e.g. ("a", "b", ";") gives "a;b". A null or empty old text
        /// returns the new text alone, so no leading separator appears; the new text is not
        /// checked, so an empty one still adds a trailing separator.
        /// </summary>
        public static string AddCharacterSeparatedText(string s_oldtext, string s_newtext, string s_character)
        {
            if (s_oldtext == null || s_oldtext.Length == 0)
            {
                return s_newtext;
            }
            else
            {
                return s_oldtext + s_character + s_newtext;
            }
        }

        /// <summary>
        /// Replaces each line feed byte with the six bytes of "\line ", e.g. a, LF, b becomes
        /// a\line b in eight bytes. When a carriage return comes directly before the line feed, its
        /// byte is overwritten by the backslash, so the pair also becomes "\line ". Without any
        /// line feed the same array instance is returned; otherwise a new array comes back through
        /// the return value and the ref argument still points at the original.
        /// </summary>
        public static byte[] InsertLineFeed(ref byte[] bytes)
        {
            int count_lf = 0;
            bool b_prev = false;
            // First pass: count the line feeds so the output array can be allocated once with
            // enough room.
            for (int i = 0; i < bytes.Length; i++)
            {
                if (bytes[i] == (Byte)10) // "\n" - line feed
                {
                    ++count_lf;
                    b_prev = false;
                }
                else if (bytes[i] == (Byte)13)
                {
                    b_prev = true;
                }
                else
                {
                    b_prev = false;
                }

            }
            // Each line feed grows the data by at most five bytes (one byte becomes six), so
            // count_lf * 5 extra bytes cover every case.
            if (count_lf > 0)
            {
                // insert "\line "
                byte[] bytes_return = new Byte[bytes.Length + (count_lf * 5)];
                // j is the write position in the output and runs ahead of i by five for each
                // expanded line feed.
                int j = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    if (bytes[i] == (Byte)10) // "\n" - line feed
                    {
                        if (!b_prev)
                        {
                            // A line feed without a preceding carriage return is written as
                            // backslash, l, i, n, e and a trailing space.
                            bytes_return[j] = (Byte)92; // "\"
                            ++j;
                            bytes_return[j] = (Byte)108; // "l"
                            ++j;
                            bytes_return[j] = (Byte)105; // "i"
                            ++j;
                            bytes_return[j] = (Byte)110; // "n"
                            ++j;
                            bytes_return[j] = (Byte)101; // "e"
                            ++j;
                            bytes_return[j] = (Byte)32; // space
                            ++j;
                        }
                        else
                        {
                            // With b_prev set, the byte just written at j - 1 is the carriage
                            // return copied in the previous step, so the backslash replaces it and
                            // only "line " is added after it.
                            bytes_return[j - 1] = (Byte)92; // "\"
                            bytes_return[j] = (Byte)108; // "l"
                            ++j;
                            bytes_return[j] = (Byte)105; // "i"
                            ++j;
                            bytes_return[j] = (Byte)110; // "n"
                            ++j;
                            bytes_return[j] = (Byte)101; // "e"
                            ++j;
                            bytes_return[j] = (Byte)32; // space
                            ++j;
                        }
                        // Cleared after each line feed so that a second line feed in a row is
                        // expanded on its own.
                        b_prev = false;
                    }
                    else if (bytes[i] == (Byte)13)
                    {
                        // Carriage returns are copied first and remembered in b_prev, so the
                        // following line feed can take over their position.
                        bytes_return[j] = bytes[i];
                        ++j;
                        b_prev = true;
                    }
                    else
                    {
                        // All other bytes are copied unchanged.
                        bytes_return[j] = bytes[i];
                        ++j;
                        b_prev = false;
                    }
                }
                return bytes_return;
            }
            else
            {
                return bytes;
            }

        }


        /// <summary>
        /// Maps the cost type codes GEBYR, ART and ARTLAGER to their message texts. Every other
        /// value, null included, gets the FAKT_ANNET text, since comparing null with == does not
        /// throw.
        /// </summary>
        public static string FaktKostType(string s_type)
        {
            if (s_type == "GEBYR")
            {
                return cJTApplicationText.GetUserMessage("FAKT_GEBYR");
            }
            else
            {
                if (s_type == "ART")
                {
                    return cJTApplicationText.GetUserMessage("FAKT_ART");
                }
                else
                {
                    if (s_type == "ARTLAGER")
                    {
                        return cJTApplicationText.GetUserMessage("FAKT_ARTLAGER");
                    }
                    else
                    {
                        return cJTApplicationText.GetUserMessage("FAKT_ANNET");
                    }
                }
            }

        }
        /// <summary>
        /// Returns a label for a relation type by its prefix: message texts for the first seven
        /// prefixes and fixed words for the building and property prefixes. Prefixes are tested in
        /// order and the first match wins; none of them is the start of another, so the order does
        /// not change results. An unknown prefix gives "" and a null argument throws at StartsWith.
        /// </summary>
        public static string ObjectRelationType(string s_reltype)
        {
            if (s_reltype.StartsWith("DEF_"))
                return cJTApplicationText.GetUserMessage("GetDEFECT");
            else if (s_reltype.StartsWith("ANA_"))
                return cJTApplicationText.GetUserMessage("GetANALYSIS");
            else if (s_reltype.StartsWith("LEV_"))
                return cJTApplicationText.GetUserMessage("GetLEV");
            else if (s_reltype.StartsWith("PROSJ_"))
                return cJTApplicationText.GetUserMessage("GetPROSJ");
            else if (s_reltype.StartsWith("PERS_"))
                return cJTApplicationText.GetUserMessage("PERSON");
            else if (s_reltype.StartsWith("TOOL_"))
                return cJTApplicationText.GetUserMessage("GetTOOL");
            else if (s_reltype.StartsWith("RESDEL_"))
                return cJTApplicationText.GetUserMessage("GetRESDEL");
            else if (s_reltype.StartsWith("PROBLDROM_"))
                return "Rom";
            else if (s_reltype.StartsWith("PROBLDFLAT_"))
                return "Leilighet";
            else if (s_reltype.StartsWith("PROBLDFLOOR_"))
                return "Etasje";
            else if (s_reltype.StartsWith("PROBLDZONE_"))
                return "Sone";
            else if (s_reltype.StartsWith("PROBLD_"))
                return "Bygning";
            else if (s_reltype.StartsWith("PROGROUND_"))
                return "Grunneiendom";
            else if (s_reltype.StartsWith("PROLAND_"))
                return "Landeiendom";
            else if (s_reltype.StartsWith("INITIATIVE_"))
                return "Tiltak";
            else if (s_reltype.StartsWith("PROCUREMENT_"))
                return "Anskaffelse";
            return "";
        }


        /// <summary>
        /// check if character selected can be an accounting period based on fdv settings
        /// </summary>
        /// <param name="s_value">the selected value</param>
        /// <returns>true or false</returns>
        public static bool CheckValidEcoPeriod(string s_value)
        {
            // Valid period numbers per OkoPeriodType: "Aar" allows only 1, "Tertial" allows 1 to
            // 3, "Kvartal" allows 1 to 4, and any other type allows 1 to 12. Anything outside the
            // switch, such as "0", "13" or "01", stays invalid because b_valid starts false.
            bool b_valid = false;
            if (cStartData.OkoPeriodType == "Aar")
            {
                // we only allow period 1, disable the rest
                if (s_value == (1).ToString())
                {
                    b_valid = true;
                }
            }
            else
            {
                // Values are compared as exact text, so " 1" or "01" match no case and return
                // false.
                switch (s_value)
                {
                    case "1":
                    case "2":
                    case "3":
                        {
                            b_valid = true;
                            break;
                        }
                    // Period 4 exists for quarters and for monthly or unknown types, but not for
                    // tertials.
                    case "4":
                        {
                            if (cStartData.OkoPeriodType == "Tertial")
                            {
                                b_valid = false;
                            }
                            else
                            {
                                b_valid = true;
                            }
                            break;
                        }
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "9":
                    case "10":
                    case "11":
                    case "12":
                        {
                            // Periods 5 to 12 only exist when the type is neither tertial nor
                            // quarter, which in this branch means monthly or an unrecognised type.
                            if (cStartData.OkoPeriodType != "Tertial" && cStartData.OkoPeriodType != "Kvartal")
                            {
                                b_valid = true;
                            }
                            break;
                        }
                }
            }
            return b_valid;
        }
        /// <summary>
        /// finds the accounting period based on given date and fdv settings
        /// </summary>
        /// <param name="dt_date">the given date</param>
        /// <returns>the period</returns>
        public static int FindOkoPeriod(DateTime dt_date)
        {
            // Maps a date to the period number that CheckValidEcoPeriod accepts: tertials cover
            // months 1-4, 5-8 and 9-12, quarters three months each, "Aar" is always 1, and any
            // other type uses the month. A date in July gives tertial 2, quarter 3, or period 7.
            if (cStartData.OkoPeriodType == "Tertial")
            {
                if (dt_date.Month <= 4)
                {
                    return 1;   // 1. tertial
                }
                else
                {
                    if (dt_date.Month <= 8)
                    {
                        return 2;   // 2. tertial
                    }
                    else
                    {
                        return 3;   // 3. tertial
                    }
                }
            }
            else
                if (cStartData.OkoPeriodType == "Kvartal")
            {
                if (dt_date.Month <= 3)
                {
                    return 1;   // 1. kvartal
                }
                else
                {
                    if (dt_date.Month <= 6)
                    {
                        return 2;   // 2. kvartal
                    }
                    else
                    {
                        if (dt_date.Month <= 9)
                        {
                            return 3;   // 3. kvartal
                        }
                        else
                        {
                            return 4;   // 4. kvartal
                        }
                    }
                }
            }
            else if (cStartData.OkoPeriodType == "Aar")
            {
                return 1;
            }
            else
            {
                // Monthly and unrecognised period types both use the month number 1 to 12 as the
                // period.
                return dt_date.Month;
            }
        }








        /// <summary>
        /// Maps a module name to the event that opens its new-item wizard or order entry. The
        /// comparison is exact and case-sensitive, and an unknown module returns "".
        /// </summary>
        public static string GetNewEventForModule(string s_module)
        {
            string s_event = "";
            if (s_module == "Jobbplan")
            {
                s_event = "NewWizard_WorkOrder";
            }
            else if (s_module == "Feil")
            {
                s_event = "NewWizard_Defect";
            }
            else if (s_module == "Avvik")
            {
                s_event = "NewWizard_NonConf";
            }
            else if (s_module == "Bestillinger")
            {
                s_event = "New_Innkjop";
            }
            return s_event;
        }
        /// <summary>
        /// Normalises an id to whole-number text: "0042" gives "42", empty text gives "0", and text
        /// Convert.ToInt64 cannot parse, such as "4.2" or "abc", also gives "0". A boxed double is
        /// rounded to the nearest even integer by Convert.ToInt64, so 4.5 gives "4" and 5.5 gives
        /// "6". A null argument throws inside the try and also returns "0".
        /// </summary>
        public static string ObjectIdToString(object obj)
        {
            try
            {
                // DBNull and empty strings both have empty text and return "0" without reaching
                // the conversion.
                if (obj.ToString().Length > 0)
                {
                    Int64 i_obj = Convert.ToInt64(obj);
                    return i_obj.ToString();
                }
                else
                    return "0";
            }
            catch
            {
                return "0";
            }
        }

        /// <summary>
        /// Accepts an optional leading + or - followed by one or more digits and nothing else:
        /// "-12" and "+7" match, while "1.0", " 5" and "" do not. The range is not checked, so
        /// "99999999999" matches although it exceeds int. A null argument makes Regex.IsMatch throw
        /// ArgumentNullException, and a new Regex is built on every call.
        /// </summary>
        public static bool IsIntegerNumber(string strNumber)
        {
            System.Text.RegularExpressions.Regex objNotWholePattern = new System.Text.RegularExpressions.Regex("^(\\+|-)?\\d+$");
            return objNotWholePattern.IsMatch(strNumber);
        }


        /// <summary>
        /// Returns the id as int only when its text passes IsIntegerNumber: "12" gives 12, while
        /// "12.0", "" and null give 0. Digit strings too large for Int32 pass the regex but
        /// overflow in Convert.ToInt32, and the catch turns that into 0 too.
        /// </summary>
        public static int ObjectIdToInt(object obj)
        {
            try
            {
                // The regex runs before the conversion, so text with spaces, separators or
                // exponents gives 0 without an exception; Convert.ToInt32 receives the original
                // object, so a boxed long converts directly once its text passed the check.
                if (obj.ToString().Length > 0 && IsIntegerNumber(obj.ToString()))
                {
                    return Convert.ToInt32(obj);
                }
                else
                    return 0;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// Empty text gives default(DateTime), the smallest DateTime value; DBNull.ToString() is
        /// empty, so a database null ends there too. Other text is parsed by Convert.ToDateTime
        /// with the current culture and throws on bad input, and a null argument throws
        /// NullReferenceException, since nothing here catches.
        /// </summary>
        public static DateTime JTConvertToDateTime(object obj)
        {
            if (obj.ToString().Length > 0)
                return Convert.ToDateTime(obj);
            else
                return new DateTime();
        }
        /// <summary>
        /// Parses with the current culture; on failure the exception message is shown to the user
        /// and DateTime.Now is returned instead.
        /// </summary>
        public static DateTime StringToDateTime(string dateStr)
        {
            DateTime dt = DateTime.Now;
            try
            {
                // The same text can give different dates on machines with different regional
                // settings, because CultureInfo.CurrentCulture decides the day and month order.
                dt = Convert.ToDateTime(dateStr, System.Globalization.CultureInfo.CurrentCulture);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return dt;
        }
        /// <summary>
        /// Chooses the row whose columns fill the p_..._p parameters and hands it to the DataRow
        /// overload. For t137uts_tekn that is the first row of t243individ, or failing that of
        /// utstyr; for any other table the first row of the table named s_table. When no such table
        /// or row exists, ssql comes back unchanged.
        /// </summary>
        public static string DecodeSQL(System.Data.DataSet ds, string ssql, string s_table)
        {
            System.Data.DataRow dr = null;
            if (s_table.ToLower() == "t137uts_tekn")
            {
                if (ds.Tables.Contains("t243individ"))
                {
                    // A present t243individ or utstyr table must hold at least one row, since
                    // Rows[0] throws IndexOutOfRangeException on an empty table.
                    dr = ds.Tables["t243individ"].Rows[0];
                }
                else if (ds.Tables.Contains("utstyr"))
                {
                    dr = ds.Tables["utstyr"].Rows[0];
                }
                // dr stays null when neither table exists, and the DataRow overload then returns
                // the SQL unchanged.
                return DecodeSQL(dr, ssql, s_table);
            }
            else
            {
                // An empty table name or a DataSet without tables means nothing is replaced.
                if (s_table.Length > 0 && ds.Tables.Count > 0)
                {
                    // ds.Tables[name] returns null for a missing table, so this one check covers a
                    // missing table as well as an empty one.
                    if (ds.Tables[s_table] != null && ds.Tables[s_table].Rows.Count > 0)
                    {
                        System.Data.DataRow row = ds.Tables[s_table].Rows[0];
                        return DecodeSQL(row, ssql, s_table);
                    }
                }
            }
            return ssql;
        }
        /// <summary>
        /// Replaces parameters in given sql
        /// </summary>
        /// <param name="dr">Datarow that has values for parameters</param>
        /// <param name="ssql">sql to replace parameters in</param>
        /// <returns>Replaces parameters in sql</returns>
        /// <remarks>Parameters has the form p_CODE_p in sql.
        /// For example:  p_utstyr_k_p, p_nivaa_p, p_navn_p,
        /// p_person_k_p, p_firma_k_p, p_budsjett_p, ...
        /// Parameters are in lowercase in cut and paste sql, but can be up or lowercase in the Find match function
        /// </remarks>
        public static string DecodeSQL(System.Data.DataRow dr, string ssql, string s_table)
        {

            // Starts from the given SQL; with a null row every replacement is skipped and ssql is
            // returned unchanged.
            string s_decodedSql = ssql;
            if (dr != null)
            {
                // For t137uts_tekn two names are fixed before the general loop: p_tek_nr_p becomes
                // the table name itself and p_utstyr_k_p the row's utstyr_k. A row without a
                // utstyr_k column throws, and the empty catch leaves that parameter in place.
                if (s_table.ToLower() == "t137uts_tekn")
                {
                    s_decodedSql = s_decodedSql.Replace("p_tek_nr_p", s_table);
                    try
                    {
                        string s_utstyr_k = dr["utstyr_k"].ToString();
                        s_decodedSql = s_decodedSql.Replace("p_utstyr_k_p", s_utstyr_k);
                    }
                    catch { }
                }
                // General loop: find the first "p_" and the first "_p", take the text between them
                // as a column name and replace every p_<column>_p with that column's value. It
                // ends when no "p_" is left or when the first one found cannot be resolved; in
                // that case any later parameters are left as they are.
                int begC = -1;
                int endC = -1;
                int i_space = -1;
                bool b_valid;
                b_valid = true;
                while (b_valid)
                {
                    // IndexOf is case-sensitive, so only the lower-case markers "p_" and "_p" are
                    // recognised; the name between them may be in any case.
                    begC = s_decodedSql.IndexOf("p_");
                    if (begC > -1)
                    {
                        // check if end char is found before first space
                        // we see this as the paramater does not get resolved
                        i_space = s_decodedSql.IndexOf(" ", begC);
                        // endC is searched from the start of the string, not from begC, so an
                        // earlier "_p" in the SQL makes endC smaller than begC + 2 and ends the
                        // loop.
                        endC = s_decodedSql.IndexOf("_p");
                        b_valid = false;
                        if (endC >= begC + 2 && (i_space == -1 || i_space > endC))
                        {
                            // Example: in "where objid = p_objid_p" begC is 14 and endC is 21, so
                            // the column name is Substring(16, 5), which is "objid". A space
                            // before endC means the markers do not enclose a single name and the
                            // loop stops.
                            string col = s_decodedSql.Substring(begC + 2, endC - begC - 2);
                            // Column lookup in a DataTable ignores case, so p_NAVN_p finds a
                            // column named navn.
                            if (dr.Table.Columns.Contains(col))
                            {
                                // All occurrences are replaced at once and the value's text goes
                                // in verbatim without quotes, so a text value needs quotes around
                                // the parameter in the SQL itself, e.g. '<p_navn_p>' in quoted
                                // form.
                                s_decodedSql = s_decodedSql.Replace("p_" + col + "_p", dr[col].ToString());
                                b_valid = true;
                            }
                        }

                    }
                    else
                        b_valid = false;
                }

            }
            return s_decodedSql;
        }

        /// <summary>
        /// Maps each weekday to its message text key.
        /// </summary>
        public static string JTDayOfWeek(DateTime d_date)
        {
            if (d_date.DayOfWeek == DayOfWeek.Monday)
            {
                return cJTApplicationText.GetUserMessage("MONDAY");
            }
            else if (d_date.DayOfWeek == DayOfWeek.Tuesday)
            {
                return cJTApplicationText.GetUserMessage("TUESDAY");
            }
            else if (d_date.DayOfWeek == DayOfWeek.Wednesday)
            {
                return cJTApplicationText.GetUserMessage("WEDNESDAY");
            }
            else if (d_date.DayOfWeek == DayOfWeek.Thursday)
            {
                return cJTApplicationText.GetUserMessage("THURSDAY");
            }
            else if (d_date.DayOfWeek == DayOfWeek.Friday)
            {
                return cJTApplicationText.GetUserMessage("FIRDAY");
            }
            else if (d_date.DayOfWeek == DayOfWeek.Saturday)
            {
                return cJTApplicationText.GetUserMessage("SATURDAY");
            }
            else if (d_date.DayOfWeek == DayOfWeek.Sunday)
            {
                return cJTApplicationText.GetUserMessage("SUNDAY");
            }
            else
            {
                return cJTApplicationText.GetUserMessage("MONDAY");
            }
        }






        /// <summary>
        /// Strips a leading comparison operator from the search value and returns it, defaulting to
        /// "=". Two-character operators are tried first, so "&lt;=5" yields "&lt;=" and "5", not
        /// "&lt;" and "=5". A two-character operator needs at least one more character, so "&lt;="
        /// alone falls to the one-character test and gives "&lt;" with value "=", while "&lt;"
        /// alone stays "=" with value "&lt;". One leading space after the operator is also dropped:
        /// "&gt; 5" gives "&gt;" and "5".
        /// </summary>
        public static string GetWhereOperator(ref string s_val)
        {
            string s_Operator = "=";
            if (s_val.Length > 2 && s_val.Substring(0, 2) == "<>")
            {
                s_val = s_val.Substring(2);
                s_Operator = "<>";
            }
            else if (s_val.Length > 2 && s_val.Substring(0, 2) == "<=")
            {
                s_val = s_val.Substring(2);
                s_Operator = "<=";
            }
            else if (s_val.Length > 2 && s_val.Substring(0, 2) == ">=")
            {
                s_val = s_val.Substring(2);
                s_Operator = ">=";
            }
            else if (s_val.Length > 1 && s_val.Substring(0, 1) == "<")
            {
                s_val = s_val.Substring(1);
                s_Operator = "<";

            }
            else if (s_val.Length > 1 && s_val.Substring(0, 1) == ">")
            {
                s_val = s_val.Substring(1);
                s_Operator = ">";
            }
            // Only a single space is removed, so "<  5" keeps one leading space in the value.
            if (s_val.Length > 1 && s_val.Substring(0, 1) == " ")
            {
                s_val = s_val.Substring(1);
            }
            // A % or _ wildcard in the remaining value turns "=" into like and "<>" into not like;
            // other operators keep the wildcard as plain text, so "<>ab%" gives not like with
            // "ab%" while ">ab%" stays ">" with "ab%".
            if (s_val.IndexOf("%") > -1 || s_val.IndexOf("_") > -1)
            {
                if (s_Operator == "=")
                {
                    s_Operator = "like";
                }
                else if (s_Operator == "<>")
                {
                    s_Operator = "not like";
                }
            }
            return s_Operator;
        }
        /// <summary>
        /// Builds a condition without a validate type or search SQL, so only the field-based forms
        /// are produced.
        /// </summary>
        public static string BuildCondition(string s_fieldname, string s_fieldtype, string s_value)
        {
            return BuildCondition(s_fieldname, s_fieldtype, s_value, null, null);
        }
        public static string BuildCondition(string s_fieldname, string s_fieldtype, string s_value, string s_validatetype, string s_searchsql)
        {
            // Builds one WHERE condition from a search value. A value starting with ":" is raw
            // SQL, fieldtype "sql" fills p_value_p in s_fieldname, and otherwise the operator is
            // split off and the value is treated as a date, a number or text according to
            // s_fieldtype.
            string s_where = "";
            // s_val is the working copy that GetWhereOperator and the date loop shorten; s_value
            // keeps the original input.
            string s_val = s_value;
            // Raw SQL escape: ":status = 1" returns "status = 1" exactly as typed, with no
            // operator parsing and no quoting.
            if (s_val.Length > 0 && s_val.Substring(0, 1) == ":")
            {
                return s_val.Substring(1);
            }
            // Only lower-case "sql" is recognised here, while the date, number and checkedit types
            // are compared case-insensitively.
            if (s_fieldtype == "sql")
            {
                // The value is upper-cased and inserted as is into p_value_p, so s_fieldname must
                // already hold the full condition around it.
                return s_fieldname.Replace("p_value_p", s_val.ToUpper());
            }
            // From here the operator is split off, so "<>abc" continues with operator "<>" and
            // value "abc".
            string s_Operator = GetWhereOperator(ref s_val);
            // Date types accept a chain of dates joined by AND or OR, each with its own operator,
            // and the word TODAY with an optional +n or -n day offset; e.g. "TODAY-7" with
            // operator ">=" compares the field against the current time minus seven days.
            if (s_fieldtype.ToLower() == "date" || s_fieldtype.ToLower() == "dato" || s_fieldtype.ToLower() == "dato_nodb" || s_fieldtype.ToLower() == "search_dato")
            {
                try
                {
                    // d_date starts as the current time including the clock time, which is the
                    // value a first part of plain TODAY compares against.
                    DateTime d_date = DateTime.Now;
                    bool b_searchdate = true;
                    string stringOperator = "";
                    // i_j counts the parts handled, used after the loop to decide whether brackets
                    // are needed.
                    int i_j = 0;
                    // Each pass handles the text up to the next AND or OR. Example: ">=D1 AND <D2"
                    // first gives the D1 comparison with ">=", then the rest "<D2" is split again
                    // by GetWhereOperator and the second comparison is joined with " and ".
                    while (b_searchdate)
                    {
                        i_j++;
                        string find_returnV = s_val;
                        int i_pos = find_returnV.IndexOf("AND");
                        // OR is used when there is no AND, or when an OR comes before the first
                        // AND, so "D1 OR D2 AND D3" splits at OR first. The keywords are matched
                        // in upper case only.
                        if (i_pos == -1 || (find_returnV.IndexOf("OR") > -1 && find_returnV.IndexOf("OR") < find_returnV.IndexOf("AND")))
                        {
                            i_pos = find_returnV.IndexOf("OR");
                        }
                        if (i_pos > -1)
                        {
                            // find_returnV now holds only the current part, while s_val still
                            // holds the whole rest of the chain.
                            find_returnV = find_returnV.Substring(0, i_pos);
                        }
                        // TODAY must begin the trimmed part; "TODAY+3" adds three days to d_date
                        // and "TODAY-3" subtracts three.
                        if (find_returnV.IndexOf("TODAY") > -1)
                        {
                            find_returnV = find_returnV.Trim();
                            if (find_returnV.IndexOf("TODAY") == 0)
                            {
                                // Substring(5) removes the word TODAY, leaving an offset such as
                                // "+3", "-3" or nothing.
                                find_returnV = find_returnV.Substring(5).Trim();
                                string s = "";
                                if (find_returnV.StartsWith("+")) s = "add";
                                else if (find_returnV.StartsWith("-")) s = "subtract";
                                if (s.Length > 0)
                                {
                                    find_returnV = find_returnV.Substring(1).Trim();
                                    int i_day = 0;
                                    try
                                    {
                                        // The offset must be a whole number; "+1.5" or "+x" fails
                                        // and counts as 0, which leaves the date unchanged.
                                        i_day = Convert.ToInt32(find_returnV);
                                    }
                                    catch
                                    {
                                        i_day = 0;
                                    }
                                    if (i_day != 0)
                                    {
                                        if (s == "add") d_date = d_date.AddDays(i_day);
                                        else if (s == "subtract") d_date = d_date.AddDays(-i_day);
                                    }
                                }

                            }
                        }
                        else
                        {
                            try
                            {
                                // Text containing SEARCHPARAM is not parsed, so d_date keeps its
                                // current value; any other text that Convert.ToDateTime rejects
                                // switches the operator to like, which compares the date's text
                                // form instead.
                                if (!s_val.Contains("SEARCHPARAM"))
                                {
                                    d_date = Convert.ToDateTime(find_returnV);
                                }
                            }
                            catch
                            {
                                s_Operator = "like";
                            }
                        }
                        if (s_Operator == "=")
                        {
                            // For "=" a field name ending in _fra or _til is a range bound: the
                            // suffix is cut off and the comparison becomes ">=" or "<=", so
                            // "dato_fra" gives dato >= the date. The shortened name stays in
                            // s_fieldname for later parts of the chain.
                            if (s_fieldname.Length > 4 && s_fieldname.Substring(s_fieldname.Length - 4) == "_fra")
                            {
                                s_fieldname = s_fieldname.Remove(s_fieldname.Length - 4);
                                s_where += stringOperator + isyDBC.isyDateCompare(s_fieldname, d_date, ">=");
                            }
                            else if (s_fieldname.Length > 4 && s_fieldname.Substring(s_fieldname.Length - 4) == "_til")
                            {
                                s_fieldname = s_fieldname.Remove(s_fieldname.Length - 4);
                                s_where += stringOperator + isyDBC.isyDateCompare(s_fieldname, d_date, "<=");
                            }
                            else
                            {
                                s_where += stringOperator + isyDBC.isyDateCompare(s_fieldname, d_date, "=");
                            }
                        }
                        else if (s_Operator == "like" || s_Operator == "not like")
                        {

                            // The like form converts the field to text through
                            // isyDBC.isyDateToString and compares it with the whole remaining
                            // s_val, escaped by SqlText, e.g. a value with % matches part of the
                            // date text.
                            s_where += stringOperator + isyDBC.isyDateToString(s_fieldname) + " " + s_Operator + " '" + SqlText(s_val) + "'";
                        }
                        else
                        {
                            // Other operators (<, >, <=, >=, <>) compare with the parsed date
                            // directly, without looking at _fra or _til suffixes.
                            s_where += stringOperator + isyDBC.isyDateCompare(s_fieldname, d_date, s_Operator);
                        }
                        // When a keyword was found, it and everything before it are cut from
                        // s_val, the joining word is stored for the next pass and the next part's
                        // operator is split off.
                        if (i_pos > -1)
                        {
                            if (s_val.IndexOf("AND") == i_pos)
                            {
                                s_val = s_val.Substring(i_pos + 3).Trim();
                                stringOperator = " and ";
                            }
                            else if (s_val.IndexOf("OR") == i_pos)
                            {
                                s_val = s_val.Substring(i_pos + 2).Trim();
                                stringOperator = " or ";
                            }
                            else
                                b_searchdate = false;
                            // Each part of the chain may carry its own operator, e.g. "D1 OR >D2"
                            // gives "=" for the first part and ">" for the second.
                            s_Operator = GetWhereOperator(ref s_val);
                        }
                        else
                        {
                            b_searchdate = false;
                        }

                    }
                    // More than one pass means parts were joined with and or or, so the whole
                    // chain is bracketed to keep an or from mixing with the caller's other
                    // conditions.
                    if (i_j > 1)
                    {
                        s_where = "(" + s_where + ")"; //kan egentlig bare skje når man bruker or, klammen er med for sikkerhets skyld
                    }

                }
                catch
                {
                    // Any exception in the date handling turns the condition into "1 = 2", which
                    // matches no rows.
                    s_where = "1 = 2";
                    //only problemwith date
                }

            }
            else if (s_fieldtype.ToLower() == "number")
            {
                // Number fields: a value that parses as a decimal under the invariant culture
                // (point as separator) is inserted bare, anything else, such as "12,5" or "abc",
                // becomes a quoted literal escaped by SqlText. The operator goes in front, so
                // ">=10" gives "field >= 10".
                decimal d_num;
                if (!decimal.TryParse(s_val, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d_num))
                {
                    s_val = "'" + SqlText(s_val) + "'";
                }
                // With validate type SQL, operator and value are inserted together into p_value_p
                // of the search SQL, e.g. ">5" stays ">5" inside it.
                if (s_validatetype == "SQL" && s_searchsql != null && s_searchsql.Length > 0)
                {
                    s_where = s_searchsql.Replace("p_value_p", s_Operator + s_val.ToUpper());
                }
                else
                {
                    s_where = s_fieldname + " " + s_Operator + " " + s_val.ToUpper();
                }
            }
            else
            {
                // Text fields with validate type SQL put the escaped, upper-cased value into
                // p_value_p without an operator or quotes, so the search SQL must supply both.
                if (s_validatetype == "SQL" && s_searchsql != null && s_searchsql.Length > 0)
                {
                    s_where = s_searchsql.Replace("p_value_p", SqlText(s_val.ToUpper()));
                }
                else if (s_validatetype == "EQSUBTREE" && s_searchsql != null && s_searchsql.Length > 0)
                {
                    // EQSUBTREE treats the value as an object id and replaces p_value_p with the
                    // k1..kN filter of that object's subtree, read through the global
                    // ActiveDatabase handler. s_sub stays empty when the object is not found or
                    // the value is not a number, because GenEqSubTreeWhereStatement then leaves it
                    // unchanged.
                    string s_sub = "";
                    GenEqSubTreeWhereStatement(ActiveDatabase.DatabaseHandler, ref s_sub, s_val);
                    s_where = s_searchsql.Replace("p_value_p", s_sub);


                }
                else if (s_fieldtype.ToLower() == "checkedit") //gild for avm-modulen
                {
                    // checkedit fields: integer values are compared with the field where null
                    // counts as 0, other values as quoted text where null counts as 'N'; both
                    // sides are upper-cased.
                    int int_val;
                    if (Int32.TryParse(s_val, out int_val))    // gild verdier er verdier som kan konverteres til "int"
                    {
                        s_where = "upper(" + isyDBC.isyNvl(s_fieldname, "0") + ") " + s_Operator + " " + s_val.ToUpper();
                    }
                    else //gild for alle andre verdier
                    {
                        s_val = "'" + SqlText(s_val) + "'";
                        s_where = "upper(" + isyDBC.isyNvl(s_fieldname, "'N'") + ") " + s_Operator + " " + s_val.ToUpper();
                    }
                }
                else
                {
                    // Default text comparison: both sides are upper-cased, so the search ignores
                    // case, and the operator may be like after a wildcard was found, e.g. "pump%"
                    // gives upper(field) like 'PUMP%'.
                    s_val = "'" + SqlText(s_val) + "'";
                    s_where = "upper(" + s_fieldname + ") " + s_Operator + " " + s_val.ToUpper();
                }
            }
            return s_where;
        }

        /// <summary>
        /// Joins two conditions with and, returning the new one alone when the first is empty. No
        /// brackets are added, so conditions containing or need their own.
        /// </summary>
        public static string AddAnd(string s_orgwhere, string s_newwhere)
        {
            // Only the length is checked, so s_orgwhere must not be null.
            if (s_orgwhere.Length > 0)
            {
                return s_orgwhere + " and " + s_newwhere;
            }
            else
                return s_newwhere;
        }




        /// <summary>
        /// Appends a condition to a whole statement: when "WHERE" occurs after position 0 (checked
        /// case-insensitively) it adds " and ", otherwise " where ". Any occurrence counts,
        /// including one inside a subquery or a longer word, and an empty condition leaves the
        /// statement unchanged.
        /// </summary>
        public static string AddWhereAnd(string s_sql, string s_where)
        {
            if (s_where.Length > 0)
            {
                if (s_sql.ToUpper().IndexOf("WHERE") > 0)
                {
                    return s_sql + " and " + s_where;
                }
                else
                {
                    return s_sql + " where " + s_where;
                }
            }
            return s_sql;
        }








        /// <summary>
        /// Same WHERE detection as AddWhereAnd but joins with or; no brackets are added, so the
        /// existing where clause and the new condition bind by normal and/or precedence.
        /// </summary>
        public static string AddWhereOr(string s_sql, string s_where)
        {
            if (s_where.Length > 0)
            {
                if (s_sql.ToUpper().IndexOf("WHERE") > 0)
                {
                    return s_sql + " or " + s_where;
                }
                else
                {
                    return s_sql + " where " + s_where;
                }
            }
            return s_sql;
        }



        /// <summary>
        /// Maps the one-letter resource types, which match the RESTYPE letters in the cost queries
        /// below, plus ORDER to fixed names; any other code is returned unchanged.
        /// </summary>
        public static string GetResourceTypeName(string s_type)
        {
            string s_returnV = "";
            // Codes are matched exactly and case-sensitively, so "p" returns "p".
            switch (s_type)
            {
                case "P":
                    s_returnV = "Personell";
                    break;
                case "R":
                    s_returnV = "Artikler";
                    break;
                case "D":
                    s_returnV = "Div. kost";
                    break;
                case "K":
                    s_returnV = "Kostnadsføring";
                    break;
                case "E":
                    s_returnV = "Nedetid";
                    break;
                case "V":
                    s_returnV = "Vaktutrykning";
                    break;
                case "S":
                    s_returnV = "Verktøy";
                    break;
                case "B":
                    s_returnV = "Bilagslinje";
                    break;
                case "ORDER":
                    s_returnV = "Bestillingslinje";
                    break;
                default:
                    s_returnV = s_type;
                    break;
            }
            return s_returnV;
        }
        /// <summary>
        /// Returns tenths of a second since the Unix epoch.
        /// </summary>
        public static long JTTicks()
        {
            // The epoch is built in UTC and compared with UtcNow, so the result does not depend on
            // the local time zone.
            DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime now = DateTime.UtcNow;
            TimeSpan timeSpan = new TimeSpan(now.Ticks - epoch.Ticks);
            // TotalSeconds * 10 gives tenths and the cast to long drops the rest, e.g. 12.34
            // seconds gives 123.
            return (long)(timeSpan.TotalSeconds * 10);
        }
        /// <summary>
        /// Turns an interval code (AAR, MND, UKE, DAG) and a count into the unit text, singular for
        /// "1" and plural otherwise; AAR uses the YEAR text in both cases. The count is compared as
        /// text, so "01" counts as plural, and an unknown code gives "".
        /// </summary>
        public static string JobInterval(string s_int, string s_no)
        {
            if (s_int == "AAR")
            {
                if (s_no == "1")
                    return cJTApplicationText.GetUserMessage("YEAR"); //"år";
                else
                    return cJTApplicationText.GetUserMessage("YEAR"); //"år";
            }
            else if (s_int == "MND")
            {
                if (s_no == "1")
                    return cJTApplicationText.GetUserMessage("MONTH"); //"måned";
                else
                    return cJTApplicationText.GetUserMessage("MONTHS"); //"måneder";
            }
            else if (s_int == "UKE")
            {
                if (s_no == "1")
                    return cJTApplicationText.GetUserMessage("WEEK"); // "uke";
                else
                    return cJTApplicationText.GetUserMessage("WEEKS"); // "uker";
            }
            else if (s_int == "DAG")
            {
                if (s_no == "1")
                    return cJTApplicationText.GetUserMessage("DAY"); //"dag";
                else
                    return cJTApplicationText.GetUserMessage("DAYS"); //"dager";
            }
            else
                return "";
        }
        /// <summary>
        /// Return the text representation of the time interval
        /// </summary>
        /// <param name="s_int">Time interval</param>
        /// <param name="s_no">Nr of timeunits (plural)</param>
        /// <returns>Time interval text</returns>
        public static string IntervalText(string s_int, string s_no)
        {
            // Same singular and plural choice as JobInterval for the one-letter codes A, M, U, D
            // and T, where A does have a plural text YEARS and T adds hours.
            if (s_int == "A")
            {
                if (s_no == "1")
                    return cJTApplicationText.GetUserMessage("YEAR"); // "år";
                else
                    return cJTApplicationText.GetUserMessage("YEARS"); // "år";
            }
            else if (s_int == "M")
            {
                if (s_no == "1")
                    return cJTApplicationText.GetUserMessage("MONTH"); // "måned";
                else
                    return cJTApplicationText.GetUserMessage("MONTHS"); // "måneder";
            }
            else if (s_int == "U")
            {
                if (s_no == "1")
                    return cJTApplicationText.GetUserMessage("WEEK"); // "uke";
                else
                    return cJTApplicationText.GetUserMessage("WEEKS"); // "uker";
            }
            else if (s_int == "D")
            {
                if (s_no == "1")
                    return cJTApplicationText.GetUserMessage("DAY"); // "dag";
                else
                    return cJTApplicationText.GetUserMessage("DAYS"); //"dager";
            }
            else if (s_int == "T")
            {
                if (s_no == "1")
                    return cJTApplicationText.GetUserMessage("HOUR"); // "time";
                else
                    return cJTApplicationText.GetUserMessage("HOURS"); // "timer";
            }
            else
                return "";
        }
        /// <summary>
        /// Always returns the plural text for a one-letter unit, matched case-insensitively; an
        /// unknown unit gives "" and a null unit throws at ToUpper.
        /// </summary>
        public static string GetTimeUnit(string s_unit)
        {
            string s_return = string.Empty;
            switch (s_unit.ToUpper())
            {
                case "T":
                    s_return = cJTApplicationText.GetUserMessage("HOURS");
                    break;
                case "D":
                    s_return = cJTApplicationText.GetUserMessage("DAYS");
                    break;
                case "U":
                    s_return = cJTApplicationText.GetUserMessage("WEEKS");
                    break;
                case "M":
                    s_return = cJTApplicationText.GetUserMessage("MONTHS");
                    break;
                case "A":
                    s_return = cJTApplicationText.GetUserMessage("YEARS");
                    break;
                default:
                    break;
            }
            return s_return;
        }
        /// <summary>
        /// To get the job category name from t249 for the given category code
        /// </summary>
        /// <param name="conn"><see cref="cDBConnection"/></param>
        /// <param name="s_jobcat">Job category code</param>
        /// <returns></returns>
        public static string JobCategory(DatabaseHandler conn, string s_jobcat)
        {
            // Reads the job category description from the language column named beskrivelse_ plus
            // cStartData.LangSuffix. A failure is shown to the user, and whatever GetText left in
            // s_returnJobType, which starts empty, is returned.
            string s_returnV = "OK";
            string s_returnJobType = "";

            try
            {
                // s_jobcat goes through SqlText, so a code containing an apostrophe is matched
                // literally.
                s_returnV = conn.GetText("select beskrivelse_" + cStartData.LangSuffix + " from t249jobbtyper where kode = '" + SqlText(s_jobcat) + "'", ref s_returnJobType);
                // GetText reports errors through its return text; it is turned into a
                // DatabaseException so the shared catch shows the database message.
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return s_returnJobType;
        }
        public static int FindActualJobDuration(DateTime d_start, DateTime d_end)  // weekends are not counted
        {
            // Counts weekdays from d_start to d_end inclusive, comparing dates only, so Monday to
            // the following Sunday gives 5. The start day is always examined once, so an end
            // before the start still gives 1 for a weekday start and 0 for a weekend start.
            bool b_while = true;
            int i_days = 0;
            // d_wd walks one day at a time from d_start, clock time included; only the date part
            // is compared with d_end.
            DateTime d_wd = d_start;
            while (b_while)
            {
                if (d_wd.DayOfWeek != DayOfWeek.Saturday && d_wd.DayOfWeek != DayOfWeek.Sunday)
                    i_days++;
                d_wd = d_wd.AddDays(1);
                if (d_wd.Date > d_end.Date)
                    b_while = false;
            }
            return i_days;
        }
        public static int FindTotalJobDuration(int duration, DateTime d_start)  // weekends are counted
        {
            //added the duration+1 because we felt that the duration were not fully representative to the painted date.
            //example: "Tuesfdag, to days, from tuesday", the task should end on the next friday. That not the case, so we
            //modifyed the method so the duration go up one.

            bool b_while = true;
            // Extends a working-day duration by the weekend days found in the first duration + 1
            // calendar days from d_start, the start day included. Example: duration 2 from a
            // Friday checks Friday, Saturday and Sunday, finds two weekend days and returns 4;
            // from a Monday it returns 2. The added days are not checked again for further
            // weekends.
            int i_days = 0;
            int i_duration = duration;
            while (b_while)
            {

                // Each pass looks at the start day plus i_days, for i_days from 0 up to duration
                // inclusive.
                DateTime d_wd = d_start.AddDays(i_days);
                if (d_wd.DayOfWeek == DayOfWeek.Saturday || d_wd.DayOfWeek == DayOfWeek.Sunday)
                {
                    i_duration++;
                }
                i_days++;
                if (i_days > duration)
                    b_while = false;
            }
            // A duration of 0 or less with no weekend day would come out below 1, e.g. 0 on a
            // weekday, so the result is raised to 1.
            if (i_duration < 1)
                i_duration = 1;



            return i_duration;
        }
        /// <summary>
        /// Builds a variant key from the order flag, category, job code and status. With a
        /// category, special or empty codes give prefix + category + status and a normal code puts
        /// JS in front, so ("X", "ABC", "P", "") gives "JSXP". Without a category the special code
        /// picks a fixed key, so "**" with status "F" and flag "B" gives "BFJF", and any other code
        /// gives JSOH.
        /// </summary>
        public static string GetJobVariant(string s_jobcat, string s_jobcode, string s_status, string s_bestilling)
        {
            string s_variant = "JS";
            string s_prefix = "";

            // Only "B" adds the prefix; any other bestilling value, null included, leaves it
            // empty.
            if (s_bestilling == "B")
            {
                s_prefix = "B";
            }
            if (s_jobcat != null && s_jobcat.Length > 0)
            {
                // These special codes, and an empty or null code, drop the JS part when a category
                // is present.
                if (s_jobcode == null || s_jobcode.Length == 0 || s_jobcode == "++" || s_jobcode == "**" || s_jobcode == "§*" || s_jobcode == "§?" || s_jobcode == "??" || s_jobcode == "+++" || s_jobcode == "+++TASK" || s_jobcode == "++++")
                {
                    s_variant = s_prefix + s_jobcat + s_status; // jobspec + jobcat + status
                }
                else
                {
                    s_variant = s_prefix + "JS" + s_jobcat + s_status; // jobspec + jobcat + status
                }
            }
            else
            {
                if (s_jobcode == null || s_jobcode.Length == 0 || s_jobcode == "++")
                {
                    s_variant = "OH"; // oneTimeJob
                }
                else if (s_jobcode == "**")
                {
                    s_variant = "FJ"; // defectjob	
                }
                else if (s_jobcode == "§*")
                {
                    s_variant = "KF"; // feilstatus_KF
                }
                else if (s_jobcode == "§?")
                {
                    s_variant = "KA"; // feilstatus_KA
                }
                else if (s_jobcode == "??")
                {
                    s_variant = "AJ"; // ncmjob
                }
                else if (s_jobcode == "+++")
                {
                    s_variant = "HIST"; // et for KF eller KA på jobbplan (= historikk)
                }
                else if (s_jobcode == "+++TASK")
                {
                    s_variant = "HISTTASK"; // et oppdrag etter et for KF eller KA på jobbplan (= historikk)
                }
                else if (s_jobcode == "++++")
                {
                    s_variant = "JP"; // jobbpakke (= historikk)
                }
                else
                {
                    s_variant = "JSOH"; // jobspec + jobcat + status
                }
                // Prefix and status are put around the chosen key, e.g. "??" with status "A" and
                // no order flag gives "AJA".
                s_variant = s_prefix + s_variant + s_status; // jobspec + jobcat + status
            }
            return s_variant;
        }
        /// <summary>
        /// Maps control types "1" to "8" to message texts; anything else, null and "" included,
        /// gives the NOTYPE text. WorkOrderControlType and WorkOrderSpecControlType start from this
        /// text before special job codes replace it.
        /// </summary>
        public static string JobControlType(string sControl)
        {
            if (sControl == "1")
            {
                return cJTApplicationText.GetUserMessage("CALENDAR");
            }
            else if (sControl == "2")
            {
                return cJTApplicationText.GetUserMessage("COUNTER");
            }
            else if (sControl == "3")
            {
                return cJTApplicationText.GetUserMessage("METER");
            }
            else if (sControl == "4")
            {
                return cJTApplicationText.GetUserMessage("OMST");
            }
            else if (sControl == "5")
            {
                return cJTApplicationText.GetUserMessage("ONETIMEJOB");
            }
            else if (sControl == "6")
            {
                return cJTApplicationText.GetUserMessage("MULTI");
            }
            else if (sControl == "7")
            {
                return cJTApplicationText.GetUserMessage("CONDCONTROL");
            }
            else if (sControl == "8")
            {
                return cJTApplicationText.GetUserMessage("CORRCONTROL");
            }
            else
            {
                return cJTApplicationText.GetUserMessage("NOTYPE");
            }
        }
        /// <summary>
        /// Passes null for status and every job field, so the history lookup always runs and
        /// supplies them. An id with no history row ends with the NOTYPE text, and a non-numeric id
        /// gives "".
        /// </summary>
        public static string WorkOrderControlType(DatabaseHandler conn, string s_jobobj)
        {
            return WorkOrderControlType(conn, null, null, null, null, null, null, s_jobobj);
        }
        /// <summary>
        /// To get the job specification code for the given job id from t29jobb_spesifikasjon. If job 
        /// has been attended, the code is fetched from the job history table so it is still valid
        /// </summary>
        /// <param name="conn"><see cref="cDBConnection"/></param>
        /// <param name="s_status">Status code</param>
        /// <param name="s_jobspes">Specification code</param>
        /// <param name="s_objid">Job id OBJECTID from t24.. and t100..</param>
        /// <returns></returns>
        public static string WorkOrderSpecificationCode(DatabaseHandler conn, string s_status, string s_jobspes, string s_objid)
        {
            // Returns the job specification code, read from the job history row or, for status F
            // or B, taken from s_jobspes; an empty or blank code becomes the NOTYPE text.
            string s_return = "OK";
            string s_jobbspes = s_jobspes;
            string s_code = "";
            string s_stmt = "";
            // The lookup runs for every status except F and B, null included, since a null status
            // also differs from both. A non-numeric s_objid makes SqlNumber throw a
            // DatabaseException, which ends in "". Only DatabaseException is caught; other
            // exceptions reach the caller.
            try
            {
                // use jobb_spesifikasjon because this is not updated by FDV
                if (s_status == null && s_objid != null || (s_status != "F" && s_status != "B"))
                {

                    // The history row is joined to its specification through js_objectid; the left
                    // join keeps jobs without a specification, whose specification columns are
                    // then null.
                    DataSet ds_styring = new DataSet();
                    s_stmt = "select jp.jobbspes_k, js.styringstype, js.tidant_forf, js.hvatid_forf, js.omstendig_k1 from t24jobb_historikk jp left outer join t29jobb_spesifikasjon js on jp.js_objectid = js.objectid where jp.objectid = " + SqlNumber(s_objid);
                    s_return = conn.GetDataSet(ds_styring, "styring", s_stmt);
                    if (s_return != "OK")
                        throw new DatabaseException(s_return);
                    if (ds_styring.Tables["styring"].Rows.Count > 0)
                    {
                        // With no history row the code passed in is kept.
                        s_jobbspes = ds_styring.Tables["styring"].Rows[0]["jobbspes_k"].ToString();
                    }
                }
                s_code = s_jobbspes;
                // A code made only of spaces also counts as missing.
                if (s_code == null || s_code.Trim() == string.Empty)
                {
                    s_code = cJTApplicationText.GetUserMessage("NOTYPE");
                }
            }
            catch (DatabaseException)
            {
                s_code = "";

            }
            return s_code;
        }
        /// <summary>
        /// To get the job specification code for the given job id from t29jobb_spesifikasjon. If job 
        /// has been attended, the code is fetched from the job history table so it is still valid
        /// </summary>
        /// <param name="conn"><see cref="cDBConnection"/></param>
        /// <param name="s_status">Status code</param>
        /// <param name="s_jobspes">Specification code</param>
        /// <param name="s_contr">Control type</param>
        /// <param name="s_tidant">How often, number</param>
        /// <param name="s_hvatid">How often, interval</param>
        /// <param name="s_omst">Omstendigdet</param>
        /// <param name="s_objid">Job id OBJECTID from t24..</param>
        /// <returns></returns>
        public static string WorkOrderControlType(DatabaseHandler conn, string s_status, string s_jobspes, string s_contr, string s_tidant, string s_hvatid, string s_omst, string s_objid)
        {
            // Describes how a job is controlled: base text from JobControlType, replaced by fixed
            // texts for the special job codes, and for calendar control ("1") followed by count
            // and interval. Example: control "1", tidant "3" and hvatid "MND" give the CALENDAR
            // text, then " - 3 ", then the MONTHS text. Values come from the history row unless
            // the status is F or B, otherwise from the arguments.
            string s_returnV = "OK";
            string s_jobbspes = s_jobspes;
            string s_styringstype = s_contr;
            string s_tidant_forf = s_tidant;
            string s_hvatid_forf = s_hvatid;
            // Starts as "J" and is replaced by the history row's bestilling column; only "B" turns
            // the one-time text into ONETIMEJOBBEST.
            string s_controlType = "J"; //bestilling
            string s_return = "";
            string s_stmt = "";
            // Only DatabaseException is caught, which includes the one SqlNumber throws for a
            // non-numeric id; other exceptions reach the caller.
            try
            {
                // use jobb_spesifikasjon because this is not updated by FDV
                if (s_status == null && s_objid != null || (s_status != "F" && s_status != "B"))
                {

                    DataSet ds_styring = new DataSet();
                    s_stmt = "select jp.jobbspes_k, js.styringstype, js.tidant_forf, js.hvatid_forf, jp.bestilling from t24jobb_historikk jp left outer join t29jobb_spesifikasjon js on jp.js_objectid = js.objectid where jp.objectid = " + SqlNumber(s_objid);
                    s_returnV = conn.GetDataSet(ds_styring, "styring", s_stmt);
                    if (s_returnV != "OK")
                        throw new DatabaseException(s_returnV);
                    if (ds_styring.Tables["styring"].Rows.Count > 0)
                    {
                        // Columns are read by position, so the select list order jobbspes_k,
                        // styringstype, tidant_forf, hvatid_forf, bestilling must stay as written.
                        s_jobbspes = ds_styring.Tables["styring"].Rows[0][0].ToString();
                        s_styringstype = ds_styring.Tables["styring"].Rows[0][1].ToString();
                        s_tidant_forf = ds_styring.Tables["styring"].Rows[0][2].ToString();
                        s_hvatid_forf = ds_styring.Tables["styring"].Rows[0][3].ToString();
                        s_controlType = ds_styring.Tables["styring"].Rows[0][4].ToString();
                    }
                }
                // Base text first; the special codes below replace it, and for calendar control
                // the interval is appended afterwards.
                s_return = JobControlType(s_styringstype);
                // The special codes are compared on the specification code, which comes from the
                // history row or from s_jobspes.
                if (s_jobbspes == "++")
                {
                    if (s_controlType == "B")
                    {
                        s_return = cJTApplicationText.GetUserMessage("ONETIMEJOBBEST");
                    }
                    else
                    {
                        s_return = cJTApplicationText.GetUserMessage("ONETIMEJOB");
                    }
                }
                else if (s_jobbspes == "+++")
                {
                    s_return = cJTApplicationText.GetUserMessage("EXEC_WORK");
                }
                else if (s_jobbspes == "+++TASK")
                {
                    s_return = cJTApplicationText.GetUserMessage("EXEC_WORK");
                }
                else if (s_jobbspes == "++++")
                {
                    s_return = cJTApplicationText.GetUserMessage("JOBBPAKKE");
                }
                else if (s_jobbspes == "**")
                {
                    s_return = cJTApplicationText.GetUserMessage("DEFJOB");
                }
                else if (s_jobbspes == "§*")
                {
                    s_return = cJTApplicationText.GetUserMessage("CA_DEF");
                }
                else if (s_jobbspes == "§?")
                {
                    s_return = cJTApplicationText.GetUserMessage("CA_NC");
                }
                // For calendar control the count and unit are appended; JobInterval takes the
                // interval code first and the count second to choose singular or plural. Values
                // read from a row are never null because ToString turns DBNull into "", but null
                // arguments with no row read would throw at Length.
                if (s_styringstype == "1")
                {
                    if (s_tidant_forf.Length > 0)
                    {
                        s_return += " - " + s_tidant_forf;
                    }
                    if (s_hvatid_forf.Length > 0)
                    {
                        s_return += " " + JobInterval(s_hvatid_forf, s_tidant_forf);
                    }
                }
            }
            catch (DatabaseException)
            {

                s_return = "";

            }
            return s_return;
        }
        /// <summary>
        /// To get the job specification control type for the given job specification id from t29jobb_spesifikasjon
        /// </summary>
        /// <param name="conn"><see cref="cDBConnection"/></param>
        /// <param name="s_objid">Job specification id OBJECTID from t29..</param>
        /// <returns></returns>
        public static string WorkOrderSpecControlType(DatabaseHandler conn, string s_objid)
        {
            // Same text rules as WorkOrderControlType, but read directly from the job
            // specification by its own id and without the ordered one-time variant. The column
            // count check guards the positional reads of columns 0 to 3; without a row every value
            // stays "" and the NOTYPE text results.
            string s_returnV = "OK";
            string s_jobbspes = "";
            string s_styringstype = "";
            string s_tidant_forf = "";
            string s_hvatid_forf = "";
            string s_return = "";
            string s_stmt = "";
            try
            {

                // The specification is read by its own objectid, not through the job history.
                DataSet ds_styring = new DataSet();
                s_stmt = "select js.jobbspes_k, js.styringstype, js.tidant_forf, js.hvatid_forf, js.omstendig_k1 from t29jobb_spesifikasjon js where js.objectid = " + SqlNumber(s_objid);
                s_returnV = conn.GetDataSet(ds_styring, "styring", s_stmt);
                if (s_returnV != "OK")
                    throw new DatabaseException(s_returnV);
                if (ds_styring.Tables["styring"].Rows.Count > 0 && ds_styring.Tables["styring"].Columns.Count > 3)
                {
                    s_jobbspes = ds_styring.Tables["styring"].Rows[0][0].ToString();
                    s_styringstype = ds_styring.Tables["styring"].Rows[0][1].ToString();
                    s_tidant_forf = ds_styring.Tables["styring"].Rows[0][2].ToString();
                    s_hvatid_forf = ds_styring.Tables["styring"].Rows[0][3].ToString();
                }
                s_return = JobControlType(s_styringstype);
                if (s_jobbspes == "++")
                {
                    s_return = cJTApplicationText.GetUserMessage("ONETIMEJOB");
                }
                else if (s_jobbspes == "+++")
                {
                    s_return = cJTApplicationText.GetUserMessage("EXEC_WORK");
                }
                else if (s_jobbspes == "+++TASK")
                {
                    s_return = cJTApplicationText.GetUserMessage("EXEC_WORK");
                }
                else if (s_jobbspes == "++++")
                {
                    s_return = cJTApplicationText.GetUserMessage("JOBBPAKKE");
                }
                else if (s_jobbspes == "**")
                {
                    s_return = cJTApplicationText.GetUserMessage("DEFJOB");
                }
                else if (s_jobbspes == "§*")
                {
                    s_return = cJTApplicationText.GetUserMessage("CA_DEF");
                }
                else if (s_jobbspes == "§?")
                {
                    s_return = cJTApplicationText.GetUserMessage("CA_NC");
                }
                if (s_styringstype == "1")
                {
                    if (s_tidant_forf.Length > 0)
                    {
                        s_return += " - " + s_tidant_forf;
                    }
                    if (s_hvatid_forf.Length > 0)
                    {
                        s_return += " " + JobInterval(s_hvatid_forf, s_tidant_forf);
                    }
                }
            }
            catch (DatabaseException)
            {

                s_return = "";

            }
            return s_return;
        }
        /// <summary>
        /// To get the number of executed jobs for the given job specification id
        /// </summary>
        /// <param name="conn"><see cref="cDBConnection"/></param>
        /// <param name="s_objid">Job specification id OBJECTID from t29..</param>
        /// <returns></returns>
        public static string WorkOrderSpecNoofEx(DatabaseHandler conn, string s_objid)
        {
            // Counts history rows for the specification and returns the count as text; a failed
            // query or a non-numeric id gives "".
            string s_returnV = "OK";
            string s_return = "";
            string s_stmt = "";
            try
            {
                DataSet ds_styring = new DataSet();
                // Only rows with systemstatus L are counted.
                s_stmt = "select count(*) from t24jobb_historikk where systemstatus = 'L' and js_objectid = " + SqlNumber(s_objid);
                s_returnV = conn.GetDataSet(ds_styring, "styring", s_stmt);
                if (s_returnV != "OK")
                    throw new DatabaseException(s_returnV);
                if (ds_styring.Tables["styring"].Rows.Count > 0)
                {
                    s_return = ds_styring.Tables["styring"].Rows[0][0].ToString();
                }
            }
            catch (DatabaseException)
            {
                s_return = "";
            }
            return s_return;
        }
        /// <summary>
        /// Returns table and key names as {main table, main key, property table, property key}:
        /// utstyr, objid, t137uts_tekn, objid for categories U and ADM, and objekter, objectid,
        /// objectprop, objectid otherwise.
        /// </summary>
        public static string[] ObjectTable(string scat, string slevel)
        {
            // The starting values equal the else branch, so every category other than U and ADM
            // gets the objekter tables.
            string[] objTabs = new string[] { "objekter", "objectid", "objectprop", "objectid" };
            if (scat == "U" || scat == "ADM")
            {
                objTabs[0] = "utstyr";
                objTabs[1] = "objid";
                objTabs[2] = "t137uts_tekn";
                objTabs[3] = "objid";
            }
            else
            {
                objTabs[0] = "objekter";
                objTabs[1] = "objectid";
                objTabs[2] = "objectprop";
                objTabs[3] = "objectid";
            }
            return objTabs;
        }
        /// <summary>
        /// Splits a search string into terms separated by spaces or &amp;, keeping double-quoted
        /// phrases whole. Example: pump "main valve"&amp;filter gives pump, main valve and filter.
        /// An empty or all-space input gives an empty list, and a null input throws at Trim.
        /// </summary>
        public static ArrayList DecodeSearchParam(string s_invalue)
        {
            // Spaces at both ends of the whole input are ignored.
            string s_str = s_invalue.Trim();
            ArrayList list = new ArrayList();
            int i_val = 1;
            int i_space = 1;
            int i_fnutt;
            string s_returnV = "";
            // Each pass removes one term from the front of s_str and adds it to the list, until
            // nothing is left.
            while (s_str.Length > 0)
            {
                i_val = -1;
                // A leading quote takes everything up to the next quote as one term; without a
                // closing quote i_val stays -1 and the text is split normally, quote character
                // included.
                if (s_str.Substring(0, 1) == "\"")
                {
                    i_fnutt = s_str.IndexOf("\"", 1);
                    if (i_fnutt > 0)
                    {
                        // The phrase inside the quotes is trimmed, so " main valve " gives "main
                        // valve".
                        s_returnV = s_str.Substring(1, i_fnutt - 1).Trim();
                        if (s_str.Length >= i_fnutt + 1)
                        {
                            s_str = s_str.Substring(i_fnutt + 1).Trim();
                        }
                        else
                        {
                            s_str = "";
                        }
                        i_val = 0;
                    }
                }
                if (i_val == -1)
                {
                    i_val = s_str.IndexOf("&", 0);
                    i_space = s_str.IndexOf(" ", 0);
                    // The nearer of the next space and the next & ends the term.
                    if (i_space > -1 && i_val > -1)
                    {
                        if (i_space < i_val)
                            i_val = i_space;
                    }
                    else if (i_val == -1 && i_space > -1)
                    {
                        i_val = i_space;
                    }
                    // A separator at position 0 does not split; the whole remaining text, trimmed,
                    // becomes the last term.
                    if (i_val > 0)
                    {
                        s_returnV = s_str.Substring(0, i_val).Trim();
                        s_str = s_str.Substring(i_val + 1);
                    }
                    else
                    {
                        s_returnV = s_str.Trim();
                        s_str = "";
                    }
                }
                // Every pass adds exactly one entry, so a pair of empty quotes adds an empty
                // string.
                list.Add(s_returnV);
                if (s_str.Length > 0)
                {
                    // A & directly after a quoted phrase is removed so it does not start the next
                    // term.
                    if (s_str.Substring(0, 1) == "&")
                    {
                        s_str = s_str.Substring(1).Trim();
                    }
                }
            }
            return list;
        }
        /// <summary>
        /// Sums bsum in t85budsjett for one year, period and revision, optionally narrowed to one
        /// account (empty or % means all), one person code and the subtree of an object. Example:
        /// account "4000" and an object id add konto = '4000' and objid in (select objid from
        /// utstyr where &lt;k filter of that object&gt;). Errors are shown and 0 is returned.
        /// </summary>
        public static double GetAccumulatedAccountBudget(DatabaseHandler activeconn, string s_aar, string s_periode, string s_rev, string s_konto, string s_objid, string s_person_k)
        {
            double d_bsum = 0;
                string s_returnV = "OK";
                try
                {
                    DataTable dt_budget = new DataTable();
                    string s_sql = "";
                    // Rows with a null bsum are excluded, and SqlNumber rejects a non-numeric
                    // year, period or revision before any query runs.
                    s_sql = "select " + isyDBC.isyNvl("bsum", "0") + " as bsum " +
                        "from t85budsjett where bsum is not null and aar = " + SqlNumber(s_aar) + " and periode = " + SqlNumber(s_periode) + " and rev = " + SqlNumber(s_rev);
                    // Empty or % selects all accounts, since % alone would otherwise be compared
                    // literally with =.
                    if (s_konto.Length > 0 && s_konto != "%")
                    {
                        s_sql += " and konto = '" + SqlText(s_konto) + "'";
                    }
                    if (s_person_k.Length > 0)
                    {
                        // person_k is compared through in (...) with one quoted value, so it
                        // matches a single code exactly.
                        s_sql += " and person_k in ('" + SqlText(s_person_k) + "')";
                    }
                    string s_return = "";
                    if (s_objid.Length > 0)
                    {
                        // GenEqSubTreeWhereStatement writes the k-level filter of the object's
                        // subtree into s_return.
                        GenEqSubTreeWhereStatement(activeconn, ref s_return, s_objid);
                        s_sql += " and objid in (select objid from utstyr where " + s_return + ")";
                    }
                    // All matching rows are fetched and summed on the client with
                    // DataTable.Compute rather than with sum() in SQL.
                    s_returnV = activeconn.GetDataTable(dt_budget, s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    else
                    {
                        // Compute over a table without rows returns DBNull, which becomes 0.
                        object value = dt_budget.Compute("sum(bsum)", "");
                        try
                        {
                            if (value != null && value != System.DBNull.Value)
                            {
                                d_bsum = Convert.ToDouble(value);
                            }
                            else
                            {
                                d_bsum = 0;
                            }
                        }
                        catch
                        {
                            d_bsum = 0;
                        }
                    }
                    dt_budget.Dispose();
                }
                catch (DatabaseException e)
                {
                    // Database errors show the database message, all others the exception text; 0
                    // is returned in both cases.
                    cUserMessage.ShowMessage(e.DatabaseMessage);
                }
                catch (Exception e)
                {
                    cUserMessage.ShowMessage(e.Message);
                }
            return d_bsum;
        }
        /// <summary>
        /// Finds and returns the accumulated budget for the given account for the given object-tree
        /// </summary>
        /// <param name="s_obj">Top object id</param>
        /// <param name="s_aar">Budget year</param>
        /// <param name="s_periode">Budget accounting period</param>
        /// <param name="s_rev">Budget revision</param>
        /// <param name="s_account">Account code, can be %</param>
        /// <returns>Accumulated Cost figure from budget</returns>
        public static double GetAccumulatedBudget(DatabaseHandler activeconn, string s_obj, string s_aar, string s_periode, string s_rev, string s_konto)
        {
            // Sums the budget of an object's subtree for one year, period and revision, optionally
            // for one account. The SqlNumber calls up front make a non-numeric year, period or
            // revision fail before any query runs, ending in a message and 0.
            double d_bsum = 0;
            string s_returnV = "OK";
            try
            {
                s_aar = SqlNumber(s_aar);
                s_periode = SqlNumber(s_periode);
                s_rev = SqlNumber(s_rev);
                DataTable dt_budget = new DataTable();
                string s_sub = "";
                // A failed subtree lookup aborts with its status text as the message.
                s_returnV = GenEqSubTreeWhereStatement(activeconn, ref s_sub, s_obj);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                string s_sql = "";
                // Both branches share the subtree filter; they differ only in the account
                // condition.
                if (s_konto.Length > 0 && s_konto != "%")
                {
                    s_sql = "select " + isyDBC.isyNvl("bsum", "0") + " as bsum " +
                    "from t85budsjett where bsum is not null and aar = " + s_aar + " and periode = " + s_periode + " and rev = " + s_rev + " and konto = '" + SqlText(s_konto) +
                    "' and objid in (select objid from utstyr where " + s_sub + ")";
                }
                else
                {
                    s_sql = "select " + isyDBC.isyNvl("bsum", "0") + " as bsum " +
                        "from t85budsjett where bsum is not null and aar = " + s_aar + " and periode = " + s_periode + " and rev = " + s_rev +
                        " and objid in (select objid from utstyr where " + s_sub + ")";
                }
                s_returnV = activeconn.GetDataTable(dt_budget, s_sql);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                else
                {
                    object value = dt_budget.Compute("sum(bsum)", "");
                    try
                    {
                        if (value != null && value != System.DBNull.Value)
                        {
                            d_bsum = Convert.ToDouble(value);
                        }
                        else
                        {
                            d_bsum = 0;
                        }
                    }
                    catch
                    {
                        d_bsum = 0;
                    }
                }
                dt_budget.Dispose();
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_bsum;
        }
        /// <summary>
        /// Finds sum of actual cost for the given object tree limited to the given year and
        /// optionally to the given account
        /// </summary>
        /// <param name="s_obj">End object id</param>
        /// <param name="s_aar">Budget year</param>
        /// <param name="s_konto">Account code, can be %</param>
        /// <returns>Accumulated Cost figure</returns>
        public static double GetResourceUseIncurredForObject(DatabaseHandler conn, string s_aar, string s_obj, string s_konto, bool b_pers, bool b_art, bool b_div, bool b_nede, bool b_vakt, bool b_kost, bool b_invoice)
        {
            // Sums basval_pris of t135ressurser for one object and year over the resource types
            // whose flags are set, using RESTYPE P, R, D, E, V, K and B for the seven flags in
            // order. Each type adds two partial sums: rows booked directly on the object id, and
            // rows on job history entries of that object, both optionally limited to one account.
            double d_actualcost = 0;
            string s_returnV = "OK";
            try
            {
                // Year and object id are validated as integers before any SQL is built; a bad
                // value ends in a message and 0.
                s_aar = SqlNumber(s_aar);
                s_obj = SqlNumber(s_obj);
                string s_sql;
                string s_sub = "";
                string s_kontosql = "";
                // A failure to read the object aborts before any sum is taken.
                s_returnV = GenEqSubTreeWhereStatement(conn, ref s_sub, s_obj);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                // Empty or % means every account; otherwise the account condition is appended to
                // each query.
                if (s_konto.Length > 0 && s_konto != "%")
                {
                    s_kontosql = " and konto = '" + SqlText(s_konto) + "'";
                }
                System.Data.DataSet ds = new System.Data.DataSet();
                // The two branches differ only by s_kontosql, which is empty when no account is
                // given, so both build the same SQL in that case.
                if (b_pers)
                {
                    if (s_konto.Length > 0 && s_konto != "%")
                    {
                        // Direct bookings: objectid equals the object id itself and the year comes
                        // from the resource date alone.
                        s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid = " + s_obj + " and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'P'" + s_kontosql;
                    }
                    else
                    {
                        s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid = " + s_obj + " and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'P'";
                    }
                    // A sum without group by returns exactly one row, with nulls turned into 0,
                    // placed in the DataSet table t135ressurser.
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    // Job-linked rows: the history entry must belong to the object and have
                    // systemstatus L, and the year is taken from the resource date or, when that
                    // is null, from the job's pabegynt_dato, compared as text with s_aar.
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'L' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'P'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                // Items (b_art) use RESTYPE R with the same pair of queries as personnel.
                if (b_art)
                {
                    if (s_konto.Length > 0 && s_konto != "%")
                    {
                        s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid = " + s_obj + " and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'R'" + s_kontosql;
                    }
                    else
                    {
                        s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid = " + s_obj + " and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'R'";
                    }
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'L' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'R'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                // Miscellaneous costs (b_div) use RESTYPE D.
                if (b_div)
                {
                    if (s_konto.Length > 0 && s_konto != "%")
                    {
                        s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid = " + s_obj + " and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'D'" + s_kontosql;
                    }
                    else
                    {
                        s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid = " + s_obj + " and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'D'";
                    }
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'L' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'D'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                // Downtime (b_nede) uses RESTYPE E.
                if (b_nede)
                {
                    if (s_konto.Length > 0 && s_konto != "%")
                    {
                        s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid = " + s_obj + " and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'E'" + s_kontosql;
                    }
                    else
                    {
                        s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid = " + s_obj + " and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'E'";
                    }
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'L' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'E'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                // Duty (b_vakt) uses RESTYPE V.
                if (b_vakt)
                {
                    if (s_konto.Length > 0 && s_konto != "%")
                    {
                        s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid = " + s_obj + " and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'V'" + s_kontosql;
                    }
                    else
                    {
                        s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid = " + s_obj + " and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'V'";
                    }
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'L' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'V' " + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                // Direct expenses (b_kost) use RESTYPE K.
                if (b_kost)
                {
                    if (s_konto.Length > 0 && s_konto != "%")
                    {
                        s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid = " + s_obj + " and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'K'" + s_kontosql;
                    }
                    else
                    {
                        s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid = " + s_obj + " and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'K'";
                    }
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    // For K and for B below, the job-linked query has no systemstatus condition,
                    // so rows on jobs in any status are included.
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'K' " + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                // Invoice lines (b_invoice) use RESTYPE B.
                if (b_invoice)
                {
                    if (s_konto.Length > 0 && s_konto != "%")
                    {
                        s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid = " + s_obj + " and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'B'" + s_kontosql;
                    }
                    else
                    {
                        s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid = " + s_obj + " and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'B'";
                    }
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'B'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                // Compute sums res over every row the table holds after the queries. At least one
                // flag must be set, otherwise no query names the table and ds.Tables returns null.
                object value = ds.Tables["t135ressurser"].Compute("Sum(res)", "");
                try
                {
                    if (value != null && value != System.DBNull.Value)
                    {
                        d_actualcost = Convert.ToDouble(value);
                    }
                    else
                    {
                        d_actualcost = 0;
                    }
                }
                catch
                {
                    d_actualcost = 0;
                }
                ds.Dispose();
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_actualcost;
        }
        /// <summary>
        /// Returns true when an existing file cannot be opened for reading, for example while
        /// another process holds it exclusively or access is denied; a missing file gives false.
        /// </summary>
        public static bool ReturnIsFileOpen(string file)
        {
            bool b_retur = false;
            try
            {
                if (File.Exists(file))
                {
                    // OpenRead followed by Close only probes access; nothing is read.
                    File.OpenRead(file).Close();
                }
            }
            catch
            {
                b_retur = true;
            }
            return b_retur;
        }
        /// <summary>
        /// To return if the file is read only
        /// </summary>
        /// <param name="file">The file and path of file</param>
        /// <returns>True is read only</returns>
        public static bool ReturnIsFileReadOnly(string file)
        {
            // True when the read-only attribute is set or when reading the file information
            // throws; a missing file gives false.
            bool b_retur = false;
            try
            {
                if (File.Exists(file))
                {
                    FileInfo fileInfo = new FileInfo(file);
                    if (fileInfo.IsReadOnly)
                    {
                        b_retur = true;
                    }
                }
            }
            catch
            {
                b_retur = true;
            }
            return b_retur;
        }


        /// <summary>
        /// Finds the actual cost stated by the resource records on the job for the given object id
        /// </summary>
        /// <param name="conn"><see cref="cDBConnection"/></param>
        /// <param name="s_aar">Budget year</param>
        /// <param name="s_obj">Object id</param>
        /// <param name="s_konto">Account code</param>
        /// <param name="b_pers">Personell yes/no</param>
        /// <param name="b_art">Items yes/no</param>
        /// <param name="b_div">Miscellaneous yes/no</param>
        /// <param name="b_nede">Downtime yes/no</param>
        /// <param name="b_vakt">Duty time yes/no</param>
        /// <param name="b_kost">Direct expense yes/no</param>
        /// <param name="b_invoice">Invoice</param>
        /// <returns>Actual cost</returns>
        public static double GetResourceUsePlannedForObject(DatabaseHandler conn, string s_aar, string s_obj, string s_konto, bool b_pers, bool b_art, bool b_div, bool b_nede, bool b_vakt, bool b_kost, bool b_invoice)
        {
            // Planned counterpart of the incurred sum: only job-linked rows for the object, on
            // history entries with systemstatus P, one partial sum per flagged type. Direct
            // bookings on the object id are not counted.
            double d_actualcost = 0;
            string s_returnV = "OK";
            try
            {
                s_aar = SqlNumber(s_aar);
                s_obj = SqlNumber(s_obj);
                string s_sql;
                string s_sub = "";
                string s_kontosql = "";
                s_returnV = GenEqSubTreeWhereStatement(conn, ref s_sub, s_obj);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                if (s_konto.Length > 0 && s_konto != "%")
                {
                    s_kontosql = " and konto = '" + SqlText(s_konto) + "'";
                }
                System.Data.DataSet ds = new System.Data.DataSet();
                if (b_pers)
                {
                    // Planned rows only come through jobs, so there is no direct objectid query
                    // here; the year falls back to pabegynt_dato as in the incurred sum.
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                     "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'P' and " +
                     isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'P'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_art)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'P' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'R'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_div)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'P' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'D'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_nede)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'P' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'E'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_vakt)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'P' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'V' " + s_kontosql;

                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_kost)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'P' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'K' " + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_invoice)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'P' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'B'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                // Adds the partial sums of every flagged type; at least one flag must be set for
                // the table to exist.
                object value = ds.Tables["t135ressurser"].Compute("Sum(res)", "");
                try
                {
                    if (value != null && value != System.DBNull.Value)
                    {
                        d_actualcost = Convert.ToDouble(value);
                    }
                    else
                    {
                        d_actualcost = 0;
                    }
                }
                catch
                {
                    d_actualcost = 0;
                }
                ds.Dispose();
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_actualcost;
        }
        /// <summary>
        /// Finds the actual cost stated by the resource records on the job for the given object id
        /// </summary>
        /// <param name="conn"><see cref="cDBConnection"/></param>
        /// <param name="s_aar">Budget year</param>
        /// <param name="s_obj">Object id</param>
        /// <param name="s_konto">Account code</param>
        /// <param name="b_pers">Personell yes/no</param>
        /// <param name="b_art">Items</param>
        /// <param name="b_div">Miscellaneous yes/no</param>
        /// <param name="b_nede">Downtime yes/no</param>
        /// <param name="b_vakt">Duty time yes/no</param>
        /// <param name="b_kost">Direct expense yes/no</param>
        /// <param name="b_invoice">Invoice</param>
        /// <returns>Actual cost</returns>
        public static double GetResourceUseOrderedForObject(DatabaseHandler conn, string s_aar, string s_obj, string s_konto, bool b_pers, bool b_art, bool b_div, bool b_nede, bool b_vakt, bool b_kost, bool b_invoice)
        {
            // Ordered counterpart: job-linked rows for the object on history entries with
            // systemstatus O, one partial sum per flagged type.
            double d_actualcost = 0;
            string s_returnV = "OK";
            try
            {
                s_aar = SqlNumber(s_aar);
                s_obj = SqlNumber(s_obj);
                string s_sql;
                string s_sub = "";
                string s_kontosql = "";
                s_returnV = GenEqSubTreeWhereStatement(conn, ref s_sub, s_obj);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                if (s_konto.Length > 0 && s_konto != "%")
                {
                    s_kontosql = " and konto = '" + SqlText(s_konto) + "'";
                }
                System.Data.DataSet ds = new System.Data.DataSet();
                // Same query shape as the planned sum, with systemstatus O.
                if (b_pers)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                     "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'O' and " +
                     isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'P'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_art)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'O' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'R'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_div)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'O' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'D'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_nede)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'O' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'E'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_vakt)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'O' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'V' " + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_kost)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'O' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'K' " + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_invoice)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid = " + s_obj + " and jh.objectid = re.objectid and jh.systemstatus = 'O' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'B'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                object value = ds.Tables["t135ressurser"].Compute("Sum(res)", "");
                try
                {
                    if (value != null && value != System.DBNull.Value)
                    {
                        d_actualcost = Convert.ToDouble(value);
                    }
                    else
                    {
                        d_actualcost = 0;
                    }
                }
                catch
                {
                    d_actualcost = 0;
                }
                ds.Dispose();
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_actualcost;
        }
        /// <summary>
        /// Finds the actual cost stated by the resource records on the job for the given object id
        /// </summary>
        /// <param name="conn"><see cref="cDBConnection"/></param>
        /// <param name="s_aar">Budget year</param>
        /// <param name="s_obj">Object id</param>
        /// <param name="s_konto">Account code</param>
        /// <param name="b_pers">Personell yes/no</param>
        /// <param name="b_art">Items yes/no</param>
        /// <param name="b_div">Miscellaneous yes/no</param>
        /// <param name="b_nede">Downtime yes/no</param>
        /// <param name="b_vakt">Duty yes/no</param>
        /// <param name="b_kost">Direct expense yes/no</param>
        /// <param name="b_invoice">Invoice</param>
        /// <returns>Actual cost</returns>
        public static double GetAccResourceUseIncurredForObject(DatabaseHandler conn, string s_aar, string s_obj, string s_konto, bool b_pers, bool b_art, bool b_div, bool b_nede, bool b_vakt, bool b_kost, bool b_invoice)
        {
            // Accumulated incurred sum: like GetResourceUseIncurredForObject, but the object
            // filter covers the object and every object below it, e.g. a level-2 object with codes
            // A and B includes every utstyr row with k1 = 'A' and k2 = 'B'.
            double d_actualcost = 0;
            string s_returnV = "OK";
            try
            {
                s_aar = SqlNumber(s_aar);
                s_obj = SqlNumber(s_obj);
                string s_sql;
                string s_sub = "";
                string s_kontosql = "";
                s_returnV = GenEqSubTreeWhereStatement(conn, ref s_sub, s_obj);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                if (s_konto.Length > 0 && s_konto != "%")
                {
                    s_kontosql = " and konto = '" + SqlText(s_konto) + "'";
                }
                System.Data.DataSet ds = new System.Data.DataSet();
                if (b_pers)
                {
                    // Direct bookings on any object of the subtree: objectid is compared with the
                    // utstyr ids matched by the subtree filter.
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                     "from t135ressurser where objectid in (select objid from utstyr where " + s_sub + ") and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'P'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    // Job-linked rows on any object of the subtree whose history entry has
                    // systemstatus L.
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'L' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'P'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_art)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid in (select objid from utstyr where " + s_sub + ") and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'R'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'L' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'R'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_div)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid in (select objid from utstyr where " + s_sub + ") and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'D'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'L' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'D'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_nede)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid in (select objid from utstyr where " + s_sub + ") and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'E'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'L' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'E'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_vakt)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid in (select objid from utstyr where " + s_sub + ") and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'V'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'L' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'V'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_kost)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid in (select objid from utstyr where " + s_sub + ") and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'K'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    // As in the single-object sum, the K and B job-linked queries have no
                    // systemstatus condition.
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'K'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_invoice)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser where objectid in (select objid from utstyr where " + s_sub + ") and " + isyDBC.isyYearToString("dato") + " = '" + s_aar + "' and RESTYPE = 'B'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'B'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                // Sums all partial rows collected above.
                object value = ds.Tables["t135ressurser"].Compute("Sum(res)", "");

                try
                {
                    if (value != null && value != System.DBNull.Value)
                    {
                        d_actualcost = Convert.ToDouble(value);
                    }
                    else
                    {
                        d_actualcost = 0;
                    }
                }
                catch
                {
                    d_actualcost = 0;
                }
                ds.Dispose();
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_actualcost;
        }
        /// <summary>
        /// Finds the actual cost stated by the resource records on the job for the given object id
        /// </summary>
        /// <param name="conn"><see cref="cDBConnection"/></param>
        /// <param name="s_aar">Budget year</param>
        /// <param name="s_obj">Object id</param>
        /// <param name="s_konto">Account code</param>
        /// <param name="b_pers">Personell yes/no</param>
        /// <param name="b_art">Items yes/no</param>
        /// <param name="b_div">Miscellaneous yes/no</param>
        /// <param name="b_nede">Downtime yes/no</param>
        /// <param name="b_vakt">Duty yes/no</param>
        /// <param name="b_kost">Direct expense yes/no</param>
        /// <param name="b_invoice">Invoice</param>
        /// <returns>Actual cost</returns>
        public static double GetAccResourceUsePlannedForObject(DatabaseHandler conn, string s_aar, string s_obj, string s_konto, bool b_pers, bool b_art, bool b_div, bool b_nede, bool b_vakt, bool b_kost, bool b_invoice)
        {
            // Accumulated planned sum: job-linked rows under the subtree with systemstatus P only.
            double d_actualcost = 0;
            string s_returnV = "OK";
            try
            {
                s_aar = SqlNumber(s_aar);
                s_obj = SqlNumber(s_obj);
                string s_sql;
                string s_sub = "";
                string s_kontosql = "";
                s_returnV = GenEqSubTreeWhereStatement(conn, ref s_sub, s_obj);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                if (s_konto.Length > 0 && s_konto != "%")
                {
                    s_kontosql = " and konto = '" + SqlText(s_konto) + "'";
                }
                System.Data.DataSet ds = new System.Data.DataSet();
                if (b_pers)
                {
                    // The subtree filter replaces the single objid comparison of
                    // GetResourceUsePlannedForObject.
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                     "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'P' and " +
                     isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'P'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_art)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'P' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'R'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_div)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'P' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'D'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_nede)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'P' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'E'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_vakt)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'P' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'V'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_kost)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'P' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'K'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_invoice)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'P' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'B'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                object value = ds.Tables["t135ressurser"].Compute("Sum(res)", "");

                try
                {
                    if (value != null && value != System.DBNull.Value)
                    {
                        d_actualcost = Convert.ToDouble(value);
                    }
                    else
                    {
                        d_actualcost = 0;
                    }
                }
                catch
                {
                    d_actualcost = 0;
                }
                ds.Dispose();
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_actualcost;
        }





        /// <summary>
        /// Finds the actual cost stated by the resource records on the job for the given object id
        /// </summary>
        /// <param name="conn"><see cref="cDBConnection"/></param>
        /// <param name="s_aar">Budget year</param>
        /// <param name="s_obj">Object id</param>
        /// <param name="s_konto">Account code</param>
        /// <param name="b_pers">Personell yes/no</param>
        /// <param name="b_art">Items yes/no</param>
        /// <param name="b_div">Miscellaneous yes/no</param>
        /// <param name="b_nede">Downtime yes/no</param>
        /// <param name="b_vakt">Duty yes/no</param>
        /// <param name="b_kost">Direct expense yes/no</param>
        /// <param name="b_invoice">Invoice</param>
        /// <returns>Actual cost</returns>
        public static double GetAccResourceUseOrderedForObject(DatabaseHandler conn, string s_aar, string s_obj, string s_konto, bool b_pers, bool b_art, bool b_div, bool b_nede, bool b_vakt, bool b_kost, bool b_invoice)
        {
            // Accumulated ordered sum: job-linked rows under the subtree with systemstatus O only.
            double d_actualcost = 0;
            string s_returnV = "OK";
            try
            {
                s_aar = SqlNumber(s_aar);
                s_obj = SqlNumber(s_obj);
                string s_sql;
                string s_sub = "";
                string s_kontosql = "";
                s_returnV = GenEqSubTreeWhereStatement(conn, ref s_sub, s_obj);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                if (s_konto.Length > 0 && s_konto != "%")
                {
                    s_kontosql = " and konto = '" + SqlText(s_konto) + "'";
                }
                System.Data.DataSet ds = new System.Data.DataSet();
                if (b_pers)
                {
                    // Same shape as the accumulated planned query with systemstatus O.
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                     "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'O' and " +
                     isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'P'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_art)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'O' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'R'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_div)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'O' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'D'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_nede)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'O' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'E'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_vakt)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'O' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'V'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_kost)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'O' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'K'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_invoice)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser re, t24jobb_historikk jh where jh.objid in (select objid from utstyr where " + s_sub + ") and jh.objectid = re.objectid and jh.systemstatus = 'O' and " +
                        isyDBC.isyYearToString("case when re.dato is null then jh.pabegynt_dato else re.dato end") + " = '" + s_aar + "' and re.RESTYPE = 'B'" + s_kontosql;
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                // Adds the partial sums of every flagged type; with no flag set the table does not
                // exist.
                object value = ds.Tables["t135ressurser"].Compute("Sum(res)", "");

                try
                {
                    if (value != null && value != System.DBNull.Value)
                    {
                        d_actualcost = Convert.ToDouble(value);
                    }
                    else
                    {
                        d_actualcost = 0;
                    }
                }
                catch
                {
                    d_actualcost = 0;
                }
                ds.Dispose();
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_actualcost;
        }

        /// <summary>
        /// Finds the actual cost stated by the resource records on the job for the given object id
        /// </summary>
        /// <param name="conn"><see cref="cDBConnection"/></param>
        /// <param name="s_obj">Object id</param>
        /// <param name="b_pers">Personell yes/no</param>
        /// <param name="b_art">Items yes/no</param>
        /// <param name="b_div">Miscellaneous yes/no</param>
        /// <param name="b_nede">Downtime yes/no</param>
        /// <param name="b_vakt">Duty yes/no</param>
        /// <returns>Actual cost</returns>
        public static double GetResourceUseForJob(DatabaseHandler conn, string s_obj, bool b_pers, bool b_art, bool b_div, bool b_nede, bool b_vakt)
        {
            // Sums resource costs booked on one job id for five types, with no year, account or
            // status filter; K and B costs are not part of this sum.
            double d_actualcost = 0;
            string s_returnV = "OK";
            try
            {
                // The job id is validated as an integer; the queries then filter on res.objectid
                // alone.
                s_obj = SqlNumber(s_obj);
                string s_sql;
                System.Data.DataSet ds = new System.Data.DataSet();
                if (b_pers)
                {
                    // Personnel (P) total for the job across all dates.
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser res where res.objectid = " + s_obj + " and res.RESTYPE = 'P' ";
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_art)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser res where res.objectid = " + s_obj + " and res.RESTYPE = 'R' ";
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_div)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser res where res.objectid = " + s_obj + " and res.RESTYPE = 'D' ";
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_nede)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser res where res.objectid = " + s_obj + " and res.RESTYPE = 'E' ";
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                if (b_vakt)
                {
                    s_sql = "select " + isyDBC.isyNvl("sum(" + isyDBC.isyNvl("basval_pris", "0") + ")", "0") + " as res " +
                        "from t135ressurser res where res.objectid = " + s_obj + " and res.RESTYPE = 'V' ";
                    s_returnV = conn.GetDataSet(ds, "t135ressurser", s_sql);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                }
                object value = ds.Tables["t135ressurser"].Compute("Sum(res)", "");

                try
                {
                    if (value != null && value != System.DBNull.Value)
                    {
                        d_actualcost = Convert.ToDouble(value);
                    }
                    else
                    {
                        d_actualcost = 0;
                    }
                }
                catch
                {
                    d_actualcost = 0;
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_actualcost;
        }
        public static string GetTotalPriceForResource(string s_restype, string s_antall, string s_tim_lag, double d_unitprice)
        {
            // Line total as text: personnel (P) multiplies the unit price by hours, items (R) by a
            // whole-number quantity, and any other type returns the unit price. Example: price 400
            // with hours "3" gives "1200"; quantity "2.5" fails Convert.ToInt32 and counts as 0,
            // giving "0".
            double d_res = 0;
            int i_antall = 0;
            double d_time = 0;
            if (s_restype == "P")
            {
                if (s_tim_lag != null && s_tim_lag.Length > 0)
                {
                    try
                    {
                        // Hours are parsed with the current culture, so the decimal separator must
                        // match the user's settings; unreadable text counts as 0 hours.
                        d_time = Convert.ToDouble(s_tim_lag);
                    }
                    catch
                    {
                        d_time = 0;
                    }
                }
                d_res = d_unitprice * d_time;
            }
            else if (s_restype == "R")
            {
                if (s_antall != null && s_antall.Length > 0)
                {
                    try
                    {
                        // Quantities must be whole numbers; "2.5" or "2,5" throw and count as 0.
                        i_antall = Convert.ToInt32(s_antall);
                    }
                    catch
                    {
                        i_antall = 0;
                    }
                }
                d_res = d_unitprice * i_antall;
            }
            else
            {
                d_res = d_unitprice;
            }

            // ToString uses the current culture, so a fractional result may contain a comma as
            // decimal separator.
            return d_res.ToString();
        }


        /// <summary>
        /// converts the file type to the corresponding file extension
        /// </summary>
        /// <param name="s_filetype">fdv convension</param>
        /// <returns>the file extension</returns>
        public static string GetFileExtension(string s_filetype)
        {
            // Maps descriptive file type names to extensions without a dot; unknown names are
            // returned unchanged, and a null name returns null through the catch.
            string s_extension = "";
            try
            {
                // The input is upper-cased for every comparison, so matching ignores case.
                if (s_filetype.ToUpper() == "BITMAP IMAGE")
                {
                    s_extension = "bmp";
                }
                else if (s_filetype.ToUpper() == "GIF IMAGE")
                {
                    s_extension = "gif";
                }
                else if (s_filetype.ToUpper() == "JPEG IMAGE")
                {
                    s_extension = "jpg";
                }
                else if (s_filetype.ToUpper() == "PNG IMAGE")
                {
                    s_extension = "png";
                }
                else if (s_filetype.ToUpper() == "TAG IMAGE")
                {
                    s_extension = "tiff";
                }
                else if (s_filetype.ToUpper() == "MICROSOFT WORD DOCUMENT")
                {
                    s_extension = "doc";
                }
                else if (s_filetype.ToUpper() == "MICROSOFT EXCEL DOCUMENT")
                {
                    s_extension = "xls";
                }
                else if (s_filetype.ToUpper() == "MICROSOFT PROJECT DOCUMENT")
                {
                    s_extension = "mpp";
                }
                else if (s_filetype.ToUpper() == "RICH TEXT FORMAT")
                {
                    s_extension = "rtf";
                }
                else if (s_filetype.ToUpper() == "ADOBE ACROBAT DOCUMENT")
                {
                    s_extension = "pdf";
                }
                else if (s_filetype.ToUpper() == "QUICKTIME-FILM")
                {
                    s_extension = "mov";
                }
                else
                {
                    s_extension = s_filetype;
                }
            }
            catch
            {
                s_extension = s_filetype;
            }
            return s_extension;
        }
        /// <summary>
        /// Finds and return the next number for tek_nr in t136tekn_type for the given utstyr_k
        /// </summary>
        /// <param name="conn">The db connection</param>
        /// <param name="utstyr_k">The equipment type code</param>
        /// <returns>Next number</returns>
        public static int GetNextTek_nr(DatabaseHandler conn, string utstyr_k)
        {
            // The next tek_nr for an equipment type is the current maximum plus one, e.g. 7 gives
            // 8. A failed query throws a DatabaseException to the caller instead of returning a
            // number.
            int i_return = 0;
            string s_returnV = "OK";
            // SqlText escapes the type code before it is quoted.
            s_returnV = conn.GetInteger("select max(tek_nr) from t136tekn_type where utstyr_k = '" + SqlText(utstyr_k) + "'", ref i_return);
            if (s_returnV != "OK")
            {
                throw new DatabaseException(s_returnV);
            }
            i_return++;
            return i_return;
        }
        /// <summary>
        /// Finds and return the next number for seq in t201dagbok for the given prosjekt_k
        /// </summary>
        /// <param name="conn">The db connection</param>
        /// <param name="prosjekt_k">The project code</param>
        /// <returns>Next number</returns>
        public static int GetNextDiarySeq_nr(DatabaseHandler conn, string prosjekt_k)
        {
            // Next diary sequence for a project: the highest seq plus one; failures throw to the
            // caller.
            int i_return = 0;
            string s_returnV = "OK";
            s_returnV = conn.GetInteger("select max(seq) from t201dagbok where prosjekt_k = '" + SqlText(prosjekt_k) + "'", ref i_return);
            if (s_returnV != "OK")
            {
                throw new DatabaseException(s_returnV);
            }
            i_return++;
            return i_return;
        }
        /// <summary>
        /// Finds and return the next number for indeks in t10bestillings_linje for the given bestref_k
        /// </summary>
        /// <param name="conn">The db connection</param>
        /// <param name="s_best">The order code</param>
        /// <returns>Next number</returns>
        public static int GetNextOrderLineInd(DatabaseHandler conn, string s_best)
        {
            // Next order line index for an order reference: the highest indeks plus one; failures
            // throw to the caller.
            int i_return = 0;
            string s_returnV = "OK";
            s_returnV = conn.GetInteger("select max(indeks) from t10bestillings_linje where bestref_k = '" + SqlText(s_best) + "'", ref i_return);
            if (s_returnV != "OK")
            {
                throw new DatabaseException(s_returnV);
            }
            i_return++;
            return i_return;
        }
        /// <summary>
        /// Finds and return the next number for varslingsnr in t247varsel
        /// </summary>
        /// <param name="conn">The db connection</param>
        /// <param name="parent_objectid">The related object id</param>
        /// <returns>Next number</returns>
        public static int GetNextVarsl_nr(DatabaseHandler conn, string parent_objectid)
        {
            // Next notice number for a related object: the highest varsl_nr plus one.
            int i_return = 0;
            string s_returnV = "OK";
            // rel_object is compared as quoted text, so the id is matched by its text form.
            s_returnV = conn.GetInteger("select max(varsl_nr) from t247varsel where rel_object = '" + SqlText(parent_objectid) + "'", ref i_return);
            if (s_returnV != "OK")
            {
                throw new DatabaseException(s_returnV);
            }
            i_return++;
            return i_return;
        }
        /// <summary>
        /// Finds and return the next number for knappnr in t254skjemaknapper for the given skjema
        /// </summary>
        /// <param name="conn">The db connection</param>
        /// <param name="skjemaid">The skjema</param>
        /// <returns>Next number</returns>
        public static int GetNextKnapp_nr(DatabaseHandler conn, string skjemaid)
        {
            // Next button number for a form: the highest knappnr plus one.
            int i_return = 0;
            string s_returnV = "OK";
            // skjemaid must be numeric; SqlNumber throws a DatabaseException otherwise.
            s_returnV = conn.GetInteger("select max(knappnr) from t254skjemaknapper where skjemaid = " + SqlNumber(skjemaid), ref i_return);
            if (s_returnV != "OK")
            {
                throw new DatabaseException(s_returnV);
            }
            i_return++;
            return i_return;
        }
        /// <summary>
        /// Finds and return the database last used objectid
        /// </summary>
        /// <param name="conn">The db connection</param>
        /// <returns>The objectid</returns>
        public static int GetLastObjectId(DatabaseHandler conn)
        {
            // Reads last_number of the OBJID_SEQ sequence for the schema owner from Oracle's
            // dba_sequences view, so it needs an Oracle database and read access to that view;
            // failures throw to the caller.
            int i_return = 0;
            string s_returnV = "OK";
            // The owner is upper-cased because Oracle's data dictionary stores unquoted names in
            // upper case.
            s_returnV = conn.GetInteger("select last_number from dba_sequences where sequence_name = 'OBJID_SEQ' and sequence_owner = '" + cStartData.DBOwner.ToUpper() + "'", ref i_return);
            if (s_returnV != "OK")
            {
                throw new DatabaseException(s_returnV);
            }
            return i_return;
        }
        /// <summary>
        /// To check if the code is in use somewhere
        /// </summary>
        /// <param name="activeconn">The db connection</param>
        /// <param name="s_gridtype">The type of code to check</param>
        /// <param name="currentrow">The currenct row of the code value</param>
        /// <param name="sError">Return value if code is in use</param>
        /// <returns>True is in use</returns>
        public static bool CodeInUse(DatabaseHandler activeconn, string s_gridtype, DataRow currentrow, ref string sError)
        {
            // Checks whether a code row is referenced elsewhere, one count query per pass.
            // KODE_KOSTN, KODE_KONTO and KODE_PERS walk through several tables with i_counter and
            // stop at the first table with a match; the other grid types run a single query.
            // Example: a cost location used only in t85budsjett runs two queries and returns true.
            string s_returnV = "OK";
            int i_returnV = 0;
            bool b_return = false;
            bool b_tryAnotherTable = true;
            int i_counter = 0;
            try
            {
                // A null row skips every check and returns false.
                if (currentrow != null)
                {
                    // The loop continues only while another table is pending and nothing has been
                    // found yet.
                    while (b_tryAnotherTable && !b_return)
                    {
                        b_tryAnotherTable = false;
                        string s_stmt = "";

                        // Equipment type codes of category C are counted in t243individ, other
                        // categories in utstyr; KODE_UTYPD sets its own message key PROMPTUSED.
                        if (s_gridtype == "KODE_UTYPH" || s_gridtype == "KODE_UTYPM" || s_gridtype == "KODE_UTYPD")
                        {
                            if (currentrow["kategori"].ToString() == "C")
                            {
                                s_stmt = "select count(*) from t243individ where utstyr_k = '" + SqlText(currentrow["utstyr_k"].ToString()) + "'";
                            }
                            else
                            {
                                s_stmt = "select count(*) from utstyr where utstyr_k = '" + SqlText(currentrow["utstyr_k"].ToString()) + "'";
                            }
                            if (s_gridtype == "KODE_UTYPD")
                            {
                                sError = "PROMPTUSED";
                            }
                        }
                        else if (s_gridtype == "KODE_KOSTN")
                        {
                            // b_tryAnotherTable is set again for every table but the last, so the
                            // loop continues until the final table or a positive count.
                            if (i_counter == 0)
                            {
                                s_stmt = "select count(*) from t135ressurser where kostnadssted = '" + SqlText(currentrow["kode"].ToString()) + "'";
                                b_tryAnotherTable = true;
                                i_counter++;
                            }
                            else if (i_counter == 1)
                            {
                                s_stmt = "select count(*) from t85budsjett where kostnadssted = '" + SqlText(currentrow["kode"].ToString()) + "'";
                                b_tryAnotherTable = true;
                                i_counter++;
                            }
                            else if (i_counter == 2)
                            {
                                s_stmt = "select count(*) from t10bestillings_linje where kostnadssted = '" + SqlText(currentrow["kode"].ToString()) + "'";
                                b_tryAnotherTable = true;
                                i_counter++;
                            }
                            else if (i_counter == 3)
                            {
                                s_stmt = "select count(*) from t156konteringselement where objekt_kode = '" + SqlText(currentrow["kode"].ToString()) + "'";
                                b_tryAnotherTable = true;
                                i_counter++;
                            }
                            else if (i_counter == 4)
                            {
                                s_stmt = "select count(*) from t204prosj_budsjett where kostnadssted = '" + SqlText(currentrow["kode"].ToString()) + "'";
                            }
                        }
                        else if (s_gridtype == "KODE_KONTO")
                        {
                            // Account codes are checked in the same five tables as cost locations,
                            // in t156konteringselement through aktivitets_kode.
                            if (i_counter == 0)
                            {
                                s_stmt = "select count(*) from t135ressurser where konto = '" + SqlText(currentrow["kode"].ToString()) + "'";
                                b_tryAnotherTable = true;
                                i_counter++;
                            }
                            else if (i_counter == 1)
                            {
                                s_stmt = "select count(*) from t85budsjett where konto = '" + SqlText(currentrow["kode"].ToString()) + "'";
                                b_tryAnotherTable = true;
                                i_counter++;
                            }
                            else if (i_counter == 2)
                            {
                                s_stmt = "select count(*) from t10bestillings_linje where konto = '" + SqlText(currentrow["kode"].ToString()) + "'";
                                b_tryAnotherTable = true;
                                i_counter++;
                            }
                            else if (i_counter == 3)
                            {
                                s_stmt = "select count(*) from t156konteringselement where aktivitets_kode = '" + SqlText(currentrow["kode"].ToString()) + "'";
                                b_tryAnotherTable = true;
                                i_counter++;
                            }
                            else if (i_counter == 4)
                            {
                                s_stmt = "select count(*) from t204prosj_budsjett where konto = '" + SqlText(currentrow["kode"].ToString()) + "'";
                            }
                        }
                        else if (s_gridtype == "KODE_AVSKR")
                        {
                            // KODE_AVSKR checks the avskrivning column of t243individ only.
                            s_stmt = "select count(*) from t243individ where avskrivning = '" + SqlText(currentrow["kode"].ToString()) + "'";

                        }
                        else if (s_gridtype == "KODE_OMS")
                        {
                            s_stmt = "select count(*) from t24jobb_historikk where omstendig_k = '" + SqlText(currentrow["omstendig_k"].ToString()) + "'";
                        }
                        else if (s_gridtype == "KODE_ARSAK")
                        {
                            s_stmt = "select count(*) from t24jobb_historikk where arsak_k = '" + SqlText(currentrow["arsak_k"].ToString()) + "'";
                        }
                        else if (s_gridtype == "KODE_PERS")
                        {
                            // Persons are matched on person_k together with firma_k in seven
                            // tables, starting with prosj_ansv or prosj_leder in t112dok_prosjekt
                            // and ending with t155konteringsbilag.
                            if (i_counter == 0)
                            {
                                s_stmt = "Select count(*) from t112dok_prosjekt where (prosj_ansv =  '" + SqlText(currentrow["person_k"].ToString()) + "' and firma_pansv = '" + SqlText(currentrow["firma_k"].ToString()) + "') or (prosj_leder = '" + SqlText(currentrow["person_k"].ToString()) + "' and firma_pleder = '" + SqlText(currentrow["firma_k"].ToString()) + "')";
                                b_tryAnotherTable = true;
                                i_counter++;
                            }
                            else if (i_counter == 1)
                            {
                                s_stmt = "Select count(*) from t204prosj_budsjett where (person_k =  '" + SqlText(currentrow["person_k"].ToString()) + "' and firma_k = '" + SqlText(currentrow["firma_k"].ToString()) + "')";
                                b_tryAnotherTable = true;
                                i_counter++;
                            }
                            else if (i_counter == 2)
                            {
                                s_stmt = "Select count(*) from t85budsjett where (person_k =  '" + SqlText(currentrow["person_k"].ToString()) + "' and firma_k = '" + SqlText(currentrow["firma_k"].ToString()) + "')";
                                b_tryAnotherTable = true;
                                i_counter++;
                            }
                            else if (i_counter == 3)
                            {
                                s_stmt = "Select count(*) from t135ressurser where (person_k =  '" + SqlText(currentrow["person_k"].ToString()) + "' and firma_k = '" + SqlText(currentrow["firma_k"].ToString()) + "')";
                                b_tryAnotherTable = true;
                                i_counter++;
                            }
                            else if (i_counter == 4)
                            {
                                s_stmt = "Select count(*) from t10bestillings_linje where (person_k =  '" + SqlText(currentrow["person_k"].ToString()) + "' and firma_k = '" + SqlText(currentrow["firma_k"].ToString()) + "')";
                                b_tryAnotherTable = true;
                                i_counter++;
                            }
                            else if (i_counter == 5)
                            {
                                s_stmt = "Select count(*) from t156konteringselement where (person_k =  '" + SqlText(currentrow["person_k"].ToString()) + "' and firma_k = '" + SqlText(currentrow["firma_k"].ToString()) + "')";
                                b_tryAnotherTable = true;
                                i_counter++;
                            }
                            else if (i_counter == 6)
                            {
                                s_stmt = "select count(*) from t155konteringsbilag where (person_k_ga_til = '" + SqlText(currentrow["person_k"].ToString()) + "' and firma_k_ga_til = '" + SqlText(currentrow["firma_k"].ToString()) + "') or (person_k_saksbeh = '" + SqlText(currentrow["person_k"].ToString()) + "' and firma_k_saksbeh = '" + SqlText(currentrow["firma_k"].ToString()) + "')";
                            }
                        }
                        else if (s_gridtype == "SKJEMA_BTN")
                        {
                            // A form counts as in use when any button opens it through
                            // open_skjemaid.
                            s_stmt = "select count(*) from t254skjemaknapper where (open_skjemaid = '" + SqlText(currentrow["skjemaid"].ToString()) + "')";
                        }

                        // An unknown grid type builds no statement, so the loop ends after one
                        // pass with false and sError untouched.
                        if (s_stmt.Length > 0)
                        {
                            // GetInteger fills i_returnV with the count; any positive count ends
                            // the loop through b_return.
                            s_returnV = activeconn.GetInteger(s_stmt, ref i_returnV);
                            if (s_returnV != "OK")
                                throw new DatabaseException(s_returnV);
                            if (i_returnV > 0)
                            {
                                b_return = true;
                            }
                            // sError gets CODEUSED after any query when it was empty, even when
                            // the code turned out unused, so callers must decide by the return
                            // value.
                            if (sError.Length == 0)
                            {
                                sError = "CODEUSED";
                            }
                        }
                    }
                }
            }
            catch (DatabaseException ex)
            {
                // Errors are shown to the user and false is returned.
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return b_return;
        }
        /// <summary>
        /// To check if the tool is discarded
        /// </summary>
        /// <param name="conn">The db connection</param>
        /// <param name="scode">The tool code</param>
        /// <returns>True is discarded</returns>
        public static bool IsToolDiscarded(DatabaseHandler conn, string scode)
        {
            // Looks for the tool with status K; it counts as discarded unless GetText writes
            // NOTVALID into sStatus.
            bool b_status = false;
            string sStatus = "";
            conn.GetText("select sverk_k from t51spesial_verktoy where status = 'K' and sverk_k='" + SqlText(scode) + "'", ref sStatus);
            if (sStatus != "NOTVALID")
            {
                b_status = true;
            }
            return b_status;
        }
        /// <summary>
        /// To check if the article is discarded
        /// </summary>
        /// <param name="conn">The db connection</param>
        /// <param name="scode">The article code</param>
        /// <returns>True is discarded</returns>
        public static bool IsArticleDiscarded(DatabaseHandler conn, string scode)
        {
            // Same test as IsToolDiscarded for articles, with status K or P counting as discarded.
            bool b_status = false;
            string sStatus = "";
            conn.GetText("select resdel_k from t45reserve_del where status in ('K','P') and resdel_k='" + SqlText(scode) + "'", ref sStatus);
            if (sStatus != "NOTVALID")
            {
                b_status = true;
            }
            return b_status;
        }
        /// <summary>
        /// Get the status job icon for the treeview
        /// </summary>
        /// <param name="status_k"></param>
        /// <param name="s_forf"></param>
        /// <param name="s_plan"></param>
        /// <param name="s_varighet"></param>
        /// <returns></returns>
        private static string GetJobNodeIcon(string status_k, string s_forf, string s_plan, string s_varighet, string followup)
        {
            // Chooses a job icon by status: I, U and D pick not-executed or executed icons, with
            // follow-up variants when followup is J; H and T always show executed; every other
            // status is planned, ongoing or overdue depending on the date.
            string s_returnV = "BlueF";
            if (status_k == "I")
            {
                if (followup == "J")
                {
                    s_returnV = "NotExecutedButNeedsFollowUp";
                }
                else
                {
                    s_returnV = "IkkeUtf";
                }
            }
            else if (status_k == "U")
            {
                if (followup == "J")
                {
                    s_returnV = "ExecutedButNeedsFollowUp";
                }
                else
                {
                    s_returnV = "Utført";
                }
            }
            else if (status_k == "D")
            {
                if (followup == "J")
                {
                    s_returnV = "ExecutedButNeedsFollowUp";
                }
                else
                {
                    s_returnV = "Utført";
                }

            }
            else if (status_k == "H" || status_k == "T")
            {
                s_returnV = "Utført";
            }
            else
            {
                s_returnV = "Planlagt";
                string s_date;
                // Status C is measured from the due date, all others from the plan date.
                if (status_k == "C")
                    s_date = s_forf;
                else
                    s_date = s_plan;
                // Empty or unreadable dates count as today and therefore never show as overdue,
                // and a missing duration counts as 0.
                DateTime d_date = DateTime.Now;
                int i_day = 0;
                if (s_date.Length > 0)
                {
                    try
                    {
                        d_date = Convert.ToDateTime(s_date);
                    }
                    catch
                    {
                        d_date = DateTime.Now;
                    }
                }
                if (s_varighet.Length > 0)
                {
                    try
                    {
                        i_day = Convert.ToInt32(s_varighet);
                    }
                    catch
                    {
                        i_day = 0;
                    }
                }
                int i_duration = 0;
                s_returnV = "Planlagt";
                // The working-day duration is widened by weekends through FindTotalJobDuration; a
                // zero or invalid varighet leaves it 0.
                if (i_day > 0)
                {
                    i_duration = FindTotalJobDuration(i_day, d_date);
                }
                // Only dates before today can be ongoing or overdue. Example: a plan date two days
                // ago with duration 3 and no weekend in between ends tomorrow, so Pågående; with
                // duration 1 it ended yesterday, so Forfalt; with duration 0 any past date is
                // Forfalt.
                if (d_date.Date < DateTime.Now.Date)
                {
                    if (d_date.AddDays(i_duration).Date >= DateTime.Now.Date)
                    {
                        s_returnV = "Pågående";
                    }
                    else
                    {
                        s_returnV = "Forfalt";
                    }
                }
            }
            return s_returnV;
        }
        /// <summary>
        /// Get the status condition icon for the treeview
        /// </summary>
        /// <param name="o_nedre"></param>
        /// <param name="o_ovre"></param>
        /// <param name="o_siste"></param>
        /// <returns></returns>
        private static string GetConditionNodeIcon(object o_nedre, object o_ovre, object o_siste)
        {
            // Returns TilstandRed when the last value lies outside the lower or upper limit and
            // Tilstand otherwise. With CondIncludeLike equal to J a value on a limit also counts
            // as outside, so lower limit 10 with last value 10 is red with J and normal without. A
            // DBNull limit or value skips that check, and values that cannot be converted fall
            // back to Tilstand.
            string s_returnV = "Tilstand";
            try
            {
                bool b_red = false;
                if (o_nedre != (object)System.DBNull.Value && o_siste != (object)System.DBNull.Value)
                {
                    double d_nedre = Convert.ToDouble(o_nedre);
                    double d_siste = Convert.ToDouble(o_siste);
                    if (cFunctions.CondIncludeLike == "J")
                    {
                        if (d_siste <= d_nedre)
                        {
                            b_red = true;
                        }
                    }
                    else
                    {
                        if (d_siste < d_nedre)
                        {
                            b_red = true;
                        }
                    }
                }
                // The upper limit is only checked when the lower one has not already marked the
                // value.
                if (!b_red && o_ovre != (object)System.DBNull.Value && o_siste != (object)System.DBNull.Value)
                {
                    double d_ovre = Convert.ToDouble(o_ovre);
                    double d_siste = Convert.ToDouble(o_siste);
                    if (cFunctions.CondIncludeLike == "J")
                    {
                        if (d_siste >= d_ovre)
                        {
                            b_red = true;
                        }
                    }
                    else
                    {
                        if (d_siste > d_ovre)
                        {
                            b_red = true;
                        }
                    }
                }
                if (b_red)
                {
                    s_returnV = "TilstandRed";
                }
            }
            catch
            {
                s_returnV = "Tilstand";
            }
            return s_returnV;
        }

        /// <summary>
        /// Returns the icon name for the given datarow in text
        /// </summary>
        /// <param name="row">Dataset to return icon information from</param>
        /// <param name="s_gridtype">Grid type</param>
        public static string GetNodeIcon(DatabaseHandler conn, DataRow row, string s_gridtype)
        {
            // Picks an icon name for a tree or list row from its table name and, for several
            // tables, from column values. Some branches query the database through conn: articles
            // and tools for their discarded state, t121feiljob for the linked job and RCM analyses
            // for their risk. Any exception yields an empty name.
            string s_returnV = "";
            try
            {
                // The branches compare the lower-cased table name.
                string s_tabname = row.Table.TableName;
                if (s_tabname.ToLower() == "utstyr")
                {
                    try
                    {
                        // utstyr rows go through GetDefaultNodeIcon with kategori and nivaa; a
                        // missing or non-numeric nivaa falls back to YellowF.
                        int i_level = Convert.ToInt32(row["nivaa"]);
                        string s_utstyr_k = null;
                        if (row.Table.Columns.Contains("utstyr_k"))
                        {
                            s_utstyr_k = row["utstyr_k"].ToString();
                        }
                        s_returnV = GetDefaultNodeIcon(row["kategori"].ToString(), i_level, null, s_gridtype, s_utstyr_k, null);
                    }
                    catch
                    {
                        s_returnV = "YellowF";
                    }

                }
                else if (s_tabname.ToLower() == "objekter")
                {
                    // objekter rows always pass level 0.
                    s_returnV = GetDefaultNodeIcon(row["kategori"].ToString(), 0, null, s_gridtype, null, null);
                }
                else if (s_tabname.ToLower() == "t274tiltak" || s_tabname.ToLower() == "tiltak" || s_tabname.ToLower() == "view_tiltak")
                {
                    s_returnV = "AntibioticSmall";
                }
                else if (s_tabname.ToLower() == "ftadamlist" || s_tabname.ToLower() == "view_ftadamlist")
                {
                    s_returnV = "isye66";
                }
                else if (s_tabname.ToLower() == "t110dok_dokument")
                {
                    // Documents: an image id other than empty or "0" shows a photo and BILDESERIE
                    // an image series; otherwise the icon follows the file name, or the external
                    // URL when that column exists and is filled.
                    if (row["image_id"].ToString().Length > 0 && row["image_id"].ToString() != "0")
                    {
                        s_returnV = "PhotoSmall";
                    }
                    else if (row["reg_som"].ToString() == "BILDESERIE")
                    {
                        s_returnV = "ImageSerieF_big";
                    }
                    else
                    {
                        s_returnV = "DocSmall";
                        string s_filetype = row["dok_filnavn"].ToString();
                        string s_extUrl = "";
                        if (row.Table.Columns.Contains("external_url"))
                        {
                            s_extUrl = row["external_url"].ToString();
                        }
                        if (s_extUrl.Length > 0)
                        {
                            s_filetype = s_extUrl;
                        }
                        if (s_filetype.Length > 0)
                        {
                            s_returnV = GetDocumentFileIcon(s_filetype, true);
                        }
                    }
                }
                else if (s_tabname.ToLower() == "t243individ")
                {
                    s_returnV = "CompSmall";
                }
                else if (s_tabname.ToLower() == "doc_variant")
                {
                    s_returnV = "PhotoSmall";
                }
                else if (s_tabname.ToLower() == "t29jobb_spesifikasjon")
                {
                    // Specifications: kategori PRKSKJ shows a calendar, parkert = J shows
                    // JSParkert, and all others show Planlagt.
                    if (row["kategori"].ToString() == "PRKSKJ")
                    {
                        s_returnV = "CalendarSmall";
                    }
                    else if (row.Table.Columns.Contains("parkert") && row["parkert"].ToString() == "J")
                    {
                        s_returnV = "JSParkert";
                    }
                    else
                    {
                        s_returnV = "Planlagt";
                    }
                }
                else if (s_tabname.ToLower() == "objfolders")
                {
                    // Folder rows carry their icon name in the MappeIkon column.
                    s_returnV = row["MappeIkon"].ToString();
                }
                else if (s_tabname.ToLower() == "brukersporringer")
                {
                    s_returnV = "BlueF";
                }
                else if (s_tabname.ToLower() == "t160tilstander")
                {
                    // Condition rows need all three value columns for the limit check; without
                    // them the plain Tilstand icon is used.
                    if (row.Table.Columns.Contains("nedre_verdi") && row.Table.Columns.Contains("ovre_verdi") && row.Table.Columns.Contains("siste_verdi"))
                    {
                        s_returnV = GetConditionNodeIcon(row["nedre_verdi"], row["ovre_verdi"], row["siste_verdi"]);
                    }
                    else
                    {
                        s_returnV = "Tilstand";
                    }
                }
                else if (s_tabname.ToLower() == "proground")
                {
                    // For proground rows the special icon applies only for one fixed customer id
                    // and an empty forvalter; otherwise s_returnV stays "".
                    if (row.Table.Columns.Contains("forvalter") && row["forvalter"].ToString().Length == 0 && cStartData.CustomerID == "5337")
                    {
                        s_returnV = "MatchHeightRemoveSmall";
                    }

                }
                else if (s_tabname.ToLower() == "t45reserve_del")
                {
                    // Each article or tool row costs one database query for its discarded state.
                    bool b_Discarded = IsArticleDiscarded(conn, row["resdel_k"].ToString());
                    if (b_Discarded)
                    {
                        s_returnV = "GearCloseSmall";
                    }
                    else
                    {
                        s_returnV = "GearSmall";
                    }
                }
                else if (s_tabname.ToLower() == "t90lager")
                {
                    s_returnV = "StoreSmall";
                }
                else if (s_tabname.ToLower() == "t11bruker")
                {
                    s_returnV = "User";
                }
                else if (s_tabname.ToLower() == "t51spesial_verktoy")
                {
                    bool b_Discarded = IsToolDiscarded(conn, row["sverk_k"].ToString());
                    if (b_Discarded)
                    {
                        s_returnV = "WrenchCloseSmall";
                    }
                    else
                    {
                        s_returnV = "WrenchSmall";
                    }
                }
                else if (s_tabname.ToLower() == "eksternekostnader")
                {
                    s_returnV = "BlueF";
                }
                else if (s_tabname.ToLower() == "t24jobb_historikk")
                {
                    // History rows pass due date, plan date, duration and followup, with followup
                    // defaulting to N when the column is absent.
                    s_returnV = GetJobNodeIcon(row["status_k"].ToString(), row["forf_dato"].ToString(), row["plan_dato"].ToString(), row["varighet"].ToString(), row.Table.Columns.Contains("followup") ? row["followup"].ToString() : "N");
                }
                else if (s_tabname.ToLower() == "t100jobbplan")
                {
                    // t100jobbplan has one due date, forfdato, used as both due and plan date, and
                    // no follow-up.
                    s_returnV = GetJobNodeIcon(row["status_k"].ToString(), row["forfdato"].ToString(), row["forfdato"].ToString(), row["varighet"].ToString(), "N");
                }
                else if (s_tabname.ToLower() == "t121feiljob")
                {
                    DataSet ds = new System.Data.DataSet();
                    // The linked job is fetched by j_objectid as given in the row and must come
                    // back as exactly one row; otherwise the icon stays "".
                    if (conn.GetDataSet(ds, "t24jobb_historikk", "select status_k, forf_dato, plan_dato, varighet, followup from t24jobb_historikk where objectid = " + row["j_objectid"].ToString()) == "OK")
                    {
                        if (ds.Tables[0].Rows.Count == 1)
                            s_returnV = GetJobNodeIcon(ds.Tables[0].Rows[0]["status_k"].ToString(), ds.Tables[0].Rows[0]["forf_dato"].ToString(), ds.Tables[0].Rows[0]["plan_dato"].ToString(), ds.Tables[0].Rows[0]["varighet"].ToString(), ds.Tables[0].Rows[0]["followup"].ToString());
                    }
                }
                else if (s_tabname.ToLower() == "t142mottak")
                {
                    if (row != null && row.Table.Columns.Contains("workflow_id"))
                    {
                        if (row["workflow_id"].ToString().Length > 0)
                        {
                            s_returnV = "isye236";
                        }
                        else
                        {
                            if (row.Table.Columns.Contains("objectid") && row["objectid"].ToString().Length > 0)
                                s_returnV = "Planlagt";
                            else if (row.Table.Columns.Contains("feil_objectid") && row["feil_objectid"].ToString().Length > 0)
                                s_returnV = "DefectSmall";
                            else
                                s_returnV = "AlertSmall";
                        }
                    }
                    else
                        s_returnV = "AlertSmall";
                }
                else if (s_tabname.ToLower() == "t119feil")
                {
                    // Type F gives DefectSmall and any other type AvvikSmall.
                    if (row["type"].ToString() == "F")
                        s_returnV = "DefectSmall";
                    else
                        s_returnV = "AvvikSmall";
                }
                else if (s_tabname.ToLower() == "funksjoner")
                {
                    s_returnV = "BlueF";
                }
                else if (s_tabname.ToLower() == "t33leverandor")
                {
                    s_returnV = "YellowF";
                }
                else if (s_tabname.ToLower() == "t112dok_prosjekt")
                {
                    s_returnV = "gantt_chartSmall";
                }
                else if (s_tabname.ToLower() == "t51spesial_verktoy")
                {
                    s_returnV = "YellowF";
                }
                else if (s_tabname.ToLower()== "t256kurve_maler")
                {
                    s_returnV = "chart";
                }
                else if (s_tabname.ToLower() == "proland")
                {
                    s_returnV = "ProceduralTextureSmall";
                }
                else if (s_tabname.ToLower() == "prolandgroup")
                {
                    s_returnV = "isye328";
                }
                else if (s_tabname.ToLower() == "t163rcm_analyse")
                {
                    // RCM analyses show a risk colour from GetRiskIcon when the needed columns
                    // exist, BrownF otherwise. In grid RCMJP that colour is replaced: RedF for
                    // anb_vedltype PKV, BlueF when antalljs is above 0, GreenF otherwise, and
                    // BrownF when either column is missing.
                    if (row["kategori"].ToString() == "RCM")
                    {
                        if (row.Table.Columns.Contains("analyse_id") && row.Table.Columns.Contains("siste_revisjon") 
                            && row.Table.Columns.Contains("risiko") && row.Table.Columns.Contains("kategori"))
                        {
                            s_returnV = GetRiskIcon(conn, row["analyse_id"].ToString(), row["siste_revisjon"].ToString(), row["kategori"].ToString(), ObjectIdToInt(row["risiko"]));
                        }
                        else
                        {
                            s_returnV = "BrownF";
                        }
                        if (s_gridtype == "RCMJP")
                        {
                            if (row.Table.Columns.Contains("antalljs"))
                            {
                                if (row.Table.Columns.Contains("anb_vedltype"))
                                {
                                    if (row["anb_vedltype"].ToString() == "PKV")
                                    {
                                        s_returnV = "RedF";
                                    }
                                    else
                                    {
                                        if (ObjectIdToInt(row["antalljs"]) > 0)
                                        {
                                            s_returnV = "BlueF";
                                        }
                                        else
                                        {
                                            s_returnV = "GreenF";
                                        }
                                    }
                                }
                                else
                                {
                                    s_returnV = "BrownF";
                                }
                            }
                            else
                            {
                                s_returnV = "BrownF";
                            }
                        }
                    }

                    else if (row["kategori"].ToString() == "GROV")
                    {
                        // GROV analyses take their colour from anb_vedltype: RCM red, AKSEPTERT
                        // green, KRAV orange, DOK brown, anything else yellow.
                        if (row["anb_vedltype"].ToString() == "RCM")
                        {
                            s_returnV = "RedF";
                        }
                        else if (row["anb_vedltype"].ToString() == "AKSEPTERT")
                        {
                            s_returnV = "GreenF";
                        }
                        else if (row["anb_vedltype"].ToString() == "KRAV")
                        {
                            s_returnV = "OrangeF";
                        }
                        else if (row["anb_vedltype"].ToString() == "DOK")
                        {
                            s_returnV = "BrownF";
                        }
                        else
                        {
                            s_returnV = "YellowF";
                        }
                    }
                    else if (row["kategori"].ToString().StartsWith("ROS"))
                    {
                        s_returnV = "BrownF";
                    }
                    else
                    {
                        s_returnV = "BrownF";
                    }
                }
                else
                {
                    // default value
                    try
                    {
                        // Unlisted tables fall back to GetDefaultNodeIcon when kategori and
                        // kategori2 exist, always with level 1. Category F passes the status
                        // column as status; other categories pass kategori2 and the followup
                        // column when present.
                        if (row.Table.Columns.Contains("kategori") && row.Table.Columns.Contains("kategori2"))
                        {
                            if (row["kategori"].ToString() == "F" && row.Table.Columns.Contains("status"))
                            {
                                s_returnV = GetDefaultNodeIcon(row["kategori"].ToString(), 1, row["status"].ToString(), s_gridtype, null, null);
                            }
                            else
                            {
                                string s_fu = null;
                                if (row.Table.Columns.Contains("followup"))
                                {
                                    s_fu = row["followup"].ToString();
                                }
                                s_returnV = GetDefaultNodeIcon(row["kategori"].ToString(), 1, row["kategori2"].ToString(), s_gridtype, null, s_fu);
                            }
                        }
                        else
                        {
                            s_returnV = "";
                        }
                    }
                    catch
                    {
                        s_returnV = "";
                    }
                }
            }
            catch
            {
                s_returnV = "";
            }
            return s_returnV;
        }
        /// <summary>
        /// Returns the analysis id stored for a revision of an analysis, or "0" when the revision
        /// row is missing or the query fails; database errors are not shown.
        /// </summary>
        public static string GetRevisionID(DatabaseHandler conn, string s_orgid, string s_rev)
        {
            string s_returnV = "OK";
            string s_return = "0";
            try
            {
                System.Data.DataSet dsRCMAnalyse = new System.Data.DataSet();
                s_returnV = conn.GetDataSet(dsRCMAnalyse, "rcm_revisjoner", "select rev_analyse_id from rcm_revisjoner where analyse_id = " + SqlNumber(s_orgid) + " and revisjon = '" + SqlText(s_rev) + "'");
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                if (dsRCMAnalyse.Tables[0].Rows.Count > 0)
                {
                    s_return = dsRCMAnalyse.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (DatabaseException e)
            {
                s_returnV = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            return s_return;
        }
        /// <summary>
        /// Returns the largest risiko in t166rcm_risiko for an analysis, or 0 when there is none or
        /// the query fails.
        /// </summary>
        public static int GetHighestRisk(DatabaseHandler conn, string s_analysisid, string s_rev)
        {
            string s_returnV = "OK";
            int i_return = 0;
            string s_id = s_analysisid;
            try
            {
                // Revision "0" means the analysis itself; any other revision is first mapped to
                // its own analysis id through GetRevisionID.
                if (s_rev != "0")
                {
                    s_id = GetRevisionID(conn, s_analysisid, s_rev);
                }
                System.Data.DataSet dsRCM = new System.Data.DataSet();
                s_returnV = conn.GetDataSet(dsRCM, "t166rcm_risiko", "select max(risiko) from t166rcm_risiko where analyse_id = " + SqlNumber(s_id));
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                if (dsRCM.Tables[0].Rows.Count > 0)
                {
                    // max() over no rows yields null, whose empty text makes ObjectIdToInt return
                    // 0.
                    i_return = ObjectIdToInt(dsRCM.Tables[0].Rows[0][0].ToString());
                }
            }
            catch (DatabaseException e)
            {
                s_returnV = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            return i_return;
        }
        
        /// <summary>
        /// Colours an analysis by its risk against the limits of its category: at or below L is
        /// GreenF, above L and below H is YellowF, above L and at or above H is RedF. Example:
        /// limits L 4 and H 9 give GreenF for 3, YellowF for 6 and RedF for 9. For a revision other
        /// than "0" the highest risk of that revision replaces the value passed in.
        /// </summary>
        private static string GetRiskIcon(DatabaseHandler conn, string s_aid, string s_rev, string s_cat, int i_r)
        {
            string s_return = "BrownF";
            int i_risiko = i_r;
            if (s_rev != "0")
            {
                i_risiko = GetHighestRisk(conn, s_aid, s_rev);
            }

            // Limits are loaded once per process on the first call. A failed load leaves an empty
            // or partly filled table that is kept as well; a duplicate kode makes Hashtable.Add
            // throw, which the empty catch absorbs, ending the load at that row.
            if (analysis_riskslimits == null)
            {
                analysis_riskslimits = new Hashtable();
                try
                {
                    DataSet ds_analyserisk = new System.Data.DataSet();
                    conn.GetDataSet(ds_analyserisk, "t233analysekategori", "select kode, aks_risiko, uaks_risiko from t233analysekategori");
                    foreach (DataRow row in ds_analyserisk.Tables[0].Rows)
                    {
                        // Two entries per category: kode + "L" holds aks_risiko and kode + "H"
                        // holds uaks_risiko.
                        analysis_riskslimits.Add(row["kode"].ToString() + "L", ObjectIdToInt(row["aks_risiko"]));
                        analysis_riskslimits.Add(row["kode"].ToString() + "H", ObjectIdToInt(row["uaks_risiko"]));
                    }
                }
                catch (DatabaseException)
                {
                }
                catch (Exception)
                {
                }
            }
            if (analysis_riskslimits != null)
            {
                // A category missing from the table yields null, which ObjectIdToInt turns into 0;
                // with both limits 0 any positive risk shows RedF and 0 or less GreenF.
                int i_limL = ObjectIdToInt(analysis_riskslimits[s_cat + "L"]);  // lower limit
                int i_limH = ObjectIdToInt(analysis_riskslimits[s_cat + "H"]); // high limit
                if (i_risiko > i_limL)
                {
                    if (i_risiko >= i_limH)
                    {
                        s_return = "RedF";
                    }
                    else
                    {
                        s_return = "YellowF";
                    }
                }
                else
                {
                    s_return = "GreenF";
                }
            }
            return s_return;
        }
        /// <summary>
        /// Returns text for icon in the document tree
        /// </summary>
        /// <param name="s_path">Can be a file path like C:\TEMP\ncm-images1.zip, 
        /// or can be the extension to the file, like .jpg</param>
        /// <returns>Text for icon in tree</returns>
        public static string GetDocumentFileIcon(string s_path, bool smallIcon = false)
        {
            string s_returnV = "Document";
            if ((s_path.Length > 7 && (s_path.Substring(0, 7).ToLower() == "http://" || s_path.Substring(0, 8).ToLower() == "https://")) || (s_path.Length > 3 && s_path.Substring(0, 3).ToLower() == "www"))
            {
                s_returnV = "DocumentLinkNew";
            }
            else
            {
                // Without an extension the whole input is treated as one, so "pdf" becomes ".pdf"
                // and matches the PDF icon.
                string s_extension = "." + s_path;
                if (Path.HasExtension(s_path))
                {
                    s_extension = Path.GetExtension(s_path);
                }
                if (s_extension.ToLower() == ".doc" || s_extension.ToLower() == ".docx")
                {
                    s_returnV = "WordDocumentNewLarge";
                    if (smallIcon)
                    {
                        s_returnV = "WordDocumentNewSmall";
                    }
                }
                else if (s_extension.ToLower() == ".pdf")
                {
                    s_returnV = "PDFLarge";
                    if (smallIcon)
                    {
                        s_returnV = "PDFSmall";
                    }
                }
                else if (s_extension.ToLower() == ".xls" || s_extension.ToLower() == ".xlsx")
                {
                    s_returnV = "ExcelDocumentNewLarge";
                    if (smallIcon)
                    {
                        s_returnV = "ExcelDocumentNewSmall";
                    }
                }
                else if (s_extension.ToLower() == ".ppt" || s_extension.ToLower() == ".pptx")
                {
                    s_returnV = "PowerPointDocumentNewLarge";
                    if (smallIcon)
                    {
                        s_returnV = "PowerPointDocumentNewSmall";
                    }
                }
                else if (s_extension.ToLower() == ".mpp")
                {
                    s_returnV = "MSProject";
                }
                else if (s_extension.ToLower() == ".msg")
                {
                    s_returnV = "EMail";
                }
                else if (s_extension.ToLower() == ".png" ||
                    s_extension.ToLower() == ".tif" ||
                    s_extension.ToLower() == ".tiff" ||
                    s_extension.ToLower() == ".gif" ||
                    s_extension.ToLower() == ".jpg" ||
                    s_extension.ToLower() == ".jpeg" ||
                    s_extension.ToLower() == ".jpe" ||
                    s_extension.ToLower() == ".jfif" ||
                    s_extension.ToLower() == ".bmp" ||
                    s_extension.ToLower() == ".dib")
                {
                    s_returnV = "image_mappingLarge";
                    if (smallIcon)
                    {
                        s_returnV = "image_mappingSmall";
                    }
                }
                else
                {
                    s_returnV = "DocumentLarge";
                    if (smallIcon)
                    {
                        s_returnV = "DocumentSmall";
                    }
                }
            }
            return s_returnV;
        }
        /// <summary>
        /// Returns the default icon for a given categorization
        /// </summary>
        /// <param name="sCategory">The category</param>
        /// <param name="ilevel">Equipment level</param>
        /// <param name="s_status">The status</param>
        /// <returns>The default Icon for that categorization</returns>
        public static string GetDefaultNodeIcon(string sCategory, int ilevel, string s_status, string s_gridtype, string s_variant, string followUp)
        {
            // Maps a category to a default icon. Categories are tested in a fixed order, and the
            // prefix tests for PARK, RCM and F_ only apply when no exact category matched earlier.
            // Anything unmatched is YellowF, and a null category throws at StartsWith once the
            // exact comparisons fail.
            if (sCategory == "U")
            {
                // Category U shows isye251 in grid ANLKOMP and YellowF elsewhere.
                if (s_gridtype != null && s_gridtype == "ANLKOMP")
                {
                    return "isye251";
                }
                else
                {
                    return "YellowF";
                }
            }
            else if (sCategory == "R" || sCategory == "K")
            {
                // R and K objects deeper than level 2 are pink and those at levels up to 2 blue;
                // GetNodeIcon passes the real nivaa for utstyr, 0 for objekter and 1 for other
                // tables.
                if (ilevel > 2)
                {
                    return "PinkF";
                }
                else
                {
                    return "BlueF";
                }
            }
            else if (sCategory == "UTEOBJ")
            {
                // UTEOBJ uses s_variant, which GetNodeIcon fills with utstyr_k, to show TRE
                // objects with the tree icon.
                if (s_variant == "TRE")
                {
                    return "TreeSmall";
                }
                else
                {
                    return "LegoPieceSmall";
                }
            }
            else if (sCategory == "TRE")
            {
                return "TreeSmall";
            }
            else if (sCategory == "ANLKOMP")
            {
                return "isye251";
            }
            else if (sCategory == "BOK")
            {
                return "GreenF";
            }
            else if (sCategory == "ADM")
            {
                return "OrangeF";
            }
            else if (sCategory == "EIENDOM")
            {
                return "GreenF";
            }
            else if (sCategory == "V")
            {
                return "YellowF";
            }
            else if (sCategory == "F")
            {
                return "DefectSmall";
            }
            else if (sCategory == "M")
            {
                return "YellowF";
            }
            else if (sCategory == "MD")
            {
                return "YellowF";
            }
            else if (sCategory == "MDM")
            {
                return "YellowF";
            }
            else if (sCategory == "A")
            {
                return "AvvikSmall";
            }
            else if (sCategory == "T")
            {
                return "Tilstand";
            }
            else if (sCategory == "RESDEL")
            {
                return "GearSmall";
            }
            else if (sCategory == "LAGER")
            {
                return "StoreSmall";
            }
            else if (sCategory.StartsWith("PARK"))
            {
                // Every category starting with PARK shares one icon.
                return "ProceduralTextureSmall";
            }
            else if (sCategory == "TOOL")
            {
                return "WrenchSmall";
            }
            else if (sCategory == "DP")
            {
                return "BrownF";
            }
            else if (sCategory == "J")
            {
                if (s_status != null)
                {
                    if (s_status == "B")
                    {
                        return "Planlagt";
                    }
                    else if (s_status == "F")
                    {
                        return "Forfalt";
                    }
                    else if (s_status == "A")
                    {
                        return "Planlagt";
                    }
                    else if (s_status == "R")
                    {
                        return "Planlagt";
                    }
                    else if (s_status == "C")
                    {
                        return "Planlagt";
                    }
                    else if (s_status == "U" || s_status == "D" || s_status == "H")
                    {
                        if (followUp != null && followUp == "J")
                        {
                            return "ExecutedButNeedsFollowUp";
                        }
                        else
                        {
                            return "Utført";
                        }
                    }
                    else if (s_status == "I")
                    {
                        if (followUp != null && followUp == "J")
                        {
                            return "NotExecutedButNeedsFollowUp";
                        }
                        else
                        {
                            return "IkkeUtf";
                        }
                    }
                    else
                    {
                        return "Planlagt";
                    }
                }
                else
                {
                    return "BlueF";
                }
            }
            else if (sCategory.Length > 3 && sCategory.Substring(0, 3) == "RCM")
            {
                // Only categories longer than three characters match the RCM prefix, so exactly
                // "RCM" ends as YellowF.
                return "BrownF";
            }
            else if (sCategory.Length > 2 && sCategory.Substring(0, 2) == "F_")
            {
                // Categories starting with F_ and having at least one more character are red.
                return "RedF";
            }
            else
            {
                return "YellowF";
            }
        }
        /// <summary>
        /// Semi intelligent way to find out which listtype should be used
        /// </summary>
        /// <param name="s_listmode">Listmode</param>
        /// <param name="slisttype">Listtype from editstructure</param>
        /// <param name="s_param">parameter</param>
        /// <param name="dtListSource">Datatable used for listsource</param>
        /// <param name="b_fromdetail">Call from detail view</param>
        /// <returns>new listtype</returns>
        public static string GetListType(string s_listmode, string slisttype, string s_param, DataTable dtListSource, bool b_fromdetail)
        {
            // Derives the list type for a data table. Order: USRREP becomes the table name;
            // MALEPKT and types containing LRAP_ pass through; a parameter containing LN_ supplies
            // the type; SEARCH on a search table uses the table name; otherwise a per-table switch
            // normalises the type.
            string s_return = slisttype;
            // A null type is treated as empty so the string methods below do not throw.
            if (s_return == null)
                s_return = "";
            string s_tableName = dtListSource.TableName;
            //return "new listtype"
            if (s_return.ToUpper() == "USRREP")
            {
                // After this replacement the upper-cased table name is tested against MALEPKT and
                // LRAP_ like any requested type.
                s_return = s_tableName.ToUpper();
            }
            // These types are kept as they are and no other rule applies to them.
            if (s_return.ToUpper() == "MALEPKT" || s_return.IndexOf("LRAP_") > -1)
            {
                // do nothing
            }
            else if (s_param != null && s_param.IndexOf("LN_") > -1)
            {
                // The first three characters are dropped on the assumption that LN_ starts the
                // parameter, e.g. "LN_orders" gives "ORDERS".
                s_return = s_param.Substring(3).ToUpper();
            }
            else if (s_param == "SEARCH" && (s_tableName.ToLower().Contains("sok") || s_tableName.ToLower().Contains("search")))
            {
                // SEARCH keeps search tables, recognised by sok or search in their name, under
                // their own upper-cased name.
                s_return = s_tableName.ToUpper();
            }
            else
            {
                switch (s_tableName.ToLower())
                {
                    case "t100jobbplan":
                        {
                            // Plan lists keep JOBPLAN_U and JOBPLAN_JS; anything else becomes
                            // JOBPLAN.
                            if (s_return != "JOBPLAN_U" && s_return != "JOBPLAN_JS")
                            {
                                s_return = "JOBPLAN";
                            }
                            break;
                        }
                    // History: JH and IND_HIST become HISTORY, JA and J become ORDERS,
                    // HIST_UTEANLOBJREL is kept, and any other value goes back to the original
                    // slisttype, which also undoes a USRREP replacement and lets a null type reach
                    // the cNodeTypes fallback.
                    case "t24jobb_historikk":
                        {
                            if (s_return == "JH")
                            {
                                s_return = "HISTORY";
                            }
                            else if (s_return == "IND_HIST")
                            {
                                s_return = "HISTORY";
                            }
                            else if (s_return == "JA")
                            {
                                s_return = "ORDERS";
                            }
                            else if (s_return == "J")
                            {
                                s_return = "ORDERS";
                            }
                            else if (s_return != "HIST_UTEANLOBJREL")
                            {
                                s_return = slisttype;
                            }
                            break;
                        }
                    case "t29jobb_spesifikasjon":
                        {
                            // Job specifications keep the listed special types; in EDIT mode a
                            // source table with a K1 column keeps its type too, and every other
                            // case becomes JOBSPEC.
                            if (s_return != "JOBSPES_UTEANLOBJREL" && s_return != "JS_MASTERB" && s_return != "JS_ANL"
                                && s_return != "PERIODICTASKS" && s_return != "TASKS_USR")
                            {
                                // kan være fra MD
                                if (s_listmode == "EDIT")
                                {
                                    if (dtListSource.Columns.Contains("K1"))
                                    {
                                    }
                                    else
                                    {
                                        s_return = "JOBSPEC";
                                    }
                                }
                                else
                                {
                                    s_return = "JOBSPEC";
                                }
                            }
                            break;
                        }
                    case "t110dok_dokument":
                        {
                            // Documents: D, DQ, MD and AVDMD become MD; I, IQ, M, AVDM, IMAGES and
                            // types starting with IMG_U become M; MAIL and DOKMAL stay; everything
                            // else becomes MD.
                            if (s_return == "D" || s_return == "DQ" || s_return == "MD" || s_return == "AVDMD")
                            {
                                s_return = "MD";
                            }
                            else if (s_return == "I" || s_return == "IQ" || s_return == "M" || s_return == "AVDM" || s_return.StartsWith("IMG_U") || s_return == "IMAGES")
                            {
                                s_return = "M";
                            }
                            else if (s_return != "MAIL" && s_return != "DOKMAL")
                            {
                                s_return = "MD";
                            }
                            break;
                        }
                    case "utstyr":
                        {
                            // The kategori of the first row decides, so a mixed table follows its
                            // first row; RCM and GROV mean ANALYSE. With no rows or another
                            // category, the listed equipment types are kept and anything else
                            // becomes U.
                            if (dtListSource.Rows.Count > 0 && dtListSource.Rows[0]["kategori"].ToString() == "R")
                            {
                                s_return = "R";
                            }
                            else if (dtListSource.Rows.Count > 0 && dtListSource.Rows[0]["kategori"].ToString() == "DP")
                            {
                                s_return = "DP";
                            }
                            else if (dtListSource.Rows.Count > 0 && dtListSource.Rows[0]["kategori"].ToString() == "K")
                            {
                                s_return = "K";
                            }
                            else if (dtListSource.Rows.Count > 0 && dtListSource.Rows[0]["kategori"].ToString() == "EIENDOM")
                            {
                                s_return = "EIENDOM";
                            }
                            else if (dtListSource.Rows.Count > 0 && dtListSource.Rows[0]["kategori"].ToString() == "BOK")
                            {
                                s_return = "BOK";
                            }
                            else if (dtListSource.Rows.Count > 0 && dtListSource.Rows[0]["kategori"].ToString() == "ADM")
                            {
                                s_return = "ADM";
                            }
                            else if (dtListSource.Rows.Count > 0 && (dtListSource.Rows[0]["kategori"].ToString() == "RCM" || dtListSource.Rows[0]["kategori"].ToString() == "GROV"))
                            {
                                s_return = "ANALYSE";
                            }
                            else
                            {
                                if (s_return != "ANALYSE" && s_return != "EQUIPACC" && s_return != "ANL" && s_return != "UTEOBJ" && s_return != "ANLKOMP" && s_return != "ALLETRE" && s_return != "TRE")
                                {
                                    s_return = "U";
                                }
                            }
                            break;
                        }
                    case "hendelser":
                        {
                            // Tables with a fixed list type ignore the requested type completely.
                            s_return = "HENDELSE";
                            break;
                        }
                    case "forbruk":
                        {
                            s_return = "RESCONSUM";
                            break;
                        }
                    case "t119feil":
                        {
                            // For t119feil only A and F are translated; other types stay as
                            // requested.
                            if (s_return == "A")
                            {
                                s_return = "NONCONF";
                            }
                            else if (s_return == "F")
                            {
                                s_return = "DEFECTS";
                            }
                            break;
                        }
                    case "t243individ":
                        {
                            s_return = "C_L";
                            break;
                        }
                    case "t33leverandor":
                        {
                            s_return = "LEV_LIST";
                            break;
                        }
                    case "t45reserve_del":
                        {
                            // Articles: ART_U, RESDEL and an empty type become ART_U, any other
                            // type ART.
                            if (s_return == "ART_U")
                            {
                                s_return = "ART_U";
                            }
                            else if (s_return == "RESDEL")
                            {
                                s_return = "ART_U";
                            }
                            else if (s_return.Trim() == string.Empty)
                            {
                                s_return = "ART_U";
                            }
                            else
                            {
                                s_return = "ART";
                            }
                            break;
                        }
                    case "t163rcm_analyse":
                        {
                            // RCM analyses keep the requested type, as does t256kurve_maler below.
                            break;
                        }
                    case "t112dok_prosjekt":
                        {
                            s_return = "PROSJ_LIST";
                            break;
                        }
                    case "lealease":
                        {
                            s_return = "LEALEASE";
                            break;
                        }
                    case "t160tilstander":
                        {
                            s_return = "T160TILSTANDER";
                            break;
                        }
                    case "t51spesial_verktoy":
                        {
                            s_return = "TOOL";
                            break;
                        }
                    case "t09bestilling":
                        {
                            s_return = "ANMODN";
                            break;
                        }
                    case "t10bestillings_linje":
                        {
                            s_return = "BESTORDERLINJER_LAY";
                            break;
                        }
                    case "t256kurve_maler":
                        {
                            break;
                        }
                    // Other tables: a source that is the only table in its DataSet uses its own
                    // upper-cased name when called from a detail view or with no type given; a
                    // source without a DataSet or sharing it with other tables gets cNodeTypes.
                    default:
                        {
                            // generic search
                            if (dtListSource != null && dtListSource.DataSet != null && dtListSource.DataSet.Tables.Count == 1)
                            {
                                if (b_fromdetail == true || s_return == null || s_return.Length == 0)
                                {
                                    s_return = dtListSource.TableName.ToUpper();
                                }
                            }
                            else { s_return = "cNodeTypes"; }
                            break;
                        }

                }
                // A null type can arrive here from a reassignment to slisttype, as in the history
                // case, and becomes cNodeTypes.
                if (s_return == null)
                {
                    s_return = "cNodeTypes";
                }
            }
            return s_return;
        }
        /// <summary>
        /// To return the correct form title
        /// </summary>
        /// <param name="s_event">Event value</param>
        /// <param name="s_nodeType">Nodetype value</param>
        /// <returns>Correct form title</returns>
        public static string GetFormText(string s_event, string s_nodeType)
        {
            // Title without a category fallback.
            return GetFormText(s_event, s_nodeType, null);
        }
        /// <summary>
        /// To return the correct form title
        /// </summary>
        /// <param name="s_event">Event value</param>
        /// <param name="s_nodeType">Nodetype value</param>
        /// <param name="s_cat">Category value</param>
        /// <returns>Correct form title</returns>
        public static string GetFormText(string s_event, string s_nodeType, string s_cat)
        {
            // Display events read the title from the message key "Get" + node type and fall back
            // to "Get" + category when that is empty; other events use the event name itself as
            // the key.
            string s_return = "";
            if (s_event == "Get" || s_event == "Get_Dialog" || s_event == "ShowObject" || s_event.IndexOf("ShowNonConf") > -1 || s_event.IndexOf("ShowDefect") > -1)
            {
                // UTSTYRUEQUIPGROUP uses the configured form title instead of a message text.
                if (s_nodeType == "UTSTYRUEQUIPGROUP")
                {
                    s_return = cStartData.JTFormTitle;
                }
                else
                {
                    s_return = cJTApplicationText.GetUserMessage("Get" + s_nodeType);
                    if (s_return.Length == 0 && s_cat != null)
                    {
                        s_return = cJTApplicationText.GetUserMessage("Get" + s_cat);
                    }
                }
            }
            else
            {

                if (s_nodeType == "UTSTYRR")
                {
                    // UTSTYRR and UTSTYRK use the R variant of the event's key, so an event E
                    // reads message ER.
                    s_event = s_event + "R";
                }
                else if (s_nodeType == "UTSTYRK")
                {
                    s_event = s_event + "R";
                }

                s_return = cJTApplicationText.GetUserMessage(s_event);
            }
            return s_return;
        }

        /// <summary>
        /// Finds a technical value by its prompt text in two queries: first tek_nr in t136tekn_type
        /// for the equipment type and the prompt in the current language, then tekn_verdi in
        /// t137uts_tekn for that number and object. Any failure, a missing prompt or an empty type
        /// returns "".
        /// </summary>
        public static string GetUtsTeknValue(DatabaseHandler activeconn, string s_targetPrompt, string s_objid, string s_utstyr_k)
        {
            string s_returnV = "OK";
            string s_return = "";
            try
            {
                if (s_utstyr_k != null && s_utstyr_k.Length > 0)
                {
                    // Both sides are upper-cased, so type and prompt match case-insensitively; the
                    // prompt column is chosen by cStartData.LangSuffix.
                    string s_stmt = "select tek_nr from t136tekn_type where upper(utstyr_k) = '" + SqlText(s_utstyr_k.ToUpper()) + "' and upper(ledetekst_" + cStartData.LangSuffix + ") = '" + SqlText(s_targetPrompt.ToUpper()) + "'";
                    System.Data.DataTable dt_tekn = new System.Data.DataTable();
                    s_returnV = activeconn.GetDataTable(dt_tekn, s_stmt);
                    if (s_returnV != "OK")
                    {
                        throw new Exception(s_returnV);
                    }
                    if (dt_tekn.Rows.Count > 0)
                    {
                        string s_tekn = dt_tekn.Rows[0]["tek_nr"].ToString();
                        if (s_tekn != null && s_tekn.Length > 0)
                        {
                            // tek_nr is inserted as read from the database, while s_objid goes
                            // through SqlNumber.
                            s_stmt = "select tekn_verdi from t137uts_tekn where tek_nr = " + s_tekn + " and objid = " + SqlNumber(s_objid);
                            s_returnV = activeconn.GetText(s_stmt, ref s_return);
                            if (s_returnV != "OK")
                            {
                                throw new Exception(s_returnV);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                s_return = "";
            }
            return s_return;
        }
        /// <summary>
        /// To get next revision number for budget
        /// </summary>
        /// <param name="activeconn"><see cref="cDBConnection"/></param>
        /// <param name="i_aar">Budget year</param>
        /// <param name="i_periode">Budget period</param>
        /// <returns>Revision number</returns>
        public static int GetNextBudgetRevision(DatabaseHandler activeconn, int i_aar, int i_periode)
        {
            // The next revision is the highest rev for the year and period plus one, e.g. 2 gives
            // 3; any failure returns -1.
            int i_rev = -1;
            string s_returnV = "OK";
            try
            {
                // Year and period are ints, so they are inserted without further checks.
                string s_stmt = "select max(rev) from t245budsjettrevisjon where aar = " + i_aar + " and periode = " + i_periode;
                s_returnV = activeconn.GetInteger(s_stmt, ref i_rev);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                i_rev++;
            }
            catch (Exception)
            {
                i_rev = -1;
            }
            return i_rev;
        }
        /// <summary>
        /// To insert a new set of budget records into t85budsjett
        /// </summary>
        /// <param name="conn">The connection</param>
        /// <param name="i_aar">Budget year</param>
        /// <param name="i_periode">Budget accounting period</param>
        /// <param name="i_rev">Revisionnumber</param>
        /// <param name="b_transferold">True if the old budget variables should be TRANSFERED</param>
        /// <returns></returns>
        public static string InsertNewBudgetRevision(DatabaseHandler conn, int i_aar, int i_periode, int i_rev, bool b_transferold)
        {
            // Copies every budget row of revision i_rev - 1 for the year and period into revision
            // i_rev, for each object flagged budsjett = 'J' that already has budget rows. New rows
            // get indeks values after the object's current maximum, and bsum is copied or set to
            // null according to b_transferold. The status text of the first failure is returned,
            // "OK" otherwise.
            string s_returnV = "OK";
            try
            {
                int i_row = -1;
                string s_stmt = "";
                // One row per object with budget rows and the flag, carrying its highest indeks
                // over all years, periods and revisions.
                s_stmt = "select objid objid, max(indeks) indeks from t85budsjett where objid in (select objid from utstyr where budsjett = 'J') group by objid";
                System.Data.DataTable dt_objkonto = new System.Data.DataTable();
                s_returnV = conn.GetDataTable(dt_objkonto, s_stmt);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                foreach (DataRow row in dt_objkonto.Rows)
                {
                    string s_objid = row["objid"].ToString();
                    // Example: an object whose highest indeks is 12 and which had two rows in the
                    // previous revision gets new rows 13 and 14.
                    int i_indeks = Convert.ToInt32(row["indeks"]);
                    System.Data.DataTable dt_old = new System.Data.DataTable();
                    // Only the previous revision of the same year and period is copied.
                    s_returnV = conn.GetDataTable(dt_old, "select indeks from t85budsjett where objid = " + s_objid + " and aar = " + i_aar + " and periode = " + i_periode + " and rev = " + (i_rev - 1));
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    foreach (DataRow oldrow in dt_old.Rows)
                    {
                        i_indeks++;
                        // The insert selects konto, valuta and the other columns from the old row
                        // itself by its indeks, so the copy happens on the database side.
                        s_stmt = "insert into t85budsjett "
                            + "(objid, indeks, aar, periode, rev, konto, bsum, valuta, kostnadssted, merknad, firma_k , person_k , prosj_ref) "
                            + "select " + s_objid + ", " + i_indeks + ", " + i_aar + ", " + i_periode + ", " + i_rev + ", konto, " + (b_transferold ? "bsum" : "null") + ", valuta, kostnadssted, merknad, firma_k , person_k , prosj_ref "
                            + "from t85budsjett where objid = " + s_objid + " and aar = " + i_aar + " and periode = " + i_periode + " and rev = " + (i_rev - 1) + " and indeks = " + oldrow["indeks"].ToString();
                        conn.NewInsertCommand(s_stmt);
                        s_returnV = conn.ExecuteInsertSQL(ref i_row);
                        if (s_returnV != "OK")
                        {
                            throw new DatabaseException(s_returnV);
                        }
                        i_row = -1;
                    }
                }
            }
            catch (DatabaseException e)
            {
                s_returnV = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_returnV = e.Message;
            }
            return s_returnV;
        }
        /// <summary>
        /// Genererer where statements for alle objekttrer (under)
        /// </summary>
        /// <param name="s_delta">referense til selve den returnerete where statamenten</param>
        /// <param name="s_objid">den returnerete where statamenten</param>
        /// <returns>statuskoden, hvis verdien er OK gikk alt fint</returns>
        public static string GenEqSubTreeWhereStatement(DatabaseHandler conn, ref string s_delta, string s_objid)
        {
            // Subtree filter without a table prefix.
            return GenEqSubTreeWhereStatement(conn, ref s_delta, s_objid, "");
        }
        /// <summary>
        /// Genererer where statements for alle objekttrer (under)
        /// </summary>
        /// <param name="s_delta">referense til selve den returnerete where statemanten</param>
        /// <param name="s_objid">den trenger objectid som statetement</param>
        /// <param name="s_tabprefix">tabell-prefiksen som kan benyttes ved sammenslåing av tabeller</param>
        /// <returns>Statuskoden. Hvis verdien er OK gikk alt fint</returns>
        public static string GenEqSubTreeWhereStatement(DatabaseHandler conn, ref string s_delta, string s_objid, string s_tabprefix)
        {
            // Builds a filter that matches the object and everything below it in utstyr: an object
            // at level N gives equality on k1..kN with its own codes. Example: level 2 with k1 A,
            // k2 B and prefix "u" gives (u.k1 = 'A' and u.k2 = 'B'). Level -99 gives (1 = 1),
            // matching every row; other levels and an id with no row leave s_delta as passed in
            // while the status stays OK.
            string s_returnV = "OK";
            try
            {
                // A non-numeric id makes SqlNumber throw a DatabaseException, whose message
                // becomes the returned status instead of OK.
                string s_stmt = "select nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid = " + SqlNumber(s_objid);
                System.Data.DataTable ds_wp = new System.Data.DataTable();
                s_returnV = conn.GetDataTable(ds_wp, s_stmt);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                string s_prefix = "";
                // A prefix such as "u" becomes "u." in front of every k column, for use in joined
                // queries.
                if (s_tabprefix.Length > 0)
                {
                    s_prefix = s_tabprefix + ".";
                }
                if (ds_wp.Rows.Count > 0)
                {
                    DataRow row = ds_wp.Rows[0];

                    switch (row["nivaa"].ToString())
                    {
                        case "1":
                            s_delta = "(" + s_prefix + "k1 = '" + SqlText(row["k1"].ToString()) + "')";
                            break;
                        case "2":
                            s_delta = "(" + s_prefix + "k1 = '" + SqlText(row["k1"].ToString()) + "' and " +
                                s_prefix + "k2 = '" + SqlText(row["k2"].ToString()) + "')";
                            break;
                        case "3":
                            s_delta = "(" + s_prefix + "k1 = '" + SqlText(row["k1"].ToString()) + "' and " +
                                s_prefix + "k2 = '" + SqlText(row["k2"].ToString()) + "' and " +
                                s_prefix + "k3 = '" + SqlText(row["k3"].ToString()) + "')";
                            break;
                        case "4":
                            s_delta = "(" + s_prefix + "k1 = '" + SqlText(row["k1"].ToString()) + "' and " +
                                s_prefix + "k2 = '" + SqlText(row["k2"].ToString()) + "' and " +
                                s_prefix + "k3 = '" + SqlText(row["k3"].ToString()) + "' and " +
                                s_prefix + "k4 = '" + SqlText(row["k4"].ToString()) + "')";
                            break;
                        case "5":
                            s_delta = "(" + s_prefix + "k1 = '" + SqlText(row["k1"].ToString()) + "' and " +
                                s_prefix + "k2 = '" + SqlText(row["k2"].ToString()) + "' and " +
                                s_prefix + "k3 = '" + SqlText(row["k3"].ToString()) + "' and " +
                                s_prefix + "k4 = '" + SqlText(row["k4"].ToString()) + "' and " +
                                s_prefix + "k5 = '" + SqlText(row["k5"].ToString()) + "')";
                            break;
                        case "6":
                            s_delta = "(" + s_prefix + "k1 = '" + SqlText(row["k1"].ToString()) + "' and " +
                                s_prefix + "k2 = '" + SqlText(row["k2"].ToString()) + "' and " +
                                s_prefix + "k3 = '" + SqlText(row["k3"].ToString()) + "' and " +
                                s_prefix + "k4 = '" + SqlText(row["k4"].ToString()) + "' and " +
                                s_prefix + "k5 = '" + SqlText(row["k5"].ToString()) + "' and " +
                                s_prefix + "k6 = '" + SqlText(row["k6"].ToString()) + "')";
                            break;
                        case "7":
                            s_delta = "(" + s_prefix + "k1 = '" + SqlText(row["k1"].ToString()) + "' and " +
                                s_prefix + "k2 = '" + SqlText(row["k2"].ToString()) + "' and " +
                                s_prefix + "k3 = '" + SqlText(row["k3"].ToString()) + "' and " +
                                s_prefix + "k4 = '" + SqlText(row["k4"].ToString()) + "' and " +
                                s_prefix + "k5 = '" + SqlText(row["k5"].ToString()) + "' and " +
                                s_prefix + "k6 = '" + SqlText(row["k6"].ToString()) + "' and " +
                                s_prefix + "k7 = '" + SqlText(row["k7"].ToString()) + "')";
                            break;
                        case "8":
                            s_delta = "(" + s_prefix + "k1 = '" + SqlText(row["k1"].ToString()) + "' and " +
                                s_prefix + "k2 = '" + SqlText(row["k2"].ToString()) + "' and " +
                                s_prefix + "k3 = '" + SqlText(row["k3"].ToString()) + "' and " +
                                s_prefix + "k4 = '" + SqlText(row["k4"].ToString()) + "' and " +
                                s_prefix + "k5 = '" + SqlText(row["k5"].ToString()) + "' and " +
                                s_prefix + "k6 = '" + SqlText(row["k6"].ToString()) + "' and " +
                                s_prefix + "k7 = '" + SqlText(row["k7"].ToString()) + "' and " +
                                s_prefix + "k8 = '" + SqlText(row["k8"].ToString()) + "')";
                            break;
                        case "9":
                            s_delta = "(" + s_prefix + "k1 = '" + SqlText(row["k1"].ToString()) + "' and " +
                                s_prefix + "k2 = '" + SqlText(row["k2"].ToString()) + "' and " +
                                s_prefix + "k3 = '" + SqlText(row["k3"].ToString()) + "' and " +
                                s_prefix + "k4 = '" + SqlText(row["k4"].ToString()) + "' and " +
                                s_prefix + "k5 = '" + SqlText(row["k5"].ToString()) + "' and " +
                                s_prefix + "k6 = '" + SqlText(row["k6"].ToString()) + "' and " +
                                s_prefix + "k7 = '" + SqlText(row["k7"].ToString()) + "' and " +
                                s_prefix + "k8 = '" + SqlText(row["k8"].ToString()) + "' and " +
                                s_prefix + "k9 = '" + SqlText(row["k9"].ToString()) + "')";
                            break;
                        case "10":
                            s_delta = "(" + s_prefix + "k1 = '" + SqlText(row["k1"].ToString()) + "' and " +
                                s_prefix + "k2 = '" + SqlText(row["k2"].ToString()) + "' and " +
                                s_prefix + "k3 = '" + SqlText(row["k3"].ToString()) + "' and " +
                                s_prefix + "k4 = '" + SqlText(row["k4"].ToString()) + "' and " +
                                s_prefix + "k5 = '" + SqlText(row["k5"].ToString()) + "' and " +
                                s_prefix + "k6 = '" + SqlText(row["k6"].ToString()) + "' and " +
                                s_prefix + "k7 = '" + SqlText(row["k7"].ToString()) + "' and " +
                                s_prefix + "k8 = '" + SqlText(row["k8"].ToString()) + "' and " +
                                s_prefix + "k9 = '" + SqlText(row["k9"].ToString()) + "' and " +
                                s_prefix + "k10 = '" + SqlText(row["k10"].ToString()) + "')";
                            break;
                        // Level -99 applies no restriction at all.
                        case "-99": // workplace
                            s_delta = "(1 = 1)";
                            break;
                        // Unknown levels leave s_delta unchanged, so callers start it empty.
                        default:
                            break;
                    }
                }
            }
            catch (DatabaseException e)
            {
                s_returnV = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_returnV = e.Message;
            }
            return s_returnV;
        }
        /// <summary>
        /// Finds and returns the budget revisionnumber for the given year and period
        /// If the latest revision is closed, or no revision is found, value -1 is returned
        /// </summary>
        /// <param name="s_aar">Budget year in txt</param>
        /// <param name="s_periode">Budget accounting period in txt</param>
        /// <returns>Revision number</returns>
        public static int GetValidBudgetRevision(DatabaseHandler activeconn, string s_aar, string s_periode)
        {
            // Reads the rev of an unlocked revision (laast other than J, or null) for the year and
            // period. 0 is treated as no revision and becomes -1, as do empty arguments and any
            // failure.
            int i_rev = -1;
            string s_returnV = "OK";
            try
            {
                // Both year and period must be given; otherwise -1 is returned without a query.
                if (s_aar.Length > 0 && s_periode.Length > 0)
                {
                    // find the latest open revison
                    string s_stmt = "select rev from t245budsjettrevisjon where (laast <> 'J' or laast is null) and aar = " + SqlNumber(s_aar) + " and periode = " + SqlNumber(s_periode);
                    s_returnV = activeconn.GetInteger(s_stmt, ref i_rev);
                    if (s_returnV != "OK")
                    {
                        throw new DatabaseException(s_returnV);
                    }
                    // A result of 0 means no open revision, so a real revision 0 is never
                    // returned.
                    if (i_rev == 0)
                    {
                        i_rev = -1;
                    }
                }
            }
            catch (Exception)
            {
                i_rev = -1;
            }
            return i_rev;
        }
        /// <summary>
        /// To check if the given budget revision is open or closed
        /// </summary>
        /// <param name="activeconn"><see cref="cDBConnection"/></param>
        /// <param name="s_aar">Budget year</param>
        /// <param name="s_periode">Budget accounting period</param>
        /// <param name="s_rev">Revision</param>
        /// <returns>Open or closed string</returns>
        public static string GetBudgetRevisionStatus(DatabaseHandler activeconn, string s_aar, string s_periode, string s_rev)
        {
            // Returns the LOCKED text when laast is J and the OPEN text for any other value;
            // failures give "".
            string s_return = "N";
            string s_returnV = "OK";
            try
            {
                string s_stmt = "select laast from t245budsjettrevisjon where aar = " + SqlNumber(s_aar) + " and periode = " + SqlNumber(s_periode) + " and rev = " + SqlNumber(s_rev);
                s_returnV = activeconn.GetText(s_stmt, ref s_return);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                if (s_return == "J")
                {
                    s_return = cJTApplicationText.GetUserMessage("LOCKED"); // "stengt";
                }
                else
                {
                    s_return = cJTApplicationText.GetUserMessage("OPEN"); // "åpen";
                }
            }
            catch (Exception)
            {
                s_return = "";
            }
            return s_return;
        }
        /// <summary>
        /// Hent ut kontonavn for et spesifikt konto
        /// </summary>
        /// <param name="DatabaseHandler">The database handle</param>
        /// <param name="konto">The account code</param>
        /// <returns>Account name</returns>
        public static string GetAccName(DatabaseHandler DatabaseHandler, string konto)
        {
            // Returns the account name from t154aktivitetskode; the value INVALID from GetText and
            // any exception both give "".
            string s_return = "OK";
            string s_accName = "";
            try
            {
                string s_stmt = "select navn from t154aktivitetskode where kode = '" + SqlText(konto) + "'";
                DatabaseHandler.GetText(s_stmt, ref s_accName);
                if (s_return != "OK")
                {
                    throw new DatabaseException(s_return);
                }
                if (s_accName == "INVALID")
                {
                    s_accName = "";
                }
            }
            catch
            {
                s_accName = "";
            }
            return s_accName;
        }
        /// <summary>
        /// To get the code and name of an equipment type
        /// </summary>
        /// <param name="DatabaseHandler">The database handle</param>
        /// <param name="s_utstyr_k">The equipment type code</param>
        /// <param name="s_category">The category</param>
        /// <returns>Equipment type code and name</returns>
        public static string GetEquipmentTypeName(DatabaseHandler DatabaseHandler, string s_utstyr_k, string s_category)
        {
            // Returns "code - description" for the type and category, with the description column
            // of the current language; when GetText yields INVALID, or on any exception, only the
            // code is returned.
            string s_return = "OK";
            string s_name = s_utstyr_k;
            try
            {
                string s_utyphname = "";
                string s_stmt = "select beskrivelse_" + cStartData.LangSuffix + " from t77utstyr_type where utstyr_k = '" + SqlText(s_utstyr_k) + "' and kategori = '" + SqlText(s_category) + "'";
                DatabaseHandler.GetText(s_stmt, ref s_utyphname);
                if (s_return != "OK")
                {
                    throw new DatabaseException(s_return);
                }
                if (s_utyphname != "INVALID")
                {
                    s_name = s_name + " - " + s_utyphname;
                }
            }
            catch
            {
            }
            return s_name;
        }
        /// <summary>
        /// Hent ut kostnadsstedsnavn for et spesifikt kostnadssted
        /// </summary>
        /// <param name="conn">The database handle</param>
        /// <param name="kostnadssted">The cost location code</param>
        /// <returns>Cost location name</returns>
        public static string GetCostLocName(DatabaseHandler conn, string kostnadssted)
        {
            // Returns the name of a cost location code from t153objektkode; NOTVALID from GetText
            // and any exception give "".
            string s_return = "OK";
            string s_locName = "";
            try
            {
                string s_stmt = "select navn from t153objektkode where kode = '" + SqlText(kostnadssted) + "'";
                conn.GetText(s_stmt, ref s_locName);
                if (s_return != "OK")
                {
                    throw new DatabaseException(s_return);
                }
                if (s_locName == "NOTVALID")
                {
                    s_locName = "";
                }
            }
            catch
            {
                s_locName = "";
            }
            return s_locName;

        }
        /// <summary>
        /// To return the utstyr name
        /// </summary>
        /// <param name="conn">The db connection</param>
        /// <param name="s_objid">The utstyr objectid</param>
        /// <param name="b_hideparentcodes">True if the parentcodes should be excluded</param>
        /// <returns>The utstyr name</returns>
        public static string EquipmentName(DatabaseHandler conn, string s_objid, bool b_hideparentcodes)
        {
            // Builds the code path of an equipment object followed by its name, e.g. k1 A, k2 B
            // and k3 to k10 "." give "A.B - Pump". Levels holding "." are left out and the rest
            // are joined by dots. A failed query throws a DatabaseException to the caller, and an
            // unknown id returns "".
            string s_navn = "";
            string s_returnV = "OK";
            string s_stmt = "select navn, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid = " + SqlNumber(s_objid);
            System.Data.DataTable dt_utstyr = new System.Data.DataTable();
            s_returnV = conn.GetDataTable(dt_utstyr, s_stmt);
            if (s_returnV != "OK")
            {
                throw new DatabaseException(s_returnV);
            }
            if (dt_utstyr.Rows.Count > 0)
            {
                System.Data.DataRow row = dt_utstyr.Rows[0];
                // Levels are prepended from k10 down to k2, so the final order runs k2 to k10
                // after k1.
                if (row["k10"].ToString() != ".")
                {
                    s_navn = "." + row["k10"].ToString() + s_navn;
                }
                if (row["k9"].ToString() != ".")
                {
                    s_navn = "." + row["k9"].ToString() + s_navn;
                }
                if (row["k8"].ToString() != ".")
                {
                    s_navn = "." + row["k8"].ToString() + s_navn;
                }
                if (row["k7"].ToString() != ".")
                {
                    s_navn = "." + row["k7"].ToString() + s_navn;
                }
                if (row["k6"].ToString() != ".")
                {
                    s_navn = "." + row["k6"].ToString() + s_navn;
                }
                if (row["k5"].ToString() != ".")
                {
                    s_navn = "." + row["k5"].ToString() + s_navn;
                }
                if (row["k4"].ToString() != ".")
                {
                    s_navn = "." + row["k4"].ToString() + s_navn;
                }
                if (row["k3"].ToString() != ".")
                {
                    s_navn = "." + row["k3"].ToString() + s_navn;
                }
                if (row["k2"].ToString() != ".")
                {
                    s_navn = "." + row["k2"].ToString() + s_navn;
                }
                // k1 is always used, followed by the collected levels, " - " and the name.
                s_navn = row["k1"].ToString() + s_navn + " - " + row["navn"].ToString();
            }
            return s_navn;
        }
        /// <summary>
        /// To open the exported report with its associated program
        /// </summary>
        public static void StartExportedReport(string path)
        {
            // Starts a process with the file path as FileName and waits until it is idle for
            // input. WaitForInputIdle throws for a process without a message loop, and that, like
            // any other failure, is ignored by the empty catch.
            System.Diagnostics.Process p = new System.Diagnostics.Process();
            try
            {
                p.StartInfo.FileName = path;
                p.Start();
                p.WaitForInputIdle();
            }
            catch { }
        }
        /// <summary>
        /// Spesial funksjon for å hente ut data til bruk i export
        /// </summary>
        /// <param name="s_woorksheet">Worksheet i xls dokumentet</param>
        /// <param name="s_file">Dokumentet som skal hentes ut data fra</param>
        /// <returns>Dataset med data</returns>
        public static DataSet GetDataSetFromExcel(string s_woorksheet, string s_file)
        {
            // Opens the workbook through a DatabaseHandler with the OLEDB and MSExcel settings and
            // reads a whole sheet into a table named after it. On failure the message is shown and
            // the DataSet is returned without that table.
            DataSet ds_data = new DataSet();
            string s_returnV = "OK";
            try
            {
                CommonLibraries.DatabaseManager.DatabaseHandler conn = new CommonLibraries.DatabaseManager.DatabaseHandler(s_file, "OLEDB", "MSExcel");
                // OLE DB addresses an Excel sheet as [name$] in SQL.
                s_returnV = conn.GetDataSet(ds_data, s_woorksheet, "select * from [" + s_woorksheet + "$]");
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return ds_data;
        }

        /// <summary>
        /// Finds and returns the number of articles ordered for the given article and stock
        /// </summary>
        /// <param name="conn"><see cref="cDBConnection"/></param>
        /// <param name="s_resdel_k">Article code</param>
        /// <param name="s_reslager_k">Stock code</param>
        /// <returns>Nr of articles</returns>
        public static int GetNumberOfArticlesOnOrder(DatabaseHandler conn, string s_resdel_k, string s_reslager_k)
        {
            // Sums antall of order lines for the article and stock, with null quantities and a
            // null total counted as 0; failures are ignored and give 0.
            int i_antall = 0;
            string s_returnV = "OK";
            try
            {
                // Only order lines with status B count as on order.
                string s_stmt = "select "+isyDBC.isyNvl("(sum("+isyDBC.isyNvl("antall","0")+"))","0")+" from t10bestillings_linje where status in ('B') and resdel_k = '" + SqlText(s_resdel_k) + "' and reslager_k = '" + SqlText(s_reslager_k) + "'";
                s_returnV = conn.GetInteger(s_stmt, ref i_antall);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
            }
            catch
            {
            }
            return i_antall;
        }
        /// <summary>
        /// To check if the given work order number exists
        /// </summary>
        /// <param name="s_altjob_k"></param>
        /// <returns></returns>
        public static bool WONoExists(DatabaseHandler conn, string s_altjob_k)
        {
            // True when any job history row has this altjobb_k; failures are swallowed and give
            // false.
            int i_count = 0;
            bool b_retur = false;
            string s_returnV = "OK";
            try
            {
                string s_stmt = "select count(*) from t24jobb_historikk where altjobb_k = '" + SqlText(s_altjob_k) + "'";
                s_returnV = conn.GetInteger(s_stmt, ref i_count);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                if (i_count > 0)
                {
                    b_retur = true;
                }
                else
                {
                    b_retur = false;
                }
            }
            catch
            {
            }
            return b_retur;
        }
        /// <summary>
        /// To build the filter for the budget list
        /// </summary>
        /// <param name="conn">The db connection</param>
        /// <returns>Where statement</returns>
        public static string BuildRowFilterOpenRevisions(DatabaseHandler conn)
        {
            // Builds a row filter listing every unlocked revision, e.g. (aar = Y AND periode = 1
            // AND rev = 2) OR (aar = Y AND periode = 2 AND rev = 1). Without open revisions, or on
            // failure, it returns "". Here laast must be null or N to count as open, while
            // GetValidBudgetRevision accepts any value except J.
            string s_rowFilter = "";
            try
            {
                // Ordered by year and period, so the filter lists revisions in that order.
                string s_stmt = "select aar, periode, rev from t245budsjettrevisjon where laast is null or laast = 'N' order by 1, 2";
                System.Data.DataTable dt_open = new System.Data.DataTable();
                string s_returnV = conn.GetDataTable(dt_open, s_stmt);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                foreach (DataRow dr in dt_open.Rows)
                {
                    if (s_rowFilter == "")
                    {
                        s_rowFilter = "(aar = " + dr["aar"].ToString() + " AND periode = " + dr["periode"].ToString() + " AND rev = " + dr["rev"].ToString() + ")";
                    }
                    else
                    {
                        s_rowFilter = s_rowFilter + " OR (aar = " + dr["aar"].ToString() + " AND periode = " + dr["periode"].ToString() + " AND rev = " + dr["rev"].ToString() + ")";
                    }
                }
            }
            catch
            {
                s_rowFilter = "";
            }
            return s_rowFilter;
        }
        /// <summary>
        /// To check if the given revision is open
        /// </summary>
        /// <param name="activeconn"><see cref="cDBConnection"/></param>
        /// <param name="s_aar">Budget year</param>
        /// <param name="s_periode">Budget period</param>
        /// <param name="s_rev">Budget revision</param>
        /// <returns>True is open</returns>
        public static bool IsBudgetRevisionOpen(DatabaseHandler activeconn, string s_aar, string s_periode, string s_rev)
        {
            // True when the revision exists and laast is anything but J, null included; a missing
            // revision or any failure gives false.
            string s_returnV = "OK";
            bool b_retur = false;
            try
            {
                string s_stmt = "select laast from t245budsjettrevisjon where aar = " + SqlNumber(s_aar) + " and periode = " + SqlNumber(s_periode) + " and rev = " + SqlNumber(s_rev);
                System.Data.DataTable dt_open = new System.Data.DataTable();
                s_returnV = activeconn.GetDataTable(dt_open, s_stmt);
                if (s_returnV != "OK")
                {
                    throw new DatabaseException(s_returnV);
                }
                if (dt_open.Rows != null)
                {
                    if (dt_open.Rows.Count > 0)
                    {
                        // Only J counts as locked.
                        if (dt_open.Rows[0][0].ToString() != "J")
                        {
                            b_retur = true;
                        }
                    }
                }
            }
            catch
            {
            }
            return b_retur;
        }
        /// <summary>
        /// To get the initials for the given person/user
        /// </summary>
        /// <param name="activeconn">Active connection</param>
        /// <param name="s_name">The given name</param>
        /// <param name="s_init">The initials</param>
        /// <returns>Return text</returns>
        public static string GetInitOnName(DatabaseHandler activeconn, string s_name, ref string s_init)
        {
            // Finds the initials of a person in firma_k INTERN by full name; the status text is
            // returned and the initials come back through s_init.
            string s_returnV = "OK";
            try
            {
                // Both sides are upper-cased, so the name matches regardless of case.
                string s_stmt = "select initialer from t146person where upper(person_t) = upper('" + SqlText(s_name) + "') and firma_k= 'INTERN'";
                s_returnV = activeconn.GetText(s_stmt, ref s_init);
                if (s_returnV != "OK")
                {
                    throw new Exception(s_returnV);
                }
            }
            catch (Exception ex)
            {
                s_returnV = ex.Message;
            }
            return s_returnV;
        }

        /// <summary>
        /// To get the single code value for the given level from the utstyr table
        /// </summary>
        /// <param name="activeconn">Active connection</param>
        /// <param name="s_level"></param>
        /// <param name="s_objid"></param>
        /// <param name="s_code"></param>
        /// <returns>Return text</returns>
        public static string GetSingleEquipCode(DatabaseHandler activeconn, string s_level, string s_objid, ref string s_code)
        {
            // Reads one k-level column of an equipment object; status text is returned and the
            // code comes back through s_code.
            string s_returnV = "OK";
            try
            {
                // s_level is used as the column name as given, so it must be a column name such as
                // the k3 that GetAreaCodeName returns.
                string s_stmt = "select " + s_level + " from utstyr where objid = " + SqlNumber(s_objid);
                s_returnV = activeconn.GetText(s_stmt, ref s_code);
                if (s_returnV != "OK")
                {
                    throw new Exception(s_returnV);
                }
            }
            catch (Exception ex)
            {
                s_returnV = ex.Message;
            }
            return s_returnV;
        }
        /// <summary>
        /// Column name of the area level for the configured code plan: EBL counts back from the
        /// number of levels, e.g. 10 levels give k5; EBA uses k1, TFM k3 and any other plan k1.
        /// </summary>
        public static string GetAreaCodeName()
        {
            if (cStartData.CodePlanName == "EBL")
            {
                return "k" + (cStartData.NoOfEquipLevels - 5).ToString();
            }
            else if (cStartData.CodePlanName == "EBA")
            {
                return "k1";
            }
            else if (cStartData.CodePlanName == "TFM")
            {
                return "k3";
            }
            return "k1";
        }
        /// <summary>
        /// The group level is always the one after the area level: 10 EBL levels give k6, EBA k2,
        /// TFM k4 and any other plan k2.
        /// </summary>
        public static string GetGroupCodeName()
        {
            if (cStartData.CodePlanName == "EBL")
            {
                return "k" + (cStartData.NoOfEquipLevels - 4).ToString();
            }
            else if (cStartData.CodePlanName == "EBA")
            {
                return "k2";
            }
            else if (cStartData.CodePlanName == "TFM")
            {
                return "k4";
            }
            return "k2";
        }
        /// <summary>
        /// Numeric level matching GetAreaCodeName, e.g. 10 EBL levels give 5 for column k5; keep
        /// both methods in step when a plan is added.
        /// </summary>
        public static int GetAreaCodeLevel()
        {
            if (cStartData.CodePlanName == "EBL")
            {
                return cStartData.NoOfEquipLevels - 5;
            }
            else if (cStartData.CodePlanName == "EBA")
            {
                return 1;
            }
            else if (cStartData.CodePlanName == "TFM")
            {
                return 3;
            }
            return 1;
        }
        /// <summary>
        /// Hardcoding until its found a more efficient way
        /// </summary>
        /// <param name="s_table">Table</param>
        /// <param name="s_colname">The column name</param>
        /// <param name="b_notdb">True if it is not a db col</param>
        /// <returns>True if the column is settable to edit or update</returns>
        public static bool ListColumnEditUpdate(string s_table, string s_colname, bool b_notdb)
        {
            // Decides whether a list column may be edited. searchtype, searchdato and
            // searchkategori are locked for every table, whether or not b_notdb is set; for
            // database columns the key, level and category columns and a few table-specific
            // columns are locked as well. Every other column stays editable.
            bool b_return = true;
            // always hide, added by data
            if (s_colname.ToLower() == "searchtype")
            {
                b_return = false;
            }
            else if (s_colname.ToLower() == "searchdato")
            {
                b_return = false;
            }
            else if (s_colname.ToLower() == "searchkategori")
            {
                b_return = false;
            }
            // objid stays editable only in t29jobb_spesifikasjon; the other listed columns are
            // locked in every table.
            if (!b_notdb)
            {
                // autoinsert, all hidden
                if (s_colname.ToLower() == "objid")
                {
                    if (s_table == "t29jobb_spesifikasjon") //objid is shown in spec window
                    {
                        //allow edit
                    }
                    else
                        b_return = false;
                }
                else if (s_colname.ToLower() == "parent_objid")
                {
                    b_return = false;
                }
                else if (s_colname.ToLower() == "nivaa")
                {
                    b_return = false;
                }
                else if (s_colname.ToLower() == "kategori")
                {
                    b_return = false;
                }
                else if (s_colname.ToLower() == "objectid")
                {
                    b_return = false;
                }
                else if (s_colname.ToLower() == "melding_id")
                {
                    b_return = false;
                }
                else if (s_colname.ToLower() == "uts_objectid")
                {
                    b_return = false;
                }
                else if (s_colname.ToLower() == "equiprel_fetched")
                {
                    b_return = false;
                }
                else if (s_colname.ToLower() == "tilst_objectid")
                {
                    // tilst_objectid is locked only in tables whose names start with t246 or t161,
                    // paramnr only in t159 tables and maletype only in t157 tables.
                    if (s_table.StartsWith("t246") || s_table.StartsWith("t161"))
                    {
                        b_return = false;
                    }
                }
                else if (s_colname.ToLower() == "paramnr")
                {
                    if (s_table.StartsWith("t159"))
                    {
                        b_return = false;
                    }
                }
                else if (s_colname.ToLower() == "maletype")
                {
                    if (s_table.StartsWith("t157"))
                    {
                        b_return = false;
                    }
                }
            }
            return b_return;
        }
        /// <summary>
        /// Hardcoding until its found a more efficient way
        /// </summary>
        /// <param name="s_table">Table</param>
        /// <param name="s_colname">The column name</param>
        /// <param name="b_notdb">True if it is not a db field</param>
        /// <returns>True if this should be copied when adding a new row</returns>
        public static bool ListColumnInsertCopy(string s_table, string s_colname, bool b_notdb)
        {
            // Only maletype of a database column in a t157 table is copied into a new row; every
            // other column returns false.
            bool b_return = false;

            if (!b_notdb)
            {
                if (s_colname.ToLower() == "maletype")
                {
                    if (s_table.StartsWith("t157"))
                    {
                        b_return = true;
                    }
                }
            }
            return b_return;
        }
        /// <summary>
        /// Doubles apostrophes so the value can sit between single quotes in SQL, e.g. O'Neil
        /// becomes O''Neil. Null is returned as null, which string concatenation then turns into an
        /// empty string.
        /// </summary>
        private static string SqlText(string s_value)
        {
            if (s_value == null)
                return s_value;
            return s_value.Replace("'", "''");
        }
        /// <summary>
        /// Accepts only text that parses as a 64-bit integer and returns it for use in SQL without
        /// quotes.
        /// </summary>
        private static string SqlNumber(string s_value)
        {
            long l_value;
            // NumberStyles.Integer with the invariant culture allows surrounding white space and a
            // leading sign but no group or decimal separators, and values beyond the long range
            // fail. "", "1.5" and null throw a DatabaseException, which most callers above catch
            // and turn into a message or a default value.
            if (s_value == null || !long.TryParse(s_value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out l_value))
            {
                throw new DatabaseException("Invalid number: " + s_value);
            }
            // The original text is returned rather than l_value, so " 42" keeps its space.
            return s_value;
        }
        #endregion
    }
}
