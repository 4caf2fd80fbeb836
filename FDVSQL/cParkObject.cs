/*
 * Loads and saves park records of several categories through a shared database handler and one
 * DataSet. The constructor maps a category string to a table, key field and parent field, and
 * registers key columns in the shared static ht_pkfields. It then builds an empty schema table
 * with CreateDataSet and fills it with GetData, in that order. GetData builds its SELECT from the
 * key, the field list and category filters, and can load related e_objinf and objekt_rel_tekst
 * rows into the same DataSet. The park_rel_det_skj region prepares insert, update and delete
 * commands on activeconn just before each save, and static helpers look up display names, map
 * URLs, task ids and search results.
 */
using System;
using System.Data;
using System.Collections;
using System.Globalization;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
	/// <summary>
	/// Works on inherited state such as activeconn, ds_object and the s_isye* fields, which the
	/// constructor and CreateDataSet fill before GetData reads them.
	/// </summary>
	public class cParkObject :  cISYEObject
	{

		#region PARK_REL_DET_SKJ

		/// <summary>
		/// The column list matches the four columns of the insert command and of the table built by
		/// park_rel_det_skjDataSet.
		/// </summary>
		public const string sel_park_rel_det_skj = "select objectid, skjid, opprettet_av, opprettet_dato from park_rel_det_skj";
		
		public string Select_park_rel_det_skj {
			get {  
				return sel_park_rel_det_skj;
			}
		}
		
		/// <summary>
		/// The ? placeholders are positional, so parameters must be added in the order they appear
		/// in the SQL: objectid, then skjid.
		/// </summary>
		public void Setpark_rel_det_skj_DeleteCommand()
		{
			try
			{
				string s_txt = "Delete from  park_rel_det_skj where objectid = ? and skjid = ?";
				activeconn.NewDeleteCommand(s_txt);

				activeconn.NewParameter("Delete", "objectid", "int", 0);
				activeconn.NewParameter("Delete", "skjid", "int", 0);
			}
			catch
			{
			}	
		}
		/// <summary>
		/// The four parameters follow the order of the values list; the sizes given for the int
		/// columns are 0.
		/// </summary>
		public void Setpark_rel_det_skj_InsertCommand()
		{
			try
			{
				string s_txt = "Insert into park_rel_det_skj (objectid, skjid, opprettet_av, opprettet_dato) values (?, ?, ?, ?)";
				activeconn.NewInsertCommand(s_txt);

				activeconn.NewParameter("Insert", "objectid", "int", 0);
				activeconn.NewParameter("Insert", "skjid", "int", 0);
				activeconn.NewParameter("Insert", "opprettet_av", "varchar2", 10);
				activeconn.NewParameter("Insert", "opprettet_dato", "date", 70);
			}
			catch
			{
			}	
		}
		/// <summary>
		/// NewParameterNew supplies the SET values and NewParameterOld the WHERE key, so both key
		/// columns can change while the old values still locate the row. The four SET parameters
		/// come before the two WHERE parameters, matching the placeholder order.
		/// </summary>
		public void Setpark_rel_det_skj_UpdateCommand()
		{
			try
			{
				string s_txt = "Update park_rel_det_skj set objectid = ?, skjid = ?, opprettet_av = ?, opprettet_dato = ? where objectid = ? and skjid = ?";
				activeconn.NewUpdateCommand(s_txt);

				activeconn.NewParameterNew("Update", "objectid", "int", 0);
				activeconn.NewParameterNew("Update", "skjid", "int", 0);
				activeconn.NewParameter("Update", "opprettet_av", "varchar2", 10);
				activeconn.NewParameter("Update", "opprettet_dato", "date", 70);
				
				activeconn.NewParameterOld("Update", "objectid", "int", 0);
				activeconn.NewParameterOld("Update", "skjid", "int", 0);
			}
			catch
			{
			}	
		}

		/// <summary>
		/// Prepares every Added row and then hands the whole table to InsertIntoTable. It returns
		/// "OK" or an error message; if the table is missing it returns "OK" without touching the
		/// database. For example, a row with empty objectid and s_objid "42" gets 42, while a row
		/// already holding 17 keeps it.
		/// </summary>
		public string Save_park_rel_det_skj_insert(ref DataSet ds_object, string s_objid, string s_skjid)
		{
			string s_mess = "OK";
			try
			{
				// first inserts
				DataTable tab = ds_object.Tables["park_rel_det_skj"];
				if (tab != null)
				{
					for (int i = 0; i < tab.Rows.Count; i++)
					{
						DataRow row = tab.Rows[i];
						if (row.RowState == DataRowState.Added)
						{
							// ToString is empty for DBNull and "0" for a zeroed int column, so
							// both count as unset.
							if (row["objectid"].ToString().Length == 0 || row["objectid"].ToString() == "0")
							{
								row["objectid"] = s_objid;
							}
							if (row["skjid"].ToString().Length == 0 || row["skjid"].ToString() == "0")
							{
								row["skjid"] = s_skjid;
							}
							// The creator and creation time are overwritten on every Added row,
							// even when InsertNewRow_objekt_rel already set them.
							row["opprettet_av"] = cStartData.JTUser;
							row["opprettet_dato"] = DateTime.Now;
							row.EndEdit();
						}

					}
					// then the rest
					Setpark_rel_det_skj_InsertCommand();
					// The insert command is set immediately before InsertIntoTable so that the
					// save uses this table's statement and parameters.
					s_mess = activeconn.InsertIntoTable(tab);
					if (s_mess != "OK")
					{
						throw new DatabaseException(s_mess);
					}
				}
			}
			catch (DatabaseException err)
			{
				s_mess = err.DatabaseMessage;
			}
			catch (Exception err)
			{
				s_mess = err.Message;
			}
			return s_mess;
		}
		
		/// <summary>
		/// Takes the table name from the caller but always uses the park_rel_det_skj delete
		/// command. A missing table leaves s_mess at "OK".
		/// </summary>
		internal string Save_park_rel_det_skj_delete(ref DataSet ds, string s_table)
		{
			string s_mess = "OK";
			try
			{
				DataTable tab = ds.Tables[s_table];
				if (tab != null)
				{
					Setpark_rel_det_skj_DeleteCommand();
					s_mess = activeconn.DeleteFromTable(tab);
				}
				if (s_mess != "OK")
				{
					throw new DatabaseException(s_mess);
				}
				tab = null;			
			}
			catch (DatabaseException err)
			{
				s_mess = err.DatabaseMessage;
			}
			catch (Exception err)
			{
				s_mess = err.Message;
			}
			return s_mess;
		}

		/// <summary>
		/// Uses the default table name expected by the insert and InsertNewRow_objekt_rel.
		/// </summary>
		public void park_rel_det_skjDataSet(ref DataSet ds_object)
		{
			park_rel_det_skjDataSet(ref ds_object, "park_rel_det_skj");
		}
		/// <summary>
		/// Creates the schema only, with no rows. DataSet.Tables.Add throws on a duplicate table
		/// name; the empty catch swallows that, so a second call keeps the first table.
		/// </summary>
		public void park_rel_det_skjDataSet(ref DataSet ds_object, string s_tabname)
		{
			try
			{
				DataTable tabCol = new DataTable(s_tabname);
				tabCol.Columns.Add(new DataColumn("objectid", typeof(int)));
				tabCol.Columns.Add(new DataColumn("skjid", typeof(int)));
				tabCol.Columns.Add(new DataColumn("opprettet_av", typeof(string)));
				tabCol.Columns.Add(new DataColumn("opprettet_dato", typeof(DateTime)));
				ds_object.Tables.Add(tabCol);
			}
			catch
			{
			}	
		}

		/// <summary>
		/// Adds a row in Added state for Save_park_rel_det_skj_insert to store later. The table
		/// must already exist; otherwise the null access is caught and its message returned.
		/// </summary>
		public string InsertNewRow_objekt_rel(ref DataSet ds, string s_obj, string s_skj)
		{
			string s_mess = "OK";
			try
			{
				DataRow row_object = ds.Tables["park_rel_det_skj"].NewRow();
				row_object["objectid"] = s_obj;
				row_object["skjid"] = s_skj;
				row_object["opprettet_av"] = cStartData.JTUser;
				row_object["opprettet_dato"] = DateTime.Now;
				ds.Tables["park_rel_det_skj"].Rows.Add(row_object);
			}
			catch(Exception err)
			{
				s_mess = err.Message;
			}

			return s_mess;
		}

		#endregion

		#region NEWOBJECT
		/// <summary>
		/// Queries with "where 1 = 2" so the database returns column definitions but no rows. It
		/// copies them into a lowercased table, skipping byte[] columns. When b_objtable is set, it
		/// also rebuilds s_isyefieldlist for GetData's SELECT: columns A and B give ", a, b", and
		/// Substring(2) turns that into "a, b".
		/// </summary>
		protected void CreateDataSet(string s_tab, bool b_objtable)
		{
			string s_nd_mess = "OK";
			try
			{
				if (ds_object == null) 
				{
					ds_object = new DataSet();
				}
				DataSet ds_nd = new DataSet();
				s_nd_mess = activeconn.GetDataSet(ds_nd, s_tab, "select * from " + s_tab + " where 1 = 2");
				if (s_nd_mess != "OK")
				{
					throw new DatabaseException(s_nd_mess);
				}

				// copy schema to ObjectData
				if (ds_nd.Tables.Count > 0)
				{
					DataTable tabNewObj = new DataTable(s_tab.ToLower());

					if (b_objtable)
					{
						s_isyefieldlist = "";
					}

					foreach (DataColumn col in ds_nd.Tables[0].Columns) 
					{
						if (col.DataType != typeof(System.Byte[]))
						{
							tabNewObj.Columns.Add(new DataColumn(col.ColumnName.ToLower(), col.DataType));
							if (b_objtable)
							{
								s_isyefieldlist += ", " + col.ColumnName.ToLower();
							}
						}
					}
					if (b_objtable && s_isyefieldlist.Length > 0)
					{
						s_isyefieldlist = s_isyefieldlist.Substring(2);
					}
					ds_object.Tables.Add(tabNewObj);
				}
			}
			catch
			{
				// On any failure ds_object becomes null, so any later access to ds_object.Tables
				// will throw.
				ds_object = null;
			}
		}

		public override string DeleteData()
		{
			// Marks the row deleted only when exactly one row is loaded; with zero or several rows
			// nothing is marked before the base class runs.
			if (ds_object.Tables[s_isyetablename].Rows.Count == 1)
			{
				ds_object.Tables[s_isyetablename].Rows[0].Delete();
			}

			return base.DeleteData();
		}

		public override void NewObject(string sParent, string scat, cNodeType call_node)
		{
			try
			{
				sobjcategory = scat;
				DataRow nyrow_obj;
				// create object row first
				nyrow_obj = ds_object.Tables[s_isyetablename].NewRow();
				// The parent key is set only when this category has a parent field and sParent is
				// neither empty nor "0".
				if (s_isyeparentfield.Length > 0 && sParent.Length > 0 && sParent != "0")
				{
					nyrow_obj[s_isyeparentfield] = sParent;
				}

				ds_object.Tables[s_isyetablename].Rows.Add(nyrow_obj);

			}
			catch (DatabaseException err)
			{
				cUserMessage.ShowMessage(err.DatabaseMessage);
			}
		
		}

		/// <summary>
		/// s_nodecode is either one key value or "%" for all rows. Text keys are quoted with
		/// doubled apostrophes, so O'Brien becomes 'O''Brien'. Numeric keys pass through SqlNumber,
		/// so " 12" becomes 12.
		/// </summary>
		public override void GetData(string s_nodecode)
		{
			string s_mess = "OK";
			try
			{
				sobjectid = s_nodecode;
				ObjectTableName = s_isyetablename;
				string s_pk = s_nodecode;
				if (!b_pkfieldnumber) {
					s_pk = "'" + EscapeSqlText(s_pk) + "'";
				}
				else if (s_nodecode != null && s_nodecode != "%") {
					s_pk = SqlNumber(s_pk);
				}
				string s_where = " where " + s_isyepkfield + " = " + s_pk;
				// With no single key field, the registered key columns are concatenated with '+'
				// between them. For {"kode_1","kode_2"} this gives kode_1 || '+' || kode_2 =
				// '...', so the node code must be the joined keys. Without a registration, "1 = 2"
				// loads no rows.
				if (s_isyepkfield.Length == 0) 
				{
					if (cISYEObject.ht_pkfields.ContainsKey(s_isyetablename))
					{
						string[] sa_pkfield = (string[])ht_pkfields[s_isyetablename];
						string s_pkfields = "";
						for (int i = 0; i < sa_pkfield.Length; i++) 
						{
							if (s_pkfields.Length == 0) {
								s_pkfields = sa_pkfield[i];
							}
							else {
								s_pkfields += " || '+' || " + sa_pkfield[i];
							}
						}
						if (s_pkfields.Length > 0)
						{
							s_where = " where " + s_pkfields + " = " + s_pk;
						}
					}
					else
					{
						s_where = " where 1 = 2";
					}
				}
				// "%" drops the key filter and keeps only the category's ordering.
				if (s_nodecode == "%") 
				{
					if (s_isyeorderby.Length > 0) 
					{
						s_where = " order by " + s_isyeorderby;
					}
					else 
					{
						s_where = "";
					}
				}	
				// parkskjøtsel objektkategorifilter
				bool b_objectfound = false;
				// For PARKSKJ the node code is an objinf_id. The WHERE clause is replaced by the
				// task processes of that object's group and type. The exact-case comparison uses
				// s_isyeparkcat as the caller gave it.
				if (s_isyeparkcat == "PARKSKJ" && s_nodecode != null && s_nodecode != "0")
				{
					s_where = " where (objgrp_code, objgrp_type) in (select objgrp_code, objgrp_type from e_objinf where objinf_id = " + SqlNumber(s_nodecode) + ")";
					b_objectfound = true;
				}
				string s_sel = "select * from " + s_isyetablename;
				if (s_isyefieldlist.Length > 0)
				{
					s_sel = "select " + s_isyefieldlist + " from " + s_isyetablename;
				}
				s_mess = activeconn.GetDataSet(ds_object, s_isyetablename, s_sel + s_where);
				if (s_mess != "OK")
				{
					throw new DatabaseException(s_mess);
				}

				if (b_objectfound)
				{
					bool b_found = ObjectFound;
				}
				// If CreateDataSet produced no field list, one is built from the table just
				// loaded.
				if (s_isyefieldlist.Length == 0)
				{
					s_isyefieldlist = cGenerateCommands.GenerateFieldList(ds_object, s_isyetablename);
				}

				// spesielle greier
				if (s_isyetablename == "e_proland" || s_isyetablename == "e_prolanddetail")
				{
					string s_obj_where = "where proland_code = '" + EscapeSqlText(s_nodecode) + "'";
					if (s_isyetablename == "e_prolanddetail")
					{
						s_obj_where = " where prolanddetail_id = " + SqlNumber(s_nodecode);
						if (!cISYEObject.ht_parentfields.ContainsKey("e_prolanddetail_e_objinf"))
						{
							cISYEObject.ht_parentfields.Add("e_prolanddetail_e_objinf", new string[] {"proland_code", "mwoprocclass_code", "prolanddetail_id"});
						}
					}
					else
					{
						if (!cISYEObject.ht_parentfields.ContainsKey("e_proland_e_objinf"))
						{
							cISYEObject.ht_parentfields.Add("e_proland_e_objinf", new string[] {"proland_code", "mwoprocclass_code"});
						}
					}
					if (!cISYEObject.ht_pkfields.ContainsKey("e_objinf"))
					{
						cISYEObject.ht_pkfields.Add("e_objinf", new string[] {"objinf_id"});
					}

					s_mess = activeconn.GetDataSet(ds_object, "e_objinf", "select * from e_objinf " + s_obj_where);
					if (s_mess != "OK")
					{
						throw new DatabaseException(s_mess);
					}

					if (!cISYEObject.ht_pkfields.ContainsKey("objekt_rel_tekst_d"))
					{
						cISYEObject.ht_pkfields.Add("objekt_rel_tekst_d", new string[] {"kode_1", "kode_2"});
					}
					// Document and image links come from the same objekt_rel_tekst table but go
					// into two DataSet tables, _d and _i, told apart by the reltype suffix built
					// from ObjectCategory.
					s_mess = activeconn.GetDataSet(ds_object, "objekt_rel_tekst_d", "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_1 = '" + EscapeSqlText(s_nodecode) + "' and reltype = '" + ObjectCategory + "_DOC'");
					if (s_mess != "OK")
					{
						throw new DatabaseException(s_mess);
					}

					if (!cISYEObject.ht_pkfields.ContainsKey("objekt_rel_tekst_i"))
					{
						cISYEObject.ht_pkfields.Add("objekt_rel_tekst_i", new string[] {"kode_1", "kode_2"});
					}
					s_mess = activeconn.GetDataSet(ds_object, "objekt_rel_tekst_i", "select kode_1, kode_2, reltype from objekt_rel_tekst where kode_1 = '" + EscapeSqlText(s_nodecode) + "' and reltype = '" + ObjectCategory + "_IMAGE'");
					if (s_mess != "OK")
					{
						throw new DatabaseException(s_mess);
					}
				}
				// When all groups are listed, their types are loaded too; the relation added in
				// the constructor links them to e_objgrp by objgrp_code.
				if (s_isyetablename == "e_objgrp" && s_nodecode == "%") 
				{
					s_mess = activeconn.GetDataSet(ds_object, "e_objgrptype", "select * from e_objgrptype order by objgrp_code, objgrp_type");
					if (s_mess != "OK")
					{
						throw new DatabaseException(s_mess);
					}
				}
			}
			catch (DatabaseException err) 
			{
				cUserMessage.ShowMessage(err.DatabaseMessage);
			}
			catch (Exception err)
			{
				cUserMessage.ExceptionHandling(err);
			}			
		}
		#endregion
		
		public cParkObject()
		{
		}
		/// <summary>
		/// Defaults the object key to "0", which GetData uses as the initial node code.
		/// </summary>
		public cParkObject(DatabaseHandler conn, string s_parkcat) : this(conn, s_parkcat, "0")
		{
		}
		/// <summary>
		/// Categories are compared case-insensitively here. Any unknown category falls back to
		/// objekter with key objectid and registers no key columns. PARKTASKPR and PARKSKJ share
		/// the table e_mwotaskproc and differ only in GetData's PARKSKJ filter. The fields must be
		/// set before CreateDataSet, and the schema must exist before GetData fills it.
		/// </summary>
		public cParkObject(DatabaseHandler conn, string s_parkcat, string s_obj)
		{
			activeconn = conn;
			s_isyeparkcat = s_parkcat;
			if (s_parkcat.ToUpper() == "PARKOBJ")
			{
				s_isyepkfield = "proland_code";
				s_isyetablename = "e_proland";
				if (!cISYEObject.ht_pkfields.ContainsKey(s_isyetablename))
				{
					cISYEObject.ht_pkfields.Add(s_isyetablename, new string[] {s_isyepkfield});
				}
			}
			else if (s_parkcat.ToUpper() == "PARKDET")
			{
				s_isyepkfield = "prolanddetail_id";
				s_isyetablename = "e_prolanddetail";
				s_isyeparentfield = "proland_code";
				if (!cISYEObject.ht_pkfields.ContainsKey(s_isyetablename))
				{
					cISYEObject.ht_pkfields.Add(s_isyetablename, new string[] {"prolanddetail_id"});
				}
			}
			else if (s_parkcat.ToUpper() == "PARKTASKPR")
			{
				s_isyepkfield = "mwotaskproc_id";
				s_isyetablename = "e_mwotaskproc";
				s_isyeparentfield = "mwotask_code";
				if (!cISYEObject.ht_pkfields.ContainsKey(s_isyetablename))
				{
					cISYEObject.ht_pkfields.Add(s_isyetablename, new string[] {"mwotaskproc_id"});
				}
			}
			else if (s_parkcat.ToUpper() == "PARKSKJ")
			{
				s_isyepkfield = "mwotaskproc_id";
				s_isyetablename = "e_mwotaskproc";
				s_isyeparentfield = "mwotask_code";
				if (!cISYEObject.ht_pkfields.ContainsKey(s_isyetablename))
				{
					cISYEObject.ht_pkfields.Add(s_isyetablename, new string[] {"mwotaskproc_id"});
				}
			}
			else if (s_parkcat.ToUpper() == "PARKKODE_E_OBJGRP")
			{
				s_isyepkfield = "objgrp_code";
				s_isyetablename = "e_objgrp";
				s_isyeorderby = "objgrp_code";
				if (!cISYEObject.ht_pkfields.ContainsKey(s_isyetablename))
				{
					cISYEObject.ht_pkfields.Add(s_isyetablename, new string[] {"objgrp_code"});
				}
			}
			else
			{
				s_isyepkfield = "objectid";
				s_isyetablename = "objekter";
			}

			if (s_isyepkfield != null && s_isyepkfield.Length > 0) 
			{
				s_objid_field = s_isyepkfield;
			}
			s_objecttablename = s_isyetablename;

			// create dataset
			CreateDataSet(s_isyetablename, true);

			// objgrp: add e_objgrptype som EGEN TABELL i DATASET
			if (s_parkcat.ToUpper() == "PARKKODE_E_OBJGRP")
			{
				// Both tables must exist before the relation is built. Turning EnforceConstraints
				// off lets e_objgrptype rows load even without a matching e_objgrp row in the
				// DataSet.
				CreateDataSet("e_objgrptype", false);

				DataColumn[] parentcol_arr = new DataColumn[]{ds_object.Tables["e_objgrp"].Columns["objgrp_code"]};
				DataColumn[] childcol_arr = new DataColumn[]{ds_object.Tables["e_objgrptype"].Columns["objgrp_code"]};
				// add a Relation to the care about KUN child
				DataRelation reldat = new DataRelation("PARKKODE_E_OBJGRPTYPE", parentcol_arr, childcol_arr);
				ds_object.Relations.Add(reldat);
				ds_object.EnforceConstraints = false;

			}

			// fill the dataset
			GetData(s_obj);

			sobjcategory = s_parkcat;
		}

		public override void Dispose()
		{
			base.Dispose ();
		}

		/// <summary>
		/// Doubles apostrophes so a value can sit inside a quoted SQL literal; null passes through
		/// unchanged.
		/// </summary>
		private static string EscapeSqlText(string s_value)
		{
			if (s_value == null)
			{
				return s_value;
			}
			return s_value.Replace("'", "''");
		}

		/// <summary>
		/// Accepts a leading sign and a decimal point in invariant culture, but no thousands
		/// separators or exponents. It returns the invariant text of the parsed decimal, so " -3.50
		/// " becomes -3.50, while "1,5" or null throws ArgumentException.
		/// </summary>
		private static string SqlNumber(string s_value)
		{
			decimal d_value;
			if (s_value == null || !decimal.TryParse(s_value.Trim(), NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d_value))
			{
				throw new ArgumentException("Invalid numeric value: " + s_value);
			}
			return d_value.ToString(CultureInfo.InvariantCulture);
		}

		// FUNCTIONS
		public static string GetParkObjectName(DatabaseHandler conn, string s_obj, string s_format)
		{
			// s_format selects the lookup query; PARKGRPN and PARKMENGDE pick the beskrivelse_
			// column by cStartData.LangSuffix. An empty s_obj returns "" at once. Every exception
			// is swallowed, so "" means either no match or failure.
			string s_mess = "OK";
			string s_return = "";
			try
			{
				if (s_obj.Length > 0)
				{
					string s_sel = "";
					if (s_format == "PARKGRPN")
					{
						s_sel = "select kode || ' - ' || beskrivelse_" + cStartData.LangSuffix + " from e_prolandgroup where kode = '" + EscapeSqlText(s_obj) + "'";
					}
					else if (s_format == "PARKSKJGRP")
					{
						s_sel = "select mwotask_code || ' - ' || description from e_mwotask where mwotask_code = '" + EscapeSqlText(s_obj) + "'";
					}
					else if (s_format == "PARKOBJN")
					{
						s_sel = "select proland_code || ' - ' || description from e_proland where proland_code = '" + EscapeSqlText(s_obj) + "'";
					}
					else if (s_format == "PARKDETN")
					{
						s_sel = "select description from e_prolanddetail where prolanddetail_id = " + SqlNumber(s_obj);
					}
					else if (s_format == "PARKSKJ")
					{
						s_sel = "select g.objgrp_code || '-' || g.description || ' ' || t.objgrp_type || '-' || t.description from e_objgrp g, e_objgrptype t, e_objinf o where g.objgrp_code = t.objgrp_code and t.objgrp_code = o.objgrp_code and t.objgrp_type = o.objgrp_type and o.objinf_id =  " + SqlNumber(s_obj);
					}
					else if (s_format == "PARKMENGDE")
					{
						s_sel = "select " + isyDBC.isyNumberToString("o.mengde") + " || ' ' || k.beskrivelse_" + cStartData.LangSuffix + " from e_objinf o, e_fsunittype k where o.fsunit_type = k.kode and o.objinf_id =  " + SqlNumber(s_obj);
					}
					s_mess = conn.GetText(s_sel, ref s_return);
					if (s_mess != "OK")
					{
						throw new DatabaseException(s_mess);
					}
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}
			return s_return;
		}

		public static string GetParkObjectUrl(DatabaseHandler conn, cNodeType jtnode)
		{
			// Only PARKOBJ nodes produce a URL. When UTM north, east and scale are all present,
			// the values go after the markers in cStartData.ConnectToMapURL, using east= or else
			// y=, north= or else x=, and scale=. For example, "east=&north=&scale=" with 600000,
			// 6640000 and 5000 becomes "east=600000&north=6640000&scale=5000". Replace acts on
			// every occurrence of a marker. Without all three values, the stored gis_url is
			// returned.
			string s_mess = "OK";
			string s_return = "";
			try
			{
				string s_sel = "";
				if (jtnode != null)
				{
					if (jtnode.ObjectCategory == "PARKOBJ")
					{
						s_sel = "select utm_north, utm_east, entry_scale, gis_url from e_proland where proland_code = '" + EscapeSqlText(jtnode.NodeCode) + "'";
					}
					if (s_sel.Length > 0)
					{
						DataSet ds = new DataSet();
						s_mess = conn.GetDataSet(ds, "e_proland", s_sel);
						if (s_mess != "OK")
						{
							throw new DatabaseException(s_mess);
						}
						if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
						{
							DataRow row = ds.Tables[0].Rows[0];
							if (row["utm_north"].ToString().Length > 0 && row["utm_east"].ToString().Length > 0 && row["entry_scale"].ToString().Length > 0)
							{
								s_return = cStartData.ConnectToMapURL;
								// gjelder toeqs for realtime map
								if (s_return.Contains("east="))
								{
									s_return = s_return.Replace("east=", "east=" + row["utm_east"].ToString());
								}
								else if (s_return.Contains("y="))
								{
									s_return = s_return.Replace("y=", "y=" + row["utm_east"].ToString());
								}
								if (s_return.Contains("north="))
								{
									s_return = s_return.Replace("north=", "north=" + row["utm_north"].ToString());
								}
								else if (s_return.Contains("x="))
								{
									s_return = s_return.Replace("x=", "x=" + row["utm_north"].ToString());
								}

								if (s_return.Contains("scale="))
								{
									s_return = s_return.Replace("scale=", "scale=" + row["entry_scale"].ToString());
								}
							}
							else
							{
								s_return = row["gis_url"].ToString();
							}
							
						}
					}
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}

			return s_return;
		}

		public static string GetParkSkjotselTextId(DatabaseHandler conn, string s_obj, string s_season)
		{
			// Joins the object to task processes on group, type and process class and returns the
			// first row's id. Since the query has no ORDER BY, that row is not fixed when several
			// match. No match or any error returns "".
			string s_mess = "OK";
			string s_return = "";
			try
			{
				string s_sel = "select t.mwotaskproc_id from e_mwotaskproc t, e_objinf o where o.objgrp_code = t.objgrp_code and o.objgrp_type = t.objgrp_type and o.mwoprocclass_code = t.mwoprocclass_code and o.objinf_id = " + SqlNumber(s_obj);
				DataSet ds = new DataSet();
				s_mess = conn.GetDataSet(ds, "e_mwotaskproc", s_sel);
				if (s_mess != "OK")
				{
					throw new DatabaseException(s_mess);
				}
				if (ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
				{
					s_return = ds.Tables[0].Rows[0][0].ToString();
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}

			return s_return;
		}


		/// <summary>
		/// Rewrites "select * from utstyr" into "select *, objid as objectid, ... from utstyr" so
		/// results carry the objectid, searchtype, searchdato and searchkategori columns. Only
		/// DatabaseException is turned into a returned message; other exceptions propagate.
		/// </summary>
		public static string AdvancedSearch(DatabaseHandler conn, ref DataSet ds, ArrayList qry_list)
		{
			string s_mess = "OK";
			try
			{
				string s_find = cObject.BuildAdvancedSearchWhere(qry_list, "PARKOBJ", "EQUIP");
				string s_data_sel = "select * from utstyr";
				// must add these fields for previous Search
				string s_aliasfields = ", objid as objectid, utstyr_k as searchtype, endret_dato as searchdato,'' as searchkategori from utstyr";
				s_data_sel = s_data_sel.Replace("from utstyr", s_aliasfields);
				s_data_sel = cFunctions.AddWhereAnd(s_data_sel, s_find);
				s_mess = conn.GetDataSet(ds, "utstyr", s_data_sel);
				if (s_mess != "OK")
				{
					throw new DatabaseException(s_mess);
				}
			}
			catch (DatabaseException err)
			{
				s_mess = err.DatabaseMessage;
			}
			return s_mess;
		}

		/// <summary>
		/// An empty value or empty search condition returns "OK" without touching ds. Results from
		/// parkobject are loaded into a table named utstyr. A database error is shown to the user
		/// and its message returned.
		/// </summary>
		public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
		{
			string s_mess = "OK";
			try
			{
				if (s_value.Length > 0)
				{
					string s_find = cObject.BuildSimpleSearchWhere(s_value, usr_qry, "EQUIP");
					if (s_find.Length > 0)
					{
						string s_usrview = "PARKOBJ";
						string s_data_sel = "select * from parkobject";
						// must add these fields for previous Search
						string s_aliasfields = ", objectid as objectid, objtype as searchtype, endret_dato as searchdato, '" + s_usrview + "' as searchkategori from parkobject";
						s_data_sel = s_data_sel.Replace("from parkobject", s_aliasfields);
						s_data_sel = cFunctions.AddWhereAnd(s_data_sel, s_find);
						s_mess = conn.GetDataSet(ds, "utstyr", s_data_sel);
						if (s_mess != "OK")
						{
							throw new DatabaseException(s_mess);
						}
					}
				}
			}
			catch (DatabaseException err)
			{
				cUserMessage.ShowMessage(err.DatabaseMessage);
			}
			return s_mess;
		}
		
	}
}
