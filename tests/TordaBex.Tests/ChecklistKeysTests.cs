using System;
using System.Linq;
using Xunit;

using static TordaBex.Tests.WindowParts;
using static TordaBex.Tests.WorkOrderClicksTests;
using static TordaBex.Tests.ReportAdminClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// A work order's new checklist is chosen among the WO forms; Koder → Sjekklister
    /// refuses a form without its Kode and a point without its Nr (the tables' keys); the
    /// saved checklist's row opened by "Vis kvitteringsskjema".
    /// </summary>
    public class ChecklistKeysTests
    {
        /// <summary>
        /// A work order's window, its checklists' grid's Ny: the chooser offers a form of type WO;
        /// chosen, typed and saved, the checklist is the order's; its row (the grid's first, none
        /// before) clicked, "Vis kvitteringsskjema" opens it in a window of its own.
        /// </summary>
        [Fact]
        public void AWorkOrdersNewChecklistOffersItsWOForms()
        {
            string category = MaintenanceReachTests.NewChecklistForm("WO"), order = DatabaseStandIn.NewKey("AO ");
            int objectid = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(Conn, "t24jobb_historikk", "objectid", "int", objectid, "objid", "int", NewEquipment(DatabaseStandIn.NewKey("Pumpe ")), "navn", "varchar2", order, "systemstatus", "varchar2", "P", "plan_dato", "date", DateTime.Today);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, T("Jobbplan", "Job plan"));
                User.Node(main, T("Arbeidsordre", "Work orders"));
                User.Row(User.List(main), order);
                User.Click(main, "Get");
                var window = User.Window();
                var grid = All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "KVITTSKJ");
                start.Answering<SeldaNex.cJTGetSkjemaType, int>(w => true, chooser =>
                    User.Press(All<DevExpress.XtraEditors.HyperLinkEdit>(chooser).Single(l => category.Equals(l.Tag)).MaskBox),
                    () => { User.Tool(grid, "NyttKvittSkjema"); return 0; });
                var checklist = User.Window();
                User.Type(checklist, category + 1, "Tett");
                User.Tool(checklist, "Save");
                checklist.Close();
                StandInGridClicksTests.ClickCell(All<System.Windows.Forms.DataGridView>(grid).First(), 0, "Sjekkliste");
                User.Tool(grid, "ShowObject");
                var shown = User.Window();
                Assert.NotSame(window, shown);
                Assert.Equal("TETT", All<System.Windows.Forms.Control>(shown).First(c => c.Name == category + 1).Text);
                shown.Close();
                window.Close();
                Assert.Empty(start.Prompts);
            }
            Assert.Equal(objectid.ToString(), Text("select objectid from t264kvittskjema where kategori = '" + category + "'"));
        }

        /// <summary>
        /// Koder → Sjekklister: a form without its Kode, and then a point without its Nr, refused by
        /// Lagre; each typed, Lagre again saves it.
        /// </summary>
        [Fact]
        public void AnEmptyKodeOrNrIsRefusedAndTheFormSavesAfterIt()
        {
            string category = DatabaseStandIn.NewKey("KS").Substring(0, 10);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Koder", "Sjekklister");
                    var form = Field<System.Windows.Forms.Control>(All<QuadaNix.cJTAdminPanel>(User.Explorer(main)).Single(), "pan_detail").Controls.Cast<System.Windows.Forms.Control>().Single(c => c.GetType().Name == "cCodeForm" && !c.IsDisposed);
                    QuadaNix.cJTDetailGridControl forms = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_master"), points = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_detail");
                    User.Tool(forms, "NewRel");
                    int row = ((DevExpress.XtraGrid.Views.Base.ColumnView)forms.MainView).FocusedRowHandle;
                    TypeInRow(forms, row, "ledetekst_no", "Sjekkliste " + category, "skjematype", "REP");
                    User.Click(main, "Save");
                    Assert.Contains("kategori", string.Join(" | ", start.Prompts));
                    start.Prompts.Clear();
                    TypeInRow(forms, row, "kategori", category);
                    User.Click(main, "Save");
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                    User.Row(forms, category);
                    User.Tool(points, "NewRel");
                    row = ((DevExpress.XtraGrid.Views.Base.ColumnView)points.MainView).FocusedRowHandle;
                    TypeInRow(points, row, "kvittype", "Tekst", "ledetekst_no", "Punkt " + category);
                    User.Click(main, "Save");
                    Assert.Contains("indeks", string.Join(" | ", start.Prompts));
                    start.Prompts.Clear();
                    TypeInRow(points, row, "indeks", "1");
                    User.Click(main, "Save");
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
                Assert.Equal("1 Punkt " + category, Text("select indeks || ' ' || ledetekst_no from t263kvittpunkter where kategori = '" + category + "'"));
            }
            finally
            {
                Root("delete from t263kvittpunkter where kategori = '" + category + "' or ledetekst_no = 'Punkt " + category + "'; delete from t265kvittskjemaer where kategori = '" + category + "' or ledetekst_no = 'Sjekkliste " + category + "';");
            }
        }
    }
}
