/*
 * Tests the Tiltak og anskaffelser navigator's search and the saving of a procurement. Initiatives
 * opens the module by its caption and returns its control container, and InitiativeCaptionsTests
 * uses it too. NewInitiative writes an initiative row straight to the database with status A. The
 * search tests type into searchtext, press SearchButton and read the names from the grid's
 * DataSource, which is expected to be a List<Initiative>. The procurement test focuses the new
 * initiative's row, double-clicks the grid to open its Tiltak window, and opens a ProcurementForm
 * from the Anskaffelser grid's button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using InitiativeModule.Models;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// Tiltak og anskaffelser: its "Søk etter data" (a text typed, Søk) lists the
    /// initiatives that match; a procurement made in an initiative's window is saved with a status
    /// picked from its list.
    /// </summary>
    public class InitiativeSearchTests
    {
        internal static InitiativeModule.NavigatorItems.NavigatorControlContainerBase Initiatives(BehindLicence start)
        {
            // The cast throws if the module's ControlContainer is not a
            // NavigatorControlContainerBase.
            return (InitiativeModule.NavigatorItems.NavigatorControlContainerBase)User.Module((SeldaNex.ISYMain)start.Form, "Tiltak og anskaffelser").ControlContainer;
        }

        internal static int NewInitiative(string name)
        {
            // A fresh number becomes initiative_id, and the caller gets it back to find the row
            // later.
            int id = DatabaseStandIn.NewNumber();
            RentalClicksTests.S("insert into initiative (initiative_id, name, status_code) values (" + id + ", '" + name + "', 'A')");
            return id;
        }

        [Fact]
        public void SearchListsTheMatchingInitiativesAndNoneForATextThatMatchesNothing()
        {
            string key = DatabaseStandIn.NewKey("S");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                NewInitiative("Tak " + key);
                NewInitiative("Vinduer " + key);
                var navigator = Initiatives(start);
                var grid = Field<DevExpress.XtraGrid.GridControl>(navigator.BelongingGridControl, "initiativegridControl");
                // Returns the matched names sorted and joined with "|". An empty list gives "",
                // because string.Join of nothing is empty.
                Func<string, string> search = text =>
                {
                    User.Type(navigator, "searchtext", text);
                    User.Press(All<DevExpress.XtraEditors.SimpleButton>(navigator).Single(b => b.Name == "SearchButton"));
                    return string.Join("|", ((List<Initiative>)grid.DataSource).Select(i => i.Name).OrderBy(n => n));
                };
                // The key is in both names. The key with an added "x" matches neither, so the
                // result is "".
                Assert.Equal("Tak " + key + "|Vinduer " + key, search(key));
                Assert.Equal("", search(key + "x"));
                Assert.Equal("", string.Join(" | ", start.Prompts));
            }
        }

        /// <summary>
        /// Søk with the text typed and cleared again (an empty text, not none) searches for
        /// everything: the initiatives are listed, not an error.
        /// </summary>
        [Fact]
        public void SearchWithTheTextClearedListsEveryInitiative()
        {
            string key = DatabaseStandIn.NewKey("S");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                try
                {
                    NewInitiative("Tak " + key);
                    var navigator = Initiatives(start);
                    var grid = Field<DevExpress.XtraGrid.GridControl>(navigator.BelongingGridControl, "initiativegridControl");
                    User.Type(navigator, "searchtext", key);
                    // The box is left holding an empty text before Søk is pressed.
                    User.Type(navigator, "searchtext", "");
                    User.Press(All<DevExpress.XtraEditors.SimpleButton>(navigator).Single(b => b.Name == "SearchButton"));
                    // Contains rather than Equal is used, because an empty search may list every
                    // initiative in the database.
                    Assert.Contains("Tak " + key, ((List<Initiative>)grid.DataSource).Select(i => i.Name));
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
                finally
                {
                    RentalClicksTests.S("delete from initiative where name = 'Tak " + key + "'");
                }
            }
        }

        [Fact]
        public void ProcurementIsSavedWithAStatusPickedFromItsList()
        {
            string key = DatabaseStandIn.NewKey("A");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                int id = NewInitiative("Tak " + key);
                var navigator = Initiatives(start);
                var tree = All<TreeView>(navigator).Single();
                Assert.NotEqual(IntPtr.Zero, tree.Handle);
                // The initiative is written with status A and is expected under Aktive. The Single
                // below fails if its row is not listed.
                tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Aktive");
                var grid = Field<DevExpress.XtraGrid.GridControl>(navigator.BelongingGridControl, "initiativegridControl");
                var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                // Single throws if no row, or more than one, holds the inserted id.
                int row = Enumerable.Range(0, view.RowCount).Single(r => ((Initiative)view.GetRow(r)).Id == id);
                view.ClearSelection();
                view.FocusedRowHandle = row;
                // Clearing, focusing and selecting the row makes the double click open this
                // initiative and not another.
                view.SelectRow(row);
                start.Answering<InitiativeModule.Views.InitiativeForm, int>(f => true, f =>
                {
                    // Takes the first tab control that holds procurementTabPage, then makes that
                    // page current so its grid is in use.
                    var tabs = All<DevExpress.XtraTab.XtraTabControl>(f).First(t => t.TabPages.Cast<DevExpress.XtraTab.XtraTabPage>().Any(p => p.Name == "procurementTabPage"));
                    tabs.SelectedTabPage = tabs.TabPages.Cast<DevExpress.XtraTab.XtraTabPage>().Single(p => p.Name == "procurementTabPage");
                    var procurements = All<InitiativeModule.NavigatorItems.ProcurementGridUserControl>(f).Single();
                    start.Answering<InitiativeModule.Views.ProcurementForm, int>(p => true, p =>
                    {
                        var status = All<DevExpress.XtraEditors.ComboBoxEdit>(p).Single(c => c.Name == "statusComboBoxEdit");
                        // SingleOrDefault leaves EditValue null if GODKJENT is not in the list,
                        // and the final assert then fails on the stored status.
                        status.EditValue = status.Properties.Items.Cast<ProcurementStatus>().SingleOrDefault(s => s.Code == "GODKJENT");
                        User.Type(p, "procurementNameTextEdit", "Anbud " + key);
                        Field<DevExpress.XtraBars.BarItem>(p, "saveButtonItem").PerformClick();
                        p.Close();
                    }, () => { Field<DevExpress.XtraBars.BarItem>(procurements, "newProcurementButton").PerformClick(); return 0; });
                    f.Close();
                }, () => { User.Raise(grid, "OnDoubleClick"); return 0; });
                // The procurement row under the initiative must carry the code of the item picked
                // in the combo.
                Assert.Equal("GODKJENT", RentalClicksTests.Q("select status_code from procurement where initiative_id = " + id));
                Assert.Equal("", string.Join(" | ", start.Prompts));
            }
        }
    }
}
