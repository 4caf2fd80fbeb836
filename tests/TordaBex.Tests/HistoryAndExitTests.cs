/*
 * Checks two behaviours in the running program through its own windows. First, executing a work
 * order in the job plan must show today's date in the history list. Second, an equipment window
 * opened in start mode Get must leave its form and panel intact when only the finalizer path runs.
 * Both tests create their own equipment row and delete what they wrote in a finally block, so a
 * failed assertion still leaves no rows behind.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// An order executed in Jobbplan shows its date in the history list's Utført
    /// (ShowHist); a window left open when the program ends (start mode Get) is finalized
    /// without touching its form and panel on the finalizer's thread.
    /// </summary>
    public class HistoryAndExitTests
    {
        [Fact]
        public void AnOrderExecutedInTheJobPlanShowsItsDateInTheHistoryList()
        {
            // Each key is made unique per run, so the order name found with User.Row matches only
            // the row inserted here.
            string equipment = DatabaseStandIn.NewKey("Pumpe "), order = DatabaseStandIn.NewKey("AO ");
            int objid = WorkOrderClicksTests.NewEquipment(equipment);
            try
            {
                // The history row is inserted as not yet executed, planned for today, on the new
                // equipment; executing it from the job plan is what the later history check
                // depends on.
                DatabaseStandIn.Insert(WorkOrderClicksTests.Conn, "t24jobb_historikk", "objectid", "int", DatabaseStandIn.NewNumber(), "objid", "int", objid,
                    "kategori", "varchar2", "J", "navn", "varchar2", order, "status_k", "varchar2", "A", "systemstatus", "varchar2", "P", "plan_dato", "date", DateTime.Today);
                // The job-plan session is closed at the end of this block, before the history
                // window opens, so the history is read only after the execute click has run to
                // completion.
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, WorkOrderClicksTests.T("Jobbplan", "Job plan"));
                    User.Node(main, WorkOrderClicksTests.T("Arbeidsordre", "Work orders"));
                    User.Row(User.List(main), order);
                    User.Click(main, "JobEvent_Execute");
                }
                using (var start = BehindLicence.Open("ShowHist", "objectid=" + objid))
                {
                    // The history list's grid is read from the window's non-public lov_grid field,
                    // and the test fails unless the opened form is a cJTShowListFromExternal.
                    var grid = WindowParts.Field<QuadaNix.cJTListGrid>(Assert.IsType<QuadaNix.cJTShowListFromExternal>(start.Form), "lov_grid");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    var done = view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Single(c => c.Caption == WorkOrderClicksTests.T("Utført", "Executed"));
                    // The equipment is new, so the inserted order is the only row its history can
                    // show.
                    Assert.Equal(1, view.RowCount);
                    // Only the date part is compared, so a time of day stored with the execution
                    // date does not fail the test.
                    Assert.Equal(DateTime.Today, Assert.IsType<DateTime>(view.GetRowCellValue(0, done)).Date);
                }
            }
            finally
            {
                // Rows in all three tables are removed by the equipment's objid, including the
                // job-plan table that execution may have written to.
                ReportAdminClicksTests.Root("delete from t100jobbplan where objid = " + objid + "; delete from t24jobb_historikk where objid = " + objid + "; delete from utstyr where objid = " + objid + ";");
            }
        }

        [Fact]
        public void AnEquipmentWindowOfTheGetStartModeLeftToItsFinalizersLeavesItsFormAndPanelAlone()
        {
            int objid = WorkOrderClicksTests.NewEquipment(DatabaseStandIn.NewKey("Pumpe "));
            try
            {
                using (var start = BehindLicence.Open("Get", "objectid=" + objid, "kategori=U"))
                {
                    // The window is opened by the Get start mode and fetched from the running
                    // program, not created here, so the inner finally disposes it itself.
                    SeldaNex.cObjectWindow window = User.Window();
                    try
                    {
                        var form = Assert.IsType<SeldaNex.cEquipForm>(window.ObjectForm);
                        var panel = WindowParts.Field<SeldaNex.cDetPanel>(form, "pan_detpanel");
                        // The control count taken here is the baseline that the panel must still
                        // have after its own finalizer path has run.
                        int controls = WindowParts.All<Control>(panel).Count();
                        // What each one's finalizer runs (Component's ~Component: Dispose(false)), as all three go unreachable at the end.
                        MethodInfo finalizing = typeof(Component).GetMethod("Dispose", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null);
                        // Invoking through the MethodInfo taken from Component dispatches
                        // virtually, so each object's own Dispose(bool) override runs, in the
                        // order window, form, panel, with disposing false.
                        finalizing.Invoke(window, new object[] { false });
                        Assert.False(form.IsDisposed);
                        finalizing.Invoke(form, new object[] { false });
                        // The form's finalizer path must neither clear nor replace its panel
                        // field.
                        Assert.Same(panel, WindowParts.Field<SeldaNex.cDetPanel>(form, "pan_detpanel"));
                        finalizing.Invoke(panel, new object[] { false });
                        Assert.Equal(controls, WindowParts.All<Control>(panel).Count());
                    }
                    finally
                    {
                        // A real Dispose afterwards releases the window and what it holds, and
                        // runs even when an assertion above fails.
                        window.Dispose();
                    }
                }
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from utstyr where objid = " + objid + ";");
            }
        }
    }
}
