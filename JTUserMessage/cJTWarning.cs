using System.Drawing;

namespace JTUserMessage
{
    /// <summary>
    /// The JT parts' name for FDVUserMessage.cJTWarning: the same warning dialog.
    /// </summary>
    public class cJTWarning : FDVUserMessage.cJTWarning
    {
        public cJTWarning(string s_message, string s_yestext, string s_notext, Image image)
            : base(s_message, s_yestext, s_notext, image)
        {
        }
    }
}
