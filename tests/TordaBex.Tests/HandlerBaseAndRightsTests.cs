using System.Data;
using System.Reflection;
using CommonLibraries.DatabaseManager;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The database handler bases of the modules (DatabaseManager, InitiativeModule, QuadaNix's
    /// periodic tasks) and JTLib's check of a user's rights to a module's rows.
    /// </summary>
    public class HandlerBaseAndRightsTests
    {
        /// <summary>
        /// A handler base made while no handler is active connects with the log-on's account and
        /// database (FDVLib's start data), whichever module's base it is.
        /// </summary>
        [Fact]
        public void AHandlerBaseWithoutAnActiveHandlerConnectsAsTheLogOn()
        {
            using (BehindLicence.Open("FENRIVIO"))
            {
                foreach (System.Func<object> make in new System.Func<object>[] {
                    () => new global::DatabaseManager.DatabaseHandlerBase(),
                    () => new InitiativeModule.Database.DatabaseHandlerBase(),
                    () => new QuadaNix.PeriodicTask.Database.DatabaseHandlerBase() })
                {
                    ActiveDatabase.DatabaseHandler = null;
                    make();
                    DatabaseHandler handler = ActiveDatabase.DatabaseHandler;
                    Assert.Equal("OK", handler.DatabaseStatus());
                    Assert.Equal(FDVLib.cStartData.JTUser, handler.DatabaseUser);
                    Assert.Equal(FDVLib.cStartData.JTDBName, handler.DatabaseName);
                    handler.Dispose();
                }
            }
        }

        /// <summary>
        /// JTLib's CheckValidPrivilegies: a user without the super and read-all roles whose module
        /// right (t11bruker's EBA) is Les gets Les for a row; with no right, Ingen.
        /// </summary>
        [Fact]
        public void AReadingUserOfTheModuleGetsReadRightsToItsRows()
        {
            using (BehindLicence.Open("FENRIVIO"))
            {
                var startdata = (DataSet)typeof(JTLib.cStartData).GetField("startdata", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                DataRow user = startdata.Tables["t11bruker"].Rows[0];
                user["rol_sup"] = "N";
                user["rol_inns"] = "N";
                var pro = new DataTable("pro");
                pro.Columns.Add("pro_code");
                DataRow row = pro.Rows.Add("P1");

                user["eba"] = "Les";
                Assert.Equal("Les", JTLib.HelpClasses.CheckValidPrivilegies("EBA", "pro", row));
                user["eba"] = "";
                Assert.Equal("Ingen", JTLib.HelpClasses.CheckValidPrivilegies("EBA", "pro", row));
            }
        }
    }
}
