/*
 * Manages one special tool record together with its reserved resource rows and its document and
 * image text relations, held as four tables in one DataSet. GetData fills all four tables for a
 * tool code, and DeleteData marks the tool rows deleted unless reservations exist. Save stamps
 * user and time on changed tool rows and writes updates, inserts and deletes, keeping the relation
 * rows tied to the tool code. DeleteTool chains load, delete and save in one connection
 * transaction and commits only when every step returns "OK". Static search and lookup methods
 * build SQL for tool lists and store names without needing a loaded tool.
 */
using System;
using System.Collections;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
	/// <summary>
	/// Summary description for cTool.
	/// </summary>
	public class cTool : cObject
	{
		public cTool(cDBConn conn)
		{
			activeconn	= conn;
			CreateToolDataSet();
		}

		/// <summary>
		/// Creates the schema for the tool table, the reserved-resource copy of t135ressurser and
		/// two copies of the text relation table. Load and save refer to these table names, so they
		/// must stay in step. Errors are only shown, which can leave a partly built DataSet.
		/// </summary>
		private void CreateToolDataSet()
		{
			ds_object	= new DataSet();

			try 
			{
				ds_object			= new DataSet();
				oRelTables			= new cRelTables(activeconn);
				oRelTables.t51spesial_verktoy_DataSet(ref ds_object);
				oRelTables.t135ressurser_DataSet(ref ds_object,"t135ressurser_s");
				oRelTables.ObjRelTekstDataSet(ref ds_object,"objekt_rel_tekst_i");
				oRelTables.ObjRelTekstDataSet(ref ds_object,"objekt_rel_tekst_d");
			}
			catch(cDBException ex)
			{
				cUserMessage.ShowMessage(ex.JTMessage);
			}
			catch(Exception ex)
			{
				cUserMessage.ShowMessage(ex.Message);
			}
		}

		public override string DeleteData()
		{
			string sResult = "OK";
			try
			{
				DataTable dt_tool = ds_object.Tables["t51spesial_verktoy"];
				DataTable dt_res = ds_object.Tables["t135ressurser_s"];

				// Only reservations loaded by GetData are counted here, meaning rows with
				// reservert = 'J' for this tool. Any one of them blocks deletion, and the
				// CANNOTDELTOOLWITHRES user message is returned instead of "OK".
				if(dt_res.Rows.Count > 0)
					throw new Exception(JTLib.cJTApplicationText.GetUserMessage("CANNOTDELTOOLWITHRES"));

				else
				{
					// Rows are only marked as deleted. Nothing reaches the database until Save
					// runs its delete branch, and the relation rows are not marked here.
					foreach(DataRow dr in dt_tool.Rows)
						dr.Delete();
				}
			}

            catch (cDBException ex)
            {
                sResult = ex.JTMessage;
            }
            catch (Exception ex)
            {
                sResult = ex.Message;
            }

			return sResult;
		}

		public static string DeleteTool(cDBConn conn, string s_object)
		{
			string sResult = "OK";

			try
			{
				// The transaction opens before loading, so the load, the delete and the save
				// either all commit together or are all rolled back.
				conn.BeginTransaction();

				cTool oTool = new cTool(conn);
			
				if(oTool != null)
				{
					oTool.GetData(s_object);
					// GetData reports failures through sLoadError instead of throwing. This check
					// turns a failed load into a rollback.
					if(oTool.sLoadError.Length > 0)
						throw new Exception(oTool.sLoadError);
					sResult = oTool.DeleteData();

					if(sResult != "OK")
						throw new Exception(sResult);

					else
					{
						sResult = oTool.Save();
						
						if(sResult != "OK")
							throw new Exception(sResult);

						else
						{
							// The tool is disposed only on this success path.
							conn.Commit();
							oTool.Dispose();
						}
					}
				}
			}

			catch(cDBException ex)
			{
				// Any failure rolls back and returns the message, including a delete refused
				// because of reservations.
				conn.Rollback();
				sResult = ex.JTMessage;
			}

			catch (Exception ex)
			{
				conn.Rollback();
				sResult = ex.Message;
			}

			return sResult;
		}
		
		public override string Save()
		{
			string sResult = "OK";
	
			try
			{
				// Tool rows are stamped before the save calls, so the stamps are written in the
				// same update or insert.
				DataTable dt = ds_object.Tables["t51spesial_verktoy"];
				
				if(ds_object.HasChanges(DataRowState.Modified))
				{
					for(int i = 0; i < dt.Rows.Count; i++)
					{
						DataRow dr = dt.Rows[i];
						if(dr.RowState == DataRowState.Modified)
						{
							// statusdato is filled only when a status is set and no date exists.
							// For example, status "A" with an empty date gets the current time,
							// while an existing date is kept.
							if(dr["status"].ToString().Length > 0 && dr["statusdato"].ToString().Length == 0)
								dr["statusdato"]		= DateTime.Now;

							dr["endret_av"]			= cStartData.JTUser;
							dr["endret_dato"]		= DateTime.Now;
							dr.EndEdit();
						}
					}

					sResult = oRelTables.Save_t51spesial_verktoy_update(ref ds_object);
					
					if(sResult != "OK")
						throw new cDBException(sResult);
					
					// In the modified branch, only the document relation table is passed to the
					// relation update.
					sResult = oRelTables.Save_objekt_rel_tekst_update(ref ds_object,"objekt_rel_tekst_d");
						
					if(sResult != "OK")
						throw new cDBException(sResult);
				}
					
				if(ds_object.HasChanges(DataRowState.Added))
				{
					for(int i = 0; i < dt.Rows.Count; i++)
					{
						DataRow dr = dt.Rows[i];
						if(dr.RowState == DataRowState.Added)
						{
							if(dr["status"].ToString().Length > 0 && dr["statusdato"].ToString().Length == 0)
								dr["statusdato"]		= DateTime.Now;

							dr["opprettet_av"]		= cStartData.JTUser;
							dr["opprettet_dato"]	= DateTime.Now;
							dr.EndEdit();
						}
					}

					sResult = oRelTables.Save_t51spesial_verktoy_insert(ref ds_object);

					if(sResult != "OK")
						throw new cDBException(sResult);
					
					// The tool code is read from row i_datasetindex only after the tool insert
					// returned "OK". It is then passed as the tool code for both the image and the
					// document relation inserts, which share bFileRel by reference.
					string sKode = ds_object.Tables["t51spesial_verktoy"].Rows[i_datasetindex]["sverk_k"].ToString();
					bool bFileRel = false;
					sResult = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object,"objekt_rel_tekst_i",sKode,ref bFileRel);
					 
					if(sResult != "OK")
						throw new cDBException(sResult);

					sResult = oRelTables.Save_objekt_rel_tekst_insert(ref ds_object,"objekt_rel_tekst_d",sKode,ref bFileRel);
					
					if(sResult != "OK")
						throw new cDBException(sResult);
				}
					
				// Relation rows are deleted before the tool row, so text relations pointing at the
				// tool are removed first.
				if(ds_object.HasChanges(DataRowState.Deleted))
				{
					bool bFileRel = false;
					sResult = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object,"objekt_rel_tekst_i",ref bFileRel);
					
					if(sResult != "OK")
						throw new cDBException(sResult);
				
					sResult = oRelTables.Save_objekt_rel_tekst_delete(ref ds_object,"objekt_rel_tekst_d",ref bFileRel);
					
					if(sResult != "OK")
						throw new cDBException(sResult);
				
					sResult = oRelTables.Save_t51spesial_verktoy_delete(ref ds_object);
						
					if(sResult != "OK")
						throw new cDBException(sResult);
				}
			}

			catch(cDBException ex)
			{
				sResult = ex.JTMessage;
			}

			catch(Exception ex)
			{
				sResult = ex.Message;
			}

			finally
			{
			}

			return sResult;
		}
	
		/// <summary>
		/// New tools start with status "A" and the current status date, so the statusdato rule in
		/// Save leaves that date unchanged.
		/// </summary>
		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			try 
			{
				DataRow dr = ds_object.Tables["t51spesial_verktoy"].NewRow();
					
				dr["status"]			= "A";	
				dr["statusdato"]		= DateTime.Now;
				ds_object.Tables["t51spesial_verktoy"].Rows.Add(dr);
			}
			
			catch(cDBException ex)
			{
				cUserMessage.ShowMessage(ex.JTMessage);
			}
			
			finally
			{
			}
		}

		/// <summary>
		/// Empty after a successful GetData and holding the error text after a failed one.
		/// DeleteTool reads it to decide whether to roll back.
		/// </summary>
		private string sLoadError = "";

		public override void GetData(string s_nodecode)
		{
			string sResult = "OK";
			// Reset on every load so an earlier failure does not carry over.
			sLoadError = "";

			try
			{
				// One escaped code is used in all four queries.
				string sCode = SqlValue(s_nodecode);

				sResult = activeconn.GetDataSet(ref ds_object, "t51spesial_verktoy", cRelTables.Select_t51spesial_verktoy + " where sverk_k = '" + sCode + "'");
				
				if (sResult != "OK") 
					throw new cDBException(sResult);

				// Only reserved resource rows for this tool are loaded, ordered by fra_dato.
				// DeleteData relies on these rows.
				sResult = activeconn.GetDataSet(ref ds_object, "t135ressurser_s", "select ressnr, objectid, restype, kode, dato, antall, timer, antall_est, timer_est, lager, pris, merknad, reg_av, reg_dato, arsak_k, valuta_k, basval_pris, res_id, res_dato, reservert, fra_dato, til_dato, konto, kostnadssted, oko_aar, oko_periode, oko_dato1, oko_dato2, rel_bestref_k, rel_bestindeks, firma_k, person_k, bilagsnummer, status, rekvisisjon, timestamp from t135ressurser where kode = '" + sCode + "' and reservert = 'J' order by fra_dato");
				
				if (sResult != "OK") 
					throw new cDBException(sResult);

				// Document and image relations come from the same table and are split by reltype
				// into two DataSet tables.
				sResult = activeconn.GetDataSet(ref ds_object,"objekt_rel_tekst_d","select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst where kode_1 = '" + sCode + "' and reltype = 'TOOL_DOC'");
				
				if (sResult != "OK") 
					throw new cDBException(sResult);
				
                sResult = activeconn.GetDataSet(ref ds_object, "objekt_rel_tekst_i", "select kode_1, kode_2, reltype, dyn_knytning from objekt_rel_tekst where kode_1 = '" + sCode + "' and reltype = 'TOOL_IMG'");
				
				if (sResult != "OK") 
					throw new cDBException(sResult);
				
			}
			catch(cDBException ex)
			{
				sLoadError = ex.JTMessage;
				cUserMessage.ShowMessage(ex.JTMessage);
			}
			catch (Exception ex)
			{
				sLoadError = ex.Message;
				cUserMessage.ShowMessage(ex.Message);
			}
		}

		/// <summary>
		/// Builds a text from the lan_objid equipment name, the utl_pers person name and ext_utlan,
		/// joined with " - ". It returns "" when the condition fails or an error occurs, and a tool
		/// with no rows lands in the general catch.
		/// </summary>
		public string GetToolUtlantTil(bool b_forrige)
		{
			string sResult = "OK";
			string sReturn = "";
			
			try
			{
				// With b_forrige false, text is produced only when utldato is filled. With
				// b_forrige true, it is produced only when utldato is empty.
				if((!b_forrige && ds_object.Tables["t51spesial_verktoy"].Rows[0]["utldato"].ToString().Length > 0) ||
					(b_forrige && ds_object.Tables["t51spesial_verktoy"].Rows[0]["utldato"].ToString().Length == 0))
				{
					string sLan		= ds_object.Tables["t51spesial_verktoy"].Rows[0]["lan_objid"].ToString();
					string sUtl		= ds_object.Tables["t51spesial_verktoy"].Rows[0]["utl_pers"].ToString();
					string sExtUtl	= ds_object.Tables["t51spesial_verktoy"].Rows[0]["ext_utlan"].ToString();
				
					string sLanName = cCommonSQL.EquipmentName(activeconn,sLan,false);
					string sUtlName	= cCommonSQL.GetPersonName(activeconn,sUtl,"INTERN").ToString();
				
					if(sLanName.Length > 0)
						sReturn		= sLanName;
				
					if(sUtlName.Length > 0)
					{
						if(sReturn.Length > 0)
							sReturn += " - " + sUtlName;
						else
							sReturn	= sUtlName;
					}
				
					if(sExtUtl.Length > 0)
					{
						if(sReturn.Length > 0)
							sReturn += " - " + sExtUtl;
						else
							sReturn	= sExtUtl;
					}
				}
			}
			catch(cDBException ex)
			{
				sResult = ex.JTMessage;
			}
			catch(Exception ex)
			{
				cUserMessage.ExceptionHandling(ex);
			}
			finally
			{}
			return sReturn;
		}

		public void AddStoreRelation(string scode)
		{
			// Assumes a tool row is already loaded or created at index 0.
			ds_object.Tables["t51spesial_verktoy"].Rows[0]["reslager_k"] = scode;
		}

		public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list)
		{
			string sResult = "OK";
			
			try
			{
				string sWhere		= cObject.BuildAdvancedSearchWhere(qry_list,"TOOL","TOOL");
				string qry	 = cRelTables.Select_t51spesial_verktoy; 
				// Constant search columns are spliced in just before "from t51spesial_verktoy". If
				// the select text lacks that exact phrase, the columns are not added.
				string sQry  = cFunctions.AddWhereAnd(qry.Replace("from t51spesial_verktoy",
					", 'TOOL' as searchtype, null as searchdato, 'TOOL' as searchkategori" +
					" from t51spesial_verktoy"),sWhere);
			
				sResult = conn.GetDataSet(ref ds,"t51spesial_verktoy", sQry);

				if(sResult != "OK")
					throw new cDBException(sResult);
			}
			catch(cDBException ex)
			{
				sResult = ex.JTMessage;
			}
			return sResult;
		}

		internal static string SimpleSearch(cDBConn activeconn, ref DataSet ds, string s_value, cUserQuery usr_qry)
		{
			string sResult = "OK";
			
			try
			{
				// An empty value, or an empty built where clause, skips the query and returns "OK"
				// with ds unchanged.
				if(s_value.Length > 0)
				{
					string sWhere = "";

					sWhere = cObject.BuildSimpleSearchWhere(s_value,usr_qry,"TOOL");

					if(sWhere.Length > 0)
					{
						string qry = cRelTables.Select_t51spesial_verktoy;
                        string sQry = JTLib.cFunctions.AddWhereAnd(qry.Replace("from t51spesial_verktoy",
                            ", 'TOOL' as searchtype, null as searchdato, 'TOOL' as searchkategori" +
                            " from t51spesial_verktoy"), sWhere);

						sResult = activeconn.GetDataSet(ref ds,"t51spesial_verktoy", sQry);
						
						if(sResult != "OK")
							throw new cDBException(sResult);
					}
				}
			}
			catch(cDBException ex)
			{
				cUserMessage.ShowMessage(ex.JTMessage);
			}
			return sResult;
		}

		public static string GetStoreNameForTool(cDBConn conn, string s_tool)
		{
			string sResult	= "OK";
			string sStore	= "";

			try
			{
			
				if(s_tool.Length > 0)
				{
					// Returns the store code and name joined with " - ", where nvl turns a null
					// name into an empty string.
					sResult		= conn.GetText("select l.reslager_k || ' - ' || nvl(l.navn,'') from t90lager l, t51spesial_verktoy s where s.sverk_k = '" + SqlValue(s_tool) + "' and s.reslager_k = l.reslager_k", ref sStore);
					
					if (sResult != "OK")
						throw new cDBException(sResult);
				
					else
					{
						// A "NOTVALID" result counts as no store. The method returns sStore, never
						// sResult, so callers only ever see the store text.
						if(sStore == "NOTVALID")
							sStore = "";
					}				
				}
			}

			catch(cDBException ex)
			{
				sResult = ex.JTMessage;
			}

			catch(Exception ex)
			{
				cUserMessage.ExceptionHandling(ex);
			}

			finally
			{
			}

			return sStore;
		}

		/// <summary>
		/// Doubles single quotes for use inside quoted SQL literals, and null becomes "".
		/// </summary>
		private static string SqlValue(string s_value)
		{
			return s_value == null ? "" : s_value.Replace("'", "''");
		}
	}
}
