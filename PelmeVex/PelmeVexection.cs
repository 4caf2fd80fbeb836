/*
 * Wraps one database connection behind methods that report failure as a returned message string
 * ("OK" on success), except for the command and parameter setup methods, DBStatus, State and
 * Dispose, which let exceptions through. A constructor opens the connection through inherited
 * helpers and prepares a select command bound to a data adapter. A caller then loads SQL into one
 * of several reusable commands with a New*Command method, adds parameters with a NewParameter*
 * method, and runs it with an Execute* method, a Get* reader or a table method that pushes
 * DataTable changes through the adapter. A transaction opened by BeginTransaction is attached to
 * each command as it is prepared, and every successful write inside it sets a flag that
 * NeedsCommit reports until Commit or Rollback clears it. Sequence helpers choose between a T-SQL
 * stored-procedure batch and an Oracle-style nextval query from the provider string, and ReadBlob
 * streams a binary column to a writer.
 */
using System;
using System.Data;
using System.Security.Cryptography.X509Certificates;
using System.Net;
using System.Net.Security;
using System.IO;
using System.Text.RegularExpressions;
using JTDBConn;

namespace PelmeVex
{
    /// <summary>
    /// Summary description for PelmeVexection.
    /// </summary>
    public class cPelmeVexection: cDBProviderSpecific, IDisposable
    {

        /// <summary>
        /// Only stored and returned through ConnObject; no other member of this class reads it.
        /// </summary>
        private cDBConn connobj;

        /// <summary>
        /// Holds "OK" or the message from a failed constructor; DBStatus may later replace "OK"
        /// with a connection-state text.
        /// </summary>
        protected string dbstatus;

        /// <summary>
        /// True from a successful BeginTransaction until a successful Commit or Rollback; it
        /// decides whether newly prepared commands get jttransaction attached.
        /// </summary>
        protected bool intransaction;

        /// <summary>
        /// Set after a successful write while a transaction is open, and cleared by Commit or
        /// Rollback; NeedsCommit returns it.
        /// </summary>
        protected bool b_needscommit;

        public cDBConn ConnObject
        {
            set
            {
                connobj = value;
            }
            get
            {
                return connobj;
            }
        }

        /// <summary>
        /// Uses an empty database string with the "OLEDB" provider type and the "OraOLEDB.Oracle.1"
        /// provider, so s_provider matches neither "MSAccess" nor "SQLServer" and the sequence
        /// helpers use nextval SQL.
        /// </summary>
        public cPelmeVexection() : this("", "OLEDB", "OraOLEDB.Oracle.1")
        {
        }

        /// <summary>
        /// Never throws: any failure while connecting or building the select command and adapter
        /// ends up in dbstatus, so callers must check DBStatus() before using the object.
        /// </summary>
        public cPelmeVexection(string jtdb, string providertype, string dbprovider) 
		{
			try
			{
                s_providertype = providertype;
                s_provider     = dbprovider;
				dbstatus = "OK";
                // The "OK" set just above is replaced by whatever status string CreateJTConnection
                // returns, which may describe a failed connection without an exception.
                dbstatus = this.CreateJTConnection(jtdb, dbprovider);
                this.CreateJTSelectCommand();
				// The select command must be bound to the connection before the adapter takes it,
				// because later Fill calls run it through the adapter.
				this.selectcommand.Connection = this.conn;
                // Create your Data Adapter here
                this.CreateJTDataAdapter();
                da.SelectCommand = this.selectcommand;

            }
            catch (Exception e)
            {
                // Later steps are skipped after the first failure, so selectcommand or da may be
                // left null and later Get* calls will then return an error message.
                dbstatus = e.Message;
            }
        }

        /// <summary>
        /// Same setup as the three-argument constructor, but with explicit credentials; it also
        /// fills the shared cActiveConn identity the first time any connection is made.
        /// </summary>
        public cPelmeVexection(string jtuser, string jtdb, string jtpassword, string providertype, string dbprovider) 
		{
			try
			{
                s_providertype = providertype;
                s_provider     = dbprovider;
				dbstatus = "OK";
				dbstatus = CreateJTConnection(jtuser, jtdb, jtpassword, dbprovider);
                // Only the first connection in the process sets the shared identity, and only
                // while CurrentDB is null or empty; e.g. user "scott" on "prod" stores "SCOTT" and
                // "PROD", and later connections leave them unchanged. A null jtdb or jtuser throws
                // here and the message goes to dbstatus.
                if (cActiveConn.CurrentDB == null || cActiveConn.CurrentDB.Length == 0)
                {
                    cActiveConn.CurrentDB = jtdb.ToUpper();
                    cActiveConn.CurrentUser = jtuser.ToUpper();
                }
				CreateJTSelectCommand();
				selectcommand.Connection = conn;
				// Create your Data Adapter here
				CreateJTDataAdapter();
				da.SelectCommand = selectcommand;
			}
			catch(Exception e)
			{
				dbstatus = e.Message;
			}
		
		}

        /// <summary>
        /// Same as the five-argument constructor with the provider fixed to "OraOLEDB.Oracle.1".
        /// </summary>
        public cPelmeVexection(string jtuser, string jtdb, string jtpassword, string providertype)
            : this(jtuser, jtdb, jtpassword, providertype, "OraOLEDB.Oracle.1")
        {
        }

        /// <summary>
        /// Picks the target command by s_cmdtype ("Insert", "Update", "Delete" or "StoredProc"; any
        /// other text means the select command) and adds a parameter named exactly s_name, with
        /// s_name also as its source column. s_direction "In", "Return" or "Out" sets the
        /// direction; any other text leaves the direction CreateNewParameter gave it. Call it after
        /// the matching New*Command, because those clear the parameter list.
        /// </summary>
        public void NewParameterValueStoredProc(string s_cmdtype, string s_name, string s_type, int i_size, object s_value, string s_direction) 
		{
            IDbCommand s_storeproccom;
            if (s_cmdtype == "Insert")
            {
                s_storeproccom = this.insertcommand;
            }
            else if (s_cmdtype == "Update")
            {
                s_storeproccom = this.updatecommand;
            }
            else if (s_cmdtype == "Delete")
            {
                s_storeproccom = this.deletecommand;
            }
            else if (s_cmdtype == "StoredProc")
            {
                s_storeproccom = this.storedprocedurecommand;
            }
            else
            {
                s_storeproccom = this.selectcommand;
            }
            IDbDataParameter p = CreateNewParameter(ref s_storeproccom, s_name, s_type, i_size, s_name);
            if (s_direction == "In")
            {
                p.Direction = ParameterDirection.Input;
            }
            else if (s_direction == "Return")
            {
                p.Direction = ParameterDirection.ReturnValue;
            }
            else if (s_direction == "Out")
            {
                p.Direction = ParameterDirection.Output;
            }
            // A null s_value leaves the parameter value as created, which suits Out and Return
            // parameters that get their value only after execution.
            if (s_value != null)
                p.Value = s_value;
		}

        /// <summary>
        /// Reads a value back from the stored-procedure command after ExecuteStoredProcedureSQL;
        /// s_name must be the exact name given to NewParameterValueStoredProc, with no suffix
        /// added.
        /// </summary>
        public object GetOutParameter(string s_name)
        {
            IDbCommand s_storeproccom = this.storedprocedurecommand;
            return ((IDbDataParameter)s_storeproccom.Parameters[s_name]).Value;
        }

        /// <summary>
        /// Same command choice and naming as NewParameterValueStoredProc, but leaves the direction
        /// as CreateNewParameter set it.
        /// </summary>
        public void NewParameterValue(string s_cmdtype, string s_name, string s_type, int i_size, object s_value)
        {
            IDbCommand s_storeproccom;
            if (s_cmdtype == "Insert")
            {
                s_storeproccom = this.insertcommand;
            }
            else if (s_cmdtype == "Update")
            {
                s_storeproccom = this.updatecommand;
            }
            else if (s_cmdtype == "Delete")
            {
                s_storeproccom = this.deletecommand;
            }
            else if (s_cmdtype == "StoredProc")
            {
                s_storeproccom = this.storedprocedurecommand;
            }
            else
            {
                s_storeproccom = this.selectcommand;
            }
            IDbDataParameter p = CreateNewParameter(ref s_storeproccom, s_name, s_type, i_size, s_name);
            if (s_value != null)
                p.Value = s_value;
		}

        /// <summary>
        /// Adds a parameter named s_name plus "_new" that is bound to column s_name and reads the
        /// row's current value; e.g. "NAME" gives parameter "NAME_new" fed from column NAME when
        /// the adapter updates a row.
        /// </summary>
        public void NewParameterNew(string s_cmdtype, string s_name, string s_type, int i_size)
        {
            IDbCommand s_storeproccom;
            if (s_cmdtype == "Insert")
            {
                s_storeproccom = this.insertcommand;
            }
            else if (s_cmdtype == "Update")
            {
                s_storeproccom = this.updatecommand;
            }
            else if (s_cmdtype == "Delete")
            {
                s_storeproccom = this.deletecommand;
            }
            else if (s_cmdtype == "StoredProc")
            {
                s_storeproccom = this.storedprocedurecommand;
            }
            else
            {
                s_storeproccom = this.selectcommand;
            }
            IDbDataParameter p = CreateNewParameter(ref  s_storeproccom, s_name + "_new", s_type, i_size, s_name);
            p.SourceVersion = DataRowVersion.Current;
        }

        /// <summary>
        /// Adds s_name plus "_old" bound to the row's original value, used to match the row as it
        /// was read; "StoredProc" has no branch here, so it targets the select command like any
        /// other unlisted type.
        /// </summary>
        public void NewParameterOld(string s_cmdtype, string s_name, string s_type, int i_size)
        {
            IDbCommand s_storeproccom;
            if (s_cmdtype == "Insert")
            {
                s_storeproccom = this.insertcommand;
            }
            else if (s_cmdtype == "Update")
            {
                s_storeproccom = this.updatecommand;
            }
            else if (s_cmdtype == "Delete")
            {
                s_storeproccom = this.deletecommand;
            }
            else
            {
                s_storeproccom = this.selectcommand;
            }
            IDbDataParameter p = CreateNewParameter(ref s_storeproccom, s_name + "_old", s_type, i_size, s_name);
            p.SourceVersion = DataRowVersion.Original;
        }

        /// <summary>
        /// Behaves exactly like NewParameterNew: the "_new" suffix and the current row version.
        /// </summary>
        public void NewParameter(string s_cmdtype, string s_name, string s_type, int i_size)
        {
            IDbCommand s_storeproccom;
            if (s_cmdtype == "Insert")
            {
                s_storeproccom = this.insertcommand;
            }
            else if (s_cmdtype == "Update")
            {
                s_storeproccom = this.updatecommand;
            }
            else if (s_cmdtype == "Delete")
            {
                s_storeproccom = this.deletecommand;
            }
            else if (s_cmdtype == "StoredProc")
            {
                s_storeproccom = this.storedprocedurecommand;
            }
            else
            {
                s_storeproccom = this.selectcommand;
            }
            IDbDataParameter p = CreateNewParameter(ref s_storeproccom, s_name + "_new", s_type, i_size, s_name);
            p.SourceVersion = DataRowVersion.Current;
        }
 
		/// <summary>
		/// Creates the update command on first use and binds it to the connection, then reloads it
		/// with new SQL; parameters must be added after this call because it clears them.
		/// </summary>
		public void NewUpdateCommand(string s_sql) 
		{
            if (this.updatecommand == null)
            {
                CreateJTUpdateCommand();
                this.updatecommand.Connection = this.conn;
            }
            // Cancels any running execution and drops the parameters of the previous statement, so
            // the new SQL does not inherit stale placeholders.
            this.updatecommand.Cancel();
            this.updatecommand.Parameters.Clear();
            this.updatecommand.CommandText = this.TranslateSQL(s_sql);
            // The transaction is attached only here, so BeginTransaction must come before this
            // call for the statement to run inside it.
            if (this.intransaction)
                this.updatecommand.Transaction = this.jttransaction;
            else
                this.updatecommand.Transaction = null;
            // Assigning the command to the adapter makes UpdateTable use this SQL for modified
            // rows.
            this.da.UpdateCommand = this.updatecommand;
		}

		/// <summary>
		/// Same preparation as NewUpdateCommand for the insert command, which InsertIntoTable then
		/// uses for added rows through the adapter.
		/// </summary>
		public void NewInsertCommand(string s_sql) 
		{
            if (this.insertcommand == null)
            {
                CreateJTInsertCommand();
                this.insertcommand.Connection = this.conn;
            }
            this.insertcommand.Cancel();
            this.insertcommand.Parameters.Clear();
            this.insertcommand.CommandText = this.TranslateSQL(s_sql);
            if (this.intransaction)
                this.insertcommand.Transaction = this.jttransaction;
            else
                this.insertcommand.Transaction = null;
            this.da.InsertCommand = this.insertcommand;
        }

        /// <summary>
        /// Prepares a free-standing statement run by ExecuteNonQuerySQL; it is not given to the
        /// data adapter.
        /// </summary>
        public void NewNonQueryCommand(string s_sql)
        {
            if (this.nonquerycommand == null)
            {
                CreateJTNonQueryCommand();
                this.nonquerycommand.Connection = this.conn;
            }
            this.nonquerycommand.Cancel();
            this.nonquerycommand.Parameters.Clear();
            this.nonquerycommand.CommandText = this.TranslateSQL(s_sql);
            if (this.intransaction)
                this.nonquerycommand.Transaction = this.jttransaction;
            else
                this.nonquerycommand.Transaction = null;
        }

        /// <summary>
        /// s_sql is the procedure name, not a statement, since the command type is set to
        /// StoredProcedure; run it with ExecuteStoredProcedureSQL and read outputs with
        /// GetOutParameter.
        /// </summary>
        public void NewStoredProcedureCommand(string s_sql)
        {
            if (this.storedprocedurecommand == null)
            {
                CreateStoredProcedureCommand();
                this.storedprocedurecommand.Connection = this.conn;
            }
            this.storedprocedurecommand.Cancel();
            this.storedprocedurecommand.Parameters.Clear();
            this.storedprocedurecommand.CommandText = this.TranslateSQL(s_sql);
            this.storedprocedurecommand.CommandType = CommandType.StoredProcedure;
            if (this.intransaction)
                this.storedprocedurecommand.Transaction = this.jttransaction;
            else
                this.storedprocedurecommand.Transaction = null;
        }

        /// <summary>
        /// Same preparation as NewUpdateCommand for the delete command, which DeleteFromTable uses
        /// for deleted rows.
        /// </summary>
        public void NewDeleteCommand(string s_sql) 
		{
            if (this.deletecommand == null)
            {
                CreateJTDeleteCommand();
                this.deletecommand.Connection = this.conn;
            }
            this.deletecommand.Cancel();
            this.deletecommand.Parameters.Clear();
            this.deletecommand.CommandText = this.TranslateSQL(s_sql);
            if (this.intransaction)
                this.deletecommand.Transaction = this.jttransaction;
            else
                this.deletecommand.Transaction = null;
            this.da.DeleteCommand = this.deletecommand;
		}

		/// <summary>
		/// Reloads the select command and rebinds it to the adapter, so GetDataSetForSelectCommand
		/// can run it with parameters added afterwards.
		/// </summary>
		public void NewSelectCommand(string s_sql) 
		{
            if (this.selectcommand == null)
            {
                CreateJTSelectCommand();
                this.selectcommand.Connection = this.conn;
            }
            this.selectcommand.Cancel();
            this.selectcommand.Parameters.Clear();
            this.selectcommand.CommandText = this.TranslateSQL(s_sql);
            if (this.intransaction)
                this.selectcommand.Transaction = this.jttransaction;
            else
                this.selectcommand.Transaction = null;
            this.da.SelectCommand = this.selectcommand;
		}

		/// <summary>
		/// Calling again while a transaction is open keeps the existing one and returns "OK"; there
		/// is no nesting.
		/// </summary>
		public string BeginTransaction() 
		{
			string s_return = "OK";
			try
			{
				if (!this.intransaction)
				{
					jttransaction = conn.BeginTransaction();
					intransaction = true;
				}
			}
			catch(Exception e)
			{
				s_return = e.Message;
				// A failed start leaves no transaction flagged, so later commands are prepared
				// without one.
				intransaction = false;
			}
			return s_return;
		}

		/// <summary>
		/// Returns "OK" even when no transaction was open, and clears the pending-commit flag
		/// either way. If the commit throws, both flags keep their values and the message is
		/// returned.
		/// </summary>
		public string Commit() 
		{
			string s_return = "OK";
			try
			{
				if (this.intransaction)
				{
					jttransaction.Commit();
					intransaction = false;
				}
                b_needscommit = false;
            }
			catch(Exception e)
			{
				s_return = e.Message;
			}
			return s_return;
		}

        /// <summary>
        /// True only if a successful write happened inside the current transaction; e.g. after
        /// BeginTransaction and one ExecuteInsertSQL it returns true until Commit or Rollback.
        /// </summary>
        public bool NeedsCommit()
        {
            return b_needscommit;
        }

		/// <summary>
		/// Cancels only the select, update, insert and delete commands that exist; the non-query
		/// and stored-procedure commands are not touched.
		/// </summary>
		public string Cancel() 
		{
			string s_return = "OK";
			try
			{
                if (this.selectcommand != null)
                    this.selectcommand.Cancel();
                if (this.updatecommand != null)
    				this.updatecommand.Cancel();
                if (this.insertcommand != null)
                    this.insertcommand.Cancel();
                if (this.deletecommand != null)
                    this.deletecommand.Cancel();
			}
			catch(Exception e)
			{
				s_return = e.Message;
			}
			return s_return;
		}

		/// <summary>
		/// Mirrors Commit: it clears the pending-commit flag even without an open transaction, and
		/// on failure it keeps both flags and returns the message.
		/// </summary>
		public string Rollback() 
		{
			string s_return = "OK";
			try
			{
				if (this.intransaction)
				{
					jttransaction.Rollback();
					intransaction = false;
				}
                b_needscommit = false;
            }
			catch(Exception e)
			{
				s_return = e.Message;
			}
			return s_return;
		}
        /// <summary>
        /// When the connection is Closed or Broken and no earlier error was recorded, the state
        /// text replaces "OK" for good; e.g. a closed connection yields "The connection status is
        /// Closed" even after it is reopened.
        /// </summary>
        public string DBStatus()
        {
            if (this.conn.State == ConnectionState.Closed || this.conn.State == ConnectionState.Broken)
            {
                if (dbstatus == "OK")
                    dbstatus = "The connection status is " + conn.State.ToString();
            }
            return dbstatus;
        }

		/// <summary>
		/// Reads conn directly, so it throws if the constructor failed before a connection was
		/// created.
		/// </summary>
		public ConnectionState State 
		{
			get
			{
				return conn.State;
			}
		}

		/// <summary>
		/// Runs the prepared insert command and reports the affected row count through
		/// i_rows_affected; on failure the count keeps the caller's value and the message is
		/// returned.
		/// </summary>
		public string ExecuteInsertSQL(ref int i_rows_affected) 
		{
			string retur;
			try
			{
				retur = "OK";
				i_rows_affected = this.insertcommand.ExecuteNonQuery();
				if (this.intransaction)
				{
                    // Marks the work as pending even when zero rows were affected.
                    b_needscommit = true;
                }
			}
			catch (Exception e) 
			{
				retur = e.Message;
			}
			return retur;
		}


       /// <summary>
       /// Same pattern as ExecuteInsertSQL for the command prepared by NewNonQueryCommand.
       /// </summary>
       public string ExecuteNonQuerySQL(ref int i_rows_affected)
        {
            string retur;
            try
            {
                retur = "OK";
                i_rows_affected = this.nonquerycommand.ExecuteNonQuery();
                if (this.intransaction)
                {
                    b_needscommit = true;
                }
            }
            catch (Exception e)
            {
                retur = e.Message;
            }
            return retur;
        }

        /// <summary>
        /// Same pattern for the stored-procedure command; output values are available from
        /// GetOutParameter only after this returns "OK".
        /// </summary>
        public string ExecuteStoredProcedureSQL(ref int i_rows_affected)
        {
            string retur;
            try
            {
                retur = "OK";
                i_rows_affected = this.storedprocedurecommand.ExecuteNonQuery();
                if (this.intransaction)
                {
                    b_needscommit = true;
                }
            }
            catch (Exception e)
            {
                retur = e.Message;
            }
            return retur;
        }
        /// <summary>
        /// Same pattern as ExecuteInsertSQL for the update command.
        /// </summary>
        public string ExecuteUpdateSQL(ref int i_rows_affected) 
		{
			string retur;
			try
			{
				retur = "OK";
				i_rows_affected = this.updatecommand.ExecuteNonQuery();
				if (this.intransaction)
				{
                    b_needscommit = true;
                }
			}
			catch (Exception e) 
			{
				retur = e.Message;
			}
			return retur;
		}

		/// <summary>
		/// Same pattern as ExecuteInsertSQL for the delete command.
		/// </summary>
		public string ExecuteDeleteSQL(ref int i_rows_affected) 
		{
			string retur;
			try
			{
				retur = "OK";
				i_rows_affected = this.deletecommand.ExecuteNonQuery();
				if (this.intransaction)
				{
                    b_needscommit = true;
                }
			}
			catch (Exception e) 
			{
				retur = e.Message;
			}
			return retur;
		}

		/// <summary>
		/// Sends only rows in the Deleted state to the adapter, so its DeleteCommand from
		/// NewDeleteCommand must already be set; the table name is appended to any error.
		/// </summary>
		public string DeleteFromTable(ref DataTable dt) 
		{
			string retur;
			try
			{
				retur = "OK";
				// An empty filter and sort with the Deleted state return every deleted row; a
				// table with none passes an empty array.
				UpdateDataAdapter(dt.Select("","",DataViewRowState.Deleted));
				if (this.intransaction)
				{
                    b_needscommit = true;
                }
			}
			catch (Exception e) 
			{
				retur = e.Message + " - Delete failed - table: " + dt.TableName;
			}
			return retur;
		}

		/// <summary>
		/// Sends only Added rows through the adapter's InsertCommand; deletes, inserts and updates
		/// are separate calls, so the caller chooses their order.
		/// </summary>
		public string InsertIntoTable(ref DataTable dt) 
		{
			string retur;
			try
			{
				retur = "OK";
				UpdateDataAdapter(dt.Select("","",DataViewRowState.Added));
				if (this.intransaction)
				{
                    b_needscommit = true;
                }
			}
			catch (Exception e) 
			{
				retur = e.Message + " - Insert failed - table: " + dt.TableName;
			}
			return retur;
		}

		/// <summary>
		/// Sends only modified rows through the adapter's UpdateCommand; the "_old" and "_new"
		/// parameters take original and current values from each row.
		/// </summary>
		public string UpdateTable(ref DataTable dt) 
		{
			string retur;
			try
			{
				retur = "OK";
				// ModifiedCurrent returns each modified row once, in its current version.
				UpdateDataAdapter(dt.Select("","",DataViewRowState.ModifiedCurrent));
				if (this.intransaction)
				{
                    b_needscommit = true;
                }
			}
			catch (Exception e) 
			{
				retur = e.Message + " - Update failed - table: " + dt.TableName;
			}
			return retur;
		}

		/// <summary>
		/// Runs the select command as last prepared, keeping its text and parameters, and refreshes
		/// only its transaction; a null sTabname fills without a table name.
		/// </summary>
		public string GetDataSetForSelectCommand(ref DataSet ds, string sTabname) 
		{
			string retur;
			try
			{
				retur = "OK";
				if (this.intransaction)
					this.selectcommand.Transaction = this.jttransaction;
				else
					this.selectcommand.Transaction = null;
				if (sTabname!=null)
					this.FillDataAdapter(ds,sTabname);
				else
					this.FillDataAdapter(ds);
			}
			catch(Exception e) 
			{
				if (sTabname!=null)
					retur = e.Message + " - Table: " + sTabname;
				else
					retur = e.Message;
			}
			return retur;
		}

		/// <summary>
		/// Unlike GetDataSetForSelectCommand, this replaces the select SQL and clears any
		/// parameters, so it is only for statements with no placeholders.
		/// </summary>
		public string GetDataSet(ref DataSet ds, string sTabname, string sSQL)
		{
			string retur;
			try
			{
				retur = "OK";
				this.selectcommand.Cancel();
				if (this.intransaction)
					this.selectcommand.Transaction = this.jttransaction;
				else
					this.selectcommand.Transaction = null;
				this.selectcommand.Parameters.Clear();
				this.selectcommand.CommandText = this.TranslateSQL(sSQL);
				if (sTabname!=null)
					this.FillDataAdapter(ds,sTabname);
				else
					this.FillDataAdapter(ds);
			}
			catch(Exception e) 
			{
				if (sTabname!=null)
					retur = e.Message + " - Table: " + sTabname;
				else
					retur = e.Message;
			}
			return retur;
		}

		/// <summary>
		/// Same as GetDataSet but fills a single DataTable; the error message carries no table
		/// name.
		/// </summary>
		public string GetDataTable(ref DataTable dt, string sSQL) 
		{
			string retur;
			try
			{
				retur = "OK";
				this.selectcommand.Cancel();
				if (this.intransaction)
					this.selectcommand.Transaction = this.jttransaction;
				else
					this.selectcommand.Transaction = null;
				this.selectcommand.Parameters.Clear();
				this.selectcommand.CommandText = this.TranslateSQL(sSQL);
				this.FillDataAdapter(dt);
			}
			catch(Exception e) 
			{
				retur = e.Message;
			}
			return retur;
		}

		/// <summary>
		/// Runs a scalar query and returns its first column as text through sDBtext.
		/// </summary>
		public string GetText(string sSQL, ref String sDBtext) 
		{
			string retur;
			try
			{
				retur = "OK";
				this.selectcommand.Cancel();
				if (this.intransaction)
					this.selectcommand.Transaction = this.jttransaction;
				else
					this.selectcommand.Transaction = null;
				this.selectcommand.Parameters.Clear();
				this.selectcommand.CommandText = this.TranslateSQL(sSQL);
				object s = this.selectcommand.ExecuteScalar();
				// No row at all gives the marker "NOTVALID"; a database NULL is not null here and
				// becomes "" through DBNull.ToString().
				if (s == null)
					sDBtext = "NOTVALID";
				else
					sDBtext = s.ToString();
				retur = "OK";
			}
			catch(Exception e)
			{
				retur = e.Message;
			}
			return retur;
		}

		/// <summary>
		/// Returns the first column of the first row as a short date string formatted with the
		/// current culture.
		/// </summary>
		public string GetDate(string sSQL, ref String sDBtext) 
		{
			string retur;
			try
			{
				retur = "OK";
				this.selectcommand.Cancel();
				if (this.intransaction)
					this.selectcommand.Transaction = this.jttransaction;
				else
					this.selectcommand.Transaction = null;
				this.selectcommand.Parameters.Clear();
				this.selectcommand.CommandText = this.TranslateSQL(sSQL);
				// A NULL value or an empty result fails the DateTime cast, so the message is
				// returned and sDBtext keeps its previous value.
				sDBtext = ((DateTime)this.selectcommand.ExecuteScalar()).ToShortDateString();
				if (sDBtext == "") sDBtext = "";
				retur = "OK";
			}
			catch(Exception e)
			{
				retur = e.Message;
			}
			return retur;
		}

		/// <summary>
		/// The result is reset to 0 first, so a failed query leaves 0 rather than the caller's old
		/// value.
		/// </summary>
		public string GetInteger(string sSQL, ref int iDBnumber) 
		{
			string retur;
			try
			{
				retur = "OK";
				iDBnumber = 0;
				this.selectcommand.Cancel();
				if (this.intransaction)
					this.selectcommand.Transaction = this.jttransaction;
				else
					this.selectcommand.Transaction = null;
				this.selectcommand.Parameters.Clear();
				this.selectcommand.CommandText = this.TranslateSQL(sSQL);
				object s = this.selectcommand.ExecuteScalar();
				// A database NULL gives 0, and so does an empty result, because
				// Convert.ToInt32(null) returns 0; a value past Int32 range, such as 3000000000,
				// throws OverflowException and that message is returned.
				if (s != System.DBNull.Value)
					iDBnumber = Convert.ToInt32(s);
				else
					iDBnumber = 0;
				retur = "OK";
			}
			catch(Exception e)
			{
				retur = e.Message;
			}
			return retur;
		}
 
		/// <summary>
		/// Returns the next value of the object sequence; for "MSAccess" or "SQLServer" it runs a
		/// batch that calls the SEQSP_objid_seq procedure with an output variable, otherwise it
		/// selects objid_seq.nextval.
		/// </summary>
		public string NextObjectId(ref int newobjectid) 
		{
			String retur;
			try
			{   
				retur = "OK";
                // The choice depends on s_provider, the dbprovider constructor argument, not on
                // the provider type.
                if (this.s_provider == "MSAccess" || this.s_provider == "SQLServer")
                    retur = this.GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_objid_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid);
                else
    				retur = this.GetInteger("select objid_seq.nextval from dual", ref newobjectid);
			}
			catch(Exception e)
			{
				retur = e.Message;
			}
			return retur;
		}

		/// <summary>
		/// Maps the fixed names "DOCUMENT", "IMAGE", "TILSTAVL", "OBJECT", "RESOURCE", "MDSKJEMA",
		/// "MDCHART" and "GISCONNECT" to their sequences; any other name is spliced into the SQL
		/// only if it starts with a letter or underscore and has only letters, digits, "_", "$",
		/// "#" or ".". E.g. "my_seq" becomes "select my_seq.nextval from dual", while null, "" or a
		/// name containing a space or semicolon returns "Invalid sequence name: " and runs nothing.
		/// </summary>
		public string NextSequenceId(ref int newobjectid, string s_seqname) 
		{
			String retur;
			try
			{   
				retur = "OK";
                if (s_seqname == "DOCUMENT")
                {
                    if (this.s_provider == "MSAccess" || this.s_provider == "SQLServer")
                        retur = this.GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_document_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid);
                    else
    				    retur = this.GetInteger("select document_seq.nextval from dual", ref newobjectid);
                }
                else if (s_seqname == "IMAGE")
                {
                    if (this.s_provider == "MSAccess" || this.s_provider == "SQLServer")
                        retur = this.GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_image_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid);
                    else
    				    retur = this.GetInteger("select image_seq.nextval from dual", ref newobjectid);
                }
                else if (s_seqname == "TILSTAVL")
                {
                    if (this.s_provider == "MSAccess" || this.s_provider == "SQLServer")
                        retur = this.GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_tilstavl_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid);
                    else
    				    retur = this.GetInteger("select tilstavl_seq.nextval from dual", ref newobjectid);
                }
                else if (s_seqname == "OBJECT")
                {
                    if (this.s_provider == "MSAccess" || this.s_provider == "SQLServer")
                        retur = this.GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_objid_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid);
                    else
    				    retur = this.GetInteger("select objid_seq.nextval from dual", ref newobjectid);
                }
                else if (s_seqname == "RESOURCE")
                {
                    if (this.s_provider == "MSAccess" || this.s_provider == "SQLServer")
                        retur = this.GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_resid_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid);
                    else
    				    retur = this.GetInteger("select resid_seq.nextval from dual", ref newobjectid);
                }
                else if (s_seqname == "MDSKJEMA")
                {
                    if (this.s_provider == "MSAccess" || this.s_provider == "SQLServer")
                        retur = this.GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_maledskjema_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid);
                    else
    				    retur = this.GetInteger("select maledskjema_seq.nextval from dual", ref newobjectid);
                }
                else if (s_seqname == "MDCHART")
                {
                    if (this.s_provider == "MSAccess" || this.s_provider == "SQLServer")
                        retur = this.GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_maledkurver_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid);
                    else
    				    retur = this.GetInteger("select maledkurver_seq.nextval from dual", ref newobjectid);
                }
                else if (s_seqname == "GISCONNECT")
                {
                    if (this.s_provider == "MSAccess" || this.s_provider == "SQLServer")
                        retur = this.GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_gis_link_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid);
                    else
    				    retur = this.GetInteger("select gis_link_seq.nextval from dual", ref newobjectid);
                }
                else if (!Regex.IsMatch(s_seqname ?? "", @"^[A-Za-z_][A-Za-z0-9_$#.]*$"))
                    retur = "Invalid sequence name: " + s_seqname;
                else
                    if (this.s_provider == "MSAccess" || this.s_provider == "SQLServer")
                        retur = this.GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_" + s_seqname + " @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid);
                    else
                        retur = this.GetInteger("select " + s_seqname + ".nextval from dual", ref newobjectid);
			}
			catch(Exception e)
			{
				// Catches only failures outside GetInteger, which already returns its own errors
				// as strings.
				retur = e.Message;
			}
			return retur;
		}

        public string ReadClob(string sSQL, ref string s_text)
        {
            return "Not in use";
        }
        
        /// <summary>
        /// Streams column 0 of the first result row into bw in 100-byte chunks; a missing row
        /// returns "NotFound" and writes nothing.
        /// </summary>
        public string ReadBlob(string sSQL, ref BinaryWriter bw)
        {
            IDataReader DR = null;
            IDbCommand ComBLOB = null;
            string retur = "OK";
            // Chunk size; outbyte is reused for every read.
            int cl = 100;
            long retval, startIndex;
            byte[] outbyte = new byte[cl];

            try
            {
                /****************************/
                /* Create a new dataReader. */
                /****************************/
                ComBLOB = CreateNewCommand();
                // Runs on its own command, so the prepared select command keeps its SQL and
                // parameters.
                ComBLOB.CommandText = TranslateSQL(sSQL);
                ComBLOB.Connection = conn;
                if (intransaction)
                {
                    ComBLOB.Transaction = jttransaction;
                }
                // SequentialAccess lets GetBytes read the large value piece by piece in increasing
                // offset order instead of buffering the whole row.
                DR = ((IDbCommand)ComBLOB).ExecuteReader(CommandBehavior.SequentialAccess);
                if (retur != "OK")
                    throw new cDBException(retur);

                /***************************/
                /* Check if we have a row. */
                /***************************/
                if (DR.Read())
                {
                    /*************************/
                    /* Read the Blob column. */
                    /*************************/

                    /***********************************/
                    /* Reset the starting byte for the */
                    /* new Blob.                       */
                    /***********************************/
                    startIndex = 0;

                    /*********************/
                    /* Read the chunk of */
                    /* bytes.            */
                    /*********************/
                    retval = DR.GetBytes(0, startIndex, outbyte, 0, cl);

                    // A full chunk means more may follow; e.g. a 250-byte value gives reads of
                    // 100, 100 and 50, and a 200-byte value gives 100, 100 and then 0.
                    while (retval == cl)
                    {
                        bw.Write(outbyte);
                        bw.Flush();

                        startIndex += cl;
                        retval = DR.GetBytes(0, startIndex, outbyte, 0, cl);
                    }

                    /************************************/
                    /* Write the remaining buffer.      */
                    /************************************/
                    bw.Write(outbyte, 0, (int)retval);
                    // The final partial chunk is written by count, so a value that is an exact
                    // multiple of 100 ends with a zero-length write.
                    bw.Flush();
                }
                else
                {
                    // The reader is still closed below and the command disposed in finally.
                    retur = "NotFound";
                }

                /**********************************/
                /* Close the reader.              */
                /**********************************/
                if (!DR.IsClosed)
                {
                    DR.Close();
                }
            }
            catch (cDBException e)
            {
                if (DR != null)
                {
                    if (!DR.IsClosed)
                    {
                        DR.Close();
                    }
                }
                retur = e.JTMessage;
            }
            catch (Exception e)
            {
                /**********************************/
                /* Close the reader.              */
                /**********************************/
                if (DR != null)
                {
                    if (!DR.IsClosed)
                    {
                        DR.Close();
                    }
                }
                retur = e.Message;
            }
            finally
            {
                // Runs on every path; the IsClosed check avoids closing a reader that the try or
                // catch blocks already closed.
                if (DR != null)
                {
                    if (!DR.IsClosed)
                    {
                        DR.Close();
                    }
                }
                if (DR != null)
                {
                    // Also cancels the shared select command whenever a reader was opened.
                    selectcommand.Cancel();
                    DR.Dispose();
                    DR = null;
                }
                if (ComBLOB != null)
                {
                    ComBLOB.Dispose();
                    ComBLOB = null;
                }
            }
            
            return retur;
        }
        
        /// <summary>
        /// Closes and disposes the owned connection; the object is not usable afterwards.
        /// </summary>
        public void Dispose()
        {
            conn.Close();
            conn.Dispose();
        }

    }

    /// <summary>
    /// Summary description for MyCertificateValidation.
    /// </summary>
    public class MyCertificateValidation : ICertificatePolicy
    {
        /// <summary>
        /// Accepts a certificate only when the problem code is 0.
        /// </summary>
        public bool CheckValidationResult(ServicePoint srvpoint, X509Certificate cert, WebRequest request, int problem)
        { return problem == 0;}
        /// <summary>
        /// Fits the RemoteCertificateValidationCallback signature and accepts a certificate only
        /// when there are no SSL policy errors.
        /// </summary>
        public static bool IgnoreCertificateErrorHandler(Object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

    }

}
