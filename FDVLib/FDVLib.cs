/*
 * Two helpers for a document and image UI. cComboValues turns an encoded list string into code and
 * text pairs for combo boxes. cShowDocument finds a document, image or revision in the database,
 * writes it to disk when its bytes are stored there, and opens, prints or mails it. Lookups
 * normalise the incoming id with ToObjectId, query the document tables through a DatabaseHandler,
 * and add a privilege-function condition when the DOKUMENT_AVANSERT module is on. Database status
 * strings other than "OK" are rethrown as DatabaseException, and most public entry points catch
 * them and show the message through cUserMessage. Stored files go under cStartData.JTTempPath with
 * fixed names, so a later display reuses the same temp file name.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using CommonLibraries.ApplicationResources;
using CommonLibraries.DatabaseManager;
using LanviVan;
using Outlook = Microsoft.Office.Interop.Outlook;

#pragma warning disable 0168
#pragma warning disable 0219

namespace FDVLib
{
	/// <summary>
	/// Summary description for cComboValues
	/// </summary>
	public class cComboValues
	{
		/// <summary>
		/// Code shown in the combo list; set once by the constructor and only read afterwards.
		/// </summary>
		private string sShortName = "";
		/// <summary>
		/// Text paired with sShortName. For decoded entries it is the chosen language text or,
		/// failing that, the code itself.
		/// </summary>
		private string sLongName = "";

		/// <summary>
		/// Takes the long text first and the short code second, the reverse of the order ToString
		/// prints them in.
		/// </summary>
		public cComboValues(string strLongName, string strShortName)
		{
			sShortName = strShortName;
			sLongName = strLongName;
		}

		public string ShortName
		{
			get
			{
				return sShortName;
			}
		}

		public string LongName
		{
			get
			{
				return sLongName;
			}
		}

		/// <summary>
		/// Prints code then text, so long "Alpha" with short "A" displays as "A - Alpha".
		/// </summary>
		public override string ToString()
		{
			return ShortName + " - " + LongName;
		}

		/// <summary>
		/// Returns an empty list for null or empty input. Any other input must be at least seven
		/// characters, since the first seven are skipped and Substring throws on shorter strings.
		/// The rest is a ';'-separated list of codes, optionally followed by a comma and a
		/// ';'-separated list of texts paired by position. Example: seven leading characters then
		/// "A;B,Alpha;Beta" gives (A, Alpha) and (B, Beta).
		/// </summary>
		public static ArrayList DecodeComboValues(string s_sql)
		{
			ArrayList al_comboValues = new ArrayList();

			if (s_sql != null && s_sql.Length > 0)
			{
				// Both start as the whole remainder, so without a comma each code is also read as
				// its own text.
				string s_short = s_sql.Substring(7);
				string s_long = s_sql.Substring(7);
				// Only the first comma splits; any later commas stay inside the text list.
				int p_p = s_short.IndexOf(",");
				if (p_p > -1)
				{
					s_long = s_short.Substring(p_p + 1);
					s_short = s_short.Substring(0, p_p);
				}
				// A missing trailing ';' is added so the loop sees the last code. The text list
				// gets one only in this same case. So with codes "A;B;" and texts "Alpha;Beta",
				// the last text has no ';' and code B falls back to itself as text.
				if (s_short.Length > 0 && !s_short.EndsWith(";"))
				{
					s_short += ";";
					if (s_long.Length > 0 && !s_long.EndsWith(";"))
					{
						s_long += ";";
					}
				}
				int p_sp = s_short.IndexOf(";");
				int p_lsp = s_long.IndexOf(";");
				// Walks both lists in step, cutting one item from each per pass; p_lsp becoming -1
				// means the texts have run out.
				while (p_sp > -1)
				{
					if (p_lsp > -1)
					{
						string s_temp = s_long.Substring(0, p_lsp);
						// Any failure while picking a language variant is swallowed, leaving
						// s_temp as the raw text item. Malformed brackets can make the Substring
						// calls below throw.
						try
						{
							// A text may hold variants such as "{no}[A1]{en}[B1]". The bracket
							// after {no} is the default, and the bracket after the tag built from
							// cStartData.LangSuffix in lower case wins when it is not empty. With
							// suffix "EN" the example yields "B1"; with a suffix that is absent it
							// yields "A1".
							int p_sno = s_temp.IndexOf("{no}");
							string s_temp2 = s_temp;
							if (p_sno > -1)
							{
								string s_temp3 = s_temp.Substring(p_sno);
								// Takes the text between the first '[' and the first ']' after the
								// {no} tag.
								s_temp2 = s_temp3.Substring(s_temp3.IndexOf("[") + 1, s_temp3.IndexOf("]")-s_temp3.IndexOf("[") - 1);
								int p_slang = s_temp.IndexOf("{" + cStartData.LangSuffix.ToLower() + "}");
								if (p_slang > -1)
								{
									s_temp3 = s_temp.Substring(p_slang);
									string s_temp4 = s_temp3.Substring(s_temp3.IndexOf("[") + 1, s_temp3.IndexOf("]")-s_temp3.IndexOf("[") - 1);
									if (s_temp4.Length > 0)
									{
										s_temp = s_temp4;
									}
									else
									{
										s_temp = s_temp2;
									}
								}
								else
								{
									s_temp = s_temp2;
								}
							}
						}
						catch{}
						al_comboValues.Add(new cComboValues(s_temp, s_short.Substring(0, p_sp)));
					}
					else
					{
						// No text is left for this code, so the code fills both parts. Clearing
						// s_long keeps every later code paired with itself too.
						al_comboValues.Add(new cComboValues(s_short.Substring(0, p_sp), s_short.Substring(0, p_sp)));
						s_long = "";
					}
					s_short = s_short.Substring(p_sp + 1);
					// When p_lsp is -1, s_long was just cleared, so Substring(0) leaves it empty.
					s_long = s_long.Substring(p_lsp + 1);

					p_sp = s_short.IndexOf(";");
					p_lsp = s_long.IndexOf(";");
				}
				// A last entry without trailing ";" is given one above, so the loop decodes it.
				// A trailing ";" leaves s_short empty, so no blank item is added.
				if (s_short.Length > 0)
				{
					if (s_long.Length > 0)
					{
						al_comboValues.Add(new cComboValues(s_long, s_short));
					}
					else
					{
						al_comboValues.Add(new cComboValues(s_short, s_short));
					}
				}
			}

			return al_comboValues;
		}
	}


	/// <summary>
	/// Utility class for showing documents
	/// </summary>
	public class cShowDocument
	{
		/// <summary>
		/// Sends the specified document as an attachment in an email through Outlook.
		/// </summary>
		/// <param name="objectId">The ID of the object to be sent in an email.</param>
		public static void SendDocumentAsEMail(int objectId)
		{
			try
			{
				// Finds the newest open revision or the document row and, for a database-stored
				// file, writes it to the temp folder first. A null or empty path fails File.Exists
				// below and gives the no-document message.
				string filePath = GetDocumentPath(objectId);

				// No file found
				if (!File.Exists(filePath))
				{
					FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SendAsEMailNoDocument"), cStartData.JTAppMainName);
					return;
				}

				// Opens an Outlook compose window with the file attached; Outlook failures arrive
				// at the general catch below.
				SendEMailUsingOutlook(filePath);
			}
			catch (DatabaseException ex)
			{
				// DatabaseException carries its text in DatabaseMessage, so it is caught before
				// the general Exception handler.
				FDVUserMessage.cUserMessage.ShowMessage(ex.DatabaseMessage, cStartData.JTAppMainName);
			}
			catch (Exception ex)
			{
				FDVUserMessage.cUserMessage.ShowMessage(ex.Message, cStartData.JTAppMainName);
			}
		}

		/// <summary>
		/// Sends revision of the specified document as an attachment in an email through Outlook.
		/// </summary>
		/// <param name="documentId">The ID of the document revision to be sent in an email.</param>
		public static void SendDocumentRevisionAsEMail(int documentId)
		{
			try
			{
				// Same flow as SendDocumentAsEMail, but the id is a revision doc_id and there is
				// no fallback to the document table.
				string filePath = GetDocumentRevisionPath(documentId);

				// No file found
				if (!File.Exists(filePath))
				{
					FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("SendAsEMailNoDocument"), cStartData.JTAppMainName);
					return;
				}

				SendEMailUsingOutlook(filePath);
			}
			catch (DatabaseException ex)
			{
				FDVUserMessage.cUserMessage.ShowMessage(ex.DatabaseMessage, cStartData.JTAppMainName);
			}
			catch (Exception ex)
			{
				FDVUserMessage.cUserMessage.ShowMessage(ex.Message, cStartData.JTAppMainName);
			}
		}

		/// <summary>
		/// Read one image and store it in temp directory
		/// </summary>
		private static string WriteOneImage(DatabaseHandler conn, string s_image)
		{
			// Stays empty when the format lookup fails, so the caller then passes "" to
			// Process.Start, and that error is reported there.
			string s_filename = "";
			string es = "OK";

			try
			{
				string s_format = null;
				es = conn.GetText("select format from image_org where " + cStartData.ImageFieldName + " = " + s_image, ref s_format);
				if (es != "OK")
				{
					throw new DatabaseException(es);
				}
				s_format = cFunctions.GetFileExtension (s_format);
				// Names the file after the image id inside JTTempImages, which
				// ShowImage(DatabaseHandler, int) empties and recreates before calling here. For
				// example, id 15 with extension jpg gives JTTempImage15.jpg.
				s_filename = cStartData.JTTempPath + "\\JTTempImages\\JTTempImage" + s_image + "." + s_format;
				// The path is passed by ref, so SaveImageToFile can change the path that is
				// returned.
				cImages.SaveImageToFile(conn, s_image, ref s_filename);
			}
			catch (DatabaseException exs)
			{
				// Only database errors are handled here; any other exception reaches the catch
				// blocks in ShowImage.
				FDVUserMessage.cUserMessage.ShowMessage(exs.DatabaseMessage);
			}
			return s_filename;
		}


		/// <summary>
		/// Show image for an image_id in container t110dok_dokument
		/// </summary>
		/// <param name="conn">conn</param>
		/// <param name="s_obj">The container you request</param>
		public static void ShowImage(DatabaseHandler conn, string s_obj, ref string s_regsom)
		{
			string es = "OK";
			DataTable dt_temp = new DataTable();

			try
			{
				// Rejects a non-numeric id with a DatabaseException before any SQL is built, so it
				// lands in the first catch.
				s_obj = ToObjectId(s_obj);
				es = conn.GetDataTable(dt_temp, "select image_id, reg_som from t110dok_dokument where objectid = " + s_obj);
				if (es != "OK")
				{
					throw new DatabaseException(es);
				}
				// Rows[0] throws on an empty result, which the general catch reports while
				// s_regsom keeps its old value. Otherwise the caller receives reg_som through the
				// ref parameter.
				s_regsom = dt_temp.Rows[0]["reg_som"].ToString();
				// Rows whose reg_som is BILDESERIE open nothing here; only the value is handed
				// back.
				if (s_regsom != "BILDESERIE")
				{
					int i_imageid = cFunctions.ObjectIdToInt(dt_temp.Rows[0]["image_id"]);
					ShowImage(conn, i_imageid);
				}
			}
			catch (DatabaseException exs)
			{
				FDVUserMessage.cUserMessage.ShowMessage(exs.DatabaseMessage);
			}
			catch (Exception ex)
			{
				FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
			}
		}

		public static void ShowImage(DatabaseHandler conn, int i_id)
		{
			string es = "OK";
			Process p_temp = null;
			try
			{
				// Deletes the temp image folder with its contents and recreates it on every call,
				// so images from earlier calls are removed. If a file in it is still open, the
				// delete throws and the general catch shows the error.
				if (Directory.Exists(cStartData.JTTempPath + "\\JTTempImages"))
				{
					Directory.Delete (cStartData.JTTempPath + "\\JTTempImages", true);
					Directory.CreateDirectory(cStartData.JTTempPath + "\\JTTempImages");
				}
				else
				{
					Directory.CreateDirectory(cStartData.JTTempPath + "\\JTTempImages");
				}

				string s_fn = "";
				string s_id = i_id.ToString();

				DataSet ds_temp = new DataSet();

				// Finds the document row that references this image to decide where the image
				// bytes live.
				es = conn.GetDataSet(ds_temp, "t110dok_dokument", "select reg_som, dok_filnavn from t110dok_dokument where image_id  = " + s_id);
				if (es != "OK")
				{
					throw new DatabaseException(es);
				}
				// With a row, only reg_som BILDE opens anything and other values return without
				// showing. Without any row, the image is read from image_org below.
				if (ds_temp.Tables[0].Rows.Count > 0)
				{
					string s_externalurl = ds_temp.Tables[0].Rows[0]["dok_filnavn"].ToString();

					s_fn = ds_temp.Tables[0].Rows[0]["reg_som"].ToString();
					if (s_fn != null && s_fn.Length > 0 && s_fn == "BILDE")
					{
						// ImageInDB takes precedence. Next, ImageFilePathInDB builds ImageDBPath +
						// id + the extension of dok_filnavn, so id 15 and "a.png" give ImageDBPath
						// + "15.png". Otherwise dok_filnavn is opened as stored.
						if (cStartData.ImageInDB)
						{
							ShowDocument(WriteOneImage(conn, s_id), ref p_temp);
						}
						else
						{
							string s_file = "";
							if (cStartData.ImageFilePathInDB)
							{
								s_file = cLobEvents.ImageDBPath + s_id + Path.GetExtension(s_externalurl);
							}
							else
							{
								s_file = s_externalurl;
							}

							ShowDocument(s_file, ref p_temp);
						}
					}
				}
				else
				{
					ShowDocument(WriteOneImage(conn, s_id), ref p_temp);
				}
			}
			catch (DatabaseException exs)
			{
				FDVUserMessage.cUserMessage.ShowMessage(exs.DatabaseMessage);
			}
			catch (Exception ex)
			{
				FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
			}
		}

		/// <summary>
		/// Show lobobject from t100documents_data
		/// </summary>
		public static void ShowLobObject(DatabaseHandler conn, string s_docid, string s_format)
		{
			// Convert.ToInt32 throws on a non-numeric id, and nothing in this method catches it.
			int i_docid = Convert.ToInt32(s_docid);
			// Uses the same TempDoc.<format> name as SaveAndShowDocObject with i_docno 0, so the
			// two share one temp file.
			string s_filename = cStartData.JTTempPath + "\\TempDoc." + s_format;
			cDBDoc.SaveFileToDisk(conn, i_docid, ref s_filename, "DOCUMENTS");
			ShowDocument(s_filename);
		}


		/// <summary>
		/// PrintDocObject
		/// </summary>
		public static void PrintDocObject(DatabaseHandler conn, string s_obj, int i_docno)
		{
			// With b_show and b_print both true, SaveAndShowDocObject prints. A positive i_docno
			// names the temp file TempDoc<i_docno>.<ext>, so distinct numbers give distinct files.
			SaveAndShowDocObject(conn, s_obj, true, false, false, "", "", true, i_docno);
		}


		/// <summary>
		/// Show dokument for object in table t110dok_dokument
		/// </summary>
		public static void ShowDocObject(DatabaseHandler conn, string s_obj)
		{
			// i_docno 0 selects the shared TempDoc.<ext> name.
			SaveAndShowDocObject(conn, s_obj, true, false, false, "", "", false, 0);
            
		}

		/// <summary>
		/// Save dokument(s) for object in table t110dok_dokument
		/// </summary>
		public static string SaveAndShowDocObject(DatabaseHandler conn, string s_ob, bool b_show, bool b_checkout, bool b_checkin, string s_savefilename, string s_tempplate, bool b_print, int i_docno)
		{
			string es = "OK";
			string s_temp = "";
			string s_obj = s_ob;
			// A non-empty template id replaces the object id for every lookup, while s_ob is still
			// used to name a checked-out file.
			if (s_tempplate.Length > 0)
			{
				s_obj = s_tempplate;
			}
			try
			{
				s_obj = ToObjectId(s_obj);
				DataSet ds_temp = new DataSet();
				// Neutral condition, so the queries have the same shape whether or not the
				// privilege check is added.
				string s_cond = "1=1";
				if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
				{
					// With DOKUMENT_AVANSERT, a row passes only if the database privilege function
					// returns 1 for this department and user, or if reg_som is not 'Dokument'.
					s_cond = " (" + isyDBC.GetFunctionName("jobt_dbpk", "dok_priv_les") + "(d.objectid, '" + (cStartData.MyDepartment ?? "").Replace("'", "''") + "', '" + (cStartData.JTUser ?? "").Replace("'", "''") + "') = 1 or d.reg_som <> 'Dokument')";
				}
				// Reads doc_id and dok_filnavn of the highest revision with status 'O', and the
				// remaining fields from its document row.
				es = conn.GetDataSet(ds_temp, "t250dok_revisjon", "select r.doc_id, r.dok_filnavn, d.prosj_ref, d.edocs, d.dok_type, d.ekstern_ref, d.utsjekket_til, d.utsjekket_av, d.statuskode, d.external_url from t250dok_revisjon r, t110dok_dokument d where " + s_cond + " and r.dok_objectid = d.objectid and r.dok_objectid = " + s_obj + " and r.rev in (select max(rev) from t250dok_revisjon where dok_objectid = " + s_obj + " and status in ('O'))");
				if (es != "OK")
				{
					throw new DatabaseException(es);
				}
				if (ds_temp.Tables.Count == 0 || ds_temp.Tables[0].Rows.Count == 0)
				{
					ds_temp.Tables.Clear();
					// Fallback for documents without such a revision. The Replace calls drop the
					// d. alias, which the single-table query does not define.
					es = conn.GetDataSet(ds_temp, "t110dok_dokument", "select doc_id, dok_filnavn, prosj_ref, edocs, dok_type, ekstern_ref, utsjekket_til, utsjekket_av, statuskode, external_url from t110dok_dokument where objectid = " + s_obj + " and " + s_cond.Replace("d.objectid", "objectid").Replace("d.reg_som", "reg_som"));
					if (es != "OK")
					{
						throw new DatabaseException(es);
					}
				}
				if (ds_temp.Tables.Count > 0 && ds_temp.Tables[0].Rows.Count > 0)
				{
					string s_fn = ds_temp.Tables[0].Rows[0]["dok_filnavn"].ToString();
					string s_doc_id = ds_temp.Tables[0].Rows[0]["doc_id"].ToString();
					string s_prosj_ref = ds_temp.Tables[0].Rows[0]["prosj_ref"].ToString();
					string s_edocs = ds_temp.Tables[0].Rows[0]["edocs"].ToString();
					string s_doctype = ds_temp.Tables[0].Rows[0]["dok_type"].ToString();
					string s_eksref = ds_temp.Tables[0].Rows[0]["ekstern_ref"].ToString();
					string s_utsjekket = ds_temp.Tables[0].Rows[0]["utsjekket_til"].ToString();
					string s_utsjekketav = ds_temp.Tables[0].Rows[0]["utsjekket_av"].ToString();
					string s_statuskode = ds_temp.Tables[0].Rows[0]["statuskode"].ToString();
					string s_externalurl = ds_temp.Tables[0].Rows[0]["external_url"].ToString();
					// An external_url overrides the stored file name for every branch below.
					if (!string.IsNullOrEmpty(s_externalurl))
					{
						s_fn = s_externalurl;
					}

					bool b_urlfound = false;
					// Branch order matters: an IDA reference wins, then the user's own checked-out
					// copy, then path-based documents, and only then a file stored by doc_id. The
					// IDA branch needs the IDAINT module and a non-empty ekstern_ref, and opens
					// IDAurl followed by that reference.
					if (s_doctype == "IDA_REF" && cStartData.CheckModule("IDAINT") && s_eksref.Length > 0)
					{
						s_fn = cStartData.GetJTParameter("IDAurl") + s_eksref;
						b_urlfound = true;
					}
					if (b_urlfound)
					{
						// The first three branches open or print even when b_show is false. They
						// return an empty string, because s_temp is never set in them.
						if (b_print)
						{
							PrintDocument(s_fn);
						}
						else
						{
							ShowDocument(s_fn); 
						}
					}
						
					else if (s_statuskode == "CO" && s_utsjekketav == cStartData.JTUser && s_utsjekket.Length > 0 && File.Exists(s_utsjekket))
					{
						// Reached when statuskode is "CO", utsjekket_av is the current user and
						// the local copy at utsjekket_til exists; that copy is used instead of the
						// stored one.
						if (b_print)
						{
							PrintDocument(s_utsjekket);
						}
						else
						{
							ShowDocument(s_utsjekket);
						}
					
                    }
					else if (cStartData.GetJTParameter("UseDocumentPath") == "J" || s_doc_id == null || s_doc_id.Length == 0 || s_doc_id == "0" || !string.IsNullOrEmpty(s_externalurl))
					{
						// Path mode applies when UseDocumentPath is J, when doc_id is empty or
						// "0", or when an external URL exists. Only without an external URL is the
						// project path from t112dok_prosjekt put in front, with one backslash
						// between: "C:\Proj" and "a.doc" give "C:\Proj\a.doc".
						if (string.IsNullOrEmpty(s_externalurl) && s_prosj_ref != null && s_prosj_ref.Length > 0)
						{
							ds_temp = new DataSet();
							es = conn.GetDataSet(ds_temp, "t112dok_prosjekt", "select prosj_path from t112dok_prosjekt where prosj_ref = '" + s_prosj_ref.Replace("'", "''") + "'");
							if (es != "OK")
							{
								throw new DatabaseException(es);
							}
							if (ds_temp.Tables[0].Rows.Count > 0)
							{
								string s_prosj_path = ds_temp.Tables[0].Rows[0]["prosj_path"].ToString();
								if (s_prosj_path != null && s_prosj_path.Length > 0)
								{
									if (s_prosj_path.Substring(s_prosj_path.Length - 1) == "\\")
									{
										s_fn = s_prosj_path + s_fn;
									}
									else
									{
										s_fn = s_prosj_path + "\\" + s_fn;
									}
								}
							}
						}
						// With edocs J, cStartData.eDOCS_HTTP_Link is put in front of the path
						// built so far.
						if (s_edocs == "J")
						{
							s_fn = cStartData.eDOCS_HTTP_Link + s_fn;
						}

						if (b_print)
						{
							PrintDocument(s_fn);
						}
						else
						{
							ShowDocument(s_fn); 
						}
					}
                    else
					{
						// Stored-document mode. The extension without its dot is the format
						// ("x.docx" gives "docx"). Only when there is no extension is the format
						// read from documents and mapped through GetFileExtension.
						string s_format = Path.GetExtension(s_fn).Replace(".", "");
						if (string.IsNullOrWhiteSpace(s_format))
						{
							es = conn.GetText("select format from documents where document = " + s_doc_id, ref s_format);
							if (es != "OK")
							{
								throw new DatabaseException(es);
							}

						s_format = cFunctions.GetFileExtension (s_format);
						}
						
						// An exception from Convert.ToInt32 is not a DatabaseException, so it
						// leaves this method uncaught.
						int i_docid = Convert.ToInt32(s_doc_id);
						// A positive i_docno gives TempDoc<i_docno>.<format>, otherwise
						// TempDoc.<format>. With checkout and a save folder, the file goes to
						// <folder>\Doc<s_ob>.<format> instead, e.g. C:\Out, s_ob 42 and docx give
						// C:\Out\Doc42.docx.
						if (i_docno > 0)
						{
							s_temp = cStartData.JTTempPath + "\\TempDoc" + i_docno.ToString() + "." + s_format;
						}
						else
						{
							s_temp = cStartData.JTTempPath + "\\TempDoc." + s_format;
						}
						if (b_checkout && s_savefilename.Length > 0)
						{
							s_temp = s_savefilename + "\\Doc" + s_ob + "." + s_format;
						}

						// An old copy is made writable and deleted before the database file is
						// written. A delete blocked by an open file becomes the
						// AlreadyOpenedDocumentMustBeClosed message, and nothing is saved.
						if (cStartData.DocumentInDB)
						{
							if (File.Exists(s_temp))
							{
								SetReadOnly(s_temp, false);
								try
								{
									File.Delete(s_temp);
								}
								catch(IOException)
								{
									throw new DatabaseException(cJTApplicationText.GetUserMessage("AlreadyOpenedDocumentMustBeClosed"));
								}
							}
							cDBDoc.SaveFileToDisk(conn, i_docid, ref s_temp, "DOCUMENTS");
						}
						else if (cStartData.DocumentFilePathInDB)
						{
							// Points at DocumentDBPath + doc_id + the original extension, so the
							// temp and checkout paths computed above are not used. The last case
							// takes dok_filnavn as the full path.
							s_temp = cLobEvents.DocumentDBPath + s_doc_id + Path.GetExtension(s_fn);
						}
						else
						{
							s_temp = s_fn;
						}
						// Only this branch honours b_show; with b_show false and b_checkout true,
						// the file is still prepared and its path returned.
						if (b_show)
						{
							if (b_print)
							{
								PrintDocument(s_temp);
							}
							else
							{
								ShowDocument(s_temp);
							}
							
						}
						// Checkout leaves the file writable and check-in marks it read-only; with
						// neither flag the attribute is left as it is.
						if (b_checkout)
						{
							SetReadOnly(s_temp, false);
						}
						else if (b_checkin)
						{
							SetReadOnly(s_temp, true);
						}
					}
				}
				else
				{
					// Only the no-row case sets es here; every other failed status has already
					// been thrown, so the message below means no visible document was found.
					es = "DOCNOTFOUND";
				}
				if (es != "OK")
				{
					FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DOCNOTFOUND"));
				}
			}			
			catch (DatabaseException exs)
			{
				FDVUserMessage.cUserMessage.ShowMessage(exs.DatabaseMessage);
			}
			// Returns the stored-document path, or an empty string from every other branch and
			// after an error.
			return s_temp;
		}

		/// <summary>
		/// Does nothing for a missing file. Otherwise it sets or clears only the ReadOnly flag,
		/// keeps the other attributes, and writes attributes only when the flag must change.
		/// </summary>
		private static void SetReadOnly(string s_filename, bool b_ro)
		{
			if (File.Exists(s_filename))
			{
				FileAttributes attributes = File.GetAttributes(s_filename);
				if (!b_ro)
				{
					if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						// s_filename file is read-only
						attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
						File.SetAttributes(s_filename, attributes);
					}
				}
				else
				{
					if ((attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
					{
						// s_filename file is not read-only
						File.SetAttributes(s_filename, File.GetAttributes(s_filename) | FileAttributes.ReadOnly);
					}
				}
			}
		}

		/// <summary>
		/// Clears the given bits with AND NOT, so ReadOnly | Archive minus ReadOnly leaves Archive.
		/// </summary>
		private static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
		{
			return attributes & ~attributesToRemove;
		}

		/// <summary>
		/// Accepts only text that parses as a 64-bit integer after trimming, and returns it in
		/// invariant form, so " 0042 " becomes "42". Null or anything else throws DatabaseException
		/// with the DOCNOTFOUND text, which the calling methods catch and show.
		/// </summary>
		private static string ToObjectId(string s_id)
		{
			long l_id;
			if (s_id == null || !long.TryParse(s_id.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l_id))
			{
				throw new DatabaseException(cJTApplicationText.GetUserMessage("DOCNOTFOUND"));
			}
			return l_id.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Show dokument for object in table t250dok_revisjon
		/// </summary>
		public static void ShowDocRevision(DatabaseHandler conn, string s_obj)
		{
			string es = "OK";
			try
			{
				s_obj = ToObjectId(s_obj);
				DataSet ds_temp = new DataSet();
				string s_cond = "1=1";
				if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
				{
					s_cond = " dok_objectid in (select objectid from t110dok_dokument where (" + isyDBC.GetFunctionName("jobt_dbpk", "dok_priv_les") + "(objectid, '" + (cStartData.MyDepartment ?? "").Replace("'", "''") + "', '" + (cStartData.JTUser ?? "").Replace("'", "''") + "') = 1 or reg_som <> 'Dokument'))";
				}
				// Here s_obj is a revision doc_id, not a document objectid; the privilege check
				// works through a subquery on t110dok_dokument.
				es = conn.GetDataSet(ds_temp, "t250dok_revisjon", "select rev, dok_objectid, dok_filnavn from t250dok_revisjon where doc_id = " + s_obj + " and " + s_cond );
				if (es != "OK")
				{
					throw new DatabaseException(es);
				}
				if (ds_temp.Tables.Count > 0 && ds_temp.Tables[0].Rows.Count > 0)
				{
					string s_fn = ds_temp.Tables[0].Rows[0]["dok_filnavn"].ToString();

					// The database format is looked up only when the stored name has no extension.
					string s_format = Path.GetExtension(s_fn);
					if (string.IsNullOrWhiteSpace(s_format))
					{
						string s_dbformat = null;
						es = conn.GetText("select format from documents where document = " + s_obj, ref s_dbformat);
						if (es != "OK")
						{
							throw new DatabaseException(es);
						}
						s_format = cFunctions.GetFileExtension(s_dbformat);
					}

					int i_docid = Convert.ToInt32(s_obj);
					
					string s_temp = cStartData.JTTempPath + "\\TempDoc." + s_format;

					// Only file-path mode without database storage opens DocumentDBPath + id +
					// extension. Every other setting, including neither flag, writes the file from
					// the database to the temp path.
					if (!cStartData.DocumentInDB && cStartData.DocumentFilePathInDB)
					{
						s_temp = cLobEvents.DocumentDBPath + i_docid + Path.GetExtension(s_fn);
                    }
					else
					{
						cDBDoc.SaveFileToDisk(conn, i_docid, ref s_temp, "DOCUMENTS");
					}

					ShowDocument(s_temp);
				}
				else
				{
					// The status string doubles as the message key, giving the DOCNOTFOUNDREV
					// text.
					es = "DOCNOTFOUNDREV";
				}
				if (es != "OK")
				{
					FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage(es));
				}

			}
			catch (DatabaseException exs)
			{
				FDVUserMessage.cUserMessage.ShowMessage(exs.DatabaseMessage);
			}
		}

		/// <summary>
		/// Show document.
		/// </summary>
		public static void ShowDocument(string s_filename)
		{
			try
			{
				// Prefix for links to an integrated document system. The docintegrationstarttext
				// parameter overrides the default and is lower-cased, so the prefix test below
				// ignores case.
				string s_protocolTekst = "websak";
				if (cStartData.GetJTParameter("docintegrationstarttext") != null && cStartData.GetJTParameter("docintegrationstarttext").Length > 0)
				{
					s_protocolTekst = cStartData.GetJTParameter("docintegrationstarttext").ToLower();
				}
				
				if (s_filename.IndexOf("www.")>-1 || s_filename.IndexOf("http")>-1 || s_filename.ToLower().StartsWith(s_protocolTekst))
				{
					Process.Start(s_filename);
				}
				else if (File.Exists(s_filename) || Directory.Exists(s_filename))
				{
					Process.Start(s_filename);
				}
				else
				{
					// The missing path is appended, so the user sees which location was tried.
					FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DOCNOTFOUNDONDISK") + " (" + s_filename + ")"); 						
				}
			}
			catch (Exception ex)
			{
				FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
			}
		}

		/// <summary>
		/// Print document.
		/// </summary>
		public static void PrintDocument(string s_filename)
		{
			try
			{
				// Web addresses are opened rather than printed; unlike ShowDocument, no protocol
				// prefix is checked here.
				if (s_filename.IndexOf("www.") > -1 || s_filename.IndexOf("http") > -1)
				{
					// netaddress
					Process.Start(s_filename);
				}
				else
				{
					if (File.Exists(s_filename))
					{
						Process process_1 = new Process();
						try
						{
							process_1.StartInfo.FileName = s_filename;
							// The Print verb asks the shell to print with the program registered
							// for the file type. Any failure to start is ignored silently.
							process_1.StartInfo.Verb = "Print";
							process_1.Start();
						}
						catch
						{
						}
					}
					else
					{
						FDVUserMessage.cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DOCNOTFOUNDONDISK") + " (" + s_filename + ")"); 						
					}
				}
			}
			catch (Exception ex)
			{
				FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
			}
		}


        /// <summary>
		/// Show document and return Process
		/// </summary>
		public static void ShowDocument(string s_filename, ref Process process)
		{
			try
			{
                // Process.Start can return null when no new process is started, for example when
                // the shell passes the file to a program already running.
                process = Process.Start(s_filename);
			}
			catch (Exception ex)
			{
				FDVUserMessage.cUserMessage.ShowMessage(ex.Message);
			}
		}


        /// <summary>
        /// Gets the document path based on the ID of the matching object.
        /// </summary>
        private static string GetDocumentPath(int objectId)
        {
            string filePath = null;
            // {0} appears twice and is filled with the object id. The subquery picks the highest
            // rev with status 'O', and the privilege condition is added only to this first query.
            string sqlStatement = "select r.doc_id, d.dok_filnavn as document_path from t110dok_dokument d left join t250dok_revisjon r on d.objectid = r.dok_objectid where d.objectid = {0} and r.rev in (select max(rev) from t250dok_revisjon where dok_objectid = {0} and status in ('O'))";

            // Check if advanced document user is enabled and add this condition
            if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
            {
                string condition = string.Format(" and {0}(d.objectid, '{1}', '{2}') = 1", isyDBC.GetFunctionName("jobt_dbpk", "dok_priv_les"), (cStartData.MyDepartment ?? "").Replace("'", "''"), (cStartData.JTUser ?? "").Replace("'", "''"));

                sqlStatement += condition;
            }

            string sql = string.Format(sqlStatement, objectId.ToString());
            var dataTable = ActiveDatabase.DatabaseHandler.GetDataTable(sql);

            // No data found in revision table, attempt to find data in document table
            if (dataTable.Rows.Count == 0)
            {
                // Fallback reads the document row directly, without the privilege condition.
                sqlStatement = "select doc_id, dok_filnavn as document_path from t110dok_dokument where objectid = {0}";
                sql = string.Format(sqlStatement, objectId.ToString());
                dataTable = ActiveDatabase.DatabaseHandler.GetDataTable(sql);

                // No data found (anywhere), exit method
                if (dataTable.Rows.Count == 0)
                {
                    return filePath;
                }
            }

            string documentId = dataTable.Rows[0]["doc_id"].ToString();

            // A doc_id that does not parse leaves documentIdAsInt at 0, so it is handled like
            // doc_id 0 and the stored path is returned.
            int documentIdAsInt = 0;
            int.TryParse(documentId, out documentIdAsInt);
            string documentPath = dataTable.Rows[0]["document_path"].ToString();

            // No doc_id found, return an empty file path
            if (string.IsNullOrEmpty(documentId))
            {
                filePath = "";
            }
            // Doc_id is equal to 0, set file path from document path and return value
            else if (documentIdAsInt == 0)
            {
                filePath = documentPath;
            }
            // Doc_id found, retrieve file from database and store on local disk
            else
            {
                // Only the file name part of dok_filnavn is kept, so "C:\Docs\plan.pdf" becomes
                // JTTempPath + "\plan.pdf".
                string cleanFileName = Path.GetFileName(documentPath);
                filePath = cStartData.JTTempPath + Path.DirectorySeparatorChar + cleanFileName;

                // If the file already exists, delete the file before continuing, otherwise we end up with the first version for the specific ID we saved
                if (File.Exists(filePath))
                {
                    // Clearing read-only first lets File.Delete remove a read-only copy. A file
                    // still open makes Delete throw, and the calling send method reports it.
                    SetReadOnly(filePath, false);
                    File.Delete(filePath);
                }

                cDBDoc.SaveFileToDisk(ActiveDatabase.DatabaseHandler, documentIdAsInt, ref filePath, "DOCUMENTS");
            }

            return filePath;
        }

        /// <summary>
        /// Gets the revision document path based on the ID of the matching document.
        /// </summary>
        private static string GetDocumentRevisionPath(int documentId)
        {
            string filePath = null;
            // Matches on the revision doc_id and takes the file name from the document row. With
            // no match it returns null, which the caller's File.Exists treats as missing.
            string sqlStatement = "select r.doc_id, d.dok_filnavn as document_path from t110dok_dokument d left join t250dok_revisjon r on d.objectid = r.dok_objectid where r.doc_id = {0}";

            // Check if advanced document user is enabled and add this condition
            if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
            {
                string condition = string.Format(" and {0}(d.objectid, '{1}', '{2}') = 1", isyDBC.GetFunctionName("jobt_dbpk", "dok_priv_les"), (cStartData.MyDepartment ?? "").Replace("'", "''"), (cStartData.JTUser ?? "").Replace("'", "''"));

                sqlStatement += condition;
            }

            string sql = string.Format(sqlStatement, documentId.ToString());
            var dataTable = ActiveDatabase.DatabaseHandler.GetDataTable(sql);

            // No data found in database
            if (dataTable.Rows.Count == 0)
            {
                return filePath;
            }

            string currentDocumentId = dataTable.Rows[0]["doc_id"].ToString();

            int currentDocumentIdAsInt = 0;
            // As in GetDocumentPath, an unparsable doc_id counts as 0 and yields the stored path.
            int.TryParse(currentDocumentId, out currentDocumentIdAsInt);
            string documentPath = dataTable.Rows[0]["document_path"].ToString();

            // No doc_id found, return an empty file path
            if (string.IsNullOrEmpty(currentDocumentId))
            {
                filePath = "";
            }
            // Doc_id is equal to 0, set file path from document path and return value
            else if (currentDocumentIdAsInt == 0)
            {
                filePath = documentPath;
            }
            // Doc_id found, retrieve file from database and store on local disk
            else
            {
                string cleanFileName = Path.GetFileName(documentPath);
                filePath = cStartData.JTTempPath + Path.DirectorySeparatorChar + cleanFileName;

                // If the file already exists, delete the file before continuing, otherwise we end up with the first version for the specific ID we saved
                if (File.Exists(filePath))
                {
                    SetReadOnly(filePath, false);
                    File.Delete(filePath);
                }

                cDBDoc.SaveFileToDisk(ActiveDatabase.DatabaseHandler, currentDocumentIdAsInt, ref filePath, "DOCUMENTS");
            }

            return filePath;
        }

        /// <summary>
        /// Gets the first active instance of Outlook running, or creates a new instance if Outlook is not active. When creating a new instance, we start it in the background.
        /// </summary>
        internal static Outlook.Application GetOutlookApplication()
        {
            try
            {
                Outlook.Application outlook;

                // Counts only Outlook processes in the current Windows session, so an instance
                // belonging to another logged-on user is not used.
                bool isInstanceActive = Process.GetProcessesByName("OUTLOOK").Any(p => p.SessionId == Process.GetCurrentProcess().SessionId);

                if (isInstanceActive)
                {
                    // Attaches to the running instance through the COM running object table;
                    // otherwise a new instance is created.
                    outlook = Marshal.GetActiveObject("Outlook.Application") as Outlook.Application;
                }
                else
                {
                    outlook = new Outlook.Application();
                }

                return outlook;
            }
            catch (Exception)
            {
                // Every failure is replaced by one user-facing message, and the original cause is
                // not passed on.
                throw new Exception(cJTApplicationText.GetUserMessage("SendAsEMailVerifyOutlookIsRunning"));
            }
        }

        /// <summary>
        /// Sends an email based on the specified the file path as the attachment.
        /// </summary>
        /// <param name="filePath">The file (attachment) to be sent</param>
        private static void SendEMailUsingOutlook(string filePath)
        {
            var outlook = GetOutlookApplication();
            // Exceptions are not caught here; they reach the catch blocks of SendDocumentAsEMail
            // and SendDocumentRevisionAsEMail.
            var mailItem = (Outlook._MailItem)(outlook.CreateItem(Outlook.OlItemType.olMailItem) as Outlook.MailItem);

			string subjectBase = cJTApplicationText.GetUserMessage("SendAsEMailSubject");

            string justFileName = Path.GetFileName(filePath);

            // The subject is the configured text plus the bare file name, so "plan.pdf" gives
            // "<text> plan.pdf".
            mailItem.Subject = $"{subjectBase} {justFileName}";
            
            mailItem.Attachments.Add(filePath);
            // Display(false) opens the compose window without blocking, and sending is left to the
            // user.
            mailItem.Display(false);
        }
	}
}
