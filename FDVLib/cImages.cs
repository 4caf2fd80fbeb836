/*
 * Exposes image storage as static calls that pass straight through to cLobEvents, or to cUtil for
 * raw file bytes. Most calls supply the storage flags from cStartData, and several add the kind
 * string "IMAGE_ORG" for full images or "IMAGE_THB" for thumbnails. Readers return an Image or a
 * byte array. Writers return the string given back by saveLob or SaveFileToDisk.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using CommonLibraries.DatabaseManager;

namespace FDVLib
{
    public class cImages
    {
        static public Image GetThbFromDB(DatabaseHandler conn, string s_imageid)
        {
            return LanviVan.cLobEvents.GetTHBImage(conn, cStartData.THBInDB, cStartData.ImageFilePathInDB, s_imageid);
        }

        static public Image GetThbForListFromDB(DatabaseHandler conn, string s_imageid)
        {
            return LanviVan.cLobEvents.GetTHBImagePadded(conn, cStartData.THBInDB, cStartData.ImageFilePathInDB, s_imageid);
        }

        static public Image GetImageFromDB(DatabaseHandler conn, string s_imageid)
        {
            return LanviVan.cLobEvents.GetOriginalImage(conn, cStartData.ImageInDB, cStartData.ImageFilePathInDB, s_imageid);
        }

        static public Image GetImageFromFile(DatabaseHandler conn, string s_filename)
        {
            // Reads straight from disk and ignores conn; Image.FromFile keeps the file locked
            // until the returned image is disposed.
            return System.Drawing.Image.FromFile(s_filename);
        }

        static public String SaveImageToDB(DatabaseHandler conn, ref Int32 i_imageid, string s_filename)
        {
            // i_imageid is passed by reference down to saveLob, so its value after the call is
            // whatever saveLob leaves in it.
            return LanviVan.cLobEvents.saveLob(conn, cStartData.ImageInDB, cStartData.THBInDB, cStartData.ImageFilePathInDB, ref i_imageid, "IMAGE_ORG", s_filename);
        }

        //Lagt til muligheten til å lagre image til db med bytes istedet for fil
       static public String SaveImageToDB(DatabaseHandler conn, ref Int32 i_imageid, string s_filename, byte[] img_bytes)
        {
            // Calls the wider saveLob overload with the stream and the extra string argument set
            // to null, and the bytes in the last position.
            return LanviVan.cLobEvents.saveLob(conn, cStartData.ImageInDB, cStartData.THBInDB, cStartData.ImageFilePathInDB, ref i_imageid, "IMAGE_ORG", (MemoryStream)null, s_filename, (string)null, img_bytes);
        }

        //Lagt til muligheten til å lagre image til db med Memorystream istedet for fil (for å slippe tempfil hvis grafisk data i minne)
       static public String SaveImageMSToDB(DatabaseHandler conn, ref Int32 i_imageid, MemoryStream ms, string filename, Boolean imageindb, Boolean thbindb, Boolean imagefilepathindb)
        {
            // Unlike the other savers, this takes the three storage flags from the caller instead
            // of cStartData; the byte argument is null here.
            return LanviVan.cLobEvents.saveLob(conn, imageindb, thbindb, imagefilepathindb, ref i_imageid, "IMAGE_ORG", ms, filename, (string)null, (byte[])null);
        }

        static public String SaveImageToFile(DatabaseHandler conn, string s_imageid, ref string s_path)
        {
            // The id is parsed with Convert.ToInt32 before the call, unlike the other methods,
            // which pass it on as a string. Non-numeric text throws FormatException here, and a
            // null id becomes 0.
            return LanviVan.cLobEvents.SaveFileToDisk(conn, cStartData.ImageInDB, cStartData.ImageFilePathInDB, Convert.ToInt32(s_imageid), ref s_path, "IMAGE_ORG");
        }

        static public byte[] GetImageToByte(DatabaseHandler conn, string s_imageid, out string s_message)
        {
            byte[] bytes;
            bytes = LanviVan.cLobEvents.GetBlobToByte(conn, cStartData.ImageInDB, cStartData.ImageFilePathInDB, s_imageid, "IMAGE_ORG", out s_message);
            return bytes;
        }

        static public byte[] GetThumbnailToByte(DatabaseHandler conn, string s_imageid, out string s_message)
        {
            byte[] bytes;
            // Same call as GetImageToByte, but with the thumbnail storage flag and the "IMAGE_THB"
            // kind, so the thumbnail bytes are returned.
            bytes = LanviVan.cLobEvents.GetBlobToByte(conn, cStartData.THBInDB, cStartData.ImageFilePathInDB, s_imageid, "IMAGE_THB", out s_message);
            return bytes;
        }

        static public byte[] GetByteFromFile(string s_filename)
        {
            return LanviVan.cUtil.GetByteFromPath(s_filename);
        }
    }
}
