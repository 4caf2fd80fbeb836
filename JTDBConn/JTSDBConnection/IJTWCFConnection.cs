using System.ServiceModel;

namespace JTDBConn.JTSDBConnection {

    [ServiceContractAttribute(ConfigurationName = "JTSDBConnection.IJTWCFConnection")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IJTWCFConnection
    {
        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/ReadClob", ReplyAction = "http://tempuri.org/IJTWCFConnection/ReadClobResponse")]
        string ReadClob(string sSQL, ref string s_text);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/ReadBlob", ReplyAction = "http://tempuri.org/IJTWCFConnection/ReadBlobResponse")]
        string ReadBlob(string sSQL, ref byte[] ms);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/TranslateSQL", ReplyAction = "http://tempuri.org/IJTWCFConnection/TranslateSQLResponse")]
        string TranslateSQL(string s_sql);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/LoginToDB", ReplyAction = "http://tempuri.org/IJTWCFConnection/LoginToDBResponse")]
        string LoginToDB(string s_user, string s_password, string s_dbname);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/LogOut", ReplyAction = "http://tempuri.org/IJTWCFConnection/LogOutResponse")]
        void LogOut();

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/NewParameterValue", ReplyAction = "http://tempuri.org/IJTWCFConnection/NewParameterValueResponse")]
        void NewParameterValue(string s_cmdtype, string s_name, string s_type, int i_size, object s_value);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/NewParameterValueStoredProc", ReplyAction = "http://tempuri.org/IJTWCFConnection/NewParameterValueStoredProcResponse")]
        void NewParameterValueStoredProc(string s_cmdtype, string s_name, string s_type, int i_size, object s_value, string s_direction);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/GetOutParameter", ReplyAction = "http://tempuri.org/IJTWCFConnection/GetOutParameterResponse")]
        object GetOutParameter(string s_name);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/NewParameterNew", ReplyAction = "http://tempuri.org/IJTWCFConnection/NewParameterNewResponse")]
        void NewParameterNew(string s_cmdtype, string s_name, string s_type, int i_size);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/NewParameterOld", ReplyAction = "http://tempuri.org/IJTWCFConnection/NewParameterOldResponse")]
        void NewParameterOld(string s_cmdtype, string s_name, string s_type, int i_size);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/NewParameter", ReplyAction = "http://tempuri.org/IJTWCFConnection/NewParameterResponse")]
        void NewParameter(string s_cmdtype, string s_name, string s_type, int i_size);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/NewUpdateCommand", ReplyAction = "http://tempuri.org/IJTWCFConnection/NewUpdateCommandResponse")]
        void NewUpdateCommand(string s_sql);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/NewInsertCommand", ReplyAction = "http://tempuri.org/IJTWCFConnection/NewInsertCommandResponse")]
        void NewInsertCommand(string s_sql);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/NewNonQueryCommand", ReplyAction = "http://tempuri.org/IJTWCFConnection/NewNonQueryCommandResponse")]
        void NewNonQueryCommand(string s_sql);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/NewStoredProcedureCommand", ReplyAction = "http://tempuri.org/IJTWCFConnection/NewStoredProcedureCommandResponse")]
        void NewStoredProcedureCommand(string s_sql);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/NewDeleteCommand", ReplyAction = "http://tempuri.org/IJTWCFConnection/NewDeleteCommandResponse")]
        void NewDeleteCommand(string s_sql);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/NewSelectCommand", ReplyAction = "http://tempuri.org/IJTWCFConnection/NewSelectCommandResponse")]
        void NewSelectCommand(string s_sql);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/BeginTransaction", ReplyAction = "http://tempuri.org/IJTWCFConnection/BeginTransactionResponse")]
        string BeginTransaction();

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/Commit", ReplyAction = "http://tempuri.org/IJTWCFConnection/CommitResponse")]
        string Commit();

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/NeedsCommit", ReplyAction = "http://tempuri.org/IJTWCFConnection/NeedsCommitResponse")]
        bool NeedsCommit();

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/Cancel", ReplyAction = "http://tempuri.org/IJTWCFConnection/CancelResponse")]
        string Cancel();

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/Rollback", ReplyAction = "http://tempuri.org/IJTWCFConnection/RollbackResponse")]
        string Rollback();

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/DBStatus", ReplyAction = "http://tempuri.org/IJTWCFConnection/DBStatusResponse")]
        string DBStatus();

       [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/ExecuteInsertSQL", ReplyAction = "http://tempuri.org/IJTWCFConnection/ExecuteInsertSQLResponse")]
        string ExecuteInsertSQL(ref int i_rows_affected);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/ExecuteNonQuerySQL", ReplyAction = "http://tempuri.org/IJTWCFConnection/ExecuteNonQuerySQLResponse")]
        string ExecuteNonQuerySQL(ref int i_rows_affected);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/ExecuteStoredProcedureSQL", ReplyAction = "http://tempuri.org/IJTWCFConnection/ExecuteStoredProcedureSQLResponse")]
        string ExecuteStoredProcedureSQL(ref int i_rows_affected);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/ExecuteUpdateSQL", ReplyAction = "http://tempuri.org/IJTWCFConnection/ExecuteUpdateSQLResponse")]
        string ExecuteUpdateSQL(ref int i_rows_affected);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/ExecuteDeleteSQL", ReplyAction = "http://tempuri.org/IJTWCFConnection/ExecuteDeleteSQLResponse")]
        string ExecuteDeleteSQL(ref int i_rows_affected);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/DeleteFromTable", ReplyAction = "http://tempuri.org/IJTWCFConnection/DeleteFromTableResponse")]
        string DeleteFromTable(ref System.Data.DataTable dt);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/InsertIntoTable", ReplyAction = "http://tempuri.org/IJTWCFConnection/InsertIntoTableResponse")]
        string InsertIntoTable(ref System.Data.DataTable dt);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/UpdateTable", ReplyAction = "http://tempuri.org/IJTWCFConnection/UpdateTableResponse")]
        string UpdateTable(ref System.Data.DataTable dt);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/GetDataSetForSelectCommand", ReplyAction = "http://tempuri.org/IJTWCFConnection/GetDataSetForSelectCommandResponse")]
        string GetDataSetForSelectCommand(ref System.Data.DataSet ds, string sTabname);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/GetDataSet", ReplyAction = "http://tempuri.org/IJTWCFConnection/GetDataSetResponse")]
        string GetDataSet(ref System.Data.DataSet ds, string sTabname, string sSQL);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/GetDataTable", ReplyAction = "http://tempuri.org/IJTWCFConnection/GetDataTableResponse")]
        string GetDataTable(ref System.Data.DataTable dt, string sSQL);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/GetText", ReplyAction = "http://tempuri.org/IJTWCFConnection/GetTextResponse")]
        string GetText(string sSQL, ref string sDBtext);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/GetDate", ReplyAction = "http://tempuri.org/IJTWCFConnection/GetDateResponse")]
        string GetDate(string sSQL, ref string sDBtext);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/GetInteger", ReplyAction = "http://tempuri.org/IJTWCFConnection/GetIntegerResponse")]
        string GetInteger(string sSQL, ref int iDBnumber);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/NextObjectId", ReplyAction = "http://tempuri.org/IJTWCFConnection/NextObjectIdResponse")]
        string NextObjectId(ref int newobjectid);

        [OperationContractAttribute(Action = "http://tempuri.org/IJTWCFConnection/NextSequenceId", ReplyAction = "http://tempuri.org/IJTWCFConnection/NextSequenceIdResponse")]
        string NextSequenceId(ref int newobjectid, string s_seqname);
    }
}
