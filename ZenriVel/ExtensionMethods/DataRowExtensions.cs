/*
 * Ten DataRow extension overloads, each passing its row, field name and value unchanged to the
 * RaldaFen overload called with the same arguments.
 */
using System;
using System.Data;

namespace ZenriVel.ExtensionMethods
{
    /// <summary>
    /// The row setters of this version of the rental code: the same as RaldaFen's (empty values are
    /// stored as DBNull), so they hand over to those.
    /// </summary>
    public static class DataRowExtensions
    {
        /// <summary>
        /// The target is named in full; written as row.SetDataCell, lookup would find this class
        /// first, since its namespace encloses the call, and the method would call itself.
        /// </summary>
        public static void SetDataCell(this DataRow row, string fieldname, DateTime value) { RaldaFen.ExtensionMethods.DataRowExtensions.SetDataCell(row, fieldname, value); }
        public static void SetDataCell(this DataRow row, string fieldname, DateTime? value) { RaldaFen.ExtensionMethods.DataRowExtensions.SetDataCell(row, fieldname, value); }
        public static void SetDataCell(this DataRow row, string fieldname, int value) { RaldaFen.ExtensionMethods.DataRowExtensions.SetDataCell(row, fieldname, value); }
        public static void SetDataCell(this DataRow row, string fieldname, int? value) { RaldaFen.ExtensionMethods.DataRowExtensions.SetDataCell(row, fieldname, value); }
        /// <summary>
        /// A long value lands here, as its implicit conversion to decimal beats decimal? and
        /// object; float and double have none and go to the object overload.
        /// </summary>
        public static void SetDataCell(this DataRow row, string fieldname, decimal value) { RaldaFen.ExtensionMethods.DataRowExtensions.SetDataCell(row, fieldname, value); }
        public static void SetDataCell(this DataRow row, string fieldname, decimal? value) { RaldaFen.ExtensionMethods.DataRowExtensions.SetDataCell(row, fieldname, value); }
        public static void SetDataCell(this DataRow row, string fieldname, object value) { RaldaFen.ExtensionMethods.DataRowExtensions.SetDataCell(row, fieldname, value); }
        /// <summary>
        /// A bare null is ambiguous between string and the nullable overloads, so callers must cast
        /// it, as in (string)null.
        /// </summary>
        public static void SetDataCell(this DataRow row, string fieldname, string value) { RaldaFen.ExtensionMethods.DataRowExtensions.SetDataCell(row, fieldname, value); }
        public static void SetDataCell(this DataRow row, string fieldname, bool value) { RaldaFen.ExtensionMethods.DataRowExtensions.SetDataCell(row, fieldname, value); }
        public static void SetDataCell(this DataRow row, string fieldname, bool value, bool istext) { RaldaFen.ExtensionMethods.DataRowExtensions.SetDataCell(row, fieldname, value, istext); }
    }
}
