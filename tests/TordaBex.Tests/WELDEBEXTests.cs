/*
 * Exercises WELDEBEX's business classes directly against the database. Most tests begin with
 * Logon, which connects through cDBConn and sets the static start data before the classes are
 * built. The tests that need the whole program setup open BehindLicence instead and use the
 * connection it makes active. NewJob and NewJobSpes each save one record on a given equipment
 * number and return the object; later reads and static calls use its ObjectID. Rows inserted under
 * the tests' own keys are deleted in finally blocks.
 */
using System;
using System.Data;
using JTDBConn;
using WELDEBEX;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// WELDEBEX's classes on the database stand-in through JTDBConn's cDBConn: work orders
    /// (cJob), job specifications (cJobSpes), the lookups of cCommonSQL, the code registers of
    /// cCodes, and rules of cAnalysis and cJTGetDataLists.
    /// </summary>
    public class WELDEBEXTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one and the
        /// database is up before anything connects.
        /// </summary>
        public WELDEBEXTests()
        {
            DatabaseStandIn.EnsureStarted();
        }

        /// <summary>
        /// Fails the test at once unless DBStatus reports OK, before anything depends on the
        /// connection. It then stores the connection as the active one, sets a fixed user id and
        /// turns user messages off. These are static settings, so each call replaces what an
        /// earlier test left in them.
        /// </summary>
        private static cDBConn Logon()
        {
            var conn = new cDBConn(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
            Assert.Equal("OK", conn.DBStatus());
            cActiveConn.ActiveConn = conn;
            JTLib.cStartData.JTUser = "M037";
            JTUserMessage.cUserMessage.SuppressMessages = true;
            return conn;
        }

        /// <summary>
        /// n starts at -1, so a value that GetInteger never wrote shows as -1 rather than as a
        /// believable count of zero; the call's status must still be OK.
        /// </summary>
        private static int Count(cDBConn conn, string sql)
        {
            int n = -1;
            Assert.Equal("OK", conn.GetInteger(sql, ref n));
            return n;
        }

        /// <summary>
        /// Creates a job of kind J on the given equipment number and fills name, status and plan
        /// date in the first t24jobb_historikk row. ObjectFound and an OK from Save are both
        /// asserted, so a failed setup stops the calling test here rather than in its own checks.
        /// </summary>
        private static cJob NewJob(cDBConn conn, int equipment, string name, string status)
        {
            var job = new cJob(conn);
            job.NewObject(equipment.ToString(), "J", null);
            Assert.True(job.ObjectFound);
            DataRow row = job.DSObject.Tables["t24jobb_historikk"].Rows[0];
            row["navn"] = name;
            row["status_k"] = status;
            row["plan_dato"] = new DateTime(2026, 3, 1);
            Assert.Equal("OK", job.Save());
            return job;
        }

        /// <summary>
        /// The same pattern for a specification of kind JS in t29jobb_spesifikasjon. Its forfdato
        /// is the due date that JobSpecificationIsCopiedAndMoved expects back from
        /// GetNextDueDateForJS, and which the copy in that test must not carry.
        /// </summary>
        private static cJobSpes NewJobSpes(cDBConn conn, int equipment, string heading)
        {
            var js = new cJobSpes(conn);
            js.NewObject(equipment.ToString(), "JS", null);
            DataRow row = js.DSObject.Tables["t29jobb_spesifikasjon"].Rows[0];
            row["ovskrift"] = heading;
            row["jobbspes_k"] = "SMOR";
            row["forfdato"] = new DateTime(2026, 6, 15);
            row["nedetid"] = 2;
            Assert.Equal("OK", js.Save());
            return js;
        }

        [Fact]
        public void JobIsSavedReadAndExecuted()
        {
            cDBConn conn = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            cJob job = NewJob(conn, equipment, "Skift filter", "C");

            // A fresh cJob that reads by ObjectID checks what was stored, not what the creating
            // instance still holds.
            var read = new cJob(conn, job.ObjectID);
            Assert.True(read.ObjectFound);
            Assert.Equal("Skift filter", read.ObjectName);
            Assert.Equal(equipment.ToString(), read.EquipmentObjid);
            // Only status_k C was set, yet the stored row must carry systemstatus P, and the job
            // counts as planned and not executed.
            Assert.Equal("P", read.DSObject.Tables["t24jobb_historikk"].Rows[0]["systemstatus"]);
            Assert.False(read.IsExecuted());
            Assert.True(read.IsPlanned());
            Assert.Equal(new DateTime(2026, 3, 1), read.JobDate());

            read.ExecuteJob();
            Assert.Equal("OK", read.Save());
            var done = new cJob(conn, job.ObjectID);
            Assert.Equal("U", done.JobStatus);
            Assert.True(done.IsExecuted());
            // An executed job refuses deletion through DeleteAllowed(false) until ForceDelete is
            // set on the same instance.
            Assert.False(done.DeleteAllowed(false));
            done.ForceDelete = true;
            Assert.True(done.DeleteAllowed(false));
        }

        [Fact]
        public void DeleteJobRemovesAnOpenJobButKeepsAnExecutedOne()
        {
            cDBConn conn = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            cJob open = NewJob(conn, equipment, "Åpen", "C");
            cJob executed = NewJob(conn, equipment, "Utført", "U");

            // DeleteJob needs only the job's id in NodeCode. The open job (C) goes with OK, while
            // the executed one (U) gets CANCEL and its row stays.
            cNodeType node = new cNodeType(conn) { NodeCode = open.ObjectID };
            Assert.Equal("OK", cJob.DeleteJob(conn, ref node));
            Assert.Equal(0, Count(conn, "select count(*) from t24jobb_historikk where objectid = " + open.ObjectID));

            node = new cNodeType(conn) { NodeCode = executed.ObjectID };
            Assert.Equal("CANCEL", cJob.DeleteJob(conn, ref node));
            Assert.Equal(1, Count(conn, "select count(*) from t24jobb_historikk where objectid = " + executed.ObjectID));
        }

        [Fact]
        public void JobFromJobSpecificationTakesItsValues()
        {
            cDBConn conn = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            // The specification sits on a different equipment number from the job's node. So the
            // objid check shows the job takes its equipment from the second node and not from the
            // specification.
            cJobSpes js = NewJobSpes(conn, DatabaseStandIn.NewNumber(), "Smør lager");

            DataSet saved;
            var job = new cJob(conn, new cNodeType(conn) { NodeCode = js.ObjectID }, new cNodeType(conn) { NodeCode = equipment.ToString() }, out saved, true, "C");
            Assert.True(job.ObjectFound);
            var read = new cJob(conn, job.ObjectID);
            DataRow row = read.DSObject.Tables["t24jobb_historikk"].Rows[0];
            Assert.Equal("Smør lager", row["navn"]);
            Assert.Equal("SMOR", row["jobbspes_k"]);
            Assert.Equal(js.ObjectID, row["js_objectid"].ToString());
            Assert.Equal(equipment.ToString(), row["objid"].ToString());
            Assert.Equal("C", read.JobStatus);
            // The out DataSet must be the very instance the job holds as DSObject.
            Assert.Same(job.DSObject, saved);
        }

        [Fact]
        public void JobFromAFilledRowIsSavedWithItsText()
        {
            cDBConn conn = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            // The source row carries only objid and navn; status H and the text are passed beside
            // it, and all four must appear in the saved job.
            var row = new DataTable();
            row.Columns.Add("objid", typeof(int));
            row.Columns.Add("navn", typeof(string));
            row.Rows.Add(equipment, "Historisk jobb");

            DataSet saved;
            var job = new cJob(conn, row.Rows[0], out saved, "H", "Utfort etter plan");
            var read = new cJob(conn, job.ObjectID, false);
            DataRow r = read.DSObject.Tables["t24jobb_historikk"].Rows[0];
            Assert.Equal("Historisk jobb", r["navn"]);
            Assert.Equal("H", r["status_k"]);
            Assert.Equal(equipment.ToString(), r["objid"].ToString());
            Assert.Equal("Utfort etter plan", r["tekst"]);
        }

        [Fact]
        public void ArticleIsRelatedToTheJobsEquipmentOnce()
        {
            cDBConn conn = Logon();
            int equipment = DatabaseStandIn.NewNumber();
            cJob job = NewJob(conn, equipment, "Bytt pakning", "C");
            string article = DatabaseStandIn.NewKey("A");

            // Relating the same article twice returns OK both times but leaves exactly one
            // t15erstatnings_del row for the job's equipment.
            Assert.Equal("OK", cJob.AddArticleRelationToEquip(conn, article, job.ObjectID, "J"));
            Assert.Equal("OK", cJob.AddArticleRelationToEquip(conn, article, job.ObjectID, "J"));
            Assert.Equal(1, Count(conn, "select count(*) from t15erstatnings_del where objid = " + equipment + " and resdel_k = '" + article + "'"));
        }

        [Fact]
        public void JobSpecificationIsCopiedAndMoved()
        {
            cDBConn conn = Logon();
            int from = DatabaseStandIn.NewNumber(), copyTo = DatabaseStandIn.NewNumber(), moveTo = DatabaseStandIn.NewNumber();
            cJobSpes js = NewJobSpes(conn, from, "Kontroller vifte");

            // The copy on copyTo must have the same heading and an empty forfdato, while the
            // source keeps its due date.
            Assert.Equal("OK", cJobSpes.CopyJobSpesToEquipment(conn, js.ObjectID, copyTo.ToString(), false, true));
            Assert.Equal(1, Count(conn, "select count(*) from t29jobb_spesifikasjon where objid = " + copyTo + " and ovskrift = 'Kontroller vifte' and forfdato is null"));

            DateTime due = DateTime.MinValue;
            Assert.True(cJobSpes.GetNextDueDateForJS(conn, js.ObjectID, ref due));
            Assert.Equal(new DateTime(2026, 6, 15), due);
            Assert.False(cJobSpes.GetLastExecutedDateForJS(conn, js.ObjectID, ref due));

            Assert.Equal("OK", cJobSpes.MoveJobSpesFromToEquipment(conn, js.ObjectID, moveTo.ToString()));
            Assert.Equal(moveTo.ToString(), new cJobSpes(conn, js.ObjectID).EquipmentObjid);
        }

        [Fact]
        public void PreviousJobOrderIsTheLastExecutedJobOfTheSpecification()
        {
            cDBConn conn = Logon();
            cJobSpes js = NewJobSpes(conn, DatabaseStandIn.NewNumber(), "Inspiser tak");
            var node = new cNodeType(conn) { NodeCode = js.ObjectID };
            DataSet saved;
            // Two executed jobs (U) are made, the first with the earlier pabegynt_dato, followed
            // by one open job (C).
            var first = new cJob(conn, node, null, out saved, false, "U");
            first.DSObject.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"] = new DateTime(2025, 1, 10);
            Assert.Equal("OK", first.Save());
            var second = new cJob(conn, node, null, out saved, false, "U");
            second.DSObject.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"] = new DateTime(2026, 1, 10);
            Assert.Equal("OK", second.Save());
            var open = new cJob(conn, node, null, out saved, true, "C");

            // For JS, the previous order is the executed job started last, the second. For JH,
            // given the second job, it is the executed job before it, the first. An id of "0"
            // gives an empty string.
            Assert.Equal(second.ObjectID, cJob.GetPreviousJobOrder(conn, js.ObjectID, "JS"));
            Assert.Equal(first.ObjectID, cJob.GetPreviousJobOrder(conn, second.ObjectID, "JH"));
            Assert.Equal("", cJob.GetPreviousJobOrder(conn, "0", "JS"));

            int planned = -1;
            // The count must be 3, so the two executed jobs are counted along with the open one.
            Assert.Equal("OK", cJobSpes.AnyPlannedJobsForJobspes(conn, ref node, ref planned));
            Assert.Equal(3, planned);
        }

        [Fact]
        public void DeleteJobSpesRemovesTheSpecification()
        {
            cDBConn conn = Logon();
            cJobSpes js = NewJobSpes(conn, DatabaseStandIn.NewNumber(), "Rens sluk");
            var node = new cNodeType(conn) { NodeCode = js.ObjectID };
            Assert.Equal("OK", cJobSpes.DeleteJobSpes(conn, ref node));
            Assert.Equal(0, Count(conn, "select count(*) from t29jobb_spesifikasjon where objectid = " + js.ObjectID));
        }

        [Fact]
        public void MissingJobSpecificationIsNotCopied()
        {
            cDBConn conn = Logon();
            // The test relies on no specification having id "0"; the call then reports
            // DBEOBJECTNOTFOUND instead of OK.
            Assert.Equal("DBEOBJECTNOTFOUND", cJobSpes.CopyJobSpesToEquipment(conn, "0", "1", false, false));
        }

        [Fact]
        public void JobStatusNameOrTheCodeItself()
        {
            cDBConn conn = Logon();
            JTLib.cStartData.UserLanguage = "Norsk";
            // "Z" plus at most five digits keeps the code within its 10-character parameter; for
            // example, number 1234567 gives "Z34567".
            string code = "Z" + (DatabaseStandIn.NewNumber() % 100000);
            int rows = 0;
            conn.NewInsertCommand("insert into jtjobbstatusnavn (kode, beskrivelse_no) values (?, ?)");
            conn.NewParameterValue("Insert", "kode", "varchar2", 10, code);
            conn.NewParameterValue("Insert", "beskrivelse_no", "varchar2", 255, "Pågår");
            Assert.Equal("OK", conn.ExecuteInsertSQL(ref rows));
            // The status names are FDVSQL's lookup, which reads through the active database as the start sets it.
            CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler = conn;

            // A code that has a name returns that name; an unknown code such as Q9 comes back
            // unchanged.
            Assert.Equal("Pågår", cCommonSQL.JobStatus(conn, code));
            Assert.Equal("Q9", cCommonSQL.JobStatus(conn, "Q9"));
        }

        [Fact]
        public void CauseCodeIsSavedThroughTheCodeRegister()
        {
            cDBConn conn = Logon();
            string code = "C" + (DatabaseStandIn.NewNumber() % 100000);
            // The code registers are FDVSQL's class, held here as the older classes' cObject.
            cObject codes = new FDVSQL.cCodes(conn, "KODE_ARSAK");
            // The row is added to the register's own DataSet, so its Save has to insert it; the
            // count then checks code and description together.
            DataRow row = codes.DSObject.Tables["t124arsak"].NewRow();
            row["arsak_k"] = code;
            row["beskrivelse_no"] = "Slitasje";
            row["status_k"] = "A";
            codes.DSObject.Tables["t124arsak"].Rows.Add(row);

            Assert.Equal("OK", codes.Save());
            Assert.Equal(1, Count(conn, "select count(*) from t124arsak where arsak_k = '" + code + "' and beskrivelse_no = 'Slitasje'"));
        }

        [Fact]
        public void MovedFolderKeepsItsNames()
        {
            cDBConn conn = Logon();
            JTLib.cStartData.UserLanguage = "Norsk";
            int folder = DatabaseStandIn.NewNumber();
            WeldebexMembersTests.Insert(conn, "insert into objekter (objectid, parent_objectid, kategori, navn, navn_no, navn_en, kode, timestamp) values (?, ?, ?, ?, ?, ?, ?, ?)",
                folder, 1, "M", "Mappe", "Mappe", "Folder", "F" + folder, "1");

            // The folder is inserted under parent 1 and moved to 0; the move must leave navn and
            // navn_en as they were inserted.
            Assert.Equal("OK", new cObject(conn).UpdateParent(folder.ToString(), "0"));
            Assert.Equal(1, Count(conn, "select count(*) from objekter where objectid = " + folder + " and parent_objectid = 0 and navn = 'Mappe' and navn_en = 'Folder'"));
        }

        [Fact]
        public void SetupRowWithALongCategoryIsUpdated()
        {
            cDBConn conn = Logon();
            // The remainder keeps at most eight digits, so the category is at most 16 characters;
            // for example, 123456789 gives KATEGORI23456789.
            string category = "KATEGORI" + DatabaseStandIn.NewNumber() % 100000000;
            WeldebexMembersTests.Insert(conn, "insert into objektkonfig (kategori, nivaa, type, navn) values (?, ?, ?, ?)", category, 1, "U", "Klasse");
            try
            {
                var ds = new DataSet();
                Assert.Equal("OK", conn.GetDataSet(ref ds, "objektkonfig", "select * from objektkonfig where kategori = '" + category + "'"));
                ds.Tables["objektkonfig"].Rows[0]["navn"] = "Endret";
                DataTable status = null, errors = null;

                // Only navn of a loaded row changes, so SaveSetupData must write an update rather
                // than an insert.
                Assert.Equal("OK", new cObjectConfig().SaveSetupData(conn, ref ds, ref status, ref errors));
                Assert.Equal(1, Count(conn, "select count(*) from objektkonfig where kategori = '" + category + "' and navn = 'Endret'"));
            }
            finally
            {
                int rows = 0;
                conn.NewNonQueryCommand("delete from objektkonfig where kategori = '" + category + "'");
                conn.ExecuteNonQuerySQL(ref rows);
            }
        }

        [Fact]
        public void SetupSaveReportsAnEarlierTableThatFails()
        {
            cDBConn conn = Logon();
            string category = "KATEGORI" + DatabaseStandIn.NewNumber() % 100000000;
            string type = "T" + DatabaseStandIn.NewNumber();
            WeldebexMembersTests.Insert(conn, "insert into objektkonfig (kategori, nivaa, type, navn) values (?, ?, ?, ?)", category, 1, "U", "Klasse");
            try
            {
                var ds = new DataSet();
                Assert.Equal("OK", conn.GetDataSet(ref ds, "objektkonfig", "select * from objektkonfig where kategori = '" + category + "'"));
                Assert.Equal("OK", conn.GetDataSet(ref ds, "jt_felttyper", "select * from jt_felttyper where felttype = '" + type + "'"));
                // The first table gets a row whose key is saved already, the last a new one.
                ds.Tables["objektkonfig"].Rows.Add(ds.Tables["objektkonfig"].Rows[0].ItemArray);
                DataRow row = ds.Tables["jt_felttyper"].NewRow();
                row["felttype"] = type;
                row["navn"] = "Felt";
                ds.Tables["jt_felttyper"].Rows.Add(row);
                DataTable status = null, errors = null;

                // The save reports failure for the objektkonfig row that repeats a stored key.
                // Even so, the new jt_felttyper row must be in the database, so the later table is
                // written although the earlier one fails.
                Assert.NotEqual("OK", new cObjectConfig().SaveSetupData(conn, ref ds, ref status, ref errors));
                Assert.Equal(1, Count(conn, "select count(*) from jt_felttyper where felttype = '" + type + "'"));
            }
            finally
            {
                int rows = 0;
                conn.NewNonQueryCommand("delete from objektkonfig where kategori = '" + category + "'");
                conn.ExecuteNonQuerySQL(ref rows);
                conn.NewNonQueryCommand("delete from jt_felttyper where felttype = '" + type + "'");
                conn.ExecuteNonQuerySQL(ref rows);
            }
        }

        /// <summary>
        /// Requests (ANMODN) saved one by one with numbering off (no AUT_BEST) and no number typed:
        /// the second counts on from the first.
        /// </summary>
        [Fact]
        public void RequestsSavedOneByOneGetTheirOwnNumbers()
        {
            string[] saved = new string[2];
            using (BehindLicence.Open("FENRIVIO"))
            {
                try
                {
                    for (int i = 0; i < 2; i++)
                    {
                        var request = new cOrder(cActiveConn.ActiveConn);
                        // Each pass saves a fresh request without setting its number, so Save has
                        // to assign the ObjectID.
                        request.NewObject("0", "ANMODN", null);
                        Assert.Equal("OK", request.Save());
                        saved[i] = request.ObjectID;
                    }
                    // The ids must be consecutive: if the first request is saved as 4711, the
                    // second must be 4712.
                    Assert.Equal(int.Parse(saved[0]) + 1, int.Parse(saved[1]));
                }
                finally
                {
                    int rows = 0;
                    cActiveConn.ActiveConn.NewNonQueryCommand("delete from t09bestilling where bestref_k in ('" + saved[0] + "', '" + saved[1] + "')");
                    cActiveConn.ActiveConn.ExecuteNonQuerySQL(ref rows);
                }
            }
        }

        [Fact]
        public void OrderWithADeletedLineIsRequested()
        {
            cDBConn conn = Logon();
            string order = "B" + DatabaseStandIn.NewNumber();
            // Sets up one approved order at status O with two lines at status O.
            WeldebexMembersTests.Insert(conn, "insert into t09bestilling (bestref_k, status, bestilling_godkjent, timestamp) values (?, ?, ?, ?)", order, "O", "J", 1);
            WeldebexMembersTests.Insert(conn, "insert into t10bestillings_linje (bestref_k, indeks, antall, status) values (?, ?, ?, ?)", order, 1, 2.0, "O");
            WeldebexMembersTests.Insert(conn, "insert into t10bestillings_linje (bestref_k, indeks, antall, status) values (?, ?, ?, ?)", order, 2, 5.0, "O");
            var read = new cOrder(conn, order);
            DataTable lines = read.DSObject.Tables["t10bestillings_linje"];
            Assert.Equal(2, lines.Rows.Count);
            lines.Select("indeks = 2")[0].Delete();

            read.SetReceivedStatus("Requested");
            Assert.Equal("F", read.DSObject.Tables["t09bestilling"].Rows[0]["status"]);
            Assert.Equal("F", lines.Select("indeks = 1")[0]["status"]);
        }

        [Fact]
        public void CourseTextStillBeingTypedIsSaved()
        {
            cDBConn conn = Logon();
            string course = "K" + DatabaseStandIn.NewNumber();
            WeldebexMembersTests.Insert(conn, "insert into t226kurs (kurs_k, kategori, beskrivelse_no) values (?, ?, ?)", course, "KURS", "Førstehjelp");
            var courses = new cQualification(conn);
            courses.GetData("");
            DataRow row = courses.DSObject.Tables["t226kurs"].Select("kurs_k = '" + course + "'")[0];
            // Without EndEdit, the new text is only the row's proposed version, while its current
            // version keeps the old one. The save must still store the new text.
            row.BeginEdit();
            row["beskrivelse_no"] = "Hjertestarter";

            Assert.Equal("OK", courses.Save());
            Assert.Equal(1, Count(conn, "select count(*) from t226kurs where kurs_k = '" + course + "' and beskrivelse_no = 'Hjertestarter'"));
        }

        [Fact]
        public void WorkOrderLayoutOfAStatusWithoutOneEndsEmpty()
        {
            cDBConn conn = Logon();
            var ds = new DataSet();
            string resolution = "DEFAULT";
            string variant;
            // The setup has no J layout STDP or STDU; the owner's fallback ends there.
            Assert.Equal("OK", cCommonSQL.GetMainSetup(conn, false, ref ds, JTLib.cStartData.DBOwner, ref resolution, "J", "STDP", out variant));
            Assert.Equal(0, ds.Tables["objektledetekster"].Rows.Count);
        }

        [Fact]
        public void TwoDatabaseJobsAddedTogetherGetTheirOwnIds()
        {
            cDBConn conn = Logon();
            string name = DatabaseStandIn.NewKey("J");
            var jobs = new cDBJobs(conn);
            jobs.GetData("");
            // Both rows are added before a single Save, so their ids must differ although neither
            // row had one set.
            DataTable table = jobs.DSObject.Tables["t184db_jobber"];
            foreach (string suffix in new[] { "1", "2" })
            {
                DataRow row = table.NewRow();
                row["navn"] = name + suffix;
                row["intervall"] = "sysdate+1";
                row["status"] = "Stoppet";
                table.Rows.Add(row);
            }
            try
            {
                Assert.Equal("OK", jobs.Save());
                // name followed by '_' matches name plus exactly one character, here the suffixes
                // 1 and 2.
                Assert.Equal(2, Count(conn, "select count(distinct jobbid) from t184db_jobber where navn like '" + name + "_'"));
            }
            finally
            {
                int rows = 0;
                conn.NewNonQueryCommand("delete from t184db_jobber where navn like '" + name + "_'");
                conn.ExecuteNonQuerySQL(ref rows);
            }
        }

        /// <summary>
        /// A lease read through its object class (LEALEASE): a percentage with two decimals
        /// (lealease.sch_pct, number with scale 2) keeps its decimals.
        /// </summary>
        [Fact]
        public void LeasePercentageWithDecimalsIsReadWhole()
        {
            int lease = DatabaseStandIn.NewNumber();
            using (BehindLicence.Open("FENRIVIO"))
            {
                cDBConn conn = cActiveConn.ActiveConn;
                WeldebexMembersTests.Insert(conn, "insert into lealease (lealease_id, sch_pct) values (?, ?)", lease, 12.5);
                try
                {
                    // Reads through the generic object class with LEALEASE; the value must come
                    // back as 12.5, not rounded to a whole number.
                    var read = new cISYObject(conn, "LEALEASE");
                    read.GetData(lease.ToString());
                    Assert.Equal(12.5, Convert.ToDouble(read.DSObject.Tables["lealease"].Rows[0]["sch_pct"]));
                }
                finally
                {
                    int rows = 0;
                    conn.NewNonQueryCommand("delete from lealease where lealease_id = " + lease);
                    conn.ExecuteNonQuerySQL(ref rows);
                }
            }
        }

        /// <summary>
        /// The data fix per-unit factors. For P, D gives 7.5 hours a unit (2 gives 15) and U gives
        /// 52.5, seven times that. For N, D gives 24 (2 gives 48) and A gives 8760. P with T
        /// returns the amount unchanged, and the unknown type X gives 0.
        /// </summary>
        [Theory]
        [InlineData("P", 2, "T", 2)]
        [InlineData("P", 2, "D", 15)]
        [InlineData("N", 2, "D", 48)]
        [InlineData("P", 1, "U", 52.5)]
        [InlineData("N", 1, "A", 8760)]
        [InlineData("X", 3, "D", 0)]
        public void HoursOfAPeriodFollowPlannedOrCrewTime(string type, double amount, string unit, double hours)
        {
            // An exact comparison of doubles works here because every expected value is a multiple
            // of 0.5 and so is held exactly as a double.
            Assert.Equal(hours, cAnalysis.FindHours(type, amount, unit));
        }
    }
}
