using System;
using System.Collections;
using System.Data;
using System.Globalization;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
	/// <summary>
	/// The name, code and status lookups of cCommonSQL that the other pieces and the object
	/// classes call (equipment names and codes, job and defect status texts, outdoor-object
	/// names), as in the newer version of this class in FDVSQL, on the cDBConn connection.
	/// </summary>
	public partial class cCommonSQL
	{
		public static double EquipAnlLevetid(cDBConn conn, string s_objid)
		{
			double ret_val = 0;
			string s_err ="OK";
			try
			{
				DataSet ds_objekt = new DataSet();
				s_err = conn.GetDataSet(ref ds_objekt, "utstyr", "select anl_levetid from utstyr where objid = " + SqlNumberLiteral(s_objid));
				if (s_err != "OK")
					throw new cDBException(s_err);
				if( ds_objekt.Tables[0].Rows.Count > 0)
				{
					// A DBNull value gives an empty string and is left as 0 instead of reaching
					// Convert.
					if( ds_objekt.Tables[0].Rows[0][0].ToString().Length > 0)
						ret_val = Convert.ToDouble(ds_objekt.Tables[0].Rows[0][0]);
				}
			}
			catch (cDBException)
			{
			}
			catch (Exception)
			{
			}
			return ret_val;
		}

		/// <summary>
		/// Returns the colour for a consequence-type node ('KONK'). s_name is only assigned when a
		/// row is found, otherwise it keeps the caller's value. Errors give an empty colour.
		/// </summary>
		public static string GetBeslTreColor(cDBConn conn, string s_code, ref string s_name)
		{
			string s_res = "OK";
			string s_color = "";
			try
			{
				DataSet ds_team = new DataSet();
				s_res = conn.GetDataSet(ref ds_team, "t182rcm_besltre", "select farge, tekst_" + cStartData.LangSuffix + " from t182rcm_besltre where obj_type = 'KONK' and obj_verdikode = '" + (s_code ?? "").Replace("'", "''") + "'");
				if (s_res != "OK")
					throw new cDBException(s_res);
				if (ds_team.Tables["t182rcm_besltre"].Rows.Count > 0)
				{
					s_color = ds_team.Tables["t182rcm_besltre"].Rows[0]["farge"].ToString();
					s_name = ds_team.Tables["t182rcm_besltre"].Rows[0]["tekst_" + cStartData.LangSuffix].ToString();
				}
			}
			catch (cDBException e)
			{
				s_res = e.JTMessage;
			}
			catch (Exception e)
			{
				s_res = e.Message;
			}
			return s_color;
		}

		public static string[] EquipmentCode(cDBConn conn, string s_objid)
		{
			string[] ret_code = null;
			string s_err = "OK";
			try
			{
				// Layout: 0-9 are the k1..k10 codes ('.' when unused), 10 is the name, 11 the
				// parent id, 12 the level, 13 the code at that level, 14 the category, 15 the
				// found flag ("N" until a row is read), 16 utstyr_k and 17 driftsmerk.
				ret_code = new string[]{".",".",".",".",".",".",".",".",".",".","","0","0",".","U","N","STD",""};
				DataSet ds = new DataSet();
				// Non-integer or empty ids skip the query and return the defaults.
				if (s_objid.Length > 0 && cFunctions.IsIntegerNumber(s_objid))
				{
					s_err = conn.GetDataSet(ref ds, "utstyr",@"select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, navn, parent_objid, nivaa, kategori, utstyr_k, driftsmerk  
						from utstyr where objid = " + s_objid);
					if (s_err != "OK")
						throw new cDBException(s_err);
					if (ds.Tables["utstyr"].Rows.Count > 0)
					{
						int maxlevel = 10;
						ret_code[0] = ds.Tables["utstyr"].Rows[0]["k1"].ToString();
						ret_code[1] = ds.Tables["utstyr"].Rows[0]["k2"].ToString();
						ret_code[2] = ds.Tables["utstyr"].Rows[0]["k3"].ToString();
						ret_code[3] = ds.Tables["utstyr"].Rows[0]["k4"].ToString();
						ret_code[4] = ds.Tables["utstyr"].Rows[0]["k5"].ToString();
						ret_code[5] = ds.Tables["utstyr"].Rows[0]["k6"].ToString();
						ret_code[6] = ds.Tables["utstyr"].Rows[0]["k7"].ToString();
						ret_code[7] = ds.Tables["utstyr"].Rows[0]["k8"].ToString();
						ret_code[8] = ds.Tables["utstyr"].Rows[0]["k9"].ToString();
						ret_code[9] = ds.Tables["utstyr"].Rows[0]["k10"].ToString();
						ret_code[10] = ds.Tables["utstyr"].Rows[0]["navn"].ToString();
						ret_code[11] = cFunctions.ObjectIdToString(ds.Tables["utstyr"].Rows[0]["parent_objid"]);

						int nivaa = 0;
						string kategori = ds.Tables["utstyr"].Rows[0]["kategori"].ToString();
						if( kategori == "U" || kategori == "ADM")
						{
							string utcode = "";
							// Scans from level 10 down and normalises blanks to '.'. The first
							// non-blank code is the deepest level. For example, with k1=A, k2=B
							// and the rest empty, the level is 2 and the code is B.
							for (int i = maxlevel; i > 0; i--)
							{
								if (ret_code[i - 1] == null || ret_code[i - 1].Length == 0 || ret_code[i - 1].ToString() == ".")
									ret_code[i - 1] = ".";
								else
								{
									if (nivaa == 0)
									{
										nivaa = i;
										utcode = ret_code[i - 1];
									}
								}
							}
							ret_code[12] = nivaa.ToString();
							ret_code[13] = utcode;
						}
						else
						{
							// For other categories the stored level is used. A level with no k
							// column throws inside the try and leaves slot 13 as '.'.
							ret_code[12] = ds.Tables["utstyr"].Rows[0]["nivaa"].ToString();
							try
							{
								ret_code[13] = ds.Tables["utstyr"].Rows[0]["k" + ret_code[12]].ToString();
							}
							catch
							{
								//nivået finnes ikke
							}
						}
						ret_code[14] = kategori;
						ret_code[15] = "J";
						ret_code[16] = ds.Tables["utstyr"].Rows[0]["utstyr_k"].ToString();
						ret_code[17] = ds.Tables["utstyr"].Rows[0]["driftsmerk"].ToString();
					}
					else
					{
						// When no equipment matches, the id is tried as a supplier. Slot 0 gets
						// lev_k and slot 10 the supplier name, while slot 15 stays "N".
						s_err = conn.GetDataSet(ref ds, "t33leverandor", "select lev_k, levnavn from t33leverandor where objectid = " + s_objid);
						if (s_err != "OK")
							throw new cDBException(s_err);
						if (ds.Tables["t33leverandor"].Rows.Count > 0)
						{
							ret_code[0] = ds.Tables["t33leverandor"].Rows[0][0].ToString();
							ret_code[10] = ds.Tables["t33leverandor"].Rows[0][1].ToString();
						}
					}
				}
			}
			catch (cDBException dbe)
			{
				// Only database errors are caught here. Any other exception reaches the caller.
				cUserMessage.ShowMessage(dbe.JTMessage);
			}
			return ret_code;
		}

		public static string[] JobCode(cDBConn conn, string s_objectid)
		{
			string[] ret_code = null;
			string s_err = "OK";
			try
			{
				// JobCode extends the equipment layout to 22 slots: 17 job spec code, 18 work
				// order, 19 job name, 20 readable status, 21 date text.
				ret_code = new string[]{".",".",".",".",".",".",".",".",".",".","","0","0","","","","","",
										   "0","","",""};

				DataSet ds = new DataSet();
				s_err = conn.GetDataSet(ref ds, "t24jobb_historikk",@"select uts.k1 as k1, uts.k2 as k2, uts.k3 as k3, uts.k4 as k4, uts.k5 as k5, uts.k6 as k6, uts.k7 as k7, uts.k8 as k8, uts.k9 as k9 ,uts.k10 as k10, uts.parent_objid as parent_objid, uts.nivaa as nivaa, uts.navn as uts_navn, uts.kategori as uts_kategori, uts.utstyr_k as utstyr_k, jh.jobbspes_k, jh.jobbordre, jh.navn, jh.status_k, jh.forf_dato, jh.plan_dato, jh.pabegynt_dato
							from t24jobb_historikk jh, utstyr uts where jh.objid = uts.objid and jh.objectid = " + SqlNumberLiteral(s_objectid));
				if (s_err != "OK")
					throw new cDBException(s_err);
				if (ds.Tables["t24jobb_historikk"].Rows.Count > 0)
				{
					ret_code[0] = ds.Tables["t24jobb_historikk"].Rows[0]["k1"].ToString();
					ret_code[1] = ds.Tables["t24jobb_historikk"].Rows[0]["k2"].ToString();
					ret_code[2] = ds.Tables["t24jobb_historikk"].Rows[0]["k3"].ToString();
					ret_code[3] = ds.Tables["t24jobb_historikk"].Rows[0]["k4"].ToString();
					ret_code[4] = ds.Tables["t24jobb_historikk"].Rows[0]["k5"].ToString();
					ret_code[5] = ds.Tables["t24jobb_historikk"].Rows[0]["k6"].ToString();
					ret_code[6] = ds.Tables["t24jobb_historikk"].Rows[0]["k7"].ToString();
					ret_code[7] = ds.Tables["t24jobb_historikk"].Rows[0]["k8"].ToString();
					ret_code[8] = ds.Tables["t24jobb_historikk"].Rows[0]["k9"].ToString();
					ret_code[9] = ds.Tables["t24jobb_historikk"].Rows[0]["k10"].ToString();
					ret_code[10] = ds.Tables["t24jobb_historikk"].Rows[0]["uts_navn"].ToString();
					ret_code[11] = ds.Tables["t24jobb_historikk"].Rows[0]["parent_objid"].ToString();
					ret_code[12] = ds.Tables["t24jobb_historikk"].Rows[0]["nivaa"].ToString();
					ret_code[13] = "";
					ret_code[14] = ds.Tables["t24jobb_historikk"].Rows[0]["uts_kategori"].ToString();
					ret_code[15] = "J";
					ret_code[16] = ds.Tables["t24jobb_historikk"].Rows[0]["utstyr_k"].ToString();
					ret_code[17] = ds.Tables["t24jobb_historikk"].Rows[0]["jobbspes_k"].ToString();
					ret_code[18] = ds.Tables["t24jobb_historikk"].Rows[0]["jobbordre"].ToString();

					ret_code[19] = ds.Tables["t24jobb_historikk"].Rows[0]["navn"].ToString();
					ret_code[20] = ds.Tables["t24jobb_historikk"].Rows[0]["status_k"].ToString();
					if (ret_code[20] != null)
					{
						string status_k = ret_code[20];
						try
						{
							// The date shown depends on the status. C uses the due date,
							// E/G/S/A/R/P use the plan date, and U/D/I/H/T use the start date. Any
							// other status keeps its raw code and an empty date.
							if (status_k == "C")
							{
								ret_code[20] = cJTApplicationText.GetUserMessage("JSOrdered");
								ret_code[21] = cFunctions.JTConvertToDateTime(ds.Tables["t24jobb_historikk"].Rows[0]["forf_dato"]).ToShortDateString();
							}
							else if (status_k == "E")
							{
								ret_code[20] = cJTApplicationText.GetUserMessage("CREATED");
								ret_code[21] = cFunctions.JTConvertToDateTime(ds.Tables["t24jobb_historikk"].Rows[0]["plan_dato"]).ToShortDateString();
							}
							else if (status_k == "G")
							{
								ret_code[20] = cJTApplicationText.GetUserMessage("DISTRIBUTED");
								ret_code[21] = cFunctions.JTConvertToDateTime(ds.Tables["t24jobb_historikk"].Rows[0]["plan_dato"]).ToShortDateString();
							}
							else if (status_k == "S")
							{
								ret_code[20] = cJTApplicationText.GetUserMessage("DURING_PLANNING");
								ret_code[21] = cFunctions.JTConvertToDateTime(ds.Tables["t24jobb_historikk"].Rows[0]["plan_dato"]).ToShortDateString();
							}
							else if (status_k == "A")
							{
								ret_code[20] = cJTApplicationText.GetUserMessage("JSPlanned");
								ret_code[21] = cFunctions.JTConvertToDateTime(ds.Tables["t24jobb_historikk"].Rows[0]["plan_dato"]).ToShortDateString();
							}
							else if (status_k == "R")
							{
								ret_code[20] = cJTApplicationText.GetUserMessage("JSRest");
								ret_code[21] = cFunctions.JTConvertToDateTime(ds.Tables["t24jobb_historikk"].Rows[0]["plan_dato"]).ToShortDateString();
							}
							else if (status_k == "P")
							{
								ret_code[20] = cJTApplicationText.GetUserMessage("JSPartlyExecuted");
								ret_code[21] = cFunctions.JTConvertToDateTime(ds.Tables["t24jobb_historikk"].Rows[0]["plan_dato"]).ToShortDateString();
							}
							else if (status_k == "U")
							{
								ret_code[20] = cJTApplicationText.GetUserMessage("JSExecuted");
								ret_code[21] = cFunctions.JTConvertToDateTime(ds.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"]).ToShortDateString();
							}
							else if (status_k == "D")
							{
								ret_code[20] = cJTApplicationText.GetUserMessage("JSPartly");
								ret_code[21] = cFunctions.JTConvertToDateTime(ds.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"]).ToShortDateString();
							}
							else if (status_k == "I")
							{
								ret_code[20] = cJTApplicationText.GetUserMessage("JSNotExec");
								ret_code[21] = cFunctions.JTConvertToDateTime(ds.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"]).ToShortDateString();
							}
							else if (status_k == "H" || status_k == "T")
							{
								ret_code[20] = cJTApplicationText.GetUserMessage("JSExecuted");
								ret_code[21] = cFunctions.JTConvertToDateTime(ds.Tables["t24jobb_historikk"].Rows[0]["pabegynt_dato"]).ToShortDateString();
							}
						}
						catch
						{
							// A date that fails to convert blanks only the date. The status text
							// already set is kept.
							ret_code[21] = "";
						}
					}
				}
				else
				{
					// When the id has no history row, it is looked up as a job specification. Such
					// a job has no work order ('.' in slot 18) and is shown with the calculated
					// status.
					s_err = conn.GetDataSet(ref ds, "t29jobb_spesifikasjon",@"select uts.k1 as k1, uts.k2 as k2, uts.k3 as k3, uts.k4 as k4, uts.k5 as k5, uts.k6 as k6, uts.k7 as k7, uts.k8 as k8, uts.k9 as k9 ,uts.k10 as k10, uts.parent_objid as parent_objid, uts.nivaa as nivaa, uts.navn as uts_navn, uts.kategori as uts_kategori, uts.utstyr_k as utstyr_k, js.jobbspes_k, js.ovskrift, js.forfdato
							from t29jobb_spesifikasjon js, utstyr uts where js.objid = uts.objid and js.objectid = " + SqlNumberLiteral(s_objectid));
					if (s_err != "OK")
						throw new cDBException(s_err);
					if (ds.Tables["t29jobb_spesifikasjon"].Rows.Count > 0)
					{
						try
						{
							ret_code[0] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["k1"].ToString();
							ret_code[1] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["k2"].ToString();
							ret_code[2] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["k3"].ToString();
							ret_code[3] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["k4"].ToString();
							ret_code[4] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["k5"].ToString();
							ret_code[5] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["k6"].ToString();
							ret_code[6] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["k7"].ToString();
							ret_code[7] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["k8"].ToString();
							ret_code[8] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["k9"].ToString();
							ret_code[9] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["k10"].ToString();
							ret_code[10] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["uts_navn"].ToString();
							ret_code[11] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["parent_objid"].ToString();
							ret_code[12] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["nivaa"].ToString();
							ret_code[13] = "";
							ret_code[14] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["uts_kategori"].ToString();
							ret_code[15] = "J";
							ret_code[16] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["utstyr_k"].ToString();
							ret_code[17] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["jobbspes_k"].ToString();
							ret_code[18] = ".";
							ret_code[19] = ds.Tables["t29jobb_spesifikasjon"].Rows[0]["ovskrift"].ToString();
							// Both slot 13 and slot 20 receive the calculated-status text.
							ret_code[20] = ret_code[13] = cJTApplicationText.GetUserMessage("JSCalc");
							if (ds.Tables["t29jobb_spesifikasjon"].Rows[0]["forfdato"].ToString().Length > 0)
							{
								// An empty due date gives an empty date string instead of a
								// conversion error.
								ret_code[21] = Convert.ToDateTime(ds.Tables["t29jobb_spesifikasjon"].Rows[0]["forfdato"]).ToShortDateString();
							}
							else
							{
								ret_code[21] = "";
							}
						}
						catch
						{
							ret_code[21] = "";
						}
					}
				}
			}
			catch (cDBException dbe)
			{
				cUserMessage.ShowMessage(dbe.JTMessage);
			}
			return ret_code;
		}

		public static string JobStatus(cDBConn conn, string s_status)
		{
			return JobStatus(conn, s_status, null);
		}

		/// <summary>
		/// When a job object id is given, its stored history status replaces the passed status
		/// before the text lookup; if the history lookup finds nothing the passed status is used.
		/// </summary>
		public static string JobStatus(cDBConn conn, string s_st, string s_jobj)
		{
			string s_stat = s_st;
			string s_res = s_stat;
			try
			{
				DataSet dsst = new DataSet();

				if (s_jobj != null && s_jobj.Length > 0)
				{
					if (conn.GetDataSet(ref dsst, "t24jobb_historikk", "select status_k from t24jobb_historikk where objectid = " + ObjectIdLiteral(s_jobj)) == "OK"
						&& dsst.Tables.Count > 0
						&& dsst.Tables[0].Rows.Count > 0)
					{
						s_stat = dsst.Tables[0].Rows[0][0].ToString();
					}

					// Clearing removes the rows of the history table so the same DataSet can be
					// reused for the status name query without mixing results.
					dsst.Clear();
				}

				// The table is fetched by name rather than by index because the DataSet may still
				// hold the emptied history table at index 0.
				if (s_stat != null
					&& s_stat.Length > 0
					&& conn.GetDataSet(ref dsst, "jtjobbstatusnavn", "select beskrivelse_" + cStartData.LangSuffix + " from jtjobbstatusnavn where kode = '" + EscapeSqlLiteral(s_stat) + "'") == "OK"
					&& dsst.Tables["jtjobbstatusnavn"] != null
					&& dsst.Tables["jtjobbstatusnavn"].Rows.Count > 0
					&& dsst.Tables["jtjobbstatusnavn"].Rows.Count > 0)
				{
					s_res = dsst.Tables["jtjobbstatusnavn"].Rows[0][0].ToString();
				}
			}
			catch (cDBException)
			{
			}
			catch (Exception)
			{
			}

			// Any failure returns the status code unchanged, so callers always get something
			// displayable.
			return s_res;
		}

		/// <summary>
		/// Finds the quality value for a job specification by falling back through three sources:
		/// the job's own class code, the equipment's quality, then the site's class code. With
		/// b_gettext false the found value itself is returned; with true, the standard text for the
		/// procedure plus the quality-specific text.
		/// </summary>
		public static string GetStandardSkjotselText(cDBConn conn, string s_objectid, bool b_gettext)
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
					throw new cDBException(s_stat);
				}

				// "NOTVALID" is what GetText hands back when no row matched, so it is treated like
				// an empty result throughout.
				if (s_txKode != null && s_txKode != "NOTVALID" && s_txKode.Length > 0)
				{
					sql = "select j.mwoprocclass_code from t29jobb_spesifikasjon j where j.objectid = " + ObjectIdLiteral(s_objectid);
					s_stat = conn.GetText(sql, ref s_verdi);
					if (s_stat != "OK")
					{
						throw new cDBException(s_stat);
					}

					// b_kval records whether any fallback level produced a usable value; each
					// later query runs only while it is still false.
					bool b_kval = false;
					if (s_verdi != null && s_verdi != "NOTVALID" && s_verdi.Length > 0)
					{
						b_kval = true;
					}

					if (!b_kval)
					{
						sql = "select u.kvalitet from t29jobb_spesifikasjon j, utstyr u where u.objid = j.objid and j.objectid = " + ObjectIdLiteral(s_objectid);
						s_stat = conn.GetText(sql, ref s_verdi);
						if (s_stat != "OK")
						{
							throw new cDBException(s_stat);
						}
						if (s_verdi != null && s_verdi != "NOTVALID" && s_verdi.Length > 0)
						{
							b_kval = true;
						}

						if (!b_kval)
						{
							sql = "select p.mwoprocclass_code from t29jobb_spesifikasjon j, utstyr u, proland p where p.proland_code = u.proland_code and u.objid = j.objid and j.objectid = " + ObjectIdLiteral(s_objectid);
							s_stat = conn.GetText(sql, ref s_verdi);
							if (s_stat != "OK")
							{
								throw new cDBException(s_stat);
							}
							if (s_verdi != null && s_verdi != "NOTVALID" && s_verdi.Length > 0)
							{
								b_kval = true;
							}
						}
					}

					if (b_kval && b_gettext)
					{
						string s_stdstx = HelpClasses.GetDBText("select stdtekst from std_taskproc where taskproc_code = '" + EscapeSqlLiteral(s_txKode) + "'").ToString();

						sql = "select v.std_text from std_taskproc_det_values v, std_taskproc_det d where v.taskproc_code = d.taskproc_code and v.isyindex = d.isyindex and d.isyfieldmapping = 'kvalitet' and v.taskproc_code = '" + EscapeSqlLiteral(s_txKode) + "' and v.value_text = '" + EscapeSqlLiteral(s_verdi) + "'";
						s_stat = conn.GetText(sql, ref s_res);
						if (s_stat != "OK")
						{
							throw new cDBException(s_stat);
						}

						// A missing quality-specific text becomes empty so only the general
						// standard text is returned.
						if (s_res == "NOTVALID")
						{
							s_res = "";
						}

						// The general text comes first, followed by a CRLF only when it is
						// non-empty, e.g. "Clean" and "Weekly" give "Clean\r\nWeekly".
						s_res = (s_stdstx.Length > 0 ? s_stdstx + "\r\n" : "") + s_res;
					}

					// Without a procedure code this block is skipped and the result stays empty
					// even when b_gettext is false.
					if (!b_gettext)
					{
						s_res = s_verdi;
					}
				}
			}
			catch (cDBException e)
			{
				// Database errors are shown to the user and the partly built or empty result is
				// still returned.
				cUserMessage.ShowMessage(e.JTMessage);
			}

			return s_res;
		}

		/// <summary>
		/// First treats the id as an equipment objid and returns its site description; if no row
		/// matched, retries treating the id as a site objectid.
		/// </summary>
		public static string UteAnleggNameFromUts(cDBConn conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				string sql = "select p.description from proland p, utstyr u where p.proland_code = u.proland_code and u.objid = " + ObjectIdLiteral(s_objectid);
				s_stat = conn.GetText(sql, ref s_res);
				if (s_stat != "OK")
				{
					throw new cDBException(s_stat);
				}

				if (s_res == "NOTVALID")
				{
					s_res = "";

					sql = "select p.description from proland p where p.objectid = " + ObjectIdLiteral(s_objectid);
					s_stat = conn.GetText(sql, ref s_res);
					if (s_stat != "OK")
					{
						throw new cDBException(s_stat);
					}

					if (s_res == "NOTVALID")
					{
						s_res = "";
					}
				}
			}
			catch (cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}

			return s_res;
		}

		/// <summary>
		/// The hierarchy code shown is the one in column k&lt;nivaa&gt;, so nivaa must hold 1 to
		/// 10; e.g. nivaa 3 with k3 "B2" and navn "Pump" gives "B2 - Pump".
		/// </summary>
		public static string MasterbNameFromObjid(cDBConn conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				DataTable dt = new DataTable();

				string sql = "select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, nivaa, kategori, navn from utstyr where objid = " + ObjectIdLiteral(s_objectid);

				s_stat = conn.GetDataTable(ref dt, sql);
				if (s_stat != "OK")
				{
					throw new cDBException(s_stat);
				}

				if (dt.Rows.Count > 0)
				{
					s_res = dt.Rows[0]["k" + dt.Rows[0]["nivaa"].ToString()].ToString() + " - " + dt.Rows[0]["navn"].ToString();
				}
			}
			catch(cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}
			return s_res;
		}

		/// <summary>
		/// Tries site description plus equipment name; if no row, falls back to the site table by
		/// objectid; if a row exists but the text is empty, falls back to object group and group
		/// type descriptions in the current language.
		/// </summary>
		public static string UteObjectNameFromObjid(cDBConn conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				string sql = "select p.description || ' - ' || u.navn from utstyr u, proland p where u.proland_code = p.proland_code and u.objid = " + ObjectIdLiteral(s_objectid);
				s_stat = conn.GetText(sql, ref s_res);
				if (s_stat != "OK")
				{
					throw new cDBException(s_stat);
				}
				if (s_res == "NOTVALID")
				{
					s_res = "";

					sql = "select u.description from proland u where u.objectid = " + ObjectIdLiteral(s_objectid);
					s_stat = conn.GetText(sql, ref s_res);
					if (s_stat != "OK")
					{
						// Unlike the other fallback, a "NOTVALID" from this query is returned as
						// is.
						throw new cDBException(s_stat);
					}
				}
				else if (s_res.Length == 0)
				{
					sql = "select g.description_" + cStartData.LangSuffix + " || ' - ' || t.description_" + cStartData.LangSuffix + " from objgrp g, objgrptype t, utstyr u where g.objgrp_code = u.objgrp_code and t.objgrp_code = u.objgrp_code and t.objgrp_type = u.objgrp_type and u.objid = " + ObjectIdLiteral(s_objectid);
					s_stat = conn.GetText(sql, ref s_res);
					if (s_stat != "OK")
					{
						throw new cDBException(s_stat);
					}
					if (s_res == "NOTVALID")
					{
						s_res = "";
					}
				}
			}
			catch(cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}

			return s_res;
		}

		/// <summary>
		/// Equipment name for a job history id, falling back to group and type descriptions when
		/// the name is missing or empty.
		/// </summary>
		public static string UteObjectNameFromHist(cDBConn conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				string sql = "select u.navn from utstyr u, t24jobb_historikk js where u.objid = js.objid and js.objectid = " + ObjectIdLiteral(s_objectid);
				s_stat = conn.GetText(sql, ref s_res);
				if (s_stat != "OK")
				{
					throw new cDBException(s_stat);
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
						throw new cDBException(s_stat);
					}
					if (s_res == "NOTVALID")
					{
						s_res = "";
					}
				}
			}
			catch(cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}

			return s_res;
		}

		/// <summary>
		/// The first query takes the id as an equipment objid, while the fallback joins through the
		/// job history table and so takes it as a history objectid.
		/// </summary>
		public static string UteObjectNameFromHistUts(cDBConn conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				string sql = "select u.navn from utstyr u where u.objid = " + ObjectIdLiteral(s_objectid);
				s_stat = conn.GetText(sql, ref s_res);
				if (s_stat != "OK")
				{
					throw new cDBException(s_stat);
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
						throw new cDBException(s_stat);
					}
					if (s_res == "NOTVALID")
					{
						s_res = "";
					}
				}
			}
			catch(cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}

			return s_res;
		}

		public static string ParkObjectNameJS(cDBConn conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				string sql = "select u.navn from utstyr u, t29jobb_spesifikasjon js where u.objid = js.objid and js.objectid = " + ObjectIdLiteral(s_objectid);
				s_stat = conn.GetText(sql, ref s_res);
				if (s_stat != "OK")
				{
					throw new cDBException(s_stat);
				}

				if (s_res == "NOTVALID")
				{
					s_res = "";
				}
			}
			catch(cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}

			return s_res;
		}

		/// <summary>
		/// If both queries find nothing, "NOTVALID" is returned to the caller rather than an empty
		/// string.
		/// </summary>
		public static string ParkObjectName(cDBConn conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				string sql = "select p.description || ' - ' || u.navn from utstyr u, proland p where u.proland_code = p.proland_code and u.objid = " + ObjectIdLiteral(s_objectid);
				s_stat = conn.GetText(sql, ref s_res);
				if (s_stat != "OK")
				{
					throw new cDBException(s_stat);
				}

				if (s_res == "NOTVALID")
				{
					sql = "select p.description from proland p where p.objectid = " + ObjectIdLiteral(s_objectid);
					s_stat = conn.GetText(sql, ref s_res);
					if (s_stat != "OK")
					{
						throw new cDBException(s_stat);
					}
				}
			}
			catch(cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}

			return s_res;
		}

		public static string IndividName(cDBConn conn, string s_objectid)
		{
			string s_stat = "OK";
			string s_res = "";

			try
			{
				// Only integer ids are queried; anything else returns empty without touching the
				// database.
				if (cFunctions.IsIntegerNumber(s_objectid))
				{
					string sql = "select navn from t243individ where objectid = " + s_objectid;

					s_stat = conn.GetText(sql, ref s_res);
					if (s_stat != "OK")
					{
						throw new cDBException(s_stat);
					}
				}
			}
			catch (cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}
			return s_res;
		}

		/// <summary>
		/// Returns true only when the id is an integer and a matching individual row exists; any
		/// error, database or otherwise, yields false without a message.
		/// </summary>
		public static bool IsIndividual(cDBConn conn, string s_obj)
		{
			bool b_ind = false;
			string s_status = "OK";
			try
			{
				if (cFunctions.IsIntegerNumber(s_obj))
				{
					string sql = "Select navn from t243individ where objectid = " + s_obj;
					DataTable ds = new DataTable();
					s_status = conn.GetDataTable(ref ds, sql);

					if (s_status != "OK")
					{
						throw new cDBException(s_status);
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

		public static string EquipmentName(cDBConn conn, string s_objid)
		{
			return EquipmentName(conn, s_objid, true);
		}

		public static string EquipmentName(cDBConn conn, string s_objid, bool b_hideparentcodes)
		{
			return EquipmentName(conn, s_objid, b_hideparentcodes, true);
		}

		public static string EquipmentName(cDBConn conn, string s_objid, bool b_hideparentcodes, bool b_showname)
		{
			return EquipmentName(conn, s_objid, b_hideparentcodes, b_showname, null);
		}

		/// <summary>
		/// Ids that convert to a positive integer are resolved through external equipment data and
		/// root nodes; other non-empty ids go through individuals and the equipment code array. An
		/// empty id returns empty.
		/// </summary>
		public static string EquipmentName(cDBConn conn, string s_objid, bool b_hideparentcodes, bool b_showname, DataRow currentdatarow)
		{
			string s_res = "";

			if (cFunctions.ObjectIdToInt(s_objid) > 0)
			{
				try
				{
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
							conn.GetDataSet(ref ds, "jtrotnoder", "select rotnodenavn_" + cStartData.LangSuffix + " from jtrotnoder where rotnodekode = " + ObjectIdLiteral(s_objid));
							// Errors in this branch are swallowed by the empty catch, returning
							// whatever was found so far.
							if (ds.Tables[0] != null && ds.Tables[0].Rows.Count > 0)
							{
								s_res = ds.Tables[0].Rows[0][0].ToString();
							}
						}
					}
					else
					{
						s_res = cExternalData.GetExternalEquipmentPath(s_objid);
					}
				}
				catch
				{
				}
			}
			else if (s_objid.Length > 0)
			{
				// The individual check comes first so that individual ids never reach the
				// equipment code lookup.
				if (IsIndividual(conn, s_objid))
				{
					s_res = IndividName(conn, s_objid);
				}
				else
				{
					string[] s_equip = EquipmentCode(conn, s_objid);
					if (!b_hideparentcodes)
					{
						s_res = CreateFullEquipmentcode(s_equip);
						// Index 10 holds the display name, appended only when requested and
						// non-empty.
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
		/// Builds the code from level 10 down to 1, prepending each part, so the result reads level
		/// 1 first. Empty parts and "." placeholders are skipped. The array must have at least 15
		/// entries since index 14 holds the category.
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

		public static string EquipmentNameFull(cDBConn conn, string s_objid)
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

				// The last three characters of s_resv are dropped; shorter values leave the result
				// empty.
				if (s_resv.Length > 3)
				{
					s_full = s_res + " - " +	s_resv.Remove(s_resv.Length - 3);
				}

				// ". - " is what a name of "." with an empty path produces, taken here as top
				// level or an individual.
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
		/// Returns "0" when no codes are set or no equipment matches. A "." code still filters but
		/// does not raise the level, so the level is the deepest real code.
		/// </summary>
		public static string GetEquipmentObjidFromCodes(cDBConn conn, DataRow dr)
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

				// With all codes empty no query runs, so no equipment can match level 0 by
				// accident.
				if (sqlw.Length > 0)
				{
					DataSet dsnavn = new DataSet();
					s_stat = conn.GetDataSet(ref dsnavn, "utstyr", "select objid from utstyr where nivaa = " + i_nivaa + sqlw);
					if (s_stat != "OK")
					{
						throw new cDBException(s_stat);
					}

					if (dsnavn.Tables[0].Rows.Count > 0)
					{
						s_res = dsnavn.Tables[0].Rows[0][0].ToString();
					}
				}
			}
			catch(cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}
			catch (Exception)
			{
				s_res = "0";
			}

			return s_res;
		}

		public static Hashtable GetEquipmentPath(cDBConn conn, string s_objid, ref string s_utskat)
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
		/// Doubling single quotes keeps values inside a quoted SQL literal; null stays null.
		/// </summary>
		private static string EscapeSqlLiteral(string s_value)
		{
			return s_value == null ? null : s_value.Replace("'", "''");
		}

		/// <summary>
		/// Object ids are always sent as quoted strings, even when numeric.
		/// </summary>
		private static string ObjectIdLiteral(string s_objectid)
		{
			return "'" + EscapeSqlLiteral(s_objectid) + "'";
		}

        /// <summary>
        /// Walks up the equipment tree from s_objid toward the root. Each level prepends its prefix
        /// and code to s_code and its name to s_name, and records kN and kN_name in codesandnames.
        /// i_prevlev must be -1 on the first call; it then holds the level of the node handled
        /// before.
        /// </summary>
        static void EquipmentInfo(cDBConn conn, string s_objid, ref string s_utskat, ref string s_code, ref string s_name, ref Hashtable codesandnames, ref int i_prevlev)
        {
            string[] dbdata = EquipmentCode(conn, s_objid);
            int v_objid = 0;
            // Index 12 of the row from EquipmentCode is the node's level. Indexes 0 to 9 hold the
            // code parts for levels 1 to 10, index 10 holds the name, index 11 the parent id, and
            // index 14 the category passed to LevelPrefix.
            int n_lev = Convert.ToInt32(dbdata[12]);
            // The category is read only from the starting node, so every ancestor is prefixed
            // using that node's category.
            if (i_prevlev == -1)
            {
                s_utskat = dbdata[14];
            }
            try
            {
                // When the parent sits more than one level above the previous node, each skipped
                // level gets "." as its code and an empty name. For example, going from level 5 to
                // a parent at level 2 fills k4 and k3. Hashtable.Add throws on a duplicate key, so
                // codesandnames must not already hold these keys.
                if (i_prevlev - n_lev > 1)
                {
                    for (int i = i_prevlev-1; i > n_lev; i--)
                    {
                        codesandnames.Add("k" + i.ToString(), ".");
                        codesandnames.Add("k" + i.ToString() + "_name", "");
                    }
                }
                // Only levels 1 to 10 add anything. Any other level leaves the strings and the
                // table unchanged.
                if (n_lev == 1)
                {
                    s_code = cStartData.LevelPrefix("1", s_utskat) + dbdata[0] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k1", dbdata[0]);
                    codesandnames.Add("k1_name", dbdata[10]);
                }
                else if (n_lev == 2)
                {
                    s_code = cStartData.LevelPrefix("2", s_utskat) + dbdata[1] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k2", dbdata[1]);
                    codesandnames.Add("k2_name", dbdata[10]);
                }
                else if (n_lev == 3)
                {
                    s_code = cStartData.LevelPrefix("3", s_utskat) + dbdata[2] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k3", dbdata[2]);
                    codesandnames.Add("k3_name", dbdata[10]);

                }
                else if (n_lev == 4)
                {
                    s_code = cStartData.LevelPrefix("4", s_utskat) + dbdata[3] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k4", dbdata[3]);
                    codesandnames.Add("k4_name", dbdata[10]);
                }
                else if (n_lev == 5)
                {
                    s_code = cStartData.LevelPrefix("5", s_utskat) + dbdata[4] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k5", dbdata[4]);
                    codesandnames.Add("k5_name", dbdata[10]);
                }
                else if (n_lev == 6)
                {
                    s_code = cStartData.LevelPrefix("6", s_utskat) + dbdata[5] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k6", dbdata[5]);
                    codesandnames.Add("k6_name", dbdata[10]);
                }
                else if (n_lev == 7)
                {
                    s_code = cStartData.LevelPrefix("7", s_utskat) + dbdata[6] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k7", dbdata[6]);
                    codesandnames.Add("k7_name", dbdata[10]);
                }
                else if (n_lev == 8)
                {
                    s_code = cStartData.LevelPrefix("8", s_utskat) + dbdata[7] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k8", dbdata[7]);
                    codesandnames.Add("k8_name", dbdata[10]);
                }
                else if (n_lev == 9)
                {
                    s_code = cStartData.LevelPrefix("9", s_utskat) + dbdata[8] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k9", dbdata[8]);
                    codesandnames.Add("k9_name", dbdata[10]);
                }
                else if (n_lev == 10)
                {
                    s_code = cStartData.LevelPrefix("10", s_utskat) + dbdata[9] + s_code;
                    s_name = dbdata[10] + " - " + s_name;
                    codesandnames.Add("k10", dbdata[9]);
                    codesandnames.Add("k10_name", dbdata[10]);
                }
                // The recursion continues only when the parent id is negative. If any step in the
                // try block throws, v_objid stays 0 and the walk stops quietly, leaving whatever
                // was built so far.
                v_objid = Convert.ToInt32(dbdata[11]);
            }
            catch { }
            if (v_objid < 0)
            {
                i_prevlev = n_lev;
                EquipmentInfo(conn, v_objid.ToString(), ref s_utskat, ref s_code, ref s_name, ref codesandnames, ref i_prevlev);
            }
        }

        /// <summary>
        /// Returns "name - make-type-serial" of the single individual linked to the job's
        /// equipment. It returns "" when there is not exactly one match, and the error text when a
        /// lookup fails.
        /// </summary>
        public static string IndividNameFromJob(cDBConn conn, string s_objectid)
        {
            string errMessage = "OK";
            try
            {
                string s_objid = "0";
                string sqlStmt = "select objid from t24jobb_historikk where objectid = " + SqlLiteral(s_objectid);
                DataSet ds = new DataSet();
                errMessage = conn.GetDataSet(ref ds, "t24jobb_historikk", sqlStmt);
                if (errMessage != "OK")
                    throw new cDBException(errMessage);
                // A table is present even when the query returns no rows, so Rows[0] throws for an
                // unknown job. The general catch then returns that exception's message.
                if (ds.Tables.Count > 0)
                    s_objid = cFunctions.ObjectIdToString(ds.Tables[0].Rows[0]["objid"]);
                DataSet dsInd = new DataSet();
                // s_objid goes into the SQL unquoted. It comes from the first query, or stays "0"
                // if that query returned no table.
                errMessage = conn.GetDataSet(ref dsInd, "t243individ", "select navn || ' - ' || fabrikat || '-' || type_bet || '-' || serienr as beskrivelse from t243individ where funksjon_objectid = " + s_objid);
                if (errMessage != "OK")
                    throw new cDBException(errMessage);
                if (dsInd.Tables["t243individ"].Rows.Count == 1)
                    errMessage = dsInd.Tables["t243individ"].Rows[0]["beskrivelse"].ToString();
                else
                    errMessage = "";
            }
            catch (cDBException dbex) { errMessage = dbex.JTMessage; }
            catch (Exception ex) { errMessage = ex.Message; }
            return errMessage;
        }

        /// <summary>
        /// Returns the status description in the current language. It returns "Not defined" when
        /// the query fails, and "OK" when an exception is swallowed before a result is set.
        /// </summary>
        public static string DefectStatus(cDBConn conn, string s_status)
        {
            string errMessage = "OK";
            try
            {
                DataSet ds = new DataSet();
                if (conn.GetDataSet(ref ds, "jtfeilstatusnavn", "select beskrivelse_" + cStartData.LangSuffix + " from jtfeilstatusnavn where kode = " + SqlLiteral(s_status)) != "OK")
                    errMessage = "Not defined";
                // Rows[0] throws when there are no rows, and the exception is swallowed, so an
                // unknown code returns whatever errMessage held at that point.
                if (ds.Tables.Count > 0)
                    errMessage = ds.Tables[0].Rows[0][0].ToString();
            }
            catch (cDBException) {}
            catch (Exception) { }
            return errMessage;
        }

        /// <summary>
        /// The status code is looked up within category s_cat, because the same code can carry a
        /// different text for each category. With no matching row the method returns "OK".
        /// </summary>
        public static string BestOrderStatus(cDBConn conn, string s_status, string s_cat)
        {
            string errMessage = "OK";
            try
            {
                DataSet ds = new DataSet();
                if (conn.GetDataSet(ref ds, "jtbeststatusnavn", "select beskrivelse_" + cStartData.LangSuffix + " from jtbeststatusnavn where type = " + SqlLiteral(s_cat) + " and kode = " + SqlLiteral(s_status)) != "OK")
                    errMessage = "Not defined";
                if (ds.Tables.Count > 0)
                    if (ds.Tables[0].Rows.Count > 0)
                        errMessage = ds.Tables[0].Rows[0][0].ToString();
            }
            catch (cDBException) { }
            catch (Exception) { }
            return errMessage;
        }

		/// <summary>
		/// Turns text into a numeric SQL literal using invariant culture, so " 12.50 " gives 12.50
		/// and "-3" gives -3. Text that is not a plain decimal, such as "1,000", "1e3" or null,
		/// gives the word null, and "objid = null" then matches no row.
		/// </summary>
		private static string SqlNumberLiteral(string s_value)
		{
			decimal d_value;
			if (s_value != null && decimal.TryParse(s_value.Trim(), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d_value))
				return d_value.ToString(CultureInfo.InvariantCulture);
			return "null";
		}

        /// <summary>
        /// Quotes a value as an SQL string literal by doubling each single quote, so "O'Neil"
        /// becomes 'O''Neil'. A null value becomes the empty literal ''.
        /// </summary>
        private static string SqlLiteral(string s_value)
        {
            return "'" + (s_value ?? "").Replace("'", "''") + "'";
        }

	}
}
