/*
 * Exercises JTDBConn's cDBConn against the running DatabaseStandIn, in the way the JT classes call
 * it. Its calls return "OK" on success or an error text, and results arrive through ref
 * parameters, so nearly every call sits inside Assert.Equal("OK", …). A command is prepared first,
 * then its parameters are added in the order of the ? marks, and only then is it run. The tests
 * cover parameterised selects, table-driven insert, update and delete, sequences, rollback, a blob
 * round trip, error texts, cDBException messages and SQL translation.
 */
using System.Data;
using System.IO;
using System.Linq;
using JTDBConn;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The JT classes' database layer, JTDBConn's cDBConn, with the provider type "ODBC" on the
    /// database stand-in, used as the JT classes use it.
    /// </summary>
    public class DatabaseJTTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the database is ensured before each one.
        /// </summary>
        public DatabaseJTTests()
        {
            DatabaseStandIn.EnsureStarted();
        }

        private static cDBConn Logon()
        {
            var conn = new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            // "OK" from DBStatus confirms the logon succeeded before the connection is used.
            Assert.Equal("OK", conn.DBStatus());
            return conn;
        }

        private static void InsertFieldType(cDBConn conn, string felttype, string navn)
        {
            int rows = 0;
            // The two ? marks are filled in order by the felttype and navn values bound to the
            // "Insert" command.
            conn.NewInsertCommand("Insert into jt_felttyper (felttype, navn) values(?, ?)");
            conn.NewParameterValue("Insert", "felttype", "varchar2", 30, felttype);
            conn.NewParameterValue("Insert", "navn", "varchar2", 30, navn);
            Assert.Equal("OK", conn.ExecuteInsertSQL(ref rows));
            // The insert must report exactly one affected row.
            Assert.Equal(1, rows);
        }

        private static int CountFieldTypes(cDBConn conn, string felttype)
        {
            int count = -1;
            // The key is put straight into the SQL text; GetInteger writes the count into the ref
            // variable.
            Assert.Equal("OK", conn.GetInteger("select count(*) from jt_felttyper where felttype = '" + felttype + "'", ref count));
            return count;
        }

        [Fact]
        public void SelectWithParameterFillsDataSetAndDataTable()
        {
            cDBConn conn = Logon();
            string key = DatabaseStandIn.NewKey("JS");
            InsertFieldType(conn, key, "Tekst");

            conn.NewSelectCommand("select felttype, navn from jt_felttyper where felttype = ?");
            // Binds the key to the select's single ? before the DataSet is filled.
            conn.NewParameterValue("Select", "felttype", "varchar2", 30, key);
            DataSet ds = new DataSet();
            // The table inside the DataSet is named "jt_felttyper", as passed here.
            Assert.Equal("OK", conn.GetDataSetForSelectCommand(ref ds, "jt_felttyper"));
            Assert.Equal("Tekst", ds.Tables["jt_felttyper"].Rows.Cast<DataRow>().Single()["navn"]);

            DataTable dt = new DataTable();
            // decode maps 'Tekst' to 'T' and any other name to 'X'.
            Assert.Equal("OK", conn.GetDataTable(ref dt, "select decode(navn, 'Tekst', 'T', 'X') kort from jt_felttyper where felttype = '" + key + "'"));
            Assert.Equal("T", dt.Rows[0]["kort"]);
        }

        [Fact]
        public void InsertUpdateAndDeleteThroughDataTable()
        {
            cDBConn conn = Logon();
            string key = DatabaseStandIn.NewKey("JD");
            DataTable table = new DataTable("jt_felttyper");
            // "1 = 0" returns no rows but gives the table its two columns, so Rows.Add can fill
            // them.
            Assert.Equal("OK", conn.GetDataTable(ref table, "select felttype, navn from jt_felttyper where 1 = 0"));

            conn.NewInsertCommand("Insert into jt_felttyper (felttype, navn)values(?, ?)");
            // Unlike NewParameterValue, these carry no value; the table row added next supplies
            // felttype and navn.
            conn.NewParameter("Insert", "felttype", "varchar2", 30);
            conn.NewParameter("Insert", "navn", "varchar2", 30);
            table.Rows.Add(key, "Ny");
            Assert.Equal("OK", conn.InsertIntoTable(ref table));
            // AcceptChanges marks the row unchanged, so the update that follows handles only the
            // navn change and the row's original values are the current ones.
            table.AcceptChanges();
            Assert.Equal(1, CountFieldTypes(conn, key));

            conn.NewUpdateCommand("Update jt_felttyper set felttype = ?, navn = ? where felttype = ?");
            // Its SET takes the row's new felttype, while NewParameterOld fills the WHERE with the
            // original one; the key is not changed here, so both are equal.
            conn.NewParameterNew("Update", "felttype", "varchar2", 30);
            conn.NewParameter("Update", "navn", "varchar2", 30);
            conn.NewParameterOld("Update", "felttype", "varchar2", 30);
            table.Rows[0]["navn"] = "Endret";
            Assert.Equal("OK", conn.UpdateTable(ref table));
            table.AcceptChanges();
            string navn = "";
            Assert.Equal("OK", conn.GetText("select navn from jt_felttyper where felttype = '" + key + "'", ref navn));
            Assert.Equal("Endret", navn);

            conn.NewDeleteCommand("Delete from jt_felttyper where felttype = ?");
            conn.NewParameterOld("Delete", "felttype", "varchar2", 30);
            // Delete only marks the row; DeleteFromTable runs the delete, taking the row's
            // original felttype for the ?.
            table.Rows[0].Delete();
            Assert.Equal("OK", conn.DeleteFromTable(ref table));
            Assert.Equal(0, CountFieldTypes(conn, key));
        }

        [Fact]
        public void SequencesGiveNewIds()
        {
            cDBConn conn = Logon();
            int first = 0, second = 0, document = 0;
            Assert.Equal("OK", conn.NextObjectId(ref first));
            Assert.Equal("OK", conn.NextSequenceId(ref second, "OBJECT"));
            // A number drawn from the OBJECT sequence after NextObjectId must be larger than the
            // first.
            Assert.True(second > first);
            Assert.Equal("OK", conn.NextSequenceId(ref document, "DOCUMENT"));
            Assert.True(document > 0);
            // A name that is not a sequence is refused with text starting "Invalid sequence name"
            // rather than being run as part of a statement.
            Assert.StartsWith("Invalid sequence name", conn.NextSequenceId(ref document, "x from dual--"));
        }

        [Fact]
        public void RolledBackTransactionLeavesNoRow()
        {
            cDBConn conn = Logon();
            string key = DatabaseStandIn.NewKey("JR");
            Assert.Equal("OK", conn.BeginTransaction());
            InsertFieldType(conn, key, "Borte");
            // After the insert inside the transaction, the connection must report uncommitted
            // work.
            Assert.True(conn.NeedsCommit());
            Assert.Equal("OK", conn.Rollback());
            // After Rollback, no row with the key remains.
            Assert.Equal(0, CountFieldTypes(conn, key));
        }

        [Fact]
        public void BlobIsWrittenAndReadBack()
        {
            cDBConn conn = Logon();
            int image = DatabaseStandIn.NewNumber();
            // 300 bytes counting down: i = 0 gives 255, i = 255 gives 0, i = 256 wraps to 255, and
            // i = 299 gives 212.
            byte[] data = Enumerable.Range(0, 300).Select(i => (byte)(255 - i % 256)).ToArray();
            int rows = 0;
            conn.NewInsertCommand("insert into image_thb (image,format,filename,data) Values(?,?,?,?)");
            conn.NewParameterValue("Insert", "image", "int", 20, image);
            conn.NewParameterValue("Insert", "format", "varchar2", 255, "png");
            conn.NewParameterValue("Insert", "filename", "varchar2", 500, "logo.png");
            // The blob parameter's size is the array's length.
            conn.NewParameterValue("Insert", "data", "blob", data.Length, data);
            Assert.Equal("OK", conn.ExecuteInsertSQL(ref rows));

            MemoryStream ms = null;
            // Only a row with a non-empty blob, selected by the image id, is read back into the
            // MemoryStream.
            Assert.Equal("OK", conn.ReadBlob("select data from image_thb where dbms_lob.getlength(data) > 0 and image = " + image, ref ms));
            Assert.Equal(data, ms.ToArray());
        }

        [Fact]
        public void BadStatementGivesBackTheErrorText()
        {
            cDBConn conn = Logon();
            DataSet ds = new DataSet();
            // The error text names the bad column and ends with " - Table: t", the table name
            // passed in.
            string message = conn.GetDataSet(ref ds, "t", "select nosuchcolumn from jt_felttyper");
            Assert.Contains("nosuchcolumn", message);
            Assert.EndsWith(" - Table: t", message);
            var wrong = new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, "wrong", DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            // A wrong password shows up in the DBStatus text rather than as an exception here.
            Assert.Contains("Access denied", wrong.DBStatus());
        }

        [Fact]
        public void ExceptionCodeBecomesItsText()
        {
            // A code, a detail plus a code, and a raw ORA-00001 text each become a Norwegian
            // message; the constraint name PK_T is taken from the ORA text.
            Assert.Equal("Fant ikke dataene.", new cDBException("DBE_DATANOTFOUND").JTMessage);
            Assert.Equal("Bildet ble ikke lagret. - Image ID = 0", new cDBException("Image ID = 0", "DBE_SAVEIMAGE").JTMessage);
            Assert.Equal("Posten finnes fra før (primærnøkkel PK_T).", new cDBException("ORA-00001: unique constraint (JT.PK_T) violated").JTMessage);
        }

        [Theory]
        [InlineData("select nvl(a,0) || b from t where sysdate > d", "select ISNULL(a,0) + b from t where getdate() > d")]
        [InlineData("INSERT INTO t (a)(SELECT a FROM u)", "INSERT INTO t (a)SELECT a FROM u")]
        public void TranslatesOracleSqlForSqlServer(string oracle, string sqlServer)
        {
            // With provider "SQLServer", nvl becomes ISNULL, || becomes +, sysdate becomes
            // getdate(), and the parentheses around a subselect in an INSERT are dropped.
            var conn = new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, "ODBC", "SQLServer");
            Assert.Equal(sqlServer, conn.TranslateSQL(oracle));
            // The ODBC logon connection returns the same SQL unchanged.
            Assert.Equal(oracle, Logon().TranslateSQL(oracle));
        }
    }
}
