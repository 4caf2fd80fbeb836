using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CommonLibraries.DatabaseManager;
using JTDBConn;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The database-update job (cJTDBUpdate.UpdateISYDravoRiaDBFromRes), run by the database's owner
    /// on an existing database as the update window (cISYDravoRiaDBUpdateForm) runs it: WELDEBEX's
    /// over DBscripts' DBScripts, and FDVSQL's over FDVDBScripts. It runs in a database of its own,
    /// dravoria_upd (db/start.sh makes it with db/schema.sql only), which each test first empties
    /// and gives what an older version's update left: the setup tables and a customer row of the
    /// version before the current one (without a licence: an existing database asks none).
    /// </summary>
    public class DatabaseUpdateTests : IDisposable
    {
        const string Db = "dravoria_upd";
        readonly string temp = Path.Combine(Path.GetTempPath(), DatabaseStandIn.NewKey("dbupd"));
        readonly Hashtable jtArgs = JTLib.cStartData.JTArgs;
        readonly Hashtable fdvArgs = FDVLib.cStartData.JTArgs;
        readonly string jtTemp = JTLib.cStartData.JTTempPath;
        readonly string fdvTemp = FDVLib.cStartData.JTTempPath;
        readonly DatabaseHandler active = ActiveDatabase.DatabaseHandler;
        readonly cDBConn activeConn = cActiveConn.ActiveConn;

        public DatabaseUpdateTests()
        {
            DatabaseStandIn.EnsureStarted();
            Directory.CreateDirectory(temp);
            // The README's provider arguments, read as the start reads them.
            JTLib.cStartData.JTArgs = new Hashtable();
            FDVLib.cStartData.JTArgs = new Hashtable();
            foreach (string arg in new[] { "DBProviderType=" + DatabaseStandIn.ProviderType, "DBProvider=" + DatabaseStandIn.Provider })
            {
                JTLib.cStartData.ParseJTParameter(arg, "commandline");
                FDVLib.cStartData.ParseJTParameter(arg, "commandline");
            }
            JTLib.cStartData.JTTempPath = temp;
            FDVLib.cStartData.JTTempPath = temp;
            // Logged on to the database, as the program is when it opens the update window.
            ActiveDatabase.DatabaseHandler = new DatabaseHandler(DatabaseStandIn.User, Db, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            cActiveConn.ActiveConn = ActiveDatabase.DatabaseHandler;
        }

        public void Dispose()
        {
            JTLib.cStartData.JTArgs = jtArgs;
            FDVLib.cStartData.JTArgs = fdvArgs;
            JTLib.cStartData.JTTempPath = jtTemp;
            FDVLib.cStartData.JTTempPath = fdvTemp;
            ActiveDatabase.DatabaseHandler = active;
            cActiveConn.ActiveConn = activeConn;
            Directory.Delete(temp, true);
        }

        static cDBConn Owner()
        {
            var conn = new cDBConn(DatabaseStandIn.User, Db, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            Assert.Equal("OK", conn.DBStatus());
            return conn;
        }

        /// <summary>The database as an older version's update left it (see the class), with what db/schema.sql gives (Oracle's own).</summary>
        static void OlderDatabase(string version, [System.Runtime.CompilerServices.CallerFilePath] string thisFile = "")
        {
            cDBConn conn = Owner();
            var objects = new DataTable();
            Assert.Equal("OK", conn.GetDataTable(ref objects, "select table_name, table_type from information_schema.tables where table_schema = database()"));
            string[] builtIn = Regex.Matches(File.ReadAllText(Path.Combine(Path.GetDirectoryName(thisFile), "..", "..", "db", "schema.sql")), @"^CREATE OR REPLACE VIEW (\S+) AS", RegexOptions.Multiline)
                .Cast<Match>().Select(m => m.Groups[1].Value.ToLower()).ToArray();
            foreach (var type in new[] { "VIEW", "SEQUENCE", "BASE TABLE" })
            {
                string[] names = objects.Rows.Cast<DataRow>().Where(r => r["table_type"].ToString() == type && !builtIn.Contains(r["table_name"].ToString().ToLower())).Select(r => r["table_name"].ToString()).ToArray();
                int done = 0;
                conn.NewNonQueryCommand("drop " + (type == "BASE TABLE" ? "table" : type.ToLower()) + " " + string.Join(", ", names));
                Assert.True(names.Length == 0 || conn.ExecuteNonQuerySQL(ref done) == "OK");
            }
            var upd = new WELDEBEX.cJTDBUpdate(DatabaseStandIn.User.ToUpper(), DatabaseStandIn.Password, Db);
            upd.ExecuteTextFile("jt_setuptabs_tab");
            upd.Dispose();
            int rows = 0;
            conn.NewInsertCommand("insert into jt_kunde (pos, kundenr, navn, dbversjon) values (?, ?, ?, ?)");
            conn.NewParameterValue("Insert", "pos", "number", 0, 1);
            conn.NewParameterValue("Insert", "kundenr", "varchar2", 30, "1");
            conn.NewParameterValue("Insert", "navn", "varchar2", 100, "Test");
            conn.NewParameterValue("Insert", "dbversjon", "varchar2", 30, version);
            Assert.Equal("OK", conn.ExecuteInsertSQL(ref rows));
        }

        static bool Exists(string table)
        {
            int n = -1;
            Assert.Equal("OK", Owner().GetInteger("select count(*) from information_schema.tables where table_schema = database() and table_name = '" + table + "'", ref n));
            return n == 1;
        }

        DataTable Log(string file)
        {
            var ds = new DataSet();
            ds.ReadXml(temp + "\\" + file);
            return ds.Tables.Count > 0 ? ds.Tables[0] : new DataTable();
        }

        static string Errors(DataTable log)
        {
            return string.Join("\n", log.Rows.Cast<DataRow>().Select(r => r["ScriptName"] + ": " + r["ScriptCommand"] + " -> " + r["ErrorText"]));
        }

        /// <summary>
        /// The update window's steps (btnconnect_Click, then RunUpdate) on the database, through
        /// WELDEBEX's job: the scripts and the sequences, as the window's checkboxes choose them.
        /// </summary>
        static string RunWeldebexJob()
        {
            var upd = new WELDEBEX.cJTDBUpdate(DatabaseStandIn.User.ToUpper(), DatabaseStandIn.Password, Db);
            try
            {
                Assert.Equal("OK", upd.DBStatus);
                Assert.True(upd.CheckValidDBOwner(DatabaseStandIn.User));
                Assert.Equal("OK", upd.CheckNewDB());
                return upd.UpdateISYDravoRiaDBFromRes(false, null, null, null, null, null, false, true, true);
            }
            finally
            {
                upd.Dispose();
            }
        }

        [Fact]
        public void WeldebexUpdateJobCreatesTheMissingTables()
        {
            OlderDatabase("7.4.2");
            Assert.False(Exists("utstyr"));

            string status = RunWeldebexJob();

            Assert.True(status == "OK", status + "\n" + Errors(Log("jt_errors.xml")));
            Assert.Equal("", Errors(Log("jt_errors.xml")));
            Assert.NotEmpty(Log("jt_status.xml").Rows);
            Assert.True(Exists("utstyr"));
            Assert.True(Exists("t24jobb_historikk"));
            Assert.True(Exists("pro"));
            Assert.True(Exists("jobbplan_view"));
            int logged = 0;
            Assert.Equal("OK", Owner().GetInteger("select count(*) from dbupdatelog where updatetype = 'DBSEQ'", ref logged));
            Assert.Equal(1, logged);
            // An existing database's update asks for no licence and makes none.
            int customers = 0;
            Assert.Equal("OK", Owner().GetInteger("select count(*) from jt_kunde where lisensid is null", ref customers));
            Assert.Equal(1, customers);
        }

        [Fact]
        public void FdvsqlUpdateJobLogsTheStatementThatFails()
        {
            // An older version's table under the name of the last view that the scripts make: the
            // view's statement fails, the job goes on and logs it with its script.
            string view = Regex.Matches(new FDVDBScripts.FDVDBScripts().GetTextFile("jt_views"), @"create or replace view (\w+)", RegexOptions.IgnoreCase)
                .Cast<Match>().Select(m => m.Groups[1].Value).LastOrDefault() ?? "";
            Assert.NotEqual("", view);
            OlderDatabase("8.0.0");
            int done = 0;
            cDBConn conn = Owner();
            conn.NewNonQueryCommand("create table " + view + " (id number(10))");
            Assert.Equal("OK", conn.ExecuteNonQuerySQL(ref done));

            var upd = new FDVSQL.cJTDBUpdate(DatabaseStandIn.User.ToUpper(), DatabaseStandIn.Password, Db);
            Assert.Equal("OK", upd.DBStatus);
            Assert.Equal("OK", upd.CheckNewDB());
            string status = upd.UpdateISYDravoRiaDBFromRes(false, null, null, null, null, null, false, true, true, false, false);
            upd.Dispose();

            Assert.True(status == "OK", status + "\n" + Errors(Log("jt_errors.xml")));
            DataTable errors = Log("jt_errors.xml");
            Assert.True(errors.Rows.Count == 1, Errors(errors));
            DataRow error = errors.Rows[0];
            Assert.Equal("jt_views", error["ScriptName"]);
            Assert.Contains(view, error["ScriptCommand"].ToString(), StringComparison.OrdinalIgnoreCase);
            Assert.True(Exists("utstyr"));
            Assert.True(Exists("initiative"));
        }

        /// <summary>
        /// The README's start on the database (a customer row of an older version, no licence)
        /// gives its owner the update window; its Update runs the whole job (the scripts, the
        /// configuration, the sequences and the grants, on the customer row's start data) and logs
        /// it in dbupdatelog. Started again, the window's "Skriv definisjonen til fil" writes the
        /// updated database's definition, and "Kontroller database" names what it lacks.
        /// </summary>
        [Fact]
        public void UpdateWindowRunsTheWholeJobAndWritesTheDefinition()
        {
            OlderDatabase("7.4.2");
            string[] args = { "DBProviderType=ODBC", "DBProvider=MariaDB Unicode", "DatabaseAlias=" + Db, "Username=" + DatabaseStandIn.User, "Password=" + DatabaseStandIn.Password, "Logon=No" };
            string appType = JTLib.cStartData.JTAppType, oldTemp = Environment.GetEnvironmentVariable("TEMP");
            var shown = new System.Collections.Generic.List<string>();
            // The messages (the job's end, the definition's) are read and closed as they come.
            var closer = new System.Windows.Forms.Timer { Interval = 300 };
            closer.Tick += (o, e) =>
            {
                foreach (var box in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
                {
                    shown.Add(Convert.ToString(box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(box)));
                    box.Close();
                }
            };
            Func<System.Windows.Forms.Form> open = () =>
            {
                string prompted;
                var window = StartDravoRiaTests.Start(args, out prompted);
                Assert.IsType<SeldaNex.cISYDravoRiaDBUpdateForm>(window);
                window.Show();
                WindowParts.Field<DevExpress.XtraEditors.TextEdit>(window, "dbpass").EditValue = DatabaseStandIn.Password;
                WindowParts.Field<DevExpress.XtraEditors.TextEdit>(window, "db").EditValue = Db;
                WindowParts.Field<DevExpress.XtraEditors.SimpleButton>(window, "btnconnect").PerformClick();
                return window;
            };
            Action<System.Windows.Forms.Form, string> click = (window, text) =>
                WindowParts.All<DevExpress.XtraEditors.SimpleButton>(window).Single(b => b.Text == JTLib.cJTApplicationText.GetJTText(text)).PerformClick();
            try
            {
                // (The start reads its temporary folder, where the job writes its logs, from TEMP.)
                Environment.SetEnvironmentVariable("TEMP", temp);
                // Messages show as a user sees them, whatever an earlier test left switched off.
                JTUserMessage.cUserMessage.SuppressMessages = false;
                closer.Start();
                using (var window = open())
                    click(window, "BtnUpdateDB");
                Assert.True(Errors(Log("jt_errors.xml")) == "", Errors(Log("jt_errors.xml")) + "\n" + string.Join("\n", shown));
                var log = new DataTable();
                Assert.Equal("OK", Owner().GetDataTable(ref log, "select gml_dbversjon, ny_dbversjon, updatetype from dbupdatelog"));
                Assert.Equal(1, log.Rows.Count);
                // (The version that the start compares: FDVLib's.)
                Assert.Equal(FDVLib.cStartData.JTAppVersion + " DBKONFSEQ", log.Rows[0]["ny_dbversjon"] + " " + log.Rows[0]["updatetype"]);
                // The configuration's texts, and its view over them.
                int texts = 0;
                Assert.Equal("OK", Owner().GetInteger("select count(*) from alletekster", ref texts));
                Assert.True(texts > 0);
                // What db/start.sh builds in the program's database: its tables and its routines
                // (the initiative tables, ISYFakt, db_functions, leacodes_util among them).
                Func<string, string[]> built = sql => { var dt = new DataTable(); Assert.Equal("OK", Owner().GetDataTable(ref dt, sql)); return dt.Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray(); };
                string tables = "select lower(table_name) from information_schema.tables where table_type = 'BASE TABLE' and table_schema = ",
                    routines = "select concat(lower(routine_name), ' ', routine_type) from information_schema.routines where routine_schema = ";
                Assert.Empty(built(tables + "'" + DatabaseStandIn.Database + "'").Except(built(tables + "database()")));
                Assert.Empty(built(routines + "'" + DatabaseStandIn.Database + "'").Except(built(routines + "database()")));

                // Run again as a newer version's update: the setup is renewed with no error (the
                // Fakturering root FAKTGRUNNLAG, of a code longer than ten, with it), the root once.
                int done = 0;
                cDBConn conn = Owner();
                conn.NewNonQueryCommand("update jt_kunde set dbversjon = '7.4.2'");
                Assert.Equal("OK", conn.ExecuteNonQuerySQL(ref done));
                using (var window = open())
                    click(window, "BtnUpdateDB");
                Assert.True(Errors(Log("jt_errors.xml")) == "", Errors(Log("jt_errors.xml")) + "\n" + string.Join("\n", shown));
                int roots = 0;
                Assert.Equal("OK", conn.GetInteger("select count(*) from jtrotnoder where modul = 'Fakturering' and rotnodekode = 'FAKTGRUNNLAG'", ref roots));
                Assert.Equal(1, roots);

                // A table that the database lacks, which "Kontroller database" names against the
                // definition and setup that the program ships (DBScripts' isydravoriadb and
                // isydravoriasetup), and nothing else of what the job built; the same grant in
                // the program's database (as its own update gives it) is none of this one's.
                conn.NewNonQueryCommand("drop table t_anlegg_navn_k1_10");
                Assert.Equal("OK", conn.ExecuteNonQuerySQL(ref done));
                conn.NewNonQueryCommand("grant select on " + DatabaseStandIn.Database + ".objid_seq to JT_HJELP");
                Assert.Equal("OK", conn.ExecuteNonQuerySQL(ref done));
                using (var window = open())
                {
                    WindowParts.Field<DevExpress.XtraEditors.TextEdit>(window, "filename").EditValue = temp;
                    click(window, "BtnWriteDef");
                    click(window, "BtnCheckDB");
                }
                Assert.True(File.Exists(Path.Combine(temp, "isydravoriadbresult.xml")), string.Join("\n", shown) + Errors(Log("jt_errors.xml")));
                var result = new DataSet();
                result.ReadXml(Path.Combine(temp, "isydravoriadbresult.xml"));
                var found = result.Tables[0].Rows.Cast<DataRow>().Select(r => r["ViewName"] + " " + r["ObjectName"] + " " + r["ErrorText"]).ToList();
                Assert.Contains("dba_tables T_ANLEGG_NAVN_K1_10 Table does not exist in database", found);
                Assert.Empty(found.Where(f => !f.Contains("T_ANLEGG_NAVN_K1_10")));
                var definition = new DataSet();
                definition.ReadXml(Path.Combine(temp, "isydravoriadb.xml"));
                Assert.Contains(definition.Tables["dba_tables"].Rows.Cast<DataRow>(), r => r["table_name"].ToString() == "UTSTYR");
                Assert.Contains(definition.Tables["dba_tab_columns"].Rows.Cast<DataRow>(), r => r["nokkel"].ToString().StartsWith("UTSTYRNAVNVARCHAR"));
                Assert.Contains(definition.Tables["dba_sequences"].Rows.Cast<DataRow>(), r => r["sequence_name"].ToString() == "OBJID_SEQ");
                Assert.Contains(JTLib.cJTApplicationText.GetJTText("DBDEFTOFILECOMPLETE"), shown);
            }
            finally
            {
                closer.Dispose();
                Environment.SetEnvironmentVariable("TEMP", oldTemp);
                JTLib.cStartData.JTAppType = appType;
            }
        }
    }
}
