/*
 * Turns a "NewRel" toolbar command into relation rows in the form's dataset. It either saves a new
 * document object (the three create commands) or lets the user pick existing documents from a list
 * of values. For each resulting node, it reads the document's fields from t110dok_dokument and
 * appends a row to the "objekt_rel_d" table, linking that document to the given object id. A
 * missing privilege throws an exception with the text "NoPrivilegies". A save or query result
 * other than "OK" throws a DatabaseException carrying that text.
 */
using System;
using System.Data;
using System.IO;
using System.Drawing.Imaging;

using CommonLibraries.CommonClasses;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVSQL;
using SeldaNex;


namespace QuadaNix.Common
{
	public class DocumentsAndImagesHelper
	{
		/// <summary>
		/// Used to handle new-event for documents
		/// </summary>
		/// <param name="eventType">Toolbar command text</param>
		/// <param name="formDataSet">The current dataset</param>
		/// <param name="objectId">Key to the current active object</param>
		public void DocumentsToolbarClicked(string eventType, System.Data.DataSet formDataSet, int objectId)
		{
			// Commands not starting with "NewRel" are ignored. A NewRel command other than the
			// four handled below leaves savedDocs null and adds no rows.
			if (eventType.StartsWith("NewRel"))
			{
				System.Collections.ArrayList savedDocs = null;

				//Create new document in database module
				if (eventType == "NewRel_Doc" ||
					eventType == "NewRel_DocLink" ||
					eventType == "NewRel_DocTemplate")
				{
					if (cStartData.CheckUpdatePriv("dokument"))
					{
						cJTSaveDocObject SaveDocObject = new cJTSaveDocObject(ActiveDatabase.DatabaseHandler);
						int newobjid = 0;
						// Substring(7) strips the "NewRel_" prefix, so "NewRel_DocLink" passes
						// "DocLink" as the document kind.
						string saveresult = SaveDocObject.SaveNewDocObject("STD",0,ref newobjid,"DOCUMENT", eventType.Substring(7));

						if (saveresult != "OK")
						{
							throw new DatabaseException(saveresult);
						}
						else
						{
							savedDocs = SaveDocObject.SavedDocObjects;
						}
					}
					else
					{
						throw new System.Exception("NoPrivilegies");
					}
				}
				else if (eventType == "NewRel_DocFromDB")
				{
					if (cStartData.CheckSelectPriv("dokument"))
					{
						// The picker may return null when nothing is chosen, and the check below
						// then adds nothing.
						savedDocs = cWinFunctions.ShowLOV(ActiveDatabase.DatabaseHandler,"","JTDocS");
					}
					else
					{
						throw new System.Exception("NoPrivilegies");
					}
				}


				if (savedDocs != null && savedDocs.Count > 0)	//New docs created and selected in lov
				{
					for (int savdoc = 0;savdoc < savedDocs.Count;savdoc++)
					{
						// The cast assumes each list item is a cNodeType; any other item type
						// throws an InvalidCastException.
						cNodeType docnode = (cNodeType) savedDocs[savdoc];

						if (docnode != null)
						{
							System.Data.DataRow r = formDataSet.Tables["objekt_rel_d"].NewRow();
							
							System.Data.DataTable docTable = new System.Data.DataTable();
							// NodeCode goes through SqlNumber, so a non-numeric code becomes
							// "objectid = null" and matches no document.
							string s  = ActiveDatabase.DatabaseHandler.GetDataTable(docTable, "select doc_id, dok_ref, rev, dok_tittel, dok_type, dok_filnavn from t110dok_dokument where objectid = " + SqlNumber(docnode.NodeCode));
							
							if (s != "OK")
							{
								throw new DatabaseException(s);
							}

							r["objectid2"] = docnode.NodeCode;
							r["objectid1"] = objectId;
							r["reltype"] = "INITIATIVE_DOC";

							// With no matching document, the row is still added, carrying only the
							// two object ids and the relation type.
							if (docTable.Rows.Count > 0)
							{
								r["doc_id"] = docTable.Rows[0]["doc_id"];
								r["dok_ref"] = docTable.Rows[0]["dok_ref"];
								r["rev"] = docTable.Rows[0]["rev"];
								r["dok_tittel"] = docTable.Rows[0]["dok_tittel"];
								r["dok_type"] = docTable.Rows[0]["dok_type"];
								r["dok_filnavn"] = docTable.Rows[0]["dok_filnavn"];

								//Check doc type and add icon
								if (docTable.Rows[0]["dok_filnavn"].ToString().Length > 0)
								{
									
									// The icon is chosen from the file name and stored as PNG
									// bytes, so rows for documents without a file name get no
									// icon.
									System.Drawing.Image jtimage = WelriLix.cFDVImageRes.GetJTImage(cFunctions.GetDocumentFileIcon(docTable.Rows[0]["dok_filnavn"].ToString(), false));
									MemoryStream ms = new MemoryStream();
									jtimage.Save(ms,ImageFormat.Png);
									r["icon"] = ms.ToArray();
								}

							}

							formDataSet.Tables["objekt_rel_d"].Rows.Add(r);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the parsed number or the literal null. For example, "00123" gives "123" and
		/// "12a" gives "null".
		/// </summary>
		private static string SqlNumber(string value)
		{
			long number;
			return long.TryParse(value, out number) ? number.ToString() : "null";
		}
	}
}
