using System;
using CommonLibraries.DatabaseManager;

namespace FDVUserMessage
{
    /// <summary>
    /// Turns a database error into the text shown to the user.
    /// </summary>
    public class ExceptionHandler
    {
        /// <summary>
        /// The database message (or, when it is missing, the inner exception's message), first line
        /// only and without the leading Oracle code: "ORA-00942: table or view does not exist\nORA-06512: at line 1"
        /// gives "table or view does not exist".
        /// </summary>
        public static string GetNiceMessageFromException(DatabaseException exception)
        {
            string s_message = exception.DatabaseMessage;
            if (string.IsNullOrEmpty(s_message))
            {
                s_message = exception.InnerException != null ? exception.InnerException.Message : exception.Message;
            }
            s_message = s_message.Trim();
            int i_eol = s_message.IndexOfAny(new char[] { '\r', '\n' });
            if (i_eol > 0)
            {
                s_message = s_message.Substring(0, i_eol);
            }
            // "ORA-nnnnn: " is ten characters plus the blank.
            if (s_message.Length > 11 && s_message.StartsWith("ORA-") && s_message[9] == ':')
            {
                s_message = s_message.Substring(10).Trim();
            }
            return s_message;
        }
    }
}
