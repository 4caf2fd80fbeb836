/*
 * Wraps one DatabaseConnection and forwards query, command, parameter, transaction and blob calls
 * to it, passing the stored user, password, database name and provider on the calls that take
 * them. Construction first resolves the provider and provider type from the arguments, then from
 * application settings, then from fixed defaults. It then creates the connection either with
 * explicit credentials, or first without any and, if that fails, with the configured default user.
 * The handler keeps no command state of its own, so the order of building a command, adding
 * parameters and executing it is set by DatabaseConnection. Only GetDataSet records the query text
 * exposed by LastQuery.
 */
using System;
using System.Data;
using System.IO;

namespace CommonLibraries.DatabaseManager
{
    public class DatabaseHandler : IDisposable
    {
        /// <summary>
        /// Set to Settings.Default by SetConnectionValues, and the credential-less constructor
        /// reads the default user and password from it, so that method must run first.
        /// </summary>
        private Settings appSettings;
        private DatabaseConnection connection;

        private string providerType;
        private string provider;
        private string user;
        private string password;
        private string databaseName;
        /// <summary>
        /// True only when the credential-less constructor's first connection reports status "OK";
        /// user and password stay null in that case.
        /// </summary>
        private bool isOSUser;

        public string LastQuery { get {return lastQuery;}}
        public bool IsOSUser { get { return isOSUser; } }
        public string DatabaseUser { get { return user; } }
        public string DatabaseName { get { return databaseName; } }
        public string Password { get { return password; } }
        public string ProviderType { get { return providerType; } }
        public string Provider { get { return provider; } }
        /// <summary>
        /// Updated only by GetDataSet, and through it by GetConfigDataSet; other query methods
        /// leave it unchanged.
        /// </summary>
        private string lastQuery = "";

       /// <summary>
       /// Uses the given credentials directly: no fallback is tried if the connection reports a
       /// status other than "OK", and IsOSUser stays false.
       /// </summary>
       public DatabaseHandler(string currentUser,string database,string currentPassword, string currentProviderType, string currentProvider)
       {
           user = currentUser;
           password = currentPassword;
           // Must run before the connection is created because it fills providerType and provider,
           // which differ from the arguments when those are null or empty.
           SetConnectionValues(database, currentProviderType, currentProvider);



           connection = new DatabaseConnection(user, database, password, providerType, provider);
           // Gives the connection a back-reference to this handler.
           connection.DatabaseHandler = (this);
       }

       /// <summary>
       /// Tries a connection with no user or password first, and if its DatabaseStatus is anything
       /// but "OK", replaces it with one using DefaultUser and DefaultPwd from settings. The status
       /// of the fallback connection is not checked here, so callers should read DatabaseStatus
       /// afterwards.
       /// </summary>
       public DatabaseHandler(string database, string currentProviderType, string currentProvider)
       {
          
           SetConnectionValues(database, currentProviderType, currentProvider);


           connection = new DatabaseConnection(database, providerType, provider);

           if (connection.DatabaseStatus != "OK")
           {
               //Try it with the connection id and password
               string userId = appSettings.DefaultUser;
               string pwd = appSettings.DefaultPwd;
               user = userId;
               password = pwd;
               connection = null;
               connection = new DatabaseConnection(userId, database, pwd, providerType, provider);
           }
           else
               isOSUser = true;

           // Assigned after the possible replacement so the back-reference lands on the connection
           // actually kept.
           connection.DatabaseHandler = (this); 
           
           
       }

       /// <summary>
       /// Resolves provider and providerType each in three steps: the argument, then the matching
       /// settings value, then a hard-coded default, treating null and empty alike. For example, a
       /// null provider with an empty DBProvider setting ends as "OraOLEDB.Oracle.1", while a
       /// providerType of "OLEDB" given explicitly is kept as is.
       /// </summary>
       private void SetConnectionValues(string database,string currentProviderType,string currentProvider)
       {
           appSettings = Settings.Default;
           provider = currentProvider;
           providerType = currentProviderType;
           databaseName = database;

           if (provider == null || provider.Length == 0)
           {
               provider = appSettings.DBProvider;

               if (provider == null || provider.Length == 0)
                   provider = "OraOLEDB.Oracle.1";
           }

           if (providerType == null || providerType.Length == 0)
           {
               providerType = appSettings.DBProviderType;

               if (providerType == null || providerType.Length == 0)
                   providerType = "OLEDB";
           }
       }

       /// <summary>
       /// Parameter methods forward unchanged; commandType is passed through untouched and its
       /// meaning is decided by the connection.
       /// </summary>
       public void NewParameterValue(string commandType,string name, string type, int size, object value)
       {
           connection.NewParameterValue(commandType,name,type,size,value);
       }

       public void NewParameterValueStoredProc(string commandType, string name, string type, int size, object value, string direction)
       {
           connection.NewParameterValueStoredProc(commandType, name, type, size, value, direction);
       }
       public object GetOutParameter(string name)
       {
           return connection.GetOutParameter(name);
       }

       public void NewParameterNew(string commandType,string name, string type, int size)
       {
           connection.NewParameterNew(commandType, name, type, size);
       }

       public void NewParameterOld(string commandType,string name, string type, int size)
       {
           connection.NewParameterOld(commandType,name, type, size);
       }

       public void NewParameter(string commandType,string name, string type, int size)
       {
           connection.NewParameter(commandType,name, type, size);

       }

       /// <summary>
       /// Each command builder forwards the SQL together with the stored user, password, database
       /// name and provider, so a later ChangePassword affects only commands built after it.
       /// </summary>
       public void NewUpdateCommand(string sql)
       {
           connection.NewUpdateCommand(sql, user, password, databaseName, provider);
       }

       public void NewInsertCommand(string sql)
       {
           connection.NewInsertCommand(sql, user, password, databaseName, provider);
       }


       public void NewNonQueryCommand(string sql)
       {
           connection.NewNonQueryCommand(sql, user, password, databaseName, provider);
       }

       public void NewStoredProcedureCommand(string sql)
       {
           connection.NewStoredProcedureCommand(sql, user, password, databaseName, provider);
       }

       public void NewDeleteCommand(string sql)
       {
           connection.NewDeleteCommand(sql, user, password, databaseName, provider);
       }

       public void NewSelectCommand(string sql)
       {
           connection.NewSelectCommand(sql, user, password, databaseName, provider);
       }

       /// <summary>
       /// Starting a transaction also passes the stored credentials, while Commit, Rollback and
       /// Cancel forward with no arguments and return the connection's status text.
       /// </summary>
       public string BeginTransaction()
       {
           return connection.BeginTransaction(user, password, databaseName, provider);
       }
       public string Commit()
       {
           return connection.Commit();
       }

       public bool NeedsCommit()
       {
           return connection.NeedsCommit();
       }

        public String Cancel()
       {
           return connection.Cancel();
       }

       public String Rollback()
       {
           return connection.Rollback();
       }
       /// <summary>
       /// Reads the connection's current status; "OK" is the value the constructors treat as
       /// success.
       /// </summary>
       public String DatabaseStatus()
       {
           return connection.DatabaseStatus;
       }
       /// <summary>
       /// Each Execute method returns a status string and reports the affected row count through
       /// the ref argument, as filled in by the connection.
       /// </summary>
       public String ExecuteInsertSQL(ref int numberOfRowsAffected)
       {
          
           return connection.ExecuteInsertSQL(ref numberOfRowsAffected);
       }

       public String ExecuteNonQuerySQL(ref int numberOfRowsAffected)
       {

           return connection.ExecuteNonQuerySQL(ref numberOfRowsAffected);
       }
       public String ExecuteStoredProcedureSQL(ref int numberOfRowsAffected)
       {
          
           return connection.ExecuteStoredProcedureSQL(ref numberOfRowsAffected);
       }
       public String ExecuteUpdateSQL(ref int numberOfRowsAffected)
       {
           return connection.ExecuteUpdateSQL(ref numberOfRowsAffected);
       }

       public String ExecuteDeleteSQL(ref int numberOfRowsAffected)
       {
           return connection.ExecuteDeleteSQL(ref numberOfRowsAffected);
       }

       public String  DeleteFromTable(DataTable dataTable)
       {
           return connection.DeleteFromTable(dataTable);
       }
       public String InsertIntoTable(DataTable dataTable)
       {
           return connection.InsertIntoTable(dataTable);
       }

       public String  UpdateTable(DataTable dataTable)
       {
           return connection.UpdateTable(dataTable);
       }

       public String GetDataSetForSelectCommand(DataSet dataSet, string tableName)
       {

           return connection.GetDataSetForSelectCommand(dataSet, tableName, user, password, databaseName, provider);

       }
       public String GetDataSet(DataSet dataSet, string tableName, string sql)
       {
           // Recorded before the call, so LastQuery holds this SQL even if the query then fails or
           // throws.
           lastQuery = sql;
           return connection.GetDataSet( dataSet, tableName, sql, user, password, databaseName, provider);
           
       }

       public String GetDataTable(DataTable dataTable, string sql)
       {
          
           return connection.GetDataTable( dataTable, sql, user, password, databaseName, provider);
       }
       public String GetText(string sql, ref string text)
       {
         
           return connection.GetText(sql, ref text, user, password, databaseName, provider);
       }

       public String GetDate(string sql, ref String text)
       {
           return connection.GetDate(sql, ref text, user, password, databaseName, provider);
       }
       public String GetInteger(string sql, ref int number)
       {

           return connection.GetInteger(sql, ref number, user, password, databaseName, provider);
       }

        public String NextObjectId(ref int newObjectId)
       {
          
           return connection.NextObjectId( ref newObjectId, user, password, databaseName, provider);
       }
        public String NextSequenceId(ref int newObjectId, string sequenceName)
       {

           return connection.NextSequenceId(ref newObjectId,sequenceName,user, password, databaseName, provider);
       }

        /// <summary>
        /// Any stream the caller passed is replaced with a new MemoryStream, and the writer
        /// wrapping it is not closed, which leaves the stream open for the caller to read.
        /// </summary>
        public String ReadBlob(string sql, ref  MemoryStream memoryStream)
       {
          
           memoryStream = new MemoryStream();
           BinaryWriter bw = new BinaryWriter(memoryStream);
           return connection.ReadBlob(sql, ref bw, user, password, databaseName, provider);
       }

        public String WriteBLOBToFile(string sql,ref string path)
       {
          
           // FileMode.Create makes a new file at path, or truncates an existing one, before the
           // blob is read.
           FileStream fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
           BinaryWriter bw = new BinaryWriter(fileStream);
           string commandResult = connection.ReadBlob(sql, ref bw, user, password, databaseName, provider);
           // Closing the writer before the stream flushes its buffered bytes into the file.
           bw.Close();
           fileStream.Close();
           return commandResult;
       }

        public void CloseDatabaseConnection()
       {
           connection.CloseConnection();
       }

        public String TranslateSQL(string sql)
       {
           return connection.TranslateSQL(sql);
       }

        /// <summary>
        /// Disposes only the wrapped connection, the one disposable object the handler holds.
        /// </summary>
        public void Dispose()
       {
           connection.Dispose();
       }

        /// <summary>
        /// Builds the SQL as select, then " where " plus the filter when the filter is non-empty,
        /// then sort with no separator, so sort must start with its own space. For example, select
        /// "select * from T", where "A = 1" and sort " order by A" give "select * from T where A =
        /// 1 order by A". Errors come back as the return string: a DatabaseException yields its
        /// DatabaseMessage and any other exception yields its Message, including the one raised by
        /// a null where.
        /// </summary>
        public String GetConfigDataSet(DataSet dataSet, string tableName, string select, string where, string sort)
       {
           //Create the query statement
           string sql = "";
           string returnMessage = "OK";
           try
           {
               if (where.Length > 0)
                   sql = select + " where " + where + sort;
               else
                   sql = select + sort;

               //Execute the statement
               returnMessage = GetDataSet(dataSet, tableName, sql);
           }
           catch (DatabaseException dbException)
           {
               returnMessage = dbException.DatabaseMessage;
           }
           catch (Exception exception)
           {
               returnMessage = exception.Message;
           }
           return returnMessage;
       }

        /// <summary>
        /// Picks the credential-less constructor when isOSUser is true and ignores user and
        /// password, so the clone repeats the OS-user attempt and its fallback; otherwise it uses
        /// the given credentials.
        /// </summary>
        public static DatabaseHandler CloneCurrentConnection(bool isOSUser, string user, string database, string password, string providerType, string provider)
       {
           if (isOSUser)
               return new DatabaseHandler(database, providerType, provider);
           else
               return new DatabaseHandler(user, database, password, providerType, provider);

       }

        /// <summary>
        /// This overload gets a DataTable back from the connection instead of filling one the
        /// caller supplies.
        /// </summary>
        public DataTable GetDataTable(string sql)
       {

           return connection.GetDataTable(sql, user, password, databaseName, provider);
       }


        public object  GetOutParameterForCommandType(string s_name, string commandType)
        {
            return connection.GetOutParameterForCommandType(s_name, commandType);
        }


        public void InsertIntoTableFromDataTable(DataTable dt)
        {
            connection.InsertIntoTableFromDataTable(dt);
        }

        public void UpdateTableFromDataTable(DataTable dt)
        {
            connection.UpdateTableFromDataTable(dt);
        }


        public void DeleteFromTableFromDataTable(DataTable dt)
        {
            connection.DeleteFromTableFromDataTable(dt);
        }

        /// <summary>
        /// This overload returns the integer directly instead of the status string returned by the
        /// ref overload.
        /// </summary>
        public  int GetInteger(string sql)
        {
            return connection.GetInteger(sql, user, password, databaseName, provider);
        }

        /// <summary>
        /// Changes only the stored password used by later calls; the existing connection object is
        /// not recreated.
        /// </summary>
        public void ChangePassword(string newPassword)
        {
            password = newPassword;
        }
    }
}
