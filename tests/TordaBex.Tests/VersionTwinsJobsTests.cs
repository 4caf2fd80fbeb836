using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>The main window, opened once behind the licence check for the jobs that reach both versions' classes.</summary>
    public sealed class VersionTwinsMainWindow : IDisposable
    {
        internal readonly BehindLicence Start;

        public VersionTwinsMainWindow()
        {
            Start = BehindLicence.Open("FENRIVIO");
        }

        public void Dispose()
        {
            Start.Dispose();
        }
    }

    /// <summary>
    /// Jobs of the main window that reach the other version's twin of a class mended before: a
    /// chart's row opened through the event the list hands it to (SeldaNex.cJTEvent "Get" →
    /// cObjectWindow → SeldaNex's chart form over WELDEBEX.cMDCharts), and a job specification's
    /// condition selected in the explorer (QuadaNix's form over FDVSQL.cJSConditionReading) and
    /// saved with the explorer's Save.
    /// </summary>
    public class VersionTwinsJobsTests : IClassFixture<VersionTwinsMainWindow>
    {
        readonly BehindLicence start;
        readonly JTDBConn.cDBConn conn;

        public VersionTwinsJobsTests(VersionTwinsMainWindow window)
        {
            start = window.Start;
            conn = JTDBConn.cActiveConn.ActiveConn;
            start.Prompts.Clear();
        }

        QuadaNix.cJTExplorerTL Explorer
        {
            get { return WindowParts.Field<QuadaNix.cJTExplorerTL>(start.Form, "jtexplorer"); }
        }

        void Insert(string table, params object[] values)
        {
            DatabaseStandIn.Insert(conn, table, values);
        }

        DataRow Row(string sql)
        {
            var dt = new DataTable();
            Assert.Equal("OK", conn.GetDataTable(ref dt, sql));
            Assert.Equal(1, dt.Rows.Count);
            return dt.Rows[0];
        }

        void NoPrompts()
        {
            Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
        }

        // A condition on new equipment, of a parameter measured as a number.
        int NewCondition(string name)
        {
            int equipment = DatabaseStandIn.NewNumber();
            Insert("utstyr", "objid", "int", equipment, "nivaa", "int", 5, "kategori", "varchar2", "U", "utstyr_k", "varchar2", DatabaseStandIn.NewKey("E"),
                "navn", "varchar2", name);
            string type = DatabaseStandIn.NewKey("M");
            Insert("t157maletype", "maletype", "varchar2", type, "verditype", "varchar2", "N", "beskrivelse_no", "varchar2", name);
            int parameter = DatabaseStandIn.NewNumber();
            Insert("t159tilstandsparam", "paramnr", "int", parameter, "maletype", "varchar2", type, "navn", "varchar2", name);
            int condition = DatabaseStandIn.NewNumber();
            Insert("t160tilstander", "objectid", "int", condition, "uts_objectid", "int", equipment, "paramnr", "int", parameter, "beskrivelse", "varchar2", name);
            return condition;
        }

        [Fact]
        public void ConditionOfAJobSpecificationSelectedInTheExplorerSavesItsLimit()
        {
            int condition = NewCondition("Slitasje");
            int jobspec = DatabaseStandIn.NewNumber();
            Insert("t246js_tilstander", "tilst_objectid", "int", condition, "js_objectid", "int", jobspec, "styring", "varchar2", "V", "ovre_verdi", "double", 10);

            var node = new FDVSQL.cNodeType(ActiveDatabase.DatabaseHandler) { ObjectCategory = "TRJS", NodeCode = jobspec.ToString(), ParentNodeCode = condition.ToString() };
            node.NodeName = node.NodeCode;
            node.ShowList = false;
            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("TreeNodeSelectedFromTree", node));
            var form = WindowParts.All<QuadaNix.cJSConditionReadingForm>(Explorer).FirstOrDefault(f => !f.IsDisposed);
            Assert.True(form != null, "no form; prompts: " + string.Join(" | ", start.Prompts));
            DataRow limits = form.FormDataSet.Tables["t246js_tilstander"].Rows[0];
            Assert.Equal(10.0, Convert.ToDouble(limits["ovre_verdi"]));
            limits["ovre_verdi"] = 12;
            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("Save"));
            NoPrompts();
            Assert.Equal(12.0, Convert.ToDouble(Row("select ovre_verdi from t246js_tilstander where tilst_objectid = " + condition + " and js_objectid = " + jobspec)["ovre_verdi"]));
        }
    }
}
