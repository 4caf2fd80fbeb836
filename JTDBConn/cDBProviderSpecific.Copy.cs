/*
 * Wraps one database connection, one data adapter and a set of commands behind the ADO.NET
 * interfaces, and builds each one from either the OLE DB classes or the System.Data.OracleClient
 * classes. Every method branches on s_providertype, which is never assigned in this class; any
 * value other than "OLEDB" or "Oracle.NET" leaves fields unset, makes the factories return null
 * and turns the fill and update calls into no-ops. Callers open the connection with a
 * CreateJTConnection overload, create the adapter and commands, attach parameters with
 * CreateNewParameter, and then fill or update through the adapter. TranslateSQL rewrites SQL text
 * for the Access and SQL Server dialects.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;

namespace JTDBConn
{
    public class cDBProviderSpecific
	{
		/// <summary>
		/// s_providertype picks the ADO.NET class family ("OLEDB" or "Oracle.NET"), while
		/// s_provider names the SQL dialect that TranslateSQL checks.
		/// </summary>
		protected string s_providertype, s_provider;
		protected IDbConnection conn;
		protected IDbCommand selectcommand, updatecommand, insertcommand, deletecommand, nonquerycommand, storedprocedurecommand;
		protected IDbDataAdapter da;
		protected IDbTransaction jttransaction;
		
		/// <summary>
		/// For "MSAccess" or "SQLServer" only, || concatenation becomes +, and TIMESTAMP followed
		/// by a comma, space or equals sign becomes TIMESTAMP_FIELD. In an INSERT INTO with a
		/// parenthesised SELECT, the opening parenthesis is removed and so is the last character.
		/// For example, "INSERT INTO T(A)(SELECT A FROM S)" becomes "INSERT INTO T(A)SELECT A FROM
		/// S". SQL for other providers comes back unchanged.
		/// </summary>
		public string TranslateSQL(string s_sql)
		{
			string s_ret = s_sql;
			if(s_provider=="MSAccess" || s_provider=="SQLServer")
			{
				if(s_ret.IndexOf("||")>-1) 
				{
					s_ret = s_ret.Replace("||","+");
				}
				if(s_ret.IndexOf("TIMESTAMP,")>-1) 
				{
					s_ret = s_ret.Replace("TIMESTAMP,","TIMESTAMP_FIELD,");
				}
				if(s_ret.IndexOf("TIMESTAMP ")>-1) 
				{
					s_ret = s_ret.Replace("TIMESTAMP ","TIMESTAMP_FIELD ");
				}
				if(s_ret.IndexOf("TIMESTAMP=")>-1) 
				{
					s_ret = s_ret.Replace("TIMESTAMP=","TIMESTAMP_FIELD=");
				}
				if(s_ret.IndexOf("INSERT INTO")>-1) 
				{
					if(s_ret.IndexOf(")(SELECT")>-1) 
					{
						s_ret = s_ret.Replace(")(SELECT",")SELECT");
						// Dropping the final character assumes the statement ends with the
						// parenthesis that closes the subquery.
						s_ret = s_ret.Substring(0,s_ret.Length-1);
					}
					if(s_ret.IndexOf(") (SELECT")>-1) 
					{
						s_ret = s_ret.Replace(") (SELECT",")SELECT");
						s_ret = s_ret.Substring(0,s_ret.Length-1);
					}
				}
			}
			return s_ret;
		}
		
		
		/// <summary>
		/// The adapter is cast to its concrete type because the Update(DataRow[]) and Fill
		/// overloads used here belong to the concrete adapter classes, not to IDbDataAdapter.
		/// </summary>
		public void UpdateDataAdapter(DataRow[] datarows)
		{
			if(s_providertype == "OLEDB") 
			{
				((OleDbDataAdapter)da).Update(datarows);
			}
			else if(s_providertype == "Oracle.NET") 
			{
				((OracleDataAdapter)da).Update(datarows);
			}
		}

		public void FillDataAdapter(DataSet ds,string s_tablename)
		{
			string s;
			if(s_providertype == "OLEDB") 
			{
				s = selectcommand.Connection.State.ToString();
				((OleDbDataAdapter)da).Fill(ds,s_tablename);
			}
			else if(s_providertype == "Oracle.NET") 
			{
				((OracleDataAdapter)da).Fill(ds,s_tablename);
			}
		}
		public void FillDataAdapter(DataSet ds)
		{
			if(s_providertype == "OLEDB") 
			{
				((OleDbDataAdapter)da).Fill(ds);
			}
			else if(s_providertype == "Oracle.NET") 
			{
				((OracleDataAdapter)da).Fill(ds);
			}
		}
		public void FillDataAdapter(DataTable dt)
		{
			if(s_providertype == "OLEDB") 
			{
				((OleDbDataAdapter)da).Fill(dt);
			}
			else if(s_providertype == "Oracle.NET") 
			{
				((OracleDataAdapter)da).Fill(dt);
			}
		}
		
		/// <summary>
		/// Returns "OK" on success, or the exception message instead of throwing. For MSAccess and
		/// MSExcel, jtdb is the file path given to Jet 4.0. For SQLServer, jtdb is a
		/// connection-string fragment such as "Data Source=srv;Initial Catalog=db" and integrated
		/// security is used. Any other dbprovider value becomes the OLE DB provider name with OS
		/// authentication, and the Data Source part is left out when jtdb is empty.
		/// </summary>
		public string CreateJTConnection(string jtdb, string dbprovider)
		{
			string s_return="OK";
			try
			{
				if(s_providertype == "OLEDB") 
				{
					OleDbConnection conn1=new OleDbConnection();
					conn=conn1;
					if(dbprovider=="MSAccess")
					{
						conn.ConnectionString="Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+jtdb;
					}
					else if(dbprovider=="MSExcel")
					{
						conn.ConnectionString="Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+jtdb+
							"; Jet OLEDB:Engine Type=5;Extended Properties=Excel 8.0;";
					}
					else if(dbprovider=="SQLServer")
					{
						conn.ConnectionString="Provider=SQLOLEDB;"+jtdb+";Integrated Security=SSPI;";
					}
					else
					{
						if(jtdb!="")
						{
							conn.ConnectionString="Provider="+dbprovider+";MultipleActiveResultSets=True;Data Source="+jtdb+";OSAuthent=1";
						}
						else
						{
							conn.ConnectionString="Provider="+dbprovider+";OSAuthent=1";
						}
					}
				}
				else if(s_providertype == "Oracle.NET") 
				{
					OracleConnection conn1=new OracleConnection();
					conn=conn1;
					if(jtdb!="")
					{
						 conn.ConnectionString="Data Source="+jtdb+";Integrated Security=yes";
					}
					else
					{
						 conn.ConnectionString="Integrated Security=yes";
					}
				}
				// Only the first connection string built is stored in
				// cActiveConn.ConnectionString; later calls leave it as it is while it is
				// non-empty. It is stored before Open, so a string that fails to open is still
				// kept.
				if(cActiveConn.ConnectionString == null || cActiveConn.ConnectionString.Length==0	)
				{
					cActiveConn.ConnectionString = conn.ConnectionString;
				}
				conn.Open();	
			}
			catch(Exception e)
			{
				s_return = e.Message;
			}
			return s_return;
		}

		/// <summary>
		/// Same flow as the other overload, but with an explicit user and password instead of
		/// integrated or OS authentication.
		/// </summary>
		public string CreateJTConnection(string jtuser, string jtdb, string jtpassword, string dbprovider)
		{
			string s_return="OK";
			
			try
			{
				if(s_providertype == "OLEDB") 
				{
					OleDbConnection conn1=new OleDbConnection();
					conn=conn1;
					if(dbprovider=="MSAccess")
					{
						conn.ConnectionString="Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+jtdb;
					}
					else if(dbprovider=="SQLServer")
					{
						// No separator is added after jtdb, so jtdb must end with ";". For
						// example, "Data Source=srv;" gives "Provider=SQLOLEDB;Data
						// Source=srv;User id=...".
						conn.ConnectionString="Provider=SQLOLEDB;"+jtdb+
							"User id="+jtuser+";Password="+jtpassword+";";
					}
					else
					{
						conn.ConnectionString="Provider="+dbprovider+";MultipleActiveResultSets=True;User ID="+jtuser+";Data Source="
							+jtdb+";Password="+jtpassword;
					}
				}
				else if(s_providertype == "Oracle.NET") 
				{
					OracleConnection conn1=new OracleConnection();
					conn=conn1;
						conn.ConnectionString="User ID="+jtuser+";Data Source="
							+jtdb+";Password="+jtpassword;
				}
				if(cActiveConn.ConnectionString == null || cActiveConn.ConnectionString.Length==0	)
				{
					cActiveConn.ConnectionString = conn.ConnectionString;
				}
				conn.Open();		
			}
			catch(Exception e)
			{
				s_return = e.Message;
			}
			return s_return;
		}
	
		/// <summary>
		/// If conn was never created, the NullReferenceException is caught and its message is
		/// returned.
		/// </summary>
		public string CloseJTConnection()
		{
			string s_return="OK";
			try
			{
				if(s_providertype == "OLEDB") 
				{
					((OleDbConnection)conn).Close();
				}
				else if(s_providertype == "Oracle.NET") 
				{
					((OracleConnection)conn).Close();
				}
			}
			catch(Exception e)
			{
				s_return = e.Message;
			}
			return s_return;
		}
	
		/// <summary>
		/// Returns a new command with no connection or text set, or null for an unrecognised
		/// provider type.
		/// </summary>
		public IDbCommand CreateNewCommand()
		{
			IDbCommand cmd=null;
            if (s_providertype == "OLEDB")
            {
                OleDbCommand cmd1=new OleDbCommand();
				cmd=cmd1;
			}
			else if (s_providertype == "Oracle.NET")
			{
                OracleCommand cmd1=new OracleCommand();
				cmd=cmd1;
			}
			return cmd;
		}
		/// <summary>
		/// Each Create...Command method replaces one command field with a fresh, empty command; no
		/// connection, text or adapter link is set here.
		/// </summary>
		public void CreateJTSelectCommand() 
		{
			if(s_providertype == "OLEDB") 
			{
				OleDbCommand cmd=new OleDbCommand(); 
				selectcommand=cmd;
			}
			else if(s_providertype == "Oracle.NET") 
			{
				OracleCommand cmd=new OracleCommand(); 
				selectcommand=cmd;
			}
		}
		public void CreateJTUpdateCommand() 
		{
			if(s_providertype == "OLEDB") 
			{
				OleDbCommand cmd=new OleDbCommand(); 
				updatecommand=cmd;
			}
			else if(s_providertype == "Oracle.NET") 
			{
				OracleCommand cmd=new OracleCommand(); 
				updatecommand=cmd;
			}
		}
		public void CreateJTInsertCommand() 
		{
			if(s_providertype == "OLEDB") 
			{
				OleDbCommand cmd=new OleDbCommand(); 
				insertcommand=cmd;
			}
			else if(s_providertype == "Oracle.NET") 
			{
				OracleCommand cmd=new OracleCommand(); 
				insertcommand=cmd;
			}
		}
		public void CreateStoredProcedureCommand() 
		{
			if(s_providertype == "OLEDB") 
			{
				OleDbCommand cmd=new OleDbCommand(); 
				storedprocedurecommand=cmd;
			}
			else if(s_providertype == "Oracle.NET") 
			{
				OracleCommand cmd=new OracleCommand(); 
				storedprocedurecommand=cmd;
			}
		}
		public void CreateJTNonQueryCommand() 
		{
			if(s_providertype == "OLEDB") 
			{
				OleDbCommand cmd=new OleDbCommand(); 
				nonquerycommand=cmd;
			}
			else if(s_providertype == "Oracle.NET") 
			{
				OracleCommand cmd=new OracleCommand(); 
				nonquerycommand=cmd;
			}
		}
		public void CreateJTDeleteCommand() 
		{
			if(s_providertype == "OLEDB") 
			{
				OleDbCommand cmd=new OleDbCommand(); 
				deletecommand=cmd;
			}
			else if(s_providertype == "Oracle.NET") 
			{
				OracleCommand cmd=new OracleCommand(); 
				deletecommand=cmd;
			}
		}
		/// <summary>
		/// The new adapter has no select, insert, update or delete commands attached yet.
		/// </summary>
		public void CreateJTDataAdapter() 
		{
			if(s_providertype == "OLEDB") 
			{
				OleDbDataAdapter da1=new OleDbDataAdapter(); 
				da=da1;
			}
			else if(s_providertype == "Oracle.NET") 
			{
				OracleDataAdapter da1=new OracleDataAdapter(); 
				da=da1;
			}
		}
		/// <summary>
		/// Any name not listed, including "number", falls back to VarChar.
		/// </summary>
		public OleDbType GetOLEDBParType(string s_type) 
		{
			OleDbType typ;
			if(s_type=="varchar2") typ=OleDbType.VarChar;
			else if(s_type=="int") typ=OleDbType.Integer;
			else if(s_type=="double") typ=OleDbType.Double;
			else if(s_type=="date") typ=OleDbType.Date;
			else if(s_type=="bigint") typ=OleDbType.BigInt;
			else if(s_type=="blob") typ=OleDbType.Binary;
			else typ=OleDbType.VarChar;
			return typ;
		}
		/// <summary>
		/// "bigint" maps to Number, the same as "number", and unknown names fall back to VarChar.
		/// </summary>
		public OracleType GetOracleNETParType(string s_type) 
		{
			OracleType typ;
			if(s_type=="varchar2") typ=OracleType.VarChar;
			else if(s_type=="int") typ=OracleType.Int32;
			else if(s_type=="number") typ=OracleType.Number;
			else if(s_type=="double") typ=OracleType.Double;
			else if(s_type=="date") typ=OracleType.DateTime;
			else if(s_type=="bigint") typ=OracleType.Number;
			else if(s_type=="blob") typ=OracleType.Blob;
			else typ=OracleType.VarChar;
			return typ;
		}
		/// <summary>
		/// Adds the parameter directly to dbc's Parameters collection, with s_col as the source
		/// column used during adapter updates. dbc must be the command class for the current
		/// provider, or the cast throws. For an unrecognised provider, nothing is added and null is
		/// returned.
		/// </summary>
		public IDbDataParameter CreateNewParameter(ref IDbCommand dbc, string s_name, string s_type, int i_size, string s_col)
		{
            IDbDataParameter par = null;
            if (s_providertype == "OLEDB")
            {
                OleDbParameter par1 = ((OleDbCommand)dbc).Parameters.Add(s_name, GetOLEDBParType(s_type), i_size, s_col);
				par=par1;
			}
			else if (s_providertype == "Oracle.NET")
			{
				OracleParameter par1 = ((OracleCommand)dbc).Parameters.Add(s_name, GetOracleNETParType(s_type), i_size, s_col);
				par=par1;
			}
			return par;
		}
	}
}
