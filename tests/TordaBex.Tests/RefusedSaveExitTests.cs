using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// A save refused in Databasejobber or Tekstarkiv leaves nothing for a later save to
    /// commit; Avslutt with the vouchers' search window open asks to save the changed equipment.
    /// </summary>
    public class RefusedSaveExitTests
    {
        static string Text(string sql) => ReportAdminClicksTests.Text(sql);
        static void Root(string sql) => ReportAdminClicksTests.Root(sql);

        // Konfigurasjon → Kvalifikasjoner clicked, the question to save the form left answered Yes
        // (refused again), then the ribbon's Lagre there (which commits): the prompts of that Lagre.
        internal static string LaterSaveInCourses(BehindLicence start)
        {
            var main = (SeldaNex.ISYMain)start.Form;
            start.Answering<Form, object>(f => f.GetType().Name == "MessageBoxForm" && All<Button>(f).Any(b => b.Text.Replace("&", "") == "Yes"), f => All<Button>(f).First(b => b.Text.Replace("&", "") == "Yes").PerformClick(),
                () => { User.Node(main, "Konfigurasjon", "Kvalifikasjoner"); return null; });
            start.Prompts.Clear();
            User.Click(main, "Save");
            return string.Join(" | ", start.Prompts);
        }

        /// <summary>
        /// Konfigurasjon → Databasejobber: two new jobs, refused by Lagre (the second's interval is
        /// cut at its 30 characters inside an emoji, which the ODBC driver refuses); a later Lagre
        /// in Kvalifikasjoner commits no part of it (not the first job).
        /// </summary>
        [Fact]
        public void ARefusedJobSaveLeavesNothingToALaterSave()
        {
            string first = DatabaseStandIn.NewKey("J"), second = DatabaseStandIn.NewKey("J");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Databasejobber");
                    var grid = All<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cDBJobsForm>(User.Explorer(main)).Single(f => !f.IsDisposed)).Single(g => g.Name == "DBJOBS");
                    foreach (string name in new[] { first, second })
                    {
                        User.Tool(grid, "NewRel");
                        ReportAdminClicksTests.TypeInRow(grid, ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).FocusedRowHandle, "navn", name, "intervall", name == second ? "sysdate+1".PadRight(29) + "\U0001F600" : "sysdate+1", "kommando", "jobt_dbpk.genmaltall_aostatus", "status", "Stoppet", "jobbtype", "A");
                    }
                    User.Click(main, "Save");
                    Assert.Contains("t184db_jobber", string.Join(" | ", start.Prompts));
                    Assert.Equal("", LaterSaveInCourses(start));
                }
                Assert.Equal("0", Text("select count(*) from t184db_jobber where navn = '" + first + "'"));
            }
            finally
            {
                Root("delete from t184db_jobber where navn in ('" + first + "', '" + second + "');");
            }
        }

        /// <summary>
        /// Koder → Tekstarkiv: two new texts under one code and type, refused by Lagre; a later
        /// Lagre in Kvalifikasjoner commits no part of it (not the first text).
        /// </summary>
        [Fact]
        public void ARefusedTextSaveLeavesNothingToALaterSave()
        {
            string code = DatabaseStandIn.NewKey("T").Substring(0, 10);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Koder", "Tekstarkiv");
                    var form = Field<Control>(All<QuadaNix.cJTAdminPanel>(User.Explorer(main)).Single(), "pan_detail").Controls.OfType<QuadaNix.cTextArchiveForm>().Single(f => !f.IsDisposed);
                    var grid = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_master");
                    foreach (string heading in new[] { "En " + code, "To " + code })
                    {
                        User.Tool(grid, "NewRel");
                        ReportAdminClicksTests.TypeInRow(grid, ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).FocusedRowHandle, "tekst_k", code, "type", "A", "overskrift_no", heading);
                    }
                    User.Click(main, "Save");
                    Assert.Contains("t52tekst_arkiv", string.Join(" | ", start.Prompts));
                    Assert.Equal("", LaterSaveInCourses(start));
                }
                Assert.Equal("0", Text("select count(*) from t52tekst_arkiv where overskrift_no = 'En " + code + "'"));
            }
            finally
            {
                Root("delete from t52tekst_arkiv where tekst_k = '" + code + "';");
            }
        }

        /// <summary>
        /// Søk: the vouchers' "Avansert søk" window open, then equipment found by the search opened
        /// from its row and renamed; Avslutt in the application menu asks once whether to save it,
        /// saves or drops it as answered, and closes both windows. (The main window, made a window
        /// of its own, closes only itself: FENRIVIO's main window ends the application.)
        /// </summary>
        [Theory]
        [InlineData("Yes")]
        [InlineData("No")]
        public void ExitWithTheSearchWindowOpenAsksToSaveTheEquipment(string answer)
        {
            int equipment = DatabaseStandIn.NewNumber();
            string name = DatabaseStandIn.NewKey("Avslutt "), renamed = DatabaseStandIn.NewKey("Lagret ");
            Root("insert into utstyr (objid, navn, kategori, nivaa, k1, k2, k3, timestamp) values (" + equipment + ", '" + name + "', 'U', 1, '" + DatabaseStandIn.NewKey("K") + "', '.', '.', 1);");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    typeof(SeldaNex.ISYMain).GetField("s_apptype", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(main, "ISYEiendom");
                    typeof(SeldaNex.ISYMain).GetField("b_ismainwindow", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(main, false);
                    main.Show();
                    User.Module(main, "Søk");
                    var search = All<SeldaNex.cSearch>(User.Navigator(main)).First();
                    User.Press(All<SeldaNex.cJTLinkLabel>(search).Single(l => Convert.ToString(l.Tag) == "Search_Invoice"));
                    using (var vouchers = User.Window())
                    {
                        Field<Control>(search, "txb_search1").Text = name;
                        search.PerformSearch();
                        User.Row(User.List(main), name, true);
                        using (var window = User.Window())
                        {
                            Assert.NotSame(vouchers, window);
                            Assert.IsType<SeldaNex.cEquipForm>(window.ObjectForm).FormDataSet.Tables["utstyr"].Rows[0]["navn"] = renamed;
                            int asked = 0;
                            start.Answering<Form, object>(f => f.GetType().Name == "MessageBoxForm", f =>
                            {
                                asked++;
                                All<Button>(f).First(b => b.Text.Replace("&", "") == answer).PerformClick();
                            }, () => { User.Click(main, "Exit"); return null; });
                            Assert.True(asked == 1 && start.Prompts.Count == 0, asked + " asked; " + string.Join(" | ", start.Prompts));
                            Assert.True(vouchers.IsDisposed && window.IsDisposed, "the windows are left open");
                        }
                    }
                }
                Assert.Equal(answer == "Yes" ? renamed : name, Text("select navn from utstyr where objid = " + equipment));
            }
            finally
            {
                Root("delete from utstyr where objid = " + equipment + ";");
            }
        }
    }
}
