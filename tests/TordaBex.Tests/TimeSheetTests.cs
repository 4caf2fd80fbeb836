/*
 * Both tests add one row of hours for resource 1 to t219person_timer under a fresh objectid, open
 * the main window behind the licence and click the ribbon's time sheet item. They then read the
 * sheet's captions, the grid's DataTable and its shown columns, find their own row by objectid,
 * and check the hours in the column named after the day as ddMMyyyy. Conn comes from
 * WorkOrderClicksTests through the static using.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WorkOrderClicksTests;

namespace TordaBex.Tests
{
    /// <summary>The time sheet: "Vis timeliste" in the main window's ribbon.</summary>
    public class TimeSheetTests
    {
        [Fact]
        public void TheTimeSheetShowsItsCaptionsAndMyHours()
        {
            // Three hours today on my resource (the log-on's person, t146person.objectid 1).
            int objectid = DatabaseStandIn.NewNumber();
            // The row runs from 08:00 to 11:00 today, and its timer value of 3 matches that span.
            DatabaseStandIn.Insert(Conn, "t219person_timer", "resid", "int", DatabaseStandIn.NewNumber(), "resourceid", "int", 1, "person_k", "varchar2", "DRAVORIA", "objectid", "int", objectid,
                "cost_type", "varchar2", "J", "startdate", "date", DateTime.Today.AddHours(8), "enddate", "date", DateTime.Today.AddHours(11), "timer", "int", 3);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Click(main, "VisTimeliste");
                var sheet = Application.OpenForms.OfType<SeldaNex.cTimeListeForm>().Single(f => !f.IsDisposed);
                // Each caption's text, visibility and size are copied out together with the size
                // TextRenderer says its text needs, so the asserts can run after the sheet is
                // closed.
                var captions = WindowParts.All<SeldaNex.cJTLabel>(sheet).Select(l => new { l.Text, l.Visible, l.Size, Needed = TextRenderer.MeasureText(l.Text, l.Font) }).ToList();
                var hours = (DataTable)WindowParts.All<DevExpress.XtraGrid.GridControl>(sheet).Single().DataSource;
                sheet.Close();
                Assert.Equal(new[] { "Fra uke", "Til uke" }, captions.Select(l => l.Text));
                // A caption passes only when it is visible and at least as wide and as tall as its
                // measured text; on failure the message names the caption and its size.
                Assert.All(captions, l => Assert.True(l.Visible && l.Size.Width >= l.Needed.Width && l.Size.Height >= l.Needed.Height, l.Text + ": " + l.Size));
                DataRow mine = hours.Rows.Cast<DataRow>().Single(r => r["objectid"].ToString() == objectid.ToString());
                // On 5 March 2012, for example, the column would be "05032012"; the cell is
                // converted because its stored type is not fixed here.
                Assert.Equal(3.0, Convert.ToDouble(mine[DateTime.Today.ToString("ddMMyyyy")]));
                // The start must not have recorded any prompt while the sheet was opened and
                // closed.
                Assert.Empty(start.Prompts);
            }
        }

        /// <summary>
        /// Week 10 of 2012 (a year begun on a Sunday) is 5 to 11 March; the sheet shows
        /// those seven days, with the hours of its Sunday.
        /// </summary>
        [Fact]
        public void AWeekOfAYearBegunOnASundayShowsItsOwnDays()
        {
            int objectid = DatabaseStandIn.NewNumber();
            DateTime sunday = new DateTime(2012, 3, 11);
            // The two hours, 08:00 to 10:00, fall on the week's last day, so the check reaches the
            // end of the range.
            DatabaseStandIn.Insert(Conn, "t219person_timer", "resid", "int", DatabaseStandIn.NewNumber(), "resourceid", "int", 1, "person_k", "varchar2", "DRAVORIA", "objectid", "int", objectid,
                "cost_type", "varchar2", "J", "startdate", "date", sunday.AddHours(8), "enddate", "date", sunday.AddHours(10), "timer", "int", 2);
            try
            {
                using (var start = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)start.Form;
                    User.Click(main, "VisTimeliste");
                    var sheet = Application.OpenForms.OfType<SeldaNex.cTimeListeForm>().Single(f => !f.IsDisposed);
                    var list = WindowParts.All<SeldaNex.cJTTimeListe>(sheet).Single();
                    // (in this order the ranges between are empty or one week long)
                    foreach (string box in new[] { "yearto", "yearfrom", "weekto", "weekfrom" })
                        WindowParts.Field<DevExpress.XtraEditors.ComboBoxEdit>(list, box).EditValue = box.StartsWith("year") ? "2012" : "10";
                    var grid = WindowParts.All<DevExpress.XtraGrid.GridControl>(sheet).Single();
                    var hours = (DataTable)grid.DataSource;
                    // These are the field names of the columns the grid's view actually shows,
                    // which are compared with the table's columns.
                    var shown = ((DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView).Columns.Select(c => c.FieldName).ToList();
                    sheet.Close();
                    // Range(5, 7) gives 5 to 11, so "05032012" to "11032012" are expected after
                    // the first two columns.
                    Assert.Equal(Enumerable.Range(5, 7).Select(d => d.ToString("00") + "032012"), hours.Columns.Cast<DataColumn>().Skip(2).Select(c => c.ColumnName));
                    // (the grid shows the week chosen, not the one before it)
                    Assert.Equal(hours.Columns.Cast<DataColumn>().Select(c => c.ColumnName), shown);
                    DataRow mine = hours.Rows.Cast<DataRow>().Single(r => r["objectid"].ToString() == objectid.ToString());
                    Assert.Equal(2.0, Convert.ToDouble(mine["11032012"]));
                }
            }
            finally
            {
                // The inserted row is deleted by its objectid even if an assert failed; the count
                // written to deleted is not checked.
                Conn.NewDeleteCommand("delete from t219person_timer where objectid = ?");
                Conn.NewParameterValue("Delete", "objectid", "int", 0, objectid);
                int deleted = 0;
                Conn.ExecuteDeleteSQL(ref deleted);
            }
        }
    }
}
