/*
 * xUnit tests that drive the main window's jobs for work orders, job specifications, workflows,
 * areas, defects, conditions, analyses and resources. WorkOrderMainWindow is the class fixture: it
 * starts the database, adds any jtparameters rows that are absent, and then opens the window once
 * behind the licence check. WorkOrderJobsTests receives that window and keeps its BehindLicence
 * and the active connection. Each test inserts its own rows, runs an explorer event, a selection
 * or a dialog, answers or captures the windows that open, and checks the resulting rows with Row.
 * MailServer runs an aiosmtpd process and reads the mails it stores.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using JTDBConn;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>The main window, opened once behind the licence check for the work-order jobs.</summary>
    public sealed class WorkOrderMainWindow : IDisposable
    {
        /// <summary>
        /// The shared start behind the licence check, opened once by the constructor and closed by
        /// Dispose; every test class instance reads the same object.
        /// </summary>
        internal readonly BehindLicence Start;

        // The setting rows (jtparameters) these jobs read, where the setup data has none: job
        // plans are made by the program's own code (the database packages jobt_dbpk are Oracle's).
        static readonly string[,] Settings = { { "GENJOBPLANFROM", "Code" }, { "MaxAntalliJopplan", "10" } };

        /// <summary>
        /// The order matters: the database is started, the settings are written, and only then is
        /// the window opened, so the rows exist before BehindLicence.Open runs.
        /// </summary>
        public WorkOrderMainWindow()
        {
            // Runs before the connection below is made, because that connection is built from
            // DatabaseStandIn's user, database, password and provider.
            DatabaseStandIn.EnsureStarted();
            var conn = new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            // GetLength(0) is the number of setting rows (two here); column 0 of each row holds
            // the name and column 1 the value.
            for (int i = 0; i < Settings.GetLength(0); i++)
            {
                var ds = new DataSet();
                // The count check makes the fixture idempotent: when a parameter row with this
                // name already exists, it is kept with its own value and nothing is inserted.
                conn.NewSelectCommand("select count(*) from jtparameters where parametername = ?");
                conn.NewParameterValue("Select", "parametername", "varchar2", 100, Settings[i, 0]);
                // cDBConn methods report success as the string "OK"; any other answer fails the
                // fixture before the window opens.
                Assert.Equal("OK", conn.GetDataSetForSelectCommand(ref ds, "jtparameters"));
                // The single cell of the count query; a count above zero skips the insert for this
                // setting.
                if (Convert.ToInt32(ds.Tables[0].Rows[0][0]) > 0)
                    continue;
                // Receives the number of rows affected; only the "OK" result is checked.
                int rows = 0;
                conn.NewInsertCommand("insert into jtparameters (parametername, parametervalue, isytype) values (?, ?, ?)");
                conn.NewParameterValue("Insert", "parametername", "varchar2", 100, Settings[i, 0]);
                conn.NewParameterValue("Insert", "parametervalue", "varchar2", 2000, Settings[i, 1]);
                conn.NewParameterValue("Insert", "isytype", "varchar2", 30, "ISYJT");
                Assert.Equal("OK", conn.ExecuteInsertSQL(ref rows));
            }
            // This connection serves only the settings and is released before the window opens.
            conn.Dispose();
            // Every test of the class shares this one window, so its Prompts list carries over
            // between tests unless it is cleared.
            Start = BehindLicence.Open("FENRIVIO");
        }

        public void Dispose()
        {
            // Closes the shared start once all tests of the class have run.
            Start.Dispose();
        }
    }

    /// <summary>
    /// The mail server of the tests: Debian's python3-aiosmtpd, started on the host and port that
    /// the setting rows SMTPHost/SMTPPort (jtparameters) give the program, writing each mail it
    /// receives into a maildir; Dispose stops it.
    /// </summary>
    internal sealed class MailServer : IDisposable
    {
        /// <summary>
        /// The python process that serves SMTP; Dispose kills it if it is still running.
        /// </summary>
        readonly Process process;
        /// <summary>
        /// A new folder name for each instance: the Guid in "N" format is 32 hex digits without
        /// hyphens, placed under the user's temp directory.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "smtp-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Host and port are strings because they go into the command line; the port is parsed to
        /// an int only for the readiness probe.
        /// </summary>
        public MailServer(string host, string port)
        {
            // Runs the aiosmtpd module with the Mailbox handler and Folder as that handler's
            // argument, so each received mail becomes one file in a maildir under Folder.
            var info = new ProcessStartInfo("/usr/bin/python3", "-m aiosmtpd -n -l " + host + ":" + port + " -c aiosmtpd.handlers.Mailbox " + Folder)
            { UseShellExecute = false };
            process = Process.Start(info);
            // Waits for the server by probing the port up to 100 times at 100 ms intervals, about
            // ten seconds in all; the first probe that connects ends the constructor.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    // The connection is only a probe: using closes it at once, and return leaves
                    // the constructor with the server running.
                    using (new TcpClient(host, int.Parse(port)))
                        return;
                }
                catch (SocketException)
                {
                    // A refused connection means nothing is listening yet, so the loop sleeps and
                    // tries again.
                    System.Threading.Thread.Sleep(100);
                }
            }
            // After the last failed probe the process is stopped and the folder removed before the
            // exception, so a failed start leaves no process or folder behind.
            Dispose();
            throw new InvalidOperationException("aiosmtpd did not start on " + host + ":" + port);
        }

        /// <summary>The mails received (their raw text).</summary>
        public string[] Mails
        {
            get
            {
                // The Mailbox handler writes delivered messages into the maildir's "new"
                // subfolder; until the first mail arrives that folder may not exist, which gives
                // an empty array.
                string dir = Path.Combine(Folder, "new");
                // Reads each file as one raw mail; Directory.GetFiles does not promise any order,
                // so callers should not rely on the order of mails.
                return Directory.Exists(dir) ? Directory.GetFiles(dir).Select(File.ReadAllText).ToArray() : new string[0];
            }
        }

        public void Dispose()
        {
            // Kill would throw on a process that has already exited (for example one that failed
            // at start), hence the check.
            if (!process.HasExited)
                process.Kill();
            // Waiting for the exit before disposing ensures the process is gone before its folder
            // is deleted.
            process.WaitForExit();
            process.Dispose();
            // Any failure to delete the folder is swallowed, so Dispose itself never throws over
            // leftover files.
            try { Directory.Delete(Folder, true); } catch { }
        }
    }

    /// <summary>
    /// The main window's jobs of work orders, job specifications, job plans, defects, conditions,
    /// RCM and resources, from the main window behind the licence check: each runs the
    /// event that the explorer hands the selected node to (SeldaNex.cJTEvent), on rows the test makes.
    /// </summary>
    public class WorkOrderJobsTests : IClassFixture<WorkOrderMainWindow>
    {
        /// <summary>
        /// The shared start from the fixture; its Prompts list names dialogs that were closed
        /// without an answer.
        /// </summary>
        readonly BehindLicence start;
        /// <summary>
        /// The connection the tests insert and query through, read from cActiveConn.ActiveConn
        /// after the fixture has opened the window.
        /// </summary>
        readonly cDBConn conn;

        /// <summary>
        /// xUnit builds a new instance for each test, so this constructor runs before every test.
        /// </summary>
        public WorkOrderJobsTests(WorkOrderMainWindow window)
        {
            start = window.Start;
            conn = cActiveConn.ActiveConn;
            // Clearing here makes NoPrompts and the assertion messages refer only to dialogs
            // opened by the current test.
            start.Prompts.Clear();
        }

        // An equipment row (utstyr) under the test's own key, its codes (k1-k5) the area's when given.
        int NewEquipment(string name, string area = null)
        {
            // Each call takes a new number from DatabaseStandIn for objid and a new "E" key for
            // utstyr_k, so tests never share equipment.
            int objid = DatabaseStandIn.NewNumber();
            // With no area, k1 to k5 are empty strings; with an area, all five codes carry it,
            // which the non-conformance test reads back through k1.
            Insert("utstyr", "objid", "int", objid, "nivaa", "int", 5, "kategori", "varchar2", "U", "utstyr_k", "varchar2", DatabaseStandIn.NewKey("E"),
                "navn", "varchar2", name, "k1", "varchar2", area ?? "", "k2", "varchar2", area ?? "", "k3", "varchar2", area ?? "",
                "k4", "varchar2", area ?? "", "k5", "varchar2", area ?? "");
            // The objid is returned so that orders, conditions and analyses can be attached to
            // this equipment.
            return objid;
        }

        // The explorer's node of a row (as a list or tree row gives it).
        WELDEBEX.cNodeType Node(string category, string code)
        {
            // The node carries only a category and a code, for example Node("J", job.ObjectID) for
            // an order; other properties keep their defaults unless a test sets them.
            return new WELDEBEX.cNodeType(conn) { ObjectCategory = category, NodeCode = code };
        }

        // A work order on the equipment, made as the program makes one (cJob).
        WELDEBEX.cJob NewJob(int equipment, string name)
        {
            // Built on the test connection, so the order is saved through the same connection the
            // tests later query.
            var job = new WELDEBEX.cJob(conn);
            // The equipment's objid, as a string, is the new order's parent, and "J" is its
            // category.
            job.NewObject(equipment.ToString(), "J", null);
            // NewObject leaves the order as the first row of t24jobb_historikk in DSObject; the
            // test fills that row before Save.
            DataRow row = job.DSObject.Tables["t24jobb_historikk"].Rows[0];
            row["navn"] = name;
            // The planned date is set one week after today.
            row["plan_dato"] = DateTime.Today.AddDays(7);
            // A Save that does not return "OK" fails the test at this point, before any event
            // runs.
            Assert.Equal("OK", job.Save());
            return job;
        }

        // A row through a parameterised insert: column, type, value.
        void Insert(string table, params object[] values)
        {
            // The values are flat triples of column, type and value; for example "navn",
            // "varchar2", name adds one column.
            DatabaseStandIn.Insert(conn, table, values);
        }

        /// <summary>
        /// Fetches exactly one row: the assertion fails when the query finds no rows or several, so
        /// callers can index the result without checks.
        /// </summary>
        DataRow Row(string sql)
        {
            var dt = new DataTable();
            Assert.Equal("OK", conn.GetDataTable(ref dt, sql));
            Assert.Equal(1, dt.Rows.Count);
            return dt.Rows[0];
        }

        // The explorer's path for a selected node: a cJTEvent on the main window's connection.
        string Event(string name, WELDEBEX.cNodeType node)
        {
            // A new cJTEvent is built for each call on the active database handler; PerformEvent
            // takes the event name and a list of nodes and returns a status string such as
            // "NodeUpdated" or "Finished".
            var ev = new SeldaNex.cJTEvent(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
            return ev.PerformEvent(name, new ArrayList { node });
        }

        /// <summary>
        /// Runs <paramref name="run"/>; the first dialog of type T that it opens gets
        /// <paramref name="answer"/>, any other dialog (and T when the answer leaves it open) is
        /// closed unanswered and named in the start's Prompts.
        /// </summary>
        string Answer<T>(Action<T> answer, Func<string> run) where T : Form
        {
            // The flag limits the answer to the first T dialog: the predicate !answered stops
            // matching as soon as the handler has set it.
            bool answered = false;
            // The handler sets the flag before calling answer, so a dialog that opens again during
            // the answer is no longer matched.
            string result = start.Answering<T, string>(d => !answered, d => { answered = true; answer(d); }, run);
            // Fails when no T dialog appeared during run and lists whatever prompts were closed
            // unanswered in its place.
            Assert.True(answered, typeof(T).Name + " did not open; prompts: " + string.Join(" | ", start.Prompts));
            return result;
        }

        /// <summary>A setting of the start data (JTLib jtparameters) that the setup data leaves out, for one test.</summary>
        sealed class Setting : IDisposable
        {
            /// <summary>
            /// Stays null when the setting already existed, so Dispose removes only a row this
            /// instance added.
            /// </summary>
            readonly DataRow row;

            public Setting(string name, string value)
            {
                // Uses reflection to read the private static field startdata of JTLib.cStartData,
                // a DataSet, and takes its jtparameters table.
                DataTable parameters = ((DataSet)typeof(JTLib.cStartData).GetField("startdata", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Tables["jtparameters"];
                // An existing row with the same name is left untouched and keeps its value, so a
                // setting only fills a gap; Rows.Add fills columns by position, name first and
                // value second.
                if (parameters.Select("parametername = '" + name + "'").Length == 0)
                    row = parameters.Rows.Add(name, value);
            }

            public void Dispose()
            {
                // Removing the row at the end of the using block limits the setting to the test
                // that opened it.
                if (row != null)
                    row.Table.Rows.Remove(row);
            }
        }

        void NoPrompts()
        {
            // The assertion message joins every prompt with " | ", so a failure shows which
            // dialogs were closed unanswered.
            Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
        }

        /// <summary>
        /// Reads a private instance field by name on the object's runtime type; private fields
        /// declared on a base class are not found this way, and a missing field leaves GetField
        /// null, so GetValue throws.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        // The wizard's Next (Finish on the last page).
        static void Next(Control wizard)
        {
            // Searches only buttons on direct Panel children of the wizard control; Single throws
            // when no button, or more than one, reads "Next >" or "Finish".
            wizard.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<Button>())
                .Single(b => b.Text == "Next >" || b.Text == "Finish").PerformClick();
        }
        [Fact]
        public void ExecutingAnExecutedOrderIsRefusedAndChangesNothing()
        {
            // Each order gets a fresh equipment row and a new "AO " key as its name.
            WELDEBEX.cJob job = NewJob(NewEquipment("Port 5"), DatabaseStandIn.NewKey("AO "));
            WELDEBEX.cNodeType node = Node("J", job.ObjectID);
            // The order is first put through JobEvent_NotExecuted; its status_k afterwards is the
            // baseline "I".
            Assert.Equal("NodeUpdated", Event("JobEvent_NotExecuted", node));
            DataRow before = Row("select status_k, systemstatus, systemstatusdato from t24jobb_historikk where objectid = " + job.ObjectID);
            Assert.Equal("I", before["status_k"]);

            // JobEvent_Execute still answers "Finished", so the test checks the row itself:
            // status_k and systemstatusdato must equal their values from before.
            Assert.Equal("Finished", Event("JobEvent_Execute", node));
            DataRow after = Row("select status_k, systemstatus, systemstatusdato from t24jobb_historikk where objectid = " + job.ObjectID);
            Assert.Equal("I", after["status_k"]);
            Assert.Equal(before["systemstatusdato"], after["systemstatusdato"]);
        }

        [Fact]
        public void ExecuteSeveralExecutesEveryChosenOrder()
        {
            // The dialog's start date field (objektledetekster SEVERALJOBS/KVITT), where the setup data has none.
            int n = 0;
            // The label row is looked up first and inserted only when absent, so this test and the
            // next one, run in either order, never add it twice.
            Assert.Equal("OK", conn.GetInteger("select count(*) from objektledetekster where kategori = 'SEVERALJOBS' and variant = 'KVITT' and feltnavn = 'pabegynt_dato'", ref n));
            if (n == 0)
                Insert("objektledetekster", "kategori", "varchar2", "SEVERALJOBS", "nivaa", "int", 1, "variant", "varchar2", "KVITT", "feltnavn", "varchar2", "pabegynt_dato",
                    "skjermopplosning", "varchar2", "DEFAULT", "brukerid", "varchar2", "DRAVORIA", "felttype", "varchar2", "DATO", "tabellnavn", "varchar2", "t24jobb_historikk",
                    "tabpage", "varchar2", "GRP_KVITT", "ledetekst_no", "varchar2", "Påbegynt", "ledetekst_en", "varchar2", "Started", "xpos", "int", 120, "ypos", "int", 10,
                    "bredde", "int", 150, "hoyde", "int", 20, "xpos_l", "int", 10, "ypos_l", "int", 10, "bredde_l", "int", 100, "hoyde_l", "int", 20,
                    "vis", "varchar2", "J", "visformreport", "varchar2", "B", "obligatorisk", "varchar2", "N", "oppdaterbart", "varchar2", "J", "sortering", "int", 1, "isytype", "varchar2", "ISYJT");
            // Two orders on two separate equipment rows, both of which the event gets at once.
            WELDEBEX.cJob first = NewJob(NewEquipment("Lys 10"), DatabaseStandIn.NewKey("AO ")), second = NewJob(NewEquipment("Lys 11"), DatabaseStandIn.NewKey("AO "));

            // AllowMultiExecution is "J" only inside this using block, and only when the start
            // data has no row of that name.
            using (new Setting("AllowMultiExecution", "J"))
                Answer<DevExpress.XtraEditors.XtraForm>(dialog =>
                {
                    // The date field sits inside nested containers, so the dialog's controls are
                    // flattened depth-first before searching.
                    Control[] all = Descendants(dialog).ToArray();
                    // The field is found by name regardless of case, because the name is
                    // upper-cased before the comparison.
                    all.OfType<SeldaNex.cJTDateEdit>().Single(d => d.Name.ToUpper() == "PABEGYNT_DATO").EditValue = new DateTime(2026, 12, 1);
                    // The button whose DialogResult is OK confirms the dialog; Single fails if
                    // there is none or more than one.
                    all.OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
                }, () => new SeldaNex.cJTEvent(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler)
                    .PerformEvent("JobEvent_Execute", new ArrayList { Node("J", first.ObjectID), Node("J", second.ObjectID) }));

            // Both orders must show the same result: status_k "U" and the start date typed in the
            // single dialog.
            foreach (WELDEBEX.cJob job in new[] { first, second })
            {
                // Each order's row is read back after the event, from the same connection the
                // dialog wrote through.
                DataRow done = Row("select status_k, pabegynt_dato from t24jobb_historikk where objectid = " + job.ObjectID);
                Assert.Equal("U", done["status_k"]);
                // Only the date part is compared, so any time stored with pabegynt_dato does not
                // matter.
                Assert.Equal(new DateTime(2026, 12, 1), Convert.ToDateTime(done["pabegynt_dato"]).Date);
            }
        }

        /// <summary>
        /// Executing several orders, the last of which has a condition not yet read: that order is
        /// executed and committed too (seen from another connection), with the dialog's start date.
        /// </summary>
        [Fact]
        public void ExecuteSeveralCommitsAnOrderWithAnUnreadCondition()
        {
            // Same guarded insert of the dialog's date label as in the previous test.
            int n = 0;
            Assert.Equal("OK", conn.GetInteger("select count(*) from objektledetekster where kategori = 'SEVERALJOBS' and variant = 'KVITT' and feltnavn = 'pabegynt_dato'", ref n));
            if (n == 0)
                Insert("objektledetekster", "kategori", "varchar2", "SEVERALJOBS", "nivaa", "int", 1, "variant", "varchar2", "KVITT", "feltnavn", "varchar2", "pabegynt_dato",
                    "skjermopplosning", "varchar2", "DEFAULT", "brukerid", "varchar2", "DRAVORIA", "felttype", "varchar2", "DATO", "tabellnavn", "varchar2", "t24jobb_historikk",
                    "tabpage", "varchar2", "GRP_KVITT", "ledetekst_no", "varchar2", "Påbegynt", "ledetekst_en", "varchar2", "Started", "xpos", "int", 120, "ypos", "int", 10,
                    "bredde", "int", 150, "hoyde", "int", 20, "xpos_l", "int", 10, "ypos_l", "int", 10, "bredde_l", "int", 100, "hoyde_l", "int", 20,
                    "vis", "varchar2", "J", "visformreport", "varchar2", "B", "obligatorisk", "varchar2", "N", "oppdaterbart", "varchar2", "J", "sortering", "int", 1, "isytype", "varchar2", "ISYJT");
            // This equipment is kept in a variable because both the second order and the condition
            // hang on it.
            int equipment = NewEquipment("Vifte 3");
            WELDEBEX.cJob first = NewJob(NewEquipment("Vifte 2"), DatabaseStandIn.NewKey("AO ")), second = NewJob(equipment, DatabaseStandIn.NewKey("AO "));
            int condition = DatabaseStandIn.NewNumber();
            // A condition row on the second order's equipment, parameter number 1.
            Insert("t160tilstander", "objectid", "int", condition, "uts_objectid", "int", equipment, "paramnr", "int", 1, "beskrivelse", "varchar2", "Temperatur");
            // The value row ties the condition to the second order through job_objectid and
            // carries no reading, which makes the condition unread for that order.
            Insert("t161tilstander_verdi", "tilst_objectid", "int", condition, "verdinr", "int", 1, "job_objectid", "int", int.Parse(second.ObjectID));

            // A second connection of its own sees only committed data, so reading through it
            // proves the order was committed.
            var other = new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            try
            {
                // The setting is removed when this block ends, before the checks below run.
                using (new Setting("AllowMultiExecution", "J"))
                    Answer<DevExpress.XtraEditors.XtraForm>(dialog =>
                    {
                        Control[] all = Descendants(dialog).ToArray();
                        // A different date from the previous test, so a value left from that test
                        // cannot satisfy this one.
                        all.OfType<SeldaNex.cJTDateEdit>().Single(d => d.Name.ToUpper() == "PABEGYNT_DATO").EditValue = new DateTime(2026, 12, 2);
                        all.OfType<Button>().Single(b => b.DialogResult == DialogResult.OK).PerformClick();
                    }, () => new SeldaNex.cJTEvent(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler)
                        .PerformEvent("JobEvent_Execute", new ArrayList { Node("J", first.ObjectID), Node("J", second.ObjectID) }));

                var dt = new DataTable();
                // Read on the other connection; an uncommitted change would leave the old status
                // here.
                Assert.Equal("OK", other.GetDataTable(ref dt, "select status_k, pabegynt_dato from t24jobb_historikk where objectid = " + second.ObjectID));
                // Only the second order, the one with the unread condition, is checked.
                Assert.Equal("U", dt.Rows[0]["status_k"]);
                Assert.Equal(new DateTime(2026, 12, 2), Convert.ToDateTime(dt.Rows[0]["pabegynt_dato"]).Date);
            }
            finally
            {
                // The other connection is closed first, and then conn rolls back whatever this
                // test left uncommitted on it.
                other.Dispose();
                conn.Rollback();
            }
        }

        /// <summary>
        /// Walks the tree depth-first: each child comes before its own descendants, and the results
        /// are produced lazily as the caller enumerates.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> Descendants(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandchild in Descendants(child))
                    yield return grandchild;
            }
        }

        // ---- The explorer's detail forms and the windows the events open ----

        QuadaNix.cJTExplorerTL Explorer
        {
            // The explorer is read from the private field jtexplorer of the start's form.
            get { return WindowParts.Field<QuadaNix.cJTExplorerTL>(start.Form, "jtexplorer"); }
        }

        // A tree node selected in the explorer: its detail form (cDetails.GetDetailForm) of type T.
        T Select<T>(string category, string code) where T : Control
        {
            // This is FDVSQL's node type, not WELDEBEX's; NodeName repeats the code, and ShowList
            // is false.
            var node = new FDVSQL.cNodeType(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler)
            { ObjectCategory = category, NodeCode = code, NodeName = code, ShowList = false };
            // The explorer receives the same event name a tree selection raises, with this node as
            // its argument.
            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("TreeNodeSelectedFromTree", node));
            // Takes the first form of type T that is still open, so a detail form disposed by an
            // earlier selection is skipped.
            T form = WindowParts.All<T>(Explorer).FirstOrDefault(f => !f.IsDisposed);
            // A missing form fails the test with the category and the prompts closed meanwhile.
            Assert.True(form != null, typeof(T).Name + " not opened for " + category + "; prompts: " + string.Join(" | ", start.Prompts));
            return form;
        }

        // The window of type T that <paramref name="run"/> shows (not as a dialog), closed after <paramref name="check"/>.
        void Shown<T>(Action run, Action<T> check) where T : Form
        {
            // A snapshot of the forms open before run; any T form not in it afterwards was opened
            // by run.
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            run();
            // Only forms that are new and not yet disposed count.
            T[] shown = Application.OpenForms.OfType<T>().Where(f => !before.Contains(f) && !f.IsDisposed).ToArray();
            try
            {
                // Exactly one new window is required: none, or several, fail with their count.
                Assert.True(shown.Length == 1, typeof(T).Name + " shown: " + shown.Length + "; prompts: " + string.Join(" | ", start.Prompts));
                check(shown[0]);
            }
            finally
            {
                // Every new T window is disposed even when the assertion or check fails, so it
                // cannot reach the next test.
                foreach (T form in shown)
                    form.Dispose();
            }
        }

        [Fact]
        public void CreateWorkFlowGivesTheOrderTheStepsOfItsTemplate()
        {
            // A workflow template (t271workflow_setup) of two steps, of a type of its own.
            string type = DatabaseStandIn.NewKey("W").Substring(0, 10);
            // The workflow type is registered under category ORDRE with a code cut to the first
            // ten characters of a new key.
            Insert("t273workflow_types", "kategori", "varchar2", "ORDRE", "kode", "varchar2", type, "beskrivelse_no", "varchar2", "Godkjenning", "beskrivelse_en", "varchar2", "Approval");
            // Steps 1 and 2 of the template, each with its own Norwegian text.
            for (int i = 1; i <= 2; i++)
                Insert("t271workflow_setup", "kategori", "varchar2", type, "id", "int", i, "tekst_no", "varchar2", "Steg " + i);
            // The order is new, so it has no workflow_id yet.
            WELDEBEX.cJob job = NewJob(NewEquipment("Vifte 12"), DatabaseStandIn.NewKey("AO "));

            // The order has no workflow: asked whether to make one, the user says yes.
            bool asked = false;
            // The outer Answering catches the first MessageBoxForm (the question about making a
            // workflow) and answers it; the flag stops a second one from matching.
            start.Answering<Form, string>(f => f.GetType().Name == "MessageBoxForm" && !asked, dialog =>
            {
                asked = true;
                // The "&" is removed because a button text may mark its access key with it, as in
                // "&Yes".
                WindowParts.All<Button>(dialog).First(b => b.Text.Replace("&", "") == "Yes").PerformClick();
            }, () => start.Answering<SeldaNex.cJTWorkFlowForm, string>(f => true, f => f.Close(),
                () => Event("CreateWorkFlow_" + type, Node("J", job.ObjectID))));

            // Fails when the question never appeared, listing the prompts that were closed
            // instead.
            Assert.True(asked, string.Join(" | ", start.Prompts));
            // The order's workflow_id joins it to the workflow's data rows below.
            string workflow = Row("select workflow_id from t24jobb_historikk where objectid = " + job.ObjectID)["workflow_id"].ToString();
            var dt = new DataTable();
            // Ordered by nr, so the check below compares the steps in sequence.
            Assert.Equal("OK", conn.GetDataTable(ref dt, "select nr, kategori from t272workflow_data where workflow_id = " + workflow + " order by nr"));
            // Exactly steps 1 and 2, as in the template; an extra or a missing step fails.
            Assert.Equal(new[] { "1", "2" }, dt.Rows.Cast<DataRow>().Select(r => r["nr"].ToString()).ToArray());
            // Every step row carries the test's own workflow type as its kategori.
            Assert.All(dt.Rows.Cast<DataRow>(), r => Assert.Equal(type, r["kategori"]));
        }

        [Fact]
        public void ShowJobSpesOpensTheOrdersSpecification()
        {
            // The specification hangs on new equipment and is saved before the event.
            int equipment = NewEquipment("Kjele 13");
            var js = new WELDEBEX.cJobSpes(conn);
            js.NewObject(equipment.ToString(), "JS", null);
            js.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ovskrift"] = "Ettersyn";
            Assert.Equal("OK", js.Save());
            // The node's own code is "0"; the specification reaches the event only through JSCode.
            WELDEBEX.cNodeType node = Node("J", "0");
            node.JSCode = js.ObjectID;

            // Exactly one new cObjectWindow must open, and it is disposed after the check.
            Shown<SeldaNex.cObjectWindow>(() => Event("ShowJobSpes", node), window =>
            {
                // The window's form must be a cJobSpecificationForm showing the specification from
                // JSCode.
                var form = Assert.IsType<SeldaNex.cJobSpecificationForm>(window.ObjectForm);
                Assert.Equal(js.ObjectID, form.FormObjectID);
            });
            // No dialog may have been closed unanswered along the way.
            NoPrompts();
        }

        /// <summary>
        /// A new work order made from a job specification that has a text (New_WorkOrderFromJobSpes),
        /// saved without touching the text, stores the specification's text as its job text (jobspes_t).
        /// </summary>
        [Fact]
        public void NewWorkOrderFromAJobSpecificationStoresTheSpecificationsText()
        {
            int equipment = NewEquipment("Kjele 22");
            var js = new WELDEBEX.cJobSpes(conn);
            js.NewObject(equipment.ToString(), "JS", null);
            DataRow spec = js.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0];
            spec["ovskrift"] = "Ettersyn";
            // The text is stored as RTF, so the check below looks only for the plain words within
            // it.
            spec["tekst"] = @"{\rtf1\ansi Smor lagrene\par}";
            spec["tekst_format"] = "rtf";
            // Saved before the event, so the order is made from a stored specification.
            Assert.Equal("OK", js.Save());
            // The order's field of the copied text (objektledetekster J STD jobspes_t), which the setup data leaves out.
            Insert("objektledetekster", "kategori", "varchar2", "J", "nivaa", "int", 1, "variant", "varchar2", "STD", "feltnavn", "varchar2", "jobspes_t",
                "skjermopplosning", "varchar2", "DEFAULT", "brukerid", "varchar2", "DRAVORIA", "felttype", "varchar2", "RTFEDIT", "tabellnavn", "varchar2", "t24jobb_historikk",
                "tabpage", "varchar2", "TEKSTSIDE", "ledetekst_no", "varchar2", "Jobbtekst", "ledetekst_en", "varchar2", "Job text", "xpos", "int", 10, "ypos", "int", 320,
                "bredde", "int", 580, "hoyde", "int", 100, "xpos_l", "int", 10, "ypos_l", "int", 300, "bredde_l", "int", 100, "hoyde_l", "int", 20,
                "vis", "varchar2", "J", "visformreport", "varchar2", "B", "obligatorisk", "varchar2", "N", "oppdaterbart", "varchar2", "J", "sortering", "int", 8, "isytype", "varchar2", "ISYJT");
            try
            {
                // The event runs on the specification's node (category "JS") and must open one
                // window holding a new order.
                Shown<SeldaNex.cObjectWindow>(() => Event("New_WorkOrderFromJobSpes", Node("JS", js.ObjectID)), window =>
                {
                    Assert.IsType<SeldaNex.cWorkOrderForm>(window.ObjectForm);
                    // Saves through the window's Save tool without touching any field, so the job
                    // text comes from the specification alone.
                    User.Tool(window, "Save");
                });
                NoPrompts();
                // The new order is found through js_objectid, and Row demands exactly one such
                // order.
                Assert.Contains("Smor lagrene", Row("select jobspes_t from t24jobb_historikk where js_objectid = " + js.ObjectID)[0].ToString());
            }
            finally
            {
                // Deletes the label row, then the orders made from the specification, the
                // specification, and last the equipment, so each row goes before the row it points
                // to.
                foreach (string sql in new[] { "delete from objektledetekster where kategori = 'J' and variant = 'STD' and feltnavn = 'jobspes_t'",
                    "delete from t24jobb_historikk where js_objectid = " + js.ObjectID, "delete from t29jobb_spesifikasjon where objectid = " + js.ObjectID, "delete from utstyr where objid = " + equipment })
                {
                    // Each delete runs as its own non-query; the count of deleted rows is not
                    // checked.
                    conn.NewNonQueryCommand(sql);
                    int rows = 0;
                    Assert.Equal("OK", conn.ExecuteNonQuerySQL(ref rows));
                }
            }
        }

        /// <summary>
        /// A job specification's counter column (SeldaNex.cCounterFormatter) shows an empty cell for
        /// a row without a counter.
        /// </summary>
        [Fact]
        public void CounterColumnShowsAnEmptyCellForARowWithoutACounter()
        {
            // COUNTER is the column name, and both value arguments are null, standing for a row
            // without a counter.
            Assert.Equal("", new SeldaNex.cCounterFormatter(conn).Format("COUNTER", null, null));
        }

        /// <summary>
        /// A workflow step's comment (QuadaNix.cJTAddWorkFlowComment): a comment written on a step
        /// not yet done, its done box left unchecked, is saved without marking the step done.
        /// </summary>
        [Fact]
        public void WorkflowCommentLeavesAnOpenStepOpen()
        {
            // The step starts with status "R" and an earlier comment, which the dialog should
            // replace.
            int workflow = DatabaseStandIn.NewNumber();
            Insert("t272workflow_data", "workflow_id", "int", workflow, "nr", "int", 1, "status", "varchar2", "R", "merknad", "varchar2", "Før");
            // The dialog is built on workflow id, step "1", a title and a spare button, and is
            // disposed when the block ends.
            using (var dialog = new QuadaNix.cJTAddWorkFlowComment(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, workflow.ToString(), "1", "Steg", new DevExpress.XtraEditors.SimpleButton()))
            {
                // The comment is typed straight into the private memo field; the done box is not
                // touched.
                WindowParts.Field<DevExpress.XtraEditors.MemoEdit>(dialog, "memo").EditValue = "Sjekket";
                // Calls the private OK handler through reflection, with a null sender and empty
                // arguments, as a click would.
                typeof(QuadaNix.cJTAddWorkFlowComment).GetMethod("btn_ok_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { null, EventArgs.Empty });
            }
            // Joins comment and status with "|" in SQL, so a single comparison shows that the new
            // comment was saved and the status stayed "R".
            Assert.Equal("Sjekket|R", Row("select merknad || '|' || status from t272workflow_data where workflow_id = " + workflow)[0].ToString());
            NoPrompts();
        }

        /// <summary>
        /// A work order's areas (QuadaNix.cJTAreaPickList): the stored area taken off the list and
        /// another put on, confirmed, leave the other one linked.
        /// </summary>
        [Fact]
        public void AreaPickListReplacesAStoredArea()
        {
            // The level of an area row depends on the code plan in use.
            string plan = FDVLib.cStartData.CodePlanName;
            // Under EBL an area sits five levels above the deepest level: with seven levels that
            // gives level 2. TFM gives 3, and any other plan gives 1.
            int level = plan == "EBL" ? FDVLib.cStartData.NoOfEquipLevels - 5 : plan == "TFM" ? 3 : 1;
            // Two areas: the first is stored on the order, and the second replaces it.
            int first = DatabaseStandIn.NewNumber(), second = DatabaseStandIn.NewNumber();
            foreach (int area in new[] { first, second })
                Insert("utstyr", "objid", "int", area, "nivaa", "int", level, "kategori", "varchar2", "U", "utstyr_k", "varchar2", "AREA",
                    "k1", "varchar2", "A" + area, "k2", "varchar2", "A", "k3", "varchar2", "A", "navn", "varchar2", "Område " + area);
            string order = DatabaseStandIn.NewKey("AO");
            // The stored link from the order to the first area, which the picker loads.
            Insert("kobl_arbordr_omr", "agresso_arbordrenr", "varchar2", order, "objectid", "int", first);
            // (The area labels join the level prefixes, which the setup leaves unset.)
            FieldInfo[] prefixes = Enumerable.Range(1, 5).Select(i => typeof(FDVLib.cStartData).GetField("s_levelprefix" + i, BindingFlags.Static | BindingFlags.NonPublic)).ToArray();
            // The old values are kept so the finally block can put every prefix back.
            object[] old = prefixes.Select(f => f.GetValue(null)).ToArray();
            try
            {
                foreach (FieldInfo prefix in prefixes)
                    prefix.SetValue(null, prefix.GetValue(null) ?? ".");
                // The handler edits the picker's private DataSet: it deletes the stored area's
                // row, adds the second area, and confirms with OK.
                start.Answering<QuadaNix.cJTAreaPickList, object>(f => true, picker =>
                {
                    DataTable chosen = WindowParts.Field<DataSet>(picker, "ds").Tables["new_kobl_arbordr_omr"];
                    chosen.Rows[0].Delete();
                    // The values are added by position: the area's objectid, its name, and the
                    // order key.
                    chosen.Rows.Add(second, "Område " + second, order);
                    picker.DialogResult = DialogResult.OK;
                }, () => new QuadaNix.cJTAreaPickList(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, order));
            }
            finally
            {
                // Restores each prefix, null included, even when the picker fails.
                for (int i = 0; i < prefixes.Length; i++)
                    prefixes[i].SetValue(null, old[i]);
            }
            // Row demands a single link for the order, and it must point to the second area.
            Assert.Equal(second.ToString(), Row("select objectid from kobl_arbordr_omr where agresso_arbordrenr = '" + order + "'")[0].ToString());
            NoPrompts();
        }

        [Fact]
        public void DefectNodeShowsTheDefectForm()
        {
            int equipment = NewEquipment("Tavle 14");
            // The defect's number doubles as its objectid.
            int defect = DatabaseStandIn.NewNumber();
            Insert("t119feil", "objectid", "int", defect, "objid", "int", equipment, "navn", "varchar2", "Sprekk",
                "avviknr", "int", defect % 100000, "dato", "date", new DateTime(2026, 11, 3), "status", "varchar2", "R", "type", "varchar2", "F");
            // Category "F" opens the defect's detail form through the explorer.
            var form = Select<QuadaNix.cDefectForm>("F", defect.ToString());
            // The form's own DataSet must hold the defect that was selected.
            Assert.Equal("Sprekk", form.FormDataSet.Tables["t119feil"].Rows[0]["navn"]);
            NoPrompts();
        }

        [Fact]
        public void NonConformanceWizardNumbersTheCaseByTheEquipmentsArea()
        {
            // The area code is a new "K" key, placed in all five code columns of the equipment.
            string area = DatabaseStandIn.NewKey("K");
            int equipment = NewEquipment("Port 20", area);
            // A unique case name lets the check below find exactly the case made here.
            string name = DatabaseStandIn.NewKey("Avvik ");
            Answer<SeldaNex.cJTDevExWizard>(wizard =>
            {
                // Reads the wizard's private page control; the first Next leaves the opening page.
                Control pages = Field<Control>(wizard, "wizardControl1");
                Next(pages);
                // Text fields are keyed by lower-case name; ToDictionary throws if two fields
                // share a name.
                var fields = WindowParts.All<SeldaNex.cJTTextEdit>(wizard).ToDictionary(t => t.Name.ToLower());
                fields["objid"].EditValue = equipment.ToString();
                fields["navn"].EditValue = name;
                // WriteValue pushes each field's value into its bound data at once, so the data
                // holds equipment and name before the pages move on.
                foreach (Binding binding in fields.Values.SelectMany(f => f.DataBindings.Cast<Binding>()))
                    binding.WriteValue();
                // Clicks Next at most five more times and stops as soon as the wizard closes or
                // hides.
                for (int i = 0; i < 5 && !wizard.IsDisposed && wizard.Visible; i++)
                    Next(pages);
            }, () => Event("NewWizard_NonConf", Node("A", "0")));

            NoPrompts();
            // The case is found by its unique name.
            DataRow case_ = Row("select type, avviknr from t119feil where navn = '" + name + "'");
            // The case type must be "A", the category of the node the wizard was started from.
            Assert.Equal("A", case_["type"]);
            // The first case of the area this year: k1-001-year.
            Assert.Equal(area + "-001-" + DateTime.Today.Year, case_["avviknr"].ToString());
        }

        [Fact]
        public void ConditionNodeShowsTheConditionForm()
        {
            // The condition hangs on new equipment.
            int equipment = NewEquipment("Pumpe 15");
            // A condition of a parameter measured as a number (t159tilstandsparam, t157maletype N).
            string type = DatabaseStandIn.NewKey("M");
            // Measurement type with verditype "N", as the comment above says.
            Insert("t157maletype", "maletype", "varchar2", type, "verditype", "varchar2", "N", "beskrivelse_no", "varchar2", "Trykk");
            int parameter = DatabaseStandIn.NewNumber();
            Insert("t159tilstandsparam", "paramnr", "int", parameter, "maletype", "varchar2", type, "navn", "varchar2", "Trykk");
            int condition = DatabaseStandIn.NewNumber();
            Insert("t160tilstander", "objectid", "int", condition, "uts_objectid", "int", equipment, "paramnr", "int", parameter, "beskrivelse", "varchar2", "Trykk");

            // Category "T" opens the condition's detail form through the explorer.
            var cond = Select<QuadaNix.cConditionForm>("T", condition.ToString());
            // The form's DataSet must hold the condition that was selected.
            Assert.Equal("Trykk", cond.FormDataSet.Tables["t160tilstander"].Rows[0]["beskrivelse"]);
            NoPrompts();
        }

        [Fact]
        public void AnalysisNodeOpensTheAnalysisForm()
        {
            int equipment = NewEquipment("Turbin 16");
            int analysis = DatabaseStandIn.NewNumber();
            // A revision "0" RCM analysis on the new equipment.
            Insert("t163rcm_analyse", "analyse_id", "int", analysis, "kategori", "varchar2", "RCM", "revisjon", "varchar2", "0", "objid", "int", equipment);
            // The tree's node of an analysis carries its kind (ObjectCatType), which the window's toolbar reads.
            WELDEBEX.cNodeType node = Node("ANALYSE", analysis.ToString());
            node.ObjectCatType = "RCM";
            // The "Get" event must open exactly one window, which is disposed after the check.
            Shown<SeldaNex.cObjectWindow>(() => Event("Get", node), window =>
            {
                var form = Assert.IsType<SeldaNex.cAnalysisForm>(window.ObjectForm);
                Assert.Equal(analysis.ToString(), form.FormObjectID);
                // The equipment's objid is compared as a string, whatever numeric type the column
                // has.
                Assert.Equal(equipment.ToString(), form.FormDataSet.Tables["t163rcm_analyse"].Rows[0]["objid"].ToString());
            });
            NoPrompts();
        }

        /// <summary>
        /// The risk matrix of an analysis (QuadaNix's cAnalysisRiskMatrixTabForm, made as the
        /// analysis window's AddRiskMatrix makes it): a comment typed for a risk parameter that has
        /// no risk row yet goes into the new t166rcm_risiko row when the comment field is left.
        /// </summary>
        [Fact]
        public void RiskCommentOfAParameterWithoutARiskRowGoesIntoTheNewRow()
        {
            // An empty-prefixed new key cut to ten characters gives a category of the test's own.
            string category = DatabaseStandIn.NewKey("").Substring(0, 10);
            int parameter = DatabaseStandIn.NewNumber();
            // The risk parameter is configured for that category only; no t166rcm_risiko row
            // exists for it yet.
            Insert("t178rcm_risikokonf", "par_nr", "int", parameter, "kategori", "varchar2", category, "ledetekst_no", "varchar2", "Fare", "ledetekst_en", "varchar2", "Hazard");
            int equipment = NewEquipment("Turbin 17");
            int analysis = DatabaseStandIn.NewNumber();
            Insert("t163rcm_analyse", "analyse_id", "int", analysis, "kategori", "varchar2", "RCM", "revisjon", "varchar2", "0", "objid", "int", equipment);
            try
            {
                WELDEBEX.cNodeType node = Node("ANALYSE", analysis.ToString());
                node.ObjectCatType = "RCM";
                Shown<SeldaNex.cObjectWindow>(() => Event("Get", node), window =>
                {
                    var form = Assert.IsType<SeldaNex.cAnalysisForm>(window.ObjectForm);
                    // The matrix is built from the analysis form's private connection and object,
                    // on table t163rcm_analyse with the test's category, "A" and false, and is
                    // disposed when the block ends.
                    using (var matrix = new QuadaNix.cAnalysisRiskMatrixTabForm(WindowParts.Field<cDBConn>(form, "formactiveconn"), WindowParts.Field<WELDEBEX.cObject>(form, "dbval_object"), "t163rcm_analyse", category, "A", false))
                    {
                        // The comment memo belongs to the matrix's private chooser form.
                        var comment = Field<DevExpress.XtraEditors.MemoEdit>(Field<QuadaNix.cAnalysisRiskMatrixChooserForm>(matrix, "form_chooser"), "mem_comment");
                        comment.Text = "Sjekk lager";
                        // Calls Control.OnValidating through reflection, raising the Validating
                        // event that leaving the field would raise.
                        typeof(Control).GetMethod("OnValidating", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(comment, new object[] { new System.ComponentModel.CancelEventArgs() });
                    }
                    // Looks in the form's DataSet, not the database: exactly one risk row for the
                    // parameter must exist there.
                    DataRow risk = Assert.Single(form.FormDataSet.Tables["t166rcm_risiko"].Select("risikopar = " + parameter));
                    Assert.Equal("Sjekk lager", risk["kommentar"].ToString());
                });
                NoPrompts();
            }
            finally
            {
                // Deletes the configuration, the analysis and the equipment in that order; each
                // delete must return "OK".
                foreach (string sql in new[] { "delete from t178rcm_risikokonf where par_nr = " + parameter, "delete from t163rcm_analyse where analyse_id = " + analysis, "delete from utstyr where objid = " + equipment })
                {
                    conn.NewNonQueryCommand(sql);
                    int rows = 0;
                    Assert.Equal("OK", conn.ExecuteNonQuerySQL(ref rows));
                }
            }
        }

        [Fact]
        public void CopyAnalysisCopiesTheTickedAnalysisAsANewRevisionZero()
        {
            // A revised analysis (revision 1): its copy starts at revision 0 (a copy of a revision 0
            // on the same equipment would be the same analysis, refused as ANALYSISEXISTS).
            int equipment = NewEquipment("Turbin 21");
            int analysis = DatabaseStandIn.NewNumber();
            // Revision "1" is the starting point, so the copy has to show revision "0".
            Insert("t163rcm_analyse", "analyse_id", "int", analysis, "kategori", "varchar2", "RCM", "revisjon", "varchar2", "1", "objid", "int", equipment);
            WELDEBEX.cNodeType node = Node("ANALYSE", analysis.ToString());
            node.ObjectCatType = "RCM";
            // The CopyAnalysis event must open one cCopyAnalysisWindow, whose private copy button
            // is then clicked.
            Shown<SeldaNex.cCopyAnalysisWindow>(() => Event("CopyAnalysis", node),
                window => Field<SeldaNex.cJTButton>(window, "btn_copy").PerformClick());
            NoPrompts();
            var dt = new DataTable();
            // Every analysis on the equipment except the original, which should be just the copy.
            Assert.Equal("OK", conn.GetDataTable(ref dt, "select revisjon from t163rcm_analyse where objid = " + equipment + " and analyse_id <> " + analysis));
            // Assert.Single requires exactly one copy, and it must be at revision "0".
            Assert.Equal("0", Assert.Single(dt.Rows.Cast<DataRow>())["revisjon"].ToString());
        }

        [Fact]
        public void GenericAnalysisNewOffersTheGenericAnalysesToChooseFrom()
        {
            // A root of the generic analyses (jtrotnoder, module RCMGeneric).
            string code = DatabaseStandIn.NewKey("G");
            // A root folder of module RCMGeneric in category ANALYSE, with a new "G" key as its
            // code.
            Insert("jtrotnoder", "modul", "varchar2", "RCMGeneric", "rotnodekode", "varchar2", code, "rotnodekategori", "varchar2", "ANALYSE",
                "rotnodetype", "varchar2", "FOLDER", "rotnodevariant", "varchar2", "RCM", "rotnodenavn_no", "varchar2", "Generisk " + code,
                "rotnodenavn_en", "varchar2", "Generic " + code, "rotnodenivaa", "int", 1, "indeks", "int", 1);
            string[] offered = null;
            // The first cLOV dialog opened by the event is read and then closed.
            Answer<SeldaNex.cLOV>(lov =>
            {
                // Collects the codes of the top-level tree nodes only; each node's Tag holds a
                // WELDEBEX.cNodeType.
                offered = Field<TreeView>(lov, "jttreeview").Nodes.Cast<TreeNode>().Select(n => ((WELDEBEX.cNodeType)n.Tag).NodeCode).ToArray();
                lov.Close();
            }, () => Event("GenericAnalysisNew", Node("ANALYSE", "0")));
            // The root made by the test must be among the offered nodes.
            Assert.Contains(code, offered);
        }

        /// <summary>
        /// The job package dialog (cJobPackage) of an order executed and finished, with approval of
        /// executed jobs on (JOBAPPROV): every ticked related order is executed and finished (L).
        /// </summary>
        [Fact]
        public void JobPackageExecutesAndFinishesEveryTickedRelatedOrder()
        {
            // The parent order, whose package is opened below.
            WELDEBEX.cJob parent = NewJob(NewEquipment("Pumpe 30"), DatabaseStandIn.NewKey("AO "));
            WELDEBEX.cJob[] related = { NewJob(NewEquipment("Pumpe 31"), DatabaseStandIn.NewKey("AO ")), NewJob(NewEquipment("Pumpe 32"), DatabaseStandIn.NewKey("AO ")) };
            // Each related order is linked with parent as a_objectid, the related order as
            // b_objectid, and reltype "R".
            foreach (WELDEBEX.cJob job in related)
                Insert("t231jobb_rel", "a_objectid", "int", int.Parse(parent.ObjectID), "b_objectid", "int", int.Parse(job.ObjectID), "reltype", "varchar2", "R");
            // The dialog's list columns (listledetekster TREELIST JXPACKAGELIST), where the setup data has none.
            if (WorkOrderClicksTests.Rows("select 1 from listledetekster where listtype = 'TREELIST' and listnavn = 'JXPACKAGELIST'").Rows.Count == 0)
            {
                // The columns get indeks 0 and 1, because the value is read before it is
                // incremented.
                int index = 0;
                foreach (var field in new[] { "navn", "plan_dato" })
                    Insert("listledetekster", "listtype", "varchar2", "TREELIST", "listnavn", "varchar2", "JXPACKAGELIST", "indeks", "int", index++, "brukerprofil", "varchar2", "STD",
                        "brukerid", "varchar2", "DRAVORIA", "feltnavn", "varchar2", field, "felttype", "varchar2", "VARCHAR2", "tabellnavn", "varchar2", "t24jobb_historikk", "overskrift_no", "varchar2", field,
                        "overskrift_en", "varchar2", field, "bredde", "int", 120, "vis", "varchar2", "J", "kolonne", "varchar2", "J", "standard", "varchar2", "J", "isytype", "varchar2", "ISYJT");
            }
            // From this point the test's rows are committed, so a later Rollback on conn does not
            // remove them.
            conn.Commit();

            // JOBAPPROV is "J" only for this block, and only when the start data has no value for
            // it.
            using (new Setting("JOBAPPROV", "J"))
            using (var package = new SeldaNex.cJobPackage(conn, parent.ObjectID, "0", DateTime.Today, "NodeUpdated_JobRelExists", "ExecuteAndFinish"))
            {
                // Ticks every top-level node of the private tree list.
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in Field<SeldaNex.cJTTreeList>(package, "ctl_tree").Nodes)
                    node.Checked = true;
                // Calls the private copy button's click handler through reflection, as a click
                // would.
                typeof(SeldaNex.cJobPackage).GetMethod("btn_copy_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(package, new object[] { null, EventArgs.Empty });
            }
            // Each related order must read "U/L": status_k "U" joined to systemstatus "L".
            foreach (WELDEBEX.cJob job in related)
                Assert.Equal("U/L", Row("select status_k || '/' || systemstatus from t24jobb_historikk where objectid = " + job.ObjectID)[0]);
        }

        /// <summary>
        /// The special article dialog (AddArticleSpecial on an order; its fields objektledetekster
        /// SPARTICLE, which the setup data leaves out) gives the person's resource row the amount typed.
        /// </summary>
        [Fact]
        public void AddSpecialArticleWritesTheAmountTyped()
        {
            // Three fields: the article combo box, the person checked combo box, and the amount as
            // NUMBER_NODB.
            string[,] fields = { { "resdel_k", "COMBOBOX" }, { "person", "CHECKEDCOMBOBOX" }, { "antall", "NUMBER_NODB" } };
            // Field i sits at y = 10 + 25 × i (10, 35, 60) and sorts as i + 1.
            for (int i = 0; i < fields.GetLength(0); i++)
                Insert("objektledetekster", "kategori", "varchar2", "SPARTICLE", "nivaa", "int", 1, "variant", "varchar2", "STD", "feltnavn", "varchar2", fields[i, 0],
                    "skjermopplosning", "varchar2", "DEFAULT", "brukerid", "varchar2", "DRAVORIA", "felttype", "varchar2", fields[i, 1], "tabellnavn", "varchar2", "t135ressurser",
                    "tabpage", "varchar2", "GRP_MAIN", "ledetekst_no", "varchar2", fields[i, 0], "ledetekst_en", "varchar2", fields[i, 0], "xpos", "int", 120, "ypos", "int", 10 + 25 * i,
                    "bredde", "int", 150, "hoyde", "int", 20, "xpos_l", "int", 10, "ypos_l", "int", 10 + 25 * i, "bredde_l", "int", 100, "hoyde_l", "int", 20,
                    "vis", "varchar2", "J", "visformreport", "varchar2", "B", "obligatorisk", "varchar2", "N", "oppdaterbart", "varchar2", "J", "sortering", "int", i + 1, "isytype", "varchar2", "ISYJT");
            // Both are new keys, so the dialog's lists hold rows that only this test made.
            string article = DatabaseStandIn.NewKey("A"), person = "Spesial " + DatabaseStandIn.NewKey("P");
            Insert("t45reserve_del", "resdel_k", "varchar2", article, "navn", "varchar2", "Filter " + article, "enhet", "varchar2", "STK", "pris", "double", 10.0);
            // person_k is cut to ten characters of a new key; person_t carries the full name the
            // dialog shows.
            Insert("t146person", "firma_k", "varchar2", "INTERN", "person_k", "varchar2", DatabaseStandIn.NewKey("P").Substring(0, 10), "person_t", "varchar2", person, "objectid", "int", DatabaseStandIn.NewNumber());
            WELDEBEX.cJob job = NewJob(NewEquipment("Pumpe 7"), DatabaseStandIn.NewKey("AO "));
            try
            {
                // The first AddSpecialArticle dialog the event opens gets the values below.
                Answer<SeldaNex.Dialogbilder.AddSpecialArticle>(dialog =>
                {
                    // Each value goes into a private editor of the dialog by field name.
                    Field<SeldaNex.cJTLookUpEdit>(dialog, "com_art").EditValue = article;
                    Field<SeldaNex.cJTCheckedComboBoxEdit>(dialog, "chb_pers").EditValue = person;
                    Field<SeldaNex.cJTTextEdit>(dialog, "txb_ant").EditValue = 3;
                    // Clicks the first SimpleButton found in depth-first order.
                    Descendants(dialog).OfType<DevExpress.XtraEditors.SimpleButton>().First().PerformClick();
                }, () => Event("AddArticleSpecial", Node("J", job.ObjectID)));
                // The resource row of the order must carry the amount 3 typed in the dialog.
                Assert.Equal("3", Row("select antall from t135ressurser where objectid = " + job.ObjectID)[0].ToString());
            }
            finally
            {
                // The label rows for SPARTICLE are removed on the test connection.
                conn.NewNonQueryCommand("delete from objektledetekster where kategori = 'SPARTICLE'");
                int rows = 0;
                Assert.Equal("OK", conn.ExecuteNonQuerySQL(ref rows));
                // The resources, the person and the article are removed with one three-statement
                // script through ReportAdminClicksTests.Root.
                ReportAdminClicksTests.Root("delete from t135ressurser where objectid = " + job.ObjectID + "; delete from t146person where person_t = '" + person + "'; delete from t45reserve_del where resdel_k = '" + article + "';");
            }
        }

        [Fact(Skip = "Mono can't load PresentationFramework (WPF), which ResourceManagementController.GetDTWorkOrders uses for its messages (System.Windows.MessageBox): the method fails to compile with FileNotFoundException before it runs. Mono ships only WindowsBase, and no Debian or NuGet package served here gives it a PresentationFramework.")]
        public void ResourceManagementControllerReadsThePlantRootNodes()
        {
            // When run, the test inserts a root node of module Anlegg and expects the controller
            // to return it.
            string code = DatabaseStandIn.NewKey("R");
            Insert("jtrotnoder", "modul", "varchar2", "Anlegg", "rotnodekode", "varchar2", code, "rotnodekategori", "varchar2", "U",
                "rotnodetype", "varchar2", "UTSTYR", "rotnodevariant", "varchar2", "Node", "rotnodenavn_no", "varchar2", "Anlegg " + code, "indeks", "int", 1);
            var controller = new ResourceManagement.ResourceManagementController();
            // The controller reads through the test connection set here.
            controller.SetActiveDBConnection(conn);
            DataTable nodes = controller.GetDTWorkOrders();
            Assert.NotNull(nodes);
            // Single fails unless exactly one row carries the test's root code.
            DataRow node = nodes.Rows.Cast<DataRow>().Single(r => r["rotnodekode"].ToString() == code);
            Assert.Equal("Anlegg " + code, node["rotnodenavn_no"]);
            // DBNull.ToString() is empty, so a null select_stmt also passes.
            Assert.Equal("", node["select_stmt"].ToString());
        }
    }
}
