/*
 * Sets up the process-wide state that WELDEBEX and JTLib read (start-data parameters, active
 * connection, user), seeds rows in the DatabaseStandIn database through Insert or
 * DatabaseStandIn.Insert, and checks what the older classes return or store. Each test first calls
 * Logon, which connects and sets the static connection and user that the code under test picks up.
 * The constructor replaces JTLib's private start-data DataSet, and Dispose puts back that DataSet
 * and both UseCodeAndName settings. xUnit builds a new instance for each test, so every test runs
 * between its own replace and restore. Tests that also change private static fields restore them
 * in finally blocks.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using JTDBConn;
using WELDEBEX;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The members of WELDEBEX and JTLib that the older windows call (helper HJT): the
    /// conversions between the two versions of cNodeType and cControl, and the work order, job
    /// specification and document lookups, on the database stand-in.
    /// </summary>
    public class WeldebexMembersTests : IDisposable
    {
        /// <summary>
        /// Reached by reflection because the field is private and static; the constructor swaps it
        /// and Dispose restores it for the whole process.
        /// </summary>
        static readonly FieldInfo StartData = typeof(JTLib.cStartData).GetField("startdata", BindingFlags.NonPublic | BindingFlags.Static);
        /// <summary>
        /// Field initializers run before the constructor body, so this captures the DataSet that
        /// was there before this test replaced it.
        /// </summary>
        readonly object old = StartData.GetValue(null);
        /// <summary>
        /// Saved so Dispose can undo the change LevelNameIsTheCodeAndNameOfTheEquipmentAtThatLevel
        /// makes to the newer library's setting.
        /// </summary>
        readonly string oldcodeandname = JTLib.cStartData.UseCodeAndName;
        readonly string oldnewercodeandname = FDVLib.cStartData.UseCodeAndName;

        /// <summary>
        /// Builds the minimal jtparameters table, with name/value pairs in parametername and
        /// parametervalue, for the code under test to look up. SignCondParams, for example, is
        /// called with the name "DefaultForCond".
        /// </summary>
        public WeldebexMembersTests()
        {
            var ds = new DataSet();
            var par = ds.Tables.Add("jtparameters");
            par.Columns.Add("parametername");
            par.Columns.Add("parametervalue");
            par.Rows.Add("DefaultForCheck", "OK");
            par.Rows.Add("DefaultForCond", "3");
            par.Rows.Add("JOBAPPROV", "J");
            // Static field, so the target object is null.
            StartData.SetValue(null, ds);
        }

        public void Dispose()
        {
            // Runs even when the test fails, because xUnit disposes the instance after each test
            // either way.
            StartData.SetValue(null, old);
            JTLib.cStartData.UseCodeAndName = oldcodeandname;
            FDVLib.cStartData.UseCodeAndName = oldnewercodeandname;
        }

        /// <summary>
        /// Starts the database if needed, opens a connection, and fails the test at once if the
        /// status is not "OK". It then sets the static active connection, the user "HJT" and
        /// message suppression, which the code under test reads. Calls that take no connection
        /// argument depend on this.
        /// </summary>
        private static cDBConn Logon()
        {
            DatabaseStandIn.EnsureStarted();
            var conn = new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            Assert.Equal("OK", conn.DBStatus());
            cActiveConn.ActiveConn = conn;
            JTLib.cStartData.JTUser = "HJT";
            JTUserMessage.cUserMessage.SuppressMessages = true;
            return conn;
        }

        /// <summary>
        /// Binds each value to a positional parameter named p0, p1 and so on, in order. The type
        /// text comes from the runtime type: int gives "int", double gives "double", and anything
        /// else gives "varchar2", all with size 255. For example, (5, "U", 1.5) binds int, varchar2
        /// and double. A DateTime or null value therefore goes through as varchar2.
        /// </summary>
        internal static void Insert(cDBConn conn, string sql, params object[] values)
        {
            int rows = 0;
            conn.NewInsertCommand(sql);
            for (int i = 0; i < values.Length; i++)
                conn.NewParameterValue("Insert", "p" + i, values[i] is int ? "int" : values[i] is double ? "double" : "varchar2", 255, values[i]);
            // The row count is required by the signature; only the "OK" status is checked.
            Assert.Equal("OK", conn.ExecuteInsertSQL(ref rows));
        }

        /// <summary>
        /// Creates a saved work order with a fresh number and category "J". Both the planned and
        /// the started date are set to start, and js_objectid links it to the given specification,
        /// which the statistics and previous-execution tests group by.
        /// </summary>
        private static cJob NewJob(cDBConn conn, int jobspes, string status, DateTime start)
        {
            var job = new cJob(conn);
            job.NewObject(DatabaseStandIn.NewNumber().ToString(), "J");
            // NewObject leaves one new row in t24jobb_historikk, and the test fills it in place
            // before Save writes it.
            DataRow row = job.DSObject.Tables["t24jobb_historikk"].Rows[0];
            row["navn"] = "Smøring";
            row["js_objectid"] = jobspes;
            row["status_k"] = status;
            row["plan_dato"] = start;
            row["pabegynt_dato"] = start;
            Assert.Equal("OK", job.Save());
            return job;
        }

        [Fact]
        public void ControlOfTheOtherVersionKeepsItsValues()
        {
            // Arguments are positional. The asserts below pin where they land: the eleventh
            // ("select 3") in DSPSQL, the eighth ("select 2") in ControlValidate, and "YEAR" as a
            // default value that reads back as the current year.
            var newer = new FDVLib.cControl("utstyr", "navn", true, "TEXT", "L", "select 1", "V", "select 2", "J", "N", "select 3", "YEAR");
            newer.FieldCaption = "Navn";
            newer.WebRow = 4;

            // The two classes live in different namespaces, so this assignment compiles only
            // through a user-defined implicit conversion. Properties set after construction
            // (caption, web row) must carry over as well.
            JTLib.cControl older = newer;
            Assert.Equal("utstyr", older.FieldTable);
            Assert.Equal("select 3", older.DSPSQL);
            Assert.Equal(DateTime.Now.Year.ToString(), older.DefaultValue);
            Assert.Equal("Navn", older.FieldCaption);
            Assert.Equal(4, older.WebRow);
            Assert.True(older.DataBinded);

            FDVLib.cControl back = older;
            Assert.Equal("select 2", back.ControlValidate);
            // A null control must convert to null rather than throw.
            Assert.Null((FDVLib.cControl)(JTLib.cControl)null);
        }

        [Fact]
        public void NodeOfTheOtherVersionKeepsItsStateAndHasAConnection()
        {
            cDBConn conn = Logon();
            // Built with a connection so the round trip can be checked for keeping one.
            var older = new cNodeType(conn) { NodeCode = "42", NodeName = "Pumpe", ObjectCategory = "U", NodeLevel = 3 };

            FDVSQL.cNodeType newer = older;
            Assert.Equal("42", newer.NodeCode);
            Assert.Equal("Pumpe", newer.NodeName);
            Assert.Equal(3, newer.NodeLevel);

            cNodeType back = newer;
            Assert.Equal("U", back.ObjectCategory);
            // The round trip builds a new older node rather than returning the original instance,
            // so the private activeconn field is read by reflection to prove the new node still
            // got a connection.
            Assert.NotSame(older, back);
            Assert.NotNull(typeof(cNodeType).GetField("activeconn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(back));
        }

        [Fact]
        public void ObjectOfTheOtherVersionIsItsSameNamedClassSharingTheDataSet()
        {
            cDBConn conn = Logon();
            var older = new cDefect(conn) { ObjectCategory = "F" };

            // Assert.IsType checks the exact type, so the conversion must pick the same-named
            // class in FDVSQL, not the base cObject. Assert.Same requires both objects to hold the
            // identical DataSet instance, so edits through one show in the other.
            FDVSQL.cObject newer = older;
            Assert.IsType<FDVSQL.cDefect>(newer);
            Assert.Same(older.DSObject, newer.DSObject);
            Assert.Equal("F", newer.ObjectCategory);
            Assert.NotNull(typeof(FDVSQL.cObject).GetField("activeconn", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(newer));

            cObject back = newer;
            Assert.IsType<cDefect>(back);
            Assert.Same(older.DSObject, back.DSObject);
            // A plain cObject must become exactly FDVSQL.cObject, not a subclass.
            Assert.IsType<FDVSQL.cObject>((FDVSQL.cObject)new cObject(conn));
            Assert.Null((FDVSQL.cObject)(cObject)null);
        }

        [Fact]
        public void ObjectOfOneVersionOnlyRunsItsOwnMembersWhereTheOtherHoldsIt()
        {
            cDBConn conn = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            // Uses kategori "U" at level 1 with a unique k1, so GetData by objid finds exactly
            // this row.
            Insert(conn, "insert into utstyr (objid, kategori, nivaa, k1, navn) values (?, ?, ?, ?, ?)", equipment, "U", 1, "V" + equipment, "Vifte");

            FDVSQL.cObject held = new cEquipment(conn, "U", 1);
            // GetData is called through the FDVSQL-typed reference, and its result is read from
            // DSObject.
            held.GetData(equipment.ToString());
            Assert.Equal("Vifte", held.DSObject.Tables["utstyr"].Rows[0]["navn"]);

            cObject back = held;
            Assert.IsType<cEquipment>(back);
            // The DataSet filled through the FDVSQL reference is the same instance the
            // converted-back cEquipment holds.
            Assert.Same(held.DSObject, back.DSObject);
        }

        [Fact]
        public void JobShownOnlyIsNotSaved()
        {
            cDBConn conn = Logon();
            var job = new cJob(conn);
            job.NewObject("1", "J");
            // With SaveData false, Save still reports "OK" but must write no row. The count query
            // below proves nothing reached t24jobb_historikk.
            job.SaveData = false;
            Assert.Equal("OK", job.Save());
            int n = -1;
            Assert.Equal("OK", conn.GetInteger("select count(*) from t24jobb_historikk where objectid = " + job.ObjectID, ref n));
            Assert.Equal(0, n);
        }

        [Fact]
        public void JobPeriodRunsFromThePlanDateOverItsDaysBothIncluded()
        {
            cDBConn conn = Logon();
            cJob job = NewJob(conn, DatabaseStandIn.NewNumber(), "C", new DateTime(2026, 3, 1));
            // Both days count: a plan date on the 1st and an end date on the 3rd give 3 - 1 + 1 =
            // 3 days.
            job.SetEndDate(new DateTime(2026, 3, 3));
            Assert.Equal(3, job.JobDuration);
            Assert.Equal(new DateTime(2026, 3, 3), job.JobEndDate());
            // An end date before the plan date is not taken, so JobEndDate falls back to the plan
            // date.
            job.SetEndDate(new DateTime(2026, 2, 1));
            Assert.Equal(new DateTime(2026, 3, 1), job.JobEndDate());
            // Moving is allowed for status "C" and refused once the status is "U".
            Assert.True(job.MoveAllowed);
            job.JobStatus = "U";
            Assert.False(job.MoveAllowed);
        }

        [Fact]
        public void ExecuteEventExecutesTheNodesJobOnceAndFinishLogsIt()
        {
            cDBConn conn = Logon();
            cJob job = NewJob(conn, DatabaseStandIn.NewNumber(), "C", new DateTime(2026, 3, 1));
            // The node points at the saved job through its NodeCode, which is the job's ObjectID.
            var node = new cNodeType(conn) { NodeCode = job.ObjectID };

            // The order of these calls matters, since each works on the state the previous one
            // left. The first Execute runs the job and updates the node passed by ref, setting
            // system status "P" and type WORKORDER.
            Assert.Equal("NodeUpdated", cJob.DecodeJobEvent(conn, ref node, "Execute", true, true, "OLA"));
            // Read back from the database, so the checks see what Execute stored, including the
            // executor id passed in, rather than the in-memory object.
            var read = new cJob(conn, job.ObjectID);
            Assert.True(read.IsExecuted());
            Assert.Equal("OLA", read.DSObject.Tables["t24jobb_historikk"].Rows[0]["utfor_id"]);
            Assert.Equal("P", node.SystemStatus);
            Assert.Equal("WORKORDER", node.NodeType);

            // The job is already executed, so a second Execute must answer "Cancel". FinishAndEdit
            // then answers "Get" and moves the node to HISTORY.
            Assert.Equal("Cancel", cJob.DecodeJobEvent(conn, ref node, "Execute", true, true, null));
            Assert.Equal("Get", cJob.DecodeJobEvent(conn, ref node, "FinishAndEdit", true, true, null));
            Assert.Equal("HISTORY", node.NodeType);
            Assert.Equal("Edit", cJob.DecodeJobEvent(conn, ref node, "Edit", true, true, null));
        }

        [Fact]
        public void SigningFillsOnlyTheUnreadReadingsOfItsKindWithTheDefault()
        {
            cDBConn conn = Logon();
            int param = DatabaseStandIn.NewNumber(), cond = DatabaseStandIn.NewNumber();
            // A measuring parameter with def_verdi "1", and a condition on it with def_verdi "3";
            // the readings below refer to the condition through tilst_objectid.
            Insert(conn, "insert into t159tilstandsparam (paramnr, def_verdi) values (?, ?)", param, "1");
            Insert(conn, "insert into t160tilstander (objectid, paramnr, def_verdi) values (?, ?, ?)", cond, param, "3");
            cJob job = NewJob(conn, DatabaseStandIn.NewNumber(), "C", DateTime.Today);
            var rel = new cRelTables(conn);
            DataSet ds = job.DSObject;
            // Both tables are added to the job's own DataSet under these names. The "_t" table
            // holds condition readings and the "_s" table holds check readings.
            rel.t161tilstander_verdi_DataSet(ref ds, "t161tilstander_verdi_t");
            rel.t161tilstander_verdi_DataSet(ref ds, "t161tilstander_verdi_s");
            DataTable conds = ds.Tables["t161tilstander_verdi_t"];
            DataTable checks = ds.Tables["t161tilstander_verdi_s"];
            // One reading already has the value 7, one has none, and one check has none, so
            // signing can be seen to touch only the empty rows of its own kind.
            DataRow read = conds.NewRow();
            read["tilst_objectid"] = cond;
            read["verdi"] = 7;
            conds.Rows.Add(read);
            DataRow unread = conds.NewRow();
            unread["tilst_objectid"] = cond;
            conds.Rows.Add(unread);
            DataRow check = checks.NewRow();
            check["tilst_objectid"] = cond;
            checks.Rows.Add(check);
            // ConditionExists reports the name of the condition table once it holds rows.
            Assert.Equal("t161tilstander_verdi_t", job.ConditionExists);

            // Signing with "DefaultForCond" leaves 7 alone and fills only the empty reading, with
            // 3. The check stays unread until SignCondParams is called with no argument.
            job.SignCondParams("DefaultForCond");
            Assert.Equal(7.0, Convert.ToDouble(read["verdi"]));
            Assert.Equal(3.0, Convert.ToDouble(unread["verdi"]));
            Assert.False(job.UnReadConditionExists);
            Assert.True(job.UnReadChecksExists);

            job.SignCondParams();
            Assert.False(job.UnReadChecksExists);
        }

        [Fact]
        public void RelatedJobsAreTheJobsUnderItByPlanDate()
        {
            cDBConn conn = Logon();
            cJob parent = NewJob(conn, DatabaseStandIn.NewNumber(), "C", DateTime.Today);
            // The later job is inserted first, so correct order in RelJobs can only come from
            // sorting by plan date, not by insert order.
            cJob late = NewJob(conn, DatabaseStandIn.NewNumber(), "C", new DateTime(2026, 5, 1));
            cJob early = NewJob(conn, DatabaseStandIn.NewNumber(), "A", new DateTime(2026, 4, 1));
            // Checked before any t231jobb_rel row exists for the parent.
            Assert.False(parent.RelJobsExists());
            foreach (cJob sub in new[] { late, early })
                Insert(conn, "insert into t231jobb_rel (a_objectid, b_objectid) values (?, ?)", Convert.ToInt32(parent.ObjectID), Convert.ToInt32(sub.ObjectID));

            ArrayList jobs = parent.RelJobs();
            Assert.Equal(2, jobs.Count);
            // The earlier job must come first, and ObjectCatType2 carries its status "A".
            Assert.Equal(early.ObjectID, ((cNodeType)jobs[0]).NodeCode);
            Assert.Equal("A", ((cNodeType)jobs[0]).ObjectCatType2);
            // Loads the relation rows into the parent's DataSet, one per related job.
            parent.UpdateJobRel();
            Assert.Equal(2, parent.DSObject.Tables["t231jobb_rel"].Rows.Count);
        }

        [Fact]
        public void PreviousExecutionIsTheLastExecutedJobOfTheSpecification()
        {
            cDBConn conn = Logon();
            int js = DatabaseStandIn.NewNumber();
            // Both jobs share the specification js. The first, with status "U", gets its receipt
            // text and executor id in a second Save after NewJob's own.
            cJob first = NewJob(conn, js, "U", new DateTime(2026, 1, 5));
            first.DSObject.Tables["t24jobb_historikk"].Rows[0]["kvittert_tekst"] = "Smurt";
            first.DSObject.Tables["t24jobb_historikk"].Rows[0]["utfor_id"] = "OLA";
            Assert.Equal("OK", first.Save());
            cJob now = NewJob(conn, js, "C", new DateTime(2026, 2, 5));

            Assert.Equal("Smurt", now.GetPreviousExecutionText());
            Assert.Equal("OLA", now.GetPreviousLastExecutedBy());
            Assert.Equal(new DateTime(2026, 1, 5), Convert.ToDateTime(now.GetPreviousLastExecutedDate()));
            // The earliest job of the specification has no earlier execution, so the text is
            // empty.
            Assert.Equal("", first.GetPreviousExecutionText());
        }

        [Fact]
        public void ManualEmailNeedsANotAutomaticRuleOfTheStatusAndApproval()
        {
            cDBConn conn = Logon();
            // The number modulo 100000 keeps the code short: 1234567 gives "S34567". The status is
            // new, so only the rules inserted here match it.
            string status = "S" + DatabaseStandIn.NewNumber() % 100000;
            Insert(conn, "insert into emailnotifications (id, category, status, approval, auto) values (?, ?, ?, ?, ?)", DatabaseStandIn.NewNumber(), "WO", status, "P", "J");
            // A rule with auto "J" alone must not count as a manual e-mail.
            Assert.False(cJob.ManualEmailIsDefined(status, "P"));
            Insert(conn, "insert into emailnotifications (id, category, status, approval, auto) values (?, ?, ?, ?, ?)", DatabaseStandIn.NewNumber(), "WO", status, "P", "N");
            Assert.True(cJob.ManualEmailIsDefined(status, "P"));
            // The same status with another approval value has no rule.
            Assert.False(cJob.ManualEmailIsDefined(status, "L"));
        }

        [Fact]
        public void StatisticsCountTheJobsOfTheSpecification()
        {
            cDBConn conn = Logon();
            int js = DatabaseStandIn.NewNumber();
            foreach (string status in new[] { "U", "I", "C" })
            {
                // The "U" job falls on the 2nd and the others on the 1st, so LastExecJob can be
                // seen to come from the "U" job.
                cJob job = NewJob(conn, js, status, new DateTime(2026, 4, status == "U" ? 2 : 1));
                if (status != "C")
                {
                    // The "U" and "I" jobs get system status "L" and are saved again; the "C" job
                    // keeps what NewJob gave it.
                    job.DSObject.Tables["t24jobb_historikk"].Rows[0]["systemstatus"] = "L";
                    Assert.Equal("OK", job.Save());
                }
            }
            // A planned due date, given as text and converted with to_date in the 'dd.mm.yyyy'
            // format, which NextDueJob must return.
            Insert(conn, "insert into t100jobbplan (js_objectid, forfdato) values (?, to_date(?, 'dd.mm.yyyy'))", js, "01.06.2026");

            var spes = new cJobSpes(conn);
            spes.GetStatistics(js.ToString());
            // Of the three jobs, the "U" one counts as executed, as LastExecJob shows. The other
            // two are counted one each as not executed and as planned.
            Assert.Equal(1, spes.NoofExec);
            Assert.Equal(1, spes.NoofNotExec);
            Assert.Equal(1, spes.NoofPlan);
            Assert.Equal(new DateTime(2026, 4, 2), spes.LastExecJob);
            Assert.True(spes.NextDateExists);
            Assert.Equal(new DateTime(2026, 6, 1), spes.NextDueJob);
        }

        [Fact]
        public void DocumentTypeIsItsDescriptionOrTheFilesExtension()
        {
            cDBConn conn = Logon();
            // The description is read in the language this names, matching the beskrivelse_no
            // column filled below.
            JTLib.cStartData.UserLanguage = "Norsk";
            int typed = DatabaseStandIn.NewNumber(), file = DatabaseStandIn.NewNumber();
            string type = "T" + typed % 100000;
            Insert(conn, "insert into t113dok_type (kode, beskrivelse_no) values (?, ?)", type, "Tegning");
            Insert(conn, "insert into t110dok_dokument (objectid, dok_tittel, dok_type) values (?, ?, ?)", typed, "Plan", type);
            Insert(conn, "insert into t110dok_dokument (objectid, dok_tittel, dok_filnavn) values (?, ?, ?)", file, "Rapport", "rapport.pdf");
            // The lookups read objectid2 and dyn_knytning from the row passed in. Rows.Add returns
            // the new row, so each call gets its own row.
            var rel = new DataTable();
            rel.Columns.Add("objectid2");
            rel.Columns.Add("dyn_knytning");

            // A document with a dok_type gets that type's description.
            Assert.Equal("Tegning", cCommonSQL.GetDocumentType(conn, "DOK_TYPE_REL", rel.Rows.Add(typed, "J")));
            // A document without a type but with a file name gets the file's extension, "pdf",
            // followed by more text.
            Assert.StartsWith("pdf ", cCommonSQL.GetDocumentType(conn, "DOK_TYPE_REL", rel.Rows.Add(file, "J")));
            Assert.Equal("Rapport", cCommonSQL.GetDocumentTitle(conn, "DOK_TITTEL_REL", rel.Rows.Add(file, "J")));
            // Object id 0 matches no document, so the title is empty.
            Assert.Equal("", cCommonSQL.GetDocumentTitle(conn, "DOK_TITTEL_REL", rel.Rows.Add(0, "J")));
        }

        [Fact]
        public void DeletedDefectSetsItsCaseBackToReceived()
        {
            cDBConn conn = Logon();
            int defect = DatabaseStandIn.NewNumber(), message = DatabaseStandIn.NewNumber();
            // A defect with a message in t142mottak pointing at it through feil_objectid.
            Insert(conn, "insert into t119feil (objectid, type, status, navn) values (?, ?, ?, ?)", defect, "F", "A", "Lekkasje");
            Insert(conn, "insert into t142mottak (melding_id, status, feil_objectid) values (?, ?, ?)", message, "F", defect);

            Assert.Equal("OK", cDefect.DeleteDefect(conn, new cNodeType(conn) { NodeCode = defect.ToString() }));
            int n = -1;
            // Deleting the defect must set the message back to status 'R' and clear its link.
            Assert.Equal("OK", conn.GetInteger("select count(*) from t142mottak where melding_id = " + message + " and status = 'R' and feil_objectid is null", ref n));
            Assert.Equal(1, n);
        }

        [Fact]
        public void DeletedImageTakesItsVariantOfAHighImageNumberWithIt()
        {
            cDBConn conn = Logon();
            // The variant's image number is offset by 40000 above a fresh number.
            int image = DatabaseStandIn.NewNumber(), variant = 40000 + DatabaseStandIn.NewNumber();
            // Registered as an image document whose image_id is its own object id.
            Insert(conn, "insert into t110dok_dokument (objectid, dok_ref, rev, reg_som, image_id) values (?, ?, ?, ?, ?)", image, "IMG_" + image, "0", "BILDE", image);
            Insert(conn, "insert into doc_variant (objectid, image_id, versjon) values (?, ?, ?)", image, variant, "1");
            Insert(conn, "insert into image_org (image) values (?)", variant);

            // After the delete, both the variant row and the image_org row of the variant's image
            // number must be gone.
            Assert.Equal("OK", cDocument.DeleteDocument(conn, image.ToString(), "No", "No"));
            int n = -1;
            Assert.Equal("OK", conn.GetInteger("select count(*) from doc_variant where objectid = " + image, ref n));
            Assert.Equal(0, n);
            Assert.Equal("OK", conn.GetInteger("select count(*) from image_org where image = " + variant, ref n));
            Assert.Equal(0, n);
        }

        /// <summary>A list of ten equipment levels, run as the database owner: the tenth code of an item.</summary>
        private static void AssertTenthCodeListed(Func<cDBConn, DataTable> list)
        {
            cDBConn conn = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            string k1 = "T" + equipment % 100000;
            // An item at level 10 with all ten codes filled, where only the unique k1 tells it
            // apart from other test rows.
            Insert(conn, "insert into utstyr (objid, kategori, nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, navn) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                equipment, "U", 10, k1, "2", "3", "4", "5", "6", "7", "8", "9", "10", "Pumpe");
            Insert(conn, "insert into t243individ (objectid, funksjon_objectid) values (?, ?)", DatabaseStandIn.NewNumber(), equipment);
            // Both settings are private statics read by the list classes, so they are set by
            // reflection and restored in finally, even if an assert throws.
            FieldInfo levels = typeof(JTLib.cStartData).GetField("i_noofequiplevels", BindingFlags.NonPublic | BindingFlags.Static);
            FieldInfo owner = typeof(JTLib.cStartData).GetField("jtdbowner", BindingFlags.NonPublic | BindingFlags.Static);
            object oldlevels = levels.GetValue(null), oldowner = owner.GetValue(null);
            levels.SetValue(null, 10);
            // Making the test user the database owner, as the summary above requires.
            owner.SetValue(null, JTLib.cStartData.JTUser);
            try
            {
                DataTable table = list(conn);
                Assert.NotNull(table);
                // Filters by the unique k1 and expects the tenth code column to hold "10".
                Assert.Equal("10", table.Select("k1 = '" + k1 + "'")[0]["k10"]);
            }
            finally
            {
                levels.SetValue(null, oldlevels);
                owner.SetValue(null, oldowner);
            }
        }

        [Fact]
        public void RiskAnalysisMayBeCopiedOntoItsRiskObject()
        {
            cDBConn conn = Logon();
            // Only the node fields matter here: an "ANALYSE" node of type "ROS" pasted as a copy
            // onto an "ANALYSEOBJ" node of category "ROSOBJ" must be allowed.
            var analysis = new cNodeType(conn) { NodeCode = "1", NodeType = "ANALYSE", ObjectCatType = "ROS" };
            var target = new cNodeType(conn) { NodeCode = "2", NodeType = "ANALYSEOBJ", ObjectCategory = "ROSOBJ" };
            Assert.True(cClipBoard.PasteAllowed(analysis, target, "Copy"));
        }

        [Fact]
        public void NewEquipmentOfTenCodesGoesToLevelTenUnderItsParent()
        {
            cDBConn conn = Logon();
            int parent = DatabaseStandIn.NewNumber();
            string k1 = "N" + parent % 100000;
            // The parent holds the first nine codes at level 9. The new item below repeats them
            // and adds a tenth, so it belongs one level down under this parent.
            Insert(conn, "insert into utstyr (objid, kategori, nivaa, k1, k2, k3, k4, k5, k6, k7, k8, k9, navn) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                parent, "U", 9, k1, "2", "3", "4", "5", "6", "7", "8", "9", "Pumpe");
            FieldInfo owner = typeof(JTLib.cStartData).GetField("jtdbowner", BindingFlags.NonPublic | BindingFlags.Static);
            object oldowner = owner.GetValue(null);
            // The test user is made the database owner for the save, and the old value is restored
            // in finally.
            owner.SetValue(null, JTLib.cStartData.JTUser);
            try
            {
                var eq = new cEquipment(conn, "U", 0);
                eq.NewObject("0", "U", null);
                DataRow row = eq.DSObject.Tables["utstyr"].Rows[0];
                string[] codes = { k1, "2", "3", "4", "5", "6", "7", "8", "9", "10" };
                for (int i = 0; i < 10; i++)
                    row["k" + (i + 1)] = codes[i];
                row["navn"] = "Lager";
                // The object is saved in "List" mode.
                eq.ObjectMode = "List";
                Assert.Equal("OK", eq.Save());
                int n = -1;
                // One row must match all of: the same k1, k10 "10", level 10 and parent_objid set
                // to the parent's objid.
                Assert.Equal("OK", conn.GetInteger("select count(*) from utstyr where k1 = '" + k1 + "' and k10 = '10' and nivaa = 10 and parent_objid = " + parent, ref n));
                Assert.Equal(1, n);
            }
            finally
            {
                owner.SetValue(null, oldowner);
            }
        }

        [Fact]
        public void SparePartListOfTenLevelsShowsTheTenthCode()
        {
            AssertTenthCodeListed(conn => new cEquipWithRelSpareDataList(conn, new ArrayList(), new ArrayList()).DSEquipWithSpare.Tables["equipwithspare"]);
        }

        [Fact]
        public void JobSpecificationListOfTenLevelsShowsTheTenthCode()
        {
            AssertTenthCodeListed(conn => new cEquipWithRelWOSDataList(conn, new ArrayList(), new ArrayList()).DSEquipWithWOS.Tables["equipwithwos"]);
        }

        [Fact]
        public void GenericListReportTakesTextInALiteralAndZeroForAnEmptyNumber()
        {
            cDBConn conn = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            Insert(conn, "insert into utstyr (objid, kategori, nivaa, k1, navn) values (?, ?, ?, ?, ?)", equipment, "U", 1, "G" + equipment % 100000, "Pumpe " + equipment);
            // The text after "{_}" names the result table, which is read below as
            // DSData.Tables["utstyrsliste"].
            string report = "GEN" + equipment + "{_}utstyrsliste";
            Insert(conn, "insert into objekter (objectid, kategori, kode, merk) values (?, ?, ?, ?)", DatabaseStandIn.NewNumber(), "RAPPORTER", report,
                "select navn from utstyr where navn like '%{navn}%' and objid = {objid} and nivaa >= {nivaa}");
            var where = new ArrayList
            {
                new cObject.PanQuery { fieldname = "navn", fieldvalue = "Pumpe" },
                new cObject.PanQuery { fieldname = "objid", fieldvalue = equipment.ToString() },
                new cObject.PanQuery { fieldname = "nivaa", fieldvalue = "" },
            };

            DataTable table = new cGenericListReport(conn, report, where, new ArrayList()).DSData.Tables["utstyrsliste"];
            Assert.NotNull(table);
            Assert.Equal("Pumpe " + equipment, table.Rows[0]["navn"]);
        }

        [Fact]
        public void LevelNameIsTheCodeAndNameOfTheEquipmentAtThatLevel()
        {
            cDBConn conn = Logon();
            int top = DatabaseStandIn.NewNumber(), room = DatabaseStandIn.NewNumber();
            string k1 = "H" + top % 100000;
            // Level 1 "Bygg" and level 2 "Rom" share k1, which ties the room to its building.
            Insert(conn, "insert into utstyr (objid, navn, kategori, nivaa, k1) values (?, ?, ?, ?, ?)", top, "Bygg", "U", 1, k1);
            Insert(conn, "insert into utstyr (objid, navn, kategori, nivaa, k1, k2) values (?, ?, ?, ?, ?, ?)", room, "Rom", "U", 2, k1, "R1");
            var plan = new DataTable("t100jobbplan");
            plan.Columns.Add("objid");
            // Only objid is read from the row; it points at the room.
            DataRow row = plan.Rows.Add(room);

            // The level names are FDVSQL's lookup, which reads the newer start data.
            FDVLib.cStartData.UseCodeAndName = "0";
            // With "0", the building resolves through the shared k1 and reads as code, dash and
            // name, for example "H12345-Bygg".
            Assert.Equal(k1 + "-Bygg", cCommonSQL.EquipmentLevelNameFromCode(conn, row, null, "1"));
            Assert.Equal("R1-Rom", cCommonSQL.EquipmentLevelNameFromCode(conn, row, null, "2"));
            // With "2" only the name is shown. The room has no level 3, so level 3 is empty.
            FDVLib.cStartData.UseCodeAndName = "2";
            Assert.Equal("Rom", cCommonSQL.EquipmentLevelNameFromCode(conn, row, null, "2"));
            Assert.Equal("", cCommonSQL.EquipmentLevelNameFromCode(conn, row, null, "3"));
        }

        [Fact]
        public void NewMeasuringParametersCountDownFromTheLowestNumber()
        {
            cDBConn conn = Logon();
            // Placed far below other numbers: NewNumber 1234567 gives 34567, so lowest is
            // -1500034567, and the new rows must get -1500034568 and -1500034569.
            int lowest = -1500000000 - DatabaseStandIn.NewNumber() % 100000;
            Insert(conn, "insert into t159tilstandsparam (paramnr, beskrivelse_no) values (?, ?)", lowest, "Temperatur");
            try
            {
                var rel = new cRelTables(conn);
                var ds = new DataSet();
                rel.t159tilstandsparam_DataSet(ref ds);
                DataTable table = ds.Tables["t159tilstandsparam"];
                // New rows are added without paramnr; the insert save assigns it by counting down
                // from the lowest number in the table.
                DataRow first = table.Rows.Add();
                first["beskrivelse_no"] = "Trykk";
                DataRow second = table.Rows.Add();
                second["beskrivelse_no"] = "Fuktighet";

                Assert.Equal("OK", rel.Save_t159tilstandsparam_insert(ref ds, "KODE_TMS"));
                Assert.Equal(lowest - 1, Convert.ToInt32(first["paramnr"]));
                Assert.Equal(lowest - 2, Convert.ToInt32(second["paramnr"]));
            }
            finally
            {
                int rows = 0;
                // Deletes the seeded row and any rows the save made, all of them at or below
                // lowest.
                conn.NewNonQueryCommand("delete from t159tilstandsparam where paramnr <= " + lowest);
                conn.ExecuteNonQuerySQL(ref rows);
            }
        }

        [Fact]
        public void ArticleLineKeepsItsTypedQuantity()
        {
            cDBConn conn = Logon();
            int job = DatabaseStandIn.NewNumber();
            var ds = new DataSet();
            // Builds the t135ressurser table with the columns the save expects.
            DataTable lines = JTLib.HelpClasses.CreateDataTable("t135ressurser");
            ds.Tables.Add(lines);
            DataRow line = lines.NewRow();
            line["restype"] = "R";
            line["kode"] = "A" + job;
            // The estimate is 1 and the typed quantity is 3, so the check below shows the typed 3
            // is stored as antall rather than being replaced by the estimate.
            line["antall_est"] = 1.0;
            line["antall"] = 3.0;
            lines.Rows.Add(line);

            Assert.Equal("OK", new cRelTables(conn).Save_t135ressurser_insert(ref ds, "J", "P", job.ToString(), DateTime.Now, DateTime.Now));
            int n = -1;
            Assert.Equal("OK", conn.GetInteger("select count(*) from t135ressurser where objectid = " + job + " and antall = 3 and antall_est = 1", ref n));
            Assert.Equal(1, n);
        }

        [Fact]
        public void WorkOrderMailedWithoutApprovalStatusIsNotMailedAgain()
        {
            cDBConn conn = Logon();
            // Mailed when its approval status was empty: the stored "status;systemstatus" is "3;".
            int job = DatabaseStandIn.NewNumber();
            // Columns are given as name, type, value triples. epost_status "3;" together with
            // status_k "3" and no system status marks the order as already mailed, so MailNode
            // must be null.
            DatabaseStandIn.Insert(conn, "t24jobb_historikk", "objectid", "int", job, "objid", "int", DatabaseStandIn.NewNumber(), "navn", "varchar2", "Smøring",
                "status_k", "varchar2", "3", "epost_status", "varchar2", "3;");
            Assert.Null(new AutoMail(new cJob(conn, job.ToString())).MailNode);
        }

        [Fact]
        public void OpenWorkOrderOfACalendarSpecificationIsPlannedAsCalendarControlled()
        {
            cDBConn conn = Logon();
            // The specification is calendar-controlled ("styringstype" "1") with an interval of
            // one "UKE". The open job, status "A" and system status "P", is planned three days
            // ahead.
            int equipment = RegisterReachTests.NewEquipment(DatabaseStandIn.NewKey("Vifte ")), js = DatabaseStandIn.NewNumber(), job = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(conn, "t29jobb_spesifikasjon", "objectid", "int", js, "objid", "int", equipment, "jobbspes_k", "varchar2", DatabaseStandIn.NewKey("JS"),
                "ovskrift", "varchar2", "Service", "styringstype", "varchar2", "1", "tidant_forf", "int", 1, "hvatid_forf", "varchar2", "UKE");
            DatabaseStandIn.Insert(conn, "t24jobb_historikk", "objectid", "int", job, "objid", "int", equipment, "js_objectid", "int", js, "navn", "varchar2", "Service",
                "status_k", "varchar2", "A", "systemstatus", "varchar2", "P", "plan_dato", "date", DateTime.Today.AddDays(3));
            try
            {
                // using disposes the generator once it has planned this one job.
                using (var plan = new WELDEBEX.Jobbplangenerering.GenJobbPlan())
                    Assert.Equal("OK", plan.GenererForJobb(job.ToString()));
                var rows = new DataTable();
                Assert.Equal("OK", conn.GetDataTable(ref rows, "select styring from t100jobbplan where objectid = " + job));
                Assert.Equal("KALENDER", rows.Rows[0]["styring"].ToString());
            }
            finally
            {
                int rows = 0;
                // The plan row goes first, then the job, then the specification and the equipment,
                // so each row is removed before a row it refers to by id.
                foreach (string sql in new[] { "delete from t100jobbplan where objectid = " + job, "delete from t24jobb_historikk where objectid = " + job,
                    "delete from t29jobb_spesifikasjon where objectid = " + js, "delete from utstyr where objid = " + equipment })
                {
                    conn.NewNonQueryCommand(sql);
                    conn.ExecuteNonQuerySQL(ref rows);
                }
            }
        }

        /// <summary>
        /// The older windows' field check query on the window's object (p_objectid_p) reads that
        /// object's row, whatever code is typed in the field (cCodeDescription.ValidateCode).
        /// </summary>
        [Fact]
        public void CheckQueryReadsTheRowOfTheWindowsObject()
        {
            cDBConn conn = Logon();
            int js = DatabaseStandIn.NewNumber();
            Insert(conn, "insert into t29jobb_spesifikasjon (objectid, objid, ovskrift) values (?, ?, ?)", js, DatabaseStandIn.NewNumber(), "Vask");
            string description = null;
            // The typed code "7" matches nothing; the description must still come from the row
            // whose objectid is js, which replaces p_objectid_p.
            Assert.Equal("OK", new cCodeDescription(conn).ValidateCode("DSP", "select ovskrift from t29jobb_spesifikasjon where objectid = p_objectid_p", js.ToString(), "7", ref description));
            Assert.Equal("Vask", description);
        }

        /// <summary>
        /// The older lists' column RELTAB_INTERV shows the interval of the analysis's last
        /// revision, and that of the analysis itself when it has no revision (revision null).
        /// </summary>
        [Fact]
        public void RelTabIntervalIsTheLastRevisionsInterval()
        {
            cDBConn conn = Logon();
            int analysis = DatabaseStandIn.NewNumber(), revised = DatabaseStandIn.NewNumber();
            // The analysis has an interval of 3 "M", and its revision (linked through
            // rcm_revisjoner, number "1") has 6 "M".
            Insert(conn, "insert into rcm_vedltilt (analyse_id, vedltilt_id, interv, interv_enh) values (?, 0, ?, ?)", analysis, 3, "M");
            Insert(conn, "insert into rcm_vedltilt (analyse_id, vedltilt_id, interv, interv_enh) values (?, 0, ?, ?)", revised, 6, "M");
            Insert(conn, "insert into rcm_revisjoner (analyse_id, rev_analyse_id, revisjon) values (?, ?, ?)", analysis, revised, "1");

            // The expected text is built with IntervalText itself, so only which interval is
            // picked is checked, not its format.
            Assert.Equal(cAnalysis.IntervalText(conn, null, null, "6", "M", null), cAnalysis.RelTabIntervalText(conn, "RELTAB_INTERV", analysis.ToString(), "1"));
            Assert.Equal(cAnalysis.IntervalText(conn, null, null, "3", "M", null), cAnalysis.RelTabIntervalText(conn, "RELTAB_INTERV", analysis.ToString(), null));
        }
    }
}
