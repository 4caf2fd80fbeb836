/*
 * Drives the running application from xUnit tests. Find searches the Søk module for two new
 * equipment rows that share a name and orders their ids as the list shows them. Each test then
 * opens the first row and presses Neste or Forrige, and Shown reads which equipment the resulting
 * window holds. T, NewEquipment and Rows come from WorkOrderClicksTests through the static import.
 * Each test deletes its rows in a finally block, so they are removed even when an assertion fails.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WorkOrderClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// A condition made in the equipment window keeps the readings saved in its own
    /// window through the equipment window's Neste; Neste and Forrige still move after the list's
    /// wizard has made an order.
    /// </summary>
    public class NesteAfterWizardTests
    {
        // Søk: the equipment found by the name it shares, in the list's order.
        static int[] Find(SeldaNex.ISYMain main, string name, int[] equipment)
        {
            User.Module(main, T("Søk", "Search"));
            var search = WindowParts.All<SeldaNex.cSearch>(User.Navigator(main)).First();
            WindowParts.Field<Control>(search, "txb_search1").Text = name;
            User.Press(WindowParts.Field<SeldaNex.cJTButton>(search, "btn_search"));
            // User.Row gives each id's row index in the result list, so the array follows the
            // list's order: listed[0] is the top row and listed[1] the one Neste should reach,
            // whatever order the ids were made in.
            return equipment.OrderBy(objid => User.Row(User.List(main), objid.ToString())).ToArray();
        }

        static string Shown(SeldaNex.cObjectWindow window)
        {
            // Reads the objid of the first row of the window's utstyr table as text, the form in
            // which the tests compare it with the listed ids.
            return window.ObjectForm.FormDataSet.Tables["utstyr"].Rows[0]["objid"].ToString();
        }

        /// <summary>
        /// The list's first opened, a condition made there (Ny tilstand, Lagre), its type cell
        /// double-clicked and two readings saved in its window; Neste moves on with no question and
        /// the condition keeps its last reading.
        /// </summary>
        [Fact]
        public void ANewConditionsReadingsAreKeptThroughNeste()
        {
            string name = DatabaseStandIn.NewKey("Vifte ");
            var equipment = new[] { NewEquipment(name), NewEquipment(name) };
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    var listed = Find(main, name, equipment);
                    // With true the row is opened, and User.Window() then takes the window it
                    // opened.
                    User.Row(User.List(main), listed[0].ToString(), true);
                    var card = User.Window();
                    var grid = WindowParts.All<QuadaNix.cJTDetailGridControl>(card).Single(g => g.Name == "TILSTAND_U");
                    // Answering registers the handler and then runs the trigger, the grid's
                    // new-condition tool, so the pick list is answered when it opens; the
                    // condition type is found by its Navn, moved across and confirmed.
                    start.Answering<SeldaNex.cJTPickList, int>(w => true, list =>
                    {
                        var source = WindowParts.Field<DevExpress.XtraEditors.ListBoxControl>(list, "lb_source");
                        source.SelectedIndex = ((DataTable)source.DataSource).Rows.Cast<DataRow>().ToList().FindIndex(r => r["Navn"].ToString() == T("Tilstand", "Condition"));
                        User.Press(WindowParts.Field<DevExpress.XtraEditors.SimpleButton>(list, "btn_moveonetodest"));
                        User.Press(WindowParts.Field<DevExpress.XtraEditors.SimpleButton>(list, "btn_ok"));
                    }, () => { User.Tool(grid, "NewRel_CondToU"); return 0; });
                    // The card is saved so the new condition has a row before its own window is
                    // opened.
                    User.Click(card, "Save");
                    // The condition's type cell clicked again (its drop-down opens over it), then the row double-clicked.
                    var table = WindowParts.All<DataGridView>(grid).Single();
                    // The type cell is the one in the equipment's row whose column Tag is a grid
                    // column bound to paramnr.
                    table.CurrentCell = table.Rows[User.Row(grid, listed[0].ToString())].Cells.Cast<DataGridViewCell>().Single(c => c.OwningColumn.Tag is DevExpress.XtraGrid.Columns.GridColumn && ((DevExpress.XtraGrid.Columns.GridColumn)c.OwningColumn.Tag).FieldName == "paramnr");
                    table.BeginEdit(false);
                    // BeginEdit opened the drop-down; its editor is kept to check later that it is
                    // closed.
                    var type = ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).ActiveEditor;
                    Assert.NotNull(type);
                    User.Row(grid, listed[0].ToString(), true);
                    var window = User.Window();
                    Assert.NotSame(card, window);
                    var readings = WindowParts.All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "AVLESNINGER");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)readings.MainView;
                    // Each reading gets its own new row and its own save, 7 then 8, so the
                    // condition ends with last value 8 and reading number 2.
                    foreach (double value in new[] { 7.0, 8.0 })
                    {
                        User.Tool(readings, "NewRel");
                        view.SetRowCellValue(view.FocusedRowHandle, "verdi", value);
                        User.Click(window, "Save");
                    }
                    window.Close();
                    // The card's name clicked: the drop-down, left as it was, closes.
                    WindowParts.All<DevExpress.XtraEditors.TextEdit>(card).Single(c => c.Name == "navn").MaskBox.Focus();
                    Assert.True(type.IsDisposed);
                    User.Tool(card, "Next");
                    Assert.Empty(start.Prompts);
                    var shown = User.Window();
                    Assert.Equal(listed[1].ToString(), Shown(shown));
                    shown.Close();
                    // Neste may already have closed the card, so it is closed only if still alive.
                    if (!card.IsDisposed)
                        card.Close();
                }
                Assert.Equal("8 2", Rows("select siste_verdi, siste_verdinr from t160tilstander where uts_objectid = " + equipment[0] + " or uts_objectid = " + equipment[1]).Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r[0]) + " " + r[1]).Single());
            }
            finally
            {
                // Readings, then conditions, then equipment: each delete finds its rows through
                // the next table, which must still hold them.
                ReportAdminClicksTests.Root("delete from t161tilstander_verdi where tilst_objectid in (select objectid from t160tilstander where uts_objectid in (" + string.Join(",", equipment) + ")); delete from t160tilstander where uts_objectid in (" + string.Join(",", equipment) + "); delete from utstyr where objid in (" + string.Join(",", equipment) + ");");
            }
        }

        /// <summary>
        /// The list's first opened and closed, an order made on it by the list's wizard (Ny
        /// arbeidsordre); the first opened again: Neste shows the second, Forrige the first again.
        /// </summary>
        [Fact]
        public void NesteAndForrigeMoveAfterTheListsWizard()
        {
            string name = DatabaseStandIn.NewKey("Pumpe "), order = DatabaseStandIn.NewKey("AO ");
            var equipment = new[] { NewEquipment(name), NewEquipment(name) };
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    var listed = Find(main, name, equipment);
                    User.Row(User.List(main), listed[0].ToString(), true);
                    User.Window().Close();
                    start.Answering<SeldaNex.cWorkOrderWizard, int>(w => true, wizard =>
                    {
                        var pages = WindowParts.Field<Control>(wizard, "workOrderWizard");
                        // Clicks the one button on the wizard's panels reading Next > or Finish;
                        // Single fails if there is none or more than one.
                        Action next = () => pages.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == "Next >" || b.Text == "Finish").PerformClick();
                        WindowParts.Field<DevExpress.XtraEditors.RadioGroup>(wizard, "rg_woType").EditValue = "basic";
                        next();
                        WindowParts.Field<SeldaNex.cJTTextEdit>(wizard, "tb_WOname").Text = order;
                        WindowParts.Field<SeldaNex.cJTDateEdit>(wizard, "dtp_plannedDate").EditValue = DateTime.Today;
                        next();
                        next();
                        next();
                    }, () => { User.Menu(User.List(main), "NewWizard_WorkOrder"); return 0; });
                    // Upper case on both sides matches the name whatever its stored case; a count
                    // of one shows the wizard finished once.
                    Assert.Equal(1, Convert.ToInt32(Rows("select count(*) from t24jobb_historikk where upper(navn) = '" + order.ToUpper() + "'").Rows[0][0]));
                    User.Row(User.List(main), listed[0].ToString(), true);
                    var card = User.Window();
                    User.Tool(card, "Next");
                    Assert.Equal(listed[1].ToString(), Shown(User.Window()));
                    User.Tool(User.Window(), "Previous");
                    Assert.Equal(listed[0].ToString(), Shown(User.Window()));
                    Assert.Empty(start.Prompts);
                    // ToArray copies the open windows first, since closing a form while
                    // enumerating Application.OpenForms changes that collection.
                    foreach (var window in Application.OpenForms.OfType<SeldaNex.cObjectWindow>().ToArray())
                        window.Close();
                }
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from t24jobb_historikk where upper(navn) = '" + order.ToUpper() + "'; delete from utstyr where objid in (" + string.Join(",", equipment) + ");");
            }
        }
    }
}
