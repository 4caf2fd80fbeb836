/*
 * Connects the controller and the database handler: each call asks the handler for a new DataSet
 * from the database and stores it in DocumentsAndImagesDataset before returning it.
 * PopulateDataSet and UpdateDataSet have identical bodies, and both replace the stored set.
 */
using DocumentsAndImages.Database;
using System.Data;

namespace DocumentsAndImages.Models
{
    public class DocumentsAndImagesModel
    {
        public DataSet DocumentsAndImagesDataset { get; set; }
        public DocumentsDatabaseHandler DocumentsDatabaseHandler { get; set; }

        public DocumentsAndImagesModel()
        {
            // Created here so that either data method can be called right after construction.
            DocumentsDatabaseHandler = new DocumentsDatabaseHandler();
        }

        public DataSet PopulateDataSet(int objectId, string imageRelationType, string documentRelationType)
        {
            DocumentsAndImagesDataset = DocumentsDatabaseHandler.GetData(objectId, imageRelationType, documentRelationType);
            return DocumentsAndImagesDataset;
        }

        public DataSet UpdateDataSet(int objectId, string imageRelationType, string documentRelationType)
        {
            DocumentsAndImagesDataset = DocumentsDatabaseHandler.GetData(objectId, imageRelationType, documentRelationType);
            return DocumentsAndImagesDataset;
        }
    }
}
