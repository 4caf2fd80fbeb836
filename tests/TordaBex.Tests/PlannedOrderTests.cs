/*
 * Runs the program against the database through BehindLicence. Each test makes equipment with a
 * DatabaseStandIn key, adds a job specification or an order for it, and deletes every row for that
 * equipment in finally through Remove. Generate picks a specification by its heading in the
 * Jobbplan module and clicks Generer jobbplan. MyWorkOrders opens the ShowMyWorkOrders start and
 * reads the objectid column of its list. Data is made in one program start and acted on in a
 * second, and the checks then read t24jobb_historikk or a fresh copy of Mine arbeidsordre.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// Orders of the job plan: a generated row planned in Mine arbeidsordre
    /// (ShowMyWorkOrders) is due on the row's date; the responsible set in a job specification's
    /// window, or as an order's Ansvarlig, finds its rows there.
    /// </summary>
    public class PlannedOrderTests
    {
        /// <summary>
        /// These shorthands pass the query, and the Norwegian and English caption pair, on to
        /// WorkOrderClicksTests, so both test classes share one version.
        /// </summary>
        static DataTable Rows(string sql) => WorkOrderClicksTests.Rows(sql);
        static string T(string no, string en) => WorkOrderClicksTests.T(no, en);

        // Jobbplan, Jobbspesifikasjoner: the specification's row, Generer jobbplan.
        static void Generate(SeldaNex.ISYMain main, int spec)
        {
            User.Module(main, T("Jobbplan", "Job plan"));
            User.Node(main, T("Jobbspesifikasjoner", "Job specifications"));
            // The row is chosen by the specification's ovskrift, read back from the database.
            // Rows[0] throws if spec has no stored row, so the specification must be saved before
            // Generate is called.
            User.Row(User.List(main), Rows("select ovskrift from t29jobb_spesifikasjon where objectid = " + spec).Rows[0][0].ToString());
            User.Click(main, "GenJobPlanJS");
        }

        // The objectids that Mine arbeidsordre lists.
        static string[] MyWorkOrders()
        {
            // ToArray copies the ids before the using disposes the start, so callers get a
            // snapshot and no window stays open.
            using (var start = BehindLicence.Open("ShowMyWorkOrders"))
                return ((DataTable)User.List((SeldaNex.ISYMain)start.Form).DataSource).Rows.Cast<DataRow>().Select(r => r["objectid"].ToString()).ToArray();
        }

        static void Remove(int equipment)
        {
            // Clears, in one call, every table these tests fill for the equipment, all keyed by
            // objid: plan rows, history rows (the orders), specifications, then the utstyr row
            // itself.
            ReportAdminClicksTests.Root("delete from t100jobbplan where objid = " + equipment + "; delete from t24jobb_historikk where objid = " + equipment + ";" +
                " delete from t29jobb_spesifikasjon where objid = " + equipment + "; delete from utstyr where objid = " + equipment + ";");
        }

        [Fact]
        public void APlannedRowsOrderIsDueOnTheRowsDate()
        {
            int equipment = WorkOrderClicksTests.NewEquipment(DatabaseStandIn.NewKey("Vifte "));
            int spec = DatabaseStandIn.NewNumber();
            string heading = DatabaseStandIn.NewKey("Service ");
            // The expected second plan row. The first due date is today+4 and the interval is 1
            // UKE (tidant_forf 1, hvatid_forf UKE), so the next row falls at today+4+7 = today+11.
            DateTime second = DateTime.Today.AddDays(11);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    // (The user's name is known once the program has started.)
                    DatabaseStandIn.Insert(WorkOrderClicksTests.Conn, "t29jobb_spesifikasjon", "objectid", "int", spec, "objid", "int", equipment, "jobbspes_k", "varchar2", heading.Substring(heading.Length - 6),
                        "ovskrift", "varchar2", heading, "styringstype", "varchar2", "1", "tidant_forf", "int", 1, "hvatid_forf", "varchar2", "UKE", "forfdato", "date", DateTime.Today.AddDays(4),
                        "varighet", "int", 1, "ansvarlig_person", "varchar2", FDVLib.cStartData.MyName);
                    Generate((SeldaNex.ISYMain)start.Form, spec);
                }
                using (var start = BehindLicence.Open("ShowMyWorkOrders"))
                {
                    // The specification's second row, a week after its first due date: Planlegg.
                    var main = (SeldaNex.ISYMain)start.Form;
                    var list = User.List(main);
                    // The row is found by the date turned into text with the current culture's
                    // format. The check below confirms the row found belongs to this specification
                    // and not to another one due the same day.
                    int row = User.Row(list, Convert.ToString(second));
                    Assert.Equal(spec.ToString(), ((DevExpress.XtraGrid.Views.Base.ColumnView)list.MainView).GetDataRow(row)["js_objectid"].ToString());
                    User.Click(main, "JobEvent_Plan");
                    Assert.Empty(start.Prompts);
                }
                // Single fails if Planlegg made no order or more than one. Both the planned date
                // and the due date must equal the row's date (today+11), not the specification's
                // first due date (today+4).
                DataRow order = Rows("select forf_dato, plan_dato from t24jobb_historikk where js_objectid = " + spec).Rows.Cast<DataRow>().Single();
                Assert.Equal(second, Convert.ToDateTime(order["plan_dato"]));
                Assert.Equal(second, Convert.ToDateTime(order["forf_dato"]));
            }
            finally
            {
                Remove(equipment);
            }
        }

        [Fact]
        public void TheResponsibleOfASpecificationsWindowFindsItsRowsAndOrderInMyWorkOrders()
        {
            string name = DatabaseStandIn.NewKey("Vifte "), heading = DatabaseStandIn.NewKey("Service ");
            int equipment = WorkOrderClicksTests.NewEquipment(name), spec;
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    // The equipment's new periodic specification, its responsible chosen in the window.
                    var main = (SeldaNex.ISYMain)start.Form;
                    WorkOrderClicksTests.FindEquipment(main, name);
                    User.Menu(User.List(main), "New_JobSpec_Periodic");
                    var window = User.Window();
                    User.Type(window, "ovskrift", heading);
                    User.Type(window, "jobbspes_k", heading.Substring(heading.Length - 6));
                    User.Type(window, "tidant_forf", "1");
                    // hvatid_forf is a lookup, so its value is set through EditValue rather than
                    // typed.
                    WindowParts.All<DevExpress.XtraEditors.LookUpEdit>(window).Single(c => c.Name == "hvatid_forf").EditValue = "UKE";
                    ((DevExpress.XtraEditors.BaseEdit)WindowParts.All<Control>(window).First(c => c.Name == "forfdato")).EditValue = DateTime.Today.AddDays(2);
                    User.Type(window, "ansvarlig_person", FDVLib.cStartData.MyName);
                    User.Click(window, "Save");
                    window.Close();
                    // The window does not give back the new objectid, so it is read by the
                    // equipment's objid. Rows[0] throws if the save stored nothing.
                    spec = Convert.ToInt32(Rows("select objectid from t29jobb_spesifikasjon where objid = " + equipment).Rows[0][0]);
                    Generate(main, spec);
                    Assert.Empty(start.Prompts);
                }
                // Before any order exists, a generated row is listed under its specification's
                // objectid, so spec itself must be among the ids.
                Assert.Contains(spec.ToString(), MyWorkOrders());
                using (var start = BehindLicence.Open("ShowMyWorkOrders"))
                {
                    // Planlegg: the order made from the specification's first row.
                    var main = (SeldaNex.ISYMain)start.Form;
                    // The row is picked by the specification's id text, so Planlegg acts on the
                    // first generated row.
                    User.Row(User.List(main), spec.ToString());
                    User.Click(main, "JobEvent_Plan");
                    Assert.Empty(start.Prompts);
                }
                // After Planlegg, the list must hold the objectid of the order from
                // t24jobb_historikk. Rows[0] takes the first order stored for the specification.
                Assert.Contains(Rows("select objectid from t24jobb_historikk where js_objectid = " + spec).Rows[0][0].ToString(), MyWorkOrders());
            }
            finally
            {
                Remove(equipment);
            }
        }

        [Fact]
        public void AnOrderOfTheWizardWithTheUserAsItsAnsvarligIsInMyWorkOrders()
        {
            string name = DatabaseStandIn.NewKey("Pumpe "), order = DatabaseStandIn.NewKey("AO ");
            int equipment = WorkOrderClicksTests.NewEquipment(name);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    // The equipment's new basic order (the list's wizard), then its window's Ansvarlig.
                    var main = (SeldaNex.ISYMain)start.Form;
                    WorkOrderClicksTests.FindEquipment(main, name);
                    // The wizard is worked in the handler given to Answering. The menu click that
                    // opens it is passed as the last argument.
                    start.Answering<SeldaNex.cWorkOrderWizard, int>(w => true, wizard =>
                    {
                        var pages = WindowParts.Field<LanmeVia.Controls.Wizard>(wizard, "workOrderWizard");
                        // next presses whichever of Next > or Finish the wizard's panels hold.
                        // Single throws if neither or both are there.
                        Action next = () => pages.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == "Next >" || b.Text == "Finish").PerformClick();
                        WindowParts.Field<DevExpress.XtraEditors.RadioGroup>(wizard, "rg_woType").EditValue = "basic";
                        next();
                        WindowParts.Field<SeldaNex.cJTTextEdit>(wizard, "tb_WOname").Text = order;
                        WindowParts.Field<SeldaNex.cJTDateEdit>(wizard, "dtp_plannedDate").EditValue = DateTime.Today.AddDays(1);
                        // Three more presses. On the finish page the same button reads Finish, so
                        // the last press also completes the wizard.
                        for (int i = 0; i < 3; i++)
                            next();
                    }, () => { User.Menu(User.List(main), "NewWizard_WorkOrder"); return 0; });
                    User.Module(main, T("Jobbplan", "Job plan"));
                    User.Node(main, T("Arbeidsordre", "Work orders"));
                    User.Row(User.List(main), order);
                    User.Click(main, "Get");
                    var window = User.Window();
                    // The logged-in user becomes the order's Ansvarlig, and the final check
                    // expects the order in that user's Mine arbeidsordre.
                    WindowParts.All<DevExpress.XtraEditors.LookUpEdit>(window).Single(c => c.Name == "ansvarlig").EditValue = FDVLib.cStartData.MyName;
                    User.Click(window, "Save");
                    window.Close();
                    Assert.Empty(start.Prompts);
                }
                // Single requires exactly one order for the equipment, so the wizard and the later
                // Lagre must not have made a second one.
                Assert.Contains(Rows("select objectid from t24jobb_historikk where objid = " + equipment).Rows.Cast<DataRow>().Single()[0].ToString(), MyWorkOrders());
            }
            finally
            {
                Remove(equipment);
            }
        }
    }
}
