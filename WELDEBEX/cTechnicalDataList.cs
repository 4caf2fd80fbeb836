/*
 * Builds a technical-data report for one equipment type, with a map of column names to header
 * text. Its columns are fixed equipment and individual fields followed by one column per technical
 * property defined for that type. The constructor first reads the property definitions, and only
 * if there are any does it build the columns and query the individuals of that type, optionally
 * limited to one owner. For each individual it then runs a further query for its property values.
 * Results are exposed through DSTechn and ColSetup; errors are shown to the user and leave them
 * partly or fully unset.
 */
using System;
using JTDBConn;
using System.Data;
using System.Collections;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
	public class cTechnicalDataList
	{
		/// <summary>
		/// Gets the table tekniskedata only when the type has at least one property definition;
		/// otherwise it holds no tables.
		/// </summary>
		private DataSet ds;
		/// <summary>
		/// Maps column name to header text; the status header is the fixed text Status rather than
		/// a looked-up message.
		/// </summary>
		private Hashtable ht_columns;

		public Hashtable ColSetup
		{
			get { return ht_columns;}
		}

		public DataSet DSTechn
		{
			get { return ds; }
		}

		/// <summary>
		/// Constructor for the technical data report.
		/// </summary>
		/// <param name="conn">An active database connection (opened and BeginTransaction).</param>
		/// <param name="a_w">An ArrayList with wherestatments.</param>
		/// <param name="a_s">Not in use.</param>
		public cTechnicalDataList(cDBConn conn, ArrayList a_w, ArrayList a_s)
		{
			string sSQL = "OK";
			try
			{
				cReportParams rp = new cReportParams(a_w, a_s);

				//This fields will be used in the query
				string sUtstyrType = "";
				// Only the type and owner parameters are used here; an empty value or % leaves the
				// variable empty, meaning no owner filter.
				if(rp.UtstyrType.Length > 0 && rp.UtstyrType != "%")
				{
					sUtstyrType = rp.UtstyrType;
				}

				string sEierTemp = "";
				if(rp.Utstyrseier.Length > 0 && rp.Utstyrseier != "%")
				{
					sEierTemp = rp.Utstyrseier;
				}


				ds = new DataSet();
				DataSet dstemp = new DataSet();
				DataTable tableT = null;
				
				//Find the technicaldata for this equipmenttype
				sSQL = conn.GetDataSet(ref dstemp, "tekn", "select ledetekst_" + cStartData.LangSuffix
					+ ", enhet, tek_nr from t136tekn_type where utstyr_k = '" + sUtstyrType.Replace("'", "''") + "' order by sortering, tek_nr");
				if(sSQL != "OK")
					throw new cDBException(sSQL);

				
				ht_columns = new Hashtable();
				tableT = new DataTable("tekniskedata");
				// As in the spare-part report, a NoOfEquipLevels of 7 adds k6 and k7 after k1 to
				// k5.
				int iNoOfLevels = cStartData.NoOfEquipLevels;

				//Defining the table that will show technical data
				if(dstemp.Tables.Count > 0 && dstemp.Tables[0].Rows.Count > 0)
				{
					tableT.Columns.Add(new DataColumn("k1",typeof(string)));
					ht_columns.Add("k1",cCommonSQL.EquipLevelPrompt(conn, "U", "1")); 
					tableT.Columns.Add(new DataColumn("k2",typeof(string)));
					ht_columns.Add("k2",cCommonSQL.EquipLevelPrompt(conn, "U", "2"));
					tableT.Columns.Add(new DataColumn("k3",typeof(string)));
					ht_columns.Add("k3",cCommonSQL.EquipLevelPrompt(conn, "U", "3"));
					tableT.Columns.Add(new DataColumn("k4",typeof(string)));
					ht_columns.Add("k4",cCommonSQL.EquipLevelPrompt(conn, "U", "4"));
					tableT.Columns.Add(new DataColumn("k5",typeof(string)));
					ht_columns.Add("k5",cCommonSQL.EquipLevelPrompt(conn, "U", "5"));
					if(iNoOfLevels > 5)
					{
						tableT.Columns.Add(new DataColumn("k6",typeof(string)));
						ht_columns.Add("k6",cCommonSQL.EquipLevelPrompt(conn, "U", "6"));
					}
					if(iNoOfLevels > 6)
					{
						tableT.Columns.Add(new DataColumn("k7",typeof(string)));
						ht_columns.Add("k7",cCommonSQL.EquipLevelPrompt(conn, "U", "7"));
					}
					if(iNoOfLevels > 7)
					{
						tableT.Columns.Add(new DataColumn("k8",typeof(string)));
						ht_columns.Add("k8",cCommonSQL.EquipLevelPrompt(conn, "U", "8"));
					}
					if(iNoOfLevels > 8)
					{
						tableT.Columns.Add(new DataColumn("k9",typeof(string)));
						ht_columns.Add("k9",cCommonSQL.EquipLevelPrompt(conn, "U", "9"));
					}
					if(iNoOfLevels > 9)
					{
						tableT.Columns.Add(new DataColumn("k10",typeof(string)));
						ht_columns.Add("k10",cCommonSQL.EquipLevelPrompt(conn, "U", "10"));
					}
					
					tableT.Columns.Add(new DataColumn("navn",typeof(string)));
					ht_columns.Add("navn",cJTApplicationText.GetUserMessage("NAME")); 
					tableT.Columns.Add(new DataColumn("driftsmerk",typeof(string)));
					ht_columns.Add("driftsmerk",cJTApplicationText.GetUserMessage("REPTAGGING"));
					tableT.Columns.Add(new DataColumn("eier",typeof(string)));
					ht_columns.Add("eier",cJTApplicationText.GetUserMessage("MLabelEier"));
					tableT.Columns.Add(new DataColumn("status",typeof(string)));
					ht_columns.Add("status","Status");
					tableT.Columns.Add(new DataColumn("fabrikat",typeof(string)));
					ht_columns.Add("fabrikat",cJTApplicationText.GetUserMessage("REPMANUFACTURE"));
					tableT.Columns.Add(new DataColumn("type_bet",typeof(string)));
					ht_columns.Add("type_bet",cJTApplicationText.GetUserMessage("REPTYPE"));
					tableT.Columns.Add(new DataColumn("serienr",typeof(string)));
					ht_columns.Add("serienr",cJTApplicationText.GetUserMessage("REPSERIALNO"));
					// fabr_aar and inst_aar are int and levetid is double, so a copied value that
					// cannot convert to those types makes the assignment throw and ends in the
					// catch below.
					tableT.Columns.Add(new DataColumn("fabr_aar",typeof(int)));
					ht_columns.Add("fabr_aar",cJTApplicationText.GetUserMessage("REPFABYEAR"));
					tableT.Columns.Add(new DataColumn("inst_aar",typeof(int)));
					ht_columns.Add("inst_aar",cJTApplicationText.GetUserMessage("REPINSTAAR"));
					tableT.Columns.Add(new DataColumn("levetid",typeof(double)));
					ht_columns.Add("levetid",cJTApplicationText.GetUserMessage("MLevetid"));

					//foreach technical data defining a column in the result table
					foreach(DataRow dr in dstemp.Tables[0].Rows)
					{
						// Each property becomes a string column named from the type, an underscore
						// and tek_nr, so type PUMP with tek_nr 3 gives PUMP_3, and a repeated
						// tek_nr would make Columns.Add throw. The header is the label, with the
						// unit in brackets when one is set, for example Effekt (kW).
						tableT.Columns.Add(new DataColumn(sUtstyrType + "_" + dr["tek_nr"].ToString(),typeof(string)));
						//Print a label and the enhet together, since the reportwriter do not support multiple headers
						if(dr["enhet"].ToString().Length > 0)
							ht_columns.Add(sUtstyrType + "_" + dr["tek_nr"].ToString(),dr["ledetekst_" + cStartData.LangSuffix].ToString() + 
								" (" + dr["enhet"].ToString() + ")");
						else
							ht_columns.Add(sUtstyrType + "_" + dr["tek_nr"].ToString(),dr["ledetekst_" + cStartData.LangSuffix].ToString());
					}
					

					//get the individuals to certain equipmenttype

					string sEier = "";
					// The owner filter is an exact match, unlike the LIKE filters in the
					// spare-part report.
					if(sEierTemp.Length > 0)
						sEier = " and u.eier = '" + sEierTemp.Replace("'", "''") + "'";
					// Individuals are inner-joined to their equipment and limited to the chosen
					// type; i.objectid is selected for the property query run for each row.
					sSQL = "select u.objid, i.funksjon_objectid, i.objectid, u.k1, u.k2, u.k3, u.k4, u.k5"
						+ ", u.k6, u.k7, u.k8, u.k9, u.k10, u.navn"
						+ ", u.driftsmerk, u.eier, u.status, i.fabrikat, i.type_bet, i.serienr, i.fabr_aar, i.inst_aar "
						+ ", i.levetid from utstyr u, t243individ i where u.objid in (select objid from utstyr where valid_areas) and u.objid = i.funksjon_objectid and i.utstyr_k = '" + sUtstyrType.Replace("'", "''") + "' " + sEier
						+ " order by u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10";

					//Handeling of user-specified masks and replacement of variabels
					sSQL = cJTGetDataLists.ReplaceSQLText(conn,sSQL,"","","",null);

					// dstemp already holds the tekn table, so the individuals go in as a second
					// table named utstyr and are read by that name.
					sSQL = conn.GetDataSet(ref dstemp, "utstyr", sSQL);
					if(sSQL != "OK")
						throw new cDBException(sSQL);


					if(dstemp.Tables["utstyr"] != null && dstemp.Tables["utstyr"].Rows.Count > 0)
					{
						string sparked = JTLib.cJTApplicationText.GetUserMessage("PARKED");
						string savailable = JTLib.cJTApplicationText.GetUserMessage("AVAILABLE");

						//Find specific technical data for each individual
						foreach(DataRow dr in dstemp.Tables["utstyr"].Rows)
						{
							DataRow newDR = tableT.NewRow();
							newDR["k1"] = dr["k1"];
							newDR["k2"] = dr["k2"];
							newDR["k3"] = dr["k3"];
							newDR["k4"] = dr["k4"];
							newDR["k5"] = dr["k5"];
							if(iNoOfLevels > 5)
							{
								newDR["k6"] = dr["k6"];
							}
							if(iNoOfLevels > 6)
							{
								newDR["k7"] = dr["k7"];
							}
							if(iNoOfLevels > 7)
							{
								newDR["k8"] = dr["k8"];
							}
							if(iNoOfLevels > 8)
							{
								newDR["k9"] = dr["k9"];
							}
							if(iNoOfLevels > 9)
							{
								newDR["k10"] = dr["k10"];
							}
							newDR["navn"] = dr["navn"];
							newDR["driftsmerk"] = dr["driftsmerk"];
							newDR["eier"] = dr["eier"];

							// Status codes P and A are shown as the message texts fetched once
							// before the loop; any other code leaves the cell DBNull.
							if(dr["status"].ToString() == "P")
								newDR["status"] = sparked;
							else if(dr["status"].ToString() == "A")
								newDR["status"] = savailable;

							newDR["fabrikat"] = dr["fabrikat"];
							newDR["type_bet"] = dr["type_bet"];
							newDR["serienr"] = dr["serienr"];
							newDR["fabr_aar"] = dr["fabr_aar"];
							newDR["inst_aar"] = dr["inst_aar"];
							newDR["levetid"] = dr["levetid"];

							// One query per individual fetches its property values by the
							// individual's objectid, not the equipment objid.
							DataSet dstemp2 = new DataSet();
							sSQL = conn.GetDataSet(ref dstemp2, "t137uts_tekn", "select tekn_verdi, tek_nr from t137uts_tekn where objid = " 
								+ dr["objectid"].ToString());
							if(sSQL != "OK")
								throw new cDBException(sSQL);
							
							if(dstemp2.Tables["t137uts_tekn"] != null && dstemp2.Tables["t137uts_tekn"].Rows.Count > 0)
							{
								foreach(DataRow dr2 in dstemp2.Tables["t137uts_tekn"].Rows)
								{
									// Values whose tek_nr has no column for this type are skipped,
									// so those rows do not break the copy.
									if(tableT.Columns.Contains(sUtstyrType + "_" + dr2["tek_nr"].ToString()) == true)
									{
										newDR[sUtstyrType + "_" + dr2["tek_nr"].ToString()] = dr2["tekn_verdi"];
									}
								}
							}
							tableT.Rows.Add(newDR);
						}
					}

					// The table is added even when no individuals match, so the report then has
					// headers and no rows.
					ds.Tables.Add(tableT);
				}				
				
			}
			catch (cDBException cDB)
			{
				// As in the spare-part report, errors are shown and the constructor still returns.
				cUserMessage.ShowMessage(cDB.JTMessage);               
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
			
		}
	}
}
