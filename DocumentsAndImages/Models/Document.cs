/*
 * A simple data holder pairing a document name with its type.
 */
namespace DocumentsAndImages.Models
{
    class Document
    {
        public string Name { get; set; }
        public string DocumentType { get; set; }

        public Document()
        { 
        }
    }
}
