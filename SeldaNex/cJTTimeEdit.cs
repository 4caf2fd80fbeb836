/*
 * Time editor that hides its tooltips while the global ShowToolTip setting is off. It takes
 * tooltip text either as given or as a message key to look up.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.Utils;


namespace SeldaNex
{
    /// <summary>
    /// Summary description for cJTTimeEdit.
    /// </summary>
    public class cJTTimeEdit : DevExpress.XtraEditors.TimeEdit
    {

        public cJTTimeEdit()
        {

            ToolTipController = new ToolTipController();
            ToolTipController.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(ToolTipController_BeforeShow);

            // A 24-hour hours:minutes:seconds mask, also used for display, so 14:05:09 looks the
            // same whether or not it is being edited.
            this.Properties.Mask.EditMask = "HH:mm:ss";
            this.Properties.Mask.UseMaskAsDisplayFormat = true;


        }

        private void ToolTipController_BeforeShow(object sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
        {
            if (!JTLib.cStartData.ShowToolTip)
                e.Show = false;
        }
        public void ToolTipTxt(string TipText, bool b_DB)
        {
            if (b_DB)
                ToolTip = TipText;
            else
                ToolTip = JTLib.cJTApplicationText.GetUserMessage(TipText);
        }


    }
}
