using System.Collections;
using System;
using JTDBConn;

namespace WELDEBEX
{
	/// <summary>
	/// Summary description for cJTEventArgs.
	/// </summary>
	public class cJTEventArgs : FDVSQL.cJTSearchEventArgs 
	{// This class holds attributes used to describe a trigger taking place in the application
		/// <summary>
		/// Event data passed between screens; each constructor fills only its own fields, and the
		/// rest stay null. The fields are the newer version's (FDVSQL), so one event passes the
		/// casts of both versions' windows; the node is held there, and read here as this
		/// version's node (converted once for each node set). The class derives from the newer
		/// version's search arguments, so that this version's cJTSearchEventArgs, which derives
		/// from this class, is also the newer version's search event with its result set,
		/// category and query list.
		/// </summary>
		private cNodeType eventnode;
		private FDVSQL.cNodeType eventnodeset;
		public new cNodeType EventNode
		{
			get
			{
				if (!ReferenceEquals(base.EventNode, eventnodeset))
				{
					eventnodeset = base.EventNode;
					eventnode = eventnodeset;
				}
				return eventnode;
			}
			set
			{
				eventnode = value;
				eventnodeset = value;
				base.EventNode = eventnodeset;
			}
		}
			
		/// <summary>
		/// EventObjectType names the kind of EventObject so the receiver can cast it.
		/// </summary>
		public cJTEventArgs(string s_ev, object obj, string objtype)
		{// Constructor
			EventType=s_ev;
			EventObject=obj;
			EventObjectType=objtype;
		}
		public cJTEventArgs(string s_ev, object obj, string objtype, string s_name)
		{// Constructor
			EventType=s_ev;
			EventObject=obj;
			EventObjectType=objtype;
			SenderName=s_name;
		}
		public cJTEventArgs(string s_ev, ArrayList ev_objs)
		{// Constructor
			EventType=s_ev;
			EventObjects=ev_objs;
		}
		public cJTEventArgs(string s_ev, cNodeType ev_node)
		{// Constructor
			EventType=s_ev;
			EventNode=ev_node;
		}
		public cJTEventArgs(ArrayList ev_objs, cNodeType ev_node, string s_ev)
		{// Constructor
			EventObjects=ev_objs;
			EventNode=ev_node;
			EventType=s_ev;
		}

		/// <summary>
		/// Only the string parameters are set here; EventObject and EventObjects stay null.
		/// </summary>
		public cJTEventArgs(string s_ev, string s_par)
		{// Constructor
			EventType=s_ev;
			EventParameter=s_par;
			EventNode=null;
		}
		public cJTEventArgs(string s_ev, string s_par, string s_par2)
		{// Constructor
			EventType=s_ev;
			EventParameter=s_par;
			EventParameter2=s_par2;
			EventNode=null;
		}
		public cJTEventArgs(string s_ev, string s_par, string s_par2, string s_par3)
		{// Constructor
			EventType=s_ev;
			EventParameter=s_par;
			EventParameter2=s_par2;
			EventParameter3=s_par3;
			EventNode=null;
		}
		public cJTEventArgs(string s_ev, string s_par, cNodeType ev_node)
		{// Constructor
			EventType=s_ev;
			EventParameter=s_par;
			EventNode=ev_node;
		}
		public cJTEventArgs(string s_ev)
		{// Constructor
			EventType=s_ev;
			EventNode=null;
		}
		/// <summary>
		/// Gives an empty event; the caller is expected to set the fields it needs.
		/// </summary>
		public cJTEventArgs()
		{// Constructor
			EventType=null;
			EventNode=null;
		}
	}
}
