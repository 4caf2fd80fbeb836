/*
 * Tests the Tiltak og anskaffelser forms end to end against the database. Rows are inserted with
 * DatabaseStandIn keys, and an initiative is found through the navigator's Søk. Nested Answering
 * calls then open the InitiativeForm by a double-click on its grid, and the ProcurementForm from
 * its Anskaffelser tab. In the innermost handler the procurement is saved and closed, and any
 * MessageBoxForm is answered No and recorded in asked. The results are read from the captured grid
 * and field texts, the stored procurement rows and start.Prompts.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// Tiltak og anskaffelser: an initiative found by Søk, its Tiltak window and its
    /// Anskaffelse opened by double-clicks; the object and the initiative its grids show by name.
    /// </summary>
    public class ProcurementFormTests
    {
        /// <summary>
        /// Returns the display text of the first row, not the stored value, so a column that maps
        /// an id to a name gives the name. The casts throw unless grid is a GridControl whose main
        /// view is a ColumnView.
        /// </summary>
        static string Shown(Control grid, string field)
        {
            var view = (DevExpress.XtraGrid.Views.Base.ColumnView)((DevExpress.XtraGrid.GridControl)grid).MainView;
            return view.GetRowCellDisplayText(0, view.Columns.ColumnByFieldName(field));
        }

        /// <summary>
        /// The Anskaffelse window shows its initiative's name and the names of who made, approved
        /// and last changed the status of the procurement; an amount typed and saved with Lagre,
        /// the window closes without asking to save, and the approved procurement is sent back for
        /// renewed approval with the status change stamped by that save. The search list's Objekt
        /// shows the initiative's property and building, the Tiltak window's Anskaffelser the
        /// initiative's name.
        /// </summary>
        [Fact]
        public void ProcurementShowsItsInitiativeAndByNamesAndClosesUnaskedAfterSave()
        {
            string key = DatabaseStandIn.NewKey("F");
            // These are filled inside the handlers and checked after the start is disposed. asked
            // stays empty unless a message box comes up at the close.
            string shown = null, asked = "", objekt = null, tiltak = null;
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                int id = InitiativeSearchTests.NewInitiative("Tak " + key), property = DatabaseStandIn.NewNumber(), building = DatabaseStandIn.NewNumber();
                // A property at nivaa 1 under parent 50, with a building at nivaa 2 under it. The
                // initiative is then tied to the building, and its Objekt is expected to join both
                // names as "Eiendom key - Bygg key".
                RentalClicksTests.S("insert into utstyr (objid, parent_objid, nivaa, utstyr_k, kategori, k1, k1_n, navn) values (" + property + ", 50, 1, 'PRO', 'U', 'E" + key + "', 'Eiendom " + key + "', 'Eiendom " + key + "')");
                RentalClicksTests.S("insert into utstyr (objid, parent_objid, nivaa, utstyr_k, kategori, k1, k1_n, k2, k2_n, navn) values (" + building + ", " + property + ", 2, 'PROBLD', 'U', 'E" + key + "', 'Eiendom " + key + "', 'B" + key + "', 'Bygg " + key + "', 'Bygg " + key + "')");
                RentalClicksTests.S("update initiative set objid = " + building + " where initiative_id = " + id);
                // Inserted as already GODKJENT, with budget 300 and a status change dated
                // 01.01.2020. The checks can then tell that the save moved it to FORNGODKJ with a
                // stamp after 01.01.2021 and kept the budget.
                RentalClicksTests.S("insert into procurement (procurement_id, name, initiative_id, status_code, request_amount, budget_this_year, vat_percent, created_by, created_date, approved_by, approved_date, status_modified_by, status_modified_date) values ("
                    + DatabaseStandIn.NewNumber() + ", 'Anbud " + key + "', " + id + ", 'GODKJENT', 1000, 300, 25, 'DRAVORIA', sysdate, 'DRAVORIA', sysdate, 'DRAVORIA', to_date('01.01.2020','dd.mm.yyyy'))");
                var navigator = InitiativeSearchTests.Initiatives(start);
                var grid = Field<DevExpress.XtraGrid.GridControl>(navigator.BelongingGridControl, "initiativegridControl");
                // Searching on the test's own key leaves only its initiative, which row 0 then
                // selects.
                User.Type(navigator, "searchtext", key);
                User.Press(All<DevExpress.XtraEditors.SimpleButton>(navigator).Single(b => b.Name == "SearchButton"));
                objekt = Shown(grid, "MaintenanceObject");
                ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).SelectRow(0);
                start.Answering<InitiativeModule.Views.InitiativeForm, int>(f => true, f =>
                {
                    // The Anskaffelser tab is selected, and DoEvents lets the form handle that
                    // change before the grid inside it is read.
                    Field<DevExpress.XtraTab.XtraTabControl>(f, "tabControl").SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(f, "procurementTabPage");
                    Application.DoEvents();
                    var procurements = Field<Control>(Field<Control>(f, "procurementGridUserControl1"), "ProcurementGridControl");
                    tiltak = Shown(procurements, "Initiative");
                    start.Answering<InitiativeModule.Views.ProcurementForm, int>(p => true, p =>
                    {
                        // Four texts joined in a fixed order. The expected value has the
                        // initiative's name, then the display name of DRAVORIA in each of the
                        // three who-fields, not the raw user id.
                        shown = string.Join("|", new[] { "initiativeNameTextEdit", "createdByTextEdit", "approvedByTextEdit", "statusModifiedByTextEdit" }.Select(n => Field<Control>(p, n).Text));
                        User.Type(p, "requestAmountTextEdit", "1250");
                        Field<DevExpress.XtraBars.BarItem>(p, "saveButtonItem").PerformClick();
                        // A MessageBoxForm at this close would mean the form still holds unsaved
                        // changes after Lagre. It is answered No, so nothing more is saved, and
                        // asked records that it came.
                        start.Answering<Form, int>(h => h.GetType().Name == "MessageBoxForm", h => { asked = "asked to save"; All<Button>(h).First(b => b.Text.Replace("&", "") == "No").PerformClick(); }, () => { p.Close(); return 0; });
                    }, () => { User.Raise(procurements, "OnDoubleClick"); return 0; });
                    f.Close();
                }, () => { User.Raise(grid, "OnDoubleClick"); return 0; });
                // Any prompt the start collected fails the test here, with its text shown in the
                // failure.
                Assert.Equal("", string.Join(" | ", start.Prompts));
                // The stored budget for this year is read with the procurement, so saving keeps it.
                Assert.Equal("1", RentalClicksTests.Q("select count(*) from procurement where name = 'Anbud " + key + "' and budget_this_year = 300"));
                // Typing 1250 into an approved procurement must turn GODKJENT into FORNGODKJ and
                // set status_modified_date later than the inserted 2020 date.
                Assert.Equal("1", RentalClicksTests.Q("select count(*) from procurement where name = 'Anbud " + key + "' and status_code = 'FORNGODKJ' and status_modified_date > to_date('01.01.2021','dd.mm.yyyy')"));
            }
            // Each of the three users was stored as DRAVORIA and is expected to show as Databasens
            // eier.
            Assert.Equal("Tak " + key + "|Databasens eier|Databasens eier|Databasens eier", shown);
            Assert.Equal("", asked);
            Assert.Equal("Eiendom " + key + " - Bygg " + key, objekt);
            Assert.Equal("Tak " + key, tiltak);
        }

        /// <summary>
        /// A new procurement (Ny in the Tiltak window's Anskaffelser), approved with an amount and
        /// a budget for this year on "Kontrakt og økonomi", saved with Lagre: the window then
        /// closes without asking to save.
        /// </summary>
        [Fact]
        public void NewProcurementClosesUnaskedAfterSave()
        {
            string key = DatabaseStandIn.NewKey("N");
            string asked = "";
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                InitiativeSearchTests.NewInitiative("Tak " + key);
                var navigator = InitiativeSearchTests.Initiatives(start);
                var grid = Field<DevExpress.XtraGrid.GridControl>(navigator.BelongingGridControl, "initiativegridControl");
                User.Type(navigator, "searchtext", key);
                User.Press(All<DevExpress.XtraEditors.SimpleButton>(navigator).Single(b => b.Name == "SearchButton"));
                ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).SelectRow(0);
                start.Answering<InitiativeModule.Views.InitiativeForm, int>(f => true, f =>
                {
                    Field<DevExpress.XtraTab.XtraTabControl>(f, "tabControl").SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(f, "procurementTabPage");
                    Application.DoEvents();
                    start.Answering<InitiativeModule.Views.ProcurementForm, int>(p => true, p =>
                    {
                        var status = Field<DevExpress.XtraEditors.ComboBoxEdit>(p, "statusComboBoxEdit");
                        // The combo's items are ProcurementStatus objects, so the item with Code
                        // GODKJENT is chosen rather than typed text. Single throws if that code is
                        // missing or listed twice.
                        status.EditValue = status.Properties.Items.Cast<InitiativeModule.Models.ProcurementStatus>().Single(s => s.Code == "GODKJENT");
                        User.Type(p, "procurementNameTextEdit", "Anbud " + key);
                        User.Type(p, "requestAmountTextEdit", "1000");
                        // budgetThisYearTextEdit sits on the Kontrakt og økonomi page, so that
                        // page is selected and its messages processed before typing.
                        Field<DevExpress.XtraTab.XtraTabControl>(p, "procurementTabControl").SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(p, "mainContractTabPage");
                        Application.DoEvents();
                        User.Type(p, "budgetThisYearTextEdit", "300");
                        Field<DevExpress.XtraBars.BarItem>(p, "saveButtonItem").PerformClick();
                        start.Answering<Form, int>(h => h.GetType().Name == "MessageBoxForm", h => { asked = "asked to save"; All<Button>(h).First(b => b.Text.Replace("&", "") == "No").PerformClick(); }, () => { p.Close(); return 0; });
                    }, () => { Field<DevExpress.XtraBars.BarItem>(Field<Control>(f, "procurementGridUserControl1"), "newProcurementButton").PerformClick(); return 0; });
                    f.Close();
                }, () => { User.Raise(grid, "OnDoubleClick"); return 0; });
                Assert.Equal("", string.Join(" | ", start.Prompts));
                // Both typed amounts must be stored on the named row. The count is 1 only if the
                // save wrote request_amount 1000 and budget_this_year 300 together.
                Assert.Equal("1", RentalClicksTests.Q("select count(*) from procurement where name = 'Anbud " + key + "' and request_amount = 1000 and budget_this_year = 300"));
            }
            Assert.Equal("", asked);
        }
    }
}
