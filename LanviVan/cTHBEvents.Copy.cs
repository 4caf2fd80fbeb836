/*
 * Builds JPEG-encoded thumbnail bytes from an image. createThumbnail first checks the file name's
 * extension, while updateThumbnail skips that check. Both call createTHB, which scales the longer
 * side to 100 pixels and keeps the aspect ratio. They then save the result as JPEG into a memory
 * stream and copy it out as an array. Any exception gives null instead of propagating.
 */
namespace LanviVan
{
    using System;
    using System.Drawing;

    public class cTHBEvents
    {
	    public static byte[] createThumbnail(string s_filenavn, Image img)
	    {
		    string extension ="";
		    Image imgTHB=null;
		    byte[] ImageData=null;
		    try
		    {
			    // GetExtension keeps the leading dot, and lowering the case lets ".JPG" match. Any
			    // unlisted extension leaves imgTHB null, so the method returns null.
			    extension = System.IO.Path.GetExtension(s_filenavn);
			    extension = extension.ToLower();
			    switch (extension)
			    {
				    case ".jpg":
				    case ".jpeg":
				    case ".gif":
				    case ".tiff":
				    case ".tif":
				    case ".png":
				    case ".bmp":
					    imgTHB=createTHB(img);
					    break;
			    }
			    if (imgTHB != null) 
			    { 
				    System.IO.MemoryStream ms = new System.IO.MemoryStream();
				    imgTHB.Save(ms,System.Drawing.Imaging.ImageFormat.Jpeg);
				    ImageData = new byte[ms.Length];
				    // Saving leaves the stream positioned at its end, so it is rewound before
				    // reading it back into the array.
				    ms.Position=0;
				    ms.Read(ImageData, 0, (int)ms.Length) ;			
			    }
		    } 
		    catch
		    {ImageData=null;}
		    return ImageData;

	    }
	    public static byte[] updateThumbnail(Image img)
	    {
		    Image imgTHB=null;
		    byte[] ImageData=null;
		    try
		    {
			    // The image is thumbnailed whatever its source format.
			    imgTHB = createTHB(img);
			    if (imgTHB != null) 
			    { 
				    System.IO.MemoryStream ms = new System.IO.MemoryStream();
				    imgTHB.Save(ms,System.Drawing.Imaging.ImageFormat.Jpeg);
				    ImageData = new byte[ms.Length];
				    ms.Position=0;
				    ms.Read(ImageData, 0, (int)ms.Length) ;			
			    }
		    } 
		    catch
		    {ImageData=null;}
		    return ImageData;
	    }

	    /// <summary>
	    /// Supplies the abort delegate that GetThumbnailImage requires; it always returns false.
	    /// </summary>
	    public static bool ThumbnailCallback()
	    {
		    return false;
	    }
	    public static Image createTHB(Image img)
	    {
		    Image imgTHB = null;
		    int ThbWidth;
		    int ThbHeight;
		    double dWidth;
		    double dHeight;

		    try
		    {
			    // Example: a 400x200 image gives width 100 and height 200/(400/100)=50. A square
			    // image takes the else branch and gives 100x100.
			    if (img.Width > img.Height) 
			    { 
				    dWidth = 100; 
				    dHeight = img.Height / ((double) img.Width / dWidth);
				    ThbWidth = 100; 
				    ThbHeight = Convert.ToInt32(dHeight);;
			    } 
			    else 
			    { 
				    dHeight = 100;
				    dWidth = img.Width / ((double) img.Height / dHeight); 
				    ThbHeight = 100; 
				    ThbWidth = Convert.ToInt32(dWidth);
			    }
			    Image.GetThumbnailImageAbort myCallback = new System.Drawing.Image.GetThumbnailImageAbort(ThumbnailCallback);
			    imgTHB = img.GetThumbnailImage(ThbWidth, ThbHeight, myCallback, IntPtr.Zero);
		    }
		    catch
		    {imgTHB=null;}

		    return imgTHB;
	    }


    }
}
