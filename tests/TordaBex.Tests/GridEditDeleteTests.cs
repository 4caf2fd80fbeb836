using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// A saved search's name open for editing in Lagrede søk when a navigator button is
    /// clicked, and the setup grids' Slett (Konfigurasjon → Parametere).
    /// </summary>
    public class GridEditDeleteTests
    {
        /// <summary>
        /// Lagrede søk: a saved search's name cell clicked twice (its editor opens), then the
        /// navigator's Søk clicked: the editor closes with no exception (the column's control is FDVLib's),
        /// Søk opens and the saved search stays as it was.
        /// </summary>
        [Fact]
        public void ANavigatorButtonClosesASavedSearchsNameEditor()
        {
            string name = DatabaseStandIn.NewKey("Mitt søk ");
            int index = 100000 + DatabaseStandIn.NewNumber();
            var thrown = new System.Collections.Generic.List<string>();
            System.Threading.ThreadExceptionEventHandler record = (sender, e) => thrown.Add(e.Exception.GetType().Name + ": " + e.Exception.Message);
            Application.ThreadException += record;
            ReportAdminClicksTests.Root("insert into brukersporringer (brukerid, indeks, kategori, apptype, objvariant, navn, navn_no, navn_en, objtabell, sql_tekst) values ('DRAVORIA', " + index + ", 'U', 'FENRIVIO', 'SEARCH', '" + name + "', '" + name + "', '" + name + "', 'utstyr', 'select * from utstyr where objid = -1');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    main.Show();
                    main.Activate();
                    var saved = All<SeldaNex.cJTListGrid>(User.Module(main, "Lagrede søk").ControlContainer).First();
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)saved.MainView;
                    var table = All<DataGridView>(saved).First();
                    var cell = table.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>()).First(c => c.Visible && name.Equals(Convert.ToString(c.Value)));
                    var at = table.GetCellDisplayRectangle(cell.ColumnIndex, cell.RowIndex, false);
                    for (int click = 0; click < 2; click++)
                    {
                        User.MouseClick(table, at.X + at.Width / 2, at.Y + at.Height / 2);
                        Application.DoEvents();
                    }
                    Assert.True(view.ActiveEditor != null, "the name's editor is not open");
                    User.MouseClick(All<Button>(User.Navigator(main)).Single(b => b.Text == "Søk"));
                    Application.DoEvents();
                    Assert.Equal("", string.Join(" | ", thrown.Concat(start.Prompts)));
                    Assert.Null(view.ActiveEditor);
                    Assert.Equal("Søk", User.Navigator(main).ActiveGroup.Caption);
                }
                Assert.Equal(name, ReportAdminClicksTests.Text("select navn from brukersporringer where indeks = " + index));
            }
            finally
            {
                Application.ThreadException -= record;
                ReportAdminClicksTests.Root("delete from brukersporringer where indeks = " + index + ";");
            }
        }

        /// <summary>
        /// Konfigurasjon → Parametere: two parameters of one's own, each selected and deleted with
        /// the grid's Slett, leave the grid; the grid's Save takes them out of jtparameters.
        /// </summary>
        [Fact]
        public void ParametersAreDeletedWithTheGridsSlett()
        {
            string first = DatabaseStandIn.NewKey("P"), second = DatabaseStandIn.NewKey("P");
            ReportAdminClicksTests.Root("insert into jtparameters (parametername, parametervalue, isytype, standard) values ('" + first + "', '1', 'ISYJT', 'J'), ('" + second + "', '2', 'ISYJT', 'J');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Parametere");
                    var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cJTSetupForm>(User.Explorer(main)).Single(), "gridC_master");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    foreach (string name in new[] { first, second })
                    {
                        User.Row(grid, name);
                        User.Tool(grid, "DeleteConfig");
                        Assert.DoesNotContain(name, Enumerable.Range(0, view.RowCount).Select(r => Convert.ToString(view.GetRowCellValue(r, "parametername"))));
                    }
                    User.Tool(grid, "Save");
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
                Assert.Equal("0", ReportAdminClicksTests.Text("select count(*) from jtparameters where parametername in ('" + first + "', '" + second + "')"));
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from jtparameters where parametername in ('" + first + "', '" + second + "');");
            }
        }

        /// <summary>
        /// Søk's result opened for editing (Rediger data); its rows deleted one after the
        /// other in the order of the list's table, so that each deleted row stays (as deleted)
        /// before the next: each delete takes the row chosen, and none is left.
        /// </summary>
        [Fact]
        public void AnEditedSearchResultDeletesTheRowsChosenOneAfterTheOther()
        {
            string key = DatabaseStandIn.NewKey("Ventil ");
            foreach (string n in new[] { "1", "2", "3" })
                WorkOrderClicksTests.NewEquipment(key + " " + n);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Søk");
                var search = All<SeldaNex.cSearch>(User.Navigator(main)).First();
                Field<Control>(search, "txb_search1").Text = key;
                User.Press(Field<SeldaNex.cJTButton>(search, "btn_search"));
                User.Click(main, "Search_EditSearchData");
                var edit = Application.OpenForms.OfType<SeldaNex.ISYMain>().Last(w => w != main && !w.IsDisposed);
                try
                {
                    var list = User.List(edit);
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)list.MainView;
                    foreach (string name in ((System.Data.DataTable)list.DataSource).Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToString(r["navn"])).ToList())
                    {
                        User.Row(list, name);
                        User.Click(edit, "DeleteRow");
                    }
                    Assert.Equal("", string.Join(", ", Enumerable.Range(0, view.RowCount).Select(r => Convert.ToString(view.GetRowCellValue(r, "navn")))));
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                }
                finally
                {
                    edit.Dispose();
                }
            }
        }
    }
}
