using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>The tree follows an equipment window's Save of a new equipment and a rename from a list row.</summary>
    public class TreeFollowsTests
    {
        /// <summary>
        /// With the plant's node open: a new equipment saved from the tree's New shows under it in
        /// the tree and the list; a list row's Properties window renames its node in the tree.
        /// </summary>
        [Fact]
        public void TheTreeShowsANewEquipmentAndARenameFromTheList()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                string pump = DatabaseStandIn.NewKey("Pumpe");
                int first = RegisterReachTests.NewEquipment(pump);
                string name = DatabaseStandIn.NewKey("VIFTE ").ToUpper(), renamed = DatabaseStandIn.NewKey("PUMPE NY ").ToUpper();
                User.Module(main, "Anlegg");
                var plant = User.Node(main, "50");
                plant.Expand();
                User.Menu(User.Tree(main), "New_Equip");
                var window = User.Window();
                User.Type(window, "navn", name);
                User.Type(window, "uts_kode", DatabaseStandIn.NewKey("V").Substring(0, 10));
                User.Click(window, "Save");
                window.Close();
                string saved = RegisterReachTests.Text("select objid from utstyr where navn = '" + name + "'");
                Assert.Equal(name, plant.Nodes.Cast<TreeNode>().Single(n => n.Name == saved).Text);
                User.Row(User.List(main), name);

                User.Row(User.List(main), pump);
                User.Click(main, "Get");
                window = User.Window();
                User.Type(window, "navn", renamed);
                User.Click(window, "Save");
                window.Close();
                Assert.Equal(renamed, plant.Nodes.Cast<TreeNode>().Single(n => n.Name == first.ToString()).Text);
                start.CloseDialogs();
                Assert.Equal("", string.Join("\n", start.Prompts));
            }
        }
    }
}
