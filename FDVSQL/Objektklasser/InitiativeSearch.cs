/*
 * Runs the quick text search for initiatives. It gathers the initiative table's searchable fields,
 * makes sure procode, proname and proaddress are among them, and has cObject build a where clause
 * from the search text. When a clause results, it is remembered on cISYObject as the last simple
 * search and appended to a fixed column list. Rows are then loaded into the "initiative" table of
 * the caller's DataSet. A database error is shown to the user, and its message is returned instead
 * of "OK".
 */
using System;
using System.Collections;
using System.Data;
using CommonLibraries.DatabaseManager;
using FDVLib;

namespace FDVSQL.Objektklasser
{
    public class InitiativeSearch
    {
        #region //SimpleSearch
        public static string SimpleSearch(DatabaseHandler conn, ref DataSet ds, string s_value)
        {
            // This value is returned unchanged, and the DataSet is left untouched, when the search
            // text is empty or no where clause can be built. A null s_value throws a
            // NullReferenceException, because only DatabaseException is caught.
            string s_sql = "OK";
            try
            {
                if (s_value.Length > 0)
                {
                    string s_where = "";
                    cUserQuery s_surr = new cUserQuery(ActiveDatabase.DatabaseHandler);
                    s_surr.QryList = new ArrayList();
                    s_surr.ObjectCategory = "INITIATIVE";
                    // ht_added_fields holds "table;field" keys for fields already in QryList.
                    // Hashtable.Add throws on a key that is already present, so each extra field
                    // below is checked first.
                    Hashtable ht_added_fields = new Hashtable();
                    //add hovedtabell først
                    cDBSearch.AddOneTable(ActiveDatabase.DatabaseHandler, ref s_surr, "initiative", ref ht_added_fields);

                    if (!ht_added_fields.ContainsKey("initiative;procode"))
                    {
                        // PanQuery is created with default and its fields are set directly, so it
                        // is a value type. Each Add therefore stores its own copy.
                        cObject.PanQuery btx = default(cObject.PanQuery);
                        btx.fieldname = "procode";
                        btx.tablename = "initiative";
                        btx.fieldtype = "TEKST";
                        btx.fieldvalue = "p_searchparam_p";
                        s_surr.QryList.Add(btx);
                        ht_added_fields.Add("initiative;procode", "test");
                    }

                    if (!ht_added_fields.ContainsKey("initiative;proname"))
                    {
                        cObject.PanQuery btx = default(cObject.PanQuery);
                        btx.fieldname = "proname";
                        btx.tablename = "initiative";
                        btx.fieldtype = "TEKST";
                        btx.fieldvalue = "p_searchparam_p";
                        s_surr.QryList.Add(btx);
                        ht_added_fields.Add("initiative;proname", "test");
                    }

                    if (!ht_added_fields.ContainsKey("initiative;proaddress"))
                    {
                        cObject.PanQuery btx = default(cObject.PanQuery);
                        btx.fieldname = "proaddress";
                        btx.tablename = "initiative";
                        btx.fieldtype = "TEKST";
                        btx.fieldvalue = "p_searchparam_p";
                        s_surr.QryList.Add(btx);
                        ht_added_fields.Add("initiative;proaddress", "test");
                    }

                    // The category passed here is INITIATIVE, the same value that is stored as the
                    // last search category below.
                    s_where = cObject.BuildSimpleSearchWhere(s_value,s_surr ,s_surr.ObjectCategory);
                    if (s_where.Length > 0)
                    {
                        // Both values are set only when a non-empty clause exists. A failed query
                        // afterwards still leaves them updated.
                        cISYObject.LastSimpleSearchCategory = s_surr.ObjectCategory;
                        cISYObject.LastWhereClauseForSimpleSearch = s_where;

                        string s_select2 = "select initiative_id, name, description, note, objid, budget_year, budget_this_year, budget_total, prognosis_this_year, prognosis_total, planned_completion_date, planned_start_date, prognosis_start, prognosis_stop, created_by, created_date, modified_by, modified_date, status_code, status_modified_by, status_modified_date, priority_code, project_reference, cause_code, initiative_responsible from initiative";
                        // The three search columns are spliced in by replacing "from initiative"
                        // in the select text. Every result row gets INITIATIVE as searchtype and
                        // searchkategori, and null as searchdato.
                        string s_search = FDVLib.cFunctions.AddWhereAnd(s_select2.Replace("from initiative", ", '" + s_surr.ObjectCategory + "' as searchtype, null as searchdato, '" + s_surr.ObjectCategory + "' as searchkategori from initiative"), s_where);

                        s_sql = conn.GetDataSet(ds, "initiative", s_search);
                        if (s_sql != "OK")
                        {
                            throw new DatabaseException(s_sql);
                        }
                    }
                }
            }
            catch (DatabaseException e)
            {
                FDVUserMessage.cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            return s_sql;
        }
        #endregion
    }
}
