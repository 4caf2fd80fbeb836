using System.Windows.Forms;

using FDVLib;
using FDVSQL;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;

namespace QuadaNix
{
    /// <summary>
    /// Changes the logged-on user's password: the new password twice (EnterPassWord), then set in
    /// the database. It closes with OK only when the password has been changed.
    /// </summary>
    public class cJTChgPwd : EnterPassWord
    {
        public cJTChgPwd()
        {
        }

        public cJTChgPwd(string windowTitle) : base(windowTitle)
        {
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK && !ChangePassword())
            {
                // The dialog stays open for another try, or Cancel.
                DialogResult = DialogResult.None;
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

        private bool ChangePassword()
        {
            if (!cUser.ValidatePassword(PassWord))
            {
                cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PWDINVALID"));
                return false;
            }
            // The logon password is the old one.
            string returnstatus = cUser.ChangePassword(ActiveDatabase.DatabaseHandler, PassWord, cStartData.JTPwd, cStartData.JTUser);
            if (returnstatus != "OK")
            {
                cUserMessage.ShowMessage(returnstatus);
                return false;
            }
            cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("PWDCHG"));
            return true;
        }
    }
}
