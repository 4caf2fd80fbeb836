/*
 * An exception whose JTMessage turns an event name into a user message via cJTApplicationText:
 * "NewDetail" gives the CHOOSENODE text, and any other event gives the UNVALIDFIELDS text.
 */
using System;
using JTLib;

namespace JTLib
{
    public class cExplorerException : System.Exception 
    {
        #region constructors

        public cExplorerException()
        {
        }
        #endregion

        #region methods

        public string JTMessage(string s_event)
        {
            if (s_event == "NewDetail")
            { return cJTApplicationText.GetUserMessage("CHOOSENODE"); }
            else
            { return cJTApplicationText.GetUserMessage("UNVALIDFIELDS"); }
        }

        #endregion
    }
}
