/*
 * Starts the application in two ways: in the ShowWO mode with an equipment's objectid, and as the
 * usual FENRIVIO session. The first test inserts an equipment with one job under a single objectid
 * in both t24jobb_historikk and t100jobbplan. It selects the job's row, steps through the report
 * wizard, and takes the preview as a text-box form that was not open before the print. The second
 * test inserts an equipment, searches for its name, and checks the captions of the edit list the
 * ribbon opens as a new main window. Each test deletes its rows in finally.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The start mode ShowWO's ribbon item "Skriv ut arbeidsordre", and Søk's "Rediger data".
    /// </summary>
    public class ShowWOAndEditDataTests
    {
        static void Root(string sql) => ReportAdminClicksTests.Root(sql);

        /// <summary>
        /// ShowWO lists the equipment's work orders; a row, then the ribbon's Skriv ut arbeidsordre:
        /// the report wizard's steps, then the order's report in the preview (as the row's menu gives it).
        /// </summary>
        [Fact]
        public void ShowWOsRibbonPrintsTheWorkOrder()
        {
            // The unique name makes User.Row and the preview's text match only this job.
            string name = DatabaseStandIn.NewKey("Pakning ");
            int equipment = DatabaseStandIn.NewNumber(), job = DatabaseStandIn.NewNumber();
            // Both job rows take the new equipment's objid, so ShowWO, opened below with objectid
            // set to that equipment, lists the job.
            Root("insert into utstyr (objid, navn, kategori, nivaa, k1, k2, k3) values (" + equipment + ", 'Pumpe', 'U', 1, '" + DatabaseStandIn.NewKey("K") + "', '.', '.');" +
                " insert into t24jobb_historikk (objectid, objid, kategori, navn, status_k, systemstatus, plan_dato) values (" + job + ", " + equipment + ", 'J', '" + name + "', 'A', 'P', current_date);" +
                " insert into t100jobbplan (objectid, objid, jobbnavn, forfdato, systemstatus, status_k) values (" + job + ", " + equipment + ", '" + name + "', current_date, 'P', 'A');");
            try
            {
                using (var start = BehindLicence.Open("ShowWO", "objectid=" + equipment))
                {
                    var list = Assert.IsType<QuadaNix.cJTShowListFromExternal>(start.Form);
                    User.Row(WindowParts.Field<QuadaNix.cJTListGrid>(list, "lov_grid"), name);
                    // A preview is recognized as a form whose only control is a TextBox. The
                    // snapshot taken before the print lets the later Except keep only forms opened
                    // by it.
                    Func<Form[]> previews = () => Application.OpenForms.Cast<Form>().Where(f => f.Controls.Count == 1 && f.Controls[0] is TextBox).ToArray();
                    Form[] before = previews();
                    start.Answering<QuadaNix.cJTReportWizard, int>(w => true, wizard =>
                    {
                        var steps = WindowParts.Field<DevExpress.XtraWizard.WizardControl>(wizard, "wizardControl1");
                        // Next is pressed at most six times, stopping as soon as the wizard is
                        // disposed or has a dialog result, so the loop ends even if the wizard
                        // never closes.
                        for (int i = 0; i < 6 && !wizard.IsDisposed && wizard.DialogResult == DialogResult.None; i++)
                            WindowParts.Field<Button>(steps, "next").PerformClick();
                    }, () => { User.Click(list, "Print_SelectedWorkOrder"); return 0; });
                    // FirstOrDefault gives null when no new preview appeared; the next assert then
                    // reports the collected prompts.
                    Form preview = previews().Except(before).FirstOrDefault();
                    Assert.True(preview != null, "no report; prompts: " + string.Join(" | ", start.Prompts));
                    using (preview)
                        Assert.Contains("Navn:\t" + name.ToUpper(), preview.Controls[0].Text);
                }
            }
            finally
            {
                Root("delete from t100jobbplan where objectid = " + job + "; delete from t24jobb_historikk where objectid = " + job + "; delete from utstyr where objid = " + equipment + ";");
            }
        }

        /// <summary>
        /// Søk, then the ribbon's Rediger data: the search's rows in an edit list under their
        /// setup's captions, not the table's column names.
        /// </summary>
        [Fact]
        public void EditDataShowsTheListsCaptions()
        {
            // The unique name lets the search find only this equipment.
            string name = DatabaseStandIn.NewKey("Rediger ");
            int equipment = DatabaseStandIn.NewNumber();
            Root("insert into utstyr (objid, navn, kategori, nivaa, k1, k2, k3) values (" + equipment + ", '" + name + "', 'U', 1, '" + DatabaseStandIn.NewKey("K") + "', '.', '.');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Søk");
                    var search = WindowParts.All<SeldaNex.cSearch>(User.Navigator(main)).First();
                    WindowParts.Field<Control>(search, "txb_search1").Text = name;
                    User.Press(WindowParts.Field<Control>(search, "btn_search"));
                    // Records the open ISYMain windows, so the edit list, opened as a further
                    // ISYMain, is the single one not among them.
                    var before = Application.OpenForms.OfType<SeldaNex.ISYMain>().ToList();
                    User.Click(main, "Search_EditSearchData");
                    using (var edit = Application.OpenForms.OfType<SeldaNex.ISYMain>().Except(before).Single())
                    {
                        var view = (ColumnView)User.List(edit).MainView;
                        // VisibleColumns comes in display order, and exactly two captions are
                        // expected.
                        Assert.Equal("Navn|Status", string.Join("|", view.VisibleColumns.Cast<GridColumn>().Select(c => c.Caption)));
                        // Row 0 holds the search hit. Its cell is read by the field NAVN, while
                        // the column's caption is Navn.
                        Assert.Equal(name, view.GetRowCellValue(0, "NAVN"));
                    }
                }
            }
            finally
            {
                Root("delete from utstyr where objid = " + equipment + ";");
            }
        }
    }
}
