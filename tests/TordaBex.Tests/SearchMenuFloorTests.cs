/*
 * Drives the started application through Lagrede søk, Eiendommer, Kunder, the voucher search and
 * Bestillinger, checking database rows or grid captions after each user action. Saved searches are
 * either inserted before the start by NewSavedSearch, over the owner connection that Owner opens,
 * or made through the result list's column menu. Each test removes what it made in a finally
 * block. Captions reduces a grid's visible columns to one string, so a whole list is compared with
 * a single Equal.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Xunit;

using static TordaBex.Tests.WindowParts;
using static TordaBex.Tests.RegisterReachTests;
using static TordaBex.Tests.RentalClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// Lagrede søk's row menu, a floor's docked card and the lists that showed raw column names.
    /// </summary>
    public class SearchMenuFloorTests
    {
        /// <summary>
        /// Lagrede søk: a saved search's "Vis på startsiden" puts it on Hjem (My shortcuts, as the
        /// next start shows it), and "Fjern fra startsiden" takes it off again.
        /// </summary>
        [Fact]
        public void ASavedSearchIsShownOnHomeAndRemovedAgain()
        {
            string name = DatabaseStandIn.NewKey("MITT SOK ");
            // The row exists before any start, so every start below lists it.
            int index = NewSavedSearch(name);
            try
            {
                // Each pass starts the application anew. The first pass expects the search off
                // Hjem and shows it, and the second expects it on Hjem and removes it. The null
                // pass only checks that Hjem is clear again, then stops.
                foreach (string item in new[] { "ShowAsShortcut", "RemoveFromShortcut", null })
                    using (var start = BehindLicence.Open("FENRIVIO"))
                    {
                        var main = (SeldaNex.ISYMain)start.Form;
                        User.Click(main, "NavGroupChanged_Minemapper");
                        // The last home control not yet disposed is the current one; any of its
                        // controls whose trimmed text equals the name counts as the search being
                        // shown.
                        Assert.Equal(item == "RemoveFromShortcut", All<Control>(All<QuadaNix.cJTHome>(User.Explorer(main)).Last(h => !h.IsDisposed)).Any(l => l.Text.Trim() == name));
                        if (item == null)
                            break;
                        // The saved-search grid is the usr_queries field of the first search panel
                        // in the Shortcuts module.
                        var saved = Field<SeldaNex.cJTListGrid>(All<SeldaNex.cSearch>(User.Module(main, "Shortcuts").ControlContainer).First(), "usr_queries");
                        User.Row(saved, name);
                        User.Menu(saved, item);
                        start.CloseDialogs();
                        Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                        // vistoolbar must read SHORTCUT after showing and empty after removing;
                        // coalesce turns a null column into '' so both cases compare as strings.
                        Assert.Equal(item == "ShowAsShortcut" ? "SHORTCUT" : "", Text("select coalesce(vistoolbar, '') from brukersporringer where indeks = " + index));
                    }
            }
            finally
            {
                // Deleted by indeks, the key NewSavedSearch returned.
                Owner("delete from brukersporringer where indeks = " + index);
            }
        }

        // The owner's saved search of equipment by its name, there before the start that lists it; gives its indeks.
        static int NewSavedSearch(string name)
        {
            // A fixed offset on a fresh number, e.g. 7 gives indeks 100008.
            int index = 100001 + DatabaseStandIn.NewNumber();
            // The connection is disposed as soon as the insert ends. The row belongs to the
            // upper-cased owner user, with navn and navn_no both set to the name.
            using (var conn = Owner())
                DatabaseStandIn.Insert(conn, "brukersporringer", "brukerid", "varchar2", DatabaseStandIn.User.ToUpper(), "indeks", "int", index, "kategori", "varchar2", "U", "apptype", "varchar2", "FENRIVIO",
                    "navn", "varchar2", name, "navn_no", "varchar2", name, "objtabell", "varchar2", "utstyr", "objvariant", "varchar2", "SEARCH", "sql_tekst", "varchar2", "[utstyr;navn;VARCHAR2;" + name + "]");
            return index;
        }

        /// <summary>
        /// A new connection with the owner's user, database, password and provider settings; every
        /// caller here disposes it with using.
        /// </summary>
        static CommonLibraries.DatabaseManager.DatabaseHandler Owner()
        {
            return new CommonLibraries.DatabaseManager.DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
        }

        /// <summary>
        /// Runs one statement on its own owner connection, which is closed afterwards; the affected
        /// row count is not used.
        /// </summary>
        static void Owner(string sql)
        {
            int rows = 0;
            using (var conn = Owner())
            {
                conn.NewNonQueryCommand(sql);
                conn.ExecuteNonQuerySQL(ref rows);
            }
        }

        /// <summary>
        /// Søk: a search saved with its result list's "Lagre søk" is named in Lagrede søk (its name
        /// in the user's language, which the nodes and Hjem read).
        /// </summary>
        [Fact]
        public void ASearchSavedFromItsListIsNamedInSavedSearches()
        {
            string name = DatabaseStandIn.NewKey("Mitt lagrede søk ");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Search");
                    User.Press(All<SeldaNex.cJTLinkLabel>(All<SeldaNex.cSearch>(User.Navigator(main).ActiveGroup.ControlContainer).First()).Single(l => Convert.ToString(l.Tag) == "Search_Invoice"));
                    var window = User.Window();
                    // Runs with no criteria entered; after the window closes, the result list
                    // stays in the main window for the menu below.
                    User.Tool(window, "Search");
                    window.Close();
                    var view = (DevExpress.XtraGrid.Views.Grid.GridView)User.List(main).MainView;
                    DevExpress.Utils.Menu.DXPopupMenu menu = null;
                    view.ShowGridMenu += (s, e) => menu = e.Menu;
                    var table = All<DataGridView>(User.List(main)).First();
                    var header = table.GetCellDisplayRectangle(table.Columns.Cast<DataGridViewColumn>().First(c => c.Visible).Index, -1, false);
                    // As in the other search test: a right-button release at 5 pixels inside the
                    // first visible header, invoked by reflection because OnMouseUp is protected.
                    typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(table, new object[] { new MouseEventArgs(MouseButtons.Right, 1, header.X + 5, header.Y + 5, 0) });
                    var save = menu.Items.Cast<DevExpress.Utils.Menu.DXMenuItem>().Single(i => i.Caption == FDVLib.cJTApplicationText.GetUserMessage("SAVEQRY"));
                    // (The item of the menu shown, the one that takes the keys, which its click closes.)
                    var shown = (ToolStripDropDown)typeof(Application).GetField("keyboard_capture", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                    // The box gets the name and OK at once, with no empty-name round.
                    start.Answering<QuadaNix.cJTInputBox, object>(b => true, b => { b.InputValue = name; Field<Button>(b, "btn_ok").PerformClick(); },
                        () => { shown.Items.Cast<ToolStripItem>().Single(i => i.Text == save.Caption).PerformClick(); return null; });
                    var saved = Field<SeldaNex.cJTListGrid>(All<SeldaNex.cSearch>(User.Module(main, "Shortcuts").ControlContainer).First(), "usr_queries");
                    User.Row(saved, name);
                    // The node behind the selected row must carry exactly the typed name.
                    Assert.Equal(name, ((FDVSQL.cNodeType)saved.SelectedRowNodes[0]).NodeName);
                    start.CloseDialogs();
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
            }
            finally
            {
                // The XML rows go before the saved search, because the subselect finds them
                // through its xml_id.
                Owner("delete from bruker_xml where document in (select xml_id from brukersporringer where navn = '" + name + "')");
                Owner("delete from brukersporringer where navn = '" + name + "'");
            }
        }

        /// <summary>
        /// Lagrede søk: a saved search's "Rediger søket" opens the search in its window, and its
        /// "Slett søket" deletes it with no message (the event code asks nothing more).
        /// </summary>
        [Fact]
        public void ASavedSearchIsEditedAndDeleted()
        {
            string name = DatabaseStandIn.NewKey("MITT SOK ");
            int index = NewSavedSearch(name);
            // Started before the try, so the finally block cleans up while the application is
            // still open.
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                try
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    var saved = Field<SeldaNex.cJTListGrid>(All<SeldaNex.cSearch>(User.Module(main, "Shortcuts").ControlContainer).First(), "usr_queries");
                    User.Row(saved, name);
                    User.Menu(saved, "EditQuery");
                    var window = User.Window();
                    start.CloseDialogs();
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                    // EditQuery must have opened a window whose ctl_form is a search form.
                    Assert.IsType<SeldaNex.cSearchForm>(Field<Control>(window, "ctl_form"));
                    window.Close();
                    // (The row clicked on its name, whose cell's editor opens; a click elsewhere after Slett leaves it.)
                    User.Row(saved, name);
                    var view = (ColumnView)saved.MainView;
                    // The column whose cell shows the name becomes the focused one, so ShowEditor
                    // opens that cell's editor, which is kept for after Delete.
                    view.FocusedColumn = view.VisibleColumns.Cast<GridColumn>().First(c => view.GetRowCellDisplayText(view.FocusedRowHandle, c) == name);
                    view.ShowEditor();
                    var editor = view.ActiveEditor;
                    User.Menu(saved, "Delete");
                    // OnLeave is protected, so it is invoked by reflection on the kept editor, as
                    // a click elsewhere would trigger it.
                    typeof(Control).GetMethod("OnLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(editor, new object[] { EventArgs.Empty });
                    start.CloseDialogs();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                    // The row must be gone even though no question was asked.
                    Assert.Equal("0", Text("select count(*) from brukersporringer where indeks = " + index));
                }
                finally
                {
                    S("delete from brukersporringer where indeks = " + index);
                }
            }
        }

        /// <summary>
        /// Eiendommer → a building (mirrored in utstyr) → New floor: the floor saved in its own
        /// window, then changed in its card docked beside the building's list, saves there.
        /// </summary>
        [Fact]
        public void AFloorMadeInItsWindowSavesFromItsCard()
        {
            // Upper-cased fresh codes for the property and its building; every cleanup statement
            // below selects by them.
            string pro = DatabaseStandIn.NewKey("P").ToUpper(), bld = DatabaseStandIn.NewKey("B").ToUpper();
            int building = DatabaseStandIn.NewNumber();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var conn = JTDBConn.cActiveConn.ActiveConn;
                DatabaseStandIn.Insert(conn, "pro", "pro_code", "varchar2", pro, "name", "varchar2", "EIENDOM " + pro);
                // The building carries objid building, and the same objid is inserted into utstyr.
                DatabaseStandIn.Insert(conn, "probld", "probld_code", "varchar2", bld, "pro_code", "varchar2", pro, "name", "varchar2", "BYGG " + bld, "objid", "int", building);
                DatabaseStandIn.Insert(conn, "utstyr", "objid", "int", building, "navn", "varchar2", "BYGG " + bld);
                try
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Eiendommer");
                    User.Node(main, "Alle eiendommer", pro, bld);
                    // The tree's New_PROBLDFLOOR menu item opens the new floor's own window.
                    User.Menu(User.Tree(main), "New_PROBLDFLOOR");
                    var window = User.Window();
                    User.Type(window, "probldfloor_code", "E1");
                    User.Type(window, "description", "ETASJE 1");
                    User.Click(window, "Save");
                    window.Close();
                    // The building node is opened again so that its list shows the floor just
                    // saved.
                    User.Node(main, "Alle eiendommer", pro, bld);
                    User.Row(User.List(main), "ETASJE 1");
                    // The change is written straight into the first probldfloor row of the docked
                    // card's dataset rather than typed; the ribbon's Save below must persist it.
                    Field<QuadaNix.cForm>(User.Explorer(main), "ctl_detform").FormDataSet.Tables["probldfloor"].Rows[0]["description"] = "ETASJE 1 " + bld;
                    User.Click(main, "Save");
                    start.CloseDialogs();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                    Assert.Equal("ETASJE 1 " + bld, Text("select description from probldfloor where probld_code = '" + bld + "'"));
                }
                finally
                {
                    // Floor equipment rows go before the floors, since the subselect reads
                    // probldfloor; then floors, building and property, children before parents.
                    S("delete from utstyr where objid in (select objid from probldfloor where probld_code = '" + bld + "') or objid = " + building);
                    S("delete from probldfloor where probld_code = '" + bld + "'");
                    S("delete from probld where probld_code = '" + bld + "'");
                    S("delete from pro where pro_code = '" + pro + "'");
                }
            }
        }

        /// <summary>
        /// Eiendommer → a building → its floor in the building's list: the floor's card docked beside
        /// the list, changed and saved with the ribbon's Lagre, saves the floor (whose save works out
        /// the areas from the floor's height).
        /// </summary>
        [Fact]
        public void AFloorsDockedCardSaves()
        {
            string pro = DatabaseStandIn.NewKey("P").ToUpper(), bld = DatabaseStandIn.NewKey("B").ToUpper();
            int floor = DatabaseStandIn.NewNumber();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var conn = JTDBConn.cActiveConn.ActiveConn;
                DatabaseStandIn.Insert(conn, "pro", "pro_code", "varchar2", pro, "name", "varchar2", "EIENDOM " + pro);
                DatabaseStandIn.Insert(conn, "probld", "probld_code", "varchar2", bld, "pro_code", "varchar2", pro, "name", "varchar2", "BYGG " + bld);
                try
                {
                    // Inserted inside the try, with objid floor and a perimeter of 40.0; the
                    // finally block also removes any utstyr row with that objid.
                    DatabaseStandIn.Insert(conn, "probldfloor", "probld_code", "varchar2", bld, "probldfloor_code", "varchar2", "E1", "description", "varchar2", "ETASJE 1", "objid", "int", floor, "perimeter", "double", 40.0);
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Eiendommer");
                    User.Node(main, "Alle eiendommer", pro, bld);
                    User.Row(User.List(main), "ETASJE 1");
                    Field<QuadaNix.cForm>(User.Explorer(main), "ctl_detform").FormDataSet.Tables["probldfloor"].Rows[0]["description"] = "ETASJE 1 " + bld;
                    User.Click(main, "Save");
                    start.CloseDialogs();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                    Assert.Equal("ETASJE 1 " + bld, Text("select description from probldfloor where probld_code = '" + bld + "'"));
                }
                finally
                {
                    S("delete from utstyr where objid = " + floor);
                    S("delete from probldfloor where probld_code = '" + bld + "'");
                    S("delete from probld where probld_code = '" + bld + "'");
                    S("delete from pro where pro_code = '" + pro + "'");
                }
            }
        }

        /// <summary>
        /// Kunder's lists (the customer types, a type's customers), an order's article pick (Legg til
        /// artikkel) and the voucher search's result show their setup's captions.
        /// </summary>
        [Fact]
        public void ListsOfCustomersArticlesAndVouchersShowCaptions()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                // The customer tree's root node text, used as the path's first step for both
                // lists.
                string root = "Betalende kunder, eller representanter for betalende kunder";
                User.Module(main, "Kunder");
                User.Node(main, root);
                Assert.Equal("Kode|Beskrivelse", Captions(User.List(main)));
                User.Node(main, root, "Leietakere");
                Assert.Equal("Kundenummer|Navn", Captions(User.List(main)));

                User.Module(main, "Search");
                User.Press(All<SeldaNex.cJTLinkLabel>(All<SeldaNex.cSearch>(User.Navigator(main).ActiveGroup.ControlContainer).First()).Single(l => Convert.ToString(l.Tag) == "Search_Invoice"));
                var window = User.Window();
                User.Tool(window, "Search");
                window.Close();
                // The voucher result list, reached as in the saved-search tests, with no criteria.
                Assert.Equal("Bilagsnummer|Bilagsdato|Beløp|Sendes til", Captions(User.List(main)));

                User.Module(main, "Bestillinger");
                User.Click(main, "NewEvent");
                window = User.Window();
                string articles = null;
                // The article pick is answered by reading the captions of its single grid and
                // closing it; the AddArticle tool on the order's line grid opens it, and 0 only
                // fills the int result.
                start.Answering<SeldaNex.cJTObjectLOV, int>(l => true, l => { articles = Captions(All<SeldaNex.cJTListGrid>(l).Single()); l.Close(); },
                    () => { User.Tool(All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "ANMODNLINJER_DENNE"), "AddArticle"); return 0; });
                Assert.Equal("Kode|Navn|Enhet|Pris", articles);
                Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                // (The new order, unsaved, is left without saving.)
                start.Answering<Form, int>(f => f.GetType().Name == "MessageBoxForm", f => All<Button>(f).First(b => b.Text.Replace("&", "") == "No").PerformClick(), () => { window.Close(); return 0; });
                // The window must really be closed, not kept open by the message.
                Assert.True(window.IsDisposed);
            }
        }

        /// <summary>
        /// Joins the visible columns' captions in the view's visible order with |, skipping blank
        /// ones; e.g. Kode, a single space and Beskrivelse give Kode|Beskrivelse.
        /// </summary>
        static string Captions(QuadaNix.cJTGridControl grid)
        {
            return string.Join("|", ((ColumnView)grid.MainView).VisibleColumns.Cast<GridColumn>().Where(c => c.Caption.Trim().Length > 0).Select(c => c.Caption));
        }
    }
}
