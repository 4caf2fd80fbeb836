using System.Linq;
//
using CommonLibraries.DatabaseManager;
using FDVLib;

namespace FDVSQL
{
    /// <summary>
    /// Returns Code tables from old ISYE database.
    /// </summary>
    public class cISYECodes : cObject
    {
        /// <summary>
        /// Uses the given connection; no data set is built.
        /// </summary>
        public cISYECodes(DatabaseHandler conn)
        {
            this.activeconn = conn;
        }
        /// <summary>
        /// s_cat is not used; this overload also builds the data set.
        /// </summary>
        public cISYECodes(DatabaseHandler conn, string s_cat) : this(conn)
        {
            this.CreateDataSet();
        }
    }
}
