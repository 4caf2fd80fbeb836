/*
 * Holds process-wide static state for the active database session: current user and database name,
 * the active connection object and connection string, and a configuration prefix that starts out
 * empty.
 */
namespace JTDBConn
{
	/// <summary>
	/// Summary description for RemoteInfo.
	/// </summary>
    public class cActiveConn
    {
        public static string CurrentUser;

        public static string CurrentDB;

        public static cDBConn ActiveConn;
        public static string ConnectionString;

        public static string ConfPrefix ="";
    }

}
