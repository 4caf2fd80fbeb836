using System;
using System.Data;
using System.Drawing;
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
        private static DataTable RoomTable()
        {
            DataTable t = new DataTable("prorom");
            foreach (string c in PropertyObjectMapping.RoomTableMapping().Values)
                t.Columns.Add(c, typeof(string));
            return t;
        }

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

            Assert.Equal(DBNull.Value, r["propname"]);
            Assert.Equal(DBNull.Value, r["count"]);
            Assert.Equal("J", r["active"]);
            Assert.Null(t.Rows[0].ToObject<ObjectAccess>(PropertyObjectMapping.RoomTableMapping()).PropObjectName);
        }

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
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler = null;
            try
            {
                cJTWinLayout.SetControlSizes();
            }
            finally
            {
                CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler = active;
            }

            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Assert.Equal(area.Width, cJTWinLayout.JTWindowWidth);
            Assert.True(cJTWinLayout.DetailWidth >= 450);
            Assert.Equal(Screen.PrimaryScreen.Bounds.Width + "x" + Screen.PrimaryScreen.Bounds.Height, cJTWinLayout.ScreenResolution);
        }
        // ---- the menu shown after a drag and drop in the explorer ----

        private static FDVSQL.cNodeType Node(string category, string type)
        {
            return new FDVSQL.cNodeType((CommonLibraries.DatabaseManager.DatabaseHandler)null) { ObjectCategory = category, NodeType = type };
        }

        [Fact]
        public void JobTemplateDroppedOnEquipmentOffersANewWorkOrder()
        {
            using (cJTPopupMenu menu = new cJTPopupMenu(Node("U", "UTSTYR"), Node("M_A", "JOBBSPES"), "DragDrop"))
            {
                Assert.Equal(4, menu.Items.Count);
                Assert.Equal("DragDropNewJob", menu.Items[0].Tag);
                Assert.Equal("DragDropNewJobEdit", menu.Items[1].Tag);
                Assert.Equal("-", menu.Items[2].Text);
            }
        }

        [Fact]
        public void FolderCanOnlyBeMovedAndOtherDropsOfferCopyMoveAndShortcut()
        {
            using (cJTPopupMenu folder = new cJTPopupMenu(Node("U", "UTSTYR"), Node("MD", "MAPPE"), "DragDrop"))
            using (cJTPopupMenu other = new cJTPopupMenu(Node("U", "UTSTYR"), Node("M_A", "UTSTYR"), "DragDrop"))
            {
                // copy, move, shortcut, separator, cancel
                Assert.Equal(5, folder.Items.Count);
                Assert.False(folder.Items[0].Enabled);
                Assert.True(folder.Items[1].Enabled);
                Assert.False(folder.Items[2].Enabled);
                Assert.IsType<ToolStripSeparator>(folder.Items[3]);

                // a template that is not a job template is copied like any other node
                Assert.Equal(5, other.Items.Count);
                Assert.True(other.Items[0].Enabled && other.Items[1].Enabled && other.Items[2].Enabled);
            }
        }
    }
    /// <summary>
    /// QuadaNix's price dialog of a person in a firm, against the database stand-in.
    /// </summary>
    public class QuadaNixPersonPriceTests
    {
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
            FDVUserMessage.cUserMessage.SuppressMessages = true;
            handler = new CommonLibraries.DatabaseManager.DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            Assert.Equal("OK", handler.DatabaseStatus());
        }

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
            string person = DatabaseStandIn.NewKey("P");
            using (cPersonPriceForm form = new cPersonPriceForm(handler, person, "F1", "Ola Nordmann"))
            {
                form.Show();
                var grid = Find<DevExpress.XtraGrid.GridControl>(form);
                var price = Find<DevExpress.XtraEditors.SpinEdit>(form);
                var save = Find<DevExpress.XtraEditors.SimpleButton>(form);
                Assert.Equal("Ola Nordmann", form.Text);
                Assert.Empty(((DataTable)grid.DataSource).Rows);

                price.Value = 450;
                save.PerformClick();
                price.Value = 500;
                save.PerformClick();

                DataTable periods = (DataTable)grid.DataSource;
                Assert.Equal(2, periods.Rows.Count);
                Assert.Equal(500, Convert.ToInt32(periods.Rows[0]["pris"]));
                Assert.Equal(DBNull.Value, periods.Rows[0]["til_dato"]);
                Assert.Equal(450, Convert.ToInt32(periods.Rows[1]["pris"]));
                Assert.Equal(DateTime.Today, (DateTime)periods.Rows[1]["til_dato"]);
                Assert.Equal(DateTime.Today, (DateTime)periods.Rows[1]["fra_dato"]);
            }
        }
    }
}
