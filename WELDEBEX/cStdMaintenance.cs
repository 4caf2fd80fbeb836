using JTDBConn;
using JTUserMessage;

namespace WELDEBEX
{
	/// <summary>
	/// Summary description for cStdMaintenance.
	/// </summary>
	public class cStdMaintenance
	{
		/// <summary>
		/// Holds no state and does nothing.
		/// </summary>
		public cStdMaintenance()
		{
		}
	}
}
