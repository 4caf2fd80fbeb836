using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;
using static TordaBex.Tests.WorkOrderClicksTests;
using static TordaBex.Tests.ReportAdminClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// Checklists on a fresh database: a checklist form made with its point under
    /// Administrasjon → Koder → Sjekklister, then chosen in the equipment's Ny sjekkliste.
    /// </summary>
    public class ChecklistFormTests
    {
        /// <summary>
        /// Koder → Sjekklister: a form added with the forms' grid's Ny, typed and saved, and a
        /// point added under it with the points' grid's Ny and saved; the equipment's Ny sjekkliste
        /// lists the form, and the checklist chosen and saved is the equipment's, with the point.
        /// </summary>
        [Fact]
        public void AFormMadeInKoderIsChosenForEquipment()
        {
            string category = DatabaseStandIn.NewKey("KS").Substring(0, 10), equipment = DatabaseStandIn.NewKey("Rom ");
            int objid = NewEquipment(equipment);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Koder", "Sjekklister");
                    var form = Field<Control>(All<QuadaNix.cJTAdminPanel>(User.Explorer(main)).Single(), "pan_detail").Controls.Cast<Control>().Single(c => c.GetType().Name == "cCodeForm" && !c.IsDisposed);
                    QuadaNix.cJTDetailGridControl forms = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_master"), points = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_detail");
                    User.Tool(forms, "NewRel");
                    TypeInRow(forms, ((DevExpress.XtraGrid.Views.Base.ColumnView)forms.MainView).FocusedRowHandle, "kategori", category, "ledetekst_no", "Sjekkliste " + category, "skjematype", "REP");
                    User.Click(main, "Save");
                    User.Row(forms, category);
                    User.Tool(points, "NewRel");
                    TypeInRow(points, ((DevExpress.XtraGrid.Views.Base.ColumnView)points.MainView).FocusedRowHandle, "indeks", "1", "kvittype", "Tekst", "ledetekst_no", "Punkt " + category);
                    User.Click(main, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));

                    FindEquipment(main, equipment);
                    start.Answering<SeldaNex.cJTGetSkjemaType, int>(w => true, chooser =>
                        User.Press(All<DevExpress.XtraEditors.HyperLinkEdit>(chooser).Single(l => category.Equals(l.Tag)).MaskBox),
                        () => { User.Menu(User.List(main), "NyttKvittSkjema"); return 0; });
                    var window = User.Window();
                    User.Type(window, "kommentar", "TETT");
                    User.Tool(window, "Save");
                    window.Close();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                Assert.Equal(objid + " TETT", Text("select objid || ' ' || kommentar from t264kvittskjema where kategori = '" + category + "'"));
                Assert.Equal("Punkt " + category, Text("select v.ledetekst_no from t262kvittskjema_verdi v, t264kvittskjema k where v.skjemaid = k.skjemaid and k.kategori = '" + category + "'"));
            }
            finally
            {
                Root("delete from t262kvittskjema_verdi where skjemaid in (select skjemaid from t264kvittskjema where kategori = '" + category + "'); delete from t264kvittskjema where kategori = '" + category + "'; "
                    + "delete from t263kvittpunkter where kategori = '" + category + "'; delete from t265kvittskjemaer where kategori = '" + category + "'; delete from utstyr where objid = " + objid + ";");
            }
        }

        // Whether the message box that click brings is owned by the "Henter data"/"Lagrer" wait box and stays on top.
        internal static bool AboveTheWaitBox(BehindLicence start, System.Func<int> click)
        {
            bool above = false;
            start.Answering<Form, int>(f => f.GetType().Name == "MessageBoxForm", box =>
            {
                above = box.Owner is QuadaNix.JTWaitForm && box.TopMost;
                box.Close();
            }, click);
            return above;
        }

        /// <summary>
        /// The equipment's Ny sjekkliste, the chooser closed unchosen: the message box that tells so
        /// stands above the "Henter data ..." box still shown (owned by it, as the active window).
        /// </summary>
        [Fact]
        public void TheMessageOfAClosedChooserIsAboveTheWaitBox()
        {
            string equipment = DatabaseStandIn.NewKey("Rom ");
            int objid = NewEquipment(equipment);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    FindEquipment(main, equipment);
                    Assert.True(AboveTheWaitBox(start, () => start.Answering<SeldaNex.cJTGetSkjemaType, int>(w => true, chooser => chooser.Close(),
                        () => { User.Menu(User.List(main), "NyttKvittSkjema"); return 0; })));
                }
            }
            finally
            {
                Root("delete from utstyr where objid = " + objid + ";");
            }
        }
    }
}
