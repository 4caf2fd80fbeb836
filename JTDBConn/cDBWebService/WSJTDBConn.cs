/*
 * Forwards each database call as a SOAP request by packing the arguments into an object array in
 * parameter order and unpacking the reply array. Invoke returns the method's return value first,
 * then each out or ref value in declaration order. A method returning a string with one ref
 * argument therefore reads its status from results[0] and the new ref value from results[1]. No
 * database state is held locally, so a command set up by one call is used by later calls on the
 * same server session. The event-argument classes at the end carry the outcome of completed
 * asynchronous calls.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace JTDBConn.cDBWebService
{
    /// <summary>
    /// Client of the JTDBConn web service (provider type "WebService"): the same calls as
    /// cDBConn, each sent as a SOAP request to Url. The server keeps the connection, commands and
    /// parameters of one session, tied to the calls by CookieContainer; a ref argument goes to the
    /// service and comes back with its new value.
    /// </summary>
    [WebServiceBinding(Name = "WSJTDBConnSoap", Namespace = "http://tempuri.org/")]
    public class WSJTDBConn : SoapHttpClientProtocol
    {
        /// <summary>
        /// With no arguments, the attribute takes the SOAP action and message element names from
        /// the method name under the binding's namespace, so renaming a method changes what the
        /// server is asked to run.
        /// </summary>
        [SoapDocumentMethod]
        public void LoginToDB(string jtuser, string jtpassword, string jtdb, out string s_status)
        {
            // The server receives the arguments in the order user, password, database. This
            // differs from the local constructors, which take user, database, password.
            object[] results = Invoke("LoginToDB", new object[] { jtuser, jtpassword, jtdb });
            // The method returns void, so there is no return-value slot, and the out status is the
            // first element.
            s_status = (string)results[0];
        }

        [SoapDocumentMethod]
        public void LogOut()
        {
            // Calls with no arguments still pass an empty array, because Invoke expects one.
            Invoke("LogOut", new object[0]);
        }

        [SoapDocumentMethod]
        public void NewParameterValue(string s_cmdtype, string s_name, string s_type, int i_size, object s_value)
        {
            // s_value is typed object, so it must be a type the SOAP serializer can write; null is
            // sent as a nil value.
            Invoke("NewParameterValue", new object[] { s_cmdtype, s_name, s_type, i_size, s_value });
        }

        [SoapDocumentMethod]
        public void NewParameterValueStoredProc(string s_cmdtype, string s_name, string s_type, int i_size, object s_value, string s_direction)
        {
            Invoke("NewParameterValueStoredProc", new object[] { s_cmdtype, s_name, s_type, i_size, s_value, s_direction });
        }

        [SoapDocumentMethod]
        public object GetOutParameter(string s_name)
        {
            // The out value is read from the server's stored-procedure command, so it is
            // meaningful only after ExecuteStoredProcedureSQL has run there in this session.
            return Invoke("GetOutParameter", new object[] { s_name })[0];
        }

        [SoapDocumentMethod]
        public void NewParameterNew(string s_cmdtype, string s_name, string s_type, int i_size)
        {
            // The "_new" and "_old" suffixes and row versions are applied on the server. Only the
            // plain column name is sent.
            Invoke("NewParameterNew", new object[] { s_cmdtype, s_name, s_type, i_size });
        }

        [SoapDocumentMethod]
        public void NewParameterOld(string s_cmdtype, string s_name, string s_type, int i_size)
        {
            Invoke("NewParameterOld", new object[] { s_cmdtype, s_name, s_type, i_size });
        }

        [SoapDocumentMethod]
        public void NewParameter(string s_cmdtype, string s_name, string s_type, int i_size)
        {
            Invoke("NewParameter", new object[] { s_cmdtype, s_name, s_type, i_size });
        }

        [SoapDocumentMethod]
        public void NewUpdateCommand(string s_sql)
        {
            // The SQL text is sent as given. Any translation for the target database happens on
            // the server.
            Invoke("NewUpdateCommand", new object[] { s_sql });
        }

        [SoapDocumentMethod]
        public void NewInsertCommand(string s_sql)
        {
            Invoke("NewInsertCommand", new object[] { s_sql });
        }

        [SoapDocumentMethod]
        public void NewNonQueryCommand(string s_sql)
        {
            Invoke("NewNonQueryCommand", new object[] { s_sql });
        }

        [SoapDocumentMethod]
        public void NewStoredProcedureCommand(string s_sql)
        {
            Invoke("NewStoredProcedureCommand", new object[] { s_sql });
        }

        [SoapDocumentMethod]
        public void NewDeleteCommand(string s_sql)
        {
            Invoke("NewDeleteCommand", new object[] { s_sql });
        }

        [SoapDocumentMethod]
        public void NewSelectCommand(string s_sql)
        {
            Invoke("NewSelectCommand", new object[] { s_sql });
        }

        [SoapDocumentMethod]
        public string BeginTransaction()
        {
            // The status string is read from results[0]. A transaction begun here stays open on
            // the server across later calls until Commit or Rollback.
            return (string)Invoke("BeginTransaction", new object[0])[0];
        }

        [SoapDocumentMethod]
        public string Commit()
        {
            return (string)Invoke("Commit", new object[0])[0];
        }

        [SoapDocumentMethod]
        public bool NeedsCommit()
        {
            // The reply element is unboxed straight to bool.
            return (bool)Invoke("NeedsCommit", new object[0])[0];
        }

        [SoapDocumentMethod]
        public string Cancel()
        {
            return (string)Invoke("Cancel", new object[0])[0];
        }

        [SoapDocumentMethod]
        public string Rollback()
        {
            return (string)Invoke("Rollback", new object[0])[0];
        }

        [SoapDocumentMethod]
        public string DBStatus()
        {
            return (string)Invoke("DBStatus", new object[0])[0];
        }

        [SoapDocumentMethod]
        public string ExecuteInsertSQL(ref int i_rows_affected)
        {
            // The current value of i_rows_affected is sent along because the ref parameter is part
            // of the request message, even though the server overwrites it.
            object[] results = Invoke("ExecuteInsertSQL", new object[] { i_rows_affected });
            // results[1] holds the server's row count. For example, a reply of { "OK", 3 } sets
            // i_rows_affected to 3 and returns "OK".
            i_rows_affected = (int)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string ExecuteNonQuerySQL(ref int i_rows_affected)
        {
            object[] results = Invoke("ExecuteNonQuerySQL", new object[] { i_rows_affected });
            i_rows_affected = (int)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string ExecuteStoredProcedureSQL(ref int i_rows_affected)
        {
            object[] results = Invoke("ExecuteStoredProcedureSQL", new object[] { i_rows_affected });
            i_rows_affected = (int)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string ExecuteUpdateSQL(ref int i_rows_affected)
        {
            object[] results = Invoke("ExecuteUpdateSQL", new object[] { i_rows_affected });
            i_rows_affected = (int)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string ExecuteDeleteSQL(ref int i_rows_affected)
        {
            object[] results = Invoke("ExecuteDeleteSQL", new object[] { i_rows_affected });
            i_rows_affected = (int)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string DeleteFromTable(ref DataSet ds, string sTabname)
        {
            // The whole DataSet, rows and changes included, is serialized into the request and
            // sent with the table name.
            object[] results = Invoke("DeleteFromTable", new object[] { ds, sTabname });
            // The caller's variable is replaced by the DataSet deserialized from the reply. Any
            // other reference still pointing at the old object does not see the server's changes.
            ds = (DataSet)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string InsertIntoTable(ref DataSet ds, string sTabname)
        {
            object[] results = Invoke("InsertIntoTable", new object[] { ds, sTabname });
            ds = (DataSet)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string UpdateTable(ref DataSet ds, string sTabname)
        {
            object[] results = Invoke("UpdateTable", new object[] { ds, sTabname });
            ds = (DataSet)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string GetDataSetForSelectCommand(ref DataSet ds, string sTabname)
        {
            object[] results = Invoke("GetDataSetForSelectCommand", new object[] { ds, sTabname });
            ds = (DataSet)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string GetDataSet(ref DataSet ds, string sTabname, string sSQL)
        {
            object[] results = Invoke("GetDataSet", new object[] { ds, sTabname, sSQL });
            ds = (DataSet)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string GetDataTable(ref DataSet ds, string sTabname, string sSQL)
        {
            // The parameter is a whole DataSet rather than a DataTable, so the filled table comes
            // back inside the returned DataSet.
            object[] results = Invoke("GetDataTable", new object[] { ds, sTabname, sSQL });
            ds = (DataSet)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string GetText(string sSQL, ref string sDBtext)
        {
            object[] results = Invoke("GetText", new object[] { sSQL, sDBtext });
            sDBtext = (string)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string GetDate(string sSQL, ref string sDBtext)
        {
            object[] results = Invoke("GetDate", new object[] { sSQL, sDBtext });
            sDBtext = (string)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string GetInteger(string sSQL, ref int iDBnumber)
        {
            // iDBnumber is sent and replaced from results[1]. A server-side failure still leaves
            // whatever integer the reply carries, so the status in results[0] must be checked
            // first.
            object[] results = Invoke("GetInteger", new object[] { sSQL, iDBnumber });
            iDBnumber = (int)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string NextObjectId(ref int newobjectid)
        {
            object[] results = Invoke("NextObjectId", new object[] { newobjectid });
            newobjectid = (int)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string NextSequenceId(ref int newobjectid, string s_seqname)
        {
            // The sequence id comes before the name in the array because that is the declared
            // parameter order. The id is replaced from results[1].
            object[] results = Invoke("NextSequenceId", new object[] { newobjectid, s_seqname });
            newobjectid = (int)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string ReadClob(string sSQL, ref string s_text)
        {
            object[] results = Invoke("ReadClob", new object[] { sSQL, s_text });
            s_text = (string)results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string ReadBlob(string sSQL, ref byte[] s_bytes)
        {
            // The bytes come back whole in one reply rather than streamed in chunks as
            // cJTDBConnection.ReadBlob writes them, so a large value is held in memory at once.
            object[] results = Invoke("ReadBlob", new object[] { sSQL, s_bytes });
            s_bytes = (byte[])results[1];
            return (string)results[0];
        }

        [SoapDocumentMethod]
        public string TranslateSQL(string s_sql)
        {
            // The translation runs on the server, so rewriting a statement costs a round trip, and
            // the result depends on the server's provider setting, not the client's.
            return (string)Invoke("TranslateSQL", new object[] { s_sql })[0];
        }
    }

    /// <summary>
    /// Results of the asynchronous calls named by the handlers in JTDBConnWCF.cs.
    /// </summary>
    public class BeginTransactionCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Only the error, cancellation flag and user state from AsyncCompletedEventArgs are
        /// carried. The internal constructor lets only code in this assembly create these objects.
        /// </summary>
        internal BeginTransactionCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }

    public class CancelCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal CancelCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }

    public class CommitCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal CommitCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }

    public class DBStatusCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal DBStatusCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }

    public class DeleteFromTableCompletedEventArgs : AsyncCompletedEventArgs
    {
        internal DeleteFromTableCompletedEventArgs(Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { }
    }
}
