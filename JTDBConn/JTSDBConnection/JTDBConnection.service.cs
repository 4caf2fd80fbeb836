namespace JTDBConn.JTSDBConnection {
    using System.Data;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class JTWCFConnectionClient : System.ServiceModel.ClientBase<JTDBConn.JTSDBConnection.IJTWCFConnection>, JTDBConn.JTSDBConnection.IJTWCFConnection {
        
        public JTWCFConnectionClient() {
        }
        
        public JTWCFConnectionClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public JTWCFConnectionClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public JTWCFConnectionClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public JTWCFConnectionClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string ReadClob(string sSQL, ref string s_text) {
            return base.Channel.ReadClob(sSQL, ref s_text);
        }
        
        public string ReadBlob(string sSQL, ref byte[] ms) {
            return base.Channel.ReadBlob(sSQL, ref ms);
        }
        
        public string TranslateSQL(string s_sql) {
            return base.Channel.TranslateSQL(s_sql);
        }
        
        public string LoginToDB(string s_user, string s_password, string s_dbname) {
            return base.Channel.LoginToDB(s_user, s_password, s_dbname);
        }
        
        public void LogOut() {
            base.Channel.LogOut();
        }
        
        public void NewParameterValue(string s_cmdtype, string s_name, string s_type, int i_size, object s_value) {
            base.Channel.NewParameterValue(s_cmdtype, s_name, s_type, i_size, s_value);
        }
        
        public void NewParameterValueStoredProc(string s_cmdtype, string s_name, string s_type, int i_size, object s_value, string s_direction) {
            base.Channel.NewParameterValueStoredProc(s_cmdtype, s_name, s_type, i_size, s_value, s_direction);
        }
        
        public object GetOutParameter(string s_name) {
            return base.Channel.GetOutParameter(s_name);
        }
        
        public void NewParameterNew(string s_cmdtype, string s_name, string s_type, int i_size) {
            base.Channel.NewParameterNew(s_cmdtype, s_name, s_type, i_size);
        }
        
        public void NewParameterOld(string s_cmdtype, string s_name, string s_type, int i_size) {
            base.Channel.NewParameterOld(s_cmdtype, s_name, s_type, i_size);
        }
        
        public void NewParameter(string s_cmdtype, string s_name, string s_type, int i_size) {
            base.Channel.NewParameter(s_cmdtype, s_name, s_type, i_size);
        }
        
        public void NewUpdateCommand(string s_sql) {
            base.Channel.NewUpdateCommand(s_sql);
        }
        
        public void NewInsertCommand(string s_sql) {
            base.Channel.NewInsertCommand(s_sql);
        }
        
        public void NewNonQueryCommand(string s_sql) {
            base.Channel.NewNonQueryCommand(s_sql);
        }
        
        public void NewStoredProcedureCommand(string s_sql) {
            base.Channel.NewStoredProcedureCommand(s_sql);
        }
        
        public void NewDeleteCommand(string s_sql) {
            base.Channel.NewDeleteCommand(s_sql);
        }
        
        public void NewSelectCommand(string s_sql) {
            base.Channel.NewSelectCommand(s_sql);
        }
        
        public string BeginTransaction() {
            return base.Channel.BeginTransaction();
        }
        
        public string Commit() {
            return base.Channel.Commit();
        }
        
        public bool NeedsCommit() {
            return base.Channel.NeedsCommit();
        }
        
        public string Cancel() {
            return base.Channel.Cancel();
        }
        
        public string Rollback() {
            return base.Channel.Rollback();
        }
        
        public string DBStatus() {
            return base.Channel.DBStatus();
        }
        
        public string ExecuteInsertSQL(ref int i_rows_affected) {
            return base.Channel.ExecuteInsertSQL(ref i_rows_affected);
        }
        
        public string ExecuteNonQuerySQL(ref int i_rows_affected) {
            return base.Channel.ExecuteNonQuerySQL(ref i_rows_affected);
        }
        
        public string ExecuteStoredProcedureSQL(ref int i_rows_affected) {
            return base.Channel.ExecuteStoredProcedureSQL(ref i_rows_affected);
        }
        
        public string ExecuteUpdateSQL(ref int i_rows_affected) {
            return base.Channel.ExecuteUpdateSQL(ref i_rows_affected);
        }
        
        public string ExecuteDeleteSQL(ref int i_rows_affected) {
            return base.Channel.ExecuteDeleteSQL(ref i_rows_affected);
        }
        
        public string DeleteFromTable(ref System.Data.DataTable dt) {
            return base.Channel.DeleteFromTable(ref dt);
        }
        
        public string InsertIntoTable(ref System.Data.DataTable dt) {
            return base.Channel.InsertIntoTable(ref dt);
        }
        
        public string UpdateTable(ref System.Data.DataTable dt) {
            return base.Channel.UpdateTable(ref dt);
        }
        
        public string GetDataSetForSelectCommand(ref System.Data.DataSet ds, string sTabname) {
            return base.Channel.GetDataSetForSelectCommand(ref ds, sTabname);
        }
        
        public string GetDataSet(ref System.Data.DataSet ds, string sTabname, string sSQL) {
            return base.Channel.GetDataSet(ref ds, sTabname, sSQL);
        }
        
        public string GetDataTable(ref System.Data.DataTable dt, string sSQL) {
            return base.Channel.GetDataTable(ref dt, sSQL);
        }
        
        public string GetText(string sSQL, ref string sDBtext) {
            return base.Channel.GetText(sSQL, ref sDBtext);
        }
        
        public string GetDate(string sSQL, ref string sDBtext) {
            return base.Channel.GetDate(sSQL, ref sDBtext);
        }
        
        public string GetInteger(string sSQL, ref int iDBnumber) {
            return base.Channel.GetInteger(sSQL, ref iDBnumber);
        }
        
        public string NextObjectId(ref int newobjectid) {
            return base.Channel.NextObjectId(ref newobjectid);
        }
        
        public string NextSequenceId(ref int newobjectid, string s_seqname) {
            return base.Channel.NextSequenceId(ref newobjectid, s_seqname);
        }
    }
}
