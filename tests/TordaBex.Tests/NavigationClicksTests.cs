using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The jobs that a user reaches by clicking in the main window (FENRIVIO behind the
    /// licence check): the navigator's modules and trees, their context menus, Mine mapper, My
    /// page, the property and equipment registers, the store and orders, and the map.
    /// </summary>
    public class NavigationClicksTests
    {
        /// <summary>
        /// The plant (Anlegg) lists level 1 equipment under its root (50); the node's context menu
        /// adds it to my shortcuts, which Mine mapper's root then lists.
        /// </summary>
        [Fact]
        public void EquipmentAddedAsShortcutShowsInMineMapper()
        {
            string name = DatabaseStandIn.NewKey("Anlegg");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                int objid = NewEquipment(name);
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Anlegg");
                User.Node(main, "50", objid.ToString());
                User.Menu(User.Tree(main), "AddAsShortcut");
                User.Module(main, "Minemapper");
                TreeNode shortcut = User.Node(main, "0", objid.ToString());
                Assert.Equal(name, shortcut.Text);
                start.CloseDialogs();
                Assert.Equal("", string.Join("\n", start.Prompts));
            }
        }

        /// <summary>
        /// Equipment register: Properties with nothing selected opens nothing; New in the context
        /// menu of level 1 equipment offers the level below by its name (Delanlegg) and opens the
        /// equipment window, whose Save refuses the new
        /// equipment without its code at its level (it would be its parent again) and saves it
        /// with one, under its parent at level 2; the plant's tree then lists it under its parent.
        /// </summary>
        [Fact]
        public void EquipmentIsMadeUnderItsParentFromTheTree()
        {
            string name = DatabaseStandIn.NewKey("DELANLEGG").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                int parent = NewEquipment(DatabaseStandIn.NewKey("Anlegg"));
                User.Module(main, "Anlegg");
                // Properties with nothing selected yet opens nothing (and tells of no error).
                User.Click(main, "Get");
                User.Node(main, "50", parent.ToString());
                var menu = User.Tree(main).ContextMenuStrip;
                User.Menu(User.Tree(main), "New_Equip");
                Assert.Equal(Text("select ledetekst_" + JTLib.cStartData.LangSuffix + " from t200obj_hier where kategori = 'U' and nivaa = 2"), menu.Items.Cast<ToolStripItem>().First(i => "New_Equip" == Convert.ToString(i.Tag)).Text);
                var window = User.Window();
                User.Type(window, "navn", name);
                User.Click(window, "Save");
                start.CloseDialogs();
                Assert.Equal("MessageBoxForm: : " + JTLib.cJTApplicationText.GetUserMessage("EQUIPEXISTS"), string.Join("\n", start.Prompts));
                start.Prompts.Clear();
                User.Type(window, "uts_kode", "D1");
                User.Click(window, "Save");
                window.Close();
                string saved = Text("select objid from utstyr where navn = '" + name + "' and nivaa = 2 and k2 = 'D1' and parent_objid = " + parent);
                Assert.Equal(name, User.Node(main, "50", parent.ToString(), saved).Text);
                start.CloseDialogs();
                Assert.Equal("", string.Join("\n", start.Prompts));
            }
        }

        /// <summary>
        /// Equipment register: Delete in the context menu of equipment that holds an individual
        /// (confirmed, its individual kept) offers the stores (the store list's root, Lager), and
        /// the individual goes into the store chosen there while the equipment is deleted.
        /// </summary>
        [Fact]
        public void DeletedEquipmentLeavesItsIndividualInTheStoreChosenFromTheStores()
        {
            string store = DatabaseStandIn.NewKey("L").Substring(0, 8).ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                int individual, equipment = EquipmentWithIndividual(main, store, out individual);
                var stores = new System.Collections.Generic.List<string>();
                start.Answering<Form, object>(f => f is FDVUserMessage.cJTWarning || f.GetType().Name == "MessageBoxForm" || f is SeldaNex.cLOV, f =>
                {
                    if (f is FDVUserMessage.cJTWarning)
                        WindowParts.All<Button>(f).First(b => b.DialogResult == DialogResult.OK).PerformClick();
                    else if (f is SeldaNex.cLOV)
                        stores.AddRange(ChooseStore(f, store));
                    else
                        WindowParts.All<Button>(f).First(b => b.Text.Replace("&", "") == "No").PerformClick();
                }, () =>
                {
                    User.Menu(User.Tree(main), "Delete");
                    return null;
                });
                Assert.Contains(store, stores);
                Assert.Equal("0", Text("select count(*) from utstyr where objid = " + equipment));
                Assert.Equal("0|" + store, Text("select nvl(funksjon_objectid, 0) || '|' || (select max(til_reslager_k) from t244individ_historikk where objectid = " + individual + ") from t243individ where objectid = " + individual));
                start.CloseDialogs();
                Assert.Equal("", string.Join("\n", start.Prompts));
            }
        }

        /// <summary>
        /// Equipment register: equipment that follows its individual gets the ribbon's Move to
        /// store, which offers the stores (Lager) and, with the date of the move, puts the
        /// individual into the store chosen there (its history tells of the move).
        /// </summary>
        [Fact]
        public void IndividualOfTheEquipmentIsMovedToTheStoreChosen()
        {
            string store = DatabaseStandIn.NewKey("L").Substring(0, 8).ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                int individual;
                EquipmentWithIndividual(main, store, out individual);
                start.Answering<Form, object>(f => f is SeldaNex.cLOV || f is QuadaNix.cJTChooseDate, f =>
                {
                    if (f is SeldaNex.cLOV)
                        ChooseStore(f, store);
                    else
                        WindowParts.Field<Button>(f, "btn_ok").PerformClick();
                }, () =>
                {
                    User.Click(main, "MoveIndivid_MoveToStore");
                    return null;
                });
                Assert.Equal("0|" + store, Text("select nvl(funksjon_objectid, 0) || '|' || (select max(til_reslager_k) from t244individ_historikk where objectid = " + individual + ") from t243individ where objectid = " + individual));
                start.CloseDialogs();
                Assert.Equal("", string.Join("\n", start.Prompts));
            }
        }

        /// <summary>
        /// Map: equipment selected in the plant's tree gets the ribbon's map buttons; Show in map
        /// opens the map window on equipment linked to a map object (gis_link), and tells that
        /// equipment without a link is not connected.
        /// </summary>
        [Fact]
        public void ShowInMapOpensTheMapOfLinkedEquipmentOnly()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                int linked = NewEquipment(DatabaseStandIn.NewKey("Kum")), unlinked = NewEquipment(DatabaseStandIn.NewKey("Kum"));
                DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "gis_link", "id", "int", DatabaseStandIn.NewNumber(), "jt_objid", "int", linked, "gis_id", "int", DatabaseStandIn.NewNumber(),
                    "gis_table", "varchar2", "KUMMER", "gis_db", "varchar2", "VA", "gisid_field", "varchar2", "FID");
                User.Module(main, "Anlegg");
                User.Node(main, "50", unlinked.ToString());
                User.Click(main, "Map_ShowMapObject");
                start.CloseDialogs();
                Assert.Equal("MessageBoxForm: " + FDVLib.cStartData.JTAppMainName + ": " + JTLib.cJTApplicationText.GetUserMessage("RETTNOTCONN"), string.Join("\n", start.Prompts));
                start.Prompts.Clear();
                User.Node(main, "50", linked.ToString());
                User.Click(main, "Map_ShowMapObject");
                var map = Application.OpenForms.OfType<SeldaNex.cJTMapBrowser>().Single();
                Assert.True(map.Visible);
                Assert.Equal(linked.ToString(), map.MapNode.NodeCode);
                map.Close();
                start.CloseDialogs();
                Assert.Equal("", string.Join("\n", start.Prompts));
            }
        }

        /// <summary>
        /// Property register: New property in the context menu of "Alle eiendommer" opens its
        /// window, whose Save refuses it without its code (mandatory) and saves it with one; the
        /// tree lists it by its name, and New building in its menu saves a building under it,
        /// which the property's node lists, and New floor in the building's menu a floor of the
        /// building, which the building's node lists. The property's card (its link in the explorer) saves a new name through its
        /// toolbar's Save.
        /// </summary>
        [Fact]
        public void PropertyAndItsBuildingAreMadeFromTheTreeAndTheCardSaves()
        {
            string pro = DatabaseStandIn.NewKey("P").ToUpper(), bld = DatabaseStandIn.NewKey("B").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer");
                User.Menu(User.Tree(main), "New_PRO");
                var window = User.Window();
                User.Type(window, "name", "EIENDOM " + pro);
                User.Click(window, "Save");
                start.CloseDialogs();
                Assert.NotEmpty(start.Prompts);
                Assert.Equal("0", Text("select count(*) from pro where name = 'EIENDOM " + pro + "'"));
                start.Prompts.Clear();
                User.Type(window, "pro_code", pro);
                User.Click(window, "Save");
                window.Close();
                Assert.Equal("EIENDOM " + pro, Text("select name from pro where pro_code = '" + pro + "'"));

                Assert.Equal("EIENDOM " + pro, User.Node(main, "Alle eiendommer", pro).Text);
                User.Menu(User.Tree(main), "New_PROBLD");
                window = User.Window();
                User.Type(window, "probld_code", bld);
                User.Type(window, "name", "BYGG " + bld);
                User.Click(window, "Save");
                window.Close();
                Assert.Equal(pro, Text("select pro_code from probld where probld_code = '" + bld + "'"));
                Assert.Equal("BYGG " + bld, User.Node(main, "Alle eiendommer", pro, bld).Text);
                User.Menu(User.Tree(main), "New_PROBLDFLOOR");
                window = User.Window();
                User.Type(window, "probldfloor_code", "E1");
                User.Type(window, "description", "ETASJE 1");
                User.Click(window, "Save");
                window.Close();
                Assert.Equal("ETASJE 1", Text("select description from probldfloor where probld_code = '" + bld + "' and probldfloor_code = 'E1'"));
                Assert.Equal("PROBLDFLOOR", ((WELDEBEX.cNodeType)User.Node(main, "Alle eiendommer", pro, bld, "ETASJE 1").Tag).ObjectCategory);

                // The card's link opens the whole card in its window, whose toolbar saves it.
                User.Node(main, "Alle eiendommer", pro);
                var card = WindowParts.All<QuadaNix.EiendomUI>(User.Explorer(main)).Last(c => !c.IsDisposed);
                start.Answering<QuadaNix.cJTRibbonFormWindow, object>(f => true, f =>
                {
                    User.Type(f, "name", "EIENDOM 2 " + pro);
                    User.Click(f, "Save");
                    f.Close();
                }, () =>
                {
                    typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Invoke(WindowParts.All<SeldaNex.cJTLinkLabel>(card).First(), new object[] { EventArgs.Empty });
                    return null;
                });
                Assert.Equal("EIENDOM 2 " + pro, Text("select name from pro where pro_code = '" + pro + "'"));
                start.CloseDialogs();
                Assert.Equal("", string.Join("\n", start.Prompts));
            }
        }

        /// <summary>
        /// Store and purchasing: New store in the context menu of the store root (Lager) saves a
        /// store under its code, which the tree then lists; New article in the store's menu saves
        /// an article; in the orders module (Bestillinger) the ribbon's New opens the order window
        /// with its lines, and two orders saved in turn get the next order numbers (B and six digits);
        /// each is listed at once in the list and the tree of the root Bestillinger; so is a
        /// third made with the first order's node selected, which stays selected with its expander.
        /// </summary>
        [Fact]
        public void StoreArticleAndTwoOrdersAreMadeFromTheTreeAndTheRibbon()
        {
            string store = DatabaseStandIn.NewKey("L").Substring(0, 8).ToUpper(), article = DatabaseStandIn.NewKey("A").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Lager");
                User.Node(main, "75");
                User.Menu(User.Tree(main), "New_Store");
                var window = User.Window();
                User.Type(window, "reslager_k", store);
                User.Type(window, "navn", "LAGER " + store);
                User.Click(window, "Save");
                window.Close();
                Assert.Equal(store + " - LAGER " + store, User.Node(main, "75", store).Text);
                // (Renamed in the side panel of the stores' list, its row shows the name at once.)
                User.Node(main, "75");
                main.Show();
                SidePanelRenameTests.Renamed(main, "LAGER " + store, "navn");
                User.Node(main, "75", store);
                User.Menu(User.Tree(main), "New_Art");
                window = User.Window();
                User.Type(window, "resdel_k", article);
                User.Type(window, "navn", "ARTIKKEL " + article);
                User.Click(window, "Save");
                window.Close();
                Assert.Equal("ARTIKKEL " + article, Text("select navn from t45reserve_del where resdel_k = '" + article + "'"));

                User.Module(main, "Bestillinger");
                TreeNode root = User.Node(main, "Bestillinger");
                var numbers = new System.Collections.Generic.List<string>();
                for (int order = 1; order <= 2; order++)
                {
                    User.Click(main, "NewEvent");
                    window = User.Window();
                    var lines = WindowParts.All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "ANMODNLINJER_DENNE");
                    Assert.NotNull(((DevExpress.XtraGrid.Views.Base.ColumnView)lines.MainView).Columns["beskrivelse"]);
                    User.Type(window, "bestinfo_t", "BESTILLING " + order + " " + article);
                    User.Click(window, "Save");
                    window.Close();
                    numbers.Add(Text("select bestref_k from t09bestilling where bestinfo_t = 'BESTILLING " + order + " " + article + "'"));
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)User.List(main).MainView;
                    Assert.Contains("BESTILLING " + order + " " + article, Enumerable.Range(0, view.RowCount).SelectMany(r => view.GetDataRow(r).ItemArray.Select(Convert.ToString)));
                    root.Expand();
                    Assert.Contains("BESTILLING " + order + " " + article, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                }
                Assert.Matches("^B[0-9]{6}$", numbers[0]);
                Assert.Equal(int.Parse(numbers[0].Substring(1)) + 1, int.Parse(numbers[1].Substring(1)));

                // Ny with the first order's node selected: the new order is listed
                // under the root, and the selected order keeps its node and its expander.
                User.Node(main, "Bestillinger", "BESTILLING 1 " + article);
                User.Click(main, "NewEvent");
                window = User.Window();
                User.Type(window, "bestinfo_t", "BESTILLING 3 " + article);
                User.Click(window, "Save");
                window.Close();
                Assert.NotNull(Text("select bestref_k from t09bestilling where bestinfo_t = 'BESTILLING 3 " + article + "'"));
                Assert.Contains("BESTILLING 3 " + article, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                TreeNode first = User.Tree(main).SelectedNode;
                Assert.Equal("BESTILLING 1 " + article, first.Text);
                Assert.Equal(1, first.Nodes.Count);
                start.CloseDialogs();
                Assert.Equal("", string.Join("\n", start.Prompts));
            }
        }

        /// <summary>
        /// My page: Mine mapper's home shows the shared My shortcuts panel (111), which lists the
        /// user's saved query shown as a shortcut. Once the user has a page of their own (111 to
        /// 119), the application menu offers to reset it, which puts it aside (with the restart
        /// message), and then, at the next start, to fetch it back.
        /// </summary>
        [Fact]
        public void MyPageShowsMyShortcutsAndIsResetAndFetchedBack()
        {
            string user = MainWindowTests.NewUser(), name = DatabaseStandIn.NewKey("Snarvei");
            try
            {
                using (var owner = Owner())
                    DatabaseStandIn.Insert(owner, "brukersporringer", "brukerid", "varchar2", user, "indeks", "int", DatabaseStandIn.NewNumber(), "kategori", "varchar2", "U",
                        "navn", "varchar2", name, "navn_no", "varchar2", name, "objtabell", "varchar2", "utstyr", "sql_tekst", "varchar2", "[utstyr;navn;VARCHAR2;" + name + "]", "vistoolbar", "varchar2", "SHORTCUT");
                using (var start = BehindLicence.Open("FENRIVIO", "Username=" + user, "Password=pw1"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    var conn = JTDBConn.cActiveConn.ActiveConn;
                    User.Module(main, "Eiendommer");
                    User.Module(main, "Minemapper");
                    var home = WindowParts.All<QuadaNix.cJTHome>(User.Explorer(main)).Last(h => !h.IsDisposed);
                    Assert.Contains(name, WindowParts.All<Control>(home).Select(c => c.Text));
                    // A page of the user's own, as My page's setup saves it.
                    DatabaseStandIn.Insert(conn, "brukersporringer", "brukerid", "varchar2", user, "indeks", "int", 111, "kategori", "varchar2", "MYPAGE", "sql_tekst", "varchar2", "[shortcuts;PLASSERING;TEKST;w400:h300]");
                    Assert.Equal("", string.Join("\n", start.Prompts));
                }
                using (var start = BehindLicence.Open("FENRIVIO", "Username=" + user, "Password=pw1"))
                {
                    User.Click((SeldaNex.ISYMain)start.Form, "ResetStartPage");
                    start.CloseDialogs();
                    Assert.Equal("MessageBoxForm: : " + JTLib.cJTApplicationText.GetUserMessage("RESTARTAPP"), string.Join("\n", start.Prompts));
                    Assert.Equal("1", Text("select count(*) from brukersporringer where brukerid = '" + user + "_OLD' and indeks = 111"));
                }
                using (var start = BehindLicence.Open("FENRIVIO", "Username=" + user, "Password=pw1"))
                {
                    Assert.DoesNotContain(((SeldaNex.ISYMain)start.Form).Ribbon.Items.Cast<DevExpress.XtraBars.BarItem>(), i => "ResetStartPage".Equals(i.Tag));
                    User.Click((SeldaNex.ISYMain)start.Form, "FetchPrevUserStartPage");
                    Assert.Equal("1", Text("select count(*) from brukersporringer where brukerid = '" + user + "' and indeks = 111"));
                }
            }
            finally
            {
                using (var owner = Owner())
                {
                    int rows = 0;
                    owner.NewNonQueryCommand("delete from brukersporringer where brukerid in ('" + user + "', '" + user + "_OLD')");
                    owner.ExecuteNonQuerySQL(ref rows);
                }
                MainWindowTests.DropUser(user);
            }
        }

        /// <summary>
        /// Search: the search module (Søk) asks for a search to be ticked when none is; with its
        /// search of properties (Eiendom) ticked it finds a property by its name, and the found row
        /// opens it. Lagrede søk offers the user's saved search (as the list's Save search stores
        /// it), whose link lists the equipment it finds.
        /// </summary>
        [Fact]
        public void PropertyIsFoundBySearchAndASavedSearchRunsFromSavedSearches()
        {
            string pro = DatabaseStandIn.NewKey("P").ToUpper(), name = DatabaseStandIn.NewKey("LAGRET").ToUpper();
            int index = 100001 + DatabaseStandIn.NewNumber();
            using (var owner = Owner())
                DatabaseStandIn.Insert(owner, "brukersporringer", "brukerid", "varchar2", DatabaseStandIn.User.ToUpper(), "indeks", "int", index, "kategori", "varchar2", "U", "apptype", "varchar2", "FENRIVIO",
                    "navn", "varchar2", name, "objtabell", "varchar2", "utstyr", "objvariant", "varchar2", "SEARCH", "sql_tekst", "varchar2", "[utstyr;navn;VARCHAR2;" + name + "]");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "pro", "pro_code", "varchar2", pro, "name", "varchar2", "EIENDOM " + pro);
                    NewEquipment(name);
                    User.Module(main, "Search");
                    var search = WindowParts.All<SeldaNex.cSearch>(User.Navigator(main).ActiveGroup.ControlContainer).First();
                    var modules = WindowParts.All<DevExpress.XtraEditors.CheckEdit>(search).ToList();
                    modules.ForEach(m => m.Checked = false);
                    WindowParts.Field<Control>(search, "txb_search1").Text = "EIENDOM " + pro;
                    User.Press(WindowParts.Field<Control>(search, "btn_search"));
                    start.CloseDialogs();
                    Assert.Equal("MessageBoxForm: : " + JTLib.cJTApplicationText.GetUserMessage("NOSEARCHCHOSEN"), string.Join("\n", start.Prompts));
                    start.Prompts.Clear();
                    modules.Single(m => m.Text == "Eiendom").Checked = true;
                    User.Press(WindowParts.Field<Control>(search, "btn_search"));
                    User.Row(User.List(main), pro, true);
                    var window = User.Window();
                    Assert.Equal("EIENDOM " + pro, WindowParts.All<DevExpress.XtraEditors.TextEdit>(window).Single(c => c.Name == "name").Text);
                    window.Close();

                    var saved = User.Module(main, "Shortcuts");
                    User.Link(WindowParts.Field<SeldaNex.cJTListGrid>(WindowParts.All<SeldaNex.cSearch>(saved.ControlContainer).First(), "usr_queries"), name, "navn");
                    User.Row(User.List(main), name);
                    start.CloseDialogs();
                    Assert.Equal("", string.Join("\n", start.Prompts));
                }
            }
            finally
            {
                using (var owner = Owner())
                {
                    int rows = 0;
                    owner.NewNonQueryCommand("delete from brukersporringer where indeks = " + index);
                    owner.ExecuteNonQuerySQL(ref rows);
                }
            }
        }

        static CommonLibraries.DatabaseManager.DatabaseHandler Owner()
        {
            return new CommonLibraries.DatabaseManager.DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
        }

        static string Text(string sql)
        {
            string text = "";
            JTDBConn.cActiveConn.ActiveConn.GetText(sql, ref text);
            return text;
        }

        /// <summary>
        /// Level 1 equipment of its own under the plant's root (parent 50), its lower levels' codes
        /// "." as the program writes them; with <paramref name="individuals"/> it follows individuals.
        /// </summary>
        // Equipment of the plant (level 1) that follows its individual, the individual on it and a
        // store, the equipment selected in the plant's tree.
        static int EquipmentWithIndividual(SeldaNex.ISYMain main, string store, out int individual)
        {
            var conn = JTDBConn.cActiveConn.ActiveConn;
            int equipment = NewEquipment(DatabaseStandIn.NewKey("Pumpe"), true);
            individual = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(conn, "t243individ", "objectid", "int", individual, "funksjon_objectid", "int", equipment, "navn", "varchar2", "Pumpe SN" + individual, "status_k", "varchar2", "A", "timestamp", "int", 1);
            DatabaseStandIn.Insert(conn, "t90lager", "reslager_k", "varchar2", store, "navn", "varchar2", "LAGER " + store);
            User.Module(main, "Anlegg");
            User.Node(main, "50", equipment.ToString());
            return equipment;
        }

        // The stores' list (its root, Lager, expanded): the store chosen and OK pressed; the stores it offered.
        static string[] ChooseStore(Form lov, string store)
        {
            var tree = WindowParts.All<SeldaNex.cLOVTree>(lov).First();
            Assert.NotEqual(IntPtr.Zero, tree.Handle);
            TreeNode root = tree.Nodes[0];
            root.Expand();
            string[] stores = root.Nodes.Cast<TreeNode>().Select(n => n.Name).ToArray();
            tree.SelectedNode = root.Nodes.Cast<TreeNode>().First(n => n.Name == store);
            User.Press(WindowParts.Field<Control>(lov, "btnOK"));
            return stores;
        }

        static int NewEquipment(string name, bool individuals = false)
        {
            int objid = DatabaseStandIn.NewNumber();
            var values = new System.Collections.Generic.List<object> { "objid", "int", objid, "parent_objid", "int", 50, "navn", "varchar2", name, "kategori", "varchar2", "U",
                "nivaa", "int", 1, "k1", "varchar2", DatabaseStandIn.NewKey("K").Substring(0, 10), "individoppf", "varchar2", individuals ? "J" : "N", "timestamp", "int", 1 };
            for (int level = 2; level <= 10; level++)
                values.AddRange(new object[] { "k" + level, "varchar2", "." });
            DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "utstyr", values.ToArray());
            return objid;
        }
    }
}
