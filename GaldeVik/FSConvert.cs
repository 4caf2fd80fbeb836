using System;
using System.Text.RegularExpressions;
using System.Globalization;


namespace GaldeVik
{
    /// <summary>
    /// This class performs conversions between objects or strings to other types. Defined
    /// functions act similarly to the built in methods of the Convert class but do not
    /// ignore empty strings, errorneously return incorrect values absent inputs or handle
    /// null/DBNull values safely.
    /// </summary>
    public class FSConvert
    {
        /// <summary>
        /// Performs a nullable conversion from an object to a three state Boolean value.
        /// Empty strings and nulls return null otherwise running the Boolean conversion
        /// </summary>
        /// <param name="val">Object to convert to a three state type</param>
        /// <returns>Three state Boolean value</returns>
        public static FSTriStateFlag ToTriState(object val)
        {
            // Null, DBNull and anything whose string form is empty all map to Indefinite; every
            // other value goes through ToBoolean.
            if ((val == null) || (val == DBNull.Value) || (val.ToString() == string.Empty))
            {
                return FSTriStateFlagValue.Indefinite;
            }
            return new FSTriStateFlag( ToBoolean(val) );
        }

        /// <summary>
        /// Converts an object to a Boolean value. Unlike the builtin Convert.ToBoolean,
        /// this function handles numeric strings without exceptions and null or DBNull
        /// values safely
        /// </summary>
        /// <param name="val">Object to convert</param>
        /// <returns>Boolean value</returns>
        public static bool ToBoolean(object val)
        {
            // Null, DBNull and the empty string give false rather than throwing.
            if (val == null) return false;
            if (val == DBNull.Value) return false;
            if (val.GetType().Equals(typeof(string)))
            {
                string s = (string) val;
                if (s == string.Empty) return false;
                // IsMatch looks for a run of digits anywhere in the string, not for a whole-string
                // match. So "12abc" passes the test and then makes Convert.ToInt32 throw.
                if (IsNumeric(s))
                {
                    // Any nonzero integer is true, so "0" gives false and "-5" gives true.
                    return Convert.ToInt32(val) != 0;
                }
                // Text that is not numeric must parse as "True" or "False" in any case; anything
                // else throws FormatException.
                return Convert.ToBoolean(s);
            }
            return Convert.ToBoolean(val);
        }

        /// <summary>
        /// Determines if a string is numeric in the sense that FSConvert.ToInt can
        /// convert it without exception
        /// </summary>
        /// <param name="numeric">Numeric string</param>
        /// <returns>True if the string is a valid numeric string</returns>
        public static bool IsNumeric(string numeric)
        {
            // The regex is ThreadStatic, so each thread builds its own copy on first use.
            if (isNumericExpression == null)
            {
                isNumericExpression = new Regex(@"(\+|-)?[0-9]+", RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);
            }
            return isNumericExpression.IsMatch(numeric);
        }

        /// <summary>
        /// Converts an object to an integer value. Unlike the builtin Convert.ToInt,
        /// this function returns a 0 or $FFFFFFFF (-1) Int when a Boolean is passed as the argument and
        /// handles nulls and DBNull values safely.
        /// </summary>
        /// <param name="val">Object to convert</param>
        /// <returns></returns>
        public static int ToInt(object val)
        {
            if (val == null) return 0;
            if (val == DBNull.Value) return 0;
            // True maps to -1, the all-bits-set value, and false maps to 0.
            if (val is bool)
            {
                if (!(bool) val) return 0;
                return -1;
            }
            return Convert.ToInt32(val);
        }

        /// <summary>
        /// Converts an object to an empty string by default or the string value of the object
        /// passed as an argument. This function handles null/DBNull objects safely
        /// </summary>
        /// <param name="val">Object to convert</param>
        /// <returns>string value</returns>
        public static string ToString(object val)
        {
            if (val == null) return string.Empty;
            if (val == DBNull.Value) return string.Empty;
            return Convert.ToString(val);
        }

        /// <summary>
        /// Converts a double precision number to a culture invariant string representation
        /// </summary>
        /// <param name="number">Numeric value</param>
        /// <returns>String</returns>
        public static string ToInvariantNumberString(double number)
        {
            return number.ToString(CultureInfo.InvariantCulture.NumberFormat);
        }

        /// <summary>
        /// Converts an object to a date time value. Unlike the builtin Convert.ToDateTime,
        /// this function returns a DateTime.MinValue value safely when the object is a 
        /// null or DBNull.
        /// </summary>
        /// <param name="val">Value to convert</param>
        /// <returns>DateTime</returns>
        public static DateTime ToDateTime(object val)
        {
            // DateTime.MinValue stands for a missing value, so callers test against it rather than
            // null.
            if (val == null) return DateTime.MinValue;
            if (val == DBNull.Value) return DateTime.MinValue;
            return Convert.ToDateTime(val);
        }

        /// <summary>
        /// Returns an array of strings containing the names of the variables contained in
        /// a dynamic string. The expression is denoted by encasing variable names in {}.
        /// </summary>
        /// <param name="variableExpression">
        /// String expression containing variables encased in {} characters to denote their
        /// beginning and end.
        /// </param>
        /// <returns>Array of variable names</returns>
        public static string[] ToVariableNameArray(string variableExpression)
        {
            // Returns null when the text has no opening brace.
            string[] vars = null;
            int varCount = 0;
            int n = variableExpression.IndexOf('{');
            int len = variableExpression.Length;

            // The array is sized by the number of '{' characters. Matches need at least one
            // character before a closing '}', so "{}" or an unclosed "{" leave null slots at the
            // end. The count can never be lower than the number of matches.
            while ((n >= 0) && (n < len))
            {
                ++varCount;
                n = variableExpression.IndexOf('{', n + 1);
            }
            if (varCount > 0)
            {
                vars = new string[varCount];
                int i = 0;
                foreach (Match m in ParseVariablesExpression.Matches(variableExpression))
                {
                    // Trim removes every leading and trailing brace character from the match, so
                    // "{name}" becomes "name".
                    vars[i] = m.Value.Trim(new char[] {'{', '}'});
                    ++i;
                }
            }
            return vars;
        }

        /// <summary>
        /// Each {name} token is passed to the evaluator, which supplies the replacement text.
        /// </summary>
        public static string FormatExpression(string expression, MatchEvaluator evaluator)
        {
            return ParseVariablesExpression.Replace(expression, evaluator);
        }

        #region Private Properties
        /// <summary>
        /// Regular expression that recognizes a valid numeric string
        /// </summary>
        [ThreadStatic]
        private static Regex isNumericExpression;

        /// <summary>
        /// Regular expression that recognizes variables denoted by a beginning and ending {} character
        /// </summary>
        private static Regex ParseVariablesExpression
        {
            get
            {
                if (parseVariablesExpression == null)
                {
                    // The pattern matches a '{', one or more characters other than '}', and then
                    // '}'. Nesting is not supported, so "{a{b}" matches as a whole.
                    parseVariablesExpression = new Regex(@"\{[^\}]+}", RegexOptions.IgnoreCase | RegexOptions.ExplicitCapture | RegexOptions.Compiled);
                }
                return parseVariablesExpression;
            }
        }
        [ThreadStatic]
        private static Regex parseVariablesExpression;

        #endregion
    }
}
