using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVStartup;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The start as Program.Main does it (start arguments seeded, SetJTArgs, StartDravoRia with
    /// autologon) against the database stand-in, with the README's arguments.
    /// </summary>
    public class StartDravoRiaTests
    {
        static readonly string[] Args = { "DBProviderType=ODBC", "DBProvider=MariaDB Unicode", "DatabaseAlias=dravoria", "Username=dravoria", "Password=dravoria", "Logon=No" };

        /// <summary>
        /// Runs the start and closes every window it opens meanwhile (the licence prompt, the
        /// log-on window) as a user who gives no answer would; prompts names them in turn. The
        /// start statics it changes are restored. A window <paramref name="answer"/> takes (gives
        /// true for) is left open to it.
        /// </summary>
        internal static Form Start(string[] startArgs, out string prompts, Func<Form, bool> answer = null)
        {
            DatabaseStandIn.EnsureStarted();
            if (Environment.GetEnvironmentVariable("TEMP") == null)
                Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
            Hashtable args = cStartData.JTArgs;
            string appType = cStartData.JTAppType, logOn = cStartData.JTLogon, providerType = cStartData.DBProviderType, provider = cStartData.DBProvider;
            string appPath = cStartData.ApplicationPath, dataPath = cStartData.DataDirectory;
            string user = cStartData.JTUser, pwd = cStartData.JTPwd, dbName = cStartData.JTDBName, dbDescription = cStartData.JTDBDescription;
            DatabaseHandler active = ActiveDatabase.DatabaseHandler;
            // The log-on the start keeps for its next attempt (private to FDVStart).
            var logon = new[] { "s_username", "s_password", "s_database" }.Select(n => typeof(FDVStart).GetField(n, BindingFlags.NonPublic | BindingFlags.Static)).ToArray();
            object[] kept = logon.Select(f => f.GetValue(null)).ToArray();
            string shown = "";
            FDVUserMessage.cUserMessage.SuppressMessages = true;
            try
            {
                using (var timer = new Timer { Interval = 300 })
                {
                    timer.Tick += (s, e) =>
                    {
                        // (A window that hides itself on closing, as the map browser, stays out.)
                        foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToArray())
                        {
                            shown += form.GetType().Name + " ";
                            if (answer == null || !answer(form))
                                form.Close();
                        }
                    };
                    timer.Start();
                    // As Program.Main: the log-on keys seeded empty, then the command line.
                    cStartData.JTArgs = new Hashtable();
                    cStartData.JTArgs.Add("DatabaseAlias", "");
                    cStartData.JTArgs.Add("Username", "");
                    cStartData.JTArgs.Add("Password", "");
                    string exepath = Application.ExecutablePath;
                    Form frm = FDVStart.StartDravoRia(FDVStart.SetJTArgs(startArgs), exepath, exepath, true);
                    prompts = shown;
                    return frm;
                }
            }
            finally
            {
                if (ActiveDatabase.DatabaseHandler != null && ActiveDatabase.DatabaseHandler != active)
                    ActiveDatabase.DatabaseHandler.Dispose();
                ActiveDatabase.DatabaseHandler = active;
                cStartData.ParseJTParameter("DBProviderType=" + providerType, "test");
                cStartData.ParseJTParameter("Logon=" + logOn, "test");
                cStartData.JTArgs = args;
                cStartData.JTAppType = appType;
                cStartData.DBProvider = provider;
                cStartData.ApplicationPath = appPath;
                cStartData.DataDirectory = dataPath;
                cStartData.JTUser = user;
                cStartData.JTPwd = pwd;
                cStartData.JTDBName = dbName;
                cStartData.JTDBDescription = dbDescription;
                for (int i = 0; i < logon.Length; i++)
                    logon[i].SetValue(null, kept[i]);
                FDVUserMessage.cUserMessage.SuppressMessages = false;
            }
        }

        /// <summary>
        /// The seed has no customer row (jt_kunde): the start logs on and gives the database's
        /// owner the database-update window, without asking for a licence key.
        /// </summary>
        [Fact]
        public void StartGivesTheOwnerOfAnEmptyDatabaseTheUpdateWindow()
        {
            string prompted;
            using (Form frm = Start(Args, out prompted))
            {
                Assert.IsType<SeldaNex.cISYDravoRiaDBUpdateForm>(frm);
                Assert.Equal("", prompted);
            }
        }

        /// <summary>
        /// The update window of a database without its customer: the owner connects, and the
        /// window asks for the new install's customer (number, licence, licences, name).
        /// </summary>
        [Fact]
        public void UpdateWindowConnectsAndAsksForTheNewCustomer()
        {
            string prompted;
            using (Form frm = Start(Args, out prompted))
            {
                var edits = Edits(frm);
                // user (the owner), password, database
                Assert.Equal(3, edits.Count);
                edits[1].EditValue = DatabaseStandIn.Password;
                edits[2].EditValue = DatabaseStandIn.Database;
                FDVUserMessage.cUserMessage.SuppressMessages = true;
                try
                {
                    frm.Show();
                    Find<DevExpress.XtraEditors.SimpleButton>(frm).PerformClick();
                }
                finally
                {
                    FDVUserMessage.cUserMessage.SuppressMessages = false;
                }
                Assert.Equal(7, Edits(frm).Count);
            }
        }

        /// <summary>
        /// The update window of a database without its customer, connected, and its create button
        /// with the new customer left empty: the window says that data is missing and stays open; it does
        /// not say that the database is updated.
        /// </summary>
        [Fact]
        public void UpdateWithoutTheNewCustomerSaysDataIsMissing()
        {
            string prompted;
            var shown = new System.Collections.Generic.List<string>();
            var closed = new System.Collections.Generic.HashSet<Form>();
            var closer = new System.Windows.Forms.Timer { Interval = 300 };
            closer.Tick += (o, e) =>
            {
                // The create button's message comes from the install's worker thread while this
                // thread waits in the modal install box: the message is read once and answered OK
                // on its own thread (a close would be refused while another modal window is the
                // active one); the worker adds it to the open forms while this thread reads them,
                // which a later tick reads again.
                Form[] open;
                try { open = Application.OpenForms.Cast<Form>().ToArray(); }
                catch (InvalidOperationException) { return; }
                foreach (var box in open.Where(f => f.GetType().Name == "MessageBoxForm" && closed.Add(f)))
                {
                    shown.Add(Convert.ToString(box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box)));
                    box.BeginInvoke(new Action(() => box.DialogResult = DialogResult.OK));
                }
            };
            using (Form frm = Start(Args, out prompted))
            {
                frm.Show();
                WindowParts.Field<DevExpress.XtraEditors.TextEdit>(frm, "dbpass").EditValue = DatabaseStandIn.Password;
                WindowParts.Field<DevExpress.XtraEditors.TextEdit>(frm, "db").EditValue = DatabaseStandIn.Database;
                JTUserMessage.cUserMessage.SuppressMessages = false;
                closer.Start();
                try
                {
                    WindowParts.Field<DevExpress.XtraEditors.SimpleButton>(frm, "btnconnect").PerformClick();
                    WindowParts.All<DevExpress.XtraEditors.SimpleButton>(frm).Single(b => b.Text == JTLib.cJTApplicationText.GetJTText("BtnCreateDB")).PerformClick();
                }
                finally
                {
                    closer.Stop();
                }
                Assert.False(frm.IsDisposed);
                Assert.Equal(new[] { JTLib.cJTApplicationText.GetJTText("MISSINGDATA") }, shown);
            }
        }

        static System.Collections.Generic.List<DevExpress.XtraEditors.TextEdit> Edits(Control parent)
        {
            var list = new System.Collections.Generic.List<DevExpress.XtraEditors.TextEdit>();
            foreach (Control c in parent.Controls)
            {
                if (c is DevExpress.XtraEditors.TextEdit) list.Add((DevExpress.XtraEditors.TextEdit)c);
                list.AddRange(Edits(c));
            }
            return list;
        }

        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T) return (T)c;
                T inner = Find<T>(c);
                if (inner != null) return inner;
            }
            return null;
        }

        /// <summary>
        /// Without Logon=No the start asks for the log-on in its window; closed unanswered, the
        /// start ends quietly with no window.
        /// </summary>
        [Fact]
        public void StartWithoutLogonNoAsksInTheLogOnWindow()
        {
            string prompted;
            Assert.Null(Start(Args.Take(Args.Length - 1).ToArray(), out prompted));
            Assert.Equal("cLogOnNew ", prompted);
        }

        /// <summary>
        /// In the log-on window, Return in Passord while it is empty does nothing (the
        /// window stays); with the password typed, Return logs on as OK does (the owner gets the
        /// update window).
        /// </summary>
        [Fact]
        public void ReturnInPassordLogsOnOnceBothFieldsHaveText()
        {
            bool answered = false, stayed = false;
            string prompted;
            using (Form frm = Start(Args.Take(Args.Length - 1).ToArray(), out prompted, window =>
            {
                // Answered once; left open after that (Return did nothing), it is closed.
                if (!(window is QuadaNix.cLogOnNew) || answered) return false;
                answered = true;
                User.Keystrokes(window, "txbUsername", DatabaseStandIn.User);
                User.Keystrokes(window, "txbPassword", "");
                User.Key(Keys.Return);
                stayed = window.Visible && window.DialogResult == DialogResult.None;
                User.Keystrokes(window, "txbPassword", DatabaseStandIn.Password);
                User.Key(Keys.Return);
                return true;
            }))
            {
                Assert.True(stayed);
                Assert.IsType<SeldaNex.cISYDravoRiaDBUpdateForm>(frm);
            }
        }

        /// <summary>
        /// A customer row whose licence key does not fit its customer number: the start asks for
        /// the key and, without one, gives no main window. The database's owner (the README's
        /// user) is sent to the update window (the up-to-date database version leaves the licence
        /// as the only reason); anyone else gets none.
        /// </summary>
        [Fact]
        public void StartWithAnInvalidLicenceAsksForTheKeyAndOpensNoMainWindow()
        {
            DatabaseStandIn.EnsureStarted();
            FieldInfo owner = typeof(cStartData).GetField("jtdbowner", BindingFlags.NonPublic | BindingFlags.Static);
            object ownerName = owner.GetValue(null);
            using (var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider))
            {
                int rows = 0;
                handler.NewInsertCommand("insert into jt_kunde (pos, kundenr, navn, lisensid, antlis, dbversjon) values (?, ?, ?, ?, ?, ?)");
                handler.NewParameterValue("Insert", "pos", "varchar2", 10, "1");
                handler.NewParameterValue("Insert", "kundenr", "varchar2", 30, "4711");
                handler.NewParameterValue("Insert", "navn", "varchar2", 100, "Test");
                handler.NewParameterValue("Insert", "lisensid", "varchar2", 200, "1-2");
                handler.NewParameterValue("Insert", "antlis", "int", 0, 5);
                handler.NewParameterValue("Insert", "dbversjon", "varchar2", 30, cStartData.JTAppVersion);
                Assert.Equal("OK", handler.ExecuteInsertSQL(ref rows));
                try
                {
                    string prompted;
                    using (Form frm = Start(Args, out prompted))
                    {
                        // The key prompt (an input box).
                        Assert.Equal("Form ", prompted);
                        Assert.IsType<SeldaNex.cISYDravoRiaDBUpdateForm>(frm);
                    }
                    // A user who is not the owner: the key prompt, then (the licence message and)
                    // the log-on window again, and no window.
                    owner.SetValue(null, "EIER");
                    Assert.Null(Start(Args, out prompted));
                    Assert.StartsWith("Form ", prompted);
                }
                finally
                {
                    owner.SetValue(null, ownerName);
                    handler.NewDeleteCommand("delete from jt_kunde where pos = ?");
                    handler.NewParameterValue("Delete", "pos", "varchar2", 10, "1");
                    handler.ExecuteDeleteSQL(ref rows);
                }
            }
        }
    }
}
