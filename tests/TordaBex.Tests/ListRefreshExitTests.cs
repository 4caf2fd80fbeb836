using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>A building's second new child in its list at once (the focused row's card saves after it); Avslutt leaves the ribbon's editors to their window's thread.</summary>
    public class ListRefreshExitTests
    {
        /// <summary>Anlegg → a new building → Komponent twice, each saved and closed: each is a row of the building's list at once, the row still focused takes a name changed in its card, and they are named there after Eiendommer and Anlegg again.</summary>
        [Fact]
        public void ASecondNewEquipmentIsInItsBuildingsListAtOnce()
        {
            string pro = DatabaseStandIn.NewKey("P").ToUpper(), bld = DatabaseStandIn.NewKey("B").ToUpper(), name = DatabaseStandIn.NewKey("PUMPE ").ToUpper();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                try
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    string[] ids = PropertyEquipmentTests.PropertyAndBuilding(main, pro, bld);
                    User.Module(main, "Anlegg");
                    User.Node(main, "50", "47", ids[0], ids[1]);
                    System.Func<DevExpress.XtraGrid.Views.Base.ColumnView> view = () => (DevExpress.XtraGrid.Views.Base.ColumnView)User.List(main).MainView;
                    foreach (string code in new[] { "P1", "P2" })
                    {
                        User.Menu(User.Tree(main), "New_Equip");
                        var window = User.Window();
                        User.Type(window, "navn", name + code);
                        User.Type(window, "uts_kode", code);
                        User.Click(window, "Save");
                        window.Close();
                        Assert.Contains(name + code, Enumerable.Range(0, view().RowCount).Select(i => System.Convert.ToString(view().GetRow(i))));
                    }
                    // (The row still focused, its card kept after the window's save, takes a name changed there.)
                    main.Show();
                    string row = System.Convert.ToString(view().GetRow(view().FocusedRowHandle));
                    SidePanelRenameTests.Renamed(main, row, "navn");
                    // (Its module left and shown again, the building's list names its rows as its tree node does.)
                    User.Module(main, "Eiendommer");
                    User.Module(main, "Anlegg");
                    var navn = view().VisibleColumns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().First(c => c.Caption == JTLib.cJTApplicationText.GetUserMessage("NAME"));
                    Assert.Equal(new[] { name + "P1", name + "P2" }.Select(n => n == row ? n + " X" : n).OrderBy(n => n), Enumerable.Range(0, view().RowCount).Select(i => view().GetRowCellDisplayText(i, navn)).OrderBy(n => n));
                }
                finally
                {
                    PropertyEquipmentTests.Delete(pro, bld);
                }
            }
        }

        /// <summary>
        /// The Vis page's drop-downs shown, the ribbon rebuilt (another module), Avslutt: the hosts
        /// of the drop-downs the ribbon let go, finalized, leave their editors (Mono's host disposed
        /// them on the finalizer's thread: FATAL UNHANDLED EXCEPTION when the program ends).
        /// </summary>
        [Fact]
        public void AvsluttLeavesTheRibbonsLetGoEditorsToTheirWindowsThread()
        {
            using (var start = BehindLicence.Open("ISYEiendom"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                // (Avslutt closes this window, not the test's application, as MainWindowTests' Exit.)
                typeof(SeldaNex.ISYMain).GetField("b_ismainwindow", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(main, false);
                main.Show();
                main.Ribbon.SelectedPage = main.Ribbon.Pages.Cast<DevExpress.XtraBars.Ribbon.RibbonPage>().First(p => p.Text == "Vis");
                Application.DoEvents();
                var hosts = WindowParts.All<ToolStrip>(main.Ribbon).SelectMany(s => s.Items.OfType<ToolStripControlHost>()).ToList();
                User.Module(main, "Eiendommer");
                Application.DoEvents();
                User.Click(main, "Exit");
                MethodInfo finalizing = typeof(Component).GetMethod("Dispose", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null);
                foreach (var host in hosts)
                    finalizing.Invoke(host, new object[] { false });
                Assert.NotEmpty(hosts);
                Assert.DoesNotContain(hosts, h => h.Control.IsDisposed);
            }
        }
    }
}
