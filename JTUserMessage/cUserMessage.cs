using System;
using System.Linq;
using System.Windows.Forms;
using JTDBConn;
using Microsoft.VisualBasic;

namespace JTUserMessage
{
    /// <summary>
    /// Messages and questions to the user of the JT parts. The answers come back as the text of the
    /// button the user pressed ("Yes", "No", "Cancel", "OK"), which the callers compare with.
    /// </summary>
    public class cUserMessage
    {
        /// <summary>
        /// While true, messages and exceptions are not shown (set around work that runs without a
        /// user, and switched back off before an error is to be shown). Questions are still asked.
        /// </summary>
        public static bool SuppressMessages { get; set; }

        public static void ShowMessage(string s_message)
        {
            ShowMessage(s_message, "");
        }

        public static void ShowMessage(string s_message, string s_caption)
        {
            Show(s_message, s_caption, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Shows an exception that nothing else handled: a database error by its JT message, any
        /// other by its message.
        /// </summary>
        public static void ExceptionHandling(Exception exc)
        {
            Show(GetExceptionText(exc), "", MessageBoxIcon.Error);
        }

        /// <summary>
        /// The text that ExceptionHandling shows for an exception.
        /// </summary>
        public static string GetExceptionText(Exception exc)
        {
            if (exc == null)
            {
                return "";
            }
            cDBException dbexc = exc as cDBException;
            if (dbexc != null && !string.IsNullOrEmpty(dbexc.JTMessage))
            {
                return dbexc.JTMessage;
            }
            return exc.Message;
        }

        public static string AskMessageYesNo(string s_message, string s_caption)
        {
            return MessageBox.Show(s_message, s_caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question).ToString();
        }

        public static string AskMessageYesNoCancel(string s_message, string s_caption)
        {
            return MessageBox.Show(s_message, s_caption, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question).ToString();
        }

        public static string AskMessageOKCancel(string s_message, string s_caption)
        {
            return MessageBox.Show(s_message, s_caption, MessageBoxButtons.OKCancel, MessageBoxIcon.Question).ToString();
        }

        /// <summary>
        /// Asks for one line of text; "" when the user cancels.
        /// </summary>
        public static string VBInputBox(string s_prompt)
        {
            return Interaction.InputBox(s_prompt, "", "", -1, -1);
        }

        private static void Show(string s_message, string s_caption, MessageBoxIcon icon)
        {
            if (SuppressMessages)
            {
                return;
            }
            // Windows gives a message box without owner the active window, so one shown while a
            // window stays on top (the "Henter data ..." box of a window's loading) stands above it;
            // Mono gives it the main window, under that box: it is given the window on top.
            MessageBox.Show(Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.TopMost), s_message, s_caption, MessageBoxButtons.OK, icon);
        }
    }
}
