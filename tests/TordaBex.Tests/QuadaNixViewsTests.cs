/*
 * Tests windows from QuadaNix, RentalModule and InitiativeModule one at a time. They cover page
 * skipping in the wizard, the new-turnover dialog, the contract view, periodic-task saving, the
 * contract grid buttons, the request-form report, detail-grid toolbar events, and the transaction
 * state after a refused qualification save. Buttons are clicked through Click, which calls the
 * protected OnClick by reflection so that unshown forms still raise Click. The last two tests run
 * inside BehindLicence.Open, and the last one deletes its rows with ReportAdminClicksTests.Root.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LanmeVia.Controls;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>The QuadaNix windows brought into the build by H042b: wizard page skipping, the new turnover dialog.</summary>
    public class QuadaNixViewsTests
    {
        /// <summary>
        /// Looks for the first Button with the given text among the control's direct children, then
        /// inside its direct Panels (one level only). First throws if there is none. OnClick is
        /// invoked directly, so Click is raised even on a form that was never shown.
        /// </summary>
        private static void Click(Control wizard, string text)
        {
            Button button = wizard.Controls.OfType<Button>().Concat(wizard.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>())).First(b => b.Text == text);
            typeof(Button).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(button, new object[] { EventArgs.Empty });
        }

        /// <summary>The work-order wizards skip a page by raising NewIndex in BeforeSwitchPages.</summary>
        [Fact]
        public void BeforeSwitchPagesCanSkipAPage()
        {
            Wizard wizard = new Wizard();
            wizard.Pages.AddRange(new[] { new WizardPage(), new WizardPage(), new WizardPage(), new WizardPage() });
            wizard.SelectedIndex = 0;
            int afterNew = -1;
            // Only a forward move from page 0 is raised by one, so Next changes the target 1 to 2.
            // AfterSwitchPages records the index actually taken.
            wizard.BeforeSwitchPages += (s, e) => { if (e.OldIndex == 0 && e.NewIndex > e.OldIndex) e.NewIndex += 1; };
            wizard.AfterSwitchPages += (s, e) => afterNew = e.NewIndex;

            Click(wizard, "Next >");

            Assert.Equal(2, wizard.SelectedIndex);
            Assert.Equal(2, afterNew);
        }

        /// <summary>A skip past the last page is not taken.</summary>
        [Fact]
        public void BeforeSwitchPagesSkippingPastTheEndStays()
        {
            Wizard wizard = new Wizard();
            wizard.Pages.AddRange(new[] { new WizardPage(), new WizardPage(), new WizardPage() });
            wizard.SelectedIndex = 1;
            // From index 1 the target becomes 2 + 5 = 7, past the last index 2, so no switch is
            // made.
            wizard.BeforeSwitchPages += (s, e) => e.NewIndex += 5;

            Click(wizard, "Next >");

            Assert.Equal(1, wizard.SelectedIndex);
        }

        /// <summary>The new turnover dialog offers the periods of the contract's frequency type (quarters for M3) and needs one chosen.</summary>
        [Fact]
        public void NewTurnoverOffersThePeriodsOfTheFrequencyType()
        {
            using (var quarterly = new RentalModule.View.NewTurnover("M3"))
            using (var monthly = new RentalModule.View.NewTurnover("M1"))
            {
                // M3 gives four periods in the lookup, and M1 gives twelve.
                var periods = (IList)quarterly.Controls.OfType<LookUpEdit>().Single().Properties.DataSource;
                Assert.Equal(4, periods.Count);
                Assert.Equal(12, ((IList)monthly.Controls.OfType<LookUpEdit>().Single().Properties.DataSource).Count);
                Assert.Equal(DateTime.Now.Year, quarterly.Year);
                // Year starts at the current year, and Period starts at 0.
                Assert.Equal(0, quarterly.Period);

                Click(quarterly, "OK");
                // With Period still 0, OK leaves DialogResult at None, so the dialog does not
                // close.
                Assert.Equal(DialogResult.None, quarterly.DialogResult);
            }
        }
            /// <summary>The contract lists open an empty contract for "new" and the chosen one otherwise.</summary>
        [Fact]
        public void RentalContractViewShowsTheContractOrANewOne()
        {
            // The view keeps the very contract it was given and titles itself with its LeaseIdent.
            // A null contract gets a new, non-null one titled "Ny kontrakt".
            var contract = new RentalModule.Model.Contracts.RentalContract { LeaseIdent = "K-17" };
            using (var view = new RentalModule.View.RentalContractView(contract))
            using (var empty = new RentalModule.View.RentalContractView(null))
            {
                Assert.Same(contract, view.Contract);
                Assert.Equal("Kontrakt K-17", view.Text);
                Assert.NotNull(empty.Contract);
                Assert.Equal("Ny kontrakt", empty.Text);
            }
        }

        /// <summary>Saving a periodic task whose objects and task are unchanged writes nothing.</summary>
        [Fact]
        public void PeriodicTasksViewSavesNothingWithoutChanges()
        {
            var view = new QuadaNix.PeriodicTask.View.PeriodicTasksView();
            Assert.False(view.ChangesHasBeenDone);
            // Nothing was changed, and Save still returns "OK".
            Assert.Equal("OK", view.Save("42", false));
        }
            /// <summary>New sub contracts and invoices need a saved main contract.</summary>
        [Fact]
        public void ContractGridButtonsNeedASavedMainContract()
        {
            using (var grid = new InitiativeModule.NavigatorItems.ContractGridUserControl())
            {
                var bar = grid.Controls.OfType<DevExpress.XtraBars.BarDockControl>().Single().Manager;
                var buttons = bar.Items.OfType<DevExpress.XtraBars.BarButtonItem>().ToList();
                // Every bar button starts disabled; they are enabled only after ParentContract is
                // set and EnableButtons is called.
                Assert.All(buttons, b => Assert.False(b.Enabled));

                grid.ParentContract = new InitiativeModule.Models.MainContract { ContractId = 7 };
                grid.EnableButtons();
                Assert.All(buttons, b => Assert.True(b.Enabled));
            }
        }

        /// <summary>The request form prints the procurement's own values.</summary>
        [Fact]
        public void RequestFormReportPrintsTheProcurement()
        {
            var procurement = new InitiativeModule.Models.Procurement { Name = "Nytt tak", Description = "Taket på skolen", RequestAmount = 1500m };
            var report = new InitiativeModule.Views.RequestFormReport(procurement);
            var texts = report.AllControls<DevExpress.XtraReports.UI.XRLabel>().Select(l => l.Text).ToList();
            Assert.Contains("Nytt tak", texts);
            Assert.Contains("Taket på skolen", texts);
            // The amount is printed in "n2" format, and the expected string uses the current
            // culture too, so the two match.
            Assert.Contains(1500m.ToString("n2"), texts);
        }

        /// <summary>A detail grid whose toolbar click handler is removed no longer handles the toolbar's clicks.</summary>
        [Fact]
        public void DetailGridToolbarClicksStopWhenTheirHandlerIsRemoved()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var ds = new System.Data.DataSet();
                ds.Tables.Add("tabeller").Columns.Add("navn");
                var parent = new XtraUserControl();
                // The grid is built on a one-table dataset with a single column and hangs under a
                // fresh XtraUserControl, which is disposed at the end.
                var grid = new QuadaNix.cJTDetailGridControl(ref ds, "TABELLER", ref parent, null, false, true);
                // (Not handled here: each click is only passed on through jttoolbarclicked.)
                grid.HandleToolbarEvent = false;
                int clicks = 0;
                grid.jttoolbarclicked += (s, e) => clicks++;
                // Uses the first bar item with a Tag. One click is counted before
                // RemoveToolbarClickEvent and none after, so the count is 1.
                var item = grid.DetToolStrip.JTBarManager.Items.Cast<DevExpress.XtraBars.BarItem>().First(i => i.Tag != null);
                item.PerformClick();
                grid.RemoveToolbarClickEvent();
                item.PerformClick();
                Assert.Equal(1, clicks);
                parent.Dispose();
            }
        }

        /// <summary>
        /// The qualifications' window (SeldaNex): a course without its category, refused by Save,
        /// leaves no transaction open, so a later write on the window's connection is committed.
        /// </summary>
        [Fact]
        public void ARefusedQualificationSaveLeavesTheNextWriteCommitted()
        {
            // The course key is cut to its first ten characters.
            string course = DatabaseStandIn.NewKey("K").Substring(0, 10), name = DatabaseStandIn.NewKey("P");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var node = new WELDEBEX.cNodeType(JTDBConn.cActiveConn.ActiveConn) { ObjectCategory = "QUAL", NodeCode = "KODER" };
                    new SeldaNex.cJTEvent(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler).PerformEvent("Get", new ArrayList { node });
                    // The Get event on the QUAL/KODER node opens an object window; the last open
                    // one that is not disposed is taken as the new window.
                    var window = Application.OpenForms.OfType<SeldaNex.cObjectWindow>().Last(f => !f.IsDisposed);
                    var form = (SeldaNex.cQualificationsForm)window.ObjectForm;
                    var row = form.FormDataSet.Tables["t226kurs"].NewRow();
                    row["kurs_k"] = course;
                    row["beskrivelse_no"] = "Kurs " + course;
                    form.FormDataSet.Tables["t226kurs"].Rows.Add(row);
                    // The row has no category, so Save returns false and its prompt mentions
                    // "kategori".
                    Assert.False(form.Save());
                    Assert.Contains("kategori", string.Join(" | ", start.Prompts));
                    // The write goes through the form's own private connection, formactiveconn.
                    DatabaseStandIn.Insert(WindowParts.Field<JTDBConn.cDBConn>(form, "formactiveconn"), "jtparameters", "parametername", "varchar2", name, "parametervalue", "varchar2", "1");
                    window.Dispose();
                }
                // Counted after the window and the licence session are closed, so only a committed
                // insert is found.
                Assert.Equal("1", ReportAdminClicksTests.Text("select count(*) from jtparameters where parametername = '" + name + "'"));
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from jtparameters where parametername = '" + name + "'; delete from t226kurs where kurs_k = '" + course + "';");
            }
        }
    }
}
