/*
 * Builds and saves rows for object relations, budgets, replacement parts and resources, using
 * ADO.NET DataSets and the shared activeconn connection. The InsertNewRow_* methods create a
 * missing table through the matching *_DataSet or ObjRelDataSet method. They then add a prefilled
 * row that a later save writes. The Set_*_Command methods register SQL with ? markers on the
 * connection, so they must run before the connection's insert, update or delete call uses them.
 * Ids are concatenated into SQL only after IsNumericId accepts them, and most public methods
 * report "OK" or an error message as a string instead of throwing.
 */
using System;
using System.Data;
using CommonLibraries.DatabaseManager;
using System.Windows.Forms;
using FDVLib;

namespace FDVSQL
{
	public partial class cRelTables : IDisposable
	{
		#region InsertNewRow_objekt_rel
		/// <summary>
		/// Adds one pending relation row from s_obj1 to a child object in s_tablename, creating the
		/// table first if the DataSet lacks it; nothing reaches the database here. The category and
		/// the table name (objekt_rel_i, objekt_rel_d or objekt_rel_dd) decide the values of
		/// reltype, dyn_knytning and rev. Exceptions become the returned message, so "OK" means the
		/// row was added, or was skipped on purpose because the revision number was empty.
		/// </summary>
		public string InsertNewRow_objekt_rel(ref DataSet ds, string s_obj1, string s_obj2, string s_cat, string s_var, cNodeType insertnode, string s_tablename)
		{
			string s_retmsg = "OK";
			try
			{
				// The child id comes from the tree node when one is given, otherwise from s_obj2;
				// the revision branches below may replace it with the node's parent code.
				string s_child = "0";
				if(insertnode != null)
					s_child = insertnode.NodeCode;
				else
					s_child = s_obj2;

				if(s_cat == "D" || s_cat == "I" || s_cat == "MD" || s_cat == "MDM" || s_cat == "M" || s_cat == "AVDM" || s_cat == "AVDMD")
				{
					// Document-folder categories: objekt_rel_dd gets DOC_DOC, every other table
					// gets DOCFOLDER, and the link is marked dyn_knytning "J" with no revision.
					string s_reltype = "DOCFOLDER";
					if(s_tablename == "objekt_rel_dd")
						s_reltype = "DOC_DOC";
					if(ds.Tables[s_tablename] == null)
						ObjRelDataSet(ref ds, s_tablename);

					AddObjRelRow(ds, s_tablename, s_obj1, s_child, s_reltype, "J", null);
				}
				else if(s_cat == "F" || s_cat == "A")
				{
					if(ds.Tables[s_tablename] == null)
						ObjRelDataSet(ref ds, s_tablename);
					// DEF_IMAGE is used only for objekt_rel_i; every other table name gets
					// DEF_DOC.
					string s_reltype = "DEF_DOC";
					if(s_tablename == "objekt_rel_i")
						s_reltype = "DEF_IMAGE";

					AddObjRelRow(ds, s_tablename, s_obj1, s_child, s_reltype, null, null);
				}
				else if(s_cat == "EXTOBJ")
				{
					if(ds.Tables[s_tablename] == null)
						ObjRelDataSet(ref ds, s_tablename);
					// Same table-dependent choice as the F/A branch, with the TEK prefix.
					string s_reltype = "TEK_DOC";
					if(s_tablename == "objekt_rel_i")
						s_reltype = "TEK_IMAGE";

					AddObjRelRow(ds, s_tablename, s_obj1, s_child, s_reltype, null, null);
				}
				else if(s_cat == "ANALYSE")
				{
					if(ds.Tables[s_tablename] == null)
						ObjRelDataSet(ref ds, s_tablename);
					// Same table-dependent choice, with the ANA prefix.
					string s_reltype = "ANA_DOC";
					if(s_tablename == "objekt_rel_i")
						s_reltype = "ANA_IMAGE";

					AddObjRelRow(ds, s_tablename, s_obj1, s_child, s_reltype, null, null);
				}
				else if(s_cat == "RESTJOB")
				{
					if(ds.Tables[s_tablename] == null)
						ObjRelDataSet(ref ds, s_tablename);

					// RESTJOB uses one fixed reltype whatever the table.
					AddObjRelRow(ds, s_tablename, s_obj1, s_child, "RESTJOB", null, null);
				}
				else if(s_cat == "LEV")
				{
					if(ds.Tables[s_tablename] == null)
						ObjRelDataSet(ref ds, s_tablename);

					// insertnode must be non-null here because its RowType is read. A revision
					// node (row type t250dok_revisjon, any letter case) links to its parent
					// document rather than to itself. That link gets dyn_knytning "N" and the
					// revision number looked up from the node's own code.
					if(insertnode.RowType != null && insertnode.RowType.ToLower() == "t250dok_revisjon")
					{
						s_child = insertnode.ParentNodeCode;
						string s_rev = "";
						// A failed lookup ends the method with its message; an empty revision
						// string adds no row and leaves the result "OK".
						s_retmsg = cDocument.GetDocRevNumber(activeconn, insertnode.NodeCode, ref s_rev);
						if(s_retmsg != "OK")
						{
							throw new DatabaseException(s_retmsg);
						}
						if(s_rev != "")
							AddObjRelRow(ds, s_tablename, s_obj1, s_child, "LEV_DOC", "N", s_rev);
					}
					else
					{
						// Non-revision nodes get a dynamic link, "J", with rev 0.
						AddObjRelRow(ds, s_tablename, s_obj1, s_child, "LEV_DOC", "J", 0);
					}
				}
				else if(s_cat == "PROSJ" || s_cat == "PERS")
				{
					if(ds.Tables[s_tablename] == null)
						ObjRelDataSet(ref ds, s_tablename);

					// For the image table the reltype is the category plus "_IMG", e.g. PERS gives
					// PERS_IMG. That branch reads no RowType, so insertnode may be null there.
					// Other tables follow the LEV pattern with the category plus "_DOC".
					if(s_tablename == "objekt_rel_i")
					{
						AddObjRelRow(ds, s_tablename, s_obj1, s_child, s_cat + "_IMG", null, null);
					}
					else if(insertnode.RowType != null && insertnode.RowType.ToLower() == "t250dok_revisjon")
					{
						s_child = insertnode.ParentNodeCode;
						string s_rev = "";
						s_retmsg = cDocument.GetDocRevNumber(activeconn, insertnode.NodeCode, ref s_rev);
						if(s_retmsg != "OK")
						{
							throw new DatabaseException(s_retmsg);
						}
						if(s_rev != "")
							AddObjRelRow(ds, s_tablename, s_obj1, s_child, s_cat + "_DOC", "N", s_rev);
					}
					else
					{
						AddObjRelRow(ds, s_tablename, s_obj1, s_child, s_cat + "_DOC", "J", 0);
					}
				}
				else
				{
					// Any other category builds reltype from its own text: with s_cat "X",
					// objekt_rel_d gives "X_DOC" and objekt_rel_i gives "X_IMAGE"; any other table
					// name leaves reltype empty.
					string s_reltype = "";
					if(s_tablename == "objekt_rel_d")
						s_reltype = s_cat + "_DOC";
					else if(s_tablename == "objekt_rel_i")
						s_reltype = s_cat + "_IMAGE";

					if(ds.Tables[s_tablename] == null)
						ObjRelDataSet(ref ds, s_tablename);
					AddObjRelRow(ds, s_tablename, s_obj1, s_child, s_reltype, null, null);
				}
			}
			catch(Exception e)
			{
				s_retmsg = e.Message;
			}
			return s_retmsg;
		}

		/// <summary>
		/// The table must already hold objectid1, objectid2, reltype, dyn_knytning and rev columns.
		/// A null s_dyn or o_rev leaves that column unassigned, at its default value. The row is
		/// added in state Added, ready for a later insert.
		/// </summary>
		private static void AddObjRelRow(DataSet ds, string s_tablename, string s_obj1, string s_obj2, string s_reltype, string s_dyn, object o_rev)
		{
			DataRow newRow = ds.Tables[s_tablename].NewRow();
			newRow["objectid1"] = s_obj1;
			newRow["objectid2"] = s_obj2;
			newRow["reltype"] = s_reltype;
			if(s_dyn != null)
				newRow["dyn_knytning"] = s_dyn;
			if(o_rev != null)
				newRow["rev"] = o_rev;
			ds.Tables[s_tablename].Rows.Add(newRow);
		}
		#endregion

		/// <summary>
		/// Accepts whatever long.TryParse reads with the current culture, e.g. "42" or "-7", and
		/// rejects null, empty or "12a"; the id checks below run it before ids are placed into SQL
		/// text.
		/// </summary>
		private static bool IsNumericId(string s_id)
		{
			long l_id;
			return long.TryParse(s_id, out l_id);
		}

		#region UpdateRelation
		/// <summary>
		/// Applies a tree operation to the objekt_rel link between sobjectid and a parent. Copy and
		/// Link add a link to snewparent, Move removes the link to soldparent and adds one to
		/// snewparent, and Delete only removes the old link. Inserts are sent before deletes, each
		/// through a command set up on a new cRelTables over the same conn. Only DatabaseException
		/// becomes a returned message; other exceptions reach the caller.
		/// </summary>
		public static string UpdateRelation(DatabaseHandler conn, string sobjectid, string snewparent, string soldparent, string s_event, string s_nodetype)
		{
			string s_retmsg= "OK";
			try
			{
				bool b_insert = false;
				bool b_delete = false;

				// An unknown event leaves both flags false, so it inserts only when no existing
				// link row is found below.
				if(s_event == "Copy" || s_event == "Link")
				{
					b_insert = true;
					b_delete = false;
				}
				else if(s_event == "Move")
				{
					b_insert = true;
					b_delete = true;
				}
				else if(s_event == "Delete")
				{
					b_insert = false;
					b_delete = true;
				}

				DataSet ds = new DataSet();
				cRelTables objectrelation = new cRelTables(conn);
				objectrelation.ObjRelDataSet(ref ds);
				// All deletes, new rows and saves below work on this first table of ds.
				DataTable table = ds.Tables[0];

				if(soldparent != null)
				{
					s_retmsg = "OK";

					// With no old parent the select is skipped entirely.
					if(!IsNumericId(soldparent) || !IsNumericId(sobjectid))
					{
						throw new DatabaseException("Ugyldig objekt-id");
					}

					// Loads the existing link rows between the old parent and the object, which
					// Move or Delete then marks for deletion.
					string s_sel = "select objectid1, objectid2, rev, reltype, dyn_knytning from objekt_rel where objectid1 = " + soldparent + " and objectid2 = " + sobjectid;
					s_retmsg = conn.GetDataSet(ds, "objekt_rel", s_sel);
					if(s_retmsg != "OK")
					{
						throw new DatabaseException(s_retmsg);
					}
				}
				
				if(b_delete)
				{
					if(table != null)
					{
						if(table.Rows.Count > 0)
						{
							for(int i=0; i<table.Rows.Count; i++)
							{
								table.Rows[i].Delete();
							}
						}
					}
				}
				// A missing existing link turns any event but Delete into an insert, e.g. an
				// unknown event with no loaded row still adds the new link.
				if(ds.Tables[0].Rows.Count == 0 && s_event != "Delete")
					b_insert = true;

				if(b_insert)
				{					
					// JOBBSPES nodes are linked with reltype JOBFOLDER, all other node types with
					// DOCFOLDER; neither sets dyn_knytning or rev.
					if(s_nodetype == "JOBBSPES")
					{
						DataRow newrow = table.NewRow();
						newrow["objectid1"] = snewparent;
						newrow["objectid2"] = sobjectid;
						newrow["reltype"] = "JOBFOLDER";
						table.Rows.Add(newrow);
					}
					else
					{
						DataRow newrow = table.NewRow();
						newrow["objectid1"] = snewparent;
						newrow["objectid2"] = sobjectid;
						newrow["reltype"] = "DOCFOLDER";
						table.Rows.Add(newrow);
					}
					
				}
				// The insert command must be registered before InsertIntoTable, and likewise for
				// deletes; HasChanges keeps a call with nothing pending away from the database.
				if(ds.HasChanges(DataRowState.Added))
				{
					objectrelation.SetObjRel_InsertCommand();
					s_retmsg = conn.InsertIntoTable(table);
					if(s_retmsg != "OK")
					{
						throw new DatabaseException(s_retmsg);
					}
				}

				if(ds.HasChanges(DataRowState.Deleted))
				{
					objectrelation.SetObjRel_DeleteCommand();
					s_retmsg = conn.DeleteFromTable(table);
					if(s_retmsg != "OK")
					{
						throw new DatabaseException(s_retmsg);
					}
				}
			}
			catch(DatabaseException dbe)
			{
				s_retmsg = dbe.DatabaseMessage;
			}
			return s_retmsg;
		}
		#endregion

		#region DeleteOneRow_ObjRel
		/// <summary>
		/// Deletes every objekt_rel row linking s_objectid1 to s_objectid2 by direct SQL inside a
		/// transaction on activeconn. The transaction opens before the id check, so an invalid id
		/// or a failed delete is rolled back and its message returned. The deleted count is not
		/// inspected.
		/// </summary>
		public string DeleteOneRow_ObjRel(string s_objectid1, string s_objectid2)
		{
			string s_retmsg = "OK";
			try
			{
				activeconn.BeginTransaction();

				if(!IsNumericId(s_objectid1) || !IsNumericId(s_objectid2))
				{
					throw new DatabaseException("Ugyldig objekt-id");
				}

				string s_sel = "delete from objekt_rel where objectid1 = " + s_objectid1 + " and objectid2 = " + s_objectid2;

				activeconn.NewDeleteCommand(s_sel);

				int i_deleted = 0;
				s_retmsg = activeconn.ExecuteDeleteSQL(ref i_deleted);
				if(s_retmsg != "OK")
				{
					throw new DatabaseException(s_retmsg);
				}
				activeconn.Commit();			
			}
			catch(DatabaseException dbe)
			{
				s_retmsg = dbe.DatabaseMessage;
				activeconn.Rollback();
			}
			catch(Exception e)
			{
				s_retmsg = e.Message;
				activeconn.Rollback();
			}
			return s_retmsg;
		}
		#endregion

		public string Select_t85budsjett
		{
			get{return sel_t85budsjett;}
		}

		/// <summary>
		/// Fills s_tablename in ds_object with one object's t85budsjett rows, each joined to its
		/// t245budsjettrevisjon row on aar, periode and rev so the laast column comes along. Budget
		/// rows with no matching t245 row are dropped by the inner join. Rows are sorted by aar,
		/// periode and rev, then by konto, firma_k, person_k and kostnadssted.
		/// </summary>
		internal string GetBudget(ref DataSet ds_object, string s_tablename, string s_nodecode)
		{
			string s_retmsg = "OK";
			try
			{	
				if(!IsNumericId(s_nodecode))
				{
					throw new DatabaseException("Ugyldig objekt-id");
				}

				string s_sel = "select t85.objid, t85.aar, t85.periode, t85.rev, t85.indeks, t85.konto, " +
							"t85.kostnadssted, t85.firma_k, t85.person_k, t85.bsum, t85.valuta, t85.forbrukt, t85.merknad, t85.prosj_ref, t245.laast " + 
							"from t85budsjett t85, t245budsjettrevisjon t245 where";

				s_retmsg = activeconn.GetDataSet(ds_object, s_tablename, s_sel + " t85.aar = t245.aar and t85.periode = t245.periode and t85.rev = t245.rev and t85.objid = " + s_nodecode + 
					" order by t85.aar, t85.periode, t85.rev, t85.konto, t85.firma_k, t85.person_k, t85.kostnadssted");
				if(s_retmsg != "OK")
				{
					throw new DatabaseException(s_retmsg);
				}			
			}
			catch(DatabaseException dbe)
			{
				s_retmsg = dbe.DatabaseMessage;
			}
			catch(Exception e)
			{
				s_retmsg = e.Message;
			}
			return s_retmsg;
		}
		#region t85budsjett
		/// <summary>
		/// The delete key is objid plus indeks. Parameters are listed in the same order as the ?
		/// markers. Any exception while registering the command is discarded, which leaves the
		/// caller no result to check.
		/// </summary>
		public void Set_t85budsjett_DeleteCommand()
		{
			try
			{
				string s_sel = "Delete from  t85budsjett where " +
					"objid = ? and indeks = ?";
				
				activeconn.NewDeleteCommand(s_sel);
				
				activeconn.NewParameterOld("Delete", "objid", "int", 0);
				activeconn.NewParameterOld("Delete", "indeks", "int", 0);
			}
			catch(Exception)
			{
			}
		}
		public void Set_t85budsjett_InsertCommand()
		{
			try
			{
				// Fourteen markers and fourteen parameters in matching order; adding a column
				// means adding both at the same position.
				string s_sel = "Insert into t85budsjett (objid, aar, periode, rev, indeks, konto, " + 
					"kostnadssted, firma_k, person_k, bsum, valuta, forbrukt, merknad, prosj_ref) values (" +
					"?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)";

				activeconn.NewInsertCommand(s_sel);

				activeconn.NewParameter("Insert", "objid", "int", 0);
				activeconn.NewParameter("Insert", "aar", "int", 0);
				activeconn.NewParameter("Insert", "periode", "int", 0);
				activeconn.NewParameter("Insert", "rev", "int", 0);
				activeconn.NewParameter("Insert", "indeks", "int", 0);
				activeconn.NewParameter("Insert", "konto", "varchar2", 30);
				activeconn.NewParameter("Insert", "kostnadssted", "varchar2", 30);
				activeconn.NewParameter("Insert", "firma_k", "varchar2", 30);
				activeconn.NewParameter("Insert", "person_k", "varchar2", 10);
				activeconn.NewParameter("Insert", "bsum", "double", 0);
				activeconn.NewParameter("Insert", "valuta", "varchar2", 3);
				activeconn.NewParameter("Insert", "forbrukt", "double", 0);
				activeconn.NewParameter("Insert", "merknad", "varchar2", 2000);
				activeconn.NewParameter("Insert", "prosj_ref", "varchar2", 30);
			}
			catch(Exception)
			{
			}
		}
		public void Set_t85budsjett_UpdateCommand()
		{
			try
			{
				// The set list binds all fourteen columns, and the where clause binds objid and
				// indeks again through the Old variant. This lets a row be updated even when its
				// own key values change.
				string s_sel = "Update t85budsjett set objid = ?, aar = ?, periode = ?, rev = ?, indeks = ?, " +
					"konto = ?, kostnadssted = ?, firma_k = ?, person_k = ?, bsum = ?, valuta = ?, forbrukt = ?, merknad = ?, prosj_ref = ? where " +
					"objid = ? and indeks = ?";
				
				activeconn.NewUpdateCommand(s_sel);
				
				activeconn.NewParameterNew("Update", "objid", "int", 0);
				activeconn.NewParameter("Update", "aar", "int", 0);
				activeconn.NewParameter("Update", "periode", "int", 0);
				activeconn.NewParameter("Update", "rev", "int", 0);
				activeconn.NewParameterNew("Update", "indeks", "int", 0);
				activeconn.NewParameter("Update", "konto", "varchar2", 30);
				activeconn.NewParameter("Update", "kostnadssted", "varchar2", 30);
				activeconn.NewParameter("Update", "firma_k", "varchar2", 30);
				activeconn.NewParameter("Update", "person_k", "varchar2", 10);
				activeconn.NewParameter("Update", "bsum", "double", 0);
				activeconn.NewParameter("Update", "valuta", "varchar2", 3);
				activeconn.NewParameter("Update", "forbrukt", "double", 0);
				activeconn.NewParameter("Update", "merknad", "varchar2", 2000);
				activeconn.NewParameter("Update", "prosj_ref", "varchar2", 30);
				activeconn.NewParameterOld("Update", "objid", "int", 0);
				activeconn.NewParameterOld("Update", "indeks", "int", 0);
			}
			catch(Exception)
			{
			}
		}
		/// <summary>
		/// Builds the in-memory shape for budget rows and adds it under s_tablename. Adding a table
		/// whose name is already in ds_object throws, which is why callers check first. The k1
		/// through uts_kategori columns appear in neither the insert nor the update statement
		/// above.
		/// </summary>
		public void t85budsjett_DataSet(ref DataSet ds_object, string s_tablename)
		{
			DataTable table = new DataTable(s_tablename);
			table.Columns.Add(new DataColumn("objid", typeof(int)));
			table.Columns.Add(new DataColumn("aar", typeof(int)));
			table.Columns.Add(new DataColumn("periode", typeof(int)));
			table.Columns.Add(new DataColumn("rev", typeof(int)));
			table.Columns.Add(new DataColumn("indeks", typeof(int)));
			table.Columns.Add(new DataColumn("konto", typeof(string)));
			table.Columns.Add(new DataColumn("kostnadssted", typeof(string)));
			table.Columns.Add(new DataColumn("person_k", typeof(string)));
			table.Columns.Add(new DataColumn("firma_k", typeof(string)));
			table.Columns.Add(new DataColumn("bsum", typeof(double)));
			table.Columns.Add(new DataColumn("valuta", typeof(string)));
			table.Columns.Add(new DataColumn("forbrukt", typeof(double)));
			table.Columns.Add(new DataColumn("merknad", typeof(string)));
			table.Columns.Add(new DataColumn("prosj_ref", typeof(string)));
			table.Columns.Add(new DataColumn("k1", typeof(string)));
			table.Columns.Add(new DataColumn("k2", typeof(string)));
			table.Columns.Add(new DataColumn("k3", typeof(string)));
			table.Columns.Add(new DataColumn("k4", typeof(string)));
			table.Columns.Add(new DataColumn("k5", typeof(string)));
			table.Columns.Add(new DataColumn("k6", typeof(string)));
			table.Columns.Add(new DataColumn("k7", typeof(string)));
			table.Columns.Add(new DataColumn("k8", typeof(string)));
			table.Columns.Add(new DataColumn("k9", typeof(string)));
			table.Columns.Add(new DataColumn("k10", typeof(string)));
			table.Columns.Add(new DataColumn("uts_navn", typeof(string)));
			table.Columns.Add(new DataColumn("uts_kategori", typeof(string)));
			ds_object.Tables.Add(table);
		}
		/// <summary>
		/// Adds one blank budget row for categories U and ADM only; any other s_cat adds nothing
		/// and returns "OK". The row gets the object id and firma_k INTERN. For every customer id
		/// except the one tested, konto, kostnadssted and person_k are also set to "%".
		/// </summary>
		public string InsertNewRow_t85budsjett(ref DataSet ds, string s_obj, string s_cat, string s_var)
		{
			string s_retmsg = "OK";
			try
			{
				switch(s_cat)
				{
					case "U":
					case "ADM":
						if(ds.Tables["t85budsjett"] == null)
							t85budsjett_DataSet(ref ds, "t85budsjett");
				
						DataRow newRow = ds.Tables["t85budsjett"].NewRow();
						newRow["objid"] = s_obj;
						newRow["firma_k"] = "INTERN";
						if(cStartData.CustomerID != "2001")
						{
						newRow["konto"] = "%";
						newRow["kostnadssted"] = "%";
						newRow["person_k"] = "%";
						}
						ds.Tables["t85budsjett"].Rows.Add(newRow);				
						break;
				}
			}
			catch(DatabaseException dbe)
			{
				s_retmsg = dbe.DatabaseMessage;
			}
			catch(Exception e)
			{
				s_retmsg = e.Message;
			}
			return s_retmsg;
		}
		#endregion

		#region t15erstatnings_del
		public string Select_t15erstatnings_del
		{
			get{return sel_t15erstatnings_del;}
		}
		/// <summary>
		/// t15erstatnings_del rows are keyed by objid plus resdel_k.
		/// </summary>
		public void Set_t15erstatnings_del_DeleteCommand()
		{
			try
			{
				string s_sel = "Delete from t15erstatnings_del where " +
					"objid = ? and resdel_k = ?";
				
				activeconn.NewDeleteCommand(s_sel);
				
				activeconn.NewParameterOld("Delete", "objid", "int", 0);
				activeconn.NewParameterOld("Delete", "resdel_k", "varchar2", 255);
			}
			catch(Exception)
			{
			}
		}
		public void Set_t15erstatnings_del_InsertCommand()
		{
			try
			{
				string s_sel = "Insert into t15erstatnings_del (objid, resdel_k, antall) values (" +
					"?, ?, ?)";

				activeconn.NewInsertCommand(s_sel);

				activeconn.NewParameter("Insert", "objid", "int", 0);
				activeconn.NewParameter("Insert", "resdel_k", "varchar2", 255);
				activeconn.NewParameter("Insert", "antall", "int", 0);
			}
			catch(Exception)
			{
			}
		}
		/// <summary>
		/// The New parameters feed the set list and the Old ones the where clause, so changing
		/// objid or resdel_k still finds the row by its previous key.
		/// </summary>
		public void Set_t15erstatnings_del_UpdateCommand()
		{
			try
			{
				string s_sel = "Update t15erstatnings_del set objid = ?, resdel_k = ?, antall = ? where " +
					"objid = ? and resdel_k = ?";
				
				activeconn.NewUpdateCommand(s_sel);
				
				activeconn.NewParameterNew("Update", "objid", "int", 0);
				activeconn.NewParameterNew("Update", "resdel_k", "varchar2", 255);
				activeconn.NewParameter("Update", "antall", "int", 0);
				activeconn.NewParameterOld("Update", "objid", "int", 0);
				activeconn.NewParameterOld("Update", "resdel_k", "varchar2", 255);
			}
			catch(Exception)
			{
			}
		}
		public void t15erstatnings_del_DataSet(ref DataSet ds_object, string s_tablename)
		{
			DataTable table = new DataTable(s_tablename);
			table.Columns.Add(new DataColumn("objid", typeof(int)));
			table.Columns.Add(new DataColumn("resdel_k", typeof(string)));
			table.Columns.Add(new DataColumn("antall", typeof(int)));
			ds_object.Tables.Add(table);
		}
		/// <summary>
		/// Only category U adds a row; it gets objid from s_obj and leaves resdel_k and antall
		/// empty for the caller or Save_t15erstatnings_del_insert.
		/// </summary>
		public string InsertNewRow_t15erstatnings_del(ref DataSet ds, string s_obj, string s_cat, string s_var)
		{
			string s_retmsg = "OK";
			try
			{
				switch(s_cat)
				{
					case "U":
						if(ds.Tables["t15erstatnings_del"] == null)
							t15erstatnings_del_DataSet(ref ds, "t15erstatnings_del");
				
						DataRow newRow = ds.Tables["t15erstatnings_del"].NewRow();
						newRow["objid"] = s_obj;
						ds.Tables["t15erstatnings_del"].Rows.Add(newRow);				
						break;
				}
			}
			catch(DatabaseException dbe)
			{
				s_retmsg = dbe.DatabaseMessage;
			}
			catch(Exception e)
			{
				s_retmsg = e.Message;
			}
			return s_retmsg;
		}
		/// <summary>
		/// Completes and saves pending t15erstatnings_del rows. Each Added row gets s_objid as
		/// objid when objid is blank. Only when s_objid is null does it get s_resdel as a blank
		/// resdel_k instead, and values already set are kept. E.g. s_objid "42" on a new row with
		/// empty objid yields objid 42. Without that table the method returns "OK" without touching
		/// the database.
		/// </summary>
		public string Save_t15erstatnings_del_insert(ref DataSet ds, string s_objid, string s_resdel)
		{
			string s_retmsg = "OK";
			try
			{
				DataTable table = ds.Tables["t15erstatnings_del"];
				if(table != null)
				{
					for(int i=0; i<table.Rows.Count; i++)
					{
						DataRow row = table.Rows[i];
						if(row.RowState == DataRowState.Added)
						{
							if(s_objid != null)
							{
								// DBNull.ToString() is empty, so this detects a column never
								// assigned.
								if(row["objid"].ToString().Length == 0)
								{
									row["objid"] = s_objid;
								}
							}
							else if(s_resdel != null)
							{
								if(row["resdel_k"].ToString().Length == 0)
								{
									row["resdel_k"] = s_resdel;
								}
							}
							row.EndEdit();
						}
					}

					Set_t15erstatnings_del_InsertCommand();
					s_retmsg = activeconn.InsertIntoTable(table);
					if(s_retmsg != "OK")
					{
						throw new DatabaseException(s_retmsg);
					}
				}
			}
			catch(DatabaseException dbe)
			{
				s_retmsg = dbe.DatabaseMessage;
			}
			catch(Exception e)
			{
				s_retmsg = e.Message;
			}
			return s_retmsg;
		}
		#endregion
		
		/// <summary>
		/// Base select that GetResources extends with a where clause on restype and objectid.
		/// </summary>
		public string Select_t135ressurser
		{
			get{return sel_t135ressurser;}
		}

		#region GetResources
		public string GetResources(ref DataSet ds_object, bool b_allresinonelist, string s_objectid)
		{
			return GetResources(ref ds_object, b_allresinonelist, s_objectid, "All");
		}
		/// <summary>
		/// Loads one object's t135ressurser rows with one query per restype: P, R, D, E, V, S, K
		/// and B. "All" runs all eight, a single letter runs only its own, and any other value runs
		/// none and returns "OK". When b_allresinonelist is true every query uses the name
		/// t135ressurser; otherwise each type gets its own table, e.g. "D" fills t135ressurser_d.
		/// The first failing query stops the rest.
		/// </summary>
		public string GetResources(ref DataSet ds_object, bool b_allresinonelist, string s_objectid, string s_restype)
		{
			string s_retmsg = "OK";
			try
			{
				string s_tablename = "t135ressurser";

				if(!IsNumericId(s_objectid))
				{
					throw new DatabaseException("Ugyldig objekt-id");
				}
				
				if(s_restype == "All" || s_restype == "P")
				{
					if(!b_allresinonelist)
						s_tablename = "t135ressurser_p";
					s_retmsg = activeconn.GetDataSet(ds_object,
						s_tablename, Select_t135ressurser + " where restype = 'P' and objectid = " + s_objectid);
					if(s_retmsg != "OK")
					{
						throw new DatabaseException(s_retmsg);
					}

					// Loading P on its own into separate tables also loads the R rows into
					// t135ressurser_r when NISOko is set.
					if(s_restype == "P" && !b_allresinonelist)
					{
						if(cStartData.NISOko)
						{
							s_tablename = "t135ressurser_r";
							s_retmsg = activeconn.GetDataSet(ds_object,
								s_tablename, Select_t135ressurser + " where restype = 'R' and objectid = " + s_objectid);
							if(s_retmsg != "OK")
							{
								throw new DatabaseException(s_retmsg);
							}
						}
					}
				}

				if(s_restype == "All" || s_restype == "R")
				{
					if(!b_allresinonelist)
						s_tablename = "t135ressurser_r";
					s_retmsg = activeconn.GetDataSet(ds_object,
						s_tablename, Select_t135ressurser + " where restype = 'R' and objectid = " + s_objectid);
					if(s_retmsg != "OK")
					{
						throw new DatabaseException(s_retmsg);
					}
				}

				if(s_restype == "All" || s_restype == "D")
				{
					if(!b_allresinonelist)
						s_tablename = "t135ressurser_d";
					s_retmsg = activeconn.GetDataSet(ds_object,
						s_tablename, Select_t135ressurser + " where restype = 'D' and objectid = " + s_objectid);
					if(s_retmsg != "OK")
					{
						throw new DatabaseException(s_retmsg);
					}
				}

				if(s_restype == "All" || s_restype == "E")
				{
					if(!b_allresinonelist)
						s_tablename = "t135ressurser_e";
					s_retmsg = activeconn.GetDataSet(ds_object,
						s_tablename, Select_t135ressurser + " where restype = 'E' and objectid = " + s_objectid);
					if(s_retmsg != "OK")
					{
						throw new DatabaseException(s_retmsg);
					}
				}

				if(s_restype == "All" || s_restype == "V")
				{
					if(!b_allresinonelist)
						s_tablename = "t135ressurser_v";
					s_retmsg = activeconn.GetDataSet(ds_object,
						s_tablename, Select_t135ressurser + " where restype = 'V' and objectid = " + s_objectid);
					if(s_retmsg != "OK")
					{
						throw new DatabaseException(s_retmsg);
					}
				}

				if(s_restype == "All" || s_restype == "S")
				{
					if(!b_allresinonelist)
						s_tablename = "t135ressurser_s";
					s_retmsg = activeconn.GetDataSet(ds_object,
						s_tablename, Select_t135ressurser + " where restype = 'S' and objectid = " + s_objectid);
					if(s_retmsg != "OK")
					{
						throw new DatabaseException(s_retmsg);
					}
				}

				if(s_restype == "All" || s_restype == "K")
				{
					if(!b_allresinonelist)
						s_tablename = "t135ressurser_k";
					s_retmsg = activeconn.GetDataSet(ds_object,
						s_tablename, Select_t135ressurser + " where restype = 'K' and objectid = " + s_objectid);
					if(s_retmsg != "OK")
					{
						throw new DatabaseException(s_retmsg);
					}
				}

				if(s_restype == "All" || s_restype == "B")
				{
					if(!b_allresinonelist)
						s_tablename = "t135ressurser_b";
					s_retmsg = activeconn.GetDataSet(ds_object,
						s_tablename, Select_t135ressurser + " where restype = 'B' and objectid = " + s_objectid);
					if(s_retmsg != "OK")
					{
						throw new DatabaseException(s_retmsg);
					}
				}
			}
			catch(DatabaseException dbe)
			{
				s_retmsg = dbe.DatabaseMessage;
			}
			catch(Exception e)
			{
				s_retmsg = e.Message;
			}
			return s_retmsg;
		}
		#endregion

		#region InsertNewRow_t135ressurser
		/// <summary>
		/// Adds one pending resource row to s_tablename for categories J, U, LAGER, RESDEL and
		/// WIZARD; any other s_cat adds nothing and returns "OK".
		/// </summary>
		public string InsertNewRow_t135ressurser(ref DataSet ds, string s_obj, string s_cat, string s_var, string s_rescode, string s_restype, string s_tablename, int i_insind)
		{
			string s_retmsg = "OK";
			try
			{
				if(s_cat == "J" || s_cat == "U" || s_cat == "LAGER" || s_cat == "RESDEL" || s_cat == "WIZARD")
				{
					// With NISOko set, J and WIZARD read nis_file on the first t24jobb_historikk
					// row, so that table must be in ds with a row. A "J" there shows the message
					// to the user, aborts, and returns the same text.
					if( cStartData.NISOko )
					{
						if(s_cat == "J" || s_cat == "WIZARD")
						{
							if(ds.Tables["t24jobb_historikk"].Rows[0]["nis_file"].ToString() == "J")
							{
								s_retmsg = "Arbeidsordren er overført til Visma - Ikke mulig å legge til nye kostnadslinjer";
								FDVUserMessage.cUserMessage.ShowMessage(s_retmsg);
								throw new Exception(s_retmsg);
							}
						}
					}
					if(ds.Tables[s_tablename] == null)
						t135ressurser_DataSet(ref ds, s_tablename);
				
					DataRow newRow = ds.Tables[s_tablename].NewRow();
					// LAGER and RESDEL rows are always restype R, and RESDEL takes its kode from
					// s_obj; other categories use the given s_restype and s_rescode.
					if(s_cat == "LAGER")
					{
						newRow["restype"] = "R";
					}
					else if(s_cat == "RESDEL")
					{
						newRow["restype"] = "R";
						newRow["kode"] = s_obj;
					}
					else
					{
						newRow["restype"] = s_restype;
						newRow["kode"] = s_rescode;
					}
					newRow["firma_k"] = "INTERN";
					
					// LAGER and RESDEL rows get objectid "0". When the AUT_REQ parameter is
					// exactly "true" they also get a generated requisition number. If generation
					// fails, that column stays empty and the row is still added.
					if(s_cat == "LAGER" || s_cat == "RESDEL")
					{
						newRow["objectid"] = "0";
						string s_autreq = cStartData.GetJTParameter("AUT_REQ");
						string s_nextrek = "";
						if(s_autreq == "true")
						{
							if(GetNextReqNo(ref s_nextrek) == "OK")
								newRow["rekvisisjon"] = s_nextrek;
						}
					}
					// A non-negative index places the row at that position, and
					// DataRowCollection.InsertAt appends when the index is past the end; -1 or
					// less appends.
					if(i_insind > - 1)
						ds.Tables[s_tablename].Rows.InsertAt(newRow, i_insind);
					else
						ds.Tables[s_tablename].Rows.Add(newRow);

				}
			}
			catch(DatabaseException dbe)
			{
				s_retmsg = dbe.DatabaseMessage;
			}
			catch(Exception e)
			{
				s_retmsg = e.Message;
			}
			return s_retmsg;
		}

		/// <summary>
		/// Builds the next requisition number from the REQ_PREFIX, REQ_SIFFER and REQ_SUFFIX
		/// parameters, and HelpClasses.GetAutoNumber produces it for the rekvisisjon column. Only a
		/// DatabaseException changes the result. Any other exception is discarded, returning "OK"
		/// with s_nextReqNo unchanged.
		/// </summary>
		private string GetNextReqNo(ref string s_nextReqNo)
		{
			string s_retmsg = "OK";
			try
			{ 
				string s_rek_pref = "";
				string s_rek_sifre = "";
				string s_rek_suff = "";
				s_rek_pref = cStartData.GetJTParameter("REQ_PREFIX");
				s_rek_sifre = cStartData.GetJTParameter("REQ_SIFFER");
				s_rek_suff = cStartData.GetJTParameter("REQ_SUFFIX");
				// YEARTWO must be tested before YEAR because it contains YEAR; replacing YEAR
				// first would leave "TWO" behind. YEARTWO becomes the year string from its third
				// character, the last two digits of a four-digit year, and YEAR becomes the full
				// year. Once YEARTWO is found, a plain YEAR elsewhere is not replaced.
				if(s_rek_suff.IndexOf("YEAR") > -1)
				{
					if(s_rek_suff.IndexOf("YEARTWO") > -1)
					{
						s_rek_suff = s_rek_suff.Replace("YEARTWO", System.DateTime.Now.Year.ToString().Substring(2));
					}
					else
					{
						s_rek_suff = s_rek_suff.Replace("YEAR", System.DateTime.Now.Year.ToString());
					}
				}

				// Same year substitution for the prefix.
				if(s_rek_pref.IndexOf("YEAR") > -1)
				{
					if(s_rek_pref.IndexOf("YEARTWO") > -1)
					{
						s_rek_pref = s_rek_pref.Replace("YEARTWO", System.DateTime.Now.Year.ToString().Substring(2));
					}
					else
					{
						s_rek_pref = s_rek_pref.Replace("YEAR", System.DateTime.Now.Year.ToString());
					}
				}

				s_nextReqNo = HelpClasses.GetAutoNumber("t135ressurser", "rekvisisjon", s_rek_sifre, s_rek_pref, s_rek_suff);
			}
			catch(DatabaseException dbe)
			{
				s_retmsg = dbe.DatabaseMessage;
			}
			catch(Exception)
			{
			}
			return s_retmsg;
		}


		#endregion
		
	}
}
