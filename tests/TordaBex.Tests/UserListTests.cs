using System.Linq;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>Administrasjon → Brukere's list: a new user's window and the node's "Vis alle brukere".</summary>
    public class UserListTests
    {
        /// <summary>A user made by New_User on the tree and saved: listed at once after its window is closed.</summary>
        [Fact]
        public void ANewUserIsListedOnceItsWindowIsClosed()
        {
            string user = DatabaseStandIn.NewKey("L").ToUpper().Substring(0, 10);
            try
            {
                NewUserSaveTests.NewUser(user, (start, window) =>
                {
                    window.Close();
                    User.Row(User.List(start.Form), user);
                });
            }
            finally
            {
                RoleGrantsTests.Remove(user, "-");
            }
        }

        /// <summary>
        /// The Brukere node's "Vis alle brukere" (ShowList_T11BRUKER) lists the users, the owner's
        /// row among them, which a double-click opens.
        /// </summary>
        [Fact]
        public void ShowAllUsersListsTheUsers()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Administrasjon");
                User.Node(main, "Brukere");
                User.Menu(User.Tree(main), "ShowList_T11BRUKER");
                User.Row(User.List(main), "DRAVORIA", true);
                var window = User.Window();
                Assert.Equal("DRAVORIA", WindowParts.All<System.Windows.Forms.Control>(window).First(c => c.Name == "txt_brukerid").Text);
                window.Close();
                Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
            }
        }
    }
}
