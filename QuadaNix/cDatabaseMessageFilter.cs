using System.Windows.Forms;
using CommonLibraries.DatabaseManager;


using FDVSQL;

namespace QuadaNix
{
    /// <summary>
    /// Filter that, by returning true, swallows every message it sees, so queued clicks are thrown
    /// away while it is installed.
    /// </summary>
    public class cDatabaseMessageFilter : IMessageFilter
    {
        // spriecava(onmoguvava) application messages predi toa da se refreshira messge queue.
        // use ova za da se izbegne sluchajno dvklikanje na greshka poraka. 
        public bool PreFilterMessage(ref Message m)
        {
            return true;
        }
    }
}
