using System;
using System.Linq;
using System.Data;

namespace JTDBConn
{
    /// <summary>
    /// Connection interface definition used by all JTDBConn derived class objects.
    /// </summary>
    public interface IJTDBConn
    {
        //
        // The commands below simplify our work in constructing commands with parameters.
        //

        #region COMMANDS_WITH_PARAMETERS
        /// <summary>
        /// Makes a new valued command with an oracle parameter
        /// </summary>
        /// <param name="s_cmdtype">command type(select/update/insert/delete)</param>
        /// <param name="s_name">name to be substituted in sql</param>
        /// <param name="s_type">oracle type name</param>
        /// <param name="i_size">size</param>
        /// <param name="s_value">value</param>
        void NewParameterValue(string s_cmdtype, string s_name, string s_type, Int32 i_size, object s_value);

        /// <summary>
        /// Makes a new valued command with an oracle parameter.
        /// Exactly the same as <see cref="NewParameterValue"/> except this routine takes an extra argument to define the direction.
        /// </summary>
        /// <param name="s_cmdtype">command type(select/update/insert/delete)</param>
        /// <param name="s_name">name to be substituted in sql</param>
        /// <param name="s_type">oracle type name</param>
        /// <param name="i_size">size</param>
        /// <param name="s_value">value</param>
        /// <param name="s_direction">direction of the parameter</param>
        void NewParameterValueStoredProc(string s_cmdtype, string s_name, string s_type, Int32 i_size, object s_value, string s_direction);

        /// <summary>
        /// Get output parameter for a stored procedure.
        /// NOTE: the names used to specify the stored procedures just reference type, not names or order.
        /// </summary>
        /// <param name="s_name">name of parameter to extract as output (for stored procedure)</param>
        object GetOutParameter(string s_name);

        /// <summary>
        /// Makes a new parameter new
        /// </summary>
        /// <param name="s_cmdtype">command type(select/update/insert/delete)</param>
        /// <param name="s_name">name to be substituted in sql</param>
        /// <param name="s_type">oracle type name</param>
        /// <param name="i_size">size</param>
        void NewParameterNew(string s_cmdtype, string s_name, string s_type, Int32 i_size);

        /// <summary>
        /// Makes a new parameter old
        /// </summary>
        /// <param name="s_cmdtype">command type(select/update/insert/delete)</param>
        /// <param name="s_name">name to be substituted in sql</param>
        /// <param name="s_type">oracle type name</param>
        /// <param name="i_size">size</param>
        void NewParameterOld(string s_cmdtype, string s_name, string s_type, Int32 i_size);

        /// <summary>
        /// Makes a new parameter
        /// </summary>
        /// <param name="s_cmdtype">command type(select/update/insert/delete)</param>
        /// <param name="s_name">name to be substituted in sql</param>
        /// <param name="s_type">oracle type name</param>
        /// <param name="i_size">size</param>
        void NewParameter(string s_cmdtype, string s_name, string s_type, Int32 i_size);
        #endregion
        //
        // The following group of commands allows us to create new command objectS.
        //

        #region CREATING_NEW_COMMAND_OBJECTS_OF_TYPE
        /// <summary>
        /// Create a new update command and store it in our data base connection object
        /// </summary>
        /// <param name="s_sql">the update sql string</param>
        void NewUpdateCommand(string s_sql);

        /// <summary>
        /// Create a new insert command and store it in our data base connection object
        /// </summary>
        /// <param name="s_sql">the insert sql string</param>
        void NewInsertCommand(string s_sql);

        /// <summary>
        /// Create a new <see cref="IDbCommand"/> command and store it in our data base connection object.
        /// The sql command is intended to by generic and used for things like creating a new table.
        /// </summary>
        /// <param name="s_sql">the generic sql statement</param>
        void NewNonQueryCommand(string s_sql);

        /// <summary>
        /// Create a new <see cref="IDbCommand"/> command and store it in our data base connection object.
        /// The sql command is intended to be another name for the StoredProcedureCommand.
        /// </summary>
        /// <param name="s_sql">the generic sql statement</param>
        void NewStoredProcedureCommand(string s_sql);

        /// <summary>
        /// Create a new delete command and store it in our data base connection object
        /// </summary>
        /// <param name="s_sql">the delete sql string</param>
        void NewDeleteCommand(string s_sql);

        /// <summary>
        /// Create a new select command and store it in our data base connection object
        /// </summary>
        /// <param name="s_sql">the select sql string</param>
        void NewSelectCommand(string s_sql);
        #endregion
        //
        // The following group of commands allows us to manage a transaction in our database connection
        //

        #region TRANSACTION_MANAGEMENT
        /// <summary>
        /// Start transaction
        /// </summary>
        string BeginTransaction();


        /// <summary>
        /// Commit the transaction to the database
        /// IMPORTANT NOTE: This will only be successful IF the transaction has been started AND the database engine actually supports transactions.
        /// </summary>
        string Commit();

        /// <summary>
        /// This is one way to determine if we need to initiate a call to executenoquery in the derived JTOCIConn object
        /// The problem with calling executenoquery all the time is that it causes us to do things we don't really need to do.
        /// The only time we need to call the executenoquery is after we have executed a series of stored procedures AND 
        /// we are actually going to perform a commit.  If the number of rows affected is 1 this means that we never actually
        /// executed a stored procedure and the call to ExecuteNonQuerySQL is thus NOT needed and have any permission granted
        /// store procedure wanting to call it don't need to execute it.
        /// </summary>
        /// <returns></returns>
        bool NeedsCommit();



        /// <summary>
        /// This routine will cancel any pending operations on the base commnad object.
        /// 
        /// If there a s few commands in the pipeline or the driver_com object is idle then this routine will not have an
        /// effect on our database connection not will it have any effect on performance.
        /// </summary>
        string Cancel();

        /// <summary>
        /// This routine will cancel any uncommitted changes to our transaction.
        /// Care is the database engining may or may not support this specific interface call!
        /// </summary>
        string Rollback();

        /// <summary>
        /// Gets the database status corresponding to if we are connected, if we have started a transaction, or if the connection is full up
        /// that is if no more transactions can be processed right now.  This certainly isn't a fool proof routine and we shouldn't
        /// expect it to be.
        /// </summary>
        string DBStatus();
        #endregion
        //
        // The following group of commands allows us to execute our actual commands.
        //
        #region COMMAND_EXECUTION
        /// <summary>
        /// Executes a insert SQL statement.  Of course you must set things up beforehand by using <see cref="NewInsertCommand"/> and <see cref="NewParameter"/>, <see cref="NewParameterValue"/>, <see cref="NewParameterOld"/>, or <see cref="NewParameterNew"/>
        /// </summary>
        /// <param name="i_rows_affected">Actual rows affected</param>
        string ExecuteInsertSQL(ref Int32 i_rows_affected);

        /// <summary>
        /// Executes a non query SQL statement.  Of course you must set things up beforehand by using <see cref="NewNonQueryCommand"/> and <see cref="NewParameter"/>, <see cref="NewParameterValue"/>, <see cref="NewParameterOld"/>, or <see cref="NewParameterNew"/>
        /// </summary>
        /// <param name="i_rows_affected">Actual rows affected</param>
        string ExecuteNonQuerySQL(ref Int32 i_rows_affected);

        /// <summary>
        /// Executes a stored procedure.  Of course you must set things up beforehand by using <see cref="NewStoredProcedureCommand"/> and <see cref="NewParameterValueStoredProc"/>
        /// </summary>
        /// <param name="i_rows_affected">Actual rows affected</param>
        string ExecuteStoredProcedureSQL(ref Int32 i_rows_affected);

        string ExecuteUpdateSQL(ref Int32 i_rows_affected);
        string ExecuteDeleteSQL(ref Int32 i_rows_affected);
        #endregion

        //
        // Write routines:  NtoN
        // The following group of commands allows us to write dataset objects into the 
        // database now.  What this means is that we write (DELETE) the data based upon
        // the keys defined in the schema.  We then write (INSERT) the data as the
        // final step.  UPDATE is NOT performed with regards to Xmls abiilty (with
        // ADO.NET) to focus on current 'row-states'.
        // It is the developers responsibility to look at the relationships and
        // maintain the correct order of the DELETE's and INSERT's.
        #region NtoN_DATATABLE_READ_WRITE

        /// <summary>
        /// Writes (Deletes) the rows (Specified as changed or not (depending upon the original status))
        /// in a strongly typed datatable into the database, deleting (using the default XML war to determining key columns)
        /// prior to inserting.
        /// </summary>
        /// <param name="dt">OK, let's delete from the dataset.</param>
        /// <returns>Status message of the operation.</returns>
        string DeleteFromTable(ref DataTable dt);

        /// <summary>
        /// Writes (Inserts) the rows (Specified as changed or not (depending upon the original status))
        /// in a strongly typed datatable into the database, deleting (using the default XML war to determining key columns)
        /// prior to inserting.
        /// </summary>
        /// <param name="dt">OK, let's Insert from the dataset.</param>
        /// <returns>Status message of the operation.</returns>
        string InsertIntoTable(ref DataTable dt);
        #endregion
        //
        // Read routines.
        // The following group of commands allows us to read data into into an ADO.NET DataTable 
        // using the SELECT statement.  Configuration for other things
        // like XML doesn't show up until we execute the SELECT...  Thus, with some other
        // interfaces (OCI) we can provide an elegant (ADO.NET-like) interface.
        #region NtoN_DATATABLE_READ_WRITE

        // for writing
        string UpdateTable(ref DataTable dt);

        // for reading
        string GetDataSetForSelectCommand(ref DataSet ds, string sTabname);
        string GetDataSet(ref DataSet ds, string sTabname, string sSQL);
        string GetDataTable(ref DataTable dt, string sSQL);
        #endregion
        //
        // Read Routines that do not use DataSet and DataTables
        // Note the names of the variable return string simplify our work experience and
        // make the interface usable in non-Microsoft environments.  This works well for
        // Oracle OCI (non-assume situation) and JDBC.
        #region READ_TEXT_DATE_INT
        
        /// <summary>
        /// Executes the sql and retreives the resulting text then placing it in sDBtext
        /// </summary>
        /// <param name="sSQL">Input:sql statement executed to retreive text</param>
        /// <param name="sDBtext">Output: string variable to hold resulting text</param>
        string GetText(string sSQL, ref string sDBtext);

        /// <summary>
        /// Executes the sql and retreives the resulting date value then placing it in sDBtext
        /// </summary>
        /// <param name="sSQL">Input:sql statement executed to retreive text</param>
        /// <param name="sDBtext">Output: string version of the resulting output</param>
        string GetDate(string sSQL, ref string sDBtext);

        /// <summary>
        /// Executes the sql and retreives the resulting numeric value then placing it in iDBnumber
        /// </summary>
        /// <param name="sSQL">Input:sql statement executed to retreive text</param>
        /// <param name="iDBnumber">Output: int variable to hold resulting number</param>
        string GetInteger(string sSQL, ref Int32 iDBnumber);
      
        #endregion
        #region IS_DATENOW_READ
        /// <summary>
        /// This methods allows the user to obtain a new unique object identifier (OID) which is based
        /// upon some sequences and the server's date in the database.
        /// </summary>
        /// <param name="newobjectid">OUTPUT: Modified Object ID, could be a VERY large number suitable for use as a primary
        /// id on a master table in your database schema.  This number won't clash with any other server that uses
        /// our compliant systems.</param>
        string NextObjectId(ref Int32 newobjectid);

        /// <summary>
        /// Executes a sql the sequence id and returns the result in the arguments.  YOU are responsible for building
        /// the sql to execute before calling this method, the method gaurantees nothing so call reasonability and
        /// the sql matches the dbengine.
        /// </summary>
        /// <param name="newobjectid">OUTPUT: Sequence value</param>
        /// <param name="s_seqname">INPUT: Sequence Name</param>
        string NextSequenceId(ref Int32 newobjectid, string s_seqname);
       
        #endregion
        //
        // Now get to the clob and file stuff...  or blob
        // we need an extra routine to update a clob or a blob...  
        #region CLOB_FUNCTIONS
        /// <summary>
        /// Read a clob based upon the sSQL.  The presumption is that the sSQL has a primary type
        /// that is a clob.  This routine will read the clob.  If the sSQL looks like:
        /// SELECT CLOB_FIELD FROM CLOBTABLE WHERE ID=2 THEN the sqlcommand would look:
        /// SELECT LENGTH(CLOB_FIELD) WHERE ID=2 THIS WOULD RETURN ALL THE CONSECUTIVE ROWS REQUIRED
        /// TO READ THE ENTIRE CLOB.
        /// YOU ARE RESPONSIBLE FOR BUILDING THE INPUT FIELD FOR THIS ROUTINE.
        /// </summary>
        /// <param name="sSQL">You need to have created this.</param>
        /// <param name="s_text">Output: the text read from the clob.</param>
        string ReadClob(string sSQL, ref string s_text);
        #endregion
        #region FILE_FUNCTIONS
        /// <summary>
        /// Dumps a clob to a file on the remote host
        /// </summary>
        /// <param name="s_path">Pass the path of the clob.  The method automatically sets the
        /// <remarks>
        /// name to a clob siutable for jtxml and the path to odbjtxmlrfc</remarks>
        /// </param>
        /// <param name="sSQL">This is the full SQL that will select the clob data from a table CLOB may be of variable length
        /// so that XML can be dynamically adapted to the object that will be SOAP'ed (Sent by RFC).  You MUST build this!</param>
        string WriteBLOBToFile(string sSQL, ref string s_path);
        #endregion

        //
        // General Interface Methods that cause us to have an abstract base class
        // and have all our derived classes share common routines and variables.

        /// <summary>
        /// Allows the user to close a Database Connect and Let the Garbage Collection do the rest. Or
        /// other means, the choice is up to you.
        /// </summary>
        void CloseDB();

        /// <summary>
        /// We all know the Garbage Collect does some dirty work for us every once in a while.
        /// This methods allows us to empty the servers garbage collected memory space and make sure
        /// that our connections and all the data structures that have been removed from the active use
        /// get released from the garbage collection.
        /// </summary>
        void Dispose();
        #region TRANSLATE_SQL
        /// <summary>
        /// This routine will translate @TABLE@ into the proper TABLE_Y for postgres or TABLE for Oracle.  Note: This will be applied to
        /// the @SEQ@ for sequence extraction.
        /// </summary>
        /// <param name="s_sql"></param>
        /// <returns></returns>
        string TranslateSQL(string s_sql);
        #endregion
    }
}
