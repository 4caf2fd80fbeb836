using System;
using System.IO;
using System.Linq;
using Xunit;

using static TordaBex.Tests.ReportAdminClicksTests;

namespace TordaBex.Tests
{
    /// <summary>
    /// A user made in Administrasjon → Brukere with Skrive on Dokumentregistrering (and
    /// Media, for the image) saves documents and an image: their numbers are taken from the
    /// sequences (document_seq, image_seq, objid_seq) and their statements call the stand-in's
    /// functions (to_number ...), which every user's JT_HJELP is granted.
    /// </summary>
    public class DocumentUserTests
    {
        /// <summary>
        /// Dokumenter's Nytt dokument (a file picked) and Nytt dokument uten filtype, and Bilder's
        /// Nytt bilde (a picture picked): each card gets a title and Lagre; each is in the database.
        /// </summary>
        [Fact]
        public void AWritingUserOfDokumentSavesADocumentWithAFileOneWithoutAndAnImage()
        {
            string user = DatabaseStandIn.NewKey("G").ToUpper().Substring(0, 10), folder = Path.Combine(Path.GetTempPath(), DatabaseStandIn.NewKey("docs"));
            string[] modules = { "Dokumenter", "Dokumenter", "Bilder" }, commands = { "NewDBDoc_DocDB", "NewDBDoc_DocDBNonE", "NewDBDoc_ImageDB" };
            string[] titles = commands.Select(c => DatabaseStandIn.NewKey("T ").ToUpper()).ToArray();
            string these = "dok_tittel in ('" + string.Join("', '", titles) + "')";
            Directory.CreateDirectory(folder);
            try
            {
                RoleGrantsTests.NewUser(user, null, "dokument", "Skriv", "lookup_media", "Skriv");
                RoleGrantsTests.AsUser(user, (start, main) =>
                {
                    // (Apart, as the setup's: both stores name their files by their own sequence.)
                    JTLib.cStartData.ImageDBPath = FDVLib.cStartData.ImageDBPath = Directory.CreateDirectory(Path.Combine(folder, "images")).FullName + "/";
                    JTLib.cStartData.DocumentDBPath = FDVLib.cStartData.DocumentDBPath = Directory.CreateDirectory(Path.Combine(folder, "documents")).FullName + "/";
                    for (int i = 0; i < commands.Length; i++)
                    {
                        string file = Path.Combine(folder, titles[i] + ".png");
                        using (var bitmap = new System.Drawing.Bitmap(3, 3))
                            bitmap.Save(file, System.Drawing.Imaging.ImageFormat.Png);
                        start.Answer = DocumentJobsTests.PickFile(file);
                        User.Module(main, modules[i]);
                        User.Node(main, modules[i]);
                        User.Click(main, commands[i]);
                        start.CloseDialogs();
                        var window = DocumentJobsTests.Windows().LastOrDefault();
                        Assert.True(window != null, string.Join(" | ", start.Prompts));
                        using (window)
                        {
                            User.Type(window, "dok_tittel", titles[i]);
                            User.Click(window, "Save");
                        }
                    }
                    start.CloseDialogs();
                    Assert.True(start.Prompts.Count == 0, string.Join(" | ", start.Prompts));
                });
                Assert.Equal("3", Text("select count(*) from t110dok_dokument where " + these));
                // (The document's file, none for the one without, the image's.)
                Assert.NotEqual("NULL", Text("select doc_id from t110dok_dokument where dok_tittel = '" + titles[0] + "'"));
                Assert.Equal("NULL", Text("select doc_id from t110dok_dokument where dok_tittel = '" + titles[1] + "'"));
                Assert.Equal("1", Text("select count(*) from image_org where image = (select image_id from t110dok_dokument where dok_tittel = '" + titles[2] + "')"));
            }
            finally
            {
                string ids = "(select objectid from t110dok_dokument where " + these + ")";
                Root("delete from t250dok_revisjon where dok_objectid in " + ids + "; delete from objekt_rel where objectid1 in " + ids + "; delete from documents where document in (select doc_id from t110dok_dokument where " + these + " and doc_id > 0); delete from image_org where image in (select image_id from t110dok_dokument where " + these + " and image_id > 0); delete from t110dok_dokument where " + these + "; delete from t11bruker where brukerid = '" + user + "'; drop user if exists '" + user + "'@'%'; drop role if exists '" + user + "';");
                Directory.Delete(folder, true);
            }
        }
    }
}
