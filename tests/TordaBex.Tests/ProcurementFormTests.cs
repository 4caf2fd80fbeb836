using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// Tiltak og anskaffelser (issue 74): an initiative found by Søk, its Tiltak window and its
    /// Anskaffelse opened by double-clicks.
    /// </summary>
    public class ProcurementFormTests
    {
        static void DoubleClick(Control grid)
        {
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// The Anskaffelse window shows its initiative's name and the names of who made, approved
        /// and last changed the status of the procurement; an amount typed and saved with Lagre,
        /// the window closes without asking to save.
        /// </summary>
        [Fact]
        public void ProcurementShowsItsInitiativeAndByNamesAndClosesUnaskedAfterSave()
        {
            string key = DatabaseStandIn.NewKey("F");
            string shown = null, asked = "";
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                int id = InitiativeSearchTests.NewInitiative("Tak " + key);
                RentalClicksTests.S("insert into procurement (procurement_id, name, initiative_id, status_code, request_amount, vat_percent, created_by, created_date, approved_by, approved_date, status_modified_by, status_modified_date) values ("
                    + DatabaseStandIn.NewNumber() + ", 'Anbud " + key + "', " + id + ", 'GODKJENT', 1000, 25, 'DRAVORIA', sysdate, 'DRAVORIA', sysdate, 'DRAVORIA', sysdate)");
                var navigator = InitiativeSearchTests.Initiatives(start);
                var grid = Field<DevExpress.XtraGrid.GridControl>(navigator.BelongingGridControl, "initiativegridControl");
                User.Type(navigator, "searchtext", key);
                User.Press(All<DevExpress.XtraEditors.SimpleButton>(navigator).Single(b => b.Name == "SearchButton"));
                ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).SelectRow(0);
                start.Answering<InitiativeModule.Views.InitiativeForm, int>(f => true, f =>
                {
                    Field<DevExpress.XtraTab.XtraTabControl>(f, "tabControl").SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(f, "procurementTabPage");
                    var procurements = Field<Control>(Field<Control>(f, "procurementGridUserControl1"), "ProcurementGridControl");
                    start.Answering<InitiativeModule.Views.ProcurementForm, int>(p => true, p =>
                    {
                        shown = string.Join("|", new[] { "initiativeNameTextEdit", "createdByTextEdit", "approvedByTextEdit", "statusModifiedByTextEdit" }.Select(n => Field<Control>(p, n).Text));
                        User.Type(p, "requestAmountTextEdit", "1250");
                        Field<DevExpress.XtraBars.BarItem>(p, "saveButtonItem").PerformClick();
                        start.Answering<Form, int>(h => h.GetType().Name == "MessageBoxForm", h => { asked = "asked to save"; All<Button>(h).First(b => b.Text.Replace("&", "") == "No").PerformClick(); }, () => { p.Close(); return 0; });
                    }, () => { DoubleClick(procurements); return 0; });
                    f.Close();
                }, () => { DoubleClick(grid); return 0; });
                Assert.Equal("", string.Join(" | ", start.Prompts));
            }
            Assert.Equal("Tak " + key + "|Databasens eier|Databasens eier|Databasens eier", shown);
            Assert.Equal("", asked);
        }
    }
}
