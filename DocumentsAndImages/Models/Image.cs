/*
 * A simple data holder pairing an image name with a type string.
 */
namespace DocumentsAndImages.Models
{
    class Image
    {
        public string Name { get; set; }
        public string DocumentType { get; set; }

        public Image()
        {

        }
    }
}
