/*
 * Carries event data from sender to handler as public fields. cJTEventArgs holds an event type
 * plus whichever parameters, node, objects or sender name the chosen constructor fills, and leaves
 * the other fields null. cJTSearchEventArgs adds a query, a query list, a result DataSet and a
 * category.
 */
using System;
using System.Collections;

namespace FDVSQL
{
    /// <summary>
    /// Summary description for EventArgs.
    /// </summary>
    public class cJTEventArgs: EventArgs
    {		
        /// <summary>
        /// Set by every constructor; the parameterless one sets it to null.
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
        /// These two constructors fill only type, object and object kind, and the second also fills
        /// SenderName.
        /// </summary>
        public cJTEventArgs(string s_ev, object obj, string objtype)
        {
            EventType = s_ev;
            EventObject = obj;
            EventObjectType = objtype;
        }
        public cJTEventArgs(string s_ev, object obj, string objtype, string s_name)
        {
            EventType = s_ev;
            EventObject = obj;
            EventObjectType = objtype;		
            SenderName = s_name;
        }

        public cJTEventArgs(string s_ev, ArrayList ev_objs)
        {
            EventType = s_ev;
            EventObjects = ev_objs;
        }
        public cJTEventArgs(string s_ev, cNodeType ev_node)
        {
            EventType = s_ev;
            EventNode = ev_node;
        }
        /// <summary>
        /// Fills the same fields as the (string, ArrayList) and (string, cNodeType) overloads
        /// together, but takes the event type as the last argument.
        /// </summary>
        public cJTEventArgs(ArrayList ev_objs, cNodeType ev_node, string s_ev)
        {
            EventObjects = ev_objs;
            EventNode = ev_node;
            EventType = s_ev;
        }
        public cJTEventArgs(string s_ev, string s_par)
        {
            EventType = s_ev;
            EventParameter = s_par;
            // Setting EventNode to null here only restates the field default.
            EventNode = null;
        }
        public cJTEventArgs(string s_ev, string s_par, string s_par2)
        {
            EventType = s_ev;
            EventParameter = s_par;
            EventParameter2 = s_par2;
            EventNode = null;
        }	
        public cJTEventArgs(string s_ev, string s_par, string s_par2, string s_par3)
        {
            EventType = s_ev;
            EventParameter = s_par;
            EventParameter2 = s_par2;
            EventParameter3 = s_par3;
            EventNode = null;
        }
        public cJTEventArgs(string s_ev, string s_par, cNodeType ev_node)
        {
            EventType = s_ev;
            EventParameter = s_par;
            EventNode = ev_node;
        }
        public cJTEventArgs(string s_ev)
        {
            EventType = s_ev;
            EventNode = null;
        }
        public cJTEventArgs()
        {
            EventType = null;
            EventNode = null;
        }
    }
    /// <summary>
    /// The derived constructors run the parameterless base constructor first, which sets EventType
    /// and EventNode to null before they are assigned.
    /// </summary>
    public class cJTSearchEventArgs : cJTEventArgs
    {
        public cUserQuery Qry;
        public ArrayList QryList;
        public System.Data.DataSet SearchDS;
        public string SearchCat;

        /// <summary>
        /// For the older version's event arguments (WELDEBEX.cJTEventArgs), which derive from
        /// this class so that its search events pass this version's casts; they set their own
        /// fields.
        /// </summary>
        protected cJTSearchEventArgs()
        {
        }

        public cJTSearchEventArgs(string s_ev, cNodeType ev_node, cUserQuery qry) 
        {
            EventType = s_ev;
            EventNode = ev_node;
            // A null node leaves SearchCat null instead of throwing on ObjectCategory.
            if (ev_node != null) {SearchCat = ev_node.ObjectCategory;}
            Qry = qry;
        }
        /// <summary>
        /// Chains to the four-argument constructor with a null QryList.
        /// </summary>
        public cJTSearchEventArgs(string s_ev, System.Data.DataSet ds, string cat) :this(s_ev, ds, cat, null)
        {
            
        }
        /// <summary>
        /// Fills only EventType and the search fields, so EventNode stays null.
        /// </summary>
        public cJTSearchEventArgs(string s_ev, System.Data.DataSet ds, string cat, ArrayList qrylist)
		{
            SearchCat = cat;
			SearchDS = ds;
            EventType = s_ev;
            QryList = qrylist;
		}
    }
}
