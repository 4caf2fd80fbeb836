using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using FDVStartup;
using Xunit;

namespace TordaBex.Tests
{
    /// <summary>
    /// The start modes (JTAppType) of FDVStart.GetFormType behind the licence check, on rows each
    /// test makes, and the rules they rest on.
    /// </summary>
    public class StartModesTests
    {
        static DatabaseHandler Connect()
        {
            DatabaseStandIn.EnsureStarted();
            return new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password,
                DatabaseStandIn.ProviderType, DatabaseStandIn.Provider);
        }

        static void Execute(DatabaseHandler db, string sql, params object[] values)
        {
            int rows = 0;
            db.NewInsertCommand(sql);
            for (int i = 0; i < values.Length; i++)
            {
                object v = values[i] ?? DBNull.Value;
                string type = v is int ? "int" : v is DateTime ? "date" : "varchar2";
                db.NewParameterValue("Insert", "p" + i, type, type == "varchar2" ? 255 : 0, v);
            }
            Assert.Equal("OK", db.ExecuteInsertSQL(ref rows));
        }

        static DataTable Select(DatabaseHandler db, string sql)
        {
            var ds = new DataSet();
            Assert.Equal("OK", db.GetDataSet(ds, "t", sql));
            return ds.Tables["t"];
        }

        /// <summary>An item of equipment at k1/k2/k3 under its area (k1, k2 ".") and group (k1, k2, k3 "."); its objid.</summary>
        static int NewEquipment(DatabaseHandler db, string altk, out int area, out int group)
        {
            string k1 = DatabaseStandIn.NewKey("A"), k2 = DatabaseStandIn.NewKey("G"), k3 = DatabaseStandIn.NewKey("U");
            area = DatabaseStandIn.NewNumber();
            group = DatabaseStandIn.NewNumber();
            int equipment = DatabaseStandIn.NewNumber();
            Execute(db, "insert into utstyr (objid, navn, kategori, nivaa, k1, k2, k3) values (?, ?, 'U', 1, ?, '.', '.')", area, "Område", k1);
            Execute(db, "insert into utstyr (objid, navn, kategori, nivaa, k1, k2, k3) values (?, ?, 'U', 2, ?, ?, '.')", group, "Gruppe", k1, k2);
            Execute(db, "insert into utstyr (objid, navn, kategori, nivaa, k1, k2, k3, alt_k) values (?, ?, 'U', 3, ?, ?, ?, ?)", equipment, "Pumpe", k1, k2, k3, altk);
            return equipment;
        }

        /// <summary>A work order (t24jobb_historikk, category J) on the equipment; its objectid.</summary>
        static int NewWorkOrder(DatabaseHandler db, int equipment)
        {
            int job = DatabaseStandIn.NewNumber();
            Execute(db, "insert into t24jobb_historikk (objectid, objid, kategori, navn, status_k, systemstatus, plan_dato) values (?, ?, 'J', ?, 'A', 'P', ?)",
                job, equipment, "Skift pakning", DateTime.Today);
            return job;
        }

        static object DetailForm(Form form)
        {
            return Assert.IsType<SeldaNex.cObjectWindow>(form).ObjectForm;
        }

        /// <summary>The program's message of the key as BehindLicence's Prompts name it (closed unanswered).</summary>
        static string Shown(string key)
        {
            return "MessageBoxForm: : " + FDVLib.cJTApplicationText.GetUserMessage(key);
        }

        // ---- Detail windows (cObjectWindow) ----

        [Theory]
        [InlineData("JTShowEquip", "equipment")]
        [InlineData("JTShowAreaForEquip", "area")]
        [InlineData("JTShowGroupForEquip", "group")]
        public void ShowEquipOpensTheEquipmentItsAreaOrItsGroup(string mode, string expected)
        {
            using (var db = Connect())
            {
                string altk = DatabaseStandIn.NewKey("ALT");
                int area, group;
                int equipment = NewEquipment(db, altk, out area, out group);
                int want = expected == "area" ? area : expected == "group" ? group : equipment;
                foreach (string arg in new[] { "objectid=" + equipment, "altK=" + altk })
                    using (var start = BehindLicence.Open(mode, arg))
                    {
                        var form = Assert.IsType<SeldaNex.cEquipForm>(DetailForm(start.Form));
                        Assert.Equal(want.ToString(), form.FormObjectID);
                    }
            }
        }

        [Theory]
        [InlineData("JTShowEquip")]
        [InlineData("JTShowAreaForEquip")]
        [InlineData("JTShowGroupForEquip")]
        [InlineData("JTNewWO")]
        [InlineData("JTNewDefect")]
        [InlineData("ShowWO")]
        [InlineData("ShowHist")]
        [InlineData("ShowDefectList")]
        [InlineData("ShowAOSList")]
        public void AnAltKThatNoEquipmentHasOpensNoWindow(string mode)
        {
            using (var start = BehindLicence.Open(mode, "altK=" + DatabaseStandIn.NewKey("NONE")))
            {
                Assert.Null(start.Form);
                Assert.Equal(new[] { Shown("EQUIPNOTEXISTS") }, start.Prompts);
            }
        }

        [Theory]
        [InlineData("JTViewWO", "Get")]
        [InlineData("JTExecuteWO", "Get_WorkOrderAndExecutePartly")]
        public void ViewWOAndExecuteWOOpenTheWorkOrder(string mode, string jobevent)
        {
            using (var db = Connect())
            {
                int area, group;
                int job = NewWorkOrder(db, NewEquipment(db, DatabaseStandIn.NewKey("ALT"), out area, out group));
                using (var start = BehindLicence.Open(mode, "objectid=" + job))
                {
                    Assert.Empty(start.Prompts);
                    var form = Assert.IsType<SeldaNex.cWorkOrderForm>(DetailForm(start.Form));
                    Assert.Equal(job.ToString(), form.FormObjectID);
                    // Executing partly (status D) leaves the rest as a new job on save.
                    Assert.Equal(mode == "JTExecuteWO", (bool)typeof(SeldaNex.cWorkOrderForm).GetField("b_executepartly", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form));
                }
            }
        }

        [Theory]
        [InlineData("JTNewWO", "t24jobb_historikk")]
        [InlineData("JTNewDefect", "t119feil")]
        public void NewWOAndNewDefectOpenANewRowOnTheEquipment(string mode, string table)
        {
            using (var db = Connect())
            {
                string altk = DatabaseStandIn.NewKey("ALT");
                int area, group;
                int equipment = NewEquipment(db, altk, out area, out group);
                foreach (string arg in new[] { "objectid=" + equipment, "altK=" + altk })
                    using (var start = BehindLicence.Open(mode, arg))
                    {
                        Assert.Empty(start.Prompts);
                        var form = (QuadaNix.cForm)DetailForm(start.Form);
                        Assert.IsType(mode == "JTNewWO" ? typeof(SeldaNex.cWorkOrderForm) : typeof(SeldaNex.cDefectForm), form);
                        Assert.Equal(equipment.ToString(), form.FormDataSet.Tables[table].Rows[0]["objid"].ToString());
                    }
            }
        }

        [Fact]
        public void ViewObjectWithoutAVariantKeepsTheObjectsForm()
        {
            using (var db = Connect())
            {
                int area, group;
                int job = NewWorkOrder(db, NewEquipment(db, DatabaseStandIn.NewKey("ALT"), out area, out group));
                using (var start = BehindLicence.Open("JTViewObject", "objectid=" + job))
                    Assert.IsType<SeldaNex.cWorkOrderForm>(DetailForm(start.Form));
            }
        }

        [Fact]
        public void ShowObjectPropertiesOpensTheEquipment()
        {
            using (var db = Connect())
            {
                int area, group;
                int equipment = NewEquipment(db, DatabaseStandIn.NewKey("ALT"), out area, out group);
                using (var start = BehindLicence.Open("JTShowObjectProperties", "objectid=" + equipment))
                    Assert.Equal(equipment.ToString(), ((QuadaNix.cForm)DetailForm(start.Form)).FormObjectID);
            }
        }

        [Fact]
        public void IDAOppslagOpensTheLocalRecordOfTheArchiveDocument()
        {
            using (var db = Connect())
            {
                string ida = DatabaseStandIn.NewKey("IDA");
                int doc = DatabaseStandIn.NewNumber();
                Execute(db, "insert into t110dok_dokument (objectid, dok_ref, rev, dok_tittel, dok_type, ekstern_ref, reg_som) values (?, ?, '0', ?, 'IDA_REF', ?, 'Dokument')",
                    doc, "IDA-" + ida, "Arkivdokument", ida);
                using (var start = BehindLicence.Open("JTIDAOppslag", "IDAObjid=" + ida))
                    Assert.Equal(doc.ToString(), ((QuadaNix.cForm)Assert.IsType<SeldaNex.cDocForm>(DetailForm(start.Form))).FormObjectID);
                using (var start = BehindLicence.Open("JTIDAOppslag", "IDAObjid=" + DatabaseStandIn.NewKey("IDA")))
                {
                    Assert.Null(start.Form);
                    Assert.Equal(new[] { Shown("DOCNOTFOUND") }, start.Prompts);
                }
            }
        }

        /// <summary>
        /// AddToJTDiary opens the editable list of the incoming register (MOTTAK) with its open
        /// items, filled through ISYMain.UpdateList and the explorer.
        /// </summary>
        [Fact]
        public void AddToJTDiaryListsTheOpenIncomingItems()
        {
            using (var db = Connect())
            {
                string heading = DatabaseStandIn.NewKey("Lekkasje ");
                Execute(db, "insert into t142mottak (melding_id, overskrift, status, dato) values (?, ?, 'R', ?)", DatabaseStandIn.NewNumber(), heading, DateTime.Today);
                using (var start = BehindLicence.Open("AddToJTDiary"))
                {
                    Assert.Empty(start.Prompts);
                    var explorer = WindowParts.All<QuadaNix.cJTExplorerTL>(Assert.IsType<SeldaNex.ISYMain>(start.Form)).First();
                    var list = (DataTable)WindowParts.Field<QuadaNix.cJTListGrid>(explorer, "ctl_listgrid").DataSource;
                    Assert.Contains(list.Rows.Cast<DataRow>(), r => heading.Equals(r["overskrift"]));
                }
            }
        }

        /// <summary>
        /// ShowMyWorkOrders lists the shared user query 814 in an ISYMain list: the planned jobs
        /// of the next 30 days that the user (the log-on's person) has hours on, not the others.
        /// </summary>
        [Fact]
        public void ShowMyWorkOrdersListsTheUsersPlannedJobs()
        {
            using (var db = Connect())
            {
                int mine = DatabaseStandIn.NewNumber(), other = DatabaseStandIn.NewNumber();
                foreach (int job in new[] { mine, other })
                    Execute(db, "insert into t100jobbplan (objectid, jobbnavn, forfdato, systemstatus, status_k) values (?, 'Kontroll', ?, 'P', 'A')", job, DateTime.Today.AddDays(7));
                Execute(db, "insert into t219person_timer (resid, objectid, person_k, timer_est) values (?, ?, 'DRAVORIA', 2)", DatabaseStandIn.NewNumber(), mine);
                try
                {
                    using (var start = BehindLicence.Open("ShowMyWorkOrders"))
                    {
                        Assert.Empty(start.Prompts);
                        var explorer = WindowParts.All<QuadaNix.cJTExplorerTL>(Assert.IsType<SeldaNex.ISYMain>(start.Form)).First();
                        var list = (DataTable)WindowParts.Field<QuadaNix.cJTListGrid>(explorer, "ctl_listgrid").DataSource;
                        var listed = list.Rows.Cast<DataRow>().Select(r => r["objectid"].ToString()).ToList();
                        Assert.Contains(mine.ToString(), listed);
                        Assert.DoesNotContain(other.ToString(), listed);
                    }
                }
                finally
                {
                    // (Rows of the plan without a work order: left, they stay in the owner's Mine arbeidsordre, where Skriv ut arbeidsordre finds no order to print.)
                    Execute(db, "delete from t219person_timer where objectid = ?", mine);
                    Execute(db, "delete from t100jobbplan where objectid in (?, ?)", mine, other);
                }
            }
        }

        /// <summary>
        /// Any other JTAppType is the program's event (cJTEvent.PerformEvent) on the node of
        /// objectid and kategori: Get opens the object's window (shown, so GetFormType gives none).
        /// </summary>
        [Fact]
        public void AnyOtherModeIsTheEventOnTheObjectsNode()
        {
            using (var db = Connect())
            {
                int area, group;
                int equipment = NewEquipment(db, DatabaseStandIn.NewKey("ALT"), out area, out group);
                using (var start = BehindLicence.Open("Get", "objectid=" + equipment, "kategori=U"))
                {
                    Assert.Null(start.Form);
                    Assert.Empty(start.Prompts);
                    var window = Application.OpenForms.OfType<SeldaNex.cObjectWindow>().Last(w => !w.IsDisposed);
                    try
                    {
                        Assert.Equal(equipment.ToString(), Assert.IsType<SeldaNex.cEquipForm>(window.ObjectForm).FormObjectID);
                    }
                    finally
                    {
                        window.Dispose();
                    }
                }
            }
        }

        // ---- Lists of one item of equipment (cJTShowListFromExternal) ----

        /// <summary>
        /// ShowWO, ShowHist, ShowDefectList and ShowAOSList list the work orders (job plan),
        /// executed jobs, defects or job specifications of the equipment (a row each on it, one on
        /// another item), under a heading that names it.
        /// </summary>
        [Theory]
        [InlineData("ShowWO", "insert into t100jobbplan (objectid, objid, jobbnavn, forfdato, systemstatus, status_k, k1, k2, k3) select ?, objid, navn, sysdate, 'P', 'A', k1, k2, k3 from utstyr where objid = ?")]
        [InlineData("ShowHist", "insert into t24jobb_historikk (objectid, objid, kategori, navn, status_k, ferdig_dato) select ?, objid, 'J', navn, 'U', sysdate from utstyr where objid = ?")]
        [InlineData("ShowDefectList", "insert into t119feil (objectid, objid, navn, status, dato) select ?, objid, navn, 'R', sysdate from utstyr where objid = ?")]
        [InlineData("ShowAOSList", "insert into t29jobb_spesifikasjon (objectid, objid, jobbspes_k, ovskrift, status) select ?, objid, navn, navn, 'A' from utstyr where objid = ?")]
        public void ShowListsListTheEquipmentsRows(string mode, string insert)
        {
            using (var db = Connect())
            {
                string altk = DatabaseStandIn.NewKey("ALT");
                int area, group;
                int equipment = NewEquipment(db, altk, out area, out group);
                int mine = DatabaseStandIn.NewNumber(), other = DatabaseStandIn.NewNumber();
                Execute(db, insert, mine, equipment);
                Execute(db, insert, other, group);
                using (var start = BehindLicence.Open(mode, "altK=" + altk))
                {
                    Assert.Empty(start.Prompts);
                    var list = Assert.IsType<QuadaNix.cJTShowListFromExternal>(start.Form);
                    Assert.Contains(list.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<Control>()), c => c.Text.EndsWith(" Pumpe"));
                    var rows = (DataTable)WindowParts.Field<QuadaNix.cJTListGrid>(list, "lov_grid").DataSource;
                    Assert.Equal(new[] { mine.ToString() }, rows.Rows.Cast<DataRow>().Select(r => r["objectid"].ToString()));
                }
            }
        }

        // ---- Modes that give no window or a message ----

        [Theory]
        [InlineData("JTPrintObject")]
        [InlineData("JTShowEiendomProp")]
        public void AnObjectThatDoesNotExistOpensNoWindow(string mode)
        {
            using (var start = BehindLicence.Open(mode, "objectid=" + DatabaseStandIn.NewNumber()))
            {
                Assert.Null(start.Form);
                Assert.Equal(new[] { Shown("NOOBJECT") }, start.Prompts);
            }
        }

        /// <summary>
        /// ISYDravoRiaInstall opens the install window before any log-on (StartDravoRia with the
        /// mode alone): no connection is made, and the window starts its log (isyjtlog.log beside
        /// the program, here the test host, whose file is put back as it was).
        /// </summary>
        [Fact]
        public void InstallOpensBeforeLogOn()
        {
            string log = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "isyjtlog.log");
            byte[] kept = File.Exists(log) ? File.ReadAllBytes(log) : null;
            Hashtable args = FDVLib.cStartData.JTArgs;
            string appType = FDVLib.cStartData.JTAppType, appPath = FDVLib.cStartData.ApplicationPath, dataPath = FDVLib.cStartData.DataDirectory;
            DatabaseHandler active = ActiveDatabase.DatabaseHandler;
            try
            {
                FDVLib.cStartData.JTArgs = new Hashtable();
                using (Form form = FDVStart.StartDravoRia(new[] { "JTAppType=ISYDravoRiaInstall" }, Application.ExecutablePath, "", true))
                {
                    Assert.IsType<SeldaNex.ISYDravoRiaInstall>(form);
                    Assert.Same(active, ActiveDatabase.DatabaseHandler);
                    Assert.StartsWith("Start installing", File.ReadAllText(log).Substring(kept == null ? 0 : kept.Length));
                }
            }
            finally
            {
                if (kept == null) File.Delete(log); else File.WriteAllBytes(log, kept);
                ActiveDatabase.DatabaseHandler = active;
                FDVLib.cStartData.JTArgs = args;
                FDVLib.cStartData.JTAppType = appType;
                FDVLib.cStartData.ApplicationPath = appPath;
                FDVLib.cStartData.DataDirectory = dataPath;
            }
        }

        // ---- Linking outside documents ----

        // ---- The rules under the modes ----

        /// <summary>
        /// UpdateExternalEquipmentPaths opens no window; without the TekØk module (TEKOK, not in
        /// this install's t131moduler) it reads nothing and logs its run (no jobs) in db_job_status.
        /// </summary>
        [Fact]
        public void UpdateExternalEquipmentPathsLogsItsRunWithoutTheTekOkModule()
        {
            using (var db = Connect())
            {
                const string runs = "select count(*) from db_job_status where kategori = 'UPDEXTPATH' and tekst like '%: 0 jobber i database, 0 jobber oppdatert, 0 jobber i jobbplan oppdatert.%'";
                int before = Convert.ToInt32(Select(db, runs).Rows[0][0]);
                using (var start = BehindLicence.Open("UpdateExternalEquipmentPaths"))
                {
                    Assert.Null(start.Form);
                    Assert.Empty(start.Prompts);
                }
                Assert.Equal(before + 1, Convert.ToInt32(Select(db, runs).Rows[0][0]));
            }
        }

        /// <summary>
        /// UpdateExternalEquipmentPaths reads the codes of the TekØk Access database through OLE DB,
        /// which Mono lacks; the codes (the item first, its root last, as GetExternalEquipmentCode
        /// gives them) are written to the job plan and the job as it does.
        /// </summary>
        [Fact]
        public void ExternalEquipmentCodesAreWrittenToTheJobPlanAndTheJob()
        {
            using (var db = Connect())
            {
                int job = DatabaseStandIn.NewNumber();
                Execute(db, "insert into t24jobb_historikk (objectid, objid, kategori, navn) values (?, 1, 'J', 'Kontroll')", job);
                Execute(db, "insert into t100jobbplan (objectid, js_objectid) values (?, ?)", job, DatabaseStandIn.NewNumber());
                var codes = new ArrayList
                {
                    new FDVSQL.cExternalData.ExternalCodes { code = "10000040", name = "Pumpe", level = 0 },
                    new FDVSQL.cExternalData.ExternalCodes { code = "12", name = "Pumpestasjon", level = 1 },
                    new FDVSQL.cExternalData.ExternalCodes { code = "5", name = "Vannverk", level = 2 },
                };
                string upd, jobupd;
                FDVSQL.cExternalData.GetUpdateSQL(codes, out upd, out jobupd);
                int planRows = 0, jobRows = 0;
                Assert.Equal("OK", FDVSQL.cExternalData.UpdateJobEquipmentPath(db, upd, jobupd, job.ToString(), ref planRows, ref jobRows));
                Assert.Equal(1, planRows);
                Assert.Equal(1, jobRows);
                DataRow plan = Select(db, "select k1, k1_n, k2, k2_n, k3, k3_n, k4 from t100jobbplan where objectid = " + job).Rows[0];
                Assert.Equal(new object[] { "5", "Vannverk", "12", "Pumpestasjon", "10000040", "Pumpe", DBNull.Value }, plan.ItemArray);
                Assert.Equal("5;12;10000040", Select(db, "select extequippath from t24jobb_historikk where objectid = " + job).Rows[0][0]);
            }
        }

        /// <summary>
        /// JTPrintObject (objectid): the object's detail report opens as a modal preview (the
        /// reporting stand-in's plain window, read and closed by a timer made before the start,
        /// so that it ticks ahead of the closer) whose document holds the object's data.
        /// </summary>
        [Fact]
        public void PrintObjectShowsTheObjectsDataInThePreview()
        {
            using (var db = Connect())
            {
                int area, group;
                int equipment = NewEquipment(db, DatabaseStandIn.NewKey("ALT"), out area, out group);
                string document = null;
                // The preview (a window holding the document's text) is read as it opens.
                Func<Form, bool> reader = BehindLicence.PreviewReader(text => document = text);
                using (var start = BehindLicence.Open(reader, "JTPrintObject", "objectid=" + equipment))
                {
                    Assert.Null(start.Form);
                    Assert.Empty(start.Prompts);
                }
                // (The equipment report's layout, U/REPORT: its name, shown as TEKST, in capitals.)
                Assert.True(document != null, "no preview");
                Assert.Contains("Navn:\tPUMPE", document);
            }
        }
    }
}
