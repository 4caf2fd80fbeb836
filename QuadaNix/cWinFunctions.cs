/*
 * Lets the user save stored documents and images from the database to disk, and pick values,
 * files, folders and dates through modal dialogs. Each save method turns the object id into a
 * plain integer, queries the tables for a file name and an id, and offers a save dialog prefilled
 * with that name. It then hands the id and the chosen path to cDBDoc or cImages. Database and
 * other errors inside the save methods are caught and shown to the user rather than rethrown.
 * ShowLOV chooses a dialog by a type key, and GetDate wraps a calendar form.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using FDVUserMessage;
using SeldaNex;

namespace QuadaNix
{
    public class cWinFunctions
    {
        /// <summary>
        /// Parses the value as a whole number and writes it back in invariant form, so only digits
        /// and an optional sign reach the SQL text. Surrounding whitespace is allowed, so " -7 "
        /// becomes "-7". An input like "1.5", an empty string or a value beyond the long range
        /// throws, and the callers' general catch shows that message.
        /// </summary>
        private static string SqlNumber(string value)
        {
            return long.Parse(value, NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Lagrer dokument som ligger på filarkivet til disk
        /// </summary>
        public static void SaveDocument(DatabaseHandler conn, string s_obj)
        {
            // Holds the status string returned by each GetDataSet call, where "OK" means success.
            string s_ret = "OK";
            try
            {
                s_obj = SqlNumber(s_obj);
                DataSet dsNames = new DataSet();
                // Looks up the highest revision of the object among rows with status 'O' in the
                // revision table.
                s_ret = conn.GetDataSet(dsNames,
                   "t250dok_revisjon", "select doc_id, dok_filnavn from t250dok_revisjon where dok_objectid = " + s_obj +
                   " and rev in (select max(rev) from t250dok_revisjon where dok_objectid = " + s_obj + " and status in ('O'))");
                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }
                // Falls back to the document table when the revision query returned no row.
                if (dsNames.Tables.Count == 0 || dsNames.Tables[0].Rows.Count == 0)
                {
                    // Clearing the tables matters because the fallback query adds its own table.
                    // Without it, Tables[0] would still be the empty revision table and the check
                    // below would find no rows.
                    dsNames.Tables.Clear();
                    s_ret = conn.GetDataSet(dsNames,
                       "t110dok_dokument", "select doc_id, dok_filnavn from t110dok_dokument where objectid = " + s_obj);
                    if (s_ret != "OK")
                    {
                        throw new DatabaseException(s_ret);
                    }
                }
                // If neither query found a row, nothing is saved and no dialog opens. When several
                // rows match, only the first is used.
                if (dsNames.Tables.Count > 0 && dsNames.Tables[0].Rows.Count > 0)
                {
                    string filepath = dsNames.Tables[0].Rows[0]["dok_filnavn"].ToString();
                    int doc_id = cFunctions.ObjectIdToInt(dsNames.Tables[0].Rows[0]["doc_id"].ToString());
                    try
                    {
                        // Only the bare file name is suggested in the dialog. If the stored value
                        // cannot be parsed as a path, the catch leaves the full stored text as the
                        // suggestion.
                        filepath = Path.GetFileName(filepath);
                    }
                    catch
                    { }
                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.FileName = filepath;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        filepath = dialog.FileName;
                        // The "DOCUMENTS" key, the document id and the path chosen by the user go
                        // to cDBDoc, which does the write. The path is passed by ref, so the
                        // callee may change it.
                        cDBDoc.SaveFileToDisk(conn, doc_id, ref filepath, "DOCUMENTS");
                    }
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Lagrer bilde som ligger i filarkivet (t110dok_dokument) til disk
        /// </summary>
        public static void SaveImage(DatabaseHandler conn, string s_obj)
        {
            string s_ret = "OK";
            try
            {
                // Throws on a non-integer object id before any SQL text is built.
                s_obj = SqlNumber(s_obj);
                DataSet dsNames = new DataSet();
                s_ret = conn.GetDataSet(dsNames,
                   "t110dok_dokument", "select image_id from t110dok_dokument where objectid = " + s_obj);
                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }
                // Proceeds only when exactly one document row matches. With zero or several rows
                // the method returns silently.
                if (dsNames.Tables["t110dok_dokument"].Rows.Count == 1)
                {
                    string image_id = dsNames.Tables["t110dok_dokument"].Rows[0]["image_id"].ToString();
                    // Reuses the same DataSet, so the image_org result lands in a second table
                    // beside t110dok_dokument. The filter column name comes from
                    // cStartData.ImageFieldName. An empty image_id fails in SqlNumber and is shown
                    // as a message.
                    s_ret = conn.GetDataSet(dsNames,
                        "image_org", "select filename from image_org where " + cStartData.ImageFieldName + " = " + SqlNumber(image_id));
                    if (s_ret != "OK")
                    {
                        throw new DatabaseException(s_ret);
                    }
                    // Finne filnavnet
                    string filepath = "";
                    // If the image has no single image_org row, the dialog opens with no suggested
                    // name.
                    if (dsNames.Tables["image_org"].Rows.Count == 1)
                    {
                        filepath = dsNames.Tables["image_org"].Rows[0]["filename"].ToString();
                    }
                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.FileName = filepath;
                    // The default extension is added when the user types a name without one, and
                    // the filter limits the listing to common image formats.
                    dialog.DefaultExt = "jpg";
                    dialog.Filter = "Alle filer (*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|Windows-punktgrafikk (*.bmp)|*.bmp" +
                      "|Graphics Interchange Format (*.gif)|*.gif|JPEG-format (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphics (*.png)|*.png|Tag Image File (*.tif;*.tiff)|*.tif;*.tiff";
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // The image is fetched by id first, and then the same id and the chosen
                        // path are passed on for saving. Both happen only after the user confirms
                        // the dialog.
                        cImages.GetImageFromDB(conn, image_id);
                        filepath = dialog.FileName;
                        cImages.SaveImageToFile(conn, image_id, ref filepath);
                    }
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Lagrer bilde som ligger i lob (doc_variant) til disk
        /// </summary>
        public static void SaveImageVar(DatabaseHandler conn, string s_obj)
        {
            string s_ret = "OK";
            try
            {
                // Same flow as SaveImage, but the image id is read from doc_variant, and the
                // dialog sets no filter or default extension.
                s_obj = SqlNumber(s_obj);
                DataSet dsNames = new DataSet();
                s_ret = conn.GetDataSet(dsNames,
                   "doc_variant", "select image_id from doc_variant where objectid = " + s_obj);
                if (s_ret != "OK")
                {
                    throw new DatabaseException(s_ret);
                }
                // Requires exactly one doc_variant row for the object, otherwise nothing happens.
                if (dsNames.Tables["doc_variant"].Rows.Count == 1)
                {
                    string image_id = dsNames.Tables["doc_variant"].Rows[0]["image_id"].ToString();
                    s_ret = conn.GetDataSet(dsNames,
                        "image_org", "select filename from image_org where " + cStartData.ImageFieldName + " = " + SqlNumber(image_id));
                    if (s_ret != "OK")
                    {
                        throw new DatabaseException(s_ret);
                    }
                    // Finne filnavnet
                    string filepath = "";
                    if (dsNames.Tables["image_org"].Rows.Count == 1)
                    {
                        filepath = dsNames.Tables["image_org"].Rows[0]["filename"].ToString();
                    }
                    SaveFileDialog dialog = new SaveFileDialog();
                    dialog.FileName = filepath;
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        cImages.GetImageFromDB(conn, image_id);
                        filepath = dialog.FileName;
                        cImages.SaveImageToFile(conn, image_id, ref filepath);
                    }
                }
            }
            catch (DatabaseException ex)
            {
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }

        /// <summary>
        /// Viser en tabell med tabell for valg av tabellinnhold
        /// </summary>
        public static ArrayList ShowLOV(DatabaseHandler conn, string sSQL)
        {
            // The overloads fill missing arguments with null and finally with no top element and
            // single selection. A null type key reaches the generic cLOV branch.
            return ShowLOV(conn, sSQL, null);
        }

        /// <summary>
        /// Viser en tabell med tabell for valg av tabellinnhold
        /// </summary>
        public static ArrayList ShowLOV(DatabaseHandler conn, string sSQL, string sLOVType)
        {
            return ShowLOV(conn, sSQL, sLOVType, null);
        }

        public static ArrayList ShowLOV(DatabaseHandler conn, string sSQL, string sLOVType, string s_table)
        {
            return ShowLOV(conn, sSQL, sLOVType, s_table, null, false);
        }

        public static ArrayList ShowLOV(DatabaseHandler conn, string sSQL, string sLOVType, string s_table, string s_topelement, bool b_multiselect)
        {
            // Each fixed type key selects a dedicated dialog. Any other key, null included, falls
            // through to the generic SQL-driven list. Every branch returns the chosen nodes on OK
            // and null on cancel.
            if (sLOVType == "JOBTOBJ")
            {
                // JOBTOBJ and JSOBJ open the same object picker and differ only in the code string
                // passed to it. The using block disposes the form on both return paths.
                using (cJTObjectLOV frmLOV = new cJTObjectLOV(conn, "130"))
                {
                    frmLOV.ShowDialog();
                    if (frmLOV.DialogResult == DialogResult.OK)
                    {
                        return frmLOV.SelectedNodes;
                    }
                    return null;
                }
            }
            else if (sLOVType == "TEKOK")
            {
                TekOkLOV frmLOV = new TekOkLOV(conn);
                if (frmLOV.ShowDialog() == DialogResult.OK)
                {
                    return frmLOV.ChosenNodes;
                }
                return null;
            }
            else if (sLOVType == "JSOBJ")
            {
                using (cJTObjectLOV frmLOV = new cJTObjectLOV(conn, "138"))
                {
                    frmLOV.ShowDialog();
                    if (frmLOV.DialogResult == DialogResult.OK)
                    {
                        return frmLOV.SelectedNodes;
                    }
                    return null;
                }
            }
            else if (sLOVType == "RESDELLOV") {
                cJTObjectLOV frmLOV = new cJTObjectLOV(conn, "133", "RESDELLOV", "ALL");
                // The window title is looked up from application text using the type key itself.
                frmLOV.Text = cJTApplicationText.GetUserMessage(sLOVType);
                frmLOV.ShowDialog(); 
                if (frmLOV.DialogResult == DialogResult.OK) {
                    // The selection is copied out before Dispose, so it stays usable after the
                    // form is released.
                    ArrayList al = frmLOV.SelectedNodes;
                    frmLOV.Dispose();
                    frmLOV = null;
                    return al;
                }
                frmLOV.Dispose();
                frmLOV = null;
                return null;
            }
            else if (sLOVType == "TOOLLOV")
            {
                cJTObjectLOV frmLOV = new cJTObjectLOV(conn, "134", "TOOLLOV", "ALL");
                frmLOV.Text = cJTApplicationText.GetUserMessage(sLOVType);
                frmLOV.ShowDialog(); 
                if (frmLOV.DialogResult == DialogResult.OK) {
                    ArrayList al = frmLOV.SelectedNodes;
                    frmLOV.Dispose();
                    frmLOV = null;
                    // Each selected tool's code is checked against the special-tool table, with
                    // quotes doubled for the SQL literal. When the lookup gives anything other
                    // than "NOTVALID", the user is asked to confirm that name. One "No" answer
                    // discards the whole selection and returns null.
                    foreach (cNodeType nd in al) {
                        string installCode = "";
                        conn.GetText("select navn from t51spesial_verktoy where status = 'K' and sverk_k='" + nd.NodeCode.ToString().Replace("'", "''") + "'", ref installCode);
                        if (installCode != "NOTVALID") {
                            if (cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ADDDISCARDED", installCode), cStartData.JTAppMainName) == "No") {
                                return null;
                            }
                        }
                    }
                    return al;
                }
                frmLOV.Dispose();
                frmLOV = null;
                return null;
            }
            else if (sLOVType == "BROWSE") {
                // The file and folder branches wrap the chosen path in a single cNodeType as its
                // NodeCode, so callers read it like any list selection.
                OpenFileDialog dialog1 = new OpenFileDialog();
                dialog1.Multiselect = false;
                if (dialog1.ShowDialog() == DialogResult.OK) {
                    string file = dialog1.FileNames[0];
                    cNodeType single = new cNodeType();
                    single.NodeCode = file;
                    return new ArrayList() { single };
                }
                return null;
            }
            else if (sLOVType == "BROWSEDIR") {
                FolderBrowserDialog dialog1 = new FolderBrowserDialog();
                if (dialog1.ShowDialog() == DialogResult.OK) {
                    string file = dialog1.SelectedPath;
                    cNodeType single = new cNodeType();
                    single.NodeCode = file;
                    return new ArrayList() { single };
                }
                return null;
            }
            else if (sLOVType == "OPENDI_IMP") {
                OpenFileDialog dialog1 = new OpenFileDialog();
                // Limits the import picker to .xls files.
                dialog1.Filter = "Alle filer (*.xls)|*.xls|Microsoft Excel (*.xls)|*.xls";
                dialog1.Multiselect = false;
                if (dialog1.ShowDialog() == DialogResult.OK) {
                    string file = dialog1.FileNames[0];
                    cNodeType single = new cNodeType();
                    single.NodeCode = file;
                    return new ArrayList() { single };
                }
                return null;
            }
            else if (sLOVType == "OPENDI_IMG") {
                OpenFileDialog dialog1 = new OpenFileDialog();
                dialog1.Filter = "Alle filer (*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|Windows-punktgrafikk (*.bmp)|*.bmp" +
                    "|Graphics Interchange Format (*.gif)|*.gif|JPEG-format (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphics (*.png)|*.png|Tag Image File (*.tif;*.tiff)|*.tif;*.tiff";
                dialog1.Multiselect = false;
                if (dialog1.ShowDialog() == DialogResult.OK) {
                    string file = dialog1.FileNames[0];
                    cNodeType single = new cNodeType();
                    single.NodeCode = file;
                    return new ArrayList() { single };
                }
                return null;
            }
            else
            {
                // The generic list is driven by the caller's SQL, table name, top element and
                // multiselect flag. The last two constructor arguments are left null.
                cLOV frmLOV = new cLOV(conn, sSQL, sLOVType, s_table, s_topelement, b_multiselect, null, null);
                if (frmLOV.ShowDialog() == DialogResult.OK)
                {
                    ArrayList test = frmLOV.ChosenNodes;
                    // cLOV (SeldaNex) chooses WELDEBEX's nodes; the callers here read this version's.
                    for (int i = 0; test != null && i < test.Count; i++)
                        if (test[i] is WELDEBEX.cNodeType)
                            test[i] = (FDVSQL.cNodeType)(WELDEBEX.cNodeType)test[i];
                    frmLOV.Close();
                    frmLOV.Dispose();
                    return test;
                }
                frmLOV.Close();
                frmLOV.Dispose();
                return null;
            }
        }

        /// <summary>
        /// Velg dato fra kalender
        /// </summary>
        public static DateTime GetDate()
        {
            // This initial value is overwritten on both paths, so the current time is never
            // returned.
            DateTime returnDate = DateTime.Now;
            cPickDate pdate = new cPickDate();
            // On OK the picked date is returned. On cancel the result is today's date at midnight,
            // not the current time.
            if (pdate.ShowDialog() == DialogResult.OK)
            {
                returnDate = pdate.Datechosen;
                pdate.Close();
                pdate.Dispose();
                return returnDate;
            }
            pdate.Close();
            pdate.Dispose();
            returnDate = DateTime.Today;
            return returnDate;
        }
    }
}
