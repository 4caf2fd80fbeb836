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
    /// The main window's document and image jobs (issue 19, job 10), from the main window behind
    /// the licence check: the ribbon's commands reach the explorer, which hands them to
    /// SeldaNex.cJTEvent, on files and rows that each test makes. The document and image folders
    /// (the parameters DocumentDBPath and ImageDBPath) point at a folder of the test's own.
    /// </summary>
    public class DocumentJobsTests
    {
        // ---- Helpers ----

        /// <summary>The main window with the folders of its files under a new folder of this machine.</summary>
        static BehindLicence Open(out string folder)
        {
            var start = BehindLicence.Open("FENRIVIO");
            folder = Path.Combine(Path.GetTempPath(), DatabaseStandIn.NewKey("docs"));
            Directory.CreateDirectory(Path.Combine(folder, "images"));
            Directory.CreateDirectory(Path.Combine(folder, "documents"));
            // As cStartData sets them from jtparameters (the folder ends with its separator:
            // the files are named folder + id).
            JTLib.cStartData.ImageDBPath = FDVLib.cStartData.ImageDBPath = Path.Combine(folder, "images") + "/";
            JTLib.cStartData.DocumentDBPath = FDVLib.cStartData.DocumentDBPath = Path.Combine(folder, "documents") + "/";
            return start;
        }

        static QuadaNix.cJTExplorerTL Explorer(BehindLicence start)
        {
            return Field<QuadaNix.cJTExplorerTL>(start.Form, "jtexplorer");
        }

        /// <summary>Mono's file dialog answers with <paramref name="file"/>; other dialogs close unanswered.</summary>
        static Func<Form, bool> PickFile(string file)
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
        static List<SeldaNex.cObjectWindow> Windows()
        {
            return Application.OpenForms.OfType<SeldaNex.cObjectWindow>().Where(w => !w.IsDisposed).ToList();
        }

        static DataTable Select(string sql)
        {
            var ds = new DataSet();
            Assert.Equal("OK", ActiveDatabase.DatabaseHandler.GetDataSet(ds, "t", sql));
            return ds.Tables["t"];
        }

        // ---- Jobs ----

        /// <summary>
        /// NewDBDoc_ImageDB (Explorer tab, image group): the picture the user picks is stored as
        /// a file under ImageDBPath (image_org) and registered (t110dok_dokument), and its
        /// property window (cDocForm) opens on the new image.
        /// </summary>
        [Fact(Skip = "The image's relation list (cRelTables, jobt_dbpk.finnutstyrkode) calls the product's own package jobt_dbpk (is_number, finnutstyrkode), which the scripts (jt_pkhd, jt_pkbd) don't define yet.")]
        public void NewImageStoresTheFileAndOpensItsCard()
        {
            string folder;
            using (var start = Open(out folder))
            {
                string file = Path.Combine(folder, DatabaseStandIn.NewKey("img") + ".png");
                using (var bitmap = new System.Drawing.Bitmap(4, 4))
                    bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                start.Answer = PickFile(file);
                start.Prompts.Clear();
                Explorer(start).ExplorerEvent(Explorer(start), new FDVSQL.cJTEventArgs("NewDBDoc_ImageDB"));
                start.CloseDialogs();
                var window = Windows().LastOrDefault();
                Assert.True(window != null, string.Join(" | ", start.Prompts));
                var form = Assert.IsType<SeldaNex.cDocForm>(window.ObjectForm);
                DataTable doc = Select("select reg_som, image_id from t110dok_dokument where objectid = " + ((QuadaNix.cForm)form).FormObjectID);
                Assert.Equal("BILDE", doc.Rows[0]["reg_som"].ToString());
                Assert.Single(Directory.GetFiles(Path.Combine(folder, "images")));
                window.Dispose();
            }
            Directory.Delete(folder, true);
        }
        // ---- Rules ----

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
                Explorer(start).ExplorerEvent(Explorer(start), new FDVSQL.cJTEventArgs("NewDBDoc_ImageDB"));
                start.CloseDialogs();
                Assert.Equal(new[] { "MessageBoxForm: : " + JTLib.cJTApplicationText.GetUserMessage("NOTPRIV") }, start.Prompts);
                Assert.Empty(Windows());
                Assert.Empty(Directory.GetFiles(Path.Combine(folder, "images")));
            }
            Directory.Delete(folder, true);
        }
    }
}
