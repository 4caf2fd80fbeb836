/*
 * Tests the main window's condition jobs on rows each test inserts itself: equipment, measurement
 * types, parameters, conditions, readings, job-specification limits, charts and graphic forms. A
 * test reaches its row in one of two ways. It can fire a named event on a list node and catch the
 * object window that event shows. Or it can raise the explorer's tree-selection event and find the
 * detail form placed under the explorer. One BehindLicence main window, opened by the
 * ConditionMainWindow fixture, is shared by every test in the class, so prompts from earlier tests
 * must be cleared per test. Most tests then change a value, save through the form and read the
 * stored value back on the active connection.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using JTDBConn;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>The main window, opened once behind the licence check for the condition jobs.</summary>
    public sealed class ConditionMainWindow : IDisposable
    {
        /// <summary>
        /// Shared by every test of ConditionJobsTests: xUnit builds the class fixture once for the
        /// test class and disposes it after the class's last test.
        /// </summary>
        internal readonly BehindLicence Start;

        public ConditionMainWindow()
        {
            // Opened once here, not per test, so the licence check and main window start-up run
            // only once for all the condition tests.
            Start = BehindLicence.Open("FENRIVIO");
        }

        public void Dispose()
        {
            Start.Dispose();
        }
    }

    /// <summary>
    /// The main window's jobs of conditions, their readings and the measurement chart, on
    /// rows the test makes: a reading's row (TR, TRJS: the reading under its condition) opens its
    /// window through the event the list hands it to (SeldaNex.cJTEvent "Get" → cObjectWindow) and, selected
    /// in the explorer, its form in the detail panel (QuadaNix.cDetails), as a condition its form with its readings; a
    /// chart node (MDCHART) selected in the explorer its form (QuadaNix.cDetails).
    /// </summary>
    public class ConditionJobsTests : IClassFixture<ConditionMainWindow>
    {
        readonly BehindLicence start;
        readonly cDBConn conn;

        /// <summary>
        /// xUnit makes a new test-class instance for each test, so this runs before every test
        /// while the window stays the same.
        /// </summary>
        public ConditionJobsTests(ConditionMainWindow window)
        {
            start = window.Start;
            conn = cActiveConn.ActiveConn;
            // Prompts collected by earlier tests on the shared window are dropped, so NoPrompts
            // and the assertion messages see only this test's messages.
            start.Prompts.Clear();
        }

        void Insert(string table, params object[] values)
        {
            DatabaseStandIn.Insert(conn, table, values);
        }

        /// <summary>
        /// Fails the test unless GetDataTable returns "OK" and the query matches exactly one row,
        /// so a read-back that finds no row or several cannot pass.
        /// </summary>
        DataRow Row(string sql)
        {
            var dt = new DataTable();
            Assert.Equal("OK", conn.GetDataTable(ref dt, sql));
            Assert.Equal(1, dt.Rows.Count);
            return dt.Rows[0];
        }

        void NoPrompts()
        {
            Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
        }

        // A condition on new equipment, of a parameter measured as a number (t157maletype N),
        // with an upper limit (ovre_verdi) when given.
        int NewCondition(string name, double? upper = null)
        {
            // Each key comes from a fresh number or key, so rows made by different tests and
            // earlier runs in the same database do not collide.
            int equipment = DatabaseStandIn.NewNumber();
            Insert("utstyr", "objid", "int", equipment, "nivaa", "int", 5, "kategori", "varchar2", "U", "utstyr_k", "varchar2", DatabaseStandIn.NewKey("E"),
                "navn", "varchar2", name);
            string type = DatabaseStandIn.NewKey("M");
            // The type's verditype "N" marks the parameter as measured by number, and the
            // parameter row below points at this type.
            Insert("t157maletype", "maletype", "varchar2", type, "verditype", "varchar2", "N", "beskrivelse_no", "varchar2", name);
            int parameter = DatabaseStandIn.NewNumber();
            Insert("t159tilstandsparam", "paramnr", "int", parameter, "maletype", "varchar2", type, "navn", "varchar2", name);
            int condition = DatabaseStandIn.NewNumber();
            // Without an upper limit the ovre_verdi column is left out of the insert altogether.
            // For example NewCondition("Trykk", 25) stores ovre_verdi 25, and the over-limit
            // test's typed 30 is above it.
            if (upper.HasValue)
                Insert("t160tilstander", "objectid", "int", condition, "uts_objectid", "int", equipment, "paramnr", "int", parameter, "beskrivelse", "varchar2", name, "ovre_verdi", "double", upper.Value);
            else
                Insert("t160tilstander", "objectid", "int", condition, "uts_objectid", "int", equipment, "paramnr", "int", parameter, "beskrivelse", "varchar2", name);
            return condition;
        }

        // A reading of the condition (t161tilstander_verdi), number verdinr.
        void NewReading(int condition, int verdinr, DateTime date, double value)
        {
            Insert("t161tilstander_verdi", "tilst_objectid", "int", condition, "verdinr", "int", verdinr, "avlest_dato", "date", date, "verdi", "double", value);
        }

        QuadaNix.cJTExplorerTL Explorer
        {
            // The explorer is read from the main form's field named jtexplorer; Select raises its
            // events and searches its child controls.
            get { return WindowParts.Field<QuadaNix.cJTExplorerTL>(start.Form, "jtexplorer"); }
        }

        // A node selected in the explorer: its detail form (cDetails.GetDetailForm) of type T.
        T Select<T>(FDVSQL.cNodeType node) where T : Control
        {
            // The node's name is set to its code and its list turned off before the selection
            // event is raised, so the explorer is given a complete node for the detail panel.
            node.NodeName = node.NodeCode;
            node.ShowList = false;
            Explorer.ExplorerEvent(Explorer, new FDVSQL.cJTEventArgs("TreeNodeSelectedFromTree", node));
            // Only forms that are not disposed count, so a form of the same type left disposed
            // under the explorer by an earlier selection is skipped.
            T form = WindowParts.All<T>(Explorer).FirstOrDefault(f => !f.IsDisposed);
            Assert.True(form != null, typeof(T).Name + " not opened for " + node.ObjectCategory + "; prompts: " + string.Join(" | ", start.Prompts));
            return form;
        }

        FDVSQL.cNodeType Node(string category, string code)
        {
            // Nodes for the explorer are built on the active database's handler, while list nodes
            // (ReadingNode) use the test's connection.
            return new FDVSQL.cNodeType(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler) { ObjectCategory = category, NodeCode = code };
        }

        // The explorer's path for a selected list row: a cJTEvent on the main window's connection.
        string Event(string name, WELDEBEX.cNodeType node)
        {
            // The node is passed in an ArrayList, as PerformEvent takes its arguments; the string
            // it returns is ignored by the tests.
            var ev = new SeldaNex.cJTEvent(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler);
            return ev.PerformEvent(name, new ArrayList { node });
        }

        // The window of type T that <paramref name="run"/> shows (not as a dialog), closed after <paramref name="check"/>.
        void Shown<T>(Action run, Action<T> check) where T : Form
        {
            // The open forms are recorded before run, so only a window that run opens counts, and
            // windows already open on the shared main window are not.
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            run();
            T[] shown = Application.OpenForms.OfType<T>().Where(f => !before.Contains(f) && !f.IsDisposed).ToArray();
            // Exactly one new window of type T must appear. The finally disposes every new one,
            // even when the count or check fails, so no window is left open for the next test.
            try
            {
                Assert.True(shown.Length == 1, typeof(T).Name + " shown: " + shown.Length + "; prompts: " + string.Join(" | ", start.Prompts));
                check(shown[0]);
            }
            finally
            {
                foreach (T form in shown)
                    form.Dispose();
            }
        }

        // A reading's row in a list: the reading's number under its condition.
        WELDEBEX.cNodeType ReadingNode(int condition, int verdinr)
        {
            // A reading's list row: category TR, the reading's number as its code and the
            // condition's id as its parent. For condition 4711, reading 1 is NodeCode "1" with
            // ParentNodeCode "4711".
            return new WELDEBEX.cNodeType(conn) { ObjectCategory = "TR", NodeCode = verdinr.ToString(), ParentNodeCode = condition.ToString() };
        }

        [Fact]
        public void ReadingOpensInItsWindowAndSavesTheNewValue()
        {
            int condition = NewCondition("Temperatur");
            NewReading(condition, 1, new DateTime(2026, 11, 1), 20.5);

            Shown<SeldaNex.cObjectWindow>(() => Event("Get", ReadingNode(condition, 1)), window =>
            {
                var form = Assert.IsType<SeldaNex.cConditionReadingForm>(window.ObjectForm);
                // The object window's form loads the single reading named by the node into its
                // table t161tilstander_verdi.
                DataRow reading = form.FormDataSet.Tables["t161tilstander_verdi"].Rows[0];
                Assert.Equal(20.5, Convert.ToDouble(reading["verdi"]));
                // The value as the user types it (the field verdi_string).
                reading["verdi_string"] = "21.5";
                // Save returns false on a refused save; the prompts collected so far become the
                // failure message.
                Assert.True(form.Save(), string.Join(" | ", start.Prompts));
            });
            NoPrompts();
            // Reading back 21.5 shows that the string typed into verdi_string was stored as the
            // number verdi.
            Assert.Equal(21.5, Convert.ToDouble(Row("select verdi from t161tilstander_verdi where tilst_objectid = " + condition + " and verdinr = 1")["verdi"]));
        }

        [Fact]
        public void AReadingOverTheConditionsLimitOffersADefectAndIsStillSaved()
        {
            // The limit is 25 and the stored reading 20 is under it; only the typed 30 goes over.
            int condition = NewCondition("Trykk", 25);
            NewReading(condition, 1, new DateTime(2026, 11, 2), 20);

            // Set inside the defect window's handler, which runs while Save is waiting; it is
            // checked after the window is closed.
            bool offered = false;
            Shown<SeldaNex.cObjectWindow>(() => Event("Get", ReadingNode(condition, 1)), window =>
            {
                var form = Assert.IsType<SeldaNex.cConditionReadingForm>(window.ObjectForm);
                form.FormDataSet.Tables["t161tilstander_verdi"].Rows[0]["verdi_string"] = "30";
                // The defect window (cConditionDefectWindow) is closed without registering one.
                bool saved = start.Answering<SeldaNex.cConditionDefectWindow, bool>(d => true, d => { offered = true; d.Close(); }, form.Save);
                Assert.True(saved, "not saved; prompts: " + string.Join(" | ", start.Prompts));
            });
            Assert.True(offered, "no defect offered; prompts: " + string.Join(" | ", start.Prompts));
            NoPrompts();
            // The reading is stored as 30 even though the defect was closed without registering
            // one.
            Assert.Equal(30.0, Convert.ToDouble(Row("select verdi from t161tilstander_verdi where tilst_objectid = " + condition + " and verdinr = 1")["verdi"]));
        }

        [Fact]
        public void ConditionOfAJobSpecificationOpensInItsWindowAndSavesItsLimit()
        {
            // The condition measured under a job specification (t246js_tilstander), with its upper limit.
            int condition = NewCondition("Slitasje");
            int jobspec = DatabaseStandIn.NewNumber();
            // The condition's limit row under a fresh job specification, with upper limit 10 that
            // the form must load.
            Insert("t246js_tilstander", "tilst_objectid", "int", condition, "js_objectid", "int", jobspec, "styring", "varchar2", "V", "ovre_verdi", "double", 10);

            // For TRJS the node's code is the job specification's id, not a reading number, and
            // its parent is the condition's id.
            var node = new WELDEBEX.cNodeType(conn) { ObjectCategory = "TRJS", NodeCode = jobspec.ToString(), ParentNodeCode = condition.ToString() };
            Shown<SeldaNex.cObjectWindow>(() => Event("Get", node), window =>
            {
                var form = Assert.IsType<SeldaNex.cJSConditionReadingForm>(window.ObjectForm);
                DataRow limits = form.FormDataSet.Tables["t246js_tilstander"].Rows[0];
                Assert.Equal(10.0, Convert.ToDouble(limits["ovre_verdi"]));
                // The limit is changed on the form's own loaded row, so Save writes it from the
                // form's data set.
                limits["ovre_verdi"] = 12;
                Assert.True(form.Save(), string.Join(" | ", start.Prompts));
            });
            NoPrompts();
            Assert.Equal(12.0, Convert.ToDouble(Row("select ovre_verdi from t246js_tilstander where tilst_objectid = " + condition + " and js_objectid = " + jobspec)["ovre_verdi"]));
        }

        // A reading selected in the explorer: its node names the reading's number under its condition.
        FDVSQL.cNodeType ExplorerReadingNode(string category, int condition, int code)
        {
            // Same shape as ReadingNode, built as an explorer node: with category TRJS the code
            // passed in is the job specification's id.
            FDVSQL.cNodeType node = Node(category, code.ToString());
            node.ParentNodeCode = condition.ToString();
            return node;
        }

        [Fact]
        public void ReadingSelectedInTheExplorerShowsItsFormAndSaves()
        {
            int condition = NewCondition("Fukt");
            NewReading(condition, 1, new DateTime(2026, 11, 3), 40);

            var form = Select<QuadaNix.cConditionReadingForm>(ExplorerReadingNode("TR", condition, 1));
            // The reading's own category is a main table (objektklassedefinisjon).
            Assert.Equal("TRGet", form.DetailType);
            DataRow reading = form.FormDataSet.Tables["t161tilstander_verdi"].Rows[0];
            Assert.Equal(40.0, Convert.ToDouble(reading["verdi"]));
            reading["verdi_string"] = "42";
            Assert.True(form.Save(), string.Join(" | ", start.Prompts));
            NoPrompts();
            Assert.Equal(42.0, Convert.ToDouble(Row("select verdi from t161tilstander_verdi where tilst_objectid = " + condition + " and verdinr = 1")["verdi"]));
        }

        [Fact]
        public void ConditionOfAJobSpecificationSelectedInTheExplorerShowsItsForm()
        {
            int condition = NewCondition("Vibrasjon");
            int jobspec = DatabaseStandIn.NewNumber();
            Insert("t246js_tilstander", "tilst_objectid", "int", condition, "js_objectid", "int", jobspec, "styring", "varchar2", "V", "ovre_verdi", "double", 7);

            // The code passed is the job specification's id, as for the list row in the earlier
            // TRJS test.
            var form = Select<QuadaNix.cJSConditionReadingForm>(ExplorerReadingNode("TRJS", condition, jobspec));
            NoPrompts();
            // Its table is found as t246js_tilstander.
            Assert.Equal("JSCONDITIONREADINGGet", form.DetailType);
            // The limit 7 inserted above shows the form loaded the row matching both the condition
            // and the job specification.
            Assert.Equal(7.0, Convert.ToDouble(form.FormDataSet.Tables["t246js_tilstander"].Rows[0]["ovre_verdi"]));
        }

        [Fact]
        public void ConditionSelectedInTheExplorerListsItsReadingsAndSavesAChangedOne()
        {
            // A condition's readings are the rows of its form's grid (t161tilstander_verdi), edited there.
            int condition = NewCondition("Spenning");
            NewReading(condition, 1, new DateTime(2026, 11, 4), 230);
            NewReading(condition, 2, new DateTime(2026, 11, 5), 231);

            // Category T with the condition's id selects the condition itself; its form's grid
            // holds all its readings.
            var form = Select<QuadaNix.cConditionForm>(Node("T", condition.ToString()));
            DataTable readings = form.FormDataSet.Tables["t161tilstander_verdi"];
            // Sorted before comparing, so the test does not depend on the order in which the grid
            // loads the readings.
            Assert.Equal(new[] { 230.0, 231.0 }, readings.Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r["verdi"])).OrderBy(v => v).ToArray());
            // Only reading 2 is changed, from 231 to 232, on its row in the form's table; the
            // check below reads back that row only.
            readings.Rows.Cast<DataRow>().Single(r => Convert.ToInt32(r["verdinr"]) == 2)["verdi"] = 232;
            Assert.True(form.Save(), string.Join(" | ", start.Prompts));
            NoPrompts();
            Assert.Equal(232.0, Convert.ToDouble(Row("select verdi from t161tilstander_verdi where tilst_objectid = " + condition + " and verdinr = 2")["verdi"]));
        }

        [Fact]
        public void MeasurementChartNodeShowsTheReadingsOfItsPoints()
        {
            int condition = NewCondition("Vannstand");
            NewReading(condition, 1, new DateTime(2026, 10, 1), 3.0);
            NewReading(condition, 2, new DateTime(2026, 10, 2), 4.5);
            int chart = DatabaseStandIn.NewNumber();
            Insert("t256kurve_maler", "objectid", "int", chart, "type", "varchar2", "VANN", "kurvenavn", "varchar2", "Vannstand");
            // Links the condition to the chart as series 1 on axis Y, so its two readings become
            // that series' points.
            Insert("t257malepkt_i_kurve", "objectid", "int", DatabaseStandIn.NewNumber(), "kurve_objectid", "int", chart, "tilst_objectid", "int", condition, "serienr", "int", 1, "akse", "varchar2", "Y");

            var form = Select<QuadaNix.cMaleDChartForm>(Node("MDCHART", chart.ToString()));
            NoPrompts();
            // A water level chart (VANN) draws its first series: the readings of its point, by date.
            var plotted = WindowParts.All<GarnoVan.cJTMaledataChart>(form).Single();
            var series = plotted.Series.Cast<DevExpress.XtraCharts.Series>().Single();
            // The points' first values in order, 3.0 then 4.5, match the readings in date order.
            Assert.Equal(new[] { 3.0, 4.5 }, series.Points.Cast<DevExpress.XtraCharts.SeriesPoint>().Select(p => p.Values[0]).ToArray());
        }

        [Fact]
        public void WaterLevelAndPorePressureChartDrawsBothSeries()
        {
            int level = NewCondition("Vannstand"), pressure = NewCondition("Poretrykk");
            NewReading(level, 1, new DateTime(2026, 10, 1), 3.0);
            NewReading(pressure, 1, new DateTime(2026, 10, 1), 7.5);
            int chart = DatabaseStandIn.NewNumber();
            Insert("t256kurve_maler", "objectid", "int", chart, "type", "varchar2", "VOGP", "kurvenavn", "varchar2", "Vannstand og poretrykk");
            Insert("t257malepkt_i_kurve", "objectid", "int", DatabaseStandIn.NewNumber(), "kurve_objectid", "int", chart, "tilst_objectid", "int", level, "serienr", "int", 1, "akse", "varchar2", "Y");
            // Pressure is series 2 on the same Y axis as level's series 1; each condition has one
            // reading.
            Insert("t257malepkt_i_kurve", "objectid", "int", DatabaseStandIn.NewNumber(), "kurve_objectid", "int", chart, "tilst_objectid", "int", pressure, "serienr", "int", 2, "akse", "varchar2", "Y");

            var form = Select<QuadaNix.cMaleDChartForm>(Node("MDCHART", chart.ToString()));
            NoPrompts();
            // VOGP draws both series on the primary axis and has no secondary axis.
            Assert.Equal(2, WindowParts.All<GarnoVan.cJTMaledataChart>(form).Single().Series.Count);
        }

        [Fact]
        public void GraphicFormKeepsAMovedButtonsPlaceWhenResized()
        {
            // An 8 by 8 bitmap is written to the temp folder so the graphic row's bilde column
            // names a file that exists.
            string picture = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "mdgraphic.png");
            using (var bitmap = new System.Drawing.Bitmap(8, 8))
                bitmap.Save(picture);
            int graphic = DatabaseStandIn.NewNumber();
            Insert("t253skjema", "skjemaid", "int", graphic, "beskrivelse_no", "varchar2", "Pumpestasjon", "hoyde", "varchar2", "300", "bredde", "varchar2", "400", "bilde", "varchar2", picture);
            // One button of type K at x 40, y 30, 60 wide and 20 high, found later by its text
            // "Pumpe 1".
            Insert("t254skjemaknapper", "objectid", "int", DatabaseStandIn.NewNumber(), "skjemaid", "int", graphic, "type", "varchar2", "K", "x_pos", "int", 40, "y_pos", "int", 30,
                "hoyde", "int", 20, "bredde", "int", 60, "beskrivelse_no", "varchar2", "Pumpe 1");
            FDVSQL.cNodeType node = Node("MDGRAPHIC", graphic.ToString());
            // The second category MDGRAPHIC_DESIGN opens the graphic form in the mode where its
            // buttons are dragged.
            node.ObjectCatType2 = "MDGRAPHIC_DESIGN";
            try
            {
                var form = Select<QuadaNix.cMaleDGraphicForm>(node);
                // Resized once before measuring, so left is the button's place after the form's
                // first layout.
                User.Raise(form, "OnSizeChanged");
                // Looked up anew on each call, so every assertion sees the button the form holds
                // after the latest resize.
                Func<Button> pump = () => WindowParts.All<Button>(form).Single(b => b.Text == "Pumpe 1");
                int left = pump().Left;

                // Dragged 10 to the right in design mode and saved, then dragged again unsaved; the form is resized after each.
                Action drag = () =>
                {
                    // OnMouseDown and OnMouseMove are protected on Control, so they are called by
                    // reflection: the left button pressed at x 0 and moved to x 10 drags the
                    // button 10 to the right.
                    typeof(Control).GetMethod("OnMouseDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(pump(), new object[] { new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0) });
                    typeof(Control).GetMethod("OnMouseMove", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(pump(), new object[] { new MouseEventArgs(MouseButtons.Left, 0, 10, 0, 0) });
                };
                drag();
                Assert.Equal("OK", form.SaveChanges(false));
                User.Raise(form, "OnSizeChanged");
                // After the saved drag and a resize the button stays 10 right of where it began.
                Assert.Equal(left + 10, pump().Left);
                drag();
                User.Raise(form, "OnSizeChanged");
                // The second, unsaved drag is also kept across the resize: 10 plus 10 gives left +
                // 20.
                Assert.Equal(left + 20, pump().Left);
                Assert.Equal("OK", form.SaveChanges(false));
                NoPrompts();
            }
            finally
            {
                // The graphic's buttons are deleted before the graphic row they belong to.
                ReportAdminClicksTests.Root("delete from t254skjemaknapper where skjemaid = " + graphic + "; delete from t253skjema where skjemaid = " + graphic + ";");
            }
        }
    }
}
