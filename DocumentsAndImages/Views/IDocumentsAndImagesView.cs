/*
 * Lets a view receive the controller that drives it through SetController.
 */
using DocumentsAndImages.Controllers;
using DocumentsAndImages.Models;

namespace DocumentsAndImages.Views
{
    public interface IDocumentsAndImagesView
    {
        void SetController(DocumentsAndImagesController controller);
    }
}
