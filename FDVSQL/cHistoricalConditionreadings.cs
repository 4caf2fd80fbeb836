/*
 * Builds a report of historical condition readings, and does all of the work in the constructor.
 * The report parameters become a set of optional filters that are appended to one large query.
 * ReplaceSQLText expands that query and GetDataSet runs it. The rows are then copied into a new
 * table whose columns depend on NoOfEquipLevels and the Egenkolonne flag. Each column gets its
 * heading in the hashtable at the same step, so the table and the headings match. Callers read
 * DSDef and ColSetup after construction, and errors are shown to the user instead of being thrown.
 */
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
        /// <summary>
        /// Created near the start of the constructor, just after cReportParams. It stays null only
        /// when building the parameters throws; in every other case DSDef returns a DataSet, which
        /// may have no tables.
        /// </summary>
        private DataSet ds;
        /// <summary>
        /// The keys are exactly the column names of the report table, and the values are the
        /// headings fetched for them, added in the same order as the columns.
        /// </summary>
        private Hashtable ht_columns;

        /// <summary>
        /// Returns the field itself, so a caller that edits the Hashtable changes the headings this
        /// object holds.
        /// </summary>
        public Hashtable ColSetup
        {
            get
            {
                return this.ht_columns;
            }
        }

        /// <summary>
        /// Like ColSetup, this returns the DataSet instance itself, not a copy.
        /// </summary>
        public DataSet DSDef
        {
            get
            {
                return this.ds;
            }
        }

        /// <summary>
        /// The database query and every heading lookup through conn run here, so construction is
        /// the expensive step and there is no separate load call.
        /// </summary>
        public cHistoricalConditionreadings(DatabaseHandler conn, ArrayList a_w, ArrayList a_s)
        {
            try
            {
                cReportParams crp = new cReportParams(a_w, a_s);
                this.ds = new DataSet();
                bool b_egenkol = false;
                // The raw query result lands here under the table name "utstyr". Only the reshaped
                // copy is exposed through DSDef.
                DataSet ds1 = new DataSet();
                // Every clause appended below starts with "and", because it is joined after the
                // fixed conditions at the end of the base query.
                string s_where = string.Empty;
                // A filter is added only when it is non-empty and not the bare "%" wildcard. Each
                // value keeps any LIKE wildcards it has and has its quotes doubled.
                if (crp.Utstyrseier != null && crp.Utstyrseier.Trim() != string.Empty && crp.Utstyrseier != "%")
                    s_where = "and u.eier like ('" + crp.Utstyrseier.Replace("'", "''") + "')";
                // For example, a Fabrikat of O'Brien% gives " and t243.fabrikat like
                // ('O''Brien%')", which matches every maker that starts with O'Brien.
                if (crp.Fabrikat != null && crp.Fabrikat.Trim() != string.Empty && crp.Fabrikat != "%")
                    s_where = s_where + " and t243.fabrikat like ('" + crp.Fabrikat.Replace("'", "''") + "')";
                if (crp.Type_bet != null && crp.Type_bet.Trim() != string.Empty && crp.Type_bet != "%")
                    s_where = s_where + " and t243.type_bet like ('" + crp.Type_bet.Replace("'", "''") + "')";
                // UtstyrType filters on the raw code t243.utstyr_k. The report column of the same
                // name shows the description looked up from t77utstyr_type.
                if (crp.UtstyrType != null && crp.UtstyrType.Trim() != string.Empty && crp.UtstyrType != "%")
                    s_where = s_where + " and t243.utstyr_k like ('" + crp.UtstyrType.Replace("'", "''") + "')";
                if (crp.Fabr_aar != null && crp.Fabr_aar.Trim() != string.Empty && crp.Fabr_aar != "%")
                    s_where = s_where + " and t243.Fabr_aar like ('" + crp.Fabr_aar.Replace("'", "''") + "')";
                if (crp.SerieNo != null && crp.SerieNo.Trim() != string.Empty && crp.SerieNo != "%")
                    s_where = s_where + " and t243.serienr like ('" + crp.SerieNo.Replace("'", "''") + "')";
                // Plassering is matched against u.sted on the equipment row, not against a t243
                // column like the filters above it.
                if (crp.Plassering != null && crp.Plassering.Trim() != string.Empty && crp.Plassering != "%")
                    s_where = s_where + " and u.sted like ('" + crp.Plassering.Replace("'", "''") + "')";
                // ToString never returns null, so these date filters apply whenever the value
                // prints as non-blank text.
                if (crp.FraDato.ToString() != null && crp.FraDato.ToString().Trim() != string.Empty)
                    s_where = s_where + " and " + isyDBC.isyDateCompare("t161.avlest_dato", crp.FraDato, ">=") + " ";
                // Together with the previous filter, this bounds avlest_dato at both ends,
                // inclusively, using the comparison text that isyDateCompare builds.
                if (crp.TilDato.ToString() != null && crp.TilDato.ToString().Trim() != string.Empty)
                    s_where = s_where + " and " + isyDBC.isyDateCompare("t161.avlest_dato", crp.TilDato, "<=") + " ";
                // Navn is matched against u.navn, which is the same column the report shows as
                // navn.
                if (crp.Navn != null && crp.Navn.Trim() != string.Empty && crp.Navn != "%")
                    s_where = s_where + " and u.navn like ('" + crp.Navn.Replace("'", "''") + "')";
                // "J" turns on the extra numeric column tallverdi, filled from the displayed value
                // when it parses.
                if (crp.Egenkolonne.ToString() == "J")
                    b_egenkol = true;
                else
                    b_egenkol = false;
                if (crp.Paramtype != null && crp.Paramtype.Trim() != string.Empty && crp.Paramtype != "%")
                {
                    // "0" selects ordinary parameters (paramnr > 0), while "-1" and "-2" select
                    // those special parameter numbers. Any other value adds no filter.
                    if (crp.Paramtype == "0")
                        s_where += " and t160.paramnr > 0";
                    else if (crp.Paramtype == "-1")
                        s_where += " and t160.paramnr = -1";
                    else if (crp.Paramtype == "-2")
                        s_where += " and t160.paramnr = -2";
                }
                // Each *maleverdi subquery turns a stored rank into the translated description for
                // its measurement type, and stays null for parameters without one. The column
                // suffix follows cStartData.LangSuffix, so the same suffix must be used when the
                // column is read below. "(t.valid_objects_tilst)" is left for ReplaceSQLText to
                // expand.
                string sSQL = "select (select v.beskrivelse_" + cStartData.LangSuffix + " from t158maletype_verdi v where v.maletype = p.maletype and p.paramnr = t160.paramnr and v.rang = t160.def_verdi) defmaleverdi, (select v.beskrivelse_" + cStartData.LangSuffix + " from t158maletype_verdi v where v.maletype = p.maletype and p.paramnr = t160.paramnr and v.rang = t160.ovre_verdi) ovremaleverdi, (select v.beskrivelse_" + cStartData.LangSuffix + " from t158maletype_verdi v where v.maletype = p.maletype and p.paramnr = t160.paramnr and v.rang = t160.nedre_verdi) nedremaleverdi, (select v.beskrivelse_" + cStartData.LangSuffix + " from t158maletype_verdi v where v.maletype = p.maletype and p.paramnr = t160.paramnr and v.rang = t161.verdi) maleverdi, t161.verdi_tekst, u.sted, (select beskrivelse_" + cStartData.LangSuffix + " from t259utstyrseier where kode = u.eier) eier,  t243.fabr_aar, t243.serienr, t243.type_bet, t243.fabrikat, (select beskrivelse_" + cStartData.LangSuffix + " from t157maletype where maletype = p.maletype) maletype, p.beskrivelse_" + cStartData.LangSuffix + ", p.benevning, t160.def_verdi def_verdi, t160.ovre_verdi ovre_verdi, t160.nedre_verdi nedre_verdi, t160.objectid tilst_objid, t161.avlest_dato avlest_dato, t161.avlest_av avlest_av, t161.verdi verdi, u.k1 k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.navn navn, u.objid, (select beskrivelse_" + cStartData.LangSuffix + " from t77utstyr_type where kategori = 'C' and utstyr_k = t243.utstyr_k) utstyr_k, case when t160.aksjon = 'I' then 'Ingen aksjon' when t160.aksjon = 'A' then 'Registrer tilstandsavvik i feilregister' when t160.aksjon = 'J' then 'Registrer tilstandsavvik i feilregister og opprett arbeidsordre for feilretting' else t160.aksjon end aksjon from t160tilstander t160 inner join t159tilstandsparam p on t160.paramnr = p.paramnr inner join t161tilstander_verdi t161 on t160.objectid = t161.tilst_objectid inner join utstyr u on t160.uts_objectid = u.objid left join t243individ t243 on u.objid = t243.funksjon_objectid where t161.avlest_dato is not null and t160.paramnr > -3 and u.kategori = 'U' and (t.valid_objects_tilst) " + crp.UstyrsWhere + " " + s_where + " " + crp.Tilstparamliste;
                // Only the expanded text is executed; sSQL itself is never sent to the database.
                string sqlstring = cJTGetDataLists.ReplaceSQLText(conn, sSQL, "", "", "", null);
                // GetDataSet signals success with the exact text "OK". Any other text is treated
                // as an error message and thrown, which lands in the catch and leaves the report
                // empty.
                string s_errmsg = conn.GetDataSet(ds1, "utstyr", sqlstring);
                if (s_errmsg != "OK")
                    throw new System.Exception(s_errmsg);
                // With no rows, ht_columns stays null and DSDef has no tables.
                if (ds1.Tables.Count <= 0 || ds1.Tables["utstyr"].Rows.Count <= 0)
                    return;
                // Created only after rows are known to exist.
                this.ht_columns = new Hashtable();
                DataTable dt = new DataTable("parametere");
                // Read once into a local so that the columns added here and the values copied in
                // the loop use the same level count.
                int noOfEquipLevels = cStartData.NoOfEquipLevels;
                dt.Columns.Add(new DataColumn("k1", typeof(string)));
                // Each level heading is fetched separately from the database through conn, one
                // call per level column, with the level number passed as text.
                this.ht_columns.Add("k1", cCommonSQL.EquipLevelPrompt(conn, "U", "1"));
                dt.Columns.Add(new DataColumn("k2", typeof(string)));
                this.ht_columns.Add("k2", cCommonSQL.EquipLevelPrompt(conn, "U", "2"));
                dt.Columns.Add(new DataColumn("k3", typeof(string)));
                this.ht_columns.Add("k3", cCommonSQL.EquipLevelPrompt(conn, "U", "3"));
                dt.Columns.Add(new DataColumn("k4", typeof(string)));
                this.ht_columns.Add("k4", cCommonSQL.EquipLevelPrompt(conn, "U", "4"));
                dt.Columns.Add(new DataColumn("k5", typeof(string)));
                this.ht_columns.Add("k5", cCommonSQL.EquipLevelPrompt(conn, "U", "5"));
                // Levels k1 to k5 are always present. k6 to k10 are added only up to
                // NoOfEquipLevels, for example 7 levels add k6 and k7.
                if (noOfEquipLevels > 5)
                {
                    dt.Columns.Add(new DataColumn("k6", typeof(string)));
                    this.ht_columns.Add("k6", cCommonSQL.EquipLevelPrompt(conn, "U", "6"));
                }
                if (noOfEquipLevels > 6)
                {
                    dt.Columns.Add(new DataColumn("k7", typeof(string)));
                    this.ht_columns.Add("k7", cCommonSQL.EquipLevelPrompt(conn, "U", "7"));
                }
                if (noOfEquipLevels > 7)
                {
                    dt.Columns.Add(new DataColumn("k8", typeof(string)));
                    this.ht_columns.Add("k8", cCommonSQL.EquipLevelPrompt(conn, "U", "8"));
                }
                if (noOfEquipLevels > 8)
                {
                    dt.Columns.Add(new DataColumn("k9", typeof(string)));
                    this.ht_columns.Add("k9", cCommonSQL.EquipLevelPrompt(conn, "U", "9"));
                }
                if (noOfEquipLevels > 9)
                {
                    dt.Columns.Add(new DataColumn("k10", typeof(string)));
                    this.ht_columns.Add("k10", cCommonSQL.EquipLevelPrompt(conn, "U", "10"));
                }
                dt.Columns.Add(new DataColumn("navn", typeof(string)));
                // The remaining headings are looked up by fixed message keys, so changing a key
                // changes only the heading, not the column name used for the data.
                this.ht_columns.Add("navn", cJTApplicationText.GetUserMessage("NAME"));
                // The description column name carries the language suffix and must match the query
                // alias so the row copy finds it.
                dt.Columns.Add(new DataColumn("beskrivelse_" + cStartData.LangSuffix, typeof(string)));
                this.ht_columns.Add(("beskrivelse_" + cStartData.LangSuffix), cJTApplicationText.GetUserMessage("GetTILSTAND"));
                dt.Columns.Add(new DataColumn("verdi", typeof(string)));
                this.ht_columns.Add("verdi", cJTApplicationText.GetUserMessage("REPRESULT"));
                if (b_egenkol)
                {
                    // Typed as double, unlike the text columns around it, so each row holds either
                    // a number or DBNull here.
                    dt.Columns.Add(new DataColumn("tallverdi", typeof(double)));
                    this.ht_columns.Add("tallverdi", cJTApplicationText.GetUserMessage("REPRESULTNUMBER"));
                }
                // The only DateTime column. Because the query requires avlest_dato to be non-null,
                // every copied row gets a date here.
                dt.Columns.Add(new DataColumn("avlest_dato", typeof(System.DateTime)));
                this.ht_columns.Add("avlest_dato", cJTApplicationText.GetUserMessage("REPAVLESTDATO"));
                dt.Columns.Add(new DataColumn("benevning", typeof(string)));
                this.ht_columns.Add("benevning", cJTApplicationText.GetUserMessage("REPUNIT"));
                dt.Columns.Add(new DataColumn("avlest_av", typeof(string)));
                this.ht_columns.Add("avlest_av", cJTApplicationText.GetUserMessage("REPAVLESTAV"));
                dt.Columns.Add(new DataColumn("verdi_tekst", typeof(string)));
                this.ht_columns.Add("verdi_tekst", cJTApplicationText.GetUserMessage("COMMENTREASEON"));
                dt.Columns.Add(new DataColumn("fabrikat", typeof(string)));
                this.ht_columns.Add("fabrikat", cJTApplicationText.GetUserMessage("REPMANUFACTURE"));
                dt.Columns.Add(new DataColumn("type_bet", typeof(string)));
                this.ht_columns.Add("type_bet", cJTApplicationText.GetUserMessage("REPTYPE"));
                dt.Columns.Add(new DataColumn("serienr", typeof(string)));
                this.ht_columns.Add("serienr", cJTApplicationText.GetUserMessage("REPSERIALNO"));
                dt.Columns.Add(new DataColumn("fabr_aar", typeof(string)));
                this.ht_columns.Add("fabr_aar", cJTApplicationText.GetUserMessage("REPFABYEAR"));
                dt.Columns.Add(new DataColumn("utstyr_k", typeof(string)));
                this.ht_columns.Add("utstyr_k", cJTApplicationText.GetUserMessage("REPEQTYPE"));
                dt.Columns.Add(new DataColumn("eier", typeof(string)));
                this.ht_columns.Add("eier", cJTApplicationText.GetUserMessage("MLabelEier"));
                dt.Columns.Add(new DataColumn("sted", typeof(string)));
                this.ht_columns.Add("sted", cJTApplicationText.GetUserMessage("REPPLACE"));
                dt.Columns.Add(new DataColumn("maletype", typeof(string)));
                this.ht_columns.Add("maletype", cJTApplicationText.GetUserMessage("TYPE"));
                // The limit and default columns are strings because they may receive a translated
                // description instead of the raw value.
                dt.Columns.Add(new DataColumn("ovre_verdi", typeof(string)));
                this.ht_columns.Add("ovre_verdi", cJTApplicationText.GetUserMessage("REPUPPERLIMIT"));
                dt.Columns.Add(new DataColumn("nedre_verdi", typeof(string)));
                this.ht_columns.Add("nedre_verdi", cJTApplicationText.GetUserMessage("REPLOWERLIMIT"));
                dt.Columns.Add(new DataColumn("def_verdi", typeof(string)));
                this.ht_columns.Add("def_verdi", cJTApplicationText.GetUserMessage("REPSTANDARDVALUE"));
                // The query's CASE turns the codes I, A and J into fixed Norwegian text, and
                // passes any other code through as stored.
                dt.Columns.Add(new DataColumn("aksjon", typeof(string)));
                this.ht_columns.Add("aksjon", cJTApplicationText.GetUserMessage("REPACTION"));
                // Copies each fetched row into the report table. The k columns are copied only up
                // to NoOfEquipLevels and no further than k9.
                for (int index = 0; index < ds1.Tables["utstyr"].Rows.Count; ++index)
                {
                    // The new row is filled completely and added to the table only at the end of
                    // the iteration.
                    DataRow row = dt.NewRow();
                    DataRow tempr = ds1.Tables["utstyr"].Rows[index];
                    row["k1"] = tempr["k1"];
                    row["k2"] = tempr["k2"];
                    row["k3"] = tempr["k3"];
                    row["k4"] = tempr["k4"];
                    row["k5"] = tempr["k5"];
                    if (noOfEquipLevels > 5)
                        row["k6"] = tempr["k6"];
                    if (noOfEquipLevels > 6)
                        row["k7"] = tempr["k7"];
                    if (noOfEquipLevels > 7)
                        row["k8"] = tempr["k8"];
                    if (noOfEquipLevels > 8)
                        row["k9"] = tempr["k9"];
                    row["navn"] = tempr["navn"];
                    row["beskrivelse_" + cStartData.LangSuffix] = tempr["beskrivelse_" + cStartData.LangSuffix];
                    // The translated description is preferred when the value maps to one;
                    // otherwise the raw value is shown. The limits and default value follow the
                    // same rule.
                    if (tempr["maleverdi"].ToString() != null && tempr["maleverdi"].ToString().Trim() != string.Empty)
                        row["verdi"] = tempr["maleverdi"];
                    else
                        row["verdi"] = tempr["verdi"];
                    // A subquery that finds no description returns DBNull, whose ToString is
                    // empty, so the check falls back to the raw column. For example, with
                    // ovre_verdi 3 and a t158maletype_verdi row of rank 3 for that measurement
                    // type, the description is shown; with no such row, the raw 3 is copied.
                    if (tempr["ovremaleverdi"].ToString() != null && tempr["ovremaleverdi"].ToString().Trim() != string.Empty)
                        row["ovre_verdi"] = tempr["ovremaleverdi"];
                    else
                        row["ovre_verdi"] = tempr["ovre_verdi"];
                    if (tempr["nedremaleverdi"].ToString() != null && tempr["nedremaleverdi"].ToString().Trim() != string.Empty)
                        row["nedre_verdi"] = tempr["nedremaleverdi"];
                    else
                        row["nedre_verdi"] = tempr["nedre_verdi"];
                    if (tempr["defmaleverdi"].ToString() != null && tempr["defmaleverdi"].ToString().Trim() != string.Empty)
                        row["def_verdi"] = tempr["defmaleverdi"];
                    else
                        row["def_verdi"] = tempr["def_verdi"];
                    row["benevning"] = tempr["benevning"];
                    row["avlest_dato"] = tempr["avlest_dato"];
                    row["avlest_av"] = tempr["avlest_av"];
                    row["fabrikat"] = tempr["fabrikat"];
                    row["type_bet"] = tempr["type_bet"];
                    row["serienr"] = tempr["serienr"];
                    row["fabr_aar"] = tempr["fabr_aar"];
                    row["utstyr_k"] = tempr["utstyr_k"];
                    row["eier"] = tempr["eier"];
                    row["sted"] = tempr["sted"];
                    row["aksjon"] = tempr["aksjon"];
                    row["maletype"] = tempr["maletype"];
                    row["verdi_tekst"] = tempr["verdi_tekst"];
                    if (b_egenkol)
                    {
                        // Reads the verdi already chosen above. A reading replaced by a translated
                        // description usually does not parse and leaves tallverdi empty, so in
                        // practice only raw values are converted.
                        string beskrivelse = row["verdi"].ToString();
                        try
                        {
                            double d = System.Convert.ToDouble(beskrivelse);
                            row["tallverdi"] = d;
                        }
                        catch (System.Exception ex)
                        {
                            // A value that fails to parse only leaves tallverdi unset for this
                            // row; the row is still added below.
                            string message = ex.Message;
                        }
                    }
                    dt.Rows.Add(row);
                }
                // A failure inside the loop therefore leaves DSDef without the table, while
                // ColSetup already holds every heading.
                this.ds.Tables.Add(dt);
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
