using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// A save the database refuses leaves the next saves as they would be
    /// without it (committed, seen from another session), and a value added under a new
    /// measurement type is saved with it.
    /// </summary>
    public class SaveFailuresTests
    {
        static string Text(string sql) => ReportAdminClicksTests.Text(sql);
        static void Root(string sql) => ReportAdminClicksTests.Root(sql);

        static QuadaNix.cJTDetailGridControl Grid(Control main, string name)
        {
            return All<QuadaNix.cJTDetailGridControl>(User.Explorer(main)).First(g => g.Name == name && !g.IsDisposed);
        }

        // The grid's Slett on its focused row, its question answered Yes.
        internal static void Delete(BehindLicence start, QuadaNix.cJTDetailGridControl grid)
        {
            start.Answering<Form, object>(f => f.GetType().Name == "MessageBoxForm", f => All<Button>(f).First(b => b.DialogResult == DialogResult.Yes || b.DialogResult == DialogResult.OK).PerformClick(),
                () => { User.Tool(grid, "Delete"); return null; });
        }

        // Konfigurasjon → E-post: a defect mail template with the subject added in its grid and
        // saved with the ribbon's Lagre; the prompts shown.
        static string MailTemplateSaved(BehindLicence start, string subject)
        {
            var main = (SeldaNex.ISYMain)start.Form;
            start.Prompts.Clear();
            User.Node(main, "Konfigurasjon", "E-post");
            var templates = Grid(main, "gridDEemails");
            User.Tool(templates, "NewRel");
            var view = (DevExpress.XtraGrid.Views.Base.ColumnView)templates.MainView;
            ReportAdminClicksTests.TypeInRow(templates, view.RowCount - 1, "status", "R", "to_person", "ANSVARLIG", "subject_no", subject, "body_no", "Se feilen");
            User.Click(main, "Save");
            return string.Join(" | ", start.Prompts);
        }

        /// <summary>
        /// Konfigurasjon → Kvalifikasjoner: a course without its category, refused by Lagre, and
        /// removed with Slett; a mail template then saved in E-post is committed (another
        /// session sees it).
        /// </summary>
        [Fact]
        public void ARefusedCourseLeavesTheNextSaveCommitted()
        {
            string course = DatabaseStandIn.NewKey("K").Substring(0, 10), subject = DatabaseStandIn.NewKey("Kurs ");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Kvalifikasjoner");
                    var grid = Grid(main, "QUALIFICATIONS");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    User.Tool(grid, "NewRel");
                    ReportAdminClicksTests.TypeInRow(grid, view.FocusedRowHandle, "kurs_k", course, "beskrivelse_no", "Kurs " + course);
                    User.Click(main, "Save");
                    Assert.Contains("kategori", string.Join(" | ", start.Prompts));
                    Delete(start, grid);
                    Assert.Equal("", MailTemplateSaved(start, subject));
                    Assert.Equal("1", Text("select count(*) from emailnotifications where subject_no = '" + subject + "'"));
                }
            }
            finally
            {
                Root("delete from emailnotifications where subject_no = '" + subject + "'; delete from t226kurs where kurs_k = '" + course + "';");
            }
        }

        /// <summary>
        /// Koder → Kontraktstyper: a type without its code, refused by Lagre; E-post then clicked
        /// and its question to save answered Ja (refused again); a mail template then saved in
        /// E-post is committed (another session sees it).
        /// </summary>
        [Fact]
        public void ARefusedCodeLeavesTheNextSaveCommitted()
        {
            string subject = DatabaseStandIn.NewKey("Kode ");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Koder", "Kontraktstyper");
                    var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cISYCodeForm>(User.Explorer(main)).Single(f => !f.IsDisposed), "gridC_master");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    User.Tool(grid, "NewRel");
                    ReportAdminClicksTests.TypeInRow(grid, view.FocusedRowHandle, "description", "Type " + subject);
                    User.Click(main, "Save");
                    Assert.Contains("lea_type", string.Join(" | ", start.Prompts));
                    start.Answering<Form, object>(f => f.GetType().Name == "MessageBoxForm", f => All<Button>(f).First(b => b.Text.Replace("&", "") == "Yes" || b.Text == "OK").PerformClick(),
                        () => { User.Node(main, "Konfigurasjon", "E-post"); return null; });
                    Assert.Equal("", MailTemplateSaved(start, subject));
                    Assert.Equal("1", Text("select count(*) from emailnotifications where subject_no = '" + subject + "'"));
                }
            }
            finally
            {
                Root("delete from emailnotifications where subject_no = '" + subject + "'; delete from leatype where description = 'Type " + subject + "';");
            }
        }

        /// <summary>
        /// Konfigurasjon → Parametere: a new row (F6) with a value but no name, refused by the
        /// grid's Lagre; its name then typed and Lagre again saves it.
        /// </summary>
        [Fact]
        public void ARefusedParameterCorrectedIsSaved()
        {
            string name = DatabaseStandIn.NewKey("P");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Parametere");
                    var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cJTSetupForm>(User.Explorer(main)).Single(), "gridC_master");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    AdminReachTests.Key(grid, Keys.F6);
                    int row = view.FocusedRowHandle;
                    ReportAdminClicksTests.TypeInRow(grid, row, "parametervalue", "v" + name);
                    User.Tool(grid, "Save");
                    Assert.Contains("parametername", string.Join(" | ", start.Prompts));
                    start.Prompts.Clear();
                    ReportAdminClicksTests.TypeInRow(grid, row, "parametername", name);
                    User.Tool(grid, "Save");
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
                Assert.Equal("v" + name, Text("select parametervalue from jtparameters where parametername = '" + name + "'"));
            }
            finally
            {
                Root("delete from jtparameters where parametername = '" + name + "' or parametervalue = 'v" + name + "';");
            }
        }

        /// <summary>
        /// Koder → Måletyper: a type made with the types' grid's Ny and, before it is saved, a
        /// value under it with the values' grid's Ny; Lagre saves both, the value as the type's.
        /// </summary>
        [Fact]
        public void AValueUnderANewTypeIsSavedWithIt()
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
                    ReportAdminClicksTests.TypeInRow(grid, ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).FocusedRowHandle, "maletype", type, "beskrivelse_no", "Type " + type, "verditype", "N");
                    User.Tool(values, "NewRel");
                    ReportAdminClicksTests.TypeInRow(values, ((DevExpress.XtraGrid.Views.Base.ColumnView)values.MainView).FocusedRowHandle, "rang", "1", "beskrivelse_no", "Verdi " + type);
                    User.Click(main, "Save");
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
                Assert.Equal(type, Text("select maletype from t158maletype_verdi where beskrivelse_no = 'Verdi " + type + "'"));
            }
            finally
            {
                Root("delete from t158maletype_verdi where beskrivelse_no = 'Verdi " + type + "'; delete from t157maletype where maletype = '" + type + "';");
            }
        }

        /// <summary>
        /// Koder → Måletyper: a new type and, under it, a value without its rank, refused by
        /// Lagre; the rank then typed and Lagre again saves the type and its value.
        /// </summary>
        [Fact]
        public void ARefusedValueCorrectedIsSavedWithItsType()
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
                    ReportAdminClicksTests.TypeInRow(grid, ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).FocusedRowHandle, "maletype", type, "beskrivelse_no", "Type " + type, "verditype", "N");
                    User.Tool(values, "NewRel");
                    int row = ((DevExpress.XtraGrid.Views.Base.ColumnView)values.MainView).FocusedRowHandle;
                    ReportAdminClicksTests.TypeInRow(values, row, "beskrivelse_no", "Verdi " + type);
                    User.Click(main, "Save");
                    Assert.Contains("rang", string.Join(" | ", start.Prompts));
                    start.Prompts.Clear();
                    ReportAdminClicksTests.TypeInRow(values, row, "rang", "1");
                    User.Click(main, "Save");
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
                Assert.Equal("Type " + type, Text("select beskrivelse_no from t157maletype where maletype = '" + type + "'"));
                Assert.Equal(type, Text("select maletype from t158maletype_verdi where beskrivelse_no = 'Verdi " + type + "'"));
            }
            finally
            {
                Root("delete from t158maletype_verdi where beskrivelse_no = 'Verdi " + type + "'; delete from t157maletype where maletype = '" + type + "';");
            }
        }
    }
}
