  /*
   * Builds SQL fragments and command parameters from the columns of one table in a DataSet. Every
   * builder walks the columns in table order and keeps only those whose .NET type JTDataType maps
   * to a non-empty database type name, so the field list, the placeholders and the parameters line
   * up one to one. GenerateParameters adds parameters on a cDBConn, first walking the columns for
   * new values and then adding old values for the key columns. The static fields read the ISYE
   * connection settings once, when the type is first used.
   */
  using System;
  using System.Data;
  using System.Linq;
  using System.Collections;
  using JTLib;
  using JTDBConn;

  namespace WELDEBEX
  {
    public class cGenerateCommands
    {
      /// <summary>
      /// Read once, at type initialization; cISYECommonSQL passes these to cDBConn when it creates
      /// the shared ISYE connection.
      /// </summary>
      public static string s_isyeuser = cStartData.GetJTParameter("ISYEDB_User");
      public static string s_isyepwd = cStartData.GetJTParameter("ISYEDB_Pwd");
      public static string s_isyedb = cStartData.GetJTParameter("ISYEDB_DB");
      /// <summary>
      /// Holds a key column's name, mapped type and MaxLength so its old-value parameter can be
      /// added after the column loop.
      /// </summary>
      private struct oldparam
      {
        public string colname;
        public string coltype;
        public int collength;
      }
      /// <summary>
      /// Gives one "?" per mapped column, for example three mapped columns build ",?,?,?", and
      /// Substring(1) leaves "?,?,?"; a table with no mapped columns gives "".
      /// </summary>
      public static string GenerateInsertParamsList(DataSet ds, string s_tablename)
      {
        string s_params = "";
        DataTable dt = ds.Tables[s_tablename];
        
        foreach (System.Data.DataColumn col in dt.Columns)
        {
          if (JTDataType(col.DataType.ToString()).Length > 0)
          {
            s_params += ",?";          
          }
        }
        if (s_params.Length > 1)
        {
          s_params = s_params.Substring(1);
        }
        return s_params;
      }
      public static string GenerateUpdateParamsList(DataSet ds, string s_tablename)
      {
        string s_params = "";
        DataTable dt = ds.Tables[s_tablename];

        foreach (System.Data.DataColumn col in dt.Columns)
        {
          if (JTDataType(col.DataType.ToString()).Length > 0)
          {
            // Each step prefixes " = ?," to the lower-cased name, so columns a and b build " = ?,a
            // = ?,b".
            s_params = s_params + " = ?," + col.ColumnName.ToLower();
          }
        }
        if (s_params.Length > 1)
        {
          // Dropping the five-character leading " = ?," and appending " = ? " turns " = ?,a = ?,b"
          // into "a = ?,b = ? ".
          s_params = s_params.Substring(5) + " = ? ";
        }
        return s_params;
      }
      public static string GenerateFieldList(DataSet ds, string s_tablename)
      {
        string s_fields = "";
        DataTable dt = ds.Tables[s_tablename];
        // A missing table yields "" here instead of an exception.
        if (dt != null)
        {
          foreach (System.Data.DataColumn col in dt.Columns)
          {
            if (JTDataType(col.DataType.ToString()).Length > 0)
            {
              s_fields = s_fields + "," + col.ColumnName.ToLower();
            }
          }
          if (s_fields.Length > 1)
          {
            s_fields = s_fields.Substring(1);
          }
        }
        return s_fields;
      }                                
      /// <summary>
      /// Expects the full CLR type name that Type.ToString gives, such as "System.Int32". Any other
      /// name, for example "System.Byte[]" or "System.Guid", returns "", and the builders leave
      /// that column out.
      /// </summary>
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
        return "";
      }
      /// <summary>
      /// A number gives Double whatever its scale: a scale above 0 keeps its decimals, and a
      /// scale of 0 holds integers wider than Int32. Anything not number or date maps to String.
      /// </summary>
      public static Type GetNetDataType(string s_type, string s_scale)
      {
        if (s_type.ToLower() == "number")
        {
          if (s_scale == null || s_scale == "" || s_scale == "0")
          {
            return (typeof(System.Double));
          }
          else
          {
            return (typeof(System.Double));
          }
        }
        else if (s_type.ToLower() == "date")
        {
          // Both comparisons ignore case, so "DATE" and "Date" land here.
          return (typeof(System.DateTime));
        }
        else
        {
          return (typeof(System.String));
        }
      }
      /// <summary>
      /// pk_fields is matched against lower-cased column names, so its entries must be lower case
      /// to count as keys. New-value parameters are added only when s_dmlevent is exactly "Insert"
      /// or "Update". Old-value parameters for the keys are added for any event.
      /// </summary>
      public static void GenerateParameters(cDBConn conn, DataSet ds, string s_tablename, string s_dmlevent, string[] pk_fields)
      {                         
        DataTable dt = ds.Tables[s_tablename];
        System.Collections.Hashtable pk_hash = null;
        if (pk_fields != null)
        {
          pk_hash = new System.Collections.Hashtable();
        }
        string oraType = "";
        foreach (System.Data.DataColumn col in dt.Columns)
        {
          oraType = JTDataType(col.DataType.ToString());
          if (oraType.Length > 0)
          {
            // Enumerable.Contains from System.Linq, with the default case-sensitive string
            // comparison.
            if (pk_fields != null && pk_fields.Contains(col.ColumnName.ToLower()))
            {     
              if (s_dmlevent == "Insert" || s_dmlevent == "Update")
              {
                conn.NewParameterNew(s_dmlevent, col.ColumnName, oraType, col.MaxLength);
              }
              oldparam l_oldparam = new oldparam();
              l_oldparam.colname = col.ColumnName;
              l_oldparam.coltype = oraType;
              l_oldparam.collength = col.MaxLength;
              // Keyed by lower-cased name so the second loop can look up entries by pk_fields
              // values.
              pk_hash.Add(col.ColumnName.ToLower(), l_oldparam);
            }
            else
            {
              if (s_dmlevent == "Insert" || s_dmlevent == "Update")
              {
                conn.NewParameter(s_dmlevent, col.ColumnName, oraType, col.MaxLength);
              }
            }
          }
        }
        if (pk_fields != null)
        {
          // Old-value parameters come after every new-value parameter and follow the order of
          // pk_fields, not the column order. Names that match no mapped column are skipped.
          for (int i = 0; i < pk_fields.Length; i++)
          {
            if (pk_hash.ContainsKey(pk_fields[i]))
            {
              oldparam lp_oldparam = ((oldparam)pk_hash[pk_fields[i]]);
              conn.NewParameterOld(s_dmlevent, lp_oldparam.colname, lp_oldparam.coltype, lp_oldparam.collength);
            }
          }
        }
      }
    }
  }
