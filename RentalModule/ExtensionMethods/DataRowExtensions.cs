/*
 * Extension methods that write a value into a named DataRow cell, storing DBNull whenever the
 * value counts as empty for its type: null, DateTime.MinValue, zero for non-nullable int and
 * decimal, an empty string, or false. Booleans become "J" or -1, chosen by column type or by a
 * flag, except in SetDataCellNew, which writes 1 or 0. Overload resolution happens at compile
 * time, so the static type a caller passes decides which rule applies.
 */
using System;
using System.Data;

namespace RentalModule.ExtensionMethods
{
    public static class DataRowExtensions
    {
        public static void SetDataCell(this DataRow row, string fieldname, DateTime value)
        {
            // DateTime.MinValue stands for no date, so a default(DateTime) field is stored as
            // DBNull.
            if (value != DateTime.MinValue)
            {
                row[fieldname] = value;
            }
            else
            {
                row[fieldname] = DBNull.Value;
            }
        }
        public static void SetDataCell(this DataRow row, string fieldname, DateTime? value)
        {
            if (value != null && value != DateTime.MinValue)
            {
                row[fieldname] = value;
            }
            else
            {
                row[fieldname] = DBNull.Value;
            }
        }
        public static void SetDataCell(this DataRow row, string fieldname, int value)
        {
            // Zero counts as empty here, so 0 becomes DBNull. The int? overload below stores 0 as
            // 0 and turns only null into DBNull.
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
            if (value != 0.0M)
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
            // Unlike the decimal overload, 0.0M is written as a value here; only null becomes
            // DBNull.
            if (value != null)
            {
                row[fieldname] = value;
            }
            else
            {
                row[fieldname] = DBNull.Value;
            }
        }
        public static void SetDataCellNew(this DataRow row, string fieldname, object value)
        {
            // A boxed bool becomes 1 or 0 whatever the column type, so false is stored as 0 and
            // not as DBNull, unlike SetDataCell.
            if (value != null && value.GetType() == typeof(bool))
            {
                if ((bool)value)
                {
                    row[fieldname] = 1;
                }
                else
                {
                    row[fieldname] = 0;
                }
            }
            else if (value != null)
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
            if (value != null && value.GetType() == typeof(bool))
            {

                if ((bool)value)
                {
                    // The column must exist in the row's table. For an unknown name the Columns
                    // indexer returns null, and reading DataType then throws. String columns get
                    // "J" and all other types get -1.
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
                    // False is not stored as a value; it becomes DBNull, the same as null.
                    row[fieldname] = DBNull.Value;
                }
            }
            else if (value != null)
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
            // Both null and "" become DBNull, while a whitespace-only string is stored as given.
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

        public static void SetDataCell(this DataRow row, string fieldname, bool value, bool istext)
        {
            if (value)
            {
                // istext takes the place of the column-type lookup, so this overload never reads
                // the table's schema.
                if (istext)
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
    }
}
