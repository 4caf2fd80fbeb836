using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.ReportAdminClicksTests;
using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// A new user's second save. Administrasjon → Brukere with the owner's row chosen in
    /// the list (its card beside it), New_User on the tree: the user's id (with a space, which the
    /// window asks again for), its name and Lese on Utstyrsregister typed, Lagre with the id and
    /// password asked for.
    /// </summary>
    public class NewUserSaveTests
    {
        const string Owner = "select group_concat(role order by role) from mysql.roles_mapping where user = 'DRAVORIA'";

        static string Roles(string user)
        {
            return Text("select group_concat(role order by role) from mysql.roles_mapping where user = '" + user + "'");
        }

        internal static void NewUser(string user, Action<BehindLicence, Form> then)
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Administrasjon");
                User.Node(main, "Brukere");
                User.Row(User.List(main), "DRAVORIA");
                User.Menu(User.Tree(main), "New_User");
                var window = User.Window();
                Leave(window, "txt_brukerid", user.Substring(0, 4) + " " + user.Substring(4));
                Leave(window, "txt_navn", "Bruker " + user);
                All<DevExpress.XtraEditors.BaseEdit>(window).First(c => c.Name == "combo_utstyr").EditValue = "Les";
                var answers = new[] { user, RoleGrantsTests.Password }.GetEnumerator();
                start.Answering<SeldaNex.cJTInputBox, object>(f => answers.MoveNext(), f =>
                {
                    f.InputValue = (string)answers.Current;
                    User.Press(Field<Control>(f, "btn_ok"));
                }, () => { User.Tool(window, "Save"); return null; });
                then(start, window);
                Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
            }
        }

        /// <summary>
        /// Saved again (Lagre), Utstyrsregister then set to Skrive and the window closed with Yes:
        /// the user has the roles of Skrive, and the owner's card is not saved with it (its roles
        /// revoked from the owner, "Feil ved oppdatering av brukeren"); the password asked for is not kept in
        /// the user's row.
        /// </summary>
        [Fact]
        public void ANewUserSavedTwiceHasItsRolesAndTheOwnersAreUntouched()
        {
            string user = DatabaseStandIn.NewKey("N").ToUpper().Substring(0, 10), before = Text(Owner);
            try
            {
                NewUser(user, (start, window) =>
                {
                    User.Tool(window, "Save");
                    All<DevExpress.XtraEditors.BaseEdit>(window).First(c => c.Name == "combo_utstyr").EditValue = "Skriv";
                    start.Answering<Form, object>(f => f.GetType().Name == "MessageBoxForm" && All<Button>(f).Any(b => b.Text.Replace("&", "") == "Yes"), f => All<Button>(f).First(b => b.Text.Replace("&", "") == "Yes").PerformClick(),
                        () => { window.Close(); return null; });
                });
                Assert.Equal("JT_HJELP,JT_TAB_KODER_S,JT_TAB_UTSTYR_IU," + user, Roles(user));
                Assert.Equal(before, Text(Owner));
                Assert.Equal("notsaved", Text("select passord from t11bruker where brukerid = '" + user + "'"));
            }
            finally
            {
                RoleGrantsTests.Remove(user, "-");
            }
        }

        /// <summary>
        /// The name field left as it is after the save (its binding writes nothing back) and the
        /// window closed: it closes without asking to save.
        /// </summary>
        [Fact]
        public void ANewUsersWindowClosesUnaskedAfterItsSave()
        {
            string user = DatabaseStandIn.NewKey("N").ToUpper().Substring(0, 10);
            try
            {
                NewUser(user, (start, window) =>
                {
                    Control name = All<Control>(window).First(c => c.Name == "txt_navn");
                    typeof(Control).GetMethod("OnValidating", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(name, new object[] { new System.ComponentModel.CancelEventArgs() });
                    window.Close();
                    start.CloseDialogs();
                });
                Assert.Equal("JT_HJELP,JT_TAB_KODER_S,JT_TAB_UTSTYR_S," + user, Roles(user));
            }
            finally
            {
                RoleGrantsTests.Remove(user, "-");
            }
        }
    }
}
