/*
 * Static helpers that build parameterized SQL for one DataTable of a DataSet and run it through
 * the shared connection cActiveConn.ActiveConn, plus helpers that read single values, build table
 * schemas, compute access rights and keep audit and log rows. The field list, the placeholder list
 * and the parameters are all built with the same column filter: a column is skipped when its
 * lowercased name is in dspfields or when JTDataType maps its type to an empty string. Because the
 * filter is the same, the names, the "?" marks and the parameters line up in table column order.
 * Insert, Update and Delete each create a command on the connection, then add parameters through
 * GenerateParameters, then execute it. In those methods any status other than "OK" becomes a
 * cDBException, while the Run* methods return the error text instead. LogChanges copies original
 * row versions into log tables and stamps user and date columns, and SaveLog later inserts those
 * log rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;


using JTDBConn;
using JTUserMessage;

namespace JTLib
{
    public class HelpClasses
    {
        /// <summary>
        /// Builds one "?" per kept column, comma-separated. Example: columns id (Int32), name
        /// (String) and pic (byte[], whose type name "System.Byte[]" maps to "") give ",?,?" in the
        /// loop and "?,?" after the trim. Entries in dspfields must be lowercase to match.
        /// </summary>
        public static string GenerateInsertParamsList(DataSet ds,string s_tablename, List<string> dspfields)
        {
            string SQL = "";
            DataTable dt = ds.Tables[s_tablename];
            foreach (DataColumn dc in dt.Columns)
            {
                if (dspfields == null || !dspfields.Contains(dc.ColumnName.ToLower()))
                {
                    if (JTDataType(dc.DataType.ToString()).Length > 0)
                    {
                        SQL = SQL + ",?";
                    }
                }
            }

            // Drops the leading comma; when no column qualifies the result stays empty.
            if (SQL.Length > 1)
            {
                SQL = SQL.Substring(1);
            }
            return SQL;
        }

        /// <summary>
        /// Builds "col = ?" pairs for an UPDATE SET list. Each kept column appends " = ?," and then
        /// its name, so the text starts with one unneeded " = ?," (5 characters) and ends without a
        /// final " = ?". Example: id and name give " = ?,id = ?,name", then "id = ?,name = ? ". Key
        /// columns are included like any other column.
        /// </summary>
        public static string GenerateUpdateParamsList(DataSet ds, string s_tablename, List<string> dspfields)
        {
            string SQL = "";
            DataTable dt = ds.Tables[s_tablename];
            foreach (DataColumn dc in dt.Columns)
            {
                if (dspfields == null || !dspfields.Contains(dc.ColumnName.ToLower()))
                {
                    if (JTDataType(dc.DataType.ToString()).Length > 0)
                    {
                        SQL = SQL + " = ?," + dc.ColumnName.ToLower();
                    }
                }
            }

            if (SQL.Length > 1)
            {
                // Substring(5) removes the leading " = ?," and the appended " = ? " completes the
                // last pair.
                SQL = SQL.Substring(5) + " = ? ";
            }
            return SQL;
        }

        /// <summary>
        /// Same filter as the placeholder builders, so the names line up with their "?" marks. Each
        /// name is lowercased and prefixed, for example prefix "t." gives "t.id,t.name". Returns an
        /// empty string when the table is not in the DataSet.
        /// </summary>
        public static string GenerateFieldList(DataSet ds, string s_tablename, string s_prefix, List<string> dspfields)
        {
            string SQL = "";
            DataTable dt = ds.Tables[s_tablename];
            if (dt != null)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    if (dspfields == null || !dspfields.Contains(dc.ColumnName.ToLower()))
                    {
                        if (JTDataType(dc.DataType.ToString()).Length > 0)
                        {
                            SQL = SQL + "," + s_prefix + dc.ColumnName.ToLower();
                        }
                    }
                }
                if (SQL.Length > 1)
                {
                    SQL = SQL.Substring(1);
                }
            }
            return SQL;
        }

        /// <summary>
        /// Maps a .NET type full name to the type label passed to the connection's parameter
        /// methods. An empty result marks the column as unsupported, and every builder and
        /// GenerateParameters then skips it, for example byte[] or Guid columns. Boolean, Char,
        /// Decimal and String all map to varchar2; the integer types map to int; Single, Double and
        /// TimeSpan map to double.
        /// </summary>
        public static string JTDataType(string s_type)
        {
            if (s_type == "System.Boolean")
            {
                return "varchar2";
            } 
            else if (s_type == "System.Byte")
            {
                return "int";
            }
            else if (s_type == "System.Char")
            {
                return "varchar2";
            }
            else if (s_type == "System.DateTime")
            {
                return "date";
            }
            else if (s_type == "System.Decimal")
            {
                return "varchar2";
            }
            else if (s_type == "System.Double")
            {
                return "double";
            }
            else if (s_type == "System.Int16")
            {
                return "int";
            } 
            else if (s_type == "System.Int32")
            {
                return "int";
            }
            else if (s_type == "System.Int64")
            {
                return "int";
            }
            else if (s_type == "System.SByte")
            {
                return "int";
            }
            else if (s_type == "System.Single")
            {
                return "double";
            }
            else if (s_type == "System.String")
            {
                return "varchar2";
            }
            else if (s_type == "System.TimeSpan")
            {
                return "double";
            }
            else if (s_type == "System.UInt16")
            {
                return "int";
            }
            else if (s_type == "System.UInt32")
            {
                return "int";
            }
            else if (s_type == "System.UInt64")
            {
                return "int";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Maps a lowercase catalog data type to a column type. A "number" with a null, empty or
        /// "0" scale gives Double, any other scale gives Int32, "date" gives DateTime, and anything
        /// else gives string.
        /// </summary>
        public static Type GetNetDataType(string s_type, string s_scale)
        {
            if (s_type == "number")
            {
                if (s_scale == null || s_scale == "" || s_scale == "0")
                {
                    return typeof(Double);
                }
                else
                {
                    return typeof(Int32);
                }
            } 
            else if (s_type == "date")
            {
                return typeof(DateTime);
            }
            else
            {
                return typeof(string);
            }
        }

        /// <summary>
        /// Holds a key column's name, type label and MaxLength so that its "old" parameter can be
        /// added after all new-value parameters.
        /// </summary>
        private struct oldparam
        {
            public string colname;
            public string coltype;
            public int collength;
        }
        
        /// <summary>
        /// Adds command parameters in the order the generated SQL expects them. For Insert and
        /// Update, each kept column gets a value parameter in table column order, through
        /// NewParameterNew when its lowercased name is in pk_fields and through NewParameter
        /// otherwise. Key columns are also queued and then added through NewParameterOld for every
        /// event, including Delete, so a Delete gets only key parameters. dc.MaxLength is -1 unless
        /// the column sets it.
        /// </summary>
        public static void GenerateParameters(cDBConn conn, DataSet ds, string s_tablename, string s_dmlevent, List<string> pk_fields, List<string> dspfields)
        {
            DataTable dt = ds.Tables[s_tablename];
            List<oldparam> lstold = new List<oldparam>();
            string s_type;
            oldparam op;
            foreach (DataColumn dc in dt.Columns)
            {
                if (dspfields == null || !dspfields.Contains(dc.ColumnName.ToLower()))
                {
                    s_type = HelpClasses.JTDataType(dc.DataType.ToString());
                    if (s_type.Length > 0)
                    {
                        if (pk_fields != null && pk_fields.Contains(dc.ColumnName.ToLower()))
                        {
                            if (s_dmlevent == "Insert" || s_dmlevent == "Update")
                            {
                                conn.NewParameterNew(s_dmlevent, dc.ColumnName, s_type, dc.MaxLength);
                            }
                            op = new oldparam();
                            op.colname = dc.ColumnName;
                            op.coltype = s_type;
                            op.collength = dc.MaxLength;
                            lstold.Add(op);
                        }
                        else
                        {
                            if (s_dmlevent == "Insert" || s_dmlevent == "Update")
                            {
                                conn.NewParameter(s_dmlevent, dc.ColumnName, s_type, dc.MaxLength);
                            }
                        }
                    }
                }
            }

            // Old key parameters come after all value parameters, matching SQL whose WHERE clause
            // follows the SET or VALUES part. They follow table column order, not the order of
            // pk_fields.
            for (int i = 0; i < lstold.Count; i++)
            {
                op = lstold[i];
                conn.NewParameterOld(s_dmlevent, op.colname,  op.coltype, op.collength);
            }
        }

        public static DataTable CreateDataTable(string tablename)
        {
            // Uses the same name for the result table and for the catalog lookup.
            return CreateDataTable(tablename, tablename);
        }

        /// <summary>
        /// Builds an empty DataTable whose columns mirror the catalog rows for table_dbname,
        /// ordered by column_id. Column names are lowercased, types come from GetNetDataType, and
        /// the table is named tablename in lowercase. Any exception is swallowed and null is
        /// returned. Null is also returned when the query yields no table, and a result with no
        /// rows gives a table with no columns.
        /// </summary>
        public static DataTable CreateDataTable(string tablename, string table_dbname)
        {
            string s_res = "OK";
            DataTable dt = null;
            try
            {
                DataSet ds = new DataSet();
                // The name is uppercased and single quotes are doubled before it is embedded in
                // the literal.
                s_res = cActiveConn.ActiveConn.GetDataSet(ref ds, tablename, "select * from isyfdvtabcolumns where table_name = '" + table_dbname.ToUpper().Replace("'", "''") + "' order by column_id");
                if (s_res != "OK")
                {
                    throw new cDBException(s_res);
                }
                if (ds.Tables.Count > 0)
                {
                    dt = new DataTable(tablename.ToLower());
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        // data_type is tested before lowercasing, so uppercase types such as CLOB
                        // and BLOB are left out of the table.
                        if (!dr["data_type"].ToString().EndsWith("LOB"))
                        {
                            dt.Columns.Add(new DataColumn(dr["column_name"].ToString().ToLower(), GetNetDataType(dr["data_type"].ToString().ToLower(), dr["data_scale"].ToString().ToLower())));
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return dt;
        }

        public static string DeleteFromTable(DataSet ds, string s_tablename)
        {
            // No explicit key list and no skipped fields, so the keys come from the table's
            // PrimaryKey.
            return DeleteFromTable(ds, s_tablename, s_tablename, null, null);
        }

        /// <summary>
        /// Deletes through a WHERE clause with one "key = ?" per key column. The keys are
        /// in_isyepkfields or, when that is null, the names of dt.PrimaryKey. Example: keys id and
        /// line give " and id = ? and line = ?", which Substring(5) turns into "id = ? and line =
        /// ?". GenerateParameters then adds matching old parameters before the connection executes.
        /// </summary>
        public static string DeleteFromTable(DataSet ds, string s_tablename, string s_tabdbname, List<string> in_isyepkfields, List<string> dspfields)
        {
            string s_res = "OK";
            DataTable dt = ds.Tables[s_tablename];
            string s_workset = "";
            
            List<string> pk = in_isyepkfields;
            if (pk == null)
            {
                pk = new List<string>();
                foreach (DataColumn dc in dt.PrimaryKey)
                {
                    pk.Add(dc.ColumnName);
                }
            }
            
            if (pk != null)
            {
                foreach (string s_pk in pk)
                {
                    s_workset = s_workset + " and " + s_pk + " = ?";
                }
            }

            if (s_workset.Length > 0)
            {
                s_workset = s_workset.Substring(5);
            }

            string sql = "Delete from " + s_tabdbname + " where " + s_workset;

            cActiveConn.ActiveConn.NewDeleteCommand(sql);
            JTLib.HelpClasses.GenerateParameters(cActiveConn.ActiveConn, ds, s_tablename, "Delete", pk, dspfields);

            // A status other than "OK" is turned into an exception, so a return from this method
            // always carries "OK".
            s_res = cActiveConn.ActiveConn.DeleteFromTable(ref dt);
            if (s_res != "OK")
            {
                throw new cDBException(s_res);
            }
           
            return s_res;
        }

        public static string InsertIntoTable(DataSet ds, string s_tablename)
        {
            // No existence check and no skipped fields.
            return InsertIntoTable(ds, s_tablename, s_tablename, null, null);
        }
        
        /// <summary>
        /// When a key list is given, each Added row is first checked against the database, and the
        /// insert stops with an OBJEXISTS message if a matching record exists. Then one INSERT
        /// command is built from GenerateFieldList and GenerateInsertParamsList and run through the
        /// connection.
        /// </summary>
        public static string InsertIntoTable(DataSet ds, string s_tablename, string s_tabdbname, List<string> in_isyepkfields, List<string> dspfields)
        {

            if (in_isyepkfields != null)
            {
                // Check if record exists
                string s_where;
                string s_workset;
                foreach (DataRow dr in ds.Tables[s_tablename].Rows)
                {
                    // Only rows in Added state are checked; modified and deleted rows in the same
                    // table are ignored here.
                    if (dr.RowState == DataRowState.Added)
                    {
                        s_where = "";
                        s_workset = "";
                         
                        foreach (string s_pk in in_isyepkfields)
                        {
                            // A key that is not a column of the table, or whose value is empty, is
                            // left out. DBNull.ToString() is empty, so null keys are skipped, and
                            // if every key is skipped no check runs.
                            if (dr.Table.Columns[s_pk] != null && dr[s_pk].ToString().Length > 0)
                            {
                                if (dr.Table.Columns[s_pk].DataType == typeof(string))
                                {
                                    // String keys are quoted with doubled quotes, other types are
                                    // embedded as text. Example: id 5 and code A'B give " and id =
                                    // 5 and code = 'A''B'" and the message values ", 5, A'B".
                                    s_where = s_where + " and " + s_pk + " = '" + dr[s_pk].ToString().Replace("'", "''") + "'";
                                }
                                else
                                {
                                    s_where = s_where + " and " + s_pk + " = " + dr[s_pk].ToString();
                                }
                                s_workset = s_workset + ", " + dr[s_pk].ToString();
                            }
                        }
                        if (s_where.Length > 0)
                        {
                            // Substring(4) removes the leading " and"; in the message Substring(2)
                            // removes the leading ", ".
                            if (HelpClasses.GetDBInt("select count(*) from " + s_tabdbname + " where " + s_where.Substring(4)) > 0)
                            {
                                throw new cDBException(cJTApplicationText.GetUserMessage("OBJEXISTS", s_workset.Substring(2)));
                            }
                        }
                    }
                }
            }
           
            string s_res = "OK";
            DataTable dt = ds.Tables[s_tablename];
            string sql = "Insert into " + s_tabdbname + " (" + JTLib.HelpClasses.GenerateFieldList(ds, s_tablename, "", dspfields) + ") values (" + JTLib.HelpClasses.GenerateInsertParamsList(ds, s_tablename, dspfields) + ")";
            cActiveConn.ActiveConn.NewInsertCommand(sql);
            // pk_fields is null, so every column uses NewParameter and no old parameters are
            // added.
            JTLib.HelpClasses.GenerateParameters(cActiveConn.ActiveConn, ds, s_tablename, "Insert", null, dspfields);
            s_res = cActiveConn.ActiveConn.InsertIntoTable(ref dt);
            if (s_res != "OK")
            {
                 throw new cDBException(s_res);
            }
            return s_res;
        }

        public static string UpdateTable(DataSet ds, string s_tablename)
        {
            return UpdateTable(ds, s_tablename, s_tablename, null, null);
        }

        /// <summary>
        /// Updates with a SET list of all kept columns and a WHERE clause on the key columns, taken
        /// the same way as in DeleteFromTable. Parameters go in as value parameters in column
        /// order, then old key values, which matches SET before WHERE.
        /// </summary>
        public static string UpdateTable(DataSet ds, string s_tablename, string s_tabdbname, List<string> in_isyepkfields, List<string> dspfields)
        {
            string s_res = "OK";
            DataTable dt = ds.Tables[s_tablename];
            string s_workset = "";

            List<string> pk = in_isyepkfields;
            if (pk == null)
            {
                pk = new List<string>();
                foreach (DataColumn dc in dt.PrimaryKey)
                {
                    pk.Add(dc.ColumnName);
                }
            }
            
            if (pk != null)
            {
                foreach (string s_pk in pk)
                {
                    s_workset = s_workset + " and " + s_pk + " = ?";
                }
            }

            if (s_workset.Length > 0)
            {
                s_workset = s_workset.Substring(5);
            }

            string sql;
            
            sql = "Update " + s_tabdbname + " set " + JTLib.HelpClasses.GenerateUpdateParamsList(ds, s_tablename, dspfields) + " where " + s_workset;
            cActiveConn.ActiveConn.NewUpdateCommand(sql);
            JTLib.HelpClasses.GenerateParameters(cActiveConn.ActiveConn, ds, s_tablename, "Update", pk, dspfields);

            s_res = cActiveConn.ActiveConn.UpdateTable(ref dt);
            if (s_res != "OK")
            {
                throw new cDBException(s_res);
            }
           
            return s_res;
        }

        /// <summary>
        /// Returns DBNull.Value for an empty result or the text "NOTVALID", so the result can be
        /// written straight into a DataRow cell.
        /// </summary>
        public static Object GetDBText(string s_sql)
        {
            string s_res = "";
            cActiveConn.ActiveConn.GetText(s_sql, ref s_res);
            if (s_res.Length == 0 || s_res == "NOTVALID")
            {
                return DBNull.Value;
            }
            else
            {
                return s_res;
            }
        }

        public static int GetDBInt(string s_sql)
        {
            int i = 0;
            // i starts at 0 and is returned as GetInteger leaves it; no status is read.
            cActiveConn.ActiveConn.GetInteger(s_sql, ref i);
            return i;
        }

        public static double GetDBDouble(string s_sql)
        {
            string s_res = "";
           
            DataTable dt = new DataTable();
            cActiveConn.ActiveConn.GetDataTable(ref dt, s_sql);
            if (dt != null && dt.Rows.Count > 0)
            {
                return  Convert.ToDouble(dt.Rows[0][0]);
            }
            else
            {
                return 0.0;
            }
        }

        public static int NextSequenceId(string s_seq)
        {
            // Starts at -1 and returns whatever NextSequenceId leaves in i.
            int i = -1;
            cActiveConn.ActiveConn.NextSequenceId(ref i, s_seq);
            return i;
        }
 
        /// <summary>
        /// Runs a single UPDATE and never throws. It returns "OK" on success, the JTMessage of a
        /// cDBException, or the message of any other exception. The insert and delete variants
        /// below follow the same pattern.
        /// </summary>
        public static string RunUpdateCommand(string s_sql)
        {
            string s_res = "OK";
            try
            {
                int i = -1;
                cActiveConn.ActiveConn.NewUpdateCommand(s_sql);
                s_res = cActiveConn.ActiveConn.ExecuteUpdateSQL(ref i);
                if (s_res != "OK")
                {
                    throw new cDBException(s_res);
                }
            }
            catch (cDBException ex)
            {
                s_res = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_res = ex.Message;
            }
            return s_res;
        }

        public static string RunInsertCommand(string s_sql)
        {
            string s_res = "OK";
            try
            {
                int i = -1;
                cActiveConn.ActiveConn.NewInsertCommand(s_sql);
                s_res = cActiveConn.ActiveConn.ExecuteInsertSQL(ref i);
                if (s_res != "OK")
                {
                    throw new cDBException(s_res);
                }
            }
            catch (cDBException ex)
            {
                s_res = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_res = ex.Message;
            }
            return s_res;
        }

        public static string RunDeleteCommand(string s_sql)
        {
            string s_res = "OK";
            try
            {
                int i = -1;
                cActiveConn.ActiveConn.NewDeleteCommand(s_sql);
                s_res = cActiveConn.ActiveConn.ExecuteDeleteSQL(ref i);
                if (s_res != "OK")
                {
                    throw new cDBException(s_res);
                }
            }
            catch (cDBException ex)
            {
                s_res = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_res = ex.Message;
            }
            return s_res;
        }

        public static DataTable GetDataTable(string s_sql)
        {
            DataTable dt = new DataTable();
            // Returns the filled table; the status string from the connection is not returned.
            cActiveConn.ActiveConn.GetDataTable(ref dt, s_sql);
            return dt;
        }

        /// <summary>
        /// Works like GetDataTable but on a given connection, and passes the connection's status
        /// string back.
        /// </summary>
        public static string GetDataForTable(cDBConn conn, ref DataTable dt, string s_sql)
        {
            return conn.GetDataTable(ref dt, s_sql);
        }

        /// <summary>
        /// Returns an access level from the ranking Slett &gt; Skriv &gt; Les &gt; Ingen, as the
        /// comparisons below treat them. The result is the lower of the module level and the level
        /// from matching rule rows for this table.
        /// </summary>
        public static string CheckValidPrivilegies(string s_modul, string s_table, DataRow dr_in)
        {
            string s_privilegies = "Slett";
            string s_startprivillegies = "Slett";

            // The checks run in order and each failed one overwrites the last, so a failed select
            // check gives "Ingen" whatever the other checks returned.
            if (!cStartData.CheckDeletePriv(s_modul))
            {
                s_startprivillegies = "Skriv";
            }
            if (!cStartData.CheckUpdatePriv(s_modul))
            {
                s_startprivillegies = "Les";
            }
            if (!cStartData.CheckSelectPriv(s_modul))
            {
                s_startprivillegies = "Ingen";
            }

            DataTable dt = new DataTable();
            // A null user becomes '' in the concatenated SQL, so only the wildcard '%' user rows
            // can match.
            string s_user = cStartData.JTUser == null ? null : cStartData.JTUser.Replace("'", "''");
            // Sort order: wildcard-user rows before user rows, then by field, then '%' values
            // before specific values. Since the last matching row wins, user-specific rules
            // override wildcard ones, and within a user and field an exact value overrides '%'.
            string sql = "select * from isy_bruker_rettigheter where (brukerid = '%' or brukerid = '" + s_user + "') and tabell_navn = '" + s_table.ToUpper().Replace("'", "''") + "' order by decode(brukerid,'%',0,1), felt_navn, decode(verdi,'%',0,1)";
            cActiveConn.ActiveConn.GetDataTable(ref dt, sql);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    // A rule applies when the row has that field and its value matches
                    // case-insensitively, or when the rule's value is '%'.
                    if (dr_in.Table.Columns.Contains(dr["felt_navn"].ToString().ToLower()) && 
                        (dr_in[dr["felt_navn"].ToString()].ToString().ToUpper() == dr["verdi"].ToString().ToUpper() || dr["verdi"].ToString() == "%"))
                    {
                        s_privilegies = dr["rettighet"].ToString();
                    }
                }
            }
            // Takes the lower of the two levels. Example: start level Skriv with rule Les gives
            // Les; start level Les with rule Slett gives Les.
            if (s_privilegies == "Slett")
            {
                s_privilegies = s_startprivillegies;
            }
            else if (s_privilegies == "Skriv")
            {
                if (s_startprivillegies != "Slett")
                {
                    s_privilegies = s_startprivillegies;
                }
            }
            else if (s_privilegies == "Les")
            {
                if (s_startprivillegies != "Slett" && 
                    s_startprivillegies != "Skriv")
                {
                    s_privilegies = s_startprivillegies;
                }
            }
            return s_privilegies;
        }
        
        /// <summary>
        /// Shows one debug message per added, modified or deleted row in every table, identified by
        /// the value of its first column. Modified rows also list each column whose current value
        /// differs from its original value.
        /// </summary>
        public static void CheckHasChanges(DataSet ds)
        {       
            foreach (DataTable dt in ds.Tables)
            {
                foreach(DataRow dr in dt.Rows) 
                {
                    if (dr.RowState == DataRowState.Added) 
                    {
                        cUserMessage.ShowMessage("Debug: Rad lagt til i " + dt.TableName + " - " + dr[0].ToString());
                    }
                    if (dr.RowState == DataRowState.Modified) 
                    {
                        string s_modified = "";
                        foreach(DataColumn dc in dt.Columns)
                        {
                            // The static object.Equals compares boxed values, so two DBNull values
                            // count as unchanged.
                            if (!Equals(dr[dc], dr[dc, DataRowVersion.Original]))
                            {
                                if (s_modified.Length == 0)
                                {
                                    s_modified = dc.ColumnName + " Ny-> " + dr[dc].ToString() + " Gammel-> " + dr[dc, DataRowVersion.Original].ToString();
                                }
                                else
                                {
                                    s_modified = s_modified + ", " + dc.ColumnName + " Ny-> " + dr[dc].ToString() + " Gammel-> " + dr[dc, DataRowVersion.Original].ToString();
                                }
                            }
                        }
                        cUserMessage.ShowMessage("Debug: Rad modifisert i " + dt.TableName + " - " + dr[0].ToString() + "Felter: " + s_modified);
                    }
                    if (dr.RowState == DataRowState.Deleted) 
                    {
                        cUserMessage.ShowMessage("Debug: Rad slettet i " + dt.TableName + " - " + dr[0].ToString());
                    }
                }
            }
        }

        public static void GetImages(ref DataSet _DataModel, string stable)
        {
            GetImages(ref _DataModel, stable, true);
        }

        /// <summary>
        /// Fills the image column with a thumbnail for rows that have an image_id but no image. The
        /// status from GetThumbnailToByte is ignored. With b_accept, AcceptChanges commits every
        /// pending change in that table, not only the images, so the filled rows are not saved as
        /// updates.
        /// </summary>
        public static void GetImages(ref DataSet _DataModel, string stable, bool b_accept)
        {
            string image_id = "";
            string s_res = "OK";
            foreach (DataRow dr in _DataModel.Tables[stable].Rows)
            {
                if (dr["image_id"].ToString().Length > 0 && dr["image"] == DBNull.Value)
                {
                    image_id = dr["image_id"].ToString();
                    dr["image"] = cImages.GetThumbnailToByte(cActiveConn.ActiveConn, image_id, out s_res);
                }
            }
            if (b_accept)
            {
                _DataModel.Tables[stable].AcceptChanges();
            }
        }

        public static void ClearLogTables(ref DataSet _DataModel, Hashtable ht_logtables)
        {
            // The hashtable values are log table names; each of those tables is emptied. A missing
            // name makes the Tables indexer return null.
            foreach (object s_tab in ht_logtables.Keys)
            {
                _DataModel.Tables[ht_logtables[s_tab].ToString()].Clear();
            }
        }

        /// <summary>
        /// If any table in the DataSet has Added rows, each mapped log table is inserted. When
        /// ht_nodbfields is keyed by that log table name, its list is passed as the fields to skip.
        /// No key list is passed, so no existence check runs.
        /// </summary>
        public static void SaveLog(ref DataSet _DataModel, Hashtable ht_logtables, Hashtable ht_nodbfields)
        {
            if (_DataModel.HasChanges(DataRowState.Added))
            {
                foreach (object s_tab in ht_logtables.Keys)
                {
                    if (ht_nodbfields.ContainsKey(ht_logtables[s_tab].ToString()))
                    {
                        HelpClasses.InsertIntoTable(_DataModel, ht_logtables[s_tab].ToString(), ht_logtables[s_tab].ToString(), null, (List<string>)ht_nodbfields[ht_logtables[s_tab].ToString()]);
                    }
                    else
                    {
                        HelpClasses.InsertIntoTable(_DataModel, ht_logtables[s_tab].ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Runs the three passes in this order. The Deleted and Modified passes copy original
        /// versions into log tables; the Added pass only stamps created columns.
        /// </summary>
        public static void LogChanges(ref DataSet _DataModel, Hashtable ht_logtables)
        {
            LogChanges(ref _DataModel, DataRowState.Deleted, ht_logtables);
            LogChanges(ref _DataModel, DataRowState.Modified, ht_logtables);
            LogChanges(ref _DataModel, DataRowState.Added, ht_logtables);
        }

        /// <summary>
        /// For each key table present in the DataSet, handles rows in the given state. Deleted and
        /// Modified rows get a new log row that copies the Original version of every column the log
        /// table shares by name. Added and Modified rows then get date_, user_ and osuser_ columns
        /// stamped with "created" or "modified". Deleted rows get no stamp, because s_dataflag
        /// stays empty.
        /// </summary>
        public static void LogChanges(ref DataSet _DataModel, DataRowState rowstate, Hashtable ht_logtables)
        {
            if (_DataModel.HasChanges(rowstate))
            {
                string s_dataflag = "";
                if (rowstate == DataRowState.Added)
                {
                    s_dataflag = "created";
                }
                else if (rowstate == DataRowState.Modified)
                {
                    s_dataflag = "modified";
                }

                foreach (object s_tab in ht_logtables.Keys)
                {
                    if (_DataModel.Tables.Contains(s_tab.ToString()))
                    {
                        DataTable dt = _DataModel.Tables[s_tab.ToString()];
                        foreach (DataRow dr in dt.Rows)
                        {
                            if (dr.RowState == rowstate)
                            {
                                if (rowstate != DataRowState.Added)
                                {
                                    // The map is read with the lowercased table name, so keys must
                                    // be lowercase; an empty value means the table has no log
                                    // table.
                                    if (ht_logtables[dt.TableName.ToLower()].ToString().Length > 0)
                                    {
                                        DataRow dr_log = _DataModel.Tables[ht_logtables[dt.TableName.ToLower()].ToString()].NewRow();
                                        foreach (DataColumn dc in dt.Columns)
                                        {
                                            if (_DataModel.Tables[ht_logtables[dt.TableName.ToLower()].ToString()].Columns.Contains(dc.ColumnName))
                                            {
                                                // Original is the version before the edit, and for a
                                                // deleted row it is the only readable version, so
                                                // the log keeps the prior state.
                                                dr_log[dc.ColumnName] = dr[dc.ColumnName, DataRowVersion.Original];
                                            }
                                        }
                                        // If the logged version was never modified, its creation
                                        // date is used as its start; otherwise the current time is
                                        // used.
                                        if (_DataModel.Tables[ht_logtables[dt.TableName.ToLower()].ToString()].Columns.Contains("date_modified") && dr_log["date_modified"].ToString().Length == 0)
                                        {
                                            if (_DataModel.Tables[ht_logtables[dt.TableName.ToLower()].ToString()].Columns.Contains("date_created") && dr_log["date_created"].ToString().Length > 0)
                                            {
                                                dr_log["date_modified"] = dr_log["date_created"];
                                            }
                                            else
                                            {
                                                dr_log["date_modified"] = DateTime.Now;
                                            }
                                        }
                                        // The log row is added in Added state, so a later SaveLog,
                                        // which checks for Added changes, inserts it.
                                        _DataModel.Tables[ht_logtables[dt.TableName.ToLower()].ToString()].Rows.Add(dr_log);
                                    }
                                }
                                if (s_dataflag.Length > 0)
                                {
                                    if (dt.Columns.Contains("date_" + s_dataflag))
                                    {
                                        dr["date_" + s_dataflag] = DateTime.Now;
                                    }
                                    if (dt.Columns.Contains("user_" + s_dataflag))
                                    {
                                        dr["user_" + s_dataflag] = cStartData.JTUser;
                                    }
                                    if (dt.Columns.Contains("osuser_" + s_dataflag))
                                    {
                                        dr["osuser_" + s_dataflag] = cStartData.JTOSUser;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stamps date_modified, user_modified and osuser_modified on rows in Deleted or Modified
        /// state in every table of the DataSet, wherever those columns exist.
        /// </summary>
        public static void InsertLogRecords(ref DataSet _DataModel)
        {
            string s_dataflag = "modified";
            if (_DataModel.HasChanges(DataRowState.Deleted) || _DataModel.HasChanges(DataRowState.Modified))
            {
                foreach (DataTable dt in _DataModel.Tables)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (dr.RowState == DataRowState.Deleted || dr.RowState == DataRowState.Modified)
                        {
                            if (dt.Columns.Contains("date_" + s_dataflag))
                            {
                                dr["date_" + s_dataflag] = DateTime.Now;
                            }
                            if (dt.Columns.Contains("user_" + s_dataflag))
                            {
                                dr["user_" + s_dataflag] = cStartData.JTUser;
                            }
                            if (dt.Columns.Contains("osuser_" + s_dataflag))
                            {
                                dr["osuser_" + s_dataflag] = cStartData.JTOSUser;
                            }
                        }
                    }
                }
            }
        }
    }
}
