/*
 * Creates work orders from job specification rows inserted through a DatabaseHandler, then checks
 * how cJob and cJobSpes store, read back, close, delete, number and move them. Each test logs on
 * with Logon and inserts a specification with NewJobSpes under a fresh equipment number. It then
 * wraps the specification's id in a cNodeType through Node before handing it to cJob. The
 * constructor silences the user messages of both message classes before any of this runs. Results
 * are checked through new cJob or cJobSpes objects or static queries, not through the objects that
 * wrote them.
 */
using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// FDVSQL's work orders (cJob) and job specifications (cJobSpes) on the database stand-in,
    /// written in FDVSQL from their callers.
    /// </summary>
    public class FDVSQLJobTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the database start-up check and the
        /// message suppression run before every test.
        /// </summary>
        public FDVSQLJobTests()
        {
            DatabaseStandIn.EnsureStarted();
            FDVUserMessage.cUserMessage.SuppressMessages = true;
            // The job is WELDEBEX's class (FDVSQL.cJob derives from it), which tells through the JT parts' messages.
            JTUserMessage.cUserMessage.SuppressMessages = true;
        }

        /// <summary>
        /// Opens a new handler on the test database's settings. Asserting DatabaseStatus makes a
        /// failed log-on stop the test here instead of in a later query.
        /// </summary>
        private static DatabaseHandler Logon()
        {
            var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            Assert.Equal("OK", handler.DatabaseStatus());
            return handler;
        }

        /// <summary>
        /// Inserts one t29jobb_spesifikasjon row for the given equipment and code and returns its
        /// new objectid. The due date is taken as object so that a caller can pass DBNull.Value for
        /// a specification without one. Every row gets category JS, a heading of "Smøring " plus
        /// the code, and an interval of 3 with unit M.
        /// </summary>
        private static int NewJobSpes(DatabaseHandler handler, int equipment, string code, object due)
        {
            int id = DatabaseStandIn.NewNumber();
            int rows = 0;
            handler.NewInsertCommand("insert into t29jobb_spesifikasjon (objectid, objid, kategori, jobbspes_k, ovskrift, forfdato, tidant_forf, hvatid_forf) values (?, ?, ?, ?, ?, ?, ?, ?)");
            // The parameter values are added in the same order as the columns and placeholders of
            // the insert above.
            handler.NewParameterValue("Insert", "objectid", "int", 0, id);
            handler.NewParameterValue("Insert", "objid", "int", 0, equipment);
            handler.NewParameterValue("Insert", "kategori", "varchar2", 20, "JS");
            handler.NewParameterValue("Insert", "jobbspes_k", "varchar2", 30, code);
            handler.NewParameterValue("Insert", "ovskrift", "varchar2", 255, "Smøring " + code);
            handler.NewParameterValue("Insert", "forfdato", "date", 0, due);
            handler.NewParameterValue("Insert", "tidant_forf", "int", 0, 3);
            handler.NewParameterValue("Insert", "hvatid_forf", "varchar2", 30, "M");
            // rows is passed by ref and not read afterwards; only the OK status is checked.
            Assert.Equal("OK", handler.ExecuteInsertSQL(ref rows));
            return id;
        }

        /// <summary>
        /// Turns a job specification id into the node code string that cJob's constructor and
        /// CreateJob take as their source.
        /// </summary>
        private static cNodeType Node(DatabaseHandler handler, int code)
        {
            return new cNodeType(handler) { NodeCode = code.ToString() };
        }

        [Fact]
        public void JobMadeFromJobSpecificationIsSavedAndReadBack()
        {
            DatabaseHandler handler = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            int js = NewJobSpes(handler, equipment, DatabaseStandIn.NewKey("JS"), new DateTime(2026, 3, 1));

            DataSet ds;
            // With true, the constructor stores the job itself: it is read back below without any
            // Save call.
            var job = new cJob(handler, Node(handler, js), null, out ds, true, "A");

            Assert.True(job.ObjectFound);
            var read = new cJob(handler, job.ObjectID);
            Assert.True(read.ObjectFound);
            // The first t24jobb_historikk row of the read-back DataSet holds the job. Its objid
            // and js_objectid must match the equipment and specification it was made from.
            DataRow row = read.DSObject.Tables["t24jobb_historikk"].Rows[0];
            Assert.Equal(equipment, Convert.ToInt32(row["objid"]));
            Assert.Equal(js, Convert.ToInt32(row["js_objectid"]));
            Assert.Equal("P", row["systemstatus"]);
            Assert.Equal("A", read.JobStatus);
            Assert.True(read.IsPlanned());
            Assert.False(read.IsExecuted());
            // The job date equals the forfdato that NewJobSpes gave the specification.
            Assert.Equal(new DateTime(2026, 3, 1), read.JobDate());
        }

        [Fact]
        public void ExecutedJobIsClosedAndKeptUnlessForced()
        {
            DatabaseHandler handler = Logon();
            int js = NewJobSpes(handler, DatabaseStandIn.NewNumber(), DatabaseStandIn.NewKey("JS"), DBNull.Value);
            DataSet ds;
            var job = new cJob(handler, Node(handler, js), null, out ds, true, "A");
            // A job that has just been created is not closed; IsJobClosed looks the job up by its
            // id.
            Assert.False(cJob.IsJobClosed(handler, job.ObjectID));

            // ExecuteJob changes the job, and the closed state is checked only after Save has
            // stored that change.
            job.ExecuteJob();
            Assert.Equal("OK", job.Save());
            Assert.True(cJob.IsJobClosed(handler, job.ObjectID));

            var read = new cJob(handler, job.ObjectID);
            Assert.True(read.IsExecuted());
            // An executed job refuses deletion: DeleteAllowed(false) is false, and DeleteData
            // returns "Null" instead of "OK".
            Assert.False(read.DeleteAllowed(false));
            Assert.Equal("Null", read.DeleteData());

            // With ForceDelete set, DeleteData followed by Save removes the job, so a fresh lookup
            // by ObjectID no longer finds it.
            read.ForceDelete = true;
            Assert.Equal("OK", read.DeleteData());
            Assert.Equal("OK", read.Save());
            Assert.False(new cJob(handler, job.ObjectID).ObjectFound);
        }

        /// <summary>
        /// The empty string is among the cases, so a job without a status counts as not executed.
        /// </summary>
        [Theory]
        [InlineData("U", true)]
        [InlineData("D", true)]
        [InlineData("I", true)]
        [InlineData("H", true)]
        [InlineData("T", true)]
        [InlineData("A", false)]
        [InlineData("P", false)]
        [InlineData("E", false)]
        [InlineData("", false)]
        public void ExecutedStatusesAreThoseShownWithTheStartDate(string status, bool executed)
        {
            Assert.Equal(executed, cJob.IsExecutedStatus(status));
        }

        [Fact]
        public void JobOrderCountsPerEquipmentAndCode()
        {
            DatabaseHandler handler = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            string code = DatabaseStandIn.NewKey("JS");
            // Before any job exists for this equipment and code, the next order number is 1.
            Assert.Equal(1, cJob.GetNextJobOrder(handler, equipment.ToString(), null, code));

            int js = NewJobSpes(handler, equipment, code, DBNull.Value);
            DataSet ds;
            // Created without storing (false), so that jobbordre can be set in the DataSet before
            // the single Save.
            var job = new cJob(handler, Node(handler, js), null, out ds, false, "E");
            // Setting order 4 directly gives a known largest value, so the next number is 4 + 1 =
            // 5.
            job.DSObject.Tables["t24jobb_historikk"].Rows[0]["jobbordre"] = 4;
            Assert.Equal("OK", job.Save());

            Assert.Equal(5, cJob.GetNextJobOrder(handler, equipment.ToString(), null, code));
            // A different code, even one that starts with this one, starts again at 1. Orders are
            // therefore counted per equipment and exact code.
            Assert.Equal(1, cJob.GetNextJobOrder(handler, equipment.ToString(), null, code + "X"));
        }

        [Fact]
        public void ArticleIsRelatedToTheJobSpecificationsEquipmentOnce()
        {
            DatabaseHandler handler = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            int js = NewJobSpes(handler, equipment, DatabaseStandIn.NewKey("JS"), DBNull.Value);
            string article = DatabaseStandIn.NewKey("R");

            // The specification's id is passed with type JS, and the relation goes to that
            // specification's equipment. A second identical call still returns OK.
            Assert.Equal("OK", cJob.AddArticleRelationToEquip(handler, article, js.ToString(), "JS"));
            Assert.Equal("OK", cJob.AddArticleRelationToEquip(handler, article, js.ToString(), "JS"));
            // Exactly one t15erstatnings_del row exists afterwards, so a repeated relation is not
            // stored twice.
            Assert.Equal(1, handler.GetInteger("select count(*) from t15erstatnings_del where objid = " + equipment + " and resdel_k = '" + article + "'"));
        }

        [Fact]
        public void DueAndLastExecutedDatesOfJobSpecification()
        {
            DatabaseHandler handler = Logon();
            int js = NewJobSpes(handler, DatabaseStandIn.NewNumber(), DatabaseStandIn.NewKey("JS"), new DateTime(2026, 5, 10));
            DateTime date = DateTime.MinValue;
            // Returns true here and fills date through ref with the forfdato that was given to
            // NewJobSpes.
            Assert.True(cJobSpes.GetNextDueDateForJS(handler, js.ToString(), ref date));
            Assert.Equal(new DateTime(2026, 5, 10), date);
            // With no executed job yet, GetLastExecutedDateForJS returns false.
            Assert.False(cJobSpes.GetLastExecutedDateForJS(handler, js.ToString(), ref date));

            DataSet ds;
            var job = new cJob(handler, Node(handler, js), null, out ds, false, "E");
            // The last executed date comes from the job's pabegynt_dato, which is set here before
            // ExecuteJob and Save.
            job.DSObject.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"] = new DateTime(2026, 4, 2);
            job.ExecuteJob();
            Assert.Equal("OK", job.Save());
            Assert.True(cJobSpes.GetLastExecutedDateForJS(handler, js.ToString(), ref date));
            Assert.Equal(new DateTime(2026, 4, 2), date);
        }

        [Fact]
        public void MovingJobSpecificationTakesItsActiveJobsAlong()
        {
            DatabaseHandler handler = Logon();
            int from = DatabaseStandIn.NewNumber();
            // No equipment row is inserted for either number; the move only rewrites objid values.
            int to = from + 1;
            int js = NewJobSpes(handler, from, DatabaseStandIn.NewKey("JS"), DBNull.Value);
            DataSet ds;
            var job = new cJob(handler, Node(handler, js), null, out ds, true, "E");

            // Moving the specification also rewrites objid on its job. Both are read back below
            // with the new equipment number.
            Assert.Equal("OK", cJobSpes.MoveJobSpesFromToEquipment(handler, js.ToString(), to.ToString()));
            Assert.Equal(to, Convert.ToInt32(new cJobSpes(handler, js.ToString()).DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["objid"]));
            Assert.Equal(to, Convert.ToInt32(new cJob(handler, job.ObjectID).DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"]));
        }

        [Fact]
        public void JobFromMissingJobSpecificationIsRefused()
        {
            DatabaseHandler handler = Logon();
            var job = new cJob(handler);
            DataSet ds = null;
            // CreateJob is called on an instance made with only a handler, for a fresh node number
            // that no specification has. It returns the DBEOBJECTNOTFOUND message. The expected
            // text is taken from DatabaseException, so the test does not hard-code that message.
            Assert.Equal(new DatabaseException("DBEOBJECTNOTFOUND").DatabaseMessage, job.CreateJob(Node(handler, DatabaseStandIn.NewNumber()), null, ref ds, false, "New_WorkOrderFromJobSpes"));
            Assert.False(job.ObjectFound);
        }
    }
}
