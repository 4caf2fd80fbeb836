/*
 * Turns object ids, status codes and equipment level codes into display text. It builds SQL
 * strings and runs them on a DatabaseHandler, mostly through GetText, GetDataSet or GetDataTable.
 * Most methods follow one pattern: a status other than "OK" is raised as a DatabaseException,
 * caught in the same method and shown with cUserMessage, so callers get an empty or partial string
 * instead of an exception. A returned value of NOTVALID is read as "no row". Many lookups chain
 * fallbacks, trying a join through equipment first and then a direct table or the object group
 * tables. Equipment names are built from the ten level codes k1 to k10, the equipment category and
 * cStartData settings such as LangSuffix, LevelPrefix and UseCodeAndName.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using FDVLib;
using FDVUserMessage;
using CommonLibraries.DatabaseManager;
using HyperDocIntegration;

namespace FDVSQL
{
	public partial class cCommonSQL
	{
		/// <summary>
		/// Prefixes the given code with SYS and looks up its description in jtjobbstatusnavn, in
		/// the column for the current language. If the lookup fails, finds no row or throws, the
		/// prefixed code itself is returned; for example "A" gives "SYSA" when no description
		/// exists.
		/// </summary>
		public static string JobApprovalStatus(DatabaseHandler conn, string s_st)
		{
			string s_stat = "SYS" + s_st;
			string s_res = s_stat;
			try
			{
				DataSet dsst = new DataSet();

				if (s_stat != null
					&& s_stat.Length > 0
					&& CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(dsst, "jtjobbstatusnavn", "select beskrivelse_" + cStartData.LangSuffix + " from jtjobbstatusnavn where kode = '" + EscapeSqlLiteral(s_stat) + "'") == "OK"
					&& dsst.Tables["jtjobbstatusnavn"] != null
					&& dsst.Tables["jtjobbstatusnavn"].Rows.Count > 0
					&& dsst.Tables["jtjobbstatusnavn"].Rows.Count > 0)
				{
					s_res = dsst.Tables["jtjobbstatusnavn"].Rows[0][0].ToString();
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}

			return s_res;
		}

		/// <summary>
		/// Same as the three-argument overload with no job id, so the given code is translated
		/// directly.
		/// </summary>
		public static string JobStatus(DatabaseHandler conn, string s_status)
		{
			return JobStatus(conn, s_status, null);
		}

		/// <summary>
		/// When a job id is given, its status_k from t24jobb_historikk replaces the passed code
		/// before translation; a job with no history row keeps the passed code. The result is the
		/// description for the current language, or the code itself when nothing is found or any
		/// exception occurs.
		/// </summary>
		public static string JobStatus(DatabaseHandler conn, string s_st, string s_jobj)
		{
			string s_stat = s_st;
			string s_res = s_stat;
			try
			{
				DataSet dsst = new DataSet();

				if (s_jobj != null && s_jobj.Length > 0)
				{
					if (CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(dsst, "t24jobb_historikk", "select status_k from t24jobb_historikk where objectid = " + ObjectIdLiteral(s_jobj)) == "OK"
						&& dsst.Tables.Count > 0
						&& dsst.Tables[0].Rows.Count > 0)
					{
						s_stat = dsst.Tables[0].Rows[0][0].ToString();
					}

					// Clears the rows left by the history query so the same DataSet can be reused
					// for the description lookup.
					dsst.Clear();
				}

				if (s_stat != null
					&& s_stat.Length > 0
					&& CommonLibraries.DatabaseManager.ActiveDatabase.DatabaseHandler.GetDataSet(dsst, "jtjobbstatusnavn", "select beskrivelse_" + cStartData.LangSuffix + " from jtjobbstatusnavn where kode = '" + EscapeSqlLiteral(s_stat) + "'") == "OK"
					&& dsst.Tables["jtjobbstatusnavn"] != null
					&& dsst.Tables["jtjobbstatusnavn"].Rows.Count > 0
					&& dsst.Tables["jtjobbstatusnavn"].Rows.Count > 0)
				{
					s_res = dsst.Tables["jtjobbstatusnavn"].Rows[0][0].ToString();
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}

			return s_res;
		}
		/// <summary>
		/// Finds the standard maintenance text for a job specification. It reads the job's
		/// taskproc_code and, if present, a quality value from the first of three sources that
		/// gives a non-empty value other than NOTVALID. With b_gettext false, the quality value is
		/// returned instead of text.
		/// </summary>
		public static string GetStandardSkjotselText(DatabaseHandler conn, string s_objectid, bool b_gettext)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				string s_txKode = "";
				string s_verdi = "";

				string sql = "select j.taskproc_code from t29jobb_spesifikasjon j where j.objectid = " + ObjectIdLiteral(s_objectid);
				s_stat = conn.GetText(sql, ref s_txKode);
				if (s_stat != "OK")
				{
					throw new DatabaseException(s_stat);
				}

				// Without a task procedure code there is nothing to match, so the method returns
				// the empty string.
				if (s_txKode != null && s_txKode != "NOTVALID" && s_txKode.Length > 0)
				{
					// First source: the process class on the job specification itself.
					sql = "select j.mwoprocclass_code from t29jobb_spesifikasjon j where j.objectid = " + ObjectIdLiteral(s_objectid);
					s_stat = conn.GetText(sql, ref s_verdi);
					if (s_stat != "OK")
					{
						throw new DatabaseException(s_stat);
					}

					bool b_kval = false;
					if (s_verdi != null && s_verdi != "NOTVALID" && s_verdi.Length > 0)
					{
						b_kval = true;
					}

					if (!b_kval)
					{
						// Second source: the kvalitet column of the equipment the job
						// specification points to.
						sql = "select u.kvalitet from t29jobb_spesifikasjon j, utstyr u where u.objid = j.objid and j.objectid = " + ObjectIdLiteral(s_objectid);
						s_stat = conn.GetText(sql, ref s_verdi);
						if (s_stat != "OK")
						{
							throw new DatabaseException(s_stat);
						}
						if (s_verdi != null && s_verdi != "NOTVALID" && s_verdi.Length > 0)
						{
							b_kval = true;
						}

						if (!b_kval)
						{
							// Third source: the process class of the proland linked to that
							// equipment.
							sql = "select p.mwoprocclass_code from t29jobb_spesifikasjon j, utstyr u, proland p where p.proland_code = u.proland_code and u.objid = j.objid and j.objectid = " + ObjectIdLiteral(s_objectid);
							s_stat = conn.GetText(sql, ref s_verdi);
							if (s_stat != "OK")
							{
								throw new DatabaseException(s_stat);
							}
							if (s_verdi != null && s_verdi != "NOTVALID" && s_verdi.Length > 0)
							{
								b_kval = true;
							}
						}
					}

					if (b_kval && b_gettext)
					{
						// General text of the task procedure as a whole, read through FDVLib
						// rather than through conn.
						string s_stdstx = FDVLib.HelpClasses.GetDBText("select stdtekst from std_taskproc where taskproc_code = '" + EscapeSqlLiteral(s_txKode) + "'").ToString();

						// Detail text from the row whose field maps to kvalitet and whose value
						// equals the quality value found above.
						sql = "select v.std_text from std_taskproc_det_values v, std_taskproc_det d where v.taskproc_code = d.taskproc_code and v.isyindex = d.isyindex and d.isyfieldmapping = 'kvalitet' and v.taskproc_code = '" + EscapeSqlLiteral(s_txKode) + "' and v.value_text = '" + EscapeSqlLiteral(s_verdi) + "'";
						s_stat = conn.GetText(sql, ref s_res);
						if (s_stat != "OK")
						{
							throw new DatabaseException(s_stat);
						}

						if (s_res == "NOTVALID")
						{
							s_res = "";
						}

						// The general text comes first on its own line, so "Clean" and "Check oil"
						// give "Clean\r\nCheck oil"; an empty general text leaves only the detail
						// text.
						s_res = (s_stdstx.Length > 0 ? s_stdstx + "\r\n" : "") + s_res;
					}

					if (!b_gettext)
					{
						// Returns the value from the last quality lookup rather than any text.
						s_res = s_verdi;
					}
				}
			}
			catch (DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}

			return s_res;
		}

		/// <summary>
		/// Reads the proland description for the equipment with this objid. If there is no row, the
		/// id is tried as a proland objectid instead, and an empty string is returned when both
		/// lookups miss.
		/// </summary>
		public static string UteAnleggNameFromUts(DatabaseHandler conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				string sql = "select p.description from proland p, utstyr u where p.proland_code = u.proland_code and u.objid = " + ObjectIdLiteral(s_objectid);
				s_stat = conn.GetText(sql, ref s_res);
				if (s_stat != "OK")
				{
					throw new DatabaseException(s_stat);
				}

				if (s_res == "NOTVALID")
				{
					s_res = "";

					sql = "select p.description from proland p where p.objectid = " + ObjectIdLiteral(s_objectid);
					s_stat = conn.GetText(sql, ref s_res);
					if (s_stat != "OK")
					{
						throw new DatabaseException(s_stat);
					}

					if (s_res == "NOTVALID")
					{
						s_res = "";
					}
				}
			}
			catch (DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}

			return s_res;
		}
		/// <summary>
		/// Returns the name of the equipment that the job specification with this objectid points
		/// to, or empty when there is none.
		/// </summary>
		public static string UteObjectNameFromJS(DatabaseHandler conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				string sql = "select u.navn from utstyr u, t29jobb_spesifikasjon js where u.objid = js.objid and js.objectid = " + ObjectIdLiteral(s_objectid);
				s_stat = conn.GetText(sql, ref s_res);
				if (s_stat != "OK")
				{
					throw new DatabaseException(s_stat);
				}

				if (s_res == "NOTVALID")
				{
					s_res = "";
				}
			}
			catch (DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}

			return s_res;
		}
		/// <summary>
		/// Reads the equipment row and picks the code column of the row's own level. For nivaa 3
		/// the result is k3 followed by " - " and navn, such as "300 - Pump"; an unknown objid
		/// returns empty.
		/// </summary>
		public static string MasterbNameFromObjid(DatabaseHandler conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				DataTable dt = new DataTable();

				string sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa, kategori, navn from utstyr where objid = " + ObjectIdLiteral(s_objectid);

				s_stat = conn.GetDataTable(dt, sql);
				if (s_stat != "OK")
				{
					throw new DatabaseException(s_stat);
				}

				if (dt.Rows.Count > 0)
				{
					s_res = dt.Rows[0]["k" + dt.Rows[0]["nivaa"].ToString()].ToString() + " - " + dt.Rows[0]["navn"].ToString();
				}
			}
			catch(DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}
			return s_res;
		}
		/// <summary>
		/// Returns "proland description - equipment name". If the join finds nothing, the id is
		/// tried as a proland objectid. If the join finds a row but the text is empty, the object
		/// group and group type descriptions for the current language are used instead.
		/// </summary>
		public static string UteObjectNameFromObjid(DatabaseHandler conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				string sql = "select p.description || ' - ' || u.navn from utstyr u, proland p where u.proland_code = p.proland_code and u.objid = " + ObjectIdLiteral(s_objectid);
				s_stat = conn.GetText(sql, ref s_res);
				if (s_stat != "OK")
				{
					throw new DatabaseException(s_stat);
				}
				if (s_res == "NOTVALID")
				{
					s_res = "";

					sql = "select u.description from proland u where u.objectid = " + ObjectIdLiteral(s_objectid);
					s_stat = conn.GetText(sql, ref s_res);
					if (s_stat != "OK")
					{
						throw new DatabaseException(s_stat);
					}
				}
				else if (s_res.Length == 0)
				{
					// Reached only when the first query returned a row with an empty text; a
					// missing row takes the proland branch above instead.
					sql = "select g.description_" + cStartData.LangSuffix + " || ' - ' || t.description_" + cStartData.LangSuffix + " from objgrp g, objgrptype t, utstyr u where g.objgrp_code = u.objgrp_code and t.objgrp_code = u.objgrp_code and t.objgrp_type = u.objgrp_type and u.objid = " + ObjectIdLiteral(s_objectid);
					s_stat = conn.GetText(sql, ref s_res);
					if (s_stat != "OK")
					{
						throw new DatabaseException(s_stat);
					}
					if (s_res == "NOTVALID")
					{
						s_res = "";
					}
				}
			}
			catch(DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}

			return s_res;
		}
		/// <summary>
		/// Returns the name of the equipment for the job in t24jobb_historikk with this objectid.
		/// When the name is empty or missing, it falls back to the object group and type
		/// descriptions joined with " - ".
		/// </summary>
		public static string UteObjectNameFromHist(DatabaseHandler conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				string sql = "select u.navn from utstyr u, t24jobb_historikk js where u.objid = js.objid and js.objectid = " + ObjectIdLiteral(s_objectid);
				s_stat = conn.GetText(sql, ref s_res);
				if (s_stat != "OK")
				{
					throw new DatabaseException(s_stat);
				}

				if (s_res == "NOTVALID")
				{
					s_res = "";
				}

				// Covers both an empty name and a missing row, because NOTVALID was already
				// cleared to empty just before.
				if (s_res.Length == 0)
				{
					sql = "select g.description_" + cStartData.LangSuffix + " || ' - ' || t.description_" + cStartData.LangSuffix + " from objgrp g, objgrptype t, utstyr u, t24jobb_historikk js where g.objgrp_code = u.objgrp_code and t.objgrp_code = u.objgrp_code and t.objgrp_type = u.objgrp_type and u.objid = js.objid and js.objectid = " + ObjectIdLiteral(s_objectid);
					s_stat = conn.GetText(sql, ref s_res);
					if (s_stat != "OK")
					{
						throw new DatabaseException(s_stat);
					}
					if (s_res == "NOTVALID")
					{
						s_res = "";
					}
				}
			}
			catch(DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}

			return s_res;
		}
		/// <summary>
		/// Looks the id up directly as an equipment objid first, then uses the same group and type
		/// fallback through the history table.
		/// </summary>
		public static string UteObjectNameFromHistUts(DatabaseHandler conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				string sql = "select u.navn from utstyr u where u.objid = " + ObjectIdLiteral(s_objectid);
				s_stat = conn.GetText(sql, ref s_res);
				if (s_stat != "OK")
				{
					throw new DatabaseException(s_stat);
				}

				if (s_res == "NOTVALID")
				{
					s_res = "";
				}

				if (s_res.Length == 0)
				{
					sql = "select g.description_" + cStartData.LangSuffix + " || ' - ' || t.description_" + cStartData.LangSuffix + " from objgrp g, objgrptype t, utstyr u, t24jobb_historikk js where g.objgrp_code = u.objgrp_code and t.objgrp_code = u.objgrp_code and t.objgrp_type = u.objgrp_type and u.objid = js.objid and js.objectid = " + ObjectIdLiteral(s_objectid);
					s_stat = conn.GetText(sql, ref s_res);
					if (s_stat != "OK")
					{
						throw new DatabaseException(s_stat);
					}
					if (s_res == "NOTVALID")
					{
						s_res = "";
					}
				}
			}
			catch(DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}

			return s_res;
		}
		/// <summary>
		/// Same query and result as UteObjectNameFromJS.
		/// </summary>
		public static string ParkObjectNameJS(DatabaseHandler conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				string sql = "select u.navn from utstyr u, t29jobb_spesifikasjon js where u.objid = js.objid and js.objectid = " + ObjectIdLiteral(s_objectid);
				s_stat = conn.GetText(sql, ref s_res);
				if (s_stat != "OK")
				{
					throw new DatabaseException(s_stat);
				}

				if (s_res == "NOTVALID")
				{
					s_res = "";
				}
			}
			catch(DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}

			return s_res;
		}
		/// <summary>
		/// Runs the same two lookups as the start of UteObjectNameFromObjid, without the object
		/// group fallback for an empty text.
		/// </summary>
		public static string ParkObjectName(DatabaseHandler conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				string sql = "select p.description || ' - ' || u.navn from utstyr u, proland p where u.proland_code = p.proland_code and u.objid = " + ObjectIdLiteral(s_objectid);
				s_stat = conn.GetText(sql, ref s_res);
				if (s_stat != "OK")
				{
					throw new DatabaseException(s_stat);
				}

				if (s_res == "NOTVALID")
				{
					sql = "select p.description from proland p where p.objectid = " + ObjectIdLiteral(s_objectid);
					s_stat = conn.GetText(sql, ref s_res);
					if (s_stat != "OK")
					{
						throw new DatabaseException(s_stat);
					}
				}
			}
			catch(DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}

			return s_res;
		}
		/// <summary>
		/// Only ids that pass cFunctions.IsIntegerNumber are queried, which is why the id goes into
		/// the SQL unquoted; any other id returns empty.
		/// </summary>
		public static string IndividName(DatabaseHandler conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				if (cFunctions.IsIntegerNumber(s_objectid))
				{
					string sql = "select navn from t243individ where objectid = " + s_objectid;

					s_stat = conn.GetText(sql, ref s_res);
					if (s_stat != "OK")
					{
						throw new DatabaseException(s_stat);
					}
				}
			}
			catch (DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}
			return s_res;
		}
		/// <summary>
		/// True only when the id is an integer and t243individ has a row for it. A database error
		/// or any other exception yields false without showing a message.
		/// </summary>
		public static bool IsIndividual(DatabaseHandler conn, string s_obj)
		{
			bool b_ind = false;
			string s_status = "OK";
			try
			{
				if (cFunctions.IsIntegerNumber(s_obj))
				{
					string sql = "Select navn from t243individ where objectid = " + s_obj;
					DataTable ds = new DataTable();
					s_status = conn.GetDataTable(ds, sql);

					if (s_status != "OK")
					{
						throw new DatabaseException(s_status);
					}

					if (ds.Rows.Count > 0)
					{
						b_ind = true;
					}
				}
			}
			catch(Exception )
			{
				b_ind = false;
			}

			return b_ind;
		}
		/// <summary>
		/// Defaults to hiding parent codes.
		/// </summary>
		public static string EquipmentName(DatabaseHandler conn, string s_objid)
		{
			return EquipmentName(conn, s_objid, true);
		}

		/// <summary>
		/// Defaults to showing the name.
		/// </summary>
		public static string EquipmentName(DatabaseHandler conn, string s_objid, bool b_hideparentcodes)
		{
			return EquipmentName(conn, s_objid, b_hideparentcodes, true);
		}

		public static string EquipmentName(DatabaseHandler conn, string s_objid, bool b_hideparentcodes, bool b_showname)
		{
			return EquipmentName(conn, s_objid, b_hideparentcodes, b_showname, null);
		}

		/// <summary>
		/// Ids that convert to a negative integer are resolved through external equipment data and
		/// root nodes; other non-empty ids go through individuals and the equipment code array. An
		/// empty id returns empty.
		/// </summary>
		public static string EquipmentName(DatabaseHandler conn, string s_objid, bool b_hideparentcodes, bool b_showname, DataRow currentdatarow)
		{
			string s_res = "";

			if (cFunctions.ObjectIdToInt(s_objid) < 0)
			{
				// Any exception in the negative-id branch is swallowed and leaves the result
				// empty.
				try
				{
					// With parent codes hidden, only a single name is wanted: from the external
					// equipment row if one exists, otherwise from the root node table in the
					// current language.
					if (b_hideparentcodes)
					{
						DataRow dr = null;
						cExternalData.GetExternalEquipment(ref dr, s_objid);
						if (dr != null)
						{
							s_res = dr["navn"].ToString();
						}
						else
						{
							DataSet ds = new DataSet();
							conn.GetDataSet(ds, "jtrotnoder", "select rotnodenavn_" + cStartData.LangSuffix + " from jtrotnoder where rotnodekode = " + ObjectIdLiteral(s_objid));
							if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
							{
								s_res = ds.Tables[0].Rows[0][0].ToString();
							}
						}
					}
					else
					{
						// With parent codes shown, the external data supplies the whole path.
						s_res = cExternalData.GetExternalEquipmentPath(s_objid);
					}
				}
				catch
				{
				}
			}
			else if (s_objid.Length > 0)
			{
				// Individuals have their own name table, so they skip the equipment code array.
				if (IsIndividual(conn, s_objid))
				{
					s_res = IndividName(conn, s_objid);
				}
				else
				{
					string[] s_equip = EquipmentCode(conn, s_objid);
					// Showing parent codes gives the full code of every filled level, plus the
					// name at index 10 when b_showname is set and that name is non-empty. Hiding
					// them joins index 13 and index 10 and does not consult b_showname.
					if (!b_hideparentcodes)
					{
						s_res = CreateFullEquipmentcode(s_equip);
						if (b_showname && s_equip[10].Length > 0)
						{
							s_res += " - " + s_equip[10];
						}
					}
					else
					{
						// 0 = kod1
						// 1 = kod2
						// 2 = kod3
						// 3 = kod4
						// 4 = kod5
						// 5 = kod6
						// 6 = kod7
						// 7 = kod8
						// 8 = kod9
						// 9 = kod10
						// 10 = bnavn1
						// 11 = navn1
						// 12 = load_
						// 13 = navn1 nivå - åpen maske
						// 14 = kat
						s_res = s_equip[13] + " - " + s_equip[10];
					}
				}
			}

			return s_res;
		}

		/// <summary>
		/// Builds the code from level 10 down to level 1, prepending each part so the result reads
		/// from level 1 outward. Levels that are empty or "." are skipped. Each kept code is
		/// preceded by LevelPrefix for its level and the category at index 14. For codes "A" and
		/// "B" on levels 1 and 2, the result is the level 1 prefix, "A", the level 2 prefix, "B".
		/// The array needs at least 15 entries.
		/// </summary>
		public static string CreateFullEquipmentcode(string[] s_equip)
		{
			string s_res = "";
			string s_kat = s_equip[14];

			if (s_equip[9].Length > 0 && s_equip[9] != ".")
			{
				s_res  = cStartData.LevelPrefix("10", s_kat) + s_equip[9] + s_res;
			}
			if (s_equip[8].Length > 0 && s_equip[8] != ".")
			{
				s_res  = cStartData.LevelPrefix("9", s_kat) + s_equip[8] + s_res;
			}
			if (s_equip[7].Length > 0 && s_equip[7] != ".")
			{
				s_res  = cStartData.LevelPrefix("8", s_kat) + s_equip[7] + s_res;
			}
			if (s_equip[6].Length > 0 && s_equip[6] != ".")
			{
				s_res  = cStartData.LevelPrefix("7", s_kat) + s_equip[6] + s_res;
			}
			if (s_equip[5].Length > 0 && s_equip[5] != ".")
			{
				s_res  = cStartData.LevelPrefix("6", s_kat) + s_equip[5] + s_res;
			}
			if (s_equip[4].Length > 0 && s_equip[4] != ".")
			{
				s_res  = cStartData.LevelPrefix("5", s_kat) + s_equip[4] + s_res;
			}
			if (s_equip[3].Length > 0 && s_equip[3] != ".")
			{
				s_res  = cStartData.LevelPrefix("4", s_kat) + s_equip[3] + s_res;
			}
			if (s_equip[2].Length > 0 && s_equip[2] != ".")
			{
				s_res  = cStartData.LevelPrefix("3", s_kat) + s_equip[2] + s_res;
			}
			if (s_equip[1].Length > 0 && s_equip[1] != ".")
			{
				s_res  = cStartData.LevelPrefix("2", s_kat) + s_equip[1] + s_res;
			}
			if (s_equip[0].Length > 0 && s_equip[0] != ".")
			{
				s_res  = cStartData.LevelPrefix("1", s_kat) + s_equip[0] + s_res;
			}

			return s_res;
		}

		/// <summary>
		/// Joins s_res and s_resv from EquipmentInfo with " - ", after dropping the last three
		/// characters of s_resv; for example "Pump - " becomes "Pump". When s_resv is shorter than
		/// three characters, the result stays empty.
		/// </summary>
		public static string EquipmentNameFull(DatabaseHandler conn, string s_objid)
		{
			string s_res = "";
			string s_resv = "";
			string s_utskat = "";
			string s_full = "";

			if (s_objid.Length > 0)
			{
				int i_objid = -1;
				Hashtable ht = new Hashtable();

				EquipmentInfo(conn, s_objid, ref s_utskat, ref s_res, ref s_resv, ref ht, ref i_objid);

				if (s_resv.Length >= 3)
				{
					s_full = s_res + " - " +	s_resv.Remove(s_resv.Length - 3);
				}

				// This text arises when s_res is "." and s_resv had exactly three characters. It
				// is then replaced by the individual's name when the id is one, or else by the
				// TOPLEVEL text.
				if (s_full == ". - ")
				{
					if (IsIndividual(conn, s_objid))
					{
						s_full = cJTApplicationText.GetUserMessage("MInd") + ": " + IndividName(conn, s_objid);
					}
					else
					{
						s_full = cJTApplicationText.GetUserMessage("TOPLEVEL");
					}
				}
			}

			return s_full;
		}
		/// <summary>
		/// Returns the code, the name or both for one level of an equipment, depending on
		/// cStartData.UseCodeAndName: "1" gives the code, "2" the name, anything else "code-name".
		/// The level codes and category come from dr if given, else from equipcodes (indexes 0 to 9
		/// and 14), with category U as the default. A non-numeric s_level or any other non-database
		/// exception gives empty.
		/// </summary>
		public static string EquipmentLevelNameFromCode(DatabaseHandler conn, DataRow dr, string[] equipcodes, string s_level)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				int i_level = System.Convert.ToInt32(s_level);
				string s_cat = "U";
				string s_k1 = "";
				string s_k2 = "";
				string s_k3 = "";
				string s_k4 = "";
				string s_k5 = "";
				string s_k6 = "";
				string s_k7 = "";
				string s_k8 = "";
				string s_k9 = "";
				string s_k10 = "";

				if (dr != null)
				{
					// Rows from t100jobbplan, or from tables without a k1 column, are not used for
					// level codes, so the codes are reloaded from utstyr by the row's objid.
					if (dr.Table.TableName.ToLower() == "t100jobbplan" || !dr.Table.Columns.Contains("k1"))
					{
						string s_objid = dr["objid"].ToString();
						if (s_objid.Length > 0)
						{
							DataSet ds = new DataSet();
							s_stat = conn.GetDataSet(ds, "utstyr", "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, kategori from utstyr where objid = " + ObjectIdLiteral(s_objid));
							if (s_stat != "OK")
							{
								throw new DatabaseException(s_stat);
							}
							if (ds.Tables[0].Rows.Count > 0)
							{
								s_cat = ds.Tables[0].Rows[0]["kategori"].ToString();
								s_k1  = ds.Tables[0].Rows[0]["k1"].ToString();
								s_k2  = ds.Tables[0].Rows[0]["k2"].ToString();
								s_k3  = ds.Tables[0].Rows[0]["k3"].ToString();
								s_k4  = ds.Tables[0].Rows[0]["k4"].ToString();
								s_k5  = ds.Tables[0].Rows[0]["k5"].ToString();
								s_k6  = ds.Tables[0].Rows[0]["k6"].ToString();
								s_k7  = ds.Tables[0].Rows[0]["k7"].ToString();
								s_k8  = ds.Tables[0].Rows[0]["k8"].ToString();
								s_k9  = ds.Tables[0].Rows[0]["k9"].ToString();
								s_k10 = ds.Tables[0].Rows[0]["k10"].ToString();
							}
						}
					}
					else
					{
						// uts_kategori takes precedence over kategori when both columns exist.
						if (dr.Table.Columns.Contains("uts_kategori"))
						{
							if (dr["uts_kategori"] != null)
							{
								s_cat = dr["uts_kategori"].ToString();
							}
						}
						else if (dr.Table.Columns.Contains("kategori") && dr["kategori"] != null)
						{
							s_cat = dr["kategori"].ToString();
						}
						s_k1 = dr["k1"].ToString();
						s_k2 = dr["k2"].ToString();
						s_k3 = dr["k3"].ToString();
						s_k4 = dr["k4"].ToString();
						s_k5 = dr["k5"].ToString();
						s_k6 = dr["k6"].ToString();
						s_k7 = dr["k7"].ToString();
						s_k8 = dr["k8"].ToString();
						s_k9 = dr["k9"].ToString();
						s_k10 = dr["k10"].ToString();
					}
				}
				else if (equipcodes != null)
				{
					s_k1 = equipcodes[0];
					s_k2 = equipcodes[1];
					s_k3 = equipcodes[2];
					s_k4 = equipcodes[3];
					s_k5 = equipcodes[4];
					s_k6 = equipcodes[5];
					s_k7 = equipcodes[6];
					s_k8 = equipcodes[7];
					s_k9 = equipcodes[8];
					s_k10 = equipcodes[9];
					s_cat = equipcodes[14];
				}

				// The requested level is shifted for ADM equipment. With MinShownLevel 3 and
				// MinShownLevelAdmin 1, level 4 becomes 2.
				if (s_cat == "ADM")
				{
					i_level = i_level - (cStartData.MinShownLevel - cStartData.MinShownLevelAdmin);
				}

				// Each level up to i_level adds its code to the filter, so s_lkode ends as the
				// code of level i_level itself. For level 3 the filter is nivaa = 3, the category,
				// k1, k2 and k3, and s_lkode is k3. A level of 0 or less filters on nivaa and
				// category only and leaves the code empty.
				string sqlWhere = "nivaa = " + i_level.ToString() + " and kategori ='" + EscapeSqlLiteral(s_cat) + "'";
				string s_lkode = "";

				if (i_level > 0)
				{
					sqlWhere = sqlWhere + " and k1 = '" + EscapeSqlLiteral(s_k1) + "'";
					s_lkode = s_k1;
				}

				if (i_level > 1)
				{
					sqlWhere = sqlWhere + " and k2 = '" + EscapeSqlLiteral(s_k2) + "'";
					s_lkode = s_k2;
				}

				if (i_level > 2)
				{
					sqlWhere = sqlWhere + " and k3 = '" + EscapeSqlLiteral(s_k3) + "'";
					s_lkode = s_k3;
				}

				if (i_level > 3)
				{
					sqlWhere = sqlWhere + " and k4 = '" + EscapeSqlLiteral(s_k4) + "'";
					s_lkode = s_k4;
				}

				if (i_level > 4)
				{
					sqlWhere = sqlWhere + " and k5 = '" + EscapeSqlLiteral(s_k5) + "'";
					s_lkode = s_k5;
				}

				if (i_level > 5)
				{
					sqlWhere = sqlWhere + " and k6 = '" + EscapeSqlLiteral(s_k6) + "'";
					s_lkode = s_k6;
				}

				if (i_level > 6)
				{
					sqlWhere = sqlWhere + " and k7 = '" + EscapeSqlLiteral(s_k7) + "'";
					s_lkode = s_k7;
				}

				if (i_level > 7)
				{
					sqlWhere = sqlWhere + " and k8 = '" + EscapeSqlLiteral(s_k8) + "'";
					s_lkode = s_k8;
				}

				if (i_level > 8)
				{
					sqlWhere = sqlWhere + " and k9 = '" + EscapeSqlLiteral(s_k9) + "'";
					s_lkode = s_k9;
				}

				if (i_level > 9)
				{
					sqlWhere = sqlWhere + " and k10 = '" + EscapeSqlLiteral(s_k10) + "'";
					s_lkode = s_k10;
				}

				DataSet dsnavn = new DataSet();
				s_stat = conn.GetDataSet(dsnavn, "utstyr", "select navn from utstyr where " + sqlWhere);
				if (s_stat != "OK")
				{
					throw new DatabaseException(s_stat);
				}

				// Only the first matching row's name is used.
				if (dsnavn.Tables[0].Rows.Count > 0)
				{
					if (cStartData.UseCodeAndName == "1")
					{
						s_res = s_lkode;
					}
					else if (cStartData.UseCodeAndName == "2")
					{
						s_res = dsnavn.Tables[0].Rows[0][0].ToString();
					}
					else
					{
						s_res = s_lkode + "-" + dsnavn.Tables[0].Rows[0][0].ToString();
					}
				}
			}
			catch(DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}
			catch (Exception)
			{
				s_res = "";
			}

			return s_res;
		}
		/// <summary>
		/// Without child levels.
		/// </summary>
		public static string EquipmentLevelName(DatabaseHandler conn, string s_objid, string s_level)
		{
			return EquipmentLevelName(conn, s_objid, s_level, false);
		}
		/// <summary>
		/// With no stop level, so child levels run up to level 10.
		/// </summary>
		public static string EquipmentLevelName(DatabaseHandler conn, string s_objid, string s_level, bool b_includechilds)
		{
			return EquipmentLevelName(conn, s_objid, s_level, b_includechilds, -1);
		}
		/// <summary>
		/// Reads the code and name of the requested level from the path table built by
		/// GetEquipmentPath. With b_includechilds, each deeper level with a non-empty code is
		/// appended: the code with its LevelPrefix, and the name after " - ". This runs up to
		/// i_stoplevel inclusive, or to level 10; for example level "2" with stop level 4 adds
		/// levels 3 and 4. The result is "codes - names", or whichever part is non-empty, or empty.
		/// </summary>
		public static string EquipmentLevelName(DatabaseHandler conn, string s_objid, string s_level, bool b_includechilds, int i_stoplevel)
		{
			string s_utskat = "";
			Hashtable ht = GetEquipmentPath(conn, s_objid, ref s_utskat);

			string s_k = "";
			string s_kname = "";

			// A missing key leaves that part empty instead of failing.
			if (ht.ContainsKey("k" + s_level))
			{
				s_k = ht["k" + s_level].ToString();
			}
			if (ht.ContainsKey("k" + s_level + "_name"))
			{
				s_kname = ht["k" + s_level + "_name"].ToString();
			}

			if (b_includechilds)
			{
				int startinclevel = System.Convert.ToInt32(s_level);
				int stoplevel = 11;

				if (i_stoplevel > -1)
				{
					stoplevel = i_stoplevel + 1;
				}

				for (int i = startinclevel + 1; i < stoplevel; i++)
				{
					if (ht.ContainsKey("k" + i.ToString()) && ht["k" + i.ToString()].ToString().Length > 0)
					{
						s_k = s_k + cStartData.LevelPrefix(i.ToString(), s_utskat) + ht["k" + i.ToString()].ToString();
						if (ht.ContainsKey("k" + i.ToString() + "_name"))
						{
							s_kname = s_kname + " - " + ht["k" + i.ToString() + "_name"].ToString();
						}
					}
				}
			}

			if (s_k.Length > 0 && s_kname.Length > 0)
			{
				return s_k + " - " + s_kname;
			}
			else if (s_k.Length > 0)
			{
				return s_k;
			}
			else if (s_kname.Length > 0)
			{
				return s_kname;
			}

			return "";
		}
		/// <summary>
		/// Finds the objid of the equipment whose level codes match those on dr. It returns "0"
		/// when nothing matches, no code is set, or an error occurs. Every non-empty code, "."
		/// included, goes into the filter, while nivaa is the deepest level whose code is not "."
		/// For example, k1 "A", k2 "." and the rest empty filter on k1 and k2 with nivaa = 1.
		/// </summary>
		public static string GetEquipmentObjidFromCodes(DatabaseHandler conn, DataRow dr)
		{
			string s_stat = "OK";
			string s_res = "0";

			try
			{
				int i_nivaa = 0;
				string s_k1 = dr["k1"].ToString();
				string s_k2 = dr["k2"].ToString();
				string s_k3 = dr["k3"].ToString();
				string s_k4 = dr["k4"].ToString();
				string s_k5 = dr["k5"].ToString();
				string s_k6 = dr["k6"].ToString();
				string s_k7 = dr["k7"].ToString();
				string s_k8 = dr["k8"].ToString();
				string s_k9 = dr["k9"].ToString();
				string s_k10 = dr["k10"].ToString();

				string sqlw = "";

				if (s_k1.Length > 0)
				{
					sqlw = sqlw + " and k1 = '" + EscapeSqlLiteral(s_k1) + "'";
					if (s_k1 != ".")
					{
						i_nivaa = 1;
					}
				}

				if (s_k2.Length > 0)
				{
					sqlw = sqlw + " and k2 = '" + EscapeSqlLiteral(s_k2) + "'";
					if (s_k2 != ".")
					{
						i_nivaa = 2;
					}
				}

				if (s_k3.Length > 0)
				{
					sqlw = sqlw + " and k3 = '" + EscapeSqlLiteral(s_k3) + "'";
					if (s_k3 != ".")
					{
						i_nivaa = 3;
					}
				}

				if (s_k4.Length > 0)
				{
					sqlw = sqlw + " and k4 = '" + EscapeSqlLiteral(s_k4) + "'";
					if (s_k4 != ".")
					{
						i_nivaa = 4;
					}
				}

				if (s_k5.Length > 0)
				{
					sqlw = sqlw + " and k5 = '" + EscapeSqlLiteral(s_k5) + "'";
					if (s_k5 != ".")
					{
						i_nivaa = 5;
					}
				}

				if (s_k6.Length > 0)
				{
					sqlw = sqlw + " and k6 = '" + EscapeSqlLiteral(s_k6) + "'";
					if (s_k6 != ".")
					{
						i_nivaa = 6;
					}
				}

				if (s_k7.Length > 0)
				{
					sqlw = sqlw + " and k7 = '" + EscapeSqlLiteral(s_k7) + "'";
					if (s_k7 != ".")
					{
						i_nivaa = 7;
					}
				}

				if (s_k8.Length > 0)
				{
					sqlw = sqlw + " and k8 = '" + EscapeSqlLiteral(s_k8) + "'";
					if (s_k8 != ".")
					{
						i_nivaa = 8;
					}
				}

				if (s_k9.Length > 0)
				{
					sqlw = sqlw + " and k9 = '" + EscapeSqlLiteral(s_k9) + "'";
					if (s_k9 != ".")
					{
						i_nivaa = 9;
					}
				}

				if (s_k10.Length > 0)
				{
					sqlw = sqlw + " and k10 = '" + EscapeSqlLiteral(s_k10) + "'";
					if (s_k10 != ".")
					{
						i_nivaa = 10;
					}
				}

				// With every code empty, no query is run and the result stays "0".
				if (sqlw.Length > 0)
				{
					DataSet dsnavn = new DataSet();
					s_stat = conn.GetDataSet(dsnavn, "utstyr", "select objid from utstyr where nivaa = " + i_nivaa + sqlw);
					if (s_stat != "OK")
					{
						throw new DatabaseException(s_stat);
					}

					if (dsnavn.Tables[0].Rows.Count > 0)
					{
						// If several rows match, the first row's objid is returned.
						s_res = dsnavn.Tables[0].Rows[0][0].ToString();
					}
				}
			}
			catch(DatabaseException e)
			{
				cUserMessage.ShowMessage(e.DatabaseMessage);
			}
			catch (Exception)
			{
				s_res = "0";
			}

			return s_res;
		}

		/// <summary>
		/// Runs EquipmentInfo and keeps only its hashtable and the category written to s_utskat;
		/// the values it writes to s_res, s_resv and i_objid are discarded.
		/// </summary>
		public static Hashtable GetEquipmentPath(DatabaseHandler conn, string s_objid, ref string s_utskat)
		{
			string s_resv = "";
			string s_res = "";

			//path - code
			//path_objid - objid
			//path_name - name
			//k1, k2 ....
			//k1_name ....
			//kat - kat
			//id - objid

			Hashtable ht = new Hashtable();
			int i_objid = -1;

			EquipmentInfo(conn, s_objid, ref s_utskat, ref s_res, ref s_resv, ref ht, ref i_objid);

			return ht;
		}

		/// <summary>
		/// Wraps the escaped id in single quotes, so every query that uses it compares the id as a
		/// string literal.
		/// </summary>
		private static string ObjectIdLiteral(string s_objectid)
		{
			return "'" + EscapeSqlLiteral(s_objectid) + "'";
		}
	}
}
