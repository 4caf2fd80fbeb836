using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>Equipment, a room and a flat under a new property's building, in the object hierarchy (utstyr) and the Anlegg tree.</summary>
    public class PropertyEquipmentTests
    {
        /// <summary>
        /// Anlegg → the new building → Komponent, a code typed, Save: the equipment keeps the
        /// property group's full code in k1; a second one with the same code under the building is
        /// refused; the equipment's card saved leaves the property's and the building's rows as they are.
        /// </summary>
        [Fact]
        public void EquipmentUnderANewBuildingKeepsFullCodesAndRefusesADuplicate()
        {
            string pro = DatabaseStandIn.NewKey("P").ToUpper(), bld = DatabaseStandIn.NewKey("B").ToUpper(), name = DatabaseStandIn.NewKey("PUMPE ").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                try
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    string[] ids = PropertyAndBuilding(main, pro, bld);
                    string parents = "select group_concat(objid || k1 || k2 || k3 || k4 || k5 || navn || nivaa || parent_objid || timestamp order by objid separator ';') from utstyr where objid in (" + ids[0] + ", " + ids[1] + ")";
                    User.Module(main, "Anlegg");
                    foreach (string equipment in new[] { name, name + " TO" })
                    {
                        User.Node(main, "50", "47", ids[0], ids[1]);
                        User.Menu(User.Tree(main), "New_Equip");
                        var window = User.Window();
                        User.Type(window, "navn", equipment);
                        User.Type(window, "uts_kode", "P1");
                        User.Click(window, "Save");
                        window.Close();
                    }
                    Assert.Equal("ANDREEIENDOMMER", ReportAdminClicksTests.Text("select k1 from utstyr where navn = '" + name + "'"));
                    Assert.Equal("0", ReportAdminClicksTests.Text("select count(*) from utstyr where navn = '" + name + " TO'"));
                    Assert.Contains(": " + JTLib.cJTApplicationText.GetUserMessage("EQUIPEXISTS"), start.Prompts[0]);

                    string before = ReportAdminClicksTests.Text(parents);
                    main.Show();
                    // (The building clicked anew, its list read again: the node still selected raises no selection.)
                    User.Node(main, "50", "47", ids[0]);
                    TreeNode building = User.Node(main, "50", "47", ids[0], ids[1]);
                    // (The list's row and the tree's node take the name saved in the side panel;
                    // the row shows it at once, before another row is focused: the list's table told to
                    // draw the row again from the save on; a box shown over the list repaints what it covered without that.)
                    SidePanelRenameTests.Renamed(main, name, "navn");
                    Assert.Equal(name + " X", ReportAdminClicksTests.Text("select navn from utstyr where k4 = 'P1' and parent_objid = " + ids[1]));
                    Assert.Contains(building.Nodes.Cast<TreeNode>(), n => n.Text.Contains(name + " X"));
                    Assert.Equal(before, ReportAdminClicksTests.Text(parents));
                }
                finally
                {
                    Delete(pro, bld);
                }
            }
        }

        /// <summary>A room made under the building (no floor), saved once, is under the building in the Anlegg tree.</summary>
        [Fact]
        public void ARoomMadeUnderABuildingIsUnderItInTheAnleggTree()
        {
            string pro = DatabaseStandIn.NewKey("P").ToUpper(), bld = DatabaseStandIn.NewKey("B").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                try
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    string[] ids = PropertyAndBuilding(main, pro, bld);
                    User.Menu(User.Tree(main), "New_PROBLDROM");
                    var window = User.Window();
                    User.Type(window, "probldrom_code", "R1");
                    User.Type(window, "description", "ROM 1");
                    User.Click(window, "Save");
                    window.Close();
                    string romid = ReportAdminClicksTests.Text("select objid from probldrom where probld_code = '" + bld + "'");

                    User.Module(main, "Anlegg");
                    Assert.Equal("ROM 1", User.Node(main, "50", "47", ids[0], ids[1], romid).Text);
                }
                finally
                {
                    Delete(pro, bld);
                }
            }
        }

        /// <summary>A flat made under the building is named in the Anlegg tree by the name its window takes.</summary>
        [Fact]
        public void AFlatIsNamedInTheAnleggTreeByItsWindowsName()
        {
            string pro = DatabaseStandIn.NewKey("P").ToUpper(), bld = DatabaseStandIn.NewKey("B").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                try
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    string[] ids = PropertyAndBuilding(main, pro, bld);
                    User.Menu(User.Tree(main), "New_PROBLDFLAT");
                    var window = User.Window();
                    User.Type(window, "probldflat_code", "L1");
                    User.Type(window, "name", "LEILIGHET 1");
                    User.Click(window, "Save");
                    window.Close();
                    string flatid = ReportAdminClicksTests.Text("select objid from probldflat where probld_code = '" + bld + "'");

                    User.Module(main, "Anlegg");
                    Assert.Equal("LEILIGHET 1", User.Node(main, "50", "47", ids[0], ids[1], flatid).Text);
                }
                finally
                {
                    Delete(pro, bld);
                }
            }
        }

        // Eiendommer → Alle eiendommer → Ny eiendom, then its Nytt bygg, each saved; the building's node left selected. Gives their objids.
        internal static string[] PropertyAndBuilding(SeldaNex.ISYMain main, string pro, string bld)
        {
            User.Module(main, "Eiendommer");
            User.Node(main, "Alle eiendommer");
            User.Menu(User.Tree(main), "New_PRO");
            var window = User.Window();
            User.Type(window, "pro_code", pro);
            User.Type(window, "name", "EIENDOM " + pro);
            User.Click(window, "Save");
            window.Close();
            User.Node(main, "Alle eiendommer", pro);
            User.Menu(User.Tree(main), "New_PROBLD");
            window = User.Window();
            User.Type(window, "probld_code", bld);
            User.Type(window, "name", "BYGG " + bld);
            User.Click(window, "Save");
            window.Close();
            User.Node(main, "Alle eiendommer", pro, bld);
            return new[] { ReportAdminClicksTests.Text("select objid from pro where pro_code = '" + pro + "'"), ReportAdminClicksTests.Text("select objid from probld where probld_code = '" + bld + "'") };
        }

        internal static void Delete(string pro, string bld)
        {
            ReportAdminClicksTests.Root("delete from utstyr where k3 = '" + bld + "' or k2 = '" + pro + "' or objid in (select objid from probldrom where probld_code = '" + bld + "');"
                + "delete from probldrom where probld_code = '" + bld + "'; delete from probldflat where probld_code = '" + bld + "';"
                + "delete from probld where probld_code = '" + bld + "'; delete from pro where pro_code = '" + pro + "';");
        }
    }
}
