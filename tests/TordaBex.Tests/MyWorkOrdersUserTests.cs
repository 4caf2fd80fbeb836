using System;
using System.Data;
using System.Linq;
using Xunit;

using static TordaBex.Tests.ReportAdminClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// A user made in Administrasjon → Brukere with Skrive on Arbeidsordre sets itself as
    /// an order's Ansvarlig in the order's window and finds the order in Mine arbeidsordre
    /// (ShowMyWorkOrders): the save makes the order's row of the job plan (t100jobbplan, through
    /// jobbplandatoer and the plan's views) and the list reads it, by the work-order roles' grants.
    /// </summary>
    public class MyWorkOrdersUserTests
    {
        [Fact]
        public void AWritingUserOfArbeidsordreSetAsAnOrdersAnsvarligFindsItInMyWorkOrders()
        {
            string user = DatabaseStandIn.NewKey("M").ToUpper().Substring(0, 10), code = DatabaseStandIn.NewKey("K").Substring(0, 10);
            string name = DatabaseStandIn.NewKey("PUMPE ").ToUpper(), order = DatabaseStandIn.NewKey("AO ").ToUpper(), person = DatabaseStandIn.NewKey("Person ");
            try
            {
                int objid = RoleGrantsTests.NewArea(user, "Skriv", code, name, order);
                // (The user's person, whose name is the user's in the orders, as the log-on reads it.)
                Root("insert into t146person (firma_k, person_k, person_t, brukerid, objectid) values ('INTERN', '" + user + "', '" + person + "', '" + user + "', " + DatabaseStandIn.NewNumber() + ");");
                RoleGrantsTests.NewUser(user, null, "jobordre", "Skriv");
                RoleGrantsTests.AsUser(user, (start, main) =>
                {
                    User.Module(main, "Jobbplan");
                    User.Node(main, "Arbeidsordre");
                    User.Row(User.List(main), order);
                    User.Click(main, "Get");
                    var window = User.Window();
                    WindowParts.All<DevExpress.XtraEditors.LookUpEdit>(window).Single(c => c.Name == "ansvarlig").EditValue = person;
                    User.Click(window, "Save");
                    window.Close();
                    start.CloseDialogs();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                });
                RoleGrantsTests.AsUser(user, (start, main) =>
                {
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                    Assert.Contains(Text("select objectid from t24jobb_historikk where objid = " + objid), ((DataTable)User.List(main).DataSource).Rows.Cast<DataRow>().Select(r => r["objectid"].ToString()));
                }, "ShowMyWorkOrders");
            }
            finally
            {
                Root("delete from t100jobbplan where objid in (select objid from utstyr where k1 = '" + code + "'); delete from t146person where person_k = '" + user + "';");
                RoleGrantsTests.Remove(user, code);
            }
        }
    }
}
