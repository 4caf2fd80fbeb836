/*
 * Turns DataTable rows, or an array of rows, into a list of new T objects by reading T's public
 * properties once and filling a fresh instance for each row. Without mappings, each property reads
 * the column of the same name unchanged. With mappings, each property reads the column named in
 * the dictionary and the value is converted by the property's type. Unmapped properties and DBNull
 * cells keep the instance's default value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace RaldaFen.ExtensionMethods
{
    public static class DataTableExtensions
    {
        /// <summary>
        /// Every public property of T needs a column of the same name; a missing column makes the
        /// row indexer throw, and SetValue throws on a DBNull cell or a value of the wrong type.
        /// </summary>
        public static IList<T> ToList<T>(this DataTable table) where T : new()
        {
            IList<PropertyInfo> properties =
                typeof (T).GetProperties().ToList();
            IList<T> result = new List<T>();

            foreach (var row in table.Rows)
            {
                var item = CreateItemFromRow<T>((DataRow) row, properties);
                result.Add(item);
            }

            return result;
        }

        public static IList<T> ToList<T>(this DataTable table,Dictionary<string,string> mappings) where T : new()
        {
            IList<PropertyInfo> properties =
                typeof(T).GetProperties().ToList();
            IList<T> result = new List<T>();

            foreach (var row in table.Rows)
            {
                var item = CreateItemFromRow<T>((DataRow)row, properties,mappings);
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// Works like the mapped DataTable form, but on rows already selected, for example by
        /// DataTable.Select.
        /// </summary>
        public static IList<T> ToList<T>(this DataRow[] tablerows, Dictionary<string, string> mappings) where T : new()
        {
            IList<PropertyInfo> properties =
                typeof(T).GetProperties().ToList();
            IList<T> result = new List<T>();

            foreach (var row in tablerows)
            {
                var item = CreateItemFromRow<T>((DataRow)row, properties, mappings);
                result.Add(item);
            }

            return result;
        }

        private static T CreateItemFromRow<T>(DataRow row,
                  IList<PropertyInfo> properties) where T : new()
        {
            T item = new T();
            foreach (var property in properties)
            {
                property.SetValue(item, row[property.Name], null);
            }
            return item;
        }

        private static T CreateItemFromRow<T>(DataRow row,
          IList<PropertyInfo> properties, Dictionary<string, string> mappings) where T : new()
        {
            T item = new T();
            foreach (var property in properties)
            {
                // The key is the property name and the value is the column name; a key whose
                // column isn't in the table makes the row indexer throw an ArgumentException.
                if (mappings.ContainsKey(property.Name) && row[mappings[property.Name]] != DBNull.Value )
                {
                    if (property.PropertyType == typeof(int) || property.PropertyType == typeof(int?) || property.PropertyType == typeof(int) )
                    {
                        property.SetValue(item, Convert.ToInt32(row[mappings[property.Name]]), null);
                    }
                    else if (property.PropertyType == typeof(Double) || property.PropertyType == typeof(Double?))
                    {
                        property.SetValue(item, Convert.ToDouble(row[mappings[property.Name]]), null);
                    }
                    else if (property.PropertyType == typeof(Decimal) || property.PropertyType == typeof(Decimal?))
                    {
                        property.SetValue(item, Convert.ToDecimal(row[mappings[property.Name]]), null);
                    }
                    else if (property.PropertyType == typeof(Boolean) || property.PropertyType == typeof(bool) )
                    {
                        // These are the markers SetDataCell writes for true; any other text, such
                        // as "0" or "N", gives false.
                        if (row[mappings[property.Name]].ToString()== "-1" || row[mappings[property.Name]].ToString() == "J")
                        { property.SetValue(item, true, null); }
                        else
                        { property.SetValue(item, false, null); }
                    }
                    else if (property.PropertyType == typeof(String) || property.PropertyType == typeof(string))
                    {
                        property.SetValue(item, row[mappings[property.Name]].ToString(), null);
                    }
                    else if (property.PropertyType == typeof(DateTime) || property.PropertyType == typeof(DateTime?) )
                    {
                        // A cell whose text is empty leaves the DateTime property untouched,
                        // because Convert.ToDateTime would throw on it.
                        if (row[mappings[property.Name]].ToString().Length > 0)
                        {
                            property.SetValue(item, Convert.ToDateTime(row[mappings[property.Name]]), null);
                        }
                    }
                    else 
                    {
                        // Any other property type takes the raw cell value. If that assignment
                        // fails, the property name and type, the column name and the cell's type
                        // and text are shown to the user. The property then keeps its default and
                        // the row is still returned.
                        try
                        {
                            property.SetValue(item, row[mappings[property.Name]], null);
                        }
                        catch
                        { FDVUserMessage.cUserMessage.ShowMessage(property.Name+" - "+property.PropertyType.ToString()+" - "+mappings[property.Name].ToString()+" - "+row[mappings[property.Name]].GetType().ToString()+" - "+row[mappings[property.Name]].ToString()); }
                        
                    }
                }
                    
            }
            return item;
        }
    }
}
