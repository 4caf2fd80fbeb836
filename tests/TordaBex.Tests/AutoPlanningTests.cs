/*
 * Inserts a job specification, and sometimes equipment, condition links and a condition value.
 * Each test then runs AutoPlanning.PlanWorkOrderFromSpecification or one of
 * JobPlanGenerationController's generators under the opened licence and reads the results back
 * through the active DatabaseHandler. Rows are written through a cDBConn or
 * WorkOrderClicksTests.Conn and read with handler.GetInteger. Apart from the first test, each test
 * deletes what it and the generation made in a finally block through ReportAdminClicksTests.Root.
 * Child rows are removed before their specification and equipment.
 */
using System;
using CommonLibraries.DatabaseManager;
using JobPlanGeneration.Model;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// JobPlanGeneration's auto-planning: the work order it makes from a job specification, with
    /// the specification's conditions, on rows the test makes in the database stand-in.
    /// </summary>
    public class AutoPlanningTests
    {
        /// <summary>
        /// A new specification is linked to a condition that already has value number 1. Planning
        /// must add value number 2, tied to the new work order, and must leave value 1 untouched.
        /// </summary>
        [Fact]
        public void WorkOrderGivesItsConditionTheNextReadingNumber()
        {
            using (BehindLicence.Open("FENRIVIO"))
            {
                DatabaseHandler handler = ActiveDatabase.DatabaseHandler;
                var conn = new JTDBConn.cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
                int spec = DatabaseStandIn.NewNumber();
                int condition = DatabaseStandIn.NewNumber();
                DatabaseStandIn.Insert(conn, "t29jobb_spesifikasjon", "objectid", "int", spec, "ovskrift", "varchar2", "Kontroll", "frist_ferdig", "int", 14);
                DatabaseStandIn.Insert(conn, "t246js_tilstander", "js_objectid", "int", spec, "tilst_objectid", "int", condition);
                // The condition already has a recorded value, number 1.
                DatabaseStandIn.Insert(conn, "t161tilstander_verdi", "tilst_objectid", "int", condition, "verdinr", "int", 1, "verdi", "double", 5.0);
                // The rows are inserted on this connection, which is closed before the planning
                // runs through the handler.
                conn.Dispose();

                // The result is "OK" or other text. Passing ret as the assertion message shows
                // that text when planning fails.
                string ret = AutoPlanning.PlanWorkOrderFromSpecification(handler, spec.ToString(), new DateTime(2026, 6, 10));
                Assert.True(ret == "OK", ret);

                // The specification number is new, so only the order planned here can match it.
                int order = handler.GetInteger("select objectid from t24jobb_historikk where js_objectid = " + spec);
                // Value number 2 is the next after the existing 1, and its job_objectid must be
                // the planned order.
                Assert.Equal(order, handler.GetInteger("select job_objectid from t161tilstander_verdi where tilst_objectid = " + condition + " and verdinr = 2"));
                // The earlier value keeps a null job_objectid, and there is exactly one row
                // numbered 1.
                Assert.Equal(1, handler.GetInteger("select count(*) from t161tilstander_verdi where tilst_objectid = " + condition + " and verdinr = 1 and job_objectid is null"));
            }
        }

        /// <summary>
        /// A work order of three working days planned on a Friday: its row in the job plan spans
        /// the weekend too, five days, and keeps the three working days.
        /// </summary>
        [Fact]
        public void PlannedWorkOrderSpansTheWeekendInTheJobPlan()
        {
            // The specification number and the equipment are made before the licence is opened.
            // They are removed in the finally block even if opening fails later.
            int spec = DatabaseStandIn.NewNumber();
            int equipment = WorkOrderClicksTests.NewEquipment(DatabaseStandIn.NewKey("Pumpe "));
            try
            {
                using (BehindLicence.Open("FENRIVIO"))
                {
                    DatabaseHandler handler = ActiveDatabase.DatabaseHandler;
                    DatabaseStandIn.Insert(WorkOrderClicksTests.Conn, "t29jobb_spesifikasjon", "objectid", "int", spec, "objid", "int", equipment, "ovskrift", "varchar2", "Service", "varighet", "int", 3);

                    // 12 June 2026 is a Friday, so three working days fall on Friday, Monday and
                    // Tuesday.
                    string ret = AutoPlanning.PlanWorkOrderFromSpecification(handler, spec.ToString(), new DateTime(2026, 6, 12));
                    Assert.True(ret == "OK", ret);

                    int order = handler.GetInteger("select objectid from t24jobb_historikk where js_objectid = " + spec);
                    // Varighet is the calendar span, Friday to Tuesday: 5 days.
                    Assert.Equal(5, handler.GetInteger("select varighet from t100jobbplan where objectid = " + order));
                    // Arb_dager keeps the specification's 3 working days.
                    Assert.Equal(3, handler.GetInteger("select arb_dager from t100jobbplan where objectid = " + order));
                }
            }
            finally
            {
                // Job plan rows and the work order go first, then the specification, then the
                // equipment.
                ReportAdminClicksTests.Root("delete from t100jobbplan where objid = " + equipment + "; delete from t24jobb_historikk where js_objectid = " + spec + "; delete from t29jobb_spesifikasjon where objectid = " + spec + "; delete from utstyr where objid = " + equipment + ";");
            }
        }

        /// <summary>
        /// A weekly specification of one working day, due on a Saturday: its first row in the
        /// generated job plan spans the weekend too, three days.
        /// </summary>
        [Fact]
        public void CalendarSpecificationSpansTheWeekendInTheJobPlan()
        {
            int spec = DatabaseStandIn.NewNumber();
            int equipment = WorkOrderClicksTests.NewEquipment(DatabaseStandIn.NewKey("Pumpe "));
            // The days to the next Saturday, 0 when today is Saturday, plus 7. This always lands
            // one to two weeks ahead. For example, on a Wednesday (3): (6 − 3 + 7) % 7 = 3, plus 7
            // gives 10 days.
            DateTime saturday = DateTime.Today.AddDays(7 + ((int)DayOfWeek.Saturday - (int)DateTime.Today.DayOfWeek + 7) % 7);
            try
            {
                using (BehindLicence.Open("FENRIVIO"))
                {
                    DatabaseHandler handler = ActiveDatabase.DatabaseHandler;
                    // The due date forfdato is the Saturday computed above.
                    DatabaseStandIn.Insert(WorkOrderClicksTests.Conn, "t29jobb_spesifikasjon", "objectid", "int", spec, "objid", "int", equipment, "ovskrift", "varchar2", "Service",
                        "styringstype", "varchar2", "1", "tidant_forf", "int", 1, "hvatid_forf", "varchar2", "UKE", "forfdato", "date", saturday);

                    Assert.Equal("OK", JobPlanGeneration.Controller.JobPlanGenerationController.GenerateJobPlanJS(handler, spec.ToString()));
                    // Min picks the shortest span among all rows generated for this specification.
                    Assert.Equal(3, handler.GetInteger("select min(varighet) from t100jobbplan where js_objectid = " + spec));
                }
            }
            finally
            {
                ReportAdminClicksTests.Root("delete from t100jobbplan where js_objectid = " + spec + "; delete from t29jobb_spesifikasjon where objectid = " + spec + "; delete from utstyr where objid = " + equipment + ";");
            }
        }

        /// <summary>
        /// The job plan of the objects without an area (NOTPLANT) generated twice: the second run
        /// replaces the specification's rows instead of adding a second set.
        /// </summary>
        [Fact]
        public void RegeneratedPlanOfObjectsWithoutAnAreaIsNotDoubled()
        {
            int spec = DatabaseStandIn.NewNumber();
            int equipment = DatabaseStandIn.NewNumber();
            // K1, k2 and k3 are ".". The cleanup below keeps only the plan rows of 'U' objects
            // whose k1 is not ".", so this equipment counts as one without an area.
            DatabaseStandIn.Insert(WorkOrderClicksTests.Conn, "utstyr", "objid", "int", equipment, "nivaa", "int", 1, "kategori", "varchar2", "U", "utstyr_k", "varchar2", DatabaseStandIn.NewKey("E"),
                "navn", "varchar2", DatabaseStandIn.NewKey("Pumpe "), "k1", "varchar2", ".", "k2", "varchar2", ".", "k3", "varchar2", ".", "timestamp", "int", 1);
            try
            {
                using (BehindLicence.Open("FENRIVIO"))
                {
                    DatabaseHandler handler = ActiveDatabase.DatabaseHandler;
                    DatabaseStandIn.Insert(WorkOrderClicksTests.Conn, "t29jobb_spesifikasjon", "objectid", "int", spec, "objid", "int", equipment, "ovskrift", "varchar2", "Service",
                        "styringstype", "varchar2", "1", "tidant_forf", "int", 1, "hvatid_forf", "varchar2", "UKE", "forfdato", "date", DateTime.Today.AddDays(7));
                    string ret;
                    // GenerateJobPlan is given null as its first argument and reports through the
                    // out parameter.
                    JobPlanGeneration.Controller.JobPlanGenerationController.GenerateJobPlan(null, handler, "NOTPLANT", out ret);
                    Assert.True(ret == "OK", ret);
                    // The count after the first run is the baseline. It must be above zero, so
                    // that an equal count after the second run shows the rows were replaced rather
                    // than both runs making nothing.
                    int rows = handler.GetInteger("select count(*) from t100jobbplan where js_objectid = " + spec);
                    Assert.True(rows > 0);

                    JobPlanGeneration.Controller.JobPlanGenerationController.GenerateJobPlan(null, handler, "NOTPLANT", out ret);
                    Assert.True(ret == "OK", ret);
                    Assert.Equal(rows, handler.GetInteger("select count(*) from t100jobbplan where js_objectid = " + spec));
                }
            }
            finally
            {
                // The generation also made the rows of the other objects without an area.
                ReportAdminClicksTests.Root("delete from t100jobbplan where not exists (select 1 from utstyr u where u.objid = t100jobbplan.objid and u.k1 <> '.' and u.kategori = 'U'); delete from t29jobb_spesifikasjon where objectid = " + spec + "; delete from utstyr where objid = " + equipment + ";");
            }
        }
    }
}
