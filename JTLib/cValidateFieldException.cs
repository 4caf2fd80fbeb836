/*
 * An exception carrying a caller-supplied text in JTMessage. The parameterless constructor leaves
 * it null, and neither constructor passes the text to base Exception, so Message keeps its default
 * text.
 */
using System;

namespace JTLib
{
    public class cValidateFieldException : System.Exception 
    {
        #region variables
        private string s_jtmessage;
        #endregion

        #region constructors

        public cValidateFieldException()
        {          
        }
  
        public cValidateFieldException(string s_message)
        {
            s_jtmessage = s_message;
        }
        #endregion

        #region properties

        public string JTMessage
        {
            get { return s_jtmessage; }
        }
        #endregion
    }
}
