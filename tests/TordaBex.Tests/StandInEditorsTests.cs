using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;
using static TordaBex.Tests.RentalClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// The DevExpress stand-in's drop-down lists and rich text as a user meets them, by
    /// the display's keys and clicks (User.Key, User.MouseClick): a look-up's list moved by the
    /// arrows, the invoicing period's list of months, the text archive's text after a cell's edit.
    /// </summary>
    public class StandInEditorsTests
    {
        // A monthly contract on a new property (its own type with a rent, the seed's status A, a paying
        // tenant), shown by the property card's "Vis kontrakt"; the step runs in its window, which is
        // then closed (asked to save: Yes), and the rows are removed; gives the answer of
        // <paramref name="result"/> ({0}: the contract's id), by default its payment term as saved.
        internal static string InContract(BehindLicence start, Action<QuadaNix.cJTRibbonFormWindow> step, string result = "select leafreq_type from lealease where lealease_id = {0}")
        {
            string pro = NewProperty(), type = DatabaseStandIn.NewKey("T");
            int lease = DatabaseStandIn.NewNumber(), tenant = DatabaseStandIn.NewNumber(), rent = DatabaseStandIn.NewNumber();
            S("insert into leaaddtype (leaadd_id, description) values (" + rent + ", 'Husleie " + rent + "')");
            S("insert into leatype (lea_type, description, leaadd_id) values ('" + type + "', 'Utleie', " + rent + ")");
            S("insert into ecorep (ecorep_id, rep_ident, name) values (" + tenant + ", 'R" + tenant + "', 'Leietaker " + tenant + "')");
            S("insert into lealease (lealease_id, lease_ident, description, lea_type, lea_status, leainv_type, leafreq_type, rent_start_date, rent_end_date, day_due) values (" + lease + ", 'K" + lease + "', 'Kontrakt " + lease + "', '" + type + "', 'A', 'F', 'M1', to_date('2026-01-01', 'YYYY-MM-DD'), to_date('2030-12-31', 'YYYY-MM-DD'), 1)");
            S("insert into leasepro (leasepro_id, lealease_id, pro_code, cost_year, pay_flag) values (" + DatabaseStandIn.NewNumber() + ", " + lease + ", '" + pro + "', 120000, -1)");
            S("insert into leaserep (leaserep_id, lealease_id, ecorep_id, pay_flag, contract_flag) values (" + DatabaseStandIn.NewNumber() + ", " + lease + ", " + tenant + ", -1, -1)");
            try
            {
                var main = (SeldaNex.ISYMain)start.Form;
                main.Show();
                User.Module(main, "Eiendommer");
                User.Node(main, "Alle eiendommer", pro);
                var card = All<QuadaNix.EiendomUI>(User.Explorer(main)).First(f => !f.IsDisposed);
                start.Answering<QuadaNix.cJTRibbonFormWindow, int>(f => All<QuadaNix.EiendomUI>(f).Any(), f =>
                {
                    var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.EiendomUI>(f).First(), "gridlease");
                    User.Row(grid, "K" + lease);
                    start.Answering<QuadaNix.cJTRibbonFormWindow, int>(g => All<QuadaNix.LeiekontraktUI>(g).Any(), g =>
                    {
                        step(g);
                        g.Close();
                    }, () => start.Answering<Form, int>(h => h.GetType().Name == "MessageBoxForm", h => All<Button>(h).First(b => b.Text.Replace("&", "") == "Yes").PerformClick(),
                        () => { User.Tool(grid, "Get"); return 0; }));
                    f.Close();
                }, () => { User.Press(All<SeldaNex.cJTLinkLabel>(card).First()); return 0; });
                start.CloseDialogs();
                Assert.Equal("", string.Join(" | ", start.Prompts));
                return Q(string.Format(result, lease));
            }
            finally
            {
                S("delete from leaoutdet where leaout_id in (select leaout_id from leaout where lealease_id = " + lease + ")");
                foreach (string table in new[] { "leaout", "leaserep", "leasepro", "lealease" })
                    S("delete from " + table + " where lealease_id = " + lease);
                S("delete from leatype where lea_type = '" + type + "'");
                S("delete from leaaddtype where leaadd_id = " + rent);
                S("delete from ecorep where ecorep_id = " + tenant);
                S("delete from pro where pro_code = '" + pro + "'");
            }
        }

        /// <summary>
        /// A contract's Betalingstermin (M1, M12, M2, M3, ...) picked by the keyboard: F4 drops its
        /// list, three Downs move three rows from M1, Enter takes M3, which the window saves.
        /// </summary>
        [Fact]
        public void ContractsPaymentTermMovesOneRowPerArrowKey()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
                Assert.Equal("M3", InContract(start, g =>
                {
                    All<DevExpress.XtraEditors.LookUpEdit>(g).Single(c => c.Name == "leafreq_type").MaskBox.Focus();
                    foreach (Keys key in new[] { Keys.F4, Keys.Down, Keys.Down, Keys.Down, Keys.Enter })
                        User.Key(key);
                }));
        }

        /// <summary>
        /// A monthly contract's Fakturering → "Lag fakturagrunnlag": the arrow of "Periode fra" drops
        /// the list of months with the chosen month's rows in sight, and the row above it (or the
        /// second) clicked is the period; the dialog is cancelled.
        /// </summary>
        [Fact]
        public void InvoicingPeriodsListShowsItsMonthsToClick()
        {
            object picked = null;
            int pick = -1;
            using (var start = BehindLicence.Open("FENRIVIO"))
                Assert.Equal("M1", InContract(start, g =>
                {
                    var tabs = (DevExpress.XtraTab.XtraTabControl)Field<QuadaNix.cDetPanel>(All<QuadaNix.LeiekontraktUI>(g).First(), "pan_detpanel").PanTabControl;
                    tabs.SelectedTabPage = tabs.TabPages.Cast<DevExpress.XtraTab.XtraTabPage>().First(p => p.Name == "FAKTURAHISTORIKK");
                    var invoices = All<QuadaNix.Egenskapsbilder.FakturaHistorikk>(g).Single();
                    start.Answering<QuadaNix.Dialogbilder.ChooseInvPeriod, int>(d => true, d =>
                    {
                        var edit = Field<SeldaNex.cJTLookUpEdit>(d, "com_period_from");
                        User.Press(All<Button>(edit).Single());
                        var list = (ListView)((ToolStripControlHost)Field<ToolStripDropDown>(edit, "dropDown").Items[0]).Control;
                        pick = list.FocusedItem.Index > 0 ? list.FocusedItem.Index - 1 : 1;
                        var row = list.GetItemRect(pick);
                        Assert.True(list.ClientRectangle.Contains(row), "the row " + row + " is outside the list's " + list.ClientRectangle);
                        var rows = Field<Control>(list, "item_control");
                        User.MouseClick(rows, row.X + 5, row.Y - rows.Top + row.Height / 2);
                        Application.DoEvents();
                        picked = edit.EditValue;
                        User.Press(All<DevExpress.XtraEditors.SimpleButton>(d).First(b => b.Text != "OK"));
                    }, () => { User.Tool(invoices.Controls.OfType<QuadaNix.cJTDevExToolStrip>().Single(), "GenerateInvoicingData"); return 0; });
                }));
            Assert.Equal(pick + 1, Convert.ToInt32(picked));
        }

        /// <summary>
        /// Koder → Tekstarkiv: a text's heading edited in its cell (clicked twice), then a click low in
        /// the text area below gives the text the keyboard, whose first line stands below the area's
        /// caption "Tekst".
        /// </summary>
        [Fact]
        public void TextArchivesTextTakesTheKeysAfterACellsEdit()
        {
            string code = DatabaseStandIn.NewKey("T").Substring(0, 10);
            ReportAdminClicksTests.Root("insert into t52tekst_arkiv (tekst_k, type, overskrift_no) values ('" + code + "', 'A', 'Tekst " + code + "');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    main.Show();
                    main.Activate();
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Koder", "Tekstarkiv");
                    var form = Field<Control>(All<QuadaNix.cJTAdminPanel>(User.Explorer(main)).Single(), "pan_detail").Controls.OfType<QuadaNix.cTextArchiveForm>().Single(f => !f.IsDisposed);
                    var grid = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_master");
                    var table = All<DataGridView>(grid).First();
                    var at = table.GetCellDisplayRectangle(table.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == "Overskrift").Index, User.Row(grid, code), false);
                    for (int click = 0; click < 2; click++)
                    {
                        User.MouseClick(table, at.X + at.Width / 2, at.Y + at.Height / 2);
                        Application.DoEvents();
                    }
                    Assert.True(table.IsCurrentCellInEditMode, "the cell's editor is not open");
                    table.EditingControl.Focus();
                    var text = All<DevExpress.XtraRichEdit.RichEditControl>(form.RTFTextBox).Single();
                    User.MouseClick(text, text.Width / 2, text.Height - 20);
                    Application.DoEvents();
                    Assert.True(text.Focused, "the text has not the keyboard");
                    var caption = All<SeldaNex.cJTLabel>(text.Parent.Parent).Single(l => l.Text == "Tekst");
                    Assert.True(text.GetPositionFromCharIndex(0).Y >= caption.Bottom, "the text starts at " + text.GetPositionFromCharIndex(0) + ", behind its caption " + caption.Bounds);
                }
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from t52tekst_arkiv where tekst_k = '" + code + "';");
            }
        }
    }
}
