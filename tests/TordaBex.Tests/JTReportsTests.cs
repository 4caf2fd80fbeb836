/*
 * Tests the report helpers of cJTReports and those of ElneRel.cElneRel side by side. Each library
 * has its own PanQuery type, built by Pan for cObject and NewPan for FDVSQL's, carrying field
 * name, field type, validate type and value. BuildSortOrder sorts the SORT entries by their
 * priority number into an order by text and moves the other entries into the include and group
 * lists passed by ref. cReportParams turns where entries into date ranges and utstyr filters.
 * Tests that touch the database open a session with BehindLicence.Open, and the QR code test swaps
 * JTLib's static start data and restores it in finally.
 */
using System.Collections;
using System.Linq;
using JTReports;
using WELDEBEX;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// JTReports: the report functions of cJTReports and their twin in ElneRel (cElneRel),
    /// which build the order by text of a report from its sort, group and include entries.
    /// </summary>
    public class JTReportsTests
    {
        private static cObject.PanQuery Pan(string field, string type, string validate, string value)
        {
            var pan = new cObject.PanQuery();
            pan.fieldname = field;
            pan.fieldtype = type;
            pan.validatetype = validate;
            pan.fieldvalue = value;
            return pan;
        }

        private static FDVSQL.cObject.PanQuery NewPan(string field, string type, string validate, string value)
        {
            var pan = new FDVSQL.cObject.PanQuery();
            pan.fieldname = field;
            pan.fieldtype = type;
            pan.validatetype = validate;
            pan.fieldvalue = value;
            return pan;
        }

        /// <summary>
        /// A report panel of a SEARCH layout (the vouchers' one) builds its fields unbound.
        /// </summary>
        [Fact]
        public void SearchReportPanelLeavesItsFieldsUnbound()
        {
            using (BehindLicence.Open("FENRIVIO"))
            {
                // A SEARCH layout panel is built on t155konteringsbilag for BILAG.
                var panel = new ElneRel.cReportDetPanel(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, "Get", "BILAG", "1", "SEARCH",
                    "t155konteringsbilag", null, false, "0", "", "", false, null);
                // Single throws unless exactly one control is named bilagsnummer. That control
                // must carry no data bindings.
                Assert.Empty(panel.Controls.Single(c => c.Name == "bilagsnummer").DataBindings);
            }
        }

        [Fact]
        public void SortOrderFollowsThePriorities()
        {
            // The two SORT entries have priorities 2 and 1, k2 is a GROUP entry and VIS_KOST is a
            // checkbox.
            var list = new ArrayList { Pan("navn", "COMBOBOX_NODB", "SORT", "2 desc"), Pan("k1", "COMBOBOX_NODB", "SORT", "1 asc"),
                Pan("k2", "COMBOBOX_NODB", "GROUP", "ASC"), Pan("VIS_KOST", "CHB", "CHB", "J") };
            var include = new ArrayList();
            var group = new ArrayList();

            // Priority 1 (k1 asc) comes before priority 2 (navn desc). The two non-SORT entries
            // leave one item each in group and include.
            Assert.Equal(" order by k1 asc, navn desc", cJTReports.BuildSortOrder(list, ref include, ref group));
            Assert.Single(group);
            Assert.Single(include);
        }

        [Fact]
        public void NewerVersionSortsAlikeAndKeepsEqualPrioritiesInOrder()
        {
            var list = new ArrayList { NewPan("a", "COMBOBOX_NODB", "SORT", "1 asc"), NewPan("b", "COMBOBOX_NODB", "SORT", "1 desc") };
            var include = new ArrayList();
            var group = new ArrayList();

            // Both entries have priority 1, so the result shows they keep list order, a before b.
            Assert.Equal(" order by a asc, b desc", ElneRel.cElneRel.BuildSortOrder(list, ref include, ref group));
            // An empty list gives "", with no " order by" text at all.
            Assert.Equal("", ElneRel.cElneRel.BuildSortOrder(new ArrayList(), ref include, ref group));
        }

        [Fact]
        public void AnalysisReportReadsTheAnalysesOfTheChosenEquipment()
        {
            var where = new ArrayList { Pan("k1", "TEXT", "TEXT", "A'1") };
            string sql = AnalysisReport.AnalysisSql(new cReportParams(where, new ArrayList()));

            Assert.Contains("from t163rcm_analyse a, utstyr u where a.objid = u.objid and nvl(a.skjult, 'N') <> 'J'", sql);
            // The quote in A'1 is doubled, giving 'A''1', inside the like filter on u.k1.
            Assert.Contains(" and u.k1 like 'A''1'", sql);
            Assert.EndsWith(" order by u.kode, a.analyse_id, a.revisjon", sql);
        }

        [Fact]
        public void WeekRangeOfAYearBeginningOnASundayRunsFromMondayToSunday()
        {
            // 1 January 2023 is a Sunday; week 10 of 2023 runs from Monday 6 to Sunday 12 March.
            var where = new ArrayList { Pan("aar_fra", "TEXT", "TEXT", "2023"), Pan("uke_fra", "TEXT", "TEXT", "10"),
                Pan("aar_til", "TEXT", "TEXT", "2023"), Pan("uke_til", "TEXT", "TEXT", "10") };
            var report = new cReportParams(where, new ArrayList());
            // The expected dates imply week 1 starts Monday 2 January. Adding 9 weeks (63 days)
            // reaches 6 March, and TilDato is the Sunday six days later.
            Assert.Equal(new System.DateTime(2023, 3, 6), report.FraDato.Date);
            Assert.Equal(new System.DateTime(2023, 3, 12), report.TilDato.Date);

            var newer = new FDVSQL.cReportParams(new ArrayList { NewPan("aar_fra", "TEXT", "TEXT", "2023"), NewPan("uke_fra", "TEXT", "TEXT", "10"),
                NewPan("aar_til", "TEXT", "TEXT", "2023"), NewPan("uke_til", "TEXT", "TEXT", "10") }, new ArrayList());
            Assert.Equal(new System.DateTime(2023, 3, 6), newer.FraDato.Date);
            Assert.Equal(new System.DateTime(2023, 3, 12), newer.TilDato.Date);
        }

        [Fact]
        public void TenthLevelFiltersTheEquipment()
        {
            // Both libraries filter on the tenth level, k10.
            Assert.Contains(" and u.k10 like 'B1'", new cReportParams(new ArrayList { Pan("k10", "TEXT", "TEXT", "B1") }, new ArrayList()).UstyrsWhere);
            Assert.Contains(" and u.k10 like 'B1'", new FDVSQL.cReportParams(new ArrayList { NewPan("k10", "TEXT", "TEXT", "B1") }, new ArrayList()).UstyrsWhere);
        }

        [Fact]
        public void QRCodeReportPrintsTheObjectsCodeUnderItsName()
        {
            JTUserMessage.cUserMessage.SuppressMessages = true;
            new WelriLix.cFDVImageRes();
            // This is JTLib's cStartData, swapped with a DataSet whose jtparameters table has no
            // rows.
            var field = typeof(JTLib.cStartData).GetField("startdata", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            object old = field.GetValue(null);
            var ds = new System.Data.DataSet();
            System.Data.DataTable parameters = ds.Tables.Add("jtparameters");
            parameters.Columns.Add("parametername");
            parameters.Columns.Add("parametervalue");
            field.SetValue(null, ds);
            var node = new cNodeType { NodeCode = "10000123" };
            try
            {
                using (var report = new QRCodeReport(node))
                {
                    DevExpress.XtraReports.UI.XRControl code = null;
                    foreach (DevExpress.XtraReports.UI.Band band in report.Bands)
                        foreach (DevExpress.XtraReports.UI.XRControl c in band.Controls)
                            if (c.Name == "QRCode") code = c;
                    Assert.NotNull(code);
                    // The QRCode control's text is the node's code.
                    Assert.Equal("10000123", code.Text);
                }
            }
            finally
            {
                field.SetValue(null, old);
            }
        }

        [Fact]
        public void JobChartCountsEachShownStatusOncePerMonthOfEachYear()
        {
            using (BehindLicence.Open("FENRIVIO"))
            {
                // The test uses a connection of its own, which is disposed in finally after the
                // cleanup delete.
                var conn = new JTDBConn.cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
                // Jobs started in March of a year no other test uses: planned (A) and R in the first
                // year, A in the next.
                int year = 1700 + new System.Random().Next(200);
                int first = DatabaseStandIn.NewNumber();
                string[] statuses = { "A", "R", "A" };
                for (int i = 0; i < 3; i++)
                    DatabaseStandIn.Insert(conn, "t24jobb_historikk", "objectid", "int", first + i, "status_k", "varchar2", statuses[i],
                        "pabegynt_dato", "date", new System.DateTime(year + i / 2, 3, 15));
                try
                {
                    using (var report = new cChartReport())
                    {
                        var chart = WindowParts.Field<DevExpress.XtraReports.UI.XRChart>(report, "xrChart1");
                        var rows = ((System.Data.DataSet)chart.DataSource).Tables["T24JOBB_HISTORIKK"].Rows.Cast<System.Data.DataRow>().ToList();
                        // Each STATUS|MONTH pair occurs in only one row.
                        Assert.Equal(rows.Count, rows.Select(r => r["STATUS"] + "|" + r["MONTH"]).Distinct().Count());
                        // The first year's A and R jobs are both counted under Planlagt, so March
                        // has 2. The next year's single A gives 1.
                        Assert.Equal(2, System.Convert.ToInt32(rows.Single(r => (string)r["STATUS"] == "Planlagt" && (string)r["MONTH"] == "Mars " + year)["ANTALL"]));
                        Assert.Equal(1, System.Convert.ToInt32(rows.Single(r => (string)r["STATUS"] == "Planlagt" && (string)r["MONTH"] == "Mars " + (year + 1))["ANTALL"]));
                    }
                }
                finally
                {
                    int rows = 0;
                    // The three ids are first, first+1 and first+2, so a between range deletes
                    // exactly the inserted rows.
                    conn.NewDeleteCommand("delete from t24jobb_historikk where objectid between " + first + " and " + (first + 2));
                    conn.ExecuteDeleteSQL(ref rows);
                    conn.Dispose();
                }
            }
        }

        [Fact]
        public void UnknownReportCodeGivesNoReport()
        {
            // An unknown report code with null arguments gives null from both libraries.
            Assert.Null(cJTReports.GenerateReport("RAP_UKJENT", "x", null, null));
            Assert.Null(ElneRel.cElneRel.GenerateReport("RAP_UKJENT", "x", null, null));
        }
    }
}
