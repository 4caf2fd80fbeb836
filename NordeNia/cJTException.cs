/*
 * An exception whose JTMessage joins the base Message and Source with " - " between them.
 */
using System;

namespace NordeNia
{
    public  class cJTException : System.Exception 
    {
        public cJTException() 
        {   
        }

        #region error_message
        public string JTMessage
        {
            get { return base.Message + " - " + base.Source; }
        }
        #endregion
    
    }
}
