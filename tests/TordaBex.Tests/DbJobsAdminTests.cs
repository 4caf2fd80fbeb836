using System.Linq;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// The DBJOBS node: Administrasjon → Konfigurasjon → Databasejobber opens the database jobs'
    /// form (cDBJobsForm) in the admin panel.
    /// </summary>
    public class DbJobsAdminTests
    {
        /// <summary>
        /// The node shows the form with the grid DBJOBS, which lists a job of t184db_jobber under
        /// its captions, with no message; the job's interval, changed in the grid and saved with
        /// the ribbon's Save, is in the table (on the stand-in no job stands in dba_jobs, so only
        /// the table changes).
        /// </summary>
        [Fact]
        public void DbJobsNodeListsAJobAndSavesItsInterval()
        {
            string name = DatabaseStandIn.NewKey("J");
            ReportAdminClicksTests.Root("insert into t184db_jobber (jobbid, navn, intervall, kommando, status, jobbtype) select nvl(max(jobbid), 0) + 1, '" + name + "', 'sysdate+1', 'jobt_dbpk.genmaltall_aostatus', 'Stoppet', 'A' from t184db_jobber;");
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Module(main, "Administrasjon");
                    User.Node(main, "Konfigurasjon", "Databasejobber");
                    var form = All<QuadaNix.cDBJobsForm>(User.Explorer(main)).Single(f => !f.IsDisposed);
                    var grid = All<QuadaNix.cJTDetailGridControl>(form).Single(g => g.Name == "DBJOBS");
                    var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
                    Assert.Equal(new[] { "Navn", "Neste kjøring", "Intervall", "Kommando", "Status", "Type" }, view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Where(c => c.Visible).Select(c => c.Caption));
                    int row = User.Row(grid, name);
                    view.SetRowCellValue(row, "intervall", "sysdate+7");
                    User.Click(main, "Save");
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                }
                Assert.Equal("sysdate+7", ReportAdminClicksTests.Text("select intervall from t184db_jobber where navn = '" + name + "'"));
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from t184db_jobber where navn = '" + name + "';");
            }
        }
    }
}
