using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;
using static TordaBex.Tests.WorkOrderClicksTests;
using static TordaBex.Tests.ReportAdminClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// An absence entered after an unchanged Lagre in Koder → Områder, and Måletyper's
    /// refusal of a duplicate rank shown above the "Lagrer ..." box; that refused save undone;
    /// an absence registered with Min kalender's work orders listed.
    /// </summary>
    public class AreasAbsenceTests
    {
        /// <summary>
        /// Koder → Områder saved with nothing changed, then an absence registered in Min kalender:
        /// the absence is stored (seen from another session after the program is closed).
        /// </summary>
        [Fact]
        public void AnAbsenceIsSavedAfterAnUnchangedLagreInAreas()
        {
            string text = DatabaseStandIn.NewKey("Ferie ");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Administrasjon");
                User.Node(main, "Koder", "Områder");
                User.Click(main, "Save");
                User.Module(main, T("Min kalender", "My calendar"));
                RegisterAbsence(start, main, text);
            }
            Assert.Equal(text, Text("select description from t219person_timer where description = '" + text + "'"));
        }

        /// <summary>
        /// Min kalender with its tree's Arbeidsordre listed (not the calendar): Registrer fravær
        /// registers the absence.
        /// </summary>
        [Fact]
        public void AnAbsenceIsRegisteredWithMinKalendersWorkOrdersListed()
        {
            string text = DatabaseStandIn.NewKey("Fravær ");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, T("Min kalender", "My calendar"));
                User.Node(main, T("Arbeidsordre", "Work orders"));
                RegisterAbsence(start, main, text);
            }
            Assert.Equal(text, Text("select description from t219person_timer where description = '" + text + "'"));
        }

        // Registrer fravær: the first reason and the text, OK; no message.
        static void RegisterAbsence(BehindLicence start, SeldaNex.ISYMain main, string text)
        {
            start.Answering<SeldaNex.cObjectWindow, int>(w => true, window =>
            {
                var form = (SeldaNex.cStaticForm)window.ObjectForm;
                var reasons = (SeldaNex.cJTLookUpEdit)form.GetControl("FRAVARTYPE");
                reasons.EditValue = ((DataTable)reasons.Properties.DataSource).Rows[0][0];
                ((DevExpress.XtraEditors.MemoEdit)form.GetControl("DESC")).EditValue = text;
                User.Press((SeldaNex.cJTButton)form.GetControl("OKBTN"));
            }, () => { User.Click(main, "ResourcePlan_RegMyResUse"); return 0; });
            Assert.Empty(start.Prompts);
        }

        // The type's rows in t157maletype and t158maletype_verdi.
        static string Counts(string type)
        {
            return Text("select count(*) from t157maletype where maletype = '" + type + "'") + " " + Text("select count(*) from t158maletype_verdi where maletype = '" + type + "'");
        }

        /// <summary>
        /// Koder → Måletyper: a new type with two values of the same rank; Lagre's refusal stands
        /// above the "Lagrer ..." box still shown (owned by it) and leaves none of the save's rows;
        /// the rank corrected, Lagre stores the type and both values.
        /// </summary>
        [Fact]
        public void TheRefusalOfADuplicateRankIsAboveTheWaitBoxAndUndoesTheSave()
        {
            string type = DatabaseStandIn.NewKey("M").Substring(0, 10);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Koder", "Måletyper");
                    var form = All<QuadaNix.cConditionList>(User.Explorer(main)).Single(f => !f.IsDisposed);
                    QuadaNix.cJTDetailGridControl grid = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_master"), values = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_detail");
                    User.Tool(grid, "NewRel");
                    TypeInRow(grid, ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).FocusedRowHandle, "maletype", type, "beskrivelse_no", "Type " + type, "verditype", "N");
                    int row = 0;
                    foreach (string value in new[] { "A", "B" })
                    {
                        User.Tool(values, "NewRel");
                        row = ((DevExpress.XtraGrid.Views.Base.ColumnView)values.MainView).FocusedRowHandle;
                        TypeInRow(values, row, "rang", "1", "beskrivelse_no", "Verdi " + value + type);
                    }
                    Assert.True(ChecklistFormTests.AboveTheWaitBox(start, () => { User.Click(main, "Save"); return 0; }));
                    Assert.Equal("0 0", Counts(type));
                    start.Prompts.Clear();
                    TypeInRow(values, row, "rang", "2");
                    User.Click(main, "Save");
                    Assert.Empty(start.Prompts);
                }
                Assert.Equal("1 2", Counts(type));
            }
            finally
            {
                Root("delete from t158maletype_verdi where maletype = '" + type + "'; delete from t157maletype where maletype = '" + type + "';");
            }
        }
    }
}
