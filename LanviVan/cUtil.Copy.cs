/*
 * Static helpers that load raw bytes and label file types. GetByteFromPath returns a whole file's
 * contents. GetByteFromMS rewinds a memory stream and returns all of its bytes. GetFileType turns
 * an extension given without a dot into a display label, and gives back the input unchanged when
 * it has no mapping.
 */
namespace LanviVan
{
    using System;
    using MIMEZAUserMessage;


    public class cUtil
    {
	    public static Byte[] GetByteFromPath(string filePath)
	    {
		    // Opens the file read-only, and the array is sized from the stream length, so the
		    // entire file is returned.
		    System.IO.FileStream fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
		    System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(fileStream);
		    Byte[] bytes = binaryReader.ReadBytes((Int32)fileStream.Length);
		    binaryReader.Close();
		    fileStream.Close();

		    return bytes;
	    }

	    public static Byte[] GetByteFromMS(System.IO.MemoryStream ms)
	    {		
		    // A caller that has just written to the stream leaves Position at the end, where
		    // ReadBytes would return an empty array. The reader is not closed, so the stream stays
		    // open for the caller.
		    ms.Position = 0;
		    System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(ms);
		
		    Byte[] bytes = binaryReader.ReadBytes((Int32)ms.Length);
		    return bytes;
	    }

	    public static string GetFileType(string s_extension)
	    {
		    string FileType = "";
		    try
		    {    			
			    // Matching ignores case through ToUpper but expects no leading dot, so ".jpg"
			    // falls through and is returned as is. A null extension throws here, and the catch
			    // then returns null.
			    if (s_extension.ToUpper()== "BMP")// Bitmap Image
			    {
				    FileType = "Bitmap Image";
			    }
			    else if (s_extension.ToUpper()== "GIF")// GIF Image
			    {
				    FileType = "GIF Image";
			    }
			    else if (s_extension.ToUpper()== "JPEG" || 
				    s_extension.ToUpper()== "JPG") // JPEG Image
			    {
				    FileType = "JPEG Image";
			    }
			    else if (s_extension.ToUpper()== "PNG")// PNG Image
			    {
				    FileType = "PNG Image";
			    }
			    else if (s_extension.ToUpper()== "TIF" || 
				    s_extension.ToUpper()== "TIFF")// Tag Image
			    {
				    FileType = "Tag Image";
			    }
			    else if (s_extension.ToUpper()== "DOC")// MS Word
			    {
				    FileType = "Microsoft Word Document";
			    }
			    else if (s_extension.ToUpper()== "MPP")// MS Project
			    {
				    FileType = "Microsoft Project Document";
			    }
			    else if (s_extension.ToUpper()== "XLS")// Microsoft Excel Spreadsheet
			    {
				    FileType = "Microsoft Excel Document";
			    }
			    else if (s_extension.ToUpper()== "XLSX")// Microsoft Excel Spreadsheet
			    {
				    // XLSX gets the same label as XLS.
				    FileType = "Microsoft Excel Document";
			    }
			    else if (s_extension.ToUpper()== "RTF")// RTF
			    {
				    FileType = "Rich Text Format";
			    }
			    else if (s_extension.ToUpper()== "PDF")// Acrobat Document
			    {
				    FileType = "Adobe Acrobat Document";
			    }
			    else if (s_extension.ToUpper()== "MOV")// QuickTime Movie
			    {
				    FileType = "QuickTime-film";
			    }
                else
			    {
				    // An unmapped extension is its own label, for example "txt" returns "txt".
				    FileType = s_extension;
			    }
		    }
		    catch
		    {FileType = s_extension;}
		
		    return FileType;
	    }
	

    }
}
