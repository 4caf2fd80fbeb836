/*
 * Each test drives the Tiltak og anskaffelser module through its real windows, after a session is
 * opened with BehindLicence.Open. Objects writes a group, a property and a building to utstyr and
 * clears the navigator's cached equipment so the tree is built again. Node finds the property or
 * its building under Aktive, and selecting that node fills the module's list. Tiltak windows are
 * opened with start.Answering: the last lambda opens the window and the middle one works in it.
 * The tests then check column captions, the property and building shown, or the modified stamp,
 * and each ends by requiring an empty start.Prompts.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// Tiltak og anskaffelser: the captions of the module's list and of the Tiltak and
    /// Anskaffelse windows' grids (objektledetekster INITIATIVE, PROCUREMENT, CONTRACT, LOG_ENTRY),
    /// and the property and building that the Tiltak window and the list show for an initiative
    /// made on each.
    /// </summary>
    public class InitiativeCaptionsTests
    {
        // The captions of the view's visible columns, each with its field where the two are the same
        // (but Status, Norwegian too).
        static string[] Captions(ColumnView view)
        {
            // Columns come in on-screen order. A column whose caption equals its field name is
            // marked "raw ", so a caption "Name" on field "Name" gives "raw Name", while field
            // "Status" captioned "Status" stays "Status".
            return view.Columns.Cast<GridColumn>().Where(c => c.Visible).OrderBy(c => c.VisibleIndex)
                .Select(c => c.GetCaption() == c.FieldName && c.FieldName != "Status" ? "raw " + c.FieldName : c.GetCaption()).ToArray();
        }

        // A group, a property under it and a building under the property, named by the key; the
        // module's tree reads the equipment table once, at the program's start: here once more.
        static void Objects(string key)
        {
            // RentalClicksTests.S writes through this session, which is closed again before the
            // calling test opens its own.
            using (BehindLicence.Open("FENRIVIO"))
            {
                // Fresh numbers keep these object ids apart from rows that other tests write.
                int group = DatabaseStandIn.NewNumber(), property = DatabaseStandIn.NewNumber();
                // For a key K, the level 1 group is written with k1 K and the name "Gruppe K".
                // Every level repeats its ancestors' k codes and names, and each name holds K, so
                // Node can find the nodes by Contains.
                RentalClicksTests.S("insert into utstyr (objid, parent_objid, nivaa, utstyr_k, kategori, k1, k1_n, navn) values (" + group + ", 50, 1, 'PROGROUP', 'U', '" + key + "', 'Gruppe " + key + "', 'Gruppe " + key + "')");
                // The level 2 PRO row has parent_objid set to the group and adds k2 "EK" with the
                // name "Eiendom K".
                RentalClicksTests.S("insert into utstyr (objid, parent_objid, nivaa, utstyr_k, kategori, k1, k1_n, k2, k2_n, navn) values (" + property + ", " + group + ", 2, 'PRO', 'U', '" + key + "', 'Gruppe " + key + "', 'E" + key + "', 'Eiendom " + key + "', 'Eiendom " + key + "')");
                // The level 3 PROBLD row is placed under the property and adds k3 "BK" with the
                // name "Bygg K".
                RentalClicksTests.S("insert into utstyr (objid, parent_objid, nivaa, utstyr_k, kategori, k1, k1_n, k2, k2_n, k3, k3_n, navn) values (" + DatabaseStandIn.NewNumber() + ", " + property + ", 3, 'PROBLD', 'U', '" + key + "', 'Gruppe " + key + "', 'E" + key + "', 'Eiendom " + key + "', 'B" + key + "', 'Bygg " + key + "', 'Bygg " + key + "')");
            }
            // The field is private and static, so it is reached by reflection. Setting it to null
            // makes the next tree build read utstyr again and pick up the rows just written.
            typeof(InitiativeModule.Models.NavigatorModels.InitiativeNavigator).GetField("equipments", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
        }

        // The tree's node of the property under Aktive (and of its building, when asked).
        static TreeNode Node(TreeView tree, string key, bool building = false)
        {
            // Single throws unless exactly one top node is named Aktive, and likewise below, so a
            // key matching two nodes fails here.
            TreeNode active = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Aktive");
            // The first match under Aktive is the group "Gruppe K", and the match under it is the
            // property "Eiendom K".
            TreeNode property = active.Nodes.Cast<TreeNode>().Single(n => n.Text.Contains(key)).Nodes.Cast<TreeNode>().Single(n => n.Text.Contains(key));
            return building ? property.Nodes.Cast<TreeNode>().Single(n => n.Text.Contains(key)) : property;
        }

        /// <summary>
        /// The module's list, the Tiltak window's Anskaffelser tab (the initiative saved), and in the
        /// Anskaffelse window that its "Ny" opens the Kontrakter og fakturaer and Endringslogg tabs
        /// show their columns by Norwegian captions, none by its field's name.
        /// </summary>
        [Fact]
        public void ListAndWindowsShowCaptions()
        {
            string key = DatabaseStandIn.NewKey("C");
            Objects(key);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                // The main window is shown before the module is opened.
                var main = (SeldaNex.ISYMain)start.Form;
                main.Show();
                var navigator = InitiativeSearchTests.Initiatives(start);
                var tree = All<TreeView>(navigator).Single();
                // Selecting the property node loads its initiatives into the list. DoEvents lets
                // the queued messages run before the columns are read.
                tree.SelectedNode = Node(tree, key);
                Application.DoEvents();
                string[] list = Captions((ColumnView)Field<GridControl>(navigator.BelongingGridControl, "initiativegridControl").MainView);
                Assert.Contains("Planlagt ferdigdato", list);
                // No visible list column may show a caption that is only its field name.
                Assert.Empty(list.Where(c => c.StartsWith("raw ")));
                // These are filled inside the Answering handlers and asserted only after the
                // windows have closed.
                string[] procurements = null, contracts = null, log = null;
                // Any InitiativeForm is accepted. The trigger clicks the tree's
                // tilakToolStripMenuItem, and the handler names the initiative, sets it to status
                // A and saves it before reading the Anskaffelser grid.
                start.Answering<InitiativeModule.Views.InitiativeForm, int>(f => true, f =>
                {
                    User.Type(f, "initiativeNameTextEdit", "Tak " + key);
                    var status = All<DevExpress.XtraEditors.ComboBoxEdit>(f).Single(c => c.Name == "statusComboBoxEdit");
                    // The value is taken from the combo's own InitiativeStatus items by code, so
                    // EditValue is one of the list's objects. Single throws if code A is missing.
                    status.EditValue = status.Properties.Items.Cast<InitiativeModule.Models.InitiativeStatus>().Single(i => i.Code == "A");
                    Field<DevExpress.XtraBars.BarItem>(f, "saveButtonItem").PerformClick();
                    Field<DevExpress.XtraTab.XtraTabControl>(f, "tabControl").SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(f, "procurementTabPage");
                    Application.DoEvents();
                    var grid = Field<Control>(f, "procurementGridUserControl1");
                    procurements = Captions((ColumnView)Field<GridControl>(grid, "ProcurementGridControl").MainView);
                    // The trigger clicks the Anskaffelser grid's newProcurementButton, and the
                    // handler reads the new ProcurementForm's two tabs, each after a DoEvents so
                    // its grid is built.
                    start.Answering<InitiativeModule.Views.ProcurementForm, int>(p => true, p =>
                    {
                        var tabs = Field<DevExpress.XtraTab.XtraTabControl>(p, "procurementTabControl");
                        tabs.SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(p, "contractAndInvoiceOverview");
                        Application.DoEvents();
                        contracts = Captions((ColumnView)Field<GridControl>(Field<Control>(p, "contractGridUserControl1"), "contractGridControl").MainView);
                        tabs.SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(p, "logTabPage");
                        Application.DoEvents();
                        log = Captions((ColumnView)Field<GridControl>(Field<Control>(p, "logEntryGridUserControl"), "logEntryGridControl").MainView);
                        // Here p.Close() is the trigger. The handler presses No on the
                        // MessageBoxForm that closing brings up, finding the button by its text
                        // with any & mnemonic removed, so the unsaved procurement is not kept.
                        start.Answering<Form, int>(h => h.GetType().Name == "MessageBoxForm", h => All<Button>(h).First(b => b.Text.Replace("&", "") == "No").PerformClick(), () => { p.Close(); return 0; });
                    }, () => { Field<DevExpress.XtraBars.BarItem>(grid, "newProcurementButton").PerformClick(); return 0; });
                    // The Tiltak window is closed only after the nested procurement round has
                    // finished.
                    f.Close();
                }, () => { User.Menu(tree, "tilakToolStripMenuItem"); return 0; });
                Assert.Contains("Behovsmeldingsbeløp", procurements);
                Assert.Contains("Kontraktsnummer", contracts);
                Assert.Contains("Gammel verdi", log);
                // The check that no caption is a bare field name covers all three window grids
                // together.
                Assert.Empty(procurements.Concat(contracts).Concat(log).Where(c => c.StartsWith("raw ")));
                // Joining the prompts makes any unexpected message show its text in the failure
                // output.
                Assert.Equal("", string.Join(" | ", start.Prompts));
            }
        }

        /// <summary>
        /// "Tiltak" on a property: the window's Eiendom shows the property; on its building: Eiendom
        /// the property and Bygg the building. Saved, the property's list shows the same in its
        /// Eiendom and Bygg columns.
        /// </summary>
        [Fact]
        public void InitiativeOnPropertyOrBuildingShowsThem()
        {
            string key = DatabaseStandIn.NewKey("P");
            Objects(key);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var navigator = InitiativeSearchTests.Initiatives(start);
                var tree = All<TreeView>(navigator).Single();
                // Reading Handle creates the tree's window handle if it has none, and the assert
                // requires it to exist before nodes are selected.
                Assert.NotEqual(IntPtr.Zero, tree.Handle);
                var shown = new System.Collections.Generic.List<string>();
                // The first pass uses the property node and the second its building, so each pass
                // saves one initiative named after where it was made.
                foreach (bool building in new[] { false, true })
                {
                    tree.SelectedNode = Node(tree, key, building);
                    start.Answering<InitiativeModule.Views.InitiativeForm, int>(f => true, f =>
                    {
                        // Records "property|building" as the window shows them on opening, before
                        // anything is typed.
                        shown.Add(Field<Control>(f, "propertyControl").Text + "|" + Field<Control>(f, "buildingControl").Text);
                        User.Type(f, "initiativeNameTextEdit", (building ? "Bygg " : "Eiendom ") + key);
                        var status = All<DevExpress.XtraEditors.ComboBoxEdit>(f).Single(c => c.Name == "statusComboBoxEdit");
                        status.EditValue = status.Properties.Items.Cast<InitiativeModule.Models.InitiativeStatus>().Single(i => i.Code == "A");
                        Field<DevExpress.XtraBars.BarItem>(f, "saveButtonItem").PerformClick();
                        f.Close();
                    }, () => { User.Menu(tree, "tilakToolStripMenuItem"); return 0; });
                }
                // Made on the property, the Bygg field is empty; made on the building, both fields
                // are filled.
                Assert.Equal(new[] { "Eiendom " + key + "|", "Eiendom " + key + "|Bygg " + key }, shown);
                tree.SelectedNode = Node(tree, key, true);
                // After the loop the building is selected. Moving to the property reloads the
                // list, which is expected to hold both initiatives, including the one made on the
                // building.
                tree.SelectedNode = Node(tree, key);
                var view = (ColumnView)Field<GridControl>(navigator.BelongingGridControl, "initiativegridControl").MainView;
                // Rows are rendered as "Name: Eiendom|Bygg" and sorted. "Bygg K: Eiendom K|Bygg K"
                // comes before "Eiendom K: Eiendom K|" because B sorts before E.
                Assert.Equal(new[] { "Bygg " + key + ": Eiendom " + key + "|Bygg " + key, "Eiendom " + key + ": Eiendom " + key + "|" },
                    Enumerable.Range(0, view.RowCount).Select(r => view.GetRowCellDisplayText(r, view.Columns.ColumnByFieldName("Name")) + ": "
                        + view.GetRowCellDisplayText(r, view.Columns.ColumnByFieldName("PropertyObject")) + "|" + view.GetRowCellDisplayText(r, view.Columns.ColumnByFieldName("Building"))).OrderBy(s => s));
                Assert.Equal("", string.Join(" | ", start.Prompts));
            }
        }

        /// <summary>
        /// A new initiative on a property saved, then changed and saved again from the same Tiltak
        /// window, is stamped as modified by that second save.
        /// </summary>
        [Fact]
        public void ASecondSaveFromTheSameWindowStampsTheInitiativeAsModified()
        {
            string key = DatabaseStandIn.NewKey("M");
            Objects(key);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                // The finally block removes the initiative and utstyr rows even when an assert
                // fails.
                try
                {
                    var navigator = InitiativeSearchTests.Initiatives(start);
                    var tree = All<TreeView>(navigator).Single();
                    Assert.NotEqual(IntPtr.Zero, tree.Handle);
                    tree.SelectedNode = Node(tree, key);
                    start.Answering<InitiativeModule.Views.InitiativeForm, int>(f => true, f =>
                    {
                        User.Type(f, "initiativeNameTextEdit", "Tak " + key);
                        var status = All<DevExpress.XtraEditors.ComboBoxEdit>(f).Single(c => c.Name == "statusComboBoxEdit");
                        status.EditValue = status.Properties.Items.Cast<InitiativeModule.Models.InitiativeStatus>().Single(i => i.Code == "A");
                        Field<DevExpress.XtraBars.BarItem>(f, "saveButtonItem").PerformClick();
                        // The first save inserts the initiative. The second renames it to "Tak 2
                        // K" and saves from the same open window.
                        User.Type(f, "initiativeNameTextEdit", "Tak 2 " + key);
                        Field<DevExpress.XtraBars.BarItem>(f, "saveButtonItem").PerformClick();
                        f.Close();
                    }, () => { User.Menu(tree, "tilakToolStripMenuItem"); return 0; });
                    // Q returns the count as text. Exactly one renamed row must have both modified
                    // columns set.
                    Assert.Equal("1", RentalClicksTests.Q("select count(*) from initiative where name = 'Tak 2 " + key + "' and modified_date is not null and modified_by is not null"));
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
                finally
                {
                    // The pattern 'Tak %K' covers the name from either save.
                    RentalClicksTests.S("delete from initiative where name like 'Tak %" + key + "'");
                    // All three utstyr rows from Objects share k1 = key.
                    RentalClicksTests.S("delete from utstyr where k1 = '" + key + "'");
                    // The cache is cleared again so later trees do not show the deleted objects.
                    typeof(InitiativeModule.Models.NavigatorModels.InitiativeNavigator).GetField("equipments", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
                }
            }
        }
    }
}
