/*
 * Wraps one database connection with a reusable set of select, insert, update, delete, non-query
 * and stored-procedure commands, plus a data adapter, and reports each outcome as a string that is
 * "OK" on success or an exception message otherwise. A caller first sets SQL with a New...Command
 * method, which clears that command's parameters, then adds parameters with the NewParameter
 * methods, then runs an Execute, table-update or Get method. The intransaction flag and the shared
 * transaction decide which transaction each command joins, and b_needscommit records that a change
 * was made inside it until Commit or Rollback clears it.
 */
using System;
using System.Data;
using System.IO;
using System.Web;
using System.Xml.Serialization;
using System.Resources;
using System.Data.OracleClient;

using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;

namespace JTDBConn
{
	public class cJTDBConnection : cDBProviderSpecific, IDisposable
	{
		private cDBConn connobj;
		/// <summary>
		/// Holds "OK" or the last constructor error, and DBStatus may replace "OK" with a
		/// closed-connection text.
		/// </summary>
		protected string dbstatus;

		//Are we in a transaction block
		protected bool intransaction;
		//Do we need a commit for the transaction
		protected bool b_needscommit;
		#region Properties
		public cDBConn ConnObject
		{
			get { return connobj; }
			set { connobj = value; }
		}
		#endregion


		#region Constructor
		public cJTDBConnection():this("","OLEDB","OraOLEDB.Oracle.1")
		{
		}

		/// <summary>
		/// The constructor never throws: if any step fails, the later steps are skipped and the
		/// exception message is left in dbstatus, so callers should check DBStatus before use.
		/// </summary>
		public cJTDBConnection(string jtdb,string providertype,string dbprovider)
		{
			try
			{
				s_providertype = providertype;
				s_provider = dbprovider;

				dbstatus = "OK";

				// The "OK" set just above is overwritten by whatever text CreateJTConnection
				// returns.
				dbstatus = this.CreateJTConnection(jtdb, dbprovider);

				//We will create a select command so the developer can use it
				//easily
				CreateJTSelectCommand();

				//Set the connection object for the commands
				selectcommand.Connection = conn;

				//Set up a data adapter so we can get data very easily
				CreateJTDataAdapter();

				//Set the relevant command objects for the data adapter
				da.SelectCommand = selectcommand;

				//We will create the update command when the developer sets up the
				//select command

				//We will create the insert command when the developer sets up the
				//select command

				//We will create the delete command when the developer sets up the
				//select command
			}
			catch(Exception e)
			{
				this.dbstatus = e.Message;
			}
		}

		public cJTDBConnection(string jtuser, string jtdb, string jtpassword, string providertype, string dbprovider)
		{
			try
			{
				s_providertype = providertype;
				s_provider = dbprovider;

				dbstatus = "OK";

				dbstatus = this.CreateJTConnection(jtuser, jtdb, jtpassword, dbprovider);
				

				// The upper-cased database and user are recorded only when no current database is
				// set yet, so an earlier connection's values win; for example "prod" becomes
				// "PROD".
				if(cActiveConn.CurrentDB == null || cActiveConn.CurrentDB.Length == 0)
				{
					cActiveConn.CurrentDB = jtdb.ToUpper();
					cActiveConn.CurrentUser = jtuser.ToUpper();
				}

				//We will create a select command so the developer can use it
				//easily
				CreateJTSelectCommand();

				//Set the connection object for the commands
				selectcommand.Connection = conn;

				//Set up a data adapter so we can get data very easily
				CreateJTDataAdapter();

				//Set the relevant command objects for the data adapter
				da.SelectCommand = selectcommand;

				//We will create the update command when the developer sets up the
				//select command

				//We will create the insert command when the developer sets up the
				//select command

				//We will create the delete command when the developer sets up the
				//select command
			}
			catch(Exception e)
			{
				this.dbstatus = e.Message;
			}
		}
		public cJTDBConnection(string jtuser, string jtdb, string jtpassword, string providertype) :
			this(jtuser, jtdb, jtpassword, providertype, "OraOLEDB.Oracle.1")
		{
		}
		#endregion


		/// <summary>
		/// The command type chooses the target command; any text other than Insert, Update, Delete
		/// or StoredProc adds the parameter to the select command, so the matching New...Command
		/// must be called first or that command may still be null.
		/// </summary>
		public void NewParameterValueStoredProc(String s_cmdtype,String s_name,String s_type,Int32 i_size,Object s_value,String s_direction)
		{
			IDbCommand cmd;
			IDbDataParameter param; 
			
			if(s_cmdtype == "Insert")
			{
				cmd = this.insertcommand;
			}
			else if(s_cmdtype == "Update")
			{
				cmd = this.updatecommand;
			}
			else if(s_cmdtype == "Delete")
			{
				cmd = this.deletecommand;
			}
			else if(s_cmdtype == "StoredProc")
			{
				cmd = this.storedprocedurecommand;
			}
			else
			{
				cmd = this.selectcommand;
			}
      
			param = CreateNewParameter(ref cmd,s_name,s_type,i_size,s_name);

			// Direction texts other than In, Return and Out leave the parameter at the direction
			// CreateNewParameter gave it.
			if(s_direction == "In")
			{
				param.Direction = ParameterDirection.Input;
			}
			else if(s_direction == "Return")
			{
				param.Direction = ParameterDirection.ReturnValue;
			}
			else if(s_direction == "Out")
			{
				param.Direction = ParameterDirection.Output;
			}

			// A null value leaves the parameter value unset instead of writing null into it.
			if(s_value != null)
			{
				param.Value = s_value;
			}
		}

		/// <summary>
		/// Reads only from the stored-procedure command, so it is meaningful after
		/// ExecuteStoredProcedureSQL with a parameter added as Out or Return.
		/// </summary>
		public object GetOutParameter(String s_name)
		{
			IDbCommand cmd;
			cmd = this.storedprocedurecommand;
			return ((IDbDataParameter)cmd.Parameters[s_name]).Value;
		}

		public void NewParameterValue(String s_cmdtype,String s_name,String s_type,Int32 i_size,Object s_value)
		{
			IDbCommand cmd;
			IDbDataParameter param; 
			
			if(s_cmdtype == "Insert")
			{
				cmd = this.insertcommand;
			}
			else if(s_cmdtype == "Update")
			{
				cmd = this.updatecommand;
			}
			else if(s_cmdtype == "Delete")
			{
				cmd = this.deletecommand;
			}
			else if(s_cmdtype == "StoredProc")
			{
				cmd = this.storedprocedurecommand;
			}
			else
			{
				cmd = this.selectcommand;
			}
      
			param = CreateNewParameter(ref cmd,s_name,s_type,i_size,s_name);

			if(s_value != null)
			{
				param.Value = s_value;
			}
		}

		public void NewParameterNew(String s_cmdtype,String s_name,String s_type,Int32 i_size)
		{
			IDbCommand cmd;
			IDbDataParameter param; 
			if(s_cmdtype == "Insert")
			{
				cmd = this.insertcommand;
			}
			else if(s_cmdtype == "Update")
			{
				cmd = this.updatecommand;
			}
			else if(s_cmdtype == "Delete")
			{
				cmd = this.deletecommand;
			}
			else if(s_cmdtype == "StoredProc")
			{
				cmd = this.storedprocedurecommand;
			}
			else
			{
				cmd = this.selectcommand;
			}
			// The parameter name gets a "_new" suffix, so for column "ID" the SQL must use the
			// name "ID_new"; Current makes the adapter bind the row's edited value.
			param = CreateNewParameter(ref cmd,s_name + "_new",s_type,i_size,s_name);
			param.SourceVersion = DataRowVersion.Current;
		}

		public void NewParameterOld(String s_cmdtype,String s_name,String s_type,Int32 i_size)
		{
			IDbCommand cmd;
			IDbDataParameter param; 
      
			if(s_cmdtype == "Insert")
			{
				cmd = this.insertcommand;
			}
			else if(s_cmdtype == "Update")
			{
				cmd = this.updatecommand;
			}
			else if(s_cmdtype == "Delete")
			{
				cmd = this.deletecommand;
			}
			else
			{
				cmd = this.selectcommand;
			}
      
			// Named with "_old" and bound to the Original row version, so the adapter supplies the
			// value the row had when it was loaded rather than the edited one.
			param = CreateNewParameter(ref cmd,s_name + "_old",s_type,i_size,s_name);
			param.SourceVersion = DataRowVersion.Original;
		}

		public void NewParameter(String s_cmdtype,String s_name,String s_type,Int32 i_size)
		{
			IDbCommand cmd;
			IDbDataParameter param; 
      
			if(s_cmdtype == "Insert")
			{
				cmd = this.insertcommand;
			}
			else if(s_cmdtype == "Update")
			{
				cmd = this.updatecommand;
			}
			else if(s_cmdtype == "Delete")
			{
				cmd = this.deletecommand;
			}
			else if(s_cmdtype == "StoredProc")
			{
				cmd = this.storedprocedurecommand;
			}
			else
			{
				cmd = this.selectcommand;
			}
      
			// Builds the same "_new" parameter bound to the Current row version as NewParameterNew
			// does.
			param = CreateNewParameter(ref cmd,s_name + "_new",s_type,i_size,s_name);
			param.SourceVersion = DataRowVersion.Current;
		}

		/// <summary>
		/// Each New...Command method follows the same order: create the command once and bind it to
		/// the connection, cancel anything running on it, drop all old parameters, then set the
		/// translated SQL, which is why parameters must be added after this call.
		/// </summary>
		public void NewUpdateCommand(String s_sql)
		{
			if(updatecommand == null)
			{
				CreateJTUpdateCommand();
				updatecommand.Connection = conn;
			}
			updatecommand.Cancel();
			updatecommand.Parameters.Clear();
			updatecommand.CommandText = TranslateSQL(s_sql);
			// The transaction is picked up only here, so a command prepared before
			// BeginTransaction keeps a null transaction when executed later.
			if(intransaction == true)
			{
				updatecommand.Transaction = jttransaction;
			}
			else
			{
				updatecommand.Transaction = null;
			}
			// Registering the command on the adapter lets UpdateTable send modified rows through
			// it.
			da.UpdateCommand = updatecommand;

		}

		public void NewInsertCommand(String s_sql)
		{
			if(insertcommand == null)
			{
				CreateJTInsertCommand();
				insertcommand.Connection = conn;
			}
			insertcommand.Cancel();
			insertcommand.Parameters.Clear();
			insertcommand.CommandText = TranslateSQL(s_sql);
			if(intransaction == true)
			{
				insertcommand.Transaction = jttransaction;
			}
			else
			{
				insertcommand.Transaction = null;
			}
			da.InsertCommand = insertcommand;
		}

		/// <summary>
		/// The non-query command is not registered on the adapter; it is run only by
		/// ExecuteNonQuerySQL.
		/// </summary>
		public void NewNonQueryCommand(String s_sql)
		{
			if(nonquerycommand == null)
			{
				CreateJTNonQueryCommand();
				nonquerycommand.Connection = conn;
			}
			nonquerycommand.Cancel();
			nonquerycommand.Parameters.Clear();
			nonquerycommand.CommandText = TranslateSQL(s_sql);
			if(intransaction == true)
			{
				nonquerycommand.Transaction = jttransaction;
			}
			else
			{
				nonquerycommand.Transaction = null;
			}
		}

		public void NewStoredProcedureCommand(String s_sql)
		{
			if(storedprocedurecommand == null)
			{
				CreateStoredProcedureCommand();
				storedprocedurecommand.Connection = conn;
			}
			storedprocedurecommand.Cancel();
			storedprocedurecommand.Parameters.Clear();
			// The ODBC driver takes a procedure by its call escape.
			storedprocedurecommand.CommandText = s_providertype == "ODBC" ? "{call " + TranslateSQL(s_sql) + "}" : TranslateSQL(s_sql);
			// CommandType is set to StoredProcedure on every call, since the command's text is the
			// procedure name rather than a full statement.
			storedprocedurecommand.CommandType = CommandType.StoredProcedure;
			if(intransaction == true)
			{
				storedprocedurecommand.Transaction = jttransaction;
			}
			else
			{
				storedprocedurecommand.Transaction = null;
			}
		}

		public void NewDeleteCommand(String s_sql)
		{
			if(deletecommand == null)
			{
				CreateJTDeleteCommand();
				deletecommand.Connection = conn;
			}
			deletecommand.Cancel();
			deletecommand.Parameters.Clear();
			deletecommand.CommandText = TranslateSQL(s_sql);
			if(intransaction == true)
			{
				deletecommand.Transaction = jttransaction;
			}
			else
			{
				deletecommand.Transaction = null;
			}
			da.DeleteCommand = deletecommand;
		}

		public void NewSelectCommand(String s_sql)
		{
			if(selectcommand == null)
			{
				CreateJTSelectCommand();
				selectcommand.Connection = conn;
			}
			selectcommand.Cancel();

			selectcommand.Parameters.Clear();
			selectcommand.CommandText = TranslateSQL(s_sql);
			if(intransaction == true)
			{
				selectcommand.Transaction = jttransaction;
			}
			else
			{
				selectcommand.Transaction = null;
			}
			da.SelectCommand = selectcommand;
		}

		#region Transaction handling functions

		/// <summary>
		/// Only one transaction exists at a time: a second call while one is open returns "OK" and
		/// reuses the open one.
		/// </summary>
		public String BeginTransaction()
		{
			String s_error = "OK";
			try
			{
				if(intransaction == false)
				{
					//Begin the transaction block
					jttransaction = conn.BeginTransaction();
					intransaction = true;
				}
			}
			catch(Exception e)
			{
				s_error = e.Message;
				// On failure the connection is treated as not in a transaction, so commands keep
				// running without one.
				intransaction = false;
			}
			return s_error;
		}

		public String Commit()
		{
			String s_error = "OK";
			try
			{
				if(intransaction == true)
				{     
					// If Commit throws, intransaction stays true and the error text is returned,
					// leaving the caller to call Rollback.
					jttransaction.Commit();
					intransaction = false;
				}
				// The needs-commit flag is cleared even when no transaction was open.
				b_needscommit = false;
			}
			catch(Exception e)
			{
				s_error = e.Message;
			}
			return s_error;
		}

		public bool NeedsCommit()
		{
			return b_needscommit;
		}

		/// <summary>
		/// Cancels only the select, insert, update and delete commands; the non-query and
		/// stored-procedure commands are left running.
		/// </summary>
		public String Cancel()
		{
			String s_error = "OK";
			try
			{
				if(selectcommand != null)
				{
					selectcommand.Cancel();
				}
				if(updatecommand != null)
				{
					updatecommand.Cancel();
				}
				if(insertcommand != null)
				{
					insertcommand.Cancel();
				}
				if(deletecommand != null)
				{
					deletecommand.Cancel();
				}
			}
			catch(Exception e)
			{
				s_error = e.Message;
			}
			return s_error;
		}

		public String Rollback()
		{
			String s_error = "OK";
			try
			{
				if(intransaction == true)
				{
					jttransaction.Rollback();
					intransaction = false;
				}
				b_needscommit = false;
			}
			catch(Exception e)
			{
				s_error = e.Message;
			}
			return s_error;
		}

		public String DBStatus()
		{
			// A Closed or Broken connection replaces "OK" with a state text, but an earlier error
			// message already in dbstatus is kept and returned as is.
			if(conn.State == ConnectionState.Closed || conn.State == ConnectionState.Broken)
			{
				if(dbstatus == "OK")
				{
					dbstatus = "The connection status is " + conn.State.ToString();
				}
			}
			return dbstatus;
		}
		

		public System.Data.ConnectionState State
		{
			get
			{
				return conn.State;
			}
		}

		#endregion

		#region ExecuteNonQuery-functions

		/// <summary>
		/// Each Execute method runs the command prepared by its New...Command method, returns the
		/// affected row count through the reference and marks a commit as needed only inside a
		/// transaction.
		/// </summary>
		public String ExecuteInsertSQL(ref Int32 i_rows_affected)
		{
			String s_error;
			try
			{
				s_error = "OK";
				i_rows_affected = insertcommand.ExecuteNonQuery();
				if(intransaction == true)
				{
					b_needscommit = true;
				}
			}
			catch(Exception e)
			{
				s_error = e.Message;
			}
			return s_error;
		}

		public String ExecuteNonQuerySQL(ref Int32 i_rows_affected)
		{
			String s_error;
			try
			{
				s_error = "OK";
				i_rows_affected = nonquerycommand.ExecuteNonQuery();
				if(intransaction == true)
				{
					b_needscommit = true;
				}
			}
			catch(Exception e)
			{
				s_error = e.Message;
			}
			return s_error;
		}

		public String ExecuteStoredProcedureSQL(ref Int32 i_rows_affected)
		{
			String s_error;
			try
			{
				s_error = "OK";
				i_rows_affected = storedprocedurecommand.ExecuteNonQuery();
				if(intransaction == true)
				{
					b_needscommit = true;
				}
			}
			catch(Exception e)
			{
				s_error = e.Message;
			}
			return s_error;
		}

		public String ExecuteUpdateSQL(ref Int32 i_rows_affected)
		{
			String s_error;
			try
			{
				s_error = "OK";
				i_rows_affected = updatecommand.ExecuteNonQuery();
				if(intransaction == true)
				{
					b_needscommit = true;
				}
			}
			catch(Exception e)
			{
				s_error = e.Message;
			}
			return s_error;
		}

		public String ExecuteDeleteSQL(ref Int32 i_rows_affected)
		{
			String s_error;
			try
			{
				s_error = "OK";
				i_rows_affected = deletecommand.ExecuteNonQuery();
				if(intransaction == true)
				{
					b_needscommit = true;
				}
			}
			catch(Exception e)
			{
				s_error = e.Message;
			}
			return s_error;
		}

		#endregion

		#region Table update functions

		public String DeleteFromTable(ref DataTable dt)
		{
			String s_error;
			try
			{
				s_error = "OK";
				// Only rows in the Deleted state are passed to the adapter, so a table with mixed
				// changes needs DeleteFromTable, InsertIntoTable and UpdateTable each called to
				// send them all.
				UpdateDataAdapter(
					dt.Select("","",DataViewRowState.Deleted)
					);
				if(intransaction == true)
				{
					b_needscommit = true;
				}
			}
			catch(Exception e)
			{
				// The table name is appended to the error so a caller handling several tables can
				// tell which one failed.
				s_error = e.Message + " - Delete failed - table: " + dt.TableName;
			}
			return s_error;
		}

		public String InsertIntoTable(ref DataTable dt)
		{
			String s_error;
			try
			{
				s_error = "OK";
				UpdateDataAdapter(
					dt.Select("","",DataViewRowState.Added)
					);
				if(intransaction == true)
				{
					b_needscommit = true;
				}
			}
			catch(Exception e)
			{
				s_error = e.Message + " - Insert failed - table: " + dt.TableName;
			}
			return s_error;
		}

		public String UpdateTable(ref DataTable dt)
		{
			String s_error;
			try
			{
				s_error = "OK";
				UpdateDataAdapter(
					dt.Select("","",DataViewRowState.ModifiedCurrent)
					);
				if(intransaction == true)
				{
					b_needscommit = true;
				}
			}
			catch(Exception e)
			{
				s_error = e.Message + " - Update failed - table: " + dt.TableName;
			}
			return s_error;
		}

		/// <summary>
		/// Unlike GetDataSet, this keeps the select command's current SQL and parameters, so it
		/// runs whatever NewSelectCommand and the NewParameter methods prepared.
		/// </summary>
		public String GetDataSetForSelectCommand(ref DataSet ds, String sTabname)
		{
			String s_error;
			try
			{
				s_error = "OK";

				if(intransaction == true)
				{
					selectcommand.Transaction = jttransaction;
				}
				else
				{
					selectcommand.Transaction = null;
				}

				// A null table name lets FillDataAdapter choose the table name itself.
				if(sTabname != null)
				{
					FillDataAdapter(ds,sTabname);
				}
				else
				{
					FillDataAdapter(ds);
				}
			}
			catch(Exception e)
			{
				if(sTabname != null)
				{
					s_error = e.Message + " - Table: " + sTabname;
				}
				else
				{
					s_error = e.Message;
				}
			}
			return s_error;
		}

		/// <summary>
		/// Replaces the select command's SQL and removes all its parameters, so SQL given here must
		/// not need parameters.
		/// </summary>
		public String GetDataSet(ref DataSet ds, String sTabname, String sSQL)
		{
			String s_error;
			try
			{
				s_error = "OK";
				selectcommand.Cancel();
				if(intransaction == true)
				{
					selectcommand.Transaction = jttransaction;
				}
				else
				{
					selectcommand.Transaction = null;
				}

				selectcommand.Parameters.Clear();
				selectcommand.CommandText = TranslateSQL(sSQL);
				if(sTabname != null)
				{
					FillDataAdapter(ds,sTabname);
				}
				else
				{
					FillDataAdapter(ds);
				}
			}
			catch(Exception e)
			{
				if(sTabname != null)
				{
					s_error = e.Message + " - Table: " + sTabname;
				}
				else
				{
					s_error = e.Message;
				}
			}
			return s_error;
		}

		public string GetDataTable(ref DataTable dt, String sSQL)
		{
			string s_error;
			try
			{
				s_error = "OK";
				selectcommand.Cancel();
				if(intransaction == true)
				{
					selectcommand.Transaction = jttransaction;
				}
				else
				{
					selectcommand.Transaction = null;
				}

				selectcommand.Parameters.Clear();
				selectcommand.CommandText = TranslateSQL(sSQL);
				FillDataAdapter(dt);
			}
			catch(Exception e)
			{
				s_error = e.Message;
			}
			return s_error;
		}

		/// <summary>
		/// Read a string value from the database
		/// </summary>
		/// <param name="sSQL"></param>
		/// <param name="sDBtext"></param>
		/// <returns></returns>
		public String GetText(String sSQL, ref String sDBtext)
		{
			String s_error;
			try
			{
				s_error = "OK";
				selectcommand.Cancel();

				Object tmpObj;
				if(intransaction == true)
				{
					selectcommand.Transaction = jttransaction;
				}
				else
				{
					selectcommand.Transaction = null;
				}
				selectcommand.Parameters.Clear();
				selectcommand.CommandText = TranslateSQL(sSQL);
				tmpObj = selectcommand.ExecuteScalar();

				if(tmpObj == null)
				{
					sDBtext = "NOTVALID";
				}
				else
				{
					sDBtext = tmpObj.ToString();
				}
				s_error = "OK";
			}
			catch(Exception e)
			{
				s_error = e.Message;
			}
			return s_error;
		}

		/// <summary>
		/// Read a date from the database and return the date in 
		/// string format.
		/// </summary>
		/// <param name="sSQL"></param>
		/// <param name="sDBtext"></param>
		/// <returns></returns>
		public String GetDate(String sSQL,ref String sDBtext)
		{
			String s_error;
			try
			{
				s_error = "OK";
				selectcommand.Cancel();
				if(intransaction == true)
				{
					selectcommand.Transaction = jttransaction;
				}
				else
				{
					selectcommand.Transaction = null;
				}
				selectcommand.Parameters.Clear();
				selectcommand.CommandText = TranslateSQL(sSQL);
				// ToShortDateString formats the date by the current culture.
				sDBtext = ((DateTime)selectcommand.ExecuteScalar()).ToShortDateString();
				if(sDBtext == "")
				{
					sDBtext = "";
				}
				s_error = "OK";
			}
			catch(Exception e)
			{
				s_error = e.Message;
			}
			return s_error;
		}

		/// <summary>
		/// Read a numeric value from the database. Will set the value to 0
		/// if the database holds a NULL value - saving you lots of code....
		/// </summary>
		/// <param name="sSQL"></param>
		/// <param name="iDBnumber"></param>
		/// <returns></returns>
		public String GetInteger(String sSQL,ref Int32 iDBnumber)
		{
			String s_error;
			try
			{
				s_error = "OK";
				// Reset first so a failure before the read leaves the caller's variable at 0
				// instead of an old value.
				iDBnumber = 0;		//We need to initialize the value
				selectcommand.Cancel();

				Object tmpObj;
				if(intransaction == true)
				{
					selectcommand.Transaction = jttransaction;
				}
				else
				{
					selectcommand.Transaction = null;
				}
				selectcommand.Parameters.Clear();
				selectcommand.CommandText = TranslateSQL(sSQL);
				tmpObj = selectcommand.ExecuteScalar();
				// A NULL value gives 0 here; with no rows ExecuteScalar returns null, which passes
				// this check, and Convert.ToInt32 turns that null into 0 as well.
				if(tmpObj != System.DBNull.Value)
				{
					iDBnumber = Convert.ToInt32(tmpObj);
				}
				else
				{
					iDBnumber = 0;
				}
				s_error = "OK";
			}
			catch(Exception e)
			{
				s_error = e.Message;
			}
			return s_error;
		}

		public String NextObjectId(ref Int32 newobjectid)
		{
			String s_error;
			try
			{
				s_error = "OK";

				s_error = GetInteger("select objid_seq.nextval from dual",ref newobjectid);
			}
			catch(Exception e)
			{
				s_error = e.Message;
			}
			return s_error;
		}

		/// <summary>
		/// Known names map to fixed sequences; for example "IMAGE" reads image_seq.nextval, and any
		/// other name is used as the sequence itself once it passes the pattern check.
		/// </summary>
		public String NextSequenceId(ref Int32 newobjectid, String s_seqname)
		{
			String s_error;
			try
			{
				s_error = "OK";
				if(s_seqname == "DOCUMENT")
				{
					s_error = GetInteger("select document_seq.nextval from dual",ref newobjectid);
				}
				else if(s_seqname == "IMAGE")
				{
					s_error = GetInteger("select image_seq.nextval from dual",ref newobjectid);
				}
				else if(s_seqname == "TILSTAVL")
				{
					s_error = GetInteger("select tilstavl_seq.nextval from dual",ref newobjectid);
				}
				else if(s_seqname == "OBJECT")
				{
					s_error = GetInteger("select objid_seq.nextval from dual",ref newobjectid);
				}
				else if(s_seqname == "RESOURCE")
				{
					s_error = GetInteger("select resid_seq.nextval from dual",ref newobjectid);
				}
				else if(s_seqname == "MDSKJEMA")
				{
					s_error = GetInteger("select maledskjema_seq.nextval from dual",ref newobjectid);
				}
				else if(s_seqname == "MDCHART")
				{
					s_error = GetInteger("select maledkurver_seq.nextval from dual",ref newobjectid);
				}
				else if(s_seqname == "GISCONNECT")
				{
					s_error = GetInteger("select gis_link_seq.nextval from dual",ref newobjectid);
				}
				else if(s_seqname == null || !Regex.IsMatch(s_seqname, @"^[A-Za-z][A-Za-z0-9_$#]*(\.[A-Za-z][A-Za-z0-9_$#]*)?$"))
				{
					s_error = "Invalid sequence name: " + s_seqname;
				}
				else
				{
					s_error = GetInteger("select " + s_seqname + ".nextval from dual",ref newobjectid);
				}
			}
			catch(Exception e)
			{
				s_error = e.Message;
			}
			return s_error;
		}

		public String ReadClob(String sSQL,ref String s_text)
		{
			return "Not in use";
		}

		/// <summary>
		/// Read a BLOB from the database and write it to a BinaryWriter
		/// </summary>
		/// <param name="sSQL"></param>
		/// <param name="bw"></param>
		/// <returns></returns>
		public String ReadBlob(String sSQL,ref BinaryWriter bw)
		{
			IDataReader dr = null;
			IDbCommand cmd = null;
			String s_error = "OK";
		
			int iBufferSize;
			byte[] outByte; 
			long dwFieldSize;
			long lDataIndex;

			try
			{
				cmd = CreateNewCommand();
				cmd.CommandText = TranslateSQL(sSQL);
				cmd.Connection = conn;
				if(intransaction == true)
				{
					cmd.Transaction = jttransaction;
				}
				dr = cmd.ExecuteReader(System.Data.CommandBehavior.SequentialAccess);
				if(dr.Read())
				{
					iBufferSize = 100;
					outByte = new byte[iBufferSize];
					lDataIndex = 0;
					lDataIndex = 0;
					// GetBytes returns how many bytes it copied; a full buffer means more data may
					// follow, so a 250-byte value is written as 100, 100, then the last 50.
					dwFieldSize = dr.GetBytes(0,lDataIndex,outByte,0,iBufferSize);
					while(dwFieldSize == iBufferSize)
					{
						bw.Write(outByte);
						bw.Flush();
						lDataIndex += iBufferSize;
						dwFieldSize = dr.GetBytes(0,lDataIndex,outByte,0,iBufferSize);
					}
					// When the length is an exact multiple of 100, the last read copies 0 bytes
					// and this write writes nothing.
					bw.Write(outByte,0,(int)dwFieldSize);
					bw.Flush();
				}
				else
				{
					s_error = "NotFound";
				}
				if(!dr.IsClosed)
				{
					dr.Close();
				}
			}
			catch(cDBException e)
			{
				if(dr != null && !dr.IsClosed)
				{
					dr.Close();
				}
				s_error = e.JTMessage;
			}
			catch(Exception e)
			{
				if(dr != null && !dr.IsClosed)
				{
					dr.Close();
				}
				s_error = e.Message;
			}
			finally
			{
				if(dr != null && !dr.IsClosed)
				{
					dr.Close();
				}
				if(dr != null)
				{
					this.selectcommand.Cancel();
					dr.Dispose();
					dr = null;
				}
				if(cmd != null)
				{
					cmd.Dispose();
					cmd = null;
				}
			}
			return s_error;
		}

		/// <summary>
		/// Return an IDataReader object for all selects
		/// </summary>
		/// <param name="SQL"></param>
		/// <param name="dataReader"></param>
		/// <returns></returns>
		public string GetDataReader(string SQL, ref IDataReader dataReader)
		{
			IDbCommand cmd = null;
			String s_error = "OK";
		
			try
			{
				cmd = CreateNewCommand();
				cmd.CommandText = TranslateSQL(SQL);
				cmd.Connection = conn;
				if(intransaction == true)
				{
					cmd.Transaction = jttransaction;
				}
				// The temporary command is not disposed here because the open reader still uses
				// it.
				dataReader = cmd.ExecuteReader(System.Data.CommandBehavior.SequentialAccess);
			}
			catch (Exception e)
			{
				s_error = e.Message;
				if (dataReader != null && !dataReader.IsClosed)
					dataReader.Close();
			}
			return s_error;
		}
		#endregion //Table update functions

		// Dispose method
		public void Dispose()
		{
			conn.Close();
			conn.Dispose();
		}
	}
}
