/*
 * Builds the measurement chart directly on a database connection. A t160tilstander row is inserted
 * with a parameter number and a description, two readings are built in memory, and NonCoordTimeAxe
 * binds the chart to them. The test makes sure ActiveDatabase holds a working handler. For the
 * chart's call it swaps FDVLib.cStartData's private static startdata for a set with an empty
 * jtparameters table. The finally block restores it, so later tests see the old value.
 */
using System;
using System.Data;
using System.Reflection;
using CommonLibraries.DatabaseManager;
using DevExpress.XtraCharts;
using GarnoVan;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The measurement chart (GarnoVan's cJTMaledataChart) on the database stand-in: the
    /// condition's parameter (t160tilstander) names the Y axis of a pure time series.
    /// </summary>
    public class MeasurementChartTests
    {
        [Fact]
        public void ATimeSeriesOfRainfallIsBoundToTheReadingsAndNamesItsAxis()
        {
            DatabaseStandIn.EnsureStarted();
            // ActiveDatabase.DatabaseHandler is static and shared, so a handler is made only when
            // none is set, and its status must read OK before it is installed.
            if (ActiveDatabase.DatabaseHandler == null)
            {
                var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                    DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
                Assert.Equal("OK", handler.DatabaseStatus());
                ActiveDatabase.DatabaseHandler = handler;
            }
            DatabaseHandler conn = ActiveDatabase.DatabaseHandler;
            int tilst = DatabaseStandIn.NewNumber();
            int rows = 0;
            // The three values are added as p0 to p2 in the placeholders' order: objectid, paramnr
            // and beskrivelse. rows receives its value through ref.
            conn.NewInsertCommand("insert into t160tilstander (objectid, paramnr, beskrivelse) values (?, ?, ?)");
            conn.NewParameterValue("Insert", "p0", "int", 0, tilst);
            conn.NewParameterValue("Insert", "p1", "int", 0, -7);
            conn.NewParameterValue("Insert", "p2", "varchar2", 255, "Nedbør");
            Assert.Equal("OK", conn.ExecuteInsertSQL(ref rows));

            // The condition form's readings (none stored yet, so the axes keep their own range).
            var ds = new DataSet();
            // Only the readings table exists in the set, under the name passed to NonCoordTimeAxe,
            // with two readings for the inserted condition's id.
            DataTable readings = ds.Tables.Add("t161tilstander_verdi");
            readings.Columns.Add("tilst_objectid", typeof(int));
            readings.Columns.Add("avlest_dato", typeof(DateTime));
            readings.Columns.Add("verdi", typeof(double));
            readings.Rows.Add(tilst, new DateTime(2026, 5, 1), 12.0);
            readings.Rows.Add(tilst, new DateTime(2026, 5, 2), 3.5);

            // Start data without parameters.
            FieldInfo startData = typeof(FDVLib.cStartData).GetField("startdata", BindingFlags.NonPublic | BindingFlags.Static);
            // The old value is kept so that finally can put it back even when an assert fails.
            object oldStartData = startData.GetValue(null);
            var start = new DataSet();
            // jtparameters has the two columns but no rows.
            start.Tables.Add("jtparameters").Columns.Add("parametername");
            start.Tables["jtparameters"].Columns.Add("parametervalue");
            startData.SetValue(null, start);
            try
            {
                // The using block disposes the chart before finally restores startdata.
                using (var chart = new cJTMaledataChart(conn))
                {
                    // The condition's id goes in as a string with an empty last argument, and the
                    // call must report "OK".
                    Assert.Equal("OK", chart.NonCoordTimeAxe(ref ds, "t161tilstander_verdi", tilst.ToString(), ""));
                    // Assert.Same requires the very table object from the set, not a copy.
                    Assert.Same(readings, chart.DataSource);
                    // The Y axis title must be the inserted description followed by " (mm)".
                    Assert.Equal("Nedbør (mm)", ((XYDiagram)chart.Diagram).AxisY.Title.Text);
                    // Dates from avlest_dato form the series' arguments.
                    Assert.Equal("avlest_dato", chart.SeriesTemplate.ArgumentDataMember);
                }
            }
            finally
            {
                startData.SetValue(null, oldStartData);
            }
        }
    }
}
