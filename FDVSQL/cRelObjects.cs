/*
 * Resolves the object on the other end of a relation row. The caller gives a relation table name,
 * a parent-type code and the row, and gets back the related DataRow plus the table it came from.
 * RelTable tells whether a table name counts as a relation table. GetRelObjects_Old runs a
 * specific query per parent type. GetRelObjects maps most cases to an object type and id and hands
 * them to cObject.GetObjectData; it queries t110dok_dokument directly only for document lookups.
 * SqlText quotes values that are pasted into those SQL strings.
 */
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVSQL;
using FDVLib;

namespace FDVSQL
{
	public class cRelObjects  
	{
		/// <summary>
		/// Doubles single quotes so a value stays one literal inside '...'; AB'C becomes AB''C. A
		/// DBNull value becomes an empty string.
		/// </summary>
		private static string SqlText(object value)
		{
			return value.ToString().Replace("'", "''");
		}

		/// <summary>
		/// Each test upper-cases the name first, so matching ignores case. The length guard before
		/// each Substring keeps short names from throwing; "OBJ" fails the first test instead of
		/// raising.
		/// </summary>
		public static bool RelTable(string s_tablename)
		{
			if(s_tablename.Length > 9 && s_tablename.ToUpper().Substring(0, 10) == "OBJEKT_REL")
			{
				return true;
			}
			if(s_tablename.Length > 11 && s_tablename.ToUpper().Substring(0, 12) == "T132DOK_JOBB")
			{
				return true;
			}
			if(s_tablename.Length > 11 && s_tablename.ToUpper().Substring(0, 12) == "T168RCM_JOBB")
			{
				return true;
			}
			if(s_tablename.Length > 13 && s_tablename.ToUpper().Substring(0, 14) == "T114DOK_UTSTYR")
			{
				return true;
			}
			if(s_tablename.Length > 10 && s_tablename.ToUpper().Substring(0, 11) == "T121FEILJOB")
			{
				return true;
			}
			// StartsWith needs no length guard, so "t186" alone already matches.
			if(s_tablename.ToUpper().StartsWith("T186"))
			{
				return true;
			}
			if(s_tablename.Length > 16 && s_tablename.ToUpper().Substring(0, 17) == "REL_RCM_OBJEKT_EQ")
			{
				return true;
			}
			// These two tests and the next one need an exact match. "T45RESERVE_DEL" therefore
			// returns false, since it matches no rule below either.
			if(s_tablename.ToUpper() == ("T135RESSURSER_PLANNED") || s_tablename.ToUpper() == "T135RESSURSER_USED")
			{
				return true;
			}
			if(s_tablename.ToUpper() == "T45RESERVE_DEL_PA_LAGER")
			{
				return true;
			}
			// These last three tests accept the text anywhere in the name, not only as a prefix.
			if(s_tablename.ToUpper().IndexOf("T73REL_JOBBSPES") > -1)
			{
				return true;
			}
			if(s_tablename.ToUpper().IndexOf("OBJRELASJONER") > -1)
			{
				return true;
			}
			if(s_tablename.ToUpper().IndexOf("T231JOBB_REL") > -1)
			{
				return true;
			}
			return false;
		}
		/// <summary>
		/// Runs one query per parent type into ds_temp and returns that table's first row and name.
		/// It returns null when nothing matches or a DatabaseException occurs.
		/// </summary>
		public static DataRow GetRelObjects_Old(DatabaseHandler conn, string s_table, string s_parenttype, DataRow drow, 
			out string s_tablename) 
		{

			string	s_message = "OK";
			DataRow row = null;
			s_tablename = null;

			DataSet ds_temp = new DataSet();

			try 
			{
				if(s_parenttype != null && s_table != null)
				{
					// Job parent types read the job plan directly and set row and s_tablename
					// here. ds_temp stays empty, so the final check keeps these values.
					if(s_parenttype == "DEF_JOBB" || s_parenttype == "DEF_KORR" || s_parenttype == "NC_JOBB") 
					{
						cJobPlan oJobPlan = new cJobPlan(conn);
						oJobPlan.GetObjectJobPlanData(cFunctions.ObjectIdToString(drow["j_objectid"]));

						if(oJobPlan.DSObject.Tables["t100jobbplan"].Rows.Count > 0) 
						{
							row = oJobPlan.DSObject.Tables["t100jobbplan"].Rows[0];
							s_tablename  = "t100jobbplan";
						}

						oJobPlan.Dispose();
					}
					else if(s_parenttype.Length > 9 && s_parenttype.Substring(5,5) == "SERIE") 
					{
						// Reached when characters 5 to 9 of the parent type read "SERIE". Only
						// OBJEKT_REL tables trigger a lookup; any other table returns null.
						if(s_table.Length > 9 && s_table.ToUpper().Substring(0, 10) == "OBJEKT_REL")
						{
							s_message = cDocument.DocObjectSearch(conn, ref ds_temp, drow["objectid2"].ToString());
							if (s_message != "OK") 
							{
								throw new DatabaseException(s_message);
							}
						}
					}
					else if(s_parenttype.Length > 6 && s_parenttype.Substring(0, 6) == "IMGREL") 
					{
						// OBJEKT_REL_TEKST is tested before OBJEKT_REL because the shorter name is
						// a prefix of the longer one and would otherwise catch it.
						if(s_table.Length > 15 && s_table.ToUpper().Substring(0, 16) == "OBJEKT_REL_TEKST")
						{
							s_message = cDocument.DocObjectSearch(conn, ref ds_temp, drow["kode_2"].ToString());
							if (s_message != "OK") 
							{
								throw new DatabaseException(s_message);
							}
						}
						else if(s_table.Length > 9 && s_table.ToUpper().Substring(0, 10) == "OBJEKT_REL")
						{
							s_message = cDocument.DocObjectSearch(conn, ref ds_temp, drow["objectid2"].ToString());
							if (s_message != "OK") 
							{
								throw new DatabaseException(s_message);
							}
						}	
						else 
						{
							// For any other table, the document is found by dok_ref and rev taken
							// from the relation row.
							s_message = conn.GetDataSet(ds_temp, "t110dok_dokument", cDocument.DocSelectText +
								" and (dok_ref = '" + SqlText(drow["dok_ref"]) + "' and rev = '" + SqlText(drow["rev"]) + "')");

							if (s_message != "OK") 
							{
								throw new DatabaseException(s_message);
							}
						}
					}
					else if(s_parenttype.Length > 6 && s_parenttype.Substring(0, 6) == "DOCREL") 
					{
						if(s_table.Length > 15 && s_table.ToUpper().Substring(0, 16) == "OBJEKT_REL_TEKST")
						{
							s_message = cDocument.DocObjectSearch(conn, ref ds_temp, drow["kode_2"].ToString());
							if (s_message != "OK") 
							{
								throw new DatabaseException(s_message);
							}
						}
						else if(s_table.Length > 9 && s_table.ToUpper().Substring(0, 10) == "OBJEKT_REL")
						{
							s_message = cDocument.DocObjectSearch(conn, ref ds_temp, drow["objectid2"].ToString());
							if (s_message != "OK") 
							{
								throw new DatabaseException(s_message);
							}
						}
						else 
						{
							// With the REVISJON module active, the rev filter is dropped and any
							// revision of dok_ref may come back first.
							if(!cStartData.CheckModule("REVISJON"))
							{
								s_message = conn.GetDataSet(ds_temp, "t110dok_dokument", cDocument.DocSelectText +
									" and (dok_ref = '" + SqlText(drow["dok_ref"]) + "' and rev = '" + SqlText(drow["rev"]) + "')");
							}
							else
							{
								s_message = conn.GetDataSet(ds_temp, "t110dok_dokument", cDocument.DocSelectText +
									" and (dok_ref = '" + SqlText(drow["dok_ref"]) + "')");								
							}

							if (s_message != "OK") 
							{
								throw new DatabaseException(s_message);
							}
						}
					}
					else if(s_parenttype.Length > 6 && s_parenttype.Substring(0, 6) == "JOBREL") 
					{
						s_message = conn.GetDataSet(ds_temp, "t24jobb_historikk", cJob.JobSelect +
							" where objectid = " + cFunctions.ObjectIdToString(drow["objectid"]));

						if (s_message != "OK") 
						{
							throw new DatabaseException(s_message);
						}
					}
					else if(s_parenttype == "JSREL_A") 
					{
						s_message = conn.GetDataSet(ds_temp, "t29jobb_spesifikasjon", cJobSpes.JobSpesSelect +
							" where objectid = " + cFunctions.ObjectIdToString(drow["objectid_b"]));

						if (s_message != "OK") 
						{
							throw new DatabaseException(s_message);
						}
					}
					else if(s_parenttype == "JSREL_B") 
					{
						s_message = conn.GetDataSet(ds_temp, "t29jobb_spesifikasjon", cJobSpes.JobSpesSelect +
							" where objectid = " + cFunctions.ObjectIdToString(drow["objectid_a"]));

						if (s_message != "OK") 
						{
							throw new DatabaseException(s_message);
						}
					}
					else if(s_parenttype == "JS_RCM") 
					{
						s_message = conn.GetDataSet(ds_temp, "t29jobb_spesifikasjon", cJobSpes.JobSpesSelect +
							" where objectid = " + cFunctions.ObjectIdToString(drow["objectid"]));

						if (s_message != "OK") 
						{
							throw new DatabaseException(s_message);
						}
					}
					else if(s_parenttype == "RCM_JS") 
					{
						s_message = conn.GetDataSet(ds_temp, "t163rcm_analyse", cAnalysis.Select_t163rcm_analyse +
							" where analyse_id = " + cFunctions.ObjectIdToString(drow["analyse_id"]));

						if (s_message != "OK") 
						{
							throw new DatabaseException(s_message);
						}
					}
					else if(s_parenttype.Length > 6 && s_parenttype.Substring(0, 6) == "EQUREL") 
					{
						s_message = conn.GetDataSet(ds_temp, "utstyr", WELDEBEX.cEquipment.EquipmentSelect +
							" where objid = " + cFunctions.ObjectIdToString(drow["objid"]));

						if (s_message != "OK") 
						{
							throw new DatabaseException(s_message);
						}
					}
					else if(s_parenttype.Length > 5 && s_parenttype.Substring(0, 6) == "RCM_EQ") 
					{
						// This test uses Length > 5, so an exact "RCM_EQ" matches. The prefix
						// tests guarded by Length > 6 need at least one more character, so a bare
						// "JOBREL" matches nothing.
						s_message = conn.GetDataSet(ds_temp, "t163rcm_analyse", cAnalysis.Select_t163rcm_analyse +
							" where analyse_id = " + cFunctions.ObjectIdToString(drow["analyse_id"]));

						if (s_message != "OK") 
						{
							throw new DatabaseException(s_message);
						}
					}
					else if(s_parenttype == "ART_PLANNED_S" || s_parenttype == "ART_USED_S") 
					{
						s_message = conn.GetDataSet(ds_temp, "t24jobb_historikk", cJob.JobSelect + 
							" where objectid = " + cFunctions.ObjectIdToString(drow["objectid"]));

						if (s_message != "OK") 
						{
							throw new DatabaseException(s_message);
						}
					}
					else if(s_parenttype == "ANMODNREL") 
					{
						s_message = conn.GetDataSet(ds_temp, "t09bestilling", cRelTables.Select_t09bestilling + 
							" where bestref_k = '" + SqlText(drow["kode_2"]) + "'");

						if (s_message != "OK") 
						{
							throw new DatabaseException(s_message);
						}
					}
					else if(s_parenttype == "BESTORDERREL") 
					{
						s_message = conn.GetDataSet(ds_temp, "t09bestilling", cRelTables.Select_t09bestilling + 
							" where bestref_k = '" + SqlText(drow["kode_1"]) + "'");

						if (s_message != "OK") 
						{
							throw new DatabaseException(s_message);
						}
					}
					else if(s_parenttype == "RESONSTORE") 
					{
						s_message = conn.GetDataSet(ds_temp, "t45reserve_del", cRelTables.Select_t45reserve_del + 
							" where resdel_k = '" + SqlText(drow["resdel_k"]) + "'");

						if (s_message != "OK") 
						{
							throw new DatabaseException(s_message);
						}
					}
				}
				else if(s_parenttype == null && s_table != null) 
				{
					// With no parent type, the table name alone decides, compared in lower case.
					if(s_table.ToLower() == "t121feiljob") 
					{
						s_message = conn.GetDataSet(ds_temp, "t24jobb_historikk", cJob.JobSelect +
							" where objectid = " + cFunctions.ObjectIdToString(drow["j_objectid"]));

						if (s_message != "OK") 
						{
							throw new DatabaseException(s_message);
						}
					}
					else if(s_table.ToLower() == "t73rel_jobbspes")
					{
						s_message = conn.GetDataSet(ds_temp, "t29jobb_spesifikasjon", cJobSpes.JobSpesSelect +
							" where objectid = " + cFunctions.ObjectIdToString(drow["objectid_b"]));

						if (s_message != "OK") 
						{
							throw new DatabaseException(s_message);
						}
					}
				}

				// Only the first row of the first table counts, even if the query returned more.
				if (ds_temp.Tables.Count > 0 && ds_temp.Tables[0].Rows.Count > 0) 
				{
					s_tablename = ds_temp.Tables[0].TableName;
					row = ds_temp.Tables[0].Rows[0];			
				}
			}
			catch (DatabaseException)
			{
			}
			// A DatabaseException is swallowed and null returned; any other exception, such as a
			// missing column, reaches the caller.
			return row;
		}
		/// <summary>
		/// Works out s_objecttype and s_objectid from the parent type and hands the lookup to
		/// cObject.GetObjectData. Document relations of DOCREL or IMGREL type on a table that is
		/// not an OBJEKT_REL table are the exception: they query t110dok_dokument into ds_temp
		/// directly. When neither branch applies, GetObjectData is still called with empty strings.
		/// </summary>
		public static DataRow GetRelObjects(DatabaseHandler conn, string s_table, string s_parenttype, DataRow drow, 
											out string s_tablename) 
		{
			string	s_message = "OK";
			DataRow row = null;
			s_tablename = null;
			string s_objecttype = "";
			string s_objectid = "";

			DataSet ds_temp = new DataSet();

			try 
			{
				if(s_parenttype != null && s_table != null)
				{
					if(s_parenttype == "DEF_JOBB" || s_parenttype == "DEF_KORR" || s_parenttype == "NC_JOBB") 
					{
						s_objecttype = "J";
						s_objectid = drow["j_objectid"].ToString();
					}
					else if(s_parenttype.Length > 9 && s_parenttype.Substring(5,5) == "SERIE") 
					{
						// Characters 5 to 9 are tested, as in GetRelObjects_Old. This branch comes
						// before the IMGREL/DOCREL test, so its order decides which one wins.
						s_objecttype = "D";
						s_objectid = drow["objectid2"].ToString();
					}
					else if((s_parenttype.Length > 5 && s_parenttype.Substring(0, 6) == "IMGREL") ||
							(s_parenttype.Length > 5 && s_parenttype.Substring(0, 6) == "DOCREL"))
					{
						// DOCREL_D types read the relation from the first side: kode_1 or
						// objectid1, with the type taken from reltype. Other IMGREL/DOCREL types
						// read the second side.
						if(s_parenttype == "DOCREL_D" || s_parenttype == "DOCREL_D_T")
						{
							if(s_table.Length > 15 && s_table.ToUpper().Substring(0, 16) == "OBJEKT_REL_TEKST")
							{
								// Prefix tests run before the suffix tests, so "RESDEL_DOC" gives
								// RESDEL through its prefix. An unmatched reltype gives a null
								// object type.
								s_objectid = drow["kode_1"].ToString();
								string s_org_type = drow["reltype"].ToString();

								if(s_org_type.StartsWith("RESDEL"))
								{
									s_objecttype = "RESDEL";
								}
								else if(s_org_type.StartsWith("ANM"))
								{
									s_objecttype = "ANMODN";
								}
								else if(s_org_type.StartsWith("BO"))
								{
									s_objecttype = "BESTORDER";
								}
								else if(s_org_type.StartsWith("PARKOBJ"))
								{
									s_objecttype = "PARKOBJ";
								}
								else if(s_org_type.StartsWith("TOOL_DOC"))
								{
									s_objecttype = "TOOL";
								}
								else if(s_org_type.EndsWith("_DOC"))
								{
									// Strips the suffix, so a reltype "XYZ_DOC" gives "XYZ" and
									// "XYZ_IMAGE" gives "XYZ".
									s_objecttype = s_org_type.Replace("_DOC", "");
								}
								else if(s_org_type.EndsWith("_IMAGE"))
								{
									s_objecttype = s_org_type.Replace("_IMAGE", "");
								}
								else
								{
									s_objecttype = null;
								}
							}
							else if(s_table.Length > 9 && s_table.ToUpper().Substring(0, 10) == "OBJEKT_REL")
							{
								// For OBJEKT_REL rows, only the ANA, DEF and TEK prefixes map to a
								// type; any other reltype gives null.
								s_objectid = drow["objectid1"].ToString();
								string s_org_type = drow["reltype"].ToString();

								if(s_org_type.StartsWith("ANA"))
								{
									s_objecttype = "ANALYSE";
								}
								else if(s_org_type.StartsWith("DEF"))
								{
									s_objecttype = "F";
								}
								else if(s_org_type.StartsWith("TEK"))
								{
									s_objecttype = "EXTOBJ";
								}
								else
								{
									s_objecttype = null;
								}
							}
						}
						else
						{
							s_objecttype = "D";
							if(s_table.Length > 15 && s_table.ToUpper().Substring(0, 16) == "OBJEKT_REL_TEKST")
							{
								s_objectid = drow["kode_2"].ToString();
								s_objecttype = null;
							}
							else if(s_table.Length > 9 && s_table.ToUpper().Substring(0, 10) == "OBJEKT_REL")
							{
								// Tables in the OBJEKT_REL family may carry either objectid2 or
								// kode_2. Without either column, the id stays empty.
								if(drow.Table.Columns.Contains("objectid2"))
								{
									s_objectid = drow["objectid2"].ToString();
								}
								else if(drow.Table.Columns.Contains("kode_2"))
								{
									s_objectid = drow["kode_2"].ToString();
								}
								s_objecttype = null;
							}	
							else
							{
								s_objecttype = "";
								// Only this path fills ds_temp; every other path leaves it empty
								// and falls through to GetObjectData.
								if(s_parenttype.Length > 6 && s_parenttype.Substring(0, 6) == "DOCREL") 
								{
									if(!cStartData.CheckModule("REVISJON"))
									{
										// When dyn_knytning is "J", all revisions of dok_ref are
										// read in descending rev order, so the first row is the
										// highest rev value.
										if(drow.Table.Columns.Contains("dyn_knytning") && drow["dyn_knytning"].ToString() == "J")
										{
											s_message = conn.GetDataSet(ds_temp, "t110dok_dokument", cDocument.DocSelectText +
												" and (dok_ref = '" + SqlText(drow["dok_ref"]) + "') order by rev desc");
										}
										else
										{											
											s_message = conn.GetDataSet(ds_temp, "t110dok_dokument", cDocument.DocSelectText +
												" and (dok_ref = '" + SqlText(drow["dok_ref"]) + "' and rev = '" + SqlText(drow["rev"]) + "')");
										}
									}
									else
									{
										// With the REVISJON module on, rows match on dok_ref
										// alone, with no rev filter or ordering.
										s_message = conn.GetDataSet(ds_temp, "t110dok_dokument", cDocument.DocSelectText +
											" and (dok_ref = '" + SqlText(drow["dok_ref"]) + "')");
									}

									if (s_message != "OK") 
									{
										throw new DatabaseException(s_message);
									}
								}
								else
								{
									s_message = conn.GetDataSet(ds_temp, "t110dok_dokument", cDocument.DocSelectText +
										" and (dok_ref = '" + SqlText(drow["dok_ref"]) + "' and rev = '" + SqlText(drow["rev"]) + "')");

									if (s_message != "OK") 
									{
										throw new DatabaseException(s_message);
									}
								}
							}
						}
					}
					else if(s_parenttype.Length > 6 && s_parenttype.Substring(0, 6) == "JOBREL") 
					{
						// The same objectid column can point at a job specification or a job; the
						// object table lookup decides between JS and J.
						if(cObject.GetObjectTable(conn, drow["objectid"].ToString()).ToLower() == "t29jobb_spesifikasjon")
						{
							s_objecttype = "JS";
						}
						else
						{
							s_objecttype = "J";
						}

						s_objectid = drow["objectid"].ToString();
					}
					else if(s_parenttype == "UTS_REL") 
					{
						s_objecttype = "U";
						s_objectid = drow["rel_objid"].ToString();
					}
					else if(s_parenttype == "JSREL_A") 
					{
						s_objecttype = "JS";
						s_objectid = drow["objectid_b"].ToString();
					}
					else if(s_parenttype == "JSREL_B") 
					{
						s_objecttype = "JS";
						s_objectid = drow["objectid_a"].ToString();
					}
					else if(s_parenttype == "JS_RCM" || s_parenttype == "ART_ARTJS") 
					{
						s_objecttype = "JS";
						s_objectid = drow["objectid"].ToString();
					}
					else if(s_parenttype == "RCM_JS") 
					{
						s_objecttype = "ANALYSE";
						s_objectid = drow["analyse_id"].ToString();
					}
					else if(s_parenttype.Length > 6 && s_parenttype.Substring(0, 6) == "EQUREL") 
					{
						s_objecttype = "U";
						s_objectid = drow["objid"].ToString();
					}
					else if(s_parenttype.Length > 5 && s_parenttype.Substring(0, 6) == "RCM_EQ") 
					{
						s_objecttype = "ANALYSE";
						s_objectid = drow["analyse_id"].ToString();
					}
					else if(s_parenttype == "ART_PLANNED_S" || s_parenttype == "ART_USED_S") 
					{
						s_objecttype = "J";
						s_objectid = drow["objectid"].ToString();
					}
					else if(s_parenttype == "ANMODNREL") 
					{
						s_objecttype = "ANMODN";
						s_objectid = drow["kode_2"].ToString();
					}
					else if(s_parenttype == "BESTORDERREL") 
					{
						s_objecttype = "BESTORDER";
						s_objectid = drow["kode_1"].ToString();
					}
					else if(s_parenttype == "RESONSTORE") 
					{
						s_objecttype = "RESDEL";
						s_objectid = drow["resdel_k"].ToString();
					}
				}
				else if(s_parenttype == null && s_table != null) 
				{
					// These are the cases with no parent type, keyed on the table name in lower
					// case. t231jobb_rel here reads b_objectid.
					if(s_table.ToLower() == "t121feiljob") 
					{
						s_objecttype = "J";
						s_objectid = drow["j_objectid"].ToString();
					}
					else if(s_table.ToLower() == "t73rel_jobbspes")
					{
						s_objecttype = "JS";
						s_objectid = drow["objectid_b"].ToString();
					}
					else if(s_table.ToLower() == "t231jobb_rel")
					{
						s_objecttype = "J";
						s_objectid = drow["b_objectid"].ToString();
					}
				}

				// A document found above wins; otherwise GetObjectData fetches by id and type.
				if (ds_temp.Tables.Count > 0 && ds_temp.Tables[0].Rows.Count > 0) 
				{
					s_tablename = ds_temp.Tables[0].TableName;
					row = ds_temp.Tables[0].Rows[0];			
				}
				else
				{
					DataRow drow1 = null;
					// GetObjectData fills drow1 through ref, and its return value becomes the
					// table name.
					s_tablename = cObject.GetObjectData(conn, s_objectid, ref drow1, true, s_table, s_objecttype);
					row = drow1;
				}
			}
			catch (DatabaseException)
			{
			}
			// As in GetRelObjects_Old, a DatabaseException is swallowed and null returned, while
			// any other exception reaches the caller.
			return row;
		}
		
	}
}
