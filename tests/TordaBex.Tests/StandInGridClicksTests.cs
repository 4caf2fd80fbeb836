using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// The DevExpress stand-in's grids as a user clicks them: a detail grid whose rows
    /// change under its focused row, the first click on a cell that opens its editor, a date cell
    /// left with a text that is no date.
    /// </summary>
    public class StandInGridClicksTests
    {
        static string Text(string sql) => ReportAdminClicksTests.Text(sql);
        static void Root(string sql) => ReportAdminClicksTests.Root(sql);

        // A click of the left button in the middle of a cell of the grid's table.
        internal static void ClickCell(DataGridView table, int row, string caption)
        {
            var at = table.GetCellDisplayRectangle(table.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == caption).Index, row, false);
            User.MouseClick(table, at.X + at.Width / 2, at.Y + at.Height / 2);
            Application.DoEvents();
        }

        /// <summary>
        /// Koder → Måletyper: with the second value of a type of two values focused, a click on a
        /// type of one value shows that one, focused; its description typed and saved is the value's.
        /// </summary>
        [Fact]
        public void AClickOnATypeOfFewerValuesShowsItsValues()
        {
            string many = DatabaseStandIn.NewKey("M").Substring(0, 10), few = DatabaseStandIn.NewKey("M").Substring(0, 10);
            Root("insert into t157maletype (maletype, beskrivelse_no, verditype) values ('" + many + "', 'To verdier', 'N'), ('" + few + "', 'En verdi', 'N');"
                + "insert into t158maletype_verdi (maletype, rang, beskrivelse_no) values ('" + many + "', 1, 'En'), ('" + many + "', 2, 'To'), ('" + few + "', 1, 'En');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    main.Show();
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Koder", "Måletyper");
                    var form = All<QuadaNix.cConditionList>(User.Explorer(main)).Single(f => !f.IsDisposed);
                    QuadaNix.cJTDetailGridControl grid = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_master"), values = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_detail");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)values.MainView;
                    User.Row(grid, many);
                    ClickCell(All<DataGridView>(values).First(), 1, "Beskrivelse");
                    Assert.Equal(1, view.FocusedRowHandle);
                    User.Row(grid, few);
                    Assert.Equal(new[] { few }, Enumerable.Range(0, view.RowCount).Select(r => Convert.ToString(view.GetRowCellValue(r, "maletype"))).ToArray());
                    Assert.Equal(0, view.FocusedRowHandle);
                    ReportAdminClicksTests.TypeInRow(values, view.FocusedRowHandle, "beskrivelse_no", "Endret " + few);
                    User.Click(main, "Save");
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
                Assert.Equal("Endret " + few, Text("select beskrivelse_no from t158maletype_verdi where maletype = '" + few + "'"));
            }
            finally
            {
                Root("delete from t158maletype_verdi where maletype in ('" + many + "', '" + few + "'); delete from t157maletype where maletype in ('" + many + "', '" + few + "');");
            }
        }

        /// <summary>
        /// A monthly contract's Fakturering tab: "Lag fakturagrunnlag" for two months lists the
        /// contract's two invoices in its empty invoicing basis; the first click on the grid's current
        /// cell (a text cell) opens its editor; its edit cancelled, both invoices ticked as checked
        /// and saved with the tab's Lagre are checked.
        /// </summary>
        [Fact]
        public void TheFirstClickOnANewInvoicesTextCellOpensItsEditor()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
                Assert.Equal("2", StandInEditorsTests.InContract(start, g =>
                {
                    var tabs = (DevExpress.XtraTab.XtraTabControl)Field<QuadaNix.cDetPanel>(All<QuadaNix.LeiekontraktUI>(g).First(), "pan_detpanel").PanTabControl;
                    tabs.SelectedTabPage = tabs.TabPages.Cast<DevExpress.XtraTab.XtraTabPage>().First(p => p.Name == "FAKTURAHISTORIKK");
                    var invoices = All<QuadaNix.Egenskapsbilder.FakturaHistorikk>(g).Single();
                    var basis = (RentalModule.View.InvoiceList)invoices.GetType().GetProperty("InvoiceListOut", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(invoices);
                    var view = (DevExpress.XtraGrid.Views.Grid.GridView)Field<DevExpress.XtraGrid.GridControl>(basis, "gridControl1").MainView;
                    Assert.Equal(0, view.DataRowCount);
                    start.Answering<Form, int>(d => All<DevExpress.XtraEditors.SimpleButton>(d).Any(b => b.Text == "OK"), d =>
                    {
                        // (January to February.)
                        if (d is QuadaNix.Dialogbilder.ChooseInvPeriod)
                            foreach (string period in new[] { "from", "to" })
                                Field<SeldaNex.cJTLookUpEdit>(d, "com_period_" + period).EditValue = period == "from" ? 1 : 2;
                        User.Press(All<DevExpress.XtraEditors.SimpleButton>(d).First(b => b.Text == "OK"));
                    }, () => { User.Tool(invoices.Controls.OfType<QuadaNix.cJTDevExToolStrip>().Single(), "GenerateInvoicingData"); return 0; });
                    Assert.Equal(2, view.DataRowCount);
                    var table = All<DataGridView>(basis).First(t => t.Parent is DevExpress.XtraGrid.GridControl);
                    ClickCell(table, table.CurrentCell.RowIndex, table.CurrentCell.OwningColumn.HeaderText);
                    Assert.True(table.IsCurrentCellInEditMode, "the cell's editor is not open");
                    Assert.Same(table.CurrentCell.OwningColumn.Tag, view.FocusedColumn);
                    table.CancelEdit();
                    table.EndEdit();
                    for (int row = 0; row < view.DataRowCount; row++)
                        view.SetRowCellValue(row, "IsChecked", true);
                    User.Tool(invoices.Controls.OfType<QuadaNix.cJTDevExToolStrip>().Single(), "Save");
                }, "select count(*) from leaout where lealease_id = {0} and check_flag <> 0 and check_id is not null"));
        }

        /// <summary>
        /// Konfigurasjon → Databasejobber: two jobs' Neste kjøring, each cell's date editor opened
        /// (two clicks), emptied and given a text that is no date ("45.13.2026", "ikkedato"), then
        /// left and saved: each job keeps its date, on screen and in the table.
        /// </summary>
        [Fact]
        public void ADateCellLeftWithNoDateKeepsItsDate()
        {
            string[] jobs = { DatabaseStandIn.NewKey("J"), DatabaseStandIn.NewKey("J") };
            foreach (string job in jobs)
                Root("insert into t184db_jobber (jobbid, navn, neste_tid, intervall, kommando, status, jobbtype) select nvl(max(jobbid), 0) + 1, '" + job + "', '2026-12-20', 'sysdate+1', 'jobt_dbpk.genmaltall_aostatus', 'Stoppet', 'A' from t184db_jobber;");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    main.Show();
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Databasejobber");
                    var grid = All<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cDBJobsForm>(User.Explorer(main)).Single(f => !f.IsDisposed)).Single(g => g.Name == "DBJOBS");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    var table = All<DataGridView>(grid).First();
                    var date = view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Single(c => c.FieldName == "neste_tid");
                    for (int i = 0; i < jobs.Length; i++)
                    {
                        int row = User.Row(grid, jobs[i]);
                        ClickCell(table, row, "Neste kjøring");
                        ClickCell(table, row, "Neste kjøring");
                        var editor = (DevExpress.XtraEditors.TextEdit)view.ActiveEditor;
                        editor.MaskBox.Text = "";
                        foreach (char key in new[] { "45.13.2026", "ikkedato" }[i])
                            editor.MaskBox.SelectedText = key.ToString();
                        ClickCell(table, row, "Intervall");
                        Assert.Null(view.ActiveEditor);
                        Assert.Equal(string.Format("{0:d}", new DateTime(2026, 12, 20)), view.GetRowCellDisplayText(row, date));
                    }
                    User.Click(main, "Save");
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
                Assert.Equal("2026-12-20,2026-12-20", Text("select group_concat(date_format(neste_tid, '%Y-%m-%d')) from t184db_jobber where navn in ('" + string.Join("', '", jobs) + "')"));
            }
            finally
            {
                Root("delete from t184db_jobber where navn in ('" + string.Join("', '", jobs) + "');");
            }
        }
    }
}
