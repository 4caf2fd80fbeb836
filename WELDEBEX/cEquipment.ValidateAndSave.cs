/*
 * Validates and saves one equipment object held in the shared DataSet ds_object, and searches
 * equipment rows. Save runs in a fixed order: deletions first, then updates, then inserts, and
 * each pass handles its dependent tables around the main utstyr table. ValidateData prepares each
 * changed utstyr row before it is written. For new rows it assigns an id, derives the level and
 * the parent from the ten code columns k1 to k10, or copies the codes from a given parent, and
 * then calls ValidateCodes. Every step reports a status string, where "OK" means success, and any
 * other value is thrown as cDBException and returned to the caller as its message.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using bkk.ida.client;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{

	public partial class cEquipment:cObject
	{
		#region "Private methods***********************************************************************"

		/// <summary>
		/// Checks the codes of one row, unless b_proparent is set, through two CheckCodeForLevel
		/// passes ("Exists", then "ParentCodes"). The second pass also writes the level into nivaa
		/// and may fill parent_objid. A cDBException becomes the returned message. Any other
		/// exception is passed to cUserMessage, and the method then returns whatever status was
		/// held at that point, which can still be "OK".
		/// </summary>
		private string ValidateCodes(ref DataRow drow)
		{
			string s_result = "OK";
			try
			{
				if (!b_proparent)
				{
					string s_prevobjid = "";
					int i_level = 0;
					string s_classification = drow["utstyr_k"].ToString();
					if (s_classification.Length == 0)
					{
						// A blank classification is checked as "STD", but the raw utstyr_k value,
						// which may be empty, is still passed as the last argument.
						s_classification = "STD";
					}
					s_result = CheckCodeForLevel(out s_prevobjid,"Exists",ref i_level,s_classification,drow["kategori"].ToString(),
						drow["k1"].ToString(),drow["k2"].ToString(),drow["k3"].ToString(),drow["k4"].ToString(),
						drow["k5"].ToString(),drow["k6"].ToString(),drow["k7"].ToString(),drow["k8"].ToString(),
						drow["k9"].ToString(),drow["k10"].ToString(),drow["utstyr_k"].ToString());
					if (s_result != "OK")
					{
						throw new cDBException(s_result);
					}
					// The first pass may have changed i_level through ref, so it is reset so that
					// the "ParentCodes" pass computes the level from zero.
					i_level = 0;
					s_result = CheckCodeForLevel(out s_prevobjid,"ParentCodes",ref i_level,s_classification,drow["kategori"].ToString(),
						drow["k1"].ToString(),drow["k2"].ToString(),drow["k3"].ToString(),drow["k4"].ToString(),
						drow["k5"].ToString(),drow["k6"].ToString(),drow["k7"].ToString(),drow["k8"].ToString(),
						drow["k9"].ToString(),drow["k10"].ToString(),drow["utstyr_k"].ToString());
					if (s_result != "OK")
					{
						throw new cDBException(s_result);
					}
					drow["nivaa"] = i_level;
					// Rows at level 1 need no parent. Deeper rows take the object id found by
					// CheckCodeForLevel only when no parent was set yet, so an explicit parent is
					// never overwritten.
					if (i_level > 1)
					{
						if (drow["parent_objid"].ToString().Length == 0 && s_prevobjid.Length > 0)
						{
							drow["parent_objid"] = s_prevobjid;
						}
					}
				}
			}
			catch(cDBException dbex)
			{
				s_result = dbex.JTMessage;
			}
			catch(Exception e)
			{
				cUserMessage.ExceptionHandling(e);
			}
			finally{}
			return s_result;
		}

		/// <summary>
		/// Prepares one utstyr row for writing, according to the event name "Updated" or
		/// "Inserted", and fills default values into it. It may set the shared updateparent field,
		/// which Save also writes. It returns "OK" or a message; failures from the database layer
		/// or from ValidateCodes come back as the message of a cDBException.
		/// </summary>
		private string ValidateData(string s_event, ref DataRow drow)
		{
			string s_result = "OK";

			try
			{
				if (s_event == "Deleted")
				{
				}
				else if (s_event == "Updated")
				{
					DataSet ds = new DataSet();
					// Reloads the stored copy of the row by objid, so that the edited codes can be
					// compared with what is in the database rather than with the DataRow's
					// original version.
					s_result = activeconn.GetDataSet(ref ds, "utstyr", "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, pro_code, probld_code, "
						+ "probldflat_code, probldfloor_code, probldzone_code, probldrom_code, proground_code, proland_code, nivaa, objid, parent_objid"
						+ " from utstyr where objid = " + cFunctions.ObjectIdToString(drow["objid"]));
					// If the stored row is not found exactly once, neither comparison below runs,
					// and the codes are not checked again.
					if (ds.Tables["utstyr"].Rows.Count == 1)
					{
						DataRow mydrow = ds.Tables["utstyr"].Rows[0];
						// A change in any of the ten codes moves the object in the hierarchy, so
						// its level and parent must be checked again by ValidateCodes.
						if (drow["k1"].ToString() != mydrow["k1"].ToString() || drow["k2"].ToString() != mydrow["k2"].ToString() || 
							drow["k3"].ToString() != mydrow["k3"].ToString() || drow["k4"].ToString() != mydrow["k4"].ToString() || 
							drow["k5"].ToString() != mydrow["k5"].ToString() || drow["k6"].ToString() != mydrow["k6"].ToString() || 
							drow["k7"].ToString() != mydrow["k7"].ToString() || drow["k8"].ToString() != mydrow["k8"].ToString() || 
							drow["k9"].ToString() != mydrow["k9"].ToString() || drow["k10"].ToString() != mydrow["k10"].ToString())
						{
							updateparent = "modified";
							s_result = ValidateCodes(ref drow);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
						}
						// A change in a location code only marks updateparent. The codes are not
						// checked again.
						if (drow["pro_code"].ToString() != mydrow["pro_code"].ToString() || drow["probld_code"].ToString() != mydrow["probld_code"].ToString()
							|| drow["probldflat_code"].ToString() != mydrow["probldflat_code"].ToString()
							|| drow["probldfloor_code"].ToString() != mydrow["probldfloor_code"].ToString() 
							|| drow["probldzone_code"].ToString() != mydrow["probldzone_code"].ToString()
							|| drow["probldrom_code"].ToString() != mydrow["probldrom_code"].ToString() 
							|| drow["proground_code"].ToString() != mydrow["proground_code"].ToString()
							|| drow["proland_code"].ToString() != mydrow["proland_code"].ToString())
						{
							updateparent = "modified";
						}
					}
				}
				else if (s_event == "Inserted")
				{
					// Only a blank objid gets a new id from the connection's sequence. An id the
					// caller already set is kept.
					if (drow["objid"].ToString().Length == 0)
					{
						int i_objid = 0;
						s_result = activeconn.NextObjectId(ref i_objid);
						if (s_result != "OK")
						{
							throw new cDBException(s_result);
						}
						drow["objid"] = i_objid;
					}
					if (drow["kategori"].ToString().Length == 0)
					{
						drow["kategori"] = sobjcategory;
					}
					string s_parentid = drow["parent_objid"].ToString();
					// Both an empty parent and "0" count as having no parent, so the level and the
					// parent are derived from the codes.
					if (s_parentid.Length == 0 || s_parentid == "0")
					{
						string s_query = "";
						string s_parentquery = "";
						string s_parentwhere = "";
						int i_level = 10;
						bool b_whereand = false;
						bool b_whereset = false;
						// Walks k10 down to k1. Codes above the deepest filled code lower i_level
						// to one less than their index. The deepest filled code itself is skipped,
						// and every code below it, filled or blank, is added as a filter. Example:
						// k1="A", k2="B", rest blank gives i_level 2 and the filter " and k1 = 'A'
						// ". All ten blank gives level 0 and no filter.
						for (int i = 10; i > 0; i--)
						{
							string s_code = drow["k" + i.ToString()].ToString();
							if (s_code.Length > 0 && s_code != ".")
							{
								if (!b_whereand)
								{
									b_whereand = true;
								}
								else
								{
									// Conditions are put in front of the existing text, so the
									// finished filter lists k1 first. Quotes are doubled to keep
									// the literal valid.
									s_parentwhere = " and k" + i.ToString() + " = '" + s_code.Replace("'", "''") + "' " + s_parentwhere;
								}
								b_whereset = true;
							}
							else
							{
								if (b_whereand)
								{
									s_parentwhere = " and k" + i.ToString() + " = '" + s_code.Replace("'", "''") + "' " + s_parentwhere;
								}
								if (!b_whereset)
								{
									i_level = i-1;
								}
							}
						}
						// For the "EBL" code plan, the classification follows from the level
						// relative to NoOfEquipLevels. Example with 10 levels: level 5 is AREA,
						// level 6 is GROUP, levels 1 to 4 are EQUIPGROUP, and deeper levels keep
						// their value.
						if (cStartData.CodePlanName == "EBL")
						{
							if (i_level == cStartData.NoOfEquipLevels - 5)
							{
								drow["utstyr_k"] = "AREA";
							}
							else if (i_level == cStartData.NoOfEquipLevels - 4)
							{
								drow["utstyr_k"] = "GROUP";
							}
							else if (i_level < cStartData.NoOfEquipLevels - 5)
							{
								drow["utstyr_k"] = "EQUIPGROUP";
							}
						}
						drow["nivaa"] = i_level;
						// Looks for a category 'U' row one level up that has the same higher
						// codes. GetText reports no match as the text "NOTVALID".
						s_query = "select objid from utstyr where kategori = 'U' " + s_parentwhere + " and nivaa = " + (i_level-1).ToString();
						string s_parentobjid = "";
						activeconn.GetText(s_query,ref s_parentobjid);
						if (s_parentobjid != "NOTVALID")
						{
							drow["parent_objid"] = s_parentobjid;
						}
						else
						{
							// For AREA and EQUIPGROUP rows, when there is no direct parent, the
							// nearest existing ancestor is used instead.
							if (drow["utstyr_k"].ToString() == "AREA" || drow["utstyr_k"].ToString() == "EQUIPGROUP")
							{
								int i_parent = 0;
								s_query = "select objid from utstyr where kategori = 'U'";
								// Builds the filter one filled code at a time and queries each
								// level i. A later, deeper match overwrites an earlier one, so
								// i_parent ends as the deepest ancestor found. Blank and "." codes
								// add no condition.
								for (int i = 1; i < i_level; i++)
								{
									string s_code = drow["k" + i.ToString()].ToString();
									if (s_code.Length > 0 && s_code != ".")
									{
										s_query += " and k" + i.ToString() + " = '" + s_code.Replace("'", "''") + "' ";
										int i_intparent = 0;
										activeconn.GetInteger(s_query + " and nivaa = " + i.ToString(),ref i_intparent);
										if (i_intparent != 0)
										{
											i_parent = i_intparent;
										}
									}
								}
								if (i_parent != 0)
								{
									drow["parent_objid"] = i_parent;
								}
								else
								{
									drow["parent_objid"] = 50; // toppnivå
								}
							}
							else
							{
								// When b_proparent is set and no parent is found, the row keeps an
								// empty parent and goes on to ValidateCodes.
								if (!b_proparent)
								{
									if (b_insertparents)
									{
										// Inserts the missing ancestors, then runs the same parent
										// query again. If the parent is still not found, the
										// insert is refused.
										InsertMissingParents(activeconn,drow);
										activeconn.GetText(s_query,ref s_parentobjid);
										if (s_parentobjid != "NOTVALID")
										{
											drow["parent_objid"] = s_parentobjid;
										}
										else
										{
											throw new cDBException(cJTApplicationText.GetUserMessage("EQUIPPARENTNEEDED"));
										}
									}
									else
									{
										throw new cDBException(cJTApplicationText.GetUserMessage("EQUIPPARENTNEEDED"));
									}
								}
							}
						}
						s_result = ValidateCodes(ref drow);
						if (s_result != "OK")
						{
							throw new cDBException(s_result);
						}
					}
					else if (s_parentid.Length > 0)
					{
						if (drow["kategori"].ToString() == "U")
						{
							DataSet ds = new DataSet();
							// Parses the parent id with the invariant culture, so a non-numeric id
							// throws and is handled by the general catch, not by the cDBException
							// catch.
							s_result = activeconn.GetDataSet(ref ds, "utstyr", "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa"
								+ " from utstyr where objid = " + long.Parse(s_parentid.Trim(), System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture));
							if (ds.Tables["utstyr"].Rows.Count == 1)
							{
								// The new row is placed one level below its parent. Example: a
								// parent at level 3 gives nivaa 4, and k1 to k3 are copied from
								// the parent, overwriting whatever the row had.
								int i_level = System.Convert.ToInt32(ds.Tables["utstyr"].Rows[0]["nivaa"]);	
								drow["nivaa"] = i_level + 1;
								if (i_level > 0)
								{
									drow["k1"] = ds.Tables["utstyr"].Rows[0]["k1"];
								}
								if (i_level > 1)
								{
									drow["k2"] = ds.Tables["utstyr"].Rows[0]["k2"];
								}
								if (i_level > 2)
								{
									drow["k3"] = ds.Tables["utstyr"].Rows[0]["k3"];
								}
								if (i_level > 3)
								{
									drow["k4"] = ds.Tables["utstyr"].Rows[0]["k4"];
								}
								if (i_level > 4)
								{
									drow["k5"] = ds.Tables["utstyr"].Rows[0]["k5"];
								}
								if (i_level > 5)
								{
									drow["k6"] = ds.Tables["utstyr"].Rows[0]["k6"];
								}
								if (i_level > 6)
								{
									drow["k7"] = ds.Tables["utstyr"].Rows[0]["k7"];
								}
								if (i_level > 7)
								{
									drow["k8"] = ds.Tables["utstyr"].Rows[0]["k8"];
								}
								if (i_level > 8)
								{
									drow["k9"] = ds.Tables["utstyr"].Rows[0]["k9"];
								}
								if (i_level > 9)
								{
									drow["k10"] = ds.Tables["utstyr"].Rows[0]["k10"];
								}
							}
							// ValidateCodes runs even when the parent row was not found. In that
							// case the row's own level and codes are checked unchanged.
							s_result = ValidateCodes(ref drow);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
						}
					}
					else
					{
						if (s_objmode == "Detail")
						{
							throw new cDBException(cJTApplicationText.GetUserMessage("EQUIPPARENTNEEDED"));
						}
						s_result = ValidateCodes(ref drow);
						if (s_result != "OK")
						{
							throw new cDBException(s_result);
						}
					}
				}
				// Runs after every event and writes "." into blank code columns. Elsewhere in this
				// class "." is read as an empty code.
				for (int i = 1; i < 11; i++)
				{
					if (drow["k" + i.ToString()].ToString().Length == 0)
					{
						drow["k" + i.ToString()] = ".";
					}
				}
			}
			catch(cDBException dbex)
			{
				s_result = dbex.JTMessage;
			}
			catch(Exception e)
			{
				cUserMessage.ExceptionHandling(e);
			}
			finally{}
			return s_result;
		}

		#endregion "Private methods"

		#region "Public methods***********************************************************************"
		
		/// <summary>
		/// Saves ds_object after a privilege check and returns "OK" or an error message. Deleted
		/// rows go first, child tables before utstyr. Then modified rows, with utstyr before its
		/// children, and then added rows, with utstyr inserted first so that its new objid can be
		/// written into child rows. In "Detail" mode only, the related tables are loaded and saved.
		/// Afterwards the first utstyr row sets i_objectlevel and sobjectid.
		/// </summary>
		public override string Save()
		{
			string s_result = "OK";
			// updateparent is cleared here so that the value left at the end reflects only this
			// save: "deleted", "modified" or "inserted".
			updateparent = "";
			string objpar = "0";

			try
			{
				if (CheckPriv(activeconn,ds_object,"utstyr"))
				{
					DataTable utstyr = ds_object.Tables["utstyr"];
					DataTable t137uts_tekn = null;
					DataTable budget = null;
					DataTable reimb_del = null;
					DataTable conditions = null;
					DataTable documents_i = null;
					DataTable documents_d = null;
					DataTable rel_rcm_objekt = null;
					DataTable reminder = null;
					DataTable objrelasjoner = null;
					// The related tables stay null outside "Detail" mode. Every block that uses
					// them checks s_objmode again first.
					if (s_objmode == "Detail")
					{
						t137uts_tekn = ds_object.Tables["t137uts_tekn"];
						budget = ds_object.Tables["t85budsjett_obj"];
						reimb_del = ds_object.Tables["t15erstatnings_del"];
						conditions = ds_object.Tables["t160tilstander"];
						documents_i = ds_object.Tables["t114dok_utstyr_i"];
						documents_d = ds_object.Tables["t114dok_utstyr_d"];
						reminder = ds_object.Tables["t247varsel"];
						objrelasjoner = ds_object.Tables["objrelasjoner"];
						rel_rcm_objekt = ds_object.Tables["rel_rcm_objekt_eq"];
					}
					if (ds_object.HasChanges(DataRowState.Deleted))
					{
						// Child rows are deleted before the utstyr row they refer to. Each step
						// stops the save on a status other than "OK".
						if (s_objmode == "Detail")
						{
							oRelTables.Set_rel_rcm_objekt_DeleteCommand();
							s_result = activeconn.DeleteFromTable(ref rel_rcm_objekt);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							oRelTables.Set_t137uts_tekn_DeleteCommand();
							s_result = activeconn.DeleteFromTable(ref t137uts_tekn);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							oRelTables.Set_t85budsjett_DeleteCommand();
							s_result = activeconn.DeleteFromTable(ref budget);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							oRelTables.Set_t15erstatnings_del_DeleteCommand();
							s_result = activeconn.DeleteFromTable(ref reimb_del);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							s_result = oRelTables.Save_t160tilstander_delete(ref ds_object,true);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							oRelTables.Set_t247varsel_DeleteCommand();
							s_result = activeconn.DeleteFromTable(ref reminder);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							oRelTables.Set_t114dok_utstyr_DeleteCommand();
							s_result = activeconn.DeleteFromTable(ref documents_d);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							oRelTables.Set_t114dok_utstyr_DeleteCommand();
							s_result = activeconn.DeleteFromTable(ref documents_i);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							s_result = oRelTables.Save_objrelasjoner_delete(ref ds_object,"objrelasjoner");
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							s_result = oRelTables.Save_t135ressurser_delete(ref ds_object);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
						}
						if (utstyr.Rows.Count > 0)
						{
							if (utstyr.Rows[0].RowState == DataRowState.Deleted)
							{
								updateparent = "deleted";
								// A deleted row's current values cannot be read, so the id is
								// taken from the Original version.
								objpar = utstyr.Rows[0]["objid",DataRowVersion.Original].ToString();
							}
						}
						SetEquip_DeleteCommand();
						s_result = activeconn.DeleteFromTable(ref utstyr);
						if (s_result != "OK")
						{
							throw new cDBException(s_result);
						}
					}
					if (ds_object.HasChanges(DataRowState.Modified))
					{
						// Each modified row is validated as "Updated" before UpdateTable runs. The
						// change stamps and timestamp are written in this loop for every row of
						// the table.
						for(int i = 0; i < utstyr.Rows.Count; i++)
						{
							DataRow mydrow = utstyr.Rows[i];
							if (mydrow.RowState == DataRowState.Modified)
							{
								s_result = ValidateData("Updated",ref mydrow);
								objpar = utstyr.Rows[0]["objid"].ToString();
								if (s_result != "OK")
								{
									throw new cDBException(s_result);
								}
								// The approver and the approval time are stamped only when
								// godkjent actually changed. They are set when it becomes "J" and
								// cleared otherwise.
								if (mydrow["godkjent",DataRowVersion.Original].ToString() != mydrow["godkjent"].ToString())
								{
									if (mydrow["godkjent"].ToString() == "J")
									{
										mydrow["godkjent_av"] = cStartData.JTUser;
										mydrow["godkjent_dato"] = DateTime.Now;
									}
									else
									{
										mydrow["godkjent_av"] = DBNull.Value;
										mydrow["godkjent_dato"] = DBNull.Value;
									}
								}
							}
							mydrow["endret_dato"] = DateTime.Now;
							mydrow["endret_av"] = cStartData.JTUser;
							mydrow["timestamp"] = cFunctions.JTTicks().ToString();
							mydrow.EndEdit();
						}
						SetEquip_UpdateCommand();
						s_result = activeconn.UpdateTable(ref utstyr);
						if (s_result != "OK")
						{
							throw new cDBException(s_result);
						}
						if (s_objmode == "Detail")
						{
							oRelTables.Set_t137uts_tekn_UpdateCommand();
							s_result = activeconn.UpdateTable(ref t137uts_tekn);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							// Every modified budget row gets firma_k "INTERN" before it is
							// written.
							for(int i = 0; i < budget.Rows.Count; i++)
							{
								DataRow bddrow = budget.Rows[i];
								if (bddrow.RowState == DataRowState.Modified)
								{
									bddrow["firma_k"] = "INTERN";
								}
								bddrow.EndEdit();
							}
							oRelTables.Set_t85budsjett_UpdateCommand();
							s_result = activeconn.UpdateTable(ref budget);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							oRelTables.Set_t15erstatnings_del_UpdateCommand();
							s_result = activeconn.UpdateTable(ref reimb_del);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							oRelTables.Set_t114dok_utstyr_UpdateCommand();
							s_result = activeconn.InsertIntoTable(ref documents_d);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							s_result = oRelTables.Save_t160tilstander_update(ref ds_object);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							oRelTables.Set_t247varsel_UpdateCommand();
							s_result = activeconn.UpdateTable(ref reminder);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							s_result = oRelTables.Save_t135ressurser_update(ref ds_object,"U","U",null,DateTime.Now,DateTime.Now);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
						}
					}
					if (ds_object.HasChanges(DataRowState.Added))
					{
						bool b_new = false;
						for(int i = 0; i < utstyr.Rows.Count; i++)
						{
							DataRow mydrow = utstyr.Rows[i];
							if (mydrow.RowState == DataRowState.Added)
							{
								// ValidateData may assign objid, kategori, nivaa, parent_objid and
								// the code columns before the defaults below are applied.
								s_result = ValidateData("Inserted",ref mydrow);
								updateparent = "inserted";
								if (s_result != "OK")
								{
									throw new cDBException(s_result);
								}
								string s_individ = mydrow["individoppf"].ToString();
								// The comparison ignores case: only "j" or "J" is kept, and any
								// other value, including blank, is stored as "N".
								if (s_individ.ToLower() != "j")
								{
									mydrow["individoppf"] = "N";
								}
								if (mydrow["godkjent"].ToString() == "J")
								{
									mydrow["godkjent_av"] = cStartData.JTUser;
									mydrow["godkjent_dato"] = DateTime.Now;
								}
								else
								{
									mydrow["godkjent_av"] = DBNull.Value;
									mydrow["godkjent_dato"] = DBNull.Value;
								}
								mydrow["opprettet_dato"] = DateTime.Now;
								mydrow["opprettet_av"] = cStartData.JTUser;
								mydrow["timestamp"] = cFunctions.JTTicks().ToString();
								if (mydrow["status"].ToString().Length == 0)
								{
									mydrow["status"] = "A";
								}
								// Classifies only rows with an empty utstyr_k and a non-empty
								// level, using the same EBL rule as ValidateData. A level that
								// fails to parse stays -1, so with more than four configured
								// levels it falls into the EQUIPGROUP case.
								if ((mydrow["utstyr_k"].ToString().Length == 0) && (mydrow["nivaa"].ToString().Length > 0))
								{
									int i_level = -1;
									try
									{
										i_level = Convert.ToInt32(mydrow["nivaa"]);
									}
									catch { }
									if (cStartData.CodePlanName == "EBL" && mydrow["kategori"].ToString() == "U")
									{
										if (i_level == cStartData.NoOfEquipLevels - 5)
										{
											mydrow["utstyr_k"] = "AREA";
										}
										else if (i_level == cStartData.NoOfEquipLevels - 4)
										{
											mydrow["utstyr_k"] = "GROUP";
										}
										else if (i_level < cStartData.NoOfEquipLevels - 5)
										{
											mydrow["utstyr_k"] = "EQUIPGROUP";
										}
									}
								}
								mydrow.EndEdit();
								b_new = true;
							}
						}
						SetEquip_InsertCommand();
						s_result = activeconn.InsertIntoTable(ref utstyr);
						if (s_result != "OK")
						{
							throw new cDBException(s_result);
						}
						// The new id is read after the insert from the row at ObjectDSIndex. It
						// becomes ObjectID and the key written into the child rows below.
						string s_newobjectid = cFunctions.ObjectIdToString(ds_object.Tables["utstyr"].Rows[ObjectDSIndex]["objid"]);
						objpar = s_newobjectid;
						int i_newlevel = 0;
						try
						{
							i_newlevel = Convert.ToInt32(ds_object.Tables["utstyr"].Rows[ObjectDSIndex]["nivaa"]);
						}
						catch { }
						ObjectID = s_newobjectid;
						if (b_new && b_addindivid)
						{
							string s_addindivid = "N";
							if (cStartData.CodePlanName == "EBL")
							{
								// For "EBL", only levels deeper than NoOfEquipLevels - 4 get an
								// individual; with 10 levels, that is level 7 and deeper. Other
								// code plans always get one.
								if (i_newlevel > cStartData.NoOfEquipLevels - 4)
								{
									s_addindivid = "J";
								}
							}
							else
							{
								s_addindivid = "J";
							}
							if (s_addindivid == "J")
							{
								string s_individoppf = ds_object.Tables["utstyr"].Rows[ObjectDSIndex]["individoppf"].ToString();
								if (s_individoppf == null || s_individoppf != "J")
								{
									// When s_copyfromequip names an equipment, its individual is
									// loaded and copied to the new object. Otherwise a new
									// individual is created and saved.
									if (s_copyfromequip.Length > 0)
									{
										cIndividual oIndiv = new cIndividual(activeconn,"C",1);
										oIndiv.GetData(s_copyfromequip,true);
										string s_individ = "";
										oIndiv.CopyIndividual(ref s_individ,s_newobjectid);
									}
									else
									{
										cIndividual oIndiv = new cIndividual(activeconn,"C",1);
										oIndiv.NewObject(s_newobjectid,"C",null);
										oIndiv.Save();
									}
								}
							}
						}
						if (s_objmode == "Detail")
						{
							for(int i = 0; i < t137uts_tekn.Rows.Count; i++)
							{
								DataRow utsDrow = t137uts_tekn.Rows[i];
								if (utsDrow.RowState == DataRowState.Added)
								{
									if (utsDrow["objid"].ToString().Length == 0)
									{
										utsDrow["objid"] = s_newobjectid;
									}
								}
							}
							oRelTables.Set_t137uts_tekn_InsertCommand();
							s_result = activeconn.InsertIntoTable(ref t137uts_tekn);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							int i_merknr = -1;
							for(int i = 0; i < budget.Rows.Count; i++)
							{
								DataRow bddrow = budget.Rows[i];
								if (bddrow.RowState == DataRowState.Added)
								{
									// Each added budget row is bound to the new object and gets
									// its revision, a running index and default account fields.
									bddrow["objid"] = s_newobjectid;
									bddrow["firma_k"] = "INTERN";
									int i_rev = -1;
									string s_year = bddrow["aar"].ToString();
									string s_period = bddrow["periode"].ToString();
									if (s_year.Length > 0 && s_period.Length > 0)
									{
										i_rev = cFunctions.GetValidBudgetRevision(activeconn,s_year,s_period);
										// With module PARAM_KONTOOPPFOLGING active, an invalid
										// revision (-1) stops the save. It is a plain Exception,
										// so its message is returned through the general catch.
										if (cStartData.CheckModule("PARAM_KONTOOPPFOLGING") && i_rev == -1)
										{
											throw new Exception("Ugyldig budsjettrevisjon. Kan ikke lagre!");
										}
										bddrow["rev"] = i_rev;
									}
									// The highest existing index is read once, and then each new
									// row takes the next number. Example: with a stored maximum of
									// 4, two new rows get 5 and 6. With no stored rows, nvl gives
									// 0, so they get 1 and 2.
									if (i_merknr == -1)
									{
										s_result = activeconn.GetInteger("select nvl(max(indeks),0) from t85budsjett where objid = " + s_newobjectid,
											ref i_merknr);
										if (s_result != "OK")
										{
											throw new cDBException(s_result);
										}
									}
									i_merknr += 1;
									bddrow["indeks"] = i_merknr;
									if (bddrow["kostnadssted"] == null || bddrow["kostnadssted"].ToString() == null
										|| bddrow["kostnadssted"].ToString().Length == 0)
									{
										bddrow["kostnadssted"] = cStartData.DefaultCostCentre;
									}
									// For any customer except "2001", blank cost centre, account
									// and person fields are stored as "%".
									if (cStartData.CustomerID != "2001")
									{
										if (bddrow["kostnadssted"] == null || bddrow["kostnadssted"].ToString() == null
											|| bddrow["kostnadssted"].ToString().Length == 0)
										{
											bddrow["kostnadssted"] = "%";
										}
										if (bddrow["konto"] == null || bddrow["konto"].ToString() == null
											|| bddrow["konto"].ToString().Length == 0)
										{
											bddrow["konto"] = "%";
										}
										if (bddrow["person_k"] == null || bddrow["person_k"].ToString() == null
											|| bddrow["person_k"].ToString().Length == 0)
										{
											bddrow["person_k"] = "%";
										}
									}
									bddrow.EndEdit();
								}
							}
							oRelTables.Set_t85budsjett_InsertCommand();
							s_result = activeconn.InsertIntoTable(ref budget);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							s_result = oRelTables.Save_t15erstatnings_del_insert(ref ds_object,s_newobjectid,null);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							s_result = oRelTables.Save_t160tilstander_insert(ref ds_object,s_newobjectid);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							s_result = oRelTables.Save_t247varsel_insert(ref ds_object);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							for(int i = 0; i < documents_d.Rows.Count; i++)
							{
								DataRow docdrow = documents_d.Rows[i];
								if (docdrow.RowState == DataRowState.Added)
								{
									if (docdrow["objid"].ToString().Length == 0)
									{
										docdrow["objid"] = s_newobjectid;
									}
								}
							}
							oRelTables.Set_t114dok_utstyr_InsertCommand();
							s_result = activeconn.InsertIntoTable(ref documents_d);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							for(int i = 0; i < documents_i.Rows.Count; i++)
							{
								DataRow docdrow = documents_i.Rows[i];
								if (docdrow.RowState == DataRowState.Added)
								{
									if (docdrow["objid"].ToString().Length == 0)
									{
										docdrow["objid"] = s_newobjectid;
									}
								}
							}
							oRelTables.Set_t114dok_utstyr_InsertCommand();
							s_result = activeconn.InsertIntoTable(ref documents_i);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							s_result = oRelTables.Save_rel_rcm_objekt_insert(ref ds_object,null,s_newobjectid);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							s_result = oRelTables.Save_t135ressurser_insert(ref ds_object,"U","U",s_newobjectid,DateTime.Now,DateTime.Now);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
							oRelTables.SetObjrelasjoner_InsertCommand();
							s_result = activeconn.InsertIntoTable(ref objrelasjoner);
							if (s_result != "OK")
							{
								throw new cDBException(s_result);
							}
						}
					}
					if (ds_object.Tables["utstyr"].Rows.Count > 0)
					{
						// Convert.ToInt32 of an empty nivaa throws here. The general catch then
						// returns that exception's message.
						i_objectlevel = Convert.ToInt32(ds_object.Tables["utstyr"].Rows[0]["nivaa"].ToString());
						sobjectid = ds_object.Tables["utstyr"].Rows[0]["objid"].ToString();
					}
				}
				else
				{
					throw new cDBException(cJTApplicationText.GetUserMessage("NOTPRIV"));
				}
			}
			catch(cDBException dbex)
			{
				// Error messages are turned into the returned status, so callers never receive a
				// cDBException from Save. Other exceptions are also shown through cUserMessage.
				s_result = dbex.JTMessage;
			}
			catch(Exception e)
			{
				s_result = e.Message;
				cUserMessage.ExceptionHandling(e);
			}
			finally{}
			return s_result;
		}

		#endregion "Public methods"

		#region "Search public methods***********************************************************************"

		/// <summary>
		/// Runs a search built from qry_list over the equipment rows of category scat and fills
		/// table "utstyr" in ds. Only a cDBException is turned into the returned message. Other
		/// exceptions reach the caller.
		/// </summary>
		public static string AdvancedSearch(cDBConn conn, ref DataSet ds, ArrayList qry_list, string scat)
		{
			string s_result = "OK";

			try
			{
				string s_where = cObject.BuildAdvancedSearchWhere(qry_list, scat, "EQUIP", "utstyr.");
				if (s_where.Length > 0)
				{
					// Hides rows with status 'P' unless the session user is the DB owner. A null
					// status counts as 'A'.
					s_where = "(user = '" + cStartData.DBOwner.ToUpper() + "' or nvl(utstyr.status,'A') <> 'P') and utstyr.kategori = '" + scat + "' and " + s_where;
				}
				else
				{
					s_where = "(user = '" + cStartData.DBOwner.ToUpper() + "' or nvl(utstyr.status,'A') <> 'P') and utstyr.kategori = '" + scat + "'";
				}
				string s_query = cJTGetDataLists.ReplaceCodeAndName(equipmentsql) + " where 1 = 1 ";
				// Inserts extra columns (objectid, searchtype, searchdato, searchkategori) into
				// the select list. The text replacement only works when equipmentsql contains
				// "from utstyr left join t243individ" exactly.
				string s_myqry = cFunctions.AddWhereAnd(s_query.Replace(
					"from utstyr left join t243individ", ", utstyr.objid as objectid, utstyr.utstyr_k as searchtype, utstyr.endret_dato as searchdato, '" + scat + "' as searchkategori from utstyr left join t243individ"),
					s_where);
				s_myqry = cJTGetDataLists.ReplaceSQLText(cActiveConn.ActiveConn,s_myqry);
				s_result = conn.GetDataSet(ref ds, "utstyr", s_myqry);
				if (s_result != "OK")
				{
					throw new cDBException(s_result);
				}
			}
			catch(cDBException dbex)
			{
				s_result = dbex.JTMessage;
			}
			return s_result;
		}

		/// <summary>
		/// Same query shape as AdvancedSearch, but its filter is built from one search value and
		/// the category is taken from usr_qry. An empty value or an empty filter leaves ds
		/// untouched and returns "OK".
		/// </summary>
		public static string SimpleSearch(cDBConn conn, ref DataSet ds, string s_value, cUserQuery usr_qry)
		{
			string s_result = "OK";
			try
			{
				if (s_value.Length > 0)
				{
					string s_where = cObject.BuildSimpleSearchWhere(s_value, usr_qry, "EQUIP", "utstyr.");
					if (s_where.Length > 0)
					{
						string s_kategori = usr_qry.ObjectCategory;
						s_where = "(user = '" + cStartData.DBOwner.ToUpper() + "' or nvl(utstyr.status,'A') <> 'P') and utstyr.kategori = '" + s_kategori + "' and " + s_where;
						string s_query = cJTGetDataLists.ReplaceCodeAndName(equipmentsql) + " where 1 = 1 ";
						string s_myqry = cFunctions.AddWhereAnd(s_query.Replace(
							"from utstyr left join t243individ", ", utstyr.objid as objectid, utstyr.utstyr_k as searchtype, utstyr.endret_dato as searchdato, '" + s_kategori + "' as searchkategori from utstyr left join t243individ"),
							s_where);
						s_myqry = cJTGetDataLists.ReplaceSQLText(cActiveConn.ActiveConn,s_myqry);
						s_result = conn.GetDataSet(ref ds, "utstyr", s_myqry);
						if (s_result != "OK")
						{
							throw new cDBException(s_result);
						}
					}
				}
			}
			catch(cDBException dbex)
			{
				// The error is shown to the user here. s_result still holds the failing status,
				// which is then returned.
				cUserMessage.ShowMessage(dbex.JTMessage);
			}
			return s_result;
		}

		#endregion "Search public methods"
	}
}
