using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;
using static TordaBex.Tests.WorkOrderClicksTests;
using static TordaBex.Tests.ReportAdminClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// Checklists: a form's points given their fields in Administrasjon → Konfigurasjon →
    /// Ledetekster (the form's layout, KVSKJ with the form's code as its variant), and a form code
    /// that no form has.
    /// </summary>
    public class ChecklistPointsTests
    {
        /// <summary>
        /// A form of one point (as Koder → Sjekklister makes it) laid out in Konfigurasjon →
        /// Ledetekster: its MAIN row and the point's field (the form's code and the point's
        /// number) typed into the grid's columns in new rows (F6) and saved; the equipment's Ny
        /// sjekkliste shows the field, its answer is saved, and Anlegg → Sjekklister reopens the
        /// checklist with it.
        /// </summary>
        [Fact]
        public void APointLaidOutInLedeteksterIsAnsweredAndShownAgain()
        {
            string category = DatabaseStandIn.NewKey("KS").Substring(0, 10), equipment = DatabaseStandIn.NewKey("Rom ");
            int objid = NewEquipment(equipment);
            DatabaseStandIn.Insert(Conn, "t265kvittskjemaer", "kategori", "varchar2", category, "ledetekst_no", "varchar2", "Sjekkliste " + category, "skjematype", "varchar2", "REP");
            DatabaseStandIn.Insert(Conn, "t263kvittpunkter", "kategori", "varchar2", category, "indeks", "int", 1, "kvittype", "varchar2", "Tekst", "ledetekst_no", "varchar2", "Punkt");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Ledetekster");
                    var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cJTSetupForm>(User.Explorer(main)).Single(), "gridC_master");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    foreach (string[] row in new[] { new[] { "feltnavn", "MAIN", "felttype", "MAIN", "bredde", "600" },
                        new[] { "feltnavn", category + 1, "felttype", "TEKST", "tabpage", "MAIN", "visformreport", "B", "xpos", "120", "ypos", "10", "bredde", "300", "xpos_l", "10", "bredde_l", "100" } })
                    {
                        AdminReachTests.Key(grid, Keys.F6);
                        // (Into the grid's own columns, as the user types: a column it has not takes nothing.)
                        string[] cells = new[] { "kategori", "KVSKJ", "nivaa", "1", "variant", category, "skjermopplosning", "DEFAULT", "brukerid", "DRAVORIA", "ledetekst_no", "Punkt", "vis", "J" }.Concat(row).ToArray();
                        for (int i = 0; i < cells.Length; i += 2)
                            view.SetRowCellValue(view.FocusedRowHandle, view.Columns.ColumnByFieldName(cells[i]), cells[i + 1]);
                    }
                    User.Tool(grid, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));

                    FindEquipment(main, equipment);
                    start.Answering<SeldaNex.cJTGetSkjemaType, int>(w => true, chooser =>
                        User.Press(All<DevExpress.XtraEditors.HyperLinkEdit>(chooser).Single(l => category.Equals(l.Tag)).MaskBox),
                        () => { User.Menu(User.List(main), "NyttKvittSkjema"); return 0; });
                    var window = User.Window();
                    User.Type(window, category + 1, "Tett");
                    User.Tool(window, "Save");
                    window.Close();

                    User.Module(main, "Anlegg");
                    User.Node(main, "Sjekklister");
                    User.Row(User.List(main), category, true);
                    window = User.Window();
                    Assert.Equal("TETT", All<DevExpress.XtraEditors.BaseEdit>(window).Single(c => c.Name == category + 1).Text);
                    window.Close();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                Assert.Equal("TETT", Text("select v.verdi from t262kvittskjema_verdi v, t264kvittskjema k where v.skjemaid = k.skjemaid and k.kategori = '" + category + "' and k.objid = " + objid));
            }
            finally
            {
                Root("delete from t262kvittskjema_verdi where skjemaid in (select skjemaid from t264kvittskjema where kategori = '" + category + "'); delete from t264kvittskjema where kategori = '" + category + "'; "
                    + "delete from objektledetekster where kategori = 'KVSKJ' and variant = '" + category + "'; "
                    + "delete from t263kvittpunkter where kategori = '" + category + "'; delete from t265kvittskjemaer where kategori = '" + category + "'; delete from utstyr where objid = " + objid + ";");
            }
        }

        /// <summary>
        /// The start mode NyttKvittSkjema with a form code that no form has: the program's message
        /// that the form is not valid, and no window (the STD layout would have laid it out).
        /// </summary>
        [Fact]
        public void AFormCodeThatNoFormHasIsRefused()
        {
            using (var start = BehindLicence.Open("NyttKvittSkjema", "skjemakat=" + DatabaseStandIn.NewKey("NONE").Substring(0, 10)))
            {
                Assert.Null(start.Form);
                Assert.Equal(new[] { "MessageBoxForm: : " + FDVLib.cJTApplicationText.GetUserMessage("NOTVALIDSKJEMA") }, start.Prompts);
            }
        }
    }
}
