/*
 * Stores and fetches images, documents and other binary columns through a cDBConn, either as blobs
 * in the database or as files on disk with only a metadata row in the database. saveLob and
 * copyLob first fill the shared static fields with the item's bytes, name and format. They then
 * call a per-table insert builder that reads those fields, and for images a thumbnail step that
 * reuses the decoded image and file name the insert left behind. UpdateBlob replaces a blob by
 * table and key, and GetBlobAsMS is the single reader that the byte, image and thumbnail getters
 * all go through. Most methods return "OK" or an error text rather than throwing; GetBlobToByte
 * passes that text out through a parameter, and the image getters hand errors to
 * cUserMessage.ExceptionHandling and return null.
 */
using System;
using System.Drawing;
using System.Data;
using System.IO;

using JTDBConn;
using JTUserMessage;

namespace LanviVan
{
    /// <summary>
    /// Static helper for saving and reading large objects over the JTDBConn layer; the piece over
    /// CommonLibraries' DatabaseHandler is in cLobEvents.DatabaseHandler.cs. Both pieces share the static fields
    /// declared in that piece, which carry the current item's bytes, name, format and image between
    /// the save steps, so calls must not overlap.
    /// </summary>
    public partial class cLobEvents
    {
        /// <summary>
        /// Returns the key column name of image_org and image_thb and caches it in s_imagefieldname
        /// on the first call, so the first conn's provider decides it for every later call.
        /// MSAccess or SQLServer give image_id, and any other provider gives image. An empty cached
        /// value counts as unset and is worked out again.
        /// </summary>
        public static string ImageFieldName(cDBConn conn)
        {
            if (s_imagefieldname == null || s_imagefieldname.Length == 0)
            {
                if (conn.DBProvider == "MSAccess" || conn.DBProvider == "SQLServer")
                {
                    s_imagefieldname = "image_id";
                }
                else
                {
                    s_imagefieldname = "image";
                }
            }

            return s_imagefieldname;
        }

        /// <summary>
        /// Normalizes an id that is pasted into SQL text by parsing it as a 64-bit integer and
        /// printing it back, so " 42 " becomes "42" and "007" becomes "7". Non-integer text throws
        /// FormatException, null throws ArgumentNullException and a value past the long range
        /// throws OverflowException; the calling methods turn each of these into their returned
        /// message.
        /// </summary>
        private static string SqlNumber(string s_value)
        {
            return long.Parse(s_value).ToString();
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL string literal, so
        /// a'b becomes a''b; null stays null, which then concatenates as an empty string.
        /// </summary>
        private static string SqlLiteral(string s_value)
        {
            return s_value == null ? null : s_value.Replace("'", "''");
        }

        /// <summary>
        /// Saves a file given only by its path, passing no stream, no explicit format and no byte
        /// array, so the long overload takes its path branch.
        /// </summary>
        public static string saveLob(cDBConn conn, bool b_savetodb, bool b_thbindb, bool b_savetofiledest, ref int i_ID, string s_table, string s_fullpath)
        {
            return saveLob(conn, b_savetodb, b_thbindb, b_savetofiledest, ref i_ID, s_table, null, s_fullpath, null);
        }

        /// <summary>
        /// Saves from a stream or a path with an optional format text, passing no byte array.
        /// </summary>
        public static string saveLob(cDBConn conn, bool b_savetodb, bool b_thbindb, bool b_savetofiledest, ref int i_ID, string s_table, MemoryStream ms, string s_file, string s_formatet)
        {
            return saveLob(conn, b_savetodb, b_thbindb, b_savetofiledest, ref i_ID, s_table, ms, s_file, s_formatet, null);
        }



        /// <summary>
        /// Fills b_file, s_filename and s_format from one of three sources, inserts the row for
        /// s_table, then stores the image thumbnail and, in file mode, writes the file. With
        /// b_savetodb the bytes go into the row's blob column. Without it only metadata is
        /// inserted, and the content is written to a destination folder or left where it is. i_ID
        /// receives the new row id. The first source present wins: ms, then img_bytes, then the
        /// path in s_file.
        /// </summary>
        public static string saveLob(cDBConn conn, bool b_savetodb, bool b_thbindb, bool b_savetofiledest, ref int i_ID, string s_table, MemoryStream ms, string s_file, string s_formatet, byte[] img_bytes)
        {
            string s_res = "OK";
            int res = 0;

            try
            {
                // Path handed to the image insert so it can decode from disk; it stays null for
                // the stream and byte-array sources, which makes createInsertCmdIMG decode from ms
                // or b_file instead.
                string file = null;

                if (b_savetodb)
                {
                    if (ms != null)
                    {
                        b_file = cUtil.GetByteFromMS(ms);
                        // With a stream the name is stored as given, directory part included,
                        // whereas the other branches keep only the file name.
                        s_filename = s_file;

                        // An explicit format wins; otherwise the extension without its dot, such
                        // as pdf from report.pdf, is mapped by cUtil.GetFileType.
                        if (s_formatet != null && s_formatet.Trim() != string.Empty)
                            s_format = s_formatet;
                        else
                        {
                            string s_ext = System.IO.Path.GetExtension(s_file);
                            s_ext = s_ext.Replace(".", "");
                            s_format = cUtil.GetFileType(s_ext);
                        }
                    }
                    else if (img_bytes != null)
                    {
                        // Raw bytes keep only the file name from s_file and take the format from
                        // its extension; with a null s_file, Path.GetExtension returns null and
                        // the Replace call throws, which ends as the returned message.
                        b_file = img_bytes;
                        s_filename = Path.GetFileName(s_file);

                        string s_ext = System.IO.Path.GetExtension(s_file);
                        s_ext = s_ext.Replace(".", "");
                        s_format = cUtil.GetFileType(s_ext);
                    }
                    else if (s_file != null && s_file.Length > 0)
                    {
                        // The whole file is read into b_file, and file is set so the image insert
                        // decodes the picture from disk.
                        b_file = cUtil.GetByteFromPath(s_file);
                        s_filename = System.IO.Path.GetFileName(s_file);

                        string s_ext = System.IO.Path.GetExtension(s_file);
                        s_ext = s_ext.Replace(".", "");
                        s_format = cUtil.GetFileType(s_ext);

                        file = s_file;
                    }
                    else
                    {
                        // Saving to the database with no stream, no bytes and no path is rejected
                        // before any row is inserted.
                        throw new cDBException("LOBERROR1");
                    }
                }
                else
                {
                    // File mode reads no bytes here; the row records only name and format, and the
                    // content is handled after the insert, once the id is known.
                    s_filename = System.IO.Path.GetFileName(s_file);

                    string s_ext = System.IO.Path.GetExtension(s_file);
                    s_ext = s_ext.Replace(".", "");
                    s_format = cUtil.GetFileType(s_ext);

                    file = s_file;
                }

                // Each table has its own insert builder, which reads the shared fields set above
                // and reports the affected row count in res.
                if (s_table == "IMAGE_ORG")
                {
                    s_res = createInsertCmdIMG(conn, b_savetodb, ref i_ID, file, ms, ref res);
                    if (s_res != "OK")
                    {
                        throw new cDBException(s_res);
                    }
                }
                else if(s_table == "DOCUMENTS")
                {
                    s_res = createInsertCmdDOC(conn, b_savetodb, ref i_ID, ref res);
                    if (s_res != "OK")
                    {
                        throw new cDBException(s_res);
                    }
                }
                else if (s_table == "BRUKER_XML")
                {
                    // The xml builder takes no b_savetodb flag; it always writes b_file into the
                    // xml column.
                    s_res = createInsertCmdXML(conn, ref i_ID, ref res);
                    if (s_res != "OK")
                    {
                        throw new cDBException(s_res);
                    }
                }
                else
                {
                    throw new cDBException("LOBERROR2");
                }

                // A row count of -1 raises LOBERROR3 and 0 raises LOBERROR4, so only a positive
                // count from the insert goes on to the thumbnail and file steps.
                if (res == -1)
                    throw new cDBException("LOBERROR3");

                if (res == 0)
                    throw new cDBException("LOBERROR4");

                // In database mode the thumbnail is stored only when b_thbindb is also set.
                // insertThumbnail relies on img and s_filename left by createInsertCmdIMG and
                // replaces b_file and s_filename with the thumbnail's data. When it is skipped,
                // s_res is still OK.
                if (res > 0 && s_table == "IMAGE_ORG")
                {
                    if (b_thbindb && b_savetodb)
                    {
                        s_res = insertThumbnail(conn, i_ID);
                    }

                    if (s_res != "OK")
                        throw new cDBException(s_res);
                 }

                // File mode runs after the insert because the destination name is built from the
                // new i_ID.
                if (!b_savetodb)
                {
                    if (b_savetofiledest)
                    {
                        if (s_table == "IMAGE_ORG")
                        {
                            // The stored copy is named after the row id with the source extension,
                            // so id 42 and photo.JPG give s_imagedbpath + 42.JPG, while the row
                            // keeps the original file name.
                            s_filename = s_imagedbpath + i_ID.ToString() + System.IO.Path.GetExtension(s_file);
                        }
                        else if(s_table == "DOCUMENTS")
                        {
                            s_filename = s_docdbpath + i_ID.ToString() + System.IO.Path.GetExtension(s_file);
                        }
                        

                        // A stream is written out in full with WriteTo, whatever its current
                        // position; otherwise the source path is copied, and File.Copy throws if
                        // the destination already exists, which ends as the returned message.
                        if (ms != null)
                        {
                            using (FileStream stream = new FileStream(s_filename, FileMode.Create, FileAccess.Write))
                                ms.WriteTo(stream);
                        }
                        else if(s_file != null && s_file.Length > 0)
                        {
                            File.Copy(s_file, s_filename);
                        }

                    }
                    else
                    {
                        // Without a destination folder the file stays at its source path, and
                        // s_filename points there.
                        s_filename = s_file;
                    }

                    // The file-mode thumbnail goes into image_thb when b_thbindb is set, or
                    // otherwise is handed to saveThumbnailToFile with the file name just chosen.
                    if (s_table == "IMAGE_ORG")
                    {
                        if (b_thbindb)
                        {
                            s_res = insertThumbnail(conn, i_ID);
                        }
                        else
                        {
                            s_res = saveThumbnailToFile(s_filename);
                        }
                    }
                }
            }
        catch (cDBException ex)
        {
            // Errors raised with a key come back as the exception's JTMessage; any other
            // exception, from file or image handling for instance, returns its Message. Most
            // methods below end with the same pair of catches.
            s_res = ex.JTMessage;
        }
        catch (Exception ex)
        {
            s_res = ex.Message;
        }

        return s_res;
    }

        /// <summary>
        /// Duplicates a stored document. In database mode it reads the blob of row s_oldid into
        /// b_file and inserts it as a new DOCUMENTS row whose id goes to i_ID, with name and format
        /// taken from s_file. In file mode no row is inserted. The file at s_file is copied to the
        /// document folder under the i_ID passed in, or, with no destination folder, only recorded
        /// as s_filename.
        /// </summary>
        public static string copyLob(cDBConn conn, bool b_savetodb, bool b_savetofiledest, string s_oldid,  ref int i_ID, string s_table, string s_file)
        {
            string s_res = "OK";
            int res = 0;

            try
            {
                if (b_savetodb)
                {
                    if (s_table == "DOCUMENTS")
                    {
                        // GetBlobToByte reads the data column, and its message is checked before
                        // the insert, so a failed read never creates a row.
                        b_file = GetBlobToByte(conn, b_savetodb, b_savetofiledest, s_oldid, s_table, out s_res);
                        if (s_res != "OK")
                        {
                            throw new cDBException(s_res);
                        }

                        s_filename = System.IO.Path.GetFileName(s_file);

                        string s_ext = System.IO.Path.GetExtension(s_file);
                        s_ext = s_ext.Replace(".", "");
                        s_format = cUtil.GetFileType(s_ext);
                        
                        s_res = createInsertCmdDOC(conn, b_savetodb, ref i_ID, ref res);
                        if (s_res != "OK")
                        {
                            throw new cDBException(s_res);
                        }
                    }
                    else
                    {
                        // Only DOCUMENTS can be copied in database mode; other tables get
                        // LOBERROR2.
                        throw new cDBException("LOBERROR2");
                    }

                    if (res == -1)
                        throw new cDBException("LOBERROR3");

                    if (res == 0)
                        throw new cDBException("LOBERROR4");
                }
                else
                {
                    if (b_savetofiledest)
                    {
                        if (s_table == "DOCUMENTS")
                        {
                            // The copy is named after the id passed in, so i_ID 7 and
                            // contract.docx give s_docdbpath + 7.docx.
                            s_filename = s_docdbpath + i_ID.ToString() + System.IO.Path.GetExtension(s_file);
                        }

                        if (s_file != null && s_file.Length > 0)
                        {
                            System.IO.File.Copy(s_file, s_filename);
                            // The copy gets plain Normal attributes, which clears a read-only flag
                            // that File.Copy carries over from the source.
                            System.IO.File.SetAttributes(s_filename, System.IO.FileAttributes.Normal);
                        }
                    }
                    else
                    {
                        s_filename = s_file;
                    }

                   
                }
            }
            catch (cDBException ex)
            {
                s_res = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_res = ex.Message;
            }

            return s_res;
        }


        /// <summary>
        /// Inserts the image_org row under a new id from the IMAGE sequence. It decodes the picture
        /// for width and height and keeps it in the shared img field for the thumbnail step. It
        /// also reads date, camera model and artist through cMetadataReader. The column list
        /// depends on whether the blob is stored and whether the date could be parsed.
        /// </summary>
        private static string createInsertCmdIMG(cDBConn conn, bool b_savetodb, ref int i_id, string s_fullpath, MemoryStream ms, ref int res)
        {
            string s_res = "OK";

            try
            {
                // The id drawn here also keys the thumbnail row that insertThumbnail adds later.
                s_res = conn.NextSequenceId(ref i_id, "IMAGE");
                if (s_res != "OK")
                {
                    throw new cDBException(s_res);
                }

                string s_dato;
                string s_model;
                string s_artist;
                bool b_datook;
                double d_size_kb;
                DateTime dtm;
                cMetadataReader mrd;
                
                // The decode source follows saveLob's branches: a path is read from disk, no
                // stream and no path means the bytes in b_file, and a stream is decoded directly.
                if (ms == null)
                {
                    if (s_fullpath != null && s_fullpath.Length > 0)
                    {
                        img = Image.FromFile(s_fullpath);
                        mrd = new cMetadataReader(s_fullpath);
                    }
                    else
                    {
                        MemoryStream jmsbyte = new MemoryStream(b_file);
                        img = Image.FromStream(jmsbyte);
                        mrd = new cMetadataReader(jmsbyte);
                    }
                }
                else
                {
                    img = Image.FromStream(ms);
                    mrd = new cMetadataReader(ms);
                }

                // The metadata date is cut at fixed positions: year at 0-3, month at 5-6, day at
                // 8-9, hour at 11-12, minute at 14-15 and second at 17-18, with any single
                // character between fields. A null, short or non-numeric value, or an impossible
                // date, lands in the catch, and the dato column is then left out.
                s_dato = mrd.GetDateTime();
                dtm = System.DateTime.Now;
                b_datook = false;
                
                try
                {
                    dtm = new DateTime(Convert.ToInt32(s_dato.Substring(0, 4)), Convert.ToInt32(s_dato.Substring(5, 2)),
                                        Convert.ToInt32(s_dato.Substring(8, 2)), Convert.ToInt32(s_dato.Substring(11, 2)),
                                        Convert.ToInt32(s_dato.Substring(14, 2)), Convert.ToInt32(s_dato.Substring(17, 2)));
                    b_datook = true;
                }
                catch
                {
                    b_datook = false;
                }

                // There are four insert shapes, since data and dato are each included only when
                // present; the parameters below are added in the same order as these columns so
                // they pair with the ? placeholders.
                if (b_datook)
                {
                    if (b_savetodb)
                    {
                        s_sql = "insert into image_org (" + ImageFieldName(conn) + ",format,filename,bredde,hoyde,data,dato,modell,size_KB,fotograf) Values(?,?,?,?,?,?,?,?,?,?)";
                    }
                    else
                    {
                        s_sql = "insert into image_org (" + ImageFieldName(conn) + ",format,filename,bredde,hoyde,dato,modell,size_KB,fotograf) Values(?,?,?,?,?,?,?,?,?)";
                    }
                }
                else
                {
                    if (b_savetodb)
                    {
                        s_sql = "insert into image_org (" + ImageFieldName(conn) + ",format,filename,bredde,hoyde,data,modell,size_KB,fotograf) Values(?,?,?,?,?,?,?,?,?)";
                    }
                    else
                    {
                        s_sql = "insert into image_org (" + ImageFieldName(conn) + ",format,filename,bredde,hoyde,modell,size_KB,fotograf) Values(?,?,?,?,?,?,?,?)";
                    }
                }

                s_model = mrd.GetModel();
                s_artist = mrd.GetArtist();

                conn.NewInsertCommand(s_sql);

                // The id parameter is named after the provider-dependent key column from
                // ImageFieldName.
                conn.NewParameterValue("Insert", ImageFieldName(conn), "int", 20, i_id);
                conn.NewParameterValue("Insert", "format", "varchar2", 255, s_format);
                conn.NewParameterValue("Insert", "filename", "varchar2", 500, s_filename);
                conn.NewParameterValue("Insert", "bredde", "int", 20, img.Width);
                conn.NewParameterValue("Insert", "hoyde", "int", 20, img.Height);

                if (b_savetodb)
                {
                    conn.NewParameterValue("Insert", "data", "blob", b_file.Length, b_file);
                    // This is integer division before the value becomes a double, so 1,500 bytes
                    // give 1 and anything under 1,024 bytes gives 0; in file mode the size is
                    // always 0.
                    d_size_kb = b_file.Length / 1024;
                }
                else
                {
                    d_size_kb = 0;
                }

                if (b_datook)
                {
                    conn.NewParameterValue("Insert", "dato", "date", 70, dtm);
                }

                conn.NewParameterValue("Insert", "modell", "varchar2", 255, s_model);
                conn.NewParameterValue("Insert", "size_KB", "double", 0, d_size_kb);
                conn.NewParameterValue("Insert", "fotograf", "varchar2", 255, s_artist);

                // res receives the affected row count, which saveLob checks for -1 and 0.
                s_res = conn.ExecuteInsertSQL(ref res);
            }
            catch (cDBException ex)
            {
                s_res = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_res = ex.Message;
            }

            return s_res;
        }

        /// <summary>
        /// Inserts a documents row under a new id from the DOCUMENT sequence, using the shared
        /// s_format and s_filename. The data column is included only when saving to the database
        /// and b_file is not null, so a database save with no bytes still inserts a row with name
        /// and format.
        /// </summary>
        private static string createInsertCmdDOC(cDBConn conn, bool b_savetodb, ref int i_id, ref int res)
        {
            string s_res = "OK";

            try
            {
                s_res = conn.NextSequenceId(ref i_id, "DOCUMENT");
                if (s_res != "OK")
                {
                    throw new cDBException(s_res);
                }

                if (b_savetodb && b_file != null)
                {
                    s_sql = "insert into documents (document,format,filename, data) Values(?,?,?,?)";
                }
                else
                {
                    s_sql = "insert into documents (document,format,filename) Values(?,?,?)";
                }

                conn.NewInsertCommand(s_sql);
                
                conn.NewParameterValue("Insert", "document", "int", 20, i_id);
                conn.NewParameterValue("Insert", "format", "varchar2", 255, s_format);
                conn.NewParameterValue("Insert", "filename", "varchar2", 500, s_filename);

                if (b_savetodb && b_file != null)
                {
                    conn.NewParameterValue("Insert", "data", "blob", b_file.Length, b_file);
                }

                s_res = conn.ExecuteInsertSQL(ref res);
            }
            catch (cDBException ex)
            {
                s_res = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_res = ex.Message;
            }

            return s_res;
        }

        /// <summary>
        /// Inserts a bruker_xml row holding b_file as the xml blob, with its id drawn from the same
        /// DOCUMENT sequence as documents rows. A null b_file makes b_file.Length throw, and that
        /// message is returned.
        /// </summary>
        private static string createInsertCmdXML(cDBConn conn, ref int i_id, ref int res)
        {
            string s_res = "OK";

            try
            {
                s_res = conn.NextSequenceId(ref i_id, "DOCUMENT");
                if (s_res != "OK")
                {
                    throw new cDBException(s_res);
                }

                s_sql = "insert into bruker_xml (document, xml) Values(?,?)";

                conn.NewInsertCommand(s_sql);

                conn.NewParameterValue("Insert", "document", "int", 20, i_id);
                conn.NewParameterValue("Insert", "xml", "blob", b_file.Length, b_file);

                s_res = conn.ExecuteInsertSQL(ref res);
            }
            catch (cDBException ex)
            {
                s_res = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_res = ex.Message;
            }

            return s_res;
        }

        /// <summary>
        /// Builds a thumbnail from the shared img and s_filename, which only createInsertCmdIMG
        /// sets, so it must run after that insert. It overwrites b_file with the thumbnail bytes
        /// and s_filename with the base name plus _THB.jpg, so C:\pics\photo.png becomes
        /// photo_THB.jpg. It requires exactly one inserted row; a null thumbnail or any other count
        /// gives LOBERROR6.
        /// </summary>
        private static string insertThumbnail(cDBConn conn, int i_id)
        {
            string s_res = "OK";
            int res = 0;

            try
            {
                // b_file is cleared first, so if createThumbnail throws, no earlier bytes remain
                // in the shared field.
                b_file = null;
                b_file = cTHBEvents.createThumbnail(s_filename, img);

                if (b_file != null)
                {
                    s_filename = System.IO.Path.GetFileNameWithoutExtension(s_filename) + "_THB.jpg";
                    s_sql = "insert into image_thb (" + ImageFieldName(conn) + ",format,filename,data) Values(?,?,?,?)";

                    conn.NewInsertCommand(s_sql);

                    conn.NewParameterValue("Insert", ImageFieldName(conn), "int", 20, i_id);
                    conn.NewParameterValue("Insert", "format", "varchar2", 255, "jpg");
                    conn.NewParameterValue("Insert", "filename", "varchar2", 500, s_filename);
                    conn.NewParameterValue("Insert", "data", "blob", b_file.Length, b_file);

                    s_res = conn.ExecuteInsertSQL(ref res);

                    if (res != 1)
                    {
                        throw new cDBException("LOBERROR6");
                    }
                }
                else
                {
                    throw new cDBException("LOBERROR6");
                }
            }
            catch (cDBException ex)
            {
                s_res = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_res = ex.Message;
            }

            return s_res;
        }

        /// <summary>
        /// Decodes the new image from ms, rebuilds the thumbnail from it and overwrites the data of
        /// the matching image_thb row. Like insertThumbnail it replaces img, b_file and s_filename,
        /// and anything but exactly one updated row gives LOBERROR6.
        /// </summary>
        private static string updateThumbnail(cDBConn conn, MemoryStream ms, int i_id)
        {
            string s_res = "OK";
            int i_res = 0;

            try
            {
                b_file = null;
                img = Image.FromStream(ms);
                b_file = cTHBEvents.updateThumbnail(img);

                if (b_file != null)
                {
                    s_filename = System.IO.Path.GetFileNameWithoutExtension(s_filename) + "_THB.jpg";
                    string s_cmd = "update image_thb set data = ? where " + ImageFieldName(conn) + " = ? ";

                    conn.NewUpdateCommand(s_cmd);

                    conn.NewParameterValue("Update", "data", "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", ImageFieldName(conn), "int", 20, i_id);

                    s_res = conn.ExecuteUpdateSQL(ref i_res);

                    if (i_res != 1)
                    {
                        throw new cDBException("LOBERROR6");
                    }
                }
                else
                {
                    throw new cDBException("LOBERROR6");
                }
            }
            catch (cDBException ex)
            {
                s_res = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_res = ex.Message;
            }

            return s_res;
        }

        /*
         * Updates a row in table 
         * s_params contains the parameter with the primary key to be updated
         */
        public static string UpdateBlob(cDBConn conn, ref MemoryStream ms, string[] s_params, string s_table, string s_blobfield, string s_ext)
        {
            string s_res = "OK";

            try
            {
                if (ms == null)
                {
                    throw new cDBException("LOBERROR7");
                }

                b_file = null;
                // The whole stream content is copied into b_file; ms itself is not replaced, and
                // for IMAGE_ORG updateThumbnail decodes it again.
                b_file = cUtil.GetByteFromMS(ms);

                string s_cmd;
                
                // Each table has a fixed key, and s_params[0] holds its value. Integer keys are
                // converted with Convert.ToInt32, which throws on non-numeric text. Tables other
                // than image_org, documents and bruker_xml write into the column named by
                // s_blobfield.
                if (s_table == "IMAGE_ORG")
                {
                    s_cmd = "update image_org set data = ? where " + ImageFieldName(conn) + " = ? ";

                    conn.NewUpdateCommand(s_cmd);

                    conn.NewParameterValue("Update", "data", "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", ImageFieldName(conn), "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table == "DOCUMENTS")
                {
                    s_cmd = "update documents set data = ? where document = ? ";

                    conn.NewUpdateCommand(s_cmd);

                    conn.NewParameterValue("Update", "data", "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "document", "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table == "BRUKER_XML")
                {
                    s_cmd = "update bruker_xml set xml = ? where document = ? ";

                    conn.NewUpdateCommand(s_cmd);

                    conn.NewParameterValue("Update", "xml", "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "document", "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table == "T24JOBB_HISTORIKK")
                {
                    s_cmd = "update t24jobb_historikk set " + s_blobfield + " = ? where objectid = ? ";

                    conn.NewUpdateCommand(s_cmd);

                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "objectid", "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table == "T29JOBB_SPESIFIKASJON")
                {
                    s_cmd = "update t29jobb_spesifikasjon set " + s_blobfield + " = ? where objectid = ? ";

                    conn.NewUpdateCommand(s_cmd);

                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "objectid", "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table == "T159TILSTANDSPARAM")
                {
                    s_cmd = "update t159tilstandsparam set " + s_blobfield + " = ? where paramnr = ? ";

                    conn.NewUpdateCommand(s_cmd);

                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "paramnr", "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table.IndexOf("T160TILSTANDER") > -1)
                {
                    s_cmd = "update t160tilstander set " + s_blobfield + " = ? where objectid = ? ";

                    conn.NewUpdateCommand(s_cmd);

                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "objectid", "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table == "T52TEKST_ARKIV")
                {
                    s_cmd = "update t52tekst_arkiv set " + s_blobfield + " = ? where tekst_k = ? ";

                    conn.NewUpdateCommand(s_cmd);

                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    // tekst_k is a text key, so s_params[0] is bound as is, without numeric
                    // conversion; e_mwotaskproc below does the same.
                    conn.NewParameterValue("Update", "tekst_k", "varchar2", 30, s_params[0]);
                }
                else if (s_table == "E_MWOTASKPROC")
                {
                    s_cmd = "update e_mwotaskproc set " + s_blobfield + " = ? where  mwotaskproc_id = ?";

                    conn.NewUpdateCommand(s_cmd);

                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "mwotaskproc_id", "varchar2", 12, s_params[0]);

                }
                else if (s_table == "JT_KUNDE")
                {
                    // jt_kunde has no key parameter: the update always targets the row with pos
                    // '1', and s_params is not read.
                    s_cmd = "update jt_kunde set " + s_blobfield + " = ? where pos = '1' ";

                    conn.NewUpdateCommand(s_cmd);

                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);

                }
                else if (s_table == "DEF_IMAGES")
                {
                    s_cmd = "update def_images set " + s_blobfield + " = ? where im_id = ? ";
                    
                    conn.NewUpdateCommand(s_cmd);

                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "im_id", "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table == "T161TILSTANDER_VERDI")
                {
                    // Composite key: s_params must hold at least two values, tilst_objectid then
                    // verdinr, or the index access throws and its message is returned.
                    s_cmd = "update t161tilstander_verdi set " + s_blobfield + " = ? where tilst_objectid = ? and verdinr = ?";

                    conn.NewUpdateCommand(s_cmd);

                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "tilst_objectid", "int", 20, Convert.ToInt32(s_params[0]));
                    conn.NewParameterValue("Update", "verdinr", "int", 20, Convert.ToInt32(s_params[1]));
                }
                else if (s_table == "T246JS_TILSTANDER")
                {
                    // Three-part key of tilst_objectid, js_objectid and the one-character styring
                    // from s_params[2]; the match here is exact, while the reader in GetBlobAsMS
                    // treats a null styring as N.
                    s_cmd = "update t246js_tilstander set " + s_blobfield + " = ? where tilst_objectid = ? and js_objectid = ? and styring = ?";

                    conn.NewUpdateCommand(s_cmd);

                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "tilst_objectid", "int", 20, Convert.ToInt32(s_params[0]));
                    conn.NewParameterValue("Update", "js_objectid", "int", 20, Convert.ToInt32(s_params[1]));
                    conn.NewParameterValue("Update", "styring", "varchar2", 1, s_params[2]); 

                }
                else
                {
                    throw new cDBException("LOBERROR8");
                }

                int i_res = 0;
                s_res = conn.ExecuteUpdateSQL(ref i_res);

                if (s_res != "OK")
                {
                    throw new cDBException(s_res);
                }

                // An update that touches no row, as with an unknown key, is reported as LOBERROR9
                // rather than OK.
                if (i_res < 1)
                {
                    throw new cDBException("LOBERROR9");
                }

                // For images the thumbnail is rebuilt from the same stream, so image_thb follows
                // the new image_org data.
                if (i_res > 0 && s_table == "IMAGE_ORG")
                {
                    s_res = updateThumbnail(conn, ms, Convert.ToInt32(s_params[0]));
                    if (s_res != "OK")
                    {
                        throw new cDBException(s_res);
                    }
                }
            }
            catch (cDBException ex)
            {
                s_res = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_res = ex.Message;
            }

            return s_res;
        }

        /// <summary>
        /// Deletes the row whose document column equals i_id from the table named in s_type,
        /// writing the id into the SQL text. A negative id gives LOBERROR12 without touching the
        /// database, while zero is accepted. A result count of -1 gives LOBERROR10 and 0 gives
        /// LOBERROR11.
        /// </summary>
        private static string DeleteFileRow(cDBConn conn, int i_id, string s_type)
        {
            string s_message = "OK";

            try
            {
                if (i_id >= 0)
                {
                    s_sql = "delete " + s_type + " where document =" + i_id.ToString();

                    conn.NewDeleteCommand(s_sql);
                    
                    int i_dbret = 0;

                    s_message = conn.ExecuteDeleteSQL(ref i_dbret);

                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }

                    if (i_dbret == -1)
                        throw new cDBException("LOBERROR10");

                    if (i_dbret == 0)
                        throw new cDBException("LOBERROR11");

                }
                else
                {
                    throw new cDBException("LOBERROR12");
                }
            }
            catch (cDBException ex)
            {
                s_message = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }

            return s_message;
        }

        /// <summary>
        /// Looks up the stored file name for an id in image_org, image_thb or documents. When that
        /// table has no row, it falls back to t110dok_dokument, by doc_id for documents and by
        /// image_id for both image tables. If neither lookup finds a row, s_filename keeps its
        /// incoming value and the result is still OK.
        /// </summary>
        public static string GetFileName(cDBConn conn, string s_id, string s_tablename, ref string s_filename)
        {
            string s_message = "OK";

            try
            {
                string sql = "";

                if (s_tablename == "IMAGE_ORG")
                {
                    sql = "select filename from image_org where " + ImageFieldName(conn) + " = " + SqlNumber(s_id);
                }
                else if (s_tablename == "IMAGE_THB")
                {
                    sql = "select filename from image_thb where " + ImageFieldName(conn) + " = " + SqlNumber(s_id);
                }
                else if (s_tablename == "DOCUMENTS")
                {
                    sql = "select filename from documents where document = " + SqlNumber(s_id);
                }
                else
                {
                    throw new cDBException("LOBERROR13");
                }

                DataSet dt = new DataSet();
                // The result table is named after the argument, and the rows are read back under
                // that same name.
                s_message = conn.GetDataSet(ref dt, s_tablename, sql);

                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }

                // Only the first row is used when several match.
                if (dt.Tables[s_tablename].Rows.Count > 0)
                {
                    s_filename = dt.Tables[s_tablename].Rows[0]["filename"].ToString();
                }
                else
                {
                    dt.Tables.Clear(); // emptying before reusing.
                    //check in t110dok_dokument
                    if (s_tablename == "DOCUMENTS")
                    {
                        sql = "select dok_filnavn from t110dok_dokument where doc_id = " + SqlNumber(s_id);
                    }
                    else
                    {
                        sql = "select dok_filnavn from t110dok_dokument where image_id = " + SqlNumber(s_id);
                    }


                    s_message = conn.GetDataSet(ref dt, "t110dok_dokument", sql);

                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }

                    if (dt.Tables["t110dok_dokument"].Rows.Count > 0)
                    {
                        s_filename = dt.Tables["t110dok_dokument"].Rows[0]["dok_filnavn"].ToString();
                    }       
                }

                dt.Dispose();
            }
            catch (cDBException ex)
            {
                s_message = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }

            return s_message;
        }

        /// <summary>
        /// Writes a stored item to s_path. From the database, the blob is selected by id and
        /// written by conn.WriteBLOBToFile, which can update s_path through the ref. From disk, the
        /// stored name is looked up and the file copied. With a destination folder the source is
        /// that folder plus id plus the stored extension, so id 42 and plan.pdf give s_docdbpath +
        /// 42.pdf.
        /// </summary>
        public static string SaveFileToDisk(cDBConn conn, bool b_getfromdb, bool b_savetofiledest, int i_id, ref string s_path, string s_type)
        {
            string s_message = "OK";

            try
            {
                if (i_id < 0)
                {
                    throw new cDBException("LOBERROR14");
                }

                // A null s_path does not equal "" and passes here; in file mode File.Copy then
                // throws ArgumentNullException, and its message is returned.
                if (s_path == "")
                {
                    throw new cDBException("LOBERROR15");
                }

                if (b_getfromdb)
                {
                    if (s_type == "IMAGE_ORG")
                    {
                        s_sql = "select data from image_org where " + ImageFieldName(conn) + "= " + i_id.ToString();
                    }
                    else if (s_type == "IMAGE_THB")
                    {
                        s_sql = "select data from image_thb where " + ImageFieldName(conn) + "= " + i_id.ToString();
                    }
                    else if (s_type == "DOCUMENTS")
                    {
                        s_sql = "select data from documents where document= " + i_id.ToString();
                    }
                    else if (s_type == "BRUKER_XML")
                    {
                        s_sql = "select xml from bruker_xml where document= " + i_id.ToString();
                    }
                    else
                    {
                        throw new cDBException("LOBERROR16");
                    }

                    s_message = conn.WriteBLOBToFile(s_sql, ref s_path);
                }
                else
                {
                    string s_savefile = "";
                    string s_sourcefile = "";

                    // A failed lookup is rethrown as a plain Exception, so its message comes back
                    // unchanged through the generic catch; BRUKER_XML is not known to GetFileName
                    // and fails there with LOBERROR13.
                    s_message = GetFileName(conn, i_id.ToString(), s_type, ref s_savefile);
                    if (s_message != "OK")
                    {
                        throw new Exception(s_message);
                    }

                    // Only IMAGE_ORG and DOCUMENTS have a folder layout here; for other types
                    // s_sourcefile stays empty, and File.Copy fails with an ArgumentException
                    // whose message is returned.
                    if (b_savetofiledest)
                    {
                        if (s_type == "IMAGE_ORG")
                        {
                            s_sourcefile = s_imagedbpath + i_id.ToString() + System.IO.Path.GetExtension(s_savefile);
                        }
                        else if (s_type == "DOCUMENTS")
                        {
                            s_sourcefile = s_docdbpath + i_id.ToString() + System.IO.Path.GetExtension(s_savefile);
                        }
                    }
                    else
                    {
                        s_sourcefile = s_savefile;
                    }

                    // File.Copy without overwrite throws IOException when s_path already exists.
                    File.Copy(s_sourcefile, s_path);
                }
            }
            catch (cDBException ex)
            {
                s_message = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }

            return s_message;
        }

        /// <summary>
        /// Wraps a single id into the parameter array; tables with composite keys need the array
        /// overload.
        /// </summary>
        public static string GetBlobAsMS(cDBConn conn, bool b_getfromdb, bool b_savetofiledest, ref MemoryStream ms, string s_id, string s_table, string s_fieldname)
        {
            string[] s_params = { s_id }; //intialized with only one element
            
            return GetBlobAsMS(conn, b_getfromdb, b_savetofiledest, ref ms, s_params, s_table, s_fieldname);
        }

        /// <summary>
        /// Reads one stored binary into ms. From the database it builds a select for s_table and
        /// lets conn.ReadBlob fill ms; s_fieldname names the column for every table except
        /// image_org, image_thb, documents, jt_kunde and bruker_xml. From disk it resolves the file
        /// as SaveFileToDisk does and replaces ms with a new stream over the whole file. s_format
        /// is cleared at the start.
        /// </summary>
        public static string GetBlobAsMS(cDBConn conn, bool b_getfromdb, bool b_savetofiledest, ref MemoryStream ms, string[] s_params, string s_table, string s_fieldname)
        {
            string s_message = "OK";
            s_format = null;

            try
            {
                string s_id = s_params[0];

                if (b_getfromdb)
                {
                    // An empty id is refused only in database mode, even for jt_kunde, whose
                    // select ignores it; a null id passes here and then fails in SqlNumber.
                    if (s_id == "")
                    {
                        throw new cDBException("LOBERROR17");
                    }

                    if (s_table == "IMAGE_ORG")
                    {
                        s_sql = "select data from image_org where " + ImageFieldName(conn) + "= " + SqlNumber(s_id);
                    }
                    else if (s_table == "IMAGE_THB")
                    {
                        s_sql = "select data from image_thb where " + ImageFieldName(conn) + "= " + SqlNumber(s_id);
                    }
                    else if (s_table == "DOCUMENTS")
                    {
                        s_sql = "select data from documents where document= " + SqlNumber(s_id);
                    }
                    else if (s_table == "JT_KUNDE")
                    {
                        s_sql = "select wofootnote from jt_kunde where pos = '1'";
                    }
                    else if (s_table == "BRUKER_XML")
                    {
                        s_sql = "select xml from bruker_xml where document= " + SqlNumber(s_id);
                    }
                    else if (s_table == "T24JOBB_HISTORIKK")
                    {
                        // dbms_lob.getlength is the Oracle LOB length function; rows whose LOB is
                        // empty or null fail the test, so such a row reads as no match.
                        s_sql = "select " + s_fieldname + " from t24jobb_historikk where dbms_lob.getlength(" + s_fieldname + ") > 0 and objectid= " + SqlNumber(s_id);
                    }
                    else if (s_table == "T29JOBB_SPESIFIKASJON")
                    {
                        s_sql = "select " + s_fieldname + " from t29jobb_spesifikasjon where dbms_lob.getlength(" + s_fieldname + ") > 0 and objectid= " + SqlNumber(s_id);
                    }
                    else if (s_table == "T159TILSTANDSPARAM")
                    {
                        s_sql = "select " + s_fieldname + " from t159tilstandsparam where dbms_lob.getlength(" + s_fieldname + ") > 0 and paramnr= " + SqlNumber(s_id);
                    }
                    else if (s_table == "T52TEKST_ARKIV")
                    {
                        // Text keys are quoted with SqlLiteral instead of being parsed as numbers.
                        s_sql = "select " + s_fieldname + " from t52tekst_arkiv where dbms_lob.getlength(" + s_fieldname + ") > 0 and tekst_k= '" + SqlLiteral(s_id) + "'";
                    }
                    else if (s_table == "E_MWOTASKPROC")
                    {
                        s_sql = "select " + s_fieldname + " from e_mwotaskproc where dbms_lob.getlength(" + s_fieldname + ") > 0 and mwotaskproc_id = '" + SqlLiteral(s_id) + "'";
                    }
                    else if (s_table.IndexOf("T160TILSTANDER") > -1)
                    {
                        s_sql = "select " + s_fieldname + " from t160tilstander where dbms_lob.getlength(" + s_fieldname + ") > 0 and objectid= " + SqlNumber(s_id);
                    }
                    else if (s_table == "T161TILSTANDER_VERDI")
                    {
                        // Needs s_params[1] for verdinr; a one-element array throws
                        // IndexOutOfRangeException here.
                        s_sql = "select " + s_fieldname + " from t161tilstander_verdi where dbms_lob.getlength(" + s_fieldname + ") > 0 and tilst_objectid= " + SqlNumber(s_id) + " and verdinr = " + SqlNumber(s_params[1]);
                    }
                    else if (s_table == "T246JS_TILSTANDER")
                    {
                        // nvl maps a null styring to N, so s_params[2] of N also matches rows
                        // where styring is null.
                        s_sql = "select " + s_fieldname + " from t246js_tilstander where dbms_lob.getlength(" + s_fieldname + ") > 0 and tilst_objectid= " + SqlNumber(s_id) + " and js_objectid = " + SqlNumber(s_params[1]) + " and nvl(styring,'N') = '" + SqlLiteral(s_params[2]) + "'";

                    }
                    else
                    {
                        throw new cDBException("LOBERROR13");
                    }

                    s_message = conn.ReadBlob(s_sql, ref ms);
                    // NotFound is passed on as the result instead of being raised; ms is whatever
                    // ReadBlob left, and callers that require OK treat NotFound as an error.
                    if (s_message != "OK" && s_message != "NotFound")
                    {
                        throw new cDBException(s_message);
                    }
                }
                else
                {
                    string s_savefile = "";
                    string s_sourcefile = "";

                    s_message = GetFileName(conn, s_id, s_table, ref s_savefile);
                    if (s_message != "OK")
                    {
                        throw new Exception(s_message);
                    }

                    if (b_savetofiledest)
                    {
                        if (s_table == "IMAGE_ORG")
                        {
                            // Here s_id goes into the path as given, without the SqlNumber parsing
                            // of the database branch.
                            s_sourcefile = s_imagedbpath + s_id + System.IO.Path.GetExtension(s_savefile);
                        }
                        else if (s_table == "DOCUMENTS")
                        {
                            s_sourcefile = s_docdbpath + s_id + System.IO.Path.GetExtension(s_savefile);
                        }
                    }
                    else
                    {
                        s_sourcefile = s_savefile;
                    }

                    // The whole file is read into the shared b_file, and ms is replaced, so a
                    // stream passed in is not reused.
                    b_file = cUtil.GetByteFromPath(s_sourcefile);
                    ms = new MemoryStream(b_file);
                }

            }
            catch (cDBException ex)
            {
                s_message = ex.JTMessage;
            }
            catch (Exception ex)
            {
                s_message = ex.Message;
            }

            return s_message;
        }

        /// <summary>
        /// Returns the thumbnail for an id as a Bitmap independent of its stream. It returns null
        /// when the read gives anything but OK, NotFound included, or no stream, and errors go to
        /// cUserMessage.ExceptionHandling. b_savetodb picks the database as the source, as
        /// b_getfromdb does in GetBlobAsMS.
        /// </summary>
        public static Image GetTHBImage(cDBConn conn, bool b_savetodb, bool b_savetofiledest, string s_id)
        {
            Image img = null;
            string s_message = "OK";

            try
            { 
                MemoryStream ms = null;
                string[] s_params = new string[1]{s_id};

                // Thumbnail rows are keyed by the same id as their image_org row, so the image id
                // serves directly here.
                s_message = GetBlobAsMS(conn, b_savetodb, b_savetofiledest, ref ms, s_params, "IMAGE_THB", "data");
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }

                if (ms != null)
                {
                    // The stream is closed after a copy of the Bitmap built from it is made.
                    Bitmap imgbmp;
                    // A Bitmap built from a stream needs that stream for its whole life; copying
                    // it into a second Bitmap is what lets ms be closed below.
                    using (Bitmap bmpstream = new Bitmap(ms))
                        imgbmp = new Bitmap(bmpstream);
                    img = imgbmp;

                    ms.Close();
                }
            }
            catch (cDBException ex)
            {
                img = null;
                cUserMessage.ExceptionHandling(ex);
            }
            catch (Exception ex)
            {
                img = null;
                cUserMessage.ExceptionHandling(ex);
            }

            return img;
        }

        /// <summary>
        /// Draws the thumbnail on a white 100x75 canvas. A wider image is scaled to width 100, any
        /// other to height 75, and drawn from the top-left corner. A 640x480 image becomes 100x75:
        /// 480 / (640 / 100) = 75.
        /// </summary>
        public static Image GetTHBImagePadded(cDBConn conn, bool b_savetodb, bool b_savetofiledest, string s_id)
        {
            Image img = null;
            string s_message = "OK";

            try
            {
                string[] s_params = new string[1] { s_id };
                MemoryStream ms = null;

                s_message = GetBlobAsMS(conn, b_savetodb, b_savetofiledest, ref ms, s_params, "IMAGE_THB", "data");
                if (s_message != "OK")
                {
                    throw new cDBException(s_message);
                }

                if (ms != null)
                {
                    img = Image.FromStream(ms);

                    // The canvas takes the source pixel format; an indexed format makes
                    // Graphics.FromImage throw, which ends in the catch with a null result.
                    Bitmap b = new Bitmap(100, 75, img.PixelFormat);
                    Graphics g = Graphics.FromImage(b);
                    g.Clear(Color.White);
                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                    double d, b1;
                    int x, y;

                    // A square image takes the else branch, so 200x200 gives 75x75. A tall 300x600
                    // gives 300 / (600 / 75) = 37.5, which Convert.ToInt32 rounds to the even 38,
                    // so it is drawn as 38x75.
                    if(img.Width  > img.Height)
                    {
                        d = 100;
                        b1 = img.Height / (img.Width / d);

                        x = 100;
                        y = Convert.ToInt32(b1);
                    }
                    else
                    {
                        b1 = 75;
                        d = img.Width / (img.Height / b1);

                        y = 75;
                        x = Convert.ToInt32(d);
                    }

                    Rectangle rectangle = new Rectangle(0, 0, x, y);
                    g.DrawImage(img, rectangle);

                    // The decoded source and its stream are released, and only the canvas b is
                    // returned.
                    img.Dispose();
                    ms.Close();
                    img = b;
                }
            }
            catch (cDBException ex)
            {
                img = null;
                cUserMessage.ExceptionHandling(ex);
            }
            catch (Exception ex)
            {
                img = null;
                cUserMessage.ExceptionHandling(ex);
            }

            return img;
        }


        /// <summary>
        /// Returns the full image for an id, or null for a null or empty id, any result but OK, or
        /// no stream. The stream is not closed here, since the Bitmap built on it keeps reading
        /// from it.
        /// </summary>
        public static Image GetOriginalImage(cDBConn conn, bool b_savetodb, bool b_savetofiledest, string s_id)
        {
            Image img = null;
            string s_message = "OK";

            try
            {
                if (s_id != null && s_id.Length > 0)
                {
                    MemoryStream ms = null;

                    string[] s_params = new string[1]{s_id};
                    s_message = GetBlobAsMS(conn, b_savetodb, b_savetofiledest, ref ms, s_params, "IMAGE_ORG", "data");

                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }

                    if (ms != null)
                    {
                        Bitmap imgbmp = new Bitmap(ms);
                        img = imgbmp;
                    }
                }
            }
            catch (cDBException ex)
            {
                img = null;
                cUserMessage.ExceptionHandling(ex);
            }
            catch (Exception ex)
            {
                img = null;
                cUserMessage.ExceptionHandling(ex);
            }

            return img;
        }

        /// <summary>
        /// Same lookup as GetOriginalImage, but typed as Bitmap, and ms is closed right after the
        /// Bitmap is built from it.
        /// </summary>
        public static Bitmap GetOriginalImageAsBitmap(cDBConn conn, bool b_savetodb, bool b_savetofiledest, string s_id)
        {
            Bitmap bmp = null;
            string s_message = "OK";

            try
            {
                if (s_id != null && s_id.Length > 0)
                {
                    MemoryStream ms = null;


                    string[] s_params = new string[1] { s_id };
                    s_message = GetBlobAsMS(conn, b_savetodb, b_savetofiledest, ref ms, s_params, "IMAGE_ORG", "data");

                    if (s_message != "OK")
                    {
                        throw new cDBException(s_message);
                    }

                    if (ms != null)
                    {
                        bmp = new Bitmap(ms);
                        ms.Close();
                    }
                }
            }
            catch (cDBException ex)
            {
                bmp = null;
                cUserMessage.ExceptionHandling(ex);
            }
            catch (Exception ex)
            {
                bmp = null;
                cUserMessage.ExceptionHandling(ex);
            }

            return bmp;
        }

        /// <summary>
        /// Single-id form; tables with composite keys need the array overload.
        /// </summary>
        public static byte[] GetBlobToByte(cDBConn conn, bool b_savetodb, bool b_savetofiledest, string s_id, string s_table, out string s_message)
        {
            string[] s_params = { s_id };
            return GetBlobToByte(conn, b_savetodb, b_savetofiledest, s_params, s_table, out s_message);
        }

        /// <summary>
        /// Reads a blob through GetBlobAsMS, always asking for the column named data, and returns a
        /// copy of the stream content made by ToArray. On failure, NotFound included, it returns
        /// null with s_message holding the error. When no stream came back, it returns null with
        /// s_message still OK.
        /// </summary>
        public static byte[] GetBlobToByte(cDBConn conn, bool b_savetodb, bool b_savetofiledest, string[] s_params, string s_table, out string s_message)
        {
            byte[] img = null;
            s_message = "OK";
            string s_res = "OK";

            try
            {
                MemoryStream ms = null;
                s_res = GetBlobAsMS(conn, b_savetodb, b_savetofiledest, ref ms, s_params, s_table, "data");

                if (s_res != "OK")
                {
                    throw new cDBException(s_res);
                }

                if (ms != null)
                {
                    img = ms.ToArray();
                    ms.Close();
                }
            }
            catch (cDBException ex)
            {
                img = null;
                s_message = ex.JTMessage;
            }
            catch (Exception ex)
            {
                img = null;
                s_message = ex.Message;
            }

            return img;
        }
    }
}
