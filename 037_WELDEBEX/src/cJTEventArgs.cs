using System.Collections;
using System;
using JTDBConn;

namespace WELDEBEX
{
	/// <summary>
	/// Summary description for cJTEventArgs.
	/// </summary>
	public class cJTEventArgs : System.EventArgs 
	{// This class holds attributes used to describe a trigger taking place in the application
		/// <summary>
		/// Event data passed between screens; each constructor fills only its own fields, and the
		/// rest stay null.
		/// </summary>
		public string EventType;
		public string EventParameter;
		public string EventParameter2;
		public string EventParameter3;
		public cNodeType EventNode;
		public ArrayList EventObjects;
		public object EventObject;
		public object EventTag;
		public string EventObjectType;
		public string SenderName;
			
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
