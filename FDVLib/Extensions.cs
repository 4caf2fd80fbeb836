/*
 * Helper methods for strings: parsing a double whatever the decimal separator, and turning empty
 * strings into null or a default value.
 */
using System;
using System.Globalization;

namespace FDVLib
{
    public static class Extensions
    {
        public static double ConvertStringIndependentlyToDouble(this string valueString)
        {
            // A comma is treated as the decimal point, so "3,5" and "3.5" both give 3.5; "1,234.5"
            // becomes "1.234.5" and throws a FormatException.
            return double.Parse(valueString.Replace(',', '.'), CultureInfo.InvariantCulture);
        }

        public static string NullIfEmpty(this string str)
        {
            return string.IsNullOrEmpty(str) ? null : str;
        }

        public static string NullOrEmptyDefaultString(this string str, string defstr)
        {
            return string.IsNullOrEmpty(str) ? defstr : str;
        }

        public static string NullIfEmptyOrWhiteSpace(this string str)
        {
            return string.IsNullOrWhiteSpace(str) ? null : str;
        }
    }
}
