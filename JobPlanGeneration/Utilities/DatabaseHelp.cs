/*
 * Builds dialect-specific SQL fragments and parameterised insert, update and delete statements for
 * DataSet tables, and lazily caches configuration values read from jtparameters. DBProvider and
 * DatabaseType are read on every call to choose between SQL Server functions (convert, isnull,
 * datepart) and to_char, to_date and nvl, so they must be set before any SQL is generated. The
 * field list, the ? lists and GenerateParameters walk a table's columns in one order with one
 * filter, so each marker lines up with one parameter. Table writes turn a non-OK handler status
 * into a DatabaseException; the Run*Command methods return it as text.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using CommonLibraries.DatabaseManager;

namespace JobPlanGeneration.Utilities
{
	/// <summary>
	/// This library is for generic database methods
	/// </summary>
	public class DatabaseHelp
	{
		/// <summary>
		/// The string caches are shared by every caller in the process: each is filled on first
		/// request, from whichever connection is passed then, and is not reloaded once it holds a
		/// non-null value.
		/// </summary>
		static private string _CodePlanName;
		/// <summary>
		/// Zero doubles as the not-yet-loaded marker, so a stored value of 0 or an unreadable
		/// parameter makes NoOfEquipLevels query again on every call.
		/// </summary>
		static private int _NoOfEquipLevels;
		static private string _DBProvider;						// Database provider name
		static private string _DatabaseType;						// Database name
		static private string _JobResourceType = null;
		static private string _AutoPlanNextJobWhenClosed = null;
		static private string _GenJobPlanFrom = null;

/// <summary>
/// This field sets the database provider type
/// </summary>
		static public string DBProvider
		{
			// Needs to be set before any of the SQL-building methods run, since each of them reads
			// it at call time to choose a dialect.
			set
			{
				DatabaseHelp._DBProvider = value;
			}
			get
			{
				return DatabaseHelp._DBProvider;
			}
		}

/// <summary>
/// This field returns the database nametype
/// </summary>
		static public string DatabaseType
		{
			set
			{
				DatabaseHelp._DatabaseType = value;
			}
			get
			{
				return DatabaseHelp._DatabaseType;
			}
		}

/// <summary>
/// This field returns the correct timestamp field name
/// </summary>
		static public string TimestampFieldname
		{
			get
			{
				// The SQL Server name is used when the provider is MSAccess or SQLServer, or the
				// database type is SQLServer. This same three-way test picks the SQL Server
				// dialect in the methods below, so a new provider value has to be added to each of
				// them.
				if (DatabaseHelp.DBProvider == "MSAccess" || DatabaseHelp.DBProvider == "SQLServer" || DatabaseHelp.DatabaseType == "SQLServer")
					return "timestamp_field";
				else
					return "timestamp";
			}
		}
		static public bool UseOnlyDatesJPGen { get; set; }

		static public bool CheckUpdatePriv(string module)
		{
			return true;
		}

		/// <summary>
		/// This method is for code planning
		/// </summary>
		static public string CodePlanName(DatabaseHandler conn)
		{
			// GetDBText yields DBNull when the parameter is missing or empty, and
			// DBNull.ToString() gives an empty string, so a missing parameter is cached as an
			// empty string and not queried again.
			if (_CodePlanName == null)
				_CodePlanName = DatabaseHelp.GetDBText(conn, "select parametervalue from jtparameters where parametername = 'EquipCodePlan'").ToString();
			return _CodePlanName;
		}
		/// <summary>
		/// This and the next two methods follow the CodePlanName pattern: one query per process for
		/// their parameter, with the result cached as a string.
		/// </summary>
		static public string JobResourceType(DatabaseHandler conn)
		{
			if (_JobResourceType == null)
				_JobResourceType = DatabaseHelp.GetDBText(conn, "select parametervalue from jtparameters where parametername = 'JOBRESOURCETYPE'").ToString();
			return _JobResourceType;
		}
		static public string GenJobPlanFrom(DatabaseHandler conn)
		{
			if (_GenJobPlanFrom == null)
				_GenJobPlanFrom = DatabaseHelp.GetDBText(conn, "select parametervalue from jtparameters where parametername = 'GENJOBPLANFROM'").ToString();

			return _GenJobPlanFrom;
		}
		static public string AutoPlanNextJobWhenClosed(DatabaseHandler conn)
		{
			if (_AutoPlanNextJobWhenClosed == null)
				_AutoPlanNextJobWhenClosed = DatabaseHelp.GetDBText(conn, "select parametervalue from jtparameters where parametername = 'AutoPlanNextJobWhenClosed'").ToString();

			return _AutoPlanNextJobWhenClosed;
		}
		/// <summary>
		/// This method returns the number of equipment levels
		/// </summary>
		static public int NoOfEquipLevels(DatabaseHandler conn)
		{
			// Loads only while the cache is 0. A missing parameter gives DBNull, which
			// Convert.ToInt32 rejects, and non-numeric text also throws; the catch turns both
			// cases into 0.
			if (_NoOfEquipLevels == 0)
			{
				try
				{
					_NoOfEquipLevels = Convert.ToInt32(DatabaseHelp.GetDBText(conn, "select parametervalue from jtparameters where parametername = 'NoOfLevelsEquip'"));
				}
				catch 
				{
					_NoOfEquipLevels = 0;
				}
			}
					return _NoOfEquipLevels;
		}
		static public int GetAreaCodeLevel(DatabaseHandler conn)
		{
			// Picks the code level from the code plan name. For "EBL" it is five below the
			// equipment level count, so 8 levels gives 3, and if NoOfEquipLevels returns 0 the
			// result is -5. "EBA" gives 1, "TFM" gives 3, and any other name falls through to 1.
			if (DatabaseHelp.CodePlanName(conn) == "EBL")
			{
				return DatabaseHelp.NoOfEquipLevels(conn) - 5;
			}
			else if (DatabaseHelp.CodePlanName(conn) == "EBA")
			{
				return 1;
			}
			else if (DatabaseHelp.CodePlanName(conn) == "TFM")
			{
				return 3;
			}
			return 1;
		}



			// define parametres needed

		struct oldparam
		{
			/// <summary>
			/// Holds a key column's name, mapped type and MaxLength during the column walk in
			/// GenerateParameters, so that its old-value parameter can be added after all the
			/// new-value parameters.
			/// </summary>
			public string colname;
			public string coltype;
			public int collength;
		}

		static public bool IsIntegerNumber(string strNumber)
		{
			// Accepts an optional leading + or - followed by one or more digits and nothing else:
			// "+12" and "-7" match, while "1.5", " 12" and the empty string do not. The digit
			// count is unbounded, so a match may still be too large for an int.
			System.Text.RegularExpressions.Regex objIntPattern = new System.Text.RegularExpressions.Regex("^(\\+|-)?\\d+$");
			return objIntPattern.IsMatch(strNumber);
		}
		static public int ObjectIdToInt(object obj)
		{
			try
			{
				// Returns 0 for anything that is not plain integer text. The catch also turns a
				// null obj (ToString on null throws) and values outside the int range, such as
				// "99999999999", into 0, so 0 cannot be told apart from a real zero id.
				if (obj.ToString().Length > 0 && DatabaseHelp.IsIntegerNumber(obj.ToString()))
					return Convert.ToInt32(obj);
				else
					return 0;
			}
			catch
			{
				return 0;
			}
		}
		static public string to_char(string s_field)
		{
			// The single-argument form passes an empty format. On SQL Server that ends in the
			// final double precision branch; elsewhere it emits to_char(field) with no format.
			return DatabaseHelp.to_char(s_field, "");
		}
		/// <summary>
		/// On SQL Server the format text is matched exactly after upper-casing, quote marks
		/// included. The doubled-quote variants are for SQL that will itself sit inside a quoted
		/// string, so literal separators in their output are doubled too. A format that matches
		/// nothing is not reported; it falls back to a numeric conversion.
		/// </summary>
		static public string to_char(string s_field, string s_format)
		{
			if (DatabaseHelp.DBProvider == "MSAccess" || DatabaseHelp.DBProvider == "SQLServer" || DatabaseHelp.DatabaseType == "SQLServer")
			{
				// Example: field d with 'MM' gives
				// right('0'+convert(varchar(2),datepart(month,d)),2), so month 3 comes out as
				// "03".
				if (s_format.ToUpper() == "'YYYY'")
					return "convert(varchar," + "datepart(year," + s_field + "))";
				else if (s_format.ToUpper() == "''YYYY''")
					return "convert(varchar," + "datepart(year," + s_field + "))";
				else if (s_format.ToUpper() == "'MM'")
					return "right('0'+" + "convert(varchar(2),datepart(month," + s_field + ")),2)";
				else if (s_format.ToUpper() == "'DD.MM.YYYY HH24:MI:SS'")
					return "convert(varchar(10), " + s_field + ", 104) + ' ' + " + "convert(varchar(8), " + s_field + ", 108)";
				else if (s_format.ToUpper() == "''DD.MM.YYYY - HH24.MI.SS''")
					return "convert(varchar(10), " + s_field + ", 104) + '' - '' + " + "convert(varchar(8), " + s_field + ", 108)";
				else if (s_format.ToUpper() == "''DD.MM.YYYY - HH24.MI''")
					return "convert(varchar(10), " + s_field + ", 104) + '' - '' + " + "substring(convert(varchar(8), " + s_field + ", 108), 1, 5)";
				else if (s_format.ToUpper() == "''DD.MM.YYYY - HH.MI''")
					return "convert(varchar(10), " + s_field + ", 104) + '' - '' + " + "substring(convert(varchar(8), " + s_field + ", 108), 1, 5)";
				else if (s_format.ToUpper() == "'HH24:MI:SS'")
					return "convert(varchar(8), " + s_field + ", 108)";
				else if (s_format.ToUpper() == "'DD.MM.YYYY'")
					return "convert(varchar(10), " + s_field + ", 104)";
				else if (s_format.ToUpper() == "''YYYY.MM.DD''")
					return "convert(varchar," + "datepart(year," + s_field + "))" + " + ''.'' + " +
						"right(''0''+" + "convert(varchar(2),datepart(month," + s_field + ")),2)" + " + ''.'' + " + 
						"right(''0''+" + "convert(varchar(2),datepart(day," + s_field + ")),2)";
				else if (s_format.ToUpper() == "''DD.MM.YYYY''")
					return "convert(varchar(10), " + s_field + ", 104)";
				else if (s_format.ToUpper() == "'MM.YYYY'")
					return "substring(convert(varchar(10), " + s_field + ", 104), 4, 7)";
				else if (s_format.ToUpper() == "''MM.YYYY''")
					return "substring(convert(varchar(10), " + s_field + ", 104), 4, 7)";
				else if (s_format.ToUpper() == "'YYYY-IW'")
					return "convert(varchar(4)," + "datepart(year," + s_field + "))" + " + '-' + " + "convert(varchar(2)," + "datepart(isowk, " + s_field + ")" + ")";
				else if (s_format.ToUpper() == "''YYYY-IW''")
					return "convert(varchar(4)," + "datepart(year," + s_field + "))" + " + ''-'' + " + "convert(varchar(2)," + "datepart(isowk, " + s_field + ")" + ")";
				else if (s_format.ToUpper() == "'IW'")
					return "convert(varchar(2), " + "datepart(isowk, " + s_field + ")" + ")";
				else if (s_format.ToUpper() == "''IW''")
					return "convert(varchar(2), " + "datepart(isowk, " + s_field + ")" + ")";
				else if (s_format.ToUpper() == "'J'")
					return "convert(varchar," + "datediff(dd, 0, " + s_field + ") + 2415021" + ")";
				else if (s_format.ToUpper() == "''J''")
					return "convert(varchar," + "datediff(dd, 0, " + s_field + ") + 2415021" + ")";
				else if (s_format == "Integer") 
				{
					// "Integer" is compared case-sensitively, unlike the date formats. The bigint
					// conversion comes first so the resulting text has no decimal part.
					string retv = "convert(varchar, convert(bigint, " + s_field + "))";
					return retv;
				}
				else
					return "convert(varchar, convert(double precision, " + s_field + "))";
			}
			else
			{
				// Other dialects pass the format through unchanged. "Integer" is only a marker for
				// the SQL Server branch, so both it and an empty format give to_char(field).
				if (s_format.Length > 0 && s_format != "Integer")
					return "to_char(" + s_field + "," + s_format + ")";
				else
					return "to_char(" + s_field + ")";
			}
		}
		static public string to_number(string s_field)
		{
			// On SQL Server the value goes through convert(int, ...), so it must fit in an int.
			if (DatabaseHelp.DBProvider == "MSAccess" || DatabaseHelp.DBProvider == "SQLServer" || DatabaseHelp.DatabaseType == "SQLServer")
			{
				return "convert(int, " + s_field + ")";
			}
			else
			{
				return "to_number(" + s_field + ")";
			}
		}
		static public string to_date(string s_field, string s_format)
		{
			if (DatabaseHelp.DBProvider == "MSAccess" || DatabaseHelp.DBProvider == "SQLServer" || DatabaseHelp.DatabaseType == "SQLServer")
			{
				// Format matching works as in to_char, but only single-quoted forms are
				// recognised. 'YYYY', 'MM' and any unrecognised format use a plain
				// convert(datetime, ...) with no style. For 'DDMMYYYY', substring reorders the
				// text (characters 5-8, then 3-4, then 1-2) into year-month-day order, and it is
				// then converted with the same style as 'YYYYMMDD'.
				if (s_format.ToUpper() == "'YYYY'")
					return "convert(datetime," + s_field + ")";
				else if (s_format.ToUpper() == "'MM'")
					return "convert(datetime," + s_field + ")";
				else if (s_format.ToUpper() == "'DD.MM.YYYY HH24:MI:SS'")
					return "convert(datetime, " + s_field + ", 104)";
				else if (s_format.ToUpper() == "'YYYY-MM-DD HH24:MI:SS'")
					return "convert(datetime, " + s_field + ", 120)";
				else if (s_format.ToUpper() == "'DD.MM.YYYY'")
					return "convert(datetime," + s_field + ", 104)";
				else if (s_format.ToUpper() == "'DDMMYYYY'")
					return "convert(datetime, (substring(" + s_field + ", 5, 4) + substring(" + s_field + ", 3, 2) + substring(" + s_field + ", 1, 2)), 112)";
				else if (s_format.ToUpper() == "'YYYYMMDD'")
					return "convert(datetime, " + s_field + ", 112)";
				else
					return "convert(datetime, " + s_field + ")";
			}
			else
			{
				// Outside SQL Server the format is appended verbatim, so the caller supplies it
				// with its own quotes, as in to_date(x,'DD.MM.YYYY').
				if (s_format.Length > 0)
					return "to_date(" + s_field + "," + s_format + ")";
				else
					return "to_date(" + s_field + ")";
			}
		}
		static public string gardetoNvl (string s_field, string s_nullval)
		{
			// Gives the field, or the replacement when the field is NULL. s_nullval is inserted as
			// SQL text, so a string replacement needs its own quotes.
			if (DatabaseHelp.DBProvider == "MSAccess" || DatabaseHelp.DBProvider == "SQLServer" || DatabaseHelp.DatabaseType == "SQLServer")
			{
				return "isnull(" + s_field + "," + s_nullval + ")";
			}
			else
			{
				return "nvl(" + s_field + "," + s_nullval + ")";
			}
		}
		static public string gardetoDateToInt(string fieldname)
		{
			// Turns a date column into an integer day count, so dates can be compared or
			// subtracted as whole days. On SQL Server it is built from the helpers: to_char with
			// 'J' yields a datediff day count as text, and to_number wraps that in convert(int,
			// ...).
			if (DatabaseHelp.DBProvider == "MSAccess" || DatabaseHelp.DBProvider == "SQLServer" || DatabaseHelp.DatabaseType == "SQLServer")
			{
				return DatabaseHelp.to_number(DatabaseHelp.to_char(fieldname, "'J'"));
			}
			else
			{
				return "to_number(to_char(" + fieldname + ", 'J'))";
			}
		}
		static public string gardetoDateToInt(DateTime datevalue)
		{
			// The DateTime is written as a dd.MM.yyyy literal, so its time of day is dropped. On
			// SQL Server, to_date upper-cases 'dd.mm.yyyy' and matches the 'DD.MM.YYYY' case, so
			// the literal is parsed with the dotted day-month-year style before the same 'J'
			// conversion as the column overload.
			if (DatabaseHelp.DBProvider == "MSAccess" || DatabaseHelp.DBProvider == "SQLServer" || DatabaseHelp.DatabaseType == "SQLServer")
			{
				return DatabaseHelp.to_number(DatabaseHelp.to_char(DatabaseHelp.to_date("'" + datevalue.ToString("dd.MM.yyyy") + "'",
					"'dd.mm.yyyy'"), "'J'"));
			}
			else
			{
				return "to_number(to_char(to_date('" + datevalue.ToString("dd.MM.yyyy") + "'," +
					"'dd.mm.yyyy'),'J'))";
			}
		}
		static public string GenerateInsertParamsList(DataSet ds, string s_tablename, List<string> dspfields)
		{
			// Emits one ? per column, in column order, for columns that are not listed in
			// dspfields and have a JTDataType mapping, so three such columns give "?,?,?".
			// dspfields is checked against the lower-cased column name, so its entries must be
			// lower case. s_tablename must name a table in ds.
			string s_insparams = "";
			System.Data.DataTable dt = ds.Tables[s_tablename];
			foreach (DataColumn dc in dt.Columns)
			{
				if (dspfields == null || (dspfields != null && !dspfields.Contains(dc.ColumnName.ToLower())))
				{
					if (DatabaseHelp.JTDataType(dc.DataType.ToString()).Length > 0)
						s_insparams = s_insparams + "," + "?";
				}
			}
			// Removes the comma added before the first marker. With no eligible columns the result
			// stays empty.
			if (s_insparams.Length > 1)
				s_insparams = s_insparams.Substring(1);

			return s_insparams;
		}
		static public string GenerateUpdateParamsList(DataSet ds, string s_tablename, List<string> dspfields)
		{
			// Builds "name = ?" pairs for the same columns as the insert list by emitting each " =
			// ?" before the next name. With columns a and b the loop produces " = ?,a = ?,b".
			string s_upsparams = "";
			System.Data.DataTable dt = ds.Tables[s_tablename];
			foreach (DataColumn dc in dt.Columns)
			{
				if (dspfields == null || (dspfields != null && !dspfields.Contains(dc.ColumnName.ToLower())))
				{
					if (DatabaseHelp.JTDataType(dc.DataType.ToString()).Length > 0)
						s_upsparams = s_upsparams + " = ?" + "," + dc.ColumnName.ToLower();
				}
			}
			if (s_upsparams.Length > 1)
				s_upsparams = s_upsparams.Substring(5) + " = ? ";

			return s_upsparams;
		}
		static public string GenerateFieldList(DataSet ds, string s_tablename, string s_prefix, List<string> dspfields)
		{
			// Column names are lower-cased and given s_prefix, so the prefix "t." gives "t.a,t.b".
			// The filter and order are the same as in the placeholder lists, so the names line up
			// with the ? markers. A table missing from ds gives an empty string.
			string columnlist = "";
			System.Data.DataTable dt = ds.Tables[s_tablename];
			if (dt != null)
			{
				foreach (DataColumn dc in dt.Columns)
				{
					if (dspfields == null || (dspfields != null && !dspfields.Contains(dc.ColumnName.ToLower())))
					{
						if (DatabaseHelp.JTDataType(dc.DataType.ToString()).Length > 0)
							columnlist = columnlist + "," + s_prefix + dc.ColumnName.ToLower();
					}
				}
				if (columnlist.Length > 1)
					columnlist = columnlist.Substring(1);

			}
			return columnlist;
		}
		// set column data type
		static public string JTDataType(string s_type)
		{
			// Maps a .NET type name, as produced by Type.ToString(), to a storage type label. Any
			// type not listed here, such as System.Guid, maps to an empty string, and the list and
			// parameter builders in this class leave such columns out.
			if (s_type == "System.Boolean") 
				return "varchar2"; else 
			if (s_type == "System.Byte") 
				return "int"; else
			if (s_type == "System.Char") 
				return "varchar2"; else
			if (s_type == "System.DateTime") 
				return "date"; else
			if (s_type == "System.Decimal") 
				return "double"; else
			if (s_type == "System.Double") 
				return "double"; else
			if (s_type == "System.Int16") 
				return "int"; else
			if (s_type == "System.Int32") 
				return "int"; else
			if (s_type == "System.Int64") 
				return "int"; else
			if (s_type == "System.SByte") 
				return "int"; else
			if (s_type == "System.Single") 
				return "double"; else
			if (s_type == "System.String") 
				return "varchar2"; else
			if (s_type == "System.TimeSpan") 
				return "double"; else
			if (s_type == "System.UInt16") 
				return "int"; else
			if (s_type == "System.UInt32") 
				return "int"; else
			if (s_type == "System.UInt64") 
				return "int";  else
			if (s_type == "System.Byte[]") 
				return "blob"; 

			return "";
		}
		// get .NET data type
		static public Type GetNetDataType(string s_type, string s_scale, bool usedecimaldatatype)
		{
			// Expects the lower-cased database type name. Numeric names give decimal when
			// usedecimaldatatype is set and double otherwise. date and datetime give DateTime,
			// "byte[]" gives a byte array, and everything else, varchar types included, is read as
			// string.
			if (s_type == "number" || s_type == "int" || s_type == "float" || s_type == "numeric")
				if (usedecimaldatatype)
					return typeof(decimal);
				else
					return typeof(double);
			else if (s_type == "date" || s_type == "datetime")
				return typeof(DateTime);
			else if (s_type == "byte[]")
				return typeof(byte[]);
			else
				return typeof(string);
		}
		static public void GenerateParameters(DatabaseHandler conn, 
			DataSet ds, string s_tablename, string s_dmlevent, List<string> pk_fields, List<string> dspfields)
		{

				// read columns
			System.Data.DataTable dt = ds.Tables[s_tablename];
			// Key columns are collected here during the column walk, keyed by lower-cased column
			// name, so their old-value parameters can be added after all the new-value ones.
			System.Collections.Hashtable oldparamlist = new System.Collections.Hashtable();
			foreach (System.Data.DataColumn dc in dt.Columns)
			{
				if (dspfields == null || (dspfields != null && !dspfields.Contains(dc.ColumnName.ToLower())))
				{
					string coltype = DatabaseHelp.JTDataType(dc.DataType.ToString());
					if (coltype.Length > 0)
					{
						// pk_fields is matched against the lower-cased column name, so key names
						// must be lower case to be recognised. Key columns get NewParameterNew and
						// other columns NewParameter, both only for Insert and Update; a Delete
						// adds no new-value parameters.
						if (pk_fields != null && pk_fields.Contains(dc.ColumnName.ToLower()))
						{
							if (s_dmlevent == "Insert" || s_dmlevent == "Update")
								conn.NewParameterNew(s_dmlevent, dc.ColumnName, coltype, dc.MaxLength);
						
							oldparam oldp = new oldparam();
							oldp.colname = dc.ColumnName;
							oldp.coltype = coltype;
							oldp.collength = dc.MaxLength;
							oldparamlist.Add(dc.ColumnName.ToLower(), oldp);
						}
						else
						{
							if (s_dmlevent == "Insert" || s_dmlevent == "Update")
								conn.NewParameter(s_dmlevent, dc.ColumnName, coltype, dc.MaxLength);
						}
					}
				}
			}
			// Old-value parameters follow in pk_fields order, which is the order of the ? markers
			// in the where clauses built by DeleteFromTable and UpdateTable. For an Update on
			// columns id and name with key id, the order is id (new), name (new), id (old).
			if (pk_fields != null)
			{
				foreach (string s_keypar in pk_fields)
				{
					if (oldparamlist.ContainsKey(s_keypar.ToLower()))
					{
						oldparam oldp = (oldparam) oldparamlist[s_keypar.ToLower()];
						conn.NewParameterOld(s_dmlevent, oldp.colname, oldp.coltype, oldp.collength);
					}
				}
			}
		}

/// <summary>
/// Creates a Datatable with the correct columns and data types
/// </summary>
		static public DataTable CreateDataTable(DatabaseHandler conn, string tablename, string table_dbname)
		{
			// Numeric columns become double with this overload.
			return DatabaseHelp.CreateDataTable(conn, tablename, table_dbname, false);
		}
		static public DataTable CreateDataTable(DatabaseHandler conn, string tablename, string table_dbname, bool usedecimaldatatype)
		{
			DataTable retdt = null;
			string retv = "OK";
			try
			{
				// read columns
				System.Data.DataSet table_columns = new DataSet();
				// Column metadata comes from isyfdvtabcolumns for the upper-cased database table
				// name, in column_id order, so the DataTable's columns follow the stored column
				// order.
				retv = conn.GetDataSet(table_columns, tablename, "select * from isyfdvtabcolumns where table_name = '" + table_dbname.ToUpper() + "' order by column_id");
				if (retv != "OK")
					throw new DatabaseException(retv);

				// create datatable
				if (table_columns.Tables.Count > 0)
				{
					// The table and its columns take lower-cased names, which is the form that the
					// dspfields and key checks in this class compare against.
					retdt = new DataTable(tablename.ToLower());
					foreach (DataRow dr in table_columns.Tables[0].Rows)
					{
						 // SQLServer does not operate with binary data types (BLOB)
						if (DatabaseHelp.DBProvider == "SQLServer")
						{
							// With the SQLServer provider, types ending in VARBINARY are skipped,
							// checked after upper-casing. Only DBProvider is tested here, not
							// DatabaseType.
							if (!dr["data_type"].ToString().ToUpper().EndsWith("VARBINARY"))
							{
								// Only string columns get a MaxLength, taken from data_length when
								// it is present; other columns keep the DataColumn default of -1.
								DataColumn dc = null;
								dc = new DataColumn(dr["column_name"].ToString().ToLower(),
									DatabaseHelp.GetNetDataType(dr["data_type"].ToString().ToLower(), dr["data_scale"].ToString().ToLower(), usedecimaldatatype));
								// problem with long text strings added
								if (dr["data_length"].ToString().Length > 0 && dc.DataType == typeof(string))
									dc.MaxLength = Convert.ToInt32(dr["data_length"]);

								retdt.Columns.Add(dc);
							}
						}
						else
						{
							// For other providers, types ending in LOB are skipped. This test is
							// case-sensitive, so it applies only when the catalogue reports the
							// type in upper case.
							if (!dr["data_type"].ToString().EndsWith("LOB"))
							{
								DataColumn dc = null;
								dc = new DataColumn(dr["column_name"].ToString().ToLower(),
									DatabaseHelp.GetNetDataType(dr["data_type"].ToString().ToLower(), dr["data_scale"].ToString().ToLower(), usedecimaldatatype));
								// problem with long text strings added
								if (dr["data_length"].ToString().Length > 0 && dc.DataType == typeof(string))
									dc.MaxLength = Convert.ToInt32(dr["data_length"]);

								retdt.Columns.Add(dc);
							}
						}
					}
				}
			}
			catch (Exception)
			{
			}

			// Any failure above, including a non-OK status from GetDataSet, is caught. The caller
			// then gets null, or a table holding only the columns added before the failure, and
			// has to check for that.
			return retdt;
		}

		static public string DeleteFromTable(DatabaseHandler conn, 
			DataSet ds, string s_tablename, string s_tabdbname, List<string> in_isyepkfields, List<string> dspfields)
		{
			string retv = "OK";
			DataTable dt = ds.Tables[s_tablename];
			string s_keypars = "";
			// Key columns come from the caller's list if one is given, else from the DataTable's
			// PrimaryKey, else from isyfdvtabpkfields in position order. Names taken from
			// PrimaryKey keep their case, while names read from the database are lower-cased.
			List<string> pk_fields = in_isyepkfields;
			if (pk_fields == null)
			{
				pk_fields = new List<string>();

				// read primary key
				foreach (DataColumn dc in dt.PrimaryKey)
				{
					pk_fields.Add(dc.ColumnName);
				}
				if (pk_fields == null || pk_fields.Count == 0)
				{
					// try with DB table
					System.Data.DataTable db_pkfields = DatabaseHelp.GetDataTable(conn, "select column_name from isyfdvtabpkfields where table_name = '"
						+ s_tabdbname.ToUpper() + "' order by position");
					if (db_pkfields.Rows.Count > 0)
					{
						foreach (DataRow dr in db_pkfields.Rows)
						{
							pk_fields.Add(dr[0].ToString().ToLower());
						}
					}
				}
			}

			if (pk_fields != null)
			{
				foreach (string s_keypar in pk_fields)
				{
					// Each key adds " and name = ?", and Substring(5) then drops the first " and
					// ": keys a and b give "a = ? and b = ?". With no keys the where clause is
					// empty.
					s_keypars = s_keypars + " and " + s_keypar + " = ?";
				}
			}
			if (s_keypars.Length > 0)
				s_keypars = s_keypars.Substring(5); ;

			string s_sqlstatement = "Delete " + "from " + s_tabdbname + " where " + s_keypars;
			
			// The delete command is created first. GenerateParameters with "Delete" then adds only
			// the key old-value parameters, one per ? in the where clause.
			conn.NewDeleteCommand(s_sqlstatement);

			DatabaseHelp.GenerateParameters(conn, ds, s_tablename, "Delete", pk_fields, dspfields);

			// A non-OK status from the handler is thrown as a DatabaseException, so "OK" is the
			// only value this method returns.
			retv = conn.DeleteFromTable(dt);
			if (retv != "OK")
			{
				throw new DatabaseException(retv);
			}
			return retv;
		}
		static public string InsertIntoTable(DatabaseHandler conn, 
			DataSet ds, string s_tablename, string s_tabdbname, List<string> in_isyepkfields, List<string> dspfields)
		{
			// The existence check runs only when the caller passes key fields. It looks only at
			// rows in the Added state and runs one count query per such row.
			if (in_isyepkfields != null)
			{
				foreach (DataRow dr in ds.Tables[s_tablename].Rows)
				{
					if (dr.RowState == DataRowState.Added)
					{
						string s_keypars = "";
						string keylist = "";
						List<string> pk_fields = in_isyepkfields;
						if (pk_fields == null)
						{
							pk_fields = new List<string>();

								// read primary key
							foreach (DataColumn dc in ds.Tables[s_tablename].PrimaryKey)
							{
								pk_fields.Add(dc.ColumnName);
							}
							if (pk_fields == null || pk_fields.Count == 0)
							{
									// try with DB table
								System.Data.DataTable db_pkfields = DatabaseHelp.GetDataTable(conn, "select column_name from isyfdvtabpkfields where table_name = '"
									+ s_tabdbname.ToUpper() + "' order by position");
								if (db_pkfields.Rows.Count > 0)
								{
									foreach (DataRow dr2 in db_pkfields.Rows)
									{
										pk_fields.Add(dr2[0].ToString().ToLower());
									}
								}
							}
						}

						foreach (string s_keypar in pk_fields)
						{
							// Keys missing from the table or holding an empty value are left out
							// of the check. String keys are quoted with embedded single quotes
							// doubled, so ab'c becomes 'ab''c'; other values are written as their
							// ToString text.
							if (dr.Table.Columns[s_keypar] != null && dr[s_keypar].ToString().Length > 0)
							{
								if (dr.Table.Columns[s_keypar].DataType == typeof(string))
									s_keypars = s_keypars + " and " + s_keypar + " = '" + dr[s_keypar].ToString().Replace("'", "''") + "'";
								else
									s_keypars = s_keypars + " and " + s_keypar + " = " + dr[s_keypar].ToString();
								keylist = keylist + ", " + dr[s_keypar].ToString();
							}
						}

						// Substring(4) drops " and" and leaves a leading space, which SQL ignores.
						// If an existing row matches the given key values, the whole insert is
						// abandoned with a DatabaseException before anything is written.
						if (s_keypars.Length > 0 && DatabaseHelp.GetDBInt(conn, "select count(*) from " + s_tabdbname + " where " + s_keypars.Substring(4)) > 0)
						{
							throw new DatabaseException("Dette objektet eksisterer allerede");
						}
					}
				}
			}
			string retv = "OK";
			DataTable dt = ds.Tables[s_tablename];
			// The field list and the ? list come from the same column walk, giving for example
			// "Insert into T (a,b) values (?,?)".
			string s_sqlstatement = "Insert " + "into " + s_tabdbname + " (" +
				DatabaseHelp.GenerateFieldList(ds, s_tablename, "", dspfields) + ") values (" + DatabaseHelp.GenerateInsertParamsList(ds, s_tablename, dspfields) + ")";

			conn.NewInsertCommand(s_sqlstatement);

			// Passing null key fields makes every column a plain new-value parameter in column
			// order, matching the values list.
			DatabaseHelp.GenerateParameters(conn, ds, s_tablename, "Insert", null, dspfields);

			retv = conn.InsertIntoTable(dt);
			if (retv != "OK")
			{
				throw new DatabaseException(retv);
			}
			return retv;
		}
		static public string UpdateTable(DatabaseHandler conn, 
			DataSet ds, string s_tablename, string s_tabdbname, List<string> in_isyepkfields, List<string> dspfields)
		{
			string retv = "OK";
			DataTable dt = ds.Tables[s_tablename];
			string s_keypars = "";
			// Keys are resolved the same way as in DeleteFromTable.
			List<string> pk_fields = in_isyepkfields;
			if (pk_fields == null)
			{
				pk_fields = new List<string>();

				// read primary key
				foreach (DataColumn dc in ds.Tables[s_tablename].PrimaryKey)
				{
					pk_fields.Add(dc.ColumnName);
				}
				if (pk_fields == null || pk_fields.Count == 0)
				{
					// try with DB table
					System.Data.DataTable db_pkfields = DatabaseHelp.GetDataTable(conn, "select column_name from isyfdvtabpkfields where table_name = '"
						+ s_tabdbname.ToUpper() + "' order by position");
					if (db_pkfields.Rows.Count > 0)
					{
						foreach (DataRow dr in db_pkfields.Rows)
						{
							pk_fields.Add(dr[0].ToString().ToLower());
						}
					}
				}
			}
			if (pk_fields != null)
			{
				foreach (string s_keypar in pk_fields)
				{
					s_keypars = s_keypars + " and " + s_keypar + " = ?";
				}
			}
			if (s_keypars.Length > 0)
				s_keypars = s_keypars.Substring(5); ;
	
			// The set list covers every eligible column, key columns included, and the where
			// clause matches on the keys. A key therefore has separate new-value and old-value
			// parameters, as in "Update T set id = ?,name = ?  where id = ?".
			string s_sqlstatement = "Update " + s_tabdbname + " set " + DatabaseHelp.GenerateUpdateParamsList(ds, s_tablename, dspfields) + " where " + s_keypars;

			conn.NewUpdateCommand(s_sqlstatement);

			DatabaseHelp.GenerateParameters(conn, ds, s_tablename, "Update", pk_fields, dspfields);

			retv = conn.UpdateTable(dt);
			if (retv != "OK")
			{
				throw new DatabaseException(retv);
			}

			return retv;
		}

		static public object GetDBText(DatabaseHandler conn, string s_sql)
		{
			string s = "";
			conn.GetText(s_sql, ref s);
			// An empty result and the handler's "NOTVALID" text both come back as DBNull, so
			// callers that call ToString on the result get an empty string.
			if (s.Length == 0 || s == "NOTVALID")
				return System.DBNull.Value;
			else
				return s;
		}
		static public int GetDBInt(DatabaseHandler conn, string s_sql)
		{
			// Returns whatever GetInteger leaves in nr, which starts at 0.
			int nr = 0;
			conn.GetInteger(s_sql, ref nr);
			return nr;
		}
		static public int NextSequenceId(DatabaseHandler conn, string s_seq)
		{
			// Starts at -1, so -1 comes back if NextSequenceId leaves nr unchanged.
			int nr = -1;
			conn.NextSequenceId(ref nr, s_seq);
			return nr;
		}
		static public string RunUpdateCommand(DatabaseHandler conn, string s_sql)
		{
			// run update command

			string retv = "OK";
			// Errors are returned rather than thrown. A non-OK status is thrown and caught at once
			// so that its DatabaseMessage is returned, and any other exception returns its
			// Message, so callers test the result for "OK". The insert and delete runners below
			// follow the same pattern.
			try 
			{
				int rowsaffected = -1;

				conn.NewUpdateCommand(s_sql);

				retv = conn.ExecuteUpdateSQL(ref rowsaffected);
				if (retv != "OK")
				{
					throw new DatabaseException(retv);
				}
                
			}
			catch (DatabaseException dbexc)
			{
				retv = dbexc.DatabaseMessage;
			}
			catch (Exception e)
			{
				retv = e.Message;
			}

			return retv;
		}
		static public string RunInsertCommand(DatabaseHandler conn, string s_sql)
		{
			// run insert command

			string retv = "OK";
			try 
			{
				int rowsaffected = -1;

				conn.NewInsertCommand(s_sql);

				retv = conn.ExecuteInsertSQL(ref rowsaffected);
				if (retv != "OK")
				{
					throw new DatabaseException(retv);
				}
                
			}
			catch (DatabaseException dbexc)
			{
				retv = dbexc.DatabaseMessage;
			}
			catch (Exception e)
			{
				retv = e.Message;
			}

			return retv;
		}
		static public string RunDeleteCommand(DatabaseHandler conn, string s_sql)
		{
			// run delete command

			string retv = "OK";
			try 
			{
				int rowsaffected = -1;

				conn.NewDeleteCommand(s_sql);

				retv = conn.ExecuteDeleteSQL(ref rowsaffected);
				if (retv != "OK")
				{
					throw new DatabaseException(retv);
				}
                
			}
			catch (DatabaseException dbexc)
			{
				retv = dbexc.DatabaseMessage;
			}
			catch (Exception e)
			{
				retv = e.Message;
			}
			return retv;
		}
		static public DataTable GetDataTable(DatabaseHandler conn, string s_sql)
		{
			DataTable dt = new DataTable();
			// The status string from GetDataTable is not kept, so the caller gets only the table
			// back; use GetDataForTable when the status is needed.
			conn.GetDataTable(dt, s_sql);

			return dt;
		}

		static public string GetDataForTable(DatabaseHandler conn, ref DataTable dt, string s_sql)
		{
			// Fills the caller's table and returns the handler's status text. dt itself is not
			// replaced here, so the ref only passes the existing table through.
			return conn.GetDataTable(dt, s_sql);
		}

	}
}
