/*
 * Small helpers that load raw bytes from a file or a memory stream and turn a file extension into
 * a readable type label. The byte readers return the whole content in one array, and GetFileType
 * maps known extensions and otherwise hands back its input.
 */
namespace LanviVan
{
    using System;
    using System.Data.SqlClient;
    using System.IO;

    public class cUtil
    {
        public cUtil()
        {
        }

        public static byte[] GetByteFromPath(string filePath)
        {
            FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
               
            BinaryReader reader = new BinaryReader(fileStream);
            // The length is cast to int, so the whole file is read in one call and must fit in a
            // single array.
            byte[] buffer = reader.ReadBytes((int)fileStream.Length);
            reader.Close();
            fileStream.Close();


            return buffer;
        }

        public static byte[] GetByteFromMS(MemoryStream ms)
        {
            // Rewinding means the full stream is returned wherever its position was left. The
            // reader is not closed, because closing it would also close ms.
            ms.Position = 0;
            BinaryReader reader = new BinaryReader(ms);
            byte[] buffer = reader.ReadBytes((int)ms.Length);


            return buffer;
        }
        /// <summary>
        /// Expects the extension without its dot and compares case-insensitively via ToUpper, so
        /// "jpg" and "JPEG" both give "JPEG Image". An unlisted extension comes back unchanged, and
        /// a null input is caught and returned as null.
        /// </summary>
        public static string GetFileType(string s_extension)
        {
            string s_filetype = "";
            try
            {
                //Support for == TIFF
                if (s_extension.ToUpper() == "BMP")
                    s_filetype = "Bitmap Image";
                else if (s_extension.ToUpper() == "GIF")
                    s_filetype = "GIF Image";
                else if (s_extension.ToUpper() == "JPEG" || s_extension.ToUpper() == "JPG")
                    s_filetype = "JPEG Image";
                else if (s_extension.ToUpper() == "PNG")
                    s_filetype = "PNG Image";
                else if (s_extension.ToUpper() == "TIF" || s_extension.ToUpper() == "TIFF")
                    s_filetype = "Tag Image";
                else if (s_extension.ToUpper() == "DOC")
                    s_filetype = "Microsoft Word Document";
                else if (s_extension.ToUpper() == "MPP")
                    s_filetype = "Microsoft Project Document";
                else if (s_extension.ToUpper() == "XLS")
                    s_filetype = "Microsoft Excel Document";
                else if (s_extension.ToUpper() == "XLSX")
                    s_filetype = "Microsoft Excel Document";
                else if (s_extension.ToUpper() == "RTF")
                    s_filetype = "Rich Text Format";
                else if (s_extension.ToUpper() == "PDF")
                    s_filetype = "Adobe Acrobat Document";
                else if (s_extension.ToUpper() == "MOV")
                    s_filetype = "QuickTime-film";
                else
                    s_filetype = s_extension;
            }
            catch
            {
                s_filetype = s_extension;
            }

            return s_filetype;
        }

       
    }

}
