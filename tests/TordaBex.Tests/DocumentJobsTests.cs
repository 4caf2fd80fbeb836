using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CommonLibraries.DatabaseManager;
using Xunit;

using static TordaBex.Tests.WindowParts;

namespace TordaBex.Tests
{
    /// <summary>
    /// The document and image jobs, behind the licence check: from the main window
    /// (the ribbon's commands reach the explorer, which hands them to SeldaNex.cJTEvent)
    /// and from the start modes (GetFormType run again in the open session, as StartDravoRia
    /// calls it), on files and rows that each test makes. The document and image folders (the
    /// parameters DocumentDBPath and ImageDBPath) and the temporary folder point at a folder of
    /// the test's own.
    /// </summary>
    public class DocumentJobsTests
    {
        // ---- Helpers ----

        /// <summary>The main window with the folders of its files under a new folder of this machine.</summary>
        internal static BehindLicence Open(out string folder)
        {
            var start = BehindLicence.Open("FENRIVIO");
            folder = Path.Combine(Path.GetTempPath(), DatabaseStandIn.NewKey("docs"));
            Directory.CreateDirectory(Path.Combine(folder, "images"));
            Directory.CreateDirectory(Path.Combine(folder, "documents"));
            // As cStartData sets them from jtparameters (the folder ends with its separator:
            // the files are named folder + id).
            JTLib.cStartData.ImageDBPath = FDVLib.cStartData.ImageDBPath = Path.Combine(folder, "images") + "/";
            JTLib.cStartData.DocumentDBPath = FDVLib.cStartData.DocumentDBPath = Path.Combine(folder, "documents") + "/";
            JTLib.cStartData.JTTempPath = FDVLib.cStartData.JTTempPath = folder;
            return start;
        }

        static QuadaNix.cJTExplorerTL Explorer(BehindLicence start)
        {
            return Field<QuadaNix.cJTExplorerTL>(start.Form, "jtexplorer");
        }

        /// <summary>Mono's file dialog answers with <paramref name="file"/>; other dialogs close unanswered.</summary>
        internal static Func<Form, bool> PickFile(string file)
        {
            return form =>
            {
                if (form.GetType().Name != "DialogForm") return false;
                var dialog = form.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form) as FileDialog;
                if (dialog == null) return false;
                Field<ComboBox>(dialog, "fileNameComboBox").Text = file;
                Field<Button>(dialog, "openSaveButton").PerformClick();
                return true;
            };
        }

        /// <summary>The property windows open now (cObjectWindow), newest last.</summary>
        internal static List<SeldaNex.cObjectWindow> Windows()
        {
            return Application.OpenForms.OfType<SeldaNex.cObjectWindow>().Where(w => !w.IsDisposed).ToList();
        }

        static DataTable Select(string sql)
        {
            var ds = new DataSet();
            Assert.Equal("OK", ActiveDatabase.DatabaseHandler.GetDataSet(ds, "t", sql));
            return ds.Tables["t"];
        }

        /// <summary>
        /// Rows read on the JT layer's connection (the cDBConn of the active handler), where
        /// cJTSaveDocObject writes them and the card reads them before they are committed.
        /// </summary>
        static DataTable Pending(string sql)
        {
            var ds = new DataSet();
            Assert.Equal("OK", ((JTDBConn.cDBConn)ActiveDatabase.DatabaseHandler).GetDataSet(ref ds, "t", sql));
            return ds.Tables["t"];
        }

        /// <summary>
        /// Runs GetFormType again in the open session with the start mode and arguments
        /// ("name=value") given, as StartDravoRia calls it.
        /// </summary>
        static Form Mode(string appType, params string[] args)
        {
            foreach (string arg in args)
                FDVLib.cStartData.JTArgs[arg.Substring(0, arg.IndexOf('='))] = arg.Substring(arg.IndexOf('=') + 1);
            FDVLib.cStartData.JTAppType = appType;
            return FDVStartup.FDVStart.GetFormType();
        }

        /// <summary>
        /// An image of <paramref name="width"/> x 3 pixels stored as the program stores it
        /// (cImages.SaveImageToDB: a file under ImageDBPath) and registered in t110dok_dokument
        /// under <paramref name="title"/>; its objectid.
        /// </summary>
        static int NewImage(string folder, string title, int width)
        {
            string file = Path.Combine(folder, DatabaseStandIn.NewKey("img") + ".png");
            using (var bitmap = new System.Drawing.Bitmap(width, 3))
                bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            int image = 0;
            Assert.Equal("OK", FDVLib.cImages.SaveImageToDB(ActiveDatabase.DatabaseHandler, ref image, file));
            int objectid = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(ActiveDatabase.DatabaseHandler, "t110dok_dokument", "objectid", "int", objectid, "dok_ref", "varchar2", DatabaseStandIn.NewKey("B-"),
                "rev", "varchar2", "0", "dok_tittel", "varchar2", title, "reg_som", "varchar2", "BILDE", "image_id", "int", image, "dok_filnavn", "varchar2", file);
            return objectid;
        }

        /// <summary>
        /// A text document stored as the program stores it (cDBDoc.InsertDBText: in the documents
        /// table, or a file under DocumentDBPath, as the start data says) and registered in
        /// t110dok_dokument; its objectid.
        /// </summary>
        internal static int NewDocument(string folder, string text)
        {
            string file = Path.Combine(folder, DatabaseStandIn.NewKey("doc") + ".txt");
            File.WriteAllText(file, text);
            int doc = 0;
            Assert.Equal("OK", FDVLib.cDBDoc.InsertDBText(ActiveDatabase.DatabaseHandler, ref doc, file));
            int objectid = DatabaseStandIn.NewNumber();
            DatabaseStandIn.Insert(ActiveDatabase.DatabaseHandler, "t110dok_dokument", "objectid", "int", objectid, "dok_ref", "varchar2", DatabaseStandIn.NewKey("D-"),
                "rev", "varchar2", "0", "dok_tittel", "varchar2", "Driftsinstruks", "reg_som", "varchar2", "Dokument", "doc_id", "int", doc, "dok_filnavn", "varchar2", file);
            return objectid;
        }

        // The list that an Outlook stand-in collection (a folder's subfolders or items) keeps.
        static IList Held(object collection)
        {
            return (IList)collection.GetType().GetField("items", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(collection);
        }

        /// <summary>Rows read on a connection of its own: only what was committed.</summary>
        internal static DataTable Committed(string sql)
        {
            using (var other = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider))
            {
                var ds = new DataSet();
                Assert.Equal("OK", other.GetDataSet(ds, "t", sql));
                return ds.Tables["t"];
            }
        }

        // ---- Jobs ----

        /// <summary>
        /// NewDBDoc_ImageDB / NewDBDoc_DocDB (Explorer tab, image and document groups): the file
        /// the user picks is stored as a file under ImageDBPath (image_org) or DocumentDBPath
        /// (documents) and registered (t110dok_dokument), and its property window (cDocForm)
        /// opens on the new image or document (metatype: the user's default for an image, STD for a
        /// document).
        /// </summary>
        [Theory]
        [InlineData("NewDBDoc_ImageDB", ".png", "images", "BILDE", null)]
        [InlineData("NewDBDoc_DocDB", ".txt", "documents", "Dokument", "STD")]
        public void NewImageOrDocumentStoresTheFileAndOpensItsCard(string command, string extension, string store, string regsom, string metatype)
        {
            string folder;
            using (var start = Open(out folder))
            {
                string file = Path.Combine(folder, DatabaseStandIn.NewKey("new") + extension);
                using (var bitmap = new System.Drawing.Bitmap(4, 4))
                    bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                start.Answer = PickFile(file);
                start.Prompts.Clear();
                Explorer(start).ExplorerEvent(Explorer(start), new FDVSQL.cJTEventArgs(command));
                start.CloseDialogs();
                var window = Windows().LastOrDefault();
                Assert.True(window != null, string.Join(" | ", start.Prompts));
                var form = Assert.IsType<SeldaNex.cDocForm>(window.ObjectForm);
                DataTable doc = Pending("select reg_som, metatype from t110dok_dokument where objectid = " + ((QuadaNix.cForm)form).FormObjectID);
                Assert.Equal(regsom, doc.Rows[0]["reg_som"].ToString());
                Assert.Equal(metatype ?? JTLib.cStartData.DefaultMetatype, doc.Rows[0]["metatype"].ToString());
                Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(Directory.GetFiles(Path.Combine(folder, store)).Single()));
                window.Dispose();
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// NewDBDoc_DocDBNonE: a document that is not a file (metatype PHYSICAL) asks for no file
        /// and stores none; its card opens on the new record, which the card's save writes.
        /// </summary>
        [Fact]
        public void NewNonElectronicDocumentAsksForNoFileAndIsSavedFromItsCard()
        {
            string folder;
            using (var start = Open(out folder))
            {
                start.Prompts.Clear();
                Explorer(start).ExplorerEvent(Explorer(start), new FDVSQL.cJTEventArgs("NewDBDoc_DocDBNonE"));
                start.CloseDialogs();
                Assert.Empty(start.Prompts);
                var window = Windows().LastOrDefault();
                Assert.True(window != null);
                using (window)
                {
                    var form = Assert.IsType<SeldaNex.cDocForm>(window.ObjectForm);
                    string title = DatabaseStandIn.NewKey("Tegning ");
                    DataRow row = ((QuadaNix.cForm)form).FormDataSet.Tables["t110dok_dokument"].Rows[0];
                    Assert.Equal("PHYSICAL", row["metatype"].ToString());
                    row["dok_tittel"] = title;
                    Assert.True(form.Save(), string.Join(" | ", start.Prompts));
                    DataRow doc = (DataRow)Assert.Single(Committed("select metatype, doc_id from t110dok_dokument where dok_tittel = '" + title + "'").Rows);
                    Assert.Equal("PHYSICAL", doc["metatype"].ToString());
                    Assert.Equal(DBNull.Value, doc["doc_id"]);
                }
                Assert.Empty(Directory.GetFiles(Path.Combine(folder, "documents")));
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// NewDBDoc_DocLink: the user gives a link and then its name; the link is registered as
        /// the document's file name under that title, no file is stored, and the card opens on it.
        /// </summary>
        [Fact]
        public void NewDocumentLinkRegistersTheLinkUnderItsNameAndOpensItsCard()
        {
            string folder;
            using (var start = Open(out folder))
            {
                string link = "http://dokumenter.example/" + DatabaseStandIn.NewKey("d") + ".pdf";
                string title = DatabaseStandIn.NewKey("Brukermanual ");
                // The same input box asks for the link, then (shown again) for its name.
                start.Answer = f =>
                {
                    var box = f as SeldaNex.cJTInputBox;
                    if (box == null) return false;
                    box.VisibleChanged += (s, e) =>
                    {
                        if (box.Visible)
                            box.BeginInvoke((Action)(() => { box.InputValue = title; Field<Button>(box, "btn_ok").PerformClick(); }));
                    };
                    box.InputValue = link;
                    Field<Button>(box, "btn_ok").PerformClick();
                    return true;
                };
                start.Prompts.Clear();
                Explorer(start).ExplorerEvent(Explorer(start), new FDVSQL.cJTEventArgs("NewDBDoc_DocLink"));
                start.CloseDialogs();
                var window = Windows().LastOrDefault();
                Assert.True(window != null, string.Join(" | ", start.Prompts));
                using (window)
                {
                    string objectid = ((QuadaNix.cForm)Assert.IsType<SeldaNex.cDocForm>(window.ObjectForm)).FormObjectID;
                    DataRow doc = Pending("select dok_tittel, dok_filnavn, doc_id from t110dok_dokument where objectid = " + objectid).Rows[0];
                    Assert.Equal(title, doc["dok_tittel"].ToString());
                    Assert.Equal(link, doc["dok_filnavn"].ToString());
                    // No stored file: doc_id 0, as cJTSaveDocObject.SaveOneObject writes it for a link.
                    Assert.Equal("0", doc["doc_id"].ToString());
                }
                Assert.Empty(Directory.GetFiles(Path.Combine(folder, "documents")));
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// ShowObject on an image (the explorer hands the chosen nodes to SeldaNex.cJTEvent) with
        /// the program's own viewer: cShowPicture opens on the stored image.
        /// </summary>
        [Fact]
        public void ShowObjectOpensTheImageInTheViewer()
        {
            string folder;
            using (var start = Open(out folder))
            {
                int objectid = NewImage(folder, "Tavlerom", 5);
                int image = Convert.ToInt32(Select("select image_id from t110dok_dokument where objectid = " + objectid).Rows[0][0]);
                JTLib.cStartData.ShowWindowsPictureViewer = false;
                var node = new WELDEBEX.cNodeType { NodeCode = objectid.ToString(), ObjectCategory = "I", NodeType = "DOC", NodeImage = image };
                start.Prompts.Clear();
                new SeldaNex.cJTEvent(ActiveDatabase.DatabaseHandler).PerformEvent("ShowObject", new ArrayList { node });
                start.CloseDialogs();
                Assert.Empty(start.Prompts);
                using (var viewer = Application.OpenForms.OfType<QuadaNix.cShowPicture>().Single(f => !f.IsDisposed))
                    Assert.Equal(5, Field<PictureBox>(viewer, "pic_show").Image.Width);
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// ChangeViewType_Image (View tab, image group) on a list of images: the list turns to
        /// thumbnails (cJTLayoutView) on the same rows, and the user's default view of images
        /// follows; a second time, back to details.
        /// </summary>
        [Fact]
        public void ChangeViewTypeTurnsTheImageListToThumbnailsAndBack()
        {
            string folder;
            using (var start = Open(out folder))
            {
                int objectid = NewImage(folder, "Tavlerom", 2);
                var ds = new DataSet();
                Assert.Equal("OK", ActiveDatabase.DatabaseHandler.GetDataSet(ds, "t110dok_dokument", "select * from t110dok_dokument where objectid = " + objectid));
                FDVLib.cStartData.ImageDefaultViewType = "Details";
                var explorer = Explorer(start);
                start.Prompts.Clear();
                explorer.ExplorerEvent(explorer, new FDVSQL.cJTSearchEventArgs("ShowSearchInExplorer", ds, "I"));
                var list = Field<QuadaNix.cJTListGrid>(explorer, "ctl_listgrid");
                Assert.IsType<QuadaNix.cJTGridView>(list.MainView);
                explorer.ExplorerEvent(explorer, new FDVSQL.cJTEventArgs("ChangeViewType_Image"));
                Assert.IsType<QuadaNix.cJTLayoutView>(list.MainView);
                Assert.Equal("Thumbnails", FDVLib.cStartData.ImageDefaultViewType);
                Assert.Equal(objectid.ToString(), ((DataRow)Assert.Single(((DataTable)list.DataSource).Rows))["objectid"].ToString());
                explorer.ExplorerEvent(explorer, new FDVSQL.cJTEventArgs("ChangeViewType_Image"));
                Assert.IsType<QuadaNix.cJTGridView>(list.MainView);
                Assert.Equal("Details", FDVLib.cStartData.ImageDefaultViewType);
                Assert.Empty(start.Prompts);
            }
            Directory.Delete(folder, true);
        }

        // ---- Start modes ----

        /// <summary>
        /// JTSaveImage / JTSaveDocument (objectid negative, no metatype or doctype): the file the
        /// user picks is stored under ImageDBPath or DocumentDBPath with its link to the object,
        /// the metatype is the default (FDV for an image, DOCUMENT for a document), and the card
        /// opens as unsaved: nothing is committed before the user saves it.
        /// </summary>
        [Theory]
        [InlineData("JTSaveImage", ".png", "images", "BILDE", "FDV")]
        [InlineData("JTSaveDocument", ".txt", "documents", "Dokument", "DOCUMENT")]
        public void SaveStoresThePickedFileAndOpensItsUnsavedCard(string mode, string extension, string store, string regsom, string metatype)
        {
            string folder;
            using (var start = Open(out folder))
            {
                string file = Path.Combine(folder, DatabaseStandIn.NewKey("new") + extension);
                using (var bitmap = new System.Drawing.Bitmap(4, 4))
                    bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                int owner = -DatabaseStandIn.NewNumber();
                start.Answer = PickFile(file);
                start.Prompts.Clear();
                var window = Mode(mode, "objectid=" + owner) as SeldaNex.cObjectWindow;
                start.CloseDialogs();
                Assert.True(window != null, string.Join(" | ", start.Prompts));
                Assert.Empty(start.Prompts);
                string objectid = ((QuadaNix.cForm)Assert.IsType<SeldaNex.cDocForm>(window.ObjectForm)).FormObjectID;
                DataTable doc = Pending("select d.reg_som, d.metatype from t110dok_dokument d, t114dok_utstyr u where d.dok_ref = u.dok_ref and u.objid = " + owner + " and d.objectid = " + objectid);
                Assert.Equal(regsom, doc.Rows[0]["reg_som"].ToString());
                Assert.Equal(metatype, doc.Rows[0]["metatype"].ToString());
                Assert.Single(Directory.GetFiles(Path.Combine(folder, store)));
                // Another connection sees no committed row.
                using (var other = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider))
                {
                    var ds = new DataSet();
                    Assert.Equal("OK", other.GetDataSet(ds, "t", "select objectid from t110dok_dokument where objectid = " + objectid));
                    Assert.Empty(ds.Tables["t"].Rows);
                }
                window.Dispose();
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// JTShowImage (objectid) with the program's own viewer (the user's pictureviewer JT):
        /// cShowPicture shows the stored image under its title.
        /// </summary>
        [Fact]
        public void ShowImageShowsTheStoredImageInTheProgramsViewer()
        {
            string folder;
            using (var start = Open(out folder))
            {
                string title = DatabaseStandIn.NewKey("Pumperom ");
                int objectid = NewImage(folder, title, 7);
                FDVLib.cStartData.ShowWindowsPictureViewer = false;
                using (var viewer = Assert.IsType<QuadaNix.cShowPicture>(Mode("JTShowImage", "objectid=" + objectid)))
                {
                    Assert.Equal(title, viewer.Text);
                    Assert.Equal(7, Field<PictureBox>(viewer, "pic_show").Image.Width);
                }
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// JTShowDocument (objectid), documents kept in the database: the stored file is written
        /// out to the temporary folder and handed to the desktop's viewer (Process.Start).
        /// </summary>
        [Fact]
        public void ShowDocumentWritesTheStoredFileOutForTheViewer()
        {
            string folder;
            using (var start = Open(out folder))
            {
                // As the start data sets them for the parameter DocumentInDB=true.
                FDVLib.cStartData.DocumentInDB = true;
                FDVLib.cStartData.DocumentFilePathInDB = false;
                string text = DatabaseStandIn.NewKey("Driftsinstruks ");
                int objectid = NewDocument(folder, text);
                File.Delete(Directory.GetFiles(folder, "doc*.txt").Single());
                Assert.Empty(Directory.GetFiles(Path.Combine(folder, "documents")));
                start.Prompts.Clear();
                Assert.Null(Mode("JTShowDocument", "objectid=" + objectid));
                start.CloseDialogs();
                Assert.Equal(text, File.ReadAllText(Path.Combine(folder, "TempDoc.txt")));
                // Handed to the desktop (Process.Start): here Mono has no viewer for a data file,
                // and its answer ("Access denied") is the program's message; no message names the
                // file as missing.
                Assert.DoesNotContain(start.Prompts, p => p.Contains("TempDoc.txt"));
            }
            Directory.Delete(folder, true);
        }

        /// <summary>JTShowImageProperties / JTShowDocumentProperties (objectid) open the object's card (cDocForm).</summary>
        [Theory]
        [InlineData("JTShowImageProperties")]
        [InlineData("JTShowDocumentProperties")]
        public void ShowPropertiesOpensTheCard(string mode)
        {
            string folder;
            using (var start = Open(out folder))
            {
                int objectid = mode == "JTShowImageProperties" ? NewImage(folder, "Tavle", 2) : NewDocument(folder, "Tekst");
                start.Prompts.Clear();
                var window = Mode(mode, "objectid=" + objectid) as SeldaNex.cObjectWindow;
                start.CloseDialogs();
                Assert.True(window != null, string.Join(" | ", start.Prompts));
                using (window)
                    Assert.Equal(objectid.ToString(), ((QuadaNix.cForm)Assert.IsType<SeldaNex.cDocForm>(window.ObjectForm)).FormObjectID);
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// LoadFromOutlook: the mails of the Inbox folder named in the window (the Outlook
        /// stand-in's, holding the mail the test puts there) are saved as documents, each as the
        /// .msg file its subject names, under DocumentDBPath, and committed. The button's worker
        /// runs while the wait window is shown, which closes when it is done.
        /// </summary>
        [Fact]
        public void LoadFromOutlookSavesTheMailsOfTheFolderAsDocuments()
        {
            string folder;
            using (var start = Open(out folder))
            {
                string folderName = DatabaseStandIn.NewKey("Support");
                string subject = DatabaseStandIn.NewKey("Lekkasje ");
                // The mail arrived from outside: the test puts it, in its folder, into the lists that
                // the stand-in's Inbox keeps (Outlook's own data, which the program only reads).
                var inbox = new Microsoft.Office.Interop.Outlook.Application().Session.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);
                var sub = new Microsoft.Office.Interop.Outlook.MAPIFolder { Name = folderName };
                Held(inbox.Folders).Add(sub);
                Held(sub.Items).Add(new Microsoft.Office.Interop.Outlook.MailItem { Subject = subject, Body = "Lekkasje i pumperommet." });
                using (var form = Assert.IsType<QuadaNix.cJTLoadFromOutlook>(Mode("LoadFromOutlook")))
                {
                    form.Show();
                    form.Controls.OfType<DevExpress.XtraEditors.TextEdit>().Single().EditValue = folderName;
                    start.Answer = f => f is QuadaNix.WaitInstall;
                    start.Prompts.Clear();
                    // The worker's completion comes back through the window's message loop, as in
                    // the program (xunit's own context would hand it to another thread).
                    var context = System.Threading.SynchronizationContext.Current;
                    System.Threading.SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    try
                    {
                        form.Controls.OfType<DevExpress.XtraEditors.SimpleButton>().Single().PerformClick();
                    }
                    finally
                    {
                        System.Threading.SynchronizationContext.SetSynchronizationContext(context);
                    }
                    start.CloseDialogs();
                    Assert.Empty(start.Prompts);
                }
                using (var other = new DatabaseHandler(DatabaseStandIn.User, DatabaseStandIn.Database, DatabaseStandIn.Password, DatabaseStandIn.ProviderType, DatabaseStandIn.Provider))
                {
                    var ds = new DataSet();
                    Assert.Equal("OK", other.GetDataSet(ds, "t", "select reg_som, doc_id from t110dok_dokument where dok_filnavn like '%" + subject + ".msg'"));
                    DataRow doc = (DataRow)Assert.Single(ds.Tables["t"].Rows);
                    Assert.Equal("Dokument", doc["reg_som"].ToString());
                    Assert.Contains(subject, File.ReadAllText(Path.Combine(folder, "documents", doc["doc_id"] + ".msg")));
                }
            }
            Directory.Delete(folder, true);
        }

        // ---- Rules ----

        /// <summary>
        /// A document kept as a file under DocumentDBPath whose file is gone: the viewer gets
        /// nothing and the user the program's message naming the file.
        /// </summary>
        [Fact]
        public void ShowDocumentWithoutItsFileSaysSo()
        {
            string folder;
            using (var start = Open(out folder))
            {
                int objectid = NewDocument(folder, "Tekst");
                string stored = Assert.Single(Directory.GetFiles(Path.Combine(folder, "documents")));
                File.Delete(stored);
                start.Prompts.Clear();
                Assert.Null(Mode("JTShowDocument", "objectid=" + objectid));
                start.CloseDialogs();
                Assert.Equal(new[] { "MessageBoxForm: : " + FDVLib.cJTApplicationText.GetUserMessage("DOCNOTFOUNDONDISK") + " (" + stored + ")" }, start.Prompts);
            }
            Directory.Delete(folder, true);
        }


        /// <summary>
        /// With advanced document rights (module DOKUMENT_AVANSERT), a document whose access rows
        /// (t268dok_tilgang) give the user no right ("Ingen") is not written out or shown: the
        /// user gets the program's message that the document is not found.
        /// </summary>
        [Fact]
        public void ShowDocumentWithoutRightsShowsNothing()
        {
            string folder;
            using (var start = Open(out folder))
            {
                FDVLib.cStartData.DocumentInDB = true;
                FDVLib.cStartData.DocumentFilePathInDB = false;
                int objectid = NewDocument(folder, "Fortrolig");
                DatabaseStandIn.Insert(ActiveDatabase.DatabaseHandler, "t268dok_tilgang", "objectid", "int", objectid, "kode", "varchar2", FDVLib.cStartData.JTUser, "rettighet", "varchar2", "Ingen");
                // The module as t131moduler lists it in the start data.
                var startdata = (DataSet)typeof(FDVLib.cStartData).GetField("startdata", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                startdata.Tables["t131moduler"].Rows.Add("DOKUMENT_AVANSERT");
                start.Prompts.Clear();
                Assert.Null(Mode("JTShowDocument", "objectid=" + objectid));
                start.CloseDialogs();
                Assert.Equal(new[] { "MessageBoxForm: : " + FDVLib.cJTApplicationText.GetUserMessage("DOCNOTFOUND") }, start.Prompts);
                Assert.False(File.Exists(Path.Combine(folder, "TempDoc.txt")));
            }
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A user who may only read images (t11bruker: no super role, media "Les") gets the
        /// program's message and no window when adding one; no file is asked for or stored.
        /// </summary>
        [Fact]
        public void NewImageWithoutRightsShowsTheMessageAndStoresNothing()
        {
            string folder;
            using (var start = Open(out folder))
            {
                // The log-on's row of t11bruker as the start data holds it.
                var startdata = (DataSet)typeof(JTLib.cStartData).GetField("startdata", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                DataRow user = startdata.Tables["t11bruker"].Rows[0];
                user["rol_sup"] = "N";
                user["media"] = "Les";
                start.Prompts.Clear();
                var before = Windows();
                Explorer(start).ExplorerEvent(Explorer(start), new FDVSQL.cJTEventArgs("NewDBDoc_ImageDB"));
                start.CloseDialogs();
                Assert.Equal(new[] { "MessageBoxForm: : " + JTLib.cJTApplicationText.GetUserMessage("NOTPRIV") }, start.Prompts);
                Assert.Empty(Windows().Except(before));
                Assert.Empty(Directory.GetFiles(Path.Combine(folder, "images")));
            }
            Directory.Delete(folder, true);
        }
    }
}
