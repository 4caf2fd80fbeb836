using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

using static TordaBex.Tests.WorkOrderClicksTests;

namespace TordaBex.Tests
{
    /// <summary>Issue 41's time sheet: "Vis timeliste" in the main window's ribbon.</summary>
    public class TimeSheetTests
    {
        [Fact]
        public void TheTimeSheetShowsItsCaptionsAndMyHours()
        {
            // Three hours today on my resource (the log-on's person, t146person.objectid 1).
            int objectid = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(Conn, "t219person_timer", "resid", "int", DatabaseStandIn.NewNumber(), "resourceid", "int", 1, "person_k", "varchar2", "DRAVORIA", "objectid", "int", objectid,
                "cost_type", "varchar2", "J", "startdate", "date", DateTime.Today.AddHours(8), "enddate", "date", DateTime.Today.AddHours(11), "timer", "int", 3);
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                User.Click(main, "VisTimeliste");
                var sheet = Application.OpenForms.OfType<SeldaNex.cTimeListeForm>().Single(f => !f.IsDisposed);
                var captions = WindowParts.All<SeldaNex.cJTLabel>(sheet).Select(l => new { l.Text, l.Visible, l.Size, Needed = TextRenderer.MeasureText(l.Text, l.Font) }).ToList();
                var hours = (DataTable)WindowParts.All<DevExpress.XtraGrid.GridControl>(sheet).Single().DataSource;
                sheet.Close();
                Assert.Equal(new[] { "Fra uke", "Til uke" }, captions.Select(l => l.Text));
                Assert.All(captions, l => Assert.True(l.Visible && l.Size.Width >= l.Needed.Width && l.Size.Height >= l.Needed.Height, l.Text + ": " + l.Size));
                DataRow mine = hours.Rows.Cast<DataRow>().Single(r => r["objectid"].ToString() == objectid.ToString());
                Assert.Equal(3.0, Convert.ToDouble(mine[DateTime.Today.ToString("ddMMyyyy")]));
                Assert.Empty(start.Prompts);
            }
        }
    }
}
