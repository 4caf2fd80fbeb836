/*
 * Exception types that carry display text for the user. cValidateFormException and
 * cExplorerException look up their texts with cJTApplicationText.GetUserMessage by message key.
 * cValidateFieldException keeps the text it was given, and cJTException builds one from its
 * Message and Source.
 */
using System;
using FDVUserMessage;

namespace FDVLib
{
    #region ... cJTException ...
    public class cJTException : Exception
    {
        public cJTException()
        {
        }

        public string DatabaseMessage
        {
            get
            {
                // Joins the base message and the source with " - ". This class's constructor sets
                // neither of them.
                return Message + " - " + Source;
            }
        }
    }
    #endregion

    #region ... cValidateFieldException ...

    public class cValidateFieldException : Exception
    {
        private string s_DatabaseMessage;

        public cValidateFieldException()
        {
        }

        /// <summary>
        /// The text is kept only for DatabaseMessage; Exception.Message keeps its default wording.
        /// </summary>
        public cValidateFieldException(string s_message)
        {
            s_DatabaseMessage = s_message;
        }

        public string DatabaseMessage
        {
            get
            {
                return s_DatabaseMessage;
            }
        }
        
    }

    #endregion

    #region ... cValidteFormException ...

        public class cValidateFormException : Exception
        {

            private string s_DatabaseMessage;

            public cValidateFormException()
            {
            }

        public cValidateFormException(string s_message)
            {
                // The argument is first treated as a message key. If no text is found (null), the
                // argument itself is used.
                s_DatabaseMessage = cJTApplicationText.GetUserMessage(s_message);
                if (s_DatabaseMessage == null)
                {
                    s_DatabaseMessage = s_message;
                }
            }

            public string DatabaseMessage
            {
                get
                {
                    return s_DatabaseMessage;
                }
            }

            /// <summary>
            /// "Save" gives the CANNOTSAVE text; every other event gives UNVALIDFIELDS.
            /// </summary>
            public string GetJTEventMessage(string s_event)
            {
                if (s_event == "Save")
                {
                    return (cJTApplicationText.GetUserMessage("CANNOTSAVE"));
                }
                
                return (cJTApplicationText.GetUserMessage("UNVALIDFIELDS"));
      }

        }

#endregion

    #region ... cExplorerException ...
    public class cExplorerException : Exception
    {
        public cExplorerException()
        {
        }

        /// <summary>
        /// This is a method, not a property. "NewDetail" maps to CHOOSENODE, and any other event to
        /// UNVALIDFIELDS.
        /// </summary>
        public string DatabaseMessage(string s_event)
        {
            if (s_event == "NewDetail")
            {
                return (cJTApplicationText.GetUserMessage("CHOOSENODE"));
            }
            
            return (cJTApplicationText.GetUserMessage("UNVALIDFIELDS"));

        }

      }
    #endregion

    }
