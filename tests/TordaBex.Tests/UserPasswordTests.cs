using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.ReportAdminClicksTests;
using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>Issue 80: Administrasjon → Brukere, a user's window, Endre passord.</summary>
    public class UserPasswordTests
    {
        /// <summary>
        /// A new user's row opened by a double-click, Endre passord, a new password and OK: the
        /// program's "changed" message, t11bruker holds the new password and the user logs on
        /// with it.
        /// </summary>
        [Fact]
        public void ANewPasswordInAUsersWindowIsTheOneItLogsOnWith()
        {
            string user = DatabaseStandIn.NewKey("P").ToUpper().Substring(0, 10), password = "Ny80'pw";
            try
            {
                RoleGrantsTests.NewUser(user, null);
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Brukere");
                    User.Row(User.List(main), user, true);
                    var window = User.Window();
                    start.Answering<SeldaNex.cJTInputBox, object>(f => true, f =>
                    {
                        f.InputValue = password;
                        User.Press(Field<Control>(f, "btn_ok"));
                    }, () => { User.Tool(window, "ChangePWD"); return null; });
                    start.CloseDialogs();
                    string prompts = string.Join(" | ", start.Prompts);
                    window.Close();
                    Assert.True(prompts.EndsWith(": " + JTLib.cJTApplicationText.GetUserMessage("PWDCHG")) && start.Prompts.Count == 1, prompts);
                }
                Assert.Equal(password, Text("select passord from t11bruker where brukerid = '" + user + "'"));
                string logon = null;
                RoleGrantsTests.AsUser(user, (start, main) => logon = JTLib.cStartData.JTUser, password: password);
                Assert.Equal(user, logon.ToUpper());
            }
            finally
            {
                RoleGrantsTests.Remove(user, "-");
            }
        }
    }
}
