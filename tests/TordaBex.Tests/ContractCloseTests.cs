/*
 * Drives property windows from the main window by the clicks a user makes: a contract opened from
 * a property card, a property card whose save is refused, and a new building whose code already
 * exists. Modal windows are handled by start.Answering, which is given a window type with a
 * predicate, the handler to run on that window, and the action that makes it appear. Answering
 * calls are nested inside outer handlers, so an outer window stays open while the next one is
 * driven. After CloseDialogs the collected prompts are checked, and the stored result is read back
 * with a query.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;
using static TordaBex.Tests.RentalClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// A contract shown from the property card and a new building whose code exists,
    /// each reached from BehindLicence.Open("FENRIVIO") by what a user clicks.
    /// </summary>
    public class ContractCloseTests
    {
        /// <summary>
        /// The property card's contract grid, "Vis kontrakt" (Get) on a contract: its description
        /// changed, "Lag fakturagrunnlag" is refused until it is saved (no basis is made of the
        /// unsaved text), and closing the window asks to save it; Yes saves it.
        /// </summary>
        [Fact]
        public void ContractShownFromThePropertyCardAsksToSaveWhenItsWindowCloses()
        {
            // Each test opens its own main window; nothing is shared between these tests.
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                int lease = DatabaseStandIn.NewNumber();
                string type = DatabaseStandIn.NewKey("T"), status = DatabaseStandIn.NewKey("S");
                S("insert into leatype (lea_type, description) values ('" + type + "', 'Utleie')");
                S("insert into leastatus (lea_status, description, invoice_flag) values ('" + status + "', 'Aktiv', -1)");
                // The lease uses the type and status inserted just above, and its ident "K" plus
                // its id is the text the contract grid's row is found by.
                S("insert into lealease (lealease_id, lease_ident, description, lea_type, lea_status, leainv_type, leafreq_type, rent_start_date) values (" + lease + ", 'K" + lease + "', 'Kontrakt " + lease + "', '" + type + "', '" + status + "', 'F', 'M3', to_date('2026-01-01', 'YYYY-MM-DD'))");
                S("insert into leasepro (leasepro_id, lealease_id, pro_code, cost_year, pay_flag) values (" + DatabaseStandIn.NewNumber() + ", " + lease + ", '" + pro + "', 120000, -1)");
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer", pro);
                // The property's form under the explorer; its first link label opens the full card
                // in a ribbon window.
                var card = All<QuadaNix.EiendomUI>(User.Explorer(main)).First(f => !f.IsDisposed);
                string asked = null;
                // Outer level: the full card window, where the contract row is chosen and Get
                // opens the contract window handled by the next level.
                start.Answering<QuadaNix.cJTRibbonFormWindow, int>(f => All<QuadaNix.EiendomUI>(f).Any(), f =>
                {
                    var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.EiendomUI>(f).First(), "gridlease");
                    User.Row(grid, "K" + lease);
                    start.Answering<QuadaNix.cJTRibbonFormWindow, int>(g => All<QuadaNix.LeiekontraktUI>(g).Any(), g =>
                    {
                        User.Type(g, "description", "Endret " + lease);
                        var tabs = (DevExpress.XtraTab.XtraTabControl)Field<QuadaNix.cDetPanel>(All<QuadaNix.LeiekontraktUI>(g).First(), "pan_detpanel").PanTabControl;
                        // The invoice-history tab is selected before its toolbar's
                        // GenerateInvoicingData is pressed on the unsaved description.
                        tabs.SelectedTabPage = tabs.TabPages.Cast<DevExpress.XtraTab.XtraTabPage>().First(p => p.Name == "FAKTURAHISTORIKK");
                        User.Tool(All<QuadaNix.Egenskapsbilder.FakturaHistorikk>(g).Single().Controls.OfType<QuadaNix.cJTDevExToolStrip>().Single(), "GenerateInvoicingData");
                        g.Close();
                    }, () => start.Answering<Form, int>(h => All<Button>(h).Any(b => b.Text.Replace("&", "") == "Yes"), h =>
                    {
                        asked = Field<string>(h, "msgbox_text");
                        All<Button>(h).First(b => b.Text.Replace("&", "") == "Yes").PerformClick();
                    }, () => { User.Tool(grid, "Get"); return 0; }));
                    f.Close();
                }, () => { User.Press(All<SeldaNex.cJTLinkLabel>(card).First()); return 0; });
                start.CloseDialogs();
                // Exactly one prompt is collected, the refusal to generate before saving; the
                // ASKSAVE text was shown in the close question instead.
                Assert.EndsWith(": " + FDVLib.cJTApplicationText.GetUserMessage("SaveBeforeGenerateInvoicingData"), start.Prompts.Single());
                Assert.Equal(FDVLib.cJTApplicationText.GetUserMessage("ASKSAVE"), asked);
                // The saved description comes back upper-cased, and both counts are 0, so no
                // invoicing basis was made; for lease 123 the expected value is "ENDRET 123|0|0".
                Assert.Equal(("Endret " + lease).ToUpper() + "|0|0", Q("select concat(description, '|', (select count(*) from leaout where lealease_id = " + lease + "), '|', (select count(*) from invoiceresult where lealease_id = " + lease + ")) from lealease where lealease_id = " + lease));
            }
        }

        /// <summary>
        /// The property's full card: its code (a field that must be filled in) emptied, the window
        /// closed and the question to save answered Yes: the save is refused and the window stays
        /// open; closed again and answered No, it closes, and the property keeps its code.
        /// </summary>
        [Fact]
        public void PropertyCardWhoseSaveIsRefusedStaysOpen()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                try
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Eiendommer");
                    User.Node(main, "Alle eiendommer", pro);
                    var card = All<QuadaNix.EiendomUI>(User.Explorer(main)).First(f => !f.IsDisposed);
                    bool openAfterYes = false, closedAfterNo = false;
                    start.Answering<QuadaNix.cJTRibbonFormWindow, int>(f => All<QuadaNix.EiendomUI>(f).Any(), f =>
                    {
                        // The property code is emptied by leaving its field, so saving the card is
                        // refused.
                        ReportAdminClicksTests.Leave(f, "pro_code", "");
                        // Yes is answered first: the save is refused and the window must still be
                        // open and visible; No is answered next, and the window must close.
                        foreach (string answer in new[] { "Yes", "No" })
                        {
                            start.Answering<Form, int>(h => All<Button>(h).Any(b => b.Text.Replace("&", "") == answer), h => All<Button>(h).First(b => b.Text.Replace("&", "") == answer).PerformClick(),
                                () => { f.Close(); return 0; });
                            if (answer == "Yes")
                                openAfterYes = !f.IsDisposed && f.Visible;
                            else
                                closedAfterNo = f.IsDisposed || !f.Visible;
                        }
                    }, () => { User.Press(All<SeldaNex.cJTLinkLabel>(card).First()); return 0; });
                    start.CloseDialogs();
                    Assert.True(openAfterYes && closedAfterNo, string.Join(" | ", start.Prompts));
                    // One property still has the code, so neither the refused save nor the No
                    // answer stored the emptied code.
                    Assert.Equal("1", Q("select count(*) from pro where pro_code = '" + pro + "'"));
                }
                finally
                {
                    S("delete from pro where pro_code = '" + pro + "'");
                }
            }
        }

        /// <summary>
        /// "Nytt bygg" on a property with a code that exists is refused; the code corrected in the
        /// same window and saved again adds the new building and leaves the existing one (and its
        /// floor) as it was.
        /// </summary>
        [Fact]
        public void NewBuildingRefusedForAnExistingCodeIsAddedUnderTheCorrectedCode()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                // The codes are upper-cased, as the stored codes are compared against them.
                string pro = NewProperty(), old = DatabaseStandIn.NewKey("B").ToUpper(), bld = DatabaseStandIn.NewKey("B").ToUpper();
                S("insert into probld (probld_code, pro_code, name, objid) values ('" + old + "', '" + pro + "', 'BYGG " + old + "', " + DatabaseStandIn.NewNumber() + ")");
                // A floor under the existing building, to show that the refused insert leaves it
                // in place.
                S("insert into probldfloor (probld_code, probldfloor_code, description) values ('" + old + "', 'E1', 'ETASJE 1')");
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer", pro);
                User.Menu(User.Tree(main), "New_PROBLD");
                var window = User.Window();
                User.Type(window, "probld_code", old);
                User.Type(window, "name", "BYGG " + bld);
                User.Click(window, "Save");
                start.CloseDialogs();
                // The single prompt is the OBJEXISTS message filled with the existing code.
                Assert.EndsWith(": " + FDVLib.cJTApplicationText.GetUserMessage("OBJEXISTS", old), start.Prompts.Single());
                start.Prompts.Clear();
                // The code is corrected in the same window, without reopening it, and saved again.
                User.Type(window, "probld_code", bld);
                User.Click(window, "Save");
                window.Close();
                start.CloseDialogs();
                Assert.Equal("", string.Join(" | ", start.Prompts));
                // Each building is checked: the existing one keeps its name and floor E1, and the
                // new one has its name and no floor, which the left join and coalesce turn into an
                // empty string.
                foreach (string code in new[] { old, bld })
                    Assert.Equal("BYGG " + code + "|" + (code == old ? "E1" : ""), Q("select concat(b.name, '|', coalesce(min(f.probldfloor_code), '')) from probld b left join probldfloor f on f.probld_code = b.probld_code where b.probld_code = '" + code + "' and b.pro_code = '" + pro + "'"));
                // The explorer tree now shows the new building under the property.
                Assert.Equal("BYGG " + bld, User.Node(main, "Alle eiendommer", pro, bld).Text);
            }
        }
    }
}
