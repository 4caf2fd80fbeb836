/*
 * A 23×23 DevExpress button with its own WinForms tooltip, which shows even when the form is
 * inactive. ToolTipTxt looks up the tooltip's text as a user-message key through
 * cJTApplicationText.
 */
using System.Windows.Forms;


namespace SeldaNex
{
    /// <summary>
    /// Summary description for cJTButton.
    /// </summary>
    public class cJTButton : DevExpress.XtraEditors.SimpleButton
    {
        ToolTip tt_btn;
        public cJTButton()
        {

            Size = new System.Drawing.Size(23, 23);
            tt_btn = new ToolTip();
            tt_btn.ShowAlways  = true;
        }
        public cJTButton( ImageList img_list):this()
        {
            ImageList = img_list;
        }
        public void ToolTipTxt(string TipText)
        {

            tt_btn.SetToolTip(this, JTLib.cJTApplicationText.GetUserMessage(TipText));
        }
    }
}
