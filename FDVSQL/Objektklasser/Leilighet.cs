/*
 * Apartment (probldflat) object plus its simple and advanced searches. The constructor adds
 * computed area columns to the base object's DataSet. It then points the probldflat table
 * definition at a custom query for one apartment and marks the new columns for display. That query
 * and both searches compute the same figures: ka = bta - nta, bra = p_rom + s_rom, and accumulated
 * bta, nta and ka from database functions. The searches also return the project and building names
 * for each apartment.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using FDVLib;
using CommonLibraries.DatabaseManager;


namespace FDVSQL.Objektklasser
{
    public class Leilighet : cISYObject
    {

        public Leilighet(DatabaseHandler databaseHandler, string objectCategory,
            cNodeType jtNode)
            : base(databaseHandler, objectCategory, jtNode)
        {
            // This has to run before the table definitions below gain the new display fields,
            // since ds_object must already contain columns for them.
            AddToDataSet();

            string probldCode = "";
            string flatCode = "";
            // NodeCode is expected to be "<building>-><apartment>". For example, "B12->H0101"
            // gives probldCode "B12" and flatCode "H0101". Without "->" both codes stay empty.
            if (jtNode.NodeCode.Contains("->"))
            {
                probldCode = jtNode.NodeCode.Substring(0, jtNode.NodeCode.IndexOf("->"));
                flatCode = jtNode.NodeCode.Substring(jtNode.NodeCode.IndexOf("->") + 2);
            }

            string probldflatSQL = string.Format("select probldflat.*, bta - nta as ka, " +
                "p_rom + s_rom as bra, " +
                "get_acc_bta_for_flat(probld_code, probldflat_code) as acc_bta, " +
                "get_acc_nta_for_flat(probld_code, probldflat_code) as acc_nta, " +
                "get_acc_ka_for_flat(probld_code, probldflat_code) as acc_ka " +
                "from probldflat where probld_code = '{0}' and probldflat_code = '{1}'",
            probldCode.Replace("'", "''"), flatCode.Replace("'", "''"));

            ISYTableDef tableDef = (ISYTableDef)ht_tables["probldflat"];
            // The query is stored with the marker "override" in front of it.
            tableDef.s_sql = "override" + probldflatSQL;
            tableDef.l_dsp_felter.Add("ka");
            tableDef.l_dsp_felter.Add("bra");
            tableDef.l_dsp_felter.Add("acc_bta");
            tableDef.l_dsp_felter.Add("acc_nta");
            tableDef.l_dsp_felter.Add("acc_ka");

            // The changed definition is put back into ht_tables. This keeps the change whether
            // ISYTableDef is a class or a struct, because a struct unboxed from a Hashtable is a
            // copy.
            ht_tables["probldflat"] = tableDef;

            tableDef = (ISYTableDef)ht_tables["probldrom"];
            tableDef.l_dsp_felter.Add("ka");
            ht_tables["probldrom"] = tableDef;
        }

        //AdvancedSearch
        public static string AdvancedSearch(DatabaseHandler databaseHandler, ref DataSet dataSet,
            ArrayList searchParameters, string objectCategory, out string foundObjectCategory)
        {
            string returnValue = "OK";
            // The category is passed straight through, so foundObjectCategory always equals
            // objectCategory.
            foundObjectCategory = objectCategory;

            try
            {
                string sqlWhere = "" +
                    "select probldflat.*, bta - nta as ka, " +
                    "p_rom + s_rom as bra, " +
                    "get_acc_bta_for_flat(probld_code, probldflat_code) as acc_bta, " +
                    "get_acc_nta_for_flat(probld_code, probldflat_code) as acc_nta, " +
                    "get_acc_ka_for_flat(probld_code, probldflat_code) as acc_ka, " +
                    "'PROBLDFLAT' as searchtype, null as searchdato, " +
                    "'PROBLDFLAT' as searchkategori, " +
                    "(select name || ' (' || pro_code || ')' from pro where pro.pro_code = (select pro_code from probld where probld.probld_code = probldflat.probld_code)) as pro_name, " +
                    "(select name || ' (' || probld_code || ')' from probld where probld_code = probldflat.probld_code) as probld_name " +
                    "from probldflat where ('validprobld' = 'validprobld')";

                Hashtable addedFields = new Hashtable();
                // The category is upper-cased for both category arguments.
                string qryWhere = cObject.BuildAdvancedSearchWhere(searchParameters, objectCategory.ToUpper(), objectCategory.ToUpper(), addedFields);

                if (!string.IsNullOrEmpty(qryWhere))
                {
                    sqlWhere += " and " + qryWhere;
                }

                sqlWhere = cJTGetDataLists.ReplaceSQLText(databaseHandler, sqlWhere, null, null, null, null);
                returnValue = databaseHandler.GetDataSet(dataSet, "probldflat",sqlWhere);
                if (returnValue != "OK")
                {
                    throw new DatabaseException(returnValue);
                }
            }
            catch (DatabaseException e)
            {
                // Unlike SimpleSearch, a database error is not shown here. Its message is returned
                // to the caller.
                returnValue = e.DatabaseMessage;
            }
            return returnValue;
        }

        //SimpleSearch
        public static string SimpleSearch(DatabaseHandler databaseHandler, ref DataSet dataSet, string searchValue)
        {
            string returnValue = "OK";
            try
            {
                // An empty or null search text returns "OK" and leaves the DataSet unchanged.
                if (string.IsNullOrEmpty(searchValue))
                {
                    return returnValue;
                }

                string sqlWhere = "select probldflat.*, bta - nta as ka, " +
                    "p_rom + s_rom as bra, " +
                    "get_acc_bta_for_flat(probld_code, probldflat_code) as acc_bta, " +
                    "get_acc_nta_for_flat(probld_code, probldflat_code) as acc_nta, " +
                    "get_acc_ka_for_flat(probld_code, probldflat_code) as acc_ka, " +
                    "'PROBLDFLAT' as searchtype, null as searchdato, " +
                    "'PROBLDFLAT' as searchkategori, " +
                    "(select name || ' (' || pro_code || ')' from pro where pro.pro_code = (select pro_code from probld where probld.probld_code = probldflat.probld_code)) as pro_name, " +
                    "(select name || ' (' || probld_code || ')' from probld where probld_code = probldflat.probld_code) as probld_name " +
                    "from probldflat where ('validprobld' = 'validprobld')";

                cUserQuery cUserQuery = new cUserQuery(databaseHandler);
                cUserQuery.QryList = new ArrayList();
                Hashtable addedFields = new Hashtable();
                // Loads the probldflat fields into the query, and BuildSimpleSearchWhere matches
                // the search text against them.
                cDBSearch.AddOneTable(ActiveDatabase.DatabaseHandler, ref cUserQuery, "probldflat", ref addedFields);


                string qryWhere = cObject.BuildSimpleSearchWhere(searchValue, cUserQuery, "PROBLDFLAT");
                if (!string.IsNullOrEmpty(qryWhere))
                {
                    sqlWhere += " and " + qryWhere;
                }
                sqlWhere = cJTGetDataLists.ReplaceSQLText(databaseHandler, sqlWhere, null, null, null, null);
                returnValue = databaseHandler.GetDataSet(dataSet, "probldflat", sqlWhere);

                if (returnValue != "OK")
                {
                    throw new DatabaseException(returnValue);
                }
            }
            catch (DatabaseException e)
            {
                // The error is shown to the user, and returnValue already holds the same message.
                FDVUserMessage.cUserMessage.ShowMessage(e.DatabaseMessage);
            }
            return returnValue;
        }

        #region private methods

        /// <summary>
        /// Adds double-typed columns for the computed fields, so loaded rows have somewhere to
        /// store them. DataColumnCollection.Add throws if a column of that name already exists, so
        /// this may run only once for each ds_object.
        /// </summary>
        private void AddToDataSet()
        {
            //Legg til nye kolonner
            //ds_object er satt i basisklassen
            ds_object.Tables["probldflat"].Columns.Add(new DataColumn("ka", typeof(System.Double)));
            ds_object.Tables["probldflat"].Columns.Add(new DataColumn("bra", typeof(System.Double)));
            ds_object.Tables["probldflat"].Columns.Add(new DataColumn("acc_bta", typeof(System.Double)));
            ds_object.Tables["probldflat"].Columns.Add(new DataColumn("acc_nta", typeof(System.Double)));
            ds_object.Tables["probldflat"].Columns.Add(new DataColumn("acc_ka", typeof(System.Double)));
            ds_object.Tables["probldrom"].Columns.Add(new DataColumn("ka", typeof(System.Double)));
        }

        #endregion
    }
}
