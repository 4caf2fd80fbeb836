using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WorkOrderClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// What is saved beside a window's row is kept through a later save: a work order's
    /// text (tab Tekst) through a save of its name, a condition's readings (its Tilstand window)
    /// through the equipment window's Neste.
    /// </summary>
    public class LaterSaveTests
    {
        /// <summary>
        /// Jobbplan → Arbeidsordre, an order opened (Get): a line added to its text and saved,
        /// then only its name changed and saved again; the text in the database has both lines.
        /// </summary>
        [Fact]
        public void AWorkOrdersTextIsKeptThroughALaterSaveOfItsName()
        {
            int objid = NewEquipment(DatabaseStandIn.NewKey("Pumpe "));
            var orders = new[] { DatabaseStandIn.NewKey("AO "), DatabaseStandIn.NewKey("AO ") };
            foreach (string order in orders)
                DatabaseStandIn.Insert(Conn, "t24jobb_historikk", "objectid", "int", DatabaseStandIn.NewNumber(), "objid", "int", objid, "navn", "varchar2", order, "systemstatus", "varchar2", "P",
                    "plan_dato", "date", DateTime.Today, "tekst", "varchar2", @"{\rtf1\ansi Bytt filter\par}", "tekst_format", "varchar2", "rtf");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, T("Jobbplan", "Job plan"));
                    User.Node(main, T("Arbeidsordre", "Work orders"));
                    foreach (string order in orders)
                    {
                        User.Row(User.List(main), order);
                        User.Click(main, "Get");
                        var window = User.Window();
                        var text = WindowParts.All<DevExpress.XtraRichEdit.RichEditControl>(WindowParts.All<Control>(window).Single(c => c.Name == "tekst")).Single();
                        text.Select(text.TextLength, 0);
                        text.SelectedText = "\nRens viften";
                        User.Click(window, "Save");
                        User.Type(window, "navn", order + " endret");
                        User.Click(window, "Save");
                        Assert.Contains("Rens viften", text.Text);
                        window.Close();
                    }
                    Assert.Empty(start.Prompts);
                }
                Assert.Equal(orders.Select(o => (o + " endret").ToUpper() + ": Bytt filter Rens viften").OrderBy(n => n).ToArray(), Rows("select navn, tekst from t24jobb_historikk where objid = " + objid).Rows.Cast<DataRow>()
                    .Select(r => r["navn"] + ": " + (r["tekst"].ToString().Contains("Bytt filter") ? "Bytt filter " : "") + (r["tekst"].ToString().Contains("Rens viften") ? "Rens viften" : "")).OrderBy(n => n).ToArray());
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from t24jobb_historikk where objid = " + objid + "; delete from utstyr where objid = " + objid + ";");
            }
        }

        /// <summary>
        /// Søk: three pieces of equipment, each with a condition; the list's first opened (double-click), its
        /// condition opened from Tilstander (double-click) and two readings saved in the condition's
        /// window; back in the equipment window, Neste moves on without a question and the
        /// condition keeps its last reading; Neste again shows the list's third.
        /// </summary>
        [Fact]
        public void ReadingsSavedInAConditionsWindowAreKeptAndNesteMovesOn()
        {
            string name = DatabaseStandIn.NewKey("Vifte ");
            var equipment = new[] { NewEquipment(name + " A"), NewEquipment(name + " B"), NewEquipment(name + " C") };
            var conditions = equipment.Select(objid =>
            {
                int condition = DatabaseStandIn.NewNumber();
                DatabaseStandIn.Insert(Conn, "t160tilstander", "objectid", "int", condition, "uts_objectid", "int", objid, "paramnr", "int", 1, "beskrivelse", "varchar2", "Slitasje " + objid);
                return condition;
            }).ToArray();
            int first = 0;
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    // Søk: all found by the name they share, the list's first double-clicked.
                    User.Module(main, T("Søk", "Search"));
                    var search = WindowParts.All<SeldaNex.cSearch>(User.Navigator(main)).First();
                    WindowParts.Field<Control>(search, "txb_search1").Text = name;
                    User.Press(WindowParts.Field<SeldaNex.cJTButton>(search, "btn_search"));
                    var listed = equipment.OrderBy(objid => User.Row(User.List(main), name + " " + (char)('A' + Array.IndexOf(equipment, objid)))).ToArray();
                    first = Array.IndexOf(equipment, listed[0]);
                    User.Row(User.List(main), name + " " + (char)('A' + first), true);
                    var card = User.Window();
                    // Tilstander: the condition's description double-clicked (the table edits the cell clicked, and ends the edit as the card takes the focus again).
                    var grid = WindowParts.All<QuadaNix.cJTDetailGridControl>(card).Single(g => g.Name == "TILSTAND_U");
                    var table = WindowParts.All<DataGridView>(grid).Single();
                    table.CurrentCell = table.Rows[User.Row(grid, "Slitasje " + equipment[first])].Cells.Cast<DataGridViewCell>().Single(c => "Slitasje " + equipment[first] == Convert.ToString(c.Value));
                    table.BeginEdit(false);
                    User.Row(grid, "Slitasje " + equipment[first], true);
                    var window = User.Window();
                    Assert.NotSame(card, window);
                    var readings = WindowParts.All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "AVLESNINGER");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)readings.MainView;
                    foreach (double value in new[] { 7.0, 8.0 })
                    {
                        User.Tool(readings, "NewRel");
                        view.SetRowCellValue(view.FocusedRowHandle, "verdi", value);
                        User.Click(window, "Save");
                    }
                    window.Close();
                    table.EndEdit();
                    Assert.Empty(start.Prompts);
                    Assert.Equal("8 2", Rows("select siste_verdi, siste_verdinr from t160tilstander where objectid = " + conditions[first]).Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r[0]) + " " + r[1]).Single());
                    User.Tool(card, "Next");
                    Assert.Empty(start.Prompts);
                    var shown = User.Window();
                    Assert.Equal(listed[1].ToString(), shown.ObjectForm.FormDataSet.Tables["utstyr"].Rows[0]["objid"].ToString());
                    User.Tool(shown, "Next");
                    Assert.Empty(start.Prompts);
                    var third = User.Window();
                    Assert.Equal(listed[2].ToString(), third.ObjectForm.FormDataSet.Tables["utstyr"].Rows[0]["objid"].ToString());
                    third.Close();
                    shown.Close();
                    card.Close();
                }
                Assert.Equal("8 2", Rows("select siste_verdi, siste_verdinr from t160tilstander where objectid = " + conditions[first]).Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r[0]) + " " + r[1]).Single());
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from t161tilstander_verdi where tilst_objectid in (" + string.Join(",", conditions) + "); delete from t160tilstander where objectid in (" + string.Join(",", conditions) + "); delete from utstyr where objid in (" + string.Join(",", equipment) + ");");
            }
        }
    }
}
