/*
 * Builds a report table of the equipment items of one type, with one column per technical
 * attribute defined for that type. It also builds a map from column name to header text, exposed
 * as ColSetup. The constructor first reads the attribute definitions, and only when some exist
 * does it add the fixed columns, the level columns allowed by NoOfEquipLevels and one column per
 * attribute. It then reads the items and, for each item, its attribute values. The table is added
 * to DSTechn only after every row is built, so any failure, which is shown to the user, leaves
 * DSTechn without it.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;

using CommonLibraries.DatabaseManager;
using FDVUserMessage;


namespace FDVSQL
{
    public class cTechnicalDataList
    {
        private DataSet ds;
        /// <summary>
        /// Keys are the column names of tekniskedata and values are the header texts; the map can
        /// be left partly filled when building stops on an error.
        /// </summary>
        private Hashtable ht_columns;

        public Hashtable ColSetup
        {
            get
            {
                return ht_columns;
            }        
        }

        public DataSet DSTechn
        {
            get { return ds; }
        }

        public cTechnicalDataList(DatabaseHandler conn, System.Collections.ArrayList a_w, System.Collections.ArrayList a_s)
        {
            string s_retVal = "OK";

            try
            {
                cReportParams rp = new cReportParams(a_w, a_s);

                string s_utstyrType = "";
                // An empty or % filter value leaves s_utstyrType or s_utstyrseier empty; an empty
                // owner drops its condition from the item query.
                if(rp.UtstyrType.Length > 0 && rp.UtstyrType != "%")
                {
                    s_utstyrType = rp.UtstyrType;
                }

                string s_utstyrseier = "";
                if (rp.Utstyrseier.Length > 0 && rp.Utstyrseier != "%")
                {
                    s_utstyrseier = rp.Utstyrseier;
                }

                ds = new DataSet();
                DataSet dscol = new DataSet();
                
                // Attribute definitions come back ordered by sortering and then tek_nr, which
                // fixes the order of the attribute columns. The label column is chosen by
                // LangSuffix, and the same name is read again when building headers.
                s_retVal = conn.GetDataSet(dscol, "tekn", "select ledetekst_" + FDVLib.cStartData.LangSuffix + ", enhet, tek_nr from t136tekn_type where utstyr_k = '" + s_utstyrType.Replace("'", "''") + "' order by sortering, tek_nr");
                if (s_retVal != "OK")
                {
                    throw (new DatabaseException(s_retVal));
                }

                ht_columns = new Hashtable();

                DataTable dt_tecn = new DataTable("tekniskedata");
                int i_antLevels = FDVLib.cStartData.NoOfEquipLevels;
                // With no attribute definitions for the type, no columns or headers are created
                // and DSTechn stays an empty DataSet.
                if (dscol.Tables.Count > 0 && dscol.Tables[0].Rows.Count > 0)
                {
                    dt_tecn.Columns.Add(new DataColumn("k1", typeof(string)));
                    ht_columns.Add("k1", cCommonSQL.EquipLevelPrompt(conn, "U", "1"));

                    dt_tecn.Columns.Add(new DataColumn("k2", typeof(string)));
                    ht_columns.Add("k2", cCommonSQL.EquipLevelPrompt(conn, "U", "2"));

                    dt_tecn.Columns.Add(new DataColumn("k3", typeof(string)));
                    ht_columns.Add("k3", cCommonSQL.EquipLevelPrompt(conn, "U", "3"));

                    dt_tecn.Columns.Add(new DataColumn("k4", typeof(string)));
                    ht_columns.Add("k4", cCommonSQL.EquipLevelPrompt(conn, "U", "4"));

                    dt_tecn.Columns.Add(new DataColumn("k5", typeof(string)));
                    ht_columns.Add("k5", cCommonSQL.EquipLevelPrompt(conn, "U", "5"));

                    // Level columns beyond k5 follow the configured depth, so NoOfEquipLevels 7
                    // adds only k6 and k7. The item query still reads u.k1 to u.k10, but only the
                    // columns present are copied.
                    if (i_antLevels > 5)
                    {
                        dt_tecn.Columns.Add(new DataColumn("k6", typeof(string)));
                        ht_columns.Add("k6", cCommonSQL.EquipLevelPrompt(conn, "U", "6"));
                    }

                    if (i_antLevels > 6)
                    {
                        dt_tecn.Columns.Add(new DataColumn("k7", typeof(string)));
                        ht_columns.Add("k7", cCommonSQL.EquipLevelPrompt(conn, "U", "7"));
                    }

                    if (i_antLevels > 7)
                    {
                        dt_tecn.Columns.Add(new DataColumn("k8", typeof(string)));
                        ht_columns.Add("k8", cCommonSQL.EquipLevelPrompt(conn, "U", "8"));
                    }

                    if (i_antLevels > 8)
                    {
                        dt_tecn.Columns.Add(new DataColumn("k9", typeof(string)));
                        ht_columns.Add("k9", cCommonSQL.EquipLevelPrompt(conn, "U", "9"));
                    }

                    if (i_antLevels > 9)
                    {
                        dt_tecn.Columns.Add(new DataColumn("k10", typeof(string)));
                        ht_columns.Add("k10", cCommonSQL.EquipLevelPrompt(conn, "U", "10"));
                    }

                    dt_tecn.Columns.Add(new DataColumn("navn", typeof(string)));
                    ht_columns.Add("navn", FDVLib.cJTApplicationText.GetUserMessage("NAME"));

                    dt_tecn.Columns.Add(new DataColumn("driftsmerk", typeof(string)));
                    ht_columns.Add("driftsmerk", FDVLib.cJTApplicationText.GetUserMessage("REPTAGGING"));

                    dt_tecn.Columns.Add(new DataColumn("eier", typeof(string)));
                    ht_columns.Add("eier", FDVLib.cJTApplicationText.GetUserMessage("MLabelEier"));

                    dt_tecn.Columns.Add(new DataColumn("status", typeof(string)));
                    ht_columns.Add("status", "Status");

                    dt_tecn.Columns.Add(new DataColumn("fabrikat", typeof(string)));
                    ht_columns.Add("fabrikat", FDVLib.cJTApplicationText.GetUserMessage("REPMANUFACTURE"));

                    dt_tecn.Columns.Add(new DataColumn("type_bet", typeof(string)));
                    ht_columns.Add("type_bet", FDVLib.cJTApplicationText.GetUserMessage("REPTYPE"));

                    dt_tecn.Columns.Add(new DataColumn("serienr", typeof(string)));
                    ht_columns.Add("serienr", FDVLib.cJTApplicationText.GetUserMessage("REPSERIALNO"));

                    // Year columns are typed int and the lifetime column double, so values from
                    // the item query are converted when assigned to the row.
                    dt_tecn.Columns.Add(new DataColumn("fabr_aar", typeof(int)));
                    ht_columns.Add("fabr_aar", FDVLib.cJTApplicationText.GetUserMessage("REPFABYEAR"));

                    dt_tecn.Columns.Add(new DataColumn("inst_aar", typeof(int)));
                    ht_columns.Add("inst_aar", FDVLib.cJTApplicationText.GetUserMessage("REPINSTAAR"));

                    dt_tecn.Columns.Add(new DataColumn("levetid", typeof(double)));
                    ht_columns.Add("levetid", FDVLib.cJTApplicationText.GetUserMessage("MLevetid"));
                    
                    // Each attribute column is named by joining the type and tek_nr with an
                    // underscore, so type X with tek_nr 3 gives X_3. Its header is the label
                    // followed by the unit in parentheses when one is set, such as Effect (kW). A
                    // repeated tek_nr makes the column add throw, which the catch reports.
                    foreach (DataRow dr in dscol.Tables[0].Rows)
                    {
                        dt_tecn.Columns.Add(new DataColumn(s_utstyrType + "_" + dr["tek_nr"].ToString(), typeof(string)));
                        if (dr["enhet"].ToString().Length > 0)
                        {
                            ht_columns.Add(s_utstyrType + "_" + dr["tek_nr"].ToString(), dr["ledetekst_" + FDVLib.cStartData.LangSuffix].ToString() + " (" + dr["enhet"].ToString() + ")");
                        }
                        else
                        {
                            ht_columns.Add(s_utstyrType + "_" + dr["tek_nr"].ToString(), dr["ledetekst_" + FDVLib.cStartData.LangSuffix].ToString());
                        }
                    }

                    string sEquipCompany = "";
                    if (s_utstyrseier.Length > 0)
                    {
                        sEquipCompany = " and u.eier = '" + s_utstyrseier.Replace("'", "''") + "'";
                    }

                    // Items are joined to equipment through i.funksjon_objectid, filtered to the
                    // chosen type and owner, and sorted by all ten levels.
                    string query = "select u.objid, i.funksjon_objectid, i.objectid, u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, u.navn, u.driftsmerk, u.eier, u.status, i.fabrikat, i.type_bet, i.serienr, i.fabr_aar, i.inst_aar, i.levetid from utstyr u, t243individ i " +
                    "where (u.valid_objects) and u.objid = i.funksjon_objectid and i.utstyr_k = '" + s_utstyrType.Replace("'", "''") + "' " + sEquipCompany + " order by u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10";

                    // The query text, including its (u.valid_objects) condition, goes through
                    // ReplaceSQLText before it is run.
                    query = cJTGetDataLists.ReplaceSQLText(conn, query, "", "", "", null);

                    // Reuses dscol, so the item rows are read back by the table name utstyr rather
                    // than by index, since the definitions table is also present.
                    s_retVal = conn.GetDataSet(dscol, "utstyr", query);
                    if (s_retVal != "OK")
                    {
                        throw (new DatabaseException(s_retVal));
                    }

                    if (dscol.Tables["utstyr"] != null && dscol.Tables["utstyr"].Rows.Count > 0)
                    {
                        // The localized status texts are fetched once, before the loop, and reused
                        // for every row.
                        string s_parked = FDVLib.cJTApplicationText.GetUserMessage("PARKED");
                        string s_availiable = FDVLib.cJTApplicationText.GetUserMessage("AVAILABLE");

                        // Builds one report row per item; k1 to k5 always exist here because they
                        // were added together with the attribute columns.
                        foreach (DataRow dr in dscol.Tables["utstyr"].Rows)
                        {
                            DataRow dr_new = dt_tecn.NewRow();
                            dr_new["k1"] = dr["k1"];
                            dr_new["k2"] = dr["k2"];
                            dr_new["k3"] = dr["k3"];
                            dr_new["k4"] = dr["k4"];
                            dr_new["k5"] = dr["k5"];
                            if (i_antLevels > 5)
                            {
                                dr_new["k6"] = dr["k6"];
                            }

                            if (i_antLevels > 6)
                            {
                                dr_new["k7"] = dr["k7"];
                            }

                            if (i_antLevels > 7)
                            {
                                dr_new["k8"] = dr["k8"];
                            }

                            if (i_antLevels > 8)
                            {
                                dr_new["k9"] = dr["k9"];
                            }

                            if (i_antLevels > 9)
                            {
                                dr_new["k10"] = dr["k10"];
                            }

                            dr_new["navn"] = dr["navn"];
                            dr_new["driftsmerk"] = dr["driftsmerk"];
                            dr_new["eier"] = dr["eier"];

                            // Status codes P and A become localized texts; any other code leaves
                            // the status cell as DBNull.
                            if (dr["status"].ToString() == "P")
                            {
                                dr_new["status"] = s_parked;
                            }
                            else if (dr["status"].ToString() == "A")
                            {
                                dr_new["status"] = s_availiable;
                            }

                            dr_new["fabrikat"] = dr["fabrikat"];
                            dr_new["type_bet"] = dr["type_bet"];
                            dr_new["serienr"] = dr["serienr"];
                            dr_new["fabr_aar"] = dr["fabr_aar"];
                            dr_new["inst_aar"] = dr["inst_aar"];
                            dr_new["levetid"] = dr["levetid"];

                            // One extra query per item reads its stored attribute values, keyed by
                            // the item's objectid rather than the equipment objid.
                            DataSet dstec = new DataSet();
                            s_retVal = conn.GetDataSet(dstec, "t137uts_tekn", "select tekn_verdi, tek_nr from t137uts_tekn where objid = " + dr["objectid"].ToString());
                            if (s_retVal != "OK")
                            {
                                throw (new DatabaseException(s_retVal));
                            }

                            if (dstec.Tables["t137uts_tekn"] != null && dstec.Tables["t137uts_tekn"].Rows.Count > 0)
                            {
                                foreach (DataRow drt in dstec.Tables["t137uts_tekn"].Rows)
                                {
                                    // Values whose tek_nr has no column defined for this type are
                                    // skipped, so extra values never reach the table.
                                    if (dt_tecn.Columns.Contains(s_utstyrType + "_" + drt["tek_nr"].ToString()))
                                    {
                                        dr_new[s_utstyrType + "_" + drt["tek_nr"].ToString()] = drt["tekn_verdi"];
                                    }
                                }
                            }

                            dt_tecn.Rows.Add(dr_new);
                        }
                    }

                    // Reached only when every row was added without error; an exception before
                    // this point leaves the built rows out of DSTechn.
                    ds.Tables.Add(dt_tecn);
                }
            }
            catch (DatabaseException e)
            {
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            catch (Exception e)
            {
                cUserMessage.ShowMessage(e.Message);
            }

        }

        
    }
}
