/*
 * Runs invoice searches that fill a DataSet from the invoice log tables: a free-text search on
 * invoice headers, a free-text search on invoice detail lines, and a search driven by a list of
 * search parameters. Each method builds a fixed SELECT whose correlated subqueries add display
 * names and sums. It appends a WHERE clause from a builder when one is produced, passes the text
 * through cJTGetDataLists.ReplaceSQLText and loads the result into the DataSet under the table's
 * name. Each returns "OK" on success and the failure text otherwise; the methods are static and
 * share no state.
 */
using System;
using System.Collections;
using System.Data;

using CommonLibraries.DatabaseManager;
using CommonLibraries.DatabaseScripts.DataSetScripts;
using CommonLibraries.DatabaseScripts.General;
using CommonLibraries.DatabaseScripts.SearchScripts;
using CommonLibraries.DatabaseScripts.Tools;

using FDVUserMessage;

namespace FDVSQL.Objektklasser
{
    /// <summary>
    /// BuildSimpleSearchWhere and BuildAdvancedSearchWhere are called unqualified from the static
    /// methods below, so they come from cISYObject or one of its bases; the constructor only
    /// forwards its arguments there.
    /// </summary>
    public class InvoiceSearch : cISYObject
    {
        /// <summary>
        /// Konstruktør for klassen
        /// </summary>
        /// <param name="conn">Tilkoblingen som skal brukes til oppslag</param>
        /// <param name="sCatIn">Kategori</param>
        /// <param name="jtNode">Peker til noden</param>
        public InvoiceSearch(DatabaseHandler conn, string sCatIn, cNodeType jtNode)
            : base(conn, sCatIn, jtNode)
        {

        }

        /// <summary>
        /// Detaljert søk. Lar brukeren søke på detaljene på en faktura, ved hjelp av fritekst og radnavn
        /// </summary>
        public static string SimpleSearchDetails(DatabaseHandler databaseHandler, DataSet dataSet, string searchValue)
        {
            // Stays "OK" unless GetDataSet reports otherwise; on failure it keeps the error text,
            // and that text is what the caller gets back after the message is shown.
            string retVal = "OK";

            try
            {
                // A null or empty search value returns "OK" at once without any query, so the
                // DataSet is left as it was.
                if (string.IsNullOrEmpty(searchValue))
                {
                    return retVal;
                }

                // Fixed to true, so every lea{0} placeholder below becomes lealog and the detail
                // table queried is lealogdet.
                var inLog = true;

                string sSelect;

                // Each subquery adds one display value per detail row: header fields come from the
                // parent log row through leaout_id, and labels such as code ' - ' name come from
                // the property, building, economy and project tables. Floor, flat, zone and room
                // lookups match on both probld_code and their own code. The customer name is
                // reached by joining ecorep to the parent row.
                sSelect = string.Format(
                    "select (select lea{0}.period_text from lea{0} where lea{0}.leaout_id = lea{0}det.leaout_id) period_text,"
                    + "(select lea{0}.year from lea{0} where lea{0}.leaout_id = lea{0}det.leaout_id) year,"
                    + "(select lea{0}.date_due from lea{0} where lea{0}.leaout_id = lea{0}det.leaout_id) date_due,"
                    + "(select lea{0}.lease_ident from lea{0} where lea{0}.leaout_id = lea{0}det.leaout_id) lease_ident,"
                    + "lea{0}det.leaout_id,"
                    + "lea{0}det.leaoutdet_id,"
                    + "lea{0}det.date_from,"
                    + "lea{0}det.date_to,"
                    + "lea{0}det.det_amount,"
                    + "lea{0}det.det_amount_correction,"
                    + "lea{0}det.det_corr_description,"
                    + "(select pro.pro_code || ' - ' || pro.name from pro where pro.pro_code = lea{0}det.pro_code) pro_name,"
                    + "(select probld.probld_code || ' - ' || probld.name from probld where probld.probld_code = lea{0}det.probld_code) probld_name,"
                    + "(select proland.proland_code || ' - ' || proland.description from proland where proland.proland_code = lea{0}det.proland_code) proland_name,"
                    + "(select proground.proground_code || ' - ' || proground.name from proground where proground.proground_code = lea{0}det.proground_code) proground_name,"
                    + "(select probldfloor.probldfloor_code || ' - ' || probldfloor.description from probldfloor where probldfloor.probld_code = lea{0}det.probld_code and probldfloor.probldfloor_code = lea{0}det.probldfloor_code) probldfloor_name,"
                    + "(select probldflat.probldflat_code || ' - ' || probldflat.flat_ident from probldflat where probldflat.probld_code = lea{0}det.probld_code and probldflat.probldflat_code = lea{0}det.probldflat_code) probldflat_name,"
                    + "(select probldzone.probldzone_code || ' - ' || probldzone.description from probldzone where probldzone.probld_code = lea{0}det.probld_code and probldzone.probldzone_code = lea{0}det.probldzone_code) probldzone_name,"
                    + "(select probldrom.probldrom_code || ' - ' || probldrom.description from probldrom where probldrom.probld_code = lea{0}det.probld_code and probldrom.probldrom_code = lea{0}det.probldrom_code) probldrom_name,"
                    + "(select leaaddtype.description from leaaddtype where leaaddtype.leaadd_id = lea{0}det.leaadd_id) leaaddtype_name,"
                    + "(select ecoarticle.description from ecoarticle where ecoarticle.article = lea{0}det.article) ecoarticle_name,"
                    + "(select ecoserv.description from ecoserv where ecoserv.ecoserv_code = lea{0}det.credit_ecoserv_code) ecoserv_name,"
                    + "(select ecoorg.name from ecoorg where ecoorg.ecoorg_code = lea{0}det.credit_ecoorg_code) ecoorg_name,"
                    + "(select ecoact.description from ecoact where ecoact.ecoact_code = lea{0}det.credit_ecoact_code) ecoact_name,"
                    + "(select ecocost.description from ecocost where ecocost.ecocost_code = lea{0}det.ecocost_code) ecocost_name,"
                    + "(select t112dok_prosjekt.prosj_navn from t112dok_prosjekt where t112dok_prosjekt.prosj_ref = lea{0}det.prosj_ref) project_name,"
                    + "(select ecorep.name from ecorep inner join lea{0} on ecorep.ecorep_id = lea{0}.ecorep_id where lea{0}.leaout_id = lea{0}det.leaout_id) kundenavn"
                    + " from lea{0}det"
                    , inLog ? "log" : "out"
                    , inLog ? "'J'" : "'N'"
                    , inLog ? "0" : "get_invoice_state(leaout.leaout_id, leaout.lealease_id, "
                        + (Invoicing.Fakturering.UseErrorCheckForInvoices ? "1" : "0") + ")");

                // A fresh query object with an empty QryList is passed by reference to AddOneTable
                // for the detail table, then handed to BuildSimpleSearchWhere together with the
                // search text.
                cUserQuery userQueryObject = new cUserQuery(databaseHandler);
                userQueryObject.QryList = new ArrayList();

                // Passed by reference to AddOneTable; this method does not read it afterwards.
                Hashtable languageHashTable = new Hashtable();

                var inputTable = string.Format("lea{0}det",inLog ? "log" : "out");

                // Uses ActiveDatabase.DatabaseHandler rather than the handler passed in, so the
                // table description comes from the active connection.
                cDBSearch.AddOneTable(ActiveDatabase.DatabaseHandler, ref userQueryObject, inputTable, ref languageHashTable);

                // The table name is given in upper case, here LEALOGDET.
                var whereClauseForSimpleSearch = BuildSimpleSearchWhere(searchValue, userQueryObject, inputTable.ToUpper());

                // When no clause comes back, the select runs without a WHERE and returns every
                // detail row.
                if (!string.IsNullOrEmpty(whereClauseForSimpleSearch))
                {
                    sSelect = sSelect + " where " + whereClauseForSimpleSearch;
                }

                // Runs on the finished text, WHERE clause included, before the statement reaches
                // the database.
                sSelect = cJTGetDataLists.ReplaceSQLText(databaseHandler, sSelect, null, null, null, null);

                // The rows are stored in the DataSet under the name lealogdet.
                retVal = databaseHandler.GetDataSet(dataSet, inputTable, sSelect);

                // Any result other than "OK" is thrown so the catch below reports it.
                if (retVal != "OK")
                {
                    throw new DatabaseException(retVal);
                }
            }
            catch (DatabaseException e)
            {
                // Only DatabaseException is caught; the user sees the message, and the method
                // still returns the error text held in retVal.
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }

            return retVal;
        }


        /// <summary>
        /// Free-text search on invoice headers. It follows the same steps as SimpleSearchDetails
        /// but queries lealog, with columns for contract type, invoice type, customer number and
        /// name, property, summed detail amount and accrual flags.
        /// </summary>
        public static string SimpleSearch(DatabaseHandler databaseHandler, DataSet dataSet, string searchValue)
        {
            string retVal = "OK";

            try
            {
                if (string.IsNullOrEmpty(searchValue))
                {
                    return retVal;
                }

                var inLog = true;

                string sSelect;

                // sum_amount adds each detail line's correction where one is set, else its
                // original amount, through nvl. For lines of 100 and 50 with a correction of 40 on
                // the second, the sum is 140. While inLog is true, isinlog is the literal 'J' and
                // invoice_state the constant 0.
                sSelect = "select lea" + (inLog ? "log" : "out") 
                    + ".*,"
                    + " (select leatype.description from leatype inner join lealease on leatype.lea_type = lealease.lea_type where lealease.lealease_id = lea" + (inLog ? "log" : "out") + ".lealease_id) lea_type_name,"
                    + " (select invtype.description from invtype where invtype.inv_type = lea" + (inLog ? "log" : "out") + ".inv_type) inv_type_name,"
                    + " (select ecorep.rep_ident from ecorep where ecorep_id = lea" + (inLog ? "log" : "out") + ".ecorep_id) kundenr,"
                    + " (select ecorep.name from ecorep where ecorep_id = lea" + (inLog ? "log" : "out") + ".ecorep_id) kundenavn,"
                    + " (select pro.pro_code || ' - ' || pro.name from pro where pro.pro_code = get_property_for_contract(lea" + (inLog ? "log" : "out") + ".lealease_id)) propertyname,"
                    + " (select sum(nvl(lealogdet.det_amount_correction, lealogdet.det_amount)) from lealogdet where lealogdet.leaout_id = lea" + (inLog ? "log" : "out") + ".leaout_id) sum_amount, "

                    + (inLog ? "'J'" : "'N'") + " isinlog, "
                    + "lea" + (inLog ? "log" : "out") + "_has_accrual(leaout_id) has_accrual,"
                    + "lea" + (inLog ? "log" : "out") + "_has_accrual_override(leaout_id) has_accrual_override,"
                    + (inLog ? "0" : "get_invoice_state(leaout.leaout_id, leaout.lealease_id, " 
                        + (Invoicing.Fakturering.UseErrorCheckForInvoices ? "1" : "0") + ")") + " as invoice_state"
                    + " from lea" + (inLog ? "log" : "out")
                    ;

                cUserQuery userQueryObject = new cUserQuery(databaseHandler);
                userQueryObject.QryList = new ArrayList();

                Hashtable languageHashTable = new Hashtable();

                // As in the details search, the table description comes from
                // ActiveDatabase.DatabaseHandler, not the handler passed in.
                cDBSearch.AddOneTable(ActiveDatabase.DatabaseHandler, ref userQueryObject, "lea" + (inLog ? "log" : "out"), ref languageHashTable);

                // Upper-cased name LEALOG.
                var whereClauseForSimpleSearch = BuildSimpleSearchWhere(searchValue, userQueryObject, ("lea" + (inLog ? "log" : "out")).ToUpper());

                if (!string.IsNullOrEmpty(whereClauseForSimpleSearch))
                {
                    sSelect = sSelect + " where " + whereClauseForSimpleSearch;
                }

                sSelect = cJTGetDataLists.ReplaceSQLText(databaseHandler, sSelect, null, null, null, null);

                // The DataSet table is named lealog, matching the FROM clause.
                string tableName = "lea" + (inLog ? "log" : "out");
                retVal = databaseHandler.GetDataSet(dataSet, tableName, sSelect);

                if (retVal != "OK")
                {
                    throw new DatabaseException(retVal);
                }
            }
            catch (DatabaseException e)
            {
                // The error text stays in retVal and is returned after the message is shown; other
                // exception types are not caught here.
                cUserMessage.ShowMessage(e.DatabaseMessage);
            }

            return retVal;
        }

        /// <summary>
        /// Searches invoice headers from a list of search parameters instead of free text.
        /// foundCategory is set to the incoming category before anything can fail and is not
        /// changed later, so it always equals category on return.
        /// </summary>
        public static string AdvancedSearch(DatabaseHandler databaseHandler, ref DataSet dataSet, ArrayList searchParameters, string category, out string foundCategory)
        {
            string retVal = "OK";

            foundCategory = category;

            try
            {
                var inLog = true;

                // Builds the same column list as SimpleSearch in one expression, so both header
                // searches return the same columns and must be changed together.
                var sSelect = "select lea" + (inLog ? "log" : "out") +
                              ".*, (select leatype.description from leatype inner join lealease on leatype.lea_type = lealease.lea_type where lealease.lealease_id = lea" +
                              (inLog ? "log" : "out") + ".lealease_id) lea_type_name , (select invtype.description from invtype where invtype.inv_type = lea" + (inLog ? "log" : "out") + ".inv_type) inv_type_name, (select ecorep.rep_ident from ecorep where ecorep_id = lea" + (inLog ? "log" : "out") + ".ecorep_id) kundenr, (select ecorep.name from ecorep where ecorep_id = lea" + (inLog ? "log" : "out") + ".ecorep_id) kundenavn, (select pro.pro_code || ' - ' || pro.name from pro where pro.pro_code = get_property_for_contract(lea" + (inLog ? "log" : "out") + ".lealease_id)) propertyname, (select sum(nvl(lealogdet.det_amount_correction, lealogdet.det_amount)) from lealogdet where lealogdet.leaout_id = lea" + (inLog ? "log" : "out") + ".leaout_id) sum_amount, " + (inLog ? "'J'" : "'N'") + " isinlog, "
                              + "lea" + (inLog ? "log" : "out") + "_has_accrual(leaout_id) has_accrual," 
                              + "lea" + (inLog ? "log" : "out") + "_has_accrual_override(leaout_id) has_accrual_override,"
                              + (inLog ? "0" : "get_invoice_state(leaout.leaout_id, leaout.lealease_id, " 
                                + (Invoicing.Fakturering.UseErrorCheckForInvoices ? "1" : "0") + ")") + " as invoice_state"
                              + " from lea" + (inLog ? "log" : "out")
                              ;

                // Starts empty and is passed to the builder as its last argument.
                Hashtable languageHashTable = new Hashtable();

                // The upper-cased category is passed as both the second and third arguments.
                var whereClause = BuildAdvancedSearchWhere(searchParameters, category.ToUpper(), category.ToUpper(), languageHashTable);

                // With no clause, every lealog row is returned.
                if (!string.IsNullOrEmpty(whereClause))
                {
                    sSelect = sSelect + " where " + whereClause;
                }

                sSelect = cJTGetDataLists.ReplaceSQLText(databaseHandler, sSelect, null, null, null, null);

                // Loads the rows under the name lealog; dataSet is passed by ref, but this method
                // does not replace the instance.
                retVal = databaseHandler.GetDataSet(dataSet, "lea" + (inLog ? "log" : "out"), sSelect);

                if (retVal != "OK")
                {
                    throw new DatabaseException(retVal);
                }
            }
            catch (DatabaseException e)
            {
                // Unlike the simple searches, no message is shown here; the database message
                // becomes the return value for the caller to handle.
                retVal = e.DatabaseMessage;
            }

            return retVal;
        }

    }
}
