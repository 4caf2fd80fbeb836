/*
 * UI-level tests of work orders, job specifications, defects, checklists, calendars and condition
 * readings, driven through the main window. Each test first seeds its rows through the shared
 * connection `Conn`, mostly with `DatabaseStandIn.Insert`. It then opens the program with
 * `BehindLicence.Open`, moves through modules, tree nodes, list rows and ribbon or menu items with
 * the `User` and `WindowParts` helpers, and handles modal windows through `start.Answering`.
 * Results are checked in database rows, in the prompts collected in `start.Prompts`, in preview
 * text, or in mails caught by a `MailServer` listening on the configured SMTP host and port.
 * Helpers such as `FindEquipment`, `NewWorkOrder`, `NewSpecification` and `Register` build on one
 * another: the equipment is found and selected first, and its context menu then acts on that row.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using JTDBConn;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The work-order jobs as a user reaches them in the main window: the navigator's
    /// modules Jobbplan, RCM, Min kalender and Tilstand, their trees' stored queries, the list's rows
    /// and the ribbon items of the selected row, and the context menu of equipment found in Søk.
    /// </summary>
    public class WorkOrderClicksTests
    {
        /// <summary>
        /// Created on the first read of `Conn` and then reused by every helper and test of this
        /// class, and by other classes that read the internal `Conn` property.
        /// </summary>
        static cDBConn conn;

        // A caption in the user's language (the setup data's Norwegian or English).
        internal static string T(string no, string en)
        {
            // Only the exact suffix "en" selects the English caption; any other suffix, including
            // an empty one, gives the Norwegian one. For example, T("Søk", "Search") returns
            // "Search" under "en" and "Søk" otherwise.
            return FDVLib.cStartData.LangSuffix == "en" ? en : no;
        }

        // The tests' own connection (the start data's valid areas are read as the window opens: their rows come first).
        internal static cDBConn Conn
        {
            get
            {
                // Called on every read, so the database is running before the first connection is
                // made; after that, only the cached connection is returned.
                DatabaseStandIn.EnsureStarted();
                // The `??` expression builds the connection only when the field is still null, and
                // it stores the connection in the same step. Every later read therefore gets the
                // same `cDBConn` object.
                return conn ?? (conn = new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider));
            }
        }

        // Equipment (level 1) in an area of its own, made before the window opens (the start reads the valid areas).
        internal static int NewEquipment(string name)
        {
            // The number becomes both the equipment's objid and the return value, so callers can
            // query `utstyr` and dependent tables by it.
            int objid = DatabaseStandIn.NewNumber();
            // Insert takes the table name and then repeated triples of column, type and value.
            // Giving `k1` a freshly made key puts the equipment in an area of its own, which later
            // tests read back from `utstyr.k1` to tick in a calendar's area list.
            DatabaseStandIn.Insert(Conn, "utstyr", "objid", "int", objid, "nivaa", "int", 1, "kategori", "varchar2", "U", "utstyr_k", "varchar2", DatabaseStandIn.NewKey("E"), "navn", "varchar2", name,
                "k1", "varchar2", DatabaseStandIn.NewKey("K"), "k2", "varchar2", ".", "k3", "varchar2", ".", "timestamp", "int", 1);
            return objid;
        }

        /// <summary>
        /// Runs a query into a new table and requires the connection to answer "OK". Any other
        /// answer fails the test with that text as the actual value. An empty result still passes
        /// here, so callers that index `Rows[0]` throw when nothing matched.
        /// </summary>
        internal static DataTable Rows(string sql)
        {
            var dt = new DataTable();
            // The table goes in by `ref`, and the returned status string is what the assertion
            // checks; the rows come back in `dt`.
            Assert.Equal("OK", Conn.GetDataTable(ref dt, sql));
            return dt;
        }

        /// <summary>
        /// Looks through the buttons of the control's direct `Panel` children for exactly one
        /// captioned "Next &gt;" or "Finish" and clicks it. `Single` throws when no such button, or
        /// more than one, is found, so this one call both advances the wizard and finishes it.
        /// </summary>
        static void Next(Control wizard)
        {
            wizard.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>())
                .Single(b => b.Text == "Next >" || b.Text == "Finish").PerformClick();
        }

        // The navigator's Søk: the equipment found by its name, listed in the explorer and clicked there.
        internal static void FindEquipment(SeldaNex.ISYMain main, string name)
        {
            // Switches the navigator to the search module by its caption in the user's language.
            // The first `cSearch` found in the navigator receives the name.
            User.Module(main, T("Søk", "Search"));
            var search = WindowParts.All<SeldaNex.cSearch>(User.Navigator(main)).First();
            // The name has to match only this equipment, because `User.Row` then picks the list
            // row carrying it; the selected row is what the context-menu helpers act on.
            WindowParts.Field<Control>(search, "txb_search1").Text = name;
            User.Press(WindowParts.Field<SeldaNex.cJTButton>(search, "btn_search"));
            User.Row(User.List(main), name);
        }

        // The equipment's context menu: New work order, the wizard of a basic order with its name, date and text.
        static void NewWorkOrder(BehindLicence start, SeldaNex.ISYMain main, string equipment, string name, DateTime planned, bool forgetName = false)
        {
            // Finding the equipment first leaves its row selected in the list, and the
            // "NewWizard_WorkOrder" menu item below works on that selection.
            FindEquipment(main, equipment);
            bool answered = false;
            // The predicate is true only until the handler has run, which limits the handling to
            // the first `cWorkOrderWizard`. The third argument opens the wizard through the list's
            // context menu and returns a dummy 0 for the int type argument.
            start.Answering<SeldaNex.cWorkOrderWizard, int>(w => !answered, wizard =>
            {
                answered = true;
                Control pages = WindowParts.Field<Control>(wizard, "workOrderWizard");
                // The order type has to be set to "basic" before the first `Next`, since that step
                // leaves the type page.
                WindowParts.Field<DevExpress.XtraEditors.RadioGroup>(wizard, "rg_woType").EditValue = "basic";
                Next(pages);
                // With `forgetName`, an extra `Next` is pressed before the name is typed. This
                // produces the single not-valid-form prompt that the first test expects.
                if (forgetName)
                {
                    // Next without the order's name: the wizard says the form is not valid and stays on its page.
                    Next(pages);
                    Assert.Same(WindowParts.Field<Control>(wizard, "pageWOHeader"), ((LanmeVia.Controls.Wizard)pages).SelectedPage);
                }
                // The name and planned date are set directly on the editors; the planned date is
                // what the caller later sorts the orders by.
                WindowParts.Field<SeldaNex.cJTTextEdit>(wizard, "tb_WOname").Text = name;
                WindowParts.Field<SeldaNex.cJTDateEdit>(wizard, "dtp_plannedDate").EditValue = planned;
                Next(pages);
                WindowParts.Field<RichTextBox>(wizard, "rtb_WOtext").Text = "Bytt filter";
                // The two last `Next` calls move past the remaining pages; the final one hits
                // whichever button is captioned "Finish".
                Next(pages);
                Next(pages);
            }, () => { User.Menu(User.List(main), "NewWizard_WorkOrder"); return 0; });
            // When no wizard appeared, the failure message lists the collected prompts joined by "
            // | " to show what the program said instead.
            Assert.True(answered, "no wizard: " + string.Join(" | ", start.Prompts));
        }

        [Fact]
        public void WorkOrdersAreMadeOnEquipmentThenPlannedExecutedPrintedAndMailedFromTheJobPlanModule()
        {
            // The later lookups by name (`User.Row`, `where navn = ...`) need these names to match
            // no other rows in the shared database.
            string equipment = DatabaseStandIn.NewKey("Pumpe ");
            int objid = NewEquipment(equipment);
            string first = DatabaseStandIn.NewKey("AO "), second = DatabaseStandIn.NewKey("AO ");
            // The orders' responsible person, with an e-mail address.
            string person = DatabaseStandIn.NewKey("Person ");
            // This person's `person_t` text is written into the second order's `ansvarlig` column
            // further down, which is how the mail template's "ANSVARLIG" receiver finds its
            // address.
            DatabaseStandIn.Insert(Conn, "t146person", "person_k", "varchar2", DatabaseStandIn.NewKey("P"), "person_t", "varchar2", person,
                "epost", "varchar2", "tekniker@dravoria.test", "objectid", "int", DatabaseStandIn.NewNumber());
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                // The module and node are chosen before the first order is made; `FindEquipment`
                // then switches to the search module on its own.
                User.Module(main, T("Jobbplan", "Job plan"));
                User.Node(main, T("Arbeidsordre", "Work orders"));
                NewWorkOrder(start, main, equipment, first, DateTime.Today, true);
                // The first order was made with `forgetName`, so exactly one prompt is expected:
                // the NOTVALIDFORM message after the "MessageBoxForm: : " prefix. Any other or
                // extra prompt fails the test.
                Assert.Equal(new[] { "MessageBoxForm: : " + JTLib.cJTApplicationText.GetUserMessage("NOTVALIDFORM") }, start.Prompts);
                // Cleared so that later checks of `start.Prompts` see only what happens after this
                // point.
                start.Prompts.Clear();
                NewWorkOrder(start, main, equipment, second, DateTime.Today.AddDays(7));
                // Sorting by `plan_dato` puts the order planned today before the one planned seven
                // days later, so the expected order is first, then second.
                DataTable orders = Rows("select navn, plan_dato from t24jobb_historikk where objid = " + objid + " order by plan_dato");
                Assert.Equal(new[] { first, second }, orders.Rows.Cast<DataRow>().Select(r => r["navn"].ToString()).ToArray());

                // `NewWorkOrder` left the navigator on the search module, so the job plan's
                // work-order list has to be brought back before its rows can be picked.
                User.Module(main, T("Jobbplan", "Job plan"));
                User.Node(main, T("Arbeidsordre", "Work orders"));
                User.Row(User.List(main), first);
                // Planning the selected order sets its `systemstatus` to "P", which the next
                // assertion reads straight from the table by the order's name.
                User.Click(main, "JobEvent_Plan");
                Assert.Equal("P", Rows("select systemstatus from t24jobb_historikk where navn = '" + first + "'").Rows[0][0]);
                // Executing the same order afterwards is checked through two columns: `status_k`
                // must be "U" and `systemstatus` must be "L".
                User.Click(main, "JobEvent_Execute");
                DataRow done = Rows("select systemstatus, status_k from t24jobb_historikk where navn = '" + first + "'").Rows[0];
                Assert.Equal("U", done["status_k"]);
                Assert.Equal("L", done["systemstatus"]);

                // Print: the report wizard's steps, then the order's report (its REPORT layout) in the preview.
                User.Row(User.List(main), second);
                // A preview is recognised as any open form whose only control is a `TextBox`.
                // Taking the set before and after the print lets `Except` isolate the one preview
                // this click opened.
                Func<Form[]> previews = () => Application.OpenForms.Cast<Form>().Where(f => f.Controls.Count == 1 && f.Controls[0] is TextBox).ToArray();
                Form[] before = previews();
                // The handler clicks the report wizard's "next" button up to six times. It stops
                // early once the wizard is disposed or has a `DialogResult`, so a wizard that
                // never closes ends the loop after six clicks.
                start.Answering<QuadaNix.cJTReportWizard, int>(w => true, wizard =>
                {
                    var steps = WindowParts.Field<DevExpress.XtraWizard.WizardControl>(wizard, "wizardControl1");
                    for (int i = 0; i < 6 && !wizard.IsDisposed && wizard.DialogResult == DialogResult.None; i++)
                        WindowParts.Field<Button>(steps, "next").PerformClick();
                }, () => { User.Click(main, "Print_SelectedWorkOrder"); return 0; });
                Form[] shown = previews().Except(before).ToArray();
                // Exactly one new preview is required; the message gives the count and the prompts
                // when there are none or several.
                Assert.True(shown.Length == 1, "previews: " + shown.Length + "; prompts: " + string.Join(" | ", start.Prompts));
                Form preview = shown[0];
                // The text is read before `Close` so the form's contents are still available.
                string report = preview.Controls[0].Text;
                preview.Close();
                // (The report shows a text field in capitals.)
                Assert.Contains("Navn:\t" + second.ToUpper(), report);

                // E-mail: the order's responsible person gets the mail of its status's template,
                // through the mail server of the settings (SMTPHost, SMTPPort).
                string subject = DatabaseStandIn.NewKey("Arbeidsordre ");
                // The order's `objectid` is used for the update, and `status_k` and `systemstatus`
                // are used to match and replace the mail template that applies to it.
                DataRow order = Rows("select objectid, status_k, systemstatus from t24jobb_historikk where navn = '" + second + "'").Rows[0];
                // Parameterised statements follow a fixed order: the command first, then each
                // parameter under the "Update" group in the order of the `?` marks, then
                // execution.
                Conn.NewUpdateCommand("update t24jobb_historikk set ansvarlig = ? where objectid = ?");
                Conn.NewParameterValue("Update", "ansvarlig", "varchar2", 255, person);
                Conn.NewParameterValue("Update", "objectid", "int", 0, Convert.ToInt32(order["objectid"]));
                int updated = 0;
                Assert.Equal("OK", Conn.ExecuteUpdateSQL(ref updated));
                // Deletes every existing work-order template for this status and approval, so the
                // mail sent below can only use the template inserted next. `nvl(approval, ' ')`
                // makes a row with no approval compare equal to a single space.
                Conn.NewDeleteCommand("delete from emailnotifications where category = 'WO' and status = ? and nvl(approval, ' ') = ?");
                Conn.NewParameterValue("Delete", "status", "varchar2", 10, order["status_k"].ToString());
                // An empty system status is passed as " ", matching the `nvl` default. For
                // example, "P" deletes templates with approval "P", while an order with no system
                // status deletes those whose approval is null or a single space.
                Conn.NewParameterValue("Delete", "approval", "varchar2", 10, order["systemstatus"].ToString().Length > 0 ? order["systemstatus"].ToString() : " ");
                int deleted = 0;
                Assert.Equal("OK", Conn.ExecuteDeleteSQL(ref deleted));
                // The subject and body columns are named with the language suffix (for example
                // `subject_en`), so the template is in the language the program runs in.
                // "ANSVARLIG" in `to_person` points the mail at the order's responsible person.
                DatabaseStandIn.Insert(Conn, "emailnotifications", "id", "int", DatabaseStandIn.NewNumber(), "category", "varchar2", "WO", "status", "varchar2", order["status_k"].ToString(),
                    "approval", "varchar2", order["systemstatus"].ToString(), "to_person", "varchar2", "ANSVARLIG", "attachment", "varchar2", "N",
                    "subject_" + JTLib.cStartData.LangSuffix, "varchar2", subject, "body_" + JTLib.cStartData.LangSuffix, "varchar2", "Se #WorkOrderName#");
                // The work-order node and the second order's row are chosen again after the
                // database changes, so the mail is sent for the selected second order.
                User.Node(main, T("Arbeidsordre", "Work orders"));
                User.Row(User.List(main), second);
                // The server listens on the host and port from the start data, which the program's
                // mail sending also reads; `using` stops it after the check.
                using (var server = new MailServer(JTLib.cStartData.SMTPHost, JTLib.cStartData.SMTPPort))
                {
                    User.Click(main, "SendWorkOrderEMail");
                    // The mail is identified by the unique subject. `SingleOrDefault` gives null
                    // when nothing arrived and throws when two mails carry it.
                    string mail = server.Mails.SingleOrDefault(m => m.Contains(subject));
                    Assert.True(mail != null, "no mail; prompts: " + string.Join(" | ", start.Prompts));
                    Assert.Contains("tekniker@dravoria.test", mail);
                }
                // (The program tells whom it mailed.)
                Assert.Contains(start.Prompts, p => p.Contains("tekniker@dravoria.test"));
            }
        }

        /// <summary>
        /// A work order's mail whose template names only a work group (to_arbeidsgruppe) goes to
        /// the group's persons (cObjectForm.SendAsWorkOrderEMail).
        /// </summary>
        [Fact]
        public void AWorkOrderMailToAWorkGroupOnlyGoesToTheGroup()
        {
            string equipment = DatabaseStandIn.NewKey("Pumpe ");
            NewEquipment(equipment);
            // Only the first ten characters of the key are kept for the group. `Substring` throws
            // if `NewKey` ever returns fewer than ten characters.
            string name = DatabaseStandIn.NewKey("AO "), group = DatabaseStandIn.NewKey("G").Substring(0, 10), subject = DatabaseStandIn.NewKey("Arbeidsordre ");
            // These numbers are kept outside the `try` so that the `finally` block can delete the
            // template and the person whatever happens.
            int person = DatabaseStandIn.NewNumber(), template = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(Conn, "t146person", "person_k", "varchar2", DatabaseStandIn.NewKey("P"), "person_t", "varchar2", DatabaseStandIn.NewKey("Person "),
                "arbeidsgruppe", "varchar2", group, "epost", "varchar2", "gruppe@dravoria.test", "objectid", "int", person);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    // No module is chosen first, because `NewWorkOrder` reaches the equipment
                    // through the search module on its own.
                    NewWorkOrder(start, main, equipment, name, DateTime.Today);
                    // The status codes are read only after the order exists, since the template
                    // below must match the values the wizard stored.
                    DataRow order = Rows("select status_k, systemstatus from t24jobb_historikk where navn = '" + name + "'").Rows[0];
                    // (the setup has no work-order templates: the rows taken away are other tests' ones,
                    // and the mail takes only the first template it finds)
                    Conn.NewDeleteCommand("delete from emailnotifications where category = 'WO' and status = ? and nvl(approval, ' ') = ?");
                    Conn.NewParameterValue("Delete", "status", "varchar2", 10, order["status_k"].ToString());
                    Conn.NewParameterValue("Delete", "approval", "varchar2", 10, order["systemstatus"].ToString().Length > 0 ? order["systemstatus"].ToString() : " ");
                    int deleted = 0;
                    Assert.Equal("OK", Conn.ExecuteDeleteSQL(ref deleted));
                    DatabaseStandIn.Insert(Conn, "emailnotifications", "id", "int", template, "category", "varchar2", "WO", "status", "varchar2", order["status_k"].ToString(),
                        "approval", "varchar2", order["systemstatus"].ToString(), "to_arbeidsgruppe", "varchar2", group, "attachment", "varchar2", "N",
                        "subject_" + JTLib.cStartData.LangSuffix, "varchar2", subject, "body_" + JTLib.cStartData.LangSuffix, "varchar2", "Se #WorkOrderName#");
                    // The work-order list is opened explicitly, because `NewWorkOrder` left the
                    // navigator on the search module.
                    User.Module(main, T("Jobbplan", "Job plan"));
                    User.Node(main, T("Arbeidsordre", "Work orders"));
                    User.Row(User.List(main), name);
                    using (var server = new MailServer(JTLib.cStartData.SMTPHost, JTLib.cStartData.SMTPPort))
                    {
                        User.Click(main, "SendWorkOrderEMail");
                        string mail = server.Mails.SingleOrDefault(m => m.Contains(subject));
                        Assert.True(mail != null, "no mail; prompts: " + string.Join(" | ", start.Prompts));
                        // The group member's address must be in the caught mail; it reaches it
                        // only through the template's `to_arbeidsgruppe` value, since the person
                        // has no other link to the order.
                        Assert.Contains("gruppe@dravoria.test", mail);
                    }
                }
            }
            finally
            {
                // The cleanup results are not asserted: an assertion thrown inside `finally` would
                // replace the test's own failure.
                int rows = 0;
                Conn.NewDeleteCommand("delete from emailnotifications where id = ?");
                Conn.NewParameterValue("Delete", "id", "int", 0, template);
                Conn.ExecuteDeleteSQL(ref rows);
                Conn.NewDeleteCommand("delete from t146person where objectid = ?");
                Conn.NewParameterValue("Delete", "objectid", "int", 0, person);
                Conn.ExecuteDeleteSQL(ref rows);
            }
        }

        // A job specification's window (cObjectWindow over cJobSpecificationForm), from the equipment's context menu: typed and saved.
        static void NewSpecification(BehindLicence start, SeldaNex.ISYMain main, string equipment, string heading, string interval, string unit, DateTime due)
        {
            // The equipment is found first, so the "New_JobSpec_Periodic" menu item opens a
            // specification for the selected equipment row.
            FindEquipment(main, equipment);
            User.Menu(User.List(main), "New_JobSpec_Periodic");
            var window = User.Window();
            User.Type(window, "ovskrift", heading);
            // The specification key is taken from the heading's last six characters, so the
            // heading must be at least six characters long or `Substring` throws.
            User.Type(window, "jobbspes_k", heading.Substring(heading.Length - 6));
            User.Type(window, "tidant_forf", interval);
            // The unit chosen in its drop-down (the setup's code table of the units).
            WindowParts.All<DevExpress.XtraEditors.LookUpEdit>(window).Single(c => c.Name == "hvatid_forf").EditValue = unit;
            ((DevExpress.XtraEditors.BaseEdit)WindowParts.All<Control>(window).First(c => c.Name == "forfdato")).EditValue = due;
            // The window is saved before it is closed; closing first would lose the typed values.
            User.Click(window, "Save");
            window.Close();
        }

        [Fact]
        public void JobSpecificationsWithAnIntervalAreMadeOnEquipmentAndTheJobPlanMadeFromThem()
        {
            string equipment = DatabaseStandIn.NewKey("Vifte ");
            int objid = NewEquipment(equipment);
            string first = DatabaseStandIn.NewKey("Service "), second = DatabaseStandIn.NewKey("Rens ");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                // Two specifications on one piece of equipment: one every 3 "MND", and one every 1
                // "AAR" whose due date falls later. Because the query sorts by `forfdato`, row 0
                // is the first specification and row 1 the second.
                NewSpecification(start, main, equipment, first, "3", "MND", new DateTime(2027, 1, 15));
                NewSpecification(start, main, equipment, second, "1", "AAR", new DateTime(2027, 3, 1));
                DataTable specs = Rows("select objectid, ovskrift, tidant_forf, hvatid_forf from t29jobb_spesifikasjon where objid = " + objid + " order by forfdato");
                // (A text field keeps its text in capitals.)
                Assert.Equal(new[] { first.ToUpper() + " 3 MND", second.ToUpper() + " 1 AAR" }, specs.Rows.Cast<DataRow>().Select(r => r["ovskrift"].ToString().ToUpper() + " " + r["tidant_forf"] + " " + r["hvatid_forf"]).ToArray());

                // The specification in the job plan module's list: its ribbon plans its jobs.
                User.Module(main, T("Jobbplan", "Job plan"));
                User.Node(main, T("Jobbspesifikasjoner", "Job specifications"));
                // The row is found by the heading exactly as stored, not as typed, so any
                // capitalisation applied on save does not break the match.
                User.Row(User.List(main), specs.Rows[0]["ovskrift"].ToString());
                User.Click(main, "GenJobPlanJS");
                // Only the plan rows made from this specification are read, sorted by due date.
                DataTable dates = Rows("select forfdato from t100jobbplan where js_objectid = " + specs.Rows[0]["objectid"] + " order by forfdato");
                // The first planned date must equal the specification's due date, and the second
                // must lie three months after it, matching the "3 MND" interval.
                Assert.Equal(new DateTime(2027, 1, 15), Convert.ToDateTime(dates.Rows[0][0]));
                Assert.Equal(new DateTime(2027, 4, 15), Convert.ToDateTime(dates.Rows[1][0]));

                // The module's ribbon: the job plan of the equipment's area (cGenJPForm), which plans the other.
                string area = Rows("select k1 from utstyr where objid = " + objid).Rows[0][0].ToString();
                string result = null;
                // The predicate stays true only until `result` is set, so only one `cGenJPForm` is
                // handled.
                start.Answering<QuadaNix.cGenJPForm, int>(w => result == null, window =>
                {
                    WindowParts.Field<DevExpress.XtraEditors.TextEdit>(window, "txb_area").Text = area;
                    User.Press(WindowParts.Field<DevExpress.XtraEditors.SimpleButton>(window, "btn_start"));
                    var label = WindowParts.Field<DevExpress.XtraEditors.LabelControl>(window, "lbl_result");
                    // Waits for the result label to get text. At most 1200 rounds of 50 ms each
                    // run, about a minute in all, with `DoEvents` letting the window process its
                    // own messages while the test waits.
                    for (int i = 0; i < 1200 && string.IsNullOrEmpty(label.Text); i++)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(50);
                    }
                    result = label.Text;
                    window.Close();
                }, () => { User.Click(main, "JobPlan_GenJobPlan"); return 0; });
                // Any result text not starting with "OK", including an empty label after the wait,
                // fails here.
                Assert.StartsWith("OK", result);
                dates = Rows("select forfdato from t100jobbplan where js_objectid = " + specs.Rows[1]["objectid"] + " order by forfdato");
                // The second specification's first plan date must equal its own due date. It was
                // planned by the area run and not by the earlier ribbon item, which acted only on
                // the first specification.
                Assert.Equal(new DateTime(2027, 3, 1), Convert.ToDateTime(dates.Rows[0][0]));

                // A revision of the other: a copy on the same equipment.
                User.Row(User.List(main), specs.Rows[1]["ovskrift"].ToString());
                User.Click(main, "CreateJSRevision");
                // After the revision, two specifications carry the same heading on this equipment.
                Assert.Equal(2, Rows("select objectid from t29jobb_spesifikasjon where objid = " + objid + " and ovskrift = '" + specs.Rows[1]["ovskrift"] + "'").Rows.Count);
                Assert.Empty(start.Prompts);
            }
        }

        // The equipment's context menu: the defect (or non-conformance) wizard, its name and date typed.
        static void Register(BehindLicence start, SeldaNex.ISYMain main, string equipment, string tag, string name)
        {
            // The equipment row is selected first so the menu item given in `tag` registers the
            // entry on it.
            FindEquipment(main, equipment);
            bool answered = false;
            // The predicate stays true only until the handler runs, so only the first
            // `cJTDevExWizard` is filled in.
            start.Answering<SeldaNex.cJTDevExWizard, int>(w => !answered, wizard =>
            {
                answered = true;
                var pages = WindowParts.Field<DevExpress.XtraWizard.WizardControl>(wizard, "wizardControl1");
                Next(pages);
                User.Type(wizard, "navn", name);
                // The date field is optional: `FirstOrDefault` gives null when no editor is named
                // "dato", and the date is then left unset.
                var date = WindowParts.All<DevExpress.XtraEditors.BaseEdit>(wizard).FirstOrDefault(c => c.Name == "dato");
                if (date != null)
                    date.EditValue = new DateTime(2026, 11, 2);
                // `WriteValue` pushes each edit's current value into its bound data source, so the
                // name and date set above are in the data before the wizard moves on.
                foreach (Binding binding in WindowParts.All<DevExpress.XtraEditors.BaseEdit>(wizard).SelectMany(f => f.DataBindings.Cast<Binding>()))
                    binding.WriteValue();
                // Up to five further `Next` presses, stopping once the wizard is disposed or
                // hidden, so the loop ends however many pages remain.
                for (int i = 0; i < 5 && !wizard.IsDisposed && wizard.Visible; i++)
                    Next(pages);
            }, () => { User.Menu(User.List(main), tag); return 0; });
            Assert.True(answered, "no wizard: " + string.Join(" | ", start.Prompts));
        }

        [Fact]
        public void DefectsAndNonConformancesAreRegisteredOnTheirEquipmentAndADefectMailedFromTheDefectModule()
        {
            string equipment = DatabaseStandIn.NewKey("Tavle ");
            int objid = NewEquipment(equipment);
            string first = DatabaseStandIn.NewKey("Lekkasje "), second = DatabaseStandIn.NewKey("Sprekk ");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                // Two defects and one non-conformance are registered on the same equipment through
                // the same helper; only the menu item differs.
                Register(start, main, equipment, "NewWizard_Defect", first);
                Register(start, main, equipment, "NewWizard_Defect", second);
                string nonconformance = DatabaseStandIn.NewKey("Avvik ");
                Register(start, main, equipment, "NewWizard_NonConf", nonconformance);
                // The non-conformance is found with `upper` on both sides, so the match does not
                // depend on the case in which the name is stored, and it must be stored with type
                // "A".
                Assert.Equal("A", Rows("select type from t119feil where objid = " + objid + " and upper(navn) = '" + nonconformance.ToUpper() + "'").Rows[0][0]);
                // The defects are filtered by type "F" and sorted by `objectid`; the expected
                // order is first, then second, the order in which they were registered.
                DataTable defects = Rows("select navn, type, dato from t119feil where objid = " + objid + " and type = 'F' order by objectid");
                // (A name field keeps its text in capitals.)
                Assert.Equal(new[] { first.ToUpper(), second.ToUpper() }, defects.Rows.Cast<DataRow>().Select(r => r["navn"].ToString().ToUpper()).ToArray());
                Assert.All(defects.Rows.Cast<DataRow>(), r => Assert.Equal("F", r["type"]));
                // Only the date part is compared, since the stored value may carry a time.
                Assert.All(defects.Rows.Cast<DataRow>(), r => Assert.Equal(new DateTime(2026, 11, 2), Convert.ToDateTime(r["dato"]).Date));
                Assert.Empty(start.Prompts);

                // A defect without its name: the wizard says so and stays on its page; closed, it saves nothing.
                FindEquipment(main, equipment);
                // The predicate is always true here, but the handler closes the wizard itself. Two
                // `Next` presses without a name must leave page "TAB1" selected.
                start.Answering<SeldaNex.cJTDevExWizard, int>(w => true, wizard =>
                {
                    var pages = WindowParts.Field<DevExpress.XtraWizard.WizardControl>(wizard, "wizardControl1");
                    Next(pages);
                    Next(pages);
                    Assert.Equal("TAB1", pages.SelectedPage.Name);
                    wizard.Close();
                }, () => { User.Menu(User.List(main), "NewWizard_Defect"); return 0; });
                // `Assert.Single` requires exactly one prompt, which must end with the
                // UNVALIDFIELDS message; the prefix before ": " is not checked.
                Assert.EndsWith(": " + FDVLib.cJTApplicationText.GetUserMessage("UNVALIDFIELDS"), Assert.Single(start.Prompts));
                // Three rows remain, the two defects and the non-conformance, so the closed wizard
                // stored nothing.
                Assert.Equal(3, Convert.ToInt32(Rows("select count(*) from t119feil where objid = " + objid).Rows[0][0]));
                // Cleared so the mail part starts with no prompts.
                start.Prompts.Clear();

                // The Feil module lists the defect; its ribbon mails it to its responsible person
                // (the template of a registered defect, DE/R).
                string person = DatabaseStandIn.NewKey("Person ");
                DatabaseStandIn.Insert(Conn, "t146person", "person_k", "varchar2", DatabaseStandIn.NewKey("P"), "person_t", "varchar2", person,
                    "epost", "varchar2", "vakt@dravoria.test", "objectid", "int", DatabaseStandIn.NewNumber());
                // Every fault of this equipment gets the new person as responsible, including the
                // defect selected below.
                Conn.NewUpdateCommand("update t119feil set ansvarlig = ? where objid = ?");
                Conn.NewParameterValue("Update", "ansvarlig", "varchar2", 255, person);
                Conn.NewParameterValue("Update", "objid", "int", 0, objid);
                int updated = 0;
                Assert.Equal("OK", Conn.ExecuteUpdateSQL(ref updated));
                int deleted = 0;
                // All "DE"/"R" templates are removed so that the mail can only come from the
                // template inserted next.
                Conn.NewDeleteCommand("delete from emailnotifications where category = 'DE' and status = 'R'");
                Assert.Equal("OK", Conn.ExecuteDeleteSQL(ref deleted));
                string subject = DatabaseStandIn.NewKey("Feil ");
                DatabaseStandIn.Insert(Conn, "emailnotifications", "id", "int", DatabaseStandIn.NewNumber(), "category", "varchar2", "DE", "status", "varchar2", "R",
                    "to_person", "varchar2", "ANSVARLIG", "attachment", "varchar2", "N", "subject_" + JTLib.cStartData.LangSuffix, "varchar2", subject,
                    "body_" + JTLib.cStartData.LangSuffix, "varchar2", "Se feilen");
                User.Module(main, T("Feil", "Defects"));
                User.Node(main, T("Feil", "Defects"));
                // The row is picked by the defect's name as stored, taken from the earlier query.
                User.Row(User.List(main), defects.Rows[0]["navn"].ToString());
                using (var server = new MailServer(JTLib.cStartData.SMTPHost, JTLib.cStartData.SMTPPort))
                {
                    User.Click(main, "SendDefectEMail");
                    string mail = server.Mails.SingleOrDefault(m => m.Contains(subject));
                    Assert.True(mail != null, "no mail; prompts: " + string.Join(" | ", start.Prompts));
                    Assert.Contains("vakt@dravoria.test", mail);
                }
            }
        }

        [Fact]
        public void PackingAnAnalysisTasksMakesASpecificationWithTheirInterval()
        {
            string equipment = DatabaseStandIn.NewKey("Turbin ");
            int objid = NewEquipment(equipment);
            int analysis = DatabaseStandIn.NewNumber();
            // The analysis row ties the tasks to this test's equipment through `objid`.
            DatabaseStandIn.Insert(Conn, "t163rcm_analyse", "analyse_id", "int", analysis, "kategori", "varchar2", "RCM", "revisjon", "varchar2", "0", "objid", "int", objid);
            string task = DatabaseStandIn.NewKey("Smør lager ");
            // Two tasks share an interval of 6 "MND" and differ only in their comment, `task`
            // followed by 1 or 2.
            for (int i = 1; i <= 2; i++)
                DatabaseStandIn.Insert(Conn, "rcm_vedltilt", "analyse_id", "int", analysis, "vedltilt_id", "int", i, "vedltype", "varchar2", "FV", "interv", "int", 6, "interv_enh", "varchar2", "MND", "kommentar", "varchar2", task + i);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "RCM");
                User.Node(main, T("Vedlikeholdsoppgaver", "Maintenance tasks"));
                var list = User.List(main);
                // `User.Row` picks the first task; `SelectRow` then adds the second task's row,
                // found by its `kommentar` value. Both rows are then selected when the tasks are
                // packed.
                User.Row(list, task + 1);
                var view = (DevExpress.XtraGrid.Views.Base.ColumnView)list.MainView;
                view.SelectRow(Enumerable.Range(0, view.RowCount).First(r => (task + 2).Equals(view.GetDataRow(r)["kommentar"])));
                bool saved = false;
                // The packing opens a `cObjectWindow`, which the handler saves through its
                // `cJobSpecificationForm` and closes. `saved` records the result of `Save`.
                start.Answering<SeldaNex.cObjectWindow, int>(w => true, window =>
                {
                    saved = ((SeldaNex.cJobSpecificationForm)window.ObjectForm).Save();
                    window.Close();
                }, () => { User.Click(main, "RCM_PackJobs"); return 0; });
                Assert.True(saved);
                // Only `Rows[0]` is read; the equipment is expected to have exactly the one
                // specification the packing made.
                DataRow spec = Rows("select ovskrift, tidant_forf, hvatid_forf from t29jobb_spesifikasjon where objid = " + objid).Rows[0];
                // The heading equals the first task's comment unchanged, and the interval and unit
                // equal the tasks' 6 and "MND".
                Assert.Equal(task + 1, spec["ovskrift"]);
                Assert.Equal("6", spec["tidant_forf"].ToString());
                Assert.Equal("MND", spec["hvatid_forf"]);
            }
        }

        [Fact]
        public void MyAbsenceIsRegisteredInMyCalendarAndShownThereAndMyHoursOnAnOrderInMyTimeSheet()
        {
            // The absence reason code keeps the key's first ten characters. Its description
            // `course` is what the calendar is later expected to show.
            string reason = DatabaseStandIn.NewKey("R").Substring(0, 10), course = DatabaseStandIn.NewKey("Kurs ");
            DatabaseStandIn.Insert(Conn, "aktivitetstyper", "kategori", "varchar2", "RES", "kode", "varchar2", reason, "beskrivelse_no", "varchar2", course, "beskrivelse_en", "varchar2", course, "privat", "varchar2", "N");
            // Two hours today on a work order, on my resource (the person of the log-on, objectid 1).
            string order = DatabaseStandIn.NewKey("AO ");
            int objectid = DatabaseStandIn.NewNumber();
            // The order's `objectid` is kept: the time sheet row for these hours is later found by
            // it.
            DatabaseStandIn.Insert(Conn, "t24jobb_historikk", "objectid", "int", objectid, "objid", "int", NewEquipment(DatabaseStandIn.NewKey("Pumpe ")), "navn", "varchar2", order, "systemstatus", "varchar2", "P", "plan_dato", "date", DateTime.Today);
            // Two hours on resource 1, from 08:00 to 10:00 today, with cost type "J", booked
            // against the order through `objectid`.
            DatabaseStandIn.Insert(Conn, "t219person_timer", "resid", "int", DatabaseStandIn.NewNumber(), "resourceid", "int", 1, "person_k", "varchar2", "DRAVORIA", "objectid", "int", objectid,
                "cost_type", "varchar2", "J", "startdate", "date", DateTime.Today.AddHours(8), "enddate", "date", DateTime.Today.AddHours(10), "timer", "int", 2);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, T("Min kalender", "My calendar"));
                // The registration window's controls are reached by name through the
                // `cStaticForm`: the reason, the person, the description and the OK button.
                start.Answering<SeldaNex.cObjectWindow, int>(w => true, window =>
                {
                    var form = (SeldaNex.cStaticForm)window.ObjectForm;
                    ((SeldaNex.cJTLookUpEdit)form.GetControl("FRAVARTYPE")).EditValue = reason;
                    ((SeldaNex.cJTLookUpEdit)form.GetControl("PERSON")).EditValue = "DRAVORIA";
                    ((DevExpress.XtraEditors.MemoEdit)form.GetControl("DESC")).EditValue = "Kurs i Bergen";
                    User.Press((SeldaNex.cJTButton)form.GetControl("OKBTN"));
                }, () => { User.Click(main, "ResourcePlan_RegMyResUse"); return 0; });
                // The stored absence is found by `cost_type` equal to the reason code, so that
                // column must carry the chosen reason.
                DataRow row = Rows("select resourceid, description from t219person_timer where cost_type = '" + reason + "'").Rows[0];
                // `resourceid` is compared as text so that the check does not depend on the
                // numeric type the provider returns.
                Assert.Equal("1", row["resourceid"].ToString());
                Assert.Equal("Kurs i Bergen", row["description"]);
                Assert.Empty(start.Prompts);
                // The home page's calendar of my resources lists the absence (by its reason) and the order's hours.
                var calendar = WindowParts.All<DevExpress.XtraScheduler.SchedulerControl>(User.Explorer(main)).Single();
                string[] shown = WindowParts.All<ListBox>(calendar).Single().Items.Cast<object>().Select(Convert.ToString).ToArray();
                Assert.Contains(shown, s => s.EndsWith(course));
                // The order's hours are recognised by their start time, 08:00 today, in the
                // general short "g" format.
                Assert.Contains(shown, s => s.StartsWith(DateTime.Today.AddHours(8).ToString("g")));

                // The time sheet, from the job plan's list of orders: my hours a day, each row named by its object.
                User.Module(main, T("Jobbplan", "Job plan"));
                User.Node(main, T("Arbeidsordre", "Work orders"));
                // The time sheet item acts on the order selected in the work-order list.
                User.Row(User.List(main), order);
                User.Click(main, "VisTimeliste");
                // `SingleOrDefault` gives null when no time sheet opened, which the next assertion
                // reports with the prompts.
                var sheet = Application.OpenForms.OfType<SeldaNex.cTimeListeForm>().SingleOrDefault();
                Assert.True(sheet != null, "no time sheet; prompts: " + string.Join(" | ", start.Prompts));
                // The sheet's only grid is bound to a `DataTable`, whose rows are searched by
                // `objectid` as text.
                var hours = (DataTable)WindowParts.All<DevExpress.XtraGrid.GridControl>(sheet).Single().DataSource;
                DataRow worked = hours.Rows.Cast<DataRow>().SingleOrDefault(r => r["objectid"].ToString() == objectid.ToString());
                // When the order's row is missing, the message dumps every row and the column
                // names, so the sheet's actual layout can be seen.
                Assert.True(worked != null, string.Join(" | ", hours.Rows.Cast<DataRow>().Select(r => string.Join(";", r.ItemArray))) + " / " + string.Join(",", hours.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                // The sheet is closed once its data has been read; the remaining checks use only
                // the `DataRow`.
                sheet.Close();
                Assert.Contains(order, worked["navn"].ToString());
                // The day's column is named by today's date as `ddMMyyyy` (day, month and
                // four-digit year without separators) and must hold the 2 hours booked.
                Assert.Equal(2.0, Convert.ToDouble(worked[DateTime.Today.ToString("ddMMyyyy")]));
                Assert.Empty(start.Prompts);
            }
        }

        [Fact]
        public void TheJobPlanOfAnAreaChosenInTheWorkOrderCalendarIsShownThere()
        {
            // A planned job (a job plan row, as the generation writes it) tomorrow on equipment of an area of its own.
            int job = DatabaseStandIn.NewNumber(), equipment = NewEquipment(DatabaseStandIn.NewKey("Vifte "));
            // The equipment's area key is what is ticked in the calendar's area list later.
            string area = Rows("select k1 from utstyr where objid = " + equipment).Rows[0][0].ToString(), heading = DatabaseStandIn.NewKey("SERVICE ");
            // `jobb_unik_id` is the job number negated. The job is due tomorrow and finishes the
            // day after, and the heading serves both as the job name and as the title.
            DatabaseStandIn.Insert(Conn, "t100jobbplan", "jobb_unik_id", "int", -job, "objectid", "int", job, "js_objectid", "int", job, "objid", "int", equipment, "k1", "varchar2", area,
                "forfdato", "date", DateTime.Today.AddDays(1), "ferdig_dato", "date", DateTime.Today.AddDays(2), "jobbnavn", "varchar2", heading, "overskrift", "varchar2", heading, "resourceid", "int", 0);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, T("Jobbplan", "Job plan"));
                User.Node(main, T("Arbeidsordre", "Work orders"));
                // The ribbon item opens a `cJTSchedulerForm`. `Single` with `!IsDisposed` skips
                // closed ones and throws if none, or more than one, is still open.
                User.Click(main, "ShowResources_ShowJobs");
                var window = Application.OpenForms.OfType<SeldaNex.cJTSchedulerForm>().Single(w => !w.IsDisposed);
                var calendar = WindowParts.All<SeldaNex.cJTScheduler>(window).Single();
                // The area ticked in its list, and the calendar updated.
                WindowParts.Field<DevExpress.XtraEditors.CheckedListBoxControl>(calendar, "chl_omr").Items.Cast<DevExpress.XtraEditors.Controls.CheckedListBoxItem>().Single(i => area.Equals(i.Value)).CheckState = CheckState.Checked;
                // The update button is found by its caption, the UPDCal text in the current
                // language.
                User.Press(WindowParts.All<DevExpress.XtraEditors.SimpleButton>(calendar).Single(b => b.Text == JTLib.cJTApplicationText.GetUserMessage("UPDCal")));
                // The entries are read before the window is closed; the assertions follow the
                // `Close`.
                string[] shown = WindowParts.All<ListBox>(WindowParts.All<DevExpress.XtraScheduler.SchedulerControl>(calendar).Single()).Single().Items.Cast<object>().Select(Convert.ToString).ToArray();
                window.Close();
                Assert.Empty(start.Prompts);
                // Exactly one entry is shown: the start, " - ", the end (both in the general short
                // "g" format), two spaces, then the heading.
                Assert.Equal(new[] { DateTime.Today.AddDays(1).ToString("g") + " - " + DateTime.Today.AddDays(2).ToString("g") + "  " + heading }, shown);
            }
        }

        [Fact]
        public void AJobOfAPlanWithoutADueDateDeletedInTheWorkOrderCalendarGoesBackToThePlan()
        {
            // A job made from a plan (js_objectid) with no due date of its own, on its job plan row tomorrow in an area of its own.
            int job = DatabaseStandIn.NewNumber(), plan = DatabaseStandIn.NewNumber(), equipment = NewEquipment(DatabaseStandIn.NewKey("Vifte "));
            string area = Rows("select k1 from utstyr where objid = " + equipment).Rows[0][0].ToString(), heading = DatabaseStandIn.NewKey("SERVICE ");
            // The job is linked to a plan through `js_objectid` and has no due date of its own.
            // Its `objectid` matches the plan row below, so both describe the same job.
            DatabaseStandIn.Insert(Conn, "t24jobb_historikk", "objectid", "int", job, "objid", "int", equipment, "navn", "varchar2", heading, "js_objectid", "int", plan,
                "systemstatus", "varchar2", "P", "status_k", "varchar2", "P", "plan_dato", "date", DateTime.Today.AddDays(1));
            DatabaseStandIn.Insert(Conn, "t100jobbplan", "jobb_unik_id", "int", -job, "objectid", "int", job, "js_objectid", "int", plan, "objid", "int", equipment, "k1", "varchar2", area,
                "forfdato", "date", DateTime.Today.AddDays(1), "ferdig_dato", "date", DateTime.Today.AddDays(2), "jobbnavn", "varchar2", heading, "overskrift", "varchar2", heading, "status_k", "varchar2", "P", "resourceid", "int", 0);
            // The `finally` block removes both rows whether the test passes or fails.
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, T("Jobbplan", "Job plan"));
                    User.Node(main, T("Arbeidsordre", "Work orders"));
                    User.Click(main, "ShowResources_ShowJobs");
                    var window = Application.OpenForms.OfType<SeldaNex.cJTSchedulerForm>().Single(w => !w.IsDisposed);
                    var calendar = WindowParts.All<SeldaNex.cJTScheduler>(window).Single();
                    WindowParts.Field<DevExpress.XtraEditors.CheckedListBoxControl>(calendar, "chl_omr").Items.Cast<DevExpress.XtraEditors.Controls.CheckedListBoxItem>().Single(i => area.Equals(i.Value)).CheckState = CheckState.Checked;
                    User.Press(WindowParts.All<DevExpress.XtraEditors.SimpleButton>(calendar).Single(b => b.Text == JTLib.cJTApplicationText.GetUserMessage("UPDCal")));
                    // The job's row right-clicked, and Delete chosen in its menu.
                    var scheduler = WindowParts.All<DevExpress.XtraScheduler.SchedulerControl>(calendar).Single();
                    var rows = WindowParts.All<ListBox>(scheduler).Single();
                    var at = rows.GetItemRectangle(0);
                    // The right-click is raised by calling the protected `OnMouseUp` through
                    // reflection, 5 pixels inside the first item's rectangle, so the entry's
                    // context menu opens.
                    typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(rows, new object[] { new MouseEventArgs(MouseButtons.Right, 1, at.X + 5, at.Y + 5, 0) });
                    // The menu just opened is read from a non-public static field of `Application`
                    // through reflection. It is then cast to `ToolStripDropDown`, which throws if
                    // the field holds something else.
                    var menu = (ToolStripDropDown)typeof(Application).GetField("keyboard_capture", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
                    // The delete entry is the menu item whose `Tag` is a `DXMenuItem` with its own
                    // `Tag` "Delete". `Single` throws if no such item, or more than one, exists.
                    menu.Items.Cast<ToolStripItem>().Single(i => i.Tag is DevExpress.Utils.Menu.DXMenuItem && "Delete".Equals(((DevExpress.Utils.Menu.DXMenuItem)i.Tag).Tag)).PerformClick();
                    Assert.Empty(start.Prompts);
                    // After the delete, the still-selected appointment must carry the custom field
                    // `JTStatus` "B".
                    Assert.Equal("B", scheduler.SelectedAppointments.Single().CustomFields["JTStatus"]);
                    window.Close();
                }
                // Checked after the program is closed: the work order row of the job no longer
                // exists.
                Assert.Empty(Rows("select objectid from t24jobb_historikk where objectid = " + job).Rows);
            }
            finally
            {
                // Both deletes run through `ReportAdminClicksTests.Root` as one statement string,
                // so no job plan or order rows are left behind for other tests.
                ReportAdminClicksTests.Root("delete from t100jobbplan where objectid = " + job + "; delete from t24jobb_historikk where objectid = " + job + ";");
            }
        }

        [Fact]
        public void TheOtherWorkOrderCalendarShowsAnAreasJobAndSendsItBackToThePlanWithoutADueDate()
        {
            // As above, in QuadaNix's calendar: the job of a plan with no due date, on its job plan row tomorrow in an area of its own.
            int job = DatabaseStandIn.NewNumber(), plan = DatabaseStandIn.NewNumber(), equipment = NewEquipment(DatabaseStandIn.NewKey("Vifte "));
            string area = Rows("select k1 from utstyr where objid = " + equipment).Rows[0][0].ToString(), heading = DatabaseStandIn.NewKey("SERVICE ");
            DatabaseStandIn.Insert(Conn, "t24jobb_historikk", "objectid", "int", job, "objid", "int", equipment, "navn", "varchar2", heading, "js_objectid", "int", plan,
                "systemstatus", "varchar2", "P", "status_k", "varchar2", "P", "plan_dato", "date", DateTime.Today.AddDays(1));
            DatabaseStandIn.Insert(Conn, "t100jobbplan", "jobb_unik_id", "int", -job, "objectid", "int", job, "js_objectid", "int", plan, "objid", "int", equipment, "k1", "varchar2", area,
                "forfdato", "date", DateTime.Today.AddDays(1), "ferdig_dato", "date", DateTime.Today.AddDays(2), "jobbnavn", "varchar2", heading, "overskrift", "varchar2", heading, "status_k", "varchar2", "P", "resourceid", "int", 0);
            try
            {
                // The `QuadaNix` calendar window is built directly, not reached through the
                // ribbon. The nested `using` blocks dispose the window before the program.
                using (var start = BehindLicence.Open("FENRIVIO"))
                using (var window = new QuadaNix.cJTSchedulerForm(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "ShowJobs", "ShowJobs"))
                {
                    // The window is shown before its controls are searched and pressed.
                    window.Show();
                    var calendar = WindowParts.All<QuadaNix.cJTScheduler>(window).Single();
                    WindowParts.Field<DevExpress.XtraEditors.CheckedListBoxControl>(calendar, "chl_omr").Items.Cast<DevExpress.XtraEditors.Controls.CheckedListBoxItem>().Single(i => area.Equals(i.Value)).CheckState = CheckState.Checked;
                    User.Press(WindowParts.All<DevExpress.XtraEditors.SimpleButton>(calendar).Single(b => b.Text == JTLib.cJTApplicationText.GetUserMessage("UPDCal")));
                    var scheduler = WindowParts.All<DevExpress.XtraScheduler.SchedulerControl>(calendar).Single();
                    var rows = WindowParts.All<ListBox>(scheduler).Single();
                    // Before the delete, the single entry must read start, " - ", end and the
                    // heading, just as in the calendar reached through the ribbon.
                    Assert.Equal(new[] { DateTime.Today.AddDays(1).ToString("g") + " - " + DateTime.Today.AddDays(2).ToString("g") + "  " + heading }, rows.Items.Cast<object>().Select(Convert.ToString).ToArray());
                    var at = rows.GetItemRectangle(0);
                    // The same reflection-based right-click and menu lookup as above.
                    typeof(Control).GetMethod("OnMouseUp", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(rows, new object[] { new MouseEventArgs(MouseButtons.Right, 1, at.X + 5, at.Y + 5, 0) });
                    var menu = (ToolStripDropDown)typeof(Application).GetField("keyboard_capture", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
                    menu.Items.Cast<ToolStripItem>().Single(i => i.Tag is DevExpress.Utils.Menu.DXMenuItem && "Delete".Equals(((DevExpress.Utils.Menu.DXMenuItem)i.Tag).Tag)).PerformClick();
                    Assert.Empty(start.Prompts);
                    // The still-selected appointment must carry `JTStatus` "B" after the delete.
                    Assert.Equal("B", scheduler.SelectedAppointments.Single().CustomFields["JTStatus"]);
                }
                // Once both windows are disposed, the work order row of the job must be gone.
                Assert.Empty(Rows("select objectid from t24jobb_historikk where objectid = " + job).Rows);
            }
            finally
            {
                // Cleanup of both tables, run whether the test passes or fails.
                ReportAdminClicksTests.Root("delete from t100jobbplan where objectid = " + job + "; delete from t24jobb_historikk where objectid = " + job + ";");
            }
        }

        /// <summary>
        /// The start mode PrintMyDay: the report of the work orders planned today whose executor
        /// (ansv_utf) is the user by the name that MyNameType gives (the person's name); one planned
        /// tomorrow stays out.
        /// </summary>
        [Fact]
        public void PrintMyDayReportsTheOrdersPlannedTodayForTheUser()
        {
            // The names are upper-cased before insertion, so they can be searched for as they are
            // in the report text.
            string today = DatabaseStandIn.NewKey("AO ").ToUpper(), tomorrow = DatabaseStandIn.NewKey("AO ").ToUpper();
            // One order planned today at 10:00 and one tomorrow, both with the same `ansv_utf`;
            // only the first belongs in the report.
            foreach (var order in new[] { Tuple.Create(today, DateTime.Today.AddHours(10)), Tuple.Create(tomorrow, DateTime.Today.AddDays(1)) })
                DatabaseStandIn.Insert(Conn, "t24jobb_historikk", "objectid", "int", DatabaseStandIn.NewNumber(), "navn", "varchar2", order.Item1, "systemstatus", "varchar2", "P",
                    "plan_dato", "date", order.Item2, "ansv_utf", "varchar2", "Databasens eier");
            string document = null;
            // The reader stores the preview's text in `document` when a preview form is handled
            // during the start.
            Func<Form, bool> reader = BehindLicence.PreviewReader(text => document = text);
            // The report is produced while the program opens in this start mode, so the `using`
            // body only checks that no prompts were collected before disposing.
            using (var start = BehindLicence.Open(reader, "PrintMyDay"))
                Assert.Empty(start.Prompts);
            // A null `document` means no preview reached the reader.
            Assert.True(document != null, "no preview");
            Assert.Contains(today, document);
            Assert.DoesNotContain(tomorrow, document);
        }

        [Fact]
        public void ConditionsReadingsAreChangedInTheirWindow()
        {
            string name = DatabaseStandIn.NewKey("Temperatur ");
            int equipment = NewEquipment(name);
            string type = DatabaseStandIn.NewKey("M");
            // The measurement type, with value type "N", is what the parameter below refers to.
            DatabaseStandIn.Insert(Conn, "t157maletype", "maletype", "varchar2", type, "verditype", "varchar2", "N", "beskrivelse_no", "varchar2", name);
            int parameter = DatabaseStandIn.NewNumber(), condition = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(Conn, "t159tilstandsparam", "paramnr", "int", parameter, "maletype", "varchar2", type, "navn", "varchar2", name);
            // The condition ties this equipment to the parameter; its two readings follow.
            DatabaseStandIn.Insert(Conn, "t160tilstander", "objectid", "int", condition, "uts_objectid", "int", equipment, "paramnr", "int", parameter, "beskrivelse", "varchar2", name);
            // Readings 1 and 2 on successive days, with values 21 and 22 (20 plus the reading
            // number).
            for (int i = 1; i <= 2; i++)
                DatabaseStandIn.Insert(Conn, "t161tilstander_verdi", "tilst_objectid", "int", condition, "verdinr", "int", i, "avlest_dato", "date", new DateTime(2026, 11, i), "verdi", "double", 20.0 + i);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, T("Tilstand", "Conditions"));
                User.Node(main, T("Tilstander", "Conditions"));
                User.Row(User.List(main), name);
                User.Click(main, "Get");
                // The opened window is the last `cObjectWindow` not yet disposed; null is reported
                // together with the prompts.
                var window = Application.OpenForms.OfType<SeldaNex.cObjectWindow>().LastOrDefault(w => !w.IsDisposed);
                Assert.True(window != null, "no window; prompts: " + string.Join(" | ", start.Prompts));
                Assert.IsType<SeldaNex.cConditionForm>(window.ObjectForm);
                // Its readings' grid: the second reading's value typed over, and the window saved.
                var grid = WindowParts.All<DevExpress.XtraGrid.GridControl>(window).Single(g => g.Name == "AVLESNINGER");
                var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                Assert.Equal(2, view.RowCount);
                // The row handle is found through `verdinr`, not assumed, since the grid's sorting
                // may differ from the insertion order.
                int second = Enumerable.Range(0, view.RowCount).Single(r => Convert.ToInt32(view.GetDataRow(r)["verdinr"]) == 2);
                // The row is focused before its cell is changed, and the `verdi` of reading 2 is
                // set from 22 to 25.5.
                view.FocusedRowHandle = second;
                view.SetRowCellValue(second, "verdi", 25.5);
                User.Click(window, "Save");
                Assert.Empty(start.Prompts);
                window.Close();
            }
            // Read after the program is closed: reading 2 is stored as 25.5.
            Assert.Equal(25.5, Convert.ToDouble(Rows("select verdi from t161tilstander_verdi where tilst_objectid = " + condition + " and verdinr = 2").Rows[0][0]));
        }

        [Fact]
        public void AMeasurementChartOpenedFromItsListRowShowsTheReadings()
        {
            string name = DatabaseStandIn.NewKey("Vannstand ");
            int condition = DatabaseStandIn.NewNumber(), chart = DatabaseStandIn.NewNumber();
            // The condition gets equipment of its own, and the chart is later found in the list by
            // the same `name`.
            DatabaseStandIn.Insert(Conn, "t160tilstander", "objectid", "int", condition, "uts_objectid", "int", NewEquipment(name), "beskrivelse", "varchar2", name);
            for (int i = 1; i <= 2; i++)
                DatabaseStandIn.Insert(Conn, "t161tilstander_verdi", "tilst_objectid", "int", condition, "verdinr", "int", i, "avlest_dato", "date", new DateTime(2026, 10, i), "verdi", "double", 1.5 * i);
            DatabaseStandIn.Insert(Conn, "t256kurve_maler", "objectid", "int", chart, "type", "varchar2", "VANN", "kurvenavn", "varchar2", name);
            // The chart point links the chart to the condition as series 1 on axis "Y".
            DatabaseStandIn.Insert(Conn, "t257malepkt_i_kurve", "objectid", "int", DatabaseStandIn.NewNumber(), "kurve_objectid", "int", chart, "tilst_objectid", "int", condition, "serienr", "int", 1, "akse", "varchar2", "Y");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, T("Tilstand", "Conditions"));
                User.Node(main, T("Kurver", "Charts"));
                User.Row(User.List(main), name);
                User.Click(main, "Get");
                var window = User.Window();
                // `Assert.IsType` both checks the window's form type and returns the form cast to
                // it, so its chart can be searched.
                var form = Assert.IsType<SeldaNex.cMaleDChartForm>(window.ObjectForm);
                Assert.Empty(start.Prompts);
                // The chart's series named "primary" must hold the two readings in the order they
                // were read.
                var series = WindowParts.All<JTCharts.cJTMaledataChart>(form).Single().Series.Cast<DevExpress.XtraCharts.Series>().Single(s => s.Name == "primary");
                Assert.Equal(new[] { 1.5, 3.0 }, series.Points.Cast<DevExpress.XtraCharts.SeriesPoint>().Select(p => p.Values[0]).ToArray());
                window.Close();
            }
        }

        // A field of a checklist's own layout (its category's variant of KVSKJ), as the checklist's owner lays it out.
        static void ChecklistLayout(string variant, string field, string type, string page, int order)
        {
            // One layout row per field of the checklist's variant. Each field sits 30 pixels below
            // the previous one: for example, `order` 2 gives `ypos` 70, with the label at x 10 and
            // the field at x 120, 300 wide.
            DatabaseStandIn.Insert(Conn, "objektledetekster", "kategori", "varchar2", "KVSKJ", "nivaa", "int", 1, "variant", "varchar2", variant, "feltnavn", "varchar2", field,
                "skjermopplosning", "varchar2", "DEFAULT", "brukerid", "varchar2", "DRAVORIA", "felttype", "varchar2", type, "tabellnavn", "varchar2", "kvittskjema",
                "tabpage", "varchar2", page, "ledetekst_no", "varchar2", field, "ledetekst_en", "varchar2", field, "xpos", "int", 120, "ypos", "int", 10 + 30 * order,
                "bredde", "int", 300, "hoyde", "int", 20, "xpos_l", "int", 10, "ypos_l", "int", 10 + 30 * order, "bredde_l", "int", 100, "hoyde_l", "int", 20,
                "vis", "varchar2", "J", "visformreport", "varchar2", "B", "obligatorisk", "varchar2", "N", "oppdaterbart", "varchar2", "J", "sortering", "int", order, "isytype", "varchar2", "ISYJT");
        }

        [Fact]
        public void ANewChecklistIsChosenAmongTheReportFormsAndSavesTheValuesOfItsPoints()
        {
            // A report form (t265kvittskjemaer, skjematype REP) of two text points, and its layout.
            string category = DatabaseStandIn.NewKey("KS").Substring(0, 10);
            string equipment = DatabaseStandIn.NewKey("Rom ");
            NewEquipment(equipment);
            // The form is of type "REP" and appears among the report forms offered by the chooser.
            DatabaseStandIn.Insert(Conn, "t265kvittskjemaer", "kategori", "varchar2", category, "ledetekst_no", "varchar2", "Sjekkliste " + category, "ledetekst_en", "varchar2", "Checklist " + category,
                "skjematype", "varchar2", "REP", "opprett_feil", "varchar2", "N");
            // The "MAIN" row has no page of its own; the points' fields below are laid out on page
            // "MAIN".
            ChecklistLayout(category, "MAIN", "MAIN", null, 0);
            for (int i = 1; i <= 2; i++)
            {
                // Each point gets index `i` and, on the layout, a "TEKST" field named category
                // plus `i`, placed in row `i`.
                DatabaseStandIn.Insert(Conn, "t263kvittpunkter", "kategori", "varchar2", category, "indeks", "int", i, "kvittype", "varchar2", "Tekst",
                    "ledetekst_no", "varchar2", "Punkt " + i, "ledetekst_en", "varchar2", "Point " + i);
                ChecklistLayout(category, category + i, "TEKST", "MAIN", i);
            }
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                FindEquipment(main, equipment);
                string[] offered = null;
                // The chooser's hyperlinks carry the offered categories in their `Tag`. All of
                // them are recorded, then this test's category is clicked through its link's
                // `MaskBox`.
                start.Answering<SeldaNex.cJTGetSkjemaType, int>(w => offered == null, chooser =>
                {
                    var links = WindowParts.All<DevExpress.XtraEditors.HyperLinkEdit>(chooser).ToList();
                    offered = links.Select(l => Convert.ToString(l.Tag)).ToArray();
                    User.Press(links.Single(l => category.Equals(l.Tag)).MaskBox);
                }, () => { User.Menu(User.List(main), "NyttKvittSkjema"); return 0; });
                // The new category must be among those offered.
                Assert.Contains(category, offered);
                var window = User.Window();
                // The chosen form's window: a field for each of its points.
                Assert.IsType<SeldaNex.cJTKvittSkjemaForm>(window.ObjectForm);
                // Exactly the two point fields, in order, must exist among the window's edits
                // whose names start with the category.
                Assert.Equal(new[] { category + 1, category + 2 }, WindowParts.All<DevExpress.XtraEditors.BaseEdit>(window).Select(c => c.Name).Where(n => n.StartsWith(category)).ToArray());
                Assert.Empty(start.Prompts);
                // Its points typed and the window saved from its toolbar: the checklist and a value row per point.
                User.Type(window, category + 1, "Tett");
                User.Type(window, category + 2, "Ren");
                // The window is saved from its toolbar, which must leave no prompts.
                User.Tool(window, "Save");
                Assert.Empty(start.Prompts);
                window.Close();
                // The values are joined to their checklist through `skjemaid` and limited to this
                // category. Sorted by point index, they give "1 TETT" and "2 REN".
                DataTable values = Rows("select v.indeks, v.verdi from t262kvittskjema_verdi v, t264kvittskjema k where v.skjemaid = k.skjemaid and k.kategori = '" + category + "' order by v.indeks");
                // (A field of layout type TEKST takes its text in capitals: cDetPanel's rule.)
                Assert.Equal(new[] { "1 TETT", "2 REN" }, values.Rows.Cast<DataRow>().Select(r => r["indeks"] + " " + r["verdi"]).ToArray());
            }
        }
    }
}


