using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVLib;
using QuadaNix;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The start's argument parsing as Program.Main does it: the start arguments are seeded with
    /// empty log-on values, then each name=value parameter (from the activation URL or the command
    /// line) goes through cStartData.ParseJTParameter.
    /// </summary>
    public class StartTests
    {
        static void Seed()
        {
            cStartData.JTArgs = new Hashtable();
            cStartData.JTArgs.Add("DatabaseAlias", "");
            cStartData.JTArgs.Add("Username", "");
            cStartData.JTArgs.Add("Password", "");
        }

        [Fact]
        public void StartParametersFillTheStartData()
        {
            bool usedCad = cStartData.UseCad;
            try
            {
                Seed();
                foreach (string p in new[] { "Username=ola", "Password=Hemmelig", "DatabaseAlias=fdv", "UseCAD=J", "JTAppType=ISYMain" })
                    cStartData.ParseJTParameter(p, "url");

                // The user name is kept in upper case, the password as given.
                Assert.Equal("OLA", cStartData.JTArgs["Username"]);
                Assert.Equal("OLA", cStartData.JTUser);
                Assert.Equal("Hemmelig", cStartData.JTArgs["Password"]);
                Assert.Equal("fdv", cStartData.JTDBName);
                Assert.True(cStartData.UseCad);
                Assert.Equal("ISYMain", cStartData.JTAppType);
            }
            finally
            {
                cStartData.UseCad = usedCad;
            }
        }

        [Fact]
        public void OtherParametersAreKeptByNameAndEmptyOnesDropped()
        {
            Seed();
            cStartData.ParseJTParameter("objectid=17", "url");
            cStartData.ParseJTParameter("objectid=18", "url");
            cStartData.ParseJTParameter("empty=", "url");

            // A later value of a name replaces the earlier one; a name without a value is not kept.
            Assert.Equal("18", cStartData.JTArgs["objectid"]);
            Assert.False(cStartData.JTArgs.ContainsKey("empty"));
            // The seeded log-on values stay empty when no parameter gives them.
            Assert.Equal("", cStartData.JTArgs["Password"]);
        }

        /// <summary>
        /// The log-on of the start (FDVStart.LogOnToDatabase for a user with a password): the
        /// database layer logs on with the provider, database and password of the start arguments.
        /// </summary>
        [Fact]
        public void LogOnWithTheStartArguments()
        {
            DatabaseStandIn.EnsureStarted();
            string providerType = cStartData.DBProviderType, provider = cStartData.DBProvider;
            try
            {
                Seed();
                foreach (string p in new[] { "DBProviderType=ODBC", "DBProvider=MariaDB Unicode", "DatabaseAlias=dravoria", "Username=dravoria", "Password=dravoria" })
                    cStartData.ParseJTParameter(p, "commandline");

                // The start keeps the user name in upper case (as Oracle's); MariaDB's user names
                // are case-sensitive, and the stand-in's user is lower case.
                Assert.Equal("DRAVORIA", cStartData.JTUser);
                using (var handler = new DatabaseHandler(DatabaseStandIn.User, cStartData.JTDBName, cStartData.JTPwd, cStartData.DBProviderType, cStartData.DBProvider))
                    Assert.Equal("OK", handler.DatabaseStatus());
                // A wrong password: the status is the database's message, which the start shows
                // before it asks again.
                using (var handler = new DatabaseHandler(DatabaseStandIn.User, cStartData.JTDBName, "feil", cStartData.DBProviderType, cStartData.DBProvider))
                    Assert.NotEqual("OK", handler.DatabaseStatus());
            }
            finally
            {
                cStartData.ParseJTParameter("DBProviderType=" + providerType, "test");
                cStartData.DBProvider = provider;
            }
        }

        /// <summary>
        /// Runs the start's step and closes every window it opens meanwhile (the licence prompt)
        /// as a user who gives no answer would.
        /// </summary>
        static T ClosingPrompts<T>(Func<T> step, out bool prompted)
        {
            bool shown = false;
            using (var timer = new Timer { Interval = 300 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        shown = true;
                        form.Close();
                    }
                };
                timer.Start();
                T result = step();
                prompted = shown;
                return result;
            }
        }

        /// <summary>
        /// The licence check of the start data: a key that does not fit the customer number is
        /// refused; for a running database the start first asks for the key.
        /// </summary>
        [Fact]
        public void LicenceCheckRefusesAKeyThatDoesNotFit()
        {
            // The texts, as the start loads them first.
            new cJTApplicationText();
            bool prompted;
            // A new database: refused without a prompt.
            Assert.False(ClosingPrompts(() => cStartData.CheckLicense(null, "4711", "1-2", "5", true), out prompted));
            Assert.False(prompted);
            // A running database: the prompt, and no answer is no licence.
            Assert.False(ClosingPrompts(() => cStartData.CheckLicense(null, "4711", "1-2", "5", false), out prompted));
            Assert.True(prompted);
        }

        /// <summary>
        /// The start data after the log-on: on the stand-in, whose start data do not stand (no
        /// customer, or no valid licence), the database's owner is sent to the update window.
        /// </summary>
        [Fact]
        public void StartDataSendTheOwnerOfADatabaseWithoutStartDataToTheUpdateWindow()
        {
            DatabaseStandIn.EnsureStarted();
            DatabaseHandler active = ActiveDatabase.DatabaseHandler;
            string appType = cStartData.JTAppType;
            FDVUserMessage.cUserMessage.SuppressMessages = true;
            try
            {
                new cJTApplicationText();
                Seed();
                cStartData.ParseJTParameter("Username=dravoria", "commandline");
                using (var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider))
                {
                    ActiveDatabase.DatabaseHandler = handler;
                    bool prompted;
                    cStartData sd = ClosingPrompts(() => new cStartData(handler, cStartData.JTUser), out prompted);

                    Assert.Equal(cStartData.DBOwner, cStartData.JTUser);
                    Assert.Equal("OK", sd.StartDataOK);
                    Assert.Equal("ISYDravoRiaDBUpdate", cStartData.JTAppType);
                }
            }
            finally
            {
                ActiveDatabase.DatabaseHandler = active;
                cStartData.JTAppType = appType;
                FDVUserMessage.cUserMessage.SuppressMessages = false;
            }
        }

        /// <summary>
        /// The change of password that the start asks of a user marked for it (cJTChgPwd): a new
        /// password that the rules refuse leaves the dialog open, for another try or Cancel.
        /// </summary>
        [Fact]
        public void ChangePasswordDialogStaysOpenForARefusedPassword()
        {
            FDVUserMessage.cUserMessage.SuppressMessages = true;
            try
            {
                using (var dialog = new cJTChgPwd("Du må endre passordet ditt"))
                {
                    dialog.Show();
                    ((DevExpress.XtraEditors.TextEdit)dialog.Controls.Find("txb_newpwd1", true)[0]).EditValue = "ny@pwd";
                    ((DevExpress.XtraEditors.TextEdit)dialog.Controls.Find("txb_newpwd2", true)[0]).EditValue = "ny@pwd";
                    ((DevExpress.XtraEditors.SimpleButton)dialog.Controls.Find("btn_ok", true)[0]).PerformClick();

                    Assert.Equal("Du må endre passordet ditt", dialog.Text);
                    Assert.True(dialog.Visible);
                    Assert.Equal(System.Windows.Forms.DialogResult.None, dialog.DialogResult);

                    ((DevExpress.XtraEditors.SimpleButton)dialog.Controls.Find("btn_cancel", true)[0]).PerformClick();
                    Assert.Equal(System.Windows.Forms.DialogResult.Cancel, dialog.DialogResult);
                }
            }
            finally
            {
                FDVUserMessage.cUserMessage.SuppressMessages = false;
            }
        }
    }
}
