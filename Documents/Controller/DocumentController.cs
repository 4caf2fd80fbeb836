/*
 * Lets the user pick documents in a modal ChooseDocument dialog and returns the chosen list, or
 * null when the dialog is not confirmed with OK.
 */
using System.Collections.Generic;
using Documents.View;
using System.Windows.Forms;
using Documents.Model;

namespace Documents.Controller
{
    public class DocumentController
    {
        public List<Document> GetDocumentsFromDatabase()
        {
            ChooseDocument ChooseDoc = new ChooseDocument();
            if (ChooseDoc.ShowDialog() == DialogResult.OK)
                return ChooseDoc.ChosenDocuments;

            return null;
        }
    }
}
