using System;
using JTDBConn;
using LanviVan;
using System.Data;

namespace JTLib
{
    /// <summary>
    /// Class to hande text stored in database as BLOB.
    ///
    /// Normally these BLOBs are documents, but in some cases, the BLOBs are
    /// queries based on the ADHOc Query Builder.
    /// 
    /// </summary>
    public class cDBDoc
    {

        /// <summary>
        /// Inserts a userquery into database.
        /// </summary>
        /// <param name="conn">cDBConn, databaseconnection</param>
        /// <param name="ds">DatSet</param>
        /// <returns>String "OK" or error message</returns>
        public static string InsertUserQuery(cDBConn conn, ref int i_objectid, DataSet ds)
        {
            // The whole DataSet is written as XML into memory and stored as a blob in BRUKER_XML,
            // the same table InsertUserXML writes to.
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            ds.WriteXml(ms);
            return cLobEvents.saveLob(conn, true, true, false, ref i_objectid, "BRUKER_XML", ms, "UserQuery", "XML");
        }

        public static string GetFormat(int i_docid)
        {
            // Every id gets "RTF". i_docid is not read.
            return "RTF";
        }

        /// <summary>
        /// Transfers one blob from one object to another. Both tables is in the database
        /// defined by the connection provided as first parameter.
        /// 
        /// </summary>
        /// <param name="conn">
        /// JTDBConn.cDBConn, dat abaseconnection</param>
        /// <param name="s_fromobjid">
        /// Value of primary key in from object
        /// </param>
        /// <param name="s_fromtable">
        /// Name of the table for the from object
        /// </param>
        /// <param name="s_fromfield">
        /// Name of the column in the from object containing the BLOB
        /// </param>
        /// <param name="s_toobjid">
        /// Value of primary key in to object
        /// </param>
        /// <param name="s_totable">
        /// Table name for the to object
        /// </param>
        /// <param name="s_tofield">
        /// Column name for the to object tio contain the BLOB
        /// </param>
        /// <param name="s_toformat">
        /// Document format (filextension) for the to object document
        /// </param>
        /// <returns>
        /// String "OK" or error message
        /// </returns>
        public static string TransferOneBLOB(cDBConn conn, string s_fromobjid, string s_fromtable, string s_fromfield,
            string s_toobjid, string s_totable, string s_tofield, string s_toformat)
        {
            // Each single key becomes a one-element key array for the array overload.
            string[] s = new string[] { s_fromobjid };
            string[] t = new string[] { s_toobjid };
            return TransferOneBLOB(conn, s, s_fromtable, s_fromfield, t, s_totable, s_tofield, s_toformat);
        }

        /// <summary>
        /// Transfers one blob from one object to another. Both tables is in the database
        /// defined by the connection provided as first parameter.
        /// 
        /// </summary>
        /// <param name="conn">
        /// JTDBConn.cDBConn, dat abaseconnection</param>
        /// <param name="s_fromparams">
        /// Value of primary key in from object</param>
        /// <param name="s_fromtable">
        /// Table name for the from object</param>
        /// <param name="s_fromfield">
        /// Column name in the from object, containing the BLOB</param>
        /// <param name="s_toparams">
        /// Value of primary key in to object</param>
        /// <param name="s_totable">
        /// Name for the to object table</param>
        /// <param name="s_tofield">
        /// Name of column in the to object to contain the BLOB</param>
        /// <param name="s_toformat">
        /// Document format (filextension) for the to object document</param>
        /// <returns>
        /// String "OK" or error message
        /// </returns>
        public static string TransferOneBLOB(cDBConn conn, string[] s_fromparams, string s_fromtable, string s_fromfield,
            string[] s_toparams, string s_totable, string s_tofield, string s_toformat)
        {
            string s_OK = "OK";
            try
            {
                System.IO.MemoryStream ms = null;

                ms = new System.IO.MemoryStream();
                // Table names are upper-cased before use. Column names and key values pass through
                // unchanged.
                s_OK = GetTextFromDB(conn, ref ms, s_fromparams, s_fromtable.ToUpper(), s_fromfield);

                // Status values are "OK", "NotFound" or an error text. A missing source row counts
                // as success: nothing is written to the target and "OK" is returned.
                if (s_OK != "OK" && s_OK != "NotFound")
                {
                    throw new cDBException(s_OK);
                }
                else
                {
                    // ms is passed by reference, so GetTextFromDB can replace it. This check
                    // covers a null stream coming back.
                    if (ms != null && s_OK != "NotFound")
                    {
                        // Only the target format s_toformat is passed on. No source format is
                        // read.
                        s_OK = UpdateBlobText(conn, ref ms, s_toparams, s_totable.ToUpper(), s_tofield, s_toformat);
                        if (s_OK != "OK")
                        {
                            throw new cDBException(s_OK);
                        }
                    }
                }
                if (s_OK == "NotFound")
                {
                    s_OK = "OK";
                }
            }
            catch (cDBException e)
            {
                // No error leaves this method. A cDBException returns its JTMessage and any other
                // exception returns its Message as the result string.
                s_OK = e.JTMessage;
            }
            catch (Exception e)
            {
                s_OK = e.Message;
            }
            return s_OK;
        }

        public static byte[] GetDocFromFile(string filePath)
        {
            // Any failure, a missing file included, is swallowed and null is returned, so callers
            // must check for null. The length is cast to int, so only files under 2 GB are read
            // whole.
            byte[] buffer = null;
            try
            {
                System.IO.FileStream fileStream = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.IO.BinaryReader binaryReader = new System.IO.BinaryReader(fileStream);
                buffer = binaryReader.ReadBytes((int)fileStream.Length);
                binaryReader.Close();
                fileStream.Close();
            }
            catch (Exception)
            {
            }
            return buffer;
        }

        public static void WriteDocToFile(byte[] doc, string filepath)
        {
            System.IO.FileStream fileOutStream = new System.IO.FileStream(filepath, System.IO.FileMode.Create, System.IO.FileAccess.Write);
            System.IO.BinaryWriter writer = new System.IO.BinaryWriter(fileOutStream);
            // doc must not be null, because BinaryWriter.Write throws ArgumentNullException for a
            // null array.
            writer.Write(doc);
            writer.Flush();
            // Closing the writer also closes fileOutStream.
            writer.Close();
        }

        /// <summary>
        /// Inserts a BLOB doc into a database
        /// </summary>
        /// <param name="conn">cDBConn, connection object to database</param>
        /// <param name="ms">Document as MemoryStream</param>
        /// <param name="i_id">Value for primary key in the document table</param>
        /// <param name="s_table">Name of the document table</param>
        /// <param name="s_fieldname">Name of column in document table</param>
        /// <param name="s_ext">Document format as fileextension</param>
        /// <returns>String "OK" or error message</returns>
        public static string UpdateBlobText(cDBConn conn, ref System.IO.MemoryStream ms, int i_id, string s_table, string s_fieldname, string s_ext)
        {
            // Keys are passed on as strings, so the int id becomes a one-element string array.
            string[] s = new string[] { i_id.ToString() };
            return cLobEvents.UpdateBlob(conn, ref ms, s, s_table, s_fieldname, s_ext);
        }


        /// <summary>
        /// Inserts a BLOB doc into a database
        /// </summary>
        /// <param name="conn">cDBConn, connection object to database</param>
        /// <param name="ms">Document as MemoryStream</param>
        /// <param name="s_params">Parameters used in the where clause to fetch the correct row</param>
        /// <param name="s_table">Name of the document table</param>
        /// <param name="s_fieldname">Name of column in document table</param>
        /// <param name="s_ext">Document format as fileextension</param>
        /// <returns>String "OK" or error message</returns>
        public static string UpdateBlobText(cDBConn conn, ref System.IO.MemoryStream ms, string[] s_params, string s_table, string s_fieldname, string s_ext)
        {
            return cLobEvents.UpdateBlob(conn, ref ms, s_params, s_table, s_fieldname, s_ext);
        }

        /// <summary>
        /// Get a dcoument as a MemoryStream from database.
        /// </summary>
        /// <param name="conn">cDBConn, connection object to database</param>
        /// <param name="ms">MemoryStream to hold the document</param>
        /// <param name="s_params">Parameters used in the where clause to fetch the correct row</param>
        /// <param name="s_table">Name of document table</param>
        /// <param name="s_fieldname">Name of column containing document in document table</param>
        /// <returns>String "OK" or error message</returns>
        public static string GetTextFromDB(cDBConn conn, ref System.IO.MemoryStream ms, string[] s_params, string s_table, string s_fieldname)
        {
            return cLobEvents.GetBlobAsMS(conn, true, false, ref ms, s_params, s_table, s_fieldname);
        }

        public static string GetTextFromDB(cDBConn conn, ref System.IO.MemoryStream ms, int i_id, string s_table)
        {
            string[] s = new string[] { i_id.ToString() };
            // This overload always reads the column named "data".
            return cLobEvents.GetBlobAsMS(conn, true, false, ref ms, s, s_table, "data");
        }

        public static string InsertDBText(cDBConn conn, ref int i_docid, System.IO.MemoryStream ms, string s_format, string s_filename)
        {
            // Uses the same DOCUMENTS table as the filename overload, but the first two storage
            // flags are fixed to true here. That overload takes them from cStartData.DocumentInDB
            // and THBInDB.
            return cLobEvents.saveLob(conn, true, true, cStartData.DocumentFilePathInDB, ref i_docid, "DOCUMENTS", ms, s_filename, s_format);
        }

        public static string InsertUserXML(cDBConn conn, ref int i_docid, System.IO.MemoryStream ms, string s_format, string s_filename)
        {
            return cLobEvents.saveLob(conn, true, true, false, ref i_docid, "BRUKER_XML", ms, s_filename, s_format);
        }

        public static string InsertDBText(cDBConn conn, ref int i_docid, string s_filename)
        {
            return cLobEvents.saveLob(conn, cStartData.DocumentInDB, cStartData.THBInDB, cStartData.DocumentFilePathInDB, ref i_docid, "DOCUMENTS", s_filename);
        }

        public static string SaveFileToDisk(cDBConn conn, int i_id, ref string s_path, string s_type)
        {
            return cLobEvents.SaveFileToDisk(conn, cStartData.DocumentInDB, cStartData.DocumentFilePathInDB, i_id, ref s_path, s_type);
        }

        public static string CopyDBText(cDBConn conn, string s_oldid, ref int i_ID, string s_file)
        {
            // The id of the new copy comes back through i_ID.
            return cLobEvents.copyLob(conn, cStartData.DocumentInDB, cStartData.DocumentFilePathInDB, s_oldid, ref i_ID, "DOCUMENTS", s_file);
        }
    }
}
