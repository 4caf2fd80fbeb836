/*
 * Tests the QuadaNix UI classes in three groups. The first group has no log-on: it checks how room
 * rows map to ObjectAccess and how SetDataCell writes values, then the access-code labels, the
 * date chooser's start values, the window layout taken from the screen and the drag-and-drop popup
 * menu. The second group runs inside BehindLicence.Open. Those tests insert rows through the
 * active cDBConn, open forms or controls, assert on start.Prompts and delete their rows in finally
 * blocks. The third group creates the price-history table with the mariadb client, then opens its
 * own DatabaseHandler. Tests that swap the static ActiveDatabase handler put it back in a finally
 * block.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuadaNix;
using QuadaNix.PeriodicTask.ExtensionMethods;
using QuadaNix.PeriodicTask.Mappings;
using QuadaNix.PeriodicTask.Model.UserAccess;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// QuadaNix, the program's main UI: the periodic-task model's row mapping, the date dialog of
    /// the scheduler and the user's window layout.
    /// </summary>
    public class QuadaNixTests
    {
        /// <summary>
        /// Gives each value of RoomTableMapping a string column, named after that value. A row can
        /// then be filled by column name and read back by ToObject with the same mapping.
        /// </summary>
        private static DataTable RoomTable()
        {
            DataTable t = new DataTable("prorom");
            foreach (string c in PropertyObjectMapping.RoomTableMapping().Values)
                t.Columns.Add(c, typeof(string));
            return t;
        }

        /// <summary>
        /// One row is filled with the six mapped room columns, and each cell must land on its own
        /// ObjectAccess property.
        /// </summary>
        [Fact]
        public void RoomRowBecomesAnObjectAccessWithItsCodes()
        {
            DataTable t = RoomTable();
            DataRow r = t.NewRow();
            r.SetDataCell("objid", "4711");
            r.SetDataCell("pro_code", "P1");
            r.SetDataCell("probld_code", "B2");
            r.SetDataCell("probldfloor_code", "F3");
            r.SetDataCell("probldrom_code", "R4");
            r.SetDataCell("propname", "Kontor");
            t.Rows.Add(r);

            ObjectAccess access = t.Rows[0].ToObject<ObjectAccess>(PropertyObjectMapping.RoomTableMapping());

            Assert.Equal("4711", access.PropertyObjectId);
            Assert.Equal("P1", access.ProCode);
            Assert.Equal("B2", access.ProBldCode);
            Assert.Equal("F3", access.ProBldFloorCode);
            Assert.Equal("R4", access.ProBldRoomCode);
            Assert.Equal("Kontor", access.PropObjectName);
            // rooms hang under floors: a room mapping has no flat code
            Assert.Null(access.ProBldFlatCode);
        }

        /// <summary>
        /// The two extra columns give SetDataCell a string column for a bool and an int column for
        /// a zero, next to the mapped string columns.
        /// </summary>
        [Fact]
        public void EmptyCellsAreStoredAsNullAndKeepTheDefault()
        {
            DataTable t = RoomTable();
            t.Columns.Add("active", typeof(string));
            t.Columns.Add("count", typeof(int));
            DataRow r = t.NewRow();
            r.SetDataCell("propname", "");
            r.SetDataCell("count", 0);
            r.SetDataCell("active", true);
            t.Rows.Add(r);

            // As asserted, both the empty string and the int 0 are written as DBNull rather than
            // as their own values.
            Assert.Equal(DBNull.Value, r["propname"]);
            Assert.Equal(DBNull.Value, r["count"]);
            // A true written to a string column is stored as "J".
            Assert.Equal("J", r["active"]);
            // A DBNull cell reaches the object as null, not as an empty string.
            Assert.Null(t.Rows[0].ToObject<ObjectAccess>(PropertyObjectMapping.RoomTableMapping()).PropObjectName);
        }

        /// <summary>
        /// Only the letters A, R and U have labels; an unknown letter and a null code both give an
        /// empty string rather than throwing.
        /// </summary>
        [Theory]
        [InlineData("A", "Ansvarlig bestiller")]
        [InlineData("R", "Ansvarlig utførende")]
        [InlineData("U", "Ansvarlig for utførelse")]
        [InlineData("X", "")]
        [InlineData(null, "")]
        public void AccessCodeHasItsLabel(string code, string label)
        {
            Assert.Equal(label, new ObjectAccess { TypeOfAccess = code }.TypeOfAccessName);
        }

        [Fact]
        public void GoToDateDialogStartsOnTheDateAtTheGivenTime()
        {
            // The constructor takes a DateTime, an hour (7) and a minute (0). ChosenDate keeps
            // only the date part of the DateTime, and ChosenTime takes the separate hour and
            // minute, not the 15:30 carried in the DateTime.
            using (cJTChooseDate c = new cJTChooseDate(new DateTime(2026, 3, 9, 15, 30, 0), 7, 0))
            {
                Assert.Equal(new DateTime(2026, 3, 9), c.ChosenDate);
                Assert.Equal(7, c.ChosenTime.Hour);
                Assert.Equal(0, c.ChosenTime.Minute);
                Assert.False(c.NullValueChosen);
            }
        }

        [Fact]
        public void WindowLayoutWithoutDatabaseComesFromTheScreen()
        {
            // Without a log-on (other tests may have left the one of theirs).
            var active = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler;
            // With no handler, SetControlSizes must take its sizes from the screen alone.
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler = null;
            try
            {
                cJTWinLayout.SetControlSizes();
            }
            finally
            {
                // Restored in finally so later tests get their connection back even if
                // SetControlSizes throws.
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler = active;
            }

            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // The window width follows the working area, which excludes the taskbar.
            Assert.Equal(area.Width, cJTWinLayout.JTWindowWidth);
            Assert.True(cJTWinLayout.DetailWidth >= 450);
            // The resolution string is the full screen bounds written as width "x" height, so it
            // can differ from the working area used for the width.
            Assert.Equal(Screen.PrimaryScreen.Bounds.Width + "x" + Screen.PrimaryScreen.Bounds.Height, cJTWinLayout.ScreenResolution);
        }
        // ---- the menu shown after a drag and drop in the explorer ----

        private static FDVSQL.cNodeType Node(string category, string type)
        {
            // The cast selects the constructor that takes a DatabaseHandler. Only the category and
            // type are set, and the popup menu is built from those two.
            return new FDVSQL.cNodeType((CommonLibraries.DatabaseManager.DatabaseHandler)null) { ObjectCategory = category, NodeType = type };
        }

        [Fact]
        public void JobTemplateDroppedOnEquipmentOffersANewWorkOrder()
        {
            // The arguments are the drop target, the dropped node and the menu mode. Dropping a
            // JOBBSPES node on equipment gives four items, the first two tagged for a new job and
            // a new job opened for editing.
            using (cJTPopupMenu menu = new cJTPopupMenu(Node("U", "UTSTYR"), Node("M_A", "JOBBSPES"), "DragDrop"))
            {
                Assert.Equal(4, menu.Items.Count);
                Assert.Equal("DragDropNewJob", menu.Items[0].Tag);
                Assert.Equal("DragDropNewJobEdit", menu.Items[1].Tag);
                // In this menu the separator is found by its "-" text.
                Assert.Equal("-", menu.Items[2].Text);
            }
        }

        [Fact]
        public void FolderCanOnlyBeMovedAndOtherDropsOfferCopyMoveAndShortcut()
        {
            // A dropped MD/MAPPE folder and a dropped M_A/UTSTYR node both get the five-item menu.
            using (cJTPopupMenu folder = new cJTPopupMenu(Node("U", "UTSTYR"), Node("MD", "MAPPE"), "DragDrop"))
            using (cJTPopupMenu other = new cJTPopupMenu(Node("U", "UTSTYR"), Node("M_A", "UTSTYR"), "DragDrop"))
            {
                // copy, move, shortcut, separator, cancel
                Assert.Equal(5, folder.Items.Count);
                // For a folder, only the second item (move) is enabled; copy and shortcut are
                // disabled.
                Assert.False(folder.Items[0].Enabled);
                Assert.True(folder.Items[1].Enabled);
                Assert.False(folder.Items[2].Enabled);
                // In this menu the separator is a real ToolStripSeparator, unlike the "-" item in
                // the job menu.
                Assert.IsType<ToolStripSeparator>(folder.Items[3]);

                // a template that is not a job template is copied like any other node
                Assert.Equal(5, other.Items.Count);
                // For a non-folder node, copy, move and shortcut are all enabled.
                Assert.True(other.Items[0].Enabled && other.Items[1].Enabled && other.Items[2].Enabled);
            }
        }
    }
    /// <summary>
    /// QuadaNix's screens behind the licence check: a new generic analysis, a checked combo of a
    /// category and an initiative's work orders.
    /// </summary>
    public class QuadaNixBehindLicenceTests
    {
        /// <summary>
        /// Read anew on each use, so it always gives the connection made current by the
        /// BehindLicence.Open in effect.
        /// </summary>
        static JTDBConn.cDBConn Conn { get { return JTDBConn.cActiveConn.ActiveConn; } }

        /// <summary>
        /// Binds the value to a varchar2 parameter named key, up to 50 long, on the "Delete"
        /// command. Any failure shows as a status other than "OK"; the row count returned by ref is
        /// not checked.
        /// </summary>
        static void Run(string sql, string key)
        {
            Conn.NewDeleteCommand(sql);
            Conn.NewParameterValue("Delete", "key", "varchar2", 50, key);
            int rows = 0;
            Assert.Equal("OK", Conn.ExecuteDeleteSQL(ref rows));
        }

        [Fact]
        public void NewGenericAnalysisTakesTheVariantOfTheAnalysisChosen()
        {
            // A fresh key per run, so the inserted root node cannot clash with one already in
            // jtrotnoder.
            string code = DatabaseStandIn.NewKey("G");
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                // A root of the generic analyses (jtrotnoder, module RCMGeneric) of variant RCM.
                DatabaseStandIn.Insert(Conn, "jtrotnoder", "modul", "varchar2", "RCMGeneric", "rotnodekode", "varchar2", code, "rotnodekategori", "varchar2", "ANALYSE",
                    "rotnodetype", "varchar2", "FOLDER", "rotnodevariant", "varchar2", "RCM", "rotnodenavn_no", "varchar2", "Generisk " + code,
                    "rotnodenavn_en", "varchar2", "Generic " + code, "rotnodenivaa", "int", 1, "indeks", "int", 1);
                // The try starts after the insert, so the finally deletes only a row that was
                // written.
                try
                {
                    // The answer given to the list-of-values window. It selects the only top-level
                    // node whose NodeCode is the inserted code and presses OK; Single throws if
                    // there is no such node or more than one.
                    Action<SeldaNex.cLOV> choose = lov =>
                    {
                        var tree = WindowParts.Field<TreeView>(lov, "jttreeview");
                        tree.SelectedNode = tree.Nodes.Cast<TreeNode>().Single(n => ((WELDEBEX.cNodeType)n.Tag).NodeCode == code);
                        User.Press(WindowParts.Field<Control>(lov, "btnOK"));
                    };
                    // cAnalysisFormOld takes an FDVSQL node on the DatabaseHandler.
                    // SeldaNex.cAnalysisForm below takes a WELDEBEX node on the cDBConn.
                    var node = new FDVSQL.cNodeType(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler) { ObjectCategory = "U", NodeType = "UTSTYR", NodeCode = "0" };
                    // Answering creates the form through the factory and answers any cLOV it
                    // raises with choose. The form's variant then has to match the chosen root's
                    // "RCM".
                    using (var form = start.Answering<SeldaNex.cLOV, cAnalysisFormOld>(l => true, choose,
                        () => new cAnalysisFormOld(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, node, "ANALYSE", "New_Analysis_RCMGeneric")))
                        Assert.Equal("RCM", form.FormObjectVariant);
                    var twin = new WELDEBEX.cNodeType(Conn) { ObjectCategory = "U", NodeType = "UTSTYR", NodeCode = "0" };
                    using (var form = start.Answering<SeldaNex.cLOV, SeldaNex.cAnalysisForm>(l => true, choose,
                        () => new SeldaNex.cAnalysisForm(Conn, twin, "ANALYSE", "New_Analysis_RCMGeneric")))
                        Assert.Equal("RCM", form.FormObjectVariant);
                    // Neither form raised a message while choosing.
                    Assert.Empty(start.Prompts);
                }
                finally
                {
                    Run("delete from jtrotnoder where rotnodekode = ?", code);
                }
            }
        }

        /// <summary>
        /// The {bruker_omrade} placeholder stands for the user's area condition, and the union
        /// supplies two rows, A and B, as test data.
        /// </summary>
        [Fact]
        public void CheckedComboOfACategoryListsTheAreasOfThatCategory()
        {
            // Two areas, of which the user may administer A (the valid ADM areas); the log-on
            // (the database owner) sees all of the equipment areas.
            const string sql = "select kode, navn from (select 'A' kode, 'Alfa' navn from dual union select 'B', 'Beta' from dual) t where {bruker_omrade} order by 1";
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                // svalidareas_adm is a private static field on both start-data classes, so it is
                // set by reflection with a null target. Setting it to "kode = 'A'" makes the ADM
                // combos filter out B.
                foreach (Type startData in new[] { typeof(FDVLib.cStartData), typeof(JTLib.cStartData) })
                    startData.GetField("svalidareas_adm", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, "kode = 'A'");
                // The same query through the DatabaseHandler combo and then through SeldaNex's
                // cDBConn combo; each must list only A in its DataSource.
                using (var combo = new cJTCheckedComboBoxEdit(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, null, "ADM", sql))
                    Assert.Equal(new[] { "A" }, ((DataTable)combo.Properties.DataSource).Rows.Cast<DataRow>().Select(r => r["kode"].ToString()));
                using (var combo = new SeldaNex.cJTCheckedComboBoxEdit(Conn, null, "ADM", sql))
                    Assert.Equal(new[] { "A" }, ((DataTable)combo.Properties.DataSource).Rows.Cast<DataRow>().Select(r => r["kode"].ToString()));
                Assert.Empty(start.Prompts);
            }
        }

        [Fact]
        public void InitiativeListsItsWorkOrderAndJobPlan()
        {
            // Fresh numbers keep the initiative, work order and job plan ids from matching rows
            // already in the tables.
            int initiative = DatabaseStandIn.NewNumber(), order = DatabaseStandIn.NewNumber(), plan = DatabaseStandIn.NewNumber();
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                // A work-order history row tied to the initiative through tiltak_id.
                DatabaseStandIn.Insert(Conn, "t24jobb_historikk", "objectid", "int", order, "tiltak_id", "int", initiative, "navn", "varchar2", "Bytt filter", "status_k", "varchar2", "B", "systemstatus", "varchar2", "B");
                // The try starts after the first insert, so the finally always has that row to
                // remove.
                try
                {
                    // A job plan every third month.
                    DatabaseStandIn.Insert(Conn, "t100jobbplan", "objectid", "int", plan, "tiltak_id", "int", initiative, "overskrift", "varchar2", "Rens filter", "status_k", "varchar2", "B", "tidant_forf", "varchar2", "3", "hvatid_forf", "varchar2", "M");
                    // ObjectID is the initiative, and GetData fills the control's private dataset,
                    // which is then read by its field name.
                    using (var relations = new QuadaNix.Skjermbildekomponenter.WorkOrderRelations { ObjectID = initiative })
                    {
                        relations.GetData();
                        DataTable orders = WindowParts.Field<DataSet>(relations, "WorkOrderRelationsDataSet").Tables["tilt_ao"];
                        // One row comes from the work-order history (AO) and one from the job plan
                        // (JS). They are sorted before comparing, so their read order does not
                        // matter.
                        Assert.Equal(new[] { "AO", "JS" }, orders.Rows.Cast<DataRow>().Select(r => r["ao_type"].ToString()).OrderBy(t => t));
                        // The JS row's interval unit is the job plan's hvatid_forf, M.
                        Assert.Equal("M", Assert.Single(orders.Select("ao_type = 'JS'"))["interv_enh"]);
                    }
                    Assert.Empty(start.Prompts);
                }
                finally
                {
                    // The ids go in as strings because Run binds a varchar2 parameter.
                    Run("delete from t24jobb_historikk where objectid = ?", order.ToString());
                    Run("delete from t100jobbplan where objectid = ?", plan.ToString());
                }
            }
        }

        [Fact]
        public void InitiativeWorkOrdersThatCannotBeReadAreReported()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            using (var relations = new QuadaNix.Skjermbildekomponenter.WorkOrderRelations { ObjectID = 1 })
            {
                // A connection that the database refuses.
                var active = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler;
                // The same log-on with a changed password, so the database refuses it.
                var refused = new CommonLibraries.DatabaseManager.DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, "not" + DatabaseStandIn.Password,
                    DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler = refused;
                try
                {
                    // GetData must not throw here, since the try has no catch.
                    relations.GetData();
                }
                finally
                {
                    // The working handler is restored before the refused one is disposed.
                    CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler = active;
                    refused.Dispose();
                }
                // The failed read is reported in exactly one MessageBoxForm.
                Assert.StartsWith("MessageBoxForm", Assert.Single(start.Prompts));
            }
        }
    }

    /// <summary>
    /// QuadaNix's price dialog of a person in a firm, against the database stand-in.
    /// </summary>
    public class QuadaNixPersonPriceTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test gets its own handler from
        /// the constructor.
        /// </summary>
        private readonly CommonLibraries.DatabaseManager.DatabaseHandler handler;

        public QuadaNixPersonPriceTests()
        {
            DatabaseStandIn.EnsureStarted();
            // the price periods of persons (not in db/schema.sql)
            var info = new System.Diagnostics.ProcessStartInfo("mariadb", DatabaseStandIn.Database + " -e \"CREATE TABLE IF NOT EXISTS t218pers_pris_hist (person_k VARCHAR2(30), firma_k VARCHAR2(30), seq NUMBER, pris NUMBER, fra_dato DATE, til_dato DATE)\"") { UseShellExecute = false };
            using (var process = System.Diagnostics.Process.Start(info))
            {
                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
            }
            // Suppressed so that messages from the form or handler open no message boxes during
            // the test.
            FDVUserMessage.cUserMessage.SuppressMessages = true;
            handler = new CommonLibraries.DatabaseManager.DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            Assert.Equal("OK", handler.DatabaseStatus());
        }

        /// <summary>
        /// A depth-first search: each child is checked, then its descendants, before its later
        /// siblings. Returns the first T found, or null.
        /// </summary>
        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T) return (T)c;
                T inner = Find<T>(c);
                if (inner != null) return inner;
            }
            return null;
        }

        [Fact]
        public void NewPriceClosesTheOpenPeriodTodayAndComesFirst()
        {
            // A new person key, so the price history starts empty.
            string person = DatabaseStandIn.NewKey("P");
            using (cPersonPriceForm form = new cPersonPriceForm(handler, person, "F1", "Ola Nordmann"))
            {
                form.Show();
                var grid = Find<DevExpress.XtraGrid.GridControl>(form);
                var price = Find<DevExpress.XtraEditors.SpinEdit>(form);
                var save = Find<DevExpress.XtraEditors.SimpleButton>(form);
                Assert.Equal("Ola Nordmann", form.Text);
                Assert.Empty(((DataTable)grid.DataSource).Rows);

                // Two saves in turn: 450, then 500.
                price.Value = 450;
                save.PerformClick();
                price.Value = 500;
                save.PerformClick();

                DataTable periods = (DataTable)grid.DataSource;
                Assert.Equal(2, periods.Rows.Count);
                // The newest period comes first and is still open, with no til_dato.
                Assert.Equal(500, Convert.ToInt32(periods.Rows[0]["pris"]));
                Assert.Equal(DBNull.Value, periods.Rows[0]["til_dato"]);
                Assert.Equal(450, Convert.ToInt32(periods.Rows[1]["pris"]));
                // The 450 period is closed today, and it also began today, so its fra_dato and
                // til_dato are equal.
                Assert.Equal(DateTime.Today, (DateTime)periods.Rows[1]["til_dato"]);
                Assert.Equal(DateTime.Today, (DateTime)periods.Rows[1]["fra_dato"]);
            }
        }
    }
}
