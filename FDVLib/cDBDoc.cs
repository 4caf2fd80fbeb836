/*
 * Moves document bytes, user XML and DataSet contents between memory streams, local files and blob
 * columns, mostly by passing parameters on to LanviVan.cLobEvents. Inserts go to the DOCUMENTS or
 * BRUKER_XML table through saveLob. Reads come back in a MemoryStream through GetBlobAsMS, and
 * updates go through UpdateBlob. TransferOneBLOB chains one read and one update and turns
 * exceptions into status text. Several calls take their storage flags from the current values of
 * cStartData.DocumentInDB, THBInDB and DocumentFilePathInDB, so those settings decide how the same
 * call behaves.
 */
using CommonLibraries.DatabaseManager;
using FDVDBLobs;
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using System.IO;


namespace FDVLib
{
    /// <summary>
    /// Static wrappers over LanviVan.cLobEvents. Results are status strings, and callers treat "OK"
    /// as success.
    /// </summary>
    public class cDBDoc
    {
        /// <summary>
        /// Insert Report(view table into xml) into BLOB datatype
        /// </summary>
        public static string InsertUserQuery(DatabaseHandler conn, ref int i_objectid, DataSet ds)
        {
            // WriteXml without a mode writes the data only, not the schema. The stream is handed
            // to saveLob in the state WriteXml leaves it.
            MemoryStream ms = new MemoryStream();
            ds.WriteXml(ms);
            return LanviVan.cLobEvents.saveLob(conn, true, true, false, ref i_objectid, "BRUKER_XML", ms, "UserQuery", "XML");
        }

        /// <summary>
        /// Get doc format from data
        /// </summary>
        public static string GetFormat(int i_docid)
        {
            // i_docid is not read; every document is reported as RTF.
            return "RTF";
        }

        /// <summary>
        /// Transfer one blobdoc to another
        /// </summary>
        public static string TransferOneBLOB(DatabaseHandler conn, string s_fromobjid, string s_fromtable, string s_fromfield, string s_toobjid, string s_totable, string s_tofield, string s_toformat)
        {
            // Each single id becomes a one-element key array, so both overloads share one
            // implementation.
            string[] s_fromparams = { s_fromobjid };
            string[] s_toparams = { s_toobjid };
            return TransferOneBLOB(conn, s_fromparams, s_fromtable, s_fromfield, s_toparams, s_totable, s_tofield, s_toformat);
        }
        /// <summary>
        /// Reads the source blob into a fresh stream, then writes that stream to the target row. A
        /// read status other than OK or NotFound, or any update status other than OK, is thrown as
        /// DatabaseException. It is then caught below, so the method never throws and returns the
        /// message text instead.
        /// </summary>
        public static string TransferOneBLOB(DatabaseHandler conn, string[] s_fromparams, string s_fromtable, string s_fromfield, string[] s_toparams, string s_totable, string s_tofield, string s_toformat)
        {
            string s_ret = "OK";
            try
            {
                MemoryStream ms = null;
                ms = new MemoryStream();

                // Only table names are upper-cased before the calls; field names and the format
                // are passed exactly as given.
                s_ret = GetTextFromDB(conn, ref ms, s_fromparams, s_fromtable.ToUpper(), s_fromfield);
                if (s_ret != "OK" && s_ret != "NotFound")
                {
                
                    throw new CommonLibraries.DatabaseManager.DatabaseException(s_ret);
                }
                // The stream goes in by ref, so the null check looks at whatever reference the
                // read left. A NotFound read skips the update entirely.
                if (ms != null && s_ret != "NotFound")
                {
                    s_ret = UpdateBlobText(conn, ref ms, s_toparams, s_totable.ToUpper(), s_tofield, s_toformat);
                    if (s_ret != "OK")
                    {
                    
                        throw new CommonLibraries.DatabaseManager.DatabaseException(s_ret);
                    }
                }
                // A missing source row is not treated as an error: nothing is written to the
                // target and the caller sees OK.
                if(s_ret == "NotFound")
                {
                s_ret = "OK";
            }
            }
            catch (CommonLibraries.DatabaseManager.DatabaseException e)
            {
                // Database failures report DatabaseMessage, and any other exception reports its
                // Message, so the result is either OK or error text.
                s_ret = e.DatabaseMessage;
            }
            catch (Exception e)
            {
                s_ret = e.Message;
            }
            return s_ret;
        }
        /// <summary>
        /// Reads the whole file into one array. Any failure, such as a missing file, no access or a
        /// length past the int range, is swallowed and null is returned, so callers must check for
        /// null.
        /// </summary>
        public static byte[] GetDocFromFile(string filePath)
        {
            byte[] returnByteArray = null;
            try
            {
                FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                BinaryReader binaryReader = new BinaryReader(stream);
                returnByteArray = binaryReader.ReadBytes((int)stream.Length);
                binaryReader.Close();
                stream.Close();
            }
            catch (Exception)
            {

            }
            return returnByteArray;
        }
        public static void WriteDocToFile(byte[] doc, string filepath)
        {
            // FileMode.Create overwrites an existing file. Unlike GetDocFromFile, exceptions here
            // reach the caller.
            BinaryWriter Writer = new BinaryWriter(new FileStream(filepath, FileMode.Create, FileAccess.Write));
            Writer.Write(doc);
            Writer.Flush();
            Writer.Close();
        }

        /// <summary>
        /// UPDATE'S blobs in database.
        /// </summary>
        public static string UpdateBlobText(DatabaseHandler conn, ref MemoryStream ms, int i_id, string s_table, string s_fieldname, string s_ext)
        {
            // The integer id becomes a one-element key array, as UpdateBlob takes string keys.
            string[] s_params = { i_id.ToString()};
            return LanviVan.cLobEvents.UpdateBlob(conn, ref ms, s_params, s_table, s_fieldname, s_ext);
        }

        /// <summary>
        /// UPDATE'S the blob field of the row i_id in database (no file extension).
        /// </summary>
        public static string UpdateBlobText(DatabaseHandler conn, ref MemoryStream ms, int i_id, string s_table, string s_fieldname)
        {
            return UpdateBlobText(conn, ref ms, i_id, s_table, s_fieldname, null);
        }

        /// <summary>
        /// UPDATE'S the blob of a table with a fixed blob field (BRUKER_XML, DOCUMENTS, IMAGE_ORG).
        /// </summary>
        public static string UpdateBlobText(DatabaseHandler conn, ref MemoryStream ms, int i_id, string s_table)
        {
            return UpdateBlobText(conn, ref ms, i_id, s_table, null, null);
        }

        /// <summary>
        /// UPDATE'S blobs in database.
        /// </summary>
        public static string UpdateBlobText(DatabaseHandler conn, ref MemoryStream ms, string[] s_params, string s_table, string s_fieldname, string s_ext)
        {
            return LanviVan.cLobEvents.UpdateBlob(conn, ref ms, s_params, s_table, s_fieldname, s_ext);
        }

        /// <summary>
        /// Get one RTF document from DB, writes to a memory stream.
        /// </summary>
        public static string GetTextFromDB(DatabaseHandler conn, ref MemoryStream ms, string[] s_params, string s_table, string s_fieldname)
        {
            return LanviVan.cLobEvents.GetBlobAsMS(conn, true, false, ref ms, s_params, s_table, s_fieldname);
        }
        /// <summary>
        /// The blob column is fixed to data, and i_id is the only key value.
        /// </summary>
        public static string GetTextFromDB(DatabaseHandler conn, ref MemoryStream ms, int i_id, string s_table)
        {
            string[] s_params = { i_id.ToString() };
            return LanviVan.cLobEvents.GetBlobAsMS(conn, true, false, ref ms, s_params, s_table, "data");
        }
        /// <summary>
        /// Insert the memory stream per document
        /// </summary>
        public static string InsertDBText(DatabaseHandler conn, ref int i_docid, MemoryStream ms, string s_format, string s_filename)
        {
            // Unlike the file-name overload, the first two saveLob flags are fixed to true. Only
            // the file-path flag comes from cStartData.
            return LanviVan.cLobEvents.saveLob(conn, true, true,cStartData.DocumentFilePathInDB, ref i_docid, "DOCUMENTS", ms, s_filename, s_format);
        }
        public static string InsertUserXML(DatabaseHandler conn, ref int i_docid, MemoryStream ms, string s_format, string s_filename)
        {
            // Same target table and flags as InsertUserQuery, but with the caller's stream, file
            // name and format. i_docid is by ref, so any value saveLob assigns reaches the caller.
            return LanviVan.cLobEvents.saveLob(conn, true, true, false, ref i_docid, "BRUKER_XML", ms, s_filename, s_format);
        }

        /// <summary>
        /// Stores the user XML without a file name; s_format gives its format.
        /// </summary>
        public static string InsertUserXML(DatabaseHandler conn, ref int i_docid, MemoryStream ms, string s_format)
        {
            return InsertUserXML(conn, ref i_docid, ms, s_format, null);
        }



        /// <summary>
        /// cDBDoc i_docid, string s_filename file the document in the database and return documentid
        /// </summary>
        public static string InsertDBText(DatabaseHandler conn, ref int i_docid, string s_filename)
        {
            // Every storage flag comes from cStartData here. Changing those settings changes where
            // the same file name ends up.
            return LanviVan.cLobEvents.saveLob(conn, cStartData.DocumentInDB, cStartData.THBInDB, cStartData.DocumentFilePathInDB, ref i_docid, "DOCUMENTS", s_filename);
        }

        public static string SaveFileToDisk(DatabaseHandler conn, int i_id, ref string s_path, string s_type)
        {

            // s_path is passed by ref, so any change cLobEvents makes to it is visible to the
            // caller.
            return LanviVan.cLobEvents.SaveFileToDisk(conn, cStartData.DocumentInDB, cStartData.DocumentFilePathInDB, i_id, ref s_path, s_type);
        }
       
        /// <summary>
        /// Copy Blob document in database from s_oldid i_ID and return documentid
        /// </summary>
        public static string CopyDBText(DatabaseHandler conn, string s_oldid, ref int i_ID, string s_file)
        {
            // s_oldid names the source document. i_ID is by ref, and the copy lands in DOCUMENTS
            // under the given file name.
            return LanviVan.cLobEvents.copyLob(conn, cStartData.DocumentInDB, cStartData.DocumentFilePathInDB, s_oldid, ref i_ID, "DOCUMENTS", s_file);

        }
    }
}
