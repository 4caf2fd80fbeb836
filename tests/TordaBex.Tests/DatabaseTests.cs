/*
 * Runs the program's DatabaseHandler through ODBC against the MariaDB database that
 * DatabaseStandIn starts, one scenario per test. Each test logs on with a new handler, writes rows
 * under keys from NewKey or NewNumber so they do not clash with rows from earlier runs, and checks
 * the handler's returned status strings. Commands follow a fixed order: a New*Command call, then
 * parameters registered under that command's kind ("Insert", "Select", "Update", "Delete") in the
 * order of the statement's ? placeholders, then the execute call. The last tests check
 * TranslateSQL, which changes SQL only for the SQLServer provider.
 */
using System.Data;
using System.IO;
using System.Linq;
using CommonLibraries.DatabaseManager;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// CommonLibraries.DatabaseManager's DatabaseHandler with the provider type "ODBC" on the
    /// database stand-in, used as the program uses it (cObjectConfig's jt_felttyper commands,
    /// cLobEvents' image_thb BLOBs).
    /// </summary>
    public class DatabaseTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test; the Lazy in
        /// DatabaseStandIn runs db/start.sh only on the first call and then repeats its result.
        /// </summary>
        public DatabaseTests()
        {
            DatabaseStandIn.EnsureStarted();
        }

        /// <summary>
        /// Fails the calling test at once if the connection did not open, so later asserts never
        /// run against a dead handler.
        /// </summary>
        private static DatabaseHandler Logon()
        {
            var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            Assert.Equal("OK", handler.DatabaseStatus());
            return handler;
        }

        /// <summary>
        /// Asserts both the "OK" status and a row count of exactly 1, so a silently skipped insert
        /// also fails the test.
        /// </summary>
        private static void InsertFieldType(DatabaseHandler handler, string felttype, string navn)
        {
            int rows = 0;
            handler.NewInsertCommand("Insert into jt_felttyper (felttype, navn) values(?, ?)");
            handler.NewParameterValue("Insert", "felttype", "varchar2", 30, felttype);
            handler.NewParameterValue("Insert", "navn", "varchar2", 30, navn);
            Assert.Equal("OK", handler.ExecuteInsertSQL(ref rows));
            Assert.Equal(1, rows);
        }

        /// <summary>
        /// The key is written into the SQL literal; the tests pass only keys from NewKey (a letter
        /// and ten hex digits), so the quoting holds.
        /// </summary>
        private static int CountFieldTypes(DatabaseHandler handler, string felttype)
        {
            return handler.GetInteger("select count(*) from jt_felttyper where felttype = '" + felttype + "'");
        }

        [Fact]
        public void SelectWithParameterFillsDataSetAndDataTable()
        {
            DatabaseHandler handler = Logon();
            string key = DatabaseStandIn.NewKey("S");
            InsertFieldType(handler, key, "Tekst");

            handler.NewSelectCommand("select felttype, navn from jt_felttyper where felttype = ?");
            handler.NewParameterValue("Select", "felttype", "varchar2", 30, key);
            DataSet dataSet = new DataSet();
            Assert.Equal("OK", handler.GetDataSetForSelectCommand(dataSet, "jt_felttyper"));
            Assert.Equal("Tekst", dataSet.Tables["jt_felttyper"].Rows.Cast<DataRow>().Single()["navn"]);

            DataTable dataTable = handler.GetDataTable("select navn || '-' || nvl(null, felttype) as merket from jt_felttyper where felttype = '" + key + "'");
            Assert.Equal("Tekst-" + key, dataTable.Rows[0]["merket"]);
        }

        [Fact]
        public void InsertUpdateAndDeleteThroughDataTable()
        {
            DatabaseHandler handler = Logon();
            string key = DatabaseStandIn.NewKey("D");
            DataTable table = new DataTable("jt_felttyper");
            // The where 1 = 0 query returns no rows but gives the table its two columns, so
            // Rows.Add(key, "Ny") fills felttype and navn in that order.
            Assert.Equal("OK", handler.GetDataTable(table, "select felttype, navn from jt_felttyper where 1 = 0"));

            handler.NewInsertCommand("Insert into jt_felttyper (felttype, navn)values(?, ?)");
            handler.NewParameter("Insert", "felttype", "varchar2", 30);
            handler.NewParameter("Insert", "navn", "varchar2", 30);
            table.Rows.Add(key, "Ny");
            Assert.Equal("OK", handler.InsertIntoTable(table));
            // Resets the row from Added to Unchanged, so the update step sees only the navn change
            // and the delete step sees only the deletion.
            table.AcceptChanges();
            Assert.Equal(1, CountFieldTypes(handler, key));

            // The placeholders are positional: the set's felttype, navn, then the where's
            // felttype. Only navn changes, so both felttype parameters hold the key.
            handler.NewUpdateCommand("Update jt_felttyper set felttype = ?, navn = ? where felttype = ?");
            handler.NewParameterNew("Update", "felttype", "varchar2", 30);
            handler.NewParameter("Update", "navn", "varchar2", 30);
            handler.NewParameterOld("Update", "felttype", "varchar2", 30);
            table.Rows[0]["navn"] = "Endret";
            Assert.Equal("OK", handler.UpdateTable(table));
            table.AcceptChanges();
            string navn = "";
            Assert.Equal("OK", handler.GetText("select navn from jt_felttyper where felttype = '" + key + "'", ref navn));
            Assert.Equal("Endret", navn);

            handler.NewDeleteCommand("Delete from jt_felttyper where felttype = ?");
            handler.NewParameterOld("Delete", "felttype", "varchar2", 30);
            // Marks the row Deleted without removing it from the table; DeleteFromTable sends the
            // delete, and the count then checks that the row is gone from the database.
            table.Rows[0].Delete();
            Assert.Equal("OK", handler.DeleteFromTable(table));
            Assert.Equal(0, CountFieldTypes(handler, key));
        }

        /// <summary>
        /// Two object ids from one handler must rise; the "IMAGE" sequence only has to give a
        /// positive id.
        /// </summary>
        [Fact]
        public void SequencesGiveNewIds()
        {
            DatabaseHandler handler = Logon();
            int first = 0, second = 0, image = 0;
            Assert.Equal("OK", handler.NextObjectId(ref first));
            Assert.Equal("OK", handler.NextObjectId(ref second));
            Assert.True(second > first);
            Assert.Equal("OK", handler.NextSequenceId(ref image, "IMAGE"));
            Assert.True(image > 0);
        }

        [Fact]
        public void SequenceNameOutsideTheListMustBeAnIdentifier()
        {
            DatabaseHandler handler = Logon();
            int id = 0;
            Assert.Equal("OK", handler.NextSequenceId(ref id, "objid_seq"));
            Assert.True(id > 0);
            // A name carrying more than an identifier is refused with this text instead of being
            // run.
            Assert.Equal("Invalid sequence name", handler.NextSequenceId(ref id, "objid_seq from dual; drop table x"));
        }

        /// <summary>
        /// NeedsCommit reports the open, uncommitted insert, and after Rollback it reports none;
        /// the count then confirms that the row never reached the table.
        /// </summary>
        [Fact]
        public void RolledBackTransactionLeavesNoRow()
        {
            DatabaseHandler handler = Logon();
            string key = DatabaseStandIn.NewKey("R");
            Assert.Equal("OK", handler.BeginTransaction());
            InsertFieldType(handler, key, "Borte");
            Assert.True(handler.NeedsCommit());
            Assert.Equal("OK", handler.Rollback());
            Assert.False(handler.NeedsCommit());
            Assert.Equal(0, CountFieldTypes(handler, key));
        }

        [Fact]
        public void BlobIsWrittenAndReadBack()
        {
            DatabaseHandler handler = Logon();
            int image = DatabaseStandIn.NewNumber();
            // The bytes wrap modulo 256, e.g. i = 40 gives 280, stored as 24, so the 250 bytes are
            // not a plain ascending run.
            byte[] data = Enumerable.Range(0, 250).Select(i => (byte)(i * 7)).ToArray();
            int rows = 0;
            handler.NewInsertCommand("insert into image_thb (image,format,filename,data) Values(?,?,?,?)");
            handler.NewParameterValue("Insert", "image", "int", 20, image);
            handler.NewParameterValue("Insert", "format", "varchar2", 255, "jpg");
            handler.NewParameterValue("Insert", "filename", "varchar2", 500, "bilde_THB.jpg");
            handler.NewParameterValue("Insert", "data", "blob", data.Length, data);
            Assert.Equal("OK", handler.ExecuteInsertSQL(ref rows));

            MemoryStream stream = null;
            Assert.Equal("OK", handler.ReadBlob("select data from image_thb where dbms_lob.getlength(data) > 0 and image = " + image, ref stream));
            Assert.Equal(data, stream.ToArray());
            // A select with no row gives "NotFound" rather than an error.
            Assert.Equal("NotFound", handler.ReadBlob("select data from image_thb where image = -1", ref stream));
        }

        [Fact]
        public void UpdatingAnImageRefreshesItsThumbnail()
        {
            DatabaseHandler handler = Logon();
            int image = DatabaseStandIn.NewNumber();
            int rows = 0;
            // Both tables get the same id with a three-byte placeholder, so the thumbnail read at
            // the end can only exceed three bytes if UpdateBlob rewrote it.
            foreach (string table in new[] { "image_org", "image_thb" })
            {
                handler.NewInsertCommand("insert into " + table + " (image,format,filename,data) Values(?,?,?,?)");
                handler.NewParameterValue("Insert", "image", "int", 20, image);
                handler.NewParameterValue("Insert", "format", "varchar2", 255, "png");
                handler.NewParameterValue("Insert", "filename", "varchar2", 500, "bilde.png");
                handler.NewParameterValue("Insert", "data", "blob", 3, new byte[] { 1, 2, 3 });
                Assert.Equal("OK", handler.ExecuteInsertSQL(ref rows));
            }
            var ms = new MemoryStream();
            using (var bmp = new System.Drawing.Bitmap(40, 30))
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);

            // The 40 by 30 PNG goes in as the original; the thumbnail row is then checked.
            Assert.Equal("OK", LanviVan.cLobEvents.UpdateBlob(handler, ref ms, new[] { image.ToString() }, "IMAGE_ORG", null, "png"));
            MemoryStream stream = null;
            Assert.Equal("OK", handler.ReadBlob("select data from image_thb where image = " + image, ref stream));
            Assert.True(stream.Length > 3);
        }

        [Fact]
        public void BadStatementGivesBackTheErrorText()
        {
            DatabaseHandler handler = Logon();
            // GetDataSet returns the database's error text with " - Table: " and the table name
            // appended, while the GetDataTable overload taking only SQL throws a DatabaseException
            // instead.
            string message = handler.GetDataSet(new DataSet(), "t", "select nosuchcolumn from jt_felttyper");
            Assert.Contains("nosuchcolumn", message);
            Assert.EndsWith(" - Table: t", message);
            var exception = Assert.Throws<DatabaseException>(() => handler.GetDataTable("select * from nosuchtable"));
            Assert.Contains("nosuchtable", exception.DatabaseMessage);
        }

        [Fact]
        public void WrongPasswordShowsInTheStatus()
        {
            var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, "wrong",
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            // The status carries MariaDB's own refusal text instead of "OK".
            Assert.Contains("Access denied", handler.DatabaseStatus());
        }

        [Fact]
        public void OperatingSystemAccountLogsOnThroughTheSocket()
        {
            // The tests run as root, whom MariaDB lets in through unix_socket, as OSAuthent=1.
            var handler = new DatabaseHandler(DatabaseStandIn.Database, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            Assert.Equal("OK", handler.DatabaseStatus());
            Assert.True(handler.IsOSUser);
            string text = "";
            Assert.Equal("OK", handler.GetText("select 'a' || 'b' from dual", ref text));
            Assert.Equal("ab", text);
        }

        /// <summary>
        /// Subclasses DatabaseHandlerBase as the program's own handlers do, to reach its members
        /// for reading a table and drawing a sequence id from a test.
        /// </summary>
        private class FieldTypeDatabaseHandler : global::DatabaseManager.DatabaseHandlerBase
        {
            public DataTable FieldTypes()
            {
                return GetDataTableFromSQL("select felttype, navn from jt_felttyper", "jt_felttyper");
            }

            public static int NextId(string sequenceName)
            {
                return GetNextSequenceId(sequenceName);
            }
        }

        [Fact]
        public void HandlerBaseWorksThroughTheActiveHandler()
        {
            // The program sets the active handler at logon; DatabaseHandlerBase's subclasses use it.
            if (ActiveDatabase.DatabaseHandler == null)
                ActiveDatabase.DatabaseHandler = Logon();
            // The returned table carries the name passed in, "jt_felttyper".
            Assert.Equal("jt_felttyper", new FieldTypeDatabaseHandler().FieldTypes().TableName);
            Assert.True(FieldTypeDatabaseHandler.NextId("GISCONNECT") > 0);
            // Through the base class an invalid name throws, and DatabaseMessage carries the same
            // text that the handler's NextSequenceId returns.
            var exception = Assert.Throws<DatabaseException>(() => FieldTypeDatabaseHandler.NextId("no such seq"));
            Assert.Equal("Invalid sequence name", exception.DatabaseMessage);
        }

        /// <summary>
        /// Lower, upper and capitalised nvl become ISNULL, but nVl stays as written; TIMESTAMP
        /// gains _FIELD only before an equals sign; the parentheses around an insert's subselect
        /// go, with or without a space before them.
        /// </summary>
        [Theory]
        [InlineData("select a || b from t", "select a + b from t")]
        [InlineData("select NVL(a,0), nvl(b,0), Nvl(c,0), nVl(d,0) from t", "select ISNULL(a,0), ISNULL(b,0), ISNULL(c,0), nVl(d,0) from t")]
        [InlineData("select substr(a,1,2), length(a) from t where sysdate > d", "select substring(a,1,2), len(a) from t where getdate() > d")]
        [InlineData("select isy_fakt.InvoiceStandardGen(1), isy_fakt.Invoice(2) from dual", "select dbo.isy_fakt_InvoiceStandardGen(1), dbo.isy_fakt_Invoice(2) from dual")]
        [InlineData("select dbms_lob.getlength(data) from image_thb", "select dbo.dbms_lob_getlength(data) from image_thb")]
        [InlineData("update t set TIMESTAMP=1, timestamp =2 where TIMESTAMP", "update t set TIMESTAMP_FIELD=1, timestamp_field =2 where TIMESTAMP")]
        [InlineData("INSERT INTO t (a,b)(SELECT a,b FROM u)", "INSERT INTO t (a,b)SELECT a,b FROM u")]
        [InlineData("INSERT INTO t (a,b) (SELECT a,b FROM u)", "INSERT INTO t (a,b)SELECT a,b FROM u")]
        public void TranslatesOracleSqlForSqlServer(string oracle, string sqlServer)
        {
            // The provider SQLServer selects the dialect; the connection itself is not needed.
            var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, "ODBC", "SQLServer");
            // TranslateSQL applies the SQL Server dialect because the provider is SQLServer.
            Assert.Equal(sqlServer, handler.TranslateSQL(oracle));
        }

        [Fact]
        public void SqlForOracleAndTheStandInStaysAsItIs()
        {
            DatabaseHandler handler = Logon();
            const string sql = "select nvl(a,0) || substr(b,1) from t where sysdate > d";
            Assert.Equal(sql, handler.TranslateSQL(sql));
        }
    }
}
