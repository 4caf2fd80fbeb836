/*
 * Button editor that can be marked mandatory and checks this on every Validating event, putting a
 * looked-up message into ErrorText. Function keys are passed to cFunctionKeys, and tooltips are
 * hidden while the global ShowToolTip setting is off.
 */
using System.Windows.Forms;



namespace SeldaNex
{
    /// <summary>
    /// Summary description for cJTButtonEdit.
    /// </summary>
    public class cJTButtonEdit : DevExpress.XtraEditors.ButtonEdit
    {

        #region property Mandatory
        bool b_mand = false;

        public bool Mandatory
        {
            get { return b_mand; }
            set { b_mand = value; }
        }

        /// <summary>
        /// A mandatory field fails on null or on a value whose text is empty: the MISSINGVALUE
        /// message becomes ErrorText and is returned. Otherwise ErrorText is cleared and "OK" is
        /// returned, so a non-mandatory field always passes.
        /// </summary>
        public string Validate()
        {
            if (b_mand)
                if (this.EditValue == null)
                {
                    this.ErrorText = JTLib.cJTApplicationText.GetUserMessage("MISSINGVALUE"); ;
                    return this.ErrorText;
                }
                else
                    if (this.EditValue.ToString().Length == 0)
                    {
                        this.ErrorText = JTLib.cJTApplicationText.GetUserMessage("MISSINGVALUE"); ;
                        return this.ErrorText;
                    }
            this.ErrorText = "";
            return "OK";

        }

        #endregion

        #region code that belongs in all CJT controls.
        public cJTButtonEdit()
        {

            KeyDown += new KeyEventHandler(cJTTextBox_KeyDown);
            ToolTipController = new DevExpress.Utils.ToolTipController();
            ToolTipController.BeforeShow += new DevExpress.Utils.ToolTipControllerBeforeShowEventHandler(ToolTipController_BeforeShow);
            this.Validating += new System.ComponentModel.CancelEventHandler(cJTButtonEdit_Validating);



        }

        void cJTButtonEdit_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The result is discarded and e.Cancel is left alone, so this only shows the error
            // text and does not keep focus in the field.
            Validate();
        }

        private void ToolTipController_BeforeShow(object sender, DevExpress.Utils.ToolTipControllerShowEventArgs e)
        {
            if (!JTLib.cStartData.ShowToolTip)
                e.Show = false;
        }
        public void ToolTipTxt(string TipText, bool b_DB)
        {
            // When b_DB is true, TipText is used as given; when false, it is treated as a message
            // key and looked up.
            if (b_DB)
                ToolTip = TipText;
            else
                ToolTip = JTLib.cJTApplicationText.GetUserMessage(TipText);
        }




        private void cJTTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (cFunctionKeys.IsFunctionKey(e.KeyCode))
            {
                if (cFunctionKeys.JTControlKeys(e.KeyCode, (Control)sender))
                    e.Handled = true;
            }
        }
        #endregion

    }
}
