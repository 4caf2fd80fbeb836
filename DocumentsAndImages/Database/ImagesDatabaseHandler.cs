/*
 * Declares an images database handler that has only an empty constructor.
 */
namespace DocumentsAndImages.Database
{
    public class ImagesDatabaseHandler
    {
        public ImagesDatabaseHandler()
        { 
        }
    }
}
