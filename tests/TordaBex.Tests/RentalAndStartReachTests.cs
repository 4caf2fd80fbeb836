/*
 * Drives the running program through user clicks to check several jobs: a rental contract made and
 * its rent regulated by the index, a property opened from a start argument, each app type's home
 * page, and one document attached twice. Each test opens the program with BehindLicence.Open and
 * seeds rows under fresh keys using the helpers imported from RentalClicksTests and WindowParts.
 * Answering runs a trigger and passes the window it opens to a step. Every message box lands in
 * start.Prompts, which must stay empty unless a question is expected. OnCard is shared by the
 * contract test's two passes.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.RentalClicksTests;
using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// The rental, start-mode and document jobs, each reached by clicking (or by
    /// starting the start mode) with items of the test's own.
    /// </summary>
    public class RentalAndStartReachTests
    {
        /// <summary>
        /// A lookup's DataSource may be a DataView or a DataTable, and the count is read from
        /// whichever it is. Any other type fails the DataTable cast, and null fails on Rows.
        /// </summary>
        static int Count(object list)
        {
            return list is DataView ? ((DataView)list).Count : ((DataTable)list).Rows.Count;
        }

        // The property's full card ("Vis detaljer" on the property selected in Eiendommer), the step run on it.
        static void OnCard(BehindLicence start, SeldaNex.ISYMain main, string pro, Action<QuadaNix.cJTDetailGridControl> step)
        {
            // Selecting the module and then the property under Alle eiendommer opens that
            // property's panel in the explorer.
            User.Module(main, "Eiendommer");
            User.Node(main, "Alle eiendommer", pro);
            // Disposed EiendomUI controls are skipped, so the second call to OnCard finds the live
            // card rather than an older one.
            var card = All<QuadaNix.EiendomUI>(User.Explorer(main)).First(f => !f.IsDisposed);
            // The card's first link label opens a ribbon window holding an EiendomUI. The step
            // works on its contract grid, and then the window is closed so the next call starts
            // afresh.
            start.Answering<QuadaNix.cJTRibbonFormWindow, int>(f => All<QuadaNix.EiendomUI>(f).Any(), f =>
            {
                step(Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.EiendomUI>(f).First(), "gridlease"));
                f.Close();
            }, () => { User.Press(All<SeldaNex.cJTLinkLabel>(card).First()); return 0; });
        }

        /// <summary>
        /// Two contracts of one's own made in the contract window (New_LEALEASE on the property
        /// card): the payment term chosen from its list, the regulation by the index on its tab
        /// Regulering; saved, each gets its number (AUT_LEALEASEIDENT). The owner, as the
        /// default data makes it, generates the first one's invoicing basis on its tab of
        /// invoices, which regulates its rent by the index (4 %).
        /// </summary>
        [Fact]
        public void OwnContractGetsNumberTermAndIndexAndTheOwnerRegulatesItsRent()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                RentalModule.Model.Users.ISYUser.ActiveUser = null;
                // Every key and number is new, so rows from other tests never match this test's
                // filters.
                string pro = NewProperty(), type = DatabaseStandIn.NewKey("T"), status = DatabaseStandIn.NewKey("S"), index = DatabaseStandIn.NewKey("I");
                int cost = DatabaseStandIn.NewNumber(), tenant = DatabaseStandIn.NewNumber(), year = DateTime.Now.Year;
                S("insert into leaaddtype (leaadd_id, description) values (" + cost + ", 'Husleie " + cost + "')");
                S("insert into leatype (lea_type, description, leaadd_id) values ('" + type + "', 'Utleie', " + cost + ")");
                S("insert into leastatus (lea_status, description, invoice_flag) values ('" + status + "', 'Aktiv', -1)");
                S("insert into leainvtype (leainv_type, description) values ('" + type + "', 'Faktura')");
                S("insert into ecorep (ecorep_id, rep_ident, name) values (" + tenant + ", 'R" + tenant + "', 'Leietaker " + tenant + "')");
                // Index 100 in October two years back and 104 last October give a 4 % rise: 120000
                // × 104 / 100 = 124800.
                S("insert into leacpi (leacpi_type, cpi_year, cpi_month, cpi_value) values ('" + index + "', " + (year - 2) + ", 10, 100)");
                S("insert into leacpi (leacpi_type, cpi_year, cpi_month, cpi_value) values ('" + index + "', " + (year - 1) + ", 10, 104)");
                var main = (SeldaNex.ISYMain)start.Form;
                int terms = 0;
                OnCard(start, main, pro, grid =>
                {
                    // For each of A and B, New_LEALEASE on the grid opens a cObjectWindow that the
                    // step fills in.
                    foreach (string name in new[] { "A", "B" })
                        start.Answering<SeldaNex.cObjectWindow, int>(g => true, g =>
                        {
                            User.Type(g, "description", "Kontrakt " + name + " " + pro);
                            var lookups = All<SeldaNex.cJTLookUpEdit>(g).ToList();
                            lookups.First(c => c.Name == "lea_type").EditValue = type;
                            lookups.First(c => c.Name == "lea_status").EditValue = status;
                            lookups.First(c => c.Name == "leainv_type").EditValue = type;
                            var term = lookups.First(c => c.Name == "leafreq_type");
                            // Records how many payment terms the list offers, which is checked to
                            // be 6 once the card has closed.
                            terms = Count(term.Properties.DataSource);
                            term.EditValue = "M3";
                            lookups.First(c => c.Name == "sch_method").EditValue = "I";
                            lookups.First(c => c.Name == "leacpi_type").EditValue = index;
                            // Base month 10 and index month 1 match the October index rows above.
                            User.Type(g, "sch_base_month", "10");
                            User.Type(g, "sch_cpi_month", "1");
                            All<DevExpress.XtraEditors.CheckEdit>(g).First(c => c.Name == "sch_master").Checked = true;
                            All<DevExpress.XtraEditors.CheckEdit>(g).First(c => c.Name == "sch_auto").Checked = true;
                            // Rent starts in March two years back, so a regulation falls due
                            // before this year's invoicing.
                            All<DevExpress.XtraEditors.DateEdit>(g).First(c => c.Name == "rent_start_date").EditValue = new DateTime(year - 2, 3, 1);
                            // Adds one tenant row and one rent row of 120000 a year to the
                            // contract's detail grids.
                            NewRow(g, "LEASEREP", "ecorep_id", tenant, "pay_flag", -1);
                            NewRow(g, "LEASEADD", "leaadd_id", cost, "cost_year", 120000);
                            // Closing asks whether to save. Yes is found with its mnemonic
                            // ampersand removed, so "&Yes" matches.
                            start.Answering<Form, int>(h => h.GetType().Name == "MessageBoxForm", h => All<Button>(h).First(b => b.Text.Replace("&", "") == "Yes").PerformClick(), () => { g.Close(); return 0; });
                        }, () => { User.Tool(grid, "New_LEALEASE"); return 0; });
                });
                // An empty join means no message box appeared during either pass.
                Assert.Equal("", string.Join(" | ", start.Prompts));
                Assert.Equal(6, terms);
                var saved = new DataTable();
                // The seven settings are concatenated so that one string compares them all. The
                // underscore in the pattern matches A or B, and ordering by description puts
                // contract A in row 0.
                Assert.Equal("OK", JTDBConn.cActiveConn.ActiveConn.GetDataTable(ref saved, "select lealease_id, lease_ident, concat(leafreq_type, '|', sch_method, '|', leacpi_type, '|', sch_base_month, '|', sch_cpi_month, '|', sch_master, '|', sch_auto) f from lealease where description like 'Kontrakt _ " + pro + "' order by description"));
                Assert.Equal(2, saved.Rows.Count);
                // Each number is K followed by six digits, and the two contracts get different
                // numbers.
                Assert.All(saved.Rows.Cast<DataRow>(), r => Assert.Matches("^K[0-9]{6}$", r["lease_ident"].ToString()));
                Assert.NotEqual(saved.Rows[0]["lease_ident"], saved.Rows[1]["lease_ident"]);
                // The ticked sch_master and sch_auto boxes are stored as -1.
                Assert.All(saved.Rows.Cast<DataRow>(), r => Assert.Equal("M3|I|" + index + "|10|1|-1|-1", r["f"].ToString()));
                string lease = saved.Rows[0]["lealease_id"].ToString();

                OnCard(start, main, pro, grid =>
                {
                    // Contract A's row is selected so that Get opens its LeiekontraktUI window.
                    User.Row(grid, saved.Rows[0]["lease_ident"].ToString());
                    start.Answering<QuadaNix.cJTRibbonFormWindow, int>(g => All<QuadaNix.LeiekontraktUI>(g).Any(), g =>
                    {
                        var invoices = All<QuadaNix.Egenskapsbilder.FakturaHistorikk>(g).Single();
                        // GenerateInvoicingData on the invoices tab opens dialogs, and each one
                        // with an OK button has it pressed.
                        start.Answering<Form, int>(d => All<DevExpress.XtraEditors.SimpleButton>(d).Any(b => b.Text == "OK"), d => User.Press(All<DevExpress.XtraEditors.SimpleButton>(d).First(b => b.Text == "OK")),
                            () => { User.Tool(invoices.Controls.OfType<QuadaNix.cJTDevExToolStrip>().Single(), "GenerateInvoicingData"); return 0; });
                        g.Close();
                    }, () => { User.Tool(grid, "Get"); return 0; });
                });
                Assert.Equal("", string.Join(" | ", start.Prompts));
                // The regulation is logged as the old rent 120000.00 and the new rent 124800.00.
                Assert.Equal("120000.00|124800.00", Q("select concat(old_cost_year, '|', new_cost_year) from leacpiadd where lealease_id = " + lease));
                // The generated invoicing basis leaves an invoice row for the contract.
                Assert.NotNull(Q("select leaout_id from leaout where lealease_id = " + lease));
            }
        }

        /// <summary>
        /// JTShowEiendomProp opens the property of its objectid, given as the property's objid
        /// or as its code: two properties of one's own, one each way.
        /// </summary>
        [Fact]
        public void ShowEiendomPropOpensThePropertyByItsObjidOrCode()
        {
            string first, second, objid;
            // This first run only makes the two properties and reads the first one's objid, and it
            // closes before each start-mode run.
            using (BehindLicence.Open("FENRIVIO"))
            {
                first = NewProperty();
                second = NewProperty();
                objid = Q("select objid from pro where pro_code = '" + first + "'");
            }
            // The first pass passes the objid and expects the first property. The second pass
            // passes the code itself.
            foreach (var shown in new[] { Tuple.Create(objid, first), Tuple.Create(second, second) })
                using (var start = BehindLicence.Open("JTShowEiendomProp", "objectid=" + shown.Item1))
                {
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                    Assert.NotNull(start.Form);
                    // NewProperty names each property "Eiendom " followed by its code, so some
                    // control must show that text.
                    Assert.Contains(All<Control>(start.Form), c => c.Text == "Eiendom " + shown.Item2);
                }
        }

        /// <summary>
        /// The other app types of the main window show a home page of their own (its first panel,
        /// brukersporringer 5111, 5121, 5211, 5311); the measurement app type (JTMaledata) has the
        /// conditions' module, whose Tilstander lists two conditions of one's own.
        /// </summary>
        [Fact]
        public void AppTypesShowTheirHomePagesAndMaledataItsConditions()
        {
            // Each pair gives an app type and a label its home page must show.
            foreach (var home in new[] { Tuple.Create("JTEiendom", "Leieoversikt"), Tuple.Create("JTRCM", "Mine snarveier RCM"), Tuple.Create("ISYPark", "Mine snarveier park"), Tuple.Create("ISYEiendom", "Leieoversikt") })
                using (var start = BehindLicence.Open(home.Item1))
                {
                    // Labels are trimmed before they are compared.
                    var labels = All<SeldaNex.cJTLabel>(All<QuadaNix.cJTHome>(start.Form).Single()).Select(l => l.Text.Trim());
                    Assert.Contains(home.Item2, labels);
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
            using (var start = BehindLicence.Open("JTMaledata"))
            {
                // Two conditions under fresh keys are written to t160tilstander.
                string[] names = { DatabaseStandIn.NewKey("Trykk"), DatabaseStandIn.NewKey("Temperatur") };
                foreach (string name in names)
                    DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "t160tilstander", "objectid", "int", DatabaseStandIn.NewNumber(), "beskrivelse", "varchar2", name);
                var main = (SeldaNex.ISYMain)start.Form;
                Assert.Contains("Mine snarveier måledata", All<SeldaNex.cJTLabel>(All<QuadaNix.cJTHome>(main).Single()).Select(l => l.Text.Trim()));
                User.Module(main, "Tilstand");
                User.Node(main, "Tilstander");
                // Each condition's name is looked up as a row of the Tilstander list.
                foreach (string name in names)
                    User.Row(User.List(main), name);
                // Dialogs left open are closed before the prompts are checked.
                start.CloseDialogs();
                Assert.Equal("", string.Join(" | ", start.Prompts));
            }
        }

        /// <summary>
        /// A document attached twice to equipment (New document in the plant's tree, the same
        /// file picked): the second time the question asks whether to link the one that exists,
        /// which its Yes does (cDocument.CheckExistingDocObject); answered No, a copy is inserted.
        /// </summary>
        [Fact]
        public void ExistingDocumentQuestionAsksWhatItsYesDoes()
        {
            string folder;
            // Open supplies the folder that holds the file, and the folder is deleted after the
            // using block closes the program.
            using (var start = DocumentJobsTests.Open(out folder))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                int objid = DatabaseStandIn.NewNumber();
                // An equipment row under a fresh key for the document to attach to, whose k1 takes
                // the first ten characters of another fresh key.
                DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "utstyr", "objid", "int", objid, "parent_objid", "int", 50, "navn", "varchar2", DatabaseStandIn.NewKey("Pumpe"), "kategori", "varchar2", "U",
                    "nivaa", "int", 1, "k1", "varchar2", DatabaseStandIn.NewKey("K").Substring(0, 10), "timestamp", "int", 1);
                string file = Path.Combine(folder, DatabaseStandIn.NewKey("f") + ".txt");
                File.WriteAllText(file, "tekst");
                User.Module(main, "Anlegg");
                // Both passes attach the same file, and the file picker's answer is set again
                // before each one.
                for (int i = 0; i < 2; i++)
                {
                    start.Answer = DocumentJobsTests.PickFile(file);
                    User.Node(main, "Anlegg", objid.ToString());
                    User.Menu(User.Tree(main), "NewRel_Doc");
                    start.CloseDialogs();
                }
                // Exactly one prompt is expected: the existing-document question from the second
                // pass.
                Assert.EndsWith(": Dokumentet " + file + " finnes allerede. Vil du knytte til det som finnes?", start.Prompts.Single());
                // Two revision rows carry the file name, so the second attach also inserted a row.
                Assert.Equal("2", DocumentJobsTests.Committed("select count(*) from t250dok_revisjon where dok_filnavn = '" + file + "'").Rows[0][0].ToString());
            }
            Directory.Delete(folder, true);
        }
    }
}
