/*
 * Holds process-wide static slots for the current user, database, connection and connection
 * string.
 */
namespace JTDBConn
{
    public class cActiveConn
    {
        public static string CurrentUser;
        public static string CurrentDB;

        public static cDBConn ActiveConn;

        public static string ConnectionString;
    }
}
