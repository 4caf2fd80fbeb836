using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>The main window, opened once behind the licence check for the report and admin jobs.</summary>
    public sealed class ReportAdminMainWindow : IDisposable
    {
        internal readonly BehindLicence Start;

        /// <summary>The key-figure type of the chart module that the navigator shows (its rows made before the window opens).</summary>
        internal readonly string ChartType = DatabaseStandIn.NewKey("K");

        /// <summary>The dialogs that opened with the window.</summary>
        internal readonly List<string> OpenPrompts;

        public ReportAdminMainWindow()
        {
            DatabaseStandIn.EnsureStarted();
            Sql("insert into jtmaltallstyper (mttype, beskrivelse_no, defaultview) values ('" + ChartType + "', 'Energi', 'Line');" +
                "insert into jtmaltall (mttype, sortering, verdi_tall, verdi_tekst_no) values ('" + ChartType + "', 1, 310, 'Januar'), ('" + ChartType + "', 2, 280, 'Februar');" +
                "insert into jtmoduler (apptype, modul, indeks, modulnavn_no, starttype, startparam) values ('FENRIVIO', '" + ChartType + "', 99, 'KPI " + ChartType + "', 'Chart', '" + ChartType + "');");
            try
            {
                Start = BehindLicence.Open("FENRIVIO");
                OpenPrompts = Start.Prompts.ToList();
            }
            finally
            {
                Sql("delete from jtmoduler where modul = '" + ChartType + "';");
            }
        }

        static void Sql(string sql)
        {
            var info = new System.Diagnostics.ProcessStartInfo("mariadb", DatabaseStandIn.Database) { UseShellExecute = false, RedirectStandardInput = true };
            using (var process = System.Diagnostics.Process.Start(info))
            {
                process.StandardInput.Write(sql);
                process.StandardInput.Close();
                process.WaitForExit();
            }
        }

        public void Dispose()
        {
            Start.Dispose();
        }
    }

    /// <summary>
    /// The main window's jobs of reports, KPI charts, my page, admin, CAD and BIM views,
    /// from the main window behind the licence check, on rows that each test makes: the explorer's
    /// events and the events it hands on (SeldaNex.cJTEvent) run through the program's own
    /// classes; a report's preview is the DevExpress stand-in's plain window, whose text the test
    /// reads.
    /// </summary>
    public class ReportAdminJobsTests : IClassFixture<ReportAdminMainWindow>
    {
        readonly BehindLicence start;
        readonly JTDBConn.cDBConn conn;

        readonly ReportAdminMainWindow window;

        public ReportAdminJobsTests(ReportAdminMainWindow window)
        {
            this.window = window;
            start = window.Start;
            conn = JTDBConn.cActiveConn.ActiveConn;
            start.Prompts.Clear();
        }

        QuadaNix.cJTExplorerTL Explorer
        {
            get { return Field<QuadaNix.cJTExplorerTL>(start.Form, "jtexplorer"); }
        }

        // A row through a parameterised insert: column, type, value.
        void Insert(string table, params object[] values)
        {
            DatabaseStandIn.Insert(conn, table, values);
        }

        void Execute(string sql)
        {
            conn.NewNonQueryCommand(sql);
            int rows = 0;
            Assert.Equal("OK", conn.ExecuteNonQuerySQL(ref rows));
        }

        DataTable Rows(string sql)
        {
            var dt = new DataTable();
            Assert.Equal("OK", conn.GetDataTable(ref dt, sql));
            return dt;
        }

        string Text(string sql)
        {
            DataTable dt = Rows(sql);
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0].ToString();
        }

        // The explorer's event, as the ribbon and the navigator hand it on.
        void ExplorerEvent(string name, FDVSQL.cNodeType node = null)
        {
            Explorer.ExplorerEvent(Explorer, node == null ? new FDVSQL.cJTEventArgs(name) : new FDVSQL.cJTEventArgs(name, node));
        }

        // The explorer's path for a selected node: a cJTEvent on the main window's connection.
        static string Event(string name, WELDEBEX.cNodeType node)
        {
            var ev = new SeldaNex.cJTEvent(ActiveDatabase.DatabaseHandler);
            return ev.PerformEvent(name, new ArrayList { node });
        }

        /// <summary>
        /// Runs <paramref name="run"/> while <paramref name="answer"/> answers each dialog it
        /// opens (true: answered); any other dialog is closed unanswered and named in Prompts.
        /// </summary>
        void Answering(Func<Form, bool> answer, Action run)
        {
            start.Answering<Form, object>(answer, dialog => { }, () => { run(); return null; });
        }

        // The plain preview windows of the reporting stand-in open now: their document texts.
        static List<string> Previews()
        {
            return Application.OpenForms.Cast<Form>()
                .Where(f => f.Controls.Count == 1 && f.Controls[0] is TextBox && ((TextBox)f.Controls[0]).ReadOnly)
                .Select(f => f.Controls[0].Text).ToList();
        }

        static void ClosePreviews()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Controls.Count == 1 && f.Controls[0] is TextBox).ToArray())
                f.Close();
        }

        void NoPrompts()
        {
            Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
        }

        // A layout of the detail panels and reports (objektledetekster, the database owner's, the
        // DEFAULT screen): its main panel and one field on it, each row made only where the setup
        // data lacks it; made keeps the rows made (their where-clause) for RemoveLayout.
        void Layout(List<string> made, string category, string variant, string table, string field, string type, string shown)
        {
            foreach (string[] row in new[] { new[] { "MAIN", "MAIN", null, "0" }, new[] { field, type, "MAIN", "1" } })
            {
                string where = "kategori = '" + category + "' and variant = '" + variant + "' and feltnavn = '" + row[0] + "' and skjermopplosning = 'DEFAULT' and brukerid = 'DRAVORIA'";
                if (Text("select count(*) from objektledetekster where " + where) != "0")
                    continue;
                Insert("objektledetekster", "kategori", "varchar2", category, "nivaa", "int", 1, "variant", "varchar2", variant, "feltnavn", "varchar2", row[0],
                    "skjermopplosning", "varchar2", "DEFAULT", "brukerid", "varchar2", "DRAVORIA", "felttype", "varchar2", row[1], "tabellnavn", "varchar2", table,
                    "tabpage", "varchar2", row[2], "ledetekst_no", "varchar2", row[0], "xpos", "int", 120, "ypos", "int", 10, "bredde", "int", 300, "hoyde", "int", 20,
                    "xpos_l", "int", 120, "ypos_l", "int", 10, "bredde_l", "int", 300, "hoyde_l", "int", 20, "vis", "varchar2", "J", "visformreport", "varchar2", shown,
                    "obligatorisk", "varchar2", "N", "oppdaterbart", "varchar2", "J", "sortering", "int", int.Parse(row[3]));
                made.Add(where);
            }
        }

        void RemoveLayout(List<string> made)
        {
            foreach (string where in made)
                Execute("delete from objektledetekster where " + where);
        }

        // ---- Reports ----

        /// <summary>GenQRCode: the node's QR code report shows its code in the preview's document.</summary>
        [Fact]
        public void QRCodeOfANodeIsShownInThePreview()
        {
            string code = DatabaseStandIn.NewNumber().ToString();
            ClosePreviews();
            try
            {
                Event("GenQRCode", new WELDEBEX.cNodeType { NodeCode = code, NodeName = "Pumpe " + code, ObjectCategory = "U" });
                NoPrompts();
                Assert.Contains(Previews(), d => d.Contains(code));
            }
            finally
            {
                ClosePreviews();
            }
        }

        // The text of the modal preview that <paramref name="run"/> opens (the reporting stand-in's plain window).
        string PreviewDialogOf(Action run)
        {
            string document = null;
            Answering(dialog =>
            {
                if (dialog.Controls.Count != 1 || !(dialog.Controls[0] is TextBox)) return false;
                document = dialog.Controls[0].Text;
                dialog.Close();
                return true;
            }, run);
            return document;
        }

        /// <summary>
        /// PrintToDay (also the start mode PrintMyDay): the detail report of the work orders that
        /// are planned today for the user (t24jobb_historikk: status P, plan_dato today, ansv_utf
        /// the user's work-order name) opens as a preview; one planned tomorrow stays out.
        /// </summary>
        [Fact]
        public void PrintToDayReportsTodaysPlannedWorkOrdersOfTheUser()
        {
            // (In capitals: the report shows a text field as TEKST, in capitals.)
            string today = DatabaseStandIn.NewKey("AO").ToUpper();
            string tomorrow = DatabaseStandIn.NewKey("AO").ToUpper();
            string myname = JTLib.cStartData.MyName;
            var layout = new List<string>();
            // (As the parameter MyNameType = OracleUser sets it at the start.)
            JTLib.cStartData.MyName = JTLib.cStartData.JTUser;
            try
            {
                Insert("t24jobb_historikk", "objectid", "int", DatabaseStandIn.NewNumber(), "navn", "varchar2", today, "systemstatus", "varchar2", "P",
                    "plan_dato", "date", DateTime.Today.AddHours(10), "ansv_utf", "varchar2", JTLib.cStartData.JTUser);
                Insert("t24jobb_historikk", "objectid", "int", DatabaseStandIn.NewNumber(), "navn", "varchar2", tomorrow, "systemstatus", "varchar2", "P",
                    "plan_dato", "date", DateTime.Today.AddDays(1), "ansv_utf", "varchar2", JTLib.cStartData.JTUser);
                // The work order's report (its REPORT layout): the name.
                Layout(layout, "J", "REPORT", "t24jobb_historikk", "navn", "TEKST", "B");
                string document = PreviewDialogOf(() => Event("PrintToDay", null));
                NoPrompts();
                Assert.NotNull(document);
                Assert.Contains(today, document);
                Assert.DoesNotContain(tomorrow, document);
            }
            finally
            {
                JTLib.cStartData.MyName = myname;
                RemoveLayout(layout);
            }
        }

        /// <summary>
        /// Print_All from the explorer's list (a navigator search's result): the list grid's
        /// report wizard (QuadaNix cJTReportWizard), with a list report exported to an .xlsx file,
        /// writes the list's rows in the file's format (the grid stand-in's ExportToXlsx, ExportToXls, ExportToPdf, ExportToHtml, ExportToRtf).
        /// </summary>
        [Theory]
        [InlineData(".xlsx")]
        [InlineData(".xls")]
        [InlineData(".pdf")]
        [InlineData(".html")]
        [InlineData(".rtf")]
        public void PrintAllExportsTheListsRowsThroughTheReportWizard(string format)
        {
            string name = DatabaseStandIn.NewKey("Liste");
            Insert("utstyr", "objid", "int", DatabaseStandIn.NewNumber(), "navn", "varchar2", name, "kategori", "varchar2", "U", "nivaa", "int", 1,
                "k1", "varchar2", DatabaseStandIn.NewKey("K"), "k2", "varchar2", ".", "k3", "varchar2", ".", "timestamp", "int", 1);
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), name + format);
            var navigator = All<QuadaNix.cJTNavBarControl>(start.Form).First();
            var group = navigator.ActiveGroup;
            try
            {
                navigator.ActiveGroup = navigator.Groups.Cast<DevExpress.XtraNavBar.NavBarGroup>().First(g => g.Caption == "Søk");
                var search = All<SeldaNex.cSearch>(navigator).First();
                Field<Control>(search, "txb_search1").Text = name;
                search.PerformSearch();
                List<string> rows = All<QuadaNix.cJTListGrid>(Explorer).Select(g => g.DataSource).OfType<DataTable>()
                    .SelectMany(t => t.Rows.Cast<DataRow>()).Select(r => r["navn"].ToString()).ToList();
                Assert.Equal(new[] { name }, rows);
                bool answered = false;
                Answering(dialog =>
                {
                    var wizard = dialog as QuadaNix.cJTReportWizard;
                    if (wizard == null) return false;
                    answered = true;
                    Field<DevExpress.XtraEditors.RadioGroup>(wizard, "rg_repType").EditValue = "List";
                    Field<DevExpress.XtraEditors.RadioGroup>(wizard, "rg_output").EditValue = "Export";
                    Field<SeldaNex.cJTTextEdit>(wizard, "txt_exppath").EditValue = file;
                    var steps = Field<DevExpress.XtraWizard.WizardControl>(wizard, "wizardControl1");
                    for (int i = 0; i < 6 && !wizard.IsDisposed && wizard.DialogResult == DialogResult.None; i++)
                        Field<Button>(steps, "next").PerformClick();
                    return true;
                }, () => ExplorerEvent("Print_All"));
                NoPrompts();
                Assert.True(answered, "the report wizard did not open");
                Assert.True(System.IO.File.Exists(file), "no export written");
                if (format == ".xlsx")
                    using (var book = DocumentFormat.OpenXml.Packaging.SpreadsheetDocument.Open(file, false))
                        Assert.Contains(book.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<DocumentFormat.OpenXml.Spreadsheet.Cell>(), cell => cell.InnerText == name);
                else if (format == ".xls")
                    using (var stream = System.IO.File.OpenRead(file))
                    {
                        var sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(stream).GetSheetAt(0);
                        Assert.Contains(Enumerable.Range(0, sheet.LastRowNum + 1).SelectMany(i => sheet.GetRow(i).Cells), cell => cell.StringCellValue == name);
                    }
                else
                {
                    string text = System.IO.File.ReadAllText(file);
                    Assert.StartsWith(format == ".pdf" ? "%PDF-" : format == ".rtf" ? "{\\rtf1" : "<html>", text);
                    Assert.Contains(format == ".html" ? "<td>" + name + "</td>" : name, text);
                }
            }
            finally
            {
                System.IO.File.Delete(file);
                navigator.ActiveGroup = group;
            }
        }

        // ---- KPI charts ----

        // ---- My page ----

        /// <summary>
        /// Home: cJTHome (as the explorer builds it for the Home view) reads the user's panel
        /// queries (brukersporringer 111, 112, kategori HOME) and shows each as a panel: the
        /// wizards panel's header is the query's name and its items the query's wizards.
        /// </summary>
        [Fact]
        public void HomeShowsThePanelsOfTheUsersQueries()
        {
            string user = JTLib.cStartData.JTUser.ToUpper();
            string key = DatabaseStandIn.NewKey("MP");
            // (The page's setup keeps the user's panel places, also empty ones: the places this test takes are its own.)
            ReportAdminClicksTests.Root("delete from brukersporringer where brukerid = '" + user + "' and indeks in (111, 112);");
            Assert.Equal("0", Text("select count(*) from brukersporringer where brukerid = '" + user + "' and indeks in (111, 112)"));
            foreach (int indeks in new[] { 111, 112 })
                Insert("brukersporringer", "brukerid", "varchar2", user, "indeks", "int", indeks, "kategori", "varchar2", "HOME",
                    "navn", "varchar2", "Veivisere " + indeks + " " + key, "navn_no", "varchar2", "Veivisere " + indeks + " " + key, "navn_en", "varchar2", "Veivisere " + indeks + " " + key,
                    "sql_tekst", "varchar2", "[wizards;PLASSERING;VARCHAR2;w300:h200],[J;NewWizard;VARCHAR2;Ny arbeidsordre " + indeks + " " + key + "]");
            try
            {
                using (var home = new QuadaNix.cJTHome(ActiveDatabase.DatabaseHandler, "FENRIVIO", "Home", null))
                {
                    NoPrompts();
                    List<string> texts = All<SeldaNex.cJTLabel>(home).Select(l => l.Text.Trim()).ToList();
                    Assert.Contains("Veivisere 111 " + key, texts);
                    Assert.Contains("Ny arbeidsordre 111 " + key, texts);
                    Assert.Contains("Veivisere 112 " + key, texts);
                    Assert.Contains("Ny arbeidsordre 112 " + key, texts);
                }
            }
            finally
            {
                Execute("delete from brukersporringer where navn like 'Veivisere 11_ " + key + "'");
            }
        }

        // ---- Admin (database owner) ----

        // A node of the admin tree: its rows are code rows (objekthierarki's code flag), which
        // the explorer shows in its admin view.
        static FDVSQL.cNodeType AdminNode(string type, string category, string code)
        {
            var node = new FDVSQL.cNodeType(ActiveDatabase.DatabaseHandler) { NodeType = type, ObjectCategory = category, ObjectCatType = category, NodeCode = code, NodeName = code };
            typeof(FDVSQL.cNodeType).GetField("b_coderow", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(node, true);
            return node;
        }

        /// <summary>
        /// A user node opens the user form (cUserForm) in the admin view (cJTAdminPanel); the
        /// user's name changed there and saved through the explorer's Save is read back from
        /// t11bruker.
        /// </summary>
        [Fact]
        public void AdminUserFormSavesTheUsersChange()
        {
            // (A user id has at most 10 characters; the user is inactive (I): saving an active one
            // that has no database user asks for a password to create it.)
            string user = DatabaseStandIn.NewKey("U").ToUpper().Substring(0, 10);
            int objectid = DatabaseStandIn.NewNumber();
            Insert("t11bruker", "objectid", "int", objectid, "brukerid", "varchar2", user, "navn", "varchar2", "Ola " + user, "status", "varchar2", "I");
            ExplorerEvent("TreeNodeSelectedFromTree", AdminNode("BRUKERE", "B", objectid.ToString()));
            var form = All<QuadaNix.cUserForm>(Explorer).FirstOrDefault();
            Assert.True(form != null, "no user form; prompts: " + string.Join(" | ", start.Prompts));
            form.FormDataSet.Tables["t11bruker"].Rows[0]["navn"] = "Kari " + user;
            ExplorerEvent("Save");
            NoPrompts();
            Assert.Equal("Kari " + user, Text("select navn from t11bruker where brukerid = '" + user + "'"));
        }

        /// <summary>
        /// A profile's node (t11bruker of type P) opens the user form in the admin view; the
        /// explorer's Delete, its question answered Yes, deletes the profile from t11bruker.
        /// </summary>
        [Fact]
        public void AdminUserFormDeletesAProfile()
        {
            string profile = DatabaseStandIn.NewKey("R").ToUpper().Substring(0, 10);
            int objectid = DatabaseStandIn.NewNumber();
            Insert("t11bruker", "objectid", "int", objectid, "brukerid", "varchar2", profile, "navn", "varchar2", "Profil " + profile, "type", "varchar2", "P");
            try
            {
                ExplorerEvent("TreeNodeSelectedFromTree", AdminNode("BRUKERE", "P", objectid.ToString()));
                var form = All<QuadaNix.cUserForm>(Explorer).FirstOrDefault(f => !f.IsDisposed && f.FormCategory == "P");
                Assert.True(form != null, "no profile form; prompts: " + string.Join(" | ", start.Prompts));
                Assert.Equal(profile, form.FormDataSet.Tables["t11bruker"].Rows[0]["brukerid"].ToString());
                bool asked = false;
                Answering(dialog =>
                {
                    Button yes = All<Button>(dialog).FirstOrDefault(b => b.Text.Replace("&", "") == "Yes");
                    if (yes == null) return false;
                    asked = true;
                    yes.PerformClick();
                    return true;
                }, () => ExplorerEvent("Delete"));
                NoPrompts();
                Assert.True(asked, "no question before the delete");
                Assert.Equal("0", Text("select count(*) from t11bruker where objectid = " + objectid));
            }
            finally
            {
                Execute("delete from t11bruker where objectid = " + objectid);
            }
        }

        /// <summary>
        /// The KPI setup node (KONFIG, JTMT) opens cJTMaltallSetup over jtmaltallstyper; a type's
        /// description changed there and saved is read back.
        /// </summary>
        [Fact]
        public void KpiSetupSavesAChangedType()
        {
            ExplorerEvent("TreeNodeSelectedFromTree", AdminNode("KONFIG", "JTMT", "KONFIG_JTMT"));
            var form = All<QuadaNix.cJTMaltallSetup>(Explorer).FirstOrDefault();
            Assert.True(form != null, "no KPI setup; prompts: " + string.Join(" | ", start.Prompts));
            DataRow type = Field<FDVSQL.cObject>(form, "dbval_object").DSObject.Tables["jtmaltallstyper"].Rows.Cast<DataRow>().Single(r => r["mttype"].ToString() == window.ChartType);
            type["beskrivelse_no"] = "Strøm " + window.ChartType;
            ExplorerEvent("Save");
            NoPrompts();
            Assert.Equal("Strøm " + window.ChartType, Text("select beskrivelse_no from jtmaltallstyper where mttype = '" + window.ChartType + "'"));
        }

        /// <summary>
        /// A code-table node (ISYKODER, ISYKODE_OBJGRP) opens the code form (cISYCodeForm) over
        /// the element groups (objgrp); a group's description changed there and saved is read back.
        /// </summary>
        [Fact]
        public void AdminCodeFormSavesAChangedCode()
        {
            string key = DatabaseStandIn.NewKey("G");
            Insert("objgrp", "objgrp_code", "varchar2", key, "description_no", "varchar2", "Gruppe " + key);
            ExplorerEvent("TreeNodeSelectedFromTree", AdminNode("ISYKODER", "ISYKODE_OBJGRP", "ISYKODE_OBJGRP"));
            var form = All<QuadaNix.cISYCodeForm>(Explorer).FirstOrDefault();
            Assert.True(form != null, "no code form; prompts: " + string.Join(" | ", start.Prompts));
            DataTable codes = form.FormDataSet.Tables["objgrp"];
            codes.Rows.Cast<DataRow>().Single(r => r["objgrp_code"].ToString() == key)["description_no"] = "Endret " + key;
            ExplorerEvent("Save");
            NoPrompts();
            Assert.Equal("Endret " + key, Text("select description_no from objgrp where objgrp_code = '" + key + "'"));
        }

        // ---- CAD and BIM views ----

        // A property's drawing (fsdraw, its file under the temp folder) selected in the tree
        // (CADPLAN_PRO under the property): the CAD view's viewer, the drawing's id and file.
        GaldeVik.CadViewer OpenDrawing(out int drawing, out string file)
        {
            string pro = DatabaseStandIn.NewKey("P");
            drawing = DatabaseStandIn.NewNumber() % 100000000;
            file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), pro + ".dwg");
            System.IO.File.WriteAllText(file, "drawing");
            Insert("fsdraw", "fsdraw_id", "int", drawing, "drawing_name", "varchar2", file, "description", "varchar2", "Plan " + pro);
            Insert("pro", "pro_code", "varchar2", pro, "name", "varchar2", "Eiendom " + pro, "objid", "int", DatabaseStandIn.NewNumber(), "fm_fsdraw_id", "int", drawing);
            ExplorerEvent("TreeNodeSelectedFromTree", new FDVSQL.cNodeType(ActiveDatabase.DatabaseHandler) { ObjectCategory = "CADPLAN_PRO", ParentCategory = "PRO", ISYModule = "FDV", NodeCode = pro, NodeName = "Plan " + pro });
            var cad = All<QuadaNix.Egenskapsbilder.ISYCadControl>(Explorer).FirstOrDefault();
            Assert.True(cad != null, "no CAD view (view " + Field<string>(Explorer, "s_currentview") + "); prompts: " + string.Join(" | ", start.Prompts));
            return All<GaldeVik.CadViewer>(cad).Single();
        }

        /// <summary>
        /// A property's drawing node (CADPLAN_PRO under a property whose fm_fsdraw_id names an
        /// fsdraw row) opens the CAD view: ISYCadControl hands the drawing to GaldeVik's CadViewer,
        /// which opens the file that fsdraw.drawing_name names; the view paints (DrawingRenderer's
        /// clip around the engine's drawing, through the stand-in of Windows GDI) with no message.
        /// </summary>
        [Fact]
        public void DrawingNodeOpensItsDrawingInTheCadView()
        {
            int drawing;
            string file = null;
            try
            {
                var viewer = OpenDrawing(out drawing, out file);
                Assert.Equal(drawing.ToString(), Field<string>(viewer, "s_currentfile_id"));
                Assert.NotNull(Field<object>(viewer, "_model"));
                // (The main window stays hidden: the renderer paints into a picture.)
                using (var picture = new System.Drawing.Bitmap(200, 100))
                    All<GaldeVik.DrawingRenderer>(viewer).Single().DrawToBitmap(picture, new System.Drawing.Rectangle(0, 0, 200, 100));
                NoPrompts();
            }
            finally
            {
                if (file != null)
                    System.IO.File.Delete(file);
            }
        }

        /// <summary>
        /// A building's BIM node (BIM_PROBLD, probld.bim_model_id naming a stored document) opens
        /// the BIM view: NorbeVoForm on the model read from the documents blob (a model as the
        /// viewer saves it, IFCDocument.SaveToMemoryStream).
        /// </summary>
        [Fact]
        public void BimNodeOpensTheStoredModelInTheBimView()
        {
            string bld = DatabaseStandIn.NewKey("B");
            int doc = DatabaseStandIn.NewNumber();
            byte[] model = new CommonLibraries.NorbeVo.IFCModel.IFCDocument().SaveToMemoryStream().ToArray();
            conn.NewInsertCommand("insert into documents (document, format, filename, data) values (?, ?, ?, ?)");
            conn.NewParameterValue("Insert", "document", "int", 255, doc);
            conn.NewParameterValue("Insert", "format", "varchar2", 255, "isd");
            conn.NewParameterValue("Insert", "filename", "varchar2", 255, bld + ".isd");
            conn.NewParameterValue("Insert", "data", "blob", model.Length, model);
            int rows = 0;
            Assert.Equal("OK", conn.ExecuteInsertSQL(ref rows));
            Insert("probld", "probld_code", "varchar2", bld, "name", "varchar2", "Bygg " + bld, "objid", "int", DatabaseStandIn.NewNumber(), "bim_model_id", "int", doc);
            ExplorerEvent("TreeNodeSelectedFromTree", new FDVSQL.cNodeType(ActiveDatabase.DatabaseHandler) { ObjectCategory = "BIM_PROBLD", NodeCode = bld, NodeName = "Bygg " + bld });
            var bim = All<CommonLibraries.NorbeVo.View.NorbeVoForm>(Explorer).FirstOrDefault();
            Assert.True(bim != null, "no BIM view (view " + Field<string>(Explorer, "s_currentview") + "); prompts: " + string.Join(" | ", start.Prompts));
            Assert.NotNull(bim.Document);
            NoPrompts();
        }
    }
}
