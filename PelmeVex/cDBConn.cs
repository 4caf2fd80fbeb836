/*
 * Picks one data-access back end when the object is built and forwards command building,
 * execution, transactions, reads and closing to it. The provider type and provider name each fall
 * back from the argument to the application settings to a hard-coded value. A type of "WebService"
 * builds a proxy and logs it in with a shared cookie container; most other types build a
 * cPelmeVexection. The back end keeps the current command, so callers create a command, add
 * parameters, then execute or read, in that order. The getters return the stored connection
 * values, which CloneCurrentConnection takes to build a similar connection.
 */
using System;
using System.Data ;
namespace PelmeVex
{
	/// <summary>
	/// Facade over two back ends chosen once at construction: a direct cPelmeVexection or the
	/// WSPelmeVex web service proxy. Each method forwards to whichever one was built, and most
	/// return the back end's status string.
	/// </summary>
	public class cDBConn : IPelmeVex
	{
		/// <summary>
		/// Read in the constructors for the fallback provider name and type, and for DefaultUser
		/// and DefaultPwd when the OS-user connection is not "OK".
		/// </summary>
		private PelmeVex.Properties.Settings appsettings;
		/// <summary>
		/// Assigned only when the provider type is not "WebService", and in the OS-user constructor
		/// also not "WCF"; every non-web branch below uses it.
		/// </summary>
		private cPelmeVexection conn;
		/// <summary>
		/// Assigned only when the provider type is exactly "WebService"; every web branch below
		/// uses it.
		/// </summary>
		private PelmeVex.cDBWebService.WSPelmeVex ws;
		/// <summary>
		/// Created once in the web-service constructor path and assigned to the proxy again before
		/// each call. Each request therefore uses the container that received cookies during
		/// LoginToDB.
		/// </summary>
		private System.Net.CookieContainer jtcookie;
		/// <summary>
		/// Set only by GetDataSet on the direct path; it stays "" on the web-service path and after
		/// other queries.
		/// </summary>
		private string lastquery = "";
		private string s_providertype;
		private string s_provider;
		/// <summary>
		/// Status string returned by LoginToDB. DBStatus returns it directly, without calling the
		/// service, unless it equals "OK".
		/// </summary>
		private string s_ws_status;
		private string s_user;
		private string s_pass;
		private string s_db;
		/// <summary>
		/// True only when the OS-user constructor opened a direct connection whose status was "OK"
		/// without a user name. It stays false on the web-service path and after the fallback to
		/// default credentials.
		/// </summary>
		private bool b_osuser;

		public string LastQuery {
			get{return lastquery;}
		}

		public bool IsOSUser
		{
			get{ return b_osuser;}
		}

		public string DBJTUser
		{
			get{ return s_user;}
		}

		public string DBDB
		{
			get{return s_db;}
		}

		/// <summary>
		/// Returns the password given to the constructor, or DefaultPwd from settings after the
		/// OS-user fallback, or null for an OS-user connection that needed no fallback.
		/// </summary>
		public string DBPass
		{
			get{ return s_pass;}
		}

		public string DBProviderType
		{
			get{return s_providertype;}
		}

		public string DBProvider
		{
			get{return s_provider;}
		}
		
		/// <summary>
		/// Constructeur - Connection active avec un user, un mot de passe et une database.
		/// </summary>
		public cDBConn(string jtuser, string jtdb, string jtpassword, string dbprovidertype, string dbprovider) : this(jtuser, jtdb, jtpassword, dbprovidertype, dbprovider, "", "", ""){}
		/// <summary>
		/// The defaults are resolved before the branch because the branch tests s_providertype.
		/// Example: dbprovidertype "" with an empty DBProviderType setting becomes "OLEDB", so a
		/// direct cPelmeVexection is built with that type.
		/// </summary>
		public cDBConn(string jtuser, string jtdb, string jtpassword,  string dbprovidertype, string dbprovider, string s_wsuser, string s_wspwd, string s_wsurl)
		{
			appsettings = PelmeVex.Properties.Settings.Default;
  		
			s_provider = dbprovider;
			s_providertype = dbprovidertype;
  			
			s_user = jtuser;
			s_pass = jtpassword;
			s_db = jtdb;
			
			if(s_provider == null || s_provider.Length == 0)
			{
				s_provider = appsettings.DBProvider;
				if(s_provider == null || s_provider.Length == 0)
				{
					s_provider = "OraOLEDB.Oracle.1";
				}
			}

			if(s_providertype == null || s_providertype.Length == 0)
			{
				s_providertype = appsettings.DBProviderType;
				if(s_providertype == null || s_providertype.Length == 0)
				{
					s_providertype = "OLEDB";
				}
			}
			
			// Exact, case-sensitive comparison: a value such as "webservice" takes the direct path
			// and passes that text to cPelmeVexection as the provider type.
			if(s_providertype == "WebService")
			{
				System.Net.NetworkCredential credcache = new System.Net.NetworkCredential(s_wsuser, s_wspwd);
				
				ws = new PelmeVex.cDBWebService.WSPelmeVex();
				
				ws.Url = s_wsurl;
				ws.Credentials = credcache;
				// On a newly built object the field is still null, so a new container is always
				// created here.
				if(jtcookie == null)
				{
					jtcookie = new System.Net.CookieContainer();
				}
				ws.CookieContainer = jtcookie;
				
				// A failed login does not throw here. Its result goes into s_ws_status and is
				// returned by DBStatus.
				ws.LoginToDB(jtuser, jtpassword, jtdb, out s_ws_status);
			}
			else
			{
				conn = new cPelmeVexection(jtuser, jtdb, jtpassword, s_providertype, s_provider);
				// Gives the connection a reference back to this facade object.
				conn.ConnObject = this;
			}
		}

		/// <summary>
		/// Constructeur - Connection avec l'user OS disposant des droits de l'application.
		/// </summary>
		public cDBConn(string jtdb, string dbprovidertype, string dbprovider) : this(jtdb, dbprovidertype, dbprovider, "", "", ""){}
		/// <summary>
		/// No database user or password is given, so s_user and s_pass stay null unless the
		/// default-credential fallback below sets them.
		/// </summary>
		public cDBConn(string jtdb, string dbprovidertype, string dbprovider, string s_wsuser, string s_wspwd, string s_wsurl)
		{
			appsettings = PelmeVex.Properties.Settings.Default;
			
			s_provider = dbprovider;
			s_providertype = dbprovidertype;
  			
			s_db = jtdb;

			if(s_provider == null || s_provider.Length == 0)
			{
				s_provider = appsettings.DBProvider;
				if(s_provider == null || s_provider.Length == 0)
				{
					s_provider = "OraOLEDB.Oracle.1";
				}
			}

			if(s_providertype == null || s_providertype.Length == 0)
			{
				s_providertype = appsettings.DBProviderType;
				if(s_providertype == null || s_providertype.Length == 0)
				{
					s_providertype = "OLEDB";
				}
			}
			
			if(s_providertype == "WebService")
			{
				System.Net.NetworkCredential credcache = new System.Net.NetworkCredential(s_wsuser, s_wspwd);
				
				ws = new PelmeVex.cDBWebService.WSPelmeVex();
				
				ws.Url = s_wsurl;
				ws.Credentials = credcache;
				if(jtcookie == null)
				{
					jtcookie = new System.Net.CookieContainer();
				}
				ws.CookieContainer = jtcookie;
				// Sends empty user and password strings with the database name; the status is kept
				// exactly as in the full constructor.
				ws.LoginToDB("", "", jtdb, out s_ws_status);
			}
			else if(s_providertype == "WCF")
			{

			}
			else
			{
				conn = new cPelmeVexection(jtdb, s_providertype, s_provider);
				// If the connection without credentials does not report "OK", it is dropped and a
				// new one is built with DefaultUser and DefaultPwd from settings. s_user and
				// s_pass record those values so the getters and a clone use them. The status of
				// the second connection is not checked here; callers see it through DBStatus.
				if(conn.DBStatus() != "OK")
				{
					string s_defuser = "";
					string s_defpwd = "";
					s_defuser = appsettings.DefaultUser;
					s_defpwd = appsettings.DefaultPwd;
					s_user = s_defuser;
					s_pass = s_defpwd;
					conn = null;
					conn = new cPelmeVexection(s_defuser, jtdb, s_defpwd, s_providertype, s_provider);
				}
				else
				{
					b_osuser = true;
				}
				// Set on whichever connection remains: the first one if it was "OK", otherwise the
				// one built with default credentials.
				conn.ConnObject = this;
			}
		}

		/// <summary>
		/// Constructeur - Connection avec l'user OS disposant des droits de l'application.
		/// </summary>
		public cDBConn(string jtdb) : this(jtdb, "OLEDB", "OraOLEDB.Oracle.1"){}			
		
		/// <summary>
		///  Ajoute un paramètre à la commande en cours.
		/// </summary>
		public void NewParameterValue(string s_cmdtype, string s_name, string s_type, int i_size, object s_value)
		{
			if(s_providertype == "WebService")
			{
				// Reassigning the shared container keeps the session cookies with each call; the
				// same step precedes every web call below.
				ws.CookieContainer = jtcookie;
				ws.NewParameterValue(s_cmdtype, s_name, s_type, i_size, s_value);
			}
			else
			{
				conn.NewParameterValue(s_cmdtype, s_name, s_type, i_size, s_value);
			}
		}

		/// <summary>
		///  Ajoute un paramètre à la commande en cours.
		/// </summary>
		public void NewParameterValueStoredProc(string s_cmdtype, string s_name, string s_type, int i_size, object s_value, string s_direction)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				ws.NewParameterValueStoredProc(s_cmdtype, s_name, s_type, i_size, s_value, s_direction);
			}
			else
			{
				conn.NewParameterValueStoredProc(s_cmdtype, s_name, s_type, i_size, s_value, s_direction);
			}
		}
		
		/// <summary>
		/// Returns the back end's object as is; no conversion or null check is done here.
		/// </summary>
		public object GetOutParameter(string s_name)
		{
			object o;
			
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				o = ws.GetOutParameter(s_name);
			}
			else
			{
				o = conn.GetOutParameter(s_name);
			}
			return o;
		}
		
		/// <summary>
		///  Ajoute un paramètre "new" à la commande en cours.(ROW.NEW ou :NEW)
		/// </summary>
		public void NewParameterNew(string s_cmdtype, string s_name, string s_type, int i_size)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				ws.NewParameterNew(s_cmdtype, s_name, s_type, i_size);
			}
			else
			{
				conn.NewParameterNew(s_cmdtype, s_name, s_type, i_size);
			}
		}

		/// <summary>
		///  Ajoute un paramètre "old" à la commande en cours.(ROW.OLD ou :OLD)
		/// </summary>
		public void NewParameterOld(string s_cmdtype, string s_name, string s_type, int i_size)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				ws.NewParameterOld(s_cmdtype, s_name, s_type, i_size);
			}
			else
			{
				conn.NewParameterOld(s_cmdtype, s_name, s_type, i_size);
			}
		}
		
		public void NewParameter(string s_cmdtype, string s_name, string s_type, int i_size)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				ws.NewParameter(s_cmdtype, s_name, s_type, i_size);
			}
			else
			{
				conn.NewParameter(s_cmdtype, s_name, s_type, i_size);
			}
		}
		
		/// <summary>
		/// Constructeur pour une update command.
		/// </summary>
		public void NewUpdateCommand(string s_sql)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				ws.NewUpdateCommand(s_sql);
			}
			else
			{
				conn.NewUpdateCommand(s_sql);
			}
		}

		/// <summary>
		/// Constructeur pour insérer une ligne dans une table.
		/// </summary>
		public void NewInsertCommand(string s_sql)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				ws.NewInsertCommand(s_sql);
			}
			else
			{
				conn.NewInsertCommand(s_sql);
			}
		}
		
		/// <summary>
		/// Constructeur pour réaliser des commandes DML ou DDL.
		/// </summary>
		public void NewNonQueryCommand(string s_sql)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				ws.NewNonQueryCommand(s_sql);
			}
			else
			{
				conn.NewNonQueryCommand(s_sql);
			}
		}
		
		public void NewStoredProcedureCommand(string s_sql)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				ws.NewStoredProcedureCommand(s_sql);
			}
			else
			{
				conn.NewStoredProcedureCommand(s_sql);
			}
		}

		/// <summary>
		/// Constructeur pour supprimer une ligne dans une table.
		/// </summary>
		public void NewDeleteCommand(string s_sql)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				ws.NewDeleteCommand(s_sql);
			}
			else
			{
				conn.NewDeleteCommand(s_sql);
			}
		}
		
		/// <summary>
		/// Constructeur pour une select command.
		/// </summary>
		public void NewSelectCommand(string s_sql)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				ws.NewSelectCommand(s_sql);
			}
			else
			{
				conn.NewSelectCommand(s_sql);
			}
		}
		
		/// <summary>
		/// Début d'une transaction.
		/// </summary>
		public string BeginTransaction()
		{
			string s;
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				s = ws.BeginTransaction();
			}
			else
			{
				s = conn.BeginTransaction();
			}
			return s;			
		}

		/// <summary>
		/// Fin d'une transaction.
		/// </summary>
		public string Commit()
		{
			string s;
			
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				s = ws.Commit();
			}
			else
			{
				s = conn.Commit();
			}
			return s;			
		}
		
		/// <summary>
		/// Returns a bool rather than a status string, so a failure is not reported through this
		/// call.
		/// </summary>
		public bool NeedsCommit()
		{
			bool b;
			
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				b = ws.NeedsCommit();
			}
			else
			{
				b = conn.NeedsCommit();
			}
			return b;			
		}
		
		/// <summary>
		/// Annulation de la transaction
		/// </summary>
		public string Cancel()
		{
			string s;
			
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				s = ws.Cancel();
			}
			else
			{
				s = conn.Cancel();
			}
			return s;			
		}
		
		public string Rollback()
		{
			string s;
			
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				s = ws.Rollback();
			}
			else
			{
				s = conn.Rollback();
			}
			return s;			
		}

		/// <summary>
		/// On the web path, a login status other than "OK" is returned unchanged, and the service
		/// is called only after a successful login.
		/// </summary>
		public string DBStatus()
		{
			string s;
			
			if(s_providertype == "WebService")
			{
				if(s_ws_status == "OK")
				{
					ws.CookieContainer = jtcookie;
					s = ws.DBStatus();
				}
				else
				{
					s = s_ws_status;
				}
			}
			else
			{
				s = conn.DBStatus();
			}
			return s;			
		}
		
		/// <summary>
		/// Execution d'une commande insert ou d'une commande non select.
		/// </summary>
		public string ExecuteInsertSQL(ref int i_rows_affected)
		{
			string s;
			
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				s = ws.ExecuteInsertSQL(ref i_rows_affected);
			}
			else
			{
				s = conn.ExecuteInsertSQL(ref i_rows_affected);
			}
			return s;
		}

		public string ExecuteNonQuerySQL(ref int i_rows_affected)
		{
			string s;
			
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				s = ws.ExecuteNonQuerySQL(ref i_rows_affected);
			}
			else
			{
				s = conn.ExecuteNonQuerySQL(ref i_rows_affected);
			}
			return s;
		}

		public string ExecuteStoredProcedureSQL(ref int i_rows_affected)
		{
			string s;
			
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				s = ws.ExecuteStoredProcedureSQL(ref i_rows_affected);
			}
			else
			{
				s = conn.ExecuteStoredProcedureSQL(ref i_rows_affected);
			}
			return s;
		}

		/// <summary>
		/// Execution d'une commande update.
		/// </summary>
		public string ExecuteUpdateSQL(ref int i_rows_affected)
		{
			string s;
			
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				s = ws.ExecuteUpdateSQL(ref i_rows_affected);
			}
			else
			{
				s = conn.ExecuteUpdateSQL(ref i_rows_affected);
			}
			return s;
		}

		/// <summary>
		/// Execution d'une commande delete.
		/// </summary>
		public string ExecuteDeleteSQL(ref int i_rows_affected)
		{
			string s;
			
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				s = ws.ExecuteDeleteSQL(ref i_rows_affected);
			}
			else
			{
				s = conn.ExecuteDeleteSQL(ref i_rows_affected);
			}
			return s;
		}
		
		/// <summary>
		/// On the web path, the parent DataSet of dt and the table name are sent, not dt itself. ds
		/// is null if dt has no DataSet, and dt is not reassigned afterwards.
		/// </summary>
		public string DeleteFromTable(ref System.Data.DataTable dt)
		{
			string s;
			if(s_providertype == "WebService")
			{
				System.Data.DataSet ds;
				ds = dt.DataSet;
				ws.CookieContainer = jtcookie;
				s = ws.DeleteFromTable(ref ds, dt.TableName);
			}
			else
			{
				s = conn.DeleteFromTable(ref dt);
			}
			return s;
		}

		public string InsertIntoTable(ref System.Data.DataTable dt)
		{
			string s;

			if(s_providertype == "WebService")
			{
				System.Data.DataSet ds;
				ds = dt.DataSet;
				ws.CookieContainer = jtcookie;
				s = ws.InsertIntoTable(ref ds, dt.TableName);
			}
			else
			{
				s = conn.InsertIntoTable(ref dt);
			}
			return s;
		}

		public string UpdateTable(ref System.Data.DataTable dt)
		{
			string s;
			
			if(s_providertype == "WebService")
			{
				System.Data.DataSet ds;
				ds = dt.DataSet;
				ws.CookieContainer = jtcookie;
				s = ws.UpdateTable(ref ds, dt.TableName);
			}
			else
			{
				s = conn.UpdateTable(ref dt);
			}
			return s;
		}

		/// <summary>
		/// Fournit un dataset de 1 table à partir d'une Select command.
		/// </summary>
		public string GetDataSetForSelectCommand(ref System.Data.DataSet ds, string sTabname)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				return ws.GetDataSetForSelectCommand(ref ds, sTabname);				
			}
			else
			{
				return conn.GetDataSetForSelectCommand(ref ds, sTabname);
			}
		}
		
		/// <summary>
		/// Only the direct path records sSQL in lastquery, so LastQuery does not reflect
		/// web-service queries.
		/// </summary>
		public string GetDataSet(ref System.Data.DataSet ds, string sTabname, string sSQL)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				return ws.GetDataSet(ref ds, sTabname, sSQL);
			}
			else
			{
				lastquery = sSQL;
				return conn.GetDataSet(ref ds, sTabname, sSQL);
			}
		}

		/// <summary>
		/// On the web path, dt must belong to a DataSet; otherwise "Error" is returned and the
		/// service is not called.
		/// </summary>
		public string GetDataTable(ref DataTable dt, string sSQL)
		{
			if(s_providertype == "WebService")
			{
				string s;
				System.Data.DataSet ds;
				
				ds = dt.DataSet;
				ws.CookieContainer = jtcookie;
				if(ds != null)
				{
					s = ws.GetDataTable(ref ds, dt.TableName, sSQL);
					// After the call, dt is replaced by the table with the same name in the
					// returned DataSet. If that table is absent, dt keeps its old reference.
					if(ds != null && ds.Tables.Contains(dt.TableName))
					{
						dt = ds.Tables[dt.TableName];
					}
				}
				else
				{
					s = "Error";
				}
				return s;
			}
			else
			{
				return conn.GetDataTable(ref dt, sSQL);
			}
		}
		
		public string GetText(string sSQL, ref string sDBtext)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				return ws.GetText(sSQL, ref sDBtext);
			}
			else
			{
				return conn.GetText(sSQL, ref sDBtext);
			}
		}
		
		
		public string GetDate(string sSQL, ref string sDBtext)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				return ws.GetDate(sSQL, ref sDBtext);
			}
			else
			{
				return conn.GetDate(sSQL, ref sDBtext);
			}		
		}

		public string GetInteger(string sSQL, ref int iDBnumber)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				return ws.GetInteger(sSQL, ref iDBnumber);
			}
			else
			{
				return conn.GetInteger(sSQL, ref iDBnumber);
			}		
		}
		
		/// <summary>
		/// Allocation d'un ID unique pour l'objet
		/// </summary>
		public string NextObjectId(ref int newobjectid)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				return ws.NextObjectId(ref newobjectid); 
			}
			else
			{
				return conn.NextObjectId(ref newobjectid);
			}
		}

		/// <summary>
		/// Allocation d'un ID unique pour l'objet à partir d'une séquence.
		/// </summary>
		public string NextSequenceId(ref int newobjectid, string s_seqname)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				return ws.NextSequenceId(ref newobjectid, s_seqname);
			}
			else
			{
				return conn.NextSequenceId(ref newobjectid, s_seqname);
			}
		}
		
		public string ReadClob(string sSQL, ref String s_text)
		{
  			if(s_providertype == "WebService")
			{
  				ws.CookieContainer = jtcookie;
				return ws.ReadClob(sSQL, ref s_text);
			}
			else
			{
				return conn.ReadClob(sSQL, ref s_text);
			}
		}

		/// <summary>
		/// Both paths replace ms with a new stream, so any stream the caller passes in is not used.
		/// </summary>
		public string ReadBlob(string sSQL, ref System.IO.MemoryStream ms)
		{
			if(s_providertype == "WebService")
			{
				string s;
				byte[] blobdata;
				System.IO.MemoryStream blobstream;
				blobdata = null;
				ws.CookieContainer = jtcookie;
				// The service returns the data as a byte array, which is wrapped in a MemoryStream
				// over that array.
				s = ws.ReadBlob(sSQL, ref blobdata);

				blobstream = new System.IO.MemoryStream(blobdata);
				ms = blobstream;

				return s;
			}
			else
			{
				ms = new System.IO.MemoryStream();
				// The direct back end writes the blob through this writer into the new
				// MemoryStream.
				System.IO.BinaryWriter writer = new System.IO.BinaryWriter(ms);

				return conn.ReadBlob(sSQL, ref writer);
			}
		}

		
		/// <summary>
		/// s_path is opened with FileMode.Create on both paths, so an existing file is truncated.
		/// </summary>
		public string WriteBLOBToFile(string sSQL, ref string s_path)
		{
			if(s_providertype == "WebService")
			{
				string s;

				// On the web path the result is "OK" unless an exception occurs, in which case it
				// is the exception message. The status string from ws.ReadBlob is not used.
				s="OK";

				try
				{
					byte[] blobdata;
					blobdata = null;
					ws.CookieContainer = jtcookie;
					ws.ReadBlob(sSQL, ref blobdata);
	
					System.IO.MemoryStream blobstream;
					blobstream = new System.IO.MemoryStream(blobdata);
	
					using(System.IO.FileStream fs = System.IO.File.Open(s_path, System.IO.FileMode.Create, System.IO.FileAccess.Write))
					{ 
						blobstream.WriteTo(fs);
					}
				}
				catch(System.Exception e)
				{
					s = e.Message;
				}
				return s;
			}
			else
			{
				System.IO.FileStream fileStream;
				string s;
				
				// On the direct path the result is the status from conn.ReadBlob. The writer and
				// the file stream are closed after it returns.
				fileStream = new System.IO.FileStream(s_path, System.IO.FileMode.Create, System.IO.FileAccess.Write);
				System.IO.BinaryWriter writer = new System.IO.BinaryWriter(fileStream);
				
				s = conn.ReadBlob(sSQL, ref writer);
				
				writer.Close();
				fileStream.Close();
				return s;
			}
		}

		/// <summary>
		/// Fermeture de la connection à la oracle db.
		/// </summary>
		public void CloseDB()
		{
			// The web path logs out of the service session; the direct path closes the
			// cPelmeVexection.
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				ws.LogOut();
			}
			else
			{
				conn.CloseJTConnection();
			}
		}


		/// <summary>
		/// The SQL text is passed to the back end and its returned text is passed back unchanged.
		/// </summary>
		public string TranslateSQL(string s_sql)
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				return ws.TranslateSQL(s_sql);
			}
			else
			{
				return conn.TranslateSQL(s_sql);
			}
		}	
		
		/// <summary>
		/// Disposes only the back end that was built; the cookie container is reassigned first, as
		/// in every web call.
		/// </summary>
		public void Dispose()
		{
			if(s_providertype == "WebService")
			{
				ws.CookieContainer = jtcookie;
				ws.Dispose();
			}
			else
			{
				conn.Dispose();
			}
		}
		
		/// <summary>
		/// Builds the query by plain concatenation, so sSort must carry its own leading space.
		/// Example: sSelect "select a from t", sWhere "x=1", sSort " order by a" gives "select a
		/// from t where x=1 order by a". An empty sWhere gives "select a from t order by a".
		/// </summary>
		public string GetConfigDataSet(ref System.Data.DataSet ds, string sTabname, string sSourceTable, string sSelect, string sWhere, string sSort, string sConfigType)
		{
			// sSourceTable, sConfigType non utilisé.
			
			string s;
			string sSql;
			
			s = "OK";

			try
			{
				sSql = "";
				if(sWhere.Length > 0)
				{
					sSql = sSelect + " where " + sWhere + sSort;
				}
				else
				{
					sSql = sSelect + sSort;
				}
			
				// Goes through GetDataSet, so the direct path also updates LastQuery with the
				// composed SQL.
				s = GetDataSet(ref ds, sTabname, sSql); 
			}
			catch (JTDBConn.cDBException e)
			{
				// cDBException is caught before the general case so its JTMessage is returned
				// instead of Message. Other exceptions, such as a null sWhere, return e.Message.
				s = e.JTMessage;
			}
			catch (System.Exception e)
			{
				s = e.Message;
			}
			return s;
		}
		
		/// <summary>
		/// Takes the values exposed by IsOSUser, DBJTUser, DBDB, DBPass, DBProviderType and
		/// DBProvider. A true flag uses the OS-user constructor, which may fall back to default
		/// credentials again. In both branches the web-service user, password and URL passed on are
		/// empty strings.
		/// </summary>
		public static PelmeVex.cDBConn CloneCurrentConnection(bool b_isosuser, string s_usr, string s_db, string s_pwd, string s_prt, string s_pr)
		{
			// User du serveur d'application....
			if(b_isosuser)
			{
				return new cDBConn(s_db, s_prt, s_pr);
			}
			else
			{
				return new cDBConn(s_usr, s_db, s_pwd, s_prt, s_pr);
			}		
		}
	}
}
