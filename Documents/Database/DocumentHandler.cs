/*
 * Loads document rows as Document objects and supplies their pictures, either a stored thumbnail
 * or an icon from the image resources. GetDocuments keeps its connection in a static field that
 * GetImage then reuses.
 */
using System.Collections.Generic;
using System.Linq;
using Documents.Model;
using System.Drawing;
using CommonLibraries.DatabaseManager;

namespace Documents.Database
{
    public class DocumentHandler
    {
        static DatabaseHandler connection;

        public static List<Document> GetDocuments()
        {
            // Prefers the application's active database; a connection as the log-on is made only when
            // none is active.
            if (connection == null)
                connection = CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler;
            if (connection == null)
                connection = FDVLib.HelpClasses.CreateNewDatabaseHandler();

            // The query selects every column named in DocumentsMapping, which the mapping ToList
            // needs because it indexes each row by every mapped column name.
            return (List<Document>)FDVLib.HelpClasses.GetDataTable(connection, "select objectid, dok_tittel, dok_filnavn, dok_kategori, doc_id, image_id from t110dok_dokument").ToList<Document>(DatabaseMappings.DocumentsMapping());
        }

        public static Image GetImage(string imageId)
        {
            // An empty id or "0" means there is no stored image, so the generic document picture
            // is returned instead.
            if (string.IsNullOrEmpty(imageId) || imageId == "0")
            {
                if (!WelriLix.cFDVImageRes.IsInitialized)
                    new WelriLix.cFDVImageRes();

                return WelriLix.cFDVImageRes.GetJTImage("Document");
            }
            return FDVLib.cImages.GetThbFromDB(connection, imageId);
        }

        public static Image GetDocumentIcon(string fileName)
        {
            if (!WelriLix.cFDVImageRes.IsInitialized)
                new WelriLix.cFDVImageRes();

            // Without a file name no specific icon can be chosen, so the generic document picture
            // is used.
            if (!string.IsNullOrEmpty(fileName))
                return WelriLix.cFDVImageRes.GetJTImage(FDVLib.cFunctions.GetDocumentFileIcon(fileName, false));

            return WelriLix.cFDVImageRes.GetJTImage("Document");
        }
    }
}
