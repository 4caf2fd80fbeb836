/*
 * Creates contract codes and a tenant through the program's own windows, then builds a contract
 * that uses them. In the admin tree's code forms, the test adds and saves two cost types, two
 * contract types and two invoice types, and checks all six in the database. It then creates a
 * tenant through the customers module's new-customer window. It inserts a property directly and
 * opens the property's card. From the card it drives three nested Answering handlers: the property
 * window, then the new contract window, then the message box shown on close. Every dialog the
 * handlers don't answer lands in start.Prompts, which the asserts expect to be empty.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// Rental codes: the contract types, invoice types and cost types that a contract
    /// of one's own takes, made by clicking in the admin tree's code forms (cISYCodeForm), and
    /// its tenant, made in the customers' module (Kunder).
    /// </summary>
    public class RentalCodesTests
    {
        static string Text(string sql) => RentalClicksTests.Q(sql);

        /// <summary>
        /// Administrasjon → Koder → Kostnadstyper, Kontraktstyper, Fakturatyper: two codes each,
        /// added with the grid's NewRel, typed and saved with the ribbon's Save; a contract made
        /// on a property card (New_LEALEASE) then takes the first ones from its lists, and as its
        /// tenant one made in Kunder with the ribbon's Ny kunde/kontakt (New_ECOREP).
        /// </summary>
        [Fact]
        public void AdminMakesTheContractCodesAContractTakes()
        {
            // The same two keys serve as contract type and invoice type, because those codes live
            // in separate tables (leatype, leainvtype).
            string a = DatabaseStandIn.NewKey("C").Substring(0, 8), b = DatabaseStandIn.NewKey("C").Substring(0, 8);
            int cost = DatabaseStandIn.NewNumber(), cost2 = DatabaseStandIn.NewNumber();
            // Each row holds the Koder node name, the key column, and the two keys; cost types
            // take numbers, the other two take strings.
            var codes = new[]
            {
                new object[] { "Kostnadstyper", "leaadd_id", cost, cost2 },
                new object[] { "Kontraktstyper", "lea_type", a, b },
                new object[] { "Fakturatyper", "leainv_type", a, b },
            };
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Administrasjon");
                foreach (var code in codes)
                {
                    User.Node(main, "Koder", (string)code[0]);
                    // Earlier nodes can leave disposed code forms in the explorer, so exactly one
                    // live form is expected here.
                    var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cISYCodeForm>(User.Explorer(main)).Single(f => !f.IsDisposed), "gridC_master");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    foreach (object value in new[] { code[2], code[3] })
                    {
                        User.Tool(grid, "NewRel");
                        // NewRel has just focused the added row, so both values go into that row.
                        // The description "Kode " + key is what the count query below matches.
                        view.SetRowCellValue(view.FocusedRowHandle, (string)code[1], value);
                        view.SetRowCellValue(view.FocusedRowHandle, "description", "Kode " + value);
                    }
                    User.Click(main, "Save");
                    // Each table is saved before the next node is selected. A prompt fails the
                    // test and names the table.
                    Assert.True(start.Prompts.Count == 0, code[0] + ": " + string.Join(" | ", start.Prompts));
                }
                // Each subquery counts 2 only when both keys were saved with their matching
                // description, giving "2|2|2".
                Assert.Equal("2|2|2", Text("select (select count(*) from leaaddtype where leaadd_id in (" + cost + ", " + cost2 + ") and description = 'Kode ' || leaadd_id) || '|' || " +
                    "(select count(*) from leatype where lea_type in ('" + a + "', '" + b + "') and description = 'Kode ' || lea_type) || '|' || " +
                    "(select count(*) from leainvtype where leainv_type in ('" + a + "', '" + b + "') and description = 'Kode ' || leainv_type) from dual"));

                // Kunder → its paying customers → Ny kunde/kontakt (New_ECOREP): the tenant, typed and saved.
                string rep = DatabaseStandIn.NewKey("R");
                User.Module(main, "Kunder");
                User.Node(main, "Betalende kunder, eller representanter for betalende kunder");
                User.Click(main, "New_ECOREP");
                var window = User.Window();
                User.Type(window, "rep_ident", rep);
                User.Type(window, "name", "Leietaker " + rep);
                User.Click(window, "Save");
                window.Close();
                Assert.Equal("", string.Join(" | ", start.Prompts));
                // Text returns null when no row matches, so the NotNull below proves the tenant
                // was saved under that ident and name.
                string tenant = Text("select ecorep_id from ecorep where rep_ident = '" + rep + "' and upper(name) = upper('Leietaker " + rep + "')");
                Assert.NotNull(tenant);

                string pro = DatabaseStandIn.NewKey("P");
                // The property is inserted directly as column, type and value triples, because
                // only its card is clicked.
                DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "pro", "pro_code", "varchar2", pro, "name", "varchar2", "Eiendom " + pro, "objid", "int", DatabaseStandIn.NewNumber());
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer", pro);
                var card = All<QuadaNix.EiendomUI>(User.Explorer(main)).First(f => !f.IsDisposed);
                // The run presses the card's first link label. The handler takes the ribbon window
                // holding an EiendomUI, and inside it the run clicks New_LEALEASE to open the
                // contract window.
                start.Answering<QuadaNix.cJTRibbonFormWindow, int>(f => All<QuadaNix.EiendomUI>(f).Any(), f =>
                {
                    var contracts = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.EiendomUI>(f).First(), "gridlease");
                    start.Answering<SeldaNex.cObjectWindow, int>(g => true, g =>
                    {
                        User.Type(g, "description", "Kontrakt " + pro);
                        var lookups = All<SeldaNex.cJTLookUpEdit>(g).ToList();
                        // The contract takes the first key of each kind, so the join below expects
                        // "Kode " + a twice.
                        lookups.First(c => c.Name == "lea_type").EditValue = a;
                        lookups.First(c => c.Name == "lea_status").EditValue = "A";
                        lookups.First(c => c.Name == "leainv_type").EditValue = a;
                        // Each row gives the detail grid, key column, key, value column and value.
                        // The result is a cost line of 120000 a year and the tenant with pay_flag
                        // -1.
                        foreach (var row in new[] { new object[] { "LEASEADD", "leaadd_id", cost, "cost_year", 120000 }, new object[] { "LEASEREP", "ecorep_id", int.Parse(tenant), "pay_flag", -1 } })
                        {
                            var detail = All<QuadaNix.cJTDetailGridControl>(g).First(d => d.Name == (string)row[0]);
                            User.Tool(detail, "NewRel");
                            var view = (DevExpress.XtraGrid.Views.Base.ColumnView)detail.MainView;
                            view.SetRowCellValue(view.FocusedRowHandle, (string)row[1], row[2]);
                            view.SetRowCellValue(view.FocusedRowHandle, (string)row[3], row[4]);
                        }
                        // Closing the contract window brings up a message box, and its Yes button
                        // is clicked.
                        start.Answering<Form, int>(h => h.GetType().Name == "MessageBoxForm", h => All<Button>(h).First(x => x.Text.Replace("&", "") == "Yes").PerformClick(), () => { g.Close(); return 0; });
                    }, () => { User.Tool(contracts, "New_LEALEASE"); return 0; });
                    f.Close();
                }, () => { User.Press(All<SeldaNex.cJTLinkLabel>(card).First()); return 0; });
                Assert.Equal("", string.Join(" | ", start.Prompts));
                // The join links the contract to its type, invoice type, cost line and tenant. For
                // example, with a = C1234567, cost = 42 and tenant 7, it expects "Kode
                // C1234567|Kode C1234567|Kode 42|7".
                Assert.Equal("Kode " + a + "|Kode " + a + "|Kode " + cost + "|" + tenant, Text("select t.description || '|' || i.description || '|' || c.description || '|' || e.ecorep_id from lealease l, leatype t, leainvtype i, leaseadd s, leaaddtype c, leaserep r, ecorep e " +
                    "where l.description = 'Kontrakt " + pro + "' and t.lea_type = l.lea_type and i.leainv_type = l.leainv_type and s.lealease_id = l.lealease_id and c.leaadd_id = s.leaadd_id and r.lealease_id = l.lealease_id and e.ecorep_id = r.ecorep_id"));
            }
        }
    }
}
