/*
 * Holds process-wide static values for the current user, database name, connection string and
 * shared DatabaseHandler.
 */
namespace CommonLibraries.DatabaseManager
{
    public class ActiveDatabase
    {
        public static string CurrentUser{get;set;}
        public static string CurrentDatabase { get; set; }
        public static DatabaseHandler DatabaseHandler { get; set; }
        public static string ConnectionString { get; set; }
    }
}
