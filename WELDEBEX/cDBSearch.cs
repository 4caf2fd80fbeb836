/*
 * Routes search requests to the search class for an object category code, and every result lands
 * in the DataSet the caller passes by ref. Advanced search hands the query list straight to the
 * matching class, then copies the connection's last SQL into a static field that all instances
 * share. Simple search builds a cUserQuery from each serialized query string. When a start
 * parameter allows it, the query's field list is widened with all non-LOB columns of the
 * category's main table before dispatch. The simple-search entry returns a category code, or
 * "cNodeTypes" when more than one query ran.
 */
using System;
using JTUserMessage;
using JTLib;
using JTDBConn;
using System.Data;

namespace WELDEBEX
{
    public class cDBSearch
    {
        /// <summary>
        /// Static, so one value is shared by every instance and thread. Each call to the
        /// five-argument JTAdvancedSearch overwrites it with the connection's LastQuery; simple
        /// search never sets it.
        /// </summary>
        public static string LastQuery;

        #region -- AVANSERT SØK -----

        /// <summary>
        /// Convenience overload that discards the category the five-argument overload may report.
        /// </summary>
        public string JTAdvancedSearch(cDBConn activeconn, ref DataSet ds, string s_cat, System.Collections.ArrayList qry_list)
        {
            string s_founcat;
            return (this.JTAdvancedSearch(activeconn, ref ds, s_cat, qry_list, out s_founcat));
        }

        /// <summary>
        /// Checks run top to bottom and the first match wins, so order matters. Exact codes are
        /// tested before the "ROS" prefix test, and any code that nothing else matches goes to
        /// cISYObject. s_foundcat is set only by that fallback branch and stays null for every
        /// named category. s_cat must not be null, because it would reach the StartsWith call.
        /// </summary>
        public string JTAdvancedSearch(cDBConn activeconn, ref DataSet ds, string s_cat, System.Collections.ArrayList qry_list, out string s_foundcat)
        {
            s_foundcat = null;
            string s_return = "";

            if (s_cat == "D" || s_cat == "I")
            {
                s_return = cDocument.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "U" || s_cat == "R" || s_cat == "EIENDOM" || 
                     s_cat == "ADM" || s_cat == "K" || s_cat == "DP")
            {
                s_return = cEquipment.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "J" || s_cat == "JH" || s_cat == "JA")
            {
                s_return = cJob.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "JS" && JTLib.cStartData.JTAppType != "ISYPark")
            {
                s_return = cJobSpes.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "F")
            {
                // F and A share cDefect, and each passes its own literal code.
                s_return = cDefect.AdvancedSearch(activeconn, ref ds, qry_list, "F");
            }
            else if (s_cat == "A")
            {
                s_return = cDefect.AdvancedSearch(activeconn, ref ds, qry_list, "A");
            }
            else if (s_cat == "C")
            {
                s_return = cIndividual.AdvancedSearch(activeconn, ref ds, qry_list, "C");
            }
            else if (s_cat == "JP")
            {
                s_return = cJobPlan.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "LAGER")
            {
                s_return = cStore.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "PARKOBJ")
            {
                s_return = cParkObject.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "RESDEL")
            {
                s_return = cArticle.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "PROJECT" || s_cat == "PROSJ")
            {
                // Both the English and the Norwegian project codes reach the same project search.
                s_return = FDVSQL.cProject.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "TOOL")
            {
                s_return = cTool.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "ANMODN")
            {
                s_return = cOrder.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "BESTORDER")
            {
                s_return = cOrder.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "BILAG")
            {
                s_return = cInvoice.AdvancedSearch(activeconn, ref ds, qry_list, "BILAG");
            }
            else if (s_cat == "T")
            {
                s_return = cCondition.AdvancedSearch(activeconn, ref ds, qry_list);
            }
            else if (s_cat == "RCM")
            {
                s_return = cAnalysis.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "RCMJP")
            {
                s_return = cAnalysis.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat.StartsWith("ROS"))
            {
                s_return = cAnalysis.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "FME")
            {
                s_return = cAnalysis.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "FMC")
            {
                s_return = cAnalysis.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "HAZ")
            {
                s_return = cAnalysis.AdvancedSearch(activeconn, ref ds, qry_list, s_cat);
            }
            else if (s_cat == "MDCHART")
            {
                s_return = cMDChartProperty.AdvancedSearch(activeconn, ref ds, qry_list, s_cat); 
            }
            else
            {
                // Objektavhengige kolonner. Finnes på objektklasse
                s_return = cISYObject.AdvancedSearch(activeconn, ref ds, qry_list, s_cat, out s_foundcat);
            }

            // Runs after whichever branch was taken, so LastQuery holds the SQL the connection
            // recorded during this search.
            LastQuery = activeconn.LastQuery; 
            return s_return;
        }

        #endregion

        #region -- ENKELSØK -----

        /// <summary>
        /// Fallback map from category code to table name, used only when objektklassedefinisjon has
        /// no main-table row for the category. Unknown codes return "", and AddOneTable treats that
        /// as nothing to add. The codes covered here are not the same set as in either dispatcher:
        /// "J" and "PROSJ" are missing, while "KURVE", "LEV", "BEHOV" and "MALEPKT" are present.
        /// </summary>
        private string FindTableNameFromCategory(string s_category)
        {
            if (s_category == "D" || s_category == "I")
            {
                return "t110dok_dokument";
            }
            else if (s_category == "U" || s_category == "R" || s_category == "EIENDOM" ||
                     s_category == "ADM" || s_category == "K" || s_category == "DP")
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
            return "";
        }

        /// <summary>
        /// Appends one query line for each column of s_tablename that is not a LOB and is not yet
        /// registered in ht_existing. Every new line is also added to ht_existing, so a later call
        /// for another table, or the same one, adds no duplicates. A database error is caught and
        /// shown as a message before any line is added, so usr.QryList stays unchanged. An empty
        /// table name does nothing.
        /// </summary>
        public static void AddOneTable(cDBConn conn, ref cUserQuery usr, string s_tablename, ref System.Collections.Hashtable ht_existing)
        {
            string s_resp = "OK";
            try
            {
                if (s_tablename.Length > 0)
                {
                    DataSet ds_tab = new DataSet();
                    // The table name is uppercased for the metadata lookup, with quotes doubled.
                    // Rows come back in column_id order, so query lines follow the table's column
                    // order. The result table is named after s_tablename, which is why the lookup
                    // below uses that same name.
                    s_resp = conn.GetDataSet(ref ds_tab, s_tablename, "select * from isyfdvtabcolumns where table_name = '" + s_tablename.ToUpper().Replace("'", "''") +
                                "' order by column_id");
                    if (s_resp != "OK")
                    {
                        throw new cDBException(s_resp);
                    }

                    // Guards against the named result table being absent from the DataSet.
                    if (ds_tab.Tables[s_tablename] != null)
                    {
                        foreach (DataRow dr in ds_tab.Tables[s_tablename].Rows)
                        {
                            // The comparison is case-sensitive on data_type as stored, so "CLOB"
                            // and "BLOB" are skipped but a lowercase "clob" would not be.
                            if (!dr["data_type"].ToString().EndsWith("LOB"))
                            {
                                // The key is table and column joined by a semicolon, both
                                // lowercased. For example, "utstyr;navn" blocks a second "NAVN"
                                // line for the same table, but not a "navn" column of t243individ.
                                if (!ht_existing.ContainsKey(s_tablename.ToLower() + ";" + dr["column_name"].ToString().ToLower()))
                                {
                                    cObject.PanQuery pq_line = new cObject.PanQuery();
                                    pq_line.fieldname = dr["column_name"].ToString().ToLower();
                                    pq_line.tablename = s_tablename;

                                    // Data types map to the query field types: NUMBER becomes
                                    // NUMMER, DATE becomes DATO, and everything else becomes
                                    // TEKST.
                                    if (dr["data_type"].ToString().ToUpper() == "NUMBER")
                                    {
                                        pq_line.fieldtype = "NUMMER";
                                    }
                                    else if (dr["data_type"].ToString().ToUpper() == "DATE")
                                    {
                                        pq_line.fieldtype = "DATO";
                                    }
                                    else
                                    {
                                        pq_line.fieldtype = "TEKST";
                                    }
                                    pq_line.fieldvalue = "p_searchparam_p";
                                    usr.QryList.Add(pq_line);
                                    // Registering the key here is what lets later AddOneTable
                                    // calls on the same hashtable skip columns already added.
                                    ht_existing.Add(s_tablename.ToLower() + ";" + dr["column_name"].ToString().ToLower(), "test");
                                }
                            }
                        }
                    }
                }
            }
            catch (cDBException ex)
            {
                JTUserMessage.cUserMessage.ShowMessage(ex.JTMessage);
            }

        }

        /// <summary>
        /// Finn og sett inn alle kolonner i sql variabel
        /// </summary>
        /// <param name="conn">Current connection</param>
        /// <param name="usr_qry">Userquery med user og sql</param>
        private void GetSimpleSearchFields(cDBConn conn, ref cUserQuery usr_qry)
        {
            // Seeds the duplicate set from fields already in the query list, so chosen fields are
            // not added twice. The ContainsKey test is needed because Hashtable.Add throws when
            // the same key is added twice, which would happen if the list already held a repeated
            // field.
            System.Collections.Hashtable ht_existing = new System.Collections.Hashtable();
            if (usr_qry.QryList == null)
                usr_qry.QryList = new System.Collections.ArrayList();
            else
            {
                for (int io = 0; io < usr_qry.QryList.Count; io++)
                {
                    if (!ht_existing.ContainsKey(((cObject.PanQuery)usr_qry.QryList[io]).tablename.ToLower() + ";" +
                        ((cObject.PanQuery)usr_qry.QryList[io]).fieldname.ToLower()))
                    {
                        ht_existing.Add(((cObject.PanQuery)usr_qry.QryList[io]).tablename.ToLower() + ";" +
                            ((cObject.PanQuery)usr_qry.QryList[io]).fieldname.ToLower(), "test");
                    }
                }
            }

            string s_resp = "OK";
            try
            {
                string s_tablename = "";

                DataSet ds_tab = new DataSet();
                // Looks up the category's main table (hovedtabell = 'J') with the category
                // uppercased and quotes doubled.
                string s_sql = "select * from objektklassedefinisjon where upper(kategori) = '" + usr_qry.ObjectCategory.ToUpper().Replace("'", "''") +
                               "' and hovedtabell = 'J'";
                s_resp = conn.GetDataSet(ref ds_tab, "objektklassedefinisjon", s_sql);
                if (s_resp != "OK")
                {
                    throw new cDBException(s_resp);
                }
                else
                {
                    // If no row is found, the lookup is retried with "SOK" appended to the
                    // uppercased category, for example "U" becomes "USOK".
                    if (ds_tab.Tables["objektklassedefinisjon"].Rows.Count == 0)
                    {
                        s_sql = "select * from objektklassedefinisjon where upper(kategori) = '" + usr_qry.ObjectCategory.ToUpper().Replace("'", "''") + "SOK" +
                                "' and hovedtabell = 'J'";
                        s_resp = conn.GetDataSet(ref ds_tab, "objektklassedefinisjon", s_sql);
                        if (s_resp != "OK")
                        {
                            throw new cDBException(s_resp);
                        }
                    }

                    if (ds_tab.Tables["objektklassedefinisjon"].Rows.Count > 0)
                    {
                        // Only the first matching row is used, lowercased.
                        s_tablename = ds_tab.Tables["objektklassedefinisjon"].Rows[0]["db_tabellnavn"].ToString().ToLower(); ;
                    }
                    else
                    {
                        // Reached when neither lookup found a row; may return "".
                        s_tablename = FindTableNameFromCategory(usr_qry.ObjectCategory);
                    }
                }

                // When s_tablename is "", AddOneTable adds nothing. Only the main table's columns
                // are added at this step.
                AddOneTable(conn, ref usr_qry, s_tablename, ref ht_existing);
                
                // Legg med kolonnene til individ om vi ser på UTSTYR (det er egentlig nok med at individ ikke er satt først, som jo er tilfelle)
                if (usr_qry.ObjectCategory == "U")
                {
                    // Goes through the same hashtable, so individual columns are added alongside
                    // the equipment columns rather than replacing them. Its keys carry the
                    // t243individ prefix, so they never collide with utstyr keys.
                    AddOneTable(conn, ref usr_qry, "t243individ", ref ht_existing);
                }
            }
            catch (cDBException ex)
            {
                // Errors are only shown to the user. The query keeps any lines added before the
                // failure, and the search in GetSimpleSearchData still runs.
                JTUserMessage.cUserMessage.ShowMessage(ex.JTMessage);

            }
        }

        /// <summary>
        /// Get simple search from input data and fills dataset
        /// </summary>
        /// <param name="activeconn">Current databaseconnection</param>
        /// <param name="ds">Dataset to fill</param>
        /// <param name="usr_in">Userquery</param>
        /// <param name="s_param">Search parameter string</param>
        private void GetSimpleSearchData(cDBConn activeconn, ref DataSet ds, cUserQuery usr_in, string s_param)
        {
            cUserQuery usr_fin = usr_in;
            // Field widening happens only when the start parameter SimpleSearchAllFields is
            // exactly "J"; otherwise the query runs with the fields it was built with.
            if (JTLib.cStartData.GetJTParameter("SimpleSearchAllFields") == "J")
            {
                GetSimpleSearchFields(activeconn, ref usr_fin);
            }
            // Dispatches on the query's category. Nothing is returned, and results reach the
            // caller only through ds. Compared with advanced search, this list adds KURVE, LEV,
            // BEHOV and MALEPKT, and "J" is not handled here, so it falls to cISYObject.
            if (usr_fin.ObjectCategory == "D" ||
                usr_fin.ObjectCategory == "I")
            {
                cDocument.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "U" || usr_fin.ObjectCategory == "R" ||
                     usr_fin.ObjectCategory == "EIENDOM" || usr_fin.ObjectCategory == "ADM" ||
                     usr_fin.ObjectCategory == "K" || usr_fin.ObjectCategory == "DP")
            {
                cEquipment.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "KURVE")
            {
                cMDChartProperty.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "JH")
            {
                cJob.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "JA")
            {
                cJob.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "JS")
            {
                cJobSpes.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "F")
            {
                cDefect.SimpleSearch(activeconn, ref ds, s_param, usr_fin, "F");
            }
            else if (usr_fin.ObjectCategory == "A")
            {
                cDefect.SimpleSearch(activeconn, ref ds, s_param, usr_fin, "A");
            }
            else if (usr_fin.ObjectCategory == "C")
            {
                cIndividual.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "JP")
            {
                cJobPlan.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "LAGER")
            {
                cStore.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "PARKOBJ")
            {
                cParkObject.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "LEV")
            {
                FDVSQL.cSupplier.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "RESDEL")
            {
                cArticle.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "PROJECT")
            {
                FDVSQL.cProject.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "TOOL")
            {
                cTool.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "ANMODN")
            {
                cOrder.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "BESTORDER")
            {
                cOrder.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "BEHOV")
            {
                cRequirement.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
            else if (usr_fin.ObjectCategory == "BILAG")
            {
                cInvoice.SimpleSearch(activeconn, ref ds, s_param, usr_fin, "BILAG");
            }
            else if (usr_fin.ObjectCategory == "T")
            {
                // T and MALEPKT both go to cCondition, with the category passed so the callee can
                // tell them apart.
                cCondition.SimpleSearch(activeconn, ref ds, s_param, usr_fin, usr_fin.ObjectCategory);
            }
            else if (usr_fin.ObjectCategory == "MALEPKT")
            {
                cCondition.SimpleSearch(activeconn, ref ds, s_param, usr_fin, usr_fin.ObjectCategory);
            }
            else if (usr_fin.ObjectCategory == "RCM")
            {
                cAnalysis.SimpleSearch(activeconn, ref ds, s_param, usr_fin, usr_fin.ObjectCategory);
            }
            else if (usr_fin.ObjectCategory == "RCMJP")
            {
                cAnalysis.SimpleSearch(activeconn, ref ds, s_param, usr_fin, usr_fin.ObjectCategory);
            }
            else if (usr_fin.ObjectCategory.StartsWith("ROS"))
            {
                // Same prefix rule as advanced search: any category starting with "ROS" goes to
                // the analysis search.
                cAnalysis.SimpleSearch(activeconn, ref ds, s_param, usr_fin, usr_fin.ObjectCategory);
            }
            else if (usr_fin.ObjectCategory == "FMEA")
            {
                cAnalysis.SimpleSearch(activeconn, ref ds, s_param, usr_fin, usr_fin.ObjectCategory);
            }
            else if (usr_fin.ObjectCategory == "FMECA")
            {
                cAnalysis.SimpleSearch(activeconn, ref ds, s_param, usr_fin, usr_fin.ObjectCategory);
            }
            else if (usr_fin.ObjectCategory == "HAZOP")
            {
                cAnalysis.SimpleSearch(activeconn, ref ds, s_param, usr_fin, usr_fin.ObjectCategory);
            }
            else
            {
                // Every category not listed above, including codes that FindTableNameFromCategory
                // does not know, is searched as a generic object.
                cISYObject.SimpleSearch(activeconn, ref ds, s_param, usr_fin);
            }
        }

        /// <summary>
        /// Overload with no single query string. If ali_usrqueries is null, nothing is searched and
        /// null is returned.
        /// </summary>
        public string JTSimpleSearch(cDBConn activeconn, ref DataSet ds, System.Collections.ArrayList ali_usrqueries, string s_param)
        {
            return (this.JTSimpleSearch(activeconn, ref ds, ali_usrqueries, s_param, null));
        }

        /// <summary>
        /// When ali_usrqueries is non-null, s_simpleparam is ignored, and each entry's ToString()
        /// is parsed by the cUserQuery constructor. Every query fills the same ds. With both
        /// arguments null, nothing runs and null is returned.
        /// </summary>
        public string JTSimpleSearch(cDBConn activeconn, ref DataSet ds, System.Collections.ArrayList ali_usrqueries, string s_param, string s_simpleparam)
        {
            string s_foundcat = null;
            cUserQuery usr_new;
            if (ali_usrqueries == null)
            {
                if (s_simpleparam != null)
                {
                    usr_new = new cUserQuery(activeconn, s_simpleparam);
                    GetSimpleSearchData(activeconn, ref ds, usr_new, s_param);
                    s_foundcat = usr_new.ObjectCategory;
                }
            }
            else
            {
                // An empty list runs no search and returns null.
                if (ali_usrqueries.Count > 0)
                {
                    for (int ip = 0; ip < ali_usrqueries.Count; ip++)
                    {
                        usr_new = new cUserQuery(activeconn, ali_usrqueries[ip].ToString());
                        GetSimpleSearchData(activeconn, ref ds, usr_new, s_param);
                        // The first query reports its own category; any further query replaces it
                        // with "cNodeTypes". For example, two queries for "U" then "D" return
                        // "cNodeTypes", and one query for "U" returns "U".
                        if (s_foundcat == null)
                        {
                            s_foundcat = usr_new.ObjectCategory;
                        }
                        else
                        {
                            s_foundcat = "cNodeTypes";
                        }
                    }
                }
            }
            return s_foundcat;
        }
        #endregion
    }

}
