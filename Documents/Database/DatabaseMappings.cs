/*
 * Maps each Document property name (the key) to its column in t110dok_dokument (the value); the
 * mapping overload of ToList reads only listed properties, so an unlisted property keeps its
 * default.
 */
using System.Collections.Generic;

namespace Documents.Database
{
    public class DatabaseMappings
    {
        public static Dictionary<string, string> DocumentsMapping()
        {
            return new Dictionary<string, string>
            {
                { "Objectid" , "objectid" },
                { "Name" , "dok_tittel" },
                { "DocumentID" ,"doc_id" },
                { "ImageID" , "image_id" },
                { "FileName" , "dok_filnavn" },
                { "DocumentCategory" , "dok_kategori" }
            };
        }
    }
}
