/*
 * Drives the main window through clicks to make maintenance items, then checks the database rows
 * they leave. The first test opens each of two new equipment cards, adds a condition through the
 * pick list that the TILSTAND_U grid's tool opens, saves, and expects one t160tilstander row per
 * equipment. The second test seeds two work orders on new equipment and opens each from the work
 * order list. It then adds a checklist of a form made by MaintenanceReachTests.NewChecklistForm
 * and expects t264kvittskjema rows tied to both the equipment and the order. Both tests use
 * FindEquipment, NewEquipment, T and Rows from WorkOrderClicksTests and require that no prompts
 * were recorded.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using JTDBConn;
using Xunit;

using static TordaBex.Tests.WorkOrderClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// Maintenance reached by clicking from the main window with items of one's own: a
    /// condition made on the equipment card (its grid of conditions) and a checklist made in a work
    /// order's window (its grid of checklists).
    /// </summary>
    public class MaintenanceGridsReachTests
    {
        [Fact]
        public void ConditionsAreMadeOnTheEquipmentCard()
        {
            // Two separate keys, so each loop pass works on its own equipment and the final query
            // can tell the two apart.
            var equipment = new[] { DatabaseStandIn.NewKey("Pumpe "), DatabaseStandIn.NewKey("Pumpe ") };
            // objids keeps the order of equipment, which is the order the expected rows are built
            // in and the order the loop saves them.
            var objids = equipment.Select(NewEquipment).ToArray();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                foreach (string name in equipment)
                {
                    FindEquipment(main, name);
                    User.Click(main, "Get");
                    var window = User.Window();
                    // Single throws unless the card holds exactly one grid named TILSTAND_U, so
                    // the test stops here if that grid cannot be told apart.
                    var grid = WindowParts.All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "TILSTAND_U");
                    // The pick list: the condition type "Tilstand" moved over and OK.
                    start.Answering<SeldaNex.cJTPickList, int>(w => true, list =>
                    {
                        var source = WindowParts.Field<DevExpress.XtraEditors.ListBoxControl>(list, "lb_source");
                        // FindIndex gives -1 when no row's Navn equals the condition type name in
                        // the current language, which leaves nothing selected to move.
                        source.SelectedIndex = ((DataTable)source.DataSource).Rows.Cast<DataRow>().ToList().FindIndex(r => r["Navn"].ToString() == T("Tilstand", "Condition"));
                        User.Press(WindowParts.Field<DevExpress.XtraEditors.SimpleButton>(list, "btn_moveonetodest"));
                        User.Press(WindowParts.Field<DevExpress.XtraEditors.SimpleButton>(list, "btn_ok"));
                    }, () => { User.Tool(grid, "NewRel_CondToU"); return 0; });
                    // One row: the single type moved over must make a single condition on this
                    // card.
                    Assert.Equal(1, ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).RowCount);
                    User.Click(window, "Save");
                    window.Close();
                }
                Assert.Empty(start.Prompts);
            }
            // Worked example: objids 41 and 42 give the expected "41 1" and "42 1", so each
            // equipment must own exactly one condition with paramnr 1. Ordering by objectid
            // matches the loop's order only if the later save gets the larger objectid.
            Assert.Equal(objids.Select(o => o + " 1").ToArray(), Rows("select uts_objectid, paramnr from t160tilstander where uts_objectid in (" + string.Join(",", objids) + ") order by objectid").Rows.Cast<DataRow>()
                .Select(r => r["uts_objectid"] + " " + r["paramnr"]).ToArray());
        }

        [Fact]
        public void ChecklistsAreMadeInAWorkOrdersWindowTiedToIt()
        {
            // The form is set up with type WO, as a work order's checklist form, and its category
            // is used to find it in the chooser and in the final query.
            string category = MaintenanceReachTests.NewChecklistForm("WO");
            var orders = new[] { DatabaseStandIn.NewKey("AO "), DatabaseStandIn.NewKey("AO ") };
            var expected = orders.Select(order =>
            {
                int objectid = DatabaseStandIn.NewNumber(), objid = NewEquipment(DatabaseStandIn.NewKey("Pumpe "));
                // Each order is a t24jobb_historikk row on its own new equipment, named by its
                // unique key so User.Row can find it in the work order list.
                DatabaseStandIn.Insert(Conn, "t24jobb_historikk", "objectid", "int", objectid, "objid", "int", objid, "navn", "varchar2", order, "systemstatus", "varchar2", "P", "plan_dato", "date", DateTime.Today);
                // The expected row for this order pairs its equipment's objid with the order's own
                // objectid, for example "57 903".
                return objid + " " + objectid;
            }).ToArray();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, T("Jobbplan", "Job plan"));
                User.Node(main, T("Arbeidsordre", "Work orders"));
                foreach (string order in orders)
                {
                    User.Row(User.List(main), order);
                    User.Click(main, "Get");
                    var window = User.Window();
                    var grid = WindowParts.All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "KVITTSKJ");
                    // Ny: the form chosen, its point typed and the checklist saved.
                    start.Answering<SeldaNex.cJTGetSkjemaType, int>(w => true, chooser =>
                        User.Press(WindowParts.All<DevExpress.XtraEditors.HyperLinkEdit>(chooser).Single(l => category.Equals(l.Tag)).MaskBox),
                        () => { User.Tool(grid, "NyttKvittSkjema"); return 0; });
                    // The checklist opens in a window of its own once the chooser is answered, so
                    // a second User.Window call is needed and must not return the order's window.
                    var checklist = User.Window();
                    Assert.NotSame(window, checklist);
                    // The point's field name is the category followed by 1, so "KS00000042" + 1
                    // gives "KS000000421", the name NewChecklistForm gives the point's layout row.
                    User.Type(checklist, category + 1, "Tett");
                    User.Tool(checklist, "Save");
                    checklist.Close();
                    window.Close();
                }
                Assert.Empty(start.Prompts);
            }
            // Ordered by skjemaid, the rows must come out in the orders' loop order; the category
            // filter keeps out checklists of any other form.
            Assert.Equal(expected, Rows("select objid, objectid from t264kvittskjema where kategori = '" + category + "' order by skjemaid").Rows.Cast<DataRow>()
                .Select(r => r["objid"] + " " + r["objectid"]).ToArray());
        }
    }
}
