using System.Linq;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// The MDSKJEMA node: Administrasjon → Konfigurasjon → Måleskjema opens the
    /// measurement-data forms (cMaleDSchemaForm over t253skjema and its buttons t254skjemaknapper).
    /// </summary>
    public class SchemaAdminTests
    {
        /// <summary>
        /// A new form (the forms grid's Ny), named and saved, then a button added in its buttons
        /// grid and saved: both rows are in the database.
        /// </summary>
        [Fact]
        public void ANewFormGetsAButton()
        {
            string name = DatabaseStandIn.NewKey("Skjema ");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Måleskjema");
                    var form = All<QuadaNix.cMaleDSchemaForm>(User.Explorer(main)).Single(f => !f.IsDisposed);
                    var forms = All<QuadaNix.cJTDetailGridControl>(form).First(g => g.Name == "SKJEMA_BTN");
                    User.Tool(forms, "NewRel");
                    ReportAdminClicksTests.TypeInRow(forms, ((DevExpress.XtraGrid.Views.Base.ColumnView)forms.MainView).FocusedRowHandle, "beskrivelse_no", name);
                    User.Click(main, "Save");
                    var buttons = All<QuadaNix.cJTDetailGridControl>(form).First(g => g.Name == "KNAPPER");
                    User.Tool(buttons, "NewRel");
                    ReportAdminClicksTests.TypeInRow(buttons, ((DevExpress.XtraGrid.Views.Base.ColumnView)buttons.MainView).FocusedRowHandle, "knappnr", "1", "beskrivelse_no", "Knapp 1");
                    User.Click(main, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                Assert.Equal("1", ReportAdminClicksTests.Text("select count(*) from t254skjemaknapper k join t253skjema s on s.skjemaid = k.skjemaid where s.beskrivelse_no = '" + name + "' and k.knappnr = 1 and k.beskrivelse_no = 'Knapp 1'"));
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from t254skjemaknapper where skjemaid in (select skjemaid from t253skjema where beskrivelse_no = '" + name + "'); delete from t253skjema where beskrivelse_no = '" + name + "';");
            }
        }
    }
}
