/*
 * Turns DataTable rows or DataRow arrays into objects of type T, one new T per row, by reflection
 * over T's public properties. The unmapped overload reads the column with the same name as each
 * property and assigns the raw cell value. The mapped overloads find the column name in a
 * dictionary keyed by property name. They skip properties that are not in the dictionary and cells
 * that hold DBNull, convert the value to int, double, bool or string by property type, and assign
 * raw values for other types, ignoring failures.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace QuadaNix.PeriodicTask.ExtensionMethods
{
    public static class DataTableExtensions
    {

        public static IList<T> ToList<T>(this DataTable table) where T : new()
        {
            // The property list is read once per call and reused for every row.
            IList<PropertyInfo> properties = typeof(T).GetProperties().ToList();
            IList<T> result = new List<T>();

            foreach (var row in table.Rows)
            {
                var item = CreateItemFromRow<T>((DataRow)row, properties);
                result.Add(item);
            }

            return result;
        }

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
        /// Works the same as the table version but on a chosen set of rows, such as the result of
        /// DataTable.Select.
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
        /// Converts a single row into one T with the same mapping rules.
        /// </summary>
        public static T ToObject<T>(this DataRow tablerow, Dictionary<string, string> mappings) where T: new()
        {
            IList<PropertyInfo> properties = typeof(T).GetProperties().ToList();

            var item = CreateItemFromRow<T>(tablerow, properties, mappings);
            
            return item;
        }

        private static T CreateItemFromRow<T>(DataRow row, IList<PropertyInfo> properties) where T : new()
        {
            T item = new T();
            foreach (var property in properties)
            {
                // Every property needs a column with the same name and a value its type can take;
                // a missing column, or a DBNull cell for a string property, makes this throw.
                property.SetValue(item, row[property.Name], null);
            }
            return item;
        }

        private static T CreateItemFromRow<T>(DataRow row, IList<PropertyInfo> properties, Dictionary<string,string> mappings) where T : new()
        {
            T item = new T();
            foreach (var property in properties)
            {
                // Properties that are not in the mappings keep whatever value new T() gave them.
                if (mappings.ContainsKey(property.Name))
                {
                    // DBNull cells are skipped, so for example a nullable int stays null. A mapped
                    // column that is missing from the row still throws from the DataRow indexer.
                    if (row[mappings[property.Name]] != System.DBNull.Value) { 
                        // Convert.ToInt32 accepts numeric and numeric-string cells; a decimal 3.6
                        // becomes 4.
                        if (property.PropertyType == typeof(Int32) || property.PropertyType == typeof(Int32?) || property.PropertyType == typeof(int))
                            property.SetValue(item, Convert.ToInt32(row[mappings[property.Name]]), null);
                        else if (property.PropertyType == typeof(double) || property.PropertyType == typeof(double?))
                            property.SetValue(item, Convert.ToDouble(row[mappings[property.Name]]), null);
                        else if (property.PropertyType == typeof(bool) || property.PropertyType == typeof(bool?))
                        {
                            // Only "-1" and "J" count as true; any other value, such as "N", "0"
                            // or even "1", becomes false.
                            if (row[mappings[property.Name]].ToString() == "-1" || row[mappings[property.Name]].ToString() == "J")
                            {
                                property.SetValue(item, true, null);
                            }
                            else
                            {
                                property.SetValue(item, false, null);
                            }
                        }
                        else if (property.PropertyType == typeof(string) || property.PropertyType == typeof(string))
                            property.SetValue(item, row[mappings[property.Name]].ToString(), null);
                        else {
                            // Other property types, such as DateTime or decimal, get the raw cell
                            // value. If the types don't match, SetValue throws, the empty catch
                            // swallows it, and the property keeps its default.
                            try
                            {
                                property.SetValue(item, row[mappings[property.Name]], null);
                            }
                            catch {
                            }
                        }
                    }
                }
            }
            return item;
        }
    }
}
