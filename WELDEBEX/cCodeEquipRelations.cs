/*
 * Builds SQL fragments and queries that limit function, failure, failure mode and failure cause
 * codes to those related to a piece of equipment through rows in t171koder_utstyr, and inserts
 * such relation rows. Each relation row holds patterns in rk1 to rk5 and rel_kode, and clauses
 * test an equipment value with "value like pattern", so a stored "%" matches anything. The public
 * RelCodeWhere overloads lead into the four-argument one, which reads the equipment's k columns
 * and type; GetCodesForEquipment uses it to load codes and walks parents or children by level.
 * CodesRelWhere instead wraps a subquery from the private overload. Errors are shown through
 * cUserMessage and not rethrown, so where-clause builders fall back to their starting "1 = 2",
 * which matches no row.
 */
using System;
using System.Data;

using JTLib;
using JTUserMessage;
using JTDBConn;

namespace WELDEBEX
{
	/// <summary>
	/// All members are static, and which clause gets built depends on shared settings in cStartData
	/// such as CodePlanName, NoOfEquipLevels and the relation settings.
	/// </summary>
	public class cCodeEquipRelations
	{
		/// <summary>
		/// Doubles single quotes so a value can be placed inside an SQL text literal
		/// </summary>
		/// <param name="s_value">
		/// Value to quote</param>
		/// <returns>
		/// Quoted value</returns>
		private static string EscapeSqlText(string s_value)
		{
			// A value such as O'B becomes O''B; null is returned as null, and concatenating null
			// in C# adds nothing, so it ends up as ''.
			return s_value == null ? null : s_value.Replace("'", "''");
		}

		/// <summary>
		/// Inserts one relation row for the given code and related code, but only when s_utsobj is
		/// given and the object is found in utstyr or t243individ; otherwise nothing is written.
		/// </summary>
		public static void NewRelCodes(cDBConn conn, string s_reltype, string s_newcode, 
			string s_newrelcode, string s_utsobj)
		{
			string s_retur = "OK";
			string s_insert = "1 = 2";

			try 
			{
				string s_utstyrstype = "";
				if (s_reltype == "FU")
				{
					s_utstyrstype = cStartData.DefectCauseRelation;
				}
				else if (s_reltype == "FF")
				{
					s_utstyrstype = cStartData.DefectCauseRelation;
				}
				else if (s_reltype == "FM")
				{
					s_utstyrstype = cStartData.DefectCauseRelation;
				}
				else if (s_reltype == "FA")
				{
					s_utstyrstype = cStartData.DefectCauseRelation;
				}
			
				// First mods if the relation should be made to a specific object
				if (s_utsobj != null && s_utsobj.Length > 0)
				{
					string s_typeid = "";
					DataSet ds = new DataSet();
                    // The (+) is an Oracle outer join, so an equipment row comes back even without
                    // a component individual, and komp_type is then empty; s_utsobj is placed in
                    // the SQL as a bare id.
                    s_retur = conn.GetDataSet(ref ds, "utstyr", "select u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10" +
						", u.utstyr_k uts_type, i.utstyr_k komp_type from utstyr u, t243individ i where " +
						"u.objid = i.funksjon_objectid(+) and u.objid = " + s_utsobj);
					if (s_retur != "OK")
					{
						throw new cDBException(s_retur);
					}
					// No equipment row means the id may be a component individual, so its type is
					// read from t243individ by objectid instead.
					if (ds.Tables[0].Rows.Count == 0)
					{
						ds.Clear();
						s_retur = conn.GetDataSet(ref ds, "utstyr", "select utstyr_k from t243individ"
							+ " where objectid = " + s_utsobj);
						if (s_retur != "OK")
						{
							throw new cDBException(s_retur);
						}
						if (ds.Tables[0].Rows.Count > 0)
						{
							s_typeid = ds.Tables[0].Rows[0][0].ToString();
						}
					}
					else
					{
						// Komponenttypen settes lik funksjonstypen hvis den ikke finnes
						s_typeid = ds.Tables[0].Rows[0]["komp_type"].ToString();
						if (s_typeid.Length == 0)
						{
							s_typeid = ds.Tables[0].Rows[0]["uts_type"].ToString();
						}
					}
					// In the fallback path the row holds only utstyr_k, while the else branch
					// below uses only s_typeid from it.
					if (ds.Tables[0].Rows.Count > 0)
					{
						DataRow dr = ds.Tables[0].Rows[0];
						int i_level = 1;
						// Outside the EBL code plan, rk2 to rk5 keep "%", so the row matches on
						// type alone.
						string v1 = "%";
						string v2 = "%";
						string v3 = "%";
						string v4 = "%";
						string v5 = "%";
						if (cStartData.CodePlanName == "EBL")
						{
							// The four keys are taken at offsets 1, 3, 4 and 5 above
							// NoOfEquipLevels - 5; with 7 levels i_level is 2 and k3, k5, k6 and
							// k7 are stored.
							i_level = cStartData.NoOfEquipLevels - 5;
							v1 = dr["k" + (i_level + 1).ToString()].ToString();
							v2 = dr["k" + (i_level + 3).ToString()].ToString();
							v3 = dr["k" + (i_level + 4).ToString()].ToString();
							v4 = dr["k" + (i_level + 5).ToString()].ToString();
							v5 = ".";
						}
						else
						{
							v1 = s_typeid;
						}
						// An empty key is stored as "." rather than an empty literal.
						if (v1.Length == 0)		v1 = ".";
						if (v2.Length == 0)		v2 = ".";
						if (v3.Length == 0)		v3 = ".";
						if (v4.Length == 0)		v4 = ".";
						if (v5.Length == 0)		v5 = ".";
						// Column order must match the values: kodetype, kode, rel_kode, then rk1
						// to rk5 from v1 to v5.
						s_insert = " insert into t171koder_utstyr" + 
							" (kodetype, kode, rel_kode, rk1, rk2, rk3, rk4, rk5) values ("
							+ "'" + EscapeSqlText(s_reltype) + "', '" + EscapeSqlText(s_newcode) + "', '" + EscapeSqlText(s_newrelcode) + "', '" +
							EscapeSqlText(v1) + "', '" + EscapeSqlText(v2) + "', '" + EscapeSqlText(v3) + "', '" + EscapeSqlText(v4) + "', '" + EscapeSqlText(v5) + "')";
						// The command has to be prepared with NewNonQueryCommand before
						// ExecuteNonQuerySQL runs it; i receives a count that is not used here.
						conn.NewNonQueryCommand(s_insert);
						int i = 0;
						s_retur = conn.ExecuteNonQuerySQL(ref i);
						if (s_retur != "OK")
						{
							throw new cDBException(s_retur);
						}
					}
				}
			}
			catch (cDBException exdb)
			{
				// The error is shown but not passed on, so the caller cannot tell whether the row
				// was inserted.
				cUserMessage.ShowMessage(exdb.JTMessage);
			}
			catch  (System.Exception ex) 
			{
				cUserMessage.ShowMessage(ex.Message);
			}
		}


		/// <summary>
		/// Line to be added to a total where-clause to ensure only correct
		/// faults, failure modes or causes are shown
		/// </summary>
		/// <param name="conn">
		/// Database connection</param>
		/// <param name="s_table">
		/// Table where code should be selected from</param>
		/// <param name="ds_values">
		/// Dataset with fields where selection is based</param>
		public static string RelCodeWhere(cDBConn conn, string s_table, DataSet ds_values)
		{
			// "1 = 2" is returned whenever no clause is built or an error occurs, so the caller's
			// select returns no codes.
			string s_where = "1 = 2";
			try 
			{
				if (ds_values != null && ds_values.Tables.Count > 0)
				{
					string s_faillureid = null;
					string s_failuremode = null;
                    // Only a data set whose first table is t119feil supplies an equipment id; any
                    // other table leaves it null, and the four-argument overload then returns its
                    // no-match clause.
                    if (ds_values.Tables[0].TableName.ToLower() == "t119feil")
					{
						s_faillureid = ds_values.Tables[0].Rows[0]["objid"].ToString();
					}

                    if (s_table.ToLower() == "t116feilmode")
					{
						// Failure modes are matched on equipment alone, so no related code is
						// passed.
						s_where = RelCodeWhere(conn, s_faillureid, s_failuremode, cStartData.DefectModeRelation);
					}
                    else if (s_table.ToLower() == "t117feilaarsak")
					{
                        // Failure causes are also matched against the failure mode in the same
                        // row; a table with no rows throws here and ends in the catch blocks.
                        s_failuremode = ds_values.Tables[0].Rows[0]["feilmodus"].ToString();
						s_where = RelCodeWhere(conn, s_faillureid, s_failuremode, cStartData.DefectCauseRelation);
					}
				}
			
			}
			catch (cDBException exdb)
			{
				cUserMessage.ShowMessage(exdb.JTMessage);
			}
			catch  (System.Exception ex) 
			{
				cUserMessage.ShowMessage(ex.Message);
			}
			return s_where;
		}


		/// <summary>
		/// Where-clause returns a where-clause for selecting codes that are
		/// related to a specific equipment
		/// </summary>
		/// <param name="conn">
		/// Active database connection</param>
		/// <param name="s_utsobj">
		/// Equipment to find codes for</param>
		public static string RelCodeWhere(cDBConn conn, string s_utsobj)
		{
			// Uses the CondRelation setting with no related code, so only equipment-based settings
			// give a restriction.
			return RelCodeWhere(conn, s_utsobj, null, cStartData.CondRelation);
		}


		/// <summary>
		/// Where-clause returns a where-clause for selecting codes that are
		/// related to a specific equipment
		/// </summary>
		/// <param name="conn">
		/// Active database connection</param>
		/// <param name="s_utsobj">
		/// Equipment to find codes for</param>
		/// <param name="s_relcode">
		/// Specifikation for the codes to be selected</param>
		/// <param name="s_relsetup">
		/// Selectionlevel: NONE, EQP-type, EQP-family, SPEC for specification, 
		/// EQP-TYPE-SPEC</param>
		public static string RelCodeWhere(cDBConn conn, string s_utsobj, string s_relcode, string s_relsetup)
		{
			string s_retur = "OK";
			// The clause refers to alias p, so callers must name t171koder_utstyr as p, as
			// GetCodesForEquipment does.
			string s_where = " 1 = 2 ";

			try 
			{
				if (s_utsobj != null && s_utsobj.Length > 0)
				{
					string s_typeid = "";
					DataSet ds = new DataSet();
                    // Same lookup as in NewRelCodes: equipment row with outer-joined component
                    // type, falling back to t243individ below.
                    s_retur = conn.GetDataSet(ref ds, "utstyr", "select u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10" +
						", u.utstyr_k uts_type, i.utstyr_k komp_type from utstyr u, t243individ i where " +
						"u.objid = i.funksjon_objectid(+) and u.objid = " + s_utsobj);
					if (s_retur != "OK")
					{
						throw new cDBException(s_retur);
					}
					if (ds.Tables[0].Rows.Count == 0)
					{
						ds.Clear();
						s_retur = conn.GetDataSet(ref ds, "utstyr", "select utstyr_k from t243individ"
							+ " where objectid = " + s_utsobj);
						if (s_retur != "OK")
						{
							throw new cDBException(s_retur);
						}
						if (ds.Tables[0].Rows.Count > 0)
						{
							s_typeid = ds.Tables[0].Rows[0][0].ToString();
						}
					}
					else
					{
						// Komponenttypen settes lik funksjonstypen hvis den ikke finnes
						s_typeid = ds.Tables[0].Rows[0]["komp_type"].ToString();
						if (s_typeid.Length == 0)
						{
							s_typeid = ds.Tables[0].Rows[0]["uts_type"].ToString();
						}
					}
					if (ds.Tables[0].Rows.Count > 0)
					{
						DataRow dr = ds.Tables[0].Rows[0];
						int i_level = 1;
						if (cStartData.CodePlanName == "EBL")
						{
							i_level = cStartData.NoOfEquipLevels - 5;
							// The EBL checks come before the T checks, so a setting that starts
							// with T and contains EBL is handled as an EBL setting. With 6 levels
							// i_level is 1 and k2, k4, k5 and k6 are compared with rk1 to rk4.
							if (s_relsetup == "EBL")
							{
								s_where = " ('" + dr["k" + (i_level + 1).ToString()].ToString() + 
									"' like p.rk1 " + " and " + "'" + dr["k" + (i_level + 3).ToString()].ToString() + 
                                    "' like p.rk2 " + " and " + "'" + dr["k" + (i_level + 4).ToString()].ToString() + 
                                    "' like p.rk3 " + " and " + "'" + dr["k" + (i_level + 5).ToString()].ToString() +
									"' like p.rk4) ";
							}
							else if (s_relsetup.IndexOf("EBL") > -1 && s_relsetup.Length > 3)
							{
								// Any longer setting containing EBL adds a match of the related
								// code against rel_kode to the four key tests.
								s_where = " ('" + dr["k" + (i_level + 1).ToString()].ToString() + 
									"' like p.rk1 " + " and " + "'" + dr["k" + (i_level + 3).ToString()].ToString() + 
                                    "' like p.rk2 " + " and " + "'" + dr["k" + (i_level + 4).ToString()].ToString() + 
                                    "' like p.rk3 " + " and " + "'" + dr["k" + (i_level + 5).ToString()].ToString() +
									"' like p.rk4 " + " and " + "'" + EscapeSqlText(s_relcode) +
									"' like p.rel_kode) ";
							}
							else if (s_relsetup == "T")
							{
								// An empty type is replaced by a filler value so the literal in
								// the clause is never empty.
								if (s_typeid.Length == 0)
									s_typeid = "XXXXXXX";
                                s_where = " ('" + s_typeid + "' like p.rk1) ";
							}
							else if (s_relsetup.Length > 1 && s_relsetup.Substring(0, 1) == "T")
							{
								// A setting longer than one character starting with T matches the
								// type and also the related code.
								if (s_typeid.Length == 0)
									s_typeid = "XXXXXXX";
								s_where = " ('" + EscapeSqlText(s_typeid) + "' like p.rk1 and '" + EscapeSqlText(s_relcode) +
									"' like p.rel_kode) ";
							}
							else if (s_relsetup == null || s_relsetup.Length == 0)
							{
								// An empty setting gives no restriction at all; any other
								// unmatched setting keeps the no-match clause.
								s_where = " 1 = 1 ";
							}
						}
						else 
						{
                            // Outside the EBL code plan only the type-based settings and the empty
                            // setting are handled.
                            if (s_relsetup == "T")
							{
								if (s_typeid.Length == 0)
									s_typeid = "XXXXXXX";
								s_where = " ('" + s_typeid + "' like p.rk1) ";
							}
                            else if (s_relsetup.Length > 1 && s_relsetup.Substring(0, 1) == "T")
							{
								if (s_typeid.Length == 0)
									s_typeid = "XXXXXXX";
								s_where = " ('" + EscapeSqlText(s_typeid) + "' like p.rk1 and '" + EscapeSqlText(s_relcode) +
									"' like p.rel_kode) ";
							}
							else if (s_relsetup == null || s_relsetup.Length == 0)
							{
								s_where = " 1 = 1 ";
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
				cUserMessage.ShowMessage(ex.Message);
			}
			return s_where;
		}
		
		/// <summary>
		/// Get codes related to specific object 
		/// specifik objekt i utstyrshierarkiet 
		/// </summary>
		/// <param name="conn">
		/// Active database connection</param>
		/// <param name="s_objid">
		/// Object to find codes for</param>
		/// <param name="ds_values">
		/// Row with further specifications (objectid, kode)</param>
		/// <param name="s_table">
		/// Which table to search from</param>
		/// <param name="i_rellevel">
		/// number of levels forward (negative) or downward (positive) in equipmenthierarchy</param>
		public static string GetCodesForEquipment(cDBConn conn, ref DataSet ds, string s_objid, 
			DataSet ds_values, string s_table, int i_rellevel)
		{
			// Returns the status string of the last database call; rows go into ds, which every
			// recursive call shares.
			string s_retur = "OK";

			try 
			{
				// Get basic level relation
				if (s_objid == null || s_objid.Length == 0)
				{
					// Without an explicit object, the objid of a t119feil row in ds_values is used
					// instead.
					if (ds_values != null && ds_values.Tables.Count > 0)
					{
                        if (ds_values.Tables[0].TableName.ToLower() == "t119feil")
						{
							s_objid = ds_values.Tables[0].Rows[0]["objid"].ToString();
						}
					}
				}

				if (s_objid != null && s_objid.Length > 0)
				{
					// Level 0 loads approved codes (godkjent J or F) for this object only; any
					// s_table other than the two below runs no query and returns "OK".
					if (i_rellevel == 0)		// Search among current object
					{
						string s_sql = "";
						string s_where;
                        if (s_table.ToLower() == "t116feilmode")
						{
							s_where = RelCodeWhere(conn, s_objid, null, cStartData.DefectModeRelation);
							if (s_where.Length > 0)
							{
                                // The || operator joins code and description, so code X1 with
                                // description Leak shows as "X1 - Leak"; LangSuffix picks the
                                // description column for the current language.
                                s_sql = "select kode, kode || ' - ' || beskrivelse_" + cStartData.LangSuffix +
                                     " beskrivelse from t116feilmode where kode in (select p.kode from " +
                                     "t171koder_utstyr p where p.kodetype = 'FM' and " +
									 RelCodeWhere(conn, s_objid, null, cStartData.DefectModeRelation) + 
									") and godkjent in ('J','F')";
							}
							else 
							{
                                s_sql = "select kode, kode || ' - ' || beskrivelse_" + cStartData.LangSuffix + " beskrivelse from " +
                                    "t116feilmode where godkjent in ('J','F')";
							}
                            s_retur = conn.GetDataSet(ref ds, "t116feilmode", s_sql);
						}
                        else if (s_table.ToLower() == "t117feilaarsak")
						{
							// The failure mode for cause matching comes from the first row of
							// ds_values when one is given.
							string s_failuremode = (ds_values != null && ds_values.Tables.Count > 0) ? ds_values.Tables[0].Rows[0]["feilmodus"].ToString() : null;
							s_where = RelCodeWhere(conn, s_objid, s_failuremode, cStartData.DefectCauseRelation);
							if (s_where.Length > 0)
							{
                                s_sql = "select kode, kode || ' - ' || beskrivelse_" + cStartData.LangSuffix + " beskrivelse from " +
                                    "t117feilaarsak where kode in (select p.kode from t171koder_utstyr" + 
                                    " p where p.kodetype = 'FA' and " +
									RelCodeWhere(conn, s_objid, s_failuremode, cStartData.DefectCauseRelation) + 
									") and godkjent in ('J','F')";
							}
							else 
							{
                                s_sql = "select kode, kode || ' - ' || beskrivelse_" + cStartData.LangSuffix + 
                                    " beskrivelse from t117feilaarsak where godkjent in ('J','F')";
							}
                            s_retur = conn.GetDataSet(ref ds, "t117feilaarsak", s_sql);
						}
						if (s_retur != "OK")
						{
							throw new cDBException(s_retur);
						}
					}
					else if (i_rellevel < 0)
					{
						// Each step moves to the id that cEquipment.GetParent returns and raises
						// the level by one, so -2 loads the codes of the grandparent at level 0.
						s_retur = GetCodesForEquipment(conn, ref ds, cEquipment.GetParent(conn, s_objid), ds_values, 
							s_table, i_rellevel + 1);
						if (s_retur != "OK")
						{
							throw new cDBException(s_retur);
						}
					}
					else if (i_rellevel > 0)
					{
						DataSet ds2 = new DataSet();
						// Positive levels never load the object's own codes, only those of its
						// descendants.
						s_retur = conn.GetDataSet(ref ds2, "utstyr", 
							"select objid from utstyr where parent_objid = " + s_objid);
						if (s_retur != "OK")
						{
							throw new cDBException(s_retur);
						}
						if (ds2.Tables[0] != null)
						{
							// Each child is loaded at level 0, and for levels above 1 the child is
							// searched again one level lower. With level 2, children are loaded
							// here and each child's level 1 call loads the grandchildren, so level
							// n covers descendants 1 to n deep.
							foreach (DataRow dr in ds2.Tables[0].Rows)
							{
								s_retur = GetCodesForEquipment(conn, ref ds, JTLib.cFunctions.ObjectIdToString(dr["objid"]), 
									ds_values, s_table, 0);
								if (s_retur != "OK")
								{
									throw new cDBException(s_retur);
								}
								if (i_rellevel > 1)
								{
									s_retur = GetCodesForEquipment(conn, ref ds, JTLib.cFunctions.ObjectIdToString(dr["objid"]), 
										ds_values, s_table, i_rellevel - 1);
									if (s_retur != "OK")
									{
										throw new cDBException(s_retur);
									}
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
				cUserMessage.ShowMessage(ex.Message);
			}
			return s_retur;
		}


		/// <summary>
		/// Selection on basis of equipment hierarchy identified by objectid
		/// </summary>
		/// <param name="s_reltype">
		/// Rules for selection</param>
		/// <param name="s_kodetype">
		/// Table</param>
		/// <param name="s_obj">
		/// Equipment selected</param>
		/// <param name="s_relkode">
		/// Relation code (faultmode for faultcause)</param>
		/// <returns>
		/// where-statement for a selection</returns>
		private static string RelCodeWhere(string s_reltype, string s_kodetype, 
			string s_obj, string s_relkode)
		{
			string s_where = "";
			// Builds a subquery returning kode values, with t171koder_utstyr as ku, for use inside
			// "kode in (...)" by CodesRelWhere.
			if (s_reltype.Contains("EBL"))
			{
				s_where = "select kode from t171koder_utstyr ku, " + 
					"utstyr u where u.objid = " + s_obj + 
					" and kodetype = '" + s_kodetype + "'";
				// For N levels the keys are k(N-4), k(N-2), k(N-1) and k(N); a level count outside
				// 6 to 10 adds no key tests, so every row of the code type is returned.
				if (cStartData.NoOfEquipLevels == 6)
				{
					s_where +=	" and u.k2 like ku.rk1 and u.k4 like ku.rk2 " +
						"and u.k5 like ku.rk3 and u.k6 like ku.rk4";
				}
				else if (cStartData.NoOfEquipLevels == 7)
				{
					s_where +=	" and u.k3 like ku.rk1 and u.k5 like ku.rk2 " +
						"and u.k6 like ku.rk3 and u.k7 like ku.rk4";
				}
				else if (cStartData.NoOfEquipLevels == 8)
				{
					s_where +=	" and u.k4 like ku.rk1 and u.k6 like ku.rk2 " +
						"and u.k7 like ku.rk3 and u.k8 like ku.rk4";					
				}
				else if (cStartData.NoOfEquipLevels == 9)
				{
					s_where +=	" and u.k5 like ku.rk1 and u.k7 like ku.rk2 " +
						"and u.k8 like ku.rk3 and u.k9 like ku.rk4";					
				}
				else if (cStartData.NoOfEquipLevels == 10)
				{
					s_where +=	" and u.k6 like ku.rk1 and u.k8 like ku.rk2 " +
						"and u.k9 like ku.rk3 and u.k10 like ku.rk4";					
				}
			}	
			else 
			{
				// Without the EBL setting, rows are filtered only by code type and related code,
				// and with no related code there is no restriction.
				if (s_relkode != null && s_relkode.Length > 0)
				{
					s_where = "select kode from t171koder_utstyr ku " +
						"where kodetype = '" + s_kodetype + "'";
				}
				else 
				{
					s_where = "1 = 1";
				}
			}
			// Appended to either subquery; an EBL subquery with no related code keeps every
			// rel_kode.
			if (s_relkode != null && s_relkode.Length > 0)
			{
				s_where += " and '" + EscapeSqlText(s_relkode) + "' like ku.rel_kode";
			}
			return s_where;
		}


		/// <summary>
		/// Relcodewhere generates a specific where-statements for codesrelations
		/// </summary>
		/// <param name="s_fieldname">
		/// Elementary fieldname in detailwindow</param>
		/// <param name="dr">
		/// Row to find relationships of</param>
		/// <returns>
		/// Return where statement</returns>
		public static string CodesRelWhere(string s_fieldname, DataRow dr)
		{
			// A missing row means no restriction; otherwise the result is either "1 = 1" or " kode
			// in (subquery)".
			string s_where = "";
			string s_objid="0";
			if (dr != null)
			{
				if (dr.Table.Columns.Contains("objid"))
				{
					s_objid = dr["objid"].ToString();
				}
				// An absent or empty objid becomes 0 so the u.objid test in the subquery stays
				// valid SQL.
				if (s_objid.Length == 0)
				{
					s_objid = "0";
				}
				string s_relcode = "";
				string s_rel = "";
                if (s_fieldname.ToLower() == "funksjon")
                {
                    s_rel = JTLib.cStartData.GetJTParameter("FunctionRelation");
                    s_where = RelCodeWhere(s_rel, "FU", s_objid, s_relcode);
                }
                else if (s_fieldname.ToLower() == "funkfeil")
                {
                    s_rel = JTLib.cStartData.GetJTParameter("FuncDefRelation");
                    // Function failures are tied to the row's function code only when the
                    // FuncDefRelation setting contains FU.
                    if (s_rel.Contains("FU"))
                    {
                        s_relcode = dr["funksjon"].ToString();
                    }
                    s_where = RelCodeWhere(s_rel, "FF", s_objid, s_relcode);
                }
                else if (s_fieldname.ToLower() == "feilmode" || s_fieldname.ToLower() == "feilmodus")
                {
                    s_rel = JTLib.cStartData.GetJTParameter("DefectModeRelation");
                    s_where = RelCodeWhere(s_rel, "FM", s_objid, s_relcode);
                }
                else if (s_fieldname.ToLower() == "feilaarsak")
                {
                    s_rel = JTLib.cStartData.GetJTParameter("DefectCauseRelation");
                    // When the DefectCauseRelation setting contains FM, the cause is tied to the
                    // row's failure mode, read from feilmode or else feilmodus.
                    if (s_rel.Contains("FM"))
                    {
                        if (dr.Table.Columns.Contains("feilmode"))
                        {
                            s_relcode = dr["feilmode"].ToString();
                        }
                        else if (dr.Table.Columns.Contains("feilmodus"))
                        {
                            s_relcode = dr["feilmodus"].ToString();
                        }
                    }
                    s_where = RelCodeWhere(s_rel, "FA", s_objid, s_relcode);
                }
				// "1 = 1" is passed through unchanged because it is already a full condition, not
				// a subquery.
				if (s_where == "1 = 1")
				{
					// No translation needed - return value
				}
				else 
				{
                    // For FM under EBL with 6 levels and objid 42, this gives " kode in (select
                    // kode from t171koder_utstyr ku, utstyr u where u.objid = 42 and kodetype =
                    // 'FM' and u.k2 like ku.rk1 and u.k4 like ku.rk2 and u.k5 like ku.rk3 and u.k6
                    // like ku.rk4)".
                    s_where = " kode in (" + s_where + ")";
				}
			}
			else 
			{
				s_where = "1 = 1";
			}
			return s_where;
		}
	}
}
