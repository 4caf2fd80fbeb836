/*
 * Builds and runs SQL for tables held in an ADO.NET DataSet, and also stamps audit columns on
 * rows, works out row privileges and makes default images. Insert, update and delete first settle
 * on a list of key fields: the caller's list, then DataTable.PrimaryKey, then the
 * isyfdvtabpkfields rows. They then build the SQL text from the field and placeholder builders,
 * register it on a DatabaseHandler and add positional parameters through GenerateParameters. Both
 * the text and the parameters keep a column only if JTDataType maps its type and it is not a
 * display field, which keeps them in step. Overloads without a handler use
 * ActiveDatabase.DatabaseHandler, and GetDataTable records its status in the shared static
 * ResultMessage.
 */
using System;
using System.IO;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections;
using System.Collections.Generic;

using CommonLibraries.DatabaseManager;

using FDVUserMessage;
using FDVDBLobs;
using WelriLix;

namespace FDVLib {
	/// <summary>
	/// Static helpers only; the public constructor holds no state, so every member is reached
	/// through the class name.
	/// </summary>
	public class HelpClasses 
	{
    #region condition properties
    //Privates
    private static string   resultMessage       = "OK";

    public static string ResultMessage {
      get { return resultMessage; }
    }
    //store structures for old key parametes, that are not updated
    private struct oldparam {
      public string colname;
      public string coltype;
      public int    collength;
    }

		/// <summary>
		/// When false, LogChanges writes no date, user or OS-user columns.
		/// </summary>
		public static bool SetLogFields  = true;
    #endregion

    #region public database methods

    //static methods for generating SQL commands for database handling
    public HelpClasses() {
    }

    //building up the image objects
    public static System.Drawing.Image DefaultImageI() {
      // Scales the resource image to a quarter of each side, for example 200 by 100 to 50 by 25;
      // the casts truncate, so a width of 10 gives 2 rather than 2.5.
      System.Drawing.Image b = cFDVImageRes.GetJTImage("ISY_Eiendom_256");
      int w = b.Width;
      int h = b.Height;
      int ww = (int)(w * 0.25);
      int hh = (int)(h * 0.25);
      Bitmap bm = new Bitmap(ww, hh);
      Graphics g = Graphics.FromImage(bm);
      g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
      g.DrawImage(b, 0, 0, ww, hh);
      g.Dispose();

      return bm;
    }

    //building up the image objects
    public static byte[] DefaultImage() {
      // Scales to a tenth of each side, where 256 truncates to 25, and returns the result as JPEG
      // bytes that can go straight into a byte[] column.
      System.Drawing.Image b = cFDVImageRes.GetJTImage("ISY_Eiendom_256");
      int w = b.Width;
      int h = b.Height;
      int ww = (int)(w * 0.1);
      int hh = (int)(h * 0.1);
      Bitmap bm = new Bitmap(ww, hh);
      Graphics g = Graphics.FromImage(bm);
      g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
      g.DrawImage(b, 0, 0, ww, hh);
      g.Dispose();

      MemoryStream ms = new MemoryStream();
      bm.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
      return ms.ToArray();
    }
    //generate parameter list for the database routines
    public static string GenerateInsertParamsList(DataSet ds, string s_tablename, List<string> dspfields)
    {
      // Emits one "?" per included column, so three columns give "?,?,?". The filter and the
      // column order match GenerateFieldList and GenerateParameters, which is needed because the
      // placeholders bind by position.
      string sRet   = "";

      DataTable dtTabl = ds.Tables[s_tablename];

      foreach (DataColumn dc in dtTabl.Columns) {
        // The display-field list is checked against the lower-cased column name, so its entries
        // must be lower case to exclude anything.
        if ((dspfields == null || !dspfields.Contains(dc.ColumnName.ToLower())) 
          && HelpClasses.JTDataType(dc.DataType.ToString()).Length > 0) {
          sRet += ",?";
        }
      }
      // Drops the leading comma; when no column qualifies, the empty string is returned unchanged.
      if (sRet.Length > 1) sRet = sRet.Substring(1);

      return sRet;
    }
    //generate update list for the database routines
    public static string GenerateUpdateParamsList(DataSet ds, string s_tablename, List<string> dspfields)
    {
      // Builds "col = ?" pairs with a shifted pattern. Each column appends " = ?," plus its name,
      // so columns a and b give " = ?,a = ?,b". Substring(5) then cuts the leading " = ?," and a
      // final " = ? " closes the last column, giving "a = ?,b = ? ". Key columns are not excluded
      // here and appear in the SET list too.
      string sRet   = "";

      DataTable dtTabl = ds.Tables[s_tablename];

      foreach (DataColumn dc in dtTabl.Columns) {
        if ((dspfields == null || !dspfields.Contains(dc.ColumnName.ToLower())) 
          && HelpClasses.JTDataType(dc.DataType.ToString()).Length > 0) {
          sRet  += " = ?," + dc.ColumnName.ToLower();
        }
      }
      // With at least one column the string is at least six characters long, so Substring(5)
      // cannot run past its end.
      if (sRet.Length > 1) sRet = sRet.Substring(5) + " = ? ";

      return sRet;
    }
    //generate field list for the database routines
  	public static string GenerateFieldList(DataSet ds, string s_tablename, string s_prefix, List<string> dspfields)
		{
			// Each lower-cased name gets the prefix, so prefix "t." and columns a and b give
			// "t.a,t.b". Unlike the two placeholder builders, a table missing from the DataSet
			// yields an empty string.
			string sRet   = "";

			DataTable dtTabl = ds.Tables[s_tablename];
			if (dtTabl != null) {
				foreach (DataColumn dc in dtTabl.Columns) {
          if ((dspfields == null || !dspfields.Contains(dc.ColumnName.ToLower())) 
            && HelpClasses.JTDataType(dc.DataType.ToString()).Length > 0) {
						sRet += "," + s_prefix + dc.ColumnName.ToLower();
					}
				}
				if (sRet.Length > 1)
					sRet = sRet.Substring(1);
			}
			return sRet;
		}
    //Dot NET data type to DravoRia data type
    public static string JTDataType (string s_type) {
      // Maps a DataColumn.DataType full name to the provider type name passed to the parameter
      // calls. Any unlisted type, such as System.Guid or System.Object, gives "". That drops the
      // column from the field list, the placeholders and the parameters alike. Boolean and Char
      // travel as varchar2, TimeSpan and Decimal as double, Byte[] as blob.
      if (s_type == "System.Boolean"   )  return "varchar2";
      if (s_type == "System.Byte"      )  return "int";
      if (s_type == "System.Char"      )  return "varchar2";
      if (s_type == "System.DateTime"  )  return "date";
      if (s_type == "System.Decimal"   )  return "double";
      if (s_type == "System.Double"    )  return "double";
      if (s_type == "System.Int16"     )  return "int";
      if (s_type == "System.Int32"     )  return "int";
      if (s_type == "System.Int64"     )  return "int";
      if (s_type == "System.SByte"     )  return "int";
      if (s_type == "System.Single"    )  return "double";
      if (s_type == "System.String"    )  return "varchar2";
      if (s_type == "System.TimeSpan"  )  return "double";
      if (s_type == "System.UInt16"    )  return "int";
      if (s_type == "System.UInt32"    )  return "int";
      if (s_type == "System.UInt64"    )  return "int";
      if (s_type == "System.Byte[]"    )  return "blob";
        
      return "";
    }
    //Dot NET data type to ISY_T_DATA_TYPE
    public static Type GetNetDataType (string s_type, string s_scale, bool usedecimaldatatype) {
      // Maps a catalogue type name, which callers pass in lower case, to a .NET column type;
      // s_scale is not consulted. The four numeric names become decimal or double by the flag, and
      // any other name, such as "varchar2" or "decimal", becomes string.
      if (s_type == "number" || s_type == "int" || s_type == "float" || s_type == "numeric") {
        if (usedecimaldatatype)
          return typeof(decimal);

        return typeof(double);
      }
      if (s_type == "date" || s_type == "datetime") 
        return typeof(System.DateTime);
      if (s_type == "byte[]")
        return typeof(byte[]);
      return typeof(string);
    }
    //generate parameters for insert/update/delete command depending on the DML TYPE
    public static void GenerateParameters(DatabaseHandler conn, DataSet ds, string s_tablename, string s_dmlevent, List<string> pk_fields, List<string> dspfields)
    {
      // Adds parameters in column order to match the generated SQL. For Insert and Update, key
      // columns get NewParameterNew and the rest get NewParameter. Key columns are also recorded
      // so their NewParameterOld entries can follow all the column parameters, which is where the
      // WHERE placeholders sit. For Delete only those old parameters are added, and Insert passes
      // null keys, so each column becomes a plain NewParameter.
      DataTable       dtTabl = ds.Tables[s_tablename];
      Hashtable       htOldParam = new Hashtable();


      foreach (DataColumn dc in dtTabl.Columns) {
        if (dspfields == null || !dspfields.Contains(dc.ColumnName.ToLower())) {
          string type = HelpClasses.JTDataType(dc.DataType.ToString());
          if (type.Length > 0) {
            // The key list is matched against the lower-cased column name, so key names must be
            // lower case to be treated as keys here.
            if (pk_fields != null && pk_fields.Contains(dc.ColumnName.ToLower())) {
              if (s_dmlevent == "Insert" || s_dmlevent == "Update") {
                conn.NewParameterNew(s_dmlevent, dc.ColumnName, type, dc.MaxLength);
              }
              oldparam op;
              op.colname = dc.ColumnName;
              op.coltype = type;
              op.collength = dc.MaxLength;
              // Stored under the lower-cased name so the lookup by s.ToLower() below finds it.
              htOldParam.Add(dc.ColumnName.ToLower(), op);
            } else if (s_dmlevent == "Insert" || s_dmlevent == "Update") {
              conn.NewParameter(s_dmlevent, dc.ColumnName, type, dc.MaxLength);
            }
          }
        }
      }
      //add primary key fields
      if (pk_fields != null) {
        // Walks the key list rather than the columns, so the old parameters follow key-list order,
        // the same order the callers use for "k1 = ? and k2 = ?". Keys that are not included
        // columns are skipped.
        foreach (string s in pk_fields) {
          if (htOldParam.ContainsKey(s.ToLower())) {
            oldparam op = (oldparam)htOldParam[s.ToLower()];
            conn.NewParameterOld(s_dmlevent, op.colname, op.coltype, op.collength);
          }
        }
      }
    }
    #endregion
    #region generic database methods
    //create a database handler from the application default
    public static DatabaseHandler CreateNewDatabaseHandler() {
      // With OS authentication no user or password is passed. A new handler is made on every call,
      // and the caller owns it.
      DatabaseHandler conn = null;
      if (cStartData.IsOsUser) {
        conn = new DatabaseHandler(cStartData.JTDBName, cStartData.DBProviderType, cStartData.DBProvider);
      } else {
        conn = new DatabaseHandler(cStartData.JTUser, cStartData.JTDBName, cStartData.JTPwd, cStartData.DBProviderType, cStartData.DBProvider);
      }
      return conn;
    }
    //create a new table with the parameter datatypes
    public static System.Data.DataTable CreateDataTable(string tablename) {
      // Uses the same name for the in-memory table and the catalogue lookup.
      return CreateDataTable(tablename, tablename);
    }
    public static System.Data.DataTable CreateDataTable(string tablename, string table_dbname) {
      // Goes through the active handler, and numeric catalogue types become double.
      return CreateDataTable(ActiveDatabase.DatabaseHandler, tablename, table_dbname, false);
    }

    public static System.Data.DataTable CreateDataTable(DatabaseHandler conn, string tablename, string table_dbname) {
      // The in-memory table is named after the tablename argument, and the columns are read for
      // the database table name.
      return CreateDataTable(conn, tablename, table_dbname, false);
    }
    /// <summary>
    /// Returns a schema-only DataTable, named after tablename in lower case, whose columns follow
    /// the isyfdvtabcolumns rows in column_id order. Every exception is caught, including the
    /// DatabaseException raised for a non-"OK" status. So a failed query returns null, and a
    /// failure partway through the rows returns the table with only the columns added so far.
    /// </summary>
    public static System.Data.DataTable CreateDataTable(DatabaseHandler conn, string tablename, string table_dbname, bool usedecimaldatatype) {
      string sRet         = "OK";
      DataTable dtTable   = null;

      try {
        DataSet  dsTmp      = new DataSet();
        // The catalogue name is upper-cased and its apostrophes doubled, so o'x is looked up as
        // 'O''X'.
        sRet = conn.GetDataSet(dsTmp, tablename, "select * from isyfdvtabcolumns where table_name = '" + table_dbname.ToUpper().Replace("'", "''") + "' order by column_id");
        if (sRet != "OK") {
          throw new DatabaseException(sRet);
        }
        // If the query returns a table with no rows, the result is a DataTable with no columns.
        if (dsTmp.Tables.Count > 0) {
          dtTable = new System.Data.DataTable(tablename.ToLower());
          foreach (DataRow dr in dsTmp.Tables[0].Rows) {
            // SQL Server types ending in VARBINARY, in any letter case, are left out. On other
            // providers, types ending in upper-case "LOB" are left out. Such columns never reach
            // the generated insert or update.
            if (cStartData.DBProvider == "SQLServer") {
              if (!dr["data_type"].ToString().ToUpper().EndsWith("VARBINARY")) {
                DataColumn dc = new DataColumn(dr["column_name"].ToString().ToLower(), HelpClasses.GetNetDataType(dr["data_type"].ToString().ToLower(), dr["data_scale"].ToString().ToLower(), usedecimaldatatype));
                // Only string columns with a non-empty data_length get a MaxLength, so data_length
                // 50 gives 50, which GenerateParameters passes as the parameter size. Other
                // columns keep the default of -1.
                if (dr["data_length"].ToString().Length > 0 && dc.DataType == typeof(string)) {
                  dc.MaxLength = Convert.ToInt32(dr["data_length"]);
                }
                dtTable.Columns.Add(dc);
              }
            } else {
              if (!dr["data_type"].ToString().EndsWith("LOB")) {
                DataColumn dc = new DataColumn(dr["column_name"].ToString().ToLower(), HelpClasses.GetNetDataType(dr["data_type"].ToString().ToLower(), dr["data_scale"].ToString().ToLower(), usedecimaldatatype));
                if (dr["data_length"].ToString().Length > 0 && dc.DataType == typeof(string)) {
                  dc.MaxLength = Convert.ToInt32(dr["data_length"]);
                }
                dtTable.Columns.Add(dc);
              }
            }
          }
        }
      } catch (Exception) {
      }
      return dtTable;
    }
    //delete a complete table when the primary key fields are good enough
    public static string DeleteFromTable(DataSet ds, string s_tablename)
    {
      // Uses the same name for the DataSet table and the database table, and looks up the key
      // fields.
      return DeleteFromTable(ds, s_tablename, s_tablename, null, null);
    }
    public static string DeleteFromTable(DataSet dataSet, string tableName, string dbTableName, List<string> isyePkFields = null, List<string> displayFields = null)
    { //delete a complete table when the primary key fields are good enough
      // Key fields come from the caller, then from DataTable.PrimaryKey, then from
      // isyfdvtabpkfields by position. This overload always runs on the active handler.
      DataTable    dtTable      = dataSet.Tables[tableName];
      string       primaryKey   = "";

      List<string> pkFields = isyePkFields;
      if (pkFields == null) {
        pkFields = new List<string>();
        foreach (DataColumn dc in dtTable.PrimaryKey) {
          pkFields.Add(dc.ColumnName);
        }
        if (pkFields.Count == 0) {
          DataTable dt = HelpClasses.GetDataTable("select column_name from isyfdvtabpkfields where table_name = '" + dbTableName.ToUpper().Replace("'", "''") + "' order by position");
          if (dt.Rows.Count > 0) {
            foreach (DataRow drTmp in dt.Rows) {
              pkFields.Add(drTmp[0].ToString().ToLower());
            }
          }
        }
      }
      foreach (string s in pkFields) {
        // Keys a and b give " and a = ? and b = ?", and Substring(5) leaves "a = ? and b = ?".
        primaryKey += " and " + s + " = ?";
      }
      if (primaryKey.Length > 0)
        primaryKey = primaryKey.Substring(5);

      string cmdSql = string.Format("delete from {0} where {1}", dbTableName, primaryKey);

      // The command text is registered first, then the "Delete" parameters are added, and only
      // then is the whole table handed to the handler.
      ActiveDatabase.DatabaseHandler.NewDeleteCommand(cmdSql);

      HelpClasses.GenerateParameters(ActiveDatabase.DatabaseHandler, dataSet, tableName, "Delete", pkFields, displayFields);

      // A non-"OK" status becomes a DatabaseException, so a normal return is always "OK".
      string s_ret = ActiveDatabase.DatabaseHandler.DeleteFromTable(dtTable);
      if (s_ret != "OK") {
        throw new DatabaseException(s_ret);
      }
      return s_ret;
    }
    //insert a record into a specified table
    public static string InsertIntoTable(DataSet ds, string s_tablename)
    {
      return InsertIntoTable(ds, s_tablename, s_tablename, null, null);
    }
    public static string InsertIntoTable(DataSet ds, string s_tablename, string s_tabdbname, List<string> in_isyepkfields = null, List<string> dspfields = null)
    {
      return InsertIntoTable(ActiveDatabase.DatabaseHandler, ds, s_tablename, s_tabdbname, in_isyepkfields, dspfields);
    }

    public static string InsertIntoTable(DatabaseHandler conn, DataSet dataSet, string tableName, string dbTableName, List<string> isyePkFields = null, List<string> displayFields = null)
    {
      // The existence check runs only when the caller supplies key fields, and it runs before any
      // command is registered.
      if (isyePkFields != null) {
        //check whether primary key fields already exists
        foreach (DataRow dr in dataSet.Tables[tableName].Rows) {
          // Only Added rows are checked, with one count query per row.
          if (dr.RowState == DataRowState.Added) {
            string    where = "";
            string    where_out = "";
            List<string> pkFields = isyePkFields;
            if (pkFields == null) {
              pkFields = new List<string>();
              foreach (DataColumn dc in dataSet.Tables[tableName].PrimaryKey) {
                pkFields.Add(dc.ColumnName);
              }
              if (pkFields == null || pkFields.Count == 0) {
                DataTable dt = HelpClasses.GetDataTable(conn, "select column_name from isyfdvtabpkfields where table_name = '" + dbTableName.ToUpper().Replace("'", "''") + "' order by position");
                if (dt.Rows.Count > 0) {
                  foreach (DataRow drTmp in dt.Rows) {
                    pkFields.Add(drTmp[0].ToString().ToLower());
                  }
                }
              }
            }
            foreach (string s in pkFields) {
              // Key columns absent from the table, or empty in the row, are skipped. Strings are
              // quoted with doubled apostrophes and other types are written as their ToString
              // text. For code 'A1' and nr 5 the check is " code = 'A1' and nr = 5", and the
              // message text is "A1, 5".
              if (dr.Table.Columns[s] != null && dr[s].ToString().Length > 0) {
                if (dr.Table.Columns[s].DataType == typeof(string)) {
                  where += " and " + s + " = '" + dr[s].ToString().Replace("'", "''") + "'";
                } else {
                  where += " and " + s + " = " + dr[s].ToString();
                }
                where_out += ", " + dr[s].ToString();
              }
            }

            if (where.Length > 0) {
              if (HelpClasses.GetDBInt(conn, "select count(*) from " + dbTableName + " where " + where.Substring(4)) > 0) {
                // The first row that already exists aborts the whole insert with the OBJEXISTS
                // message, so no row of the table is inserted.
                throw new DatabaseException(cJTApplicationText.GetUserMessage("OBJEXISTS", where_out.Substring(2)));
              }
            }
          }
        }
      }
      DataTable dtTable = dataSet.Tables[tableName];
      // The field list and the placeholders use the same filter and order; GenerateParameters gets
      // null keys, so every column binds as a new value.
      string fieldlist = HelpClasses.GenerateFieldList(dataSet, tableName, "", displayFields);
      string paramlist = HelpClasses.GenerateInsertParamsList(dataSet, tableName, displayFields);
      string cmdSql    = string.Format("insert into {0} ({1}) values ({2})", dbTableName, fieldlist, paramlist);
      
      conn.NewInsertCommand(cmdSql);

      HelpClasses.GenerateParameters(conn, dataSet, tableName, "Insert", null, displayFields);
      //insert as well and checked for error in the insert method
        
      string s_ret = conn.InsertIntoTable(dtTable);
      // A non-"OK" status from the handler is raised as a DatabaseException.
      if (s_ret != "OK") {
        throw new DatabaseException(s_ret);
      }
      
      return s_ret;
    }
    //update a record into a specified table
    public static string UpdateTable(DataSet ds, string s_tablename)
    {
      return UpdateTable(ds, s_tablename, s_tablename, null, null);
    }
    public static string UpdateTable(DataSet ds, string s_tablename, string s_tabdbname, List<string> in_isyepkfields = null, List<string> dspfields = null)
    {
      return UpdateTable(ActiveDatabase.DatabaseHandler, ds, s_tablename, s_tabdbname, in_isyepkfields, dspfields);
    }

    public static string UpdateTable(DatabaseHandler conn, DataSet dataSet, string tableName, string dbTableName, List<string> isyePkFields = null, List<string> displayFields = null)
    {
      // Settles key fields as DeleteFromTable does, but queries through conn. For columns id and
      // name with key id, the SQL is "update t set id = ?,name = ? where id = ?". The parameters
      // are new id, new name and old id, so a key value can itself be changed.
      DataTable dtTable = dataSet.Tables[tableName];
      string primaryKey = "";
      List<string> pkFields = isyePkFields;
      if (pkFields == null) {
        pkFields = new List<string>();
        foreach (DataColumn dc in dtTable.PrimaryKey) {
          pkFields.Add(dc.ColumnName);
        }
        if (pkFields.Count == 0) {
          DataTable dt = HelpClasses.GetDataTable(conn, "select column_name from isyfdvtabpkfields where table_name = '" + dbTableName.ToUpper().Replace("'", "''") + "' order by position");
          if (dt.Rows.Count > 0) {
            foreach (DataRow drTmp in dt.Rows) {
              pkFields.Add(drTmp[0].ToString().ToLower());
            }
          }
        }
      }
      foreach (string s in pkFields) {
        primaryKey += " and " + s + " = ?";
      }
      if (primaryKey.Length > 0)
        primaryKey = primaryKey.Substring(5);

      string paramlist = HelpClasses.GenerateUpdateParamsList(dataSet, tableName, displayFields);
      string cmdSql    = string.Format("update {0} set {1} where {2}", dbTableName, paramlist, primaryKey);
      
      conn.NewUpdateCommand(cmdSql);

      HelpClasses.GenerateParameters(conn, dataSet, tableName, "Update", pkFields, displayFields);

      string retMessage = conn.UpdateTable(dtTable);
      // A non-"OK" status is raised as a DatabaseException, so a normal return is always "OK".
      if (retMessage != "OK") {
        throw new DatabaseException(retMessage);
      }
      return retMessage;
    }
    //get (single) text (from database) depending on a supplied sql statement
    public static object GetDBText(string s_sql)
    {
      return GetDBText(ActiveDatabase.DatabaseHandler, s_sql);
    }
    public static object GetDBText(DatabaseHandler conn, string s_sql)
    {
      // The status from GetText is not checked. Empty text or "NOTVALID" gives DBNull.Value, which
      // can be assigned straight into a DataRow.
      string sValue = "";

      conn.GetText(s_sql, ref sValue);
      if (sValue.Length == 0 || sValue == "NOTVALID")
        return System.DBNull.Value;

      return sValue;
    }
    //get (single) integer (from database) depending on a supplied sql statement
    public static int GetDBInt(string s_sql)
    {
      return GetDBInt(ActiveDatabase.DatabaseHandler, s_sql);
    }
    public static int GetDBInt(DatabaseHandler conn, string s_sql)
    {
      // A non-"OK" status is raised as a DatabaseException; otherwise the handler's integer is
      // returned.
      int iRet = 0;
      string sRet = conn.GetInteger(s_sql, ref iRet);
      if (sRet != "OK")
        throw new DatabaseException(sRet);

      return iRet;
    }
    //get (single) double (from database) depending on a supplied sql statement
    public static double GetDBDouble(string s_sql)
    {
      return GetDBDouble(ActiveDatabase.DatabaseHandler, s_sql);
    }
    public static double GetDBDouble(DatabaseHandler connection, string s_sql)
    {
      // Reads the first cell of the first row. No rows, or a null or empty cell, give 0, and the
      // handler's status is not checked.
      DataTable dtTmp = new DataTable();
      connection.GetDataTable(dtTmp, s_sql);
      if (dtTmp != null && dtTmp.Rows.Count > 0 && dtTmp.Rows[0][0].ToString().Length > 0)
        return Convert.ToDouble(dtTmp.Rows[0][0]);

      return 0;
    }
    //get (single) datetime (from database) depending on a supplied sql statement
    public static DateTime GetDBDateTime(DatabaseHandler conn, string s_sql)
    {
      DataTable dtTmp = new DataTable();
      // No rows, or an empty first cell, return the default DateTime (MinValue).
      DateTime dtRet = new DateTime();
      conn.GetDataTable(dtTmp, s_sql);
      if (dtTmp != null && dtTmp.Rows.Count > 0 && dtTmp.Rows[0][0].ToString().Length > 0)
        dtRet = Convert.ToDateTime(dtTmp.Rows[0][0]);

      return dtRet;
    }
    //calculate some next sequence id depending on the specified sequence
    public static int NextSequenceId(string s_seq)
    {
      return NextSequenceId(ActiveDatabase.DatabaseHandler, s_seq);
    }
    public static int NextSequenceId(DatabaseHandler conn, string s_seq)
    {
      // Starts at -1 and returns whatever the handler leaves there; the status is not checked.
      int iRetVal = -1;

      conn.NextSequenceId(ref iRetVal, s_seq);

      return iRetVal;
    }
    //run a unclean selfmade result free sql update command, with return result
    public static string RunUpdateCommand(string s_sql)
    {
      return RunUpdateCommand(ActiveDatabase.DatabaseHandler, s_sql);
    }
    public static string RunUpdateCommand(DatabaseHandler conn, string s_sql)
    {
      // Never throws. It returns "OK", or the DatabaseMessage of a handler failure, or the message
      // of any other exception.
      string sRet = "OK";

      try {      
        int iRet = -1;
        //use the connection to call the update command
        conn.NewUpdateCommand(s_sql);
        sRet = conn.ExecuteUpdateSQL(ref iRet);
        if (sRet != "OK") {
          throw new DatabaseException(sRet);
        }
      } catch (DatabaseException ex){ 
        sRet = ex.DatabaseMessage;
      } catch (Exception ex){ 
        sRet = ex.Message;
      }
      return sRet;
    }
    //run a unclean selfmade result free sql insert command, with return result
    public static string RunInsertCommand(string s_sql)
    {
      return RunInsertCommand(ActiveDatabase.DatabaseHandler, s_sql);
    }
    public static string RunInsertCommand(DatabaseHandler conn, string s_sql)
    {
      string sRet = "OK";

      try {
        int iRet = -1;
        //use the connection to call the insert command
        conn.NewInsertCommand(s_sql);
        sRet = conn.ExecuteInsertSQL(ref iRet);
        if (sRet != "OK") {
          throw new DatabaseException(sRet);
        }
      } catch (DatabaseException ex) {
        sRet = ex.DatabaseMessage;
      } catch (Exception ex) {
        sRet = ex.Message;
      }
      return sRet;
    }
    //run a unclean selfmade result free sql delete command, with return result
    public static string RunDeleteCommand(string s_sql)
    {
      return RunDeleteCommand(ActiveDatabase.DatabaseHandler, s_sql);
    }
    /// <summary>
    /// Same delete as RunDeleteCommand, but a non-"OK" result is raised as a DatabaseException.
    /// </summary>
    public static string RunDeleteCommand2(string s_sql) {
      string s = RunDeleteCommand(ActiveDatabase.DatabaseHandler, s_sql);
      if (s != "OK") {
        throw new DatabaseException(s);
      }
      return s;
    }
    public static string RunDeleteCommand(DatabaseHandler conn, string s_sql)
    {
      // Never throws and returns "OK" or the failure text, as RunUpdateCommand does.
      string sRet = "OK";

      try {
        int iRet = -1;
        //use the connection to call the delete command
        conn.NewDeleteCommand(s_sql);
        sRet = conn.ExecuteDeleteSQL(ref iRet);
        if (sRet != "OK") {
          throw new DatabaseException(sRet);
        }
      } catch (DatabaseException ex) {
        sRet = ex.DatabaseMessage;
      } catch (Exception ex) {
        sRet = ex.Message;
      }
      return sRet;
    }
    //run a unclean selfmade result free sql non query command, with return result
    public static string RunSQLCommand(string s_sql)
    {
      return RunSQLCommand(ActiveDatabase.DatabaseHandler, s_sql);
    }
    public static string RunSQLCommand(DatabaseHandler conn, string s_sql)
    {
      // Same catch-and-return pattern, using the handler's non-query command.
      string sRet = "OK";
      int iRet = -1;

      try {
       
        conn.NewNonQueryCommand(s_sql);
        sRet = conn.ExecuteNonQuerySQL(ref iRet);
        if (sRet != "OK") {
          throw new DatabaseException(sRet);
        }
      } catch (DatabaseException ex) {
        sRet = ex.DatabaseMessage;
      } catch (Exception ex) {
        sRet = ex.Message;
      }
      return sRet;
    }
    //get a datatable (from database) depending on a supplied sql statement
    public static DataTable GetDataTable(string s_sql)
    {
      return GetDataTable(ActiveDatabase.DatabaseHandler, s_sql);
    }
    //get a datatable (from database) depending on a supplied sql statement
    public static DataTable GetDataTable(DatabaseHandler conn, string s_sql)
    {
      DataTable dt = new DataTable();
      // Does not throw on failure. The status lands in ResultMessage, and a failed query still
      // returns the empty DataTable, so callers should read ResultMessage before the next call
      // overwrites it.
      HelpClasses.resultMessage = conn.GetDataTable(dt, s_sql);
      
      return dt;
    }
    //get a datatable (from database) depending on a supplied sql statement
    public static string GetDataForTable(DatabaseHandler conn, ref DataTable dt, string s_sql)
    {
      // Returns the handler's status directly instead of storing it in ResultMessage.
      return conn.GetDataTable(dt, s_sql);
    }
    #endregion
    #region special FDV database methods
    //get (single) privilege (from database) depending on a supplied sql statement
    public static string CheckValidPrivilegies(string s_modul, string s_table, DataRow dr_in, DataRow dr_probld = null) {
      // Works out the privilege on one row from isy_bruker_rettigheter, capped by the module
      // privilege. In the code's ranking "Slett" is above "Skriv", "Skriv" above "Les" and "Les"
      // above "Ingen".
      string s_ret      = "Ingen";
      string s_maxpriv  = "Slett";
      //don't check user securities when user name is the same as applications schema
      if (cStartData.JTUser.ToUpper() != cStartData.DBOwner.ToUpper()) {
        // The checks run in this order so that each later, stricter failure overrides an earlier
        // one: no select privilege gives "Ingen" even when delete is granted.
        if (!cStartData.CheckDeletePriv(s_modul)) {
          s_maxpriv = "Skriv";
        }
        if (!cStartData.CheckUpdatePriv(s_modul)) {
          s_maxpriv = "Les";
        }
        if (!cStartData.CheckSelectPriv(s_modul)) {
          s_maxpriv = "Ingen";
        }

        DataTable dt = new DataTable();
        //use the connection to select privilegies
        ActiveDatabase.DatabaseHandler.GetDataTable(dt,
          "select * from isy_bruker_rettigheter where (brukerid = '%' or brukerid = '" +
          cStartData.JTUser.Replace("'", "''") + "') and tabell_navn = '" +
          s_table.ToUpper().Replace("'", "''") + "' order by case when brukerid = '%' then 0 else 1 end, felt_navn, case when verdi = '%' then 0 else 1 end");
        // Rules are sorted with wildcard users and wildcard values first, and the last matching
        // rule wins. So a user-specific or value-specific rule overrides a wildcard. If rules
        // exist but none match, the result stays "Ingen".
        if (dt.Rows.Count > 0) {
          foreach (DataRow dr in dt.Rows) {
            string sTmp = dr["verdi"].ToString().ToUpper();
            // A field is looked up in dr_in first and in dr_probld only when dr_in lacks the
            // column; both sides are compared in upper case.
            if (dr_in.Table.Columns.Contains(dr["felt_navn"].ToString().ToLower())) {
              if (dr_in[dr["felt_navn"].ToString().ToLower()].ToString().ToUpper() == sTmp || sTmp == "%") {
                s_ret = dr["rettighet"].ToString();
              }
            } else if (dr_probld != null && dr_probld.Table.Columns.Contains(dr["felt_navn"].ToString().ToLower())) {
              if (dr_probld[dr["felt_navn"].ToString().ToLower()].ToString().ToUpper() == sTmp || sTmp == "%") {
                s_ret = dr["rettighet"].ToString();
              }
            } 
          }
        } else
          s_ret = "Slett";
        
        // The result is the lower of the rule and the module cap. A "Skriv" rule with a cap of
        // "Les" gives "Les", and having no rules at all gives the cap itself.
        if (s_ret == "Slett") //default privilege, if no privilege was located
          s_ret = s_maxpriv;
        else if (s_ret == "Skriv") {
          if (s_maxpriv != "Slett")
            s_ret = s_maxpriv;
        } else if (s_ret == "Les") {
          if (s_maxpriv != "Slett" && s_maxpriv != "Skriv")
            s_ret = s_maxpriv;
        }
      } else
        s_ret = "Slett";  //assume the same user as the applications schema

      return s_ret;
    }
    //check whether any rows has changed on this DataSet
    public static void CheckHasChanges(DataSet ds) {
      // Shows one message per added, modified or deleted row, naming the table and the first
      // column's value.
      foreach (DataTable dt in ds.Tables) {
        foreach (DataRow dr in dt.Rows) {
          if (dr.RowState == DataRowState.Added) {
            cUserMessage.ShowMessage("Debug: Rad lagt til i " + dt.TableName + " - " + dr[0].ToString());
          }
          if (dr.RowState == DataRowState.Modified) {
            string retVal = "";
            foreach (DataColumn dc in dt.Columns) {
              // Compares the current and Original versions as objects, so two DBNull values count
              // as equal. Each changed column is listed as "name Ny-> new Gammel-> old".
              if (!object.Equals(dr[dc], dr[dc, DataRowVersion.Original])) {
                if (retVal.Length == 0)
                  retVal = dc.ColumnName + " Ny-> " + dr[dc].ToString() + " Gammel-> " + dr[dc, DataRowVersion.Original].ToString();
                else
                  retVal = retVal + ", " + dc.ColumnName + " Ny-> " + dr[dc].ToString() + " Gammel-> " + dr[dc, DataRowVersion.Original].ToString();
              }
            }
            cUserMessage.ShowMessage("Debug: Rad modifisert i " + dt.TableName + " - " + dr[0].ToString() + "Felter: " + retVal);
          }
          if (dr.RowState == DataRowState.Deleted) {
            // A deleted row has no current version, so its first column is read from the Original
            // version.
            cUserMessage.ShowMessage("Debug: Rad slettet i " + dt.TableName + " - " + dr[0, DataRowVersion.Original].ToString());
          }

        }
      }
    }

    public static void GetImages(ref DataSet _DataModel, string stable) {
      GetImages(ref _DataModel, stable, true);
    }
    /// <summary>
    /// Fills image from a thumbnail only for rows that have an image_id and a null image; any error
    /// message returned by GetThumbnailToByte is discarded.
    /// </summary>
    public static void GetImages(ref DataSet _DataModel, string stable, bool b_accept) {
      string sImage_id = "";
      string sLastErrMsg = "OK";

      foreach (DataRow dr in _DataModel.Tables[stable].Rows) {
        if (dr["image_id"].ToString().Length > 0 && dr["image"] == System.DBNull.Value) {
          sImage_id = dr["image_id"].ToString();
          dr["image"] = cImages.GetThumbnailToByte(ActiveDatabase.DatabaseHandler, sImage_id, out sLastErrMsg);
        }
      }
      // AcceptChanges marks every row of the table unchanged, which includes edits made before
      // this call, not only the loaded thumbnails.
      if (b_accept) {
        _DataModel.Tables[stable].AcceptChanges();
      }
    }

    public static void GetDocIcons(ref DataSet _DataModel, string stable) {
      GetDocIcons(ref _DataModel, stable, true);
    }
    public static void GetDocIcons(ref DataSet _DataModel, string stable, bool b_accept) {
      // Rows with a file name or an external URL and no icon get a PNG icon; the external URL is
      // used when both are present.
      foreach (DataRow dr in _DataModel.Tables[stable].Rows) {
        if ((dr["dok_filnavn"].ToString().Length > 0 || dr["external_url"].ToString().Length > 0) 
          && dr["icon"] == System.DBNull.Value) {
          System.Drawing.Image icon = cFDVImageRes.GetJTImage(cFunctions.GetDocumentFileIcon( 
            dr["external_url"].ToString().Length > 0 ? 
            dr["external_url"].ToString() : dr["dok_filnavn"].ToString(), false));
          MemoryStream ms = new MemoryStream();
          icon.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
          dr["icon"] = ms.ToArray();
        }
      }
      // As in GetImages, accepting clears every pending change in the table.
      if (b_accept) {
        _DataModel.Tables[stable].AcceptChanges();
      }
    }

    /// <summary>
    /// Runs the stamping for deleted, then modified, then added rows.
    /// </summary>
    public static void LogChanges(ref DataSet _DataModel, Hashtable ht_logtables) {
      LogChanges(ref _DataModel, DataRowState.Deleted, ht_logtables);
      LogChanges(ref _DataModel, DataRowState.Modified, ht_logtables);
      LogChanges(ref _DataModel, DataRowState.Added, ht_logtables);
    }
    /// <summary>
    /// Only Added and Modified set sState, so any other row state writes nothing.
    /// </summary>
    public static void LogChanges(ref DataSet _DataModel, DataRowState rowstate, Hashtable ht_logtables) {
      if (SetLogFields) {
        if (_DataModel.HasChanges(rowstate)) {
          string sState = "";
          if (rowstate == DataRowState.Added)
            sState = "created";
          else if (rowstate == DataRowState.Modified)
            sState = "modified";

          // Only the keys of ht_logtables are read, as table names; tables missing from the
          // DataSet are skipped.
          foreach (object os in ht_logtables.Keys) {
            if (_DataModel.Tables.Contains(os.ToString())) {
              DataTable dt = _DataModel.Tables[os.ToString()];
              //check if any rows added
              foreach (DataRow dr in dt.Rows) {
                if (dr.RowState == rowstate && sState.Length > 0) {
                  // Writes date_, user_ and osuser_ columns with the created or modified suffix,
                  // but only those that exist in the table.
                  if (dt.Columns.Contains("date_" + sState))
                    dr["date_" + sState] = DateTime.Now;
                  if (dt.Columns.Contains("user_" + sState))
                    dr["user_" + sState] = cStartData.JTUser;
                  if (dt.Columns.Contains("osuser_" + sState))
                    dr["osuser_" + sState] = cStartData.JTOSUser;
                }
              }
            }
          }
        }
      }
    }
    //generic static methods for generating id's
    public static string GetAutoNumber(
      string s_tablename, string s_fieldname, string s_siffer,
      string s_prefix, string s_suffix) {
      // Returns the next free id as a string, or "" after showing the error to the user. For
      // example, prefix "B", no suffix and siffer "4" look at 5-character values starting with "B"
      // whose characters 2 to 5 pass jobt_dbpk.is_number. A maximum of 0041 then yields "B0042".
      string sResult = "";
      try {
        // An empty s_siffer leaves 0 digits, and non-numeric text throws a FormatException that
        // the outer catch turns into a message.
        int siffer = 0;
        //antall siffer
        if (s_siffer.Length > 0)
          siffer = Convert.ToInt32(s_siffer);
        //hent lengden av prefix og sufix
        int ipref = s_prefix.Length;
        int isuff = s_suffix.Length;
        string sqlstmt = "";

        // Four cases narrow the search: prefix with suffix, prefix only, suffix only, or a digit
        // count only. The last branch takes the plain maximum of the column plus one.
        if (ipref > 0) {
          if (isuff > 0) {
            sqlstmt = "select " +
              isyDBC.isyNvl("max(" + isyDBC.isyToNum("substr(" + s_fieldname + ", " + (ipref + 1).ToString() + ", " + siffer.ToString() + ")") + ")", "0") + " + 1" +
              " from " + s_tablename +
              " where substr(" + s_fieldname + ", 1, " + ipref.ToString() + ") = '" + s_prefix.Replace("'", "''") + "'" +
              " and substr(" + s_fieldname + ", " + (ipref + siffer + 1).ToString() + ", " + isuff.ToString() + ") = '" + s_suffix.Replace("'", "''") + "'" +
              " and length(" + s_fieldname + ") = " + (ipref + isuff + siffer).ToString() + "" +
              " and jobt_dbpk.is_number(substr(" + s_fieldname + ", " + (ipref + 1).ToString() + ", " + siffer.ToString() + ")) = 1";
          }
          else {
            sqlstmt = "select " +
              isyDBC.isyNvl("max(" + isyDBC.isyToNum("substr(" + s_fieldname + ", " + (ipref + 1).ToString() + ", " + siffer.ToString() + ")") + ")", "0") + " + 1" +
              " from " + s_tablename +
              " where substr(" + s_fieldname + ", 1, " + ipref.ToString() + ") = '" + s_prefix.Replace("'", "''") + "'" +
              " and length(" + s_fieldname + ") = " + (ipref + siffer).ToString() + "" +
              " and jobt_dbpk.is_number(substr(" + s_fieldname + ", " + (ipref + 1).ToString() + ", " + siffer.ToString() + ")) = 1";
          }
        }
        else if (isuff > 0) {
          sqlstmt = "select " +
            isyDBC.isyNvl("max(" + isyDBC.isyToNum("substr(" + s_fieldname + ", 1, " + siffer.ToString() + ")") + ")", "0") + " + 1" +
            " from " + s_tablename +
            " where substr(" + s_fieldname + ", " + (siffer + 1).ToString() + ", " + isuff.ToString() + ") = '" + s_suffix.Replace("'", "''") + "'" +
            " and length(" + s_fieldname + ") = " + (isuff + siffer).ToString() + "" +
            " and jobt_dbpk.is_number(substr(" + s_fieldname + ", 1, " + siffer.ToString() + ")) = 1";
        }
        else if (siffer > 0) {
          sqlstmt = "select " +
            isyDBC.isyNvl("max(" + isyDBC.isyToNum(s_fieldname) + ")", "0") + " + 1" +
            " from " + s_tablename +
            " where length(" + s_fieldname + ") = " + siffer.ToString() + "" +
            " and jobt_dbpk.is_number(" + s_fieldname + ") = 1";
        }
        else {
          sqlstmt = "select " +
            isyDBC.isyNvl("max(" + s_fieldname + ")", "0") + " + 1" +
            " from " + s_tablename;
        }
        int itmp = -1;
        string s_ret = ActiveDatabase.DatabaseHandler.GetInteger(sqlstmt, ref itmp);
        if (s_ret != "OK") {
          throw new DatabaseException(s_ret);
        } else {
          // PadLeft never truncates, so with siffer 2 a value of 100 gives "B100".
          if (siffer > 0)
            sResult = s_prefix + itmp.ToString().PadLeft(siffer, '0') + s_suffix;
          else
            sResult = itmp.ToString();
        }
      } catch (DatabaseException ex) {
        // The callers take an empty id as none generated; the user is told why.
        cUserMessage.ShowMessage(ex.DatabaseMessage);
      } catch (Exception ex) {
        cUserMessage.ShowMessage(ex.Message);
      }
      return sResult;
    }

    public static int GenerateIdInCombinedPrimaryKey(string tableName, string columnName, string whereClause) {
      // whereClause is appended verbatim after the table name, so it must carry its own "where",
      // as in "where parent_id = 7". The result is then the maximum of the column within that
      // group, plus one.
      string sql = "select " + isyDBC.isyNvl("max(" + columnName + ")", "0") + " + 1" +
                   " from " + tableName + " " + whereClause;
      int result = -1;
      string s_ret = ActiveDatabase.DatabaseHandler.GetInteger(sql, ref result);
      // A non-"OK" status is raised as a DatabaseException.
      if (s_ret != "OK") {
        throw new DatabaseException(s_ret);
      }
      return result;
    }

    public static void SetChangedByAndDate(DataRow row) {
      // Both columns must exist, or the DataRow indexer throws an ArgumentException; the Try
      // variants below check first.
      row["endret_av"]   = cStartData.JTUser;
      row["endret_dato"] = DateTime.Now;
    }

    public static void SetCreatedByAndDate(DataRow row) {
      row["opprettet_av"]   = cStartData.JTUser;
      row["opprettet_dato"] = DateTime.Now;
    }

    public static void TrySetCreatedByAndDate(DataRow row) {
      //fill created by/date
      if (row.Table.Columns.Contains("opprettet_av"))
        row["opprettet_av"]   = cStartData.JTUser;
      if (row.Table.Columns.Contains("opprettet_dato"))
        row["opprettet_dato"] = DateTime.Now;
      if (row.Table.Columns.Contains("created_by"))
        row["created_by"] = cStartData.JTUser;
      if (row.Table.Columns.Contains("created_date"))
        row["created_date"] = DateTime.Now;
    }

    public static void TrySetModifiedByAndDate(DataRow row) {
      //fill modified by/date
      if (row.Table.Columns.Contains("endret_av"))
        row["endret_av"]   = cStartData.JTUser;
      if (row.Table.Columns.Contains("endret_dato"))
        row["endret_dato"] = DateTime.Now;
      if (row.Table.Columns.Contains("modified_by"))
        row["modified_by"] = cStartData.JTUser;
      if (row.Table.Columns.Contains("modified_date"))
        row["modified_date"] = DateTime.Now;
    }
    //P85210: When drawings_approved = 0 drawings_approved_by and drawings_approved_date should be null
    public static void TrySetDrawingsApprovedByAndDate(DataRow row) {
      // An empty or null approval is stored as "0". "0" clears the approver and the date. Any
      // other value stamps the current user and time again on each call.
      if (row.Table.Columns.Contains("drawings_approved")) {
        if (row["drawings_approved"].ToString() == "") {
          row["drawings_approved"] = "0";
        }
        if (row["drawings_approved"].ToString() == "0") {
          if (row.Table.Columns.Contains("drawings_approved_by")) {
            row["drawings_approved_by"]   = System.DBNull.Value;
          }
          if (row.Table.Columns.Contains("drawings_approved_date")) {
            row["drawings_approved_date"] = System.DBNull.Value;
          }
        } else {
          if (row.Table.Columns.Contains("drawings_approved_by")) {
            row["drawings_approved_by"]   = cStartData.JTUser;
          }
          if (row.Table.Columns.Contains("drawings_approved_date")) {
            row["drawings_approved_date"] = DateTime.Now;
          }
        }
      }
    }

    /// <summary>
    /// Unlike RunSQLCommand, it throws a DatabaseException on a non-"OK" status and returns the
    /// count the handler reports.
    /// </summary>
    public static int ExecuteNonQuery(DatabaseHandler databaseHandler, string sqlStatement) {
      int result = -1;
      databaseHandler.NewNonQueryCommand(sqlStatement);
      string retVal = databaseHandler.ExecuteNonQuerySQL(ref result);
      if (retVal != "OK") {
        throw new DatabaseException(retVal);
      }
      return result;
    }
    #endregion
    }
}
