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
            cJTWinLayout.SetControlSizes();

            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            Assert.Equal(area.Width, cJTWinLayout.JTWindowWidth);
            Assert.True(cJTWinLayout.DetailWidth >= 450);
            Assert.Equal(Screen.PrimaryScreen.Bounds.Width + "x" + Screen.PrimaryScreen.Bounds.Height, cJTWinLayout.ScreenResolution);
        }
    }
}
