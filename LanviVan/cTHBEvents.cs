/*
 * Turns an image into a small JPEG thumbnail held as a byte array. createThumbnail first checks
 * the file name's extension and scales only the listed raster formats, while updateThumbnail
 * scales whatever image it is given. Both hand the image to createTHB, which fits it into a
 * 100-pixel box, and then encode the result as JPEG in memory. Any exception along the way is
 * swallowed and reported as a null return.
 */
namespace LanviVan
{
    using System;
    using System.IO;
    using System.Drawing;
    using System.Drawing.Imaging;


    public class cTHBEvents
    {
        public cTHBEvents()
        {
        }

        public static byte[] createThumbnail(string s_filenavn, Image img)
        {
            string s_toLower;
            Image imgthb = null;
            byte[] thumbdata = null;
            try
            {
                // Lowercasing lets a name such as "PHOTO.JPG" match the cases below. An unlisted
                // extension, or .ico, leaves imgthb null, so null is returned.
                s_toLower = Path.GetExtension(s_filenavn);
                s_toLower = s_toLower.ToLower();

                //         findes den fil / extension som vi kigger efter, vil vi lave et thumbnail
                switch (s_toLower)
                {
                    case ".jpg":
                    case ".jpeg":
                    case ".gif":
                    case ".tiff":
                    case ".tif":
                    case ".png":
                    case ".bmp":
                        imgthb = createTHB(img);
                        break;
                    case ".ico":
                        break;
                }

                if (imgthb != null)
                {
                    MemoryStream stream = new MemoryStream();
                    imgthb.Save(stream, ImageFormat.Jpeg);
                    thumbdata = new byte[stream.Length];
                    // Save leaves the stream positioned at its end, so it is rewound before Read
                    // copies the encoded JPEG bytes from the start.
                    stream.Position = 0;
                    stream.Read(thumbdata, 0, (int)stream.Length);
                }


            }
            catch
            {
                thumbdata = null;
            }

            return thumbdata;
        }

        /// <summary>
        /// Uses the same JPEG encoding as createThumbnail but with no extension check, so any Image
        /// is scaled. Returns null if scaling or encoding fails.
        /// </summary>
        public static byte[] updateThumbnail(Image img)
        {
            Image imgthb = null;
            byte[] thumbdata = null;
            try
            {
                imgthb = createTHB(img);

                if (imgthb != null)
                {
                    MemoryStream stream = new MemoryStream();
                    imgthb.Save(stream, ImageFormat.Jpeg);
                    thumbdata = new byte[stream.Length];
                    stream.Position = 0;
                    stream.Read(thumbdata, 0, (int)stream.Length);
                }
            }
            catch
            {
                thumbdata = null;
            }

            return thumbdata;
        }
        /// <summary>
        /// GetThumbnailImage requires an abort delegate, and returning false never asks it to stop.
        /// </summary>
        public static bool ThumbnailCallback()
        {
            return false;
        }

        public static Image createTHB(Image img)
        {
            Image imgthb = null;

            /// dvs hvis imagen er liggende (landscape) eller staende (portrait)
            try
            {
                int width;
                int height;
                double dwidth;
                double dheight;
                // The longer side becomes 100 pixels and the other side keeps the aspect ratio.
                // For example, 400x300 gives 100x75 and 300x400 gives 75x100, while a square takes
                // the else branch and becomes 100x100.
                if (img.Width > img.Height)
                {
                    dwidth = 100;
                    // Dividing by the double dwidth keeps fractions, so 333x250 gives 250 / 3.33 ≈
                    // 75.08, which Convert.ToInt32 rounds to 75.
                    dheight = img.Height / (img.Width / dwidth);
                    width = Convert.ToInt32(100);
                    height = Convert.ToInt32(dheight);
                }
                else
                {
                    dheight = 100;
                    dwidth = img.Width / (img.Height / dheight);
                    height = Convert.ToInt32(100);
                    width = Convert.ToInt32(dwidth);
                }

                Image.GetThumbnailImageAbort myCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
                Image tmpImg =
                        img.GetThumbnailImage(width, height, myCallback, IntPtr.Zero);

                Image saveTmpImg = tmpImg;
                imgthb = saveTmpImg;

            }
            catch
            {
                imgthb = null;
            }

            return imgthb;

        }

    } // end class
}
