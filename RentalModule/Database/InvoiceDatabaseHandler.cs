/*
 * Loads invoice headers, invoice lines and attached document relations into one shared DataSet,
 * maps them to Invoice, InvoiceLine and DocumentRelation objects, and writes edited invoices back.
 * A showlog flag picks the source and target tables: lealog/lealogdet when true, leaout/leaoutdet
 * when false. The DataSet tables keep the names lealog, lealogdet and objekt_rel in both cases.
 * Each fetch builds SQL text from one filter, taken in order of precedence: lease ids, then
 * invoice ids, then a raw where clause, then none. SaveInvoice reloads the invoice into the
 * DataSet, merges the object's values into those rows, and calls SaveToDatabase, which runs
 * deletes, inserts and updates inside one transaction. Results come back as strings, with "OK"
 * meaning success.
 */
using DatabaseManager;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Data.SqlClient;
using CommonLibraries.DatabaseManager;
using FDVLib;
using RentalModule.ExtensionMethods;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Windows.Forms;
using System.Linq;
using RentalModule.Mappings;
using RentalModule.Model;
using RentalModule.Model.Invoices;


namespace RentalModule.Database {
    /// <summary>
    /// Every fetch and save works through the single _invoiceDataSet. FetchInvoices clears it and a
    /// successful SaveToDatabase clears it again, so rows loaded by one call are gone after the
    /// next fetch or commit.
    /// </summary>
    public class InvoiceDatabaseHandler : DatabaseHandlerBase, IDisposable {

        # region Members
        /// <summary>
        /// Holds the three DataTables objekt_rel, lealogdet and lealog. The log and out variants
        /// share these tables, and only the SQL table names change with showlog.
        /// </summary>
        private DataSet _invoiceDataSet;

        /// <summary>
        /// Backing field for Instance. It stays null until Instance is first read.
        /// </summary>
        private static InvoiceDatabaseHandler _SharedRentalContractDatabaseHandler = null;

        /// <summary>
        /// Column names passed as the field list to the FDVLib delete, insert and update helpers
        /// when saving to leaoutdet. Most of them are the aliases of the computed name columns that
        /// FetchInvoiceLines adds to the select.
        /// </summary>
        private static List<string> LeaOutDetDisplayFields = new List<string> { "invoicing_rule_id", "accounting_rule_id",
                                                                                "leaaddtype_name", "ecoarticle_name", "ecoserv_name", "ecoorg_name", "ecoact_name", "ecocost_name",
                                                                                "pro_name", "property_cost_name", "probld_name", "building_cost_name", "probldfloor_name", "probldflat_name",
                                                                                "probldzone_name", "probldrom_name", "proland_name", "area_cost_name", "proground_name", "kundenavn" };


        /// <summary>
        /// Same as the leaoutdet list but used when saving to lealogdet. It lacks invoicing_rule_id
        /// and accounting_rule_id.
        /// </summary>
        private static List<string> LeaLogDetDisplayFields = new List<string> { "leaaddtype_name", "ecoarticle_name", "ecoserv_name", "ecoorg_name", "ecoact_name", "ecocost_name",
                                                                                "pro_name", "property_cost_name", "probld_name", "building_cost_name", "probldfloor_name", "probldflat_name",
                                                                                "probldzone_name", "probldrom_name", "proland_name", "area_cost_name", "proground_name", "kundenavn" };

        /// <summary>
        /// The document columns that FetchInvoiceDocuments joins in from t110dok_dokument. They are
        /// passed to the helpers when saving objekt_rel.
        /// </summary>
        private static List<string> DocumentDisplayFields = new List<string> { "dok_tittel", "dok_filnavn", "dok_kategori", "doc_id", "image_id" };

        /// <summary>
        /// Header field list for lealog saves. It matches the computed columns FetchInvoices adds
        /// (lea_type_text, kundenr, kundenavn, isinlog, has_accrual, has_accrual_override,
        /// invoice_state), plus trans_nr.
        /// </summary>
        private static List<string> LeaLogDisplayFields = new List<string> { "lea_type_text", "kundenr", "kundenavn", "isinlog", "has_accrual", "has_accrual_override", "trans_nr",
                                                                             "invoice_state"
                                                                           };

        /// <summary>
        /// Header field list for leaout saves. It covers the same computed columns as the lealog
        /// list plus batch, accounting and payment columns.
        /// </summary>
        private static List<string> LeaOutDisplayFields = new List<string> { "batch_id", "batch_ident", "date_run", "run_by", "invoice_number", "gl_date", "lea_type_text", "kundenr", "kundenavn", "isinlog",
                                                                             "has_accrual", "has_accrual_override", "accounting_year", "accounting_period", "invoice_date", "invoice_status",
                                                                             "invoice_amount_net", "invoice_amount_gross", "paid_amount_gross", "paid_amount_gross", "currency_code",
                                                                             "reminder_status", "reminder_date", "trans_nr", "base_invoice_number", "invoice_state"
                                                                           };
        # endregion

        # region Properties
        /// <summary>
        /// Creates the shared handler on the first read and returns that same object on every later
        /// read.
        /// </summary>
        public static InvoiceDatabaseHandler Instance {
            get {
                if (_SharedRentalContractDatabaseHandler == null) {
                    _SharedRentalContractDatabaseHandler = new InvoiceDatabaseHandler();
                }
                return _SharedRentalContractDatabaseHandler;
            }
        }
        # endregion

        # region Invoice View Related

        /// <summary>
        /// Passing lease id 0 forces the lookup by InvoiceID. When exactly one invoice matches,
        /// each writable property is copied onto the caller's object, so references the caller
        /// already holds see the fresh values. Otherwise the object is left as it was. The reload
        /// also replaces the DataSet contents.
        /// </summary>
        public void RefreshInvoiceFromDatabase(Invoice invoice) {

            Invoice contextttractfromdb = FetchInvoiceAndDetails(0, invoice.InvoiceID,invoice.IsInInvoiceLog);
            if (contextttractfromdb != null) {
                CopyProperties(invoice,contextttractfromdb);
            }
            
        }

        /// <summary>
        /// The union looks in both lealog and leaout for the invoice whose credit_leaout_id points
        /// at the given credit invoice. GetDBInt turns the result into an int.
        /// </summary>
        public int GetRelatedInvoiceIdForCreditInvoice(int creditinvoiceId) {

            int relatedinvoice=FDVLib.HelpClasses.GetDBInt(@"select leaout_id from lealog where credit_leaout_id = " + creditinvoiceId.ToString()+
                                                             @" union select leaout_id from leaout where credit_leaout_id = " + creditinvoiceId.ToString());

            return relatedinvoice;
        }

        /// <summary>
        /// Works like GetRelatedInvoiceIdForCreditInvoice but matches on correction_leaout_id in
        /// lealog and leaout.
        /// </summary>
        public int GetRelatedInvoiceIdForCorrection(int correctionInvoiceId) {

            int relatedinvoice = FDVLib.HelpClasses.GetDBInt(@"select leaout_id from lealog where correction_leaout_id = " + correctionInvoiceId.ToString() +
                                                             @" union select leaout_id from leaout where correction_leaout_id = " + correctionInvoiceId.ToString());

            return relatedinvoice;
        }
        # endregion

        # region View Methods

        /// <summary>
        /// A non-zero leaseId wins over invoiceId, and both zero gives null. The result is non-null
        /// only when exactly one invoice comes back. For example, a lease with two invoices yields
        /// null, while leaseId 0 with invoiceId 57 loads only invoice 57.
        /// </summary>
        public Invoice FetchInvoiceAndDetails(int leaseId, int invoiceId,bool showlog) {
            if (leaseId != 0) {
                List<int> leaseIds = new List<int>();
                leaseIds.Add(leaseId);
                List<Invoice> invocesord = FetchInvoicesAndDetails(leaseIds, null, null, showlog, true);
                if (invocesord.Count == 1) {
                    return invocesord[0];
                }
                return null;
            }
            else if (invoiceId != 0) {
                List<int> invoiceIds = new List<int>();
                invoiceIds.Add(invoiceId);
                List<Invoice> invocesord = FetchInvoicesAndDetails(null, invoiceIds, null, showlog, true);
                if (invocesord.Count == 1) {
                    return invocesord[0];
                }
                return null;
            }
            return null;
        }

        /// <summary>
        /// Loads every invoice of one lease, always from the log tables (showlog is fixed to true).
        /// </summary>
        public List<Invoice> FetchInvoicesAndDetailsAsList(int leaseId) {            
            List<int> leaseIds = new List<int>();
            leaseIds.Add(leaseId);
            return FetchInvoicesAndDetails(leaseIds, null, null, true, true);
        }

        /// <summary>
        /// Runs the header, line and document queries with the same filters. FetchInvoices must run
        /// first because it clears the whole DataSet; the later calls then refill lealogdet and
        /// objekt_rel with rows for this same filter. When genlist is false the tables are still
        /// filled but null is returned.
        /// </summary>
        public List<Invoice> FetchInvoicesAndDetails(List<int> leaseIds, List<int> invoiceIds , string whereClause, bool showlog, bool genlist) {

            List<Invoice> currentinvoices = FetchInvoices(leaseIds, invoiceIds , whereClause, showlog, genlist);                        
            List<InvoiceLine> invoicelines = FetchInvoiceLines(leaseIds, invoiceIds, whereClause, showlog, genlist);                        
            List<DocumentRelation> invoicedocuments = FetchInvoiceDocuments(leaseIds, invoiceIds, whereClause, showlog, genlist);            

            if (genlist) {
                if (currentinvoices != null) {
                    foreach (Invoice CurrentInvoice in currentinvoices) {
                        // Each invoice receives the lines whose InvoiceId equals its InvoiceID. An
                        // invoice without matching lines gets an empty list.
                        CurrentInvoice.Fakturalinjer = invoicelines.Where(invl => invl.InvoiceId == CurrentInvoice.InvoiceID).ToList();
                    }
                    return currentinvoices;
                }
                return null;
            }
            
            return null;
        }

        public void GetAllInvoiceDetails(Invoice CurrentInvoice) {
        }

        /// <summary>
        /// Fills the lealogdet DataTable with detail rows from lealogdet or leaoutdet. When genlist
        /// is true the rows are mapped to InvoiceLine objects through
        /// InvoiceMappings.InvoiceLineMapping.
        /// </summary>
        public List<InvoiceLine> FetchInvoiceLines(List<int> lease_ids, List<int> invoiceIds, string whereClause, bool showlog, bool genlist) {

            string query = "";
            string strLeaout = "";

            // The select list is every detail column plus correlated subqueries that turn codes
            // into readable names. The floor, flat, zone and room lookups match on probld_code as
            // well as their own code. proground_name joins komm-gnr/bnr/fnr/snr, with isyNvl
            // turning a null fnr or snr into '0'; for example komm 301, gnr 12, bnr 5 and null fnr
            // and snr give 301-12/5/0/0. kundenavn is read through the parent header's ecorep_id.
            string strQry = "lea" + (showlog ? "log" : "out") + "det.*, " +
                                "(select leaaddtype.description from leaaddtype where leaaddtype.leaadd_id = lea" + (showlog ? "log" : "out") + "det.leaadd_id) leaaddtype_name, " +
                                "(select ecoarticle.description from ecoarticle where ecoarticle.article = lea" + (showlog ? "log" : "out") + "det.article) ecoarticle_name, " +
                                "(select ecoserv.description from ecoserv where ecoserv.ecoserv_code = lea" + (showlog ? "log" : "out") + "det.credit_ecoserv_code) ecoserv_name, " +
                                "(select ecoorg.name from ecoorg where ecoorg.ecoorg_code = lea" + (showlog ? "log" : "out") + "det.credit_ecoorg_code) ecoorg_name, " +
                                "(select ecoact.description from ecoact where ecoact.ecoact_code = lea" + (showlog ? "log" : "out") + "det.credit_ecoact_code) ecoact_name, " +
                                "(select ecocost.description from ecocost where ecocost.ecocost_code = lea" + (showlog ? "log" : "out") + "det.ecocost_code) ecocost_name, " +
                                "(select pro.name from pro where pro.pro_code = lea" + (showlog ? "log" : "out") + "det.pro_code) pro_name, " +
                                "(select pro.name from pro where pro.pro_code = lea" + (showlog ? "log" : "out") + "det.property_cost_code) property_cost_name, " +
                                "(select probld.name from probld where probld.probld_code = lea" + (showlog ? "log" : "out") + "det.probld_code) probld_name, " +
                                "(select probld.name from probld where probld.probld_code = lea" + (showlog ? "log" : "out") + "det.building_cost_code) building_cost_name, " +
                                "(select probldfloor.description from probldfloor where probldfloor.probld_code = lea" + (showlog ? "log" : "out") + "det.probld_code and probldfloor.probldfloor_code = lea" + (showlog ? "log" : "out") + "det.probldfloor_code) probldfloor_name, " +
                                "(select probldflat.flat_ident from probldflat where probldflat.probld_code = lea" + (showlog ? "log" : "out") + "det.probld_code and probldflat.probldflat_code = lea" + (showlog ? "log" : "out") + "det.probldflat_code) probldflat_name, " +
                                "(select probldzone.description from probldzone where probldzone.probld_code = lea" + (showlog ? "log" : "out") + "det.probld_code and probldzone.probldzone_code = lea" + (showlog ? "log" : "out") + "det.probldzone_code) probldzone_name, " +
                                "(select probldrom.description from probldrom where probldrom.probld_code = lea" + (showlog ? "log" : "out") + "det.probld_code and probldrom.probldrom_code = lea" + (showlog ? "log" : "out") + "det.probldrom_code) probldrom_name, " +
                                "(select proland.description from proland where proland.proland_code = lea" + (showlog ? "log" : "out") + "det.proland_code) proland_name, " +
                                "(select proland.description from proland where proland.proland_code = lea" + (showlog ? "log" : "out") + "det.building_cost_code) area_cost_name, " +
                                "(select proground.komm || '-' || proground.gnr || '/' || proground.bnr || '/' || " + FDVLib.isyDBC.isyNvl("proground.fnr", @"'0'") + @" ||  '/' || " + FDVLib.isyDBC.isyNvl("proground.snr", @"'0'") + " from proground where proground.proground_code = lea" + (showlog ? "log" : "out") + "det.proground_code) proground_name, " +
                                "(select ecorep.name from ecorep where ecorep_id =( select ecorep_id from lea" + (showlog ? "log" : "out") + " where lea" + (showlog ? "log" : "out") + ".leaout_id = lea" + (showlog ? "log" : "out") + "det.leaout_id)) kundenavn  " +

                                "";

            // Each id is added with a leading " or ", and the first four characters are then cut
            // off. For example, ids 10 and 20 give "lealog.lealease_id = 10 or lealog.lealease_id
            // = 20" when showlog is true.
            if (lease_ids != null && lease_ids.Count > 0) {
                foreach (int id in lease_ids) {
                    strLeaout = string.Format(@"{0} or lea" + (showlog ? "log" : "out") + ".lealease_id = {1}", strLeaout, id.ToString());
                }
                if (strLeaout.Length > 4) {
                    strLeaout = strLeaout.Substring(4);
                }
                // The lease filter is tested on the parent header row, which is found by leaout_id
                // in an exists subquery.
                query = @"select " + strQry + @" from lea" + (showlog ? "log" : "out") + "det where exists (select 1 from lea" + (showlog ? "log" : "out") + " where lea" + (showlog ? "log" : "out") + "det.leaout_id = lea" + (showlog ? "log" : "out") + ".leaout_id and (" + strLeaout + "))";
            }
            else if (invoiceIds != null && invoiceIds.Count > 0) {
                foreach (int _id in invoiceIds) {
                    strLeaout = string.Format(@"{0} or leaout_id = {1}", strLeaout, _id.ToString());
                }
                if (strLeaout.Length > 4) {
                    strLeaout = strLeaout.Substring(4);
                }
                // Invoice ids are matched directly against the detail table's leaout_id.
                query = @"select " + strQry + @" from lea" + (showlog ? "log" : "out") + "det where " + strLeaout;
            }
            else if (whereClause != null) {
                // The raw where clause is applied to the header table inside the subquery, so its
                // column names must belong to lealog or leaout.
                query = @"select " + strQry + @" from lea" + (showlog ? "log" : "out") + "det where leaout_id in (select leaout_id from lea" + (showlog ? "log" : "out") + " where " + whereClause + ")";
            }
            else {
                // No filter was given, so every detail row of the chosen table is selected.
                query = @"select " + strQry + @" from lea" + (showlog ? "log" : "out") + "det";
            }

            // Always fills the DataTable named lealogdet, even when the rows come from leaoutdet.
            // SaveToDatabase later maps that DataTable back to the table showlog selects.
            DataTable leasedetsdt = InvoiceDataSet.Tables["lealogdet"];
            HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref leasedetsdt, query);            

            if (leasedetsdt != null & genlist) {
                Dictionary<string, string> leasedetmapping = InvoiceMappings.InvoiceLineMapping();
                return (leasedetsdt.ToList<InvoiceLine>(leasedetmapping)) as List<InvoiceLine>;
            }
            return null;
        }


        /// <summary>
        /// Runs only when cStartData grants select privilege on DOKUMENT, and returns null
        /// otherwise. It selects objekt_rel rows whose reltype starts with INVOICE; objectid1 holds
        /// the invoice's leaout_id and objectid2 joins to the document's objectid.
        /// </summary>
        public List<DocumentRelation> FetchInvoiceDocuments(List<int> lease_ids, List<int> invoiceIds, string whereClause, bool showlog, bool genlist) {

            if (FDVLib.cStartData.CheckSelectPriv("DOKUMENT")) {
                string strDetailQry = "";
                string strTemp = "";
                // Builds the same trimmed " or " list as FetchInvoiceLines. The lease ids are
                // checked on the header row linked through objectid1.
                if (lease_ids != null && lease_ids.Count > 0) {
                    foreach (int id in lease_ids) {
                        strTemp = string.Format(@"{0} or lea" + (showlog==true?"log":"out") + ".lealease_id = {1}", strTemp, id.ToString());
                    }
                    if (strTemp.Length > 4) {
                        strTemp = strTemp.Substring(4);
                    }
                    strDetailQry = "select objekt_rel.*, t110dok_dokument.dok_tittel, t110dok_dokument.dok_filnavn, t110dok_dokument.dok_kategori, t110dok_dokument.doc_id, t110dok_dokument.image_id from objekt_rel inner join t110dok_dokument on objekt_rel.objectid2 = t110dok_dokument.objectid where objekt_rel.reltype like 'INVOICE%' and exists (select 1 from lea" + (showlog == true ? "log" : "out") + " where (" + strTemp + ") and lea" + (showlog == true ? "log" : "out") + ".leaout_id = objekt_rel.objectid1)";
                }
                else if (invoiceIds != null && invoiceIds.Count > 0) {
                    // Invoice ids are matched against objectid1, the invoice side of the relation.
                    foreach (int invoiceId in invoiceIds) {
                        strTemp = string.Format(@"{0} or objekt_rel.objectid1 = {1}", strTemp, invoiceId.ToString());
                    }
                    if (strTemp.Length > 4) {
                        strTemp = strTemp.Substring(4);
                    }
                    strDetailQry = "select objekt_rel.*, t110dok_dokument.dok_tittel, t110dok_dokument.dok_filnavn, t110dok_dokument.dok_kategori, t110dok_dokument.doc_id, t110dok_dokument.image_id from objekt_rel inner join t110dok_dokument on objekt_rel.objectid2 = t110dok_dokument.objectid where objekt_rel.reltype like 'INVOICE%' and (" + strTemp + ")";
                }
                else if (whereClause != null) {
                    // As for lines, the raw where clause selects header leaout_id values, and
                    // relations are kept when objectid1 is among them.
                    strDetailQry = "select objekt_rel.*, t110dok_dokument.dok_tittel, t110dok_dokument.dok_filnavn, t110dok_dokument.dok_kategori, t110dok_dokument.doc_id, t110dok_dokument.image_id from objekt_rel inner join t110dok_dokument on objekt_rel.objectid2 = t110dok_dokument.objectid where objekt_rel.reltype like 'INVOICE%' and objekt_rel.objectid1 in (select leaout_id from lea" + (showlog == true ? "log" : "out") + " where " + whereClause + ")";
                }
                else {
                    // No filter was given, so every INVOICE relation is loaded.
                    strDetailQry = "select objekt_rel.*, t110dok_dokument.dok_tittel, t110dok_dokument.dok_filnavn, t110dok_dokument.dok_kategori, t110dok_dokument.doc_id, t110dok_dokument.image_id from objekt_rel inner join t110dok_dokument on objekt_rel.objectid2 = t110dok_dokument.objectid where objekt_rel.reltype like 'INVOICE%'";
                }

                // GetDataForTable receives the objekt_rel DataTable by ref and fills it with the
                // query result.
                DataTable leasedocumentdt = InvoiceDataSet.Tables["objekt_rel"];
                FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref leasedocumentdt, strDetailQry);

                if (leasedocumentdt != null & genlist) {
                    Dictionary<string, string> leasedocumentmapping = InvoiceMappings.InvoiceDocumentsMapping();
                    return (leasedocumentdt.ToList<DocumentRelation>(leasedocumentmapping)) as List<DocumentRelation>;
                }
                return null;
            }
            
            return null;
        }

        /// <summary>
        /// Loads only the header for one lease, without lines or documents, and returns it only
        /// when exactly one invoice matches.
        /// </summary>
        public Invoice FetchInvoice(int leaseId, bool showlog) {
            List<int> leaseIds = new List<int>();
            leaseIds.Add(leaseId);
            List<Invoice> invocesord = FetchInvoices(leaseIds, null,null, showlog,true);
            if (invocesord.Count == 1) {
                return invocesord[0];
            }
            return null;
        }


        /// <summary>
        /// Fills the lealog DataTable with header rows from lealog or leaout. When genlist is true
        /// the rows are mapped to Invoice objects through InvoiceMappings.InvoiceMapping, and the
        /// list is returned.
        /// </summary>
        public List<Invoice> FetchInvoices(List<int> lease_ids, List<int> invoiceIds, string whereClause, bool showlog, bool genlist) {
            // Clear empties all three tables, not only the headers. Any lines or documents loaded
            // earlier are dropped here.
            InvoiceDataSet.Clear();
            List<Invoice> invoices = null;

            string strQry1 = "";
            string query = "";
            string strLeaout = "";
            string strCustomerFilter = "";
            // Adds computed columns to the header select. isinlog is the constant 'J' for log and
            // 'N' for out, marking the source of each row. has_accrual and has_accrual_override
            // come from database functions named after the source table. invoice_state comes from
            // get_invoice_state for leaout and is fixed at 0 for lealog.
            string strQry = "lea" + (showlog ? "log" : "out") + ".*, (select leatype.description from leatype inner join lealease on leatype.lea_type = lealease.lea_type where lealease.lealease_id = lea" + (showlog ? "log" : "out") + ".lealease_id) lea_type_text, " +
                                              "(select ecorep.rep_ident from ecorep where ecorep_id = lea" + (showlog ? "log" : "out") + ".ecorep_id) kundenr, (select ecorep.name from ecorep where ecorep_id = lea" + (showlog ? "log" : "out") + ".ecorep_id) kundenavn, " +
                                              (showlog ? "'J'" : "'N'") + " isinlog, " +
                                              "lea" + (showlog ? "log" : "out") + "_has_accrual(leaout_id) has_accrual, lea" + (showlog ? "log" : "out") + "_has_accrual_override(leaout_id) has_accrual_override, " +
                                              (showlog ? "0" : "get_invoice_state(leaout.leaout_id, leaout.lealease_id)") + " as invoice_state";
            // For this one CustomerID, a row filter calls valid_ecoorg_lealease with the current
            // person code. Single quotes in the code are doubled so it stays a valid SQL literal.
            // The filter is added only in the where-clause and no-filter branches below.
            if (cStartData.CustomerID == "3503") {
                strCustomerFilter = string.Format(@"valid_ecoorg_lealease(lea{0}.lealease_id, '{1}', null) = 1 ", (showlog ? "log" : "out"), ("" + cStartData.MyPersonCode).Replace("'", "''"));
            }

            // Lease ids are joined with " or ", and the leading four characters are trimmed as in
            // FetchInvoiceLines.
            if (lease_ids != null && lease_ids.Count > 0) {
                foreach (int id in lease_ids) {
                    strLeaout = string.Format(@"{0} or lealease_id = {1}", strLeaout, id.ToString());
                }
                if (strLeaout.Length > 4) {
                    strLeaout = strLeaout.Substring(4);
                }
                query = @"select " + strQry + @" from lea" + (showlog ? "log" : "out") + " where " + strLeaout;
            }
            else if (invoiceIds != null && invoiceIds.Count > 0) {
                foreach (int _id in invoiceIds) {
                    strLeaout = string.Format(@"{0} or leaout_id = {1}", strLeaout, _id.ToString());
                }
                if (strLeaout.Length > 4) {
                    strLeaout = strLeaout.Substring(4);
                }
                query = @"select " + strQry + @" from lea" + (showlog ? "log" : "out") + " where " + strLeaout;
            }
            else if (whereClause != null) {
                // The caller's where clause is combined with the customer filter by " and "
                // whenever that filter is set.
                query = @"select " + strQry + @" from lea" + (showlog ? "log" : "out") + " where " + whereClause + (strCustomerFilter.Length > 0 ? " and " + strCustomerFilter : "");
            }
            else if (strCustomerFilter.Length > 0) {
                // Only the customer filter applies, so the rows are limited to what
                // valid_ecoorg_lealease allows.
                query = string.Format(@"select {0} from lea{1} where {2}", strQry, (showlog ? "log" : "out"), strCustomerFilter);
            }
            else {
                // No filter and no customer filter, so every header row of the chosen table is
                // selected.
                query = @"select " + strQry + @" from lea" + (showlog ? "log" : "out") ?? "";
            }


            Dictionary<string, string> leasemapping = InvoiceMappings.InvoiceMapping();
            // Always fills the DataTable named lealog, whichever table showlog selects.
            DataTable invoicedt = InvoiceDataSet.Tables["lealog"];
            FDVLib.HelpClasses.GetDataForTable(ActiveDatabase.DatabaseHandler, ref invoicedt, query);

            if (invoicedt != null & genlist) {
                invoices = invoicedt.ToList<Invoice>(leasemapping) as List<Invoice>;
            }
          
            return invoices;

        }

        /// <summary>
        /// Rebuilds the three tables in the same way as the constructor if the field has been set
        /// to null. SaveInvoice and SaveToDatabase read _invoiceDataSet directly, so they do not go
        /// through this rebuild.
        /// </summary>
        public DataSet InvoiceDataSet {
            get {
                if (_invoiceDataSet == null) {
                    _invoiceDataSet = new DataSet();
                    _invoiceDataSet.Tables.Add(FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "objekt_rel", "objekt_rel", true));
                    _invoiceDataSet.Tables.Add(FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "lealogdet", "lealogdet", true));
                    _invoiceDataSet.Tables.Add(FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "lealog", "lealog", true));
                }
                return _invoiceDataSet;
            }
            set {
                _invoiceDataSet = value;
            }
        }

        public List<InvoiceLine> GetRentalObjectsForSearchResult(string searchcategory, string whereclause) {
            List<InvoiceLine> objects = new List<InvoiceLine>();            
            return objects;
        }
        # endregion

        # region Invoice Related
        /// <summary>
        /// Maps the row to a new Invoice and copies its properties onto the existing object, so
        /// references to that object stay valid.
        /// </summary>
        private void RefreshInvoicefromDataRow(DataRow contractDataRow, Invoice contract) {
            Dictionary<string, string> mappings = InvoiceMappings.InvoiceMapping();
            Invoice contractfromdb = contractDataRow.ToObject<Invoice>(mappings);
            if (contractfromdb != null) {
                CopyProperties(contract, contractfromdb);
            }

        }

        /// <summary>
        /// Writes the mapped properties into the row, then stores the rounded sum of the line costs
        /// in total_amount. Math.Round on a decimal rounds halves to the even number; for example,
        /// lines of 100.40 and 200.25 plus a null line sum to 300.65, which is stored as 301.
        /// </summary>
        private void RefreshDataRowFromInvoice(DataRow contractDataRow, Invoice contract) {
            Dictionary<string, string> mappings = InvoiceMappings.InvoiceMapping();

            SetDataRow(mappings, contract, contractDataRow);

            decimal retVal = SumCostForPeriod(contract.Fakturalinjer);            
            contractDataRow.SetDataCell("total_amount", Math.Round(retVal));

            
        }

        /// <summary>
        /// A line whose CostForPeriodInvoiceView has no value adds zero.
        /// </summary>
        private decimal SumCostForPeriod(List<InvoiceLine> fakturalinjer) {
            decimal retVal = 0;
            foreach (InvoiceLine invl in fakturalinjer) {
                retVal += invl.CostForPeriodInvoiceView.HasValue ? invl.CostForPeriodInvoiceView.Value : 0;
            }
            return retVal;
        }

        /// <summary>
        /// Create Invoice from a DataRow
        /// </summary>
        Invoice GenerateContractFromDataRow(DataRow contractDataRow) {
            // Fills a blank Invoice from the row by way of RefreshInvoicefromDataRow.
            Invoice invoice = new Invoice();
            RefreshInvoicefromDataRow(contractDataRow, invoice);
            return invoice;
        }

        /// <summary>
        /// NewRow gives a row that is not yet in the table, so the caller must add it. An InvoiceID
        /// of 0 marks a new invoice: the next value of leaout__leaout_id is written back onto the
        /// invoice before the row is filled, so SaveInvoice can then stamp that id onto every line.
        /// </summary>
        DataRow GenerateDataRowFromInvoice(Invoice contract) {
            DataRow dt = InvoiceDataSet.Tables["lealog"].NewRow();
            if (contract.InvoiceID == 0) {
                contract.InvoiceID = DatabaseHandlerBase.GetNextSequenceId("leaout__leaout_id");
            }
            RefreshDataRowFromInvoice(dt, contract);
            return dt;
        }

        /// <summary>
        /// Maps the row to a new InvoiceLine and copies its writable properties onto the given
        /// line.
        /// </summary>
        private void RefreshInvoiceLinefromDataRow(DataRow contractDataRow, InvoiceLine contractobject) {
            Dictionary<string, string> mappings = InvoiceMappings.InvoiceLineMapping();
            InvoiceLine contractobjectfromdb = contractDataRow.ToObject<InvoiceLine>(mappings);
            if (contractobjectfromdb != null) {
                CopyProperties(contractobject, contractobjectfromdb);
            }

        }

        /// <summary>
        /// Writes the line's mapped properties into the row through SetDataRow. Only changed cells
        /// are written.
        /// </summary>
        private void RefreshDataRowfromInvoiceLine(DataRow contractDataRow, InvoiceLine contractobject) {
            Dictionary<string, string> mappings = InvoiceMappings.InvoiceLineMapping();

            SetDataRow(mappings, contractobject, contractDataRow);
        }

        /// <summary>
        /// Fills a blank InvoiceLine from the row by way of RefreshInvoiceLinefromDataRow.
        /// </summary>
        InvoiceLine GenerateRentalPropertyObjectFromDataRow(DataRow contractDataRow) {
            InvoiceLine contractobject = new InvoiceLine();
            RefreshInvoiceLinefromDataRow(contractDataRow, contractobject);
            return contractobject;
        }

        /// <summary>
        /// Creates a detached lealogdet row. A line id of 0 takes the next value of
        /// leaoutdet__leaoutdet_id, whichever table the line is later saved to.
        /// </summary>
        DataRow GenerateDataRowFromInvoiceLine(InvoiceLine contractobject) {
            DataRow dt = InvoiceDataSet.Tables["lealogdet"].NewRow();
            if (contractobject.InvoiceLineId == 0) {
                contractobject.InvoiceLineId = DatabaseHandlerBase.GetNextSequenceId("leaoutdet__leaoutdet_id");
            }

            RefreshDataRowfromInvoiceLine(dt, contractobject);
            return dt;
        }
        /// <summary>
        /// Maps the row to a new DocumentRelation and copies its properties onto the given
        /// relation.
        /// </summary>
        private void RefreshInvoiceDocumentfromDataRow(DataRow contractDataRow, DocumentRelation contractobject) {
            Dictionary<string, string> mappings = InvoiceMappings.InvoiceDocumentsMapping();
            DocumentRelation contractobjectfromdb = contractDataRow.ToObject<DocumentRelation>(mappings);
            if (contractobjectfromdb != null) {
                CopyProperties(contractobject, contractobjectfromdb);
            }
        }

        /// <summary>
        /// Writes the relation's mapped properties into the row through SetDataRow.
        /// </summary>
        private void RefreshDataRowfromInvoiceDocument(DataRow contractDataRow, DocumentRelation contractobject) {
            Dictionary<string, string> mappings = InvoiceMappings.InvoiceDocumentsMapping();
            SetDataRow(mappings, contractobject, contractDataRow);
        }

        /// <summary>
        /// Fills a blank DocumentRelation from the row.
        /// </summary>
        DocumentRelation GenerateInvoiceDocumentFromDataRow(DataRow contractDataRow) {
            DocumentRelation documentrelationobject = new DocumentRelation();
            RefreshInvoiceDocumentfromDataRow(contractDataRow, documentrelationobject);
            return documentrelationobject;
        }

        /// <summary>
        /// Creates a detached objekt_rel row. Unlike headers and lines, no id is assigned here.
        /// </summary>
        DataRow GenerateDataRowFromInvoiceDocument(DocumentRelation contractobject) {
            DataRow dt = InvoiceDataSet.Tables["objekt_rel"].NewRow();
            RefreshDataRowfromInvoiceDocument(dt, contractobject);
            return dt;
        }

        # endregion

        # region Generic Support Methods
        /// <summary>
        /// Uses reflection to copy, by name, every writable destination property that also exists
        /// on the source. Values are copied as they are, so a reference-type property such as a
        /// list ends up shared between the two objects. If the types do not fit, SetValue throws.
        /// </summary>
        private void CopyProperties(object destination, object source) {
            PropertyInfo[] proprsdest = destination.GetType().GetProperties();
            foreach (PropertyInfo prop in proprsdest) {
                PropertyInfo propsrc = source.GetType().GetProperty(prop.Name);
                if ((prop.CanWrite) && (propsrc != null)) {
                    prop.SetValue(destination, propsrc.GetValue(source, null), null);
                }
            }
        }

        /// <summary>
        /// Only properties listed in the mapping are touched. The row's current value and the
        /// property value are compared as strings, with null counting as empty; the cell is written
        /// only when they differ. For example, a DBNull cell and a null property both give "", so
        /// nothing is written. A mapped column missing from the table makes the DataRow indexer
        /// throw.
        /// </summary>
        private void SetDataRow(Dictionary<string, string> mappings, object contract, DataRow contractDataRow) {
            PropertyInfo[] proprs = contract.GetType().GetProperties();
            foreach (PropertyInfo prop in proprs) {
                if (mappings.ContainsKey(prop.Name)) {
                    object val = prop.GetValue(contract, null);
                    if (contractDataRow[mappings[prop.Name]].ToString() != (val == null ? String.Empty : val).ToString()) {
                        contractDataRow.SetDataCell(mappings[prop.Name], val);
                    }
                }
            }
        }

        /// <summary>
        /// Saves one invoice with its lines to lealog/lealogdet or leaout/leaoutdet. It returns
        /// "OK" or the error text.
        /// </summary>
        public string SaveInvoice(Invoice invoice, bool showlog) {
            string retval = "OK";
            // Marks any pending row changes as unchanged before the reload below replaces the
            // table contents.
            _invoiceDataSet.AcceptChanges();            

            // The return value is ignored; this call only reloads the DataSet. A non-zero
            // ContractId is used as the lease id, so every invoice of that lease is loaded, and
            // the invoice id is used only when ContractId is 0.
            FetchInvoiceAndDetails(invoice.ContractId, invoice.InvoiceID, showlog);

            // If the header is already loaded it is updated in place; otherwise a new row is
            // added. A new row also gets a fresh InvoiceID at this point, which is why this
            // happens before the lines loop.
            DataRow[] rentalfooterrows = _invoiceDataSet.Tables["lealog"].Select("leaout_id = " + invoice.InvoiceID.ToString());
            if (rentalfooterrows.Length != 0) {
                RefreshDataRowFromInvoice(rentalfooterrows[0], invoice);
            }
            else {
                _invoiceDataSet.Tables["lealog"].Rows.Add(GenerateDataRowFromInvoice(invoice));
            }
                        

            // Each line is stamped with the header's id, which may have just been generated, and
            // then merged by leaoutdet_id in the same update-or-add way. Loaded lines that are no
            // longer in Fakturalinjer are not touched here.
            foreach (InvoiceLine contractdetail in invoice.Fakturalinjer) {
                contractdetail.InvoiceId = invoice.InvoiceID;
                DataRow[] detaildatarow = _invoiceDataSet.Tables["lealogdet"].Select("leaoutdet_id = " + contractdetail.InvoiceLineId.ToString());
                if (detaildatarow.Length != 0) {
                    RefreshDataRowfromInvoiceLine(detaildatarow[0], contractdetail);
                }
                else {
                    _invoiceDataSet.Tables["lealogdet"].Rows.Add(GenerateDataRowFromInvoiceLine(contractdetail));
                }
            }
                        
            // Writes every pending row to the database. On failure its message is returned and
            // IsInoviceChanged is left unchanged.
            retval = SaveToDatabase(showlog);

            if (retval != "OK") {
                return retval;
            }

            // The changed flag is cleared only after a successful commit.
            invoice.IsInoviceChanged = false;
            return retval;
        }
                       
        /// <summary>
        /// Pushes the DataSet's pending rows to the tables showlog selects, all inside one
        /// transaction. Deletes run from documents to lines to headers, and inserts run from
        /// headers to lines to documents, so child rows are removed before their header and added
        /// after it. Updates run last.
        /// </summary>
        public string SaveToDatabase(bool showlog) {
            string retval = "OK";
            try {
                retval = ActiveDatabase.DatabaseHandler.BeginTransaction();
                if (retval != "OK") {
                    // Turning each non-"OK" result into a DatabaseException sends every failure to
                    // the same rollback path.
                    throw new DatabaseException(retval);
                }

                // Each helper receives the DataSet table name, the database table name and the
                // matching display field list.
                retval = FDVLib.HelpClasses.DeleteFromTable(_invoiceDataSet, "objekt_rel", "objekt_rel", null, DocumentDisplayFields);
                if (retval != "OK") {
                    throw new DatabaseException(retval);
                }

                retval = FDVLib.HelpClasses.DeleteFromTable(_invoiceDataSet, "lealogdet", "lea" + (showlog ? "log" : "out") + "det", null, showlog ? LeaLogDetDisplayFields : LeaOutDetDisplayFields);
                if (retval != "OK") {
                    throw new DatabaseException(retval);
                }

                retval = FDVLib.HelpClasses.DeleteFromTable(_invoiceDataSet, "lealog", "lea" + (showlog ? "log" : "out") + "", null, showlog ? LeaLogDisplayFields : LeaOutDisplayFields);
                if (retval != "OK") {
                    throw new DatabaseException(retval);
                }

                retval = FDVLib.HelpClasses.InsertIntoTable(_invoiceDataSet, "lealog", "lea" + (showlog ? "log" : "out") + "", null, showlog ? LeaLogDisplayFields : LeaOutDisplayFields);
                if (retval != "OK") {
                    throw new DatabaseException(retval);
                }

                retval = FDVLib.HelpClasses.InsertIntoTable(_invoiceDataSet, "lealogdet", "lea" + (showlog ? "log" : "out") + "det", null, showlog ? LeaLogDetDisplayFields : LeaOutDetDisplayFields);
                if (retval != "OK") {
                    throw new DatabaseException(retval);
                }
                
                retval = FDVLib.HelpClasses.InsertIntoTable(_invoiceDataSet, "objekt_rel", "objekt_rel", null, DocumentDisplayFields);
                if (retval != "OK") {
                    throw new DatabaseException(retval);
                }

                retval = FDVLib.HelpClasses.UpdateTable(_invoiceDataSet, "lealog", "lea" + (showlog ? "log" : "out") + "", null, showlog ? LeaLogDisplayFields : LeaOutDisplayFields);
                if (retval != "OK") {
                    throw new DatabaseException(retval);
                }

                retval = FDVLib.HelpClasses.UpdateTable(_invoiceDataSet, "lealogdet", "lea" + (showlog ? "log" : "out") + "det", null, showlog ? LeaLogDetDisplayFields : LeaOutDetDisplayFields);
                if (retval != "OK") {
                    throw new DatabaseException(retval);
                }

                retval = FDVLib.HelpClasses.UpdateTable(_invoiceDataSet, "objekt_rel", "objekt_rel", null, DocumentDisplayFields);
                if (retval != "OK") {
                    throw new DatabaseException(retval);
                }

                // Only a successful Commit counts as success. If Commit returns anything else, the
                // transaction is rolled back.
                retval = ActiveDatabase.DatabaseHandler.Commit();
                if (retval != "OK") {
                    throw new DatabaseException(retval);
                }

                // The DataSet is cleared only after a commit. After a failure its pending rows
                // stay in place.
                _invoiceDataSet.Clear();

            }
            catch (DatabaseException dex) {
                // Rolls back and returns the database message as the result string.
                ActiveDatabase.DatabaseHandler.Rollback();
                retval = dex.DatabaseMessage;
            }
            catch (Exception ex) {
                // Any other exception also rolls back, and its message is returned.
                ActiveDatabase.DatabaseHandler.Rollback();
                retval = ex.Message;
            }

            return retval;
        }

        # endregion

        # region IDisposable Members

        /// <summary>
        /// Builds the three empty DataTables from the active database handler. Because the
        /// constructor is public, separate handlers can exist alongside Instance, each with its own
        /// DataSet.
        /// </summary>
        public InvoiceDatabaseHandler() {            
            _invoiceDataSet = new DataSet();

            _invoiceDataSet.Tables.Add(FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "objekt_rel", "objekt_rel", true));
            _invoiceDataSet.Tables.Add(FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "lealogdet", "lealogdet", true));
            _invoiceDataSet.Tables.Add(FDVLib.HelpClasses.CreateDataTable(ActiveDatabase.DatabaseHandler, "lealog", "lealog", true));            
        }

        /// <summary>
        /// Removes one invoice through direct SQL commands. Dependent rows go first: credit links,
        /// document relations, detail lines, and then the header. The first failing command stops
        /// the sequence, and its message is returned.
        /// </summary>
        public string DeleteInvoice(int invoiceId, bool showlog) {
            string retval = "OK";

            try {
                // If the leaout row being deleted credits a lealog invoice, that invoice's
                // credit_flag and credit_leaout_id are cleared. This step always looks in leaout,
                // whatever showlog is.
                retval = HelpClasses.RunUpdateCommand(@"update lealog set credit_flag = null, credit_leaout_id = null where exists (select 1 from leaout where leaout_id = " + invoiceId + " and leaout.credit_leaout_id = lealog.leaout_id)");
                if (retval != "OK") {
                    throw new DatabaseException(retval);
                }

                // Removes only relations of type INVOICE_DOC, although the fetch loads every
                // INVOICE relation type.
                retval = HelpClasses.RunDeleteCommand(string.Format(@"delete from objekt_rel where objectid1 = {0} and reltype = 'INVOICE_DOC'", invoiceId.ToString()));
                if (retval != "OK") {
                    throw new DatabaseException(retval);
                }

                retval = HelpClasses.RunDeleteCommand("delete from lea" + (showlog ? "log" : "out") + "det where leaout_id = " + invoiceId);
                if (retval != "OK") {
                    throw new DatabaseException(retval);
                }

                retval = HelpClasses.RunDeleteCommand("delete from lea" + (showlog ? "log" : "out") + " where leaout_id = " + invoiceId);
                if (retval != "OK") {
                    throw new DatabaseException(retval);
                }
            }
            catch (DatabaseException dbe) {
                retval = dbe.DatabaseMessage;
            }
            catch (Exception ex) {
                retval = ex.Message;
            }

            return retval;
        }

        public void Dispose() {
        }        
        # endregion
    }
}
