/*
 * Checks job, job specification, equipment, user query, code list, person, defect and outgoing
 * request members against the database that DatabaseStandIn provides, most tests writing their own
 * rows under new numbers and keys. xUnit makes a new instance for each test, so the constructor
 * runs before every test. It replaces the private static start-data DataSet, one object held by
 * both cStartData classes, with a new one holding an empty jtparameters table, and Dispose puts
 * the old objects back. Rows are written through Execute and read back through new domain objects
 * or through Text and GetInteger. Several tests remove their rows, or restore the private
 * jtdbowner field, in finally blocks.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The members of FDVSQL's cJob and cJobSpes written from their callers in ElneRel, FDVStartup,
    /// SeldaNex and QuadaNix (work order events, previous executions, dates, related jobs, master job
    /// specifications, job lists, condition readings), and the equipment's map links and list
    /// that QuadaNix reaches in WELDEBEX's cEquipment, on the database stand-in.
    /// </summary>
    public class FdvsqlMembersTests : IDisposable
    {
        /// <summary>
        /// Private static field read by reflection, so each test can swap in its own start data and
        /// put the old value back afterwards.
        /// </summary>
        private static readonly FieldInfo StartData = typeof(cStartData).GetField("startdata", BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// Captured when the instance is built, before the constructor body overwrites the field,
        /// so Dispose can restore exactly this object.
        /// </summary>
        private readonly object oldStartData = StartData.GetValue(null);
        // The job is WELDEBEX's class (FDVSQL.cJob derives from it), which reads the JT parts' start data.
        private static readonly FieldInfo JTStartData = typeof(JTLib.cStartData).GetField("startdata", BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// Captured the same way as oldStartData, for the JT side of the start data.
        /// </summary>
        private readonly object oldJTStartData = JTStartData.GetValue(null);

        /// <summary>
        /// Start data without parameters: the module PARAM_JOBAPPROV (approval of executed jobs) is off.
        /// </summary>
        public FdvsqlMembersTests()
        {
            // Both SuppressMessages flags below are static and are not reset in Dispose, so they
            // stay set for every later test in the process.
            DatabaseStandIn.EnsureStarted();
            FDVUserMessage.cUserMessage.SuppressMessages = true;
            // The equipment is WELDEBEX's class, which tells through the JT parts' messages.
            JTUserMessage.cUserMessage.SuppressMessages = true;
            // The shared handler is created only once; tests that use
            // ActiveDatabase.DatabaseHandler reuse it, while the others open their own through
            // Logon.
            if (ActiveDatabase.DatabaseHandler == null)
                ActiveDatabase.DatabaseHandler = Logon();
            // The same DataSet object goes into both fields, so a table that a test later adds
            // through StartData (t11bruker in several tests) is seen by the JT parts too. Because
            // the DataSet is new for each test, such a table does not carry over to the next one.
            var ds = new DataSet();
            DataTable parameters = ds.Tables.Add("jtparameters");
            parameters.Columns.Add("parametername");
            parameters.Columns.Add("parametervalue");
            StartData.SetValue(null, ds);
            JTStartData.SetValue(null, ds);
        }

        /// <summary>
        /// Called by xUnit after each test; it puts back whatever start data was there before the
        /// constructor ran.
        /// </summary>
        public void Dispose()
        {
            StartData.SetValue(null, oldStartData);
            JTStartData.SetValue(null, oldJTStartData);
        }

        /// <summary>
        /// Opens a new connection on every call. It asserts the status at once, so a failed log-on
        /// fails the test here and not at some later query.
        /// </summary>
        private static DatabaseHandler Logon()
        {
            var handler = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            Assert.Equal("OK", handler.DatabaseStatus());
            return handler;
        }

        /// <summary>
        /// Runs one parameterised statement through the handler's insert command, whatever the
        /// statement is: updates and deletes go through it too. Each value is bound as p0, p1 and
        /// so on in order. An int is bound as "int", a DateTime as "date" and a double as "double".
        /// Anything else, null included, is bound as "varchar2" of size 255; the other types get
        /// size 0. For example, (5, "x", null) binds p0 int, p1 varchar2 and p2 varchar2 holding
        /// DBNull. The row count is discarded.
        /// </summary>
        private static void Execute(DatabaseHandler handler, string sql, params object[] values)
        {
            int rows = 0;
            handler.NewInsertCommand(sql);
            for (int i = 0; i < values.Length; i++)
            {
                // A null becomes DBNull.Value, which matches none of the type tests and so is
                // bound as varchar2.
                object v = values[i] ?? DBNull.Value;
                string type = v is int ? "int" : v is DateTime ? "date" : v is double ? "double" : "varchar2";
                handler.NewParameterValue("Insert", "p" + i, type, type == "varchar2" ? 255 : 0, v);
            }
            Assert.Equal("OK", handler.ExecuteInsertSQL(ref rows));
        }

        /// <summary>
        /// Inserts a job specification row with kategori "JS", a new jobbspes_k key, the given
        /// heading and a fixed due date, and returns its new objectid. The equipment number is
        /// stored in objid; callers pass 0 or a new number that has no utstyr row.
        /// </summary>
        private static int NewJobSpes(DatabaseHandler handler, int equipment, string heading)
        {
            int id = DatabaseStandIn.NewNumber();
            Execute(handler, "insert into t29jobb_spesifikasjon (objectid, objid, kategori, jobbspes_k, ovskrift, forfdato) values (?, ?, ?, ?, ?, ?)",
                id, equipment, "JS", DatabaseStandIn.NewKey("JS"), heading, new DateTime(2026, 5, 4));
            return id;
        }

        /// <summary>
        /// Builds a job from a specification: the node's code carries the specification id. The out
        /// DataSet is not used, and the given status becomes the job's status (the tests pass "A").
        /// </summary>
        private static cJob NewJob(DatabaseHandler handler, int js, string status)
        {
            DataSet ds;
            var node = new cNodeType(handler) { NodeCode = js.ToString() };
            return new cJob(handler, node, null, out ds, true, status);
        }

        /// <summary>
        /// The node that DecodeJobEvent and DeleteJob take for an existing job, with its code set
        /// to the job's ObjectID and category "J".
        /// </summary>
        private static cNodeType JobNode(DatabaseHandler handler, string code)
        {
            return new cNodeType(handler) { NodeCode = code, ObjectCategory = "J" };
        }

        [Fact]
        public void ExecuteEventExecutesTheJobOnceAndLogsItWithoutApproval()
        {
            DatabaseHandler handler = Logon();
            cJob job = NewJob(handler, NewJobSpes(handler, DatabaseStandIn.NewNumber(), "Service"), "A");
            cNodeType node = JobNode(handler, job.ObjectID);

            // The node is passed by ref, so after the event its ObjectCatType2 holds the job's new
            // status, as asserted below.
            Assert.Equal("NodeUpdated", cJob.DecodeJobEvent(handler, ref node, "Execute", true, false, "OLA"));
            // Read again through a new cJob, so the assertions check what was stored and not the
            // in-memory object that the event changed.
            var read = new cJob(handler, job.ObjectID);
            DataRow row = read.DSObject.Tables["t24jobb_historikk"].Rows[0];
            Assert.Equal("U", read.JobStatus);
            Assert.Equal("L", row["systemstatus"]);
            Assert.Equal("OLA", row["utfor_id"]);
            Assert.Equal("U", node.ObjectCatType2);

            // With the job already at status U and no user given, the same event is answered
            // "Cancel", so callers must handle that result as well as "NodeUpdated".
            Assert.Equal("Cancel", cJob.DecodeJobEvent(handler, ref node, "Execute", true, false, null));
        }

        [Fact]
        public void NotExecutedAndPartlyAndEditEvents()
        {
            DatabaseHandler handler = Logon();
            int js = NewJobSpes(handler, DatabaseStandIn.NewNumber(), "Kontroll");
            cNodeType node = JobNode(handler, NewJob(handler, js, "A").ObjectID);
            // Each event is run on a new job made from the same specification, so every one starts
            // from status "A".
            Assert.Equal("NodeUpdated", cJob.DecodeJobEvent(handler, ref node, "NotExecuted", true, false));
            Assert.Equal("I", new cJob(handler, node.NodeCode).JobStatus);

            node = JobNode(handler, NewJob(handler, js, "A").ObjectID);
            // Unlike the other events, this one answers "Get", and the job is left at status "D".
            Assert.Equal("Get", cJob.DecodeJobEvent(handler, ref node, "ExecutePartlyAndEdit", true, false));
            Assert.Equal("D", new cJob(handler, node.NodeCode).JobStatus);

            // The node here is the one from the partly-executed job.
            Assert.Equal("Unknown", cJob.DecodeJobEvent(handler, ref node, "Unknown", true, false));
        }

        [Fact]
        public void PlanOfAJobSpecificationMakesAJobAndReportsRelatedSpecifications()
        {
            DatabaseHandler handler = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            int js = NewJobSpes(handler, equipment, "Smøring");
            // For Plan the node carries the specification id as its code, with ObjectCatType2 "B".
            // Its NodeDate becomes the date of the new job.
            var node = new cNodeType(handler) { NodeCode = js.ToString(), ObjectCategory = "J", ObjectCatType2 = "B", NodeDate = new DateTime(2026, 6, 1) };

            Assert.Equal("NodeUpdated", cJob.DecodeJobEvent(handler, ref node, "Plan", true, false));
            // Plan replaces the node's code with the id of the job it created, which the next
            // lines read back.
            Assert.NotEqual(js.ToString(), node.NodeCode);
            var job = new cJob(handler, node.NodeCode);
            Assert.Equal(js, Convert.ToInt32(job.DSObject.Tables["t24jobb_historikk"].Rows[0]["js_objectid"]));
            Assert.Equal(equipment, Convert.ToInt32(job.DSObject.Tables["t24jobb_historikk"].Rows[0]["objid"]));
            Assert.Equal("A", job.JobStatus);
            Assert.Equal(new DateTime(2026, 6, 1), job.JobDate());

            // Relates the specification to a second one on the same equipment through
            // t73rel_jobbspes, before planning again.
            Execute(handler, "insert into t73rel_jobbspes (objectid_a, objectid_b) values (?, ?)", js, NewJobSpes(handler, equipment, "Filter"));
            node = new cNodeType(handler) { NodeCode = js.ToString(), ObjectCategory = "J", ObjectCatType2 = "B" };
            // With a related specification and the last argument false, Plan still succeeds but
            // reports that the related job was not added. With true, as on the next line, it
            // returns plain "NodeUpdated".
            Assert.Equal("NodeUpdated_JobRelNotAdded", cJob.DecodeJobEvent(handler, ref node, "Plan", true, false));
            Assert.Equal("NodeUpdated", cJob.DecodeJobEvent(handler, ref node, "Plan", true, true));
        }

        [Fact]
        public void RelatedJobsAreReturnedAsNodesAndReportedAfterAnEvent()
        {
            DatabaseHandler handler = Logon();
            int js = NewJobSpes(handler, DatabaseStandIn.NewNumber(), "Pakke");
            cJob job = NewJob(handler, js, "A");
            cJob related = NewJob(handler, js, "A");
            // Both jobs exist but no t231jobb_rel row links them yet.
            Assert.False(job.RelJobsExists());

            // ObjectID is a string, so it is converted for the int parameters.
            Execute(handler, "insert into t231jobb_rel (a_objectid, b_objectid) values (?, ?)", Convert.ToInt32(job.ObjectID), Convert.ToInt32(related.ObjectID));
            // The relation is read from the job's side as a_objectid. The one related job comes
            // back as a WELDEBEX node whose code is its id and whose category is "J".
            ArrayList nodes = job.RelJobs();
            Assert.Single(nodes);
            Assert.Equal(related.ObjectID, ((WELDEBEX.cNodeType)nodes[0]).NodeCode);
            Assert.Equal("J", ((WELDEBEX.cNodeType)nodes[0]).ObjectCategory);

            cNodeType node = JobNode(handler, job.ObjectID);
            // Once the job has related jobs, the Execute event reports it with
            // "NodeUpdated_JobRelExists" instead of "NodeUpdated".
            Assert.Equal("NodeUpdated_JobRelExists", cJob.DecodeJobEvent(handler, ref node, "Execute", true, false));
        }

        [Fact]
        public void PreviousExecutionOfTheSpecificationIsTheLatestOtherExecutedJob()
        {
            DatabaseHandler handler = Logon();
            int js = NewJobSpes(handler, DatabaseStandIn.NewNumber(), "Runde");
            cJob first = NewJob(handler, js, "A");
            cJob open = NewJob(handler, js, "A");
            // With "JS" the key is a specification id. Neither job is executed yet, so there is no
            // previous job order and no previous text.
            Assert.Equal("", cJob.GetPreviousJobOrder(handler, js.ToString(), "JS"));
            Assert.Equal("", open.GetPreviousExecutionText());

            // The row is taken before ExecuteJob. The values set after it are what the
            // previous-execution getters read back, once Save has stored them.
            DataRow row = first.DSObject.Tables["t24jobb_historikk"].Rows[0];
            first.ExecuteJob();
            row["pabegynt_dato"] = new DateTime(2026, 2, 3);
            row["kvittert_tekst"] = "Alt i orden";
            row["utfor_id"] = "KARI";
            Assert.Equal("OK", first.Save());

            Assert.Equal(first.ObjectID, cJob.GetPreviousJobOrder(handler, js.ToString(), "JS"));
            // With "JH" the key is a job id: the open job's previous execution is the other
            // executed job of its specification.
            Assert.Equal(first.ObjectID, cJob.GetPreviousJobOrder(handler, open.ObjectID, "JH"));
            // A job is not its own previous execution. For the first job the only executed job is
            // itself, so the result is empty.
            Assert.Equal("", cJob.GetPreviousJobOrder(handler, first.ObjectID, "JH"));
            Assert.Equal("Alt i orden", open.GetPreviousExecutionText());
            Assert.Equal("KARI", open.GetPreviousLastExecutedBy());
            Assert.Equal(new DateTime(2026, 2, 3), Convert.ToDateTime(open.GetPreviousLastExecutedDate()));
        }

        [Fact]
        public void SchedulerDatesMoveTheJobAndSetItsDuration()
        {
            DatabaseHandler handler = Logon();
            cJob job = NewJob(handler, NewJobSpes(handler, DatabaseStandIn.NewNumber(), "Maling"), "A");
            // A new open job may be moved, has duration 0, and ends on its start date.
            Assert.True(job.MoveAllowed);
            Assert.Equal(0, job.JobDuration);
            Assert.Equal(job.JobDate(), job.JobEndDate());

            job.SetStartDate(new DateTime(2026, 7, 6));
            job.SetEndDate(new DateTime(2026, 7, 8));
            Assert.Equal("OK", job.Save());

            var read = new cJob(handler, job.ObjectID);
            Assert.Equal(new DateTime(2026, 7, 6), read.JobDate(0));
            // The end is two days after the start. JobDate(1) is the day after the start, and
            // JobDuration counts both ends, so the start and end days with the one between them
            // give 3.
            Assert.Equal(new DateTime(2026, 7, 7), read.JobDate(1));
            Assert.Equal(3, read.JobDuration);
            Assert.Equal(new DateTime(2026, 7, 8), read.JobEndDate());

            read.ExecuteJob();
            // After ExecuteJob the job may no longer be moved.
            Assert.False(read.MoveAllowed);
        }

        [Fact]
        public void DeleteWithoutAskingKeepsExecutedJobs()
        {
            DatabaseHandler handler = Logon();
            int js = NewJobSpes(handler, DatabaseStandIn.NewNumber(), "Rydding");
            cNodeType open = JobNode(handler, NewJob(handler, js, "A").ObjectID);
            // With the last argument false the open job is deleted without being confirmed, and a
            // new read finds no object.
            Assert.Equal("OK", cJob.DeleteJob(handler, ref open, false));
            Assert.False(new cJob(handler, open.NodeCode).ObjectFound);

            cJob done = NewJob(handler, js, "A");
            done.ExecuteJob();
            Assert.Equal("OK", done.Save());
            cNodeType executed = JobNode(handler, done.ObjectID);
            // The executed, saved job is not deleted this way: the call answers "CANCEL" and the
            // job can still be read.
            Assert.Equal("CANCEL", cJob.DeleteJob(handler, ref executed, false));
            Assert.True(new cJob(handler, done.ObjectID).ObjectFound);
        }

        [Fact]
        public void MobileIdAndManualEmailAreLookedUp()
        {
            DatabaseHandler handler = Logon();
            cJob job = NewJob(handler, NewJobSpes(handler, DatabaseStandIn.NewNumber(), "Mobil"), "A");
            string mobile = DatabaseStandIn.NewKey("M");
            // The key is new, so no job holds it yet; it is found only after a job row carrying it
            // has been saved. An empty id is not found.
            Assert.False(cJob.CheckMobileId(handler, mobile));
            job.DSObject.Tables["t24jobb_historikk"].Rows[0]["mobile_id"] = mobile;
            Assert.Equal("OK", job.Save());
            Assert.True(cJob.CheckMobileId(handler, mobile));
            Assert.False(cJob.CheckMobileId(handler, ""));

            // The status is cut to its first 8 characters.
            string status = DatabaseStandIn.NewKey("S").Substring(0, 8);
            Assert.False(cJob.ManualEmailIsDefined(job.ObjectID, status, "P"));
            Execute(handler, "insert into emailnotifications (id, category, auto, status, approval) values (?, ?, ?, ?, ?)", DatabaseStandIn.NewNumber(), "WO", "J", status, "P");
            // A notification for category "WO" with auto "J" does not count. Only one with auto
            // null, inserted next, makes a manual email defined for that status and approval "P".
            Assert.False(cJob.ManualEmailIsDefined(job.ObjectID, status, "P"));
            Execute(handler, "insert into emailnotifications (id, category, auto, status, approval) values (?, ?, ?, ?, ?)", DatabaseStandIn.NewNumber(), "WO", null, status, "P");
            Assert.True(cJob.ManualEmailIsDefined(job.ObjectID, status, "P"));
            // The match needs the approval too: "L" finds nothing. So does an empty job id.
            Assert.False(cJob.ManualEmailIsDefined(job.ObjectID, status, "L"));
            Assert.False(cJob.ManualEmailIsDefined("", status, "P"));
        }

        [Fact]
        public void SigningGivesReadingsWithoutValueTheConditionsDefault()
        {
            // The job's readings are read here as the wizards have them (cJob reads them with the
            // shipped list select, whose to_char of a number MariaDB refuses).
            DatabaseHandler handler = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            cJob job = NewJob(handler, NewJobSpes(handler, equipment, "Måling"), "A");
            int cond = DatabaseStandIn.NewNumber();
            int check = DatabaseStandIn.NewNumber();
            try
            {
                // The condition type's default is 9. The condition itself overrides it with 2.5,
                // while the check row has no default of its own.
                Execute(handler, "insert into t159tilstandsparam (paramnr, def_verdi) values (?, ?)", cond, "9");
                Execute(handler, "insert into t160tilstander (objectid, uts_objectid, paramnr, beskrivelse, def_verdi) values (?, ?, ?, ?, ?)", cond, equipment, cond, "Trykk", "2.5");
                Execute(handler, "insert into t160tilstander (objectid, uts_objectid, paramnr, beskrivelse) values (?, ?, ?, ?)", check, equipment, cond, "Sjekk");
                // The query returns no rows, so GetDataSet only adds empty tables with these
                // columns to the job's DataSet, for the readings added below.
                string readings = "select tilst_objectid, verdi, '' as verdi_string, verdi_tekst from t161tilstander_verdi where 1 = 0";
                Assert.Equal("OK", handler.GetDataSet(job.DSObject, "t161tilstander_verdi_t", readings));
                Assert.Equal("OK", handler.GetDataSet(job.DSObject, "t161tilstander_verdi_s", readings));
                DataTable conditions = job.DSObject.Tables["t161tilstander_verdi_t"];
                DataTable checks = job.DSObject.Tables["t161tilstander_verdi_s"];
                // With no reading rows, ConditionExists is empty. After rows are added it names
                // the conditions table.
                Assert.Equal("", job.ConditionExists);
                conditions.Rows.Add(cond, DBNull.Value, "", DBNull.Value);
                conditions.Rows.Add(cond, 4.0, "", DBNull.Value);
                checks.Rows.Add(check, DBNull.Value, "", DBNull.Value);
                checks.Rows.Add(check, DBNull.Value, "", "OK");
                Assert.Equal("t161tilstander_verdi_t", job.ConditionExists);

                // "DefaultForCheck" fills only check readings that have neither a value nor a
                // text, with the type's default 9. The check read as "OK" keeps its null value,
                // and the condition reading with no value is not touched.
                job.SignCondParams("DefaultForCheck");
                Assert.Equal(9.0, Convert.ToDouble(checks.Rows[0]["verdi"]));
                Assert.Equal(DBNull.Value, checks.Rows[1]["verdi"]);
                Assert.Equal(DBNull.Value, conditions.Rows[0]["verdi"]);
                // "DefaultForCond" fills the empty condition reading with the condition's own
                // default 2.5, not the type's 9, and leaves the reading that has 4.0 as it is.
                job.SignCondParams("DefaultForCond");
                Assert.Equal(2.5, Convert.ToDouble(conditions.Rows[0]["verdi"]));
                Assert.Equal(4.0, Convert.ToDouble(conditions.Rows[1]["verdi"]));
            }
            finally
            {
                // Its conditions and their type go again (the conditions' list shows its newest row in the window).
                Execute(handler, "delete from t160tilstander where paramnr = ?", cond);
                // The t160 rows are deleted first, then their type.
                Execute(handler, "delete from t159tilstandsparam where paramnr = ?", cond);
            }
        }

        [Fact]
        public void MasterJobSpecificationUpdatesItsDetailsButNotTheirDueDates()
        {
            DatabaseHandler handler = Logon();
            // The master specification is made with equipment 0. Only the detail row gets masterjs
            // and a due date of its own.
            int master = NewJobSpes(handler, 0, "Ny tekst");
            int detail = NewJobSpes(handler, DatabaseStandIn.NewNumber(), "Gammel tekst");
            int other = NewJobSpes(handler, DatabaseStandIn.NewNumber(), "Annen tekst");
            Execute(handler, "update t29jobb_spesifikasjon set masterjs = ?, forfdato = ? where objectid = ?", master, new DateTime(2026, 9, 9), detail);

            // Copies the master's text to its detail: the detail takes the heading "Ny tekst" but
            // keeps its own due date and its masterjs link. The unlinked specification keeps its
            // heading.
            cJobSpes.UpdateAOSFromMaster(master.ToString(), null);

            DataRow row = new cJobSpes(handler, detail.ToString()).DSObject.Tables["t29jobb_spesifikasjon"].Rows[0];
            Assert.Equal("Ny tekst", row["ovskrift"]);
            Assert.Equal(new DateTime(2026, 9, 9), Convert.ToDateTime(row["forfdato"]));
            Assert.Equal(master, Convert.ToInt32(row["masterjs"]));
            Assert.Equal("Annen tekst", new cJobSpes(handler, other.ToString()).DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ovskrift"]);
            // For master id "0" the update throws DatabaseException.
            Assert.Throws<DatabaseException>(() => cJobSpes.UpdateAOSFromMaster("0", null));
        }

        [Fact]
        public void JobSpecificationListSavesTheTableColumnsOfChangedRows()
        {
            DatabaseHandler handler = Logon();
            int js = NewJobSpes(handler, DatabaseStandIn.NewNumber(), "Før");
            var ds = new DataSet();
            // The select adds k1, a computed column that is not in t29jobb_spesifikasjon. Both it
            // and ovskrift are changed, and the save still succeeds, writing the heading.
            Assert.Equal("OK", handler.GetDataSet(ds, "t29jobb_spesifikasjon", "select objectid, objid, ovskrift, 'x' as k1 from t29jobb_spesifikasjon where objectid = " + js));
            ds.Tables[0].Rows[0]["ovskrift"] = "Etter";
            ds.Tables[0].Rows[0]["k1"] = "y";

            Assert.Equal("OK", cJobSpes.SaveJobSpesList(handler, ref ds, "JS"));
            Assert.Equal("Etter", new cJobSpes(handler, js.ToString()).DSObject.Tables["t29jobb_spesifikasjon"].Rows[0]["ovskrift"]);
            // Accepting the changes clears the saved modification, so the next save sees only the
            // delete.
            ds.AcceptChanges();

            ds.Tables[0].Rows[0].Delete();
            Assert.Equal("OK", cJobSpes.SaveJobSpesList(handler, ref ds, "JS"));
            // A row deleted from the list deletes the specification in the database.
            Assert.False(new cJobSpes(handler, js.ToString()).ObjectFound);
        }

        [Fact]
        public void MapLinkIsSavedOnceAndListedForTheMapObject()
        {
            DatabaseHandler handler = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            Execute(handler, "insert into utstyr (objid, navn) values (?, ?)", equipment, "Kum");
            double mapid = DatabaseStandIn.NewNumber();
            // Before the link is saved the check does not answer "1". Afterwards it answers "1"
            // only for the same last argument: "OTHER" on a later line does not match.
            Assert.NotEqual("1", WELDEBEX.cEquipment.CheckMapLink(handler, equipment, mapid, "KUM", "GIS", "ID"));

            Assert.Equal("OK", WELDEBEX.cEquipment.SaveMapLink(handler, equipment, mapid, "KUM", "GIS", "ID"));
            Assert.Equal("1", WELDEBEX.cEquipment.CheckMapLink(handler, equipment, mapid, "KUM", "GIS", "ID"));
            Assert.NotEqual("1", WELDEBEX.cEquipment.CheckMapLink(handler, equipment, mapid, "KUM", "GIS", "OTHER"));

            string list = null;
            // The map id is a double, formatted with the invariant culture so that the text has no
            // culture-specific separators. The list comes back as the equipment's name and objid
            // joined by "|".
            WELDEBEX.cEquipment.GetWarrents(handler, mapid.ToString(System.Globalization.CultureInfo.InvariantCulture), ref list);
            Assert.Equal("Kum|" + equipment, list);
        }

        [Fact]
        public void AnUnchangedEquipmentListSavesNothing()
        {
            DataTable dt = WELDEBEX.cEquipment.EquipmentTable();
            DataRow row = dt.NewRow();
            // Every k column from k1 to k10 gets ".", and then k1 and k2 get their own values.
            for (int i = 1; i <= 10; i++)
                row["k" + i] = ".";
            row["k1"] = "A";
            row["k2"] = "01";

            var ds = new DataSet();
            ds.Tables.Add(dt);
            dt.Rows.Add(row);
            // After AcceptChanges the row is Unchanged, so there is nothing to save. The call
            // returns "OK" even with a null handler.
            dt.AcceptChanges();
            Assert.Equal("OK", WELDEBEX.cEquipment.SaveEquipmentList(null, ref ds, "U"));
        }

        [Fact]
        public void ADeletedListRowDeletesTheEquipment()
        {
            DatabaseHandler handler = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            int individ = DatabaseStandIn.NewNumber();
            Execute(handler, "insert into utstyr (objid, kategori, navn) values (?, ?, ?)", equipment, "U", "Pumpe");
            // The equipment has a t243individ row that points to it through funksjon_objectid, and
            // it is still deleted from utstyr.
            Execute(handler, "insert into t243individ (objectid, funksjon_objectid) values (?, ?)", individ, equipment);
            var ds = new DataSet();
            DataTable dt = ds.Tables.Add("utstyr");
            dt.Columns.Add("objid", typeof(int));
            dt.Rows.Add(equipment);
            dt.AcceptChanges();
            // The row is accepted first and then deleted, so the list holds it as Deleted, which
            // is what the save acts on.
            dt.Rows[0].Delete();

            // The equipment is WELDEBEX's class, which reads the JT parts' start data: here the
            // database owner's log-on, whose routines may delete.
            FieldInfo owner = typeof(JTLib.cStartData).GetField("jtdbowner", BindingFlags.NonPublic | BindingFlags.Static);
            object oldowner = owner.GetValue(null);
            JTLib.cStartData.JTUser = "HJT";
            // Log on as the owner: JTUser and the private jtdbowner field are both set to "HJT".
            // Only jtdbowner is put back in the finally block.
            owner.SetValue(null, "HJT");
            try
            {
                Assert.Equal("OK", WELDEBEX.cEquipment.SaveEquipmentList(handler, ref ds, "U"));
            }
            finally
            {
                owner.SetValue(null, oldowner);
            }
            int count = -1;
            // Counted on the same connection after the save: the equipment row is gone.
            Assert.Equal("OK", handler.GetInteger("select count(*) from utstyr where objid = " + equipment, ref count));
            Assert.Equal(0, count);
        }

        [Fact]
        public void FieldReplacedInAUserQueryIsTheOnlyOneLeftInItsText()
        {
            DatabaseHandler handler = ActiveDatabase.DatabaseHandler;
            // Added to the start DataSet this test's constructor made, so the empty brukerrolle
            // row lasts only for this test.
            DataTable user = ((DataSet)StartData.GetValue(null)).Tables.Add("t11bruker");
            user.Columns.Add("brukerrolle");
            user.Rows.Add("");
            string olduser = cStartData.JTUser;
            cStartData.JTUser = "HJT";
            try
            {
                // The code form of the user queries: query 900's one field, replaced by another.
                var ds = new DataSet();
                Assert.Equal("OK", handler.GetDataSet(ds, "brukersporringer", "select brukerid, indeks, kategori, sql_tekst from brukersporringer where brukerid = '%' and indeks = 900"));
                // Splits each query's sql_tekst into a "fields" table with one row for each
                // bracketed field. Query 900 as stored has one field.
                cUserQuery.MakeDetailTableForSQLField(handler, ref ds);
                DataTable fields = ds.Tables["fields"];
                Assert.Equal(1, fields.Rows.Count);
                DataRow field = fields.Rows[0];
                // A new row for the same query, in the order indeks, brukerid, kategori, table,
                // column, type and value, replaces the old row, which is deleted.
                fields.Rows.Add(field["indeks"], field["brukerid"], field["kategori"], "utstyr", "k1", "VARCHAR2", "P_SEARCHPARAM_P");
                field.Delete();

                cUserQuery.UpdateSQLFieldFromDetailTable(handler, ref ds);
                // The rewritten text holds only the new field as "[table;column;type;value]". The
                // deleted field's text is gone.
                Assert.Equal("[utstyr;k1;VARCHAR2;P_SEARCHPARAM_P]", ds.Tables["brukersporringer"].Rows[0]["sql_tekst"].ToString());
            }
            finally
            {
                cStartData.JTUser = olduser;
            }
        }

        /// <summary>
        /// The code form of the user queries, a field's value edited: the field keeps its
        /// validation (type, SQL), module and label text in the query's text.
        /// </summary>
        [Fact]
        public void ValueEditedInAUserQueryKeepsItsFieldsValidation()
        {
            DatabaseHandler handler = ActiveDatabase.DatabaseHandler;
            DataTable user = ((DataSet)StartData.GetValue(null)).Tables.Add("t11bruker");
            user.Columns.Add("brukerrolle");
            user.Rows.Add("");
            string olduser = cStartData.JTUser;
            cStartData.JTUser = "HJT";
            int index = DatabaseStandIn.NewNumber();
            // The stored field has eight parts: table, column, type, value, code, check query,
            // module and label.
            Execute(handler, "insert into brukersporringer (brukerid, indeks, kategori, navn, sql_tekst) values (?, ?, ?, ?, ?)",
                "%", index, "U", "Utstyr", "[utstyr;utst_k;VARCHAR2;P_SEARCHPARAM_P;KODE;select utst_k from utstyr;FDV;Utstyrskode]");
            try
            {
                var ds = new DataSet();
                Assert.Equal("OK", handler.GetDataSet(ds, "brukersporringer", "select brukerid, indeks, kategori, sql_tekst from brukersporringer where brukerid = '%' and indeks = " + index));
                cUserQuery.MakeDetailTableForSQLField(handler, ref ds);
                // Only the value part changes. The rewritten text keeps the other seven parts in
                // place.
                ds.Tables["fields"].Rows[0]["fieldvalue"] = "P_KODE_P";

                cUserQuery.UpdateSQLFieldFromDetailTable(handler, ref ds);
                Assert.Equal("[utstyr;utst_k;VARCHAR2;P_KODE_P;KODE;select utst_k from utstyr;FDV;Utstyrskode]", ds.Tables["brukersporringer"].Rows[0]["sql_tekst"].ToString());
            }
            finally
            {
                Execute(handler, "delete from brukersporringer where brukerid = ? and indeks = ?", "%", index);
                cStartData.JTUser = olduser;
            }
        }

        /// <summary>
        /// Reads one value as text, asserting that the read succeeded. An empty column, such as a
        /// cleared objid, comes back as "".
        /// </summary>
        private static string Text(DatabaseHandler handler, string sql)
        {
            string value = "";
            Assert.Equal("OK", handler.GetText(sql, ref value));
            return value;
        }

        [Fact]
        public void PersonSaveKeepsItsFiguresAndWritesNoEmptyOrgCode()
        {
            DatabaseHandler handler = Logon();
            // A new number cut to at most eight digits gives a person key of at most nine
            // characters.
            string person = "P" + DatabaseStandIn.NewNumber() % 100000000;
            Execute(handler, "insert into t146person (firma_k, person_k, person_t, objectid, emp_work_pct, paaror1_navn) values (?, ?, ?, ?, ?, ?)",
                "INTERN", person, "Ola", DatabaseStandIn.NewNumber(), 50.0, "Kari");
            try
            {
                var codes = new FDVSQL.cCodes(handler, "KODE_PERS");
                codes.GetData("KODE_PERS");
                DataRow row = codes.DSObject.Tables["t146person"].Select("person_k = '" + person + "'")[0];
                row["emp_work_pct"] = 80.0;
                // The list "E1, " ends in an empty entry. Only E1 is written to person_ecoorg, so
                // one row is counted.
                row["ecoorg_codes"] = "E1, ";

                Assert.Equal("OK", codes.Save());
                // The work percentage goes from 50 to 80 and reads back as "80". The next-of-kin
                // name set at insert stays as it was.
                Assert.Equal("80", Text(handler, "select emp_work_pct from t146person where person_k = '" + person + "'"));
                Assert.Equal("Kari", Text(handler, "select paaror1_navn from t146person where person_k = '" + person + "'"));
                Assert.Equal("1", Text(handler, "select count(*) from person_ecoorg where person_k = '" + person + "'"));
            }
            finally
            {
                // The voucher's person list (ControlsAndTitlesTests) shows the company's people.
                Execute(handler, "delete from person_ecoorg where person_k = ?", person);
                Execute(handler, "delete from t146person where person_k = ?", person);
            }
        }

        [Fact]
        public void PersonsOwnWindowSavesItsJobTitleAndKeepsThePhoneNumbers()
        {
            DatabaseHandler handler = Logon();
            string person = "P" + DatabaseStandIn.NewNumber() % 100000000;
            int objectid = DatabaseStandIn.NewNumber();
            Execute(handler, "insert into t146person (firma_k, person_k, person_t, objectid, dir_tlf, mobil_tlf) values (?, ?, ?, ?, ?, ?)",
                "INTERN", person, "Ola", objectid, "55512345", "99887766");
            try
            {
                var detail = new cPersonDetail(handler);
                detail.GetData(objectid.ToString());
                detail.DSObject.Tables["t146person"].Rows[0]["stilling"] = "Tekniker";

                Assert.Equal("OK", detail.Save());
                // One select joins the job title and both phone numbers, so a single assertion
                // shows that the title was saved and the numbers kept.
                Assert.Equal("Tekniker 55512345 99887766", Text(handler, "select stilling || ' ' || dir_tlf || ' ' || mobil_tlf from t146person where person_k = '" + person + "'"));
            }
            finally
            {
                Execute(handler, "delete from t146person where person_k = ?", person);
            }
        }

        [Fact]
        public void ToolSavedWithANewNameKeepsItsPrice()
        {
            DatabaseHandler handler = Logon();
            string tool = DatabaseStandIn.NewKey("V");
            Execute(handler, "insert into t51spesial_verktoy (sverk_k, navn, pris) values (?, ?, ?)", tool, "Jekk", 1234567.89);
            try
            {
                var saved = new cTool(handler);
                saved.GetData(tool);
                saved.DSObject.Tables["t51spesial_verktoy"].Rows[0]["navn"] = "Jekk 2";

                Assert.Equal("OK", saved.Save());
                // The new name must be stored with the price 1234567.89 unchanged, matched exactly
                // in the where clause.
                Assert.Equal("1", Text(handler, "select count(*) from t51spesial_verktoy where sverk_k = '" + tool + "' and navn = 'Jekk 2' and pris = 1234567.89"));
            }
            finally
            {
                Execute(handler, "delete from t51spesial_verktoy where sverk_k = ?", tool);
            }
        }

        [Fact]
        public void LockingABudgetRevisionKeepsAnotherRowsPendingChange()
        {
            DatabaseHandler handler = Logon();
            // Gives a year from 3000 to 7999, so the two revisions are selected alone by their
            // year.
            int year = 3000 + DatabaseStandIn.NewNumber() % 5000;
            Execute(handler, "insert into t245budsjettrevisjon (aar, periode, rev, navn, laast) values (?, ?, ?, ?, ?)", year, "1", "1", "A", "N");
            Execute(handler, "insert into t245budsjettrevisjon (aar, periode, rev, navn, laast) values (?, ?, ?, ?, ?)", year, "1", "2", "B", "N");
            var ds = new DataSet();
            Assert.Equal("OK", handler.GetDataSet(ds, "t245budsjettrevisjon", "select aar, periode, rev, navn, laast from t245budsjettrevisjon where aar = " + year + " order by rev"));
            DataTable table = ds.Tables["t245budsjettrevisjon"];
            // A pending change on the second revision, made before the first one is locked.
            table.Rows[1]["navn"] = "Endret";

            // Locks year, period "1", revision "1". The first row gets laast "J" and is accepted,
            // so it is Unchanged. The second row is still Modified, so its rename is not lost.
            Assert.Equal("OK", new FDVSQL.cCodes(handler, "KODE_ANSV").LockRowt245budsjettrevisjon(ref ds, year.ToString(), "1", "1"));
            Assert.Equal("J", table.Rows[0]["laast"]);
            Assert.Equal(DataRowState.Unchanged, table.Rows[0].RowState);
            Assert.Equal(DataRowState.Modified, table.Rows[1].RowState);
        }

        /// <summary>
        /// A code added to a code list without its own case in the save (the failure modes), whose
        /// description is still being edited in the grid, is stored with the description typed.
        /// </summary>
        [Fact]
        public void CodeStillBeingEditedIsInsertedWithItsValue()
        {
            DatabaseHandler handler = Logon();
            string code = "F" + DatabaseStandIn.NewNumber() % 100000000;
            var codes = new FDVSQL.cCodes(handler, "KODE_T116FEILMODE");
            DataTable table = codes.DSObject.Tables["t116feilmode"];
            DataRow row = table.NewRow();
            row["kode"] = code;
            row["beskrivelse_no"] = "Lekkasje";
            table.Rows.Add(row);
            // BeginEdit without EndEdit: the row's current value stays "Lekkasje" while "Brudd" is
            // only its proposed value. The save must still store "Brudd".
            row.BeginEdit();
            row["beskrivelse_no"] = "Brudd";
            try
            {
                Assert.Equal("OK", codes.Save());
                Assert.Equal("Brudd", Text(handler, "select beskrivelse_no from t116feilmode where kode = '" + code + "'"));
            }
            finally
            {
                Execute(handler, "delete from t116feilmode where kode = ?", code);
            }
        }

        [Fact]
        public void ArticleWithoutStoreRowsHasNoStore()
        {
            // The article key is new, so it has no store rows and the store is empty.
            Assert.Equal("", FDVSQL.cArticle.GetArticleStore(Logon(), DatabaseStandIn.NewKey("A")));
        }

        /// <summary>
        /// Making a drawing rule's blocks from a scan (here of a rule without a block list) leaves no
        /// transaction open on the connection: autocommit is back on afterwards.
        /// </summary>
        [Fact]
        public void RuleMadeFromAScanLeavesNoTransactionOpen()
        {
            DatabaseHandler handler = Logon();
            // The rule object starts with an empty DataSet.
            cObject rule = new cObject(handler) { DSObject = new DataSet() };
            try
            {
                cCadObject.GenerateFromScan(handler, ref rule, DatabaseStandIn.NewNumber().ToString(), "", "GenerateFromScan_Blocks");
                // @@autocommit is MariaDB's session flag. "1" means that the call did not leave
                // autocommit off.
                Assert.Equal("1", Text(handler, "select @@autocommit from dual"));
            }
            finally
            {
                // Rolls back whatever the call left open, so that a failed assertion leaves
                // nothing behind on the connection.
                handler.Rollback();
            }
        }

        [Fact]
        public void CodesWithoutEquipmentAreOnlyThoseWithoutLevels()
        {
            DatabaseHandler handler = Logon();
            // A new code type keeps the two rows apart from any others in t171koder_utstyr.
            string type = "X" + DatabaseStandIn.NewNumber() % 100000000;
            Execute(handler, "insert into t171koder_utstyr (kodetype, kode, rk1, rk2, rk3, rk4) values (?, ?, ?, ?, ?, ?)", type, "ALLE", "%", "%", "%", "%");
            Execute(handler, "insert into t171koder_utstyr (kodetype, kode, rk2) values (?, ?, ?)", type, "PUMPE", "P1");
            var ds = new DataSet();
            // The condition from RelCodeWhere is joined to the select right after "and". With an
            // empty equipment argument, the code with "%" on all four levels is kept and the code
            // with rk2 "P1" is left out.
            Assert.Equal("OK", handler.GetDataSet(ds, "t171koder_utstyr", "select p.kode from t171koder_utstyr p where p.kodetype = '" + type + "' and" + cCodeEquipRelations.RelCodeWhere(handler, "")));

            Assert.Single(ds.Tables["t171koder_utstyr"].Rows);
            Assert.Equal("ALLE", ds.Tables["t171koder_utstyr"].Rows[0]["kode"]);
        }

        [Fact]
        public void DefectWhoseEquipmentIsClearedIsSaved()
        {
            DatabaseHandler handler = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            int id = DatabaseStandIn.NewNumber();
            Execute(handler, "insert into utstyr (objid, kategori, navn) values (?, ?, ?)", equipment, "U", "Pumpe");
            // The defect is linked to equipment and has timestamp "1" when it is read.
            Execute(handler, "insert into t119feil (objectid, objid, type, navn, status, timestamp) values (?, ?, ?, ?, ?, ?)", id, equipment, "F", "Lekkasje", "R", "1");
            var defect = new FDVSQL.cDefect(handler, id.ToString());
            // The equipment is cleared; the save must store objid as null, which Text reads back
            // as "".
            defect.DSObject.Tables["t119feil"].Rows[0]["objid"] = DBNull.Value;

            // The save's rights check is WELDEBEX's, on the JT parts' start data: the owner's log-on.
            FieldInfo owner = typeof(JTLib.cStartData).GetField("jtdbowner", BindingFlags.NonPublic | BindingFlags.Static);
            object oldowner = owner.GetValue(null);
            JTLib.cStartData.JTUser = "HJT";
            owner.SetValue(null, "HJT");
            try
            {
                Assert.Equal("OK", defect.Save());
            }
            finally
            {
                owner.SetValue(null, oldowner);
            }
            Assert.Equal("", Text(handler, "select objid from t119feil where objectid = " + id));
        }

        [Fact]
        public void WorkOrderLayoutOfAStatusWithoutOneEndsEmpty()
        {
            var ds = new DataSet();
            string resolution = "DEFAULT";
            string variant;
            // The setup has no J layout STDP or STDU; the owner's fallback ends there.
            Assert.Equal("OK", cCommonSQL.GetMainSetup(ActiveDatabase.DatabaseHandler, false, ref ds, cStartData.DBOwner, ref resolution, "J", "STDP", out variant));
            Assert.Equal(0, ds.Tables["objektledetekster"].Rows.Count);
        }

        [Fact]
        public void WorkOrderMailedWithoutApprovalStatusIsNotMailedAgain()
        {
            // Mailed when its approval status was empty: the stored "status;systemstatus" is "3;".
            int job = DatabaseStandIn.NewNumber();
            // status_k "3" with epost_status "3;" is status 3 with an empty systemstatus, so the
            // job counts as already mailed and AutoMail sets no MailNode.
            Execute(ActiveDatabase.DatabaseHandler, "insert into t24jobb_historikk (objectid, objid, navn, status_k, epost_status) values (?, ?, ?, ?, ?)",
                job, DatabaseStandIn.NewNumber(), "Smøring", "3", "3;");
            var mail = new AutoMail(new cJob(ActiveDatabase.DatabaseHandler, job.ToString()));
            Assert.Null(mail.MailNode);
        }

        [Fact]
        public void ParcelMadeFromARegisterNodeIsStoredWithAnObjid()
        {
            // A user row with rol_sup "J", which lasts only for this test's start data.
            DataTable user = ((DataSet)StartData.GetValue(null)).Tables.Add("t11bruker");
            user.Columns.Add("rol_sup");
            user.Rows.Add("J");
            // "9" is put in front of a new number. The code the parcel is stored under joins that
            // number with 5 and 6 as "komm-5/6/0/0".
            string komm = "9" + DatabaseStandIn.NewNumber(), code = komm + "-5/6/0/0";
            // The three node properties are the parts of the code. "NewFromMatrikkel" makes a new
            // parcel from them.
            var parcel = new FDVSQL.Objektklasser.GrunnEiendom(new cNodeType(ActiveDatabase.DatabaseHandler) { NodeProperty1 = komm, NodeProperty2 = "5", NodeProperty3 = "6" }, "NewFromMatrikkel");
            try
            {
                Assert.Equal("OK", parcel.Save());
                var ds = new DataSet();
                Assert.Equal("OK", ActiveDatabase.DatabaseHandler.GetDataSet(ds, "proground", "select objid from proground where proground_code = '" + code + "'"));
                // The stored parcel row must have an objid.
                Assert.NotEqual("", ds.Tables["proground"].Rows[0]["objid"].ToString());
            }
            finally
            {
                Execute(ActiveDatabase.DatabaseHandler, "delete from proground where proground_code = ?", code);
            }
        }

        /// <summary>
        /// A field's check query on the window's object (p_objectid_p) reads that object's row,
        /// whatever code is typed in the field (cCodeDescription.ValidateCode).
        /// </summary>
        [Fact]
        public void CheckQueryReadsTheRowOfTheWindowsObject()
        {
            DatabaseHandler handler = Logon();
            int js = NewJobSpes(handler, DatabaseStandIn.NewNumber(), "Vask");
            string description = null;
            // The check query uses p_objectid_p, which takes the object id passed in (the
            // specification). The typed code "7" does not affect the result, so the description is
            // that specification's heading.
            Assert.Equal("OK", new cCodeDescription(handler).ValidateCode("DSP", "select ovskrift from t29jobb_spesifikasjon where objectid = p_objectid_p", js.ToString(), "7", ref description));
            Assert.Equal("Vask", description);
        }

        /// <summary>
        /// The list column RELTAB_INTERV of an analysis shows the interval of its last revision's
        /// analysis, and that of the analysis itself when it has no revision (revision null).
        /// </summary>
        [Fact]
        public void RelTabIntervalIsTheLastRevisionsInterval()
        {
            DatabaseHandler handler = Logon();
            int analysis = DatabaseStandIn.NewNumber(), revised = DatabaseStandIn.NewNumber();
            // The analysis has an interval of 3 and the analysis of its revision has 6, both in
            // unit "M". A revision row links them under revision "1".
            Execute(handler, "insert into rcm_vedltilt (analyse_id, vedltilt_id, interv, interv_enh) values (?, 0, ?, ?)", analysis, 3, "M");
            Execute(handler, "insert into rcm_vedltilt (analyse_id, vedltilt_id, interv, interv_enh) values (?, 0, ?, ?)", revised, 6, "M");
            Execute(handler, "insert into rcm_revisjoner (analyse_id, rev_analyse_id, revisjon) values (?, ?, ?)", analysis, revised, "1");

            // Compared with IntervalText's own output, so the test does not depend on how
            // intervals are written. Revision "1" gives the revised analysis's 6, and a null
            // revision gives the analysis's own 3.
            Assert.Equal(cAnalysis.IntervalText(handler, null, null, "6", "M", null), cAnalysis.RelTabIntervalText(handler, "RELTAB_INTERV", analysis.ToString(), "1"));
            Assert.Equal(cAnalysis.IntervalText(handler, null, null, "3", "M", null), cAnalysis.RelTabIntervalText(handler, "RELTAB_INTERV", analysis.ToString(), null));
        }

        /// <summary>
        /// A type code added that another user has stored meanwhile is not written, and the save
        /// says so (KODE_OART's insert pass).
        /// </summary>
        [Fact]
        public void TypeCodeStoredMeanwhileIsReportedNotSaved()
        {
            DatabaseHandler handler = Logon();
            string code = "T" + DatabaseStandIn.NewNumber() % 100000000;
            var codes = new FDVSQL.cCodes(handler, "KODE_OART");
            DataTable table = codes.DSObject.Tables["t151artskode"];
            DataRow row = table.NewRow();
            row["kode"] = code;
            row["navn"] = "Vann";
            table.Rows.Add(row);
            // Another writer stores the same code after the row was added to the DataSet but
            // before the save.
            Execute(handler, "insert into t151artskode (kode, navn) values (?, ?)", code, "Avløp");
            try
            {
                // The save does not answer "OK". The finally block removes the row the other
                // writer inserted.
                Assert.NotEqual("OK", codes.Save());
            }
            finally
            {
                Execute(handler, "delete from t151artskode where kode = ?", code);
            }
        }

        /// <summary>
        /// A new component asked of the NIS service (NyKomp) is posted in the ISO-8859-1 that its
        /// prolog declares, so the service reads its Norwegian letters as sent.
        /// </summary>
        [Fact]
        public void NewComponentRequestKeepsItsNorwegianLetters()
        {
            // Binding to port 0 makes the system pick a free port. The listener is stopped at once
            // so that the HttpListener can take that port for the service address.
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            var listener = new System.Net.HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            var body = new MemoryStream();
            // Serves exactly one request: it copies the posted body into memory and answers with a
            // short XML transaction reply.
            var served = System.Threading.Tasks.Task.Run(() =>
            {
                var context = listener.GetContext();
                context.Request.InputStream.CopyTo(body);
                byte[] reply = System.Text.Encoding.ASCII.GetBytes("<bkkdata><transaksjon><navn>NyKomp</navn></transaksjon></bkkdata>");
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            });
            string oldurl = cStartData.NISServerAdress, output = "";
            cStartData.NISServerAdress = url;
            try
            {
                Assert.Equal("OK", new cAgressoData(ActiveDatabase.DatabaseHandler).GetExternalData("NyKomp", "Pumpe Ærø", ref output));
                // Waited on after the call, so the whole body has been copied before it is parsed.
                served.Wait();
                body.Position = 0;
                var doc = new System.Xml.XmlDocument();
                // XmlDocument.Load reads the encoding from the body's XML declaration, so "Ærø"
                // reads back the same only if the bytes match the declared encoding.
                doc.Load(body);
                Assert.Equal("Pumpe Ærø", doc.SelectSingleNode("//alt_k").InnerText);
            }
            finally
            {
                // The service address and the listener are put back even when an assertion fails.
                cStartData.NISServerAdress = oldurl;
                listener.Close();
            }
        }

        /// <summary>
        /// Deleting a closed defect is refused (a message tells why), and the transaction that the
        /// delete began is rolled back: what the connection writes next is committed as before.
        /// </summary>
        [Fact]
        public void RefusedDefectDeleteEndsItsTransaction()
        {
            // The licence opened here lasts until the using block ends.
            using (BehindLicence.Open("FENRIVIO"))
            {
                DatabaseHandler handler = Logon();
                int defect = DatabaseStandIn.NewNumber(), n = -1;
                Execute(handler, "insert into t119feil (objectid, type, status, navn) values (?, ?, ?, ?)", defect, "F", "L", "Lekkasje");
                try
                {
                    // The closed defect (status "L") is refused with "CANCEL".
                    Assert.Equal("CANCEL", cDefect.DeleteDefect(handler, new cNodeType(handler) { NodeCode = defect.ToString() }));
                    // The same connection deletes the row, and a second connection must see that
                    // it is gone. This holds only if the delete is committed at once, which it is
                    // not while the refused delete's transaction is still open.
                    Execute(handler, "delete from t119feil where objectid = ?", defect);
                    Assert.Equal("OK", Logon().GetInteger("select count(*) from t119feil where objectid = " + defect, ref n));
                    Assert.Equal(0, n);
                }
                finally
                {
                    // Cleans up even after a failed assertion: it rolls back whatever is open and
                    // deletes the row through a new connection.
                    handler.Rollback();
                    Execute(Logon(), "delete from t119feil where objectid = ?", defect);
                }
            }
        }

        /// <summary>The same refused delete of a closed defect in WELDEBEX.</summary>
        [Fact]
        public void RefusedDefectDeleteEndsItsTransactionInWeldebex()
        {
            using (BehindLicence.Open("FENRIVIO"))
            {
                var conn = new JTDBConn.cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                    DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
                int defect = DatabaseStandIn.NewNumber(), n = -1;
                // WeldebexMembersTests.Insert is used for the delete as well, on the WELDEBEX
                // connection, in place of Execute.
                WeldebexMembersTests.Insert(conn, "insert into t119feil (objectid, type, status, navn) values (?, ?, ?, ?)", defect, "F", "L", "Lekkasje");
                try
                {
                    Assert.Equal("CANCEL", WELDEBEX.cDefect.DeleteDefect(conn, new WELDEBEX.cNodeType(conn) { NodeCode = defect.ToString() }));
                    WeldebexMembersTests.Insert(conn, "delete from t119feil where objectid = ?", defect);
                    // Counted through a FDVSQL connection, so the count sees only what the
                    // WELDEBEX connection has committed.
                    Assert.Equal("OK", Logon().GetInteger("select count(*) from t119feil where objectid = " + defect, ref n));
                    Assert.Equal(0, n);
                }
                finally
                {
                    conn.Rollback();
                    Execute(Logon(), "delete from t119feil where objectid = ?", defect);
                }
            }
        }

        /// <summary>
        /// A code number that cannot be counted (its table is missing) stays empty, and the user
        /// is told why.
        /// </summary>
        [Fact]
        public void AutoNumberThatFailsTellsWhy()
        {
            using (var start = BehindLicence.Open("FENRIVIO"))
            {
                // The table does not exist, so no number can be counted. The result is empty, and
                // one of the prompts that the opened licence collects names the table.
                Assert.Equal("", HelpClasses.GetAutoNumber("t999ingen_tabell", "kode", "3", "K", ""));
                Assert.Contains(start.Prompts, p => p.Contains("t999ingen_tabell"));
            }
        }
    }
}
