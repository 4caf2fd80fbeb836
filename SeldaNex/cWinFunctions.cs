/*
 * Static Windows Forms helpers that run a modal dialog and hand back what the user picked or
 * saved. The three Save methods look up a file or image row for a numeric object id through
 * cDBConn.GetDataSet, offer a SaveFileDialog with the stored file name, and write the database
 * content to the chosen path via cDBDoc or cImages. ShowLOV turns a type key into a specific
 * picker (object trees, tool list, file or folder browser, generic SQL list) and returns the
 * selection as an ArrayList, or null on cancel. Errors are caught and shown to the user, not
 * rethrown.
 */
using System; 
using System.Collections.Generic; 
using System.Windows.Forms;
using System.Data; 
using JTDBConn;
using JTWin32;
using SeldaNex;
using JTLib;
using WELDEBEX;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
   public class cWinFunctions
   { 
      // Lagre fil fra database til lokal disk
      // Static funksjoner
      public static void SaveDocument(cDBConn conn, string s_obj)
      {
         // Status string from each GetDataSet call; anything other than "OK" is turned into a
         // cDBException so the single catch below shows the database message.
         string s_status = "OK";
         try {
            // Get active revision
            DataSet ds = new DataSet();
            // Normalised once here because the id is spliced twice into the revision query and
            // again into the fallback query.
            s_obj = ObjectIdLiteral(s_obj);
            // Picks the row whose rev equals the highest rev among status 'O' revisions of the
            // object, giving the active revision's document id and file name.
            s_status = conn.GetDataSet(ref ds, "t250dok_revisjon", "select doc_id, dok_filnavn from t250dok_revisjon where dok_objectid = " + s_obj + " and rev in (select max(rev) from t250dok_revisjon where dok_objectid = " + s_obj + " and status in ('O'))");
            if (s_status != "OK") { throw new cDBException(s_status); }
            // No active revision (no table or no row) means the document's own row in
            // t110dok_dokument is used instead.
            if ((ds.Tables.Count == 0) || (ds.Tables[0].Rows.Count == 0))
            {
               // Clearing first ensures the empty revision table no longer sits at Tables[0], so
               // the check below only sees the fallback result.
               ds.Tables.Clear();
               s_status = conn.GetDataSet(ref ds, "t110dok_dokument", "select doc_id, dok_filnavn from t110dok_dokument where objectid = " + s_obj);
               if (s_status != "OK") { throw new cDBException(s_status); }
            }
            // If neither query found a row, nothing is shown and the method returns silently; only
            // the first row is used when several match.
            if ((ds.Tables.Count > 0) && (ds.Tables[0].Rows.Count > 0))
            {
               string dokfilnavn = ds.Tables[0].Rows[0]["dok_filnavn"].ToString();
               string sDocId = ds.Tables[0].Rows[0]["doc_id"].ToString();
               int iDocId = cFunctions.ObjectIdToInt(sDocId);
               // Strips any stored directory, e.g. "C:\docs\a.pdf" becomes "a.pdf"; if the stored
               // name has characters Path rejects, the exception is swallowed and the raw name is
               // suggested as is.
               try {dokfilnavn = System.IO.Path.GetFileName(dokfilnavn);
               }
               catch {};
               SaveFileDialog sfdDocDialog = new SaveFileDialog();
               sfdDocDialog.FileName = dokfilnavn;

               if (sfdDocDialog.ShowDialog() == DialogResult.OK)
               {
                  dokfilnavn = sfdDocDialog.FileName;
                  // The user's chosen full path replaces the suggested name before the write;
                  // nothing is written on cancel.
                  cDBDoc.SaveFileToDisk(conn, iDocId, ref dokfilnavn, "DOCUMENTS");
               }
            }
         }
         catch (cDBException exc)
         {
            cUserMessage.ShowMessage(exc.JTMessage);
         }
         catch (Exception e)
         {
            cUserMessage.ShowMessage(e.Message);
         }
      }

      public static void SaveImage(cDBConn conn, string s_obj)
      {
         string s_status = "OK";
         try
         {
            DataSet ds = new DataSet();
            s_status = conn.GetDataSet(ref ds, "t110dok_dokument", "select image_id from t110dok_dokument where objectid = " + ObjectIdLiteral(s_obj));
            if (s_status != "OK") { throw new cDBException(s_status); }
            // Exactly one document row is required; zero or several rows skip the dialog without
            // any message.
            if (ds.Tables["t110dok_dokument"].Rows.Count == 1)
            {
               string s_imageid = ds.Tables["t110dok_dokument"].Rows[0]["image_id"].ToString();
               // The image key column is named by cStartData.ImageFieldName, and the id is spliced
               // in as read from the document row; the result goes into the same DataSet under a
               // second table name.
               s_status = conn.GetDataSet(ref ds, "image_org", "select filename from image_org where " + cStartData.ImageFieldName + " = " + s_imageid);
               if (s_status != "OK") { throw new cDBException(s_status); }
               String s_filnavn = "";
               // Without exactly one image_org row the dialog opens with an empty suggested name
               // but saving still goes ahead by image id.
               if (ds.Tables["image_org"].Rows.Count == 1)
               {
                  s_filnavn = ds.Tables["image_org"].Rows[0]["filename"].ToString();
               }

               SaveFileDialog sfdImageDialog = new SaveFileDialog();
               sfdImageDialog.FileName = s_filnavn;
               // Used when the user types a name without an extension, e.g. "photo" is saved as
               // "photo.jpg".
               sfdImageDialog.DefaultExt = "jpg";
               // Filter pairs are display text then pattern, separated by "|"; the first entry
               // combines all image patterns so it is the default view.
               sfdImageDialog.Filter = "Alle filer (*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|Windows-punktgrafikk (*.bmp)|*.bmp|Graphics Interchange Format (*.gif)|*.gif|JPEG-format (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphics (*.png)|*.png|Tag Image File (*.tif;*.tiff)|*.tif;*.tiff";
               if (sfdImageDialog.ShowDialog() == DialogResult.OK)
               {
                  System.Drawing.Image img = cImages.GetImageFromDB(conn, s_imageid);
                  s_filnavn = sfdImageDialog.FileName;
                  cImages.SaveImageToFile(conn, s_imageid, ref s_filnavn);
               }
 
            }
         }
         catch (cDBException exc)
         {
            cUserMessage.ShowMessage(exc.JTMessage);
         }
         catch(Exception e)
         { 
            cUserMessage.ShowMessage(e.Message); 
         }
      }

      // Lagre fil fra database til lokal disk
      // Static funksjoner
      public static void SaveImageVar(cDBConn conn, string s_obj)
      {
         string s_status = "OK";
         try
         {
            DataSet ds = new DataSet();
            s_status = conn.GetDataSet(ref ds, "doc_variant", "select image_id from doc_variant where objectid = " + ObjectIdLiteral(s_obj));
            if (s_status != "OK") { throw new cDBException(s_status); }
            // Same flow as SaveImage, but the image id comes from the variant row of doc_variant
            // and the dialog has no filter or default extension.
            if (ds.Tables["doc_variant"].Rows.Count == 1)
            {
               string s_imageid = ds.Tables["doc_variant"].Rows[0]["image_id"].ToString();
               s_status = conn.GetDataSet(ref ds, "image_org", "select filename from image_org where " + cStartData.ImageFieldName + " = " + s_imageid);
               if (s_status != "OK") { throw new cDBException(s_status); }
               String s_filnavn = "";
               if (ds.Tables["image_org"].Rows.Count == 1)
               {
                  s_filnavn = ds.Tables["image_org"].Rows[0]["filename"].ToString();
               }

               SaveFileDialog sfdImageDialog = new SaveFileDialog();
               sfdImageDialog.FileName = s_filnavn;
               if (sfdImageDialog.ShowDialog() == DialogResult.OK)
               {
                  System.Drawing.Image img = cImages.GetImageFromDB(conn, s_imageid);
                  s_filnavn = sfdImageDialog.FileName;
                  cImages.SaveImageToFile(conn, s_imageid, ref s_filnavn);
               }
 
            }
         }
         catch (cDBException exc)
         {
            cUserMessage.ShowMessage(exc.JTMessage);
         }
         catch(Exception e)
         { 
            cUserMessage.ShowMessage(e.Message); 
         }
      }

      // List of values
      public static System.Collections.ArrayList ShowLOV(cDBConn conn,string sSQL)
      {
         // Each shorter overload fills the missing arguments with null or false, ending in the
         // full overload; a null type falls through to the generic cLOV list.
         return ShowLOV(conn,sSQL,null);
      }

      // List of values 
      public static System.Collections.ArrayList ShowLOV(cDBConn conn,string sSQL,string sLOVType)
      {
         return ShowLOV(conn,sSQL,sLOVType,null);
      }

      // List of values 
      public static System.Collections.ArrayList ShowLOV(cDBConn conn,string sSQL,string sLOVType, String s_table)
      {
         return ShowLOV(conn, sSQL, sLOVType, s_table, null, false);
      }

      // List of values 
      public static System.Collections.ArrayList ShowLOV(cDBConn conn, string sSQL, string sLOVType, String s_table, String s_topelement, Boolean b_multiselect)
      {
         if (sLOVType == "JOBTOBJ")
         {
            // The using block disposes the picker on both return paths; JOBTOBJ and JSOBJ differ
            // only in the code passed to cJTObjectLOV.
            using (cJTObjectLOV LOV = new cJTObjectLOV(conn, "130"))
            {
               LOV.ShowDialog();

               if (LOV.DialogResult == DialogResult.OK)
               {
                  System.Collections.ArrayList al = LOV.SelectedNodes;

                  return al;
               }
               else
               {
                  return null;
               }
            }
         }
         else if (sLOVType == "TEKOK")
         {
            // This branch reads ChosenNodes rather than SelectedNodes and does not dispose the
            // dialog.
            TekOkLOV LOV = new TekOkLOV(conn);

            if (LOV.ShowDialog() == DialogResult.OK)
            {
               System.Collections.ArrayList al = LOV.ChosenNodes;

               return al;
            }
            else
            {
               return null;
            }
         }
         else if (sLOVType == "JSOBJ")
         {
            using (cJTObjectLOV LOV = new cJTObjectLOV(conn, "138"))
            {
               LOV.ShowDialog();

               if (LOV.DialogResult == DialogResult.OK)
               {
                  System.Collections.ArrayList al = LOV.SelectedNodes;

                  return al;
               }
               else
               {
                  return null;
               }
            }
         }
         else if (sLOVType == "RESDELLOV")
         {
            cJTObjectLOV LOV = new cJTObjectLOV(conn, "133", "RESDELLOV", "ALL");
            // The window title is the application text looked up under the type key itself.
            LOV.Text = JTLib.cJTApplicationText.GetUserMessage(sLOVType); 
            LOV.ShowDialog();

            if (LOV.DialogResult == DialogResult.OK)
            {
               System.Collections.ArrayList al = LOV.SelectedNodes;
               LOV.Dispose();
               LOV = null;
               return al;
            }
            else
            {
               LOV.Dispose();
               LOV = null;
               return null;
            }
         }
         else if (sLOVType == "TOOLLOV")
         {
            // Unlike the other object pickers, a confirmed tool selection is checked tool by tool
            // before it is returned.
            cJTObjectLOV LOV = new cJTObjectLOV(conn, "134", "TOOLLOV", "ALL");
            LOV.Text = JTLib.cJTApplicationText.GetUserMessage(sLOVType); 
            LOV.ShowDialog();

            if (LOV.DialogResult == DialogResult.OK)
            {
               System.Collections.ArrayList al = LOV.SelectedNodes;
               LOV.Dispose();
               LOV = null;
               // The list reference stays valid after the dialog is disposed above, so the loop
               // can still walk the chosen nodes.
               foreach (cNodeType node in al) {
                  String verknr = node.NodeCode.ToString();
                  String navn = "";
                  // Looks up a tool with status 'K' by its code, doubling single quotes in the
                  // code so it fits the quoted SQL literal.
                  String ss = conn.GetText("select navn from t51spesial_verktoy where status = 'K' and sverk_k='" + verknr.Replace("'", "''") + "'", ref navn);
                  if (navn != "NOTVALID")
                  {
                      // A single "No" to any tool discards the whole selection; answering yes to
                      // all returns the full list.
                      String svar = JTUserMessage.cUserMessage.AskMessageYesNo(cJTApplicationText.GetUserMessage("ADDDISCARDED", navn), cStartData.JTAppMainName);
                      if (svar == "No") 
                      {
                          return null;
                      }
                  }
               }
               return al;
            }
            else
            {
               LOV.Dispose();
               LOV = null;
               return null;
            }
         }
         else if (sLOVType == "BROWSE")
         {
            // File and folder branches wrap the chosen path in a one-element list with the path in
            // NodeCode, so callers read every LOV result the same way.
            System.Windows.Forms.OpenFileDialog OpenDialog = new System.Windows.Forms.OpenFileDialog();
            OpenDialog.Multiselect = false;
            if (OpenDialog.ShowDialog() == DialogResult.OK)
            {
               // With Multiselect off, FileNames holds just the one chosen file.
               String s_fName = OpenDialog.FileNames[0];
               cNodeType node = new cNodeType();
               node.NodeCode = s_fName;
               System.Collections.ArrayList al = new System.Collections.ArrayList();
               al.Add(node);
               return al;
            }
            else
            {
               return null;
            }
         }
         else if (sLOVType == "BROWSEDIR")
         {
            System.Windows.Forms.FolderBrowserDialog OpenDialog = new FolderBrowserDialog();
            if (OpenDialog.ShowDialog() == DialogResult.OK)
            {
               String s_fName = OpenDialog.SelectedPath;
               cNodeType node = new cNodeType();
               node.NodeCode = s_fName;
               System.Collections.ArrayList al = new System.Collections.ArrayList();
               al.Add(node);
               return al;
            }
            else
            {
               return null;
            }
         }
         else if (sLOVType == "OPENDI_IMP")
         {
             System.Windows.Forms.OpenFileDialog OpenDialog = new System.Windows.Forms.OpenFileDialog();
             // Both filter entries match only *.xls, so only .xls files are listed by default.
             OpenDialog.Filter = "Alle filer (*.xls)|*.xls|Microsoft Excel (*.xls)|*.xls";
             OpenDialog.Multiselect = false;
             if (OpenDialog.ShowDialog() == DialogResult.OK)
             {
                 String s_fName = OpenDialog.FileNames[0];
                 cNodeType node = new cNodeType();
                 node.NodeCode = s_fName;
                 System.Collections.ArrayList al = new System.Collections.ArrayList();
                 al.Add(node);
                 return al;
             }
             else
             {
                 return null;
             }
         }
         else if (sLOVType == "OPENDI_IMG")
         {
             System.Windows.Forms.OpenFileDialog OpenDialog = new System.Windows.Forms.OpenFileDialog();
             OpenDialog.Filter = "Alle filer (*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff|Windows-punktgrafikk (*.bmp)|*.bmp|Graphics Interchange Format (*.gif)|*.gif|JPEG-format (*.jpg;*.jpeg)|*.jpg;*.jpeg|Portable Network Graphics (*.png)|*.png|Tag Image File (*.tif;*.tiff)|*.tif;*.tiff";
             OpenDialog.Multiselect = false;
             if (OpenDialog.ShowDialog() == DialogResult.OK)
             {
                 String s_fName = OpenDialog.FileNames[0];
                 cNodeType node = new cNodeType();
                 node.NodeCode = s_fName;
                 System.Collections.ArrayList al = new System.Collections.ArrayList();
                 al.Add(node);
                 return al;
             }
             else
             {
                 return null;
             }
         }
         else
         {
             // Fallback for every other type key, including null: a list built from sSQL; the
             // comment below explains why the result stays an ArrayList even for one pick.
             cLOV LOV = new cLOV(conn, sSQL, sLOVType, s_table, s_topelement, b_multiselect);
             if (LOV.ShowDialog() == DialogResult.OK)
             {
                 // Must send ArrayList instead of a single object because of some complexities!
                 System.Collections.ArrayList al = LOV.ChosenNodes;
                 LOV.Close();
                 LOV.Dispose();
                 return al;
             }
             else
             {
                 LOV.Close();
                 LOV.Dispose();
                 return null;
             }
         }
      }

      private static string ObjectIdLiteral(string s_obj)
      {
         // Accepts an optional sign and surrounding whitespace only; e.g. " 0042 " becomes "42",
         // while "12a" throws FormatException and a value past long range throws
         // OverflowException, both caught and shown by the calling Save method.
         long l_obj = long.Parse(s_obj.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture);
         return l_obj.ToString(System.Globalization.CultureInfo.InvariantCulture);
      }

      /// <summary>
      /// Shows the date picker modally; a cancelled dialog returns DateTime.Today, the same value
      /// as picking today.
      /// </summary>
      public static DateTime GetDate()
      { 
         // Called from function
         // Show dialog to select date
         DateTime dChosenDate;
         cPickDate PickDate = new cPickDate();
         if (PickDate.ShowDialog() == DialogResult.OK)
         {
            dChosenDate = PickDate.Datechosen;
            // The form is closed and disposed on both paths, so the chosen date is copied out
            // first.
            PickDate.Close();
            PickDate.Dispose();
            return dChosenDate;
         }
         else
         {
            PickDate.Close();
            PickDate.Dispose();
            return DateTime.Today;
         }
      }
   }
}
