using System;
using System.Collections;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
	/// <summary>
	/// The lookups of the grids and forms for equipment levels, documents and order generation,
	/// on cDBConn (FDVSQL's cCommonSQL holds the same on the DatabaseHandler).
	/// </summary>
	public partial class cCommonSQL
	{
		public static string EquipmentLevelName(cDBConn conn, string s_objid, string s_level)
		{
			return EquipmentLevelName(conn, s_objid, s_level, false);
		}

		public static string EquipmentLevelName(cDBConn conn, string s_objid, string s_level, bool b_includechilds)
		{
			return EquipmentLevelName(conn, s_objid, s_level, b_includechilds, -1);
		}

		/// <summary>
		/// "code - name" of the equipment's ancestor at s_level; with b_includechilds the codes
		/// and names of the levels below follow, down to i_stoplevel (included) or level 10.
		/// </summary>
		public static string EquipmentLevelName(cDBConn conn, string s_objid, string s_level, bool b_includechilds, int i_stoplevel)
		{
			string s_utskat = "";
			Hashtable ht = GetEquipmentPath(conn, s_objid, ref s_utskat);
			string s_k = ht.ContainsKey("k" + s_level) ? ht["k" + s_level].ToString() : "";
			string s_kname = ht.ContainsKey("k" + s_level + "_name") ? ht["k" + s_level + "_name"].ToString() : "";
			if (b_includechilds)
			{
				int stoplevel = i_stoplevel > -1 ? i_stoplevel + 1 : 11;
				for (int i = Convert.ToInt32(s_level) + 1; i < stoplevel; i++)
				{
					if (ht.ContainsKey("k" + i.ToString()) && ht["k" + i.ToString()].ToString().Length > 0)
					{
						s_k = s_k + cStartData.LevelPrefix(i.ToString(), s_utskat) + ht["k" + i.ToString()].ToString();
						if (ht.ContainsKey("k" + i.ToString() + "_name"))
							s_kname = s_kname + " - " + ht["k" + i.ToString() + "_name"].ToString();
					}
				}
			}
			if (s_k.Length > 0 && s_kname.Length > 0)
				return s_k + " - " + s_kname;
			return s_k.Length > 0 ? s_k : s_kname;
		}

		/// <summary>
		/// The code and/or name (UseCodeAndName 1 code, 2 name, else "code-name") of the
		/// equipment level s_level of the row's equipment, its codes taken from the row (k1..k10),
		/// from the equipment of its objid when the row has no codes (job plan rows), or from
		/// equipcodes (k1..k10, the category at 14). Administrative equipment (ADM) shifts the
		/// level by the difference of the two minimum shown levels. "" when not found.
		/// </summary>
		public static string EquipmentLevelNameFromCode(cDBConn conn, DataRow dr, string[] equipcodes, string s_level)
		{
			string s_res = "";
			try
			{
				int i_level = Convert.ToInt32(s_level);
				string s_cat = "U";
				string[] codes = new string[10];
				if (dr != null)
				{
					if (dr.Table.TableName.ToLower() == "t100jobbplan" || !dr.Table.Columns.Contains("k1"))
					{
						DataSet ds = new DataSet();
						conn.NewSelectCommand("select k1, k2, k3, k4, k5, k6, k7, k8, k9, k10, kategori from utstyr where objid = ?");
						conn.NewParameterValue("Select", "objid", "int", 0, cFunctions.ObjectIdToInt(dr["objid"]));
						string s_stat = conn.GetDataSetForSelectCommand(ref ds, "utstyr");
						if (s_stat != "OK")
							throw new cDBException(s_stat);
						if (ds.Tables[0].Rows.Count == 0)
							return "";
						s_cat = ds.Tables[0].Rows[0]["kategori"].ToString();
						for (int i = 0; i < 10; i++)
							codes[i] = ds.Tables[0].Rows[0]["k" + (i + 1)].ToString();
					}
					else
					{
						if (dr.Table.Columns.Contains("uts_kategori"))
							s_cat = dr["uts_kategori"].ToString();
						else if (dr.Table.Columns.Contains("kategori"))
							s_cat = dr["kategori"].ToString();
						for (int i = 0; i < 10; i++)
							codes[i] = dr["k" + (i + 1)].ToString();
					}
				}
				else if (equipcodes != null)
				{
					Array.Copy(equipcodes, codes, 10);
					s_cat = equipcodes[14];
				}
				if (s_cat == "ADM")
					i_level = i_level - (cStartData.MinShownLevel - cStartData.MinShownLevelAdmin);

				string s_where = "nivaa = ? and kategori = ?";
				for (int i = 1; i <= i_level && i <= 10; i++)
					s_where += " and k" + i + " = ?";
				DataSet dsnavn = new DataSet();
				conn.NewSelectCommand("select navn from utstyr where " + s_where);
				conn.NewParameterValue("Select", "nivaa", "int", 0, i_level);
				conn.NewParameterValue("Select", "kategori", "varchar2", 30, s_cat);
				for (int i = 1; i <= i_level && i <= 10; i++)
					conn.NewParameterValue("Select", "k" + i, "varchar2", 30, codes[i - 1] ?? "");
				string s_ret = conn.GetDataSetForSelectCommand(ref dsnavn, "utstyr");
				if (s_ret != "OK")
					throw new cDBException(s_ret);
				string s_lkode = i_level > 0 ? codes[Math.Min(i_level, 10) - 1] : "";
				if (dsnavn.Tables[0].Rows.Count > 0)
				{
					if (cStartData.UseCodeAndName == "1")
						s_res = s_lkode;
					else if (cStartData.UseCodeAndName == "2")
						s_res = dsnavn.Tables[0].Rows[0][0].ToString();
					else
						s_res = s_lkode + "-" + dsnavn.Tables[0].Rows[0][0].ToString();
				}
			}
			catch (cDBException e)
			{
				cUserMessage.ShowMessage(e.JTMessage);
			}
			catch (Exception)
			{
				s_res = "";
			}
			return s_res;
		}

		/// <summary>
		/// The text of an order's document generation: F requested, S ordered, else "".
		/// </summary>
		public static string BestOrderGenDoc(cDBConn conn, string s_status)
		{
			if (s_status == "F")
				return cJTApplicationText.GetUserMessage("ORDERGENREQ");
			else if (s_status == "S")
				return cJTApplicationText.GetUserMessage("ORDERGENORD");
			return "";
		}

		/// <summary>
		/// The single document (t110dok_dokument) a grid row names: DOK_xxx by dok_ref and rev,
		/// DOK_xxx_REL by objectid2, DOK_xxx_TREL by kode_2; null when not exactly one.
		/// </summary>
		private static DataRow GetRowDocument(cDBConn conn, string s_sqlname, DataRow drow)
		{
			DataSet ds_doc = new DataSet();
			string s_sql = "select dok_tittel, dok_ref, rev, dok_filnavn, dok_type, image_id, objectid as docobjectid, reg_som from t110dok_dokument where ";
			if (s_sqlname.EndsWith("_TREL") || s_sqlname.EndsWith("_REL"))
			{
				string s_col = s_sqlname.EndsWith("_TREL") ? "kode_2" : "objectid2";
				conn.NewSelectCommand(s_sql + "objectid = ?");
				conn.NewParameterValue("Select", "objectid", "int", 0, drow.Table.Columns.Contains(s_col) ? cFunctions.ObjectIdToInt(drow[s_col]) : 0);
			}
			else
			{
				conn.NewSelectCommand(s_sql + "dok_ref = ? and rev = ?");
				conn.NewParameterValue("Select", "dok_ref", "varchar2", 100, drow.Table.Columns.Contains("dok_ref") ? drow["dok_ref"].ToString() : "0");
				conn.NewParameterValue("Select", "rev", "varchar2", 30, drow.Table.Columns.Contains("rev") ? drow["rev"].ToString() : "0");
			}
			string s_res = conn.GetDataSetForSelectCommand(ref ds_doc, "t110dok_dokument");
			if (s_res != "OK")
				throw new cDBException(s_res);
			return ds_doc.Tables[0].Rows.Count == 1 ? ds_doc.Tables[0].Rows[0] : null;
		}

		/// <summary>
		/// The title of the row's document (see GetRowDocument), with its revision when the row is
		/// not dynamically linked (dyn_knytning other than J), and the document reference before
		/// it for documents when DocRefInTitle is J; "" for IDA_REF documents or none.
		/// </summary>
		public static string GetDocumentTitle(cDBConn conn, string s_sqlname, DataRow drow)
		{
			string s_title = "";
			try
			{
				string s_dynknytning = drow.Table.Columns.Contains("dyn_knytning") ? drow["dyn_knytning"].ToString() : "J";
				DataRow doc = GetRowDocument(conn, s_sqlname, drow);
				if (doc != null && doc["dok_type"].ToString() != "IDA_REF")
				{
					s_title = doc["dok_tittel"].ToString();
					if (s_dynknytning != "J")
						s_title += " " + cJTApplicationText.GetUserMessage("REPREV") + " " + doc["rev"].ToString();
					if (cDocument.DocRefInTitle == "J" && doc["reg_som"].ToString().ToUpper() == "DOKUMENT")
						s_title = doc["dok_ref"].ToString() + " - " + s_title;
				}
			}
			catch (Exception)
			{
			}
			return s_title;
		}

		/// <summary>
		/// The type of the row's document: the description of its type (t113dok_type), else the
		/// type code; without a type, "web site" for an address or "EXT file" for a file name.
		/// </summary>
		public static string GetDocumentType(cDBConn conn, string s_sqlname, DataRow drow)
		{
			string s_type = "";
			try
			{
				DataRow doc = GetRowDocument(conn, s_sqlname, drow);
				if (doc == null || doc["dok_type"].ToString() == "IDA_REF")
					return "";
				string dok_type = doc["dok_type"].ToString();
				if (dok_type.Length > 0)
				{
					DataSet ds_doctype = new DataSet();
					conn.NewSelectCommand("select kode, beskrivelse_" + cStartData.LangSuffix + " from t113dok_type where kode = ?");
					conn.NewParameterValue("Select", "kode", "varchar2", 30, dok_type);
					string s_res = conn.GetDataSetForSelectCommand(ref ds_doctype, "t113dok_type");
					if (s_res != "OK")
						throw new cDBException(s_res);
					s_type = ds_doctype.Tables[0].Rows.Count == 1 ? ds_doctype.Tables[0].Rows[0][1].ToString() : dok_type;
				}
				else
				{
					string filnavn = doc["dok_filnavn"].ToString();
					string s_lower = filnavn.ToLower();
					if (s_lower.StartsWith("http://") || s_lower.StartsWith("https://") || s_lower.StartsWith("www"))
						s_type = cJTApplicationText.GetUserMessage("WEBSITE");
					else if (System.IO.Path.HasExtension(filnavn))
						s_type = System.IO.Path.GetExtension(filnavn).Substring(1) + " " + cJTApplicationText.GetUserMessage("MFile");
				}
			}
			catch (Exception)
			{
			}
			return s_type;
		}
	}
}
