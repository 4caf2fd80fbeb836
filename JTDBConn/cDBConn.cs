/*
 * Gives the application one connection object that runs database work either through a web-service
 * proxy, when the provider type is "WebService", or through a local cJTDBConnection for any other
 * type. The constructors take the provider and provider type from the arguments, then from the
 * application settings, then from built-in defaults, and create only the backend they need. Each
 * later method tests s_providertype again and forwards its arguments to that backend. On the
 * web-service path, every call first reattaches the instance's own cookie container, which keeps
 * the server session opened by LoginToDB. Implicit conversions pair each instance with a
 * DatabaseHandler that uses the same login.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Net;
using System.IO;
using System.Net.Security;
using System.ServiceModel;

namespace JTDBConn
{
    #region cDBConn
    /// <summary>
    /// Database class object for the ICEBERG application
    /// </summary>
    /// 
    /// DBConn -> DBSession -> DBAction (cDBConn delegates its functionality to cJTDBConnection )
    public class cDBConn : IJTDBConn
    {

        /// <summary>
        /// Default settings instance. It supplies the provider fallbacks and, for the OS-user
        /// constructor, the DefaultUser and DefaultPwd login.
        /// </summary>
        JTDBConn.Properties.Settings appsettings = JTDBConn.Properties.Settings.Default;
        /// <summary>
        /// Local backend. It is created only when the provider type is not "WebService" and, in the
        /// OS-user constructor, not "WCF".
        /// </summary>
        cJTDBConnection conn;
        /// <summary>
        /// Web-service proxy, created only for the "WebService" provider type, so ws and conn are
        /// never both set on one instance.
        /// </summary>
        cDBWebService.WSJTDBConn ws;
        /// <summary>
        /// Per-instance cookie store. It is handed to the proxy at login and before each call, so
        /// every request shares one server session.
        /// </summary>
        CookieContainer jtcookie;
        string s_providertype;
        string s_provider;
        /// <summary>
        /// Status returned by LoginToDB. DBStatus reports it instead of calling the service when it
        /// is not "OK".
        /// </summary>
        string s_ws_status;
        string s_user;
        string s_pass;
        string s_db;
        /// <summary>
        /// True only when the OS-user constructor opened a local connection without credentials and
        /// without falling back to the default login.
        /// </summary>
        bool b_osuser;
        /// <summary>
        /// Last SQL passed to GetDataSet on the local path; it stays "" on the web-service path.
        /// </summary>
        public string LastQuery { get { return lastquery; } }
        public bool IsOSUser { get { return b_osuser; } }
        public string DBJTUser { get { return s_user; } }
        public string DBDB { get { return s_db; } }
        public string DBPass { get { return s_pass; } }
        public string DBProviderType { get { return s_providertype; } }
        public string DBProvider { get { return s_provider; } }

        /// <summary>
        /// Contructor for cDBConn
        /// </summary>
        /// <param name="jtuser">database user
        /// <param name="jtdb">database name
        /// <param name="jtpassword">database user password
        /// <param name="dbprovidertype">database driver type, eg : OLEDB
        /// <param name="dbprovider">database driver</param>
        ///
        
        public cDBConn(
            string jtuser,
            string jtdb,
            string jtpassword,
            string dbprovidertype,
            string dbprovider)
            : this(jtuser, jtdb, jtpassword, dbprovidertype, dbprovider, "", "", "")
        { 
        }

        string lastquery = "";
        #region Constructor  Connnect
        /// <summary>
        /// Connects with an explicit login. Provider and provider type each fall back from the
        /// argument to the settings value to a built-in default when null or empty; for example,
        /// dbprovidertype "" with an empty DBProviderType setting becomes "OLEDB". The three
        /// web-service arguments are read only when the resolved type is "WebService".
        /// </summary>
        public cDBConn(
            string jtuser,
            string jtdb,
            string jtpassword,
            string dbprovidertype,
            string dbprovider,
            string s_wsuser,
            string s_wspwd,
            string s_wsurl)
        {
            s_provider = dbprovider;
            s_providertype = dbprovidertype;
            s_user = jtuser;
            s_pass = jtpassword;
            s_db = jtdb;
            if (s_provider == null || s_provider.Length == 0)
            {
                s_provider = appsettings.DBProvider;
                if (s_provider == null || s_provider.Length == 0)
                {
                    s_provider = "OraOLEDB.Oracle.1";
                }
            }
            if (s_providertype == null || s_providertype.Length == 0)
            {
                s_providertype = appsettings.DBProviderType;
                if (s_providertype == null || s_providertype.Length == 0)
                {
                    s_providertype = "OLEDB";
                }
            }
            // Exact, case-sensitive match: "webservice" would take the local branch and be handed
            // to cJTDBConnection as a provider type.
            if (s_providertype == "WebService")
            {
                // This callback is a process-wide static, so from here on it also governs every
                // other HTTPS request made through ServicePointManager in the application domain.
                ServicePointManager.ServerCertificateValidationCallback
                        = new RemoteCertificateValidationCallback(MyCertificateValidation.IgnoreCertificateErrorHandler);
                NetworkCredential myNetWorkCredential = new NetworkCredential(s_wsuser, s_wspwd);
                ws = new JTDBConn.cDBWebService.WSJTDBConn();
                ws.Url = s_wsurl;
                ws.Credentials = myNetWorkCredential; // The service system.Credentials for authentication
                // A new instance has no container yet at this point, so each cDBConn gets its own
                // cookies and therefore its own server session.
                if (jtcookie == null)
                {
                    jtcookie = new System.Net.CookieContainer();
                }
                ws.CookieContainer = jtcookie;
                // A failed login does not stop construction here; the status is kept in
                // s_ws_status and surfaces through DBStatus.
                ws.LoginToDB(jtuser, jtpassword, jtdb, out s_ws_status);
            }
            else
            {
                conn = new cJTDBConnection(jtuser, jtdb, jtpassword, s_providertype, s_provider);
                // Gives the backend a reference back to this wrapper.
                conn.ConnObject = this;
            }
        }
        #endregion


        /// <summary>
        /// Contructor for cDBConn
        /// </summary>
        /// <param name="jtdb">database name
        /// <param name="dbprovidertype">database driver type, eg : OLEDB
        /// <param name="dbprovider">database driver to create connection as default JT user declared in web.config for webservice and oracle oledb driver for direct connection
        /// <returns>void
        public cDBConn(
            string jtdb,
            string dbprovidertype,
            string dbprovider
            )
            : this(jtdb, dbprovidertype, dbprovider, "", "", "")
        {
        }

        #region Constructor  Connnect
         /// <summary>
         /// Connects without a login name, as the operating-system user; provider defaults work as
         /// in the credential constructor. On the web-service path the service gets an empty user
         /// and password and b_osuser stays false, so s_user and s_pass remain null and IsOSUser
         /// reports false.
         /// </summary>
         public cDBConn(
            string jtdb,
            string dbprovidertype,
            string dbprovider,
            string s_wsuser,
            string s_wspwd,
            string s_wsurl)
        {
            s_provider = dbprovider;
            s_providertype = dbprovidertype;
            s_db = jtdb;
            if (s_provider == null || s_provider.Length == 0)
            {
                s_provider = appsettings.DBProvider;
                if (s_provider == null || s_provider.Length == 0)
                {
                    s_provider = "OraOLEDB.Oracle.1";
                }
            }
            if (s_providertype == null || s_providertype.Length == 0)
            {
                s_providertype = appsettings.DBProviderType;
                if (s_providertype == null || s_providertype.Length == 0)
                {
                    s_providertype = "OLEDB";
                }
            }
            if (s_providertype == "WebService")
            {
                ServicePointManager.ServerCertificateValidationCallback
                        = new RemoteCertificateValidationCallback(MyCertificateValidation.IgnoreCertificateErrorHandler);
                NetworkCredential myNetWorkCredential = new NetworkCredential(s_wsuser, s_wspwd);
                ws = new JTDBConn.cDBWebService.WSJTDBConn();
                ws.Url = s_wsurl;
                ws.Credentials = myNetWorkCredential; // The service system.Credentials for authentication
                if (jtcookie == null)
                {
                    jtcookie = new System.Net.CookieContainer();
                }
                ws.CookieContainer = jtcookie;
                ws.LoginToDB("", "", jtdb, out s_ws_status);
            }
            else
            {
                // For "WCF" the constructor stops here, with neither ws nor conn created and
                // b_osuser left false.
                if (s_providertype == "WCF") return;
                conn = new cJTDBConnection(jtdb, s_providertype, s_provider);
                // Any status other than "OK" from the credential-free attempt switches to the
                // DefaultUser and DefaultPwd login from settings. That second attempt is not
                // checked again here.
                if (conn.DBStatus() != "OK")
                {
                    // The fields keep the fallback login, so DBJTUser and DBPass give it back.
                    s_user = appsettings.DefaultUser;
                    s_pass = appsettings.DefaultPwd;
                    conn = null;
                    conn = new cJTDBConnection(s_user, jtdb, s_pass, s_providertype, s_provider);
                }
                else
                { // OS user
                    // Only this branch sets b_osuser. The conversion operators and
                    // CloneCurrentConnection read it to pick the credential-free constructor
                    // again.
                    b_osuser = true;
                }
                // Set after either attempt, so on the local path ConnObject refers to this
                // instance whichever login succeeded.
                conn.ConnObject = this;
            }
        }
        #endregion


        /// <summary>
        /// Contructor for cDBConn
        /// </summary>
        /// <param name="jtdb">database name
        /// <returns>void
        /// </summary>
        public cDBConn(
            string jtdb
            )
            : this(jtdb, "OLEDB", "OraOLEDB.Oracle.1")
        {
        }

        // The program's newer classes hold a DatabaseHandler where the SeldaNex and WELDEBEX classes
        // that they create take a cDBConn, and the other way round: each side gets a connection of
        // the same login to the same database, one for each instance, and the pair converts back
        // to the instance it was made for.
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<CommonLibraries.DatabaseManager.DatabaseHandler, cDBConn> handlerconns =
            new System.Runtime.CompilerServices.ConditionalWeakTable<CommonLibraries.DatabaseManager.DatabaseHandler, cDBConn>();
        /// <summary>
        /// ConditionalWeakTable holds its keys weakly, so an entry lasts only as long as its key
        /// object. The two tables hold mirror entries for each pair.
        /// </summary>
        static readonly System.Runtime.CompilerServices.ConditionalWeakTable<cDBConn, CommonLibraries.DatabaseManager.DatabaseHandler> connhandlers =
            new System.Runtime.CompilerServices.ConditionalWeakTable<cDBConn, CommonLibraries.DatabaseManager.DatabaseHandler>();

        /// <summary>
        /// GetValue runs the factory only for a handler not seen before; later conversions of the
        /// same handler return the cached cDBConn. Because the factory runs a constructor, the
        /// first conversion opens a connection or performs a web-service login. Null converts to
        /// null.
        /// </summary>
        public static implicit operator cDBConn(CommonLibraries.DatabaseManager.DatabaseHandler handler)
        {
            if (handler == null)
                return null;
            return handlerconns.GetValue(handler, h =>
            {
                // IsOSUser selects the credential-free constructor, which may itself fall back to
                // the default login.
                cDBConn pair = h.IsOSUser
                    ? new cDBConn(h.DatabaseName, h.ProviderType, h.Provider)
                    : new cDBConn(h.DatabaseUser, h.DatabaseName, h.Password, h.ProviderType, h.Provider);
                // The reverse entry makes a conversion of pair back to a handler return h instead
                // of building a second handler.
                connhandlers.Add(pair, h);
                return pair;
            });
        }

        /// <summary>
        /// Mirror of the operator above: the first conversion of an instance builds a handler, and
        /// every later conversion returns that same handler.
        /// </summary>
        public static implicit operator CommonLibraries.DatabaseManager.DatabaseHandler(cDBConn conn)
        {
            if (conn == null)
                return null;
            return connhandlers.GetValue(conn, c =>
            {
                // An instance that fell back to the default login has IsOSUser false, so its
                // handler is built from DBJTUser and DBPass, which then hold the default login.
                CommonLibraries.DatabaseManager.DatabaseHandler pair = c.IsOSUser
                    ? new CommonLibraries.DatabaseManager.DatabaseHandler(c.DBDB, c.DBProviderType, c.DBProvider)
                    : new CommonLibraries.DatabaseManager.DatabaseHandler(c.DBJTUser, c.DBDB, c.DBPass, c.DBProviderType, c.DBProvider);
                handlerconns.Add(pair, c);
                return pair;
            });
        }

        public void NewParameterValue(string s_cmdtype, string s_name, string s_type, int i_size, object s_value)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                // Every web-service branch in this class sets the cookie container before its
                // call, so the request carries the session cookie from LoginToDB.
                ws.CookieContainer = jtcookie;
                ws.NewParameterValue(s_cmdtype, s_name, s_type, i_size, s_value);
            }
            else
            {
                conn.NewParameterValue(s_cmdtype, s_name, s_type, i_size, s_value);
            }
        }

        public void NewParameterValueStoredProc(string s_cmdtype, string s_name, string s_type, int i_size, object s_value,
            string s_direction)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                ws.NewParameterValueStoredProc(s_cmdtype, s_name, s_type, i_size, s_value,
           s_direction);
            }
            else
            {
                conn.NewParameterValueStoredProc(s_cmdtype, s_name, s_type, i_size, s_value,
                s_direction);
            }
        }

        public object GetOutParameter(string s_name)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                return ws.GetOutParameter(s_name);
            }
            else
            {
                return conn.GetOutParameter(s_name);
            }
        }

        public void NewParameterNew(string s_cmdtype, string s_name, string s_type, int i_size)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                ws.NewParameterNew(s_cmdtype, s_name, s_type, i_size);
            }
            else
            {
                conn.NewParameterNew(s_cmdtype, s_name, s_type, i_size);
            }
        }
        public void NewParameterOld(string s_cmdtype, string s_name, string s_type, int i_size)
        {
            // wsclient
            if (s_providertype == "WebService")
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
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                ws.NewParameter(s_cmdtype, s_name, s_type, i_size);
            }
            else
            {
                conn.NewParameter(s_cmdtype, s_name, s_type, i_size);
            }
        }
        public void NewUpdateCommand(string s_sql)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                ws.NewUpdateCommand(s_sql);
            }
            else
            {
                conn.NewUpdateCommand(s_sql);
            }
        }
        public void NewInsertCommand(string s_sql)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                ws.NewInsertCommand(s_sql);
            }
            else
            {
                conn.NewInsertCommand(s_sql);
            }
        }
        public void NewNonQueryCommand(string s_sql)
        {
            // wsclient
            if (s_providertype == "WebService")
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
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                ws.NewStoredProcedureCommand(s_sql);
            }
            else
            {
                conn.NewStoredProcedureCommand(s_sql);
            }
        }
        public void NewDeleteCommand(string s_sql)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                ws.NewDeleteCommand(s_sql);
            }
            else
            {
                conn.NewDeleteCommand(s_sql);
            }
        }
        public void NewSelectCommand(string s_sql)
        {
            // wsclient
            if (s_providertype == "WebService")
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
        /// Returns the backend's status string. Any transaction is held by the backend, or by the
        /// server session tied to jtcookie, never by this class.
        /// </summary>
        public string BeginTransaction()
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                return ws.BeginTransaction();
            }
            else
            {
                return conn.BeginTransaction();
            }
        }
        public string Commit()
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                return ws.Commit();
            }
            else
            {
                return conn.Commit();
            }
        }
        /// <summary>
        /// The answer comes entirely from the backend; this class keeps no transaction state of its
        /// own.
        /// </summary>
        public bool NeedsCommit()
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                return ws.NeedsCommit();
            }
            else
            {
                return conn.NeedsCommit();
            }
        }
        public string Cancel()
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                return ws.Cancel();
            }
            else
            {
                return conn.Cancel();
            }
        }
        public string Rollback()
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                return ws.Rollback();
            }
            else
            {
                return conn.Rollback();
            }
        }
        /// <summary>
        /// On the web-service path, a failed login returns the stored login status without
        /// contacting the service; after a successful login the service reports the current status.
        /// </summary>
        public string DBStatus()
        {
            if (s_providertype == "WebService")
            {
                if (s_ws_status == "OK")
                {
                    ws.CookieContainer = jtcookie;
                    return ws.DBStatus();
                }
                else
                {
                    return s_ws_status;
                }
            }
            else
            {
                return conn.DBStatus();
            }
        }
        /// <summary>
        /// i_rows_affected is passed by reference to the backend, which supplies the row count; the
        /// returned string is the backend's status, which this class compares against "OK"
        /// elsewhere.
        /// </summary>
        public string ExecuteInsertSQL(ref int i_rows_affected)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                return ws.ExecuteInsertSQL(ref i_rows_affected);
            }
            else
            {
                return conn.ExecuteInsertSQL(ref i_rows_affected);
            }
        }
        public string ExecuteNonQuerySQL(ref int i_rows_affected)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                return ws.ExecuteNonQuerySQL(ref i_rows_affected);
            }
            else
            {
                return conn.ExecuteNonQuerySQL(ref i_rows_affected);
            }
        }
        public string ExecuteStoredProcedureSQL(ref int i_rows_affected)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                return ws.ExecuteStoredProcedureSQL(ref i_rows_affected);
            }
            else
            {
                return conn.ExecuteStoredProcedureSQL(ref i_rows_affected);
            }
        }

        public string ExecuteUpdateSQL(ref int i_rows_affected)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                return ws.ExecuteUpdateSQL(ref i_rows_affected);
            }
            else
            {
                return conn.ExecuteUpdateSQL(ref i_rows_affected);
            }
        }
        public string ExecuteDeleteSQL(ref int i_rows_affected)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                return ws.ExecuteDeleteSQL(ref i_rows_affected);
            }
            else
            {
                return conn.ExecuteDeleteSQL(ref i_rows_affected);
            }
        }
        /// <summary>
        /// The web-service branch sends the whole DataSet that contains dt, plus dt's name, rather
        /// than the table alone; a table outside any DataSet gives a null ds. Only the local branch
        /// can replace dt through the ref.
        /// </summary>
        public string DeleteFromTable(ref System.Data.DataTable dt)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                DataSet ds = dt.DataSet;
                ws.CookieContainer = jtcookie;
                return ws.DeleteFromTable(ref ds, dt.TableName);
            }
            else
            {
                return conn.DeleteFromTable(ref dt);
            }
        }
        /// <summary>
        /// Same DataSet-and-name transfer as DeleteFromTable on the web-service path.
        /// </summary>
        public string InsertIntoTable(ref System.Data.DataTable dt)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                DataSet ds = dt.DataSet;
                ws.CookieContainer = jtcookie;
                return ws.InsertIntoTable(ref ds, dt.TableName);
            }
            else
            {
                return conn.InsertIntoTable(ref dt);
            }
        }
        /// <summary>
        /// Same DataSet-and-name transfer as DeleteFromTable on the web-service path.
        /// </summary>
        public string UpdateTable(ref System.Data.DataTable dt)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                DataSet ds = dt.DataSet;
                ws.CookieContainer = jtcookie;
                return ws.UpdateTable(ref ds, dt.TableName);
            }
            else
            {
                return conn.UpdateTable(ref dt);
            }
        }
        public string GetDataSetForSelectCommand(ref DataSet ds, string sTabname)
        {
            // wsclient
            if (s_providertype == "WebService")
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
        /// Only the local branch records sSQL in lastquery, and it does so before the query runs,
        /// so LastQuery holds the SQL even when the query fails.
        /// </summary>
        public string GetDataSet(ref DataSet ds, string sTabname, string sSQL)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                return ws.GetDataSet(ref ds, sTabname, sSQL);
            }
            else
            {
                this.lastquery = sSQL;
                return conn.GetDataSet(ref ds, sTabname, sSQL);
            }
        }
        /// <summary>
        /// On the web-service path dt must belong to a DataSet; otherwise "Error" is returned
        /// without contacting the service. After the call, dt is replaced by the table of the same
        /// name in the returned DataSet when one exists, so the caller may end up with a different
        /// DataTable object.
        /// </summary>
        public string GetDataTable(ref DataTable dt, string sSQL )
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                DataSet ds = dt.DataSet;
                ws.CookieContainer = jtcookie;
                if (ds != null)
                {
                    string s = ws.GetDataTable(ref ds, dt.TableName, sSQL);
                    if (ds != null && ds.Tables.Contains(dt.TableName))
                    {
                        dt = ds.Tables[dt.TableName];
                    }
                    return s;
                }
                else
                {
                    return "Error";
                }
            }
            else
            {
                return conn.GetDataTable(ref dt, sSQL);
            }
        }
        /// <summary>
        /// The text value comes back through sDBtext; the return value is the status.
        /// </summary>
        public string GetText(string sSQL, ref string sDBtext)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                return ws.GetText(sSQL, ref sDBtext);
            }
            else
            {
                return conn.GetText(sSQL, ref sDBtext);
            }
        }
        /// <summary>
        /// As with GetText, the date comes back through the ref string, not as a DateTime.
        /// </summary>
        public string GetDate(string sSQL, ref string sDBtext)
        {
            // wsclient
            if (s_providertype == "WebService")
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
            // wsclient
            if (s_providertype == "WebService")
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
        /// The new identifier is written into newobjectid; the returned string is the status.
        /// </summary>
        public string NextObjectId(ref int newobjectid)
        {
            // wsclient
            if (s_providertype == "WebService")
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
        /// Same pattern as NextObjectId, with the sequence named by s_seqname.
        /// </summary>
        public string NextSequenceId(ref int newobjectid, string s_seqname)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                return ws.NextSequenceId(ref newobjectid, s_seqname);
            }
            else
            {
                return conn.NextSequenceId(ref newobjectid, s_seqname);
            }
        }

        public string ReadClob(string sSQL, ref string s_text)
        {
            // wsclient
            if (s_providertype == "WebService")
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
        /// Both branches replace the caller's ms with a new stream; a stream passed in is neither
        /// used nor closed. On the web-service path the new stream wraps the returned byte array;
        /// on the local path the backend writes into an empty MemoryStream through a BinaryWriter.
        /// </summary>
        public string ReadBlob(string sSQL, ref MemoryStream ms)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                byte[] s_bytes = null;
                ws.CookieContainer = jtcookie;
                string s = ws.ReadBlob(sSQL, ref s_bytes);
                MemoryStream msobj = new MemoryStream(s_bytes);
                ms = msobj;
                return s;
            }
            else
            {
                ms = new MemoryStream();
                BinaryWriter writer = new BinaryWriter(ms);
                return conn.ReadBlob(sSQL, ref writer);
            }
        }


        /// <summary>
        /// Only the local backend can produce a reader; the web-service path throws instead of
        /// returning a status.
        /// </summary>
        public string GetDataReader(string SQL, ref System.Data.IDataReader dataReader)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                throw new System.NotImplementedException("GetDataReader for provdider WebService is not implemented");
            }
            return conn.GetDataReader(SQL, ref dataReader);
        }

        public string WriteBLOBToFile(string sSQL, ref string s_path)
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                // Returns "OK" unless the service reports another status or an exception occurs, in
                // which case that status or the exception message is returned. The file is created
                // or truncated before any bytes are written.
                string s = "OK";
                try
                {
                    byte[] s_bytes = null;
                    ws.CookieContainer = jtcookie;
                    string s_ = ws.ReadBlob(sSQL, ref s_bytes);
                    if (s_ != "OK")
                    {
                        return s_;
                    }
                    // A null byte array with an "OK" status makes the MemoryStream constructor
                    // throw, and the catch turns that into the returned message.
                    MemoryStream s_ms = new MemoryStream(s_bytes);
                    using (Stream fstream = File.Open(s_path, FileMode.Create, FileAccess.Write))
                    {
                        s_ms.WriteTo(fstream);
                    }
                }
                catch (System.Exception ex)
                {
                    s = ex.Message;
                }

                return s;
            }
            else // this is non-WS implementation
            {
                // Unlike the web-service branch, exceptions here are not caught and reach the
                // caller; the file is created or truncated before the backend writes to it.
                Stream strm = new FileStream(s_path, FileMode.Create, FileAccess.Write);
                BinaryWriter writer = new BinaryWriter(strm);

                string s = conn.ReadBlob(sSQL, ref writer);
                writer.Close();
                strm.Close();
                return s;
            }


        }
        /// <summary>
        /// Ends the session with a web-service logout or by closing the local connection. The
        /// instance keeps its backend object afterwards.
        /// </summary>
        public void CloseDB()
        {
            // wsclient
            if (s_providertype == "WebService")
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
        /// Returns the SQL as rewritten by the backend; this class does not alter s_sql itself.
        /// </summary>
        public string TranslateSQL(string s_sql)
        {
            // wsclient
            if (s_providertype == "WebService")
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
        /// On the web-service path this method itself does not call LogOut, so CloseDB is the call
        /// that ends the server session. The local path skips disposal when conn is null, as after
        /// the "WCF" early return.
        /// </summary>
        public void Dispose()
        {
            // wsclient
            if (s_providertype == "WebService")
            {
                ws.CookieContainer = jtcookie;
                ws.Dispose();
            }
            else if (conn != null)
            {
                conn.Dispose();
            }
        }

        /// <summary>
        /// Builds the query from its parts and runs it through GetDataSet, so it uses the same
        /// backend and, on the local path, updates LastQuery. Errors come back as the status
        /// string: a cDBException gives its JTMessage, and anything else gives its Message,
        /// including the NullReferenceException from a null sWhere.
        /// </summary>
        public string GetConfigDataSet(ref DataSet ds, string sTabname, string sSourceTable,
            string sSelect, string sWhere, string sSort, string
 sConfigType)
        {

            string sSQL = "";
            string s_status = "OK";
            try
            {
                // For example, sSelect "select * from T", sWhere "A = 1" and sSort " order by B"
                // give "select * from T where A = 1 order by B"; sSort must carry its own leading
                // space, and an empty sWhere drops the where clause.
                if (sWhere.Length > 0)
                {
                    sSQL = sSelect + " where " + sWhere + sSort;
                }
                else
                {
                    sSQL = sSelect + sSort;
                }
                s_status = GetDataSet(ref ds, sTabname, sSQL);

            }
            catch (cDBException dbe)
            {
                s_status = dbe.JTMessage;
            }
            catch (System.Exception ex)
            {
                s_status = ex.Message;
            }
            return s_status;
        }

        /// <summary>
        /// Builds a new, separate connection from values such as IsOSUser, DBJTUser, DBDB, DBPass,
        /// DBProviderType and DBProvider. A true b_isosuser disregards s_usr and s_pwd and
        /// reconnects as the OS user, which may again fall back to the default login. No
        /// web-service arguments are passed, so both constructors use empty ones.
        /// </summary>
        public static cDBConn CloneCurrentConnection(bool b_isosuser, string s_usr, string s_db,
            string s_pwd, string s_prt, string s_pr)
        {

            if (b_isosuser)
            {
                return new cDBConn(s_db, s_prt, s_pr);
            }
            else
            {
                return new cDBConn(s_usr, s_db, s_pwd, s_prt, s_pr);
            }
        }
    }
    #endregion
}
