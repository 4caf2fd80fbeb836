using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// Buttons that run the job they name and saves that save the editor shown: the admin panel's
    /// Save on a qualification node and the checklist grids' toolbar.
    /// </summary>
    public class ButtonsAndSavesTests
    {
        /// <summary>
        /// Administrasjon → Konfigurasjon: a qualification node of its own (kategori QUAL, another
        /// KONFIG_ kode than Kvalifikasjoner's) shows the qualifications, whose course added with
        /// the grid's Ny is written by the ribbon's Save.
        /// </summary>
        [Fact]
        public void QualificationNodeSavesItsCourses()
        {
            string course = DatabaseStandIn.NewKey("K").Substring(0, 10), name = DatabaseStandIn.NewKey("Kurs ");
            int node = -DatabaseStandIn.NewNumber();
            ReportAdminClicksTests.Root("insert into objekter (objectid, kategori, kode, modul, navn, navn_no, navn_en, standard) values (" + node + ", 'QUAL', 'KONFIG_QUALKURS', 'Admin', '" + name + "', '" + name + "', '" + name + "', 'J');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", name);
                    var courses = All<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cQualificationsForm>(User.Explorer(main)).Single(f => !f.IsDisposed)).First(g => g.Name == "QUALIFICATIONS");
                    User.Tool(courses, "NewRel");
                    ReportAdminClicksTests.TypeInRow(courses, ((DevExpress.XtraGrid.Views.Base.ColumnView)courses.MainView).FocusedRowHandle, "kurs_k", course, "kategori", "K", "beskrivelse_no", "Kurs " + course);
                    User.Click(main, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                Assert.Equal("1", ReportAdminClicksTests.Text("select count(*) from t226kurs where kurs_k = '" + course + "'"));
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from t226kurs where kurs_k = '" + course + "'; delete from objekter where objectid = " + node + ";");
            }
        }

        /// <summary>
        /// The toolbar of a checklist relation (TILS_S_J, TILS_S_JS) has, beside New for this
        /// equipment, the button for a checklist item of other equipment, which raises its tag;
        /// a condition relation (TILS_T_J) keeps its button for a condition of other equipment.
        /// Both layers' toolbars.
        /// </summary>
        [Fact]
        public void ChecklistToolbarOffersOtherEquipment()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                foreach (string type in new[] { "TILS_S_J", "TILS_S_JS", "TILS_T_J" })
                {
                    string tag = type.Contains("_S_") ? "NewRel_CheckListOtherEquip" : "NewRel_CondOtherEquip";
                    var quadanix = new QuadaNix.cJTDevExToolStrip(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "DETAIL", type);
                    var seldanex = new SeldaNex.cJTDevExToolStrip(JTDBConn.cActiveConn.ActiveConn, "DETAIL", type);
                    foreach (Control toolbar in new Control[] { quadanix, seldanex })
                    {
                        var items = Field<DevExpress.XtraBars.BarManager>(toolbar, "barMan").Items.Cast<DevExpress.XtraBars.BarItem>();
                        Assert.True(items.Any(i => (string)i.Tag == tag), toolbar.GetType().FullName + " " + type + ": " + string.Join(", ", items.Select(i => i.Tag)));
                    }
                    string clicked = null;
                    quadanix.ItemClicked += (s, e) => clicked = (string)((DevExpress.XtraBars.ItemClickEventArgs)e).Item.Tag;
                    User.Tool(quadanix, tag);
                    Assert.Equal(tag, clicked);
                    quadanix.Dispose();
                    seldanex.Dispose();
                }
                Assert.Empty(start.Prompts);
            }
        }
    }
}
