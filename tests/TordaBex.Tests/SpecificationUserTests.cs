using System;
using System.Data;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using Xunit;

using static TordaBex.Tests.ReportAdminClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// A user made in Administrasjon → Brukere with Skrive on Jobbspesifikasjon (and Lese
    /// on Arbeidsordre), tied to its person in Koder → Personell (the column Bruker),
    /// sets itself as a job specification's Ansvarlig in its window, generates
    /// the specification's job plan (Jobbplan, Jobbspesifikasjoner, Generer jobbplan) and finds its
    /// rows in Mine arbeidsordre (ShowMyWorkOrders): the generation goes through jobbplandatoer
    /// and the plan's views by the specification roles' grants.
    /// </summary>
    public class SpecificationUserTests
    {
        [Fact]
        public void AWritingUserOfJobbspesifikasjonSetAsItsAnsvarligFindsItsPlanInMyWorkOrders()
        {
            string user = DatabaseStandIn.NewKey("J").ToUpper().Substring(0, 10), code = DatabaseStandIn.NewKey("K").Substring(0, 10);
            string person = DatabaseStandIn.NewKey("Person "), heading = DatabaseStandIn.NewKey("Service ");
            int spec = DatabaseStandIn.NewNumber();
            try
            {
                int objid = RoleGrantsTests.NewArea(user, "Skriv", code, DatabaseStandIn.NewKey("PUMPE ").ToUpper(), DatabaseStandIn.NewKey("AO ").ToUpper());
                RoleGrantsTests.NewUser(user, null, "jobspes", "Skriv", "jobordre", "Les");
                // (The user's person made in Koder → Personell, the user chosen in its column Bruker:
                // its name is the user's in the plan, as the log-on reads it.)
                using (var admin = BehindLicence.Open("FENRIVIO"))
                {
                    var main = (SeldaNex.ISYMain)admin.Form;
                    User.Module(main, "Administrasjon");
                    var persons = DefectMailTests.Persons(main);
                    var view = (ColumnView)persons.MainView;
                    Assert.Contains("brukerid", view.Columns.Cast<GridColumn>().Where(c => c.Visible).Select(c => c.FieldName));
                    User.Tool(persons, "New");
                    TypeInRow(persons, view.FocusedRowHandle, "person_k", user, "person_t", person, "brukerid", user);
                    User.Click(main, "Save");
                    Assert.True(admin.Prompts.Count == 0, string.Join(" | ", admin.Prompts));
                }
                // (A weekly specification on the area's equipment.)
                DatabaseStandIn.Insert(WorkOrderClicksTests.Conn, "t29jobb_spesifikasjon", "objectid", "int", spec, "objid", "int", objid, "jobbspes_k", "varchar2", heading.Substring(heading.Length - 6),
                    "ovskrift", "varchar2", heading, "styringstype", "varchar2", "1", "tidant_forf", "int", 1, "hvatid_forf", "varchar2", "UKE", "forfdato", "date", DateTime.Today.AddDays(4), "varighet", "int", 1);
                RoleGrantsTests.AsUser(user, (start, main) =>
                {
                    User.Module(main, "Jobbplan");
                    User.Node(main, "Jobbspesifikasjoner");
                    User.Row(User.List(main), heading);
                    User.Click(main, "Get");
                    var window = User.Window();
                    User.Type(window, "ansvarlig_person", person);
                    User.Click(window, "Save");
                    window.Close();
                    User.Row(User.List(main), heading);
                    User.Click(main, "GenJobPlanJS");
                    start.CloseDialogs();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                });
                RoleGrantsTests.AsUser(user, (start, main) =>
                {
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                    Assert.Contains(spec.ToString(), ((DataTable)User.List(main).DataSource).Rows.Cast<DataRow>().Select(r => r["js_objectid"].ToString()));
                }, "ShowMyWorkOrders");
            }
            finally
            {
                Root("delete from t100jobbplan where js_objectid = " + spec + "; delete from t29jobb_spesifikasjon where objectid = " + spec + "; delete from t146person where person_k = '" + user + "';");
                RoleGrantsTests.Remove(user, code);
            }
        }
    }
}
