using System;
using System.Globalization;

namespace GaldeVik
{
    /// <summary>
    /// Converts CAD handles between their numeric value and the hex text the database keeps
    /// (CAD_OBJECT_HANDLE): upper case, no leading zeros, e.g. 0x2F3A is "2F3A".
    /// </summary>
    internal static class HexConverter
    {
        public static string ToHexString(Int64 value)
        {
            return value.ToString("X", CultureInfo.InvariantCulture);
        }

        /// <summary>A null or empty text gives 0.</summary>
        public static Int64 FromHexString(string hex)
        {
            if (string.IsNullOrEmpty(hex))
                return 0;
            return Int64.Parse(hex.Trim(), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
        }
    }
}
