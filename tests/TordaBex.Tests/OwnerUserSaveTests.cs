using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.ReportAdminClicksTests;
using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>Administrasjon → Brukere, the owner's own row and a new user's re-asked name.</summary>
    public class OwnerUserSaveTests
    {
        const string Roles = "select group_concat(concat(host, ':', role, admin_option) order by host, role) from mysql.roles_mapping where user = 'DRAVORIA'";

        /// <summary>
        /// The owner's row opened by a double-click, its Navn changed and Lagre (which revokes and
        /// grants the row's roles): no message, the name stored, the owner's roles as before.
        /// </summary>
        [Fact]
        public void TheOwnersOwnRowIsSavedWithItsRolesAsBefore()
        {
            string name = Text("select navn from t11bruker where brukerid = 'DRAVORIA'"), roles = Text(Roles);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Brukere");
                    User.Row(User.List(main), "DRAVORIA", true);
                    var window = User.Window();
                    Leave(window, "txt_navn", "Eier 74");
                    User.Tool(window, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                    Assert.Equal("Eier 74", Text("select navn from t11bruker where brukerid = 'DRAVORIA'"));
                    Assert.Equal(roles, Text(Roles));
                    window.Close();
                }
            }
            finally
            {
                Root("update t11bruker set navn = '" + name + "' where brukerid = 'DRAVORIA'");
            }
        }

        /// <summary>
        /// A new user's id with a space, asked again at its Lagre: the window shows the id given,
        /// and the next Lagre (the id field left, its value written back) saves that user, with no
        /// message ("Fant ikke brukeren").
        /// </summary>
        [Fact]
        public void AReAskedUserIdIsShownAndTheNextSaveTakesIt()
        {
            string user = DatabaseStandIn.NewKey("A").ToUpper().Substring(0, 10);
            try
            {
                NewUserSaveTests.NewUser(user, (start, window) =>
                {
                    Assert.Equal(user, All<Control>(window).First(c => c.Name == "txt_brukerid").Text);
                    Leave(window, "txt_navn", "Bruker 74 " + user);
                    typeof(Control).GetMethod("OnValidating", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(All<Control>(window).First(c => c.Name == "txt_brukerid"), new object[] { new System.ComponentModel.CancelEventArgs() });
                    User.Tool(window, "Save");
                    window.Close();
                });
                Assert.Equal("Bruker 74 " + user, Text("select navn from t11bruker where brukerid = '" + user + "'"));
            }
            finally
            {
                RoleGrantsTests.Remove(user, "-");
            }
        }

        /// <summary>A new user's Lagre with Avbryt on the password's prompt: nothing saved, no message.</summary>
        [Fact]
        public void ANewUsersSaveWithItsPasswordCancelledSavesNothing()
        {
            string user = DatabaseStandIn.NewKey("C").ToUpper().Substring(0, 10);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Administrasjon");
                User.Node(main, "Brukere");
                User.Menu(User.Tree(main), "New_User");
                var window = User.Window();
                Leave(window, "txt_brukerid", user);
                Leave(window, "txt_navn", "Bruker " + user);
                start.Answering<SeldaNex.cJTInputBox, object>(f => true, f => User.Press(Field<Control>(f, "btn_cancel")), () => { User.Tool(window, "Save"); return null; });
                Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                window.Dispose();
            }
            Assert.Null(Text("select brukerid from t11bruker where brukerid = '" + user + "'"));
        }
    }
}
