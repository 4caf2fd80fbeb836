/*
 * Builds objects through the application's own windows and events and checks where they land in
 * the utstyr hierarchy. The first test makes a property, a building and a floor, then finds each
 * at its path in the Anlegg tree. The second test inserts a template building, a room under it and
 * an area straight into the database. It then runs the AddNewSystem event on the area, answers the
 * window that opens and checks the areas it made.
 */
using System.Linq;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>A property, a building and a floor made in their windows stand in the object hierarchy (utstyr) at their first save.</summary>
    public class NewObjectTreeTests
    {
        /// <summary>
        /// New property (New_PRO) saved once is in the Anlegg tree under "Andre eiendommer"; New
        /// building (New_PROBLD) under it, saved once, stands under the property there, and New
        /// floor (New_PROBLDFLOOR) under the building under the building.
        /// </summary>
        [Fact]
        public void NewPropertyBuildingAndFloorAreInTheAnleggTreeAtTheirFirstSave()
        {
            string pro = DatabaseStandIn.NewKey("P").ToUpper(), bld = DatabaseStandIn.NewKey("B").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                try
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    // Gives the property's id first and the building's second.
                    string[] ids = PropertyEquipmentTests.PropertyAndBuilding(main, pro, bld);
                    string proid = ids[0], bldid = ids[1];
                    User.Menu(User.Tree(main), "New_PROBLDFLOOR");
                    var window = User.Window();
                    User.Type(window, "probldfloor_code", "E1");
                    User.Type(window, "description", "ETASJE 1");
                    User.Click(window, "Save");
                    window.Close();
                    // The floor's objid is found through its building's code.
                    string floorid = RegisterReachTests.Text("select objid from probldfloor where probld_code = '" + bld + "'");

                    User.Module(main, "Anlegg");
                    // Each step of the path names a node under the one before, so the floor is
                    // found only beneath its building, and the building only beneath its property.
                    Assert.Equal("EIENDOM " + pro, User.Node(main, "50", "47", proid).Text);
                    Assert.Equal("BYGG " + bld, User.Node(main, "50", "47", proid, bldid).Text);
                    Assert.Equal("ETASJE 1", User.Node(main, "50", "47", proid, bldid, floorid).Text);
                    // Open dialogs are closed first; any prompt shown during the test then fails
                    // the check with its text.
                    start.CloseDialogs();
                    Assert.Equal("", string.Join("\n", start.Prompts));
                }
                finally
                {
                    // The utstyr rows go first because their subqueries find the ids in
                    // probldfloor, probld and pro, which are deleted after them.
                    RentalClicksTests.S("delete from utstyr where objid in (select objid from probldfloor where probld_code = '" + bld + "') or objid in (select objid from probld where probld_code = '" + bld + "') or objid in (select objid from pro where pro_code = '" + pro + "')");
                    RentalClicksTests.S("delete from probldfloor where probld_code = '" + bld + "'");
                    RentalClicksTests.S("delete from probld where probld_code = '" + bld + "'");
                    RentalClicksTests.S("delete from pro where pro_code = '" + pro + "'");
                }
            }
        }

        /// <summary>
        /// Three copies of a template building's area coded "5" added under an area (AddNewSystem,
        /// cAddNewArea): three new areas under it, coded 1, 2 and 3.
        /// </summary>
        [Fact]
        public void ThreeCopiesOfATemplateAreaAreAddedWithTheirOwnCodes()
        {
            string template = DatabaseStandIn.NewKey("MB").ToUpper(), area = DatabaseStandIn.NewKey("A").ToUpper();
            int templateid = DatabaseStandIn.NewNumber(), roomid = DatabaseStandIn.NewNumber(), areaid = DatabaseStandIn.NewNumber();
            var conn = WorkOrderClicksTests.Conn;
            var lower = new System.Collections.Generic.List<object>();
            // Columns k3 to k10 each get ".", written as name, type and value triples like the
            // Insert calls' own arguments.
            for (int k = 3; k <= 10; k++)
                lower.AddRange(new object[] { "k" + k, "varchar2", "." });
            DatabaseStandIn.Insert(conn, "utstyr", "objid", "int", templateid, "nivaa", "int", 1, "kategori", "varchar2", "MASTERB", "k1", "varchar2", template, "navn", "varchar2", "Mal " + template);
            // The room sits under the template at level 2 with code 5 in k2; it is the node the
            // window offers to copy.
            DatabaseStandIn.Insert(conn, "utstyr", new object[] { "objid", "int", roomid, "parent_objid", "int", templateid, "nivaa", "int", 2, "kategori", "varchar2", "MASTERB",
                "k1", "varchar2", template, "k2", "varchar2", "5", "navn", "varchar2", "Rom" }.Concat(lower).ToArray());
            // The area has no parent, and its k1 is the value the copies must carry.
            DatabaseStandIn.Insert(conn, "utstyr", new object[] { "objid", "int", areaid, "nivaa", "int", 1, "kategori", "varchar2", "U", "k1", "varchar2", area, "k2", "varchar2", ".",
                "navn", "varchar2", "Bygg " + area }.Concat(lower).ToArray());
            // The template tree's columns (TREELIST MASTERBYGG): the name and the number of copies.
            if (WorkOrderClicksTests.Rows("select 1 from listledetekster where listtype = 'TREELIST' and listnavn = 'MASTERBYGG'").Rows.Count == 0)
            {
                int index = 0;
                foreach (var field in new[] { "navn", "antallobj" })
                    DatabaseStandIn.Insert(conn, "listledetekster", "listtype", "varchar2", "TREELIST", "listnavn", "varchar2", "MASTERBYGG", "indeks", "int", index++, "brukerprofil", "varchar2", "STD",
                        "brukerid", "varchar2", "DRAVORIA", "feltnavn", "varchar2", field, "felttype", "varchar2", "VARCHAR2", "tabellnavn", "varchar2", "masterbygg", "overskrift_no", "varchar2", field,
                        "overskrift_en", "varchar2", field, "bredde", "int", 120, "vis", "varchar2", "J", "kolonne", "varchar2", "J", "standard", "varchar2", "J", "isytype", "varchar2", "ISYJT");
            }
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var rows = new System.Data.DataTable("utstyr");
                Assert.Equal("OK", JTDBConn.cActiveConn.ActiveConn.GetDataTable(ref rows, "select * from utstyr where objid = " + areaid));
                // The area row, read back, is wrapped as the node the event works on, with
                // category U.
                var node = new WELDEBEX.cNodeType(JTDBConn.cActiveConn.ActiveConn, rows.Rows[0], "utstyr") { ObjectCategory = "U" };
                bool answered = false;
                // The window is matched by its full type name; Answering runs the AddNewSystem
                // event only after the handler is in place.
                start.Answering<System.Windows.Forms.Form, int>(w => w.GetType().FullName == "SeldaNex.cAddNewArea", w =>
                {
                    answered = true;
                    WindowParts.All<SeldaNex.cJTLookUpEdit>(w).Single().EditValue = template;
                    var tree = WindowParts.Field<SeldaNex.cJTTreeList>(w, "ctl_tree");
                    // The chosen template must give a single root node, the room; the message
                    // carries the node count and any prompts.
                    Assert.True(tree.Nodes.Count == 1, "nodes: " + tree.Nodes.Count + "; prompts: " + string.Join(" | ", start.Prompts));
                    var room = tree.Nodes[0];
                    // Asks for three copies of the room and checks it, then presses the button
                    // captioned with the save text.
                    room["antallobj"] = 3;
                    room.Checked = true;
                    User.Press(WindowParts.All<SeldaNex.cJTButton>(w).Single(b => b.Text == JTLib.cJTApplicationText.GetUserMessage("TBMSave")));
                    w.Close();
                }, () => { new SeldaNex.cJTEvent(JTDBConn.cActiveConn.ActiveConn).PerformEvent("AddNewSystem", new System.Collections.ArrayList { node }); return 0; });
                // Fails when the window never opened, listing any prompts shown instead.
                Assert.True(answered, "no window; prompts: " + string.Join(" | ", start.Prompts));
            }
            var made = WorkOrderClicksTests.Rows("select k2, parent_objid from utstyr where kategori = 'U' and nivaa = 2 and k1 = '" + area + "' order by k2");
            // The new level-2 areas with the area's k1, sorted by code, must be exactly 1, 2 and
            // 3, each under the area; the room's own code 5 is not carried over.
            Assert.Equal(new[] { "1 " + areaid, "2 " + areaid, "3 " + areaid }, made.Rows.Cast<System.Data.DataRow>().Select(r => r["k2"] + " " + r["parent_objid"]).ToArray());
        }
    }
}
