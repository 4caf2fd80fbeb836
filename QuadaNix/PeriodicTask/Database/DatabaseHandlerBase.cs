/*
 * Base for database handlers. The constructor makes sure the shared ActiveDatabase.DatabaseHandler
 * exists. The helpers run queries and fetch sequence numbers through that handler, and turn any
 * status string other than "OK" into a DatabaseException.
 */
using System.Data;
using CommonLibraries.DatabaseManager;

namespace QuadaNix.PeriodicTask.Database
{
    public class DatabaseHandlerBase
    {
        public DatabaseHandlerBase()
        {
            // The handler is static shared state: the first handler constructed creates it, and
            // later ones reuse it.
            if (ActiveDatabase.DatabaseHandler == null)
            {
                ActiveDatabase.DatabaseHandler = FDVLib.HelpClasses.CreateNewDatabaseHandler();
            }
        }

        protected DataTable GetDataTableFromSQL(string sqlQuery)
        {
            return GetDataTableFromSQL(sqlQuery, string.Empty);
        }

        protected DataTable GetDataTableFromSQL(string sqlQuery, string dataTableName)
        {
            DataTable result = new DataTable()
            {
                TableName = dataTableName,
            };
            // The handler fills result in place and returns a status string instead of throwing.
            string resstr = ActiveDatabase.DatabaseHandler.GetDataTable(result, sqlQuery);
            if (resstr != "OK")
            {
                throw new DatabaseException(resstr);
            }

            return result;
        }

        protected static int GetNextSequenceId(string sequenceName)
        {
            int iId = 0;
            // The new id comes back through the ref parameter, and the returned string only
            // reports success or the error.
            string str = ActiveDatabase.DatabaseHandler.NextSequenceId(ref iId, sequenceName);
            if (str != "OK")
            {
                throw new DatabaseException(str);
            }
            return iId;
        }
    }
}
