/*
 * Carries the case id, post title, file name and file bytes for one upload.
 */
namespace QuareVo
{
    public class ZalvarioWebsakDocument
    {
        public int ArchiveCaseId { get; set; }

        public string JournalPostTitle { get; set; } 

        public string FileName { get; set; }

        public byte[] FileContent { get; set; }
    }
}
