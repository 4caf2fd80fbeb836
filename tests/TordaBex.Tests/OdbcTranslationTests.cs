using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using JTDBConn;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The ODBC branch of both layers' TranslateSQL (DatabaseProvider, cDBProviderSpecific): Oracle's
    /// to_char of a number and to_char(date, 'J'), which MariaDB's to_char refuses, on the stand-in.
    /// </summary>
    public class OdbcTranslationTests
    {
        public OdbcTranslationTests()
        {
            DatabaseStandIn.EnsureStarted();
        }

        [Fact]
        public void ToCharOfNumberThroughDatabaseHandler()
        {
            var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            Assert.Equal("OK", handler.DatabaseStatus());
            int objectid = DatabaseStandIn.NewNumber();
            int rows = 0;
            handler.NewInsertCommand("insert into t100jobbplan (objectid) values (?)");
            handler.NewParameterValue("Insert", "objectid", "int", 0, objectid);
            Assert.Equal("OK", handler.ExecuteInsertSQL(ref rows));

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
            conn.NewParameterValue("Insert", "forfdato", "date", 0, new DateTime(2024, 2, 28, 10, 30, 0));
            conn.NewParameterValue("Insert", "ferdig_dato", "date", 0, new DateTime(2024, 3, 1));
            Assert.Equal("OK", conn.ExecuteInsertSQL(ref rows));

            // Oracle's Julian day: a text, the same for any time of the day, whose difference counts days.
            DataTable table = new DataTable();
            Assert.Equal("OK", conn.GetDataTable(ref table, "select to_char(forfdato, 'J') as j, to_char(ferdig_dato,'J') - to_char(forfdato,'J') + 1 as dager, to_char(forfdato,'YYYY') as aar " +
                "from t100jobbplan where objectid = " + objectid + " and to_char(forfdato,'J') < to_char(ferdig_dato,'j') and to_char(forfdato,'J') = to_char(to_date('28.02.2024','dd.mm.yyyy'),'J')"));
            Assert.Equal("2460369", table.Rows[0]["j"]);
            Assert.Equal(3, Convert.ToInt32(table.Rows[0]["dager"]));
            Assert.Equal("2024", table.Rows[0]["aar"]);
        }
    }
}
