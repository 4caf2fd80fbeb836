/*
 * Copies values between ADO.NET DataRows and plain objects in both directions. SetDataCellNew
 * writes one cell. It stores booleans as 1 or 0 and null as DBNull.Value. The ToList and ToObject
 * overloads read rows into new T instances by reflection over T's public properties, and each
 * overload hands every row to one of the two CreateItemFromRow helpers. The plain helper matches
 * columns by property name and assigns raw cell values. The mapped helper finds the column through
 * a dictionary from property name to column name and converts int, double, bool and string values.
 * The property list is read once per call and reused for every row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace FDVSQL.Facilitties
{
    public static class DataRowExtensions
    {
        public static void SetDataCellNew(this DataRow row, string fieldname, object value)
        {
            // A nullable bool that holds a value is boxed as a plain bool, so it also takes this
            // path: true is stored as 1 and false as 0.
            if (value != null && value.GetType() == typeof(bool))
            {
                if ((bool)value)
                    row[fieldname] = 1;
                else
                    row[fieldname] = 0;
                return;
            }
            if (value != null)
            {
                row[fieldname] = value;
                return;
            }
            row[fieldname] = DBNull.Value;
        }
    }

    public static class DataTableExtensions
    {
        /// <summary>
        /// Every public property of T needs a column of exactly the same name, because the row is
        /// indexed by property.Name. Cell values are assigned as they are, with no conversion.
        /// </summary>
        public static IList<T> ToList<T>(this DataTable table) where T : new()
        {
            IList<PropertyInfo> properties = typeof(T).GetProperties().ToList();
            IList<T> result = new List<T>();

            foreach (var row in table.Rows)
            {
                var item = CreateItemFromRow<T>((DataRow)row, properties);
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Keys in mappings are property names and values are column names. A property with no key
        /// keeps the value that new T() gave it.
        /// </summary>
        public static IList<T> ToList<T>(this DataTable table, Dictionary<string, string> mappings) where T : new()
        {
            IList<PropertyInfo> properties = typeof(T).GetProperties().ToList();
            IList<T> result = new List<T>();

            foreach (var row in table.Rows)
            {
                var item = CreateItemFromRow<T>((DataRow)row, properties, mappings);
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Works like the mapped DataTable overload but takes an array of rows, such as the result
        /// of DataTable.Select. An empty array gives an empty list.
        /// </summary>
        public static IList<T> ToList<T>(this DataRow[] tablerows, Dictionary<string, string> mappings) where T : new()
        {
            IList<PropertyInfo> properties = typeof(T).GetProperties().ToList();
            IList<T> result = new List<T>();

            foreach (var row in tablerows)
            {
                var item = CreateItemFromRow<T>((DataRow)row, properties, mappings);
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Maps a single row. It reads T's properties on every call, so looping over this per row
        /// repeats the reflection that the list overloads do only once.
        /// </summary>
        public static T ToObject<T>(this DataRow tablerow, Dictionary<string, string> mappings) where T : new()
        {
            IList<PropertyInfo> properties = typeof(T).GetProperties().ToList();

            var item = CreateItemFromRow<T>((DataRow)tablerow, properties, mappings);

            return item;

        }

        private static T CreateItemFromRow<T>(DataRow row, IList<PropertyInfo> properties) where T : new()
        {
            T item = new T();
            foreach (var property in properties)
            {
                property.SetValue(item, row[property.Name], null);
            }

            return item;
        }
        private static T CreateItemFromRow<T>(DataRow row, IList<PropertyInfo> properties, Dictionary<string, string> mappings) where T : new()
        {
            T item = new T();
            foreach (var property in properties)
            {
                // A property is written only when it has a mapping and its cell is not DBNull.
                // Otherwise it keeps its default, for example null for a string or 0 for an int.
                // The mapped column must exist, because the row indexer is evaluated before any
                // conversion.
                if ((mappings.ContainsKey(property.Name)) && (row[mappings[property.Name]] != DBNull.Value))
                {
                    // Conversion is chosen by property type. For an int, a double cell of 12.6
                    // goes through Convert.ToInt32 and becomes 13, and a string cell "5" becomes
                    // 5. For a bool, the cell's text "-1", "1" or "J" gives true, and any other
                    // text, such as "0" or "N", gives false. A string gets the cell's ToString().
                    if ((property.PropertyType == typeof(int)) || (property.PropertyType == typeof(int?)) || (property.PropertyType == typeof(int)))
                        property.SetValue(item, Convert.ToInt32(row[mappings[property.Name]]), null);
                    else if ((property.PropertyType == typeof(double)) || (property.PropertyType == typeof(double?)))
                        property.SetValue(item, Convert.ToDouble(row[mappings[property.Name]]), null);
                    else if ((property.PropertyType == typeof(bool)) || (property.PropertyType == typeof(bool?)))
                        if ((row[mappings[property.Name]].ToString() == "-1") || (row[mappings[property.Name]].ToString() == "1") || (row[mappings[property.Name]].ToString() == "J"))
                        property.SetValue(item, true, null);
                        else
                            property.SetValue(item, false, null);
                    else if ((property.PropertyType == typeof(string)) || (property.PropertyType == typeof(string)))
                        property.SetValue(item, row[mappings[property.Name]].ToString(), null);
                    else
                        try
                        {
                            // Every other property type gets the raw cell value. If SetValue
                            // throws, for example because the types do not match, the empty catch
                            // swallows the exception and the property keeps its default.
                            property.SetValue(item, row[mappings[property.Name]], null);
                        }
                        catch { }
                }
            }


            return item;

        }
    }
}
