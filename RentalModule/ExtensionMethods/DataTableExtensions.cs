/*
 * Builds typed lists from data rows by passing each call to the QuadaNix helper of the same name.
 * Each ToList overload copies the helper's sequence into a new List<T>, while ToObject hands back
 * the helper's single object unchanged.
 */
using System.Collections.Generic;
using System.Data;

namespace RentalModule.ExtensionMethods
{
    /// <summary>
    /// Objects built from table rows by reflection over the public properties of T; the same rules
    /// as QuadaNix.PeriodicTask.ExtensionMethods.DataTableExtensions, which does the work.
    /// </summary>
    public static class DataTableExtensions
    {
        public static List<T> ToList<T>(this DataTable table) where T : new()
        {
            // The new List<T> is built here, so the caller owns a list of its own whatever
            // collection type the helper returns.
            return new List<T>(QuadaNix.PeriodicTask.ExtensionMethods.DataTableExtensions.ToList<T>(table));
        }

        public static List<T> ToList<T>(this DataTable table, Dictionary<string, string> mappings) where T : new()
        {
            return new List<T>(QuadaNix.PeriodicTask.ExtensionMethods.DataTableExtensions.ToList<T>(table, mappings));
        }

        public static List<T> ToList<T>(this DataRow[] tablerows, Dictionary<string, string> mappings) where T : new()
        {
            return new List<T>(QuadaNix.PeriodicTask.ExtensionMethods.DataTableExtensions.ToList<T>(tablerows, mappings));
        }

        public static T ToObject<T>(this DataRow tablerow, Dictionary<string, string> mappings) where T : new()
        {
            // No list is involved for one row, so no copy is made.
            return QuadaNix.PeriodicTask.ExtensionMethods.DataTableExtensions.ToObject<T>(tablerow, mappings);
        }
    }
}
