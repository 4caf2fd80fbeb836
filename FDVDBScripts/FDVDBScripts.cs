/*
 * Reads named entries from a resource table embedded in this assembly and returns them as strings.
 */
using System.Resources;
using System.Reflection;

namespace FDVDBScripts
{
    public class FDVDBScripts
    {
        private ResourceManager scriptres;

        public FDVDBScripts() 
        {
            scriptres = new ResourceManager("FDVDBScripts.DBScript", Assembly.GetExecutingAssembly());
        }
        
        public string GetTextFile(string s_file)
        {
            object scr = scriptres.GetObject(s_file);
            if (scr != null)
            {
                // Entries that are not strings are converted with ToString.
                return scr.ToString();
            }

            // A name with no entry in the table gives null rather than an exception.
            return null;
        }


    }
}
