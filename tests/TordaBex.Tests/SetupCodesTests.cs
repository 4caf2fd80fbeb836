using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// Setup data as a new user meets it: the measurement types' code form, the
    /// customers listed under their type, a key-figure chart on my page, and a key-figure type made
    /// with its procedure and generated.
    /// </summary>
    public class SetupCodesTests
    {
        static string Text(string sql) => ReportAdminClicksTests.Text(sql);
        static void Root(string sql) => ReportAdminClicksTests.Root(sql);

        /// <summary>
        /// Koder → Måletyper: the types' grid lists t157maletype (the setup's TALL); a type added
        /// with the grid's Ny, typed and saved with the ribbon's Lagre, is in the table.
        /// </summary>
        [Fact]
        public void MeasurementTypesAreListedAndOneAdded()
        {
            string type = DatabaseStandIn.NewKey("M").Substring(0, 10);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Koder", "Måletyper");
                    var grid = Field<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cConditionList>(User.Explorer(main)).Single(f => !f.IsDisposed), "gridC_master");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    Assert.Contains(Enumerable.Range(0, view.RowCount), r => Convert.ToString(view.GetRowCellValue(r, "maletype")) == "TALL");
                    User.Tool(grid, "NewRel");
                    ReportAdminClicksTests.TypeInRow(grid, view.FocusedRowHandle, "maletype", type, "beskrivelse_no", "Type " + type, "verditype", "N");
                    User.Click(main, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                Assert.Equal("Type " + type, Text("select beskrivelse_no from t157maletype where maletype = '" + type + "'"));
            }
            finally
            {
                Root("delete from t157maletype where maletype = '" + type + "';");
            }
        }

        /// <summary>
        /// Koder → Måletyper: two types made with the types' grid's Ny and saved; the second's row
        /// clicked, a value added with the values' grid's Ny, typed and saved is the second type's.
        /// </summary>
        [Fact]
        public void AValueTypedUnderTheClickedTypeIsItsValue()
        {
            string first = DatabaseStandIn.NewKey("M").Substring(0, 10), second = DatabaseStandIn.NewKey("M").Substring(0, 10);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Koder", "Måletyper");
                    var form = All<QuadaNix.cConditionList>(User.Explorer(main)).Single(f => !f.IsDisposed);
                    QuadaNix.cJTDetailGridControl grid = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_master"), values = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_detail");
                    foreach (string type in new[] { first, second })
                    {
                        User.Tool(grid, "NewRel");
                        ReportAdminClicksTests.TypeInRow(grid, ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).FocusedRowHandle, "maletype", type, "beskrivelse_no", "Type " + type, "verditype", "N");
                    }
                    User.Click(main, "Save");
                    User.Row(grid, second);
                    User.Tool(values, "NewRel");
                    ReportAdminClicksTests.TypeInRow(values, ((DevExpress.XtraGrid.Views.Base.ColumnView)values.MainView).FocusedRowHandle, "rang", "1", "beskrivelse_no", "Verdi " + second);
                    User.Click(main, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                Assert.Equal(second, Text("select maletype from t158maletype_verdi where beskrivelse_no = 'Verdi " + second + "'"));
            }
            finally
            {
                Root("delete from t158maletype_verdi where beskrivelse_no = 'Verdi " + second + "'; delete from t157maletype where maletype in ('" + first + "', '" + second + "');");
            }
        }

        /// <summary>
        /// Kunder → Betalende kunder → the setup's type Leietakere → Ny kunde/kontakt: the customer
        /// saved with the type picked in its window is listed under the type in the tree.
        /// </summary>
        [Fact]
        public void ACustomerIsListedUnderItsType()
        {
            string rep = DatabaseStandIn.NewKey("R"), root = "Betalende kunder, eller representanter for betalende kunder";
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Kunder");
                    User.Node(main, root, "Leietakere");
                    User.Click(main, "New_ECOREP");
                    var window = User.Window();
                    User.Type(window, "rep_ident", rep);
                    User.Type(window, "name", "Kunde " + rep);
                    All<SeldaNex.cJTLookUpEdit>(window).First(c => c.Name == "ecorep_type").EditValue = "LEIETAKER";
                    User.Click(window, "Save");
                    window.Close();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                    Assert.Equal("LEIETAKER", Text("select ecorep_type from ecorep where rep_ident = '" + rep + "'"));
                    User.Node(main, root, "Leietakere", ("Kunde " + rep).ToUpper());
                }
            }
            finally
            {
                Root("delete from ecorep where rep_ident = '" + rep + "';");
            }
        }

        /// <summary>
        /// Oppsett av Min side: a panel of the kind "Diagram for nøkkeltall" with a key figure and a
        /// chart type picked from their lists, saved, is the user's panel, which the user's page
        /// then shows as the chart of that key figure.
        /// </summary>
        [Fact]
        public void AKeyFigureChartPanelIsSetUpOnMyPage()
        {
            string name = DatabaseStandIn.NewKey("Diagram");
            string user = DatabaseStandIn.NewKey("M").ToUpper().Substring(0, 10);
            Root("insert into t11bruker (objectid, brukerid, navn, status, type) values (" + DatabaseStandIn.NewNumber() + ", '" + user + "', 'Mia " + user + "', 'I', 'B');");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    string[] titles = ChartPanelOnMyPage(start, user, name);
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                    Assert.Equal(new[] { name }, titles);
                }
                Assert.Equal("MYPAGE", Text("select kategori from brukersporringer where brukerid = '" + user + "' and indeks = 111"));
            }
            finally
            {
                Root("delete from brukersporringer where brukerid = '" + user + "'; delete from t11bruker where brukerid = '" + user + "';");
            }
        }

        /// <summary>Oppsett av Min side: the user's panel 111 made a chart of AOSTATUS named name and saved; the titles of the charts the page then shows.</summary>
        internal static string[] ChartPanelOnMyPage(BehindLicence start, string user, string name)
        {
            var main = (SeldaNex.ISYMain)start.Form;
            string[] titles = null;
            start.Answering<SeldaNex.ISYMain, object>(f => true, setup =>
            {
                try
                {
                    var page = All<QuadaNix.MyPageSetup>(setup).Single();
                    var buttons = All<SeldaNex.cJTButton>(page).ToList();
                    Field<DevExpress.XtraEditors.BaseEdit>(page, "com_profile").EditValue = user;
                    User.Press(buttons[0]);
                    var item = All<QuadaNix.cJTMyPageItemSetup>(setup).First(i => Field<int>(i, "i_panelindeks") == 111);
                    Field<DevExpress.XtraEditors.CheckEdit>(item, "chb_show").Checked = true;
                    Field<DevExpress.XtraEditors.BaseEdit>(item, "navn").EditValue = name;
                    Field<DevExpress.XtraEditors.BaseEdit>(item, "com_type").EditValue = "KPICHART";
                    foreach (string list in new[] { "com_kpichart", "com_kpicharttype" })
                    {
                        var lookup = Field<SeldaNex.cJTLookUpEdit>(item, list);
                        var rows = ((DataTable)lookup.Properties.DataSource).Rows.Cast<DataRow>();
                        lookup.EditValue = rows.First(r => list == "com_kpicharttype" || r[0].ToString() == "AOSTATUS")[0];
                    }
                    User.Click(setup, "Save");
                    User.Press(buttons[1]);
                    titles = All<GarnoVan.cJTKPIChart>(All<QuadaNix.cJTHome>(User.Explorer(setup)).Single()).Select(c => c.Titles[0].Text).ToArray();
                }
                finally
                {
                    setup.Close();
                }
            }, () => { User.Click(main, "ShowMyPageAdminTool"); return null; });
            return titles;
        }

        /// <summary>
        /// A chart panel set up on one's own page (the owner's, DRAVORIA's): with the page shown,
        /// Spesialrapport opens its wizard with no message.
        /// </summary>
        [Fact]
        public void SpesialrapportOpensWithAChartPanelOnMyPage()
        {
            string name = DatabaseStandIn.NewKey("Diagram");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                    ChartPanelOnMyPage(start, "DRAVORIA", name);
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    bool opened = false;
                    start.Answering<SeldaNex.cJTSpecialReportWizard, object>(f => true, f => { opened = true; f.Close(); }, () => { User.Click(main, "JTReports_Wizard"); return null; });
                    Assert.Equal("", string.Join(" | ", start.Prompts));
                    Assert.True(opened);
                }
            }
            finally
            {
                Root("delete from brukersporringer where brukerid = 'DRAVORIA' and (kategori = 'MYPAGE' or kategori = 'NULL');");
            }
        }

        /// <summary>
        /// Konfigurasjon → Måltall: a type added with the grid's Ny, its procedure typed in its
        /// column and saved, is offered by Generer nøkkeltall, whose run makes the type's figures.
        /// </summary>
        [Fact]
        public void AKeyFigureTypeMadeWithItsProcedureIsGenerated()
        {
            string type = DatabaseStandIn.NewKey("T").Substring(0, 10), procedure = "genmaltall_" + type.ToLower();
            Root("set sql_mode = 'ORACLE';\nDELIMITER //\ncreate procedure " + procedure + " as begin insert into jtmaltall (mttype, sortering, tilhorer, verdi_tall, verdi_tekst_no) values ('" + type + "', 1, '" + type + "', 7, 'Sju'); end;\n//\n");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Måltall");
                    var grid = All<QuadaNix.cJTDetailGridControl>(All<QuadaNix.cJTMaltallSetup>(User.Explorer(main)).Single()).Single(g => g.Name == "JTMT");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    Assert.Contains(view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>(), c => c.FieldName == "prosedyrenavn" && c.Visible);
                    User.Tool(grid, "NewRel");
                    ReportAdminClicksTests.TypeInRow(grid, view.FocusedRowHandle, "mttype", type, "beskrivelse_no", "Type " + type, "prosedyrenavn", procedure);
                    User.Click(main, "Save");
                    start.Answering<SeldaNex.cISYDravoRiaGenKPI, object>(f => true, f =>
                    {
                        var kpi = Field<SeldaNex.cJTLookUpEdit>(f, "com_kpi");
                        kpi.EditValue = ((DataTable)kpi.Properties.DataSource).Rows.Cast<DataRow>().First(r => r[1].ToString() == "Type " + type)[0];
                        User.Press(All<DevExpress.XtraEditors.SimpleButton>(f).First());
                        f.Close();
                    }, () => { User.Click(main, "GenerateKPI"); return null; });
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                Assert.Equal("7", Text("select verdi_tall from jtmaltall where mttype = '" + type + "'"));
            }
            finally
            {
                Root("delete from jtmaltall where mttype = '" + type + "'; delete from jtmaltallstyper where mttype = '" + type + "'; drop procedure if exists " + procedure + ";");
            }
        }
    }
}
