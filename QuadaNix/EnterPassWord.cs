/*
 * Asks for a password twice in masked fields and returns DialogResult.OK only when both are
 * non-empty and equal; on a mismatch it shows a localized message and stays open. Callers read
 * PassWord after OK.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;

using FDVLib;
using QuadaNix;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;

namespace QuadaNix
{
    public partial class EnterPassWord : XtraForm
    {
       
        public EnterPassWord()
        {
            InitializeComponent();
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            // Localized texts replace the designer's placeholder label, button and title texts.
            lab_newpwd1.Text = cJTApplicationText.GetUserMessage("LabelPassword");
            lab_newpwd2.Text = cJTApplicationText.GetUserMessage("LabelPasswordConfirm");
            this.Text = cJTApplicationText.GetUserMessage("MChangePWD");
            btn_ok.Text = cJTApplicationText.GetUserMessage("OK");
            btn_cancel.Text = cJTApplicationText.GetUserMessage("CANCEL");
        }

        /// <summary>
        /// The default constructor runs first, so this title overrides the localized one.
        /// </summary>
        public EnterPassWord(string windowTitle) : this()
        {
            this.Text = windowTitle;
        }

        private void btn_ok_Click(object sender, EventArgs e)
        {


            // If either field is empty, the click does nothing and shows no message.
            if (this.txb_newpwd1.EditValue != null && !string.IsNullOrEmpty(this.txb_newpwd1.EditValue.ToString()) && this.txb_newpwd2.EditValue != null && !string.IsNullOrEmpty(this.txb_newpwd2.EditValue.ToString()))
            {
                if (this.txb_newpwd1.EditValue.ToString() == this.txb_newpwd2.EditValue.ToString())
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
                else
                {
                    string msg = FDVLib.cJTApplicationText.GetUserMessage("WRONGPWD4");
                    cUserMessage.ShowMessage(msg);
                }
            }
        }

        public String PassWord
        {
            get
            {
                // Read this only after OK, when the first field is known to be non-empty.
                return this.txb_newpwd1.EditValue.ToString();
            }
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
