/*
 * Routes database searches by an object category string to a per-category search class and fills
 * the caller's DataSet with the results. The advanced search passes the caller's list of field
 * criteria straight to the chosen class. The simple search first builds a cUserQuery from a name
 * and fills its QryList with one PanQuery for each searchable column of the category's main table,
 * found through objektklassedefinisjon and the column metadata view isyfdvtabcolumns. It then
 * dispatches on the same category string to a SimpleSearch handler. Field entries are
 * de-duplicated through a Hashtable keyed "table;column" in lower case, and the static LastQuery
 * records the connection's last query after each advanced search.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Data;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;
using FDVSQL.Objektklasser;

namespace FDVSQL
{
    public class cDBSearch
    {
        /// <summary>
        /// Static, so it is shared by every cDBSearch instance. Only JTAdvancedSearch writes it,
        /// after whichever category search ran; the simple searches leave it unchanged.
        /// </summary>
        public static string LastQuery = null;
        /// <summary>
        /// Gør et online dynamisk søgning.
        /// Der ga et cQuery object som inneholder en ArrayList med spesfiserte søkefelt med fast verdi
        /// </summary>
        /// <param name="activeconn">Konnectionen</param>
        /// <param name="ds">Dataset'en som man returneres med resultater</param>
        /// <param name="s_cat">Objectkategorien som vi vil finne</param>
        /// <param name="qry_list">Tillatte verdien i hver felt i spørringen</param>
        /// <returns>ErrorMessage</returns>
        public string JTAdvancedSearch(DatabaseHandler activeconn, ref DataSet ds, string s_cat, ArrayList qry_list)
        {
            // The category reported by the search is dropped here; callers that need it use the
            // overload with the out parameter.
            string s_foundcat = null;
            string s_rt = JTAdvancedSearch(activeconn, ref ds, s_cat, qry_list, out s_foundcat);
            return s_rt;
        }

        /// <summary>
        /// Gør et online dynamisk søgning.
        /// Der ga et cQuery object som inneholder en ArrayList med spesfiserte søkefelt med fast verdi
        /// </summary>
        /// <param name="activeconn">Konnectionen</param>
        /// <param name="ds">Dataset'en som man returneres med resultater</param>
        /// <param name="s_cat">Objectkategorien som vi vil finne</param>
        /// <param name="qry_list">Tillatte verdien i hver felt i spørringen</param>
        /// <param name="s_foundcat">Objectkategorien som vi har funnet. S[ørreringen kan returnere andrè objectkategorier enn vi har spurt om</param>
        /// <returns>ErrorMessage</returns>
        public string JTAdvancedSearch(DatabaseHandler activeconn, ref DataSet ds, string s_cat, ArrayList qry_list, out string s_foundcat)
        {

            // Stays null unless the branch taken passes s_foundcat on: LEALEASE, PROTRANS*,
            // DEVCASE*, the PRO* property categories, PROBLDROM and the final cISYObject fallback.
            s_foundcat = null;
            string s_rt = "";
            // Tests run top to bottom and the first match wins. Most are exact, case-sensitive
            // comparisons, but ROS, PROTRANS and DEVCASE match by prefix, so "ROS2" goes to
            // cAnalysis and "PROTRANS_X" to ProTrans. s_cat must not be null: the equality tests
            // pass over null, but the first StartsWith call would throw.
            if (s_cat == "D" || s_cat == "I")
            {
                s_rt = cDocument.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if ((s_cat == "U" || s_cat == "BRUKSRETT" || s_cat == "R" || s_cat == "EIENDOM" || s_cat == "ADM" || s_cat == "K" || s_cat == "DP"))
            {
                // WELDEBEX's equipment search reads its own version of the search fields (a saved
                // search listed from the navigator comes with FDVSQL's): the same fields, copied.
                ArrayList older = null;
                // With a null qry_list, older stays null and null is what the equipment search
                // receives.
                if (qry_list != null)
                {
                    older = new ArrayList();
                    // One new WELDEBEX PanQuery is built for each input item, in the same order,
                    // so the caller's list itself is not changed.
                    foreach (object pq in qry_list)
                    {
                        object opq = new WELDEBEX.cObject.PanQuery();
                        JTLib.cFunctions.CopyFields(pq, opq);
                        older.Add(opq);
                    }
                }
                s_rt = WELDEBEX.cEquipment.AdvancedSearch(activeconn, ref ds, older, s_cat);
            }
            else if (s_cat == "J" || s_cat == "JH" || s_cat == "JA")
            {
                s_rt = cJob.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "JS" && cStartData.JTAppType != "ISYPark")
            {
                s_rt = cJobSpes.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "F")
            {
                s_rt = cDefect.AdvancedSearch(activeconn, ref ds, qry_list, "F");
            }
            else if (s_cat == "A")
            {
                s_rt = cDefect.AdvancedSearch(activeconn, ref ds, qry_list, "A");
            }
            else if (s_cat == "C")
            {
                s_rt = cIndividual.AdvancedSearch(activeconn, ref ds, qry_list, "C");
            }
            else if (s_cat == "JP")
            {
                s_rt = cJobPlan.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "LAGER")
            {
                s_rt = cStore.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "PARKOBJ")
            {
                s_rt = cParkObject.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "RESDEL")
            {
                s_rt = cArticle.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "PROJECT" || s_cat == "PROSJ")
            {
                s_rt = cProject.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "TOOL")
            {
                s_rt = cTool.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "ANMODN")
            {
                // ANMODN and BESTORDER reach the same handler and are told apart only by the
                // category passed with them.
                s_rt = cOrder.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "BESTORDER")
            {
                s_rt = cOrder.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "BILAG")
            {
                s_rt = cInvoice.AdvancedSearch(activeconn, ref ds, qry_list, "BILAG");
            }
            else if (s_cat == "T")
            {
                s_rt = cCondition.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "RCM")
            {
                // The RCM, RCMJP, ROS*, FME, FMC and HAZ branches all call cAnalysis with the
                // category string unchanged.
                s_rt = cAnalysis.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "RCMJP")
            {
                s_rt = cAnalysis.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat.StartsWith("ROS"))
            {
                s_rt = cAnalysis.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "FME")
            {
                s_rt = cAnalysis.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "FMC")
            {
                s_rt = cAnalysis.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "HAZ")
            {
                s_rt = cAnalysis.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "MDCHART")
            {
                s_rt = cMDChartProperty.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "TILTAK")
            {
                s_rt = Tiltak.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "PRORETTIGHET")
            {
                s_rt = ProRettighet.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "LEALEASE")
            {
                // From here down, the handlers set s_foundcat themselves, since a search may
                // return objects of another category than the one asked for.
                s_rt = LeieKontrakt.AdvancedSearch(activeconn, ref ds, qry_list, s_cat, out s_foundcat);
            }
            else if (s_cat.StartsWith("PROTRANS"))
            {
                s_rt = ProTrans.AdvancedSearch(activeconn, ref ds, qry_list, s_cat, out s_foundcat);
            }
            else if (s_cat.StartsWith("DEVCASE"))
            {
                s_rt = DevelopmentCase.AdvancedSearch(activeconn, ref ds, qry_list, s_cat, out s_foundcat);
            }
            else if (s_cat == "PRO")
            {
                s_rt = Eiendom.AdvancedSearch(activeconn, ref ds, qry_list, s_cat, out s_foundcat);
            }
            else if (s_cat == "PROBLD")
            {
                s_rt = Bygning.AdvancedSearch(activeconn, ref ds, qry_list, s_cat, out s_foundcat);
            }
            else if (s_cat == "PROBLDFLOOR")
            {
                s_rt = Etasje.AdvancedSearch(activeconn, ref ds, qry_list, s_cat, out s_foundcat);
            }
            else if (s_cat == "PROBLDZONE")
            {
                s_rt = Zone.AdvancedSearch(activeconn, ref ds, qry_list, s_cat, out s_foundcat);
            }
            else if (s_cat == "PROBLDFLAT")
            {
                s_rt = Leilighet.AdvancedSearch(activeconn, ref ds, qry_list, s_cat, out s_foundcat);
            }
            else if (s_cat == "PROGROUND")
            {
                s_rt = GrunnEiendom.AdvancedSearch(activeconn, ref ds, qry_list, s_cat, out s_foundcat);
            }
            else if (s_cat == "PROLAND")
            {
                s_rt = UteAnlegg.AdvancedSearch(activeconn, ref ds, qry_list, s_cat, out s_foundcat);
            }
            else if (s_cat == "PROBLDROM")
            {
                s_rt = FDVSQL.Objektklasser.Rom.AdvancedSearch(activeconn, ref ds, qry_list, s_cat, out s_foundcat);
            }
            else
            {
                // Any category not matched above, including an empty string, is searched as a
                // generic ISY object.
                s_rt = cISYObject.AdvancedSearch(activeconn, ref ds, qry_list, s_cat, out s_foundcat);
            }

            // Read after the search, so it holds whatever the chosen handler last ran on
            // activeconn.
            LastQuery = activeconn.LastQuery;
            return s_rt;

        }


        /// <summary>
        /// Fallback used by GetSimpleSearchFields when objektklassedefinisjon has no main-table row
        /// for the category. Any category not listed here yields an empty string, and AddOneTable
        /// then adds no fields. s_category must not be null: the StartsWith("ROS") test would
        /// throw.
        /// </summary>
        private string FindTableNameFromCategory(string s_category)
        {

            if (s_category == "D" || s_category == "I")
            {
                return "t110dok_dokument";
            }
            else if ((s_category == "U" || s_category == "BRUKSRETT" || s_category == "R" || s_category == "EIENDOM" || s_category == "ADM" || s_category == "K" || s_category == "DP"))
            {
                return "utstyr";
            }
            else if (s_category == "KURVE")
            {
                return "t256kurve_maler";
            }
            else if (s_category == "JH")
            {
                return "t24jobb_historikk";
            }
            else if (s_category == "JA")
            {
                return "t24jobb_historikk";
            }
            else if (s_category == "JS")
            {
                return "t29jobb_spesifikasjon";
            }
            else if (s_category == "F")
            {
                return "t119feil";
            }
            else if (s_category == "A")
            {
                return "t119feil";
            }
            else if (s_category == "C")
            {
                return "t243individ";
            }
            else if (s_category == "JP")
            {
                return "t100jobbplan";
            }
            else if (s_category == "LAGER")
            {
                return "t90lager";
            }
            else if (s_category == "PARKOBJ")
            {
                return "utstyr";
            }
            else if (s_category == "LEV")
            {
                return "t33leverandor";
            }
            else if (s_category == "RESDEL")
            {
                return "t45reserve_del";
            }
            else if (s_category == "PROJECT")
            {
                return "t112dok_prosjekt";
            }
            else if (s_category == "TOOL")
            {
                return "t51spesial_verktoy";
            }
            else if (s_category == "ANMODN")
            {
                return "t09bestilling";
            }
            else if (s_category == "BESTORDER")
            {
                return "t09bestilling";
            }
            else if (s_category == "BEHOV")
            {
                return "t09behovsmelding";
            }
            else if (s_category == "BILAG")
            {
                return "t155konteringsbilag";
            }
            else if (s_category == "T")
            {
                return "t160tilstander";
            }
            else if (s_category == "MALEPKT")
            {
                return "t160tilstander";
            }
            else if (s_category == "RCM")
            {
                return "t163rcm_analyse";
            }
            else if (s_category == "RCMJP")
            {
                return "t163rcm_analyse";
            }
            else if (s_category.StartsWith("ROS"))
            {
                return "t163rcm_analyse";
            }
            else if (s_category == "FMEA")
            {
                return "t163rcm_analyse";
            }
            else if (s_category == "FMECA")
            {
                return "t163rcm_analyse";
            }
            else if (s_category == "HAZOP")
            {
                return "t163rcm_analyse";
            }
            else if (s_category == "DEVCASE")
            {
                return "T277UTVIKLINGSSAK";
            }
            else
            {
                return "";
            }


        }


        /// <summary>
        /// Adds one PanQuery to usr.QryList for each column of s_tablename that is not binary or
        /// LOB and is not already keyed in ht_existing. Each new key is recorded straight away, so
        /// calling it again for the same table adds nothing. usr.QryList must already exist;
        /// GetSimpleSearchFields makes sure of that. An empty table name does nothing.
        /// </summary>
        public static void AddOneTable(DatabaseHandler conn, ref cUserQuery usr, string s_tablename, ref Hashtable ht_existing)
        {
            string s_return = "OK";
            try
            {
                if (s_tablename.Length > 0)
                {
                    //Finner alle fields fra tabellen
                    DataSet ds_columns = new DataSet();
                    // The name is upper-cased for the metadata lookup, and any single quote is
                    // doubled so it stays inside the SQL string literal. The result table in
                    // ds_columns is named after s_tablename exactly as passed.
                    s_return = conn.GetDataSet(ds_columns, s_tablename, "select * from isyfdvtabcolumns where table_name = '" + s_tablename.ToUpper().Replace("'", "''") + "' order by column_id");
                    if (s_return != "OK")
                    {
                        // Only DatabaseException is caught below, where its message is shown to
                        // the user; the items already added to QryList stay there.
                        throw new DatabaseException(s_return);
                    }
                    // Guards the case where GetDataSet returned OK but created no table under this
                    // name.
                    if (ds_columns.Tables[s_tablename] != null)
                    {
                        foreach (DataRow dr in ds_columns.Tables[s_tablename].Rows)
                        {
                            // The type names differ by provider. For "SQLServer", VARBINARY
                            // columns are skipped and INT or NUMERIC become NUMMER. For any other
                            // provider, types ending in LOB are skipped and NUMBER becomes NUMMER.
                            if (cStartData.DBProvider == "SQLServer")
                            {
                                // Key example: table "T90LAGER" with column "LAGERNR" gives
                                // "t90lager;lagernr". Lower-casing both parts makes the check
                                // independent of how the table name was spelled.
                                if (!dr["data_type"].ToString().EndsWith("VARBINARY") && !ht_existing.ContainsKey(s_tablename.ToLower() + ";" + dr["column_name"].ToString().ToLower()))
                                {

                                    cObject.PanQuery query_item;
                                    query_item = new cObject.PanQuery();
                                    query_item.fieldname = dr["column_name"].ToString().ToLower();
                                    query_item.tablename = s_tablename;
                                    // Only the exact upper-cased names count, so on SQLServer a
                                    // DATETIME or BIGINT column falls through to TEKST.
                                    if (dr["data_type"].ToString().ToUpper() == "INT" || dr["data_type"].ToString().ToUpper() == "NUMERIC")
                                    {
                                        query_item.fieldtype = "NUMMER";
                                    }
                                    else if (dr["data_type"].ToString().ToUpper() == "DATE")
                                    {
                                        query_item.fieldtype = "DATO";
                                    }
                                    else
                                    {
                                        query_item.fieldtype = "TEKST";
                                    }
                                    // Every generated item gets this same placeholder as its
                                    // value, not a real search value.
                                    query_item.fieldvalue = "p_searchparam_p";
                                    usr.QryList.Add(query_item);
                                    // Only the key is ever tested (ContainsKey); the stored value
                                    // is never read.
                                    ht_existing.Add(s_tablename.ToLower() + ";" + dr["column_name"].ToString().ToLower(), "test");
                                }

                            }
                            else
                            {
                                // Same steps as the SQLServer branch above; only the skipped and
                                // numeric type names differ.
                                if (!dr["data_type"].ToString().EndsWith("LOB") && !ht_existing.ContainsKey(s_tablename.ToLower() + ";" + dr["column_name"].ToString().ToLower()))
                                {

                                    cObject.PanQuery query_item;
                                    query_item = new cObject.PanQuery();
                                    query_item.fieldname = dr["column_name"].ToString().ToLower();
                                    query_item.tablename = s_tablename;
                                    if (dr["data_type"].ToString().ToUpper() == "NUMBER")
                                    {
                                        query_item.fieldtype = "NUMMER";
                                    }
                                    else if (dr["data_type"].ToString().ToUpper() == "DATE")
                                    {
                                        query_item.fieldtype = "DATO";
                                    }
                                    else
                                    {
                                        query_item.fieldtype = "TEKST";
                                    }
                                    query_item.fieldvalue = "p_searchparam_p";
                                    usr.QryList.Add(query_item);
                                    ht_existing.Add(s_tablename.ToLower() + ";" + dr["column_name"].ToString().ToLower(), "test");
                                }
                            }
                            
                            
                        }
                    }
                }
            }
            catch (DatabaseException exc)
            {
                cUserMessage.ShowMessage(exc.DatabaseMessage);
            }
        }


        /// <summary>
        /// Fills usr_qry.QryList with the search fields for its ObjectCategory. Items already in
        /// the list are keyed first so they are not added twice. It then finds the category's main
        /// table and hands it to AddOneTable, adding the t243individ columns as well for category
        /// U. Database errors are shown to the user rather than thrown.
        /// </summary>
        private void GetSimpleSearchFields(DatabaseHandler conn, ref cUserQuery usr_qry)
        {
            Hashtable ht_existing = new Hashtable();

            if (usr_qry.QryList == null)
            {
                usr_qry.QryList = new ArrayList();

            }
            else
            {
                // Every existing item must be a cObject.PanQuery with non-null tablename and
                // fieldname; otherwise the cast or ToLower throws, and this code does not catch
                // it.
                for (int i = 0; i < usr_qry.QryList.Count; i++)
                {
                    if (!ht_existing.ContainsKey(((cObject.PanQuery)usr_qry.QryList[i]).tablename.ToLower() + ";" + ((cObject.PanQuery)usr_qry.QryList[i]).fieldname.ToLower()))
                    {
                        ht_existing.Add(((cObject.PanQuery)usr_qry.QryList[i]).tablename.ToLower() + ";" + ((cObject.PanQuery)usr_qry.QryList[i]).fieldname.ToLower(), "test");
                    }
                }
            }
            string s_return = "OK";
            string s_tablename;

            try
            {
                s_tablename = "";
                //Finn tabellnavn
                DataSet ds_tablename = new DataSet();
                // kategori is compared upper-cased on both sides, so the match ignores case.
                // hovedtabell = 'J' selects the class's main table.
                string sql = "select * from objektklassedefinisjon where upper(kategori) = '" + usr_qry.ObjectCategory.ToUpper().Replace("'", "''") + "' and hovedtabell = 'J'";
                s_return = conn.GetDataSet(ds_tablename, "objektklassedefinisjon", sql);
                if (s_return != "OK")
                {
                    throw new DatabaseException(s_return);
                }
                // Second try with "SOK" appended to the category, e.g. "LAGER" becomes "LAGERSOK".
                // It fills the same result table that the first query left empty.
                if (ds_tablename.Tables["objektklassedefinisjon"].Rows.Count == 0)
                {
                    sql = "select * from objektklassedefinisjon where upper(kategori) = '" + usr_qry.ObjectCategory.ToUpper().Replace("'", "''") + "SOK' and hovedtabell = 'J'";
                    s_return = conn.GetDataSet(ds_tablename, "objektklassedefinisjon", sql);
                    if (s_return != "OK")
                    {
                        throw new DatabaseException(s_return);
                    }
                }
                if (ds_tablename.Tables["objektklassedefinisjon"].Rows.Count > 0)
                {
                    // Only the first matching row is used, and its table name is lower-cased.
                    s_tablename = ds_tablename.Tables["objektklassedefinisjon"].Rows[0]["db_tabellnavn"].ToString().ToLower();
                }
                else
                {
                    s_tablename = FindTableNameFromCategory(usr_qry.ObjectCategory);
                }
                AddOneTable(conn, ref usr_qry, s_tablename, ref ht_existing);
                // Exact match only; the other equipment categories (R, K, DP and so on) get just
                // their main table.
                if (usr_qry.ObjectCategory == "U")
                {
                    AddOneTable(conn, ref usr_qry, "t243individ", ref ht_existing);
                }
            }
            catch (DatabaseException exc)
            {
                cUserMessage.ShowMessage(exc.DatabaseMessage);
            }
        }

        //Brukt ved brukergrensesnitt Søk i databasen og Mer
        private void GetSimpleSearchData(DatabaseHandler activeconn, ref DataSet ds, cUserQuery usr_in, string s_param)
        {
            // GetSimpleSearchFields runs before the dispatch, so every handler below that takes
            // usr receives it with its QryList filled.
            cUserQuery usr = usr_in;

            GetSimpleSearchFields(activeconn, ref usr);

            // Same first-match chain as JTAdvancedSearch, but the set differs. KURVE, LEV, BEHOV,
            // MALEPKT, FMEA, FMECA, HAZOP and INITIATIVE are handled only here. JS has no
            // JTAppType test, and J and PROSJ have no branch, so they reach cISYObject. Results go
            // into ds; the handlers' return values are not used.
            if (usr.ObjectCategory == "D" || usr.ObjectCategory == "I")
            {
                cDocument.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if ((usr.ObjectCategory == "U" || usr.ObjectCategory == "BRUKSRETT" || usr.ObjectCategory == "R" || usr.ObjectCategory == "EIENDOM" || usr.ObjectCategory == "ADM" || usr.ObjectCategory == "K" || usr.ObjectCategory == "DP"))
            {
                WELDEBEX.cEquipment.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "KURVE")
            {
                cMDChartProperty.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "JH")
            {
                cJob.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "JA")
            {
                cJob.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "JS")
            {
                cJobSpes.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "F")
            {
                cDefect.SimpleSearch(activeconn, ref ds, s_param, usr, "F");
                return;
            }
            else if (usr.ObjectCategory == "A")
            {
                cDefect.SimpleSearch(activeconn, ref ds, s_param, usr, "A");
                return;
            }
            else if (usr.ObjectCategory == "C")
            {
                cIndividual.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "JP")
            {
                cJobPlan.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "LAGER")
            {
                cStore.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "PARKOBJ")
            {
                cParkObject.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "LEV")
            {
                cSupplier.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "RESDEL")
            {
                cArticle.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "PROJECT")
            {
                cProject.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "TOOL")
            {
                cTool.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "ANMODN")
            {
                cOrder.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "BESTORDER")
            {
                cOrder.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "BEHOV")
            {
                cRequirement.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }
            else if (usr.ObjectCategory == "BILAG")
            {
                cInvoice.SimpleSearch(activeconn, ref ds, s_param, usr, "BILAG");
                return;
            }
            else if (usr.ObjectCategory == "T")
            {
                cCondition.SimpleSearch(activeconn, ref ds, s_param, usr, usr.ObjectCategory);
                return;
            }
            else if (usr.ObjectCategory == "MALEPKT")
            {
                cCondition.SimpleSearch(activeconn, ref ds, s_param, usr, usr.ObjectCategory);
                return;
            }
            else if (usr.ObjectCategory == "RCM")
            {
                cAnalysis.SimpleSearch(activeconn, ref ds, s_param, usr, usr.ObjectCategory);
                return;
            }
            else if (usr.ObjectCategory == "RCMJP")
            {
                cAnalysis.SimpleSearch(activeconn, ref ds, s_param, usr, usr.ObjectCategory);
                return;
            }
            else if (usr.ObjectCategory.StartsWith("ROS"))
            {
                cAnalysis.SimpleSearch(activeconn, ref ds, s_param, usr, usr.ObjectCategory);
                return;
            }
            else if (usr.ObjectCategory == "FMEA")
            {
                cAnalysis.SimpleSearch(activeconn, ref ds, s_param, usr, usr.ObjectCategory);
                return;
            }
            else if (usr.ObjectCategory == "FMECA")
            {
                cAnalysis.SimpleSearch(activeconn, ref ds, s_param, usr, usr.ObjectCategory);
                return;
            }
            else if (usr.ObjectCategory == "HAZOP")
            {
                cAnalysis.SimpleSearch(activeconn, ref ds, s_param, usr, usr.ObjectCategory);
                return;
            }
            else if (usr.ObjectCategory == "TILTAK")
            {
                // These property-type handlers receive only the search text, not usr, so the
                // fields just collected are not passed to them.
                Tiltak.SimpleSearch(activeconn, ref ds, s_param);
                return;
            }
            else if (usr.ObjectCategory == "PRORETTIGHET")
            {
                ProRettighet.SimpleSearch(activeconn, ref ds, s_param);
                return;
            }
            else if (usr.ObjectCategory == "LEALEASE")
            {
                LeieKontrakt.SimpleSearch(activeconn, ref ds, s_param, false);
                return;
            }
            else if (usr.ObjectCategory.StartsWith("PROTRANS"))
            {
                ProTrans.SimpleSearch(activeconn, ref ds, s_param, usr, usr.ObjectCategory);
                return;
            }
            else if (usr.ObjectCategory.StartsWith("DEVCASE"))
            {
                DevelopmentCase.SimpleSearch(activeconn, ref ds, s_param, usr, usr.ObjectCategory);
                return;
            }
            else if (usr.ObjectCategory == "PRO")
            {
                Eiendom.SimpleSearch(activeconn, ref ds, s_param);
                return;
            }
            else if (usr.ObjectCategory == "PROBLD")
            {
                Bygning.SimpleSearch(activeconn, ref ds, s_param);
                return;
            }
            else if (usr.ObjectCategory == "PROBLDFLOOR")
            {
                Etasje.SimpleSearch(activeconn, ref ds, s_param);
                return;
            }
            else if (usr.ObjectCategory == "PROBLDZONE")
            {
                Zone.SimpleSearch(activeconn, ref ds, s_param);
                return;
            }
            else if (usr.ObjectCategory == "PROBLDFLAT")
            {
                Leilighet.SimpleSearch(activeconn, ref ds, s_param);
                return;
            }
            else if (usr.ObjectCategory == "PROGROUND")
            {
                GrunnEiendom.SimpleSearch(activeconn, ref ds, s_param);
                return;
            }
            else if (usr.ObjectCategory == "PROLAND")
            {
                // ds is passed by value here and for Rom below. Rows the handler adds to this
                // DataSet are seen by the caller, but a new DataSet assigned inside the handler
                // would not reach it.
                UteAnlegg.SimpleSearch(activeconn, ds, s_param);
                return;
            }
            else if (usr.ObjectCategory == "INITIATIVE")
            {
                InitiativeSearch.SimpleSearch(activeconn, ref ds, s_param);
                return;
            }
            else if (usr.ObjectCategory == "PROBLDROM")
            {
                FDVSQL.Objektklasser.Rom.SimpleSearch(activeconn, ds, s_param);
                return;
            }
            else
            {
                cISYObject.SimpleSearch(activeconn, ref ds, s_param, usr);
                return;
            }

        }



        /// <summary>
        /// Søker fra kategori ISY
        /// </summary>
        /// <param name="activeconn">Konnectionen</param>
        /// <param name="ds">Dataset'en som man returneres med resultater</param>
        /// <param name="s_param">Parametr i søkningen</param>
        /// <param name="ali_usrqueries">Det er null</param>
        /// <returns>Kategorien som søkningen gjelder</returns>
        public string JTSimpleSearch(DatabaseHandler activeconn, ref DataSet ds, ArrayList ali_usrqueries, string s_param)
        {
            // With a null ali_usrqueries this overload searches nothing and returns null, because
            // s_simpleparam is null.
            string s_rt = JTSimpleSearch(activeconn, ref ds, ali_usrqueries, s_param, null);
            return s_rt;
        }


        /// <summary>
        /// Makes a simple "one-field" search withoud having the app.start up
        /// Array list of ObjectCategory, if null then added
        /// </summary>
        /// <param name="activeconn"></param>
        /// <param name="ds"></param>
        /// <param name="s_param"></param>
        /// <param name="ali_usrqueries"></param>
        /// <returns></returns>
        public string JTSimpleSearch(DatabaseHandler activeconn, ref DataSet ds, ArrayList ali_usrqueries, string s_param, string s_simpleparam)
        {
            // Returns the category that was searched, null if nothing was searched, or
            // "cNodeTypes" once two or more queries have run. For example, a list of two query
            // names returns "cNodeTypes" after both searches. When the list is non-null,
            // s_simpleparam is ignored; an empty list returns null.
            string s_foundcategory = null;
            if (ali_usrqueries == null)
            {
                if (s_simpleparam != null)
                {
                    cUserQuery usr_simple_qry = new cUserQuery(activeconn, s_simpleparam);
                    GetSimpleSearchData(activeconn, ref ds, usr_simple_qry, s_param);
                    s_foundcategory = usr_simple_qry.ObjectCategory;
                }
            }
            else if (ali_usrqueries.Count > 0)
            {
                for (int i = 0; i < ali_usrqueries.Count; i++)
                {
                    // Each list item is turned into a query name through ToString. The same ds is
                    // handed to every search in turn, with the same s_param.
                    cUserQuery usr_simple_qry = new cUserQuery(activeconn, ali_usrqueries[i].ToString());
                    GetSimpleSearchData(activeconn, ref ds, usr_simple_qry, s_param);
                    if (s_foundcategory == null)
                    {
                        s_foundcategory = usr_simple_qry.ObjectCategory;
                    }
                    else
                    {
                        s_foundcategory = "cNodeTypes";
                    }
                }
            }
            return s_foundcategory;
        }



    }
}
