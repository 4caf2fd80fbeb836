using System.Collections;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

namespace FDVSQL
{
    /// <summary>
    /// Builds the historical condition reading report. DSDef holds one table, "parametere", and
    /// ColSetup maps each column name to its translated heading. Both stay empty or null when the
    /// query fails or finds no rows.
    /// </summary>
    public class cHistoricalConditionreadings
    {
        private DataSet ds;
        private Hashtable ht_columns;

        public Hashtable ColSetup
        {
            get
            {
                return this.ht_columns;
            }
        }

        public DataSet DSDef
        {
            get
            {
                return this.ds;
            }
        }

        public cHistoricalConditionreadings(DatabaseHandler conn, ArrayList a_w, ArrayList a_s)
        {
            string empty = "OK";
            try
            {
                cReportParams crp = new cReportParams(a_w, a_s);
                this.ds = new DataSet();
                bool flag1 = false;
                DataSet dataSet = new DataSet();
                string str1 = string.Empty;
                // A filter is added only when it is non-empty and not the bare "%" wildcard. Each
                // value keeps any LIKE wildcards it has and has its quotes doubled.
                if (crp.Utstyrseier != null && crp.Utstyrseier.Trim() != string.Empty && crp.Utstyrseier != "%")
                    str1 = "and u.eier like ('" + crp.Utstyrseier.Replace("'", "''") + "')";
                if (crp.Fabrikat != null && crp.Fabrikat.Trim() != string.Empty && crp.Fabrikat != "%")
                    str1 = str1 + " and t243.fabrikat like ('" + crp.Fabrikat.Replace("'", "''") + "')";
                if (crp.Type_bet != null && crp.Type_bet.Trim() != string.Empty && crp.Type_bet != "%")
                    str1 = str1 + " and t243.type_bet like ('" + crp.Type_bet.Replace("'", "''") + "')";
                if (crp.UtstyrType != null && crp.UtstyrType.Trim() != string.Empty && crp.UtstyrType != "%")
                    str1 = str1 + " and t243.utstyr_k like ('" + crp.UtstyrType.Replace("'", "''") + "')";
                if (crp.Fabr_aar != null && crp.Fabr_aar.Trim() != string.Empty && crp.Fabr_aar != "%")
                    str1 = str1 + " and t243.Fabr_aar like ('" + crp.Fabr_aar.Replace("'", "''") + "')";
                if (crp.SerieNo != null && crp.SerieNo.Trim() != string.Empty && crp.SerieNo != "%")
                    str1 = str1 + " and t243.serienr like ('" + crp.SerieNo.Replace("'", "''") + "')";
                if (crp.Plassering != null && crp.Plassering.Trim() != string.Empty && crp.Plassering != "%")
                    str1 = str1 + " and u.sted like ('" + crp.Plassering.Replace("'", "''") + "')";
                // ToString never returns null, so these date filters apply whenever the value
                // prints as non-blank text.
                if (crp.FraDato.ToString() != null && crp.FraDato.ToString().Trim() != string.Empty)
                    str1 = str1 + " and " + isyDBC.isyDateCompare("t161.avlest_dato", crp.FraDato, ">=") + " ";
                if (crp.TilDato.ToString() != null && crp.TilDato.ToString().Trim() != string.Empty)
                    str1 = str1 + " and " + isyDBC.isyDateCompare("t161.avlest_dato", crp.TilDato, "<=") + " ";
                if (crp.Navn != null && crp.Navn.Trim() != string.Empty && crp.Navn != "%")
                    str1 = str1 + " and u.navn like ('" + crp.Navn.Replace("'", "''") + "')";
                // "J" turns on the extra numeric column tallverdi, filled from the displayed value
                // when it parses.
                if (crp.Egenkolonne.ToString() == "J")
                    flag1 = true;
                else
                    flag1 = false;
                if (crp.Paramtype != null && crp.Paramtype.Trim() != string.Empty && crp.Paramtype != "%")
                {
                    // "0" selects ordinary parameters (paramnr > 0), while "-1" and "-2" select
                    // those special parameter numbers. Any other value adds no filter.
                    if (crp.Paramtype == "0")
                        str1 += " and t160.paramnr > 0";
                    else if (crp.Paramtype == "-1")
                        str1 += " and t160.paramnr = -1";
                    else if (crp.Paramtype == "-2")
                        str1 += " and t160.paramnr = -2";
                }
                // Each *maleverdi subquery turns a stored rank into the translated description for
                // its measurement type, and stays null for parameters without one. The column
                // suffix follows cStartData.LangSuffix, so the same suffix must be used when the
                // column is read below. "(t.valid_objects_tilst)" is left for ReplaceSQLText to
                // expand.
                string sSQL = "select (select v.beskrivelse_" + cStartData.LangSuffix + " from t158maletype_verdi v where v.maletype = p.maletype and p.paramnr = t160.paramnr and v.rang = t160.def_verdi) defmaleverdi, (select v.beskrivelse_" + cStartData.LangSuffix + " from t158maletype_verdi v where v.maletype = p.maletype and p.paramnr = t160.paramnr and v.rang = t160.ovre_verdi) ovremaleverdi, (select v.beskrivelse_" + cStartData.LangSuffix + " from t158maletype_verdi v where v.maletype = p.maletype and p.paramnr = t160.paramnr and v.rang = t160.nedre_verdi) nedremaleverdi, (select v.beskrivelse_" + cStartData.LangSuffix + " from t158maletype_verdi v where v.maletype = p.maletype and p.paramnr = t160.paramnr and v.rang = t161.verdi) maleverdi, t161.verdi_tekst, u.sted, (select beskrivelse_" + cStartData.LangSuffix + " from t259utstyrseier where kode = u.eier) eier,  t243.fabr_aar, t243.serienr, t243.type_bet, t243.fabrikat, (select beskrivelse_" + cStartData.LangSuffix + " from t157maletype where maletype = p.maletype) maletype, p.beskrivelse_" + cStartData.LangSuffix + ", p.benevning, t160.def_verdi def_verdi, t160.ovre_verdi ovre_verdi, t160.nedre_verdi nedre_verdi, t160.objectid tilst_objid, t161.avlest_dato avlest_dato, t161.avlest_av avlest_av, t161.verdi verdi, u.k1 k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.navn navn, u.objid, (select beskrivelse_" + cStartData.LangSuffix + " from t77utstyr_type where kategori = 'C' and utstyr_k = t243.utstyr_k) utstyr_k, case when t160.aksjon = 'I' then 'Ingen aksjon' when t160.aksjon = 'A' then 'Registrer tilstandsavvik i feilregister' when t160.aksjon = 'J' then 'Registrer tilstandsavvik i feilregister og opprett arbeidsordre for feilretting' else t160.aksjon end aksjon from t160tilstander t160 inner join t159tilstandsparam p on t160.paramnr = p.paramnr inner join t161tilstander_verdi t161 on t160.objectid = t161.tilst_objectid inner join utstyr u on t160.uts_objectid = u.objid left join t243individ t243 on u.objid = t243.funksjon_objectid where t161.avlest_dato is not null and t160.paramnr > -3 and u.kategori = 'U' and (t.valid_objects_tilst) " + crp.UstyrsWhere + " " + str1 + " " + crp.Tilstparamliste;
                string str2 = cJTGetDataLists.ReplaceSQLText(conn, sSQL, "", "", "", (cNodeType)null);
                string sql = conn.GetDataSet(dataSet, "utstyr", str2);
                if (sql != "OK")
                    throw new System.Exception(sql);
                // With no rows, ht_columns stays null and DSDef has no tables.
                if (dataSet.Tables.Count <= 0 || dataSet.Tables["utstyr"].Rows.Count <= 0)
                    return;
                this.ht_columns = new Hashtable();
                DataTable dataTable = new DataTable("parametere");
                int noOfEquipLevels = cStartData.NoOfEquipLevels;
                dataTable.Columns.Add(new DataColumn("k1", typeof(string)));
                this.ht_columns.Add((object)"k1", (object)cCommonSQL.EquipLevelPrompt(conn, "U", "1"));
                dataTable.Columns.Add(new DataColumn("k2", typeof(string)));
                this.ht_columns.Add((object)"k2", (object)cCommonSQL.EquipLevelPrompt(conn, "U", "2"));
                dataTable.Columns.Add(new DataColumn("k3", typeof(string)));
                this.ht_columns.Add((object)"k3", (object)cCommonSQL.EquipLevelPrompt(conn, "U", "3"));
                dataTable.Columns.Add(new DataColumn("k4", typeof(string)));
                this.ht_columns.Add((object)"k4", (object)cCommonSQL.EquipLevelPrompt(conn, "U", "4"));
                dataTable.Columns.Add(new DataColumn("k5", typeof(string)));
                this.ht_columns.Add((object)"k5", (object)cCommonSQL.EquipLevelPrompt(conn, "U", "5"));
                // Levels k1 to k5 are always present. k6 to k10 are added only up to
                // NoOfEquipLevels, for example 7 levels add k6 and k7.
                if (noOfEquipLevels > 5)
                {
                    dataTable.Columns.Add(new DataColumn("k6", typeof(string)));
                    this.ht_columns.Add((object)"k6", (object)cCommonSQL.EquipLevelPrompt(conn, "U", "6"));
                }
                if (noOfEquipLevels > 6)
                {
                    dataTable.Columns.Add(new DataColumn("k7", typeof(string)));
                    this.ht_columns.Add((object)"k7", (object)cCommonSQL.EquipLevelPrompt(conn, "U", "7"));
                }
                if (noOfEquipLevels > 7)
                {
                    dataTable.Columns.Add(new DataColumn("k8", typeof(string)));
                    this.ht_columns.Add((object)"k8", (object)cCommonSQL.EquipLevelPrompt(conn, "U", "8"));
                }
                if (noOfEquipLevels > 8)
                {
                    dataTable.Columns.Add(new DataColumn("k9", typeof(string)));
                    this.ht_columns.Add((object)"k9", (object)cCommonSQL.EquipLevelPrompt(conn, "U", "9"));
                }
                if (noOfEquipLevels > 9)
                {
                    dataTable.Columns.Add(new DataColumn("k10", typeof(string)));
                    this.ht_columns.Add((object)"k10", (object)cCommonSQL.EquipLevelPrompt(conn, "U", "10"));
                }
                dataTable.Columns.Add(new DataColumn("navn", typeof(string)));
                this.ht_columns.Add((object)"navn", (object)cJTApplicationText.GetUserMessage("NAME"));
                // The description column name carries the language suffix and must match the query
                // alias so the row copy finds it.
                dataTable.Columns.Add(new DataColumn("beskrivelse_" + cStartData.LangSuffix, typeof(string)));
                this.ht_columns.Add((object)("beskrivelse_" + cStartData.LangSuffix), (object)cJTApplicationText.GetUserMessage("GetTILSTAND"));
                dataTable.Columns.Add(new DataColumn("verdi", typeof(string)));
                this.ht_columns.Add((object)"verdi", (object)cJTApplicationText.GetUserMessage("REPRESULT"));
                if (flag1)
                {
                    dataTable.Columns.Add(new DataColumn("tallverdi", typeof(double)));
                    this.ht_columns.Add((object)"tallverdi", (object)cJTApplicationText.GetUserMessage("REPRESULTNUMBER"));
                }
                dataTable.Columns.Add(new DataColumn("avlest_dato", typeof(System.DateTime)));
                this.ht_columns.Add((object)"avlest_dato", (object)cJTApplicationText.GetUserMessage("REPAVLESTDATO"));
                dataTable.Columns.Add(new DataColumn("benevning", typeof(string)));
                this.ht_columns.Add((object)"benevning", (object)cJTApplicationText.GetUserMessage("REPUNIT"));
                dataTable.Columns.Add(new DataColumn("avlest_av", typeof(string)));
                this.ht_columns.Add((object)"avlest_av", (object)cJTApplicationText.GetUserMessage("REPAVLESTAV"));
                dataTable.Columns.Add(new DataColumn("verdi_tekst", typeof(string)));
                this.ht_columns.Add((object)"verdi_tekst", (object)cJTApplicationText.GetUserMessage("COMMENTREASEON"));
                dataTable.Columns.Add(new DataColumn("fabrikat", typeof(string)));
                this.ht_columns.Add((object)"fabrikat", (object)cJTApplicationText.GetUserMessage("REPMANUFACTURE"));
                dataTable.Columns.Add(new DataColumn("type_bet", typeof(string)));
                this.ht_columns.Add((object)"type_bet", (object)cJTApplicationText.GetUserMessage("REPTYPE"));
                dataTable.Columns.Add(new DataColumn("serienr", typeof(string)));
                this.ht_columns.Add((object)"serienr", (object)cJTApplicationText.GetUserMessage("REPSERIALNO"));
                dataTable.Columns.Add(new DataColumn("fabr_aar", typeof(string)));
                this.ht_columns.Add((object)"fabr_aar", (object)cJTApplicationText.GetUserMessage("REPFABYEAR"));
                dataTable.Columns.Add(new DataColumn("utstyr_k", typeof(string)));
                this.ht_columns.Add((object)"utstyr_k", (object)cJTApplicationText.GetUserMessage("REPEQTYPE"));
                dataTable.Columns.Add(new DataColumn("eier", typeof(string)));
                this.ht_columns.Add((object)"eier", (object)cJTApplicationText.GetUserMessage("MLabelEier"));
                dataTable.Columns.Add(new DataColumn("sted", typeof(string)));
                this.ht_columns.Add((object)"sted", (object)cJTApplicationText.GetUserMessage("REPPLACE"));
                dataTable.Columns.Add(new DataColumn("maletype", typeof(string)));
                this.ht_columns.Add((object)"maletype", (object)cJTApplicationText.GetUserMessage("TYPE"));
                dataTable.Columns.Add(new DataColumn("ovre_verdi", typeof(string)));
                this.ht_columns.Add((object)"ovre_verdi", (object)cJTApplicationText.GetUserMessage("REPUPPERLIMIT"));
                dataTable.Columns.Add(new DataColumn("nedre_verdi", typeof(string)));
                this.ht_columns.Add((object)"nedre_verdi", (object)cJTApplicationText.GetUserMessage("REPLOWERLIMIT"));
                dataTable.Columns.Add(new DataColumn("def_verdi", typeof(string)));
                this.ht_columns.Add((object)"def_verdi", (object)cJTApplicationText.GetUserMessage("REPSTANDARDVALUE"));
                dataTable.Columns.Add(new DataColumn("aksjon", typeof(string)));
                this.ht_columns.Add((object)"aksjon", (object)cJTApplicationText.GetUserMessage("REPACTION"));
                // Copies each fetched row into the report table. The k columns are copied only up
                // to NoOfEquipLevels and no further than k9.
                for (int index = 0; index < dataSet.Tables["utstyr"].Rows.Count; ++index)
                {
                    DataRow row1 = dataTable.NewRow();
                    DataRow row2 = dataSet.Tables["utstyr"].Rows[index];
                    row1["k1"] = row2["k1"];
                    row1["k2"] = row2["k2"];
                    row1["k3"] = row2["k3"];
                    row1["k4"] = row2["k4"];
                    row1["k5"] = row2["k5"];
                    if (noOfEquipLevels > 5)
                        row1["k6"] = row2["k6"];
                    if (noOfEquipLevels > 6)
                        row1["k7"] = row2["k7"];
                    if (noOfEquipLevels > 7)
                        row1["k8"] = row2["k8"];
                    if (noOfEquipLevels > 8)
                        row1["k9"] = row2["k9"];
                    row1["navn"] = row2["navn"];
                    row1["beskrivelse_" + cStartData.LangSuffix] = row2["beskrivelse_" + cStartData.LangSuffix];
                    // The translated description is preferred when the value maps to one;
                    // otherwise the raw value is shown. The limits and default value follow the
                    // same rule.
                    if (row2["maleverdi"].ToString() != null && row2["maleverdi"].ToString().Trim() != string.Empty)
                        row1["verdi"] = row2["maleverdi"];
                    else
                        row1["verdi"] = row2["verdi"];
                    if (row2["ovremaleverdi"].ToString() != null && row2["ovremaleverdi"].ToString().Trim() != string.Empty)
                        row1["ovre_verdi"] = row2["ovremaleverdi"];
                    else
                        row1["ovre_verdi"] = row2["ovre_verdi"];
                    if (row2["nedremaleverdi"].ToString() != null && row2["nedremaleverdi"].ToString().Trim() != string.Empty)
                        row1["nedre_verdi"] = row2["nedremaleverdi"];
                    else
                        row1["nedre_verdi"] = row2["nedre_verdi"];
                    if (row2["defmaleverdi"].ToString() != null && row2["defmaleverdi"].ToString().Trim() != string.Empty)
                        row1["def_verdi"] = row2["defmaleverdi"];
                    else
                        row1["def_verdi"] = row2["def_verdi"];
                    row1["benevning"] = row2["benevning"];
                    row1["avlest_dato"] = row2["avlest_dato"];
                    row1["avlest_av"] = row2["avlest_av"];
                    row1["fabrikat"] = row2["fabrikat"];
                    row1["type_bet"] = row2["type_bet"];
                    row1["serienr"] = row2["serienr"];
                    row1["fabr_aar"] = row2["fabr_aar"];
                    row1["utstyr_k"] = row2["utstyr_k"];
                    row1["eier"] = row2["eier"];
                    row1["sted"] = row2["sted"];
                    row1["aksjon"] = row2["aksjon"];
                    row1["maletype"] = row2["maletype"];
                    row1["verdi_tekst"] = row2["verdi_tekst"];
                    if (flag1)
                    {
                        string s = row1["verdi"].ToString();
                        try
                        {
                            double num = System.Convert.ToDouble(s);
                            row1["tallverdi"] = (object)num;
                        }
                        catch (System.Exception ex)
                        {
                            string message = ex.Message;
                        }
                    }
                    dataTable.Rows.Add(row1);
                }
                this.ds.Tables.Add(dataTable);
            }
            catch (System.Exception ex)
            {
                // Any failure is shown to the user. The report keeps whatever was built before the
                // failure, and the table is added only after every row has been copied.
                cUserMessage.ShowMessage(ex.Message, cStartData.JTFormTitle);
            }
        }
    }
}
