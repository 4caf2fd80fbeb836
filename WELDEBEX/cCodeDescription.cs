/*
 * Validates codes against database tables and builds display text for objects and their
 * descriptions. Callers mostly use the public ValidateCode overloads. The five-argument one takes
 * its SQL either from a jt_codevalidation row (for "FK" and "PROPTYPE") or from the caller, fills
 * in placeholders, runs it through the private ValidateCode, and turns the outcome into a status
 * plus a description. Status travels as strings: "OK" means success, and other values are markers
 * such as "NOTVALID" or messages. All queries go through the single connection given to the
 * constructor.
 */
using System;
using System.Data;
using JTDBConn;
using JTLib;
using JTUserMessage;


namespace WELDEBEX{
	public class cCodeDescription
	{
		/// <summary>
		/// Connection used by every query in the class, set once in the constructor.
		/// </summary>
		private cDBConn activeconn;

		/// <summary>
		/// Constructor for class cCodeDescription
		/// </summary>
		/// <param name="conn">
		/// Database connection</param>
		public cCodeDescription(cDBConn conn)
		{
			activeconn = conn;
		}

		/// <summary>
		/// Doubles single quotes so a value can be placed inside an SQL text literal
		/// </summary>
		/// <param name="s_value">
		/// Value to quote</param>
		/// <returns>
		/// Quoted value</returns>
		private static string EscapeSqlText(string s_value)
		{
			// Null is returned as null instead of throwing; for example O'Brien becomes O''Brien,
			// which SQL reads back as one quote.
			return s_value == null ? null : s_value.Replace("'", "''");
		}

		/// <summary>
		/// Make object name from key fields
		/// </summary>
		/// <param name="drow">
		/// Object fields database</param>
		/// <param name="sshowcode">
		/// Level of object name to make</param>
		/// <returns>
		/// Object name</returns>
		public string MakeObjectName(DataRow drow, string sshowcode)
		{
			string s_objectname = "";
			
			try 
			{
                // Only the first character chooses the mode: a value starting with K builds the
                // dotted key name, and anything else returns navn. An empty sshowcode makes
                // Substring throw, and the catch turns that into a null result.
                if (sshowcode.Substring(0, 1) == "K")
				{
					// An empty nivaa leaves the name empty, and "KN" adds nothing either, since
					// the suffix step is inside this block.
					if (drow["nivaa"].ToString().Length > 0)
					{
						int i_level = Convert.ToInt32(drow["nivaa"].ToString());
						// Levels of 1 and below use k1 only. Levels above 10 match no branch and
						// leave the keys out, but "KN" still appends " - " and navn. Example:
						// nivaa 3 with k1 "A", k2 "B", k3 "C" gives "A.B.C", or "A.B.C - Pump"
						// with "KN" and navn "Pump".
						if (i_level <= 1)
						{
							s_objectname = drow["k1"].ToString();
						}
						else if (i_level == 2)
						{
							s_objectname = drow["k1"].ToString() + "." + drow["k2"].ToString();
						}
						
						else if (i_level == 3)
						{
							s_objectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
								drow["k3"].ToString();
						}
						else if (i_level == 4)
						{
							s_objectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
								drow["k3"].ToString() + "." + drow["k4"].ToString();
						}
						else if (i_level == 5)
						{
							s_objectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
								drow["k3"].ToString() + "." + drow["k4"].ToString() + "." + drow["k5"].ToString();
						}
						else if (i_level == 6)
						{
							s_objectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
								drow["k3"].ToString() + "." + drow["k4"].ToString() + "." + drow["k5"].ToString() + 
								"." + drow["k6"].ToString();
						}
						else if (i_level == 7)
						{
							s_objectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
								drow["k3"].ToString() + "." + drow["k4"].ToString() + "." + drow["k5"].ToString() + 
								"." + drow["k6"].ToString() + "." + drow["k7"].ToString();
						}
						else if (i_level == 8)
						{
							s_objectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
								drow["k3"].ToString() + "." + drow["k4"].ToString() + "." + drow["k5"].ToString() + 
								"." + drow["k6"].ToString() + "." + drow["k7"].ToString() + "." + drow["k8"].ToString();
						}
						else if (i_level == 9)
						{
							s_objectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
								drow["k3"].ToString() + "." + drow["k4"].ToString() + "." + drow["k5"].ToString() + 
								"." + drow["k6"].ToString() + "." + drow["k7"].ToString() + "." + drow["k8"].ToString() +
								"." + drow["k9"].ToString();
						}
						else if (i_level == 10)
						{
							s_objectname = drow["k1"].ToString() + "." + drow["k2"].ToString() + "." +
								drow["k3"].ToString() + "." + drow["k4"].ToString() + "." + drow["k5"].ToString() + 
								"." + drow["k6"].ToString() + "." + drow["k7"].ToString() + "." + drow["k8"].ToString() +
								"." + drow["k9"].ToString() + "." + drow["k10"].ToString();
						}
						// Exact match, so plain "K" yields only the dotted keys.
						if (sshowcode == "KN") 
						{
							s_objectname = s_objectname + " - " + drow["navn"].ToString();
						}
					}
				}
				else 
				{
					s_objectname = drow["navn"].ToString();
				}

			} 
			catch (System.Exception ex) 
			{
				// A missing column or a non-numeric nivaa is reported to the user and gives a null
				// return, so callers must handle null.
				cUserMessage.ExceptionHandling(ex);
				s_objectname = null;
			}
			return s_objectname;
		}
		

		/// <summary>
		/// Read a specific object
		/// </summary>
		/// <param name="nObjid">
		/// Object to read</param>
		/// <returns>
		/// Objectrow if it exists</returns>
		public DataRow GetObjectRow(int nObjid)
		{
			string s_retur = "OK";
			DataRow drobject = null;

			try 
			{
				// An objid of 0 skips the database and returns null.
				if (nObjid != 0)
				{
					cObject cobject = new cObject(activeconn);
					DataTable dtobjekt = cobject.ObjectTable();
					// The empty table from cObject is added to a new DataSet so that GetDataSet
					// fills it under "objekter", the name read back below.
					DataSet dstemp = new DataSet();
					dstemp.Tables.Add(dtobjekt);

					s_retur = activeconn.GetDataSet(ref dstemp, "objekter", cObject.ObjectSQL(nObjid.ToString()));
					if (s_retur != "OK")
					{
						throw new cDBException(s_retur);
					}
				
					if (dstemp.Tables["objekter"].Rows.Count > 0)
					{
						// Only the first row is used when the query returns several.
						drobject = dstemp.Tables["objekter"].Rows[0];
					}
					else
					{
						throw new cDBException(cJTApplicationText.GetUserMessage("NOOBJECT"));
					}
				}
			}
			catch (cDBException exdb)
			{
				// Errors are shown rather than rethrown, so a null return covers a zero objid, a
				// missing object and a failed query alike.
				cUserMessage.ShowMessage(exdb.JTMessage);
			}
			catch  (System.Exception ex) 
			{
				cUserMessage.ExceptionHandling(ex);
			}
			finally 
			{
			}
			return drobject;
		}


		/// <summary>
		/// Get text that should be placed in text field
		/// </summary>
		/// <param name="ds">
		/// Dataset</param>
		/// <param name="s_tablename">
		/// Table that is validated</param>
		/// <returns>
		/// Text template</returns>
		private string GetValidateText(DataSet ds, string s_tablename)
		{
			// s_tablename is the table_name from jt_codevalidation. UTSTYR_NAVN renders the row's
			// navn, UTSTYR_KODE renders its dotted keys, and any other table gives the first
			// column. The first table must have at least one row, or this throws.
			if (s_tablename == "UTSTYR_NAVN")
			{
				return MakeObjectName(ds.Tables[0].Rows[0], "N");
			}
			else if (s_tablename == "UTSTYR_KODE")
			{
				return MakeObjectName(ds.Tables[0].Rows[0], "K");
			}
			else 
			{
				return ds.Tables[0].Rows[0][0].ToString();
			}
		}

		/// <summary>
		/// Get a new string-sql with parameter values inserted
		/// </summary>
		/// <param name="ssql">
		/// Present sql string</param>
		/// <param name="sobjid">
		/// Objectid used to get equipment codes</param>
		/// <param name="s_value">
		/// Value to validate</param>
		/// <param name="s_table">
		/// Table to validate</param>
		/// <returns>
		/// New sql string</returns>
		private string GetObjectSQL(string ssql, string sobjid, string s_value, string s_table)
		{
			string s_retur = "OK";
			string s_sql = ssql;
			try 
			{
				DataSet ds = new DataSet();
				// Only table names starting with UTSTYR get their placeholders filled, and any
				// other name returns ssql unchanged. A name shorter than six characters throws;
				// the error is reported and ssql is returned as it came in.
				if (s_table.Substring(0, 6) == "UTSTYR")
				{
                    // Reads the equipment row for sobjid. The first five key columns are named
                    // through cStartData, while k6 to k10 and nivaa are fixed names.
                    s_retur = activeconn.GetDataSet(ref ds, "utstyr", "select " +
                        cStartData.s_k1_navn + ", " + cStartData.s_k2_navn + ", " + cStartData.s_k3_navn + ", " +
                        cStartData.s_k4_navn + ", " + cStartData.s_k5_navn + ", k6, k7, k8, k9, k10, nivaa" +
						" from utstyr where objid = " + sobjid);
					if (s_retur != "OK")
					{
						throw new cDBException(s_retur);
					}
					if (ds.Tables.Count == 1 && ds.Tables[0].Rows.Count > 0)
					{
                        // Each placeholder p_code1_p to p_code10_p is replaced by the matching key
                        // of the row. For example, with k1 "A" and k2 "B", "k1='p_code1_p' and
                        // k2='p_code2_p'" becomes "k1='A' and k2='B'". Replacing p_code1_p leaves
                        // p_code10_p intact, because the text after the 1 differs.
                        for (int i_k = 1; i_k < 11; i_k++)
						{
							if (s_sql.IndexOf("p_code" + i_k.ToString() + "_p") > 0)
							{
								// Keys 1 to 5 are read by the configured column names, and keys 6
								// to 10 by the names k6 to k10.
								if (i_k < 2)
								{
									s_sql = s_sql.Replace("p_code" + i_k.ToString() + "_p",
                                        ds.Tables[0].Rows[0][cStartData.s_k1_navn].ToString());
                                }
                                else if (i_k == 2)
                                {
                                    s_sql = s_sql.Replace("p_code" + i_k.ToString() + "_p",
                                        ds.Tables[0].Rows[0][cStartData.s_k2_navn].ToString());
                                }
                                else if (i_k == 3)
                                {
                                    s_sql = s_sql.Replace("p_code" + i_k.ToString() + "_p",
                                        ds.Tables[0].Rows[0][cStartData.s_k3_navn].ToString());
                                }
                                else if (i_k == 4)
                                {
                                    s_sql = s_sql.Replace("p_code" + i_k.ToString() + "_p",
                                        ds.Tables[0].Rows[0][cStartData.s_k4_navn].ToString());
                                }
                                else if (i_k == 5)
                                {
                                    s_sql = s_sql.Replace("p_code" + i_k.ToString() + "_p",
                                        ds.Tables[0].Rows[0][cStartData.s_k5_navn].ToString());
                                }
                                else
                                {
                                    s_sql = s_sql.Replace("p_code" + i_k.ToString() + "_p", ds.Tables[0].Rows[0]["k" + i_k.ToString()].ToString());
                                }
                            }
                        }
                    }
				}
			}
			catch (cDBException exdb)
			{
				cUserMessage.ShowMessage(exdb.JTMessage);
			}
			catch  (System.Exception ex) 
			{
				cUserMessage.ExceptionHandling(ex);
			}
			finally 
			{
			}
			// After an error, this returns the SQL with whatever replacements were made before the
			// failure.
			return s_sql;
		}

		/// <summary>
		/// Get a dataset for given sql string
		/// </summary>
		/// <param name="ds">
		/// Resulting dataset</param>
		/// <param name="sSQL">
		/// SQL string</param>
		/// <returns>
		/// Retur value</returns>
		private string ValidateCode(ref DataSet ds, string sSQL)
		{
			string s_retur = "OK";

			try 
			{
				// The result table is left unnamed, so callers read it as Tables[0].
				s_retur = activeconn.GetDataSet(ref ds, null, sSQL);
				// There are three outcomes: "OK" with at least one row, "NOTVALID" when the query
				// ran but found nothing, or the error text. Nothing is shown to the user here; the
				// caller decides.
				if (s_retur != "OK")
				{
					throw new cDBException(s_retur);
				}
				else if (ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
				{
					s_retur = "NOTVALID";
				}
			}
			catch (cDBException exdb)
			{
				s_retur = exdb.JTMessage;
			}
			catch  (System.Exception ex) 
			{
				s_retur = ex.Message;
			}
			finally 
			{
			}
			return s_retur;
		}


		/// <summary>
		/// Generell function to test if inputid exists in a predefined table/column
		/// </summary>
		/// <param name="svalType">
		/// Key nr or code type</param>
		/// <param name="sSQL">
		/// SQl string</param>
		/// <param name="sobjid">
		/// Objid to validate</param>
		/// <param name="svalue">
		/// Value to validate from</param>
		/// <param name="sdescription">
		/// Resulting description</param>
		/// <returns>
		/// Retur value</returns>
		public string ValidateCode(string svalType, string sSQL, string sobjid, string svalue, ref string sdescription)
		{
			string sRetur = "OK";
			string sStatKey = "";
			string sFKMsgNo = "";
			string sSQL2 = "";
			DataSet ds;
			DataRow dr;
			try 
			{
				// For "FK" and "PROPTYPE", sSQL is a table name to look up in jt_codevalidation,
				// not SQL. For any other svalType, it is the SQL template itself.
				switch (svalType)
				{
					case "FK":
					case "PROPTYPE":
						ds = new DataSet();
						sRetur = activeconn.GetDataSet(ref ds, "jt_codevalidation", "select table_name, fk_msg_no, fk_msg_en, validate_sql from " + 
							"jt_codevalidation where table_name = '" + EscapeSqlText(sSQL) + "'");

						// When no configuration row exists, sRetur becomes NOTVALIDCONF and is
						// thrown as the result.
						if (ds.Tables["jt_codevalidation"].Rows.Count == 0)
						{
							sRetur = cJTApplicationText.GetUserMessage("NOTVALIDCONF");
						}

						if (sRetur != "OK")
						{
							throw new cDBException(sRetur);
						}
						// Only the first configuration row is used. Its fk_msg_no becomes the
						// status for a failed FK check.
						dr = ds.Tables["jt_codevalidation"].Rows[0];
						sFKMsgNo = dr["fk_msg_no"].ToString();
						sStatKey = dr["table_name"].ToString();
						sSQL2 = dr["validate_sql"].ToString();
                        // Templates containing p_code1_p get the key values of the object's
                        // equipment row. Other templates get the code and object id as text; for
                        // example, "kode = 'p_code_p'" with svalue "A1" becomes "kode = 'A1'".
                        if (sSQL2.IndexOf("p_code1_p") > 0)
                        {
                            sSQL = GetObjectSQL(sSQL2, sobjid, svalue, sStatKey);
                        }
                        else
                        {
                            sSQL = sSQL2.Replace("p_code_p", EscapeSqlText(svalue)).Replace("p_objectid_p", EscapeSqlText(sobjid));
                        }
                        ds.Dispose();
						break;
					default:
                        sSQL = sSQL.Replace("p_code_p", EscapeSqlText(svalue)).Replace("p_objectid_p", EscapeSqlText(sobjid));
                        break;
                }
                // For the default path sStatKey stays empty, so a valid result is described by its
                // first column.
                ds = new DataSet();
                // Any beskrivelse_lang column is switched to the current language; for example,
                // LangSuffix "en" gives beskrivelse_en.
                if (sSQL.ToLower().IndexOf("beskrivelse_lang") > -1)
                {
                    sSQL = sSQL.Replace("beskrivelse_lang", "beskrivelse_" + cStartData.LangSuffix);
                }
                sRetur = ValidateCode(ref ds, sSQL);

				// A failed check sets sdescription to "NOTVALID". FK returns the configured
				// fk_msg_no as status, and other types return the NOTVALIDFIELD message.
				if (sRetur == "NOTVALID" && svalType == "FK")
				{
					sdescription = sRetur;
					sRetur = sFKMsgNo;
				}
				else if (sRetur == "NOTVALID")
				{
					sdescription = sRetur;
					sRetur = cJTApplicationText.GetUserMessage("NOTVALIDFIELD");
				}
				else 
				{
					// Reached for "OK" and also for error texts; if the result set is empty,
					// GetValidateText throws and the exception message becomes the return.
					sdescription = GetValidateText(ds, sStatKey);
				}
			}
			catch (cDBException exdb)
			{
				sRetur = exdb.JTMessage;
			}
			catch  (System.Exception ex) 
			{
				sRetur = ex.Message;
			}
			finally 
			{
			}
			return sRetur;
		}


		/// <summary>
		/// Validate description. If the code is valid the decription will be 
		/// the return value of the function
		/// </summary>
		/// <param name="sTable">
		/// Table to validate</param>
		/// <param name="sCode">
		/// Code to validate and get description for</param>
		/// <returns>
		/// Returns error mesage or description</returns>
		public string ValidateCode(string sTable, string sCode)
		{
			string s_value = "";
			
            // An empty code returns null without querying, and a null sCode throws.
            if (sCode.ToString().Length > 0) 
            {
                DataSet ds = new DataSet();
                s_value = ValidateCode(ref ds, "select beskrivelse from " + sTable + " where kode = '" + EscapeSqlText(sCode) + "'");
                if (s_value == "OK")
                {
                    // "OK" guarantees at least one row; the beskrivelse of the first match is
                    // returned.
                    return ds.Tables[0].Rows[0][0].ToString();
                }
                else if (s_value == "DBERROR")
                {
                    return "ERROR";
                }
                else if (s_value == "NOTVALID")
                {
                    return cJTApplicationText.GetUserMessage("NOTVALIDFIELD");
                }
                else
                {
                    return s_value;
                }
			}
            else
            {
                return null;
            }
		}


		/// <summary>
		/// Get objectname for all objects
		/// </summary>
		/// <param name="s_objid">
		/// Object</param>
		/// <returns>
		/// Objectname</returns>
		public string GetObjectNameAllObjects(string s_objid)
		{
			string s_retur = "OK";
			string s_objektnavn = "";

			try 
			{
				// Looks in objekter first. A result text of "NOTVALID" is treated as no match, and
				// the lookup then tries dok_tittel in t110dok_dokument for the same objectid.
				s_retur = activeconn.GetText("select navn from objekter where objectid = " + s_objid, ref s_objektnavn);
				if (s_retur != "OK")
				{
					throw new cDBException(s_retur);
				}
				if (s_objektnavn == "NOTVALID")
				{
					s_retur = activeconn.GetText("select dok_tittel from t110dok_dokument where objectid = " + s_objid, ref s_objektnavn);
					if (s_retur != "OK")
					{
						throw new cDBException(s_retur);
					}
				}
			}
			catch (cDBException exdb)
			{
				// On failure the message is shown and the marker "Notfound" is returned in place
				// of a name.
				cUserMessage.ShowMessage(exdb.JTMessage);
				s_objektnavn = "Notfound";
			}
			catch  (System.Exception ex) 
			{
				cUserMessage.ExceptionHandling(ex);
				s_objektnavn = "Notfound";
			}
			return s_objektnavn;
		}

	}
}
