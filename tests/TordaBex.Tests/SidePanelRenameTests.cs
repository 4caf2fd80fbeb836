using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>A name saved in the side panel shows in its list row at once.</summary>
    public class SidePanelRenameTests
    {
        /// <summary>
        /// Kunder → Leietakere (a tenant) and Eiendommer → a building (its floors, one also after its own window's save, a room and a flat; a store: NavigationClicksTests): a
        /// row clicked, its name changed in the card docked beside the list and saved with the ribbon's
        /// Lagre; the list's table is told to draw the row again and the row shows the new name, before
        /// the node is selected again (the row read anew by its category's select, as a property's is).
        /// </summary>
        [Fact]
        public void ANameSavedInTheSidePanelShowsInItsListRow()
        {
            string key = DatabaseStandIn.NewKey("S").ToUpper(), pro = DatabaseStandIn.NewKey("P").ToUpper(), bld = DatabaseStandIn.NewKey("B").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                try
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    main.Show();
                    DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "ecorep", "ecorep_id", "int", DatabaseStandIn.NewNumber(), "rep_ident", "varchar2", key, "name", "varchar2", "KUNDE " + key, "ecorep_type", "varchar2", "LEIETAKER");
                    User.Module(main, "Kunder");
                    User.Node(main, "Betalende kunder, eller representanter for betalende kunder", "Leietakere");
                    Renamed(main, "KUNDE " + key, "name");

                    // Two floors by Ny etasje, each saved and closed: the list is read again and the
                    // first floor's row, still focused, is renamed in its card (the card's save, as
                    // ListRefreshExitTests' equipment).
                    PropertyEquipmentTests.PropertyAndBuilding(main, pro, bld);
                    foreach (string code in new[] { "E1", "E2" })
                    {
                        User.Menu(User.Tree(main), "New_PROBLDFLOOR");
                        var window = User.Window();
                        User.Type(window, "probldfloor_code", code);
                        User.Type(window, "description", "ETASJE " + bld + code);
                        User.Click(window, "Save");
                        window.Close();
                    }
                    Renamed(main, "ETASJE " + bld + "E1", "description");
                    // The second floor's window opened by its row's double-click, renamed there and saved: the
                    // card shows the row still focused (the save hands on its node made anew) and takes a name too.
                    User.Row(User.List(main), "ETASJE " + bld + "E2", true);
                    var floor = User.Window();
                    User.Type(floor, "description", "ETASJE " + bld + "E2 W");
                    User.Click(floor, "Save");
                    floor.Close();
                    Renamed(main, "ETASJE " + bld + "E2 W", "description");

                    // A room (Nytt rom) and a flat (Ny leilighet) the same way, in the building's list.
                    foreach (string[] item in new[] { new[] { "New_PROBLDROM", "probldrom_code", "description", "ROM " }, new[] { "New_PROBLDFLAT", "probldflat_code", "name", "LEILIGHET " } })
                    {
                        User.Menu(User.Tree(main), item[0]);
                        var window = User.Window();
                        User.Type(window, item[1], "R1");
                        User.Type(window, item[2], item[3] + bld);
                        User.Click(window, "Save");
                        window.Close();
                        Renamed(main, item[3] + bld, item[2]);
                    }
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                finally
                {
                    ReportAdminClicksTests.Root("delete from ecorep where rep_ident = '" + key + "';"
                        + "delete from utstyr where objid in (select objid from probldfloor where probld_code = '" + bld + "'); delete from probldfloor where probld_code = '" + bld + "';");
                    PropertyEquipmentTests.Delete(pro, bld);
                }
            }
        }

        // The list's row of name clicked, " X" added to the name in the docked card's field and saved by the
        // ribbon's Lagre: the list's table is told to draw the row again, and the same row shows the new name.
        internal static void Renamed(SeldaNex.ISYMain main, string name, string field)
        {
            int row = User.Row(User.List(main), name);
            User.Type(User.Explorer(main), field, name + " X");
            var table = User.List(main).Controls.OfType<DataGridView>().First();
            bool redrawn = false;
            InvalidateEventHandler drawn = (s, e) => redrawn |= e.InvalidRect.Contains(table.GetRowDisplayRectangle(row, true));
            table.Invalidated += drawn;
            User.Click(main, "Save");
            table.Invalidated -= drawn;
            Assert.True(redrawn, name);
            Assert.Equal(row, User.Row(User.List(main), name + " X"));
        }
    }
}
