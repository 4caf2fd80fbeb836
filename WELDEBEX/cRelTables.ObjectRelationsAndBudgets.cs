/*
 * Builds, edits and saves rows for object relations (objekt_rel), budget lines (t85budsjett),
 * t15erstatnings_del rows and per-type resource lists (t135ressurser) through the shared
 * activeconn connection. Each save follows the same order: rows are added or marked in an
 * in-memory DataSet, the matching Set…Command method prepares the SQL and parameters on
 * activeconn, and an InsertIntoTable, DeleteFromTable or GetDataSet call then runs it. Every
 * public routine reports success as the string "OK" and failure as a message string, not as an
 * exception. Ids spliced into SQL text first pass through SqlId.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.Globalization ; 
using System.Data.OleDb;
using JTDBConn;
using JTLib;
using System.Windows.Forms;
namespace WELDEBEX
{
  	public partial class cRelTables:IDisposable
	{
		/// <summary>
		/// Checks that an id is an integer and returns it in invariant digits, so only a plain
		/// number goes into concatenated SQL. Leading and trailing whitespace is trimmed, and a
		/// sign is allowed: " 0042 " becomes "42" and "-5" stays "-5". Null, text such as "12a" and
		/// values outside the long range all throw cDBException, which each caller's catch turns
		/// into its status string.
		/// </summary>
		private static string SqlId(string s_value)
		{
			long l_value;
			if(s_value == null || !long.TryParse(s_value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out l_value))
			{
				throw new cDBException("Invalid id: " + s_value);
			}
			return l_value.ToString(CultureInfo.InvariantCulture);
		}

		#region objektrelasjon-rutiner
		/// <summary>
		/// Stamps the owning object's id onto newly added relation rows, then writes all Added rows
		/// of table s_table. JOBFOLDER rows get the id in objectid2 and all other rows get it in
		/// objectid1. An existing non-zero id is kept unless force2 or force1, respectively, is
		/// true. Returns "OK" or the error text. If the DataSet has no such table, nothing is
		/// written and "OK" is returned.
		/// </summary>
		public string Save_objekt_rel_insert(ref DataSet ds_object, string s_table, string s_objid, bool force1, bool force2)
		{
			string s_status = "OK" ;
			try
			{
				DataRow rowchanged ; 
				DataTable table_changed = ds_object.Tables[s_table];
				if(table_changed != null)
				{
					for(int i = 0 ; i < table_changed.Rows.Count ; i++)
					{
						rowchanged = table_changed.Rows[i] ; 
						if(rowchanged.RowState == DataRowState.Added)
						{
							// A null field reads as DBNull, which is not null, so any row whose
							// reltype is not exactly "JOBFOLDER" takes the objectid1 branch.
							if(rowchanged["reltype"] != null && rowchanged["reltype"].ToString() == "JOBFOLDER")
							{
								// A DBNull id gives an empty ToString(), so unset and "0" ids are
								// filled alike. Example: s_objid "4711", reltype DOCFOLDER,
								// objectid1 0, force1 false, so objectid1 becomes 4711.
								if(rowchanged["objectid2"].ToString().Length == 0 || rowchanged["objectid2"].ToString() == "0")
								{
									rowchanged["objectid2"] = s_objid ; 
								}
								else if(force2)
								{
									rowchanged["objectid2"] = s_objid ; 
								}
							}
							else
							{
								if(rowchanged["objectid1"].ToString().Length == 0 || rowchanged["objectid1"].ToString() == "0")
								{
									rowchanged["objectid1"] = s_objid ; 
								}
								else if(force1)
								{
									rowchanged["objectid1"] = s_objid ; 
								}
							}
							rowchanged.EndEdit();
						}
					}
					// The insert command must be prepared on activeconn before InsertIntoTable,
					// which uses whatever command was set last.
					SetObjRel_InsertCommand() ; 
					s_status = activeconn.InsertIntoTable(ref table_changed) ; 
					if(s_status != "OK")
					{
						throw new cDBException(s_status) ; 
					}
				}
			}
			catch(cDBException e)
			{
				s_status = e.JTMessage ; 
			}
			catch(Exception e)
			{
				s_status = e.Message ; 
			}
			finally
			{
			}
			return s_status ; 
		}

		/// <summary>
		/// Writes the deleted rows of table s_table through the objekt_rel delete command. If the
		/// table is missing, the status stays "OK" and nothing is sent.
		/// </summary>
		internal string Save_objekt_rel_delete(ref DataSet ds, string s_table)
		{
			string s_status = "OK" ; 
			try
			{
				DataTable table_changed = ds.Tables[s_table];
				if(table_changed != null)
				{
					SetObjRel_DeleteCommand() ; 
					s_status = activeconn.DeleteFromTable(ref table_changed) ; 
				}
				if(s_status != "OK")
				{
					throw new cDBException(s_status) ; 
				}
				table_changed = null  ; 
			}
			catch(cDBException e)
			{
				s_status = e.JTMessage ; 
			}
			catch(Exception e)
			{
				s_status = e.Message ; 
			}
			finally
			{
			}
			return s_status ; 
		}

		/// <summary>
		/// Uses the default table name "objekt_rel", the same name UpdateRelation queries into.
		/// </summary>
		public void ObjRelDataSet(ref DataSet ds_object)
		{
			ObjRelDataSet(ref ds_object, "objekt_rel");
		}
		/// <summary>
		/// Adds an empty relation table named s_tabname with the columns the relation routines
		/// fill. All exceptions are swallowed. If the DataSet already has a table of that name,
		/// Tables.Add throws, the existing table stays, and the call has no effect.
		/// </summary>
		public void ObjRelDataSet(ref DataSet ds_object, string s_tabname)
		{
			try
			{
				DataTable table_temp = new DataTable(s_tabname);
				table_temp.Columns.Add(new DataColumn("objectid1", typeof(int)));
				table_temp.Columns.Add(new DataColumn("objectid2", typeof(int)));
				table_temp.Columns.Add(new DataColumn("reltype", typeof(string)));
				table_temp.Columns.Add(new DataColumn("dyn_knytning", typeof(string)));
				table_temp.Columns.Add(new DataColumn("rev", typeof(string)));
				try
				{
					// The extra ida_fetched column exists only when the IDAINT module check
					// passes. A failing check just leaves it out.
					if (cStartData.CheckModule("IDAINT"))
					{
						table_temp.Columns.Add(new DataColumn("ida_fetched", typeof(string)));
					}
				}
				catch (Exception)
				{ }				
 
				ds_object.Tables.Add(table_temp);
			}
			catch(Exception)
			{}
		}

		/// <summary>
		/// Adds one unsaved relation row to table s_tablename and creates the table first if
		/// needed. reltype comes from the category s_cat and the table name. The second id is
		/// insertnode.NodeCode when a node is given, otherwise s_obj2. For document-revision nodes
		/// it is the node's parent, and the revision number is looked up. Nothing is written to the
		/// database here; Save_objekt_rel_insert does that.
		/// </summary>
		public string InsertNewRow_objekt_rel(ref DataSet ds, string s_obj1, string s_obj2, string s_cat, string s_var, 
			cNodeType insertnode, string s_tablename)
		{
			string s_status = "OK";
			try
			{
				string s_objid2 = "0" ; 
				if(insertnode != null)
				{
					s_objid2 = insertnode.NodeCode ; 
				}
				else
				{
					s_objid2 = s_obj2 ; 
				}
				string s_type ; 
				DataRow rowInsert ; 
				// Folder-style categories: reltype is DOCFOLDER, or DOC_DOC on objekt_rel_dd, with
				// dyn_knytning "J".
				if(s_cat == "D" || s_cat == "I" || s_cat == "MD" || s_cat == "MDM" || s_cat == "M" || 
					s_cat == "AVDM" || s_cat == "AVDMD")
				{
					s_type = "DOCFOLDER" ; 
					if(s_tablename == "objekt_rel_dd")
					{
						s_type = "DOC_DOC" ; 
					}
					if(ds.Tables[s_tablename] == null)
					{
						ObjRelDataSet(ref ds, s_tablename);
					}
					rowInsert = ds.Tables[s_tablename].NewRow() ; 
					rowInsert["objectid1"] = s_obj1 ; 
					rowInsert["objectid2"] = s_objid2 ; 
					rowInsert["reltype"] = s_type ; 
					rowInsert["dyn_knytning"] = "J" ; 
					ds.Tables[s_tablename].Rows.Add(rowInsert);
				}
				else if(s_cat == "F" || s_cat == "A")
				{
					// F and A give DEF_DOC, or DEF_IMAGE when the target table is objekt_rel_i.
					// EXTOBJ and ANALYSE below follow the same pattern with TEK_ and ANA_.
					if(ds.Tables[s_tablename] == null)
					{
						ObjRelDataSet(ref ds, s_tablename);
					}
					s_type = "DEF_DOC" ;
					if(s_tablename == "objekt_rel_i")
					{
						s_type = "DEF_IMAGE" ; 
					}
					rowInsert = ds.Tables[s_tablename].NewRow() ; 
					rowInsert["objectid1"] = s_obj1 ; 
					rowInsert["objectid2"] = s_objid2 ; 
					rowInsert["reltype"] = s_type ; 
					ds.Tables[s_tablename].Rows.Add(rowInsert);
				}
				else if(s_cat == "EXTOBJ")
				{
					if(ds.Tables[s_tablename] == null)
					{
						ObjRelDataSet(ref ds, s_tablename);
					}
					s_type = "TEK_DOC" ;
					if(s_tablename == "objekt_rel_i")
					{
						s_type = "TEK_IMAGE" ; 
					}
					rowInsert = ds.Tables[s_tablename].NewRow() ; 
					rowInsert["objectid1"] = s_obj1 ; 
					rowInsert["objectid2"] = s_objid2 ; 
					rowInsert["reltype"] = s_type ; 
					ds.Tables[s_tablename].Rows.Add(rowInsert);
				}
				else if(s_cat == "ANALYSE")
				{
					if(ds.Tables[s_tablename] == null)
					{
						ObjRelDataSet(ref ds, s_tablename);
					}
					s_type = "ANA_DOC" ;
					if(s_tablename == "objekt_rel_i")
					{
						s_type = "ANA_IMAGE" ; 
					}
					rowInsert = ds.Tables[s_tablename].NewRow() ; 
					rowInsert["objectid1"] = s_obj1 ; 
					rowInsert["objectid2"] = s_objid2 ; 
					rowInsert["reltype"] = s_type ; 
					ds.Tables[s_tablename].Rows.Add(rowInsert);
				}
				else if(s_cat == "RESTJOB")
				{
					if(ds.Tables[s_tablename] == null)
					{
						ObjRelDataSet(ref ds, s_tablename);
					}
					rowInsert = ds.Tables[s_tablename].NewRow() ; 
					rowInsert["objectid1"] = s_obj1 ; 
					rowInsert["objectid2"] = s_objid2 ; 
					rowInsert["reltype"] = "RESTJOB" ; 
					ds.Tables[s_tablename].Rows.Add(rowInsert);
				}
				else if(s_cat == "LEV")
				{
					if(ds.Tables[s_tablename] == null)
					{
						ObjRelDataSet(ref ds, s_tablename);
					}
					// A node whose RowType is t250dok_revisjon (any case) points at one revision.
					// The relation is made to its parent node, rev is set to that revision's
					// number, and dyn_knytning is "N". If the lookup returns an empty number, no
					// row is added and the status stays "OK".
					if(insertnode.RowType != null && insertnode.RowType.ToLower() == "t250dok_revisjon")
					{
						s_objid2 = insertnode.ParentNodeCode ; 
						string s_revnr = "" ; 
						s_status = cDocument.GetDocRevNumber(activeconn, insertnode.NodeCode, ref s_revnr) ; 
						if(s_status != "OK")
						{
							throw new cDBException(s_status) ; 
						}
						if(s_revnr != "")
						{
							rowInsert = ds.Tables[s_tablename].NewRow() ; 
							rowInsert["objectid1"] = s_obj1 ; 
							rowInsert["objectid2"] = s_objid2 ; 
							rowInsert["reltype"] = "LEV_DOC" ; 
							rowInsert["dyn_knytning"] = "N" ; 
							rowInsert["rev"] = s_revnr ; 
							ds.Tables[s_tablename].Rows.Add(rowInsert);
						}
					}
					else
					{
						// Any other node gets a row with dyn_knytning "J" and rev 0.
						rowInsert = ds.Tables[s_tablename].NewRow() ; 
						rowInsert["objectid1"] = s_obj1 ; 
						rowInsert["objectid2"] = s_objid2 ; 
						rowInsert["reltype"] = "LEV_DOC" ; 
						rowInsert["dyn_knytning"] = "J" ; 
						rowInsert["rev"] = 0 ; 
						ds.Tables[s_tablename].Rows.Add(rowInsert);
					}
				}
				else if(s_cat == "PROSJ")
				{
					if(ds.Tables[s_tablename] == null)
					{
						ObjRelDataSet(ref ds, s_tablename);
					}
					// For PROSJ, and likewise PERS below, the image table gets a plain _IMG row.
					// Other tables use the same revision handling as LEV, with PROSJ_DOC or
					// PERS_DOC.
					if(s_tablename == "objekt_rel_i")
					{
						rowInsert = ds.Tables[s_tablename].NewRow() ; 
						rowInsert["objectid1"] = s_obj1 ; 
						rowInsert["objectid2"] = s_objid2 ; 
						rowInsert["reltype"] = "PROSJ_IMG" ; 
						ds.Tables[s_tablename].Rows.Add(rowInsert);
					}
					else
					{
						if(insertnode.RowType != null && insertnode.RowType.ToLower() == "t250dok_revisjon")
						{
							s_objid2 = insertnode.ParentNodeCode ; 
							string s_revnr = "" ; 
							s_status = cDocument.GetDocRevNumber(activeconn, insertnode.NodeCode, ref s_revnr) ; 
							if(s_status != "OK")
							{
								throw new cDBException(s_status) ; 
							}
							if(s_revnr != "")
							{
								rowInsert = ds.Tables[s_tablename].NewRow() ; 
								rowInsert["objectid1"] = s_obj1 ; 
								rowInsert["objectid2"] = s_objid2 ; 
								rowInsert["reltype"] = "PROSJ_DOC" ; 
								rowInsert["dyn_knytning"] = "N" ; 
								rowInsert["rev"] = s_revnr ; 
								ds.Tables[s_tablename].Rows.Add(rowInsert);
							}
						}
						else
						{
							rowInsert = ds.Tables[s_tablename].NewRow() ; 
							rowInsert["objectid1"] = s_obj1 ; 
							rowInsert["objectid2"] = s_objid2 ; 
							rowInsert["reltype"] = "PROSJ_DOC" ; 
							rowInsert["dyn_knytning"] = "J" ; 
							rowInsert["rev"] = 0 ; 
							ds.Tables[s_tablename].Rows.Add(rowInsert);
						}
					}
				}
				else if(s_cat == "PERS")
				{
					if(ds.Tables[s_tablename] == null)
					{
						ObjRelDataSet(ref ds, s_tablename);
					}
					if(s_tablename == "objekt_rel_i")
					{
						rowInsert = ds.Tables[s_tablename].NewRow() ; 
						rowInsert["objectid1"] = s_obj1 ; 
						rowInsert["objectid2"] = s_objid2 ; 
						rowInsert["reltype"] = "PERS_IMG" ; 
						ds.Tables[s_tablename].Rows.Add(rowInsert);
					}
					else
					{
						if(insertnode.RowType != null && insertnode.RowType.ToLower() == "t250dok_revisjon")
						{
							s_objid2 = insertnode.ParentNodeCode ; 
							string s_revnr = "" ; 
							s_status = cDocument.GetDocRevNumber(activeconn, insertnode.NodeCode, ref s_revnr) ; 
							if(s_status != "OK")
							{
								throw new cDBException(s_status) ; 
							}
							if(s_revnr != "")
							{
								rowInsert = ds.Tables[s_tablename].NewRow() ; 
								rowInsert["objectid1"] = s_obj1 ; 
								rowInsert["objectid2"] = s_objid2 ; 
								rowInsert["reltype"] = "PERS_DOC" ; 
								rowInsert["dyn_knytning"] = "N" ; 
								rowInsert["rev"] = s_revnr ; 
								ds.Tables[s_tablename].Rows.Add(rowInsert);
							}
						}
						else
						{
							rowInsert = ds.Tables[s_tablename].NewRow() ; 
							rowInsert["objectid1"] = s_obj1 ; 
							rowInsert["objectid2"] = s_objid2 ; 
							rowInsert["reltype"] = "PERS_DOC" ; 
							rowInsert["dyn_knytning"] = "J" ; 
							rowInsert["rev"] = 0 ; 
							ds.Tables[s_tablename].Rows.Add(rowInsert);
						}
					}
				}
				else
				{
					// For any other category on a table other than _d or _i, reltype stays empty.
					s_type = "" ; 
					// The reltype is built from the category itself. Example: category "XYZ" on
					// objekt_rel_d gives "XYZ_DOC", and on objekt_rel_i gives "XYZ_IMAGE".
					if(s_tablename == "objekt_rel_d")
					{
						s_type = s_cat + "_DOC" ; 
					}
					else if(s_tablename == "objekt_rel_i")
					{
						s_type = s_cat + "_IMAGE" ; 
					}
					if(ds.Tables[s_tablename] == null)
					{
						ObjRelDataSet(ref ds, s_tablename);
					}
					rowInsert = ds.Tables[s_tablename].NewRow() ; 
					rowInsert["objectid1"] = s_obj1 ; 
					rowInsert["objectid2"] = s_objid2 ; 
					rowInsert["reltype"] = s_type ; 
					ds.Tables[s_tablename].Rows.Add(rowInsert);
				}
			}
			catch(Exception e)
			{
				// Exceptions of every kind, including the cDBException raised after a failed
				// revision lookup, land here, so the status is e.Message rather than JTMessage.
				s_status = e.Message ; 
			}
			return s_status ; 
		}

		/// <summary>
		/// Updates the objekt_rel rows between sobjectid and its parent after a tree event. Copy
		/// and Link add a row under snewparent. Move deletes the soldparent row and adds one under
		/// snewparent. Delete only removes the soldparent row. Trace for Move with old parent 10,
		/// new parent 20 and object 5: the row (10, 5) is loaded and marked deleted, and a row (20,
		/// 5) is added. The insert runs first, then the delete. Only cDBException is caught here,
		/// so other exceptions reach the caller.
		/// </summary>
		public static string UpdateRelation(cDBConn conn, string sobjectid, string snewparent, string soldparent, 
                                                 string s_event, string s_nodetype)
		{
			string s_status = "OK";
			try
			{
				bool fill = false;
				bool delete = false;
				// An unrecognised event leaves both flags false, but the empty-table rule below
				// can still switch fill on.
				if(s_event == "Copy" || s_event == "Link")
				{
					fill = true;
					delete = false;
				}
				else if(s_event == "Move")
				{
					fill = true;
					delete = true;
				}
				else if( s_event == "Delete")
				{
					fill = false;
					delete = true;
				}

				// A fresh cRelTables over the same connection supplies the empty objekt_rel table
				// and the commands. table_changed is the DataSet's first table, which is that
				// objekt_rel table.
				DataSet ds_rel = new DataSet();
				DataTable table_changed;
				cRelTables tabmethods = new cRelTables(conn);
				tabmethods.ObjRelDataSet(ref ds_rel);
                table_changed = ds_rel.Tables[0];
                // When soldparent is null, no rows are loaded. The table stays empty, so the rule
                // below forces an insert for every event except Delete.
                if (soldparent != null)
                {
                    s_status = "OK";
                    s_status = conn.GetDataSet(ref ds_rel, "objekt_rel", "select objectid1, objectid2, rev, reltype, dyn_knytning from objekt_rel where objectid1 = " + SqlId(soldparent) + " and objectid2 = " + SqlId(sobjectid));
                    if (s_status != "OK") { throw new cDBException(s_status); }
                }
				if(delete)
				{
					if(table_changed != null && table_changed.Rows.Count > 0)
					{
						for(int i = 0 ; i < table_changed.Rows.Count ; i++)
						{
							table_changed.Rows[i].Delete();
						}
					}
				}
				// If no existing relation was found, the object is linked under snewparent even
				// for Move or an unknown event, so it is not left without a parent.
				if(ds_rel.Tables[0].Rows.Count == 0 && s_event != "Delete")
				{
					fill = true ; 
				}
				if(fill)
				{
					DataRow rowInsert;
                    // JOBBSPES nodes are linked as JOBFOLDER, and every other node type as
                    // DOCFOLDER.
                    if (s_nodetype == "JOBBSPES")
					{
						rowInsert = table_changed.NewRow() ; 
						rowInsert["objectid1"] = snewparent ; 
						rowInsert["objectid2"] = sobjectid ; 
						rowInsert["reltype"] = "JOBFOLDER" ; 
						table_changed.Rows.Add(rowInsert);
					}
					else
					{
						rowInsert = table_changed.NewRow() ; 
						rowInsert["objectid1"] = snewparent ; 
						rowInsert["objectid2"] = sobjectid ; 
						rowInsert["reltype"] = "DOCFOLDER" ; 
						table_changed.Rows.Add(rowInsert);
					}
				}
				// Each command is prepared immediately before its own call, because activeconn
				// holds the command that was set last.
				if(ds_rel.HasChanges(DataRowState.Added))
				{
					tabmethods.SetObjRel_InsertCommand() ; 
					s_status = conn.InsertIntoTable(ref table_changed) ; 
					if(s_status != "OK")
					{
						throw new cDBException(s_status) ; 
					}
				}
				if(ds_rel.HasChanges(DataRowState.Deleted))
				{
					tabmethods.SetObjRel_DeleteCommand() ; 
					s_status = conn.DeleteFromTable(ref table_changed) ; 
					if(s_status != "OK")
					{
						throw new cDBException(s_status) ; 
					}
				}
			}
			catch(cDBException e)
			{
				s_status = e.JTMessage ; 
			}
			return s_status ; 
		}
		/// <summary>
		/// Deletes every objekt_rel row for one pair of ids inside its own transaction and commits
		/// only when the delete reports "OK".
		/// </summary>
		public string DeleteOneRow_ObjRel(string s_objectid1, string s_objectid2)
		{
			string sStatus = "OK";
			try
			{
				// The transaction starts before SqlId runs, so an invalid id also reaches the
				// catch that rolls back.
				activeconn.BeginTransaction();
				string s_dyn  = "delete from objekt_rel where objectid1 = " + SqlId(s_objectid1) + " and objectid2 = " + SqlId(s_objectid2);
				activeconn.NewDeleteCommand(s_dyn);
				int i_countaffectedrows = 0;
				sStatus =  activeconn.ExecuteDeleteSQL(ref i_countaffectedrows);
				if(sStatus != "OK")
				{
					throw new cDBException(sStatus) ; 
				}
				activeconn.Commit();
			}
			catch(cDBException e)
			{
				sStatus = e.JTMessage;
				activeconn.Rollback();
			}
			catch(Exception e)
			{
				sStatus = e.Message;
				activeconn.Rollback();
			}
			return sStatus;
		}

		/// <summary>
		/// The stored select text for t85budsjett, returned as is.
		/// </summary>
		public string Select_t85budsjett
		{
			get{ return sel_t85budsjett ; }
		}
		#endregion

		#region Table_t85budsjett
		/// <summary>
		/// Loads the budget lines of object s_nodecode into table s_tablename. It joins each line
		/// to t245budsjettrevisjon on year, period and revision to add that revision's laast value.
		/// Lines with no matching revision row are not returned by this inner join. The ordering
		/// groups rows by year, period and revision, then by account, firm, person and cost place.
		/// </summary>
		internal string GetBudget(ref DataSet ds_object, string s_tablename, string s_nodecode)
		{
			string s_status = "OK";
			try
			{
				string s_sql = "select t85.objid, t85.aar, t85.periode, t85.rev, t85.indeks, t85.konto, t85.kostnadssted, t85.firma_k, t85.person_k, " ; 
				s_sql += "t85.bsum, t85.valuta, t85.forbrukt, t85.merknad, t85.prosj_ref, t245.laast from t85budsjett t85, t245budsjettrevisjon t245 where" ; 
				s_status = activeconn.GetDataSet(ref ds_object, s_tablename,s_sql  +  
					" t85.aar = t245.aar and t85.periode = t245.periode and t85.rev = t245.rev and t85.objid = " + SqlId(s_nodecode) +
					" order by t85.aar, t85.periode, t85.rev, t85.konto, t85.firma_k, t85.person_k, t85.kostnadssted");
				if(s_status != "OK")
				{
					throw new cDBException(s_status);
				}
			}
			catch(cDBException e)
			{
				s_status = e.JTMessage;
			}
			catch(Exception e)
			{
				s_status = e.Message;
			}
			finally
			{
			}
			return s_status ; 
		}
		/// <summary>
		/// Prepares the keyed delete on activeconn, identifying a row by objid and indeks. Setup
		/// errors are swallowed, so a failure shows only when the delete runs.
		/// </summary>
		public void Set_t85budsjett_DeleteCommand()
		{
			try
			{
				string sql = "Delete from  t85budsjett where objid = ? and indeks = ?";
				activeconn.NewDeleteCommand(sql);
				activeconn.NewParameterOld("Delete", "objid", "int", 0) ; 
				activeconn.NewParameterOld("Delete","indeks", "int", 0);
			}
			catch(Exception)
			{}
		}
		/// <summary>
		/// The parameters are registered in the same order as the column list and its ? markers.
		/// OleDb placeholders are positional, so changing one side without the other would bind
		/// values to the wrong columns.
		/// </summary>
		public void Set_t85budsjett_InsertCommand()
		{
			try
			{
				string sql = "Insert into t85budsjett (objid, aar, periode, rev, indeks, konto, kostnadssted, firma_k, person_k, bsum, valuta, forbrukt, merknad, prosj_ref) values (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";
				activeconn.NewInsertCommand(sql);
				activeconn.NewParameter("Insert", "objid", "int", 0) ; 
				activeconn.NewParameter("Insert","aar", "int", 0);
				activeconn.NewParameter("Insert","periode", "int", 0);
				activeconn.NewParameter("Insert","rev", "int", 0);
				activeconn.NewParameter("Insert", "indeks", "int", 0) ; 
				activeconn.NewParameter("Insert","konto", "varchar2", 30);
				activeconn.NewParameter("Insert","kostnadssted", "varchar2", 30);
				activeconn.NewParameter("Insert","firma_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "person_k", "varchar2", 10) ; 
				activeconn.NewParameter("Insert","bsum", "double", 0);
				activeconn.NewParameter("Insert","valuta", "varchar2", 3);
				activeconn.NewParameter("Insert","forbrukt", "double", 0);
				activeconn.NewParameter("Insert","merknad", "varchar2", 2000);
				activeconn.NewParameter("Insert","prosj_ref", "varchar2", 30);
			}
			catch(Exception)
			{}
		}
		/// <summary>
		/// The SET list takes current values, including new objid and indeks. The WHERE pair is
		/// registered last with NewParameterOld, matching the final two ? markers, so a row can be
		/// found even when its key columns were changed.
		/// </summary>
		public void Set_t85budsjett_UpdateCommand()
		{
			try
			{
				string sql = "Update t85budsjett set objid = ?, aar = ?, periode = ?, rev = ?, indeks = ?, konto = ?, kostnadssted = ?, firma_k = ?, person_k = ?, bsum = ?, valuta = ?, forbrukt = ?, merknad = ?, prosj_ref = ? where objid = ? and indeks = ?";
				activeconn.NewUpdateCommand(sql);
				activeconn.NewParameterNew("Update", "objid", "int", 0) ; 
				activeconn.NewParameter("Update","aar", "int", 0);
				activeconn.NewParameter("Update","periode", "int", 0);
				activeconn.NewParameter("Update","rev", "int", 0);
				activeconn.NewParameterNew("Update", "indeks", "int", 0) ; 
				activeconn.NewParameter("Update","konto", "varchar2", 30);
				activeconn.NewParameter("Update","kostnadssted", "varchar2", 30);
				activeconn.NewParameter("Update","firma_k", "varchar2", 30);
				activeconn.NewParameter("Update", "person_k", "varchar2", 10) ; 
				activeconn.NewParameter("Update","bsum", "double", 0);
				activeconn.NewParameter("Update","valuta", "varchar2", 3);
				activeconn.NewParameter("Update","forbrukt", "double", 0);
				activeconn.NewParameter("Update","merknad", "varchar2", 2000);
				activeconn.NewParameter("Update","prosj_ref", "varchar2", 30);
				activeconn.NewParameterOld("Update", "objid", "int", 0) ; 
				activeconn.NewParameterOld("Update","indeks", "int", 0);
			}
			catch(Exception)
			{}
		}
		/// <summary>
		/// Creates the in-memory budget table in the shape the budget routines use.
		/// </summary>
		public void t85budsjett_DataSet(ref DataSet ds_object, string s_tablename)
		{
			DataTable t_new = new DataTable(s_tablename);
			t_new.Columns.Add(new DataColumn("objid", typeof(int)));
			t_new.Columns.Add(new DataColumn("aar", typeof(int)));
			t_new.Columns.Add(new DataColumn("periode", typeof(int)));
			t_new.Columns.Add(new DataColumn("rev", typeof(int)));
			t_new.Columns.Add(new DataColumn("indeks", typeof(int)));
			t_new.Columns.Add(new DataColumn("konto", typeof(string)));
			t_new.Columns.Add(new DataColumn("kostnadssted", typeof(string)));
			t_new.Columns.Add(new DataColumn("person_k", typeof(string)));
			t_new.Columns.Add(new DataColumn("firma_k", typeof(string)));
			t_new.Columns.Add(new DataColumn("bsum", typeof(double)));
			t_new.Columns.Add(new DataColumn("valuta", typeof(string)));
			t_new.Columns.Add(new DataColumn("forbrukt", typeof(double))) ; 
			t_new.Columns.Add(new DataColumn("merknad", typeof(string)));
			t_new.Columns.Add(new DataColumn("prosj_ref", typeof(string)));
			// The columns k1 to k10, uts_navn and uts_kategori have no place in the insert or
			// update SQL, so values put in them are not saved by those commands.
			t_new.Columns.Add(new DataColumn("k1", typeof(string)));
			t_new.Columns.Add(new DataColumn("k2", typeof(string)));
			t_new.Columns.Add(new DataColumn("k3", typeof(string)));
			t_new.Columns.Add(new DataColumn("k4", typeof(string)));
			t_new.Columns.Add(new DataColumn("k5", typeof(string)));
			t_new.Columns.Add(new DataColumn("k6", typeof(string)));
			t_new.Columns.Add(new DataColumn("k7", typeof(string)));
			t_new.Columns.Add(new DataColumn("k8", typeof(string)));
			t_new.Columns.Add(new DataColumn("k9", typeof(string)));
			t_new.Columns.Add(new DataColumn("k10", typeof(string)));
			t_new.Columns.Add(new DataColumn("uts_navn", typeof(string)));
			t_new.Columns.Add(new DataColumn("uts_kategori", typeof(string)));
			ds_object.Tables.Add(t_new);
		}
		/// <summary>
		/// Adds a blank budget line for categories U and ADM only; other categories add nothing and
		/// return "OK". firma_k is always "INTERN".
		/// </summary>
		public string InsertNewRow_t85budsjett(ref DataSet ds, string s_obj, string s_cat, string s_var)
		{
			string s_status = "OK";
			try
			{
				if(s_cat == "U" || s_cat == "ADM")
				{
					if(ds.Tables["t85budsjett"] == null)
					{
						t85budsjett_DataSet(ref ds, "t85budsjett");
					}
					DataRow rowinsert = ds.Tables["t85budsjett"].NewRow() ; 
					rowinsert["objid"] = s_obj ; 
					rowinsert["firma_k"] = "INTERN" ; 
					// For every CustomerID except "2001", account, cost place and person start as
					// "%". For "2001" they stay null.
					if(cStartData.CustomerID != "2001")
					{
						rowinsert["konto"] = "%" ; 
						rowinsert["kostnadssted"] = "%" ; 
						rowinsert["person_k"] = "%" ; 
					}
					ds.Tables["t85budsjett"].Rows.Add(rowinsert);
				}
			}
			catch(cDBException e)
			{
				s_status = e.JTMessage;
			}
			catch(Exception e)
			{
				s_status = e.Message;
			}
			return s_status ; 
		}
		#endregion

		#region Table_t15erstatnings_del
		public string Select_t15erstatnings_del
		{
			get {return sel_t15erstatnings_del ; }
		}

		/// <summary>
		/// Keyed delete by objid and resdel_k, prepared in the same way as the budget commands.
		/// </summary>
		public void Set_t15erstatnings_del_DeleteCommand()
		{
			try
			{
				string sql = "Delete from t15erstatnings_del where objid = ? and resdel_k = ?";
				activeconn.NewDeleteCommand(sql);
				activeconn.NewParameterOld("Delete", "objid", "int", 0) ; 
				activeconn.NewParameterOld("Delete","resdel_k", "varchar2", 255);
			}
			catch(Exception)
			{}
		}
		public void Set_t15erstatnings_del_InsertCommand()
		{
			try
			{
				string sql = "Insert into t15erstatnings_del (objid, resdel_k, antall) values (?, ?, ?)";
				activeconn.NewInsertCommand(sql);
				activeconn.NewParameter("Insert", "objid", "int", 0) ; 
				activeconn.NewParameter("Insert","resdel_k", "varchar2", 255);
				activeconn.NewParameter("Insert","antall", "int", 0);
			}
			catch(Exception)
			{}
		}
		/// <summary>
		/// The new values of both key columns are set alongside antall, and the last two markers
		/// hold the values that locate the row.
		/// </summary>
		public void Set_t15erstatnings_del_UpdateCommand()
		{
			try
			{
				string sql = "Update t15erstatnings_del set objid = ?, resdel_k = ?, antall = ? where objid = ? and resdel_k = ?";
				activeconn.NewUpdateCommand(sql);
				activeconn.NewParameterNew("Update", "objid", "int", 0) ; 
				activeconn.NewParameterNew("Update","resdel_k", "varchar2", 255);
				activeconn.NewParameter("Update","antall", "int", 0);
				activeconn.NewParameterOld("Update", "objid", "int", 0) ; 
				activeconn.NewParameterOld("Update","resdel_k", "varchar2", 255);
			}
			catch(Exception)
			{}
		}
		/// <summary>
		/// Builds the three-column in-memory table that the t15erstatnings_del routines fill.
		/// </summary>
		public void t15erstatnings_del_DataSet(ref DataSet ds_object, string s_tablename)
		{
			DataTable t_new = new DataTable(s_tablename);
			t_new.Columns.Add(new DataColumn("objid", typeof(int)));
			t_new.Columns.Add(new DataColumn("resdel_k", typeof(string)));
			t_new.Columns.Add(new DataColumn("antall", typeof(int)));
			ds_object.Tables.Add(t_new);
		}
		/// <summary>
		/// Only category "U" gets a starter row, with objid set and resdel_k and antall left empty.
		/// Other categories return "OK" without adding anything.
		/// </summary>
		public string InsertNewRow_t15erstatnings_del(ref DataSet ds, string s_obj, string s_cat, string s_var)
		{
			string s_status = "OK";
			try
			{
				if(s_cat == "U")
				{
					if(ds.Tables["t15erstatnings_del"] == null)
					{
						t15erstatnings_del_DataSet(ref ds, "t15erstatnings_del");
					}
					DataRow rowinsert = ds.Tables["t15erstatnings_del"].NewRow() ; 
					rowinsert["objid"] = s_obj ; 
					ds.Tables["t15erstatnings_del"].Rows.Add(rowinsert);
				}
			}
			catch(cDBException e)
			{
				s_status = e.JTMessage;
			}
			catch(Exception e)
			{
				s_status = e.Message;
			}
			return s_status ; 
		}
		/// <summary>
		/// Fills in one key on new rows, then inserts every Added row of t15erstatnings_del. When
		/// s_objid is given, only empty objid fields are filled and s_resdel is ignored. When
		/// s_objid is null, empty resdel_k fields get s_resdel. Example: s_objid null, s_resdel
		/// "R1", and a new row with resdel_k empty, so the row is saved with resdel_k "R1".
		/// </summary>
		public string Save_t15erstatnings_del_insert(ref DataSet ds, string s_objid, string s_resdel)
		{
			string s_status = "OK" ; 
			try
			{
				DataTable table_changed = ds.Tables["t15erstatnings_del"];
				if(table_changed != null)
				{
					DataRow rowchanged ; 
					for(int i = 0 ; i < table_changed.Rows.Count ; i++)
					{
						rowchanged = table_changed.Rows[i] ; 
						if(rowchanged.RowState == DataRowState.Added)
						{
							// Unlike the relation save, an existing value is never overwritten,
							// and "0" counts as set.
							if(s_objid != null)
							{
								if(rowchanged["objid"].ToString().Length == 0)
								{
									rowchanged["objid"] = s_objid ; 
								}
							}
							else if(s_resdel != null)
							{
								if(rowchanged["resdel_k"].ToString().Length == 0)
								{
									rowchanged["resdel_k"] = s_resdel ; 
								}
							}
							rowchanged.EndEdit();
						}
					}
					Set_t15erstatnings_del_InsertCommand() ; 
					s_status = activeconn.InsertIntoTable(ref table_changed) ; 
					if(s_status != "OK")
					{
						throw new cDBException(s_status) ; 
					}
				}
			}
			catch(cDBException e)
			{
				s_status = e.JTMessage ; 
			}
			catch(Exception e)
			{
				s_status = e.Message ; 
			}
			finally
			{
			}
			return s_status ; 
		}
		#endregion

		#region Table_t135ressurser
		public string Select_t135ressurser
		{
			get{ return sel_t135ressurser ; }
		}
		/// <summary>
		/// Loads every resource type ("All") for the object.
		/// </summary>
		public string GetResources(ref DataSet ds_object, bool b_allresinonelist, string s_objectid) 
		{
			return GetResources(ref ds_object, b_allresinonelist, s_objectid, "All");
		}
		/// <summary>
		/// Loads t135ressurser rows for one object, one query per resource letter: P, R, D, E, V,
		/// S, K and B. "All" runs all eight queries, and any other unknown letter runs none and
		/// returns "OK". With b_allresinonelist true, each query loads into the one table
		/// t135ressurser. Otherwise each letter goes to its own table, such as t135ressurser_p or
		/// t135ressurser_r. The first failing query stops the method and returns its message.
		/// </summary>
		public string GetResources(ref DataSet ds_object, bool b_allresinonelist, string s_objectid, string s_restype)
		{
			string s_status = "OK";
			try
			{
				string s_table = "t135ressurser";
				if(s_restype == "All" || s_restype == "P")
				{
					// s_table keeps its last value, so the suffix chosen here holds only until the
					// next block changes it.
					if(!b_allresinonelist)
					{
						s_table = "t135ressurser_p" ; 
					}
                    s_status = activeconn.GetDataSet(ref ds_object, s_table, Select_t135ressurser + " where restype = 'P' and objectid = " + SqlId(s_objectid));
					if(s_status != "OK")
					{
						throw new cDBException(s_status);
					}
                    // When only P is asked for, with separate lists and the NISOko setting on, the
                    // R rows are also loaded into t135ressurser_r.
                    if (s_restype == "P" && !b_allresinonelist && cStartData.NISOko)
                    {
                        s_table = "t135ressurser_r";
                        s_status = activeconn.GetDataSet(ref ds_object, s_table, Select_t135ressurser + " where restype = 'R' and objectid = " + SqlId(s_objectid));
                        if (s_status != "OK")
                        {
                            throw new cDBException(s_status);
                        }
                    }
				}
				if(s_restype == "All" || s_restype == "R")
				{
					if(!b_allresinonelist)
					{
						s_table = "t135ressurser_r" ; 
					}
                    s_status = activeconn.GetDataSet(ref ds_object, s_table, Select_t135ressurser + " where restype = 'R' and objectid = " + SqlId(s_objectid));
					if(s_status != "OK")
					{
						throw new cDBException(s_status);
					}
				}
				if(s_restype == "All" || s_restype == "D")
				{
					if(!b_allresinonelist)
					{
						s_table = "t135ressurser_d" ; 
					}
                    s_status = activeconn.GetDataSet(ref ds_object, s_table, Select_t135ressurser + " where restype = 'D' and objectid = " + SqlId(s_objectid));
					if(s_status != "OK")
					{
						throw new cDBException(s_status);
					}
				}
				if(s_restype == "All" || s_restype == "E")
				{
					if(!b_allresinonelist)
					{
						s_table = "t135ressurser_e" ; 
					}
                    s_status = activeconn.GetDataSet(ref ds_object, s_table, Select_t135ressurser + " where restype = 'E' and objectid = " + SqlId(s_objectid));
					if(s_status != "OK")
					{
						throw new cDBException(s_status);
					}
				}
				if(s_restype == "All" || s_restype == "V")
				{
					if(!b_allresinonelist)
					{
						s_table = "t135ressurser_v" ; 
					}
                    s_status = activeconn.GetDataSet(ref ds_object, s_table, Select_t135ressurser + " where restype = 'V' and objectid = " + SqlId(s_objectid));
					if(s_status != "OK")
					{
						throw new cDBException(s_status);
					}
				}
				if(s_restype == "All" || s_restype == "S")
				{
					if(!b_allresinonelist)
					{
						s_table = "t135ressurser_s" ; 
					}
                    s_status = activeconn.GetDataSet(ref ds_object, s_table, Select_t135ressurser + " where restype = 'S' and objectid = " + SqlId(s_objectid));
					if(s_status != "OK")
					{
						throw new cDBException(s_status);
					}
				}
				if(s_restype == "All" || s_restype == "K")
				{
					if(!b_allresinonelist)
					{
						s_table = "t135ressurser_k" ; 
					}
                    s_status = activeconn.GetDataSet(ref ds_object, s_table, Select_t135ressurser + " where restype = 'K' and objectid = " + SqlId(s_objectid));
					if(s_status != "OK")
					{
						throw new cDBException(s_status);
					}
				}
				// The B block is the last one. When b_allresinonelist is true, all eight letters
				// end up in the same t135ressurser table.
				if(s_restype == "All" || s_restype == "B")
				{
					if(!b_allresinonelist)
					{
						s_table = "t135ressurser_b" ; 
					}
                    s_status = activeconn.GetDataSet(ref ds_object, s_table, Select_t135ressurser + " where restype = 'B' and objectid = " + SqlId(s_objectid));
					if(s_status != "OK")
					{
						throw new cDBException(s_status);
					}
				}
			}
			catch(cDBException e)
			{
				s_status = e.JTMessage;
			}
			catch(Exception e)
			{
				s_status = e.Message;
			}
			finally
			{
			}
			return s_status ; 
		}
		#endregion

	}
}
