using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.ReportAdminClicksTests;
using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>Administrasjon → Brukere, a user's window, Endre passord; a user's Slett (and its name made again).</summary>
    public class UserPasswordTests
    {
        /// <summary>
        /// A new user's row opened by a double-click, Endre passord, a new password and OK: the
        /// program's "changed" message, t11bruker holds a placeholder and not the password, and the
        /// user logs on with the new password.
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
                Assert.Equal("notsaved", Text("select passord from t11bruker where brukerid = '" + user + "'"));
                string logon = null;
                RoleGrantsTests.AsUser(user, (start, main) => logon = JTLib.cStartData.JTUser, password: password);
                Assert.Equal(user, logon.ToUpper());
            }
            finally
            {
                RoleGrantsTests.Remove(user, "-");
            }
        }

        /// <summary>
        /// Vis detaljer in the card of a user's row of Brukere (a user with Lese on Utstyrsregister) lists
        /// its roles; Slett in the row, answered Yes: the
        /// user's row, its database user and the role of its name are gone, with no message.
        /// Ny bruker with the same name is then saved with no message, holds just its new roles
        /// and logs on.
        /// </summary>
        [Fact]
        public void SlettInTheUsersListRemovesTheUserAndItsDatabaseUserAndTheNameIsMadeAgain()
        {
            string user = DatabaseStandIn.NewKey("S").ToUpper().Substring(0, 10);
            try
            {
                RoleGrantsTests.NewUser(user, null, "utstyr", "Les");
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Brukere");
                    User.Row(User.List(main), user);
                    // Vis detaljer in the row's card's "Rettigheter til tabeller" lists the roles the user holds.
                    var roles = All<QuadaNix.cJTDetailGridControl>(User.Explorer(main)).Single(g => g.Name == "gridpriv");
                    User.Tool(roles, "ShowPriv");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)roles.MainView;
                    Assert.Equal("JT_HJELP JT_TAB_KODER_S JT_TAB_UTSTYR_S", string.Join(" ", Enumerable.Range(0, view.RowCount).Select(r => Convert.ToString(view.GetRowCellValue(r, "rolle_navn"))).OrderBy(r => r, StringComparer.Ordinal)));
                    Func<Button, bool> yes = b => b.Text.Replace("&", "") == "Yes";
                    start.Answering<Form, object>(f => All<Button>(f).Any(yes), f => All<Button>(f).First(yes).PerformClick(),
                        () => { User.Menu(User.List(main), "Delete"); return null; });
                    start.CloseDialogs();
                    Assert.Equal("", string.Join("\n", start.Prompts));
                }
                Assert.Equal("0|0|0", Text("select (select count(*) from t11bruker where brukerid = '" + user + "') || '|' || (select count(*) from mysql.user where user = '" + user + "' and host = '%') || '|' || (select count(*) from mysql.user where user = '" + user + "' and is_role = 'Y') from dual"));
                RoleGrantsTests.NewUser(user, null);
                Assert.Equal("JT_HJELP," + user, Text("select group_concat(role order by role) from mysql.roles_mapping where user = '" + user + "'"));
                string logon = null;
                RoleGrantsTests.AsUser(user, (start, main) => logon = JTLib.cStartData.JTUser);
                Assert.Equal(user, logon.ToUpper());
            }
            finally
            {
                RoleGrantsTests.Remove(user, "-");
            }
        }
    }
}
