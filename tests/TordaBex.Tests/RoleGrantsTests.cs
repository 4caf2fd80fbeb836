using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.ReportAdminClicksTests;
using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// Users made in Administrasjon → Brukere, each given an area, work by the roles that
    /// the user's window grants for a register (isy_roller_tabeller's grants): Lese searches and
    /// opens, Skrive adds and changes, in Utstyr, Arbeidsordre and Dokument.
    /// </summary>
    public class RoleGrantsTests
    {
        internal const string Password = "Pw59g";

        /// <summary>
        /// As the owner: Brukere, New_User, the user's id and name, each register's drop-down
        /// (combo_utstyr ...) set to its privilege (Les, Skriv), Lagre with the password asked for;
        /// then <paramref name="then"/> in the user's window, if given.
        /// </summary>
        internal static void NewUser(string user, Action<BehindLicence, Form> then, params string[] privileges)
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Administrasjon");
                User.Node(main, "Brukere");
                User.Menu(User.Tree(main), "New_User");
                var window = User.Window();
                Leave(window, "txt_brukerid", user);
                Leave(window, "txt_navn", "Bruker " + user);
                for (int i = 0; i < privileges.Length; i += 2)
                {
                    // (Its tab page chosen first: the job registers' page, "Rettigheter til jobber".
                    // A check box by its name checked: the first cb_rol_kod is Koder's, rol_kod.)
                    var combo = All<DevExpress.XtraEditors.BaseEdit>(window).First(c => c.Name == "combo_" + privileges[i] || c.Name == privileges[i]);
                    Control page = combo;
                    while (!(page is DevExpress.XtraTab.XtraTabPage))
                        page = page.Parent;
                    ((DevExpress.XtraTab.XtraTabControl)page.Parent).SelectedTabPage = (DevExpress.XtraTab.XtraTabPage)page;
                    if (combo is DevExpress.XtraEditors.CheckEdit)
                    {
                        // (Clicked, then left: its binding writes the row as it loses the focus.)
                        User.Press(combo.Controls.OfType<CheckBox>().First());
                        typeof(Control).GetMethod("OnValidating", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(combo, new object[] { new System.ComponentModel.CancelEventArgs() });
                    }
                    else
                        combo.EditValue = privileges[i + 1];
                }
                start.Answering<SeldaNex.cJTInputBox, object>(f => true, f =>
                {
                    f.InputValue = Password;
                    User.Press(Field<Control>(f, "btn_ok"));
                }, () => { User.Tool(window, "Save"); return null; });
                then?.Invoke(start, window);
                Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                window.Close();
            }
        }

        /// <summary>Logged on as <paramref name="user"/> (in <paramref name="appType"/>, with <paramref name="password"/> or the one NewUser gave): runs <paramref name="work"/>; the tree's SQL of its log-on forgotten after.</summary>
        internal static void AsUser(string user, Action<BehindLicence, SeldaNex.ISYMain> work, string appType = "FENRIVIO", string password = Password)
        {
            try
            {
                using (var start = BehindLicence.Open(appType, "Username=" + user, "Password=" + password))
                    work(start, (SeldaNex.ISYMain)start.Form);
            }
            finally
            {
                foreach (var field in typeof(WELDEBEX.cJTGetDataLists).GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).Where(f => f.Name.Contains("objsqltexts")))
                    field.SetValue(null, null);
            }
        }

        /// <summary>Equipment of its own (level 1 of the plant, area code <paramref name="code"/>), the area given to <paramref name="user"/> with <paramref name="privilege"/>, and a work order on it.</summary>
        internal static int NewArea(string user, string privilege, string code, string name, string order)
        {
            int objid = DatabaseStandIn.NewNumber();
            Root("insert into utstyr (objid, parent_objid, navn, kategori, nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, individoppf, timestamp) values (" + objid + ", 50, '" + name + "', 'U', 1, '" + code + "', '.', '.', '.', '.', '.', '.', '.', '.', '.', 'N', 1);" +
                "insert into t122bruk_o (brukerid, omrade_k, rettighet, nivaa, kategori, objid) values ('" + user + "', '" + code + "', '" + privilege + "', 1, 'U', " + objid + ");" +
                "insert into t24jobb_historikk (objectid, objid, navn, status_k, systemstatus, plan_dato) values (" + DatabaseStandIn.NewNumber() + ", " + objid + ", '" + order + "', 'A', 'P', sysdate);");
            return objid;
        }

        internal static void Remove(string user, string code)
        {
            Root("delete from t24jobb_historikk where objid in (select objid from utstyr where k1 = '" + code + "'); delete from t243individ where funksjon_objectid in (select objid from utstyr where k1 = '" + code + "'); delete from utstyr where k1 = '" + code + "'; delete from t122bruk_o where brukerid = '" + user + "'; delete from t11bruker where brukerid = '" + user + "'; drop user if exists '" + user + "'@'%'; drop role if exists '" + user + "';");
        }

        // The selected list row's window (the ribbon's Get), a field typed and Lagre; the window closed.
        static void ChangeSelected(SeldaNex.ISYMain main, string field, string value)
        {
            User.Click(main, "Get");
            var window = User.Window();
            User.Type(window, field, value);
            User.Click(window, "Save");
            window.Close();
        }

        /// <summary>
        /// A user with Lese on Utstyrsregister and Arbeidsordre finds the equipment of its area in
        /// Søk and opens it, opens the area's work order in Jobbplan, and each Lagre is refused
        /// with the program's message: nothing changes.
        /// </summary>
        [Fact]
        public void AReadingUserSearchesAndOpensEquipmentAndWorkOrdersOfItsAreaAndIsRefusedLagre()
        {
            string user = DatabaseStandIn.NewKey("R").ToUpper().Substring(0, 10), code = DatabaseStandIn.NewKey("K").Substring(0, 10);
            string name = DatabaseStandIn.NewKey("PUMPE ").ToUpper(), order = DatabaseStandIn.NewKey("AO ").ToUpper();
            try
            {
                int objid = NewArea(user, "Les", code, name, order);
                NewUser(user, null, "utstyr", "Les", "jobordre", "Les");
                AsUser(user, (start, main) =>
                {
                    WorkOrderClicksTests.FindEquipment(main, name);
                    ChangeSelected(main, "navn", name + " NY");
                    User.Module(main, "Jobbplan");
                    User.Node(main, "Arbeidsordre");
                    User.Row(User.List(main), order);
                    ChangeSelected(main, "navn", order + " NY");
                    start.CloseDialogs();
                    // (Each window, closed with its change unsaved, asks whether to save it.)
                    string notpriv = JTLib.cJTApplicationText.GetUserMessage("NOTPRIV"), ask = JTLib.cJTApplicationText.GetUserMessage("ASKSAVE");
                    Assert.True(start.Prompts.Select(p => p.Substring(p.LastIndexOf(": ") + 2)).SequenceEqual(new[] { notpriv, ask, notpriv, ask }), string.Join(" | ", start.Prompts));
                });
                Assert.Equal(name, Text("select navn from utstyr where objid = " + objid));
                Assert.Equal(order, Text("select navn from t24jobb_historikk where objid = " + objid));
            }
            finally
            {
                Remove(user, code);
            }
        }

        /// <summary>
        /// A user with Skrive on Utstyrsregister and Arbeidsordre adds equipment under its area's
        /// equipment and renames the latter, makes a work order on it by the wizard and changes
        /// the area's work order.
        /// </summary>
        [Fact]
        public void AWritingUserAddsAndChangesEquipmentAndAWorkOrderOfItsArea()
        {
            string user = DatabaseStandIn.NewKey("W").ToUpper().Substring(0, 10), code = DatabaseStandIn.NewKey("K").Substring(0, 10);
            string name = DatabaseStandIn.NewKey("PUMPE ").ToUpper(), order = DatabaseStandIn.NewKey("AO ").ToUpper();
            string added = DatabaseStandIn.NewKey("VIFTE ").ToUpper(), made = DatabaseStandIn.NewKey("AO ").ToUpper();
            try
            {
                int objid = NewArea(user, "Skriv", code, name, order);
                NewUser(user, null, "utstyr", "Skriv", "jobordre", "Skriv");
                AsUser(user, (start, main) =>
                {
                    User.Module(main, "Anlegg");
                    User.Node(main, "50", objid.ToString());
                    User.Menu(User.Tree(main), "New_Equip");
                    var window = User.Window();
                    User.Type(window, "navn", added);
                    User.Type(window, "uts_kode", DatabaseStandIn.NewKey("V").Substring(0, 10));
                    User.Click(window, "Save");
                    window.Close();
                    User.Node(main, "50", objid.ToString());
                    User.Click(main, "Get");
                    window = User.Window();
                    User.Type(window, "navn", name + " NY");
                    User.Click(window, "Save");
                    window.Close();

                    WorkOrderClicksTests.FindEquipment(main, name + " NY");
                    start.Answering<SeldaNex.cWorkOrderWizard, int>(w => true, wizard =>
                    {
                        var pages = Field<LanmeVia.Controls.Wizard>(wizard, "workOrderWizard");
                        Func<Button> next = () => pages.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == "Next >" || b.Text == "Finish");
                        Field<DevExpress.XtraEditors.RadioGroup>(wizard, "rg_woType").EditValue = "basic";
                        next().PerformClick();
                        Field<SeldaNex.cJTTextEdit>(wizard, "tb_WOname").Text = made;
                        Field<SeldaNex.cJTDateEdit>(wizard, "dtp_plannedDate").EditValue = DateTime.Today;
                        for (int i = 0; i < 3; i++)
                            next().PerformClick();
                    }, () => { User.Menu(User.List(main), "NewWizard_WorkOrder"); return 0; });

                    User.Module(main, "Jobbplan");
                    User.Node(main, "Arbeidsordre");
                    User.Row(User.List(main), order);
                    ChangeSelected(main, "navn", order + " NY");
                    start.CloseDialogs();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                });
                Assert.Equal(code, Text("select k1 from utstyr where parent_objid = " + objid + " and navn = '" + added + "'"));
                Assert.Equal(name + " NY", Text("select navn from utstyr where objid = " + objid));
                Assert.Equal("2", Text("select count(*) from t24jobb_historikk where objid = " + objid + " and navn in ('" + made + "', '" + order + " NY')"));
            }
            finally
            {
                Remove(user, code);
            }
        }

        /// <summary>
        /// A user with Skrive on Dokumentregister opens a document in Dokumenter and saves a new
        /// title; its navigator offers no Administrasjon and no Eiendommer, the modules of
        /// privileges it lacks (the modules' modulrettighet ADMIN and utstyr).
        /// </summary>
        [Fact]
        public void AWritingUserOfDokumentOpensAndSavesADocument()
        {
            string user = DatabaseStandIn.NewKey("D").ToUpper().Substring(0, 10), title = DatabaseStandIn.NewKey("INSTRUKS ").ToUpper();
            int objectid = DatabaseStandIn.NewNumber();
            Root("insert into t110dok_dokument (objectid, dok_ref, rev, dok_tittel, reg_som, timestamp) values (" + objectid + ", '" + DatabaseStandIn.NewKey("D-") + "', '0', '" + title + "', 'Dokument', 1);");
            try
            {
                NewUser(user, null, "dokument", "Skriv");
                AsUser(user, (start, main) =>
                {
                    var modules = User.Navigator(main).Groups.Cast<DevExpress.XtraNavBar.NavBarGroup>().Select(g => g.Caption).ToList();
                    Assert.DoesNotContain("Administrasjon", modules);
                    Assert.DoesNotContain("Eiendommer", modules);
                    User.Module(main, "Dokumenter");
                    User.Node(main, "Dokumenter");
                    User.Row(User.List(main), objectid.ToString());
                    ChangeSelected(main, "dok_tittel", title + " NY");
                    start.CloseDialogs();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                });
                Assert.Equal(title + " NY", Text("select dok_tittel from t110dok_dokument where objectid = " + objectid));
            }
            finally
            {
                Root("delete from t110dok_dokument where objectid = " + objectid + "; delete from t11bruker where brukerid = '" + user + "'; drop user if exists '" + user + "'@'%'; drop role if exists '" + user + "';");
            }
        }

        /// <summary>
        /// A user with Lese on Utstyrsregister opens Eiendommer → Alle eiendommer and sees the
        /// properties: the list's select calls the property's area functions (get_acc_bta_for_property
        /// ...), which its role may execute (isy_roller_tabeller's EXECUTE rows).
        /// </summary>
        [Fact]
        public void AReadingUserOfUtstyrSeesAllProperties()
        {
            string user = DatabaseStandIn.NewKey("E").ToUpper().Substring(0, 10), code = DatabaseStandIn.NewKey("K").Substring(0, 10), pro = DatabaseStandIn.NewKey("P");
            try
            {
                NewArea(user, "Les", code, DatabaseStandIn.NewKey("PUMPE ").ToUpper(), DatabaseStandIn.NewKey("AO ").ToUpper());
                Root("insert into pro (pro_code, name, objid) values ('" + pro + "', 'Eiendom " + pro + "', " + DatabaseStandIn.NewNumber() + ");");
                NewUser(user, null, "utstyr", "Les");
                AsUser(user, (start, main) =>
                {
                    User.Module(main, "Eiendommer");
                    User.Node(main, "Alle eiendommer");
                    User.Row(User.List(main), pro);
                    start.CloseDialogs();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                });
            }
            finally
            {
                Root("delete from pro where pro_code = '" + pro + "';");
                Remove(user, code);
            }
        }

        /// <summary>
        /// A user with the codes' privilege only (Brukere's check box Koder) is offered
        /// Administrasjon (the module's ADMIN for rol_kod) and opens it with no message; the admin
        /// ribbon page, built for the owner and admins, is not there.
        /// </summary>
        [Fact]
        public void ACodesUserOpensAdministrasjon()
        {
            string user = DatabaseStandIn.NewKey("C").ToUpper().Substring(0, 10);
            try
            {
                NewUser(user, null, "cb_rol_kod", "");
                Assert.Equal("J", Text("select rol_kod from t11bruker where brukerid = '" + user + "'"));
                AsUser(user, (start, main) =>
                {
                    User.Module(main, "Administrasjon");
                    start.CloseDialogs();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                });
            }
            finally
            {
                Root("delete from t11bruker where brukerid = '" + user + "'; drop user if exists '" + user + "'@'%'; drop role if exists '" + user + "';");
            }
        }

        /// <summary>
        /// A user with Lese on Utstyrsregister and Skrive on Media (no Dokument right) finds the
        /// equipment of its area and opens it (Egenskaper): no message.
        /// </summary>
        [Fact]
        public void AMediaUserOpensItsEquipmentWithNoMessage()
        {
            string user = DatabaseStandIn.NewKey("M").ToUpper().Substring(0, 10), code = DatabaseStandIn.NewKey("K").Substring(0, 10), name = DatabaseStandIn.NewKey("PUMPE ").ToUpper();
            try
            {
                NewArea(user, "Les", code, name, DatabaseStandIn.NewKey("AO "));
                NewUser(user, null, "utstyr", "Les", "lookup_media", "Skriv");
                AsUser(user, (start, main) =>
                {
                    WorkOrderClicksTests.FindEquipment(main, name);
                    User.Click(main, "Get");
                    User.Window().Close();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                });
            }
            finally
            {
                Remove(user, code);
            }
        }
    }
}
