/*
 * Runs Oracle-style SQL through both data layers, DatabaseHandler and cDBConn, against the test
 * database and checks that each statement runs and returns what Oracle would. Every test opens its
 * own connection with the same credentials and inserts rows keyed by a new number or key. It then
 * reads them back by that key, so tests do not see each other's rows. A failure shows as a status
 * text other than "OK" or as a wrong value.
 */
using System;
using System.Data;
using System.Linq;
using CommonLibraries.DatabaseManager;
using JTDBConn;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The ODBC branch of both layers' TranslateSQL (DatabaseProvider, cDBProviderSpecific): Oracle's
    /// to_char of a number and to_char(date, 'J' or 'IW'), which MariaDB's to_char refuses, sysdate + n days, Oracle's delete
    /// without FROM, the column named sql, a comment without a space after its dashes
    /// and the update of a column list from one subquery, on the stand-in.
    /// </summary>
    public class OdbcTranslationTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the database is started, if needed, before
        /// every test.
        /// </summary>
        public OdbcTranslationTests()
        {
            DatabaseStandIn.EnsureStarted();
        }

        [Fact]
        public void ToCharOfNumberThroughDatabaseHandler()
        {
            var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            // The handler's status must be "OK" before any command is built on it.
            Assert.Equal("OK", handler.DatabaseStatus());
            int objectid = DatabaseStandIn.NewNumber();
            int rows = 0;
            handler.NewInsertCommand("insert into t100jobbplan (objectid) values (?)");
            handler.NewParameterValue("Insert", "objectid", "int", 0, objectid);
            Assert.Equal("OK", handler.ExecuteInsertSQL(ref rows));

            // js_objectid is left empty, so nvl falls back to mod(objectid, 10), and both numbers
            // become text joined by a dash: objectid 123 gives "123-3".
            DataTable table = handler.GetDataTable("select to_char(objectid) || '-' || to_char(nvl(js_objectid, mod(objectid, 10))) as tekst from t100jobbplan where objectid = " + objectid);
            Assert.Equal(objectid + "-" + objectid % 10, table.Rows[0]["tekst"]);
        }

        [Fact]
        public void ToCharJulianDayThroughCDBConn()
        {
            var conn = new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            Assert.Equal("OK", conn.DBStatus());
            int objectid = DatabaseStandIn.NewNumber();
            int rows = 0;
            conn.NewInsertCommand("insert into t100jobbplan (objectid, forfdato, ferdig_dato) values (?, ?, ?)");
            conn.NewParameterValue("Insert", "objectid", "int", 0, objectid);
            // The due date carries a time of day and the finish date none, so the Julian days must
            // ignore the time.
            conn.NewParameterValue("Insert", "forfdato", "date", 0, new DateTime(2024, 2, 28, 10, 30, 0));
            conn.NewParameterValue("Insert", "ferdig_dato", "date", 0, new DateTime(2024, 3, 1));
            Assert.Equal("OK", conn.ExecuteInsertSQL(ref rows));

            // Oracle's Julian day: a text, the same for any time of the day, whose difference counts days.
            DataTable table = new DataTable();
            // The difference of the two Julian texts plus one counts days inclusively: the leap
            // day lies between them, so the difference is 2 and the count 3.
            Assert.Equal("OK", conn.GetDataTable(ref table, "select to_char(forfdato, 'J') as j, to_char(ferdig_dato,'J') - to_char(forfdato,'J') + 1 as dager, to_char(forfdato,'YYYY') as aar " +
                "from t100jobbplan where objectid = " + objectid + " and to_char(forfdato,'J') < to_char(ferdig_dato,'j') and to_char(forfdato,'J') = to_char(to_date('28.02.2024','dd.mm.yyyy'),'J')"));
            Assert.Equal("2460369", table.Rows[0]["j"]);
            Assert.Equal(3, Convert.ToInt32(table.Rows[0]["dager"]));
            Assert.Equal("2024", table.Rows[0]["aar"]);
        }

        [Fact]
        public void DaysAddedToSysdateAndIsoWeekThroughDatabaseHandler()
        {
            // Query 814's "forfdato < sysdate + 30" and week column (to_char(forfdato, 'IW')).
            var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            int objectid = DatabaseStandIn.NewNumber();
            int rows = 0;
            handler.NewInsertCommand("insert into t100jobbplan (objectid, forfdato) values (?, ?)");
            handler.NewParameterValue("Insert", "objectid", "int", 0, objectid);
            // Twenty days ahead lies inside all three bounds (sysdate + 1, sysdate + 30 and
            // sysdate - 30), so the row is returned only when + n adds days.
            handler.NewParameterValue("Insert", "forfdato", "date", 0, DateTime.Today.AddDays(20));
            Assert.Equal("OK", handler.ExecuteInsertSQL(ref rows));

            DataTable table = handler.GetDataTable("select to_char(forfdato, 'IW') as uke from t100jobbplan where objectid = " + objectid + " and forfdato < sysdate + 30 and forfdato > sysdate +1 and forfdato > sysdate-30");
            // The ISO week is the week of the Thursday in the same Monday-to-Sunday week:
            // (DayOfWeek + 6) % 7 numbers Monday 0 to Sunday 6, so a Sunday steps back three days
            // and a Monday forward three.
            DateTime day = DateTime.Today.AddDays(20), thursday = day.AddDays(3 - ((int)day.DayOfWeek + 6) % 7);
            // That Thursday's day of the year gives the week: day 10 gives (10 - 1) / 7 + 1 = 2,
            // padded to "02" like Oracle's IW.
            Assert.Equal(((thursday.DayOfYear - 1) / 7 + 1).ToString("00"), table.Rows[0]["uke"]);
        }

        [Fact]
        public void DeleteWithoutFromThroughBothLayers()
        {
            // cEquipment.DeleteMapLink's and cLobEvents.DeleteLob's "delete <table> where ...".
            var conn = new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            int objid = DatabaseStandIn.NewNumber();
            // Two links point at objid and one at objid + 1, so each delete has a known row count.
            DatabaseStandIn.Insert(conn, "gis_link", "id", "int", objid, "jt_objid", "int", objid);
            DatabaseStandIn.Insert(conn, "gis_link", "id", "int", objid + 1, "jt_objid", "int", objid);
            DatabaseStandIn.Insert(conn, "gis_link", "id", "int", objid + 2, "jt_objid", "int", objid + 1);

            int rows = 0;
            // cDBConn gets Oracle's form without FROM and must remove both rows for objid.
            conn.NewDeleteCommand("delete gis_link where jt_objid = " + objid);
            Assert.Equal("OK", conn.ExecuteDeleteSQL(ref rows));
            Assert.Equal(2, rows);
            // The handler gets the same form in upper case with two spaces and must remove only
            // the one row for objid + 1.
            handler.NewDeleteCommand("DELETE  gis_link where jt_objid = " + (objid + 1));
            Assert.Equal("OK", handler.ExecuteDeleteSQL(ref rows));
            Assert.Equal(1, rows);
        }

        [Fact]
        public void ColumnNamedSqlThroughBothLayers()
        {
            // cObjectConfig's insert and cJTGetDataLists' select of jt_objsamlemapper's column sql; the
            // word in a quoted text stays as it is.
            var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            string key = DatabaseStandIn.NewKey("S");
            int rows = 0;
            handler.NewInsertCommand("Insert into jt_objsamlemapper (objtypeid, navn, sql, standard, isytype, modul) values (?, ?, ?, ?, ?, ?)");
            handler.NewParameterValue("Insert", "objtypeid", "varchar2", 30, key);
            // The stored name is the word sql itself, so the later quoted 'sql' finds the row only
            // if text in quotes is left alone.
            handler.NewParameterValue("Insert", "navn", "varchar2", 100, "sql");
            handler.NewParameterValue("Insert", "sql", "varchar2", 4000, "select objid from utstyr");
            handler.NewParameterValue("Insert", "standard", "varchar2", 10, "J");
            handler.NewParameterValue("Insert", "isytype", "varchar2", 30, "ISYJT");
            handler.NewParameterValue("Insert", "modul", "varchar2", 50, "UTSTYR");
            Assert.Equal("OK", handler.ExecuteInsertSQL(ref rows));

            var conn = new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            var ds = new DataSet();
            // sql is read as a column name while its value is a query text, which must come back
            // unchanged.
            Assert.Equal("OK", conn.GetDataSet(ref ds, "jt_objsamlemapper", "select sql, modul from jt_objsamlemapper where objtypeid = '" + key + "' and navn = 'sql'"));
            Assert.Equal("select objid from utstyr", ds.Tables["jt_objsamlemapper"].Rows[0]["sql"]);
        }

        [Fact]
        public void ColumnListUpdateFromOneSubquery()
        {
            // The update job's UpdateUserChangedTexts: the users' own captions, kept in a copy, are
            // written back over their rows; the other rows keep theirs.
            var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            string list = DatabaseStandIn.NewKey("L"), temp = DatabaseStandIn.NewKey("temp_list_");
            int rows = 0;
            foreach (int indeks in new[] { 1, 2 })
            {
                handler.NewInsertCommand("insert into listledetekster (listtype, listnavn, indeks, brukerprofil, brukerid, overskrift_no, overskrift_en) values ('T', ?, ?, 'STD', '%', ?, ?)");
                handler.NewParameterValue("Insert", "listnavn", "varchar2", 100, list);
                handler.NewParameterValue("Insert", "indeks", "int", 0, indeks);
                handler.NewParameterValue("Insert", "overskrift_no", "varchar2", 255, "Egen " + indeks);
                handler.NewParameterValue("Insert", "overskrift_en", "varchar2", 255, "Own " + indeks);
                Assert.Equal("OK", handler.ExecuteInsertSQL(ref rows));
            }
            // Copies only the indeks 1 row, standing for the users' own captions kept aside.
            handler.NewNonQueryCommand("create table " + temp + " as (select listtype, listnavn, indeks, brukerid, brukerprofil, overskrift_no, overskrift_en from listledetekster where listnavn = '" + list + "' and indeks = 1)");
            Assert.Equal("OK", handler.ExecuteNonQuerySQL(ref rows));
            try
            {
                // Both rows are overwritten first, so only the restore below can bring back a
                // caption.
                handler.NewNonQueryCommand("update listledetekster set overskrift_no = 'Ny', overskrift_en = 'New' where listnavn = '" + list + "'");
                Assert.Equal("OK", handler.ExecuteNonQuerySQL(ref rows));
                // Sets both captions at once from one correlated subquery, and only for rows whose
                // full five-column key is in the copy.
                handler.NewNonQueryCommand("update listledetekster obj set (obj.overskrift_no, obj.overskrift_en) =  (select temp.overskrift_no, temp.overskrift_en from " + temp + " temp where obj.listtype = temp.listtype and obj.listnavn = temp.listnavn and obj.indeks = temp.indeks and obj.brukerid = temp.brukerid and obj.brukerprofil = temp.brukerprofil) " +
                    "where (obj.listtype, obj.listnavn, obj.indeks, obj.brukerid, obj.brukerprofil) in (select temp2.listtype, temp2.listnavn, temp2.indeks, temp2.brukerid, temp2.brukerprofil from " + temp + " temp2)");
                Assert.Equal("OK", handler.ExecuteNonQuerySQL(ref rows));
                // One row is updated because the copy holds only indeks 1.
                Assert.Equal(1, rows);
                DataTable table = handler.GetDataTable("select overskrift_no || '/' || overskrift_en as tekst from listledetekster where listnavn = '" + list + "' order by indeks");
                // indeks 1 has its own captions back, while indeks 2 keeps Ny/New.
                Assert.Equal(new[] { "Egen 1/Own 1", "Ny/New" }, table.Rows.Cast<DataRow>().Select(r => r["tekst"].ToString()).ToArray());
            }
            finally
            {
                // The copy is dropped in finally, so it goes even when an assertion fails.
                handler.NewNonQueryCommand("drop table " + temp);
                handler.ExecuteNonQuerySQL(ref rows);
            }
        }

        [Fact]
        public void CommentWithoutSpaceAfterItsDashes()
        {
            // As LeieKontrakt.ExportAllValidLeasesToSESAM's "--where ..." line: Oracle's comment.
            var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            // The dashes inside the quoted '--x' are text, while the line starting with -- is a
            // comment; dropping that line leaves the single where 1 = 1, and dual gives one row.
            DataTable table = handler.GetDataTable("select '--x' as tekst from dual\n--where 1 = 0\nwhere 1 = 1");
            Assert.Equal("--x", table.Rows[0]["tekst"]);
        }
    }
}
