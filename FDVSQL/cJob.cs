using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using JTLib;

namespace FDVSQL
{
	/// <summary>
	/// The work order stands once, in WELDEBEX (WELDEBEX.cJob, on cDBConn); the FDVSQL and QuadaNix
	/// callers reach it by this name with their DatabaseHandler and nodes converted, and, where they
	/// hold it as FDVSQL's cObject, through the cObject conversion (cWELDEBEXObject). The job events
	/// and the delete, which change the caller's node, hand the changes back into that node.
	/// </summary>
	public class cJob : WELDEBEX.cJob
	{
		public cJob(DatabaseHandler conn) : base(conn)
		{
		}

		public cJob(DatabaseHandler conn, string s_obj) : base(conn, s_obj)
		{
		}

		public cJob(DatabaseHandler conn, string s_obj, bool b_getdetails) : base(conn, s_obj, b_getdetails)
		{
		}

		public cJob(DatabaseHandler conn, DataRow jobrow, out DataSet ds_savedjob, string s_status, string s_text) : base(conn, jobrow, out ds_savedjob, s_status, s_text)
		{
		}

		public cJob(DatabaseHandler conn, cNodeType jtnode, string s_event) : base(conn, jtnode, s_event)
		{
		}

		public cJob(DatabaseHandler conn, cNodeType jsnode, cNodeType equipnode, out DataSet ds_savedjob, bool b_save, string s_status) : base(conn, jsnode, equipnode, out ds_savedjob, b_save, s_status)
		{
		}

		public static string DecodeJobEvent(DatabaseHandler conn, ref cNodeType jtnode, string s_event, bool b_nomessage, bool b_frompackage)
		{
			return DecodeJobEvent(conn, ref jtnode, s_event, b_nomessage, b_frompackage, null, true, true);
		}

		public static string DecodeJobEvent(DatabaseHandler conn, ref cNodeType jtnode, string s_event, bool b_nomessage, bool b_frompackage, string s_provider)
		{
			return DecodeJobEvent(conn, ref jtnode, s_event, b_nomessage, b_frompackage, s_provider, true, true);
		}

		public static string DecodeJobEvent(DatabaseHandler conn, ref cNodeType jtnode, string s_event, bool b_nomessage, bool b_frompackage, string s_provider, bool b_checkconditions, bool b_setdates)
		{
			WELDEBEX.cNodeType node = jtnode;
			string s_ret = WELDEBEX.cJob.DecodeJobEvent(conn, ref node, s_event, b_nomessage, b_frompackage, s_provider, b_checkconditions, b_setdates);
			cFunctions.CopyFields(node, jtnode);
			return s_ret;
		}

		public static string DeleteJob(DatabaseHandler conn, ref cNodeType jtnode)
		{
			return DeleteJob(conn, ref jtnode, true);
		}

		public static string DeleteJob(DatabaseHandler conn, ref cNodeType jtnode, bool b_ask)
		{
			WELDEBEX.cNodeType node = jtnode;
			string s_ret = WELDEBEX.cJob.DeleteJob(conn, ref node, b_ask);
			cFunctions.CopyFields(node, jtnode);
			return s_ret;
		}
	}
}
