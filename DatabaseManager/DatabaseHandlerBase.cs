/*
 * Gives data-access subclasses a shared database handler, created on first construction if none is
 * set yet, and protected helpers that run SQL into a DataTable or fetch the next sequence id
 * through it.
 */
using System.Data;
using CommonLibraries.DatabaseManager;

namespace DatabaseManager
{
	public class DatabaseHandlerBase
	{
		public DatabaseHandlerBase()
			:base()
		{
			if (ActiveDatabase.DatabaseHandler == null)
				ActiveDatabase.DatabaseHandler = global::FDVLib.HelpClasses.CreateNewDatabaseHandler();
		}

		protected DataTable GetDataTableFromSQL(string sqlQuery)
		{
			return GetDataTableFromSQL(sqlQuery, string.Empty);
		}

		protected DataTable GetDataTableFromSQL(string sqlQuery, string dataTableName)
		{
			DataTable dataTable = new DataTable();
			dataTable.TableName = dataTableName;

			// The handler's result replaces the table built above, so the name is set again, and
			// only on a non-null result.
			dataTable = ActiveDatabase.DatabaseHandler.GetDataTable(sqlQuery);
			if (dataTable != null && !string.IsNullOrEmpty(dataTableName))
				dataTable.TableName = dataTableName;

			return dataTable;
		}

		protected static int GetNextSequenceId(string sequenceName)
		{
			int id = 0;
			string responce = ActiveDatabase.DatabaseHandler.NextSequenceId(ref id, sequenceName);
			// Any response other than "OK" is raised as a DatabaseException carrying that text.
			if (responce != "OK")
				throw new DatabaseException(responce);

			return id;
		}
	}
}
