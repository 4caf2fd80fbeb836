/*
 * Extension methods that write a value into a DataRow cell, storing DBNull for values each
 * overload treats as empty. What counts as empty depends on the overload: DateTime.MinValue, 0 for
 * non-nullable int and decimal, null for nullables, null or "" for string, and false for bool. A
 * true bool is stored as "J" in string columns and -1 otherwise. The overload is chosen by
 * compile-time type, so an int 0 becomes DBNull while an int? holding 0 is stored as 0.
 */
using System;
using System.Data;

namespace QuadaNix.PeriodicTask.ExtensionMethods
{
    public static class DataRowExtensions
    {
        public static void SetDataCell(this DataRow row, string fieldname, DateTime value)
        {
            // MinValue acts as the "no date" marker, so default(DateTime) is written as NULL.
            if(value != DateTime.MinValue)
            {
                row[fieldname] = value;
            } else
            {
                row[fieldname] = DBNull.Value;
            }
        }

        public static void SetDataCell(this DataRow row, string fieldname, DateTime? value)
        {
            // Both null and a nullable holding MinValue become DBNull.
            if(value != null && value != DateTime.MinValue)
            {
                row[fieldname] = value;
            } else { 
            row[fieldname] = DBNull.Value;
            }
        }

        public static void SetDataCell(this DataRow row, string fieldname, int value)
        {
            // This overload cannot store a real 0; pass an int? to keep it.
            if (value != 0)
            {
                row[fieldname] = value;
            }
            else
            {
                row[fieldname] = DBNull.Value;
            }
        }

        public static void SetDataCell(this DataRow row, string fieldname, int? value)
        {
            // Unlike the int overload, 0 is written as 0 here; only null becomes DBNull.
            if (value != null)
            {
                row[fieldname] = value;
            }
            else
            {
                row[fieldname] = DBNull.Value;
            }
        }

        public static void SetDataCell(this DataRow row, string fieldname, decimal value)
        {
            // As with int, a decimal 0 becomes DBNull; the decimal? overload keeps it.
            if (value != 0)
            {
                row[fieldname] = value;
            }
            else
            {
                row[fieldname] = DBNull.Value;
            }
        }

        public static void SetDataCell(this DataRow row, string fieldname, decimal? value)
        {
            if (value != null)
            {
                row[fieldname] = value;
            }
            else
            {
                row[fieldname] = DBNull.Value;
            }
        }

        public static void SetDataCell(this DataRow row, string fieldname, object value)
        {
            // The bool check happens at run time on the boxed value, so a bool passed as object
            // gets the same "J"/-1/NULL handling as the bool overload.
            if (value != null && value.GetType() == typeof(bool))
            {
                if ((bool)value)
                {
                    // The column's data type decides the encoding: "J" for text columns, -1 for
                    // all others.
                    if (row.Table.Columns[fieldname].DataType == typeof(string))
                    {
                        row[fieldname] = "J";
                    }
                    else
                    {
                        row[fieldname] = -1;
                    }                    
                }
                else
                {
                    // A false value is written as NULL, not as "N" or 0.
                    row[fieldname] = DBNull.Value;
                }
            } else if (value != null)
            {
                row[fieldname] = value;
            }
            else
            {
                row[fieldname] = DBNull.Value;
            }
        }

        public static void SetDataCell(this DataRow row, string fieldname, string value)
        {
            // An empty string is treated like null and stored as DBNull.
            if (!string.IsNullOrEmpty(value))
            {
                row[fieldname] = value;
            }
            else
            {
                row[fieldname] = DBNull.Value;
            }
        }

        public static void SetDataCell(this DataRow row, string fieldname, bool value)
        {
            if (value)
            {
                if (row.Table.Columns[fieldname].DataType == typeof(string))
                {
                    row[fieldname] = "J";

                }
                else
                {
                    row[fieldname] = -1;
                }
            }
            else
            {
                row[fieldname] = DBNull.Value;
            }
        }

        /// <summary>
        /// The istext parameter sets the encoding directly, without looking at the column's data
        /// type.
        /// </summary>
        public static void SetDataCell(this DataRow row, string fieldname, bool value, bool istext)
        {
            if (value)
            {
                if(istext)
                {
                    row[fieldname] = "J";

                } else {
                    row[fieldname] = -1;
                }
            }
            else
            {
                row[fieldname] = DBNull.Value;
            }
        }
    }
}
