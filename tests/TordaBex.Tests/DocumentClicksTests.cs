using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// The document and image jobs as a user reaches them: from the main window
    /// (FENRIVIO) by the navigator's modules (Anlegg, Eiendommer, Dokumenter), their trees, lists,
    /// context menus, the ribbon and the cards' toolbars; and the document start modes by their
    /// arguments. The document and image folders point at a folder of each test's own.
    /// </summary>
    public class DocumentClicksTests
    {
        // ---- Helpers ----

        /// <summary>Level 1 equipment of its own under the plant's root (50); its objid.</summary>
        static int NewEquipment(string name)
        {
            int objid = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "utstyr", "objid", "int", objid, "parent_objid", "int", 50, "navn", "varchar2", name, "kategori", "varchar2", "U",
                "nivaa", "int", 1, "k1", "varchar2", DatabaseStandIn.NewKey("K").Substring(0, 10), "timestamp", "int", 1);
            return objid;
        }

        /// <summary>A file of the test's own (a 3 x 3 picture, whatever its extension); its path.</summary>
        static string NewFile(string folder, string extension)
        {
            string file = Path.Combine(folder, DatabaseStandIn.NewKey("f") + extension);
            using (var bitmap = new System.Drawing.Bitmap(3, 3))
                bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            return file;
        }

        /// <summary>The first cell of each row that a grid shows.</summary>
        static string[] Shown(QuadaNix.cJTGridControl grid, string column)
        {
            var view = (DevExpress.XtraGrid.Views.Base.ColumnView)grid.MainView;
            return Enumerable.Range(0, view.RowCount).Select(r => Convert.ToString(view.GetRowCellValue(r, column))).ToArray();
        }

        static string Text(string sql)
        {
            DataTable t = DocumentJobsTests.Committed(sql);
            return t.Rows.Count == 0 ? null : t.Rows[0][0].ToString();
        }

        static void NoPrompts(BehindLicence start)
        {
            start.CloseDialogs();
            Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
        }

        // ---- Jobs ----

        /// <summary>
        /// Two documents and two images attached to an item of equipment by its context menu in
        /// the plant's tree (New document, New image: the file picked) are listed on its card,
        /// which the ribbon's Get opens.
        /// </summary>
        [Fact]
        public void DocumentsAndImagesAttachedToEquipmentAreListedOnItsCard()
        {
            string folder;
            using (var start = DocumentJobsTests.Open(out folder))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                int objid = NewEquipment(DatabaseStandIn.NewKey("Pumpe"));
                User.Module(main, "Anlegg");
                foreach (string command in new[] { "NewRel_Doc", "NewRel_Doc", "NewRel_Image", "NewRel_Image" })
                {
                    start.Answer = DocumentJobsTests.PickFile(NewFile(folder, command == "NewRel_Doc" ? ".txt" : ".png"));
                    User.Node(main, "Anlegg", objid.ToString());
                    User.Menu(User.Tree(main), command);
                    NoPrompts(start);
                }
                User.Node(main, "Anlegg", objid.ToString());
                User.Click(main, "Get");
                using (var window = DocumentJobsTests.Windows().Last())
                {
                    Assert.IsType<SeldaNex.cEquipForm>(window.ObjectForm);
                    var grids = All<QuadaNix.cJTDetailGridControl>(window).ToList();
                    Assert.Equal(2, Shown(grids.Single(g => g.Name == "DOCREL_U"), "dok_ref").Distinct().Count());
                    Assert.Equal(2, Shown(grids.Single(g => g.Name == "IMGREL_U"), "dok_ref").Distinct().Count());
                }
                NoPrompts(start);
            }
            Directory.Delete(folder, true);
        }

        /// <summary>A property of its own; its code.</summary>
        static string NewProperty()
        {
            string pro = DatabaseStandIn.NewKey("P");
            DatabaseStandIn.Insert(JTDBConn.cActiveConn.ActiveConn, "pro", "pro_code", "varchar2", pro, "name", "varchar2", "Eiendom " + pro, "objid", "int", DatabaseStandIn.NewNumber());
            return pro;
        }

        /// <summary>
        /// Runs <paramref name="step"/> on the property's full card: the property selected in
        /// Eiendommer' tree shows its card in the explorer, whose "Vis detaljer" opens the full
        /// card in a window of its own; the window is closed after the step.
        /// </summary>
        static void OnPropertyCard(BehindLicence start, string pro, Action<QuadaNix.EiendomUI> step)
        {
            var main = (SeldaNex.ISYMain)start.Form;
            User.Module(main, "Eiendommer");
            User.Node(main, "Alle eiendommer", pro);
            var docked = All<QuadaNix.EiendomUI>(User.Explorer(main)).Single(c => !c.IsDisposed);
            start.Answering<QuadaNix.cJTRibbonFormWindow, string>(w => All<QuadaNix.EiendomUI>(w).Any(), w =>
            {
                step(All<QuadaNix.EiendomUI>(w).Single());
                w.Close();
            }, () => { User.Press(All<SeldaNex.cJTLinkLabel>(docked).Single()); return ""; });
        }

        /// <summary>
        /// Two documents and two images attached on the property's full card (the document and
        /// image grids' New: the file picked) and saved with the card's Save are listed when the
        /// card is opened again.
        /// </summary>
        [Fact]
        public void DocumentsAndImagesAttachedToPropertyAreListedOnItsCard()
        {
            string folder;
            using (var start = DocumentJobsTests.Open(out folder))
            {
                string pro = NewProperty();
                OnPropertyCard(start, pro, card =>
                {
                    foreach (string grid in new[] { "griddoc", "griddoc", "gridimg", "gridimg" })
                    {
                        start.Answer = DocumentJobsTests.PickFile(NewFile(folder, grid == "griddoc" ? ".txt" : ".png"));
                        User.Tool(Field<QuadaNix.cJTDetailGridControl>(card, grid), grid == "griddoc" ? "NewRel_Doc" : "NewRel_Image");
                    }
                    User.Tool(Field<QuadaNix.cJTDevExToolStrip>(card, "det_tstr"), "Save");
                });
                NoPrompts(start);
                OnPropertyCard(start, pro, card =>
                {
                    Assert.Equal(2, Shown(Field<QuadaNix.cJTDetailGridControl>(card, "griddoc"), "dok_tittel").Length);
                    Assert.Equal(2, Shown(Field<QuadaNix.cJTDetailGridControl>(card, "gridimg"), "dok_tittel").Length);
                });
                NoPrompts(start);
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A document attached to one item of equipment is related to a second one by the second's
        /// context menu (Document from the archive): the picker's Dokumenter lists it, the user
        /// chooses it and clicks OK.
        /// </summary>
        [Fact]
        public void DocumentFromTheArchiveIsRelatedToASecondEquipment()
        {
            string folder;
            using (var start = DocumentJobsTests.Open(out folder))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                int first = NewEquipment(DatabaseStandIn.NewKey("Pumpe")), second = NewEquipment(DatabaseStandIn.NewKey("Vifte"));
                User.Module(main, "Anlegg");
                start.Answer = DocumentJobsTests.PickFile(NewFile(folder, ".txt"));
                User.Node(main, "Anlegg", first.ToString());
                User.Menu(User.Tree(main), "NewRel_Doc");
                string reference = Text("select dok_ref from t114dok_utstyr where objid = " + first);
                User.Node(main, "Anlegg", second.ToString());
                start.Answering<SeldaNex.cLOV, string>(l => true, picker =>
                {
                    User.Module(picker, "Dokumenter");
                    User.Node(picker, "Dokumenter");
                    User.Row(User.List(picker), reference);
                    User.Click(picker, "OK");
                }, () => { User.Menu(User.Tree(main), "NewRel_DocFromDB"); return ""; });
                NoPrompts(start);
                Assert.Equal(reference, Text("select dok_ref from t114dok_utstyr where objid = " + second));
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A document selected in Dokumenter's list is opened by the ribbon's Show (ShowObject): its
        /// stored file is written out to the temporary folder for the desktop's viewer.
        /// </summary>
        [Fact]
        public void ShowObjectWritesTheSelectedDocumentOutForTheViewer()
        {
            string folder;
            using (var start = DocumentJobsTests.Open(out folder))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                // As the start data sets them for the parameter DocumentInDB=true: the file in the database.
                JTLib.cStartData.DocumentInDB = FDVLib.cStartData.DocumentInDB = true;
                JTLib.cStartData.DocumentFilePathInDB = FDVLib.cStartData.DocumentFilePathInDB = false;
                string text = DatabaseStandIn.NewKey("Driftsinstruks ");
                int objectid = DocumentJobsTests.NewDocument(folder, text);
                User.Module(main, "Dokumenter");
                User.Node(main, "Dokumenter");
                User.Row(User.List(main), objectid.ToString());
                User.Click(main, "ShowObject");
                start.CloseDialogs();
                Assert.Equal(text, File.ReadAllText(Path.Combine(folder, "TempDoc.txt")));
                // Handed to the desktop (Process.Start): Mono has no viewer for a data file here,
                // and its answer is the program's message; none names the file as missing.
                Assert.DoesNotContain(start.Prompts, p => p.Contains("TempDoc.txt"));
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Dokumenter's ribbon sets the user's check-out folder (SetCheckOutPath: the folder
        /// picked); the document's card (the ribbon's Get on the selected document) checks it out
        /// from its toolbar: the file is written into that folder and the document is marked
        /// checked out (CO) by the user.
        /// </summary>
        [Fact]
        public void CheckOutWritesTheDocumentIntoTheChosenFolder()
        {
            string folder;
            using (var start = DocumentJobsTests.Open(out folder))
            {
                var main = (SeldaNex.ISYMain)start.Form;
                string user = FDVLib.cStartData.JTUser.Replace("'", "''");
                string before = Text("select dok_sjekkut_sti from t11bruker where brukerid = '" + user + "'");
                string chosen = Directory.CreateDirectory(Path.Combine(folder, "utsjekk")).FullName;
                JTLib.cStartData.DocumentInDB = FDVLib.cStartData.DocumentInDB = true;
                JTLib.cStartData.DocumentFilePathInDB = FDVLib.cStartData.DocumentFilePathInDB = false;
                int objectid = DocumentJobsTests.NewDocument(folder, "Tekst");
                // The timestamp that the program's update compares, as a registered document has it.
                JTDBConn.cDBConn conn = ActiveDatabase.DatabaseHandler;
                int rows = 0;
                conn.NewUpdateCommand("update t110dok_dokument set timestamp = 1 where objectid = " + objectid);
                Assert.Equal("OK", conn.ExecuteUpdateSQL(ref rows));
                try
                {
                    User.Module(main, "Dokumenter");
                    start.Answering<Form, string>(f => f.GetType().Name == "DialogForm", f =>
                    {
                        var dialog = (FolderBrowserDialog)f.GetType().GetField("owner", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(f);
                        dialog.SelectedPath = chosen;
                        Field<Button>(dialog, "okButton").PerformClick();
                    }, () => { User.Click(main, "SetCheckOutPath"); return ""; });
                    User.Node(main, "Dokumenter");
                    User.Row(User.List(main), objectid.ToString());
                    User.Click(main, "Get");
                    using (var window = User.Window())
                    {
                        Assert.IsType<SeldaNex.cDocForm>(window.ObjectForm);
                        User.Tool(window, "CheckOut");
                    }
                    // Shown from there by the desktop (Process.Start), to which Mono answers "Access denied".
                    start.CloseDialogs();
                    Assert.Empty(start.Prompts.Where(p => !p.EndsWith(": Access denied")));
                    string file = Text("select utsjekket_til from t110dok_dokument where objectid = " + objectid + " and statuskode = 'CO'");
                    Assert.Equal(chosen, Path.GetDirectoryName(file));
                    Assert.Equal("Tekst", File.ReadAllText(file));
                }
                finally
                {
                    // The log-on's user is shared by the tests: its folder is put back.
                    using (var other = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider))
                    {
                        other.NewInsertCommand("update t11bruker set dok_sjekkut_sti = ? where brukerid = ?");
                        other.NewParameterValue("Insert", "dok_sjekkut_sti", "varchar2", 500, (object)before ?? DBNull.Value);
                        other.NewParameterValue("Insert", "brukerid", "varchar2", 255, FDVLib.cStartData.JTUser);
                        Assert.Equal("OK", other.ExecuteInsertSQL(ref rows));
                    }
                }
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A document link made on the property's full card (the document grid's New link: the
        /// link, then its name) is related to the property when the card is saved.
        /// </summary>
        [Fact]
        public void DocumentLinkIsRelatedToThePropertyOnSave()
        {
            string folder;
            using (var start = DocumentJobsTests.Open(out folder))
            {
                string pro = NewProperty();
                string link = "http://dokumenter.example/" + DatabaseStandIn.NewKey("d") + ".pdf";
                string title = DatabaseStandIn.NewKey("Skjote ");
                OnPropertyCard(start, pro, card =>
                {
                    start.Answering<SeldaNex.cJTInputBox, string>(b => true, b => RegisterJobsTests.GiveLink(b, link, title),
                        () => { User.Tool(Field<QuadaNix.cJTDetailGridControl>(card, "griddoc"), "NewRel_DocLink"); return ""; });
                    User.Tool(Field<QuadaNix.cJTDevExToolStrip>(card, "det_tstr"), "Save");
                });
                NoPrompts(start);
                Assert.Equal(link, Text("select d.dok_filnavn from objekt_rel_tekst r, t110dok_dokument d where to_char(d.objectid) = r.kode_2 and r.reltype = 'PRO_DOC' and r.kode_1 = '" + pro + "' and d.dok_tittel = '" + title + "'"));
            }
            Directory.Delete(folder, true);
        }

        // ---- Start modes ----

        /// <summary>Searches the start mode's object search (user query 130) for the name and double-clicks the found row.</summary>
        static void ChooseInSearch(BehindLicence start, string name)
        {
            var search = All<SeldaNex.cSearch>(start.Form).Single();
            Field<Control>(search, "txb_search1").Text = name;
            User.Press(Field<SeldaNex.cJTButton>(search, "btn_search"));
            User.Row(Field<QuadaNix.cJTListGrid>(start.Form, "lov_grid"), name, true);
        }

        /// <summary>
        /// JTOppslag (jtdokpath: the link, then its name after "jtdokname"): the equipment found by
        /// its name in the search and chosen gets the link, saved as a document of that name.
        /// </summary>
        [Fact]
        public void OppslagSavesTheLinkForTheObjectChosenInItsSearch()
        {
            string link = "http://dokumenter.example/" + DatabaseStandIn.NewKey("d") + ".pdf";
            string title = DatabaseStandIn.NewKey("Manual");
            using (var start = BehindLicence.Open("JTOppslag", "jtdokpath=" + link + "jtdokname" + title))
            {
                string name = DatabaseStandIn.NewKey("Vifte");
                int equipment = NewEquipment(name);
                ChooseInSearch(start, name);
                NoPrompts(start);
                Assert.Equal(link, Text("select d.dok_filnavn from t114dok_utstyr u, t110dok_dokument d where u.dok_ref = d.dok_ref and u.objid = " + equipment + " and d.dok_tittel = '" + title + "'"));
            }
        }

        /// <summary>
        /// JTIDARelater (IDAObjid, IDATitle, IDADoctype, IDADocdate): the equipment found by its
        /// name in the search and chosen gets the archive document's local record (IDA_REF).
        /// </summary>
        [Fact]
        public void IDARelaterRelatesTheArchiveDocumentToTheObjectChosenInItsSearch()
        {
            string ida = DatabaseStandIn.NewKey("IDA");
            using (var start = BehindLicence.Open("JTIDARelater", "IDAObjid=" + ida, "IDATitle=Tilstandsrapport", "IDADoctype=Rapport", "IDADocdate=" + DateTime.Today.ToString("dd.MM.yyyy")))
            {
                string name = DatabaseStandIn.NewKey("Vifte");
                int equipment = NewEquipment(name);
                ChooseInSearch(start, name);
                NoPrompts(start);
                Assert.Equal("IDA_REF", Text("select d.dok_type from t114dok_utstyr u, t110dok_dokument d where u.dok_ref = d.dok_ref and u.objid = " + equipment + " and d.ekstern_ref = '" + ida + "'"));
            }
        }

        /// <summary>JTShowImage without its objectid (a mistake the code checks for): no viewer and no error.</summary>
        [Fact]
        public void ShowImageWithoutAnObjectOpensNothing()
        {
            using (var start = BehindLicence.Open("JTShowImage"))
            {
                Assert.Null(start.Form);
                NoPrompts(start);
            }
        }
    }
}
