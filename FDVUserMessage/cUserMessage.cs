using System;
using System.Linq;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using Microsoft.VisualBasic;

namespace FDVUserMessage
{
    /// <summary>
    /// Messages and questions to the user. The answers come back as the text of the button the
    /// user pressed ("Yes", "No", "Cancel", "OK"), which the callers compare with.
    /// </summary>
    public class cUserMessage
    {
        /// <summary>
        /// While true, messages and exceptions are not shown (set around work that runs without a
        /// user, and switched back off before an error is to be shown). Questions are still asked.
        /// </summary>
        public static bool SuppressMessages { get; set; }

        /// <summary>
        /// Set by cStartData from JTDebugMode ("J" shows the debug messages).
        /// </summary>
        public static bool DebugMessageShown { get; set; }

        public static void ShowMessage(string s_message)
        {
            ShowMessage(s_message, "");
        }

        public static void ShowMessage(string s_message, string s_caption)
        {
            Show(s_message, s_caption, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Progress of the start, shown only in debug mode.
        /// </summary>
        public static void ShowDebugMessage(string s_message)
        {
            if (DebugMessageShown)
            {
                ShowMessage(s_message, "Debug");
            }
        }

        /// <summary>
        /// Shows an exception that nothing else handled: a database error by its database message,
        /// any other by its message; in debug mode with where it came from.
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
            string s_text = exc is DatabaseException ? ExceptionHandler.GetNiceMessageFromException((DatabaseException)exc) : exc.Message;
            if (DebugMessageShown && exc.StackTrace != null)
            {
                s_text += Environment.NewLine + Environment.NewLine + exc.GetType().FullName + Environment.NewLine + exc.StackTrace;
            }
            return s_text;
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
        /// The same question as AskMessageYesNo, answered as a DialogResult.
        /// </summary>
        public static DialogResult AskYesNoWithMessage(string s_message, string s_caption)
        {
            return MessageBox.Show(s_message, s_caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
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
            // Given the window on top (the "Lagrer ..." box of a save), as JTUserMessage's box:
            // Mono gives a box without owner the main window, under that box.
            MessageBox.Show(Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f.TopMost), s_message, s_caption, MessageBoxButtons.OK, icon);
        }
    }
}
