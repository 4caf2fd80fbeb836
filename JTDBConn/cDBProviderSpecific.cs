/*
 * Wraps one database connection behind the ADO.NET interfaces and picks the concrete OLE DB,
 * Oracle, SQL Server or ODBC class for each object by comparing s_providertype with four fixed
 * strings. A caller opens a connection with one of the CreateJTConnection overloads, creates the
 * command and adapter fields it needs with the Create methods, and then fills or updates through
 * the adapter, whose cast in each method must match the class it was created as. TranslateSQL
 * rewrites Oracle-dialect SQL text before it runs, keyed on s_provider for the Access and SQL
 * Server targets and on s_providertype for ODBC. The parameter helpers map a small set of type
 * names to each library's type enum, so one call site can add typed parameters for any provider.
 * Connecting and closing report failure as the exception's message instead of "OK", and an unknown
 * provider string makes most methods do nothing.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Data.Odbc;
using Microsoft.Win32;

namespace JTDBConn
{
	public class cDBProviderSpecific
	{
		/// <summary>
		/// Selects the client library: "OLEDB", "Oracle.NET", "SQLServer" or "ODBC", compared
		/// case-sensitively. No method here assigns it, so it must be set before any of them is
		/// called.
		/// </summary>
		protected string        s_providertype;
		/// <summary>
		/// Names the target database dialect, which can differ from s_providertype (an OLEDB
		/// connection can reach "MSAccess" or "SQLServer"); only TranslateSQL reads it.
		/// </summary>
		protected string        s_provider;

		/// <summary>
		/// The single open connection; each CreateJTConnection call replaces it without closing the
		/// previous one.
		/// </summary>
		protected IDbConnection        conn;
		/// <summary>
		/// Each command field is replaced by its own Create method and keeps its old value when the
		/// provider type is unknown.
		/// </summary>
		protected IDbCommand           selectcommand;
		protected IDbCommand           updatecommand;
		protected IDbCommand           insertcommand;
		protected IDbCommand           deletecommand;
		protected IDbCommand           nonquerycommand;
		protected IDbCommand           storedprocedurecommand;
		/// <summary>
		/// Must have been created by CreateJTDataAdapter under the current s_providertype, because
		/// Update and Fill cast it to that concrete class.
		/// </summary>
		protected IDbDataAdapter       da;
		protected IDbTransaction       jttransaction;

		// The local socket of the database server behind "ODBC" (the Debian default).
		protected const string         s_odbcsocket = "/run/mysqld/mysqld.sock";
		
		/// <summary>
		/// Rewrites Oracle-style SQL for MSAccess and SQLServer by plain substring replacement,
		/// keyed on s_provider, and to_char for the ODBC stand-in (DatabaseProvider.TranslateToChar); other providers
		/// get the input back unchanged. The input must not be null.
		/// </summary>
		public string TranslateSQL(string s_sql)
		{
			// Every rewrite is a plain Replace on the whole text, so matches inside string
			// literals and identifiers change too.
			string s_ret = s_sql;

			// Access and SQL Server get the same rewrites.
			if ((s_provider == "MSAccess") || (s_provider == "SQLServer"))
			{
				// Oracle concatenation becomes '+', e.g. "a || b" becomes "a + b".
				if (s_ret.IndexOf("||") > -1)
				{
					s_ret = s_ret.Replace("||", "+");
				}
			
				// The test ignores case, but only the spellings NVL(, nvl( and Nvl( are replaced.
				if (s_ret.ToUpper().IndexOf("NVL(") > -1)
				{
					s_ret = s_ret.Replace("NVL(", "ISNULL(");
					s_ret = s_ret.Replace("nvl(", "ISNULL(");
					s_ret = s_ret.Replace("Nvl(", "ISNULL(");
				}
				
				// This also hits "dbms_lob.substr(", turning it into "dbms_lob.substring(", which
				// the dbms_lob step further down turns back.
				if (s_ret.IndexOf("substr(") > -1)
				{
					s_ret = s_ret.Replace("substr(", "substring(");
				}
			
				// The leading space is required, so "select length(x)" becomes "select len(x)"
				// while "getlength(" and "(length(" stay as they are.
				if (s_ret.IndexOf(" length(") > -1)
				{
					s_ret = s_ret.Replace(" length(", " len(");
				}
			
				if (s_ret.IndexOf("sysdate") > -1)
				{
					s_ret = s_ret.Replace("sysdate", "getdate()");
				}
				
				// Each Oracle package.function call becomes a dbo function whose name joins
				// package and function with an underscore, e.g. isy_util.styring_navn becomes
				// dbo.isy_util_styring_navn.
				if (s_ret.IndexOf("isy_util.styring_navn") > -1)
				{
					s_ret = s_ret.Replace("isy_util.styring_navn", "dbo.isy_util_styring_navn");
				}
				
				if (s_ret.IndexOf("isy_util.getftaconseqtext") > -1)
				{
					s_ret = s_ret.Replace("isy_util.getftaconseqtext", "dbo.isy_util_getftaconseqtext");
				}
				
				if (s_ret.IndexOf("isy_fakt.CheckValidLeaseData") > -1)
				{
					s_ret = s_ret.Replace("isy_fakt.CheckValidLeaseData", "dbo.isy_fakt_CheckValidLeaseData");
				}
				
				if (s_ret.IndexOf("isy_fakt.CheckValidInvoiceBase") > -1)
				{
					s_ret = s_ret.Replace("isy_fakt.CheckValidInvoiceBase", "dbo.isy_fakt_CheckValidInvoiceBase");
				}
				
				if (s_ret.IndexOf("isy_fakt.InvoiceStandardGen") > -1)
				{
					s_ret = s_ret.Replace("isy_fakt.InvoiceStandardGen", "dbo.isy_fakt_InvoiceStandardGen");
				}
				
				if (s_ret.IndexOf("isy_fakt.InvoiceStandardInv") > -1)
				{
					s_ret = s_ret.Replace("isy_fakt.InvoiceStandardInv", "dbo.isy_fakt_InvoiceStandardInv");
				}
				
				if (s_ret.IndexOf("isy_fakt.GenerateInvoice") > -1)
				{
					s_ret = s_ret.Replace("isy_fakt.GenerateInvoice", "dbo.isy_fakt_GenerateInvoice");
				}
				
				if (s_ret.IndexOf("isy_fakt.Invoice") > -1)
				{
					s_ret = s_ret.Replace("isy_fakt.Invoice", "dbo.isy_fakt_Invoice");
				}
				
				if (s_ret.IndexOf("isy_fakt.CheckValidInvoice") > -1)
				{
					s_ret = s_ret.Replace("isy_fakt.CheckValidInvoice", "dbo.isy_fakt_CheckValidInvoice");
				}
				
				// Not touched by the length step above, since no space precedes "length" here.
				if (s_ret.IndexOf("dbms_lob.getlength") > -1)
				{
					s_ret = s_ret.Replace("dbms_lob.getlength", "dbo.dbms_lob_getlength");
				}
				
				// Trace for "dbms_lob.substr(c,10,1)": the substr step gave
				// "dbms_lob.substring(c,10,1)", which still contains "dbms_lob.substr", so the
				// first Replace restores "dbms_lob.substr(c,10,1)" and the second yields
				// "dbo.dbms_lob_substr(c,10,1)".
				if (s_ret.IndexOf("dbms_lob.substr") > -1)
				{
					s_ret = s_ret.Replace("dbms_lob.substring(", "dbms_lob.substr(");
					s_ret = s_ret.Replace("dbms_lob.substr", "dbo.dbms_lob_substr");
				}
				
				if (s_ret.IndexOf("jobt_dbpk.is_number") > -1)
				{
					s_ret = s_ret.Replace("jobt_dbpk.is_number", "dbo.jobt_dbpk_is_number");
				}
				
				if (s_ret.IndexOf("jobt_dbpk.finnokoperiode") > -1)
				{
					s_ret = s_ret.Replace("jobt_dbpk.finnokoperiode", "dbo.jobt_dbpk_finnokoperiode");
				}
				
				if (s_ret.IndexOf("jobt_dbpk.finnomradeobject") > -1)
				{
					s_ret = s_ret.Replace("jobt_dbpk.finnomradeobject", "dbo.jobt_dbpk_finnomradeobject");
				}
				
				if (s_ret.IndexOf("jobt_dbpk.finnutstyrkode") > -1)
				{
					s_ret = s_ret.Replace("jobt_dbpk.finnutstyrkode", "dbo.jobt_dbpk_finnutstyrkode");
				}
				
				if (s_ret.IndexOf("jobt_dbpk.checkcondlimit") > -1)
				{
					s_ret = s_ret.Replace("jobt_dbpk.checkcondlimit", "dbo.jobt_dbpk_checkcondlimit");
				}
				
				// Renames a column called TIMESTAMP when a comma, space or '=' follows, e.g. "SET
				// TIMESTAMP=sysdate" ends as "SET TIMESTAMP_FIELD=getdate()"; mixed case, or
				// TIMESTAMP before ')' or at the end of the text, is left alone.
				if (s_ret.IndexOf("TIMESTAMP,") > -1)
				{
					s_ret = s_ret.Replace("TIMESTAMP,", "TIMESTAMP_FIELD,");
				}
				
				if (s_ret.IndexOf("TIMESTAMP ") > -1)
				{
					s_ret = s_ret.Replace("TIMESTAMP ", "TIMESTAMP_FIELD ");
				}
				
				if (s_ret.IndexOf("TIMESTAMP=") > -1)
				{
					s_ret = s_ret.Replace("TIMESTAMP=", "TIMESTAMP_FIELD=");
				}
				
				if (s_ret.IndexOf("timestamp,") > -1)
				{
					s_ret = s_ret.Replace("timestamp,", "timestamp_field,");
				}
				
				if (s_ret.IndexOf("timestamp ") > -1)
				{
					s_ret = s_ret.Replace("timestamp ", "timestamp_field ");
				}
				
				if (s_ret.IndexOf("timestamp=") > -1)
				{
					s_ret = s_ret.Replace("timestamp=", "timestamp_field=");
				}
				
				// Only an upper-case "INSERT INTO" is looked at.
				if (s_ret.IndexOf("INSERT INTO") > -1)
				{
					if (s_ret.IndexOf(")(SELECT") > -1)
					{
						s_ret = s_ret.Replace(")(SELECT", ")SELECT");
						// Drops the last character of the whole statement, which must be the ')'
						// closing the subselect: "INSERT INTO t (a)(SELECT a FROM s)" becomes
						// "INSERT INTO t (a)SELECT a FROM s". If both forms occur, two characters
						// are cut.
						s_ret = s_ret.Substring(0, s_ret.Length - 1);
					}
				
					if (s_ret.IndexOf(") (SELECT") > -1)
					{
						s_ret = s_ret.Replace(") (SELECT", ")SELECT");
						s_ret = s_ret.Substring(0, s_ret.Length - 1);
					}
				}
			}
			// The ODBC stand-in (MariaDB in sql_mode ORACLE): its to_char takes no number and knows no 'J' or 'IW',
			// its sysdate + n is a number, not the date n days on, it has no tablespaces of a user and
			// takes a password as text,
			// its delete needs the FROM that Oracle lets out (delete <table> where ...), and the column
			// sql (jt_objsamlemapper's) is a reserved word there unless quoted, and Oracle's user (the
			// session's user name in capitals) is its user() without the host; it knows no (+) outer join
			// and no update of a column list from one subquery.
			else if (s_providertype == "ODBC")
			{
				// The steps run in this order, each working on the previous step's output.
				s_ret = CommonLibraries.DatabaseManager.DatabaseProvider.TranslateToChar(s_ret);
				s_ret = CommonLibraries.DatabaseManager.DatabaseProvider.TranslateSysdateDays(s_ret);
				s_ret = CommonLibraries.DatabaseManager.DatabaseProvider.TranslateCreateUser(s_ret);
				// Adds FROM after a leading delete unless it is already there: "delete jt_x where
				// id=1" becomes "delete from jt_x where id=1"; a delete that is not at the start
				// of the text is not changed.
				s_ret = System.Text.RegularExpressions.Regex.Replace(s_ret, @"^(\s*delete)\s+(?!from\b)", "$1 from ", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				// Quoted literals match first and come back unchanged, so words inside them are
				// kept. A bare sql becomes "sql" in double quotes; a bare user, not after alter,
				// create or drop and not followed by '(' or '.', is told apart by its length of 4
				// and becomes upper(substring_index(user(), '@', 1)). A name qualified with a dot,
				// such as t.sql, is left alone.
				s_ret = System.Text.RegularExpressions.Regex.Replace(s_ret, @"'(?:[^']|'')*'|(?<![\w.""$])sql(?![\w""$(%])|(?<![\w.""$]|(?:alter|create|drop)\s+)user(?![\w""$(.])", m => m.Value[0] == '\'' ? m.Value : m.Value.Length == 4 ? "upper(substring_index(user(), '@', 1))" : "\"sql\"", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				s_ret = CommonLibraries.DatabaseManager.DatabaseProvider.TranslateOuterJoin(s_ret);
				s_ret = CommonLibraries.DatabaseManager.DatabaseProvider.TranslateColumnListUpdate(s_ret);
			}
			
			// Providers other than MSAccess, SQLServer and ODBC get the input back as it was.
			return s_ret;
		}

		/// <summary>
		/// Update sends each row's insert, update or delete through the adapter according to the
		/// row state; an unknown provider type does nothing.
		/// </summary>
		public void UpdateDataAdapter(DataRow[] datarows)
		{
			if (s_providertype == "OLEDB")
			{
				((OleDbDataAdapter)da).Update(datarows);
			}
			else if (s_providertype == "Oracle.NET")
			{
				((OracleDataAdapter)da).Update(datarows);
			}
			else if (s_providertype == "SQLServer")
			{
				((SqlDataAdapter)da).Update(datarows);
			}
			else if (s_providertype == "ODBC")
			{
				((OdbcDataAdapter)da).Update(datarows);
			}
		}

		public void FillDataAdapter(DataSet ds, string s_tablename)
		{
				
			// The cast must match the class CreateJTDataAdapter made, or it throws
			// InvalidCastException.
			if (s_providertype == "OLEDB")
			{
				string s_teststate = Convert.ToString (selectcommand.Connection.State);
				
				((OleDbDataAdapter)da).Fill(ds, s_tablename);
			}
			else if (s_providertype == "Oracle.NET")
			{
				((OracleDataAdapter)da).Fill(ds, s_tablename);
			}
			else if (s_providertype == "SQLServer")
			{
				((SqlDataAdapter)da).Fill(ds, s_tablename);
			}
			else if (s_providertype == "ODBC")
			{
				((OdbcDataAdapter)da).Fill(ds, s_tablename);
			}
		}
		
		/// <summary>
		/// With no table name the adapter uses its default table naming in the DataSet.
		/// </summary>
		public void FillDataAdapter(DataSet ds)
		{
			if (s_providertype == "OLEDB")
			{
				((OleDbDataAdapter)da).Fill(ds);
			}
			else if (s_providertype == "Oracle.NET")
			{
				((OracleDataAdapter)da).Fill(ds);
			}
			else if (s_providertype == "SQLServer")
			{
				((SqlDataAdapter)da).Fill(ds);
			}
			else if (s_providertype == "ODBC")
			{
				((OdbcDataAdapter)da).Fill(ds);
			}
		}	

		public void FillDataAdapter(DataTable dt)
		{
			if (s_providertype == "OLEDB")
			{
				((OleDbDataAdapter)da).Fill(dt);
			}
			else if (s_providertype == "Oracle.NET")
			{
				((OracleDataAdapter)da).Fill(dt);
			}
			else if (s_providertype == "SQLServer")
			{
				((SqlDataAdapter)da).Fill(dt);
			}
			else if (s_providertype == "ODBC")
			{
				((OdbcDataAdapter)da).Fill(dt);
			}
		}

		public string CreateJTConnection(string jtdb, string dbprovider)
		{
			// "OK" is the success value; on failure the caller gets the exception text instead,
			// and no exception leaves this method.
			string s_ret = "OK";
			
			try
			{
				if(s_providertype == "OLEDB")
				{
					conn = new OleDbConnection();
					if (dbprovider == "MSAccess")
					{
						// Here jtdb is the file path of the Access database.
						conn.ConnectionString="Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + jtdb;
					}
					else if (dbprovider == "MSExcel")
					{
						conn.ConnectionString="Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + jtdb + "; Jet OLEDB:Engine Type=5;Extended Properties=Excel 8.0;";
					}
					else if (dbprovider == "SQLServer")
					{
						// jtdb is appended as given, so it must itself be key=value pairs such as
						// "Data Source=srv;Initial Catalog=db".
						conn.ConnectionString = "Provider=SQLOLEDB;" + jtdb + ";Integrated Security=SSPI;";
					}
					else if (jtdb != "")
					{
 						// An empty jtdb leaves out Data Source and the other options except
 						// OSAuthent.
 						conn.ConnectionString = "Provider=" + dbprovider + ";MultipleActiveResultSets=True;Data Source=" + jtdb + ";OSAuthent=1";
					}
					else
					{
						conn.ConnectionString = "Provider=" + dbprovider + ";OSAuthent=1";
					}
				}
				else if(s_providertype == "Oracle.NET")
				{
					conn = new OracleConnection();
					if (jtdb != "")
					{
						conn.ConnectionString = "Data Source=" + jtdb + ";Integrated Security=yes";
					}
					else
					{
						conn.ConnectionString = "Integrated Security=yes";
					}
				}
				else if(s_providertype == "SQLServer")
				{
					conn = new SqlConnection();
					if (jtdb != "")
					{
						// jtdb is appended raw: "Data Source=srv;Initial Catalog=jt" gives
						// "Persist Security Info=False;Integrated Security=true;Data
						// Source=srv;Initial Catalog=jt".
						conn.ConnectionString = "Persist Security Info=False;Integrated Security=true;" + jtdb;
					}
					else
					{
						conn.ConnectionString = "Persist Security Info=False;Integrated Security=true";
					}
				}
				else if(s_providertype == "ODBC")
				{
					// dbprovider names the ODBC driver of the database server on this machine. No
					// user is given, so the operating-system account logs on through the local
					// socket (as OSAuthent=1); the session takes the Oracle dialect of the SQL, and an
					// update counts the rows it matches, as Oracle's does (Option=2); a statement that
					// holds ";" (a PL/SQL unit of the update job) goes to the server whole (the flag
					// 67108864, without which the driver splits it and crashes).
					conn = new OdbcConnection();
					// Here jtdb is the database name on the server and dbprovider the driver name
					// inside the braces.
					conn.ConnectionString = "Driver={" + dbprovider + "};Server=localhost;Socket=" + s_odbcsocket +
						";Database=" + jtdb + ";Option=67108866;InitStmt=SET SESSION sql_mode='ORACLE'";
				}

				// Records only the first connection string, and does so before Open, so it is kept
				// even when opening fails. An unknown provider type leaves conn as it was; if it
				// is null, the resulting exception is caught below.
				if ((cActiveConn.ConnectionString == null) ||
					(cActiveConn.ConnectionString.Length == 0))
				{
					cActiveConn.ConnectionString = conn.ConnectionString;
				}
				conn.Open();

			}
			catch(Exception ex)
			{
				s_ret = ex.Message;
			}

			return s_ret;
		}
			
		public string CreateJTConnection(string jtuser, string jtdb, 
										 string jtpassword, string dbprovider)
		{
			string s_ret = "OK";
			
			try
			{
				// Same layout as the overload above, with the user and password put into each
				// string. The values are concatenated as given, so none may hold a ';'.
				if(s_providertype == "OLEDB")
				{
					conn = new OleDbConnection();
					if (dbprovider == "MSAccess")
					{
						conn.ConnectionString="Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + jtdb;
					}
					else if (dbprovider == "SQLServer")
					{
						// As above, jtdb must be key=value pairs; the credentials follow it.
						conn.ConnectionString = "Provider=SQLOLEDB;" + jtdb +
							";User id=" + jtuser +";Password=" + jtpassword + ";";
					}
					else
					{
						// MSExcel has no branch in this overload and ends up here, with dbprovider
						// used as the provider name.
						conn.ConnectionString = "Provider=" + dbprovider + ";MultipleActiveResultSets=True;User ID=" +
							jtuser + ";Data Source=" + jtdb +
							";Password=" + jtpassword;
					}
				}
				else if(s_providertype == "Oracle.NET")
				{
					conn = new OracleConnection();
					// Data Source is written even when jtdb is empty.
					conn.ConnectionString = "User ID=" + jtuser +";Data Source=" + jtdb +
						";Password=" + jtpassword;
				}
				else if(s_providertype == "SQLServer")
				{
					conn = new SqlConnection();
					if (jtdb != "")
					{
						conn.ConnectionString = "Persist Security Info=False;User ID=" + jtuser +
							";Password=" + jtpassword + ";" + jtdb;
					}
					else
					{
						conn.ConnectionString = "Persist Security Info=False;User ID=" + jtuser +
							";Password=" + jtpassword;
					}
				}
				else if(s_providertype == "ODBC")
				{
					conn = new OdbcConnection();
					// Unlike the overload above, the user and password are passed, so the server
					// logs on with them instead of the operating-system account.
					conn.ConnectionString = "Driver={" + dbprovider + "};Server=localhost;Socket=" + s_odbcsocket +
						";Database=" + jtdb + ";User=" + jtuser + ";Password=" + jtpassword +
						";Option=67108866;InitStmt=SET SESSION sql_mode='ORACLE'";
				}

				if ((cActiveConn.ConnectionString == null) ||
					(cActiveConn.ConnectionString.Length == 0))
				{
					cActiveConn.ConnectionString = conn.ConnectionString;
				}
				conn.Open();

			}
			catch(Exception ex)
			{
				s_ret = ex.Message;
			}

			return s_ret;
		}	

		/// <summary>
		/// Returns "OK" or the exception text. If conn is null, the Close call throws and the
		/// message is returned instead.
		/// </summary>
		public string CloseJTConnection()
		{
			string s_ret = "OK";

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
				else if(s_providertype == "SQLServer")
				{
					((SqlConnection)conn).Close();
				}
				else if(s_providertype == "ODBC")
				{
					((OdbcConnection)conn).Close();
				}
			}
			catch(Exception ex)
			{
				s_ret = ex.Message;
			}

			return s_ret;
		}

		/// <summary>
		/// Returns null when s_providertype matches none of the known values.
		/// </summary>
		public IDbCommand CreateNewCommand()
		{
			// The command is not bound to conn or to a transaction; the caller sets Connection and
			// CommandText.
			IDbCommand dbc = null;
			
			if(s_providertype == "OLEDB")
			{
				dbc = new OleDbCommand();
			}
			else if(s_providertype == "Oracle.NET")
			{
				dbc = new OracleCommand();
			}
			else if(s_providertype == "SQLServer")
			{
				dbc = new SqlCommand();
			}
			else if(s_providertype == "ODBC")
			{
				dbc = new OdbcCommand();
			}
			
			return dbc;
		}

		/// <summary>
		/// Each Create method builds a fresh command of the provider's class in its field and sets
		/// no connection, text or command type.
		/// </summary>
		public void CreateJTSelectCommand()
		{
			if(s_providertype == "OLEDB")
			{
				selectcommand = new OleDbCommand();
			}
			else if(s_providertype == "Oracle.NET")
			{
				selectcommand = new OracleCommand();
			}
			else if(s_providertype == "SQLServer")
			{
				selectcommand = new SqlCommand();
			}
			else if(s_providertype == "ODBC")
			{
				selectcommand = new OdbcCommand();
			}
		}

		public void CreateJTUpdateCommand()
		{
			if(s_providertype == "OLEDB")
			{
				updatecommand = new OleDbCommand();
			}
			else if(s_providertype == "Oracle.NET")
			{
				updatecommand = new OracleCommand();
			}
			else if(s_providertype == "SQLServer")
			{
				updatecommand = new SqlCommand();
			}
			else if(s_providertype == "ODBC")
			{
				updatecommand = new OdbcCommand();
			}
		}

		public void CreateJTInsertCommand()
		{
			if(s_providertype == "OLEDB")
			{
				insertcommand = new OleDbCommand();
			}
			else if(s_providertype == "Oracle.NET")
			{
				insertcommand = new OracleCommand();
			}
			else if(s_providertype == "SQLServer")
			{
				insertcommand = new SqlCommand();
			}
			else if(s_providertype == "ODBC")
			{
				insertcommand = new OdbcCommand();
			}
		}

		public void CreateStoredProcedureCommand()
		{
			if(s_providertype == "OLEDB")
			{
				storedprocedurecommand = new OleDbCommand();
			}
			else if(s_providertype == "Oracle.NET")
			{
				storedprocedurecommand = new OracleCommand();
			}
			else if(s_providertype == "SQLServer")
			{
				storedprocedurecommand = new SqlCommand();
			}
			else if(s_providertype == "ODBC")
			{
				storedprocedurecommand = new OdbcCommand();
			}
		}

		public void CreateJTNonQueryCommand()
		{
			if(s_providertype == "OLEDB")
			{
				nonquerycommand = new OleDbCommand();
			}
			else if(s_providertype == "Oracle.NET")
			{
				nonquerycommand = new OracleCommand();
			}
			else if(s_providertype == "SQLServer")
			{
				nonquerycommand = new SqlCommand();
			}
			else if(s_providertype == "ODBC")
			{
				nonquerycommand = new OdbcCommand();
			}
		}

		public void CreateJTDeleteCommand()
		{
			if(s_providertype == "OLEDB")
			{
				deletecommand = new OleDbCommand();
			}
			else if(s_providertype == "Oracle.NET")
			{
				deletecommand = new OracleCommand();
			}	
			else if(s_providertype == "SQLServer")
			{
				deletecommand = new SqlCommand();
			}
			else if(s_providertype == "ODBC")
			{
				deletecommand = new OdbcCommand();
			}
		}

		/// <summary>
		/// Builds an adapter without any commands; the commands must be attached before Fill or
		/// Update.
		/// </summary>
		public void CreateJTDataAdapter()
		{
			if(s_providertype == "OLEDB")
			{
				da = new OleDbDataAdapter();
			}
			else if(s_providertype == "Oracle.NET")
			{
				da = new OracleDataAdapter();
			}
			else if(s_providertype == "SQLServer")
			{
				da = new SqlDataAdapter();
			}
			else if(s_providertype == "ODBC")
			{
				da = new OdbcDataAdapter();
			}
		}




		/// <summary>
		/// Type names are matched case-sensitively; "number" has no branch here and, like any
		/// unknown name, maps to VarChar.
		/// </summary>
		public OleDbType GetOLEDBParType(string s_type)
		{
			OleDbType ptype;
			
			if (s_type == "varchar2")
			{
				ptype = OleDbType.VarChar;
			}
			else if (s_type == "int")
			{
				ptype = OleDbType.Integer;
			}
			else if (s_type == "double")
			{
				ptype = OleDbType.Double;
			}
			else if (s_type == "date")
			{
				ptype = OleDbType.Date;
			}
			else if (s_type == "bigint")
			{
				ptype = OleDbType.BigInt;
			}
			else if (s_type == "blob")
			{
				ptype = OleDbType.Binary;
			}
			else
			{
				ptype = OleDbType.VarChar;
			}

			return ptype;
		}


		/// <summary>
		/// "bigint" and "number" both map to Number, and an unknown name to VarChar.
		/// </summary>
		public OracleType GetOracleNETParType(string s_type)
		{
			OracleType ptype;
			
			if (s_type == "varchar2")
			{
				ptype = OracleType.VarChar;
			}
			else if (s_type == "int")
			{
				ptype = OracleType.Int32;
			}
			else if (s_type == "number")
			{
				ptype = OracleType.Number;
			}
			else if (s_type == "double")
			{
				ptype = OracleType.Double;
			}
			else if (s_type == "date")
			{
				ptype = OracleType.DateTime;
			}
			else if (s_type == "bigint")
			{
				ptype = OracleType.Number;
			}
			else if (s_type == "blob")
			{
				ptype = OracleType.Blob;
			}
			else
			{
				ptype = OracleType.VarChar;
			}
	
			return ptype;
		}


		/// <summary>
		/// Maps to SQL Server types: both "number" and "double" become Float, "blob" becomes Image,
		/// and an unknown name VarChar.
		/// </summary>
		public SqlDbType GetOracleSqlParType(string s_type)
		{
			SqlDbType ptype;
			
			if (s_type == "varchar2")
			{
				ptype = SqlDbType.VarChar;
			}
			else if (s_type == "int")
			{
				ptype = SqlDbType.Int;
			}
			else if (s_type == "number")
			{
				ptype = SqlDbType.Float;
			}
			else if (s_type == "double")
			{
				ptype = SqlDbType.Float;
			}
			else if (s_type == "date")
			{
				ptype = SqlDbType.DateTime;
			}
			else if (s_type == "bigint")
			{
				ptype = SqlDbType.BigInt;
			}
			else if (s_type == "blob")
			{
				ptype = SqlDbType.Image;
			}
			else
			{
				ptype = SqlDbType.VarChar;
			}
		
			return ptype;
		}

		/// <summary>
		/// dbc must have been created for the current s_providertype, or the cast throws. s_col
		/// binds the parameter to that source column for adapter updates. Returns null for an
		/// unknown provider type.
		/// </summary>
		/// <summary>
		/// The same type names as GetOLEDBParType.
		/// </summary>
		public OdbcType GetODBCParType(string s_type)
		{
			// Same mapping as for OLE DB except that "blob" becomes VarBinary and "date" becomes
			// DateTime; "number" falls back to VarChar.
			OdbcType ptype;

			if (s_type == "varchar2")
			{
				ptype = OdbcType.VarChar;
			}
			else if (s_type == "int")
			{
				ptype = OdbcType.Int;
			}
			else if (s_type == "double")
			{
				ptype = OdbcType.Double;
			}
			else if (s_type == "date")
			{
				ptype = OdbcType.DateTime;
			}
			else if (s_type == "bigint")
			{
				ptype = OdbcType.BigInt;
			}
			else if (s_type == "blob")
			{
				ptype = OdbcType.VarBinary;
			}
			else
			{
				ptype = OdbcType.VarChar;
			}

			return ptype;
		}

		/// <summary>
		/// dbc is passed by ref but never reassigned. i_size is passed through as the parameter
		/// size.
		/// </summary>
		public IDbDataParameter CreateNewParameter(ref IDbCommand dbc, string s_name,
			string s_type, Int32 i_size, string s_col)
		{
			IDbDataParameter par = null;

			if (s_providertype == "OLEDB")
			{
				// Add(name, type, size, sourceColumn) creates the parameter, appends it to the
				// command and returns it; e.g. ("@id", "int", 0, "ID") on SQLServer gives an Int
				// parameter bound to column ID.
				par = ((OleDbCommand)(dbc)).Parameters.Add(s_name, GetOLEDBParType(s_type), i_size, s_col);
			}
			else if (s_providertype == "Oracle.NET")
			{
				par = ((OracleCommand)(dbc)).Parameters.Add(s_name, GetOracleNETParType(s_type), i_size, s_col);
			}
			else if (s_providertype == "SQLServer")
			{
				par = ((SqlCommand)(dbc)).Parameters.Add(s_name, GetOracleSqlParType(s_type), i_size, s_col);
			}
			else if (s_providertype == "ODBC")
			{
				// Positional ? markers, as OLE DB.
				par = ((OdbcCommand)(dbc)).Parameters.Add(s_name, GetODBCParType(s_type), i_size, s_col);
			}
			
			// Null when s_providertype matches none of the four branches, so nothing is added to
			// dbc.
			return par;
		}

	}
}
