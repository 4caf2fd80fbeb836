/*
 * An exception whose constructor treats its argument as a key for
 * cJTApplicationText.GetUserMessage and stores the looked-up user text. If the lookup gives null,
 * the raw argument is kept. GetJTEventMessage maps the "Save" event to the CANNOTSAVE text and any
 * other event to UNVALIDFIELDS.
 */
using System;
using JTLib;

namespace JTLib
{
    public class cValidateFormException : System.Exception 
    {
        #region variables
        private string s_jtmessage;
        #endregion

        #region constructors
        public cValidateFormException()
        {
        }
        #endregion

        #region constructor
        public cValidateFormException(string s_message) 
        {
            s_jtmessage = cJTApplicationText.GetUserMessage(s_message);
            // A key with no entry is therefore shown as is, so callers can pass either a key or
            // ready text.
            if (s_jtmessage == null)
            {
                s_jtmessage = s_message;
            }
        }
        #endregion

        #region properties
        public string JTMessage
        {
            get { return s_jtmessage; }
        }
        #endregion

        #region methods
        public string GetJTEventMessage(string s_event)
        {
            if (s_event == "Save")
            { return cJTApplicationText.GetUserMessage("CANNOTSAVE"); }
            else
            { return cJTApplicationText.GetUserMessage("UNVALIDFIELDS"); }
        }        
        #endregion
    }
}
