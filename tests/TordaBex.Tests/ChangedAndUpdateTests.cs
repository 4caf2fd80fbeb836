/*
 * Tests that an object window asks "Vil du lagre endringene?" on close only after the user typed
 * in it, and that a work order's new-work-order button saves a new job. Conn starts the
 * DatabaseStandIn database and opens a cDBConn; each test uses it to seed rows before the program
 * opens and to read the saved values back afterwards. The first test reaches equipment through the
 * main window's Søk, while the second starts the program straight into JTExecuteWO with an
 * objectid argument.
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
    /// An object window counts itself changed only when the user changed it (the
    /// stand-in's editors write no value back while the binding shows the data).
    /// </summary>
    public class ChangedAndUpdateTests
    {
        /// <summary>
        /// Calls EnsureStarted before reading the connection settings, so a fresh connection always
        /// points at a running database.
        /// </summary>
        static cDBConn Conn()
        {
            DatabaseStandIn.EnsureStarted();
            return new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
        }


        /// <summary>
        /// Equipment found in Søk and opened from the list: "Skriv ut" prints at once (the report
        /// wizard, then the preview of its data), and the window closes without "Vil du lagre
        /// endringene?"; with a name typed it asks, and after Lagre it closes without asking.
        /// </summary>
        [Fact]
        public void AnUnchangedEquipmentWindowPrintsAndClosesAtOnceAChangedOneAsks()
        {
            cDBConn conn = Conn();
            string name = DatabaseStandIn.NewKey("Pumpe");
            int objid = DatabaseStandIn.NewNumber();
            // The name comes from NewKey, so the Søk search below finds only this equipment's row.
            DatabaseStandIn.Insert(conn, "utstyr", "objid", "int", objid, "nivaa", "int", 1, "kategori", "varchar2", "U", "utstyr_k", "varchar2", DatabaseStandIn.NewKey("E"), "navn", "varchar2", name,
                "k1", "varchar2", DatabaseStandIn.NewKey("K"), "k2", "varchar2", ".", "k3", "varchar2", ".", "timestamp", "int", 1);
            string document = null;
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                // Each call searches Søk for the given text and opens the matching list row as an
                // object window; the test reopens the equipment three times with it.
                Func<string, SeldaNex.cObjectWindow> open = shown =>
                {
                    User.Module(main, "Søk");
                    var search = WindowParts.All<SeldaNex.cSearch>(User.Navigator(main)).First();
                    WindowParts.Field<Control>(search, "txb_search1").Text = shown;
                    User.Press(WindowParts.Field<SeldaNex.cJTButton>(search, "btn_search"));
                    User.Row(User.List(main), shown, true);
                    return User.Window();
                };
                var window = open(name);
                // Set before Print so the wizard's preview text is caught in document, and reset
                // right after so later dialogs are not read as previews.
                start.Answer = BehindLicence.PreviewReader(text => document = text);
                start.Answering<SeldaNex.cJTReportWizard, int>(w => true, wizard =>
                {
                    var steps = WindowParts.Field<DevExpress.XtraWizard.WizardControl>(wizard, "wizardControl1");
                    // Clicks the wizard's next button at most six times, stopping early once the
                    // wizard is disposed or has a DialogResult.
                    for (int i = 0; i < 6 && !wizard.IsDisposed && wizard.DialogResult == DialogResult.None; i++)
                        WindowParts.Field<Button>(steps, "next").PerformClick();
                }, () => { User.Tool(window, "Print"); return 0; });
                start.Answer = null;
                // If the reader saw nothing, a preview may still be open: the last open form
                // holding exactly one TextBox is taken as the preview, read and closed.
                Form preview = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Controls.Count == 1 && f.Controls[0] is TextBox);
                if (document == null && preview != null)
                {
                    document = preview.Controls[0].Text;
                    preview.Close();
                }
                Assert.True(document != null, "no preview: " + string.Join(" | ", start.Prompts));
                // Compared in upper case, so the check passes however the report cases the name.
                Assert.Contains(name.ToUpper(), document.ToUpper());
                window.Close();
                Assert.True(window.IsDisposed && start.Prompts.Count == 0, string.Join(" | ", start.Prompts));

                // Typed and saved, it closes without asking; typed again, it asks.
                window = open(name);
                User.Type(window, "navn", name + " B");
                User.Tool(window, "Save");
                window.Close();
                Assert.True(window.IsDisposed && start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                var dt = new DataTable();
                // GetDataTable returns "OK" on success, so a failed query fails here rather than
                // at the row read below.
                Assert.Equal("OK", conn.GetDataTable(ref dt, "select navn from utstyr where objid = " + objid));
                // The saved name is expected in upper case, for example "Pumpe…" typed with " B"
                // is read back as "PUMPE… B".
                Assert.Equal((name + " B").ToUpper(), dt.Rows[0][0]);
                // Searched by the upper-case name because that is the form the row now holds.
                window = open((name + " B").ToUpper());
                User.Type(window, "navn", name + " C");
                window.Close();
                // Exactly one prompt is expected, the message box showing the ASKSAVE text, raised
                // by closing after the " C" edit.
                Assert.Single(start.Prompts, p => p.StartsWith("MessageBoxForm") && p.EndsWith(": " + JTLib.cJTApplicationText.GetUserMessage("ASKSAVE")));
            }
        }

        /// <summary>
        /// JTExecuteWO (objectid): the order saved, the user clicks through its fields; its
        /// "Lag arbeidsordre" opens a new work order (its layout: J/STDA), which is saved on the
        /// order's equipment.
        /// </summary>
        [Fact]
        public void ExecuteWOMakesANewJobFromTheSavedWorkOrder()
        {
            cDBConn conn = Conn();
            int equipment = DatabaseStandIn.NewNumber(), job = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(conn, "utstyr", "objid", "int", equipment, "nivaa", "int", 1, "kategori", "varchar2", "U", "utstyr_k", "varchar2", DatabaseStandIn.NewKey("E"), "navn", "varchar2", "Pumpe",
                "k1", "varchar2", DatabaseStandIn.NewKey("K"), "k2", "varchar2", ".", "k3", "varchar2", ".", "timestamp", "int", 1);
            DatabaseStandIn.Insert(conn, "t24jobb_historikk", "objectid", "int", job, "objid", "int", equipment, "kategori", "varchar2", "J", "navn", "varchar2", "Skift pakning",
                "status_k", "varchar2", "A", "systemstatus", "varchar2", "P", "plan_dato", "date", DateTime.Today);
            string name = DatabaseStandIn.NewKey("Ny jobb ");
            // Opens with objectid set to the seeded job, so start.Form is that job's object window
            // and not the main window.
            using (var start = BehindLicence.Open("JTExecuteWO", "objectid=" + job))
            {
                var window = (SeldaNex.cObjectWindow)start.Form;
                window.Show();
                User.Tool(window, "Save");
                // Focuses each text editor's mask box in turn, pumping messages after each, so the
                // editors' focus handling runs on the saved window before the button is pressed.
                foreach (var field in WindowParts.All<DevExpress.XtraEditors.TextEdit>(window))
                {
                    field.MaskBox.Focus();
                    Application.DoEvents();
                }
                User.Tool(window, "New_WorkOrderFromExec");
                Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                var created = User.Window();
                Assert.NotSame(window, created);
                User.Type(created, "navn", name);
                User.Tool(created, "Save");
                var dt = new DataTable();
                // Excludes the seeded job's objectid, so only the newly made work order can match
                // the name.
                Assert.Equal("OK", conn.GetDataTable(ref dt, "select objid from t24jobb_historikk where upper(navn) = '" + name.ToUpper() + "' and objectid <> " + job));
                // Assert.Single requires exactly one new job, and its objid must equal the seeded
                // equipment's.
                Assert.Equal(equipment.ToString(), Assert.Single(dt.Rows.Cast<DataRow>())[0].ToString());
                created.Dispose();
            }
        }
    }
}
