/*
 * Writes typed values into DataRow cells and stores DBNull instead of a value that counts as empty
 * for its type: DateTime.MinValue, null, an empty string, false, and zero for the non-nullable int
 * and decimal overloads. A true boolean is stored as -1, or as "J" in the text form, and these are
 * the two markers the mapped ToList reads back as true.
 */
using System;
using System.Data;

namespace RaldaFen.ExtensionMethods
{
    public static class DataRowExtensions
    {
        public static void SetDataCell(this DataRow row, string fieldname, DateTime value)
        {
            if (value != DateTime.MinValue)
            { row[fieldname] = value; }
            else
            { row[fieldname] = DBNull.Value; }
        }
        public static void SetDataCell(this DataRow row, string fieldname, DateTime? value)
        {
            if (value.HasValue && value != DateTime.MinValue)
            { row[fieldname] = value; }
            else
            { row[fieldname] = DBNull.Value; }
        }
        public static void SetDataCell(this DataRow row, string fieldname, int value)
        {
            // Zero counts as missing here, so a real 0 written through this overload ends up as
            // DBNull, while the int? overload keeps 0 as a value.
            if (value != default(int))
            { row[fieldname] = value; }
            else
            { row[fieldname] = DBNull.Value; }
        }
        public static void SetDataCell(this DataRow row, string fieldname, int? value)
        {
            if (value.HasValue)
            { row[fieldname] = value; }
            else
            { row[fieldname] = DBNull.Value; }
        }

        public static void SetDataCell(this DataRow row, string fieldname, decimal value)
        {
            if (value != default(decimal))
            { row[fieldname] = value; }
            else
            { row[fieldname] = DBNull.Value; }
        }
        public static void SetDataCell(this DataRow row, string fieldname, decimal? value)
        {
            if (value.HasValue)
            { row[fieldname] = value; }
            else
            { row[fieldname] = DBNull.Value; }
        }
        public static void SetDataCell(this DataRow row, string fieldname, object value)
        {
            if (value != null)
            { row[fieldname] = value; }
            else
            { row[fieldname] = DBNull.Value; }
        }
        public static void SetDataCell(this DataRow row, string fieldname, string value)
        {
            // An empty string is stored as DBNull, so empty text and missing text can't be told
            // apart afterwards.
            if (!string.IsNullOrEmpty(value))
            { row[fieldname] = value; }
            else
            { row[fieldname] = DBNull.Value; }
        }

        public static void SetDataCell(this DataRow row, string fieldname, bool value)
        {
            // False is never written as a value: a false flag leaves the cell DBNull, and the
            // mapped ToList skips DBNull cells, so the property keeps its default of false.
            if (value)
            { row[fieldname] = -1; }
            else
            { row[fieldname] = DBNull.Value; }
        }
        public static void SetDataCell(this DataRow row, string fieldname, bool value, bool istext)
        {
            if (value)
            {
                if (istext)
                    row[fieldname] = "J";
                else
                    row[fieldname] = -1;
            }
            else
            { row[fieldname] = DBNull.Value; }
        }
    }
}
