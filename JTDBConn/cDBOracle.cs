/*
 * Wraps an OracleClient connection, holding separate select, update, insert and delete commands
 * plus an adapter, command builder, reader and transaction as protected fields for derived
 * classes. CreateJTConnection must run first, because it creates and opens conn; each Create…
 * method replaces one command or the adapter with a fresh object.
 */
using System;
using System.Data.OracleClient;
using System.Data.Common;

namespace JTDBConn
{
    public class cDBOracle
    {

        protected OracleConnection conn;
        protected OracleCommand selectcommand;
        protected OracleCommand updatecommand;
        protected OracleCommand insertcommand;
        protected OracleCommand deletecommand;
        // dataset
        protected OracleDataAdapter da;
        protected OracleCommandBuilder cb;
        protected OracleDataReader dr;
        protected OracleTransaction jttransaction;
        /// <summary>
        /// Static, so one reader and one command are shared by all instances; SetJTDBCommand
        /// replaces the command for all of them.
        /// </summary>
        protected static OracleDataReader jtdatareader;
        protected static OracleCommand jtdbcommand;
        #region Connnect
        /// <summary>
        /// Concatenates the arguments into the connection string, so jtdb "ORCL" gives "Data
        /// Source=ORCL;…", then opens the connection at once.
        /// </summary>
        public void CreateJTConnection(string jtuser, string jtdb, string jtpassword, string dbprovider)
        {
            conn = new OracleConnection();
            conn.ConnectionString = "Data Source=" + jtdb + ";User ID=" + jtuser + ";Password=" + jtpassword
                + ";";
            conn.Open();
        }
        /// <summary>
        /// Requires CreateJTConnection to have run; opening an already open connection throws.
        /// </summary>
        public void OpenJTConnection()
        {
            conn.Open();

        }
        public void CreateJTSelectCommand()
        {
            selectcommand = new OracleCommand();
        }

        public void CreateJTUpdateCommand()
        {
            updatecommand = new OracleCommand();
        }
        public void CreateJTInsertCommand()
        {
            insertcommand = new OracleCommand();
        }
        public void CreateJTDeleteCommand()
        {
            deletecommand = new OracleCommand();
        }
        public void CreateJTDataAdapter()
        {
            da = new OracleDataAdapter();
        }

        /// <summary>
        /// Case-sensitive mapping: "int" and "bigint" both become Number, and any other name, null
        /// included, falls back to VarChar.
        /// </summary>
        public static OracleType GetParType(string s_type)
        {
            OracleType ozSqlType;
            if (s_type == "varchar2") ozSqlType = OracleType.VarChar;
            else
                if (s_type == "int") ozSqlType = OracleType.Number;
                else
                    if (s_type == "double") ozSqlType = OracleType.Double;
                    else
                        if (s_type == "date") ozSqlType = OracleType.DateTime;
                        else
                            if (s_type == "bigint") ozSqlType = OracleType.Number;
                            else
                                if (s_type == "blob") ozSqlType = OracleType.Blob;
                                else
                                    ozSqlType = OracleType.VarChar;

            return ozSqlType;
        }
        #region NewParameter


        /// <summary>
        /// dbc must hold an OracleCommand, or the cast throws. The new parameter is bound to source
        /// column s_col, added to that command and returned.
        /// </summary>
        public static DbParameter CreateNewParameter(ref DbCommand dbc, string s_name, string s_type,
        int i_size, string s_col)
        {
            OracleParameter op;

            op = ((OracleCommand)dbc).Parameters.Add(s_name, GetParType(s_type), i_size, s_col);

            return op;
        }

        public static void SetJTDBCommand(DbCommand newcommand)
        {
            jtdbcommand = (OracleCommand)newcommand;
        }
        #endregion
    }
        #endregion

}
