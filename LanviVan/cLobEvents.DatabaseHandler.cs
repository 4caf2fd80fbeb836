#region

using System;
using System.Globalization;
using System.IO;
using System.Drawing;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVUserMessage;

#endregion

namespace LanviVan
{
    /// <summary>
    /// Summary description for cLobEvents. This piece works over CommonLibraries' DatabaseHandler;
    /// the piece over JTDBConn's cDBConn is in LanviVan/cLobEvents.cs and uses the static state below.
    /// </summary>
    public partial class cLobEvents
    {
        /// <summary>
        /// These static fields carry state from one step to the next within a save: the bytes,
        /// format and file name set in saveLob are read later by the insert builders and the
        /// thumbnail methods. Every call shares them, so the order of calls decides what gets
        /// written.
        /// </summary>
        private static byte[]    b_file;

        private static string
            s_format = "",
            s_filename = "",
            s_imagedbpath = @"D:\DravoRia\Bilder",
            s_docdbpath = @"D:\DravoRia\Dokumenter",
            s_imagefieldname = "",
            s_sql = "";

        /// <summary>
        /// Set by createInsertCmdIMG and updateThumbnail, and read later by the thumbnail builders.
        /// A thumbnail is made from whichever image was loaded last.
        /// </summary>
        private static Image        img;

        /// <summary>
        /// Base directory for image files. Ids are appended to it directly, so it must end with a
        /// path separator.
        /// </summary>
        public static string ImageDBPath
        {
            get { return s_imagedbpath; }
            set { s_imagedbpath = value; }
        }

        /// <summary>
        /// Base directory for document files. It follows the same joining rule as ImageDBPath.
        /// </summary>
        public static string DocumentDBPath
        {
            get { return s_docdbpath; }
            set { s_docdbpath = value; }
        }

        ///<summary>
        /// Henter feltnavn for databaseobjektet som er primÃ¦rnokkel i Teknobase
        /// Skal bare brukes internt
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i dben</param>
        ///<returns>string med navn</returns>
        public static string ImageFieldName(DatabaseHandler conn)
        {
            // Computed once and cached in a static field. Both provider branches give "image", so
            // the key column name is the same for every provider.
            if (s_imagefieldname == null || s_imagefieldname.Length == 0)
            {
                if (conn.Provider == "MSAccess" || conn.Provider == "SQLServer")
                    s_imagefieldname = "image";
                else
                    s_imagefieldname = "image";
            }

            return s_imagefieldname;
        }

        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="b_savetodb">true, lagre til database, false lagre til fil</param>
        ///<param name="b_savetofiledest">true, lagre original fil til katalog, false lagre til filsti som er angitt</param>
        ///<param name="b_thbindb">true, lagre thumbnail til database, false thumbnail til filsti som er i filesti + Thumbnails</param>
        ///<param name="i_ID">teknobase ID til det som er lagret, output parameter</param>
        ///<param name="s_table">"image_org","Dokumenter", brukes for Ã¥ angi hvor filen skal legges inn</param>
        ///<param name="s_fullpath">angir filsti hvor filen er</param>
        ///<returns>"OK" hvis alt er OK, eller hva som er galt</returns>
        public static string saveLob(DatabaseHandler conn, Boolean b_savetodb, Boolean b_thbindb, Boolean b_savetofiledest, ref int i_ID,
                                     string s_table, string s_fullpath)
        {
            // Path-only overload: no stream, no explicit format and no byte array, so the format
            // comes from the file extension.
            return saveLob(conn, b_savetodb, b_thbindb, b_savetofiledest, ref i_ID, s_table, null, s_fullpath, null);
        }

        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="b_savetodb">true, lagre til database, false lagre til fil</param>
        ///<param name="b_savetofiledest">true, lagre original fil til katalog, false lagre til filsti som er angitt</param>
        ///<param name="b_thbindb">true, lagre thumbnail til database, false thumbnail til filsti som er i filesti + Thumbnails</param>
        ///<param name="i_ID">teknobase ID til det som er lagret, output parameter</param>
        ///<param name="s_table">"image_org","Dokumenter", brukes for Ã¥ angi hvor filen skal legges inn</param>
        ///<param name="ms">angir MemoryStream med innholdet som skal lagres</param>
        ///<param name="s_file">angir filsti hvor filen er</param>
        ///<param name="s_formatet">EF standardiserte filformater</param>
        ///<returns>"OK" hvis alt er OK, eller hva som er galt</returns>
        public static string saveLob(DatabaseHandler conn, Boolean b_savetodb, Boolean b_thbindb, Boolean b_savetofiledest, ref int i_ID,
                                     string s_table, MemoryStream ms, string s_file, string s_formatet)
        {
            // Delegates with img_bytes null, so the stream or the path is the source.
            return saveLob(conn, b_savetodb, b_thbindb, b_savetofiledest, ref i_ID, s_table, ms, s_file, s_formatet, null);
        }

        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="b_savetodb">true, lagre til database, false lagre til fil</param>
        ///<param name="b_savetofiledest">true, lagre original fil til katalog, false lagre til filsti som er angitt</param>
        ///<param name="b_thbindb">true, lagre thumbnail til database, false thumbnail til filsti som er i filesti + Thumbnails</param>
        ///<param name="i_ID">teknobase ID til det som er lagret, output parameter</param>
        ///<param name="s_table">"image_org","Dokumenter", brukes for Ã¥ angi hvor filen skal legges inn</param>
        ///<param name="ms">angir MemoryStream med innholdet som skal lagres, kan vÃ¦re null</param>
        ///<param name="s_file">angir filsti hvor filen er, kan vÃ¦re null</param>
        ///<param name="s_formatet">EF standardiserte filformater, kan vÃ¦re null, hvis den er null leses den fra filnavnet</param>
        ///<param name="img_bytes">bildets byte[]</param>
        ///<returns>"OK" hvis alt er OK, eller hva som er galt</returns>
        public static string saveLob(DatabaseHandler conn, Boolean b_savetodb, Boolean b_thbindb, Boolean b_savetofiledest, ref int i_ID,
                                     string s_table, MemoryStream ms, string s_file, string s_formatet, byte[] img_bytes)
        {
            // Every failure is returned as a message string rather than thrown. Callers must
            // compare against "OK".
            String s_result = "OK";
            int antrows = 0;
            try
            {
                string s_filePath = null;
                // hent data
                if (b_savetodb)
                {
                    // Source order is stream, then img_bytes, then path. Only the first one that
                    // is present is used.
                    if (ms != null)
                    {
                        b_file = cUtil.GetByteFromMS(ms);
                        s_filename = s_file;
                        // An explicit format wins. Otherwise it is derived from the extension
                        // without its dot: "a.PDF" gives "PDF" to cUtil.GetFileType.
                        if (s_formatet != null && s_formatet.Trim() != string.Empty)
                            s_format = s_formatet;
                        else
                            s_format = cUtil.GetFileType(Path.GetExtension(s_file).Replace(".", ""));
                    }
                    else if (img_bytes != null)
                    {
                        b_file = img_bytes;
                        // Here s_file gives only the name and extension. The bytes come from
                        // img_bytes.
                        s_filename = Path.GetFileName(s_file);
                        s_format = cUtil.GetFileType(Path.GetExtension(s_file).Replace(".", ""));
                    }
                    else if (s_file != null && s_file.Length > 0)
                    {
                        b_file = cUtil.GetByteFromPath(s_file);
                        s_filename = Path.GetFileName(s_file);
                        s_format = cUtil.GetFileType(Path.GetExtension(s_file).Replace(".", ""));
                        // s_filePath is set only for path input. For stream or byte input it stays
                        // null, and createInsertCmdIMG then loads from ms or b_file.
                        s_filePath = s_file;

                    }
                    else throw new DatabaseException("LOBERROR1");
                }
                else
                {
                    // File mode needs s_file. A null or empty value makes the Path calls below
                    // fail or give empty results.
                    s_filename = Path.GetFileName(s_file);
                    s_format = cUtil.GetFileType(Path.GetExtension(s_file).Replace(".", ""));
                    s_filePath = s_file;
                }
                // Sett opp sql
                if (s_table == "IMAGE_ORG")
                {
                    s_result = createInsertCmdIMG(conn, b_savetodb, ref i_ID, s_filePath, ms, ref antrows);
                    if (s_result != "OK") throw new DatabaseException(s_result);
                }
                else if (s_table == "DOCUMENTS")
                {
                    s_result = createInsertCmdDOC(conn, b_savetodb, ref i_ID, ref antrows);
                    if (s_result != "OK") throw new DatabaseException(s_result);
                }
                else if (s_table == "BRUKER_XML")
                {
                    s_result = createInsertCmdXML(conn, ref i_ID, ref antrows);
                    if (s_result != "OK") throw new DatabaseException(s_result);

                }
                else
                    throw new DatabaseException("LOBERROR2");

                // svar fra ExecuteInsertSQL
                if (antrows == -1)
                    throw new DatabaseException("LOBERROR3");

                // Zero rows inserted is reported as an error separately from -1, which the handler
                // returns for a failed insert.
                if (antrows == 0)
                    throw new DatabaseException("LOBERROR4");

                // Thumbnails are made only for IMAGE_ORG. When saving to the database, this
                // happens only after the original row is in, because the thumbnail row reuses the
                // same id.
                if (antrows > 0 && s_table == "IMAGE_ORG")
                {
                    // This is a non-short-circuit '&'. Both flags are plain bools, so the result
                    // matches '&&'.
                    if (b_thbindb & b_savetodb)
                    {
                        s_result = insertThumbnail(conn, i_ID);
                        if (s_result != "OK") throw new DatabaseException(s_result);
                    }
                }
                // For file storage, the row holds only metadata. The file copy happens here, after
                // the insert has produced i_ID, because the target file name is built from that
                // id.
                if (!b_savetodb)
                {
                    if (b_savetofiledest)
                    {
                        // The directory path is joined directly to the id with no separator added.
                        // A setting ending in '\' gives "<dir>\<id>.<ext>", for example
                        // "Bilder\42.jpg".
                        if (s_table == "IMAGE_ORG")
                            s_filename = s_imagedbpath + i_ID.ToString() + Path.GetExtension(s_filePath);
                        else if (s_table == "DOCUMENTS")
                            s_filename = s_docdbpath + i_ID.ToString() + Path.GetExtension(s_filePath);

                        // A stream takes priority over a path. When neither is given, no file is
                        // written, but the row already exists.
                        if (ms != null)
                        {
                            // FileMode.Create overwrites any existing file with this id-based
                            // name.
                            FileStream fs = new FileStream(s_filename, FileMode.Create, FileAccess.Write);
                            ms.WriteTo(fs);
                            fs.Close();
                        }
                        else if (s_filePath != null && s_filePath.Length > 0)
                            File.Copy(s_filePath, s_filename);
                    }
                    else s_filename = s_filePath;

                    if (s_table == "IMAGE_ORG")
                    {
                        if (b_thbindb)
                            s_result = insertThumbnail(conn, i_ID);
                        else
                            s_result = saveThumbnailToFile(s_filename);
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                s_result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                s_result = ex.Message;
            }

            return s_result;
        }

        /// <summary>
        /// Copies an existing DOCUMENTS entry under a new id. Only DOCUMENTS is accepted when
        /// copying within the database. s_file supplies the name and the format.
        /// </summary>
        public static string copyLob(DatabaseHandler conn, Boolean b_savetodb, Boolean b_savetofiledest, string s_oldid, ref int i_ID,
                                     string s_table, string s_file)
        {
            String result = "OK";
            int antrows = 0;
            try
            {
                // hent data
                if (b_savetodb)
                {
                    if (s_table == "DOCUMENTS")
                    {
                        // Reads the old blob into b_file. createInsertCmdDOC then inserts those
                        // bytes because b_file is not null.
                        b_file = GetBlobToByte(conn, b_savetodb, b_savetofiledest, s_oldid, s_table, out result);
                        if (result != "OK") throw new DatabaseException(result);

                        s_filename = Path.GetFileName(s_file);
                        s_format = cUtil.GetFileType(Path.GetExtension(s_file).Replace(".", ""));
                        // Sett opp sql
                        result = createInsertCmdDOC(conn, b_savetodb, ref i_ID, ref antrows);
                        if (result != "OK") throw new DatabaseException(result);
                    }
                    else
                        throw new DatabaseException("LOBERROR2");

                    // svar fra ExecuteInsertSQL
                    if (antrows == -1)
                        throw new DatabaseException("LOBERROR3");

                    if (antrows == 0)
                        throw new DatabaseException("LOBERROR4");
                }
                else if (b_savetofiledest)
                {
                    if (s_table == "DOCUMENTS")
                        s_filename = s_docdbpath + i_ID.ToString() + Path.GetExtension(s_file);

                    // With an empty s_file, nothing is copied and "OK" is still returned.
                    if (s_file != null && s_file.Length > 0)
                    {
                        File.Copy(s_file, s_filename);
                        // Clears attributes carried over by File.Copy, for example read-only, so
                        // the copy can be changed or deleted later.
                        File.SetAttributes(s_filename, FileAttributes.Normal);
                    }
                }
                else s_filename = s_file;
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }

        ///<summary>
        /// Metodekall som forbereder lagring av bilde i databaseobjektet
        /// Skal bare brukes internt
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="res">antall rader som blir oppdatert, ref parameter</param>
        ///<param name="insertFilePath">angir filsti hvor filen er eller skal lagres</param>
        ///<param name="b_savetodb">lagre til databaseobjekt</param>
        ///<param name="outi_id">angir og returnerer nÃ¸kkelen i insertobjektet</param>
        ///<param name="ms">angir OPTIONAL en MemoryStream som har innholdet som skal lagres i insertobjektet, gi null selv for verdi</param>
        ///<returns>"OK" hvis alt gÃ¥r bra, eller hva som skjedde</returns>
        private static string createInsertCmdIMG(DatabaseHandler conn, Boolean b_savetodb, ref int outi_id, string insertFilePath,
                                                 MemoryStream ms, ref int res)
        {
            String result = "OK";
            double d_size = 0;
            bool result_dato = false;

            try
            {
                // hent ID til nytt dokument
                result = conn.NextSequenceId(ref outi_id, "IMAGE");
                if (result != "OK") throw new DatabaseException(result);

                // hent metadata
                cMetadataReader imgmetadata;
                // Metadata is read from the same source the image was loaded from, whether that is
                // a path, the stream or b_file.
                if (ms == null)
                {
                    if (insertFilePath != null && insertFilePath.Length > 0)
                    {
                        img = Image.FromFile(insertFilePath); imgmetadata = new cMetadataReader(insertFilePath);
                    }
                    else
                    {
                        // With no stream and no path, the image is decoded from b_file. That means
                        // saveLob's img_bytes branch must have filled b_file first.
                        MemoryStream ms1 = new MemoryStream(b_file);
                        img = Image.FromStream(ms1); imgmetadata = new cMetadataReader(ms1);
                    }
                }
                else
                {
                    img = Image.FromStream(ms); imgmetadata = new cMetadataReader(ms);
                }

                string DateTaken = imgmetadata.GetDateTime();
                // sett dato fra metadata, i fei format. Dersom datafeltet inneholder noe annet enn forventet benytt nÃ¥ dato som default verdi
                System.DateTime p_dato = System.DateTime.Now;
                result_dato = false;

                try
                {
                    // Expects a metadata date laid out as "yyyy:MM:dd HH:mm:ss", read by fixed
                    // offsets. For "2010:05:17 14:03:09" the offsets 0, 5, 8, 11, 14 and 17 give
                    // 2010, 5, 17, 14, 3 and 9.
                    p_dato = new DateTime(System.Convert.ToInt32(DateTaken.Substring(0, 4)),
                                          System.Convert.ToInt32(DateTaken.Substring(5, 2)),
                                          System.Convert.ToInt32(DateTaken.Substring(8, 2)),
                                          System.Convert.ToInt32(DateTaken.Substring(11, 2)),
                                          System.Convert.ToInt32(DateTaken.Substring(14, 2)),
                                          System.Convert.ToInt32(DateTaken.Substring(17, 2)));
                    result_dato = true;
                }
                catch
                {
                    result_dato = false;
                }
                // The column list and the parameters added below must match in count and order.
                // dato is added only when result_dato is true, and data only when b_savetodb is
                // true, giving four SQL variants.
                if (result_dato)
                {
                    if (b_savetodb)
                        s_sql = "insert into image_org (" + ImageFieldName(conn) + ",format,filename,bredde,hoyde,data,dato,modell,size_KB,fotograf) Values(?,?,?,?,?,?,?,?,?,?)";
                    else
                        s_sql = "insert into image_org (" + ImageFieldName(conn) + ",format,filename,bredde,hoyde,dato,modell,size_KB,fotograf) Values(?,?,?,?,?,?,?,?,?)";
                }
                else
                {
                    if (b_savetodb)
                        s_sql = "insert into image_org (" + ImageFieldName(conn) + ",format,filename,bredde,hoyde,data,modell,size_KB,fotograf) Values(?,?,?,?,?,?,?,?,?)";
                    else
                        s_sql = "insert into image_org (" + ImageFieldName(conn) + ",format,filename,bredde,hoyde,modell,size_KB,fotograf) Values(?,?,?,?,?,?,?,?)";
                }
                string model = imgmetadata.GetModel();
                string author = imgmetadata.GetArtist();

                // Sett opp metode og parametrene til insertkommandoen
                conn.NewInsertCommand(s_sql);
                // The parameters are added in the same order as the "?" placeholders in s_sql,
                // because the placeholders are positional.
                conn.NewParameterValue("Insert", ImageFieldName(conn), "int", 20, outi_id);
                conn.NewParameterValue("Insert", "format", "varchar2", 255, s_format);
                conn.NewParameterValue("Insert", "filename", "varchar2", 500, s_filename);
                conn.NewParameterValue("Insert", "bredde", "int", 20, img.Width);
                conn.NewParameterValue("Insert", "hoyde", "int", 20, img.Height);

                if (b_savetodb)
                {
                    conn.NewParameterValue("Insert", "data", "blob", b_file.Length, b_file);
                    // Integer division before the value is stored as double, so sizes are whole
                    // kilobytes rounded down: 1536 bytes gives 1 and 1023 bytes gives 0.
                    d_size = b_file.Length / 1024;
                }
                else
                    d_size = 0;

                // Sett fakta fra metadata
                if (result_dato)
                    conn.NewParameterValue("Insert", "dato", "date", 70, p_dato);

                conn.NewParameterValue("Insert", "modell", "varchar2", 255, model);
                conn.NewParameterValue("Insert", "size_KB", "double", 0, d_size);
                conn.NewParameterValue("Insert", "fotograf", "varchar2", 255, author);

                // Utfor sql kommandoen i dbobjektet
                result = conn.ExecuteInsertSQL(ref res);
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }

        ///<summary>
        /// Metodekall som forbereder lagring av blob i databaseobjektet
        /// Skal bare brukes internt
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="res">antall rader som blir oppdatert, ref parameter</param>
        ///<param name="b_savetodb">lagre til databaseobjekt</param>
        ///<param name="outi_id">angir og returnerer nÃ¸kkelen i insertobjektet</param>
        ///<returns>"OK" hvis alt gÃ¥r bra, eller hva som skjedde</returns>
        private static string createInsertCmdDOC(DatabaseHandler conn, Boolean b_savetodb, ref int outi_id, ref int res)
        {
            String result = "OK";

            try
            {
                // hent ID til nytt dokument
                result = conn.NextSequenceId(ref outi_id, "DOCUMENT");
                if (result != "OK") throw new DatabaseException(result);

                // The data column is included only when there are bytes to store. Otherwise only
                // metadata is inserted.
                if (b_savetodb && b_file != null)
                    s_sql = "insert into documents (document,format,filename, data) Values(?,?,?,?)";
                else
                    s_sql = "insert into documents (document,format,filename) Values(?,?,?)";

                conn.NewInsertCommand(s_sql);
                conn.NewParameterValue("Insert", "document", "int", 20, outi_id);
                conn.NewParameterValue("Insert", "format", "varchar2", 255, s_format);
                conn.NewParameterValue("Insert", "filename", "varchar2", 500, s_filename);

                if (b_savetodb && b_file != null)
                    conn.NewParameterValue("Insert", "data", "blob", b_file.Length, b_file);

                // Utfor sql kommandoen i dbobjektet
                result = conn.ExecuteInsertSQL(ref res);
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Uses the DOCUMENT sequence for bruker_xml keys, so these ids share the number range of
        /// documents.
        /// </summary>
        private static string createInsertCmdXML(DatabaseHandler conn, ref int outi_id, ref int res)
        {
            String result = "OK";

            try
            {
                // hent ID til nytt dokument
                result = conn.NextSequenceId(ref outi_id, "DOCUMENT");
                if (result != "OK") throw new DatabaseException(result);

                s_sql = "insert into bruker_xml (document, xml) Values(?,?)";

                conn.NewInsertCommand(s_sql);
                conn.NewParameterValue("Insert", "document", "int", 20, outi_id);
                // Needs b_file to have been filled by saveLob. Null throws here and is returned as
                // the message.
                conn.NewParameterValue("Insert", "xml", "blob", b_file.Length, b_file);

                // Utfor sql kommandoen i dbobjektet
                result = conn.ExecuteInsertSQL(ref res);
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }
        ///<summary>
        /// Metode jobber som sparer thumb image til fil (flere datamaskiner)
        /// Skal bare benyttes internt
        ///</summary>
        ///<param name="s_fullpath">annet navn/mappe for thumbnail</param>
        ///<returns>"OK" hvis alt gÃ¥r bra, eller hva som skjedde</returns>
        private static string saveThumbnailToFile(string s_fullpath)
        {
            String result = "OK";

            try
            {
                // The loaded image is discarded. The thumbnail is built from the static img set
                // during the insert.
                Image.FromFile(s_fullpath).Dispose();
                Image Thb = cTHBEvents.createTHB(img);
                if (Thb != null)
                {
                    // GetDirectoryName drops the trailing separator, and "\\Thumbnails" is joined
                    // directly to the name. For "C:\p\a.jpg" this gives
                    // "C:\p\Thumbnailsa_THB.jpg".
                    s_filename = Path.GetDirectoryName(s_fullpath) + "\\Thumbnails" + Path.GetFileNameWithoutExtension(s_fullpath) + "_THB.jpg";
                    try
                    {
                        Thb.Save(s_filename);
                    }
                    finally
                    {
                        Thb.Dispose();
                    }
                }
                else
                    throw new DatabaseException("LOBERROR5");
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }

        ///<summary>
        /// Metode som lager og setter inn thumb nail inn i databaseobjektet
        /// Skal bare benyttes internt
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="i_id">id til hovedfilen, thumb nail blir lagt inn med samme ID</param>
        ///<returns>"OK" hvis alt gÃ¥r bra, eller hva som skjedde</returns>
        static private string insertThumbnail(DatabaseHandler conn, int i_id)
        {
            String result = "OK";
            int antrows = 0;

            try
            {
                b_file = null;
                // s_filename must still hold the original name when this runs. It is then replaced
                // with "<name>_THB.jpg".
                b_file = cTHBEvents.createThumbnail(s_filename, img);

                if (b_file != null)
                {
                    s_filename = Path.GetFileNameWithoutExtension(s_filename) + "_THB.jpg";

                    s_sql = "insert into image_thb (" + ImageFieldName(conn) + ",format,filename,data) Values(?,?,?,?)";

                    // Sett opp metode og parametrene til insertkommandoen
                    conn.NewInsertCommand(s_sql);
                    conn.NewParameterValue("Insert", ImageFieldName(conn), "int", 20, i_id);
                    conn.NewParameterValue("Insert", "format", "varchar2", 255, "jpg");
                    conn.NewParameterValue("Insert", "filename", "varchar2", 500, s_filename);
                    conn.NewParameterValue("Insert", "data", "blob", b_file.Length, b_file);

                    // Utfor sql kommandoen i dbobjektet
                    result = conn.ExecuteInsertSQL(ref antrows);
                    // Exactly one row must be inserted. Any other count returns LOBERROR6, even if
                    // the SQL result was OK.
                    if (antrows != 1) throw new DatabaseException("LOBERROR6");
                }
                else
                    throw new DatabaseException("LOBERROR6");
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        ///<summary>
        /// Metode som lager og oppdaterer thumb nail i databaseobjektet
        /// Skal bare benyttes internt
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="i_id">id til hovedfilen, thumb nail blir lagt inn med samme ID</param>
        ///<returns>"OK" hvis alt gÃ¥r bra, eller hva som skjedde</returns>
        static private string updateThumbnail(DatabaseHandler conn, MemoryStream ms, int i_id)
        {
            String result = "OK";
            int antrows = 0;

            try
            {
                b_file = null;
                // Decodes the new content from the same stream that was written to image_org, so
                // the thumbnail matches the updated original.
                img = Image.FromStream(ms);
                b_file = cTHBEvents.updateThumbnail(img);

                if (b_file != null)
                {
                    s_filename = Path.GetFileNameWithoutExtension(s_filename) + "_THB.jpg";

                    String sql = "update image_thb set data = ? where " + ImageFieldName(conn) + " = ? ";

                    // Sett opp metode og parametrene til insertkommandoen
                    conn.NewUpdateCommand(sql);
                    // These parameters are added data first, matching the SQL.
                    // Positional binding follows the order they are added.
                    conn.NewParameterValue("Update", "data", "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", ImageFieldName(conn), "int", 20, i_id);

                    // Utfor sql kommandoen i dbobjektet
                    result = conn.ExecuteUpdateSQL(ref antrows);
                    // The thumbnail row must already exist. If no row is updated, it is reported
                    // as LOBERROR6.
                    if (antrows != 1) throw new DatabaseException("LOBERROR6");
                }
                else
                    throw new DatabaseException("LOBERROR6");
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }
            return result;
        }

        ///<summary>
        /// metode som oppdaterer blob i databaseobjektet
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="ms">MemoryStream i minnet som skal lagres i databaseobjektet</param>
        ///<param name="s_params">nøkkelverdier til den som skal oppdateres</param>
        ///<param name="s_table">"image_org","Dokumenter", brukes for Ã¥ angi hvor filen skal legges inn</param>
        ///<returns>"OK" hvis alt gÃ¥r bra, eller hva som skjedde</returns>
        public static string UpdateBlob(DatabaseHandler conn, ref MemoryStream ms, string[] s_params, string s_table, string s_blobfield, string s_ext)
        {
            String result = "OK";

            try
            {
                if (ms == null) throw new DatabaseException("LOBERROR7");
                // Null skips the check. The fixed-table branches do not use s_blobfield.
                if (s_blobfield != null) checkSqlFieldName(s_blobfield);
                b_file = null;
                b_file = cUtil.GetByteFromMS(ms);
                string sql;
                // Sett opp sql
                if (s_table == "IMAGE_ORG")
                {
                    sql = "update image_org set data = ? where " + ImageFieldName(conn) + " = ? ";
                    conn.NewUpdateCommand(sql);
                    conn.NewParameterValue("Update", "data", "blob", b_file.Length, b_file);
                    // s_params[0] must be numeric for integer keys. Convert.ToInt32 throws
                    // otherwise, and the two-key and three-key tables also need s_params[1] and
                    // s_params[2].
                    conn.NewParameterValue("Update", ImageFieldName(conn), "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table == "DOCUMENTS")
                {
                    sql = "update documents set data = ? where document = ? ";
                    conn.NewUpdateCommand(sql);
                    conn.NewParameterValue("Update", "data", "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "document", "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table == "BRUKER_XML")
                {
                    sql = "update bruker_xml set xml = ? where document = ? ";
                    conn.NewUpdateCommand(sql);
                    conn.NewParameterValue("Update", "xml", "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "document", "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table == "T24JOBB_HISTORIKK")
                {
                    sql = "update t24jobb_historikk set " + s_blobfield + " = ? where objectid = ? ";
                    conn.NewUpdateCommand(sql);
                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "objectid", "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table == "T29JOBB_SPESIFIKASJON")
                {
                    sql = "update t29jobb_spesifikasjon set " + s_blobfield + " = ? where objectid = ? ";
                    conn.NewUpdateCommand(sql);
                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "objectid", "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table == "T159TILSTANDSPARAM")
                {
                    sql = "update t159tilstandsparam set " + s_blobfield + " = ? where paramnr = ? ";
                    conn.NewUpdateCommand(sql);
                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "paramnr", "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table.IndexOf("T160TILSTANDER") > -1)
                {
                    sql = "update t160tilstander set " + s_blobfield + " = ? where objectid = ? ";
                    conn.NewUpdateCommand(sql);
                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "objectid", "int", 20, Convert.ToInt32(s_params[0]));
                }
                else if (s_table == "T52TEKST_ARKIV")
                {
                    sql = "update t52tekst_arkiv set " + s_blobfield + " = ? where tekst_k = ? ";
                    conn.NewUpdateCommand(sql);
                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "tekst_k", "varchar2", 30, s_params[0]);
                }
                else if (s_table == "E_MWOTASKPROC")
                {
                    sql = "update e_mwotaskproc set " + s_blobfield + " = ? where  mwotaskproc_id = ?";
                    conn.NewUpdateCommand(sql);
                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "mwotaskproc_id", "varchar2", 12, s_params[0]);
                }
                else if (s_table == "JT_KUNDE")
                {
                    // jt_kunde has no key parameter. The update always targets the row with pos
                    // '1'.
                    sql = "update jt_kunde set " + s_blobfield + " = ? where pos = '1' ";
                    conn.NewUpdateCommand(sql);
                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                }
                else if (s_table == "T161TILSTANDER_VERDI")
                {
                    sql = "update t161tilstander_verdi set " + s_blobfield + " = ? where tilst_objectid = ? and verdinr = ?";
                    conn.NewUpdateCommand(sql);
                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "tilst_objectid", "int", 20, Convert.ToInt32(s_params[0]));
                    conn.NewParameterValue("Update", "verdinr", "int", 20, Convert.ToInt32(s_params[1]));
                }
                else if (s_table == "T246JS_TILSTANDER")
                {
                    sql = "update t246js_tilstander set " + s_blobfield + " = ? where tilst_objectid = ? and js_objectid = ? and styring = ?";
                    conn.NewUpdateCommand(sql);
                    conn.NewParameterValue("Update", s_blobfield, "blob", b_file.Length, b_file);
                    conn.NewParameterValue("Update", "tilst_objectid", "int", 20, Convert.ToInt32(s_params[0]));
                    conn.NewParameterValue("Update", "js_objectid", "int", 20, Convert.ToInt32(s_params[1]));
                    conn.NewParameterValue("Update", "styring", "varchar2", 1, s_params[2]);
                }
                else throw new DatabaseException("LOBERROR8");

                int rowsupdated = 0;
                result = conn.ExecuteUpdateSQL(ref rowsupdated);
                if (result != "OK") throw new DatabaseException(result);

                // Zero updated rows means the key was not found, which is reported as LOBERROR9.
                if (rowsupdated < 1) throw new DatabaseException("LOBERROR9");

                // The thumbnail is refreshed only after the original update succeeds, using the
                // same stream.
                if (rowsupdated > 0 && s_table == "IMAGE_ORG")
                {
                    result = updateThumbnail(conn, ms, Convert.ToInt32(s_params[0]));
                    if (result != "OK") throw new DatabaseException(result);
                }
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }

        ///<summary>
        /// metode som sletter en rad i databaseobjektet
        /// Skal bare benyttes internt
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="i_id">id til raden som skal slettes</param>
        ///<param name="s_type">type slett kriterie</param>
        ///<returns>"OK" hvis alt gÃ¥r bra, eller hva som skjedde</returns>
        private static string DeleteFileRow(DatabaseHandler conn, int i_id, string s_type)
        {
            String result = "OK";

            try
            {
                // Negative ids are rejected. s_type is placed into the SQL as the table name
                // without checks, so callers must pass a fixed name.
                if (i_id >= 0)
                {
                    s_sql = "delete " + s_type + " where document =" + i_id.ToString();
                    conn.NewDeleteCommand(s_sql);
                    int rowsdeleted = 0;
                    // Utfør sql kommandoen i dbobjektet
                    result = conn.ExecuteDeleteSQL(ref rowsdeleted);
                    if (result != "OK") throw new DatabaseException(result);

                    // sjekk at den slettet minst 1 rad og har nok parametre
                    if (rowsdeleted == -1)
                        throw new DatabaseException("LOBERROR10");
                    if (rowsdeleted == 0)
                        throw new DatabaseException("LOBERROR11");
                }
                else
                    throw new DatabaseException("LOBERROR12");
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }

        ///<summary>
        /// Henter filnavn for rden i objektekt utfra angitt nøkkel, brukes av andre metoder
        /// Skal bare benyttes internt
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="s_filename">ref objekt som blir fylt med filnavn</param>
        ///<param name="s_id">angir id til raden som skal benyttes</param>
        ///<param name="s_tablename">type database objekt det skal hentes data fra</param>
        ///<returns>"OK" hvis alt gÃ¥r bra, eller hva som skjedde</returns>
        public static string GetFileName(DatabaseHandler conn, string s_id, string s_tablename, ref string s_filename)
        {
            String result = "OK";

            try
            {
                string s_sql = "";

                // Unknown table keys return LOBERROR13 before any query runs. If no row is found
                // at all, s_filename keeps its incoming value.
                if (s_tablename == "IMAGE_ORG")
                    s_sql = "select filename from image_org where " + ImageFieldName(conn) + " = " + sqlInt(s_id);
                else if (s_tablename == "IMAGE_THB")
                    s_sql = "select filename from image_thb where " + ImageFieldName(conn) + " = " + sqlInt(s_id);
                else if (s_tablename == "DOCUMENTS")
                    s_sql = "select filename from documents where document = " + sqlInt(s_id);
                else throw new DatabaseException("LOBERROR13");

                // les den statiske ordreobjektene inn i dataobjektet
                System.Data.DataSet ds = new System.Data.DataSet();
                result = conn.GetDataSet(ds, s_tablename, s_sql);
                if (result != "OK") throw new DatabaseException(result);

                // When there is no filename in the own table, the method falls back to
                // t110dok_dokument by doc_id for documents and by image_id otherwise.
                if (ds.Tables[s_tablename].Rows.Count > 0)
                {
                    s_filename = ds.Tables[s_tablename].Rows[0]["filename"].ToString();
                }
                else
                {
                    ds.Tables.Clear();
                    if (s_tablename == "DOCUMENTS")
                        s_sql = "select dok_filnavn from t110dok_dokument where doc_id = " + sqlInt(s_id);
                    else
                        s_sql = "select dok_filnavn from t110dok_dokument where image_id = " + sqlInt(s_id);

                    // This fills the table "t110dok_dokument", which the row check reads. The
                    // fallback name is set only when that table has a row.
                    result = conn.GetDataSet(ds, "t110dok_dokument", s_sql);
                    if (result != "OK") throw new DatabaseException(result);

                    if (ds.Tables["t110dok_dokument"].Rows.Count > 0)
                    {
                        s_filename = ds.Tables["t110dok_dokument"].Rows[0]["dok_filnavn"].ToString();
                    }
                }

                ds.Dispose();
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }

        ///<summary>
        /// Henter dokumentet i angitt rad av objektet og lagrer det til angitt katalog
        /// Skal bare benyttes internt
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="i_id">angir id til raden som skal benyttes</param>
        ///<param name="b_getfromdb">true, hent data fra fil eller database</param>
        ///<param name="b_savetofiledest">lese fra filstien som er angitt, ikke objektets bane</param>
        ///<param name="s_path">angir filsti hvor den getblob skal lagres, objektet/objektene vil bli lagt inn med samme navn som det var lagret med</param>
        ///<param name="s_type">type database objekt det skal hentes data fra</param>
        ///<returns>"OK" hvis alt gÃ¥r bra, eller hva som skjedde</returns>
        public static string SaveFileToDisk(DatabaseHandler conn, Boolean b_getfromdb, Boolean b_savetofiledest, int i_id, ref string s_path, string s_type)
        {
            string result = "OK";

            try
            {
                if (i_id < 0) throw new DatabaseException("LOBERROR14");

                // Only the empty string is rejected. A null path passes this check.
                if (s_path == "") throw new DatabaseException("LOBERROR15");

                if (b_getfromdb)
                {
                    if (s_type == "IMAGE_ORG") s_sql = "select data from image_org where " + ImageFieldName(conn) + "= " + i_id.ToString();
                    else if (s_type == "IMAGE_THB") s_sql = "select data from image_thb where " + ImageFieldName(conn) + "= " + i_id.ToString();
                    else if (s_type == "DOCUMENTS") s_sql = "select data from documents where document= " + i_id.ToString();
                    else if (s_type == "BRUKER_XML") s_sql = "select xml from bruker_xml where document= " + i_id.ToString();
                    else throw new DatabaseException("LOBERROR16");

                    // s_path is passed by ref, so the handler can change it. Callers should read
                    // it back after the call.
                    result = conn.WriteBLOBToFile(s_sql, ref s_path);

                }
                else
                {
                    string s_filename = "", s_source = "";

                    result = GetFileName(conn, i_id.ToString(), s_type, ref s_filename);
                    if (result != "OK")
                    {
                        throw new Exception(result);
                    }

                    if (b_savetofiledest)
                    {
                        if (s_type == "IMAGE_ORG")
                            s_source = s_imagedbpath + i_id.ToString() + Path.GetExtension(s_filename);
                        else if (s_type == "DOCUMENTS")
                            s_source = s_docdbpath + i_id.ToString() + Path.GetExtension(s_filename);
                    }
                    else
                        s_source = s_filename;

                    // Copies without overwrite, so an existing target makes this throw and its
                    // message is returned.
                    File.Copy(s_source, s_path);

                }
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }

        ///<summary>
        /// Henter dokumentet i angitt rad av objektet lagrer det i angitt MemoryStream
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="b_getfromdb">true, hent data fra fil eller database</param>
        ///<param name="b_savetofiledest">lese fra filstien som er angitt, ikke objektets bane</param>
        ///<param name="ms">angir MemoryStream hvor getblob legges</param>
        ///<param name="s_id">angir id til raden som skal benyttes</param>
        ///<param name="s_table">type database objekt det skal hentes data fra</param>
        ///<returns>"OK" hvis alt gÃ¥r bra, eller hva som skjedde</returns>
        public static string GetBlobAsMS(DatabaseHandler conn, bool b_getfromdb, bool b_savetofiledest, ref MemoryStream ms, string s_id, string s_table, string s_fieldname)
        {
            // Single-key form. It wraps the id in a one-element array for the multi-key overload.
            string[] s_params = new string[] {s_id};
            return GetBlobAsMS(conn, b_getfromdb, b_savetofiledest, ref ms, s_params, s_table, s_fieldname);
        }

        ///<summary>
        /// Henter dokumentet i angitt rad av objektet lagrer det i angitt MemoryStream
        /// Skal bare kalles fra LanviVan divisjonen da denne ikke sender med feltnavnet til databasen
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="b_getfromdb">true, hent data fra fil eller database</param>
        ///<param name="b_savetofiledest">lese fra filstien som er angitt, ikke objektets bane</param>
        ///<param name="ms">angir MemoryStream hvor getblob legges</param>
        ///<param name="s_params">angir nøkkelverdier til raden som skal benyttes</param>
        ///<param name="s_table">type database objekt det skal hentes data fra</param>
        ///<returns>"OK" hvis alt gÃ¥r bra, eller hva som skjedde</returns>
        public static string GetBlobAsMS(DatabaseHandler conn, bool b_getfromdb, bool b_savetofiledest, ref MemoryStream ms, string[] s_params, string s_table, string s_fieldname)
        {
            string result = "OK";
            // The shared format is cleared at the start, so no earlier call's format is left
            // behind for readers of this load.
            s_format = null; //clear the format

            try
            {
                string s_id = s_params[0];
                if (b_getfromdb)
                {
                    // Only the database branch requires a non-empty id. The file branch passes it
                    // to GetFileName, where sqlInt rejects it.
                    if (s_id == "") throw new DatabaseException("LOBERROR17");
                    if (s_fieldname != null) checkSqlFieldName(s_fieldname);

                    if (s_table == "IMAGE_ORG") s_sql = "select data from image_org where " + ImageFieldName(conn) + "= " + sqlInt(s_id);
                    else if (s_table == "IMAGE_THB") s_sql = "select data from image_thb where " + ImageFieldName(conn) + "= " + sqlInt(s_id);
                    else if (s_table == "DOCUMENTS") s_sql = "select data from documents where document= " + sqlInt(s_id);
                    else if (s_table == "JT_KUNDE") s_sql = "select wofootnote from jt_kunde where pos = '1'";
                    else if (s_table == "BRUKER_XML") s_sql = "select xml from bruker_xml where document= " + sqlInt(s_id);
                    else if (s_table == "T24JOBB_HISTORIKK")
                        s_sql = "select " + s_fieldname + " from t24jobb_historikk where dbms_lob.getlength(" + s_fieldname + ") > 0 and objectid= " + sqlInt(s_id);
                    else if (s_table == "T29JOBB_SPESIFIKASJON")
                        s_sql = "select " + s_fieldname + " from t29jobb_spesifikasjon where dbms_lob.getlength(" + s_fieldname + ") > 0 and objectid= " + sqlInt(s_id);
                    else if (s_table == "T159TILSTANDSPARAM")
                        s_sql = "select " + s_fieldname + " from t159tilstandsparam where dbms_lob.getlength(" + s_fieldname + ") > 0 and paramnr= " + sqlInt(s_id);
                    else if (s_table == "T52TEKST_ARKIV")
                        s_sql = "select " + s_fieldname + " from t52tekst_arkiv where dbms_lob.getlength(" + s_fieldname + ") > 0 and tekst_k= '" + escapeSqlText(s_id) + "'";
                    else if (s_table == "E_MWOTASKPROC")
                        s_sql = "select " + s_fieldname + " from e_mwotaskproc where dbms_lob.getlength(" + s_fieldname + ") > 0 and mwotaskproc_id = '" + escapeSqlText(s_id) + "'";
                    else if (s_table.IndexOf("T160TILSTANDER") > -1)
                        s_sql = "select " + s_fieldname + " from t160tilstander where dbms_lob.getlength(" + s_fieldname + ") > 0 and objectid= " + sqlInt(s_id);
                    else if (s_table == "T161TILSTANDER_VERDI")
                    {
                        s_sql = "select " + s_fieldname + " from t161tilstander_verdi where dbms_lob.getlength(" + s_fieldname + ") > 0 and tilst_objectid= " + sqlInt(s_id) + " and verdinr = " + sqlInt(s_params[1]);
                    }
                    else if (s_table == "T246JS_TILSTANDER")
                    {
                        s_sql = "select " + s_fieldname + " from t246js_tilstander where dbms_lob.getlength(" + s_fieldname + ") > 0 " +
                                "and tilst_objectid= " + sqlInt(s_id) + " and js_objectid = " + sqlInt(s_params[1]) + " and nvl(styring,'N') = '" + escapeSqlText(s_params[2]) + "'";
                    }
                    else if (s_table == "LEAPARAGRAPH")
                    {
                        s_sql = "select " + s_fieldname + " from " + s_table + " where dbms_lob.getlength(" + s_fieldname + ") > 0 and leaparagraph_id = " + sqlInt(s_id);
                    }
                    else if (s_table == "LEASEPARA")
                    {
                        // LEASEPARA needs a second key in s_params[1]. Without it the call fails
                        // with LOBERROR17.
                        if (s_params.Length > 1)
                            s_sql = "select " + s_fieldname + " from " + s_table + " where dbms_lob.getlength(" + s_fieldname + ") > 0 and leaparagraph_id = " + sqlInt(s_id) + " and lealease_id = " + sqlInt(s_params[1]);
                        else throw new DatabaseException("LOBERROR17");
                    }
                    else throw new DatabaseException("LOBERROR13");

                    result = conn.ReadBlob(s_sql, ref ms);
                    // NotFound is passed back to the caller as the result, not as an error. ms may
                    // then be null or empty.
                    if (result != "OK" && result != "NotFound") throw new DatabaseException(result);
                }
                else
                {
                    string s_filename = "", s_source = "";
                    string s_getblobresult = GetFileName(conn, s_id, s_table, ref s_filename);
                    if (s_getblobresult != "OK") throw new System.Exception(s_getblobresult);


                    if (b_savetofiledest)
                    {
                        if (s_table == "IMAGE_ORG")
                            s_source = s_imagedbpath + s_id + Path.GetExtension(s_filename);
                        else if (s_table == "DOCUMENTS")
                            s_source = s_docdbpath + s_id + Path.GetExtension(s_filename);
                    }
                    else
                        s_source = s_filename;

                    b_file = cUtil.GetByteFromPath(s_source);
                    // Replaces the caller's stream with a new one over the file bytes, which also
                    // become the shared b_file.
                    ms = new MemoryStream(b_file);
                }
            }
            catch (DatabaseException dbex)
            {
                result = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                result = ex.Message;
            }

            return result;
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside one SQL string literal: O'Neil
        /// becomes O''Neil. Null becomes an empty literal.
        /// </summary>
        private static string escapeSqlText(string s_value)
        {
            if (s_value == null) return "";
            return s_value.Replace("'", "''");
        }

        /// <summary>
        /// Parses the id as a 32-bit integer and prints it back, so only digits with an optional
        /// sign reach the SQL text. For example, " 007" becomes "7". Non-numeric or overflowing
        /// input throws here, and the caller's catch turns that into the returned message.
        /// </summary>
        private static string sqlInt(string s_value)
        {
            return Int32.Parse(s_value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Field names are concatenated into SQL, so any character outside letters, digits, '_',
        /// '$' and '#' throws ArgumentException. Callers catch it and return its message instead of
        /// running the query.
        /// </summary>
        private static void checkSqlFieldName(string s_value)
        {
            foreach (char c in s_value)
            {
                if (!char.IsLetterOrDigit(c) && c != '_' && c != '$' && c != '#')
                    throw new ArgumentException("Invalid field name: " + s_value);
            }
        }

        ///<summary>
        /// Henter thumbnail i angitt rad av objektet laster thumbnailen inn i et Image objekt som returneres
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="b_savetodb">true, hent data fra fil eller database</param>
        ///<param name="b_savetofiledest">lese fra filstien som er angitt, ikke objektets bane</param>
        ///<param name="s_id">angir id til raden som skal benyttes</param>
        ///<returns>Image som ble hentet med metodens parametrene</returns>
        public static Image GetTHBImage(DatabaseHandler conn, Boolean b_savetodb, Boolean b_savetofiledest, string s_id)
        {
            // This local shadows the static img, so the thumbnail getters never touch the image
            // shared by the save methods.
            Image img = null;
            String result = "OK";

            try
            {
                MemoryStream ms = null;
                string[] s_params = new string[] { s_id };
                // Any non-OK result, including NotFound, is routed to ExceptionHandling, and null
                // is returned.
                result = GetBlobAsMS(conn, b_savetodb, b_savetofiledest, ref ms, s_params, "IMAGE_THB", "data");
                if (result != "OK") throw new DatabaseException(result);

                if (ms != null)
                {
                    // Bitmap over a stream generally needs that stream to stay open while the
                    // image is used. Here the image is copied, so ms can be closed.
                    using (Bitmap tmp = new Bitmap(ms))
                    {
                        img = new Bitmap(tmp);
                    }
                    ms.Close();
                }
            }
            catch (DatabaseException dbex)
            {
                img = null; cUserMessage.ExceptionHandling(dbex);
            }
            catch (Exception ex)
            {
                img = null; cUserMessage.ExceptionHandling(ex);
            }

            return img;
        }

        ///<summary>
        /// Henter thumbnail i angitt rad av objektet laster thumbnailen inn i et Image objekt som returneres
        /// dette holder thumbnail til 100X75 med padding for aspectratio
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="b_savetodb">true, hent data fra fil eller database</param>
        ///<param name="b_savetofiledest">lese fra filstien som er angitt, ikke objektets bane</param>
        ///<param name="s_id">angir id til raden som skal benyttes</param>
        ///<returns>Image som ble hentet med metodens parametrene</returns>
        public static Image GetTHBImagePadded(DatabaseHandler conn, Boolean b_savetodb, Boolean b_savetofiledest, string s_id)
        {
            Image img = null;
            String result = "OK";

            try
            {
                string[] s_params = new string[] { s_id };
                MemoryStream ms = null;
                result = GetBlobAsMS(conn, b_savetodb, b_savetofiledest, ref ms, s_params, "IMAGE_THB", "data");
                if (result != "OK") throw new DatabaseException(result);

                if (ms != null)
                {
                    img = Image.FromStream(ms);

                    //Vi har et 4:3 forhold, hvilket gir (100X75), derfor kan vi trenge Ã¥ fylle inn i dette bildet for Ã¥ beholde aspectratio
                    Bitmap bmp = new Bitmap(100, 75, img.PixelFormat);
                    Graphics gp = Graphics.FromImage(bmp);
                    gp.Clear(System.Drawing.Color.White);
                    gp.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                    gp.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    gp.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                    // regn ut hÃ¸yden/bredden
                    int iteqHb, iteqHh;
                    double iteqH, iteqH1;
                    // Scales a wider image to width 100 and any other to height 75, keeping the ratio.
                    // A 400x300 image gives 100 by 100/(400/100) = 75. A 300x400 image gives a height
                    // of 75 and a width of 56.
                    if (img.Width > img.Height)
                    {
                        // Dividing by the double iteqH keeps the fraction. Convert.ToInt32 then
                        // rounds half to even, so 37.5 becomes 38.
                        iteqH = 100; iteqH1 = img.Height / (img.Width / iteqH);
                        iteqHb = 100; iteqHh = Convert.ToInt32(iteqH1);
                    }
                    else
                    {
                        iteqH1 = 75; iteqH = img.Width / (img.Height / iteqH1);
                        iteqHh = 75; iteqHb = Convert.ToInt32(iteqH);
                    }

                    Rectangle rectDest;
                    rectDest = new Rectangle(0, 0, iteqHb, iteqHh);

                    gp.DrawImage(img, rectDest);

                    // Drawing is finished at this point, so the source image can be disposed and
                    // the padded bitmap returned in its place.
                    img.Dispose();
                    ms.Close();
                    img = bmp;
                }
            }
            catch (DatabaseException dbex)
            {
                img = null; cUserMessage.ExceptionHandling(dbex);
            }
            catch (Exception ex)
            {
                img = null; cUserMessage.ExceptionHandling(ex);
            }

            return img;
        }

        ///<summary>
        /// Henter bildet av angitt rad av objektet laster det inn i et Image objekt
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="b_savetodb">true, hent data fra fil eller database</param>
        ///<param name="b_savetofiledest">lese fra filstien som er angitt, ikke objektets bane</param>
        ///<param name="s_id">angir id til raden som skal benyttes</param>
        ///<returns>Image som ble hentet med metodens parametrene</returns>
        public static Image GetOriginalImage(DatabaseHandler conn, Boolean b_savetodb, Boolean b_savetofiledest, string s_id)
        {
            Image img = null;
            String result = "OK";

            try
            {
                if (s_id != null && s_id.Length > 0)
                {
                    MemoryStream ms = null;
                    string[] s_params = new string[] { s_id };
                    result = GetBlobAsMS(conn, b_savetodb, b_savetofiledest, ref ms, s_params, "IMAGE_ORG", "data");
                    // Unlike the thumbnail getters, NotFound is accepted quietly here, and the
                    // method returns null without a message.
                    if (result != "OK" && result != "NotFound") throw new DatabaseException(result);

                    // An empty stream is skipped, so no decode is tried on zero bytes.
                    if ((ms != null) && (ms.Length > 0))
                    {
                        img = new Bitmap(ms);
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                img = null; cUserMessage.ExceptionHandling(dbex);
            }
            catch (Exception ex)
            {
                img = null; cUserMessage.ExceptionHandling(ex);
            }

            return img;
        }

        ///<summary>
        /// Henter bildet av angitt rad av objektet laster det inn i et Image objekt og gjÃ¸r det til bitmap
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="b_savetodb">true, hent data fra fil eller database</param>
        ///<param name="b_savetofiledest">lese fra filstien som er angitt, ikke objektets bane</param>
        ///<param name="s_id">angir id til raden som skal benyttes</param>
        ///<returns>Bitmap hentet med metodens parametrene</returns>
        public static Bitmap GetOriginalImageAsBitmap(DatabaseHandler conn, Boolean b_savetodb, Boolean b_savetofiledest, string s_id)
        {
            Bitmap bmp = null;
            String result = "OK";

            try
            {
                // A null or empty id returns null without querying or showing a message.
                if (s_id != null && s_id.Length > 0)
                {
                    MemoryStream ms = null;
                    string[] s_params = new string[] { s_id };
                    result = GetBlobAsMS(conn, b_savetodb, b_savetofiledest, ref ms, s_params, "IMAGE_ORG", "data");
                    if (result != "OK") throw new DatabaseException(result);

                    if (ms != null)
                    {
                        bmp = new Bitmap(ms);
                        ms.Close();
                    }
                }
            }
            catch (DatabaseException dbex)
            {
                bmp = null; cUserMessage.ExceptionHandling(dbex);
            }
            catch (Exception ex)
            {
                bmp = null; cUserMessage.ExceptionHandling(ex);
            }

            return bmp;
        }

        ///<summary>
        /// Henter dokumentet i angitt rad av objektet laster det inn i et byte[] som returneres
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="b_savetodb">true, hent data fra fil eller database</param>
        ///<param name="b_savetofiledest">lese fra filstien som er angitt, ikke objektets bane</param>
        ///<param name="s_id">angir id til raden som skal benyttes</param>
        ///<param name="s_table">type database objekt det skal hentes data fra</param>
        ///<returns>byte[] hentet med metodens parametrene</returns>
        public static byte[] GetBlobToByte(DatabaseHandler conn, Boolean b_savetodb, Boolean b_savetofiledest, string s_id, string s_table, out string s_message)
        {
            // Single-key form. It wraps the id in a one-element array.
            string[] s_params = new string[] {s_id};
            return GetBlobToByte(conn, b_savetodb, b_savetofiledest, s_params, s_table, out s_message);
        }

        ///<summary>
        /// Henter dokumentet i angitt rad av objektet laster det inn i et byte[] som returneres
        ///</summary>
        ///<param name="conn">DatabaseHandler objekt brukt i denne</param>
        ///<param name="b_savetodb">true, hent data fra fil eller database</param>
        ///<param name="b_savetofiledest">lese fra filstien som er angitt, ikke objektets bane</param>
        ///<param name="s_params">angir nøkkelverdier til raden som skal benyttes</param>
        ///<param name="s_table">type database objekt det skal hentes data fra</param>
        ///<returns>byte[] hentet med metodens parametrene</returns>
        public static byte[] GetBlobToByte(DatabaseHandler conn, Boolean b_savetodb, Boolean b_savetofiledest, string[] s_params, string s_table, out string s_message)
        {
            byte[] b_blob = null;
            s_message = "OK";
            string result = "OK";
            
            try
            {
                MemoryStream ms = null;
                // Always reads the field "data". Tables whose content is in another column, such
                // as bruker_xml's xml, rely on GetBlobAsMS building its own query.
                result = GetBlobAsMS(conn, b_savetodb, b_savetofiledest, ref ms, s_params, s_table, "data");
                if (result != "OK") throw new DatabaseException(result);

                if (ms != null)
                {
                    b_blob = ms.ToArray();
                    ms.Close();
                }
            }
            catch (DatabaseException dbex)
            {
                // Failures return null with the reason in s_message. Callers must check s_message,
                // because a null array alone does not say why.
                b_blob = null; s_message = dbex.DatabaseMessage;
            }
            catch (Exception ex)
            {
                b_blob = null; s_message = ex.Message;
            }

            return b_blob;
        }
    }
}
