using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;
using static TordaBex.Tests.RentalClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// The stand-in's windows, fields and grids as a user meets them on a 1280x900 screen,
    /// from BehindLicence.Open("FENRIVIO") by what a user clicks.
    /// </summary>
    public class WindowSizesTests
    {
        // The window lies on the screen: its title bar and its toolbar's Lagre can be reached.
        static void OnScreen(Form window)
        {
            Rectangle area = Screen.FromControl(window).WorkingArea;
            Assert.True(area.Contains(window.Bounds), window.Text + " at " + window.Bounds + " on " + area);
            var save = All<ToolStrip>(window).SelectMany(s => s.Items.Cast<ToolStripItem>()).First(i => i.Text == "Lagre");
            Assert.True(area.Contains(save.Owner.RectangleToScreen(save.Bounds)), "Lagre at " + save.Owner.RectangleToScreen(save.Bounds));
        }

        /// <summary>
        /// Windows laid out taller than the screen (Ny bruker, the work-order window from the job
        /// plan's Egenskaper) open no taller than the screen, title bar and Lagre on it.
        /// </summary>
        [Fact]
        public void TallWindowsOpenOnTheScreen()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Administrasjon");
                User.Node(main, "Brukere");
                User.Menu(User.Tree(main), "New_User");
                var window = User.Window();
                OnScreen(window);
                window.Close();

                string order = DatabaseStandIn.NewKey("AO ").ToUpper();
                DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "t24jobb_historikk", "objectid", "int", DatabaseStandIn.NewNumber(), "objid", "int", RegisterReachTests.NewEquipment(DatabaseStandIn.NewKey("Pumpe")),
                    "navn", "varchar2", order, "status_k", "varchar2", "A", "systemstatus", "varchar2", "P", "plan_dato", "date", DateTime.Today);
                User.Module(main, "Jobbplan");
                User.Node(main, "Arbeidsordre");
                User.Row(User.List(main), order);
                User.Click(main, "Get");
                window = User.Window();
                OnScreen(window);
                window.Close();
            }
        }

        /// <summary>The card's link "Vis detaljer" opens the card and shows no error beside it.</summary>
        [Fact]
        public void TheCardsLinkOpensTheCardWithNoError()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer", pro);
                var link = All<SeldaNex.cJTLinkLabel>(All<QuadaNix.EiendomUI>(User.Explorer(main)).First(f => !f.IsDisposed)).First();
                bool opened = false;
                start.Answering<QuadaNix.cJTRibbonFormWindow, int>(f => All<QuadaNix.EiendomUI>(f).Any(), f => { opened = true; f.Close(); }, () => { User.Press(link.MaskBox); return 0; });
                Assert.True(opened, "no card");
                Assert.Equal("", link.ErrorText ?? "");
            }
        }

        // A quarterly contract (with its tenant, paying) on a new property: its id.
        static int NewContract(string pro)
        {
            int cost = DatabaseStandIn.NewNumber(), lease = DatabaseStandIn.NewNumber();
            string type = DatabaseStandIn.NewKey("T"), status = DatabaseStandIn.NewKey("S");
            S("insert into leaaddtype (leaadd_id, description) values (" + cost + ", 'Husleie " + cost + "')");
            S("insert into leatype (lea_type, description, leaadd_id) values ('" + type + "', 'Utleie', " + cost + ")");
            S("insert into leastatus (lea_status, description, invoice_flag) values ('" + status + "', 'Aktiv', -1)");
            S("insert into lealease (lealease_id, lease_ident, description, lea_type, lea_status, leainv_type, leafreq_type, rent_start_date, rent_end_date, day_due) values (" + lease +
                ", 'K" + lease + "', 'Kontrakt " + lease + "', '" + type + "', '" + status + "', 'F', 'M3', to_date('2026-01-01', 'YYYY-MM-DD'), to_date('2030-12-31', 'YYYY-MM-DD'), 1)");
            S("insert into leasepro (leasepro_id, lealease_id, pro_code, cost_year, pay_flag) values (" + DatabaseStandIn.NewNumber() + ", " + lease + ", '" + pro + "', 120000, -1)");
            S("insert into ecorep (ecorep_id, rep_ident, name) values (" + cost + ", 'R" + cost + "', 'Leietaker " + cost + "')");
            S("insert into leaserep (leaserep_id, lealease_id, ecorep_id, pay_flag, contract_flag) values (" + DatabaseStandIn.NewNumber() + ", " + lease + ", " + cost + ", -1, -1)");
            return lease;
        }

        // The contract's window (Vis detaljer on the property, Vis kontrakt on its row) while the step runs, the user allowed to invoice.
        static void InContractWindow(BehindLicence start, string pro, int lease, Action<Form, QuadaNix.Egenskapsbilder.FakturaHistorikk> step)
        {
            string user = FDVLib.cStartData.JTUser.ToUpper();
            string kept = Q("select may_generate_invoicing_data from t146person where brukerid = '" + user + "'");
            S("update t146person set may_generate_invoicing_data = 1 where brukerid = '" + user + "'");
            RentalModule.Model.Users.ISYUser.ActiveUser = null;
            try
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer", pro);
                var card = All<QuadaNix.EiendomUI>(User.Explorer(main)).First(f => !f.IsDisposed);
                start.Answering<QuadaNix.cJTRibbonFormWindow, int>(f => All<QuadaNix.EiendomUI>(f).Any(), f =>
                {
                    var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.EiendomUI>(f).First(), "gridlease");
                    User.Row(grid, "K" + lease);
                    start.Answering<QuadaNix.cJTRibbonFormWindow, int>(g => All<QuadaNix.LeiekontraktUI>(g).Any(), g =>
                    {
                        step(g, All<QuadaNix.Egenskapsbilder.FakturaHistorikk>(g).Single());
                        g.Close();
                    }, () => { User.Tool(grid, "Get"); return 0; });
                    f.Close();
                }, () => { User.Press(All<SeldaNex.cJTLinkLabel>(card).First()); return 0; });
            }
            finally
            {
                S("update t146person set may_generate_invoicing_data = " + (string.IsNullOrEmpty(kept) ? "null" : kept) + " where brukerid = '" + user + "'");
                RentalModule.Model.Users.ISYUser.ActiveUser = null;
            }
        }

        // Lag fakturagrunnlag: the period picked from the period's list (or the one offered), OK, and the result's OK.
        static void Generate(BehindLicence start, QuadaNix.Egenskapsbilder.FakturaHistorikk invoices, int? period)
        {
            start.Answering<Form, int>(d => All<DevExpress.XtraEditors.SimpleButton>(d).Any(b => b.Text == "OK"), d =>
            {
                if (d is QuadaNix.Dialogbilder.ChooseInvPeriod && period != null)
                    All<SeldaNex.cJTLookUpEdit>(d).Single(l => l.Visible).EditValue = period;
                User.Press(All<DevExpress.XtraEditors.SimpleButton>(d).First(b => b.Text == "OK"));
            }, () => { User.Tool(invoices.Controls.OfType<QuadaNix.cJTDevExToolStrip>().Single(), "GenerateInvoicingData"); return 0; });
        }

        /// <summary>
        /// A quarterly contract's window, tab Fakturering: Lag fakturagrunnlag asks for the period,
        /// the second quarter is picked from its list, and the invoicing basis is made for it. Made
        /// again for the quarter, its result row (invoiceresult) is the first's, updated.
        /// </summary>
        [Fact]
        public void TheInvoicingBasisIsMadeForThePeriodPicked()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                int lease = NewContract(pro);
                InContractWindow(start, pro, lease, (window, invoices) => Generate(start, invoices, 2));
                Assert.True("2" == Q("select group_concat(period) from leaout where lealease_id = " + lease), string.Join(" | ", start.Prompts));
                string first = Q("select timestamp from invoiceresult where lealease_id = " + lease);
                InContractWindow(start, pro, lease, (window, invoices) => Generate(start, invoices, 2));
                Assert.True("1" == Q("select count(*) from invoiceresult where lealease_id = " + lease + " and first_month_in_period = 4 and timestamp <> '" + first + "'"), string.Join(" | ", start.Prompts));
            }
        }

        /// <summary>
        /// The contract's window maximised on a 1280x900 screen, tab Fakturering: after a
        /// generation the unposted invoice is seen in "Ikke bokført" (its tool strip showing each
        /// button once), picked, and Vis faktura shows it.
        /// </summary>
        [Fact]
        public void TheUnpostedInvoiceIsSeenPickedAndShown()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                int lease = NewContract(pro);
                bool shown = false;
                InContractWindow(start, pro, lease, (window, invoices) =>
                {
                    window.Bounds = new Rectangle(0, 0, 1280, 900);
                    var tabs = All<DevExpress.XtraTab.XtraTabControl>(window).First(t => t.TabPages.Cast<DevExpress.XtraTab.XtraTabPage>().Any(p => p.Name == "FAKTURAHISTORIKK"));
                    tabs.SelectedTabPage = tabs.TabPages.Cast<DevExpress.XtraTab.XtraTabPage>().Single(p => p.Name == "FAKTURAHISTORIKK");
                    Generate(start, invoices, null);
                    Application.DoEvents();
                    var list = All<RentalModule.View.InvoiceList>(All<DevExpress.XtraEditors.GroupControl>(invoices).Single(g => g.Text == FDVLib.cJTApplicationText.GetUserMessage("FAKT_IKKEBOK"))).Single();
                    var rows = All<DataGridView>(list).Single();
                    Assert.True(rows.RowCount == 1 && rows.DisplayedRowCount(false) == 1, "Ikke bokført shows " + rows.DisplayedRowCount(false) + " of " + rows.RowCount + " rows in " + rows.Height + " px");
                    Assert.Single(All<ToolStrip>(list.ToolStrip).SelectMany(s => s.Items.Cast<ToolStripItem>()), i => i.Text == FDVLib.cJTApplicationText.GetUserMessage("ShowInvoice"));
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)Field<DevExpress.XtraGrid.GridControl>(list, "gridControl1").MainView;
                    view.ClearSelection();
                    view.FocusedRowHandle = 0;
                    view.SelectRow(0);
                    start.Answering<Form, int>(d => d is RentalModule.View.InvoiceView, d => { shown = true; d.Close(); }, () => { User.Tool(list.ToolStrip, "ShowInvoice"); return 0; });
                });
                Assert.True(shown, "no invoice shown; prompts: " + string.Join(" | ", start.Prompts));
            }
        }
        /// <summary>
        /// Vis kontrakt on the property card's contract row opens the contract's window at its
        /// layout's size (as far as the screen lets it be), not at a bare title bar.
        /// </summary>
        [Fact]
        public void TheContractsWindowOpensAtItsLayoutsSize()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                int lease = NewContract(pro);
                InContractWindow(start, pro, lease, (window, invoices) =>
                {
                    Rectangle area = Screen.FromControl(window).WorkingArea;
                    var layout = Field<QuadaNix.cDetPanel>(All<QuadaNix.LeiekontraktUI>(window).Single(), "pan_detpanel");
                    Assert.True(window.Width >= Math.Min(area.Width, layout.WorkWidth) && window.Height >= Math.Min(area.Height, layout.WorkHeight), window.Bounds + " on " + area + ", layout " + layout.WorkWidth + "x" + layout.WorkHeight);
                });
            }
        }

        /// <summary>
        /// The contract's window as tall as the screen, tab Fakturering: with too little room for
        /// "Ikke bokført" at its height, "Bokført" below it is not cut off: its grid gets as much
        /// room as Ikke bokført's.
        /// </summary>
        [Fact]
        public void PostedInvoicesAreNotCutOff()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                string pro = NewProperty();
                InContractWindow(start, pro, NewContract(pro), (window, invoices) =>
                {
                    window.Bounds = new Rectangle(0, 0, 1280, 900);
                    var tabs = All<DevExpress.XtraTab.XtraTabControl>(window).First(t => t.TabPages.Cast<DevExpress.XtraTab.XtraTabPage>().Any(p => p.Name == "FAKTURAHISTORIKK"));
                    tabs.SelectedTabPage = tabs.TabPages.Cast<DevExpress.XtraTab.XtraTabPage>().Single(p => p.Name == "FAKTURAHISTORIKK");
                    Application.DoEvents();
                    Func<string, DataGridView> grid = key => All<DataGridView>(All<DevExpress.XtraEditors.GroupControl>(invoices).Single(g => g.Text == FDVLib.cJTApplicationText.GetUserMessage(key))).Single();
                    DataGridView posted = grid("FAKT_BOK"), unposted = grid("FAKT_IKKEBOK");
                    Assert.True(posted.Height > 0 && posted.Height >= unposted.Height - 1, "Bokført " + posted.Height + " px, Ikke bokført " + unposted.Height + " px, window " + window.Bounds + ", list " + invoices.Height);
                });
            }
        }

        /// <summary>
        /// Generer måltall (laid out 1000x800), opened again and again, opens on the screen each
        /// time, however far the windows before it were stacked.
        /// </summary>
        [Fact]
        public void GenerateKpisOpensOnTheScreen()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                for (int i = 0; i < 10; i++)
                    start.Answering<SeldaNex.cISYDravoRiaGenKPI, object>(f => true, f =>
                    {
                        Rectangle area = Screen.FromControl(f).WorkingArea;
                        Assert.True(area.Contains(f.Bounds), f.Text + " at " + f.Bounds + " on " + area);
                        f.Close();
                    }, () => { User.Click(main, "GenerateKPI"); return null; });
            }
        }
    }
}
