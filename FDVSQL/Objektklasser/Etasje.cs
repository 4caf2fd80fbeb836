/*
 * Adds derived area and volume figures to the standard object handling for probldfloor rows. The
 * constructor adds virtual columns to the floor, room and zone tables, splits the building and
 * floor codes from the tree node, and installs a custom select that computes ka, bra and
 * accumulated values. Save derives wall area and volumes from height before delegating to the base
 * save. Two static searches run the same computed select with a generated where clause and load
 * the result into a probldfloor table.
 */
using System;
using System.Collections;
using System.Data;

using CommonLibraries.DatabaseManager;
using FDVLib;
using FDVUserMessage;

using FDVSQL;

namespace FDVSQL.Objektklasser
{
	public class Etasje: cISYObject
	{
        public Etasje(DatabaseHandler databaseHandler, string objectCategory, cNodeType jtNode)
            : base(databaseHandler, objectCategory, jtNode)
        {
            // Adds the virtual double columns that the selects compute; this must run only once
            // per instance, because adding a column name a second time throws
            // DuplicateNameException.
            AddToDataSet();

            string s_probld_code = "";
            string s_probldfloor_code = "";
            // NodeCode is split at the first "->", e.g. "B1->02" gives B1 and 02; without "->"
            // both codes stay empty and the query matches only rows with empty codes.
            if (jtNode.NodeCode.Contains("->"))
            {
                s_probld_code = jtNode.NodeCode.Substring(0, jtNode.NodeCode.IndexOf("->"));
                s_probldfloor_code = jtNode.NodeCode.Substring(jtNode.NodeCode.IndexOf("->") + 2);
            }
            
            // ka is bta minus nta and bra is p_rom plus s_rom, e.g. bta 120 and nta 100 give ka
            // 20; the acc_ columns come from database functions called per floor.
            string sql = string.Format("select probldfloor.*, bta - nta as ka, p_rom + s_rom as bra, get_acc_bta_for_floor(probld_code, probldfloor_code) as acc_bta, get_acc_nta_for_floor(probld_code, probldfloor_code) as acc_nta, get_acc_ka_for_floor(probld_code, probldfloor_code) as acc_ka from probldfloor where probld_code = '{0}' and probldfloor_code = '{1}'", s_probld_code.Replace("'", "''"), s_probldfloor_code.Replace("'", "''"));

            ISYTableDef t = (ISYTableDef)ht_tables["probldfloor"];
            // The custom select is stored on the probldfloor table definition with the "override"
            // prefix, and the derived column names are added to each table's l_dsp_felter list.
            t.s_sql = "override" + sql;
            t.l_dsp_felter.Add("ka");
            t.l_dsp_felter.Add("bra");
            t.l_dsp_felter.Add("acc_bta");
            t.l_dsp_felter.Add("acc_nta");
            t.l_dsp_felter.Add("acc_ka");
            // The entry is written back after editing, which matters if ISYTableDef is a value
            // type and the cast produced a copy.
            ht_tables["probldfloor"] = t;

            t = (ISYTableDef)ht_tables["probldrom"];
            t.l_dsp_felter.Add("ka");
            ht_tables["probldrom"] = t;

            t = (ISYTableDef)ht_tables["probldzone"];
            t.l_dsp_felter.Add("ka");
            t.l_dsp_felter.Add("bra");
            t.l_dsp_felter.Add("acc_bta");
            t.l_dsp_felter.Add("acc_nta");
            t.l_dsp_felter.Add("acc_ka");
            ht_tables["probldzone"] = t;
        }

        /// <summary>
        /// Saves the Probldfloor to the database.
        /// </summary>
        public override string Save()
        {
            // Derived values are recomputed only when there is exactly one floor row and it is new
            // or changed; otherwise the row goes to base.Save untouched.
            if (ds_object.Tables["probldfloor"] != null && ds_object.Tables["probldfloor"].Rows.Count == 1)
            {
                DataRow dr = ds_object.Tables["probldfloor"].Rows[0];
                if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
                {
                    // Every derived value needs height, so an empty height clears all three in the
                    // else branch.
                    if (dr["height"].ToString().Length > 0)
                    {
                        if (dr["perimeter"].ToString().Length > 0)
                        {
                            // wall_area is perimeter times height, e.g. 40 × 3 = 120; a value that
                            // fails to convert leaves the field DBNull instead of throwing.
                            try { dr["wall_area"] = Convert.ToDouble(dr["perimeter"]) * Convert.ToDouble(dr["height"]); }
                            catch { dr["wall_area"] = DBNull.Value; } 
                        }
                        else
                            dr["wall_area"] = DBNull.Value;

                        if (dr["p_rom"].ToString().Length > 0 && dr["s_rom"].ToString().Length > 0)
                        {
                            // brv is (p_rom + s_rom) × height, e.g. (80 + 20) × 3 = 300; both room
                            // areas must be present.
                            try { dr["brv"] = (Convert.ToDouble(dr["p_rom"]) + Convert.ToDouble(dr["s_rom"])) * Convert.ToDouble(dr["height"]); }
                            catch { dr["brv"] = DBNull.Value; }
                        }
                        else
                            dr["brv"] = DBNull.Value;

                        // btv uses the floor's own bta when present and falls back to the virtual
                        // acc_bta column, e.g. bta 110 and height 3 give 330.
                        if (dr["bta"].ToString().Length > 0)
                        {
                            try { dr["btv"] = Convert.ToDouble(dr["bta"]) * Convert.ToDouble(dr["height"]); }
                            catch { dr["btv"] = DBNull.Value; }
                        }
                        else if (dr["acc_bta"].ToString().Length > 0)
                        {
                            try { dr["btv"] = Convert.ToDouble(dr["acc_bta"]) * Convert.ToDouble(dr["height"]); }
                            catch { dr["btv"] = DBNull.Value; }
                        }
                        else
                            dr["btv"] = DBNull.Value;
                    }
                    else
                    {
                        dr["wall_area"] = DBNull.Value;
                        dr["brv"] = DBNull.Value;
                        dr["btv"] = DBNull.Value;
                    }
                }
            }

            // Runs after the derived fields are set, so base.Save sees them.
            return base.Save();
        }

        /// <summary>
        /// Handles advanced search
        /// </summary>
        /// <param name="dataSet">DataSet where result should be returned, will be cleared first</param>
        /// <param name="searchParameters">List of parameters to search (ISYSearchParameters)</param>
        /// <param name="objectCategory">Object category to search</param>
        /// <param name="foundObjectCategory">Out parameter where category for the search results should be returned</param>
        public static string AdvancedSearch(DatabaseHandler databaseHandler, ref DataSet dataSet, ArrayList searchParameters, string objectCategory, out string foundObjectCategory)
        {
            string l_retval = "OK";

            foundObjectCategory = objectCategory;       //Currently no support for different category for search result than was searched

            try
            {
                // The always-true 'validprobld' condition lets further conditions be appended with
                // " and "; subselects add probld_name and pro_name as name (code), e.g. Main (B1),
                // with pro_name found through the floor's building.
                string sql = "select probldfloor.*, bta - nta as ka, p_rom + s_rom as bra, get_acc_bta_for_floor(probld_code, probldfloor_code) as acc_bta, get_acc_nta_for_floor(probld_code, probldfloor_code) as acc_nta, get_acc_ka_for_floor(probld_code, probldfloor_code) as acc_ka, 'PROBLDFLOOR' as searchtype, null as searchdato, 'PROBLDFLOOR' as searchkategori, (select name || ' (' || probld_code || ')' from probld where probld.probld_code = probldfloor.probld_code) as probld_name, (select name || ' (' || pro_code || ')' from pro where pro.pro_code = (select pro_code from probld where probld.probld_code = probldfloor.probld_code)) as pro_name from probldfloor where ('validprobld' = 'validprobld')";

                Hashtable o_tables = new Hashtable();
                // The upper-cased category is passed twice with an empty table map; an empty
                // result leaves the base select unfiltered.
                string s = cObject.BuildAdvancedSearchWhere(searchParameters, objectCategory.ToUpper(), objectCategory.ToUpper(), o_tables);
                
                if (!string.IsNullOrEmpty(s))
                    sql += " and " + s;

                sql = cJTGetDataLists.ReplaceSQLText(databaseHandler, sql);

                l_retval = databaseHandler.GetDataSet(dataSet, "probldfloor", sql);
                // A non-OK status is turned into a DatabaseException and caught below, so the
                // caller gets the database message as the return value instead of an exception.
                if (l_retval != "OK")
                    throw new DatabaseException(l_retval);
            }
            catch (DatabaseException ex)
            {
                l_retval = ex.DatabaseMessage;
            }

            return l_retval;
        }

        #region SimpleSearch
        /// <summary>
        /// Handles simple search
        /// </summary>
        /// <param name="dataSet">DataSet where result should be returned, will be cleared first</param>
        /// <param name="searchValue">Value to search for</param>
        public static string SimpleSearch(DatabaseHandler databaseHandler, ref DataSet dataSet, string searchValue)
        {
            string l_retval = "OK";

            try
            {
                // A null or empty search value returns OK at once, without running a query or
                // touching dataSet.
                if (string.IsNullOrEmpty(searchValue))
                    return l_retval;

                string sql = "select probldfloor.*, bta - nta as ka, p_rom + s_rom as bra, get_acc_bta_for_floor(probld_code, probldfloor_code) as acc_bta, get_acc_nta_for_floor(probld_code, probldfloor_code) as acc_nta, get_acc_ka_for_floor(probld_code, probldfloor_code) as acc_ka, 'PROBLDFLOOR' as searchtype, null as searchdato, 'PROBLDFLOOR' as searchkategori, (select name || ' (' || probld_code || ')' from probld where probld.probld_code = probldfloor.probld_code) as probld_name, (select name || ' (' || pro_code || ')' from pro where pro.pro_code = (select pro_code from probld where probld.probld_code = probldfloor.probld_code)) as pro_name from probldfloor where ('validprobld' = 'validprobld')";

                cUserQuery o_dbsearch = new cUserQuery(databaseHandler);

                o_dbsearch.QryList = new ArrayList();
                Hashtable o_tables = new Hashtable();

                // BuildSimpleSearchWhere receives o_dbsearch only after AddOneTable has added
                // probldfloor to it.
                cDBSearch.AddOneTable(ActiveDatabase.DatabaseHandler, ref o_dbsearch, "probldfloor", ref o_tables);
                
                string s = cObject.BuildSimpleSearchWhere(searchValue, o_dbsearch, "PROBLDFLOOR");

                if (!string.IsNullOrEmpty(s))
                    sql += " and " + s;

                sql = cJTGetDataLists.ReplaceSQLText(databaseHandler, sql);

                l_retval = databaseHandler.GetDataSet(dataSet, "probldfloor", sql);
                if (l_retval != "OK")
                    throw new DatabaseException(l_retval);
            }
            catch (DatabaseException ex)
            {
                // Unlike AdvancedSearch, the error is shown to the user; l_retval still holds the
                // failing status, since it was assigned before the throw.
                cUserMessage.ShowMessage(ex.DatabaseMessage);
            }

            return l_retval;
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Add new columns not existing in database to dataset
        /// </summary>
        void AddToDataSet()
        {
            //Virtual columns in probldfloor
            ds_object.Tables["probldfloor"].Columns.Add(new DataColumn("ka", typeof(double)));
            // The names match the aliases computed by the select statements in this class: ka,
            // bra, acc_bta, acc_nta and acc_ka.
            ds_object.Tables["probldfloor"].Columns.Add(new DataColumn("bra", typeof(double)));
            ds_object.Tables["probldfloor"].Columns.Add(new DataColumn("acc_bta", typeof(double)));
            ds_object.Tables["probldfloor"].Columns.Add(new DataColumn("acc_nta", typeof(double)));
            ds_object.Tables["probldfloor"].Columns.Add(new DataColumn("acc_ka", typeof(double)));

            //Virtual columns in probldrom
            ds_object.Tables["probldrom"].Columns.Add(new DataColumn("ka", typeof(double)));

            //Virtual columns in probldzone
            ds_object.Tables["probldzone"].Columns.Add(new DataColumn("ka", typeof(double)));
            // probldzone gets the same five columns as probldfloor, matching the names the
            // constructor adds to its l_dsp_felter list.
            ds_object.Tables["probldzone"].Columns.Add(new DataColumn("bra", typeof(double)));
            ds_object.Tables["probldzone"].Columns.Add(new DataColumn("acc_bta", typeof(double)));
            ds_object.Tables["probldzone"].Columns.Add(new DataColumn("acc_nta", typeof(double)));
            ds_object.Tables["probldzone"].Columns.Add(new DataColumn("acc_ka", typeof(double)));
        }
        #endregion
	}
}
