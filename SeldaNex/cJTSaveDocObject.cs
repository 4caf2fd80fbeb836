/*
 * Registers files, in-memory images and typed-in document links as document objects in the
 * database and relates them to an owner object. The public entry points fill the shared path,
 * reference and revision fields. SaveOneObject then draws a reference and a new object id, inserts
 * the t110dok_dokument row (plus a t250dok_revisjon row for documents) and collects each id in
 * chosen_docobjects. SaveFile can reuse an existing registration for a single file or group
 * several images under a series object. Afterwards it can open a property window that pages
 * through the collected ids. Failures come back as a message string in place of "OK" rather than
 * as exceptions.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using JTLib;
using JTDBConn;
using WELDEBEX;
using JTUserMessage;
using QuadaNix;

namespace SeldaNex
{
	public class cJTSaveDocObject
	{
		/// <summary>
		/// Reference of the last document created or found; SaveEquip_rel and SaveJob_rel receive
		/// it after SaveOneObject or an existing-document lookup has set it.
		/// </summary>
		private string s_ref;
		private string s_rev;
		/// <summary>
		/// When true, SaveOneObject adds d_date as dok_dato to both inserts; SaveFile sets the pair
		/// from an image's stored date or to the current time for a series.
		/// </summary>
		private bool b_date;
		private string s_date;
		/// <summary>
		/// Path of the file being saved; it is written as dok_filnavn and, for eDOCS links, also as
		/// ekstern_ref.
		/// </summary>
		private string s_path;
		private string s_prosj_ref;
		/// <summary>
		/// True when the current single file matched an existing registration, so no new object is
		/// created for it.
		/// </summary>
		private bool b_dochasrows;
		private int no_of_files;
		/// <summary>
		/// Paths picked in the dialog or a one-element array; the entry "cancel" marks an aborted
		/// dialog.
		/// </summary>
		private string[] s_paths;
		private bool imageserie;
		private DateTime d_date;
		/// <summary>
		/// Boxed int ids of every object saved or reused by this instance, in order; the list keeps
		/// growing across calls.
		/// </summary>
		private ArrayList chosen_docobjects;
		private cDBConn activeconn;
		/// <summary>
		/// Property form kept only for paging through several ids in docwd_jtnavigate.
		/// </summary>
		private cDocForm docfrm;

		/// <summary>
		/// Setting it sets b_filedate, after which every later SaveOneObject uses this date as
		/// dok_dato in place of any other.
		/// </summary>
		public DateTime FileDate
		{
			get
			{
				return (d_filedate);
			}
			set
			{
				b_filedate = true;
				d_filedate = value;
			}
		}
		public string MobileId
		{
			get
			{
				return (s_mobile_id);
			}
			set
			{
				s_mobile_id = value;
			}
		}
		/// <summary>
		/// Builds a new list on each read, one cNodeType per collected id with only NodeCode
		/// filled; ids [101, 102] give nodes "101" and "102", and an empty list gives null.
		/// </summary>
		public ArrayList SavedDocObjects
		{
			get
			{
				if (chosen_docobjects != null && chosen_docobjects.Count > 0)
				{
					ArrayList al_result = new ArrayList();
					for (int i = 0; i < chosen_docobjects.Count; i++)
					{
						cNodeType o_one = new cNodeType();
						o_one.NodeCode = ((int)chosen_docobjects[i]).ToString();
						al_result.Add(o_one);
					}
					return (al_result);
				}
				else
					return (null);
			}
		}

		/// <summary>
		/// Defaults to a caller outside a document form, with the wait screen shown.
		/// </summary>
		public cJTSaveDocObject(cDBConn conn)
			: this(conn, false)
		{
		}
		public cJTSaveDocObject(cDBConn conn, bool b_fromdoc)
			: this(conn, b_fromdoc, true)
		{
		}

		/// <summary>
		/// Accumulates ";" plus each file name; after a.jpg and b.jpg it holds ";a.jpg;b.jpg",
		/// which becomes the title of a series object.
		/// </summary>
		private string s_seriename = "";
    /// <summary>
    /// Id of the stored image or text content from SaveImageToDB or InsertDBText, written as
    /// image_id or doc_id.
    /// </summary>
    private int i_docobjid = 0;
    /// <summary>
    /// Latest object id from NextObjectId or an existing-document lookup; after a series it holds
    /// the series id.
    /// </summary>
    private int inewObjid = 0;
    /// <summary>
    /// Set by SaveOneObject; the property window opens only if at least one new object was created.
    /// </summary>
    private bool b_newdocsaved = false;
    /// <summary>
    /// Position in chosen_docobjects of the object the property form currently shows.
    /// </summary>
    private int i_shownindex = 0;
    private bool b_showpropwd = false;
    private bool b_showwait = true;
		private string s_mobile_id = "";

    private DateTime d_filedate = DateTime.Now;
    private bool b_filedate = false;

    /// <summary>
    /// The property window after saving is enabled only when the caller is not a document form and
    /// the ShowPropNewDoc parameter is "J".
    /// </summary>
    public cJTSaveDocObject(cDBConn conn, bool b_fromdoc, bool b_usewait)
    {
      activeconn = conn;
      b_showwait = b_usewait;
      chosen_docobjects = new ArrayList();
      if (b_fromdoc)
        b_showpropwd = false;
      else
      {
        if (cStartData.GetJTParameter("ShowPropNewDoc") == "J")
          b_showpropwd = true;
      }
    }

    /// <summary>
    /// Inserts one document object using the shared s_path, s_prosj_ref, b_date and d_date fields.
    /// It sets s_ref and s_rev for the relation inserts that follow. It returns "OK" or the error
    /// text.
    /// </summary>
    private string SaveOneObject(string pic_type, string s_regsom, int i_objid, string s_docname, string s_externalDoc)
		{
			string res = "OK";
			try
			{
				// New objects always start at revision "0".
				s_rev = "0";
				s_ref = "";
				string s_deling = pic_type;
				if (s_regsom == "BILDESERIE")
					s_deling = "BILDESERIE";
				// Documents, mails and templates (any letter case) get their reference from
				// HentNyRef; images and series use genererNyRef.
				if (s_regsom.ToUpper() == "DOKUMENT" || s_regsom.ToUpper() == "MAIL" || s_regsom.ToUpper() == "DOKMAL")
				{
					res = cDocument.HentNyRef(activeconn, ref s_ref, true);
					if (res != "OK")
						throw new cDBException(res);
				}
				else
				{
					res = cDocument.genererNyRef(activeconn, ref s_ref);
					if (res != "OK")
						throw new cDBException(res);
				}
			
				if (s_ref.Length > 0)
				{
					string s_objname = "";
					// A series object has no file of its own, so its title is the collected name
					// list and its image_id is forced to 0.
					if (s_regsom != "BILDESERIE")
					{
						s_objname = System.IO.Path.GetFileName(s_path);
						s_seriename += ";" + s_objname;
					}
					else
					{
						s_objname = s_seriename;
						i_docobjid = 0;
					}

					// Without the filename settings set to "J", images and documents get an empty
					// title; a title passed in by the caller still wins below.
					if (cStartData.UseFilenameAsImagename != "J" && (s_regsom.ToUpper() == "BILDE" || s_regsom.ToUpper() == "BILDESERIE"))
						s_objname = "";
					if (cStartData.UseFilenameAsDocname != "J" && s_regsom.ToUpper() == "DOKUMENT")
						s_objname = "";
					if (s_docname != null && s_docname.Length > 0)
						s_objname = s_docname;

					inewObjid = 0;
					// Only after the id is drawn can it be collected and inserted.
					res = activeconn.NextObjectId(ref inewObjid);
					if (res != "OK")
						throw new cDBException(res);
					// Series objects are left out here, because SaveFile adds the series id itself
					// after removing its member images from the list.
					if (s_regsom != "BILDESERIE")
						chosen_docobjects.Add(inewObjid);
					string s_meta1 = "";
					// meta1 holds the owner's equipment name when an owner id was given.
					if (i_objid != 0)
					{
						// Sjekk om det er lagt inn tilknytning.
						s_meta1 = cCommonSQL.EquipmentName(activeconn, i_objid.ToString());
					}

					// A date given through FileDate takes precedence over the image or series
					// date.
					if (b_filedate)
					{
						b_date = true;
						d_date = d_filedate;
					}

					string s_insObject = null;
					// The placeholders are positional, so the parameters below must be added in
					// exactly the column order of whichever statement is chosen.
					if (b_date)
					{
						s_insObject = "insert into t110dok_dokument " +
						"(objectid, dok_ref, rev, dok_filnavn, mobile_id," +
						"metatype, dok_tittel, prosj_ref, reg_id," +
						"reg_dato, deling, meta1, dok_dato, image_id," + 
						"doc_id, reg_som, timestamp, edocs, ekstern_ref) values " +
						"(?, ?, ?, ?, ?," +
						"?, ?, ?, ?," +
						"?, ?, ?, ?, ?," +
						"?, ?, ?, ?, ?)";
					}
					else
					{
						s_insObject = "insert into t110dok_dokument " +
						"(objectid, dok_ref, rev, dok_filnavn, mobile_id," +
						"metatype, dok_tittel, prosj_ref, reg_id," +
						"reg_dato, deling, meta1, image_id, doc_id, reg_som, timestamp, edocs, ekstern_ref) values " +
						"(?, ?, ?, ?, ?," +
						"?, ?, ?, ?," +
						"?, ?, ?, ?, ?, ?, ?, ?, ?)";
					}
					
					string s_insImage = null;
					// The revision row is written only for the exact value "Dokument", unlike the
					// case-insensitive checks above.
					if (s_regsom == "Dokument")
					{
						if (b_date)
						{
							s_insImage = "insert into t250dok_revisjon " +
								"(dok_objectid, rev, dok_filnavn, dok_dato," +
								"reg_dato, reg_av, doc_id, status) values " +
								"(?, ?, ?, ?, ?, ?, ?, ?)";
						}
						else
						{
							s_insImage = "insert into t250dok_revisjon " +
								"(dok_objectid, rev, dok_filnavn," +
								"reg_dato, reg_av, doc_id, status) values " +
								"(?, ?, ?, ?, ?, ?, ?)";
						}
					}

					// image_id is filled for single images and doc_id for documents, mails and
					// templates; the other column stays 0.
					int i_image = 0;
					int i_doc = 0;
					if (s_regsom == "BILDE")
						i_image = i_docobjid;

					if (s_regsom == "Dokument" || s_regsom == "MAIL" || s_regsom == "DOKMAL")
						i_doc = i_docobjid;

					activeconn.NewInsertCommand(s_insObject);
					activeconn.NewParameterValue("Insert", "objectid", "int", 0, inewObjid);
					activeconn.NewParameterValue("Insert", "dok_ref", "varchar2", 35, s_ref);
					activeconn.NewParameterValue("Insert", "rev", "varchar2", 3, s_rev);
					activeconn.NewParameterValue("Insert", "dok_filnavn", "varchar2", 2000, s_path);
					activeconn.NewParameterValue("Insert", "mobile_id", "varchar2", 60, s_mobile_id);
					activeconn.NewParameterValue("Insert", "metatype", "varchar2", 10, s_deling);
					activeconn.NewParameterValue("Insert", "dok_tittel", "varchar2", 500, s_objname);
					activeconn.NewParameterValue("Insert", "prosj_ref", "varchar2", 18, s_prosj_ref);
					activeconn.NewParameterValue("Insert", "reg_id", "varchar2", 10, cStartData.JTUser);
					activeconn.NewParameterValue("Insert", "reg_dato", "date", 70, System.DateTime.Now);
					activeconn.NewParameterValue("Insert", "deling", "varchar2", 1, "S");
					activeconn.NewParameterValue("Insert", "meta1", "varchar2", 255, s_meta1);
					// dok_dato sits between meta1 and image_id, matching the dated statement;
					// without b_date the undated statement has no such placeholder.
					if (b_date)
						activeconn.NewParameterValue("Insert", "dok_dato", "date", 70, d_date);
					activeconn.NewParameterValue("Insert", "image_id", "int", 0, i_image);
          activeconn.NewParameterValue("Insert", "doc_id", "int", 0, i_doc);
					activeconn.NewParameterValue("Insert", "reg_som", "varchar2", 30, s_regsom);
					activeconn.NewParameterValue("Insert", "timestamp", "varchar2", 30, cFunctions.JTTicks().ToString());
					// eDOCS links store the path again as the external reference and mark edocs
					// "J"; all others get "N" and an empty reference.
					if (s_externalDoc == "eDOCS")
					{
						activeconn.NewParameterValue("Insert", "edocs", "varchar2", 1, "J");
						activeconn.NewParameterValue("Insert", "ekstern_ref", "varchar2", 60, s_path);
					}
					else
					{
						activeconn.NewParameterValue("Insert", "edocs", "varchar2", 1, "N");
						activeconn.NewParameterValue("Insert", "ekstern_ref", "varchar2", 60, "");
					}

					int rows = 0;
					res = activeconn.ExecuteInsertSQL(ref rows);
					if (res != "OK")
						throw new cDBException(res);

					if (s_regsom == "Dokument")
					{
						// The first revision row uses the numeric revision 0 and status "K".
						activeconn.NewInsertCommand(s_insImage);
						activeconn.NewParameterValue("Insert", "dok_objectid", "int", 0, inewObjid);
						activeconn.NewParameterValue("Insert", "rev", "int", 0, 0);
						activeconn.NewParameterValue("Insert", "dok_filnavn", "varchar2", 2000, s_path);
						if (b_date)
							activeconn.NewParameterValue("Insert", "dok_dato", "date", 70, d_date);
						activeconn.NewParameterValue("Insert", "reg_dato", "date", 70, System.DateTime.Now);
						activeconn.NewParameterValue("Insert", "reg_av", "varchar2", 10, cStartData.JTUser);
            activeconn.NewParameterValue("Insert", "doc_id", "int", 0, i_doc);
						activeconn.NewParameterValue("Insert", "status", "varchar2", 1, "K");

						rows = 0;
						res = activeconn.ExecuteInsertSQL(ref rows);
						if (res != "OK")
							throw new cDBException(res);
					}
					b_newdocsaved = true;
				}
				else
					throw new cDBException("NOREFFOUND");
			}
			catch (cDBException err)
			{
				res = err.JTMessage;
			}
			catch (System.Exception err)
			{
				res = err.Message;
			}
			return (res);
		}
		/// <summary>
		/// Routes a command name: names starting with "JTSave" or ending in one of the document or
		/// image suffixes save files of type s_dt. Names ending in "DocLink" ask for a link.
		/// Anything else returns "OK" without doing anything. A name such as "JTSaveDocLink" takes
		/// the first route.
		/// </summary>
		public string SaveNewDocObject(string pic_type, int i_objid, ref int i_newobjid, string s_dt, string s_event)
		{
			if (s_event.StartsWith("JTSave") || s_event.EndsWith("DocTemplate") || s_event.EndsWith("Doc") || s_event.EndsWith("DocDB") ||
						s_event.EndsWith("Image") || s_event.EndsWith("ImageDB"))
			{
				string s_type = s_dt;
				// Only the exact name "DocTemplate" switches the type to template.
				if (s_event == "DocTemplate")
					s_type = "DOKMAL";
				return (this.SaveFile(pic_type, i_objid, ref i_newobjid, s_type, null, null));
			}
			if (s_event.EndsWith("DocLink"))
			{
				return (this.FetchDocumentLink());
			}
			return ("OK");
		}
	
		/// <summary>
		/// Saves one named file with no owner and no picture type, skipping the file dialog.
		/// </summary>
		public string SaveNewDocFromFile(ref int i_newobjid, string s_doctype, string s_filename)
		{
			return (this.SaveFile(null, 0, ref i_newobjid, s_doctype, s_filename, null));
		}
		
		/// <summary>
		/// Saves an image already held in memory; the file name is used only as the path and title
		/// source.
		/// </summary>
		public string SaveNewDocFromBytes(string pic_type, int i_objid, ref int i_newobjid, string s_doctype, byte[] img_bytes, string s_filename)
		{
			return (this.SaveFile(pic_type, i_objid, ref i_newobjid, s_doctype, s_filename, img_bytes));
		}
		
		/// <summary>
		/// Saves one or more files, each in its own object. It optionally groups images into a
		/// series and relates the result to the owner i_objid. i_newobjid receives the last object
		/// id, or the series id, only when everything succeeds.
		/// </summary>
		private string SaveFile(string pic_type, int i_objid, ref int i_newobjid, string s_doctype, string s_filename, byte[] img_bytes)
		{
			string res = "OK";
			cJTWaitScreen activeformwait = null;
			try
			{
				i_docobjid = 0;
				// The list keeps the objects of earlier calls (AddedDocuments reads them all), so a
				// series links only the members added from here on.
				int i_firstmember = chosen_docobjects.Count;
				s_seriename = "";
				s_prosj_ref = "";
				b_dochasrows = false;
				no_of_files = 0;
				// With neither a file name nor bytes, the user picks files in a dialog; otherwise
				// exactly one path is processed.
				if (s_filename == null && img_bytes == null)
				{
					s_paths = this.OpenFile(s_doctype);
					no_of_files = s_paths.Length;
				}
				else
				{
					if (img_bytes == null)
					{
						string[] v = { s_filename };
						s_paths = v;
						no_of_files = 1;
					}
					else
					{
					string[] v = { s_filename };
					s_paths = v;
					no_of_files = 1;
					}
				}
				
        imageserie = false;
				// sjekke om det er serievalg for bilder
				if (no_of_files > 1 && s_doctype == "IMAGE")
				{
					// Only multi-file image selections are asked; any answer but Yes saves each
					// image as a separate object.
					if (cUserMessage.AskMessageYesNo(
						cJTApplicationText.GetUserMessage("ASKSAVEIMAGESERIE"),
						cStartData.JTFormTitle) == "Yes")
						imageserie = true;
				}

        string s_wait = String.Empty;
        if (s_doctype == "IMAGE")
          s_wait = cJTApplicationText.GetUserMessage("SAVINGIMAGES1");
        else
          s_wait = cJTApplicationText.GetUserMessage("SAVINGDOCS");
        if (b_showwait)
        {
          activeformwait = new cJTWaitScreen(s_wait);
          activeformwait.Show(); activeformwait.RefreshText();
        }


        int saved = 0;
        for(int i=0; i < s_paths.Length; i++)
				{
					b_dochasrows = false;
					s_path = s_paths[i];
					// A cancelled dialog ends the whole call with the CANCEL message.
					if (s_path == "cancel")
						throw (new cDBException("CANCEL"));
					Cursor.Current = Cursors.WaitCursor;
          // The duplicate check runs only for a single path read from disk; several files or
          // in-memory bytes always create new objects.
          if (no_of_files == 1 && img_bytes == null)
					{
						DataRow dr_one = null;
						string s_objid = "objectid";
						// Documents and templates keep their id in dok_objectid, images in
						// objectid.
						if (s_doctype == "DOCUMENT" || s_doctype == "DOKMAL")
							s_objid = "dok_objectid";
						b_dochasrows = cDocument.CheckExistingDocObject(activeconn, s_path, ref dr_one, s_doctype);
						if (b_dochasrows)
						{
							if (dr_one != null)
							{
								res = cDocument.GetDocumentRef(activeconn, cFunctions.ObjectIdToString(dr_one[s_objid]), ref s_ref);
								if (res != "OK")
									throw new cDBException(res);
								s_rev = dr_one["rev"].ToString();
								inewObjid = cFunctions.ObjectIdToInt(dr_one[s_objid]);
							}
							else
								b_dochasrows = false;
						}
					}
                    // A transaction is begun on the connection before each file's inserts.
                    activeconn.BeginTransaction();
                    if (!b_dochasrows)
                    {
                        // The content is stored first, because its id becomes image_id or doc_id
                        // of the object row.
                        if (s_doctype == "IMAGE")
                        {
                            if (img_bytes != null)
                                res = cImages.SaveImageToDB(activeconn, ref i_docobjid, s_path, img_bytes);
                            else
                                res = cImages.SaveImageToDB(activeconn, ref i_docobjid, s_path);
                        }
                        else
                        {
                            // With UseDocumentPath set to "J", documents are registered by path
                            // only and no text content is stored.
                            if (cStartData.GetJTParameter("UseDocumentPath") != "J")
                                res = cDBDoc.InsertDBText(activeconn, ref i_docobjid, s_path);
                        }
                        if (res != "OK")
                            throw new cDBException(res);
                        // An object is registered only if content was stored or documents are kept
                        // by path; otherwise a plain exception is thrown and its default message
                        // becomes the result.
                        if (i_docobjid > 0 || (s_doctype != "IMAGE" && cStartData.GetJTParameter("UseDocumentPath") == "J"))
                        {
                            // The registration type is "BILDE" for images, "DOKMAL" for templates,
                            // "MAIL" for a mail picture type, and "Dokument" in all other cases.
                            string s_reg = "Dokument";
                            if (pic_type == "MAIL")
                                s_reg = "MAIL";
                            if (s_doctype == "IMAGE")
                            {
                                s_reg = "BILDE";
                                b_date = false;
                                d_date = System.DateTime.Now;
                                s_date = "";
                                // Images take their document date from the stored original's date;
                                // if that text does not parse, the object is saved without a date.
                                res = activeconn.GetText("select dato from image_org where " + cStartData.ImageFieldName + " = " + i_docobjid.ToString(), ref s_date);
                                if (res != "OK")
                                    throw new cDBException(res);
                                if (s_date != null)
                                {
                                    try
                                    {
                                        d_date = System.Convert.ToDateTime(s_date);
                                        b_date = true;
                                    }
                                    catch
                                    {
                                        b_date = false;
                                    }
                                }
                            }
                            else if (s_doctype == "DOKMAL")
                                s_reg = "DOKMAL";
                            res = this.SaveOneObject(pic_type, s_reg, i_objid, null, "");
                            if (res != "OK")
                                throw new cDBException(res);
                            // Series members are not related to the owner one by one; the series
                            // object gets the relation instead.
                            if (!imageserie)
                            {
                                if (i_objid != 0)
                                {
                                    res = SaveEquip_rel(i_objid, s_ref, s_rev);
                                    if (res != "OK")
                                        throw new cDBException(res);
                                }
                            }
                        }
                        else
                            throw new System.Exception();
                    }
                    else
                    {
                        // A reused document is collected like a new one, so it still shows in the
                        // property window and in SavedDocObjects.
                        chosen_docobjects.Add(inewObjid);
                        if (!imageserie)
                        {
                            if (i_objid != 0)
                            {
                                res = SaveEquip_rel(i_objid, s_ref, s_rev);
                                if (res != "OK")
                                    throw new cDBException(res);
                            }
                        }
                    }

                    // The progress text counts files processed so far, for example "3" after the
                    // third path.
                    saved = i + 1;
                    string s = "Saving";
                    if (s_doctype == "IMAGE")
                        s = cJTApplicationText.GetUserMessage("SAVINGIMAGES", saved.ToString());
                    else
                        s = cJTApplicationText.GetUserMessage("SAVINGDOCUMENTS", saved.ToString());
                    if (b_showwait)
                        activeformwait.RefreshText(s);
				} // file loop over
				// The wait screen is closed before the series is built and before any property
				// window is shown.
				if (b_showwait && activeformwait != null)
				{
					activeformwait.Hide();
					activeformwait.Close();
					activeformwait.Dispose();
					activeformwait = null;
				}
				// The series object is created after every member exists. Its insert uses the
				// current time as the date and links each member under DOCFOLDER, and then this
				// call's members in the list are replaced by the series id alone.
				if (imageserie)
				{
					// Opprette Serieobjekt
					d_date = System.DateTime.Now;
					b_date = true;
					res = this.SaveOneObject(pic_type, "BILDESERIE", i_objid, null, "");
					if (res != "OK")
						throw new cDBException(res);
					// Example: with [7] left from an earlier call and members 8 and 9 added now,
					// i_firstmember is 1. Series 30 is linked to 8 and 9, and the list ends as [7,
					// 30].
					for (int i = i_firstmember; i < chosen_docobjects.Count; i++)
					{
						res = cObject.InsertNewObjectRelation(activeconn, inewObjid.ToString(), chosen_docobjects[i].ToString(), "DOCFOLDER");
						if (res != "OK")
							throw new cDBException(res);
					}
					chosen_docobjects.RemoveRange(i_firstmember, chosen_docobjects.Count - i_firstmember);
					chosen_docobjects.Add(inewObjid);
					if (i_objid != 0)
					{
						res = SaveEquip_rel(i_objid, s_ref, s_rev);
						if (res != "OK")
							throw new cDBException(res);
					}
				}
				// The id returned is that of the last file saved, or of the series.
				i_newobjid = inewObjid;
			}
			catch (cDBException err)
			{
				res = err.JTMessage;
			}
			catch (System.Exception err)
			{
				res = err.Message;
			}
			finally
			{
				// The wait cursor set inside the loop is reset even when an error ends the loop.
				Cursor.Current = Cursors.Default;
			}
			// This second close covers an error thrown while the wait screen was still open.
			if (b_showwait && activeformwait != null)
			{
				activeformwait.Hide();
				activeformwait.Close();
				activeformwait.Dispose();
				activeformwait = null;
			}
				
			// This is reached after the error handling too, so the window can appear even when res
			// holds an error, as long as an object was created.
			if (b_showpropwd && b_newdocsaved 
				&& chosen_docobjects != null && chosen_docobjects.Count > 0)
			{
				cNodeType o_one = new cNodeType();
				if (s_doctype == "DOCUMENT")
					o_one.ObjectCategory = "D";
				else if (s_doctype == "IMAGE")
					o_one.ObjectCategory = "I";
				else if (s_doctype == "DOKMAL")
					o_one.ObjectCategory = "DOKMAL";
				// The window opens on the first collected id; with more than one, it offers
				// navigation handled by docwd_jtnavigate.
				o_one.NodeCode = chosen_docobjects[0].ToString();
				if (chosen_docobjects.Count > 1)
					o_one.NodeProperty1 = "ShowNavigate";
				o_one.CalledFromObject = "SaveDocObject";
				i_shownindex = 0;
				cObjectWindow docwd = new cObjectWindow(activeconn, o_one, "Get");
				if (chosen_docobjects.Count > 1)
				{
					docwd.jtnavigate+= new EventHandler(docwd_jtnavigate);
					docfrm = (cDocForm)docwd.ObjectForm;
				}
				if (docwd != null && !docwd.IsDisposed)
				{
					if (docwd.ShowDialog() == DialogResult.OK)
					{
					}
				}
				docwd.Dispose();
				docwd = null;
			}
			return (res);
		}
		
    /// <summary>
    /// Asks for a path or link and, if given, registers it as a document without an owner. It
    /// returns "Cancel" when the first prompt is cancelled.
    /// </summary>
    private string FetchDocumentLink()
    {
      string res = "OK";
      try
      {
        string s_path = "";
        string s_docname = "";
				string s_edoc = "";

        cJTInputBox dlg = new cJTInputBox(cJTApplicationText.GetUserMessage("INPLINK"));
				dlg.AddBrowseButton();
        dlg.InputValue = "";
        dlg.ShowDialog();
        if (dlg.DialogResult == DialogResult.OK)
        {
          // An empty entry ends the call with the NOVALUEINFIELD message, and nothing is saved.
          if (dlg.InputValue == "")
          {
            throw new System.Exception(cJTApplicationText.GetUserMessage("NOVALUEINFIELD"));
          }
          s_path = dlg.InputValue;
					if (cStartData.eDOCS == "J")
						s_edoc = "eDOCS";
					DataRow dr_one = null;
					// A link already registered is reused after a notice; no title is asked for.
					bool b_exists = cDocument.CheckExistingDocObject(activeconn, dlg.InputValue, ref dr_one, "DOCUMENT", false);
					if (b_exists)
					{
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DOCEXISTSOLDWILLBEUSED"),cStartData.JTFormTitle);
						if (s_path.Length > 0)
						{
							int newobjid = 0;
							res = this.SaveOneDocumentLink("STD", 0, ref newobjid, "DOCUMENT", s_path, s_docname, s_edoc);
							if (res != "OK")
								throw new cDBException(res);
						}
					}
					else
					{
            // The second prompt asks for a title, prefilled with the eDOCS value, the path or
            // nothing, depending on the settings.
            dlg.RemoveBrowseButton();
            if (cStartData.eDOCS == "J")
					    dlg.InputValue = dlg.TempValue;
            else
            {
              if (cStartData.UseFilenameAsDocname == "J")
                dlg.InputValue = s_path;
              else
                dlg.InputValue = "";
            }
            dlg.TextLabel = cJTApplicationText.GetUserMessage("INPLINKNAME");
            dlg.ShowDialog();
            if (dlg.DialogResult == DialogResult.OK)
            {
              if (dlg.InputValue == "")
              {
                throw new System.Exception(cJTApplicationText.GetUserMessage("NOVALUEINFIELD"));
              }
              s_docname = dlg.InputValue;
              if (s_path.Length > 0)
              {
                int newobjid = 0;
                res = this.SaveOneDocumentLink("STD", 0, ref newobjid, "DOCUMENT", s_path, s_docname, s_edoc);
                if (res != "OK")
                  throw new cDBException(res);
              }
            }
          }
        }
				else
					res = "Cancel";
				dlg.Dispose();
				dlg = null;
			}
      catch (cDBException err)
      {
        res = err.JTMessage;
      }
      catch (System.Exception err)
      {
        res = err.Message;
      }
      return (res);
    }

		/// <summary>
		/// Same as the full overload, always creating the document when it is not registered yet.
		/// </summary>
		public string SaveOneDocumentLink(string pic_type, int i_objid, ref int i_newobjid, string s_doctype, string s_filename, string s_docname, string s_externalDoc)
		{
			return (this.SaveOneDocumentLink(pic_type, i_objid, ref i_newobjid, s_doctype, s_filename, s_docname, true, s_externalDoc));
		}

    /// <summary>
    /// Registers a document link, or reuses an existing one, and relates it to a job or equipment
    /// owner. Everything runs in one transaction, which is rolled back on errors or when the
    /// property window is cancelled.
    /// </summary>
    public string SaveOneDocumentLink(string pic_type, int i_objid, ref int i_newobjid, string s_doctype, string s_filename, string s_docname, bool b_savedoc, string s_externalDoc)
		{
      s_path = s_filename;
      string res = "OK";
      try
      {
				DataRow dr_one = null;
        // A call without a file name only relates the document registered before to the owner.
        bool b_exists = s_path != null && cDocument.CheckExistingDocObject(activeconn, s_path, ref dr_one, s_doctype, false);
        if (b_exists)
        {
					// The lookup row gives the existing reference, revision and id, so later
					// relations point at the old document.
					if (dr_one != null)
					{
						string s_objid = "objectid";
						if (s_doctype == "DOCUMENT")
							s_objid = "dok_objectid";
						res = cDocument.GetDocumentRef(activeconn, cFunctions.ObjectIdToString(dr_one[s_objid]), ref s_ref);
						if (res != "OK")
							throw new cDBException(res);
						s_rev = dr_one["rev"].ToString();
						inewObjid = cFunctions.ObjectIdToInt(dr_one[s_objid]);
						chosen_docobjects.Add(inewObjid);
					}
					else
          {
            b_exists = false;
          }
				}

        activeconn.BeginTransaction();
        // With b_savedoc false and no match, no object is created and only the relation below is
        // attempted.
        if (b_savedoc && !b_exists)
        {
          res = this.SaveOneObject("STD", "Dokument", 0, s_docname, s_externalDoc);
          if (res != "OK")
            throw new cDBException(res);
        }

				// For an int the string is never empty, so this amounts to i_objid != 0.
				if (i_objid.ToString().Length > 0 && i_objid.ToString() != "0")
				{
					string s_table = cObject.GetObjectTable(activeconn, i_objid.ToString());
					// Job history and job specification owners get a t132dok_jobb row, tables
					// containing "utstyr" a t114dok_utstyr row, and other owner tables none.
					if (s_table == "t24jobb_historikk" || s_table == "t29jobb_spesifikasjon")
					{
						res = SaveJob_rel(i_objid, s_ref, s_rev, null, null);
						if (res != "OK")
							throw new cDBException(res);
					}
					else if (s_table.IndexOf("utstyr") > -1)
					{
						res = SaveEquip_rel(i_objid, s_ref, s_rev);
						if (res != "OK")
							throw new cDBException(res);
					}
				}
				if (b_showpropwd && b_newdocsaved 
					&& chosen_docobjects != null && chosen_docobjects.Count > 0)
				{
					cNodeType o_one = new cNodeType();
					if (s_doctype == "DOCUMENT")
						o_one.ObjectCategory = "D";
					else if (s_doctype == "IMAGE")
						o_one.ObjectCategory = "I";
					o_one.NodeCode = chosen_docobjects[0].ToString();
					if (chosen_docobjects.Count > 1)
						o_one.NodeProperty1 = "ShowNavigate";
					i_shownindex = 0;
					// "GetUnSaved" opens the window inside the open transaction, so Cancel can
					// roll the new document back.
					cObjectWindow docwd = new cObjectWindow(activeconn, o_one, "GetUnSaved");
					if (chosen_docobjects.Count > 1)
					{
						docwd.jtnavigate+= new EventHandler(docwd_jtnavigate);
						docfrm = (cDocForm)docwd.ObjectForm;
					}
					if (docwd != null && !docwd.IsDisposed)
					{
						DialogResult d = docwd.ShowDialog();
						if (d == DialogResult.Cancel)
							activeconn.Rollback();
						docwd.Dispose();
					}
					docwd = null;
				}
			}
			catch (cDBException err)
			{
        // Rolling back here undoes the object row and any relation written before the failure.
        activeconn.Rollback();
				res = err.JTMessage;
			}
			catch (System.Exception err)
			{
				activeconn.Rollback();
				res = err.Message;
			}
			return (res);
		}

		/// <summary>
		/// Drops the connection and the collected ids and disposes the property form;
		/// SavedDocObjects returns null afterwards.
		/// </summary>
		public void Dispose()
		{
			activeconn = null;
			chosen_docobjects = null;
			if (docfrm != null)
			{
				if (!docfrm.IsDisposed)
					docfrm.Dispose();
				docfrm = null;
			}
		}

		/// <summary>
		/// Pages the property form through chosen_docobjects on "Next" or "Previous". Pending
		/// changes are saved first when the user chooses to save.
		/// </summary>
		private void docwd_jtnavigate(object sender, EventArgs e)
		{
			if (docfrm != null)
			{
				if (((cJTEventArgs)e).EventType == "Next")
				{
					// With three ids, Next moves 0 to 1 to 2 and is ignored at 2; Previous is
					// ignored at 0.
					if (i_shownindex < chosen_docobjects.Count - 1)
					{
						if (docfrm.SaveChanges() == "Save")
						{
							docfrm.Save();
						}
						i_shownindex++;
						// The form reloads by object id, so the list must still hold the ids shown
						// when the window opened.
						docfrm.GetData((chosen_docobjects[i_shownindex]).ToString());
					}
				}
				else if (((cJTEventArgs)e).EventType == "Previous")
				{
					if (i_shownindex > 0)
					{
						if (docfrm.SaveChanges() == "Save")
						{
							docfrm.Save();
						}
						i_shownindex--;
						docfrm.GetData((chosen_docobjects[i_shownindex]).ToString());
					}
				}
			}
		}
		/// <summary>
		/// Relates a document reference and revision to an equipment object as a dynamic link
		/// ('J'). It returns ERRORREL when no row was inserted.
		/// </summary>
		private string SaveEquip_rel(int i_objid, string s_ref, string s_rev)
		{
			try
			{
				string s_ins = "insert into t114dok_utstyr (objid, dok_ref, rev, dyn_knytning) " +
					"values(?, ?, ?, 'J')";
				activeconn.NewInsertCommand(s_ins);
				activeconn.NewParameterValue("Insert", "objid", "int", 20, i_objid);
				activeconn.NewParameterValue("Insert", "dok_ref", "varchar2", 35, s_ref);
				activeconn.NewParameterValue("Insert", "rev", "varchar2", 3, s_rev);
				int rows = 0;
				string s_resp = activeconn.ExecuteInsertSQL(ref rows);
				if (s_resp != "OK")
					throw new cDBException(s_resp);
				if (rows < 1)
					throw new cDBException("ERRORREL");
				return ("OK");
			}
			catch (cDBException err)
			{
				return (err.JTMessage);
			}
			catch (System.Exception err)
			{
				return (err.Message);
			}
		}

    /// <summary>
    /// Relates a document reference and revision to a job object as a dynamic link ('J'), with the
    /// same results as SaveEquip_rel.
    /// </summary>
    private string SaveJob_rel(int i_objid, string s_ref, string s_rev, string s_jobbspes, string s_jobbordre)
		{
			try
			{
				string s_ins = "insert into t132dok_jobb (objectid, dok_ref, rev, dyn_knytning) " +
					"values(?, ?, ?, 'J')";
				activeconn.NewInsertCommand(s_ins);
				activeconn.NewParameterValue("Insert", "objectid", "int", 20, i_objid);
				activeconn.NewParameterValue("Insert", "dok_ref", "varchar2", 35, s_ref);
				activeconn.NewParameterValue("Insert", "rev", "varchar2", 3, s_rev);
				int rows = 0;
				string s_resp = activeconn.ExecuteInsertSQL(ref rows);
				if (s_resp != "OK")
					throw new cDBException(s_resp);
				if (rows < 1)
					throw new cDBException("ERRORREL");
				return ("OK");
			}
			catch (cDBException err)
			{
				return (err.JTMessage);
			}
			catch (System.Exception err)
			{
				return (err.Message);
			}
		}

    /// <summary>
    /// Lets the user pick one or more files, with an image filter only for images. It returns the
    /// chosen paths.
    /// </summary>
    private string[] OpenFile(string s_doctype)
    {
      OpenFileDialog dlg = new OpenFileDialog();
      if (s_doctype == "IMAGE")
      {
        dlg.Filter = "Alle filer (*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff)|*.bmp;*.gif;*.jpg;*.jpeg;*.png;*.tif;*.tiff"
              + "|Windows-punktgrafikk (*.bmp)|*.bmp"
              + "|Graphics Interchange Format (*.gif)|*.gif"
              + "|JPEG-format (*.jpg;*.jpeg)|*.jpg;*.jpeg"
              + "|Portable Network Graphics (*.png)|*.png"
              + "|Tag Image File (*.tif;*.tiff)|*.tif;*.tiff";
      }
      dlg.Multiselect = true;
      if (dlg.ShowDialog() == DialogResult.OK)
      {
        string[] s_res = dlg.FileNames;
        return (s_res);
      }
      // The "cancel" entry is the marker that SaveFile turns into the CANCEL result.
      string[] s_resn = { "cancel" };
      return (s_resn);
    }
	}
}
