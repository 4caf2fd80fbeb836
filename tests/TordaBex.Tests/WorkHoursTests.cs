/*
 * Tests driving the work-order and personnel-category screens, each checking what reaches the
 * database, a grid or a chart. Every test first inserts its own rows under fresh DatabaseStandIn
 * keys and numbers, then opens the application with BehindLicence.Open("FENRIVIO") and acts
 * through User helpers, reflection or a directly raised event. start.Answering takes a test for
 * the window, a handler for it and, last, the action that makes it appear; a flag set in the
 * handler proves afterwards that the window came. Two tests remove their rows in finally blocks,
 * and most end by asserting start.Prompts is empty.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WorkOrderClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// Hours on a work order, reached by clicking from the main window: the order's window,
    /// its grid of persons (PERSON_JOBB) and its Ressurser, the resource calendar of the order, where a
    /// person's row is double-clicked and the person's hours typed in the order's hours grid and saved.
    /// </summary>
    public class WorkHoursTests
    {
        [Fact]
        public void HoursOfAPersonAreRegisteredOnAWorkOrderFromItsWindow()
        {
            string order = DatabaseStandIn.NewKey("AO ");
            int objectid = DatabaseStandIn.NewNumber();
            // objectid is kept so the hours saved for this order can be read back from
            // t219person_timer at the end.
            DatabaseStandIn.Insert(Conn, "t24jobb_historikk", "objectid", "int", objectid, "objid", "int", NewEquipment(DatabaseStandIn.NewKey("Pumpe ")), "navn", "varchar2", order,
                "systemstatus", "varchar2", "P", "plan_dato", "date", DateTime.Today);
            // person_t of DRAVORIA is the text looked up in the scheduler's list below; Rows[0]
            // throws if that person is absent.
            string me = Rows("select person_t from t146person where person_k = 'DRAVORIA'").Rows[0][0].ToString();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, T("Jobbplan", "Job plan"));
                User.Node(main, T("Arbeidsordre", "Work orders"));
                User.Row(User.List(main), order);
                User.Click(main, "Get");
                var window = User.Window();
                // Single throws unless the window holds exactly one grid named PERSON_JOBB.
                var persons = WindowParts.All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "PERSON_JOBB");
                bool answered = false;
                // The handler runs on the scheduler window that the last lambda opens through the
                // grid's NewRel_PersonResource tool.
                start.Answering<SeldaNex.cJTSchedulerForm, int>(w => true, scheduler =>
                {
                    answered = true;
                    var calendar = WindowParts.All<SeldaNex.cJTScheduler>(scheduler).Single();
                    // My row in the calendar double-clicked, and Yes to adding me to the order.
                    var rows = WindowParts.All<ListBox>(WindowParts.All<DevExpress.XtraScheduler.SchedulerControl>(calendar).Single()).Single();
                    // IndexOf gives -1 when the person is not listed, which leaves no row selected
                    // for the double-click.
                    rows.SelectedIndex = rows.Items.IndexOf(me);
                    // OnDoubleClick is protected, so it is invoked by reflection to raise
                    // DoubleClick without a mouse; the confirmation is matched by its type name
                    // and its Yes button found with the '&' mnemonic removed.
                    start.Answering<Form, int>(f => f.GetType().Name == "MessageBoxForm", f => WindowParts.All<Button>(f).First(b => b.Text.Replace("&", "") == "Yes").PerformClick(),
                        () => { typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(rows, new object[] { EventArgs.Empty }); return 0; });
                    // My hours typed in the order's hours grid, and saved.
                    var hours = WindowParts.Field<QuadaNix.cJTDetailGridControl>(calendar, "det_grid");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)hours.MainView;
                    // Exactly one hours row is expected: the one added for the person just
                    // confirmed.
                    Assert.Equal(1, view.RowCount);
                    // The 3.5 typed here is what the final assertion reads back as "DRAVORIA 3.5".
                    view.SetRowCellValue(0, "timer", 3.5);
                    // The save button is found by the text of user message MSave rather than a
                    // fixed label.
                    User.Press(WindowParts.All<SeldaNex.cJTButton>(calendar).Single(b => b.Text == JTLib.cJTApplicationText.GetUserMessage("MSave")));
                    scheduler.Close();
                }, () => { User.Tool(persons, "NewRel_PersonResource"); return 0; });
                // A false flag means the scheduler never opened; the message lists the prompts
                // seen instead.
                Assert.True(answered, "no resource calendar: " + string.Join(" | ", start.Prompts));
                window.Close();
                Assert.Empty(start.Prompts);
            }
            // Invariant culture makes 3.5 print with a dot on any machine, and the array form also
            // requires a single hours row.
            Assert.Equal(new[] { "DRAVORIA 3.5" }, Rows("select person_k, timer from t219person_timer where objectid = " + objectid).Rows.Cast<DataRow>()
                .Select(r => r["person_k"] + " " + Convert.ToDouble(r["timer"]).ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());
        }

        [Fact]
        public void ADayClickedInThePersonnelCategoryChartListsTheJobsOfThatDay()
        {
            // A category of its own, and a work order from yesterday to tomorrow with 6 estimated hours in it.
            string category = DatabaseStandIn.NewKey("PK");
            DatabaseStandIn.Insert(Conn, "t41personell_kategori", "perskat_k", "varchar2", category, "beskrivelse_no", "varchar2", category, "beskrivelse_en", "varchar2", category);
            string order = DatabaseStandIn.NewKey("AO ");
            int objectid = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(Conn, "t24jobb_historikk", "objectid", "int", objectid, "objid", "int", NewEquipment(DatabaseStandIn.NewKey("Pumpe ")), "navn", "varchar2", order,
                "plan_dato", "date", DateTime.Today.AddDays(-1), "ferdig_dato", "date", DateTime.Today.AddDays(1));
            // Tying 6 estimated hours of type P to the order under the new category makes the
            // chart show this order's work in that category.
            DatabaseStandIn.Insert(Conn, "t135ressurser", "ressnr", "int", DatabaseStandIn.NewNumber(), "objectid", "int", objectid, "restype", "varchar2", "P", "kode", "varchar2", category, "timer_est", "int", 6);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                // The chart as its event (VisPersKatBruk, cJTEvent) opens it.
                new SeldaNex.cJTEvent(JTDBConn.cActiveConn.ActiveConn).PerformEvent("VisPersKatBruk");
                // Disposed forms are skipped; Single throws if the event opened none or more than
                // one.
                var form = Application.OpenForms.OfType<SeldaNex.cPersKatUseForm>().Single(f => !f.IsDisposed);
                var chart = WindowParts.All<SeldaNex.cJTShowResourceUse>(form).Single();
                // Today's bar of the category double-clicked (the chart stand-in's CalcHitInfo finds no
                // point, so the chart's event is raised as its double-click raises it on the bar).
                var bar = chart.Series[category].Points.Cast<DevExpress.XtraCharts.SeriesPoint>().First();
                // The order runs from yesterday to tomorrow, so its hours give today's point a
                // positive value.
                Assert.True(bar.Values[0] > 0, "no hours today in " + category);
                string[] listed = null;
                // The handler collects the overskrift column of every row in the list window and
                // closes it.
                start.Answering<SeldaNex.cJTRibbonFormWindow, int>(w => true, list =>
                {
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)WindowParts.All<SeldaNex.cJTListGrid>(list).Single().MainView;
                    listed = Enumerable.Range(0, view.RowCount).Select(i => Convert.ToString(view.GetRowCellValue(i, "overskrift"))).ToArray();
                    list.Close();
                }, () =>
                {
                    // The private jtchartclicked handler is called with the point's argument and
                    // the series name, the category, as the event's object and parameter.
                    WindowParts.Field<EventHandler>(chart, "jtchartclicked")(chart, new WELDEBEX.cJTEventArgs { EventObject = bar.Argument, EventParameter = bar.Series.Name });
                    return 0;
                });
                form.Close();
                Assert.True(listed != null, "no list of the day's jobs: " + string.Join(" | ", start.Prompts));
                // The list must hold only this order, nothing else of that day.
                Assert.Equal(new[] { order }, listed);
                Assert.Empty(start.Prompts);
            }
        }

        [Fact]
        public void TheCategoryChartAddsAPlannedJobsEstimateToTheWorkOrdersOfThatDay()
        {
            // A category of its own: a work order from yesterday to tomorrow with 6 estimated hours in it
            // (2 a day), and a planned job of today only with 3.
            string category = DatabaseStandIn.NewKey("PK");
            DatabaseStandIn.Insert(Conn, "t41personell_kategori", "perskat_k", "varchar2", category, "beskrivelse_no", "varchar2", category, "beskrivelse_en", "varchar2", category);
            int equipment = NewEquipment(DatabaseStandIn.NewKey("Pumpe ")), order = DatabaseStandIn.NewNumber(), plan = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(Conn, "t24jobb_historikk", "objectid", "int", order, "objid", "int", equipment, "navn", "varchar2", DatabaseStandIn.NewKey("AO "),
                "plan_dato", "date", DateTime.Today.AddDays(-1), "ferdig_dato", "date", DateTime.Today.AddDays(1));
            DatabaseStandIn.Insert(Conn, "t135ressurser", "ressnr", "int", DatabaseStandIn.NewNumber(), "objectid", "int", order, "restype", "varchar2", "P", "kode", "varchar2", category, "timer_est", "int", 6);
            DatabaseStandIn.Insert(Conn, "t100jobbplan", "objectid", "int", plan, "objid", "int", equipment, "status_k", "varchar2", "B", "forfdato", "date", DateTime.Today, "ferdig_dato", "date", DateTime.Today);
            DatabaseStandIn.Insert(Conn, "t186ant_js_ressurser", "objectid", "int", plan, "resnr", "int", 1, "restype", "varchar2", "P", "kode", "varchar2", category, "timer", "int", 3);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    new SeldaNex.cJTEvent(JTDBConn.cActiveConn.ActiveConn).PerformEvent("VisPersKatBruk");
                    var form = Application.OpenForms.OfType<SeldaNex.cPersKatUseForm>().Single(f => !f.IsDisposed);
                    // The point object is kept and read after the form is closed.
                    var today = WindowParts.All<SeldaNex.cJTShowResourceUse>(form).Single().Series[category].Points.Cast<DevExpress.XtraCharts.SeriesPoint>().First();
                    form.Close();
                    // Today's 2 hours from the order plus 3 from the planned job give 5, compared
                    // to 6 decimal places.
                    Assert.Equal(5.0, today.Values[0], 6);
                    Assert.Empty(start.Prompts);
                }
            }
            finally
            {
                // Rows pointing at an objectid are deleted before that plan or order, then the
                // equipment and the category, so no test data remains even when an assertion
                // fails.
                ReportAdminClicksTests.Root("delete from t186ant_js_ressurser where objectid = " + plan + "; delete from t100jobbplan where objectid = " + plan + "; delete from t135ressurser where objectid = " + order
                    + "; delete from t24jobb_historikk where objectid = " + order + "; delete from utstyr where objid = " + equipment + "; delete from t41personell_kategori where perskat_k = '" + category + "';");
            }
        }

        [Fact]
        public void PlannedHoursOfAWorkOrderArePricedByTheirEstimateInTheFutureResourcesReport()
        {
            // A category of its own at 100 an hour, and a planned work order with 2 estimated hours in it (none executed).
            string category = DatabaseStandIn.NewKey("PK");
            DatabaseStandIn.Insert(Conn, "t41personell_kategori", "perskat_k", "varchar2", category, "beskrivelse_no", "varchar2", category, "beskrivelse_en", "varchar2", category, "pris", "int", 100);
            int equipment = NewEquipment(DatabaseStandIn.NewKey("Pumpe ")), order = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(Conn, "t24jobb_historikk", "objectid", "int", order, "objid", "int", equipment, "navn", "varchar2", DatabaseStandIn.NewKey("AO "),
                "systemstatus", "varchar2", "P", "plan_dato", "date", DateTime.Today);
            DatabaseStandIn.Insert(Conn, "t135ressurser", "ressnr", "int", DatabaseStandIn.NewNumber(), "objectid", "int", order, "restype", "varchar2", "P", "kode", "varchar2", category, "timer_est", "int", 2);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    // The data of the list report LRAP_FUTRE, as cJTListReports gets it.
                    var report = new FDVSQL.cFutureResources(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, true, new System.Collections.ArrayList(), new System.Collections.ArrayList(), false, false);
                    // DataTable.Select filters the report's ressurser table to this order's rows
                    // only.
                    DataRow[] rows = report.DSData.Tables["ressurser"].Select("objectid = " + order);
                    Assert.Single(rows);
                    // 2 estimated hours at the category's price of 100 give 200, with no executed
                    // hours counted.
                    Assert.Equal(200.0, Convert.ToDouble(rows[0]["pris"]));
                    Assert.Empty(start.Prompts);
                }
            }
            finally
            {
                // The same cleanup as above: the resource row first, then the order, the equipment
                // and the category.
                ReportAdminClicksTests.Root("delete from t135ressurser where objectid = " + order + "; delete from t24jobb_historikk where objectid = " + order
                    + "; delete from utstyr where objid = " + equipment + "; delete from t41personell_kategori where perskat_k = '" + category + "';");
            }
        }
    }
}
