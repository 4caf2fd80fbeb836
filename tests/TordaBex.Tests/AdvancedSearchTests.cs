/*
 * Inserts one tool row whose lender name holds an apostrophe, then runs the advanced search of the
 * WELDEBEX and FDVSQL versions with the same single UTL_TIL text condition and checks that each
 * returns "OK" with exactly one row for that tool. The older version is given a cDBConn and the
 * newer one the active DatabaseHandler. The inserted row is deleted in a finally block.
 */
using System.Collections;
using System.Data;
using System.Linq;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// Søk's advanced search (the search window's fields, as its panel's BuildQuery gives them, run
    /// by cDBSearch.JTAdvancedSearch) of both versions: a value with an apostrophe is found.
    /// </summary>
    public class AdvancedSearchTests
    {
        [Fact]
        public void ToolLentToANameWithAnApostropheIsFoundInBothVersions()
        {
            // The handler read below comes from ActiveDatabase, so it has to be read inside this
            // scope.
            using (BehindLicence.Open("FENRIVIO"))
            {
                var conn = new JTDBConn.cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
                var handler = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler;
                // The person name carries the run's new key, so exactly one row in the table can
                // match the search value. The apostrophe is the case under test.
                string tool = DatabaseStandIn.NewKey("V"), person = "O'Brien " + tool;
                // Insert takes column, type and value in triples after the table name.
                DatabaseStandIn.Insert(conn, "t51spesial_verktoy", "sverk_k", "varchar2", tool, "navn", "varchar2", "Jekk", "utl_pers", "varchar2", person,
                    "utldato", "date", System.DateTime.Today);
                try
                {
                    var older = new ArrayList { new WELDEBEX.cObject.PanQuery { tablename = "t51spesial_verktoy", fieldname = "UTL_TIL", fieldtype = "TEKST", fieldvalue = person } };
                    var olderResult = new DataSet();
                    Assert.Equal("OK", new WELDEBEX.cDBSearch().JTAdvancedSearch(conn, ref olderResult, "TOOL", older));
                    // Assert.Single with a predicate requires exactly one result row with this
                    // key; other rows in the result do not fail it.
                    Assert.Single(olderResult.Tables["t51spesial_verktoy"].Rows.Cast<DataRow>(), r => r["sverk_k"].ToString() == tool);

                    var newer = new ArrayList { new FDVSQL.cObject.PanQuery { tablename = "t51spesial_verktoy", fieldname = "UTL_TIL", fieldtype = "TEKST", fieldvalue = person } };
                    var newerResult = new DataSet();
                    Assert.Equal("OK", new FDVSQL.cDBSearch().JTAdvancedSearch(handler, ref newerResult, "TOOL", newer));
                    Assert.Single(newerResult.Tables["t51spesial_verktoy"].Rows.Cast<DataRow>(), r => r["sverk_k"].ToString() == tool);
                }
                finally
                {
                    int rows = 0;
                    // This runs even when an assertion fails, so the tool row never stays behind
                    // for the next run.
                    conn.NewNonQueryCommand("delete from t51spesial_verktoy where sverk_k = '" + tool + "'");
                    conn.ExecuteNonQuerySQL(ref rows);
                }
            }
        }
    }
}
