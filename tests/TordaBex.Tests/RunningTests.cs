/*
 * Runs the program through its windows the way a user would, to check that it keeps working in
 * normal use. Each test seeds its rows with Root, opens a main window with BehindLicence.Open, and
 * clicks through modules, nodes, rows and ribbon commands using User and WindowParts. It deletes
 * its rows in a finally block, so cleanup runs even when an assertion fails. Dialogs are handled
 * with start.Answering, which is given a form filter, a handler for the matching form, and the
 * action that raises it. Prompts that were shown collect in start.Prompts, which the tests either
 * put in failure messages or assert to be empty.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The program keeps running in normal use: an executed work order is printed, the
    /// map window closes to an enabled main window, a saved search is listed and run, and the
    /// report wizard saves a report.
    /// </summary>
    public class RunningTests
    {
        /// <summary>
        /// Forwards SQL to ReportAdminClicksTests.Root, so setup and cleanup here run statements
        /// the same way that class does.
        /// </summary>
        static void Root(string sql) => ReportAdminClicksTests.Root(sql);

        /// <summary>
        /// Jobbplan, an executed work order, "Skriv ut arbeidsordre": its report (the HISTORY
        /// layout) shows in the preview, instead of the layout's search going round for good.
        /// </summary>
        [Fact]
        public void AnExecutedWorkOrderIsPrinted()
        {
            string name = DatabaseStandIn.NewKey("AO ");
            int objid = DatabaseStandIn.NewNumber();
            // Seeds one equipment row and one history row, linked by objid, whose planned and
            // executed dates are both now; the name is stored as both utstyr_k and navn, so
            // User.Row can find it in the list.
            Root("insert into utstyr (objid, nivaa, kategori, utstyr_k, navn) values (" + objid + ", 1, 'U', '" + name + "', '" + name + "');" +
                "insert into t24jobb_historikk (objectid, objid, navn, plan_dato, utfort_dato, status_k, systemstatus) values (" + DatabaseStandIn.NewNumber() + ", " + objid + ", '" + name + "', sysdate, sysdate, 'U', 'L');");
            try
            {
                string report = null;
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Jobbplan");
                    User.Node(main, "Arbeidsordre");
                    User.Row(User.List(main), name);
                    // A report preview is recognised as any open form whose only control is a
                    // TextBox; the report text is read from that box.
                    Func<Form[]> previews = () => Application.OpenForms.Cast<Form>().Where(f => f.Controls.Count == 1 && f.Controls[0] is TextBox).ToArray();
                    // The snapshot taken before printing lets Except pick out only the preview
                    // this print opens, not one left open earlier.
                    Form[] before = previews();
                    start.Answering<QuadaNix.cJTReportWizard, int>(w => true, wizard =>
                    {
                        var steps = WindowParts.Field<DevExpress.XtraWizard.WizardControl>(wizard, "wizardControl1");
                        // Clicks Next until the wizard is disposed or has a DialogResult; the cap
                        // of six keeps the loop from spinning if the wizard never finishes.
                        for (int i = 0; i < 6 && !wizard.IsDisposed && wizard.DialogResult == DialogResult.None; i++)
                            WindowParts.Field<Button>(steps, "next").PerformClick();
                    }, () => { User.Click(main, "Print_SelectedWorkOrder"); return 0; });
                    Form preview = previews().Except(before).FirstOrDefault();
                    // The prompts are added to the failure message so it shows what appeared
                    // instead of a preview.
                    Assert.True(preview != null, "no report; prompts: " + string.Join(" | ", start.Prompts));
                    report = preview.Controls[0].Text;
                    preview.Close();
                }
                // The name is compared upper-cased; for example, a name "ao 7" is expected as
                // "Navn:\tAO 7".
                Assert.Contains("Navn:\t" + name.ToUpper(), report);
            }
            finally
            {
                // Both rows are removed by the same objid used to insert them.
                Root("delete from t24jobb_historikk where objid = " + objid + "; delete from utstyr where objid = " + objid + ";");
            }
        }

        /// <summary>
        /// Equipment found in Søk, the ribbon's "Knytt til kartobjekt": its map window, closed,
        /// leaves the main window enabled (the map dialog ends).
        /// </summary>
        [Fact]
        public void TheMainWindowIsEnabledAfterTheMapWindowIsClosed()
        {
            string name = DatabaseStandIn.NewKey("Pumpe ");
            int objid = DatabaseStandIn.NewNumber();
            Root("insert into utstyr (objid, nivaa, kategori, utstyr_k, navn, k1, k2, k3) values (" + objid + ", 1, 'U', '" + name + "', '" + name + "', '" + DatabaseStandIn.NewKey("K") + "', '.', '.');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    main.Show();
                    User.Module(main, "Søk");
                    var search = WindowParts.All<SeldaNex.cSearch>(User.Navigator(main)).First();
                    // The search text is set directly on the txb_search1 field; the search button
                    // is then pressed to run it.
                    WindowParts.Field<Control>(search, "txb_search1").Text = name;
                    User.Press(WindowParts.Field<SeldaNex.cJTButton>(search, "btn_search"));
                    User.Row(User.List(main), name);
                    bool closed = false;
                    // The filter !closed answers only the first map window; the handler records
                    // that it appeared and then closes it.
                    start.Answering<SeldaNex.cJTMapBrowser, int>(f => !closed, f => { closed = true; f.Close(); }, () => { User.Click(main, "Map_ConnectToMapObject"); return 0; });
                    Assert.True(closed, "no map window: " + string.Join(" | ", start.Prompts));
                    // Processes pending messages so the effects of closing the dialog reach the
                    // main window before the check.
                    Application.DoEvents();
                    var xplat = typeof(Application).Assembly.GetType("System.Windows.Forms.XplatUI");
                    // Reads the window system's enabled state for the main window's handle through
                    // Mono's internal XplatUI.IsEnabled, rather than Form.Enabled.
                    Assert.True((bool)xplat.GetMethod("IsEnabled", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).Invoke(null, new object[] { main.Handle }));
                }
            }
            finally
            {
                Root("delete from utstyr where objid = " + objid + ";");
            }
        }

        /// <summary>
        /// Lagrede søk lists the user's saved search, and its row runs it: the explorer lists what it finds.
        /// </summary>
        [Fact]
        public void ASavedSearchIsListedAndRun()
        {
            string name = DatabaseStandIn.NewKey("Pumpe ");
            // The index is the new number plus 100000; for example, 42 gives 100042.
            int objid = DatabaseStandIn.NewNumber(), index = 100000 + DatabaseStandIn.NewNumber();
            // The saved search belongs to user DRAVORIA, and its sql_tekst selects only the seeded
            // equipment by objid, so running it should list that row.
            Root("insert into utstyr (objid, nivaa, kategori, utstyr_k, navn, k1, k2, k3) values (" + objid + ", 1, 'U', '" + name + "', '" + name + "', '" + DatabaseStandIn.NewKey("K") + "', '.', '.');" +
                "insert into brukersporringer (brukerid, indeks, kategori, apptype, objvariant, navn, navn_no, navn_en, objtabell, sql_tekst) values ('DRAVORIA', " + index + ", 'U', 'FENRIVIO', 'SEARCH', 'Søk " + name + "', 'Søk " + name + "', 'Search " + name + "', 'utstyr', 'select * from utstyr where objid = " + objid + "');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    var saved = WindowParts.All<SeldaNex.cJTListGrid>(User.Module(main, "Lagrede søk").ControlContainer).First();
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)saved.MainView;
                    // Collects the text of every visible cell in every row, so the entry's name
                    // matches whichever visible column shows it.
                    Assert.Contains("Søk " + name, Enumerable.Range(0, view.RowCount).SelectMany(r => view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Where(c => c.Visible).Select(c => Convert.ToString(view.GetRowCellValue(r, c)))));
                    // Clicking the entry's navn link runs the saved search; the next line then
                    // expects the seeded equipment in the explorer's list.
                    User.Link(saved, "Søk " + name, "navn");
                    User.Row(User.List(main), name);
                    // An empty join means no message box or other prompt appeared while the search
                    // was listed and run.
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
            }
            finally
            {
                Root("delete from brukersporringer where indeks = " + index + "; delete from utstyr where objid = " + objid + ";");
            }
        }

        /// <summary>
        /// The report wizard (JTReports_Wizard): Anleggsoversikt chosen, Next, "Lagre rapport"
        /// saves the report with its criteria under the name the user gives.
        /// </summary>
        [Fact]
        public void TheReportWizardSavesAReport()
        {
            string name = DatabaseStandIn.NewKey("Rapport ");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    start.Answering<SeldaNex.cJTSpecialReportWizard, object>(f => true, f =>
                    {
                        var tree = WindowParts.Field<SeldaNex.cJTTreeView>(f, "cTree");
                        tree.Nodes[0].Expand();
                        // Single throws unless exactly one child node of the first root is named
                        // Anleggsoversikt.
                        tree.SelectedNode = tree.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Anleggsoversikt");
                        var steps = WindowParts.Field<DevExpress.XtraWizard.WizardControl>(f, "wizardControl1");
                        // Clicks Next at most three times, stopping as soon as wizardPage2 is the
                        // selected page.
                        for (int i = 0; i < 3 && steps.SelectedPage != WindowParts.Field<Control>(f, "wizardPage2"); i++)
                            WindowParts.Field<Button>(steps, "next").PerformClick();
                        // The nested Answering handles the name box that button_save opens: it
                        // types the name and presses OK.
                        start.Answering<SeldaNex.cJTInputBox, int>(b => true, box =>
                        {
                            box.InputValue = name;
                            User.Press(WindowParts.Field<Control>(box, "btn_ok"));
                        }, () => { User.Press(WindowParts.Field<Control>(f, "button_save")); return 0; });
                        // Closes the wizard after saving so the outer Answering can return.
                        f.Close();
                    }, () => { User.Click(main, "JTReports_Wizard"); return 0; });
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                    var saved = new DataTable();
                    // GetDataTable reports success with the string "OK" and fills saved through
                    // the program's active connection.
                    Assert.Equal("OK", JTDBConn.cActiveConn.ActiveConn.GetDataTable(ref saved, "select objvariant from brukersporringer where navn = '" + name + "'"));
                    // Single requires exactly one saved row with this name; its objvariant must be
                    // RAP_ANLLIST.
                    Assert.Equal("RAP_ANLLIST", saved.Rows.Cast<DataRow>().Single()[0]);
                }
            }
            finally
            {
                // Cleanup matches by the generated name, because the saved row's index is assigned
                // by the program.
                Root("delete from brukersporringer where navn = '" + name + "';");
            }
        }
    }
}
