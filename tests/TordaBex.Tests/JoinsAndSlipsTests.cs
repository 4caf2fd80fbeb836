using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// Joins of the two versions and slips seen in use, from the main window behind the
    /// licence check.
    /// </summary>
    public class JoinsAndSlipsTests
    {
        static int NewEquipment(string name)
        {
            DatabaseStandIn.EnsureStarted();
            int objid = DatabaseStandIn.NewNumber();
            string code = DatabaseStandIn.NewKey("E").Substring(0, 10);
            DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "utstyr", "objid", "int", objid, "nivaa", "int", 5, "kategori", "varchar2", "U",
                "utstyr_k", "varchar2", code, "k5", "varchar2", code, "navn", "varchar2", name, "timestamp", "int", 1);
            return objid;
        }

        static string Prompts(BehindLicence start)
        {
            return "prompts: " + string.Join(" | ", start.Prompts);
        }

        // A value read on a connection of its own (the window's may be closed).
        static string Text(string sql)
        {
            var dt = new DataTable();
            var conn = new JTDBConn.cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            string status = conn.GetDataTable(ref dt, sql);
            conn.Dispose();
            Assert.Equal("OK", status);
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// Equipment found in the navigator's search (Søk) opens in its window from a double click
        /// on its list row; a name changed there is saved and shown in the search list (the view's
        /// data source is the list's DataView).
        /// </summary>
        [Fact]
        public void EquipmentFoundBySearchOpensFromItsRowAndSaves()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string name = DatabaseStandIn.NewKey("Sokt ");
                int equipment = NewEquipment(name);
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Søk");
                var search = All<SeldaNex.cSearch>(User.Navigator(main)).First();
                Field<Control>(search, "txb_search1").Text = name;
                search.PerformSearch();
                var list = User.List(main);
                User.Row(list, name, true);
                var window = Application.OpenForms.OfType<SeldaNex.cObjectWindow>().LastOrDefault(w => !w.IsDisposed);
                Assert.True(window != null, Prompts(start));
                using (window)
                {
                    string renamed = DatabaseStandIn.NewKey("Omdopt ");
                    Assert.IsType<SeldaNex.cEquipForm>(window.ObjectForm).FormDataSet.Tables["utstyr"].Rows[0]["navn"] = renamed;
                    User.Tool(window, "Save");
                    Assert.True(start.Prompts.Count == 0, Prompts(start));
                    Assert.Equal(renamed, Text("select navn from utstyr where objid = " + equipment));
                    Assert.Contains(((DataTable)list.DataSource).Rows.Cast<DataRow>(), r => r.ItemArray.Any(c => renamed.Equals(c.ToString())));
                }
            }
        }

        /// <summary>
        /// A property's row in the list of all properties opens its window from the ribbon's Get:
        /// the window's form (SeldaNex's) validates its grids (QuadaNix's), which raise FDVSQL's
        /// event arguments.
        /// </summary>
        [Fact]
        public void PropertyRowOpensItsWindowFromGet()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = DatabaseStandIn.NewKey("P");
                DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "pro", "pro_code", "varchar2", pro, "name", "varchar2", "Eiendom " + pro, "objid", "int", DatabaseStandIn.NewNumber());
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer");
                User.Row(User.List(main), pro);
                User.Click(main, "Get");
                var window = Application.OpenForms.OfType<SeldaNex.cObjectWindow>().LastOrDefault(w => !w.IsDisposed);
                Assert.True(window != null, Prompts(start));
                using (window)
                {
                    Assert.Equal(pro, window.ObjectForm.FormDataSet.Tables["pro"].Rows[0]["pro_code"]);
                    Assert.True(start.Prompts.Count == 0, Prompts(start));
                }
            }
        }

        /// <summary>
        /// English chosen in the ribbon's language box rebuilds the window with the navigator's
        /// groups in English; Norsk brings them back.
        /// </summary>
        [Fact]
        public void ChosenLanguageReachesTheNavigator()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                Func<DevExpress.XtraBars.BarEditItem> language = () => main.Ribbon.Pages.Cast<DevExpress.XtraBars.Ribbon.RibbonPage>()
                    .SelectMany(p => p.Groups.Cast<DevExpress.XtraBars.Ribbon.RibbonPageGroup>()).SelectMany(g => g.ItemLinks.Select(l => l.Item)).OfType<DevExpress.XtraBars.BarEditItem>()
                    .First(i => i.Edit is DevExpress.XtraEditors.Repository.RepositoryItemComboBox && ((DevExpress.XtraEditors.Repository.RepositoryItemComboBox)i.Edit).Items.Cast<object>().Contains("English"));
                try
                {
                    language().EditValue = "English";
                    User.Module(main, "Properties");
                    Assert.True(start.Prompts.Count == 0, Prompts(start));
                }
                finally
                {
                    language().EditValue = "Norsk";
                }
                User.Module(main, "Eiendommer");
            }
        }

        /// <summary>The ribbon's Help looks for the manual beside the program.</summary>
        [Fact]
        public void HelpLooksForTheManualBesideTheProgram()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                User.Click((SeldaNex.ISYMain)start.Form, "Help");
                string manual = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(QuadaNix.cJTExplorerTL).Assembly.Location), "Refman_no.chm");
                Assert.True(start.Prompts.Count == 1 && start.Prompts[0].EndsWith(" " + manual), Prompts(start));
            }
        }

        /// <summary>
        /// A property without its object id (as an older New_PRO left it), shown beside the list
        /// of all properties and changed there: Exit asks whether to save it, and Yes saves it with
        /// an object id and its place in the equipment tree (ObjektHierarki) before the window
        /// closes.
        /// </summary>
        [Fact]
        public void ExitSavesTheChangedPropertyWithItsObjectId()
        {
            string pro = DatabaseStandIn.NewKey("P");
            using (var start = BehindLicence.Open("ISYEiendom"))
            {
                DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "pro", "pro_code", "varchar2", pro, "name", "varchar2", "Eiendom " + pro);
                var main = (SeldaNex.ISYMain)start.Form;
                // (The main window's Exit, and FENRIVIO's, ends the application: its quit message,
                // left in the test host's queue, would end the next dialog of a later test at once.
                // ISYEiendom's window, made a window of its own, closes only itself.)
                typeof(SeldaNex.ISYMain).GetField("b_ismainwindow", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(main, false);
                main.Show();
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer");
                User.Row(User.List(main), pro);
                var form = Field<QuadaNix.cForm>(User.Explorer(main), "ctl_detform");
                form.FormDataSet.Tables["pro"].Rows[0]["name"] = "Endret " + pro;
                int asked = 0;
                start.Answering<Form, object>(f => f.GetType().Name == "MessageBoxForm" && asked == 0, f =>
                {
                    asked++;
                    All<Button>(f).First(b => b.Text.Replace("&", "") == "Yes").PerformClick();
                }, () => { User.Click(main, "Exit"); return null; });
                Assert.True(asked == 1 && start.Prompts.Count == 0, asked + " asked; " + Prompts(start));
            }
            Assert.Equal("Endret " + pro + "|1", Text("select p.name || '|' || count(u.objid) from pro p left join utstyr u on u.objid = p.objid where p.pro_code = '" + pro + "' group by p.name"));
        }
    }
}
