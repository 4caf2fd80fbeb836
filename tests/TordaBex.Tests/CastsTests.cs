using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WindowParts;
using static TordaBex.Tests.WorkOrderClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// The casts and joins in the windows' grids, from the main window behind the licence
    /// check: a toolbar button of a grid (QuadaNix's, raising FDVSQL's event arguments) in an
    /// order, an analysis and the areas' code list.
    /// </summary>
    public class CastsTests
    {
        /// <summary>
        /// Bestillinger: a new order's "Legg til artikkel" opens the article list; the article
        /// picked there becomes a line of the order, saved with it.
        /// </summary>
        [Fact]
        public void AddArticleInAnOrdersLinesAddsThePickedArticle()
        {
            string article = DatabaseStandIn.NewKey("A").ToUpper(), order = DatabaseStandIn.NewKey("BESTILLING ").ToUpper();
            DatabaseStandIn.Insert(Conn, "t45reserve_del", "resdel_k", "varchar2", article, "navn", "varchar2", "Kilerem " + article, "enhet", "varchar2", "STK");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "Bestillinger");
                User.Click(main, "NewEvent");
                var window = User.Window();
                var lines = All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "ANMODNLINJER_DENNE");
                start.Answering<SeldaNex.cJTObjectLOV, int>(l => true, list =>
                {
                    User.Row(All<SeldaNex.cJTListGrid>(list).Single(), article);
                    User.Click(list, "OK");
                }, () => { User.Tool(lines, "AddArticle"); return 0; });
                User.Type(window, "bestinfo_t", order);
                User.Click(window, "Save");
                window.Close();
                start.CloseDialogs();
                Assert.Equal("", string.Join("\n", start.Prompts));
                Assert.Equal("STK", Rows("select l.enh from t10bestillings_linje l, t09bestilling b where l.bestref_k = b.bestref_k and b.bestinfo_t = '" + order + "' and l.resdel_k = '" + article + "'").Rows[0][0]);
            }
        }

        /// <summary>
        /// RCM: in an analysis window, a task's "Ny jobbspesifikasjon fra analysen" makes a job
        /// specification on the analysis' equipment, named as the task.
        /// </summary>
        [Fact]
        public void NewJobSpecificationFromAnAnalysisTask()
        {
            int objid = NewEquipment(DatabaseStandIn.NewKey("Vifte "));
            int analysis = DatabaseStandIn.NewNumber();
            string task = DatabaseStandIn.NewKey("Rens filter ");
            DatabaseStandIn.Insert(Conn, "t163rcm_analyse", "analyse_id", "int", analysis, "kategori", "varchar2", "RCM", "revisjon", "varchar2", "0", "objid", "int", objid);
            DatabaseStandIn.Insert(Conn, "rcm_vedltilt", "analyse_id", "int", analysis, "vedltilt_id", "int", 1, "vedltype", "varchar2", "FV", "interv", "int", 3, "interv_enh", "varchar2", "MND", "kommentar", "varchar2", task);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Module(main, "RCM");
                User.Node(main, T("Analyser", "Analyses"));
                User.Row(User.List(main), analysis.ToString(), true);
                var window = User.Window();
                var tasks = All<QuadaNix.cJTDetailGridControl>(window).Single(g => g.Name == "RCM_VEDLTILT");
                User.Row(tasks, task);
                start.Answering<SeldaNex.cObjectWindow, int>(w => w != window, spec =>
                {
                    ((SeldaNex.cJobSpecificationForm)spec.ObjectForm).Save();
                    spec.Close();
                }, () => { User.Tool(tasks, "RCM_PackOneJob"); return 0; });
                window.Close();
                Assert.Empty(start.Prompts);
                Assert.Equal("3 MND", Rows("select tidant_forf, hvatid_forf from t29jobb_spesifikasjon where objid = " + objid + " and ovskrift = '" + task + "'").Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]).Single());
            }
        }

        /// <summary>
        /// Administrasjon → Koder → Områder: the grid's "Ny" adds a row, with no message; an area's
        /// discount rate and lifetime typed in the grid are saved by Lagre.
        /// </summary>
        [Fact]
        public void NewInTheAreasCodeListAddsARowAndAnAreaIsSaved()
        {
            int objid = DatabaseStandIn.NewNumber();
            string code = DatabaseStandIn.NewKey("O").Substring(0, 10);
            DatabaseStandIn.Insert(Conn, "utstyr", "objid", "int", objid, "nivaa", "int", 1, "kategori", "varchar2", "U", "utstyr_k", "varchar2", "AREA", "k1", "varchar2", code, "navn", "varchar2", "Område " + code, "timestamp", "int", 1);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Koder", "Områder");
                    var grid = All<QuadaNix.cJTDetailGridControl>(User.Explorer(main)).Single();
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    int rows = view.RowCount;
                    User.Tool(grid, "NewRel");
                    Assert.Empty(start.Prompts);
                    Assert.Equal(rows + 1, view.RowCount);
                    ReportAdminClicksTests.TypeInRow(grid, User.Row(grid, code), "diskont", "4", "anl_levetid", "30");
                    User.Click(main, "Save");
                    Assert.Empty(start.Prompts);
                }
                Assert.Equal("4 30", Rows("select diskont, anl_levetid from utstyr where objid = " + objid).Rows.Cast<DataRow>().Select(r => r[0] + " " + r[1]).Single());
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from utstyr where objid = " + objid + ";");
            }
        }
    }
}
