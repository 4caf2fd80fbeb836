/*
 * Checks click paths from the main window and from AddToJTDiary, each ending with a query on the
 * rows it saved. Tests seed what they need through DatabaseStandIn, open the program with
 * BehindLicence, drive controls through User, and answer dialogs with start.Answering. Each test
 * requires start.Prompts to be empty before it checks the database. NewChecklistForm builds a
 * checklist form with one text point and its screen layout. NewChecklist uses such a form from the
 * equipment list's context menu, and MaintenanceGridsReachTests calls NewChecklistForm with type
 * WO.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using JTDBConn;
using Xunit;

using static TordaBex.Tests.WorkOrderClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// Registers and maintenance reached by clicking from the main window, with items of
    /// one's own: a condition's new reading, checklists and RCM analyses (with their maintenance tasks)
    /// made from the equipment's menu, the absence reasons of my calendar and the rows entered in
    /// AddToJTDiary's list.
    /// </summary>
    public class MaintenanceReachTests
    {
        [Fact]
        public void ANewReadingIsRegisteredInTheConditionsWindow()
        {
            // Seeds a chain that shares one unique name: a t157maletype type, a t159tilstandsparam
            // parameter of that type, a t160tilstander condition on new equipment with that
            // parameter, and one stored reading. The shared name lets the conditions list find the
            // row.
            string name = DatabaseStandIn.NewKey("Trykk ");
            string type = DatabaseStandIn.NewKey("M");
            DatabaseStandIn.Insert(Conn, "t157maletype", "maletype", "varchar2", type, "verditype", "varchar2", "N", "beskrivelse_no", "varchar2", name);
            int parameter = DatabaseStandIn.NewNumber(), condition = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(Conn, "t159tilstandsparam", "paramnr", "int", parameter, "maletype", "varchar2", type, "navn", "varchar2", name);
            DatabaseStandIn.Insert(Conn, "t160tilstander", "objectid", "int", condition, "uts_objectid", "int", NewEquipment(name), "paramnr", "int", parameter, "beskrivelse", "varchar2", name);
            // The stored reading has verdinr 1 and value 2, which is why the grid shows two rows
            // after NewRel and why the new reading is expected as verdinr 2.
            DatabaseStandIn.Insert(Conn, "t161tilstander_verdi", "tilst_objectid", "int", condition, "verdinr", "int", 1, "avlest_dato", "date", new DateTime(2026, 11, 1), "verdi", "double", 2.0);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, T("Tilstand", "Conditions"));
                User.Node(main, T("Tilstander", "Conditions"));
                User.Row(User.List(main), name);
                User.Click(main, "Get");
                var window = User.Window();
                var grid = WindowParts.All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "AVLESNINGER");
                User.Tool(grid, "NewRel");
                var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                // Two rows: the stored reading plus the one NewRel added.
                Assert.Equal(2, view.RowCount);
                // The value goes to the focused row, which the test takes to be the row NewRel
                // just added.
                view.SetRowCellValue(view.FocusedRowHandle, "verdi", 4.5);
                User.Click(window, "Save");
                Assert.Empty(start.Prompts);
                window.Close();
            }
            // Invariant culture keeps the decimal point, so 4.5 prints as "4.5" whatever the
            // machine's culture, where a comma culture would give "4,5". The stored 2.0 prints as
            // "2", so the rows read "1 2" and "2 4.5".
            Assert.Equal(new[] { "1 2", "2 4.5" }, Rows("select verdinr, verdi from t161tilstander_verdi where tilst_objectid = " + condition + " order by verdinr").Rows.Cast<DataRow>()
                .Select(r => r["verdinr"] + " " + Convert.ToDouble(r["verdi"]).ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());
        }

        // A form (t265kvittskjemaer: REP for equipment, WO for a work order) with its layout (a text point), as the checklist's owner sets it up.
        internal static string NewChecklistForm(string type = "REP")
        {
            // Substring(0, 10) needs NewKey to return at least ten characters, or it throws
            // ArgumentOutOfRangeException. The ten-character category then keys the form, its
            // point and its layout rows.
            string category = DatabaseStandIn.NewKey("KS").Substring(0, 10);
            DatabaseStandIn.Insert(Conn, "t265kvittskjemaer", "kategori", "varchar2", category, "ledetekst_no", "varchar2", "Sjekkliste " + category, "ledetekst_en", "varchar2", "Checklist " + category,
                "skjematype", "varchar2", type, "opprett_feil", "varchar2", "N");
            // One point with indeks 1 and kvittype Tekst; its layout field below is named the
            // category followed by 1, the name that NewChecklist types into.
            DatabaseStandIn.Insert(Conn, "t263kvittpunkter", "kategori", "varchar2", category, "indeks", "int", 1, "kvittype", "varchar2", "Tekst", "ledetekst_no", "varchar2", "Punkt", "ledetekst_en", "varchar2", "Point");
            // Two layout rows under kategori KVSKJ with the category as variant. The first is MAIN
            // with no tab page; the second is the point's field of felttype TEKST on tab page
            // MAIN. The cast on null gives the tuple's third item the type string.
            foreach (var field in new[] { Tuple.Create("MAIN", "MAIN", (string)null), Tuple.Create(category + 1, "TEKST", "MAIN") })
                DatabaseStandIn.Insert(Conn, "objektledetekster", "kategori", "varchar2", "KVSKJ", "nivaa", "int", 1, "variant", "varchar2", category, "feltnavn", "varchar2", field.Item1,
                    "skjermopplosning", "varchar2", "DEFAULT", "brukerid", "varchar2", "DRAVORIA", "felttype", "varchar2", field.Item2, "tabellnavn", "varchar2", "kvittskjema",
                    "tabpage", "varchar2", field.Item3, "ledetekst_no", "varchar2", field.Item1, "ledetekst_en", "varchar2", field.Item1, "xpos", "int", 120, "ypos", "int", 40,
                    "bredde", "int", 300, "hoyde", "int", 20, "xpos_l", "int", 10, "ypos_l", "int", 40, "bredde_l", "int", 100, "hoyde_l", "int", 20,
                    "vis", "varchar2", "J", "visformreport", "varchar2", "B", "obligatorisk", "varchar2", "N", "oppdaterbart", "varchar2", "J", "sortering", "int", 1, "isytype", "varchar2", "ISYJT");
            // Callers use the category to find the form's link by its Tag in the chooser and to
            // filter t264kvittskjema.
            return category;
        }

        // The row's context menu: Ny sjekkliste, the form chosen, its point typed and the window saved.
        static void NewChecklist(BehindLicence start, SeldaNex.ISYMain main, string category, string value)
        {
            // The chooser is handled while the list's NyttKvittSkjema menu item opens it; the link
            // whose Tag equals the category is pressed through its MaskBox.
            start.Answering<SeldaNex.cJTGetSkjemaType, int>(w => true, chooser =>
                User.Press(WindowParts.All<DevExpress.XtraEditors.HyperLinkEdit>(chooser).Single(l => category.Equals(l.Tag)).MaskBox),
                () => { User.Menu(User.List(main), "NyttKvittSkjema"); return 0; });
            // The checklist itself opens as the next window once the chooser is answered.
            var window = User.Window();
            User.Type(window, category + 1, value);
            User.Tool(window, "Save");
            window.Close();
            // (The wait box of the window's loading is gone.)
            Assert.Empty(Application.OpenForms.OfType<QuadaNix.JTWaitForm>().Where(f => f.Visible));
        }

        [Fact]
        public void ChecklistsChosenOnEquipmentAreTiedToIt()
        {
            // The default type REP sets the form up for equipment.
            string category = NewChecklistForm();
            var equipment = new[] { DatabaseStandIn.NewKey("Rom "), DatabaseStandIn.NewKey("Rom ") };
            var objids = equipment.Select(NewEquipment).ToArray();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                foreach (string name in equipment)
                {
                    FindEquipment(main, name);
                    NewChecklist(start, main, category, "Tett");
                }
                Assert.Empty(start.Prompts);
            }
            // Each saved checklist must carry its equipment's objid and an empty objectid, because
            // DBNull concatenates as an empty string: objid 12 gives "12;". Ordering by skjemaid
            // ties the rows to the loop's order.
            Assert.Equal(objids.Select(o => o + ";").ToArray(), Rows("select objid, objectid from t264kvittskjema where kategori = '" + category + "' order by skjemaid").Rows.Cast<DataRow>()
                .Select(r => r["objid"] + ";" + r["objectid"]).ToArray());
        }

        [Fact]
        public void RcmAnalysesAreMadeOnEquipmentFromItsMenu()
        {
            var equipment = new[] { DatabaseStandIn.NewKey("Vifte "), DatabaseStandIn.NewKey("Vifte ") };
            var objids = equipment.Select(NewEquipment).ToArray();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                foreach (string name in equipment)
                {
                    FindEquipment(main, name);
                    // New_RCM in the equipment row's context menu opens the analysis window, which
                    // must hold a cAnalysisForm.
                    User.Menu(User.List(main), "New_RCM");
                    var window = User.Window();
                    Assert.IsType<SeldaNex.cAnalysisForm>(window.ObjectForm);
                    User.Type(window, "revisjon", "1");
                    // A maintenance task in its grid: the task, its interval and unit.
                    var tasks = WindowParts.All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "RCM_VEDLTILT");
                    User.Tool(tasks, "NewRel");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)tasks.MainView;
                    // A fresh analysis has no tasks, so after NewRel the new task is row 0, which
                    // the three SetRowCellValue calls fill.
                    Assert.Equal(1, view.RowCount);
                    view.SetRowCellValue(0, "kommentar", "Smør " + name);
                    view.SetRowCellValue(0, "interv", 6);
                    view.SetRowCellValue(0, "interv_enh", "MND");
                    User.Click(window, "Save");
                    window.Close();
                }
                Assert.Empty(start.Prompts);
            }
            // Analyses are joined to their tasks by analyse_id, so each equipment must have one
            // analysis of kategori RCM with one task. For equipment 31 named N, the row reads "31
            // RCM Smør N 6 MND".
            Assert.Equal(equipment.Select((n, i) => objids[i] + " RCM Smør " + n + " 6 MND").ToArray(), Rows("select a.objid, a.kategori, t.kommentar, t.interv, t.interv_enh from t163rcm_analyse a, rcm_vedltilt t where t.analyse_id = a.analyse_id and a.objid in (" + string.Join(",", objids) + ") order by a.analyse_id").Rows.Cast<DataRow>()
                .Select(r => r["objid"] + " " + r["kategori"] + " " + r["kommentar"] + " " + r["interv"] + " " + r["interv_enh"]).ToArray());
        }

        [Fact]
        public void MyAbsenceReasonIsChosenInItsDropDown()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, T("Min kalender", "My calendar"));
                // reason is set inside the dialog's handler and read after it. text is a unique
                // key, so the saved row can be found by its description.
                string reason = null, text = DatabaseStandIn.NewKey("Ferie ");
                start.Answering<SeldaNex.cObjectWindow, int>(w => true, window =>
                {
                    var form = (SeldaNex.cStaticForm)window.ObjectForm;
                    var reasons = (SeldaNex.cJTLookUpEdit)form.GetControl("FRAVARTYPE");
                    // The lookup's data source lists the reasons; the first column of the first
                    // row becomes the lookup's EditValue and the value expected in the database.
                    var rows = ((DataTable)reasons.Properties.DataSource).Rows.Cast<DataRow>().ToList();
                    Assert.NotEmpty(rows);
                    reason = rows[0][0].ToString();
                    reasons.EditValue = reason;
                    ((DevExpress.XtraEditors.MemoEdit)form.GetControl("DESC")).EditValue = text;
                    User.Press((SeldaNex.cJTButton)form.GetControl("OKBTN"));
                }, () => { User.Click(main, "ResourcePlan_RegMyResUse"); return 0; });
                Assert.Empty(start.Prompts);
                // Rows[0] throws if no t219person_timer row has this description, so a
                // registration that was not saved fails here; cost_type must equal the chosen
                // reason.
                Assert.Equal(reason, Rows("select cost_type from t219person_timer where description = '" + text + "'").Rows[0][0]);
            }
        }

        [Fact]
        public void RowsAreEnteredInTheIncomingRegistersListOfAddToJTDiary()
        {
            // Two unique headings, so the final count finds exactly these rows.
            string first = DatabaseStandIn.NewKey("Lekkasje "), second = DatabaseStandIn.NewKey("Trekk ");
            using (var start = BehindLicence.Open("AddToJTDiary"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                var list = User.List(main);
                var view = (DevExpress.XtraGrid.Views.Base.ColumnView)list.MainView;
                foreach (string heading in new[] { first, second })
                {
                    // The count before InsertRow shows that each click adds exactly one row.
                    int before = view.RowCount;
                    User.Click(main, "InsertRow");
                    Assert.Equal(before + 1, view.RowCount);
                    // The new row's heading typed into its cell.
                    int row = Enumerable.Range(0, view.RowCount).Single(r => view.GetDataRow(r).RowState == DataRowState.Added && view.GetDataRow(r)["overskrift"] == DBNull.Value);
                    // The list shows its rows through a DataGridView whose column Tags hold the
                    // grid columns, so the cell is found by the GridColumn's FieldName, compared
                    // without case.
                    var table = WindowParts.All<DataGridView>(list).First();
                    table.CurrentCell = table.Rows[row].Cells.Cast<DataGridViewCell>().First(c => string.Equals(((DevExpress.XtraGrid.Columns.GridColumn)c.OwningColumn.Tag).FieldName, "overskrift", StringComparison.OrdinalIgnoreCase));
                    // BeginEdit(true) opens the cell's editor with its text selected. Both asserts
                    // require the edit to start and to commit, or the heading never reaches the
                    // row.
                    Assert.True(table.BeginEdit(true));
                    table.EditingControl.Text = heading;
                    Assert.True(table.EndEdit());
                }
                // One Save after both rows are entered stores them together.
                User.Click(main, "Save");
                Assert.Empty(start.Prompts);
            }
            // Both headings must arrive as t142mottak rows; only their count is checked.
            Assert.Equal(2, Rows("select melding_id from t142mottak where overskrift in ('" + first + "', '" + second + "')").Rows.Count);
        }
    }
}
