/*
 * Shows stored documents or images and supplies images for them: a database thumbnail when there
 * is an image id, or an icon from the cFDVImageRes resources. That resource class is instantiated
 * first whenever it reports it is not initialized.
 */
using System.Drawing;
using WelriLix;
using FDVLib;
using RentalModule.Model.Invoices;

namespace RentalModule.Database
{
    public class DocumentDatabaseHandler
    {
        public static void ShowDocument(DocumentRelation docobj)
        {
            // A nonzero DocumentId opens the document object. Otherwise ImageId is converted to an
            // int and shown as an image.
            if (docobj.DocumentId!=0)
            {
                cShowDocument.ShowDocObject(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, docobj.DocumentObjectId.ToString());
            }else{
                cShowDocument.ShowImage(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, System.Convert.ToInt32(docobj.ImageId));
            }
        }

        public static Image GetImage(string imageId)
        {
           // A null, empty or "0" id has no stored image, so the generic "Document" icon is
           // returned.
           if (string.IsNullOrEmpty(imageId) || imageId == "0")
            {
                if (!cFDVImageRes.IsInitialized)
                    new cFDVImageRes();
                return cFDVImageRes.GetJTImage("Document");
            }

            return cImages.GetThbFromDB(CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler, imageId);
        }

        public static Image GetDocumentIcon(string fileName)
        {
            if (!cFDVImageRes.IsInitialized)
                new cFDVImageRes();

            if (!string.IsNullOrEmpty(fileName))
            {
                // The value derived from the file name serves as the resource key; a missing or
                // empty name falls through to the "Document" icon.
                string ext           = cFunctions.GetDocumentFileIcon(fileName, false);
                Image imageFromPath = cFDVImageRes.GetJTImage(ext);
                return imageFromPath;
            }
            return cFDVImageRes.GetJTImage("Document");
        }
    }
}
