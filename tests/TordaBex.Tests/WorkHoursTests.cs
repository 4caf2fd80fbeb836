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
    /// Issue 41's hours on a work order, reached by clicking from the main window: the order's window,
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
            DatabaseStandIn.Insert(Conn, "t24jobb_historikk", "objectid", "int", objectid, "objid", "int", NewEquipment(DatabaseStandIn.NewKey("Pumpe ")), "navn", "varchar2", order,
                "systemstatus", "varchar2", "P", "plan_dato", "date", DateTime.Today);
            string me = Rows("select person_t from t146person where person_k = 'DRAVORIA'").Rows[0][0].ToString();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, T("Jobbplan", "Job plan"));
                User.Node(main, T("Arbeidsordre", "Work orders"));
                User.Row(User.List(main), order);
                User.Click(main, "Get");
                var window = User.Window();
                var persons = WindowParts.All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "PERSON_JOBB");
                bool answered = false;
                start.Answering<SeldaNex.cJTSchedulerForm, int>(w => true, scheduler =>
                {
                    answered = true;
                    var calendar = WindowParts.All<SeldaNex.cJTScheduler>(scheduler).Single();
                    // My row in the calendar double-clicked, and Yes to adding me to the order.
                    var rows = WindowParts.All<ListBox>(WindowParts.All<DevExpress.XtraScheduler.SchedulerControl>(calendar).Single()).Single();
                    rows.SelectedIndex = rows.Items.IndexOf(me);
                    start.Answering<Form, int>(f => f.GetType().Name == "MessageBoxForm", f => WindowParts.All<Button>(f).First(b => b.Text.Replace("&", "") == "Yes").PerformClick(),
                        () => { typeof(Control).GetMethod("OnDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(rows, new object[] { EventArgs.Empty }); return 0; });
                    // My hours typed in the order's hours grid, and saved.
                    var hours = WindowParts.Field<QuadaNix.cJTDetailGridControl>(calendar, "det_grid");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)hours.MainView;
                    Assert.Equal(1, view.RowCount);
                    view.SetRowCellValue(0, "timer", 3.5);
                    User.Press(WindowParts.All<SeldaNex.cJTButton>(calendar).Single(b => b.Text == JTLib.cJTApplicationText.GetUserMessage("MSave")));
                    scheduler.Close();
                }, () => { User.Tool(persons, "NewRel_PersonResource"); return 0; });
                Assert.True(answered, "no resource calendar: " + string.Join(" | ", start.Prompts));
                window.Close();
                Assert.Empty(start.Prompts);
            }
            Assert.Equal(new[] { "DRAVORIA 3.5" }, Rows("select person_k, timer from t219person_timer where objectid = " + objectid).Rows.Cast<DataRow>()
                .Select(r => r["person_k"] + " " + Convert.ToDouble(r["timer"]).ToString(System.Globalization.CultureInfo.InvariantCulture)).ToArray());
        }
    }
}
