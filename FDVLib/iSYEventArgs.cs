/*
 * Carries an event payload: an event type string plus optional string parameters, an object, its
 * type name and a sender name. Each constructor fills only the fields it takes and leaves the rest
 * null. All fields are public and mutable, so handlers can read or set any of them, including
 * EventTag, which no constructor sets.
 */
using System;

namespace FDVLib
{
    public class ISYEventArgs : System.EventArgs
    {
        public string EventType;
        public string EventParameter;
        public string EventParameter2;
        public string EventParameter3;
        public object EventObject;
        public object EventTag;
        public string EventObjectType;
        public string SenderName;
        
        public ISYEventArgs(string s_ev, object obj, string objtype)
        {
            EventType = s_ev;
            EventObject = obj;
            EventObjectType = objtype;
        }

        public ISYEventArgs(string s_ev, object obj, string objtype, string s_name)
        {
            EventType = s_ev;
            EventObject = obj;
            EventObjectType = objtype;
            SenderName = s_name;
        }
        public ISYEventArgs(string s_ev, string s_par)
        {
            EventType = s_ev;
            EventParameter = s_par;
        }
        public ISYEventArgs(string s_ev, string s_par, string s_par2)
        {
            EventType = s_ev;
            EventParameter = s_par;
            EventParameter2 = s_par2;
        }
        public ISYEventArgs(string s_ev, string s_par, string s_par2, string s_par3)
        {
            EventType = s_ev;
            EventParameter = s_par;
            EventParameter2 = s_par2;
            EventParameter3 = s_par3;
        }

        public ISYEventArgs(string s_ev)
        {
            EventType = s_ev;
        }
        /// <summary>
        /// Leaves EventType null as well, so handlers that read it get null.
        /// </summary>
        public ISYEventArgs()
        {
            EventType = null;
        }
    }
}
