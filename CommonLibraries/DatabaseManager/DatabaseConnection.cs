using System;
using System.Data;
using System.Text.RegularExpressions;

namespace CommonLibraries.DatabaseManager
{
    /// <summary>
    /// Class to connect, commit and rollback an Oracle/DbOLE/Microsoft Access database transaction
    /// </summary>
    internal class DatabaseConnection : DatabaseProvider, IDisposable
    {
        // Local variables
        protected bool isInTransaction = false;
        protected bool needsCommit = false;
        // The rows sent in the open transaction, each with its state and (but a new row) its values
        // before: the adapter takes a row as saved once its statement ran, also when the
        // transaction is rolled back later (UnacceptSentRows).
        private readonly System.Collections.Generic.List<object[]> sentRows = new System.Collections.Generic.List<object[]>();

        public DatabaseHandler DatabaseHandler { get; set; }


        // Constructor

        /// <summary>
        /// Construct DatabaseConnection with default user/provider/database (MSAccess/OLE DB)
        /// </summary>
        internal DatabaseConnection(string database, string currentProviderType, string currentProvider)
        {
            try
            {
                providerType = currentProviderType;
                Provider = currentProvider;

                VerifyDatabaseConnection(database, currentProvider);

                // Create SELECT-command
                CreateSelectCommand();
                CreateDataAdapter();
                // The adapter fills through this command, so selectCommand must exist before any
                // Fill call.
                dataAdapter.SelectCommand = selectCommand;

                // Verify IsOsLogOn setting
                isOsLogOn = true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Construct DatabaseConnection with known database user/password/database and provider
        /// </summary>
        internal DatabaseConnection(string user, string database, string password, string currentProviderType, string currentProvider)
        {
            try
            {
                providerType = currentProviderType;
                Provider = currentProvider;

                // Store user and database if not already assigned
                if (ActiveDatabase.CurrentDatabase == null ||
                    ActiveDatabase.CurrentDatabase.Length == 0)
                {
                    ActiveDatabase.CurrentDatabase = database.ToUpper();
                    ActiveDatabase.CurrentUser = user.ToUpper();
                }

                VerifyDatabaseConnection(user, database, password, currentProvider);

                // Create SELECT-command
                CreateSelectCommand();
                CreateDataAdapter();
                dataAdapter.SelectCommand = selectCommand;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Private method to verify that the database connection works
        /// </summary>
        private void VerifyDatabaseConnection(string user, string databaseName, string password, string currentProvider)
        {
            // isOsLogOn is not assigned in this constructor path before this call, so its current
            // value decides which overload runs. The connection opens only to prove the
            // credentials work and is closed at once.
            if (isOsLogOn)
                CreateConnectionStringAndOpenConnection(databaseName, currentProvider);
            else
                CreateConnectionStringAndOpenConnection(user, databaseName, password, currentProvider);

            // No reason to keep the connection open...
            conn.Close();
        }

        /// <summary>
        /// Private method to verify that the database connection works
        /// </summary>
        private void VerifyDatabaseConnection(string databaseName, string currentProvider)
        {
            // The connection is opened only to prove the database can be reached. The commands
            // reopen it later when they run.
            CreateConnectionStringAndOpenConnection(databaseName, currentProvider);

            // No reason to keep the connection open...
            conn.Close();
        }

        /// <summary>
        /// Private method to open a connection or handle a transaction, according to the state
        /// </summary>
        private void HandleConnectionAndTransaction(IDbCommand command, string user, string password, string databaseName, string provider)
        {
            // While a transaction is open, no new connection is opened. Every command must join
            // the existing conn and transaction, because a command on a connection with a pending
            // transaction must carry that transaction.
            if (isInTransaction)
            {
                // If connection is already open and participating in a transaction - do nothing!
                if (command != null)
                {
                    // Connection first: ODBC commands drop their transaction when they are given
                    // another connection.
                    command.Connection = conn;
                    command.Transaction = transaction;
                }
            }
            else
            {
                // Open connection, and create a new connection object is another than the current is about to change
                if (isOsLogOn)
                    CreateConnectionStringAndOpenConnection(databaseName, provider);
                else
                    CreateConnectionStringAndOpenConnection(user, databaseName, password, provider);

                if (command != null)
                {
                    // The transaction is cleared so a command still holding a transaction that has
                    // since committed or rolled back is not reused.
                    command.Transaction = null;
                    command.Connection = conn;
                }
            }
        }

        /// <summary>
        /// Check that a sequence name only holds identifier characters
        /// </summary>
        private static bool IsValidSequenceName(string sequenceName)
        {
            // The name must start with a letter or underscore, followed only by letters, digits,
            // _, $, # and dot. It is concatenated into SQL, so this check is what keeps other
            // characters out of the statement. For example, "my_seq" and "schema.my_seq" pass,
            // while "1seq" and "seq;x" fail. Null returns false.
            return sequenceName != null && Regex.IsMatch(sequenceName, @"^[A-Za-z_][A-Za-z0-9_$#.]*$");
        }

        // Public Members

        //Methods calling each NewParameter methods per command type

        /// <summary>
        /// Add a new parameter to commandType object within the dataadapter, which is tailored to Stored procedures
        /// </summary>
        internal void NewParameterValueStoredProc(string commandType, string name, string type, int size, object value, string direction)
        {
            // Locate the command object holding the parameter, and add the parameter
            IDbCommand currentCommand;
            if (commandType == "Insert")
                currentCommand = insertCommand;
            else
                if (commandType == "Update")
                    currentCommand = updateCommand;
                else
                    if (commandType == "Delete")
                        currentCommand = deleteCommand;
                    else
                        if (commandType == "StoredProc")
                            currentCommand = storedProcedureCommand;
                        else
                            currentCommand = selectCommand;

            // The parameter name and source column are both name here, so a DataRow column maps to
            // it directly. The commandType strings are matched exactly, and an unknown type falls
            // back to selectCommand.
            IDbDataParameter parameter = CreateNewParameter(ref currentCommand, name, type, size, name);

            if (direction == "In")
                parameter.Direction = ParameterDirection.Input;
            else
                if (direction == "Return")
                    parameter.Direction = ParameterDirection.ReturnValue;
                else
                    if (direction == "Out")
                        parameter.Direction = ParameterDirection.Output;

            // A null value leaves the parameter's default unset, for example for output
            // parameters.
            if (value != null)
                parameter.Value = value;
        }

        /// <summary>
        /// Get an output parameter from the stored procedure
        /// </summary>
        internal object GetOutParameter(string name)
        {
            // Locate the command object holding the parameter, and add the parameter
            IDbCommand currentCommand = storedProcedureCommand;
            // Returns the value after the stored procedure has run. A name that was not added
            // throws.
            return ((IDbDataParameter)currentCommand.Parameters[name]).Value;
        }

        /// <summary>
        /// Add a new parameter with a value to commandType object within the dataadapter
        /// </summary>
        internal void NewParameterValue(string commandType, string name, string type, int size, object value)
        {
            // Locate the command object holding the parameter, and add the parameter
            IDbCommand currentCommand;
            if (commandType == "Insert")
                currentCommand = insertCommand;
            else
                if (commandType == "Update")
                    currentCommand = updateCommand;
                else
                    if (commandType == "Delete")
                        currentCommand = deleteCommand;
                    else
                        if (commandType == "StoredProc")
                            currentCommand = storedProcedureCommand;
                        else
                            currentCommand = selectCommand;

            IDbDataParameter parameter = CreateNewParameter(ref currentCommand, name, type, size, name);

            if (value != null)
                parameter.Value = value;
        }

        /// <summary>
        /// Add a new parameter to commandType object within the dataadapter
        /// </summary>
        internal void NewParameterNew(string commandType, string name, string type, int size)
        {
            // Locate the command object holding the parameter, and add the parameter
            IDbCommand currentCommand;
            if (commandType == "Insert")
                currentCommand = insertCommand;
            else
                if (commandType == "Update")
                    currentCommand = updateCommand;
                else
                    if (commandType == "Delete")
                        currentCommand = deleteCommand;
                    else
                        if (commandType == "StoredProc")
                            currentCommand = storedProcedureCommand;
                        else
                            currentCommand = selectCommand;

            // The _new suffix keeps this parameter separate from the _old parameter on the same
            // column. Both map to the source column name.
            IDbDataParameter parameter = CreateNewParameter(ref currentCommand, name + "_new", type, size, name);
            parameter.SourceVersion = DataRowVersion.Current;
        }

        /// <summary>
        /// Add a new parameter to commandType object within the dataadapter
        /// </summary>
        internal void NewParameterOld(string commandType, string name, string type, int size)
        {
            // Locate the command object holding the parameter, and add the parameter
            IDbCommand currentCommand;
            // Here StoredProc is not matched and falls back to selectCommand.
            if (commandType == "Insert")
                currentCommand = insertCommand;
            else
                if (commandType == "Update")
                    currentCommand = updateCommand;
                else
                    if (commandType == "Delete")
                        currentCommand = deleteCommand;
                    else
                        currentCommand = selectCommand;

            // Original row values feed, for example, WHERE clauses that match the row as it was
            // read.
            IDbDataParameter parameter = CreateNewParameter(ref currentCommand, name + "_old", type, size, name);
            parameter.SourceVersion = DataRowVersion.Original;
        }

        /// <summary>
        /// Add a new parameter within commandType object within the dataadapter
        /// </summary>
        internal void NewParameter(string commandType, string name, string type, int size)
        {
            // Locate the command object holding the parameter, and add the parameter
            IDbCommand currentCommand;
            if (commandType == "Insert")
                currentCommand = insertCommand;
            else
                if (commandType == "Update")
                    currentCommand = updateCommand;
                else
                    if (commandType == "Delete")
                        currentCommand = deleteCommand;
                    else
                        if (commandType == "StoredProc")
                            currentCommand = storedProcedureCommand;
                        else
                            currentCommand = selectCommand;

            IDbDataParameter parameter = CreateNewParameter(ref currentCommand, name + "_new", type, size, name);
            parameter.SourceVersion = DataRowVersion.Current;
        }

        /// <summary>
        /// Prepare an SQL-update statement
        /// </summary>
        internal void NewUpdateCommand(string sql)
        {
            if (updateCommand == null)
            {
                CreateUpdateCommand();
                // The connection is attached only when the command is first created. After that
                // the command keeps the same conn object.
                updateCommand.Connection = conn;
            }

            // Cancel stops any statement still running on the reused command object. Parameters
            // are then cleared so parameters from the previous statement do not leak into the new
            // SQL.
            updateCommand.Cancel();
            updateCommand.Parameters.Clear();
            updateCommand.CommandText = TranslateSQL(sql);

            if (isInTransaction)
                updateCommand.Transaction = transaction;
            else
                updateCommand.Transaction = null;

            // The adapter must reference this command for UpdateDataAdapter to send modified rows
            // through it.
            dataAdapter.UpdateCommand = updateCommand;
        }

        /// <summary>
        /// Prepare an SQL-update statement using a specific user, password, database and provider
        /// </summary>
        internal void NewUpdateCommand(string sql, string user, string password, string databaseName, string provider)
        {
            if (updateCommand == null)
                CreateUpdateCommand();

            // The connection is handled before the text and parameters are reset, so the command
            // is bound to an open conn, and to the transaction if one exists.
            HandleConnectionAndTransaction(updateCommand, user, password, databaseName, provider);

            updateCommand.Cancel();
            updateCommand.Parameters.Clear();
            updateCommand.CommandText = TranslateSQL(sql);

            dataAdapter.UpdateCommand = updateCommand;
        }

        /// <summary>
        /// Prepare an SQL-insert command
        /// </summary>
        internal void NewInsertCommand(string sql)
        {
            if (insertCommand == null)
            {
                CreateInsertCommand();
                insertCommand.Connection = conn;
            }

            insertCommand.Cancel();
            insertCommand.Parameters.Clear();
            insertCommand.CommandText = TranslateSQL(sql);

            if (isInTransaction)
                insertCommand.Transaction = transaction;
            else
                insertCommand.Transaction = null;

            // Asign the insert command to the dataadapter object
            dataAdapter.InsertCommand = insertCommand;
        }

        /// <summary>
        /// Prepare an SQL-insert command using a specific user, password, database and provider
        /// </summary>
        internal void NewInsertCommand(string sql, string user, string password, string databaseName, string provider)
        {
            if (insertCommand == null)
                CreateInsertCommand();

            // New connection object if necessary, and new transaction if in transactionmode
            HandleConnectionAndTransaction(insertCommand, user, password, databaseName, provider);

            insertCommand.Cancel();
            insertCommand.Parameters.Clear();
            insertCommand.CommandText = TranslateSQL(sql);

            dataAdapter.InsertCommand = insertCommand;
        }

        /// <summary>
        /// Prepare an SQL-nonquery command
        /// </summary>
        internal void NewNonQueryCommand(string sql)
        {
            if (nonqueryCommand == null)
            {
                CreateNonQueryCommand();
                nonqueryCommand.Connection = conn;
            }

            // New command object
            nonqueryCommand.Cancel();
            nonqueryCommand.Parameters.Clear();
            nonqueryCommand.CommandText = TranslateSQL(sql);
            
            if (isInTransaction)
                nonqueryCommand.Transaction = transaction;
            else
                nonqueryCommand.Transaction = null;
        }

        /// <summary>
        /// Prepare an SQL-nonquery command using a specific user, password, database and provider
        /// </summary>
        internal void NewNonQueryCommand(string sql, string user, string password, string databaseName, string provider)
        {
            if (nonqueryCommand == null)
                CreateNonQueryCommand();

            // New connection object if necessary/And new transaction if in transactionmode
            HandleConnectionAndTransaction(nonqueryCommand, user, password, databaseName, provider);

            // New command object
            nonqueryCommand.Cancel();
            nonqueryCommand.Parameters.Clear();
            nonqueryCommand.CommandText = TranslateSQL(sql);
        }

        /// <summary>
        /// Prepare an SQL-stored procedure command
        /// </summary>
        internal void NewStoredProcedureCommand(string sql)
        {
            if (storedProcedureCommand == null)
            {
                CreateStoredProcedureCommand();
                storedProcedureCommand.Connection = conn;
            }

            storedProcedureCommand.Cancel();
            storedProcedureCommand.Parameters.Clear();
            // The ODBC driver takes a procedure by its call escape.
            storedProcedureCommand.CommandText = providerType == "ODBC" ? "{call " + TranslateSQL(sql) + "}" : TranslateSQL(sql);

            // Tell the provider that we have a stored procedure
            storedProcedureCommand.CommandType = CommandType.StoredProcedure;

            if (isInTransaction)
                storedProcedureCommand.Transaction = transaction;
            else
                storedProcedureCommand.Transaction = null;
        }

        /// <summary>
        /// Prepare an SQL-stored procedure command
        /// </summary>
        internal void NewStoredProcedureCommand(string sql, string user, string password, string databaseName, string provider)
        {
            if (storedProcedureCommand == null)
                CreateStoredProcedureCommand();

            HandleConnectionAndTransaction(storedProcedureCommand, user, password, databaseName, provider);

            storedProcedureCommand.Cancel();
            storedProcedureCommand.Parameters.Clear();
            // The ODBC driver takes a procedure by its call escape.
            storedProcedureCommand.CommandText = providerType == "ODBC" ? "{call " + TranslateSQL(sql) + "}" : TranslateSQL(sql);

            // Tell the provider that we have a stored procedure
            storedProcedureCommand.CommandType = CommandType.StoredProcedure;
        }

        /// <summary>
        /// Prepare an SQL-delete command
        /// </summary>
        internal void NewDeleteCommand(string sql)
        {
            if (deleteCommand == null)
            {
                CreateDeleteCommand();
                deleteCommand.Connection = conn;
            }

            deleteCommand.Cancel();
            deleteCommand.Parameters.Clear();
            deleteCommand.CommandText = TranslateSQL(sql);

            if (isInTransaction)
                deleteCommand.Transaction = transaction;
            else
                deleteCommand.Transaction = null;

            dataAdapter.DeleteCommand = deleteCommand;
        }

        /// <summary>
        /// Prepare an SQL-delete statement using a specific user, password, database and provider
        /// </summary>
        internal void NewDeleteCommand(string s_sql, string user, string password, string databaseName, string provider)
        {
            if (deleteCommand == null)
                CreateDeleteCommand();

            // New connection object if necessary, and new transaction if in transactionmode
            HandleConnectionAndTransaction(deleteCommand, user, password, databaseName, provider);

            deleteCommand.Cancel();
            deleteCommand.Parameters.Clear();
            deleteCommand.CommandText = TranslateSQL(s_sql);

            dataAdapter.DeleteCommand = deleteCommand;
        }

        /// <summary>
        /// Prepare an SQL-select statement
        /// </summary>
        internal void NewSelectCommand(string sql)
        {
            if (selectCommand == null)
            {
                CreateSelectCommand();
                selectCommand.Connection = conn;
            }

            selectCommand.Cancel();
            selectCommand.Parameters.Clear();
            selectCommand.CommandText = TranslateSQL(sql);

            if (isInTransaction)
                selectCommand.Transaction = transaction;
            else
                selectCommand.Transaction = null;

            dataAdapter.SelectCommand = selectCommand;
        }

        /// <summary>
        /// Prepare an SQL-select statement using a specific user, password, database and provider
        /// </summary>
        internal void NewSelectCommand(string sql, string user, string password, string databaseName, string provider)
        {
            // New command object, new connection object if necessary
            if (selectCommand == null)
                CreateSelectCommand();

            HandleConnectionAndTransaction(selectCommand, user, password, databaseName, provider);

            // HandleConnectionAndTransaction already sets the connection. This line also covers
            // the case where it got a null command, which can't happen here.
            selectCommand.Connection = conn;

            selectCommand.Cancel();
            selectCommand.Parameters.Clear();
            selectCommand.CommandText = TranslateSQL(sql);

            dataAdapter.SelectCommand = selectCommand;
        }

        /// <summary>
        /// Start a transaction
        /// </summary>
        internal string BeginTransaction()
        {
            string databaseMessage = "OK";

            try
            {
                // A second BeginTransaction while one is open is ignored, so nested calls share
                // one transaction. Note that conn must already be open for this overload.
                if (!isInTransaction)
                {
                    transaction = conn.BeginTransaction();
                    isInTransaction = true;
                }
            }
            catch (Exception e)
            {
                // Failures are returned as text rather than thrown. Callers must compare the
                // result with "OK".
                databaseMessage = e.Message;
                isInTransaction = false;
            }
            return databaseMessage;
        }

        /// <summary>
        /// Start a transaction using a specific user, password, database and provider
        /// </summary>
        internal string BeginTransaction(string user, string password, string databaseName, string provider)
        {
            string databaseMessage = "OK";

            try
            {

                // New connection object if necessary
                HandleConnectionAndTransaction(selectCommand, user, password, databaseName, provider);

                if (!isInTransaction)
                {
                    transaction = conn.BeginTransaction();
                    isInTransaction = true;
                }
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
                isInTransaction = false;
            }
            return databaseMessage;
        }

        /// <summary>
        /// Commit all changes and close the connection
        /// </summary>
        internal string Commit()
        {
            string databaseMessage = "OK";

            try
            {
                // Commit when no transaction is open still returns "OK", clears needsCommit and
                // closes the connection.
                if (isInTransaction)
                {
                    transaction.Commit();
                    isInTransaction = false;
                    sentRows.Clear();
                }
                needsCommit = false;
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            finally
            {
                // If Commit throws, isInTransaction stays true, so the connection stays open for a
                // Rollback.
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Does the database needs to commit at this moment?
        /// </summary>
        internal bool NeedsCommit()
        {
            return needsCommit;
        }

        /// <summary>
        /// Cancel any query in progress
        /// </summary>
        internal string Cancel()
        {
            string databaseMessage = "OK";
            try
            {
                if (selectCommand != null)
                    selectCommand.Cancel();

                if (updateCommand != null)
                    updateCommand.Cancel();

                if (insertCommand != null)
                    insertCommand.Cancel();

                if (deleteCommand != null)
                    deleteCommand.Cancel();
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            return databaseMessage;
        }

        /// <summary>
        /// Rollback and close the connection
        /// </summary>
        internal string Rollback()
        {
            string databaseMessage = "OK";
            try
            {
                if (isInTransaction)
                {
                    // If Rollback throws, the flag stays set and the connection is left open.
                    transaction.Rollback();
                    isInTransaction = false;
                    UnacceptSentRows();
                }
                needsCommit = false;
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Send the rows through the adapter; inside a transaction each is noted first.
        /// </summary>
        private void SendRows(DataRow[] dataRows)
        {
            if (isInTransaction)
            {
                foreach (DataRow row in dataRows)
                {
                    object[] before = null;
                    if (row.RowState != DataRowState.Added)
                    {
                        before = new object[row.Table.Columns.Count];
                        for (int i = 0; i < before.Length; i++)
                            before[i] = row[i, DataRowVersion.Original];
                    }
                    sentRows.Add(new object[] { row, row.RowState, before });
                }
            }
            UpdateDataAdapter(dataRows);
        }

        /// <summary>
        /// Put back as unsaved the rows the adapter took as saved in the transaction just rolled
        /// back, the last sent first: a new row is new again, a changed row changed from its values
        /// before, a deleted row deleted again. A row the adapter refused is left as it is.
        /// </summary>
        private void UnacceptSentRows()
        {
            for (int i = sentRows.Count - 1; i >= 0; i--)
            {
                DataRow row = (DataRow)sentRows[i][0];
                DataRowState state = (DataRowState)sentRows[i][1];
                object[] before = (object[])sentRows[i][2];
                if (state == DataRowState.Added && row.RowState == DataRowState.Unchanged)
                    row.SetAdded();
                else if (state == DataRowState.Modified && row.RowState == DataRowState.Unchanged)
                {
                    object[] after = row.ItemArray;
                    for (int c = 0; c < after.Length; c++)
                        if (!Equals(after[c], before[c])) row[c] = before[c];
                    row.AcceptChanges();
                    for (int c = 0; c < after.Length; c++)
                        if (!Equals(after[c], before[c])) row[c] = after[c];
                    if (row.RowState == DataRowState.Unchanged)
                        row.SetModified();
                }
                else if (state == DataRowState.Deleted && row.RowState == DataRowState.Detached)
                {
                    DataRow deleted = row.Table.Rows.Add(before);
                    deleted.AcceptChanges();
                    deleted.Delete();
                }
            }
            sentRows.Clear();
        }

        /// <summary>
        /// Execute single insert query
        /// </summary>
        internal string ExecuteInsertSQL(ref int numberOfRowsAffected)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";

                numberOfRowsAffected = insertCommand.ExecuteNonQuery();

                // needsCommit is raised only inside a transaction. Outside one, each statement is
                // already committed by the connection's autocommit.
                if (isInTransaction)
                    needsCommit = true;
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            finally
            {
                // Every execute closes the connection outside a transaction, so the next command
                // must reopen it through HandleConnectionAndTransaction.
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Execute single SQL select statement using update command
        /// </summary>
        internal string ExecuteNonQuerySQL(ref int numberOfRowsAffected)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";

                numberOfRowsAffected = nonqueryCommand.ExecuteNonQuery();

                if (isInTransaction)
                    needsCommit = true;
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Execute single SQL select statement using update command
        /// </summary>
        internal string ExecuteStoredProcedureSQL(ref int numberOfRowsAffected)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";

                // ODBC's call escape names each parameter with a "?": {call name(?, ?)}.
                if (providerType == "ODBC" && storedProcedureCommand.Parameters.Count > 0 && storedProcedureCommand.CommandText.EndsWith("}") && !storedProcedureCommand.CommandText.Contains("("))
                {
                    string marks = "?";
                    for (int i = 1; i < storedProcedureCommand.Parameters.Count; i++)
                        marks += ", ?";
                    storedProcedureCommand.CommandText = storedProcedureCommand.CommandText.TrimEnd('}') + "(" + marks + ")}";
                }
                numberOfRowsAffected = storedProcedureCommand.ExecuteNonQuery();

                if (isInTransaction)
                    needsCommit = true;
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }


        /// <summary>
        /// Execute update query
        /// </summary>
        internal string ExecuteUpdateSQL(ref int numberOfRowsAffected)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";

                numberOfRowsAffected = updateCommand.ExecuteNonQuery();

                if (isInTransaction)
                    needsCommit = true;
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Execute delete query
        /// </summary>
        internal string ExecuteDeleteSQL(ref int numberOfRowsAffected)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";

                numberOfRowsAffected = deleteCommand.ExecuteNonQuery();

                if (isInTransaction)
                    needsCommit = true;
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Delete rows in dataTable from database, using the DeleteCommand
        /// </summary>
        internal string DeleteFromTable(DataTable dataTable)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";
                // Update table with changed data.
                SendRows(dataTable.Select("", "", DataViewRowState.Deleted));

                if (isInTransaction)
                    needsCommit = true;
            }
            catch (Exception e)
            {
                databaseMessage = e.Message + " - Delete failed - table: " + dataTable.TableName;
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Insert rows in dataTable from database, using the InsertCommand
        /// </summary>
        internal string InsertIntoTable(DataTable dataTable)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";
                // Update only changed rows
                SendRows(dataTable.Select("", "", DataViewRowState.Added));

                if (isInTransaction)
                    needsCommit = true;
            }
            catch (Exception e)
            {
                databaseMessage = e.Message + " - Insert failed - table: " + dataTable.TableName;
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Update rows in dataTable from database, using the UpdateCommand
        /// </summary>
        internal string UpdateTable(DataTable dataTable)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";
                // Update only changed rows
                SendRows(dataTable.Select("", "", DataViewRowState.ModifiedCurrent));

                if (isInTransaction)
                    needsCommit = true;
            }
            catch (Exception e)
            {
                databaseMessage = e.Message + " - Update failed - table: " + dataTable.TableName;
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get all rows using the current SELECT-command, and assign them to the selected dataset
        /// </summary>
        internal string GetDataSetForSelectCommand(DataSet dataSet, string tableName)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";
                // This overload leaves the connection open after the fill. Outside a transaction
                // it relies on the adapter opening and closing a closed connection itself.
                if (isInTransaction)
                    selectCommand.Transaction = transaction;
                else
                    selectCommand.Transaction = null;

                // Fill the DataSet with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                if (tableName != null)
                    FillDataAdapter(dataSet, tableName);
                else
                    FillDataAdapter(dataSet);
            }
            catch (Exception e)
            {
                if (tableName != null)
                    databaseMessage = e.Message + " - Table: " + tableName;
                else
                    databaseMessage = e.Message;
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get all rows using the current SELECT-command, and assign them to the selected dataset
        /// </summary>
        internal string GetDataSetForSelectCommand(DataSet dataSet, string tableName, string user, string password, string databaseName, string provider)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";
                // New connection object if necessary, and new transaction if in transactionmode
                HandleConnectionAndTransaction(selectCommand, user, password, databaseName, provider);

                // Fill the DataSet with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                if (tableName != null)
                    FillDataAdapter(dataSet, tableName);
                else
                    FillDataAdapter(dataSet);
            }
            catch (Exception e)
            {
                if (tableName != null)
                    databaseMessage = e.Message + " - Table: " + tableName;
                else
                    databaseMessage = e.Message;
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get all rows using a specific SQL-select command, and assign them to the selected dataset
        /// </summary>
        internal string GetDataSet(DataSet dataSet, string tableName, string sql)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";
                selectCommand.Cancel();
                if (isInTransaction)
                    selectCommand.Transaction = transaction;
                else
                    selectCommand.Transaction = null;

                selectCommand.Parameters.Clear();
                selectCommand.CommandText = TranslateSQL(sql);

                // Fill the DataSet with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                if (tableName != null)
                    FillDataAdapter(dataSet, tableName);
                else
                    FillDataAdapter(dataSet);
            }
            catch (Exception e)
            {
                if (tableName != null)
                    databaseMessage = e.Message + " - Table: " + tableName;
                else
                    databaseMessage = e.Message;
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get all rows using a specific SQL-select command, and assign them to the selected dataset
        /// </summary>
        internal string GetDataSet(DataSet dataSet, string tableName, string sql, string user, string password, string databaseName, string provider)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";
                selectCommand.Cancel();
                // New connection object if necessary, and new transaction if in transactionmode
                HandleConnectionAndTransaction(selectCommand, user, password, databaseName, provider);

                selectCommand.Parameters.Clear();
                selectCommand.CommandText = TranslateSQL(sql);

                // Fill the DataSet with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                if (tableName != null)
                    FillDataAdapter(dataSet, tableName);
                else
                    FillDataAdapter(dataSet);
            }
            catch (Exception e)
            {
                if (tableName != null)
                    databaseMessage = e.Message + " - Table: " + tableName;
                else
                    databaseMessage = e.Message;
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get all rows using a specific SQL-select command, and assign them to the selected table
        /// </summary>
        internal string GetDataTable(DataTable dataTable, string sql)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";
                selectCommand.Cancel();
                if (isInTransaction)
                    selectCommand.Transaction = transaction;
                else
                    selectCommand.Transaction = null;

                selectCommand.Parameters.Clear();
                selectCommand.CommandText = TranslateSQL(sql);

                // Fill the DataSet with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                FillDataAdapter(dataTable);
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get all rows using a specific SQL-select command, and assign them to the selected table
        /// </summary>
        internal string GetDataTable(DataTable dataTable, string sql, string user, string password, string databaseName, string provider)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";
                selectCommand.Cancel();
                // Just in case - cesspool for bugs..
                selectCommand.Transaction = null;

                // New connection object if necessary, and new transaction if in transactionmode
                HandleConnectionAndTransaction(selectCommand, user, password, databaseName, provider);

                selectCommand.Parameters.Clear();
                selectCommand.CommandText = TranslateSQL(sql);

                // Fill the DataSet with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                FillDataAdapter(dataTable);
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get one single text value using a specific SQL-select command, and assign it to the text variable
        /// </summary>
        internal string GetText(string sql, ref string text)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";

                selectCommand.Cancel();
                // Just in case - cesspool for bugs..
                if (isInTransaction)
                    selectCommand.Transaction = transaction;
                else
                    selectCommand.Transaction = null;

                selectCommand.Parameters.Clear();
                selectCommand.CommandText = TranslateSQL(sql);

                // Fill the DataSet with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                object tmpText = selectCommand.ExecuteScalar();
                // No row gives the marker "NOTVALID". A SQL NULL comes back as DBNull, whose
                // ToString is an empty string.
                if (tmpText == null)
                    text = "NOTVALID";
                else
                    text = tmpText.ToString();

                databaseMessage = "OK";
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get one single text value using a specific SQL-select command, and assign it to the text variable
        /// </summary>
        internal string GetText(string sql, ref string text, string user, string password, string databaseName, string provider)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";

                selectCommand.Cancel();

                // New connection object if necessary, and new transaction if in transactionmode
                HandleConnectionAndTransaction(selectCommand, user, password, databaseName, provider);

                selectCommand.Parameters.Clear();
                selectCommand.CommandText = TranslateSQL(sql);

                // Fill the DataSet with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                object tmpText = selectCommand.ExecuteScalar();
                if (tmpText == null)
                    text = "NOTVALID";
                else
                    text = tmpText.ToString();

                databaseMessage = "OK";
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get one single date value using a specific SQL-select command, and assign it to the date variable
        /// </summary>
        internal string GetDate(string sql, ref string date)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";
                selectCommand.Cancel();
                // Just in case - cesspool for bugs..
                if (isInTransaction)
                    selectCommand.Transaction = transaction;
                else
                    selectCommand.Transaction = null;


                selectCommand.Parameters.Clear();
                selectCommand.CommandText = TranslateSQL(sql);

                // Fill the DataSet with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                date = ((DateTime)selectCommand.ExecuteScalar()).ToShortDateString();
                if (date == "")
                    date = "";

                databaseMessage = "OK";
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get one single date value using a specific SQL-select command, and assign it to the date variable
        /// </summary>
        internal string GetDate(string sql, ref string date, string user, string password, string databaseName, string provider)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";
                selectCommand.Cancel();

                // New connection object if necessary, and new transaction if in transactionmode
                HandleConnectionAndTransaction(selectCommand, user, password, databaseName, provider);

                selectCommand.Parameters.Clear();
                selectCommand.CommandText = TranslateSQL(sql);

                // Fill the DataSet with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                date = ((DateTime)selectCommand.ExecuteScalar()).ToShortDateString();
                if (date == "")
                    date = "";

                databaseMessage = "OK";
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get one single integer value using a specific SQL-select command, and assign it to the number variable
        /// </summary>
        internal string GetInteger(string sql, ref int number)
        {
            string databaseMessage;

            try
            {
                databaseMessage = "OK";

                // number is reset before the query, so on failure the caller sees 0 and not a
                // stale value.
                number = 0;
                selectCommand.Cancel();
                // Just in case - cesspool for bugs..
                if (isInTransaction)
                    selectCommand.Transaction = transaction;
                else
                    selectCommand.Transaction = null;

                selectCommand.Parameters.Clear();
                selectCommand.CommandText = TranslateSQL(sql);

                // Fill the DataSet with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                object newNumber = selectCommand.ExecuteScalar();
                // ExecuteScalar returns DBNull for a SQL NULL and null when there are no rows.
                // Only DBNull maps to 0 here. A null result passes to Convert.ToInt32, which
                // returns 0. A value outside the int range throws, and the exception text becomes
                // the returned message.
                if (newNumber != DBNull.Value)
                    number = Convert.ToInt32(newNumber);
                else
                    number = 0;

                databaseMessage = "OK";
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get one single integer value using a specific SQL-select command, and assign it to the number variable
        /// </summary>
        internal string GetInteger(string sql, ref int number, string user, string password, string databaseName, string provider)
        {
            string databaseMessage;

            try
            {
                databaseMessage = "OK";

                number = 0;
                selectCommand.Cancel();

                // New connection object if necessary, and new transaction if in transactionmode
                HandleConnectionAndTransaction(selectCommand, user, password, databaseName, provider);

                selectCommand.Parameters.Clear();
                selectCommand.CommandText = TranslateSQL(sql);

                // Fill the DataSet with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with

                object newNumber = selectCommand.ExecuteScalar();
                // SQL NULL gives 0. A value outside the int range, such as a NUMERIC(38,0) above
                // 2147483647, makes Convert.ToInt32 throw.
                if (newNumber != DBNull.Value)
                    number = Convert.ToInt32(newNumber);
                else
                    number = 0;

                databaseMessage = "OK";
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get next objectid from database objid_seq sequence using a specific (SELECT) SQL-select command
        /// </summary>
        internal string NextObjectId(ref int newObjectId)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";

                // The branch is chosen from the Provider property, not from the provider argument.
                // Both MSAccess and SQLServer use the SEQSP_ stored-procedure form. Every other
                // provider uses the sequence nextval from dual form.
                if (Provider == "MSAccess" || Provider == "SQLServer")
                    databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_objid_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newObjectId);
                else
                    databaseMessage = GetInteger("select objid_seq.nextval from dual", ref newObjectId);
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get next objectid from database objid_seq sequence using a specific (SELECT) SQL-select command and 
        /// a known database user using known user, password, database and provider
        /// </summary>
        internal string NextObjectId(ref int newObjectId, string user, string password, string databaseName, string provider)
        {
            string databaseMessage;
            try
            {
                databaseMessage = "OK";
                // Provider here is the instance property. The provider argument only decides how
                // the connection is opened.
                if (Provider == "MSAccess" || Provider == "SQLServer")
                    databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_objid_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newObjectId, user, password, databaseName, provider);
                else
                    databaseMessage = GetInteger("select objid_seq.nextval from dual", ref newObjectId, user, password, databaseName, provider);
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get next id from a specific sequence using a specific (SELECT) SQL-select command
        /// </summary>
        internal string NextSequenceId(ref int sequenceId, string sequenceName)
        {
            string databaseMessage;

            try
            {
                databaseMessage = "OK";
                // These fixed names map to sequences whose names differ from the key, for example
                // MDSKJEMA maps to maledskjema_seq. Any other name is used as it stands.
                if (sequenceName == "DOCUMENT")
                {
                    if (Provider == "MSAccess" || Provider == "SQLServer")
                        databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_document_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref sequenceId);
                    else
                        databaseMessage = GetInteger("select document_seq.nextval from dual", ref sequenceId);
                }
                else
                    if (sequenceName == "IMAGE")
                    {
                        if (Provider == "MSAccess" || Provider == "SQLServer")
                            databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_image_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref sequenceId);
                        else
                            databaseMessage = GetInteger("select image_seq.nextval from dual", ref sequenceId);
                    }
                    else
                        if (sequenceName == "TILSTAVL")
                        {
                            if (Provider == "MSAccess" || Provider == "SQLServer")
                                databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_tilstavl_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref sequenceId);
                            else
                                databaseMessage = GetInteger("select tilstavl_seq.nextval from dual", ref sequenceId);
                        }
                        else
                            if (sequenceName == "OBJECT")
                            {
                                if (Provider == "MSAccess" || Provider == "SQLServer")
                                    databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_objid_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref sequenceId);
                                else
                                    databaseMessage = GetInteger("select objid_seq.nextval from dual", ref sequenceId);
                            }
                            else
                                if (sequenceName == "RESOURCE")
                                {
                                    if (Provider == "MSAccess" || Provider == "SQLServer")
                                        databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_resid_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref sequenceId);
                                    else
                                        databaseMessage = GetInteger("select resid_seq.nextval from dual", ref sequenceId);
                                }
                                else
                                    if (sequenceName == "MDSKJEMA")
                                    {
                                        if (Provider == "MSAccess" || Provider == "SQLServer")
                                            databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_maledskjema_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref sequenceId);
                                        else
                                            databaseMessage = GetInteger("select maledskjema_seq.nextval from dual", ref sequenceId);
                                    }
                                    else
                                        if (sequenceName == "MDCHART")
                                        {
                                            if (Provider == "MSAccess" || Provider == "SQLServer")
                                                databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_maledkurver_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref sequenceId);
                                            else
                                                databaseMessage = GetInteger("select maledkurver_seq.nextval from dual", ref sequenceId);
                                        }
                                        else
                                            if (sequenceName == "GISCONNECT")
                                            {
                                                if (Provider == "MSAccess" || Provider == "SQLServer")
                                                    databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_gis_link_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref sequenceId);
                                                else
                                                    databaseMessage = GetInteger("select gis_link_seq.nextval from dual", ref sequenceId);
                                            }
                                            else
                                            {
                                                // Names not in the fixed list are checked before
                                                // they are concatenated into the SQL text. A
                                                // rejected name returns the message "Invalid
                                                // sequence name" and makes no database call.
                                                if (!IsValidSequenceName(sequenceName))
                                                    databaseMessage = "Invalid sequence name";
                                                else
                                                    if (Provider == "MSAccess" || Provider == "SQLServer")
                                                        databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_" + sequenceName + " @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref sequenceId);
                                                    else
                                                        databaseMessage = GetInteger("select " + sequenceName + ".nextval from dual", ref sequenceId);
                                            }
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            return databaseMessage;
        }

        /// <summary>
        /// Get next id from a specific sequence using a specific (SELECT) SQL-select command
        /// </summary>
        internal string NextSequenceId(ref int newobjectid, string s_seqname, string user, string password, string databaseName, string provider)
        {
            string databaseMessage;

            try
            {
                databaseMessage = "OK";
                if (s_seqname == "DOCUMENT")
                {
                    if (Provider == "MSAccess" || Provider == "SQLServer")
                        databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_document_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid, user, password, databaseName, provider);
                    else
                        databaseMessage = GetInteger("select document_seq.nextval from dual", ref newobjectid, user, password, databaseName, provider);
                }
                else
                    if (s_seqname == "IMAGE")
                    {
                        if (Provider == "MSAccess" || Provider == "SQLServer")
                            databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_image_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid, user, password, databaseName, provider);
                        else
                            databaseMessage = GetInteger("select image_seq.nextval from dual", ref newobjectid, user, password, databaseName, provider);
                    }
                    else
                        if (s_seqname == "TILSTAVL")
                        {
                            if (Provider == "MSAccess" || Provider == "SQLServer")
                                databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_tilstavl_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid, user, password, databaseName, provider);
                            else
                                databaseMessage = GetInteger("select tilstavl_seq.nextval from dual", ref newobjectid, user, password, databaseName, provider);
                        }
                        else
                            if (s_seqname == "OBJECT")
                            {
                                if (Provider == "MSAccess" || Provider == "SQLServer")
                                    databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_objid_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid, user, password, databaseName, provider);
                                else
                                    databaseMessage = GetInteger("select objid_seq.nextval from dual", ref newobjectid, user, password, databaseName, provider);
                            }
                            else
                                if (s_seqname == "RESOURCE")
                                {
                                    if (Provider == "MSAccess" || Provider == "SQLServer")
                                        databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_resid_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid, user, password, databaseName, provider);
                                    else
                                        databaseMessage = GetInteger("select resid_seq.nextval from dual", ref newobjectid, user, password, databaseName, provider);
                                }
                                else
                                    if (s_seqname == "MDSKJEMA")
                                    {
                                        if (Provider == "MSAccess" || Provider == "SQLServer")
                                            databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_maledskjema_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid, user, password, databaseName, provider);
                                        else
                                            databaseMessage = GetInteger("select maledskjema_seq.nextval from dual", ref newobjectid, user, password, databaseName, provider);
                                    }
                                    else
                                        if (s_seqname == "MDCHART")
                                        {
                                            if (Provider == "MSAccess" || Provider == "SQLServer")
                                                databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_maledkurver_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid, user, password, databaseName, provider);
                                            else
                                                databaseMessage = GetInteger("select maledkurver_seq.nextval from dual", ref newobjectid, user, password, databaseName, provider);
                                        }
                                        else
                                            if (s_seqname == "GISCONNECT")
                                            {
                                                if (Provider == "MSAccess" || Provider == "SQLServer")
                                                    databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_gis_link_seq @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid, user, password, databaseName, provider);
                                                else
                                                    databaseMessage = GetInteger("select gis_link_seq.nextval from dual", ref newobjectid, user, password, databaseName, provider);
                                            }
                                            else
                                            {
                                                // This is the same check as in the other overload.
                                                // The name goes into the SQL text and not into a
                                                // parameter.
                                                if (!IsValidSequenceName(s_seqname))
                                                    databaseMessage = "Invalid sequence name";
                                                else
                                                    if (Provider == "MSAccess" || Provider == "SQLServer")
                                                        databaseMessage = GetInteger("DECLARE @CURVAL NUMERIC(38,0) EXECUTE SEQSP_" + s_seqname + " @CURVAL OUTPUT SELECT @CURVAL as 'curval'", ref newobjectid, user, password, databaseName, provider);
                                                    else
                                                        databaseMessage = GetInteger("select " + s_seqname + ".nextval from dual", ref newobjectid, user, password, databaseName, provider);
                                            }
            }
            catch (Exception e)
            {
                databaseMessage = e.Message;
            }
            return databaseMessage;
        }

        /// <summary>
        /// Reads a specific blob from the database using an SQL-select command with one blob column
        /// </summary>
        internal string ReadBlob(string sql, ref System.IO.BinaryWriter binaryWriter)
        {
            byte[] byteBuffer = new byte[100];
            IDataReader localDataReader = null;
            IDbCommand localCommand = null;
            string localCommandMessage = "OK";
            try
            {
                localCommand = CreateNewCommand();
                localCommand.CommandText = TranslateSQL(sql);
                localCommand.Connection = conn;
                if (isInTransaction)
                {
                    localCommand.Transaction = transaction;
                }
                // SequentialAccess streams the column instead of loading the whole row into
                // memory. This is why the blob has to be read forward with increasing dataIndex
                // offsets and can't be re-read.
                localDataReader = localCommand.ExecuteReader(CommandBehavior.SequentialAccess);

                if (localCommandMessage != "OK")
                {
                    throw new DatabaseException(localCommandMessage);
                }

                bool hasRows = ((System.Data.Common.DbDataReader)localDataReader).HasRows;
                if (localDataReader.Read())
                {

                    int bufferSize = 100;
                    long bytesRead;
                    long dataIndex = 0;
                    dataIndex = 0;

                    // GetBytes copies at most bufferSize bytes starting at dataIndex and returns
                    // how many it copied. A full 100-byte chunk means more data may follow, so the
                    // loop keeps reading. For a 250-byte blob the reads return 100, 100 and then
                    // 50.
                    bytesRead = localDataReader.GetBytes(0, dataIndex, byteBuffer, 0, bufferSize);

                    // The loop ends on the first short read, which may be 0 bytes. For a blob of
                    // exactly 200 bytes the reads return 100, 100 and 0, and the final write below
                    // then adds nothing.
                    while (bytesRead == bufferSize)
                    {
                        // Write the outbuffer:
                        binaryWriter.Write(byteBuffer);
                        binaryWriter.Flush();

                        dataIndex = dataIndex + bufferSize;
                        bytesRead = localDataReader.GetBytes(0, dataIndex, byteBuffer, 0, bufferSize);
                    }
                    // Only the first bytesRead bytes of the last chunk are written. Writing the
                    // whole buffer here would append the leftover bytes from the previous chunk.
                    binaryWriter.Write(byteBuffer, 0, (Int32)bytesRead);
                    binaryWriter.Flush();

                }
                else
                {
                    // When the query returns no row, "NotFound" is reported and nothing is written
                    // to binaryWriter.
                    localCommandMessage = "NotFound";
                }
                if (!localDataReader.IsClosed)
                    localDataReader.Close();

            }
            catch (DatabaseException dbe)
            {
                if (localDataReader != null)
                    if (!localDataReader.IsClosed)
                        localDataReader.Close();

                localCommandMessage = dbe.DatabaseMessage;

            }
            catch (Exception e)
            {
                if (localDataReader != null)
                    if (!localDataReader.IsClosed)
                        localDataReader.Close();
                localCommandMessage = e.Message;

            }
            finally
            {
                if (localDataReader != null)
                    if (!localDataReader.IsClosed)
                        localDataReader.Close();

                if (localDataReader != null)
                {
                    // This cancels the shared selectCommand, not localCommand. Any select prepared
                    // on selectCommand is interrupted as a side effect.
                    selectCommand.Cancel();
                    localDataReader.Dispose();
                    localDataReader = null;
                }
                if (localCommand != null)
                {
                    localCommand.Dispose();
                    localCommand = null;
                }
            }

            return localCommandMessage;
        }

        /// <summary>
        /// Reads a specific blob from the database using an SQL-select command with one blob column
        /// </summary>
        internal string ReadBlob(string sql, ref System.IO.BinaryWriter binaryWriter, string user, string password, string databaseName, string provider)
        {
            byte[] byteBuffer = new byte[100];
            IDataReader localDataReader = null;
            IDbCommand localCommand = null;
            string localCommandMessage = "OK";

            try
            {
                localCommand = CreateNewCommand();
                // HandleConnectionAndTransaction opens a connection when no transaction is active.
                // The Connection assignment that follows sets the same conn again.
                HandleConnectionAndTransaction(localCommand, user, password, databaseName, provider);

                localCommand.CommandText = TranslateSQL(sql);
                localCommand.Connection = conn;

                localDataReader = localCommand.ExecuteReader(CommandBehavior.SequentialAccess);

                if (localCommandMessage != "OK")
                {
                    throw new DatabaseException(localCommandMessage);
                }

                bool hasRows = ((System.Data.Common.DbDataReader)localDataReader).HasRows;
                if (localDataReader.Read())
                {

                    int bufferSize = 100;
                    long bytesRead;
                    long dataIndex = 0;
                    dataIndex = 0;

                    bytesRead = localDataReader.GetBytes(0, dataIndex, byteBuffer, 0, bufferSize);

                    while (bytesRead == bufferSize)
                    {
                        // Write the outbuffer:
                        binaryWriter.Write(byteBuffer);
                        binaryWriter.Flush();

                        dataIndex = dataIndex + bufferSize;
                        bytesRead = localDataReader.GetBytes(0, dataIndex, byteBuffer, 0, bufferSize);
                    }
                    binaryWriter.Write(byteBuffer, 0, (Int32)bytesRead);
                    binaryWriter.Flush();

                }
                else
                {
                    localCommandMessage = "NotFound";
                }
                if (!localDataReader.IsClosed)
                    localDataReader.Close();

            }
            catch (DatabaseException dbe)
            {
                if (localDataReader != null)
                    if (!localDataReader.IsClosed)
                        localDataReader.Close();

                localCommandMessage = dbe.DatabaseMessage;
            }
            catch (Exception e)
            {
                if (localDataReader != null)
                    if (!localDataReader.IsClosed)
                        localDataReader.Close();
                localCommandMessage = e.Message;
            }
            finally
            {
                if (localDataReader != null)
                    if (!localDataReader.IsClosed)
                        localDataReader.Close();

                if (localDataReader != null)
                {
                    selectCommand.Cancel();
                    localDataReader.Dispose();
                    localDataReader = null;
                }
                if (localCommand != null)
                {
                    localCommand.Dispose();
                    localCommand = null;
                }
                // The connection is closed only outside a transaction, so a transaction that spans
                // several calls stays usable. The parameterless ReadBlob overload never closes it.
                if (!isInTransaction)
                    conn.Close();
            }

            return localCommandMessage;
        }

        #region DISPOSE METHOD

        /// <summary>
        /// Close the current database connection if it is still open
        /// </summary>
        public void Dispose()
        {
            // Close and then Dispose. Calling this more than once is harmless for conn.
            if (conn != null)
                conn.Close();

            if (conn != null)
                conn.Dispose();
        }
        #endregion
        #region GETDATATABLE FUNCTIONS

        /// <summary>
        /// Fetch the entire table strings into a DataTable, using a specific SQL-select command
        /// </summary>
        /// <param name="sql">SQL to execute</param>
        /// <returns>A filled DataTable on success</returns>
        internal DataTable GetDataTable(string sql)
        {
            DataTable dataTable = new DataTable();
            try
            {
                selectCommand.Cancel();
                // Just in case - cesspool for bugs..
                if (isInTransaction)
                    selectCommand.Transaction = transaction;
                else
                    selectCommand.Transaction = null;

                selectCommand.Parameters.Clear();
                selectCommand.CommandText = TranslateSQL(sql);

                // Fill the DataTable with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                FillDataAdapter(dataTable);
            }
            catch (Exception e)
            {
                // Unlike the string-returning overloads, this one throws and does not return a
                // message.
                throw new DatabaseException(e.Message, e.Message);
            }

            return dataTable;
        }

        /// <summary>
        /// Fetch the entire table strings into a DataTable, using a specific SQL-select command, user, password, database and provider
        /// </summary>
        /// <param name="sql">SQL to execute</param>
        /// <returns>A filled DataTable on success</returns>
        internal DataTable GetDataTable(string sql, string user, string password, string databaseName, string provider)
        {
            DataTable dataTable = new DataTable();
            try
            {
                selectCommand.Cancel();

                // New connection object if necessary, and new transaction if in transactionmode
                HandleConnectionAndTransaction(selectCommand, user, password, databaseName, provider);

                selectCommand.Parameters.Clear();
                selectCommand.CommandText = TranslateSQL(sql);

                // Fill the DataTable with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                FillDataAdapter(dataTable);

            }
            catch (Exception e)
            {
                throw new DatabaseException(e.Message, e.Message);
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }

            return dataTable;
        }
        #endregion
        #region INSERTINTOTABLE FUNCTIONS

        /// <summary>
        /// Inserts all rows, which are recently added (and not modified after that), in an existing dataTable, using an insert command
        /// </summary>
        /// <param name="dt">DataTable to be inserted</param>
        internal void InsertIntoTableFromDataTable(DataTable dt)
        {
            try
            {
                // Update only inserted rows from the datatable
                SendRows(dt.Select("", "", DataViewRowState.Added));

                if (isInTransaction)
                    needsCommit = true;

            }
            catch (Exception e)
            {
                // The message includes the table name so the caller can tell which table failed.
                // The raw provider message is passed separately.
                throw new DatabaseException(string.Format("{0} - Insert failed - table: {1}", e.Message, dt.TableName), e.Message);
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
        }
        #endregion
        #region UPDATETABLE FUNCTIONS

        /// <summary>
        /// Updates all rows, which are recently modified (and not modified after that), in an existing dataTable, using an update command
        /// </summary>
        /// <param name="dt">DataTable to be updated</param>
        internal void UpdateTableFromDataTable(DataTable dt)
        {
            try
            {
                // Update only updated rows from the datatable
                SendRows(dt.Select("", "", DataViewRowState.ModifiedCurrent));

                if (isInTransaction)
                    needsCommit = true;

            }
            catch (Exception e)
            {
                throw new DatabaseException(string.Format("{0} - Update failed - table: {1}", e.Message, dt.TableName), e.Message);
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
        }
        #endregion
        #region DELETEFROMTABLE FUNCTIONS

        /// <summary>
        /// Deletes all rows, which are recently deleted  in an existing dataTable, using a delete command
        /// </summary>
        /// <param name="dt">DataTable to be deleted rows from</param>
        internal void DeleteFromTableFromDataTable(DataTable dt)
        {
            try
            {
                // Update only deleted rows from the datatable
                SendRows(dt.Select("", "", DataViewRowState.Deleted));

                if (isInTransaction)
                    needsCommit = true;

            }
            catch (Exception e)
            {
                throw new DatabaseException(string.Format("{0} - Delete table failed - table: {1}", e.Message, dt.TableName), e.Message);
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
        }
        #endregion
        #region GETINTEGER FUNCTIONS

        /// <summary>
        /// Get one single integer value using a specific SQL-select command, and returns it
        /// </summary>
        /// <param name="sql">SQL to execute</param>
        /// <returns>A single integer value</returns>
        internal int GetInteger(string sql)
        {
            try
            {
                int number = 0;
                selectCommand.Cancel();

                // Just in case - cesspool for bugs..
                if (isInTransaction)
                    selectCommand.Transaction = transaction;
                else
                    selectCommand.Transaction = null;

                selectCommand.Parameters.Clear();
                selectCommand.CommandText = TranslateSQL(sql);

                // Fill the DataSet with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                object newNumber = selectCommand.ExecuteScalar();

                // SQL NULL and an empty result both end as 0, so the caller can't tell them apart
                // from a real 0.
                if (newNumber != DBNull.Value)
                    number = Convert.ToInt32(newNumber);
                else
                    number = 0;

                return number;
            }
            catch (Exception e)
            {
                throw new DatabaseException(e.Message, e.Message);
            }
        }

        /// <summary>
        /// Get one single integer value using a specific SQL-select command, and returns it
        /// </summary>
        /// <param name="sql">SQL to execute</param>
        /// <returns>A single integer value</returns>
        internal int GetInteger(string sql, string user, string password, string databaseName, string provider)
        {
            try
            {
                int number = 0;
                selectCommand.Cancel();

                // New connection object if necessary, and new transaction if in transactionmode
                HandleConnectionAndTransaction(selectCommand, user, password, databaseName, provider);

                selectCommand.Parameters.Clear();
                selectCommand.CommandText = TranslateSQL(sql);

                // Fill the DataSet with data. Note that you should have the SelectCommandText 
                // correct to fetch the data you want to work with
                object newNumber = selectCommand.ExecuteScalar();
                if (newNumber != DBNull.Value)
                    number = Convert.ToInt32(newNumber);
                else
                    number = 0;

                return number;
            }
            catch (Exception e)
            {
                throw new DatabaseException(e.Message, e.Message);
            }
            finally
            {
                if (!isInTransaction)
                    conn.Close();
            }
        }
        #endregion
        #region GETOUTPARAMETER FUNCTIONS

        /// <summary>
        /// Get an output parameter from the stored procedure
        /// If commandtype != STOREDPROC no value is found!
        /// Only works for Oracle
        /// </summary>
        internal object GetOutParameterForCommandType(string s_name, string commandType)
        {
            // Locate the command object holding the parameter, and add the parameter
            IDbCommand currentCommand;
            if (commandType == "Insert")
                currentCommand = insertCommand;
            else
                if (commandType == "Update")
                    currentCommand = updateCommand;
                else
                    if (commandType == "Delete")
                        currentCommand = deleteCommand;
                    else
                        if (commandType == "StoredProc")
                            currentCommand = storedProcedureCommand;
                        else
                            currentCommand = selectCommand;
            // Out values are available only after execution. A missing parameter name throws.
            return ((IDbDataParameter)currentCommand.Parameters[s_name]).Value;
        }

        #endregion
    }
}
