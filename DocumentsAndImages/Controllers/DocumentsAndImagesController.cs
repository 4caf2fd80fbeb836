/*
 * Keeps the view, the initiative id and the two relation-type strings, and loads the
 * documents-and-images DataSet through its model on demand. The constructor registers itself with
 * the view through SetController so the view can call back into it. GetCurrentDataset loads the
 * set once and then reuses the cached copy. OnAddDocuments passes event data to whatever
 * subscribes to TriggerEventInInitiativeModule.
 */
using DocumentsAndImages.Models;
using DocumentsAndImages.Views;
using System;
using System.Collections.Generic;

namespace DocumentsAndImages.Controllers
{
    public class DocumentsAndImagesController
    {
        private List<Document> Documents { get; set; }
        private List<Image> Images { get; set; }
        public int CurrentInitiativeId { get; set; }
        public DocumentsAndImagesModel CurrentModel { get; set; }
        public string DocumentRelationType { get; set; }
        public string ImageRelationType { get; set; }

        private Document currentDocument;
        private System.Data.DataSet currentDataSet;
        private Image currentImage;

        public IDocumentsAndImagesView currentView;

        public DocumentsAndImagesController(IDocumentsAndImagesView view, int initiativeId, string imageRelationType, string documentRelationType)
        {
            DocumentRelationType = documentRelationType;
            ImageRelationType = imageRelationType;
            currentView = view;
            // The view gets this controller before CurrentInitiativeId and CurrentModel are set,
            // so the view should not load data from inside SetController.
            currentView.SetController(this);
            CurrentInitiativeId = initiativeId;
            CurrentModel = new DocumentsAndImagesModel();
        }

        public void AddDocument()
        {
        }

        private void RelateDocument()
        {
        }

        private void NewLinkToDocument()
        {
        }

        private void DeleteDocument()
        {
        }

        private void AddImage()
        {
        }

        private void RelateImage()
        {
        }

        private void NewLinkToImage()
        {
        }

        private void DeleteImage()
        {
        }

        public System.Data.DataSet GetCurrentDataset()
        {
            // Once a set has been loaded, this method returns the same object without querying
            // again.
            if (currentDataSet != null)
            {
                return currentDataSet;
            }

            // The assignment's value is returned, so the first call both fills the cache and
            // yields it.
            return currentDataSet = CurrentModel.PopulateDataSet(CurrentInitiativeId, ImageRelationType, DocumentRelationType);
        }

        public event EventHandler TriggerEventInInitiativeModule;

        internal virtual void OnAddDocuments(DocumentAndImagesEventArgs e)
        {
            // Checking for null first means raising the event with no subscribers does nothing
            // instead of throwing.
            if (TriggerEventInInitiativeModule != null)
            {
                TriggerEventInInitiativeModule(this, e);
            }
        }
    }
}
