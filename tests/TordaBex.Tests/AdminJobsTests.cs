using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>The main window, opened once behind the licence check for the admin jobs.</summary>
    public sealed class AdminMainWindow : IDisposable
    {
        internal readonly BehindLicence Start;

        public AdminMainWindow()
        {
            Start = BehindLicence.Open("FENRIVIO");
        }

        public void Dispose()
        {
            Start.Dispose();
        }
    }

    /// <summary>
    /// The admin tab's jobs of the database owner that ReportAdminJobsTests leaves:
    /// each node of the admin tree opens its form in the explorer's admin view (cJTAdminPanel) as
    /// the program does; a change is saved through the form's own save and read back.
    /// </summary>
    public class AdminJobsTests : IClassFixture<AdminMainWindow>
    {
        readonly BehindLicence start;
        readonly JTDBConn.cDBConn conn;

        public AdminJobsTests(AdminMainWindow window)
        {
            start = window.Start;
            conn = JTDBConn.cActiveConn.ActiveConn;
            start.Prompts.Clear();
        }

        QuadaNix.cJTExplorerTL Explorer
        {
            get { return Field<QuadaNix.cJTExplorerTL>(start.Form, "jtexplorer"); }
        }

        void Insert(string table, params object[] values)
        {
            DatabaseStandIn.Insert(conn, table, values);
        }

        void Execute(string sql)
        {
            conn.NewNonQueryCommand(sql);
            int rows = 0;
            Assert.Equal("OK", conn.ExecuteNonQuerySQL(ref rows));
        }

        string Text(string sql)
        {
            var dt = new DataTable();
            Assert.Equal("OK", conn.GetDataTable(ref dt, sql));
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0].ToString();
        }

        // A statement run by the server's administrator (the users and roles of the server).
        static void Root(string sql)
        {
            var info = new System.Diagnostics.ProcessStartInfo("mariadb", DatabaseStandIn.Database) { UseShellExecute = false, RedirectStandardInput = true };
            using (var process = System.Diagnostics.Process.Start(info))
            {
                process.StandardInput.Write(sql);
                process.StandardInput.Close();
                process.WaitForExit();
            }
        }

        void ExplorerEvent(string name, FDVSQL.cNodeType node = null)
        {
            Explorer.ExplorerEvent(Explorer, node == null ? new FDVSQL.cJTEventArgs(name) : new FDVSQL.cJTEventArgs(name, node));
        }

        // A node of the admin tree (a code row of objekthierarki), as the explorer's admin view gets it.
        static FDVSQL.cNodeType AdminNode(string type, string category, string cattype, string code)
        {
            var node = new FDVSQL.cNodeType(ActiveDatabase.DatabaseHandler) { NodeType = type, ObjectCategory = category, ObjectCatType = cattype, NodeCode = code, NodeName = code };
            typeof(FDVSQL.cNodeType).GetField("b_coderow", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(node, true);
            return node;
        }

        // The form of type T that the admin node opens in the admin view.
        T Open<T>(FDVSQL.cNodeType node) where T : Control
        {
            ExplorerEvent("TreeNodeSelectedFromTree", node);
            T form = All<T>(Explorer).FirstOrDefault();
            Assert.True(form != null, "no " + typeof(T).Name + "; prompts: " + string.Join(" | ", start.Prompts));
            return form;
        }

        // A detail grid's toolbar button of the tag, clicked as the user does.
        static void Tool(QuadaNix.cJTDetailGridControl grid, string tag)
        {
            var bar = Field<DevExpress.XtraBars.BarManager>(Field<QuadaNix.cJTDevExToolStrip>(grid, "det_toolstrip"), "barMan");
            bar.Items.Cast<DevExpress.XtraBars.BarItem>().Last(i => (string)i.Tag == tag).PerformClick();
        }

        // A cell of the setup form's grid, in the row whose key column holds key, typed as the user does.
        static void TypeInGrid(QuadaNix.cJTDetailGridControl grid, string keycolumn, string key, string column, object value)
        {
            var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
            int row = Enumerable.Range(0, view.RowCount).Single(i => view.GetDataRow(i)[keycolumn].ToString() == key);
            view.FocusedRowHandle = row;
            view.SetRowCellValue(row, column, value);
        }

        void NoPrompts()
        {
            Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
        }

        /// <summary>
        /// The object configuration node (KONFIG, OBJEKTKONFIG) opens the setup form over
        /// objektkonfig; a class's name changed in its grid and saved is read back.
        /// </summary>
        [Fact]
        public void ObjectConfigurationSavesAChangedRow()
        {
            string category = "K" + DatabaseStandIn.NewNumber() % 100000000;
            Insert("objektkonfig", "kategori", "varchar2", category, "nivaa", "int", 1, "type", "varchar2", "U", "navn", "varchar2", "Klasse " + category);
            try
            {
                var form = Open<QuadaNix.cJTSetupForm>(AdminNode("KONFIG", "KONFIG_OBJEKTKONFIG", "OBJEKTKONFIG", "KONFIG_OBJEKTKONFIG"));
                var grid = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_master");
                TypeInGrid(grid, "kategori", category, "navn", "Endret " + category);
                Tool(grid, "Save");
                NoPrompts();
                Assert.Equal("Endret " + category, Text("select navn from objektkonfig where kategori = '" + category + "'"));
            }
            finally
            {
                Execute("delete from objektkonfig where kategori = '" + category + "'");
            }
        }

        /// <summary>
        /// The layout texts' setup (KONFIG, OBJEKTLEDETEKSTER): a text changed in its grid and
        /// saved is marked as the user's own (brukerendret J), which the update job then keeps.
        /// </summary>
        [Fact]
        public void LayoutTextChangedInTheSetupIsMarkedAsTheUsers()
        {
            string category = "L" + DatabaseStandIn.NewNumber() % 100000000;
            Insert("objektledetekster", "kategori", "varchar2", category, "nivaa", "int", 1, "variant", "varchar2", "STD", "feltnavn", "varchar2", "NAVN",
                "skjermopplosning", "varchar2", "DEFAULT", "brukerid", "varchar2", "DRAVORIA", "felttype", "varchar2", "TEKST", "ledetekst_no", "varchar2", "Navn",
                "brukerendret", "varchar2", "N");
            try
            {
                var form = Open<QuadaNix.cJTSetupForm>(AdminNode("KONFIG", "KONFIG_OBJEKTLEDETEKSTER", "OBJEKTLEDETEKSTER", "KONFIG_OBJEKTLEDETEKSTER"));
                var grid = Field<QuadaNix.cJTDetailGridControl>(form, "gridC_master");
                TypeInGrid(grid, "kategori", category, "ledetekst_no", "Betegnelse");
                Tool(grid, "Save");
                NoPrompts();
                Assert.Equal("Betegnelse J", Text("select ledetekst_no || ' ' || brukerendret from objektledetekster where kategori = '" + category + "'"));
            }
            finally
            {
                Execute("delete from objektledetekster where kategori = '" + category + "'");
            }
        }

        /// <summary>
        /// The mail setup node (KONFIG, MAILSETUP) opens cJTMailSetup over jtexternalsetup and the
        /// notifications; the link that the mails give, changed there and saved through the
        /// explorer's Save, is read back, and so is the department of a work order notification
        /// added in its grid in the same save.
        /// </summary>
        [Fact]
        public void MailSetupSavesTheMailsLink()
        {
            string before = Text("select mail_linkurl from jtexternalsetup");
            string link = "http://127.0.0.1:8000/" + DatabaseStandIn.NewKey("ao"), department = DatabaseStandIn.NewKey("D");
            object id = null;
            try
            {
                var form = Open<QuadaNix.cJTMailSetup>(AdminNode("KONFIG", "MAILSETUP", "KONFIG_MAILSETUP", "KONFIG_MAILSETUP"));
                DataSet ds = Field<DataSet>(form, "ds_mailsetup");
                ds.Tables["jtexternalsetup"].Rows[0]["mail_linkurl"] = link;
                Tool(Field<QuadaNix.cJTDetailGridControl>(form, "gridWOemails"), "NewRel");
                DataRow added = ds.Tables["emailnotifications_wo"].Select("", "", DataViewRowState.Added).Single();
                id = added["id"];
                added["to_department"] = department;
                ExplorerEvent("Save");
                NoPrompts();
                Assert.Equal(link, Text("select mail_linkurl from jtexternalsetup"));
                Assert.Equal(department, Text("select to_department from emailnotifications where id = " + id));
            }
            finally
            {
                Execute("update jtexternalsetup set mail_linkurl = " + (string.IsNullOrEmpty(before) ? "null" : "'" + before + "'"));
                if (id != null)
                    Execute("delete from emailnotifications where id = " + id);
            }
        }

        /// <summary>
        /// With no jtexternalsetup row yet, the mail setup saved twice in one visit: the
        /// first save inserts the row, the second writes the link changed after it.
        /// </summary>
        [Fact]
        public void MailSetupWithoutARowKeepsTheChangeOfItsSecondSave()
        {
            string kept = "jtexternalsetup_" + DatabaseStandIn.NewNumber();
            string first = "http://127.0.0.1:8000/" + DatabaseStandIn.NewKey("a1"), second = "http://127.0.0.1:8000/" + DatabaseStandIn.NewKey("a2");
            Root("create table " + kept + " as select * from jtexternalsetup; delete from jtexternalsetup;");
            try
            {
                var form = Open<QuadaNix.cJTMailSetup>(AdminNode("KONFIG", "MAILSETUP", "KONFIG_MAILSETUP", "KONFIG_MAILSETUP"));
                DataRow row = Field<DataSet>(form, "ds_mailsetup").Tables["jtexternalsetup"].Rows[0];
                row["mail_linkurl"] = first;
                ExplorerEvent("Save");
                row["mail_linkurl"] = second;
                ExplorerEvent("Save");
                NoPrompts();
                Assert.Equal(second, Text("select mail_linkurl from jtexternalsetup"));
            }
            finally
            {
                Root("delete from jtexternalsetup; insert into jtexternalsetup select * from " + kept + "; drop table " + kept + ";");
            }
        }

        /// <summary>
        /// The database setup node (KONFIG, DBSETUP) opens cJTDBSetup, which shows the connection
        /// the program runs on: the database, the user and the schema owner.
        /// </summary>
        [Fact]
        public void DatabaseSetupShowsTheConnection()
        {
            var form = Open<QuadaNix.cJTDBSetup>(AdminNode("KONFIG", "DBSETUP", "KONFIG_DBSETUP", "KONFIG_DBSETUP"));
            NoPrompts();
            var values = All<DevExpress.XtraEditors.TextEdit>(form).Select(t => (t.EditValue ?? "").ToString()).ToList();
            Assert.Contains(ActiveDatabase.DatabaseHandler.DatabaseName, values);
            Assert.Contains(FDVLib.cStartData.DBOwner, values);
        }

        /// <summary>
        /// The table privileges node (KONFIG, TABPRIV) opens TabPriv over the database's tables; a
        /// table given the role JT_HJELP in its setup (defrole, defupdate J) and updated with the
        /// grid's UpdateDB writes the role's privilege to isy_roller_tabeller.
        /// </summary>
        [Fact]
        public void TablePrivilegesWriteTheRolesOfATable()
        {
            string table = "T184DB_JOBBER";
            Assert.Equal("0", Text("select count(*) from isy_roller_tabeller where tabell_navn = '" + table + "'"));
            try
            {
                var form = Open<QuadaNix.TabPriv>(AdminNode("KONFIG", "TABPRIV", "KONFIG_TABPRIV", "KONFIG_TABPRIV"));
                var grid = Field<QuadaNix.cJTDetailGridControl>(form, "gridinvres");
                TypeInGrid(grid, "table_name", table, "defrole", "JT_HJELP");
                TypeInGrid(grid, "table_name", table, "defupdate", "J");
                Tool(grid, "UpdateDB");
                NoPrompts();
                Assert.Equal("SELECT", Text("select rettighet from isy_roller_tabeller where tabell_navn = '" + table + "' and rolle_navn = 'JT_HJELP'"));
            }
            finally
            {
                Execute("delete from isy_roller_tabeller where tabell_navn = '" + table + "'");
            }
        }

        /// <summary>
        /// A table's setup row for one column (felt_navn NAVN, UPDATE for JT_HJELP), the table
        /// updated in the database (dbupdate J, UpdateDB): the role may update that column, not
        /// the whole table.
        /// </summary>
        [Fact]
        public void TablePrivilegesGrantAColumnRowOnItsColumn()
        {
            string table = "T184DB_JOBBER", privs = "information_schema.{0}_privileges where table_schema = 'dravoria' and table_name = 't184db_jobber' and grantee like '%JT_HJELP%' and privilege_type = 'UPDATE'";
            Insert("isy_roller_tabeller", "rolle_navn", "varchar2", "JT_HJELP", "tabell_navn", "varchar2", table, "felt_navn", "varchar2", "NAVN", "rettighet", "varchar2", "UPDATE", "standard", "varchar2", "J");
            try
            {
                var form = Open<QuadaNix.TabPriv>(AdminNode("KONFIG", "TABPRIV", "KONFIG_TABPRIV", "KONFIG_TABPRIV"));
                var grid = Field<QuadaNix.cJTDetailGridControl>(form, "gridinvres");
                TypeInGrid(grid, "table_name", table, "dbupdate", "J");
                Tool(grid, "UpdateDB");
                NoPrompts();
                Assert.Equal("0", ReportAdminClicksTests.Text("select count(*) from " + string.Format(privs, "table")));
                Assert.Equal("navn", ReportAdminClicksTests.Text("select lower(column_name) from " + string.Format(privs, "column")));
            }
            finally
            {
                Execute("delete from isy_roller_tabeller where tabell_navn = '" + table + "'");
                Root("revoke update on t184db_jobber from JT_HJELP;");
                Root("revoke update (navn) on t184db_jobber from JT_HJELP;");
            }
        }

        /// <summary>
        /// A table whose only setup grant (JT_HJELP_IU) has INSERT and not UPDATE: the table
        /// privileges form tells the missing UPDATE in the setup's status, not OK.
        /// </summary>
        [Fact]
        public void TablePrivilegesTellTheLastGrantsMissingPrivilege()
        {
            string table = "T184DB_JOBBER";
            Insert("isy_roller_tabeller", "rolle_navn", "varchar2", "JT_HJELP_IU", "tabell_navn", "varchar2", table, "felt_navn", "varchar2", "NULL", "rettighet", "varchar2", "INSERT", "standard", "varchar2", "J");
            try
            {
                var form = Open<QuadaNix.TabPriv>(AdminNode("KONFIG", "TABPRIV", "KONFIG_TABPRIV", "KONFIG_TABPRIV"));
                var view = (DevExpress.XtraGrid.Views.Base.ColumnView)Field<QuadaNix.cJTDetailGridControl>(form, "gridinvres").MainView;
                DataRow row = Enumerable.Range(0, view.RowCount).Select(i => view.GetDataRow(i)).Single(r => r["table_name"].ToString() == table);
                NoPrompts();
                Assert.Equal("OK; Mangler JT_HJELP_IU - UPDATE", row["defstatus"].ToString());
            }
            finally
            {
                Execute("delete from isy_roller_tabeller where tabell_navn = '" + table + "'");
            }
        }

        /// <summary>A double-click on a table's row of the table privileges form opens nothing and fails nothing.</summary>
        [Fact]
        public void TablePrivilegesRowDoubleClickOpensNothing()
        {
            var form = Open<QuadaNix.TabPriv>(AdminNode("KONFIG", "TABPRIV", "KONFIG_TABPRIV", "KONFIG_TABPRIV"));
            User.Row(Field<QuadaNix.cJTDetailGridControl>(form, "gridinvres"), "T184DB_JOBBER", true);
            NoPrompts();
        }

        // UpdateDBPriv on the user's node, as the user's popup menu hands it to SeldaNex.cJTEvent.
        static void UpdateDBPriv(int objectid, string user)
        {
            new SeldaNex.cJTEvent(ActiveDatabase.DatabaseHandler).PerformEvent("UpdateDBPriv",
                new ArrayList { new WELDEBEX.cNodeType { NodeType = "BRUKERE", ObjectCategory = "B", NodeCode = objectid.ToString(), NodeName = user } });
        }

        /// <summary>
        /// UpdateDBPriv on a user node grants the database user the roles its privileges name,
        /// JT_HJELP always: the database's catalogue (dba_role_privs) then lists the role for the user.
        /// </summary>
        [Fact]
        public void UpdateDBPrivGrantsTheUsersRoles()
        {
            string user = DatabaseStandIn.NewKey("U").ToUpper().Substring(0, 10);
            int objectid = DatabaseStandIn.NewNumber();
            Root("create user '" + user + "'@'%' identified by 'x';");
            Insert("t11bruker", "objectid", "int", objectid, "brukerid", "varchar2", user, "navn", "varchar2", "Ola " + user, "status", "varchar2", "A");
            try
            {
                UpdateDBPriv(objectid, user);
                NoPrompts();
                Assert.Equal("JT_HJELP", Text("select granted_role from dba_role_privs where grantee = '" + user + "'"));
            }
            finally
            {
                Root("drop user '" + user + "'@'%';");
                Execute("delete from t11bruker where objectid = " + objectid);
            }
        }

        /// <summary>
        /// UpdateDBPriv for a user that the database does not know: the grant the database refuses
        /// is told to the user (ERRORONUPDATEUSER), not passed over.
        /// </summary>
        [Fact]
        public void UpdateDBPrivTellsOfAGrantTheDatabaseRefuses()
        {
            string user = DatabaseStandIn.NewKey("U").ToUpper().Substring(0, 10);
            int objectid = DatabaseStandIn.NewNumber();
            Insert("t11bruker", "objectid", "int", objectid, "brukerid", "varchar2", user, "navn", "varchar2", "Ola " + user, "status", "varchar2", "A");
            try
            {
                UpdateDBPriv(objectid, user);
                Assert.Single(start.Prompts);
                Assert.Contains(JTLib.cJTApplicationText.GetUserMessage("ERRORONUPDATEUSER"), start.Prompts[0]);
            }
            finally
            {
                Execute("delete from t11bruker where objectid = " + objectid);
            }
        }

        /// <summary>
        /// RunSQLCode: a statement that the database refuses shows the database's message, and
        /// the rows stay as they were.
        /// </summary>
        [Fact]
        public void RunSQLCodeShowsTheMessageOfARefusedStatement()
        {
            string name = DatabaseStandIn.NewKey("P");
            Insert("jtparameters", "parametername", "varchar2", name, "parametervalue", "varchar2", "1");
            try
            {
                start.Answering<QuadaNix.cJTRunSQL, object>(f => true, f =>
                {
                    Field<DevExpress.XtraEditors.MemoEdit>(f, "memoEdit1").EditValue = "update jtparameters set no_such_column = '3' where parametername = '" + name + "'";
                    Field<DevExpress.XtraEditors.SimpleButton>(f, "simpleButton2").PerformClick();
                    f.Close();
                }, () => { ExplorerEvent("RunSQLCode"); return null; });
                Assert.Single(start.Prompts);
                Assert.Contains("no_such_column", start.Prompts[0]);
                Assert.Equal("1", Text("select parametervalue from jtparameters where parametername = '" + name + "'"));
            }
            finally
            {
                Execute("delete from jtparameters where parametername = '" + name + "'");
            }
        }

        /// <summary>
        /// GenerateScript opens cJTGenerateScript over the owner's tables (dba_tables); a table
        /// chosen there and saved to a file gives an insert for each of its rows, a line break in
        /// a text kept by an update at the end.
        /// </summary>
        [Fact]
        public void GenerateScriptWritesTheInsertsOfATable()
        {
            string key = DatabaseStandIn.NewKey("G");
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), key + ".sql");
            Insert("objgrp", "objgrp_code", "varchar2", key, "description_no", "varchar2", "Gruppe\r\n" + key);
            try
            {
                start.Answering<Form, object>(f =>
                {
                    var gen = f as QuadaNix.cJTGenerateScript;
                    if (gen != null)
                    {
                        var list = Field<DevExpress.XtraEditors.ListBoxControl>(gen, "listBoxControl1");
                        var rows = ((DataTable)list.DataSource).Rows.Cast<DataRow>().ToList();
                        list.ClearSelected();
                        list.SetSelected(rows.FindIndex(r => r[0].ToString() == "OBJGRP"), true);
                        Field<DevExpress.XtraEditors.SimpleButton>(gen, "simpleButton2").PerformClick();
                        gen.Close();
                        return true;
                    }
                    if (f.GetType().Name != "DialogForm") return false;
                    var dialog = f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f) as FileDialog;
                    if (dialog == null) return false;
                    Field<ComboBox>(dialog, "fileNameComboBox").Text = file;
                    Field<Button>(dialog, "openSaveButton").PerformClick();
                    return true;
                }, f => { }, () => { ExplorerEvent("GenerateScript"); return null; });
                NoPrompts();
                // (A line break is written as #crlf#, and an update at the end puts it back.)
                string script = System.IO.File.ReadAllText(file);
                Assert.Contains("'Gruppe#crlf#" + key + "'", script);
                Assert.Contains("update OBJGRP set description_no = replace(description_no,'#crlf#', chr(13) || chr(10));", script);
            }
            finally
            {
                System.IO.File.Delete(file);
                Execute("delete from objgrp where objgrp_code = '" + key + "'");
            }
        }

        /// <summary>
        /// A task procedure line's values (cJTEditStdMatrices on std_taskproc_det): with codes 1 to
        /// 10 stored (10 sorts before 9 as text), two values added with NyVerdi and saved get codes
        /// of their own. A technical property's values (t136tekn_type, none stored): SlettVerdi with
        /// no row chosen does nothing, and two new values are saved with the codes 1 and 2.
        /// </summary>
        [Fact]
        public void TwoNewMatrixValuesGetCodesOfTheirOwn()
        {
            string code = DatabaseStandIn.NewKey("P"), unit = DatabaseStandIn.NewKey("U");
            MethodInfo add = typeof(QuadaNix.cJTEditStdMatrices).GetMethod("gridC_master_jttoolbarclicked", BindingFlags.Instance | BindingFlags.NonPublic);
            for (int i = 1; i <= 10; i++)
                Insert("std_taskproc_det_values", "taskproc_code", "varchar2", code, "isyindex", "varchar2", "1", "value_code", "varchar2", i.ToString());
            try
            {
                var line = new DataTable("std_taskproc_det");
                line.Columns.Add("description_" + FDVLib.cStartData.LangSuffix);
                line.Columns.Add("taskproc_code");
                line.Columns.Add("isyindex");
                line.Rows.Add("Trykk", code, "1");
                using (var form = new QuadaNix.cJTEditStdMatrices(ActiveDatabase.DatabaseHandler, line.Rows[0]))
                {
                    add.Invoke(form, new object[] { null, new FDVSQL.cJTEventArgs("NyVerdi") });
                    add.Invoke(form, new object[] { null, new FDVSQL.cJTEventArgs("NyVerdi") });
                    Assert.Equal("OK", form.Save());
                }
                Assert.Null(Text("select value_code from std_taskproc_det_values where taskproc_code = '" + code + "' group by value_code having count(*) > 1"));
                Assert.Equal("12", Text("select count(*) from std_taskproc_det_values where taskproc_code = '" + code + "'"));

                var property = new DataTable("t136tekn_type");
                property.Columns.Add("ledetekst_" + FDVLib.cStartData.LangSuffix);
                property.Columns.Add("utstyr_k");
                property.Columns.Add("kategori");
                property.Columns.Add("tek_nr");
                property.Rows.Add("Trykk", unit, "K", "1");
                using (var form = new QuadaNix.cJTEditStdMatrices(ActiveDatabase.DatabaseHandler, property.Rows[0]))
                {
                    add.Invoke(form, new object[] { null, new FDVSQL.cJTEventArgs("SlettVerdi") });
                    add.Invoke(form, new object[] { null, new FDVSQL.cJTEventArgs("NyVerdi") });
                    add.Invoke(form, new object[] { null, new FDVSQL.cJTEventArgs("NyVerdi") });
                    Assert.Equal("OK", form.Save());
                }
                Assert.Equal("2", Text("select count(*) from t136tekn_type_values where utstyr_k = '" + unit + "' and value_code in ('1', '2')"));
                NoPrompts();
            }
            finally
            {
                Execute("delete from std_taskproc_det_values where taskproc_code = '" + code + "'");
                Execute("delete from t136tekn_type_values where utstyr_k = '" + unit + "'");
            }
        }
    }
}
