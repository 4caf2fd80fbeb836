/*
 * Builds a report table of equipment individuals together with the spare parts registered against
 * their equipment, plus a map from each column name to its header text. The constructor does all
 * the work. It turns the report parameters into extra SQL conditions and runs one query joining
 * equipment, individuals, spare parts and suppliers. It then copies the rows into a new table
 * whose level columns k6 to k10 follow cStartData.NoOfEquipLevels. Results are read afterwards
 * through DSEquipWithSpare and ColSetup; on any error the message is shown to the user and the
 * constructor still returns, so either may be left without data.
 */
using System;
using JTDBConn;
using System.Data;
using System.Collections;
using JTLib;
using JTUserMessage;


namespace WELDEBEX
{
	/// <summary>
	/// Holds results only and has no method to reload them, so other parameters need a new
	/// instance.
	/// </summary>
	public class cEquipWithRelSpareDataList
	{
		/// <summary>
		/// Gets the single table equipwithspare only when the query returns at least one row,
		/// otherwise it stays an empty DataSet; it is still null if an exception is raised while
		/// the filter text is being built.
		/// </summary>
		private DataSet ds;
		/// <summary>
		/// Maps each result column name to its header text; it is created just before the columns,
		/// so it is null if the query fails and empty if the query returns no rows.
		/// </summary>
		private Hashtable ht_columns;

		public Hashtable ColSetup
		{
			get { return ht_columns;}
		}

		public DataSet DSEquipWithSpare 
		{
			get { return(ds);}
		}
		/// <summary>
		/// a_w and a_s are passed straight to cReportParams, which supplies every filter value used
		/// below; conn is used both for the query and for the level prompts.
		/// </summary>
		public cEquipWithRelSpareDataList ( cDBConn conn , ArrayList a_w , ArrayList a_s )
		{

			// sSQL first holds the query text and is then overwritten with the status string
			// GetDataSet returns, where anything other than OK is treated as an error message.
			string sSQL = "OK";
			try
			{
				cReportParams rp = new cReportParams(a_w, a_s);
				//This fields will be used in the query
				string sWhere = String.Empty;
				// Each text filter is skipped when null, blank or the bare wildcard %, so only
				// real values narrow the result; single quotes are doubled to keep the value
				// inside its SQL literal, and any % the user typed still works as a LIKE wildcard.
				if (rp.Utstyrseier != null && rp.Utstyrseier.Trim() != String.Empty && rp.Utstyrseier != "%")
					sWhere = sWhere + " and u.eier like ('" + rp.Utstyrseier.Replace("'", "''") + "')";
				if (rp.Fabrikat != null && rp.Fabrikat.Trim() != String.Empty && rp.Fabrikat != "%")
					sWhere = sWhere + " and i.fabrikat like ('" + rp.Fabrikat.Replace("'", "''") + "')";
				if (rp.Type_bet != null && rp.Type_bet.Trim() != String.Empty && rp.Type_bet != "%")
					sWhere = sWhere + " and i.type_bet like ('" + rp.Type_bet.Replace("'", "''") + "')";
				if (rp.UtstyrType != null && rp.UtstyrType.Trim() != String.Empty && rp.UtstyrType != "%")
					sWhere = sWhere + " and i.utstyr_k like ('" + rp.UtstyrType.Replace("'", "''") + "')";
				if (rp.Leverandor != null && rp.Leverandor.Trim() != String.Empty && rp.Leverandor != "%")
					sWhere = sWhere + " and i.lev_k like ('" + rp.Leverandor.Replace("'", "''") + "')";
				// The range start is prefixed with >= before GetWhereOperator, which takes it by
				// ref and returns the operator; the value it leaves behind is what gets quoted and
				// compared against column k followed by OmradeNivaa.
				if (rp.OmradeFra.Length > 0 && rp.OmradeFra != "%")
				{
					string szValue = null;
					szValue = ">=" + rp.OmradeFra;
					string sWhereOper = cFunctions.GetWhereOperator(ref szValue);
					sWhere = sWhere + " and k" + rp.OmradeNivaa + " " + sWhereOper + " '" + szValue.Replace("'", "''") + "'";
				}
				// Same as the range start but with <= for the upper bound; both bounds can apply
				// together.
				if (rp.OmradeTil.Length > 0 && rp.OmradeTil != "%")
				{
					string szValue = null;
					szValue = "<=" + rp.OmradeTil;
					string sWhereOper = cFunctions.GetWhereOperator(ref szValue);
					sWhere = sWhere + " and k" + rp.OmradeNivaa + " " + sWhereOper + " '" + szValue.Replace("'", "''") + "'";
				}
				// Gruppe to Del filter the levels below the area level: with a numeric OmradeNivaa
				// of 2, Gruppe compares u.k3, Enhet u.k4, and so on down to Del on u.k7.
				if (rp.Gruppe != null && rp.Gruppe.Trim() != String.Empty && rp.Gruppe != "%")
					sWhere = sWhere + " and u.k" + (rp.OmradeNivaa + 1) + " like '" + rp.Gruppe.Replace("'", "''") + "'";
				if (rp.Enhet != null && rp.Enhet.Trim() != String.Empty && rp.Enhet != "%")
					sWhere = sWhere + " and u.k" + (rp.OmradeNivaa + 2) + " like '" + rp.Enhet.Replace("'", "''") + "'";
				if (rp.Komponent != null && rp.Komponent.Trim() != String.Empty && rp.Komponent != "%")
					sWhere = sWhere + " and u.k" + (rp.OmradeNivaa + 3) + " like '" + rp.Komponent.Replace("'", "''") + "'";
				if (rp.DelKomponent != null && rp.DelKomponent.Trim() != String.Empty && rp.DelKomponent != "%")
					sWhere = sWhere + " and u.k" + (rp.OmradeNivaa + 4) + " like '" + rp.DelKomponent.Replace("'", "''") + "'";
				if (rp.Del != null && rp.Del.Trim() != String.Empty && rp.Del != "%")
					sWhere = sWhere + " and u.k" + (rp.OmradeNivaa + 5) + " like '" + rp.Del.Replace("'", "''") + "'";
				// K1 and K2 go through GetWhereOperator without a prefix, so the operator comes
				// from the user's own text.
				if (rp.K1 != null && rp.K1.Trim() != String.Empty && rp.K1 != "%")
				{
					string sK1 = rp.K1;
					string sWhereOper = cFunctions.GetWhereOperator(ref sK1);
					sWhere = sWhere + " and u.k1 " + sWhereOper + " '" + sK1.Replace("'", "''") + "'";
				}
				if (rp.K2 != null && rp.K2.Trim() != String.Empty && rp.K2 != "%")
				{
					string sK2 = rp.K2;
					string sWhereOper = cFunctions.GetWhereOperator(ref sK2);
					sWhere = sWhere + " and u.k2 " + sWhereOper + " '" + sK2.Replace("'", "''") + "'";
				}
				// The area list is a comma-separated string turned into an IN list, so A,B becomes
				// in ('A','B'); quotes are doubled before commas are expanded, so the quotes
				// inserted around each item are not doubled themselves.
				if(rp.OmradeListe != "%")
					sWhere = sWhere + " and u.k" + rp.OmradeNivaa + " in ('" + rp.OmradeListe.Replace("'", "''").Replace(",","','") + "')";

				ds = new DataSet();
				DataSet dstemp = new DataSet();
				// Equipment is inner-joined to its individuals, while spare parts and their
				// suppliers come through left outer joins, so an item with three spare parts gives
				// three rows and one with none still gives one row with empty spare fields. Owner,
				// supplier and equipment type codes are replaced by their descriptions through
				// subqueries. All ten levels are selected whatever NoOfEquipLevels is, and
				// ordering by k1 to k10 gives the report its hierarchy order.
				sSQL = "select u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, u.navn"
					+ ", case " 
					+ " when u.eier is not null then (select beskrivelse_lang from t259utstyrseier where kode=u.eier) "
					+ " end eier, i.type_bet, i.serienr"
					+ ", case " 
					+ " when i.lev_k is not null then (select t33.levnavn from t33leverandor t33 where t33.lev_k=i.lev_k)"
					+ " end lev_k, i.fabrikat"
					+ ", case " 
					+ " when i.utstyr_k is not null then (select beskrivelse_lang from t77utstyr_type where kategori='C' and utstyr_k = i.utstyr_k) "
					+ " end utstyr_k"
					+ ", a.resdel_k, a.antall rantall, t45.navn rnavn, t45.fabrikat rfabrikat, t45.type_bet rtype_bet"
					+ ", t33.levnavn, t33.refperson, t33.lev_url, t33.telex, t33.telefon "
					+ ", case " 
					+ " when t45.utstyr_k is not null then (select beskrivelse_lang from t77utstyr_type where kategori='C' and utstyr_k = t45.utstyr_k) "
					+ " end rutstyr_k" 
					+ " from t243individ i, utstyr u left outer join t15erstatnings_del a on u.objid=a.objid"
					+ " left outer join t45reserve_del t45 on a.resdel_k=t45.resdel_k"
					+ " left outer join t33leverandor t33 on t45.lev_k=t33.lev_k " 
					+ " where u.objid in (select objid from utstyr where valid_areas) and u.objid = i.funksjon_objectid " + sWhere 
					+ " order by u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10";

				//Handeling of user-specified masks and replacement of variabels
				sSQL = cJTGetDataLists.ReplaceSQLText(conn,sSQL,"","","",null);

				// GetDataSet fills dstemp under the table name utstyr, which the copy loop looks
				// up by name.
				sSQL = conn.GetDataSet(ref dstemp, "utstyr", sSQL);
				if(sSQL != "OK")
					throw new cDBException(sSQL);

				ht_columns = new Hashtable();
				DataTable tableT = new DataTable("equipwithspare");
				// NoOfEquipLevels decides how many of k6 to k10 exist; for example 7 gives k1 to
				// k7, and any value of 5 or below keeps just k1 to k5.
				int iNoOfLevels = cStartData.NoOfEquipLevels;
				//Defining the table that will show equipment with spare parts
				if(dstemp.Tables.Count > 0 && dstemp.Tables[0].Rows.Count > 0)
				{
					// Level columns k6 to k10 depend on NoOfEquipLevels and must match the copy
					// checks below. The query selects all levels up to k10.
					tableT.Columns.Add(new DataColumn("k1",typeof(string)));
					// Level headers come from EquipLevelPrompt, given the U kind and the level
					// number as a string.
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
					// The remaining headers are looked up by message key through GetUserMessage.
					ht_columns.Add("navn",cJTApplicationText.GetUserMessage("NAME")); 
					
					// System data
					tableT.Columns.Add(new DataColumn("utstyr_k",typeof(string)));
					ht_columns.Add("utstyr_k",cJTApplicationText.GetUserMessage("REPEQTYPE"));
					tableT.Columns.Add(new DataColumn("fabrikat",typeof(string)));
					ht_columns.Add("fabrikat",cJTApplicationText.GetUserMessage("REPMANUFACTURE"));
					tableT.Columns.Add(new DataColumn("type_bet",typeof(string)));
					ht_columns.Add("type_bet",cJTApplicationText.GetUserMessage("REPTYPE"));
					tableT.Columns.Add(new DataColumn("serienr",typeof(string)));
					ht_columns.Add("serienr",cJTApplicationText.GetUserMessage("REPSERIALNO"));
					tableT.Columns.Add(new DataColumn("lev_k",typeof(string)));
					ht_columns.Add("lev_k",cJTApplicationText.GetUserMessage("GetLEV"));
				
					tableT.Columns.Add(new DataColumn("eier",typeof(string)));
					ht_columns.Add("eier",cJTApplicationText.GetUserMessage("MLabelEier"));
				
					// Relevant spare parts data
					tableT.Columns.Add(new DataColumn("resdel_k",typeof(string)));
					ht_columns.Add("resdel_k",cJTApplicationText.GetUserMessage("MResTypeR"));
					tableT.Columns.Add(new DataColumn("rnavn",typeof(string)));
					ht_columns.Add("rnavn",cJTApplicationText.GetUserMessage("MResTypeRName"));
					tableT.Columns.Add(new DataColumn("rantall",typeof(string)));
					ht_columns.Add("rantall",cJTApplicationText.GetUserMessage("REPCOUNT"));
					tableT.Columns.Add(new DataColumn("rfabrikat",typeof(string)));
					ht_columns.Add("rfabrikat",cJTApplicationText.GetUserMessage("FabSparePart"));
					tableT.Columns.Add(new DataColumn("rtype_bet",typeof(string)));
					ht_columns.Add("rtype_bet",cJTApplicationText.GetUserMessage("TypeBetSparePart"));
					tableT.Columns.Add(new DataColumn("rutstyr_k",typeof(string)));
					ht_columns.Add("rutstyr_k",cJTApplicationText.GetUserMessage("EqTypeSparePart"));
					tableT.Columns.Add(new DataColumn("levnavn",typeof(string)));
					ht_columns.Add("levnavn",cJTApplicationText.GetUserMessage("LevSparePart"));
					tableT.Columns.Add(new DataColumn("refperson",typeof(string)));
					ht_columns.Add("refperson",cJTApplicationText.GetUserMessage("LabelRefPers"));
					tableT.Columns.Add(new DataColumn("lev_url",typeof(string)));
					ht_columns.Add("lev_url",cJTApplicationText.GetUserMessage("WEBADR"));
					tableT.Columns.Add(new DataColumn("telex",typeof(string)));
					ht_columns.Add("telex",cJTApplicationText.GetUserMessage("LabeEMail"));
					tableT.Columns.Add(new DataColumn("telefon",typeof(string)));
					ht_columns.Add("telefon",cJTApplicationText.GetUserMessage("LabelPhone"));
					// This repeats the row test above, since the first table is the utstyr table,
					// and guards the lookup by name.
					if(dstemp.Tables["utstyr"] != null && dstemp.Tables["utstyr"].Rows.Count > 0)
					{
						foreach(DataRow dr in dstemp.Tables["utstyr"].Rows)
						{
							// NewRow leaves every column DBNull until it is set, which is what the
							// report shows for any level or spare field that is not copied.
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
							newDR["eier"] = dr["eier"];
							newDR["fabrikat"] = dr["fabrikat"];
							newDR["type_bet"] = dr["type_bet"];
							newDR["serienr"] = dr["serienr"];
							newDR["utstyr_k"] = dr["utstyr_k"];
							newDR["lev_k"] = dr["lev_k"];
							newDR["navn"] = dr["navn"];
							
							// A row with no spare part has a DBNull resdel_k from the outer join,
							// and ToString turns that into an empty string, so all eleven spare
							// part and supplier fields stay DBNull.
							String szReserveraf = dr["resdel_k"].ToString();
							if (szReserveraf != null && szReserveraf.Trim() != String.Empty)
							{
								newDR["resdel_k"] = szReserveraf;
								newDR["rnavn"] = dr["rnavn"];
								newDR["rantall"] = dr["rantall"];
								newDR["rfabrikat"] = dr["rfabrikat"];
								newDR["rtype_bet"] = dr["rtype_bet"];
								newDR["rutstyr_k"] = dr["rutstyr_k"];
								newDR["levnavn"] = dr["levnavn"];
								newDR["refperson"] = dr["refperson"];
								newDR["lev_url"] = dr["lev_url"];
								newDR["telex"] = dr["telex"];
								newDR["telefon"] = dr["telefon"];
							}

							tableT.Rows.Add(newDR);

						}
					}
					// The table is added only after all rows are copied, and only when the query
					// found rows.
					ds.Tables.Add(tableT);
				}				
				
			}
			catch (cDBException cDB)
			{
				// Database errors show their JTMessage text; the instance is still constructed, so
				// callers see ds with no tables, or null.
				cUserMessage.ShowMessage(cDB.JTMessage);               
			}
			catch (Exception e)
			{
				cUserMessage.ShowMessage(e.Message);
			}
			
		}


	}
}
