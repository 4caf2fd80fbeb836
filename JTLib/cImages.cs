/*
 * Routes image reads and writes through cLobEvents, taking the storage flags from cStartData so
 * callers pass only a connection plus an image id, file name or bytes. Originals use the
 * "IMAGE_ORG" kind with ImageInDB. Thumbnail reads use THBInDB, and ImageFilePathInDB is passed on
 * every database call.
 */
namespace JTLib
{
    using JTDBConn;
    using LanviVan;
    using System;
    using System.Drawing;
    using System.IO;

    public class cImages
    {
        public static Image GetThbFromDB(cDBConn conn, string s_imageid) => 
            cLobEvents.GetTHBImage(conn, cStartData.THBInDB, cStartData.ImageFilePathInDB, s_imageid);

        public static Image GetThbForListFromDB(cDBConn conn, string s_imageid) => 
            cLobEvents.GetTHBImagePadded(conn, cStartData.THBInDB, cStartData.ImageFilePathInDB, s_imageid);

        public static Image GetImageFromDB(cDBConn conn, string s_imageid) => 
            cLobEvents.GetOriginalImage(conn, cStartData.ImageInDB, cStartData.ImageFilePathInDB, s_imageid);

        /// <summary>
        /// Image.FromFile reads straight from disk and keeps the file locked until the returned
        /// Image is disposed.
        /// </summary>
        public static Image GetImageFromFile(cDBConn conn, string s_filename) => 
            Image.FromFile(s_filename);

        /// <summary>
        /// i_imageid is passed by ref, so saveLob can hand back the id it stores under; the
        /// returned string comes straight from saveLob.
        /// </summary>
        public static string SaveImageToDB(cDBConn conn, ref int i_imageid, string s_filename) => 
            cLobEvents.saveLob(conn, cStartData.ImageInDB, cStartData.THBInDB, cStartData.ImageFilePathInDB, ref i_imageid, "IMAGE_ORG", s_filename);

        public static string SaveImageToDB(cDBConn conn, ref int i_imageid, string s_filename, byte[] img_bytes) => 
            cLobEvents.saveLob(conn, cStartData.ImageInDB, cStartData.THBInDB, cStartData.ImageFilePathInDB, ref i_imageid, "IMAGE_ORG", (MemoryStream)null, s_filename, (string)null, img_bytes);

        public static byte[] createThumbnail(string s_filenavn, Image img) => 
            cTHBEvents.createThumbnail(s_filenavn, img);

        /// <summary>
        /// Unlike the other save overloads, the three storage flags come from the caller rather
        /// than cStartData, so this save can follow settings that differ from the current
        /// cStartData values.
        /// </summary>
        public static string SaveImageMSToDB(cDBConn conn, ref int i_imageid, MemoryStream ms, string filename, bool imageindb, bool thbindb, bool imagefilepathindb) => 
            cLobEvents.saveLob(conn, imageindb, thbindb, imagefilepathindb, ref i_imageid, "IMAGE_ORG", ms, filename, (string)null, (byte[])null);

        /// <summary>
        /// The id string goes through Convert.ToInt32 before cLobEvents is called, so non-numeric
        /// text throws FormatException. s_path is passed by ref and may be changed by the call.
        /// </summary>
        public static string SaveImageToFile(cDBConn conn, string s_imageid, ref string s_path) => 
            cLobEvents.SaveFileToDisk(conn, cStartData.ImageInDB, cStartData.ImageFilePathInDB, Convert.ToInt32(s_imageid), ref s_path, "IMAGE_ORG");

        public static byte[] GetImageToByte(cDBConn conn, string s_imageid, out string s_message) => 
            cLobEvents.GetBlobToByte(conn, cStartData.ImageInDB, cStartData.ImageFilePathInDB, s_imageid, "IMAGE_ORG", out s_message);

        /// <summary>
        /// Reads the thumbnail blob by its "IMAGE_THB" kind using the thumbnail flag THBInDB.
        /// </summary>
        public static byte[] GetThumbnailToByte(cDBConn conn, string s_imageid, out string s_message) => 
            cLobEvents.GetBlobToByte(conn, cStartData.THBInDB, cStartData.ImageFilePathInDB, s_imageid, "IMAGE_THB", out s_message);

        public static byte[] GetByteFromFile(string s_filename) => 
            LanviVan.cUtil.GetByteFromPath(s_filename);
    }
}
