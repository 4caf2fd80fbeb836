/*
 * Converts between DataRow cells and objects. The SetDataCell overloads write a value into a row,
 * or DBNull when the value counts as empty for its type, so unset fields go to the database as
 * null. The ToList overloads build a new T for each row by reflection, matching property names
 * either to column names or through a property-to-column dictionary. Booleans are written as -1 or
 * "J" and read back as true from "-1", "1" or "J".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Reflection;

namespace Documents.Database
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Det er ikke en god det å håndtere default verdier for date/nullable date/integer/nullable integer.
        /// denne løsningen setter verdien som DBNull.Value for å unngå at sql server setter default verdien i alle kolonner.
        /// si f.eks. det finnes 10 felter i tabellen men vi kun vil sette verdier i 3 av dem, da kan vi bruke setDataCell extension metoder.
        /// hvis verdien for et felt ikke sats av og man vil overwrite populerte verdier med null/ tom da kan man ikke bruke setDataCell. man må bruke row[colname] = null;
        /// </summary>
        /// <param name="row"></param>
        /// <param name="fieldname"></param>
        /// <param name="value"></param>
        public static void SetDataCell(this DataRow row, string fieldname, DateTime value)
        {
            // DateTime.MinValue, the default of a DateTime, stands for no date and becomes DBNull.
            if (value != DateTime.MinValue)
                row[fieldname] = value;
            else
                row[fieldname] = DBNull.Value;
        }

        public static void SetDataCell(this DataRow row, string fieldname, DateTime? value)
        {
            // Both null and DateTime.MinValue become DBNull, matching the non-nullable overload.
            if (value.HasValue && (value != System.DateTime.MinValue))
                row[fieldname] = value;
            else
                row[fieldname] = DBNull.Value;
        }

        public static void SetDataCell(this DataRow row, string fieldname, Int32 value)
        {
            // Zero counts as unset, so this overload cannot store a real 0: SetDataCell(row, "x",
            // 0) writes DBNull, while passing (int?)0 picks the nullable overload and writes 0.
            if (value != 0)
                row[fieldname] = value;
            else
                row[fieldname] = DBNull.Value;
        }

        public static void SetDataCell(this DataRow row, string fieldname, Int32? value)
        {
            if (value.HasValue)
                row[fieldname] = value;
            else
                row[fieldname] = DBNull.Value;
        }


        public static void SetDataCell(this DataRow row, string fieldname, Decimal value)
        {
            // As with Int32, 0.0m becomes DBNull; the Decimal? overload is needed to store an
            // actual zero.
            if (value != 0.0m)
                row[fieldname] = value;
            else
                row[fieldname] = DBNull.Value;
        }

        public static void SetDataCell(this DataRow row, string fieldname, Decimal? value)
        {
            if (value.HasValue)
                row[fieldname] = value;
            else
                row[fieldname] = DBNull.Value;
        }

        public static void SetDataCell(this DataRow row, string fieldname, Object value)
        {
            // Fallback for other types, where only null becomes DBNull; a string argument binds to
            // the more specific String overload instead of this one.
            if (value != null)
                row[fieldname] = value;
            else
                row[fieldname] = DBNull.Value;
        }

        public static void SetDataCell(this DataRow row, string fieldname, String value)
        {
            // Both null and "" become DBNull, so an empty string is never written.
            if (!string.IsNullOrEmpty(value))
                row[fieldname] = value;
            else
                row[fieldname] = DBNull.Value;
        }

        public static void SetDataCell(this DataRow row, string fieldname, Boolean value)
        {
            // True is stored as -1, which the mapping reader turns back into true; false is stored
            // as DBNull rather than 0.
            if (value)
                row[fieldname] = -1;
            else
                row[fieldname] = DBNull.Value;
        }

        public static void SetDataCell(this DataRow row, string fieldname, Boolean value, Boolean istext)
        {
            if (value)
            {
                // istext picks how the column holds true: "J" for a text column, -1 otherwise.
                if (istext)
                    row[fieldname] = "J";
                else
                    row[fieldname] = -1;
            }
            else
                row[fieldname] = DBNull.Value;
        }

        public static IList<T> ToList<T>(this DataTable table) where T : new()
        {
            // The public properties of T are read once per call and reused for every row.
            IList<PropertyInfo> properties = typeof(T).GetProperties().ToList();
            IList<T> result = new List<T>();

            foreach (var row in table.Rows)
            {
                var item = CreateItemFromRow<T>((DataRow)row, properties);
                result.Add(item);
            }

            return result;
        }

        public static IList<T> ToList<T>(this DataTable table, Dictionary<string,string> mappings) where T : new()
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
        /// Same as the DataTable overload, but for an array of rows such as the result of
        /// DataTable.Select.
        /// </summary>
        public static IList<T> ToList<T>(this DataRow[] tablerows, Dictionary<string, string> mappings) where T : new()
        {
            IList<PropertyInfo> properties = typeof(T).GetProperties().ToList();
            IList<T> result = new List<T>();

            foreach (DataRow row in tablerows)
            {
                var item = CreateItemFromRow<T>(row, properties, mappings);
                result.Add(item);
            }

            return result;
        }

        /// <summary>
        /// mapper verdiene til instaansen eiendommer med samme navn som tabellen sine kollona navn
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <param name="properties"></param>
        /// <returns></returns>
        private static T CreateItemFromRow<T>(DataRow row, IList<PropertyInfo> properties) where T : new()
        {
            // Every public property of T needs a column of the same name whose value fits the
            // property type, since the DataRow indexer throws for an unknown column and SetValue
            // throws when the value, DBNull included, cannot be assigned.
            T item = new T();
            foreach (PropertyInfo property in properties)
            {
                property.SetValue(item, row[property.Name], null);
            }
            return item;
        }

        /// <summary>
        /// Mapper verdiene til instansen egenskaper med forskjellige navn til tabel kolonne navn (mapping)
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row"></param>
        /// <param name="properties"></param>
        /// <param name="mappings"></param>
        /// <returns></returns>
        private static T CreateItemFromRow<T>(DataRow row, IList<PropertyInfo> properties, Dictionary<string,string> mappings) where T : new()
        {
            T item = new T();
            foreach (PropertyInfo p in properties)
            {
                 // A property with no mapping entry, or whose cell is DBNull, is left at its
                 // default; a mapped column that is missing from the row makes the indexer throw.
                 if (mappings.ContainsKey(p.Name) && (row[mappings[p.Name]] != DBNull.Value)) 
                 {
                     // Convert.ToInt32 turns other numeric column types and numeric strings into
                     // int, throwing on overflow; the boxed int is also accepted by an int?
                     // property.
                     if ( p.PropertyType == typeof(Int32) || (p.PropertyType == typeof(Int32?)) || (p.PropertyType == typeof(int)) )
                         p.SetValue(item, Convert.ToInt32(row[mappings[p.Name]]), null);
                     else if (p.PropertyType == typeof(Double) || (p.PropertyType == typeof(Double?)))
                             p.SetValue(item, Convert.ToDouble(row[mappings[p.Name]]), null);
                     else if (p.PropertyType == typeof(Boolean) || (p.PropertyType == typeof(bool)))
                     {
                         // Matches the SetDataCell encodings: -1, 1 or "J" give true, while for
                         // example 0 or "N" give false.
                         if (row[mappings[p.Name]].ToString() == "-1" || row[mappings[p.Name]].ToString() == "1" || row[mappings[p.Name]].ToString() == "J")
                             p.SetValue(item, true, null);
                         else
                             p.SetValue(item, false, null);
                     }
                     else if (p.PropertyType == typeof(string) || (p.PropertyType == typeof(String)))
                     {
                         // Any column type fits a string property, because the cell is turned into
                         // text with ToString.
                         p.SetValue(item, row[mappings[p.Name]].ToString(), null);
                     }
                     else
                     {
                         // Values for any other property type are set as they are; a type mismatch
                         // is swallowed and leaves the property at its default.
                         try
                         {
                             p.SetValue(item, row[mappings[p.Name]], null);
                         }
                         catch
                         {
                         }
                     }
                 }
            }
            return item;
        }

    }

}
