using System;
using System.Collections;
using System.Linq;
using System.Data;
//
using CommonLibraries.DatabaseManager;
using FDVLib;

namespace FDVSQL
{
    /// <summary>
    /// Contains methods for generation of access and update commands
    /// for use with ISY Classes.
    /// </summary>
    public class cGenerateCommands
    {
        #region "Instance and Public properties for the ISYE database"
        /// <summary>
        /// Read once, when the class is first used; later parameter changes are not seen.
        /// </summary>
        public static string s_isyeuser = cStartData.GetJTParameter("ISYEDB_User");         // user
        public static string s_isyepwd = cStartData.GetJTParameter("ISYEDB_Pwd");           // password
        public static string s_isyedb = cStartData.GetJTParameter("ISYEDB_DB"); 
        #endregion

        /// <summary>
        /// Holds a key column's parameter data until all other parameters are added.
        /// </summary>
        private struct oldparam
        { public string colname; public string coltype; public int collength; }

        #region "Old static generation methods"
        /// <summary>
        /// Generates a list of parameter names for a DataSetLoad command for
        /// insert
        /// </summary>
        /// <param name="ds">The dataset to operate on</param>
        /// <param name="s_tablename">Name of the dataset table</param>
        /// <returns>list of parameters as string (separated by space)</returns>
        public static string GenerateInsertParamsList(DataSet ds, string s_tablename)
        {
            string s_list = "";
            DataColumnCollection cc = ds.Tables[s_tablename].Columns;
            foreach (DataColumn dc in cc)
            {
                if (JTDataType(dc.DataType.ToString()).Length > 0)
                {
                    s_list = s_list + ",?";
                }
            }
            // Drops the leading comma, e.g. ",?,?" becomes "?,?"; with no mapped columns the
            // result is "".
            if (s_list.Length > 1)
            {
                s_list = s_list.Substring(1);
            }
            return s_list;
        }
        /// <summary>
        /// Generates a list of parameter names for a DataSetLoad command for
        /// update
        /// </summary>
        /// <param name="ds">The dataset to operate on</param>
        /// <param name="s_tablename">Name of the dataset table</param>
        /// <returns>list of parameters as string (separated by space)</returns>
        public static string GenerateUpdateParamsList(DataSet ds, string s_tablename)
        {
            string s_list = "";
            DataColumnCollection cc = ds.Tables[s_tablename].Columns;
            foreach (DataColumn dc in cc)
            {
                if (JTDataType(dc.DataType.ToString()).Length > 0)
                {
                    // Each name is written after the " = ?," of the one before it; removing the
                    // first five characters and adding " = ? " gives "a = ?,b = ? " for columns a
                    // and b.
                    s_list = s_list + " = ?," + dc.ColumnName.ToLower();
                }
            }
            if (s_list.Length > 1)
            {
                s_list = s_list.Substring(5) + " = ? ";
            }
            return s_list;
        }
        /// <summary>
        /// Returns a string containing a comma separated list of
        /// field names in a dataset.
        /// </summary>
        /// <param name="ds">The dataset to operate on</param>
        /// <param name="s_tablename">Name of the dataset table</param>
        /// <returns>Field list as a string</returns>
        public static string GenerateFieldList(DataSet ds, string s_tablename)
        {
            string s_fields = "";
            DataTable dt = ds.Tables[s_tablename];
            if (dt != null)
            {
                DataColumnCollection cc = dt.Columns;
                foreach (DataColumn dc in cc)
                {
                    if (JTDataType(dc.DataType.ToString()).Length > 0)
                    {
                        s_fields = s_fields + "," + dc.ColumnName.ToLower();
                    }
                }
                // Only columns with a type known to JTDataType are listed, in the same order as
                // the parameter lists above.
                if (s_fields.Length > 1)
                {
                    s_fields = s_fields.Substring(1);
                }
            }
            return s_fields;
        }
        /// <summary>
        /// Help method that returns the database data type name
        /// for the following .Net types:
        /// 
        /// Type : System.Boolean       
        /// Type : System.Byte
        /// Type : System.Char
        /// Type : System.DateTime
        /// Type : System.Decimal
        /// Type : System.Double
        /// Type : System.Int16
        /// Type : System.Int32
        /// Type : System.Int64
        /// Type : System.SByte
        /// Type : System.Single
        /// Type : System.String
        /// Type : System.TimeSpan
        /// Type : System.UInt16
        /// Type : System.UInt32
        /// Type : System.UInt64
        /// </summary>
        /// <param name="s_type">the input .Net type</param>
        /// <returns>Oracle Data Type</returns>
        public static string JTDataType(string s_type)
        {
            if (s_type == "System.Boolean")
            {
                return "varchar2";
            }
            if (s_type == "System.Byte")
            {
                return "int";
            }
            if (s_type == "System.Char")
            {
                return "varchar2";
            }
            if (s_type == "System.DateTime")
            {
                return "date";
            }
            if (s_type == "System.Decimal")
            {
                return "varchar2";
            }
            if (s_type == "System.Double")
            {
                return "double";
            }
            if (s_type == "System.Int16")
            {
                return "int";
            }
            if (s_type == "System.Int32")
            {
                return "int";
            }
            if (s_type == "System.Int64")
            {
                return "int";
            }
            if (s_type == "System.SByte")
            {
                return "int";
            }
            if (s_type == "System.Single")
            {
                return "double";
            }
            if (s_type == "System.String")
            {
                return "varchar2";
            }
            if (s_type == "System.TimeSpan")
            {
                return "double";
            }
            if (s_type == "System.UInt16")
            {
                return "int";
            }
            if (s_type == "System.UInt32")
            {
                return "int";
            }
            if (s_type == "System.UInt64")
            {
                return "int";
            }
            // An unlisted type gives "", which the other methods use to leave that column out.
            return "";
        }
        /// <summary>
        /// Returns the .Net data type for a database type.
        /// Numeric types are always returned as Double.
        /// </summary>
        /// <param name="s_type">The input database type</param>
        /// <param name="s_scale">Scale</param>
        /// <returns>.Net Data type</returns>
        public static Type GetNetDataType(string s_type, string s_scale)
        {
            // The scale is not used; every numeric type maps to Double.
            if (s_type == "number" || s_type == "int" || s_type == "float" || s_type == "numeric")
            {
                return typeof(System.Double);
            }
            else if (s_type == "date" || s_type == "datetime")
            {
                return typeof(System.DateTime);
            }
            else if (s_type == "byte[]")
            {
                return typeof(System.Byte[]);
            }
            return typeof(System.String);
        }
        /// <summary>
        /// Adds one command parameter per mapped column, without key columns (an insert).
        /// </summary>
        public static void GenerateParameters(DatabaseHandler conn, DataSet ds, string s_tablename, string s_dmlevent)
        {
            GenerateParameters(conn, ds, s_tablename, s_dmlevent, null);
        }

        /// <summary>
        /// Adds one command parameter per mapped column, with the key columns last in pk_fields
        /// order; other events only collect the keys.
        /// </summary>
        public static void GenerateParameters(DatabaseHandler conn, DataSet ds, string s_tablename, string s_dmlevent, string[] pk_fields)
        {
            DataTable dt = ds.Tables[s_tablename];
            Hashtable ht = null;
            if (pk_fields != null)
            {
                ht = new Hashtable();
            }
            DataColumnCollection cc = dt.Columns;
            foreach (DataColumn dc in cc)
            {
                string OdbcType = JTDataType(dc.DataType.ToString());
                if (OdbcType.Length > 0)
                {
                    // Key names must be given in lower case, as the column name is lowered before
                    // the match.
                    if (pk_fields != null && pk_fields.Contains(dc.ColumnName.ToLower()) == true)
                    {
                        if (s_dmlevent == "Insert" || s_dmlevent == "Update")
                        {
                            conn.NewParameterNew(s_dmlevent, dc.ColumnName, OdbcType, dc.MaxLength);
                        }
                        oldparam op; op.colname = dc.ColumnName; op.coltype = OdbcType; op.collength = dc.MaxLength;
                        // Two columns whose names differ only in case would make Add throw on a
                        // duplicate key.
                        ht.Add(dc.ColumnName.ToLower(), op);
                    }
                    else
                    {
                        if (s_dmlevent == "Insert" || s_dmlevent == "Update")
                        {
                            conn.NewParameter(s_dmlevent, dc.ColumnName, OdbcType, dc.MaxLength);
                        }
                    }
                }
            }
            if (pk_fields != null)
            {
                // primary keys must be last in command - if not Oracle odbc will give the params wrong data ...
                for (int i = 0; i < pk_fields.Length; i++)
                {
                    if (ht.ContainsKey(pk_fields[i]) == true)
                    {
                        oldparam op = (oldparam)ht[pk_fields[i]];
                        conn.NewParameterOld(s_dmlevent, op.colname, op.coltype, op.collength);
                    }
                }
            }
        }
        #endregion
    }
}
