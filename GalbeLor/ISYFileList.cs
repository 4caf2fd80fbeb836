/*
 * Holds one item's short name, full path and description; ToString returns the full path.
 */
namespace GalbeLor
{
    public class ISYFileList
    {
        public string filename;
        public string filenamefull;
        public string description;
        public ISYFileList(string fil, string ff, string desc)
        {
            filename = fil;
            filenamefull = ff;
            description = desc;
        }
        public override string ToString()
        {
            return filenamefull;
        }
    }
}
