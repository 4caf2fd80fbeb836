/*
 * Builds a report dataset of equipment with their individual records and any linked job
 * specifications, plus a map from column name to display caption. The constructor turns the filter
 * values read through cReportParams into extra and-conditions and runs one joined select. It then
 * copies the rows into a new table, equipwithwos, whose k columns follow the configured number of
 * equipment levels. Captions come from cCommonSQL.EquipLevelPrompt for the k levels and from
 * cJTApplicationText for the other columns. DSEquipWithWOS and ColSetup expose the results after
 * construction; errors are shown to the user and not rethrown.
 */
using System;
using System.Collections;
using System.Data;
using JTDBConn;
using JTUserMessage;
using JTLib;

namespace WELDEBEX
{
    /// <summary>
    /// All work happens in the constructor; afterwards an instance is only read through its two
    /// properties.
    /// </summary>
    public class cEquipWithRelWOSDataList
    {
        /// <summary>
        /// Stays null if the constructor fails while building the filter. It is empty when the
        /// query fails or returns no rows, and otherwise holds the single table equipwithwos.
        /// </summary>
        DataSet ds;
        /// <summary>
        /// Created only after a successful read, so it is null when the query fails. It is empty
        /// when no rows come back, because captions are added together with the table columns.
        /// </summary>
        Hashtable ht_columns;

        /// <summary>
        /// hashtable for column name (key) and caption (value)
        /// </summary>
        public Hashtable ColSetup
        {
            get
            {
                return ht_columns;
            }
        }

        /// <summary>
        /// access to created dataset
        /// </summary>
        public DataSet DSEquipWithWOS
        {
            get
            {
                return ds;
            }
        }

        /// <summary>
        /// doubles single quotes so a value can be used inside a quoted sql literal
        /// </summary>
        private static string SqlText(string value)
        {
            // A null value is passed through unchanged, and concatenating null yields an empty
            // fragment. A value like O'Neil becomes O''Neil.
            if (value == null)
            {
                return value;
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// create class object for retrieving data
        /// </summary>
        /// <param name="conn">Databasehandle</param>
        /// <param name="a_w">Array with filters</param>
        /// <param name="a_s">Array with sorting</param>
        public cEquipWithRelWOSDataList(cDBConn conn, ArrayList a_w, ArrayList a_s)
        {
            string Message="OK";
            try
            {
                cReportParams cReport = new cReportParams(a_w, a_s);
                string sWhere = string.Empty;

				// Each text filter is skipped when it is null, blank or exactly the single
				// wildcard %. Any other value, which may itself contain % or _, goes into a like
				// comparison. Every fragment begins with and because sWhere is appended after the
				// fixed where conditions of the query.
				if (cReport.Utstyrseier != null && cReport.Utstyrseier.Trim() != string.Empty && cReport.Utstyrseier != "%")
				{
					sWhere = "and u.eier like ('" + SqlText(cReport.Utstyrseier) + "')";
				}
				if (cReport.Fabrikat != null && cReport.Fabrikat.Trim() != string.Empty && cReport.Fabrikat != "%")
				{
					sWhere = sWhere + " and i.fabrikat like ('" + SqlText(cReport.Fabrikat) + "')";
				}
				if (cReport.Type_bet != null && cReport.Type_bet.Trim() != string.Empty && cReport.Type_bet != "%")
				{
					sWhere = sWhere + " and i.type_bet like ('" + SqlText(cReport.Type_bet) + "')";
				}
				if (cReport.UtstyrType != null && cReport.UtstyrType.Trim() != string.Empty && cReport.UtstyrType != "%")
				{
					sWhere = sWhere + " and i.utstyr_k like ('" + SqlText(cReport.UtstyrType) + "')";
				}
				if (cReport.Leverandor != null && cReport.Leverandor.Trim() != string.Empty && cReport.Leverandor != "%")
				{
					sWhere = sWhere + " and i.lev_k like ('" + SqlText(cReport.Leverandor) + "')";
				}

				// ******************** Omraade ********************

                string Operator;
				// The range bounds compare the k column at level OmradeNivaa. The >= or <= prefix
				// is put in front of the entered value, and cFunctions.GetWhereOperator receives
				// that string by ref. The condition is built from the operator it returns and the
				// text it leaves behind.
				if (cReport.OmradeFra.Length>0 && cReport.OmradeFra != "%")
				{
                    string sFra = ">=" + cReport.OmradeFra;
                    Operator = cFunctions.GetWhereOperator(ref sFra);
                    sWhere += " and k" + cReport.OmradeNivaa.ToString() + " " + Operator + " '" + SqlText(sFra) + "'";
                }
				if (cReport.OmradeTil.Length>0 && cReport.OmradeTil != "%")
				{
                    string sTil="<=" + cReport.OmradeTil;
                    Operator = cFunctions.GetWhereOperator(ref sTil);
                    sWhere += " and k" + cReport.OmradeNivaa.ToString()+ " " + Operator + " '" + SqlText(sTil) + "'";
				}
				// These filters address the levels below the chosen area level. With OmradeNivaa
				// 2, Gruppe filters u.k3, Enhet u.k4, Komponent u.k5, DelKomponent u.k6 and Del
				// u.k7.
				if (cReport.Gruppe != null && cReport.Gruppe.Trim() != string.Empty && cReport.Gruppe != "%")
				{
					sWhere += " and u.k" + Convert.ToString(cReport.OmradeNivaa + 1) + " like '" + SqlText(cReport.Gruppe) + "'";
				}
				if (cReport.Enhet != null && cReport.Enhet.Trim() != string.Empty && cReport.Enhet != "%")
				{
					sWhere += " and u.k" + Convert.ToString(cReport.OmradeNivaa + 2) + " like '" + SqlText(cReport.Enhet) + "'";
				}
				if (cReport.Komponent != null && cReport.Komponent.Trim() != string.Empty && cReport.Komponent != "%")
				{
					sWhere += " and u.k" + Convert.ToString(cReport.OmradeNivaa + 3) + " like '" + SqlText(cReport.Komponent) + "'";
				}
				if (cReport.DelKomponent != null && cReport.DelKomponent.Trim() != string.Empty && cReport.DelKomponent != "%")
				{
					sWhere += " and u.k" + Convert.ToString(cReport.OmradeNivaa + 4) + " like '" + SqlText(cReport.DelKomponent) + "'";
				}
				if (cReport.Del != null && cReport.Del.Trim() != string.Empty && cReport.Del != "%")
				{
					sWhere += " and u.k" + Convert.ToString(cReport.OmradeNivaa + 5) + " like '" + SqlText(cReport.Del) + "'";
				}

				// K1 and K2 filter the two top levels directly. They use whatever operator
				// GetWhereOperator derives from the entered text instead of like.
				if (cReport.K1 != null && cReport.K1.Trim() != string.Empty && cReport.K1 != "%")
				{
					string sK1=cReport.K1;
					Operator = cFunctions.GetWhereOperator(ref sK1);
					sWhere += " and u.k1 " + Operator + " '" + SqlText(sK1)  + "'";
				}
				if (cReport.K2 != null && cReport.K2.Trim() != string.Empty && cReport.K2 != "%")
				{
					string sK2=cReport.K2;
					Operator = cFunctions.GetWhereOperator(ref sK2);
					sWhere += " and u.k2 " + Operator + " '" + SqlText(sK2)  + "'";
				}
				// A comma-separated list becomes an in-list after its quotes are doubled:
				// OmradeListe A,B gives in ('A','B') on the k column at level OmradeNivaa. Only
				// the exact value % turns this filter off.
				if (cReport.OmradeListe != "%")
				{
                    sWhere += " and u.k" + cReport.OmradeNivaa.ToString() + " in ('" + SqlText(cReport.OmradeListe).Replace(",","','") + "')";
				}

				// ds is created before the query so that a failed read still leaves an empty,
				// non-null dataset. ds_data holds the raw query result only until its rows are
				// copied.
				ds = new DataSet();
                DataSet ds_data = new DataSet();
                // The left outer join keeps equipment without job specifications. This gives one
                // row per equipment and linked job specification, or one row with empty job
                // columns. Subqueries replace supplier, equipment type and owner codes with their
                // descriptions. The interval unit codes become localized words, and any other code
                // passes through unchanged. The order on k1 to k10 is the row order the copied
                // table keeps.
                string sql="select u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10, " +
                    "u.navn, i.serienr, i.type_bet, " +
                    "case when i.lev_k is not null then (select t33.levnavn from t33leverandor t33 where t33.lev_k=i.lev_k) end leverandor, " +
                    "i.fabrikat, " +
                    "case when i.utstyr_k is not null then (select beskrivelse_lang from t77utstyr_type where kategori='C' and utstyr_k = i.utstyr_k) end utstyr_k, " +
                    "case when u.eier is not null then (select beskrivelse_lang from t259utstyrseier where kode=u.eier) end eier, " +
                    "t29.jobbspes_k, t29.ovskrift, t29.styringstype, t29.tidant_forf, t29.omstendig_k1, " +
                    "case when t29.hvatid_forf = 'AAR' then '" + cJTApplicationText.GetUserMessage("YEAR") +
                    "' when t29.hvatid_forf = 'MND' then '" + cJTApplicationText.GetUserMessage("MONTH") +
                    "' when t29.hvatid_forf = 'UKE' then '" + cJTApplicationText.GetUserMessage("WEEK") +
                    "' when t29.hvatid_forf = 'DAG' then '" + cJTApplicationText.GetUserMessage("DAY") +
                    "' else t29.hvatid_forf end hvatid_forf " +
                    "from t243individ i, utstyr u left outer join t29jobb_spesifikasjon t29 on u.objid=t29.objid " +
                    "where u.objid in (select objid from utstyr where valid_areas) and u.objid = i.funksjon_objectid " + sWhere +
                    " order by u.k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.k10";

                // Only the text returned by cJTGetDataLists.ReplaceSQLText is executed, so this
                // rewrite must come before GetDataSet.
                sql = cJTGetDataLists.ReplaceSQLText(conn, sql, "", "", "", null);
				// GetDataSet reports failure as a message string instead of throwing. Anything
				// other than OK is turned into a cDBException so it leaves through the matching
				// catch.
				Message = conn.GetDataSet(ref ds_data, "utstyr", sql);
				// get column names
				if (Message != "OK")
				{
					throw new cDBException(Message);
				}
                // Columns and captions are added in pairs, so every key in ht_columns names a
                // column of dt.
                ht_columns = new Hashtable();
				DataTable dt=new DataTable("equipwithwos");
                // The number of equipment levels decides how many k columns, from 6 to 10, are
                // created and copied. The select lists k1 to k10, so all of them can be
                // read.
                int no = JTLib.cStartData.NoOfEquipLevels;
				// With no rows, neither columns nor captions are built and dt is never added, so
				// ds ends up with no tables; readers have to check Tables.Count before using
				// Tables[0].
				if (ds_data.Tables.Count>0 && ds_data.Tables[0].Rows.Count>0)
				{
                    // k1-5 equip levels must be added in all code plans
                    dt.Columns.Add(new DataColumn("k1", System.Type.GetType("System.String")));
                    ht_columns.Add("k1", cCommonSQL.EquipLevelPrompt(conn, "U", "1"));

                    dt.Columns.Add(new DataColumn("k2", System.Type.GetType("System.String")));
                    ht_columns.Add("k2", cCommonSQL.EquipLevelPrompt(conn, "U", "2"));

                    dt.Columns.Add(new DataColumn("k3", System.Type.GetType("System.String")));
                    ht_columns.Add("k3", cCommonSQL.EquipLevelPrompt(conn, "U", "3"));

                    dt.Columns.Add(new DataColumn("k4", System.Type.GetType("System.String")));
                    ht_columns.Add("k4", cCommonSQL.EquipLevelPrompt(conn, "U", "4"));

                    dt.Columns.Add(new DataColumn("k5", System.Type.GetType("System.String")));
                    ht_columns.Add("k5", cCommonSQL.EquipLevelPrompt(conn, "U", "5"));

                    // k6-k10
                    if (no > 5)
                    {
                        // k6 only when at least 6 nodes
                        dt.Columns.Add(new DataColumn("k6", System.Type.GetType("System.String")));
                        // With NoOfEquipLevels 7, k6 and k7 are added and k8 to k10 are left out.
                        // The row copy below uses the same thresholds, and the two sets of
                        // conditions must stay alike or a row write would name a column that does
                        // not exist.
                        ht_columns.Add("k6", cCommonSQL.EquipLevelPrompt(conn, "U", "6"));
                    }
                    if (no > 6)
                    {
                        // k7 only when at least 7 nodes
                        dt.Columns.Add(new DataColumn("k7", System.Type.GetType("System.String")));
                        ht_columns.Add("k7", cCommonSQL.EquipLevelPrompt(conn, "U", "7"));
                    }
                    if (no > 7)
                    {
                        // k8 only when at least 8 nodes
                        dt.Columns.Add(new DataColumn("k8", System.Type.GetType("System.String")));
                        ht_columns.Add("k8", cCommonSQL.EquipLevelPrompt(conn, "U", "8"));
                    }
                    if (no > 8)
                    {
                        // k9 only when at least 9 nodes
                        dt.Columns.Add(new DataColumn("k9", System.Type.GetType("System.String")));
                        ht_columns.Add("k9", cCommonSQL.EquipLevelPrompt(conn, "U", "9"));
                    }
                    if (no > 9)
                    {
                        // k10 only when at least 10 nodes
                        dt.Columns.Add(new DataColumn("k10", System.Type.GetType("System.String")));
                        ht_columns.Add("k10", cCommonSQL.EquipLevelPrompt(conn, "U", "10"));
                    }

                    // The fixed columns follow the k columns. Their order here sets the column
                    // order of the result table, not the order of the select.
                    dt.Columns.Add(new DataColumn("navn", System.Type.GetType("System.String")));
                    ht_columns.Add("navn", cJTApplicationText.GetUserMessage("NAME"));
                    dt.Columns.Add(new DataColumn("utstyr_k", System.Type.GetType("System.String")));
                    ht_columns.Add("utstyr_k", cJTApplicationText.GetUserMessage("REPEQTYPE"));
                    dt.Columns.Add(new DataColumn("fabrikat", System.Type.GetType("System.String")));
                    ht_columns.Add("fabrikat", cJTApplicationText.GetUserMessage("REPMANUFACTURE"));
                    dt.Columns.Add(new DataColumn("type_bet", System.Type.GetType("System.String")));
                    ht_columns.Add("type_bet", cJTApplicationText.GetUserMessage("REPTYPE"));
                    dt.Columns.Add(new DataColumn("serienr", System.Type.GetType("System.String")));
                    ht_columns.Add("serienr", cJTApplicationText.GetUserMessage("REPSERIALNO"));
                    dt.Columns.Add(new DataColumn("leverandor", System.Type.GetType("System.String")));
                    ht_columns.Add("leverandor", cJTApplicationText.GetUserMessage("GetLEV"));
                    dt.Columns.Add(new DataColumn("eier", System.Type.GetType("System.String")));
                    ht_columns.Add("eier", cJTApplicationText.GetUserMessage("MLabelEier"));
                    dt.Columns.Add(new DataColumn("jobbspes_k", System.Type.GetType("System.String")));
                    ht_columns.Add("jobbspes_k", cJTApplicationText.GetUserMessage("LabelJS"));
                    dt.Columns.Add(new DataColumn("ovskrift", System.Type.GetType("System.String")));
                    ht_columns.Add("ovskrift", cJTApplicationText.GetUserMessage("AOSNAME"));
                    dt.Columns.Add(new DataColumn("styringstype", System.Type.GetType("System.String")));
                    ht_columns.Add("styringstype", cJTApplicationText.GetUserMessage("CONTRTYPE"));
                    dt.Columns.Add(new DataColumn("tidant_forf", System.Type.GetType("System.String")));
                    ht_columns.Add("tidant_forf", cJTApplicationText.GetUserMessage("INTERVAL"));
                    dt.Columns.Add(new DataColumn("hvatid_forf", System.Type.GetType("System.String")));
                    ht_columns.Add("hvatid_forf", cJTApplicationText.GetUserMessage("Munit"));

                    if (ds_data.Tables["utstyr"] != null && ds_data.Tables["utstyr"].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds_data.Tables["utstyr"].Rows)
                        {
                            DataRow row = dt.NewRow();
                            // Values are copied by column name, so the select aliases and the dt
                            // column names must match. Values are kept as read, including DBNull.
                            row["k1"] = dr["k1"];
                            row["k2"] = dr["k2"];
                            row["k3"] = dr["k3"];
                            row["k4"] = dr["k4"];
                            row["k5"] = dr["k5"];
                            if (no > 5)
                            {
                                // k6 only when at least 6 nodes
                                row["k6"] = dr["k6"];
                            }
                            if (no > 6)
                            {
                                // k7 only when at least 7 nodes
                                row["k7"] = dr["k7"];
                            }
                            if (no > 7)
                            {
                                // k8 only when at least 8 nodes
                                row["k8"] = dr["k8"];
                            }
                            if (no > 8)
                            {
                                // k9 only when at least 9 nodes
                                row["k9"] = dr["k9"];
                            }
                            if (no > 9)
                            {
                                // k10 only when at least 10 nodes
                                row["k10"] = dr["k10"];
                            }
                            row["eier"] = dr["eier"];
                            row["fabrikat"] = dr["fabrikat"];
                            row["type_bet"] = dr["type_bet"];
                            row["serienr"] = dr["serienr"];
                            row["utstyr_k"] = dr["utstyr_k"];
                            row["leverandor"] = dr["leverandor"];
                            row["navn"] = dr["navn"];

                            // job specification connected to the equipment
                            string sJobSpec = dr["jobbspes_k"].ToString();
                            if (sJobSpec != null && sJobSpec.Trim() != string.Empty)
                            {
                                string sStyringstype = dr["styringstype"].ToString();
                                string sTidant = dr["tidant_forf"].ToString();
                                string sHvatid = dr["hvatid_forf"].ToString();
                                // The control type text starts from styringstype through
                                // cFunctions.JobControlType. It is then replaced by a fixed
                                // message for the special job specification codes tested below,
                                // and +++ and +++TASK share the same message.
                                string sControlType = cFunctions.JobControlType(sStyringstype);
                                if (sJobSpec == "++")
                                {
                                    sControlType = cJTApplicationText.GetUserMessage("ONETIMEJOB");
                                }
                                else if (sJobSpec == "+++")
                                {
                                    sControlType = cJTApplicationText.GetUserMessage("EXEC_WORK");
                                }
                                else if (sJobSpec == "+++TASK")
                                {
                                    sControlType = cJTApplicationText.GetUserMessage("EXEC_WORK");
                                }
                                else if (sJobSpec == "++++")
                                {
                                    sControlType = cJTApplicationText.GetUserMessage("JOBBPAKKE");
                                }
                                else if (sJobSpec == "**")
                                {
                                    sControlType = cJTApplicationText.GetUserMessage("DEFJOB");
                                }
                                else if (sJobSpec == "§*")
                                {
                                    sControlType = cJTApplicationText.GetUserMessage("CA_DEF");
                                }
                                else if (sJobSpec == "§?")
                                {
                                    sControlType = cJTApplicationText.GetUserMessage("CA_NC");
                                }
                                // Interval count and unit are stored as text. The unit is already
                                // the localized word produced by the case expression in the
                                // select.
                                row["jobbspes_k"] = sJobSpec;
                                row["ovskrift"] = dr["ovskrift"];
                                row["tidant_forf"] = sTidant;
                                row["hvatid_forf"] = sHvatid;
                                row["styringstype"] = sControlType;
                            }
                            // Every query row yields exactly one result row, whether or not it
                            // carried job data.
                            dt.Rows.Add(row);
                        }
                    }

                    ds.Tables.Add(dt);
                }
            }
            catch (cDBException ex)
            {
                // Errors are shown to the user and swallowed, so the constructor returns normally.
                // Callers see failure only as a null or table-less DSEquipWithWOS.
                cUserMessage.ShowMessage(ex.JTMessage);
            }
            catch (Exception ex)
            {
                cUserMessage.ShowMessage(ex.Message);
            }
        }


    }
}
