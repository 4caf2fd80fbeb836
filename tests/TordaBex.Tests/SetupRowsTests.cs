/*
 * Drives the running application through its windows to check the captions that setup rows give to
 * grid columns, and the key figures a my-page panel offers and shows. Each test opens a session
 * with BehindLicence.Open, walks module and node through User, and reaches private controls with
 * Field and All. Captions reads a grid's visible columns and marks any column whose caption equals
 * its field name with "raw ". The regulation test makes a property and deletes it at the end. The
 * key-figure test inserts a user row first and deletes that user's panels and the user in finally.
 * Every test also asserts that no prompt was collected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// Setup rows that a user meets: the invoice list's and the regulation lists'
    /// column captions (objektledetekster), the key figures that a my-page panel offers
    /// (brukersporringer 301-399).
    /// </summary>
    public class SetupRowsTests
    {
        // The captions of the grid's visible columns, in their order, each with its field where the two are the same.
        static string[] Captions(DevExpress.XtraGrid.Views.Base.ColumnView view)
        {
            // Columns are ordered by VisibleIndex, not by collection order, so the result follows
            // what the user sees. For example, a column with field "amount" and caption "amount"
            // yields "raw amount", while the same field captioned "Beløp" yields "Beløp".
            return view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Where(c => c.Visible).OrderBy(c => c.VisibleIndex)
                .Select(c => c.Caption == c.FieldName ? "raw " + c.FieldName : c.Caption).ToArray();
        }

        /// <summary>
        /// Fakturering → Fakturagrunnlag: the invoice list's columns carry the Norwegian captions
        /// of kategori LEAINVOICE in their order (the contract first), its fields of code only hidden.
        /// </summary>
        [Fact]
        public void InvoicingBasisListShowsItsColumnsByTheirCaptions()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Fakturering");
                User.Node(main, "Fakturagrunnlag");
                // The explorer can hold disposed instances of the invoicing view;
                // First(!IsDisposed) takes a live one, and its private invoiceList is read.
                var list = Field<RentalModule.View.InvoiceList>(All<QuadaNix.Oversiktsbilder.FaktureringUI>(User.Explorer(main)).First(f => !f.IsDisposed), "invoiceList");
                var view = (DevExpress.XtraGrid.Views.Base.ColumnView)Field<DevExpress.XtraGrid.GridControl>(list, "gridControl1").MainView;
                string[] captions = Captions(view);
                // Only the first eleven captions are pinned. Any further visible columns may
                // follow in any wording, as long as none of them is raw, which the next assert
                // checks.
                Assert.Equal("Kontrakt|Eiendom|Kunde|Periode|Fakturatype|Fra dato|Til dato|Forfallsdato|Beløp|Kontrollert|Kontrollert av",
                    string.Join("|", captions.Take(11)));
                // Flags any visible column still showing its field name as its caption.
                Assert.Empty(captions.Where(c => c.StartsWith("raw ")));
                Assert.Equal("", string.Join(" | ", start.Prompts));
            }
        }

        /// <summary>
        /// A property's Varsel om regulering and Regulering av leie list the regulations by the
        /// Norwegian captions of kategori RENT_UPDATE_APPROVAL, their keys hidden.
        /// </summary>
        [Fact]
        public void RegulationListsShowTheirColumnsByTheirCaptions()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                // The property made here is removed by the delete at the end of this block.
                string pro = RentalClicksTests.NewProperty();
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer", pro);
                var shown = new List<string>();
                // Both ribbon items open a RegulationWarningForm. Each form is disposed in finally
                // before the next click, so Single finds only the one just opened and throws if
                // there are none or several.
                foreach (string item in new[] { "RegulationWarning", "RegulationRentUpdate" })
                {
                    User.Click(main, item);
                    var form = Application.OpenForms.OfType<QuadaNix.Dialogbilder.RegulationWarningForm>().Single();
                    try
                    {
                        shown.Add(string.Join("|", Captions((DevExpress.XtraGrid.Views.Base.ColumnView)All<DevExpress.XtraGrid.GridControl>(form).Single().MainView)));
                    }
                    finally
                    {
                        form.Dispose();
                    }
                }
                // The two lists share their first three captions and differ only in their approval
                // columns.
                Assert.Equal(new[] { "Kontraktnr|Beskrivelse|Neste regulering|Varsel godkjent|Varsel kontrollert", "Kontraktnr|Beskrivelse|Neste regulering|Regulering godkjent" }, shown);
                Assert.Equal("", string.Join(" | ", start.Prompts));
                RentalClicksTests.S("delete from pro where pro_code = '" + pro + "'");
            }
        }

        /// <summary>
        /// Oppsett av Min side: a panel of the kind Nøkkeltall offers the setup's key figures; both
        /// ticked and saved, the user's page shows each by its name and its count.
        /// </summary>
        [Fact]
        public void AKeyFiguresPanelIsSetUpOnMyPage()
        {
            string name = DatabaseStandIn.NewKey("Nokkeltall");
            string user = DatabaseStandIn.NewKey("K").ToUpper().Substring(0, 10);
            // The user is a fresh row whose brukerid is ten upper-case characters of a new key;
            // the profile box then selects it.
            ReportAdminClicksTests.Root("insert into t11bruker (objectid, brukerid, navn, status, type) values (" + DatabaseStandIn.NewNumber() + ", '" + user + "', 'Kari " + user + "', 'I', 'B');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    string[] offered = null, shown = null;
                    // The last lambda clicks ShowMyPageAdminTool. The ISYMain window answered is
                    // handed to the middle lambda as setup, which works in it and closes it in
                    // finally even when a step throws.
                    start.Answering<SeldaNex.ISYMain, object>(f => true, setup =>
                    {
                        try
                        {
                            var page = All<QuadaNix.MyPageSetup>(setup).Single();
                            var buttons = All<SeldaNex.cJTButton>(page).ToList();
                            Field<DevExpress.XtraEditors.BaseEdit>(page, "com_profile").EditValue = user;
                            // The first button is pressed after the profile is chosen and before
                            // the item with panel index 111 is looked up among setup's item
                            // controls.
                            User.Press(buttons[0]);
                            var item = All<QuadaNix.cJTMyPageItemSetup>(setup).First(i => Field<int>(i, "i_panelindeks") == 111);
                            Field<DevExpress.XtraEditors.CheckEdit>(item, "chb_show").Checked = true;
                            Field<DevExpress.XtraEditors.BaseEdit>(item, "navn").EditValue = name;
                            Field<DevExpress.XtraEditors.BaseEdit>(item, "com_type").EditValue = "KPI";
                            var kpis = Field<DevExpress.XtraEditors.CheckedListBoxControl>(item, "list_kpis");
                            // Each offered entry is the item's value and description joined by a
                            // space, such as "301 Arbeidsordrer", compared with the expected list
                            // below.
                            offered = kpis.Items.Cast<DevExpress.XtraEditors.Controls.CheckedListBoxItem>().Select(i => i.Value + " " + i.Description).ToArray();
                            // Every offered item is ticked, so the page must then show all of
                            // them.
                            for (int i = 0; i < kpis.Items.Count; i++)
                                kpis.SetItemChecked(i, true);
                            User.Click(setup, "Save");
                            User.Press(buttons[1]);
                            // Only texts that start with one of the two key-figure names and a
                            // colon, such as "Arbeidsordrer: 42", are kept, so the texts of other
                            // controls on the home page don't count.
                            shown = All<Control>(All<QuadaNix.cJTHome>(User.Explorer(setup)).Single()).Select(l => l.Text).Where(t => t.StartsWith("Arbeidsordrer: ") || t.StartsWith("Leiekontrakter: ")).ToArray();
                        }
                        finally
                        {
                            setup.Close();
                        }
                    }, () => { User.Click(main, "ShowMyPageAdminTool"); return null; });
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                    Assert.Equal(new[] { "301 Arbeidsordrer", "302 Leiekontrakter" }, offered);
                    // The expected counts are read from the database after the page was shown. The
                    // test therefore holds for whatever rows t24jobb_historikk and lealease
                    // contain, as long as they don't change in between.
                    Assert.Equal(new[] { "Arbeidsordrer: " + ReportAdminClicksTests.Text("select count(*) from t24jobb_historikk"), "Leiekontrakter: " + ReportAdminClicksTests.Text("select count(*) from lealease") }, shown);
                }
            }
            finally
            {
                // Removes the panels saved for the user before the user row itself.
                ReportAdminClicksTests.Root("delete from brukersporringer where brukerid = '" + user + "'; delete from t11bruker where brukerid = '" + user + "';");
            }
        }
    }
}
