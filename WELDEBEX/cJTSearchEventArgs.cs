using System.Collections;
using System.Data;
using JTDBConn;

namespace WELDEBEX
{
	/// <summary>
	/// Summary description for cJTSearchEventArgs.
	/// </summary>
	public class cJTSearchEventArgs : cJTEventArgs 
	{// This class holds attributes used to describe a trigger taking place in the application
		// The result set, category and query list are the newer version's fields (see cJTEventArgs);
		// the query is this version's own.
		public new cUserQuery Qry;
		public double TimeConsumption;

		/// <summary>
		/// SearchCat is only taken from the node when the node is not null; otherwise it stays
		/// null.
		/// </summary>
		public cJTSearchEventArgs(string s_ev, cNodeType ev_node, cUserQuery qry)
		{// Constructor
			EventType=s_ev;
			EventNode=ev_node;
            if (ev_node != null)
            {
                SearchCat = ev_node.ObjectCategory;
            }
			Qry=qry;
		}
		public cJTSearchEventArgs(string s_ev, DataSet ds, string cat)
			: this(s_ev, ds, cat, null)
		{// Constructor
		}
		/// <summary>
		/// Both shorter constructors pass on here, with the query list null and the time 0 when
		/// they are not given.
		/// </summary>
		public cJTSearchEventArgs(string s_ev, DataSet ds, string cat, ArrayList qrylist)
			: this(s_ev, ds, cat, qrylist, 0)
		{
		}
		/// <summary>
		/// TimeConsumption is stored as given, with no unit set here.
		/// </summary>
		public cJTSearchEventArgs(string s_ev, DataSet ds, string cat, ArrayList qrylist, double timecons)
		{
			SearchCat=cat;
			SearchDS=ds;
			EventType=s_ev;
			QryList=qrylist;
			TimeConsumption=timecons;
		}
	}
}
