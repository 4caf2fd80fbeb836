/*
 * Finds a stored image or document through its database rows and opens or prints it through the
 * Windows shell. Each public entry point queries the document tables through cDBConn and then
 * decides where the file is. It may be a database LOB written into the temp folder, a file under a
 * base folder held by cLobEvents, a file joined to a project folder, an external URL or the stored
 * file name. The resulting path goes to ShowDocument or PrintDocument. The storage mode comes from
 * the cStartData flags and the temp folder from JTTempPath. A database status other than "OK"
 * becomes a cDBException that is caught and shown through cUserMessage, so callers get a message
 * rather than an exception.
 */
using System;
using System.IO;
using System.Data;
using System.Diagnostics;
using System.Globalization;

using JTUserMessage;
using JTDBConn;
using LanviVan;


namespace JTLib
{
	public class cShowDocument
	{
		/// <summary>
		/// Doubles each apostrophe so the value stays inside a single-quoted SQL literal, e.g.
		/// O'Neil becomes O''Neil; null stays null and concatenates as nothing.
		/// </summary>
		static private string SqlText(string s_value)
		{
			return s_value == null ? null : s_value.Replace("'", "''");
		}

		/// <summary>
		/// Lets only a whole number into the SQL. The text is parsed as a 64-bit integer with
		/// invariant culture, allowing surrounding spaces and a sign, and written back, so " 042"
		/// becomes "42". Null, "", "12a" or an overflowing value give the literal NULL, and "=
		/// NULL" then matches no row.
		/// </summary>
		static private string SqlNumber(string s_value)
		{
			long l_value;
			if (s_value == null || !long.TryParse(s_value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l_value))
				return "NULL";
			return l_value.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Returns the path of the image written to JTTempImages\JTTempImage&lt;id&gt;.&lt;ext&gt;
		/// under the temp folder. It returns "NOTVALID" when the format lookup yields that value,
		/// or "" if a database error was shown. The folder must already exist; ShowImage(conn, int)
		/// recreates it before calling here. SaveImageToFile takes the path by ref and may change
		/// it.
		/// </summary>
		static private string WriteOneImage(cDBConn conn, string simage)
		{
			string s_path = "";
			string s_modus = "OK";

			try
			{
				string s_format = null;
				// The key column differs by provider: ImageFieldName gives image_id for MSAccess
				// and SQLServer and image for every other provider.
				s_modus = conn.GetText("select format from image_org where " + cStartData.ImageFieldName + " = " + simage, ref s_format);
				if (s_modus != "OK")
					throw new cDBException(s_modus);

				if (s_format != "NOTVALID")
				{
					s_format = cFunctions.GetFileExtension(s_format);
					s_path = cStartData.JTTempPath + @"\JTTempImages\JTTempImage" + simage + "." + s_format;
					cImages.SaveImageToFile(conn, simage, ref s_path);
				}
				else
					s_path = "NOTVALID";
			}
			catch (cDBException e)
			{
				///////////////////////
				cUserMessage.ShowMessage(e.JTMessage);
				///////////////////////
			}
			return s_path;
		}

		/// <summary>
		/// Looks up the document by objectid, hands its reg_som back through s_regsom and opens the
		/// image unless the row is an image series (BILDESERIE). With no matching row, Rows[0]
		/// throws; the general catch shows the message and s_regsom keeps its incoming value.
		/// </summary>
		static public void ShowImage(cDBConn conn, string s_obj, ref string s_regsom)
		{
			string s_modus = "OK";
			DataTable tab = new DataTable();
	
			try
			{
				// Image
				s_modus = conn.GetDataTable(ref tab, "select image_id, reg_som from t110dok_dokument where objectid = " + SqlNumber(s_obj));
				if (s_modus != "OK")
					throw new cDBException(s_modus);

				s_regsom = tab.Rows[0]["reg_som"].ToString();
				if (s_regsom != "BILDESERIE")
				{
					int i_id = cFunctions.ObjectIdToInt(tab.Rows[0]["image_id"]);
					ShowImage(conn, i_id);
				}
			}
			catch (cDBException e)
			{
				///////////////////////
				cUserMessage.ShowMessage(e.JTMessage);
				///////////////////////
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		/// <summary>
		/// Empties the temp image folder, then reads the document rows that point at this image id.
		/// Only the first row is used when several share the id.
		/// </summary>
		static public void ShowImage(cDBConn conn, int i_id)
		{
			Process process = null;
			string s_modus = "OK";

			try
			{
				// Image
				// Fjerner katalog
				if (Directory.Exists(cStartData.JTTempPath + @"\JTTempImages"))
				{
					Directory.Delete(cStartData.JTTempPath + @"\JTTempImages", true);
					Directory.CreateDirectory(cStartData.JTTempPath + @"\JTTempImages");
				}
				else
					Directory.CreateDirectory(cStartData.JTTempPath + @"\JTTempImages");

				string reg_som = "";
				string simage_id = i_id.ToString();
				DataSet ds = new DataSet();
				s_modus = conn.GetDataSet(ref ds, "t110dok_dokument", "select reg_som, dok_filnavn from t110dok_dokument where image_id  = " + simage_id);
				if (s_modus != "OK")
					throw new cDBException(s_modus);

				string s_path;
				if (ds.Tables[0].Rows.Count > 0)
				{
					string dok_filnavn = ds.Tables[0].Rows[0]["dok_filnavn"].ToString();
					reg_som = ds.Tables[0].Rows[0]["reg_som"].ToString();
					// Only rows registered as BILDE are opened here; every other type falls into
					// the empty branch and nothing is shown.
					if (reg_som != null && reg_som.Length > 0 && reg_som == "BILDE")
					{
						if (cStartData.ImageInDB)
						{
							s_path = WriteOneImage(conn, simage_id);
							if (s_path != "NOTVALID")
								ShowDocument(s_path, ref process);
							else
								cUserMessage.ShowMessage("Image does not exist");
						}
						else
						{
							s_path = "";
							// Path mode builds the path in one of two ways. It is either the image
							// base folder plus the id and the extension of the stored name (base
							// D:\img\, id 17, a.jpg gives D:\img\17.jpg) or the stored file name
							// as it is.
							if (cStartData.ImageFilePathInDB)
							{
								s_path = cLobEvents.ImageDBPath + simage_id + Path.GetExtension(dok_filnavn);
							}
							else
							{
								s_path = dok_filnavn;
							}

							ShowDocument(s_path, ref process);
						}
					}
					else
					{
						// Bilder i bildeserier
					}
				}
				else
				{
					// No document row refers to this image, so it is written straight from the
					// image table.
					s_path = WriteOneImage(conn, simage_id);
					if (s_path != "NOTVALID")
						ShowDocument(s_path, ref process);
					else
						cUserMessage.ShowMessage("Image does not exist");
				}
			}
			catch (cDBException e)
			{
				///////////////////////
				cUserMessage.ShowMessage(e.JTMessage);
				///////////////////////
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		/// <summary>
		/// The id must be numeric: Convert.ToInt32 throws, and nothing here catches it. The fixed
		/// name TempDoc.&lt;format&gt; overwrites the file from the previous call.
		/// </summary>
		static public void ShowLobObject(cDBConn conn, string s_docid, string s_format)
		{
			int i_objectid = Convert.ToInt32(s_docid);
			string s_path = cStartData.JTTempPath + @"\TempDoc." + s_format;
			cDBDoc.SaveFileToDisk(conn, i_objectid, ref s_path, "DOCUMENTS");
			ShowDocument(s_path);
		}

		/// <summary>
		/// A document number above zero names the temp file TempDoc&lt;n&gt;.&lt;ext&gt;, so
		/// consecutive prints with different numbers do not share one file.
		/// </summary>
		static public void PrintDocObject(cDBConn conn, string s_obj, int i_docno)
		{
			SaveAndShowDocObject(conn, s_obj, true, false, false, "", "", true, i_docno);
		}

		static public void ShowDocObject(cDBConn conn, string s_obj)
		{
			SaveAndShowDocObject(conn, s_obj, true, false, false, "", "", false, 0);
		}

		/// <summary>
		/// Resolves a document, or the template when s_tempplate is non-empty, to a file and opens
		/// or prints it when b_show is set. Sources are tried in order: external reference URL, the
		/// current user's checked-out local copy, path mode (project folder, stored name, link
		/// prefix), then the LOB or a file under DocumentDBPath. Only the last branch sets the
		/// returned path; the others return "". cDBException and IOException are shown, and any
		/// other exception propagates.
		/// </summary>
		static public string SaveAndShowDocObject(cDBConn conn, string s_ob, bool b_show, bool b_checkout, bool b_checkin, string s_savefilename, string s_tempplate, bool b_print, int i_docno)
		{
			string s_modus = "OK";
			string s_path = "";

			string s_objid;

			// The template id replaces s_ob in every query, while s_ob still names the checkout
			// file further down.
			if (s_tempplate.Length > 0)
				s_objid = s_tempplate;
			else
				s_objid = s_ob;
			s_objid = SqlNumber(s_objid);

			try
			{
				DataSet ds = new DataSet();

				// "1=1" leaves rows unfiltered. With the advanced document module, a row is kept
				// only when the database function jobt_dbpk.dok_priv_les returns 1 for the user
				// and department, or when reg_som is not Dokument.
				string s_priv = "1=1";
				if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
					s_priv = " (jobt_dbpk.dok_priv_les(d.objectid, '" + SqlText(cStartData.MyDepartment) + "', '" + SqlText(cStartData.JTUser) + "') = 1 or d.reg_som <> 'Dokument')";

				// Picks the revision with the highest number among those with status O for the
				// object, joined to its base document row.
				s_modus = conn.GetDataSet(ref ds, 
					"t250dok_revisjon", 
					"select r.doc_id, r.dok_filnavn, d.prosj_ref, d.edocs, d.dok_type, d.ekstern_ref, d.utsjekket_til, d.utsjekket_av, d.statuskode from t250dok_revisjon r, t110dok_dokument d where " + s_priv + " and r.dok_objectid = d.objectid and r.dok_objectid = " + s_objid + " and r.rev in (select max(rev) from t250dok_revisjon where dok_objectid = " + s_objid + " and status in ('O'))");
				if (s_modus != "OK")
					throw new cDBException(s_modus);

				// No such revision exists, so the base row is read alone; the filter drops its d.
				// alias because this query has none.
				if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				{
					ds.Tables.Clear();
					s_modus = conn.GetDataSet(ref ds, 
					"t110dok_dokument", 
					"select doc_id, dok_filnavn, prosj_ref, edocs, dok_type, ekstern_ref, utsjekket_til, utsjekket_av, statuskode from t110dok_dokument where objectid = " + s_objid + " and " + s_priv.Replace("d.objectid", "objectid").Replace("d.reg_som", "reg_som"));
					if (s_modus != "OK")
						throw new cDBException(s_modus);
				}

				if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					string dokfilnavn = ds.Tables[0].Rows[0]["dok_filnavn"].ToString();
					string sdocid = ds.Tables[0].Rows[0]["doc_id"].ToString();
					string s_prosj = ds.Tables[0].Rows[0]["prosj_ref"].ToString();
					string s_edocs = ds.Tables[0].Rows[0]["edocs"].ToString();
					string s_doktype = ds.Tables[0].Rows[0]["dok_type"].ToString();
					string s_ida = ds.Tables[0].Rows[0]["ekstern_ref"].ToString();
					string s_utsjekket_til = ds.Tables[0].Rows[0]["utsjekket_til"].ToString();
					string s_utsjekket_av = ds.Tables[0].Rows[0]["utsjekket_av"].ToString();
					string s_docstatus = ds.Tables[0].Rows[0]["statuskode"].ToString();

					bool b_foundexternalida = false;
					// External reference: with the IDAINT module and a non-empty ekstern_ref, the
					// target becomes the IDAurl parameter followed by that value.
					if (s_doktype == "IDA_REF" && cStartData.CheckModule("IDAINT") && s_ida.Length > 0)
					{
						dokfilnavn = cStartData.GetJTParameter("IDAurl") + s_ida;
						b_foundexternalida = true;
					}
					if (b_foundexternalida)
					{
						if (b_print)
							PrintDocument(dokfilnavn);
						else
							ShowDocument(dokfilnavn);
					}
					else
					{
						// A copy checked out (CO) by this same user and still on disk is opened
						// instead of the stored version.
						if (s_docstatus == "CO" && s_utsjekket_av == cStartData.JTUser && s_utsjekket_til.Length > 0 && File.Exists(s_utsjekket_til))
						{
							if (b_print)
								PrintDocument(s_utsjekket_til);
							else
								ShowDocument(s_utsjekket_til);
						}
						else
						{
							// Path mode applies when UseDocumentPath is J or the row has no LOB id
							// (empty or "0").
							if (cStartData.GetJTParameter("UseDocumentPath") == "J" || (sdocid == null || sdocid.Length == 0 || sdocid == "0"))
							{
								if (s_prosj != null && s_prosj.Length > 0)
								{
									ds = new DataSet();
									s_modus = conn.GetDataSet(ref ds, "t112dok_prosjekt", "select prosj_path from t112dok_prosjekt where prosj_ref = '" + SqlText(s_prosj) + "'");
									if (s_modus != "OK")
										throw new cDBException(s_modus);
									if (ds.Tables[0].Rows.Count > 0)
									{
										string sproj_ref = ds.Tables[0].Rows[0]["prosj_path"].ToString();
										// Adds a backslash only when the project path lacks one:
										// P:\Proj with a.pdf gives P:\Proj\a.pdf, and P:\Proj\
										// gives the same result.
										if (sproj_ref != null && sproj_ref.Length > 0)
											if (sproj_ref.Substring(sproj_ref.Length - 1) == "\\")
												dokfilnavn = sproj_ref + dokfilnavn;
											else
												dokfilnavn = sproj_ref + "\\" + dokfilnavn;
									}
								}
								// The HTTP link prefix is applied after the project folder, so it
								// precedes the whole joined path.
								if (s_edocs == "J")
								{
									dokfilnavn = cStartData.eDOCS_HTTP_Link + dokfilnavn;
								}
								if (b_print)
									PrintDocument(dokfilnavn);
								else
									ShowDocument(dokfilnavn);
							}
							else
							{
								string format = null;
								s_modus = conn.GetText("select format from documents where document = " + sdocid, ref format);
								if (s_modus != "OK")
									throw new cDBException(s_modus);

								// A missing or NOTVALID format falls back to the stored file's
								// extension, e.g. ".pdf", before GetFileExtension normalises it.
								if (format == null || format.Length == 0 || format == "NOTVALID")
								{
									// Finner extension på dokument
									format = Path.GetExtension(dokfilnavn);
								}

								format = cFunctions.GetFileExtension(format);
								int i_id = Convert.ToInt32(sdocid);

								if (i_docno > 0)
								{
									s_path = cStartData.JTTempPath + @"\TempDoc" + i_docno.ToString() + "." + format;
								}
								else
								{
									s_path = cStartData.JTTempPath + @"\TempDoc." + format;
								}
								// Checking out to a folder writes <folder>\Doc<s_ob>.<ext> instead
								// of a temp file.
								if (b_checkout && s_savefilename.Length > 0)
								{
									s_path = s_savefilename + @"\Doc" + s_ob + "." + format;
								}

								if (cStartData.DocumentInDB)
								{
									// The old copy may carry the read-only flag from an earlier
									// check-in; it is cleared first because deleting a read-only
									// file fails.
									if (File.Exists(s_path))
									{
										SetReadOnly(s_path, false);
										File.Delete(s_path);
									}
									cDBDoc.SaveFileToDisk(conn, i_id, ref s_path, "DOCUMENTS");
								}
								else
								{
									if (cStartData.DocumentFilePathInDB)
										s_path = cLobEvents.DocumentDBPath + sdocid + Path.GetExtension(dokfilnavn);
									else
										s_path = dokfilnavn;
								}

								if (b_show)
								{
									if (b_print)
										PrintDocument(s_path);
									else
										ShowDocument(s_path);
								}
								// Runs after showing: a checkout leaves the file writable and a
								// check-in marks it read-only.
								if (b_checkout)
									SetReadOnly(s_path, false);
								else if (b_checkin)
									SetReadOnly(s_path, true);
							}
						}
					}
				}
				else
					s_modus = "DOCNOTFOUND";

				// Database errors were thrown earlier, so the only status that reaches this check
				// is DOCNOTFOUND.
				if (s_modus != "OK")
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DOCNOTFOUND"));
			}
			catch (cDBException e)
			{
				///////////////////////
				cUserMessage.ShowMessage(e.JTMessage);
				///////////////////////
			}
			catch (IOException e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
			return s_path;
		}

		/// <summary>
		/// Changes only the ReadOnly bit and keeps every other attribute; a missing file is a
		/// no-op.
		/// </summary>
		static private void SetReadOnly(string s_filename, bool b_ro)
		{
			if (File.Exists(s_filename))
			{
				FileAttributes atr = FileAttributes.Normal;
				atr = File.GetAttributes(s_filename);
				if (!b_ro)
				{
					if ((atr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						atr = RemoveAttribute(atr, FileAttributes.ReadOnly);
						File.SetAttributes(s_filename, atr);
					}
				}
				else
				{
					if ((atr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						return;
					}
					File.SetAttributes(s_filename, File.GetAttributes(s_filename) | FileAttributes.ReadOnly);
				}
			}
		}
		/// <summary>
		/// Clears the given bits, e.g. ReadOnly|Archive minus ReadOnly leaves Archive.
		/// </summary>
		static private FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
		{
			return attributes & ~attributesToRemove;
		}

		/// <summary>
		/// s_obj is the revision's doc_id. The access filter works through a subquery on the base
		/// document, and only the first revision row is shown.
		/// </summary>
		static public void ShowDocRevision(cDBConn conn, string s_obj)
		{
			string s_modus = "OK";

			try
			{
				DataSet ds = new DataSet();
				string s_priv = "1=1";
				if (cStartData.CheckModule("DOKUMENT_AVANSERT"))
					s_priv = " dok_objectid in (select objectid from t110dok_dokument where (jobt_dbpk.dok_priv_les(objectid, '" + SqlText(cStartData.MyDepartment) + "', '" + SqlText(cStartData.JTUser) + "') = 1 or reg_som <> 'Dokument'))";

				s_modus = conn.GetDataSet(ref ds, "t250dok_revisjon", 
					"select rev, dok_objectid, dok_filnavn from t250dok_revisjon where doc_id = " + SqlNumber(s_obj) + " and " + s_priv);
				if (s_modus != "OK")
					throw new cDBException(s_modus);

				if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					string format = null;
					string dokfilnavn = ds.Tables[0].Rows[0]["dok_filnavn"].ToString();
					s_modus = conn.GetText("select format from documents where document = " + SqlNumber(s_obj), ref format);
					if (s_modus != "OK")
						throw new cDBException(s_modus);

					format = cFunctions.GetFileExtension(format);
					int i_id = Convert.ToInt32(s_obj);
					string s_path = cStartData.JTTempPath + @"\TempDoc." + format;
					// Path mode applies only when documents are not in the database and the
					// file-path flag is set; every other combination writes the LOB to
					// TempDoc.<format>.
					if (!cStartData.DocumentInDB && cStartData.DocumentFilePathInDB)
						s_path = cLobEvents.DocumentDBPath + i_id.ToString() + Path.GetExtension(dokfilnavn);
					else
						cDBDoc.SaveFileToDisk(conn, i_id, ref s_path, "DOCUMENTS");
					ShowDocument(s_path);
				}
				else
					s_modus = "DOCNOTFOUNDREV";

				if (s_modus != "OK")
					cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage(s_modus));
			}
			catch (cDBException e)
			{
				///////////////////////
				cUserMessage.ShowMessage(e.JTMessage);
				///////////////////////
			}
		}

		static public void ShowDocument(string s_filename)
		{
			try
			{
				if (s_filename.IndexOf("www.") > -1 || s_filename.IndexOf("http:") > -1 || s_filename.IndexOf("https:") > -1)
				{
					Process.Start(s_filename);
				}
				else
				{
					if (File.Exists(s_filename))
					{
						Process.Start(s_filename);
					}
					else
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DOCNOTFOUNDONDISK") + " (" + s_filename + ")");
				}
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		/// <summary>
		/// Uses the same URL rule, so URLs are opened, not printed. Files start with the shell
		/// Print verb, and a failure there is swallowed by the inner catch without a message.
		/// </summary>
		public static void PrintDocument(string s_filename)
		{
			try
			{
				if (s_filename.IndexOf("www.") > -1 || s_filename.IndexOf("http:") > -1 || s_filename.IndexOf("https:") > -1)
				{
					Process.Start(s_filename);
				}
				else
				{
					if (File.Exists(s_filename))
					{
						Process p = new Process();
						try
						{
							p.StartInfo.FileName = s_filename;
							p.StartInfo.Verb = "Print";
							p.Start();
						}
						catch
						{}
					}
					else
						cUserMessage.ShowMessage(cJTApplicationText.GetUserMessage("DOCNOTFOUNDONDISK") + " (" + s_filename + ")");
				}
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}

		/// <summary>
		/// Makes no existence or URL check. The started Process comes back through the ref argument
		/// and is null when the shell reuses an already running program.
		/// </summary>
		public static void ShowDocument(string s_filename, ref Process process)
		{
			try
			{
				process = Process.Start(s_filename);
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
		}
	}
}
