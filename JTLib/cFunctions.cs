/*
 * Gathers static helpers shared across an equipment and work-order application: they turn stored
 * codes into localized texts through cJTApplicationText.GetUserMessage, assemble SQL text by
 * string concatenation, and run small queries through cDBConn, whose methods return the text OK or
 * an error text that callers here turn into cDBException. Search input flows from
 * DecodeSearchParam and GetWhereOperator into BuildCondition. Many cost and budget sums first call
 * GenEqSubTreeWhereStatement to get the predicate for an object's subtree. GetNodeIcon and
 * GetListType pick icon and list names for tree and grid rows. Two static caches, the
 * condition-limit setting and the risk thresholds, are filled on first use and kept for the rest
 * of the process.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Collections.Generic;
using JTDBConn;
using JTUserMessage;

namespace JTLib				
{
	/// <summary>
	/// Class handling a variety of methods used by more than 
	/// one class.
	/// </summary>
	public class cFunctions
    {
        /// <summary>
        /// Risk thresholds per analysis category, keyed by the category code plus L (from
        /// aks_risiko) or H (from uaks_risiko). GetRiskIcon creates it on its first call and
        /// nothing here resets it, so later changes to the category table only show after a
        /// restart. It is assigned before the load query runs, so a failed or partial load leaves
        /// it non-null and the load is not retried. Lookups of missing keys then give null, which
        /// ObjectIdToInt turns into 0.
        /// </summary>
        private static Hashtable analysis_riskslimits;
        /// <summary>
        /// Cache for the CondLimitTypeIncludeLike parameter. An empty string means not loaded yet,
        /// so when the parameter itself is empty or missing the getter asks cStartData again on
        /// every access.
        /// </summary>
        private static string s_condincludelike = "";
        /// <summary>
        /// Setting read by GetConditionNodeIcon. The value J makes a reading that equals a limit
        /// count as outside it. Any other value requires the reading to pass the limit strictly.
        /// </summary>
        public static string CondIncludeLike
        {
           get
            {
                if (string.IsNullOrEmpty(s_condincludelike))
                {
                    // Read on first use, and again on every access while the stored value is
                    // empty. Once a non-empty value is cached, later changes to the parameter are
                    // not seen.
                    s_condincludelike = cStartData.GetJTParameter("CondLimitTypeIncludeLike");
                }
               return s_condincludelike;
            }
        }

        /// <summary>
        /// Copies into target every instance field that source's class holds under the same name
        /// with a type the target field takes. Used between the two versions of one class (JTLib's
        /// and FDVLib's cControl, WELDEBEX's and FDVSQL's cNodeType); other fields keep their values.
        /// </summary>
        public static void CopyFields(object source, object target)
        {
            // NonPublic is included so private state travels too. Each target field is matched to
            // a source field by name only, so a field renamed in one of the two classes is simply
            // not copied.
            BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (FieldInfo tf in target.GetType().GetFields(flags))
            {
                // The source field is looked up for each target field, so source and target may be
                // unrelated classes as long as field names and types line up.
                FieldInfo sf = source.GetType().GetField(tf.Name, flags);
                // A field is skipped, not converted, when the source has no field of that name or
                // when the source field's type cannot be assigned to the target field's type. For
                // example, a long source field is not copied into an int target field.
                if (sf != null && tf.FieldType.IsAssignableFrom(sf.FieldType))
                {
                    // The value is copied as is. For reference-type fields, target and source
                    // therefore share the same object afterwards.
                    tf.SetValue(target, sf.GetValue(source));
                }
            }
        }

        /// <summary>
        /// Doubles single quotes so that a value can be placed inside an SQL text literal.
        /// </summary>
        /// <param name="s_value">Value to be placed in SQL.</param>
        /// <returns>Value with quotes doubled.</returns>
        private static string SqlText(string s_value)
        {
            // Null passes through unchanged. Example: it's becomes it''s, which SQL reads back as
            // the original text inside a quoted literal.
            if (s_value == null) return s_value;
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Joins two texts with the separator only when the first text is non-empty, so a list
        /// built step by step never starts with a separator. Example: ("", "A", ",") gives A, then
        /// ("A", "B", ",") gives A,B. A null first text is treated like an empty one; the new text
        /// is not checked.
        /// </summary>
        public static string AddCharacterSeparatedText(string s_oldtext, string s_newtext,
            string s_character)
        {
            if (s_oldtext == null || s_oldtext.Length == 0)
            {
                return s_newtext;
            }
            else return s_oldtext + s_character + s_newtext;
        }

        /// <summary>
        /// Works in two passes over the input. The first pass counts 0x0A bytes to size the output.
        /// The second copies every byte and writes a fixed six-byte sequence in place of each 0x0A.
        /// When no 0x0A occurs, the very array passed in is returned rather than a copy, so callers
        /// must not assume they get a fresh buffer.
        /// </summary>
        public static byte[] InsertLineFeed(ref byte[] bytes)
        {
            //replaces line feeds in bytes with RTF line breaks.
            
            // count # of LF
            int i_count = 0;
            bool b_cr = false;
            // The first pass only counts the 0x0A bytes; the output size depends on nothing else.
            for (int i = 0; i < bytes.Length; i++)
            {
                if (bytes[i] == 0x0A)
                {
                    i_count++;
                    b_cr = false;
                }
                else if (bytes[i] == 0x0D)
                {
                    b_cr = true;
                }
                else
                {
                    b_cr = false;
                }

            }
            if (i_count > 0)
            {
                // Each 0x0A takes one byte in the input and six in the output, so each occurrence
                // adds five bytes. Example: 10 input bytes containing two 0x0A give a 20-byte
                // output array.
                byte[] newbytes = new byte[bytes.Length + (i_count * 5)];
                int j = 0;
                for (int i = 0; i < bytes.Length; i++)
                {
                    if (bytes[i] == 0x0A)
                    {
                        // A 0x0A not directly preceded by 0x0D: the six bytes are appended after
                        // what has been copied so far.
                        if (!b_cr)
                        {
                            newbytes[j] = 0x5C; j++;
                            newbytes[j] = 0x6C; j++;
                            newbytes[j] = 0x69; j++;
                            newbytes[j] = 0x6E; j++;
                            newbytes[j] = 0x65; j++;
                            newbytes[j] = 0x20; j++;
                        }
                        else
                        {
                            // A 0x0A right after 0x0D: the 0x0D already copied at position j-1 is
                            // overwritten with the sequence's first byte. The two-byte pair
                            // therefore becomes one six-byte sequence instead of a 0x0D followed
                            // by six bytes.
                            newbytes[j - 1] = 0x5C;
                            newbytes[j] = 0x6C; j++;
                            newbytes[j] = 0x69; j++;
                            newbytes[j] = 0x6E; j++;
                            newbytes[j] = 0x65; j++;
                            newbytes[j] = 0x20; j++;
                        }
                        // The flag is reset here, so only a 0x0D immediately before a 0x0A merges
                        // with it. Any other byte in between breaks the pair.
                        b_cr = false;
                    }
                    else if (bytes[i] == 0x0D)
                    {
                        newbytes[j] = bytes[i];
                        j++;
                        b_cr = true;
                    }
                    else
                    {
                        newbytes[j] = bytes[i];
                        j++;
                        b_cr = false;
                    }
                }
                return newbytes;

            }
            else
            {
                return bytes;
            }

        }

        /// <summary>
        /// Returns the actual text associated with cost type.
        /// </summary>
        /// <param name="s_type">Type of cost.</param>
        /// <returns>Actual text.</returns>
        public static string FaktKostType(string s_type)
        {
            // Comparisons are exact and case-sensitive. Any other code, including null or a
            // lower-case variant, falls through to the FAKT_ANNET text.
            if (s_type == "GEBYR")
            {
                return cJTApplicationText.GetUserMessage("FAKT_GEBYR");
            }
            else if (s_type == "ART")
            {
                return cJTApplicationText.GetUserMessage("FAKT_ART");
            }
            else if (s_type == "ARTLAGER")
            {
                return cJTApplicationText.GetUserMessage("FAKT_ARTLAGER");
            }
            else return cJTApplicationText.GetUserMessage("FAKT_ANNET");
        }

        /// <summary>
        /// Method that checks validity of relation type code and returns 
        /// the relation type name.
        /// </summary>
        /// <param name="s_reltype">Relation code.</param>
        /// <returns>Relation type name.</returns>
        public static string ObjectRelationType(string s_reltype)
        {
            // Prefixes are checked in the order written and the text of the first match is
            // returned. s_reltype must not be null, because StartsWith is called on it directly.
            if (s_reltype.StartsWith("DEF_"))
            {
                return cJTApplicationText.GetUserMessage("GetDEFECT");
            }
            else if (s_reltype.StartsWith("ANA_"))
            {
                return cJTApplicationText.GetUserMessage("GetANALYSIS");
            }
            else if (s_reltype.StartsWith("LEV_"))
            {
                return cJTApplicationText.GetUserMessage("GetLEV");
            }
            else if (s_reltype.StartsWith("PROSJ_"))
            {
                return cJTApplicationText.GetUserMessage("GetPROSJ");
            }
            else if (s_reltype.StartsWith("PERS_"))
            {
                return cJTApplicationText.GetUserMessage("PERSON");
            }
            else if (s_reltype.StartsWith("TOOL_"))
            {
                return cJTApplicationText.GetUserMessage("GetTOOL");
            }
            else if (s_reltype.StartsWith("RESDEL_"))
            {
                return cJTApplicationText.GetUserMessage("GetRESDEL");
            }
            else
            {
                //Does not throw error as there are other rel types not included.
                return "";
            }
        }

        /// <summary>
        /// Method that checks validity of eco period (based on whether calendar or fiscal year). 
        /// </summary>
        /// <param name="s_value">Period code.</param>
        /// <returns>True of false.</returns>
        public static bool CheckValidEcoPeriod(string s_value)
        {
            // The accepted period numbers depend on cStartData.OkoPeriodType: Aar accepts only 1,
            // Tertial 1 to 3, Kvartal 1 to 4, and any other value (treated as monthly) 1 to 12.
            // The match is on exact text, so 01 or a padded 1 is rejected. These are the same
            // ranges FindOkoPeriod can return.
            bool b_valid = false;

            if (cStartData.OkoPeriodType == "Aar")
            {
                if (s_value == "1")
                {
                    b_valid = true;
                }
            }
            else
            {
                switch (s_value)
                {
                    case "1":
                    case "2":
                    case "3":
                        b_valid = true;
                        break;
                    // 4 is the first number whose validity depends on the type: it is valid for
                    // Kvartal and monthly, not for Tertial.
                    case "4":
                        if (cStartData.OkoPeriodType != "Tertial")
                        {
                            b_valid = true;
                        }
                        break;
                    case "5":
                    case "6":
                    case "7":
                    case "8":
                    case "9":
                    case "10":
                    case "11":
                    case "12":
                        // 5 to 12 exist only in the monthly scheme, so both the Tertial and
                        // Kvartal types reject them.
                        if (cStartData.OkoPeriodType != "Tertial" && 
                            cStartData.OkoPeriodType != "Kvartal")
                        {
                            b_valid = true;
                        }
                        break;
                    default:
                        break;

                }
            }
            return b_valid;
        }

        /// <summary>
        /// Method that finds the period that a date should be added.
        /// </summary>
        /// <param name="dt_date">Date to be checked.</param>
        /// <returns>Correct Period</returns>
        public static int FindOkoPeriod(DateTime dt_date)
        {
            // Maps the date's month into the period scheme from cStartData.OkoPeriodType. Tertial:
            // months 1-4 give 1, 5-8 give 2, 9-12 give 3; for example, month 8 is above 4 but not
            // above 8, so it gives 2. Kvartal: months 1-3, 4-6, 7-9 and 10-12 give 1 to 4. Aar
            // always gives 1, and any other type returns the month itself. Day and time are
            // ignored.
            if (cStartData.OkoPeriodType == "Tertial")
            {
                if (dt_date.Month > 4)
                {
                    if (dt_date.Month > 8) return 3;
                    else return 2;
                }
                else return 1;
            }
            else if (cStartData.OkoPeriodType == "Kvartal")
            {
                if (dt_date.Month > 3)
                {
                    if (dt_date.Month > 6)
                    {
                        if (dt_date.Month > 9) return 4;
                        else return 3;
                    }
                    else return 2;
                }
                else return 1;
            }
            else if (cStartData.OkoPeriodType == "Aar") return 1;
            else return dt_date.Month; //monthly
        }
        
        /// <summary>
        /// Retrieves proper event to raise to add new objects.
        /// </summary>
        /// <param name="s_module">Module name.</param>
        /// <returns>Correct event.</returns>
        public static string GetNewEventForModule(string s_module)
        {
            // Maps a module name to the event text raised to create a new record there. The
            // comparison is exact, and any other module yields an empty string, which callers must
            // treat as no event.
            string s_ret = "";

            if (s_module == "Jobbplan")
            {
                s_ret = "NewWizard_WorkOrder";
            }
            else if (s_module == "Feil")
            {
                s_ret = "NewWizard_Defect";
            }
            else if (s_module == "Avvik")
            {
                s_ret = "NewWizard_NonConf";
            }
            else if (s_module == "Bestillinger")
            {
                s_ret = "New_Innkjop";
            }

            return s_ret;
        }

        /// <summary>
        /// Method that converts from a DBNull to "0" in cObjectId.
        /// </summary>
        /// <param name="obj">cObjectId from DB.</param>
        /// <returns>String ("0" or cObjectId as number).</returns>
        public static string ObjectIdToString(object obj)
        {
            // Normalizes an id value to digit text via Int64. DBNull prints as an empty string and
            // so gives 0. A null argument throws inside the try and also gives 0, as does text
            // that Convert.ToInt64 cannot parse, such as 12a. Example: the string 0042 becomes 42.
            try
            {
                if (obj.ToString().Length > 0)
                {
                    long i_no = System.Convert.ToInt64(obj);
                    return i_no.ToString();
                }
                else
                {
                    return "0";
                }
            }
            catch
            {
                return "0";
            }
        }

        /// <summary>
        /// Method to check if a special char is entered as numer (like 34ds3c4).
        /// </summary>
        /// <param name="strNumber">Numer</param>
        /// <returns>Number ok or false.</returns>
        public static bool IsIntegerNumber(string strNumber)
        {
            // The pattern is an optional leading + or -, then one or more digits, and nothing
            // else. -15 and +7 match; 7.0, a value with a leading space, and the empty string do
            // not. \d in .NET also matches digits from other scripts. A null argument makes
            // IsMatch throw. A new Regex is built on every call.
            System.Text.RegularExpressions.Regex objNotNumberPattern = new System.Text.RegularExpressions.Regex("^(\\+|-)?\\d+$");
            return objNotNumberPattern.IsMatch(strNumber);
        }

        /// <summary>
        /// Method that converts from a DBNull to 0 in cObjectId.
        /// </summary>
        /// <param name="obj">cObjectId from DB.</param>
        /// <returns>Integer (0 or cObjectId).</returns>
        public static int ObjectIdToInt(object obj)
        {
            try
            {
                // Returns 0 unless the value's text passes IsIntegerNumber and fits in Int32.
                // DBNull or an empty string gives 0, and the text 12 gives 12. A boxed double 3.0
                // prints as 3 and gives 3. 3000000000 passes the pattern but overflows
                // Convert.ToInt32, so the catch returns 0. A null argument throws inside the try
                // and gives 0; GetRiskIcon depends on this case for missing Hashtable keys.
                if (obj.ToString().Length > 0 && IsIntegerNumber(obj.ToString()))
                {
                    int i_ret = System.Convert.ToInt32(obj);
                    return i_ret;
                }
                else
                {
                    return 0;
                }
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// Method that converts from a DBNull to an Empty date in 
        /// cObjectId.
        /// </summary>
        /// <param name="obj">cObjectId from DB.</param>
        /// <returns>DateTime</returns>
        public static DateTime JTConvertToDateTime(object obj)
        {
            // An empty text (as from DBNull) gives default(DateTime), the minimum date, instead of
            // an exception. There is no try block: text that Convert.ToDateTime cannot parse
            // throws FormatException to the caller, and a null obj throws as well.
            if (obj.ToString().Length > 0)
            {
                DateTime dt = System.Convert.ToDateTime(obj);
                return dt;
            }
            else
            {
                return new DateTime();
            }
        }

        /// <summary>
        /// Method used to parse a date from the string dateStr using the current culture.
        /// </summary>
        /// <param name="dateStr">Date as string.</param>
        /// <returns>Parsed date, or now if parsing fails.</returns>
        public static DateTime StringToDateTime(string dateStr)
        {
            // Parses with the current culture, so the same text can mean different dates on
            // machines with different regional settings. On failure the message is shown to the
            // user and the moment captured before parsing is returned. Callers therefore cannot
            // tell a failed parse from a parsed current time.
            DateTime _now = DateTime.Now;
            try
            {
                _now = Convert.ToDateTime(dateStr, CultureInfo.CurrentCulture);                
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return _now;

        }
        /// <summary>
        /// Decodes textual sql query containing SQL embedded parameter (pxx_p)
        /// to actual values from DataSet.
        /// t_name must contain DataTable Name.
        /// </summary>
        /// <param name="ds">DataSet.</param>
        /// <param name="ssql">SQL containing parameters.</param>
        /// <param name="s_table">Table name.</param>
        /// <returns>Decoded SQL.</returns>
        public static string DecodeSQL(DataSet ds, string ssql, string s_table)
        {
            // Chooses the row to take parameter values from and hands it to the DataRow overload.
            // Only the first row of the chosen table is ever used.
            DataRow dr = null;
            if (s_table.ToLower() == "t137uts_tekn")
            {//No possibility to reference to t137 directly in ctdet or TOOL. 
                // For the t137uts_tekn pseudo-table the row comes from t243individ if that table
                // is present, otherwise from utstyr. The chosen table must hold at least one row,
                // since Rows[0] is read without a count check. If neither table exists, dr stays
                // null and the overload returns ssql unchanged.
                if (ds.Tables.Contains("t243individ"))
                {
                    dr = ds.Tables["t243individ"].Rows[0];
                }
                else if (ds.Tables.Contains("utstyr"))
                {
                    dr = ds.Tables["utstyr"].Rows[0];
                }
                return DecodeSQL(dr, ssql, s_table);
            }
            else if (s_table.Length > 0 && ds.Tables.Count > 0 && ds.Tables[s_table] != null && ds.Tables[s_table].Rows.Count > 0)
            {
                dr = ds.Tables[s_table].Rows[0];
                return DecodeSQL(dr, ssql, s_table);
            }
            return ssql;
        }

        /// <summary>
        /// Replaces every placeholder of the form p_&lt;column&gt;_p with the text of that column
        /// in dr. Example: with objid 12 and navn Pump, where objid = p_objid_p and navn =
        /// 'p_navn_p' becomes where objid = 12 and navn = 'Pump'. Values are inserted as plain
        /// text, so any quotes around text values must already be in the template. A null dr
        /// returns ssql unchanged.
        /// </summary>
        public static string DecodeSQL(DataRow dr, string ssql, string s_table)
        {
            string s_ret = ssql;

            if (dr != null)
            {
                if (s_table.ToLower() == "t137uts_tekn")
                {
                    // t137uts_tekn special case: p_tek_nr_p is replaced by the table name itself
                    // and p_utstyr_k_p by the row's utstyr_k. If the row has no utstyr_k column
                    // the indexer throws, the catch ignores it, and that placeholder is left for
                    // the generic loop below.
                    s_ret = s_ret.Replace("p_tek_nr_p", s_table);
                    try
                    {
                        string s_utstyr_k = dr["utstyr_k"].ToString();
                        s_ret = s_ret.Replace("p_utstyr_k_p", s_utstyr_k);
                    }
                    catch
                    {
                        //do nothing
                    }


                }
                int i_start = -1;
                int i_end = -1;
                int i_space = -1;
                int i_from = 0;
                bool b_cont = true;
                // Scans left to right from i_from. After a successful replacement the scan
                // restarts at the same i_from, because Replace has changed the text and every
                // occurrence of that placeholder is gone. Only an unmatched p_ moves i_from two
                // characters on, so the loop ends once no p_ remains after i_from.
                while (b_cont)
                {
                    i_start = s_ret.IndexOf("p_", i_from);
                    if (i_start > -1)
                    {
                        bool b_replaced = false;
                        i_space = s_ret.IndexOf(" ", i_start);
                        i_end = s_ret.IndexOf("_p", i_start + 2);
                        // A candidate counts only when its closing _p comes before the next space.
                        // This keeps a stray p_ inside ordinary SQL from pairing with a _p several
                        // words later. Names that are not columns of dr's table are skipped and
                        // stay in the text.
                        if (i_end > -1 && (i_space == -1 || i_space > i_end))
                        {
                            string value_Number = s_ret.Substring(i_start + 2, i_end - i_start - 2);

                            if (dr.Table.Columns.Contains(value_Number))
                            {
                                // Replace swaps every occurrence at once, so a placeholder used
                                // twice in the SQL is handled in one step.
                                s_ret = s_ret.Replace("p_" + value_Number + "_p", dr[value_Number].ToString());
                                b_replaced = true;
                            }
                        }
                        if (!b_replaced)
                        {
                            i_from = i_start + 2;
                        }

                    }
                    else b_cont = false;
                }
            }
            return s_ret;
        }

        /// <summary>
        /// Method that converts date to name of week (dd).
        /// </summary>
        /// <param name="d_date">DateTime</param>
        /// <returns>String with user friendly name for week.</returns>
        public static string JTDayOfWeek(DateTime d_date)
        {
            // Each weekday maps to its own message key, so the text follows the application
            // language rather than the .NET culture.
            if (d_date.DayOfWeek == DayOfWeek.Monday) { return cJTApplicationText.GetUserMessage("MONDAY"); };
            if (d_date.DayOfWeek == DayOfWeek.Tuesday) { return cJTApplicationText.GetUserMessage("TUESDAY"); };
            if (d_date.DayOfWeek == DayOfWeek.Wednesday) { return cJTApplicationText.GetUserMessage("WEDNESDAY"); };
            if (d_date.DayOfWeek == DayOfWeek.Thursday) { return cJTApplicationText.GetUserMessage("THURSDAY"); };
            if (d_date.DayOfWeek == DayOfWeek.Friday) { return cJTApplicationText.GetUserMessage("FIRDAY"); };
            if (d_date.DayOfWeek == DayOfWeek.Saturday) { return cJTApplicationText.GetUserMessage("SATURDAY"); };
            if (d_date.DayOfWeek == DayOfWeek.Sunday) { return cJTApplicationText.GetUserMessage("SUNDAY"); };
            return cJTApplicationText.GetUserMessage("MONDAY");
        }

        /// <summary>
        /// Resolves where-operator from a string.
        /// </summary>
        /// <param name="s_val">The string where operator is to be found.</param>
        /// <returns>The operator as a string chars. ie ">=".</returns>
        public static string GetWhereOperator(ref string s_val)
        {
            // Strips a leading comparison operator from s_val and returns it; s_val is passed by
            // ref, so the caller's text changes. With no operator the result is =. Two-character
            // operators are tested before one-character ones, so <=5 yields <= and 5 rather than <
            // and =5. The length tests need at least one character after a two-character operator,
            // so <= alone falls to the one-character test and gives < with the value =.
            string s_op = "=";
            if (s_val.Length > 2 && s_val.Substring(0, 2) == "<>")
            {
                s_val = s_val.Substring(2);
                s_op = "<>";
            }
            else if (s_val.Length > 2 && s_val.Substring(0, 2) == "<=")
            {
                s_val = s_val.Substring(2);
                s_op = "<=";
            }
            else if (s_val.Length > 2 && s_val.Substring(0, 2) == ">=")
            {
                s_val = s_val.Substring(2);
                s_op = ">=";
            }
            else if (s_val.Length > 1 && s_val.Substring(0, 1) == "<")
            {
                s_val = s_val.Substring(1);
                s_op = "<";
            }
            else if (s_val.Length > 1 && s_val.Substring(0, 1) == ">")
            {
                s_val = s_val.Substring(1);
                s_op = ">";
            }
            // Only one space after the operator is dropped: >= 5 gives 5, but >= followed by two
            // spaces and 5 leaves a leading space.
            if (s_val.Length > 1 && s_val.Substring(0, 1) == " ")
            {
                s_val = s_val.Substring(1);
            }
            // Any % or _ in the remaining value turns = into like and <> into not like. So pump%
            // becomes a like search and <>ab_ a not like search. An underscore counts even when
            // meant literally: A_1 also becomes like. Range operators keep their meaning.
            if (s_val.IndexOf("%") > -1 || s_val.IndexOf("_") > -1)
            {
                if (s_op == "=")
                {
                    s_op = "like";
                }
                else if (s_op == "<>")
                {
                    s_op = "not like";
                }
            }
            return s_op;
        }

        /// <summary>
        /// Builds up a proper where statement based on table and column name,
        /// column type, value (SearchParam) and search AND/OR, < > etc (searchOp).
        /// it translates the 2 & p&m & s_ to p%&m% AND s% if a wild card has been used
        /// (it is to be used for the searchform)
        /// </summary>
        /// <param name="s_fieldname">s_fieldname</param>        
        /// <param name="s_value">s_value</param>
        /// <returns>Where statement.</returns>
        public static string BuildCondition(string s_fieldname, string s_fieldtype, string s_value)
        {
            // Convenience form with no validation type or search template, so only the field-type
            // branches of the full overload apply.
            return cFunctions.BuildCondition(s_fieldname, s_fieldtype, s_value, null, null);
        }

        /// <summary>
        /// Turns one search-form entry into an SQL predicate text. The value decides first (colon
        /// prefix), then field type sql. Otherwise the operator is split off by GetWhereOperator
        /// and the predicate is built by type: date, number, validation template, EQSUBTREE
        /// subtree, checkedit, or plain text. The type tests other than sql ignore case; the sql
        /// test does not.
        /// </summary>
        public static string BuildCondition(string s_fieldname, string s_fieldtype, string s_value,
            string s_validatetype, string s_searchsql)
        {
            string s_new = s_value;
            // Checked before anything else, so a value such as :kategori = 'U' is returned without
            // the colon, bypassing operator parsing, quoting and upper-casing entirely.
            if (s_new.Length > 0 && s_new.Substring(0, 1) == ":")
            {
                return s_new.Substring(1);
            }
            else
            {
                if (s_fieldtype == "sql")
                {
                    // s_fieldname acts as a template here and the operator is not parsed. A value
                    // of >5 is therefore inserted literally, upper-cased, in place of p_value_p.
                    return s_fieldname.Replace("p_value_p", s_new.ToUpper());
                }
                string s_op = GetWhereOperator(ref s_new);
                string sp = "";
                if (s_fieldtype.ToLower() == "date" || s_fieldtype.ToLower() == "dato" ||
                    s_fieldtype.ToLower() == "dato_nodb" || s_fieldtype.ToLower() == "search_dato")
                {

                    try
                    {
                        // Date search. The value may hold several parts joined by AND or OR (upper
                        // case only). Each part is a date, TODAY, TODAY+n or TODAY-n, optionally
                        // preceded by an operator. Each pass handles the first part, appends one
                        // clause to sp, cuts that part off s_new and reads the next part's
                        // operator. Comparisons use Oracle's to_char(...,'J') day number, so time
                        // of day is ignored. d_date starts at the current moment.
                        DateTime d_date = DateTime.Now;
                        bool b_cont = true;
                        string s_operator = "";
                        int i_No = 0;
                        while (b_cont)
                        {
                            i_No++;
                            string s_newDate = s_new;
                            //Składnia DD.MM.RRRR AND DD.MM.RRRR or DD.MM.RRR or TODAY
                            int i_index = s_newDate.IndexOf("AND");
                            // Whichever of AND and OR comes first marks the end of the current
                            // part.
                            if (i_index == -1 || (s_newDate.IndexOf("OR") > -1 && s_newDate.IndexOf("OR") < s_newDate.IndexOf("AND")))
                            {
                                i_index = s_newDate.IndexOf("OR");
                            }
                            if (i_index > -1)
                            {
                                //takes the first part (until AND or OR!!                                
                                s_newDate = s_newDate.Substring(0, i_index);
                            }
                            int i_tindex = s_newDate.IndexOf("TODAY");
                            if (i_tindex > -1)
                            {
                                s_newDate = s_newDate.Trim();
                                if (s_newDate.IndexOf("TODAY") == 0)
                                {
                                    // After TODAY, a + or - followed by a whole number of days
                                    // shifts d_date, so TODAY-7 gives the current moment minus
                                    // seven days. A missing or unparsable number leaves d_date
                                    // unchanged.
                                    s_newDate = s_newDate.Substring(5).Trim();
                                    string s_doperator = "";
                                    if (s_newDate.StartsWith("+"))
                                        s_doperator = "add";
                                    else if (s_newDate.StartsWith("-"))
                                        s_doperator = "subtract";

                                    if (s_doperator.Length > 0)
                                    {
                                        s_newDate = s_newDate.Substring(1).Trim();
                                        int i_sumDay = 0;
                                        try
                                        {
                                            i_sumDay = System.Convert.ToInt32(s_newDate);
                                        }
                                        catch
                                        {
                                            i_sumDay = 0;
                                        }
                                        if (i_sumDay != 0)
                                        {
                                            if (s_doperator == "add")
                                            {
                                                d_date = d_date.AddDays(System.Convert.ToDouble(i_sumDay));
                                            }
                                            else if (s_doperator == "subtract")
                                            {
                                                d_date = d_date.AddDays(System.Convert.ToDouble(-i_sumDay));
                                            }
                                        }
                                    }

                                }

                            }
                            else
                            {
                                // A value still containing the text SEARCHPARAM is left unparsed,
                                // and d_date keeps its current value. Any other text that
                                // Convert.ToDateTime rejects switches the operator to like, so the
                                // part is matched as text against the formatted date.
                                try
                                {
                                    //it might also be that it has not been translated... do not create this if it is an external query!!
                                    if (!(s_new.Contains("SEARCHPARAM")))
                                    {
                                        //try to translate the date 
                                        d_date = System.Convert.ToDateTime(s_newDate.Trim());
                                    }
                                }
                                catch
                                {
                                    s_op = "like";
                                }
                                                      
                            }
                            // With operator =, a field name ending in _fra or _til is cut to the
                            // real column and compared with >= or <= respectively, so a from/to
                            // pair of search fields forms a closed range. Example: field dato_fra
                            // with value TODAY gives to_char(dato,'J') >= to_char(to_date(<today
                            // as dd.MM.yyyy>,'dd.mm.yyyy'),'J').
                            if (s_op == "=")
                            {
                                if (s_fieldname.Length > 4 && s_fieldname.Substring(s_fieldname.Length - 4) == "_fra")
                                {
                                    s_fieldname = s_fieldname.Remove(s_fieldname.Length - 4);
                                    sp = sp + " " + s_operator + " to_char(" + s_fieldname + ",'J') >= to_char(to_date('" + d_date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')";
                                }
                                else if (s_fieldname.Length > 4 && s_fieldname.Substring(s_fieldname.Length - 4) == "_til")
                                {
                                    s_fieldname = s_fieldname.Remove(s_fieldname.Length - 4);
                                    sp = sp + " " + s_operator + " to_char(" + s_fieldname + ",'J') <= to_char(to_date('" + d_date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')";
                                }
                                else
                                {
                                    sp = sp + " " + s_operator + " to_char(" + s_fieldname + ",'J') =  to_char(to_date('" + d_date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')";
                                }
                            }
                            else
                            {
                                // like searches compare the column, formatted as dd.mm.yyyy, with
                                // the quoted and quote-doubled text, so patterns containing %
                                // work. Other operators compare day numbers wrapped in to_number,
                                // so the comparison is numeric rather than textual.
                                if (s_op == "like" || s_op == "not like")
                                {
                                    sp = sp + " " + s_operator + " to_char(" + s_fieldname + ",'dd.mm.yyyy') " + s_op + " '" + SqlText(s_new) + "'";
                                }
                                else
                                {
                                    sp = sp + " " + s_operator + " to_number(to_char(" + s_fieldname + ",'J')) " + s_op + " to_number(to_char(to_date('" + d_date.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))";
                                }
                            }
                            // Cuts the handled part and its AND or OR off s_new, stores the
                            // joining word for the next clause, and reads the next part's leading
                            // operator. If neither keyword is found at the cut position, the loop
                            // stops.
                            if (i_index > -1)
                            {
                                if (s_new.IndexOf("AND") == i_index)
                                {
                                    s_new = s_new.Substring(i_index + 3).Trim();
                                    s_operator = " and ";
                                }
                                else if (s_new.IndexOf("OR") == i_index)
                                {
                                    s_new = s_new.Substring(i_index + 2).Trim();
                                    s_operator = " or ";
                                }
                                else
                                {
                                    b_cont = false;
                                }

                                s_op = cFunctions.GetWhereOperator(ref s_new);
                            }
                            else b_cont = false;
                        }
                        // Several parts are wrapped in parentheses, so the combined AND/OR group
                        // stays together when the caller appends it to other conditions with and.
                        if (i_No > 1)
                        {
                            sp = "(" + sp + ")";
                        }
                    }
                    catch
                    {
                        // Any exception in the date branch yields 1 = 2, a predicate that matches
                        // no rows. A malformed date search therefore returns an empty result
                        // rather than an error.
                        sp = "1 = 2";
                    }
                }
                else if (s_fieldtype.ToLower() == "number")
                {
                    decimal d_num;
                    // Numbers are parsed with the invariant culture and Float style: 1.5 and -3e2
                    // pass, 1,5 does not. Text that fails is quoted and quote-doubled, so the SQL
                    // stays well formed.
                    if (!decimal.TryParse(s_new, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d_num))
                    {
                        s_new = "'" + SqlText(s_new) + "'";
                    }
                    // With a validation template, the operator and value are joined and put in
                    // place of p_value_p. Example: operator >= and value 10 turn antall p_value_p
                    // into antall >=10.
                    if (s_validatetype == "SQL" && s_searchsql != null && s_searchsql.Length > 0)
                    {
                        sp = s_searchsql.Replace("p_value_p", s_op + s_new.ToUpper());
                    }
                    else
                    {
                        sp = s_fieldname + " " + s_op + " " + s_new.ToUpper();
                    }
                }
                else if (s_validatetype == "SQL" && s_searchsql != null && s_searchsql.Length > 0)
                {
                    // For non-number fields, the template receives only the upper-cased,
                    // quote-doubled value. The operator from GetWhereOperator is dropped, so the
                    // template must supply its own comparison and any quotes.
                    sp = s_searchsql.Replace("p_value_p", SqlText(s_new.ToUpper()));
                }
                else if (s_validatetype == "EQSUBTREE" && s_searchsql != null && s_searchsql.Length > 0)
                {
                    string s_objidstat = "";
                    // The value is taken as an equipment objid. GenEqSubTreeWhereStatement builds
                    // the predicate for that object and the objects under it, and that predicate
                    // replaces p_value_p. Its status text is not checked, so for an unknown objid
                    // the inserted text is empty.
                    cFunctions.GenEqSubTreeWhereStatement(cActiveConn.ActiveConn, ref s_objidstat, s_new);
                    sp = s_searchsql.Replace("p_value_p", s_objidstat);
                }
                else if (s_fieldtype.ToLower() == "checkedit")
                {
                    int i_val = 0;
                    // Check-box fields may store numbers or letters. An integer value compares
                    // against nvl(column,0), so 1 gives upper(nvl(col,0)) = 1. Other text compares
                    // as quoted text against nvl(column,'N'), so J gives upper(nvl(col,'N')) = 'J'
                    // and empty columns count as N.
                    if (int.TryParse(s_new, out i_val))
                    {
                        sp = "upper(nvl(" + s_fieldname + ",0)) " + s_op + " " + s_new.ToUpper();
                    }
                    else
                    {
                        s_new = "'" + SqlText(s_new) + "'";
                        sp = "upper(nvl(" + s_fieldname + ",'N')) " + s_op + " " + s_new.ToUpper();
                    }
                }
                else
                {
                    // Plain text: both sides are upper-cased, so the search ignores case. Example:
                    // pump% on navn becomes upper(navn) like 'PUMP%'.
                    s_new = "'" + SqlText(s_new) + "'";
                    sp = "upper(" + s_fieldname + ") " + s_op + " " + s_new.ToUpper();
                }

                return sp;
            }

        }

        /// <summary>
        /// Method to correctly append orig where string with new one.
        /// </summary>
        /// <param name="s_orgwhere">Original string.</param>
        /// <param name="s_newwhere">New string.</param>
        /// <returns>s_orgwhere or s_orgwhere " and " + s_newwhere</returns>
        public static string AddAnd(string s_orgwhere, string s_newwhere)
        {
            // An empty original returns the new condition alone, so the result never starts with
            // and. s_orgwhere must not be null. The new text is not checked, so an empty
            // s_newwhere leaves a trailing and.
            if (s_orgwhere.Length > 0)
            {
                return s_orgwhere + " and " + s_newwhere;
            }
            else
            {
                return s_newwhere;
            }
        }

        /// <summary>
        /// Method to create correct WHERE SQL.
        /// </summary>
        /// <param name="s_sql">sql to be modified</param>
        /// <param name="s_where">where condition</param>
        /// <returns>Modified sql.</returns>
        public static string AddWhereAnd(string s_sql, string s_where)
        {
            if (s_where.Length > 0)
            {
                // Detects an existing where clause by searching the upper-cased SQL for WHERE
                // anywhere after position 0. A where inside a subquery, or a name containing that
                // word, therefore also counts, and and is appended. Example: select * from t plus
                // a = 1 gives select * from t where a = 1. An empty condition returns the SQL
                // unchanged.
                if (s_sql.ToUpper().IndexOf("WHERE") > 0)
                {
                    return s_sql + " and " + s_where;
                }
                else
                {
                    return s_sql + " where " + s_where;
                }
            }
            else
            {
                return s_sql;
            }
        }

        /// <summary>
        /// Method to create correct WHERE SQL.
        /// </summary>
        /// <param name="s_sql">sql to be modified</param>
        /// <param name="s_where">where condition</param>
        /// <returns>Modified sql.</returns>
        public static string AddWhereOr(string s_sql, string s_where)
        {
            if (s_where.Length > 0)
            {
                // Uses the same detection as AddWhereAnd. The condition is appended with or and no
                // parentheses, so SQL's precedence of and over or decides how it groups with the
                // existing conditions.
                if (s_sql.ToUpper().IndexOf("WHERE") > 0)
                {
                    return s_sql + " or " + s_where;
                }
                else
                {
                    return s_sql + " where " + s_where;
                }
            }
            else
            {
                return s_sql;
            }
        }

        /// <summary>
        /// General method that translates the internal resource code to an 
        /// translated name.
        /// </summary>
        /// <param name="s_type">Internal code.</param>
        /// <returns>Name of resource.</returns>
        public static string GetResourceTypeName(string s_type)
        {
            // These are fixed Norwegian texts, not taken from the message table, and unknown codes
            // are returned as given. The one-letter codes are the same RESTYPE values the
            // resource-cost sums below filter on.
            string s_ret = "";
            switch (s_type)
            {
                case "P":
                    s_ret = "Personell";
                    break;
                case "R":
                    s_ret = "Artikler";
                    break;
                case "D":
                    s_ret = "Div. kost";
                    break;
                case "K":
                    s_ret = "Kostnadsføring";
                    break;
                case "E":
                    s_ret = "Nedetid";
                    break;
                case "V":
                    s_ret = "Vaktutrykning";
                    break;
                case "S":
                    s_ret = "Verktøy";
                    break;
                case "B":
                    s_ret = "Bilagslinje";
                    break;
                case "ORDER":
                    s_ret = "Bestillingslinje";
                    break;
                default:
                    s_ret = s_type;
                    break;

            }
            return s_ret;
        }

        /// <summary>
        /// Returns tenths of seconds since 01.01.1970 (UTC).
        /// </summary>
        /// <returns>Ticks.</returns>
        public static long JTTicks()
        {
            // Counts tenths of a second since the Unix epoch. It uses UTC, so local time zone and
            // daylight saving do not matter. The double is truncated by the cast: 12.37 seconds
            // after the epoch gives 123.
            DateTime jan1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            DateTime javaSpan = DateTime.UtcNow;
            TimeSpan jtTicks = new TimeSpan(javaSpan.Ticks - jan1970.Ticks);
            long jtSec = (long)(jtTicks.TotalSeconds * 10);
            return jtSec;
        }

        /// <summary>
        /// Build up user friendly job interval text.
        /// </summary>
        /// <param name="s_int">Interval name.</param>
        /// <param name="s_no">Number of interval</param>
        /// <returns>Interval name, plural if greater than 1.</returns>
        public static string JobInterval(string s_int, string s_no)
        {
            // Interval codes AAR, MND, UKE and DAG. The count is compared as text, so only exactly
            // 1 selects the singular key; 01 or 1.0 choose the plural. Unknown codes give an empty
            // string.
            if (s_int == "AAR")
            {
                if (s_no == "1")
                {
                    return cJTApplicationText.GetUserMessage("YEAR");
                }
                else
                {
                    return cJTApplicationText.GetUserMessage("YEAR");
                }
            }
            else if (s_int == "MND")
            {
                if (s_no == "1")
                {
                    return cJTApplicationText.GetUserMessage("MONTH");
                }
                else
                {
                    return cJTApplicationText.GetUserMessage("MONTHS");
                }
            }
            else if (s_int == "UKE")
            {
                if (s_no == "1")
                {
                    return cJTApplicationText.GetUserMessage("WEEK");
                }
                else
                {
                    return cJTApplicationText.GetUserMessage("WEEKS");
                }
            }
            else if (s_int == "DAG")
            {
                if (s_no == "1")
                {
                    return cJTApplicationText.GetUserMessage("DAY");
                }
                else
                {
                    return cJTApplicationText.GetUserMessage("DAYS");
                }
            }
            else return "";
        }

        /// <summary>
        /// Method to return intervals.
        /// </summary>
        /// <param name="s_int">Interval.</param>
        /// <param name="s_no">No of intervals.</param>
        /// <returns>Text.</returns>
        public static string IntervalText(string s_int, string s_no)
        {
            // Single-letter interval codes A, M, U, D and T, the same letters GetTimeUnit uses. As
            // in JobInterval, only the exact text 1 is singular, and unknown codes give an empty
            // string.
            if (s_int == "A")
            {
                if (s_no == "1")
                {
                    return cJTApplicationText.GetUserMessage("YEAR");
                }
                else
                {
                    return cJTApplicationText.GetUserMessage("YEARS");
                }
            }
            else if (s_int == "M")
            {
                if (s_no == "1")
                {
                    return cJTApplicationText.GetUserMessage("MONTH");
                }
                else
                {
                    return cJTApplicationText.GetUserMessage("MONTHS");
                }
            }
            else if (s_int == "U")
            {
                if (s_no == "1")
                {
                    return cJTApplicationText.GetUserMessage("WEEK");
                }
                else
                {
                    return cJTApplicationText.GetUserMessage("WEEKS");
                }
            }
            else if (s_int == "D")
            {
                if (s_no == "1")
                {
                    return cJTApplicationText.GetUserMessage("DAY");
                }
                else
                {
                    return cJTApplicationText.GetUserMessage("DAYS");
                }
            }
            else if (s_int == "T")
            {
                if (s_no == "1")
                {
                    return cJTApplicationText.GetUserMessage("HOUR");
                }
                else
                {
                    return cJTApplicationText.GetUserMessage("HOURS");
                }
            }
            else return "";
        }

        /// <summary>
        /// Returns the name of time unit.
        /// </summary>
        /// <param name="s_unit">Unit code.</param>
        /// <returns>Unit name.</returns>
        public static string GetTimeUnit(string s_unit)
        {
            string s_timeunit = string.Empty;
            // The code is upper-cased first, so d and D both give the DAYS text, and the result is
            // always plural. Unknown codes give an empty string, and a null code throws.
            switch (s_unit.ToUpper())
            {
                case "T":
                    s_timeunit = cJTApplicationText.GetUserMessage("HOURS");
                    break;
                case "D":
                    s_timeunit = cJTApplicationText.GetUserMessage("DAYS");
                    break;
                case "U":
                    s_timeunit = cJTApplicationText.GetUserMessage("WEEKS");
                    break;
                case "M":
                    s_timeunit = cJTApplicationText.GetUserMessage("MONTHS");
                    break;
                case "A":
                    s_timeunit = cJTApplicationText.GetUserMessage("YEARS");
                    break;
                default:
                    break;
            }
            return s_timeunit;
        }
        /// <summary>
        /// Returns the text associated with a job type.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="s_jobcat">Job category.</param>
        /// <returns>Job type as string.</returns>
        public static string JobCategory(cDBConn conn, string s_jobcat)
        {
            // Looks up the description column for the current language in t249jobbtyper; the
            // column is beskrivelse_ plus cStartData.LangSuffix. Errors are shown to the user and
            // whatever s_type holds is returned, so the caller sees a missing text rather than an
            // exception.
            string s_status = "OK";
            string s_type = "";
            try
            {
                // s_jobcat is quote-doubled through SqlText. Only the language suffix changes
                // which column is read.
                s_status = conn.GetText("select beskrivelse_" +
                    cStartData.LangSuffix + " from t249jobbtyper where kode = '" +
                    SqlText(s_jobcat) + "'", ref s_type);
                if (s_status != "OK")
                {
                    throw new cDBException(s_status);
                }
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
            return s_type;
        }
        /// <summary>
        /// Returns calculated duration for WO.
        /// </summary>
        /// <param name="d_start">Start date.</param>
        /// <param name="d_end">End date.</param>
        /// <returns>Duration based on d_start and d_end</returns>
        public static int FindActualJobDuration(DateTime d_start, DateTime d_end)
        {
            // Counts Monday-to-Friday dates from d_start through d_end, both inclusive. Example: a
            // start on a Friday and an end on the following Monday count Friday and Monday, giving
            // 2. The loop body runs once before the end test, so an end before the start still
            // gives 1 for a weekday start and 0 for a weekend start.
            bool b_cont = true;
            int i_duration = 0;
            DateTime d_date = d_start;
            while (b_cont)
            {
                if (d_date.DayOfWeek == DayOfWeek.Saturday || d_date.DayOfWeek == DayOfWeek.Sunday)
                {
                }
                else
                {
                    i_duration = i_duration + 1;
                }
                d_date = d_date.AddDays(1);
                // d_date keeps d_start's time of day, but only the date parts are compared, so
                // times have no effect on the count.
                if (d_date.Date > d_end.Date)
                {
                    b_cont = false;
                }
            }
            return i_duration;
        }

        /// <summary>
        /// Find total duration for WO taking in account weekends and complettion of duration. 
        /// </summary>
        /// <param name="duration">WO duration.</param>
        /// <param name="d_start">WO start date.</param>
        /// <returns>Total duration for WO.</returns>
        public static int FindTotalJobDuration(int duration, DateTime d_start)
        {
            // Extends a working-day duration with weekend days. It checks the duration+1 dates
            // from d_start to d_start+duration and adds one for each Saturday or Sunday among
            // them. Example: duration 3 from a Friday checks Friday to Monday, finds two weekend
            // days and returns 5. The checked window is not widened as days are added. The result
            // is at least 1, so a duration of 0 or less gives 1.
            bool b_cont = true;
            int i_days = 0;
            int i_tot_dur = duration;

            while (b_cont)
            {
                DateTime d_cur_date = d_start.AddDays(i_days);
                if (d_cur_date.DayOfWeek == System.DayOfWeek.Saturday ||
                    d_cur_date.DayOfWeek == System.DayOfWeek.Sunday)
                {
                    i_tot_dur++;
                }
                i_days++;
                if (i_days > duration)
                {
                    b_cont = false;
                }
            }
            if (i_tot_dur < 1) i_tot_dur = 1;
            return i_tot_dur;
        }

        /// <summary>
        /// Decides the variant for a work order based on status, time control style and
        /// specification / execution variable.
        /// </summary>
        /// <param name="s_jobcat">Job category.</param>
        /// <param name="s_jobcode">WO control style.</param>
        /// <param name="s_status">Status.</param>
        /// <param name="s_bestilling">Bestilling.</param>
        /// <returns>Variant for work order.</returns>
        public static string GetJobVariant(string s_jobcat, string s_jobcode,
            string s_status, string s_bestilling)
        {
            // Builds a variant key. It starts with an optional B prefix when s_bestilling is B,
            // then a part chosen from category and control code, then the status text as is. With
            // a category, the listed special codes (empty, ++, **, §*, §?, ??, +++, +++TASK, ++++)
            // give B?+category+status. Any other code inserts JS before the category.
            string s_variant = "JS";
            string s_b = "";
            if (s_bestilling == "B") s_b = "B";
            if (s_jobcat != null && s_jobcat.Length > 0)
            {
                if (s_jobcode == null || s_jobcode.Length == 0
                    || s_jobcode == "++" || s_jobcode == "**"
                    || s_jobcode == "§*" || s_jobcode == "§?" || s_jobcode == "??"
                    || s_jobcode == "+++"
                    || s_jobcode == "+++TASK"
                    || s_jobcode == "++++")
                {
                    s_variant = s_b + s_jobcat + s_status;
                }
                else
                {
                    s_variant = s_b + "JS" + s_jobcat + s_status;
                }
            }
            else
            {
                // Without a category, each special code selects its own fixed prefix and any other
                // code gives JSOH. Example: no category, code **, status L and bestilling B give
                // BFJL. Code ABC with status P and no B gives JSOHP. A null status adds nothing.
                if (s_jobcode == null || s_jobcode.Length == 0
                    || s_jobcode == "++")
                {
                    s_variant = "OH";
                }
                else if (s_jobcode == "**")
                {
                    s_variant = "FJ";
                }
                else if (s_jobcode == "§*")
                {
                    s_variant = "KF";
                }
                else if (s_jobcode == "§?")
                {
                    s_variant = "KA";
                }
                else if (s_jobcode == "??")
                {
                    s_variant = "AJ";
                }
                else if (s_jobcode == "+++")
                {
                    s_variant = "HIST";
                }
                else if (s_jobcode == "+++TASK")
                {
                    s_variant = "HISTTASK";
                }
                else if (s_jobcode == "++++")
                {
                    s_variant = "JP";
                }
                else
                {
                    s_variant = "JSOH";
                }
                // The B prefix and the status are put around the chosen prefix in one step for
                // every no-category case.
                s_variant = s_b + s_variant + s_status;
            }
            return s_variant;
        }

        /// <summary>
        /// Translates numeric control type to text value.
        /// </summary>
        /// <param name="sControl">Control type.</param>
        /// <returns>Text value.</returns>
        public static string JobControlType(string sControl)
        {
            // Control types 1 to 8 are compared as exact text. Anything else, including null,
            // gives the NOTYPE text.
            if (sControl == "1") return cJTApplicationText.GetUserMessage("CALENDAR");
            else if (sControl == "2") return cJTApplicationText.GetUserMessage("COUNTER");
            else if (sControl == "3") return cJTApplicationText.GetUserMessage("METER");
            else if (sControl == "4") return cJTApplicationText.GetUserMessage("OMST");
            else if (sControl == "5") return cJTApplicationText.GetUserMessage("ONETIMEJOB");
            else if (sControl == "6") return cJTApplicationText.GetUserMessage("MULTI");
            else if (sControl == "7") return cJTApplicationText.GetUserMessage("CONDCONTROL");
            else if (sControl == "8") return cJTApplicationText.GetUserMessage("CORRCONTROL");
            else return cJTApplicationText.GetUserMessage("NOTYPE");
        }

        /// <summary>
        /// Translates numeric control type to text value.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="s_jobobj">Object id as string.</param>
        /// <returns>Text value.</returns>
        public static string WorkOrderControlType(cDBConn conn, string s_jobobj)
        {
            // Passes only the object id, so every descriptive value must come from the database. A
            // null status always triggers the lookup in the full overload.
            return cFunctions.WorkOrderControlType(conn, null, null, null, null, null, null, s_jobobj);
        }

        /// <summary>
        /// Translates status, spec code, and control type to text value.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="s_status">Status.</param>
        /// <param name="s_jobspes">Job spec code.</param>
        /// <param name="s_objid">Object id as string.</param>
        /// <returns>Text value based on job spec code.</returns>
        public static string WorkOrderSpecificationCode(cDBConn conn, string s_status,
            string s_jobspes, string s_objid)
        {
            // Returns the job specification code of a work order, or the NOTYPE text when that
            // code is empty. For status F or B, the passed s_jobspes is used as is. Any other
            // status, including null, reads jobbspes_k from t24jobb_historikk by s_objid; if that
            // query finds no row, the passed code is kept. Database errors give an empty string,
            // while other exceptions reach the caller.
            string s_chk = "OK";
            string s_jobbspes_k = s_jobspes;
            string s_type = "";
            string s_sql = "";
            try
            {
                if ((s_status == null && s_objid != null) ||
                    (s_status != "F" && s_status != "B"))
                {
                    DataSet ds_temp = new DataSet();
                    s_sql = "select jp.jobbspes_k, js.styringstype, js.tidant_forf, " +
                        "js.hvatid_forf, js.omstendig_k1 from t24jobb_historikk jp, t29jobb_spesifikasjon js " +
                        "where jp.objectid = " + s_objid +
                        " and jp.js_objectid = js.objectid(+)";
                    // GetDataSet returns OK or an error text. Anything other than OK becomes a
                    // cDBException, which the catch below turns into an empty result.
                    s_chk = conn.GetDataSet(ref ds_temp, "styring", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    if (ds_temp.Tables["styring"].Rows.Count > 0)
                    {
                        s_jobbspes_k = ds_temp.Tables["styring"].Rows[0]["jobbspes_k"].ToString();
                    }
                }
                s_type = s_jobbspes_k;
                if (s_jobbspes_k == null || s_jobbspes_k.Trim() == string.Empty) s_type = cJTApplicationText.GetUserMessage("NOTYPE");
            }
            catch (cDBException)
            {
                s_type = "";
            }
            return s_type;
        }

        /// <summary>
        /// Describes how a work order is controlled. Unless the status is F or B, all values are
        /// read from t24jobb_historikk joined to t29jobb_spesifikasjon by s_objid. Otherwise the
        /// passed values are used and s_bestilling stays J. The text starts from JobControlType, is
        /// replaced for the special specification codes, and for calendar control (1) gets the
        /// count and interval unit appended.
        /// </summary>
        public static string WorkOrderControlType(cDBConn conn, string s_status,
            string s_jobspes, string s_contr, string s_tidant, string s_hvatid,
            string s_omst, string s_objid)
        {
            string s_chk = "OK";
            string s_jobbspes_k = s_jobspes;
            string s_styringstype = s_contr;
            string s_tidant_forf = s_tidant;
            string s_hvatid_forf = s_hvatid;
            string s_bestilling = "J";
            string s_type = "";
            string s_sql = "";
            try
            {
                if ((s_status == null && s_objid != null) ||
                    (s_status != "F" && s_status != "B"))
                {
                    DataSet ds_temp = new DataSet();
                    s_sql = "select jp.jobbspes_k, js.styringstype, js.tidant_forf, " +
                        "js.hvatid_forf, jp.bestilling from t24jobb_historikk jp, t29jobb_spesifikasjon js " +
                        "where jp.objectid = " + s_objid +
                        " and jp.js_objectid = js.objectid(+)";
                    s_chk = conn.GetDataSet(ref ds_temp, "styring", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    if (ds_temp.Tables["styring"].Rows.Count > 0)
                    {
                        // Values are read by position, so the select above must keep its column
                        // order: code, control type, count, unit, bestilling.
                        s_jobbspes_k = ds_temp.Tables["styring"].Rows[0][0].ToString();
                        s_styringstype = ds_temp.Tables["styring"].Rows[0][1].ToString();
                        s_tidant_forf = ds_temp.Tables["styring"].Rows[0][2].ToString();
                        s_hvatid_forf = ds_temp.Tables["styring"].Rows[0][3].ToString();
                        s_bestilling = ds_temp.Tables["styring"].Rows[0][4].ToString();
                    }
                }
                s_type = JobControlType(s_styringstype);
                // Special specification codes replace the control-type text. For ++, ordered
                // one-time jobs (bestilling B from the database) are told apart from plain ones.
                if (s_jobbspes_k == "++")
                {
                    if (s_bestilling == "B")
                    {
                        s_type = cJTApplicationText.GetUserMessage("ONETIMEJOBBEST");
                    }
                    else
                    {
                        s_type = cJTApplicationText.GetUserMessage("ONETIMEJOB");
                    }
                }
                else if (s_jobbspes_k == "+++")
                {
                    s_type = cJTApplicationText.GetUserMessage("EXEC_WORK");
                }
                else if (s_jobbspes_k == "+++TASK")
                {
                    s_type = cJTApplicationText.GetUserMessage("EXEC_WORK");
                }
                else if (s_jobbspes_k == "++++")
                {
                    s_type = cJTApplicationText.GetUserMessage("JOBBPAKKE");
                }
                else if (s_jobbspes_k == "**")
                {
                    s_type = cJTApplicationText.GetUserMessage("DEFJOB");
                }
                else if (s_jobbspes_k == "§*")
                {
                    s_type = cJTApplicationText.GetUserMessage("CA_DEF");
                }
                else if (s_jobbspes_k == "§?")
                {
                    s_type = cJTApplicationText.GetUserMessage("CA_NC");
                }

                // Calendar control appends the interval. Example: count 3 and unit MND give the
                // CALENDAR text, then - 3, then the MONTHS text. When no lookup ran, s_tidant and
                // s_hvatid must not be null here, because .Length is read and only cDBException is
                // caught.
                if (s_styringstype == "1")
                {
                    if (s_tidant_forf.Length > 0)
                    {
                        s_type = s_type + " - " + s_tidant_forf;
                    }
                    if (s_hvatid_forf.Length > 0)
                    {
                        s_type = s_type + " " + JobInterval(s_hvatid_forf, s_tidant_forf);
                    }
                }
            }
            catch (cDBException)
            {
                s_type = "";
            }
            return s_type;
        }

        /// <summary>
        /// Gives the same text as WorkOrderControlType, but reads straight from a job specification
        /// in t29jobb_spesifikasjon by its objectid, without the ordered one-time variant. When no
        /// row is found, all values stay empty and the result is the NOTYPE text from
        /// JobControlType. s_objid goes into the SQL as is and must be a number.
        /// </summary>
        public static string WorkOrderSpecControlType(cDBConn conn, string s_objid)
        {
            string s_chk = "OK";
            string s_jobbspes_k = "";
            string s_styringstype = ""; 
            string s_tidant_forf = "";
            string s_hvatid_forf = "";
            string s_type = "";
            string s_sql = "";
            try
            {
                DataSet ds_temp = new DataSet();
                s_sql = "select js.jobbspes_k, js.styringstype, js.tidant_forf, " +
                    "js.hvatid_forf, js.omstendig_k1 from t29jobb_spesifikasjon js "  +
                    "where js.objectid = " + s_objid;
                s_chk = conn.GetDataSet(ref ds_temp, "styring", s_sql);
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
                }
                // The Columns.Count check guards the positional reads below, which need at least
                // the first four selected columns.
                if (ds_temp.Tables["styring"].Rows.Count > 0 && ds_temp.Tables["styring"].Columns.Count > 3)
                {
                    s_jobbspes_k = ds_temp.Tables["styring"].Rows[0][0].ToString();
                    s_styringstype = ds_temp.Tables["styring"].Rows[0][1].ToString();
                    s_tidant_forf = ds_temp.Tables["styring"].Rows[0][2].ToString();
                    s_hvatid_forf = ds_temp.Tables["styring"].Rows[0][3].ToString();               
                }
                s_type = JobControlType(s_styringstype);
                if (s_jobbspes_k == "++")
                {
                    s_type = cJTApplicationText.GetUserMessage("ONETIMEJOB");
                }
                else if (s_jobbspes_k == "+++")
                {
                    s_type = cJTApplicationText.GetUserMessage("EXEC_WORK");
                }
                else if (s_jobbspes_k == "+++TASK")
                {
                    s_type = cJTApplicationText.GetUserMessage("EXEC_WORK");
                }
                else if (s_jobbspes_k == "++++")
                {
                    s_type = cJTApplicationText.GetUserMessage("JOBBPAKKE");
                }
                else if (s_jobbspes_k == "**")
                {
                    s_type = cJTApplicationText.GetUserMessage("DEFJOB");
                }
                else if (s_jobbspes_k == "§*")
                {
                    s_type = cJTApplicationText.GetUserMessage("CA_DEF");
                }
                else if (s_jobbspes_k == "§?")
                {
                    s_type = cJTApplicationText.GetUserMessage("CA_NC");
                }

                if (s_styringstype == "1")
                {
                    if (s_tidant_forf.Length > 0)
                    {
                        s_type = s_type + " - " + s_tidant_forf;
                    }
                    if (s_hvatid_forf.Length > 0)
                    {
                        s_type = s_type + " " + JobInterval(s_hvatid_forf, s_tidant_forf);
                    }
                }
            }
            catch (cDBException)
            {
                s_type = "";
            }
            return s_type;
        }
        /// <summary>
        /// Counts executions of a specification: rows in t24jobb_historikk with systemstatus L that
        /// point to it through js_objectid. A count query returns one row, so the result is digit
        /// text such as 0. A database error gives an empty string.
        /// </summary>
        public static string WorkOrderSpecNoofEx(cDBConn conn, string s_objid)
        {
            string s_chk = "OK";
            string s_noofex = "";
            string s_sql = "";
            try
            {
                DataSet ds_temp = new DataSet();
                s_sql = "select count(*) from t24jobb_historikk where systemstatus = 'L' and js_objectid = " + s_objid;
                s_chk = conn.GetDataSet(ref ds_temp, "styring", s_sql);
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
                }
                if (ds_temp.Tables["styring"].Rows.Count > 0)
                {
                    s_noofex = ds_temp.Tables["styring"].Rows[0][0].ToString();
                } 
            }
            catch (cDBException)
            {
                s_noofex = "";
            }
            return s_noofex;
        }

        /// <summary>
        /// Returns four names: the main table, its key column, the property table, and that table's
        /// key column. Categories U and ADM use the utstyr set; every other category, including
        /// null, uses objekter. A new array is built on each call, so callers may change it.
        /// </summary>
        public static string[] ObjectTable(string scat, string slevel)
        {
            string[] s_table = { "objekter", "objectid", "objectprop", "objectid" };
            if (scat == "U" || scat == "ADM")
            {
                s_table[0] = "utstyr";
                s_table[1] = "objid";
                s_table[2] = "t137uts_tekn";
                s_table[3] = "objid";
            }
            else
            {
                s_table[0] = "objekter";
                s_table[1] = "objectid";
                s_table[2] = "objectprop";
                s_table[3] = "objectid";
            }
            return s_table;
        }

        /// <summary>
        /// Resolves search param (right now only works with "&" for and and "\"" as seperators for atom).
        /// </summary>
        /// <param name="s_invalue">Value to be analysed.</param>
        /// <returns>Value of type ArrayList.</returns>
        public static ArrayList DecodeSearchParam(string s_invalue)
        {
            // Splits search input into terms. A term is the text up to the next & or space, or the
            // text between a pair of double quotes, which may contain spaces. Quotes are removed
            // and terms trimmed. Example: pump & "main valve" x gives pump, main valve and x. The
            // first cut is at the space, the leading & is then dropped, the quoted part is taken
            // whole, and x is what remains. An opening quote with no closing one is handled like
            // ordinary text, so the quote stays in the term.
            string s_value = s_invalue.Trim();
            ArrayList a_value = new ArrayList();
            int location = 1;
            int locationb = 1;
            int locationp = 0;
            string s_add = "";
            while (s_value.Length > 0)
            {
                location = -1;
                if (s_value.Substring(0, 1) == "\"")
                {
                    locationp = s_value.IndexOf("\"", 1);
                    if (locationp > 0)
                    {
                        s_add = s_value.Substring(1, locationp - 1).Trim();
                        if (s_value.Length >= (locationp + 1))
                        {
                            s_value = s_value.Substring(locationp + 1).Trim();
                        }
                        else
                        {
                            s_value = "";
                        }
                        location = 0;
                    }
                    

                }
                // location -1 means no quoted term was taken in this pass. The delimiter is the
                // earlier of & and space; when only one of them occurs, that one is used.
                if (location == -1)
                {
                    location = s_value.IndexOf("&", 0);
                    locationb = s_value.IndexOf(" ", 0);
                    if (locationb > -1 && location > -1)
                    {
                        if (locationb < location)
                        {
                            location = locationb;
                        }
                    }
                    else
                    {
                        if (location == -1 && locationb > -1)
                        {
                            location = locationb;
                        }
                    }
                
                    // Everything before the delimiter becomes the term and the delimiter itself is
                    // dropped. With no delimiter, the rest of the text is the last term.
                    if (location > 0)
                    {
                        s_add = s_value.Substring(0, location).Trim();
                        s_value = s_value.Substring(location + 1);
                    }
                    else
                    {
                        s_add = s_value.Trim();
                        s_value = "";
                    }
                }

                a_value.Add(s_add);
                // A directly following & is dropped after a term, so a&b and a & b yield the same
                // two terms.
                if (s_value.Length > 0 && s_value.Substring(0, 1) == "&")
                {
                    s_value = s_value.Substring(1).Trim();
                }
            }
            return a_value;
        }

        /// <summary>
        /// Method the returns the total budget amount for a given account and cost location
        /// up to and including accumulated period.
        /// </summary>
        /// <param name="activeconn">DB connection.</param>
        /// <param name="s_aar">Year as string.</param>
        /// <param name="s_periode">Period as string.</param>
        /// <param name="s_rev">Revision number as string.</param>
        /// <param name="s_konto">Account.</param>
        /// <param name="s_objid">Object id.</param>
        /// <param name="s_person_k">Person code (one or several seprated by comma).</param>
        /// <returns>Budget amount.</returns>
        public static double GetAccumulatedAccountBudget(cDBConn activeconn, string s_aar, 
            string s_periode, string s_rev, string s_konto, string s_objid, string s_person_k)
        {
            // Sums bsum from t85budsjett for one year, period and revision. The sum is narrowed by
            // account (empty or % means all accounts), by person codes, and by equipment subtree
            // when these are given. s_aar, s_periode and s_rev go into the SQL unquoted and must
            // be numeric text. Errors are shown to the user and 0 is returned, so 0 can also mean
            // failure.
            double d_amount = 0;
            string s_chk = "OK";

            try
            {
                DataTable dt_bud = new DataTable();
                string s_sql = "select nvl(bsum,0) as bsum from t85budsjett where bsum is not null and aar = " + s_aar +
                    " and periode = " + s_periode + " and rev = " + s_rev;
                // The account is quote-doubled through SqlText. A lone % is treated like no
                // account rather than as a like pattern.
                if (s_konto.Length > 0 && s_konto != "%") s_sql = s_sql + " and konto = '" + SqlText(s_konto) + "'";
                // The person text is placed inside one pair of quotes. Several codes therefore
                // only match separately when the caller supplies them already joined as A','B; the
                // text A,B is treated as the single code A,B.
                if (s_person_k.Length > 0) s_sql = s_sql + " and person_k in ('" + s_person_k + "')";
                string s_objstat = "";
                if (s_objid.Length > 0)
                {
                    // The subtree predicate from GenEqSubTreeWhereStatement limits rows to budgets
                    // on the object and the objects below it. Its status is not checked here.
                    cFunctions.GenEqSubTreeWhereStatement(activeconn, ref s_objstat, s_objid);
                    s_sql = s_sql + " and objid in (select objid from utstyr where " + s_objstat + ")";
                }

                s_chk = activeconn.GetDataTable(ref dt_bud, s_sql);
                if (s_chk != "OK") throw new cDBException(s_chk);
                // Compute over a table with no rows gives DBNull, which becomes 0 instead of an
                // exception.
                object o_tmp = dt_bud.Compute("sum(bsum)", "");
                try
                {
                    if (o_tmp != DBNull.Value && o_tmp != null)
                    {
                        d_amount = System.Convert.ToDouble(o_tmp);
                    }
                    else d_amount = 0.0;
                }
                catch { d_amount = 0.0; }
                dt_bud.Dispose();
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_amount;
        }

        /// <summary>
        /// Method the returns the total budget amount for a given account and cost location
        /// up to and including accumulated period.
        /// </summary>
        /// <param name="activeconn">DB connection.</param>
        /// <param name="s_aar">Year as string.</param>
        /// <param name="s_periode">Period as string.</param>
        /// <param name="s_rev">Revision number as string.</param>
        /// <param name="s_konto">Account.</param>
        /// <returns>Budget amount.</returns>
        public static double GetAccumulatedBudget(cDBConn activeconn, string s_obj, string s_aar,
            string s_periode, string s_rev, string s_konto)
        {
            // Works like GetAccumulatedAccountBudget without the person filter, except that the
            // subtree of s_obj is always applied. A failing subtree lookup stops with an error
            // before any budget query runs. The two SQL texts below differ only in the account
            // condition.
            double d_amount = 0;
            string s_chk = "OK";

            try
            {

                DataTable dt_bud = new DataTable();
                string s_uts = "";
                s_chk = cFunctions.GenEqSubTreeWhereStatement(activeconn, ref s_uts, s_obj);
                if (s_chk != "OK") throw new cDBException(s_chk);

                string s_sql = "";
                if (s_konto.Length > 0 && s_konto != "%")
                {
                    s_sql = "select nvl(bsum,0) as bsum from t85budsjett where bsum is not null and aar = " + s_aar +
                    " and periode = " + s_periode + " and rev = " + s_rev + " and konto = '" +
                    SqlText(s_konto) + "' and objid in (select objid from utstyr where " + s_uts + ")";
                }
                else
                {
                    s_sql = "select nvl(bsum,0) as bsum from t85budsjett where bsum is not null and aar = " + s_aar +
                    " and periode = " + s_periode + " and rev = " + s_rev + " and objid in (select objid from utstyr where " +
                    s_uts + ")";
                }
                s_chk = activeconn.GetDataTable(ref dt_bud, s_sql);
                if (s_chk != "OK") throw new cDBException(s_chk);
                object o_tmp = dt_bud.Compute("sum(bsum)", "");
                try
                {
                    if (o_tmp != DBNull.Value && o_tmp != null)
                    {
                        d_amount = System.Convert.ToDouble(o_tmp);
                    }
                    else d_amount = 0.0;
                }
                catch { d_amount = 0.0; }
                dt_bud.Dispose();
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_amount;
        }

        /// <summary>
        /// Method that returns the amount of resource cost for a given object in a 
        /// specified year (registered on the object and on closed jobs).
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="s_aar">Year.</param>
        /// <param name="s_obj">Object id as string.</param>
        /// <param name="s_konto">Account (optional).</param>
        /// <returns>Amount as double.</returns>
        public static double GetResourceUseIncurredForObject(cDBConn conn,
            string s_aar, string s_obj, string s_konto,
            bool b_pers, bool b_art, bool b_div,
            bool b_nede, bool b_vakt, bool b_kost, bool b_invoice)
        {
            // Gives the actual cost for one object in one year as the sum of basval_pris over the
            // chosen resource types: b_pers P, b_art R, b_div D, b_nede E, b_vakt V, b_kost K,
            // b_invoice B. For each chosen type two sums are read: resources registered directly
            // on the object, and resources on its jobs. s_aar is compared with to_char(...,'YYYY')
            // and must be four-digit year text. s_obj goes unquoted into the SQL.
            double d_amount = 0;
            string s_chk = "OK";

            try
            {
                string s_uts = "";
                // A failing subtree lookup for s_obj aborts the whole sum with an error before any
                // cost query runs.
                s_chk = cFunctions.GenEqSubTreeWhereStatement(conn, ref s_uts, s_obj);
                if (s_chk != "OK") throw new cDBException(s_chk);

                string s_condextra = "";
                // An empty or % account means all accounts. Any other value is quote-doubled and
                // added to every query below.
                if (s_konto.Length > 0 && s_konto != "%")
                {
                    s_condextra = " and konto = '" + SqlText(s_konto) + "'";
                }
                string s_sql = "";
                DataSet ds_hours = new DataSet();
                if (b_pers)
                {
                    // Direct registrations: rows whose objectid is the object itself and whose
                    // date falls within the year.
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser where objectid = " +
                        s_obj + " and " +
                        "to_char(dato,'YYYY') = '" + s_aar +
                        "' and RESTYPE = 'P'" + s_condextra;

                    // Every query fills the same table name in ds_hours and returns one summed
                    // row. The final Compute adds up the res column over the rows that table then
                    // holds.
                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    // Job-side sum: resources on the object's jobs with systemstatus L. Through
                    // the decode, a resource without its own date is placed in the year of the
                    // job's pabegynt_dato.
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'L' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'P'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_art)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser where objectid = " +
                        s_obj + " and " +
                        "to_char(dato,'YYYY') = '" + s_aar +
                        "' and RESTYPE = 'R'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'L' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'R'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_div)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser where objectid = " +
                        s_obj + " and " +
                        "to_char(dato,'YYYY') = '" + s_aar +
                        "' and RESTYPE = 'D'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'L' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'D'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_nede)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser where objectid = " +
                        s_obj + " and " +
                        "to_char(dato,'YYYY') = '" + s_aar +
                        "' and RESTYPE = 'E'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'L' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'E'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_vakt)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser where objectid = " +
                        s_obj + " and " +
                        "to_char(dato,'YYYY') = '" + s_aar +
                        "' and RESTYPE = 'V'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'L' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'V' " + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_kost)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser where objectid = " +
                        s_obj + " and " +
                        "to_char(dato,'YYYY') = '" + s_aar +
                        "' and RESTYPE = 'K'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    // For K, unlike P, R, D, E and V, the job-side query has no systemstatus
                    // condition, so jobs in every status contribute.
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                            "t24jobb_historikk jh where jh.objid = " +
                            s_obj + " and jh.objectid = res.objectid and " +
                            "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                            "' and res.RESTYPE = 'K' " + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_invoice)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser where objectid = " +
                        s_obj + " and " +
                        "to_char(dato,'YYYY') = '" + s_aar +
                        "' and RESTYPE = 'B'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    // B likewise has no systemstatus condition on the job side.
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'B'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                // If every flag is false, no query ran and the table does not exist, so this line
                // throws. The general catch then shows the message and 0 is returned.
                object o_hours = ds_hours.Tables["t135ressurser"].Compute("Sum(res)", "");
                try
                {
                    if (o_hours != DBNull.Value && o_hours != null)
                    {
                        d_amount = System.Convert.ToDouble(o_hours);
                    }
                    else d_amount = 0.0;
                }
                catch { d_amount = 0.0; }
                ds_hours.Dispose();
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_amount;
        }

        /// <summary>
        /// Checks if a file is allready open (for writing).
        /// </summary>
        /// <param name="file">File in question</param>
        /// <returns> File is open</returns>
        public static bool ReturnIsFileOpen(string file)
        {
            // Reports whether the file seems to be in use by trying a shared read open. Any
            // failure, such as a lock held by another process, denied access or an invalid path,
            // counts as open. A file that does not exist counts as not open.
            bool b_open = false;
            try
            {
                if (File.Exists(file))
                {
                    FileStream fs = File.OpenRead(file);
                    fs.Close();
                }
            }
            catch
            {
                b_open = true;
            }

            return b_open;
        }

        /// <summary>
        /// Checks if a file is read only in filesystem.
        /// </summary>
        /// <param name="file">File in question</param>
        /// <returns> File is read only</returns>
        public static bool ReturnIsFileReadOnly(string file)
        {
            // Returns true when the read-only attribute is set, and also when reading the
            // attribute fails. A missing file gives false.
            bool b_readonly = false;
            try
            {
                if (File.Exists(file))
                {
                    FileInfo fi = new FileInfo(file);
                    if (fi.IsReadOnly)
                    {
                        b_readonly = true;
                    }
                }
            }
            catch
            {
                b_readonly = true;
            }

            return b_readonly;
        }

        /// <summary>
        /// Method that returns the amount of resource cost on planned jobs for a given object in a 
        /// specified year.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="s_aar">Year.</param>
        /// <param name="s_obj">Object id as string.</param>
        /// <param name="s_konto">Account (optional).</param>
        /// <returns>Amount as double.</returns>
        public static double GetResourceUsePlannedForObject(cDBConn conn,
            string s_aar, string s_obj, string s_konto,
            bool b_pers, bool b_art, bool b_div,
            bool b_nede, bool b_vakt, bool b_kost, bool b_invoice)
        {
            // Planned cost: only the job-side sums, restricted to jobs with systemstatus P, one
            // query per chosen type. Resources registered directly on the object are not included.
            // All seven types use the same status filter here. Dating and flags work as in
            // GetResourceUseIncurredForObject, including the empty-flag behaviour at the end.
            double d_amount = 0;
            string s_chk = "OK";

            try
            {
                string s_uts = "";
                s_chk = cFunctions.GenEqSubTreeWhereStatement(conn, ref s_uts, s_obj);
                if (s_chk != "OK") throw new cDBException(s_chk);

                string s_condextra = "";
                if (s_konto.Length > 0 && s_konto != "%")
                {
                    s_condextra = " and konto = '" + SqlText(s_konto) + "'";
                }
                string s_sql = "";
                DataSet ds_hours = new DataSet();
                if (b_pers)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'P' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'P'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_art)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'P' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'R'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_div)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'P' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'D'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_nede)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'P' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'E'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_vakt)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'P' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'V' " + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_kost)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                            "t24jobb_historikk jh where jh.objid = " +
                            s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'P' and " +
                            "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                            "' and res.RESTYPE = 'K' " + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_invoice)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'P' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'B'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                object o_hours = ds_hours.Tables["t135ressurser"].Compute("Sum(res)", "");
                try
                {
                    if (o_hours != DBNull.Value && o_hours != null)
                    {
                        d_amount = System.Convert.ToDouble(o_hours);
                    }
                    else d_amount = 0.0;
                }
                catch { d_amount = 0.0; }
                ds_hours.Dispose();
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_amount;
        }

        /// <summary>
        /// Method that returns the amount of resource cost on ordered jobs for a given object in a 
        /// specified year.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="s_aar">Year.</param>
        /// <param name="s_obj">Object id as string.</param>
        /// <param name="s_konto">Account (optional).</param>
        /// <returns>Amount as double.</returns>
        public static double GetResourceUseOrderedForObject(cDBConn conn,
            string s_aar, string s_obj, string s_konto,
            bool b_pers, bool b_art, bool b_div,
            bool b_nede, bool b_vakt, bool b_kost, bool b_invoice)
        {
            // Same as the planned sum, but for jobs with systemstatus O.
            double d_amount = 0;
            string s_chk = "OK";

            try
            {
                string s_uts = "";
                s_chk = cFunctions.GenEqSubTreeWhereStatement(conn, ref s_uts, s_obj);
                if (s_chk != "OK") throw new cDBException(s_chk);

                string s_condextra = "";
                if (s_konto.Length > 0 && s_konto != "%")
                {
                    s_condextra = " and konto = '" + SqlText(s_konto) + "'";
                }
                string s_sql = "";
                DataSet ds_hours = new DataSet();
                if (b_pers)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'O' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'P'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_art)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'O' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'R'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_div)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'O' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'D'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_nede)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'O' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'E'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_vakt)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'O' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'V' " + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_kost)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                            "t24jobb_historikk jh where jh.objid = " +
                            s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'O' and " +
                            "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                            "' and res.RESTYPE = 'K' " + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_invoice)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid = " +
                        s_obj + " and jh.objectid = res.objectid and jh.systemstatus = 'O' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'B'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                object o_hours = ds_hours.Tables["t135ressurser"].Compute("Sum(res)", "");
                try
                {
                    if (o_hours != DBNull.Value && o_hours != null)
                    {
                        d_amount = System.Convert.ToDouble(o_hours);
                    }
                    else d_amount = 0.0;
                }
                catch { d_amount = 0.0; }
                ds_hours.Dispose();
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_amount;
        }

        /// <summary>
        /// Method that returns the amount of resource cost for a given object and its
        /// underlying objects in a specified year.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="s_aar">Year.</param>
        /// <param name="s_obj">Object id as string.</param>
        /// <param name="s_konto">Account (optional).</param>
        /// <returns>Amount as double.</returns>
        public static double GetAccResourceUseIncurredForObject(cDBConn conn,
            string s_aar, string s_obj, string s_konto,
            bool b_pers, bool b_art, bool b_div,
            bool b_nede, bool b_vakt, bool b_kost, bool b_invoice)
        {
            // Subtree version of the actual cost. Direct registrations and job-side sums are taken
            // for every equipment object matched by the predicate from GenEqSubTreeWhereStatement.
            // That predicate is embedded as in (select objid from utstyr where ...), so a single
            // query covers the object and the objects below it.
            double d_amount = 0;
            string s_chk = "OK";

            try
            {
                string s_uts = "";
                s_chk = cFunctions.GenEqSubTreeWhereStatement(conn, ref s_uts, s_obj);
                if (s_chk != "OK") throw new cDBException(s_chk);

                string s_condextra = "";
                if (s_konto.Length > 0 && s_konto != "%")
                {
                    s_condextra = " and konto = '" + SqlText(s_konto) + "'";
                }
                string s_sql = "";
                DataSet ds_hours = new DataSet();
                if (b_pers)
                {
                    // Direct rows are matched by t135ressurser.objectid against the utstyr objid
                    // values of the subtree.
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser where objectid in (select objid from utstyr where " +
                        s_uts + ") and " +
                        "to_char(dato,'YYYY') = '" + s_aar +
                        "' and RESTYPE = 'P'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and jh.systemstatus = 'L' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'P'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_art)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser where objectid in (select objid from utstyr where " +
                        s_uts + ") and " +
                        "to_char(dato,'YYYY') = '" + s_aar +
                        "' and RESTYPE = 'R'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and jh.systemstatus = 'L' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'R'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_div)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser where objectid in (select objid from utstyr where " +
                        s_uts + ") and " +
                        "to_char(dato,'YYYY') = '" + s_aar +
                        "' and RESTYPE = 'D'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and jh.systemstatus = 'L' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'D'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_nede)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser where objectid in (select objid from utstyr where " +
                        s_uts + ") and " +
                        "to_char(dato,'YYYY') = '" + s_aar +
                        "' and RESTYPE = 'E'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and jh.systemstatus = 'L' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'E'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_vakt)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser where objectid in (select objid from utstyr where " +
                        s_uts + ") and " +
                        "to_char(dato,'YYYY') = '" + s_aar +
                        "' and RESTYPE = 'V'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and jh.systemstatus = 'L' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'V'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_kost)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser where objectid in (select objid from utstyr where " +
                        s_uts + ") and " +
                        "to_char(dato,'YYYY') = '" + s_aar +
                        "' and RESTYPE = 'K'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    // As in the single-object version, the K and B job-side sums have no
                    // systemstatus condition.
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'K'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_invoice)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser where objectid in (select objid from utstyr where " +
                        s_uts + ") and " +
                        "to_char(dato,'YYYY') = '" + s_aar +
                        "' and RESTYPE = 'B'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'B'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                object o_hours = ds_hours.Tables["t135ressurser"].Compute("Sum(res)", "");
                try
                {
                    if (o_hours != DBNull.Value && o_hours != null)
                    {
                        d_amount = System.Convert.ToDouble(o_hours);
                    }
                    else d_amount = 0.0;
                }
                catch { d_amount = 0.0; }
                ds_hours.Dispose();
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_amount;
        }

        /// <summary>
        /// Method that returns the amount of resource cost on planned jobs for a given object
        /// and its underlying objects in a specified year.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="s_aar">Year.</param>
        /// <param name="s_obj">Object id as string.</param>
        /// <param name="s_konto">Account (optional).</param>
        /// <returns>Amount as double.</returns>
        public static double GetAccResourceUsePlannedForObject(cDBConn conn,
            string s_aar, string s_obj, string s_konto,
            bool b_pers, bool b_art, bool b_div,
            bool b_nede, bool b_vakt, bool b_kost, bool b_invoice)
        {
            // Subtree version of the planned cost: jobs with systemstatus P on the object and the
            // objects below it.
            double d_amount = 0;
            string s_chk = "OK";

            try
            {
                string s_uts = "";
                s_chk = cFunctions.GenEqSubTreeWhereStatement(conn, ref s_uts, s_obj);
                if (s_chk != "OK") throw new cDBException(s_chk);

                string s_condextra = "";
                if (s_konto.Length > 0 && s_konto != "%")
                {
                    s_condextra = " and konto = '" + SqlText(s_konto) + "'";
                }
                string s_sql = "";
                DataSet ds_hours = new DataSet();
                if (b_pers)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "jh.systemstatus = 'P' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'P'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_art)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "jh.systemstatus = 'P' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'R'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_div)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "jh.systemstatus = 'P' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'D'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_nede)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "jh.systemstatus = 'P' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'E'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_vakt)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "jh.systemstatus = 'P' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'V'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_kost)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "jh.systemstatus = 'P' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'K'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_invoice)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "jh.systemstatus = 'P' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'B'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                object o_hours = ds_hours.Tables["t135ressurser"].Compute("Sum(res)", "");
                try
                {
                    if (o_hours != DBNull.Value && o_hours != null)
                    {
                        d_amount = System.Convert.ToDouble(o_hours);
                    }
                    else d_amount = 0.0;
                }
                catch { d_amount = 0.0; }
                ds_hours.Dispose();
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_amount;
        }

        /// <summary>
        /// Method that returns the amount of resource cost on ordered jobs for a given object
        /// and its underlying objects in a specified year.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="s_aar">Year.</param>
        /// <param name="s_obj">Object id as string.</param>
        /// <param name="s_konto">Account (optional).</param>
        /// <returns>Amount as double.</returns>
        public static double GetAccResourceUseOrderedForObject(cDBConn conn,
            string s_aar, string s_obj, string s_konto,
            bool b_pers, bool b_art, bool b_div,
            bool b_nede, bool b_vakt, bool b_kost, bool b_invoice)
        {
            // Subtree version of the ordered cost: jobs with systemstatus O on the object and the
            // objects below it.
            double d_amount = 0;
            string s_chk = "OK";

            try
            {
                string s_uts = "";
                s_chk = cFunctions.GenEqSubTreeWhereStatement(conn, ref s_uts, s_obj);
                if (s_chk != "OK") throw new cDBException(s_chk);

                string s_condextra = "";
                if (s_konto.Length > 0 && s_konto != "%")
                {
                    s_condextra = " and konto = '" + SqlText(s_konto) + "'";
                }
                string s_sql = "";
                DataSet ds_hours = new DataSet();
                if (b_pers)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "jh.systemstatus = 'O' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'P'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_art)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "jh.systemstatus = 'O' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'R'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_div)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "jh.systemstatus = 'O' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'D'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_nede)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "jh.systemstatus = 'O' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'E'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_vakt)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "jh.systemstatus = 'O' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'V'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_kost)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "jh.systemstatus = 'O' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'K'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_invoice)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res, " +
                        "t24jobb_historikk jh where jh.objid in (select objid from utstyr where " +
                        s_uts + ") and jh.objectid = res.objectid and " +
                        "jh.systemstatus = 'O' and " +
                        "to_char(decode(res.dato,null,jh.pabegynt_dato,res.dato),'YYYY') = '" + s_aar +
                        "' and res.RESTYPE = 'B'" + s_condextra;

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                object o_hours = ds_hours.Tables["t135ressurser"].Compute("Sum(res)", "");
                try
                {
                    if (o_hours != DBNull.Value && o_hours != null)
                    {
                        d_amount = System.Convert.ToDouble(o_hours);
                    }
                    else d_amount = 0.0;
                }
                catch { d_amount = 0.0; }
                ds_hours.Dispose();
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_amount;
        }

        /// <summary>
        /// Method that returns the amount of resource cost for a given job.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="s_obj">Job object id as string.</param>
        /// <returns>Amount as double.</returns>
        public static double GetResourceUseForJob(cDBConn conn,
            string s_obj,
            bool b_pers, bool b_art, bool b_div,
            bool b_nede, bool b_vakt)
        {
            // Cost booked on one job: resources whose objectid is the job, for types P, R, D, E
            // and V only, with no year filter. With no flag set, the table is never created, the
            // Compute line throws, a message is shown and 0 is returned.
            double d_amount = 0;
            string s_chk = "OK";

            try
            {
                string s_sql = "";
                DataSet ds_hours = new DataSet();
                if (b_pers)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res " +
                        "where res.objectid = " + s_obj + " and res.RESTYPE = 'P' ";

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_art)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res " +
                        "where res.objectid = " + s_obj + " and res.RESTYPE = 'R' ";

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_div)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res " +
                        "where res.objectid = " + s_obj + " and res.RESTYPE = 'D' ";

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_nede)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res " +
                        "where res.objectid = " + s_obj + " and res.RESTYPE = 'E' ";

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }
                if (b_vakt)
                {
                    s_sql = "select nvl(sum(nvl(basval_pris,0)),0) as res from t135ressurser res " +
                        "where res.objectid = " + s_obj + " and res.RESTYPE = 'V' ";

                    s_chk = conn.GetDataSet(ref ds_hours, "t135ressurser", s_sql);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                }

                object o_hours = ds_hours.Tables["t135ressurser"].Compute("Sum(res)", "");
                try
                {
                    if (o_hours != DBNull.Value && o_hours != null)
                    {
                        d_amount = System.Convert.ToDouble(o_hours);
                    }
                    else d_amount = 0.0;
                }
                catch { d_amount = 0.0; }
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return d_amount;
        }

        /// <summary>
        /// Returns total price for resource a base don quantity.
        /// </summary>
        /// <param name="s_restype">Resource type.</param>
        /// <param name="s_antall">Quantity.</param>
        /// <param name="s_tim_lag">Hours.</param>
        /// <param name="d_unitprice">Unit price.</param>
        /// <returns>Total price</returns>
        public static string GetTotalPriceForResource(string s_restype, string s_antall,
            string s_tim_lag, double d_unitprice)
        {
            // Totals a resource line. Personnel (P) is unit price times hours, parsed as a double
            // in the current culture: price 100 and 7.5 hours written as that culture expects give
            // 750. Articles (R) are unit price times a whole-number quantity; 2.5 fails Int32
            // parsing and counts as 0. Any other type gives the unit price itself. Bad or empty
            // numbers count as 0, and the total is returned as current-culture text.
            double d_temp = 0;
            int i_temp = 0;
            double total = 0;
            if (s_restype == "P")
            {
                if (s_tim_lag != null && s_tim_lag.Length > 0)
                {
                    try
                    {
                        d_temp = System.Convert.ToDouble(s_tim_lag);
                    }
                    catch { d_temp = 0; }
                }
                total = d_unitprice * d_temp;
            }
            else if (s_restype == "R")
            {
                if (s_antall != null && s_antall.Length > 0)
                {
                    try
                    {
                        i_temp = System.Convert.ToInt32(s_antall);
                    }
                    catch { i_temp = 0; }
                }
                total = d_unitprice * i_temp;
            }
            else
            {
                total = d_unitprice;
            }
            return total.ToString();
        }

        /// <summary>
        /// It returns the right file extension when file is attached into DBlobs
        /// through EMC with Update (with no autoExtension).
        /// </summary>
        /// <param name="s_filetype">Document type description.</param>
        /// <returns>File extension.</returns>
        public static string GetFileExtension(string s_filetype)
        {
            // Maps a document-type description, ignoring case, to a file extension without the
            // dot. Unknown descriptions are returned unchanged. A null description throws on
            // ToUpper and the catch returns it, so the result is null.
            string s_ext = "";
            try
            {
                if (s_filetype.ToUpper() == "BITMAP IMAGE")
                { s_ext = "bmp"; }
                else if (s_filetype.ToUpper() == "GIF IMAGE")
                { s_ext = "gif"; }
                else if (s_filetype.ToUpper() == "JPEG IMAGE")
                { s_ext = "jpg"; }
                else if (s_filetype.ToUpper() == "PNG IMAGE")
                { s_ext = "png"; }
                else if (s_filetype.ToUpper() == "TAG IMAGE")
                { s_ext = "tiff"; }
                else if (s_filetype.ToUpper() == "MICROSOFT WORD DOCUMENT")
                { s_ext = "doc"; }
                else if (s_filetype.ToUpper() == "MICROSOFT EXCEL DOCUMENT")
                { s_ext = "xls"; }
                else if (s_filetype.ToUpper() == "MICROSOFT PROJECT DOCUMENT")
                { s_ext = "mpp"; }
                else if (s_filetype.ToUpper() == "RICH TEXT FORMAT")
                { s_ext = "rtf"; }
                else if (s_filetype.ToUpper() == "ADOBE ACROBAT DOCUMENT")
                { s_ext = "pdf"; }
                else if (s_filetype.ToUpper() == "QUICKTIME-FILM")
                { s_ext = "mov"; }
                else
                {
                    s_ext = s_filetype;
                }
            }
            catch { s_ext = s_filetype; }
            return s_ext;
        }
        /// <summary>
        /// Returns NEXT tek_nr given a SELECT from t136
        /// to DBConn with the right CONTEXT AREA.
        /// </summary>
        /// <returns>NEXT tek_nr.</returns>
        public static int GetNextTek_nr(cDBConn conn, string utstyr_k)
        {
            // Gives the next technical number for an equipment type: the highest tek_nr in
            // t136tekn_type plus one. If GetInteger leaves the start value 0 when the type has no
            // rows, the first number is 1. Database errors throw cDBException to the caller.
            int i_t137tek_nr = 0;
            string s_chk = "OK";
            s_chk = conn.GetInteger("select max(tek_nr) from t136tekn_type where utstyr_k = '" +
                SqlText(utstyr_k) + "'", ref i_t137tek_nr);
            if (s_chk != "OK")
            {
                throw new cDBException(s_chk);
            }
            i_t137tek_nr++;
            return i_t137tek_nr;
        }

        /// <summary>
        /// Retrieves the nextseqno for diary.
        /// </summary>
        /// <param name="conn">DBConn</param>
        /// <param name="prosjekt_k">Project ID.</param>
        /// <returns>Next sequence number.</returns>
        public static int GetNextDiarySeq_nr(cDBConn conn, string prosjekt_k)
        {
            // Gives the next diary sequence number for a project: the highest seq in t201dagbok
            // plus one. The same empty-table and error rules apply as in GetNextTek_nr.
            int i_ret_seq = 0;
            string s_chk = "OK";
            s_chk = conn.GetInteger("select max(seq) from t201dagbok where prosjekt_k = '" +
                SqlText(prosjekt_k) + "'", ref i_ret_seq);
            if (s_chk != "OK")
            {
                throw new cDBException(s_chk);
            }
            i_ret_seq++;
            return i_ret_seq;
        }

        /// <summary>
        /// Returns NEXT indeks for order line given a SELECT from t10
        /// to DBConn with the right CONTEXT AREA.
        /// </summary>
        /// <returns>NEXT indeks.</returns>
        public static int GetNextOrderLineInd(cDBConn conn, string s_best)
        {
            // Gives the next line index for an order: the highest indeks in t10bestillings_linje
            // for bestref_k plus one. Errors throw to the caller.
            int i_t10 = 0;
            string s_chk = "OK";
            s_chk = conn.GetInteger("select max(indeks) from t10bestillings_linje where bestref_k = '" +
                SqlText(s_best) + "'", ref i_t10);
            if (s_chk != "OK")
            {
                throw new cDBException(s_chk);
            }
            i_t10++;
            return i_t10;
        }

        /// <summary>
        /// Method that returns the next varsnr for parent_objectid.
        /// </summary>
        /// <param name="conn">DB CONN.</param>
        /// <param name="parent_objectid">Parent objectid.</param>
        /// <returns>Next varnr.</returns>
        public static int GetNextVarsl_nr(cDBConn conn, string parent_objectid)
        {
            // Gives the next notification number for a parent object: the highest varsl_nr in
            // t247varsel for rel_object plus one.
            int i_ret = 0;
            string s_chk = "OK";
            s_chk = conn.GetInteger("select max(varsl_nr) from t247varsel where rel_object = '" +
                SqlText(parent_objectid) + "'", ref i_ret);
            if (s_chk != "OK")
            {
                throw new cDBException(s_chk);
            }
            i_ret++;
            return i_ret;
        }

        /// <summary>
        /// Nesed function for default values from wizard.
        ///Returns Next Knapp_nr given a SELECT from t254
        ///to DBConn with the right CONTEXT AREA.
        /// </summary>
        /// <returns>next no fore t254 id wise</returns>
        public static int GetNextKnapp_nr(cDBConn conn, string skjemaid)
        {
            // Gives the next button number on a form: the highest knappnr in t254skjemaknapper
            // plus one. skjemaid goes into the SQL unquoted and must be numeric.
            int i_ret = 0;
            string s_chk = "OK";
            s_chk = conn.GetInteger("select max(knappnr) from t254skjemaknapper where skjemaid = " +
                skjemaid, ref i_ret);
            if (s_chk != "OK")
            {
                throw new cDBException(s_chk);
            }
            i_ret++;
            return i_ret;
        }

        /// <summary>
        /// Method that returns the next objdid to be assigned to a new object.
        /// </summary>
        /// <param name="conn">DBConn.</param>
        /// <returns>Next objid</returns>
        public static int GetLastObjectId(cDBConn conn)
        {
            // Reads last_number of the OBJID_SEQ sequence owned by the configured DBOwner from
            // Oracle's dba_sequences view. Unlike the Next helpers above, nothing is added to the
            // value.
            int i_ret = 0;
            string s_chk = "OK";
            s_chk = conn.GetInteger("select last_number from dba_sequences where sequence_name = 'OBJID_SEQ' and sequence_owner = '" +
                cStartData.DBOwner.ToUpper() + "'", ref i_ret);
            if (s_chk != "OK")
            {
                throw new cDBException(s_chk);
            }

            return i_ret;
        }

        /// <summary>
        /// Method that checks if a code is in use before delete.
        /// </summary>
        /// <param name="activeconn">DB connection.</param>
        /// <param name="s_gridtype">Type of code.</param>
        /// <param name="currentrow">DataRow with values to check.</param>
        /// <param name="sError">Error code.</param>
        /// <returns>Code is in use or not.</returns>
        public static bool CodeInUse(cDBConn activeconn, string s_gridtype,
            DataRow currentrow, ref string sError)
        {
            // Decides whether a code is referenced before it is deleted. Each loop pass runs one
            // count query. For KODE_KOSTN and KODE_KONTO (five tables) and KODE_PERS (seven
            // tables), i_acti steps to the next table and b_cont requests another pass; the loop
            // stops as soon as a count is above 0. Example for KODE_KONTO: pass 0 counts
            // t135ressurser, pass 1 t85budsjett, and so on up to t204prosj_budsjett, which leaves
            // b_cont false. Unknown grid types build no SQL and return false.
            string s_chk = "OK";
            int i_no = 0;
            bool b_inuse = false;
            bool b_cont = true;
            int i_acti = 0;
            try
            {
                if (currentrow != null)
                {
                    while (b_cont && !b_inuse)
                    {
                        b_cont = false;
                        string s_sql = "";
                        if (s_gridtype == "KODE_UTYPH" ||
                            s_gridtype == "KODE_UTYPM" ||
                            s_gridtype == "KODE_UTYPD")
                        {
                            // Equipment-type codes: types with category C are counted in
                            // t243individ, all others in utstyr, both matched by utstyr_k.
                            string s_category = currentrow["kategori"].ToString();
                            if (s_category == "C")
                            {
                                s_sql = "select count(*) from t243individ where utstyr_k = '" +
                                    currentrow["utstyr_k"].ToString() + "'";
                            }
                            else
                            {
                                s_sql = "select count(*) from utstyr where utstyr_k = '" +
                                    currentrow["utstyr_k"].ToString() + "'";
                            }
                            if (s_gridtype == "KODE_UTYPD")
                            {
                                // KODE_UTYPD presets the message key. The check further down only
                                // fills sError while it is still empty, so this key is kept.
                                sError = "PROMPTUSED";
                            }

                        }
                        else if (s_gridtype == "KODE_KOSTN")
                        {
                            if (i_acti == 0)
                            {
                                s_sql = "select count(*) from t135ressurser where kostnadssted = '" +
                                    currentrow["kode"].ToString() + "'";
                                b_cont = true;
                                i_acti++;
                            }
                            else if (i_acti == 1)
                            {
                                s_sql = "select count(*) from t85budsjett where kostnadssted = '" +
                                    currentrow["kode"].ToString() + "'";
                                b_cont = true;
                                i_acti++;
                            }
                            else if (i_acti == 2)
                            {
                                s_sql = "select count(*) from t10bestillings_linje where kostnadssted = '" +
                                    currentrow["kode"].ToString() + "'";
                                b_cont = true;
                                i_acti++;
                            }
                            else if (i_acti == 3)
                            {
                                s_sql = "select count(*) from t156konteringselement where objekt_kode = '" +
                                    currentrow["kode"].ToString() + "'";
                                b_cont = true;
                                i_acti++;
                            }
                            else if (i_acti == 4)
                            {
                                s_sql = "select count(*) from t204prosj_budsjett where kostnadssted = '" +
                                    currentrow["kode"].ToString() + "'";
                            }

                        }

                        else if (s_gridtype == "KODE_KONTO")
                        {
                            if (i_acti == 0)
                            {
                                s_sql = "select count(*) from t135ressurser where konto = '" +
                                    currentrow["kode"].ToString() + "'";
                                b_cont = true;
                                i_acti++;
                            }
                            else if (i_acti == 1)
                            {
                                s_sql = "select count(*) from t85budsjett where konto = '" +
                                    currentrow["kode"].ToString() + "'";
                                b_cont = true;
                                i_acti++;
                            }
                            else if (i_acti == 2)
                            {
                                s_sql = "select count(*) from t10bestillings_linje where konto = '" +
                                    currentrow["kode"].ToString() + "'";
                                b_cont = true;
                                i_acti++;
                            }
                            else if (i_acti == 3)
                            {
                                s_sql = "select count(*) from t156konteringselement where aktivitets_kode = '" +
                                    currentrow["kode"].ToString() + "'";
                                b_cont = true;
                                i_acti++;
                            }
                            else if (i_acti == 4)
                            {
                                s_sql = "select count(*) from t204prosj_budsjett where konto = '" +
                                    currentrow["kode"].ToString() + "'";
                            }

                        }
                        else if (s_gridtype == "KODE_AVSKR")
                        {
                            s_sql = "select count(*) from t243individ where avskrivning = '" +
                                currentrow["kode"].ToString() + "'";

                        }
                        else if (s_gridtype == "KODE_OMS")
                        {
                            s_sql = "select count(*) from t24jobb_historikk where omstendig_k = '" +
                                currentrow["omstendig_k"].ToString() + "'";

                        }
                        else if (s_gridtype == "KODE_ARSAK")
                        {
                            s_sql = "select count(*) from t24jobb_historikk where arsak_k = '" +
                                currentrow["arsak_k"].ToString() + "'";

                        }
                        else if (s_gridtype == "KODE_PERS")
                        {
                            if (i_acti == 0)
                            {
                                s_sql = "Select count(*) from t112dok_prosjekt where (prosj_ansv =  '" +
                                    currentrow["person_k"].ToString() +
                                    "' and firma_pansv = '" +
                                    currentrow["firma_k"].ToString() +
                                    "') or (prosj_leder = '" +
                                    currentrow["person_k"].ToString() +
                                    "' and firma_pleder = '" +
                                    currentrow["firma_k"].ToString() +
                                    "')";
                                b_cont = true;
                                i_acti++;
                            }
                            else if (i_acti == 1)
                            {
                                s_sql = "Select count(*) from t204prosj_budsjett where (person_k =  '" +
                                    currentrow["person_k"].ToString() +
                                    "' and firma_k = '" +
                                    currentrow["firma_k"].ToString() +
                                    "')";
                                b_cont = true;
                                i_acti++;
                            }
                            else if (i_acti == 2)
                            {
                                s_sql = "Select count(*) from t85budsjett where (person_k =  '" +
                                    currentrow["person_k"].ToString() +
                                    "' and firma_k = '" +
                                    currentrow["firma_k"].ToString() +
                                    "')";
                                b_cont = true;
                                i_acti++;
                            }
                            else if (i_acti == 3)
                            {
                                s_sql = "Select count(*) from t135ressurser where (person_k =  '" +
                                    currentrow["person_k"].ToString() +
                                    "' and firma_k = '" +
                                    currentrow["firma_k"].ToString() +
                                    "')";
                                b_cont = true;
                                i_acti++;
                            }
                            else if (i_acti == 4)
                            {
                                s_sql = "Select count(*) from t10bestillings_linje where (person_k =  '" +
                                    currentrow["person_k"].ToString() +
                                    "' and firma_k = '" +
                                    currentrow["firma_k"].ToString() +
                                    "')";
                                b_cont = true;
                                i_acti++;
                            }
                            else if (i_acti == 5)
                            {
                                s_sql = "Select count(*) from t156konteringselement where (person_k =  '" +
                                    currentrow["person_k"].ToString() +
                                    "' and firma_k = '" +
                                    currentrow["firma_k"].ToString() +
                                    "')";
                                b_cont = true;
                                i_acti++;
                            }
                            else if (i_acti == 6)
                            {
                                s_sql = "select count(*) from t155konteringsbilag where (person_k_ga_til = '" +
                                    currentrow["person_k"].ToString() +
                                    "' and firma_k_ga_til = '" +
                                    currentrow["firma_k"].ToString() +
                                    "') or (person_k_saksbeh = '" +
                                    currentrow["person_k"].ToString() +
                                    "' and firma_k_saksbeh = '" +
                                    currentrow["firma_k"].ToString() +
                                    "')";
                            }

                        }
                        else if (s_gridtype == "SKJEMA_BTN")
                        {
                            s_sql = "select count(*) from t254skjemaknapper where (open_skjemaid = '" +
                                currentrow["skjemaid"].ToString() + "')";
                        }

                        // sError is set to CODEUSED after every successful query while it is still
                        // empty, whether or not the code is in use. It is therefore meaningful
                        // only when true is returned, and it must be passed in non-null, normally
                        // as an empty string.
                        if (s_sql.Length > 0)
                        {
                            s_chk = activeconn.GetInteger(s_sql, ref i_no);
                            if (s_chk != "OK")
                            {
                                throw new cDBException(s_chk);
                            }
                            else
                            {
                                if (i_no > 0)
                                {
                                    b_inuse = true;
                                }
                                if (sError.Length == 0)
                                {
                                    sError = "CODEUSED";
                                }
                            }
                        }
                    }
                }
            }
            catch (cDBException dbex)
            {
                // On error the message is shown and the current b_inuse is returned. That value is
                // false unless an earlier pass already found a use.
                cUserMessage.ShowMessage(dbex.JTMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return b_inuse;
        }

        /// <summary>
        /// Check if a tool is discarded.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="scode">tool code.</param>
        /// <returns>Tool status in T51.</returns>
        public static bool IsToolDiscarded(cDBConn conn, string scode)
        {
            // The tool counts as discarded (status K in t51spesial_verktoy) unless the value
            // written into serr is NOTVALID. serr starts empty, so a call that leaves it unchanged
            // also yields true.
            bool ret = false;
            string serr = "";
            string schk = conn.GetText("select sverk_k from t51spesial_verktoy where status = 'K' and sverk_k='"
                + SqlText(scode) + "'", ref serr);
            if (serr != "NOTVALID")
            {
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Check if an article is discarded.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="scode">Article code</param>
        /// <returns>Article status in T45.</returns>
        public static bool IsArticleDiscarded(cDBConn conn, string scode)
        {
            // Same test for articles in t45reserve_del, where status K or P counts as discarded.
            bool ret = false;
            string serr = "";
            string schk = conn.GetText("select resdel_k from t45reserve_del where status in ('K','P') and resdel_k='"
                + SqlText(scode) + "'", ref serr);
            if (serr != "NOTVALID")
            {
                ret = true;
            }
            return ret;
        }

        private static string GetJobNodeIcon(string status_k, string s_forf, string s_plan, string s_varighet, string tableName)
        {
            string stat = "BlueF";

            if (status_k == "I")
            {
                stat = "IkkeUtf";
            }
            else if (status_k == "U")
            {
                stat = "Utført";
            }
            else if (status_k == "D")
            {
                stat = "Utført";
            }
            else if (status_k == "H" || status_k == "T")
            {
                stat = "Utført";
            }
            else
            {
                stat = "Planlagt";
                string s_dato;
                if (status_k == "C")
                    s_dato = s_forf;
                else
                    s_dato = s_plan;

                System.DateTime d_date = System.DateTime.Now;
                int i_dura = 0;
                //Checks for empty plandate. 
                if (s_dato.Length > 0)
                {
                    // An unparsable date falls back to the current moment. Since that is not
                    // before today, such a job ends up Planlagt.
                    try
                    {
                        d_date = System.Convert.ToDateTime(s_dato);
                    }
                    catch
                    {
                        d_date = System.DateTime.Now;
                    }
                }
                // The duration is a whole number of days. Text that is not an Int32 counts as 0.
                if (s_varighet.Length > 0)
                {
                    try
                    {
                        i_dura = System.Convert.ToInt32(s_varighet);
                    }
                    catch
                    {
                        i_dura = 0;
                    }
                }
                // Outside t100jobbplan the duration is widened by weekend days through
                // FindTotalJobDuration, so a plan row and a work-order row with the same values
                // may get different icons.
                if (tableName.ToUpper() != "T100JOBBPLAN")
                {
                    if (i_dura > 0)
                    {
                        i_dura = cFunctions.FindTotalJobDuration(i_dura, d_date);
                    }
                }
                stat = "Planlagt";

                // Only a reference date before today can be late. Example: with a plan date three
                // days ago and duration 5, the end is two days ahead, giving Pågående. With
                // duration 2 the end was yesterday, giving Forfalt. An end that falls on today
                // already counts as Forfalt. A reference date of today or later stays Planlagt.
                if (d_date.Date < System.DateTime.Now.Date)
                {
                    if (d_date.AddDays(i_dura).Date > System.DateTime.Now.Date)
                    {
                        stat = "Pågående";
                    }
                    else
                    {
                        stat = "Forfalt";
                    }
                }
            }
            return stat;
        }

        /// <summary>
        /// Shows the red condition icon when the last reading lies outside the lower or upper
        /// limit. With CondIncludeLike J, a reading equal to a limit also counts: lower limit 10
        /// and reading 10 give TilstandRed with J and Tilstand otherwise. A DBNull limit or reading
        /// skips that side. Values that cannot be converted to double give Tilstand.
        /// </summary>
        private static string GetConditionNodeIcon(object o_nedre, object o_ovre, object o_siste)
        {
            string stat = "Tilstand";
            try
            {
                bool b_limit = false;
                if (o_nedre != DBNull.Value && o_siste != DBNull.Value)
                {
                    double i_nedre = System.Convert.ToDouble(o_nedre);
                    double i_siste = System.Convert.ToDouble(o_siste);
                    // Lower limit: with J the reading is outside at or below the limit; otherwise
                    // only strictly below it.
                    if (cFunctions.CondIncludeLike == "J")
                    {
                        if (i_siste <= i_nedre)
                        {
                            b_limit = true;
                        }
                    }
                    else
                    {
                        if (i_siste < i_nedre)
                        {
                            b_limit = true;
                        }
                    }
                }
                // The upper limit is checked only if the lower limit did not already trigger.
                if (!b_limit)
                {
                    if (o_ovre != DBNull.Value && o_siste != DBNull.Value)
                    {
                        double i_ovre = System.Convert.ToDouble(o_ovre);
                        double i_siste = System.Convert.ToDouble(o_siste);
                        if (cFunctions.CondIncludeLike == "J")
                        {
                            if (i_siste >= i_ovre)
                            {
                                b_limit = true;
                            }
                        }
                        else
                        {
                            if (i_siste > i_ovre)
                            {
                                b_limit = true;
                            }
                        }
                    }
                }
                if (b_limit)
                {
                    stat = "TilstandRed";
                }
            }
            catch
            {
                stat = "Tilstand";
            }

            return stat;
        }

        /// <summary>
        /// Get Node Icon
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="row">Data row.</param>
        /// <param name="s_gridtype">Category name.</param>
        /// <returns>Name of Icon associated with node type.</returns>
        public static string GetNodeIcon(cDBConn conn, DataRow row, string s_gridtype)
        {
            // Chooses an icon name for a tree or list row from its table name, compared in lower
            // case, and for many tables from its column values. Some branches query the database:
            // articles, tools, t121feiljob rows and RCM analyses. Several branches read columns
            // without checking that they exist; a missing column throws, and the outer catch
            // returns an empty name.
            string s_iconString = "";
            try
            {
                string s_tab = row.Table.TableName;
                //for "From list".
                if (s_tab.ToLower() == "utstyr")
                {
                    try
                    {
                        // Equipment rows: category, level and equipment-type code go to
                        // GetDefaultNodeIcon, with the type code used as its variant argument. Any
                        // failure, such as a non-numeric nivaa, gives YellowF.
                        int i_niva = System.Convert.ToInt32(row["nivaa"]);
                        string s_k = null;
                        if (row.Table.Columns.Contains("utstyr_k"))
                        {
                            s_k = row["utstyr_k"].ToString();
                        }
                        s_iconString = cFunctions.GetDefaultNodeIcon(row["kategori"].ToString(), i_niva, null, s_gridtype, s_k);
                    }
                    catch
                    {
                        s_iconString = "YellowF";
                    }
                }
                //for "From part of tree."
                else if (s_tab.ToLower() == "objekter")//rootequip is always on this node type
                {
                    // objekter rows are always passed with level 0, so categories R and K get
                    // BlueF here.
                    s_iconString = GetDefaultNodeIcon(row["kategori"].ToString(), 0, null, s_gridtype, null);
                }
                else if (s_tab.ToLower() == "t274tiltak" || s_tab.ToLower() == "tiltak")
                {
                    s_iconString = "isye112";
                }
                else if (s_tab.ToLower() == "t110dok_dokument")
                {
                    // Documents: a non-zero image_id means a photo. Otherwise a series
                    // registration gets the series icon, and other documents get an icon from the
                    // file extension, or DocSmall when there is no file name.
                    if (row["image_id"].ToString().Length > 0 && row["image_id"].ToString() != "0")
                    {
                        s_iconString = "PhotoSmall";
                    }
                    else
                    {
                        if (row["reg_som"].ToString() == "BILDESERIE")
                        {
                            s_iconString = "ImageSerieF_big";
                        }
                        else
                        {
                            s_iconString = "DocSmall";
                            string s_filename = row["dok_filnavn"].ToString();
                            if (s_filename.Length > 0)
                            {
                                s_iconString = cFunctions.GetDocumentFileIcon(s_filename);
                            }
                        }
                    }
                }
                else if (s_tab.ToLower() == "t243individ")
                {
                    s_iconString = "CompSmall";
                }
                else if (s_tab.ToLower() == "doc_variant")
                {
                    s_iconString = "PhotoSmall";
                }
                else if (s_tab.ToLower() == "t29jobb_spesifikasjon")
                {
                    if (row["kategori"].ToString() == "PRKSKJ")
                    {
                        s_iconString = "CalendarSmall";
                    }
                    else
                    {
                        // parkert is optional: only tables that contain the column can show the
                        // parked icon.
                        if (row.Table.Columns.Contains("parkert") && row["parkert"].ToString() == "J")
                        {
                            s_iconString = "JSParkert";
                        }
                        else
                        {
                            s_iconString = "Planlagt";
                        }
                    }
                }
                else if (s_tab.ToLower() == "objfolders")
                {
                    // The icon name is taken straight from the row's MappeIkon value.
                    s_iconString = row["MappeIkon"].ToString();
                }
                else if (s_tab.ToLower() == "brukersporringer")
                {
                    s_iconString = "BlueF";
                }
                else if (s_tab.ToLower() == "t160tilstander")
                {
                    // All three limit columns must exist. Otherwise the plain condition icon is
                    // used without comparing anything.
                    if (row.Table.Columns.Contains("nedre_verdi") && row.Table.Columns.Contains("ovre_verdi") && row.Table.Columns.Contains("siste_verdi"))
                    {
                        s_iconString = cFunctions.GetConditionNodeIcon(row["nedre_verdi"], row["ovre_verdi"], row["siste_verdi"]);
                    }
                    else
                    {
                        s_iconString = "Tilstand";
                    }
                }
                else if (s_tab.ToLower() == "t45reserve_del")
                {
                    if (cFunctions.IsArticleDiscarded(conn, row["resdel_k"].ToString()))
                        s_iconString = "GearCloseSmall";
                    else
                        s_iconString = "GearSmall";
                }
                else if (s_tab.ToLower() == "t90lager")
                {
                    s_iconString = "StoreSmall";
                }
                else if (s_tab.ToLower() == "t11bruker")
                {
                    s_iconString = "User";
                }
                else if (s_tab.ToLower() == "t51spesial_verktoy")
                {
                    if (cFunctions.IsToolDiscarded(conn, row["sverk_k"].ToString()))
                        s_iconString = "WrenchCloseSmall";
                    else
                        s_iconString = "WrenchSmall";
                }
                else if (s_tab.ToLower() == "eksternekostnader")
                {
                    s_iconString = "BlueF";
                }
                else if (s_tab.ToLower() == "t24jobb_historikk")
                {
                    // t24jobb_historikk passes separate due and plan dates. t100jobbplan below
                    // passes forfdato for both, so its open jobs are always judged by the due
                    // date.
                    s_iconString = cFunctions.GetJobNodeIcon(row["status_k"].ToString(), row["forf_dato"].ToString(), row["plan_dato"].ToString(), row["varighet"].ToString(), s_tab);
                }
                else if (s_tab.ToLower() == "t100jobbplan")
                {
                    s_iconString = cFunctions.GetJobNodeIcon(row["status_k"].ToString(), row["forfdato"].ToString(), row["forfdato"].ToString(), row["varighet"].ToString(), s_tab);
                }
                else if (s_tab.ToLower() == "t121feiljob")
                {
                    DataSet ds_tmp = new DataSet();
                    // t121feiljob rows point to a job through j_objectid, and that job's status
                    // and dates are fetched. An icon is set only when exactly one job row is
                    // found; otherwise the name stays empty.
                    string s_chk = conn.GetDataSet(ref ds_tmp, "t24jobb_historikk", "select status_k, forf_dato, plan_dato, varighet from t24jobb_historikk where objectid = " + row["j_objectid"].ToString());
                    if (s_chk == "OK")
                    {
                        if (ds_tmp.Tables[0].Rows.Count == 1)
                        {
                            s_iconString = cFunctions.GetJobNodeIcon(ds_tmp.Tables[0].Rows[0]["status_k"].ToString(), ds_tmp.Tables[0].Rows[0]["forf_dato"].ToString(), ds_tmp.Tables[0].Rows[0]["plan_dato"].ToString(), ds_tmp.Tables[0].Rows[0]["varighet"].ToString(), s_tab);
                        }
                    }
                }
                else if (s_tab.ToLower() == "t142mottak")
                {
                    // Checked in order: a workflow id, then a linked job objectid, then a linked
                    // defect. A row with none of these, or a table without workflow_id, gets
                    // AvvikSmall.
                    if (row != null && row.Table.Columns.Contains("workflow_id"))
                    {
                        if (row["workflow_id"].ToString().Length > 0)
                        {
                            s_iconString = "isye236";
                        }
                        else if (row.Table.Columns.Contains("objectid") && row["objectid"].ToString().Length > 0)
                        {
                            s_iconString = "Planlagt";
                        }
                        else if (row.Table.Columns.Contains("feil_objectid") && row["feil_objectid"].ToString().Length > 0)
                        {
                            s_iconString = "DefectSmall";
                        }
                        else
                        {
                            s_iconString = "AvvikSmall";
                        }
                    }
                    else
                    {
                        s_iconString = "AvvikSmall";
                    }
                }
                else if (s_tab.ToLower() == "t119feil")
                {
                    // Type F is a defect, with an open icon or a closed icon for status L. Every
                    // other type uses the Avvik icons, with L for closed and A for rejected.
                    if (row["type"].ToString() == "F")
                    {
                        if (row.Table.Columns.Contains("status") && row["status"].ToString() == "L")
                        {
                            s_iconString = "DefectClosedSmall";
                        }
                        else
                        {
                            s_iconString = "DefectSmall";
                        }
                    }
                    else
                    {
                        if (row.Table.Columns.Contains("status") && row["status"].ToString() == "L")
                        {
                            s_iconString = "AvvikClosedSmall";
                        }
                        else if (row.Table.Columns.Contains("status") && row["status"].ToString() == "A")
                        {
                            s_iconString = "AvvikRejectedSmall";
                        }
                        else
                        {
                            s_iconString = "AvvikSmall";
                        }
                    }
                }
                else if (s_tab.ToLower() == "funksjoner")
                {
                    s_iconString = "BlueF";
                }
                else if (s_tab.ToLower() == "t33leverandor")
                {
                    s_iconString = "YellowF";
                }
                else if (s_tab.ToLower() == "t112dok_prosjekt")
                {
                    s_iconString = "YellowF";
                }
                else if (s_tab.ToLower() == "t256kurve_maler")
                {
                    s_iconString = "chart";
                }
                else if (s_tab.ToLower() == "proland")
                {
                    s_iconString = "ProceduralTextureSmall";
                }
                else if (s_tab.ToLower() == "prolandgroup")
                {
                    s_iconString = "isye328";
                }
                else if (s_tab.ToLower() == "t163rcm_analyse")
                {
                    // RCM analyses get a risk colour from GetRiskIcon when the needed columns
                    // exist. For the RCMJP grid, that colour is then replaced based on
                    // anb_vedltype and antalljs. PKV gives RedF, at least one specification gives
                    // BlueF, none gives GreenF, and missing columns give BrownF.
                    if (row["kategori"].ToString() == "RCM")
                    {
                        if (row.Table.Columns.Contains("analyse_id") && row.Table.Columns.Contains("siste_revisjon")
                            && row.Table.Columns.Contains("risiko") && row.Table.Columns.Contains("kategori"))
                        {
                            s_iconString = cFunctions.GetRiskIcon(conn, row["analyse_id"].ToString(), row["siste_revisjon"].ToString(),
                                row["kategori"].ToString(), cFunctions.ObjectIdToInt(row["risiko"]));
                        }
                        else
                        {
                            s_iconString = "BrownF";
                        }
                        if (s_gridtype == "RCMJP")
                        {
                            if (row.Table.Columns.Contains("antalljs"))
                            {
                                if (row.Table.Columns.Contains("anb_vedltype"))
                                {
                                    if (row["anb_vedltype"].ToString() == "PKV")
                                    {
                                        s_iconString = "RedF";
                                    }
                                    else
                                    {
                                        if (cFunctions.ObjectIdToInt(row["antalljs"]) > 0)
                                        {
                                            s_iconString = "BlueF";
                                        }
                                        else
                                        {
                                            s_iconString = "GreenF";
                                        }
                                    }
                                }
                                else
                                {
                                    s_iconString = "BrownF";
                                }
                            }
                            else
                            {
                                s_iconString = "BrownF";
                            }
                        }
                    }
                    else if (row["kategori"].ToString() == "GROV")
                    {
                        // GROV analyses are coloured by anb_vedltype alone; unknown values give
                        // YellowF.
                        if (row["anb_vedltype"].ToString() == "RCM")
                        {
                            s_iconString = "RedF";
                        }
                        else if (row["anb_vedltype"].ToString() == "AKSEPTERT")
                        {
                            s_iconString = "GreenF";
                        }
                        else if (row["anb_vedltype"].ToString() == "KRAV")
                        {
                            s_iconString = "OrangeF";
                        }
                        else if (row["anb_vedltype"].ToString() == "DOK")
                        {
                            s_iconString = "BrownF";
                        }
                        else
                        {
                            s_iconString = "YellowF";
                        }
                    }
                    else
                    {
                        s_iconString = "BrownF";
                    }
                }
                else
                {
                    try
                    {
                        // Fallback for other tables: rows with kategori and kategori2 go to
                        // GetDefaultNodeIcon at level 1, with kategori2 as the status, so job rows
                        // (category J) get the status icons there. Other rows get an empty name.
                        if (row.Table.Columns.Contains("kategori") && row.Table.Columns.Contains("kategori2"))
                        {
                            s_iconString = cFunctions.GetDefaultNodeIcon(
                                        row["kategori"].ToString(),
                                        1,
                                        row["kategori2"].ToString(),
                                        s_gridtype, null);
                        }
                        else
                        {
                            s_iconString = "";
                        }

                    }
                    catch
                    {
                        s_iconString = "";
                    }
                }
            }
            catch
            {
                s_iconString = "";
            }
            return s_iconString;
        }

        public static string GetRevisionID(cDBConn conn, string s_orgid, string s_rev)
        {
            // Finds the analysis id stored for one revision of an analysis in rcm_revisjoner. The
            // result stays 0 when no row matches or the query fails. A database error is kept only
            // in a local variable, so it is not reported. Other exceptions go to
            // cUserMessage.ExceptionHandling.
            string s_chk = "OK";
            string s_ret = "0";
            try
            {

                DataSet ds_rev = new DataSet();
                s_chk = conn.GetDataSet(ref ds_rev, "rcm_revisjoner", 
                   "select rev_analyse_id from rcm_revisjoner where analyse_id = " + s_orgid + " and revisjon = '"
                    + SqlText(s_rev) + "'");
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
                }
                if (ds_rev.Tables[0].Rows.Count > 0)
                {
                    s_ret = ds_rev.Tables[0].Rows[0][0].ToString();
                }
            }
            catch (cDBException dbex)
            {
                s_chk = dbex.JTMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
            }
            return s_ret;
        }

        public static int GetHighestRisk(cDBConn conn, string s_analysisid, string s_rev)
        {
            // Returns the highest risiko in t166rcm_risiko for an analysis. When s_rev is not 0,
            // the revision's analysis id is used instead. A NULL maximum, as when there are no
            // rows, prints as an empty string, which ObjectIdToInt turns into 0. Errors also leave
            // 0.
            string s_chk = "OK";
            int i_ret = 0;
            string s_AnId = s_analysisid;
            try
            {
                DataSet ds_risk = new DataSet();
                if (s_rev != "0")
                {
                    s_AnId = cFunctions.GetRevisionID(conn, s_analysisid, s_rev);
                }
                s_chk = conn.GetDataSet(ref ds_risk, "t166rcm_risiko", 
                    "select max(risiko) from t166rcm_risiko where analyse_id = " + s_AnId);
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
                }
                if (ds_risk.Tables[0].Rows.Count > 0)
                {
                    i_ret = cFunctions.ObjectIdToInt(ds_risk.Tables[0].Rows[0][0].ToString());
                }
            }
            catch (cDBException dbex)
            {
                s_chk = dbex.JTMessage;
            }
            catch (Exception e)
            {
                cUserMessage.ExceptionHandling(e);
            }
            finally
            {
            }
            return i_ret;
        }

        private static string GetRiskIcon(cDBConn conn, string s_aid, string s_rev, string s_cat, int i_r)
        {
            // Colours a risk against the thresholds of its analysis category. For a revision other
            // than 0, the risk is re-read with GetHighestRisk instead of using i_r. With low
            // threshold L and high threshold H: a risk at or below L is GreenF, between them
            // YellowF, and at or above H RedF. Example with L 4 and H 9: risk 4 gives GreenF, 6
            // YellowF, 9 RedF.
            string s_ret = "BrownF";
            int i_risk = i_r;
            if (s_rev != "0")
            {
                i_risk = cFunctions.GetHighestRisk(conn, s_aid, s_rev);
            }
            // Loaded once per process on the first call. The connection passed on that call
            // decides which database the thresholds come from.
            if (analysis_riskslimits == null) 
            {
                analysis_riskslimits = new Hashtable();
                string s_chk = "OK";
                try
                {
                    DataSet ds_risk = new DataSet();
                    s_chk = conn.GetDataSet(ref ds_risk, "t233analysekategori",
                        "select kode, aks_risiko, uaks_risiko from t233analysekategori");                  
                    foreach (DataRow row in ds_risk.Tables[0].Rows)
                    {
                        // Hashtable.Add rejects a repeated key. If a kode occurs twice, the
                        // exception ends the loop, the catch swallows it, and categories on later
                        // rows stay missing for the rest of the process.
                        analysis_riskslimits.Add(row["kode"].ToString() + "L",
                            cFunctions.ObjectIdToInt(row["aks_risiko"]));
                        analysis_riskslimits.Add(row["kode"].ToString() + "H",
                            cFunctions.ObjectIdToInt(row["uaks_risiko"]));
                    }                   
                }
                catch (cDBException){}
                catch (Exception) { }                 
                
            }

            if (analysis_riskslimits != null)
            {
                // A category missing from the table gives null, which ObjectIdToInt turns into 0
                // for both thresholds. Risk 0 is then GreenF, and any positive risk is RedF
                // because it is above 0 and at least 0.
                int i_risk_l = cFunctions.ObjectIdToInt(analysis_riskslimits[s_cat + "L"]);
                int i_risk_h = cFunctions.ObjectIdToInt(analysis_riskslimits[s_cat + "H"]);
                if (i_risk > i_risk_l)
                {
                    if (i_risk >= i_risk_h)
                    {
                        s_ret = "RedF";
                    }
                    else
                    {
                        s_ret = "YellowF";
                    }
                }
                else
                {
                    s_ret = "GreenF";
                }
            }
            return s_ret;
        }

        /// <summary>
        /// Method that retrieves correct file icon base on filepath.
        /// </summary>
        /// <param name="s_path">Document path.</param>
        /// <returns>icon name</returns>
        public static string GetDocumentFileIcon(string s_path)
        {
            string s_iconString = "Document";
            //if s_path starts with http:// or www then web
            if (s_path.Length > 7 && s_path.Substring(0, 7).ToLower() == "http://" ||
                s_path.Length > 3 && s_path.Substring(0, 3).ToLower() == "www")            
            {
                s_iconString = "WebSite";
            }
            else
            {
                // Without an extension, the whole path with a dot in front is compared, so a bare
                // type word such as pdf still gives PDFDocument. Path.GetExtension returns the
                // extension with its dot, and matching ignores case.
                string s_ext = "." + s_path;
                if (System.IO.Path.HasExtension(s_path))
                {
                    s_ext = System.IO.Path.GetExtension(s_path);
                }
                if (s_ext.ToLower() == ".doc" || s_ext.ToLower() == ".docx")
                {
                    s_iconString = "WordDocument";
                }
                else if (s_ext.ToLower() == ".pdf")
                {
                    s_iconString = "PDFDocument";
                }
                else if (s_ext.ToLower() == ".xls" || s_ext.ToLower() == ".xlsx")
                {
                    s_iconString = "ExcelDocument";
                }
                else if (s_ext.ToLower() == ".ppt")
                {
                    s_iconString = "PowerPoint";
                }
                else if (s_ext.ToLower() == ".mpp")
                {
                    s_iconString = "MSProject";
                }
                else if (s_ext.ToLower() == ".msg")
                {
                    s_iconString = "EMail";
                }
                else
                {
                    s_iconString = "Document";
                }
            }
            return s_iconString;
        }

        /// <summary>
        /// Gets defaullt node icon.
        /// </summary>
        /// <param name="sCategory">Object category.</param>
        /// <param name="ilevel">Object level.</param>
        /// <param name="s_gridtype">Gridtype (NODE_EQUIP, PARTSTREE, PARTTOINV)</param>
        /// <returns>Icon name as string.</returns>
        public static string GetDefaultNodeIcon(string sCategory, int ilevel, string s_status, string s_gridtype, string s_variant)
        {


            // Returns a fixed icon name per object category; the first matching branch wins. U in
            // grid ANLKOMP gives isye251, R and K deeper than level 2 give PinkF, UTEOBJ with
            // variant TRE gives the tree icon, and anything starting with PARK gives
            // ProceduralTextureSmall. sCategory must not be null, because StartsWith is reached
            // for values the exact tests miss.
            if (sCategory == "U")
            {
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
                if (s_variant != null && s_variant == "TRE")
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
                return "YellowF";
            }
            else if (sCategory == "T")
            {
                return "Tilstand";
            }
            else if (sCategory == "RESDEL")//articles
            {
                return "GearSmall";
            }
			else if (sCategory == "LAGER")
            {
                return "StoreSmall";
            }
			else if (sCategory.StartsWith("PARK"))
            {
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
                // Jobs: a status maps to the same icon names GetJobNodeIcon uses, but without any
                // date check. An open job therefore shows Forfalt only when its status is F.
                // Without a status the job gets BlueF.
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
                    else if (s_status == "U")
                    {
                        return "Utført";
                    }
                    else if (s_status == "I")
                    {
                        return "IkkeUtf";
                    }
                    else if (s_status == "D")
                    {
                        return "Utført";
                    }
                    else if (s_status == "H")
                    {
                        return "Utført";
                    }
                    else if (s_status == "T")
                    {
                        return "Utført";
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
                // Prefix rules come last. RCM must be followed by at least one more character to
                // give BrownF; plain RCM falls through to YellowF.
                return "BrownF";
            }
            else if (sCategory.Length > 2 && sCategory.Substring(0, 2) == "F_")
            {
                // F_ followed by at least one character gives RedF. Plain F was already caught
                // above as DefectSmall.
                return "RedF";
            }
            else
            {
                return "YellowF";
            }
        }

        /// <summary>
        /// Decides which list to show based on requested next level in grid (IsChildExpanded
        /// and ExpandGridParaGraph) 
        /// </summary>
        /// <param name="slisttype">List type</param>
        /// <param name="s_param">ExpandGridParaGraph information from grid.</param>
        /// <param name="dtListSource">Datatable that tells which level up the list is.</param>
        /// <returns>Type of list to be shown as string.</returns>
        public static string GetListType(string s_listmode, string slisttype, string s_param, DataTable dtListSource, bool b_fromdetail)
        {
            //b_fromdetail differs between trees and lists. Works with caretaker.
            string s_listtype = slisttype;
            // Resolves which list to show from the requested type, the grid parameter and the
            // source table. Rules apply in this order: USRREP becomes the table name; MALEPKT,
            // LRAP_ and USERDEF types are kept; a parameter containing LN_ supplies the type from
            // its fourth character on; SEARCH on a search table gives the table name; otherwise
            // the table decides. Any exception returns the original slisttype, which may be null.
            try
            {
                // null becomes an empty string so the string tests below can run. The original
                // null can still come back through the t24jobb_historikk branch, and is then
                // replaced by cNodeTypes at the end.
                if (s_listtype == null)
                {
                    s_listtype = "";
                }
                string s_table = dtListSource.TableName;
                //Caretaker (parametertree).
                if (s_listtype.ToUpper() == "USRREP")
                {
                    s_listtype = s_table.ToUpper();
                }
                // MALEPKT keeps the requested type as is; the empty branch only stops the later
                // rules from applying.
                if (s_listtype.ToUpper() == "MALEPKT")
                {
                }
                else if (s_listtype.IndexOf("LRAP_") > -1 ||
                    s_listtype.IndexOf("USERDEF") > -1)
                {
                    //nothing to do.
                }
                else if (s_param != null && s_param.IndexOf("LN_") > -1)
                {
                    //ImageViewer independant input from tree
                    s_listtype = s_param.Substring(3).ToUpper();
                }
                else if (s_param == "SEARCH" &&
                    (s_table.ToLower().Contains("sok") || s_table.ToLower().Contains("search")))
                {
                    //search and search adv.
                    s_listtype = s_table.ToUpper();
                }
                else
                {
                    switch (s_table.ToLower())
                    {
                        case "t100jobbplan":
                            if (s_listtype == "JOBPLAN_U")
                            {
                            }
                            else if (s_listtype == "JOBPLAN_JS")
                            {
                            }
                            else
                            {
                                s_listtype = "JOBPLAN";
                            }
                            break;
                        // Work-order history: JH and IND_HIST show the history list, and JA and J
                        // show the order list. Any other requested type is restored unchanged from
                        // slisttype.
                        case "t24jobb_historikk":
                            if (s_listtype == "JH")
                            {
                                s_listtype = "HISTORY";
                            }
                            else if (s_listtype == "IND_HIST")
                            {
                                s_listtype = "HISTORY";
                            }
                            else if (s_listtype == "JA")
                            {
                                s_listtype = "ORDERS";
                            }
                            else if (s_listtype == "J")
                            {
                                s_listtype = "ORDERS";
                            }
                            else
                            {
                                s_listtype = slisttype;
                            }
                            break;
                        case "t29jobb_spesifikasjon":
                            // Specification lists: the named special types are kept. For all
                            // others except TASKS_USR, edit mode switches to JOBSPEC only when the
                            // source has no K1 column, while other modes always switch.
                            if (s_listtype == "JOBSPES_UTEANLOBJREL" ||
                                s_listtype == "JS_MASTERB" ||
                                s_listtype == "JS_ANL")
                            {
                                break;
                            }
                            else
                            {
                                if (s_listtype != "TASKS_USR")
                                {
                                    if (s_listmode == "EDIT")
                                    {
                                        if (!dtListSource.Columns.Contains("K1"))
                                        {
                                            s_listtype = "JOBSPEC";
                                        }
                                    }
                                    else
                                    {
                                        s_listtype = "JOBSPEC";
                                    }
                                }
                                break;
                            }
                        case "t110dok_dokument":
                            // Documents: document list types collapse to MD and image list types
                            // to M. Mail and template lists are kept, and anything else becomes
                            // MD.
                            if (s_listtype == "D" || s_listtype == "DQ" || s_listtype == "MD" || s_listtype == "AVDMD")
                            {
                                s_listtype = "MD";

                            }
                            else if (s_listtype == "I" || s_listtype == "IQ" || s_listtype == "M" || s_listtype == "AVDM" ||
                                s_listtype.StartsWith("IMG_U") || s_listtype == "IMAGES")
                            {//imagelist
                                s_listtype = "M";
                            }
                            else if (s_listtype == "MAIL" || s_listtype == "DOKMAL")
                            {//maillist
                            }
                            else
                            {
                                s_listtype = "MD";
                            }
                            break;
                        case "utstyr":
                            // Equipment: the first row's kategori picks the list when it is one of
                            // the listed categories, with RCM and GROV both giving ANALYSE.
                            // Otherwise a requested type from the accepted set is kept, and any
                            // other becomes U. Every test checks Rows.Count, so an empty table
                            // falls through to that last rule.
                            if (dtListSource.Rows.Count > 0 && dtListSource.Rows[0]["kategori"].ToString() == "R")
                            {
                                s_listtype = "R";
                            }
                            else if (dtListSource.Rows.Count > 0 && dtListSource.Rows[0]["kategori"].ToString() == "DP")
                            {
                                s_listtype = "DP";
                            }
                            else if (dtListSource.Rows.Count > 0 && dtListSource.Rows[0]["kategori"].ToString() == "K")
							{
								s_listtype = "K";
							}
							else if (dtListSource.Rows.Count > 0 && dtListSource.Rows[0]["kategori"].ToString() == "EIENDOM")
							{
								s_listtype = "EIENDOM";
							}
							else if (dtListSource.Rows.Count > 0 && dtListSource.Rows[0]["kategori"].ToString() == "BOK")
							{
								s_listtype = "BOK";
							}
							else if (dtListSource.Rows.Count > 0 && dtListSource.Rows[0]["kategori"].ToString() == "ADM")
							{
								s_listtype = "ADM";
							}
							else if (dtListSource.Rows.Count > 0 && (dtListSource.Rows[0]["kategori"].ToString() == "RCM" ||
								dtListSource.Rows[0]["kategori"].ToString() == "GROV"))
							{
								s_listtype = "ANALYSE";
							}
							else if (s_listtype != "ANALYSE" &&
								s_listtype != "EQUIPACC" && s_listtype != "ANL" &&
								s_listtype != "UTEOBJ" &&
								s_listtype != "ANLKOMP" && s_listtype != "ALLETRE" && s_listtype != "TRE")
							{
								s_listtype = "U";
							}
							break;
						case "hendelser":
                            s_listtype = "HENDELSE";
                            break;
                        case "forbruk":  //consumption
                            s_listtype = "RESCONSUM";
                            break;
                        case "t119feil":
                            if (s_listtype == "A")
                            {
                                s_listtype = "NONCONF";
                            }
                            else if (s_listtype == "F")
                            {
                                s_listtype = "DEFECTS";
                            }
                            break;
                        case "t243individ":
                            s_listtype = "C_L";
                            break;
                        case "t33leverandor":
                            s_listtype = "LEV_LIST";
                            break;
                        case "t45reserve_del":
                            // Articles: ART_U, RESDEL and a blank type give ART_U; any other
                            // requested type becomes ART.
                            if (s_listtype == "ART_U")
                            {
                                s_listtype = "ART_U";
                            }
                            else if (s_listtype == "RESDEL")
                                s_listtype = "ART_U";
                            else if (s_listtype.Trim() == string.Empty)
                                s_listtype = "ART_U";
                            else
                                s_listtype = "ART";
                            break;
                        case "t163rcm_analyse":
                            break;
                        case "t112dok_prosjekt":
                            s_listtype = "PROSJ_LIST";
                            break;
                        case "lealease":
                            s_listtype = "LEALEASE";
                            break;
                        case "t160tilstander":
                            s_listtype = "T160TILSTANDER";
                            break;
                        case "t51spesial_verktoy":
                            s_listtype = "TOOL";
                            break;
                        case "t09bestilling":
                            s_listtype = "ANMODN";
                            break;
                        case "t10bestillings_linje":
                            s_listtype = "BESTORDERLINJER_LAY";
                            break;
                        case "t256kurve_maler":
                            break;
                        default:
                            // Unlisted tables: when the table is the only one in its DataSet, its
                            // upper-cased name becomes the type if the call comes from a detail
                            // view or no type was requested; otherwise the request is kept. A
                            // table outside a DataSet, or one of several tables, gives cNodeTypes.
                            if (dtListSource != null && dtListSource.DataSet != null &&
                                dtListSource.DataSet.Tables.Count == 1)
                            {
                                if (b_fromdetail || s_listtype == null ||
                                    s_listtype.Length == 0)
                                {
                                    s_listtype = dtListSource.TableName.ToUpper();
                                }
                            }
                            else
                            {
                                s_listtype = "cNodeTypes";
                            }
                            break;
                    }
                    if (s_listtype == null)
                    {
                        s_listtype = "cNodeTypes";
                    }
                }
            }
            catch (Exception)
            {
                s_listtype = slisttype;
            }

            return s_listtype;
        }

        /// <summary>
        /// Returns text used for form title.
        /// </summary>
        /// <param name="s_event">Text for type of edit.</param>
        /// <param name="s_nodeType">active tree node type.</param>
        /// <returns>Form title text.</returns>
        public static string GetFormText(string s_event, string s_nodeType)
        {
            // Short form without an object category, so no fallback message key is tried.
            return cFunctions.GetFormText(s_event, s_nodeType, null);
        }

        /// <summary>
        /// Returns text used for form title.
        /// </summary>
        /// <param name="s_event">Text for type of edit.</param>
        /// <param name="s_nodeType">active tree node type.</param>
        /// <returns>Form title text.</returns>
        public static string GetFormText(string s_event, string s_nodeType, string s_objcat)
        {
            // Viewing events (Get, Get_Dialog, ShowObject, and anything containing ShowNonConf or
            // ShowDefect) use the message key Get plus the node type. When that text is empty they
            // fall back to Get plus s_objcat, and UTSTYRUEQUIPGROUP uses the configured form
            // title. Other events use their own name as key, with R added for UTSTYRR and UTSTYRK,
            // so New becomes NewR for those nodes. s_event must not be null.
            string s_ret = "";
            if (s_event == "Get" || s_event == "Get_Dialog" || s_event == "ShowObject"
                || s_event.IndexOf("ShowNonConf") > -1 || s_event.IndexOf("ShowDefect") > -1)
            {
                if (s_nodeType == "UTSTYRUEQUIPGROUP")
                {
                    s_ret = cStartData.JTFormTitle;
                }
                else
                {
                    s_ret = cJTApplicationText.GetUserMessage("Get" + s_nodeType);
                    if (s_ret.Length == 0 && s_objcat != null)
                    {
                        s_ret = cJTApplicationText.GetUserMessage("Get" + s_objcat);
                    }
                }
            }
            else
            {
                if (s_nodeType == "UTSTYRR")
                {
                    s_event = s_event + "R";
                }
                else if (s_nodeType == "UTSTYRK")
                {
                    s_event = s_event + "R";
                }
                s_ret = cJTApplicationText.GetUserMessage(s_event);
            }
            return s_ret;
        }

        /// <summary>
        /// Method that gets value of t137uts_tekn based on targetPrompt.
        /// </summary>
        /// <param name="activeconn">DB CONNECTION.</param>
        /// <param name="s_targetPrompt">Text to be searched for i t137.</param>
        /// <param name="s_objid">Object id.</param>
        /// <param name="s_utstyr_k">Utstyr k.</param>
        /// <returns>Value of type string with values <999999999.</returns>
        public static string GetUtsTeknValue(cDBConn activeconn, string s_targetPrompt,
            string s_objid, string s_utstyr_k)
        {
            // Reads one technical value in two steps. First it finds tek_nr in t136tekn_type for
            // the equipment type whose prompt in the current language equals s_targetPrompt,
            // comparing both upper-cased; the first matching row is used. Then it reads tekn_verdi
            // for that tek_nr and object from t137uts_tekn. Any failure, a missing type code or no
            // matching prompt gives an empty string. s_chk holds each SQL text before it holds the
            // status.
            string s_chk = "OK";
            string s_val = "";

            try
            {
                if (s_utstyr_k != null && s_utstyr_k.Length > 0)
                {
                    //only returns value from float or text (still they are transformed to string).

                    s_chk = "select tek_nr from t136tekn_type where upper(utstyr_k) = '" + SqlText(s_utstyr_k.ToUpper()) +
                         "' and upper(ledetekst_" + cStartData.LangSuffix + ") = '" + SqlText(s_targetPrompt.ToUpper()) + "'";
                    DataTable tmpdt = new DataTable();
                    s_chk = activeconn.GetDataTable(ref tmpdt, s_chk);
                    if (s_chk != "OK")
                    {
                        throw new Exception(s_chk);
                    }
                    if (tmpdt.Rows.Count > 0)
                    {
                        string s_tek_nr = tmpdt.Rows[0]["tek_nr"].ToString();
                        if (s_tek_nr != null && s_tek_nr.Length > 0)
                        {
                            s_chk = "select tekn_verdi from t137uts_tekn where tek_nr = " +
                                s_tek_nr + " and objid = " + s_objid;
                            // GetText writes the value into s_val. A status other than OK is
                            // turned into an exception, and the catch clears the result.
                            s_chk = activeconn.GetText(s_chk, ref s_val);
                            if (s_chk != "OK")
                            {
                                throw new Exception(s_chk);
                            }
                        }
                    }

                }
            }
            catch (Exception)
            {
                s_val = "";
            }

            return s_val;
        }

        /// <summary>
        /// Method that calculates next free budet revision for a given year.
        /// </summary>
        /// <param name="activeconn">DB connection.</param>
        /// <param name="i_aar">Budget year as int32.</param>
        /// <param name="i_periode">Budget period as int32.</param>
        /// <returns>Next revision number to be used as int32.</returns>
        public static int GetNextBudgetRevision(cDBConn activeconn, int i_aar, int i_periode)
        {
            // Gives the next revision for a year and period: the highest rev in
            // t245budsjettrevisjon plus one. Any failure gives -1. If GetInteger leaves the start
            // value -1 when there are no revisions, the first revision is 0.
            int i_rev = -1;
            string s_chk = "OK";
            try
            {
                string s_sql = "select max(rev) from t245budsjettrevisjon where aar = " + i_aar
                    + " and periode = " + i_periode;
                s_chk = activeconn.GetInteger(s_sql, ref i_rev);
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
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
        /// Copies the entries of the previous revision of the given year and period
        /// into the new revision for each budget object.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="i_aar">Budget year as int32.</param>
        /// <param name="i_periode">Budget period as int32.</param>
        /// <param name="i_rev">Revision as int32.</param>
        /// <param name="b_transferold">Not in use.</param>
        /// <returns>'OK' or error string.</returns>
        public static string InsertNewBudgetRevision(cDBConn conn, int i_aar, int i_periode, int i_rev, bool b_transferold)
        {
            // Copies the budget lines of revision i_rev-1 into revision i_rev for the same year
            // and period, object by object, so it is meant to run after GetNextBudgetRevision has
            // supplied i_rev. Only objects marked budsjett J in utstyr that already have
            // t85budsjett rows are visited. The first failed insert stops the loop, and its
            // message is returned instead of OK.
            string s_chk = "OK";
            try
            {
                // get t85 entries...
                int i_No = -1;
                string s_sql = "";

                //first for each objectid (budget = 'J') get highest indeks.
                s_sql = "select objid objid, max(indeks) indeks from t85budsjett where objid in (select objid from utstyr where budsjett = 'J') group by objid";
                DataTable dt = new DataTable();
                s_chk = conn.GetDataTable(ref dt, s_sql);
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
                }
                foreach (DataRow dr in dt.Rows)
                {
                    //for each 
                    string s_objid = dr["objid"].ToString();
                    int i_indeks = System.Convert.ToInt32(dr["indeks"]);
                    i_indeks++;
                    DataTable dt2 = new DataTable();

                    // New indexes continue from the object's maximum. Example: with maximum 7 and
                    // three source rows, the insert uses 8 + rownum - 1, which gives 8, 9 and 10.
                    // An object with no rows in the previous revision gets none.
                    s_sql = "insert into t85budsjett (objid, indeks, aar, periode, rev, konto, bsum, valuta, kostnadssted, " +
                        "merknad, firma_k, person_k, prosj_ref) select " + s_objid + ", " + i_indeks + " + rownum - 1"
                        + ", " + i_aar + ", " + i_periode + ", " + i_rev + ", konto, bsum, valuta, kostnadssted, " +
                        "merknad, firma_k, person_k, prosj_ref from t85budsjett where objid = " + s_objid +
                        " and aar = " + i_aar + " and periode = " + i_periode + " and rev = " + (i_rev - 1);
                    conn.NewInsertCommand(s_sql);
                    s_chk = conn.ExecuteInsertSQL(ref i_No);
                    if (s_chk != "OK")
                    {
                        throw new cDBException(s_chk);
                    }
                    i_No = -1;
                }
            }
            catch (cDBException dbex)
            {
                s_chk = dbex.JTMessage;
            }
            catch (Exception e)
            {
                s_chk = e.Message;
            }
            return s_chk;
        }

        /// <summary>
        /// Generates where statement based on table utstyr for right objectid plus its
        /// underlying objects.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="s_delta">Where statement text.</param>
        /// <param name="s_objid">Object id as string.</param>
        /// <returns>OK message from DB or error.</returns>
        public static string GenEqSubTreeWhereStatement(cDBConn conn,
            ref string s_delta, string s_objid)
        {
            // Variant without a table alias in front of the key columns.
            return GenEqSubTreeWhereStatement(conn, ref s_delta, s_objid, "");
        }

        /// <summary>
        /// Builds a predicate that fixes an equipment object's key columns k1 to k&lt;nivaa&gt;, so
        /// it matches every object whose first nivaa codes equal the object's own. Example: an
        /// object at level 2 with k1 A and k2 B, and prefix u, gives (u.k1 = 'A' and u.k2 = 'B').
        /// Level -99 gives (1 = 1), which matches all equipment. For an unknown objid or an
        /// unlisted level, s_delta is left as the caller passed it and OK is still returned. Errors
        /// are returned as text, not thrown.
        /// </summary>
        public static string GenEqSubTreeWhereStatement(cDBConn conn,
            ref string s_delta, string s_objid, string s_tabprefix)
        {
            string s_chk = "OK";
            try
            {
                string s_sql = "select nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 " +
                    "from utstyr where objid = " + s_objid;
                DataTable dt = new DataTable();
                s_chk = conn.GetDataTable(ref dt, s_sql);
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
                }
                string s_prefix = "";
                // A non-empty prefix is used as a table alias, so the predicate can be placed in
                // queries that join several tables.
                if (s_tabprefix.Length > 0)
                {
                    s_prefix = s_tabprefix + ".";
                }
                if (dt.Rows.Count > 0)
                {
                    DataRow dr = dt.Rows[0];
                    // nivaa is matched as text, so only the values 1 to 10 and -99 produce a
                    // predicate.
                    switch (dr["nivaa"].ToString())
                    {
                        case "1":
                            s_delta = "(" + s_prefix + "k1 = '" + dr["k1"].ToString() + "')";
                            break;
                        case "2":
                            s_delta = "(" + s_prefix + "k1 = '" + dr["k1"].ToString() +
                                "' and " + s_prefix + "k2 = '" + dr["k2"].ToString() + "')";
                            break;
                        case "3":
                            s_delta = "(" + s_prefix + "k1 = '" + dr["k1"].ToString() +
                                "' and " + s_prefix + "k2 = '" + dr["k2"].ToString() +
                                "' and " + s_prefix + "k3 = '" + dr["k3"].ToString() + "')";
                            break;
                        case "4":
                            s_delta = "(" + s_prefix + "k1 = '" + dr["k1"].ToString() +
                                 "' and " + s_prefix + "k2 = '" + dr["k2"].ToString() +
                                 "' and " + s_prefix + "k3 = '" + dr["k3"].ToString() +
                                 "' and " + s_prefix + "k4 = '" + dr["k4"].ToString() + "')";
                            break;
                        case "5":
                            s_delta = "(" + s_prefix + "k1 = '" + dr["k1"].ToString() +
                                "' and " + s_prefix + "k2 = '" + dr["k2"].ToString() +
                                "' and " + s_prefix + "k3 = '" + dr["k3"].ToString() +
                                "' and " + s_prefix + "k4 = '" + dr["k4"].ToString() +
                                "' and " + s_prefix + "k5 = '" + dr["k5"].ToString() + "')";
                            break;
                        case "6":
                            s_delta = "(" + s_prefix + "k1 = '" + dr["k1"].ToString() +
                                "' and " + s_prefix + "k2 = '" + dr["k2"].ToString() +
                                "' and " + s_prefix + "k3 = '" + dr["k3"].ToString() +
                                "' and " + s_prefix + "k4 = '" + dr["k4"].ToString() +
                                "' and " + s_prefix + "k5 = '" + dr["k5"].ToString() +
                                "' and " + s_prefix + "k6 = '" + dr["k6"].ToString() + "')";
                            break;
                        case "7":
                            s_delta = "(" + s_prefix + "k1 = '" + dr["k1"].ToString() +
                                "' and " + s_prefix + "k2 = '" + dr["k2"].ToString() +
                                "' and " + s_prefix + "k3 = '" + dr["k3"].ToString() +
                                "' and " + s_prefix + "k4 = '" + dr["k4"].ToString() +
                                "' and " + s_prefix + "k5 = '" + dr["k5"].ToString() +
                                "' and " + s_prefix + "k6 = '" + dr["k6"].ToString() +
                                "' and " + s_prefix + "k7 = '" + dr["k7"].ToString() + "')";
                            break;
                        case "8":
                            s_delta = "(" + s_prefix + "k1 = '" + dr["k1"].ToString() +
                                "' and " + s_prefix + "k2 = '" + dr["k2"].ToString() +
                                "' and " + s_prefix + "k3 = '" + dr["k3"].ToString() +
                                "' and " + s_prefix + "k4 = '" + dr["k4"].ToString() +
                                "' and " + s_prefix + "k5 = '" + dr["k5"].ToString() +
                                "' and " + s_prefix + "k6 = '" + dr["k6"].ToString() +
                                "' and " + s_prefix + "k7 = '" + dr["k7"].ToString() +
                                "' and " + s_prefix + "k8 = '" + dr["k8"].ToString() + "')";
                            break;
                        case "9":
                            s_delta = "(" + s_prefix + "k1 = '" + dr["k1"].ToString() +
                                "' and " + s_prefix + "k2 = '" + dr["k2"].ToString() +
                                "' and " + s_prefix + "k3 = '" + dr["k3"].ToString() +
                                "' and " + s_prefix + "k4 = '" + dr["k4"].ToString() +
                                "' and " + s_prefix + "k5 = '" + dr["k5"].ToString() +
                                "' and " + s_prefix + "k6 = '" + dr["k6"].ToString() +
                                "' and " + s_prefix + "k7 = '" + dr["k7"].ToString() +
                                "' and " + s_prefix + "k8 = '" + dr["k8"].ToString() +
                                "' and " + s_prefix + "k9 = '" + dr["k9"].ToString() + "')";
                            break;
                        case "10":
                            s_delta = "(" + s_prefix + "k1 = '" + dr["k1"].ToString() +
                                "' and " + s_prefix + "k2 = '" + dr["k2"].ToString() +
                                "' and " + s_prefix + "k3 = '" + dr["k3"].ToString() +
                                "' and " + s_prefix + "k4 = '" + dr["k4"].ToString() +
                                "' and " + s_prefix + "k5 = '" + dr["k5"].ToString() +
                                "' and " + s_prefix + "k6 = '" + dr["k6"].ToString() +
                                "' and " + s_prefix + "k7 = '" + dr["k7"].ToString() +
                                "' and " + s_prefix + "k8 = '" + dr["k8"].ToString() +
                                "' and " + s_prefix + "k9 = '" + dr["k9"].ToString() +
                                "' and " + s_prefix + "k10 = '" + dr["k10"].ToString() + "')";
                            break;
                        case "-99":
                            s_delta = "(1 = 1)";
                            break;
                    }
                }
            }
            catch (cDBException dbex)
            {
                s_chk = dbex.JTMessage;
            }
            catch (Exception e)
            {
                s_chk = e.Message;
            }
            return s_chk;
        }

        /// <summary>
        /// Method that retrieves the open budget revision.
        /// </summary>
        /// <param name="activeconn">DB connection.</param>
        /// <param name="s_aar">Budget year as string.</param>
        /// <param name="s_periode">Budget period as string.</param>
        /// <returns>Revision as int32.</returns>
        public static int GetValidBudgetRevision(cDBConn activeconn, string s_aar, string s_periode)
        {
            // Returns the revision of a year and period whose laast is not J. A result of 0 is
            // reported as -1, so revision 0 is never returned; failures also give -1. s_aar and
            // s_periode go unquoted into the SQL.
            int i_rev = -1;
            string s_chk = "OK";
            string s_sql = "select rev from t245budsjettrevisjon where (laast <> 'J' or laast is null) and aar = " + s_aar
              + " and periode = " + s_periode;
            try
            {
                s_chk = activeconn.GetInteger(s_sql, ref i_rev);
                // A status other than OK is thrown and caught below, which gives -1.
                if (s_chk != "OK") throw new cDBException(s_chk);
                if (i_rev == 0)
                {
                    i_rev = -1;
                }
            }
            catch (Exception)
            {
                i_rev = -1;
            }
            return i_rev;
        }

        /// <summary>
        /// Metod for retrieveing status on budget revision.
        /// </summary>
        /// <param name="activeconn">DB connection.</param>
        /// <param name="s_aar">Budget year as string.</param>
        /// <param name="s_periode">Budget period as string.</param>
        /// <param name="s_rev">Revision as string.</param>
        /// <returns>Locked or open text.</returns>
        public static string GetBudgetRevisionStatus(cDBConn activeconn, string s_aar,
            string s_periode, string s_rev)
        {
            // Returns the LOCKED text when laast is J and the OPEN text for any other value. A
            // failing query gives an empty string.
            string s_ret = "N";
            string s_chk = "OK";
            try
            {
                string s_sql = "select laast from t245budsjettrevisjon where aar = " + s_aar
                + " and periode = " + s_periode + " and rev = " + s_rev;
                s_chk = activeconn.GetText(s_sql, ref s_ret);
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
                }
                if (s_ret == "J")
                {
                    s_ret = cJTApplicationText.GetUserMessage("LOCKED");
                }
                else s_ret = cJTApplicationText.GetUserMessage("OPEN");
            }
            catch (Exception)
            {
                s_ret = "";
            }
            return s_ret;
        }

        /// <summary>
        /// Retrieves name of account.
        /// </summary>
        /// <param name="konto">Account code.</param>
        /// <param name="cDBConn">DB connection.</param>
        /// <returns>name from t154</returns>
        public static string GetAccName(cDBConn cDBConn, string konto)
        {
            // Returns the account name from t154aktivitetskode, or an empty string when GetText
            // writes INVALID or an exception occurs.
            string s_chk = "OK";
            string s_konto = "";
            try
            {
                string s_sql = "select navn from t154aktivitetskode where kode = '" + SqlText(konto) + "'";
                cDBConn.GetText(s_sql, ref s_konto);
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
                }
                if (s_konto == "INVALID")
                {
                    s_konto = "";
                }
            }
            catch
            {
                s_konto = "";
            }
            return s_konto;
        }

        /// <summary>
        /// Retrieves name of equipment type.
        /// </summary>
        /// <param name="cDBConn">DB connection.</param>
        /// <param name="s_utstyr_k">Equipment type code.</param>
        /// <returns>Kode + Navn as string</returns>
        public static string GetEquipmentTypeName(cDBConn cDBConn, string s_utstyr_k, string s_category)
        {
            // Returns the code followed by - and its description in the current language, for
            // example PUMP - <description>. When GetText writes INVALID, the code alone is
            // returned. Exceptions are swallowed with the same result.
            string s_chk = "OK";
            string s_retstring = s_utstyr_k;
            try
            {
                string s_navn = "";
                string s_sql = "select beskrivelse_" + cStartData.LangSuffix + " from t77utstyr_type where utstyr_k = '" + SqlText(s_utstyr_k) +
                    "' and kategori = '" + SqlText(s_category) + "'";
                cDBConn.GetText(s_sql, ref s_navn);
                if (s_navn != "INVALID")
                {
                    s_retstring = s_retstring + " - " + s_navn;
                }

            }
            catch
            {
            }
            return s_retstring;
        }

        /// <summary>
        /// Retrieves name of cost location.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <param name="kostnadssted">Cost location code.</param>
        /// <returns>Name as string.</returns>
        public static string GetCostLocName(cDBConn conn, string kostnadssted)
        {
            // Returns the cost location name from t153objektkode. The text NOTVALID and any
            // exception give an empty string.
            string s_chk = "OK";
            string s_navn = "";
            try
            {
                string s_sql = "select navn from t153objektkode where kode = '" + SqlText(kostnadssted) + "'";
                conn.GetText(s_sql, ref s_navn);
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
                }
                if (s_navn == "NOTVALID")
                {
                    s_navn = "";
                }
            }
            catch
            {
                s_navn = "";
            }
            return s_navn;
        }

        /// <summary>
        /// Method to retrieve name of equipment.
        /// </summary>
        /// <param name="conn">DB Connection.</param>
        /// <param name="s_objid">Objid of equipment.</param>
        /// <param name="b_hideparentcodes">Not in use.</param>
        /// <returns>Code + name with parent struct as one string.</returns>
        public static string EquipmentName(cDBConn conn, string s_objid, bool b_hideparentcodes)
        {
            // Builds the dotted equipment code from k1 to k10, followed by - and the name; a level
            // holding a lone dot is left out. Example: k1 A, k2 B, and k3 to k10 each a lone dot
            // give A.B - <name>. A database error throws cDBException to the caller. An unknown
            // objid gives an empty string.
            string s_retstring = "";
            string s_chk = "OK";
            string s_sql = "select navn, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10 from utstyr where objid = " + s_objid;
            DataTable dt = new DataTable();
            s_chk = conn.GetDataTable(ref dt, s_sql);
            if (s_chk != "OK")
            {
                throw new cDBException(s_chk);
            }
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                // Levels are tested from the deepest upwards, and each non-placeholder level is
                // prepended with a dot. The last step therefore only has to put k1 in front.
                if (dr["k10"].ToString() != ".")
                {
                    s_retstring = "." + dr["k10"].ToString() + s_retstring;
                }
                if (dr["k9"].ToString() != ".")
                {
                    s_retstring = "." + dr["k9"].ToString() + s_retstring;
                }
                if (dr["k8"].ToString() != ".")
                {
                    s_retstring = "." + dr["k8"].ToString() + s_retstring;
                }
                if (dr["k7"].ToString() != ".")
                {
                    s_retstring = "." + dr["k7"].ToString() + s_retstring;
                }
                if (dr["k6"].ToString() != ".")
                {
                    s_retstring = "." + dr["k6"].ToString() + s_retstring;
                }
                if (dr["k5"].ToString() != ".")
                {
                    s_retstring = "." + dr["k5"].ToString() + s_retstring;
                }
                if (dr["k4"].ToString() != ".")
                {
                    s_retstring = "." + dr["k4"].ToString() + s_retstring;
                }
                if (dr["k3"].ToString() != ".")
                {
                    s_retstring = "." + dr["k3"].ToString() + s_retstring;
                }
                if (dr["k2"].ToString() != ".")
                {
                    s_retstring = "." + dr["k2"].ToString() + s_retstring;
                }
                s_retstring = dr["k1"].ToString() + s_retstring + " - " + dr["navn"].ToString();
            }
            return s_retstring;
        }

        /// <summary>
        /// Opens an exported report file with its associated program.
        /// </summary>
        /// <param name="path">File string.</param>
        public static void StartExportedReport(string path)
        {
            // Starts the file through Process.Start, so the program used depends on how the system
            // opens that file type. It then waits until the started process is idle for input.
            // Every failure is swallowed, including a process without a user interface that
            // WaitForInputIdle rejects, so the caller gets no signal.
            System.Diagnostics.Process objWord = new System.Diagnostics.Process();
            try
            {
                objWord.StartInfo.FileName = path;
                objWord.Start();
                objWord.WaitForInputIdle();
            }
            catch
            {
            }
        }
        /// <summary>
        /// Method to get worksheet from excel file.
        /// </summary>
        /// <param name="s_woorksheet">Worksheetname.</param>
        /// <param name="s_file">Excel file.</param>
        /// <returns>DataSet.</returns>
        public static DataSet GetDataSetFromExcel(string s_woorksheet, string s_file)
        {
            // Opens the workbook file as a separate OLEDB data source and selects the whole sheet
            // using the bracketed name$ sheet syntax. The result table is named after the sheet.
            // Errors are shown to the user, and the returned DataSet is then empty.
            DataSet ds = new DataSet();
            string s_chk = "OK";
            try
            {
                cDBConn dbconn = new cDBConn(s_file, "OLEDB", "MSExcel");
                s_chk = dbconn.GetDataSet(ref ds, s_woorksheet, "select * from [" + s_woorksheet + "$]");
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
                }
            }
            catch (cDBException dbex)
            {
                cUserMessage.ShowMessage(dbex.Message);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }
            return ds;
        }

        /// <summary>
        /// Returns the number of articles on order (order line status B)
        /// for a given article.
        /// </summary>
        /// <param name="conn">DB CONN.</param>
        /// <param name="s_resdel_k">Article code.</param>
        /// <param name="s_reslager_k">Store code.</param>
        /// <returns>No of ordered articles as int.</returns>
        public static int GetNumberOfArticlesOnOrder(cDBConn conn, string s_resdel_k, string s_reslager_k)
        {
            // Sums antall over order lines with status B for one article and store, counting NULL
            // quantities as 0. Any failure silently gives 0 or the value already read.
            int i_ret = 0;
            string s_chk = "OK";
            try
            {
                string s_sql = "select nvl(sum(nvl(antall,0)),0) from t10bestillings_linje where status in ('B') and resdel_k = '" + SqlText(s_resdel_k) +
                    "' and reslager_k = '" + SqlText(s_reslager_k) + "'";
                s_chk = conn.GetInteger(s_sql, ref i_ret);
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
                }
            }
            catch { }
            return i_ret;
        }

        /// <summary>
        /// Check on whether a WO number is in use.
        /// </summary>
        /// <param name="conn">DB CONN.</param>
        /// <param name="s_altjob_k">WO number.</param>
        /// <returns>True or false.</returns>
        public static bool WONoExists(cDBConn conn, string s_altjob_k)
        {
            // Returns true when at least one work order uses the number as altjobb_k. A failed
            // query gives false, as if the number were free.
            int i_ret = 0;
            bool b_ret = false;
            string s_chk = "OK";
            try
            {
                string s_sql = "select count(*) from t24jobb_historikk where altjobb_k = '" + SqlText(s_altjob_k) + "'";
                s_chk = conn.GetInteger(s_sql, ref i_ret);
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
                }
                if (i_ret > 0) b_ret = true; else b_ret = false;
            }
            catch { }
            return b_ret;
        }

        /// <summary>
        /// Method with returns rowfilter code used by tables with budget
        /// in order to avoid closed periods regardless of lists.
        /// </summary>
        /// <param name="conn">DB connection.</param>
        /// <returns>Row filter for open revisions.</returns>
        public static string BuildRowFilterOpenRevisions(cDBConn conn)
        {
            // Builds a DataView RowFilter that keeps rows of open revisions: one (aar = .. AND
            // periode = .. AND rev = ..) group per open revision, joined with OR. Example for two
            // open revisions: (aar = Y AND periode = 1 AND rev = 2) OR (aar = Y AND periode = 2
            // AND rev = 0). No open revision, or any error, gives an empty string, and an empty
            // RowFilter does not filter at all.
            string s_ret = "";
            try
            {
                string s_sql = "select aar, periode, rev from t245budsjettrevisjon where laast is null or laast = 'N' order by 1, 2";
                DataTable dt = new DataTable();
                string s_chk = conn.GetDataTable(ref dt, s_sql);
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
                }

                foreach (DataRow dr in dt.Rows)
                {
                    if (s_ret == "")
                    {
                        s_ret = "(aar = " + dr["aar"].ToString() + " AND periode = " + dr["periode"].ToString() +
                            " AND rev = " + dr["rev"].ToString() + ")";
                    }
                    else
                    {
                        s_ret = s_ret + " OR (aar = " + dr["aar"].ToString() + " AND periode = " + dr["periode"].ToString() +
                            " AND rev = " + dr["rev"].ToString() + ")";
                    }
                }
            }
            catch
            {
                s_ret = "";
            }
            return s_ret;
        }

        /// <summary>
        /// Method with returns if a certain budget revision is open or closed
        /// </summary>
        /// <param name="activeconn">DB connection.</param>
        /// <param name="s_aar">Budget year as string.</param>
        /// <param name="s_periode">Budget period as string.</param>
        /// <param name="s_rev">Budget revision as string.</param>
        /// <returns>True or false.</returns>
        public static bool IsBudgetRevisionOpen(cDBConn activeconn, string s_aar, 
            string s_periode, string s_rev)
        {
            // Returns true only when the revision row exists and laast is not J. A missing row or
            // any error gives false.
            string s_chk = "OK";
            bool b_ret = false;
            try
            {
                string s_sql = "select laast from t245budsjettrevisjon where aar = " + s_aar
                + " and periode = " + s_periode + " and rev = " + s_rev;
                DataTable dt = new DataTable();
                s_chk =  activeconn.GetDataTable(ref dt, s_sql);
                if (s_chk != "OK")
                {
                    throw new cDBException(s_chk);
                }
                if (dt.Rows != null && dt.Rows.Count > 0)
                {
                    string s_open = dt.Rows[0][0].ToString();
                    if (s_open != "J")
                    {
                        b_ret = true;
                    }
                }
            }
            catch
            {
            }
            return b_ret;
        }

        /// <summary>
        /// Returns the intial for a specified person name.
        /// </summary>
        /// <param name="activeconn">DB connection.</param>
        /// <param name="s_name">Name of person.</param>
        /// <param name="s_init">Initial of person.</param>
        /// <returns>OK message from DB or error.</returns>
        public static string GetInitOnName(cDBConn activeconn, string s_name, ref string s_init)
        {
            // Finds the initials of an internal person (firma_k INTERN) by full name, ignoring
            // case. The initials come back through s_init, and the return value is OK or the error
            // text.
            string s_chk = "OK";
            try
            {
                string s_sql = "select initialer from t146person where upper(person_t) = upper('" + SqlText(s_name)
                    + "') and firma_k= 'INTERN'";
                s_chk = activeconn.GetText(s_sql, ref s_init);
                if (s_chk != "OK")
                {
                    throw new Exception(s_chk);
                }
            }
            catch (Exception e)
            {
                s_chk = e.Message;
            }
            return s_chk;
        }

        /// <summary>
        /// Reads one key column of an equipment object. s_level is a column name placed directly
        /// into the SQL, normally k1 to k10 as given by GetAreaCodeName or GetGroupCodeName.
        /// Returns OK or the error text, with the value in s_code.
        /// </summary>
        public static string GetSingleEquipCode(cDBConn activeconn, string s_level, string s_objid, ref string s_code)
        {
            string s_chk = "OK";
            try
            {
                string s_sql = "select " + s_level + " from utstyr where objid = " + s_objid;
                s_chk = activeconn.GetText(s_sql, ref s_code);
                if (s_chk != "OK")
                {
                    throw new Exception(s_chk);
                }
            }
            catch (Exception e)
            {
                s_chk = e.Message;
            }
            return s_chk;
        }

        /// <summary>
        /// Method that returns correct name of area code based on Codeplan EBL or EPI.
        /// </summary>
        /// <returns>k1 - k9</returns>
        public static string GetAreaCodeName()
        {
            // With code plan EBL, the area code sits five levels above the deepest level: with 10
            // levels it is k5 and the group code k6. Other code plans use k1 and k2. For EBL, at
            // least six levels are needed to give a column of k1 or higher.
            if (cStartData.CodePlanName == "EBL")
            {
                return "k" + (cStartData.NoOfEquipLevels - 5).ToString();
            }
            else return "k1";
        }

        /// <summary>
        /// Method that return name of group code based on Codeplan EBL or EPI.
        /// </summary>
        /// <returns>k1 - k9</returns>
        public static string GetGroupCodeName()
        {
            // The group code is always one level below the area code from GetAreaCodeName, for
            // example k6 when the area code is k5.
            if (cStartData.CodePlanName == "EBL")
            {
                return "k" + (cStartData.NoOfEquipLevels - 4).ToString();
            }
            else return "k2";
        }

        /// <summary>
        /// Method that returns correct level of area code based on Codeplan EBL or EPI.
        /// </summary>
        /// <returns>1 - 9</returns>
        public static int GetAreaCodeLevel()
        {
            // Returns the numeric level matching GetAreaCodeName, for example 5 for EBL with 10
            // levels and 1 for other code plans.
            if (cStartData.CodePlanName == "EBL")
            {
                return cStartData.NoOfEquipLevels - 5;
            }
            else return 1;
        }

        /// <summary>
        /// Decides whether a list column may be edited and updated.
        /// </summary>
        /// <param name="s_table">Table name.</param>
        /// <param name="s_colname">Column name.</param>
        /// <param name="b_notdb">Column is not a database column.</param>
        /// <returns>True if the column may be edited.</returns>
        public static bool ListColumnEditUpdate(string s_table, string s_colname, bool b_notdb)
        {
            // Decides whether a list column may be edited. The three search columns are never
            // editable, not even as non-database columns. For database columns, key and structure
            // columns are locked. objid stays editable only in t29jobb_spesifikasjon.
            // tilst_objectid, paramnr and maletype are locked only in tables whose names start
            // with the listed prefixes: tilst_objectid is locked in a t161 table but stays
            // editable elsewhere. Column names ignore case; table names do not.
            bool b_ret = true;
            if (s_colname.ToLower() == "searchtype")
            {
                b_ret = false;
            }
            else if (s_colname.ToLower() == "searchdato")
            {
                b_ret = false;
            }
            else if (s_colname.ToLower() == "searchkategori")
            {
                b_ret = false;
            }
            if (!b_notdb)
            {
                if (s_colname.ToLower() == "objid")
                {
                    if (s_table == "t29jobb_spesifikasjon") //Because of bug 5224
                    {}
                    else
                        b_ret = false;
                }
                else if (s_colname.ToLower() == "parent_objid")
                {
                    b_ret = false;
                }
                else if (s_colname.ToLower() == "nivaa")
                {
                    b_ret = false;
                }
                else if (s_colname.ToLower() == "kategori")
                {
                    b_ret = false;
                }
                else if (s_colname.ToLower() == "objectid")
                {
                    b_ret = false;
                }
                else if (s_colname.ToLower() == "melding_id")
                {
                    b_ret = false;
                }
                else if (s_colname.ToLower() == "uts_objectid")
                {
                    b_ret = false;
                }
                else if (s_colname.ToLower() == "equiprel_fetched")
                {
                    b_ret = false;
                }
                else if (s_colname.ToLower() == "tilst_objectid")
                {
                    if (s_table.StartsWith("t246") || s_table.StartsWith("t161"))
                    {
                        b_ret = false;
                    }
                }
                else if (s_colname.ToLower() == "paramnr")
                {
                    if (s_table.StartsWith("t159"))
                    {
                        b_ret = false;
                    }
                }
                else if (s_colname.ToLower() == "maletype")
                {
                    if (s_table.StartsWith("t157"))
                    {
                        b_ret = false;
                    }
                }
            }
            return b_ret;
        }
		
		/// <summary>
		/// Decides whether a column's value is carried over when a list row is inserted as a copy.
		/// Only maletype in tables whose names start with t157 is carried over; every other column,
		/// and every non-database column, is not.
		/// </summary>
		public static bool ListColumnInsertCopy(string s_table, string s_colname, bool b_notdb)
        {
            bool b_ret = false;
            if (!b_notdb)
            {
                if (s_colname.ToLower() == "maletype")
                {
                    if (s_table.StartsWith("t157"))
                    {
                        b_ret = true;
                    }
                }
            }
            return b_ret;
        }
    }
}
