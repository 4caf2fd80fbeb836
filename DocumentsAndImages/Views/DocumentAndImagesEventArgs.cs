/*
 * Carries a DataSet and the initiative id it belongs to, as the payload for the controller's event
 * to the initiative module.
 */
using System;

namespace DocumentsAndImages.Views
{
    public class DocumentAndImagesEventArgs : EventArgs
    {
        public System.Data.DataSet CurrentDataSet { get; set; }
        public int CurrentInitiativeId { get; set; }

        public DocumentAndImagesEventArgs(System.Data.DataSet dataset, int initiativeId)
        {
            CurrentDataSet = dataset;
            CurrentInitiativeId = initiativeId;
        }
    }
}
