/*
 * Builds SQL text by concatenation, runs it through a DatabaseHandler, and returns values read
 * from the utstyr hierarchy, t110dok_dokument document rows, t182rcm_besltre colour rows and job
 * rows in t24jobb_historikk or t29jobb_spesifikasjon. Numeric ids go through SqlNumberLiteral, and
 * text values have single quotes doubled before they are embedded. Most query methods turn a
 * handler status other than "OK" into a DatabaseException and catch it in the same method, so
 * callers get a default value (0, "", or a prefilled array) rather than an exception.
 * GetEquipNames walks up parent_objid links recursively and fills columns of a DataTable the
 * caller owns. EquipmentCode and JobCode return string arrays whose slot meanings are fixed by
 * index.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;

using CommonLibraries.DatabaseManager;

using FDVLib;
using FDVUserMessage;
using WelriLix;


namespace FDVSQL
{
	public partial class cCommonSQL
	{
		/// <summary>
		/// Turns an id string into a numeric SQL literal. The text is parsed as an
		/// invariant-culture decimal (sign, decimal point and surrounding spaces allowed; no
		/// thousands separators or exponent) and written back in invariant form, so " 12 " becomes
		/// 12 and "-3.50" becomes -3.50. Null or unparsable input yields the SQL keyword null, so a
		/// comparison such as objid = null matches no row.
		/// </summary>
		private static string SqlNumberLiteral(string s_value)
		{
			decimal d_value;
			if (s_value != null && decimal.TryParse(s_value.Trim(), NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d_value))
				return d_value.ToString(CultureInfo.InvariantCulture);
			return "null";
		}

		/// <summary>
		/// Counts t100jobbplan rows that match the external codes returned for s_objid and returns
		/// the count as text. The result is "0" when the id starts with "-", when no codes come
		/// back, when the count is zero, or when any exception occurs, because both catch blocks
		/// swallow errors.
		/// </summary>
		public static string NoofActiveWorkOrders(DatabaseHandler conn, string s_objid)
		{
			string s_no = "0";
			string s_err = "OK";
			try
			{
				if (!s_objid.StartsWith("-"))
				{
					cJTTekOkData jdata = new cJTTekOkData();
					ArrayList excodes = new ArrayList();
					string s_where = "";
					string s_where_close = "";
					// Fills excodes with cExternalData.ExternalCodes entries. s_err is overwritten
					// later and not checked here, so an empty list simply means no query is run.
					s_err = cExternalData.GetExternalEquipmentCode(jdata, s_objid, ref excodes);
					if (excodes.Count > 0)
					{
						// tel runs downward from Count-1 while i runs upward, so the first entry
						// becomes the highest k column and the last becomes k1. Example with codes
						// A, B, C: i=0 gives k3 = 'A', i=1 gives k2 = 'B', and i=2 gives k1 = 'C'.
						int tel = excodes.Count - 1;
						for (int i = 0; i < excodes.Count; i++)
						{
							// Only the last ten entries map to k1..k10. Earlier entries (tel of 10
							// or more) are prepended to s_where_close, so with twelve codes whose
							// first two are X then Y, s_where_close ends as "YX".
							if (tel < 10)
								s_where = s_where + " and k" +  (tel+1).ToString() + " = '" + (((cExternalData.ExternalCodes)excodes[i]).code ?? "").Replace("'", "''") + "'";
							else
								s_where_close = ((cExternalData.ExternalCodes)excodes[i]).code + s_where_close;
							tel--;
						}
						if( s_where.Length > 1)
						{
							// Drops the leading " and " (five characters) left by the first
							// clause, so the filter starts with a bare condition.
							s_where = s_where.Substring(5);
							if (s_where_close.Length > 0)
							{
								// The overflow codes become a prefix match on utstyr_n with a
								// trailing % wildcard.
								s_where = s_where + " and utstyr_n like '" + s_where_close.Replace("'", "''")  + "%'";
							}
						}
					}
					jdata.Dispose();
					if( s_where.Length > 0)
					{
						int i_no = 0;
						string s_sql = "select count(*) from t100jobbplan where "+ s_where;
						// A failed status becomes a DatabaseException that the catch below
						// swallows, so the method still returns "0".
						s_err = conn.GetInteger(s_sql, ref i_no);
						if( s_err != "OK")
							throw new DatabaseException(s_err);
						if( i_no > 0)
						{
							s_no = i_no.ToString();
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
			return s_no;
		}

		/// <summary>
		/// Builds one CASE query on utstyr row u that picks a type text in priority order. First
		/// comes the t77utstyr_type description linked through t243individ; then, outside TFM, the
		/// t77utstyr_type description for u.utstyr_k; then the objgrp or objgrptype description,
		/// depending on whether objgrp_type is set; and finally the t200obj_hier label. LangSuffix
		/// picks the language-specific column names, and each language column is passed with the
		/// plain description column to isyDBC.isyNvl.
		/// </summary>
		public static string GetEquipmentType(DatabaseHandler conn, string s_objid)
		{
			string s_sql = "";
			// With CodePlanName "TFM", the utstyr_k branch is left out and the t200obj_hier lookup
			// depends on kopi (passed through isyNvl with 'N'). Rows whose kopi is not 'J' match
			// by kategori and nivaa, while 'J' rows match h.kategori to u.utstyr_k at nivaa 99.
			if (cStartData.CodePlanName == "TFM")
			{
				s_sql = "select case when exists (select 1 from t243individ where utstyr_k is not null and funksjon_objectid = u.objid) then " +
					"(select ut1.beskrivelse_" + cStartData.LangSuffix + " from t77utstyr_type ut1,t243individ ind1 where ut1.kategori = 'C' and ut1.utstyr_k = ind1.utstyr_k and ind1.funksjon_objectid = u.objid) when u.objgrp_code is not null and u.objgrp_type is null then " +
					"(select " + isyDBC.isyNvl("o.description_" + cStartData.LangSuffix,"description") + " from objgrp o where o.objgrp_code = u.objgrp_code) when u.objgrp_code is not null and u.objgrp_type is not null then " +
					"(select " + isyDBC.isyNvl("o.description_" + cStartData.LangSuffix, "description") + " from objgrptype o where o.objgrp_code = u.objgrp_code and o.objgrp_type = u.objgrp_type) else " +
					"(select h.ledetekst_" + cStartData.LangSuffix + " from t200obj_hier h where ("
					+ isyDBC.isyNvl("kopi", "'N'") + " <> 'J' and h.kategori = u.kategori and h.nivaa = u.nivaa) or ("
					+ isyDBC.isyNvl("kopi", "'N'") + " = 'J' and h.kategori = u.utstyr_k and nivaa = 99)) end as isyobjecttypename from utstyr u where objid = " + SqlNumberLiteral(s_objid);
			}
			else
			{
				s_sql = "select case when exists (select 1 from t243individ where utstyr_k is not null and funksjon_objectid = u.objid) then " +
					"(select ut1.beskrivelse_" + cStartData.LangSuffix + " from t77utstyr_type ut1,t243individ ind1 where ut1.kategori = 'C' and ut1.utstyr_k = ind1.utstyr_k and ind1.funksjon_objectid = u.objid) when u.utstyr_k is not null then " +
					"(select ut1.beskrivelse_" + cStartData.LangSuffix + " from t77utstyr_type ut1 where ut1.kategori = u.kategori and ut1.utstyr_k = u.utstyr_k) when u.objgrp_code is not null and u.objgrp_type is null then " +
					"(select " + isyDBC.isyNvl("o.description_" + cStartData.LangSuffix, "description") + " from objgrp o where o.objgrp_code = u.objgrp_code) when u.objgrp_code is not null and u.objgrp_type is not null then " +
					"(select " + isyDBC.isyNvl("o.description_" + cStartData.LangSuffix, "description") + " from objgrptype o where o.objgrp_code = u.objgrp_code and o.objgrp_type = u.objgrp_type) else " + 
					"(select h.ledetekst_" + cStartData.LangSuffix + " from t200obj_hier h where h.kategori = u.kategori and h.nivaa = u.nivaa) end as isyobjecttypename from utstyr u where objid = " + SqlNumberLiteral(s_objid);
			}
			// The query runs through HelpClasses.GetDBText and its result is returned as a string.
			// No exception handling surrounds this call.
			return HelpClasses.GetDBText(s_sql).ToString();
		}

		public static double AreaAnlLevetid(DatabaseHandler conn, string s_objid)
		{
			double ret_val = 0;
			string s_err ="OK";
			try
			{
				string s_kat = "";
				// pathLines is keyed "k1", "k2", and so on, and its values are the codes compared
				// below.
				Hashtable pathLines = cCommonSQL.GetEquipmentPath(conn, s_objid, ref s_kat);

				string s_where = "";
				// When NoOfEquipLevels is 5 or less the loop adds nothing and s_where stays empty.
				// The statement then ends in a bare where, and whatever failure follows is
				// swallowed by the catches, returning 0.
				int no_of_lines = cStartData.NoOfEquipLevels - 5;
				for (int i = 1; i <= no_of_lines; i++)
				{
					if (pathLines.ContainsKey("k" + i.ToString()))
					{
						if (s_where.Length == 0)
						{
							s_where = "k" + i.ToString() + " = '" + pathLines["k" + i.ToString()].ToString().Replace("'", "''") + "'";
						}
						else
						{
							s_where += " and k" + i.ToString() + " = '" + pathLines["k" + i.ToString()].ToString().Replace("'", "''") + "'";
						}
					}
					else
					{
						if (s_where.Length == 0)
						{
							// A level missing from the path is matched against '.', the same
							// placeholder EquipmentCode writes into blank levels.
							s_where = "k" + i.ToString() + " = '" + "." + "'";
						}
						else
						{
							s_where += " and k" + i.ToString() + " = '" + "." + "'";
						}
					}
				}
				if (s_where.Length > 0)
				{
					// Restricting to nivaa = N selects the row at exactly that level, rather than
					// deeper rows that share the same leading codes.
					s_where = s_where + " and nivaa = " + no_of_lines.ToString();
				}
				DataSet ds_objekt = new DataSet();
				s_err = conn.GetDataSet(ds_objekt, "utstyr", "select anl_levetid from utstyr where " + s_where);
				if (s_err != "OK")
					throw new DatabaseException(s_err);

				if (ds_objekt.Tables[0].Rows.Count > 0)
				{
					// Only the first returned row is read.
					ret_val = Convert.ToDouble(ds_objekt.Tables[0].Rows[0][0]);
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}
			return ret_val;
		}

		/// <summary>
		/// Reads anl_levetid for s_objid itself. An empty value (DBNull prints as "") is skipped
		/// and 0 is returned; database or conversion errors also return 0.
		/// </summary>
		public static double EquipAnlLevetid(DatabaseHandler conn, string s_objid)
		{
			double ret_val = 0;
			string s_err ="OK";
			try
			{
				DataSet ds_objekt = new DataSet();
				s_err = conn.GetDataSet(ds_objekt, "utstyr", "select anl_levetid from utstyr where objid = " + SqlNumberLiteral(s_objid));
				if (s_err != "OK")
					throw new DatabaseException(s_err);
				if( ds_objekt.Tables[0].Rows.Count > 0)
				{
					if( ds_objekt.Tables[0].Rows[0][0].ToString().Length > 0)
						ret_val = Convert.ToDouble(ds_objekt.Tables[0].Rows[0][0]);
				}
			}
			catch (DatabaseException)
			{
			}
			catch (Exception)
			{
			}
			return ret_val;
		}


		/// <summary>
		/// Returns the farge value of the t182rcm_besltre row with obj_type 'KONK' and
		/// obj_verdikode equal to s_code, and writes that row's language-specific tekst column into
		/// s_name. With no match, or on any error, the colour is "" and s_name is left as the
		/// caller passed it.
		/// </summary>
		public static string GetBeslTreColor(DatabaseHandler conn, string s_code, ref string s_name)
		{
			string s_res = "OK";
			string s_color = "";
			try
			{
				DataSet ds_team = new DataSet();
				// A null code is treated as empty text, and quotes are doubled before embedding.
				s_res = conn.GetDataSet(ds_team, "t182rcm_besltre", "select farge, tekst_" + cStartData.LangSuffix + " from t182rcm_besltre where obj_type = 'KONK' and obj_verdikode = '" + (s_code ?? "").Replace("'", "''") + "'");
				if (s_res != "OK")
					throw new DatabaseException(s_res);
				if (ds_team.Tables["t182rcm_besltre"].Rows.Count > 0)
				{
					s_color = ds_team.Tables["t182rcm_besltre"].Rows[0]["farge"].ToString();
					s_name = ds_team.Tables["t182rcm_besltre"].Rows[0]["tekst_" + cStartData.LangSuffix].ToString();
				}
			}
			catch (DatabaseException e)
			{
				s_res = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_res = e.Message;
			}
			return s_color;
		}

		/// <summary>
		/// Picks a t110dok_dokument row using one of three keys named by s_sqlname. DOK_TITTEL
		/// matches dok_ref and rev from drow, DOK_TITTEL_REL matches objectid to drow's objectid2,
		/// and DOK_TITTEL_TREL matches objectid to kode_2. Any other name keeps the 1 = 0 filter,
		/// so no row is found and "" is returned.
		/// </summary>
		public static string GetDocumentTitle(DatabaseHandler conn, string s_sqlname, DataRow drow)
		{
			string s_res = "OK";
			string s_title = "";
			try
			{
				DataSet ds_doc = new DataSet();
				string s_where = "1 = 0";
				// Defaults to "J" when drow has no dyn_knytning column, which produces a title
				// without the revision suffix.
				string s_dynknytning = "J";
				if (drow.Table.Columns.Contains("dyn_knytning"))
					s_dynknytning = drow["dyn_knytning"].ToString();
				string dokref = "0";
				if (s_sqlname == "DOK_TITTEL")
				{
					if (drow.Table.Columns.Contains("dok_ref"))
						dokref = drow["dok_ref"].ToString();
					string srev = "0";

					if (drow.Table.Columns.Contains("rev"))
						srev = drow["rev"].ToString();

					s_where = "dok_ref = '" + dokref.Replace("'", "''") + "' and rev = '" + srev.Replace("'", "''") + "'";
				}

				else if (s_sqlname == "DOK_TITTEL_REL")
				{
					string relobjid = "0";
					if (drow.Table.Columns.Contains("objectid2"))
						relobjid = drow["objectid2"].ToString();
					// A non-numeric objectid2 becomes null in the SQL, so nothing matches and the
					// title stays empty.
					s_where = "objectid = " + SqlNumberLiteral(relobjid);
				}

				else if (s_sqlname == "DOK_TITTEL_TREL")
				{
					string trelk = "0";
					if (drow.Table.Columns.Contains("kode_2"))
						trelk = drow["kode_2"].ToString();
					s_where = "objectid = " + SqlNumberLiteral(trelk);
				}

				s_res = conn.GetDataSet(ds_doc, "t110dok_dokument", "select dok_tittel, dok_ref, rev, dok_filnavn, dok_type, image_id, objectid as docobjectid, reg_som " +
					"from t110dok_dokument where " + s_where);
				if (s_res != "OK")
					throw new DatabaseException(s_res);
				// A title is built only when exactly one row matches; zero or several rows give
				// "".
				if (ds_doc.Tables["t110dok_dokument"].Rows.Count == 1)
				{
					string ans_type = ds_doc.Tables["t110dok_dokument"].Rows[0]["dok_type"].ToString();
					string reg_som = ds_doc.Tables["t110dok_dokument"].Rows[0]["reg_som"].ToString();
					// Rows whose dok_type is IDA_REF get no title.
					if (ans_type != "IDA_REF")
					{
						if (s_dynknytning != "J")
						{
							// Example: dok_tittel "Manual", rev "B" and a REPREV text of "rev"
							// give "Manual rev B".
							s_title = ds_doc.Tables["t110dok_dokument"].Rows[0]["dok_tittel"].ToString()
								+ " " + cJTApplicationText.GetUserMessage("REPREV") + " "
								+ ds_doc.Tables["t110dok_dokument"].Rows[0]["rev"].ToString();
						}
						else
						{
							s_title = ds_doc.Tables["t110dok_dokument"].Rows[0]["dok_tittel"].ToString();
						}
						// When DocRefInTitle is "J" and reg_som reads DOKUMENT in any letter case,
						// dok_ref is prefixed, so "D-100" and "Manual" give "D-100 - Manual".
						if (cDocument.DocRefInTitle == "J")
						{
							if (reg_som.ToUpper() == "DOKUMENT")
							{
								s_title = ds_doc.Tables["t110dok_dokument"].Rows[0]["dok_ref"].ToString() + " - " + s_title;
							}
						}
					}
				}
			}
			catch (DatabaseException e)
			{
				s_res = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_res = e.Message;
			}
			return s_title;
		}

		/// <summary>
		/// Uses the same three-way key choice as GetDocumentTitle, under the DOK_TYPE names, and
		/// returns a display type. When dok_type is set, the result is the language-specific
		/// description from t113dok_type, or the raw dok_type if that lookup does not return
		/// exactly one row. When dok_type is empty, the result is derived from dok_filnavn.
		/// </summary>
		public static string GetDocumentType(DatabaseHandler conn, string s_sqlname, DataRow drow)
		{
			string s_res = "OK";
			string s_type = "";
			try
			{
				DataSet ds_doc = new DataSet();
				string s_where = "1 = 0";
				string dokref = "0";
				if (s_sqlname == "DOK_TYPE")
				{
					if (drow.Table.Columns.Contains("dok_ref"))
						dokref = drow["dok_ref"].ToString();
					string srev = "0";

					if (drow.Table.Columns.Contains("rev"))
						srev = drow["rev"].ToString();

					s_where = "dok_ref = '" + dokref.Replace("'", "''") + "' and rev = '" + srev.Replace("'", "''") + "'";
				}

				else if (s_sqlname == "DOK_TYPE_REL")
				{
					string relobjid = "0";
					if (drow.Table.Columns.Contains("objectid2"))
						relobjid = drow["objectid2"].ToString();
					s_where = "objectid = " + SqlNumberLiteral(relobjid);
				}

				else if (s_sqlname == "DOK_TYPE_TREL")
				{
					string trelk = "0";
					if (drow.Table.Columns.Contains("kode_2"))
						trelk = drow["kode_2"].ToString();
					s_where = "objectid = " + SqlNumberLiteral(trelk);
				}

				s_res = conn.GetDataSet(ds_doc, "t110dok_dokument", "select dok_type, dok_filnavn from t110dok_dokument where " + s_where);
				if (s_res != "OK")
					throw new DatabaseException(s_res);
				if (ds_doc.Tables["t110dok_dokument"].Rows.Count == 1)
				{
					string dok_type = ds_doc.Tables["t110dok_dokument"].Rows[0]["dok_type"].ToString();
					if (dok_type != "IDA_REF")
					{
						if (dok_type.Length > 0)
						{
							DataSet ds_doctype = new DataSet();
							s_res = conn.GetDataSet(ds_doctype, "t113dok_type", "select kode, beskrivelse_" + cStartData.LangSuffix + " from t113dok_type where kode = '" + dok_type.Replace("'", "''") + "'");
							if (s_res != "OK") throw new DatabaseException(s_res);
							if (ds_doctype.Tables["t113dok_type"].Rows.Count == 1)
							{
								// Column 1 is the beskrivelse column, the second in the select
								// list.
								s_type = ds_doctype.Tables["t113dok_type"].Rows[0][1].ToString();
							}
							else
							{
								s_type = dok_type;
							}
						}
						else
						{
							string filnavn = ds_doc.Tables["t110dok_dokument"].Rows[0]["dok_filnavn"].ToString();
							if ((filnavn.Length > 7 && (filnavn.Substring(0,7).ToLower() == "http://" || filnavn.Substring(0,8).ToLower() == "https://")) ||
								(filnavn.Length > 3 && filnavn.Substring(0, 3).ToLower() == "www"))
							{
								s_type = cJTApplicationText.GetUserMessage("WEBSITE");
							}
							else
							{
								// Otherwise the extension without its dot is put before the MFile
								// text, so "plan.pdf" gives "pdf" followed by that text. A name
								// without an extension leaves the type empty.
								if (System.IO.Path.HasExtension(filnavn))
								{
									string fil_ext = System.IO.Path.GetExtension(filnavn);
									if (fil_ext.Length > 1 && fil_ext.Substring(0, 1) == ".")
										fil_ext = fil_ext.Substring(1);
									s_type = fil_ext + " " + cJTApplicationText.GetUserMessage("MFile");
								}
							}
						}
					}
				}
			}
			catch (DatabaseException e)
			{
				s_res = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_res = e.Message;
			}
			return s_type;
		}

		/// <summary>
		/// Writes the navn of s_objid into column k{nivaa}_t of dt's first row, then recurses on
		/// parent_objid until a parent that is empty or "0". Example: a level-3 row under a level-2
		/// parent under a level-1 root fills k3_t, k2_t and k1_t. The status returned is the one
		/// from the top ancestor's call, passed back through each level. If dt has no row, the
		/// write throws and its message is returned.
		/// </summary>
		public static string GetEquipNames(DatabaseHandler conn, string s_objid, ref DataTable dt)
		{
			string s_res = "OK";
			try
			{
				DataSet ds_objekt = new DataSet();
				s_res = conn.GetDataSet(ds_objekt, "utstyr", "select parent_objid, nivaa, navn from utstyr where objid = " + SqlNumberLiteral(s_objid));
				if (s_res != "OK") throw new DatabaseException(s_res);
				if (ds_objekt.Tables["utstyr"].Rows.Count == 1)
				{
					string snivaa = ds_objekt.Tables["utstyr"].Rows[0]["nivaa"].ToString();

					// Levels 1 to 10 write straight into k1_t..k10_t; for any other level the
					// column is reused if present, or added to dt first.
					if (snivaa == "1")
						dt.Rows[0]["k1_t"] = ds_objekt.Tables["utstyr"].Rows[0]["navn"].ToString();
					else if (snivaa == "2")
						dt.Rows[0]["k2_t"] = ds_objekt.Tables["utstyr"].Rows[0]["navn"].ToString();
					else if (snivaa == "3")
						dt.Rows[0]["k3_t"] = ds_objekt.Tables["utstyr"].Rows[0]["navn"].ToString();
					else if (snivaa == "4")
						dt.Rows[0]["k4_t"] = ds_objekt.Tables["utstyr"].Rows[0]["navn"].ToString();
					else if (snivaa == "5")
						dt.Rows[0]["k5_t"] = ds_objekt.Tables["utstyr"].Rows[0]["navn"].ToString();
					else if (snivaa == "6")
						dt.Rows[0]["k6_t"] = ds_objekt.Tables["utstyr"].Rows[0]["navn"].ToString();
					else if (snivaa == "7")
						dt.Rows[0]["k7_t"] = ds_objekt.Tables["utstyr"].Rows[0]["navn"].ToString();
					else if (snivaa == "8")
						dt.Rows[0]["k8_t"] = ds_objekt.Tables["utstyr"].Rows[0]["navn"].ToString();
					else if (snivaa == "9")
						dt.Rows[0]["k9_t"] = ds_objekt.Tables["utstyr"].Rows[0]["navn"].ToString();
					else if (snivaa == "10")
						dt.Rows[0]["k10_t"] = ds_objekt.Tables["utstyr"].Rows[0]["navn"].ToString();
					else if (dt.Columns["k" + snivaa + "_t"] != null)
						dt.Rows[0]["k" + snivaa + "_t"] = ds_objekt.Tables["utstyr"].Rows[0]["navn"].ToString();
					else
					{						
						dt.Columns.Add("k" + snivaa + "_t");
						dt.Rows[0]["k" + snivaa + "_t"] = ds_objekt.Tables["utstyr"].Rows[0]["navn"].ToString();
					}
					string s_pobjid = ds_objekt.Tables["utstyr"].Rows[0]["parent_objid"].ToString();
					if (s_pobjid != null && s_pobjid.Length > 0 && s_pobjid != "0")
					{
						s_res = GetEquipNames(conn, s_pobjid, ref dt);
					}
				}
			}
			catch (DatabaseException e)
			{
				s_res = e.DatabaseMessage;
			}
			catch (Exception e)
			{
				s_res = e.Message;
			}
			return s_res;
		}
		/// <summary>
		/// Returns an 18-slot array. Slots 0-9 hold k1..k10, 10 navn, 11 the parent id text, 12 the
		/// level, 13 the code at that level, 14 kategori, 15 "J" once a utstyr row is found, 16
		/// utstyr_k and 17 driftsmerk. Defaults are '.' for codes, "0" for parent and level, and
		/// "U", "N" and "STD" for slots 14-16. An empty or non-integer id returns the defaults
		/// without a query. A null id throws out of the method, since only DatabaseException is
		/// caught.
		/// </summary>
		public static string[] EquipmentCode(DatabaseHandler conn, string s_objid)
		{
			string[] ret_code = null;
			string s_err = "OK";
			try
			{
				ret_code = new string[]{".",".",".",".",".",".",".",".",".",".","","0","0",".","U","N","STD",""};
				DataSet ds = new DataSet();
				if (s_objid.Length > 0 && cFunctions.IsIntegerNumber(s_objid))
				{
					s_err = conn.GetDataSet(ds, "utstyr",@"select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, navn, parent_objid, nivaa, kategori, utstyr_k, driftsmerk  
						from utstyr where objid = " + s_objid);
					if (s_err != "OK")
						throw new DatabaseException(s_err);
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
						// For kategori U or ADM the level comes from the codes, not the nivaa
						// column. Scanning from k10 down, blank or '.' codes are set to '.', and
						// the first real code met (the deepest) sets the level and slot 13.
						// Example: k1 'A', k2 'B' and the rest '.' give level "2" and code "B".
						// All blank gives "0" and "".
						if( kategori == "U" || kategori == "ADM")
						{
							string utcode = "";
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
							// Other categories take nivaa from the row and read the matching k
							// column. A nivaa with no such column (empty, or outside 1..10)
							// throws, the exception is ignored, and slot 13 keeps '.'.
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
						// When no utstyr row has this id, the same id is tried in t33leverandor. A
						// hit puts lev_k in slot 0 and levnavn in slot 10, while slot 15 stays
						// "N".
						s_err = conn.GetDataSet(ds, "t33leverandor", "select lev_k, levnavn from t33leverandor where objectid = " + s_objid);
						if (s_err != "OK")
							throw new DatabaseException(s_err);
						if (ds.Tables["t33leverandor"].Rows.Count > 0)
						{
							ret_code[0] = ds.Tables["t33leverandor"].Rows[0][0].ToString();
							ret_code[10] = ds.Tables["t33leverandor"].Rows[0][1].ToString();
						}
					}
				}
			}
			catch (DatabaseException dbe)
			{
				// Database errors are shown to the user, and the array filled so far is returned.
				cUserMessage.ShowMessage(dbe.DatabaseMessage);
			}
			return ret_code;
		}

		/// <summary>
		/// Returns a 22-slot array. Slots 0-16 hold the joined utstyr row in EquipmentCode's
		/// positions, with slot 13 left empty. Slot 17 holds jobbspes_k, 18 jobbordre, 19 the job
		/// name or heading, 20 a localized status text and 21 a short date. It looks in
		/// t24jobb_historikk first and falls back to t29jobb_spesifikasjon for the same objectid.
		/// </summary>
		public static string[] JobCode(DatabaseHandler conn, string s_objectid)
		{
			string[] ret_code = null;
			string s_err = "OK";
			try
			{
				ret_code = new string[]{".",".",".",".",".",".",".",".",".",".","","0","0","","","","","",
										   "0","","",""};

				DataSet ds = new DataSet();
				s_err = conn.GetDataSet(ds, "t24jobb_historikk",@"select uts.k1 as k1, uts.k2 as k2, uts.k3 as k3, uts.k4 as k4, uts.k5 as k5, uts.k6 as k6, uts.k7 as k7, uts.k8 as k8, uts.k9 as k9 ,uts.k10 as k10, uts.parent_objid as parent_objid, uts.nivaa as nivaa, uts.navn as uts_navn, uts.kategori as uts_kategori, uts.utstyr_k as utstyr_k, jh.jobbspes_k, jh.jobbordre, jh.navn, jh.status_k, jh.forf_dato, jh.plan_dato, jh.pabegynt_dato
							from t24jobb_historikk jh, utstyr uts where jh.objid = uts.objid and jh.objectid = " + SqlNumberLiteral(s_objectid));
				if (s_err != "OK")
					throw new DatabaseException(s_err);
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
					// status_k picks both the message key and which date goes into slot 21. C uses
					// forf_dato; E, G, S, A, R and P use plan_dato; U, D, I, H and T use
					// pabegynt_dato, with H and T sharing U's JSExecuted text. Any other code
					// leaves the raw status_k in slot 20 and slot 21 empty.
					if (ret_code[20] != null)
					{
						string status_k = ret_code[20];
						try
						{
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
							// A date conversion failure empties slot 21 but keeps the status text
							// already set.
							ret_code[21] = "";
						}
					}
				}
				else
				{
					// Fallback for objectids found only in t29jobb_spesifikasjon. Slot 18 becomes
					// '.', slot 19 gets ovskrift, slots 13 and 20 both get the JSCalc text, and
					// forfdato (when non-empty) supplies the date.
					s_err = conn.GetDataSet(ds, "t29jobb_spesifikasjon",@"select uts.k1 as k1, uts.k2 as k2, uts.k3 as k3, uts.k4 as k4, uts.k5 as k5, uts.k6 as k6, uts.k7 as k7, uts.k8 as k8, uts.k9 as k9 ,uts.k10 as k10, uts.parent_objid as parent_objid, uts.nivaa as nivaa, uts.navn as uts_navn, uts.kategori as uts_kategori, uts.utstyr_k as utstyr_k, js.jobbspes_k, js.ovskrift, js.forfdato
							from t29jobb_spesifikasjon js, utstyr uts where js.objid = uts.objid and js.objectid = " + SqlNumberLiteral(s_objectid));
					if (s_err != "OK")
						throw new DatabaseException(s_err);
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
							ret_code[20] = ret_code[13] = cJTApplicationText.GetUserMessage("JSCalc");
							if (ds.Tables["t29jobb_spesifikasjon"].Rows[0]["forfdato"].ToString().Length > 0)
							{
								ret_code[21] = Convert.ToDateTime(ds.Tables["t29jobb_spesifikasjon"].Rows[0]["forfdato"]).ToShortDateString();
							}
							else
							{
								ret_code[21] = "";
							}
						}
						catch
						{
							// Any exception while copying keeps the slots already filled and
							// empties slot 21.
							ret_code[21] = "";
						}
					}
				}
			}
			catch (DatabaseException dbe)
			{
				// As in EquipmentCode, database errors are shown to the user and the partly filled
				// array is returned.
				cUserMessage.ShowMessage(dbe.DatabaseMessage);
			}
			return ret_code;
		}
	}
}
