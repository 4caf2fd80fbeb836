/*
 * Builds and runs SQL through a database handler for rows held in a DataSet table, and answers
 * existence checks for building, floor and room codes by counting matching rows. HelpClasses
 * generates Insert, Update and Delete statements whose positional ? placeholders follow the
 * DataTable's column order, registers parameters on the handler in that same order, and then
 * passes the DataTable to the handler to apply. Each write creates the command first, then its
 * parameters, and then runs the table through it. Key columns come from a caller's list, the
 * DataTable's PrimaryKey, or rows of isyfdvtabpkfields. Overloads without a handler use
 * ActiveDatabase.DatabaseHandler, and GetDataTable records its outcome in a static message shared
 * by all callers.
 */
using System;
using System.Collections.Generic;
using CommonLibraries.DatabaseManager;
using System.Data;
using System.Security.Cryptography;

namespace CommonLibraries.NorbeVo.Database
{
    /// <summary>
    /// Existence checks by code; each returns true only when the count query gives a value above
    /// zero, and a count the handler leaves unset stays 0 and reads as not found.
    /// </summary>
    public class IFCDatabaseHandler
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. it's
        /// becomes it''s. A null input comes back as null, which the string concatenation in the
        /// callers turns into an empty literal ''.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            if (value == null)
                return null;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Counts probld rows with the given code, escaped before it goes into the quoted literal.
        /// </summary>
        public static Boolean CheckExistingBuilding(string buildingCode)
        {
            int no = HelpClasses.GetDBInt("select count(*) from probld where probld_code = '" + EscapeLiteral(buildingCode) + "'");
            if ( no > 0 )
                return true;
            else
                return false;
        }

        /// <summary>
        /// A floor is matched on both the building code and the floor code, so the same floor code
        /// under another building does not count.
        /// </summary>
        public static Boolean CheckExistingFloor(string buildingCode, string floorCode)
        {
            int no = HelpClasses.GetDBInt("select count(*) from probldfloor where probld_code = '" + EscapeLiteral(buildingCode) + "' and probldfloor_code = '" + EscapeLiteral(floorCode) + "'");
            if (no > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Rooms are matched by building code and room code directly; the floor is not part of the
        /// match.
        /// </summary>
        public static Boolean CheckExistingRoom(string buildingCode, string roomCode)
        {
            int no = HelpClasses.GetDBInt("select count(*) from probldrom where probld_code = '" + EscapeLiteral(buildingCode) + "' and probldrom_code = '" + EscapeLiteral(roomCode) + "'");
            if (no > 0)
                return true;
            else
                return false;

        }
    }

    /// <summary>
    /// Static helpers around a DatabaseHandler. The generator methods share one column filter
    /// (lowercased name not in dspfields, and a .NET type that JTDataType maps), which keeps field
    /// lists, placeholder lists and parameters in step.
    /// </summary>
    public class HelpClasses
    {
        /// <summary>
        /// Set only by GetDataTable(conn, sql) to the handler's return text; being static, it holds
        /// whatever the most recent such call reported, for all callers.
        /// </summary>
        static private String resultMessage = "OK";
        public static Boolean SetLogFields = true;

        /// <summary>
        /// Read after GetDataTable to learn whether the query succeeded, since GetDataTable returns
        /// a table either way.
        /// </summary>
        public static String ResultMessage
        {
            get
            {
                return resultMessage;
            }
        }

        /// <summary>
        /// Returns one ? per column that passes the shared filter, e.g. three such columns give
        /// "?,?,?"; the table must exist in ds. An empty result means no usable column.
        /// </summary>
        public static string GenerateInsertParamsList(DataSet ds, string s_tablename, List<string> dspfields)
        {
            // opprette et sett med ? til insert sql statement
            // tilsvarende generate field list
            string s = "";

            DataTable dt = ds.Tables[s_tablename];
            foreach (DataColumn col in dt.Columns)
            {
                // dspfields entries must be lower case, because they are compared with the
                // lowercased column name.
                if (dspfields == null || !dspfields.Contains(col.ColumnName.ToLower()))
                    if (JTDataType(col.DataType.ToString()).Length > 0)
                    {
                        s = s + ",?";
                    }
            }
            // Drops the leading comma left by the first append.
            if (s.Length > 1)
                s = s.Substring(1);

            return s;
        }

        /// <summary>
        /// Produces the set part of an Update, pairing each passing column with a placeholder in
        /// column order.
        /// </summary>
        public static string GenerateUpdateParamsList(DataSet ds, string s_tablename, List<string> dspfields)
        {
            // opprette et sett med ? til update sql statement
            // tilsvarende generate field list
            string s = "";

            DataTable dt = ds.Tables[s_tablename];
            foreach (DataColumn col in dt.Columns)
            {
                if (dspfields == null || !dspfields.Contains(col.ColumnName.ToLower()))
                    if (JTDataType(col.DataType.ToString()).Length > 0)
                    {
                        // The placeholder is written before the name, so each step puts the
                        // previous column's " = ?," in front of the current name.
                        s = s + " = ?," + col.ColumnName.ToLower();
                    }
            }
            // Trace for columns a and b: the loop builds " = ?,a = ?,b"; dropping the first five
            // characters gives "a = ?,b", and appending " = ? " completes "a = ?,b = ? ". With no
            // passing column the result stays empty.
            if (s.Length > 1)
                s = s.Substring(5) + " = ? ";

            return s;
        }

        /// <summary>
        /// Comma-separated lowercased column names, each prefixed by s_prefix (for example "t."
        /// gives "t.a,t.b"), in the same order as the placeholder lists.
        /// </summary>
        public static string GenerateFieldList(DataSet ds, string s_tablename, string s_prefix, List<string> dspfields)
        {
            string s = "";

            DataTable dt = ds.Tables[s_tablename];
            // A table name not present in ds yields an empty list here instead of failing.
            if (dt != null)
            {
                foreach (DataColumn col in dt.Columns)
                {
                    if (dspfields == null || !dspfields.Contains(col.ColumnName.ToLower()))
                        if (JTDataType(col.DataType.ToString()).Length > 0)
                        {
                            s = s + "," + s_prefix + col.ColumnName.ToLower();
                        }
                }
                if (s.Length > 1)
                    s = s.Substring(1);
            }

            return s;
        }

        /// <summary>
        /// Maps a .NET type's full name to a column type word. The empty string returned for any
        /// other type is what makes the generators skip that column, e.g. a System.Object or
        /// System.Guid column is left out of every statement and parameter list.
        /// </summary>
        public static string JTDataType(string s_type)
        {
            if (s_type == "System.Boolean")
                return "varchar2";
            if (s_type == "System.Byte")
                return "int";
            if (s_type == "System.Char")
                return "varchar2";
            if (s_type == "System.DateTime")
                return "date";
            if (s_type == "System.Decimal")
                return "double";
            if (s_type == "System.Double")
                return "double";
            if (s_type == "System.Int16")
                return "int";
            if (s_type == "System.Int32")
                return "int";
            if (s_type == "System.Int64")
                return "int";
            if (s_type == "System.SByte")
                return "int";
            if (s_type == "System.Single")
                return "double";
            if (s_type == "System.String")
                return "varchar2";
            if (s_type == "System.TimeSpan")
                return "double";
            if (s_type == "System.UInt16")
                return "int";
            if (s_type == "System.UInt32")
                return "int";
            if (s_type == "System.UInt64")
                return "int";
            if (s_type == "System.Byte[]")
                return "blob";

            return "";
        }

        /// <summary>
        /// Reverse direction, turning a column type word into a .NET type. Comparisons are exact
        /// and case-sensitive, so "NUMBER" or "varchar2" fall through to String.
        /// </summary>
        public static Type GetNetDataType(string s_type, string s_scale, bool usedecimaldatatype)
        {
            // usedecimaldatatype picks Decimal over Double for every numeric word, including
            // "int".
            if (s_type == "number" || s_type == "int" || s_type == "float" || s_type == "numeric")
                if (usedecimaldatatype) return Type.GetType("System.Decimal"); else return Type.GetType("System.Double");

            if (s_type == "date" || s_type == "datetime")
                return Type.GetType("System.DateTime");

            if (s_type == "byte[]")
                return Type.GetType("System.Byte[]");

            return Type.GetType("System.String");
        }

        /// <summary>
        /// Holds a key column's name, mapped type and MaxLength so its key parameter can be added
        /// after all other parameters.
        /// </summary>
        struct oldparam
        {
            public string colname;
            public string coltype;
            public int collength;
        }

        /// <summary>
        /// Registers parameters on conn in the order the ? placeholders appear: first each passing
        /// column in table order, then the key columns again in pk_fields order. For Insert and
        /// Update the first pass adds key columns through NewParameterNew and others through
        /// NewParameter; for Delete the first pass adds nothing, so only the key parameters from
        /// the second pass are registered, matching a where clause built from the same list.
        /// pk_fields entries must be lower case to be recognised in the first pass.
        /// </summary>
        public static void GenerateParameters(DatabaseHandler conn, DataSet ds, string s_tablename, string s_dmlevent, List<string> pk_fields, List<string> dspfields)
        {
            DataTable dt = ds.Tables[s_tablename];

            List<oldparam> opl = new List<oldparam>();
            System.Collections.Hashtable opl2 = new System.Collections.Hashtable();

            foreach (DataColumn col in dt.Columns)
            {
                if (dspfields == null || !dspfields.Contains(col.ColumnName.ToLower()))
                {
                    string ctype = JTDataType(col.DataType.ToString());
                    if (ctype.Length > 0)
                    {
                        if (pk_fields != null && pk_fields.Contains(col.ColumnName.ToLower()))
                        {
                            if (s_dmlevent == "Insert" || s_dmlevent == "Update")
                                conn.NewParameterNew(s_dmlevent, col.ColumnName, ctype, col.MaxLength);

                            oldparam op;
                            op.colname = col.ColumnName;
                            op.coltype = ctype;
                            op.collength = col.MaxLength;
                            // Keyed by lowercased name; Hashtable.Add throws if two columns
                            // lowercase to the same name.
                            opl2.Add(col.ColumnName.ToLower(), op);
                        }
                        else
                            if (s_dmlevent == "Insert" || s_dmlevent == "Update")
                                conn.NewParameter(s_dmlevent, col.ColumnName, ctype, col.MaxLength);
                    }
                }
            }
            // Walking pk_fields instead of the hashtable keeps the where-clause order; a key name
            // that did not pass the column filter is skipped here.
            if (pk_fields != null)
                foreach (string pk_field in pk_fields)
                {
                    if (opl2.ContainsKey(pk_field.ToLower()))
                    {
                        oldparam op2 = (oldparam)opl2[pk_field.ToLower()];
                        conn.NewParameterOld(s_dmlevent, op2.colname, op2.coltype, op2.collength);
                    }
                }
        }

        /// <summary>
        /// Uses the dataset table name as the database table name and lets the keys be found
        /// automatically.
        /// </summary>
        public static string DeleteFromTable(DataSet ds, string s_tablename)
        {
            return DeleteFromTable(ds, s_tablename, s_tablename, null, null);
        }

        /// <summary>
        /// Deletes the rows of dt through the active handler with "Delete from &lt;table&gt; where
        /// k1 = ? and k2 = ?". Returns "OK" or throws DatabaseException carrying the handler's
        /// message.
        /// </summary>
        public static string DeleteFromTable(DataSet ds, string s_tablename, string s_tabdbname, List<string> in_isyepkfields, List<string> dspfields)
        {
            string result = "OK";

            DataTable dt = ds.Tables[s_tablename];
            string sql_deleteparamlist = "";

            List<string> isyepkfields = in_isyepkfields;

            // Key lookup order: the caller's list, then the DataTable's PrimaryKey columns
            // lowercased, then isyfdvtabpkfields rows for the uppercased database table name
            // ordered by position.
            if (isyepkfields == null)
            {
                // primary key må settes på dataset
                // finnes ikke, så hent dette fra isyfdvtabpkfields
                isyepkfields = new List<string>();
                foreach (DataColumn dc in dt.PrimaryKey)
                {
                    isyepkfields.Add(dc.ColumnName.ToLower());
                }
                if (isyepkfields == null || isyepkfields.Count == 0)
                {
                    // This goes through GetDataTable, so it also overwrites the shared
                    // ResultMessage.
                    DataTable pktable = GetDataTable("select column_name from isyfdvtabpkfields where table_name = '" + s_tabdbname.ToUpper() + "' order by position");

                    if (pktable.Rows.Count > 0)
                    {
                        foreach (DataRow drow in pktable.Rows)
                        {
                            isyepkfields.Add(drow[0].ToString().ToLower());
                        }
                    }
                }
            }

            if (isyepkfields != null)
                foreach (string pkfield in isyepkfields)
                {
                    sql_deleteparamlist = sql_deleteparamlist + " and " + pkfield + " = ?";
                }
            // Removes the leading " and " (five characters): keys id and code give "id = ? and
            // code = ?".
            if (sql_deleteparamlist.Length > 0)
                sql_deleteparamlist = sql_deleteparamlist.Substring(5);

            string sql_delete = "Delete from " + s_tabdbname + " where " + sql_deleteparamlist;

            // The command must exist before GenerateParameters adds parameters to it.
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.NewDeleteCommand(sql_delete);

            // With "Delete", only the key columns get parameters, in the same order as the where
            // clause.
            GenerateParameters(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ds, s_tablename, "Delete", isyepkfields, dspfields);

            result = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.DeleteFromTable(dt);
            if (result != "OK")
                throw new CommonLibraries.DatabaseManager.DatabaseException(result);

            return result;
        }

        public static string InsertIntoTable(DataSet ds, string s_tablename)
        {
            return InsertIntoTable(ds, s_tablename, s_tablename, null, null);
        }

        public static string InsertIntoTable(DataSet ds, string s_tablename, string s_tabdbname, List<string> in_isyepkfields, List<string> dspfields)
        {
            return InsertIntoTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ds, s_tablename, s_tabdbname, in_isyepkfields, dspfields);
        }

        /// <summary>
        /// Inserts the rows of ds's table into s_tabdbname through conn, after optionally checking
        /// that no added row's key already exists. Returns "OK" or throws DatabaseException.
        /// </summary>
        public static string InsertIntoTable(DatabaseHandler conn, DataSet ds, string s_tablename, string s_tabdbname, List<string> in_isyepkfields, List<string> dspfields)
        {
            // note that only primary key attributes are checked if they able to be duplicated.
            // if there are other unique constraints they must be catched with an SQL-error

            if (in_isyepkfields != null)
            {
                // The duplicate check runs only when keys are passed in, and covers every Added
                // row before any insert is sent, so one existing key stops the whole batch.
                foreach (DataRow drnew in ds.Tables[s_tablename].Rows)
                    if (drnew.RowState == DataRowState.Added)
                    {
                        string pklist1 = "";
                        string pklist2 = "";

                        List<string> isyepkfields = in_isyepkfields;
                        if (isyepkfields == null)
                        {
                            // primary key må settes på dataset
                            // finnes ikke, så hent dette fra isyfdvtabpkfields
                            isyepkfields = new List<string>();
                            foreach (DataColumn dc in ds.Tables[s_tablename].PrimaryKey)
                            {
                                isyepkfields.Add(dc.ColumnName);
                            }
                            if (isyepkfields == null || isyepkfields.Count == 0)
                            {
                                DataTable pktable = GetDataTable(conn, "select column_name from isyfdvtabpkfields where table_name = '" + s_tabdbname.ToUpper() + "' order by position");

                                if (pktable.Rows.Count > 0)
                                {
                                    foreach (DataRow drow in pktable.Rows)
                                    {
                                        isyepkfields.Add(drow[0].ToString().ToLower());
                                    }
                                }
                            }
                        }

                        // Key columns missing from the table or holding an empty value are left
                        // out of the match; a row whose keys are all empty is not checked.
                        foreach (string pkfld in isyepkfields)
                        {
                            if (drnew.Table.Columns[pkfld] != null)
                                if (drnew[pkfld].ToString().Length > 0)
                                {
                                    // String keys are quoted with doubled single quotes; other
                                    // types are written as their ToString text.
                                    if (drnew.Table.Columns[pkfld].DataType == typeof(string))  
                                        pklist1 = pklist1 + " and " + pkfld + " = '" + drnew[pkfld].ToString().Replace("'", "''") + "'";
                                    else
                                        pklist1 = pklist1 + " and " + pkfld + " = " + drnew[pkfld].ToString();

                                        pklist2 = pklist2 + ", " + drnew[pkfld].ToString();
                                }
                        }
                        // For keys id and code the text is " and id = 5 and code = 'A'", and
                        // Substring(4) leaves " id = 5 and code = 'A'" for the where clause.
                        if (pklist1.Length > 0)
                            if (GetDBInt(conn, "select count(*) from " + s_tabdbname + " where " + pklist1.Substring(4)) > 0) // first 4 characters are removed
                                throw new CommonLibraries.DatabaseManager.DatabaseException("Object(s) already exists");
                    }
            }
            string result = "OK";

            DataTable dt = ds.Tables[s_tablename];
            // Field list and placeholders share the filter, so they pair one to one: columns id
            // (Int32), name (String) and tag (Object) give "Insert into t (id,name) values (?,?)".
            string sql_fieldlist = GenerateFieldList(ds, s_tablename, "", dspfields);
            string sql_paramlist = GenerateInsertParamsList(ds, s_tablename, dspfields);

            string sql = "Insert into " + s_tabdbname + " (" + sql_fieldlist + ") values (" + sql_paramlist + ")";
            conn.NewInsertCommand(sql);

            // No key list is passed, so every column is added through NewParameter in table order
            // and no key parameters follow.
            GenerateParameters(conn, ds, s_tablename, "Insert", null, dspfields);
            result = conn.InsertIntoTable(dt);
                // conn.InsertIntoTable returns a status string; anything other than "OK" becomes
                // an exception, so a normal return always yields "OK".
                if (result != "OK")
                    throw new CommonLibraries.DatabaseManager.DatabaseException(result);
         
            return result;
        }

        public static string UpdateTable(DataSet ds, string s_tablename)
        {
            return UpdateTable(ds, s_tablename, s_tablename, null, null);
        }

        public static string UpdateTable(DataSet ds, string s_tablename, string s_tabdbname, List<string> in_isyepkfields, List<string> dspfields)
        {
            return UpdateTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, ds, s_tablename, s_tabdbname, in_isyepkfields, dspfields);
        }

        /// <summary>
        /// Builds "Update &lt;table&gt; set a = ?,b = ? where k = ?" and applies dt's rows through
        /// conn. Keys come from the same three sources as in DeleteFromTable, but the database
        /// lookup goes through conn instead of the active handler.
        /// </summary>
        public static string UpdateTable(DatabaseHandler conn, DataSet ds, string s_tablename, string s_tabdbname, List<string> in_isyepkfields, List<string> dspfields)
        {
            string result = "OK";

            DataTable dt = ds.Tables[s_tablename];
            string sql_whereparamlist = "";

            List<string> isyepkfields = in_isyepkfields;

            if (isyepkfields == null)
            {
                // primary key må settes på dataset
                // finnes ikke, så hent dette fra isyfdvtabpkfields
                isyepkfields = new List<string>();
                foreach (DataColumn dc in ds.Tables[s_tablename].PrimaryKey)
                {
                    isyepkfields.Add(dc.ColumnName.ToLower());
                }
                if (isyepkfields == null || isyepkfields.Count == 0)
                {
                    DataTable pktable = GetDataTable(conn, "select column_name from isyfdvtabpkfields where table_name = '" + s_tabdbname.ToUpper() + "' order by position");

                    if (pktable.Rows.Count > 0)
                    {
                        foreach (DataRow drow in pktable.Rows)
                        {
                            isyepkfields.Add(drow[0].ToString().ToLower());
                        }
                    }
                }
            }

            if (isyepkfields != null)
                foreach (string pkfield in isyepkfields)
                {
                    sql_whereparamlist = sql_whereparamlist + " and " + pkfield + " = ?";
                }
            if (sql_whereparamlist.Length > 0)
                sql_whereparamlist = sql_whereparamlist.Substring(5);
            // The set list includes key columns too, since it applies only the dspfields and type
            // filter.
            string sql_updateparamlist = GenerateUpdateParamsList(ds, s_tablename, dspfields);

            string sql_update = "Update " + s_tabdbname + " set " + sql_updateparamlist + " where " + sql_whereparamlist;
            conn.NewUpdateCommand(sql_update);

            // Parameter order mirrors the statement: all set columns in table order (keys through
            // NewParameterNew), then the where keys through NewParameterOld.
            GenerateParameters(conn, ds, s_tablename, "Update", isyepkfields, dspfields);

            result = conn.UpdateTable(dt);
                if (result != "OK")
                    throw new CommonLibraries.DatabaseManager.DatabaseException(result);
    
            return result;
        }

        public static object GetDBText(string s_sql)
        {
            return GetDBText(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_sql);
        }

        /// <summary>
        /// Returns DBNull.Value instead of a string when the handler yields nothing or the text
        /// NOTVALID, so the result can go straight into a DataRow field.
        /// </summary>
        public static object GetDBText(DatabaseHandler conn, string s_sql)
        {
            string s = "";
            conn.GetText(s_sql, ref s);

            if (s.Length == 0 || s == "NOTVALID")
                return System.DBNull.Value;
            else
                return s;
        }

        public static int GetDBInt(string s_sql)
        {
            return GetDBInt(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_sql);
        }

        /// <summary>
        /// Starts from 0, so a result the handler does not set reads as 0; the existence checks
        /// depend on this.
        /// </summary>
        public static int GetDBInt(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_sql)
        {
            int i_result = 0;
            conn.GetInteger(s_sql, ref i_result);
            return i_result;
        }

        public static double GetDBDouble(string s_sql)
        {
            return GetDBDouble(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_sql);
        }

        public static double GetDBDouble(CommonLibraries.DatabaseManager.DatabaseHandler connection, string s_sql)
        {
            string s = "";
            DataTable dt = new DataTable();

            connection.GetDataTable(dt, s_sql);
            if (dt != null)
                if (dt.Rows.Count > 0)
                    if (dt.Rows[0][0].ToString().Length > 0)
                        return Convert.ToDouble(dt.Rows[0][0]);

            return 0;
        }

        /// <summary>
        /// Same pattern as GetDBDouble, returning the default DateTime when there is no row or the
        /// value is empty.
        /// </summary>
        public static DateTime GetDBDateTime(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_sql)
        {
            DataTable dt = new DataTable();

            DateTime result = new DateTime();
            conn.GetDataTable(dt, s_sql);
            if (dt != null)
                if (dt.Rows.Count > 0)
                    if (dt.Rows[0][0].ToString().Length > 0)
                        result = Convert.ToDateTime(dt.Rows[0][0]);
            return result;
        }

        public static int NextSequenceId(string s_seq)
        {
            return NextSequenceId(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_seq);
        }

        public static int NextSequenceId(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_seq)
        {
            // -1 is returned if the handler does not supply an id.
            int nextid = -1;

            conn.NextSequenceId(ref nextid, s_seq);

            return nextid;
        }

        public static string RunUpdateCommand(string s_sql)
        {
            return RunUpdateCommand(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_sql);
        }

        /// <summary>
        /// Runs one update statement and reports the outcome as text instead of throwing: "OK", the
        /// DatabaseMessage of a DatabaseException, or the Message of any other exception. The
        /// affected row count is not returned.
        /// </summary>
        public static string RunUpdateCommand(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_sql)
        {
            string result = "OK";

            try
            {
                int rowstoprocess = -1;
                conn.NewUpdateCommand(s_sql);
                result = conn.ExecuteUpdateSQL(ref rowstoprocess);
                // A non-"OK" status is turned into a DatabaseException so it leaves through the
                // same catch as errors raised by the handler.
                if (result != "OK")
                    throw new CommonLibraries.DatabaseManager.DatabaseException(result);

            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                result = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        public static string RunInsertCommand(string s_sql)
        {
            return RunInsertCommand(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_sql);
        }

        /// <summary>
        /// Same contract as RunUpdateCommand, using the handler's insert command.
        /// </summary>
        public static string RunInsertCommand(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_sql)
        {
            string result = "OK";

            try
            {
                int rowstoprocess = -1;
                conn.NewInsertCommand(s_sql);
                result = conn.ExecuteInsertSQL(ref rowstoprocess);
                if (result != "OK")
                    throw new CommonLibraries.DatabaseManager.DatabaseException(result);

            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                result = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        public static string RunDeleteCommand(string s_sql)
        {
            return RunDeleteCommand(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_sql);
        }

        /// <summary>
        /// Same contract as RunUpdateCommand, using the handler's delete command.
        /// </summary>
        public static string RunDeleteCommand(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_sql)
        {
            string result = "OK";

            try
            {
                int rowstoprocess = -1;
                conn.NewDeleteCommand(s_sql);
                result = conn.ExecuteDeleteSQL(ref rowstoprocess);
                if (result != "OK")
                    throw new CommonLibraries.DatabaseManager.DatabaseException(result);

            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                result = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        public static string RunSQLCommand(string s_sql)
        {
            return RunSQLCommand(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_sql);
        }

        /// <summary>
        /// Same contract as RunUpdateCommand, for a statement run through the handler's non-query
        /// command.
        /// </summary>
        public static string RunSQLCommand(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_sql)
        {
            string result = "OK";

            try
            {
                int rowstoprocess = -1;
                conn.NewNonQueryCommand(s_sql);
                result = conn.ExecuteNonQuerySQL(ref rowstoprocess);
                if (result != "OK")
                    throw new CommonLibraries.DatabaseManager.DatabaseException(result);

            }
            catch (CommonLibraries.DatabaseManager.DatabaseException ex)
            {
                result = ex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }


        public static System.Data.DataTable GetDataTable(string s_sql)
        {
            return GetDataTable(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, s_sql);
        }

        /// <summary>
        /// Always returns the table, possibly empty; the handler's status text goes to
        /// ResultMessage, which callers must read to tell an empty result from a failed query.
        /// </summary>
        public static System.Data.DataTable GetDataTable(CommonLibraries.DatabaseManager.DatabaseHandler conn, string s_sql)
        {
            DataTable dt = new DataTable();
            resultMessage = conn.GetDataTable(dt, s_sql);

            return dt;
        }

        /// <summary>
        /// Fills a table the caller already holds and returns the status directly, leaving
        /// ResultMessage untouched.
        /// </summary>
        public static string GetDataForTable(DatabaseHandler conn, ref DataTable dt, string s_sql)
        {
            return conn.GetDataTable(dt, s_sql);
        }
    }
}
