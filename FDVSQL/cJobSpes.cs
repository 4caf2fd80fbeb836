using System;
using CommonLibraries.DatabaseManager;

namespace FDVSQL
{
	/// <summary>
	/// The job specification stands once, in WELDEBEX (WELDEBEX.cJobSpes, on cDBConn); the FDVSQL and
	/// QuadaNix callers reach it by this name with their DatabaseHandler converted, and, where they
	/// hold it as FDVSQL's cObject, through the cObject conversion (cWELDEBEXObject).
	/// </summary>
	public class cJobSpes : WELDEBEX.cJobSpes
	{
		public cJobSpes(DatabaseHandler conn) : base(conn)
		{
		}

		public cJobSpes(DatabaseHandler conn, string s_obj) : base(conn, s_obj)
		{
		}

		public cJobSpes(DatabaseHandler conn, string scat, int ilevel) : base(conn, scat, ilevel)
		{
		}
	}
}
