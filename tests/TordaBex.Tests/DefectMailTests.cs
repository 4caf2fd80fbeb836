/*
 * Drives the defect-mail job through the main window, end to end. A person and a defect naming
 * that person as ansvarlig are inserted straight into the tables. The defect template is then
 * typed into E-post's grid, and the person's address into Personell's grid, each saved with the
 * ribbon's Save. Last, Send e-mail is clicked on the defect in the Feil module while a local mail
 * server listens. The order matters: the mail is expected to reach the person's address, so the
 * template and the address must both be saved before the click.
 */
using System.Linq;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// Defects' mail set up by clicking: the defect template in Administrasjon's
    /// E-post, the responsible person's address in Koder → Personell, then the Feil module's Send
    /// e-mail.
    /// </summary>
    public class DefectMailTests
    {
        /// <summary>Koder → Personell (in Administrasjon): its grid of persons.</summary>
        internal static QuadaNix.cJTDetailGridControl Persons(SeldaNex.ISYMain main)
        {
            User.Node(main, "Koder", "Personell");
            // Personell's grid is found by having an epost column rather than by name. First takes
            // the earliest match if several grids have one, and throws if none does.
            return All<QuadaNix.cJTDetailGridControl>(User.Explorer(main)).First(g => g.MainView is DevExpress.XtraGrid.Views.Base.ColumnView && ((DevExpress.XtraGrid.Views.Base.ColumnView)g.MainView).Columns["epost"] != null);
        }

        [Fact]
        public void AUserSetsUpTheDefectMailAndSendsIt()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                var conn = JTDBConn.cActiveConn.ActiveConn;
                string defect = DatabaseStandIn.NewKey("LEKK "), person = DatabaseStandIn.NewKey("Person "), subject = DatabaseStandIn.NewKey("Feil ");
                // person_k is a fresh key cut to 10 characters, while person_t carries the
                // readable name. The defect below refers to the person by that name, not by the
                // key.
                DatabaseStandIn.Insert(conn, "t146person", "firma_k", "varchar2", "INTERN", "person_k", "varchar2", DatabaseStandIn.NewKey("P").Substring(0, 10), "person_t", "varchar2", person, "objectid", "int", DatabaseStandIn.NewNumber());
                DatabaseStandIn.Insert(conn, "t119feil", "objectid", "int", DatabaseStandIn.NewNumber(), "objid", "int", RegisterReachTests.NewEquipment(DatabaseStandIn.NewKey("Tavle")), "navn", "varchar2", defect,
                    "type", "varchar2", "F", "status", "varchar2", "R", "ansvarlig", "varchar2", person, "dato", "date", System.DateTime.Today, "timestamp", "int", 1);
                int deleted = 0;
                // Deleting every DE template with status R leaves the row typed below as the only
                // one of that category and status.
                conn.NewDeleteCommand("delete from emailnotifications where category = 'DE' and status = 'R'");
                Assert.Equal("OK", conn.ExecuteDeleteSQL(ref deleted));

                User.Module(main, "Administrasjon");
                User.Node(main, "Konfigurasjon", "E-post");
                var templates = All<QuadaNix.cJTDetailGridControl>(User.Explorer(main)).Single(g => g.Name == "gridDEemails");
                User.Tool(templates, "NewRel");
                var view = (DevExpress.XtraGrid.Views.Base.ColumnView)templates.MainView;
                Assert.Contains("subject_no", view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Where(c => c.Visible).Select(c => c.FieldName));
                // The row that NewRel adds is taken to be the last one, at RowCount - 1.
                ReportAdminClicksTests.TypeInRow(templates, view.RowCount - 1, "status", "R", "to_person", "ANSVARLIG", "subject_no", subject, "body_no", "Se feilen");
                User.Click(main, "Save");
                Assert.Empty(start.Prompts);

                var persons = Persons(main);
                var rows = (DevExpress.XtraGrid.Views.Base.ColumnView)persons.MainView;
                // Single throws unless exactly one row shows this test's person name, which is a
                // fresh key.
                ReportAdminClicksTests.TypeInRow(persons, Enumerable.Range(0, rows.RowCount).Single(r => rows.GetDataRow(r)["person_t"].ToString() == person), "epost", "feil@dravoria.test");
                User.Click(main, "Save");
                Assert.Empty(start.Prompts);

                User.Module(main, "Feil");
                User.Node(main, "Feil");
                User.Row(User.List(main), defect);
                // The server listens on the SMTP host and port that the program sends by. The
                // click and the mail check must therefore run inside this using.
                using (var server = new MailServer(JTLib.cStartData.SMTPHost, JTLib.cStartData.SMTPPort))
                {
                    User.Click(main, "SendDefectEMail");
                    // The person goes again: the other lists of INTERN's persons hold the owner only.
                    conn.NewDeleteCommand("delete from t146person where person_t = '" + person + "'");
                    Assert.Equal("OK", conn.ExecuteDeleteSQL(ref deleted));
                    // SingleOrDefault gives null when no mail carries the subject, and throws when
                    // two do.
                    string mail = server.Mails.SingleOrDefault(m => m.Contains(subject));
                    Assert.True(mail != null, "no mail; prompts: " + string.Join(" | ", start.Prompts));
                    Assert.Contains("feil@dravoria.test", mail);
                }
            }
        }
    }
}
