using System;
using System.Data;
using CommonLibraries.DatabaseManager;

namespace InitiativeModule.Database
{
	/// <summary>
	/// Basklass för alla databasklasserna, tex. EmployerDatabase.cs.
	/// Implementerar all funktionalitet som ska finnas med i dom andra
	/// databasklasserna.
	/// </summary>
	public class DatabaseHandlerBase
	{
		public DatabaseHandlerBase()
		{
			// The handler is static and shared, so only the first instance creates it and later
			// ones reuse it.
			if (ActiveDatabase.DatabaseHandler == null)
			{
				ActiveDatabase.DatabaseHandler = FDVLib.HelpClasses.CreateNewDatabaseHandler();
			}
		}

		/// <summary>
		/// Metoden kör sql-frågan och returnerar en Datatabell vid lyckat anrop.
		/// Om något fel uppstår när sql-frågan ska köras kastas ett undantag.
		/// </summary>
		/// <param name="sqlQuery"></param>
		/// <returns></returns>
		protected DataTable GetDataTableFromSQL(string sqlQuery)
		{
			return GetDataTableFromSQL(sqlQuery, String.Empty);
		}

		/// <summary>
		/// Metoden kör sql-frågan och returnerar en Datatabell vid lyckat anrop.
		/// Om något fel uppstår när sql-frågan ska köras kastas ett undantag.
		/// </summary>
		/// <param name="sqlQuery"></param>
		/// <param name="dataTableName"></param>
		/// <returns></returns>
		protected DataTable GetDataTableFromSQL(string sqlQuery, string dataTableName)
		{
			var dt = ActiveDatabase.DatabaseHandler.GetDataTable(sqlQuery);

			// Only names a non-null table, and only when a name is given.
			if (dt != null && !String.IsNullOrEmpty(dataTableName))
			{
				dt.TableName = dataTableName;
			}

			return dt;
		}

		/// <summary>
		/// Metoden hämtar nästa värde för sekvensen angiven i parametern sequenceName
		/// </summary>
		/// <param name="sequenceName"></param>
		/// <returns></returns>
		protected static int GetNextSequenceId(string sequenceName)
		{
			var nextID = 0;

			// Being static, this skips the constructor, so an instance must already have set the
			// handler.
			string res = ActiveDatabase.DatabaseHandler.NextSequenceId(ref nextID, sequenceName);

			// Any status other than "OK" is thrown with that text as its message.
			if (res != "OK")
			{
				throw new DatabaseException(res);
			}

			return nextID;
		}

	}
}
