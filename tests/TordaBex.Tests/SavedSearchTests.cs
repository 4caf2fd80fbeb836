/*
 * Drives the started application as a user would. It inserts a voucher with a fresh number and
 * finds that voucher with the voucher search. It opens the result grid's column menu with a
 * simulated right click and saves the search under a fresh name through the input box. The box is
 * answered from inside its own modal loop: first with Return on an empty name, which must leave it
 * open, then with the name. Lagrede søk then runs the saved search again. The finally block
 * deletes the search, its XML document and the voucher, whatever the outcome.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// Søk: an advanced search (the vouchers' "Avansert søk") whose result list's column menu
    /// saves it ("Lagre søk"), and Lagrede søk runs it again.
    /// </summary>
    public class SavedSearchTests
    {
        [Fact]
        public void AnAdvancedSearchIsSavedAndRunAgainFromSavedSearches()
        {
            int voucher = DatabaseStandIn.NewNumber();
            // Fresh values keep this run's rows apart from other runs. The name finds the saved
            // search's link and later deletes its rows.
            string number = DatabaseStandIn.NewKey("SOK"), name = DatabaseStandIn.NewKey("Mitt bilagssøk ");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                // Inserted through the application's active connection, so it must come after the
                // start; the finally block removes it by objectid.
                DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "t155konteringsbilag", "objectid", "int", voucher, "bilagsnummer", "varchar2", number, "kategori", "varchar2", "BILAG", "status", "varchar2", "REG",
                    "person_k_ga_til", "varchar2", "DRAVORIA", "firma_k_ga_til", "varchar2", "INTERN");
                try
                {
                    User.Module(main, "Search");
                    var search = WindowParts.All<SeldaNex.cSearch>(User.Navigator(main).ActiveGroup.ControlContainer).First();
                    // The link is chosen by its Tag rather than its text; Single fails if no link,
                    // or more than one, has that tag.
                    User.Press(WindowParts.All<SeldaNex.cJTLinkLabel>(search).Single(l => Convert.ToString(l.Tag) == "Search_Invoice"));
                    var window = User.Window();
                    User.Type(window, "bilagsnummer", number);
                    User.Tool(window, "Search");
                    var list = User.List(main);
                    User.Row(list, number);

                    // The result's column menu (a right click on a column's header) offers "Lagre søk".
                    var view = (DevExpress.XtraGrid.Views.Grid.GridView)list.MainView;
                    DevExpress.Utils.Menu.DXPopupMenu menu = null;
                    // Attached before the click so the menu the grid builds is captured; without
                    // it menu stays null and the lookup below throws.
                    view.ShowGridMenu += (s, e) => menu = e.Menu;
                    var table = WindowParts.All<DataGridView>(list).First();
                    // Row index -1 gives the header cell of the first visible column; the click
                    // lands 5 pixels inside it, e.g. a header at (0,0) is clicked at (5,5).
                    var header = table.GetCellDisplayRectangle(table.Columns.Cast<DataGridViewColumn>().First(c => c.Visible).Index, -1, false);
                    // OnMouseUp is protected, so it is invoked by reflection to give the table a
                    // right-button release without moving the real mouse.
                    typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(table, new object[] { new MouseEventArgs(MouseButtons.Right, 1, header.X + 5, header.Y + 5, 0) });
                    var save = menu.Items.Cast<DevExpress.Utils.Menu.DXMenuItem>().Single(i => i.Caption == FDVLib.cJTApplicationText.GetUserMessage("SAVEQRY"));
                    // (The item of the menu shown, the one that takes the keys, which its click closes.)
                    var shown = (ToolStripDropDown)typeof(Application).GetField("keyboard_capture", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                    // Return in the empty name box keeps it open with "no value" (a search needs a name); then it is named.
                    // (The keys come from the box's own loop, where the message they bring is closed.)
                    bool stayed = false;
                    // The handler queues its steps with BeginInvoke, so they run once the box's
                    // modal loop is pumping. The last lambda opens the box by clicking the shown
                    // menu's save item.
                    start.Answering<QuadaNix.cJTInputBox, object>(b => true, b => b.BeginInvoke((Action)(() =>
                        {
                            User.Keystrokes(b, "txb_input", "");
                            User.Key(Keys.Return);
                            // True only if Return neither hid the box nor set a DialogResult.
                            stayed = b.Visible && b.DialogResult == DialogResult.None;
                            b.InputValue = name;
                            WindowParts.Field<Button>(b, "btn_ok").PerformClick();
                        })),
                        () => { shown.Items.Cast<ToolStripItem>().Single(i => i.Text == save.Caption).PerformClick(); return null; });
                    Assert.True(stayed, "closed on Return with no name; prompts: " + string.Join(" | ", start.Prompts));
                    Assert.Contains(FDVLib.cJTApplicationText.GetUserMessage("NULLVALUEENTERED"), string.Join(" | ", start.Prompts));
                    // Cleared so the check below sees only prompts from running the saved search.
                    start.Prompts.Clear();

                    var saved = WindowParts.All<SeldaNex.cJTListGrid>(User.Module(main, "Lagrede søk").ControlContainer).First();
                    User.Link(saved, name, "navn");
                    User.Row(User.List(main), number);
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                    window.Close();
                }
                finally
                {
                    int rows = 0;
                    var conn = JTDBConn.cActiveConn.ActiveConn;
                    // The XML rows go first, while the saved search the subselect reads still
                    // exists; in the reverse order they would be left behind.
                    conn.NewNonQueryCommand("delete from bruker_xml where document in (select xml_id from brukersporringer where navn = '" + name + "')");
                    conn.ExecuteNonQuerySQL(ref rows);
                    conn.NewNonQueryCommand("delete from brukersporringer where navn = '" + name + "'");
                    conn.ExecuteNonQuerySQL(ref rows);
                    conn.NewNonQueryCommand("delete from t155konteringsbilag where objectid = " + voucher);
                    conn.ExecuteNonQuerySQL(ref rows);
                }
            }
        }
    }
}
