/*
 * Holds the fields that link a document to an invoice, plus a thumbnail that is loaded from the
 * database handler on first read and then kept for later reads.
 */
using RentalModule.Database;
using System.Drawing;

namespace RentalModule.Model.Invoices
{
    public class DocumentRelation
    {
        public string Name { get; set; }
        public string FileName { get; set; }
        public string DocumentCategory { get; set; }
        public int DocumentId { get; set; }
        public int ImageId { get; set; }
        public int InvoiceId { get; set; }
        public int DocumentObjectId { get; set; }
        public string RelationType { get; set; }

        private Image _Thumbnail;
        public Image Thumbnail
        {
            get
            {
                // A nonzero ImageId loads the stored image by its id as text, and zero loads an
                // icon based on FileName. A null result is fetched again on the next read, and a
                // value set through the setter skips loading.
                if (ImageId != 0)
                {
                    if (_Thumbnail == null)
                    {
                        _Thumbnail = DocumentDatabaseHandler.GetImage(ImageId.ToString());
                    }
                }
                else if (_Thumbnail == null)
                {
                    _Thumbnail = DocumentDatabaseHandler.GetDocumentIcon(this.FileName);
                }
                return _Thumbnail;
            }
            set { _Thumbnail = value; }
        }


    }
}
