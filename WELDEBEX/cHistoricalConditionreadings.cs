/*
 * Builds a report table of historical condition readings for equipment, together with the heading
 * text for each of its columns. The constructor turns the report parameters into extra SQL filters
 * and runs one query joining the equipment, individual, condition and reading tables. It then
 * copies each result row into a new table named parametere. Which columns that table has depends
 * on the number of equipment levels and on the own-column option. DSDef exposes the finished
 * DataSet and ColSetup maps column names to headings. All the work happens in the constructor, and
 * errors are shown to the user, leaving the properties empty or partly filled.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

using JTDBConn;
using JTLib;
using JTUserMessage;

namespace WELDEBEX
{
    public class cHistoricalConditionreadings
    {
        /// <summary>
        /// Holds the finished report. It gets the parametere table only when the query returns
        /// rows.
        /// </summary>
        DataSet ds;
        /// <summary>
        /// Maps each report column name to its heading text. It stays null when the query returns
        /// no rows.
        /// </summary>
        Hashtable ht_columns;

        /// <summary>
        /// Meant to be read after construction. It is null when the query returned no rows or
        /// failed before the headings were built.
        /// </summary>
        public Hashtable ColSetup { get { return ht_columns; } }

        public DataSet DSDef { get { return ds; } }

        /// <summary>
        /// a_w and a_s go straight to cReportParams. The report query runs at once inside this
        /// constructor.
        /// </summary>
        public cHistoricalConditionreadings(cDBConn conn, ArrayList a_w, ArrayList a_s)
        {
            string s_errmsg = "OK";

            cReportParams par;
            
            try
            {
                 // Wraps the two parameter lists, and every filter below reads from this object.
                 par = new cReportParams(a_w, a_s);

                ds = new DataSet();
                bool b_egenkol = false;

                DataSet ds1 = new DataSet();
                string beskrivelse, sqlstring;

                string ustyrwhere = string.Empty;

                // Each text filter is added only when its value is non-blank and not a bare %, so
                // a lone wildcard adds no condition. The values may carry their own wildcards and
                // have their quotes doubled.
                if (par.Utstyrseier != null && par.Utstyrseier.Trim() != string.Empty && par.Utstyrseier != "%")
                    ustyrwhere = "and u.eier like ('" + par.Utstyrseier.Replace("'", "''") + "')";
                if (par.Fabrikat != null && par.Fabrikat.Trim() != string.Empty && par.Fabrikat != "%")
                    ustyrwhere += " and t243.fabrikat like ('" + par.Fabrikat.Replace("'", "''") + "')";
                if (par.Type_bet != null && par.Type_bet.Trim() != string.Empty && par.Type_bet != "%")
                    ustyrwhere += " and t243.type_bet like ('" + par.Type_bet.Replace("'", "''") + "')";
                if (par.UtstyrType != null && par.UtstyrType.Trim() != string.Empty && par.UtstyrType != "%")
                    ustyrwhere += " and t243.utstyr_k like ('" + par.UtstyrType.Replace("'", "''") + "')";
                if (par.Fabr_aar != null && par.Fabr_aar.Trim() != string.Empty && par.Fabr_aar != "%")
                    ustyrwhere += " and t243.Fabr_aar like ('" + par.Fabr_aar.Replace("'", "''") + "')";
                if (par.SerieNo != null && par.SerieNo.Trim() != string.Empty && par.SerieNo != "%")
                    ustyrwhere += " and t243.serienr like ('" + par.SerieNo.Replace("'", "''") + "')";
                if (par.Plassering != null && par.Plassering.Trim() != string.Empty && par.Plassering != "%")
                    ustyrwhere += " and u.sted like ('" + par.Plassering.Replace("'", "''") + "')";

                // Dates are compared as Julian day numbers from the Oracle 'J' format, so the time
                // of day on avlest_dato is ignored and both bounds are inclusive. Each bound is
                // written as dd.MM.yyyy and parsed back with the matching mask.
                if ((par.FraDato.ToString()) != null && par.FraDato.ToString().Trim() != string.Empty)
                    ustyrwhere += " and (to_char(t161.avlest_dato,'J')) >= to_number(to_char(to_date('" + par.FraDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J')) ";
                if ((par.TilDato.ToString()) != null && par.TilDato.ToString().Trim() != string.Empty)
                    ustyrwhere += " and to_number(to_char(t161.avlest_dato,'J')) <= to_number(to_char(to_date('" + par.TilDato.ToString("dd.MM.yyyy") + "','dd.mm.yyyy'),'J'))";
                if (par.Navn != null && par.Navn.Trim() != string.Empty && par.Navn != "%")
                    ustyrwhere += " and u.navn like ('" + par.Navn.Replace("'", "''") + "')";
               
                // Only the exact text J switches on the numeric tallverdi column.
                if (par.Egenkolonne.ToString() == "J")
                    b_egenkol = true;
                else
                    b_egenkol = false;
                // Paramtype 0 keeps parameter numbers above zero, and -1 or -2 keep exactly that
                // number. Any other value adds no condition here.
                if (par.Paramtype != null && par.Paramtype.Trim() != string.Empty && par.Paramtype != "%")
                {
                    if (par.Paramtype == "0")
                        ustyrwhere += " and t160.paramnr > 0";
                    else if (par.Paramtype == "-1")
                        ustyrwhere += " and t160.paramnr = -1";
                    else if (par.Paramtype == "-2")
                        ustyrwhere += " and t160.paramnr = -2";
                }

                // Four scalar subqueries look up, in t158maletype_verdi, the descriptive text of
                // the default, upper, lower and read values. Each one matches rang against the
                // number and takes the column for the current language suffix, so it yields null
                // when no description exists. The decode turns action codes I, A and J into fixed
                // text and shows any other code as stored. UstyrsWhere, ustyrwhere and
                // Tilstparamliste are appended after the fixed conditions exactly as they are.
                sqlstring = "select (select v.beskrivelse_" + cStartData.LangSuffix + 
                    " from t158maletype_verdi v where v.maletype = p.maletype and p.paramnr = t160.paramnr and v.rang = t160.def_verdi) defmaleverdi, " +
                    "(select v.beskrivelse_" + cStartData.LangSuffix + " from t158maletype_verdi v where v.maletype = p.maletype and p.paramnr = t160.paramnr and v.rang = t160.ovre_verdi) ovremaleverdi, " +
                    "(select v.beskrivelse_" + cStartData.LangSuffix + " from t158maletype_verdi v where v.maletype = p.maletype and p.paramnr = t160.paramnr and v.rang = t160.nedre_verdi) nedremaleverdi, " +
                    "(select v.beskrivelse_" + cStartData.LangSuffix + " from t158maletype_verdi v where v.maletype = p.maletype and p.paramnr = t160.paramnr and v.rang = t161.verdi) maleverdi, " +
                    "t161.verdi_tekst, u.sted, (select beskrivelse_" + cStartData.LangSuffix + " from t259utstyrseier where kode = u.eier) eier, " +
                    " t243.fabr_aar, t243.serienr, t243.type_bet, t243.fabrikat, (select beskrivelse_"+ cStartData.LangSuffix +" from t157maletype where maletype = p.maletype) maletype, "+
                    "p.beskrivelse_"+ cStartData.LangSuffix +", p.benevning, t160.def_verdi def_verdi, t160.ovre_verdi ovre_verdi, t160.nedre_verdi nedre_verdi, t160.objectid tilst_objid, " +
                    "t161.avlest_dato avlest_dato, t161.avlest_av avlest_av, t161.verdi verdi, u.k1 k1, u.k2, u.k3, u.k4, u.k5, u.k6, u.k7, u.k8, u.k9, u.navn navn, u.objid, " +
                    "(select beskrivelse_"+ cStartData.LangSuffix +" from t77utstyr_type where kategori = 'C' and utstyr_k = t243.utstyr_k) utstyr_k, " +
                    "(decode(t160.aksjon,'I','Ingen aksjon','A','Registrer tilstandsavvik i feilregister','J','Registrer tilstandsavvik i feilregister og opprett arbeidsordre for feilretting',t160.aksjon)) aksjon " +
                    "from t243individ t243, t159tilstandsparam p, t160tilstander t160, t161tilstander_verdi t161, utstyr u where u.objid=t243.funksjon_objectid and " +
                    "p.paramnr = t160.paramnr and t161.avlest_dato is not null and t160.uts_objectid = u.objid and t160.objectid=t161.tilst_objectid and " +
                    "t160.paramnr > -3 and u.kategori = 'U' and u.objid in (select objid from utstyr where valid_areas) " + par.UstyrsWhere +
                    " " + ustyrwhere + " " + par.Tilstparamliste;
                // The assembled text goes through ReplaceSQLText before it is sent to the
                // database.
                sqlstring = cJTGetDataLists.ReplaceSQLText(conn, sqlstring, String.Empty, String.Empty, String.Empty, null); 

                // A non-OK result is raised as an Exception so that the outer handler shows it. ds
                // is then left without a table.
                s_errmsg = conn.GetDataSet(ref ds1, "utstyr", sqlstring);
                if (s_errmsg != "OK")
                    throw new Exception(s_errmsg);

                // Nothing is built for an empty result, which leaves ColSetup null and DSDef
                // empty.
                if (ds1.Tables.Count > 0 && ds1.Tables["utstyr"].Rows.Count > 0)
                {
                    ht_columns = new Hashtable();
                    DataTable dt = new DataTable("parametere");
                    // levels decides how many k columns exist. k1 to k5 are always added, then one
                    // more for each level above five, up to k10. With seven levels the table gets
                    // k1 to k7.
                    int levels = JTLib.cStartData.NoOfEquipLevels;

                    // Every column added to dt gets a heading in ht_columns under the same key, so
                    // the two stay in step.
                    dt.Columns.Add(new DataColumn("k1", typeof(string)));
                    // Level headings come from EquipLevelPrompt, called with category U and the
                    // level number as text. The other headings come from application text keys.
                    ht_columns.Add("k1", cCommonSQL.EquipLevelPrompt(conn, "U", "1"));
                    dt.Columns.Add(new DataColumn("k2", typeof(string)));
                    ht_columns.Add("k2", cCommonSQL.EquipLevelPrompt(conn, "U", "2"));
                    dt.Columns.Add(new DataColumn("k3", typeof(string)));
                    ht_columns.Add("k3", cCommonSQL.EquipLevelPrompt(conn, "U", "3"));
                    dt.Columns.Add(new DataColumn("k4", typeof(string)));
                    ht_columns.Add("k4", cCommonSQL.EquipLevelPrompt(conn, "U", "4"));
                    dt.Columns.Add(new DataColumn("k5", typeof(string)));
                    ht_columns.Add("k5", cCommonSQL.EquipLevelPrompt(conn, "U", "5"));
                    if (levels > 5)
                    {
                        dt.Columns.Add(new DataColumn("k6", typeof(string)));
                        ht_columns.Add("k6", cCommonSQL.EquipLevelPrompt(conn, "U", "6"));
                    }
                    if (levels > 6)
                    {
                        dt.Columns.Add(new DataColumn("k7", typeof(string)));
                        ht_columns.Add("k7", cCommonSQL.EquipLevelPrompt(conn, "U", "7"));
                    }
                    if (levels > 7)
                    {
                        dt.Columns.Add(new DataColumn("k8", typeof(string)));
                        ht_columns.Add("k8", cCommonSQL.EquipLevelPrompt(conn, "U", "8"));
                    }
                    if (levels > 8)
                    {
                        dt.Columns.Add(new DataColumn("k9", typeof(string)));
                        ht_columns.Add("k9", cCommonSQL.EquipLevelPrompt(conn, "U", "9"));
                    }
                    if (levels > 9)
                    {
                        dt.Columns.Add(new DataColumn("k10", typeof(string)));
                        ht_columns.Add("k10", cCommonSQL.EquipLevelPrompt(conn, "U", "10"));
                    }
                    
                    dt.Columns.Add(new DataColumn("navn", typeof(string)));
                    ht_columns.Add("navn", JTLib.cJTApplicationText.GetUserMessage("NAME"));

                    // The description column's name carries the language suffix, matching the
                    // column the query selected.
                    dt.Columns.Add(new DataColumn("beskrivelse_" + cStartData.LangSuffix, typeof(string)));
                    ht_columns.Add("beskrivelse_" + cStartData.LangSuffix, JTLib.cJTApplicationText.GetUserMessage("GetTILSTAND"));

                    dt.Columns.Add(new DataColumn("verdi", typeof(string)));
                    ht_columns.Add("verdi", JTLib.cJTApplicationText.GetUserMessage("REPRESULT"));
                    if (b_egenkol)
                    {
                        // tallverdi is typed double so that it holds the numeric form of the shown
                        // result.
                        dt.Columns.Add(new DataColumn("tallverdi", typeof(double)));
                        ht_columns.Add("tallverdi", JTLib.cJTApplicationText.GetUserMessage("REPRESULTNUMBER"));
                    }

                    dt.Columns.Add(new DataColumn("avlest_dato", typeof(DateTime)));
                    ht_columns.Add("avlest_dato", JTLib.cJTApplicationText.GetUserMessage("REPAVLESTDATO"));

                    dt.Columns.Add(new DataColumn("benevning", typeof(string)));
                    ht_columns.Add("benevning", JTLib.cJTApplicationText.GetUserMessage("REPUNIT"));

                    dt.Columns.Add(new DataColumn("avlest_av", typeof(string)));
                    ht_columns.Add("avlest_av", JTLib.cJTApplicationText.GetUserMessage("REPAVLESTAV"));

                    dt.Columns.Add(new DataColumn("verdi_tekst", typeof(string)));
                    ht_columns.Add("verdi_tekst", JTLib.cJTApplicationText.GetUserMessage("COMMENTREASEON"));

                    dt.Columns.Add(new DataColumn("fabrikat", typeof(string)));
                    ht_columns.Add("fabrikat", JTLib.cJTApplicationText.GetUserMessage("REPMANUFACTURE")); 

                    dt.Columns.Add(new DataColumn("type_bet", typeof(string)));
                    ht_columns.Add("type_bet", JTLib.cJTApplicationText.GetUserMessage("REPTYPE")); 

                    dt.Columns.Add(new DataColumn("serienr", typeof(string)));
                    ht_columns.Add("serienr", JTLib.cJTApplicationText.GetUserMessage("REPSERIALNO")); 

                    dt.Columns.Add(new DataColumn("fabr_aar", typeof(string)));
                    ht_columns.Add("fabr_aar", JTLib.cJTApplicationText.GetUserMessage("REPFABYEAR")); 

                    dt.Columns.Add(new DataColumn("utstyr_k", typeof(string)));
                    ht_columns.Add("utstyr_k", JTLib.cJTApplicationText.GetUserMessage("REPEQTYPE")); 

                    dt.Columns.Add(new DataColumn("eier", typeof(string)));
                    ht_columns.Add("eier", cJTApplicationText.GetUserMessage("MLabelEier")); 

                    dt.Columns.Add(new DataColumn("sted", typeof(string)));
                    ht_columns.Add("sted", JTLib.cJTApplicationText.GetUserMessage("REPPLACE")); 

                    dt.Columns.Add(new DataColumn("maletype", typeof(string)));
                    ht_columns.Add("maletype", JTLib.cJTApplicationText.GetUserMessage("TYPE"));
                    dt.Columns.Add(new DataColumn("ovre_verdi", typeof(string)));
                    ht_columns.Add("ovre_verdi", JTLib.cJTApplicationText.GetUserMessage("REPUPPERLIMIT"));
                    dt.Columns.Add(new DataColumn("nedre_verdi", typeof(string)));
                    ht_columns.Add("nedre_verdi", JTLib.cJTApplicationText.GetUserMessage("REPLOWERLIMIT"));
                    dt.Columns.Add(new DataColumn("def_verdi", typeof(string)));
                    ht_columns.Add("def_verdi", JTLib.cJTApplicationText.GetUserMessage("REPSTANDARDVALUE"));
                    dt.Columns.Add(new DataColumn("aksjon", typeof(string)));
                    ht_columns.Add("aksjon", JTLib.cJTApplicationText.GetUserMessage("REPACTION"));


                    // Builds one report row for each query row. k6 to k9 are copied only where the
                    // level count added those columns.
                    for (int i = 0; i < ds1.Tables["utstyr"].Rows.Count; i++)
                    {
                        DataRow row = dt.NewRow();
                        DataRow tempr = ds1.Tables["utstyr"].Rows[i];
                        row["k1"] = tempr["k1"];
                        row["k2"] = tempr["k2"];
                        row["k3"] = tempr["k3"];
                        row["k4"] = tempr["k4"];
                        row["k5"] = tempr["k5"];
                        if (levels > 5)
                            row["k6"] = tempr["k6"];
                        if (levels > 6)
                            row["k7"] = tempr["k7"];
                        if (levels > 7)
                            row["k8"] = tempr["k8"];
                        if (levels > 8)
                            row["k9"] = tempr["k9"];
                        row["navn"] = tempr["navn"];

                        row["beskrivelse_" + cStartData.LangSuffix] = tempr["beskrivelse_" + cStartData.LangSuffix];
                        // A looked-up description is used when one was found, and the raw value
                        // otherwise. A reading of 2 whose measure type has a rang-2 description
                        // shows that text; without one it shows 2.
                        if (tempr["maleverdi"].ToString() != null && tempr["maleverdi"].ToString().Trim() != string.Empty)
                            row["verdi"] = tempr["maleverdi"];
                        else
                            row["verdi"] = tempr["verdi"];

                        // The upper, lower and default limits follow the same rule as the reading,
                        // preferring the looked-up description over the stored number.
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

                        // aksjon arrives already decoded to text by the query.
                        row["aksjon"] = tempr["aksjon"];
                       
                        row["maletype"] = tempr["maletype"];
                       
                        row["verdi_tekst"] = tempr["verdi_tekst"];
                        if (b_egenkol)
                        {
                            beskrivelse = row["verdi"].ToString();
                            try
                            {
                                double d = Convert.ToDouble(beskrivelse);
                                row["tallverdi"] = d;
                            }
                            catch(Exception ex)
                            {
                               
                            }
                            
                        }
                        dt.Rows.Add(row);
                    }
                    // The table is attached only after every row is filled, so DSDef never exposes
                    // a partly filled report table.
                    ds.Tables.Add(dt);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a failed query, is shown with the application form title,
                // and the constructor returns normally.
                JTUserMessage.cUserMessage.ShowMessage(ex.Message, cStartData.JTFormTitle);
            }
        }
    }
}
